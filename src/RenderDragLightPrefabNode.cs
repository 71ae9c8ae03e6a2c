/*
 * Holds references to an item object, an image and a text.
 */
using UnityEngine;
using UnityEngine.UI;

public class RenderDragLightPrefabNode : MonoBehaviour
{
    public GameObject item;
    public Image image;
    public Text text;
}
