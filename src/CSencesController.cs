/*
 * Routes string messages from the native host into the Unity scene and sends results back, acting
 * as the bridge between the platform UI and the 2D plan, 3D house, drag and local database code.
 * Incoming calls usually split an underscore-separated string or deserialize JSON, then pass the
 * values to scene singletons such as DrawRoomScript, CHouse3D, DragProductToU3D or ChangeProduct.
 * Outgoing calls are thin forwards to CUserInterface. Every database helper opens a connection
 * with the shared static connection string, runs one query and closes it again. Awake must run
 * first so Instance, the 2D/3D controllers and the default database path are set, and
 * fnStartInitDataBase then replaces that path with the host's database file.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using ZXing.QrCode;
using ZXing.QrCode.Internal;
using ZXing.Common;


using System.Timers;
using Newtonsoft.Json;

/// <summary>
/// Scene-wide MonoBehaviour whose public methods take plain strings or simple values as messages.
/// It keeps references to the 2D and 3D controllers found at startup and one database object that
/// is opened and closed per query.
/// </summary>
public class CSencesController : MonoBehaviour
{
    /// <summary>
    /// Status values of fnNewAlertCommonToast3DToIOS: 0 a warning or error, 2 a notice.
    /// </summary>
    public static class AlertType
    {
        public const int ErrorToast = 0;
        /// <summary>
        /// Callers in this file pass literal numbers to fnNewAlertCommonToast3DToIOS rather than
        /// these constants, and the success toasts there use 1, which is not listed here.
        /// </summary>
        public const int CommonToast = 2;
    }

    public static string curLanguageStr = "zh-Hans"; // 语言 "zh-Hans":表示：简体中文 "en":表示：英文

    #region 场景变量
    /// <summary>
    /// Set in fnInitSence during Awake; static so other scripts can reach this controller, and this
    /// class itself goes through it to raise toasts.
    /// </summary>
    public static CSencesController Instance;
    /// <summary>
    /// 2D控制器
    /// </summary>
    GameObject ga2dObject;
    /// <summary>
    /// Stays null when the HouseAnchor object has no DrawRoomScript. The drawing helpers below test
    /// it with a Unity null check and return, while many later methods assume it is set.
    /// </summary>
    DrawRoomScript Draw2D;

    /// <summary>
    /// 3D控制器
    /// </summary>
    GameObject ga3dObject;
    /// <summary>
    /// Same pattern for the CHouse3D object; fnReturn3Dto2D uses a null check on it to skip the
    /// whole 3D-to-2D switch.
    /// </summary>
    CHouse3D Draw3D;

    /// <summary>
    /// 加载DataBase
    /// </summary>
    CDataBaseLocal database;
    /// <summary>
    /// Taken from HouseAnchor without a null check, so the scene must contain that object before
    /// Awake; ConfirmFurnitureAlignToU3d calls into it.
    /// </summary>
    CHouse2D cHouse2D;
    #endregion

    /// <summary>
    /// Set when the host's lock message contains "True"; cleared by any other lock message and by
    /// returning from 3D to 2D.
    /// </summary>
    public bool IsLock3D;

    /// <summary>
    /// Holds the product sort most recently read by fnUserDragEvent2D; the default value matters
    /// only before the first 2D drag.
    /// </summary>
    private ProduceSortList pSort2D = ProduceSortList.defaultCommon;
    /// <summary>
    /// One-shot guard so the category lists are filled from the database only on the first
    /// fnStartInitDataBase call, even when the host sends the path again.
    /// </summary>
    private bool setStartWallCategorys = true;
    /// <summary>
    /// SQLite connection string of the form "URI=file:&lt;path&gt;", shared by every database
    /// helper in this class. While it stays empty the category helpers return empty results instead
    /// of opening a connection.
    /// </summary>
    private static string strDataLocalCurrenPath = "";

    /// <summary>
    /// Unity runs Awake before Start, so the singleton and database path are ready by the time
    /// scene scripts start using them.
    /// </summary>
    void Awake()
    {
        fnInitSence();
    }

    /// <summary>
    /// Filled only on desktop, with the folder that contains the database file.
    /// </summary>
    public static string strAndroidPath { get; set; }
    /// <summary>
    /// Resolves scene objects, chooses a default database location for the platform, then shifts
    /// the desktop UI for the screen aspect ratio.
    /// </summary>
    void fnInitSence()
    {
        Instance = this;
        ga2dObject = GameObject.Find("HouseAnchor");
        ga3dObject = GameObject.Find("CHouse3D");

        // Looks up HouseAnchor a second time and calls GetComponent directly, so a missing
        // HouseAnchor object stops initialisation here with an exception.
        cHouse2D = GameObject.Find("HouseAnchor").GetComponent<CHouse2D>();

        if (ga2dObject)
        {
            Draw2D = ga2dObject.GetComponent<DrawRoomScript>();
        }
        if (ga3dObject)
        {
            Draw3D = ga3dObject.GetComponent<CHouse3D>();
        }

        // The database object is created once and reused; each query opens and closes it around a
        // single call.
        database = new CDataBaseLocal();

        /// 数据库路径
        if (!ShareMethods.CheckPlatformIsiOS())
        {
            // Non-iOS builds first get a path beside the project folder: dataPath with every
            // "Assets" removed, plus AssetBundles/app.sqlite3. The macOS editor uses forward
            // slashes, other non-iOS platforms a backslash. For a dataPath of /proj/Assets this
            // gives URI=file:/proj/AssetBundles/app.sqlite3. On iOS no default is set here and the
            // string stays empty until fnStartInitDataBase.
            if (Application.platform == RuntimePlatform.OSXEditor)
            {
                strDataLocalCurrenPath = @"URI=file:" + Application.dataPath.Replace("Assets", "") + "AssetBundles/app.sqlite3";
            }
            else
            {
                strDataLocalCurrenPath = @"URI=file:" + Application.dataPath.Replace("Assets", "") + @"AssetBundles\app.sqlite3";
            }

        }

        // These checks run after the block above and overwrite its result, so both editors end
        // with the forward-slash AssetBundles path, even on Windows, and standalone desktop
        // players read the file from StreamingAssets instead.
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
        {
            strDataLocalCurrenPath = @"URI=file:" + Application.dataPath.Replace("Assets", "") + "AssetBundles/app.sqlite3";
        }
        if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            strDataLocalCurrenPath = "URI=file:" + Application.streamingAssetsPath + "/app.sqlite3";
        }

        

        // Runs last, once per scene start; each call adds its offset to the current position, so
        // calling it again would shift the panels a second time.
        AdaptiveUI();
    }

    /// <summary>
    /// Ends rectangle drawing before free drawing; both calls return quietly when no 2D controller
    /// exists.
    /// </summary>
    public void fnBackOnFullScreen()
    {
        fnEndDrawRoom();
        fnEndDrawHouse();
    }

    /// <summary>
    /// Replaces the default database path with the file the host provides and, on the first call
    /// only, seeds DrawRoomScript's category lists from the database.
    /// </summary>
    public void fnStartInitDataBase(string strPath)
    {
        if (!ShareMethods.isIOSandAndroid())
        {
            // Both branches store the same connection string; the desktop branch also keeps
            // strAndroidPath.
            strDataLocalCurrenPath = @"URI=file:" + strPath;
            // On desktop the folder that holds calvovik.db is kept as well, by removing the file name
            // from the path.
            strAndroidPath = strPath.Replace("calvovik.db", "");
        }
        else
        {
            strDataLocalCurrenPath = @"URI=file:" + strPath;
        }
        // Requires DrawRoomScript.drawRoomScript to exist already. A list is filled only when it
        // is non-null and still empty, so lists set earlier by other code are kept.
        if (setStartWallCategorys)
        {
            setStartWallCategorys = false;
            Dictionary<string, string> dicCategoryProperties = fnGetAllCategorys();
            // Each dictionary value is a comma-separated list: "a,b,c" becomes the three entries
            // a, b and c, and an empty value becomes a list holding one empty string.
            if (DrawRoomScript.drawRoomScript.wallCategorys != null && DrawRoomScript.drawRoomScript.wallCategorys.Count == 0 && dicCategoryProperties.ContainsKey("墙壁"))
            {
                string[] cValues = dicCategoryProperties["墙壁"].Split(',');
                DrawRoomScript.drawRoomScript.wallCategorys = new List<string>(cValues);
            }
            if (DrawRoomScript.drawRoomScript.floorShiPinCategorys != null && DrawRoomScript.drawRoomScript.floorShiPinCategorys.Count == 0 && dicCategoryProperties.ContainsKey("饰品"))
            {
                string[] cValues = dicCategoryProperties["饰品"].Split(',');
                DrawRoomScript.drawRoomScript.floorShiPinCategorys = new List<string>(cValues);
            }
            if (DrawRoomScript.drawRoomScript.aroundTableCategorys != null && DrawRoomScript.drawRoomScript.aroundTableCategorys.Count == 0 && dicCategoryProperties.ContainsKey("环绕桌"))
            {
                string[] cValues = dicCategoryProperties["环绕桌"].Split(',');
                DrawRoomScript.drawRoomScript.aroundTableCategorys = new List<string>(cValues);
            }
            if (DrawRoomScript.drawRoomScript.modelingWallCategorys != null && DrawRoomScript.drawRoomScript.modelingWallCategorys.Count == 0 && dicCategoryProperties.ContainsKey("造型墙"))
            {
                string[] cValues = dicCategoryProperties["造型墙"].Split(',');
                DrawRoomScript.drawRoomScript.modelingWallCategorys = new List<string>(cValues);
            }
            dicCategoryProperties.Clear();
            dicCategoryProperties = null;
        }
    }

    //开始绘制房间
    public void fnStartDrawHouse(bool fromMobile)
    {

        if (!Draw2D)
        {
            return;
        }
        // Forwards to DrawRoomScript, which owns the drawing state; the flag tells it whether the
        // request came from the mobile UI.
        Draw2D.BeginDrawRoom(fromMobile);
    }

    //结束绘图房间
    public void fnEndDrawHouse()
    {
        if (!Draw2D)
        {
            return;
        }
        Draw2D.EndDrawRoom();
    }

    //开始矩形绘制房间
    public void fnStartDrawRoom()
    {
        if (!Draw2D)
        {
            return;
        }
        // Rectangle drawing is a separate mode from free drawing; fnBackOnFullScreen ends both.
        Draw2D.BeginRectDrawRoom();
    }

    //结束矩形绘制房间
    public void fnEndDrawRoom()
    {
        if (!Draw2D)
        {
            return;
        }
        Draw2D.EndRectDrawRoom();

    }

    //返回2D绘制
    public void fnReturn3Dto2D()
    {
        // Leaves 3D in a fixed order: DrawRoomScript restores its 2D state, camera panning is
        // reset before Back2D, then the 3D-only flags, facsimile overlay, pitch limit and ceiling
        // partition objects are cleared. Nothing happens when no 3D controller exists.
        if (!Draw3D)
        {
            return;
        }
        DrawRoomScript.drawRoomScript.From3DHomeTo2D();
        fnSetResetPanning();
        Draw3D.Back2D(true, true);

        IsLock3D = false;

        // Puts the wall switch flag and home mode wall status back to their starting values so the
        // next 3D entry begins from them.
        CHouse3D.isShowHideWallSwitch = true;
        CHouse3D.homeModeWallStatus = 0;

        //当退出3d模式 安全保护设置0
        CUserInterface.userInterface.fnSetfacsimile3D("close");

        //然后判断，当从3d模式进入2d模式 把俯仰角度 更改为 90度 freeDraw
        GlobalObject.camera3D.GetComponent<TBOrbit>().minPitch = -90f;

        // Unity's Destroy takes effect at the end of the frame, so childCount does not shrink
        // during this loop and every index stays valid.
        for (int i = 0; i < GlobalObject.CeilingPartitionParent.transform.childCount; i++)
        {
            Destroy(GlobalObject.CeilingPartitionParent.transform.GetChild(i).gameObject);
        }

        // Recomputes whether the group button is shown now that the view is 2D again.
        ShareMethods.CheckZuHeBtnShowOrHidden();
    }

    /// <summary>
    /// Hands the 2D-to-3D switch to DrawRoomScript; this controller keeps no state for it.
    /// </summary>
    public void fnGo3DToU3D()
    {
        DrawRoomScript.drawRoomScript.Goto3DClickDown();
    }

    /// <summary>
    /// 点击显示墙面中线
    /// </summary>
    public void fnWallsMidline()
    {
        if (!Draw2D)
        {
            return;
        }
        Draw2D.ShowWallsMidline();
    }

    /// <summary>
    /// 点击显示墙面微调区域
    /// </summary>
    public void fnWallsWithin()
    {
        if (!Draw2D)
        {
            return;
        }
        Draw2D.ShowWallsWithin();
    }

    //显示家具尺寸
    public void fnShowFurnitureSize()
    {
        if (!Draw2D)
        {
            return;
        }
        Draw2D.ShowLengthRulers();

    }

    //隐藏家具尺寸
    public void fnHideFurnitureSize()
    {
        if (!Draw2D)
        {
            return;
        }
        Draw2D.HideLengthRulers();

    }

    /// <summary>
    /// 隐藏尺子
    /// </summary>
    public void fnHideRulers()
    {
        if (!Draw2D)
        {
            return;
        }
        // Same call as fnHideFurnitureSize; both names are kept as separate entry points.
        Draw2D.HideLengthRulers();
    }

    //用户2Dtopbar事件
    public void fnUserDragEvent2D(string strID)
    {
        // Reads the product's sort from the local database so the drag matches the product type;
        // the connection is closed before the drag starts.
        database.OpenDB(strDataLocalCurrenPath);
        pSort2D = database.fnGetProductSort(strID);
        database.CloseDB();
        // The sort found above is passed to the drag, and pSort2D keeps it after the call.
        DragProductToU3D.dragProductToU3D.beginDrag(pSort2D);

    }
    //用户2Dtopbar事件
    public void fnUserMovingEvent2D(string strID)
    {
        // Message format is "id_x_y"; the id is ignored here and only the position is forwarded,
        // so "123_10.5_20" moves the drag to (10.5, 20). float.Parse uses the current culture and
        // throws on missing or malformed fields.
        string[] data = strID.Split('_');
        Vector2 movePos = new Vector2();
        movePos.x = float.Parse(data[1]);
        movePos.y = float.Parse(data[2]);
        DragProductToU3D.dragProductToU3D.moveDrag(movePos);
    }
    //用户2Dtopbar事件
    public void fnUserReleaseEvent2D(string strID)
    {
        // Same "id_x_y" format as the move message; here the id decides how the drop is handled.
        string[] data = strID.Split('_');
        Vector2 movePos = new Vector2();
        movePos.x = float.Parse(data[1]);
        movePos.y = float.Parse(data[2]);
        // An iPad without an internet connection builds the product from the local database and
        // drops it directly; every other case goes through the online drop handling in the else
        // branch.
        if (ShareMethods.curDeviceType == MyDeviceType.iPad && !ZFTools.IsConnectInternet())
        {
            database.OpenDB(strDataLocalCurrenPath);
            Products proDto = new Products();
            proDto = database.fnGetReleaseData(data[0], null, null);
            database.CloseDB();


            // Ids longer than 10 characters are treated as group (ZuHe) ids: "123456" drops a
            // single product, while a 36-character GUID drops a group.
            if (data[0].Length > 10)
            {
                DragProductToU3D.dragProductToU3D.endDragZuHe(data[0], movePos);
            }
            else
            {
                DragProductToU3D.dragProductToU3D.endDrag(proDto, movePos);
            }

            // During the mobile guide, a drop made while the OK prompt is visible moves the guide
            // on to its congratulation step and ends the fitment guide.
            if (MobileGuid.IsMobileGuid)
            {
                if (MobileGuid.mobileguid.OK.activeSelf)
                {
                    MobileGuid.mobileguid.OK.SetActive(false);
                    MobileGuid.mobileguid.Congratulation.SetActive(true);

                    CUserInterface.fnEndFitmentGuide();
                }
            }
        }
        else
        {

            if (data[0].Length > 10)
            {
                DragProductToU3D.dragProductToU3D.endDragZuHe(data[0], movePos);
            }
            else
            {
                // Online single products go through DragEndCreateLoadingBox instead of being
                // dropped directly from a Products object.
                DragEndCreateLoadingBox.DragEnd(data[0]);
            }
        }

    }

    #region 获取产品详细

    /// <summary>
    /// 获取当前分类推荐的产品ID列表
    /// </summary>
    /// <param name="properties"></param>
    /// <returns></returns>
    public List<string> fnGetCategoryIDsByProperties(string properties)
    {        

        // The database helpers from here on share one pattern: open the connection with the
        // current path, make a single query, close it, and return what the query returned.
        database.OpenDB(strDataLocalCurrenPath);
        List<string> cValues = database.fnGetProductSortOnProperties(properties);
        database.CloseDB();
        return cValues;
    }

    /// <summary>
    /// The value returned is the product's texture download name from the database query, whatever
    /// the method name says.
    /// </summary>
    public string fnGetD3ProductTexDownloadURLByProID(long proID)
    {
        string cValue = "";
        database.OpenDB(strDataLocalCurrenPath);
        cValue = database.fnGetD3ProductTexDownloadNameByProID(proID);
        database.CloseDB();
        return cValue;
    }
    public string fnGetCategoryCNameWithID(int ID)
    {
        string cValue = "";
        database.OpenDB(strDataLocalCurrenPath);
        cValue = database.fnGetCategoryCNameWithID(ID);
        database.CloseDB();
        return cValue;

    }

    public ProductPriceOptionDetails fnGetD3ProductPriceOptionDetail(string dID, string dGUID)
    {

        ProductPriceOptionDetails cValue;
        database.OpenDB(strDataLocalCurrenPath);
        // Both the id and the GUID are passed, so the query can find the option by either.
        cValue = database.fnGetD3ProductPriceOptionDetailByIDOrGUID(dID, dGUID);
        database.CloseDB();
        return cValue;
    }

    //自定义贴图有，自定义贴图和自定义贴图详情表
    public void fnDeleteHouseImage(List<string> guids)
    {
        database.OpenDB(strDataLocalCurrenPath);
        // Removes the custom image records for all listed GUIDs with one connection.
        database.fnDeleteHouseImageData(guids);
        database.CloseDB();
    }

    /// <summary>
    /// 获取商品信息
    /// </summary>
    /// <param name="proID"></param>
    /// <returns></returns>
    public Products fnGetProducts(string proID, string modelID = null, string makeupID = null)
    {
        Products cValue = new Products();
        database.OpenDB(strDataLocalCurrenPath);
        cValue = database.fnGetReleaseData(proID, modelID, makeupID);
        database.CloseDB();
        return cValue;
    }

    /// <summary>
    /// 通过proID列表查找多个产品信息
    /// </summary>
    /// <param name="proIDs"></param>
    /// <returns></returns>
    public Dictionary<string, Products> fnGetProductsByIDs(List<string> proIDs)
    {
        // One connection serves the whole batch, so callers with many ids avoid opening a
        // connection per product.
        database.OpenDB(strDataLocalCurrenPath);

        Dictionary<string, Products> proDics = database.fnGetReleaseDataByIDs(proIDs);

        database.CloseDB();

        return proDics;
    }

    /// <summary>
    /// 检测户型是否需要修复没有guid的产品
    /// </summary>
    /// <param name="guid"></param>
    /// <returns></returns>
    public bool fnCheckHouseNeedFixGUID(string guid)
    {
        // Asks the database whether the solution with this GUID still holds products that need a
        // GUID assigned.
        database.OpenDB(strDataLocalCurrenPath);
        bool isNeed = database.fnCheckHouseNeedFixGUIDByGUID(guid);
        database.CloseDB();
        return isNeed;
    }

    public long fnGetTextureIDByProductID(string proID)
    {
        long texID = 0;
        database.OpenDB(strDataLocalCurrenPath);
        texID = database.getTextureIDByProductID(proID);
        database.CloseDB();
        return texID;
    }
    #endregion

    #region 获取产品列表
    /// <summary>
    /// 通过proID列表获取产品列表类型
    /// </summary>
    /// <param name="allproids"></param>
    /// <returns></returns>
    public Dictionary<string, ProduceSortList> fnGetProductSort(List<string> allproids)
    {
        // One connection serves the whole loop. Duplicate ids are queried again but only the first
        // result is kept, so ["5","5"] yields one entry; an empty list returns an empty
        // dictionary.
        database.OpenDB(strDataLocalCurrenPath);
        Dictionary<string, ProduceSortList> psDic = new Dictionary<string, ProduceSortList>();
        foreach (string proID in allproids)
        {
            ProduceSortList ps = database.fnGetProductSort(proID);
            if (!psDic.ContainsKey(proID))
            {
                psDic.Add(proID, ps);
            }
        }
        database.CloseDB();
        return psDic;
    }

    public void fnGroupDownloadedUpdateByGroupGUID(string groupGUID)
    {
        database.OpenDB(strDataLocalCurrenPath);
        // Marks the group with this GUID as downloaded in the local database.
        database.fnGroupDownloadedUpdateDB(groupGUID);
        database.CloseDB();
    }

    public RelationProduct fnGetRelationProduct(string proID)
    {
        database.OpenDB(strDataLocalCurrenPath);
        RelationProduct relationProduct = database.fnGetRelationProduct(proID);
        database.CloseDB();
        return relationProduct;
    }
    #endregion

    //用户3Dtopbar事件释放
    public void fnUserReleaseEvent3D(string strID)
    {
        // Like the 2D release, but the id may also be "qiang", "ding" or "yaoxian" followed by
        // three extra fields; "qiang_10_20_a_b_c" drops at (10, 20) with the material name
        // "a_b_c".
        string[] data = strID.Split('_');
        Vector2 releasePos = new Vector2();
        releasePos.x = float.Parse(data[1]);
        releasePos.y = float.Parse(data[2]);

        // The offline iPad path builds the product locally; the three keywords create a material
        // with ID "0" and a default sort instead of reading the database.
        if (ShareMethods.curDeviceType == MyDeviceType.iPad && !ZFTools.IsConnectInternet())
        {
            Products proDto = new Products();
            if (data[0] == "qiang")
            {
                proDto.ID = "0";
                proDto.IsMaterial = true;
                proDto.Name = data[3] + "_" + data[4] + "_" + data[5];
                proDto.proSort = ProduceSortList.defaultQiangZhiID;
            }
            else if (data[0] == "ding")
            {
                proDto.ID = "0";
                proDto.IsMaterial = true;
                proDto.Name = data[3] + "_" + data[4] + "_" + data[5];
                proDto.proSort = ProduceSortList.defaultTianHuaBanID;
            }
            else if (data[0] == "yaoxian")
            {
                proDto.ID = "0";
                proDto.IsMaterial = true;
                proDto.Name = data[3] + "_" + data[4] + "_" + data[5];
                proDto.proSort = ProduceSortList.defaultYaoXian;
            }
            else
            {
                database.OpenDB(strDataLocalCurrenPath);
                proDto = database.fnGetReleaseData(data[0], null, null);
                database.CloseDB();
            }


            // The keywords are shorter than 10 characters, so they take the single-product branch;
            // the trailing true tells the drag handler the drop is in 3D.
            if (data[0].Length > 10)
            {
                DragProductToU3D.dragProductToU3D.endDragZuHe(data[0], releasePos, true);
            }
            else
            {
                DragProductToU3D.dragProductToU3D.endDrag(proDto, releasePos, true);
            }
        }
        else
        {
            // Online and non-iPad drops use the same id-length rule, with the 3D flag set for both
            // handlers.
            if (data[0].Length > 10)
            {
                DragProductToU3D.dragProductToU3D.endDragZuHe(data[0], releasePos, true);
            }
            else
            {
                DragEndCreateLoadingBox.DragEnd(data[0], true);
            }

        }

    }

    //用户点击事件3D
    public void fnUserDragEvent3D(string strID)
    {
        ProduceSortList proID = ProduceSortList.defaultQiangZhiID;

        // The three keywords map to fixed default sorts without touching the database; any other
        // string is treated as a product id and looked up.
        if (strID == "qiang")
        {

            proID = ProduceSortList.defaultQiangZhiID;
        }
        else if (strID == "ding")
        {
            proID = ProduceSortList.defaultTianHuaBanID;
        }
        else if (strID == "yaoxian")
        {
            proID = ProduceSortList.defaultYaoXian;
        }
        else
        {
            database.OpenDB(strDataLocalCurrenPath);
            proID = database.fnGetProductSort(strID);
            database.CloseDB();
        }
        DragProductToU3D.dragProductToU3D.beginDrag(proID);
    }

    /// <summary>
    /// 自定义图片拖动 拿起
    /// </summary>
    /// <param name="strID"></param>
    public void fnsendOnFingerCustomMove3D(string strID)
    {
        // This message has no id field: "x_y" is read from fields 0 and 1. On iOS the position is
        // converted with IosPositionToU3D before use.
        string[] data = strID.Split('_');
        Vector2 releasePos = new Vector2();
        releasePos.x = float.Parse(data[0]);
        releasePos.y = float.Parse(data[1]);

        if (ShareMethods.CheckPlatformIsiOS())
        {
            releasePos = ShareMethods.IosPositionToU3D(releasePos);
        }

        CHouse3D_DragObject.current.fingerBeginEventCreateUserCustomImage(releasePos);
    }

    /// <summary>
    /// 自定义图片拖动 放下
    /// </summary>
    /// <param name="strID"></param>
    public void fnsendCreateCustomObject3D(string strID)
    {
        // Here field 0 is the image id and the position follows in fields 1 and 2, e.g.
        // "img7_100_200".
        string[] data = strID.Split('_');
        Vector2 releasePos = new Vector2();
        releasePos.x = float.Parse(data[1]);
        releasePos.y = float.Parse(data[2]);

        if (ShareMethods.CheckPlatformIsiOS())
        {
            releasePos = ShareMethods.IosPositionToU3D(releasePos);
        }

        CHouse3D_DragObject.current.fingerUpEventCreateUserCustomImage(releasePos, data[0]);
    }


    /// <summary>
    /// 自定义图片 点击
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void fnsendClickCustomObject3D(string jsonvalue)
    {
        CHouse3D.cHouse3D.ModificationCustomImageTransitionData(jsonvalue);
    }

    /// <summary>
    /// 删除选中的自定义图片
    /// </summary>
    public void fnsendDeleteCustomObject3D()
    {
        CHouse3D.cHouse3D.DeleteCustomImageTransitionData();
    }

    public void fnCancelDragEnabled_True3D()
    {
        CHouse3D.cHouse3D.CancelDragEnabled_True();
    }

    public void fnCancelDragEnabled_False3D()
    {
        CHouse3D.cHouse3D.CancelDragEnabled_False();
    }

    public void fnCancelDragEnabled_True2D()
    {
        // Sets DrawRoomScript's user control flag directly, while the 3D pair above delegates to
        // CHouse3D.
        DrawRoomScript.drawRoomScript.IsUserCntrol = true;
    }

    public void fnCancelDragEnabled_False2D()
    {
        DrawRoomScript.drawRoomScript.IsUserCntrol = false;
    }

    public void fnSetHouseOwnerRequestIDToU3D(string jsonvalue)
    {
        // Calls the 2D controller without the check used by the drawing helpers, so Draw2D must be
        // present.
        Draw2D.SetHouseOwnerRequestID(jsonvalue);
    }

    public void fnShowHideInterWall3D(string state)
    {
        CHouse3D.cHouse3D.ShowHideInterWall(state);
    }

    public void fnShowHideFloor2D(string state)
    {
        Draw2D.ShowHideFacsimileImage(state);
    }

    /// <summary>
    /// ios传过来的 渲染JSON 进行解析
    /// </summary>
    public void fnCloudRenderJSON()
    {
        // Home mode builds the whole-home cloud render result; other modes build the per-room one.
        if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
        {
            CHouse3D.cHouse3D.CreateHomeModeCloudrenderResult();
        }
        else
        {
            CHouse3D.cHouse3D.CreateCloudRenderResult();
        }

    }


    /// <summary>
    /// ios 传过来的渲染状态 开始or关闭
    /// </summary>
    /// <param name="state"></param>
    public void fnSetCloudRender(string state)
    {
        CHouse3D.cHouse3D.SetCurCloudRenderStatus(state);
    }

    /// <summary>
    /// 当前使用的是全景图（或效果图）渲染
    /// </summary>
    /// <param name="state"></param>
    public void fnSetCurCloudPanorama(string state)
    {
        CHouse3D.cHouse3D.SetCurCloudPanorama(state);
    }

    /// <summary>
    /// 进入3D模式的时候自动选择全景图或者效果图
    /// </summary>
    public void fnAutoCurCloudPanorama()
    {
        // Chooses panorama or effect picture first so that fnCloudRenderJSON builds the result for
        // that choice.
        CHouse3D.cHouse3D.AutoSetCurCloudPanorama();
        fnCloudRenderJSON();
    }

    /// <summary>
    /// 显示渲染结果或全景图 清除所有
    /// </summary>
    public void fnDisplayRenderImgOrPanoramaClearAll3D()
    {
        ShareMethods.shareMethods.displayRenderImgOrPanoramaClearAll3D();
    }


    /// <summary>
    /// 关闭渲染结果或全景图的展示
    /// </summary>
    public void fnCloseRenderImgOrPanoramaDisplay3D()
    {
        ShareMethods.shareMethods.closeRenderImgOrPanoramaDisplay3D();
    }

    /// <summary>
    /// 获取场景是否改变状态
    /// </summary>
    /// <param name="info"></param>
    public void fnCheckCloudPanorama(string info)
    {
        CHouse3D.cHouse3D.checkCloudPanorama(info);
    }


    /// <summary>
    /// ios过来的 渲染进度数据
    /// </summary>
    public void fnCloudRenderProgress(string state)
    {
        // Both undo record flags are set before the message is checked, so even a message that is
        // dropped marks the scene as changed.
        CHouse2D_UndoAndRedo.isRecordHave2D = true;
        CHous3D_UndoAndRedo.isRecordHave3D = true;
        // Null, empty and strings of five characters or fewer are dropped before parsing.
        if (state == null || state == "" || state.Length <= 5)
        {
            return;
        }
        SetRenderProgressData tempData = Newtonsoft.Json.JsonConvert.DeserializeObject<SetRenderProgressData>(state);

        //需要更改image的的 progess downloadURL
        foreach (var img in ShareMethods.currentProgramData.solutionTextures)
        {
            // Only the first texture with the same cloud render id is updated. Its progress is
            // copied in every case; the URLs are copied only once progress reaches 100, so 60
            // updates progress alone while 100 also sets downLoadUrl, SmallImageUrl and
            // downLoadAllUrl.
            if (img.CloudRenderID == tempData.RenderID)
            {
                img.CloudRenderProgress = tempData.RenderProgress;
                if (tempData.RenderProgress >= 100)
                {
                    img.downLoadUrl = tempData.ImageURL;
                    img.SmallImageUrl = tempData.SmallImageURL;
                    img.downLoadAllUrl = tempData.ImageURL;
                    return;
                }
                break;
            }
        }
    }

    public void fnSetCloudPerspective(string cValue)
    {
        CHouse3D.cHouse3D.SetCurCloudPerspective(cValue);
    }

    public void SetYaoXianTypeToU3D(string cValue)
    {
        // Format is "width_marginFloor_mode". Mode "1" with a group GUID updates every entry in
        // allYaoXianDtoList that shares the group; mode "1" without a group, or any other mode,
        // updates only the selected line. Each updated entry is refreshed with false as the second
        // argument.
        string[] cString = cValue.Split('_');
        // Needs a selected 3D product carrying a FurnitureInfo3D component.
        YaoXianDto myYaoXianDto = CHouse3D.cHouse3D.currentChooseProduct.GetComponent<FurnitureInfo3D>().yaoXianDto;
        if (cString[2] == "1") //单选
        {
            if (myYaoXianDto.MyGroupGUID != null && myYaoXianDto.MyGroupGUID.Length > 0)
            {
                foreach (YaoXianDto tempYaoXian in DownloadAndCreateAssect.downloadAndCreateAssect.allYaoXianDtoList)
                {
                    if (tempYaoXian.MyGroupGUID == myYaoXianDto.MyGroupGUID)
                    {
                        tempYaoXian.Width = float.Parse(cString[0]);
                        tempYaoXian.MarginFloor = float.Parse(cString[1]);
                        DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(tempYaoXian, false);
                    }
                }
            }
            else
            {
                myYaoXianDto.Width = float.Parse(cString[0]);
                myYaoXianDto.MarginFloor = float.Parse(cString[1]);
                DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(myYaoXianDto, false);
                return;
            }
        }
        else //全选
        {
            myYaoXianDto.Width = float.Parse(cString[0]);
            myYaoXianDto.MarginFloor = float.Parse(cString[1]);
            DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(myYaoXianDto, false);
        }
    }

    public void CreateBoDaXianByStrToU3D(string cValue)
    {
        // Only "Hand" is handled. Hand drawing starts only in 3D; in 2D a toast asks the user to
        // enter 3D first and the drawing state is set back to closed.
        if (cValue == "Hand")
        {
            if (ShareMethods.is3D)
            {
                CHouse3D.cHouse3D.isBeginDrawBoDaXian = true;
                CHouse3D.cHouse3D.setBoDaXianOpenDrawState(true);
            }
            else
            {
                Instance.fnNewAlertCommonToast3DToIOS("请先进入3D,再进行手动绘制波打线", 0);
                CHouse3D.cHouse3D.isBeginDrawBoDaXian = false;
                CHouse3D.cHouse3D.setBoDaXianOpenDrawState(false);
            }
        }
    }

    public void AutoCreateBoDaXianToU3D(string cValue)
    {
        DownloadAndCreateAssect.downloadAndCreateAssect.autoCreateBoDaXianData(cValue);
    }

    /// <summary>
    /// 设置当前波打线类型
    /// </summary>
    /// <param name="cValue"></param>
    public void fnSetBoDaXianTypeToU3D(string cValue)
    {
        // The whole message is parsed as one float, e.g. "12.5".
        Draw3D.SetCurrentBoDaXianLength(float.Parse(cValue));
    }

    /// <summary>
    /// 设置地砖、波打线 地面大小
    /// </summary>
    /// <param name="cValue"></param>
    public void CiZhuanGuiGeToU3D(string cValue)
    {
        // Three cases by the selected object's tag: a room floor, a bodaxian zone, or anything
        // else handled as wall or yaoxian material. With no selection nothing happens.
        if (Draw3D.currentChooseProduct != null && Draw3D.currentChooseProduct.tag == "Floor")
        {
            CHouse2D_UndoAndRedo.isRecordHave2D = true;


            // The floor object's name is the room GUID; the undo entry and UV change happen only
            // when the room already has a floor texture.
            RoomDto room = ShareMethods.GetRoomDtoDataByGUID(Draw3D.currentChooseProduct.name);
            if (room.floorTextureID != null && room.floorTextureID.Length > 0)
            {
                CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeFloorTexture, room, null, null, null, cValue);
                ShareMethods.SetNewFloorUVMeshChange(Draw3D.currentChooseProduct, cValue);
            }
        }
        else if (Draw3D.currentChooseProduct != null && Draw3D.currentChooseProduct.tag == "boDaXianFenQu")
        {
            CHouse2D_UndoAndRedo.isRecordHave2D = true;
            BoDaXianDto bodaxian = Draw3D.currentChooseProduct.GetComponent<FurnitureInfo3D>().boDaXianDto;
            if (bodaxian.FloorTex != null && bodaxian.FloorTex.ProductID != null)
            {
                CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeFloorTexture, null, bodaxian, null, null, cValue);
                // The floor texture's product id picks the UV routine: ids above
                // ShareMethods.newDizhuanID use SetNewFloorUVMeshChange, others
                // SetFloorUVMeshChange. int.Parse throws when the id is not numeric.
                if (int.Parse(bodaxian.FloorTex.ProductID) > ShareMethods.newDizhuanID)
                {
                    ShareMethods.SetNewFloorUVMeshChange(Draw3D.currentChooseProduct, cValue);
                }
                else
                {
                    ShareMethods.SetFloorUVMeshChange(Draw3D.currentChooseProduct, cValue);
                }
            }
        }
        else if (Draw3D.currentChooseProduct != null)
        {
            CHouse2D_UndoAndRedo.isRecordHave2D = true;

            // Values containing "1_" get a trailing "_0", so "1_600_600" becomes "1_600_600_0".
            // Contains also matches "11_" or "21_" anywhere in the string, not only a leading
            // "1_".
            if (cValue.Contains("1_"))
            {
                cValue = cValue + "_0";
            }

            // For a wall the undo entry uses the wall data found by the parent object's name, so
            // that parent name must be the wall GUID.
            if (Draw3D.currentChooseProduct != null && Draw3D.currentChooseProduct.transform.parent != null && Draw3D.currentChooseProduct.CompareTag("Wall"))
            {
                RoomWallDto wall = ShareMethods.GetWallDataByGUID(Draw3D.currentChooseProduct.transform.parent.name);
                CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeWallTexture, wall, null, null, cValue, null);
            }
            else if (Draw3D.currentChooseProduct != null && Draw3D.currentChooseProduct.CompareTag("yaoxianfenqu") && Draw3D.currentChooseProduct.GetComponent<FurnitureInfo3D>() != null && Draw3D.currentChooseProduct.GetComponent<FurnitureInfo3D>().yaoXianDto != null)
            {
                // For a yaoxian zone the current yaoxian is serialized before the change, giving
                // undo a snapshot of the old state.
                YaoXianDto yaoxian = Draw3D.currentChooseProduct.GetComponent<FurnitureInfo3D>().yaoXianDto;
                List<string> yaoxianStr = new List<string>();
                yaoxianStr.Add(Newtonsoft.Json.JsonConvert.SerializeObject(yaoxian));
                CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeYaoXianWallTexture, null, null, null, null, yaoxianStr);
            }
            // Applied to every selection in this branch, whether or not an undo entry was recorded
            // above.
            ShareMethods.SetYaoxianUVMeshChange(Draw3D.currentChooseProduct, cValue);
        }
    }

    #region 3D小模型换材质
    public void MiniModelMaterialChange(string value)
    {
    }

    #endregion

    /// <summary>
    /// 贴花大小
    /// </summary>
    /// <param name="cValue"></param>
    public void SolriRelGuiGeTo3D(string cValue)
    {
        // Works on the selected product of the active view; ShareMethods.is3D picks the 3D or 2D
        // selection.
        GameObject _solriRel = null;
        if (ShareMethods.is3D)
        {
            _solriRel = CHouse3D.cHouse3D.currentChooseProduct;
        }
        else
        {
            _solriRel = DrawRoomScript.drawRoomScript.currentChooseProduct;
        }

        if (_solriRel != null)
        {
            // Field 0 selects the operation: 0 nudge by direction, 1 size (width, length), 2
            // angle, 3 texture (package, texture), 4 copy, 5 mirror, 6 delete. "1_60_40" sets
            // width 60 and length 40.
            string[] strValues = cValue.Split('_');
            float move_X = 0;
            float move_Y = 0;
            // An unknown direction word leaves both offsets at 0, and setSolriRelPos is still
            // called with them.
            if (strValues[0] == "0")
            {
                string keyCode = strValues[1];
                if (keyCode == "up")
                {
                    move_Y = 1;
                }
                else if (keyCode == "down")
                {
                    move_Y = -1;
                }
                else if (keyCode == "left")
                {
                    move_X = -1;
                }
                else if (keyCode == "right")
                {
                    move_X = 1;
                }
                DownloadAndCreateAssect.downloadAndCreateAssect.setSolriRelPos(_solriRel, move_X, move_Y);
            }
            else if (strValues[0] == "1")
            {
                float width = float.Parse(strValues[1]);
                float length = float.Parse(strValues[2]);
                DownloadAndCreateAssect.downloadAndCreateAssect.setSolriRelSize(_solriRel, width, length);
            }
            else if (strValues[0] == "2")
            {
                float angle = float.Parse(strValues[1]);
                DownloadAndCreateAssect.downloadAndCreateAssect.setSolriRelAngle(_solriRel, angle);
            }
            else if (strValues[0] == "3")
            {
                string package = strValues[1];
                string texture = strValues[2];
                DownloadAndCreateAssect.downloadAndCreateAssect.setSolriRelTexture(_solriRel, package, texture);
            }
            else if (strValues[0] == "4")
            {
                // Copying runs as a coroutine started on this controller.
                StartCoroutine(ChangeProduct.Instance.FurnitureCopyTo(_solriRel, ShareMethods.is3D));
            }
            else if (strValues[0] == "5")
            {
                string type = strValues[1];
                ChangeProduct.Instance.FurnitureMirrorImage(type, _solriRel, ShareMethods.is3D, true);
            }
            else if (strValues[0] == "6")
            {
                ChangeProduct.Instance.DeleteFurniture(_solriRel, true, ShareMethods.is3D);
            }
        }
    }

    /// <summary>
    /// 设置当前贴图质量
    /// </summary>
    /// <param name="textureQuality"></param>
    public void fnSetTextureQualityToU3D(string textureQuality)
    {
        // Format is "quality_source". Nothing happens when the quality is unchanged; "iOSSet"
        // stores it and refreshes all textures, "U3DGet" only stores it. A message without an
        // underscore throws once the quality differs.
        string[] curValue = textureQuality.Split('_');
        if (ShareMethods.shareMethods.curTextureQuality != curValue[0])
        {
            ShareMethods.shareMethods.curTextureQuality = curValue[0];
            if (curValue[1] == "iOSSet")
            {
                CHouse3D.cHouse3D.refreshTextureByCurTextureQuality();
            }
            else if (curValue[1] == "U3DGet")
            {

            }
        }
    }

    public void fnSetMatRefreshPro()
    {
        // Copies the selected mini model's material changes to every other live object of the same
        // product in the clicked room, recording the old states for undo. Products are checked
        // first, then doors, holes and windows.
        if (CHouse3D.cHouse3D.currentChooseProduct != null)
        {
            // Both lookups go by GUID; the selected object's name is used as its GUID.
            var roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            var prodto = ShareMethods.GetProductDataByGUID(CHouse3D.cHouse3D.currentChooseProduct.name);
            if (prodto != null && prodto.isMiniVersion)
            {
                List<string> oldPros = new List<string>();
                foreach (var pro3dguid in roomDto.RoomProductDtoGUIDList)
                {
                    if (pro3dguid != prodto.gUID)
                    {
                        var otherPro = ShareMethods.GetProductDataByGUID(pro3dguid);
                        // Skips deleted items (DeleteStatus not 0) and items without a 3D object,
                        // so with three matching chairs in the room, selecting one updates the
                        // other two.
                        if (otherPro != null && otherPro.DeleteStatus == 0 && prodto.productID == otherPro.productID)
                        {
                            var otherPro3dobj = ShareMethods.GetProduct3DGObj(otherPro.gUID);
                            if (otherPro3dobj != null)
                            {
                                // The old state is serialized before it is changed so undo can
                                // restore it.
                                oldPros.Add(Newtonsoft.Json.JsonConvert.SerializeObject(otherPro));
                                // Each target gets its own new list object, so later additions or
                                // removals on one list do not affect another.
                                otherPro.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>(prodto.miniModelChangeMat);
                                ShareMethods.shareMethods.miniModelChangMaterial.setMiniModelMatByData(otherPro3dobj, otherPro.miniModelChangeMat, otherPro.productID);
                            }
                        }
                    }
                }
                CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.SetMatRefreshPro, prodto, oldPros, null, null, null);
                // Status 1 is used for success here; the failure toasts below use 0.
                Instance.fnNewAlertCommonToast3DToIOS("更新成功", 1);
            }
            else
            {
                var doorDto = ShareMethods.GetDoorDataByGUID(CHouse3D.cHouse3D.currentChooseProduct.name);
                var holeDto = ShareMethods.GetHoleDataByGUID(CHouse3D.cHouse3D.currentChooseProduct.name);
                var windoDto = ShareMethods.GetWindowDataByGUID(CHouse3D.cHouse3D.currentChooseProduct.name);
                if (doorDto != null && doorDto.isMiniVersion)
                {
                    List<string> oldPros = new List<string>();
                    // Doors, holes and windows live on walls, so the room's wall GUID list limits
                    // the search to walls of the clicked room.
                    foreach (var wall in ShareMethods.currentProgramData.WallList)
                    {
                        if (roomDto.WallGUIDList.Contains(wall.gUID))
                        {
                            foreach (var door in wall.WallDoorList)
                            {
                                // Items match by door product id; holes and windows below use the
                                // same field.
                                if (doorDto.gUID != door.gUID && door != null && door.DeleteStatus == 0 && doorDto.doorProductID == door.doorProductID)
                                {
                                    var door3dobj = ShareMethods.GetWinAndDoor3DGObj(door.gUID);
                                    if (door3dobj != null)
                                    {
                                        oldPros.Add(Newtonsoft.Json.JsonConvert.SerializeObject(door));
                                        door.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>(doorDto.miniModelChangeMat);
                                        ShareMethods.shareMethods.miniModelChangMaterial.setMiniModelMatByData(door3dobj, door.miniModelChangeMat, door.doorProductID);
                                    }
                                }
                            }
                        }
                    }
                    CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.SetMatRefreshPro, null, oldPros, doorDto, null, null);
                    Instance.fnNewAlertCommonToast3DToIOS("更新成功", 1);
                }
                else if (holeDto != null && holeDto.isMiniVersion)
                {
                    List<string> oldPros = new List<string>();
                    foreach (var wall in ShareMethods.currentProgramData.WallList)
                    {
                        if (roomDto.WallGUIDList.Contains(wall.gUID))
                        {
                            foreach (var hole in wall.WallHoleList)
                            {
                                if (holeDto.gUID != hole.gUID && hole != null && hole.DeleteStatus == 0 && holeDto.doorProductID == hole.doorProductID)
                                {
                                    var door3dobj = ShareMethods.GetWinAndDoor3DGObj(hole.gUID);
                                    if (door3dobj != null)
                                    {
                                        oldPros.Add(Newtonsoft.Json.JsonConvert.SerializeObject(hole));
                                        hole.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>(holeDto.miniModelChangeMat);
                                        ShareMethods.shareMethods.miniModelChangMaterial.setMiniModelMatByData(door3dobj, hole.miniModelChangeMat, hole.doorProductID);
                                    }
                                }
                            }
                        }
                    }
                    CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.SetMatRefreshPro, null, oldPros, null, null, holeDto);
                    Instance.fnNewAlertCommonToast3DToIOS("更新成功", 1);
                }
                else if (windoDto != null && windoDto.isMiniVersion)
                {
                    List<string> oldPros = new List<string>();
                    foreach (var wall in ShareMethods.currentProgramData.WallList)
                    {
                        if (roomDto.WallGUIDList.Contains(wall.gUID))
                        {
                            foreach (var win in wall.WallWindowList)
                            {
                                if (windoDto.gUID != win.gUID && win != null && win.DeleteStatus == 0 && windoDto.doorProductID == win.doorProductID)
                                {
                                    var window3dobj = ShareMethods.GetWinAndDoor3DGObj(win.gUID);
                                    if (window3dobj != null)
                                    {
                                        oldPros.Add(Newtonsoft.Json.JsonConvert.SerializeObject(win));
                                        win.miniModelChangeMat = new List<RoomProductMiniModelChangeMat>(windoDto.miniModelChangeMat);
                                        ShareMethods.shareMethods.miniModelChangMaterial.setMiniModelMatByData(window3dobj, win.miniModelChangeMat, win.doorProductID);
                                    }
                                }
                            }
                        }
                    }
                    CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.SetMatRefreshPro, null, oldPros, null, windoDto, null);
                    Instance.fnNewAlertCommonToast3DToIOS("更新成功", 1);
                }
                else
                {
                    // Reached when the selection is neither a product nor a door, hole or window
                    // with the mini version flag.
                    Instance.fnNewAlertCommonToast3DToIOS("应用失败,请重新尝试", 0);
                }
            }
        }
        else
        {
            Instance.fnNewAlertCommonToast3DToIOS("应用失败,请重新尝试", 0);
        }
    }

    /// <summary>
    /// 获取模型mesh数量
    /// </summary>
    /// <param name="debugMode"></param>
    public void fnBaseCompileModelSetList(string debugMode)
    {
        CHouse3D.cHouse3D.GetModelMeshCountList(debugMode);
    }

    /// <summary>
    /// IO8 照片保存至本地后返回本地存放路径
    /// </summary>
    /// <param name="imagePath"></param>
    public void fnUploadImage(string imagePath)
    {
        // Phones: web URLs and empty paths only hide the loading indicator, while a local file
        // path hides it and uploads the image. iPad does nothing, and desktop passes local paths
        // to the real-scale handler.
        if (ShareMethods.curDeviceType == MyDeviceType.iPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
        {
            if (!String.IsNullOrEmpty(imagePath))
            {
                if (!String.IsNullOrEmpty(imagePath))
                {
                    if (imagePath.ToLower().StartsWith("https://") || imagePath.ToLower().StartsWith("http://"))
                    {
                        CUserInterface.fnSetLoading("0");
                        return;
                    }
                }
                CUserInterface.fnSetLoading("0");
                MobileController.Instance.UploadImage(imagePath);
            }
            else
            {
                CUserInterface.fnSetLoading("0");
            }
        }
        else if (ShareMethods.curDeviceType == MyDeviceType.iPad)
        {

        }
        else if (ShareMethods.curDeviceType == MyDeviceType.Windows || ShareMethods.curDeviceType == MyDeviceType.MacOS)
        {
            if (!String.IsNullOrEmpty(imagePath))
            {
                if (!imagePath.ToLower().StartsWith("https://") && !imagePath.ToLower().StartsWith("http://"))
                {
                    UnityToPC.unityToPC._UserFacsimileRealScaleEnd(imagePath);
                }
            }
        }

    }

    public void fnClickHomePageLevel()
    {
        // Tells the host whether the current solution has modification records.
        CUserInterface.fnModifyRecordMessage(ShareMethods.IsHaveModifyRecord());
    }

    /// <summary>
    /// 通知更新户型有更新
    /// </summary>
    public void fnSolutionIsChangedToHost()
    {
        CUserInterface.fnSolutionIsChanged();
    }

    /// <summary>
    /// ipad专用-》座椅报表
    /// </summary>
    public void fnPrintInventoryData()
    {
        CUserInterface.fnPrintInventoryDataToIos(CHouse3D.cHouse3D.RequestPrintInventoryData());
    }

    /// <summary>
    /// ipad端专用 收藏
    /// </summary>
    public void fnBuyProductsData()
    {
        CUserInterface.fnBuyProductsDataToiOS(CHouse3D.cHouse3D.RequestBuyProductsData());
    }

    /// <summary>
    /// 拿起拖动家具时的坐标和产品编号
    /// </summary>
    /// <param name="strID"></param>
    public void fnUserMovingEvent3D(string strID)
    {
        string[] data = strID.Split('_');
        Vector2 movePos = new Vector2();
        // No id field: the position comes from fields 0 and 1, so "10_20" moves the drag to (10,
        // 20) with the 3D flag set.
        movePos.x = float.Parse(data[0]);
        movePos.y = float.Parse(data[1]);
        DragProductToU3D.dragProductToU3D.moveDrag(movePos, true);
    }

    #region 3D点击获取对应Topbar位置坐标

    public void fnUserModifyProduce3D(string strMessage)
    {
        CHouse3D.cHouse3D.Modification3DHouseParams(strMessage);
    }

    public void fnUserModifyWinAndDoor3D(string strMessage)
    {

        // Window and door edits need a 3D selection, whose object name identifies the item.
        GameObject winAndDoor = CHouse3D.cHouse3D.currentChooseProduct;
        if (winAndDoor == null)
        {
            return;
        }

        CHouse3D.cHouse3D.Modification3DHouseWinDoor(strMessage, winAndDoor.name);
    }

    #endregion

    #region 保存方案是否自动弹出保存成功消息

    public void fnModifySaveDataBaseTo(string strMessage)
    {
        // All rooms are closed before the save starts.
        AccurateDrawShareMathods.current.AllRoomIsClosed();

        // Any non-zero DisplayType is stored as 1, so 0 stays 0 and 3 becomes 1. AutoClickSave is
        // true only for the value 1.
        SaveDataBaseDto saveData = SaveDataBaseDto.toObject(strMessage);
        if (saveData.DisplayType == 0)
        {
            ShareMethods.currentProgramData.DisplayType = 0;
        }
        else
        {
            ShareMethods.currentProgramData.DisplayType = 1;
        }
        ShareMethods.currentProgramData.IsShowSaveSucMsg = saveData.IsShowSaveSucMsg;
        bool AutoClickSave = false;
        if (saveData.AutoClickSave == 1)
        {
            AutoClickSave = true;
        }

        // The save runs as a coroutine; the first two flags are false here.
        StartCoroutine(Draw2D.SaveProgramDataToJson(false, false, AutoClickSave));
    }



    #endregion

    #region 传图片路径地址到U3D（调用了facsimileImageFilePath函数）
    //传图片路径地址到U3D
    public void facsimileImageFilePathTo2D(string strMessage)
    {
       // Switches the 2D controller to version 1 before the image path is loaded.
       Draw2D.changeVersionTo1();
        StartCoroutine(Draw2D.facsimileImageFilePath2(strMessage, true));
    }

    public void iPadFacsimileImageFilePathTo2D(string strMessage)
    {
        // Closes the draw-way panel if it is open; a fresh solution is then created on every call.
        DrawWayPanel win = HouseUIManger.Instance.DrawWay;
        if (win != null)
        {
            win.Close();
        }

        // Json.NET returns null for a JSON null message, and every later use of playInfo is
        // guarded for that.
        PlayU3DData playInfo = JsonConvert.DeserializeObject<PlayU3DData>(strMessage);

        //每次都生成新方案
        string guid = System.Guid.NewGuid().ToString();
        // Random.Range with integers excludes the maximum, so the value falls in 100 to 9999 and
        // is negated to -9999 to -100; a non-zero id from the host replaces it.
        int newhouseID = -UnityEngine.Random.Range(100, 10000);
        if (playInfo != null && playInfo.houseLayoutSolutionID != 0)
        {
            newhouseID = playInfo.houseLayoutSolutionID;
        }
        // Replaces the current program data, so the previous solution's state is dropped here.
        ShareMethods.currentProgramData = HouseLayoutSolutionDto.createHouseLayoutSolution(newhouseID, guid);

        if (playInfo != null)
        {
            // The host's ProviderVersion sets the provider type, basic provider type and provider
            // version alike.
            ShareMethods.currentProgramData.ProviderType = playInfo.ProviderVersion;
            ShareMethods.currentProgramData.basicsProviderType = playInfo.ProviderVersion;
            ShareMethods.currentProgramData.ProviderVersion = playInfo.ProviderVersion;

            // Client GUID and solution name are kept only when non-empty.
            if (!string.IsNullOrEmpty(playInfo.ClientGUID))
            {
                ShareMethods.currentProgramData.ClientGUID = playInfo.ClientGUID;
            }

            if (!string.IsNullOrEmpty(playInfo.HouseLayoutSolutionName))
            {
                ShareMethods.currentProgramData.name = playInfo.HouseLayoutSolutionName;
            }
            DrawRoomScript.drawRoomScript.UserCompanyRange = playInfo.UserCompanyRange;
        }
        // The owner request id is taken from DrawRoomScript rather than from the message.
        ShareMethods.currentProgramData.HouseOwnerRequestID = DrawRoomScript.drawRoomScript.HouseOwnerRequestID;


        Draw2D.changeVersionTo1();
        // The image path is loaded only when the host sent usable play data.
        if (playInfo != null)
        {
            StartCoroutine(Draw2D.facsimileImageFilePath2(playInfo.iPadFacsimileImageFilePath, true));
        }
    }

    public void OpenFacimileWithPath(string path)
    {
        // On phones the mobile draw-way window is closed and the facsimile panels opened before
        // CombineInfo; other devices only call CombineInfo.
        if (ShareMethods.curDeviceType == MyDeviceType.Android || ShareMethods.curDeviceType == MyDeviceType.iPhone)
        {
            MobileDrawWay.GetWindow<MobileDrawWay>().Close();
            CUserInterface.userInterface.facsimileImageFilePath(path);
            MobileFacsimilePanel.GetWindow<MobileFacsimilePanel>().Open();
            MobileTopBtnPanel.GetWindow<MobileTopBtnPanel>().OpenWithType(OpenType.Fasmile);
            MobileTipPanel.GetWindow<MobileTipPanel>().FascimileTip.SetActive(true);
        }
        PanelManger.CombineInfo(1, null);
    }

    #endregion

    public void fnChangeShowLinMoDiTuStatusToMobile(string jsonStr)
    {
        CUserInterface.fnChangeShowLinMoDiTuStatus(jsonStr);
    }

    #region 传图片实际大小到2D(调用了facsimileChooseProportion函数)
    public void fnFacsimileRealScaleTo2D(string strMessage)
    {
        Draw2D.facsimileChooseProportion(strMessage, 0);
    }
    #endregion

    #region 传图片点击结束扫描
    public void facsimileScanningEnd(string strMessage)
    {
        DrawRoomScript.drawRoomScript.ReadOpenCVJson(strMessage);
    }
    #endregion

    public void closeFacsimileScanningStatus(string strMessage)
    {
        // Scanning stops for any message; "2" also clears the OpenCV data, while "1" only stops.
        DrawRoomScript.drawRoomScript.isBeginFacsimileScanning = false;
        if (strMessage == "1")//是关闭扫描状态
        {
        }
        else if (strMessage == "2")
        {
            DrawRoomScript.drawRoomScript.clearOpenCVData();
        }
    }

    #region 自由绘制房间结束
    public void fnUserDrawRectRoom_End(string jsonstr)
    {
        Draw2D.SetRoomLocation(jsonstr);

    }
    #endregion

    public void fnChangeTiJiaoXianAndDingXianHeight(string jsonstr)
    {
        // Integer division: "125" becomes 12 and "9" becomes 0. int.Parse throws on non-numeric
        // text.
        CHouse3D.cHouse3D.ChangeTiJiaoXianAndDingXianHeight(int.Parse(jsonstr) / 10, true);
    }
    public void fnDeleteTiJiaoXianAndDingXian()
    {
        CHouse3D.cHouse3D.DeleteTiJiaoXianAndDingXian(true);
    }

    public void fnUndoOrRedoOperation(UndoOrRedoStatus status)
    {
        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.UndoOrRedoOperation(status);
    }
    public void fnUndoOrRedoOperation3D(UndoOrRedoStatus status)
    {
        CHous3D_UndoAndRedo.Instance.UndoOrRedoOperation(status);
    }


    /// <summary>
    /// Reports to the host whether the plan has walls and whether a usable facsimile image is
    /// present.
    /// </summary>
    public void fnGoto3DIsHaveWall3D()
    {
        IsGoto3D _isGotoData = new IsGoto3D();
        if (GlobalObject.facsimileTexture != null)
        {
            // IsFacimile is set only when a facsimile texture exists, and is true only when the
            // solution has a facsimile image name and its loading did not fail; otherwise it keeps
            // IsGoto3D's default.
            _isGotoData.IsFacimile = ((string.IsNullOrEmpty(ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.facsimileImagename)) || (DrawRoomScript.drawRoomScript.FailedLoadFas)) ? false : true;
        }
        _isGotoData.IsHaveWall = ShareMethods.CurrentHouseIsHaveWall();

        CUserInterface.fnReturnCurrentHouseIsHaveWall(JsonConvert.SerializeObject(_isGotoData));
    }

    public void fnGoto3DIsFacimileU3D()
    {
        IsGoto3D _isGotoData = new IsGoto3D();
        if (GlobalObject.facsimileTexture != null)
        {
            // Same facsimile test as fnGoto3DIsHaveWall3D, sent without the wall check.
            _isGotoData.IsFacimile = ((string.IsNullOrEmpty(ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.facsimileImagename)) || (DrawRoomScript.drawRoomScript.FailedLoadFas)) ? false : true;
        }
        CUserInterface.fnReturnCurrentHouseIsFacimile(JsonConvert.SerializeObject(_isGotoData));
    }
    public void fnSetFasimileTexture(string URL)
    {
        // The same URL is stored as both the V2 image name and the V2 download URL, then the
        // facsimile check is run again.
        ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.facsimileImagenameV2 = URL;
        ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.downLoadUrlV2 = URL;
        CUserInterface.userInterface.fnGoto3DIsFacimile();
    }



    public void fnShowHideAreaLabel3D(string jsonvalue)
    {
        // Only "show" and "hide" are handled.
        if (jsonvalue == "show")
        {
            Draw2D.ShowAreaRulers();
        }
        else if (jsonvalue == "hide")
        {
            Draw2D.HideAreaRulers();
        }
    }

    public void fnChangeNameAndAddress3D(string jsonvalue)
    {
        Draw2D.ChangeNameAndAddress(jsonvalue);
    }

    public void fnFavoriteGroupToU3D()
    {
        // Uses the 3D selection in 3D and the 2D selection otherwise; the object name is passed as
        // the group key.
        if (ShareMethods.is3D)
        {
            if (CHouse3D.cHouse3D.currentChooseProduct != null)
            {
                GroupController.Instance.returnHostFavoritesGroupData(CHouse3D.cHouse3D.currentChooseProduct.name);
            }
        }
        else
        {
            if (Draw2D.currentChooseProduct != null)
            {
                GroupController.Instance.returnHostFavoritesGroupData(Draw2D.currentChooseProduct.name);
            }
        }

    }

    public void fnGetCurrentAroundDataToU3D()
    {
        Draw2D.TapCurrentAroundData();
    }

    public void fnFavoriteGroupEndToU3D(string jsonvalue)
    {
        GroupController.Instance.favoritesGroupSuccess(jsonvalue);
    }

    #region 环绕桌椅

    /// <summary>
    /// Coroutine that adds chairs around the selected table. GUIDs of all live products and groups
    /// are captured before creation and compared afterwards, so only items created here go into one
    /// undo entry.
    /// </summary>
    public IEnumerator fnCreateAroundToU3d(string jsonvalue)
    {
        CHouse2D_UndoAndRedo.isRecordHave2D = true;
        ShareMethods.shareMethods.AddLogStrMessage("fnCreateAroundToU3d jsonvalue = " + jsonvalue, false);

        HouseProAround houseAround = JsonConvert.DeserializeObject<HouseProAround>(jsonvalue);
        // AroundType is a comma-separated list of angles such as "0,90,180"; one creation call
        // runs per angle and is awaited before the next.
        string[] currentArounds = houseAround.AroundType.Split(',');
        string mainProName = null;
        // In 3D the main product name is the selection name up to its first underscore; in 2D the
        // whole name is used. The 2D branch is also taken in 3D mode when nothing is selected in
        // 3D.
        if (ShareMethods.is3D && CHouse3D.cHouse3D.currentChooseProduct != null && !string.IsNullOrEmpty(CHouse3D.cHouse3D.currentChooseProduct.name))
        {
            string[] strData = CHouse3D.cHouse3D.currentChooseProduct.name.Split('_');

            if (strData.Length >= 1)
            {
                mainProName = strData[0];
            }
        }
        else if (DrawRoomScript.drawRoomScript.currentChooseProduct != null)
        {
            mainProName = DrawRoomScript.drawRoomScript.currentChooseProduct.name;
        }
        ShareMethods.shareMethods.AddLogStrMessage("fnCreateAroundToU3d 2", false);

        List<string> oldPros = new List<string>();
        List<string> oldGroups = new List<string>();
        foreach (var pro in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            // DeleteStatus 1 marks deleted items, which are left out of the snapshot.
            if (pro != null && pro.DeleteStatus != 1 && !oldPros.Contains(pro.gUID))
            {
                oldPros.Add(pro.gUID);
            }
        }
        foreach (var pro in ShareMethods.currentProgramData.groupProductList)
        {
            if (pro != null && pro.DeleteStatus != 1 && !oldGroups.Contains(pro.GUID))
            {
                oldGroups.Add(pro.GUID);
            }
        }

        if (mainProName != null)
        {
            foreach (string aroundAngle in currentArounds)
            {
                // Convert.ToInt32 throws for non-integer angles such as "45.5".
                int currentAngle = Convert.ToInt32(aroundAngle);
                // Spacings are divided by ShareMethods.furnitureScale and truncated to int; a null
                // mainProName skips creation entirely.
                yield return Draw2D.CreateSurroundDeskChair(mainProName, houseAround.AroundProID, houseAround.AroundProNum, (int)(houseAround.AroundProSpace / ShareMethods.furnitureScale), (int)(houseAround.MainProSpace / ShareMethods.furnitureScale), currentAngle);
            }
        }

        List<RoomProductDto> pros = new List<RoomProductDto>();
        List<HouseGroupProduct> groups = new List<HouseGroupProduct>();

        // Anything live that is not in the snapshot was created by the loop above.
        foreach (var pro in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (pro != null && pro.DeleteStatus != 1 && !oldPros.Contains(pro.gUID))
            {
                if (!pros.Contains(pro))
                {
                    pros.Add(pro);
                }
            }
        }
        foreach (var pro in ShareMethods.currentProgramData.groupProductList)
        {
            if (pro != null && pro.DeleteStatus != 1 && !oldGroups.Contains(pro.GUID))
            {
                if (!groups.Contains(pro))
                {
                    groups.Add(pro);
                }
            }
        }
        // No undo entry is written when nothing was created. The 3D and 2D undo calls take the new
        // groups and products in different parameter positions.
        if (pros.Count > 0 || groups.Count > 0)
        {
            if (ShareMethods.is3D)
            {
                CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddAroundChair, null, groups, null, pros, null);
            }
            else
            {
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.CreateAround, groups, pros, null, null, null);
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("fnCreateAroundToU3d 3", false);
    }

    public void fnChangeAroundRadianToU3d(string jsonvalue)
    {
        if (ShareMethods.is3D)
        {
            if (Draw3D.currentChooseProduct != null)
            {
                ChangeProduct.Instance.ChangeSurroundDeskChairRadian(Draw3D.currentChooseProduct.name.Split('_')[0], (float)Convert.ToDouble(jsonvalue), true);
            }
        }
        else
        {
            if (Draw2D.currentChooseProduct != null)
            {
                ChangeProduct.Instance.ChangeSurroundDeskChairRadian(Draw2D.currentChooseProduct.name, (float)Convert.ToDouble(jsonvalue), true);
            }
        }
    }

    #endregion

    public void fnDrawDrawWallComplete(string jsonvalue)
    {
        CUserInterface.fnDrawDrawWallComplete2DtoIOS(jsonvalue);
    }

    public void fnFacsimileRealScaleEnd(string jsonvalue)
    {
        CUserInterface.fnFacsimileRealScaleEndIOS(jsonvalue);
    }

    public void fnLoadFacsimileImageEnd()
    {
        CUserInterface.fnLoadFacsimileImageEndIOS();
    }

    public void fnUserChickEvent2D(string strJSON)
    {
        CUserInterface.fnUserChickEvent2DtoIOS(strJSON);
    }

    public void fnDoubleClickPros(string strJSON)
    {
        CUserInterface.fnDoubleClickProsToIOS(strJSON);
    }

    public void uiSelectDesignHouseLayoutInfo(string strJSON)
    {
        CUserInterface.DesignHouseLayoutInfoToPlantform(strJSON);
    }

    public void fnYeZhuGuideChangeDragAlert(string strJSON)
    {
        CUserInterface.fnYeZhuGuideChangeDragAlerttoIOS(strJSON);
    }

    /// <summary>
    /// 将房间保存到本地数据库
    /// </summary>
    /// <param name="strJSON"></param>
    public void fnUserChickEventSaveProgramData(string strJSON)
    {
        CUserInterface.fnUserHouseSaveToDataBasetoIOS(strJSON);
    }

    /// <summary>
    /// 将房间保存到本地数据库
    /// </summary>
    /// <param name="strJSON"></param>
    public void fnEnterDecoSaveProgramData(string strJSON)
    {
        CUserInterface.fnEnterDecoSaveProgramDatatoIOS(strJSON);
    }

    /// <summary>
    /// 输入框选中
    /// </summary>
    public void fnInputNumberState()
    {
        CUserInterface.fnInputNumberStatetoIOS();
    }

    public void fnUserChickEvent3D(string strJSON)
    {
        CUserInterface.fnUserChickEvent3DtoIOS(strJSON);
    }

    public void fnUserClickSolriRelEvent3D(string strJson)
    {
        CUserInterface.fnUserClickEventSolriRel3DtoIOS(strJson);
    }

    public void fnUserClickSolriRelEvent2D(string strJson)
    {
        CUserInterface.fnUserClickEventSolriRel3DtoIOS(strJson);
    }

    public void fnUserChickEventSucai3D(string strJSON)
    {
        CUserInterface.fnUserChickEventSucaiToIOS(strJSON);
    }

    public void fnUserChickTiJiaoXianAndDingXian(string strJSON)
    {
        CUserInterface.fnUserChickTiJiaoXianAndDingXian3DtoIOS(strJSON);
    }

    public void fnUserChickEventHole3D(string strJSON)
    {
        CUserInterface.fnUserChickEventHole3DtoIOS(strJSON);
    }

    /// <summary>
    /// ios 点击吊顶样板间的扣板 
    /// </summary>
    /// <param name="strJSON"></param>
    public void fnUserChickEventFurredCeiling3D(string strJSON)
    {
        CUserInterface.fnUserChickEventFurredCeiling3DtoIOS(strJSON);
    }

    /// <summary>
    /// ios 点击吊顶样板间的灯槽 
    /// </summary>
    /// <param name="strJSON"></param>
    public void fnUserChickEventCeilingLight3D(string strJSON)
    {
        CUserInterface.fnUserChickEventCeilingLight3DtoIOS(strJSON);
    }

    /// <summary>
    /// ios 点击吊顶样板间的雕刻线 
    /// </summary>
    /// <param name="strJSON"></param>
    public void fnUserChickEventSculpture3D(string strJSON)
    {
        CUserInterface.fnUserChickEventSculpture3DtoIOS(strJSON);
    }

    /// <summary>
    /// ios 点击吊顶样板间的扣板 
    /// </summary>
    /// <param name="strJSON"></param>
    public void fnUserChickEventShadow3D(string strJSON)
    {
        CUserInterface.fnUserChickEventShadow3DtoIOS(strJSON);
    }

    public void fnUserChickEventYaoXian3D(string strJson)
    {
        CUserInterface.fnUserChickEventYaoXian3DtoIOS(strJson);
    }

    public void fnUserChickEventWallDecor3D(string strJSON)
    {
        CUserInterface.fnUserChickEventWallDecor3DtoIOS(strJSON);
    }

    public void fnUserChickEventCustomImage3D(string strJSON)
    {
        CUserInterface.fnUserChickEventCustomImage3DtoIOS(strJSON);
    }


    public void fnUserClickMapGoto2D()
    {
        CUserInterface.fnUserClickMapGoto2D();
    }

    public void fnUserClickMapGoto3D()
    {
        CUserInterface.fnUserClickMapGoto3D();
    }

    public void ListeningLogMessage(string strJSON)
    {
        CUserInterface.fnListeningLogMessage(strJSON);
    }

    public void fnClearCurrentProgramDataTo3D(string strMessage)
    {
        if (CHouse3D.cHouse3D != null)
        {
            if (strMessage == "QuitUnity")
            {
                StartCoroutine(CHouse3D.cHouse3D.ClearCurrentProgramData(true, strMessage));
            }
            else
            {
                StartCoroutine(CHouse3D.cHouse3D.ClearCurrentProgramData(false, strMessage));
            }
        }
    }

    public void fnUserDrawRectRoomEnd(string jsonvalue)
    {
        CUserInterface.fnUserDrawRectRoomEndToIOS(jsonvalue);
    }

    public void fnUserDrawPoint()
    {
        // On phones the message is forwarded only while the top panel is missing or in draw mode;
        // other devices always forward it.
        if (ShareMethods.curDeviceType == MyDeviceType.iPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
        {
            if (MobileTopBtnPanel.GetWindow<MobileTopBtnPanel>() == null || MobileTopBtnPanel.GetWindow<MobileTopBtnPanel>().getOpenType() == OpenType.Draw)
            {
                CUserInterface.fnUserDrawPointAddedNewRoom();
            }
        }
        else
        {
            CUserInterface.fnUserDrawPointAddedNewRoom();
        }
    }

    public void fnUserHouseNull(string jsonvalue)
    {
        CUserInterface.fnUserHouseNullToIOS(jsonvalue);
    }

    #region 效果图（添加保存到数据库）

    /// <summary>
    /// 状态栏 创建效果图（全部）
    /// </summary>
    public void fnProCaptureEffectPictureTo3D()
    {
        StartCoroutine(CHouse3D.cHouse3D.CutImage(false));
    }

    /// <summary>
    /// 效果图库内部分类
    /// </summary>
    /// <param name="json"></param>
    public void fnEffectPictureLibraryTo3D(string json)
    {
        // Builds the effect picture library from the current solution's textures and sends it to
        // the host as JSON.
        RoomImageLibrary roomLibray = new RoomImageLibrary();

        roomLibray.MainImageFullName = ShareMethods.currentProgramData.MainImageFullName;

        roomLibray.ListType = json;
        roomLibray.houseName = ShareMethods.currentProgramData.name;
        roomLibray.houseGUID = ShareMethods.currentProgramData.gUID;
        foreach (var solutionTex in ShareMethods.currentProgramData.solutionTextures)
        {
            RoomImage tex = new RoomImage();
            // Prefers the full download URL and falls back to the short one when it is empty.
            if (solutionTex.downLoadAllUrl != null && solutionTex.downLoadAllUrl.Length > 0)
            {
                tex.imagepath = solutionTex.downLoadAllUrl;
            }
            else
            {
                tex.imagepath = solutionTex.downLoadUrl;
            }
            tex.SmallImageUrl = solutionTex.SmallImageUrl;
            
            // Panorama thumbnails that point at a tour page are rewritten to a file named after
            // the cloud render id: ".../vtour/tour.html" with id 7 becomes ".../7_thumb.jpg", and
            // the change is written back to the solution texture. The test is case-insensitive but
            // Replace is case-sensitive, so only the lower-case segment is replaced.
            if (!string.IsNullOrEmpty(tex.SmallImageUrl) && tex.SmallImageUrl.ToLower().Contains("vtour/tour.html"))
            {
                string fixImgUrl = solutionTex.CloudRenderID + "_thumb.jpg";
                tex.SmallImageUrl = tex.SmallImageUrl.Replace("vtour/tour.html", fixImgUrl);
                solutionTex.SmallImageUrl = tex.SmallImageUrl;
            }
            tex.imageID = solutionTex.gUID;
            tex.Type = solutionTex.Type;
            tex.CloudRenderID = solutionTex.CloudRenderID;
            tex.CloudRenderProgress = solutionTex.CloudRenderProgress;
            tex.CloudRenderImageSize = solutionTex.CloudRenderImageSize;
            tex.RoomGUID = solutionTex.RoomGUID;
            tex.HouseGUID = ShareMethods.currentProgramData.gUID;
            tex.CreatTime = solutionTex.CreatTime;

            int roomTypeId = 0;
            string roomTypeName = null;
            // Room type id and name come from the first room with the texture's room GUID; a
            // non-numeric type code or no matching room leaves id 0 and name null.
            foreach (RoomDto tempRoom in ShareMethods.currentProgramData.RoomList)
            {
                if (tempRoom != null && solutionTex.RoomGUID == tempRoom.gUID)
                {
                    int.TryParse(tempRoom.romeTypeCode, out roomTypeId);
                    roomTypeName = tempRoom.name;
                    break;
                }
            }

            tex.RoomTypeId = roomTypeId;
            tex.roomTypeName = roomTypeName;
            roomLibray.RoomImages.Add(tex);
        }

        CUserInterface.fnOpenEffectPictureLibraryToIos(JsonConvert.SerializeObject(roomLibray));
    }

    /// <summary>
    /// 保存并添加到效果图库
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void fnAddEffectPictureLibrary(string jsonvalue)
    {
        // Adds a screenshot record from the host's JSON, places it first in the solution, tells
        // the host, and saves.
        AddScreenshotRelationship model = JsonConvert.DeserializeObject<AddScreenshotRelationship>(jsonvalue);
        D3ProductScreenshotRelationshipDto tempAdd = new D3ProductScreenshotRelationshipDto();
        tempAdd.gUID = model.gUID;
        // The creation date is year-month-day without zero padding.
        tempAdd.CreatTime = System.DateTime.Now.Year + "-" + System.DateTime.Now.Month + "-" + System.DateTime.Now.Day;

        tempAdd.downLoadUrl = "";
        tempAdd.downLoadAllUrl = "";
        tempAdd.SmallImageUrl = "";
        if (!string.IsNullOrEmpty(model.downLoadUrl))
        {
            tempAdd.downLoadUrl = model.downLoadUrl;
        }
        if (!string.IsNullOrEmpty(model.SmallImageUrl))
        {
            tempAdd.SmallImageUrl = model.SmallImageUrl;
        }
        tempAdd.statusUpload = 0;

        tempAdd.houseGUID = ShareMethods.currentProgramData.gUID;
        tempAdd.Type = model.Type;
        tempAdd.CloudRenderID = model.CloudRenderID;
        tempAdd.CloudRenderProgress = model.CloudRenderProgress;
        tempAdd.CloudRenderImageSize = model.CloudRenderImageSize;
        // Windows keeps the host's room GUID. Other devices drop it in home mode or for type 5 and
        // otherwise use the clicked room; type 5 records are marked complete with progress 100.
        if (ShareMethods.curDeviceType == MyDeviceType.Windows)
        {
            tempAdd.RoomGUID = model.RoomGUID;
        }
        else
        {
            if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode || tempAdd.Type == 5)
            {
                tempAdd.RoomGUID = null;
            }
            else
            {
                tempAdd.RoomGUID = ShareMethods.currentClickRoomGUID;
            }

            if (tempAdd.Type == 5)
            {
                tempAdd.CloudRenderProgress = 100;
            }
        }

        // Newest first: inserted at index 0 when the list has items, appended when it is empty.
        if (ShareMethods.currentProgramData.solutionTextures.Count > 0)
        {
            ShareMethods.currentProgramData.solutionTextures.Insert(0, tempAdd);
        }
        else
        {
            ShareMethods.currentProgramData.solutionTextures.Add(tempAdd);
        }

        // A type 5 record without a room falls back to the first room that is not deleted; with no
        // such room the GUID stays empty.
        if (tempAdd.Type == 5 && string.IsNullOrEmpty(tempAdd.RoomGUID))
        {
            foreach (RoomDto tempRoom in ShareMethods.currentProgramData.RoomList)
            {
                if (tempRoom != null && tempRoom.DeleteStatus == 0)
                {
                    tempAdd.RoomGUID = tempRoom.gUID;
                    break;
                }
            }
        }

        string strEffectPictureLibrary = Newtonsoft.Json.JsonConvert.SerializeObject(tempAdd);
        fnCreateEffectPictureEndAddDBSendMessage(strEffectPictureLibrary);

        // The list holds at least the record just added, so the render list button is set to
        // display.
        if (ShareMethods.currentProgramData.solutionTextures != null && ShareMethods.currentProgramData.solutionTextures.Count > 0)
        {
            fnSetRenderListButtonStatusToiOS("display");
        }
        else
        {
            fnSetRenderListButtonStatusToiOS("hide");
        }
        // Persists the current layout; the autosave countdown is then reset unless an autosave is
        // running.
        ShareMethods.shareMethods.writeCurHouseLayoutData();
        if (!AutoSave.autoSaving)
        {
            AutoSave.autoSaveCurTimer = AutoSave.autoSaveTimer;
        }


    }

    /// <summary>
    /// 更新HouseImage表的云端地址
    /// </summary>
    /// <param name="json"></param>
    public void fnAddHouseLayoutImageToU3D(string json)
    {
        RoomImage model = JsonConvert.DeserializeObject<RoomImage>(json);

        foreach (var image in ShareMethods.currentProgramData.solutionTextures)
        {
            if (image != null && image.gUID == model.imageID)
            {
                // downLoadUrl keeps only the last path segment, so "a/b/c.jpg" stores "c.jpg",
                // while downLoadAllUrl keeps the full path.
                string[] temInfo = model.imagepath.Split('/');
                image.downLoadUrl = temInfo[temInfo.Length - 1];
                image.SmallImageUrl = model.SmallImageUrl;
                image.downLoadAllUrl = model.imagepath;
                break;
            }
        }
        ShareMethods.shareMethods.writeCurHouseLayoutData();
    }

    /// <summary>
    /// 删除截图功能
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void fnDelEffectPictureLibrary(string jsonvalue)
    {
        // Marks both undo records as changed, then removes the first texture with the GUID.
        CHouse2D_UndoAndRedo.isRecordHave2D = true;
        CHous3D_UndoAndRedo.isRecordHave3D = true;

        AddScreenshotRelationship model = JsonConvert.DeserializeObject<AddScreenshotRelationship>(jsonvalue);
        foreach (D3ProductScreenshotRelationshipDto texture in ShareMethods.currentProgramData.solutionTextures)
        {
            if (texture.gUID == model.gUID)
            {
                ShareMethods.currentProgramData.solutionTextures.Remove(texture);
                // The break matters: removing from a list inside foreach makes the next iteration
                // throw.
                break;
            }
        }
    }

    /// <summary>
    /// 设置当前房间可见区域
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void fnSetPanoramRoomTypeToU3D(string jsonvalue)
    {
        // Renames the room after its new room type, updates the 2D name label, and rebuilds the 2D
        // and 3D floor meshes.
        PanoRoomType model = JsonConvert.DeserializeObject<PanoRoomType>(jsonvalue);
        RoomDto room = ShareMethods.GetRoomDtoDataByGUID(model.RoomGUID);
        GameObject floor = ShareMethods.GetFloorGObj(model.RoomGUID);
        if (room != null && floor != null)
        {
            string roomType;
            // The type id is turned into its display name, which becomes the room name.
            ShareMethods.shareMethods.Returnroomproperties(model.RoomTypeId, out roomType);
            room.name = roomType;
            room.romeTypeCode = model.RoomTypeId.ToString();
            if (floor.transform.Find("NameLabel") != null)
            {
                floor.transform.Find("NameLabel").GetComponent<UILabel>().text = roomType;
            }
            ChangeFloorMaterial.changeFloorMaterial(floor, room);
            float floorWidth;
            float floorHeight;
            // The floor size is computed once from the room and reused for the 3D floor mesh.
            ChangeFloorMaterial.getFloorWidthAndHeight(room, out floorWidth, out floorHeight);
            ShareMethods.Refresh2DFloorMesh(floor, floorWidth, floorHeight);

            GameObject room3dfloor;
            ShareMethods.GetRoom3DFloorByRoomGUID(room.gUID, out room3dfloor);
            if (room3dfloor != null)
            {
                ChangeFloorMaterial.changeFloorMaterial(room3dfloor, room);
                ShareMethods.Refresh3DFloorMesh(room3dfloor, floorWidth, floorHeight);
            }
        }
    }

    #endregion

    #region UIParament显示

    public void fnShowMenuController(string strJSON)
    {
        CUserInterface.fnShowMenuControllertoIOS(strJSON);
    }

    public void fnUserChickWindowEvent2D(string strJSON)
    {
        CUserInterface.fnUserChickWindowEvent2DtoIOS(strJSON);
    }

    public void fnUserChickRoomEvent2D(string strJSON)
    {
        CUserInterface.fnUserChickRoomEvent2DtoIOS(strJSON);
    }

    public void fnLibrarySolution2DRoomChick(string strJSON)
    {
        CUserInterface.fnLibrarySolution2DRoomChicktoIOS(strJSON);
    }

    public void fnUserChickWindowEvent3D(string strJSON)
    {
        CUserInterface.fnUserChickWindowEvent3DtoIOS(strJSON);
    }

    public void fnTwoClickCloseIOSUI(string typename)
    {
        // PC closes the light settings panel. Phones forward only while the top panel is missing
        // or in draw mode; other devices always forward. When forwarded in 3D, drag cancelling is
        // turned back on.
        if (ShareMethods.CheckPlatformIsPC())
        {
            UIBaseManger.GetWindow<RenderImageLightSettingPanel>().CloseLightSetting();
        }
        else
        {
            if (ShareMethods.curDeviceType == MyDeviceType.iPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
            {
                if (MobileTopBtnPanel.GetWindow<MobileTopBtnPanel>() == null || MobileTopBtnPanel.GetWindow<MobileTopBtnPanel>().getOpenType() == OpenType.Draw)
                {
                    CUserInterface.fnTwoClickCloseToIOSUI(typename);
                    if (ShareMethods.is3D)
                    {
                        CHouse3D.cHouse3D.CancelDragEnabled_True();
                    }
                }
            }
            else
            {
                CUserInterface.fnTwoClickCloseToIOSUI(typename);
                if (ShareMethods.is3D)
                {
                    CHouse3D.cHouse3D.CancelDragEnabled_True();
                }
            }
        }

    }

    public void fnReturnFasmileView()
    {
        if (!ShareMethods.CheckPlatformIsPC())
        {
            // Forwarded only on iPhone.
            if (ShareMethods.curDeviceType == MyDeviceType.iPhone)
            {
                CUserInterface.fnReturnFasmileViewToIOSUI();
            }
        }
    }
    #endregion

    #region 2D变换

    public void fnStartOrEndRotateProductIn2D(bool isStart)
    {
        Draw2D.isStartOrEndRotateProduct(isStart);
    }

    #region 点击2D家具获取对应Topbar位置坐标
    /// <summary>
    /// 动态点击2D家具topbar位置
    /// </summary>
    /// <param name="strMessage"></param>
    public void fnUserModifyProduce2D(string strMessage)
    {
        Draw2D.Modification2DHouseParams(strMessage);
    }

    public void fnUserModify2dWall(string strMessage)
    {
        Draw2D.Modification2DHouseParams(strMessage);
    }

    public void fnDeleteSolutionTexture3D(string jsonvalue)
    {
        // Takes underscore-separated GUIDs and removes the first matching texture for each; the
        // undo flags are set only when something is removed.
        string[] curvalues = jsonvalue.Split('_');

        foreach (string guid in curvalues)
        {
            foreach (D3ProductScreenshotRelationshipDto texture in ShareMethods.currentProgramData.solutionTextures)
            {
                if (guid == texture.gUID)
                {
                    CHouse2D_UndoAndRedo.isRecordHave2D = true;
                    CHous3D_UndoAndRedo.isRecordHave3D = true;
                    ShareMethods.currentProgramData.solutionTextures.Remove(texture);
                    // The break keeps the foreach valid after Remove.
                    break;
                }
            }
        }
    }

    public void fnUserModifyDoorAndWindow2D(string strMessage)
    {

        Draw2D.Modification2DHouseParams(strMessage);
    }
    #endregion

    #endregion

    public void fnMenuContrllerClickItemToU3D(string strJSON)
    {
        // Dispatches a menu click by menu type, then by button type; unknown combinations and
        // ReplaceAction do nothing.
        ShowMenuControllerCallbackDto model = JsonConvert.DeserializeObject<ShowMenuControllerCallbackDto>(strJSON);
        switch (model.MenuType)
        {
            case ActionTopViewType.WallEditType:
                {
                    switch (model.MenuItemClickActionType)
                    {
                        case ActionTopButtonType.ReplaceAction:
                            {
                                break;
                            }
                        case ActionTopButtonType.DeleteAction:
                            {
                                // Deletes the selected wall with both flags set to true.
                                DrawRoomScript.drawRoomScript.DeleteWall(DrawRoomScript.drawRoomScript.currentChooseWall, true, true);
                                break;
                            }
                        case ActionTopButtonType.ThicknessAction:
                            {
                                // Opens the mobile thickness input for the selected wall.
                                WallCenterLineDrawScript.current.showMobileWallThicknessInput(DrawRoomScript.drawRoomScript.currentChooseWall);
                                break;
                            }
                        case ActionTopButtonType.ChaiFenAction:
                            {
                                if (DrawRoomScript.drawRoomScript.currentChooseWall != null)
                                {
                                    // Splitting needs the wall data, found by the selected wall's
                                    // name, for its thickness.
                                    RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(DrawRoomScript.drawRoomScript.currentChooseWall.name);
                                    if (wallDto != null)
                                    {
                                        DrawRoomScript.drawRoomScript.SplitWall(DrawRoomScript.drawRoomScript.currentChooseWall, wallDto.thickness);
                                    }
                                }
                                break;
                            }
                        case ActionTopButtonType.SizeAction:
                            {
                                // The wall size refresh runs as a coroutine.
                                StartCoroutine(WallCenterLineDrawScript.current.refreshRelationAthenaWalls(true));
                                break;
                            }
                        case ActionTopButtonType.WallAddDoorAction:
                            {
                                DrawRoomScript.drawRoomScript.WallAddWinOrDoor(true);
                                break;
                            }
                        case ActionTopButtonType.WallAddWindowAction:
                            {
                                DrawRoomScript.drawRoomScript.WallAddWinOrDoor(false);
                                break;
                            }
                    }
                    break;
                }
            case ActionTopViewType.ClickSplitPointType:
                {
                    switch (model.MenuItemClickActionType)
                    {
                        case ActionTopButtonType.DeleteAction:
                            {
                                // Split point menus support deletion only.
                                DrawRoomScript.drawRoomScript.DeleteSinglePoint(DrawRoomScript.drawRoomScript.currentChoosePoint);
                                break;
                            }

                    }
                    break;
                }
            case ActionTopViewType.MiniModelClickType:
                {
                    switch (model.MenuItemClickActionType)
                    {
                        case ActionTopButtonType.MiniModelMoveAction:
                            {
                                // Mini model buttons map to the move, rotate and scale actions of
                                // the mobile mini panel.
                                MobileMiniPanel.Instance.TrimAct();
                                break;
                            }
                        case ActionTopButtonType.MiniModelRotationAction:
                            {
                                MobileMiniPanel.Instance.RotateAct();
                                break;
                            }
                        case ActionTopButtonType.MiniModelScaleAction:
                            {
                                MobileMiniPanel.Instance.SizeAct();
                                break;
                            }
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// 进入查看方案详情
    /// </summary>
    public void EnterSolutionDetails(string strJSON)
    {
        // Logs the open-solution start time when DrawRoomScript exists, then loads the solution
        // JSON into the 2D controller.
        if (DrawRoomScript.drawRoomScript != null)
        {
            DrawRoomScript.drawRoomScript.mySendLogController.createOpenSolutionTimeLog(sendLogCheckNum.CallerStartTime, null);
        }

        ShareMethods.shareMethods.AddLogStrMessage("EnterSolutionDetails ", false);
        Draw2D.setHouseJsonToU3D(strJSON, true);
    }

    /// <summary>
    /// 方案另存为
    /// </summary>
    public void fnSaveAsNewHouseToU3D()
    {
        StartCoroutine(DrawRoomScript.drawRoomScript.saveAsNewHouse());
    }

    /// <summary>
    /// 画墙上面的参数显示（墙长度、墙厚度、墙角度）
    /// </summary>
    /// <param name="strJSON"></param>
    public void fnDrawSingleWallDataTo2D(string strJSON)
    {
        Draw2D.SetWallLengthseThinknessAngle(strJSON);
    }

    #region  快速贴图 家具模式

    /// <summary>
    /// 移动（快速贴图）
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void fnQuickCopyShowroomDragUpDateToU3D(string jsonvalue)
    {
        string[] cValues = jsonvalue.Split('_');
        // Coordinates are parsed with DrawRoomScript's StringToFloat, and on iOS converted to
        // Unity space.
        Vector2 dragUPDate = new Vector2(DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(cValues[0]), DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(cValues[1]));

        if (ShareMethods.CheckPlatformIsiOS())
        {
            dragUPDate = ShareMethods.IosPositionToU3D(dragUPDate);
        }

        DragProductToU3D.dragProductToU3D.QuickCopyShowroomDragUpDate(dragUPDate);
    }

    /// <summary>
    /// 释放（快速贴图）
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void fnQuickCopyShowroomDragEndToU3D(string jsonvalue)
    {
        string[] cValues = jsonvalue.Split('_');
        Vector2 dragUPDate = new Vector2(DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(cValues[0]), DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(cValues[1]));

        if (ShareMethods.CheckPlatformIsiOS())
        {
            dragUPDate = ShareMethods.IosPositionToU3D(dragUPDate);
        }

        DragProductToU3D.dragProductToU3D.QuickCopyShowroomDragEnd(dragUPDate);
    }

    /// <summary>
    /// 加载并创建对应方案房间  （快速贴图）
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void fnLoadQuickCopyToU3D(string jsonvalue)
    {
        FastLoadShowRoom.current.LoadQuickCopy(jsonvalue);
    }

    /// <summary>
    /// 处理完快速贴图后，返回当前快速贴图房间（2D、3D界面跳转）
    /// </summary>
    public void fnQuickCopyShowroomChangeCompleteToU3D()
    {
        FastLoadShowRoom.current.QuickCopyShowroomChangeComplete();
    }

    public void fnSendSingleZuHeToU3D(string jsonvalue)
    {
        FastLoadShowRoom.current.CreateUseSingleGroup(jsonvalue);
    }
    #endregion

    #region 保存方案等（成功后弹出提示窗口）


    /// <summary>
    /// 保存方案等（成功后弹出提示窗口）
    /// </summary>
    public void fnSaveProgramDataSuccessTo2D()
    {
        Draw2D.SaveProgramDataSuccess();
    }
    #endregion

    /// <summary>
    /// 更换主图
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void fnChangeMainPhoto(string jsonvalue)
    {
        // Sets the main image name and flags the matching texture; an empty message does nothing.
        if (!string.IsNullOrEmpty(jsonvalue))
        {
            ShareMethods.currentProgramData.MainImageFullName = jsonvalue;
            bool isInsert = true;
            string untilGUID = null;
            foreach (D3ProductScreenshotRelationshipDto model in ShareMethods.currentProgramData.solutionTextures)
            {
                if (model != null && !string.IsNullOrEmpty(model.downLoadAllUrl))
                {
                    if (isInsert)
                    {
                        // A case-insensitive match where equality or either string containing the
                        // other counts; only the first match is flagged.
                        if (model.downLoadAllUrl.ToLower() == jsonvalue.ToLower() || model.downLoadAllUrl.ToLower().Contains(jsonvalue.ToLower()) || jsonvalue.ToLower().Contains(model.downLoadAllUrl.ToLower()))
                        {
                            untilGUID = model.gUID;
                            model.isMainPhoto = true;
                            isInsert = false;
                        }
                    }
                }
            }

            // When nothing matched, existing flags are left as they were.
            if (!string.IsNullOrEmpty(untilGUID))
            {
                foreach (D3ProductScreenshotRelationshipDto model in ShareMethods.currentProgramData.solutionTextures)
                {
                    if (model != null && model.gUID != untilGUID)
                    {
                        model.isMainPhoto = false;
                    }

                }
            }
        }
    }

    /// <summary>
    /// 双击选中家具
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void fnSelectDoubleClickFurGUID(string jsonvalue)
    {
        GameObject product = ShareMethods.GetProductGObj(jsonvalue);
        DrawRoomScript.drawRoomScript.doubleTapFurniture(product, false);
    }


    #region 数据库查询数据
    /// <summary>
    /// 通过guid查找方案id
    /// </summary>
    /// <param name="guid"></param>
    /// <returns></returns>
    public int GetHouseLayoutIDByGUID(string guid)
    {
        database.OpenDB(strDataLocalCurrenPath);

        int houseID = database.fnGetHouseLayoutIDByGUID(guid);

        database.CloseDB();

        return houseID;
    }

    /// <summary>
    /// 通过方案判断下载状态，并删除下载异常文件
    /// </summary>
    public void CheckHouseLayoutDownloadStatus()
    {
        database.OpenDB(strDataLocalCurrenPath);

        database.fnCheckHouseLayoutDownloadStatus();

        database.CloseDB();
    }

    /// <summary>
    /// 状态已经在DB
    /// </summary>
    /// <param name="strProductID"></param>
    /// <param name="enumRenew"></param>
    public void fnSetModelLoadStatus(string strProductID, SourcesLoadStatus enumRenew)
    {
        database.OpenDB(strDataLocalCurrenPath);

        // The enum's integer value is stored as text, so a status with value 2 is written as "2".
        database.fnUpdateLoadStatusModel(strProductID, ((int)enumRenew).ToString());

        database.CloseDB();

    }

    #region 类别
    /// <summary>
    /// Returns an empty list when no database path is set; otherwise the comma-separated value for
    /// the category name becomes the list.
    /// </summary>
    public void fnWallCategorys(out List<string> categoryList)
    {
        categoryList = new List<string>();

        if (string.IsNullOrEmpty(strDataLocalCurrenPath))
        {
            return;
        }

        database.OpenDB(strDataLocalCurrenPath);

        string wallCategorys = database.fnGetCategorysOnName("墙壁");

        database.CloseDB();
        string[] cValues = wallCategorys.Split(',');
        categoryList = new List<string>(cValues);
    }

    public void fnFloorShiPinCategory(out List<string> categoryList)
    {
        categoryList = new List<string>();

        if (string.IsNullOrEmpty(strDataLocalCurrenPath))
        {
            return;
        }

        database.OpenDB(strDataLocalCurrenPath);

        string wallCategorys = database.fnGetCategorysOnName("饰品");

        database.CloseDB();
        string[] cValues = wallCategorys.Split(',');
        categoryList = new List<string>(cValues);
    }

    /// <summary>
    /// Reads the same category name as fnModelingWallCategorys.
    /// </summary>
    public void fnZaoXingQiangCategory(out List<string> categoryList)
    {
        categoryList = new List<string>();

        if (string.IsNullOrEmpty(strDataLocalCurrenPath))
        {
            return;
        }

        database.OpenDB(strDataLocalCurrenPath);

        string wallCategorys = database.fnGetCategorysOnName("造型墙");

        database.CloseDB();
        string[] cValues = wallCategorys.Split(',');
        categoryList = new List<string>(cValues);
    }

    public void fnAroundTableCategorys(out List<string> categoryList)
    {
        categoryList = new List<string>();

        if (string.IsNullOrEmpty(strDataLocalCurrenPath))
        {
            return;
        }

        database.OpenDB(strDataLocalCurrenPath);

        string wallCategorys = database.fnGetCategorysOnName("环绕桌");

        database.CloseDB();
        string[] cValues = wallCategorys.Split(',');
        categoryList = new List<string>(cValues);
    }

    public void fnModelingWallCategorys(out List<string> categoryList)
    {
        categoryList = new List<string>();

        if (string.IsNullOrEmpty(strDataLocalCurrenPath))
        {
            return;
        }

        database.OpenDB(strDataLocalCurrenPath);

        string wallCategorys = database.fnGetCategorysOnName("造型墙");

        database.CloseDB();
        string[] cValues = wallCategorys.Split(',');
        categoryList = new List<string>(cValues);
    }


    /// <summary>
    /// Returns an empty dictionary when no database path is set; otherwise the category properties
    /// from the database.
    /// </summary>
    public Dictionary<string,string> fnGetAllCategorys()
    {
        Dictionary<string, string> categoryInfo = new Dictionary<string, string>();

        if (string.IsNullOrEmpty(strDataLocalCurrenPath))
        {
            return categoryInfo;
        }

        database.OpenDB(strDataLocalCurrenPath);

        categoryInfo = database.fnGetAllCategoryProperties();

        database.CloseDB();

        return categoryInfo;
    }

    #endregion

    #region 图片截图
    public List<string> fnGetD3ProductDtoOverlookingImgPathByIDs(string ids)
    {
        List<string> cValue = new List<string>();
        database.OpenDB(strDataLocalCurrenPath);
        cValue = database.fnGetOverlookingImgPathByIDs(ids);
        database.CloseDB();
        return cValue;

    }
    #endregion
    #region 模型
    public ProductModels fnGetProductModels(string strID)
    {
        ProductModels models = new ProductModels();

        database.OpenDB(strDataLocalCurrenPath);

        models = database.fnGetModelLocal(strID);

        database.CloseDB();

        return models;
    }

    public Dictionary<string, ProductModels> fnGetProductModelsByIDs(List<string> strIDs)
    {
        database.OpenDB(strDataLocalCurrenPath);

        // Ids are joined into one comma-separated string, so ["1","2"] becomes "1,2".
        Dictionary<string, ProductModels> cValue = database.fnGetModelLocalByIDs(string.Join(",", strIDs.ToArray()));

        database.CloseDB();

        return cValue;
    }
    #endregion

    #region  贴图数据
    //获得贴图信息
    public ProductModelTextures fnGetProductModelTextures(string strID)
    {
        ProductModelTextures tex = new ProductModelTextures();

        database.OpenDB(strDataLocalCurrenPath);

        tex = database.fnGetProductModelTextures(strID);

        database.CloseDB();

        return tex;

    }
    /// <summary>
    /// 一个产品多个贴图
    /// </summary>
    /// <param name="proID"></param>
    /// <returns></returns>
    public List<ProductModelTextures> fnGetProAllModelTextures(string proID)
    {
       
        database.OpenDB(strDataLocalCurrenPath);
        List<ProductModelTextures> ProductModelTextures = database.fnGetProAllModelTexturesByProID(proID);
        database.CloseDB();
        return ProductModelTextures;
    }
    /// <summary>
    /// 批量根据产品id获取贴图
    /// </summary>
    /// <param name="proIDs"></param>
    /// <returns></returns>
    public Dictionary<string, ProductModelTextures > fnGetProductModelTexturesListProductIDs(string proIDs)
    {
        database.OpenDB(strDataLocalCurrenPath);
        Dictionary<string, ProductModelTextures> ProductModelTextures = database.fnGetProductModelTexturesList(proIDs);
        database.CloseDB();
        return ProductModelTextures;
    }
    #endregion

    #region  用户贴图
    //插入用户贴图
    public void insertCustomerUploadImage(List<GetCustomerUploadImageData> UserImages)
    {
        if (UserImages.Count > 0)
        {
            database.OpenDB(strDataLocalCurrenPath);
            database.insertCustomerUploadImageToDB(UserImages);
            database.CloseDB();
        }
    }
    // 读取单张用户贴图
    public UserCustomImage fnGetUserCustomImageLocal(string strID)
    {
        UserCustomImage UCImage = new UserCustomImage();

        database.OpenDB(strDataLocalCurrenPath);

        UCImage = database.fnGetUserCustomImageData(strID);

        database.CloseDB();

        return UCImage;

    }
    //获取贴图物理宽高
    public void fnGetTextureWidthHeight(string strID, out double width, out double height)
    {
        // The out values start at -10 before the database call assigns them.
        width = -10.0f;
        height = -10.0f;
        database.OpenDB(strDataLocalCurrenPath);

        database.fnGetFloorTextureWidthHegiht(strID, out width, out height);

        database.CloseDB();
    }
    #endregion

    //获取贴花报价项
    public List<ProductPriceOptionDetails> fnGetSolriRelPriceOptions(string productID)
    {
        database.OpenDB(strDataLocalCurrenPath);
        List<ProductPriceOptionDetails> priceOptions = database.getSolriRelPriceOptions(productID);
        database.CloseDB();
        return priceOptions;
    }

    //获取贴花默认报价项
    public ProductPriceOptionDetails fnGetSolriRelDefaultPriceOption(List<ProductPriceOptionDetails> cList)
    {
        // Picks the option with the highest non-zero ID, or null for a null or empty list.
        ProductPriceOptionDetails defaultPriceOption = null;
        if (cList != null && cList.Count > 0)
        {
            // Sorts in place by swapping, so the caller's list order changes, and items with ID 0
            // are never moved. IDs [3,0,7,5] become [7,0,5,3] and 7 is returned; [0,4] keeps 0
            // first and returns that item.
            for (int i = 0; i < cList.Count; i++)
            {
                if (cList[i].ID != 0)
                {
                    for (int j = i + 1; j < cList.Count; j++)
                    {
                        if (cList[j].ID != 0 && cList[i].ID < cList[j].ID)
                        {
                            ProductPriceOptionDetails tempPP = cList[i];
                            cList[i] = cList[j];
                            cList[j] = tempPP;
                        }
                    }
                }
            }
            defaultPriceOption = cList[0];
        }
        return defaultPriceOption;
    }

    #endregion


    #region 提示框

    /// <summary>
    /// 简单物品模式 是否创建新的房间
    /// </summary>
    public void fnNewRoomInOtherRoom()
    {
        CUserInterface.fnAlertMessageNewRoomInOtherRoom();
    }

    public void fnLoadHouseEnd()
    {
        CUserInterface.fnHouseLoadingComplete();
    }

    public void fnClearCurrentProgramDataEmd(string clearEndStrMessage)
    {
        CUserInterface.fnClearDataEmd(clearEndStrMessage);
    }

    /// <summary>
    /// 全景图展示完成
    /// </summary>
    public void panoImgDisplayEnd()
    {
        CUserInterface.fnPanoImgDisplayEnd();
    }


    public void fnLockWallAndPointToU3D(string isLock)
    {
        // Selection markers are moved far off screen to (10000, 10000, 10000) rather than
        // disabled.
        if (GlobalObject.pointChooseState != null)
        {
            GlobalObject.pointChooseState.transform.localPosition = new Vector3(10000, 10000, 10000);
        }
        if (GlobalObject.wallChooseState != null)
        {
            GlobalObject.wallChooseState.transform.localPosition = new Vector3(10000, 10000, 10000);
        }

        DrawRoomScript.drawRoomScript.currentChoosePoint = null;
        // The selected wall's colour is set back to the default before the selection is cleared.
        if (DrawRoomScript.drawRoomScript.currentChooseWall != null)
        {
            if (DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<Renderer>() != null && DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<Renderer>().material != null)
            {
                DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
            }
            DrawRoomScript.drawRoomScript.currentChooseWall = null;
        }

        if (Draw2D != null)
        {
            // Only the exact string "true" locks; anything else unlocks.
            if (isLock == "true")
            {
                Draw2D.lockWallAndPoint = true;
            }
            else
            {
                Draw2D.lockWallAndPoint = false;
            }
        }
    }

    #endregion

    /// <summary>
    /// 隔断墙
    /// 0：白墙
    /// 1：隔断墙
    /// </summary>
    /// <param name="strMessage"></param>
    public void fnUserInterFace(string strMessage)
    {
        // Format "mode_x_y". Mode "1" places the 2D map panel 760 units left of the offset, any
        // other mode at the offset itself, so "1_10_5" gives (-750, 5, 0).
        string[] strData = strMessage.Split('_');

        float x = float.Parse(strData[1]);
        float y = float.Parse(strData[2]);

        if (strData[0] == ("1"))
        {
            //隔断墙 切换
            GlobalObject.mapPanelObj2D.transform.localPosition = new Vector3(-760 + x, 0 + y, 0);
        }
        else
        {
            //白墙 切换
            GlobalObject.mapPanelObj2D.transform.localPosition = new Vector3(0 + x, 0 + y, 0);
        }
    }

    public void fnCloseBiLiChi()
    {
        DrawRoomScript.drawRoomScript.DeleteBiLiChiWall();
    }

    /// <summary>
    /// 去掉拖拽
    /// </summary>
    /// <param name="status"></param>
    public void fnDragProDontAdd(bool status)
    {
        CUserInterface.fnDragProDontAddToiOS(status);
        if (!status)
        {
            ShareMethods.shareMethods.isPauseUnity = false;
            CHouse2D_UndoAndRedo.isRecordHave2D = true;
            CHous3D_UndoAndRedo.isRecordHave3D = true;
        }
    }

    /// <summary>
    /// 发送产品数据错误
    /// </summary>
    public void fnDragProDataError()
    {
        CUserInterface.fnDragProDataErrorToiOS();
    }

    /// <summary>
    /// 关闭灯光设置弹窗
    /// </summary>
    public void fnCloseLightPopUI()
    {
        CUserInterface.fnCloseLightPopUIToIOsUI();
    }

    /// <summary>
    /// 效果图创建完成
    /// </summary>
    public void fnCaptureEffectPictureEnd()
    {
        CUserInterface.fnAlertCaptureEffectPictureEnd();
    }

    /// <summary>
    /// 向IOS发送效果图创建完成
    /// </summary>
    /// <param name="json"></param>
    public void fnCreateCloudRenderResultEndSendMessage(string json)
    {
        CUserInterface.fnCreateCloudRenderResultEnd(json);
    }

    public void fnCreateEffectPictureEndAddDBSendMessage(string json)
    {
        CUserInterface.fnCreateEffectPictureEndAddDB(json);
    }


    public void fnCreateSmallImgByLocalPath(string json)
    {
        CUserInterface.fnSendiOSCreateSmallImgByLocalPath(json);
    }
    #region 现实适配
    /// <summary>
    ///  UI界面  平铺适配
    /// </summary>
    public void AdaptiveUI()
    {
        // Mobile builds skip this. On desktop the aspect ratio picks the shift: 1440x960 (1.5)
        // moves the map background and title 100 units right, 1920x1080 (about 1.78) moves them
        // 150, and 4:3 (about 1.33) leaves them in place.
        if (ShareMethods.isIOSandAndroid())
        {
            return;
        }
        else
        {
            float curX = ((float)Screen.width / (float)Screen.height);
            GameObject mapPanelObj2D = GameObject.Find("mapBG");
            GameObject objTitle = GameObject.Find("Title");
            if (curX >= 1.4f && curX <= 1.6f)
            {
                if (mapPanelObj2D != null)
                {
                    mapPanelObj2D.transform.localPosition = mapPanelObj2D.transform.localPosition + new Vector3(100f, 0f, 0f);
                }
                if (objTitle != null)
                {
                    objTitle.transform.localPosition = objTitle.transform.localPosition + new Vector3(100f, 0f, 0f);
                }
            }
            else if (curX > 1.6f)
            {
                if (mapPanelObj2D != null)
                {
                    mapPanelObj2D.transform.localPosition = mapPanelObj2D.transform.localPosition + new Vector3(150f, 0f, 0f);
                }
                if (objTitle != null)
                {
                    objTitle.transform.localPosition = objTitle.transform.localPosition + new Vector3(150f, 0f, 0f);
                }
            }
        }
    }

    /// <summary>
    /// Same aspect-ratio shift as AdaptiveUI, applied to the one object passed in.
    /// </summary>
    public void fnSetPanForAndro(GameObject gaObject)
    {
        if (ShareMethods.isIOSandAndroid())
        {
            return;
        }
        else
        {
            float curX = ((float)Screen.width / (float)Screen.height);
            if (curX >= 1.4f && curX <= 1.6f)
            {
                if (gaObject != null)
                {
                    gaObject.transform.localPosition = gaObject.transform.localPosition + new Vector3(100f, 0f, 0f);
                }
            }
            else if (curX > 1.6f)
            {
                if (gaObject != null)
                {
                    gaObject.transform.localPosition = gaObject.transform.localPosition + new Vector3(150f, 0f, 0f);
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// IOS，传入IOS  当前态的状态
    /// </summary>
    /// <param name="strMessage"></param>
    public void fnSetLock3D(string strMessage)
    {
        // Any message containing "True" locks and ends wall-size tapping, clearing the current XNT
        // when one is set. Every other message, including null, unlocks.
        if (!string.IsNullOrEmpty(strMessage) && strMessage.Contains("True"))
        {
            IsLock3D = true;
            if (DrawWallSizeInfo.current != null)
            {
                DrawWallSizeInfo.current.OnTapChooseEnd();
                if (DrawWallSizeInfo.current.currentXNT != null)
                {
                    DrawWallSizeInfo.current.setCurrentXNTNull();
                }
            }
        }
        else
        {
            if (!string.IsNullOrEmpty(strMessage) && strMessage.Contains("False"))
            {
                IsLock3D = false;
            }
            else
            {
                IsLock3D = false;
            }
        }
    }

    public bool IsLock2Dand3D;
    public void fnSetLock2Dand3D(string strMessage)
    {
        // Contains throws on null; otherwise "True" locks and anything else unlocks.
        if (strMessage.Contains("True"))
        {
            IsLock2Dand3D = true;
        }
        else
        {
            if (strMessage.Contains("False"))
            {
                IsLock2Dand3D = false;
            }
            else
            {
                IsLock2Dand3D = false;
            }
        }
    }

    public void fnSetResetPanning()
    {
        //平移
        GlobalObject.camera3D.GetComponent<TBOrbit>().ResetPanning();
    }



    #region 产品赋值
    public void GetProductInfoByProducts(string products, out Dictionary<int, Products> proTypeDic)
    {
        // The dictionary created first is replaced by the one the query returns.
        database.OpenDB(strDataLocalCurrenPath);
        proTypeDic = new Dictionary<int, Products>();
        proTypeDic = database.GetProductInfoByProductIDs(products);

        database.CloseDB();
    }

    public void GetProductIfShowPriceByProducts(string products, out Dictionary<int, int> ifShowPriceDic)
    {
        database.OpenDB(strDataLocalCurrenPath);
        ifShowPriceDic = new Dictionary<int, int>();
        ifShowPriceDic = database.GetIfShowPriceByProductIDs(products);

        database.CloseDB();
    }

    public void GetProductPriceOptionTitleByPriceIDs(string priceIDs, out Dictionary<int, List<string>> priceOption)
    {
        database.OpenDB(strDataLocalCurrenPath);
        priceOption = new Dictionary<int, List<string>>();
        priceOption = database.GetProductPriceOptionByPriceIDs(priceIDs);

        database.CloseDB();
    }

    public void GetProductStoreAddressByProducts(string products, out Dictionary<int, List<ProductJingXiaoShang>> storeAddressDic)
    {
        database.OpenDB(strDataLocalCurrenPath);
        storeAddressDic = new Dictionary<int, List<ProductJingXiaoShang>>();
        storeAddressDic = database.GetProductStoreAddressByProductIDs(products);

        database.CloseDB();
    }

    public double GetProductPriceByPriceID(int priceID)
    {
        double priceFon = 0;
        database.OpenDB(strDataLocalCurrenPath);

        priceFon = database.GetProPriceByPriceID(priceID);

        database.CloseDB();
        return priceFon;
    }

    public Dictionary<int, double> GetProductPricesByPriceIDs(string priceIDs)
    {
        Dictionary<int, double> priceDic = new Dictionary<int, double>();
        database.OpenDB(strDataLocalCurrenPath);
        priceDic = database.GetProductPricesByPriceIDsStr(priceIDs);

        database.CloseDB();

        return priceDic;
    }

    public void fnGetProductPricesByPriceIDs(string products, out Dictionary<int, float> proTypeDic)
    {
        database.OpenDB(strDataLocalCurrenPath);
        proTypeDic = new Dictionary<int, float>();
        proTypeDic = database.GetProPricesByPriceIDs(products);

        database.CloseDB();
    }
    #endregion

    #region 新手引导代码

    public void fnFristLeftDragProDont()
    {
        CUserInterface.fnFristLeftDragProDontToiOS();
    }


    public void fnFristCreateRoomDont()
    {
        CUserInterface.fnFristCreateRoomDontToiOS();
    }

    public void fnLeftDragPro3DDont()
    {
        CUserInterface.fnLeftDragPro3DDontToIOS();
    }
    #endregion

    #region iOS判断当前是否含有房间
    public string fnInformCurrentHaveSomeRoom()
    {
        // Returns "1" in every case.
        return "1";
    }
    #endregion

    #region iOS 进入3D查询是否加载效果图完成  如果没有完成弹出制作效果图按钮禁用
    public string fnRenderingAllArticle()
    {
        return ShareMethods.GetRenderingAllArticle();
    }
    #endregion



    #region 简装项目

    public void fnCreateBoDaXianMessage()
    {
        CUserInterface.fnCreateBoDaXianMessageToiOS();
    }

    public void fnCiZhuanViewMessage(string jsonvalue)
    {
        CUserInterface.fnCiZhuanViewMessageToiOS(jsonvalue);
    }

    /// <summary>
    /// 请求可用波打线类型
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void fnBoDaXianMessage(string jsonvalue)
    {
        CUserInterface.fnBoDaXianMessageToiOS(jsonvalue);
    }

    /// <summary>
    /// 手动绘制波打线ios反馈
    /// </summary>
    /// <param name="value"></param>
    public void fnHandBoDaXianComplete(string value)
    {
        CUserInterface.fnHandBoDaXianCompleteToiOS(value);
        
    }

    public void fnCancelHandBoDaXian()
    {
        CHouse3D.cHouse3D.cancelHandBoDaXian();
    }

    #endregion




    #region 成套家具

    public void fnCurrentAroundData(string jsonvalue)
    {
        CUserInterface.fnCurrentAroundDataToiOS(jsonvalue);
    }

    public void fnCurrentGroupData(string jsonvalue)
    {
        CUserInterface.fnCurrentGroupDataToiOS(jsonvalue);
    }


    /// <summary>
    /// 打开或关闭单击ios弹出drawView进行加组
    /// </summary>
    /// <returns></returns>
    public void fnOpenCloseSingleClickIosUIToU3d(string jsonvalue)
    {
        // "0" turns adding products to groups on; any other value turns it off.
        if (jsonvalue == "0")
        {
            ShareMethods.shareMethods.isAddProductGroup = true;
        }
        else
        {
            ShareMethods.shareMethods.isAddProductGroup = false;
        }
    }

    /// <summary>
    /// 成套家具详细信息
    /// </summary>
    /// <returns></returns>
    public FavoritesGroup fnFavoritesGroupData(string guid)
    {
        FavoritesGroup favoritesGroup;
        database.OpenDB(strDataLocalCurrenPath);
        favoritesGroup = database.fnFavoritesGroupDataByGUID(guid);
        database.CloseDB();
        return favoritesGroup;
    }


    public List<D3ProductScreenshotRelationshipDto> fnGetHouseImageByHouseGUID(string guid)
    {
        List<D3ProductScreenshotRelationshipDto> images;
        database.OpenDB(strDataLocalCurrenPath);
        images = database.getHouseImageByHouseGUID( guid);
        database.CloseDB();

        return images;

    }

    public List<D3ProductScreenshotRelationshipDto> fnGetHouseImageByRoomGUID(string guid)
    {
        List<D3ProductScreenshotRelationshipDto> images;
        database.OpenDB(strDataLocalCurrenPath);
        images = database.getHouseImageByRoomGUID( guid);
        database.CloseDB();

        return images;

    }

    public Dictionary<string, string> fnGetNoSmallImgHouseImageByGUIDs(string guids)
    {
        Dictionary<string, string> dicImageOnGUIDs = new Dictionary<string, string>();

        database.OpenDB(strDataLocalCurrenPath);
        dicImageOnGUIDs = database.getNoSmallImgHouseImageByGUIDs(guids);
        database.CloseDB();

        return dicImageOnGUIDs;
    }
    #endregion

    /// <summary>
    /// 已经分解组 空间分组 并且通知加载预览图
    /// </summary>
    public void ConfirmSplitGroupToU3d()
    {
        GroupController.Instance.splitGroup(true, null);
    }

    /// <summary>
    /// 确认家具对齐的按钮已经被点击
    /// </summary>
    public void ConfirmFurnitureAlignToU3d()
    {
        cHouse2D.SetFurnitureAlignLocation();
    }
    /// <summary>
    /// 成套家具下载结束
    /// </summary>
    /// <param name="guid"></param>
    public void GruopDownloadedToU3d(string guid)
    {
        ShareMethods.shareMethods.AddLogStrMessage("GruopDownloadedToU3d guid = " + guid, false);
        DownloadAndCreateAssect.downloadAndCreateAssect.groupDownloadCreateGobj(guid);
    }
    /// <summary>
    /// 删除loadingBox
    /// </summary>
    public void DeleteLoadingBoxToU3d()
    {
        DownloadAndCreateAssect.downloadAndCreateAssect.DeleteLoadingBox();
    }
    /// <summary>
    /// 用户打开添加成套家具
    /// </summary>
    /// <param name="value"></param>
    public void fnOpenOrCloseAddGroup(string value)
    {

        GroupController.Instance.openOrCloseAddGroup(value);
    }
    /// <summary>
    /// 用户打开家具对齐
    /// </summary>
    /// <param name="value"></param>
    public void fnOpenOrCloseSetAlign(string value)
    {
        AlignController.Instance.openOrCloseSetAlign(value);
    }
    /// <summary>
    /// 改变对齐面
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void fnSetAlign(string jsonvalue)
    {
        SetAlignType model = JsonConvert.DeserializeObject<SetAlignType>(jsonvalue);
        AlignController.Instance.SetAlign(model);
    }

    public void fnSetAlignOK()
    {
        AlignController.Instance.confirmSetAlign();
    }
    /// <summary>
    /// 确定添加成套家具
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void fnAddGroupOK(string jsonvalue)
    {
        GroupController.Instance.confirmCreateGroup(jsonvalue);
    }
    /// <summary>
    /// 添加成组家具结束消息
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void fnAddGroupCompeletFun(string jsonvalue)
    {
        CUserInterface.fnAddGroupComplete(jsonvalue);
    }

    /// <summary>
    /// OOP另存为信号
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void fnSaveAsHouseChangeAllGUID(string jsonvalue)
    {
        StartCoroutine(SaveasHouseScript.saveasHouseScript.saveasHouseByJson(jsonvalue));
    }

    /// <summary>
    /// 解散成组家具
    /// </summary>
    public void fnDissolvingGroup()
    {
        CHouse2D.cHouse2D.SplitGroupClick();
    }

    /// <summary>
    /// 删除loadingbox的消息
    /// </summary>
    public void fnDeleteLoadingBoxMessage()
    {
        CUserInterface.fnDeleteLoadingBoxMessageToIOS();
    }
    /// <summary>
    /// 分解组合弹窗
    /// </summary>
    public void fnSplitGroupAlert()
    {
        CUserInterface.fnSplitGroupAlertToiOS();
    }

    /// <summary>
    /// 家具对齐弹窗
    /// </summary>
    public void fnFurnitureAlignAlert()
    {
        CUserInterface.fnFurnitureAlignAlertToiOS();
    }

    /// <summary>
    /// 画墙帮助界面显示
    /// </summary>
    /// <param name="helpType"></param>
    public void fnSetDrawWallHelpMessage(string helpType)
    {
        if (!MobileGuid.IsMobileGuid)
        {
            CUserInterface.fnSetDrawWallHelpMessageToiOS(helpType);
        }
    }

    /// <summary>
    /// 组合是否显示
    /// </summary>
    /// <param name="isShow"></param>
    public void fnSetZuHeBtnShowOrHidden(bool isShow)
    {
        CUserInterface.fnSetZuHeBtnShowOrHiddenToiOS(isShow);
    }
    /// <summary>
    /// 查看效果图
    /// </summary>
    /// <param name="isRender"></param>
    public void fnSetCloudRenderBtnStatus(bool isRender, bool cameraInsideTheProduct)
    {
        CUserInterface.fnSetCloudRenderBtnStatusToiOS(isRender, cameraInsideTheProduct);
    }

    /// <summary>
    /// 开启交互
    /// </summary>
    public void fnOpenUnityFingerToU3d()
    {
        ShareMethods.shareMethods.isPauseUnity = false;
    }

    #region 吊顶相关ios命令

    public void fnFineTuningDrawCeilingPartitionToU3D(string value)
    {
        DrawCeilingPartition.current.FineTuningCeiling(value);
    }
    /// <summary>
    /// 删除吊顶
    /// </summary>
    public void fnDeleteDrawCeilingPartitionToU3d()
    {
        DrawCeilingPartition.current.DeleteCeilingPartition(DrawCeilingPartition.current.currentChooseCeilingObj);
    }

    public void fnExitCeilingPartitionDeleteToU3d()
    {
        DrawCeilingPartition.current.ExitCeilingPartitionDelete();
    }

    public void fnDrawCeilingToU3d()
    {
        DrawCeilingPartition.current.setCeilingOpenDrawState(true);
    }

    public void fnCompleteDrawCeilingPartitionToU3d()
    {
        DrawCeilingPartition.current.setCeilingOpenDrawState(false);
    }


    public void fnBeginOrEndDrawCeilingPartitionToU3D(string value)
    {
        DrawCeilingPartition.current.BeingDrawCeilingPartition(value);
    }

    public void fnExitCeilingDrawRequestToU3D()
    {
        DrawCeilingPartition.current.ExitCeilingDrawFeedbackInformation();
    }
    #endregion



    public void fnDoubleCeilingPartition()
    {
        CUserInterface.fnDoubleCeilingPartitionToiOS();
    }
    /// <summary>
    /// 双击吊顶修改数值
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void fnDoubleCeilingPartitionModify(string jsonvalue)
    {
        CUserInterface.fnDoubleCeilingPartitionModifyToiOS(jsonvalue);
    }
    /// <summary>
    /// 画完请求ios参数
    /// </summary>
    public void fnDrawCeilingPartitionEnd()
    {
        CUserInterface.fnDrawCeilingPartitionEndToiOS();
    }

    /// <summary>
    /// 退出创建吊顶的界面，请求退出原因
    /// </summary>
    /// <param name="jsonvalue"></param>
    public void fnExitCeilingDrawFeedbackInformation(string jsonvalue)
    {
        CUserInterface.fnExitCeilingDrawFeedbackInformationToiOS(jsonvalue);
    }

    /// <summary>
    /// 关闭吊顶修改界面
    /// </summary>
    public void fnCloseCeilingDrawView()
    {
        CUserInterface.fnCloseCeilingDrawViewToiOS();
    }
    /// <summary>
    /// 询问或关闭3d ios界面详情页面
    /// </summary>
    /// <returns></returns>
    public void fnCheckQuickCopyIsInRoom(string jsonvalue)
    {
        CUserInterface.fnCheckQuickCopyIsInRoomToIOS(jsonvalue);
    }

    /// <summary>
    /// 一键铺贴结束
    /// </summary>
    public void fnQuickCopyShowroomLoadComplete()
    {
        CUserInterface.fnQuickCopyShowroomLoadCompleteToIOS();
    }

    public void fnQuickCopyShowroomLoadAllComplete(string jsonvalue)
    {
        CUserInterface.fnQuickCopyShowroomLoadAllCompleteToIOS(jsonvalue);
    }
    #region 获取全景图数据
    public void fnGetPanoramasToU3d(string requestedIDs)
    {
        bool sendError = false;
        Panorama pano = new Panorama();
        // Builds a panorama share payload with one solution taken from the current program data,
        // then sends it as JSON or shows a failure toast.
        pano.CustomerID = ShareMethods.currentProgramData.D3UserID;

        Solution solution = new Solution();
        if (ShareMethods.currentProgramData.name != null && ShareMethods.currentProgramData.name.Length > 0)
        {
            solution.Name = ShareMethods.currentProgramData.name;
        }
        else
        {
            // Untitled solutions get a fixed default name.
            solution.Name = "未命名样板间";
        }
        solution.DecorationStyle = ShareMethods.currentProgramData.decorationStyleCode;
        if (ShareMethods.currentProgramData.Description != null && ShareMethods.currentProgramData.Description.Length > 0)
        {
            solution.Description = ShareMethods.currentProgramData.Description;
        }
        solution.GUID = ShareMethods.currentProgramData.gUID;
        if (ShareMethods.currentProgramData.MainImageFullName != null && ShareMethods.currentProgramData.MainImageFullName.Length > 0)
        {
            solution.MainImageUrl = ShareMethods.currentProgramData.MainImageFullName;
        }
        pano.Solutions.Add(solution);

        foreach (D3ProductScreenshotRelationshipDto screen in ShareMethods.currentProgramData.solutionTextures)
        {
            // Only type 3 screenshots are considered. A record matches when its GUID appears in
            // requestedIDs, or its cloud render id is at least 500000 and its digits appear there.
            // Contains is a substring test, so id 500001 also matches a request for 5000012.
            if (screen.Type == 3)
            {
                string CloudRenderID = screen.CloudRenderID.ToString() ?? "";
                if (requestedIDs.Contains(screen.gUID) || (screen.CloudRenderID >= 500000 && requestedIDs.Contains(CloudRenderID)))
                {
                    Room room = new Room();
                    if (screen.RoomGUID != null && screen.RoomGUID.Length > 0)
                    {
                        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(screen.RoomGUID);
                        // A screenshot whose room no longer exists aborts the whole share with a
                        // failure toast.
                        if (roomDto == null)
                        {
                            sendError = true;
                            break;
                        }

                        // Convert.ToInt32 throws if the room type code is not numeric.
                        room.RoomType = Convert.ToInt32(roomDto.romeTypeCode);
                        //房间guid
                        room.GUID = screen.RoomGUID;

                        if (roomDto.name != null && roomDto.name.Length > 0)
                        {
                            room.Name = roomDto.name;
                        }

                        room.RoomTypeDescription = roomDto.roomStyleID;
                    }
                    // A screenshot without a room GUID gets an empty Room entry.
                    solution.Rooms.Add(room);

                    //图片
                    SolutionImage model = new SolutionImage();
                    model.GUID = screen.gUID;
                    // A URL containing "http" (http or https) is preferred from downLoadUrl and
                    // then from downLoadAllUrl. Empty URLs are skipped.
                    if (!string.IsNullOrEmpty(screen.downLoadUrl) && screen.downLoadUrl.ToLower().Contains("http"))
                    {
                        model.ImageUrl = screen.downLoadUrl;
                    }
                    else if (!string.IsNullOrEmpty(screen.downLoadAllUrl) && screen.downLoadAllUrl.ToLower().Contains("http"))
                    {
                        model.ImageUrl = screen.downLoadAllUrl;
                    }

                    room.Images.Add(model);
                    // The loop stops after the first matching screenshot, so at most one room and
                    // one image are sent.
                    break;
                }
            }
        }
        if (sendError)
        {
            Instance.fnNewAlertCommonToast3DToIOS("分享全景图失败", 0);
            return;
        }

        CUserInterface.fnReturnPanoramas(JsonConvert.SerializeObject(pano));

    }
    #endregion


    #region 银联支付设备的  方案编号
    public void fnCurrentHouseLayoutGUID(string guid)
    {
        CUserInterface.fnCurrentHouseLayoutGUIDToIOS(guid);
    }
    #endregion


    /// <summary>
    /// The UI type is wrapped in a ForUITypeDto and sent as JSON.
    /// </summary>
    public void fnMobileShowHelpView(ForUITypeEnum UItype)
    {
        CUserInterface.fnShowHelpView(JsonConvert.SerializeObject(new ForUITypeDto() { ForUIType = UItype }));
    }

    // + 进入房间完成
    public void fnEnterHomeEnd()
    {
        CUserInterface.fnEnterHomeEndToiOS();
    }

    // 关闭灯光设置编辑页面
    public void fnCloseSetLightEnd()
    {
        CUserInterface.fnCloseSetLightEndToiOS();
    }

    /// <summary>
    /// iOS 灯光设置
    /// </summary>
    /// <param name="strJSON"></param>
    public void fnClickSun(string strJSON)
    {
        CUserInterface.fnClickSunToiOS(strJSON);
    }

    /// <summary>
    /// iOS 灯光设置
    /// </summary>
    /// <param name="strJSON"></param>
    public void fnClickLight(string strJSON)
    {
        CUserInterface.fnClickLightToiOS(strJSON);
    }

    /// <summary>
    /// 灯光套餐设置 
    /// </summary>
    /// <param name="renderTypeText"></param>
    public void fnSelectAutoLightPackageToU3D(string renderTypeText)
    {
        // The text must parse as an integer. On iPad the HDR settings are forced first: id 8 for
        // the whole home in home mode, id 9 for the clicked room otherwise, brightness 2 in both.
        // The number is cast to RenderLightPackage without a range check and the lights are
        // rebuilt.
        int renderType = 0;
        if (!string.IsNullOrEmpty(renderTypeText))
        {
            if (int.TryParse(renderTypeText, out renderType))
            {
                if (ShareMethods.curDeviceType == MyDeviceType.iPad)
                {
                    if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
                    {
                        ShareMethods.currentProgramData.isHDR = true;
                        ShareMethods.currentProgramData.HDRID = 8;
                        ShareMethods.currentProgramData.HDRBrightness = 2;
                    }
                    else
                    {
                        RoomDto room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                        if (room != null)
                        {
                            room.isHDR = true;
                            room.HDRID = 9;
                            room.HDRBrightness = 2;
                            Debug.Log("fnSelectAutoLightPackageToU3D  room.isHDR =" + room.isHDR);
                        }
                    }
                }
                CHouse3D.cHouse3D.curSelectRenderLightPackage = (RenderLightPackage)renderType;
                CHouse3D.cHouse3D.resetAddLight();
            }
            else
            {
                Instance.fnNewAlertCommonToast3DToIOS("灯光套餐设置失败,请重新选择灯光套餐.", 0);
            }
        }
        else
        {
            Instance.fnNewAlertCommonToast3DToIOS("灯光套餐设置失败,请重新选择灯光套餐.", 0);
        }
    }

    /// <summary>
    /// 自定义灯光  选择
    /// </summary>
    /// <param name="packageGuid"></param>
    public void fnSelectCustomLightPackageToU3D(string packageGuid)
    {
        // Home mode loads the package into the whole program, other modes into the clicked room,
        // with a toast when that room cannot be found.
        if (!string.IsNullOrEmpty(packageGuid))
        {
            if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
            {
                ShareMethods.currentProgramData.loadCustomerLightMode(packageGuid);
            }
            else
            {
                RoomDto room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                if (room != null)
                {
                    room.loadCustomerLightMode(packageGuid);
                }
                else
                {
                    Instance.fnNewAlertCommonToast3DToIOS("房间信息读取失败,请重新进入3D后再次尝试.", 0);
                }
            }
        }
        else
        {
            Instance.fnNewAlertCommonToast3DToIOS("灯光套餐选择失败,请重新尝试.", 0);
        }
    }

    /// <summary>
    /// 自定义灯光  新增
    /// </summary>
    /// <param name="packageTypeAndName"></param>
    public void fnCreateCustomLightPackageToU3D(string packageTypeAndName)
    {
        // Format "type_name"; the name is read only when there are exactly two fields, so
        // "2_Evening" gives type 2 and name Evening.
        int renderType = 0;
        string curSelectPackageStr = "0";         //我的灯光1
        string customPackageName = "";
        if (!string.IsNullOrEmpty(curSelectPackageStr))
        {
            curSelectPackageStr = packageTypeAndName.Split('_')[0];

            if (packageTypeAndName.Split('_').Length == 2)
            {
                customPackageName = packageTypeAndName.Split('_')[1];
            }
        }

        if (!string.IsNullOrEmpty(curSelectPackageStr))
        {
            if (int.TryParse(curSelectPackageStr, out renderType))
            {
                // Home mode updates the program-wide HDR and light list; room mode also sets HDR
                // id 9 on the clicked room. Both rebuild the lights before saving the package and
                // reopening cloud lights.
                RenderLightPackage tempRenderPackage = (RenderLightPackage)renderType;
                if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
                {
                    ShareMethods.currentProgramData.isHDR = true;
                    ShareMethods.currentProgramData.HDRBrightness = 2;
                    CHouse3D.cHouse3D.curSelectRenderLightPackage = tempRenderPackage;
                    CHouse3D.cHouse3D.resetAddLight();
                    // Without a name the default is "我的灯光" plus the list count plus one, so a home
                    // with two saved packages gets "我的灯光3".
                    if (string.IsNullOrEmpty(customPackageName))
                    {
                        customPackageName = "我的灯光" + (ShareMethods.currentProgramData.homeModeCustomerLightModeList.Count + 1);
                    }
                    ShareMethods.currentProgramData.addCustomerLightMode(tempRenderPackage, customPackageName);
                    CHouse3D.cHouse3D.OpenOrCloseCloudLight(true);
                }
                else
                {
                    RoomDto room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                    if (room != null)
                    {
                        room.isHDR = true;
                        room.HDRID = 9;
                        room.HDRBrightness = 2;
                        CHouse3D.cHouse3D.curSelectRenderLightPackage = tempRenderPackage;
                        CHouse3D.cHouse3D.resetAddLight();
                        if (string.IsNullOrEmpty(customPackageName))
                        {
                            customPackageName = "我的灯光" + (room.customerLightModeList.Count + 1);
                        }
                        room.addCustomerLightMode(tempRenderPackage, customPackageName);
                        CHouse3D.cHouse3D.OpenOrCloseCloudLight(true);
                    }
                    else
                    {
                        Instance.fnNewAlertCommonToast3DToIOS("房间信息读取失败,请重新进入3D后再次尝试.", 0);
                    }
                }
            }
            else
            {
                Instance.fnNewAlertCommonToast3DToIOS("自定义灯光创建失败,请重新尝试.", 0);
            }
        }
        else
        {
            Instance.fnNewAlertCommonToast3DToIOS("自定义灯光创建失败,请重新尝试.", 0);
        }

    }


    public void fnAccomplishCustomLightPackageToU3D(string packageName)
    {
        string customPackageName = packageName;
        // An empty name is replaced by the base default name.
        if (string.IsNullOrEmpty(customPackageName))
        {
            customPackageName = "我的灯光";
        }

        if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
        {
            ShareMethods.currentProgramData.updateCustomerLightMode(customPackageName);
        }
        else
        {
            RoomDto room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            if (room != null)
            {
                room.updateCustomerLightMode(customPackageName);
            }
            else
            {
                Instance.fnNewAlertCommonToast3DToIOS("房间信息读取失败,请重新进入3D后再次尝试.", 0);
            }
        }
    }



    /// <summary>
    /// 自定义灯光  编辑
    /// </summary>
    /// <param name="packageGuid"></param>
    public void fnEditCustomLightPackageToU3D(string packageGuid)
    {
        if (!string.IsNullOrEmpty(packageGuid))
        {
            if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
            {
                ShareMethods.currentProgramData.loadCustomerLightMode(packageGuid);
                CHouse3D.cHouse3D.OpenOrCloseCloudLight(true);
            }
            else
            {
                RoomDto room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                if (room != null)
                {
                    room.loadCustomerLightMode(packageGuid);
                    // In room mode editing also marks the room as having opened light settings.
                    room.isOpenedSetLight = true;
                    CHouse3D.cHouse3D.OpenOrCloseCloudLight(true);
                }
                else
                {
                    Instance.fnNewAlertCommonToast3DToIOS("房间信息读取失败,请重新进入3D后再次尝试.", 0);
                }
            }
        }
        else
        {
            Instance.fnNewAlertCommonToast3DToIOS("灯光套餐选择失败,请重新尝试.", 0);
        }
    }

    /// <summary>
    /// 自定义灯光  复制
    /// </summary>
    /// <param name="packageGuid"></param>
    public void fnCopyCustomLightPackageToU3D(string packageGuid)
    {
        if (!string.IsNullOrEmpty(packageGuid))
        {
            if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
            {
                ShareMethods.currentProgramData.copyCustomerLightMode(packageGuid, false);
            }
            else
            {
                RoomDto room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                if (room != null)
                {
                    room.copyCustomerLightMode(packageGuid, false);
                }
                else
                {
                    Instance.fnNewAlertCommonToast3DToIOS("房间信息读取失败,请重新进入3D后再次尝试.", 0);
                }
            }
        }
        else
        {
            Instance.fnNewAlertCommonToast3DToIOS("灯光套餐选择失败,请重新尝试.", 0);
        }
    }



    /// <summary>
    /// 自定义灯光  删除
    /// </summary>
    /// <param name="packageGuid"></param>
    public void fnDeleteCustomLightPackageToU3D(string packageGuid)
    {

        if (!string.IsNullOrEmpty(packageGuid))
        {
            if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
            {
                ShareMethods.currentProgramData.deleteCustomerLightMode(packageGuid);
            }
            else
            {
                RoomDto room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                if (room != null)
                {
                    room.deleteCustomerLightMode(packageGuid);
                }
                else
                {
                    Instance.fnNewAlertCommonToast3DToIOS("房间信息读取失败,请重新进入3D后再次尝试.", 0);
                }
            }


        }
        else
        {
            Instance.fnNewAlertCommonToast3DToIOS("灯光套餐选择失败,请重新尝试.", 0);
        }
    }

    public void fnGetCustomLightPackagesToU3D()
    {
        // Builds a list of Name, GUID and IsSelect ("1" for the selected package) entries, from
        // the whole home in home mode or from the clicked room otherwise, and sends it as JSON. A
        // missing room or list sends an empty array.
        List<Dictionary<string, string>> customerLightModeList = new List<Dictionary<string, string>>();
        if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
        {
            if (ShareMethods.currentProgramData.homeModeCustomerLightModeList != null)
            {
                foreach (CustomerLightModeDto tempMode in ShareMethods.currentProgramData.homeModeCustomerLightModeList)
                {
                    Dictionary<string, string> tempDic = new Dictionary<string, string>();
                    tempDic.Add("Name", tempMode.name);
                    tempDic.Add("GUID", tempMode.GUID);
                    if (tempMode.GUID == ShareMethods.currentProgramData.curSelectCustomerLightModeGUID)
                    {
                        tempDic.Add("IsSelect", "1");
                    }
                    else
                    {
                        tempDic.Add("IsSelect", "0");
                    }
                    customerLightModeList.Add(tempDic);
                }
            }
        }
        else
        {
            RoomDto room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            if (room != null && room.customerLightModeList != null)
            {
                foreach (CustomerLightModeDto tempMode in room.customerLightModeList)
                {
                    Dictionary<string, string> tempDic = new Dictionary<string, string>();
                    tempDic.Add("Name", tempMode.name);
                    tempDic.Add("GUID", tempMode.GUID);
                    if (tempMode.GUID == room.curSelectCustomerLightModeGUID)
                    {
                        tempDic.Add("IsSelect", "1");
                    }
                    else
                    {
                        tempDic.Add("IsSelect", "0");
                    }
                    customerLightModeList.Add(tempDic);
                }
            }
        }

        CUserInterface.returnCustomLightPackages(Newtonsoft.Json.JsonConvert.SerializeObject(customerLightModeList));
    }

    public void fnChangeDataEndReturnCustomLightPackagesToU3D()
    {
        // Same list as fnGetCustomLightPackagesToU3D, sent through the change-completed callback
        // instead.
        List<Dictionary<string, string>> customerLightModeList = new List<Dictionary<string, string>>();
        if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
        {
            if (ShareMethods.currentProgramData.homeModeCustomerLightModeList != null)
            {
                foreach (CustomerLightModeDto tempMode in ShareMethods.currentProgramData.homeModeCustomerLightModeList)
                {
                    Dictionary<string, string> tempDic = new Dictionary<string, string>();
                    tempDic.Add("Name", tempMode.name);
                    tempDic.Add("GUID", tempMode.GUID);
                    if (tempMode.GUID == ShareMethods.currentProgramData.curSelectCustomerLightModeGUID)
                    {
                        tempDic.Add("IsSelect", "1");
                    }
                    else
                    {
                        tempDic.Add("IsSelect", "0");
                    }
                    customerLightModeList.Add(tempDic);
                }
            }
        }
        else
        {
            RoomDto room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            if (room != null && room.customerLightModeList != null)
            {
                foreach (CustomerLightModeDto tempMode in room.customerLightModeList)
                {
                    Dictionary<string, string> tempDic = new Dictionary<string, string>();
                    tempDic.Add("Name", tempMode.name);
                    tempDic.Add("GUID", tempMode.GUID);
                    if (tempMode.GUID == room.curSelectCustomerLightModeGUID)
                    {
                        tempDic.Add("IsSelect", "1");
                    }
                    else
                    {
                        tempDic.Add("IsSelect", "0");
                    }
                    customerLightModeList.Add(tempDic);
                }
            }
        }

        CUserInterface.changeDataEndReturnCustomLightPackages(Newtonsoft.Json.JsonConvert.SerializeObject(customerLightModeList));
    }

    public void fnOpenOrCloseAddLightToU3D(string openOrClose)
    {
        // Only "Open" and "Close" are handled.
        if (openOrClose == "Open")
        {
            CHouse3D.cHouse3D.OpenOrCloseCloudLight(true);
        }
        else if (openOrClose == "Close")
        {
            CHouse3D.cHouse3D.OpenOrCloseCloudLight(false);
        }
    }

    /// <summary>
    /// 重置添加灯光
    /// </summary>
    public void fnResetAddLightToU3D()
    {
        CHouse3D.cHouse3D.resetAddLight();
    }

    public void fnQuitAddLightToU3D()
    {
        CHouse3D.cHouse3D.quitAddLight();
    }

    public void fnAddLightToU3D(string addLightJson)
    {
        // Clears the current light selection and hides the 3D arrow before the new light is
        // created from the DTO.
        CHouse3D.cHouse3D.clearTapOneSelectLight();
        GlobalObject.threeDJianTou.SetActive(false);

        AddLightDto addModel = JsonConvert.DeserializeObject<AddLightDto>(addLightJson);
        DownloadAndCreateAssect.downloadAndCreateAssect.CreateLightByLightDto(addModel);
    }

    public void fnChangeLightToU3D(string changeLightJson)
    {

        ChangeLightDto changeModel = JsonConvert.DeserializeObject<ChangeLightDto>(changeLightJson);
        // Unknown ChangeType values are ignored; Delete and Copy hide the 3D arrow first.
        switch (changeModel.ChangeType)
        {
            case "Save":
                {
                    ChangeProduct.Instance.saveChangeLight(changeModel);
                    break;
                }
            case "Delete":
                {
                    GlobalObject.threeDJianTou.SetActive(false);
                    ChangeProduct.Instance.deleteLight();
                    break;
                }
            case "Copy":
                {
                    GlobalObject.threeDJianTou.SetActive(false);
                    ChangeProduct.Instance.copyLight();
                    break;
                }
            case "UseSame":
                {
                    ChangeProduct.Instance.lightUseSame(changeModel);

                    break;
                }
            case "ColorOrLight":
                {
                    ChangeProduct.Instance.lightColorOrLight(changeModel);
                    break;
                }
            case "Rotate":
                {
                    ChangeProduct.Instance.lightRotate(changeModel);
                    break;
                }
            case "Size":
                {
                    ChangeProduct.Instance.lightSize(changeModel);
                    break;
                }
            case "MarginFloor":
                {
                    ChangeProduct.Instance.lightMarginFloor(changeModel);
                    break;
                }
            case "Reset":
                {
                    ChangeProduct.Instance.lightReset();
                    break;
                }
        }
    }



    /// <summary>
    /// 整体微调光源
    /// </summary>
    public void fnWeiTiaoLightToU3D(string value)
    {
        ChangeProduct.Instance.WeiTiaoOrXuanZhuanLight(value);
    }
    /// <summary>
    /// 显示光源边距线框
    /// </summary>
    public void fnDisplayBianJuLineToU3D(int type)
    {
        // Chooses 3D or 2D margin lines from the current view.
        if (ShareMethods.is3D)
        {
            ChangeProduct.Instance.DisplayCur3DObjectMarginLine(type);
        }
        else
        {
            ChangeProduct.Instance.DisplayCur2DObjectMarginLine(type);
        }
    }
    /// <summary>
    /// 关闭光源边距线框
    /// </summary>
    public void fnCloseBianJuLineToU3D()
    {
        if (ShareMethods.is3D)
        {
            ChangeProduct.Instance.Close3DMarginLine();
        }
        else
        {
            ChangeProduct.Instance.Close2DMarginLine();
        }
    }
    /// <summary>
    /// 从IOS改变阳光
    /// </summary>
    /// <param name="sunJson"></param>
    public void fnChangeSunToU3D(string sunJson)
    {
        SunDto sunModel = JsonConvert.DeserializeObject<SunDto>(sunJson);
        ChangeProduct.Instance.saveChangeSun(sunModel);
    }

    public void fnfinishScaleRoom()
    {
        CUserInterface.fnfinishScaleRoomToIOS();
    }

    public void fnfinishLoad3D()
    {
        CUserInterface.fnfinishLoad3DToIOS();
    }



    /// <summary>
    /// 手机端 创建简易版户型
    /// </summary>
    /// <param name="value"></param>
    public void fnMobileCreateOneRoomByTypeToU3D(string value)
    {
        // Sets up a phone simple plan: provider values 1/1/1 and a 2.8 ceiling height, raised to
        // 3.4 when the company range is "办公". Format "roomType_help": "2_1" turns free-draw help
        // on and creates room type 2, and a non-numeric help field leaves the flag unchanged.
        ShareMethods.currentProgramData.basicsProviderType = 1;
        ShareMethods.currentProgramData.ProviderType = 1;
        ShareMethods.currentProgramData.ProviderVersion = 1;
        ShareMethods.currentProgramData.houseHeight = 2.8f;
        if (!String.IsNullOrEmpty(DrawRoomScript.drawRoomScript.UserCompanyRange) && DrawRoomScript.drawRoomScript.UserCompanyRange == "办公")
        {
            ShareMethods.currentProgramData.houseHeight = 3.4f;
        }
        if (value != null)
        {
            string[] cValues = value.Split('_');
            // Split returns at least one element, so this test passes for any non-null value.
            if (cValues.Length >= 1)
            {
                if (cValues.Length >= 2)
                {
                    int curSelectStatus = 0;
                    if (int.TryParse(cValues[1], out curSelectStatus))
                    {
                        if (curSelectStatus == 1)
                        {
                            AccurateDrawRoom.current.isFreeDrawHelp = true;
                        }
                        else
                        {
                            AccurateDrawRoom.current.isFreeDrawHelp = false;
                        }
                    }
                }
                int roomType = 0;
                if (int.TryParse(cValues[0], out roomType))
                {
                    DrawRoomScript.drawRoomScript.MobileCreateDefaultRoomByRoomType((CreateRoomType)roomType);
                }
            }
        }
    }

    /// <summary>
    /// 简单物品模式 创建简易版户型
    /// </summary>
    /// <param name="value"></param>
    public void fnCreateOneRoomByTypeToU3D(string value)
    {
        // Same as the phone version except ProviderVersion 2 and the non-mobile room creation
        // call.
        ShareMethods.currentProgramData.basicsProviderType = 1;
        ShareMethods.currentProgramData.ProviderType = 1;
        ShareMethods.currentProgramData.ProviderVersion = 2;
        ShareMethods.currentProgramData.houseHeight = 2.8f;
        if (!String.IsNullOrEmpty(DrawRoomScript.drawRoomScript.UserCompanyRange) && DrawRoomScript.drawRoomScript.UserCompanyRange == "办公")
        {
            ShareMethods.currentProgramData.houseHeight = 3.4f;
        }
        if (value != null)
        {
            string[] cValues = value.Split('_');
            if (cValues.Length >= 1)
            {
                if (cValues.Length >= 2)
                {
                    int curSelectStatus = 0;
                    if (int.TryParse(cValues[1], out curSelectStatus))
                    {
                        if (curSelectStatus == 1)
                        {
                            AccurateDrawRoom.current.isFreeDrawHelp = true;
                        }
                        else
                        {
                            AccurateDrawRoom.current.isFreeDrawHelp = false;
                        }
                    }
                }
                int roomType = 0;
                if (int.TryParse(cValues[0], out roomType))
                {
                    DrawRoomScript.drawRoomScript.CreateDefaultRoomByRoomType((CreateRoomType)roomType);
                }
            }
        }
    }

    /// <summary>
    /// 简装版精确手绘
    /// </summary>
    /// <param name="value"></param>
    public void fnCreateAccurateDrawRoomToU3D(string value)
    {
        // Help is on for "1", off for other integers and unchanged for non-numeric text; then the
        // provider values are set to 2 and rectangle drawing is turned off.
        if (value != null)
        {
            int curSelectStatus = 0;
            if (int.TryParse(value, out curSelectStatus))
            {
                if (curSelectStatus == 1)
                {
                    AccurateDrawRoom.current.isHelp = true;
                }
                else
                {
                    AccurateDrawRoom.current.isHelp = false;
                }
            }
        }
        ShareMethods.currentProgramData.basicsProviderType = 2;

        ShareMethods.currentProgramData.ProviderType = 2;
        ShareMethods.currentProgramData.ProviderVersion = 2;

		DrawRoomScript.drawRoomScript.isDrawRectRoom = false;
    }

    public void fnCanEnterDecoToU3D()
    {
        AccurateDrawShareMathods.current.CanEnterDeco();
    }

    public void fnEnterDecoToU3D(string value)
    {
        StartCoroutine(AccurateDrawShareMathods.current.EnterDecoration(value));
    }

    public void fnChangeEntranceDoorAngleToU3D(string value)
    {
        if (value != null)
        {
            // The angle is parsed as float and truncated, so "89.7" becomes 89.
            int angle = (int)float.Parse(value);
            AccurateDrawRoom.current.changeEntranceDoorAngle(angle);
        }
    }

    public void fnChangeEntranceDoorSizeToU3D(string value)
    {
        if (value != null)
        {
            ChangeGaiaDefaultDoorData doorData = JsonConvert.DeserializeObject<ChangeGaiaDefaultDoorData>(value);
            // Used only when no entrance door exists yet, with the change confirmed (true).
            if (AccurateDrawRoom.current.entranceDoor == null)
            {
                StartCoroutine(AccurateDrawRoom.current.changeDoubleFaceAttachment(doorData,true));
            }
        }
    }
    
    public void fnChangeFrom2DTo3DEnterHomeToU3D()
    {
        DrawRoomScript.drawRoomScript.Goto3DHomeClickDown();
    }

    public void fnFreeDrawBirdEyeViewToU3D()
    {
        DrawRoomScript.drawRoomScript.BirdEyeView();
    }

    /// <summary>
    /// 只改变了门的开合方向
    /// </summary>
    /// <param name="Value"></param>
    public void fnChangeKaiHeDirectionToU3DDoor(string Value)
    {
        ChangeFloorMarkOrWallMarkData markInfo = JsonConvert.DeserializeObject<ChangeFloorMarkOrWallMarkData>(Value);
        // Only door marks react; the mirror values set the opening direction shown in 3D.
        if (markInfo.name ==  "门")
        {
            AccurateDrawShareMathods.current.showEditKaiHeDirection3DView(markInfo.MirrorX, markInfo.MirrorZ);
        }
    }


    public void fnChangeFloorOrWallMarkSizeToU3D(string Value)
    {
        // Sizes are divided by ShareMethods.furnitureScale and truncated. Round marks use length
        // for width and the air-conditioner hole uses length for height. Floor marks, wall marks,
        // door-like openings and arc walls are then handled separately by name.
        bool isSure = false;
        ChangeFloorMarkOrWallMarkData markInfo = JsonConvert.DeserializeObject<ChangeFloorMarkOrWallMarkData>(Value);
        isSure = markInfo.isSure;
        int length = (int)(markInfo.length / ShareMethods.furnitureScale);
        int width = (int)(markInfo.width / ShareMethods.furnitureScale);
        int height = (int)(markInfo.height / ShareMethods.furnitureScale);
        if (markInfo.name == "马桶位" || markInfo.name == "上水位" || markInfo.name == "下水位" || markInfo.name == "燃气管")
        {
            width = length;
        }
        if (markInfo.name == "空调孔")
        {
            height = length;
        }
        int margin = (int)(markInfo.margin / ShareMethods.furnitureScale);
        // Floor marks get a size update; a column (柱子) also moves its two margin lines to bianju1
        // and bianju2.
        if (markInfo.name == "柱子" || markInfo.name == "马桶位" || markInfo.name == "地漏位" || markInfo.name == "上水位" || markInfo.name == "下水位" || markInfo.name == "燃气管")
        {
            AccurateDrawCreateGObj.current.updateRoomFloorMark(length, width, height);
            if (markInfo.name == "柱子")
            {              
                TapMarkLineData curTapMarkingLineData = new TapMarkLineData();

                if (AccurateDrawCreateGObj.current.curfloorMark != null)
                {
                    GameObject markObj = GameObject.Find(AccurateDrawCreateGObj.current.curfloorMark.GUID + "_3DFloorMark");
                    AccurateDrawCreateGObj.current.curTapObj = markObj;
                    curTapMarkingLineData.curTapType = 3;
                    // The line type is set only when the line object has its expected name; both
                    // margin updates reuse one TapMarkLineData, changing type, length and target
                    // each time.
                    if (AccurateDrawCreateGObj.current.Marking3DLineUp.name == "Marking3DLineUp")
                    {
                        AccurateDrawCreateGObj.current.my3DlineGreen(AccurateDrawCreateGObj.current.Marking3DLineUp);
                        curTapMarkingLineData.curLength = (int)(AccurateDrawCreateGObj.current.Marking3DLineUp.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize);
                        curTapMarkingLineData.type = 1;
                    }
                    curTapMarkingLineData.markGUID = DrawRoomScript.drawRoomScript.ontapGObj.name;
                    curTapMarkingLineData.changedLength = markInfo.bianju1;
                    AccurateDrawCreateGObj.current.modified3DFloorMarkPosition(curTapMarkingLineData);
                    if (AccurateDrawCreateGObj.current.Marking3DLineLeft.name == "Marking3DLineLeft")
                    {
                        AccurateDrawCreateGObj.current.my3DlineGreen(AccurateDrawCreateGObj.current.Marking3DLineLeft);
                        curTapMarkingLineData.curLength = (int)(AccurateDrawCreateGObj.current.Marking3DLineLeft.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize);
                        curTapMarkingLineData.type = 3;
                    }
                    curTapMarkingLineData.markGUID = DrawRoomScript.drawRoomScript.ontapGObj.name;
                    curTapMarkingLineData.changedLength = markInfo.bianju2;
                    AccurateDrawCreateGObj.current.modified3DFloorMarkPosition(curTapMarkingLineData);
                }
            }
        }
        else if (markInfo.name == "强电箱" || markInfo.name == "弱电箱" || markInfo.name == "暖气片" || markInfo.name == "燃气表" || markInfo.name == "壁挂炉" || markInfo.name == "空调孔" || markInfo.name == "开关" || markInfo.name == "水表" || markInfo.name == "三孔" || markInfo.name == "五孔" || markInfo.name == "有线" || markInfo.name == "网口" || markInfo.name == "房梁" || markInfo.name == "墙柱"||markInfo.name == "烟道")
        {
            if (AccurateDrawCreateGObj.current.curWallMark != null)
            {
                GaiaDrawingEnginee.Attachment.WallMark wallMark = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetWallMark(AccurateDrawCreateGObj.current.curWallMark.GUID);
                // Beams (房梁) pass width before length, unlike other wall marks, then rebuild their
                // 3D object, show the related wall, apply bianju1 to the left margin and rebuild
                // once more.
                if (markInfo.name == "房梁")
                {
                    StartCoroutine(AccurateDrawCreateGObj.current.updateWallMarkSizeAndMarginFloo(width, length, height, margin, isSure));
                    if (AccurateDrawCreateGObj.current.curWallMark != null)
                    {
                        AccurateDrawCreateGObj.current.create3DWallMark(AccurateDrawCreateGObj.current.curWallMark);
                        GameObject wallmarkObj = GameObject.Find(AccurateDrawCreateGObj.current.curWallMark.GUID + "_3DWallMark");
                        AccurateDrawCreateGObj.current.displayCur3DWallMarkRelatedWall(wallmarkObj);
                        // When isSure is set, the next object to configure on the same wall is
                        // checked.
                        if (isSure)
                        {
                            StartCoroutine(AccurateDrawShareMathods.current.CheckNextSettingObject(wallMark.Wall));
                        }
                        TapMarkLineData curTapMarkingLineData = new TapMarkLineData();
                        AccurateDrawCreateGObj.current.curTapObj = wallmarkObj;
                        curTapMarkingLineData.curTapType = 4;
                        if (AccurateDrawCreateGObj.current.Marking3DLineLeft.name == "Marking3DLineLeft")
                        {
                            AccurateDrawCreateGObj.current.my3DlineGreen(AccurateDrawCreateGObj.current.Marking3DLineLeft);
                            curTapMarkingLineData.curLength = (int)(AccurateDrawCreateGObj.current.Marking3DLineLeft.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize);
                            curTapMarkingLineData.type = 1;
                        }
                        curTapMarkingLineData.markGUID = AccurateDrawCreateGObj.current.curTapObj.name;
                        curTapMarkingLineData.changedLength = markInfo.bianju1;
                        AccurateDrawCreateGObj.current.modified3DWallMarkPosition(curTapMarkingLineData);
                        ShareMethods.setWallDisplayLength(AccurateDrawCreateGObj.current.curWallMark.GUID + "_wall1", markInfo.bianju1);
                        AccurateDrawCreateGObj.current.create3DWallMark(AccurateDrawCreateGObj.current.curWallMark);
                    }
                }
                else
                {
                    StartCoroutine(AccurateDrawCreateGObj.current.updateWallMarkSizeAndMarginFloo(length, width, height, margin, isSure));
                    // Wall columns and flues also rebuild their 3D mark after the size change.
                    if ((markInfo.name == "墙柱" || markInfo.name == "烟道") && AccurateDrawCreateGObj.current.curWallMark != null)
                    {
                        AccurateDrawCreateGObj.current.create3DWallMark(AccurateDrawCreateGObj.current.curWallMark);
                        if (isSure)
                        {
                            StartCoroutine(AccurateDrawShareMathods.current.CheckNextSettingObject(wallMark.Wall));
                        }
                    }
                }
            }
        }
        else if (markInfo.name == "门" || markInfo.name == "落地窗" || markInfo.name == "垭口" || markInfo.name == "平开窗" || markInfo.name == "飘窗" || markInfo.name == "L型飘窗")
        {
            // An existing entrance door is changed directly; otherwise the values are copied into
            // door data and applied to the double-face attachment.
            if (AccurateDrawRoom.current.entranceDoor != null)
            {
                AccurateDrawRoom.current.changeEntranceDoor(markInfo);
            }
            else
            {
                ChangeGaiaDefaultDoorData doorData = new ChangeGaiaDefaultDoorData();
                doorData.length = markInfo.length;
                doorData.width = markInfo.width;
                doorData.length2 = markInfo.length2;
                doorData.width2 = markInfo.width2;
                doorData.height = markInfo.height;
                doorData.angle = markInfo.angle;
                doorData.margin = markInfo.margin;
                doorData.MirrorX = markInfo.MirrorX;
                doorData.MirrorZ = markInfo.MirrorZ;
                StartCoroutine(AccurateDrawRoom.current.changeDoubleFaceAttachment(doorData, isSure));
            }
        }
        else if (markInfo.name == "huxingqiang" && AccurateDrawCreateGObj.current.curGaiaWall != null)
        {
            // Arc walls take length, direction and depth from the message.
            AccurateDrawShareMathods.current.UpdateArcWall(AccurateDrawCreateGObj.current.curGaiaWall, markInfo.length, markInfo.quxiang, markInfo.shendu);
        }
    }


    public void fnMarkDragBeginToU3D(string value)
    {
        AccurateDrawShareMathods.current.MarkDragBegin(value);
    }

    public void fnMarkDragUpDateToU3D(string value)
    {
        AccurateDrawShareMathods.current.MarkDragUpDate(value);
    }

    public void fnMarkDragEndToU3D(string value)
    {
        AccurateDrawShareMathods.current.MarkDragEnd(value);
    }

    public void fnDeleteFloorOrWallMarkToU3D()
    {
        // Deletes the tapped item, checking attachment, floor mark, wall mark, beam and arc wall
        // in that order and stopping at the first one set.
        if (AccurateDrawCreateGObj.current.curTapObj != null)
        {
            if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment != null)
            {
                AccurateDrawCreateGObj.current.deleteDoubleFaceAttachment();
            }
            else if (AccurateDrawCreateGObj.current.curfloorMark != null)
            {
                AccurateDrawCreateGObj.current.deleteRoomFloorMark();
            }
            else if (AccurateDrawCreateGObj.current.curWallMark != null)
            {
                AccurateDrawCreateGObj.current.deleteRoomWallMark3D();
            }
            else if (AccurateDrawCreateGObj.current.curBeam != null)
            {
                AccurateDrawCreateGObj.current.deleteBeam3D();
            }
            else if(AccurateDrawCreateGObj.current.curGaiaWall != null)
            {
                AccurateDrawShareMathods.current.DeleteArcWall(AccurateDrawCreateGObj.current.curGaiaWall);
            }
        }
    }

    public void fnChangeMarginNumToU3D(string value)
    {
        // Needs tap line data, a tapped object and a message. curTapType picks the routine: 1 2D
        // floor mark, 2 2D attachment, 3 3D floor mark, 4 and 6 3D wall mark, 5 3D beam.
        if (AccurateDrawCreateGObj.current.curTapMarkingLineData != null && AccurateDrawCreateGObj.current.curTapObj != null && value != null)
        {
            TapMarkLineToiOSData curData = JsonConvert.DeserializeObject<TapMarkLineToiOSData>(value);
            AccurateDrawCreateGObj.current.curTapMarkingLineData.changedLength = curData.MarginNum;
            switch (AccurateDrawCreateGObj.current.curTapMarkingLineData.curTapType)
            {
                case 1:
                {
                    AccurateDrawCreateGObj.current.modified2DFloorMarkPosition(AccurateDrawCreateGObj.current.curTapMarkingLineData);
                    break;
                }
                case 2:
                {
                    AccurateDrawCreateGObj.current.modified2DDoubleFaceAttachmentPosition(AccurateDrawCreateGObj.current.curTapMarkingLineData);
                    break;
                }
                case 3:
                {
                    AccurateDrawCreateGObj.current.modified3DFloorMarkPosition(AccurateDrawCreateGObj.current.curTapMarkingLineData);
                    break;
                }
                case 4:
                {
                    AccurateDrawCreateGObj.current.modified3DWallMarkPosition(AccurateDrawCreateGObj.current.curTapMarkingLineData);
                    break;
                }
                case 5:
                {
                    AccurateDrawCreateGObj.current.modified3DBeamPosition(AccurateDrawCreateGObj.current.curTapMarkingLineData);
                    break;
                }
                case 6:
                {
                    AccurateDrawCreateGObj.current.modified3DWallMarkPosition(AccurateDrawCreateGObj.current.curTapMarkingLineData);
                    break;
                }
            }
        }
    }

    public void fnChangeFloorMarkOrWallMarkSize(string strJSON)
    {
        CUserInterface.fnChangeFloorMarkOrWallMarkSizetoIOS(strJSON);
    }

    #region 撤销、恢复显示状态
    /// <summary>
    /// 设置撤销恢复显示状态
    /// </summary>
    /// <param name="strJson"></param>
    public void fnUndoOrRedoDisplayStatus(string strJson)
    {
        CUserInterface.fnUndoOrRedoDisplayStatustoIOS(strJson);
    }

    public void fn3DUndoOrRedoDisplayStatus(string strJson)
    {
        CUserInterface.fn3DUndoOrRedoDisplayStatustoIOS(strJson);
    }
    #endregion


    public void fnShowEnterDecoAlert()
    {
        CUserInterface.fnShowEnterDecoAlertToIOS();
    }

    public void fnTapMarginLine(string strJSON)
    {
        CUserInterface.fnTapMarginLinetoIOS(strJSON);
    }

    public void fnHelpType(string strJSON)
    {
        // "3" also turns accurate draw help off before forwarding.
        if (strJSON == "3")
        {
            AccurateDrawRoom.current.isHelp = false;
        }
        CUserInterface.fnHelpTypetoIOS(strJSON);
    }

    public void fnFreeDrawHelpType(string strJSON)
    {
        if (strJSON == "3")
        {
            AccurateDrawRoom.current.isFreeDrawHelp = false;
        }
        CUserInterface.fnFreeDrawHelpType(strJSON);
    }

    public void fnReturnJingZhunDrawSecondDoorPoint()
    {
        CUserInterface.fnReturnJingZhunDrawSecondDoorPointToiOS();
    }

    public void fnReturnJingZhunDrawSecondDoor()
    {
        CUserInterface.fnReturnJingZhunDrawSecondDoorToiOS();
    }

    public void fnDragMarkDontAdd(bool dontAdd)
    {
        CUserInterface.fnDragMarkDontAddToiOS(dontAdd);
        // Resuming (false) also unpauses Unity.
        if (!dontAdd)
        {
            ShareMethods.shareMethods.isPauseUnity = false;
        }
    }

    #region 通用


    #region 删除
    /// <summary>
    /// 删除产品 通用
    /// </summary>
    public void fnDeleteProductFromCClientToU3D()
    {
        // Builds a ChangeType command for the active view's modification handler. In 3D the
        // selection must have the Furniture tag; myType 0 is a product, with shaped walls getting
        // their own command, and 1 to 3 are doors and windows. Other types do nothing.
        if (ShareMethods.is3D)
        {
            if (CHouse3D.cHouse3D.currentChooseProduct != null && CHouse3D.cHouse3D.currentChooseProduct.transform.CompareTag("Furniture"))
            {
                ChangeType curMessageModel = new ChangeType();
                FurnitureInfo3D curFurnitureInfo3D = CHouse3D.cHouse3D.currentChooseProduct.GetComponentInChildren<FurnitureInfo3D>();
                if (curFurnitureInfo3D.myType == 0)
                {
                    if (curFurnitureInfo3D.myProSort == ProduceSortList.defaultZaoXinQiang)
                    {
                        curMessageModel.methodType = "delete_3DZaoxingQiang";
                        string json = JsonConvert.SerializeObject(curMessageModel);
                        CHouse3D.cHouse3D.Modification3DHouseParams(json);
                    }
                    else
                    {
                        curMessageModel.methodType = "delete_3DProduct";
                        string json = JsonConvert.SerializeObject(curMessageModel);
                        CHouse3D.cHouse3D.Modification3DHouseParams(json);
                    }

                }
                else if (curFurnitureInfo3D.myType == 1 || curFurnitureInfo3D.myType == 2 || curFurnitureInfo3D.myType == 3)
                {
                    curMessageModel.methodType = "delete_3DDoorAndWindow";
                    string json = JsonConvert.SerializeObject(curMessageModel);
                    GameObject winAndDoor = CHouse3D.cHouse3D.currentChooseProduct;
                    if (winAndDoor == null)
                    {
                        return;
                    }
                    CHouse3D.cHouse3D.Modification3DHouseWinDoor(json, winAndDoor.name);
                }
            }
        }
        else
        {
            if (DrawRoomScript.drawRoomScript.currentChooseProduct != null)
            {
                ChangeType curMessageModel = new ChangeType();
                // 2D has no tag check and reads FurnitureInfo3D from the object itself rather than
                // its children.
                FurnitureInfo3D curFurnitureInfo3D = DrawRoomScript.drawRoomScript.currentChooseProduct.GetComponent<FurnitureInfo3D>();
                if (curFurnitureInfo3D.myType == 0)
                {
                    curMessageModel.methodType = "delete_2DProduct";
                    string json = JsonConvert.SerializeObject(curMessageModel);
                    Draw2D.Modification2DHouseParams(json);

                }
                else if (curFurnitureInfo3D.myType == 1 || curFurnitureInfo3D.myType == 2 || curFurnitureInfo3D.myType == 3)
                {
                    curMessageModel.methodType = "delete_2DDoorAndWindow";
                    string json = JsonConvert.SerializeObject(curMessageModel);
                    Draw2D.Modification2DHouseParams(json);
                }
            }
        }
    }
    #endregion

    #region 镜像
    /// <summary>
    /// 镜像
    /// </summary>
    public void fnMirrorProductFromCClientToU3D(string cValue)
    {
        int curMirrType = 0;
        // The value must parse as an integer but is passed on as the original string.
        if (int.TryParse(cValue, out curMirrType))
        {
            if (ShareMethods.is3D)
            {
                if (CHouse3D.cHouse3D.currentChooseProduct != null && CHouse3D.cHouse3D.currentChooseProduct.transform.CompareTag("Furniture"))
                {
                    ChangeType curMessageModel = new ChangeType();
                    FurnitureInfo3D curFurnitureInfo3D = CHouse3D.cHouse3D.currentChooseProduct.GetComponentInChildren<FurnitureInfo3D>();
                    if (curFurnitureInfo3D.myType == 0)
                    {
                        curMessageModel.methodType = "mirror_3DProduct";
                        curMessageModel.paramsAry = new Params();
                        curMessageModel.paramsAry.MirrorValue = cValue;

                        string json = JsonConvert.SerializeObject(curMessageModel);
                        CHouse3D.cHouse3D.Modification3DHouseParams(json);
                    }
                    else if (curFurnitureInfo3D.myType == 1 || curFurnitureInfo3D.myType == 2 || curFurnitureInfo3D.myType == 3)
                    {
                        curMessageModel.methodType = "mirror_3DDoorAndWindow";
                        curMessageModel.paramsAry = new Params();
                        curMessageModel.paramsAry.MirrorValue = cValue;
                        string json = JsonConvert.SerializeObject(curMessageModel);
                        GameObject winAndDoor = CHouse3D.cHouse3D.currentChooseProduct;
                        if (winAndDoor == null)
                        {
                            return;
                        }
                        CHouse3D.cHouse3D.Modification3DHouseWinDoor(json, winAndDoor.name);
                    }
                }
            }
            else
            {
                if (DrawRoomScript.drawRoomScript.currentChooseProduct != null)
                {
                    ChangeType curMessageModel = new ChangeType();
                    FurnitureInfo3D curFurnitureInfo3D = DrawRoomScript.drawRoomScript.currentChooseProduct.GetComponent<FurnitureInfo3D>();
                    if (curFurnitureInfo3D.myType == 0)
                    {
                        curMessageModel.methodType = "mirror_2DProduct";
                        curMessageModel.paramsAry = new Params();
                        curMessageModel.paramsAry.MirrorValue = cValue;
                        string json = JsonConvert.SerializeObject(curMessageModel);
                        Draw2D.Modification2DHouseParams(json);
                    }
                    else if (curFurnitureInfo3D.myType == 1 || curFurnitureInfo3D.myType == 2 || curFurnitureInfo3D.myType == 3)
                    {
                        curMessageModel.methodType = "mirror_2DDoorAndWindow";
                        curMessageModel.paramsAry = new Params();
                        curMessageModel.paramsAry.MirrorValue = cValue;
                        string json = JsonConvert.SerializeObject(curMessageModel);
                        Draw2D.Modification2DHouseParams(json);
                    }
                }
            }
        }


    }
    #endregion

    #region 旋转
    /// <summary>
    /// 旋转产品
    /// </summary>
    public void fnRotationProductFromCClientToU3D(string cValue)
    {
        double rotationAngle = 0;
        // Rotation applies to the current selection of the active view, with the angle parsed as
        // double.
        if (double.TryParse(cValue, out rotationAngle))
        {
            if (ShareMethods.is3D)
            {
                ChangeType curMessageModel = new ChangeType();
                curMessageModel.methodType = "rotation_3DProduct";
                curMessageModel.paramsAry = new Params();
                curMessageModel.paramsAry.angle = rotationAngle;
                string json = JsonConvert.SerializeObject(curMessageModel);
                CHouse3D.cHouse3D.Modification3DHouseParams(json);
            }
            else
            {
                ChangeType curMessageModel = new ChangeType();
                curMessageModel.methodType = "rotation_2DProduct";
                curMessageModel.paramsAry = new Params();
                curMessageModel.paramsAry.angle = rotationAngle;
                string json = JsonConvert.SerializeObject(curMessageModel);
                Draw2D.Modification2DHouseParams(json);
            }
        }
    }
    #endregion

    /// <summary>
    /// 大小物品模式 下载和创建进度
    /// </summary>
    /// <param name="currentLoadCount"></param>
    public void fnreutrnDownLoadNum2D(int currentLoadCount)
    {
        // Sends "total_loaded", so 20 products with 5 loaded gives "20_5".
        CUserInterface.fnreturnDownloadNum2DToiOS(ShareMethods.my2DProductAmount + "_" + currentLoadCount);
    }

    public void fnreutrnDownLoadNum3D(int currentLoadCount)
    {
        CUserInterface.fnreturnDownloadNum3DToiOS(ShareMethods.my3DProductAmount + "_" + currentLoadCount);
    }

    /// <summary>
    /// 极简项目
    /// </summary>
    public void fncancelReturn2DEmpty3DResourceToU3D()
    {
        StartCoroutine(ShareMethods.shareMethods.cancelReturn2DEmpty3DResource());
    }

    public void fnreturnCancleSingleRoom(string viewCode)
    {
        CUserInterface.fnreturnCancleSingleRoomToiOS(viewCode);
    }

    public void fnCancelSuDaToU3D()
    {
        FastLoadShowRoom.current.CancelSuDa();
    }

    public void fnCanceEmptyReturn2DSuccess(string strJSON)
    {
        CUserInterface.fnCanceEmptyReturn2DSuccesstoIOS(strJSON);
    }

    public void fnQuickCopyCancleComplete()
    {
        CUserInterface.fnQuickCopyCancleCompleteToIos();
    }

    /// <summary>
    /// NoSu产品摆放功能
    /// </summary>
    /// <param name="num"></param>
    public void fnNoopsychePutToU3D(string num)
    {
        string[] GUIDs = num.Split('_');
        List<string> guids = new List<string>();
        foreach (string guid in GUIDs)
        {
            guids.Add(guid);
        }
    }

    #region AI房间
    public void fnAIRoomDragUpdateIOSTOU3D(string jsonvalue)
    {
        AIRoomManager.current.DragAIRoomUpdate(jsonvalue);
    }

    public void fnAIRoomDragEndIOSTOU3D(string AIRoomID)
    {
        AIRoomManager.current.DragAIRoomEnd(AIRoomID);
    }

    /// <summary>
    /// 向IOS返回 扫描漏装产品的信息
    /// </summary>
    /// <param name="isApply"></param>
    public void fnIsApplyNoopsuchePut(string isApply)
    {
        CUserInterface.fnIsApplyNoopsuchePut3DtoIOS(isApply);
    }

    public void fnShowNoopsuchePutUnAddProductID(string json)
    {
        CUserInterface._returnUnuserdProducts3DTOIOS(json);
    }


    public void fnReturnIszhinengbaifangToU3D()
    {
    }
    /// <summary>
    /// 通过ID集合查找RoomProductDto
    /// </summary>
    /// <param name="productIDs"></param>
    /// <returns></returns>
    public List<Products> fnGetProductsByProductIDs(List<string> productIDs)
    {
        database.OpenDB(strDataLocalCurrenPath);

        List<Products> allProducts = new List<Products>();

        allProducts = database.fnGetProductReleaseDataByProductIDs(productIDs);

        database.CloseDB();

        return allProducts;
    }



    public void fnPaiZhaoTo3D()
    {
    }
    #endregion

    /// <summary>
    ///  3d 简易文件模式 加载个硬装
    /// </summary>
    public void fnRenturnHardOutfitDataTo3D()
    {
    }
    #endregion


    #region 精准绘制3D界面交互方法
    public void fnCloseDoorWinHoleEditViewTo3D()
    {
        AccurateDrawShareMathods.current.closeEditDoorWinHole3DView();
    }

    public void fnCurChangeDoorWinHoleSizeTypeTo3D(string json)
    {
        AccurateDrawShareMathods.current.setCurChangeDoorWinHoleSizeLine(json);
    }

    public void fnExportCadGetHouseDataTO3D()
    {
        AccurateDrawShareMathods.current.ReturnfnExportCadGetHouseData();
    }


    public void fnModifyRoomPropertiesTO3D(string json)
    {
        AccurateDrawCreateGObj.current.ModifyRoomProperties(json);
    }

    /// <summary>
    /// 给IOS发送的弹窗PopView在屏幕中的位置
    /// </summary>
    public void fnSendPopViewRectTO3D(string json)
    {
        AccurateDrawCreateGObj.current.SetWallPosScreencenter(json);
    }
    #endregion



    #region 精准绘制3D接收IOS方法
    public void returnExportCadHouseData(string json)
    {
        CUserInterface._returnExportCadHouseData3DToIOS(json);
    }

    public void curIsSettingRoomAllWalls(string json)
    {
        CUserInterface._curIsSettingRoomAllWalls3DToIOS(json);
    }

    public void fnDeleteQiangBiaoAlertView(string jso)
    {
        CUserInterface._ShowDeleteZhuangXiuDingWeiAlertView3DToIOS(jso);
    }

    /// <summary>
    /// 点击房间前缩放
    /// </summary>
    public void fnreturnJingZhunClickRoomByValueto(string jso)
    {
        CUserInterface.fnreturnJingZhunClickRoomByValuetoIOS(jso);
    }

    public void fnSkipHelpToU3d()
    {
        AccurateDrawRoom.current.isHelp = false;
        AccurateDrawRoom.current.isFreeDrawHelp = false;
    }

    #endregion



    #region 能力抽象接口


    /// <summary>
    /// 长按墙壁选中  出来一个删除墙体的按钮
    /// </summary>
    public void fnLongpressDeleteWall3DtoIOS()
    {
        CUserInterface.fnLongpressDeleteWalltoIOS();
    }

    /// <summary>
    /// 长按墙壁选中  出来一个删除房间的按钮
    /// </summary>
    public void fnLongpressDeleteRoom3DtoIOS()
    {
        CUserInterface.fnLongpressDeleteRoomtoIOS();
    }

    /// <summary>
    /// 精准绘制时出现的简易提示框
    /// </summary>
    /// <param name="PromptData"></param>
    public void fnJingZhunRuHuMenToast3DtoIOS(PromptData PromptData)
    {
        if (PromptData != null)
        {
            CUserInterface.fnJingZhunRuHuMenToastToIOS(JsonConvert.SerializeObject(PromptData));
        }
    }
    /// <summary>
    /// 精准绘制-》入户门措施后出现的简易提示框
    /// </summary>
    /// <param name="PromptData"></param>
    public void fnJingZhunQiangBiaoDiBiaoToast3DToIOS(PromptData PromptData)
    {
        if (PromptData != null)
        {
            CUserInterface.fnJingZhunQiangBiaoDiBiaoToastToIOS(JsonConvert.SerializeObject(PromptData));
        }
    }


    /// <summary>
    /// 通知IOS提示第几步
    /// </summary>
    /// <param name="Message"></param>
    /// <param name="Status"></param>
    public void fnNewAlertCommonToast3DToIOS(string Message, int Status = 0)
    {
        // The message is treated as a multilingual key and translated before sending; the arrow
        // direction is "none" and status defaults to 0.
        PromptData tempPromptDataModel = new PromptData();
        tempPromptDataModel.message = MultilingualController.getMultilingualByKey(Message);
        tempPromptDataModel.status = Status;
        tempPromptDataModel.arrowDirection = "none";
        if (tempPromptDataModel != null)
        {
            CUserInterface.fnNewAlertCommonToasttoIOS(JsonConvert.SerializeObject(tempPromptDataModel));
        }
    }

    public void fnShowPopAlertToMobile(string Title, string Message, string confirm, string cancel, PopAlertType Type)
    {
        PopAlertData tempModel = new PopAlertData();
        tempModel.titleText = Title;
        tempModel.message = Message;
        tempModel.confirmText = confirm;
        tempModel.cancelText = cancel;
        tempModel.alertType = Type;
        if (tempModel != null)
        {
            CUserInterface.fnShowPopAlert(JsonConvert.SerializeObject(tempModel));
        }
    }

    #endregion



    #region AI房间

    /// <summary>
    /// 通过guid查询 数据AI相关表
    /// </summary>
    /// <param name="guid"></param>
    /// <summary>
    /// Keeps the AI rooms shown on the AI-room page in the local database.
    /// </summary>
    public void fnSaveAIRoomData(List<AIRoomsData> rooms)
    {
        // Stores the AI rooms with one connection.
        database.OpenDB(strDataLocalCurrenPath);
        database.fnSaveAIRoomDatas(rooms);
        database.CloseDB();
    }

    public MyDBAIRoomData fnGetAIRoomData(string guid)
    {
        MyDBAIRoomData aiRoomData = new MyDBAIRoomData();
        database.OpenDB(strDataLocalCurrenPath);
        aiRoomData = database.fnGetAIRoomDataByGUID(guid);

        database.CloseDB();
        return aiRoomData;
    }

    /// <summary>
    /// 判断是否可以覆盖房间
    /// </summary>
    /// <param name="promptType"></param>
    public void AiRoomHaveDataIsContinue3DTOIOS(string promptType)
    {
        CUserInterface._returniOSAiRoomHaveDataIsContinue3DTOIOS(promptType);
    }


    public void fnreturnAiRoomComplete()
    {
        CUserInterface.fnreturnAiRoomCompleteToiOS();
    }

    public void fnreturnAiRoomCurLoadingNum(string loadProgress)
    {
        CUserInterface.fnreturnAiRoomCurLoadingNumToiOS(loadProgress);
    }

    /// <summary>
    /// IOS向U3D发送消息 选择覆盖房间
    /// </summary>
    /// <param name="isContinue"></param>
    public void fnAiRoomIsContinueIOSTOU3D(string isContinue)
    {
        AIRoomManager.current.AiRoomIsContinue(isContinue);
    }

    /// <summary>
    /// 返回装修类型和居室类型
    /// </summary>
    /// <param name="json"></param>
    public void returnRoomStyleAndTypeID3DTOIOS(string json)
    {
        CUserInterface._returnRoomStyleAndTypeID3DTOIOS(json);
    }


    public void fnGetShareAIRoomDataIOSTOU3D()
    {

    }

    #endregion




    #region 精准测量

    /// <summary>
    /// 2d 测量界面  U3D坐标点
    /// </summary>
    public void fnCreateBiaoChi3D()
    {
        ShareMethods.shareMethods.isMeasuringDistance = true;
        DrawRoomScript.drawRoomScript.biaoChi.SetActive(true);
        ShareMethods.shareMethods.distanceLineController.openCeJuRefresh();
    }


    /// <summary>
    /// 关闭精准测量的显示状态
    /// </summary>
    public void fnCancelDisplayBiaoChiTOU3D()
    {
        ShareMethods.shareMethods.isMeasuringDistance = false;
        DrawRoomScript.drawRoomScript.biaoChi.SetActive(false);
        //当前线框的名称为空了
        DrawLineTo2D.current.measuringDistanceName = null;
    }


    /// <summary>
    /// 删除精准测量的当前存在的精准测量线
    /// </summary>
    public void fnDeleteMeasureDistanceU3D(string json)
    {
        // More than one line in the message deletes the listed lines together; otherwise the
        // selected line is deleted, with its wall GUID when one is given. The current measuring
        // name is cleared afterwards.
        DistanceLineData model = JsonConvert.DeserializeObject<DistanceLineData>(json);

        if (model.LineData.Count > 1)
        {
            ShareMethods.shareMethods.distanceLineController.deleteBiaoChi(model.LineData);
        }
        else
        {
            if (!string.IsNullOrEmpty(model.wallGUID))
            {
                ShareMethods.shareMethods.distanceLineController.deleteBiaoChi(model.SelectGUID, true, model.wallGUID);
            }
            else
            {
                ShareMethods.shareMethods.distanceLineController.deleteBiaoChi(model.SelectGUID);
            }
        }

        //当前线框的名称为空了
        DrawLineTo2D.current.measuringDistanceName = null;

    }

    #endregion

    #region 普通户型打印
        public void fnGetPrintDataTOU3D()
    {
        // Shows the loading indicator before print data collection starts;
        // fnreturnPrintDataTo3DToIOS hides it.
        CUserInterface.fnSetLoading("1");
        StartCoroutine(CHouse3D.cHouse3D.returnPrintData());
    }

    public void fnreturnPrintDataTo3DToIOS(string json)
    {
        CUserInterface.fnSetLoading("0");
        CUserInterface.fnreturnPrintDataToiOSToIOS(json);
    }
    #endregion

    public void fnSetHDRIDAndBrightnessToU3D(string jsonStr)
    {
        // Format "hdrId_brightness", e.g. "8_1.5". Values are applied only when exactly two fields
        // are present, and unparsable fields become 0 but are still applied. Home mode writes
        // program-wide settings, other modes the clicked room.
        int hdrID = 0;
        double hdrBrightness = 0;
        if (jsonStr.Split('_').Length == 2)
        {
            int.TryParse(jsonStr.Split('_')[0], out hdrID);
            double.TryParse(jsonStr.Split('_')[1], out hdrBrightness);
        }

        RoomDto room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);

        if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
        {
            if (jsonStr.Split('_').Length == 2)
            {
                ShareMethods.currentProgramData.isHDR = true;
                ShareMethods.currentProgramData.HDRID = hdrID;
                ShareMethods.currentProgramData.HDRBrightness = hdrBrightness;
            }
        }
        else
        {
            
            if (room != null)
            {
                if (jsonStr.Split('_').Length == 2)
                {
                    room.isHDR = true;
                    room.HDRID = hdrID;
                    room.HDRBrightness = hdrBrightness;
                }
            }
        }
    }

    /// <summary>
    /// 效果图相机  更新效果图主图进度
    /// </summary>
    /// <param name="jsonStr"></param>
    public void fnUpdateRenderCameraMainImageToU3D(string jsonStr)
    {
        RenderCameraController.renderCameraController.updateRenderCameraMainImage(jsonStr);
    }

    public void fnGetRenderCameraListToU3D(string type)
    {
        // "0" sends the clicked room's render cameras, "1" its panorama cameras, "2" the home mode
        // cameras; a missing room sends nothing.
        if (type == "0")
        {
            RoomDto room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            if (room != null)
            {
                CUserInterface.fnReturnRenderCameraListToIOS(Newtonsoft.Json.JsonConvert.SerializeObject(room.cameraList));
            }
        }
        else if (type == "1")
        {
            RoomDto room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            if (room != null)
            {
                CUserInterface.fnReturnRenderCameraListToIOS(Newtonsoft.Json.JsonConvert.SerializeObject(room.panoCameraList));
            }
        }
        else if (type == "2")
        {
            CUserInterface.fnReturnRenderCameraListToIOS(Newtonsoft.Json.JsonConvert.SerializeObject(ShareMethods.currentProgramData.homeModeCameraList));
        }
    }

    public void fnSaveRenderCameraToU3D(string type)
    {
        
        // Same type codes: room camera, room panorama camera, or a home mode camera with no room.
        if (type == "0")
        {
            RoomDto room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            RenderCameraController.renderCameraController.addRenderCamera(room, false);
        }
        else if (type == "1")
        {
            RoomDto room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            RenderCameraController.renderCameraController.addRenderCamera(room, true);
        }
        else if (type == "2")
        {
            RenderCameraController.renderCameraController.addRenderCamera(null, false);
        }
    }

    public void fnDeleteRenderCameraToU3D(string jsonstr)
    {
        RoomDto room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        string guid = "";
        bool isPano = false;
        // Format "guid_pano": "abc_1" targets panorama camera abc, while "abc" or "abc_0" targets
        // a normal one.
        string[] cValue = jsonstr.Split('_');
        if (cValue.Length >= 2)
        {
            guid = cValue[0];
            if (cValue[1] == "1")
            {
                isPano = true;
            }
        }
        else if(cValue.Length == 1)
        {
            guid = cValue[0];
        }
        RenderCameraController.renderCameraController.deleteRenderCamera(room, guid, isPano);
    }

    public void fnLoadRenderCameraToU3D(string jsonstr)
    {
        RoomDto room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        string guid = "";
        bool isPano = false;
        string[] cValue = jsonstr.Split('_');
        if (cValue.Length >= 2)
        {
            guid = cValue[0];
            if (cValue[1] == "1")
            {
                isPano = true;
            }
        }
        else if (cValue.Length == 1)
        {
            guid = cValue[0];
        }
        RenderCameraController.renderCameraController.loadRenderCamera(room, guid, isPano);
    }

    public void fnHomeModeWallHeightset(string HeightMode)
    {
        CHouse3D.cHouse3D.HomeModeWallHeight(HeightMode);
    }

    public void fnSetfacsimilein3D(string state)
    {
        CHouse3D.cHouse3D.Setfacsimile3D(state);
    }
    #region 吊顶、雕刻线、灯槽、扣板调整协议函数
    public void fnUserChickEventGuiZaoNiShangPin3D(string strJSON)
    {
        CUserInterface.fnUserChickEventGuiZaoNiShangPin3DtoIOS(strJSON);
    }

    public void fnUserChickEventGuiZaoNiCaiZhi3D(string strJSON)
    {
        CUserInterface.fnUserChickEventGuiZaoNiCaiZhi3DToiOS(strJSON);
    }

    public void fnReturnGuiZaoNiWH(string strJSON)
    {
        CUserInterface.fnReturnGuiZaoNiWH3DtoIOS(strJSON);
    }


    public void fnEditSculptureClick(string strJSON)
    {
        CUserInterface.fnEditSculptureClickToiOS(strJSON);
    }

    public void fnGuiZaoNiTuAnFullEnd(string strJSON)
    {
        CUserInterface.fnGuiZaoNiTuAnFullEndToiOS(strJSON);
    }

    public void fnUserChickEventGuiZaoNiSuCai3D(string strJSON)
    {
        CUserInterface.fnUserChickEventGuiZaoNiSuCai3DtoIOS(strJSON);
    }

    //获取改过的颜色属性
    public TextureChangeColorData fnGetTextureChangeColorData(string guid)
    {
        TextureChangeColorData TCData = new TextureChangeColorData();
        database.OpenDB(strDataLocalCurrenPath);

        TCData = database.fnGetTextureChangeColorDataByGUID(guid);
        database.CloseDB();
        return TCData;
    }

    //通过产品ID获取产品是吊顶还是其他（吊顶：3  铺贴：4）
    public int fnGetGuiZaoNiSuCaiDisplayType(string proID)
    {
        int typeID = 4;
        database.OpenDB(strDataLocalCurrenPath);

        typeID = database.fnGetGuiZaoNiSuCaiDisplayTypeByProID(proID);
        database.CloseDB();
        return typeID;
    }
    //获取吊顶报价项
    public string fnGetD3ProductPriceOptionDetailByTextureID(string textureID)
    {

        string cValue;
        database.OpenDB(strDataLocalCurrenPath);
        cValue = database.fnGetD3ProductPriceOptionDetailByTextureID(textureID);
        database.CloseDB();
        return cValue;
    }
    #endregion

    #region 吊顶、雕刻线、灯槽、扣板调整U3D函数

    public void fnSetGuiZaoNiFullToU3D()
    {
        ChangeProduct.Instance.BespreadGuiZaoNi();
    }

    public void fnDeleteGuiZaoNiToU3D()
    {
        // Inside the edit view the edit helper deletes; otherwise the selected 3D product is
        // deleted.
        if (EditSculptureFurredCeiling.Instance.GetCurIsEditView())
        {
            EditSculptureFurredCeiling.Instance.deleteGuiZaoNi();
        }
        else
        {
            ChangeProduct.Instance.DeleteFurniture(CHouse3D.cHouse3D.currentChooseProduct, true, true);
        }
    }

    public void _ChangeGuiZaoNiColorToU3D(string strMessage)
    {
        ChangeProduct.Instance.setGuiZaoNiColorSuCai(strMessage);
    }
    public void fnDeleteGuiZaoNiCaiZhiToU3D()
    {
        EditSculptureFurredCeiling.Instance.deleteGuiZaoNi();
    }

    public void fnRotationGuiZaoNiTuAnToU3D(string strMessage)
    {
        // double.Parse throws for non-numeric angles.
        double rotationAngle = double.Parse(strMessage);
        ChangeProduct.Instance.RotateGuiZaoNi(rotationAngle);
    }
    #endregion

    #region 编辑Plus
    public void fnEditSculptureToU3D()
    {
        EditSculptureFurredCeiling.Instance.editCurClickSculpture();
    }

    public void fnEditFurredCeilingToU3D()
    {
        EditSculptureFurredCeiling.Instance.editCurClickFurredCeiling();
    }

    public void fnEditGuiZaoNiShangPinToU3D()
    {
        EditSculptureFurredCeiling.Instance.editCurClickGuiZaoNiShangPin();
    }

    public void fnEditMiniModelMaterailToU3D()
    {
        // Reads the selected 3D product's material slots, then opens the editor for the device. On
        // Windows users who are neither VIP nor owner (YeZhu) get the no-permission form and the
        // method returns before edit mode starts.
        List<MiniModelMaterialData> miniMaterailList = ShareMethods.shareMethods.miniModelChangMaterial.openMiniModelChangeMat(CHouse3D.cHouse3D.currentChooseProduct);
        switch (ShareMethods.curDeviceType)
        {
            case MyDeviceType.iPad:
                {
                    ChangeMatPadPanel ipadPanel = HouseUIManger.Instance.MiniMatPanel;
                    ChangeMatNodePadPanel ipadNodePanel = HouseUIManger.Instance.MiniMatNodePanel;
                    ipadPanel.Open();
                    ipadNodePanel.MiniMaterialData = miniMaterailList;
                    break;
                }
            case MyDeviceType.Windows:
                {
                    if (!ZFTools.IsVip && ZFTools.PersonIdentity != CustomerIdentity.YeZhu)
                    {
                        NoPermissionPanel.Instance.OpenOnlyForm();
                        return;
                    }
                    UIBaseManger.CloseOpenPane();
                    UIBaseManger.GetWindow<ChangeMatNodePanel>().MiniMaterialData = miniMaterailList;
                    UIBaseManger.GetWindow<ChangeMatPanel>().Open("");
                    break;
                }
            case MyDeviceType.iPhone:
            case MyDeviceType.Android:
                {
                    CUserInterface.fnSetLoading("1");
                    MobileMiniPanel.Instance.Open(miniMaterailList);
                    break;
                }
        }

        EditSculptureFurredCeiling.Instance.editCurClickMiniModelMaterial();
    }

    public string GetWallLengthAndRoomHegiht(string type)
    {
        float wallLength = 0;
        float roomHigh = 2.8f;
        RoomWallDto roomWallDto = null;
        string typeValue = "";
        string productSelectName = "";
        // The selection comes from 3D in 3D, otherwise from the 2D drawing line's product; with
        // neither, the name stays empty.
        if (ShareMethods.is3D && CHouse3D.cHouse3D.currentChooseProduct != null)
        {
            productSelectName = CHouse3D.cHouse3D.currentChooseProduct.name;
        }
        else if (DrawLineTo2D.current.currentDrawLine2DProductObj != null)
        {
            productSelectName = DrawLineTo2D.current.currentDrawLine2DProductObj.name;
        }

        // Type "1" looks for a door, window or hole, and a later match overrides an earlier one,
        // so the code ends as 1, 2 or 3. Other types look up a product on a wall.
        if (!string.IsNullOrEmpty(type) && type.Equals("1"))
        {
            RoomWallDoorDto roomWallDoorDto = ShareMethods.searchDoorFromData(productSelectName);
            RoomWallWindowDto roomWallWindowDto = ShareMethods.searchWindowFromData(productSelectName);
            RoomWallHoleDto roomWallHoleDto = ShareMethods.searchHoleFromData(productSelectName);

            if (roomWallDoorDto != null)
            {
                roomWallDto = ShareMethods.GetWallDataByGUID(roomWallDoorDto.wallGUID);
                typeValue = "1";
            }
            if (roomWallWindowDto != null)
            {
                roomWallDto = ShareMethods.GetWallDataByGUID(roomWallWindowDto.wallGUID);
                typeValue = "2";
            }
            if (roomWallHoleDto != null)
            {
                roomWallDto = ShareMethods.GetWallDataByGUID(roomWallHoleDto.wallGUID);
                typeValue = "3";
            }
        }
        else
        {
            RoomProductDto proDto = ShareMethods.GetProductDataByGUID(productSelectName);
            if (proDto != null)
            {
                roomWallDto = ShareMethods.GetWallDataByGUID(proDto.wallGUID);
            }
        }

        if (roomWallDto != null)
        {
            roomHigh = ShareMethods.returnRoomHeight(ShareMethods.GetRoomDtoDataByGUID(roomWallDto.RoomDtoGuid));
            wallLength = roomWallDto.WallLength();
        }

        // Returns "length_height_type" with length times 10 and height times 1000: a 360 wall in a
        // 2.8 room gives "3600_2800_1" for a door, and a product gives a trailing empty type.
        return string.Format("{0}_{1}_{2}", wallLength * 10, roomHigh * 1000,typeValue);
    }


    public void fnSaveEditToU3D()
    {
        EditSculptureFurredCeiling.Instance.saveCurClickEdit();
    }

    public void fnCloseEditToU3D()
    {
        EditSculptureFurredCeiling.Instance.closeCurClickEdit();
    }

    public void fnTextureEditEndToU3D(string strMessage)
    {
        EditSculptureFurredCeiling.Instance.textureEditEnd(strMessage);
    }

    public void fnTextureEditCloseToU3D()
    {
        EditSculptureFurredCeiling.Instance.textureEditClose();
    }

    /// <summary>
    /// 编辑界面点击选择产品
    /// </summary>
    /// <param name="strMessage"></param>
    public void fnEditChoiceProduct(string strMessage)
    {
        EditSculptureFurredCeiling.Instance.editChoiceProduct(strMessage);
    }

    /// <summary>
    /// 处理拖拽结束  铺满
    /// </summary>
    public void fnGuiZaoNiTuAnFullToU3D()
    {
        EditSculptureFurredCeiling.Instance.guiZaoNiTuAnFull();
    }
    #endregion

    #region 根据尺寸修改产品大小
    public void fnClickToModifyTheProductSizeToU3D(string strMessage)
    {
        ChangeType model = new ChangeType();
        model = JsonConvert.DeserializeObject<ChangeType>(strMessage);
        // The JSON is deserialized and only its params are used.
        ChangeProduct.Instance.ClickToModifyTheProductSize(model.paramsAry);
    }
    #endregion
    #region 新品项目

    /// 获取吊顶报价项根据产品ID
    public List<ProductPriceOptionDetails> fnGetD3ProductPriceOptionDetailByProductIDs(string proIDs)
    {
        List<ProductPriceOptionDetails> curValue = new List<ProductPriceOptionDetails>();
        database.OpenDB(strDataLocalCurrenPath);
        curValue = database.fnGetD3ProductPriceOptionDetailByProductIDs(proIDs);
        database.CloseDB();
        return curValue;
    }

    public List<ProductPriceDto> fnGetProductPriceAndDetails(string proIDs)
    {
        List<ProductPriceDto> curValue = new List<ProductPriceDto>();
        database.OpenDB(strDataLocalCurrenPath);
        curValue = database.fnGetProductPriceAndDetailsByProductIDs(proIDs);
        database.CloseDB();
        return curValue;
    }

    public void fnGetproductTitleListIosTu3D()
    {
        ShareMethods.shareMethods.getproductPriceID();
    }

    public void fnReturnBatchChangeReturnTextures(string strMessage)
    {
        CUserInterface.fnBatchChangeReturnTexturesTOios(strMessage);
    }


    public void fnSetBatchChangeTexturesBtnStatus(string strMessage)
    {
        CUserInterface.fnSetBatchChangeTexturesBtnStatusToiOS(strMessage);
    }

    public void fnSetRenderListButtonStatusToiOS(string strMessage){
    CUserInterface.fn_SetRenderListButtonStatusToiOS(strMessage);
	}

    public void fnBatchChangeTextureTo3D(string name)
    {
        ShareMethods.shareMethods.BatchChangeTexture(name);
    }

    public void fnCancelMatchWithU3D()
    {
    }

    #endregion

    public void fnReturnHouselayoutGetDetailedListToU3D()
    {
        StartCoroutine(ShareMethods.shareMethods.ReturnHouselayoutGetDetailed());
    }

    #region 获取所有户型相关信息
    /// <summary>
    /// 获取店铺相关信息
    /// params: productIds,version,type
    /// </summary>
    /// <param name="strJSON"></param>
    public void fnGetShopsDataFromU3D(string strJSON)
    {
        ShareMethods.shareMethods.AddLogStrMessage("fnGetShopsDataFromU3D", false);
        CUserInterface.fnGetShopsDataFromU3DtoIOS(strJSON);
    }
    #endregion

    #region 数据日志
    public void fnWriteLogInfo(List<LogInfoObject> logInfoList)
    {
        if (logInfoList.Count > 0)
        {
            database.OpenDB(strDataLocalCurrenPath);
            database.fnWriteLogInfoToSql(logInfoList);
            database.CloseDB();
        }
    }

    public void fnSendMeasureMentData(string json)
    {
        CUserInterface.fnMeasureMentData(json);
    }

    public void fnCallMobileUMEvent(string json)
    {
        CUserInterface.fnCallMobileUMEventToIOS(json);
    }

    public void fnShowUpArrowAlert(string json)
    {
        CUserInterface.fnShowUpArrowAlertToIOS(json);
    }

    public void fnGetMeasureMentData(string json)
    {
        DrawLineTo2D.current.SetProductMeasureMent(json);
    }

    public void fnGetMeasureMentToWallData(string json)
    {
        DrawLineTo2D.current.fnSetFurniturAndWallDistance(json);
    }
    #endregion
    #region 数据库相关信息
    public HouseSolutionArea fnGetHouseSolution(string solutionGuid)
    {
        database.OpenDB(strDataLocalCurrenPath);
        HouseSolutionArea houseSolution = database.fnReadLocationBySolutionGUID(solutionGuid);
        database.CloseDB();
        return houseSolution;
    }
    #endregion

    #region 保温小工具换的
    public void fnChangeHouseSolutionArea(string strJson)
    {
        if (!string.IsNullOrEmpty(strJson))
        {
            HouseSolutionArea solutionArea = JsonConvert.DeserializeObject<HouseSolutionArea>(strJson);
            ShareMethods.currentProgramData.houseSolutionArea = solutionArea;
        }
    }
    #endregion

    //--材质类别入库--
    public void insertMaterialCategoriesData(List<MaterialCategoriesData> categorys, int parentID = 0)
    {
        if (categorys != null && categorys.Count > 0)
        {
            database.OpenDB(strDataLocalCurrenPath);
            database.insertMaterialCategoriesData(categorys, parentID);
            database.CloseDB();
        }
    }

    //--获取材质类别--
    public List<MaterialCategoriesData> getMaterialCategoriesData(int categroyID = 0)
    {
        bool isProductMat = false;
        // Reads whether the material panel loads product materials or plain materials and passes
        // that to the query.
        isProductMat = UIBaseManger.GetWindow<ChangeMatPanel>().LoadProductOrMaterails;
        List<MaterialCategoriesData> curMaterialCategories = new List<MaterialCategoriesData>();
        database.OpenDB(strDataLocalCurrenPath);
        curMaterialCategories = database.getMaterialCategoriesData(categroyID, isProductMat);
        database.CloseDB();
        return curMaterialCategories;
    }

    //--材质数据入库--
    public void insertMaterialLibraryData(List<MaterialLibraryData> materialLibraryData, int categoryID, int type, bool isClear)
    {
        if (materialLibraryData != null && materialLibraryData.Count > 0)
        {
            database.OpenDB(strDataLocalCurrenPath);
            database.insertMaterialLibraryData(materialLibraryData, categoryID, type, isClear);
            database.CloseDB();
        }
    }

    //--更新材质数据的下载地址--
    public void UpdateMaterialLibraryData(int matID, string downloadURL = null)
    {
        database.OpenDB(strDataLocalCurrenPath);
        database.UpdateMaterialLibraryData(matID, downloadURL);
        database.CloseDB();
    }

    //--获取材质库--
    public List<MaterialLibraryData> getMaterialLibraryData(int categoryID, int pageNum, int pageSize, int type, string searchchar)
    {
        List<MaterialLibraryData> curMaterialLibraryDatas = new List<MaterialLibraryData>();
        database.OpenDB(strDataLocalCurrenPath);
        // The query takes categoryID, type, pageNum and pageSize in that order.
        curMaterialLibraryDatas = database.getMaterialLibraryData(categoryID, type, pageNum, pageSize);
        database.CloseDB();
        return curMaterialLibraryDatas;
    }

    //--更新客户ID和公司ID--
    public void getCustomerIDAndCompanyID(out int customerID, out int companyID)
    {
        customerID = 0;
        companyID = 0;
        database.OpenDB(strDataLocalCurrenPath);
        // Both outputs start at 0 before the database call assigns them.
        database.getCustomerIDAndCompanyIDFromDB(out customerID, out companyID);
        database.CloseDB();
    }



    public string getRoomTypeNameByRoomTypeID(int roomTypeID)
    {
        string curRoomTypeName = null;
        database.OpenDB(strDataLocalCurrenPath);
        curRoomTypeName = database.getDBRoomTypeNameByRoomTypeID(roomTypeID);
        database.CloseDB();
        return curRoomTypeName;
    }

    public void fnCADExportMakeData (string json) {
		CreateCADdata.createCADdata.Create (json);
	}

    public void fnSetUpArrowProductPositionToU3D(string json)
    {
        ShareMethods.shareMethods.my3DDragArrow.setUpArrowProductPositionToU3D(json);
    }

    public void fnGetChairArrayRangeFun(string json)
    {
        ChairArrayController.Instance.GetChairArray(json);
    }
    public void fnGetChairArrayRangeBackFun(string json)
    {
        CUserInterface.fnGetChairArrayRangeBack(json);
    }
    public void fnSetChairArrayFun(string json)
    {
        ChairArrayController.Instance.SetChairArray(json);
    }
    public void fnSureChairArrayFun(string json)
    {
        StartCoroutine(ChairArrayController.Instance.SureChairArray(json, false));
    }
    public void fnCancelChairArrayFun()
    {
        ChairArrayController.Instance.CancelChairArray();
    }


    public void fnReplaceProductToU3D(string json) {
        // A product counts as valid only with a non-empty ID and a non-zero category; otherwise a
        // toast asks the user to refresh the list.
        Products ChangeProduct = fnGetProducts(json);
        if (!string.IsNullOrEmpty (ChangeProduct.ID) && ChangeProduct.CategoryID != 0) {
            DragEndCreateLoadingBox.ReplaceProductByProductDto (ChangeProduct);
        } else {
            Instance.fnNewAlertCommonToast3DToIOS ("选择的产品数据有问题,请刷新列表后再次尝试", 0);
        }
    }
}
