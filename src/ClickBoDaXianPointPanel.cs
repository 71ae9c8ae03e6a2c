/*
 * Popup for one positive whole-number length: Open shows the part of JsonValue before the first
 * '.', and saving passes the typed text to CSencesController.Instance.fnSetBoDaXianTypeToU3D.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class ClickBoDaXianPointPanel : UIBase
{
    public Button closeBtn;
    public Button saveBtn;
    public InputField lengthInput;
    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
        saveBtn.onClick.AddListener(() =>
        {
            int value;
            // Empty, decimal or non-numeric text fails TryParse, and 0 or negative values are
            // ignored; in either case the panel stays open.
            if (int.TryParse(lengthInput.text, out value))
            {
                if (value > 0)
                {
                    CSencesController.Instance.fnSetBoDaXianTypeToU3D(lengthInput.text);
                    Close();
                }
            }
        });
    }

    public override void Open(string str)
    {
        base.Open(str);
        IsPopup = true;
        UIBaseManger.AddPop(this);
        var aa = JsonValue.Split('.');
        // F0 has no effect on a string; the split has already dropped the decimals, e.g. "120.00"
        // becomes "120".
        lengthInput.text = string.Format("{0:F0}", aa[0]);
    }
}
