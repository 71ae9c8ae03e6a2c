/*
 * Provides a popup for a selected ceiling partition or its edge line. The arrow buttons send a
 * direction word to fnFineTuningDrawCeilingPartition, and delete removes the partition and closes.
 * Open reads the ChangeType from JsonValue: methodType "floor" shows delete and enables all four
 * arrows; any other value hides delete and lets changeType pick which arrow pair works.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class ClickCeilModifyPanel : UIBase
{
    public Button closeBtn;
    public Button upBtn;
    public Button downBtn;
    public Button leftBtn;
    public Button rightBtn;
    public Button delBtn;
    public Text text;
    public override void Init()
    {
        closeBtn.onClick.AddListener((() => {
            Close();
        }));

        upBtn.onClick.AddListener((() => {
            CUserInterface.userInterface.fnFineTuningDrawCeilingPartition("up");
        }));

        downBtn.onClick.AddListener((() => {
            CUserInterface.userInterface.fnFineTuningDrawCeilingPartition("down");
        }));

        leftBtn.onClick.AddListener((() => {
            CUserInterface.userInterface.fnFineTuningDrawCeilingPartition("left");
        }));

        rightBtn.onClick.AddListener((() => {
            CUserInterface.userInterface.fnFineTuningDrawCeilingPartition("right");
        }));

        delBtn.onClick.AddListener((() => {
            CUserInterface.userInterface.fnDeleteDrawCeilingPartition();
            Close();
        }));
    }

    public override void Open(string str)
    {
        base.Open(str);
        IsPopup = true;

        UIBaseManger.AddPop(this);

        // Equals is called on methodType, so it must be present in the JSON.
        if (CType.methodType.Equals("floor"))
        {
            delBtn.gameObject.SetActive(true);
            text.text = "吊顶";
            upBtn.interactable = leftBtn.interactable = downBtn.interactable = rightBtn.interactable = true;
        }
        else
        {
            delBtn.gameObject.SetActive(false);
            text.text = "边线";
            // For edges, changeType must be integer text or int.Parse throws.
            FineTruState(int.Parse(CType.paramsAry.changeType));
        }
        UIBaseManger.AddPop(this);
        //left.  1_1      左右可以  上下不可以

    }

    /// <summary>
    /// State 1 enables only left and right; any other value, such as 2, enables only up and down.
    /// </summary>
    void FineTruState(int state)
    {
        leftBtn.interactable = rightBtn.interactable = state == 1;
        upBtn.interactable = downBtn.interactable = state != 1;
    }

    /// <summary>
    /// Deserialized again on every read, and read twice in Open.
    /// </summary>
    public ChangeType CType
    {
        get
        {
            return JsonConvert.DeserializeObject<ChangeType>(JsonValue);
        }
    }

}
