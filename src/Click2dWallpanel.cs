/*
 * Popup for a selected 2D wall: each action reads the JSON handed to Open into a fresh ChangeType,
 * adjusts paramsAry, stamps a method name and sends the serialized result through
 * CUserInterface.userInterface.fnModify2DWall. Thickness is edited through a slider and an input
 * that mirror each other. A slider drag is bracketed by SliderBegin and SliderExitConfirm so the
 * starting value can go out as the undo value. isOpen is set in Open and cleared by the first
 * slider change or by Close, which keeps Open's own slider assignment from sending a change.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;

public class Click2dWallpanel : UIBase
{
    public Button closeBtn;
    public Button saveBtn, delBtn, splitBtn, leftBtn, rightBtn, topBtn, bottomBtn;
    public Text text;
    public Slider thicknessSlider;
    public InputField thicknessInput;

    /// <summary>
    /// Holds the thickness divided by 10, captured in SliderBegin; SliderExitConfirm sends it as
    /// the undo value and resets it to 0.
    /// </summary>
    private double beginSliderValue;

    private bool isOpen;//界面初始化时，滑动条会自动滑动，但是正常情况为滑动条移动时触发修改，所以需要判断

    /// <summary>
    /// JsonValue is deserialized on every read, so each handler takes one copy into a local, edits
    /// it and sends that copy; the edits never write back to JsonValue.
    /// </summary>
    ChangeType CType
    {
        get
        {
            return JsonConvert.DeserializeObject<ChangeType>(JsonValue);
        }
    }
    public override void Init()
    {
        IsPopup = true;
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
        saveBtn.onClick.AddListener(() =>
        {
            Close();
        });
        splitBtn.onClick.AddListener(() => {
            var type = CType;
            // Splitting goes ahead only when the input passes the 10–1000 check, otherwise the
            // panel stays open. The value is stored divided by 20, e.g. 240 becomes 12.
            if (ZFTools.JudgeInput(thicknessInput, 10, 1000, "厚度"))
            {
                var len = 0d;
                double.TryParse(thicknessInput.text, out len);
                type.paramsAry.Thickness = len / 20;
                CombineMethod("separate_WallAndPoint", type);
                Close();
                return;
            }
            return;
        });
        delBtn.onClick.AddListener(() => {
            CombineMethod("delete_WallAndPoint", CType);
            Close();

        });
        leftBtn.onClick.AddListener(() => {
            var type = CType;
            type.paramsAry.changeType = "left";
            CombineMethod("finetuning_2DWall", type);
        });
        rightBtn.onClick.AddListener(() => {
            var type = CType;
            type.paramsAry.changeType = "right";
            CombineMethod("finetuning_2DWall", type);
        });
        topBtn.onClick.AddListener(() => {
            var type = CType;
            type.paramsAry.changeType = "up";
            CombineMethod("finetuning_2DWall", type);
        });
        bottomBtn.onClick.AddListener(() => {
            var type = CType;
            type.paramsAry.changeType = "down";
            CombineMethod("finetuning_2DWall", type);
        });
        // Writing InputField.text doesn't raise onEndEdit, so this listener and the input's
        // listener don't call each other. Changes sent from here carry UndoRedoValue 0.
        thicknessSlider.onValueChanged.AddListener((x) => {
            thicknessInput.text = thicknessSlider.value.ToString();
            if (!isOpen)
            {
                var type = CType;
                var len = 0d;
                double.TryParse(thicknessInput.text, out len);
                type.paramsAry.Thickness = len / 20;
                type.paramsAry.UndoRedoValue = 0 ;
                CombineMethod("sure_WallAndPoint", type);

            }
            else
            {
                isOpen = false;
            }
        });
        thicknessInput.onEndEdit.AddListener((x) =>
        {
            if (ZFTools.JudgeInput(thicknessInput, 10, 1000, "厚度"))
            {
                var len = 0d;
                double.TryParse(thicknessInput.text, out len);
                thicknessSlider.value = (float)len;
                var type = CType;
                // The undo value is read from the old Thickness before it is overwritten: an old
                // 12 gives 1.2, and an input of 300 then stores 15.
                type.paramsAry.UndoRedoValue = type.paramsAry.Thickness / 10;
                type.paramsAry.Thickness = len / 20;
                CombineMethod("sure_WallAndPoint", type);
            }
        });
    }
    public void SliderBegin()
    {

        // Records the pre-drag thickness for SliderExitConfirm, e.g. 12 becomes 1.2.
        beginSliderValue = CType.paramsAry.Thickness / 10;
    }
    public void SliderExitConfirm()
    {
        thicknessInput.text = thicknessSlider.value.ToString();
        var type = CType;
        // The text was just written from the slider value, so double.Parse receives a number.
        type.paramsAry.Thickness = double.Parse(thicknessInput.text) / 20;
        type.paramsAry.UndoRedoValue = beginSliderValue;
        CombineMethod("sure_WallAndPoint", type);
        beginSliderValue = 0;
    }

    #region  UI开关
    /// <summary>
    /// 界面打开
    /// UI打开时调用
    /// </summary>
    public override void Open(string str)
    {
        base.Open(str);

        UIBaseManger.AddPop(this);

        // Set before the slider assignment below, so the change event that assignment raises is
        // absorbed instead of sent.
        isOpen = true;
        thicknessInput.text = ((int)CType.paramsAry.Thickness * 2).ToString();
        thicknessSlider.value = (float)CType.paramsAry.Thickness * 2;
        // changeType must be an integer string here; int.Parse throws otherwise.
        FineTruState(int.Parse(CType.paramsAry.changeType));
    }

    /// <summary>
    /// 界面关闭
    /// UI关闭时调用
    /// </summary>
    public override void Close()
    {
        base.Close();
        isOpen = false;
    }
    /// <summary>
    /// 墙板微调开关状态
    /// </summary>
    /// <param name="state">1为左右，其余状态为上下</param>
    void FineTruState(int state)
    {
        leftBtn.interactable = state == 1 ? true : false;
        rightBtn.interactable = state == 1 ? true : false;
        topBtn.interactable = state == 1 ? false : true;
        bottomBtn.interactable = state == 1 ? false : true;
    }
    #endregion

    void CombineMethod(string str, ChangeType ct)
    {
        ct.methodType = str;
        var data = JsonConvert.SerializeObject(ct);
        CUserInterface.userInterface.fnModify2DWall(data);
    }
}
