/*
 * Drives the cloud render panel: it sets up the 3D render camera (field of view, height, pitch,
 * near clip), mirrors the camera position on a 2D plan image, builds resolution, aspect-ratio,
 * environment-image and lighting toggles from a server config, and submits and tracks render
 * tasks. Open reads the mode from JsonValue ("Normal" or "BirdView"), loads the clicked room,
 * requests the coin balance and the config, and builds the lists; CloseState reverses this and
 * destroys the generated nodes. BeginRender checks coins and requests the scene JSON, CommitRender
 * uploads an optional loading screenshot and submits, and RenderCallBack registers the task and
 * starts a five-second poll whose StatusCallBack reports progress, completion and failure.
 * renderTaskIDs is the shared state: it caps concurrent tasks at two, feeds the badge count, and
 * decides when polling stops.
 */
using DG.Tweening;
using LantaviaUnityShare;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// JsonValue, which this class reads but never assigns, selects between "Normal" (one room, with
/// normal and panoramic tabs) and "BirdView" (whole home) throughout; the resolution, ratio,
/// environment and custom light lists are rebuilt on each Open and destroyed in CloseState.
/// </summary>
public class RenderImagePanel : UIBase
{
    /// <summary>
    /// True means the normal tab is active and false the panoramic one, as the two tab listeners in
    /// Init set it. The setter reshapes the panel for that mode: the ratio list, FOV and near-clip
    /// controls and the 3D centre panel exist only in normal mode, a resolution is reselected, the
    /// two normal-only light package types are shown or hidden, layouts are rebuilt, and the saved
    /// viewpoint list is reloaded.
    /// </summary>
    public bool SwitchPanoAndNormal
    {
        get
        {
            return switchPanoAndNormal;
        }
        set
        {
            switchPanoAndNormal = value;
            // The top line slides to x = -70 for normal and x = 70 for panoramic over 0.15
            // seconds.
            TopLineTrans.DOLocalMoveX(value ? -70 : 70, 0.15f).SetEase(Ease.Flash);
            ProportionTextObj.SetActive(value);
            ProportionTrans.gameObject.SetActive(value);
            CameraFovInput.transform.parent.gameObject.SetActive(value);
            CameraFovSlider.transform.parent.gameObject.SetActive(value);

            CameraCutDeepInput.transform.parent.gameObject.SetActive(value);
            CameraCutDeepSlider.transform.gameObject.SetActive(value);
            // 切回普通相机就将近截面修改为0.01
            GlobalObject.camera3D.nearClipPlane = 0.01f;

            center3Dpanel.SetActive(value);
            NormalRenderText.SetActive(!value);
            PannoRenderText.SetActive(value);

            // Switching a Toggle off and back on makes its onValueChanged fire even when it was
            // already on, so the first ratio's listener reruns setSafeFrames and refilters the
            // resolutions. In panoramic mode, or when no ratios were built, only Type 0
            // resolutions are shown instead.
            if (value && ProportionTrans.childCount > 0)
            {
                ProportionTrans.GetChild(0).GetComponent<Toggle>().isOn = false;
                ProportionTrans.GetChild(0).GetComponent<Toggle>().isOn = true;
            }
            else
            {
                // Type 0 is the only resolution type without a ratio toggle, so here it serves as
                // the panoramic list; state stays true until the first interactable Type 0 node
                // has been turned on, and later nodes are only made visible.
                bool state = true;
                foreach (ResolutionPrefabNode resolutionNode in ResolutionPrefabNodeList)
                {
                    if (resolutionNode.Type == 0)
                    {
                        resolutionNode.gameObject.SetActive(true);
                        if (state && resolutionNode.gameObject.GetComponent<Toggle>().interactable)
                        {
                            resolutionNode.gameObject.GetComponent<Toggle>().isOn = true;
                            state = false;
                        }
                    }
                    else
                    {
                        resolutionNode.gameObject.SetActive(false);
                    }
                }
            }


            // Only the CVRenderNormal and CVRenderNormalGamma22 packages follow the mode; if one
            // of them was selected, the first active child is turned on afterwards so a package
            // hidden by panoramic mode does not remain the selection.
            bool toggleIsOnFlag = false;
            for (int i = LightTrans.childCount - 1; i >= 0; i--)
            {
                Transform tempObj = LightTrans.GetChild(i);
                if (tempObj == null)
                {
                    continue;
                }
                var nodePar = tempObj.GetComponent<RenderImageItemNode>();
                if (nodePar == null)
                {
                    continue;
                }
                if (nodePar.renderlighType == RenderLightPackage.CVRenderNormal || nodePar.renderlighType == RenderLightPackage.CVRenderNormalGamma22)
                {
                    tempObj.gameObject.SetActive(value);
                    if (nodePar.Toggle.isOn)
                    {
                        toggleIsOnFlag = true;
                    }
                }
            }
            if (toggleIsOnFlag)
            {
                for (int i = 0; i < LightTrans.childCount; i++)
                {
                    if (LightTrans.GetChild(i).gameObject.activeSelf && LightTrans.GetChild(i).GetComponent<RenderImageItemNode>() != null)
                    {
                        LightTrans.GetChild(i).GetComponent<RenderImageItemNode>().Toggle.isOn = true;
                        break;
                    }
                }
            }

            // Custom templates built on the same two package types are hidden in panoramic mode;
            // when the selected template is one of them, turning AutoLightBtn on runs its Init
            // listener, which rebuilds the list as automatic packages.
            for (int i = CusLightTrans.childCount - 1; i >= 0; i--)
            {
                Transform tempObj = CusLightTrans.GetChild(i);
                if (tempObj == null)
                {
                    continue;
                }
                CusRenderlightNode nodePar = tempObj.GetComponent<CusRenderlightNode>();
                if (nodePar == null)
                {
                    continue;
                }
                if (nodePar.renderlighType == RenderLightPackage.CVRenderNormal || nodePar.renderlighType == RenderLightPackage.CVRenderNormalGamma22)
                {
                    tempObj.gameObject.SetActive(value);
                    if (nodePar.Toggle.isOn)
                    {
                        AutoLightBtn.isOn = true;
                    }
                }
            }

            // The SetActive calls above change list sizes; forcing the rebuild applies the new
            // layout in this frame instead of after the next layout pass.
            LayoutRebuilder.ForceRebuildLayoutImmediate(LeftContTran.GetComponent<RectTransform>());
            LayoutRebuilder.ForceRebuildLayoutImmediate(RightContTran.GetComponent<RectTransform>());
            LayoutRebuilder.ForceRebuildLayoutImmediate(ResolutionTrans.transform.GetComponent<RectTransform>());
            LayoutRebuilder.ForceRebuildLayoutImmediate(ProportionTrans.transform.GetComponent<RectTransform>());

            // RefreshRenderCamera chooses its camera list from NormalRenderTog, so this reloads
            // the saved viewpoints for the mode just entered; it returns early while the panel is
            // inactive.
            RefreshRenderCamera();
        }
    }

    public UnityEngine.UI.Button CancelBtn;

    public UnityEngine.UI.Toggle NormalRenderTog;

    public GameObject NormalRenderText;

    public UnityEngine.UI.Toggle PanoRenderTog;

    public GameObject PannoRenderText;

    public Transform TopLineTrans;

    public GameObject BirdViewTitle;

    public UnityEngine.UI.Button PotographBtn;

    public Transform LeftContTran;

    public GameObject ResolutionPrefab;

    public GameObject ProportionPrefab;

    public GameObject ImageSelectPrefab;

    public GameObject CusRenderLightPrefab;

    /// <summary>
    /// 每次打开渲染的时候用来做提示,目前需求只要求画幅
    /// </summary>
    public List<ResolutionPrefabNode> ResolutionPrefabNodeList;

    /// <summary>
    /// Holds the resolution toggles and their ToggleGroup; the owner check in the begin-render
    /// listener asks this group whether any toggle is on.
    /// </summary>
    public Transform ResolutionTrans;

    /// <summary>
    /// Holds one toggle per non-zero ratio Type, each named by its Type number so
    /// loadRenderCameraEnd can find it by name.
    /// </summary>
    public Transform ProportionTrans;

    /// <summary>
    /// Automatic light package nodes, named by package name; CreateLightPackage_Auto finds existing
    /// ones by that name and reactivates them instead of instantiating duplicates.
    /// </summary>
    public Transform LightTrans;

    public Transform CreatCusLightTrans;

    /// <summary>
    /// Custom light template nodes, named by template GUID and ordered to match the template list;
    /// CreatCusLightBtn refuses to add an eleventh.
    /// </summary>
    public Transform CusLightTrans;

    public Transform OutsideImageTrans;

    public GameObject ProportionTextObj;

    public GameObject WallsetText;

    public GameObject WallSetTrans;

    public UnityEngine.UI.Toggle FullWallTog;

    public UnityEngine.UI.Toggle HalfWallTog;

    public UnityEngine.UI.Toggle NoneWallTog;

    public UnityEngine.UI.Toggle AutoLightBtn;

    public UnityEngine.UI.Toggle CusLightBtn;

    public UnityEngine.UI.Button CreatCusLightBtn;

    public Transform RightContTran;

    public UnityEngine.UI.Slider CameraFovSlider;

    public UnityEngine.UI.Slider CameraHeightSlider;

    public RenderAngleScalerController CameraAngleSlider;

    public UnityEngine.UI.Slider CameraCutDeepSlider;

    public UnityEngine.UI.InputField CameraFovInput;

    public UnityEngine.UI.InputField CameraHeightInput;

    public UnityEngine.UI.InputField CameraAngleInput;

    public UnityEngine.UI.InputField CameraCutDeepInput;

    public UnityEngine.UI.Button CameraFovSingleBtn;

    public UnityEngine.UI.Button CameraFovStandBtn;

    public UnityEngine.UI.Button CameraFovWideBtn;

    public UnityEngine.UI.Button CameraFovSingleDotBtn;

    public UnityEngine.UI.Button CameraFovStandDotBtn;

    public UnityEngine.UI.Button CameraFovWideDotBtn;

    // 为了跳转渲染性能用的灰色
    private Color DotColor = new Color(70.0f / 255.0f, 70.0f / 255.0f, 75.0f / 255.0f);

    /// <summary>
    /// Parent of the saved viewpoint nodes; RefreshRenderCamera keeps its first child and
    /// regenerates every child after it.
    /// </summary>
    public Transform SaveCameraTrans;

    public GameObject SaveCameraPrefab;

    // 记录当前渲染请求创建的渲染任务IDs
    [HideInInspector]
    public List<int> renderTaskIDs = new List<int>();
    /// <summary>
    /// Maps each submitted render task ID to the screenshot GUID created for it in RenderCallBack,
    /// so StatusCallBack can restore that GUID into tempGUID when the task finishes or fails.
    /// </summary>
    public Dictionary<int, string> renderIDAndGUIDDic = new Dictionary<int, string>();


    public UnityEngine.UI.Button SaveCameraLocatedBtn;

    /// <summary>
    /// Camera adjustment controls that OpenSetState shows in normal mode and hides in bird view.
    /// </summary>
    public List<GameObject> CameraAdjustObj;

    /// <summary>
    /// Camera for the plan view; CalV3ToV2 projects through it, Open activates it and CloseState
    /// deactivates it.
    /// </summary>
    public Camera Show2DCamera;

    /// <summary>
    /// Target texture the 3D camera renders into while SwitchCamera is true, so the 3D view appears
    /// inside RawImage3D instead of on the full screen.
    /// </summary>
    public RenderTexture RenderTex3D;

    /// <summary>
    /// CalV3ToV2 moves this rect's anchoredPosition to mark the orbit target on the plan image.
    /// </summary>
    public RenderCamera2dAncDrag CameraDrag;

    public RenderCamera2DCtl CameraCtrl;

    public UnityEngine.UI.Button SwitchBtn;

    public GameObject Scroll2D;

    public GameObject RawImage2D;

    public GameObject RawImage3D;

    public Transform ImageContent;

    public GameObject center3Dpanel;
    public GameObject center2Dpanel;

    public Transform centerImageContent;

    public TBOrbit Camera3dTBorbit;

    public Button BeginRenderBtn;

    public Transform BeginRenderAnimiImage;

    public Transform RenderRedShow;

    public Text RenderRedShowText;

    public Transform RenderRedDot;

    // 用于获取安全框的宽高
    public RectTransform CutBG;
    public RectTransform CutBG2D;

    // 定时器的时间
    private float timerCount = 600f;
    /// <summary>
    /// Coin balance from RenderCountCallBack. BeginRender compares the selected resolution's Coin
    /// with it; CloseState resets it to 0, so until the next balance arrives only zero-cost
    /// resolutions can be submitted.
    /// </summary>
    private double Coincount = 0;
    public RoomDto _room;

    /// <summary>
    /// Setting this also sets BeginRenderBtn.interactable, so the stored state and the button stay
    /// in step.
    /// </summary>
    public bool RenderState
    {
        get
        {
            return renderState;
        }
        set
        {
            BeginRenderBtn.interactable = value;
            renderState = value;
        }
    }

    /// <summary>
    /// Remaining free renders for an owner. The setter pushes every new value to each callback in
    /// SetCurRenderTimes, which relabels the free resolutions; setting it to 0, for example,
    /// disables and unchecks those toggles.
    /// </summary>
    private int RenderTimes
    {
        get
        {
            return renderTimes;
        }
        set
        {
            renderTimes = value;

            if (SetCurRenderTimes != null && SetCurRenderTimes.Count > 0)
            {
                foreach (Action<int> act in SetCurRenderTimes)
                {
                    act(value);
                }
            }
        }
    }
    /// <summary>
    /// ImageType of the selected resolution. Open presets it to 1, ratio toggles prefer a
    /// resolution with the same ImageType when they reselect, and RenderCallBack only decrements an
    /// owner's free count when it is 1.
    /// </summary>
    [HideInInspector]
    public int imageType = 0;
    /// <summary>
    /// Set only by the resolution toggle listener and sent as ExportImageResolutionID by
    /// SubmitRender.
    /// </summary>
    [HideInInspector]
    public int imageResolutionID = 0;
    /// <summary>
    /// Pixel size of the selected resolution; the FOV slider listener treats a width below the
    /// height as a portrait frame.
    /// </summary>
    [HideInInspector]
    public int curRenderPixelWidth = 0;
    [HideInInspector]
    public int curRenderPixelHeight = 0;
    /// <summary>
    /// Safe frame size in canvas units computed by setSafeFrames and sent in the "4_" perspective
    /// message.
    /// </summary>
    [HideInInspector]
    public float curSafelWidth = 0;
    [HideInInspector]
    public float curSafeHeight = 0;
    /// <summary>
    /// Coin cost of the selected resolution; BeginRender refuses when it exceeds Coincount.
    /// </summary>
    [HideInInspector]
    public int Coin = 0;
    // 渲染点位主键ID
    public string tempGUID { set; get; }

    /// <summary>
    /// Reused progress object, created once in Init; ReturnProgressData overwrites every field it
    /// sends for each status item before serialising it.
    /// </summary>
    private SetRenderProgressData setRenderData;

    /// <summary>
    /// Cached server config. Non-owners reuse these lists on later opens when both are non-empty;
    /// owners refetch every time.
    /// </summary>
    public List<GetRenderConfigReponseData.RenderImageScale> renderImageScale;

    public List<GetRenderConfigReponseData.RenderOutsideImage> renderOutsideImage;

    // 普通 全景
    private int curType = 0;

    private bool switchcamera = false;

    /// <summary>
    /// True shows the 3D camera image inside the panel through RenderTex3D and moves the plan image
    /// into the small centre area; false renders the camera to the screen again and returns the
    /// plan image to the scroll view. Both paths repoint CameraCtrl at the image's new parent,
    /// reset it and re-place the marker.
    /// </summary>
    public bool SwitchCamera
    {
        get
        {
            return switchcamera;
        }
        set
        {
            if (value)
            {
                // 关闭tip的提示
                if (UIBaseManger.GetWindow<RenderTipImagePanel>().gameObject.activeSelf)
                {
                    UIBaseManger.GetWindow<RenderTipImagePanel>().Close();
                }

                // 3D渲染模式
                GlobalObject.camera3D.GetComponent<Camera>().targetTexture = RenderTex3D;
                RawImage3D.SetActive(true);
                Scroll2D.SetActive(false);
                // After reparenting, zeroing localPosition centres the image in its new parent;
                // the old local offset would otherwise carry over.
                RawImage2D.transform.parent = centerImageContent;
                RawImage2D.transform.localPosition = Vector3.zero;
                CameraCtrl.ContentTrans = centerImageContent.GetComponent<RectTransform>();

                center3Dpanel.SetActive(false);
                center2Dpanel.SetActive(true);

                CameraCtrl.ResetImage(true);
                CalV3ToV2();
            }
            else
            {
                // 2D 模式
                GlobalObject.camera3D.GetComponent<Camera>().targetTexture = null;
                RawImage3D.SetActive(false);
                Scroll2D.SetActive(true);
                RawImage2D.transform.parent = ImageContent;
                RawImage2D.transform.localPosition = Vector3.zero;
                CameraCtrl.ContentTrans = ImageContent.GetComponent<RectTransform>();
                // The 3D centre panel holds the safe frame and belongs to normal mode only, so
                // panoramic mode keeps it hidden when leaving the 3D view.
                if (SwitchPanoAndNormal)
                {
                    center3Dpanel.SetActive(true);
                }
                center2Dpanel.SetActive(false);
                CameraCtrl.ResetImage(false);
                CalV3ToV2();
            }

            switchcamera = value;
        }
    }

    // 记录计时器的时间
    private float _elpise = 0;

    /// <summary>
    /// One callback per owner-free resolution, registered in CreateScaleAndOutsideUI; cleared on
    /// Open because those nodes are destroyed and rebuilt each time.
    /// </summary>
    private List<Action<int>> SetCurRenderTimes = new List<Action<int>>();
    // 是否渲染成功,用于判断是否出现静态图片
    public bool RenderSuccess = false;

    // 记录当前渲染时间
    private int renderTimes;
    // 记录当前渲染状态
    private bool renderState;

    // 记录已启动的协程,关闭时统一停止
    public List<IEnumerator> Coroutines = new List<IEnumerator>();

    /// <summary>
    /// Starts true, matching the normal tab as the default.
    /// </summary>
    private bool switchPanoAndNormal = true;

    /// <summary>
    /// Registers all listeners once. Listeners read fields such as curRenderPixelWidth or JsonValue
    /// when they fire, not when registered, so they follow later Open calls.
    /// </summary>
    public override void Init()
    {
        // Each tab listener only acts when its own toggle turns on, so the off event from the
        // other tab is ignored. curType becomes 0 for normal and 1 for panoramic here; Open sets 2
        // for bird view. curType is set after the property runs, so the setter's
        // RefreshRenderCamera relies on NormalRenderTog instead.
        NormalRenderTog.onValueChanged.AddListener(delegate (bool a)
        {
            if (NormalRenderTog.isOn)
            {
                SwitchPanoAndNormal = true;
                curType = 0;
            }
        });

        PanoRenderTog.onValueChanged.AddListener(delegate (bool a)
        {
            if (PanoRenderTog.isOn)
            {
                SwitchPanoAndNormal = false;
                curType = 1;
            }
        });

        // Opening the picture library clears the completion dot shown by RenderCompeleteAnimi.
        PotographBtn.onClick.AddListener(delegate ()
        {
            if (RenderRedDot.gameObject.activeSelf)
            {
                RenderRedDot.gameObject.SetActive(false);
            }
            UIBaseManger.GetWindow<PictureLibraryPanel>().Open("");
        });

        CancelBtn.onClick.AddListener(delegate ()
        {
            CloseState();
        });
        // Each wall toggle sends its height keyword only when switched on; BirdSetWall selects the
        // toggle matching the current wall state when bird view opens.
        FullWallTog.onValueChanged.AddListener(delegate (bool a)
        {
            if (FullWallTog.isOn)
            {
                CUserInterface.userInterface.fnHomeModeWallHeight("full");
            }
        });

        HalfWallTog.onValueChanged.AddListener(delegate (bool a)
        {
            if (HalfWallTog.isOn)
            {
                CUserInterface.userInterface.fnHomeModeWallHeight("half");
            }
        });

        NoneWallTog.onValueChanged.AddListener(delegate (bool a)
        {
            if (NoneWallTog.isOn)
            {
                CUserInterface.userInterface.fnHomeModeWallHeight("none");
            }
        });

        // Choosing automatic or custom lighting rebuilds the light list for that kind.
        AutoLightBtn.onValueChanged.AddListener(delegate (bool a)
        {
            if (AutoLightBtn.isOn)
            {
                CreateLighPackage(false);
            }
        });

        CusLightBtn.onValueChanged.AddListener(delegate (bool a)
        {
            if (CusLightBtn.isOn)
            {
                CreateLighPackage(true);
            }
        });

        CreatCusLightBtn.onClick.AddListener(delegate ()
        {
            // At most ten custom templates: with ten children the toast is shown and the create
            // panel is not opened.
            if (CusLightTrans.childCount >= 10)
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("已经超过保存的灯光模板限制了，请删除一些多余的灯光模板限", 0);
                return;
            }
            UIBaseManger.GetWindow<RenderCreateLightPanel>().Open(JsonValue);
        });

        SwitchBtn.onClick.AddListener(delegate ()
        {
            SwitchCamera = !SwitchCamera;
        });

        // In a portrait frame (pixel width below height) values over 100 only show a warning and
        // leave the camera unchanged; 120 is refused for 1080*1920 but applied for 1920*1080. An
        // applied value updates the camera, the input text and the dot colours, and sends
        // "0_<fov>", such as "0_60".
        CameraFovSlider.onValueChanged.AddListener(delegate (float a)
        {
            if (curRenderPixelWidth < curRenderPixelHeight && CameraFovSlider.value > 100)
            {
                PCController.pcController.showAlertMessage("FOV数值过高,请降低该数值.", 3f);
                return;
            }
            GlobalObject.camera3D.fieldOfView = CameraFovSlider.value;
            CameraFovInput.text = CameraFovSlider.value.ToString();
            SetCamerScaleSliderState();

            CSencesController.Instance.fnSetCloudPerspective("0_" + ((int)CameraFovSlider.value).ToString());
        });

        // Moves only the orbit target's height; the input shows millimetres, so 1.6 becomes
        // "1600".
        CameraHeightSlider.onValueChanged.AddListener(delegate (float a)
        {
            Camera3dTBorbit.target.position = new Vector3(Camera3dTBorbit.target.position.x, CameraHeightSlider.value, Camera3dTBorbit.target.position.z);
            CameraHeightInput.text = ((int)(CameraHeightSlider.value * 1000)).ToString();
        });

        // The near clip plane is in metres and the input shows hundredths, so 0.25 displays as
        // "25".
        CameraCutDeepSlider.onValueChanged.AddListener(delegate (float a)
        {
            GlobalObject.camera3D.nearClipPlane = CameraCutDeepSlider.value;
            CameraCutDeepInput.text = ((int)(CameraCutDeepSlider.value * 100)).ToString();
        });

        // The three presets and their dot buttons set 45, 60 and 120; the slider listener then
        // applies the value.
        CameraFovSingleBtn.onClick.AddListener(delegate ()
        {
            CameraFovSlider.value = 45;
        });

        CameraFovStandBtn.onClick.AddListener(delegate ()
        {
            CameraFovSlider.value = 60;
        });

        CameraFovWideBtn.onClick.AddListener(delegate ()
        {
            CameraFovSlider.value = 120;
        });

        CameraFovSingleDotBtn.onClick.AddListener(delegate ()
        {
            CameraFovSlider.value = 45;
        });

        CameraFovStandDotBtn.onClick.AddListener(delegate ()
        {
            CameraFovSlider.value = 60;
        });

        CameraFovWideDotBtn.onClick.AddListener(delegate ()
        {
            CameraFovSlider.value = 120;
        });

        // Parses whole degrees and clamps to 45..120; text that fails to parse leaves fov at 0 and
        // so becomes 45, and "200" becomes 120.
        CameraFovInput.onEndEdit.AddListener(delegate (string a)
        {
            int fov = 0;
            int.TryParse(CameraFovInput.text, out fov);
            CameraFovSlider.value = fov < 120 ? (fov > 45 ? fov : 45) : 120;
        });
        // The input is in millimetres, converted to metres and clamped between 0.3 and the slider
        // maximum; "1500" gives 1.5, and unparsable text gives 0 and so 0.3.
        CameraHeightInput.onEndEdit.AddListener(delegate (string a)
        {
            int heightMm = 0;
            float heightM = 0.0f;
            if (int.TryParse(CameraHeightInput.text, out heightMm))
            {
                heightM = heightMm / 1000f;
            }
            CameraHeightSlider.value = heightM < CameraHeightSlider.maxValue ? (heightM > 0.3f ? heightM : 0.3f) : CameraHeightSlider.maxValue;
        });
        // Pitch is clamped to -90..90 and written back to the field before the angle control is
        // moved; "120" shows as "90".
        CameraAngleInput.onEndEdit.AddListener(delegate (string a)
        {
            int pitch = 0;
            int.TryParse(CameraAngleInput.text, out pitch);

            pitch = pitch < 90 ? (pitch > -90 ? pitch : -90) : 90;
            CameraAngleInput.text = pitch.ToString();
            CameraAngleSlider.setHanderPositionByIdealPitchAngle(pitch, true);
        });

        // The input is hundredths of a metre, clamped to 0.01..3; "50" gives 0.5, "0" or bad text
        // gives 0.01, "500" gives 3.
        CameraCutDeepInput.onEndEdit.AddListener(delegate (string a)
        {
            int cutDeepHundredths = 0;
            float cutDeep = 0.0f;
            if (int.TryParse(CameraCutDeepInput.text, out cutDeepHundredths))
            {
                cutDeep = cutDeepHundredths / 100f;
            }
            CameraCutDeepSlider.value = cutDeep < 3 ? (cutDeep > 0.01f ? cutDeep : 0.01f) : 3;
        });
        // Saves the current camera under the active curType.
        SaveCameraLocatedBtn.onClick.AddListener(delegate ()
        {
            CUserInterface.userInterface.fnSaveRenderCamera(curType.ToString());
        });

        BeginRenderBtn.onClick.AddListener(delegate ()
        {
            // 只有业主需要判断
            if (ZFTools.PersonIdentity == CustomerIdentity.YeZhu)
            {
                // Free renders are ImageType 1 resolutions, which the free-count callback switches
                // off at zero; if no other resolution is on either, the owner has nothing left to
                // render.
                if (RenderTimes == 0 && !ResolutionTrans.GetComponent<ToggleGroup>().AnyTogglesOn())
                {
                    PCController.pcController.showAlertMessage("您今日的免费渲染已用完，请使用其他渲染类型", 3f);
                    return;
                }
            }

            // 当前是否任务队列是否小于设定值
            int stateValue = 2;
            // At most two tasks may run at once: with two IDs in renderTaskIDs the request is
            // refused until StatusCallBack or CloseRender removes one.
            if (renderTaskIDs.Count < stateValue)
            {
                BeginRender();
            }
            else
            {
                PCController.pcController.showAlertMessage(string.Format("尚有图片正在渲染中，请完成后再操作..."), 3f);
            }
        });
        setRenderData = new SetRenderProgressData();
    }

    /// <summary>
    /// Colours the 45 and 60 dots by the slider value: 60 or more colours both brand green, 45 up
    /// to 60 colours only the 45 dot, below 45 greys both. For 50 the first block greens the 45 dot
    /// and the second greys the 60 dot. The 120 dot is not changed here.
    /// </summary>
    public void SetCamerScaleSliderState()
    {
        if (CameraFovSlider.value >= 60)
        {
            CameraFovStandDotBtn.transform.GetComponent<Image>().color = ZFTools.BrandGreen;
            CameraFovSingleDotBtn.transform.GetComponent<Image>().color = ZFTools.BrandGreen;
        }
        else if (CameraFovSlider.value >= 45)
        {
            CameraFovSingleDotBtn.transform.GetComponent<Image>().color = ZFTools.BrandGreen;
        }

        if (CameraFovSlider.value < 45)
        {
            CameraFovStandDotBtn.transform.GetComponent<Image>().color = DotColor;
            CameraFovSingleDotBtn.transform.GetComponent<Image>().color = DotColor;
        }
        else if (CameraFovSlider.value < 60)
        {
            CameraFovStandDotBtn.transform.GetComponent<Image>().color = DotColor;
        }
    }

    /// <summary>
    /// Prepares the panel for the JsonValue mode. The room is loaded first because
    /// RefreshRenderCamera and the light builders read _room, and the final CreateLighPackage call
    /// builds the list matching whichever light toggle ended up on.
    /// </summary>
    public override void Open(string str)
    {
        base.Open(str);

        // Refreshes the badge and dot for tasks still running from an earlier open.
        RenderCompeleteAnimi();
        // Cleared before CreateScaleAndOutsideUI registers callbacks for the nodes it rebuilds, so
        // callbacks for destroyed nodes are not run.
        SetCurRenderTimes.Clear();

        _room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);

        if (JsonValue == "Normal")
        {
            OpenSetState(true);
            CUserInterface.userInterface.fnSetCloudRenderStatus("1");
            OpenSetPanel();
            Camera3dTBorbit.isInRenderImage = true;
            RefreshRenderCamera();
            curType = 0;
            // Centres the 3D view on the room's points, then calls SetRenderInSingleRoom with
            // false; CloseState calls it with true for the same room.
            ShareMethods.Goto3DSetHouseCenterPoint(ShareMethods.shareMethods.getCurrentRoomAllPointData(_room));
            DrawRoomScript.drawRoomScript.SetRenderInSingleRoom(_room, false);
            // Automatic lighting is the default; the custom toggle is turned on afterwards only
            // when the room has saved custom templates.
            AutoLightBtn.isOn = true;
            if (_room.customerLightModeList.Count > 0)
            {
                CusLightBtn.isOn = true;
            }
        }
        else if (JsonValue == "BirdView")
        {
            // Bird view hides the tabs and camera controls, uses curType 2, and centres on the
            // whole home instead of one room.
            OpenSetState(false);
            RefreshRenderCamera();
            CUserInterface.userInterface.fnSetCloudRenderStatus("1");
            curType = 2;
            ShareMethods.Goto3DSetHouseCenterPoint(null);
            AutoLightBtn.isOn = true;
            if (ShareMethods.currentProgramData.homeModeCustomerLightModeList.Count > 0)
            {
                CusLightBtn.isOn = true;
            }
        }
        UIBaseManger.CloseOpenPane();
        UIBaseManger.ClosePopPanel();
        UIBaseManger.GetWindow<SetCameraScalePanel>().Close();
        // The plan camera only runs while the panel is open; CloseState hides it again.
        Show2DCamera.gameObject.SetActive(true);
        CalV3ToV2();
        CameraCtrl.ResetImage(false);

        // Preset so the first ratio selection in CreateScaleAndOutsideUI prefers an ImageType 1
        // resolution.
        imageType = 1;
        // The coin balance arrives asynchronously in RenderCountCallBack; until then Coincount
        // keeps the 0 set by CloseState.
        PCController.pcController.personGetRenderCoin(ZFTools.GetCustomerID(), RenderCountCallBack);
        // 业主每次都重新获取渲染配置
        if (ZFTools.PersonIdentity != CustomerIdentity.YeZhu && renderImageScale != null && renderImageScale.Count > 0 && renderOutsideImage != null && renderOutsideImage.Count > 0)
        {
            CreateScaleAndOutsideUI();
        }
        else
        {
            // Shows loading and fetches the config; RenderConfigCallBack builds the lists and
            // hides the loading, or closes the panel on failure.
            CUserInterface.fnSetLoading("1");
            PCController.pcController.personGetRenderConfig(ZFTools.GetCustomerID(), RenderConfigCallBack);
        }
        // Builds the light list for whichever light toggle is now on.
        CreateLighPackage(CusLightBtn.isOn);
    }

    /// <summary>
    /// While the camera is dragged by mouse or keys, the plan marker follows the target. The height
    /// slider is synced only when the allowed height exceeds 0.3, the lower bound the height input
    /// uses.
    /// </summary>
    public void FixedUpdate()
    {
        if (this.gameObject.activeSelf)
        {
            if (Camera3dTBorbit.onDragCamera || Camera3dTBorbit.onKeyDragCamera)
            {
                CalV3ToV2();
                if (Camera3dTBorbit.RenderImageMaxHeight > 0.3f)
                {
                    CameraHeightSlider.value = Camera3dTBorbit.target.position.y;
                }
            }
        }
    }

    /// <summary>
    /// Maps the orbit target onto the plan image. The target's x and z are placed in the house
    /// anchor's plane, scaled by exceptNum and projected by Show2DCamera, then multiplied by image
    /// width / 1920 and shifted so the image centre is the origin. For a 960 by 540 image, screen
    /// point (960, 540) becomes (480, 270) minus (480, 270), i.e. (0, 0). The marker only moves
    /// while inside half of littleScale on both axes.
    /// </summary>
    public void CalV3ToV2()
    {
        Vector2 screenPos = Show2DCamera.WorldToScreenPoint(GlobalObject.houseAnchor.transform.TransformPoint(new Vector3(Camera3dTBorbit.target.position.x, Camera3dTBorbit.target.position.z, 0) * ShareMethods.exceptNum));
        screenPos = CameraCtrl.imageTrans.sizeDelta.x / 1920 * screenPos - CameraCtrl.imageTrans.sizeDelta / 2;

        if (CameraCtrl.littleScale.x / 2 > Mathf.Abs(screenPos.x) && CameraCtrl.littleScale.y / 2 > Mathf.Abs(screenPos.y))
        {
            CameraDrag.rect.anchoredPosition = screenPos;
        }

    }

    /// <summary>
    /// Resets the normal-mode camera controls: FOV 60, a height maximum from the room height in
    /// millimetres (2800 gives 2.8), the same maximum for the orbit, and the near clip read back
    /// from the camera.
    /// </summary>
    public void OpenSetPanel()
    {
        NormalRenderTog.isOn = true;
        NormalRenderText.SetActive(false);
        PannoRenderText.SetActive(true);

        CameraFovSlider.value = 60;
        CameraFovInput.text = "60";
        SetCamerScaleSliderState();

        CameraHeightSlider.maxValue = (float)ZFTools.RoomHeight() / 1000f;
        // Assigned after maxValue because the slider clamps to its range; with the old maximum a
        // taller target would be cut.
        CameraHeightSlider.value = Camera3dTBorbit.target.position.y;
        CameraHeightInput.text = ((int)(CameraHeightSlider.value * 1000)).ToString();
        Camera3dTBorbit.RenderImageMaxHeight = CameraHeightSlider.maxValue;

        CameraCutDeepSlider.value = GlobalObject.camera3D.nearClipPlane;
        CameraCutDeepInput.text = ((int)(CameraCutDeepSlider.value * 100)).ToString();
    }

    /// <summary>
    /// value is true for normal and false for bird view. Tabs and camera adjusters show only in
    /// normal mode, wall settings only in bird view. NormalRenderTog is turned on first so the
    /// normal tab is current in both modes.
    /// </summary>
    private void OpenSetState(bool value)
    {
        NormalRenderTog.isOn = true;

        NormalRenderTog.gameObject.SetActive(value);
        PanoRenderTog.gameObject.SetActive(value);
        TopLineTrans.gameObject.SetActive(value);

        BirdViewTitle.SetActive(!value);
        WallsetText.SetActive(!value);
        WallSetTrans.SetActive(!value);
        if (value == false)
        {
            BirdSetWall();
        }
        foreach (var item in CameraAdjustObj)
        {
            item.SetActive(value);
        }
    }

    /// <summary>
    /// Maps wall status 0, 1 and 2 to full, half and none. The height is also sent directly because
    /// setting isOn to the value it already has does not fire the toggle's listener; other status
    /// values change nothing.
    /// </summary>
    public void BirdSetWall()
    {
        switch (CHouse3D.homeModeWallStatus)
        {
            case 0:
                FullWallTog.isOn = true;
                CUserInterface.userInterface.fnHomeModeWallHeight("full");
                break;
            case 1:
                HalfWallTog.isOn = true;
                CUserInterface.userInterface.fnHomeModeWallHeight("half");
                break;
            case 2:
                NoneWallTog.isOn = true;
                CUserInterface.userInterface.fnHomeModeWallHeight("none");
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Rebuilds the saved viewpoint list for the current mode; the guard skips it while the panel
    /// is destroyed, disabled or inactive, or while scene 0 is loaded.
    /// </summary>
    public void RefreshRenderCamera()
    {
        if (this == null || this.gameObject == null || !this.enabled || !this.gameObject.activeSelf || ZFTools.IsCurrentScene(0))
        {
            return;
        }

        // DestroyImmediate, walking backwards from the last child, keeps child 0 and makes
        // childCount correct at once for the layout rebuild below.
        if (SaveCameraTrans.childCount > 1)
        {
            for (int i = SaveCameraTrans.childCount - 1; i >= 1; i--)
            {
                DestroyImmediate(SaveCameraTrans.GetChild(i).gameObject);
            }
        }
        // 2 for bird view, otherwise 0 for the normal tab and 1 for panoramic; each picks a
        // different camera list, and without a room the list stays empty for types 0 and 1.
        int tempRenderType = JsonValue == "BirdView" ? 2 : (NormalRenderTog.isOn ? 0 : 1);
        List<RenderCameraDto> cameraDtoList = new List<RenderCameraDto>();
        switch (tempRenderType)
        {
            case 0:
                if (_room != null)
                {
                    cameraDtoList = _room.cameraList;
                }
                break;
            case 1:
                if (_room != null)
                {
                    cameraDtoList = _room.panoCameraList;
                }
                break;
            case 2:
                cameraDtoList = ShareMethods.currentProgramData.homeModeCameraList;
                break;
            default:
                break;
        }
        if (cameraDtoList != null)
        {
            foreach (var renderCameraDto in cameraDtoList)
            {
                // Each foreach iteration captures its own renderCameraDto, so every node's
                // listeners act on their own viewpoint.
                GameObject tempObj = Instantiate(SaveCameraPrefab, SaveCameraTrans);
                SaveCameraPrefabNode renderCameraNode = tempObj.GetComponent<SaveCameraPrefabNode>();

                // 加载图片
                if (!(this == null || this.gameObject == null || !this.enabled || !this.gameObject.activeSelf || ZFTools.IsCurrentScene(0)))
                {
                    // Thumbnail coroutines are recorded in Coroutines so CloseState can stop any
                    // still downloading.
                    IEnumerator tempE = RenderImagePanelLoadTexture(renderCameraDto.listImage, renderCameraNode.Image);
                    Coroutines.Add(tempE);
                    StartCoroutine(tempE);
                }

                renderCameraNode.Button.onClick.AddListener(delegate ()
                {
                    // Sends "<GUID>_<curType>", with curType read at click time.
                    CUserInterface.userInterface.fnLoadRenderCamera(renderCameraDto.GUID + "_" + curType);
                });

                renderCameraNode.DeleteBtn.onClick.AddListener(delegate ()
                {
                    // The confirmation callback receives true for confirm; the node is destroyed
                    // immediately so the layout rebuild excludes it.
                    GlobalAlterPanel.Instance.Open("确认删除该视角？", "取消", "确定", "", delegate (bool n)
                    {
                        if (n)
                        {
                            CUserInterface.userInterface.fnDeleteRenderCamera(renderCameraDto.GUID + "_" + curType);
                            DestroyImmediate(renderCameraNode.gameObject);
                            LayoutRebuilder.ForceRebuildLayoutImmediate(RightContTran.GetComponent<RectTransform>());
                            LayoutRebuilder.ForceRebuildLayoutImmediate(SaveCameraTrans.GetComponent<RectTransform>());
                        }
                    });

                });
            }
        }
        LayoutRebuilder.ForceRebuildLayoutImmediate(RightContTran.GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(SaveCameraTrans.GetComponent<RectTransform>());
    }

    /// <summary>
    /// Applies a loaded viewpoint to the controls; skipped until the render config has arrived. The
    /// resolution is looked up by ID across all scales, defaulting to 4 by 3 and type 0 when not
    /// found.
    /// </summary>
    public void loadRenderCameraEnd(RenderCameraDto renderCamera)
    {
        if (renderImageScale != null)
        {
            int width = 4;
            int height = 3;
            int type = 0;
            bool found = false;

            foreach (var renderScale in renderImageScale)
            {
                foreach (var resolution in renderScale.Resolution)
                {
                    if (resolution.ID == renderCamera.imageResolutionID)
                    {
                        type = renderScale.Type;
                        width = resolution.Width;
                        height = resolution.Height;
                        found = true;
                        break;
                    }
                }
                if (found)
                {
                    break;
                }
            }

            // The ratio toggle is selected first because its listener resets FOV to 60 and the
            // near-clip slider to 0; the stored values set below then override those.
            for (int i = 0; i < ProportionTrans.childCount; i++)
            {
                if (ProportionTrans.GetChild(i) != null)
                {
                    if (ProportionTrans.GetChild(i).name == type.ToString())
                    {
                        ProportionTrans.GetChild(i).GetComponent<Toggle>().isOn = true;
                        break;
                    }
                }
            }

            CalV3ToV2();

            // Stored FOV times width over height: 45 with 1920*1080 gives 80, and the unmatched 4
            // by 3 default turns 45 into 60.
            float tempFov = (float)renderCamera.fieldOfView * ((float)width / height);
            CameraFovSlider.value = tempFov;
            CameraHeightSlider.value = Camera3dTBorbit.target.position.y;
            CameraCutDeepSlider.value = (float)renderCamera.clippingPlanes;
        }
    }

    /// <summary>
    /// Only a successful reply updates the balance; otherwise the previous value stays.
    /// </summary>
    private void RenderCountCallBack(bool state, GetRenderCoinReponseData data)
    {
        if (data.IsOperationSuccess)
        {
            Coincount = data.Result;
        }
    }

    /// <summary>
    /// On success both lists are cached and the UI is built. On failure the user sees the plain
    /// message, a diagnostic with the call site, state and server error is uploaded, and the panel
    /// closes.
    /// </summary>
    private void RenderConfigCallBack(bool state, GetRenderConfigReponseData data)
    {
        if (data.IsOperationSuccess)
        {
            renderImageScale = data.Result.ImageScale;
            renderOutsideImage = data.Result.OutsideImage;
            CreateScaleAndOutsideUI();
            CUserInterface.fnSetLoading("0");
        }
        else
        {
            CUserInterface.fnSetLoading("0");
            string showmessage = "获取渲染配置信息失败,请重试";
            PCController.pcController.showAlertMessage(showmessage, 3f);
            PCExampleClass example = new PCExampleClass();
            showmessage += "RenderImagePanel - RenderConfigCallBack: ";
            if (!string.IsNullOrEmpty(data.ErrorMessage))
            {
                showmessage += string.Format(" state: {0} data.ErrorMessage: ", state) + data.ErrorMessage;
            }
            example.UploadAppDiagnosisForError(showmessage);
            CloseState();
        }
    }

    /// <summary>
    /// Builds the resolution, ratio and environment image toggles from the cached config. Every
    /// resolution node starts hidden; the ratio listener or the panoramic branch of
    /// SwitchPanoAndNormal later shows those for the active type.
    /// </summary>
    private void CreateScaleAndOutsideUI()
    {
        // 是否是业主
        bool IsYeZhu = ZFTools.PersonIdentity == CustomerIdentity.YeZhu;

        ToggleGroup group = ResolutionTrans.GetComponent<ToggleGroup>();
        if (group != null)
        {
            // Switch-off is allowed while nodes are created and selected, so toggles can be set
            // off one by one; it is disabled again after the first ratio has picked a resolution.
            group.allowSwitchOff = true;
        }
        foreach (var renderScale in renderImageScale)
        {
            foreach (var resolution in renderScale.Resolution)
            {
                GameObject obj = Instantiate(ResolutionPrefab, ResolutionTrans);
                Toggle resolutionObjToggle = obj.GetComponent<Toggle>();
                if (group != null)
                {
                    resolutionObjToggle.group = group;
                }
                ResolutionPrefabNode resolutionNode = obj.GetComponent<ResolutionPrefabNode>();
                ResolutionPrefabNodeList.Add(resolutionNode);
                resolutionNode.Type = renderScale.Type;
                resolutionNode.ImageType = resolution.ImageType;
                resolutionNode.NameText.text = resolution.DisplayName;
                resolutionNode.PixelText.text = resolution.Width.ToString() + "*" + resolution.Height.ToString();
                resolutionNode.Width = resolution.Width;
                resolutionNode.Height = resolution.Height;
                resolutionNode.Coin = (int)resolution.Coin;

                //显示 免费名额
                if (IsYeZhu && resolutionNode.ImageType == 1)
                {
                    // For owners, ImageType 1 resolutions show a free count instead of a price.
                    // Each registration sets RenderTimes to that resolution's FreeImageNum, which
                    // reruns every callback added so far; at 0 the toggle is disabled and turned
                    // off.
                    Action<int> act = delegate (int freeCount)
                    {
                        resolutionNode.CoinText.text = freeCount.ToString() + "张免费";
                        if (freeCount == 0)
                        {
                            resolutionObjToggle.interactable = false;
                            resolutionObjToggle.isOn = false;
                        }
                    };
                    SetCurRenderTimes.Add(act);
                    RenderTimes = resolution.FreeImageNum;
                }
                else
                {
                    if (resolution.Coin == 0)
                    {
                        resolutionNode.CoinText.text = "免费";
                    }
                    else
                    {
                        resolutionNode.CoinText.text = resolution.Coin.ToString() + "渲染币";
                    }
                }

                // Selecting a resolution turns every other node off by hand, records its type, ID,
                // size and cost, and sends "4_<w>_<h>_<fov>_<type>_<safeW>_<safeH>", for example
                // "4_1920_1080_60_1_1434_806.625".
                resolutionNode.Toggle.onValueChanged.AddListener(delegate (bool a)
                {
                    if (resolutionNode.Toggle.isOn)
                    {
                        foreach (var resolutionNodes in ResolutionPrefabNodeList)
                        {
                            if (resolutionNode != resolutionNodes)
                            {
                                if (resolutionNodes.Toggle.isOn)
                                {
                                    resolutionNodes.Toggle.isOn = false;
                                }
                            }
                        }
                        imageType = resolutionNode.ImageType;
                        imageResolutionID = resolution.ID;
                        curRenderPixelWidth = resolutionNode.Width;
                        curRenderPixelHeight = resolutionNode.Height;
                        Coin = resolutionNode.Coin;
                        CSencesController.Instance.fnSetCloudPerspective("4_" + curRenderPixelWidth.ToString() + "_" + curRenderPixelHeight.ToString() + "_" + ((int)CameraFovSlider.value).ToString() + "_" + renderScale.Type.ToString() + "_" + curSafelWidth.ToString() + "_" + curSafeHeight.ToString());
                    }
                });
                // Hidden here; a ratio listener or the panoramic branch decides which nodes become
                // visible.
                obj.SetActive(false);
            }

            // Type 0 gets no ratio toggle; its resolutions are only shown by the panoramic branch
            // of SwitchPanoAndNormal.
            if (renderScale.Type != 0)
            {
                GameObject obj = Instantiate(ProportionPrefab, ProportionTrans);
                obj.GetComponentInChildren<Text>().text = renderScale.DisplayName;
                obj.name = renderScale.Type.ToString();
                Toggle proportionNodeToggle = obj.GetComponent<Toggle>();
                proportionNodeToggle.group = ProportionTrans.GetComponent<ToggleGroup>();
                // On selection the safe frame is resized, FOV set to 60 and the near-clip slider
                // to 0, and only resolutions of this type are shown. Owners see ImageType 1 only
                // in normal mode, or ImageType up to 2 in bird view. The first interactable one
                // with the current imageType is selected, otherwise the first interactable one
                // shown.
                proportionNodeToggle.onValueChanged.AddListener(delegate (bool a)
                {
                    if (proportionNodeToggle.isOn)
                    {
                        setSafeFrames(renderScale.Type);
                        CameraFovSlider.value = 60;
                        CameraCutDeepSlider.value = 0;
                        bool IsSmallFlag = true;
                        ResolutionPrefabNode tempNode = null;
                        foreach (var resolutionNode in ResolutionPrefabNodeList)
                        {
                            if (resolutionNode.Type == renderScale.Type)
                            {
                                if (IsYeZhu)
                                {
                                    if (JsonValue == "BirdView")
                                    {
                                        if (resolutionNode.ImageType > 2)
                                        {
                                            continue;
                                        }
                                    }
                                    else
                                    {
                                        if (resolutionNode.ImageType != 1)
                                        {
                                            continue;
                                        }
                                    }
                                }

                                resolutionNode.gameObject.SetActive(true);
                                if (tempNode == null && resolutionNode.gameObject.GetComponent<Toggle>().interactable)
                                {
                                    tempNode = resolutionNode;
                                }

                                if (IsSmallFlag && imageType == resolutionNode.ImageType && resolutionNode.gameObject.GetComponent<Toggle>().interactable)
                                {
                                    resolutionNode.gameObject.GetComponent<Toggle>().isOn = true;
                                    IsSmallFlag = false;
                                }
                            }
                            else
                            {
                                // Resolutions of other types are unchecked before hiding so a
                                // hidden node cannot stay selected.
                                resolutionNode.gameObject.GetComponent<Toggle>().isOn = false;
                                resolutionNode.gameObject.SetActive(false);
                            }
                        }
                        if (IsSmallFlag && tempNode != null && tempNode.gameObject.GetComponent<Toggle>().interactable)
                        {
                            tempNode.gameObject.GetComponent<Toggle>().isOn = true;
                        }
                    }
                });
            }
        }
        // Selecting the first ratio runs its listener, which chooses the initial resolution while
        // switch-off is still allowed.
        if (ProportionTrans.childCount > 0)
        {
            ProportionTrans.GetChild(0).GetComponent<Toggle>().isOn = true;
        }
        if (group != null)
        {
            group.allowSwitchOff = false;
        }
        foreach (var outsideImage in renderOutsideImage)
        {
            RenderImageItemNode outsideImageNode;
            // Bird view lists only the environment images with IDs 7, 8 and 10; other modes list
            // all of them.
            if (JsonValue != "BirdView" || outsideImage.ID == 7 || outsideImage.ID == 8 || outsideImage.ID == 10)
            {
                outsideImageNode = Instantiate(ImageSelectPrefab, OutsideImageTrans).GetComponent<RenderImageItemNode>();
                if (!(this == null || this.gameObject == null || !this.enabled || !this.gameObject.activeSelf || ZFTools.IsCurrentScene(0)))
                {
                    IEnumerator tempE = RenderImagePanelLoadTexture(outsideImage.ButtonImageURL, outsideImageNode.Image);
                    Coroutines.Add(tempE);
                    StartCoroutine(tempE);
                }

                outsideImageNode.Toggle.group = OutsideImageTrans.GetComponent<ToggleGroup>();
                outsideImageNode.Text.text = outsideImage.DisplayName;
                outsideImageNode.Toggle.onValueChanged.AddListener(delegate (bool a)
                {
                    if (outsideImageNode.Toggle.isOn)
                    {
                        // Sends "<ID>_<DefaultBrightness>".
                        CUserInterface.userInterface.fnSetHDRIDAndBrightness(outsideImage.ID.ToString() + "_" + outsideImage.DefaultBrightness.ToString());
                    }
                });
            }
        }
        if (OutsideImageTrans.childCount > 0)
        {
            OutsideImageTrans.GetChild(0).GetComponent<RenderImageItemNode>().Toggle.isOn = true;
        }

        // Nested ContentSizeFitters each need their own rebuild so their new children size the
        // left column correctly.
        LayoutRebuilder.ForceRebuildLayoutImmediate(LeftContTran.GetComponent<RectTransform>());
        ContentSizeFitter[] csfs = LeftContTran.GetComponentsInChildren<ContentSizeFitter>();
        foreach (var csf in csfs)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(csf.transform.GetComponent<RectTransform>());
        }
    }

    private void setSafeFrames(int type)
    {
        // Sizes the safe frame for a ratio type. The usable area is 1080 - 2*73 = 934 high and
        // 1920 - 2*243 = 1434 wide; width is 934 times the ratio unless that exceeds 1434, in
        // which case height is derived from 1434. 16:9 gives 1434 by 806.625, 9:16 gives 525.4 by
        // 934, 4:3 gives 1245.3 by 934, 3:4 gives 700.5 by 934, any other type 934 by 934.
        float vMaxWidth = 1080;
        float hMaxWidth = 1920;

        float vPading = 70 + 3;
        float hPading = 240 + 3;

        Transform cutBGTran = center3Dpanel.transform.Find("CutBG");

        GameObject pandingObj = cutBGTran.parent.Find("Panding").gameObject;

        float vCalcWidth = vMaxWidth - vPading * 2;
        float hCalcWidth = hMaxWidth - hPading * 2;

        float sW = 1, sH = 1;
        switch (type)
        {
            case 1:
                sW = 16;
                sH = 9;
                break;
            case 2:
                sW = 9;
                sH = 16;
                break;
            case 3:
                sW = 4;
                sH = 3;
                break;
            case 4:
                sW = 3;
                sH = 4;
                break;
            default:
                break;
        }

        curSafelWidth = vCalcWidth * (sW / sH);
        curSafeHeight = vCalcWidth;
        if (curSafelWidth > hCalcWidth)
        {
            curSafelWidth = hCalcWidth;
            curSafeHeight = hCalcWidth / (sW / sH);
        }

        // The frame size is carried in CutBG's localScale (x = width, y = height); BeginRenderAnmi
        // reads it back as a sizeDelta.
        Vector3 toscale = new Vector3(curSafelWidth, curSafeHeight, 1);

        // Only a changed size animates: the scale tweens for 0.3 seconds while the padding is
        // hidden, and FramesAnmi shows it again at the new size afterwards.
        if (toscale != cutBGTran.localScale)
        {
            cutBGTran.DOScale(toscale, 0.3f).SetEase(Ease.InOutSine);
            pandingObj.SetActive(false);
            if (!(this == null || this.gameObject == null || !this.enabled || !this.gameObject.activeSelf || ZFTools.IsCurrentScene(0)))
            {
                IEnumerator iss = FramesAnmi(pandingObj.GetComponent<RectTransform>(), new Vector2(curSafelWidth, curSafeHeight));
                Coroutines.Add(iss);
                StartCoroutine(iss);
            }
        }
    }

    private IEnumerator FramesAnmi(RectTransform pandingRec, Vector2 size)
    {
        // Waits the same 0.3 seconds as the scale tween before showing the padding at its final
        // size.
        if (this == null || this.gameObject == null || !this.enabled)
        {
            yield return null;
            yield break;
        }
        // 设置边框
        yield return new WaitForSeconds(0.3f);
        pandingRec.gameObject.SetActive(true);
        pandingRec.sizeDelta = size;
    }

    private void RenderCallBack(bool state, SubmitRenderReponseResultData data)
    {
        // Handles the submit reply. On success it animates, counts an owner's free render, records
        // the task ID here and in ClickPhotoPanel, registers a screenshot entry with a fresh GUID
        // and starts polling; on failure it shows the server message and uploads a diagnostic.
        ZFTools.CloseLoadingPanel();
        if (data.IsOperationSuccess)
        {
            BeginRenderAnmi();
            // 如果是业主,那么就需要剪去一次,用于统计免费渲染
            if (ZFTools.PersonIdentity == CustomerIdentity.YeZhu)
            {
                if (imageType == 1)
                {
                    // Going through the property reruns the free-count callbacks, so labels show
                    // the new count and reaching 0 disables the free resolutions.
                    RenderTimes -= 1;
                }
            }

            PCController.pcController.showAlertMessage(" 开始渲染，请在图片库查看渲染进度", 3f);
            int tempRenderID = data.Result.RenderTaskID;
            renderTaskIDs.Add(tempRenderID);
            ClickPhotoPanel.Instance.renderTaskIDs.Add(tempRenderID);

            AddScreenshotRelationship asr = new AddScreenshotRelationship();
            asr.CloudRenderID = data.Result.RenderTaskID;
            asr.Type = imageType;
            asr.gUID = Guid.NewGuid().ToString();
            // Home mode entries carry no room GUID; others link to the clicked room.
            if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
            {
                asr.RoomGUID = null;
            }
            else
            {
                asr.RoomGUID = ShareMethods.currentClickRoomGUID;
            }
            tempGUID = asr.gUID;

            // A repeated task ID keeps the GUID recorded first.
            if (renderIDAndGUIDDic != null && !renderIDAndGUIDDic.ContainsKey(tempRenderID))
            {
                renderIDAndGUIDDic.Add(tempRenderID, asr.gUID);
            }

            string json = JsonConvert.SerializeObject(asr);
            CUserInterface.userInterface.fnAddCloudRenderToPhotoList(json);

            starGetRenderingStatus(tempRenderID, 0);
        }
        else
        {
            PCController.pcController.showAlertMessage(data.ErrorMessage, 3f);
            PCExampleClass example = new PCExampleClass();
            example.UploadAppDiagnosisForError("RenderImagePanel - RenderCallBack ErrorMessage: " + data.ErrorMessage);
        }
    }

    /// <summary>
    /// 开始定时获取渲染状态
    /// </summary>
    public void starGetRenderingStatus(int renderID, int progress)
    {
        // Shows the task count badge and starts polling through RoomStyleAndType; registration is
        // skipped when its IsRender is true, the same flag CloseRender checks before
        // unregistering.
        openRenderRedShow();
        if (!RoomStyleAndType.Instance.IsRender)
        {
            RoomStyleAndType.Instance.AddOnUpdate(OnUpdate);
        }
    }

    private void OnUpdate(float timer)
    {
        // Called with a time step; once more than 5 seconds have built up it asks for the status
        // of every task in renderTaskIDs and starts counting again.
        _elpise += timer;
        if (_elpise > 5)
        {
            PCController.pcController.personRenderStatus(ZFTools.GetCustomerID(), renderTaskIDs, StatusCallBack);
            _elpise = 0;
        }
    }

    private void StatusCallBack(bool state, GetRenderProejctStatusReponseResultData data)
    {
        // Handles one status poll and ignores it once scene 0 is loaded or the panel is gone.
        // Status 4 is handled as failure and 3 as completion; every non-failure item first has its
        // progress forwarded. Finished or failed IDs leave renderTaskIDs and ClickPhotoPanel,
        // their screenshot GUID is restored into tempGUID, and renderAlert reports them.
        if (ZFTools.IsCurrentScene(0) || this == null || this.gameObject == null)
        {
            return;
        }
        if (data != null && data.IsOperationSuccess)
        {
            for (int i = 0; i < data.Result.Count; i++)
            {
                var item = data.Result[i];
                if (item != null)
                {
                    if (item.Status == 4)
                    {
                        renderTaskIDs.Remove(item.ID);

                        // 失败情况下的图片删除
                        if (renderIDAndGUIDDic != null && renderIDAndGUIDDic.ContainsKey(item.ID))
                        {
                            tempGUID = renderIDAndGUIDDic[item.ID];
                            renderIDAndGUIDDic.Remove(item.ID);
                        }
                        // renderAlert runs after the ID is removed, so its empty-list check stops
                        // polling after the last task.
                        renderAlert("渲染失败,请重新尝试.", false);
                        // Badge animations only run while the panel is visible; the next Open
                        // refreshes them otherwise.
                        if (this.gameObject != null && this.gameObject.activeSelf)
                        {
                            RenderSuccess = false;
                            RenderCompeleteAnimi();
                        }

                        if (ClickPhotoPanel.Instance != null && ClickPhotoPanel.Instance.renderTaskIDs != null)
                        {
                            ClickPhotoPanel.Instance.renderTaskIDs.Remove(item.ID);
                        }
                    }
                    else
                    {
                        ReturnProgressData(item);
                        if (item.Status == 3)
                        {
                            renderTaskIDs.Remove(item.ID);
                            // 完成
                            if (renderIDAndGUIDDic != null && renderIDAndGUIDDic.ContainsKey(item.ID))
                            {
                                tempGUID = renderIDAndGUIDDic[item.ID];
                                renderIDAndGUIDDic.Remove(item.ID);
                            }
                            renderAlert("渲染完成", true);
                            if (this.gameObject != null && this.gameObject.activeSelf)
                            {
                                RenderSuccess = true;
                                RenderCompeleteAnimi();
                            }
                            if (ClickPhotoPanel.Instance != null && ClickPhotoPanel.Instance.renderTaskIDs != null)
                            {
                                ClickPhotoPanel.Instance.renderTaskIDs.Remove(item.ID);
                            }
                            // 渲染成功以后返回一个F渲的id，通过这个id删掉应用到方案截图的图片
                            if (item.UpdateResolutionRenderID != 0)
                            {
                                UnityToPC.unityToPC.UpdateResolutionRenderID = item.UpdateResolutionRenderID;
                                // JS方法
                                CUserInterface.userInterface.fnEffectPictureLibrary("PhotoList");
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // A failed or empty reply is logged with the server message when there is one.
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("获取渲染状态错误 : " + (data != null ? data.ErrorMessage : ""), false);
        }
    }

    public void DeleteUpPhoto(string json, int UpdateResolutionRenderID)
    {
        // Finds the first library image whose CloudRenderID equals the given ID, deletes it by
        // imageID and stops; a null result, an empty list or no match deletes nothing.
        RoomImageLibrary tempImage = JsonConvert.DeserializeObject<RoomImageLibrary>(json);
        if (tempImage != null && tempImage.RoomImages.Count > 0)
        {
            foreach (var item in tempImage.RoomImages)
            {
                if (item.CloudRenderID == UpdateResolutionRenderID)
                {
                    CUserInterface.userInterface.fnDeleteSolutionTexture(item.imageID);
                    return;
                }
            }
        }
    }

    private void renderAlert(string alertMessage, bool succeeded)
    {
        // On failure the screenshot created for that task is deleted through tempGUID, removed
        // from an open picture library, and tempGUID is cleared. The alert is shown in every case,
        // and polling stops once no tasks remain.
        if (!succeeded)
        {
            CUserInterface.userInterface.fnDeleteSolutionTexture(tempGUID);

            if (!string.IsNullOrEmpty(tempGUID))
            {
                List<string> tempImageIds = new List<string>();
                tempImageIds.Add(tempGUID);
                if (UIBaseManger.GetWindow<PictureLibraryPanel>().isActiveAndEnabled)
                {
                    UIBaseManger.GetWindow<PictureLibraryPanel>().DeleteCallBack(tempImageIds, 1);
                }
                tempGUID = string.Empty;
            }
        }

        PCController.pcController.showAlertMessage(alertMessage, 3f);


        if (renderTaskIDs.Count == 0)
        {
            RoomStyleAndType.Instance.RemoveUpdate(OnUpdate);
        }
    }

    /// <summary>
    /// 返回到前端需要的数据进度
    /// </summary>
    private void ReturnProgressData(GetRenderProejctStatusReponseData data)
    {
        setRenderData.RenderID = data.ID;
        // Status 3 forces 100 so a finished task never shows a lower server value.
        if (data.Status == 3)
        {
            setRenderData.RenderProgress = 100;
        }
        else
        {
            setRenderData.RenderProgress = data.Progress;
        }
        setRenderData.ImageURL = data.ExportImageUrl;
        setRenderData.SmallImageURL = data.ExportSmallImageUrl;

        // Sent to CUserInterface as JSON and, when the picture library is open, passed to it with
        // the loading image path and status.
        string json = JsonConvert.SerializeObject(setRenderData);
        CUserInterface.userInterface.fnChangeCloudRenderProgress(json);

        if (UIBaseManger.GetWindow<PictureLibraryPanel>() != null)
        {
            if (UIBaseManger.GetWindow<PictureLibraryPanel>().gameObject.activeSelf)
            {
                UIBaseManger.GetWindow<PictureLibraryPanel>().setCurRenderProgress(data.LoadingImageServerPath, data.Status, setRenderData);
            }
        }
    }

    public void CloseRender(int renderID = 0)
    {
        // A non-zero renderID drops that one task; 0 clears every task here and in ClickPhotoPanel
        // and stops polling, but only when IsRender is true.
        if (renderID != 0)
        {
            renderTaskIDs.Remove(renderID);
            ClickPhotoPanel.Instance.renderTaskIDs.Remove(renderID);
            if (renderTaskIDs.Count == 0)
            {
                RoomStyleAndType.Instance.RemoveUpdate(OnUpdate);
            }
        }
        else
        {
            if (RoomStyleAndType.Instance.IsRender)
            {
                renderTaskIDs.Clear();
                RoomStyleAndType.Instance.RemoveUpdate(OnUpdate);
                ClickPhotoPanel.Instance.renderTaskIDs.Clear();
            }
        }
    }

    private IEnumerator RenderImagePanelLoadTexture(string url, Image image)
    {
        // Downloads an image with WWW and assigns it as a sprite covering the whole texture with
        // its pivot at the lower-left corner; on an error or a null image nothing changes.
        if (this == null || this.gameObject == null || !this.enabled)
        {
            yield return null;
            yield break;
        }
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error) && www.isDone)
        {
            Texture2D tempTexture2d = www.texture;
            if (image != null)
            {
                image.sprite = Sprite.Create(tempTexture2d, new Rect(0, 0, tempTexture2d.width, tempTexture2d.height), Vector2.zero);
            }
        }
    }

    public void openRenderRedShow()
    {
        // Hides the completion dot and pops in the task-count badge from scale 0 to 1 over 0.5
        // seconds.
        if (RenderRedDot != null && RenderRedDot.gameObject != null)
        {
            RenderRedDot.gameObject.SetActive(false);
        }
        if (RenderRedShow != null && RenderRedShow.gameObject != null)
        {
            RenderRedShow.gameObject.SetActive(true);
            // 显示的是渲染任务的数量
            RenderRedShowText.text = renderTaskIDs.Count.ToString();
            RenderRedShow.localScale = Vector3.zero;
            RenderRedShow.DOScale(Vector3.one, 0.5f).SetEase(Ease.InExpo);
        }
    }

    // 渲染完成动画
    public void RenderCompeleteAnimi()
    {
        // With no tasks left, success swaps the badge for the completion dot and failure hides
        // both; with tasks pending the badge stays and shows the count.
        if (renderTaskIDs.Count <= 0)
        {
            if (RenderSuccess)
            {
                if (RenderRedShow != null && RenderRedShow.gameObject != null)
                {
                    RenderRedShow.gameObject.SetActive(false);
                }

                if (RenderRedDot != null)
                {
                    RenderRedDot.gameObject.SetActive(true);
                    RenderRedDot.localScale = Vector3.zero;
                    RenderRedDot.DOScale(Vector3.one, 0.5f).SetEase(Ease.InExpo);
                }
            }
            else
            {
                if (RenderRedShow != null && RenderRedShow.gameObject != null)
                {
                    RenderRedShow.gameObject.SetActive(false);
                }
                if (RenderRedDot != null)
                {
                    RenderRedDot.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            if (RenderRedShow != null && RenderRedShow.gameObject != null)
            {
                RenderRedShow.gameObject.SetActive(true);
            }
            if (RenderRedShowText != null)
            {
                RenderRedShowText.text = renderTaskIDs.Count.ToString();
            }
        }
    }

    public void BeginRender()
    {
        // The selected resolution's cost must not exceed the balance: cost 10 with 8 coins is
        // refused, and cost 0 passes with any non-negative balance.
        if (Coin <= Coincount)
        {
            // 获取渲染数据时做的截图
            PCController.pcController.IsRenderSave = true;
            // Marks the next capture as a render save and asks CUserInterface for the render JSON.
            CUserInterface.userInterface.fnGetCloudRenderJSON();
        }
        else
        {
            PCController.pcController.showAlertMessage("渲染币不足，请充值或重新选择渲染类型", 3f);
        }
    }

    public void CloseState()
    {
        // Leaves render mode and restores the normal view: the 3D camera renders to the screen
        // again, generated toggles are destroyed, tracked coroutines stop, the coin balance resets
        // and the main panel reopens. Running render tasks and their polling are left in place;
        // StatusCallBack only animates the badge while the panel is active.
        CUserInterface.userInterface.fnSetCloudRenderStatus("0");
        if (JsonValue == "Normal")
        {
            DrawRoomScript.drawRoomScript.SetRenderInSingleRoom(_room, true);
        }
        Camera3dTBorbit.isInRenderImage = false;
        SwitchCamera = false;
        DestroyPrefabs();
        BeginRenderBtn.interactable = true;
        foreach (var item in Coroutines)
        {
            StopCoroutine(item);
        }
        Coroutines.Clear();
        Close();
        Coincount = 0;
        Show2DCamera.gameObject.SetActive(false);
        UIBaseManger.GetWindow<RenderTipImagePanel>().Close();
        UIBaseManger.ClosePopPanel();
        UIBaseManger.Instance.Open();
    }

    /// <summary>
    /// 提交渲染请求
    /// </summary>
    /// <param name="RenderResultJson">悬空方法返回的渲染Json</param>
    public void CommitRender(string RenderResultJson)
    {
        // 打开加载面板
        ZFTools.OpenLoadingPanel("正在提交渲染任务,请稍候...", true);
        // The loading screenshot, if present, is uploaded before submission; the local file is
        // deleted whatever the upload result, and a failed upload submits with an empty image URL
        // rather than stopping.
        CloudRenderResult result = JsonConvert.DeserializeObject<CloudRenderResult>(RenderResultJson);
        // 检查是否有截图，若有就上传截图
        if (!string.IsNullOrEmpty(result.LoadingImagePath))
        {
            PCController.pcController.personUploadFiles(result.LoadingImagePath, result.GUID + ".png", delegate (bool uploaded, UploadFilesReponseData tempData)
            {
                // 上传结束以后删除本地文件
                ZFTools.DeleteAssetsFile(result.LoadingImagePath);

                string url_Zero = "";
                if (uploaded)
                {
                    if (tempData.IsOperationSuccess)
                    {
                        if (tempData.Result != null && tempData.Result.Count > 0)
                        {
                            // Only the first returned server path is used.
                            url_Zero = tempData.Result[0].ServerPathInfo;
                        }
                    }
                }

                SubmitRender(RenderResultJson, url_Zero);
            });
        }
        else
        {
            SubmitRender(RenderResultJson, "");
        }
    }

    private void SubmitRender(string RenderResultJson, string cutimageURL)
    {
        // Combines the render JSON with the current selection (image type, resolution ID) and the
        // current room and solution GUIDs; the reply arrives in RenderCallBack.
        SubmitRenderRequestData data = new SubmitRenderRequestData();
        data.CustomerID = ZFTools.GetCustomerID();
        data.ExportImageType = imageType;
        data.ExportImageResolutionID = imageResolutionID;
        data.InputJson = RenderResultJson;
        data.RoomGUID = ShareMethods.currentClickRoomGUID;
        data.SolutionGUID = ShareMethods.currentProgramData.gUID;
        data.LoadingImagePath = cutimageURL;

        PCController.pcController.personSubmitRender(data, RenderCallBack);
    }

    public void BeginRenderAnmi()
    {
        // A copy of the safe frame, sized from CutBG's localScale, flies to the picture library
        // button while shrinking to nothing over 0.3 seconds, then the task badge is shown.
        BeginRenderAnimiImage.localPosition = Vector3.zero;
        BeginRenderAnimiImage.localScale = Vector3.one;
        BeginRenderAnimiImage.gameObject.GetComponent<RectTransform>().sizeDelta = center3Dpanel.transform.Find("CutBG").GetComponent<RectTransform>().localScale;
        BeginRenderAnimiImage.DOMove(PotographBtn.transform.position, 0.3f).SetEase(Ease.InOutSine);
        BeginRenderAnimiImage.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InOutSine);
        openRenderRedShow();
    }

    public void DestroyPrefabs()
    {
        // Destroy is deferred to the end of the frame, so childCount still counts these nodes
        // until then. Automatic light nodes in LightTrans are kept and reused by name.
        ResolutionPrefabNodeList.Clear();

        for (int i = ResolutionTrans.childCount - 1; i >= 0; i--)
        {
            Destroy(ResolutionTrans.GetChild(i).gameObject);
        }

        for (int i = ProportionTrans.childCount - 1; i >= 0; i--)
        {
            Destroy(ProportionTrans.GetChild(i).gameObject);
        }

        for (int i = OutsideImageTrans.childCount - 1; i >= 0; i--)
        {
            Destroy(OutsideImageTrans.GetChild(i).gameObject);
        }

        for (int i = CusLightTrans.childCount - 1; i >= 0; i--)
        {
            Destroy(CusLightTrans.GetChild(i).gameObject);
        }
    }

    public void CreateLighPackage_old(bool IsCustomer)
    {
        // Builds the light list from the standard config only, falling back to the office packages
        // for any other company range, and builds custom templates inline instead of through the
        // two builder methods.
        if (IsCustomer == false)
        {
            LightTrans.gameObject.SetActive(true);

            for (int i = 0; i < LightTrans.childCount; i++)
            {
                if (LightTrans.GetChild(i) != null)
                {
                    LightTrans.GetChild(i).gameObject.SetActive(false);
                }
            }
            CusLightTrans.gameObject.SetActive(false);
            CreatCusLightTrans.gameObject.SetActive(false);

            string LightPackage_config = Resources.Load<TextAsset>("Share/LightPackageJson_V2").text;
            LightPackageData LightPackage = JsonConvert.DeserializeObject<LightPackageData>(LightPackage_config);

            List<lightpackage> lightPackages = new List<lightpackage>();
            if (string.IsNullOrEmpty(LightPackage_config) || LightPackage == null)
            {
                return;
            }
            if (DrawRoomScript.drawRoomScript.UserCompanyRange == "办公")
            {
                lightPackages = LightPackage.OfficeLightPackage;
            }
            else if (DrawRoomScript.drawRoomScript.UserCompanyRange == "民用")
            {
                lightPackages = LightPackage.HomeLightPackage;
            }
            else
            {
                lightPackages = LightPackage.OfficeLightPackage;
            }
            foreach (var item in lightPackages)
            {
                if (item.Display != 0)
                {
                    if (LightTrans.Find(item.Name) == null)
                    {
                        GameObject Obj = Instantiate(ImageSelectPrefab, LightTrans);
                        RenderImageItemNode light_Node = Obj.GetComponent<RenderImageItemNode>();
                        Obj.name = item.Name;
                        light_Node.Text.text = item.Name;
                        string MainImageName = item.MainImageName;
                        if (!string.IsNullOrEmpty(MainImageName))
                        {
                            // Drops the last four characters of the file name, such as ".png",
                            // before loading the sprite, so names must be at least four characters
                            // long.
                            MainImageName = MainImageName.Remove(MainImageName.Length - 4, 4);
                            light_Node.Image.sprite = ZFTools.LoadSprite(MainImageName, "3D/灯光套餐主图");
                        }
                        light_Node.Toggle.group = LightTrans.GetComponent<ToggleGroup>();
                        light_Node.renderlighType = item.RenderlighType;
                        light_Node.Toggle.onValueChanged.AddListener(delegate (bool a)
                        {
                            if (light_Node.Toggle.isOn)
                            {
                                CUserInterface.userInterface.fnSelectAutoLightPackage(Convert.ToInt32(light_Node.renderlighType).ToString());
                            }
                        });
                    }
                    else
                    {
                        LightTrans.Find(item.Name).gameObject.SetActive(true);
                    }
                }
            }
            if (LightTrans.childCount > 0)
            {
                bool toggleIsOnFlag = false;
                RenderImageItemNode[] arr = LightTrans.GetComponentsInChildren<RenderImageItemNode>();
                foreach (var item in arr)
                {
                    if (item.Toggle.isOn)
                    {
                        CUserInterface.userInterface.fnSelectAutoLightPackage(Convert.ToInt32(item.renderlighType).ToString());
                        toggleIsOnFlag = true;
                        break;
                    }
                }
                if (!toggleIsOnFlag)
                {
                    LightTrans.GetChild(0).GetComponent<RenderImageItemNode>().Toggle.isOn = true;
                }
            }
        }
        else
        {
            CusLightTrans.gameObject.SetActive(true);
            CreatCusLightTrans.gameObject.SetActive(true);
            LightTrans.gameObject.SetActive(false);
            bool toggleIsOnFlag = false;
            // siblingIndex puts each template's node at its list position, whether it was reused
            // or newly created.
            int siblingIndex = 0;
            if (JsonValue == "BirdView")
            {
                foreach (var dto in ShareMethods.currentProgramData.homeModeCustomerLightModeList)
                {
                    GameObject CusRenderLightObj;
                    if (CusLightTrans.Find(dto.GUID) != null)
                    {
                        CusRenderLightObj = CusLightTrans.Find(dto.GUID).gameObject;
                    }
                    else
                    {
                        CusRenderLightObj = Instantiate(CusRenderLightPrefab, CusLightTrans);
                    }
                    CusRenderLightObj.transform.SetSiblingIndex(siblingIndex);
                    siblingIndex++;
                    CusRenderlightNode CusRenderLightNode = CusRenderLightObj.GetComponent<CusRenderlightNode>();

                    CusRenderLightObj.name = dto.GUID;
                    CusRenderLightNode.Text.text = dto.name;
                    CusRenderLightNode.renderlighType = dto.renderLightPackage;
                    CusRenderLightNode.Toggle.group = CusLightTrans.GetComponent<ToggleGroup>();
                    CusRenderLightNode.Toggle.onValueChanged.RemoveAllListeners();
                    CusRenderLightNode.Toggle.onValueChanged.AddListener(delegate (bool a)
                    {
                        if (CusRenderLightNode.Toggle.isOn)
                        {
                            CUserInterface.userInterface.fnSelectCustomLightPackage(dto.GUID);
                        }
                        else
                        {
                            CusRenderLightNode.SelectIcon.SetActive(false);
                        }
                    });

                    CusRenderLightNode.EditBtn.onClick.RemoveAllListeners();
                    CusRenderLightNode.EditBtn.onClick.AddListener(delegate ()
                    {
                        if (!string.IsNullOrEmpty(dto.GUID))
                        {
                            CUserInterface.userInterface.fnEditCustomLightPackage(dto.GUID);
                            UIBaseManger.GetWindow<RenderImageLightSettingPanel>().Open("");
                            UIBaseManger.GetWindow<RenderCreateLightPanel>().RenderImagePanelObj.SetActive(false);
                        }
                    });

                    CusRenderLightNode.CopyBtn.onClick.RemoveAllListeners();
                    CusRenderLightNode.CopyBtn.onClick.AddListener(delegate ()
                    {
                        if (!string.IsNullOrEmpty(dto.GUID))
                        {
                            CUserInterface.userInterface.fnCopyCustomLightPackage(dto.GUID);
                            CreateLighPackage(true);
                        }
                    });

                    CusRenderLightNode.DeleteBtn.onClick.RemoveAllListeners();
                    CusRenderLightNode.DeleteBtn.onClick.AddListener(delegate ()
                    {
                        GlobalAlterPanel.Instance.Open(string.Format("确认删除\"{0}\"？", dto.name), "取消", "确定", "", delegate (bool n)
                        {
                            if (n)
                            {
                                if (!string.IsNullOrEmpty(dto.GUID))
                                {
                                    CUserInterface.userInterface.fnDeleteCustomLightPackage(dto.GUID);
                                    DestroyImmediate(CusRenderLightObj);
                                    LayoutRebuilder.ForceRebuildLayoutImmediate(CusLightTrans.GetComponent<RectTransform>());
                                    LayoutRebuilder.ForceRebuildLayoutImmediate(LeftContTran.GetComponent<RectTransform>());
                                    CreateLighPackage(true);
                                }
                            }
                        });
                    });

                    if (CusRenderLightObj.name == ShareMethods.currentProgramData.curSelectCustomerLightModeGUID)
                    {
                        CusRenderLightNode.Toggle.isOn = true;
                        CUserInterface.userInterface.fnSelectCustomLightPackage(dto.GUID);
                        CusRenderLightNode.SelectIcon.SetActive(true);
                        toggleIsOnFlag = true;
                    }
                }
            }
            else
            {
                foreach (var dto in _room.customerLightModeList)
                {
                    GameObject CusRenderLightObj;
                    if (CusLightTrans.Find(dto.GUID) != null)
                    {
                        CusRenderLightObj = CusLightTrans.Find(dto.GUID).gameObject;
                    }
                    else
                    {
                        CusRenderLightObj = Instantiate(CusRenderLightPrefab, CusLightTrans);
                    }
                    CusRenderLightObj.transform.SetSiblingIndex(siblingIndex);
                    siblingIndex++;
                    CusRenderlightNode CusRenderLightNode = CusRenderLightObj.GetComponent<CusRenderlightNode>();

                    CusRenderLightObj.name = dto.GUID;
                    CusRenderLightNode.Text.text = dto.name;
                    CusRenderLightNode.renderlighType = dto.renderLightPackage;
                    CusRenderLightNode.Toggle.group = CusLightTrans.GetComponent<ToggleGroup>();
                    CusRenderLightNode.Toggle.onValueChanged.RemoveAllListeners();
                    CusRenderLightNode.Toggle.onValueChanged.AddListener(delegate (bool a)
                    {
                        if (CusRenderLightNode.Toggle.isOn)
                        {
                            CUserInterface.userInterface.fnSelectCustomLightPackage(dto.GUID);
                        }
                        else
                        {
                            CusRenderLightNode.SelectIcon.SetActive(false);
                        }
                    });

                    CusRenderLightNode.EditBtn.onClick.RemoveAllListeners();
                    CusRenderLightNode.EditBtn.onClick.AddListener(delegate ()
                    {
                        if (CusRenderLightNode.Toggle.isOn)
                        {
                            CUserInterface.userInterface.fnEditCustomLightPackage(dto.GUID);
                        }
                        else
                        {
                            CusRenderLightNode.Toggle.isOn = true;
                        }
                        CusRenderLightNode.SelectIcon.SetActive(true);
                        CusRenderLightNode.BtnPar.SetActive(false);
                        _room.isOpenedSetLight = true;
                        UIBaseManger.GetWindow<RenderImageLightSettingPanel>().Open("");
                        UIBaseManger.GetWindow<RenderCreateLightPanel>().RenderImagePanelObj.SetActive(false);
                    });

                    CusRenderLightNode.CopyBtn.onClick.RemoveAllListeners();
                    CusRenderLightNode.CopyBtn.onClick.AddListener(delegate ()
                    {
                        _room.copyCustomerLightMode(dto.GUID);
                        CreateLighPackage(true);
                    });
                    CusRenderLightNode.DeleteBtn.onClick.RemoveAllListeners();
                    CusRenderLightNode.DeleteBtn.onClick.AddListener(delegate ()
                    {
                        GlobalAlterPanel.Instance.Open(string.Format("确认删除\"{0}\"？", dto.name), "取消", "确定", "", delegate (bool n)
                        {
                            if (n)
                            {
                                _room.deleteCustomerLightMode(dto.GUID);
                                DestroyImmediate(CusRenderLightObj);
                                LayoutRebuilder.ForceRebuildLayoutImmediate(CusLightTrans.GetComponent<RectTransform>());
                                LayoutRebuilder.ForceRebuildLayoutImmediate(LeftContTran.GetComponent<RectTransform>());
                                // After deleting the last custom template, the automatic packages'
                                // current selection is re-sent, or the first package is selected.
                                if (CusLightTrans.childCount == 0 && LightTrans.childCount > 0)
                                {
                                    bool toggleIsOnFlag_1 = false;
                                    RenderImageItemNode[] arr = LightTrans.GetComponentsInChildren<RenderImageItemNode>();
                                    foreach (var item in arr)
                                    {
                                        if (item.Toggle.isOn)
                                        {
                                            CUserInterface.userInterface.fnSelectAutoLightPackage(Convert.ToInt32(item.renderlighType).ToString());
                                            toggleIsOnFlag_1 = true;
                                            break;
                                        }
                                    }
                                    if (!toggleIsOnFlag_1)
                                    {
                                        LightTrans.GetChild(0).GetComponent<RenderImageItemNode>().Toggle.isOn = true;
                                    }
                                }
                            }
                        });
                    });

                    if (CusRenderLightObj.name == _room.curSelectCustomerLightModeGUID)
                    {
                        CusRenderLightNode.Toggle.isOn = true;
                        CUserInterface.userInterface.fnSelectCustomLightPackage(dto.GUID);
                        CusRenderLightNode.SelectIcon.SetActive(true);
                        toggleIsOnFlag = true;
                    }
                }
            }
            if (CusLightTrans.childCount > 0)
            {
                if (!toggleIsOnFlag)
                {
                    CusLightTrans.GetChild(0).GetComponent<CusRenderlightNode>().Toggle.isOn = true;
                    CusLightTrans.GetChild(0).GetComponent<CusRenderlightNode>().SelectIcon.SetActive(true);
                }
            }

            LayoutRebuilder.ForceRebuildLayoutImmediate(CusLightTrans.GetComponent<RectTransform>());
            LayoutRebuilder.ForceRebuildLayoutImmediate(LeftContTran.GetComponent<RectTransform>());
        }
    }

    public void CreateLighPackage(bool IsCustomer)
    {
        // false delegates to CreateLightPackage_Auto. true shows the custom list, builds it for
        // the mode and, if no node matched the saved selection, turns on the first active one and
        // shows its icon.
        if (IsCustomer == false)
        {
            CreateLightPackage_Auto();
        }
        else
        {
            CusLightTrans.gameObject.SetActive(true);
            CreatCusLightTrans.gameObject.SetActive(true);
            LightTrans.gameObject.SetActive(false);
            bool toggleIsOn = false;
            if (JsonValue == "BirdView")
            {
                toggleIsOn = CreateLightPackage_CustomerBirdView();
            }
            else
            {
                toggleIsOn = CreateLightPackage_CustomerNormal();
            }
            if (CusLightTrans.childCount > 0)
            {
                if (!toggleIsOn)
                {
                    for (int i = 0; i < CusLightTrans.childCount; i++)
                    {
                        if (CusLightTrans.GetChild(i).gameObject.activeSelf && CusLightTrans.GetChild(i).GetComponent<CusRenderlightNode>() != null)
                        {
                            CusLightTrans.GetChild(i).GetComponent<CusRenderlightNode>().Toggle.isOn = true;
                            CusLightTrans.GetChild(i).GetComponent<CusRenderlightNode>().SelectIcon.SetActive(true);
                            break;
                        }
                    }
                }
            }
            LayoutRebuilder.ForceRebuildLayoutImmediate(CusLightTrans.GetComponent<RectTransform>());
            LayoutRebuilder.ForceRebuildLayoutImmediate(LeftContTran.GetComponent<RectTransform>());
        }
    }

    public void CreateLightPackage_Auto()
    {
        // Hides every existing automatic node, then reactivates or creates the nodes whose config
        // entry has a non-zero Display. Bird view reads its own config file. Company range "办公"
        // uses the office list and "民用" the home list; any other value leaves the list empty, so
        // every node stays hidden.
        LightTrans.gameObject.SetActive(true);

        for (int i = 0; i < LightTrans.childCount; i++)
        {
            if (LightTrans.GetChild(i) != null)
            {
                LightTrans.GetChild(i).gameObject.SetActive(false);
            }
        }
        CusLightTrans.gameObject.SetActive(false);
        CreatCusLightTrans.gameObject.SetActive(false);
        string configName = "Share/LightPackageJson_V2";
        if (JsonValue == "BirdView")
        {
            configName = "Share/LightPackageJson_V2_BirdView";
        }

        string LightPackage_config = Resources.Load<TextAsset>(configName).text;
        LightPackageData LightPackage = JsonConvert.DeserializeObject<LightPackageData>(LightPackage_config);

        List<lightpackage> lightPackages = new List<lightpackage>();
        if (string.IsNullOrEmpty(LightPackage_config) || LightPackage == null)
        {
            return;
        }
        if (DrawRoomScript.drawRoomScript.UserCompanyRange == "办公")
        {
            lightPackages = LightPackage.OfficeLightPackage;
        }
        else if (DrawRoomScript.drawRoomScript.UserCompanyRange == "民用")
        {
            lightPackages = LightPackage.HomeLightPackage;
        }
        foreach (var item in lightPackages)
        {
            if (item.Display != 0)
            {
                // Nodes are named after the package so later calls find and reuse them instead of
                // duplicating.
                if (LightTrans.Find(item.Name) == null)
                {
                    GameObject Obj = Instantiate(ImageSelectPrefab, LightTrans);
                    RenderImageItemNode light_Node = Obj.GetComponent<RenderImageItemNode>();
                    Obj.name = item.Name;
                    light_Node.Text.text = item.Name;
                    string MainImageName = item.MainImageName;
                    if (!string.IsNullOrEmpty(MainImageName))
                    {
                        MainImageName = MainImageName.Remove(MainImageName.Length - 4, 4);
                        light_Node.Image.sprite = ZFTools.LoadSprite(MainImageName, "3D/灯光套餐主图");
                    }
                    light_Node.Toggle.group = LightTrans.GetComponent<ToggleGroup>();
                    light_Node.renderlighType = item.RenderlighType;

                    // The two normal-only package types get the suggestion tip;
                    // SwitchPanoAndNormal hides them in panoramic mode.
                    if (light_Node.renderlighType == RenderLightPackage.CVRenderNormal || light_Node.renderlighType == RenderLightPackage.CVRenderNormalGamma22)
                    {
                        light_Node.SuggestTip.SetActive(true);
                    }
                    light_Node.Toggle.onValueChanged.AddListener(delegate (bool a)
                    {
                        if (light_Node.Toggle.isOn)
                        {
                            CUserInterface.userInterface.fnSelectAutoLightPackage(Convert.ToInt32(light_Node.renderlighType).ToString());
                        }
                    });
                }
                else
                {
                    LightTrans.Find(item.Name).gameObject.SetActive(true);
                }
            }
        }

        if (LightTrans.childCount > 0)
        {
            bool toggleIsOnFlag = false;
            // In panoramic mode the normal-only packages are hidden and any selected package among
            // the rest is re-sent; in normal mode the first selected one is re-sent.
            if (!SwitchPanoAndNormal)
            {
                RenderImageItemNode[] arr = LightTrans.GetComponentsInChildren<RenderImageItemNode>();
                foreach (var item in arr)
                {
                    if (item.renderlighType == RenderLightPackage.CVRenderNormal || item.renderlighType == RenderLightPackage.CVRenderNormalGamma22)
                    {
                        item.gameObject.SetActive(false);
                    }
                    else
                    {
                        if (item.Toggle.isOn)
                        {
                            CUserInterface.userInterface.fnSelectAutoLightPackage(Convert.ToInt32(item.renderlighType).ToString());
                            toggleIsOnFlag = true;
                        }
                    }
                }
            }
            else
            {
                RenderImageItemNode[] arr = LightTrans.GetComponentsInChildren<RenderImageItemNode>();
                foreach (var item in arr)
                {
                    if (item.Toggle.isOn)
                    {
                        CUserInterface.userInterface.fnSelectAutoLightPackage(Convert.ToInt32(item.renderlighType).ToString());
                        toggleIsOnFlag = true;
                        break;
                    }
                }
            }


            // When no visible package is selected, the first active node is turned on, which fires
            // its listener and sends that package.
            if (!toggleIsOnFlag)
            {
                for (int i = 0; i < LightTrans.childCount; i++)
                {
                    if (LightTrans.GetChild(i).gameObject.activeSelf && LightTrans.GetChild(i).GetComponent<RenderImageItemNode>() != null)
                    {
                        LightTrans.GetChild(i).GetComponent<RenderImageItemNode>().Toggle.isOn = true;
                        break;
                    }
                }
            }
        }
    }

    public bool CreateLightPackage_CustomerBirdView()
    {
        // Builds or updates a node for each home-mode custom template and returns whether one
        // matched the saved selection. Nodes are found by GUID and moved to the template's list
        // position; listeners are cleared first because reused nodes would otherwise stack
        // handlers. Nodes whose GUID is no longer listed are neither removed nor hidden here.
        int siblingIndex = 0;
        bool toggleIsOnFlag = false;
        foreach (var dto in ShareMethods.currentProgramData.homeModeCustomerLightModeList)
        {
            GameObject CusRenderLightObj;
            if (CusLightTrans.Find(dto.GUID) != null)
            {
                CusRenderLightObj = CusLightTrans.Find(dto.GUID).gameObject;
            }
            else
            {
                CusRenderLightObj = Instantiate(CusRenderLightPrefab, CusLightTrans);
            }
            CusRenderLightObj.transform.SetSiblingIndex(siblingIndex);
            siblingIndex++;
            CusRenderlightNode CusRenderLightNode = CusRenderLightObj.GetComponent<CusRenderlightNode>();

            CusRenderLightObj.name = dto.GUID;
            CusRenderLightNode.Text.text = dto.name;
            CusRenderLightNode.renderlighType = dto.renderLightPackage;
            CusRenderLightNode.Toggle.group = CusLightTrans.GetComponent<ToggleGroup>();
            CusRenderLightNode.Toggle.onValueChanged.RemoveAllListeners();
            CusRenderLightNode.Toggle.onValueChanged.AddListener(delegate (bool a)
            {
                if (CusRenderLightNode.Toggle.isOn)
                {
                    CUserInterface.userInterface.fnSelectCustomLightPackage(dto.GUID);
                }
                else
                {
                    CusRenderLightNode.SelectIcon.SetActive(false);
                }
            });

            CusRenderLightNode.EditBtn.onClick.RemoveAllListeners();
            CusRenderLightNode.EditBtn.onClick.AddListener(delegate ()
            {
                if (!string.IsNullOrEmpty(dto.GUID))
                {
                    CUserInterface.userInterface.fnEditCustomLightPackage(dto.GUID);
                    UIBaseManger.GetWindow<RenderImageLightSettingPanel>().Open("");
                    UIBaseManger.GetWindow<RenderCreateLightPanel>().RenderImagePanelObj.SetActive(false);
                }
            });

            CusRenderLightNode.CopyBtn.onClick.RemoveAllListeners();
            CusRenderLightNode.CopyBtn.onClick.AddListener(delegate ()
            {
                if (!string.IsNullOrEmpty(dto.GUID))
                {
                    CUserInterface.userInterface.fnCopyCustomLightPackage(dto.GUID);
                    CreateLighPackage(true);
                }
            });

            CusRenderLightNode.DeleteBtn.onClick.RemoveAllListeners();
            CusRenderLightNode.DeleteBtn.onClick.AddListener(delegate ()
            {
                GlobalAlterPanel.Instance.Open(string.Format("确认删除\"{0}\"？", dto.name), "取消", "确定", "", delegate (bool n)
                {
                    if (n)
                    {
                        if (!string.IsNullOrEmpty(dto.GUID))
                        {
                            CUserInterface.userInterface.fnDeleteCustomLightPackage(dto.GUID);
                            // DestroyImmediate lets the layout rebuild and the following
                            // CreateLighPackage see the list without this node.
                            DestroyImmediate(CusRenderLightObj);
                            LayoutRebuilder.ForceRebuildLayoutImmediate(CusLightTrans.GetComponent<RectTransform>());
                            LayoutRebuilder.ForceRebuildLayoutImmediate(LeftContTran.GetComponent<RectTransform>());
                            CreateLighPackage(true);
                        }
                    }
                });
            });

            // The saved selection is turned on and announced directly, and its SelectIcon is shown
            // here because the toggle listener only hides it.
            if (CusRenderLightObj.name == ShareMethods.currentProgramData.curSelectCustomerLightModeGUID)
            {
                CusRenderLightNode.Toggle.isOn = true;
                CUserInterface.userInterface.fnSelectCustomLightPackage(dto.GUID);
                CusRenderLightNode.SelectIcon.SetActive(true);
                toggleIsOnFlag = true;
            }
        }
        return toggleIsOnFlag;
    }

    public bool CreateLightPackage_CustomerNormal()
    {
        // Works like the bird-view builder but over the current room's templates; copy and delete
        // go through the room object, and a null room or an empty list returns false without
        // touching any node.
        bool toggleIsOnFlag = false;
        int siblingIndex = 0;
        if (_room != null)
        {
            if (_room.customerLightModeList != null)
            {
                if (_room.customerLightModeList.Count > 0)
                {
                    foreach (var dto in _room.customerLightModeList)
                    {
                        GameObject CusRenderLightObj;
                        if (CusLightTrans.Find(dto.GUID) != null)
                        {
                            CusRenderLightObj = CusLightTrans.Find(dto.GUID).gameObject;
                        }
                        else
                        {
                            CusRenderLightObj = Instantiate(CusRenderLightPrefab, CusLightTrans);
                        }
                        CusRenderLightObj.transform.SetSiblingIndex(siblingIndex);
                        siblingIndex++;
                        CusRenderlightNode CusRenderLightNode = CusRenderLightObj.GetComponent<CusRenderlightNode>();

                        CusRenderLightObj.name = dto.GUID;
                        CusRenderLightNode.Text.text = dto.name;
                        CusRenderLightNode.renderlighType = dto.renderLightPackage;
                        CusRenderLightNode.Toggle.group = CusLightTrans.GetComponent<ToggleGroup>();
                        CusRenderLightNode.Toggle.onValueChanged.RemoveAllListeners();
                        CusRenderLightNode.Toggle.onValueChanged.AddListener(delegate (bool a)
                        {
                            if (CusRenderLightNode.Toggle.isOn)
                            {
                                CUserInterface.userInterface.fnSelectCustomLightPackage(dto.GUID);
                            }
                            else
                            {
                                CusRenderLightNode.SelectIcon.SetActive(false);
                            }
                        });

                        CusRenderLightNode.EditBtn.onClick.RemoveAllListeners();
                        CusRenderLightNode.EditBtn.onClick.AddListener(delegate ()
                        {
                            // Editing a template first selects it, then opens the light settings,
                            // marks the room as having opened them, and hides the create-light
                            // panel's render panel object.
                            if (!CusRenderLightNode.Toggle.isOn)
                            {
                                CusRenderLightNode.Toggle.isOn = true;
                            }
                            CUserInterface.userInterface.fnEditCustomLightPackage(dto.GUID);
                            CusRenderLightNode.SelectIcon.SetActive(true);
                            CusRenderLightNode.BtnPar.SetActive(false);
                            _room.isOpenedSetLight = true;
                            UIBaseManger.GetWindow<RenderImageLightSettingPanel>().Open("");
                            UIBaseManger.GetWindow<RenderCreateLightPanel>().RenderImagePanelObj.SetActive(false);
                        });

                        CusRenderLightNode.CopyBtn.onClick.RemoveAllListeners();
                        CusRenderLightNode.CopyBtn.onClick.AddListener(delegate ()
                        {
                            // After copying, the list is rebuilt so the copy appears.
                            _room.copyCustomerLightMode(dto.GUID, false);
                            CreateLighPackage(true);
                        });

                        CusRenderLightNode.DeleteBtn.onClick.RemoveAllListeners();
                        CusRenderLightNode.DeleteBtn.onClick.AddListener(delegate ()
                        {
                            GlobalAlterPanel.Instance.Open(string.Format("确认删除\"{0}\"？", dto.name), "取消", "确定", "", delegate (bool n)
                            {
                                if (n)
                                {
                                    _room.deleteCustomerLightMode(dto.GUID);
                                    DestroyImmediate(CusRenderLightObj);
                                    LayoutRebuilder.ForceRebuildLayoutImmediate(CusLightTrans.GetComponent<RectTransform>());
                                    LayoutRebuilder.ForceRebuildLayoutImmediate(LeftContTran.GetComponent<RectTransform>());
                                    CreateLighPackage(true);
                                }
                            });
                        });

                        if (CusRenderLightObj.name == _room.curSelectCustomerLightModeGUID)
                        {
                            CusRenderLightNode.Toggle.isOn = true;
                            CUserInterface.userInterface.fnSelectCustomLightPackage(dto.GUID);
                            CusRenderLightNode.SelectIcon.SetActive(true);
                            toggleIsOnFlag = true;
                        }
                    }
                }
            }
        }
        return toggleIsOnFlag;
    }
}
