/*
 * Shows a yes/no confirmation that reports the choice to a caller-supplied callback and then
 * closes. SetContent also replaces the message text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ClickToDeletePanel : UIBase
{
    public System.Action<bool> CallBack;
    public Button cancleBtn;
    public Button delBtn;
    public Text text;
    public override void Init()
    {
        cancleBtn.onClick.AddListener(() => {
            // With no callback set, neither button does anything, not even close the panel.
            if (CallBack != null) {
                CallBack(false);
                Close();
            }
        });
        delBtn.onClick.AddListener(() => {
            if (CallBack != null)
            {
                CallBack(true);
                Close();
            }
        });
    }
    public void Open(System.Action<bool> callback)
    {
        base.Open("");
        CallBack = callback;
    }
    public void SetContent(string value, System.Action<bool> callback) {
        base.Open("");
        text.text = value;
        CallBack = callback;
    }
}
