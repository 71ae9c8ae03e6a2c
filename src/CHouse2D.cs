/*
 * Keeps 2D plan objects, their data records and their 3D counterparts in step after placement and
 * edits. Other code reaches it through the static CHouse2D.cHouse2D, set in Awake, and the
 * geometry methods depend on the DrawRoomScript and CHouse3D that Start looks up. Doors, windows
 * and holes are snapped onto a wall by perpendicular projection, pulled back inside the wall ends
 * when they overhang, and moved into that wall's data lists before the wall meshes are rebuilt.
 * After a furniture move, MoveProductEnd updates coordinate and room, starts a frame-end coroutine
 * that pushes the footprint back inside its room's walls, and checks for overlap. That overlap
 * check sets moveFurData and intersectReferDto, which SetFurnitureAlignLocation reads later.
 * Stacked products follow their support through record and restore passes over two dictionaries,
 * and the class also builds scaled boxes in 3D, runs mesh/segment queries and lays products along
 * an arc around a centre.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 小助手脚本
/// 1、加载中的小方块
/// 2、矫正门窗位置
/// 3、刷新全部2D方块儿
/// </summary>
public class CHouse2D : MonoBehaviour
{
    /// <summary>
    /// Static handle assigned in Awake; each CHouse2D that wakes overwrites it, so only the most
    /// recently woken instance is reachable through it.
    /// </summary>
    public static CHouse2D cHouse2D;
    public Texture textMenTop;
    public Texture textChuangTop;
    public Texture textProductTop;
    //合并以后门窗的GameObject对象
    public GameObject _2DTopImage;
    //门窗的dictions，里面包含门和门底座
    private Dictionary<string, List<GameObject>> allwindoorDics;
    private Dictionary<string, float> allguashiDics;
    /// <summary>
    /// Found on the object named HouseAnchor in Start; its shareMathD supplies the projection,
    /// distance and angle helpers, so the wall-snapping methods must not run before Start.
    /// </summary>
    private DrawRoomScript drawRoomScript;
    /// <summary>
    /// Looked up by object name in Start; both refresh methods call it to rebuild the opening
    /// meshes of the old and new wall after a door, window or hole changes walls.
    /// </summary>
    public CHouse3D cHouse3D;

    public GameObject gaTEST;
    /// <summary>
    /// Prefab that fnStartLoadBoxIn3D clones for every product sort outside the five wall-mounted
    /// sorts; if it is unset, that branch does nothing.
    /// </summary>
    public GameObject gaLoadingBox;
    /// <summary>
    /// 2D平面下的方块
    /// </summary>
    public GameObject ga2DBox;
    public Texture loading321;


    private float doorWinBoxFixNum = 10f;

    /// <summary>
    /// Every box made by fnStartLoadBoxIn3D is appended here; nothing in this class removes
    /// entries.
    /// </summary>
    public System.Collections.Generic.List<GameObject> gaLoadBox2DList = new List<GameObject>();

    /// <summary>
    /// Maps a stacked product's GUID to the transform it was reparented under in
    /// recordOnProductsRelativePos record mode. The restore pass moves the product back under that
    /// transform's parent. Entries are never removed here, so a GUID recorded once is not recorded
    /// again.
    /// </summary>
    [HideInInspector]public Dictionary<string, Transform> onProductsRelativePosDic = new Dictionary<string, Transform>();
    /// <summary>
    /// Same role for 2D dragging and rotation in recordOnProductsRelativePosInDrag2D.
    /// EndRotateProduct clears it, but only when it is asked to insert an undo step.
    /// </summary>
    [HideInInspector]public Dictionary<string, Transform> onProductsRelativePosInDrag2DDic = new Dictionary<string, Transform>();
    /// <summary>
    /// Filled by getOnCurrentProducts, which only appends, so EndRotateProduct assigns a new list
    /// before calling it.
    /// </summary>
    List<RoomProductDto> onCurrentProducts = new List<RoomProductDto>();

    /// <summary>
    /// Start sets both scales to 1, then on iPhone and Android to the screen size divided by the
    /// reference sizes held in ShareMethods.
    /// </summary>
    [HideInInspector]public float ScreenWidthScale = 1f;
    [HideInInspector]public float ScreenHeightScale = 1f;
    /// <summary>
    /// Set by MoveProductEnd to the first product found overlapping the moved one;
    /// SetFurnitureAlignLocation aligns the moved product against it, so MoveProductEnd must have
    /// found an overlap before that call.
    /// </summary>
    [HideInInspector] public RoomProductDto intersectReferDto = null;
    /// <summary>
    /// FurnitureInfo3D of the last product handled by MoveProductEnd; SetFurnitureAlignLocation
    /// returns at once while it is null.
    /// </summary>
    FurnitureInfo3D moveFurData;

    private void Awake()
    {
        // Assigned in Awake rather than Start so that other components can use the handle in their
        // own Start.
        cHouse2D = this;
    }

    void Start ()
    {
        // GameObject.Find returns null when no object has the name, and GetComponent on that null
        // throws, so objects named HouseAnchor and CHouse3D must exist when this component starts.
        drawRoomScript = GameObject.Find("HouseAnchor").GetComponent<DrawRoomScript>();
        cHouse3D = GameObject.Find("CHouse3D").GetComponent<CHouse3D>();
        ScreenWidthScale = 1;
        ScreenHeightScale = 1;
        // On other platforms the scales stay at 1. The iPhone and Android branches use the same
        // formula.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            ScreenWidthScale = Screen.width / ShareMethods.iOSDefScreenWidth;
            ScreenHeightScale = Screen.height / ShareMethods.iOSDefScreenHeight;
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            ScreenWidthScale = Screen.width / ShareMethods.iOSDefScreenWidth;
            ScreenHeightScale = Screen.height / ShareMethods.iOSDefScreenHeight;
        }
    }
    /// <summary>
    /// 检测门窗定位框
    /// </summary>
    /// <param name="doorOrWin"></param>
    /// <param name="minDistance"></param>
    public bool CheckDoorOrWinLoadingBoxWall(GameObject doorOrWin, float minDistance)
    {
        // Snaps a box onto the first live wall within the accepted range, turns it along that
        // wall, reparents it under the wall object and returns true. If no wall qualifies, the box
        // is destroyed and false is returned, so callers must drop their reference on false.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CheckDoorOrWinLoadingBoxWall start");
        bool returnBool = false;
        // Walls are tested in WallList order and the loop breaks on the first match, so the
        // earliest qualifying wall wins even when a later one is closer.
        foreach (var item in ShareMethods.currentProgramData.WallList)
        {
            if (item != null && item.DeleteStatus != 1)
            {

                RoomPointDto beginV2 = null;
                RoomPointDto endV2 = null;
                // The wall end points come back as out parameters and are turned into plan-space
                // Vector2s from their x and y.
                ShareMethods.GetWallBeginAndEndPoint(item, out beginV2, out endV2);
                Vector2 begin = new Vector2((float)beginV2.x, (float)beginV2.y);
                Vector2 end = new Vector2((float)endV2.x, (float)endV2.y);


                // Only the local x and y of the box are projected; the plan is the local XY plane,
                // and the z value is carried over unchanged when the box moves.
                Vector2 doorOrWinV2 = new Vector2(doorOrWin.transform.localPosition.x, doorOrWin.transform.localPosition.y);
                bool isok = false;
                // Only the foot point is used here; the out flag is not read in this method.
                Vector2 intersection = drawRoomScript.shareMathD.GetVerticalIntersectionPoint(begin,
                                                                                                    end,
                                                                                                    doorOrWinV2,
                                                                                                    out isok);
                // |d − minDistance| ≤ minDistance holds exactly when 0 ≤ d ≤ 2·minDistance, so the
                // real range is twice the argument. Example: with minDistance 30, a box 45 from
                // the wall snaps and one 61 away does not.
                if (Mathf.Abs(drawRoomScript.shareMathD.DistanceLine(intersection, doorOrWinV2) - minDistance) <= minDistance)
                {
                    doorOrWin.transform.localPosition = new UnityEngine.Vector3(intersection.x,
                                                                                intersection.y,
                                                                                doorOrWin.transform.localPosition.z);

                    // The heading is the wall direction plus 180°. Unlike the adsorption methods,
                    // this rotation also sets Y to 90.
                    float leftAngle = drawRoomScript.shareMathD.anglefromLine(begin, end);
                    float dynamicRealAngle = leftAngle + 180;
                    doorOrWin.transform.localRotation = Quaternion.Euler(new Vector3(0, 90, dynamicRealAngle));

                    returnBool = true;
                    
                    // If the wall has no scene object, the box stays under its old parent but
                    // still counts as snapped.
                    GameObject parentGUID = ShareMethods.GetWallGObj(item);
                    if (doorOrWin != null && parentGUID != null)
                    {
                        doorOrWin.transform.parent = parentGUID.transform;
                    }
                    break;
                }
            }

        }

        if (!returnBool)
        {
            // Unity's Destroy takes effect at the end of the frame, so the object still exists
            // when the caller receives false, but it must not be kept.
            Destroy(doorOrWin);
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CheckDoorOrWinLoadingBoxWall end");

        return returnBool;
    }

    /// <summary>
    /// 设置门窗的坐标
    /// </summary>
    /// <param name="doorOrWin">传入的门窗Object</param>
    /// <param name="isDoor">是否是门；false：是窗户；true：是门</param>
    public bool CheckDoorOrWinAdsorptionWall(GameObject doorOrWin, bool isDoor, Products proDto)
    {
        // Uses two passes. The first finds the nearest live wall whose projection helper reports
        // the foot as onWall and whose distance is under 120. The second re-projects onto that
        // wall, snaps and rotates the object, adds a door or window record to the wall data, tags
        // the object with FurnitureInfo3D and reparents it under the wall object. With no
        // qualifying wall the object is destroyed and false is returned.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CheckDoorOrWinAdsorptionWall start ");
        // 120 is both the search radius of the first pass and the cap in the second.
        // nearestDistance starts at it, so a wall must be strictly closer than 120 to be chosen.
        float minDistance = 120f;
        bool returnBool = false;
        RoomWallDto nearestWall = null;
        float nearestDistance = minDistance;
        foreach (var wall in ShareMethods.currentProgramData.WallList)
        {
            if (wall.DeleteStatus != 1)
            {
                RoomPointDto wBegin = null;
                RoomPointDto wEnd = null;
                ShareMethods.GetWallBeginAndEndPoint(wall, out wBegin, out wEnd);
                bool onWall = false;
                Vector2 wPos = new Vector2(doorOrWin.transform.localPosition.x, doorOrWin.transform.localPosition.y);
                Vector2 foot = drawRoomScript.shareMathD.GetVerticalIntersectionPoint(new Vector2((float)wBegin.x, (float)wBegin.y),
                                                                                        new Vector2((float)wEnd.x, (float)wEnd.y),
                                                                                        wPos,
                                                                                        out onWall);
                float footDistance = drawRoomScript.shareMathD.DistanceLine(foot, wPos);
                // Walls whose foot is not flagged onWall are ignored even when closer. Example:
                // wall A at distance 40 flagged onWall and wall B at 25 not flagged → A is chosen.
                if (onWall && footDistance < nearestDistance)
                {
                    nearestWall = wall;
                    nearestDistance = footDistance;
                }
            }
        }
        // The second pass walks WallList again only to find nearestWall by reference; every other
        // wall fails the item == nearestWall test, and a null nearestWall matches nothing.
        foreach (var item in ShareMethods.currentProgramData.WallList)
        {
            if (item.DeleteStatus != 1)
            {

                RoomPointDto beginV2 = null;
                RoomPointDto endV2 = null;
                ShareMethods.GetWallBeginAndEndPoint(item, out beginV2, out endV2);
                Vector2 begin = new Vector2((float)beginV2.x, (float)beginV2.y);
                Vector2 end = new Vector2((float)endV2.x, (float)endV2.y);

                Vector2 doorOrWinV2 = new Vector2(doorOrWin.transform.localPosition.x, doorOrWin.transform.localPosition.y);
                bool isok = false;
                Vector2 intersection = drawRoomScript.shareMathD.GetVerticalIntersectionPoint(begin,
                                                                                                    end,
                                                                                                    doorOrWinV2,
                                                                                                    out isok);
                // For the chosen wall this recomputes the same foot and distance as the first
                // pass, so the test passes whenever nearestWall was set.
                if (item == nearestWall && drawRoomScript.shareMathD.DistanceLine(intersection, doorOrWinV2) < minDistance)
                {
                    doorOrWin.transform.localPosition = new UnityEngine.Vector3(intersection.x,
                                                                                intersection.y,
                                                                                doorOrWin.transform.localPosition.z);

                    float leftAngle = drawRoomScript.shareMathD.anglefromLine(begin, end);
                    float dynamicRealAngle = leftAngle + 180;
                    // Rotation is about Z only, at the wall angle plus 180°, because 2D plan
                    // objects lie in the XY plane.
                    doorOrWin.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, dynamicRealAngle));

                    returnBool = true;


                    GameObject parentGUID = ShareMethods.GetWallGObj(item);
                    if (isDoor)
                    {
                        // distanceFromStart is the straight distance from the wall's begin point
                        // to the snapped foot. Example: begin (0,0), foot (150,0) → 150.
                        RoomWallDoorDto doorDto = new RoomWallDoorDto();
                        doorDto.isMiniVersion = proDto.isMiniVersion;
                        doorDto.RenderCanPassLight = proDto.RenderCanPassLight;
                        doorDto.gUID = doorOrWin.name;
                        doorDto.DeleteStatus = 0;
                        doorDto.marginFloor = 0;
                        doorDto.distanceFromStart = Vector2.Distance(begin, intersection);
                        doorDto.wallGUID = item.gUID;
                        // Sizes are stored as underscore-joined triples in ModelList[0] order,
                        // with length first. Later code splits on '_' and reads index 0 as the
                        // width along the wall. ModelList needs at least one entry here, or the
                        // indexer throws.
                        doorDto.realSize = proDto.ModelList[0].ProductLength + "_" + proDto.ModelList[0].ProductWeight + "_" + proDto.ModelList[0].ProductHeight;
                        doorDto.doorProductID = proDto.ID;
                        doorDto.FlipStatus = "00";
                        doorDto.originalSize = proDto.ModelList[0].Length + "_" + proDto.ModelList[0].Weight + "_" + proDto.ModelList[0].Height;
                        // The record is owned by the wall's WallDoorList. Its gUID is the object's
                        // name, which later lookups match against object names.
                        item.WallDoorList.Add(doorDto);
                        FurnitureInfo3D doorInfo = doorOrWin.AddComponent<FurnitureInfo3D>();
                        doorInfo.myProGUID = doorDto.gUID;
                        doorInfo.myProSort = proDto.proSort;
                        // myType 1 marks a door, 2 a window and 3 a hole; the int overload and
                        // RefreshWindowAndDoorLocation both branch on these values.
                        doorInfo.myType = 1;
                    }
                    else
                    {
                        RoomWallWindowDto windowDto = new RoomWallWindowDto();
                        windowDto.isMiniVersion = proDto.isMiniVersion;
                        windowDto.RenderCanPassLight = proDto.RenderCanPassLight;
                        windowDto.gUID = doorOrWin.name;
                        windowDto.DeleteStatus = 0;
                        windowDto.marginFloor = 0;
                        // Only the defaultChuangID sort gets marginFloor 120; every other window
                        // sort, including defaultLuoDiChuangID, keeps 0.
                        if (proDto.proSort == ProduceSortList.defaultChuangID)
                        {
                            windowDto.marginFloor = 120;
                        }
                        else
                        {
                            windowDto.marginFloor = 0;
                        }
                        windowDto.distanceFromStart = Vector2.Distance(begin, intersection);
                        windowDto.wallGUID = item.gUID;
                        windowDto.realSize = proDto.ModelList[0].ProductLength + "_" + proDto.ModelList[0].ProductWeight + "_" + proDto.ModelList[0].ProductHeight;
                        windowDto.doorProductID = proDto.ID;
                        windowDto.FlipStatus = "00";
                        windowDto.originalSize = proDto.ModelList[0].Length + "_" + proDto.ModelList[0].Weight + "_" + proDto.ModelList[0].Height;


                        // The window record goes into the wall's WallWindowList; myType 2 below
                        // lets later code route this object to the window branch.
                        item.WallWindowList.Add(windowDto);
                        FurnitureInfo3D windowInfo = doorOrWin.AddComponent<FurnitureInfo3D>();
                        windowInfo.myProGUID = windowDto.gUID;
                        windowInfo.myProSort = proDto.proSort;
                        windowInfo.myType = 2;
                    }


                    doorOrWin.transform.parent = parentGUID.transform;

                    break;
                }
            }
        }
        // Any object that found no wall is destroyed here, after both passes.
        if (!returnBool)
        {
            Destroy(doorOrWin);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CheckDoorOrWinAdsorptionWall end ");
        return returnBool;
    }


    public void CheckDoorOrWinAdsorptionWall(GameObject doorOrWin, int isDoor)
    {
        // Realigns an existing opening. isDoor is 0 for a door, 1 for a window and 2 for a hole.
        // It finds the nearest live wall, reads the opening's size from its data record, snaps it
        // and pulls it inside the wall ends when it overhangs. In 3D mode it then only reparents
        // the object. Otherwise it rebinds the data through RefreshWindowAndDoorLocation, rotates
        // and offsets the 2D object and moves its 3D counterpart onto the 3D wall. Wall marking
        // lines and size labels are redrawn at the end.
        if (doorOrWin == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("CheckDoorOrWinAdsorptionWall start ");
        // −1 means no wall yet. The first valid wall always replaces it, and later walls replace
        // it only when strictly closer, so ties keep the earlier wall. Unlike the bool overload
        // there is no range cap and no onWall filter.
        float minDistance = -1;
        RoomWallDto beginV2;
        beginV2 = null;
        Vector2 doorOrWinV2 = new Vector2(doorOrWin.transform.localPosition.x, doorOrWin.transform.localPosition.y);
        foreach (var item in ShareMethods.currentProgramData.WallList)
        {
            if (item != null && item.DeleteStatus != 1)
            {

                RoomPointDto wORPBeginV2 = null;
                RoomPointDto wORPEndV2 = null;
                ShareMethods.GetWallBeginAndEndPoint(item, out wORPBeginV2, out wORPEndV2);
                // Walls whose end points cannot be resolved are skipped rather than read.
                if (wORPBeginV2 != null && wORPEndV2 != null)
                {
                    Vector2 begin = new Vector2((float)wORPBeginV2.x, (float)wORPBeginV2.y);
                    Vector2 end = new Vector2((float)wORPEndV2.x, (float)wORPEndV2.y);

                    bool isok = false;
                    Vector2 intersection = drawRoomScript.shareMathD.GetVerticalIntersectionPoint(begin,
                                                                                                        end,
                                                                                                        doorOrWinV2,
                                                                                                        out isok);

                    float tempDistance = drawRoomScript.shareMathD.DistanceLine(intersection, doorOrWinV2);
                    if (minDistance == -1 || tempDistance < minDistance)
                    {
                        beginV2 = item;
                        minDistance = tempDistance;
                    }
                }
            }
        }

        GameObject minParentGUID = ShareMethods.GetWallGObj(beginV2);
        if (beginV2 != null && minParentGUID != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("CheckDoorOrWinAdsorptionWall 1 ");
            RoomPointDto wORPBeginV2 = null;
            RoomPointDto wORPEndV2 = null;
            ShareMethods.GetWallBeginAndEndPoint(beginV2, out wORPBeginV2, out wORPEndV2);
            Vector2 begin = new Vector2((float)wORPBeginV2.x, (float)wORPBeginV2.y);
            Vector2 end = new Vector2((float)wORPEndV2.x, (float)wORPEndV2.y);

            bool isok = false;
            Vector2 intersection = drawRoomScript.shareMathD.GetVerticalIntersectionPoint(begin,
                                                                                                end,
                                                                                                doorOrWinV2,
                                                                                                out isok);

            // The component's myType must match isDoor (door 1 with 0, window 2 with 1, hole 3
            // with 2). On a mismatch or a missing component both sizes stay 0, so the overhang
            // correction below uses a zero margin.
            FurnitureInfo3D furnitureInfo = doorOrWin.GetComponent<FurnitureInfo3D>();
            float orWForD = 0;
            float hForD = 0;

            if (isDoor == 0 && furnitureInfo != null && furnitureInfo.myType == 1)//门
            {
                ShareMethods.shareMethods.AddLogStrMessage("CheckDoorOrWinAdsorptionWall 2 ");
                //查询doorwindow dto
                RoomWallDoorDto doorDto = ShareMethods.searchDoorFromData(furnitureInfo.myProGUID, false);
                if (doorDto != null)
                {
                    // realSize splits into underscore-separated parts. Index 0 gives the width
                    // along the wall, used for the overhang margin; index 1 gives hForD, used for
                    // the ProviderVersion 2 offsets. Example: "900_240_2100" → orWForD 900, hForD
                    // 240.
                    string[] realSizeC = doorDto.realSize.Split('_');
                    orWForD = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realSizeC[0]);
                    hForD = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realSizeC[1]);
                }
            }
            else if (isDoor == 1 && furnitureInfo != null && furnitureInfo.myType == 2)//窗
            {
                ShareMethods.shareMethods.AddLogStrMessage("CheckDoorOrWinAdsorptionWall 3 ");
                RoomWallWindowDto winDto = ShareMethods.searchWindowFromData(furnitureInfo.myProGUID, false);
                if (winDto != null)
                {
                    string[] winFloatC = winDto.realSize.Split('_');
                    orWForD = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(winFloatC[0]);
                    hForD = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(winFloatC[1]);
                }
            }
            else if (isDoor == 2 && furnitureInfo != null && furnitureInfo.myType == 3)
            {
                ShareMethods.shareMethods.AddLogStrMessage("CheckDoorOrWinAdsorptionWall 4 ");
                RoomWallHoleDto holeDto = ShareMethods.searchHoleFromData(furnitureInfo.myProGUID, false);
                if (holeDto != null)
                {
                    string[] holeFloatC = holeDto.realSize.Split('_');
                    orWForD = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(holeFloatC[0]);
                    hForD = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(holeFloatC[1]);
                }
            }
            // The first placement puts the object on the foot; the collider bounds read below
            // depend on this move.
            doorOrWin.transform.localPosition = new UnityEngine.Vector3(intersection.x,
                                                                        intersection.y,
                                                                        doorOrWin.transform.localPosition.z);

            float leftAngle = drawRoomScript.shareMathD.anglefromLine(begin, end);


            ShareMethods.shareMethods.AddLogStrMessage("CheckDoorOrWinAdsorptionWall 5 ");


            // For the defultYangTai sort the room whose WallGUIDList contains this wall is looked
            // up (the last match in RoomList wins), and JudgeClockwise is run on that room's
            // ordered points starting from this wall.
            FurnitureInfo3D roomProInfo = doorOrWin.GetComponent<FurnitureInfo3D>();
            if (roomProInfo != null && roomProInfo.myProSort == ProduceSortList.defultYangTai)
            {
                RoomDto roomDto = null;
                foreach (var item in ShareMethods.currentProgramData.RoomList)
                {
                    if (item.WallGUIDList.Contains(beginV2.gUID))
                    {
                        roomDto = item;
                    }
                }
                if (roomDto != null)
                {
                    DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(ShareMethods.CompositionRoomOrderPointList(beginV2, roomDto));
                }
            }
            // The max and min corners of the collider bounds are projected onto the same wall to
            // see whether the opening's extent stays within the segment.
            bool pointIntersection1 = false;
            bool pointIntersection2 = false;
            ShareMethods.shareMethods.AddLogStrMessage("CheckDoorOrWinAdsorptionWall 6 ");
            // Collider bounds are in world space; InverseTransformPoint maps the corners into the
            // house parent's local space, which is the space of the wall coordinates.
            Vector2 doorOrWinSelectV1 = (Vector2)drawRoomScript.houseParent.transform.InverseTransformPoint(doorOrWin.GetComponent<BoxCollider>().bounds.max);
            Vector2 doorOrWinSelectV2 = (Vector2)drawRoomScript.houseParent.transform.InverseTransformPoint(doorOrWin.GetComponent<BoxCollider>().bounds.min);

            Vector2 pointIntersection11 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(begin,
                                                                                                end,
                                                                                                doorOrWinSelectV1,
                                                                                                out pointIntersection1);
            Vector2 pointIntersection22 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(begin,
                                                                                                end,
                                                                                                doorOrWinSelectV2,
                                                                                                out pointIntersection2);
            // If the foot or either corner is flagged off the segment, the object is placed half
            // its width in from the nearer end. orWForD/10/2 turns a realSize of 900 into 45 plan
            // units.
            if (isok == false
                || pointIntersection1 == false
                || pointIntersection2 == false)
            {
                // The nearer end is picked by comparing distances. Example: foot 30 from begin and
                // 400 from end → the margin is measured from begin toward end.
                if (Vector2.Distance(intersection, begin) > Vector2.Distance(intersection, end))
                {
                    intersection = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(end, begin, orWForD / 10 / 2);
                }
                else
                {
                    intersection = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(begin, end, orWForD / 10 / 2);
                }
            }
            doorOrWin.transform.localPosition = new UnityEngine.Vector3(intersection.x,
                                                                        intersection.y,
                                                                        doorOrWin.transform.localPosition.z);
            ShareMethods.shareMethods.AddLogStrMessage("CheckDoorOrWinAdsorptionWall 7 ");


            // In 3D mode only the parent changes. There is no data refresh, rotation,
            // ProviderVersion offset or 3D move, and the method returns before the marking-line
            // refresh at the end.
            if (ShareMethods.is3D)
            {
                doorOrWin.transform.parent = minParentGUID.transform;
                return;
            }

            //修正门窗数据
            if (isDoor == 0)
            {
                // Each kind goes into the argument slot RefreshWindowAndDoorLocation expects:
                // windows second, doors third, holes fourth. That method checks the window slot
                // first.
                RefreshWindowAndDoorLocation(minParentGUID, null, doorOrWin, null);
            }
            else if (isDoor == 1)
            {
                RefreshWindowAndDoorLocation(minParentGUID, doorOrWin, null, null);
            }
            else if (isDoor == 2)
            {
                RefreshWindowAndDoorLocation(minParentGUID, null, null, doorOrWin);
            }





            ShareMethods.shareMethods.AddLogStrMessage("CheckDoorOrWinAdsorptionWall 8 ");
            // The local rotation is set while the object is still under its old parent. The parent
            // assignment that follows keeps the world pose, because Unity's parent setter
            // preserves world position and rotation.
            doorOrWin.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, leftAngle + 180));
            doorOrWin.transform.parent = minParentGUID.transform;
            // With ProviderVersion 2 the object moves up in its new local y by half of hForD/10.
            // Example: hForD 240 → +12.
            if (ShareMethods.currentProgramData.ProviderVersion == 2)
            {
                doorOrWin.transform.localPosition = new Vector3(doorOrWin.transform.localPosition.x,
                                                                doorOrWin.transform.localPosition.y + (hForD / 10 / 2),
                                                                doorOrWin.transform.localPosition.z);
            }

            ShareMethods.shareMethods.AddLogStrMessage("CheckDoorOrWinAdsorptionWall 8 000");

            // The 3D counterpart is found by the 2D object's name. The 3D wall is the first entry
            // in CHouse3D.all3DWallParent whose name contains the wall's gUID.
            GameObject earMesh = ShareMethods.GetWinAndDoor3DGObj(doorOrWin.name);
            GameObject wall3D = null;
            foreach (var p3 in CHouse3D.all3DWallParent)
            {
                if (p3 != null && !string.IsNullOrEmpty(p3.name))
                {
                    if (p3.name.Contains(beginV2.gUID))
                    {
                        wall3D = p3;
                        break;
                    }
                }
            }
            if (earMesh != null && wall3D != null)
            {
                ShareMethods.shareMethods.AddLogStrMessage("CheckDoorOrWinAdsorptionWall 8 aaa");
                // With ProviderVersion 2 the 3D object is reparented first and then given local
                // x/z from the foot divided by exceptNum. The other branch sets the local position
                // under the old parent and reparents afterwards, and the reparent keeps the world
                // position, so the order of these lines decides which frame the numbers apply in.
                if (ShareMethods.currentProgramData.ProviderVersion == 2)
                {
                    earMesh.transform.parent = wall3D.transform;
                    if (furnitureInfo.myType == 1 || furnitureInfo.myType == 3)
                    {
                        earMesh.transform.localPosition = new UnityEngine.Vector3(intersection.x / ShareMethods.exceptNum,
                                                                                    earMesh.transform.localPosition.y,
                                                                                    intersection.y / ShareMethods.exceptNum);
                    }
                    else if (furnitureInfo.myType == 2)
                    {
                        earMesh.transform.localPosition = new UnityEngine.Vector3(intersection.x / ShareMethods.exceptNum,
                                                                                earMesh.transform.localPosition.y,
                                                                                intersection.y / ShareMethods.exceptNum);
                    }
                }
                else
                {
                    earMesh.transform.localPosition = new UnityEngine.Vector3(doorOrWin.transform.localPosition.x / ShareMethods.exceptNum,
                                                    earMesh.transform.localPosition.y,
                                                    doorOrWin.transform.localPosition.y / ShareMethods.exceptNum);
                    earMesh.transform.parent = wall3D.transform;
                }
                ShareMethods.shareMethods.AddLogStrMessage("CheckDoorOrWinAdsorptionWall 8 bbb");
                // 3D yaw is −leftAngle, mirroring the 2D Z rotation of leftAngle + 180 set above.
                earMesh.transform.localEulerAngles = new Vector3(0, -leftAngle, 0);

                // The node returned by CHouse3D_Drag.getXNT, when there is one, records the 3D
                // wall as its parentWall.
                GameObject groupT = CHouse3D_Drag.getXNT(earMesh);
                if (groupT != null)
                {
                    groupT.GetComponent<FurnitureInfo3D>().parentWall = wall3D;
                }
                if (ShareMethods.currentProgramData.ProviderVersion == 2)
                {
                    if (furnitureInfo.myType == 1 || furnitureInfo.myType == 3)
                    {
                        // On ProviderVersion 2, doors and holes move back along their forward axis
                        // by hForD/1000/2. Example: 240 → 0.12 world units.
                        float space2 = hForD / 1000 / 2;
                        earMesh.transform.position += earMesh.transform.TransformDirection(Vector3.forward * -space2);

                    }
                }
                ShareMethods.shareMethods.AddLogStrMessage("CheckDoorOrWinAdsorptionWall 8 ccc");
                // The defultYangTai sort on other versions is pushed 0.06 world units forward
                // instead.
                if (roomProInfo.myProSort == ProduceSortList.defultYangTai && ShareMethods.currentProgramData.ProviderVersion != 2)
                {
                    earMesh.transform.position += earMesh.transform.TransformDirection(Vector3.forward * 0.06f);
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("CheckDoorOrWinAdsorptionWall 9");

        // Reached on every path except the null-object return at the top and the 3D-mode return.
        drawRoomScript.ReloadWallMarkingLine();
        DrawLineTo2D.current.refreshDoorWallSize();
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CheckDoorOrWinAdsorptionWall end ");
    }

    /// <summary>
    /// 墙体移动完成后，将门窗的GUID，距离，绑定父级墙体的GUID刷新
    /// </summary>
    /// <param name="_currentWallObj"></param>
    /// <param name="_winObj">窗</param>
    /// <param name="_doorObj">门</param>
    /// <param name="_holeObj">洞口</param>
    public void RefreshWindowAndDoorLocation(GameObject _currentWallObj, GameObject _winObj, GameObject _doorObj, GameObject _holeObj, bool searchDeleteWall = false)
    {
        // Rebinds one opening to the wall object _currentWallObj, whose name is taken as the wall
        // GUID. It updates the record's wallGUID and distanceFromStart, moves the record between
        // the walls' lists when the wall changed, rebuilds both walls' opening meshes, refreshes
        // the wall hole object and redraws the 2D top image at the new wall's thickness. Only the
        // first non-null slot among window, door and hole is handled.
        if (_currentWallObj == null)
        {
            return;
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefreshWindowAndDoorLocation start ");
        if (_winObj != null && _winObj.GetComponent<FurnitureInfo3D>() != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("RefreshWindowAndDoorLocation 1 ");
            // With searchDeleteWall, both the record lookup and the old-wall lookup may also find
            // deleted walls.
            RoomWallWindowDto tempWindowDto = _winObj.GetComponent<FurnitureInfo3D>().GetMyWinDto(searchDeleteWall);
            if (tempWindowDto != null)
            {
                ShareMethods.shareMethods.AddLogStrMessage("RefreshWindowAndDoorLocation 2 ");
                RoomWallDto tempLastWall = ShareMethods.GetWallDataByGUID(tempWindowDto.wallGUID);
                if (searchDeleteWall && tempLastWall == null)
                {
                    tempLastWall = ShareMethods.GetDeleteWallDataByGUID(tempWindowDto.wallGUID);
                }
                if (tempLastWall == null)
                {
                    return;
                }
                // wallGUID is rewritten before the new wall is resolved. If that lookup then
                // fails, the method returns with the record already pointing at
                // _currentWallObj.name.
                tempWindowDto.wallGUID = _currentWallObj.name;

                RoomWallDto tempCurrentWall = ShareMethods.GetWallDataByGUID(_currentWallObj.name);
                if (tempCurrentWall == null)
                {
                    return;
                }

                ShareMethods.shareMethods.AddLogStrMessage("RefreshWindowAndDoorLocation 3 ");
                RoomPointDto beginV2 = null;
                RoomPointDto endV2 = null;
                ShareMethods.GetWallBeginAndEndPoint(tempCurrentWall, out beginV2, out endV2);
                if (beginV2 == null || endV2 == null)
                {
                    return;
                }

                //判断当前门的位置和当前墙的起点的距离
                tempWindowDto.distanceFromStart = Vector2.Distance(new Vector2((float)beginV2.x, (float)beginV2.y), new Vector2(_winObj.transform.localPosition.x, _winObj.transform.localPosition.y));

                RoomWallWindowDto telWindow = null;
                //判断是否当前移动的门的绑定墙体GUID是否发生了变化
                if (tempLastWall.gUID != tempCurrentWall.gUID)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("RefreshWindowAndDoorLocation 4 ");
                    if (tempLastWall.WallWindowList != null)
                    {
                        foreach (var item in tempLastWall.WallWindowList)
                        {
                            if (item != null)
                            {
                                if (_winObj.name.Contains(item.gUID))
                                {
                                    telWindow = item;
                                    tempLastWall.WallWindowList.Remove(item);
                                    break;
                                }
                            }
                        }
                    }
                    if (tempCurrentWall.WallWindowList == null)
                    {
                        tempCurrentWall.WallWindowList = new List<RoomWallWindowDto>();
                    }
                    tempCurrentWall.WallWindowList.Add(telWindow);
                }

                ShareMethods.shareMethods.AddLogStrMessage("RefreshWindowAndDoorLocation 5 ");
                //刷新墙上的门窗
                if (tempLastWall != null && tempLastWall.DeleteStatus == 0)
                {
                    cHouse3D.CreateWinAndDoorWallMesh(tempLastWall);
                }
                if (tempCurrentWall != null)
                {
                    cHouse3D.CreateWinAndDoorWallMesh(tempCurrentWall);

                    // The hole cut for this record on the new wall is refreshed, keyed by the
                    // record's gUID.
                    DownloadAndCreateAssect.downloadAndCreateAssect.RefreshWallHoleObj(tempCurrentWall, tempWindowDto.gUID);

                    // Product info is fetched by doorProductID. The top image gets the first two
                    // realSize parts, parsed as float and truncated to int ("899.7" → 899), plus
                    // the new wall's thickness; float.Parse uses the current culture.
                    Products proDto = GlobalObject.houseAnchor.GetComponent<CSencesController>().fnGetProducts(tempWindowDto.doorProductID);
                    if (proDto != null)
                    {
                        string[] strC = tempWindowDto.realSize.Split('_');
                        DownloadAndCreateAssect.downloadAndCreateAssect.Set2DPlanDoorWindowHoleTopImage_New(ref _winObj,
                                                                                                                proDto.CategoryID,
                                                                                                                (int)float.Parse(strC[0]),
                                                                                                                (int)float.Parse(strC[1]),
                                                                                                                tempCurrentWall.thickness);
                    }
                }
            }
        }
        else if (_doorObj != null && _doorObj.GetComponent<FurnitureInfo3D>() != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("RefreshWindowAndDoorLocation 3 door");
            FurnitureInfo3D _doorInfo = _doorObj.GetComponent<FurnitureInfo3D>();
            // The door branch repeats the window steps but only when myType is 1; an object in the
            // door slot with another myType is left untouched.
            if (_doorInfo.myType == 1)
            {
                RoomWallDoorDto tempDoorDto = _doorInfo.GetMyDoorDto(searchDeleteWall);
                if (tempDoorDto != null)
                {
                    RoomWallDto tempLastWall = ShareMethods.GetWallDataByGUID(tempDoorDto.wallGUID);
                    if (searchDeleteWall && tempLastWall == null)
                    {
                        tempLastWall = ShareMethods.GetDeleteWallDataByGUID(tempDoorDto.wallGUID);
                    }
                    if (tempLastWall == null)
                    {
                        return;
                    }
                    tempDoorDto.wallGUID = _currentWallObj.name;

                    RoomWallDto tempCurrentWall = ShareMethods.GetWallDataByGUID(_currentWallObj.name);
                    if (tempCurrentWall == null)
                    {
                        return;
                    }
                    RoomPointDto beginV2 = null;
                    RoomPointDto endV2 = null;
                    ShareMethods.GetWallBeginAndEndPoint(tempCurrentWall, out beginV2, out endV2);
                    if (beginV2 == null || endV2 == null)
                    {
                        return;
                    }
                    //判断当前门的位置和当前墙的起点的距离
                    tempDoorDto.distanceFromStart = Vector2.Distance(new Vector2((float)beginV2.x, (float)beginV2.y), new Vector2(_doorObj.transform.localPosition.x, _doorObj.transform.localPosition.y));

                    RoomWallDoorDto telDoor = null;
                    //判断是否当前移动的门的绑定墙体GUID是否发生了变化
                    if (tempLastWall.gUID != tempCurrentWall.gUID)
                    {
                        if (tempLastWall.WallDoorList != null)
                        {
                            foreach (var item in tempLastWall.WallDoorList)
                            {
                                if (item != null)
                                {
                                    if (_doorObj.name.Contains(item.gUID))
                                    {
                                        telDoor = item;
                                        tempLastWall.WallDoorList.Remove(item);
                                        break;
                                    }
                                }
                            }
                        }
                        if (tempCurrentWall.WallDoorList == null)
                        {
                            tempCurrentWall.WallDoorList = new List<RoomWallDoorDto>();
                        }
                        tempCurrentWall.WallDoorList.Add(telDoor);
                    }

                    //刷新墙上的门窗
                    if (tempLastWall != null && tempLastWall.DeleteStatus == 0)
                    {
                        cHouse3D.CreateWinAndDoorWallMesh(tempLastWall);
                    }
                    if (tempCurrentWall != null)
                    {
                        cHouse3D.CreateWinAndDoorWallMesh(tempCurrentWall);

                        DownloadAndCreateAssect.downloadAndCreateAssect.RefreshWallHoleObj(tempCurrentWall, tempDoorDto.gUID);

                        Products proDto = GlobalObject.houseAnchor.GetComponent<CSencesController>().fnGetProducts(tempDoorDto.doorProductID);
                        if (proDto != null)
                        {
                            string[] strC = tempDoorDto.realSize.Split('_');
                            DownloadAndCreateAssect.downloadAndCreateAssect.Set2DPlanDoorWindowHoleTopImage_New(ref _doorObj,
                                                                                                                    proDto.CategoryID,
                                                                                                                    (int)float.Parse(strC[0]),
                                                                                                                    (int)float.Parse(strC[1]),
                                                                                                                    tempCurrentWall.thickness);
                        }

                    }
                }
            }
        }
        else if (_holeObj != null && _holeObj.GetComponent<FurnitureInfo3D>() != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("RefreshWindowAndDoorLocation 4 hole");
            FurnitureInfo3D _doorInfo = _holeObj.GetComponent<FurnitureInfo3D>();

            // The hole branch does not check myType; any object with a FurnitureInfo3D is treated
            // through its hole record.
            RoomWallHoleDto tempHoleDto = _doorInfo.GetMyHoleDto(searchDeleteWall);
            if (tempHoleDto != null)
            {
                RoomWallDto tempLastWall = ShareMethods.GetWallDataByGUID(tempHoleDto.wallGUID);
                if (searchDeleteWall && tempLastWall == null)
                {
                    tempLastWall = ShareMethods.GetDeleteWallDataByGUID(tempHoleDto.wallGUID);
                }
                if (tempLastWall == null)
                {
                    return;
                }
                tempHoleDto.wallGUID = _currentWallObj.name;

                RoomWallDto tempCurrentWall = ShareMethods.GetWallDataByGUID(_currentWallObj.name);
                if (tempCurrentWall == null)
                {
                    return;
                }

                RoomPointDto beginV2 = null;
                RoomPointDto endV2 = null;
                ShareMethods.GetWallBeginAndEndPoint(tempCurrentWall, out beginV2, out endV2);
                if (beginV2 == null || endV2 == null)
                {
                    return;
                }

                //判断当前门的位置和当前墙的起点的距离
                tempHoleDto.distanceFromStart = Vector2.Distance(new Vector2((float)beginV2.x, (float)beginV2.y), new Vector2(_holeObj.transform.localPosition.x, _holeObj.transform.localPosition.y));

                // As in the other branches, the record moves between wall lists only when the
                // bound wall's GUID changed.
                RoomWallHoleDto telDoor = null;
                //判断是否当前移动的门的绑定墙体GUID是否发生了变化
                if (tempLastWall.gUID != tempCurrentWall.gUID)
                {
                    if (tempLastWall.WallHoleList != null)
                    {
                        foreach (var item in tempLastWall.WallHoleList)
                        {
                            if (item != null)
                            {
                                if (_holeObj.name.Contains(item.gUID))
                                {
                                    telDoor = item;
                                    tempLastWall.WallHoleList.Remove(item);
                                    break;
                                }
                            }
                        }
                    }
                    if (tempCurrentWall.WallHoleList == null)
                    {
                        tempCurrentWall.WallHoleList = new List<RoomWallHoleDto>();
                    }
                    tempCurrentWall.WallHoleList.Add(telDoor);
                }

                //刷新墙上的门窗
                if (tempLastWall != null && tempLastWall.DeleteStatus == 0)
                {
                    cHouse3D.CreateWinAndDoorWallMesh(tempLastWall);
                }
                if (tempCurrentWall != null)
                {
                    cHouse3D.CreateWinAndDoorWallMesh(tempCurrentWall);

                    DownloadAndCreateAssect.downloadAndCreateAssect.RefreshWallHoleObj(tempCurrentWall, tempHoleDto.gUID);

                    Products proDto = GlobalObject.houseAnchor.GetComponent<CSencesController>().fnGetProducts(tempHoleDto.doorProductID);
                    if (proDto != null)
                    {
                        string[] strC = tempHoleDto.realSize.Split('_');
                        DownloadAndCreateAssect.downloadAndCreateAssect.Set2DPlanDoorWindowHoleTopImage_New(ref _holeObj,
                                                                                                                proDto.CategoryID,
                                                                                                                (int)float.Parse(strC[0]),
                                                                                                                (int)float.Parse(strC[1]),
                                                                                                                tempCurrentWall.thickness);
                    }

                }

            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefreshWindowAndDoorLocation end ");
    }

    /// <summary>
    /// 新的逻辑
    /// </summary>
    /// <param name="_2dObj"></param>
    /// <param name="cDoor"></param>
    /// <param name="cWin"></param>
    /// <param name="cHole"></param>
    public void new_MoveWinAndDoorEnd(GameObject _2dObj, RoomWallDoorDto cDoor, RoomWallWindowDto cWin, RoomWallHoleDto cHole)
    {
        // Works from explicit data records. It picks the nearest live wall by perpendicular
        // distance, snaps and rotates the 2D object, and pulls it inside the wall ends by half the
        // record's width when it overhangs. In 2D mode it then updates the data through
        // new_RefreshWindowAndDoorLocation and reparents the object to the wall. In 3D mode it
        // only reparents and returns without redrawing the marking lines.
        ShareMethods.shareMethods.AddLogStrMessage("new_MoveWinAndDoorEnd begin");
        if (_2dObj == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("new_MoveWinAndDoorEnd _2dObj != null");
        GameObject doorOrWin = _2dObj;
        float minDistance = -1;
        RoomWallDto minWall = null;
        // Deleted walls are skipped. The first live wall sets minDistance from −1, and afterwards
        // only strictly closer walls replace it.
        foreach (var item in ShareMethods.currentProgramData.WallList)
        {
            if (item.DeleteStatus != 1)
            {
                RoomPointDto beginV2 = null;
                RoomPointDto endV2 = null;
                ShareMethods.GetWallBeginAndEndPoint(item, out beginV2, out endV2);

                Vector2 begin = new Vector2((float)beginV2.x, (float)beginV2.y);
                Vector2 end = new Vector2((float)endV2.x, (float)endV2.y);


                Vector2 doorOrWinV2 = new Vector2(doorOrWin.transform.localPosition.x, doorOrWin.transform.localPosition.y);
                bool isok = false;
                Vector2 intersection = drawRoomScript.shareMathD.GetVerticalIntersectionPoint(begin,
                                                                                                    end,
                                                                                                    doorOrWinV2,
                                                                                                    out isok);
                float tempDistance = drawRoomScript.shareMathD.DistanceLine(intersection, doorOrWinV2);
                if (minDistance == -1 || tempDistance < minDistance)
                {
                    minWall = item;
                    minDistance = tempDistance;
                }
            }
        }
        if (minWall != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("new_MoveWinAndDoorEnd _minWall != null");
            RoomPointDto beginV2 = null;
            RoomPointDto endV2 = null;
            ShareMethods.GetWallBeginAndEndPoint(minWall, out beginV2, out endV2);
            Vector2 begin = new Vector2((float)beginV2.x, (float)beginV2.y);
            Vector2 end = new Vector2((float)endV2.x, (float)endV2.y);


            Vector2 doorOrWinV2 = new Vector2(doorOrWin.transform.localPosition.x, doorOrWin.transform.localPosition.y);
            bool isok = false;
            Vector2 intersection = drawRoomScript.shareMathD.GetVerticalIntersectionPoint(begin,
                                                                                                end,
                                                                                                doorOrWinV2,
                                                                                                out isok);


            // The width comes from whichever record is non-null, checking door, then window, then
            // hole; with none it stays 0, and any overhang correction then lands on the wall's end
            // point.
            float orWForD = 0f;
            if (cDoor != null)
            {
                string[] realSizeC = cDoor.realSize.Split('_');
                orWForD = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(realSizeC[0]);
            }
            else if (cWin != null)
            {
                string[] winFloatC = cWin.realSize.Split('_');
                orWForD = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(winFloatC[0]);
            }
            else if (cHole != null)
            {
                string[] holeFloatC = cHole.realSize.Split('_');
                orWForD = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(holeFloatC[0]);
            }
            ShareMethods.shareMethods.AddLogStrMessage("new_MoveWinAndDoorEnd set doorOrWin.transform.localPosition");
            doorOrWin.transform.localPosition = new UnityEngine.Vector3(intersection.x,
                                                                        intersection.y,
                                                                        doorOrWin.transform.localPosition.z);

            float leftAngle = drawRoomScript.shareMathD.anglefromLine(begin, end);
            float dynamicRealAngle = leftAngle + 180;
            // Here the rotation is applied before the collider bounds are read, so the overhang
            // test measures the turned object; the int overload rotates only after its test.
            doorOrWin.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, dynamicRealAngle));



            // Both out flags start false and are overwritten by the two projections of the
            // collider corners.
            bool pointIntersection1 = false;
            bool pointIntersection2 = false;
            Vector2 doorOrWinSelectV1 = (Vector2)drawRoomScript.houseParent.transform.InverseTransformPoint(doorOrWin.GetComponent<BoxCollider>().bounds.max);
            Vector2 doorOrWinSelectV2 = (Vector2)drawRoomScript.houseParent.transform.InverseTransformPoint(doorOrWin.GetComponent<BoxCollider>().bounds.min);

            Vector2 pointIntersection11 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(begin,
                                                                                                end,
                                                                                                doorOrWinSelectV1,
                                                                                                out pointIntersection1);
            Vector2 pointIntersection22 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(begin,
                                                                                                end,
                                                                                                doorOrWinSelectV2,
                                                                                                out pointIntersection2);
            if (isok == false
                || pointIntersection1 == false
                || pointIntersection2 == false)
            {
                if (Vector2.Distance(intersection, begin) > Vector2.Distance(intersection, end))
                {
                    intersection = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(end, begin, orWForD / 10 / 2);
                }
                else
                {
                    intersection = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(begin, end, orWForD / 10 / 2);
                }
            }
            doorOrWin.transform.localPosition = new UnityEngine.Vector3(intersection.x,
                                                                        intersection.y,
                                                                        doorOrWin.transform.localPosition.z);
            ShareMethods.shareMethods.AddLogStrMessage("new_MoveWinAndDoorEnd set doorOrWin.transform.localPosition end");

            // The wall's scene object, whose name is passed on as the new wall GUID.
            GameObject minParentGUID = ShareMethods.GetWallGObj(minWall);

            // In 3D mode only the parent changes, and neither the data refresh nor the
            // marking-line redraw runs.
            if (ShareMethods.is3D)
            {
                ShareMethods.shareMethods.AddLogStrMessage("new_MoveWinAndDoorEnd ShareMethods.is3D");
                doorOrWin.transform.parent = minParentGUID.transform;
                return;
            }

            // The data refresh runs before reparenting, so distanceFromStart is measured from the
            // object's local position under its current parent.
            new_RefreshWindowAndDoorLocation(minParentGUID, cDoor, cWin, cHole);
            ShareMethods.shareMethods.AddLogStrMessage("new_MoveWinAndDoorEnd new_RefreshWindowAndDoorLocation end");
            doorOrWin.transform.parent = minParentGUID.transform;
        }
        ShareMethods.shareMethods.AddLogStrMessage("new_MoveWinAndDoorEnd end");
        drawRoomScript.ReloadWallMarkingLine();
    }

    public void new_RefreshWindowAndDoorLocation(GameObject _currentWallObj, RoomWallDoorDto cDoor, RoomWallWindowDto cWin, RoomWallHoleDto cHole)
    {
        // Data-record counterpart of RefreshWindowAndDoorLocation. For the first non-null record
        // among window, door and hole, it finds the 2D object by the record's gUID, rebinds the
        // record to the given wall, recomputes distanceFromStart, moves the record between wall
        // lists when the wall changed and rebuilds both walls' meshes. It does not search deleted
        // walls, rebuilds the old wall regardless of DeleteStatus, and does not refresh hole
        // objects or top images.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("new_RefreshWindowAndDoorLocation start ");
        if (cWin != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("new_RefreshWindowAndDoorLocation 1 ");
            GameObject _winObj = ShareMethods.GetWinAndDoor2DGObj(cWin.gUID);
            // The old wall is resolved before wallGUID is overwritten; in the other order both
            // lookups would return the new wall and the list move would never run.
            RoomWallDto tempLastWall = ShareMethods.GetWallDataByGUID(cWin.wallGUID);
            cWin.wallGUID = _currentWallObj.name;

            RoomWallDto tempCurrentWall = ShareMethods.GetWallDataByGUID(_currentWallObj.name);
            RoomPointDto beginV2 = null;
            RoomPointDto endV2 = null;
            ShareMethods.GetWallBeginAndEndPoint(tempCurrentWall, out beginV2, out endV2);

            //判断当前门的位置和当前墙的起点的距离
            cWin.distanceFromStart = Vector2.Distance(new Vector2((float)beginV2.x, (float)beginV2.y), new Vector2(_winObj.transform.localPosition.x, _winObj.transform.localPosition.y));

            RoomWallWindowDto telWindow = null;
            //判断是否当前移动的门的绑定墙体GUID是否发生了变化
            if (tempLastWall.gUID != tempCurrentWall.gUID)
            {
                if (tempLastWall.WallWindowList != null)
                {
                    foreach (var item in tempLastWall.WallWindowList)
                    {
                        // Entries are matched by the 2D object's name containing the record's
                        // gUID, and the break right after Remove keeps the foreach from advancing
                        // over the changed list.
                        if (_winObj.name.Contains(item.gUID))
                        {
                            telWindow = item;
                            tempLastWall.WallWindowList.Remove(item);
                            break;
                        }
                    }
                }

                if (tempCurrentWall.WallWindowList == null)
                {
                    tempCurrentWall.WallWindowList = new List<RoomWallWindowDto>();
                }
                tempCurrentWall.WallWindowList.Add(telWindow);
            }
            //刷新墙上的门窗
            if (tempLastWall != null)
            {
                // Both walls' opening meshes are rebuilt, so the old wall loses the cut and the
                // new wall gains it.
                cHouse3D.CreateWinAndDoorWallMesh(tempLastWall);
            }
            if (tempCurrentWall != null)
            {
                cHouse3D.CreateWinAndDoorWallMesh(tempCurrentWall);
            }
        }
        else if (cDoor != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("new_RefreshWindowAndDoorLocation 2 ");
            GameObject _doorObj = ShareMethods.GetWinAndDoor2DGObj(cDoor.gUID);
            RoomWallDto tempLastWall = ShareMethods.GetWallDataByGUID(cDoor.wallGUID);
            cDoor.wallGUID = _currentWallObj.name;

            RoomWallDto tempCurrentWall = ShareMethods.GetWallDataByGUID(_currentWallObj.name);
            RoomPointDto beginV2 = null;
            RoomPointDto endV2 = null;
            ShareMethods.GetWallBeginAndEndPoint(tempCurrentWall, out beginV2, out endV2);
            //判断当前门的位置和当前墙的起点的距离
            cDoor.distanceFromStart = Vector2.Distance(new Vector2((float)beginV2.x, (float)beginV2.y), new Vector2(_doorObj.transform.localPosition.x, _doorObj.transform.localPosition.y));

            RoomWallDoorDto telDoor = null;
            //判断是否当前移动的门的绑定墙体GUID是否发生了变化
            if (tempLastWall.gUID != tempCurrentWall.gUID)
            {
                if (tempLastWall.WallDoorList != null)
                {
                    foreach (var item in tempLastWall.WallDoorList)
                    {
                        if (_doorObj.name.Contains(item.gUID))
                        {
                            telDoor = item;
                            tempLastWall.WallDoorList.Remove(item);
                            break;
                        }
                    }
                }

                tempCurrentWall.WallDoorList.Add(telDoor);
            }

            //刷新墙上的门窗
            if (tempLastWall != null)
            {
                cHouse3D.CreateWinAndDoorWallMesh(tempLastWall);
            }
            if (tempCurrentWall != null)
            {
                cHouse3D.CreateWinAndDoorWallMesh(tempCurrentWall);
            }
        }
        else if (cHole != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("new_RefreshWindowAndDoorLocation 3 ");
            GameObject _doorObj = ShareMethods.GetWinAndDoor2DGObj(cHole.gUID);
            RoomWallDto tempLastWall = ShareMethods.GetWallDataByGUID(cHole.wallGUID);
            cHole.wallGUID = _currentWallObj.name;

            RoomWallDto tempCurrentWall = ShareMethods.GetWallDataByGUID(_currentWallObj.name);
            RoomPointDto beginV2 = null;
            RoomPointDto endV2 = null;
            ShareMethods.GetWallBeginAndEndPoint(tempCurrentWall, out beginV2, out endV2);
            //判断当前门的位置和当前墙的起点的距离
            cHole.distanceFromStart = Vector2.Distance(new Vector2((float)beginV2.x, (float)beginV2.y), new Vector2(_doorObj.transform.localPosition.x, _doorObj.transform.localPosition.y));

            RoomWallHoleDto telHole = null;
            //判断是否当前移动的门的绑定墙体GUID是否发生了变化
            if (tempLastWall.gUID != tempCurrentWall.gUID)
            {
                if (tempLastWall.WallHoleList != null)
                {
                    foreach (var item in tempLastWall.WallHoleList)
                    {
                        if (_doorObj.name.Contains(item.gUID))
                        {
                            telHole = item;
                            tempLastWall.WallHoleList.Remove(item);
                            break;
                        }
                    }
                }

                tempCurrentWall.WallHoleList.Add(telHole);
            }

            //刷新墙上的门窗
            if (tempLastWall != null)
            {
                cHouse3D.CreateWinAndDoorWallMesh(tempLastWall);
            }
            if (tempCurrentWall != null)
            {
                cHouse3D.CreateWinAndDoorWallMesh(tempCurrentWall);
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("new_RefreshWindowAndDoorLocation end ");
    }

    /// <summary>
    /// 启动方块的实现
    /// </summary>
    /// <param name="productParms2dTo3d"></param>
    public void fnStartLoadBoxIn3D(Products productParms2dTo3d, UnityEngine.Vector2 vec2, GameObject ga2D, out GameObject box, string boxName, float marginFloor, int modelLength = 0, int modelWidth = 0, int modelHeight = 0, RoomProductDto roomPro = null)
    {
        // Creates a scaled box for a product in the 3D scene. The 2D position divided by exceptNum
        // gives x/z, and the height comes from marginFloor, or from a downward raycast for
        // defaultShiPinID. The five wall-mounted sorts use ga2DBox turned to the wall named by
        // ga2D's parent; all other sorts use gaLoadingBox, sized from the arguments, the model
        // list or roomPro.realSize. The box is returned through the out parameter and recorded in
        // gaLoadBox2DList.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnStartLoadBoxIn3D start productParms2dTo3d ");
        box = null;

        FurnitureData fs = new FurnitureData();
        //设置家具的坐标
        fs.furLocation = new Vector2(vec2.x / ShareMethods.exceptNum,
                                        vec2.y / ShareMethods.exceptNum);
        //设置高度
        if (productParms2dTo3d.proSort == ProduceSortList.defaultShiPinID)
        {
            // A ray is cast straight down from height 2 at the product's 3D x/z. The first hit's y
            // times exceptNum becomes marginFloor, so the box rests on whatever collider is below;
            // with no hit it is 0. Colliders above height 2 are never hit.
            Vector3 raycastVec = new Vector3(fs.furLocation.x, 2, fs.furLocation.y);
            RaycastHit hit;
            if (Physics.Raycast(new Ray(raycastVec, Vector3.down), out hit))
            {
                fs.marginFloor = hit.point.y * ShareMethods.exceptNum;
            }
            else
            {
                fs.marginFloor = 0;
            }
        }
        else
        {
            // For every other sort the caller's marginFloor is used as given.
            fs.marginFloor = marginFloor;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnStartLoadBoxIn3D  1 ");
        // These five sorts take the ga2DBox branch; when ga2DBox is unset, none of them gets a
        // box.
        if (productParms2dTo3d.proSort == ProduceSortList.defaultMenID
            || productParms2dTo3d.proSort == ProduceSortList.defaultChuangID
            || productParms2dTo3d.proSort == ProduceSortList.defaultLuoDiChuangID
            || productParms2dTo3d.proSort == ProduceSortList.defaultWallHole
            || productParms2dTo3d.proSort == ProduceSortList.defultYangTai)
        {
            if (ga2DBox)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnStartLoadBoxIn3D 2 ");
                // For the wall-mounted sorts the first model's dimensions override the size
                // arguments whenever ModelList has an entry.
                float itemLength = modelLength;
                float itemWidth = modelWidth;
                float itemHeight = modelHeight;
                if (productParms2dTo3d.ModelList != null && productParms2dTo3d.ModelList.Count > 0)
                {
                    itemLength = (float)productParms2dTo3d.ModelList[0].Length;
                    itemWidth = (float)productParms2dTo3d.ModelList[0].Weight;
                    itemHeight = (float)productParms2dTo3d.ModelList[0].Height;
                }
                // Model sizes divided by 1000 become the local scale. Example: 900 × 240 × 2100 →
                // (0.9, 0.24, 2.1).
                Vector3 boxScale = new Vector3(itemLength / 1000,
                                            itemWidth / 1000,
                                            itemHeight / 1000);
                Vector3 boxPosition = new Vector3(fs.furLocation.x,
                                            fs.marginFloor / ShareMethods.exceptNum,
                                            fs.furLocation.y);
                // The clone is placed at the converted x/z with height marginFloor/exceptNum and
                // starts from the prefab's rotation.
                UnityEngine.GameObject newBox = Instantiate(ga2DBox, boxPosition, ga2DBox.transform.rotation);

                newBox.transform.localScale = boxScale;//设定物体大小

                Vector3 angle = ga2DBox.transform.localEulerAngles;
                // Rotate adds the prefab's own x/z angles and the negated angle of the wall named
                // by ga2D's parent; X is then forced to −90, keeping the Y and Z that Rotate
                // produced. ga2D must have a parent whose name resolves to a wall.
                newBox.transform.Rotate(angle.x, -ShareMethods.GetWallAngle(null, ga2D.transform.parent.name), angle.z);
                newBox.transform.localEulerAngles = new Vector3(-90, newBox.transform.localEulerAngles.y, newBox.transform.localEulerAngles.z);
                // Boxes for defaultMenID, defaultLuoDiChuangID and defaultWallHole are dropped to
                // y 0, overriding marginFloor; defaultChuangID and defultYangTai keep their
                // height.
                if (productParms2dTo3d.proSort == ProduceSortList.defaultMenID 
                    || productParms2dTo3d.proSort == ProduceSortList.defaultLuoDiChuangID
                    || productParms2dTo3d.proSort == ProduceSortList.defaultWallHole)
                {
                    newBox.transform.position = new Vector3(newBox.transform.position.x, 0, newBox.transform.position.z);
                }

                box = newBox;
            }
        }
        else if (gaLoadingBox)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnStartLoadBoxIn3D 3 ");
            float itemLength = modelLength;
            float itemWidth = modelWidth;
            float itemHeight = modelHeight;
            // In this branch each model dimension fills only a non-positive argument, so explicit
            // sizes win. Example: modelLength 0, model Length 1200, roomPro null → 1200 → scale x
            // 1.2.
            if (productParms2dTo3d.ModelList != null && productParms2dTo3d.ModelList.Count > 0)
            {
                if (modelLength <= 0)
                {
                    itemLength = (float)productParms2dTo3d.ModelList[0].Length;
                }
                if (modelWidth <= 0)
                {
                    itemWidth = (float)productParms2dTo3d.ModelList[0].Weight;
                }
                if (modelHeight <= 0)
                {
                    itemHeight = (float)productParms2dTo3d.ModelList[0].Height;
                }
            }
            // A roomPro overrides all three sizes with its realSize, which needs at least three
            // underscore-separated parts; float.Parse uses the current culture.
            if (roomPro != null)
            {
                string[] realSizeC = roomPro.realSize.Split('_');
                itemLength = float.Parse(realSizeC[0]);
                itemWidth = float.Parse(realSizeC[1]);
                itemHeight = float.Parse(realSizeC[2]);
            }
            Vector3 boxScale = new Vector3(itemLength / 1000,
                                        itemWidth / 1000,
                                        itemHeight / 1000);

            Vector3 boxPosition = new Vector3(fs.furLocation.x,
                                        fs.marginFloor / ShareMethods.exceptNum,
                                        fs.furLocation.y);
            GameObject newBox = Instantiate(gaLoadingBox, boxPosition, gaLoadingBox.transform.rotation);

            newBox.transform.localScale = boxScale;//设定物体大小
            box = newBox;
            // With roomPro, Y rotation is set from roomPro.angle, while X and Z are kept from the
            // clone's rotation.
            if (roomPro != null)
            {
                box.transform.localRotation = Quaternion.Euler(new Vector3(box.transform.localRotation.eulerAngles.x,
                                                                               (float)roomPro.angle,
                                                                               box.transform.localRotation.eulerAngles.z));
            }
        }
        // With an empty boxName the clone keeps Unity's default "(Clone)" name.
        if (boxName != "")
        {
            box.name = boxName + "_3D";
        }
        // The box is recorded whichever branch produced it.
        gaLoadBox2DList.Add(box);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("fnStartLoadBoxIn3D  end ");
    }


    public IEnumerator checkFurnitureIsAdsorbentWall(GameObject proObj, RoomProductDto cProductDto, GameObject _3dObj, Vector2 oldProV2)
    {
        // Coroutine run after a 2D furniture move. It builds the four footprint corners, assigns a
        // room when the product has none, and finds the nearest intersecting room wall in each of
        // two orientation classes. It then counts corners outside the room and shifts the centre
        // so the footprint sits inside. Finally it writes the position to the 2D object, the data
        // coordinate and the 3D object. The initial wait makes it read the state after the rest of
        // the frame has run.
        yield return new WaitForEndOfFrame();
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("checkFurnitureIsAdsorbentWall  start ");
        // An object destroyed or deactivated before the frame end is skipped entirely, with no
        // coordinate write.
        if (proObj != null && proObj.activeSelf)
        {
            Vector2 proV2 = new Vector2(proObj.transform.localPosition.x, proObj.transform.localPosition.y);
            if (proObj.GetComponent<BoxCollider>() != null)
            {
                BoxCollider furCol = proObj.GetComponent<BoxCollider>();
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("checkFurnitureIsAdsorbentWall  1 ");

                // Axis-aligned corners come from the collider's world bounds mapped into
                // house-parent XY: tN1 is the minimum, tN2 the maximum, tN3 (min.x, max.y) and tN4
                // (max.x, min.y).
                Vector2 tN1 = (Vector2)drawRoomScript.houseParent.transform.InverseTransformPoint(furCol.bounds.min);
                Vector2 tN2 = (Vector2)drawRoomScript.houseParent.transform.InverseTransformPoint(furCol.bounds.max);
                Vector2 tN3 = new Vector2(tN1.x, tN2.y);
                Vector2 tN4 = new Vector2(tN2.x, tN1.y);
                
                float tn13Dis = Mathf.Abs(tN2.x - tN3.x);
                float tn14Dis = Mathf.Abs(tN2.y - tN4.y);


                float colliderLength = proObj.GetComponent<BoxCollider>().size.x;
                float colliderWidth = proObj.GetComponent<BoxCollider>().size.y;
                // Exact corners for a turned product come from the collider size rotated about the
                // local position. The angle passed is 2π(360 − z)/360 radians, e.g. z 30 → 330° →
                // about 5.76 rad.
                List<Vector2> verts = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(colliderLength
                                                                                                            , colliderWidth
                                                                                                            , proObj.transform.localPosition
                                                                                                            , 2 * Mathf.PI * (360f - proObj.transform.eulerAngles.z) / 360f);
                // The rotated corners replace the bounds corners only when the data angle is not a
                // multiple of 360; −90 counts as rotated.
                if (verts.Count == 4 && cProductDto.angle % 360 != 0)
                {

                    try
                    {
                        // Each corner index is ranked by x in p1dics and by y in p2dics; ElementAt
                        // later reads these ranks in the dictionaries' enumeration order.
                        Dictionary<int, Vector2> perOne = new Dictionary<int, Vector2>();
                        Dictionary<int, Vector2> perTwo = new Dictionary<int, Vector2>();
                        for (int i = 0; i < verts.Count; i++)
                        {
                            Vector2 itemV2 = verts[i];
                            perOne.Add(i, itemV2);
                            perTwo.Add(i, itemV2);
                        }
                        Dictionary<int, Vector2> p1dics = perOne.OrderBy(p => p.Value.x).ToDictionary(p => p.Key, o => o.Value);
                        Dictionary<int, Vector2> p2dics = perTwo.OrderBy(p => p.Value.y).ToDictionary(p => p.Key, o => o.Value);

                        int p13Key1 = p1dics.Keys.ElementAt(0);
                        int p13Key2 = p1dics.Keys.ElementAt(3);

                        float p13Length = Mathf.Abs(p1dics[p13Key2].x - p1dics[p13Key1].x); 
                        int p14Key1 = p2dics.Keys.ElementAt(0);
                        int p14Key2 = p2dics.Keys.ElementAt(3);
                        float p14Width = Mathf.Abs(p2dics[p14Key2].y - p2dics[p14Key1].y);

                        Dictionary<int, int> verticesOrderDics = new Dictionary<int, int>();
                        int ind1 = 0;
                        int ind2 = 0;

                        // A corner's score is its x rank plus its y rank. Example: corners P0
                        // (0,2), P1 (3,0), P2 (5,3), P3 (2,5) have x ranks 0, 2, 3, 1 and y ranks
                        // 1, 0, 2, 3, giving scores 1, 2, 5, 4.
                        foreach (var item1 in p1dics.Keys)
                        {
                            ind2 = ind1;
                            int indexb = 0;
                            foreach (var item2 in p2dics.Keys)
                            {
                                if (item1 == item2)
                                {
                                    ind2 = ind2 + indexb;
                                    break;
                                }
                                indexb++;
                            }


                            verticesOrderDics.Add(item1, ind2);
                            ind1++;
                        }




                        // The lowest score becomes tN1; in the example that is P0 (0,2).
                        verticesOrderDics = verticesOrderDics.OrderBy(p => p.Value).ToDictionary(p => p.Key, o => o.Value);
                        int key1 = verticesOrderDics.Keys.ElementAt(0);
                        tN1 = verts[key1];
                        p1dics.Remove(key1);
                        p2dics.Remove(key1);


                        // The remaining corner with the smallest x becomes tN3, and then the
                        // remaining one with the smallest y becomes tN4. In the example these are
                        // P3 (2,5) and P1 (3,0), which leaves P2 (5,3) as tN2.
                        int key2 = p1dics.Keys.ElementAt(0);
                        tN3 = verts[key2];
                        p1dics.Remove(key2);
                        p2dics.Remove(key2);

                        int key3 = p2dics.Keys.ElementAt(0);
                        tN4 = verts[key3];
                        p1dics.Remove(key3);
                        p2dics.Remove(key3);

                        int key4 = p2dics.Keys.ElementAt(0);
                        tN2 = verts[key4];
                        perOne.Clear();
                        perTwo.Clear();
                        p1dics.Clear();
                        p2dics.Clear();
                        verticesOrderDics.Clear();
                    }
                    catch (System.Exception)
                    {
                        // If anything in the ordering throws, the axis-aligned bounds corners are
                        // used again.
                        tN1 = (Vector2)drawRoomScript.houseParent.transform.InverseTransformPoint(furCol.bounds.min);
                        tN2 = (Vector2)drawRoomScript.houseParent.transform.InverseTransformPoint(furCol.bounds.max);
                        tN3 = new Vector2(tN1.x, tN2.y);
                        tN4 = new Vector2(tN2.x, tN1.y);
                    }

                }
                // cProWall stays zero unless two intersecting walls share an end point; the two-
                // and three-corner pushes below run only while it is zero.
                Vector2 cProWall = new Vector2();
                List<Vector2> tNewList = new List<Vector2>();
                tNewList.Add(tN3);
                tNewList.Add(tN1);
                tNewList.Add(tN4);
                tNewList.Add(tN2);
                // Corners are listed as tN3, tN1, tN4, tN2. In the axis-aligned case that is
                // (min.x,max.y), (min.x,min.y), (max.x,min.y), (max.x,max.y), which goes round the
                // box counter-clockwise in a y-up plane.
                Dest.Math.Polygon2 p2 = new Dest.Math.Polygon2(tNewList.ToArray());
                p2.UpdateEdges();

                RoomDto roomDG = null;
                // An existing RoomDtoGuid on the product wins over the corner lookups below.
                if (cProductDto.RoomDtoGuid != null && cProductDto.RoomDtoGuid != "")
                {
                    roomDG = ShareMethods.GetRoomDtoDataByGUID(cProductDto.RoomDtoGuid);
                }
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("checkFurnitureIsAdsorbentWall  2 ");

                // GetLoactionInRoomInside gives a room GUID or null for each corner. When the
                // product has no room, the first corner in tN1, tN2, tN3, tN4 order that lies in a
                // room sets it, and the GUID is written back to the product.
                string tv1 = ShareMethods.GetLoactionInRoomInside(tN1);
                string tv2 = ShareMethods.GetLoactionInRoomInside(tN2);
                string tv3 = ShareMethods.GetLoactionInRoomInside(tN3);
                string tv4 = ShareMethods.GetLoactionInRoomInside(tN4);
                if (roomDG == null)
                {
                    if (tv1 != null || tv2 != null || tv3 != null || tv4 != null)
                    {
                        if (tv1 != null)
                        {
                            cProductDto.RoomDtoGuid = tv1;
                            roomDG = ShareMethods.GetRoomDtoDataByGUID(tv1);
                        }
                        else if (tv2 != null)
                        {
                            cProductDto.RoomDtoGuid = tv2;
                            roomDG = ShareMethods.GetRoomDtoDataByGUID(tv2);
                        }
                        else if (tv3 != null)
                        {
                            cProductDto.RoomDtoGuid = tv3;
                            roomDG = ShareMethods.GetRoomDtoDataByGUID(tv3);
                        }
                        else if (tv4 != null)
                        {
                            cProductDto.RoomDtoGuid = tv4;
                            roomDG = ShareMethods.GetRoomDtoDataByGUID(tv4);
                        }
                    }
                }
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("checkFurnitureIsAdsorbentWall  3 ");
                // Default result: the product stays where it is unless a push case below changes
                // it.
                Vector3 moveEndV3 = proObj.transform.localPosition;

                if (roomDG != null)
                {


                    Vector2 firstV2 = Vector2.zero;
                    Vector2 secondV2 = Vector2.zero;

                    bool selectFirst = true;
                    float minDistance = 0;
                    float minDistanceRight = 0;
                    bool isFirstDistance = true;
                    bool isFirstDistanceRight = true;
                    RoomWallDto minWallFromRight = null;
                    RoomWallDto minWallFromLeft = null;
                    float minWallFromRightThickness = 5;
                    float minWallFromLeftThickness = 5;
                    // Only walls of the product's room are tested. Each one becomes a thickened
                    // polygon from getp, stored in reversed vertex order, and is checked for
                    // overlap with the footprint.
                    List<RoomWallDto> roominside = DrawHouseImage.current.GetInRoomWall(roomDG);
                    foreach (var item in roominside)
                    {
                        string guid = item.gUID;
                        if (item != null && item.DeleteStatus != 1)
                        {
                            RoomPointDto beginV2 = null;
                            RoomPointDto endV2 = null;
                            ShareMethods.GetWallBeginAndEndPoint(item, out beginV2, out endV2);
                            if (beginV2 != null && endV2 != null)
                            {
                                Vector2 begin = new Vector2((float)beginV2.x, (float)beginV2.y);
                                Vector2 end = new Vector2((float)endV2.x, (float)endV2.y);
                                // getp builds the wall polygon from its two end points and
                                // thickness.
                                Vector2[] vert = DrawRoomScript.drawRoomScript.shareMathD.getp(begin, end, (float)item.thickness);

                                int ii = vert.Length - 1;

                                Vector2[] newVert = new Vector2[vert.Length];
                                foreach (var item1 in vert)
                                {
                                    newVert[ii] = item1;
                                    ii--;
                                }

                                Dest.Math.Polygon2 pl = new Dest.Math.Polygon2(newVert);

                                pl.UpdateEdges();

                                if (Dest.Math.Intersection.TestConvexPolygon2ConvexPolygon2(p2, pl))
                                {
                                    // The absolute integer wall angle sorts walls. Under 45,
                                    // between 135 and 225, or over 315 counts as running along x,
                                    // and the distance is measured in y; anything else runs along
                                    // y, with distance in x. The boundaries 45, 135, 225 and 315
                                    // fall in the second class. Example: −170 → 170 → x-running;
                                    // 90 → y-running.
                                    int directionType = Mathf.Abs((int)(ShareMethods.GetWallAngle(item, null)));
                                    if ((directionType < 45 || (directionType < 225 && directionType > 135) || directionType > 315))
                                    {
                                        bool pointIntersection = false;
                                        Vector2 pointIntersectionV2 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(begin,
                                                                                                            end,
                                                                                                            proV2,
                                                                                                            out pointIntersection);
                                        // For x-running walls only the y gap between the product
                                        // centre and its foot counts. The nearest such wall (ties
                                        // keep the first) and its thickness go into the
                                        // ...FromRight variables.
                                        float distance = Mathf.Abs(proV2.y - pointIntersectionV2.y);
                                        if (isFirstDistance)
                                        {
                                            isFirstDistance = false;
                                            minDistance = distance;
                                            minWallFromRight = item;
                                            minWallFromRightThickness = (float)item.thickness;
                                        }
                                        else
                                        {
                                            if (distance < minDistance)
                                            {
                                                minDistance = distance;
                                                minWallFromRight = item;
                                                minWallFromRightThickness = (float)item.thickness;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        bool pointIntersection = false;
                                        Vector2 pointIntersectionV2 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(begin,
                                                                                                            end,
                                                                                                            proV2,
                                                                                                            out pointIntersection);
                                        // For y-running walls only the x gap counts, and the
                                        // nearest goes into the ...FromLeft variables.
                                        float distance = Mathf.Abs(proV2.x - pointIntersectionV2.x);
                                        if (isFirstDistanceRight)
                                        {
                                            isFirstDistanceRight = false;
                                            minDistanceRight = distance;
                                            minWallFromLeft = item;
                                            minWallFromLeftThickness = (float)item.thickness;
                                        }
                                        else
                                        {
                                            if (distance < minDistanceRight)
                                            {
                                                minDistanceRight = distance;
                                                minWallFromLeft = item;
                                                minWallFromLeftThickness = (float)item.thickness;
                                            }
                                        }
                                    }

                                    // The first intersecting wall's ends are remembered. For each
                                    // later intersecting wall, an end shared with that first wall
                                    // is stored in cProWall as a corner.
                                    if (selectFirst)
                                    {
                                        firstV2 = begin;
                                        secondV2 = end;
                                        selectFirst = false;
                                    }
                                    else
                                    {
                                        if (firstV2 == begin || secondV2 == begin)
                                        {
                                            cProWall = begin;
                                        }
                                        else if (firstV2 == end || secondV2 == end)
                                        {
                                            cProWall = end;
                                        }
                                    }
                                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("checkFurnitureIsAdsorbentWall  4 ");
                                }
                            }
                        }
                    }

                    // The push runs when any corner is outside the room or in another room. Every
                    // corner lands in exactly one of outpoint (null or another room) and
                    // innerpoint, so the counts always sum to four.
                    if (tv4 == null
                        || tv3 == null
                        || tv2 == null
                        || tv1 == null
                        || tv1 != roomDG.gUID
                        || tv2 != roomDG.gUID
                        || tv3 != roomDG.gUID
                        || tv4 != roomDG.gUID)
                    {
                        List<Vector2> outpoint = new List<Vector2>();
                        List<Vector2> innerpoint = new List<Vector2>();

                        if (tv1 != roomDG.gUID)
                        {
                            outpoint.Add(tN1);
                        }
                        else if (!string.IsNullOrEmpty(tv1) && tv1 == roomDG.gUID)
                        {
                            innerpoint.Add(tN1);
                        }
                        if (tv2 != roomDG.gUID)
                        {
                            outpoint.Add(tN2);
                        }
                        else if (!string.IsNullOrEmpty(tv2) && tv2 == roomDG.gUID)
                        {
                            innerpoint.Add(tN2);
                        }
                        if (tv3 != roomDG.gUID)
                        {
                            outpoint.Add(tN3);
                        }
                        else if (!string.IsNullOrEmpty(tv3) && tv3 == roomDG.gUID)
                        {
                            innerpoint.Add(tN3);
                        }
                        if (tv4 != roomDG.gUID)
                        {
                            outpoint.Add(tN4);
                        }
                        else if (!string.IsNullOrEmpty(tv4) && tv4 == roomDG.gUID)
                        {
                            innerpoint.Add(tN4);
                        }

                        // With one corner out, the centre moves away from the y-running wall if
                        // there is one, else from the x-running wall. A negative MoveTowards step
                        // moves away from the target, here by the corner's distance to the wall
                        // line plus the wall thickness. With all four corners out, nothing moves.
                        if (outpoint.Count == 1)
                        {
                            Vector2 outer1 = outpoint[0];
                            bool ifscc = false;
                            if (minWallFromLeft != null)
                            {
                                RoomPointDto beginV2 = null;
                                RoomPointDto endV2 = null;
                                ShareMethods.GetWallBeginAndEndPoint(minWallFromLeft, out beginV2, out endV2);
                                Vector2 begin = new Vector2((float)beginV2.x, (float)beginV2.y);
                                Vector2 end = new Vector2((float)endV2.x, (float)endV2.y);


                                Vector2 fromWallIntersection = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(begin,
                                                                                                                                    end,
                                                                                                                                    proV2,
                                                                                                                                    out ifscc);

                                Vector2 toWallIntersection = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(begin,
                                                                                                                                    end,
                                                                                                                                    outer1,
                                                                                                                                    out ifscc);

                                // Example: corner 12 past the wall's line and thickness 24 → the
                                // centre moves 36 further from its foot on the wall.
                                Vector2 tempV2 = Vector2.MoveTowards(proV2,
                                                                        fromWallIntersection,
                                                                        -(Vector2.Distance(toWallIntersection, outer1) + minWallFromLeftThickness));
                                moveEndV3 = new Vector3(tempV2.x, tempV2.y, proObj.transform.localPosition.z);
                            }
                            else if (minWallFromRight != null)
                            {
                                RoomPointDto beginV2 = null;
                                RoomPointDto endV2 = null;
                                ShareMethods.GetWallBeginAndEndPoint(minWallFromRight, out beginV2, out endV2);
                                Vector2 begin = new Vector2((float)beginV2.x, (float)beginV2.y);
                                Vector2 end = new Vector2((float)endV2.x, (float)endV2.y);


                                Vector2 fromWallIntersection = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(begin,
                                                                                                                                    end,
                                                                                                                                    proV2,
                                                                                                                                    out ifscc);

                                Vector2 toWallIntersection = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(begin,
                                                                                                                                    end,
                                                                                                                                    outer1,
                                                                                                                                    out ifscc);

                                Vector2 tempV2 = Vector2.MoveTowards(proV2,
                                                                        fromWallIntersection,
                                                                        -(Vector2.Distance(toWallIntersection, outer1) + minWallFromRightThickness));
                                moveEndV3 = new Vector3(tempV2.x, tempV2.y, proObj.transform.localPosition.z);
                            }
                        }
                        else if(outpoint.Count == 2 && innerpoint.Count == 2)
                        {
                            Vector2 innerPoint2 = innerpoint[0];
                            Vector2 innerPoint3 = innerpoint[1];
                            Vector2 innerCenter = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(innerPoint2, innerPoint3);
                            Vector2 outPoint2 = outpoint[0];
                            Vector2 outPoint3 = outpoint[1];
                            Vector2 outCenter = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(outPoint2, outPoint3);
                            // The y-running wall is preferred; when neither wall was found, both
                            // end points stay null and nothing moves.
                            if (cProWall == Vector2.zero)
                            {
                                RoomPointDto beginV2 = null;
                                RoomPointDto endV2 = null;
                                if (minWallFromLeft != null)
                                {
                                    ShareMethods.GetWallBeginAndEndPoint(minWallFromLeft, out beginV2, out endV2);
                                }                                
                                else if (minWallFromRight != null)
                                {
                                    ShareMethods.GetWallBeginAndEndPoint(minWallFromRight, out beginV2, out endV2);
                                }
                                if (beginV2 != null && endV2 != null)
                                {
                                    bool ifscc = false;
                                    Vector2 begin = new Vector2((float)beginV2.x, (float)beginV2.y);
                                    Vector2 end = new Vector2((float)endV2.x, (float)endV2.y);
                                    float maxDistance = 0;
                                    foreach (var item in outpoint)
                                    {
                                        Vector2 toWallIntersection = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(begin,
                                                                                                                                          end,
                                                                                                                                          item,
                                                                                                                                          out ifscc);
                                        if (Vector2.Distance(item, toWallIntersection) > maxDistance)
                                        {
                                            maxDistance = Vector2.Distance(item, toWallIntersection);
                                        }
                                    }
                                    Vector2 wallIntersection = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(begin,
                                                                                                                                    end,
                                                                                                                                    proV2,
                                                                                                                                    out ifscc);
                                    if (minWallFromLeft != null)
                                    {
                                        maxDistance += minWallFromLeftThickness;
                                    }
                                    else if (minWallFromRight != null)
                                    {
                                        maxDistance += minWallFromRightThickness;
                                    }
                                    // With the centre inside the room it moves away from its foot
                                    // by the full distance. Example: farthest corner 20 and
                                    // thickness 10 → 30.
                                    if (ShareMethods.GetLoactionInRoomInside(proV2) == roomDG.gUID)
                                    {
                                        moveEndV3 = Vector2.MoveTowards(proV2,
                                                                            wallIntersection,
                                                                            -maxDistance);
                                    }
                                    else
                                    {
                                        // With the centre outside, it is placed beyond the foot,
                                        // on the side away from its old spot, at maxDistance minus
                                        // its old distance. Example: maxDistance 30, centre 10
                                        // from the foot → it ends 20 past the foot.
                                        moveEndV3 = Vector2.MoveTowards(wallIntersection,
                                                                        proV2,
                                                                        -(maxDistance - Vector2.Distance(wallIntersection, proV2)));
                                    }
                                    moveEndV3 = new Vector3(moveEndV3.x, moveEndV3.y, proObj.transform.localPosition.z);
                                }
                            }
                            
                        }
                        else if (outpoint.Count == 3 && innerpoint.Count == 1)
                        {
                            bool ifscc = false;

                            if (cProWall == Vector2.zero)
                            {
                                RoomPointDto beginV2 = null;
                                RoomPointDto endV2 = null;
                                if (minWallFromLeft != null)
                                {
                                    ShareMethods.GetWallBeginAndEndPoint(minWallFromLeft, out beginV2, out endV2);
                                    Vector2 begin = new Vector2((float)beginV2.x, (float)beginV2.y);
                                    Vector2 end = new Vector2((float)endV2.x, (float)endV2.y);


                                    Vector2 fromWallIntersection = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(begin,
                                                                                                                                        end,
                                                                                                                                        proV2,
                                                                                                                                        out ifscc);
                                    float maxDistance = 0;
                                    foreach (var item in outpoint)
                                    {
                                        Vector2 toWallIntersection = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(begin,
                                                                                                                                          end,
                                                                                                                                          item,
                                                                                                                                          out ifscc);
                                        if (Vector2.Distance(item, toWallIntersection) > maxDistance)
                                        {
                                            maxDistance = Vector2.Distance(item, toWallIntersection);
                                        }
                                    }
                                    
                                    // Example: farthest corner 80, centre 30 from the foot,
                                    // thickness 24 → 74 beyond the foot, opposite the old centre.
                                    maxDistance = maxDistance - Vector2.Distance(proV2, fromWallIntersection) + minWallFromLeftThickness;
                                    Vector2 tempV2 = Vector2.MoveTowards(fromWallIntersection,
                                                                            proV2,
                                                                            -maxDistance);
                                    moveEndV3 = new Vector3(tempV2.x, tempV2.y, proObj.transform.localPosition.z);
                                }
                                else if (minWallFromRight != null)
                                {
                                    ShareMethods.GetWallBeginAndEndPoint(minWallFromRight, out beginV2, out endV2);
                                    Vector2 begin = new Vector2((float)beginV2.x, (float)beginV2.y);
                                    Vector2 end = new Vector2((float)endV2.x, (float)endV2.y);

                                    Vector2 fromWallIntersection = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(begin,
                                                                                                                                        end,
                                                                                                                                        proV2,
                                                                                                                                        out ifscc);
                                    float maxDistance = 0;
                                    foreach (var item in outpoint)
                                    {
                                        Vector2 toWallIntersection = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(begin,
                                                                                                                                          end,
                                                                                                                                          item,
                                                                                                                                          out ifscc);
                                        if (Vector2.Distance(item, toWallIntersection) > maxDistance)
                                        {
                                            maxDistance = Vector2.Distance(item, toWallIntersection);
                                        }
                                    }
                                    
                                    maxDistance = maxDistance - Vector2.Distance(proV2, fromWallIntersection) + minWallFromRightThickness;
                                    Vector2 tempV2 = Vector2.MoveTowards(fromWallIntersection,
                                                                            proV2,
                                                                            -maxDistance);
                                    moveEndV3 = new Vector3(tempV2.x, tempV2.y, proObj.transform.localPosition.z);
                                }
                            }

                        }
                    }
                }

                // A second frame-end wait comes before the write; the position is written and the
                // wall sizes refreshed even when no push was computed.
                yield return new WaitForEndOfFrame();

                proObj.transform.localPosition = moveEndV3;
                DrawLineTo2D.current.refreshWallSize(Vector2.zero, true);
            }
            // The coordinate is written as "x_y" from the local position whether or not the object
            // had a BoxCollider.
            cProductDto.coordinate = proObj.transform.localPosition.x + "_" + proObj.transform.localPosition.y;

            FurnitureSize2D.Instance.SetFurnitureLabel(proObj.transform, true);

            // The 3D object gets x/exceptNum and z = y/exceptNum, keeping its own height.
            if (_3dObj != null)
            {
                _3dObj.transform.localPosition = new Vector3((float)(proObj.transform.localPosition.x / ShareMethods.exceptNum),
                                                            _3dObj.transform.localPosition.y,
                                                            (float)(proObj.transform.localPosition.y / ShareMethods.exceptNum));
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("checkFurnitureIsAdsorbentWall  end ");
        }
    }

    /// <summary>
    /// 家具移动结束
    /// </summary>
    /// <param name="proObj"></param>
    /// <param name="is3D">false:2D，true：3D</param>
    public void MoveProductEnd(GameObject proObj, bool is3D = false)
    {
        // Finishes a furniture move from 2D or 3D. It syncs the data coordinate and room, mirrors
        // the position into the other view, and moves linked objects for defaultZhuZi. In 2D it
        // starts the wall push coroutine; in 3D it sets stacking height. It then scans other
        // products with the same tag for overlap, raising an align prompt on the first hit, and
        // finally files the product under the room that contains it.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MoveProductEnd  start ");
        if (proObj == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("MoveProductEnd begin");
        GameObject object2d = null;
        RoomProductDto proData = null;
        ProduceSortList myProSort = ProduceSortList.defaultCommon;
        // In 2D, proObj is the 2D object itself and carries FurnitureInfo3D directly.
        if (is3D == false)
        {
            ShareMethods.shareMethods.AddLogStrMessage("MoveProductEnd !is3D");
            object2d = proObj;
            if (proObj.GetComponent<FurnitureInfo3D>() != null)
            {
                ShareMethods.shareMethods.AddLogStrMessage("MoveProductEnd !is3D 111");
                FurnitureInfo3D info = proObj.GetComponent<FurnitureInfo3D>();
                // Stored so that SetFurnitureAlignLocation can act on this product after the align
                // prompt.
                moveFurData = info;
                RoomProductDto tempProDto = ShareMethods.GetProductDataByGUID(info.myProGUID);
                if (tempProDto != null)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("MoveProductEnd !is3D 222");
                    // The old coordinate is parsed before it is overwritten and needs two '_'
                    // parts. If parsing fails, oldProV2 stays zero and the offset passed below
                    // becomes the whole new position.
                    string[] coordinateC = tempProDto.coordinate.Split('_');
                    Vector2 oldProV2 = Vector2.zero;
                    float x = 0f;
                    float y = 0f;
                    if (float.TryParse(coordinateC[0], out x) && float.TryParse(coordinateC[1], out y))
                    {
                        oldProV2 = new Vector2(x, y);
                    }
                    // The data coordinate takes the 2D local x and y at once, before any wall
                    // push.
                    tempProDto.coordinate = proObj.transform.localPosition.x + "_" + proObj.transform.localPosition.y;
                    GameObject obj3d = ShareMethods.GetProduct3DGObj(info.myProGUID);
                    if (obj3d != null)
                    {
                        obj3d.transform.localPosition = new Vector3((float)(proObj.transform.localPosition.x / ShareMethods.exceptNum),
                                                                        obj3d.transform.localPosition.y,
                                                                        (float)(proObj.transform.localPosition.y / ShareMethods.exceptNum));
                        // The first child of the 3D object is passed on as dingxian3D, so the 3D
                        // object must have at least one child.
                        GameObject dingxian3D = obj3d.transform.GetChild(0).gameObject;

                        DownloadAndCreateAssect.downloadAndCreateAssect.CreateTiJiaoXianAndDingXianByRoomProDto(tempProDto, dingxian3D);

                        // Offset in 3D units is (new − old)/exceptNum, applied as x and z.
                        // Example: a 60-unit move in 2D x becomes (60/exceptNum, 0, 0).
                        Vector2 differenceV2 = (new Vector2(proObj.transform.localPosition.x, proObj.transform.localPosition.y) - oldProV2) / ShareMethods.exceptNum;
                        DownloadAndCreateAssect.downloadAndCreateAssect.MoveProDtoObjOnZhuZi(tempProDto, dingxian3D, new Vector3(differenceV2.x, 0, differenceV2.y));
                        DownloadAndCreateAssect.downloadAndCreateAssect.CreateYaoXianGObjToZhuZi(tempProDto);
                    }
                    // The room is reassigned from the new 2D position; outside every room it
                    // becomes an empty string, not null.
                    string loc = ShareMethods.GetLoactionInRoomInside(new Vector2(proObj.transform.localPosition.x, proObj.transform.localPosition.y));
                    if (loc != null)
                    {
                        tempProDto.RoomDtoGuid = loc;
                    }
                    else
                    {
                        tempProDto.RoomDtoGuid = "";
                    }

                    proData = tempProDto;
                    myProSort = info.myProSort;
                    // StartCoroutine runs the coroutine only up to its first frame-end wait, so
                    // the overlap scan below still sees the coordinate from before any wall push.
                    StartCoroutine(checkFurnitureIsAdsorbentWall(proObj, tempProDto, obj3d, oldProV2));
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("MoveProductEnd !is3D end");
        }
        else if (is3D)
        {
            ShareMethods.shareMethods.AddLogStrMessage("MoveProductEnd is3D");
            // In 3D, proObj is part of the 3D product; the node from CHouse3D_Drag.getXNT carries
            // the FurnitureInfo3D.
            GameObject groupNode = CHouse3D_Drag.getXNT(proObj);
            if (groupNode != null)
            {
                FurnitureInfo3D info = groupNode.GetComponent<FurnitureInfo3D>();
                if (info != null)
                {
                    moveFurData = info;
                    object2d = ShareMethods.GetProductGObj(info.myProGUID);
                    //3维移动完回调事件

                    Vector3 sview = proObj.transform.localPosition;
                    RoomProductDto tempProDto = ShareMethods.GetProductDataByGUID(info.myProGUID);
                    if (tempProDto != null)
                    {
                        if (object2d != null)
                        {
                            // 3D local x and z times exceptNum become 2D x and y, the inverse of
                            // the division used elsewhere. The coordinate is written even when no
                            // 2D object exists.
                            object2d.transform.localPosition = new Vector3(sview.x * ShareMethods.exceptNum, sview.z * ShareMethods.exceptNum,
                                                                            object2d.transform.localPosition.z);
                            tempProDto.coordinate = (sview.x * ShareMethods.exceptNum) + "_" + (sview.z * ShareMethods.exceptNum);

                            FurnitureSize2D.Instance.SetFurnitureLabel(object2d.transform, true);
                        }
                        else
                        {
                            tempProDto.coordinate = (sview.x * ShareMethods.exceptNum) + "_" + (sview.z * ShareMethods.exceptNum);
                        }
                        // Room assignment follows the converted position, with an empty string
                        // when it lies outside every room.
                        string tv = ShareMethods.GetLoactionInRoomInside(new Vector2(sview.x * ShareMethods.exceptNum, sview.z * ShareMethods.exceptNum));
                        if (tv != null)
                        {
                            tempProDto.RoomDtoGuid = tv;
                        }
                        else
                        {
                            tempProDto.RoomDtoGuid = "";
                        }
                        // A product with a BeddingGUID carries its linked record along, copying
                        // room and coordinate.
                        if (!string.IsNullOrEmpty(tempProDto.BeddingGUID))
                        {
                            RoomProductDto bedding = ShareMethods.GetProductDataByGUID(tempProDto.BeddingGUID);
                            if (bedding != null)
                            {
                                bedding.RoomDtoGuid = tempProDto.RoomDtoGuid;
                                bedding.coordinate = tempProDto.coordinate;
                            }
                        }
                        proData = tempProDto;
                        myProSort = info.myProSort;
                        // Height and support links are updated before the cabinet collider check
                        // runs on the new data.
                        SetHeightForMoveProductEnd(proObj, is3D);

                        // 检测家具是否重叠
                        CheckCabinetCollider.checkCurDragCabinetCollider(tempProDto);


                    }
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("MoveProductEnd is3D end");
        }
        // The overlap scan is skipped for movers of sort defaultShiPinID or defaultDiaoDing.
        if (proData != null && myProSort != ProduceSortList.defaultShiPinID && myProSort != ProduceSortList.defaultDiaoDing)
        {
            //家具对齐
            ShareMethods.shareMethods.AddLogStrMessage("MoveProductEnd product xifu");

            string[] _realSizeC = proData.realSize.Split('_');
            string[] _coordinateC = proData.coordinate.Split('_');
            float cprLocationX = (float)Convert.ToDouble(_coordinateC[0]);
            float cprLocationY = (float)Convert.ToDouble(_coordinateC[1]);
            float cprRealSizeX = (float)Convert.ToDouble(_realSizeC[0]);
            float cprRealSizeY = (float)Convert.ToDouble(_realSizeC[1]);
            // Footprints are rotated rectangles of realSize/furnitureScale plus 5 on each side
            // length, centred on the coordinate, at angle 2π(360 − angle)/360.
            List<Vector2> vertsMoveObj = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(cprRealSizeX / ShareMethods.furnitureScale + 5
                                                                                                            , cprRealSizeY / ShareMethods.furnitureScale + 5
                                                                                                        , new Vector2(cprLocationX, cprLocationY)
                                                                                                        , 2 * Mathf.PI * (360f - (float)proData.angle) / 360f);

            bool ifIntersection = false;

            // The product IDs of all other live products are gathered first so that
            // fnGetProductSort resolves every sort in one call.
            List<string> orderInRooms = new List<string>();

            foreach (var item in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (item.DeleteStatus != 1)
                {
                    if (item.gUID == proData.gUID)
                    {

                    }
                    else
                    {
                        orderInRooms.Add(item.productID);
                    }
                }
            }
            // The indexer below throws if a product ID is missing from this result.
            Dictionary<string, ProduceSortList> productSorts = GlobalObject.houseAnchor.GetComponent<CSencesController>()
                                .fnGetProductSort(orderInRooms);
            foreach (var item in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (item.DeleteStatus != 1)
                {
                    if (item.gUID == proData.gUID)
                    {

                    }
                    else
                    {
                        ProduceSortList proSort = productSorts[item.productID];
                        // Only products whose TypeManager tag matches the mover's are compared.
                        // defaultDiaoDing products are passed over. Meeting a defaultShiPinID
                        // product (when the mover is not one), or a bed/bedding pairing, ends the
                        // whole scan with no alert.
                        if (TypeManager.getTag(proSort) == TypeManager.getTag(myProSort))
                        {
                            if (proSort == ProduceSortList.defaultDiaoDing)
                            {
                            }
                            else if (proSort == ProduceSortList.defaultShiPinID && myProSort != ProduceSortList.defaultShiPinID)
                            {
                                break;
                            }
                            else if ((proSort == ProduceSortList.defaultBedID) 
                                        && myProSort == ProduceSortList.defaultBeddingID)
                            {
                                break;
                            }
                            else if ((proSort == ProduceSortList.defaultBeddingID)
                                        && myProSort == ProduceSortList.defaultBedID)
                            {
                                break;
                            }
                            else
                            {
                                // The other product's rectangle is built the same way, from its
                                // own realSize, coordinate and angle.
                                string[] realSizeC = item.realSize.Split('_');
                                string[] coordinateC = item.coordinate.Split('_');
                                float itemCoordinateX = (float)Convert.ToDouble(coordinateC[0]);
                                float itemCoordinateY = (float)Convert.ToDouble(coordinateC[1]);
                                float itemRealSizeX = (float)Convert.ToDouble(realSizeC[0]);
                                float itemRealSizeY = (float)Convert.ToDouble(realSizeC[1]);
                                List<Vector2> vertsOrderinRoom = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(itemRealSizeX / ShareMethods.furnitureScale + 5
                                                                                                                                        , itemRealSizeY / ShareMethods.furnitureScale + 5
                                                                                                                                    , new Vector2(itemCoordinateX, itemCoordinateY)
                                                                                                                                    , 2 * Mathf.PI * (360f - (float)item.angle) / 360f);
                                // Overlap counts when any corner of one rectangle is reported as
                                // not outside the other, tested in both directions.
                                foreach (var item1 in vertsMoveObj)
                                {
                                    if (!ShareMethods.isInPolygonOuterByVecs(vertsOrderinRoom, item1))
                                    {
                                        ifIntersection = true;
                                        break;
                                    }
                                }
                                if (!ifIntersection)
                                {
                                    foreach (var item1 in vertsOrderinRoom)
                                    {
                                        if (!ShareMethods.isInPolygonOuterByVecs(vertsMoveObj, item1))
                                        {
                                            ifIntersection = true;
                                            break;
                                        }
                                    }
                                }

                                // The first overlapping product becomes intersectReferDto and
                                // triggers fnFurnitureAlignAlert, and the scan stops there.
                                if (ifIntersection)
                                {
                                    intersectReferDto = item;
                                    GlobalObject.houseAnchor.GetComponent<CSencesController>().fnFurnitureAlignAlert();
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("MoveProductEnd product end");
        }
        // For a defaultZhuZi product moved in 3D, the linked objects are rebuilt and moved by the
        // world offset since CHouse3D_Drag.lastPosition.
        if (is3D && proData != null && myProSort == ProduceSortList.defaultZhuZi)
        {
            ShareMethods.shareMethods.AddLogStrMessage("MoveProductEnd ProduceSortList.defaultZhuZi");
            GameObject obj3d = ShareMethods.GetProduct3DGObj(proData.gUID);
            if (obj3d != null && obj3d.transform.GetChild(0) != null)
            {
                GameObject dingxian3D = obj3d.transform.GetChild(0).gameObject;

                DownloadAndCreateAssect.downloadAndCreateAssect.CreateTiJiaoXianAndDingXianByRoomProDto(proData, dingxian3D);

                // The offset is the current world position minus CHouse3D_Drag.lastPosition.
                Vector3 differenceV3 = obj3d.transform.position - CHouse3D_Drag.lastPosition;



                DownloadAndCreateAssect.downloadAndCreateAssect.MoveProDtoObjOnZhuZi(proData, dingxian3D, differenceV3);
                DownloadAndCreateAssect.downloadAndCreateAssect.CreateYaoXianGObjToZhuZi(proData);
            }
        }
        // In 3D mode object2d is the 2D object found by GUID, so room membership uses the 2D name
        // in both modes.
        if (object2d != null)
        {
            SetProductInRoom(object2d);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MoveProductEnd  end ");
    }

    /// <summary>
    /// 设置家具对齐时家具的位置
    /// </summary>
    public void SetFurnitureAlignLocation()
    {
        // Runs after an align prompt. It moves the product in moveFurData so its centre sits on an
        // edge of an enlarged box around intersectReferDto, then writes that point to the data
        // coordinate, the 2D object and the 3D object. intersectReferDto and the product's data
        // record must exist.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetFurnitureAlignLocation  start ");
        if (moveFurData == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetFurnitureAlignLocation  1 ");
        RoomProductDto proData = ShareMethods.GetProductDataByGUID(moveFurData.myProGUID);
        GameObject pro3d = ShareMethods.GetProduct3DGObj(moveFurData.myProGUID);

        string[] _realSizeC = proData.realSize.Split('_');
        string[] _coordinateC = proData.coordinate.Split('_');
        float cprLocationX = (float)Convert.ToDouble(_coordinateC[0]);
        float cprLocationY = (float)Convert.ToDouble(_coordinateC[1]);
        float cprRealSizeX = (float)Convert.ToDouble(_realSizeC[0]);
        float cprRealSizeY = (float)Convert.ToDouble(_realSizeC[1]);
        // The mover's rotated rectangle here has no +5 margin; its axis-aligned extent is
        // collected next.
        List<Vector2> vertsMoveObj = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(cprRealSizeX / ShareMethods.furnitureScale, cprRealSizeY / ShareMethods.furnitureScale
                                                                                                        , new Vector2(cprLocationX, cprLocationY)
                                                                                                        , 2 * Mathf.PI * (360f - (float)proData.angle) / 360f);
        // Minimum and maximum x and y over the four corners give the mover's axis-aligned width
        // and height.
        float cPMinX = vertsMoveObj[0].x;
        float cPMaxX = vertsMoveObj[0].x;
        float cPMinY = vertsMoveObj[0].y;
        float cPMaxY = vertsMoveObj[0].y;
        foreach (var item in vertsMoveObj)
        {
            if (item.x > cPMaxX)
            {
                cPMaxX = item.x;
            }
            if (item.x < cPMinX)
            {
                cPMinX = item.x;
            }
            if (item.y > cPMaxY)
            {
                cPMaxY = item.y;
            }
            if (item.y < cPMinY)
            {
                cPMinY = item.y;
            }
        }

        // The reference's centre comes from its coordinate string, and its size from its realSize.
        string[] moveObjRealSizeC = intersectReferDto.realSize.Split('_');
        string[] moveCoordinateC = intersectReferDto.coordinate.Split('_');
        float cprMoveObjRealSizeX = (float)Convert.ToDouble(moveCoordinateC[0]);
        float cprMoveObjRealSizeY = (float)Convert.ToDouble(moveCoordinateC[1]);
        float moveProRealSizeX = (float)Convert.ToDouble(moveObjRealSizeC[0]);
        float moveProRealSizeY = (float)Convert.ToDouble(moveObjRealSizeC[1]);
        // The reference's rectangle is grown by the mover's full extent, so the mover's centre on
        // its edge leaves the two footprints touching. Example: reference 200 wide, mover 100
        // wide, both unrotated → edges lie 150 from the reference centre, which is 100 + 50.
        List<Vector2> vertsMoveObjAfter = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(moveProRealSizeX / ShareMethods.furnitureScale + Mathf.Abs(cPMaxX - cPMinX)
                                                                                                        , moveProRealSizeY / ShareMethods.furnitureScale + Mathf.Abs(cPMaxY - cPMinY)
                                                                                                        , new Vector2(cprMoveObjRealSizeX, cprMoveObjRealSizeY)
                                                                                                        , 2 * Mathf.PI * (360f - (float)intersectReferDto.angle) / 360f);

        float cPMinXAfter = vertsMoveObjAfter[0].x;
        float cPMaxXAfter = vertsMoveObjAfter[0].x;
        float cPMinYAfter = vertsMoveObjAfter[0].y;
        float cPMaxYAfter = vertsMoveObjAfter[0].y;
        foreach (var item in vertsMoveObjAfter)
        {
            if (item.x > cPMaxXAfter)
            {
                cPMaxXAfter = item.x;
            }
            if (item.x < cPMinXAfter)
            {
                cPMinXAfter = item.x;
            }
            if (item.y > cPMaxYAfter)
            {
                cPMaxYAfter = item.y;
            }
            if (item.y < cPMinYAfter)
            {
                cPMinYAfter = item.y;
            }
        }


        // The grown shape is reduced to its axis-aligned box, with corners listed round the box;
        // each edge pairs a corner with the next, wrapping from the last to the first.
        List<Vector2> newVertV2 = new List<Vector2>();
        newVertV2.Add(new Vector2(cPMinXAfter, cPMinYAfter));
        newVertV2.Add(new Vector2(cPMinXAfter, cPMaxYAfter));
        newVertV2.Add(new Vector2(cPMaxXAfter, cPMaxYAfter));
        newVertV2.Add(new Vector2(cPMaxXAfter, cPMinYAfter));


        // The edge with the smallest point-to-line distance from the mover's centre wins, ties
        // keeping the earlier edge. The foot on that edge's extended line becomes the new centre.
        float minDistance = 1000000f;
        Vector2 minV2 = new Vector2();
        for (int i = 0; i < newVertV2.Count; i++)
        {
            Vector2 begin = newVertV2[i];
            Vector2 end = new Vector2();
            if (i == newVertV2.Count - 1)
            {
                end = newVertV2[0];
            }
            else
            {
                end = newVertV2[i + 1];
            }
            float distanceT = DrawRoomScript.drawRoomScript.shareMathD.GetPointToLineDistance(begin, end, new Vector2(cprLocationX, cprLocationY));
            if (distanceT < minDistance)
            {
                minDistance = distanceT;

                bool isok = false;
                minV2 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPointExtensionCord(begin, end, 
                                                                                new Vector2(cprLocationX, cprLocationY), out isok);
            }
        }
        // The aligned point is written to the data as "x_y", to the 2D local position and, divided
        // by exceptNum, to the 3D x/z.
        proData.coordinate = minV2.x + "_" + minV2.y;
        GameObject object2d = ShareMethods.GetProductGObj(moveFurData.myProGUID);
        if (object2d != null)
        {
            object2d.transform.localPosition = new Vector3(minV2.x, minV2.y, object2d.transform.localPosition.z);
        }
        if (pro3d != null)
        {
            pro3d.transform.localPosition = new Vector3(minV2.x / ShareMethods.exceptNum, pro3d.transform.localPosition.y,
                                                            minV2.y / ShareMethods.exceptNum);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetFurnitureAlignLocation  end ");
    }
    /// <summary>
    /// 家具吸附
    /// </summary>
    public bool SetAdsorption(RoomProductDto product, RoomProductDto pro)
    {
        // Returns whether two products' footprints touch or overlap. Each footprint is
        // realSize/furnitureScale plus 5, rotated by its 2D object's local Z. Overlap means a
        // shared corner or a corner not outside the other rectangle; when neither fires, either
        // object's world x/z not outside the other rectangle also counts. Returns false when
        // either 2D object is missing.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetAdsorption  start  product ");
        GameObject gaTemp1 = ShareMethods.GetProductGObj(product.gUID);
        GameObject gaTemp2 = ShareMethods.GetProductGObj(pro.gUID);

        if (gaTemp1 == null || gaTemp2 == null)
        {
            return false;
        }

        // Both 2D objects are moved under houseAnchor so that localEulerAngles.z is read relative
        // to houseAnchor, then put back before returning; the parent setter keeps their world
        // pose.
        GameObject parent1 = gaTemp1.transform.parent.gameObject;
        GameObject parent2 = gaTemp2.transform.parent.gameObject;
        gaTemp1.transform.parent = GlobalObject.houseAnchor.transform;
        gaTemp2.transform.parent = GlobalObject.houseAnchor.transform;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetAdsorption  1");
        string[] _realSizeC = product.realSize.Split('_');
        string[] _coordinateC = product.coordinate.Split('_');
        float cprLocationX = float.Parse(_coordinateC[0]);
        float cprLocationY = float.Parse(_coordinateC[1]);
        float cprRealSizeX = (float)Convert.ToDouble(_realSizeC[0]);
        float cprRealSizeY = (float)Convert.ToDouble(_realSizeC[1]);
        // Unlike the other footprint builders, the angle here is the local Z itself, not 360 minus
        // the data angle.
        List<Vector2> verts1 = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(cprRealSizeX / ShareMethods.furnitureScale + 5, cprRealSizeY / ShareMethods.furnitureScale + 5
                                                                                                , new Vector2(cprLocationX, cprLocationY)
                                                                                                , 2 * Mathf.PI * gaTemp1.transform.localEulerAngles.z / 360f);
        bool ifshare = false;
        string[] _realSizeC1 = pro.realSize.Split('_');
        string[] _coordinateC1 = pro.coordinate.Split('_');
        float cprLocationX1 = float.Parse(_coordinateC1[0]);
        float cprLocationY1 = float.Parse(_coordinateC1[1]);
        float cprRealSizeX1 = (float)Convert.ToDouble(_realSizeC1[0]);
        float cprRealSizeY1 = (float)Convert.ToDouble(_realSizeC1[1]);
        List<Vector2> verts2 = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(cprRealSizeX1 / ShareMethods.furnitureScale + 5, cprRealSizeY1 / ShareMethods.furnitureScale + 5
                                                                                                , new Vector2(cprLocationX1, cprLocationY1)
                                                                                                , 2 * Mathf.PI * gaTemp2.transform.localEulerAngles.z / 360f);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetAdsorption 2");
        // The first shared or enclosed corner ends the test.
        foreach (var item in verts1)
        {
            if (verts2.Contains(item))
            {
                ifshare = true;
                break;
            }
            else
            {
                if (!ShareMethods.isInPolygonOuterByVecs(verts2, item))
                {
                    ifshare = true;
                    break;
                }
            }
        }
        if (!ifshare)
        {
            foreach (var item in verts2)
            {
                if (verts1.Contains(item))
                {
                    ifshare = true;
                    break;
                }
                else
                {
                    if (!ShareMethods.isInPolygonOuterByVecs(verts1, item))
                    {
                        ifshare = true;
                        break;
                    }
                }
            }
            // This fallback compares each 2D object's world x and z against the other footprint.
            if (!ShareMethods.isInPolygonOuterByVecs(verts2, new Vector2(gaTemp1.transform.position.x, gaTemp1.transform.position.z))
                || !ShareMethods.isInPolygonOuterByVecs(verts1, new Vector2(gaTemp2.transform.position.x, gaTemp2.transform.position.z)))
            {
                ifshare = true;
            }
        }


        // The original parents are restored; the world pose is unchanged by the round trip.
        gaTemp1.transform.parent = parent1.transform;
        gaTemp2.transform.parent = parent2.transform;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetAdsorption  end");
        return ifshare;
    }

    /// <summary>
    /// 家具移动结束时设置家具高度
    /// </summary>
    public void SetHeightForMoveProductEnd(GameObject cProObj, bool is3D)
    {
        // Acts only on products of sort defaultShiPinID. It finds products the moved one overlaps,
        // builds a target height from the support's 3D y plus its model height plus 2.8, and
        // probes down with raycasts from each footprint corner and the centre. It then updates the
        // support links. Other sorts are only logged.
        ShareMethods.shareMethods.AddLogStrMessage("SetHeightForMoveProductEnd  start");
        GameObject furniture = null;
        bool ifHillTable = false;
        //获取当前物体的信息
        FurnitureInfo3D proInfo = null;
        // In 2D the 3D object is looked up by the 2D object's GUID; in 3D cProObj is the 3D
        // object, and getXNT gives the node holding its info.
        if (!is3D)
        {
            furniture = ShareMethods.GetProduct3DGObj(cProObj.GetComponent<FurnitureInfo3D>().myProGUID);
            if (furniture != null)
            {
                proInfo = CHouse3D_Drag.getXNT(furniture).GetComponent<FurnitureInfo3D>();
            }
        }
        else
        {
            proInfo = CHouse3D_Drag.getXNT(cProObj).GetComponent<FurnitureInfo3D>();
            furniture = cProObj;
        }
        ShareMethods.shareMethods.AddLogStrMessage("SetHeightForMoveProductEnd  1");
        RoomProductDto productInfoDto = null;
        if (proInfo != null)
        {
            productInfoDto = ShareMethods.GetProductDataByGUID(proInfo.myProGUID);
            if (proInfo.myProSort == ProduceSortList.defaultShiPinID)
            {
                ifHillTable = true;
            }
            else
            {
                ifHillTable = false;
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("SetHeightForMoveProductEnd  2");
        if (ifHillTable && furniture != null)
        {
            //是矮柜
            Vector3 endPositionFurniture = new Vector3();
            List<Vector2> midPoints = new List<Vector2>();//中间点
            float length = 0f;
            float width = 0f;
            RoomProductDto beDragedFurnitureDto = null;
            List<RoomProductDto> bedragedForLanshizuoGUIDList = new List<RoomProductDto>();
            GameObject beDragedGO = null;
            RoomProductDto furnitureSetHeight = null;
            // Length and width come out in 3D units, either from realSize or from mesh and
            // collider bounds.
            GetProBoxcolliderMinAndMaxPoint(furniture, out length, out width);
            // 2D mode compares centre gaps; 3D mode delegates to SetAdsorption.
            bool _isOverlapProduct = isOverLapProduct(furniture, length, width, out beDragedFurnitureDto, out bedragedForLanshizuoGUIDList);//矮柜采用intersect，word采用Contains

            bool bydiaoding = false;
            if (_isOverlapProduct)
            {



                // beDragedFurnitureDto is the last overlapping product in list order and acts as
                // the support.
                if (beDragedFurnitureDto != null)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("SetHeightForMoveProductEnd  3");
                    furnitureSetHeight = beDragedFurnitureDto;
                    beDragedGO = ShareMethods.GetProduct3DGObj(beDragedFurnitureDto.gUID);

                    ProductModels pmodelDto = GlobalObject.houseAnchor.GetComponent<CSencesController>().fnGetProductModels(beDragedFurnitureDto.ModelID);
                    float z = 0f;

                    // When several supports were found, the tallest model height among them is
                    // used; otherwise the support's own model. Height is model
                    // Height/exceptNum/furnitureScale.
                    if (bedragedForLanshizuoGUIDList != null && bedragedForLanshizuoGUIDList.Count > 0)
                    {
                        for (int i = 0; i < bedragedForLanshizuoGUIDList.Count; i++)
                        {
                            ProductModels pmodelDto1 = GlobalObject.houseAnchor.GetComponent<CSencesController>().fnGetProductModels(bedragedForLanshizuoGUIDList[i].ModelID);

                            if (z < pmodelDto1.Height / ShareMethods.exceptNum / ShareMethods.furnitureScale)
                            {
                                z = (float)pmodelDto1.Height / ShareMethods.exceptNum / ShareMethods.furnitureScale;
                            }
                        }
                    }
                    else
                    {
                        z = (float)pmodelDto.Height / ShareMethods.exceptNum / ShareMethods.furnitureScale;
                    }




                    // Five probe points are used: the four rotated footprint corners around the 3D
                    // x/z plus the centre.
                    RoomProductDto dto = proInfo.GetMyProductDto();
                    if (dto != null)
                    {
                        string[] realSizeC = dto.realSize.Split('_');
                        float x = (float)Convert.ToDouble(realSizeC[0]);
                        float y = (float)Convert.ToDouble(realSizeC[1]);
                        // The footprint is realSize converted by furnitureScale and exceptNum,
                        // with angle 2π·angle/360.
                        midPoints = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(x / ShareMethods.furnitureScale / ShareMethods.exceptNum,
                                                                                                             y / ShareMethods.furnitureScale / ShareMethods.exceptNum,
                                                                                                             new Vector2(furniture.transform.position.x, furniture.transform.position.z),
                                                                                                             2 * Mathf.PI * (float)dto.angle / 360f);
                        // Probe height is the support's world y + z + 2.8; the probes start from
                        // there.
                        endPositionFurniture = new Vector3(furniture.transform.position.x,
                                                            beDragedGO.transform.position.y + z + 2.8f,
                                                            furniture.transform.position.z);
                        midPoints.Add(new Vector2(furniture.transform.position.x, furniture.transform.position.z));
                    }
                    ShareMethods.shareMethods.AddLogStrMessage("SetHeightForMoveProductEnd  4");

                }
                // 10000 means no furniture was hit under any probe.
                float floatTopY = 10000;
                foreach (var item in midPoints)
                {
                    Vector3 topRaycastVec3 = new Vector3(item.x,
                                                        endPositionFurniture.y,
                                                        item.y);
                    RaycastHit[] hits;
                    // Each ray runs 1000 down. Among hits tagged Furniture whose grandparent is
                    // not this furniture, the smallest drop from the origin is kept, and floatTopY
                    // takes the minimum over all probes.
                    hits = Physics.RaycastAll(topRaycastVec3, Vector3.down, 1000f);
                    if (hits.Length > 0)
                    {
                        float minDistance = 100000f;
                        foreach (var hi in hits)
                        {
                            // The grandparent test leaves out the moved furniture's own colliders
                            // by name.
                            if (hi.collider.CompareTag("Furniture"))
                            {
                                if (hi.collider.transform.parent != null)
                                {
                                    if (hi.collider.transform.parent.parent != null)
                                    {
                                        if (hi.collider.transform.parent.parent.name != furniture.name)
                                        {
                                            float topDistance = topRaycastVec3.y - hi.point.y;
                                            if (minDistance > topDistance)
                                            {
                                                minDistance = topDistance;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        if (floatTopY > minDistance)
                        {
                            floatTopY = minDistance;
                        }
                    }
                }
                ShareMethods.shareMethods.AddLogStrMessage("SetHeightForMoveProductEnd  5");
            }
            else
            {
                ShareMethods.shareMethods.AddLogStrMessage("SetHeightForMoveProductEnd  8");
                furnitureSetHeight = null;
            }
            // Support links change only when a data record was found for the moved product.
            if (productInfoDto != null)
            {
                if (!bydiaoding)
                {
                    //判断当前拖拽产品不是床上用品的时候更新相应的父节点
                    if (!string.IsNullOrEmpty(productInfoDto.BeddingGUID))
                    {
                    }
                    else
                    {
                        // Products with a BeddingGUID keep their links. Otherwise the product is
                        // added to the support's on-product list, or, with no support, removed
                        // from the list of the product named by its UpProductGUID.
                        if (furnitureSetHeight != null)
                        {
                            furnitureSetHeight.addProToOnProductGUIDList(productInfoDto);
                        }
                        else
                        {
                            RoomProductDto UpProductDtoData = ShareMethods.GetProductDataByGUID(productInfoDto.UpProductGUID);
                            if (UpProductDtoData != null)
                            {
                                UpProductDtoData.delProToOnProductGUIDList(productInfoDto);
                            }
                        }
                    }
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("SetHeightForMoveProductEnd  9");
        }
        else if (proInfo.myProSort == ProduceSortList.defaultDiaoDengID || proInfo.myProSort == ProduceSortList.defaultXiDingDengID)
        {
            ShareMethods.shareMethods.AddLogStrMessage("SetHeightForMoveProductEnd  10");
        }
        ShareMethods.shareMethods.AddLogStrMessage("SetHeightForMoveProductEnd  end");
    }

    /// <summary>
    /// 射线求交
    /// </summary>
    /// <param name="MeshFilters"></param>
    /// <param name="sermentA"></param>
    /// <param name="segmentB"></param>
    /// <param name="intersection"></param>
    /// <returns></returns>
    public float FindSegmentIntersectionFurnitureGObj(MeshFilter[] MeshFilters, Vector3 sermentA, Vector3 segmentB,
                                                        out bool intersection, bool isCheckDiaoDing = false)
    {
        // Tests a segment against every triangle of the given meshes in world space, skipping
        // meshes whose lowercased name contains Constance.FURNITURE_3D_XNT. It returns the highest
        // hit y, starting from 0, or with isCheckDiaoDing the lowest hit y, starting from 100. The
        // out flag reports whether any triangle was hit.
        intersection = false;
        Dest.Math.Segment3 segment3 = new Dest.Math.Segment3(sermentA, segmentB);//向量线段

        // Because of these start values, hits below 0 (or above 100 with isCheckDiaoDing) never
        // change the result, although intersection still becomes true.
        float tempFg = 0;
        if (isCheckDiaoDing)
        {
            tempFg = 100;
        }
        foreach (var mesh in MeshFilters)
        {
            if (mesh == null)
            {
                continue;
            }
            // Names are lowercased before the test, so the constant must be lowercase to match.
            if (mesh.name.ToLower().Contains(Constance.FURNITURE_3D_XNT))
            {
                continue;
            }
            // Reading MeshFilter.mesh gives Unity's per-object mesh instance, creating one if the
            // filter still shares its asset mesh; vertices returns a copy.
            int[] tris = mesh.mesh.triangles;
            Vector3[] vs = mesh.mesh.vertices;
            for (int i = 0; i < tris.Length; i += 3)
            {
                Vector3 v1 = vs[tris[i]];
                Vector3 v2 = vs[tris[i + 1]];
                Vector3 v3 = vs[tris[i + 2]];
                //变换为世界坐标空间
                v1 = mesh.transform.TransformPoint(v1);
                v2 = mesh.transform.TransformPoint(v2);
                v3 = mesh.transform.TransformPoint(v3);
                // Triangles whose three corners share both x and z lie on one vertical line and
                // are skipped.
                if (v1.x != v2.x || v2.x != v3.x || v1.z != v2.z || v2.z != v3.z)
                {
                    Dest.Math.Segment3Triangle3Intr intr =
                        Dest.Math.Intersection.FindSegment3Triangle3(segment3, v1, v2, v3);
                    // Only point intersections count; the segment lying in a triangle's plane is
                    // not treated as a hit.
                    if (intr.IntersectionType == Dest.Math.IntersectionTypes.Point)
                    {
                        intersection = true;
                        if (isCheckDiaoDing)
                        {
                            if (tempFg > intr.Point.y)
                            {
                                tempFg = intr.Point.y;
                            }
                        }
                        else
                        {
                            if (tempFg < intr.Point.y)
                            {
                                tempFg = intr.Point.y;
                            }
                        }
                    }
                }
            }
        }
        return tempFg;
    }
    /// <summary>
    /// 射线求交
    /// </summary>
    /// <param name="MeshFilters"></param>
    /// <param name="sermentA"></param>
    /// <param name="segmentB"></param>
    /// <param name="intersection"></param>
    /// <returns></returns>
    public Vector3 FindSegmentIntersectionFurnitureGObjVec(MeshFilter[] MeshFilters, Vector3 sermentA, Vector3 segmentB,
                                                            bool IsDiaoDeng, out bool intersection)
    {
        // Returns the hit nearest to sermentA, or with IsDiaoDeng the hit farthest from it. The
        // defaults are segmentB and sermentA respectively.
        intersection = false;
        Dest.Math.Segment3 segment3 = new Dest.Math.Segment3(sermentA, segmentB);//向量线段

        // The nearest mode replaces segmentB only with a hit strictly closer than segmentB. The
        // farthest mode starts from distance 0, so any hit not at sermentA itself replaces it.
        Vector3 tempVec = segmentB;
        if (IsDiaoDeng)
        {
            tempVec = sermentA;
        }
        foreach (var mesh in MeshFilters)
        {
            if (mesh == null)
            {
                continue;
            }
            if (mesh.name.ToLower().Contains(Constance.FURNITURE_3D_XNT))
            {
                continue;
            }
            int[] tris = mesh.mesh.triangles;
            Vector3[] vs = mesh.mesh.vertices;
            for (int i = 0; i < tris.Length; i += 3)
            {
                Vector3 v1 = vs[tris[i]];
                Vector3 v2 = vs[tris[i + 1]];
                Vector3 v3 = vs[tris[i + 2]];
                //变换为世界坐标空间
                v1 = mesh.transform.TransformPoint(v1);
                v2 = mesh.transform.TransformPoint(v2);
                v3 = mesh.transform.TransformPoint(v3);
                Dest.Math.Segment3Triangle3Intr intr =
                        Dest.Math.Intersection.FindSegment3Triangle3(segment3, v1, v2, v3);
                // intersection becomes true only when a hit actually replaces the current point.
                if (intr.IntersectionType == Dest.Math.IntersectionTypes.Point)
                {
                    if (IsDiaoDeng)
                    {
                        if (Vector3.Distance(sermentA, intr.Point) > Vector3.Distance(sermentA, tempVec))
                        {
                            intersection = true;
                            tempVec = intr.Point;
                        }
                    }
                    else
                    {
                        if (Vector3.Distance(sermentA, intr.Point) < Vector3.Distance(sermentA, tempVec))
                        {
                            intersection = true;
                            tempVec = intr.Point;
                        }
                    }
                }
            }
        }
        return tempVec;
    }

    public void FindFurnitureCenterBottonPoint(GameObject changeObj, ref Vector3 center)
    {
        // Averages the world-space vertices that share the lowest y across all meshes under
        // changeObj. Example: (0,0,0), (2,0,0), (1,1,0) → min y 0, average (1,0,0). center is left
        // unchanged when there are no meshes or no vertices.
        MeshFilter[] MeshFilters =
            changeObj.transform.GetComponentsInChildren<MeshFilter>();
        if (MeshFilters.Length > 0)
        {
            List<Vector3> vecs = new List<Vector3>();
            foreach (var mesh in MeshFilters)
            {
                if (mesh == null)
                {
                    continue;
                }
                // Meshes whose lowercased name contains "_xnt" are skipped.
                if (mesh.name.ToLower().Contains("_xnt"))
                {
                    continue;
                }
                Vector3[] vs = mesh.mesh.vertices;
                for (int i = 0; i < vs.Count(); i++)
                {
                    // vertices returns a copy, so transforming it in place leaves the mesh
                    // untouched.
                    vs[i] = mesh.transform.TransformPoint(vs[i]);
                }
                vecs.AddRange(vs);
            }
            if (vecs.Count > 0)
            {
                // Ties use exact float equality, so a vertex even slightly higher than the minimum
                // is left out of the average.
                float minY = float.MaxValue;
                List<Vector3> tempVec3 = new List<Vector3>();
                foreach (var vec in vecs)
                {
                    if (vec.y < minY)
                    {
                        minY = vec.y;
                        tempVec3.Clear();
                        tempVec3.Add(vec);
                    }
                    else if (vec.y == minY)
                    {
                        tempVec3.Add(vec);
                    }
                }
                Vector3 averagePoint = Vector3.zero;
                foreach (var item in tempVec3)
                {
                    averagePoint += item;
                }
                averagePoint = averagePoint / tempVec3.Count;
                center = averagePoint;
            }
        }
    }

    public IEnumerator setBeddingAngle(RoomProductDto c3DProDto,
                                       GameObject c3DObj)
    {
        // The object is moved under furniturePanel's parent, its first child gets world rotation Y
        // = 180 − angle, and it is put back under furniturePanel. The parent setter keeps world
        // pose, so the child's rotation survives the move. All of this runs on the StartCoroutine
        // call, before the single yield.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setBeddingAngle  star");
        c3DObj.transform.parent = GlobalObject.furniturePanel.transform.parent;
        c3DObj.transform.GetChild(0).rotation = Quaternion.Euler(0, -(float)c3DProDto.angle + 180, 0);

        c3DObj.transform.parent = GlobalObject.furniturePanel.transform;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setBeddingAngle  end");
        yield return 0;
    }
    /// <summary>
    /// 记录家具上放置的产品的相对坐标
    /// </summary>
    /// <param name="cObj">当前移动的家具开始2D位置的对应的子看板对象 3D获取到2D对象节点，2D获取子看板部分对象</param>
    /// <param name="isRecord">true：是记录相对坐标，false：是把数据更新</param>
    public void recordOnProductsRelativePos(GameObject cObj, bool isRecord, bool isRotate)
    {
        // Record mode reparents each live stacked 3D product under cObj (or under cObj's first
        // child when rotating) and recurses, so whole stacks follow. Restore mode puts each one
        // back under its recorded transform's parent and recurses. It then writes the 2D position,
        // coordinate and margin floor, and when rotating also the angle.
        ShareMethods.shareMethods.AddLogStrMessage("recordOnProductsRelativePos start");
        if (cObj == null)
        {
            return;
        }
        // The GUID is the part of the name before the first underscore, so "abc_3D" and "abc" both
        // resolve to "abc".
        string cObjName = cObj.name;
        if (cObj.name.Split('_').Length > 1)
        {
            cObjName = cObj.name.Split('_')[0];
        }
        // The recursion stops at products without data or without an OnProductGUIDList.
        RoomProductDto proDto = ShareMethods.GetProductDataByGUID(cObjName);
        if (proDto != null)
        {
            if (proDto.OnProductGUIDList != null)
            {
                ShareMethods.shareMethods.AddLogStrMessage("recordOnProductsRelativePos 1");
                for (int i = 0; i < proDto.OnProductGUIDList.Count; i++)
                {
                    RoomProductDto onProDto = ShareMethods.GetProductDataByGUID(proDto.OnProductGUIDList[i]);
                    if (onProDto != null && onProDto.DeleteStatus == 0 && ShareMethods.GetProduct3DGObj(onProDto.gUID) != null)
                    {
                        GameObject upObj = ShareMethods.GetProduct3DGObj(onProDto.gUID);
                        // isRecord selects between reparenting onto cObj and restoring from the
                        // dictionary.
                        if (isRecord)
                        {
                            if (upObj != null)
                            {
                                // A GUID already in the dictionary is skipped; the dictionary is
                                // never cleared here, so each product is recorded at most once.
                                if (!onProductsRelativePosDic.ContainsKey(onProDto.gUID))
                                {
                                    onProductsRelativePosDic.Add(onProDto.gUID, cObj.transform);
                                    if (isRotate)
                                    {
                                        upObj.transform.parent = cObj.transform.GetChild(0);
                                    }
                                    else
                                    {
                                        upObj.transform.parent = cObj.transform;
                                    }

                                    // The recursive call records the item's children as well.
                                    recordOnProductsRelativePos(upObj, true, isRotate);
                                }
                            }
                        }
                        else
                        {
                            if (upObj != null && onProductsRelativePosDic.ContainsKey(onProDto.gUID))
                            {
                                // When the recorded transform is named "Main Camera", the product
                                // goes back under the main camera's parent instead.
                                if (onProductsRelativePosDic[onProDto.gUID].name == "Main Camera")
                                {
                                    upObj.transform.parent = Camera.main.transform.parent;
                                    if (upObj != null)
                                    {
                                        recordOnProductsRelativePos(upObj, false, isRotate);
                                    }
                                }
                                else
                                {
                                    // Otherwise it goes back under the recorded transform's
                                    // parent, and its own stack is restored recursively.
                                    upObj.transform.parent = onProductsRelativePosDic[onProDto.gUID].parent;
                                    if (upObj != null)
                                    {
                                        recordOnProductsRelativePos(upObj, false, isRotate);
                                    }
                                }

                                // The local position is read after reparenting and recursion, so
                                // it is relative to the restored parent. x and z times exceptNum
                                // become the 2D x and y, and y times exceptNum becomes the margin
                                // floor.
                                Vector3 aov3 = upObj.transform.localPosition;

                                GameObject onPro2DObj = ShareMethods.GetProductGObj(onProDto.gUID);
                                RoomProductDto upDto = ShareMethods.GetProductDataByGUID(onProDto.gUID);

                                if (onPro2DObj != null)
                                {
                                    //面板
                                    Products productMessageDto = GlobalObject.houseAnchor.GetComponent<CSencesController>().fnGetProducts(onProDto.productID);
                                    // The 2D z depth depends on sort: defaultDiTanID,
                                    // defaultShiPinID and the rest each use their own ShareMethods
                                    // constant.
                                    if (productMessageDto.proSort == ProduceSortList.defaultDiTanID)
                                    {
                                        onPro2DObj.transform.localPosition = new Vector3(aov3.x * ShareMethods.exceptNum,
                                                                                            aov3.z * ShareMethods.exceptNum,
                                                                                            ShareMethods.defaultDiTan2DZNum);
                                    }
                                    //浮动产品
                                    else if (productMessageDto.proSort == ProduceSortList.defaultShiPinID)
                                    {
                                        onPro2DObj.transform.localPosition = new Vector3(aov3.x * ShareMethods.exceptNum,
                                                                                            aov3.z * ShareMethods.exceptNum,
                                                                                            ShareMethods.defaultShiPin2DZNum);
                                    }
                                    else
                                    {
                                        onPro2DObj.transform.localPosition = new Vector3(aov3.x * ShareMethods.exceptNum,
                                                                                            aov3.z * ShareMethods.exceptNum,
                                                                                            ShareMethods.defaultJiaJu2DZNum);
                                    }
                                    FurnitureSize2D.Instance.SetFurnitureLabel(onPro2DObj.transform, true);
                                }
                                // The data record is updated even when no 2D object exists.
                                if (upDto != null)
                                {
                                    upDto.coordinate = (aov3.x * ShareMethods.exceptNum) + "_" + (aov3.z * ShareMethods.exceptNum);
                                    upDto.setProMarginFloor(aov3.y * ShareMethods.exceptNum);
                                }

                                // The parent-frame yaw is folded into the first child's local
                                // euler angles and the object's own rotation is zeroed. The 2D Z
                                // becomes −childY − 180 and is read back as the angle. Example:
                                // child Y 30 → −210, which Unity reads back as 150.
                                if (isRotate && onPro2DObj != null)
                                {
                                    upObj.transform.GetChild(0).localEulerAngles = upObj.transform.GetChild(0).localEulerAngles + upObj.transform.localEulerAngles;
                                    upObj.transform.localEulerAngles = new Vector3(0, 0, 0);
                                    onPro2DObj.transform.localEulerAngles = new Vector3(0, 0, -(upObj.transform.GetChild(0).localEulerAngles.y) - 180);
                                    if (upDto != null)
                                    {
                                        upDto.angle = onPro2DObj.transform.localEulerAngles.z;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("recordOnProductsRelativePos end");
    }
    /// <summary>
    /// 记录家具上放置的产品的相对坐标（在2D家具拖拽时记录）
    /// </summary>
    /// <param name="cDragDtoData">当前拖拽的产品数据</param>
    /// <param name="isRecord"> true：是记录相对坐标，false：是把数据更新</param>
    public void recordOnProductsRelativePosInDrag2D(RoomProductDto cDragDtoData, bool isRecord, bool isRotate)
    {
        // 2D counterpart for dragging and rotating. Record mode reparents each live stacked 2D
        // object under the dragged product's 2D object and recurses. Restore mode puts each back
        // under the recorded transform's parent; when rotating it also updates the angle and the
        // 3D object's yaw and position, then rewrites the coordinate and recurses.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("recordOnProductsRelativePosInDrag2D start");
        if (cDragDtoData == null)
        {
            return;
        }
        // The dragged product's 2D object is found by GUID; without it nothing happens.
        GameObject cObj = ShareMethods.GetProductGObj(cDragDtoData.gUID);
        if (cObj != null && cDragDtoData != null)
        {
            if (cDragDtoData.OnProductGUIDList != null)
            {
                for (int i = 0; i < cDragDtoData.OnProductGUIDList.Count; i++)
                {
                    RoomProductDto onProDto = ShareMethods.GetProductDataByGUID(cDragDtoData.OnProductGUIDList[i]);
                    if (onProDto != null && onProDto.DeleteStatus == 0)
                    {
                        GameObject upObj = null;
                        // A stacked object is looked up by GUID through ShareMethods first, then
                        // by scene name with GameObject.Find.
                        if (ShareMethods.GetProductGObj(onProDto.gUID) != null)
                        {
                            upObj = ShareMethods.GetProductGObj(onProDto.gUID);
                        }
                        else if (GameObject.Find(onProDto.gUID) != null)
                        {
                            upObj = GameObject.Find(onProDto.gUID);
                        }
                        if (upObj != null)
                        {
                            if (isRecord)
                            {
                                if (!onProductsRelativePosInDrag2DDic.ContainsKey(onProDto.gUID))
                                {
                                    // Keyed by GUID, so a product already recorded is not
                                    // reparented or recursed again.
                                    onProductsRelativePosInDrag2DDic.Add(onProDto.gUID, cObj.transform);
                                    upObj.transform.parent = cObj.transform;
                                    recordOnProductsRelativePosInDrag2D(onProDto, true, isRotate);
                                }
                            }
                            else
                            {
                                // Restore runs only for products recorded earlier whose recorded
                                // transform and its parent still exist.
                                if (onProductsRelativePosInDrag2DDic.ContainsKey(onProDto.gUID)
                                    && onProductsRelativePosInDrag2DDic[onProDto.gUID] != null
                                    && onProductsRelativePosInDrag2DDic[onProDto.gUID].parent != null)
                                {
                                    upObj.transform.parent = onProductsRelativePosInDrag2DDic[onProDto.gUID].parent;


                                    if (isRotate)
                                    {
                                        onProDto.angle = upObj.transform.localEulerAngles.z;
                                        GameObject downObje = ShareMethods.GetProduct3DGObj(onProDto.gUID);
                                        if (downObje != null)
                                        {
                                            // The 3D child yaw is 180 − Z, e.g. 2D Z 30 → Y 150; x
                                            // and z come from the 2D position divided by
                                            // exceptNum.
                                            downObje.transform.GetChild(0).localRotation = Quaternion.Euler(new Vector3(0,
                                                                                                                        180 - upObj.transform.localEulerAngles.z,
                                                                                                                        0));
                                            downObje.transform.localPosition = new Vector3(upObj.transform.localPosition.x / ShareMethods.exceptNum,
                                                                                            downObje.transform.localPosition.y,
                                                                                            upObj.transform.localPosition.y / ShareMethods.exceptNum);
                                        }
                                    }
                                    // The coordinate is taken from the local position under the
                                    // restored parent.
                                    onProDto.coordinate = upObj.transform.localPosition.x + "_" + upObj.transform.localPosition.y;
                                    recordOnProductsRelativePosInDrag2D(onProDto, false, isRotate);
                                }
                            }
                        }

                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("recordOnProductsRelativePosInDrag2D end");
    }

    public string getOnProductsGUIDStr(string onProducts, string cguid, bool isAdd)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getOnProductsGUIDStr start");
        // Adds or removes one GUID in a comma-separated list and rebuilds it. Examples: "a,b"
        // adding "c" → "a,b,c"; removing "a" → "b"; null or "" adding "c" → "c".
        string guidList = "";
        List<string> newStrList = new List<string>();
        // A string with no comma is a single entry, and null or "" is none.
        if (onProducts != null && onProducts.Contains(","))
        {
            newStrList = new List<string>(onProducts.Split(','));
        }
        else if (onProducts != "" && onProducts != null)
        {
            newStrList.Add(onProducts);
        }
        // Adding skips a GUID already present; removing drops only its first occurrence.
        if (isAdd)
        {
            if (!newStrList.Contains(cguid))
            {
                newStrList.Add(cguid);
            }
        }
        else
        {
            newStrList.Remove(cguid);
        }
        // Items are rejoined with commas and no spaces; an empty list gives "".
        if (newStrList.Count > 0)
        {
            for (int i = 0; i < newStrList.Count; i++)
            {
                if (i == 0)
                {
                    guidList = guidList + newStrList[i];
                }
                else
                {
                    guidList = guidList + "," + newStrList[i];
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getOnProductsGUIDStr end");
        return guidList;
    }

    public void GetProBoxcolliderMinAndMaxPoint(GameObject proObj, out float length, out float width)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetProBoxcolliderMinAndMaxPoint start");
        // Gives a product's footprint in 3D units. The preferred source is realSize (first two
        // parts / exceptNum / furnitureScale), when a FurnitureInfo3D in proObj or its children
        // has a record with at least three parts. Otherwise the size comes from world bounds.
        length = 0;
        width = 0;
        if (proObj == null)
        {
            return;
        }

        // GetComponentInChildren also finds the component on proObj itself.
        FurnitureInfo3D dragInfo = proObj.GetComponentInChildren<FurnitureInfo3D>();
        if (dragInfo != null && dragInfo.GetMyProductDto() != null
            && !string.IsNullOrEmpty(dragInfo.GetMyProductDto().realSize)
            && dragInfo.GetMyProductDto().realSize.Split('_').Length >= 3)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetProBoxcolliderMinAndMaxPoint 1");
            length = float.Parse(dragInfo.GetMyProductDto().realSize.Split('_')[0])
                        / ShareMethods.exceptNum / ShareMethods.furnitureScale;
            width = float.Parse(dragInfo.GetMyProductDto().realSize.Split('_')[1])
                        / ShareMethods.exceptNum / ShareMethods.furnitureScale;
        }
        else
        {
            // Fallback: each child of proObj is measured, and each measured child overwrites the
            // result, so the last measurable child sets length and width.
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetProBoxcolliderMinAndMaxPoint 2");
            float proObjminx = 0;
            float proObjmaxx = 0;
            float proObjminz = 0;
            float proObjmaxz = 0;
            for (int m = 0; m < proObj.transform.childCount; m++)
            {
                GameObject subObj = proObj.transform.GetChild(m).gameObject;
                if (subObj == null)
                {
                    continue;
                }

                // For a child with its own children, the first grandchild with a Renderer or
                // Collider seeds the box; later grandchildren widen it only through their
                // colliders.
                if (subObj.transform.childCount > 0)
                {
                    bool ifFirst = true;
                    for (int n = 0; n < subObj.transform.childCount; n++)
                    {
                        if (ifFirst && subObj.transform.GetChild(n).GetComponent<Renderer>() != null)
                        {
                            ifFirst = false;
                            proObjminx = subObj.transform.GetChild(n).GetComponent<Renderer>().bounds.min.x;
                            proObjmaxx = subObj.transform.GetChild(n).GetComponent<Renderer>().bounds.max.x;
                            proObjminz = subObj.transform.GetChild(n).GetComponent<Renderer>().bounds.min.z;
                            proObjmaxz = subObj.transform.GetChild(n).GetComponent<Renderer>().bounds.max.z;
                        }
                        else if(ifFirst && subObj.transform.GetChild(n).GetComponent<Collider>() != null)
                        {
                            ifFirst = false;
                            proObjminx = subObj.transform.GetChild(n).GetComponent<Collider>().bounds.min.x;
                            proObjmaxx = subObj.transform.GetChild(n).GetComponent<Collider>().bounds.max.x;
                            proObjminz = subObj.transform.GetChild(n).GetComponent<Collider>().bounds.min.z;
                            proObjmaxz = subObj.transform.GetChild(n).GetComponent<Collider>().bounds.max.z;
                        }
                        else if (subObj.transform.GetChild(n).GetComponent<Collider>() != null)
                        {
                            if (proObjminx > subObj.transform.GetChild(n).GetComponent<Collider>().bounds.min.x)
                            {
                                proObjminx = subObj.transform.GetChild(n).GetComponent<Collider>().bounds.min.x;
                            }
                            if (proObjminz > subObj.transform.GetChild(n).GetComponent<Collider>().bounds.min.z)
                            {
                                proObjminz = subObj.transform.GetChild(n).GetComponent<Collider>().bounds.min.z;
                            }
                            if (proObjmaxx < subObj.transform.GetChild(n).GetComponent<Collider>().bounds.max.x)
                            {
                                proObjmaxx = subObj.transform.GetChild(n).GetComponent<Collider>().bounds.max.x;
                            }
                            if (proObjmaxz < subObj.transform.GetChild(n).GetComponent<Collider>().bounds.max.z)
                            {
                                proObjmaxz = subObj.transform.GetChild(n).GetComponent<Collider>().bounds.max.z;
                            }
                        }

                    }
                    // Length is the x span and width the z span of the world bounds.
                    length = proObjmaxx - proObjminx;
                    width = proObjmaxz - proObjminz;
                }
                else if(subObj.transform.GetComponent<Collider>() != null)
                {
                    // A child without children is measured by its own collider alone.
                    length = subObj.transform.GetComponent<Collider>().bounds.max.x
                                - subObj.transform.GetComponent<Collider>().bounds.min.x;
                    width = subObj.transform.GetComponent<Collider>().bounds.max.z
                                - subObj.transform.GetComponent<Collider>().bounds.min.z;
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetProBoxcolliderMinAndMaxPoint end");
    }
    /// <summary>
    /// 判断当前果农位置是否有家具重叠（主材除外）
    /// </summary>
    /// <param name="currDragObj"></param>
    /// <param name="length"></param>
    /// <param name="width"></param>
    /// <param name="overlapObj"></param>
    /// <returns></returns>
    public bool isOverLapProduct(GameObject currDragObj, float length, float width, out RoomProductDto overlapObj, out List<RoomProductDto> overLapObjs)
    {
        // Collects products whose footprint overlaps the dragged object. 2D mode compares centre
        // gaps with half the summed sizes; 3D mode uses SetAdsorption. overlapObj ends as the last
        // overlapping product in list order, overLapObjs holds them all, and the return value says
        // whether any was found.
        bool IsOverLap = false;
        overlapObj = null;
        overLapObjs = new List<RoomProductDto>();
        FurnitureInfo3D dragInfo = currDragObj.GetComponentInChildren<FurnitureInfo3D>();

        if (currDragObj != null)
        {
            foreach (var item in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                // Deleted products and a fixed set of category IDs are skipped.
                if (item != null && item.DeleteStatus != 1 && item.DeleteStatus == 0
                    && item.categoryID != 7333
                    && item.categoryID != 3305
                    && item.categoryID != 3310
                    && item.categoryID != 7050
                    && item.categoryID != 7110
                    && item.categoryID != 7115
                    && item.categoryID != 7120
                    && item.categoryID != 7125
                    && item.categoryID != 7130
                    && item.categoryID != 7396)
                {
                    // Categories listed in DrawRoomScript.drawRoomScript.floorShiPinCategorys are
                    // skipped as well.
                    if (!DrawRoomScript.drawRoomScript.floorShiPinCategorys.Contains(
                                        item.categoryID.ToString()))
                    {
                        GameObject otheProObj = ShareMethods.GetProduct3DGObj(item.gUID);

                        // In 2D the other product's 2D object is used instead of its 3D one;
                        // products without an object, inactive ones and the dragged product itself
                        // are skipped.
                        if (ShareMethods.is3D == false)
                        {
                            otheProObj = ShareMethods.GetProductGObj(item.gUID);
                        }
                        if(otheProObj == null)
                        {
                            continue;
                        }
                        if (otheProObj != null
                            && otheProObj.activeSelf
                            && dragInfo.GetMyProductDto() != null
                            && item.gUID != dragInfo.GetMyProductDto().gUID)
                        {
                            float otheProObjLength = 0;
                            float otheProObjWidth = 0;
                            // The other product's size comes from the same helper as the dragged
                            // one.
                            GetProBoxcolliderMinAndMaxPoint(otheProObj, out otheProObjLength, out otheProObjWidth);
                            //由于底部材质长宽获取时左右时不一样的并且不是世界坐标，需特殊处理
                            if (!ShareMethods.is3D)
                            {
                                // In 2D the helper's 3D-unit size is multiplied back by exceptNum
                                // and furnitureScale.
                                otheProObjLength = otheProObjLength * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                                otheProObjWidth = otheProObjWidth * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                            }
                            if (!ShareMethods.is3D) //当是2D的时候
                            {
                                // Overlap when both the x and y centre gaps are under the averaged
                                // sizes divided by furnitureScale. Example with furnitureScale 1:
                                // lengths 100 and 60 average to 80, so a 70 x gap overlaps and a
                                // 90 gap does not.
                                Vector3 subVector = currDragObj.transform.localPosition - otheProObj.transform.localPosition;
                                //长=两个家具长的平均值/2
                                float AvLength = ((length + otheProObjLength) / 2) / ShareMethods.furnitureScale ;
                                //宽=两个家具宽的平均值/2
                                float AvWidth = ((width + otheProObjWidth) / 2) / ShareMethods.furnitureScale;
                                //判断其他家具是否和当前家具重叠
                                if (Mathf.Abs(subVector.x) < Mathf.Abs(AvLength)
                                    && Mathf.Abs(subVector.y) < Mathf.Abs(AvWidth))
                                {
                                    overlapObj = item;
                                    if (!overLapObjs.Contains(overlapObj))
                                    {
                                        overLapObjs.Add(overlapObj);
                                    }
                                    IsOverLap = true;
                                }
                            }
                            else //3D的时候
                            {
                                // 3D mode uses SetAdsorption's footprint test between the dragged
                                // record and this product.
                                if (dragInfo.GetMyProductDto() != null)
                                {
                                    if (SetAdsorption(dragInfo.GetMyProductDto(), item))
                                    {
                                        overlapObj = item;
                                        if (!overLapObjs.Contains(overlapObj))
                                        {
                                            overLapObjs.Add(overlapObj);
                                        }
                                        IsOverLap = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        return IsOverLap;
    }

    /// <summary>
    /// 位置放置的设置
    /// </summary>
    /// <param name="_2dObj"></param>
    public void SetProductInRoom(GameObject _2dObj)
    {
        // Removes the product GUID (the 2D object's name) from every room's list, then adds it to
        // the first live room whose walls contain the 2D position. If no room contains the
        // position, the product ends up in none.
        ShareMethods.shareMethods.AddLogStrMessage("SetProductInRoom begin");
        if (_2dObj != null)
        {
            // The removal pass runs over all rooms, deleted ones included.
            foreach (var room in ShareMethods.currentProgramData.RoomList)
            {
                if (room.RoomProductDtoGUIDList != null)
                {
                    if (room.RoomProductDtoGUIDList.Count > 0)
                    {
                        if (room.RoomProductDtoGUIDList.Contains(_2dObj.name))
                        {
                            room.RoomProductDtoGUIDList.Remove(_2dObj.name);
                        }
                    }
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("SetProductInRoom delete from old room");

            // Only the 2D local x and y are used as the test point.
            Vector2 beginV2 = new Vector2(_2dObj.transform.localPosition.x, _2dObj.transform.localPosition.y);

            foreach (var item in ShareMethods.currentProgramData.RoomList)
            {
                if (item.DeleteStatus != 1)
                {
                    // The room matches when TriangleInPolygonOuter reports the point as not
                    // outside its wall polygon.
                    bool isOK = (!ShareMethods.TriangleInPolygonOuter(item.WallGUIDList, beginV2));
                    if (isOK)
                    {

                        if (item.RoomProductDtoGUIDList == null)
                        {
                            item.RoomProductDtoGUIDList = new List<string>();
                        }
                        // Either way the loop stops at the first containing room, so a product is
                        // filed under at most one room.
                        if (item.RoomProductDtoGUIDList.Contains(_2dObj.name))
                        {
                            break;
                        }
                        else
                        {
                            item.RoomProductDtoGUIDList.Add(_2dObj.name);
                        }

                        break;
                    }
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("SetProductInRoom add to new room");
        }
        ShareMethods.shareMethods.AddLogStrMessage("SetProductInRoom end");
    }
    public void SetProductInRoomByGUID(string _2dObjName, string roomGUID)
    {
        // Same removal pass as SetProductInRoom, then the GUID is added to the named room; an
        // unknown roomGUID leaves the product in no room. The target room's list must already
        // exist.
        if (_2dObjName != null)
        {
            foreach (var room in ShareMethods.currentProgramData.RoomList)
            {
                if (room != null)
                {
                    if (room.RoomProductDtoGUIDList != null
                        && room.RoomProductDtoGUIDList.Count > 0)
                    {
                        if (room.RoomProductDtoGUIDList.Contains(_2dObjName))
                        {
                            room.RoomProductDtoGUIDList.Remove(_2dObjName);
                        }
                    }
                }
            }
            // The room is resolved by GUID rather than by position.
            RoomDto _roomDto = ShareMethods.GetRoomDtoDataByGUID(roomGUID);
            if (_roomDto != null)
            {
                if (!_roomDto.RoomProductDtoGUIDList.Contains(_2dObjName))
                {
                    _roomDto.RoomProductDtoGUIDList.Add(_2dObjName);
                }
            }
        }
    }

    public void getOnCurrentProducts(RoomProductDto cDragDtoData)
    {
        // Collects, depth first, every live product stacked on the given one into
        // onCurrentProducts, appending only. A stacked product without a 2D object is still
        // collected, but its own stack is not walked, because the guard here fails on the
        // recursive call.
        if (cDragDtoData != null && ShareMethods.GetProductGObj(cDragDtoData.gUID) != null)
        {
            if (cDragDtoData != null)
            {
                if (cDragDtoData.OnProductGUIDList != null)
                {
                    for (int i = 0; i < cDragDtoData.OnProductGUIDList.Count; i++)
                    {
                        RoomProductDto onProDto = ShareMethods.GetProductDataByGUID(cDragDtoData.OnProductGUIDList[i]);
                        if (onProDto != null && onProDto.DeleteStatus == 0)
                        {
                            onCurrentProducts.Add(onProDto);
                            getOnCurrentProducts(onProDto);
                        }
                    }
                }
            }

        }
    }
    public void BeginRotateProduct(GameObject proObj)
    {
        // Records the product's stack under its 2D object in rotate mode, so stacked items turn
        // with it; EndRotateProduct restores them and clears the dictionary.
        if (proObj == null)
        {
            return;
        }
        FurnitureInfo3D info = proObj.GetComponent<FurnitureInfo3D>();
        // proObj must carry a FurnitureInfo3D for this call.
        recordOnProductsRelativePosInDrag2D(info.GetMyProductDto(), true, true);
    }
    public void EndRotateProduct(GameObject proObj, bool isInsertUndoAndRedo)
    {
        // With isInsertUndoAndRedo false nothing happens, including the dictionary clear.
        if (proObj == null)
        {
            return;
        }
        FurnitureInfo3D info = proObj.GetComponent<FurnitureInfo3D>();
        if (isInsertUndoAndRedo)
        {
            // Only plain products (myType 0) with a data record are handled.
            if (info != null && info.myType == 0)
            {
                RoomProductDto proDto = info.GetMyProductDto();
                if (proDto != null)
                {
                    HouseGroupProduct group1 = null;
                    HouseGroupProduct level1Group = null;
                    if (proDto != null)
                    {
                        // Fetches the product's immediate group and its top-level group, if any.
                        GroupController.Instance.GetProductInGroupAndLevel1Group(proDto.gUID, out group1, out level1Group);
                    }
                    if(level1Group != null)
                    {

                        // For a product in a top-level group, only the 2D group node's Z angle is
                        // stored on the group, and only in 2D mode.
                        if(!ShareMethods.is3D)
                        {
                            GameObject obj1 = GroupController.Instance.getGroupNodeObjIn2D(level1Group.GUID);
                            level1Group.angel = obj1.transform.localEulerAngles.z;
                        }
                    }
                    else
                    {
                        if (info != null && info.myType == 0)
                        {
                            // A new list is assigned because getOnCurrentProducts only appends.
                            onCurrentProducts = new List<RoomProductDto>();
                            getOnCurrentProducts(proDto);
                            // The stack is put back without rotation only when it is non-empty,
                            // before the undo step is recorded.
                            if (onCurrentProducts != null && onCurrentProducts.Count > 0)
                            {
                                recordOnProductsRelativePosInDrag2D(proDto, false, false);
                            }
                            RoomProductDto cbData = null;
                            // The bedding record is included only when BeddingGUID is longer than
                            // 5 characters.
                            if (proDto.BeddingGUID != null && proDto.BeddingGUID.Length > 5)
                            {
                                cbData = ShareMethods.GetProductDataByGUID(proDto.BeddingGUID);
                            }
                            // Records a RotationFurniture step with the product, its current stack
                            // and its bedding record.
                            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.RotationFurniture,
                                                                        null,
                                                                        null,
                                                                        null,
                                                                        proDto,
                                                                        null, null, null, null, null, null, null, null, null,
                                                                        null, onCurrentProducts, null, null, null,
                                                                        cbData, null, null, null, null);

                        

                            // The new angle is taken from the 2D object's local Z after the undo
                            // step is recorded, and the stack is then restored again with
                            // rotation.
                            proDto.angle = proObj.transform.localEulerAngles.z;
                            recordOnProductsRelativePosInDrag2D(proDto, false, true);
                        }

                    }
                }
            }
            // Cleared so the next BeginRotateProduct records a fresh set.
            onProductsRelativePosInDrag2DDic.Clear();
        }
    }

    public void fnStopDownloadSheel()
    {
        // Stops every coroutine on this component, including pending checkFurnitureIsAdsorbentWall
        // runs, which then never write their positions.
        StopAllCoroutines();
    }

    /// <summary>
    /// 群组拆分按钮
    /// </summary>
    public void SplitGroupClick()
    {
        // On iPad, Windows or macOS the split goes through fnSplitGroupAlert when
        // CheckPlatformIsiOS passes or on the two desktop types. An iPad failing that check, and
        // every other device, splits directly.
        if (ShareMethods.curDeviceType == MyDeviceType.iPad
            || ShareMethods.curDeviceType == MyDeviceType.Windows
            || ShareMethods.curDeviceType == MyDeviceType.MacOS)
        {
            if (ShareMethods.CheckPlatformIsiOS() ||
                ShareMethods.curDeviceType == MyDeviceType.Windows ||
                ShareMethods.curDeviceType == MyDeviceType.MacOS)
            {
                GlobalObject.houseAnchor.GetComponent<CSencesController>().fnSplitGroupAlert();
            }
            else
            {
                GroupController.Instance.splitGroup();
            }
        }
        else
        {
            GroupController.Instance.splitGroup();
        }
    }
    /// <summary>
    /// 环绕，产品个数变化修改
    /// </summary>
    /// <param name="value"></param>
    public void changeAroundyiziRotationwithnew(double zhuozix, double zhuoziy,
                                                int length, int width, int value,
                                                RoomProductDto aroundFurniture, float yispace, float zhuoyispace,
                                                int createAroundLocation, List<RoomProductDto> yiziMultipleAry)
    {
        // Lays the products in yiziMultipleAry along an arc around (zhuozix, zhuoziy).
        // createAroundLocation 1–4 picks the side, and value sets how much of the arc's angle is
        // used. Each product gets a position and facing angle, written back to its data coordinate
        // and angle. Nothing happens with one product or none.
        double newlength = length / ShareMethods.furnitureScale;
        double newwidth = width / ShareMethods.furnitureScale;
        // length and width, divided by furnitureScale, describe the central item;
        // aroundFurniture's realSize gives the size of each placed product.
        Vector2 zhuoziV2 = new Vector2((float)zhuozix, (float)zhuoziy);
        string[] realsizes = aroundFurniture.realSize.Split('_');
        double yiziLength = Convert.ToDouble(realsizes[0]) / ShareMethods.furnitureScale;
        double yiziWidth = Convert.ToDouble(realsizes[1]) / ShareMethods.furnitureScale;
        // The count starts as the list size and is recomputed below from the arc length.
        int newValue = yiziMultipleAry.Count;
        if (newValue > 1)
        {
            float yiziL = (float)newlength;
            float yiziW = (float)newwidth;
            float chairLength = (float)yiziLength;
            float chairWidth = (float)yiziWidth;
            //环绕半径
            float ringR = 0;
            //总长度
            float totalLength = 0;
            //最终长度
            float endLength = 0;
            // Sides 1 and 2 use the length as the chord; sides 3 and 4 swap the roles of length
            // and width.
            if (createAroundLocation == 1 || createAroundLocation == 2)
            {
                // ringR = (L² + W²)/(4W) is the radius of a circle through both ends of a chord L
                // whose sagitta is W/2. Example: L 200, W 100 → 50000/400 = 125.
                ringR = (yiziL * yiziL + yiziW * yiziW) / (yiziW * 4);
                // The arc runs at ringR plus the gap minus half a product width. Example: gap 20,
                // chairWidth 40 → 125.
                totalLength = ringR + zhuoyispace - chairWidth / 2;

                // 2·asin(L/(2R)) is the chord's central angle, 1.8546 rad for 200 on 125. Times
                // 125 gives 231.8, and minus a chairLength of 50 gives endLength 181.8.
                endLength = 2 * Mathf.Asin(0.5f * yiziL / ringR) * totalLength;
                endLength = endLength - chairLength;
            }
            else if (createAroundLocation == 3 || createAroundLocation == 4)
            {
                ringR = (yiziL * yiziL + yiziW * yiziW) / (yiziL * 4);
                totalLength = ringR + zhuoyispace - chairWidth / 2;
                endLength = 2 * Mathf.Asin(0.5f * yiziW / ringR) * totalLength;
                endLength = endLength - chairLength;

            }

            // Slots are counted with a pitch of yispace + chairLength. Example: yispace 10 →
            // round(181.8/60) + 1 = 4. The loop below still places every list entry, but the
            // angular step uses this count.
            newValue = (int)Mathf.Round((endLength) / (yispace + chairLength)) + 1;
            // endLength is rebuilt from the slot count: 4·60 − 10 − 50 = 180.
            endLength = newValue * (yispace + chairLength) - yispace;
            if (createAroundLocation == 1 || createAroundLocation == 2)
            {
                endLength = endLength - chairLength;
            }
            else if (createAroundLocation == 3 || createAroundLocation == 4)
            {
                endLength = endLength - chairLength;
            }

            // The sweep is value/10 of the chord angle less 0.001 rad. Example: angle 1.8546,
            // value 5 → 0.9268 rad.
            float yourangle1 = 0.001f;
            float yourangle2 = 0;
            if (createAroundLocation == 1 || createAroundLocation == 2)
            {
                yourangle2 = 2 * Mathf.Asin(0.5f * yiziL / ringR);
            }
            else if (createAroundLocation == 3 || createAroundLocation == 4)
            {
                yourangle2 = 2 * Mathf.Asin(0.5f * yiziW / ringR);
            }

            float yourangle = 0;
            // value 1 is special-cased to one hundredth of the range, 0.01854 rad in the example.
            if (value == 1)
            {
                yourangle = 0.1f * (yourangle2 - yourangle1) / 10;
            }
            else
            {
                yourangle = value * (yourangle2 - yourangle1) / 10;
            }

            // The radius is chosen so that the fixed chair span fills the chosen sweep. A smaller
            // value gives a flatter, larger circle. The angle step divides by (count - 1), and a
            // count of 1 gives a zero step.
            float zhuoyiRingSub = endLength / yourangle;
            // Example: endLength 180 over a 0.9268-rad sweep gives radius about 194.2. With 4
            // slots the step is 0.3089 rad, so slot angles run from +0.4634 to −0.4634 around the
            // arc's middle.
            float yourangle3 = newValue > 1 ? yourangle / (newValue - 1) : 0f;
            float ringX = zhuoziV2.x;
            float ringY;
            // The circle centre is offset so the middle slot sits half the central width, half a
            // product width and the gap away from the centre point: along y for sides 1 and 2,
            // along x for 3 and 4.
            if (createAroundLocation == 1)
            {
                ringY = zhuoziV2.y + zhuoyiRingSub - yiziW / 2 - chairWidth / 2 - zhuoyispace;
            }
            else if (createAroundLocation == 2)
            {
                ringY = zhuoziV2.y + zhuoyiRingSub - yiziW / 2 - chairWidth / 2 - zhuoyispace;
            }
            else if (createAroundLocation == 3)
            {
                ringX = zhuoziV2.x + zhuoyiRingSub - yiziL / 2 - chairLength / 2 - zhuoyispace;
                ringY = zhuoziV2.y;
            }
            else
            {
                ringX = zhuoziV2.x + zhuoyiRingSub - yiziL / 2 - chairLength / 2 - zhuoyispace;
                ringY = zhuoziV2.y;
            }
            // Products without a 2D object are skipped, but their index still advances, so the
            // remaining ones keep their slots.
            for (int i = 0; i < yiziMultipleAry.Count; i++)
            {
                RoomProductDto aroundDto = yiziMultipleAry[i];
                if (aroundDto != null)
                {
                    GameObject aroundObj = ShareMethods.GetProductGObj(aroundDto.gUID);
                    if (aroundObj == null)
                    {
                        continue;
                    }
                    RoomProductDto onProductsData = null;
                    if (aroundObj.GetComponent<FurnitureInfo3D>() == null)
                    {
                        onProductsData = ShareMethods.GetProductDataByGUID(aroundDto.gUID);
                    }
                    else
                    {
                        onProductsData = aroundObj.GetComponent<FurnitureInfo3D>().GetMyProductDto();
                    }
                    Transform parent = aroundObj.transform.parent;
                    // Each product is moved under houseAnchor so its position and angle are set in
                    // that frame, then returned to its original parent with its world pose kept.
                    aroundObj.transform.parent = GlobalObject.houseAnchor.transform;
                    switch (createAroundLocation)
                    {
                        case 1:
                            // Side 1 computes the lower arc and mirrors y about the centre,
                            // placing products on the +y side. Facing is 360 − aAngle, e.g. i 0 →
                            // aAngle −26.55° → 386.55, which Unity stores as 26.55.
                            float x = ringX - zhuoyiRingSub * Mathf.Sin(yourangle / 2 - yourangle3 * i);
                            float y = ringY - zhuoyiRingSub * Mathf.Cos(Mathf.Abs((yourangle) / 2 - yourangle3 * i));
                            y = zhuoziV2.y * 2 - y;
                            float aAngle = (-yourangle / 2 + yourangle3 * i) / Mathf.PI * 180;
                            aroundObj.transform.localPosition =
                                    new Vector3(x,
                                                y,
                                                aroundObj.transform.localPosition.z);
                            aroundObj.transform.localEulerAngles = new Vector3(0, 0,
                                                        180 * 2 - (aAngle));
                            break;
                        case 2:
                            // Side 2 keeps the unmirrored arc, and its facing adds π before
                            // conversion, so i 0 gives 206.55° and a stored Z of 153.45.
                            float x1 = ringX - zhuoyiRingSub * Mathf.Sin(yourangle / 2 - yourangle3 * i);
                            float y1 = ringY - zhuoyiRingSub * Mathf.Cos(Mathf.Abs((yourangle) / 2 - yourangle3 * i));
                            float aAngle1 = (yourangle / 2 - yourangle3 * i + Mathf.PI) / Mathf.PI * 180;
                            aroundObj.transform.localPosition =
                                    new Vector3(x1,
                                                y1,
                                                aroundObj.transform.localPosition.z);
                            aroundObj.transform.localEulerAngles = new Vector3(0, 0,
                                                        180 * 2 - (aAngle1));
                            break;
                        case 3:
                            // Side 3 lays the arc along x with the cosine on x; side 4 does the
                            // same and mirrors x about the centre.
                            ringX = zhuoziV2.x + zhuoyiRingSub - yiziL / 2 - chairLength / 2 - zhuoyispace;
                            ringY = zhuoziV2.y;
                            float x2 = ringX - zhuoyiRingSub * Mathf.Cos(Mathf.Abs((yourangle) / 2 - yourangle3 * i));
                            float y2 = ringY - zhuoyiRingSub * Mathf.Sin(yourangle / 2 - yourangle3 * i);
                            float aAngle2 = (-yourangle / 2 + yourangle3 * i + Mathf.PI / 2) / Mathf.PI * 180;
                            aroundObj.transform.localPosition =
                                    new Vector3(x2,
                                                y2,
                                                aroundObj.transform.localPosition.z);
                            aroundObj.transform.localEulerAngles = new Vector3(0, 0,
                                                        180 - aAngle2);
                            break;
                        case 4:
                            ringX = zhuoziV2.x + zhuoyiRingSub - yiziL / 2 - chairLength / 2 - zhuoyispace;
                            ringY = zhuoziV2.y;
                            float x3 = ringX - zhuoyiRingSub * Mathf.Cos(Mathf.Abs((yourangle) / 2 - yourangle3 * i));
                            float y3 = ringY - zhuoyiRingSub * Mathf.Sin(yourangle / 2 - yourangle3 * i);
                            x3 = zhuoziV2.x * 2 - x3;
                            float aAngle3 = (yourangle / 2 - yourangle3 * i - Mathf.PI / 2) / Mathf.PI * 180;
                            aroundObj.transform.localPosition =
                                    new Vector3(x3,
                                                y3,
                                                aroundObj.transform.localPosition.z);
                            aroundObj.transform.localEulerAngles = new Vector3(0, 0,
                                                        180 - aAngle3);
                            break;
                    }
                    // Restoring the original parent keeps the world pose, so the local values read
                    // next are relative to that parent.
                    aroundObj.transform.parent = parent;
                    // Coordinate and angle come from the local transform after the parent is
                    // restored.
                    if (onProductsData != null)
                    {
                        onProductsData.coordinate =
                            (aroundObj.transform.localPosition.x) + "_" + (aroundObj.transform.localPosition.y);
                        onProductsData.angle = aroundObj.transform.localEulerAngles.z;
                    }
                }
            }
        }
    }
    public void changeAroundyiziRotationwith(double zhuozix, double zhuoziy,
                                        int length, int width, int value,
                                        RoomProductDto aroundFurniture, float yispace, float zhuoyispace,
                                        int createAroundLocation, List<RoomProductDto> yiziMultipleAry)
    {
        // Same arc layout, computed on temporary empty objects. A root at the group's local
        // position holds one proxy per product plus a copy of the group's MainProCenterPoint
        // child. That copy's houseAnchor-space position replaces zhuozix/zhuoziy as the centre.
        // After layout each product takes its proxy's local position and angle, the data is
        // updated, and in 3D mode the 3D products and the group's 3D node are synced.
        ShareMethods.shareMethods.AddLogStrMessage("changeAroundyiziRotationwith 11");
        // The first entry must have a 2D object with a parent; that parent is treated as the
        // group.
        GameObject parentObj = ShareMethods.GetProductGObj(yiziMultipleAry[0].gUID).transform.parent.gameObject;
        GameObject mainMoveObj = new GameObject();
        mainMoveObj.transform.parent = GlobalObject.houseAnchor.transform;
        mainMoveObj.transform.localScale = new Vector3(1, 1, 1);
        // The root copies only the group's local position; its rotation stays at identity.
        mainMoveObj.transform.localPosition = parentObj.transform.localPosition;

        // The group must have a child named MainProCenterPoint, which is read below.
        GameObject centerObj = ShareMethods.GetSubGameObjectBySubName(parentObj, "MainProCenterPoint");
        List<GameObject> listed = new List<GameObject>();
        foreach (var item in yiziMultipleAry)
        {
            GameObject chairObj = ShareMethods.GetProductGObj(item.gUID);
            GameObject chairObj1 = new GameObject();
            chairObj1.transform.parent = mainMoveObj.transform;
            chairObj1.transform.localScale = new Vector3(1, 1, 1);
            // Each proxy takes its product's local position, keeping list order so index j later
            // maps proxy to product.
            chairObj1.transform.localPosition = chairObj.transform.localPosition;
            listed.Add(chairObj1);
        }

        ShareMethods.shareMethods.AddLogStrMessage("changeAroundyiziRotationwith 22");
        // A proxy for the centre point, carrying the child's local position under the root.
        GameObject centerObj1 = new GameObject();
        centerObj1.transform.parent = mainMoveObj.transform;
        centerObj1.transform.localPosition = centerObj.transform.localPosition;
        centerObj1.transform.localScale = new Vector3(1, 1, 1);

        // Moving the centre proxy under houseAnchor and reading its local position converts it
        // into houseAnchor space; it is put back under the root afterwards.
        centerObj1.transform.parent = GlobalObject.houseAnchor.transform;


        // The caller's centre arguments are replaced by this converted position.
        zhuozix = centerObj1.transform.localPosition.x;
        zhuoziy = centerObj1.transform.localPosition.y;


        centerObj1.transform.parent = mainMoveObj.transform;



        // From here the sizes, slot count, sweep and radius follow the same formulas as
        // changeAroundyiziRotationwithnew.
        double newlength = length / ShareMethods.furnitureScale;
        double newwidth = width / ShareMethods.furnitureScale;
        Vector2 zhuoziV2 = new Vector2((float)zhuozix, (float)zhuoziy);
        string[] realsizes = aroundFurniture.realSize.Split('_');
        double yiziLength = Convert.ToDouble(realsizes[0]) / ShareMethods.furnitureScale;
        double yiziWidth = Convert.ToDouble(realsizes[1]) / ShareMethods.furnitureScale;
        int newValue = yiziMultipleAry.Count;
        // With one product or none, nothing is moved.
        if (newValue > 1)
        {
            ShareMethods.shareMethods.AddLogStrMessage("changeAroundyiziRotationwith 33");
            float yiziL = (float)newlength;
            float yiziW = (float)newwidth;
            float chairLength = (float)yiziLength;
            float chairWidth = (float)yiziWidth;
            //环绕半径
            float ringR = 0;
            //总长度
            float totalLength = 0;
            //最终长度
            float endLength = 0;
            if (createAroundLocation == 1 || createAroundLocation == 2)
            {
                ringR = (yiziL * yiziL + yiziW * yiziW) / (yiziW * 4);
                totalLength = ringR + zhuoyispace - chairWidth / 2;

                endLength = 2 * Mathf.Asin(0.5f * yiziL / ringR) * totalLength;
                endLength = endLength - chairLength;
            }
            else if (createAroundLocation == 3 || createAroundLocation == 4)
            {
                ringR = (yiziL * yiziL + yiziW * yiziW) / (yiziL * 4);
                totalLength = ringR + zhuoyispace - chairWidth / 2;
                endLength = 2 * Mathf.Asin(0.5f * yiziW / ringR) * totalLength;
                endLength = endLength - chairLength;

            }

            // Example as before: endLength 181.8 with pitch 60 → 4 slots, and endLength becomes
            // 180.
            newValue = (int)Mathf.Round((endLength) / (yispace + chairLength)) + 1;
            endLength = newValue * (yispace + chairLength) - yispace;
            if (createAroundLocation == 1 || createAroundLocation == 2)
            {
                endLength = endLength - chairLength;
            }
            else if (createAroundLocation == 3 || createAroundLocation == 4)
            {
                endLength = endLength - chairLength;
            }
            ShareMethods.shareMethods.AddLogStrMessage("changeAroundyiziRotationwith 44");
            float yourangle1 = 0.001f;
            float yourangle2 = 0;
            if (createAroundLocation == 1 || createAroundLocation == 2)
            {
                yourangle2 = 2 * Mathf.Asin(0.5f * yiziL / ringR);
            }
            else if (createAroundLocation == 3 || createAroundLocation == 4)
            {
                yourangle2 = 2 * Mathf.Asin(0.5f * yiziW / ringR);
            }

            float yourangle = 0;
            if (value == 1)
            {
                yourangle = 0.1f * (yourangle2 - yourangle1) / 10;
            }
            else
            {
                yourangle = value * (yourangle2 - yourangle1) / 10;
            }

            // The radius is the fitted arc length over the sweep; the step divides the sweep by
            // (slot count − 1).
            float zhuoyiRingSub = endLength / yourangle;
            float yourangle3 = newValue > 1 ? yourangle / (newValue - 1) : 0f;
            float ringX = zhuoziV2.x;
            float ringY;
            if (createAroundLocation == 1)
            {
                ringY = zhuoziV2.y + zhuoyiRingSub - yiziW / 2 - chairWidth / 2 - zhuoyispace;
            }
            else if (createAroundLocation == 2)
            {
                ringY = zhuoziV2.y + zhuoyiRingSub - yiziW / 2 - chairWidth / 2 - zhuoyispace;
            }
            else if (createAroundLocation == 3)
            {
                ringX = zhuoziV2.x + zhuoyiRingSub - yiziL / 2 - chairLength / 2 - zhuoyispace;
                ringY = zhuoziV2.y;
            }
            else
            {
                ringX = zhuoziV2.x + zhuoyiRingSub - yiziL / 2 - chairLength / 2 - zhuoyispace;
                ringY = zhuoziV2.y;
            }
            ShareMethods.shareMethods.AddLogStrMessage("changeAroundyiziRotationwith 55");
            // Only the proxies are laid out here; the real products are moved afterwards.
            for (int i = 0; i < listed.Count; i++)
            {
                GameObject newobj = listed[i];
                Transform parent = newobj.transform.parent;
                // Each proxy is laid out in houseAnchor's frame and returned to the root with its
                // world pose kept.
                newobj.transform.parent = GlobalObject.houseAnchor.transform;
                switch (createAroundLocation)
                {
                    case 1:
                        float x = ringX - zhuoyiRingSub * Mathf.Sin(yourangle / 2 - yourangle3 * i);
                        float y = ringY - zhuoyiRingSub * Mathf.Cos(Mathf.Abs((yourangle) / 2 - yourangle3 * i));
                        y = zhuoziV2.y * 2 - y;
                        float aAngle = (-yourangle / 2 + yourangle3 * i) / Mathf.PI * 180;
                        newobj.transform.localPosition =
                                new Vector3(x,
                                            y,
                                            newobj.transform.localPosition.z);
                        newobj.transform.localEulerAngles = new Vector3(0, 0,
                                                    180 * 2 - (aAngle));
                        break;
                    case 2:
                        float x1 = ringX - zhuoyiRingSub * Mathf.Sin(yourangle / 2 - yourangle3 * i);
                        float y1 = ringY - zhuoyiRingSub * Mathf.Cos(Mathf.Abs((yourangle) / 2 - yourangle3 * i));
                        float aAngle1 = (yourangle / 2 - yourangle3 * i + Mathf.PI) / Mathf.PI * 180;
                        newobj.transform.localPosition =
                                new Vector3(x1,
                                            y1,
                                            newobj.transform.localPosition.z);
                        newobj.transform.localEulerAngles = new Vector3(0, 0,
                                                    180 * 2 - (aAngle1));
                        break;
                    case 3:
                        ringX = zhuoziV2.x + zhuoyiRingSub - yiziL / 2 - chairLength / 2 - zhuoyispace;
                        ringY = zhuoziV2.y;
                        float x2 = ringX - zhuoyiRingSub * Mathf.Cos(Mathf.Abs((yourangle) / 2 - yourangle3 * i));
                        float y2 = ringY - zhuoyiRingSub * Mathf.Sin(yourangle / 2 - yourangle3 * i);
                        float aAngle2 = (-yourangle / 2 + yourangle3 * i + Mathf.PI / 2) / Mathf.PI * 180;
                        newobj.transform.localPosition =
                                new Vector3(x2,
                                            y2,
                                            newobj.transform.localPosition.z);
                        newobj.transform.localEulerAngles = new Vector3(0, 0,
                                                    180 - aAngle2);
                        break;
                    case 4:
                        ringX = zhuoziV2.x + zhuoyiRingSub - yiziL / 2 - chairLength / 2 - zhuoyispace;
                        ringY = zhuoziV2.y;
                        float x3 = ringX - zhuoyiRingSub * Mathf.Cos(Mathf.Abs((yourangle) / 2 - yourangle3 * i));
                        float y3 = ringY - zhuoyiRingSub * Mathf.Sin(yourangle / 2 - yourangle3 * i);
                        x3 = zhuoziV2.x * 2 - x3;
                        float aAngle3 = (yourangle / 2 - yourangle3 * i - Mathf.PI / 2) / Mathf.PI * 180;
                        newobj.transform.localPosition =
                                new Vector3(x3,
                                            y3,
                                            newobj.transform.localPosition.z);
                        newobj.transform.localEulerAngles = new Vector3(0, 0,
                                                    180 - aAngle3);
                        break;
                }
                newobj.transform.parent = parent;

            }

            ShareMethods.shareMethods.AddLogStrMessage("changeAroundyiziRotationwith 66");
            // The real products take their proxies' values by index.
            for (int j = 0; j < yiziMultipleAry.Count; j++)
            {


                GameObject key = ShareMethods.GetProductGObj(yiziMultipleAry[j].gUID);

                // The proxy's local values under the root are copied directly into the product's
                // local transform under its own parent.
                key.transform.localPosition = listed[j].transform.localPosition;
                key.transform.localEulerAngles = listed[j].transform.localEulerAngles;

                RoomProductDto onProductsData = null;
                if (key.GetComponent<FurnitureInfo3D>() == null)
                {
                    onProductsData = ShareMethods.GetProductDataByGUID(yiziMultipleAry[j].gUID);
                }
                else
                {
                    onProductsData = key.GetComponent<FurnitureInfo3D>().GetMyProductDto();
                }

                // The data record comes from the product's FurnitureInfo3D when present, otherwise
                // from a GUID lookup; coordinate and angle are written from the local transform.
                onProductsData.coordinate =
                    (key.transform.localPosition.x) + "_" + (key.transform.localPosition.y);
                onProductsData.angle = key.transform.localEulerAngles.z;


                // In 3D mode each 3D product and the group's 3D node are updated; in 2D only the
                // 2D objects and data change.
                if (ShareMethods.is3D)
                {
                    GameObject object3d = ShareMethods.GetProduct3DGObj(yiziMultipleAry[j].gUID);

                    if (object3d != null)
                    {
                        object3d.transform.localPosition = new Vector3((key.transform.localPosition.x / ShareMethods.exceptNum),
                                                                        object3d.transform.localPosition.y,
                                                                        (key.transform.localPosition.y / ShareMethods.exceptNum));
                        // The 3D product gets x/exceptNum and z = y/exceptNum, and its first child
                        // gets yaw 180 − Z.
                        object3d.transform.GetChild(0).localEulerAngles = new Vector3(0, -(key.transform.localEulerAngles.z) + 180, 0);
                    }

                    // The group's 3D node is placed from the 2D group's position at height 0, with
                    // yaw equal to the group's negated 2D Z.
                    GameObject tempGroup3d = GroupController.Instance.getGroupNodeObjIn3D(parentObj.name);
                    if (tempGroup3d != null)
                    {
                        tempGroup3d.transform.localPosition = new Vector3((parentObj.transform.localPosition.x / ShareMethods.exceptNum),
                                                                        0,
                                                                        (parentObj.transform.localPosition.y / ShareMethods.exceptNum));
                        tempGroup3d.transform.localEulerAngles = new Vector3(0, -(parentObj.transform.localEulerAngles.z), 0);
                    }


                }

            }
            ShareMethods.shareMethods.AddLogStrMessage("changeAroundyiziRotationwith 77");
            // Destroying the root also removes every proxy under it.
            Destroy(mainMoveObj);
            ShareMethods.shareMethods.AddLogStrMessage("changeAroundyiziRotationwith end");
        }
    }
}
