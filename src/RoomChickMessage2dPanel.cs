/*
 * Edits the room selected in the 2D view: its function (type) name, style, height, or deletion.
 * The room data comes from the panel's JSON value, deserialized into a ChangeType on every read of
 * CType. Open fills the dropdowns and fields from that data. Confirm or delete sets methodType on
 * the object, serializes it, and sends it to fnModify2DWall. The last function option opens a
 * custom-name field that slides in through the animator.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using System;
using System.Linq;

public class RoomChickMessage2DPanel : UIBase {
    //2D菜单栏选中房间用的菜单
    public Button closeBtn;
    public Button sureBtn;
    public Dropdown functionDrop;
    public Dropdown styleDrop;
    public InputField heigtInput;
    public Button delBtn;
    public InputField CustomField;
    public Animator movingObj;

    public override void Init()
    {
        // Marks the panel as a popup, so it is added with AddPop on Open and can be closed
        // together with other popups.
        IsPopup = true;
        closeBtn.onClick.AddListener(() => {
            // Resets the slide animation and position so the next Open starts from the rest
            // layout.
            movingObj.SetBool("IsMoving",false);
            movingObj.transform.localPosition = Vector3.zero;
            Close();
        });
        sureBtn.onClick.AddListener(SureClick);
        heigtInput.onEndEdit.AddListener((a) =>
        {
            // Height must pass JudgeInput with bounds 10 and 100000000. SureClick repeats this
            // check, so an invalid value never reaches double.Parse.
            ZFTools.JudgeInput(heigtInput, 10, 100000000,"层高");
        });

        delBtn.onClick.AddListener(() => {
            GlobalAlterPanel.Instance.Open("是否删除该房间?", "取消", "确定", "", IsClickBack);
        });
        // The style list is filled once here. The function list is left empty for setType to fill.
        functionDrop.ClearOptions();
        styleDrop.ClearOptions();
        styleDrop.AddOptions(RoomStyleAndType.Instance.CurrentRangeStyle);
        functionDrop.onValueChanged.AddListener((a)=> {
            // Index 0 is the "请选择" placeholder, so the caption shows the room's current name, or
            // "未命名" when it has none.
            if(functionDrop.value == 0)
            {
                if (string.IsNullOrEmpty(CType.paramsAry.RoomName))
                {
                        functionDrop.captionText.text = "未命名";
                }
                else
                {
                        functionDrop.captionText.text = CType.paramsAry.RoomName;
                }
            }        
            // The last option is "自定义+". Confirm is enabled only once the custom field has text.
            if(functionDrop.value == functionDrop.options.Count-1) {
                movingObj.SetBool("IsMoving", true);
                CustomField.gameObject.SetActive(true);
                CustomField.ActivateInputField();
                if(!string.IsNullOrEmpty(CustomField.text)) {
                    sureBtn.interactable = true;
                } else {
                    sureBtn.interactable = false;
                }
            } else {
                movingObj.SetBool("IsMoving", false);
                CustomField.gameObject.SetActive(false);
                    sureBtn.interactable = true;
                }
        });
        // Keeps confirm enabled only while the custom name is non-empty.
        CustomField.onValueChanged.AddListener((a)=> {
            if (!string.IsNullOrEmpty(CustomField.text)) {
                sureBtn.interactable = true;
            } else {
                sureBtn.interactable = false;
            }
        });
	}
    /// <summary>
    /// Runs only when the delete dialog returns true. It sends a delete_Room request built from a
    /// fresh copy of the room data.
    /// </summary>
    private void IsClickBack(bool state) {
        if (state) {
            CombineMethod("delete_Room", CType);
            Close();
        }
    }
    /// <summary>
    ///  当户型下载（编辑）的时候，利用户型库接口获得房间名单
    /// </summary>
    public void setType()
    {
        // Fills the list only once; any later call finds more than the placeholder and returns.
        // When no room types are cached yet, it starts a fetch with a loading panel and leaves the
        // dropdown holding only its cleared options.
        if (functionDrop.options.Count <= 1)
        {
            List<string> data = new List<string>();
            data.Add("请选择");
            if (RoomStyleAndType.Instance.CurrentRangeType.Count == 0) {
                ZFTools.OpenLoadingPanel("正在获取房间类型",true);
                RoomStyleAndType.Instance.GetRoomType();
            } else {
                data.AddRange(RoomStyleAndType.Instance.CurrentRangeType);
                data.Add("自定义+");
                functionDrop.AddOptions(data);
            }
		}
    }


    public override void Open(string str)
    {
        base.Open(str);
        UIBaseManger.AddPop(this);
        setType();
        // Selects the style whose name matches the room's style code, falling back to index 0 when
        // none matches.
        styleDrop.captionText.text = RoomStyleAndType.Instance.FindRoomStyleByCode(CType.paramsAry.roomStyleID);
        string roomStyleStr = RoomStyleAndType.Instance.FindRoomStyleByCode(CType.paramsAry.roomStyleID);
        styleDrop.value = 0;
        for (int i = 0; i < RoomStyleAndType.Instance.CurrentRangeStyle.Count; i++)
        {
            if (RoomStyleAndType.Instance.CurrentRangeStyle[i].Equals(roomStyleStr))
            {
                styleDrop.value = i;
                break;
            }
        }
        // Resets the custom field and animation, because the panel may reopen for a different
        // room.
        functionDrop.captionText.text = null;
        functionDrop.value = 0;
        CustomField.gameObject.SetActive(false);
        movingObj.SetBool("IsMoving", false);

        if (string.IsNullOrEmpty(CType.paramsAry.RoomName))
        {
            functionDrop.captionText.text = "未命名";
        }
        else
        {
            functionDrop.captionText.text = CType.paramsAry.RoomName;
        }
        // Picks the matching function option only when the room has a name and a non-zero type
        // code. Otherwise the value stays 0 and the caption keeps the name set above.
        if (!string.IsNullOrEmpty(CType.paramsAry.RoomName) && CType.paramsAry.romeTypeCode != 0)
        {
            for (int i = 0; i < functionDrop.options.Count; i++)
            {
                if (functionDrop.options[i].text.Equals(CType.paramsAry.RoomName))
                {
                    functionDrop.value = i;
                    break;
                }
            }
        }
        // F0 drops decimals for display, so 2800.4 shows as "2800".
        heigtInput.text = CType.paramsAry.RoomHeight.ToString("F0");
    }

    private void SureClick() {
        if (!ZFTools.JudgeInput(heigtInput,10,100000000,"层高")) {
            return;
        }
        // CType deserializes anew on each read, so the edits are kept on this one local copy and
        // that copy is the one sent.
        ChangeType ct = CType;
        ct.paramsAry.roomStyleID = RoomStyleAndType.Instance.FindRStyleCodeByName(styleDrop.captionText.text);
        // A visible custom field wins: its text becomes the name, the type code is set to 9999,
        // and the field is cleared for next time.
        if (CustomField.gameObject.activeSelf) {

            ct.paramsAry.RoomName = CustomField.text;
            ct.paramsAry.romeTypeCode = 9999;
            CustomField.text = null;
        }
        else if (!string.IsNullOrEmpty(functionDrop.captionText.text)&&functionDrop.captionText.text!="未命名" && functionDrop.captionText.text!="请选择" && ct.paramsAry.RoomName!=functionDrop.captionText.text)  {
            ct.paramsAry.RoomName = functionDrop.captionText.text;
            ct.paramsAry.romeTypeCode=RoomStyleAndType.Instance.FindRTypeCodeByName(functionDrop.captionText.text);
        }
        // The same height goes into both height and RoomHeight.
        ct.paramsAry.height = double.Parse(heigtInput.text);
        ct.paramsAry.RoomHeight = double.Parse(heigtInput.text);
        CombineMethod("sure_ChangeRoom", ct);

        movingObj.SetBool("IsMoving", false);
        movingObj.transform.localPosition = Vector3.zero;
        Close();
    }

    /// <summary>
    /// Stamps the action name into methodType, then sends the whole object as JSON through the user
    /// interface bridge.
    /// </summary>
    private void CombineMethod(string str, ChangeType ct ) {
        ct.methodType = str;
        string jsonStr = JsonConvert.SerializeObject(ct);
        CUserInterface.userInterface.fnModify2DWall(jsonStr);
    }
    private ChangeType CType {
        get {
            return JsonConvert.DeserializeObject<ChangeType>(JsonValue);
        }
    }
}
