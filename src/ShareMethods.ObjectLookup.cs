/*
 * Answers lookups over the current program's walls, points, rooms, products and openings, and
 * finds the matching 2D and 3D scene objects for them. Most methods walk
 * currentProgramData.WallList or PointList linearly and skip entries whose DeleteStatus is 1, so
 * deleted data stays in the lists but is ignored. Scene objects are found by comparing GameObject
 * names with data gUIDs under fixed parents such as GlobalObject.points, GlobalObject.lines,
 * GlobalObject.houseAnchor and CHouse3D.all3DWallParent. Some comparisons are exact and others are
 * substring matches. RefreshAllWall rewrites WallList in place, so its order changes for every
 * later lookup.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class ShareMethods : MonoBehaviour
{
    /// <summary>
    /// 根据起点和终点获取墙
    /// </summary>
    public static void GetWallBeginAndEndPointByWall(out RoomWallDto wall, RoomPointDto beginPoint, RoomPointDto endPoint)
    {
        // Returns the first live wall joining the two points in either direction; wall stays null
        // when none does. Both points must be non-null, because their gUIDs are read for every
        // live wall.
        shareMethods.AddDiagnosisLogStrMessage("GetWallBeginAndEndPointByWall");
        wall = null;
        foreach (RoomWallDto w in currentProgramData.WallList)
        {
            if (w != null)
            {
                if (w.DeleteStatus != 1)
                {
                    // The two direction checks let a wall drawn from endPoint to beginPoint match
                    // as well. For example, a wall stored as P2→P1 is found when asked for P1 and
                    // P2.
                    if (w.BeginPointGUID == beginPoint.gUID)
                    {
                        if (w.EndPointGUID == endPoint.gUID)
                        {
                            wall = w;
                            return;
                        }
                    }
                    if (w.BeginPointGUID == endPoint.gUID)
                    {
                        if (w.EndPointGUID == beginPoint.gUID)
                        {
                            wall = w;
                            return;
                        }
                    }
                }
            }
        }
        return;
    }

    /// <summary>
    /// Collects the point at the far end of every live wall touching currPoint, whichever end
    /// currPoint sits on. The list is empty, not null, when currPoint is null or no wall touches
    /// it.
    /// </summary>
    public static void GetDragPointObtainOtherPoint(RoomPointDto currPoint, out List<RoomPointDto> otherPointList)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetDragPointObtainOtherPoint");
        otherPointList = new List<RoomPointDto>();
        if (currPoint != null)
        {
            foreach (RoomWallDto w in currentProgramData.WallList)
            {
                if (w != null)
                {
                    if (w.DeleteStatus != 1)
                    {
                        // These are two separate checks rather than an else-if, so a wall whose
                        // begin and end are both currPoint adds a neighbour twice.
                        if (w.BeginPointGUID == currPoint.gUID)
                        {
                            var needPoint = GetPointDataByGUID(w.EndPointGUID);
                            otherPointList.Add(needPoint);
                        }
                        if (w.EndPointGUID == currPoint.gUID)
                        {
                            var needPoint = GetPointDataByGUID(w.BeginPointGUID);
                            otherPointList.Add(needPoint);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 判断当前Point是否有关联的wall
    /// </summary>
    public static bool CheckDragPointObtainOtherPoint(RoomPointDto currPoint)
    {
        // True as soon as one live wall has currPoint as its begin or end. Unlike GetWallsByPoint,
        // the state of the wall's other endpoint is not checked. A null point gives false.
        bool hasWall = false;
        if (currPoint != null)
        {
            foreach (RoomWallDto w in currentProgramData.WallList)
            {
                if (w != null)
                {
                    if (w.DeleteStatus != 1)
                    {
                        if (w.BeginPointGUID == currPoint.gUID)
                        {
                            hasWall = true;
                            break;
                        }
                        if (w.EndPointGUID == currPoint.gUID)
                        {
                            hasWall = true;
                            break;
                        }
                    }
                }
            }
        }
        return hasWall;
    }

    /// <summary>
    /// 判断wall列表集合是否重复，某两个点的连线只算一次
    /// </summary>
    public static void RefreshAllWall()
    {
        // Removes duplicate walls, treating the wall between two points as one whatever its
        // direction. The first live wall for each point pair in list order is kept. Each later
        // duplicate has its 2D object hidden, is marked deleted and is left out of the rebuilt
        // list. Walls that were already deleted are kept but moved to the end.
        shareMethods.AddDiagnosisLogStrMessage("RefreshAllWall start");
        List<RoomWallDto> wList = new List<RoomWallDto>();
        List<RoomWallDto> deleteWallList = new List<RoomWallDto>();
        List<RoomWallDto> cfList = new List<RoomWallDto>();
        foreach (RoomWallDto w in currentProgramData.WallList)
        {
            // Walls that are already deleted skip the duplicate test, so they never cause a live
            // wall to count as a duplicate.
            if (w.DeleteStatus == 1)
            {
                deleteWallList.Add(w);
                continue;
            }
            // isCf counts how many kept walls join the same two points. For example, with A(P1→P2)
            // kept, B(P2→P1) matches through the reversed test, so isCf becomes 1 and B goes to
            // cfList.
            int isCf = 0;
            foreach (RoomWallDto wAdd in wList)
            {
                if ((w.BeginPointGUID == wAdd.BeginPointGUID && w.EndPointGUID == wAdd.EndPointGUID) || (w.BeginPointGUID == wAdd.EndPointGUID && w.EndPointGUID == wAdd.BeginPointGUID))
                {
                    isCf += 1;
                }
            }
            if (isCf == 0)
            {
                wList.Add(w);
            }
            else
            {
                cfList.Add(w);
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("RefreshAllWall  111");
        // cfList only holds walls that were live when classified, so the DeleteStatus test here
        // passes unless a wall was changed in between.
        foreach (RoomWallDto w in cfList)
        {
            if (w.DeleteStatus != 1)
            {
                //对象
                var obj = GetWallGObj(w);
                if (obj != null)
                {
                    obj.SetActive(false);
                }
                //数据
                w.DeleteStatus = 1;
                if (getWallObjectByGUID(w.gUID) != null)
                {
                    var wallss = getWallObjectByGUID(w.gUID);
                    if (wallss != null)
                    {
                        wallss.SetActive(false);
                    }
                }
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("RefreshAllWall  222");
        // The list is cleared and refilled in place, so other code holding a reference to WallList
        // sees the new order. For example, [A, Ddel, B(dup of A), C] becomes [A, C, Ddel].
        currentProgramData.WallList.Clear();
        currentProgramData.WallList.AddRange(wList);
        currentProgramData.WallList.AddRange(deleteWallList);

        shareMethods.AddDiagnosisLogStrMessage("RefreshAllWall end");
    }

    /// <summary>
    /// 根据point获取所有关联的wall
    /// </summary>
    public static void GetWallsByPoint(RoomPointDto point, out List<RoomWallDto> beginPointWalls, out List<RoomWallDto> endPointWalls, Dictionary<string, RoomPointDto> pDic = null)
    {
        // Splits the live walls touching point into those that start at it (beginPointWalls) and
        // those that end at it (endPointWalls). A wall is included only if its other endpoint
        // resolves to a point with DeleteStatus 0. Both lists are empty when point is null.
        shareMethods.AddDiagnosisLogStrMessage("GetWallsByPoint start");
        beginPointWalls = new List<RoomWallDto>();
        endPointWalls = new List<RoomWallDto>();
        if (point != null)
        {
            foreach (RoomWallDto w in currentProgramData.WallList)
            {
                if (w != null)
                {
                    if (w.DeleteStatus != 1)
                    {
                        if (w.BeginPointGUID == point.gUID)
                        {
                            RoomPointDto pEnd = null;
                            // pDic is an optional cache of points keyed by gUID. When it has the
                            // other endpoint, that entry is used without a GetPointDataByGUID
                            // lookup. Otherwise the lookup is the fallback, so a partial
                            // dictionary still works.
                            if (pDic != null && pDic.ContainsKey(w.EndPointGUID))
                            {
                                pEnd = pDic[w.EndPointGUID];
                            }
                            else
                            {
                                pEnd = GetPointDataByGUID(w.EndPointGUID);
                            }
                            // Walls whose far point cannot be found or is not at DeleteStatus 0
                            // are left out. Because of the else-if, a wall with both ends on point
                            // can only land in beginPointWalls.
                            if (pEnd != null && pEnd.DeleteStatus == 0)
                            {
                                beginPointWalls.Add(w);
                            }
                        }
                        else if (w.EndPointGUID == point.gUID)
                        {
                            RoomPointDto pBegin = null;
                            if (pDic != null && pDic.ContainsKey(w.BeginPointGUID))
                            {
                                pBegin = pDic[w.BeginPointGUID];
                            }
                            else
                            {
                                pBegin = GetPointDataByGUID(w.BeginPointGUID);
                            }
                            if (pBegin != null && pBegin.DeleteStatus == 0)
                            {
                                endPointWalls.Add(w);
                            }
                        }
                    }
                }
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("GetWallsByPoint end");
    }

    /// <summary>
    /// 判断该点有几条墙与之相关
    /// </summary>
    public static bool CheckPointRelationWallIsGreaterOne(RoomPointDto _p)
    {
        // Counts the live walls that have _p as either end and answers whether there are at least
        // two. The state of the far endpoint is not checked. A null point gives false.
        bool hasMoreThanOne = false;
        if (_p != null)
        {
            int wallCount = 0;
            foreach (RoomWallDto w in currentProgramData.WallList)
            {
                if (w != null)
                {
                    if (w.DeleteStatus != 1)
                    {
                        if (w.BeginPointGUID == _p.gUID)
                        {
                            wallCount += 1;
                        }
                        else if (w.EndPointGUID == _p.gUID)
                        {
                            wallCount += 1;
                        }
                    }
                }
                // The count is checked after each wall, so the scan stops as soon as a second wall
                // is found instead of walking the whole list.
                if (wallCount > 1)
                {
                    hasMoreThanOne = true;
                    break;
                }
            }
        }
        return hasMoreThanOne;
    }

    /// <summary>
    /// 根据point 获取它全部的关联wall
    /// </summary>
    public static List<RoomWallDto> GetPointAllRelationWalls(RoomPointDto point)
    {
        // Returns every live wall touching point whose other endpoint exists with DeleteStatus 0.
        // This is the same filter as GetWallsByPoint, but in one combined list and without the
        // cache. The list is empty when point is null.
        shareMethods.AddDiagnosisLogStrMessage("GetPointAllRelationWalls start");
        List<RoomWallDto> pointAllRelationWalls = new List<RoomWallDto>();
        if (point != null)
        {
            foreach (RoomWallDto w in currentProgramData.WallList)
            {
                if (w != null)
                {
                    if (w.DeleteStatus != 1)
                    {
                        if (w.BeginPointGUID == point.gUID)
                        {
                            var needPoint = GetPointDataByGUID(w.EndPointGUID);
                            // Walls leading to a missing or deleted point are skipped, so the
                            // result holds only walls with two usable endpoints.
                            if (needPoint != null && needPoint.DeleteStatus == 0)
                            {
                                pointAllRelationWalls.Add(w);
                            }
                        }
                        else if (w.EndPointGUID == point.gUID)
                        {
                            var needPoint = GetPointDataByGUID(w.BeginPointGUID);
                            if (needPoint != null && needPoint.DeleteStatus == 0)
                            {
                                pointAllRelationWalls.Add(w);
                            }
                        }
                    }
                }
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("GetPointAllRelationWalls end");
        return pointAllRelationWalls;
    }

    //获取通过墙和距离过得目标点坐标
    public static Vector2 GetDisStartPointLocation(string wallGUID, double dislocation)
    {
        // Resolves the wall by GUID, then works like the RoomWallDto overload below.
        shareMethods.AddDiagnosisLogStrMessage("GetDisStartPointLocation");
        Vector2 newPoint = new Vector2();
        var needWall = GetWallDataByGUID(wallGUID);
        RoomPointDto p1 = null;
        RoomPointDto p2 = null;
        // If the wall is not found or either endpoint is missing, p1 or p2 stays null and the
        // method returns the default Vector2 (0,0).
        GetWallBeginAndEndPoint(needWall, out p1, out p2);
        if (p1 != null && p2 != null)
        {
            // The double point coordinates and the distance are narrowed to float. Begin and end
            // are passed in wall order, so which end the distance is measured from depends on the
            // wall's BeginPointGUID.
            newPoint = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(new Vector2((float)p1.x, (float)p1.y), new Vector2((float)p2.x, (float)p2.y), (float)dislocation);
        }
        return newPoint;
    }

    /// <summary>
    /// 根据wall获取.距离开始点的距离
    /// </summary>
    public static Vector2 GetDisStartPointLocation(RoomWallDto _wall, double dislocation)
    {
        // Same calculation as the GUID overload, starting from a wall object the caller already
        // holds. It returns (0,0) when an endpoint cannot be resolved.
        shareMethods.AddDiagnosisLogStrMessage("GetDisStartPointLocation");
        Vector2 newPoint = new Vector2();
        RoomPointDto p1 = null;
        RoomPointDto p2 = null;
        GetWallBeginAndEndPoint(_wall, out p1, out p2);
        if (p1 != null && p2 != null)
        {
            newPoint = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(new Vector2((float)p1.x, (float)p1.y), new Vector2((float)p2.x, (float)p2.y), (float)dislocation);
        }
        return newPoint;
    }

    /// <summary>
    /// 根据wall获取start and end Point
    /// </summary>
    public static void GetWallBeginAndEndPoint(RoomWallDto wall, out RoomPointDto beginPoint, out RoomPointDto endPoint)
    {
        // Scans PointList once and fills both endpoints by gUID, stopping early once both are
        // found. Either out value stays null if its point is absent, and both stay null for a null
        // wall.
        beginPoint = null;
        endPoint = null;
        if (wall != null)
        {
            foreach (RoomPointDto pLY in currentProgramData.PointList)
            {
                if (pLY != null)
                {
                    // Because of the else-if, one point can only fill one slot. A wall whose begin
                    // and end GUIDs are equal gets a beginPoint and no endPoint, unlike the
                    // _UndoAndRedo variant.
                    if (pLY.gUID == wall.BeginPointGUID)
                    {
                        beginPoint = pLY;
                    }
                    else if (pLY.gUID == wall.EndPointGUID)
                    {
                        endPoint = pLY;
                    }
                }
                // The early exit is checked after every point, including null entries, so the scan
                // ends at the first moment both ends are known.
                if (beginPoint != null && endPoint != null)
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 获取墙的长度
    /// </summary>
    public static float GetWallLength(RoomWallDto _wall)
    {
        // Straight-line distance between the wall's two endpoints in the x/y plane.
        shareMethods.AddDiagnosisLogStrMessage("GetWallLength");
        RoomPointDto p1 = null;
        RoomPointDto p2 = null;
        GetWallBeginAndEndPoint(_wall, out p1, out p2);
        // Both endpoints must exist in PointList. If either is missing, p1 or p2 is null and
        // reading x throws.
        Vector2 a = new Vector2((float)p1.x, (float)p1.y);
        Vector2 b = new Vector2((float)p2.x, (float)p2.y);
        return Vector2.Distance(a, b);
    }

    /// <summary>
    /// 获取2D墙的角度
    /// </summary>
    public static float Get2DWallAngel(RoomWallDto _wall)
    {
        // Angle of the wall from its begin point to its end point, as returned by anglefromLine,
        // then offset by 180.
        shareMethods.AddDiagnosisLogStrMessage("Get2DWallAngel");
        RoomPointDto p1 = null;
        RoomPointDto p2 = null;
        GetWallBeginAndEndPoint(_wall, out p1, out p2);
        Vector2 a = new Vector2((float)p1.x, (float)p1.y);
        Vector2 b = new Vector2((float)p2.x, (float)p2.y);

        // The +180 means swapping a wall's begin and end changes the result. Callers depend on the
        // stored direction.
        return DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(a, b) + 180;
    }

    /// <summary>
    /// 根据wall获取start and end Point同步到3D对象上时使用
    /// </summary>
    public static void GetWallBeginAndEndPoint_UndoAndRedo(RoomWallDto wall, out RoomPointDto beginPoint, out RoomPointDto endPoint)
    {
        // Same as GetWallBeginAndEndPoint, except the two checks are independent ifs. A single
        // point can fill both slots, so a wall whose two GUIDs are equal still gets both
        // endpoints.
        shareMethods.AddDiagnosisLogStrMessage("GetWallBeginAndEndPoint_UndoAndRedo");
        beginPoint = null;
        endPoint = null;
        if (wall == null)
        {
            return;
        }
        foreach (RoomPointDto pLY in currentProgramData.PointList)
        {
            if (pLY != null)
            {
                // A null wall has already returned above, so wall can be dereferenced here without
                // a check.
                if (wall.BeginPointGUID == pLY.gUID)
                {
                    beginPoint = pLY;
                }
                if (wall.EndPointGUID == pLY.gUID)
                {
                    endPoint = pLY;
                }
                if (beginPoint != null && endPoint != null)
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 根据GUID获取墙数据穿件墙同步3D使用
    /// </summary>
    public static RoomWallDto GetWallDataByGUID_UndoAndRedo(string GUID)
    {
        // Returns the first wall, deleted or not, whose gUID appears inside the given string. A
        // composite name that embeds a wall GUID therefore still finds that wall.
        shareMethods.AddDiagnosisLogStrMessage("GetWallDataByGUID_UndoAndRedo");
        RoomWallDto needWall = null;
        foreach (RoomWallDto w in currentProgramData.WallList)
        {
            // The test is GUID.Contains(w.gUID), not equality, and list order decides among
            // several walls that occur in the string. GUID must not be null.
            if (GUID.Contains(w.gUID))
            {
                needWall = w;
                break;
            }
        }
        return needWall;
    }

    //根据当前2d墙终点获取所需起点数据
    public static void GetWallBeginPointByEndPoint(RoomPointDto endPoint, out RoomPointDto beginPoint)
    {
        // Finds the first live wall that ends at endPoint and resolves that wall's begin point.
        // beginPoint stays null when no wall ends there.
        shareMethods.AddDiagnosisLogStrMessage("GetWallBeginPointByEndPoint");
        beginPoint = null;
        string gUID_point = null;
        foreach (RoomWallDto w in currentProgramData.WallList)
        {
            if (w.DeleteStatus != 1)
            {
                // Only walls that end at the point are considered, so a wall that merely starts
                // there is ignored. The mirror method below handles that direction. endPoint must
                // be non-null.
                if (w.EndPointGUID == endPoint.gUID)
                {
                    gUID_point = w.BeginPointGUID;
                    break;
                }
            }
        }
        if (gUID_point != null)
        {
            beginPoint = GetPointDataByGUID(gUID_point);
        }
    }

    //根据当前2d墙开始点获取所需终点数据
    public static void GetWallEndPointByBeginPoint(RoomPointDto beginPoint, out RoomPointDto endPoint)
    {
        // Mirror of GetWallBeginPointByEndPoint: the first live wall starting at beginPoint gives
        // its end point. endPoint stays null if there is none.
        shareMethods.AddDiagnosisLogStrMessage("GetWallEndPointByBeginPoint");
        endPoint = null;
        string gUID_point = null;
        foreach (RoomWallDto w in currentProgramData.WallList)
        {
            if (w.DeleteStatus != 1)
            {
                if (w.BeginPointGUID == beginPoint.gUID)
                {
                    gUID_point = w.EndPointGUID;
                    break;
                }
            }
        }
        if (gUID_point != null)
        {
            endPoint = GetPointDataByGUID(gUID_point);
        }
    }

    /// <summary>
    /// Finds the point's scene object among the direct children of GlobalObject.points by exact
    /// name. It returns null for a null point or when no child matches.
    /// </summary>
    public static GameObject GetPointGObj(RoomPointDto point)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetPointGObj");
        if (point == null)
        {
            return null;
        }
        GameObject needPoint = null;
        for (int i = 0; i < GlobalObject.points.transform.childCount; i++)
        {
            GameObject p = GlobalObject.points.transform.GetChild(i).gameObject;
            // Children are named with the point's gUID, so an exact string comparison is used
            // here, not Contains.
            if (p.name == point.gUID)
            {
                needPoint = p;
                break;
            }
        }
        return needPoint;
    }

    /// <summary>
    /// Same scan as the RoomPointDto overload, matching child names against AthenaPoint.GUID.
    /// </summary>
    public static GameObject GetPointGObj(AthenaPoint point)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetPointGObj");
        if (point == null)
        {
            return null;
        }
        GameObject needPoint = null;
        for (int i = 0; i < GlobalObject.points.transform.childCount; i++)
        {
            GameObject p = GlobalObject.points.transform.GetChild(i).gameObject;
            if (p.name == point.GUID)
            {
                needPoint = p;
                break;
            }
        }
        return needPoint;
    }

    /// <summary>
    /// 根据wall获取wall2D对象
    /// </summary>
    public static GameObject GetWallGObj(RoomWallDto wall)
    {
        // Finds a wall's 2D object by exact name match with its gUID. The parent that is searched
        // depends on currentProgramData.ProviderVersion.
        shareMethods.AddDiagnosisLogStrMessage("GetWallGObj");
        GameObject needWallObj = null;
        //精细化2.0
        if (currentProgramData.ProviderVersion == 2)
        {
            shareMethods.AddDiagnosisLogStrMessage("GetWallGObj ProviderVersion 2");

            // When ProviderVersion is 2, walls are looked up under
            // AccurateDrawCreateGObj.current.accurateDraw2DParent. A null wall scans every child
            // and returns null.
            if (needWallObj == null && AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.childCount > 0)
            {
                for (int i = 0; i < AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.childCount; i++)
                {
                    var obj = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.GetChild(i).gameObject;
                    if (obj != null && wall != null && obj.name == wall.gUID)
                    {
                        needWallObj = obj;
                        break;
                    }
                }
            }
        }
        else
        {
            shareMethods.AddDiagnosisLogStrMessage("GetWallGObj ProviderVersion 1");
            //imagewall
            if (GlobalObject.lines != null && GlobalObject.lines.transform.childCount > 0)
            {
                // For every other ProviderVersion, the children of GlobalObject.lines are
                // searched, provided that parent exists and has children.
                for (int i = 0; i < GlobalObject.lines.transform.childCount; i++)
                {
                    var obj = GlobalObject.lines.transform.GetChild(i).gameObject;
                    if (obj != null && wall != null && obj.name == wall.gUID)
                    {
                        needWallObj = obj;
                        break;
                    }
                }
            }
        }

        return needWallObj;
    }

    /// <summary>
    /// 根据wall获取wall3D对象
    /// </summary>
    public static GameObject GetWall3DGObj(RoomWallDto wall)
    {
        // Returns the first 3D wall object whose name contains the wall's gUID. This is a
        // substring test, so a name that only embeds the GUID still matches.
        shareMethods.AddDiagnosisLogStrMessage("GetWall3DGObj");
        GameObject needWallObj = null;
        foreach (var obj in CHouse3D.all3DWallParent)
        {
            // The order of CHouse3D.all3DWallParent decides the result when several names contain
            // the GUID. A null wall gives null.
            if (obj != null && wall != null && obj.name.Contains(wall.gUID))
            {
                needWallObj = obj;
                break;
            }
        }
        return needWallObj;
    }

    /// <summary>
    /// 根据wall的UID获取wall3D对象
    /// </summary>
    public static GameObject GetWall3DGObjByWallGUID(string wallGUID)
    {
        // Same search as GetWall3DGObj, keyed directly by a GUID string. A null GUID gives null.
        shareMethods.AddDiagnosisLogStrMessage("GetWall3DGObjByWallGUID");
        GameObject needWallObj = null;
        foreach (var obj in CHouse3D.all3DWallParent)
        {
            if (obj != null && wallGUID != null && obj.name.Contains(wallGUID))
            {
                needWallObj = obj;
                break;
            }
        }
        return needWallObj;
    }

    /// <summary>
    /// 根据产品名称获取产品2D对象
    /// </summary>
    public static GameObject GetProductGObj(string productName, string tagStr = null)
    {
        // Looks for a product's 2D object in two stages. First it checks the direct children of
        // GlobalObject.houseAnchor. Then, if that fails, it checks the children of the product's
        // group node in 2D. Any exception is logged and the method returns whatever was found
        // before it.
        shareMethods.AddDiagnosisLogStrMessage("GetProductGObj");
        GameObject needProduct = null;
        try
        {
            for (int i = 0; i < GlobalObject.houseAnchor.transform.childCount; i++)
            {
                GameObject p = GlobalObject.houseAnchor.transform.GetChild(i).gameObject;
                // The test is productName.Contains(child name), so a child matches when its name
                // is a substring of the argument. For example, a child named "abc" matches
                // productName "abc_x".
                if (productName.Contains(p.name))
                {
                    // When tagStr is given, a name match is accepted only if the tag also matches,
                    // and the scan goes on past children with the wrong tag. Without tagStr, the
                    // first name match wins.
                    if (!string.IsNullOrEmpty(tagStr))
                    {
                        if (p.CompareTag(tagStr))
                        {
                            needProduct = p;
                            break;
                        }
                    }
                    else
                    {
                        needProduct = p;
                        break;
                    }
                }
            }

            shareMethods.AddDiagnosisLogStrMessage("GetProductGObj 11");
            // The group fallback runs only when the top-level scan found nothing and productName
            // resolves to product data through GetProductDataByGUID.
            if (needProduct == null)
            {
                var pr = GetProductDataByGUID(productName);
                if (pr != null)
                {
                    HouseGroupProduct houseGroupPro = null;
                    HouseGroupProduct houseProduct = null;
                    // GroupController fills houseGroupPro with the group that holds the product.
                    // Only that group's 2D node is searched, and only its direct children.
                    GroupController.Instance.GetProductInGroupAndLevel1Group(pr.gUID, out houseGroupPro, out houseProduct);
                    if (houseGroupPro != null)
                    {
                        if (houseGroupPro.GUID != null)
                        {
                            // The group's 2D object is looked up by the group's GUID. A group
                            // without a GUID, or without a 2D object, ends the search with null.
                            var proObj = GroupController.Instance.getGroupNodeObjIn2D(houseGroupPro.GUID);
                            if (proObj != null)
                            {
                                for (int i = 0; i < proObj.transform.childCount; i++)
                                {
                                    GameObject p = proObj.transform.GetChild(i).gameObject;
                                    if (productName.Contains(p.name))
                                    {
                                        if (!string.IsNullOrEmpty(tagStr))
                                        {
                                            if (p.CompareTag(tagStr))
                                            {
                                                needProduct = p;
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            needProduct = p;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // Exceptions from the lookups are swallowed here, so callers receive null, or the
            // object found before the failure, rather than an error.
            Debug.Log("1111 e = " + ex.Message);
        }

        shareMethods.AddDiagnosisLogStrMessage("GetProductGObj end");
        return needProduct;
    }
    /// <summary>
    /// 根据窗、门获取3D对象
    /// </summary>
    public static GameObject GetWinAndDoor3DGObj(string _2dname, string wallName = null)
    {
        // Finds the 3D object for a window or door named _2dname. It searches the children of the
        // 3D wall objects, optionally only walls whose name contains wallName. If that fails, it
        // looks for a scene object named _2dname plus "_3D".
        shareMethods.AddDiagnosisLogStrMessage("GetWinAndDoor3DGObj _2dname = " + _2dname);
        GameObject _3dDoor = null;
        foreach (var obj in CHouse3D.all3DWallParent)
        {
            if (obj != null)
            {
                // With wallName set, walls whose names do not contain it are skipped entirely.
                // Without it, every 3D wall's children are searched.
                if (!string.IsNullOrEmpty(wallName))
                {
                    if (obj.name.Contains(wallName))
                    {
                        for (int i = 0; i < obj.transform.childCount; i++)
                        {
                            GameObject p = obj.transform.GetChild(i).gameObject;
                            if (p.name.Contains(_2dname))
                            {
                                _3dDoor = p;
                                break;
                            }
                        }
                        if (_3dDoor != null)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < obj.transform.childCount; i++)
                    {
                        GameObject p = obj.transform.GetChild(i).gameObject;
                        if (p.name.Contains(_2dname))
                        {
                            _3dDoor = p;
                            break;
                        }
                    }
                }
                // The inner break only ends the child loop, so this second test is what stops the
                // outer loop once a match is found.
                if (_3dDoor != null)
                {
                    break;
                }
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("GetWinAndDoor3DGObj 11");
        if (_3dDoor == null)
        {
            // The fallback uses GameObject.Find, which searches the active scene by exact name, so
            // it only finds an object named _2dname + "_3D".
            if (GameObject.Find(_2dname + "_3D") != null)
            {
                _3dDoor = GameObject.Find(_2dname + "_3D");
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("GetWinAndDoor3DGObj end");
        return _3dDoor;
    }

    /// <summary>
    /// 根据3D窗、门获取2D对象
    /// </summary>
    public static GameObject GetWinAndDoor2DGObj(string _3dname, bool checkDeleteWall = false)
    {
        // Finds the 2D object of a window, door or hole by scanning the children of each wall's 2D
        // object. A child matches when _3dname contains its name.
        shareMethods.AddDiagnosisLogStrMessage("GetWinAndDoor2DGObj _3dname = " + _3dname);
        GameObject _3dDoor = null;
        foreach (RoomWallDto w in currentProgramData.WallList)
        {
            if (w != null)
            {
                // With checkDeleteWall true, walls marked deleted are searched as well as live
                // ones.
                if (checkDeleteWall || w.DeleteStatus != 1)
                {
                    GameObject wall = GetWallGObj(w);
                    if (wall != null && wall.transform.childCount > 0)
                    {
                        for (int i = 0; i < wall.transform.childCount; i++)
                        {
                            if (wall.transform.GetChild(i) != null && wall.transform.GetChild(i).name != null)
                            {
                                // A child whose first child is named "Cube" is skipped, so those
                                // children can never be returned by this method.
                                if (wall.transform.GetChild(i).childCount > 0)
                                {
                                    if (wall.transform.GetChild(i).GetChild(0).name == "Cube")
                                    {
                                        continue;
                                    }
                                }
                                // The comparison is _3dname.Contains(child name), so a 3D name
                                // that embeds the 2D object's name finds it.
                                if (_3dname.Contains(wall.transform.GetChild(i).name))
                                {
                                    _3dDoor = wall.transform.GetChild(i).gameObject;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
        return _3dDoor;
    }
    /// <summary>
    /// 根据产品名称获取3D产品对象
    /// </summary>
    public static GameObject GetProduct3DGObj(string _Name)
    {
        // Finds a product's 3D furniture object through CHouse3D.FurnitureInfoList instead of by
        // scene object name.
        shareMethods.AddDiagnosisLogStrMessage("GetProduct3DGObj _Name = " + _Name);
        string name = _Name;
        // Everything from the first underscore on is dropped before matching. For example,
        // "abc_x_y" is reduced to "abc", while "abc" is used as it is.
        if (_Name.Contains("_"))
        {
            name = _Name.Split('_')[0];
        }
        shareMethods.AddDiagnosisLogStrMessage("GetProduct3DGObj cname = " + name);
        GameObject _3dname = null;
        foreach (FurnitureInfo3D info in CHouse3D.FurnitureInfoList)
        {
            if (info != null)
            {
                if (info.myProGUID != null)
                {
                    // This is a substring test on myProGUID, and the first entry in list order
                    // that contains the reduced name wins. The returned value is that entry's
                    // furniture object.
                    if (info.myProGUID.Contains(name))
                    {
                        _3dname = info.furniture;
                        break;
                    }
                }
            }
        }
        return _3dname;
    }
    /// <summary>
    /// 根据楼板名称获取楼板对象
    /// </summary>
    public static GameObject GetFloorGObj(string floorName)
    {
        // Returns the first child of GlobalObject.flools whose name contains floorName, or null
        // for a null name or no match.
        shareMethods.AddDiagnosisLogStrMessage("GetFloorGObj floorName = " + floorName);
        GameObject needfloor = null;
        if (floorName != null)
        {
            for (int i = 0; i < GlobalObject.flools.transform.childCount; i++)
            {
                GameObject p = GlobalObject.flools.transform.GetChild(i).gameObject;
                // Matching is by substring, so a child name that embeds the room gUID is found as
                // well.
                if (p.name.Contains(floorName))
                {
                    needfloor = p;
                    break;
                }
            }
        }
        return needfloor;
    }

    /// <summary>
    /// 根据窗名称获取wall和window对象
    /// </summary>
    public static void GetWindowInWall(string winName, out RoomWallDto _wall, out RoomWallWindowDto _win)
    {
        // Finds a window by exact gUID among the windows of live walls and returns it together
        // with the wall that holds it. Both out values are null when nothing matches.
        shareMethods.AddDiagnosisLogStrMessage("GetWindowInWall");
        _win = null;
        _wall = null;
        foreach (RoomWallDto w in currentProgramData.WallList)
        {
            if (w != null)
            {
                if (w.DeleteStatus != 1)
                {
                    if (w.WallWindowList != null)
                    {
                        foreach (RoomWallWindowDto win in w.WallWindowList)
                        {
                            if (win != null)
                            {
                                // Only the first match is returned, and the method returns at
                                // once, so later walls are not checked.
                                if (win.gUID == winName)
                                {
                                    _wall = w;
                                    _win = win;
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 根据门名称获取wall和door对象
    /// </summary>
    public static void GetDoorInWall(string winName, out RoomWallDto _wall, out RoomWallDoorDto _door)
    {
        // Door counterpart of GetWindowInWall: exact gUID match among the doors of live walls,
        // returning both wall and door, or two nulls.
        shareMethods.AddDiagnosisLogStrMessage("GetDoorInWall");
        _door = null;
        _wall = null;
        foreach (RoomWallDto w in currentProgramData.WallList)
        {
            if (w.DeleteStatus != 1)
            {
                if (w.WallDoorList != null)
                {
                    foreach (RoomWallDoorDto win in w.WallDoorList)
                    {
                        if (win != null)
                        {
                            if (win.gUID == winName)
                            {
                                _wall = w;
                                _door = win;
                                return;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 设置产品显示/隐藏
    /// </summary>
    public static void SetProduct(bool value)
    {
        // Shows or hides the 2D objects of live products first. Then it does the same for every
        // live window, door and hole on every wall.
        foreach (RoomProductDto pro in currentProgramData.RoomProductDtoList)
        {
            if (pro != null)
            {
                if (pro.DeleteStatus == 0)
                {
                    var proObj = GetProductGObj(pro.gUID);
                    if (proObj != null)
                    {
                        proObj.SetActive(value);
                    }
                }
            }
        }
        // Walls here are not filtered by DeleteStatus. Only each opening's own DeleteStatus of 0
        // decides whether its object is toggled.
        foreach (RoomWallDto w in currentProgramData.WallList)
        {
            if (w != null)
            {
                foreach (RoomWallWindowDto win in w.WallWindowList)
                {
                    if (win != null)
                    {
                        if (win.DeleteStatus == 0)
                        {
                            // Each opening lookup runs GetWinAndDoor2DGObj, which scans every live
                            // wall's children again, so the cost grows with openings times walls.
                            var winObj = GetWinAndDoor2DGObj(win.gUID);
                            if (winObj != null)
                            {
                                winObj.SetActive(value);
                            }
                        }
                    }
                }
                foreach (RoomWallDoorDto door in w.WallDoorList)
                {
                    if (door != null)
                    {
                        if (door.DeleteStatus == 0)
                        {
                            var doorObj = GetWinAndDoor2DGObj(door.gUID);
                            if (doorObj != null)
                            {
                                doorObj.SetActive(value);
                            }
                        }
                    }
                }
                foreach (RoomWallHoleDto hole in w.WallHoleList)
                {
                    if (hole != null)
                    {
                        if (hole.DeleteStatus == 0)
                        {
                            var holeObj = GetWinAndDoor2DGObj(hole.gUID);
                            if (holeObj != null)
                            {
                                holeObj.SetActive(value);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 设置楼板显隐/隐藏
    /// </summary>
    public static void SetFloor(bool value, OpenType curType)
    {
        // Applies the wall colour for the same mode first. Then, for each live room, it restyles
        // the floor object found by the room's gUID.
        setWall(value);
        foreach (RoomDto floor in currentProgramData.RoomList)
        {
            if (floor != null)
            {
                if (floor.DeleteStatus != 1)
                {
                    var floorObj = GetFloorGObj(floor.gUID);
                    if (floorObj != null && floorObj.GetComponent<Renderer>() != null && floorObj.GetComponent<Renderer>().material != null)
                    {
                        // With value true, the floor gets a transparent dark colour, its
                        // MeshCollider is disabled and its children are hidden.
                        if (value)
                        {
                            floorObj.GetComponent<Renderer>().material.shader = Shader.Find("Legacy Shaders/Transparent/Diffuse");
                            floorObj.GetComponent<Renderer>().material.color = new Color(0f, 0f, 0f, 30f / 255f);

                            if (floorObj.GetComponent<MeshCollider>() != null)
                            {
                                floorObj.GetComponent<MeshCollider>().enabled = false;
                            }
                            for (int i = 0; i < floorObj.transform.childCount; i++)
                            {
                                if (floorObj.transform.GetChild(i) != null)
                                {
                                    floorObj.transform.GetChild(i).gameObject.SetActive(false);
                                }
                            }
                        }
                        else
                        {
                            // With value false, OpenType.Zhao chooses between a semi-transparent
                            // white material while facsimileTexture is active and an opaque white
                            // Diffuse material otherwise. Other types get the same dark
                            // transparent look as the true branch.
                            if (curType == OpenType.Zhao)
                            {
                                //精细化:改为白色材质，精细化代码会替换图片
                                if (GlobalObject.facsimileTexture.activeSelf)
                                {
                                    floorObj.GetComponent<Renderer>().material.shader = Shader.Find("Legacy Shaders/Transparent/Diffuse");
                                    floorObj.GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 0.5f);
                                }
                                else
                                {
                                    floorObj.GetComponent<Renderer>().material.shader = Shader.Find("Diffuse");
                                    floorObj.GetComponent<Renderer>().material.color = Color.white;
                                }
                            }
                            else
                            {
                                floorObj.GetComponent<Renderer>().material.shader = Shader.Find("Legacy Shaders/Transparent/Diffuse");
                                floorObj.GetComponent<Renderer>().material.color = new Color(0f, 0f, 0f, 30f / 255f);
                            }

                            // Also with value false, the collider is enabled again and all
                            // children are shown, undoing what the true branch disabled.
                            if (floorObj.GetComponent<MeshCollider>() != null)
                            {
                                floorObj.GetComponent<MeshCollider>().enabled = true;
                            }
                            for (int i = 0; i < floorObj.transform.childCount; i++)
                            {
                                if (floorObj.transform.GetChild(i) != null && floorObj.transform.GetChild(i).gameObject != null)
                                {
                                    floorObj.transform.GetChild(i).gameObject.SetActive(true);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    public static void setWall(bool value)
    {
        // The value true sets both colour fields to the translucent RGBA value, and false sets
        // both to the opaque grey.
        if (value)
        {
            DrawRoomScript.drawRoomScript.defaultWallColor = new Color(0.18431373f, 0.18431373f, 0.18431373f, 0.5882353f);
            DrawRoomScript.drawRoomScript.facsimileWallColor = new Color(0.18431373f, 0.18431373f, 0.18431373f, 0.5882353f);
        }
        else
        {
            DrawRoomScript.drawRoomScript.defaultWallColor = new Color(133f / 255f, 133f / 255f, 133f / 255f);
            DrawRoomScript.drawRoomScript.facsimileWallColor = new Color(133f / 255f, 133f / 255f, 133f / 255f);
        }
        // Only defaultWallColor is applied to the existing 2D wall renderers. facsimileWallColor
        // is only stored on DrawRoomScript.
        foreach (RoomWallDto wall in currentProgramData.WallList)
        {
            if (!wall.IsNullOrDeleted())
            {
                var wallObj = GetWallGObj(wall);
                if (wallObj != null && wallObj.GetComponent<Renderer>() != null)
                {
                    wallObj.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
                }
            }
        }
    }

    public static string GetPointWhetherTheCurrentRoom(List<RoomPointDto> points)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetPointWhetherTheCurrentRoom");
        // An empty list returns "" before any rooms are checked. A null list throws here.
        if (points.Count <= 0)
        {
            return "";
        }

        // Returns the gUID of the first live room that contains every given point, or "" when none
        // does.
        foreach (RoomDto room in currentProgramData.RoomList)
        {
            //点是否组成一个房间且获取该房间
            int roomRelationPoints = 0;
            if (room.DeleteStatus != 1)
            {
                // This compares counts, not sets. Every pair of equal gUIDs adds one, and the room
                // matches when the total equals points.Count. For example, points {A,B,C} match a
                // room [A,B,C,D], since the total is 3.
                foreach (string pointGUID in room.PointGUIDList)
                {
                    foreach (RoomPointDto p in points)
                    {
                        if (pointGUID == p.gUID)
                        {
                            roomRelationPoints++;
                        }
                    }
                }
                if (roomRelationPoints == points.Count)
                {
                    return room.gUID;
                }
            }
        }
        return "";
    }

    /// <summary>
    /// 根据洞洞名称获取wall和Hole对象
    /// </summary>
    public static void GetHoleInWall(string winName, out RoomWallDto _wall, out RoomWallHoleDto _win)
    {
        // Hole counterpart of GetWindowInWall: exact gUID match among the holes of live walls,
        // returning the wall and the hole, or two nulls.
        shareMethods.AddDiagnosisLogStrMessage("GetHoleInWall");
        _win = null;
        _wall = null;
        foreach (RoomWallDto w in currentProgramData.WallList)
        {
            if (w.DeleteStatus != 1)
            {
                if (w.WallHoleList != null)
                {
                    foreach (RoomWallHoleDto win in w.WallHoleList)
                    {
                        if (win != null)
                        {
                            if (win.gUID == winName)
                            {
                                _wall = w;
                                _win = win;
                                return;
                            }
                        }
                    }
                }
            }
        }
    }
}
