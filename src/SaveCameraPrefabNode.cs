/*
 * Shows DeleteBtn only while the pointer is over this node, and hides it again when the pointer
 * leaves.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SaveCameraPrefabNode : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Button Button,DeleteBtn;
    public Image Image;

    public void OnPointerEnter(PointerEventData eventData)
    {
        DeleteBtn.gameObject.SetActive(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        DeleteBtn.gameObject.SetActive(false);
    }
}
