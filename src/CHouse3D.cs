/*
 * Holds the shared state of the 3D house view as a singleton component and prepares it for use.
 * Awake publishes the instance in the static cHouse3D field. Start then picks the double-tap
 * recognizer, caches the ChangeDoorWin component and sets the default light package.
 * InitAllClearedDicAndList makes sure the shared lists and dictionaries exist before anything is
 * added to them.
 */
using DilitechUnityShare;
using System.Collections.Generic;
using UnityEngine;
public partial class CHouse3D : MonoBehaviour
{
    public GameObject houseParent;
    public UIScrollView scrollView;
    public UIGrid uigrid;
    public GameObject gridPanel, texturePanel;
    public GameObject screenshotItem;
    //测试用的
    public GameObject testMenModel, textChuangModel;//自定义门窗
    /// <summary>
    /// Set in Awake; if more than one CHouse3D exists, the one that awakes last is the one kept
    /// here.
    /// </summary>
    public static CHouse3D cHouse3D;
    int pointindex;
    public GameObject currentChooseProduct;
    public GameObject _3DCamera;//作为3d房间的父类Hose3D 的初始位置 
    public GameObject _3DTarget;//主相机的朝向位置
    /// <summary>
    /// 150f / 255f is about 0.588, a colour channel value on Unity's 0 to 1 scale.
    /// </summary>
    const float fMainColor = 150f / 255f;        //顶部墙壁取色
    const float fManColorXishu = 0.08f;        //顶部墙壁取色
    Texture2D screenShot;
    ChangeDoorWin cChangeDoorWin;
    [HideInInspector]
    public GameObject curTiJiaoXianAndDingXian;//当前提交状态下的线条或者顶线	

    public bool cloudRenderStatus = false;//是否开启渲染模式

    public int recordProductNumber = 0;//记录场景物品数量

    public GameObject in2DMainCamera;

    [HideInInspector]
    public bool isCloudPanorama = false; //是否云渲染
    [HideInInspector]
    public bool isSetCloudLight = false;
    [HideInInspector]
    public bool isCloseSetLightGo3D = false;
    public GameObject quanJingObj;//全景模型物体
    public GameObject quanJingQiuObj;
    public GameObject quanJingCameraObj;

    public bool isCheckQuanJingIn2D;
    public GameObject onTapDownObj;

    public Texture2D cTestQuanJing;

    private Transform curCameraTran;
    private float curCameraNear;
    private float curidealDistance;
    private int curRenderImageWidth;
    private int curRenderImageHeight;
    private float curSafeWidth;
    private float curSafeHeight;
    private int curRenderImageScaleType;
    [HideInInspector]
    public bool changeTextureQuality = false;//是否改变贴图质量以及质量百分比


    [HideInInspector]
    public TapRecognizer myDoubleTapRecognizer;

    private long longZeroNum;
    [HideInInspector]
    public bool beginSetQiangShiPoint = false;//是否需要绘制强势区画
    private Vector3 mouseLastPoint;
    [HideInInspector]
    public bool isPinch;
    float camera3DminScaleSize;//改变3d 镜头最大视野的一个参数

    Vector2 fingerDownV2;
    bool isDoubleDrag;
    [HideInInspector]
    public GameObject curTapOneSelectLight; //点选打开那个灯
    [HideInInspector]
    public LightDto curTapOnSelectLightDto;//点选打开的灯数据实体

    float t1, t2;
    Vector2 LastTapgesture;
    #region 测试
    float lastTapOneTime;
    bool curIsLongPress;
    List<RoomWallDto> refulshWallCurrentAllWall;
    List<RoomWallDto> NotrefulshWallCurrentAllWall;
    #endregion

    public GameObject facsimile3D;//分屏的载体
    [HideInInspector]
    public bool isSetQuanJingCamera;

    string curPanoramaURL;
    string curPanoramSolutionID;
    int allFaceCount;

    [HideInInspector]
    public bool isBeginDrawBoDaXian;//是否绘制波打线
    void Awake()
    {
        // Set in Awake rather than Start so that other scripts can use CHouse3D.cHouse3D in their
        // own Start.
        cHouse3D = this;
    }
    // Use this for initialization
    void Start()
    {

        // When there are no recognizers this array is empty, so the loop does nothing and
        // myDoubleTapRecognizer stays null.
        TapRecognizer[] doubles = GetComponents<TapRecognizer>();
        if (doubles.Length != 0)
        {
            foreach (var item in doubles)
            {
                // The first recognizer that needs two taps wins and the loop stops; later two-tap
                // recognizers are ignored.
                if (item.RequiredTaps == 2)
                {
                    myDoubleTapRecognizer = item;
                    break;
                }
            }
        }
        // Needs an active object named "Initial" that has a ChangeDoorWin. If Find returns null,
        // the GetComponent call throws.
        cChangeDoorWin = GameObject.Find("Initial").GetComponent<ChangeDoorWin>();
        // Real is the light package in use until something else selects another one.
        curSelectRenderLightPackage = RenderLightPackage.Real;
    }


    private void OnGUI()
    {
    }


    /// <summary>
    /// Each collection is created only when it is null, so a collection that already exists keeps
    /// its contents. Calling this again refills nothing and empties nothing.
    /// ShareMethods.shareMethods and DownloadAndCreateAssect.downloadAndCreateAssect must already
    /// be set, or these lines throw.
    /// </summary>
    public void InitAllClearedDicAndList()
    {
        // Some of these are static fields on ShareMethods, such as downloadedURL and
        // loadedMaterial. Others, such as willDownloadedShiPin, are members of the shareMethods
        // instance.
        if (ShareMethods.downloadedURL == null)
        {
            ShareMethods.downloadedURL = new List<string>();
        }
        if (ShareMethods.shareMethods.willDownloadedShiPin == null)
        {
            ShareMethods.shareMethods.willDownloadedShiPin = new Dictionary<string, Products>();
        }
        if (ShareMethods.shareMethods.willDownloadedWallShiPin == null)
        {
            ShareMethods.shareMethods.willDownloadedWallShiPin = new Dictionary<string, Products>();
        }
        // The loading-box dictionaries are keyed by string, with one dictionary for the 2D view
        // and one for the 3D view.
        if (DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic == null)
        {
            DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic = new Dictionary<string, GameObject>();
        }
        if (DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic == null)
        {
            DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic = new Dictionary<string, GameObject>();
        }

        // These are the per-category parent lists for 3D walls, ceilings and floors.
        if (all3DWallParent == null)
        {
            all3DWallParent = new List<GameObject>();
        }
        if (all3DCeilingParent == null)
        {
            all3DCeilingParent = new List<GameObject>();
        }
        if (all3DFloorParent == null)
        {
            all3DFloorParent = new List<GameObject>();
        }
        if (ShareMethods.shareMethods.textureAssetDic == null)
        {
            ShareMethods.shareMethods.textureAssetDic = new Dictionary<string, Texture2D>();
        }
        if (ShareMethods.loadedMaterial == null)
        {
            ShareMethods.loadedMaterial = new Dictionary<string, Material>();
        }
        if (FurnitureInfoList == null)
        {
            FurnitureInfoList = new List<FurnitureInfo3D>();
        }
        // clockwisePoints is a list of point lists, and each inner list has its own RoomPointDto
        // points.
        if (clockwisePoints == null)
        {
            clockwisePoints = new List<List<RoomPointDto>>();
        }
        if (roomPoints == null)
        {
            roomPoints = new List<RoomPointDto>();
        }

        // The three wall lists use the same null check, so walls already stored in them are kept.
        if (ShareMethods._aloneWallList == null)
        {
            ShareMethods._aloneWallList = new List<RoomWallDto>();
        }
        if (ShareMethods._outerWall == null)
        {
            ShareMethods._outerWall = new List<RoomWallDto>();
        }
        if (ShareMethods._interWall == null)
        {
            ShareMethods._interWall = new List<RoomWallDto>();
        }
    }

}
