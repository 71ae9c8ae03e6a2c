/*
 * Builds and tears down the GameObjects that show a drawn house in 2D and 3D, and drives some of
 * the editing feedback around them. Create3DCeilAndFloor turns a room's wall outline into a
 * ceiling mesh and a floor mesh. It reuses objects already listed in CHouse3D by their GUID-based
 * names, so repeated calls refresh the meshes rather than adding new ones. Clear2DAnd3DAllGObj
 * destroys objects found through the same GUID-plus-suffix naming and then empties the
 * render-tracking sets. SetWallPosScreencenter decides whether the selected wall needs recentering
 * and stores the target in SetWallPosV3 and isSetWallPos, which BGViewMoveToPoint reads each
 * frame. The remaining helpers recolor snap lines, measure an opening's distance to its wall's
 * ends, and test whether two connected walls meet at a right angle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GaiaDrawingEnginee.Attachment;
using GaiaDrawingEnginee;
using System;
public partial class AccurateDrawCreateGObj : MonoBehaviour
{
    /// <summary>
    /// 创建3D地板和天花板
    /// </summary>
    public void Create3DCeilAndFloor(GaiaRoom _gaiaRoom, bool isDiBan)
    {
        // One 2D outline feeds both the ceiling mesh and the floor mesh. Walls are read from last
        // to first, so the outline runs in reverse wall order, with every coordinate divided by
        // ShareMethods.exceptNum.
        List<Vector2> vList = new List<Vector2>();//存储所有的墙体顶点
        // The room DTO is read later for the ceiling height and for the floor texture ID and tile
        // size.
        RoomDto roomItemDto = ShareMethods.GetRoomDtoDataByGUID(_gaiaRoom.GUID);
        List<GaiaWall> _gaiaWallList = _gaiaRoom.GetWalls();
        for (int i = _gaiaWallList.Count - 1; i >= 0; i--)
        {
            GaiaWall gaiaWall = _gaiaWallList[i];

            // Each wall adds only its start point, because its end point is the next wall's start.
            // With walls A, B, C the points go in as C.start, B.start, A.start, plus any arc
            // points after each.
            vList.Add(new Vector2((float)gaiaWall.StartingPoint.X / ShareMethods.exceptNum, (float)gaiaWall.StartingPoint.Z / ShareMethods.exceptNum));

            //添加弧形墙的点
            if (_gaiaWallList.Count > 0)
            {
                // When the wall before the current one is an arc wall, its points are added right
                // after this start point. This keeps the curve in outline order. For wall 0 the
                // last wall is its predecessor, which closes the outline.
                GaiaWall gaiaWall1 = _gaiaWallList[(i - 1 + _gaiaWallList.Count) % _gaiaWallList.Count];
                if (gaiaWall1.isArcWall && gaiaWall1.unityArcPoints != null && gaiaWall1.unityArcPoints.Count > 0)
                {
                    // Arc points are walked backwards to match the reversed wall order, and index
                    // 0 is left out. These points take x and y from the Vector3, whereas wall
                    // points take x and z.
                    for (int j = gaiaWall1.unityArcPoints.Count - 1; j >= 1; j--)
                    {
                        Vector3 vv3 = gaiaWall1.unityArcPoints[j];
                        vList.Add(new Vector2(vv3.x / ShareMethods.exceptNum, vv3.y / ShareMethods.exceptNum));
                    }
                }

            }

        }


        #region 天花板

        // The ceiling is found by the name GUID + "_3DCeil" in CHouse3D.all3DCeilingParent. If it
        // is found, it is reused and only its mesh, collider and transform are refreshed. The
        // MeshFilter, MeshRenderer and material are added only to a newly created object.
        bool isGetCeil = false;
        GameObject gObj_3DCeil = null;
        foreach (GameObject item in CHouse3D.all3DCeilingParent)
        {
            // Entries whose objects were destroyed compare equal to null in Unity, so they are
            // skipped rather than matched.
            if (item != null && item.name == _gaiaRoom.GUID + "_3DCeil")
            {
                isGetCeil = true;
                gObj_3DCeil = item;
                break;
            }
        }
        if (!isGetCeil)
            gObj_3DCeil = new GameObject();
        // The name is set even on reuse because this name is the lookup key, both here and for
        // GameObject.Find in Clear2DAnd3DAllGObj.
        gObj_3DCeil.name = _gaiaRoom.GUID + "_3DCeil";
        gObj_3DCeil.tag = "Celling";
        if (!isGetCeil)
        {
            gObj_3DCeil.AddComponent<MeshFilter>();
            gObj_3DCeil.AddComponent<MeshRenderer>();
            gObj_3DCeil.GetComponent<Renderer>().material = GlobalObject.defFloorColorMat;//地板颜色
        }
        ShareMethods.shareMethods.AddLogStrMessage("Create3DCeilAndFloor RefreshFloor", false);
        // Builds the ceiling mesh from the outline. The third argument is true for both the
        // ceiling and the floor.
        ShareMethods.RefreshFloor(gObj_3DCeil, vList, true);

        //先移除原来碰撞体
        if (gObj_3DCeil.GetComponent<MeshCollider>() != null)
        {
            // Every existing MeshCollider is removed before a fresh one is added. Destroy is
            // deferred to the end of the frame, so the old colliders still exist briefly alongside
            // the new one.
            foreach (MeshCollider mc in gObj_3DCeil.GetComponents<MeshCollider>())
            {
                GameObject.Destroy(mc);
            }
        }
        // The collider is added after RefreshFloor so that it takes the refreshed mesh from the
        // MeshFilter.
        gObj_3DCeil.AddComponent<MeshCollider>();
        // The ceiling uses the same outline mesh as the floor. It is raised to the room height,
        // and its y scale of -1 mirrors it so it faces down into the room.
        gObj_3DCeil.transform.localPosition = new Vector3(0f, ShareMethods.returnRoomHeight(roomItemDto), 0f);
        gObj_3DCeil.transform.localScale = new Vector3(1f, -1f, 1f);
        // Only a newly created ceiling is added to the list, which keeps one entry per room across
        // repeated calls.
        if (!isGetCeil)
            CHouse3D.all3DCeilingParent.Add(gObj_3DCeil);
        #endregion

        #region 地板
        ShareMethods.shareMethods.AddLogStrMessage("Create3DCeilAndFloor createfloor", false);
        // The floor follows the same find-or-create pattern, keyed by GUID + "_3DFloor" in
        // CHouse3D.all3DFloorParent.
        bool isGetFloor = false;
        GameObject gObj_3DFloor = null;
        foreach (GameObject item in CHouse3D.all3DFloorParent)
        {
            if (item != null && item.name == _gaiaRoom.GUID + "_3DFloor")
            {
                isGetFloor = true;
                gObj_3DFloor = item;
                break;
            }
        }
        if (!isGetFloor)
            gObj_3DFloor = new GameObject();
        gObj_3DFloor.name = _gaiaRoom.GUID + "_3DFloor";
        gObj_3DFloor.tag = "Floor";
        if (!isGetFloor)
        {
            gObj_3DFloor.AddComponent<MeshFilter>();
            gObj_3DFloor.AddComponent<MeshRenderer>();

            //根据房间是否已设置及提供商类型区分地板材质渲染
            if (!_gaiaRoom.roomIsSetted() && ShareMethods.currentProgramData.ProviderType == 2)
            {
                gObj_3DFloor.GetComponent<Renderer>().material = GlobalObject.defFloorColorMat;
            }
            else
                ChangeFloorMaterial.changeFloorMaterial(gObj_3DFloor, roomItemDto);

        }
        ShareMethods.RefreshFloor(gObj_3DFloor, vList, true);

        // Tile size is recomputed only for a reused floor whose material already has a texture. In
        // the non-isDiBan case it also needs a texture ID above newDizhuanID. int.Parse throws if
        // floorTextureID is not numeric.
        if (isGetFloor && gObj_3DFloor.GetComponent<Renderer>().material.mainTexture != null)
        {
            if (!isDiBan && int.Parse(roomItemDto.floorTextureID) > ShareMethods.newDizhuanID)
            {
                //新地板材质
                float width = 600;
                float height = 600;
                if (roomItemDto.FloorTex.TexSize != "" && roomItemDto.FloorTex.TexSize != null && roomItemDto.FloorTex.TexSize.Split('_').Length == 2)
                {
                    width = float.Parse(roomItemDto.FloorTex.TexSize.Split('_')[0]);
                    height = float.Parse(roomItemDto.FloorTex.TexSize.Split('_')[1]);
                }
                ShareMethods.Refresh3DFloorMesh(gObj_3DFloor, width, height, DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram);
            }

        }
        // The isDiBan path takes the tile size from ChangeFloorMaterial and runs whether or not
        // the floor was reused. The earlier branch requires !isDiBan, so at most one of the two
        // resizes runs per call.
        if (isDiBan)
        {
            float floorWidth;
            float floorHeight;
            ChangeFloorMaterial.getFloorWidthAndHeight(roomItemDto, out floorWidth, out floorHeight);
            ShareMethods.Refresh3DFloorMesh(gObj_3DFloor, floorWidth, floorHeight, true);
        }
        //先移除原来碰撞体
        if (gObj_3DCeil.GetComponent<MeshCollider>() != null)
        {
            foreach (MeshCollider mc in gObj_3DFloor.GetComponents<MeshCollider>())
            {
                GameObject.Destroy(mc);
            }
        }
        // The floor always ends at the local origin with unit scale, which overwrites any earlier
        // transform of a reused object.
        gObj_3DFloor.AddComponent<MeshCollider>();
        gObj_3DFloor.transform.localPosition = new Vector3(0f, 0f, 0f);
        gObj_3DFloor.transform.localScale = new Vector3(1f, 1f, 1f);
        if (!isGetFloor)
            CHouse3D.all3DFloorParent.Add(gObj_3DFloor);
        #endregion

        // Both objects end up with a WallMeshInfo whose points list is empty. Existing lists are
        // cleared so a reused object carries no stale points, and this method never fills them.
        WallMeshInfo wmi = gObj_3DCeil.GetComponent<WallMeshInfo>();
        if (wmi == null)
            wmi = gObj_3DCeil.AddComponent<WallMeshInfo>();
        else
            wmi.points.Clear();
        WallMeshInfo wmi1 = gObj_3DFloor.GetComponent<WallMeshInfo>();
        if (wmi1 == null)
            wmi1 = gObj_3DFloor.AddComponent<WallMeshInfo>();
        else
            wmi1.points.Clear();
    }

    /// <summary>
    /// 清除当前拖拽数据
    /// </summary>
    public void clearCurMarkData()
    {
        // Only drops the references to the current tapped object, drag marks and beam; the objects
        // themselves are left in place.
        curTapObj = null;
        cur3DDragMarkObj = null;
        curfloorMark = null;
        curWallMark = null;
        curBeam = null;
    }
    /// <summary>
    /// 隐藏所有墙开口处的起点标记
    /// </summary>
    public void deleteDoubleFaceAttachmentBeginPoint()
    {
        // For every opening on every wall, the path runs from the object named by the opening's
        // GUID to its child "leftpoint" and then to that child's "BeginPoint", which is hidden
        // rather than destroyed.
        foreach (var room in drawingEnginee.Result.DataContext.GetRooms())
        {
            if (room == null)
                continue;
            foreach (var wall in room.GetWalls())
            {
                List<DoubleFaceAttachment> _doubleFaceAttachmentList = wall.GetDoubleFaceAttachments();
                if (_doubleFaceAttachmentList != null && _doubleFaceAttachmentList.Count > 0)
                {
                    foreach (var _doubleFaceAttachment in _doubleFaceAttachmentList)
                    {

                        GameObject gObj = ShareMethods.GetSubGameObjectBySubName(ShareMethods.GetSubGameObjectBySubName(GameObject.Find(_doubleFaceAttachment.GUID), "leftpoint"), "BeginPoint");
                        if (gObj != null)
                            gObj.SetActive(false);
                        AccurateDrawRoom.current.clearEntranceDoor();
                    }
                }
            }
        }
    }
    /// <summary>
    /// 吸住时，绿线
    /// </summary>
    public void LineGreen()
    {
        // All four marking lines and both door lines are first set to white, so after the call at
        // most one line is green: the one held in AccurateDrawShareMathods.current.LineGreen.
        Color green = new Color(0, 255, 0);
        Color white = new Color(255, 255, 255);
        MarkingLine1.GetComponent<UITexture>().color = white;
        MarkingLine2.GetComponent<UITexture>().color = white;
        MarkingLine3.GetComponent<UITexture>().color = white;
        MarkingLine4.GetComponent<UITexture>().color = white;
        DoorMarkingLine1.GetComponent<UISprite>().color = white;
        DoorMarkingLine2.GetComponent<UISprite>().color = white;
        // When no line is snapped, everything stays white. A line without a UITexture is assumed
        // to carry a UISprite instead.
        if (AccurateDrawShareMathods.current.LineGreen != null)
        {
            if (AccurateDrawShareMathods.current.LineGreen.GetComponent<UITexture>() != null)
                AccurateDrawShareMathods.current.LineGreen.GetComponent<UITexture>().color = green;
            else
                AccurateDrawShareMathods.current.LineGreen.GetComponent<UISprite>().color = green;
        }
    }
    public void my3DlineGreen(GameObject line)
    {

        // This is the 3D counterpart of LineGreen. The four 3D lines get the white material and
        // the given line gets the green one. Each line needs a child named "Marking3DLine", or
        // Find returns null and the material assignment fails.
        Marking3DLineLeft.transform.Find("Marking3DLine").gameObject.GetComponent<Renderer>().material = my3DMarkLinebai;
        Marking3DLineRight.transform.Find("Marking3DLine").gameObject.GetComponent<Renderer>().material = my3DMarkLinebai;
        Marking3DLineUp.transform.Find("Marking3DLine").gameObject.GetComponent<Renderer>().material = my3DMarkLinebai;
        Marking3DLineDown.transform.Find("Marking3DLine").gameObject.GetComponent<Renderer>().material = my3DMarkLinebai;
        line.transform.Find("Marking3DLine").gameObject.GetComponent<Renderer>().material = my3DMarkLineGreen;
    }
    /// <summary>
    /// 通过游戏对象名删除游戏对象
    /// </summary>
    /// <param name="name"></param>
    public void deleteGobj(string name)
    {
        // The object with this name is destroyed along with related objects. If it has a parent,
        // the parent's name is used as a wall GUID to find that wall's 3D object, whose matching
        // children are removed first.
        GameObject gobj = GameObject.Find(name);

        if (gobj != null)
        {
            if (gobj.transform.parent != null)
            {
                //先删除跟当前物体挂在墙上的3D物体
                GameObject wallGobj = ShareMethods.GetWall3DGObj(ShareMethods.GetWallDataByGUID(gobj.transform.parent.name));
                if (wallGobj != null)
                {
                    // DestroyImmediate detaches the child right away, which shifts the remaining
                    // children down, so the index walks from the last child to the first.
                    for (int i = wallGobj.transform.childCount - 1; i >= 0; i--)
                    {
                        GameObject childObj = wallGobj.transform.GetChild(i).gameObject;
                        // Matching is by substring, so the name "abc" also removes children named
                        // "abc_3D" or "xabc1".
                        if (childObj != null && childObj.name.Contains(name))
                        {
                            RemoveHasRender(childObj.name);
                            GameObject.DestroyImmediate(childObj);
                        }
                    }
                }
            }
            //2D删除挂在墙上的物件
            if (gobj != null)
            {
                // The "_3D" companion name is built before DestroyImmediate because gobj can no
                // longer be read afterwards. Immediate destruction also means the later Find
                // cannot return the object just removed.
                string d3Name = gobj.name + "_3D";
                RemoveHasRender(gobj.name);
                GameObject.DestroyImmediate(gobj);

                GameObject g3D = GameObject.Find(d3Name);
                if (g3D != null)
                {
                    RemoveHasRender(g3D.name);
                    GameObject.DestroyImmediate(g3D);
                }
            }
        }

    }
    /// <summary>
    /// 清除2D和3D已经生成的所有游戏对象
    /// </summary>
    public IEnumerator Clear2DAnd3DAllGObj()
    {
        // Must be run with StartCoroutine. Objects are located by GUID, optionally with a suffix
        // such as "_3DCeil", "_3DWallMark" or "_2DInput". DestroyImmediate is used so that later
        // Find calls in the same pass do not return objects already removed.
        if (FreeDrawRoom.current.firstPointGObj != null)
            GameObject.DestroyImmediate(FreeDrawRoom.current.firstPointGObj);

        // Each room's DTO, 2D floor, 3D ceiling and 3D floor are removed first. Then its walls,
        // wall endpoints, 3D wall and the openings on each wall are removed.
        foreach (var room in drawingEnginee.Result.Rooms)
        {
            ShareMethods.shareMethods.deleteRoomDtoByGaiaRoom(room);
            GameObject.DestroyImmediate(ShareMethods.GetFloorGObj(room.GUID));
            GameObject.DestroyImmediate(GameObject.Find(room.GUID + "_3DCeil"));
            GameObject.DestroyImmediate(GameObject.Find(room.GUID + "_3DFloor"));
            foreach (var wall in room.GetWalls())
            {
                // A wall has both a 2D and a 3D render record, so both are dropped.
                RemoveHasRender(wall.GUID);
                RemoveHasRender3D(wall.GUID);
                GameObject.DestroyImmediate(ShareMethods.GetSubGameObjectBySubName(accurateDraw2DParent, wall.GUID));
                GameObject.DestroyImmediate(GameObject.Find(wall.StartingPoint.GUID));
                GameObject.DestroyImmediate(GameObject.Find(wall.EndingPoint.GUID));
                RemoveHasRender(wall.StartingPoint.GUID);
                RemoveHasRender(wall.EndingPoint.GUID);
                GameObject.DestroyImmediate(ShareMethods.GetWall3DGObjByWallGUID(wall.GUID));

                List<DoubleFaceAttachment> daList = wall.GetDoubleFaceAttachments();
                if (daList != null && daList.Count > 0)
                {
                    foreach (DoubleFaceAttachment daItem in daList)
                    {
                        GameObject.DestroyImmediate(GameObject.Find(daItem.GUID));
                        RemoveHasRender(daItem.GUID);
                    }
                }
            }
        }
        foreach (var mark in drawingEnginee.Result.DataContext.GetWallMarks())
        {
            GameObject.DestroyImmediate(GameObject.Find(mark.GUID + "_3DWallMark"));
            GameObject.DestroyImmediate(GameObject.Find(mark.GUID));
            RemoveHasRender(mark.GUID);
            RemoveHasRender3D(mark.GUID);
        }
        foreach (var floor in drawingEnginee.Result.DataContext.GetRoomFloorMarks())
        {
            GameObject.DestroyImmediate(GameObject.Find(floor.GUID + "_3DFloorMark"));
            RemoveHasRender3D(floor.GUID);
            GameObject.DestroyImmediate(GameObject.Find(floor.GUID));
            RemoveHasRender(floor.GUID);
        }
        foreach (var comment in drawingEnginee.Result.DataContext.GetComments())
        {
            GameObject.DestroyImmediate(GameObject.Find(comment.GUID + "_2DInput"));
            RemoveHasRender(comment.GUID);
            GameObject.DestroyImmediate(GameObject.Find(comment.GUID + "_2DAnchor"));
            RemoveHasRender(comment.GUID);
            GameObject.DestroyImmediate(GameObject.Find(comment.GUID + "_2DBiaoZhuLine"));
            RemoveHasRender(comment.GUID);
        }
        // Openings are also taken from the data context. An LBayWindow has three extra 3D pieces
        // with the suffixes _3D1 to _3D3.
        foreach (var da in drawingEnginee.Result.DataContext.GetDoubleFaceAttachments())
        {
            GameObject.DestroyImmediate(GameObject.Find(da.GUID));
            RemoveHasRender(da.GUID);
            GameObject.DestroyImmediate(GameObject.Find(da.GUID + "_3D"));
            if (da.Type == AttachmentType.LBayWindow)
            {
                GameObject.DestroyImmediate(GameObject.Find(da.GUID + "_3D1"));
                GameObject.DestroyImmediate(GameObject.Find(da.GUID + "_3D2"));
                GameObject.DestroyImmediate(GameObject.Find(da.GUID + "_3D3"));
            }
            RemoveHasRender3D(da.GUID);
        }
        foreach (var bean in drawingEnginee.Result.DataContext.GetBeams())
        {
            GameObject.DestroyImmediate(GameObject.Find(bean.GUID + "_3DBeam"));
            RemoveHasRender3D(bean.GUID);
        }
        // The follow-up refreshes run only after waiting for the end of the frame. Both
        // render-tracking sets are then emptied completely, so none of the RemoveHasRender calls
        // above are needed for them to end up empty.
        yield return new WaitForEndOfFrame();
        AccurateDrawRoom.current.clearEntranceDoor();
        clearBiHeGObj();
        my2DfloorMarkWallDisplay();
        my3DfloorMarkWallDisplay();
        SetDoorMarkingLineDisplay();

        mHasRenderGUID.Clear();
        mHasRenderGUID_3D.Clear();

    }
    /// <summary>
    /// 重新初始化画房间数据对象
    /// </summary>
    public void ResetAccurateSettings()
    {
        // Resets the point flags for free drawing and the help and door-moving flags for accurate
        // drawing, then calls drawingEnginee.ClearRecourses.
        FreeDrawRoom.current.haveFirstPoint = false;
        FreeDrawRoom.current.haveSecondPoint = false;
        AccurateDrawRoom.current.helpCurTap = 0;
        AccurateDrawRoom.current.canMoveDoor = false;
        AccurateDrawRoom.current.isFreeDrawHelp = false;
        AccurateDrawRoom.current.isHelp = false;
        drawingEnginee.ClearRecourses();
    }
    /// <summary>
    /// 返回平面操作对象左右边的距离
    /// </summary>
    /// <param name="Leftdistance">平面对象左边距离</param>
    /// <param name="Rightdistance">平面对象右边距离</param>
    public void Returnleftandrightdistance(out int Leftdistance, out int Rightdistance)
    {
        // Both outputs stay 0 unless there is a current opening and a tapped object and the wall
        // is found. Distances are truncated to int, so 123.9 becomes 123.
        int leftDis = 0, rightDis = 0;
        if (curDoubleFaceAttachment != null && curTapObj != null)
        {
            // Window, FrenchWindow and BayWindow are measured against the face wall. Any other
            // type needs a back-wall GUID and is measured against the back wall.
            if (curDoubleFaceAttachment.Type == AttachmentType.Window || curDoubleFaceAttachment.AttachedWallBackGUID != null)
            {
                if (curDoubleFaceAttachment.Type == AttachmentType.Window || curDoubleFaceAttachment.Type == AttachmentType.FrenchWindow ||
                    curDoubleFaceAttachment.Type == AttachmentType.BayWindow)
                {
                    GameObject topObj = ShareMethods.GetSubGameObjectBySubName(curTapObj, "rightpoint");
                    GameObject bottomObj = ShareMethods.GetSubGameObjectBySubName(curTapObj, "leftpoint");
                    // Assigning a Vector2 to localPosition sets z to 0 and keeps x and y.
                    topObj.transform.localPosition = new Vector2(topObj.transform.localPosition.x, topObj.transform.localPosition.y);
                    bottomObj.transform.localPosition = new Vector2(bottomObj.transform.localPosition.x, bottomObj.transform.localPosition.y);
                    // Both points are taken into accurateDraw2DParent's local space. The left
                    // distance runs from the wall start to "rightpoint" and the right distance
                    // from "leftpoint" to the wall end. With a wall from (0,0) to (1000,0),
                    // rightpoint at (200,0) and leftpoint at (900,0), the results are 200 and 100.
                    Vector2 curObjGlobalPosZB = current.accurateDraw2DParent.transform.InverseTransformPoint(bottomObj.transform.position);
                    Vector2 curObjGlobalPosTB = current.accurateDraw2DParent.transform.InverseTransformPoint(topObj.transform.position);
                    GaiaWall wall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(curDoubleFaceAttachment.AttachedWallFaceGUID);
                    if (wall != null)
                    {
                        Vector2 wallPosZB = new Vector2(wall.StartingPoint.ToVector3().x, wall.StartingPoint.ToVector3().z);
                        Vector2 wallPosTB = new Vector2(wall.EndingPoint.ToVector3().x, wall.EndingPoint.ToVector3().z);
                        leftDis = (int)Vector2.Distance(wallPosZB, curObjGlobalPosTB);
                        rightDis = (int)Vector2.Distance(curObjGlobalPosZB, wallPosTB);
                    }
                }
                else
                {
                    GameObject topObj = ShareMethods.GetSubGameObjectBySubName(curTapObj, "rightpoint");
                    GameObject bottomObj = ShareMethods.GetSubGameObjectBySubName(curTapObj, "leftpoint");

                    Vector2 topObjV2 = topObj.transform.localPosition;
                    Vector2 bottomObjV2 = bottomObj.transform.localPosition;
                    // Both points are moved down by Specification.Width in local y, their
                    // positions are read, and then they are put back. Here "rightpoint" feeds the
                    // right distance and "leftpoint" feeds the left distance.
                    topObj.transform.localPosition = new Vector2(topObj.transform.localPosition.x, (topObj.transform.localPosition.y - curDoubleFaceAttachment.Specification.Width));
                    bottomObj.transform.localPosition = new Vector2(bottomObj.transform.localPosition.x, (bottomObj.transform.localPosition.y - curDoubleFaceAttachment.Specification.Width));
                    Vector2 curObjGlobalPosZB = current.accurateDraw2DParent.transform.InverseTransformPoint(topObj.transform.position);
                    Vector2 curObjGlobalPosTB = current.accurateDraw2DParent.transform.InverseTransformPoint(bottomObj.transform.position);
                    topObj.transform.localPosition = topObjV2;
                    bottomObj.transform.localPosition = bottomObjV2;


                    GaiaWall wall = null;

                    // The back-wall GUID must be longer than 5 characters, otherwise both
                    // distances stay 0.
                    if (curDoubleFaceAttachment.AttachedWallBackGUID != null&& curDoubleFaceAttachment.AttachedWallBackGUID .Length>5)
                    {
                        wall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(curDoubleFaceAttachment.AttachedWallBackGUID);
                        if (wall != null)
                        {
                            Vector2 wallPosZB = new Vector2(wall.StartingPoint.ToVector3().x, wall.StartingPoint.ToVector3().z);
                            Vector2 wallPosTB = new Vector2(wall.EndingPoint.ToVector3().x, wall.EndingPoint.ToVector3().z);
                            leftDis = (int)Vector2.Distance(wallPosZB, curObjGlobalPosTB);
                            rightDis = (int)Vector2.Distance(curObjGlobalPosZB, wallPosTB);
                        }
                       
                    }

                }
            }
        }
        Leftdistance = leftDis;
        Rightdistance = rightDis;
    }

    /// <summary>
    /// 区域外的墙体自动居中
    /// </summary>
    /// <param name="json">平面区域坐标信息</param>
    public void SetWallPosScreencenter(string json)
    {
        // The wall is found from the tapped object's name, or else from the wall of the current
        // wall mark. Without a wall, nothing is moved.
        if (DrawRoomScript.drawRoomScript.ontapGObj == null)
            return;
        bool _isAutoSetWallPos = false;
        RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(DrawRoomScript.drawRoomScript.ontapGObj.name);
        if (wallDto == null && current.curWallMark != null)
            wallDto = ShareMethods.GetWallDataByGUID(current.curWallMark.Wall.GUID);
        Vector2 centerPoint = Vector2.zero;
        if (wallDto != null)
        {
            RoomPointDto startPointDto;
            RoomPointDto endPointDto;
            ShareMethods.GetWallBeginAndEndPoint(wallDto,out startPointDto, out endPointDto);
            if (startPointDto != null && endPointDto != null)
            {
                // The JSON gives the popup's rectangle, which is compared with screen points
                // below.
                PopViewRectDto vr = Newtonsoft.Json.JsonConvert.DeserializeObject<PopViewRectDto>(json);
                Rect popViewRect = new Rect(vr.X, vr.Y, vr.Width, vr.Height);
                Vector2 startPointVector2 = new Vector2((float)startPointDto.x, (float)startPointDto.y);
                Vector2 endPointVector2 = new Vector2((float)endPointDto.x, (float)endPointDto.y);

                centerPoint = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(startPointVector2, endPointVector2);
                // A temporary child of accurateDraw2DParent turns a local 2D point into a world
                // position for WorldToScreenPoint. It is destroyed once the checks are done.
                GameObject tempCenter = new GameObject();
                tempCenter.name = "temp";
                tempCenter.transform.parent = accurateDraw2DParent.transform;
                tempCenter.transform.localPosition = centerPoint;
                Vector2 tempCenterPoint = GlobalObject.camera2D.WorldToScreenPoint(tempCenter.transform.position);
                //retina屏需要除于2
                tempCenterPoint /= 2;
                // Subtracting from 768 flips y so that it counts from the top, matching the popup
                // rectangle's coordinates.
                tempCenterPoint = new Vector2(tempCenterPoint.x, 768 - tempCenterPoint.y);
                // Recentering is needed when the wall's midpoint lies under the popup, or when
                // either end lies outside the 1024 by 768 rectangle. The end point is checked only
                // if the start point is inside.
                if (popViewRect.Contains(tempCenterPoint))
                {
                    _isAutoSetWallPos = true;
                }
                else
                {
                    Rect screenRect = new Rect(0, 0, 1024, 768);
                    tempCenter.transform.localPosition = startPointVector2;
                    Vector2 tempEndOnePoint = GlobalObject.camera2D.WorldToScreenPoint(tempCenter.transform.position);
                    //retina屏需要除于2
                    tempEndOnePoint /= 2;
                    tempEndOnePoint = new Vector2(tempEndOnePoint.x, 768 - tempEndOnePoint.y);
                    if (!screenRect.Contains(tempEndOnePoint))
                    {
                        _isAutoSetWallPos = true;
                    }
                    else
                    {
                        tempCenter.transform.localPosition = endPointVector2;
                        Vector2 tempEndTwoPoint = GlobalObject.camera2D.WorldToScreenPoint(tempCenter.transform.position);
                        //retina屏需要除于2
                        tempEndTwoPoint /= 2;
                        tempEndTwoPoint = new Vector2(tempEndTwoPoint.x, 768 - tempEndTwoPoint.y);
                        if (!screenRect.Contains(tempEndTwoPoint))
                        {
                            _isAutoSetWallPos = true;
                        }
                    }
                }
                Destroy(tempCenter);
            }
        }



        // A ray through the screen center finds the background named "BG" to get the visible
        // center. The wall midpoint is reparented into camera space, and the anchor target is the
        // anchor's position minus the offset between the two.
        if (_isAutoSetWallPos)
        {
            // Integer division happens before the float conversion, so a width of 1025 gives 512.
            float screenW = Screen.width / 2;
            float screenH = Screen.height / 2;
            RaycastHit[] hits = Physics.RaycastAll(ShareMethods.DiliScreenPointToRay(new Vector3(screenW, screenH), GlobalObject.camera2D), 100f);
            foreach (RaycastHit hit in hits)
            {
                if (hit.transform.name == "BG")
                {
                    Vector3 screencenter = GlobalObject.camera2D.transform.InverseTransformPoint(hit.point);
                    GameObject tempCenter = new GameObject();
                    tempCenter.name = "temp";
                    tempCenter.transform.parent = accurateDraw2DParent.transform;
                    tempCenter.transform.localPosition = centerPoint;
                    // Changing parent keeps the world position, so localPosition is the midpoint
                    // expressed in the camera's space.
                    tempCenter.transform.parent = GlobalObject.camera2D.transform;
                    Vector3 centerPos = tempCenter.transform.localPosition;
                    Destroy(tempCenter);
                    Vector3 amountV3 = centerPos - screencenter;
                    Vector3 moveToV3 = GlobalObject.houseAnchor.transform.localPosition - amountV3;

                    SetWallPosV3 = moveToV3;
                    isSetWallPos = true;
                    // One coroutine is started for every hit named "BG".
                    StartCoroutine(current.BGViewMoveToPoint());
                }
            }
        }
    }

    /// <summary>
    /// 平面操作移动至屏幕中间中
    /// </summary>
    /// <returns></returns>
    public IEnumerator BGViewMoveToPoint()
    {
        // Each frame, MoveTowards steps at most 2000 * deltaTime toward SetWallPosV3, and the Lerp
        // moves only 70% of that step. With deltaTime 0.02 the anchor moves 28 units. Near the
        // target the step is 70% of what remains, until Unity's approximate Vector3 equality
        // holds. Clearing isSetWallPos also stops the loop.
        while (GlobalObject.houseAnchor.transform.localPosition != SetWallPosV3 && isSetWallPos)
        {

            Vector3 amountV3 = Vector3.Lerp(GlobalObject.houseAnchor.transform.localPosition, Vector3.MoveTowards(GlobalObject.houseAnchor.transform.localPosition, SetWallPosV3, 2000 * Time.deltaTime), 0.7f);
            GlobalObject.houseAnchor.transform.localPosition = amountV3;
            yield return 0;
        }
    }

    #region 直角墙技术实现
    /// <summary>
    /// 判断是否是直角墙
    /// </summary>
    public void JudgeWhetherItIsRightAngle(GaiaWall wall, Vector2 createV2)
    {
        // The wall end nearer to createV2 becomes p0 and the other end becomes p1, with ties going
        // to the start. p2 comes from a wall connected at p0: one whose start equals this wall's
        // end, or one whose end equals this wall's start.
        float CreateWallByFirstPoint = Vector2.Distance(createV2, new Vector2(wall.StartingPoint.ToVector3().x, wall.StartingPoint.ToVector3().z));
        float CreateWallBysecondPoint = Vector2.Distance(createV2, new Vector2(wall.EndingPoint.ToVector3().x, wall.EndingPoint.ToVector3().z));
        Vector2 p0;
        Vector2 p1;
        Vector2 p2;
        if (CreateWallByFirstPoint > CreateWallBysecondPoint)
        {
            p0 = new Vector2(wall.EndingPoint.ToVector3().x, wall.EndingPoint.ToVector3().z);
            p1 = new Vector2(wall.StartingPoint.ToVector3().x, wall.StartingPoint.ToVector3().z);
            foreach (var room in drawingEnginee.Result.Rooms)
            {
                foreach (var item in room.GetWalls())
                {
                    if (item.StartingPoint.ToVector3() == wall.EndingPoint.ToVector3())
                    {
                        p2 = new Vector2(item.EndingPoint.ToVector3().x, item.EndingPoint.ToVector3().z);
                    }
                }
            }
        }
        else
        {
            p0 = new Vector2(wall.StartingPoint.ToVector3().x, wall.StartingPoint.ToVector3().z);
            p1 = new Vector2(wall.EndingPoint.ToVector3().x, wall.EndingPoint.ToVector3().z);
            foreach (var room in drawingEnginee.Result.Rooms)
            {
                foreach (var item in room.GetWalls())
                {
                    if (item.EndingPoint.ToVector3() == wall.StartingPoint.ToVector3())
                    {
                        p2 = new Vector2(item.StartingPoint.ToVector3().x, item.StartingPoint.ToVector3().z);
                    }
                }
            }
        }
    }

    /// <summary></summary>
    /// <param name="wall">最后绘制的vector2在那个墙的端点附近</param>
    /// <param name="createV2">最后绘制的Vector2</param>
    /// <param name="LastWall">垂直的墙</param>
    /// <param name="RightAngles">是否垂直</param>
    public void JudgeWhetherTheTwoWallsAreRightAngles(GaiaWall wall, Vector2 createV2, out GaiaWall LastWall, out bool RightAngles)
    {
        // If createV2 is nearer the end, p1 is this wall's start and p2 is the far end of the wall
        // that starts here. If it is nearer the start, p2 is this wall's end and p1 is the start
        // of the wall that ends here. The last match found wins. With no match, LastWall stays
        // null and the missing point stays (0,0).
        LastWall = null;
        float CreateWallByFirstPoint = Vector2.Distance(createV2, new Vector2(wall.StartingPoint.ToVector3().x, wall.StartingPoint.ToVector3().z));
        float CreateWallBysecondPoint = Vector2.Distance(createV2, new Vector2(wall.EndingPoint.ToVector3().x, wall.EndingPoint.ToVector3().z));
        Vector2 p0 = new Vector2();
        Vector2 p1 = new Vector2();
        Vector2 p2 = new Vector2();
        if (CreateWallByFirstPoint > CreateWallBysecondPoint)
        {
            p0 = new Vector2(wall.EndingPoint.ToVector3().x, wall.EndingPoint.ToVector3().z);
            p1 = new Vector2(wall.StartingPoint.ToVector3().x, wall.StartingPoint.ToVector3().z);
            foreach (var room in drawingEnginee.Result.Rooms)
            {
                foreach (var item in room.GetWalls())
                {
                    if (item.StartingPoint.ToVector3() == wall.EndingPoint.ToVector3())
                    {
                        p2 = new Vector2(item.EndingPoint.ToVector3().x, item.EndingPoint.ToVector3().z);
                        LastWall = item;
                    }
                }
            }
        }
        else
        {
            p0 = new Vector2(wall.StartingPoint.ToVector3().x, wall.StartingPoint.ToVector3().z);
            p2 = new Vector2(wall.EndingPoint.ToVector3().x, wall.EndingPoint.ToVector3().z);
            foreach (var room in drawingEnginee.Result.Rooms)
            {
                foreach (var item in room.GetWalls())
                {
                    if (item.EndingPoint.ToVector3() == wall.StartingPoint.ToVector3())
                    {
                        p1 = new Vector2(item.StartingPoint.ToVector3().x, item.StartingPoint.ToVector3().z);
                        LastWall = item;
                    }
                }
            }
        }
        float angle = DrawRoomScript.drawRoomScript.shareMathD.Angle(p0, p1, p2);
        // Only angles strictly between 89 and 91 degrees count as right, so 90.5 passes and 91
        // does not.
        if (angle < 91 && angle > 89)
            RightAngles = true;
        else
            RightAngles = false;
    }


    #endregion
}
