/*
 * Edits the length and angle of a wall end from the ChangeType JSON the panel is opened with. It
 * sends the values back through fnModifyDrawWallEdit with an empty methodType.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class ClickSingleWallEndPanel :UIBase
{
    public Button closeBtn;
    public Button sureBtn;
    public InputField lengthInput;
    public InputField angleInput;
    public override void Init()
    {
        IsPopup = true;
        closeBtn.onClick.AddListener(() => {
            Close();
        });
        sureBtn.onClick.AddListener(() => {
            // CType deserializes a fresh copy, so the edits below go only into this object.
            ChangeType ctype = this.CType;
            // Both inputs must pass ZFTools.JudgeInput with a lower bound of 0 before either is
            // parsed. If either check fails, the panel stays open.
            if (!ZFTools.JudgeInput(lengthInput, 0,"长度"))
                return ;
            if (!ZFTools.JudgeInput(angleInput, 0,"角度"))
                return;
            ctype.paramsAry.length = double.Parse(lengthInput.text);
            ctype.paramsAry.angle = double.Parse(angleInput.text);
            ctype.methodType = "";
            string jsonValue = JsonConvert.SerializeObject(ctype);
            CUserInterface.userInterface.fnModifyDrawWallEdit(jsonValue);
            Close();
        });
    }
    public override void Open(string str)
    {
        base.Open(str);
        IsPopup = true;
        UIBaseManger.AddPop(this);
        // Values are shown with no decimals, so 3.6 appears as "4".
        lengthInput.text = CType.paramsAry.length.ToString("F0");
        angleInput.text = CType.paramsAry.angle.ToString("F0");
    }
    public ChangeType CType { get { return JsonConvert.DeserializeObject<ChangeType>(JsonValue); } }
}
