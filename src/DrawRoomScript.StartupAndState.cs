using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Start-up, scene references and drawing state of the 2D controller on HouseAnchor, and its scan
/// and CAD imports.
/// </summary>
public partial class DrawRoomScript : MonoBehaviour
{
    /// <summary>
    /// Window kinds of AddMarkData.MarkType, numbered as the host sends them.
    /// </summary>
    public enum markType
    {
        win = 5,
        baywin = 7,
        Framewin = 8,
        lwin = 9,
    }

    // Scene references set in the inspector.
    public GameObject pointPrefab;
    public GameObject wallPrefab;
    public GameObject floorPrefab;
    public GameObject floors;
    public GameObject biaoChi;
    public GameObject biaoChiPrefab;
    public GameObject wallSelectAlertAnimationPrefab;
    public GameObject Arrow2D;
    public GameObject Arrow2D_Box;
    public GameObject Arrow2D_UpArrow;
    public GameObject Arrow2D_RightArrow;
    public GameObject DragHorLine;
    public GameObject DragVerLine;
    public GameObject magnifierObj;
    public Camera magnifyCamera;
    public GameObject MagnifyPoint1;
    public GameObject MagnifyPoint2;
    public Texture2D CursDragTex;
    public GameObject singleProductModelGObj;
    public GoView CADParentGObj;
    public CHouse3D_Set3DCameraTarget cHouse3D_Set3DCam;
    public TCPScriptV2 tcpScriptV2;
    // Scene setting of the TCP scanning service mode: the plan scene then listens for scan requests.
    public bool isTcpScanningService;

    // The plan's root: the HouseAnchor object this component sits on.
    [HideInInspector]
    public GameObject houseParent;
    [HideInInspector]
    public Transform houseAnParent;

    [HideInInspector]
    public AppMode AppCurrentMode = AppMode.NormalMode;
    [HideInInspector]
    public bool isUnityMobileUI = false;
    [HideInInspector]
    public string UserCompanyRange;
    [HideInInspector]
    public string HouseOwnerRequestID;
    [HideInInspector]
    public List<int> CustomerExtraCompanyIDs = new List<int>();
    [HideInInspector]
    public List<D3ProductScreenshotRelationshipDto> origenSenolutionTextures;
    [HideInInspector]
    public int isFirstPreservation = 0;
    [HideInInspector]
    public int recordProductNumber = 0;
    [HideInInspector]
    public int recordRoomNumber = 0;
    [HideInInspector]
    public int CurRoomhasDiTai = 0;
    [HideInInspector]
    public int currentRoomChooseNumber = 0;

    // Current selection in the plan.
    [HideInInspector]
    public GameObject ontapGObj;
    [HideInInspector]
    public GameObject currentChooseWall;
    [HideInInspector]
    public GameObject currentChooseRoom;
    [HideInInspector]
    public GameObject currentChooseFloor;
    [HideInInspector]
    public GameObject currentChooseProduct;
    [HideInInspector]
    public GameObject dragendChooseProduct;
    [HideInInspector]
    public GameObject gaOrigenPoint;
    [HideInInspector]
    public GameObject dragDotGObj;
    [HideInInspector]
    public GameObject drag2DArrowGObj;
    [HideInInspector]
    public Vector3 drag2DArrowOldV3;
    [HideInInspector]
    public RoomPointDto _lastPoint;
    [HideInInspector]
    public MobelSingleModelUI myMobelSingleModelUIScript;

    // Drawing and gesture state.
    [HideInInspector]
    public bool isDrawRectRoom;
    [HideInInspector]
    public bool isAccurateDrawRoom;
    [HideInInspector]
    public bool isAddClosePoints;
    [HideInInspector]
    public bool isBeginDrag;
    [HideInInspector]
    public bool isBeginDragBox;
    [HideInInspector]
    public bool isBeginFacsimileScanning;
    [HideInInspector]
    public bool isDrag2DArrow;
    [HideInInspector]
    public bool isDragCameraLocation;
    [HideInInspector]
    public bool isDragFurniture;
    [HideInInspector]
    public bool isDragWall;
    [HideInInspector]
    public bool IsDragDot;
    [HideInInspector]
    public bool dragDotInLine;
    [HideInInspector]
    public bool IsAreaShow = true;
    [HideInInspector]
    public bool isFineTuningWallAndPoint;
    [HideInInspector]
    public bool isLinmoDrag;
    [HideInInspector]
    public bool isLoadHouseFromData;
    [HideInInspector]
    public bool isMouseRightBtnClick;
    [HideInInspector]
    public bool isMovePointOrWall;
    [HideInInspector]
    public bool load2DOrGo3DScene;
    [HideInInspector]
    public bool lockWallAndPoint;
    [HideInInspector]
    public bool userFingerDownV2;
    [HideInInspector]
    public bool beginLoad;
    [HideInInspector]
    public bool beginReadScanning;

    [HideInInspector]
    public CHouse3D cHouse3D;
    private CHouse2D cHouse2D;
    private ChangeDoorWin cChangeDoorWin;
    private Coroutine go3DCoroutine;
    private Coroutine readJsonCoroutine;
    private RoomPointDto _curMoveWallLastBeginPoint;
    private RoomPointDto _curMoveWallLastEndPoint;
    private RoomPointDto overlapPoint;
    private bool isOverlapPoint;
    private Vector3 drawRoomBeginPoint;
    private Vector3 _velocity;
    private bool _underInertia;
    private int curDragType;
    private bool curIsLongPress;
    private bool isCreate;
    private bool isDoubleDrag;
    private bool isFingerDown;
    private bool isMouseLeftBtnClick;
    private bool isMouseScrollWhell;
    private bool isMoveCanvas;
    private bool isPinch;
    private bool isSetFirstPoint;
    private bool isWaitDragEnd;
    private float scaleChangeNum;
    private float lastTapTime;
    private float tapTime;
    private Vector2 LastTapgesture;
    private ExportUnityDataDto curExportUnityDataDto;
    // Set only for a local soak run of the scan import; the run then repeats lastScanInput.
    private bool isTestLocalHouseJson = false;
    private ExportUnityDataDto lastScanInput;

    private void Awake()
    {
        drawRoomScript = this;
        shareMathD = new DilitechUnityShare.MathD();
        shareMathD.startMathD();
        houseParent = gameObject;
        // The zoom and pinch pivot the plan is hung under while its scale changes.
        houseAnParent = new GameObject("houseAnParent").transform;
        Loom.Initialize();
    }

    private void Start()
    {
        cHouse3D = CHouse3D.cHouse3D;
        cHouse2D = CHouse2D.cHouse2D;
        cChangeDoorWin = ChangeDoorWin.changeDoorWin;
        if (isTcpScanningService)
        {
            tcpScriptV2.InitSocket();
        }
        StartCoroutine(OpenCurrentDesign());
    }

    // While a wall or a rectangle room is drawn, the drawing cursor follows the mouse over the 2D plan; taps and
    // drags then place and stretch at the cursor.
    private void Update()
    {
        if ((isDrawRoom || isDrawRectRoom) && !ShareMethods.is3D && !CSencesController.Instance.IsLock2Dand3D)
        {
            followMouseGObj.transform.position = ShareMethods.DiliScreenToWorldPoint(Input.mousePosition, GlobalObject.camera2D);
        }
    }

    /// <summary>
    /// Once every script of the design scene has started, opens the design the personal scene chose
    /// (PCController.curHouseLayoutJson): a new one (solution ID -1, no data) starts from the
    /// start-a-design dialog, an existing one is loaded.
    /// </summary>
    private IEnumerator OpenCurrentDesign()
    {
        yield return null;
        if (PCController.pcController == null || string.IsNullOrEmpty(PCController.pcController.curHouseLayoutJson))
        {
            yield break;
        }
        PlayU3DData design = JsonConvert.DeserializeObject<PlayU3DData>(PCController.pcController.curHouseLayoutJson);
        if (design.houseLayoutSolutionID == -1 && design.houseLayoutSolutionData == null)
        {
            CUserInterface.userInterface.BeginDesign(JsonConvert.SerializeObject(new DesingInfoData
            {
                CustomerID = ZFTools.GetCustomerID(),
                IsCallApiUploadLog = UnityToService.callAPISendLog,
                CompanyRangeType = PCController.CurrentRangeType
            }));
        }
        else
        {
            CUserInterface.userInterface.fnLoadProgectList(PCController.pcController.curHouseLayoutJson);
        }
    }

    /// <summary>
    /// Freehand, rectangle and traced drawing build version 1 plans.
    /// </summary>
    public void changeVersionTo1()
    {
        ShareMethods.currentProgramData.ProviderVersion = 1;
    }

    /// <summary>
    /// Arrow keys or WASD nudge the selected 2D product one step. True while a product is selected,
    /// so the keys do not pan the plan.
    /// </summary>
    public bool CheckMoveFurniture()
    {
        if (currentChooseProduct == null)
        {
            return false;
        }
        string dir = null;
        if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W))
            dir = "up";
        else if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S))
            dir = "down";
        else if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A))
            dir = "left";
        else if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D))
            dir = "right";
        if (dir != null)
        {
            ChangeProduct.Instance.FurnitureFineTuning(dir, currentChooseProduct, false);
        }
        return true;
    }

    /// <summary>
    /// Shows the single-product viewer and loads the product whose ID is stored under
    /// MobileDisplaySingleModelID.
    /// </summary>
    public IEnumerator openSingleProductModel()
    {
        singleProductModelGObj.SetActive(true);
        if (myMobelSingleModelUIScript == null)
        {
            myMobelSingleModelUIScript = singleProductModelGObj.GetComponentInChildren<MobelSingleModelUI>(true);
        }
        yield return new WaitForEndOfFrame();
        myMobelSingleModelUIScript.OpenProduct();
    }

    public void closeSingleProductModel()
    {
        singleProductModelGObj.SetActive(false);
    }

    /// <summary>
    /// Input of the TCP scanning service, called on its socket thread: reads the scan file the
    /// request names and builds the plan, its image and its JSON on the main thread.
    /// </summary>
    public void readScanningData(ExportUnityDataDto exportDto)
    {
        beginReadScanning = true;
        ScanningDtoV2 scanDto = JsonConvert.DeserializeObject<ScanningDtoV2>(File.ReadAllText(exportDto.InputJsonFileFullName));
        curExportUnityDataDto = exportDto;
        lastScanInput = exportDto;
        Loom.QueueOnMainThread(() =>
        {
            StartCoroutine(readScanningDataByDto(scanDto, exportDto.OutputSolutionImageFileFullName, exportDto.OutputSolutinJsonFileFullName));
        });
    }

    // Local soak run: repeats the last scan input.
    private void testLocalHouseJson()
    {
        if (lastScanInput != null)
        {
            readScanningData(lastScanInput);
        }
    }

    /// <summary>
    /// CAD import: fetches the DXF named by dxfUrl (a web address or a local file), shows it on
    /// CADParentGObj at one tenth scale, keeps it with the plan and turns its wall and window layers
    /// into walls. callBack, when given, gets whether the drawing loaded.
    /// </summary>
    public IEnumerator LoadDXF(Action<bool> callBack, string dxfUrl)
    {
        WWW www = new WWW(dxfUrl.Contains("://") ? dxfUrl : "file://" + dxfUrl);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            ZFTools.AlertTips("CAD文件导入失败，请重试", 1f);
            callBack?.Invoke(false);
            yield break;
        }
        dxfTemppath = Path.Combine(Application.persistentDataPath, "cadImport.dxf");
        File.WriteAllBytes(dxfTemppath, www.bytes);
        DXFConvert.DXFStructure dxfData = new DXFConvert.DXFStructure(dxfTemppath);
        try
        {
            dxfData.Load();
        }
        catch (Exception e) when (e is FormatException || e is OverflowException)
        {
            // A file that does not read as DXF (a bad or too long number) fails as one that cannot be fetched.
            ZFTools.AlertTips("CAD文件导入失败，请重试", 1f);
            callBack?.Invoke(false);
            yield break;
        }
        ShareMethods.currentProgramData.dxfDataJsonString = JsonConvert.SerializeObject(dxfData);
        CADParentGObj.gameObject.SetActive(true);
        CADParentGObj.Set(dxfData);
        CADParentGObj.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        UIBaseManger.GetWindow<RightBottomPanel>().SetButton();
        yield return DXFToCyleLix.dxfToCyleLix.createCyleLixData();
        callBack?.Invoke(true);
    }
}
