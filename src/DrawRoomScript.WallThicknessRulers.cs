/*
 * Lets the user change one wall's thickness, then redraws the plan icons of that wall's doors,
 * windows and holes to match, and records an undo step when asked to. Rebuilds every wall's length
 * label, adding net face area when area display is on. Switches walls between interior-line and
 * centerline marking, toggles furniture size labels and sets a drag cursor. These methods share
 * state held on the partial class: the selected object ontapGObj, wallMarkingLineType,
 * IsLengthShow and IsAreaShow. ReloadWallMarkingLine reads IsAreaShow, so that flag has to be set
 * before the reload runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using LantaviaUnityShare;
using GaiaDrawingEnginee.Attachment;
using Ionic.Zlib;
using Newtonsoft.Json;
using System.Windows.Forms;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public partial class DrawRoomScript : MonoBehaviour
{

    private Vector3 mouseLastPoint = new Vector3(0, 0, 0);
    /// <summary>
    /// [HideInInspector] keeps these fields public for other scripts but hides them from the Unity
    /// Inspector.
    /// </summary>
    [HideInInspector]
    public List<RoomPointDto> closePoints = new List<RoomPointDto>();//闭合吸附墙点

    [HideInInspector]
    public float curScaleSize = 1;

    [HideInInspector]
    public List<RoomPointDto> drawRoomFourPointList = new List<RoomPointDto>();

    [HideInInspector]
    public SendLogController mySendLogController = new SendLogController();

    /// <summary>
    /// Starts as CenterWall. ShowWallsWithin switches it to InteriorWall and ShowWallsMidline
    /// switches it back to CenterWall.
    /// </summary>
    [HideInInspector]
    public WallMarkingLine wallMarkingLineType = WallMarkingLine.CenterWall;

    private string _2DTestProID = "0";

    /// <summary>
    /// ShowWallsWithin and ShowWallsMidline both set this back to true.
    /// </summary>
    [HideInInspector]
    public bool IsLengthShow = true;//尺寸是否显示

    public bool IsUserCntrol = true;//视作是否结束用户登录


    [HideInInspector]
    public List<string> wallCategorys = new List<string>(); //硬包墙面母类型
    [HideInInspector]
    public List<string> floorShiPinCategorys = new List<string>(); //生鲜食品柜类型
    [HideInInspector]
    public List<string> aroundTableCategorys = new List<string>(); //环绕桌类型

    [HideInInspector]
    public List<string> modelingWallCategorys = new List<string>(); // 造型墙母类型

    private List<TransformationHouseLayoutData> transformationGUIDs = new List<TransformationHouseLayoutData>();
    [HideInInspector]
    public Vector2 fingerDownV2 = Vector2.zero;




    #region 2D版功能


    private List<string> Go3DIsCreateDoorWin = new List<string>();

    private List<RoomDto> dontRenderRoom = new List<RoomDto>();

    private string dxfTemppath = "";

    [HideInInspector]
    public string tcpInputStr="";
    [HideInInspector]
    public string tcpRetrunStr = "";

    [HideInInspector]
    public string readScanningStatusStr="";
    [HideInInspector]
    public string tcpStatusStr="";
    /// <summary>
    /// facsimileWallColor, defaultWallColor and defaulttWallColor_2D start with identical RGBA
    /// values; only defaulttWallColor_Orange differs.
    /// </summary>
    [HideInInspector]
    public Color facsimileWallColor = new Color(133f / 255f, 133f / 255f, 133f / 255f, 1f);

    [HideInInspector]
    public Color defaultWallColor = new Color(133f / 255f, 133f / 255f, 133f / 255f, 1f);
    [HideInInspector]
    public Color defaulttWallColor_Orange = new Color(255f / 255f, 102 / 255f, 0/ 255f, 1f);
    [HideInInspector]
    public Color defaulttWallColor_2D = new Color(133f / 255f, 133f / 255f, 133f / 255f, 1f);
    [HideInInspector]
    public List<RoomPointDto> rightAnglePoints = new List<RoomPointDto>();


    private bool moveWallCreatBeginPoint = true;
    private bool moveWallCreatEndPoint = true;



    private Dictionary<string, Dictionary<string, string>> oldWallTex = new Dictionary<string, Dictionary<string, string>>();
    private List<string> oldWallTexkeyStr = new List<string>();
    private Dictionary<string, float> customImageDic = new Dictionary<string, float>();
    private Vector3 pinchTouch1V3 = Vector3.zero;
    private Vector3 pinchTouch2V3 = Vector3.zero;
    /// <summary>
    /// This field is public and not hidden, so a value set in the Inspector replaces 1.5.
    /// </summary>
    public float numScale = 1.5f;
    private Vector2 fingerTwoFirstPoint = Vector2.zero;
    private Vector2 fingerTwoSecondPoint = Vector2.zero;



    #endregion

    [HideInInspector]
    public List<AthenaWall> dragDotInLineDtos = new List<AthenaWall>();

    private float SmoothTime = 1.5f;

    private bool SetRenderInSingleRoomState = true;


    /// <summary>
    /// Chooses the line that wall dimensions are measured along; this file only ever assigns
    /// InteriorWall and CenterWall.
    /// </summary>
    public enum WallMarkingLine  //墙线标注类型
    {
        ExteriorWall, //外墙
        InteriorWall, //内墙
        CenterWall //中线
    }

   
    /// <summary>
    /// No values are assigned, so left, center and right take the underlying values 0, 1 and 2.
    /// </summary>
    enum MobileCreateDoorWinLocate //门窗门边1 中间2 门边3
    {
        left,
        center,
        right
    };

    /// <summary>
    /// Sets a wall's thickness, redraws all walls, then refreshes the plan icon of every undeleted
    /// door, window and hole on that wall so the icon uses the new thickness. When
    /// isInsertUndoAndRedo is true the call counts as a user edit: it needs a selected ontapGObj,
    /// and with a positive UndoAndRedoValue it records an undo step. Calls with it false skip the
    /// selection check. An empty wallguid or an unknown GUID does nothing.
    /// </summary>
    public void SetWallThickness(string wallguid,double thickness,bool isInsertUndoAndRedo,double UndoAndRedoValue=0)
    {
        if(isInsertUndoAndRedo&&ontapGObj==null)
        {
            // In this branch nothing else runs, so the wall keeps its old thickness.
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请先选择墙壁");
        }
        else
        {
            if(!string.IsNullOrEmpty(wallguid))
            {
                if(thickness>0)
                {
                    RoomWallDto wal = ShareMethods.GetWallDataByGUID(wallguid);
                    if(wal!=null)
                    {
                        // With a positive prior value, the wall is first set to that value and the
                        // ChangeThickness entry is inserted. Only after that is the new thickness
                        // written, so at the moment of insertion the wall holds the prior value.
                        // Without a prior value, no undo entry is made.
                        if (isInsertUndoAndRedo && UndoAndRedoValue > 0)
                        {
                            wal.thickness = UndoAndRedoValue;
                            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.ChangeThickness, null, wal, null, null, null, null, null);
                        }
                        wal.thickness = thickness;
                        // The second flag is false only when isInsertUndoAndRedo is true and
                        // UndoAndRedoValue is 0 or less. Non-user calls and user edits that carry
                        // a prior value pass true.
                        DrawHouseImage.current.ReloadAllWall(true, (UndoAndRedoValue > 0 || !isInsertUndoAndRedo), ShareMethods.currentProgramData.WallList, false);
                        // Distinct product IDs of the wall's undeleted doors, windows and holes
                        // are gathered first, so all their products come back from one
                        // fnGetProductsByIDs call. The Contains checks keep an ID from being added
                        // twice.
                        List<string> pids = new List<string>();
                        //门窗
                        if (wal.WallDoorList != null && wal.WallDoorList.Count > 0)
                        {
                            foreach (var d in wal.WallDoorList)
                            {
                                if (d != null&&d.DeleteStatus==0)
                                {
                                    if (!pids.Contains(d.doorProductID))
                                    {
                                        pids.Add(d.doorProductID);
                                    }
                                }
                            }
                        }
                        if (wal.WallWindowList != null && wal.WallWindowList.Count > 0)
                        {
                            foreach (var w in wal.WallWindowList)
                            {
                                if (w != null&&w.DeleteStatus==0)
                                {
                                    if (!pids.Contains(w.doorProductID))
                                    {
                                        pids.Add(w.doorProductID);
                                    }
                                }
                            }
                        }
                        if (wal.WallHoleList != null && wal.WallHoleList.Count > 0)
                        {
                            foreach (var h in wal.WallHoleList)
                            {
                                if (h != null && h.DeleteStatus == 0)
                                {
                                    if (!pids.Contains(h.doorProductID))
                                    {
                                        pids.Add(h.doorProductID);
                                    }
                                }
                            }
                        }
                        // Second pass: an opening is redrawn only if it is undeleted, has a
                        // non-empty product ID present in dictproducts, and has a 2D object. Any
                        // other opening is skipped without notice.
                        Dictionary<string, Products> dictproducts = CSencesController.Instance.fnGetProductsByIDs(pids);
                        if (wal.WallDoorList != null && wal.WallDoorList.Count > 0)
                        {
                            foreach (var d in wal.WallDoorList)
                            {
                                if (d != null && d.DeleteStatus == 0&&!String.IsNullOrEmpty(d.doorProductID)&&dictproducts.ContainsKey(d.doorProductID))
                                {
                                    GameObject openingGObj = ShareMethods.GetWinAndDoor2DGObj(d.gUID);
                                    if (openingGObj != null)
                                    {
                                        // realSize holds two sizes joined by '_', and each part is
                                        // parsed as a float and truncated. For example,
                                        // "900.6_240" yields 900 and 240, which are passed with
                                        // the product's CategoryID and the updated wal.thickness.
                                        string[] doorsizetemp = d.realSize.Split('_');
                                        DownloadAndCreateAssect.downloadAndCreateAssect.Set2DPlanDoorWindowHoleTopImage_New(ref openingGObj, dictproducts[d.doorProductID].CategoryID, (int)float.Parse(doorsizetemp[0]), (int)float.Parse(doorsizetemp[1]),wal.thickness);
                                    }
                                }
                            }
                        }
                        // Windows are redrawn the same way, using the dictionary built above.
                        if (wal.WallWindowList != null && wal.WallWindowList.Count > 0)
                        {
                            foreach (var w in wal.WallWindowList)
                            {
                                if (w != null && w.DeleteStatus == 0 && !String.IsNullOrEmpty(w.doorProductID) && dictproducts.ContainsKey(w.doorProductID))
                                {
                                    GameObject openingGObj = ShareMethods.GetWinAndDoor2DGObj(w.gUID);
                                    if (openingGObj != null)
                                    {
                                        string[] doorsizetemp = w.realSize.Split('_');
                                        DownloadAndCreateAssect.downloadAndCreateAssect.Set2DPlanDoorWindowHoleTopImage_New(ref openingGObj, dictproducts[w.doorProductID].CategoryID, (int)float.Parse(doorsizetemp[0]), (int)float.Parse(doorsizetemp[1]),wal.thickness);
                                    }
                                }
                            }
                        }
                        // Holes follow the same rule as doors and windows.
                        if (wal.WallHoleList != null && wal.WallHoleList.Count > 0)
                        {
                            foreach (var h in wal.WallHoleList)
                            {
                                if (h != null && h.DeleteStatus == 0 && !String.IsNullOrEmpty(h.doorProductID) && dictproducts.ContainsKey(h.doorProductID))
                                {
                                    GameObject openingGObj = ShareMethods.GetWinAndDoor2DGObj(h.gUID);
                                    if (openingGObj != null)
                                    {
                                        string[] doorsizetemp = h.realSize.Split('_');
                                        DownloadAndCreateAssect.downloadAndCreateAssect.Set2DPlanDoorWindowHoleTopImage_New(ref openingGObj, dictproducts[h.doorProductID].CategoryID, (int)float.Parse(doorsizetemp[0]), (int)float.Parse(doorsizetemp[1]), wal.thickness);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Reached for a thickness of zero or below; the wall data stays unchanged.
                    CSencesController.Instance.fnNewAlertCommonToast3DToIOS("墙壁厚度不能为0");
                }
            }
           
        }
      

    }





    #region 2D-3D墙体联动

    //标注
    public void ReloadWallMarkingLine()
    {
        // Walks every undeleted wall that has a game object and rewrites its Sprite_B label's
        // width, text and rotation, then has WallWithinController refresh that wall's displayed
        // area. A wall without both end points is skipped entirely, including the
        // changeDisplayArea call.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ReloadWallMarkingLine", false);
        foreach (var wall in ShareMethods.currentProgramData.WallList)
        {
            if (wall != null && wall.DeleteStatus != 1)
            {
                GameObject wallGObj = ShareMethods.GetWallGObj(wall);
                if (wallGObj == null)
                    continue;
                //这里是线段
                RoomPointDto beginPoint = null;
                RoomPointDto endPoint = null;
                ShareMethods.GetWallBeginAndEndPoint(wall, out beginPoint, out endPoint);
                if (beginPoint != null && endPoint != null)
                {
                    //标注
                    double wallLength = shareMathD.GetLineDistanceByDoubleNum(beginPoint.x, beginPoint.y, endPoint.x, endPoint.y);
                    // The line angle plus 180. The label rotation further down reduces this modulo
                    // 360 and then folds it past 180.
                    float degree =
                        drawRoomScript.shareMathD.anglefromLine(beginPoint.MyV2(), endPoint.MyV2()) + 180;

                    UISprite markLabelUISprite = ShareMethods.GetSubGameObjectBySubName(wallGObj, "Sprite_B").transform
                        .GetComponent<UISprite>();
                    if (markLabelUISprite != null)
                    {
                        // The child widget is stretched to the wall length truncated to int; a
                        // length of 350.7 becomes a width of 350.
                        if (markLabelUISprite.GetComponentInChildren<UIWidget>() != null)
                        {
                            markLabelUISprite.GetComponentInChildren<UIWidget>().width = (int) wallLength;
                        }

                        UILabel markLabel = markLabelUISprite.GetComponentInChildren<UILabel>();
                        if (markLabel != null)
                        {

                            // With area display on, the owning room is the first undeleted room
                            // whose WallGUIDList contains this wall. If no room matches, ownRoom
                            // stays null and is still passed to returnRoomHeight.
                            if (drawRoomScript.IsAreaShow)
                            {

                                RoomDto ownRoom = null;
                                foreach (var room in ShareMethods.currentProgramData.RoomList)
                                {
                                    if (room != null && room.DeleteStatus != 1)
                                    {
                                        if (room.WallGUIDList != null && room.WallGUIDList.Contains(wall.gUID))
                                        {
                                            ownRoom = room;
                                            break;
                                        }
                                    }
                                    
                                }

                                var areaData = ShareMethods.GetWinDoorHoleAreaInWall(wall);
                                // Example: wallLength = 350 with a room height of 2.8 gives 9.8 m²
                                // of gross face. Door, window and hole area is then subtracted.
                                float allArea = (float) (wallLength / 100f) * ShareMethods.returnRoomHeight(ownRoom);
                                // {0:F} prints fixed-point with the current culture's default
                                // number of decimal digits.
                                string renderArea = string.Format("{0:F}", (allArea - areaData));

                                // The length text is wallLength times furnitureScale, rounded to a
                                // whole number, followed by "mm," and then the net area in m².
                                markLabel.text = Convert.ToDouble(wallLength * ShareMethods.furnitureScale).ToString("0") + "mm" +
                                                 "," + renderArea + "m²";
                            }
                            else
                            {
                                // Without area display, only the rounded number is shown, with no
                                // unit.
                                markLabel.text = Convert.ToDouble(wallLength * ShareMethods.furnitureScale).ToString("0");
                            }

                            // Rotation is skipped entirely when basicsProviderType is 2.
                            if (ShareMethods.currentProgramData.basicsProviderType != 2) //IPAD版不用旋转
                            {
                                // The sprite is moved under GlobalObject.lines, given its local
                                // rotation there, and then returned to its original parent tran.
                                // Assigning transform.parent keeps the world transform, so the
                                // rotation stays measured in the lines frame rather than in the
                                // original parent's.
                                var tran = markLabelUISprite.transform.parent.transform;
                                markLabelUISprite.transform.parent = GlobalObject.lines.transform;
                                // For example, a line angle of 30 gives 210, which folds back to
                                // 30; an angle of 200 gives 380, which reduces to 20. When the sum
                                // is non-negative the result lies between 0 and 180.
                                degree %= 360;
                                if (degree > 180)
                                {
                                    degree -= 180;
                                }

                                markLabelUISprite.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, degree));
                                markLabelUISprite.transform.parent = tran;
                            }
                        }
                    }

                    // Called for each wall that has both end points, whatever the marking mode or
                    // area flag.
                    WallWithinController.current.changeDisplayArea(wallGObj,wall);
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ReloadWallMarkingLine end", false);
    }

    #endregion

    #region 2Dio家具

    /// <summary>
    /// Applies FurnitureSize to every undeleted product that has a game object, and returns at once
    /// for a null or empty product list. isShow is passed through; labels appear only for 2D sorts
    /// when it is true.
    /// </summary>
    public void SetAllFurnitureSize(bool isShow = true)
    {
        if (ShareMethods.currentProgramData.RoomProductDtoList == null ||
            ShareMethods.currentProgramData.RoomProductDtoList.Count <= 0)
        {
            return;
        }

        foreach (var pro in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (pro != null && pro.DeleteStatus != 1)
            {
                var productGObj = ShareMethods.GetProductGObj(pro.gUID);
                if (productGObj != null)
                {
                    FurnitureSize(productGObj, pro, isShow);
                }
            }
            
        }
    }


    /// <summary>
    /// Takes either a game object or a product GUID. A non-null gObj wins and its name replaces
    /// name, so the data lookup uses the GUID the object is named by. The product data can be null,
    /// in which case FurnitureSize keeps the texture-based sizes.
    /// </summary>
    public void SetSingleFurnitureSize(string name, GameObject gObj, bool isShow = true)
    {
        GameObject productGObj = null;
        if (gObj != null)
        {
            productGObj = gObj;
            name = gObj.name;
        }
        else
        {
            productGObj = ShareMethods.GetProductGObj(name);
        }

        if (productGObj == null)
        {
            return;
        }

        RoomProductDto _pro = ShareMethods.GetProductDataByGUID(name);
        FurnitureSize(productGObj, _pro, isShow);
    }

    /// <summary>
    /// Handles only objects that carry a FurnitureInfo3D. It sets the text and position of
    /// leftLabel and bottomLabel, then deactivates both, leaving the visible labels to
    /// FurnitureSize2D.
    /// </summary>
    void FurnitureSize(GameObject productGObj, RoomProductDto _pro, bool isShow = true)
    {
        if (productGObj == null)
        {
            return;
        }

        FurnitureInfo3D script3ds = null;
        script3ds = (productGObj.GetComponent<FurnitureInfo3D>());
        if (script3ds != null)
        {
            UITexture productTexture = productGObj.GetComponent<UITexture>();
            UILabel pLeft = productGObj.transform.Find("leftLabel").GetComponent<UILabel>();
            UILabel pbottom = productGObj.transform.Find("bottomLabel").GetComponent<UILabel>();
            // Without a UITexture, size stays zero and the label text and positions are left as
            // they were.
            Vector2 size = productTexture != null ? productTexture.localSize : Vector2.zero;
            if (productTexture != null)
            {
                //显示2D，全屋通用
                pLeft.text = string.Format("{0}", size.y * 10);
                pbottom.text = string.Format("{0}", size.x * 10);

                if (_pro != null)
                {
                    // realSize overrides the fallback when it splits into at least two '_' parts.
                    // The first part is the width for the bottom label and the second the length
                    // for the left label, each truncated; "1200_600" puts 600 on the left and 1200
                    // at the bottom.
                    var realSizeList = _pro.realSize.Split('_');
                    if (realSizeList.Length >= 2)
                    {
                        int w = (int) Convert.ToDouble(realSizeList[0]);
                        int l = (int) Convert.ToDouble(realSizeList[1]);
                        pLeft.text = string.Format("{0}", l);
                        pbottom.text = string.Format("{0}", w);
                    }
                }

                // Each label sits 10 units outside the matching left or bottom edge of the
                // texture.
                pLeft.transform.localPosition = new Vector3(-size.x / 2 - 10, 0, 0);
                pbottom.transform.localPosition = new Vector3(0, -size.y / 2 - 10, 0);
            }

            bool is2d = Is2DFurniture(script3ds.myProSort);
            // Both child labels are deactivated in every case, including when a texture is
            // present.
            pLeft.gameObject.SetActive(false);
            pbottom.gameObject.SetActive(false);

            FurnitureSize2D.Instance.SetFurnitureLabel(productGObj.transform, is2d && isShow);
        }
    }


    /// <summary>
    /// Returns true for exactly the seven listed sorts; every other sort gives false.
    /// </summary>
    private bool Is2DFurniture(ProduceSortList sort)
    {
        bool is2dFurniture = false;
        switch (sort)
        {
            case ProduceSortList.defaultCommon:
            case ProduceSortList.defaultZhuZi:
            case ProduceSortList.defaultChuangID:
            case ProduceSortList.defaultHuanRaoZhuo:
            case ProduceSortList.defaultHuanRaoYi:
            case ProduceSortList.defaultChaJi:
            case ProduceSortList.defaultBedID:
                is2dFurniture = true;
                break;
        }

        return is2dFurniture;
    }




    #endregion

    #region 墙内/墙中

    /// <summary>
    /// Switches to interior-line marking. It closes the wall panel, drops the current wall and
    /// point selection, hides every wall's Sprite_B label, and starts the RefreshWallWithin
    /// coroutine over the whole wall list.
    /// </summary>
    public void ShowWallsWithin()
    {

        UIBaseManger.GetWindow<Click2dWallpanel>().Close();

        // The relation status is cleared while currentChooseWall still holds the wall, before
        // clearCurChooseWall resets it.
        if (currentChooseWall != null)
        {
            WallCenterLineDrawScript.current.clearSelectWallRelationWallStatus(currentChooseWall);
        }

        clearCurChooseWall();
        clearCurChosePoint();

        ontapGObj = null;
        WallCenterLineDrawScript.current.clearRealtionAthenaWalls();
        wallMarkingLineType = WallMarkingLine.InteriorWall;
        IsLengthShow = true;
        foreach (var wall in ShareMethods.currentProgramData.WallList)
        {
            if (wall != null && wall.DeleteStatus != 1)
            {
                GameObject wallGObj = ShareMethods.GetWallGObj(wall);
                if (wallGObj == null)
                    continue;
                // transform.Find is used without a null check, so each live wall object needs a
                // Sprite_B child here.
                wallGObj.transform.Find("Sprite_B").gameObject.SetActive(false);
            }
        }

        // Because this runs as a coroutine, the refresh can finish in later frames, after this
        // method has returned.
        StartCoroutine(WallWithinController.current.RefreshWallWithin(ShareMethods.currentProgramData.WallList));


    }

    /// <summary>
    /// Does the reverse of ShowWallsWithin: the same selection reset, then it closes the interior
    /// display and shows every wall's Sprite_B label again, with no coroutine.
    /// </summary>
    public void ShowWallsMidline()
    {
        UIBaseManger.GetWindow<Click2dWallpanel>().Close();
        if (currentChooseWall != null)
        {
            WallCenterLineDrawScript.current.clearSelectWallRelationWallStatus(currentChooseWall);
        }

        clearCurChooseWall();
        clearCurChosePoint();

        ontapGObj = null;
        WallCenterLineDrawScript.current.clearRealtionAthenaWalls();
        wallMarkingLineType = WallMarkingLine.CenterWall;
        IsLengthShow = true;

        WallWithinController.current.closeWallWithin();

        foreach (var wall in ShareMethods.currentProgramData.WallList)
        {
            if (wall != null && wall.DeleteStatus != 1)
            {
                GameObject wallGObj = ShareMethods.GetWallGObj(wall);
                if (wallGObj == null)
                    continue;
                wallGObj.transform.Find("Sprite_B").gameObject.SetActive(true);
            }
        }
    }

    #endregion

    #region 尺寸/面积

    /// <summary>
    /// These length rulers drive only the furniture size labels; wall labels are left untouched.
    /// </summary>
    public void ShowLengthRulers()
    {
        this.SetAllFurnitureSize(true);
    }

    public void HideLengthRulers()
    {
        this.SetAllFurnitureSize(false);

    }

    /// <summary>
    /// IsAreaShow must be set before ReloadWallMarkingLine runs, because the reload reads it to
    /// decide whether labels include area.
    /// </summary>
    public void ShowAreaRulers()
    {

        IsAreaShow = true;
        ReloadWallMarkingLine();
    }

    public void HideAreaRulers()
    {

        IsAreaShow = false;
        ReloadWallMarkingLine();
    }

    #endregion


    #region 设置光标，自定义光标

    /// <summary>
    /// Dragging uses CursDragTex with a hotspot 10 pixels right of and below the texture's top-left
    /// corner. Any other call resets the cursor through ZFTools.CleanCursStatus.
    /// </summary>
    public void SetCursDragStatus(bool IsDrag = false)
    {
        Vector2 hotSpot = new Vector2(10, 10);
        if (IsDrag)
        {
            UnityEngine.Cursor.SetCursor(this.CursDragTex, hotSpot, CursorMode.Auto);
        }
        else
        {
            ZFTools.CleanCursStatus();
        }

    }

    #endregion

}
