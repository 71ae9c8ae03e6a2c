/*
 * Page-jump dialog. Open stores the callback and page limit and clears the input. Every edit is
 * filtered so the field only holds a whole number from 1 to maxCount. The jump button closes and
 * passes that number to the callback; the close button passes −1.
 */
using UnityEngine;
using UnityEngine.UI;

public class JumpPanel : UIView
{

    public System.Action<int> callback;
    public Button closeBtn;
    public InputField mInput;
    public Button jumpBtn;
    public Transform mTrans;
    int maxCount;
    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
            if (callback != null)
            {
                callback(-1);
            }
        });

        jumpBtn.onClick.AddListener(() =>
        {
            Close();
            // Empty input closes the dialog without calling back. Non-empty text has already
            // passed the filter below, so int.Parse gets a valid number.
            if (!string.IsNullOrEmpty(mInput.text))
            {
                if (callback != null)
                {
                    callback(int.Parse(mInput.text));
                }
            }
        });

        // Text that is not a number, is zero or below, or exceeds maxCount clears the field; above
        // maxCount a tip is also shown. With maxCount 12, typing 15 shows the tip and clears.
        mInput.onValueChanged.AddListener((n) =>
        {
            int number;
            if (int.TryParse(n, out number))
            {
                if (number > maxCount)
                {
                    AlertGlobalTipPanel.Instance.ShowTipsMessgae("输入的页码超出范围", 2.5f);
                    mInput.text = "";
                }

                if (number <= 0)
                {
                    mInput.text = "";
                }
            }
            else
            {
                mInput.text = "";
            }
        });
    }

    public void Open(System.Action<int> callback,int maxCount)
    {
        base.Open();
        mInput.text = "";
        this.maxCount = maxCount;
        this.callback = callback;
    }

    public void SetPosition(Vector3 pos)
    {
        // Keeps x and y of the given position and forces z to 0.
        mTrans.position = new Vector3(pos.x, pos.y, 0);
    }
}
