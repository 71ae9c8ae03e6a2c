/*
 * Shows a single global toast made from a prefab that survives scene loads. Instance loads it from
 * Resources on first use. ShowTipsMessgae fades the tip in and starts a timer coroutine that calls
 * Close. Close fades it out and deactivates Tip when the fade ends. The shared isOpen flag lets a
 * message shown during a fade-out keep the tip visible.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

///<summary>
///全局弹窗提示
///<summary>
public class AlertGlobalTipPanel : MonoBehaviour
{
    private static AlertGlobalTipPanel _instance;
    /// <summary>
    /// 全局弹窗提示单例
    /// </summary>
    public static AlertGlobalTipPanel Instance
    {
        get
        {
            // The prefab is only loaded on first access, so callers never need one placed in the
            // scene.
            if (_instance == null)
            {
                _instance = Instantiate(Resources.Load<GameObject>("PC/2D/AlertGlobalTipPanel")).GetComponent<AlertGlobalTipPanel>();
                DontDestroyOnLoad(_instance);
            }
            return _instance;
        }
    }
    /// <summary>
    /// 文本
    /// </summary>
    public Text text;
    /// <summary>
    /// 背景框
    /// </summary>
    public Image image;
    public GameObject Tip;
    private Coroutine _coroutine;
    /// <summary>
    /// isOpen is true from ShowTipsMessgae until Close. It tells Start and the fade-out callback
    /// not to deactivate Tip while a message is meant to be visible.
    /// </summary>
    private bool isOpen;

    private void Start()
    {
        DontDestroyOnLoad(this.gameObject);
        // Instance can be read and a message shown in the same frame, before Start runs; this
        // check keeps that first message from being hidden.
        if (!isOpen)
            Tip.SetActive(false);
    }

    /// <summary>
    /// 弹窗提示
    /// </summary>
    /// <param name="message">文字显示</param>
    /// <param name="timer">弹窗持续时间,默认2.5秒</param>
    public void ShowTipsMessgae(string message, float timer=2.5f)
    {
        // A null or empty message is ignored, and any tip already showing keeps its own timer.
        if (string.IsNullOrEmpty(message)) return;
        if (Tip != null)
        {
            isOpen = true;
            Tip.SetActive(true);
            image.DOFade(0.9f, 0.4f);
            text.DOFade(1f, 0.4f);
        }
        if (text != null)
            text.text = message;
        // Stopping the running timer restarts the countdown, so a tip shown at 0 s and again at 2
        // s with the default 2.5 s closes at 4.5 s, not at 2.5 s.
        if (_coroutine!=null)
            StopCoroutine(_coroutine);
        _coroutine = StartCoroutine(WaitTimer(timer));
    }
    /// <summary>
    /// 自动关闭时间
    /// </summary>
    /// <param name="timer"></param>
    /// <returns></returns>
    IEnumerator WaitTimer(float timer)
    {
        yield return new WaitForSeconds(timer);
        Close();
    }

    /// <summary>
    /// 关闭弹窗
    /// </summary>
    public void Close()
    {
        isOpen = false;
        // Clearing the pending timer keeps a manual Close from being followed by a second Close
        // when the timer fires.
        if (_coroutine != null)
        {
            StopCoroutine(_coroutine);
            _coroutine = null;
        }
        text.DOFade(0f, 0.5f);
        image.DOFade(0f, 0.5f).OnComplete(delegate {
            // If a new message arrived during the 0.5 s fade-out, isOpen is true again and Tip
            // stays active.
            if (!isOpen)
                Tip.SetActive(false);
        });
    }
}
