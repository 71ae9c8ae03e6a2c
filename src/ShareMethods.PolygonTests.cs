/*
 * Static helpers for the floor plan: they keep a wall's window, door and hole objects through a 3D
 * rebuild, read wall angles and opening areas, match rooms against point or wall sets, fit the
 * house anchor to the screen, and test whether a point lies in a room. BeginRefreshDoorAndWinTo3D
 * detaches a wall's opening objects and returns them. The caller rebuilds the wall and passes that
 * same list to EndRefreshDoorAndWinTo3D, which reattaches the objects to the new wall parent.
 * Lookups go through the shared ShareMethods.currentProgramData lists and treat DeleteStatus 1 as
 * removed. The point-in-room tests cast one ray along x and one along y over the room's wall
 * segments, then combine the two answers.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Networking;
using Ionic.Zip;

using Random = UnityEngine.Random;

using Dest.Math;

public partial class ShareMethods : MonoBehaviour
{
    /// <summary>
    /// Must be called before the wall's 3D geometry is rebuilt, and its result passed to
    /// EndRefreshDoorAndWinTo3D afterwards. The list holds windows first, then doors, then holes.
    /// An unknown wall GUID, or a wall with no opening lists, gives an empty list rather than null.
    /// </summary>
    public static List<GameObject> BeginRefreshDoorAndWinTo3D(string _wallName)
    {
        shareMethods.AddDiagnosisLogStrMessage("BeginRefreshDoorAndWinTo3D");
        // 3D生成之前，先取出当前墙体上所有的2D数据，并进行移动到指定位置
        List<GameObject> allwallChilds = new List<GameObject>();

        // 先取到3d视图对应的墙体数据对象
        RoomWallDto curWallData = ShareMethods.GetWallDataByGUID(_wallName);
        // 如果3d视图墙体数据是空的话，可能是我删除的墙，那么就看看是否是删除的墙
        if (curWallData == null)
            curWallData = ShareMethods.GetDeleteWallDataByGUID(_wallName);

        // If the GUID matches neither a live wall nor a deleted wall, nothing is collected.
        if (curWallData != null)
        {
            // 先移动 == 窗
            if (curWallData.WallWindowList != null)
            {
                foreach (RoomWallWindowDto curItem in curWallData.WallWindowList)
                {
                    // Openings marked deleted are left where they are, so they are not in the
                    // returned list and are never reattached later.
                    if (curItem == null || curItem.DeleteStatus == 1)
                        continue;

                    // 根据每个wall上的数据找到对应的2D物体
                    GameObject _2dWall = GetWinAndDoor3DGObj(curItem.gUID);
                    if (_2dWall != null)
                    {
                        allwallChilds.Add(_2dWall);
                        // Clearing the parent takes the object out of the wall's hierarchy. While
                        // it is detached, it is tracked only through the returned list.
                        _2dWall.transform.parent = null;
                    }
                }
            }

            shareMethods.AddDiagnosisLogStrMessage("BeginRefreshDoorAndWinTo3D 11");

            // 移动门
            if (curWallData.WallDoorList != null)
            {
                foreach (RoomWallDoorDto curItem in curWallData.WallDoorList)
                {
                    if (curItem == null || curItem.DeleteStatus == 1)
                        continue;

                    // 根据每个wall上的数据找到对应的2D物体
                    GameObject _2dWall = GetWinAndDoor3DGObj(curItem.gUID);
                    if (_2dWall != null)
                    {
                        allwallChilds.Add(_2dWall);
                        _2dWall.transform.parent = null;
                    }
                }
            }

            shareMethods.AddDiagnosisLogStrMessage("BeginRefreshDoorAndWinTo3D 22");

            // 移动洞
            if (curWallData.WallHoleList != null)
            {
                foreach (RoomWallHoleDto curItem in curWallData.WallHoleList)
                {
                    if (curItem == null || curItem.DeleteStatus == 1)
                        continue;

                    // 根据每个wall上的数据找到对应的2D物体
                    GameObject _2dWall = GetWinAndDoor3DGObj(curItem.gUID);
                    if (_2dWall != null)
                    {
                        allwallChilds.Add(_2dWall);
                        _2dWall.transform.parent = null;
                    }
                }
            }
        }

        return allwallChilds;
    }

    /// <summary>
    /// Reattaches the objects collected by BeginRefreshDoorAndWinTo3D to the rebuilt wall. It then
    /// re-runs the 2D wall adsorption check for each one, so its internal wall parameters match the
    /// new wall. If no parent is found, or the list is null or empty, the objects stay unparented.
    /// </summary>
    public static void EndRefreshDoorAndWinTo3D(string _wallName, List<GameObject> allwallChilds)
    {
        shareMethods.AddLogStrMessage("EndRefreshDoorAndWinTo3D begin!");
        // 3D生成之后，找到当前墙体父对象
        GameObject curWallParent = null;
        // Matching uses Contains on the object name, so the first parent whose name merely
        // includes the wall GUID wins. The order of all3DWallParent decides which one that is.
        foreach (GameObject curItem in CHouse3D.all3DWallParent)
        {
            if (curItem != null && curItem.name.Contains(_wallName))
            {
                curWallParent = curItem;
                break;
            }
        }

        // 移动物体到父对象下
        if (curWallParent != null && allwallChilds != null && allwallChilds.Count > 0)
        {
            // 遍历之前确认一下墙上相关联的孔的GOID与墙体数据上的GUID是否一致， 为了避免创建物体有先后顺序的时候，导致无法确认父物体
            foreach (GameObject curItem in allwallChilds)
            {
                if (curItem == null)
                    continue;

                // The three lookups run in turn and a later hit overwrites an earlier one, so a
                // hole's status takes precedence over a door's, and a door's over a window's. An
                // object found in none of the lists keeps 0 and is reattached.
                int isDelete = 0;
                RoomWallWindowDto window = ShareMethods.searchWindowFromData(curItem.name, false);
                if(window != null)
                {
                    isDelete = window.DeleteStatus;
                }

                RoomWallDoorDto door = ShareMethods.searchDoorFromData(curItem.name, false);
                if (door != null)
                {
                    isDelete = door.DeleteStatus;
                }

                RoomWallHoleDto hole = ShareMethods.searchHoleFromData(curItem.name, false);
                if (hole != null)
                {
                    isDelete = hole.DeleteStatus;
                }

                if (isDelete != 1)
                {
                    curItem.transform.parent = curWallParent.transform;

                    // The adsorption check runs on the matching 2D object, found by the same name,
                    // not on the 3D object just reparented.
                    GameObject win_door_2DGObj = ShareMethods.GetWinAndDoor2DGObj(curItem.name, false);
                    if (win_door_2DGObj != null)
                    {
                        FurnitureInfo3D oo = win_door_2DGObj.GetComponent<FurnitureInfo3D>();
                        if (oo != null)
                        {
                            // myType is mapped to the check's second argument: 2 gives 1, 1 gives
                            // 0, and 3 gives 2. Any other type skips the check.
                            if (oo.myType == 2)
                            {
                                CHouse2D.cHouse2D.CheckDoorOrWinAdsorptionWall(win_door_2DGObj, 1);   // 这里只是为了修改了内部的一些参数，并没有进行移动
                            }
                            else if (oo.myType == 1)
                            {
                                CHouse2D.cHouse2D.CheckDoorOrWinAdsorptionWall(win_door_2DGObj, 0);   // 这里只是为了修改了内部的一些参数，并没有进行移动
                            }
                            else if (oo.myType == 3)
                            {
                                CHouse2D.cHouse2D.CheckDoorOrWinAdsorptionWall(win_door_2DGObj, 2);   // 这里只是为了修改了内部的一些参数，并没有进行移动
                            }
                        }
                    }
                }
            }
        }

        shareMethods.AddLogStrMessage("EndRefreshDoorAndWinTo3D end!");
    }

    /// <summary>
    /// 得到墙的角度
    /// </summary>
    /// <param name="_wall"></param>
    /// <returns></returns>
    public static float GetWallAngle(RoomWallDto _wall, string GUID = null)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetWallAngle");
        float wallAngle = 0.0f;
        RoomPointDto beginPoint = null;
        RoomPointDto endPoint = null;

        if (_wall != null)
        {
            shareMethods.AddDiagnosisLogStrMessage("GetWallAngle 11");
            GetWallBeginAndEndPoint(_wall, out beginPoint, out endPoint);
        }
        else if (GUID != null)
        {
            shareMethods.AddDiagnosisLogStrMessage("GetWallAngle 22");
            foreach (RoomWallDto curData in ShareMethods.currentProgramData.WallList)
            {
                if (curData.DeleteStatus != 1
                    && curData.gUID == GUID)
                {
                    GetWallBeginAndEndPoint(curData, out beginPoint, out endPoint);
                    break;
                }
            }
        }

        // If no wall was found, or either endpoint could not be resolved, the result stays 0. A
        // caller cannot tell this apart from a wall whose real angle is 0.
        if (beginPoint != null && endPoint != null)
        {
            shareMethods.AddDiagnosisLogStrMessage("GetWallAngle 33");
            wallAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(
                new Vector2((float)beginPoint.x, (float)beginPoint.y),
                new Vector2((float)endPoint.x, (float)endPoint.y));
        }

        return wallAngle;
    }

    /// <summary>
    /// 判断线段是否形成封闭区域
    /// </summary>
    public static bool WhetherTheEnclosedArea(RoomPointDto beginPoint, RoomPointDto nextPoint)
    {
        shareMethods.AddDiagnosisLogStrMessage("WhetherTheEnclosedArea");
        List<RoomWallDto> Beginwalls;
        List<RoomWallDto> Endwalls;
        // Beginwalls and Endwalls are read straight after this call, so GetWallsByPoint must leave
        // both lists non-null.
        ShareMethods.GetWallsByPoint(nextPoint, out Beginwalls, out Endwalls, null);

        if (Beginwalls.Count == 1)
        {
            RoomPointDto b = null;
            RoomPointDto n = null;
            GetWallBeginAndEndPoint(Beginwalls[0], out b, out n);
            if (beginPoint.gUID == nextPoint.gUID)
            {
                return false;
            }
            // With exactly one wall starting at nextPoint, the walk continues from that wall's end
            // point.
            return ShareMethods.WhetherTheEnclosedArea(beginPoint, n);
        }
        else if (Beginwalls.Count > 1)
        {
            return true;
        }

        shareMethods.AddDiagnosisLogStrMessage("WhetherTheEnclosedArea 11");
        if (Endwalls.Count == 1)
        {
            RoomPointDto b = null;
            RoomPointDto n = null;
            GetWallBeginAndEndPoint(Endwalls[0], out b, out n);
            if (beginPoint.gUID == nextPoint.gUID)
            {
                return false;
            }
            // With exactly one wall ending at nextPoint, the walk continues from that wall's begin
            // point, which follows the chain in the opposite direction.
            return ShareMethods.WhetherTheEnclosedArea(beginPoint, b);
        }
        else if (Endwalls.Count > 1)
        {
            return true;
        }
        shareMethods.AddDiagnosisLogStrMessage("WhetherTheEnclosedArea 22");
        return true;
    }

    //判断当前是否存在该房间
    public static bool WhetherTheCurrentRoom(List<RoomPointDto> points, List<RoomWallDto> walls, RoomDto room)
    {
        shareMethods.AddDiagnosisLogStrMessage("WhetherTheCurrentRoom");
        if (points != null && points.Count > 0)
        {
            // Duplicate GUIDs in room.PointGUIDList go into the dictionary once, but the final
            // count check still compares against the raw list length.
            Dictionary<string, string> pointsDic = new Dictionary<string, string>();
            foreach (string pointGUID in room.PointGUIDList)
            {
                if (!pointsDic.ContainsKey(pointGUID))
                    pointsDic.Add(pointGUID, "a");
            }

            int i = 0;
            foreach (RoomPointDto curItem in points)
            {
				// A deleted or null entry in points never adds to i, yet it still counts in
				// points.Count. So such an entry always makes the result false.
				if(curItem != null && curItem.DeleteStatus != 1)
				{
					if (pointsDic.ContainsKey(curItem.gUID))
	                {
	                    i += 1;
	                }
				}
            }

            // True only when every input point was found in the room and the room lists exactly
            // that many points. Example: 4 live points all in a 4-point room gives i = 4 and true.
            // The same 4 points against a 5-point room give false.
            if (i == points.Count
                && points.Count == room.PointGUIDList.Count)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            shareMethods.AddDiagnosisLogStrMessage("WhetherTheCurrentRoom 11");
            if (walls != null && walls.Count > 0)
            {
                int i = 0;
                foreach (RoomWallDto curItem in walls)
                {
                    if (curItem.DeleteStatus != 1)
                    {
                        foreach (string wallGUID in room.WallGUIDList)
                        {
							// Each GUID in room.WallGUIDList must resolve to wall data, because
							// the result is dereferenced without a null check. The lookup repeats
							// for every input wall, so the work grows with walls × room walls.
							RoomWallDto curWall = ShareMethods.GetWallDataByGUID(wallGUID);
							if(curWall.DeleteStatus != 1)
							{
								if (curItem.gUID == curWall.gUID)
	                            {
	                                i += 1;
	                            }
							}
							
                        }
                    }
                }
				
                // A wall listed twice in the room's live walls adds 2 to i, which can make the
                // counts disagree and the result false.
                if (i == walls.Count
                    && walls.Count == room.WallGUIDList.Count) //避免有多余的墙被删除，因为可能房间由三维视图变为二维视图
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// 转换到3D模式后重置Anchor
    /// </summary>
    public static void Goto3DSetHouseCenterPoint(List<RoomPointDto> pointList = null)
    {
        shareMethods.AddLogStrMessage("Goto3DSetHouseCenterPoint");
        // -1111111 marks an unset bound. Each min or max takes the first point's value and is then
        // narrowed by the points after it.
        float tempPointXMin = -1111111.0f;
        float tempPointXMax = -1111111.0f;
        float tempPointYMin = -1111111.0f;
        float tempPointYMax = -1111111.0f;

        if (pointList == null)
        {
            pointList = ShareMethods.currentProgramData.PointList;
        }

        bool whetherInitO = false;
        foreach (RoomPointDto curItem in pointList)
        {
            if (curItem != null && curItem.DeleteStatus != 1)
            {
                whetherInitO = true;
                if (tempPointXMin == -1111111.0f
                    || tempPointXMin > curItem.x)
                {
                    tempPointXMin = (float)curItem.x;
                }

                if (tempPointXMax == -1111111.0f
                    || tempPointXMax < curItem.x)
                {
                    tempPointXMax = (float)curItem.x;
                }

                if (tempPointYMin == -1111111.0f
                    || tempPointYMin > curItem.y)
                {
                    tempPointYMin = (float)curItem.y;
                }

                if (tempPointYMax == -1111111.0f
                    || tempPointYMax < curItem.y)
                {
                    tempPointYMax = (float)curItem.y;
                }
            }
        }

        shareMethods.AddLogStrMessage("Goto3DSetHouseCenterPoint 11");
        if (whetherInitO)
        {
            float setScaleSize = 1.0f;

            //再计算缩放大小          
            Vector2 temppo = new Vector2(tempPointXMin, tempPointYMin);
            Vector2 temppt = new Vector2(tempPointXMax, tempPointYMax);
            // A box of zero size, from a single point or all points at the same spot, keeps a
            // scale of 1 to avoid dividing by zero.
            if (Vector2.Distance(temppo, temppt) == 0.0f)
            {
                setScaleSize = 1.0f;
            }
            else
            {
                float diffX = Mathf.Abs(tempPointXMax - tempPointXMin);
                float diffY = Mathf.Abs(tempPointYMax - tempPointYMin);

                // The longer side of the box decides the scale. Example: a width of 10000 on a
                // 1920-pixel-wide screen gives (1920 - 960) / 10000 = 0.096.
                if (diffX > diffY)
                {
                    float sizeScreenDiff = 0.0f;
                    if (ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.Windows)
                        sizeScreenDiff = Screen.width * 0.5f;
                    else
                        sizeScreenDiff = Screen.width * 0.5f;
                    setScaleSize = (Screen.width - sizeScreenDiff) / diffX;
                }
                else
                {
                    float sizeScreenDiff = 0.0f;
                    if (ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.Windows)
                        sizeScreenDiff = Screen.height * 0.5f;
                    else
                        sizeScreenDiff = Screen.height * 0.5f;
                    setScaleSize = (Screen.height - sizeScreenDiff) / diffY;
                }
            }

            // 默认的缩放大小
            if (!CHouse3D.cHouse3D.cloudRenderStatus)
            {
                // Outside cloud rendering, the scale is raised to at least
                // PlatformDefaultValue.minScaleSize. Under cloud rendering there is no floor, and
                // the scale is cut by 10 percent instead, so 0.096 becomes 0.0864.
                if (setScaleSize < PlatformDefaultValue.minScaleSize)
                    setScaleSize = PlatformDefaultValue.minScaleSize;
            }
            else // 云渲染没有选择的默认值, 稍微缩小些
            {
                setScaleSize = setScaleSize - setScaleSize * (0.1f);
            }
            
            // The box centre is negated and multiplied by the scale, so after scaling it lands at
            // the anchor parent's origin. Example: x from 0 to 10000 with scale 0.096 gives x =
            // -5000 * 0.096 = -480. The z position is kept.
            Vector3 initPointO2 = new Vector3(-(tempPointXMin + tempPointXMax) / 2.0f * setScaleSize,
                   -(tempPointYMin + tempPointYMax) / 2.0f * setScaleSize,
                   GlobalObject.houseAnchor.transform.localPosition.z);

            GlobalObject.houseAnchor.transform.localPosition = initPointO2;
			GlobalObject.houseAnchor.transform.localScale = new Vector3(setScaleSize, setScaleSize, setScaleSize);
			
            // curScaleSize is kept equal to the anchor's scale so that other drawing code reads
            // the same zoom.
            DrawRoomScript.drawRoomScript.curScaleSize = setScaleSize;
        }
    }

    /// <summary>
    /// Turns point GUIDs into 2D positions in the same order. A GUID that does not resolve, or a
    /// deleted point, is skipped, so the result can be shorter than the input and indices may no
    /// longer line up.
    /// </summary>
    public static List<Vector2> ReturnRoomPointDto(List<string> pointGUIDs)
    {
        shareMethods.AddDiagnosisLogStrMessage("ReturnRoomPointDto");
        List<Vector2> points = new List<Vector2>();
        foreach (string curItem in pointGUIDs)
        {
            RoomPointDto pointdata = ShareMethods.GetPointDataByGUID(curItem);
            if (pointdata != null && pointdata.DeleteStatus != 1)
            {
                points.Add(new Vector2((float)pointdata.x, (float)pointdata.y));
            }
        }

        return points;
    }

    /// <summary>
    /// 判断点是否在房间内
    /// </summary>
    public static bool TriangleInPolygonOuter(List<string> wallList, Vector2 p1)//用于操作区
    {
        // Passes wallList and p1 straight on, so it gives the same result as
        // TriangleInPolygonOuterOther: true only when neither ray test finds p1 inside or on a
        // wall.
        return TriangleInPolygonOuterOther(wallList, p1);//点是否在房间
    }

    //判断点是否在房间内
    public static bool contPoint2Polygon2(List<Vector2> points, Vector2 cPoint, Polygon2 polygon)
    {
        bool isIn = false;
        Polygon2 temPolygon = polygon;
        if (temPolygon == null && points != null)
        {
            temPolygon = new Polygon2(points.Count);
            for (int i = 0; i < points.Count; i++)
            {
                temPolygon[i] = points[i];
            }
            // The vertices are written one at a time through the indexer. Edges are refreshed once
            // afterwards, before ContainsSimple reads them.
            temPolygon.UpdateEdges();
        }

        if (temPolygon != null)
            isIn = temPolygon.ContainsSimple(cPoint);
        return isIn;
    }

    /// <summary>
    /// Counts how many polygon edges, the last one closing back to the first, the shareMathD line
    /// test reports with 0. An even count returns true and an odd count returns false. A result of
    /// 2 from any edge sets the count to 1 and stops, which forces false.
    /// </summary>
    public static bool isInPolygonOuterByVecs(List<Vector2> points, Vector2 cPoint)
    {
        shareMethods.AddDiagnosisLogStrMessage("isInPolygonOuterByVecs");
        int Cross = 0;  // 交点个数
        for (int i = 0; i < points.Count; i++)
        {
            Vector2 temppp1 = points[i];
            Vector2 temppp2 = new Vector2();
            // The last vertex pairs with the first, so the edge list closes without the caller
            // repeating the start point.
            if (i == points.Count - 1)
                temppp2 = points[0];
            else
                temppp2 = points[i + 1];

            if (DrawRoomScript.drawRoomScript.shareMathD.IsPointInLine(cPoint.x, cPoint.y, temppp1.x, temppp1.y, temppp2.x, temppp2.y) == 0)
            {
                Cross++;
            }
            else if (DrawRoomScript.drawRoomScript.shareMathD.IsPointInLine(cPoint.x, cPoint.y, temppp1.x, temppp1.y, temppp2.x, temppp2.y) == 2)
            {
                Cross = 1;  //当该用户在直线端点上，增加一个交点的标志位。
                break;
            }
        }

        shareMethods.AddDiagnosisLogStrMessage("isInPolygonOuterByVecs 11");
        // With no edges at all, for example an empty list, Cross stays 0 and the result is true.
        if (Cross % 2 == 0)
        {
            return true;
        }
        else
        {
            Cross = 0;
            return false;
        }
    }
	
    /// <summary>
    /// Returns false when either the x-direction or the y-direction ray test reports p1 inside or
    /// on an edge, and true only when both report outside. Example: for a 100 × 100 square room
    /// with p1 at (50, 50), the y-direction test crosses only the right wall and reports true, so
    /// this returns false.
    /// </summary>
    public static bool TriangleInPolygonOuterOther(List<string> wallList, Vector2 p1)
    {
        shareMethods.AddDiagnosisLogStrMessage("TriangleInPolygonOuterOther p1 = " + p1.ToString());
        if (ShareMethods.GuidelinesRay_X(wallList, p1) || ShareMethods.GuidelinesRay_Y(wallList, p1))
        {
            return false;
        }
        else
        {
            return true;
        }
    }
    /// <summary>
    /// The same test as TriangleInPolygonOuterOther, but walls are read from allWallDic when
    /// present. A GUID missing from the dictionary, or a null dictionary, falls back to
    /// GetWallDataByGUID.
    /// </summary>
    public static bool TriangleInPolygonOuterOther_lantavia(List<string> wallList, Vector2 p1,System.Collections.Generic.Dictionary<string,RoomWallDto> allWallDic = null)
    {
        shareMethods.AddDiagnosisLogStrMessage("TriangleInPolygonOuterOther p1 = " + p1.ToString());
        if (ShareMethods.GuidelinesRay_X(wallList, p1, allWallDic) || ShareMethods.GuidelinesRay_Y(wallList, p1,allWallDic))
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Ray test along +x at height pt.y over the listed walls. status flips at each wall crossed to
    /// the right of pt, so an odd count ends true. It is set true and stops at once when pt lies
    /// within 1 unit of a wall's crossing. Walls that are deleted, not found, or missing an
    /// endpoint are skipped.
    /// </summary>
    private static bool GuidelinesRay_Y(List<string> polygon, Vector2 pt, System.Collections.Generic.Dictionary<string,RoomWallDto> allWallDic = null)
    {
        shareMethods.AddDiagnosisLogStrMessage("GuidelinesRay_Y");
        bool status = false;
        bool tempStatus2 = true;
        int whileI = 0;
        while (tempStatus2)
        {
            tempStatus2 = false;
            // Every pass starts the count again, because a nudge of pt invalidates the crossings
            // counted so far.
            status = false;
            foreach (string wallGUID in polygon)
            {
				RoomWallDto curWallDto = null;
				if(allWallDic != null && allWallDic.ContainsKey(wallGUID))
				{
					curWallDto = allWallDic[wallGUID];
				}
				else{
					curWallDto = ShareMethods.GetWallDataByGUID(wallGUID);
				}
                
                if (curWallDto != null && curWallDto.DeleteStatus != 1)
                {
                    RoomPointDto startPoint = null;
                    RoomPointDto endPoint = null;
                    GetWallBeginAndEndPoint(curWallDto, out startPoint, out endPoint);
                    if (startPoint != null && endPoint != null)
                    {
                        if ((startPoint.y < pt.y && pt.y < endPoint.y) || (endPoint.y < pt.y && pt.y < startPoint.y))
                        {
                            // This quick check drops walls that lie entirely left of pt before the
                            // division. The division is safe here, because the strict y test above
                            // means the wall's endpoints differ in y.
                            if (pt.x <= startPoint.x || pt.x <= endPoint.x)
                            {
                                // ptx is the x where the wall meets the horizontal line through
                                // pt. Example: wall (100, 0)-(100, 100) with pt (50, 50) gives ptx
                                // = 50 * 0 / 100 + 100 = 100, and 50 < 100, so status flips.
                                float ptx = (float)((pt.y - startPoint.y) * (endPoint.x - startPoint.x) / (endPoint.y - startPoint.y) + startPoint.x);
                                if (pt.x < ptx)
                                {
                                    status = !status;
                                }
                                else if (Mathf.Abs(pt.x - ptx) < 1.0f)//防止点与顶点的交点被认为两次
                                {
                                    status = true;
                                    break;
                                }
                            }
                        }
                        else if (Mathf.Abs(pt.y - (float)startPoint.y) < 1.0f || Mathf.Abs(pt.y - (float)endPoint.y) < 1.0f)
                        {
                            if (pt.x < startPoint.x)
                            {
                                if (startPoint.y > endPoint.y)
                                {
                                    pt.y -= 1.0f;
                                }
                                else
                                {
                                    pt.y += 1.0f;
                                }
                                tempStatus2 = true;
                                break;
                            }
                        }
                        else if (Mathf.Abs((float)startPoint.y - (float)endPoint.y) < 1.0f && Mathf.Abs(pt.y - (float)startPoint.y) < 1.0f)
                        {
                            if ((startPoint.x < pt.x && pt.x < endPoint.x) || (endPoint.x < pt.x && pt.x < startPoint.x))
                            {
                                status = true;
                                break;
                            }
                        }
                    }
                }
            }

            whileI += 1;
            // Nudging is capped at 1001 passes. If the cap is hit, status holds the partial count
            // of the last interrupted pass.
            if (whileI > 1000)
            {
                break;
            }
        }

        return status;
    }

    /// <summary>
    /// The counterpart of GuidelinesRay_Y with the axes swapped. It casts a ray along +y at pt.x,
    /// flips status for each wall crossed above pt, and reports true at once when pt is within 1
    /// unit of a wall. ptx here holds a y value.
    /// </summary>
    private static bool GuidelinesRay_X(List<string> polygon, Vector2 pt, System.Collections.Generic.Dictionary<string,RoomWallDto> allWallDic=null)
    {
        shareMethods.AddDiagnosisLogStrMessage("GuidelinesRay_X");
        bool status = false;
        bool tempStatus2 = true;
        int whileI = 0;
        while (tempStatus2)
        {
            tempStatus2 = false;
            status = false;
            foreach (string wallGUID in polygon)
            {
				RoomWallDto curWallDto = null;
				if(allWallDic != null && allWallDic.ContainsKey(wallGUID))
				{
					curWallDto = allWallDic[wallGUID];
				}
				else{
					curWallDto = ShareMethods.GetWallDataByGUID(wallGUID);
				}
                if (curWallDto != null && curWallDto.DeleteStatus != 1)
                {
                    RoomPointDto startPoint = null;
                    RoomPointDto endPoint = null;
                    GetWallBeginAndEndPoint(curWallDto, out startPoint, out endPoint);
                    if (startPoint != null && endPoint != null)
                    {
                        if ((startPoint.x < pt.x && pt.x < endPoint.x) || (endPoint.x < pt.x && pt.x < startPoint.x))
                        {
                            if (pt.y <= startPoint.y || pt.y <= endPoint.y)
                            {
                                // Example: wall (0, 100)-(100, 100) with pt (50, 50) gives ptx =
                                // 50 * 0 / 100 + 100 = 100, and 50 < 100, so status flips.
                                float ptx = (float)((pt.x - startPoint.x) * (endPoint.y - startPoint.y) / (endPoint.x - startPoint.x) + startPoint.y);
                                if (pt.y < ptx)
                                {
                                    status = !status;
                                }
                                else if (Mathf.Abs(pt.y - ptx) < 1.0f)//防止点与顶点的交点被认为两次
                                {
                                    status = true;
                                    break;
                                }
                            }
                        }
                        else if (Mathf.Abs(pt.x - (float)startPoint.x) < 1.0f || Mathf.Abs(pt.x - (float)endPoint.x) < 1.0f)
                        {
                            if (pt.y < startPoint.y)
                            {
                                if (startPoint.x > endPoint.x)
                                {
                                    pt.x -= 1.0f;
                                }
                                else
                                {
                                    pt.x += 1.0f;
                                }
                                tempStatus2 = true;
                                break;
                            }
                        }
                        else if (Mathf.Abs((float)startPoint.x - (float)endPoint.x) < 1.0f && Mathf.Abs(pt.x - (float)startPoint.x) < 1.0f)
                        {
                            if ((startPoint.y < pt.y && pt.y < endPoint.y) || (endPoint.y < pt.y && pt.y < startPoint.y))
                            {
                                status = true;
                                break;
                            }
                        }
                    }
                }
            }

            whileI += 1;
            if (whileI > 1000)
            {
                break;
            }
        }

        return status;
    }

    /// <summary>
    /// Public overload of the y-direction ray test that reads walls and points only from the two
    /// dictionaries passed in, with no fallback to project data. A wall or endpoint GUID that is
    /// missing, null or empty is skipped. Both dictionaries must be non-null. Nudging is capped at
    /// 4 passes instead of 1001.
    /// </summary>
    public static bool GuidelinesRay_Y(List<string> polygon, Vector2 pt, Dictionary<string, RoomPointDto> roomPointDefDic, Dictionary<string, RoomWallDto> roomWallDefDic)
    {
        shareMethods.AddDiagnosisLogStrMessage("GuidelinesRay_Y");
        bool status = false;
        bool tempStatus2 = true;
        int whileI = 0;
        while (tempStatus2)
        {
            tempStatus2 = false;
            status = false;
            foreach (string wallGUID in polygon)
            {
                RoomWallDto curWallDto = null;
                if (roomWallDefDic.ContainsKey(wallGUID))
                {
                    curWallDto = roomWallDefDic[wallGUID];
                }

                if (curWallDto != null && curWallDto.DeleteStatus != 1)
                {
                    RoomPointDto startPoint = null;
                    // Endpoints are resolved here by GUID instead of through
                    // GetWallBeginAndEndPoint, which keeps the whole test inside the given
                    // dictionaries.
                    if (curWallDto.BeginPointGUID != null && curWallDto.BeginPointGUID != "" && roomPointDefDic.ContainsKey(curWallDto.BeginPointGUID))
                    {
                        startPoint = roomPointDefDic[curWallDto.BeginPointGUID];
                    }

                    RoomPointDto endPoint = null;
                    if (curWallDto.EndPointGUID != null && curWallDto.EndPointGUID != "" && roomPointDefDic.ContainsKey(curWallDto.EndPointGUID))
                    {
                        endPoint = roomPointDefDic[curWallDto.EndPointGUID];
                    }

                    if (startPoint != null && endPoint != null)
                    {
                        if ((startPoint.y < pt.y && pt.y < endPoint.y) || (endPoint.y < pt.y && pt.y < startPoint.y))
                        {
                            if (pt.x <= startPoint.x || pt.x <= endPoint.x)
                            {
                                float ptx = (float)((pt.y - startPoint.y) * (endPoint.x - startPoint.x) / (endPoint.y - startPoint.y) + startPoint.x);
                                if (pt.x < ptx)
                                {
                                    status = !status;
                                }
                                else if (Mathf.Abs(pt.x - ptx) < 1.0f)//防止点与顶点的交点被认为两次
                                {
                                    status = true;
                                    break;
                                }
                            }
                        }
                        else if (Mathf.Abs(pt.y - (float)startPoint.y) < 1.0f || Mathf.Abs(pt.y - (float)endPoint.y) < 1.0f)
                        {
                            if (pt.x < startPoint.x)
                            {
                                if (startPoint.y > endPoint.y)
                                {
                                    pt.y -= 1.0f;
                                }
                                else
                                {
                                    pt.y += 1.0f;
                                }
                                tempStatus2 = true;
                                break;
                            }
                        }
                        else if (Mathf.Abs((float)startPoint.y - (float)endPoint.y) < 1.0f && Mathf.Abs(pt.y - (float)startPoint.y) < 1.0f)
                        {
                            if ((startPoint.x < pt.x && pt.x < endPoint.x) || (endPoint.x < pt.x && pt.x < startPoint.x))
                            {
                                status = true;
                                break;
                            }
                        }
                    }
                }
            }

            whileI += 1;
            // whileI reaches 4 after the fourth pass, so at most four passes run. If a fourth
            // nudge happens, the partial status of that pass is returned.
            if (whileI > 3)
            {
                break;
            }
        }

        return status;
    }
    /// <summary>
    /// Public x-direction counterpart of the dictionary overload above. It casts the ray along +y,
    /// skips walls or points missing from the dictionaries, and stops nudging after 4 passes.
    /// </summary>
    public static bool GuidelinesRay_X(List<string> polygon, Vector2 pt, Dictionary<string, RoomPointDto> roomPointDefDic, Dictionary<string, RoomWallDto> roomWallDefDic)
    {
        shareMethods.AddDiagnosisLogStrMessage("GuidelinesRay_X");
        bool status = false;
        bool tempStatus2 = true;
        int whileI = 0; 
      
        while (tempStatus2)
        {
            tempStatus2 = false;
            status = false;
            foreach (string wallGUID in polygon)
            {
                RoomWallDto curWallDto = null;
                if (roomWallDefDic.ContainsKey(wallGUID))
                {
                    curWallDto = roomWallDefDic[wallGUID];
                }

                if (curWallDto != null && curWallDto.DeleteStatus != 1)
                {
                    RoomPointDto startPoint = null;
                    if (curWallDto.BeginPointGUID != null && curWallDto.BeginPointGUID != "" && roomPointDefDic.ContainsKey(curWallDto.BeginPointGUID))
                    {
                        startPoint = roomPointDefDic[curWallDto.BeginPointGUID];
                    }

                    RoomPointDto endPoint = null;
                    if (curWallDto.EndPointGUID != null && curWallDto.EndPointGUID != "" && roomPointDefDic.ContainsKey(curWallDto.EndPointGUID))
                    {
                        endPoint = roomPointDefDic[curWallDto.EndPointGUID];
                    }

                    if (startPoint != null && endPoint != null)
                    {
                        if ((startPoint.x < pt.x && pt.x < endPoint.x) || (endPoint.x < pt.x && pt.x < startPoint.x))
                        {
                            if (pt.y <= startPoint.y || pt.y <= endPoint.y)
                            {
                                // Where the wall meets the vertical line through pt, given as a y
                                // value, found by linear interpolation along the wall's x span.
                                float ptx = (float)((pt.x - startPoint.x) * (endPoint.y - startPoint.y) / (endPoint.x - startPoint.x) + startPoint.y);
                                if (pt.y < ptx)
                                {
                                    status = !status;
                                }
                                else if (Mathf.Abs(pt.y - ptx) < 1.0f)//防止点与顶点的交点被认为两次
                                {
                                    status = true;
                                    break;
                                }
                            }
                        }
                        else if (Mathf.Abs(pt.x - (float)startPoint.x) < 1.0f || Mathf.Abs(pt.x - (float)endPoint.x) < 1.0f)
                        {
                            if (pt.y < startPoint.y)
                            {
                                if (startPoint.x > endPoint.x)
                                {
                                    pt.x -= 1.0f;
                                }
                                else
                                {
                                    pt.x += 1.0f;
                                }
                                tempStatus2 = true;
                                break;
                            }
                        }
                        else if (Mathf.Abs((float)startPoint.x - (float)endPoint.x) < 1.0f && Mathf.Abs(pt.x - (float)startPoint.x) < 1.0f)
                        {
                            if ((startPoint.y < pt.y && pt.y < endPoint.y) || (endPoint.y < pt.y && pt.y < startPoint.y))
                            {
                                status = true;
                                break;
                            }
                        }
                    }
                }
            }
            whileI += 1;
            if (whileI > 3)
            {
                break;
            }
        }

        return status;
    }

    /// <summary>
    /// 获得墙上洞口的总面积
    /// </summary>
    /// <returns></returns>
    public static float GetWinDoorHoleAreaInWall(RoomWallDto _wall)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetWinDoorHoleAreaInWall");
        float areaV = 0.0f;
        for (int i = 0; i < _wall.WallDoorList.Count; i++)
        {
			if(_wall.WallDoorList[i] != null && _wall.WallDoorList[i].DeleteStatus != 1)
			{
				string[] arrSizeStr = _wall.WallDoorList[i].realSize.Split('_');
	            areaV += (float.Parse(arrSizeStr[0]) / 1000.0f) * (float.Parse(arrSizeStr[2]) / 1000.0f);
			}
        }

        shareMethods.AddDiagnosisLogStrMessage("GetWinDoorHoleAreaInWall 1");
        for (int i = 0; i < _wall.WallHoleList.Count; i++)
        {
			if(_wall.WallHoleList[i] != null && _wall.WallHoleList[i].DeleteStatus != 1)
			{
				string[] arrSizeStr = _wall.WallHoleList[i].realSize.Split('_');
	            areaV += (float.Parse(arrSizeStr[0]) / 1000.0f) * (float.Parse(arrSizeStr[2]) / 1000.0f);
			}
        }

        shareMethods.AddDiagnosisLogStrMessage("GetWinDoorHoleAreaInWall 2");
        for (int i = 0; i < _wall.WallWindowList.Count; i++)
        {
			if(_wall.WallWindowList[i] != null && _wall.WallWindowList[i].DeleteStatus != 1)
			{
				string[] arrSizeStr = _wall.WallWindowList[i].realSize.Split('_');
	            areaV += (float.Parse(arrSizeStr[0]) / 1000.0f) * (float.Parse(arrSizeStr[2]) / 1000.0f);
			}
        }
        return areaV;
    }
      /// <summary>
    /// 根据墙和其中一个端点，找到墙的另一个端点
    /// </summary>
    public static void GetWallAndFindAnotherPoint(RoomWallDto wall, RoomPointDto point,out RoomPointDto otherPoint)
    {
        shareMethods.AddDiagnosisLogStrMessage("GetWallAndFindAnotherPoint");
        otherPoint = null;
        string otherGUID = null;
        foreach (RoomWallDto curWallDto in ShareMethods.currentProgramData.WallList)
        {
            if (curWallDto.DeleteStatus != 1 && wall.gUID == curWallDto.gUID)
            {
                if (curWallDto.BeginPointGUID == point.gUID)
                {
                    otherGUID = curWallDto.EndPointGUID;
                    break;
                }
                else if (curWallDto.EndPointGUID == point.gUID)
                {
                    otherGUID = curWallDto.BeginPointGUID;
                    break;
                }
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("GetWallAndFindAnotherPoint 1");
        // The other endpoint is resolved only after the loop. If its GUID no longer resolves,
        // otherPoint is still null.
        if (otherGUID != null)
        {
            otherPoint = GetPointDataByGUID(otherGUID);
        }
    }

    /// <summary>
    ///  判断两个物体是否相交
    /// </summary>
    /// <returns></returns>
    public static bool isTwoFunitureIntersect(GameObject fur1, GameObject fur2)
    {
        shareMethods.AddDiagnosisLogStrMessage("isTwoFunitureIntersect");
        bool isIntersect = false;
        float absX = Mathf.Abs(fur1.transform.localPosition.x - fur2.transform.localPosition.x);
        float absY = Mathf.Abs(fur1.transform.localPosition.y - fur2.transform.localPosition.y);

        float sumX = fur1.GetComponent<BoxCollider>().size.x / 2.0f + fur2.GetComponent<BoxCollider>().size.x / 2.0f;
        float sumY = fur1.GetComponent<BoxCollider>().size.y / 2.0f + fur2.GetComponent<BoxCollider>().size.y / 2.0f;

        // The comparison is strict, so objects whose edges exactly touch in either axis are
        // reported as not intersecting.
        if (absY < sumY && absX < sumX)
        {
            isIntersect = true;
        }
        else
        {
            isIntersect = false;
        }

        return isIntersect;
    }
}
