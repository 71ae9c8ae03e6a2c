/*
 * Exposes scene objects, cameras, materials, textures and UI widgets to the rest of the program
 * through static fields. Each one is set in the Inspector on an instance field and copied in Start
 * into a static field of the same name without the leading underscore. Until that Start has run,
 * every static is null, so code reading them earlier sees nothing. After copying, Start configures
 * anti-aliasing from the hardware: temporal anti-aliasing on both cameras on capable machines, and
 * removal of the post-processing components with multisampling off on all others.
 */
using UnityEngine;

public class GlobalObject : MonoBehaviour {

    /// <summary>
    /// Each underscore field is read only once, in Start. Adding a reference means adding both
    /// fields and one assignment there.
    /// </summary>
    public GameObject _weiTiao3DLine;
    public GameObject _weiTiao2DLine;
    public GameObject _threeDJianTou;
    public GameObject _quanJingXiangJi;
    public GameObject _lightRange;
    public GameObject _sheDeng1;
    public GameObject _sheDeng2;
    public GameObject _sheDeng3;
    public GameObject _sheDeng4;
    public GameObject _sheDeng5;
    public GameObject _sheDeng6;
    public GameObject _sheDeng7;
    public GameObject _mianGuang;
    public GameObject _qiuGuang;
    public GameObject _taiYang;
    /// <summary>
    /// These stay null until Start runs, so Awake or OnEnable in other scripts sees null. Another
    /// script's Start may also run first unless the script execution order is set.
    /// </summary>
    public static GameObject weiTiao3DLine;
    public static GameObject weiTiao2DLine;
    public static GameObject threeDJianTou;
    public static GameObject quanJingXiangJi;
    public static GameObject lightRange;
    public static GameObject sheDeng1;
    public static GameObject sheDeng2;
    public static GameObject sheDeng3;
    public static GameObject sheDeng4;
    public static GameObject sheDeng5;
    public static GameObject sheDeng6;
    public static GameObject sheDeng7;
    public static GameObject mianGuang;
    public static GameObject qiuGuang;
    public static GameObject taiYang;

    /// <summary>
    /// Copied the same way as the fields above.
    /// </summary>
    public GameObject _lightsParent;
    public static GameObject lightsParent;

    /// <summary>
    /// Typed as UISprite rather than GameObject, so callers use the static copies as sprites
    /// directly.
    /// </summary>
    public UISprite _cloudRenderStatusLabel;
    public static UISprite cloudRenderStatusLabel;
    public UISprite _cloudRenderStatus;
    public static UISprite cloudRenderStatus;


    /// <summary>
    /// camera3D and camera2D must be set before SetAntiAliasing runs, because it reads both through
    /// the static fields.
    /// </summary>
    public Camera _camera3D;
    public static Camera camera3D;
    public Camera _camera2D;
    public static Camera camera2D;
    public GameObject _camera3DTarget;
    public static GameObject camera3DTarget;
    public GameObject _cameraRoam;
    public static GameObject cameraRoam;
    public GameObject _roamObj;
    public static GameObject roamObj;
    public GameObject _furniturePanel;
    public static GameObject furniturePanel;
    public GameObject _lines;
    public static GameObject lines;
    public GameObject _points;
    public static GameObject points;
    public GameObject _flools;
    public static GameObject flools;

    public GameObject _lineTarget;
    public static GameObject lineTarget;
    public GameObject _facsimileTexture;// 图样赋予
    public static GameObject facsimileTexture;
    public GameObject _facsimileTextureMask;// 图样赋予-遮罩
    public static GameObject facsimileTextureMask;

    public GameObject _houseAnchor;
    public static GameObject houseAnchor;
    public GameObject _playerPanel;
    public static GameObject playerPanel;
    public GameObject _playerController;//行走面板
    public static GameObject playerController;
    public GameObject _screenshotPanel;
    public static GameObject screenshotPanel;


    public GameObject _leftjoy;
    public static GameObject leftjoy;
    public GameObject _rightjoy;
    public static GameObject rightjoy;

    /// <summary>
    /// wall_choosestate and point_choosestate are separate from wallChooseState and
    /// pointChooseState further down. They have their own Inspector slots, and each static receives
    /// only its own underscore field.
    /// </summary>
    public GameObject _wall_choosestate;
    public static GameObject wall_choosestate;
    public GameObject _point_choosestate;
    public static GameObject point_choosestate;

    public GameObject _bilichiBar;
    public static GameObject bilichiBar;
    public GameObject _customImageItem;
    public static GameObject customImageItem;
    public GameObject _effectImageItem;
    public static GameObject effectImageItem;

    

    public RenderTexture _newRenderTexture2D;
    public static RenderTexture newRenderTexture2D;

    public GameObject _mapPanelObj2D;
    public static GameObject mapPanelObj2D;


    //材质
    public Material _defWallMat;
    public static Material defWallMat;
    public Material _defWallColorMat;
    public static Material defWallColorMat;
    public Material _defFloorColorMat;
    public static Material defFloorColorMat;

    /// <summary>
    /// Start assigns these in a different order than they are declared, but each static still
    /// receives the field with the same number.
    /// </summary>
    public Material _floor52856;
    public static Material floor52856;
    public Material _floor124396;
    public static Material floor124396;
  
    public Material _floor52838;
    public static Material floor52838;
    public Material _floor127113;
    public static Material floor127113;
    public Material _floor68455;
    public static Material floor68455;

    public GameObject _shadowsclieItem;
    public static GameObject shadowsclieItem;
    
    public GameObject _tijiaoxian;
    public static GameObject tijiaoxian;
    public GameObject _dingxian;
    public static GameObject dingxian;
    /// <summary>
    /// Here the static is declared before its underscore field; Start pairs them by name, not by
    /// position.
    /// </summary>
    public static GameObject boDaXianZhuanJiao;
    public GameObject _boDaXianZhuanJiao;
    public GameObject _tijiaoxianParent;
    public static GameObject tijiaoxianParent;
    public GameObject _dingxianParent;
    public static GameObject dingxianParent;
    public GameObject _faceMeshParentObj;
    public static GameObject faceMeshParentObj;
    public GameObject _faceMeshItemObj;
    public static GameObject faceMeshItemObj;
    public GameObject _leftDragPointObj;
    public static GameObject leftDragPointObj;
    public GameObject _rightDragPointObj;
    public static GameObject rightDragPointObj;

    public GameObject _fasDragBG;
    public static GameObject fasDragBG;
    public GameObject _bilichiObj;
    public static GameObject bilichiObj;
    public Texture2D _bilichiTexture;
    public static Texture2D bilichiTexture;
    public GameObject _yaoXianParent;
    public static GameObject yaoXianParent;
    public GameObject _boDaXianParent;
    public static GameObject boDaXianParent;
    /// <summary>
    /// These underscore names start with a capital letter while the statics start lower case:
    /// _BoDaXianCornerTex goes to boDaXianCornerTex, and _GroupDeleteBtn to groupDeleteBtn.
    /// </summary>
    public Texture2D _BoDaXianCornerTex;
    public static Texture2D boDaXianCornerTex;
    public GameObject _GroupDeleteBtn;
    public static GameObject groupDeleteBtn;

    /// <summary>
    /// Six window and door objects, each copied to the static of the same name without the
    /// underscore.
    /// </summary>
    public GameObject _ChuangHuObj;
    public static GameObject ChuangHuObj;
    public GameObject _DanKaiMenObj;
    public static GameObject DanKaiMenObj;
    public GameObject _LuoDiChuangObj;
    public static GameObject LuoDiChuangObj;
    public GameObject _PiaoChuangObj;
    public static GameObject PiaoChuangObj;
    public GameObject _ShuangKaiMenObj;
    public static GameObject ShuangKaiMenObj;
    public GameObject _TuiLaMenObj;
    public static GameObject TuiLaMenObj;

    public GameObject _BoDaXianParent_2D;
    public static GameObject BoDaXianParent_2D;

    public GameObject _wallChooseState;
    public static GameObject wallChooseState;
    public GameObject _pointChooseState;
    public static GameObject pointChooseState;

    public GameObject _CeilingPartitionParent;
    public static GameObject CeilingPartitionParent;

    public GameObject _Linmo_ReferenceLineY;
    public static GameObject Linmo_ReferenceLineY;

    public GameObject _GuiZaoNiSuCai;
    public static GameObject GuiZaoNiSuCai;

    public GameObject _CameraSafe;
    public static GameObject CameraSafe;

    public GameObject _DebugCanvas;
    public static GameObject DebugCanvas;

    public Camera _CutImageCamera;
    public static Camera CutImageCamera;


    /// <summary>
    /// Runs after every Awake in the scene. A second GlobalObject would overwrite all statics with
    /// its own references in its own Start, and the last to run wins.
    /// </summary>
    void Start() {
        
        weiTiao3DLine = _weiTiao3DLine;
        weiTiao2DLine = _weiTiao2DLine;
        threeDJianTou = _threeDJianTou;
        quanJingXiangJi = _quanJingXiangJi;
        lightRange = _lightRange;
        sheDeng1 = _sheDeng1;
        sheDeng2 = _sheDeng2;
        sheDeng3 = _sheDeng3;
        sheDeng4 = _sheDeng4;
        sheDeng5 = _sheDeng5;
        sheDeng6 = _sheDeng6;
        sheDeng7 = _sheDeng7;
        mianGuang = _mianGuang;
        qiuGuang = _qiuGuang;
        taiYang = _taiYang;

        lightsParent = _lightsParent;

        cloudRenderStatus = _cloudRenderStatus;
        cloudRenderStatusLabel = _cloudRenderStatusLabel;

        camera3D = _camera3D;
        camera2D = _camera2D;
        camera3DTarget = _camera3DTarget;
        cameraRoam = _cameraRoam;

        lines = _lines;
        points = _points;

        lineTarget = _lineTarget;
        
        houseAnchor = _houseAnchor;
        flools = _flools;

        furniturePanel = _furniturePanel;
        playerPanel = _playerPanel;
        playerController = _playerController;

        leftjoy = _leftjoy;
        rightjoy = _rightjoy;

        screenshotPanel = _screenshotPanel;

        facsimileTexture = _facsimileTexture;
        facsimileTextureMask = _facsimileTextureMask;
       

        point_choosestate = _point_choosestate;
        wall_choosestate = _wall_choosestate;

        bilichiBar = _bilichiBar;
        customImageItem = _customImageItem;
        effectImageItem = _effectImageItem;

        newRenderTexture2D = _newRenderTexture2D;
        roamObj = _roamObj;
        mapPanelObj2D = _mapPanelObj2D;

        defWallMat = _defWallMat;
        defWallColorMat = _defWallColorMat;

        defFloorColorMat = _defFloorColorMat;

        shadowsclieItem = _shadowsclieItem;

        floor52856 = _floor52856;
        floor52838 = _floor52838;
        floor68455 = _floor68455;

        floor127113 = _floor127113;

        floor124396 = _floor124396;

        tijiaoxian = _tijiaoxian;
        dingxian = _dingxian;
        boDaXianZhuanJiao = _boDaXianZhuanJiao;
        tijiaoxianParent = _tijiaoxianParent;
        dingxianParent = _dingxianParent;
        faceMeshParentObj = _faceMeshParentObj;
        faceMeshItemObj = _faceMeshItemObj;
        leftDragPointObj = _leftDragPointObj;
        rightDragPointObj = _rightDragPointObj;
        fasDragBG = _fasDragBG;
        bilichiObj = _bilichiObj;
        bilichiTexture = _bilichiTexture;
        yaoXianParent = _yaoXianParent;
        boDaXianParent = _boDaXianParent;
        boDaXianCornerTex = _BoDaXianCornerTex;
        groupDeleteBtn = _GroupDeleteBtn;

        ChuangHuObj = _ChuangHuObj;
        DanKaiMenObj = _DanKaiMenObj;
        LuoDiChuangObj = _LuoDiChuangObj;
        PiaoChuangObj = _PiaoChuangObj;
        ShuangKaiMenObj = _ShuangKaiMenObj;
        TuiLaMenObj = _TuiLaMenObj;
        BoDaXianParent_2D = _BoDaXianParent_2D;

        wallChooseState = _wallChooseState;
        pointChooseState = _pointChooseState;

        CeilingPartitionParent = _CeilingPartitionParent;

        Linmo_ReferenceLineY = _Linmo_ReferenceLineY;

        GuiZaoNiSuCai = _GuiZaoNiSuCai;

        CameraSafe = _CameraSafe;

        DebugCanvas = _DebugCanvas;

        CutImageCamera = _CutImageCamera;

        // Called last because it reads camera3D and camera2D through the statics assigned above.
        SetAntiAliasing();
    }



    /// <summary>
    /// Chooses between two setups. Temporal anti-aliasing on both cameras' PostProcessLayer, plus
    /// enabling the PostProcessVolume under camera3D, when the hardware qualifies. Otherwise it
    /// removes those components and turns multisampling off.
    /// </summary>
    void SetAntiAliasing() {
        string device = SystemInfo.graphicsDeviceName;
        // The first test is a substring search for "64" in the OS description. systemMemorySize is
        // in megabytes, so 4096 requires more than 4 GB, and a machine with 8192 MB passes that
        // check. More than one render target and multithreaded rendering are also required.
        if (SystemInfo.operatingSystem.Contains("64") && SystemInfo.graphicsMultiThreaded 
            && SystemInfo.supportedRenderTargetCount > 1 && SystemInfo.systemMemorySize > 4096) {
            // the current system is 64-bit and multithreaded and AA is really needed
            // check the current video card / chipset
            if (device.StartsWith("NVIDIA") ||device.StartsWith("ATI ")) {
                // Only device names matching one of the two prefixes reach this branch; any other
                // device falls through to the removal below.
                camera3D.GetComponent<UnityEngine.Rendering.PostProcessing.PostProcessLayer>().antialiasingMode = UnityEngine.Rendering.PostProcessing.PostProcessLayer.Antialiasing.TemporalAntialiasing;
                // Only camera3D has a volume enabled; camera2D receives just the layer's
                // anti-aliasing mode.
                camera3D.GetComponentInChildren<UnityEngine.Rendering.PostProcessing.PostProcessVolume>().enabled = true;
                camera2D.GetComponent<UnityEngine.Rendering.PostProcessing.PostProcessLayer>().antialiasingMode = UnityEngine.Rendering.PostProcessing.PostProcessLayer.Antialiasing.TemporalAntialiasing;
                // Returning here skips the removal below, so the components stay in place.
                return;
            }
        }
        // DestroyImmediate removes the components in the same frame, before any later rendering.
        // The multisample count in QualitySettings is then set to zero.
        DestroyImmediate(camera3D.GetComponent<UnityEngine.Rendering.PostProcessing.PostProcessLayer>());
        DestroyImmediate(camera3D.GetComponentInChildren<UnityEngine.Rendering.PostProcessing.PostProcessVolume>());
        DestroyImmediate(camera2D.GetComponent<UnityEngine.Rendering.PostProcessing.PostProcessLayer>());
        // no AA
        QualitySettings.antiAliasing = 0;
    }

 

}
