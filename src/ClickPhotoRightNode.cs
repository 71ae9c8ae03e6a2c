/*
 * Plain component holding UI references and identifiers (image ID, room GUID, render index) for
 * one list entry, with no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClickPhotoRightNode : MonoBehaviour
{
    [HideInInspector]
    public Toggle SelectToggle;
    [HideInInspector]
    public Image image;
    [HideInInspector]
    public Text TypeText;
    public int Renderindex;
    [HideInInspector]
    public RoomImage roomImage;
    [HideInInspector]
    public string imageID;
    [HideInInspector]
    public string RoomGuid;


}
