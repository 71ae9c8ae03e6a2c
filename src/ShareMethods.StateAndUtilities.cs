/*
 * Holds shared state for the 2D/3D room editor: static program data, load counters, sizing
 * constants and lookup dictionaries that other parts of ShareMethods and other scene scripts read
 * and write. Next to that state sit unrelated helpers: wall-label recalculation, texture
 * resampling, platform naming, trim-line lookups, cancelling a pending switch into 3D,
 * dangling-wall pruning, analytics events, bounds and raycast ordering, AES string encryption,
 * download timeouts and vector parsing. Most helpers walk `currentProgramData`, so that object
 * must be loaded before they run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.SceneManagement;
using System.Collections;
using Newtonsoft.Json;
using UnityEngine.UI;
using System.Linq;
using Random = UnityEngine.Random;
using System.Text;
using DilitechUnityShare;
using System.Security.Cryptography;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public partial class ShareMethods : MonoBehaviour
{
    /// <summary>
    /// Texture cache keyed by string. Being an instance field, each ShareMethods component keeps
    /// its own copy, unlike the static members below.
    /// </summary>
    [HideInInspector]
    public Dictionary<String, Texture2D> textureAssetDic = new Dictionary<String, Texture2D>();
    [HideInInspector]
    public Dictionary<String, UnityEngine.Object> loaderObjectDic = new Dictionary<String, UnityEngine.Object>();

    /// <summary>
    /// Pending downloads keyed by string, split into two maps: products in general and wall-placed
    /// products.
    /// </summary>
    [HideInInspector]
    public Dictionary<string, Products> willDownloadedShiPin = new Dictionary<string, Products>();
    [HideInInspector]
    public Dictionary<string, Products> willDownloadedWallShiPin = new Dictionary<string, Products>();

    /// <summary>
    /// 3D products in use, keyed by string; the 2D list below holds only string keys.
    /// </summary>
    [HideInInspector]
    public Dictionary<String, UsedProDto> _3DUsedPro = new Dictionary<string, UsedProDto>();
    public List<String> _2DModifyPro = new List<String>();

    [HideInInspector]
    public string currentGroupInRoomGUID = "";

    /// <summary>
    /// Colour and object lists for the group that is currently selected. The 2D and 3D scenes each
    /// keep their own object list.
    /// </summary>
    [HideInInspector]
    public Color currentClickGroupColor = Color.white;
    [HideInInspector]
    public List<GameObject> currentGroupObjs = new List<GameObject>();
    [HideInInspector]
    public List<GameObject> currentGroupObjs3D = new List<GameObject>();
    [HideInInspector]
    public List<GameObject> allGroupParentNodesIn2D = new List<GameObject>();
    [HideInInspector]
    public List<GameObject> allGroupParentNodesIn3D = new List<GameObject>();

    /// <summary>
    /// Log text in display order. The private list beside it holds structured entries of type
    /// LogInfoObject.
    /// </summary>
    [HideInInspector]
    public List<string> logStrList = new List<string>();
    List<LogInfoObject> logInfoList = new List<LogInfoObject>();

    [HideInInspector]
    public bool isWriteTxtEnd = true;

    [HideInInspector]
    public static int curIsYeZhuGuide = 0; //0没选过，1是业主  2不是
    [HideInInspector]
    public static Color sunOpenColor = new Color(255f / 255f, 185f / 255f, 0f / 255f, 1f);
    [HideInInspector]
    public static Color sunCloseColor = new Color(255f / 255f, 255f / 255f, 255f / 255f, 1f);
    [HideInInspector]
    public string curTextureQuality = "High";

    [HideInInspector]
    public static int tapPointDistanceNum = 30;

    [HideInInspector]
    public static float productAdsorbentMaxDistance = 8f;

    [HideInInspector]
    public float puManGuiZaoNiScale = 1f;
    [HideInInspector]
    public Color BrandGreen = new Color(89f / 255f, 163f / 255f, 72f / 255f, 1f);
    [HideInInspector]
    public Color WallGreen = new Color(110f / 255f, 180f / 255f, 95f / 255f, 1f);

    
    /// <summary>
    /// These four counters are shared statics; cancelReturn2DEmpty3DResource resets the 3D pair to
    /// zero when a 3D load is abandoned.
    /// </summary>
    [HideInInspector]
    public static int my2DProductAmount = 0; //2D一共要加载多少个产品
    [HideInInspector]
    public static int my2DProductTheCurrentLoad = 0; //2D当前加载到了第几个产品
    [HideInInspector]
    public static int my3DProductAmount = 0; //3D一共要加载多少个产品
    [HideInInspector]
    public static int my3DProductTheCurrentLoad = 0; //3D当前加载到了第几个产品

    [HideInInspector]
    public static bool isNewDrawHouseCode = true; //判断打开的方案是否是 被覆盖的Gaia画房间
    [HideInInspector]
    public static List<RoomWallDto> _aloneWallList = new List<RoomWallDto>(); //单独墙体
    /// <summary>
    /// The open layout solution. Nearly every lookup in this class walks its RoomList, WallList,
    /// PointList or RoomProductDtoList, so it must hold data before those helpers run.
    /// </summary>
    [HideInInspector]
    public static HouseLayoutSolutionDto currentProgramData = new HouseLayoutSolutionDto();

    public static List<RoomWallDto> _outerWall = new List<RoomWallDto>();


    /// <summary>
    /// 绘制户型墙体线的宽度
    /// </summary>
    [HideInInspector]
    public static int lineWidth = 5; //绘制户型墙体线的宽度
    /// <summary>
    /// 2D房间图形显示边界超出几个像素
    /// </summary>
    [HideInInspector]
    public static float exceptNum = 100;
    /// <summary>
    /// recoverWallNume multiplies pixel distances by this value to get the centimetre length shown
    /// on each wall label.
    /// </summary>
    [HideInInspector]
    public static float furnitureScale = 10f; //1个像素等于多少cm
    [HideInInspector]
    public static float zeroY = 0; //地平线
    /// <summary>
    /// Both floor-tile sizes are in texture pixels; at these defaults a 2048-pixel texture spans a
    /// little over three 600-pixel tiles per side.
    /// </summary>
    [HideInInspector]
    public static int defFloorSize = 2048; //地砖贴图就是原图  2048 * 2048
    [HideInInspector]
    public static int defFloorTileSIze = 600; //默认被拼接的一小块地砖的长宽


    [HideInInspector]
    public static UploadLog currentUpLoadLog = new UploadLog();

    /// <summary>
    /// Global mode flags read across scripts; is3D tells whether the 3D view is active.
    /// </summary>
    public static bool is3D = false;
    public static bool isMoveProduct = false;

    /// <summary>
    /// For every room, rewrites each wall's number label with the wall length and re-activates the
    /// room's product objects. Walls whose data, game object or end points are missing are skipped,
    /// so their labels keep their old text.
    /// </summary>
    public void recoverWallNume()
    {
        foreach (var room in currentProgramData.RoomList)
        {
            foreach (var wallGUID in room.WallGUIDList)
            {
                var wall = GetWallDataByGUID(wallGUID);
                if (wall != null)
                {
                    var wallGObj = GetWallGObj(wall);
                    if (wallGObj != null)
                    {
                        // The label is looked up under the wall's "Sprite_B" child. If that child
                        // or its label is missing, the next lines throw.
                        var wallNumberTransform = wallGObj.transform.Find("Sprite_B");
                        var realLabel = wallNumberTransform.gameObject.GetComponentInChildren<UILabel>();
                        realLabel.transform.localScale = new Vector3(1, 1, 1);
                        RoomPointDto wallBeginPoint = null; RoomPointDto wallEndPoint = null;
                        GetWallBeginAndEndPoint(wall, out wallBeginPoint, out wallEndPoint);
                        if (wallBeginPoint != null && wallEndPoint != null)
                        {
                            var pointBegin = new Vector2((float)wallBeginPoint.x, (float)wallBeginPoint.y);
                            var pointEnd = new Vector2((float)wallEndPoint.x, (float)wallEndPoint.y);
                            // The distance is truncated to an int before scaling. For example,
                            // 12.7 pixels becomes 12, and 12 × 10 gives "120".
                            var wallLength = (int)Vector2.Distance(pointBegin, pointEnd) * (int)ShareMethods.furnitureScale;
                            realLabel.text = wallLength.ToString();
                        }
                    }
                }
            }

            // Product objects in the room may have been hidden earlier; they are shown again here,
            // and any GUID with no game object is ignored.
            if (room.RoomProductDtoGUIDList != null && room.RoomProductDtoGUIDList.Count > 0)
            {
                foreach (var gUID in room.RoomProductDtoGUIDList)
                {
                    var productParent = GetProductGObj(gUID, null);
                    if (productParent != null)
                    {
                        productParent.SetActive(true);
                    }
                }
            }
        }
    }



    /// <summary>
    /// Builds a new texture of the target size by bilinear sampling of the source. It has no mip
    /// chain and uses the source's format, so the source must be readable for GetPixelBilinear to
    /// work.
    /// </summary>
    public Texture2D ScaleTexture(Texture2D source, int targetWidth, int targetHeight)
    {
        shareMethods.AddLogStrMessage("ScaleTexture targetWidth = " + targetWidth + " targetHeight = " + targetHeight, false);
        Texture2D result = new Texture2D(targetWidth, targetHeight, source.format, false);
        Color[] rpixels = result.GetPixels(0);
        // Both the source width and height cancel out, so incX is 1/targetWidth and incY is
        // 1/targetHeight.
        float incX = (((float)1) / (float)source.width) * ((float)source.width / (float)targetWidth);
        float incY = (((float)1) / (float)source.height) * ((float)source.height / (float)targetHeight);
        for (int px = 0; px < rpixels.Length; px++)
        {
            // Row-major index to UV. With a 4×2 target, px = 5 is column 1 and row 1, so it
            // samples at (0.25, 0.5).
            rpixels[px] = source.GetPixelBilinear(incX * ((float)px % targetWidth), incY * ((float)Mathf.Floor(px / targetWidth)));
        }
        result.SetPixels(rpixels, 0);
        // Apply uploads the written pixels to the GPU; without it the returned texture would
        // render its old contents.
        result.Apply();
        return result;
    }




    /// <summary>
    /// Maps the running platform to a short tag. Windows and macOS, in both editor and player, give
    /// "pc".
    /// </summary>
    public static string GetCurOSName()
    {
        string curOSName = "";
        if (Application.platform == RuntimePlatform.WindowsEditor ||
                   Application.platform == RuntimePlatform.WindowsPlayer
                   || Application.platform == RuntimePlatform.OSXEditor
                   || Application.platform == RuntimePlatform.OSXPlayer)
        {
            curOSName = "pc"; 
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            curOSName = "ios";
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            curOSName = "android";
        }
        // Any other platform (for example WebGL or Linux) returns an empty string, so callers get
        // no tag rather than an error.
        return curOSName;
    }


    /// <summary>
    /// Default Z depths for 2D objects, by category: the ShiPin, DiTan and JiaJu values and a
    /// general default.
    /// </summary>
    [HideInInspector]
    public static float defaultShiPin2DZNum = -7.5f;
    [HideInInspector]
    public static float defaultDiTan2DZNum = -6.5f;
    [HideInInspector]
    public static float defaultJiaJu2DZNum = -7f;
    [HideInInspector]
    public static float default2DZNum = -7f;

    
    /// <summary>
    /// Looks up a BoDaXian record by its own GUID across all rooms that are not deleted
    /// (DeleteStatus 1). The break only leaves the inner loop, so if rooms share a GUID the last
    /// match wins. It returns null when nothing matches.
    /// </summary>
    public static BoDaXianDto GetBoDaXianDtoByGUID(string guid)
    {
        BoDaXianDto _boDaXianDto = null;
        foreach (RoomDto roomInfo in currentProgramData.RoomList)
        {
            if (roomInfo != null && roomInfo.DeleteStatus != 1)
            {
                if (roomInfo.BoDaXianList != null && roomInfo.BoDaXianList.Count > 0)
                {
                    foreach (BoDaXianDto boDaXianDto in roomInfo.BoDaXianList)
                    {
                        if (boDaXianDto != null && boDaXianDto.GUID == guid)
                        {
                            _boDaXianDto = boDaXianDto;
                            break;
                        }
                    }
                }
            }
        }
        return _boDaXianDto;
    }
    /// <summary>
    /// Finds the BoDaXian record that owns a BoDaXianWall whose GUID matches. The search skips
    /// deleted rooms and returns null when nothing matches.
    /// </summary>
    public static BoDaXianDto GetBoDaXianDtoByWallGUID(string guid)
    {
        BoDaXianDto _boDaXianDto = null;
        foreach (RoomDto roomInfo in currentProgramData.RoomList)
        {
            if (roomInfo != null && roomInfo.DeleteStatus != 1)
            {
                if (roomInfo.BoDaXianList != null && roomInfo.BoDaXianList.Count > 0)
                {
                    foreach (BoDaXianDto boDaXianDto in roomInfo.BoDaXianList)
                    {
                        if (boDaXianDto != null)
                        {
                            foreach (BoDaXianWallDto _boDaXianWallDto in boDaXianDto.BoDaXianWalls)
                            {
                                if (_boDaXianWallDto != null && _boDaXianWallDto.GUID == guid)
                                {
                                    _boDaXianDto = boDaXianDto;
                                    break;
                                }
                            }
                            // This stops the search in the current room once a match is found. The
                            // outer room loop still continues, so a match in a later room replaces
                            // this one.
                            if (_boDaXianDto != null)
                            {
                                break;
                            }
                        }
                    }
                }
            }
        }
        return _boDaXianDto;
    }

    /// <summary>
    /// 取消直接从导入页面进入3D时，进度条等。
    /// </summary>
    public IEnumerator cancelReturn2DEmpty3DResource()
    {
        // Both the room DTO and the drawing-engine room are resolved from the same clicked-room
        // GUID. Either may be null, and each one guards its own teardown branch below.
        var curRoom3DDto = GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        GaiaDrawingEnginee.GaiaRoom curGaiaRoom = null; 

        // The in-flight coroutine for entering 3D is stopped first, so it cannot create objects
        // while they are being torn down.
        DrawRoomScript.drawRoomScript.stopGo3DCoroutine();

        if (!string.IsNullOrEmpty(ShareMethods.currentClickRoomGUID))
        {
            foreach (var item in AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms)
            {
                if (item != null && item.GUID == ShareMethods.currentClickRoomGUID)
                {
                    curGaiaRoom = item;
                    break;
                }
            }
        }


        // Resets the load counters and empties every download queue. isCancelGo3D stays true until
        // the end of this coroutine, while the teardown runs.
        ShareMethods.my3DProductAmount = 0;
        ShareMethods.my3DProductTheCurrentLoad = 0;
        DrawRoomScript.drawRoomScript.load2DOrGo3DScene = false;
        DownloadManage.downloadManage.isCancelGo3D = true;
        DownloadManage.downloadManage.waitingLoadList.Clear();
        DownloadManage.downloadManage.loadingList.Clear();
        DownloadManage.downloadManage.dontDownloadList.Clear();
        DownloadManage.downloadManage.callbackList.Clear();

        shareMethods.getNy3DAllProducts(curGaiaRoom);

        // Loading placeholders are destroyed immediately, not at frame end. This only removes
        // values, not keys, so looping over Keys is allowed; Clear then drops the stale keys.
        foreach (var loadingBox in DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Keys)
        {
            DestroyImmediate(DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic[loadingBox]);
        }
        DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Clear();

        foreach (var loadingBox in DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.Keys)
        {
            DestroyImmediate(DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic[loadingBox]);
        }
        DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.Clear();


        // Wall meshes, their high variants and the a/b side trim objects (tijiaoxian and dingxian)
        // are found by names built from the wall GUID. The ceiling and floor are found by
        // "<roomGUID>_3DCeil" and "<roomGUID>_3DFloor".
        DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Clear();
        if (curGaiaRoom != null)
        {
            foreach (var itemWall in curGaiaRoom.GetWalls())
            {
                if (itemWall != null)
                {
                    var itemGObj = ShareMethods.GetWall3DGObj(ShareMethods.GetWallDataByGUID(itemWall.GUID));
                    var highGOj = ShareMethods.GetWall3DGObjByWallGUID(itemWall.GUID);
                    var a_TiJiaoXianGObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.tijiaoxianParent, itemWall.GUID + "_a_" + "tijiaoxian");
                    var b_TiJiaoXianGObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.tijiaoxianParent, itemWall.GUID + "_b_" + "tijiaoxian");
                    var a_DingXianGObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.dingxianParent, itemWall.GUID + "_a_" + "dingxian");
                    var b_DingXianGObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.dingxianParent, itemWall.GUID + "_b_" + "dingxian");

                    Destroy(itemGObj);
                    Destroy(highGOj);
                    Destroy(a_TiJiaoXianGObj);
                    Destroy(b_TiJiaoXianGObj);
                    Destroy(a_DingXianGObj);
                    Destroy(b_DingXianGObj);
                }
            }

            foreach (var ceiInGo3D in CHouse3D.all3DCeilingParent)
            {
                if (ceiInGo3D != null && ceiInGo3D.name == curGaiaRoom.GUID + "_3DCeil")
                {
                    Destroy(ceiInGo3D);
                    break;
                }
            }

            foreach (var floorInGo3D in CHouse3D.all3DFloorParent)
            {
                if (floorInGo3D != null && floorInGo3D.name == curGaiaRoom.GUID + "_3DFloor")
                {
                    Destroy(floorInGo3D);
                    break;
                }
            }
        }
        
        // A product is torn down when it is tied to the clicked room, either by RoomDtoGuid or by
        // its wall. When curRoom3DDto is null, no product matches.
        foreach (var item in currentProgramData.RoomProductDtoList)
        {
            if (item != null && item.DeleteStatus != 1)
            {
                bool b = false;
                // This is a Contains test on RoomDtoGuid, so a GUID list stored there matches when
                // any entry contains the room GUID.
                if (item.RoomDtoGuid != null)
                {
                    if (curRoom3DDto != null && item.RoomDtoGuid.Contains(curRoom3DDto.gUID))
                    {
                        b = true;
                    }
                }

                // wallGUID values are taken as "<wallGUID>_…", so the part before the first
                // underscore is checked against the room's walls. Values of five characters or
                // fewer are ignored.
                if (item.wallGUID != null && item.wallGUID.Length > 5)
                {
                    var belongWallGUID = item.wallGUID.Split(new char[] { '_' })[0];
                    if (curRoom3DDto != null && curRoom3DDto.WallGUIDList != null && curRoom3DDto.WallGUIDList.Contains(belongWallGUID))
                    {
                        b = true;
                    }
                }

                if (b)
                {
                    if (GetProduct3DGObj(item.gUID) != null)
                    {
                        Destroy(GetProduct3DGObj(item.gUID));
                    }
                }
            }
        }

        // Returning to 2D happens in steps, each one frame apart: Back2D first, then the flags are
        // cleared, and only then is the UI told it succeeded and the loading indicator hidden.
        cancelURL();
        yield return new WaitForEndOfFrame();
        CHouse3D.cHouse3D.Back2D(true, true);
        yield return new WaitForEndOfFrame();
        AutoSave.beginAutoSaveTime = true;

        // Unused assets are unloaded and garbage is collected after the 3D objects are destroyed,
        // so that the released meshes and textures can actually be freed.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

        DrawRoomScript.drawRoomScript.load2DOrGo3DScene = false;
        DrawRoomScript.drawRoomScript.beginLoad = false;
        DownloadManage.downloadManage.isCancelGo3D = false;
        yield return new WaitForEndOfFrame();

        CSencesController.Instance.fnCanceEmptyReturn2DSuccess("3");
        CUserInterface.fnSetLoading("0");
    }

    /// <summary>
    /// 判断当前公司是否是指定的公司。
    /// </summary>
    public bool curCompanyIsSolriTia()
    {
        // Returns true when the logged-in company ID equals one fixed value. On Windows the ID
        // comes from the stored login JSON; on other devices it comes from the scene controller.
        bool curIsSolriTia = false;
        if (curDeviceType == MyDeviceType.Windows)
        {
            string loginDetailsJsonStr = ZFTools.GetLoginD3UserDataJsonStr();
            if (!string.IsNullOrEmpty(loginDetailsJsonStr))
            {
                MutilDeviceLoginReponseResultData loginDetailsInfo = JsonConvert.DeserializeObject<MutilDeviceLoginReponseResultData>(loginDetailsJsonStr);
                if (loginDetailsInfo.CompanyID == 21757)
                {
                    curIsSolriTia = true;
                }
            }
        }
        else
        {
            // The ID query on non-Windows devices fills both out values; only the company ID is
            // compared.
            int customerID = 0;
            int companyID = 0;
            CSencesController.Instance.getCustomerIDAndCompanyID(out customerID, out companyID);
            if (companyID == 21757)
            {
                curIsSolriTia = true;
            }
        }
        return curIsSolriTia;
    }

    /// <summary>
    /// 判断当前公司是否是指定的公司。仅PC可用
    /// </summary>
    public static bool curCompanyIsSolriTia_PC()
    {
        // The Windows-only branch of the check above. It reads only the stored login JSON and
        // returns false when that JSON is empty.
        bool curIsSolriTia = false;

        string loginDetailsJsonStr = ZFTools.GetLoginD3UserDataJsonStr();
        if (!string.IsNullOrEmpty(loginDetailsJsonStr))
        {
            MutilDeviceLoginReponseResultData loginDetailsInfo = JsonConvert.DeserializeObject<MutilDeviceLoginReponseResultData>(loginDetailsJsonStr);
            if (loginDetailsInfo.CompanyID == 21757)
            {
                curIsSolriTia = true;
            }
        }
        return curIsSolriTia;
    }

    /// <summary>
    /// 递归给子物体添加层级到模型层。
    /// </summary>
    public static void setModeTag(GameObject _gObj)
    { 
        // Sets the "Furniture" tag on the object, its children and its grandchildren only; deeper
        // descendants keep their tags. The tag must exist in the project's tag list, or assigning
        // it throws.
        if (_gObj != null)
        {
            _gObj.tag = "Furniture";
            if (_gObj.transform.childCount > 0)
            {
                for (int i = 0; i < _gObj.transform.childCount; i++)
                {
                    GameObject gObj = _gObj.transform.GetChild(i).gameObject;
                    if (gObj != null)
                    {
                        gObj.tag = "Furniture";
                        if (gObj.transform.childCount > 0)
                        {
                            for (int ii = 0; ii < gObj.transform.childCount; ii++)
                            {
                                GameObject gObj2 = gObj.transform.GetChild(ii).gameObject;
                                if (gObj2 != null)
                                { 
                                    gObj2.tag = "Furniture";
                                }
                            }
                        }
                    }
                }
            }  
        }
    }

    /// <summary>
    /// 判断当前房间内要被删除的点、墙
    /// </summary>
    public void clearInRoomPointAndWall(RoomDto _room, out List<string> pointGUIDStr, out List<string> wallGUIDStr)
    {
        // Starts from copies of the room's point and wall GUIDs and repeatedly removes walls that
        // have a dangling end point. The out lists hold what is left, and the room's own lists are
        // not changed.
        pointGUIDStr = new List<string>();
        wallGUIDStr = new List<string>();

        // Index the solution's walls and points by GUID. With duplicate GUIDs, the first record is
        // kept.
        Dictionary<string, RoomWallDto> allWallsDic = new Dictionary<string, RoomWallDto>();
        Dictionary<string, RoomPointDto> allPointsDic = new Dictionary<string, RoomPointDto>();

        if (allWallsDic == null)
        {
            allWallsDic = new Dictionary<string, RoomWallDto>();
        }
        allWallsDic.Clear();
        if (allPointsDic == null)
        {
            allPointsDic = new Dictionary<string, RoomPointDto>();
        }
        allPointsDic.Clear();


        foreach (var itemWall in ShareMethods.currentProgramData.WallList)
        {
            if (itemWall != null && !allWallsDic.ContainsKey(itemWall.gUID))
            {
                allWallsDic.Add(itemWall.gUID, itemWall);
            }
        }


        foreach (var itemPoint in ShareMethods.currentProgramData.PointList)
        {
            if (itemPoint != null && !allPointsDic.ContainsKey(itemPoint.gUID))
            {
                allPointsDic.Add(itemPoint.gUID, itemPoint);
            }
        }


        pointGUIDStr = new List<string>(_room.PointGUIDList);
        wallGUIDStr = new List<string>(_room.WallGUIDList);

        bool isBreak = false;
        int maxForNum = 0;

        // One pass can expose new dangling ends, so passes repeat until a pass removes nothing. At
        // most 21 passes run, because maxForNum stops the loop once it exceeds 20.
        while (!isBreak)
        {
            bool didDelete = false;
            // Walks backwards so that removing the current wall does not shift the indices still
            // to be visited. Walls or points with a non-zero DeleteStatus, or missing from the
            // index, are never pruned.
            for (int i = wallGUIDStr.Count - 1; i >= 0; i--)
            {
                var itemStr = wallGUIDStr[i];
                if (allWallsDic.ContainsKey(itemStr) && allWallsDic[itemStr].DeleteStatus == 0)
                {
                    var curWallData = allWallsDic[itemStr];
                    RoomPointDto beginPoint = null;
                    RoomPointDto endPoint = null;

                    if (allPointsDic.ContainsKey(curWallData.BeginPointGUID) && allPointsDic[curWallData.BeginPointGUID].DeleteStatus == 0)
                    {
                        beginPoint = allPointsDic[curWallData.BeginPointGUID];
                        var relationBeginPoint = beginPoint.GetAllRelationPointGUIDs();

                        int relationPointRoomLookforCount = 0;
                        foreach (var itemPoint in relationBeginPoint)
                        {
                            if (pointGUIDStr.Contains(itemPoint))
                            {
                                relationPointRoomLookforCount += 1;
                            }
                        }

                        // An end point linked to at most one point still in the room counts as
                        // dangling. The point and its wall are dropped, and the smaller list
                        // affects later checks in the same pass. For example, in a spur A–B
                        // hanging off corner A, B has only A as a neighbour, so B and the spur are
                        // removed.
                        if (relationPointRoomLookforCount <= 1)
                        {
                            pointGUIDStr.Remove(beginPoint.gUID);
                            didDelete = true;
                            if (wallGUIDStr.Contains(itemStr))
                            {
                                wallGUIDStr.Remove(itemStr);
                            }
                        }
                    }

                    // The end point gets the same test. A wall already removed through its begin
                    // point is not removed twice, because of the Contains check.
                    if (allPointsDic.ContainsKey(curWallData.EndPointGUID) && allPointsDic[curWallData.EndPointGUID].DeleteStatus == 0)
                    {
                        endPoint = allPointsDic[curWallData.EndPointGUID];
                        var relationEndPoint = endPoint.GetAllRelationPointGUIDs();

                        int relationPointLookForCount = 0;
                        foreach (var itemPoint in relationEndPoint)
                        {
                            if (pointGUIDStr.Contains(itemPoint))
                            {
                                relationPointLookForCount += 1;
                            }
                        }

                        if (relationPointLookForCount <= 1)
                        {
                            pointGUIDStr.Remove(endPoint.gUID);
                            didDelete = true;
                            if (wallGUIDStr.Contains(itemStr))
                            {
                                wallGUIDStr.Remove(itemStr);
                            }
                        }
                    }
                }
            }
            // didDelete is set only when the current wall is also removed, so every repeated pass
            // has shrunk wallGUIDStr.
            if (!didDelete)
            { 
                isBreak = true;
            }
            maxForNum += 1;
            if (maxForNum > 20)
            {
                isBreak = true;
            }
        }
    }

    /// <summary>
    /// 数据埋点（当数据转为jsonStr时）
    /// </summary>
    public static void callUMEventByData(string eventID, string label = null, Dictionary<string, string> attributes = null, int counter = 0)
    {
        // Label and attributes are set only when given; otherwise the DTO keeps its defaults. The
        // DTO is serialized with Json.NET and passed to the mobile analytics bridge on the scene
        // controller.
        UMEventMessageDto _umEventMessageDto = new UMEventMessageDto();
        _umEventMessageDto.eventId = eventID;
        if (!string.IsNullOrEmpty(label))
        {
            _umEventMessageDto.label = label;
        }
        if (attributes != null)
        {
            _umEventMessageDto.attributes = attributes;
        }
        _umEventMessageDto.counter = counter;

        CSencesController.Instance.fnCallMobileUMEvent(JsonConvert.SerializeObject(_umEventMessageDto));
    }
#region 打开方案计算tapPoint
    /// <summary>
    /// Computes the world-space box around a top-level group in the 2D view as the union of all
    /// BoxCollider bounds under the group's 2D node. It falls back to the clicked object's own
    /// collider when the group, its sub-products or its node are missing, and otherwise returns
    /// zero vectors.
    /// </summary>
    public static void get2DGroupMinAndMaxV3(HouseGroupProduct cHouseLeve1Group, GameObject cClickGObj, out Vector3 minV3, out Vector3 maxV3)
        {
            minV3 = Vector3.zero;
            maxV3 = Vector3.zero;

            bool groupError = true;
            if (cHouseLeve1Group != null)
            {
                List<string> groupAllSubProductsGUID = GroupController.Instance.GetGroupAllSubProduct(cHouseLeve1Group);
                if (groupAllSubProductsGUID != null && groupAllSubProductsGUID.Count > 0)
                {
                    GameObject groupAllSubProductsParentObj = GroupController.Instance.getGroupNodeObjIn2D(cHouseLeve1Group.GUID);

                    // GetComponentsInChildren returns an array, possibly empty, not null. An empty
                    // array still clears groupError, so the result stays at zero and the
                    // clicked-object fallback is not used.
                    if (groupAllSubProductsParentObj != null && groupAllSubProductsParentObj.GetComponentsInChildren<BoxCollider>() != null)
                    {
                        #region 计算

                        BoxCollider[] GroupAllSubBCList = groupAllSubProductsParentObj.GetComponentsInChildren<BoxCollider>();

                        float x1 = 0;
                        float y1 = 0;
                        float z1 = 0;
                        float x2 = 0;
                        float y2 = 0;
                        float z2 = 0;
                        // The first collider seeds the box; every later one only widens it, axis
                        // by axis. For example, [0,2] on x joined with [1,5] gives [0,5].
                        bool isFirst = true;

                        for (int i = 0; i < GroupAllSubBCList.Length; i++)
                        {
                            if (GroupAllSubBCList[i] != null)
                            {
                                var itemBoxC = GroupAllSubBCList[i];
                                if (isFirst)
                                {
                                    isFirst = false;
                                    x1 = itemBoxC.bounds.min.x;
                                    y1 = itemBoxC.bounds.min.y;
                                    z1 = itemBoxC.bounds.min.z;
                                    x2 = itemBoxC.bounds.max.x;
                                    y2 = itemBoxC.bounds.max.y;
                                    z2 = itemBoxC.bounds.max.z;
                                }
                                else
                                {
                                    if (x1 > itemBoxC.bounds.min.x)
                                    {
                                        x1 = itemBoxC.bounds.min.x;
                                    }
                                    if (y1 > itemBoxC.bounds.min.y)
                                    {
                                        y1 = itemBoxC.bounds.min.y;
                                    }
                                    if (z1 > itemBoxC.bounds.min.z)
                                    {
                                        z1 = itemBoxC.bounds.min.z;
                                    }
                                    if (x2 < itemBoxC.bounds.max.x)
                                    {
                                        x2 = itemBoxC.bounds.max.x;
                                    }
                                    if (y2 < itemBoxC.bounds.max.y)
                                    {
                                        y2 = itemBoxC.bounds.max.y;
                                    }
                                    if (z2 < itemBoxC.bounds.max.z)
                                    {
                                        z2 = itemBoxC.bounds.max.z;
                                    }
                                }
                            }

                        }

                        minV3 = new Vector3(x1, y1, z1);
                        maxV3 = new Vector3(x2, y2, z2);

                        #endregion

                        groupError = false;
                    }
                }
            }

            if (groupError)
            {
                if (cClickGObj != null && cClickGObj.GetComponent<BoxCollider>() != null)
                {
                    minV3 = cClickGObj.GetComponent<BoxCollider>().bounds.min;
                    maxV3 = cClickGObj.GetComponent<BoxCollider>().bounds.max;
                }
            }
        }
#endregion

    #region 点、墙点击优先级
    /// <summary>
    /// Replaces the array with a copy sorted by hit distance, nearest first. OrderBy is stable, so
    /// hits at equal distance keep the order the raycast returned.
    /// </summary>
    public static void SortHits(ref RaycastHit[] hits)
    {
        hits = hits.OrderBy(p => p.distance).ToArray();
    }
    #endregion

    #region 加密解密

    /// <summary>
    /// 这个是新的，一个公司一个key，占时没有，用老的。
    /// </summary>
    public static string AesEncrypt(string str, string key = "PLACEHOLDER_AES_KEY_32_BYTES_XXX")
    {
        // Encrypts UTF-8 text with AES in ECB mode and PKCS7 padding, then returns Base64. The key
        // string's UTF-8 bytes must be 16, 24 or 32 long; otherwise the cipher throws.
        try
        {
            // Null or empty input is returned as is, and so is any input whose encryption throws.
            // A caller cannot tell from the output whether encryption took place.
            if (string.IsNullOrEmpty(str)) return str;
            Byte[] toEncryptArray = Encoding.UTF8.GetBytes(str);

            RijndaelManaged rm = new RijndaelManaged
            {
                Key = Encoding.UTF8.GetBytes(key),
                Mode = CipherMode.ECB,
                Padding = PaddingMode.PKCS7
            };

            ICryptoTransform cTransform = rm.CreateEncryptor();
            Byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);

            return Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }
        catch (Exception)
        {
            return str;
        }
    }

    public static string AesDecrypt(string str, string key = "PLACEHOLDER_AES_KEY_32_BYTES_XXX")
    {
        try
        {
            if (string.IsNullOrEmpty(str)) return str;
            // Restores '+' characters that URL form decoding turns into spaces; without this,
            // Base64 decoding fails on such input.
            str = str.Replace(" ", "+");
            Byte[] toEncryptArray = Convert.FromBase64String(str);

            RijndaelManaged rm = new RijndaelManaged
            {
                Key = Encoding.UTF8.GetBytes(key),
                Mode = CipherMode.ECB,
                Padding = PaddingMode.PKCS7
            };

            ICryptoTransform cTransform = rm.CreateDecryptor();
            Byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);

            return Encoding.UTF8.GetString(resultArray);
        }
        catch
        {
            // Any failure, such as bad Base64, a wrong key or bad padding, returns the input
            // unchanged, so plain text passes through this method untouched.
            return str;
        }
    }

    /// <summary>
    /// 获取一定size-byte的资源超时时长（秒）
    /// 小于15秒按15秒，大于60秒按60秒
    /// </summary>
    public static int GetTimeoutSeconds(int resourceByteSize)
    {
        // Zero means the size is unknown and gets the full 60 seconds. Sizes below 1 MB round down
        // and are then clamped up to 15.
        if (resourceByteSize == 0)
        {
            return 60;
        }
        // This is a seconds-per-megabyte factor: the timeout grows at 10.24 seconds for each MB of
        // the resource.
        decimal minSpeed = new decimal(1024) / new decimal(100); //最小速度为  1024kb每百秒 = 10.24 kb一秒 //之前是使用Mac包下载10mb的包速度为400k每秒,等于1248K/s，所有这里只多增加10k开差
        decimal mbSize = (decimal)resourceByteSize / 1024 / 1024;
        // The (int) cast truncates. For 3 MB, 10.24 × 3 = 30.72, which gives 30 seconds; for 10 MB
        // the 102 seconds are clamped to 60.
        int totalTime = (int)(minSpeed * mbSize);
        //小于15秒按15秒，大于60秒按60秒
        if (totalTime < 15)
        {
            totalTime = 15;
        }
        if (totalTime > 60)
        {
            totalTime = 60;
        }
        return totalTime;
    }
    #endregion

    /// <summary>
    /// 将Vector3String转换成Vector3
    /// </summary>
    public Vector3 v3StringToV3(string v3String)
    {
        // Parses text in the "(x, y, z)" form that Vector3.ToString produces. Null, empty,
        // malformed or partly non-numeric input all give Vector3.zero.
        if (String.IsNullOrEmpty(v3String))
        {
            return Vector3.zero;
        }
        var tempString = v3String;
        // The brackets are removed only when both are present, so "1,2,3" and "(1,2,3)" both
        // parse.
        if (v3String.StartsWith("(") && v3String.EndsWith(")"))
        {
            tempString = tempString.Substring(1, tempString.Length - 2);
        }
        var strArray = tempString.Split(',');
        // At least three comma-separated parts are needed; parts after the third are ignored.
        // float.TryParse allows the spaces after the commas and uses the current culture's number
        // format.
        if (strArray.Length < 3)
        {
            return Vector3.zero;
        }
        float f1 = 0;
        float f2 = 0;
        float f3 = 0;
        if (float.TryParse(strArray[0], out f1) &&
            float.TryParse(strArray[1], out f2) &&
            float.TryParse(strArray[2], out f3))
        {
            return new Vector3(f1, f2, f3);
        }
        return Vector3.zero;
    }


    /// <summary>
    /// 替代游戏坐标到世界外界转换 Camera.main.ScreenToWorldPoint(mousePos)
    /// </summary>
    public static Vector3 DiliScreenToWorldPoint(Vector3 mousePos, Camera camera)
    {
        // A thin wrapper with no null check, so a null camera throws here, unlike
        // DiliScreenPointToRay.
        return camera.ScreenToWorldPoint(mousePos);
    }
    /// <summary>
    ///  Camera.main.ScreenPointToRay(Input.mousePosition)
    /// </summary>
    public static Ray DiliScreenPointToRay(Vector3 mousePos, Camera camera)
    {
        // A null camera gives a default Ray, with zero origin and zero direction, rather than an
        // exception; raycasts along it will not hit anything useful.
        if (camera != null)
        {
            return camera.ScreenPointToRay(mousePos);
        }
        else
        {
            return new Ray();
        }
    }

    #region 蒙版相关
    /// <summary>
    /// Price options and price records for colour changes, grouped under the mask-related region.
    /// </summary>
    private List<ProductPriceOptionDetails> changeColorPriceOptionDetailsList = new List<ProductPriceOptionDetails>();
    private List<ProductPriceDto> changeColorPriceList = new List<ProductPriceDto>();
    #endregion

    public MiniModelChangeMaterial miniModelChangMaterial = new MiniModelChangeMaterial();

    private float fpsByDeltatime = 1.5f;
    private int writeLogTimer = 150;

    //重构新增****
    [HideInInspector]
    public static float iOSDefScreenWidth = 1024;
    [HideInInspector]
    public static float iOSDefScreenHeight = 768;
    public static bool iPhoneX = false;

    /// <summary>
    /// 储存模型的材质
    /// </summary>
    [HideInInspector]
    public static Dictionary<string, Material> loadedMaterial = new Dictionary<string, Material>();

    /// <summary>
    /// URLs downloaded so far. This is a List, so Contains checks cost time in proportion to its
    /// length.
    /// </summary>
    [HideInInspector]
    public static List<String> downloadedURL = new List<String>();

    [HideInInspector]
    public static int maxMemory = 50;


    public static bool isDragWallandPoint = false; //拖拽点或者墙的时候，点和点的碰撞器不能移动。
    public static bool isRotateProductIn2D = false; //是否在2D旋转物体
    public static List<RoomWallDto> _interWall = new List<RoomWallDto>();

    /// <summary>
    /// 内存不足
    /// </summary>
    public static float useMemoryInPadValue = 0f;

    /// <summary>
    /// 打开完整户型之前判断一下是否是第一次进入
    /// </summary>
    public static bool isLoadedLevelFromScene1 = false;
    public static string beforeLoadLevelProgramData = ""; //保存在进入完整户型前，拿到当前修改的方案数据

    /// <summary>
    /// 当前点击的房间
    /// </summary>
    public static string currentClickRoomGUID = "";
    /// <summary>
    /// Stored next to currentClickRoomGUID; cancelReturn2DEmpty3DResource uses that GUID to find
    /// the room whose 3D objects it destroys.
    /// </summary>
    public static string currentClickRoomPoints = "";

    /// <summary>
    /// Default UV width and height for the YaoXian and BoDaXian trim lines. Each width is twice its
    /// height for YaoXian and four times its height for BoDaXian.
    /// </summary>
    [HideInInspector]
    public static float yaoXianDefUVW = 200;
    [HideInInspector]
    public static float yaoXianDefUVH = 100;
    [HideInInspector]
    public static float boDaXianDefUVW = 400;
    [HideInInspector]
    public static float boDaXianDefUVH = 100;

    /// <summary>
    /// 地砖是否进行过升级，打开的程序是否是带有新地砖升级ID的，即39307 原来时3019487
    /// </summary>
    [HideInInspector]
    public static int newDizhuanID = 39307;
    /// <summary>
    /// 默认的面光类型
    /// </summary>
    [HideInInspector]
    public static string defaultMianGuangType = "201";
    /// <summary>
    /// 默认的面光亮度
    /// </summary>
    [HideInInspector]
    public static int defaultMianGuangBrightness = 10;
    /// <summary>
    /// 默认的面光颜色
    /// </summary>
    [HideInInspector]
    public static string defaultMianGuangColor = "255_255_255";

    /// <summary>
    /// Per-room outline points, keyed by string and shared by all callers.
    /// </summary>
    public static Dictionary<string, System.Collections.Generic.List<Vector2>> roomMeshDots = new Dictionary<string, System.Collections.Generic.List<Vector2>>();
    public static GameObject cornerObj = null;
    public static bool isUpDown = false;
    public static List<GameObject> overlapProductList = new List<GameObject>();
}
