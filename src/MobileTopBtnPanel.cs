/*
 * Runs the top-left buttons of the mobile 2D designer for two modes held in CurrentOpenType:
 * Fasmile (setting a scale on a base image) and DrawWall (manual wall drawing), with Normal after
 * leaving. OpenWithType sets the mode, then setUIByOpenType chooses the visible buttons, then Open
 * localizes them. AccomplishFasmile validates the entered length and, on success, moves from
 * Fasmile to DrawWall with help from MobileTipPanel. Close and returnBtnActionByFasmile undo the
 * mode-specific scene changes and set the mode back to Normal. Undo/redo availability arrives as
 * JSON and is pushed into the buttons through CanUnDo/CanReDo, and a FixedUpdate timer reveals the
 * guide's skip button.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 2D设计器上面左上角几个按钮
/// </summary>
public class MobileTopBtnPanel : MobileUIBase
{
    public Button CloseBtn;   //关闭按钮
    public Button ReturnBtn;  //返回按钮
    public Button AccomplishBtn;  //完成按钮
    public Text AccomplishBtnText;  //完成按钮文本
    public Button HideFasmile;  //隐藏底图
    public Button ShowFasmile;  //显示底图
    public GameObject UndoAndRedo;  //撤销重做按钮
    public Button UndoBtn;   //撤销按钮
    public Button RedoBtn;   //恢复按钮
    public Image UndoImage;   //撤销按钮
    public Image RedoImage;   //恢复按钮
    public Button HelpBtn;   //新手引导按钮

    public GameObject BigShow;//放大镜标签
    public GameObject BigShowpoint1;
    public GameObject BigShowpoint2;
    public GameObject SimAnc;
    public GameObject MobileFasGuid;//量尺引导界面
    public Text MobileFasGuid_HowText;
    public Text MobileFasGuid_skipText;
    public Text MobileFasGuid_tip1Text;
    public Text MobileFasGuid_tip2Text;
    public Text MobileFasGuid_tip3Text;
    public Text MobileFasGuid_tip4Text;
    public Text MobileFasGuid_ConfirmBtnText;
    public Button MobileFasGuid_InputNumberConfirmBtn;
    /// <summary>
    /// While true, FixedUpdate counts seconds until the skip button is shown.
    /// </summary>
    public bool InFasGuide;
    public Button skipBtn;

    [HideInInspector]
    public bool openWithFasmile;  //是否是设置比例尺进来的
    [HideInInspector]
    public OpenType CurrentOpenType;

    private bool canUndo;
    private bool canRedo;

    /// <summary>
    /// 是否能撤销
    /// </summary>
    /// <value></value>
    public bool CanUnDo
    {
        get { return canUndo; }
        set
        {
            // The setter keeps the button, its icon alpha and the stored flag in step. Assign the
            // property rather than the field.
            UndoBtn.interactable = value;
            UndoImage.color = value ? enableColor : disableColor;
            canUndo = value;
        }
    }
    /// <summary>
    /// 是否能恢复
    /// </summary>
    /// <value></value>
    public bool CanReDo
    {
        get { return canRedo; }
        set
        {
            RedoBtn.interactable = value;
            RedoImage.color = value ? enableColor : disableColor;
            canRedo = value;
        }
    }

    /// <summary>
    /// Same white for both states; enableColor is more opaque than disableColor, so a disabled icon
    /// looks faded.
    /// </summary>
    private Color enableColor = new Color(1.0f, 1.0f, 1.0f, 0.7058824f);
    private Color disableColor = new Color(1.0f, 1.0f, 1.0f, 0.3137255f);
    private float fpsByDeltatime = 1.0f;//每秒执行一次
    private float passedTime = 0;
    private int countTime = 0;
    public void FixedUpdate()
    {
        // passedTime grows by the step time, and each full second adds one to countTime. The
        // remainder past one second is dropped when passedTime is set to 0. After 14 counts the
        // skip button appears, and clearing InFasGuide stops the timer. With a 0.02 s fixed step
        // that is 50 steps per count, 700 steps in all.
        if (InFasGuide)
        {
            passedTime += Time.deltaTime;
            if (passedTime >= fpsByDeltatime)
            {
                countTime += 1;
                passedTime = 0;
            }
            if (countTime >= 14)
            {
                skipBtn.gameObject.SetActive(true);
                InFasGuide = false;
                countTime = 0;
            }
        }
    }

    public override void Open()
    {
        base.Open();
        //设置为多语言
        AccomplishBtnText.text = MultilingualController.getMultilingualByKey("完成");
        ShowFasmile.GetComponentInChildren<Text>().text = MultilingualController.getMultilingualByKey("底图可见");
        HideFasmile.GetComponentInChildren<Text>().text = MultilingualController.getMultilingualByKey("底图不可见");
        MobileFasGuid_HowText.text = MultilingualController.getMultilingualByKey("如何设置比例尺");
        MobileFasGuid_skipText.text = MultilingualController.getMultilingualByKey("跳过引导");
        MobileFasGuid_tip1Text.text = MultilingualController.getMultilingualByKey("挪动量尺到墙面");
        MobileFasGuid_tip2Text.text = MultilingualController.getMultilingualByKey("拉动量尺两侧");
        MobileFasGuid_tip3Text.text = MultilingualController.getMultilingualByKey("输入墙面尺寸");
        MobileFasGuid_tip4Text.text = MultilingualController.getMultilingualByKey("设置完成!");
        MobileFasGuid_ConfirmBtnText.text = MultilingualController.getMultilingualByKey("确定比例尺");
        // With English, the confirm button also switches to an English sprite loaded from
        // Resources.
        if (CSencesController.curLanguageStr.ToLower() == "en")
        {
            MobileFasGuid_InputNumberConfirmBtn.GetComponent<UnityEngine.UI.Image>().sprite = Resources.Load<Sprite>("PC/2D/confirm_EN");
        }
    }

    public void OpenWithType(OpenType openType)
    {
        // Undo/redo history is cleared only when the mode actually changes; reopening in the same
        // mode keeps it.
        if (CurrentOpenType != openType)
        {
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.ClearUndoAndRedo();
        }
        CurrentOpenType = openType;
        openWithFasmile = CurrentOpenType == OpenType.Fasmile;
        if (CurrentOpenType == OpenType.DrawWall)
        {
            ShareMethods.SetProduct(false);
            ShareMethods.SetFloor(true, CurrentOpenType);
            // Hides that object only if it has children. Close turns it back on.
            if (GlobalObject.BoDaXianParent_2D.transform.childCount > 0) GlobalObject.BoDaXianParent_2D.SetActive(false);
        }
        setUIByOpenType();
        Open();
    }

    /// <summary>
    /// 根据OpenType设置UI的情况
    /// </summary>
    public void setUIByOpenType()
    {
        // Shows whichever base-image toggle matches the texture: "hide" when it is visible, "show"
        // when it is hidden, neither without an image name. The Fasmile case below hides both
        // again.
        if (!string.IsNullOrEmpty(ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.facsimileImagename))
        {
            if (GlobalObject.facsimileTexture.activeSelf)
            {
                HideFasmile.gameObject.SetActive(true);
                ShowFasmile.gameObject.SetActive(false);
            }
            else
            {
                HideFasmile.gameObject.SetActive(false);
                ShowFasmile.gameObject.SetActive(true);
            }
        }
        else
        {
            HideFasmile.gameObject.SetActive(false);
            ShowFasmile.gameObject.SetActive(false);
        }
        switch (CurrentOpenType)
        {
            case OpenType.Fasmile:
                // The scale guide is shown the first three times (stored count 0, 1, 2), and the
                // count is raised by one each time. On count 1 the skip button waits for the
                // FixedUpdate timer; on counts 0 and 2 it is shown at once.
                int count = ZFTools.getMobileFasGuidStringStatus();
                if (count < 3)
                {
                    ZFTools.setMobileFasGuidStringStatus(count + 1);
                    if (count == 1) InFasGuide = true;
                    else skipBtn.gameObject.SetActive(true);
                    MobileFasGuid.SetActive(true);
                }
                CloseBtn.gameObject.SetActive(false);
                ReturnBtn.gameObject.SetActive(true);
                AccomplishBtn.gameObject.SetActive(false);
                UndoAndRedo.SetActive(false);
                HelpBtn.gameObject.SetActive(false);
                HideFasmile.gameObject.SetActive(false);
                ShowFasmile.gameObject.SetActive(false);
                break;
            case OpenType.DrawWall:
                // Refreshes the undo/redo button state when entering wall drawing.
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.setUndoRedoStatus();
                CloseBtn.gameObject.SetActive(true);
                ReturnBtn.gameObject.SetActive(false);
                AccomplishBtn.gameObject.SetActive(true);
                UndoAndRedo.SetActive(true);
                // The help button is not offered in English.
                if (CSencesController.curLanguageStr.ToLower() == "en") HelpBtn.gameObject.SetActive(false);
                else HelpBtn.gameObject.SetActive(true);
                break;
        }
    }

    public void SetUIenable(bool value)
    {
        // Turns off the Button components themselves, including MobileTipPanel's reset button, so
        // they stop reacting without changing their interactable look.
        CloseBtn.enabled = value;
        ReturnBtn.enabled = value;
        AccomplishBtn.enabled = value;
        UndoBtn.enabled = value;
        RedoBtn.enabled = value;
        HelpBtn.enabled = value;
        MobileUIManager.GetWindow<MobileTipPanel>().ResetAnchorBtn.enabled = value;
    }

    public override void Init()
    {
        CloseBtn.onClick.AddListener(delegate ()
        {
            MobileUIManager.GetWindow<MobileTipPanel>().CloseAllTips();
            Close();
        });

        ReturnBtn.onClick.AddListener(delegate ()
        {
            // Return acts only in Fasmile mode; setUIByOpenType shows it only there.
            if (CurrentOpenType == OpenType.Fasmile)
            {
                returnBtnActionByFasmile();
            }
        });

        AccomplishBtn.onClick.AddListener(delegate ()
        {
            Close();
        });

        HideFasmile.onClick.AddListener(delegate ()
        {
            // Each toggle hides itself, shows its counterpart, and passes the matching
            // "hide"/"show" string to both the floor display and CSencesController.
            CUserInterface.userInterface.fnShowHideFloor("hide");
            HideFasmile.gameObject.SetActive(false);
            ShowFasmile.gameObject.SetActive(true);
            CSencesController.Instance.fnChangeShowLinMoDiTuStatusToMobile("hide");
        });
        ShowFasmile.onClick.AddListener(delegate ()
        {
            CUserInterface.userInterface.fnShowHideFloor("show");
            HideFasmile.gameObject.SetActive(true);
            ShowFasmile.gameObject.SetActive(false);
            CSencesController.Instance.fnChangeShowLinMoDiTuStatusToMobile("show");
        });
        UndoBtn.onClick.AddListener(delegate ()
        {
            undoAndRedoClick(true);
        });
        RedoBtn.onClick.AddListener(delegate ()
        {
            undoAndRedoClick(false);
        });
        HelpBtn.onClick.AddListener(delegate ()
        {
            CSencesController.Instance.fnMobileShowHelpView(ForUITypeEnum.D2FreeDesignerInterface);
        });
        skipBtn.onClick.AddListener(delegate ()
        {
            MobileFasGuid.SetActive(false);
            skipBtn.gameObject.SetActive(false);
        });
    }
    /// <summary>
    /// 确认输入比例尺
    /// </summary>
    public IEnumerator AccomplishFasmile()
    {
        // Reads the label after a 0.1-second wait. The value is the text of the first child's
        // UILabel under bilichiObj.
        yield return new WaitForSeconds(0.1f);
        GameObject iosNumber = GlobalObject.bilichiObj.transform.GetChild(0).gameObject;
        string proportion = GlobalObject.bilichiObj.transform.GetChild(0).GetComponent<UILabel>().text;

        // An empty text or exactly "0" is rejected. On mobile the loading state is cleared with
        // "0" and a toast is shown, and the mode stays Fasmile.
        if (string.IsNullOrEmpty(proportion) || proportion == "0")
        {
            if (ShareMethods.curDeviceType == MyDeviceType.IOS || ShareMethods.curDeviceType == MyDeviceType.Android)
            {
                CUserInterface.fnSetLoading("0");
            }
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请正确输入的长度", 0);
        }
        else
        {
            // Sets the label back to "0" so the next scale entry starts empty.
            iosNumber.GetComponent<UILabel>().text = "0";
            MobileUIManager.GetWindow<MobileFacsimilePanel>().Close();
            if (MobileUIManager.GetWindow<MobileTipPanel>().FasSliderHand.activeSelf)
            {
                MobileUIManager.GetWindow<MobileTipPanel>().FasSliderHand.SetActive(false);
            }
            // Hands over to MobileTipPanel, which hides the ruler tip and places the crosshair for
            // choosing the start point.
            MobileUIManager.GetWindow<MobileTipPanel>().openFascimileTip();
            MobileUIManager.GetWindow<MobileTipPanel>().SliderHandOver = false;

            if (InputNumberPanel.Instance.gameObject.activeSelf)
            {
                InputNumberPanel.Instance.Close();
            }
            ShareMethods.callUMEventByData("DesignType_Facsimile_Confirm", proportion);
            DrawRoomScript.drawRoomScript.facsimileChooseProportion(proportion);
            // Sets the mode directly instead of through OpenWithType, so the undo clear and the
            // product/floor setup in OpenWithType do not run on this path.
            CurrentOpenType = OpenType.DrawWall;
            setUIByOpenType();
        }
    }

    #region 撤销与恢复按钮
    private void undoAndRedoClick(bool isUndo)
    {
        //撤销按钮
        if (isUndo == true)
        {
            CUserInterface.userInterface.fnUndoOrRedoOperation_Undo();
        }
        else
        {
            CUserInterface.userInterface.fnUndoOrRedoOperation_Redo();
        }
    }
    #endregion
    #region 底图高度设置状态
    public void BigShowCtl(bool value)
    {
        // The magnifier label and the magnifier background are shown opposite to each other. While
        // the label is shown, the exit button of the current mode (Return in Fasmile, Close
        // otherwise) is hidden.
        BigShow.SetActive(value);
        DrawRoomScript.drawRoomScript.magnifierObj.transform.Find("magnifybg").gameObject.SetActive(!value);
        if (CurrentOpenType == OpenType.Fasmile)
        {
            ReturnBtn.gameObject.SetActive(!value);            
        }
        else
        {
            CloseBtn.gameObject.SetActive(!value);
        }
    }
    #endregion

    /// <summary>
    /// 比例尺设置中，返回按钮按下
    /// </summary>
    void returnBtnActionByFasmile()
    {
        // Resets the house anchor, the background anchor and their parent to the origin at unit
        // scale, so the base image and the drawing return to their default view.
        CurrentOpenType = OpenType.Normal;
        GlobalObject.houseAnchor.transform.localPosition = Vector3.zero;
        GlobalObject.houseAnchor.transform.localScale = Vector3.one;
        DrawRoomScript.drawRoomScript.BGanchor.transform.localPosition = Vector3.zero;
        DrawRoomScript.drawRoomScript.BGanchor.transform.localScale = Vector3.one;
        DrawRoomScript.drawRoomScript.houseAnParent.localPosition = Vector3.zero;
        DrawRoomScript.drawRoomScript.houseAnParent.localScale = Vector3.one;
        MobileUIManager.GetWindow<MobileTipPanel>().CloseAllTips();
        MobileUIManager.GetWindow<MobileFacsimilePanel>().ConfirmBtn.gameObject.SetActive(false);
        MobileUIManager.GetWindow<MobileTipPanel>().SliderHandOver = false;
        DrawRoomScript.drawRoomScript.ExitFacsimile();

        MobileUIManager.GetWindow<MobileFacsimilePanel>().Close();
        MobileUIManager.GetWindow<MobileDrawWay>().Open();
        CSencesController.Instance.fnReturnFasmileView();
        // Calls base.Close directly, so this class's Close override, with its EndDrawRoom and undo
        // clearing, does not run when backing out of the scale setup.
        base.Close();
    }


    /// <summary>
    /// 退出手动绘制界面
    /// </summary>
    public override void Close()
    {
        // SetMoveAnchor(true) moves the crosshair back to local zero, and CloseAllTips then hides
        // it with the other tips, so the crosshair ends at its origin and hidden.
        MobileUIManager.GetWindow<MobileTipPanel>().SetMoveAnchor(true);
        MobileUIManager.GetWindow<MobileTipPanel>().CloseAllTips();
        // Checked before CurrentOpenType is reset below; drawing is ended only when leaving wall
        // drawing.
        if (CurrentOpenType == OpenType.DrawWall)
        {
            DrawRoomScript.drawRoomScript.EndDrawRoom();
        }
        CurrentOpenType = OpenType.Normal;
        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.ClearUndoAndRedo();
        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.setUndoRedoStatus();
        CUserInterface.fnDrawWallEnd("");
        ShareMethods.setWall(false);
        ShareMethods.SetProduct(true);
        // CurrentOpenType is already Normal here, so SetFloor receives Normal.
        ShareMethods.SetFloor(false, CurrentOpenType);
        if (!GlobalObject.BoDaXianParent_2D.activeSelf) GlobalObject.BoDaXianParent_2D.SetActive(true);
        CSencesController.Instance.fnTwoClickCloseIOSUI("2");
        base.Close();
    }

    /// <summary>
    /// 设置撤销和恢复按钮的状态
    /// </summary>
    /// <param name="str"></param>
    public void userUndoRedoDisplayStatus(string str)
    {
        // Expects a JSON object with canUndo and canRedo booleans, for example
        // {"canUndo":true,"canRedo":false}, which enables Undo and dims Redo.
        UndoRedoDisplayStatusData undoRedoDisplayStatusData = JsonConvert.DeserializeObject<UndoRedoDisplayStatusData>(str);
        CanUnDo = undoRedoDisplayStatusData.canUndo;
        CanReDo = undoRedoDisplayStatusData.canRedo;
    }

    public OpenType getOpenType()
    {
        return CurrentOpenType;
    }
}
