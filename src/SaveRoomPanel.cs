/*
 * Sends a room's name, style and function type to the 2D editor and refreshes the top panel's
 * drawing. Init fills both dropdowns from the current range's types and styles. Save builds a
 * ChangeType from JsonValue, or a new one when that is empty, fills it from the dropdown captions
 * and serializes it.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class SaveRoomPanel : UIBase
{
    public Button saveBtn;
    public Dropdown fuctionDrop;
    public Dropdown styleDrop;

    public override void Init()
    {
        saveBtn.onClick.AddListener(Save);
        fuctionDrop.ClearOptions();
        styleDrop.ClearOptions();
        fuctionDrop.AddOptions(RoomStyleAndType.Instance.CurrentRangeType);
        styleDrop.AddOptions(RoomStyleAndType.Instance.CurrentRangeStyle);

    }

    void Save()
    {
        Close();
        ChangeType ct;
        // CType parses JsonValue again on each read, so ct is a fresh object either way.
        if (string.IsNullOrEmpty(JsonValue))
        {
            ct = new ChangeType();
        }
        else
        {
            ct = CType;
        }
        ct.paramsAry.RoomName = fuctionDrop.captionText.text;
        ct.paramsAry.roomStyleID = RoomStyleAndType.Instance.FindRStyleCodeByName(styleDrop.captionText.text);
        ct.paramsAry.romeTypeCode = RoomStyleAndType.Instance.FindRTypeCodeByName(fuctionDrop.captionText.text);
        // Every room saved here gets a height of 2800.
        ct.paramsAry.height = 2800;
        ct.methodType = "sure_ChangeRoom";
        string jsonStr = JsonConvert.SerializeObject(ct);
        CUserInterface.userInterface.fnModifyProduce2D(jsonStr);
        TopOpratePanel topPanel = UIBaseManger.GetWindow<TopOpratePanel>();
        topPanel.DrawSpriteChange();
    }


    public ChangeType CType
    {
        get
        {
            return JsonConvert.DeserializeObject<ChangeType>(JsonValue);
        }
    }

    public override void Close()
    {
        // Closes through the animation component instead of the base Close.
        transform.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
    }

}
