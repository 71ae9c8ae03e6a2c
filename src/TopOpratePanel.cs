/*
 * Runs the top toolbar for the 2D plan view and the 3D world view. Init wires every button and
 * toggle to CUserInterface, CSencesController or another window opened through UIBaseManger. The
 * bool properties keep a backing field and the matching button, sprite or label in step, and the
 * lock and floor-plan setters call out only when the value really changes. Switching views is
 * split in two: GoandReturnState true calls fnGo3D but leaves goandReturnState unchanged, and
 * goto3DReloadView flips it and shows the 3D-side controls. Setting GoandReturnState false does
 * the whole return to 2D by itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TopOpratePanel : UIBase {
    /// <summary>
    /// Raised by the Is3DState setter before the field is stored, so a handler that reads Is3DState
    /// still sees the old value.
    /// </summary>
    public Action<bool> StateChangeHandle;
    public Toggle drawRoomBtn, drawWallBtn;
    public GameObject DrawGroup;
    public Button lastBtn, nextBtn,
                  planeSaveBtn, planeLockBtn;
    public Toggle planedisBtn;
    public Button planeCombineBtn, planeAlignBtn,
                  worldSaveBtn, worldLockBtn, worldRenderBtn, worldPhotoBtn, worldCombineBtn,
                  _3dLastBtn, _3dNextBtn;

    public GameObject planGame, worldGame, OpenGame, birdGame;

    public Button planAndWorldBtn; //2d和3d界面切换

    public GameObject BirdPhotoParent;
    public Button captureBtn; //截屏
    public Button libraryBtn; //图片
    public Button setwallBtn; //设置墙高按钮
    public GameObject selectwallpanel; //墙高列表选择框
    /// <summary>
    /// True while the wall-height list is shown. setwallBtn toggles it, and each of the three
    /// height choices resets it to false.
    /// </summary>
    private bool ShowWallMode = false;
    public Button fullwallBtn; //满墙
    public Button halfwallBtn; //半墙
    public Button nonewallBtn; //无墙
    public Button renderBtn; //渲染按钮
    public Button ShowFasBtn; //底图显示/隐藏按钮
    public Text ShowFasText;
    public Button SaveAsBtn; //另存为按钮
    public Button BirdViewBtn; //鸟瞰图截图按钮

    public Text selectEnterText, select2DLockText, select3DLockText;
    public Sprite LockedSprite, UnLockSprite, ShowFas, HideFas, To3dSprite, To2dSprite;

    public bool fascimlie;

    bool is3DState;
    /// <summary>
    /// The setter has no equality check, so every assignment raises StateChangeHandle, even with an
    /// unchanged value.
    /// </summary>
    public bool Is3DState {
        get {
            return is3DState;
        }
        private set {
            if (StateChangeHandle != null) {
                StateChangeHandle(value);
            }
            is3DState = value;
        }
    }

    bool canUndo;
    /// <summary>
    /// Setting this also sets whether the 2D undo button can be pressed. The 2D redo and the two 3D
    /// flags below work the same way with their own buttons.
    /// </summary>
    public bool CanUnDo {
        get {
            return canUndo;
        }

        set {
            lastBtn.interactable = value;
            canUndo = value;
        }
    }

    bool canRedo;
    public bool CanReDo {
        get {
            return canRedo;
        }

        set {
            nextBtn.interactable = value;
            canRedo = value;
        }
    }

    bool _3DcanUndo;
    public bool _3DCanUnDo {
        get {
            return _3DcanUndo;
        }

        set {
            _3dLastBtn.interactable = value;
            _3DcanUndo = value;
        }
    }

    bool _3DcanRedo;
    public bool _3DCanReDo {
        get {
            return _3DcanRedo;
        }

        set {
            _3dNextBtn.interactable = value;
            _3DcanRedo = value;
        }
    }

    bool combineState;
    /// <summary>
    /// One flag drives three buttons in both views: plan combine, world combine and plan align.
    /// </summary>
    public bool CombineState {
        get {
            return combineState;
        }

        set {
            planeCombineBtn.interactable = value;
            worldCombineBtn.interactable = value;
            planeAlignBtn.interactable = value;
            combineState = value;
        }
    }

    bool planeLockState;
    /// <summary>
    /// The early return means fnLockWallAndPoint only runs on a real change. The lowercased bool
    /// sends "true" or "false". While locked, DrawGroup is hidden so drawing tools cannot be used.
    /// </summary>
    public bool PlaneLockState {
        get {
            return planeLockState;
        }

        set {
            if (value == planeLockState) {
                return;
            }
            CUserInterface.userInterface.fnLockWallAndPoint(value.ToString().ToLower());
            planeLockState = value;
            PlaneLockImage.sprite = value ? LockedSprite : UnLockSprite;
            PlaneLockText.text = value ? "已锁定" : "锁定";


            DrawGroup.SetActive(!value);
        }
    }

    Image planeLockImage;
    /// <summary>
    /// Looks up the child named "Image" under planeLockBtn on first access and caches it. If the
    /// child is missing, GetComponent is called on null and throws. The other lazy Image and Text
    /// getters follow the same pattern.
    /// </summary>
    public Image PlaneLockImage {
        get {
            if (planeLockImage == null) {
                planeLockImage = planeLockBtn.transform.Find("Image").GetComponent<Image>();
            }
            return planeLockImage;
        }
    }

    Text planeLockText;
    public Text PlaneLockText {
        get {
            if (planeLockText == null) {
                planeLockText = planeLockBtn.transform.Find("Text").GetComponent<Text>();
            }
            return planeLockText;
        }
    }

    bool worldLockState;
    /// <summary>
    /// Same change-only pattern as PlaneLockState, except bool.ToString is not lowercased, so
    /// fnLock3D receives "True" or "False". It also does not touch DrawGroup.
    /// </summary>
    public bool WorldLockState {
        get {
            return worldLockState;
        }

        set {
            if (value == worldLockState) {
                return;
            }
            CUserInterface.userInterface.fnLock3D(value.ToString());
            worldLockState = value;
            WorldLockImage.sprite = value ? LockedSprite : UnLockSprite;
            WorldLockText.text = value ? "已锁定" : "锁定";
        }
    }

    Image worldLockImage;
    public Image WorldLockImage {
        get {
            if (worldLockImage == null) {
                worldLockImage = worldLockBtn.transform.Find("Image").GetComponent<Image>();
            }
            return worldLockImage;
        }
    }

    Text worldLockText;
    public Text WorldLockText {
        get {
            if (worldLockText == null) {
                worldLockText = worldLockBtn.transform.Find("Text").GetComponent<Text>();
            }
            return worldLockText;
        }
    }

    bool showFasState;
    /// <summary>
    /// Sends "open" or "close" to fnSetfacsimile3D, but only when the value actually changes. It
    /// then swaps the floor-plan button's sprite and label.
    /// </summary>
    public bool ShowFasState {
        get {
            return showFasState;
        }

        set {
            if (value == showFasState) {
                return;
            }

            string message = value ? "open" : "close";
            CUserInterface.userInterface.fnSetfacsimile3D(message);

            showFasState = value;
            ShowFasStateImage.sprite = value ? ShowFas : HideFas;
            ShowFasStateText.text = value ? "显示底图" : "隐藏底图";
        }
    }

    Image showFasStateImage;
    public Image ShowFasStateImage {
        get {
            if (showFasStateImage == null) {
                showFasStateImage = ShowFasBtn.transform.Find("Image").GetComponent<Image>();
            }
            return showFasStateImage;
        }
    }
    public bool isCanGoTo3D { get; set; }
    Text showFasStateText;
    public Text ShowFasStateText {
        get {
            if (showFasStateText == null) {
                showFasStateText = ShowFasBtn.transform.Find("Text").GetComponent<Text>();
            }
            return showFasStateText;
        }
    }

    bool goandReturnState = false;
    /// <summary>
    /// 单/双击2D空白区域都会调用
    /// </summary>
    public bool GoandReturnState {
        // Assigning the current value does nothing. Any real change first calls
        // DragEndHide(false), whichever direction it goes.
        get {
            return goandReturnState;
        }

        set {
            if (value == goandReturnState) {
                return;
            }

            DragImage.Instance.DragEndHide(false);
            
            if (value) {
                // Going to 3D only starts the switch. goandReturnState, Is3DState and the panels
                // are left for goto3DReloadView.
                CUserInterface.userInterface.fnGo3D();

                if (!ShareMethods.isOpenSolutionLibrary) {
                    // Writes the field, not PlaneLockState, so fnLockWallAndPoint is not called
                    // and the lock sprite, text and DrawGroup are not refreshed. Setting
                    // planedisBtn.isOn to false fires its listener if it was on, which ends
                    // distance measuring.
                    planeLockState = false;
                    planedisBtn.isOn = false;
                }
                SetCameraScale();
            } else {
                CUserInterface.userInterface.fnCommonFromIOS("Return_3D");

                // Raises StateChangeHandle(false). With value false, the next lines show planGame
                // or OpenGame and hide worldGame and birdGame.
                Is3DState = value;

                if (ShareMethods.isOpenSolutionLibrary) {
                    OpenGame.SetActive(!value);
                } else {
                    planGame.SetActive(!value);
                    worldGame.SetActive(value);
                }

                birdGame.SetActive(value);

                // Only the return-to-2D branch stores the new state here. The 3D direction is
                // stored by goto3DReloadView.
                goandReturnState = value;

                UIBaseManger.GetWindow<LeftMenuManger>().change2D3DViewReloadMenu(false);

                //透视退出
                WorldLockState = false;
                // WorldLockState = false calls fnLock3D only if 3D was locked. SetCameraScale then
                // reads ShareMethods.is3D to pick the 2D or 3D zoom range.
                SetCameraScale();

                // 3D时的文字显示    
                selectEnterText.text = "进入3D";
                // The label and sprite show the action the button will take next, so in 2D it
                // reads "进入3D".
                GoAndReturenImage.sprite = To3dSprite;
            }
        }
    }

    /// <summary>
    /// 2D/3D场景转换之后重新加载pop挂件菜单(收藏、釉面转换物体)
    /// </summary>
    public void goto3DReloadView() {
        // p is the view being entered. From 2D (false), p is true, so Is3DState becomes true and
        // the button now offers "进入2D".
        bool p = !GoandReturnState;
        
        Is3DState = p;
        selectEnterText.text = "进入2D";
        GoAndReturenImage.sprite = To2dSprite;
        // In HomeMode worldGame is never shown. The bird-view controls take its place, and the
        // left and right-bottom panels are closed.
        if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode) {
            birdGame.SetActive(p);

            if (ShareMethods.isOpenSolutionLibrary) {
                OpenGame.SetActive(!p);
                renderBtn.gameObject.SetActive(!p);
                BirdPhotoParent.gameObject.SetActive(!p);
            } else {
                planGame.SetActive(!p);
            }

            UIBaseManger.GetWindow<LeftMenuManger>().Close();
            UIBaseManger.GetWindow<RightBottomPanel>().Close();
            // The floor-plan button appears only if the current solution has a floor-plan image
            // name and loading it did not fail. ShowFasState = true then sends "open" if it was
            // off.
            if (!string.IsNullOrEmpty(ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.facsimileImagename) && !DrawRoomScript.drawRoomScript.FailedLoadFas) {
                ShowFasState = true;
                ShowFasBtn.gameObject.SetActive(true);
            } else {
                ShowFasBtn.gameObject.SetActive(false);
            }
        }
        else {
            if (ShareMethods.isOpenSolutionLibrary) {
                OpenGame.SetActive(!p);
            } else {
                planGame.SetActive(!p);
                worldGame.SetActive(p);
            }
        }

        // This is where the 3D direction is stored. The reload flag is true here and false in the
        // return branch of GoandReturnState.
        goandReturnState = p;
        UIBaseManger.GetWindow<LeftMenuManger>().change2D3DViewReloadMenu(true);
    }

    /// <summary>
    /// Pushes the current zoom into SetCameraScalePanel. In 3D that is the orbit camera's
    /// IdealDistance in a 1 to 20 range. In 2D it is curScaleSize within the platform's min and max
    /// scale.
    /// </summary>
    public void SetCameraScale() {
        if (ShareMethods.is3D) {
            float value = GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().IdealDistance;
            UIBaseManger.GetWindow<SetCameraScalePanel>().SetInitValue(value, 1, 20);
        }
        else {
            float value = DrawRoomScript.drawRoomScript.curScaleSize;
            UIBaseManger.GetWindow<SetCameraScalePanel>().SetInitValue(value, PlatformDefaultValue.minScaleSize, PlatformDefaultValue.maxScaleSize);
        }
    }

    Image goAndReturenImage;
    public Image GoAndReturenImage {
        get {
            if (goAndReturenImage == null) {
                goAndReturenImage = planAndWorldBtn.transform.Find("Image").GetComponent<Image>();
            }
            return goAndReturenImage;
        }
    }

    /// <summary>
    /// 设置两种画房间模式图标第一次初始化值
    /// </summary>
    public void DrawSpriteChange() {
        // Setting isOn to a different value runs the listeners added in Init. For example, turning
        // drawRoomBtn on calls fnCommonFromIOS("DrawRoom").
        drawRoomBtn.isOn = DrawRoomScript.drawRoomScript.isDrawRectRoom;
        drawWallBtn.isOn = DrawRoomScript.drawRoomScript.isDrawRoom;
    }

    public override void Init() {
        // The listener ignores its argument and reads isOn. Turning it off while rectangle drawing
        // is active calls fnFullScreenBack. Turning it on starts room drawing and switches
        // drawWallBtn off, which runs that toggle's listener, so the two stay mutually exclusive.
        drawRoomBtn.onValueChanged.AddListener((bool a) => {
            if (!drawRoomBtn.isOn && DrawRoomScript.drawRoomScript.isDrawRectRoom ) {
                    CUserInterface.userInterface.fnFullScreenBack();
            } else if (drawRoomBtn.isOn) {
                    CUserInterface.userInterface.fnCommonFromIOS("DrawRoom");
                    drawWallBtn.isOn = false;
            }
            ClearPopUI();
            ChangeToggleState(drawRoomBtn);
        });

        // Mirror of drawRoomBtn for wall drawing: it starts "DrawHouse" and clears drawRoomBtn.
        drawWallBtn.onValueChanged.AddListener((bool a) => {
            if ( !drawWallBtn.isOn && DrawRoomScript.drawRoomScript.isDrawRoom) {
                CUserInterface.userInterface.fnFullScreenBack();
            } else if (drawWallBtn.isOn) {
                CUserInterface.userInterface.fnCommonFromIOS("DrawHouse");
                drawRoomBtn.isOn = false;
            }
            ChangeToggleState(drawWallBtn);
            ClearPopUI();
        });

        lastBtn.onClick.AddListener(() => {
            CUserInterface.userInterface.fnUndoOrRedoOperation_Undo();
            // After a 2D undo, the drawing toggles are re-synced from DrawRoomScript unless wall
            // drawing is still active. Redo below does the same.
            if (DrawRoomScript.drawRoomScript.isDrawRoom == false) {
                this.DrawSpriteChange();
            }
            ClearPopUI();
        });

        nextBtn.onClick.AddListener(() => {
            CUserInterface.userInterface.fnUndoOrRedoOperation_Redo();
            if (DrawRoomScript.drawRoomScript.isDrawRoom == false) {
                this.DrawSpriteChange();
            }
            ClearPopUI();
        });

        planeAlignBtn.onClick.AddListener(() => {
            // An active distance measurement is ended first by switching its toggle off, whose
            // listener calls fnEndProductDistance.
            if (ShareMethods.shareMethods.isMeasuringDistance) {
                planedisBtn.isOn = false;
            }

            CSencesController.Instance.fnOpenOrCloseSetAlign("0");
            ClearPopUI();

            UIBaseManger.GetWindow<LeftMenuManger>().CloseActivityPanel();
            // Resets the button's hover animation, if it has that component, before AlignPanel
            // opens.
            if (planeAlignBtn.transform.GetComponent<ImageButtonAnimiYEvent>() != null) {
                planeAlignBtn.transform.GetComponent<ImageButtonAnimiYEvent>().Exit();
            }
            UIBaseManger.GetWindow<AlignPanel>().Open("");
        });

        // Plan and world combine run the same steps: stop measuring, close popups and the activity
        // panel, open CombinePanel, then call fnOpenOrCloseAddGroup.
        planeCombineBtn.onClick.AddListener(() => {
            if (ShareMethods.shareMethods.isMeasuringDistance) {
                planedisBtn.isOn = false;
            }
            ClearPopUI();
            UIBaseManger.GetWindow<LeftMenuManger>().CloseActivityPanel();
            if (planeCombineBtn.transform.GetComponent<ImageButtonAnimiYEvent>() != null) {
                planeCombineBtn.transform.GetComponent<ImageButtonAnimiYEvent>().Exit();
            }
            UIBaseManger.GetWindow<CombinePanel>().Open("");

            CSencesController.Instance.fnOpenOrCloseAddGroup("0");
        });

        worldCombineBtn.onClick.AddListener(() => {
            if (ShareMethods.shareMethods.isMeasuringDistance) {
                planedisBtn.isOn = false;
            }
            ClearPopUI();

            UIBaseManger.GetWindow<LeftMenuManger>().CloseActivityPanel();

            if (worldCombineBtn.transform.GetComponent<ImageButtonAnimiYEvent>() != null) {
                worldCombineBtn.transform.GetComponent<ImageButtonAnimiYEvent>().Exit();
            }
            UIBaseManger.GetWindow<CombinePanel>().Open("");

            CSencesController.Instance.fnOpenOrCloseAddGroup("0");
        });

        planeSaveBtn.onClick.AddListener(() => {
                saveBtnAction();
        });

        planeLockBtn.onClick.AddListener(() => {
            PlaneLockState = !PlaneLockState;

            ClearPopUI();
        });

        // The 3D undo and redo buttons close popups directly and pass UndoOrRedoStatus to
        // CSencesController instead of calling CUserInterface.
        _3dLastBtn.onClick.AddListener(() => {
            UIBaseManger.ClosePopPanel();
            CSencesController.Instance.fnUndoOrRedoOperation3D(UndoOrRedoStatus.UndoStatus);
        });

        _3dNextBtn.onClick.AddListener(() => {
            UIBaseManger.ClosePopPanel();
            CSencesController.Instance.fnUndoOrRedoOperation3D(UndoOrRedoStatus.RedoStatus);
        });

        worldLockBtn.onClick.AddListener(() => {
            WorldLockState = !WorldLockState;
            ClearPopUI();
        });

        worldSaveBtn.onClick.AddListener(() => {
            saveBtnAction();
        });

        worldRenderBtn.onClick.AddListener(() => {
            // Rendering needs a network connection, and then either VIP status or the YeZhu
            // identity. Otherwise the permission form opens. When offline, a tip shows for 2.5
            // seconds.
            if (ZFTools.IsConnectInternet()) {
                if (ZFTools.IsVip || ZFTools.PersonIdentity == CustomerIdentity.YeZhu) {
                    UIBaseManger.GetWindow<RenderImagePanel>().Open("Normal");
                } else {
                    NoPermissionPanel.Instance.OpenOnlyForm();
                }
            } else {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae("没有检查到网络，请检查网络", 2.5f);
            }
        });

        worldPhotoBtn.onClick.AddListener(() => {
            UIBaseManger.GetWindow<PictureLibraryPanel>().Open("");
        });

        // Toggling starts or ends product distance measuring, then recolours the toggle.
        planedisBtn.onValueChanged.AddListener((bool n) => {
            if (n) {
                CUserInterface.userInterface.fnStartProductDistance();
            } else {
                CUserInterface.userInterface.fnEndProductDistance();
            }
            ChangeToggleState(planedisBtn);
        });

        // Passes the negated field to GoandReturnState, so one button both enters and leaves 3D.
        // It then reopens the left menu and right-bottom panel.
        planAndWorldBtn.onClick.AddListener(() => {
            GoandReturnState = !goandReturnState;
            ClearPopUI();
            UIBaseManger.GetWindow<LeftMenuManger>().CloseActivityPanel();
            UIBaseManger.GetWindow<LeftMenuManger>().Open("");
            UIBaseManger.GetWindow<RightBottomPanel>().Open("");
        });

        captureBtn.onClick.AddListener(() => {
            ZFTools.HideAlert();
            CUserInterface.userInterface.fnProCaptureEffectPicture("");
        });

        libraryBtn.onClick.AddListener(() => {
            UIBaseManger.GetWindow<PictureLibraryPanel>().Open("");
        });

        // The first click shows the list at once. The second closes it with its closing animation.
        setwallBtn.onClick.AddListener(() => {
            ShowWallMode = !ShowWallMode;
            if (ShowWallMode) {
                selectwallpanel.SetActive(true);
            } else {
                selectwallpanel.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
            }
        });


        // Same network and permission checks as worldRenderBtn, but it closes popups and opens
        // RenderImagePanel in "BirdView" mode.
        renderBtn.onClick.AddListener(() => {
            if (ZFTools.IsConnectInternet()) {
                if (ZFTools.IsVip || ZFTools.PersonIdentity == CustomerIdentity.YeZhu) {
                    UIBaseManger.ClosePopPanel();
                    UIBaseManger.GetWindow<RenderImagePanel>().Open("BirdView");
                } else {
                    NoPermissionPanel.Instance.OpenOnlyForm();
                }
            } else {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae("没有检查到网络，请检查网络", 2.5f);
            }
        });

        ShowFasBtn.onClick.AddListener(() => {
            ShowFasState = !ShowFasState;
        });

        // Each wall-height choice closes the list and resets ShowWallMode so the next setwallBtn
        // click opens it again. It then sends "full", "half" or "none" to fnHomeModeWallHeight.
        fullwallBtn.onClick.AddListener(() => {
            ShowWallMode = false;
            selectwallpanel.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
            CUserInterface.userInterface.fnHomeModeWallHeight("full");
        });

        halfwallBtn.onClick.AddListener(() => {
            ShowWallMode = false;
            selectwallpanel.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
            CUserInterface.userInterface.fnHomeModeWallHeight("half");
        });

        nonewallBtn.onClick.AddListener(() => {
            ShowWallMode = false;
            selectwallpanel.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
            CUserInterface.userInterface.fnHomeModeWallHeight("none");
        });

        // Non-VIP users have a cap on saved solutions: 10 for YeZhu, 3 for others. A YeZhu user
        // with 9 solutions goes straight to saveBtnAction, while other users under the cap get
        // SaveSolutionPanel. At or above the cap, NoPermissionPanel opens. VIP users always get
        // SaveSolutionPanel.
        SaveAsBtn.onClick.AddListener(() => {
            if (!ZFTools.IsVip) {
                if (ZFTools.PersonIdentity == CustomerIdentity.YeZhu) {
                    //设计方案不能超过10个每个用户
                    if (ZFTools.getSolutionNum() >= 10) {
                        NoPermissionPanel.Instance.Open(0);
                    } else {
                        saveBtnAction();
                    }
                } else {
                    //设计方案不能超过3个每个用户
                    if (ZFTools.getSolutionNum() >= 3) {
                        NoPermissionPanel.Instance.Open(0);
                    } else {
                        SaveSolutionPanel.Instance.Open(true);
                    }
                }
            } else {
                SaveSolutionPanel.Instance.Open(true);
            }
        });

        BirdViewBtn.onClick.AddListener(() => {
            CUserInterface.userInterface.fnFreeDrawBirdEyeView();
        });
    }

    /// <summary>
    /// In 3D, worldGame is only touched outside HomeMode. OpenGame is shown exactly when the
    /// solution library is open, and planGame or worldGame is shown exactly when it is not.
    /// </summary>
    public override void Open( string str = "" ) {
        base.Open( str );

        if (ShareMethods.is3D) {
            if (AppMode.HomeMode != DrawRoomScript.drawRoomScript.AppCurrentMode) {
                worldGame.SetActive(!ShareMethods.isOpenSolutionLibrary);
            }
        } else {
            planGame.SetActive(!ShareMethods.isOpenSolutionLibrary);
        }
        OpenGame.SetActive(ShareMethods.isOpenSolutionLibrary);
    }

    /// <summary>
    /// Expects "Image" and "Text" children. On means white for both; off means textGreenColor for
    /// the icon and TextGray for the label.
    /// </summary>
    void ChangeToggleState( Toggle toggle ) {
        toggle.transform.Find("Image").GetComponent<Image>().color = toggle.isOn ? Color.white : PCController.textGreenColor;
        toggle.transform.Find("Text").GetComponent<Text>().color = toggle.isOn ? Color.white : TextGray;
    }

    ClientsResponseData clientData { get; set; }
    /// <summary>
    /// 编辑方案点保存按钮
    /// </summary>
    public void saveBtnAction() {

        if (ShareMethods.isOpenSolutionLibrary) {
            ShareMethods.isOpenSolutionLibrary = false;
            CSencesController.Instance.IsLock2Dand3D = false;
            UIBaseManger.Instance.Open();
        }

        AutoSave.autoSaveCurTimer = 0;

        setSaveBtnStatus(false);

        LoadingPanel.loadingPanel.openLoading();
        PCController.saveStatus = 0;
        UnityToPC.isSaveData = true;
        SaveDataBaseDto saveDataBaseDto = new SaveDataBaseDto(0, 1);
        CUserInterface.userInterface.fnModifySaveDataBase(saveDataBaseDto.toJsonStr());
        // The selected client is fetched once and cached in clientData for the panel's lifetime.
        // Its GUID is copied onto the current solution when both exist.
        if (clientData == null) {
            clientData = ZFTools.GetCurSelectClientDataJsonStr();
        }
        if (ShareMethods.currentProgramData != null && clientData != null) {
            ShareMethods.currentProgramData.ClientGUID = clientData.GUID;
        }

        ClearPopUI();
    }

    public void setSaveBtnStatus(bool isEnable) {
        planeSaveBtn.GetComponent<Button>().interactable = isEnable;
        worldSaveBtn.GetComponent<Button>().interactable = isEnable;
    }

    /// <summary>
    /// Replaces the base Start without calling it. The toggle sync is deferred to the end of the
    /// first frame.
    /// </summary>
    protected override void Start() {
        StartCoroutine(Wait());
    }

    IEnumerator Wait() {
        yield return new WaitForEndOfFrame();
        DrawSpriteChange();
    }

    void ClearPopUI() {
        UIBaseManger.ClosePopPanel();
    }

    /// <summary>
    /// 0.47058824 is 120/255, a mid grey used for labels of toggles that are off.
    /// </summary>
    private Color TextGray = new Color(0.47058824f, 0.47058824f, 0.47058824f);
}
