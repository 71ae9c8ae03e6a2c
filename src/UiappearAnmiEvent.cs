/*
 * Opens and closes a popup with three tweens at once: the BG material colour, the Panel's y
 * position and this object's CanvasGroup alpha. With the default time of 0.35, opening takes 0.45
 * seconds for BG, 0.25 for the slide and 0.35 for the fade. CloseWithAnmi reverses these and
 * deactivates the object when the fade ends, unless it was reopened. A CanvasGroup on this object
 * is required.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UiappearAnmiEvent : MonoBehaviour
{
    public Image BG;
    public Transform Panel;

    public float time = 0.35f;

    public float moveY;

    private Color gray = new Color(0.65f, 0.65f, 0.65f, 1);

    public Ease inease = Ease.InFlash;
    public Ease outease = Ease.OutCubic;
    public float Y = -1080;

    [HideInInspector]
    public bool IsOpen = false;

    public void OnEnable()
    {
        IsOpen = true;
        if (BG != null)
        {
            //手动点击打开出现遮罩层出现闪一下灰色背景
            BG.material.color = Color.white;
            BG.material.DOColor(gray, time + 0.1f);
        }
        if (Panel != null)
            Panel.DOLocalMoveY(moveY, time - 0.1f).SetEase(inease);

        transform.GetComponent<CanvasGroup>().alpha = 0.0f;
        transform.GetComponent<CanvasGroup>().DOFade(1, time);
    }
    public void CloseWithAnmi()
    {
        IsOpen = false;
        if (BG != null)
        {
            BG.material.DOColor(Color.white, time + 0.1f);
        }
        if (Panel != null)
            Panel.DOLocalMoveY(Y, time - 0.1f).SetEase(outease);

        transform.GetComponent<CanvasGroup>().DOFade(0, time).OnComplete(() =>
        {
            if (!IsOpen) 
                gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Fades alpha only and never deactivates; PanelMoveXEvent calls it alongside its own slide.
    /// </summary>
    public void FadeClose(float duration)
    {
        transform.GetComponent<CanvasGroup>().DOFade(0, duration);
    }
}
