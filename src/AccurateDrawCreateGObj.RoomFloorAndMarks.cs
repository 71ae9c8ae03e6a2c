/*
 * Resizes and repositions wall marks, deletes wall marks, beams and rooms, draws and clears
 * temporary closing-wall lines, builds each room's 2D floor mesh, and creates the 3D objects for
 * floor marks, wall marks and beams. Edits go to drawingEnginee first, and the visible objects are
 * only rebuilt from the engine's data when that call succeeds. Floors, 3D floor marks, 3D wall
 * marks and 3D beams are named after their engine GUID plus a suffix, so later calls can find them
 * again with GameObject.Find. The HasRender3D records mark which GUIDs already have a 3D object,
 * and the create methods use them to choose between making a new object and reusing or replacing
 * one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class AccurateDrawCreateGObj : MonoBehaviour
{
    /// <summary>
    /// 设置尺寸后，再设置底部距离
    /// </summary>
    /// <param name="length"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    public IEnumerator updateWallMarkSizeAndMarginFloo(int length,int width,int height,int marginfloor,bool isSure)
    {
        // The new size starts as the requested length, width and height. For beams the height is
        // replaced below with a value worked out from the floor margin.
        GaiaDrawingEnginee.Specification3 newspec = new GaiaDrawingEnginee.Specification3
        {
            Length = length,
            Width = width,
            Height = height
        };
        // The mark is looked up again in the engine's data context by the selected mark's GUID, so
        // both the update and the refresh use the engine's own instance.
        GaiaDrawingEnginee.Attachment.WallMark owner = current.drawingEnginee.Result.DataContext.GetWallMark(this.curWallMark.GUID);
        RoomDto myroom = ShareMethods.GetRoomDtoDataByGUID(owner.Wall.Room.GUID);
        Vector3 newpos = new Vector3();
        //如果是梁
        if (owner.WallMarkType == GaiaDrawingEnginee.Attachment.WallMarkType.WallBeam)
        {
            // A beam hangs from the ceiling, so its height is the room height minus the floor
            // margin. marginfloor is divided by 100 to match the room height's unit and the result
            // is multiplied back. Example: room height 2.8 and margin 240 give (2.8 - 2.4) * 100 =
            // 40.
            float here = (float)(ShareMethods.returnRoomHeight(myroom) - (marginfloor / 100f)) * 100;
            newspec.Height = Mathf.RoundToInt(here);
            // The centre sits half the beam height below the ceiling: 280 - 40 / 2 = 260. Height /
            // 2 is integer division, so a height of 41 also subtracts 20.
            newpos = new Vector3(owner.Position.x, (float)ShareMethods.returnRoomHeight(myroom) * 100 - newspec.Height / 2, owner.Position.z);
        }
        else
        {
            // Other mark types keep their current position. The centre height is changed only when
            // marginfloor > 0: y = height / 2 + margin, which puts the bottom margin units above
            // the floor. For example, height 60 and margin 30 give y = 60. A zero or negative
            // margin keeps the existing y.
            newpos = owner.Position;
            if (marginfloor > 0)
            {
                newpos.y = (float)newspec.Height / (float)2 + marginfloor;
            }
        }
         
        // If the engine rejects the update, the coroutine ends here and no sprite, collider or
        // room rendering is touched.
        GaiaDrawingEnginee.ActionResults.ManagerWallMarkResult marku = drawingEnginee.UpdateWallMark(owner, newspec, newpos);

        if (marku.IsSuccess == false)
        {
            yield break;
        }

        // In 2D with a tapped object, that sprite is resized: its width is the requested length
        // and its height is the mark's width read back from the engine after the update. The
        // collider depth is fixed at 5.
        if (ShareMethods.is3D == false && this.curTapObj != null)
        {
            this.curTapObj.GetComponent<UISprite>().GetComponent<UIWidget>().width = length;
            this.curTapObj.GetComponent<UISprite>().GetComponent<UIWidget>().height = owner.Specification.Width;
            this.curTapObj.GetComponent<BoxCollider>().size = new Vector3(length, owner.Specification.Width, 5);
            var rightpoint = ShareMethods.GetSubGameObjectBySubName(this.curTapObj, "rightpoint");
            var leftpoint = ShareMethods.GetSubGameObjectBySubName(this.curTapObj, "leftpoint");
            var closingfalngpoint = ShareMethods.GetSubGameObjectBySubName(this.curTapObj, "closingfalngpoint");

            var rightpointS = ShareMethods.GetSubGameObjectBySubName(this.curTapObj, "rightpointS");
            var leftpointS = ShareMethods.GetSubGameObjectBySubName(this.curTapObj, "leftpointS");
            // length / 2 is integer division before the cast, so a length of 101 puts the end
            // points at 50 and -50. The "S" points sit 10 below them, and closingfalngpoint sits
            // one full length below the centre.
            rightpoint.transform.localPosition = new Vector3((float)(length / 2), 0, 0);
            leftpoint.transform.localPosition = new Vector3((float)(-length / 2), 0, 0);

            rightpointS.transform.localPosition = new Vector3((float)(length / 2), -10, 0);
            leftpointS.transform.localPosition = new Vector3((float)(-length / 2), -10, 0);

            closingfalngpoint.transform.localPosition = new Vector3(0, -length, 0);
        }
        else if(current.curWallMark != null)
        {
            // This branch runs in 3D mode or when nothing is tapped. It finds the mark's sprite by
            // GUID under the 2D parent and applies the same resizing, and does nothing if no such
            // child exists.
            GameObject accuratewall = ShareMethods.GetSubGameObjectBySubName(current.accurateDraw2DParent, current.curWallMark.GUID);
            if (accuratewall != null)
            {
                accuratewall.GetComponent<UISprite>().GetComponent<UIWidget>().width = length;
                accuratewall.GetComponent<UISprite>().GetComponent<UIWidget>().height = owner.Specification.Width;
                accuratewall.GetComponent<BoxCollider>().size = new Vector3(length, owner.Specification.Width, 5);
                var rightpoint = ShareMethods.GetSubGameObjectBySubName(accuratewall, "rightpoint");
                var leftpoint = ShareMethods.GetSubGameObjectBySubName(accuratewall, "leftpoint");
                var closingfalngpoint = ShareMethods.GetSubGameObjectBySubName(accuratewall, "closingfalngpoint");

                var rightpointS = ShareMethods.GetSubGameObjectBySubName(accuratewall, "rightpointS");
                var leftpointS = ShareMethods.GetSubGameObjectBySubName(accuratewall, "leftpointS");
                rightpoint.transform.localPosition = new Vector3((float)(length / 2), 0, 0);
                leftpoint.transform.localPosition = new Vector3((float)(-length / 2), 0, 0);

                rightpointS.transform.localPosition = new Vector3((float)(length / 2), -10, 0);
                leftpointS.transform.localPosition = new Vector3((float)(-length / 2), -10, 0);

                closingfalngpoint.transform.localPosition = new Vector3(0, -length, 0);
                
            }
        }


       
        // When the engine lists the rooms affected by the change, only those rooms are cleared and
        // redrawn, and GUIDs that no longer resolve to a room are skipped. A null or empty list
        // falls back to a full re-render.
        if (marku.refreshRoomGUIDs != null && marku.refreshRoomGUIDs.Count > 0)
        {
            foreach(var tmproomguid in marku.refreshRoomGUIDs)
            {
                var tep = AccurateDrawShareMathods.current.GetGaiaRoomByRoomGUID(tmproomguid);
                if (tep != null)
                {
                    this.ClearCurrentRoom(tep);
                }
            }
        }
        else
        {
            ClearAllAndRenderRoom(true);
        }

        // Columns and flues always get a full re-render, even after the partial refresh above.
        // With isSure set, the coroutine also waits for CheckNextSettingObject on the mark's wall
        // before it finishes.
        if (owner.WallMarkType == GaiaDrawingEnginee.Attachment.WallMarkType.WallColumn || owner.WallMarkType == GaiaDrawingEnginee.Attachment.WallMarkType.Flue)
        {
            this.ClearAllAndRenderRoom(true);
            if (isSure == true)
            {
                yield return StartCoroutine(AccurateDrawShareMathods.current.CheckNextSettingObject(owner.Wall));
            }

        }
    }

    /// <summary>
    /// 删除梁柱
    /// </summary>
    public void deleteRoomWallMark3D()
    {
        // The rooms are cleared before the engine delete. On success, both render records are
        // dropped, the tapped 2D object and the 3D object are destroyed, and the rooms are
        // rendered again.
        if (this.curWallMark != null)
        {
            current.ClearAllAndRenderRoom(false);
            var result = drawingEnginee.DeleteWallMark(this.curWallMark);
            if (result.IsSuccess == true)
            {
                // The 3D object is looked up by name while curWallMark is still set, because its
                // GUID is needed for this lookup and for both RemoveHasRender calls. The selection
                // is only cleared afterwards.
                var heretep = GameObject.Find(this.curWallMark.GUID + "_3DWallMark");
                this.RemoveHasRender3D(this.curWallMark.GUID);
                this.RemoveHasRender(this.curWallMark.GUID);
                Destroy(this.curTapObj);
                Destroy(heretep);
                this.curTapObj = null;
                this.cur3DDragMarkObj = null;
                this.my3DfloorMarkWallDisplay();
                this.curWallMark = null;
                current.ClearAllAndRenderRoom(true);
                DrawRoomScript.drawRoomScript.ontapGObj = null;
            }
        }
    }
    /// <summary>
    /// 删除梁
    /// </summary>
    public void deleteBeam3D()
    {
        if (this.curBeam != null)
        {
            // Unlike wall mark deletion, this path does not clear or re-render the rooms. On
            // success it only drops the 3D render record, destroys the tapped object and resets
            // the selection fields.
            var result = drawingEnginee.DeleteBeam(this.curBeam);
            if (result.IsSuccess == true)
            {
                this.RemoveHasRender3D(current.curBeam.GUID);
                Destroy(this.curTapObj);
                this.curTapObj = null;
                this.cur3DDragMarkObj = null;
                this.my3DfloorMarkWallDisplay();
                this.curBeam = null;
                DrawRoomScript.drawRoomScript.ontapGObj = null;
            }
        }
    }

    /// <summary>
    /// 普通墙删除
    /// </summary>
    public void deleteGaiaRoom()
    {
        // Rooms that report they cannot be deleted are left alone, with no clearing or engine
        // call.
        if (current.curGaiaRoom.roomCanBeDeleted() == false)
        {
            return;
        }
        // The drawing is cleared before the delete. If the engine refuses, everything is rendered
        // again so the room reappears unchanged.
        current.ClearAllAndRenderRoom(false);
        var result = drawingEnginee.DeleteRoom(current.curGaiaRoom);
        if (result.IsSuccess == false)
        {
            current.RenderAllRoom();
        }
        else
        {
            // After a successful delete, the remaining rooms are re-rendered. When none remain,
            // only the entrance door is created. The room selection is cleared only on success.
            if (drawingEnginee.Result.Rooms.Count > 0)
            {
                current.RenderAllRoom();
            }
            else
            {
                AccurateDrawRoom.current.createEntranceDoor();
            }
            current.curGaiaRoom=null;
        }
    }

    private void createClosingWall(Vector2 sV2, Vector2 eV2)
    {
        // A line prefab is placed at the start point, its width is set to the start-to-end
        // distance, and it is rotated about z by the line's angle plus 180°. It is a translucent
        // grey with alpha 0.2. The distance is truncated to int for widths, so 123.9 becomes 123.
        GameObject closeWallGObj = NGUITools.AddChild(this.accurateDraw2DParent, this.LinePrefab);
        closeWallGObj.transform.localPosition = new Vector3(sV2.x, sV2.y, 0);
        float distance = Vector2.Distance(sV2, eV2);
        closeWallGObj.GetComponent<UITexture>().color = new Color(155f / 255, 155f / 255, 155f / 255, 0.2f);
        closeWallGObj.GetComponent<UITexture>().GetComponent<UIWidget>().width = (int)distance;
        float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(sV2, eV2);
        closeWallGObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, angle + 180));
        // The first child is the wall face. It gets the same width, and its label is blanked and
        // moved to the middle of the line, 25 units above it.
        var ClosingWallFace = closeWallGObj.transform.GetChild(0).gameObject;
        ClosingWallFace.GetComponent<UISprite>().GetComponentInChildren<UIWidget>().width = (int)distance;
        UILabel closingNumL = ClosingWallFace.GetComponentInChildren<UILabel>();
        float scalenum = ShareMethods.furnitureScale;
        closingNumL.text = null;
        closingNumL.transform.localPosition = new Vector3(distance / 2, 25, 0);
        // Every closing line is kept in closingGObjs so that clearBiHeGObj can destroy them
        // together.
        this.closingGObjs.Add(closeWallGObj);
    }

    public void clearBiHeGObj()
    {
        this.biHeBtn.SetActive(false);
        this.biHePoint1.SetActive(false);
        this.biHePoint2.SetActive(false);

        this.biHeBtn1.SetActive(false);
        this.biHePoint11.SetActive(false);
        this.biHePoint22.SetActive(false);
        this.biHeBtn3.SetActive(false);

        this.biHePoint2.SetActive(false);

        // The list is walked from the end, and DestroyImmediate removes each object at once rather
        // than at the end of the frame.
        for (int i = this.closingGObjs.Count - 1; i >= 0; i--)
        {
            DestroyImmediate(this.closingGObjs[i]);
        }
    }

    public void createRoom2DFloor(GaiaDrawingEnginee.GaiaRoom room)
    {
        if (room.GetPoints().Count < 3)
        {
            // 小于3个点的话没有封闭区域
            return;
        }
        // The floor object for the room is reused if it exists. Otherwise a new one is created
        // under the floors node, named GUID + "_myFloor" and tagged "Floor". Shader and colour are
        // set only at creation.
        var existfloornode = ShareMethods.GetFloorGObj(room.GUID);
        if (existfloornode == null)
        {
            existfloornode = NGUITools.AddChild(DrawRoomScript.drawRoomScript.floors, DrawRoomScript.drawRoomScript.floorPrefab);
            existfloornode.name = room.GUID + "_myFloor";
            existfloornode.transform.localScale = new Vector3(1, 1, 1);
            existfloornode.tag = "Floor";
            existfloornode.transform.localPosition = new Vector3(0, 0, 0);
            // 默认地板
            if (ShareMethods.currentProgramData.RoomType == 0)
            {
                var roomstyle=ShareMethods.currentProgramData.RoomStyle;
            }
            // When facsimileTexture is hidden, the floor is opaque white Diffuse. When it is
            // shown, the floor uses Transparent/Diffuse at alpha 100/255 so whatever lies beneath
            // shows through.
            if (GlobalObject.facsimileTexture.activeSelf == false)
            {
                existfloornode.GetComponent<Renderer>().material.shader = Shader.Find("Diffuse");
                if (existfloornode.GetComponent<Renderer>().material.color != Color.white)
                {
                    existfloornode.GetComponent<Renderer>().material.color = Color.white;
                }
            }
            else
            {
                existfloornode.GetComponent<Renderer>().material.shader = Shader.Find("Transparent/Diffuse");
                existfloornode.GetComponent<Renderer>().material.color = new Color(255f / 255, 255f / 255, 255f / 255, 100f / 255);
            }
        }

        // The material is chosen on every call, for both new and reused floors. An unset room with
        // ProviderType 2 gets the default floor material; any other room goes through
        // ChangeFloorMaterial.
        if (room.roomIsSetted() == false && ShareMethods.currentProgramData.ProviderType == 2)
        {
            existfloornode.GetComponent<Renderer>().material = GlobalObject.defFloorColorMat;
        }
        else
        {
            ChangeFloorMaterial.changeFloorMaterial(existfloornode, room);
        }

        //使用墙体中心点创建地面
        List<Vector2> lstPoints = new List<Vector2>();

        #region 让地面的边缘线和墙体的边缘线重合
        // The outline is built from each wall's start point (X, Z) in wall order. For arc walls,
        // the arc points are appended with their first and last entries skipped, leaving the arc's
        // interior points between this start point and the next wall's.
        foreach (GaiaDrawingEnginee.GaiaWall tmpwall in room.GetWalls())
        {
            if (tmpwall.GetWallRealDistance() < 0.1f)
            {
                // 存在墙线长度过短导致地面uv计算错误的情况 此处直接去除
                continue;
            }
            lstPoints.Add(new Vector2(tmpwall.StartingPoint.X, tmpwall.StartingPoint.Z));
            if (tmpwall.isArcWall == true && tmpwall.unityArcPoints != null && tmpwall.unityArcPoints.Count > 0)
            {
                // 传参进来的样条墙支持 0.0或者2.0版本
                for (int i = 1; i < tmpwall.unityArcPoints.Count-1; i++)
                {
                    var tmpv = tmpwall.unityArcPoints[i];
                    lstPoints.Add(new Vector2(tmpv.x, tmpv.y));
                }
            }
        }

        #endregion


        // The triangles are cleared before the vertices, so that old indices never refer past the
        // end of a shorter vertex array while the mesh is being replaced.
        MeshFilter ofilter = (MeshFilter)existfloornode.GetComponent(typeof(MeshFilter));
        Mesh mesh = ofilter.mesh;

        mesh.triangles = new int[0];
        mesh.vertices = new Vector3[0];

        // Triangulation runs on copies divided by exceptNum, but the mesh keeps the undivided
        // coordinates. Both arrays share the same point order, so the returned indices apply to
        // either.
        Vector2[] trivertices = new Vector2[lstPoints.Count];
        Vector2[] tri_except_vertices = new Vector2[lstPoints.Count];
        for (int i = 0; i < lstPoints.Count; i++)
        {
            Vector2 point = lstPoints[i];
            trivertices[i] = new Vector2(point.x, point.y);
            tri_except_vertices[i] = new Vector2(point.x / ShareMethods.exceptNum, point.y / ShareMethods.exceptNum);
        }

        int[] tris = DrawRoomScript.drawRoomScript.shareMathD.TriangulatePolygon(tri_except_vertices);

        // The floor lies in the XY plane with z = 0. pointsss holds the same XY pairs for the area
        // and the UVs.
        Vector3[] vertice3 = new Vector3[trivertices.Length];
        for (int i = 0; i < trivertices.Length; i++)
        {
            Vector2 point = trivertices[i];
            vertice3[i] = new Vector3(point.x, point.y, 0);
        }

        mesh.vertices = vertice3;
        mesh.triangles = tris;

        Vector2[] pointsss = new Vector2[vertice3.Length];
        for (var i = 0; i < vertice3.Length; i++)
        {
            pointsss[i] = new Vector2(vertice3[i].x, vertice3[i].y);
        }

        #region 更新地面面积以及类型
        UILabel areaLabel = existfloornode.transform.Find("AreaLabel").GetComponent<UILabel>();
        // Area scales with the square of length, so the polygon area is divided by exceptNum
        // twice, and 0.01 is added. For example, a raw area of 90000 with a divisor of 100 shows
        // as "9.01㎡".
        float area = DrawRoomScript.drawRoomScript.shareMathD.PolygonAreas(pointsss) / ShareMethods.exceptNum / ShareMethods.exceptNum + 0.01f;
        areaLabel.text = area.ToString("0.00") + "㎡";
        UILabel nameLabel = existfloornode.transform.Find("NameLabel").GetComponent<UILabel>();
        string roomtype = null;
        // The room type's display name comes back through the out parameter and becomes the
        // floor's name label.
        ShareMethods.shareMethods.Returnroomproperties(room.RoomType, out roomtype);
        nameLabel.text = roomtype;

        ShareMethods.setAreaAndNameLabelLocalPositionWithFocus(areaLabel, nameLabel, lstPoints, ofilter);

        #endregion

        // The raw XY coordinates are the default UVs. A floor tagged "Celling" gets polygon UVs
        // fitted to its main texture instead.
        mesh.uv = pointsss;

        if (existfloornode.CompareTag("Celling"))
        {
            mesh.uv = ShareMethods.SetPolygonUV(pointsss, (Texture2D)existfloornode.GetComponent<Renderer>().material.mainTexture, trivertices);
            mesh.RecalculateBounds();
            mesh.RecalculateNormals();
        }
        else if (existfloornode.CompareTag("Floor"))
        {
            mesh.RecalculateBounds();
            mesh.RecalculateNormals();
            // 地面贴图尺寸统一管理
            RoomDto mydata = ShareMethods.GetRoomDtoDataByGUID(room.GUID);
            // Floors get their texture tiling from the room's stored floor tile size when a floor
            // texture is set, and otherwise a square tile of defFloorSize.
            if (mydata != null && mydata.FloorTex != null)
            {
                float tmpFloorWidth;
                float tmpFloorHeight;
                ChangeFloorMaterial.getFloorWidthAndHeight(mydata, out tmpFloorWidth, out tmpFloorHeight);
                ShareMethods.Refresh2DFloorMesh(existfloornode, tmpFloorWidth, tmpFloorHeight);
            }
            else
            {
                ShareMethods.Refresh2DFloorMesh(existfloornode, ShareMethods.defFloorSize, ShareMethods.defFloorSize);
            }
        }

        // Existing MeshColliders are removed and a new one is added, so the collider is built from
        // the freshly filled mesh. Destroy takes effect at the end of the frame, while the new
        // collider is added immediately.
        if (existfloornode.GetComponent<MeshCollider>() != null)
        {
            var myallcomponent = existfloornode.GetComponents<MeshCollider>();
            foreach (var tmpcol in myallcomponent)
            {
                Destroy(tmpcol);
            }
        }
        existfloornode.AddComponent<MeshCollider>();
    }

    public void createFloorMark3DGobjByRoom(GaiaDrawingEnginee.GaiaRoom _curRoom)
    {
        // All floor marks are processed. With a null room, each one is shown. With a room, marks
        // of other rooms are hidden, and their 3D objects are destroyed if they were rendered
        // before.
        var lstFloorMarks = drawingEnginee.Result.DataContext.GetRoomFloorMarks();

        foreach (GaiaDrawingEnginee.Attachment.RoomFloorMark tmpmark in lstFloorMarks)
        {
            bool mybool = true;
            if (_curRoom != null && tmpmark.Room.GUID != _curRoom.GUID)
            {
                mybool = false;
            }

            Texture2D myimg = null;
            // Each mark type selects a texture. Pipe reuses the UpWaterLevel texture, and a type
            // not listed leaves the texture null.
            switch (tmpmark.RoomFloorMarkType)
            {
                case GaiaDrawingEnginee.Attachment.RoomFloorMarkType.Pillar:
                    myimg = this.zhuzi3D;
                    break;
                case GaiaDrawingEnginee.Attachment.RoomFloorMarkType.Toilet:
                    myimg = this.matongwei;
                    break;
                case GaiaDrawingEnginee.Attachment.RoomFloorMarkType.Drain:
                    myimg = this.dilou;
                    break;
                case GaiaDrawingEnginee.Attachment.RoomFloorMarkType.UpWaterLevel:
                    myimg = this.shangshuiwei;
                    break;
                case GaiaDrawingEnginee.Attachment.RoomFloorMarkType.LowWaterLevel:
                    myimg = this.xiashuiwei;
                    break;
                case GaiaDrawingEnginee.Attachment.RoomFloorMarkType.Pipe:
                    myimg = this.shangshuiwei;
                    break;
            }

            if (mybool == true)
            {
                RoomProductDto mydata = ShareMethods.GetProductDataByGUID(tmpmark.GUID);
                // Marks backed by a product with a non-zero productID are not drawn here.
                // int.Parse throws if productID is not a plain integer.
                if (mydata == null || int.Parse(mydata.productID) == 0)
                {
                    GameObject F = null;
                    // An unrecorded mark is recorded and instantiated. A recorded mark reuses the
                    // object found by name, and is instantiated again if that object no longer
                    // exists.
                    if (GetHasRender3D(tmpmark.GUID) == false)
                    {
                        SetHasRender3D(tmpmark.GUID);
                        F = GameObject.Instantiate(this.my3DFloorMarkPrefab);
                        F.name = tmpmark.GUID + "_3DFloorMark";
                    }
                    else
                    {
                        F = GameObject.Find(tmpmark.GUID + "_3DFloorMark");

                        if (F == null)
                        {
                            F = GameObject.Instantiate(this.my3DFloorMarkPrefab);
                            F.name = tmpmark.GUID + "_3DFloorMark";
                        }
                    }

                    // The position is scaled down by exceptNum. Each axis scale is the mark's size
                    // over the default size, so a length of 120 against a default of 60 gives an x
                    // scale of 2.
                    F.transform.localPosition = tmpmark.Position / ShareMethods.exceptNum;

                    // 注意:尺寸要转为米
                    float Fbili = (float)tmpmark.Specification.Length / (float)this.floorMarkDefaultLength;
                    float HFbili = (float)tmpmark.Specification.Height / (float)this.floorMarkDefaultHeight;
                    float WFbili = (float)tmpmark.Specification.Width / (float)this.floorMarkDefaultWidth;

                    F.transform.localScale = new Vector3(Fbili, HFbili, WFbili);
                    GameObject FloorMakr_3DPrefab = F.transform.Find("FloorMakr_3DPrefab").gameObject;
                    // A FloorMarkData component pointing to this mark is added on every call,
                    // including when F was reused.
                    FloorMarkData heredata = FloorMakr_3DPrefab.AddComponent<FloorMarkData>();
                    heredata.myRoomFloorMark = tmpmark;
                    FloorMakr_3DPrefab.GetComponent<Renderer>().material.mainTexture = (Texture)myimg;
                    float heref = Fbili;
                    float herewf = WFbili;
                    // Any ratio under 0.4 is raised to 0.6, and any value above 0.4 makes the last
                    // check set a 0.2 cube. Tracing the three checks, the collider ends as that
                    // 0.2 cube unless both ratios are exactly 0.4. For example, 0.3 and 1.0 become
                    // 0.6 and 1.0, and then the cube is set.
                    if (heref < 0.4f)
                    {
                        heref = 0.6f;
                        FloorMakr_3DPrefab.GetComponent<BoxCollider>().size = new Vector3(heref, HFbili, herewf);
                    }

                    if (herewf < 0.4f)
                    {
                        herewf = 0.6f;
                        FloorMakr_3DPrefab.GetComponent<BoxCollider>().size = new Vector3(heref, HFbili, herewf);
                    }

                    if (heref > 0.4f || herewf > 0.4f)
                    {
                        FloorMakr_3DPrefab.GetComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.2f);
                    }

                    // The "BoxSize" child gets a flat 0.2 by 0.2 collider, 0.001 thick.
                    float herelenth = 0.2f;
                    var mydingbu = ShareMethods.GetSubGameObjectBySubName(FloorMakr_3DPrefab, "BoxSize");
                    mydingbu.GetComponent<BoxCollider>().size = new Vector3(herelenth, 0.001f, herelenth);
                }
            }
            else
            {
                if (GetHasRender3D(tmpmark.GUID) == true)
                {
                    RemoveHasRender3D(tmpmark.GUID);
                    GameObject.Destroy(GameObject.Find(tmpmark.GUID + "_3DFloorMark"));
                }
            }
        }
    }

    public void createFloorMark3DGobjByGaiaRoom(GaiaDrawingEnginee.Attachment.RoomFloorMark _floorMark)
    {
        // This is the single-mark version of the per-room loop, with the same texture choice,
        // product check, reuse rules, scaling and collider sizing. It does no room filtering and
        // never removes objects.
        Texture2D myimg = null;
        switch (_floorMark.RoomFloorMarkType)
        {
            case GaiaDrawingEnginee.Attachment.RoomFloorMarkType.Pillar:
                myimg = this.zhuzi3D;
                break;
            case GaiaDrawingEnginee.Attachment.RoomFloorMarkType.Toilet:
                myimg = this.matongwei;
                break;
            case GaiaDrawingEnginee.Attachment.RoomFloorMarkType.Drain:
                myimg = this.dilou;
                break;
            case GaiaDrawingEnginee.Attachment.RoomFloorMarkType.UpWaterLevel:
                myimg = this.shangshuiwei;
                break;
            case GaiaDrawingEnginee.Attachment.RoomFloorMarkType.LowWaterLevel:
                myimg = this.xiashuiwei;
                break;
            case GaiaDrawingEnginee.Attachment.RoomFloorMarkType.Pipe:
                myimg = this.shangshuiwei;
                break;
        }
        RoomProductDto mydata = ShareMethods.GetProductDataByGUID(_floorMark.GUID);
        if (mydata != null && int.Parse(mydata.productID) != 0)
        {
            return;
        }

        GameObject F = null;
        if (GetHasRender3D(_floorMark.GUID) == false)
        {
            SetHasRender3D(_floorMark.GUID);
            F = GameObject.Instantiate(this.my3DFloorMarkPrefab);
            F.name = _floorMark.GUID + "_3DFloorMark";
        }
        else
        {
            F = GameObject.Find(_floorMark.GUID + "_3DFloorMark");

            if (F == null)
            {
                F = GameObject.Instantiate(this.my3DFloorMarkPrefab);
                F.name = _floorMark.GUID + "_3DFloorMark";
            }
        }

        F.transform.localPosition = _floorMark.Position / ShareMethods.exceptNum;

        // 注意:尺寸要转为米
        float Fbili = (float)_floorMark.Specification.Length / (float)this.floorMarkDefaultLength;
        float HFbili = (float)_floorMark.Specification.Height / (float)this.floorMarkDefaultHeight;
        float WFbili = (float)_floorMark.Specification.Width / (float)this.floorMarkDefaultWidth;

        F.transform.localScale = new Vector3(Fbili, HFbili, WFbili);
        GameObject FloorMakr_3DPrefab = F.transform.Find("FloorMakr_3DPrefab").gameObject;
        FloorMarkData heredata = FloorMakr_3DPrefab.AddComponent<FloorMarkData>();
        heredata.myRoomFloorMark = _floorMark;
        FloorMakr_3DPrefab.GetComponent<Renderer>().material.mainTexture = (Texture)myimg;
        float heref = Fbili;
        float herewf = WFbili;
        if (heref < 0.4f)
        {
            heref = 0.6f;
            FloorMakr_3DPrefab.GetComponent<BoxCollider>().size = new Vector3(heref, HFbili, herewf);
        }

        if (herewf < 0.4f)
        {
            herewf = 0.6f;
            FloorMakr_3DPrefab.GetComponent<BoxCollider>().size = new Vector3(heref, HFbili, herewf);
        }

        if (heref > 0.4f || herewf > 0.4f)
        {
            FloorMakr_3DPrefab.GetComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.2f);
        }

        float herelenth = 0.2f;
        var mydingbu = ShareMethods.GetSubGameObjectBySubName(FloorMakr_3DPrefab, "BoxSize");
        mydingbu.GetComponent<BoxCollider>().size = new Vector3(herelenth, 0.001f, herelenth);

    }

    #region 新建房间(3D双向)

    public void addNewRoomByDoubleFace(GameObject point)
    {
        var gaiaRoom = point.transform.parent.transform.parent.transform.parent.gameObject;
    }

    public void createWallMark3DGobjByRoom(GaiaDrawingEnginee.GaiaRoom _curRoom, bool isGo3D = false)
    {
        // With a room given, the GUIDs of the wall marks on its walls and of its beams are
        // collected. Anything not in these lists is treated as hidden. A null room shows
        // everything.
        var lstWallMarks = drawingEnginee.Result.DataContext.GetWallMarks();
        var lstbeams = drawingEnginee.Result.DataContext.GetBeams();
        var lstNowWallMarks = new List<string>();
        var lstNowBeamMarks = new List<string>();
        if (_curRoom != null)
        {
            foreach (GaiaDrawingEnginee.GaiaWall tmpwall in _curRoom.GetWalls())
            {
                List<GaiaDrawingEnginee.Attachment.WallMark> wallmarks = tmpwall.GetRoomWallMarks();
                if (wallmarks.Count > 0)
                {
                    foreach (GaiaDrawingEnginee.Attachment.WallMark tmpmark in wallmarks)
                    {
                        lstNowWallMarks.Add(tmpmark.GUID);
                    }
                }
            }
            var beams = _curRoom.GetBeams();
            if (beams.Count > 0)
            {
                foreach (GaiaDrawingEnginee.Attachment.Beam tmpmark in beams)
                {
                    lstNowBeamMarks.Add(tmpmark.GUID);
                }
            }
        }

        if (lstWallMarks != null && lstWallMarks.Count > 0)
        {
            foreach (var tmpWallMark in lstWallMarks)
            {
                // Wall marks whose wall is missing or no longer resolves in the drawing are
                // skipped entirely.
                if(tmpWallMark.Wall==null || 
                    AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(tmpWallMark.Wall.GUID) == null)
                {
                    continue;
                }
                bool myshowbool = true;
                if (_curRoom != null && lstNowWallMarks.Contains(tmpWallMark.GUID)==false)
                {
                    myshowbool = false;
                }
                if (myshowbool == true)
                {
                    // 如果是需要显示的梁柱
                    if (GetHasRender3D(tmpWallMark.GUID) == false)
                    {
                        create3DWallMark(tmpWallMark);
                    }
                    else
                    {
                        GameObject.Destroy(GameObject.Find(tmpWallMark.GUID + "_3DWallMark"));
                        create3DWallMark(tmpWallMark);
                    }
                }
                else
                {
                    // 如果当前是是需要的房间需要隐藏的梁柱，且当前要进入3D，则判断如果之前有渲染过则进行销毁
                    if (isGo3D)
                    {
                        RemoveHasRender3D(tmpWallMark.GUID);
                        GameObject.Destroy(GameObject.Find(tmpWallMark.GUID + "_3DWallMark"));
                    }
                }
            }
        }

        if (lstbeams != null && lstbeams.Count > 0)
        {
            foreach (var tmpWallMark in lstbeams)
            {
                bool myshowbool = true;
                if (_curRoom != null && lstNowBeamMarks.Contains(tmpWallMark.GUID) == false)
                {
                    myshowbool = false;
                }
                if (myshowbool == true)
                {
                    // Beams are created only when not yet rendered and when no room data is found
                    // for them by product GUID. Already rendered beams are not rebuilt.
                    if (GetHasRender3D(tmpWallMark.GUID) == false && ShareMethods.GetRoomDtoDataByProduct(tmpWallMark.GUID) == null)
                    {
                        create3DBeam(tmpWallMark);
                    }
                }
                else
                {
                    // 如果当前是是需要的房间需要隐藏的梁柱，且当前要进入3D，则判断如果之前有渲染过则进行销毁
                    if (isGo3D)
                    {
                        RemoveHasRender3D(tmpWallMark.GUID);
                        GameObject.Destroy(GameObject.Find(tmpWallMark.GUID + "_3DBeam"));
                    }
                }
            }
        }
    }
    #endregion

    private void create3DBeam(GaiaDrawingEnginee.Attachment.Beam beam)
    {
       
        // Beams use the same texture as pillar floor marks. The render record is set before the
        // object is created, so later calls treat the beam as rendered.
        var myimg = zhuzi3D;
        SetHasRender3D(beam.GUID);
        GameObject F = GameObject.Instantiate(this.my3DBeamPrefab);
        GameObject F_3DPrefab = F.transform.GetChild(0).gameObject;
        BeamData heredata = F_3DPrefab.AddComponent<BeamData>();
        heredata.myBeam = beam;
        F.name = beam.GUID + "_3DBeam";
        F_3DPrefab.GetComponent<Renderer>().material.mainTexture = (Texture)myimg;
        // Position is scaled by exceptNum and rotation is reset to zero. The scale uses the floor
        // mark default sizes, so a beam of length 240 against a default of 60 gets an x scale of
        // 4.
        F.transform.localPosition = beam.Position / ShareMethods.exceptNum;
        F.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        // 注意:尺寸要转为米
        float Fbili = (float)beam.Specification.Length / (float)this.floorMarkDefaultLength;
        float HFbili = (float)beam.Specification.Height / (float)this.floorMarkDefaultHeight;
        float WFbili = (float)beam.Specification.Width / (float)this.floorMarkDefaultWidth;
        F.transform.localScale = new Vector3(Fbili, HFbili, WFbili);
    }

}
