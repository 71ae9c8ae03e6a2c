/*
 * Hover tint. On enter, the optional image and text tween to ChangeColor in 0.1 seconds; on exit
 * or ResetColor, they tween back to OrginColor. ResetColor lets code restore the colour without a
 * pointer exit.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TextColorAnimiEvent : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public Text text;
    public Image image;
    public Color OrginColor;
    public Color ChangeColor;
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (image != null)
            image.DOColor(ChangeColor, .1f);
        if (text != null)
            text.DOColor(ChangeColor, .1f);        
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        if (image != null)
            image.DOColor(OrginColor, .1f);
        if (text != null)
            text.DOColor(OrginColor, .1f);        
    }
    public void ResetColor() {
        if (image != null)
            image.DOColor(OrginColor, .1f);
        if (text != null)
            text.DOColor(OrginColor, .1f);
    }

}
