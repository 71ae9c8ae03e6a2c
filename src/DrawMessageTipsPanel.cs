/*
 * Shows a tip and reports the user's choice to a callback given by the caller: close passes true
 * and continue passes false.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;

public class DrawMessageTipsPanel : UIBase
{
    public Button closeBtn, continueBtn;

    public Text text;

    UnityAction<bool> callBack;

    public override void Init()
    {
        closeBtn.onClick.AddListener(delegate
        {
            if (callBack != null)
            {
                callBack(true);
            }
            Close();
        });
        continueBtn.onClick.AddListener(delegate
        {
            if (callBack != null)
            {
                callBack(false);
            }
            Close();
        });
    }

    public void Open(string tips, UnityAction<bool> action)
    {
        // Reopens with whatever JsonValue already holds, so only the tip text and the callback
        // change.
        Open(JsonValue);
        text.text = tips;
        callBack = action;
    }

    public override void Close()
    {
        base.Close();
        // Cleared so that a later click cannot reach a callback from an earlier Open.
        callBack = null;
    }
}
