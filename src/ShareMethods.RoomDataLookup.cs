/*
 * Geometry and lookup helpers for the floor-plan editor. They place room labels, normalise polygon
 * UVs, build meshes, decide which room each side of a wall faces, and find rooms, points,
 * products, doors, windows, holes and scene objects by GUID or name. Most lookups scan the shared
 * currentProgramData lists in order and return the first match; deleted entries (DeleteStatus 1)
 * are skipped only where a check is written, and several lookups match by substring. Wall-side
 * resolution branches on currentProgramData.ProviderVersion. GetWallMeshRoomWithObj reads the
 * roomMeshDots cache, which SetWallMeshRoomVecDic must fill first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public partial class ShareMethods : MonoBehaviour
{
    /// <summary>
    /// 当镜头对着房间时，让label显示在屏幕中间
    /// </summary>
    /// <param name="arealabel"></param>
    /// <param name="namelabel"></param>
    /// <param name="cornerPoints"></param>
    public static void setAreaAndNameLabelLocalPositionWithFocus(UILabel arealabel,UILabel namelabel,List<Vector2> cornerPoints,MeshFilter filter)
    {
        // Does nothing when the list is empty or either label is null; filter is only read on the
        // fallback path below.
        if (cornerPoints.Count > 0 && arealabel != null && namelabel != null)
        {
            // Bounding-box scan seeded from the first corner. miny ends up holding the largest y
            // and maxy the smallest, so the centre formula still gives the vertical midpoint.
            float minx = cornerPoints[0].x;
            float miny = cornerPoints[0].y;
            float maxx = cornerPoints[0].x;
            float maxy = cornerPoints[0].y;
            foreach (var item in cornerPoints)
            {
                if (item.x < minx) //最左 x
                { minx = item.x; }
                if (item.y > miny)   //最上 y
                { miny = item.y; }
                if (item.x > maxx)   //最右 x
                { maxx = item.x; }
                if (item.y < maxy)   //最下 y
                { maxy = item.y; }
            }
            // Example: corners (0,0),(100,0),(100,60),(0,60) give centre (50,30). The probes then
            // sit at (20,30), (80,30), (50,15) and (50,45), which is 30 units to each side and 15
            // above and below.
            Vector2 centerp = new Vector2((minx + maxx) / 2, (maxy + miny) / 2);
            Vector2 leftp = new Vector2(centerp.x - 30, centerp.y);
            Vector2 rightp = new Vector2(centerp.x + 30, centerp.y);
            Vector2 topp = new Vector2(centerp.x, centerp.y - 15);
            Vector2 belowp = new Vector2(centerp.x, centerp.y + 15);
            // If the shared maths helper reports true for any of the four probes, the box centre
            // is replaced by the mesh focus from GetPolyFocus. That point is converted into
            // houseAnchor's local space before it is used for the label positions.
            if (DrawRoomScript.drawRoomScript.shareMathD.TriangleInPolygonOuterOther(cornerPoints, leftp) || DrawRoomScript.drawRoomScript.shareMathD.TriangleInPolygonOuterOther(cornerPoints, rightp)
                    || DrawRoomScript.drawRoomScript.shareMathD.TriangleInPolygonOuterOther(cornerPoints, topp) || DrawRoomScript.drawRoomScript.shareMathD.TriangleInPolygonOuterOther(cornerPoints, belowp))
            {
                centerp = GetPolyFocus(filter, false);
                centerp = GlobalObject.houseAnchor.transform.InverseTransformPoint(centerp);
            }
            // The area label goes 12 below the chosen point and the name label 12 above, both at z
            // -2. With centre (50,30) that gives (50,18,-2) and (50,42,-2).
            arealabel.gameObject.transform.localPosition = new Vector3(centerp.x, centerp.y - 12, -2);
            namelabel.gameObject.transform.localPosition = new Vector3(centerp.x, centerp.y + 12, -2);
        }
    }

    /// <summary>
    /// 获取一个不在房间内的点，用于标识当前拥有的房间
    /// </summary>
    /// <param name="cRoomDto"></param>
    private static Vector2 GetRoomCenterSetLabelLocation(RoomDto cRoomDto, List<Vector2> cornerPoints)
    {
        // Returns Vector2.zero when cornerPoints is empty, since neither loop runs.
        shareMethods.AddDiagnosisLogStrMessage("GetRoomCenterSetLabelLocation start");
        Vector2 center = Vector2.zero;
        List<Vector2> xList = new List<Vector2>();
        List<Vector2> yList = new List<Vector2>();
        // Splits the corners by index parity and lists even indices first, then odd ones. As a
        // result, consecutive entries of allPoint are usually not neighbouring corners.
        for (int i = 0; i < cornerPoints.Count; i++)
        {
            shareMethods.AddDiagnosisLogStrMessage("GetRoomCenterSetLabelLocation cornerPoints = " + cornerPoints[i].ToString());
            if (i % 2 == 0)
            {
                yList.Add(cornerPoints[i]);
            }
            else
            {
                xList.Add(cornerPoints[i]);
            }
        }
        List<Vector2> allPoint = new List<Vector2>();
        allPoint.AddRange(yList);
        allPoint.AddRange(xList);
        // Example with four corners p0..p3: allPoint is [p0,p2,p1,p3], so the candidates are the
        // midpoints of p0-p2, p2-p1, p1-p3 and the wrap-around pair p3-p0. The loop stops at the
        // first candidate that fails the wall-list test and has no wall within 50 units. If none
        // qualifies, the last midpoint (p3-p0) is returned.
        for (int i = 0; i < allPoint.Count; i++)
        {
            if (i == allPoint.Count - 1)
            {
                center = (allPoint[i] + allPoint[0]) / 2;
            }
            else
            {
                center = (allPoint[i] + allPoint[i + 1]) / 2;
            }
            // A candidate that passes this test is skipped outright; only failing candidates go on
            // to the wall-distance check.
            if (!TriangleInPolygonOuterOther(cRoomDto.WallGUIDList, center))
            {
                bool isTrue = false;
                // For each room wall whose endpoints both resolve, the candidate is projected onto
                // the wall line. If the helper flags the foot as lying on the wall and it is under
                // 50 units away, the candidate is rejected and the outer loop moves on.
                foreach (var item in cRoomDto.WallGUIDList)
                {
                    var wall = GetWallDataByGUID(item);
                    RoomPointDto roomPointDtoBegin = null;
                    RoomPointDto roomPointDtoEnd = null;
                    if (wall != null)
                    {
                        GetWallBeginAndEndPoint(wall, out roomPointDtoBegin, out roomPointDtoEnd);
                    }
                    if (roomPointDtoBegin != null && roomPointDtoEnd != null)
                    {
                        bool isCollisionWall = false;
                        Vector2 closestPoint = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(new Vector2((float)roomPointDtoBegin.x, (float)roomPointDtoBegin.y), new Vector2((float)roomPointDtoEnd.x, (float)roomPointDtoEnd.y), center, out isCollisionWall);
                        if (isCollisionWall)
                        {
                            if (Vector2.Distance(center, closestPoint) < 50)
                            {
                                isTrue = true;
                                break;
                            }
                        }
                    }
                }
                // No nearby wall was found, so this midpoint is accepted and returned.
                if (!isTrue)
                {
                    break;
                }
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("GetRoomCenterSetLabelLocation end");
        return center;
    }

    /// <summary>
    /// 设置多边形贴图通过 UV
    /// </summary>
    /// <param name="uvpoints">多边形的uv坐标</param>
    /// <param name="tex">贴图</param>
    /// <param name="roomPoint">点</param>
    /// <returns></returns>
    public static Vector2[] SetPolygonUV(Vector2[] uvpoints, Texture2D tex, Vector2[] roomPoint)
    {
        shareMethods.AddDiagnosisLogStrMessage("SetPolygonUV start");
        // The bounding box comes from roomPoint, not from uvpoints, and roomPoint needs at least
        // one entry for the seed index. tex is not read.
        float minx = roomPoint[0].x;
        float maxx = roomPoint[0].x;
        float miny = roomPoint[0].y;
        float maxy = roomPoint[0].y;
        for (int i = 0; i < roomPoint.Length; i++)
        {
            Vector2 point = roomPoint[i];
            shareMethods.AddDiagnosisLogStrMessage("SetPolygonUV roomPoint[i] " + roomPoint[i].ToString());
            if (minx > point.x)
            {
                minx = point.x;
            }

            if (maxx < point.x)
            {
                maxx = point.x;
            }

            if (miny > point.y)
            {
                miny = point.y;
            }
            if (maxy < point.y)
            {
                maxy = point.y;
            }

        }

        // Shifts every UV so the room box's lower-left corner becomes the origin. The caller's
        // array is overwritten in place, and that same array is returned.
        for (int i = 0; i < uvpoints.Length; i++)
        {
            uvpoints[i] = new Vector2(uvpoints[i].x - minx, uvpoints[i].y - miny);
            // A point with either coordinate below zero is reset entirely to (0,0) rather than
            // clamped per axis. For example, (5,20) with box minimum (10,10) becomes (0,0), not
            // (0,10).
            if (uvpoints[i].x < 0 || uvpoints[i].y < 0)
            {
                uvpoints[i] = new Vector2(0, 0);
            }
        }


        // This second scan runs on the shifted values; only xMax and yMax feed the division below.
        float xMin = uvpoints[0].x;
        float xMax = uvpoints[0].x;
        float yMin = uvpoints[0].y;
        float yMax = uvpoints[0].y;
        // 找出多边形顶点中最大和最小的x和y值
        for (int i = 0; i < uvpoints.Length; i++)
        {
            Vector2 point = uvpoints[i];
            if (xMin > point.x)
            {
                xMin = point.x;
            }
            if (xMax < point.x)
            {
                xMax = point.x;
            }
            if (yMin > point.y)
            {
                yMin = point.y;
            }
            if (yMax < point.y)
            {
                yMax = point.y;
            }
        }

        //将每个顶点的横纵坐标分别除以对应方向上的最大横纵坐标值，得到uv坐标值
        for (int i = 0; i < uvpoints.Length; i++)
        {
            // Dividing by the largest shifted coordinate puts values in 0..1. Example: with
            // roomPoint spanning (10,10)-(110,60), uv (110,60) maps to (1,1) and (60,35) to
            // (0.5,0.5).
            uvpoints[i] = new Vector2(uvpoints[i].x / xMax, uvpoints[i].y / yMax);
        }

        shareMethods.AddDiagnosisLogStrMessage("SetPolygonUV end");
        return uvpoints;
    }

    #region 绘制Mesh
    /// <summary>
    /// 绘制Mesh
    /// <para name="vs">顶点坐标</para>
    /// <para name="uvs">UV坐标</para>
    /// <para name="ts">三角面</para>
    /// </summary>
    public static Mesh DrawMesh(Vector3[] vs, Vector2[] uvs, int[] ts)
    {
        shareMethods.AddDiagnosisLogStrMessage("DrawMesh");
        Mesh mesh = new Mesh();
        // Vertices are assigned before triangles because Unity checks triangle indices against the
        // current vertex count. uvs must have the same length as vs.
        mesh.vertices = vs;
        mesh.uv = uvs;
        mesh.triangles = ts;
        // Bounds and normals are recomputed from the final data so that culling and lighting match
        // the new geometry.
        mesh.RecalculateBounds();
        mesh.RecalculateNormals();
        return mesh;
    }
    #endregion

    /// <summary>
    /// 2D版墙体的矩形由来和属于情况，从旧版本的动态获取改成现在的直接存储在信息中
    /// 后端保存数据时需要进行转换
    /// </summary>
    /// <param name="_wall">目标墙体</param>
    /// <param name="meshAInRoom">墙体A偏属于的房间</param>
    /// <param name="meshBInRoom">墙体B偏属于的房间</param>
    /// <param name="thicknessFixNum">墙体的厚度修复值</param>
    public static void Get2DWallMeshInRoom(RoomWallDto _wall,out RoomDto meshAInRoom, out RoomDto meshBInRoom,float thicknessFixNum = 0)
    {
        shareMethods.AddDiagnosisLogStrMessage("Get2DWallMeshInRoom start");
        // Both outputs stay null unless the wall and both its endpoints resolve and some room
        // encloses the side probe.
        meshAInRoom = null;
        meshBInRoom = null;
        if (_wall != null)
        {
            RoomPointDto roomPointDtoBegin;
            RoomPointDto roomPointDtoEnd;
            GetWallBeginAndEndPoint(_wall, out roomPointDtoBegin, out roomPointDtoEnd);
            if (roomPointDtoBegin != null && roomPointDtoEnd != null)
            {
                // getp yields the four corners of the wall rectangle for the wall thickness plus
                // thicknessFixNum. The midpoint of corners 0-1 is side A's probe, and the midpoint
                // of corners 3-2 is side B's.
                Vector2[] wallMeshPoints = DrawRoomScript.drawRoomScript.shareMathD.getp(new Vector2((float)roomPointDtoBegin.x, (float)roomPointDtoBegin.y), new Vector2((float)roomPointDtoEnd.x, (float)roomPointDtoEnd.y), (float)_wall.thickness+ thicknessFixNum);
                Vector2 wallMeshACenterPoint = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(wallMeshPoints[0], wallMeshPoints[1]);
                Vector2 wallMeshBCenterPoint = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(wallMeshPoints[3], wallMeshPoints[2]);
                string roomGUIDA = GetLoactionInRoomInside(wallMeshACenterPoint);
                string roomGUIDB = GetLoactionInRoomInside(wallMeshBCenterPoint);
                // The assignment is crossed. The room found at side A's probe is reported as
                // meshBInRoom, and the room at side B's probe as meshAInRoom.
                if (!string.IsNullOrEmpty(roomGUIDA))
                {
                    meshBInRoom = GetRoomDtoDataByGUID(roomGUIDA);
                }
                if (!string.IsNullOrEmpty(roomGUIDB))
                {
                    meshAInRoom = GetRoomDtoDataByGUID(roomGUIDB);
                }
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("Get2DWallMeshInRoom end");
    }

    /// <summary>
    /// 3DMesh版墙体面从对应的房间获取的记录
    /// </summary>
    /// <param name="_roomWall">目标墙体</param>
    /// <param name="wallObject">墙体的GameObject显示对象</param>
    /// <param name="meshAInRoom">A面墙体显示上所属的房间</param>
    /// <param name="meshBInRoom">B面墙体显示上所属的房间</param>
    public static void Get3DWallMeshInRoom(GameObject wallObject, RoomWallDto _roomWall, out RoomDto meshAInRoom, out RoomDto meshBInRoom)
    {
        shareMethods.AddDiagnosisLogStrMessage("Get2DWallMeshInRoom start");
        meshAInRoom = null;
        meshBInRoom = null;
        // Finds the direct children named WallMesh_A and WallMesh_B (case-insensitively) and
        // resolves each face independently. Under ProviderVersion 1, a missing child leaves that
        // output null.
        if (wallObject != null && _roomWall != null)
        {
            GameObject wallMeshA = GetSubGameObjectBySubName(wallObject, "WallMesh_A");
            GameObject wallMeshB = GetSubGameObjectBySubName(wallObject, "WallMesh_B");

            meshAInRoom = GetWallMeshInRoom(_roomWall, wallMeshA);
            meshBInRoom = GetWallMeshInRoom(_roomWall, wallMeshB);
        }
        shareMethods.AddDiagnosisLogStrMessage("Get2DWallMeshInRoom end");
    }

    /// <summary>
    /// 获取墙体覆盖面位于的房间
    /// </summary>
    /// <param name="_wall"></param>
    /// <returns></returns>
    public static RoomDto GetWallMeshInRoom(RoomWallDto _wall, GameObject _wallMesh)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetWallMeshInRoom start");
        RoomDto room = null;
        // Only ProviderVersion 1 inspects the mesh object. Any other version ignores _wallMesh and
        // uses the first non-deleted room that lists this wall, so both faces then get the same
        // room.
        if (currentProgramData.ProviderVersion == 1)
        {
            shareMethods.AddDiagnosisLogStrMessage("GetWallMeshInRoom ProviderVersion 1");
            if (_wallMesh != null)
            {
                //如果存在墙体覆盖面所在的房间是可以直接拿取数据存储
                if (_wallMesh.name.Contains("A") && !string.IsNullOrEmpty(_wall.WallmeshARoomGuid))
                {
                    return GetRoomDtoDataByGUID(_wall.WallmeshARoomGuid);
                }
                if (_wallMesh.name.Contains("B") && !string.IsNullOrEmpty(_wall.WallmeshBRoomGuid))
                {
                    return GetRoomDtoDataByGUID(_wall.WallmeshBRoomGuid);
                }
                // Geometric fallback: mesh vertices 1 and 0 are projected onto the XZ plane and
                // must equal a room floor point exactly, unlike the 0.01 tolerance in
                // GetWallMeshRoomWithObj.
                MeshFilter mf = _wallMesh.GetComponent<MeshFilter>();
                Vector3 xs = mf.mesh.vertices[1];
                Vector3 xe = mf.mesh.vertices[0];
                // The clicked room is tried first, so when several rooms touch the vertices it is
                // the one returned. The remaining rooms follow in RoomList order, and the first
                // match wins.
                var crroom = GetRoomDtoDataByGUID(currentClickRoomGUID);
                if (crroom != null)
                {
                    List<Vector2> currentRoomdots = DrawHouseImage.current.getRoomFloorPointV2s(crroom, false, false, true);
                    if (currentRoomdots.Contains(new Vector2(xs.x, xs.z))
                                 || currentRoomdots.Contains(new Vector2(xe.x, xe.z)))
                    {
                        return crroom;
                    }
                }
                foreach (var item in currentProgramData.RoomList)
                {
                    if (item != crroom)
                    {
                        var cur = DrawHouseImage.current.getRoomFloorPointV2s(item, false, false, true);
                        if (cur.Contains(new Vector2(xs.x, xs.z))
                                    || cur.Contains(new Vector2(xe.x, xe.z)))
                        {
                            return item;
                        }
                    }
                }
            }
        }
        else
        {
            shareMethods.AddDiagnosisLogStrMessage("GetWallMeshInRoom ProviderVersion 2");
            if (_wall != null)
            {
                // An empty result leaves room null.
                List<RoomDto> wallInRoomResultList = GetWallInRoom(_wall.gUID);
                if (wallInRoomResultList.Count > 0)
                {
                    room = wallInRoomResultList[0];
                }
            }
        }

        shareMethods.AddDiagnosisLogStrMessage("GetWallMeshInRoom end");
        return room;
    }


    /// <summary>
    /// 获取所有房间边点集合
    /// </summary>
    public static void SetWallMeshRoomVecDic()
    {
        // Rebuilds the cache from scratch and includes every room, deleted ones too.
        // Dictionary.Add throws on a repeated key, so room GUIDs must be unique within RoomList.
        roomMeshDots.Clear();
        foreach (var room in currentProgramData.RoomList)
        {
            List<Vector2> dia = DrawHouseImage.current.getRoomFloorPointV2s(room, false, false, false);
            roomMeshDots.Add(room.gUID, dia);
        }
    }

    /// <summary>
    /// 获取墙体覆盖面位于的房间
    /// </summary>
    /// <param name="_wallMesh"></param>
    /// <returns></returns>
    public static RoomDto GetWallMeshRoomWithObj(GameObject _wallMesh)
    {
        // Reads only roomMeshDots, so results reflect the rooms as of the last
        // SetWallMeshRoomVecDic call. Returns null for other provider versions, for a null object,
        // or when nothing matches.
        if (currentProgramData.ProviderVersion == 1 )
        {
            if (_wallMesh != null)
            {
                MeshFilter mf = _wallMesh.GetComponent<MeshFilter>();
                Vector3 xs = mf.mesh.vertices[1];
                Vector3 xe = mf.mesh.vertices[0];
                foreach (var item in currentProgramData.RoomList)
                {
                    if (roomMeshDots.ContainsKey(item.gUID)&&roomMeshDots[item.gUID]!=null)
                    {
                        var cur = roomMeshDots[item.gUID];
                        foreach (var p in cur)
                        {
                            // A match is any cached room point within 0.01 of either projected
                            // vertex. Rooms are checked in RoomList order, and the first hit is
                            // returned.
                            if (Vector2.Distance(new Vector2(xs.x, xs.z), p) < 0.01f|| Vector2.Distance(new Vector2(xe.x, xe.z), p) < 0.01f)
                            {
                                return item;
                            }
                        }
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// 通过房间和墙体获取A，B墙体偏向哪边
    /// </summary>
    /// <param name="_room"></param>
    /// <param name="_wall"></param>
    /// <returns>墙体覆盖面的名字，A或B</returns>
    public static string GetWallMeshInRoomByRoomDtoAndWallDto(RoomDto _room, RoomWallDto _wall, RoomPointDto _beginP,RoomPointDto _endP)
    {
        // Falls back to "A" when any input is null or when neither probe lies inside the room.
        string meshName = "A";
        if (_room != null && _beginP != null && _endP != null && _wall!=null)
        {
            List<Vector2> colliderPoints = new List<Vector2>();
            // Builds the room outline from its point list in stored order, dropping points that
            // are missing or marked deleted.
            foreach (var pointguid in _room.PointGUIDList)
            {
                RoomPointDto roomPointDtoBegin = GetPointDataByGUID(pointguid);
                if (roomPointDtoBegin != null && roomPointDtoBegin.DeleteStatus != 1)
                {
                    Vector2 point = new Vector2((float)roomPointDtoBegin.x, (float)roomPointDtoBegin.y);
                    colliderPoints.Add(point);
                }
            }
            // The default of 5 is always replaced, since _wall was already checked to be non-null.
            float thickness = 5;
            if (_wall != null)
            {
                thickness = (float)_wall.thickness;
            }
            Vector2[] points = DrawRoomScript.drawRoomScript.shareMathD.getp(new Vector2((float)_beginP.x,(float)_beginP.y), new Vector2((float)_endP.x, (float)_endP.y), thickness);
            Vector2 wallpoint1 = points[0];
            Vector2 wallpoint2 = points[1];
            Vector2 wallpoint3 = points[2];
            Vector2 wallpoint4 = points[3];
            // Moving half the distance gives the midpoint of each long edge of the wall rectangle.
            // The side whose midpoint falls inside the room outline names the face, and A is
            // checked first.
            Vector2 firstCenter= Vector2.MoveTowards( wallpoint1, wallpoint2, Vector2.Distance(wallpoint1, wallpoint2)/2);
            Vector2 lastCenter = Vector2.MoveTowards(wallpoint3, wallpoint4, Vector2.Distance(wallpoint3, wallpoint4) / 2);
            if (isInPolygonOuterByVecs(colliderPoints, firstCenter))
            {
                meshName = "A";
            }
            else if (isInPolygonOuterByVecs(colliderPoints, lastCenter))
            {
                meshName = "B";
            }

        }
        return meshName;
    }

    /// <summary>
    /// Resolves the wall face's TiJiaoXian and DingXian objects by child name. The plain objects
    /// need a case-insensitive exact name; up to two "_panding" variants of each are found by
    /// substring. All six outputs start null.
    /// </summary>
    public static void GetWallTiJiaoXianAndDingXian(string wallGUID,string meshName, out GameObject tiJiaoXianGObj,out GameObject dingXianGObj,out GameObject tiJiaoXianGObj0,out GameObject dingXianGObj0, out GameObject tiJiaoXianGObj2, out GameObject dingXianGObj2)
    {
        shareMethods.AddLogStrMessage("GetWallTiJiaoXianAndDingXian begin");
        string wallTiJiaoXianGObjName = wallGUID +"_" + meshName + "_TiJiaoXian";
        string wallDingXianGObjName = wallGUID + "_" + meshName + "_DingXian";
        tiJiaoXianGObj = null;
        dingXianGObj = null;
        tiJiaoXianGObj0 = null;
        dingXianGObj0 = null;
        tiJiaoXianGObj2 = null;
        dingXianGObj2 = null;
        // Exact equality keeps the "_panding" children out of this loop, even though their names
        // begin with this text. The first matching child in hierarchy order wins.
        for (int i = 0; i < GlobalObject.tijiaoxianParent.transform.childCount; i++)
        {
            Transform tempTrans = GlobalObject.tijiaoxianParent.transform.GetChild(i);
            if (tempTrans != null && tempTrans.gameObject != null)
            {
                GameObject tempGameObject = tempTrans.gameObject;
                if (tempGameObject.name.ToLower() == wallTiJiaoXianGObjName.ToLower())
                {
                    tiJiaoXianGObj = tempGameObject;
                    break;
                }
            }
        }
        shareMethods.AddLogStrMessage("GetWallTiJiaoXianAndDingXian tijiaoxianParent end");
        for (int i = 0; i < GlobalObject.dingxianParent.transform.childCount; i++)
        {
            Transform tempTrans = GlobalObject.dingxianParent.transform.GetChild(i);
            if (tempTrans != null && tempTrans.gameObject != null)
            {
                GameObject tempGameObject = tempTrans.gameObject;
                if (tempGameObject.name.ToLower() == wallDingXianGObjName.ToLower())
                {
                    dingXianGObj = tempGameObject;
                    break;
                }
            }
        }
        shareMethods.AddLogStrMessage("GetWallTiJiaoXianAndDingXian end");

        // With one substring match only the 0 output is set. With two or more, the first two in
        // child order fill the 0 and 2 outputs, and any further matches are ignored.
        List<GameObject> gameObjectsTiJiaoXianPanDing = GetSubGameObjectsBySubName(GlobalObject.tijiaoxianParent, wallGUID+"_"+meshName + "_TiJiaoXian_panding");
        if (gameObjectsTiJiaoXianPanDing.Count == 1)
        {
            tiJiaoXianGObj0 = gameObjectsTiJiaoXianPanDing[0];
        }
        else if (gameObjectsTiJiaoXianPanDing.Count >= 2)
        {
            tiJiaoXianGObj0 = gameObjectsTiJiaoXianPanDing[0];
            tiJiaoXianGObj2 = gameObjectsTiJiaoXianPanDing[1];
        }

        List<GameObject> gameObjectsDingXianDing = GetSubGameObjectsBySubName(GlobalObject.dingxianParent, wallGUID + "_" + meshName + "_DingXian_panding");
        if (gameObjectsDingXianDing.Count == 1)
        {
            dingXianGObj0 = gameObjectsDingXianDing[0];
        }
        else if (gameObjectsDingXianDing.Count >= 2)
        {
            dingXianGObj0 = gameObjectsDingXianDing[0];
            dingXianGObj2 = gameObjectsDingXianDing[1];
        }
    }

    /// <summary>
    /// Searches direct children only, compares lower-cased names, and returns the first hit or
    /// null.
    /// </summary>
    public static GameObject GetSubGameObjectBySubName(GameObject parentGObj, string subName)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetSubGameObjectBySubName");
        GameObject subGObj = null;
        if (parentGObj != null && subName != null)
        {
            for (int i = 0; i < parentGObj.transform.childCount; i++)
            {
                if (parentGObj.transform.GetChild(i).name.ToLower() == subName.ToLower())
                {
                    subGObj = parentGObj.transform.GetChild(i).gameObject;
                    break;
                }
                // For "furniture_xnt", any child whose name contains "_xnt" also counts. Both
                // tests run per child in order, so an earlier "_xnt" child is returned ahead of a
                // later exact match.
                if (subName.ToLower() == "furniture_xnt")
                {
                    if (parentGObj.transform.GetChild(i).name.ToLower().Contains("_xnt"))
                    {
                        subGObj = parentGObj.transform.GetChild(i).gameObject;
                        break;
                    }
                }
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("GetSubGameObjectBySubName end");
        return subGObj;
    }

    /// <summary>
    /// Returns every direct child whose lower-cased name contains subName, in child order. The
    /// result is an empty list, not null, when nothing matches or an argument is null.
    /// </summary>
    public static List<GameObject> GetSubGameObjectsBySubName(GameObject parentGObj, string subName)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetSubGameObjectsBySubName");
        List<GameObject> subGObjs = new List<GameObject>();
        if (parentGObj != null && subName != null)
        {
            for (int i = 0; i < parentGObj.transform.childCount; i++)
            {
                if (parentGObj.transform.GetChild(i).name.ToLower().Contains(subName.ToLower()))
                {
                    subGObjs.Add(parentGObj.transform.GetChild(i).gameObject);
                }
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("GetSubGameObjectsBySubName end");
        return subGObjs;
    }

    public static GameObject GetSubGameObjectOnAllChildrenBySubName(GameObject parentGObj, string subName)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetSubGameObjectBySubName");
        GameObject subGObj = null;
        if (parentGObj != null && subName != null)
        {
            // GetComponentsInChildren with true includes inactive objects and the parent itself.
            // The search therefore covers the whole subtree and can return parentGObj when its own
            // name matches.
            Transform[] transforms = parentGObj.transform.GetComponentsInChildren<Transform>(true);
            foreach (var tr in transforms)
            {
                if (tr.name.ToLower() == subName.ToLower())
                {
                    subGObj = tr.gameObject;
                    break;
                }
                if (subName.ToLower() == "furniture_xnt")
                {
                    if (tr.name.ToLower().Contains("_xnt"))
                    {
                        subGObj = tr.gameObject;
                        break;
                    }
                }
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("GetSubGameObjectBySubName end");
        return subGObj;
    }

    /// <summary>
    /// 通过房间的GUID获取房间的3D顶面和3D地板
    /// </summary>
    /// <param name="roomGUID"></param>
    /// <returns></returns>
    public static void GetRoom3DCeilAnd3DFloorByRoomGUID(string roomGUID,out GameObject ceilGObj,out GameObject floorGObj)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetRoom3DCeilAnd3DFloorByRoomGUID");
        ceilGObj = null;
        floorGObj = null;
        // Matches by substring of the object name, so any object whose name embeds the room GUID
        // counts. The first match in each list is taken, and either output may stay null.
        foreach (var item in CHouse3D.all3DCeilingParent)
        {
            if (item != null && item.name.Contains(roomGUID))
            {
                ceilGObj = item;
                break;
            }
        }
        foreach (var item in CHouse3D.all3DFloorParent)
        {
            if (item != null && item.name.Contains(roomGUID))
            {
                floorGObj = item;
                break;
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("GetRoom3DCeilAnd3DFloorByRoomGUID end");
    }

    /// <summary>
    /// 通过房间的GUID获取房间的3D顶面
    /// </summary>
    /// <param name="roomGUID"></param>
    /// <returns></returns>
    public static void GetRoom3DCeilByRoomGUID(string roomGUID, out GameObject ceilGObj)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetRoom3DCeilAnd3DFloorByRoomGUID");
        ceilGObj = null;
        // Same substring match as above, over the ceiling list only.
        foreach (var item in CHouse3D.all3DCeilingParent)
        {
            if (item != null && item.name.Contains(roomGUID))
            {
                ceilGObj = item;
                break;
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("GetRoom3DCeilAnd3DFloorByRoomGUID end");
    }

    /// <summary>
    ///通过房间的-GUID获取房间的3D地板
    /// </summary>
    /// <param name="roomGUID"></param>
    /// <returns></returns>
    public static void GetRoom3DFloorByRoomGUID(string roomGUID, out GameObject floorGObj)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetRoom3DCeilAnd3DFloorByRoomGUID");
        floorGObj = null;
        // Same substring match as above, over the floor list only.
        foreach (var item in CHouse3D.all3DFloorParent)
        {
            if (item != null && item.name.Contains(roomGUID))
            {
                floorGObj = item;
                break;
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("GetRoom3DCeilAnd3DFloorByRoomGUID end");
    }

    /// <summary>
    /// Matches the GUID exactly against each non-deleted room's wall list. A wall shared by two
    /// rooms yields both rooms, in RoomList order.
    /// </summary>
    public static List<RoomDto> GetWallInRoom(string GUID)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetWallInRoom");
        List<RoomDto> roomDtoList = new List<RoomDto>();
        foreach (var item in currentProgramData.RoomList)
        {
            if (item != null && item.DeleteStatus != 1)
            {
                if (item.WallGUIDList != null && item.WallGUIDList.Count > 0)
                {
                    if (item.WallGUIDList.Contains(GUID))
                    {
                        roomDtoList.Add(item);
                    }
                }
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("GetWallInRoom end");
        return roomDtoList;
    }

    /// <summary>
    /// The containment runs the other way here: a stored product GUID that contains the argument is
    /// a match. There is no break, so when several rooms match, the last one in RoomList order is
    /// returned.
    /// </summary>
    public static RoomDto GetRoomDtoDataByProduct(string GUID)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetRoomDtoDataByProduct GUID = " + GUID);
        RoomDto returnItem = null;
        foreach (var item in currentProgramData.RoomList)
        {
            if (item.DeleteStatus != 1)
            {
                foreach (var productGUID in item.RoomProductDtoGUIDList)
                {
                    if (productGUID.Contains(GUID))
                    {
                        returnItem = item;
                    }
                }
            }
        }
        return returnItem;
    }

    public static RoomDto GetRoomDtoDataByGUID(string GUID)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetRoomDtoDataByGUID GUID = " + GUID);
        RoomDto returnItem = null;
        if (currentProgramData != null)
        {
            foreach (var item in currentProgramData.RoomList)
            {
                if (item != null && item.DeleteStatus != 1)
                {
                    // Substring test: the argument only has to contain the room GUID, so a longer
                    // name that embeds it also resolves. For example, "abc_floor" matches a room
                    // whose gUID is "abc". The first non-deleted room in list order wins.
                    if (!String.IsNullOrEmpty(GUID) && GUID.Contains(item.gUID))
                    {
                        returnItem = item;
                        break;
                    }
                }
            }
        }
        return returnItem;
    }

    /// <summary>
    /// Exact match over all points, deleted ones included; returns null when nothing matches.
    /// </summary>
    public static RoomPointDto GetPointDataByGUID(string GUID)
    {
        RoomPointDto returnItem = null;
        foreach (var item in currentProgramData.PointList)
        {
            if (item != null && item.gUID == GUID)
            {
                returnItem = item;
                break;
            }
        }
        return returnItem;
    }


    /// <summary>
    /// Same exact-match search, but over a caller-supplied list instead of the program data.
    /// </summary>
    public static RoomPointDto GetPointDataByGUIDAndPointList(List<RoomPointDto> points, string GUID)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetPointDataByGUID GUID = " + GUID);
        RoomPointDto returnItem = null;
        foreach (var item in points)
        {
            if (item != null && item.gUID == GUID)
            {
                returnItem = item;
                break;
            }
        }
        return returnItem;
    }

    public static RoomProductDto GetProductDataByGUID(string GUID)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetProductDataByGUID GUID = " + GUID);
        RoomProductDto returnItem = null;
        // Null or empty input returns null before the scan.
        if (string.IsNullOrEmpty(GUID))
        {
            return returnItem;
        }
        foreach (var item in currentProgramData.RoomProductDtoList)
        {
            if (GUID != null && item != null)
            {
                if (GUID.Contains(item.gUID))
                {
                    returnItem = item;
                    //1.0版本沒有報價方案，自動給一個默認值
                    if (returnItem != null)
                    {
                        // Side effect: a found product with no price option is given "0" in the
                        // shared data, so every later reader sees that value.
                        if (string.IsNullOrEmpty(returnItem.PriceOptionDetailID))
                        {
                            returnItem.PriceOptionDetailID = "0";
                        }
                    }
                    break;
                }
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("GetProductDataByGUID end");
        return returnItem;
    }

    /// <summary>
    /// Walks each wall's door list in WallList order and returns the first door whose GUID is
    /// contained in the argument. The argument may therefore be a longer name that embeds the GUID.
    /// </summary>
    public static RoomWallDoorDto GetDoorDataByGUID(string GUID)
    {
        RoomWallDoorDto returnItem = null;
        foreach (var wall in currentProgramData.WallList)
        {
            foreach (var item in wall.WallDoorList)
            {
                if (GUID != null && item != null)
                {
                    if (GUID.Contains(item.gUID))
                    {
                        returnItem = item;
                        return returnItem;
                    }
                }
            }
        }
        return returnItem;
    }

    /// <summary>
    /// Same substring search as the door lookup, over each wall's window list.
    /// </summary>
    public static RoomWallWindowDto GetWindowDataByGUID(string GUID)
    {
        RoomWallWindowDto returnItem = null;
        foreach (var wall in currentProgramData.WallList)
        {
            foreach (var item in wall.WallWindowList)
            {
                if (GUID != null && item != null)
                {
                    if (GUID.Contains(item.gUID))
                    {
                        returnItem = item;
                        return returnItem;
                    }
                }
            }
        }
        return returnItem;
    }

    /// <summary>
    /// Same substring search as the door lookup, over each wall's hole list.
    /// </summary>
    public static RoomWallHoleDto GetHoleDataByGUID(string GUID)
    {
        RoomWallHoleDto returnItem = null;
        foreach (var wall in currentProgramData.WallList)
        {
            foreach (var item in wall.WallHoleList)
            {
                if (GUID != null && item != null)
                {
                    if (GUID.Contains(item.gUID))
                    {
                        returnItem = item;
                        return returnItem;
                    }
                }
            }
        }
        return returnItem;
    }

    /// <summary>
    /// 判断一个墙体被几个房间引用
    /// </summary>
    /// <param name="_wall"></param>
    /// <returns></returns>
    public static int CheckWallInRoomNum(RoomWallDto _wall)
    {
        shareMethods.AddDiagnosisLogStrMessage("CheckWallInRoomNum");
        int roomCount = 0;
        // Each non-deleted room is counted at most once, because of the break, even if it lists
        // the wall twice. _wall must be non-null.
        foreach (var room in currentProgramData.RoomList)
        {
            if (room.DeleteStatus != 1)
            {
                foreach (var wallGUID in room.WallGUIDList)
                {
                    if (wallGUID == _wall.gUID)
                    {
                        roomCount++;
                        break;
                    }
                }
            }
        }
        return roomCount;
    }

    /// <summary>
    /// 构成排序的点集合
    /// </summary>
    /// <param name="wall"></param>
    /// <param name="room"></param>
    /// <returns></returns>
    public static List<Vector2> CompositionRoomOrderPointList(RoomWallDto wall, RoomDto room)
    {
        shareMethods.AddDiagnosisLogStrMessage("CompositionRoomOrderPointList start");
        List<RoomWallDto> wallDtoList = new List<RoomWallDto>();
        // Without a room, every wall in the program is used, deleted ones too, and the expected
        // point count becomes the total wall count.
        if (room == null || room.WallGUIDList == null)
        {
            wallDtoList = currentProgramData.WallList;
        }
        else
        {
            foreach (var item in room.WallGUIDList)
            {
                var _wall = GetWallDataByGUID(item);
                if (_wall != null && _wall.DeleteStatus != 1)
                {
                    wallDtoList.Add(_wall);
                }
            }
        }
        List<RoomPointDto> orderPointList = new List<RoomPointDto>();
        // Seeds the ordered list with the given wall's begin point, then its end point, and
        // continues the walk from the end point.
        string loopPointGUID = wall.BeginPointGUID;
        orderPointList.Add(GetPointDataByGUID(loopPointGUID));
        loopPointGUID = wall.EndPointGUID;
        orderPointList.Add(GetPointDataByGUID(loopPointGUID));
        int gotocircleNum = 0;
        // A closed loop of n walls has n corner points, so the walk stops when the two counts
        // agree. Each pass appends the far end of the first unused wall that touches the current
        // point. Example: square walls P1-P2, P2-P3, P3-P4 and P4-P1, starting from P1-P2, grow
        // the list to P1,P2,P3,P4 and stop at four.
        while (orderPointList.Count != wallDtoList.Count)
        {
            foreach (var item in wallDtoList)
            {
                // Walls whose two ends are both already listed are skipped, which keeps the walk
                // from turning back along the wall it came from.
                if (!isHaveContainPoint(orderPointList, item.BeginPointGUID, item.EndPointGUID))
                {
                    if (item.BeginPointGUID == loopPointGUID)
                    {
                        orderPointList.Add(GetPointDataByGUID(item.EndPointGUID));
                        loopPointGUID = item.EndPointGUID;
                        break;
                    }
                    else if (item.EndPointGUID == loopPointGUID)
                    {
                        orderPointList.Add(GetPointDataByGUID(item.BeginPointGUID));
                        loopPointGUID = item.BeginPointGUID;
                        break;
                    }
                }
            }
            if (orderPointList.Count == wallDtoList.Count)
            {
                break;
            }
            // Caps the walk at 101 passes so an open or broken loop cannot repeat forever. The
            // partial list is then returned.
            gotocircleNum++;
            if (gotocircleNum > 100)
            {
                break;
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("CompositionRoomOrderPointList wall end");
        List<Vector2> resultpoint = new List<Vector2>();
        foreach (var item in orderPointList)
        {
            // Converts each ordered point to a plane coordinate from its x and y.
            resultpoint.Add(new Vector2((float)item.x, (float)item.y));
        }
        shareMethods.AddDiagnosisLogStrMessage("CompositionRoomOrderPointList end");
        return resultpoint;
    }

    /// <summary>
    /// 判断当前集合中是否已包含当前点
    /// </summary>
    /// <param name="orderPointlist"></param>
    /// <param name="beginguid"></param>
    /// <param name="endguid"></param>
    /// <returns></returns>
    private static bool isHaveContainPoint(List<RoomPointDto> orderPointlist, string beginguid, string endguid)
    {
        shareMethods.AddDiagnosisLogStrMessage("isHaveContainPoint");
        int pointnum = 0;
        foreach (var item in orderPointlist)
        {
            if (item.gUID == beginguid)
            {
                pointnum++;
            }
            if (item.gUID == endguid)
            {
                pointnum++;
            }
        }
        // True only when exactly two matches are counted, that is, when both ends of the wall are
        // already present once each.
        if (pointnum == 2)
        {
            return true;
        }
        return false;
    }
}
