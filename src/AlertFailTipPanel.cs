/*
 * Shows a temporary tip. ShowTipsMessgae fades in the backdrop, icon and text, sets the message,
 * and starts a coroutine that calls Close after the delay. Close fades everything out and
 * deactivates the object when the backdrop fade ends, unless a new message reopened the tip in the
 * meantime.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AlertFailTipPanel : UIBase
{
    public Text text;
    public Image image;
    public Image TipImage;

    private Coroutine _coroutine;

    /// <summary>
    /// Set by ShowTipsMessgae and cleared by Close. The fade-out callback reads it, so a message
    /// shown during fade-out keeps the panel active.
    /// </summary>
    private bool isOpen;

    public void ShowTipsMessgae(string message, float timer = 2.5f)
    {
        if (string.IsNullOrEmpty(message))
        {
            return;
        }

        isOpen = true;

        this.gameObject.SetActive(true);

        image.DOFade(0.7f, 0.4f);
        TipImage.DOFade(1, 0.4f);
        text.DOFade(1, 0.4f);
        if (text != null)
        { text.text = message; }

        if (_coroutine != null)
        { StopCoroutine(_coroutine); }

        // A timer of 0 starts no coroutine, so the tip stays until Close is called; stopping the
        // previous timer first gives each new message its full delay.
        if (timer != 0)
        { _coroutine = StartCoroutine(WaitTimer(timer)); }
    }

    IEnumerator WaitTimer(float timer)
    {
        yield return new WaitForSeconds(timer);
        Close();
    }
    public override void Close()
    {
        isOpen = false;
        if (_coroutine != null)
        {
            StopCoroutine(_coroutine);
            _coroutine = null;
        }
        text.DOFade(0, 0.5f);
        var imageTween = image.DOFade(0, 0.5f);
        TipImage.DOFade(0, 0.5f);
        imageTween.OnComplete(() =>
        {
            if (!isOpen)
                this.gameObject.SetActive(false);
        });

    }

}
