/*
 * Handles named callback messages, each a flag digit, a JSON payload or nothing, and routes them
 * to UI windows fetched through UIBaseManger.GetWindow, to controllers, or to the database. Awake
 * publishes the instance in the static unityToPC and Start keeps its GameObject across scene
 * loads. Several callbacks deserialize JSON with Newtonsoft and keep the result in properties
 * (OntapRoomJson, ReturnData, GroupsData, m_SpriteState, IsShowTips) for other code to read later.
 * Callers set UpdateResolutionRenderID, OpenEffectPictureLibraryType and isSaveData before the
 * matching callback arrives, and these fields decide how that callback is handled.
 */
using Newtonsoft.Json;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;
using UnityEngine.Networking;

public class UnityToPC : MonoBehaviour
{
    /// <summary>
    /// Static access point, assigned in Awake; it refers to the most recently awakened instance.
    /// </summary>
    [HideInInspector] public static UnityToPC unityToPC;

    /// <summary>
    /// Chooses which panel gets the picture-library result in _UserOpenEffectPictureLibrary:
    /// PictureLibraryPanel, GenerateKrPanoNavUrlPanel or the PPT image panel of
    /// QuotationOrderPanel; any other value drops the result.
    /// </summary>
    [HideInInspector] public int OpenEffectPictureLibraryType = 0;//0:WP, 1:FU, 2:PPT

    /// <summary>
    /// Holds the last bool parsed by _UserDragProDontAddLocal.
    /// </summary>
    public bool m_SpriteState { get; private set; }
    /// <summary>
    /// A nonzero id makes the next picture-library result replace that render photo through
    /// DeleteUpPhoto instead of reaching a library panel; it is reset to 0 after that one use.
    /// </summary>
    public int UpdateResolutionRenderID = 0;//当修改分辨率图片为不保存到电脑，直接替换原图时

    /// <summary>
    /// When true, the next "1" sent to _UserSetLoadingView opens the default loading screen and
    /// clears this flag, so it affects a single loading request only.
    /// </summary>
    public static bool isSaveData;

    private void Awake()
    {
        // Set in Awake rather than Start so other components can use it from their own Start.
        unityToPC = this;
    }

    void Start()
    {
        // Keeps this receiver alive when scenes change, so callbacks are still delivered after a
        // scene load.
        DontDestroyOnLoad(gameObject);
    }

    #region 枚举
    /// <summary>
    /// 修改是否保存记录为IOS的回调方法
    /// </summary>
    public void _ModifyRecordMessageIOS(string str)
    {
        // int.Parse throws on non-numeric text; a number other than 0, 1 or 2 skips the switch and
        // only refreshes the draw sprite.
        switch (int.Parse(str))
        {
            case 0:
                // On the exit path the current data is cleared, the new-build and design flags are
                // reset, any render panel is closed and the scene is reloaded; the early return
                // skips DrawSpriteChange.
                if(PCController.backExitDesign)
                {
                    CUserInterface.userInterface.fnClearCurrentProgramData("QuitUnity");
                    PCController.isNewBuildBtnClick = false;
                    PCController.isDesignBtnClick = false;
                    if (UIBaseManger.GetWindow<RenderImagePanel>() != null)
                        UIBaseManger.GetWindow<RenderImagePanel>().CloseRender();
                    UIBaseManger.GetWindow<LeftMenuManger>().LoadScene();
                    return;
                }
                else
                {
                    // Outside facsimile mode the user is asked whether to save; in facsimile mode
                    // the view is cleared with no prompt.
                    if (!UIBaseManger.GetWindow<TopOpratePanel>().fascimlie)
                    {
                        UIBaseManger.GetWindow<NewBuildPanel>().SetContent("是否保存当前样板方案？");
                    }
                    else
                    {
                        CSencesController.Instance.fnClearCurrentProgramDataEmd("ClearView");
                    }
                }
                break;
            case 1:
                UIBaseManger.GetWindow<NewBuildPanel>().SetContent("是否保存当前样板方案？");
                break;
            case 2:
                // When a render is still running, the prompt adds a warning about unfinished
                // renders.
                UIBaseManger.GetWindow<NewBuildPanel>().SetContent(RoomStyleAndType.Instance.IsRender ? "有渲染图未完成，是否保存当前样板方案？" : "是否保存当前样板方案？");
                break;
        }
        // Reached by every case except the exit path of case 0.
        UIBaseManger.GetWindow<TopOpratePanel>().DrawSpriteChange();
    }

    /// <summary>
    /// 拍照完成的回掉方法
    /// </summary>
    public void _UserCaptureEffectPictureEnd()
    {
        PCController.pcController.showAlertMessage("拍照完成", 3);
    }

    /// <summary>
    /// 保存服务器成功后返回的结果值
    /// </summary>
    /// <param name="str"></param>
    public void _UserCreateCloudRenderResultEnd(string str)
    {
        
        // The server's result string goes unchanged to the render panel, which commits it.
        UIBaseManger.GetWindow<RenderImagePanel>().CommitRender(str);
    }

    /// <summary>
    /// 渲染完成的回调方法
    /// </summary>
    /// <param name="str"></param>
    public void _UserCreateSmallByLocalPath(string str)
    {
    }

    /// <summary>
    /// 当前方案上是否存在户型
    /// </summary>
    /// <param name="str"></param>
    public void _UserInformCurrentHaveSomeRoom(string str)
    {
        
    }

    /// <summary>
    /// 把创建成功的房间信息写到数据库
    /// </summary>
    /// <param name="str"></param>
    public void _UserCreateEffectPictureEndAddDB(string str)
    {
        // A null or empty payload is ignored; otherwise the DTO is inserted into the local
        // database.
        if (!string.IsNullOrEmpty(str))
        {
            D3ProductScreenshotRelationshipDto dto = JsonConvert.DeserializeObject<D3ProductScreenshotRelationshipDto>(str);
            PCDatabase.pcDatabase.insertD3ProductScreenshotRelationshipDto(dto);
        }
    }
    public void _UserPanoImgDisplayEnd()
    {
        // Closes the loading panel once the panorama image has finished displaying.
        ZFTools.CloseLoadingPanel();
    }
    /// <summary>
    /// 打开特效图库
    /// </summary>
    /// <param name="str"></param>
    public void _UserOpenEffectPictureLibrary(string str)
    {
        // A pending resolution update takes priority over the library type, and the early return
        // keeps the result from also reaching a library panel.
        if (UpdateResolutionRenderID != 0)
        {
            if (UIBaseManger.GetWindow<RenderImagePanel>() != null)
                UIBaseManger.GetWindow<RenderImagePanel>().DeleteUpPhoto(str, UpdateResolutionRenderID);
            UpdateResolutionRenderID = 0;
            return;
        }
        if (OpenEffectPictureLibraryType == 2)
        {
            // The result is used only when the PPT image panel exists and is active; otherwise it
            // is discarded.
            if (QuotationOrderPanel.Instance.pptImagePanel != null && QuotationOrderPanel.Instance.pptImagePanel.gameObject != null && QuotationOrderPanel.Instance.pptImagePanel.gameObject.activeSelf)
            {
                QuotationOrderPanel.Instance.pptImagePanel.CreateImages(str);
            }
        }
        else if (OpenEffectPictureLibraryType == 1)
        {
            UIBaseManger.GetWindow<GenerateKrPanoNavUrlPanel>().createGObjByData(str);
        }
        else if (OpenEffectPictureLibraryType == 0)
        {
            UIBaseManger.GetWindow<PictureLibraryPanel>().createGObjByData(str);
        }
    }
    public void _UserSetCloudRenderBtnStatus(string str)
    {
        // Only "1" enables rendering; "0", "2" and any unlisted value leave isRender false, so the
        // tip panel is shown.
        bool isRender = false;
        switch (str)
        {
            case "0":
                isRender = false;
                break;
            case "1":
                isRender = true;
                break;
            case "2":
                isRender = false;
                break;
        }
        UIBaseManger.GetWindow<RenderImagePanel>().RenderState = isRender;
        if (!isRender)
        {
            // The tip opens only when it is not already visible, so repeated messages leave its
            // text unchanged; "2" selects the camera-inside-object text and every other value
            // selects the camera-outside-room text.
            if (!UIBaseManger.GetWindow<RenderTipImagePanel>().gameObject.activeSelf)
            {
                UIBaseManger.GetWindow<RenderTipImagePanel>().Open(str);
                string txt = "当前镜头在房间外，\r\n请使用鼠标滑轮进入房间内";
                if (str == "2")
                {
                    txt = "当前镜头在物体内，\r\n请使用鼠标滑轮将镜头移出物体";
                }
                UIBaseManger.GetWindow<RenderTipImagePanel>().changeAlertText(txt);
            }
        }
        else
        {
            // Once rendering is allowed, a visible tip is closed.
            if (UIBaseManger.GetWindow<RenderTipImagePanel>().gameObject.activeSelf)
            {
                UIBaseManger.GetWindow<RenderTipImagePanel>().Close();
            }
        }
    }
    public void _UserClickSun(string str)
    {
        UIBaseManger.GetWindow<ClickSunPanel>().Open(str);
    }
    public void _UserClickLight(string str)
    {
        // Null or empty input, a null DTO or a missing clickLight all result in no light settings
        // being opened.
        if (!string.IsNullOrEmpty(str))
        {
            DoubleTapLightDto dto = JsonConvert.DeserializeObject<DoubleTapLightDto>(str);
            if (dto != null && dto.clickLight != null)
            {
                UIBaseManger.GetWindow<RenderImageLightSettingPanel>().OpenLightSetting(dto.clickLight.GUID);
            }
        }
    }
    public void _UserCurrentHouseLayoutGUID(string str)
    {
    }
    /// <summary>
    /// 绘制房间
    /// </summary>
    public void _UserDrawRectRoomEnd(string str)
    {
        UIBaseManger.GetWindow<TopOpratePanel>().DrawSpriteChange();
    }
    public void _ClickMapGoto2D()
    {
    }
    public void _ClickMapGoto3D()
    {
        UIBaseManger.GetWindow<TopOpratePanel>().goto3DReloadView();
    }
    public void _newAlertCommonToast(string json)
    {
        // The code "MoreYaoXian" is replaced by a readable message before display; a null DTO or a
        // missing tip panel means nothing is shown.
        PromptData data = JsonConvert.DeserializeObject<PromptData>(json);
        if (data != null && data.message != null && data.message.Equals("MoreYaoXian"))
        {
            data.message = "一面墙不允许放置超过两条腰线";
        }
        if (AlertGlobalTipPanel.Instance != null)
        {
            if (data != null)
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.message, 1.5f);
            }
        }
    }
    /// <summary>
    ///  添加一个新房间
    /// </summary>
    public void _UserDrawPointAddedNewRoom()
    {
        UIBaseManger.GetWindow<TopOpratePanel>().DrawSpriteChange();
    }
    public void _UserDrawSingleWallEnd(string str)
    {
        UIBaseManger.GetWindow<ClickSingleWallEndPanel>().Open(str);
    }
    public void _UserUndoRedoDisplayStatus(string str)
    {
        // 2D undo/redo availability; the 3D callback below writes separate _3D properties, so the
        // two views track their states independently.
        UndoRedoDisplayStatusData d = Newtonsoft.Json.JsonConvert.DeserializeObject<UndoRedoDisplayStatusData>(str);
        var topPanel = UIBaseManger.GetWindow<TopOpratePanel>();
        topPanel.CanUnDo = d.canUndo;
        topPanel.CanReDo = d.canRedo;
    }
    public void _3DUserUndoRedoDisplayStatus(string str)
    {
        UndoRedoDisplayStatusData d = Newtonsoft.Json.JsonConvert.DeserializeObject<UndoRedoDisplayStatusData>(str);
        var topPanel = UIBaseManger.GetWindow<TopOpratePanel>();
        topPanel._3DCanUnDo = d.canUndo;
        topPanel._3DCanReDo = d.canRedo;
    }
    //组合按钮显示或者隐藏
    public void _UserSetZuHeBtnShowOrHidden(string str)
    {
        // Any value other than "1" turns the combine button off; nothing happens when the top
        // panel is absent.
        if (UIBaseManger.GetWindow<TopOpratePanel>() != null)
        {
            if (str.Equals("1"))
            {
                UIBaseManger.GetWindow<TopOpratePanel>().CombineState = true;
            }
            else
            {
                UIBaseManger.GetWindow<TopOpratePanel>().CombineState = false;
            }
        }
    }
    //拆分组合时判断是否提示信息；
    public void _UserSplitGroupAlert()
    {
        UIBaseManger.GetWindow<DeleteMessagePanel>().OpenSetContent("确定拆分组合?", "zuhe");
    }
    //返回当前户型是否含有墙；
    public void _UserReturnCurrentHouseIsHaveWall(string str)
    {
        // Switching to 3D is allowed only for "1"; any other value blocks it.
        if (str.Equals("1"))
        {
            UIBaseManger.GetWindow<TopOpratePanel>().isCanGoTo3D = true;
        }
        else
        {
            UIBaseManger.GetWindow<TopOpratePanel>().isCanGoTo3D = false;
        }
    }
    public void _UserRoomChickMessage2D(string str)
    {
        // Clicks that land on a UI element are ignored, so a click on an overlay does not also
        // open the room popup.
        if (!EventSystem.current.IsPointerOverGameObject())
        {
            UIBaseManger.GetWindow<RoomChickMessage2DPanel>().Open(str);
        }
    }
    public void _UserWindowAndDoorChickMessage2D(string jsonValue)
    {
        // A methodType of "ClickWall" opens the wall panel and every other value opens the door
        // panel; both receive the full JSON.
        ChangeType ct = JsonConvert.DeserializeObject<ChangeType>(jsonValue);
        if (ct.methodType.Equals("ClickWall"))
        {
            UIBaseManger.GetWindow<Click2dWallpanel>().Open(jsonValue);
        }
        else
        {
            UIBaseManger.GetWindow<ClickDoorPanel>().Open(jsonValue);
        }
    }
    public void _UserHouseChickMessage2D(string str)
    {
        DoubleClickProduct d = JsonConvert.DeserializeObject<DoubleClickProduct>(str);
        // Groups of Type 0 or 1 open the group panel, groups of Type 2 open the chair-group panel,
        // and non-groups open the single-item panel; a group of any other Type opens nothing in
        // 2D.
        if (d.isGroup == 1)
        {
            if (d.Type == 1 || d.Type == 0)
            {
                UIBaseManger.GetWindow<ClickFurnitureGroupPanel>().Open(str);
            }
        }
        if (d.isGroup == 0)
        {
            UIBaseManger.GetWindow<HouseClickMessagePanel>().Open(str);
        }
        else if (d.isGroup == 1 && d.Type == 2)
        {
            // Is3D is set before Open so the chair-group panel knows which view it serves.
            UIBaseManger.GetWindow<PutChairGroupPanel>().Is3D = false;
            UIBaseManger.GetWindow<PutChairGroupPanel>().Open(str);
        }
    }
    /// <summary>
    /// 双击家具弹出编辑窗
    /// </summary>
    /// <param name="str"></param>
    public void _UserHouseDoubleClickProsMessage2D(string str)
    {
        if (!string.IsNullOrEmpty(str))
        {
            UIBaseManger.GetWindow<MultipleFurniturePanel>().Open(str);
        }
    }
    public void _UserLongpressDeleteWall()
    {
        UIBaseManger.GetWindow<DeleteMessagePanel>().OpenSetContent("确定删除墙?", "2dWall");
    }
    public void _UserLongpressDeleteRoom()
    {
        UIBaseManger.GetWindow<DeleteMessagePanel>().OpenSetContent("确定删除房间？", "2dRoom");
    }
    public void _UserHouseChickEvent3D(string str)
    {
        // Unlike the 2D handler, groups of Type 0 or 1 return early, and every other nonzero
        // isGroup goes to the chair-group panel; for example isGroup=1, Type=3 opens
        // PutChairGroupPanel here but nothing in 2D.
        DoubleClickProduct d = JsonConvert.DeserializeObject<DoubleClickProduct>(str);
        if (d.isGroup == 1)
        {
            if (d.Type == 1 || d.Type == 0)
            {
                if (UIBaseManger.GetWindow<ClickFurnitureGroupPanel>() != null)
                    UIBaseManger.GetWindow<ClickFurnitureGroupPanel>().Open(str);
                return;
            }
        }
        if (d.isGroup == 0)
        {
            if (UIBaseManger.GetWindow<HouseChick3DEventPanel>() != null)
                UIBaseManger.GetWindow<HouseChick3DEventPanel>().Open(str);
        }
        else
        {
            if (UIBaseManger.GetWindow<PutChairGroupPanel>() != null)
            {
                UIBaseManger.GetWindow<PutChairGroupPanel>().Is3D = true;
                UIBaseManger.GetWindow<PutChairGroupPanel>().Open(str);
            }
        }
    }
    //孔洞双击事件
    public void _UserHouseChickHoleMessage3D(string json)
    {
        UIBaseManger.GetWindow<Click3DHolePanel>().Open(json);
    }
    //墙饰双击事件
    public void _UserHouseChickWallDecorMessage3D(string str)
    {
        if (!EventSystem.current.IsPointerOverGameObject())
        {
            UIBaseManger.GetWindow<HouseChickWallDecorMessagePanel>().Open(str);
        }

    }
    //鬼造型
    public void _UserHouseClickGuiZaoni3D(string str)
    {
        if (!EventSystem.current.IsPointerOverGameObject())
        {
            UIBaseManger.GetWindow<HouseClickGuiZaoNi3Dpanel>().Open(str);
        }
    }
    //拼花
    public void _UserDoubleClickSolriRel(string str)
    {
        // The payload is ignored; only a fixed tip is shown.
        AlertGlobalTipPanel.Instance.ShowTipsMessgae("电脑端暂时不支持编辑拼花,请使用iPad端编辑拼花.",1f);
    }
    //3d顶角线点击
    public void _UserHouseChickFurrMessage(string str)
    {
        UIBaseManger.GetWindow<HouseChick3DFurrMessagePanel>().Open(str);
    }
    //填缝线和定线点击
    public void _UserHouseChickTiJiaoXianAndDingXian(string str)
    {
        UIBaseManger.GetWindow<HouseClickTiJiaoXian3DPanel>().Open(str);
    }
    //窗户和门点击
    public void _UserWindowAndDoorChickMessage3D(string str)
    {
        if (!EventSystem.current.IsPointerOverGameObject())
        {
            UIBaseManger.GetWindow<ClickWinsowAndDoorMessag3DPanel>().Open(str);
        }
    }
    //次装窗户点击
    public void _UserCiZhuanViewMessageToiOS(string str)
    {
        if (!EventSystem.current.IsPointerOverGameObject())
        {
            UIBaseManger.GetWindow<CiZhuanViewMessagePanel>().Open(str);
        }
    }
    //吊灯点击
    public void _UserHouseChickCeilingLightMessage3D(string str)
    {
        UIBaseManger.GetWindow<ClickCeilLightPanel>().Open(str);
    }
    //雕刻
    public void _UserHouseChickSculptureMessage3D(string str)
    {
        if (!EventSystem.current.IsPointerOverGameObject())
        {
            UIBaseManger.GetWindow<HouseChickScuplature3DPanel>().Open(str);
        }
    }
    //腰线点击
    public void _UserYaoXianMessageToiOS(string str)
    {
        if (!EventSystem.current.IsPointerOverGameObject())
        {
            UIBaseManger.GetWindow<HouseClickYaoXian3DPanel>().Open(str);
        }
    }

    //训图波打线
    public void _UserCreateBoDaXianMessageToiOS()
    {
        UIBaseManger.GetWindow<ClickCreateBoDaXianPanel>().Open("");
    }
    public void _UserBoDaXianMessageToiOS(string str)
    {
        // "0" asks for confirmation and, once confirmed, sends {"methodType":"deleteBoDaXian"}
        // through fnModifyProduce3D; any other string opens the point panel with that string.
        if (str.Equals("0"))
        {
            GlobalAlterPanel.Instance.Open("是否删除整条波打线?", "取消", "确定", "", (bool n) =>
            {
                if (n)
                {
                    var dto = new ChangeType() { methodType = "deleteBoDaXian" };
                    string value = JsonConvert.SerializeObject(dto);
                    CUserInterface.userInterface.fnModifyProduce3D(value);
                }
            });
        }
        else
        {
            UIBaseManger.GetWindow<ClickBoDaXianPointPanel>().Open(str);
        }
    }
    public void _UserHandBoDaXianComplete(string str)
    {
        // Only "1" restores the left menu and top panel and closes both BoDaXian panels.
        if (str.Equals("1"))
        {
            UIBaseManger.GetWindow<LeftMenuManger>().Open();
            UIBaseManger.GetWindow<ClickShowBoDaXianPanel>().Close();
            UIBaseManger.GetWindow<ClickBoDaXianPointPanel>().Close();
            UIBaseManger.GetWindow<TopOpratePanel>().Open();
        }
    }
    //双击天花
    public void _UserDoubleCeilingPartition()
    {
        // The top, left and right-bottom panels are hidden before the ceiling draw panel opens.
        UIBaseManger.GetWindow<TopOpratePanel>().Close();
        UIBaseManger.GetWindow<LeftMenuManger>().Close();
        UIBaseManger.GetWindow<RightBottomPanel>().Close();
        UIBaseManger.GetWindow<ClickDrawCeilPanel>().Open("");
    }
    public bool IsShowTips { get; private set; }
    public void _UserExitCeilingDrawFeedbackInformation(string str)
    {
        // "0" clears the flag and every other value sets it.
        IsShowTips = str.Equals("0") ? false : true;
    }
    public void _UserCloseCeilingDrawView()
    {
    }
    //天花板打开线稿绘制界面
    public void _UserDoubleCeilingPartitionModify(string str)
    {
        UIBaseManger.GetWindow<ClickCeilModifyPanel>().Open(str);
    }
    public void _UserDrawCeilingPartitionEnd()
    {
        UIBaseManger.GetWindow<ClickDrawCeilPanel>().DrawState = false;
    }
    public OntapRoomJson OntapRoomJson { get; private set; }
    public void _UserReturnRoomStyleAndTypeID(string str)
    {
        OntapRoomJson json = JsonConvert.DeserializeObject<OntapRoomJson>(str);
        // Each call replaces the previously stored room data.
        OntapRoomJson = json;
    }
    public returnUnuserdProducts ReturnData {get;private set; }
    public void _UserReturnUnuserdProducts(string str)
    {
        returnUnuserdProducts dto = JsonConvert.DeserializeObject<returnUnuserdProducts>(str);
        ReturnData = dto;
        // AIRoomPanel is refreshed only when the panel returned by OpenSinglePanel is active;
        // fnSetLoading("0") runs in every case.
        if(UIBaseManger.GetWindow<LeftMenuManger>().OpenSinglePanel<AIRoomPanel>().gameObject.activeSelf)
        {
            UIBaseManger.GetWindow<LeftMenuManger>().OpenSinglePanel<AIRoomPanel>().ShowUsedPanel();
        }
        CUserInterface.fnSetLoading("0");
    }
    public void _UserReturniOSAiRoomHaveDataIsContinue(string str)
    {
        // Loading is cleared first. "0" ends here, "1" warns that furniture will be cleared, and
        // "2" or "3" also warn that room function and style will change; unlisted values do
        // nothing.
        CUserInterface.fnSetLoading("0");
        switch (str)
        {
            case "0":
                break;
            case "1":
                GlobalAlterPanel.Instance.Open("该操作会清空房间中除门，窗，垭口外的所有家具，是否继续?", "取消", "继续", "", (bool n) =>
                {
                    if (n)
                    {
                        // The cancel type is set before continuing so that a cancel on the loading
                        // screen is treated as an AI-room cancel.
                        LoadingPanel.loadingPanel.cancelType = LoadingCancelType.AIRoomCancle;
                        CUserInterface.userInterface.fnAiRoomIsContinue("1");
                    }
                    else
                    {
                        CUserInterface.userInterface.fnAiRoomIsContinue("0");
                    }
                });
                break;
            case "2":
            case "3":
                GlobalAlterPanel.Instance.Open("该操作会清空房间中除门，窗，垭口外的所有家具并且修改房间内功能及风格，是否继续？", "取消", "继续", "", (bool n) =>
                {
                    if (n)
                    {
                        LoadingPanel.loadingPanel.cancelType = LoadingCancelType.AIRoomCancle;
                        CUserInterface.userInterface.fnAiRoomIsContinue("1");
                    }
                    else
                    {
                        CUserInterface.userInterface.fnAiRoomIsContinue("0");
                    }
                });
                break;
        }
    }
    public void _UserReturnIsApplyNoopsuchePut(string str)
    {
        // "0" and "2" show confirm-only dialogs with empty callbacks; "1", "3" and unlisted values
        // only clear loading.
        CUserInterface.fnSetLoading("0");
        switch (str)
        {
            case "0":
                GlobalAlterPanel.Instance.Open("当前房间内未创建“门窗”，无法进行智能摆放，请返回创建", "", "确定", "", (bool a) =>
                {
                });
                break;
            case "1":
                break;
            case "2":
                GlobalAlterPanel.Instance.Open("请拖动到房间中", "", "确定", "", (bool a) =>
                {
                });
                break;
            case "3":
                break;
        }
    }
    public void _UserReturnSaveAsNewHouse(string str)
    {
        // The copy with new GUIDs goes to the save dialog, which saves it as a new solution.
        ZFTools.CloseLoadingPanel();
        UIBaseManger.GetWindow<SaveWithEditPanel>().Open(str);
    }
    public void _UserReturnAiRoomComplete()
    {
        // Clears both the loading state held by CUserInterface and the loading panel.
        CUserInterface.fnSetLoading("0");
        ZFTools.CloseLoadingPanel();
    }

    /// <summary>
    /// 控制Loading界面
    /// </summary>
    /// <param name="str"></param>
    public void _UserSetLoadingView(string str)
    {
        // Nothing happens while no loading panel exists.
        if (LoadingPanel.loadingPanel != null)
        {
            if (str.Equals("1"))
            {
                // Uses and resets the one-shot flag, so only this request uses the default loading
                // text.
                if (isSaveData)
                {
                    isSaveData = false;
                    LoadingPanel.loadingPanel.openLoading();
                }
                else
                {
                    LoadingPanel.loadingPanel.openLoading("正在加载，请稍候...", true);
                }
            }
            else
            {
                // In scene 1, a close request is ignored while DrawRoomScript reports
                // load2DOrGo3DScene, so the loading panel stays open through that transition.
                if(ZFTools.IsCurrentScene(1))
                    if (DrawRoomScript.drawRoomScript != null && DrawRoomScript.drawRoomScript.load2DOrGo3DScene)
                        return;
                LoadingPanel.loadingPanel.closeLoading();
            }
        }
    }
    //2D界面双击扫描仪
    public void _UserTwoClickCloseToIOSUI(string str)
    {
    }

    //删除损失计数框
    public void _UserDeleteLoadingBoxMessage()
    {
        UIBaseManger.GetWindow<DeleteLoadingBoxPanel>().Open("");
    }

    /// <summary>
    /// 获取智能摆放的相关信息
    /// </summary>
    /// <param name="json"></param>
    public void _UserCurrentAroundData(string json)
    {
        AroundData datas = JsonConvert.DeserializeObject<AroundData>(json);
        // Stores the data on the panel without opening it.
        UIBaseManger.GetWindow<PutTheChairPanel>().Dto = datas;
    }
    public void _return2D3DCancleFinsih()
    {
        AlertGlobalTipPanel.Instance.ShowTipsMessgae("取消成功", 2);
        ZFTools.CloseLoadingPanel();
        // Clears the top panel's go-and-return state after the cancel is confirmed.
        UIBaseManger.GetWindow<TopOpratePanel>().GoandReturnState = false;
    }
    /// <summary>
    /// 保存方案把数据库存到的方案
    /// </summary>
    /// <param name="str"></param>
    public void _UserHouseSaveToDataBase(string str)
    {
        UIBaseManger.GetWindow<TopOpratePanel>().DrawSpriteChange();
        // In save status 1 the save dialog opens unless the user is exiting. Otherwise, with a
        // selected client the solution is saved directly for that client; without one the status
        // switches to 1 and the dialog opens, so later saves take the dialog path.
        if (PCController.saveStatus == 1)
        {
            ZFTools.CloseLoadingPanel();
            if (!PCController.backExitDesign)
                UIBaseManger.GetWindow<SaveWithEditPanel>().Open(str);
        }
        else
        {
            ClientsResponseData tempData = ZFTools.GetCurSelectClientDataJsonStr();
            if (tempData != null)
            {
                HouseLayoutSolutionDto dto = JsonConvert.DeserializeObject<HouseLayoutSolutionDto>(str);
                PCController.pcController.saveHouseLayoutSolution(dto, tempData, null);
            }
            else
            {
                PCController.saveStatus = 1;
                ZFTools.CloseLoadingPanel();
                UIBaseManger.GetWindow<SaveWithEditPanel>().Open(str);
            }
        }
    }
    /// <summary>
    /// 小票的回调方法
    /// </summary>
    /// <param name="jsonValue"></param>
    public void _UserFnGetPrintData(string jsonValue)
    {
        // The receipt JSON opens the quotation panel.
        QuotationOrderPanel.Instance.Open(jsonValue);
    }
    /// <summary>
    /// 测量尺寸的回调方法 
    /// </summary>
    /// <param name="jsonValue"></param>
    public void _UserFnMeasureMentData(string jsonValue)
    {
        // Measurement JSON opens the measure panel held by HouseUIManger.
        HouseUIManger.Instance.MeaasurePanel.Open(jsonValue);
    }
    /// <summary>
    /// 拖动产品是否进行显示/隐藏
    /// </summary>
    public void _UserDragProDontAddLocal(string str)
    {
        // bool.Parse accepts "true" or "false" in any letter case and throws on other text; the
        // same value is stored and passed to DragImage.
        m_SpriteState = bool.Parse(str);
        DragImage.Instance.DragEndHide(bool.Parse(str));
    }
    /// <summary>
    /// 根据jsonValue渲染室内设计
    /// </summary>
    /// <param name="jsonValue"></param>
    public void _DesignHouseLayoutInfoToPC(string jsonValue)
    {
        // The layout JSON starts a design session through PCController.
        PCController.pcController.BeginDesignByDesignHouseLayoutInfoData(jsonValue);
    }

    public void __BackToIosView()
    {
        // Switches to scene 0, passing false as the second argument.
        SceneSwitchEventHandler.CallSwitchScenes(0, false);
        //移动端返回
    }

    /// <summary>
    /// 使用内存量的进度条
    /// </summary>
    /// <param name="value"></param>
    public void ShowProgress(string value)
    {
        // Progress is forwarded only while the loading panel exists and is visible; otherwise it
        // is dropped.
        if (LoadingPanel.loadingPanel != null && LoadingPanel.loadingPanel.gameObject.activeSelf)
            LoadingPanel.loadingPanel.ShowProgress(value);
    }
    /// <summary>
    /// 当微模型模型中贴图或材质打开完成时
    /// </summary>
    public void _UserMiniModelMaterialComplete()
    {
        // Reopens the UI manager once the mini-model's texture or material has finished loading.
        UIBaseManger.Instance.Open();
    }

    /// <summary>
    /// 当分组选中时返回分组的数据
    /// </summary>
    public string GroupsData { get; set; }
    public void __UserCurrentGroupData(string jsonValue)
    {
        // Stores the raw JSON without parsing it.
        GroupsData = jsonValue;
    }

    /// <summary>
    /// 清理当前方案数据成功的回调方法
    /// </summary>
    /// <param name="clearEndStrMessage"></param>
    public void _UserClearCurrentProgramDataEnd(string clearEndStrMessage)
    {
        // Runs only in facsimile mode with a picture selector present. A chosen image of at most
        // 4096 by 4096 pixels is accepted, so 4096×3000 passes while 5000×2000 shows a size tip
        // and leaves facsimile mode; a failed selection or a null texture also leaves facsimile
        // mode.
        if (UIBaseManger.GetWindow<TopOpratePanel>() != null && UIBaseManger.GetWindow<TopOpratePanel>().fascimlie && SelectPicturePanel.Instance != null)
        {
            SelectPicturePanel.Instance.OpenDiaogBack((Texture2D texture, string path, bool succeeded) =>
            {
                if (succeeded)
                {
                    if (texture != null && texture.width <= 4096 && texture.height <= 4096)
                    {
                        if(CUserInterface.userInterface!=null)
                        {
                            // Backslashes become forward slashes, so C:\img\a.png is passed on as
                            // C:/img/a.png.
                            CUserInterface.userInterface.facsimileImageFilePath(path.Replace(@"\", "/"));
                        }
                        if(HouseUIManger.Instance!=null && HouseUIManger.Instance.DrawWay!=null)
                        {
                            HouseUIManger.Instance.DrawWay.Close();
                        }
                    }
                    else
                    {
                        if (texture != null && AlertGlobalTipPanel.Instance != null)
                        {
                            if (texture.width > 4096 || texture.height > 4096)
                            {
                                AlertGlobalTipPanel.Instance.ShowTipsMessgae("图片宽度和高度最大不能超过4096像素", 3);
                            }
                        }
                        if (UIBaseManger.GetWindow<TopOpratePanel>() != null)
                        {
                            UIBaseManger.GetWindow<TopOpratePanel>().fascimlie = false;
                        }   
                    }
                }
                else
                {
                    if (UIBaseManger.GetWindow<TopOpratePanel>() != null)
                    {
                        UIBaseManger.GetWindow<TopOpratePanel>().fascimlie = false;
                    }
                }
            });
        }
    }
    public void _UserLoadFacsimileImageEnd()
    {
        ZFTools.DebugInfo("调用临摹UI");
        // Any open pane is closed before the facsimile panel opens.
        UIBaseManger.CloseOpenPane();
        UIBaseManger.GetWindow<FacsimilePanel>().Open("");
    }
    public void _UserFacsimileRealScaleEnd(string json)
    {
        ZFTools.DebugInfo(string.Format("返回临摹的图片和图片尺寸：{0}", json));
        // The returned image and size JSON go to the facsimile panel for upload.
        UIBaseManger.GetWindow<FacsimilePanel>().UploadImage(json);
    }
    public void _returnRenderCameraListToiOS(string json)
    {

    }
    #endregion
}
