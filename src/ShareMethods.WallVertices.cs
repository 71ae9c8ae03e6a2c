/*
 * Finds walls, wall records, custom images and wall child objects by GUID, builds the 2D outline
 * polygon of a wall where it meets other walls, and offers floor raycasts, 2D door and window
 * placement and room membership checks. GetWallVertexs finds the wall's end points and a
 * four-corner base outline from getp, then calls GetPerPointVertexs once for each end.
 * GetPerPointVertexs collects the walls at that point, sorts them by angle with GetOrderlyArrange,
 * and intersects this wall's outline edges with the walls before and after it through
 * getWallMeshIntersectionV2. The optional pDic, BPRelationWalls and EPRelationWalls dictionaries
 * act as lookup caches, and any missing key falls back to GetWallBeginAndEndPoint or
 * GetWallsByPoint. GUID lookups return the first match in list order.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class ShareMethods : MonoBehaviour
{
    // Nhà 3D - Xóa bỏ wall null
    public static void clearNullWallObject()
    {
        shareMethods.AddDiagnosisLogStrMessage("clearNullWallObject", false);
        // Walks backwards so that RemoveAt does not shift entries that are still to be visited.
        // Unity's overloaded == also treats destroyed GameObjects as null, so destroyed walls are
        // pruned here too.
        for (int i = CHouse3D.all3DWallParent.Count - 1; i >= 0; i--)
        {
            if (CHouse3D.all3DWallParent[i] == null)
            {
                CHouse3D.all3DWallParent.RemoveAt(i);
            }
        }
    }

    // Nhà 3D - Chọn ra wall qua GUID
    public static GameObject getWallObjectByGUID(string guid)
    {
        shareMethods.AddDiagnosisLogStrMessage("getWallObjectByGUID", false);
        // Pruning first means the .name access below never touches a destroyed entry.
        clearNullWallObject();
        for (int i = 0; i < CHouse3D.all3DWallParent.Count; i++)
        {
            // The match is by substring on the object name, so the first wall in list order whose
            // name contains guid wins.
            if (CHouse3D.all3DWallParent[i].name.Contains(guid))
            {
                return CHouse3D.all3DWallParent[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Wall data
    /// </summary>
    /// <param name="houseDto"></param>
    /// <param name="GUID"></param>
    /// <returns></returns>
    public static RoomWallDto GetWallDataByHouseDataAndWallGUID(HouseLayoutSolutionDto houseDto, string GUID)
    {
        // The match runs in the reverse direction: the given GUID string must contain the wall's
        // gUID, so a longer name with the wall GUID inside it also matches. Null entries and walls
        // with DeleteStatus 1 are skipped, and null is returned when nothing matches.
        shareMethods.AddDiagnosisLogStrMessage("GetWallDataByGUID", false);
        RoomWallDto _wallData = null;
        foreach (RoomWallDto _wall in houseDto.WallList)
        {
            if (_wall != null && _wall.DeleteStatus != 1 && GUID.Contains(_wall.gUID))
            {
                _wallData = _wall;
                break;
            }
        }
        return _wallData;
    }

    /// <summary>
    /// Wall data
    /// </summary>
    /// <param name="GUID"></param>
    /// <returns></returns>
    public static RoomWallDto GetWallDataByGUIDContainDelete(string GUID)
    {
        // Same substring rule as above, but deleted walls are included, so a wall removed from the
        // plan can still be found.
        shareMethods.AddDiagnosisLogStrMessage("GetWallDataByGUID", false);
        RoomWallDto _wallData = null;
        foreach (RoomWallDto _wall in currentProgramData.WallList)
        {
            if (_wall != null && GUID.Contains(_wall.gUID))
            {
                _wallData = _wall;
                break;
            }
        }
        return _wallData;
    }

    /// <summary>
    /// The strictest lookup: deleted walls, an empty or null GUID argument and walls with no gUID
    /// are all skipped before the Contains test, which returns null instead of matching.
    /// </summary>
    public static RoomWallDto GetWallDataByGUID(string GUID)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetWallDataByGUID", false);
        RoomWallDto _wallData = null;
        foreach (RoomWallDto _wall in currentProgramData.WallList)
        {
            if (_wall != null && _wall.DeleteStatus != 1)
            {
                if (!string.IsNullOrEmpty(GUID) && !string.IsNullOrEmpty(_wall.gUID) && GUID.Contains(_wall.gUID))
                {
                    _wallData = _wall;
                    break;
                }
            }
        }
        return _wallData;
    }

    /// <summary>
    /// Returns only a wall whose DeleteStatus is 1, which is the mirror of GetWallDataByGUID.
    /// </summary>
    public static RoomWallDto GetDeleteWallDataByGUID(string GUID)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetDeleteWallDataByGUID", false);
        RoomWallDto _wallData = null;
        foreach (RoomWallDto _wall in currentProgramData.WallList)
        {
            if (_wall.DeleteStatus == 1 && GUID.Contains(_wall.gUID))
            {
                _wallData = _wall;
                break;
            }
        }
        return _wallData;
    }

    /// <summary>
    /// Searches the plan's custom image list instead of its walls, skipping entries whose State is
    /// 1, and uses the same reverse substring match.
    /// </summary>
    public static HouseUsedCustomImage GetUserCustomImageDataByGUID(string GUID)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetUserCustomImageDataByGUID", false);
        HouseUsedCustomImage _wallData = null;
        foreach (HouseUsedCustomImage _wall in currentProgramData.HouseUsedCustomImage)
        {
            if (_wall != null && _wall.State != 1 && GUID.Contains(_wall.gUID))
            {
                _wallData = _wall;
                break;
            }
        }
        return _wallData;
    }


    /// <summary>
    /// Gameobject
    /// </summary>
    /// <param name="wallname"></param>
    /// <param name="wallchildname"></param>
    /// <returns></returns>
    public static GameObject returnWallChildObj(string wallname, string wallchildname)
    {
        // Takes the first parent whose name contains wallname and has a direct child named exactly
        // wallchildname. If a matching parent lacks that child, the search moves on to later
        // parents. Grandchildren are never searched.
        shareMethods.AddDiagnosisLogStrMessage("returnWallChildObj", false);
        foreach (GameObject w in CHouse3D.all3DWallParent)
        {
            if (w != null && w.name.Contains(wallname))
            {
                for (int i = 0; i < w.transform.childCount; i++)
                {
                    if (w.transform.GetChild(i).name == wallchildname)
                        return w.transform.GetChild(i).gameObject;
                }
            }
        }
        return null;
    }



    /// <summary>
    /// Returns this wall's outline polygon. beginUvPoints and endUvPoints come back with the corner
    /// points used at each end, and the resolved end points come back in _beginP and _endP. If
    /// either end point is missing or has a DeleteStatus other than 0, the polygon and both lists
    /// are empty.
    /// </summary>
    public static List<Vector2> GetWallVertexs(RoomWallDto _wall, out List<Vector2> beginUvPoints, out List<Vector2> endUvPoints, out RoomPointDto _beginP, out RoomPointDto _endP,
        bool isDragUpDateWallCall = false,
        Dictionary<string, RoomPointDto> pDic = null, Dictionary<string, List<RoomWallDto>> BPRelationWalls = null, Dictionary<string, List<RoomWallDto>> EPRelationWalls = null)
    {

        #region Tin Local Var
        //Local Var
        shareMethods.AddDiagnosisLogStrMessage("GetWallVertexs", false);
        float _thickness = 0;
        // Out lists start empty and never null, so callers can read Count even on the early-exit
        // path.
        beginUvPoints = new List<Vector2>();
        endUvPoints = new List<Vector2>();
        List<Vector2> _wallV2News = new List<Vector2>();
        _beginP = null;
        _endP = null;

        #endregion

        // The cache is used only when both end point keys are present. Otherwise both points are
        // looked up again, so a cache that holds only one point is ignored.
        if (pDic != null
                && !string.IsNullOrEmpty(_wall.BeginPointGUID) && !string.IsNullOrEmpty(_wall.EndPointGUID)
                && pDic.ContainsKey(_wall.BeginPointGUID) && pDic.ContainsKey(_wall.EndPointGUID))
        {
            _beginP = pDic[_wall.BeginPointGUID];
            _endP = pDic[_wall.EndPointGUID];
        }
        else
        {
            GetWallBeginAndEndPoint(_wall, out _beginP, out _endP);
        }
        if (_beginP != null && _endP != null && _beginP.DeleteStatus == 0 && _endP.DeleteStatus == 0)
        {
            shareMethods.AddDiagnosisLogStrMessage("GetWallVertexs 111", false);
            // The base outline from getp is used by index 0 to 3: corners 0 and 3 are treated as
            // the begin-side pair, and corners 2 and 1 as the end-side pair, in that order.
            _thickness = (float)_wall.thickness;
            // Point Position
            Vector2[] _currentWallV2s = DrawRoomScript.drawRoomScript.shareMathD.getp(_beginP.MyV2(), _endP.MyV2(), _thickness);

            // 顶点网络坐标
            beginUvPoints = GetPerPointVertexs(_wall, _beginP, _currentWallV2s, true, isDragUpDateWallCall, pDic, BPRelationWalls, EPRelationWalls);
            // An empty result means the joint could not be resolved at the begin end, so the plain
            // corners 0 and 3 stand in.
            if (beginUvPoints.Count == 0)
            {
                //添加两个默认点 - 不需要倒序list
                beginUvPoints.Add(_currentWallV2s[0]);
                beginUvPoints.Add(_currentWallV2s[3]);
            }
            // 底点网络坐标
            endUvPoints = GetPerPointVertexs(_wall, _endP, _currentWallV2s, false, isDragUpDateWallCall, pDic, BPRelationWalls, EPRelationWalls);
            // The end-side default is added as 2 then 1, which keeps the corners in walking order
            // around the outline.
            if (endUvPoints.Count == 0)
            {
                //添加两个默认点 - 倒序list
                endUvPoints.Add(_currentWallV2s[2]);
                endUvPoints.Add(_currentWallV2s[1]);
            }

            //查找矢量相交的顶点
            List<Vector2> _hasUsedUvsLists = new List<Vector2>();
            // _hasUsedUvsLists records candidates that took part in an intersection, so they are
            // not added again as plain corners below.
            List<Vector2> _lookUvPoints = new List<Vector2>();
            // For each candidate except the joint point itself, a line from the begin point
            // through that candidate is intersected with a line from the end point through each
            // end candidate. A hit counts only if GetIntersections returns non-zero and the point
            // is neither NaN nor exactly Vector2.zero. In that case both candidates are marked
            // used.
            foreach (Vector2 _beginUV in beginUvPoints)
            {
                if (_beginUV != _beginP.MyV2())
                {
                    foreach (Vector2 _endUV in endUvPoints)
                    {
                        if (_endUV != _endP.MyV2())
                        {
                            Vector2 p_intersectionUV = Vector2.zero;
                            if (DrawRoomScript.drawRoomScript.shareMathD.GetIntersections(_beginP.MyV2(), _beginUV, _endP.MyV2(), _endUV, out p_intersectionUV) != 0 && p_intersectionUV != Vector2.zero && !float.IsNaN(p_intersectionUV.x) && !float.IsNaN(p_intersectionUV.y))
                            {
                                _hasUsedUvsLists.Add(_beginUV);
                                _hasUsedUvsLists.Add(_endUV);
                                _lookUvPoints.Add(p_intersectionUV);
                            }

                        }
                    }
                }

            }
            // Intersection points come first in the outline, followed by any unused begin
            // candidates and then unused end candidates.
            _wallV2News.AddRange(_lookUvPoints);

            foreach (Vector2 beginV2 in beginUvPoints)
            {
                // Unity's Vector2 == and List.Contains compare approximately, so candidates that
                // lie almost on an existing vertex are also dropped.
                if (!_wallV2News.Contains(beginV2) && !_hasUsedUvsLists.Contains(beginV2))
                {
                    _wallV2News.Add(beginV2);
                }
            }
            foreach (Vector2 endV2 in endUvPoints)
            {
                if (!_wallV2News.Contains(endV2) && !_hasUsedUvsLists.Contains(endV2))
                {
                    _wallV2News.Add(endV2);
                }
            }
            // Three points at an end can only be left intersection, joint point, right
            // intersection, as built by GetPerPointVertexs. The middle one is dropped from the
            // returned list only, and the polygon built above still holds it.
            if (beginUvPoints.Count == 3)
            {
                beginUvPoints.RemoveAt(1);
            }
            if (endUvPoints.Count == 3)
            {
                endUvPoints.RemoveAt(1);
            }
            //如果没有相交边缘
            if (_wallV2News.Count < 3)
            {
                Vector2[] _currentWallV2s1 = DrawRoomScript.drawRoomScript.shareMathD.getp(_beginP.MyV2(), _endP.MyV2(), _thickness);
                _wallV2News.Clear();
                for (int i = _currentWallV2s1.Count() - 1; i >= 0; i--)
                {
                    _wallV2News.Add(_currentWallV2s1[i]);
                }
            }
        }

        return _wallV2News;
    }

    /// <summary>
    /// Returns the corner points at one end of _wall. islocation is true for the begin end. The
    /// list holds the two plain corners, or up to three joint points: the intersection with the
    /// previous wall, the shared point and the intersection with the next wall.
    /// </summary>
    public static List<Vector2> GetPerPointVertexs(RoomWallDto _wall, RoomPointDto _point, Vector2[] currentWall, bool islocation,
        bool isDragUpDateWallCall = false,
        Dictionary<string, RoomPointDto> pDic = null, Dictionary<string, List<RoomWallDto>> BPRelationWalls = null, Dictionary<string, List<RoomWallDto>> EPRelationWalls = null)
    {

        #region Tin Local
        //Local Var
        shareMethods.AddDiagnosisLogStrMessage("GetPerPointVertexs", false);
        List<Vector2> _wallMainV2s = new List<Vector2>();

        List<RoomWallDto> _BeginWallList = null;
        List<RoomWallDto> _EndWallList = null;

        // Both relation caches must hold the point before either is used. Otherwise both lists are
        // rebuilt from the point.
        if (BPRelationWalls != null && EPRelationWalls != null
            && BPRelationWalls.ContainsKey(_point.gUID) && EPRelationWalls.ContainsKey(_point.gUID))
        {
            _BeginWallList = BPRelationWalls[_point.gUID];
            _EndWallList = EPRelationWalls[_point.gUID];
        }
        else
        {
            GetWallsByPoint(_point, out _BeginWallList, out _EndWallList, pDic);
        }

        //以点连接的墙列表 - 从起点开始的集合
        List<RoomWallDto> _wallLists = GetOrderlyArrange(_point, _BeginWallList, _EndWallList, pDic);
        // This length and centre feed the distance check that rejects far-off intersections below.
        float _WallLength = _wall.WallLength();
        Vector2 _wallCenterPoint = _wall.WallCenterPoint();

        #endregion

        // With only this wall at the point, or during a drag update, neighbours are ignored and
        // the plain corners are used.
        if (_wallLists.Count > 1 && !isDragUpDateWallCall)
        {
            shareMethods.AddDiagnosisLogStrMessage("GetPerPointVertexs 11", false);
            // Locates this wall in the angle-sorted list and picks its neighbours with
            // wrap-around. For example, in [A, B, C] with the current wall A at index 0, the
            // previous wall is C and the next is B.
            for (int i = 0; i < _wallLists.Count; i++)
            {
                if (_wallLists[i].gUID == _wall.gUID)
                {
                    RoomWallDto _nextWall = null;
                    RoomWallDto _lastWall = null;
                    if (i == 0)
                    {
                        // With exactly two walls, both neighbours are the same wall. The check
                        // further down then leaves out the shared point.
                        _lastWall = _wallLists[_wallLists.Count - 1];
                        _nextWall = _wallLists[i + 1];
                    }
                    else if (i == _wallLists.Count - 1)
                    {
                        _lastWall = _wallLists[i - 1];
                        _nextWall = _wallLists[0];
                    }
                    else
                    {
                        _lastWall = _wallLists[i - 1];
                        _nextWall = _wallLists[i + 1];
                    }

                    if (_lastWall != null)
                    {
                        float _lastWallLength = _lastWall.WallLength();
                        Vector2 _lastWallCenterPoint = _lastWall.WallCenterPoint();
                        shareMethods.AddDiagnosisLogStrMessage("GetPerPointVertexs _lastWall", false);
                        RoomPointDto _LLastWallBeginPoint = null;
                        RoomPointDto _LLastWallEndPoint = null;
                        if (pDic != null && pDic.ContainsKey(_lastWall.BeginPointGUID) && pDic.ContainsKey(_lastWall.EndPointGUID))
                        {
                            _LLastWallBeginPoint = pDic[_lastWall.BeginPointGUID];
                            _LLastWallEndPoint = pDic[_lastWall.EndPointGUID];
                        }
                        else
                        {
                            GetWallBeginAndEndPoint(_lastWall, out _LLastWallBeginPoint, out _LLastWallEndPoint);
                        }
                        if (_LLastWallBeginPoint == null || _LLastWallBeginPoint.DeleteStatus == 1 || _LLastWallEndPoint == null || _LLastWallEndPoint.DeleteStatus == 1)
                        {
                            // This continue skips the shared point and next-wall steps as well. No
                            // other list entry has this gUID, so the method then falls through
                            // with nothing added and the caller uses its defaults.
                            continue;
                        }
                        //求交集
                        Vector2 v1 = getWallMeshIntersectionV2(_wall, _point, currentWall, _lastWall, _LLastWallBeginPoint, _LLastWallEndPoint, islocation, true, false, isDragUpDateWallCall);
                        // A result is rejected if it is NaN or if its distances to the two wall
                        // centres add up to more than twice the two lengths combined. For example,
                        // with lengths 4 and 6 the limit is 20, so distances of 15 and 12 (27)
                        // fail.
                        if (float.IsNaN(v1.x) || float.IsNaN(v1.y) || (Vector2.Distance(v1, _lastWallCenterPoint) + Vector2.Distance(v1, _wallCenterPoint) > (_WallLength + _lastWallLength) * 2f))
                        {
                            // 用新的厚度取值
                            Vector2 v1New = getWallMeshIntersectionV2(_wall, _point, currentWall, _lastWall, _LLastWallBeginPoint, _LLastWallEndPoint, islocation, true, true, isDragUpDateWallCall);
                            if (!float.IsNaN(v1New.x) && !float.IsNaN(v1New.y) && !(Vector2.Distance(v1New, _lastWallCenterPoint) + Vector2.Distance(v1New, _wallCenterPoint) > (_WallLength + _lastWallLength) * 2f))
                            {
                                _wallMainV2s.Add(v1New);
                            }
                        }
                        else
                        {
                            // 原值
                            _wallMainV2s.Add(v1);
                        }
                    }

                    // The shared point is added between the two intersections only when the
                    // neighbours differ, which means three or more walls meet here. NaN
                    // coordinates and coordinates above 100000 are skipped.
                    if (_lastWall.gUID != _nextWall.gUID)
                    {
                        shareMethods.AddDiagnosisLogStrMessage("GetPerPointVertexs _lastWall.gUID != _nextWall.gUID", false);
                        float xValue = (float)_point.x;
                        float yValue = (float)_point.y;
                        if (!float.IsNaN(xValue) && !float.IsNaN(yValue) && !(xValue > 100000f) && !(yValue > 100000f))
                        {
                            _wallMainV2s.Add(new Vector2(xValue, yValue));
                        }
                    }

                    // This mirrors the previous-wall step. Here an invalid neighbour end point
                    // only skips this side and does not abandon the other steps.
                    if (_nextWall != null)
                    {
                        float _nextWallLength = _nextWall.WallLength();
                        Vector2 _nextWallCenterPoint = _nextWall.WallCenterPoint();
                        shareMethods.AddDiagnosisLogStrMessage("GetPerPointVertexs _nextWall", false);
                        RoomPointDto _LNextWallBeginPoint = null;
                        RoomPointDto _LNextWallEndPoint = null;
                        if (pDic != null && pDic.ContainsKey(_nextWall.BeginPointGUID) && pDic.ContainsKey(_nextWall.EndPointGUID))
                        {
                            _LNextWallBeginPoint = pDic[_nextWall.BeginPointGUID];
                            _LNextWallEndPoint = pDic[_nextWall.EndPointGUID];
                        }
                        else
                        {
                            GetWallBeginAndEndPoint(_nextWall, out _LNextWallBeginPoint, out _LNextWallEndPoint);
                        }
                        if (_LNextWallBeginPoint != null && _LNextWallBeginPoint.DeleteStatus != 1 && _LNextWallEndPoint != null && _LNextWallEndPoint.DeleteStatus != 1)
                        {
                            // isLastWall is false, so the edge pairing for the following wall is
                            // used.
                            Vector2 v2 = getWallMeshIntersectionV2(_wall, _point, currentWall, _nextWall, _LNextWallBeginPoint, _LNextWallEndPoint, islocation, false, false, isDragUpDateWallCall);
                            if (float.IsNaN(v2.x) || float.IsNaN(v2.y) || (Vector2.Distance(v2, _nextWallCenterPoint) + Vector2.Distance(v2, _wallCenterPoint) > (_WallLength + _nextWallLength) * 2f))
                            {
                                // 用新的厚度取值
                                Vector2 v2New = getWallMeshIntersectionV2(_wall, _point, currentWall, _nextWall, _LNextWallBeginPoint, _LNextWallEndPoint, islocation, false, true, isDragUpDateWallCall);
                                if (!float.IsNaN(v2New.x) && !float.IsNaN(v2New.y) && !(Vector2.Distance(v2New, _nextWallCenterPoint) + Vector2.Distance(v2New, _wallCenterPoint) > (_WallLength + _nextWallLength) * 2f))
                                {
                                    _wallMainV2s.Add(v2New);
                                }
                            }
                            else
                            {
                                // 原值
                                _wallMainV2s.Add(v2);
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // Fallback corners use the same pairs as GetWallVertexs' defaults: 0 and 3 at the
            // begin end, 2 then 1 at the end end. Each pair is added only if all four coordinates
            // are finite and not above 100000.
            if (islocation)
            {
                shareMethods.AddDiagnosisLogStrMessage("GetPerPointVertexs islocation", false);
                if (!float.IsNaN(currentWall[0].x) && !float.IsNaN(currentWall[0].y) && !float.IsNaN(currentWall[3].x) && !float.IsNaN(currentWall[3].y)
                    && !(currentWall[0].x > 100000f) && !(currentWall[0].y > 100000f) && !(currentWall[3].x > 100000f) && !(currentWall[3].y > 100000f))
                {
                    _wallMainV2s.Add(currentWall[0]);
                    _wallMainV2s.Add(currentWall[3]);
                }
            }
            else
            {
                shareMethods.AddDiagnosisLogStrMessage("GetPerPointVertexs  !islocation", false);
                if (!float.IsNaN(currentWall[1].x) && !float.IsNaN(currentWall[1].y) && !float.IsNaN(currentWall[2].x) && !float.IsNaN(currentWall[2].y)
                    && !(currentWall[1].x > 100000f) && !(currentWall[1].y > 100000f) && !(currentWall[2].x > 100000f) && !(currentWall[2].y > 100000f))
                {
                    _wallMainV2s.Add(currentWall[2]);
                    _wallMainV2s.Add(currentWall[1]);
                }
            }
        }

        // One NaN or infinite coordinate anywhere discards the whole joint result, and the plain
        // corners are used instead.
        bool _nanChange = false;
        for (int i = 0; i < _wallMainV2s.Count; i++)
        {
            if (float.IsInfinity(_wallMainV2s[i].x) || float.IsNaN(_wallMainV2s[i].x) || float.IsInfinity(_wallMainV2s[i].y) || float.IsNaN(_wallMainV2s[i].y))
            {
                _nanChange = true;
                break;
            }
        }
        if (_nanChange)
        {
            _wallMainV2s.Clear();
            if (islocation)
            {
                shareMethods.AddDiagnosisLogStrMessage("GetPerPointVertexs  111 !islocation", false);
                if (!float.IsNaN(currentWall[0].x) && !float.IsNaN(currentWall[0].y) && !float.IsNaN(currentWall[3].x) && !float.IsNaN(currentWall[3].y)
                    && !(currentWall[0].x > 100000f) && !(currentWall[0].y > 100000f) && !(currentWall[3].x > 100000f) && !(currentWall[3].y > 100000f))
                {
                    _wallMainV2s.Add(currentWall[0]);
                    _wallMainV2s.Add(currentWall[3]);
                }
            }
            else
            {
                shareMethods.AddDiagnosisLogStrMessage("GetPerPointVertexs  222 !islocation", false);
                if (!float.IsNaN(currentWall[1].x) && !float.IsNaN(currentWall[1].y) && !float.IsNaN(currentWall[2].x) && !float.IsNaN(currentWall[2].y)
                    && !(currentWall[1].x > 100000f) && !(currentWall[1].y > 100000f) && !(currentWall[2].x > 100000f) && !(currentWall[2].y > 100000f))
                {
                    _wallMainV2s.Add(currentWall[2]);
                    _wallMainV2s.Add(currentWall[1]);
                }
            }
        }

        // The result can be empty when even the plain corners fail the checks. GetWallVertexs then
        // supplies its own defaults.
        return _wallMainV2s;
    }

    /// <summary>
    /// Builds the neighbour's four-corner outline with getp and returns where one edge of it
    /// crosses one edge of the current outline. The neighbour uses this wall's thickness during
    /// drag updates or when isUseCurThickness is set, and its own thickness otherwise.
    /// </summary>
    private static Vector2 getWallMeshIntersectionV2(RoomWallDto curW, RoomPointDto curP, Vector2[] currentWallV2s, RoomWallDto otherW, RoomPointDto otherWBP, RoomPointDto otherWEP, bool islocation, bool isLastWall, bool isUseCurThickness, bool isDragUpDateWallCall = false)
    {
        Vector2[] _otherWallV2;
        if (isDragUpDateWallCall)
        {
            _otherWallV2 = DrawRoomScript.drawRoomScript.shareMathD.getp(otherWBP.MyV2(), otherWEP.MyV2(), (float)curW.thickness);
        }
        else
        {
            if (isUseCurThickness)
            {
                _otherWallV2 = DrawRoomScript.drawRoomScript.shareMathD.getp(otherWBP.MyV2(), otherWEP.MyV2(), (float)curW.thickness);
            }
            else
            {
                _otherWallV2 = DrawRoomScript.drawRoomScript.shareMathD.getp(otherWBP.MyV2(), otherWEP.MyV2(), (float)otherW.thickness);
            }
        }
        // Stays (0,0) if the neighbour touches curP at neither end. GetWallVertexs also discards
        // (0,0) as a failed hit.
        Vector2 intersectionV2 = new Vector2();
        // For the previous wall, the current edge is 0-1 at the begin end and 2-3 at the end end.
        // The neighbour's edge is 2-3 if it begins at the point and 0-1 if it ends there.
        if (isLastWall)
        {
            if (otherW.BeginPointGUID == curP.gUID)
            {
                //另一堵墙连点:BeginPointGUID = curP.gUID
                if (islocation)
                {
                    intersectionV2 = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(currentWallV2s[0], currentWallV2s[1], _otherWallV2[2], _otherWallV2[3]);
                }
                else
                {
                    intersectionV2 = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(currentWallV2s[2], currentWallV2s[3], _otherWallV2[2], _otherWallV2[3]);
                }
            }
            else if (otherW.EndPointGUID == curP.gUID)
            {
                //另一堵墙连点:EndPointGUID = curP.gUID
                if (islocation)
                {
                    intersectionV2 = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(currentWallV2s[0], currentWallV2s[1], _otherWallV2[0], _otherWallV2[1]);
                }
                else
                {
                    intersectionV2 = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(currentWallV2s[2], currentWallV2s[3], _otherWallV2[0], _otherWallV2[1]);
                }
            }
        }
        else
        {
            // For the next wall, the current edges are swapped (2-3 at the begin end, 0-1 at the
            // end end), and so are the neighbour's (0-1 if it begins at the point, 2-3 if it ends
            // there).
            if (otherW.BeginPointGUID == curP.gUID)
            {
                //另一堵墙连点:BeginPointGUID = curP.gUID
                if (islocation)
                {
                    intersectionV2 = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(currentWallV2s[2], currentWallV2s[3], _otherWallV2[0], _otherWallV2[1]);
                }
                else
                {
                    intersectionV2 = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(currentWallV2s[0], currentWallV2s[1], _otherWallV2[0], _otherWallV2[1]);
                }
            }
            // This is a separate if and not an else, so a neighbour that both begins and ends at
            // curP takes the end-point pairing.
            if (otherW.EndPointGUID == curP.gUID)
            {
                //另一堵墙连点:EndPointGUID = curP.gUID
                if (islocation)
                {
                    intersectionV2 = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(currentWallV2s[2], currentWallV2s[3], _otherWallV2[2], _otherWallV2[3]);
                }
                else
                {
                    intersectionV2 = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(currentWallV2s[0], currentWallV2s[1], _otherWallV2[2], _otherWallV2[3]);
                }
            }
        }
        return intersectionV2;
    }

    /// <summary>
    /// 获取按角度值的顺序集合
    /// </summary>
    /// <param name="_point"></param> 重点
    /// <param name="_beginWallList"></param> 开始墙体集合
    /// <param name="_endWallList"></param> 结束墙体集合
    /// <returns></returns>
    public static List<RoomWallDto> GetOrderlyArrange(RoomPointDto _point, List<RoomWallDto> _beginWallList, List<RoomWallDto> _endWallList,
        Dictionary<string, RoomPointDto> pDic = null)
    {
        // Concatenates walls that begin at the point with walls that end there, then bubble-sorts
        // them by direction. If _point is null, the list is returned unsorted.
        shareMethods.AddDiagnosisLogStrMessage("GetOrderlyArrange", false);
        List<RoomWallDto> _wallLists = new List<RoomWallDto>();
        _wallLists.AddRange(_beginWallList);
        _wallLists.AddRange(_endWallList);

        //求结果集的角度值
        if (_point != null)
        {
            for (int i = 0; i < _wallLists.Count; i++)
            {
                // Each pass stops one short of the list end, and the j + 1 guard keeps the last
                // index from being read past. If the following entry is deleted, that pair is not
                // compared, so the deleted wall stays where it is.
                for (int j = 0; j < _wallLists.Count - i; j++)
                {
                    if (j + 1 != _wallLists.Count)
                    {
                        if (_wallLists[j + 1].DeleteStatus != 1)
                        {
                            RoomWallDto _nextWall = _wallLists[j + 1];
                            RoomWallDto _wall = _wallLists[j];

                            if (_nextWall != null && _wall != null)
                            {
                                RoomPointDto _BeginPointNext = null;
                                RoomPointDto _EndPointNext = null;
                                if (pDic != null
                                    && !string.IsNullOrEmpty(_nextWall.BeginPointGUID) && !string.IsNullOrEmpty(_nextWall.EndPointGUID)
                                    && pDic.ContainsKey(_nextWall.BeginPointGUID) && pDic.ContainsKey(_nextWall.EndPointGUID))
                                {
                                    _BeginPointNext = pDic[_nextWall.BeginPointGUID];
                                    _EndPointNext = pDic[_nextWall.EndPointGUID];
                                }
                                else
                                {
                                    GetWallBeginAndEndPoint(_nextWall, out _BeginPointNext, out _EndPointNext);
                                }
                                if (_BeginPointNext != null && _EndPointNext != null)
                                {
                                    // The angle is measured along the wall pointing away from
                                    // _point, swapping begin and end when the wall ends at the
                                    // point. A wall that touches neither end keeps angle 0.
                                    float _nextAngle = 0;
                                    // 起始点相等
                                    if (_nextWall.BeginPointGUID == _point.gUID)
                                    {
                                        // 当前墙体起始点 _point.gUID
                                        // 下一个对比的墙体起始点_BeginPointNext
                                        _nextAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2((float)_BeginPointNext.x, (float)_BeginPointNext.y), new Vector2((float)_EndPointNext.x, (float)_EndPointNext.y));
                                    }
                                    else if (_nextWall.EndPointGUID == _point.gUID)
                                    {
                                        // 当前墙体起始点_point.gUID
                                        // 下一个对比墙体结束点_EndPointNext
                                        _nextAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2((float)_EndPointNext.x, (float)_EndPointNext.y), new Vector2((float)_BeginPointNext.x, (float)_BeginPointNext.y));
                                    }


                                    RoomPointDto _BeginPoint = null;
                                    RoomPointDto _EndPoint = null;
                                    if (pDic != null
                                        && !string.IsNullOrEmpty(_wall.BeginPointGUID) && !string.IsNullOrEmpty(_wall.EndPointGUID)
                                        && pDic.ContainsKey(_wall.BeginPointGUID) && pDic.ContainsKey(_wall.EndPointGUID))
                                    {
                                        _BeginPoint = pDic[_wall.BeginPointGUID];
                                        _EndPoint = pDic[_wall.EndPointGUID];
                                    }
                                    else
                                    {
                                        GetWallBeginAndEndPoint(_wall, out _BeginPoint, out _EndPoint);
                                    }
                                    if (_BeginPoint != null && _EndPoint != null)
                                    {
                                        float _currentAngle = 0;
                                        // 起始点相等
                                        if (_wall.BeginPointGUID == _point.gUID)
                                        {
                                            // 当前墙体起始点 _point.gUID
                                            // 下一个对比的墙体起始点_BeginPoint
                                            _currentAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2((float)_BeginPoint.x, (float)_BeginPoint.y), new Vector2((float)_EndPoint.x, (float)_EndPoint.y));
                                        }
                                        else if (_wall.EndPointGUID == _point.gUID)
                                        {
                                            // 当前墙体起始点 _point.gUID
                                            // 下一个对比的墙体结束点_EndPoint
                                            _currentAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2((float)_EndPoint.x, (float)_EndPoint.y), new Vector2((float)_BeginPoint.x, (float)_BeginPoint.y));
                                        }

                                        // A swap happens when the earlier angle is smaller, so the
                                        // list ends in descending order. For example, walls with
                                        // angles 30, 200 and 90 end up as 200, 90, 30.
                                        if (_currentAngle < _nextAngle)
                                        {
                                            RoomWallDto _temp = _wallLists[j];
                                            _wallLists[j] = _wallLists[j + 1];
                                            _wallLists[j + 1] = _temp;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        return _wallLists;
    }

    /// <summary>
    /// 查找位置是否在房间内
    /// </summary>
    /// <returns></returns>
    public static string GetLoactionInRoomInside(Vector2 vec)
    {
        // Maps the plan position into world space through houseAnchor. The ray starts 0.1 units
        // back along z and points along +z (Ray normalises the length-100 direction), reaching up
        // to 10000 units.
        Vector3 _newV3 = GlobalObject.houseAnchor.transform.TransformPoint(vec);
        RaycastHit[] _allHits = Physics.RaycastAll(new Ray(_newV3 - new Vector3(0, 0, 0.1f), new Vector3(0, 0, 100)), 10000f);
        // RaycastAll returns hits in no set order, so if floors overlap, the one returned is not
        // chosen by distance.
        foreach (RaycastHit _hit in _allHits)
        {
            // A hit counts only if its collider has a parent and is tagged Floor. The room GUID is
            // the part of the object name before the first underscore.
            if (_hit.collider != null && _hit.collider.transform.parent != null && _hit.collider.transform.parent.gameObject != null)
            {
                GameObject _hitFloorObj = _hit.collider.transform.gameObject;
                if (_hitFloorObj.transform.CompareTag("Floor"))
                {
                    return _hitFloorObj.name.Split('_')[0];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 查找位置是否在房间内
    /// </summary>
    /// <returns></returns>
    public static string GetLoactionIn3DRoomInside(Vector3 vec)
    {
        string _findGuid = null;
        // Casts straight down from the world position. Unlike the 2D version, it does not require
        // the collider to have a parent.
        RaycastHit[] _allHits = Physics.RaycastAll(vec, Vector3.down, 10000f);
        foreach (RaycastHit _hit in _allHits)
        {
            if (_hit.collider != null)
            {
                GameObject _hitFloorObj = _hit.collider.transform.gameObject;
                if (_hitFloorObj.transform.CompareTag("Floor"))
                {
                    _findGuid = _hitFloorObj.name.Split('_')[0];
                    break;
                }
            }
        }
        return _findGuid;
    }

    /// <summary>
    /// 修改门和窗的位置 - 2D
    /// </summary>
    /// <param name="_wall"></param>
    public static void RefreshDoorAndWinLocationTo2D(RoomWallDto _wall, RoomWallDoorDto refreshDoor = null, RoomWallWindowDto refreshWin = null, RoomWallHoleDto refreshHole = null)
    {
        shareMethods.AddDiagnosisLogStrMessage("RefreshDoorAndWinLocationTo2D", false);
        GetWallGObj(_wall);
        GetWallBeginAndEndPoint(_wall, out RoomPointDto _beginP, out RoomPointDto _endP);
        if (_beginP != null && _endP != null)
        {
            //求准最终角度
            Vector2 beginV2 = new Vector2((float)_beginP.x, (float)_beginP.y);
            Vector2 endV2 = new Vector2((float)_endP.x, (float)_endP.y);
            // The wall's angle plus 180 degrees becomes the z rotation of every door, window or
            // hole symbol placed here.
            float _angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(beginV2, endV2) + 180f;

            // A single object is refreshed when given, with door taking priority over window and
            // window over hole. With none given, every non-deleted window, door and hole on the
            // wall is moved.
            if (refreshDoor != null)
            {
                GameObject _curUIObj = GetWinAndDoor2DGObj(refreshDoor.gUID, false);
                // The position comes from the item's own wallGUID and its distance from the start
                // point, and z is fixed to default2DZNum. A missing UI object or a NaN position
                // leaves the object where it is.
                Vector2 _lp = GetDisStartPointLocation(refreshDoor.wallGUID, refreshDoor.distanceFromStart);
                if (_curUIObj != null && !float.IsNaN(_lp.x) && !float.IsNaN(_lp.y))
                {
                    _curUIObj.transform.localPosition = new Vector3(_lp.x, _lp.y, default2DZNum);
                    _curUIObj.transform.localEulerAngles = new Vector3(0, 0, _angle);
                }
            }
            else if (refreshWin != null)
            {
                GameObject _curUIObj = GetWinAndDoor2DGObj(refreshWin.gUID, false);
                Vector2 _lp = GetDisStartPointLocation(refreshWin.wallGUID, refreshWin.distanceFromStart);
                if (_curUIObj != null && !float.IsNaN(_lp.x) && !float.IsNaN(_lp.y))
                {
                    _curUIObj.transform.localPosition = new Vector3(_lp.x, _lp.y, default2DZNum);
                    _curUIObj.transform.localEulerAngles = new Vector3(0, 0, _angle);
                }
            }
            else if (refreshHole != null)
            {
                GameObject _curUIObj = GetWinAndDoor2DGObj(refreshHole.gUID, false);
                Vector2 _lp = GetDisStartPointLocation(refreshHole.wallGUID, refreshHole.distanceFromStart);
                if (_curUIObj != null && !float.IsNaN(_lp.x) && !float.IsNaN(_lp.y))
                {
                    _curUIObj.transform.localPosition = new Vector3(_lp.x, _lp.y, default2DZNum);
                    _curUIObj.transform.localEulerAngles = new Vector3(0, 0, _angle);
                }
            }
            else
            {
                // 窗体位置
                if (_wall.WallWindowList != null)
                {
                    // Null entries and items with DeleteStatus 1 are skipped in each of the three
                    // lists.
                    foreach (RoomWallWindowDto _curWin in _wall.WallWindowList)
                    {
                        if (_curWin != null && _curWin.DeleteStatus != 1)
                        {
                            GameObject _curUIObj = GetWinAndDoor2DGObj(_curWin.gUID, false);
                            Vector2 _lp = GetDisStartPointLocation(_curWin.wallGUID, _curWin.distanceFromStart);
                            if (_curUIObj != null && !float.IsNaN(_lp.x) && !float.IsNaN(_lp.y))
                            {
                                _curUIObj.transform.localPosition = new Vector3(_lp.x, _lp.y, default2DZNum);
                                _curUIObj.transform.localEulerAngles = new Vector3(0, 0, _angle);
                            }
                        }
                    }
                }

                // 门体位置
                shareMethods.AddDiagnosisLogStrMessage("RefreshDoorAndWinLocationTo2D 11", false);
                if (_wall.WallDoorList != null)
                {
                    foreach (RoomWallDoorDto _curDoor in _wall.WallDoorList)
                    {
                        if (_curDoor != null && _curDoor.DeleteStatus != 1)
                        {
                            GameObject _curUIObj = GetWinAndDoor2DGObj(_curDoor.gUID, false);
                            Vector2 _lp = GetDisStartPointLocation(_curDoor.wallGUID, _curDoor.distanceFromStart);
                            if (_curUIObj != null && !float.IsNaN(_lp.x) && !float.IsNaN(_lp.y))
                            {
                                _curUIObj.transform.localPosition = new Vector3(_lp.x, _lp.y, default2DZNum);
                                _curUIObj.transform.localEulerAngles = new Vector3(0, 0, _angle);
                            }
                        }
                    }
                }

                // 门洞位置
                shareMethods.AddDiagnosisLogStrMessage("RefreshDoorAndWinLocationTo2D 22", false);
                if (_wall.WallHoleList != null)
                {
                    foreach (RoomWallHoleDto _curHole in _wall.WallHoleList)
                    {
                        if (_curHole != null && _curHole.DeleteStatus != 1)
                        {
                            GameObject _curUIObj = GetWinAndDoor2DGObj(_curHole.gUID, false);
                            Vector2 _lp = GetDisStartPointLocation(_curHole.wallGUID, _curHole.distanceFromStart);
                            if (_curUIObj != null && !float.IsNaN(_lp.x) && !float.IsNaN(_lp.y))
                            {
                                _curUIObj.transform.localPosition = new Vector3(_lp.x, _lp.y, default2DZNum);
                                _curUIObj.transform.localEulerAngles = new Vector3(0, 0, _angle);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 获取墙体是否在方案中
    /// </summary>
    public static bool GetWallInRoomInter(string guid)
    {
        // Returns true as soon as a non-deleted room lists this GUID. Unlike the lookups above,
        // this uses exact string equality.
        shareMethods.AddDiagnosisLogStrMessage("GetWallInRoomInter", false);
        foreach (RoomDto _room in currentProgramData.RoomList)
        {
            if (_room.DeleteStatus != 1)
            {
                foreach (string _curInRoomWallGUID in _room.WallGUIDList)
                {
                    if (guid == _curInRoomWallGUID)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 获取点是否在方案中
    /// </summary>
    public static bool GetPointInRoomInter(string guid)
    {
        // Same test as GetWallInRoomInter, but against each non-deleted room's PointGUIDList.
        shareMethods.AddDiagnosisLogStrMessage("GetPointInRoomInter", false);
        foreach (RoomDto _room in currentProgramData.RoomList)
        {
            if (_room.DeleteStatus != 1)
            {
                foreach (string _curInRoomWallGUID in _room.PointGUIDList)
                {
                    if (guid == _curInRoomWallGUID)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

}
