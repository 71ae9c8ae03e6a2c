/*
 * Controls which walls, wall-mounted items, floor items and ceiling parts are visible in the 3D
 * house view, based on the orbit camera angle and the home-mode wall height setting.
 * RefulshWallDragStart fills the shared caches: refulshWallCurrentAllWall,
 * NotrefulshWallCurrentAllWall, refulshWallAllRoomPoints, refulshWallRoomPointsDic and
 * refulshWallMeshInRoom. RefulshWall reads those caches later, so it only sees the walls chosen by
 * the last DragStart call. For each cached wall, RefulshWall first restores the wall and its
 * attached items. It then hides the wall when no CheckLineIntersection test finds a crossing
 * between the camera and the wall's ends. HomeModeWallHeight sets homeModeWallStatus and
 * isShowHideWallSwitch, rescales the peripheral walls and then calls RefulshWall.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class CHouse3D : MonoBehaviour
{

    /// <summary>
    /// Scans only the direct children of parentObj and returns on the first child whose name
    /// exactly matches shadowname. Grandchildren are never examined, and a parent with no children
    /// gives false.
    /// </summary>
    bool IsHaveShadowSclie(string shadowname, GameObject parentObj)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("IsHaveShadowSclie start  ", false);
        bool result = false;
        for (int i = 0; i < parentObj.transform.childCount; i++)
        {
            if (parentObj.transform.GetChild(i).name == shadowname)
            {
                result = true;
                break;
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("IsHaveShadowSclie end  ", false);
        return result;
    }

    /// <summary>
    /// Uses the same direct-children scan as IsHaveShadowSclie, but returns the first matching
    /// child object instead of a flag. It returns null when no child matches.
    /// </summary>
    GameObject GetShadowSclie(string shadowname, GameObject parentObj)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetShadowSclie start  ", false);
        GameObject result = null;
        for (int i = 0; i < parentObj.transform.childCount; i++)
        {
            if (parentObj.transform.GetChild(i).name == shadowname)
            {
                result = parentObj.transform.GetChild(i).gameObject;
                break;
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetShadowSclie end  ", false);
        return result;
    }

    public void refreshOuterWall()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("refreshOuterWall start  ", false);
        //一次性获取外墙
        ShareMethods._outerWall.Clear();
        // Both shared lists are cleared before they are rebuilt, so calling this repeatedly never
        // leaves duplicate entries.
        ShareMethods._interWall.Clear();
        foreach (RoomWallDto rwall in ShareMethods.currentProgramData.WallList)
        {
            // Walls with DeleteStatus 1 are left out of both lists. Every other status value
            // counts as a live wall.
            if (rwall.DeleteStatus == 1)//删除状态
            {
                continue;
            }
            // A wall counted in exactly one room goes to _outerWall. Every other count, including
            // zero or two rooms, puts the wall in _interWall.
            if (ShareMethods.CheckWallInRoomNum(rwall) == 1)
            {
                ShareMethods._outerWall.Add(rwall);
            }
            else
            {
                ShareMethods._interWall.Add(rwall);
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("refreshOuterWall end  ", false);
    }

    /// <summary>
    /// 设置天花板家具、灯、吊顶凹槽本身的显示隐藏
    /// </summary>
    /// <param name="bl">是否显示，true=显示，false=隐藏</param>
    public void showCeilingObject(bool bl, bool hideCeilMesh = true)
    {
        // The full toggle only runs when isSetCloudLight is set or the app is in HomeMode.
        // Otherwise only the ceiling partition children are switched, and only while ceiling
        // partition drawing is not active.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("showCeilingObject start  ", false);
        if (isSetCloudLight || AppMode.HomeMode == DrawRoomScript.drawRoomScript.AppCurrentMode)
        {
            foreach (RoomProductDto cusDeco in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (cusDeco == null || cusDeco.DeleteStatus == 1)//删除状态
                {
                    continue;
                }
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("showCeilingObject 1  ", false);

                // With isSetCloudLight set outside HomeMode, only products of the currently
                // clicked room are touched. In HomeMode, products of every room are handled.
                if (isSetCloudLight && cusDeco.RoomDtoGuid != ShareMethods.currentClickRoomGUID && AppMode.HomeMode != DrawRoomScript.drawRoomScript.AppCurrentMode)
                {
                    continue;
                }

                //吊灯
                if (cusDeco.categoryID == 7333 || cusDeco.categoryID == 3305 || cusDeco.categoryID == 10110
                || cusDeco.categoryID == 7396 || cusDeco.categoryID == 22390 || cusDeco.categoryID == 22300)
                {
                    // Only products whose categoryID is one of the six listed values are switched.
                    // Each is looked up by its gUID, and a product with no 3D object is skipped.
                    GameObject cusDeco3DGObj = ShareMethods.GetProduct3DGObj(cusDeco.gUID);
                    if (cusDeco3DGObj != null)
                    {
                        cusDeco3DGObj.SetActive(bl);
                    }
                }
            }

            // When hideCeilMesh is false, the ceiling mesh renderers keep their current state.
            // Only the renderer is switched here, never the collider; setCeilMeshCollider handles
            // colliders. Rooms are skipped unless DeleteStatus is exactly 0.
            if (hideCeilMesh)
            {
                foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
                {
                    if (room == null || room.DeleteStatus != 0)//删除状态
                    {
                        continue;
                    }
                    GameObject roomFloorObj = null;
                    ShareMethods.GetRoom3DCeilByRoomGUID(room.gUID, out roomFloorObj);
                    if (roomFloorObj != null)
                    {
                        roomFloorObj.GetComponent<MeshRenderer>().enabled = bl;
                    }
                }
            }
            // In this branch the partition parent itself is toggled. The else branch toggles each
            // child of the parent and leaves the parent's own active state as it was.
            GlobalObject.CeilingPartitionParent.SetActive(bl);
        }
        else if (!DrawCeilingPartition.current.isDrawCeilingState)
        {
            // Each direct child of CeilingPartitionParent receives the same active state. Deeper
            // descendants follow their parent's state through Unity hierarchy activation.
            for (int i = 0; i < GlobalObject.CeilingPartitionParent.transform.childCount; ++i)
            {
                GameObject temp = GlobalObject.CeilingPartitionParent.transform.GetChild(i).gameObject;
                if (temp != null)
                {
                    temp.SetActive(bl);
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("showCeilingObject end  ", false);
    }

    /// <summary>
    /// 吊顶以及天花板Mesh碰撞体
    /// </summary>
    public void setCeilMeshCollider(bool enabled)
    {

        // RefulshWall calls this with false when the camera pitch is above 30. Here only rooms
        // with DeleteStatus 1 are skipped, so other non-zero statuses are still processed, unlike
        // the DeleteStatus != 0 test in showCeilingObject.
        foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
        {
            if (room == null || room.DeleteStatus == 1)//删除状态
            {
                continue;
            }

            GameObject roomFloorObj = null;
            ShareMethods.GetRoom3DCeilByRoomGUID(room.gUID, out roomFloorObj);
            // The MeshCollider is switched only when the ceiling object exists and actually
            // carries one.
            if (roomFloorObj != null && roomFloorObj.GetComponent<MeshCollider>())
            {
                roomFloorObj.GetComponent<MeshCollider>().enabled = enabled;
            }

            // A room with a null or empty partition list still has its ceiling collider switched
            // above. It simply has no partition colliders to change.
            if (room.CeilingPartitionList == null || room.CeilingPartitionList.Count <= 0)
            {
                continue;
            }

            foreach (CeilingPartitionDto cei in room.CeilingPartitionList)
            {
                if (cei != null)
                {
                    // Partition objects are found by their GUID as a name under
                    // CeilingPartitionParent. Only an attached BoxCollider is switched.
                    GameObject roomOCeilObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.CeilingPartitionParent, cei.GUID);
                    if (roomOCeilObj != null && roomOCeilObj.GetComponent<BoxCollider>())
                    {
                        roomOCeilObj.GetComponent<BoxCollider>().enabled = enabled;
                    }
                }
            }

        }

        // Products with categoryID 7333 or 22300 follow the same enabled flag, which makes them
        // inactive when colliders are turned off. In HomeMode these products are left untouched.
        foreach (RoomProductDto cusDeco in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (cusDeco == null || cusDeco.DeleteStatus == 1)//删除状态
            {
                continue;
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("showCeilingObject 1  ", false);

            //吊灯
            if (cusDeco.categoryID == 7333 || cusDeco.categoryID == 22300)
            {
                GameObject cusDeco3DGObj = ShareMethods.GetProduct3DGObj(cusDeco.gUID);
                if (cusDeco3DGObj != null && AppMode.HomeMode != DrawRoomScript.drawRoomScript.AppCurrentMode)
                {
                    cusDeco3DGObj.SetActive(enabled);
                }
            }
        }

    }


    /// <summary>
    /// 设置地面的家具、地面的Mesh物体的显示隐藏
    /// </summary>

    public void showFloorObject(bool show)
    {
        // Floor products are all products without a wallGUID. Wall-mounted products are handled
        // per wall by setFurnitureAction_QiangShi instead.
        foreach (RoomProductDto cusDeco in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (cusDeco == null || cusDeco.DeleteStatus == 1 || !string.IsNullOrEmpty(cusDeco.wallGUID))//删除状态
            {
                continue;
            }

            // Products in these five categories are never changed here, so their visibility stays
            // under showCeilingObject's control.
            if (cusDeco.categoryID == 7333 || cusDeco.categoryID == 3305 || cusDeco.categoryID == 10110
            || cusDeco.categoryID == 7396 || cusDeco.categoryID == 22390)
            {
                continue;
            }

            GameObject cusDeco3DGObj = ShareMethods.GetProduct3DGObj(cusDeco.gUID);
            // The object held as DrawWallSizeInfo.current.currentObj keeps whatever active state
            // it already has, even when other floor products are hidden.
            if (cusDeco3DGObj != null && DrawWallSizeInfo.current.currentObj != cusDeco3DGObj)
            {
                cusDeco3DGObj.SetActive(show);
            }
        }

        // Each room's floor mesh is switched only through its MeshRenderer, so the floor's
        // collider and active state stay unchanged. Rooms with any non-zero DeleteStatus are
        // skipped.
        foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
        {
            if (room == null || room.DeleteStatus != 0)//删除状态
            {
                continue;
            }
            GameObject roomFloorObj = null;
            ShareMethods.GetRoom3DFloorByRoomGUID(room.gUID, out roomFloorObj);
            if (roomFloorObj != null)
            {
                roomFloorObj.GetComponent<MeshRenderer>().enabled = show;
            }
        }

    }

    public void ShowHideInterWall(string state)
    {
        // The state argument only appears in the log line. The visibility work is done entirely by
        // RefulshWall.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ShowHideInterWall start  " + state, false);
        RefulshWall(false);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ShowHideInterWall end  ", false);
    }

    public void RefulshWallDragStart()
    {
        // Both caches are cleared on every call. refulshWallMeshInRoom is only refilled in the
        // non-home branch, and refulshWallRoomPointsDic only in the home branch, so each stays
        // empty in the other mode.
        refulshWallMeshInRoom.Clear();
        refulshWallAllRoomPoints.Clear();
        RoomDto cRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
        {
            // getAllPeripheralWall fills both out lists. HomeModeWallHeight rescales the second
            // list, and setFurnitureAction_QiangShi uses it to find the walls that get the
            // height-based cut.
            ShareMethods.shareMethods.getAllPeripheralWall(out refulshWallCurrentAllWall, out NotrefulshWallCurrentAllWall);
            refulshWallRoomPointsDic.Clear();
            // This tracks point GUIDs already added, so a point shared by two walls enters
            // refulshWallAllRoomPoints once. For example, walls A-B and B-C add the points A, B
            // and C.
            List<string> temppointList = new List<string>();
            foreach (RoomWallDto cWall in refulshWallCurrentAllWall)
            {
                RoomPointDto beginPointDto = null;
                RoomPointDto endPointDto = null;
                ShareMethods.GetWallBeginAndEndPoint(cWall, out beginPointDto, out endPointDto);

                if (beginPointDto != null && !temppointList.Contains(beginPointDto.gUID))
                {
                    temppointList.Add(beginPointDto.gUID);
                    refulshWallAllRoomPoints.Add(beginPointDto.MyV2());
                }
                if (endPointDto != null && !temppointList.Contains(endPointDto.gUID))
                {
                    temppointList.Add(endPointDto.gUID);
                    refulshWallAllRoomPoints.Add(endPointDto.MyV2());
                }
            }

            // For each live room with points, only non-deleted points with more than one related
            // point GUID are stored. The map key is the room gUID, so Add requires room GUIDs to
            // be unique in RoomList.
            foreach (RoomDto _room in ShareMethods.currentProgramData.RoomList)
            {
                if (_room != null && _room.DeleteStatus != 1 && _room.PointGUIDList != null && _room.PointGUIDList.Count > 0)
                {
                    List<Vector2> tempList = new List<Vector2>();
                    foreach (string pointStr in _room.PointGUIDList)
                    {
                        RoomPointDto _roompot = ShareMethods.GetPointDataByGUID(pointStr);
                        if (_roompot != null && _roompot.DeleteStatus != 1 && _roompot.GetAllRelationPointGUIDs().Count > 1)
                        {
                            tempList.Add(_roompot.MyV2());
                        }
                    }
                    refulshWallRoomPointsDic.Add(_room.gUID, tempList);
                }
            }
        }
        else
        {
            // When the clicked room cannot be found, refulshWallCurrentAllWall keeps the list from
            // the previous call, while the point and side caches stay empty.
            if (cRoomDto != null)
            {
                List<string> currentOuterWallGUIDList = null;
                // Only the returned wall list is used. The GUID list that comes back through out
                // is ignored.
                refulshWallCurrentAllWall = ShareMethods.shareMethods.getCurrentRoomAllMarginWallData(cRoomDto, out currentOuterWallGUIDList);
                //精确处理；
                for (int i = refulshWallCurrentAllWall.Count - 1; i >= 0; --i)
                {
                    // The walk runs backwards so that RemoveAt never shifts an entry that has not
                    // been visited yet.
                    RoomWallDto _roomWallDto = refulshWallCurrentAllWall[i];

                    // Walls whose two end points are not both in the clicked room's point list are
                    // dropped.
                    if (!cRoomDto.PointGUIDList.Contains(_roomWallDto.BeginPointGUID) || !cRoomDto.PointGUIDList.Contains(_roomWallDto.EndPointGUID))
                    {
                        refulshWallCurrentAllWall.RemoveAt(i);
                        continue;
                    }

                    RoomPointDto beginPointDto = ShareMethods.GetPointDataByGUID(_roomWallDto.BeginPointGUID);
                    RoomPointDto endPointDto = ShareMethods.GetPointDataByGUID(_roomWallDto.EndPointGUID);
                    // A wall is also dropped when either end point belongs to at most one wall,
                    // meaning that end touches no other wall. A dangling partition segment is
                    // removed this way.
                    if (ShareMethods.GetPointAllRelationWalls(beginPointDto).Count <= 1 || ShareMethods.GetPointAllRelationWalls(endPointDto).Count <= 1)
                    {
                        refulshWallCurrentAllWall.RemoveAt(i);
                    }

                }

                foreach (RoomWallDto cWall in refulshWallCurrentAllWall)
                {
                    GameObject wallObject = ShareMethods.getWallObjectByGUID(cWall.gUID);
                    if (wallObject == null)
                    {
                        continue;
                    }

                    // This records which side mesh faces the clicked room. Side A is checked
                    // first, so "a" wins when both sides name the room. The wall list must not
                    // hold the same wall gUID twice, or Add throws.
                    if (!string.IsNullOrEmpty(cWall.WallmeshARoomGuid) && cWall.WallmeshARoomGuid == ShareMethods.currentClickRoomGUID)
                    {
                        refulshWallMeshInRoom.Add(cWall.gUID, "a");
                    }
                    else if (!string.IsNullOrEmpty(cWall.WallmeshBRoomGuid) && cWall.WallmeshBRoomGuid == ShareMethods.currentClickRoomGUID)
                    {
                        refulshWallMeshInRoom.Add(cWall.gUID, "b");
                    }
                }

                // Unlike the home branch, room points are added in the room's own order with no
                // de-duplication by GUID.
                foreach (string pointStr in cRoomDto.PointGUIDList)
                {
                    RoomPointDto _roompot = ShareMethods.GetPointDataByGUID(pointStr);
                    if (_roompot != null && _roompot.DeleteStatus != 1)
                    {
                        refulshWallAllRoomPoints.Add(_roompot.MyV2());
                    }
                }
            }
        }

    }

    public void HomeModeWallHeight(string HeightMode)
    {
        // "full", "half" and "none" map to homeModeWallStatus 0, 1 and 2. Any other string leaves
        // both fields unchanged, but the walls are still reapplied below.
        if (HeightMode == "full")//full 不隐藏墙体
        {
            isShowHideWallSwitch = false;
            homeModeWallStatus = 0;
        }
        else if (HeightMode == "half")
        {
            isShowHideWallSwitch = false;
            homeModeWallStatus = 1;//保留墙体一半，其他都隐藏
        }
        else if (HeightMode == "none")//none
        {
            isShowHideWallSwitch = true;
            homeModeWallStatus = 2;//都不显示 墙体隐藏
        }

        // NotrefulshWallCurrentAllWall is only filled by RefulshWallDragStart in HomeMode. If it
        // is null, the call reaches the single-object branch with a null object and changes
        // nothing.
        setWallGObjByWallMode(NotrefulshWallCurrentAllWall, null);//外墙墙体

        // RefulshWall then re-evaluates the cached walls, using the status just set.
        RefulshWall(true);
    }

    private void setWallGObjByWallMode(List<RoomWallDto> walls, GameObject wallGObj)
    {
        //walls != null 用于其他的墙刷新，wallGObj用于每次刷新自己的墙

        float yScale = 1f;

        // Status 0, 1 and 2 give a y scale of 1, 0.3 and 0.01. The 0.3 factor matches the cut
        // height in setFurnitureAction_QiangShi, so the two values must change together.
        if (homeModeWallStatus == 1)// 部分隐藏
        {
            yScale = 0.3f;
        }
        else if (homeModeWallStatus == 2)//全部隐藏
        {
            yScale = 0.01f;
        }

        if (walls != null)
        {
            foreach (RoomWallDto rwall in walls)
            {
                GameObject wallObject = ShareMethods.getWallObjectByGUID(rwall.gUID);
                if (wallObject == null)
                {
                    continue;
                }
                // The scale applies to the wall root's local y, so the wall shrinks about its
                // pivot while its children keep their own transforms.
                wallObject.transform.localScale = new Vector3(1, yScale, 1);
                //隐藏墙面
                GameObject wallMesh_A = ShareMethods.GetSubGameObjectBySubName(wallObject, "WallMesh_A");
                GameObject wallMesh_B = ShareMethods.GetSubGameObjectBySubName(wallObject, "WallMesh_B");
                if (wallMesh_A != null)
                {
                    if (homeModeWallStatus != 0)
                    {
                        wallMesh_A.SetActive(false);
                    }
                    else
                    {
                        wallMesh_A.SetActive(true);
                    }
                }
                if (wallMesh_B != null)
                {
                    if (homeModeWallStatus != 0)
                    {
                        wallMesh_B.SetActive(false);
                    }
                    else
                    {
                        wallMesh_B.SetActive(true);
                    }
                }
                //显示墙身家具
                if (homeModeWallStatus != 0)
                {
                    setFurnitureActive(rwall, false);
                }
                else
                {
                    setFurnitureActive(rwall, true);
                }
            }
        }
        else
        {
            if (wallGObj != null)
            {
                // The wall data is found by treating the object's name as the wall gUID. The side
                // meshes are not switched in this branch; only the scale and the attached items
                // are.
                RoomWallDto rwall = ShareMethods.GetWallDataByGUID(wallGObj.name);
                wallGObj.transform.localScale = new Vector3(1, yScale, 1);
                if (rwall != null)
                {
                    if (homeModeWallStatus != 0)
                    {
                        setFurnitureActive(rwall, false);
                    }
                    else
                    {
                        setFurnitureActive(rwall, true);
                    }
                }
            }
        }
    }

    public void RefulshWall(bool isDragUpdate = false)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefulshWall start  ", false);
        // In the sculpture ceiling edit view, nothing is changed and even the end log line is
        // skipped.
        if (EditSculptureFurredCeiling.Instance.GetCurIsEditView())
        {
            return;
        }
        // Any exception is logged by its message and swallowed. Walls handled before the failure
        // keep their new state, and the remaining walls keep their old one.
        try
        {
            if (!cloudRenderStatus && !isSetQuanJingCamera && !DrawCeilingPartition.current.isDrawCeilingState)
            {
                // The pitch limits work as follows. Below -35, floor objects are hidden. Above 30,
                // ceiling colliders are turned off. A pitch of -40 therefore hides the floor but
                // keeps colliders on, and a pitch of 0 shows the floor with colliders on.
                if (GlobalObject.camera3D.GetComponent<TBOrbit>().Pitch < -35)
                {
                    showFloorObject(false);
                }
                else
                {
                    showFloorObject(true);
                }

                if (GlobalObject.camera3D.GetComponent<TBOrbit>().Pitch > 30)
                {
                    setCeilMeshCollider(false);
                }
                else
                {
                    setCeilMeshCollider(true);
                }
            }
            // During cloud rendering, with the panorama camera, or while drawing ceiling
            // partitions, floor objects are always shown and ceiling colliders are left as they
            // are.
            if (cloudRenderStatus || isSetQuanJingCamera || DrawCeilingPartition.current.isDrawCeilingState)
            {
                showFloorObject(true);
            }

            // The camera's x and z are scaled by exceptNum before being compared with the x/y
            // values of wall points.
            Vector2 cameraV2 = new Vector2(GlobalObject.camera3D.transform.position.x * ShareMethods.exceptNum, GlobalObject.camera3D.transform.position.z * ShareMethods.exceptNum);
            bool needShowOuterWall = false;
            RoomDto clickedRoom = null;
            // With a clicked room, only that room is tested. Without one, any room for which
            // TriangleInPolygonOuterOther_dilitech returns false sets the flag.
            if (!string.IsNullOrEmpty(ShareMethods.currentClickRoomGUID))
            {
                clickedRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                if (clickedRoom != null && !ShareMethods.TriangleInPolygonOuterOther_dilitech(clickedRoom.WallGUIDList, cameraV2))
                {
                    needShowOuterWall = true;
                }
            }
            else
            {
                foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
                {
                    if (room != null && !ShareMethods.TriangleInPolygonOuterOther_dilitech(room.WallGUIDList, cameraV2))
                    {
                        needShowOuterWall = true;
                    }
                }
            }

            // Only walls cached by the last RefulshWallDragStart are processed. A null or empty
            // cache makes this whole pass do nothing.
            if (refulshWallCurrentAllWall != null && refulshWallCurrentAllWall.Count > 0)
            {
                foreach (RoomWallDto cWall in refulshWallCurrentAllWall)
                {
                    GameObject wallObject = ShareMethods.getWallObjectByGUID(cWall.gUID);
                    if (wallObject == null)
                    {
                        continue;
                    }
                    // Walls that GetWallInRoom places in no room are skipped entirely, so they are
                    // not restored either.
                    List<RoomDto> list_RoomDto = ShareMethods.GetWallInRoom(cWall.gUID);
                    if (list_RoomDto.Count > 0)
                    {
                        RoomPointDto beginPoint = null;
                        RoomPointDto endPoint = null;

                        ShareMethods.GetWallBeginAndEndPoint(cWall, out beginPoint, out endPoint);
                        if (beginPoint != null && endPoint != null)
                        {
                            Vector2 beginPointV2 = new Vector2((float)beginPoint.x, (float)beginPoint.y);
                            Vector2 endPointV2 = new Vector2((float)endPoint.x, (float)endPoint.y);
                            // For OldVersion data, the wall's scale is reset to 1 and every child
                            // and grandchild is re-enabled. Each pass therefore starts from a
                            // fully visible wall before the hiding checks below. Other versions
                            // are not reset here.
                            if (ShareMethods.currentProgramData.ProviderVersion == (int)ProviderVersion.OldVersion)
                            {
                                wallObject.transform.localScale = new Vector3(1, 1, 1);
                                for (int j = 0; j < wallObject.transform.childCount; j++)
                                {
                                    Transform _current_child_item = wallObject.transform.GetChild(j);
                                    if (_current_child_item.GetComponent<Renderer>() != null)
                                    {
                                        _current_child_item.GetComponent<Renderer>().enabled = true;
                                    }

                                    _current_child_item.gameObject.SetActive(true);
                                    for (int es = 0; es < _current_child_item.childCount; es++)
                                    {
                                        _current_child_item.GetChild(es).gameObject.SetActive(true);
                                    }
                                }
                            }
                            // Attached items are shown first. They may be hidden again further
                            // down in the same pass.
                            setFurnitureActive(cWall, true);
                            // The hiding logic only runs in "none" mode (the switch is on) or in
                            // "half" mode (status 1).
                            if (isShowHideWallSwitch || homeModeWallStatus == 1)
                            {
                                if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
                                {
                                    // In HomeMode, only the point list of the first room returned
                                    // by GetWallInRoom is passed on, and only if DragStart stored
                                    // points for that room.
                                    if (refulshWallRoomPointsDic.ContainsKey(list_RoomDto[0].gUID))
                                    {
                                        ShareMethods.shareMethods.clockTwoPointsInRoom(beginPointV2, endPointV2, refulshWallRoomPointsDic[list_RoomDto[0].gUID]);
                                    }
                                }
                                else if (refulshWallMeshInRoom.ContainsKey(cWall.gUID))
                                {
                                    string _meshForRoomSide = refulshWallMeshInRoom[cWall.gUID];
                                    bool _isMeshaRoom = _meshForRoomSide == "a";
                                }
                                //只中墙 不显示外墙  宣传手册 ‘凹’字形户型
                                if (!needShowOuterWall)
                                {
                                    // result becomes true as soon as any CheckLineIntersection
                                    // call returns true, and the scan then stops. A wall is hidden
                                    // below only if no call returned true.
                                    bool result = false;
                                    if (clickedRoom != null)
                                    {
                                        foreach (string pointStr in clickedRoom.WallGUIDList)
                                        {
                                            RoomWallDto loopLine = ShareMethods.GetWallDataByGUID(pointStr);
                                            if (loopLine != null && loopLine != cWall && loopLine.DeleteStatus != 1)
                                            {
                                                RoomPointDto beginPointDto = null;
                                                RoomPointDto endPointDto = null;
                                                ShareMethods.GetWallBeginAndEndPoint(loopLine, out beginPointDto, out endPointDto);
                                                if (beginPointDto != null && endPointDto != null)
                                                {
                                                    Vector2 beginPointDtoV2 = new Vector2((float)beginPointDto.x, (float)beginPointDto.y);
                                                    Vector2 endPointDtoV2 = new Vector2((float)endPointDto.x, (float)endPointDto.y);
                                                    //叉乘判断
                                                    if (beginPointV2 != beginPointDtoV2 && beginPointV2 != endPointDtoV2)
                                                    {
                                                        // A wall end that coincides with an end of the other
                                                        // wall is not tested. For wall A-B checked against
                                                        // B-C, end B is skipped and only end A is tested.
                                                        // Unity's Vector2 == treats nearly equal points as
                                                        // equal.
                                                        result = DrawRoomScript.drawRoomScript.shareMathD.CheckLineIntersection(cameraV2, beginPointV2, beginPointDtoV2, endPointDtoV2);
                                                    }
                                                    if (result)
                                                    {
                                                        break;
                                                    }
                                                    if (endPointV2 != beginPointDtoV2 && endPointV2 != endPointDtoV2)
                                                    {
                                                        result = DrawRoomScript.drawRoomScript.shareMathD.CheckLineIntersection(cameraV2, endPointV2, beginPointDtoV2, endPointDtoV2);
                                                    }
                                                    if (result)
                                                    {
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Without a clicked room, every room containing this wall
                                        // is searched, stopping at the first room that yields a
                                        // true result.
                                        foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
                                        {
                                            if (room == null || !room.WallGUIDList.Contains(cWall.gUID))
                                            {
                                                continue;
                                            }

                                            foreach (string pointStr in room.WallGUIDList)
                                            {
                                                RoomWallDto loopLine = ShareMethods.GetWallDataByGUID(pointStr);
                                                if (loopLine != null && loopLine != cWall && loopLine.DeleteStatus != 1)
                                                {
                                                    RoomPointDto beginPointDto = null;
                                                    RoomPointDto endPointDto = null;
                                                    ShareMethods.GetWallBeginAndEndPoint(loopLine, out beginPointDto, out endPointDto);
                                                    if (beginPointDto != null && endPointDto != null)
                                                    {
                                                        Vector2 beginPointDtoV2 = new Vector2((float)beginPointDto.x, (float)beginPointDto.y);
                                                        Vector2 endPointDtoV2 = new Vector2((float)endPointDto.x, (float)endPointDto.y);
                                                        //叉乘判断
                                                        if (beginPointV2 != beginPointDtoV2 && beginPointV2 != endPointDtoV2)
                                                        {
                                                            // The same shared-corner skip and early exit apply
                                                            // here as in the clicked-room loop above.
                                                            result = DrawRoomScript.drawRoomScript.shareMathD.CheckLineIntersection(cameraV2, beginPointV2, beginPointDtoV2, endPointDtoV2);
                                                        }
                                                        if (result)
                                                        {
                                                            break;
                                                        }
                                                        if (endPointV2 != beginPointDtoV2 && endPointV2 != endPointDtoV2)
                                                        {
                                                            result = DrawRoomScript.drawRoomScript.shareMathD.CheckLineIntersection(cameraV2, endPointV2, beginPointDtoV2, endPointDtoV2);
                                                        }
                                                        if (result)
                                                        {
                                                            break;
                                                        }
                                                    }
                                                }
                                            }
                                            if (result)
                                            {
                                                break;
                                            }
                                        }
                                    }

                                    // When no crossing is found, "none" mode deactivates every
                                    // direct child of an OldVersion wall, unless
                                    // beginSetQiangShiPoint is set, and hides the wall's attached
                                    // items in all versions. "half" mode only rescales OldVersion
                                    // walls.
                                    if (!result)
                                    {
                                        if (isShowHideWallSwitch)
                                        {
                                            if (ShareMethods.currentProgramData.ProviderVersion == (int)ProviderVersion.OldVersion)
                                            {
                                                for (int j = 0; j < wallObject.transform.childCount; j++)
                                                {
                                                    Transform _current_child_item = wallObject.transform.GetChild(j);
                                                    if (!beginSetQiangShiPoint)
                                                    {
                                                        _current_child_item.gameObject.SetActive(false);
                                                    }
                                                }
                                            }
                                            setFurnitureActive(cWall, false);
                                        }
                                        else
                                        {
                                            if (homeModeWallStatus == 1 && ShareMethods.currentProgramData.ProviderVersion == (int)ProviderVersion.OldVersion)
                                            {
                                                // With status 1, this scales the wall to 0.3 and
                                                // hides its attached items, because
                                                // setWallGObjByWallMode hides items for any non-zero
                                                // status.
                                                setWallGObjByWallMode(null, wallObject);
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }
                }
            }
        }
        catch (Exception e)
        {
            // Only the exception message is logged; the stack trace is dropped.
            ShareMethods.shareMethods.AddLogStrMessage("RefulshWall catch error = " + e.Message, false);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefulshWall end  ", false);
    }

    private static void SetWallTex(RoomWallDto _wall, GameObject wallMesh, bool isMeshA)
    {
    }

    public void setFurnitureActive(RoomWallDto roomWall, bool show)
    {
        if (roomWall == null)
        {
            return;
        }

        // wallObject may be null here. The door, window and hole helper returns early in that
        // case, while the other helpers look up their objects from the wall gUID and do not need
        // it.
        GameObject wallObject = ShareMethods.getWallObjectByGUID(roomWall.gUID);

        //墙体强弱电
        setFurnitureAction_QiangShi(roomWall, show);
        //墙体挖孔
        setFurnitureAction_DoorWinHole(wallObject, roomWall, show);
        // These helpers dereference the wall without checking it, which relies on the null check
        // at the top of this method.
        setFurnitureAction_TiJiaoXianDingXian(roomWall, show);
        setFurnitureAction_YaoXian(roomWall, show);
        setFurnitureAction_CustomImage(roomWall, show);
    }


    /// <summary>
    ///墙体强弱电
    /// </summary>
    /// <param name="roomWall"></param>
    /// <param name="show"></param>
    private void setFurnitureAction_QiangShi(RoomWallDto roomWall, bool show)
    {
        //墙体强弱电
        if (roomWall == null)
        {
            return;
        }
       

        // A product matches when its wallGUID contains the wall gUID as a substring. A wallGUID
        // string that names several walls therefore matches each of them.
        foreach (RoomProductDto roomProduct in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (roomProduct == null || roomProduct.DeleteStatus == 1 || string.IsNullOrEmpty(roomProduct.wallGUID))
            {
                continue;
            }
            if (!roomProduct.wallGUID.Contains(roomWall.gUID))
            {
                continue;
            }
            GameObject furnObj = ShareMethods.GetProduct3DGObj(roomProduct.gUID);
            if (furnObj != null)
            {
                // Only in half mode, and only for walls in NotrefulshWallCurrentAllWall, is
                // visibility decided by height. In that case the show argument is ignored.
                if (homeModeWallStatus == 1)
                {
                    if (NotrefulshWallCurrentAllWall != null && NotrefulshWallCurrentAllWall.Contains(roomWall))//当前房间外墙
                    {
                        // The program's houseHeight is used unless the product's room is found, in
                        // which case returnRoomHeight supplies that room's height.
                        float roomHeights = (float)ShareMethods.currentProgramData.houseHeight;
                        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(roomProduct.RoomDtoGuid);
                        if (roomDto != null)
                        {
                            roomHeights = ShareMethods.returnRoomHeight(roomDto);
                        }

                        // The cut line is 0.3 of the room height, matching the 0.3 wall scale used
                        // for half mode.
                        roomHeights = roomHeights * 0.3f;
                        float roomProductHeight = 0;
                        // The product height is the third '_' field of realSize. If parsing fails,
                        // TryParse leaves it at 0; otherwise it is divided by exceptNum and by the
                        // program Scale.
                        if (roomProduct.realSize != null && !string.IsNullOrEmpty(roomProduct.realSize.Split('_')[2]))
                        {
                            if (float.TryParse(roomProduct.realSize.Split('_')[2], out roomProductHeight))
                            {
                                roomProductHeight = roomProductHeight / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale;
                            }
                        }
                        float roomProductHeight_marginFloor = (float)roomProduct.marginFloor / ShareMethods.exceptNum;

                        // The product is hidden when its mid-height is at or above the cut line.
                        // With a cut of 0.84, a product 0.2 high at margin 0.3 has its top at 0.5,
                        // giving -0.34 < 0.1, so it stays shown. A product 0.4 high at margin 0.8
                        // gives 1.2 - 0.84 = 0.36 ≥ 0.2, so it is hidden.
                        if (roomProductHeight + roomProductHeight_marginFloor - roomHeights >= roomProductHeight / 2)//隐藏
                        {
                            furnObj.SetActive(false);
                        }
                        else//显示
                        {
                            furnObj.SetActive(true);
                        }
                    }
                    else
                    {
                        furnObj.SetActive(show);
                    }
                }
                else
                {
                    furnObj.SetActive(show);
                }
            }
        }
    }

    /// <summary>
    /// 墙体挖孔
    /// </summary>
    /// <param name="wallObject"></param>
    /// <param name="cWallDto"></param>
    /// <param name="show"></param>
    private void setFurnitureAction_DoorWinHole(GameObject wallObject, RoomWallDto cWallDto, bool show)
    {
        // Doors, windows and holes get the same treatment. Every direct child whose name contains
        // the item's gUID has its renderer, its own active state and its direct children's active
        // state set to show. Deleted items are skipped, so their objects keep their current state.
        if (cWallDto == null || wallObject == null)
        {
            return;
        }

        //门
        if (cWallDto.WallDoorList != null && cWallDto.WallDoorList.Count > 0)
        {
            // For each door, all wall children are scanned, so the cost grows with the number of
            // doors times the number of children.
            foreach (RoomWallDoorDto cDoor in cWallDto.WallDoorList)
            {
                if (cDoor != null && cDoor.DeleteStatus != 1)
                {
                    for (int i = 0; i < wallObject.transform.childCount; i++)
                    {
                        Transform wallItem = wallObject.transform.GetChild(i);
                        if (wallItem.name.Contains(cDoor.gUID))
                        {
                            if (wallItem.GetComponent<Renderer>() != null)
                            {
                                wallItem.GetComponent<Renderer>().enabled = show;
                            }
                            wallItem.gameObject.SetActive(show);
                            for (int es = 0; es < wallItem.childCount; es++)
                            {
                                wallItem.GetChild(es).gameObject.SetActive(show);
                            }
                        }

                    }
                }
            }
        }

        //窗子
        if (cWallDto.WallWindowList != null && cWallDto.WallWindowList.Count > 0)
        {
            foreach (RoomWallWindowDto cWindow in cWallDto.WallWindowList)
            {
                if (cWindow != null && cWindow.DeleteStatus != 1)
                {
                    for (int i = 0; i < wallObject.transform.childCount; i++)
                    {
                        Transform wallItem = wallObject.transform.GetChild(i);
                        if (wallItem.name.Contains(cWindow.gUID))
                        {
                            if (wallItem.GetComponent<Renderer>() != null)
                            {
                                wallItem.GetComponent<Renderer>().enabled = show;
                            }
                            wallItem.gameObject.SetActive(show);
                            for (int es = 0; es < wallItem.childCount; es++)
                            {
                                wallItem.GetChild(es).gameObject.SetActive(show);
                            }
                        }

                    }
                }
            }
        }

        //空洞
        if (cWallDto.WallHoleList != null && cWallDto.WallHoleList.Count > 0)
        {
            // Holes are matched the same way as doors and windows: by gUID contained in the child
            // name.
            foreach (RoomWallHoleDto cDoor in cWallDto.WallHoleList)
            {
                if (cDoor != null && cDoor.DeleteStatus != 1)
                {
                    for (int i = 0; i < wallObject.transform.childCount; i++)
                    {
                        Transform wallItem = wallObject.transform.GetChild(i);
                        if (wallItem.name.Contains(cDoor.gUID))
                        {
                            if (wallItem.GetComponent<Renderer>() != null)
                            {
                                wallItem.GetComponent<Renderer>().enabled = show;
                            }
                            wallItem.gameObject.SetActive(show);
                            for (int es = 0; es < wallItem.childCount; es++)
                            {
                                wallItem.GetChild(es).gameObject.SetActive(show);
                            }
                        }

                    }
                }
            }
        }

    }

    /// <summary>
    /// 踢脚线 and 顶线 墙面
    /// </summary>
    /// <param name="roomWall"></param>
    /// <param name="show"></param>
    private void setFurnitureAction_TiJiaoXianDingXian(RoomWallDto roomWall, bool show)
    {
        //踢脚线
        for (int i = 0; i < GlobalObject.tijiaoxianParent.transform.childCount; i++)
        {
            // Skirting objects are direct children of tijiaoxianParent whose name contains the
            // wall gUID. Crown line objects are matched the same way under dingxianParent.
            GameObject information_ = GlobalObject.tijiaoxianParent.transform.GetChild(i).gameObject;
            if (information_ != null)
            {
                if (information_.name.Contains(roomWall.gUID))
                {
                    information_.SetActive(show);
                }
            }
        }

        //顶线
        for (int i = 0; i < GlobalObject.dingxianParent.transform.childCount; i++)
        {
            GameObject information_ = GlobalObject.dingxianParent.transform.GetChild(i).gameObject;
            if (information_ != null)
            {
                if (information_.name.Contains(roomWall.gUID))
                {
                    information_.SetActive(show);
                }
            }
        }
    }

    private void setFurnitureAction_YaoXian(RoomWallDto cWallDto, bool show)
    {
        // Only waist line entries whose DeleteStatus equals ItemState.NORMAL are switched. That
        // covers the main object, the optional WallTex object, and their "Panding" objects under
        // yaoXianParent.
        if (cWallDto.YaoXianList != null && cWallDto.YaoXianList.Count > 0)
        {
            for (int i = 0; i < cWallDto.YaoXianList.Count; i++)
            {
                YaoXianDto cYaoXian = cWallDto.YaoXianList[i];
                if (cYaoXian == null || cYaoXian.DeleteStatus != ItemState.NORMAL)
                {
                    continue;
                }

                GameObject YaoXianObj = ShareMethods.GetProduct3DGObj(cYaoXian.GUID);
                GameObject YaoXianSecObj = cYaoXian.WallTex != null ? ShareMethods.GetProduct3DGObj(cYaoXian.WallTex.GUID) : null;
                if (YaoXianObj != null)
                {
                    YaoXianObj.SetActive(show);
                }
                if (YaoXianSecObj != null)
                {
                    YaoXianSecObj.SetActive(show);
                }

                // Attachment objects are found by the waist line GUID with "Panding" appended.
                foreach (GameObject pandingAttach in ShareMethods.GetSubGameObjectsBySubName(GlobalObject.yaoXianParent, cYaoXian.GUID + "Panding"))
                {
                    if (pandingAttach != null)
                    {
                        pandingAttach.SetActive(show);
                    }
                }
                List<GameObject> pandingAttachPinJie = null;
                if (cYaoXian.WallTex != null)
                {
                    // The WallTex GUID gets its own "Panding" lookup. The returned list is checked
                    // for null before it is iterated.
                    pandingAttachPinJie = ShareMethods.GetSubGameObjectsBySubName(GlobalObject.yaoXianParent, cYaoXian.WallTex.GUID + "Panding");
                    if (pandingAttachPinJie != null)
                    {
                        foreach (GameObject pandingAttach in pandingAttachPinJie)
                        {
                            if (pandingAttach != null)
                            {
                                pandingAttach.SetActive(show);
                            }
                        }
                    }
                }

            }
        }
    }

    /// <summary>
    /// 自定义贴图
    /// </summary>
    /// <param name="cWallDto"></param>
    private void setFurnitureAction_CustomImage(RoomWallDto cWallDto, bool show)
    {
        //自定义贴图
        if (cWallDto == null)
        {
            return;
        }
        // Custom images with State 1 are skipped. Unlike product matching, WallGUID must equal the
        // wall gUID exactly, and images without a gUID are skipped because the object lookup is by
        // name under furniturePanel.
        foreach (HouseUsedCustomImage houseUsedCustomImage in ShareMethods.currentProgramData.HouseUsedCustomImage)
        {
            if (houseUsedCustomImage == null || houseUsedCustomImage.State == 1)
            {
                continue;
            }
            //处理墙自定义贴图
            if (houseUsedCustomImage.WallGUID != cWallDto.gUID)
            {
                continue;
            }

            if (string.IsNullOrEmpty(houseUsedCustomImage.gUID))
            {
                continue;
            }
            GameObject houseUsedCustomImageObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.furniturePanel, houseUsedCustomImage.gUID);
            if (houseUsedCustomImageObj != null)
            {
                houseUsedCustomImageObj.SetActive(show);
            }
        }
    }

    public void Setfacsimile3D(string state)
    {
        // "open" shows the object and copies the texture and mesh from
        // GlobalObject.facsimileTexture. "close" hides it, and any other string does nothing.
        if (state == "open")
        {
            facsimile3D.SetActive(true);
            // Reading .material on facsimile3D's renderer gives it its own material instance, so
            // the texture change does not reach other objects that share the original material.
            facsimile3D.GetComponent<MeshRenderer>().material.mainTexture = GlobalObject.facsimileTexture.GetComponent<MeshRenderer>().material.mainTexture;
            facsimile3D.GetComponent<MeshFilter>().mesh = GlobalObject.facsimileTexture.GetComponent<MeshFilter>().mesh;
        }
        if (state == "close")
        {
            facsimile3D.SetActive(false);
        }
    }
}
