/*
 * Edits a selected 3D wall element from a popup with length and height fields, nudge buttons,
 * delete and full-size buttons. Opening fills the fields from the JSON the panel was opened with.
 * Each action builds a ChangeType, names it through CombineMethod and sends it as JSON to
 * CUserInterface.fnModifyProduce3D. Confirm and delete close the panel after sending; the nudge
 * buttons keep it open.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using System;

public class HouseClickGuiZaoNi3Dpanel : UIBase
{
    public Button closeBtn;

    public Text text;

    public Button sureBtn;

    public Button upBtn;
    public Button downBtn;
    public Button leftBtn;
    public Button rightBtn;
    public InputField lengthInput;
    public InputField heightInput;
    public Button delBtn;
    public Button fullBtn;
    /// <summary>
    /// Suffix that CombineMethod appends to every method name except "sure".
    /// </summary>
    private const string exterion = "_3DWallShi";
    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
        sureBtn.onClick.AddListener(() => {
            // Both fields must pass their range checks before anything is parsed, so double.Parse
            // only sees accepted text; if either check fails, nothing is sent and the panel stays
            // open.
            if (!ZFTools.JudgeInput(lengthInput, 10, 100000000, "长") || !ZFTools.JudgeInput(heightInput, 10, 9999999, "宽"))
            {
                return;
            }
            ChangeType ctype = new ChangeType();
            ctype.paramsAry.length = double.Parse(lengthInput.text);
            ctype.paramsAry.height = double.Parse(heightInput.text);
            // The margin has no input here, so the value from the opened data is sent back
            // unchanged.
            ctype.paramsAry.margin = DCPType.paramsAry.margin;
            CombineMethod("sure", ctype);
            Close();
        });
        upBtn.onClick.AddListener(()=>
        {
           FineTurning("up");
        });
        downBtn.onClick.AddListener(() =>
        {
            FineTurning("down");
        });
        leftBtn.onClick.AddListener(() =>
        {
            FineTurning("left");
        });
        rightBtn.onClick.AddListener(() =>
        {
            FineTurning("right");
        });

        delBtn.onClick.AddListener(()=>
        {
            CombineMethod("delete", new ChangeType());
            Close();

        });
        fullBtn.onClick.AddListener(() => {
            CUserInterface.userInterface.fnSetGuiZaoNiFull();
        });
    }

    void FineTurning(string dir)
    {
        ChangeType ctype = new ChangeType();
        ctype.paramsAry.changeType = dir;
        CombineMethod("finetuning", ctype);
    }

    void CombineMethod(string method, ChangeType ctype)
    {
        // "sure" becomes "sure_GuiZaoNi", while any other name gets the shared suffix, so "delete"
        // becomes "delete_3DWallShi".
        if (method.Equals("sure"))
        {
            ctype.methodType = method + "_GuiZaoNi";
        }
        else
        {
            ctype.methodType = string.Format("{0}{1}", method, exterion);
        }
        string json = JsonConvert.SerializeObject(ctype);

        CUserInterface.userInterface.fnModifyProduce3D(json);
    }

    public override void Open(string str)
    {
        base.Open(str);
        Initialized();
    }

    void Initialized()
    {
        this.IsPopup = true;
        UIBaseManger.AddPop(this);

        text.text = DCPType.paramsAry.productID;
        lengthInput.text = DCPType.paramsAry.length.ToString();
        heightInput.text = DCPType.paramsAry.height.ToString();
    }

    /// <summary>
    /// JsonValue is deserialized again on every read, so each access returns a new object and
    /// changes made to it are not kept.
    /// </summary>
    private ChangeType DCPType
    {
        get
        {
            return JsonConvert.DeserializeObject<ChangeType>(JsonValue);
        }
    }
}
