/*
 * On hover, fades this object's CanvasGroup to the fade alpha over duration seconds, and restores
 * full alpha on exit. Without a CanvasGroup, both handlers do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
public class ButtonFadeAnimiEvent : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public float fade = 0.85f;
    public float duration = 0.25f;


    public void OnPointerEnter(PointerEventData eventData)
    {
        if (transform.GetComponent<CanvasGroup>() != null)
            transform.GetComponent<CanvasGroup>().DOFade(fade, duration);
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        if (transform.GetComponent<CanvasGroup>() != null)
            transform.GetComponent<CanvasGroup>().DOFade(1, duration);
    }
}
