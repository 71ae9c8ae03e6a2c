/*
 * Handles dragging and nudging of points and walls in a 2D floor plan. OnDragBeing checks the
 * grabbed object's tag and takes the point path or the wall path; OnDragUpDate moves the object
 * each frame, and OnDragEnd commits the change and clears currentObj. Update and end return at
 * once while currentObj is null, so a begin call must come first. At the begin of a drag, every
 * wall-hung product on the affected walls is saved as a distance along its wall and an offset from
 * it. At the end, those products are placed again on the new wall geometry. The two fine-tuning
 * methods apply a fixed step. The wall version commits at once through DragEndWall.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

/// <summary>
/// 拖拽 点和墙
/// </summary>
public class DragPoingOrWall : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to whichever instance woke last, so other scripts can reach the drag handler
    /// through this field.
    /// </summary>
    public static DragPoingOrWall current;
    /// <summary>
    /// 拖动的对象
    /// </summary>
    private GameObject currentObj = null;
    /// <summary>
    /// Local position of the point when a point drag starts. DragEndPoint compares it with the
    /// final position and only records undo and rebuilds walls when the point moved 1 unit or more.
    /// </summary>
    [HideInInspector]
    public Vector3 oldPosition;

    /// <summary>
    /// 包括当前点所有的挂墙信息
    /// </summary>
    List<DragBeginWallProDto> allguashiDics = null;
    /// <summary>
    /// 选中点数据
    /// </summary>
    RoomPointDto currentPoint = null;
    /// <summary>
    /// 记录上一次点的位置
    /// </summary>
    private Vector3 LastTargetPos;
    /// <summary>
    /// 记录当前点的位置
    /// </summary>
    private Vector3 CurTargetPos;
    /// <summary>
    /// Set true by DragUpDateWall and MoveFineTuningWall. DragEndWall reloads walls, doors,
    /// windows, points and 3D walls only when it is true, then resets it to false.
    /// </summary>
    [HideInInspector]
    public bool isDrag = false;
    /// <summary>
    /// 墙体另一端 x , z , y
    /// </summary>
    private Vector3 currentWallVs;

    /// <summary>
    /// Wall-drag helper. MarkCurrentWall is called when a wall drag begins, Intersect computes new
    /// endpoints during the drag, and EndDragWall finalizes the drag in DragEndWall.
    /// </summary>
    [HideInInspector]
    public Athena2DFingerScript athena2DFingerScript = null;
    /// <summary>
    /// Point-drag helper. SetCurAthenaPoint is called at point drag begin, MarkDragV3 on each
    /// accepted move, and renderPoint(true) at the end when the point moved.
    /// </summary>
    [HideInInspector]
    public Athena2DPointEdit athena2DPointEdit = null;

    /// <summary>
    /// 移动点后暂存 ,临时墙线
    /// </summary>
    GameObject dragWallTempStartLine = null, dragWallTempEndLine = null;
    /// <summary>
    /// The dragged wall's endpoints as they were at drag begin. Temporary lines are drawn from
    /// these old positions to the moving endpoints, so neighbouring walls still look joined while
    /// the wall moves.
    /// </summary>
    private Vector2 dragWallOldStartV2 = Vector2.zero, dragWallOldEndV2 = Vector2.zero;


  



  

    /// <summary>
    /// Creates both helpers here, so they exist before any drag callback can use them.
    /// </summary>
    private void Awake()
    {
        current = this;
        athena2DFingerScript = new Athena2DFingerScript();
        athena2DPointEdit = new Athena2DPointEdit();
    }

    #region 拖动开始，拖动中，拖动结束

    /// <summary>
    /// Entry point for a drag. The object is stored first, because the update and end calls
    /// dispatch on its tag. An object with any tag other than "Point" or "Wall" is stored but gets
    /// no handling; OnDragEnd later clears it. The work uses Input.mousePosition rather than
    /// fingerPos.
    /// </summary>
    public void OnDragBeing(GameObject _currentObj, Vector2 fingerPos,bool isUI = false)
    {
     
        currentObj = _currentObj;
        // The point's GameObject name is its GUID. The DTO is cached in the currentPoint field
        // because DragUpDatePoint, DragEndPoint and the limit checks read it. The right-angle
        // judgement runs before the drag state is set up.
        if (_currentObj.tag == "Point")
        {
            DrawRoomScript.drawRoomScript.WallWithJudgementRightAngle(currentObj);
            currentPoint = ShareMethods.GetPointDataByGUID(currentObj.name);
            DragBeingPoint(isUI);
        }
        else if (_currentObj.tag == "Wall")
        {
            RaycastHit hit;
            // Stores where the mouse hit the wall, in the local space of the lines container.
            // MoveFineTuningWall uses this as the origin of its step. When the ray misses, the
            // value from the previous wall drag stays.
            if (Physics.Raycast(ShareMethods.DiliScreenPointToRay(Input.mousePosition, UICamera.mainCamera), out hit))
            {
                currentWallVs = GlobalObject.lines.transform.InverseTransformPoint(hit.point);
            }
            DragBeginWall(isUI);
        }
    }
    //拖动中
    public void OnDragUpDate(Vector2 fingerPos)
    {
        // Guard: with no begun drag there is nothing to move.
        if (currentObj == null) return;

        if (currentObj.tag == "Point")
        {
            DragUpDatePoint();
        }
        else if (currentObj.tag == "Wall")
        {
            DragUpDateWall();
        }
    }

    //拖动结束
    public void OnDragEnd(Vector2 fingerPos, bool isUI = false)
    {
        if (currentObj == null) return;

        if (currentObj.tag == "Point")
        {
            DragEndPoint();
        }
        else if (currentObj.tag == "Wall")
        {
            DragEndWall(isUI, true);
        }
        // Clearing the object makes later update and end calls do nothing until the next
        // OnDragBeing.
        currentObj = null;
    }
    #endregion

    // 在开始时保存挂墙信息
    void dragBeginSaveOldProPointData(string pointGUID, string wallGUID)
    {
        // Reuses the list between drags; the first call creates it.
        if (allguashiDics != null)
        {
            allguashiDics.Clear();
        }
        else
        {
            allguashiDics = new List<DragBeginWallProDto>();
        }

        Dictionary<string, RoomWallDto> wallDic = ShareMethods.currentProgramData.getWallDic();

        Dictionary<string, RoomPointDto> pointDic = ShareMethods.currentProgramData.getPointDic();
        for (int i = 0; i < ShareMethods.currentProgramData.RoomProductDtoList.Count; i++)
        {
            RoomProductDto p = ShareMethods.currentProgramData.RoomProductDtoList[i];
            if (p == null || p.DeleteStatus == 1) continue;
            // Skips deleted products and products whose wall GUID is null or missing from the
            // dictionary, so the wall lookup below cannot fail.
            if (p.wallGUID == null || !wallDic.ContainsKey(p.wallGUID)) continue;

            // With a wall GUID, only products on that exact wall are kept.
            if (!string.IsNullOrEmpty(wallGUID))
            {
                if (p.wallGUID != wallGUID)
                {
                    continue;
                }
            }
            RoomWallDto wall = wallDic[p.wallGUID];
            // The wall's two point GUIDs must exist, because both points are read below.
            if (!pointDic.ContainsKey(wall.BeginPointGUID) || !pointDic.ContainsKey(wall.EndPointGUID)) continue;

            // With a point GUID, only walls that touch the dragged point are kept. When both
            // filters are null, products on every wall are saved.
            if (!string.IsNullOrEmpty(pointGUID))
            {
                //不对点线关系
                if (wall.BeginPointGUID != pointGUID && wall.EndPointGUID != pointGUID)
                    continue;
            }

            RoomPointDto bPoint = pointDic[wall.BeginPointGUID];
            RoomPointDto ePoint = pointDic[wall.EndPointGUID];

            // A product coordinate is stored as "x_y". The two parts are parsed into the product's
            // 2D position.
            string[] vs = p.coordinate.Split('_');
            Vector2 productPos = new Vector2(DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(vs[0]), DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(vs[1]));

            DragBeginWallProDto guashiDto = new DragBeginWallProDto();
            guashiDto.roomPro = p;

            //获取墙所在的内侧 外侧

            //内侧(没有弧度的点，刚开始都是直线)
            RoomDto rM = null;
            RoomDto rN = null;
            //外侧（没有弧度的点，刚开始都是直线）
            ShareMethods.Get2DWallMeshInRoom(wall, out rM, out rN, 0);
            // Records which of the wall's two side rooms the product belongs to. If the product's
            // room matches neither, inWallMeshARoom keeps the default value of a new
            // DragBeginWallProDto.
            if (rM != null && rM.gUID == p.RoomDtoGuid)
            {
                guashiDto.inWallMeshARoom = true;
            }
            else if (rN != null && rN.gUID == p.RoomDtoGuid)
            {
                guashiDto.inWallMeshARoom = false;
            }

            bool result = false;
            // Foot of the perpendicular from the product onto the line through the wall's begin
            // and end points. Both margins are measured from this point.
            Vector2 vr = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(bPoint.MyV2(), ePoint.MyV2(), productPos, out result);

            guashiDto.marginBP = Vector2.Distance(vr, bPoint.MyV2());
            guashiDto.marginWall = Vector2.Distance(vr, productPos);
            allguashiDics.Add(guashiDto);
        }
        // The dictionaries are cleared after the loop, once both lookups are done.
        wallDic.Clear();
        pointDic.Clear();
    }
    //拖动结束时设置挂墙空间
    void dragEndSetProPointData()
    {
        // Nothing was saved, for example a drag with no wall-hung products, so there is nothing to
        // place again.
        if (allguashiDics == null || allguashiDics.Count <= 0)
            return;

        Dictionary<string, RoomWallDto> wallDic = ShareMethods.currentProgramData.getWallDic();
        Dictionary<string, RoomPointDto> pointDic = ShareMethods.currentProgramData.getPointDic();
        foreach (DragBeginWallProDto dto in allguashiDics)
        {
            RoomProductDto roomProduct = dto.roomPro;
            // The product may have lost its wall, or the wall may be gone after the rebuild; such
            // products keep their old data.
            if (string.IsNullOrEmpty(roomProduct.wallGUID) || !wallDic.ContainsKey(roomProduct.wallGUID))
                continue;

            RoomWallDto wall = wallDic[roomProduct.wallGUID];
            if (!pointDic.ContainsKey(wall.BeginPointGUID))
                continue;

            RoomPointDto Bpoint = pointDic[wall.BeginPointGUID];
            //设置距离墙线起点的X,Y 坐标

            Vector2 productPos = ShareMethods.GetDisStartPointLocation(roomProduct.wallGUID, dto.marginBP);
            // A NaN position from GetDisStartPointLocation skips the product, so its coordinate,
            // room and angle all stay unchanged.
            if (float.IsNaN(productPos.x) || float.IsNaN(productPos.y))
                continue;

            RoomDto rM = null;
            RoomDto rN = null;
            ShareMethods.Get2DWallMeshInRoom(wall, out rM, out rN, 0.0f);

            Vector2[] vArr = DrawRoomScript.drawRoomScript.shareMathD.getp(Bpoint.MyV2(), productPos, dto.marginWall);
            // The side room is read again from the new geometry. When the saved side has no room
            // now, the coordinate and room GUID stay as they were, but the angle below is still
            // rewritten.
            if (rM != null && dto.inWallMeshARoom)
            {
                if (!float.IsNaN(vArr[2].x) && !float.IsNaN(vArr[2].y) && !float.IsNaN(vArr[3].x) && !float.IsNaN(vArr[3].y))
                {
                    // Written back in the same "x_y" form that dragBeginSaveOldProPointData
                    // parses.
                    roomProduct.coordinate = vArr[2].x.ToString() + "_" + vArr[2].y.ToString();
                    roomProduct.RoomDtoGuid = rM.gUID;
                }
            }
            else if (rN != null && !dto.inWallMeshARoom)
            {
                if (!float.IsNaN(vArr[0].x) && !float.IsNaN(vArr[0].y) && !float.IsNaN(vArr[1].x) && !float.IsNaN(vArr[1].y))
                {
                    roomProduct.coordinate = vArr[1].x.ToString() + "_" + vArr[1].y.ToString();
                    roomProduct.RoomDtoGuid = rN.gUID;
                }
            }

            
            // The product's angle is the direction from the wall's begin point to the new base
            // point. It is set for every product that passed the earlier skips.
            roomProduct.angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(Bpoint.MyV2(), productPos);
        }
        wallDic.Clear();
        pointDic.Clear();

        // Empties the saved data, so a later end call with no matching begin places nothing.
        allguashiDics.Clear();//清空数据
    }

    /// <summary>
    /// 拖动Point-开始
    /// </summary>
    void DragBeingPoint(bool isUI)
    {
        if (currentObj == null) return;

        ShareMethods.shareMethods.AddLogStrMessage("DragBeingPoint isUI =" + isUI);
        //如果有选中墙
        if (DrawRoomScript.drawRoomScript.currentChooseWall != null)
        {
            //如果显影状态
            if (DrawRoomScript.drawRoomScript.facsimileState)
            {
                // With ProviderVersion 2 the wall is tinted through its UITexture; otherwise
                // through its Renderer material. A missing component leaves the colour unchanged.
                if (ShareMethods.currentProgramData.ProviderVersion == 2)
                {
                    if (DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<UITexture>() != null)
                    {
                        DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.facsimileWallColor;
                    }
                }
                else
                {
                    if (DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<Renderer>() != null)
                    {
                        DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.facsimileWallColor;
                    }
                }


            }
            else
            {
                if (ShareMethods.currentProgramData.ProviderVersion == 2)
                {
                    if (DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<UITexture>() != null)
                    {
                        DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.defaultWallColor;
                    }
                }
                else
                {
                    if (DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<Renderer>() != null)
                    {
                        DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
                    }
                }
            }
            // Resets the selected wall's "BOX" child collider to a y size of 30 and a z size of 0.
            // The x size is kept.
            GameObject boxObj = ShareMethods.GetSubGameObjectBySubName(DrawRoomScript.drawRoomScript.currentChooseWall, "BOX");
            if (boxObj != null)
            {
                BoxCollider box = boxObj.GetComponent<BoxCollider>();
                if (box != null)
                {
                    box.size = new Vector3(box.size.x, 30, 0f);
                }
                GlobalObject.wallChooseState.transform.localPosition = new Vector3(100000, 0, 0);
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("DragBeingPoint 11");
        GlobalObject.pointChooseState.transform.localPosition = new Vector3(currentObj.transform.localPosition.x, currentObj.transform.localPosition.y, -10f);
        // Sets the dragged point's collider to 50 by 50 with z -15 while it is held.
        currentObj.GetComponent<BoxCollider>().size = new Vector3(50f, 50, -15f);
        DrawRoomScript.drawRoomScript.currentChoosePoint = currentObj.gameObject;
        DrawRoomScript.drawRoomScript.isFineTuningWallAndPoint = false;
        // Saved before anything moves, so DragEndPoint can measure the full distance of the drag.
        oldPosition = new Vector3(currentObj.transform.localPosition.x, currentObj.transform.localPosition.y, currentObj.transform.localPosition.z);

        // Drags started from UI skip this call.
        if (!isUI)
            CSencesController.Instance.fnTwoClickCloseIOSUI("2");

        ShareMethods.shareMethods.AddLogStrMessage("DragBeingPoint 22");
        DrawRoomScript.drawRoomScript.isMovePointOrWall = true;
        if (currentObj != null)
        {
            // Products must be saved now, while the walls still have their pre-drag geometry.
            // Saving after the first move would record distances from already moved walls.
            dragBeginSaveOldProPointData(currentObj.name, null);
        }

        ShareMethods.isDragWallandPoint = true;
        RoomPointDto currentPoint = ShareMethods.GetPointDataByGUID(currentObj.name);
        athena2DPointEdit.SetCurAthenaPoint(currentObj.name);

        ShareMethods.shareMethods.AddLogStrMessage("DragBeingPoint 33");
        DrawRoomScript.drawRoomScript.magnifierObj.SetActive(true);
        // The magnifier is put under the point's parent at the point's position, with z -200 and
        // unit scale. SetMagnifyCamera may then change the scale to match the house zoom.
        DrawRoomScript.drawRoomScript.magnifierObj.transform.parent = currentObj.transform.parent;
        DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition = new Vector3(currentObj.transform.localPosition.x, currentObj.transform.localPosition.y, -200.0f);
        DrawRoomScript.drawRoomScript.magnifierObj.transform.localScale = new Vector3(1f, 1f, 1f);
        ShareMethods.shareMethods.AddLogStrMessage("DragBeingPoint 55");

        // On phones the top panel's magnifier view is switched on. DragEndPoint switches it off
        // again.
        if (ShareMethods.curDeviceType == MyDeviceType.Android || ShareMethods.curDeviceType == MyDeviceType.iPhone)
            MobileUIManager.GetWindow<MobileTopBtnPanel>().BigShowCtl(true);

        SetMagnifyCamera();

        DrawRoomScript.drawRoomScript.MovePointBegin(currentObj.gameObject);
        ShareMethods.shareMethods.AddLogStrMessage("drag2d point fnPressDoing begin begin");

        // Done last, after MovePointBegin has prepared the move in DrawRoomScript.
        DrawRoomScript.drawRoomScript.setCurCheckPointOverlapRelationPoints();
    }
    /// <summary>
    /// 开始放大镜z
    /// </summary>
    public void SetMagnifyCamera()
    {
        if (DrawRoomScript.drawRoomScript.magnifierObj.transform.parent.gameObject == GlobalObject.points)
        {
            Vector3 houseScale = GlobalObject.houseAnchor.transform.localScale;
            float magnifierScale;
            // Only the x scale chooses between the base factor of 1 and 1.5, but each axis is
            // divided by its own scale.
            if (houseScale.x < 1)
                magnifierScale = 1;
            else
                magnifierScale = 1.5f;
            Vector3 magnifierObjScale = new Vector3(magnifierScale / houseScale.x, magnifierScale / houseScale.y, magnifierScale / houseScale.z);
            DrawRoomScript.drawRoomScript.magnifierObj.transform.localScale = magnifierObjScale;
        }

        Vector3 bigPoint1, bigPoint2;
        bigPoint1 = bigPoint2 = new Vector3(0, 0, 0);
        // The mobile markers' positions are used as screen points directly. On desktop, the marker
        // objects are projected through the UI camera.
        if (ShareMethods.curDeviceType == MyDeviceType.Android || ShareMethods.curDeviceType == MyDeviceType.iPhone)
        {
            bigPoint1 = MobileUIManager.GetWindow<MobileTopBtnPanel>().BigShowpoint1.transform.position;
            bigPoint2 = MobileUIManager.GetWindow<MobileTopBtnPanel>().BigShowpoint2.transform.position;
        }
        else
        {
            bigPoint1 = UICamera.mainCamera.WorldToScreenPoint(DrawRoomScript.drawRoomScript.MagnifyPoint1.transform.position);
            bigPoint2 = UICamera.mainCamera.WorldToScreenPoint(DrawRoomScript.drawRoomScript.MagnifyPoint2.transform.position);
 
        }

        float pixerelectW = bigPoint1.x;
        float pixerelectH = bigPoint1.y;
        float pixerelectWidth = bigPoint2.x - bigPoint1.x;
        float pixerelectHeight = bigPoint2.y - bigPoint1.y;

        DrawRoomScript.drawRoomScript.magnifyCamera.pixelRect = new Rect(pixerelectW, pixerelectH, pixerelectWidth, pixerelectHeight);   
    }

    /// <summary>
    /// 拖动Point-结束
    /// </summary>
    void DragEndPoint()
    {
        DrawRoomScript.drawRoomScript.magnifierObj.SetActive(false);

        if (ShareMethods.curDeviceType == MyDeviceType.Android || ShareMethods.curDeviceType == MyDeviceType.iPhone)
            MobileUIManager.GetWindow<MobileTopBtnPanel>().BigShowCtl(false);

        DrawRoomScript.drawRoomScript.isMovePointOrWall = false;

        DrawRoomScript.drawRoomScript.RemoveFollowMouseGObjAndLine();
        // A move shorter than 1 unit counts as a click. It adds no undo entry and causes no
        // rebuild.
        if (Vector3.Distance(oldPosition, currentObj.transform.localPosition) >= 1)
        {
            // The JSON for the undo entry is read before WallToWall and the room rebuild below.
            string dephJson = DrawHouseV2SenseController.Instance.AthenaJsonStr;
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.drawHouseV2InsertUndoAndRedo(UndoOrRedoType.MovePoint, null, null, dephJson, null);

            athena2DPointEdit.renderPoint(true);
            List<AthenaWall> aList = new List<AthenaWall>();
            List<string> strList = new List<string>();
            // Collects every wall that touches the moved point. strList holds GUIDs already added,
            // so each wall is added once.
            if (currentPoint != null)
            {
                AthenaPoint ap = AthenaPoint.getAthenaPointByGUID(currentPoint.gUID);
                if (ap != null)
                {
                    foreach (AthenaWall aw in ap.getRelationWalls(false))
                    {
                        if (!strList.Contains(aw.GUID))
                        {
                            aList.Add(aw);
                            strList.Add(aw.GUID);
                        }
                    }
                }
            }
            if (aList.Count > 0)
            {
                // Walks backward from the last wall found so far. Walls appended during the loop
                // have higher indexes and are not visited, so the set grows by exactly one ring.
                // Example: point P with walls P-Q and P-R also adds the other walls at Q and at R.
                for (int counti = aList.Count - 1; counti >= 0; counti--)
                {
                    AthenaWall aw = aList[counti];

                    // Takes the wall's endpoint that is not the dragged point. The begin point is
                    // checked first; the end point is used only when the begin point is null or is
                    // the dragged point.
                    if (aw.StartingPointData != null && aw.StartingPointData.GUID != currentPoint.gUID)
                    {
                        foreach (AthenaWall awn in aw.StartingPointData.getRelationWalls(false))
                        {
                            if (!strList.Contains(awn.GUID))
                            {
                                aList.Add(awn);
                                strList.Add(awn.GUID);
                            }
                        }
                    }
                    else if (aw.EndingPointData != null && aw.EndingPointData.GUID != currentPoint.gUID)
                    {
                        foreach (AthenaWall awn in aw.EndingPointData.getRelationWalls(false))
                        {
                            if (!strList.Contains(awn.GUID))
                            {
                                aList.Add(awn);
                                strList.Add(awn.GUID);
                            }
                        }
                    }
                }
                // Passes only the collected walls. When the dragged point had no walls, the call
                // without arguments is used instead.
                DORBERIX.DrawRect.WallToWall(aList);
            }
            else
            {
                DORBERIX.DrawRect.WallToWall();
            }
            DrawHouseV2SenseController.Instance.CreateRoomDtoByAthenaRoom(true);
            DrawHouseV2SenseController.Instance.DeleteObj();
            DrawHouseImage.current.ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList, false);

            DrawRoomScript.drawRoomScript.ChangeWallCustomImageScale();

            // Called with false after the rebuild has finished.
            ShareMethods.showOrHidden2DRoomPoint(false);
        }

        ShareMethods.shareMethods.AddLogStrMessage("drag2d point fnPressDoing end 33333");
        ShareMethods.isDragWallandPoint = false;
        // Both selection markers are moved to a fixed far position; pointChooseState only in
        // drawing mode.
        GlobalObject.point_choosestate.transform.localPosition = new Vector3(10000, 10000, 10000);
        if (DrawRoomScript.drawRoomScript.isDrawRoom)
        {
            GlobalObject.pointChooseState.transform.localPosition = new Vector3(10000, 10000, 10000);
        }
        CHouse3D.cHouse3D.RefulshWall(false);

        ShareMethods.shareMethods.AddLogStrMessage("drag2d point fnPressDoing end end");

        DrawHouseImage.current.RefreshSuggestionClosingPath(DrawRoomScript.drawRoomScript._lastPoint);

        // Products are placed again after the walls are reloaded, so they use the final wall
        // geometry.
        dragEndSetProPointData();

        WallCenterLineDrawScript.current.clearRealtionAthenaWalls();
    }
    //拖动Point-拖动中
    void DragUpDatePoint()
    {
        Vector3 pos = default(Vector3);
        RaycastHit hit;
        if (Physics.Raycast(ShareMethods.DiliScreenPointToRay(Input.mousePosition, UICamera.mainCamera), out hit))
        {
            pos = GlobalObject.points.transform.InverseTransformPoint(hit.point);
        }


        List<RoomPointDto> otherPoints = null;
        ShareMethods.GetDragPointObtainOtherPoint(currentPoint, out otherPoints);

        bool isOverlap = false;
        foreach (RoomPointDto pp in otherPoints)
        {
            if (pp != null && pp.DeleteStatus != 1)
            {
                //排除吸附点
                if (DrawRoomScript.drawRoomScript.rightAnglePoints != null && DrawRoomScript.drawRoomScript.rightAnglePoints.Contains(pp))
                    continue;

                // The distance test uses only x and y in the points container's space. The first
                // close neighbour ends the search.
                if (Vector2.Distance(new Vector2((float)pp.x, (float)pp.y), new Vector2(pos.x, pos.y)) < PlatformDefaultValue.overlapDifference)
                {
                    isOverlap = true;
                    break;
                }
            }
        }

        Vector3 tempV3 = new Vector3(pos.x, pos.y, currentObj.transform.localPosition.z);

        // The point moves only when both checks pass. DrawRoomScript.IsUserCntrol must also be
        // true.
        if (LimitCurrentPointAngleByV2(new Vector2(pos.x, pos.y)) && !isOverlap)
        {


            LastTargetPos = currentObj.transform.localPosition;
            Vector3 newPos = tempV3 - LastTargetPos;

            if (DrawRoomScript.drawRoomScript.IsUserCntrol)
            {
                // The magnifier follows the point. It is shifted 80 units sideways when the cursor
                // is within 100 pixels of the left or right screen edge. Example: width 1920 and
                // mouse x 1850 gives 1950 > 1920, so the magnifier moves left.
                DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition = new Vector3(currentObj.transform.localPosition.x, currentObj.transform.localPosition.y, -200.0f);

                if (Input.mousePosition.x + 100 > Screen.width)
                {
                    DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition = new Vector3(currentObj.transform.localPosition.x - 80f, currentObj.transform.localPosition.y, -200.0f);
                }
                else if ((Input.mousePosition.x - 100) < 0)
                {
                    DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition = new Vector3(currentObj.transform.localPosition.x + 80f, currentObj.transform.localPosition.y, -200.0f);
                }
                else
                {
                    DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition = new Vector3(currentObj.transform.localPosition.x, currentObj.transform.localPosition.y, -200.0f);
                }

                // Near the top edge the magnifier drops 40 units below the point. It keeps the x
                // chosen above.
                if (Input.mousePosition.y + 100 > Screen.height)
                {
                    DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition = new Vector3(DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition.x, currentObj.transform.localPosition.y - 40f, -200.0f);
                }

                SetMagnifyCamera();

                // The position is applied first. MovePoint and MarkDragV3 then read the new
                // transform to update the connected walls and the helper.
                currentObj.transform.localPosition = new Vector3(pos.x, pos.y, currentObj.transform.localPosition.z);
                DrawRoomScript.drawRoomScript.MovePoint(currentObj, false, true, true);
                athena2DPointEdit.MarkDragV3(currentObj.transform.localPosition.x, currentObj.transform.localPosition.y);
                GlobalObject.point_choosestate.transform.localPosition = new Vector3(currentObj.transform.localPosition.x, currentObj.transform.localPosition.y, -8f);
                GlobalObject.pointChooseState.transform.localPosition = new Vector3(currentObj.transform.localPosition.x, currentObj.transform.localPosition.y, -10f);

                GlobalObject.wall_choosestate.transform.localPosition = new Vector3(10000, 10000, 10000);
            }


        }

    }


    /// <summary>
    /// Moves the point 1 unit in the direction given by "left", "right", "up" or "down". The move
    /// is refused when any other point, excluding the point itself by GUID, would be closer than 25
    /// units. Unlike DragUpDatePoint, no angle check applies. It uses currentObj and currentPoint
    /// from the active selection.
    /// </summary>
    public void MoveFineTuningPoint(string tuningType)
    {
        Vector3 pos = default(Vector3);
        if (tuningType == "left")
        {
            pos = new Vector3(currentObj.transform.localPosition.x - 1f, currentObj.transform.localPosition.y, currentObj.transform.localPosition.z);
        }
        if (tuningType == "right")
        {
            pos = new Vector3(currentObj.transform.localPosition.x + 1f, currentObj.transform.localPosition.y, currentObj.transform.localPosition.z);
        }
        if (tuningType == "up")
        {
            pos = new Vector3(currentObj.transform.localPosition.x, currentObj.transform.localPosition.y + 1f, currentObj.transform.localPosition.z);
        }
        if (tuningType == "down")
        {
            pos = new Vector3(currentObj.transform.localPosition.x, currentObj.transform.localPosition.y - 1f, currentObj.transform.localPosition.z);
        }

        List<RoomPointDto> otherPoints = null;
        ShareMethods.GetDragPointObtainOtherPoint(currentPoint, out otherPoints);
        // Distances are measured in the same local units as the transform, so the 25-unit gap is
        // in plan units.
        foreach (RoomPointDto pp in otherPoints)
        {
            if (pp.gUID != currentObj.name)
                if (Vector2.Distance(new Vector2((float)pp.x, (float)pp.y), (Vector2)pos) < 25f)
                    return;
        }
        currentObj.transform.localPosition = pos;

        LastTargetPos = currentObj.transform.localPosition;
        // MovePoint gets true, false, false here, where DragUpDatePoint passes false, true, true
        // during a drag.
        DrawRoomScript.drawRoomScript.MovePoint(currentObj, true, false,false);
    }
    #region 拖动Wall
    //拖动Wall(开始)
    void DragBeginWall(bool isUI)
    {
        if (!isUI)
            CSencesController.Instance.fnTwoClickCloseIOSUI("2");
   
        ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing begin");

        //如果有选中点
        if (DrawRoomScript.drawRoomScript.currentChoosePoint != null)
        {
            DrawRoomScript.drawRoomScript.clearCurChosePoint();
        }



        ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing begin aaaa");
        //如果有选中墙
        if (DrawRoomScript.drawRoomScript.currentChooseWall != null)
        {
            // If ProviderVersion is 2 but the wall has no UITexture, the Renderer path is used
            // instead. The point path has no such fallback.
            if (DrawRoomScript.drawRoomScript.facsimileState)        //如果显影状态
            {
                if (ShareMethods.currentProgramData.ProviderVersion == 2 && DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<UITexture>() != null)
                {
                    DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.facsimileWallColor;
                }
                else if (DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<Renderer>() != null)
                {
                    DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.facsimileWallColor;
                }
            }
            else
            {
                if (ShareMethods.currentProgramData.ProviderVersion == 2 && DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<UITexture>() != null)
                {
                    DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.defaultWallColor;
                }
                else if (DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<Renderer>() != null)
                {
                    DrawRoomScript.drawRoomScript.currentChooseWall.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
                }
            }
            GameObject boxObj = ShareMethods.GetSubGameObjectBySubName(DrawRoomScript.drawRoomScript.currentChooseWall, "BOX");
            if (boxObj != null)
            {
                BoxCollider box = boxObj.GetComponent<BoxCollider>();
                if (box != null)
                {
                    // The previous wall's "BOX" collider gets y 30 and z -9 here; the point path
                    // uses z 0.
                    box.size = new Vector3(box.size.x, 30, -9f);
                }
            }
            GlobalObject.wallChooseState.transform.localPosition = new Vector3(100000, 0, 0);
        }

        ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing begin bbbb");

        //临时墙体的颜色为淡绿色
        if (ShareMethods.currentProgramData.ProviderVersion == 2 && currentObj != null && currentObj.GetComponent<UITexture>() != null)
        {
            currentObj.GetComponent<UITexture>().color = ShareMethods.shareMethods.WallGreen;
        }
        else if (currentObj != null && currentObj.GetComponent<Renderer>() != null && currentObj.GetComponent<Renderer>().material != null)
        {
            currentObj.GetComponent<Renderer>().material.color = ShareMethods.shareMethods.WallGreen;
        }
        //将选中的墙体保存到全局
        if (currentObj != null)
        {
            DrawRoomScript.drawRoomScript.ChooseWallSetState(currentObj);
            DrawRoomScript.drawRoomScript.currentChooseWall = currentObj;
        }
        ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing begin 111");
        DrawRoomScript.drawRoomScript.isMovePointOrWall = true;
        if (currentObj != null)
        {
            DrawRoomScript.drawRoomScript.MoveWallBegin(currentObj.gameObject);
            // MoveWallBegin runs before the products are saved, and the filter is this wall's GUID
            // alone.
            dragBeginSaveOldProPointData(null, currentObj.name);

        }

        ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing begin 222");


        ShareMethods.isDragWallandPoint = true;

        ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing begin 333");

        DrawRoomScript.drawRoomScript.UnselectedRoom();

        // Must run before the first DragUpDateWall, since Intersect uses the marked wall.
        athena2DFingerScript.MarkCurrentWall(currentObj);

        RoomWallDto rw = ShareMethods.GetWallDataByGUID(currentObj.name);
        RoomPointDto bPoint = null;
        RoomPointDto ePoint = null;
        ShareMethods.GetWallBeginAndEndPoint(rw, out bPoint, out ePoint);
        // Old endpoints are kept only when both points resolve. Otherwise the values from the last
        // wall drag remain.
        if (bPoint != null && ePoint != null)
        {
            dragWallOldStartV2 = bPoint.MyV2();
            dragWallOldEndV2 = ePoint.MyV2();
        }

        ShareMethods.shareMethods.AddLogStrMessage("drag2d wall  fnPressDoing begin begin");
    }

    //拖动Wall(结束)
    public void DragEndWall(bool isUI, bool checkPointToPoint)
    {
        ShareMethods.shareMethods.AddLogStrMessage("DragEndWall start");
        //先清空wall的选中状态
        DrawRoomScript.drawRoomScript.clearWallSelectedStatusGObj();

        string dephJson = DrawHouseV2SenseController.Instance.AthenaJsonStr;
        // Unlike the point path, an undo entry is recorded even when the wall did not move.
        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.drawHouseV2InsertUndoAndRedo(UndoOrRedoType.MoveWall, null, null, dephJson, null);

        athena2DFingerScript.EndDragWall(checkPointToPoint);
        DrawHouseV2SenseController.Instance.CreateRoomDtoByAthenaRoom(true);
        DrawHouseV2SenseController.Instance.DeleteObj();


        // Both isUI cases apply WallGreen. In facsimile state that colour is then replaced by the
        // facsimile wall colour.
        if (currentObj != null)
        {
            if (isUI)
            {
                if (ShareMethods.currentProgramData.ProviderVersion == 2 && currentObj.GetComponent<UITexture>() != null)
                {
                    currentObj.GetComponent<UITexture>().color = ShareMethods.shareMethods.WallGreen;
                }
                else if (currentObj.GetComponent<Renderer>() != null)
                {
                    currentObj.GetComponent<Renderer>().material.color = ShareMethods.shareMethods.WallGreen;
                }
               
            }
            else
            {
                if (ShareMethods.currentProgramData.ProviderVersion == 2 && currentObj.GetComponent<UITexture>() != null)
                {
                    currentObj.GetComponent<UITexture>().color = ShareMethods.shareMethods.WallGreen;
                }
                else if (currentObj.GetComponent<Renderer>() != null)
                {
                    currentObj.GetComponent<Renderer>().material.color = ShareMethods.shareMethods.WallGreen;
                }
                
            }
            if (DrawRoomScript.drawRoomScript.facsimileState)
            {
                if (ShareMethods.currentProgramData.ProviderVersion == 2 && currentObj.GetComponent<UITexture>() != null)
                {
                    currentObj.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.facsimileWallColor;
                }
                else if (currentObj.GetComponent<Renderer>() != null)
                {
                    currentObj.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.facsimileWallColor;
                }
            }
        }


        ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing end");
        DrawRoomScript.drawRoomScript.isMovePointOrWall = false;
        //对线进行清空
        ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing end  000000");
        DrawRoomScript.drawRoomScript.RemoveFollowMouseGObjAndLine();
        GlobalObject.lineTarget.transform.localPosition = new Vector3(0, 0, 0);


        ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing end  111111");
        // Doors and windows are moved along every wall, not just the dragged one. Point objects
        // are reloaded last.
        if (isDrag)
        {
            DrawHouseImage.current.ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList, false);
            DrawRoomScript.drawRoomScript.ChangeWallCustomImageScale();
            
            foreach (RoomWallDto wALL in ShareMethods.currentProgramData.WallList)
            {
                ShareMethods.RefreshDoorAndWinLocationTo2D(wALL, null, null, null);
            }

            DrawHouseImage.current.ReloadAllPointGObj(true);//重新加载所有点坐标
        }

        

        ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing end 333333333");
        ShareMethods.isDragWallandPoint = false;
        GlobalObject.wall_choosestate.transform.localPosition = new Vector3(10000, 10000, 10000);
        if (isDrag)
        {
            CHouse3D.cHouse3D.RefulshWall(false);
        }
        // Reset after its two uses above, so the next drag starts unmoved.
        isDrag = false;

       

        // Products are placed again after the wall reload, so the new wall positions are used.
        dragEndSetProPointData();


        ShareMethods.shareMethods.AddLogStrMessage("drag2d wall fnPressDoing end end");

        WallCenterLineDrawScript.current.clearRealtionAthenaWalls();

        // On phones, SetFloor runs only while the top panel is in DrawWall mode. On other devices
        // the related walls are refreshed through a coroutine on this component.
        if (ShareMethods.curDeviceType == MyDeviceType.Android || ShareMethods.curDeviceType == MyDeviceType.iPhone)
        {
            if (MobileUIManager.GetWindow<MobileTopBtnPanel>() != null && MobileUIManager.GetWindow<MobileTopBtnPanel>().CurrentOpenType == OpenType.DrawWall)
            {
                ShareMethods.SetFloor(true, OpenType.DrawWall);
            }
        }
        else
        {       
            StartCoroutine(WallCenterLineDrawScript.current.refreshRelationAthenaWalls(null, null, null));
        }
        // Temporary lines are removed last, after the real walls have been rebuilt.
        dragEndClearTempWall();
    }
    //拖动Wall(拖动中)
    void DragUpDateWall()
    {
        if (ShareMethods.shareMethods.isPauseUnity)
            return;

        if (DrawRoomScript.drawRoomScript.isDrawRoom || DrawRoomScript.drawRoomScript.isDrawRectRoom)
            return;
        isDrag = true;


        Vector3 pos = default(Vector3);
        RaycastHit hit;
        if (Physics.Raycast(ShareMethods.DiliScreenPointToRay(Input.mousePosition, UICamera.mainCamera), out hit))
        {
            // On a hit, the follow-mouse object is placed at the world hit point. On a miss, pos
            // stays at the zero vector and Intersect gets (0,0).
            pos = GlobalObject.lines.transform.InverseTransformPoint(hit.point);
            DrawRoomScript.drawRoomScript.followMouseGObj.transform.position = hit.point;
        }


        #region 根据y轴交点

        Vector2 bV = Vector2.zero;
        Vector2 eV = Vector2.zero;
        athena2DFingerScript.Intersect(pos.x, pos.y, out bV, out eV);

        RoomWallDto wall = ShareMethods.GetWallDataByGUID(currentObj.name);

        RoomPointDto bPoint = null;
        RoomPointDto ePoint = null;
        ShareMethods.GetWallBeginAndEndPoint(wall, out bPoint, out ePoint);
        if (bPoint != null && ePoint != null)
        {
            // When IsUserCntrol is false, the frame ends after isDrag is set, and the wall does
            // not move.
            if (!DrawRoomScript.drawRoomScript.IsUserCntrol)
                return;

            DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(bV, eV);
            DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(bPoint.MyV2(), ePoint.MyV2());

            // The wall's geometry carries its position, so the transform is put back to the origin
            // at the wall z depth after the move.
            DrawRoomScript.drawRoomScript.MoveWall_Athena(currentObj.gameObject, bV, eV, true);
            currentObj.transform.localPosition = new Vector3(0f, 0f, (float)PlatformDefaultValue.wallZNum);

            // Temporary lines keep the old joints connected to the moved endpoints.
            dragWallUpdateCreateTempLine(wall, bPoint, ePoint);
        }

        #endregion




    }
    /// <summary>
    /// Destroys the temporary lines. A destroyed Unity object compares equal to null, so the next
    /// wall drag creates fresh lines.
    /// </summary>
    void dragEndClearTempWall()
    {
        if (dragWallTempStartLine != null)
        {
            DestroyObject(dragWallTempStartLine);
        }
        if (dragWallTempEndLine != null)
        {
            DestroyObject(dragWallTempEndLine);
        }
    }
    /// <summary>
    /// 拖动过程中 移动点到墙起始或墙结束 生成临时墙线，确保墙线是一个闭合区域
    /// </summary>
    /// <param name="curWall"></param>
    /// <param name="_bPoint"></param>
    /// <param name="_ePoint"></param>
    void dragWallUpdateCreateTempLine(RoomWallDto curWall, RoomPointDto _bPoint, RoomPointDto _ePoint)
    {
        double wallThickness = 5d;
        // Lines are created once per drag and reused on later frames. They are made children of
        // the lines container from the wall prefab.
        if (dragWallTempStartLine == null && ShareMethods.GetPointAllRelationWalls(_bPoint).Count > 1)
        {
            dragWallTempStartLine = NGUITools.AddChild(GlobalObject.lines, DrawRoomScript.drawRoomScript.wallPrefab);
            dragWallTempStartLine.name = "dragWallTempStartLine";
        }
        if (dragWallTempEndLine == null && ShareMethods.GetPointAllRelationWalls(_ePoint).Count > 1)
        {
            dragWallTempEndLine = NGUITools.AddChild(GlobalObject.lines, DrawRoomScript.drawRoomScript.wallPrefab);
            dragWallTempEndLine.name = "dragWallTempEndLine";
        }



        ///起始点
        List<RoomWallDto> bPointRelationWalls = ShareMethods.GetPointAllRelationWalls(_bPoint);
        if (bPointRelationWalls.Count > 1)
        {
            foreach (RoomWallDto w in bPointRelationWalls)
            {
                // The dragged wall itself is skipped, since its thickness should not set the
                // joint's width.
                if (w == curWall)
                    continue;

                if (DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(w.MyBPV2(), w.MyEPV2(), dragWallOldStartV2))
                {
                    wallThickness = w.thickness;
                    break;
                }
            }
            // Example: an old begin point at (0,0) that now sits at (0,10) gives a line from (0,0)
            // to (0,10) as thick as the neighbouring wall.
            createTempLine(dragWallTempStartLine, wallThickness, dragWallOldStartV2, _bPoint.MyV2());
        }


        ///结束点
        List<RoomWallDto> ePointRelationWalls = ShareMethods.GetPointAllRelationWalls(_ePoint);
        if (ePointRelationWalls.Count > 1)
        {
            foreach (RoomWallDto w in ePointRelationWalls)
            {
                if (w == curWall)
                    continue;

                if (DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(w.MyBPV2(), w.MyEPV2(), dragWallOldEndV2))
                {
                    wallThickness = w.thickness;
                    break;
                }
            }
            createTempLine(dragWallTempEndLine, wallThickness, dragWallOldEndV2, _ePoint.MyV2());
        }
    }

    /// <summary>
    /// 创建临时线
    /// </summary>
    public void createTempLine(GameObject tempGObj, double wallThickness, Vector2 startV2, Vector2 endV2)
    {
        Vector2[] ps = DrawRoomScript.drawRoomScript.shareMathD.getp(startV2, endV2, (float)wallThickness);
        double lineDis = DrawRoomScript.drawRoomScript.shareMathD.GetLineDistanceByDoubleNum(startV2.x, startV2.y, endV2.x, endV2.y);
        if (Vector2.Distance(startV2, endV2) > 5.0f)
        {
            tempGObj.SetActive(true);
            DrawHouseImage.current.changeWallGobjMesh(tempGObj, null, ps, startV2, endV2, wallThickness, lineDis, true, false);
        }
        else
        {
            tempGObj.SetActive(false);
        }

    }


    /// <summary>
    /// Moves the selected wall 10 units and commits at once. The wall's angle is truncated to an
    /// int and made positive. An angle under 45, between 135 and 225, or over 315 counts as
    /// horizontal; anything else, including exactly 45, 135, 225 or 315, counts as vertical.
    /// Horizontal walls react only to "up" and "down", vertical walls only to "left" and "right".
    /// Example: angle 30 with "up" adds 10 to y, while "left" leaves the step at zero.
    /// </summary>
    public void MoveFineTuningWall(string tuningType)
    {
        if (currentObj == null) return;
        if (!DrawRoomScript.drawRoomScript.IsUserCntrol)
        {
            return;
        }

        string gOID = currentObj.name;
        int wallAngle = Mathf.Abs((int)ShareMethods.GetWallAngle(null, gOID));
        bool isChuizhi = false;
        if ((wallAngle < 45) || (wallAngle < 225 && wallAngle > 135) || wallAngle > 315)
        {
            isChuizhi = false;
        }
        else
        {
            isChuizhi = true;
        }
        isDrag = true;
        // The step is measured from the hit point saved when the wall drag began. The difference
        // computed below is just the step itself, for example (0,10).
        LastTargetPos = currentWallVs;
        Vector3 pos = LastTargetPos;
        int distance = 10;
        if (tuningType == "left")
        {
            if (isChuizhi)
            {
                pos = new Vector3(LastTargetPos.x - distance, LastTargetPos.y, LastTargetPos.z);
            }
        }
        if (tuningType == "right")
        {
            if (isChuizhi)
            {
                pos = new Vector3(LastTargetPos.x + distance, LastTargetPos.y, LastTargetPos.z);
            }
        }
        if (tuningType == "up")
        {
            if (!isChuizhi)
            {
                pos = new Vector3(LastTargetPos.x, LastTargetPos.y + distance, LastTargetPos.z);
            }
        }
        if (tuningType == "down")
        {
            if (!isChuizhi)
            {
                pos = new Vector3(LastTargetPos.x, LastTargetPos.y - distance, LastTargetPos.z);
            }
        }
        CurTargetPos = pos;
        RoomWallDto wall = ShareMethods.GetWallDataByGUID(gOID);
        RoomPointDto bPoint = null;
        RoomPointDto ePoint = null;
        ShareMethods.GetWallBeginAndEndPoint(wall, out bPoint, out ePoint);

        if (bPoint == null || ePoint == null)
        {
            return;
        }


        Vector3 newPos = CurTargetPos - LastTargetPos;
        // Both endpoints shift by the step. Their midpoint becomes the follow-mouse position and
        // the reference passed to Intersect.
        float x1 = (float)bPoint.x + newPos.x;
        float y1 = (float)bPoint.y + newPos.y;
        float x2 = (float)ePoint.x + newPos.x;
        float y2 = (float)ePoint.y + newPos.y;
        Vector2 fingerPos = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(new Vector2(x1, y1), new Vector2(x2, y2));
        DrawRoomScript.drawRoomScript.followMouseGObj.transform.localPosition = fingerPos;

        isDrag = true;

        #region 根据y轴交点


        Vector2 bV = Vector2.zero;
        Vector2 eV = Vector2.zero;
        // A wall whose two endpoints belong to no other wall is moved directly, through its points
        // and the helper's drag points. A connected wall goes through Intersect, so the walls
        // joined to it adjust.
        if (ShareMethods.GetPointAllRelationWalls(bPoint).Count == 1 && ShareMethods.GetPointAllRelationWalls(ePoint).Count == 1)
        {
            bV = new Vector2(x1, y1);
            eV = new Vector2(x2, y2);
            AthenaPoint abPoint = AthenaPoint.getAthenaPointByGUID(bPoint.gUID);
            if (abPoint != null)
            {
                abPoint.SetPointByXY(bV.x, bV.y);
            }
            AthenaPoint aePoint = AthenaPoint.getAthenaPointByGUID(ePoint.gUID);
            if (aePoint != null)
            {
                aePoint.SetPointByXY(eV.x, eV.y);
            }

            athena2DFingerScript.setDragStartAndEndPoint(bV, eV);

        }
        else
        {
            athena2DFingerScript.Intersect(fingerPos.x, fingerPos.y, out bV, out eV);
        }

        DrawRoomScript.drawRoomScript.MoveWall_Athena(currentObj.gameObject, bV, eV, false);
        currentObj.transform.localPosition = new Vector3(0f, 0f, (float)PlatformDefaultValue.wallZNum);
        #endregion

        // Commits right away. DragEndWall reloads the walls, so the wall's GameObject may be
        // replaced.
        DragEndWall(false, true);

        // Finds the wall whose endpoints match bV and eV within 0.01, in either order, and selects
        // its GameObject again. If none matches, currentObj keeps the old reference.
        foreach (RoomWallDto wi in ShareMethods.currentProgramData.WallList)
        {
            if (wi == null || wi.DeleteStatus == 1) continue;
            RoomPointDto bp = null;
            RoomPointDto ep = null;
            ShareMethods.GetWallBeginAndEndPoint(wi, out bp, out ep);
            if (bp != null && ep != null)
            {
                if (Vector2.Distance(bp.MyV2(), bV) < 0.01f && Vector2.Distance(ep.MyV2(), eV) < 0.01f)
                {
                    currentObj = ShareMethods.GetWallGObj(wi);
                    break;
                }
                else if (Vector2.Distance(ep.MyV2(), bV) < 0.01f && Vector2.Distance(bp.MyV2(), eV) < 0.01f)
                {
                    currentObj = ShareMethods.GetWallGObj(wi);
                    break;
                }
            }
        }
        DrawRoomScript.drawRoomScript.currentChooseWall = currentObj;
    }
    /// <summary>
    /// Position check for a point drag. With two or more neighbours, it computes shareMathD.Angle
    /// from the candidate position, the first neighbour and each later neighbour. The check fails
    /// as soon as an absolute value is below twolineAngle. With fewer than two neighbours, no point
    /// data or a null first neighbour, it passes. Neighbours in rightAnglePoints are skipped.
    /// </summary>
    private bool LimitCurrentPointAngleByV2(Vector2 centerV2)
    {
        //是否符合位置限制条件
        bool isConditionLimit = true;
        if (currentObj == null)
            return isConditionLimit;

        RoomPointDto currentPoint = ShareMethods.GetPointDataByGUID(currentObj.name);
        if (currentPoint == null)
            return isConditionLimit;

        List<RoomPointDto> otherPoints = new List<RoomPointDto>();
        ShareMethods.GetDragPointObtainOtherPoint(currentPoint, out otherPoints);

        if (otherPoints.Count >= 2)
        {
            RoomPointDto nextPoint1 = otherPoints[0];
            if (nextPoint1 == null) return isConditionLimit;
            Vector2 tempV2 = new Vector2((float)nextPoint1.x, (float)nextPoint1.y);
            for (int i = 1; i < otherPoints.Count; i++)
            {
                RoomPointDto pp = otherPoints[i];
                // The dragged point itself is left out by GUID.
                if (pp != null && pp.gUID != currentObj.name)
                {
                    //排除吸附点
                    if (DrawRoomScript.drawRoomScript.rightAnglePoints != null && DrawRoomScript.drawRoomScript.rightAnglePoints.Contains(pp))
                        continue;

                    Vector2 tempV22 = new Vector2((float)pp.x, (float)pp.y);

                    if (Mathf.Abs(DrawRoomScript.drawRoomScript.shareMathD.Angle(centerV2, tempV2, tempV22)) < DrawRoomScript.drawRoomScript.shareMathD.twolineAngle)
                    {
                        isConditionLimit = false;
                        break;
                    }

                }
            }
        }

        return isConditionLimit;
    }
    /// <summary>
    /// 限制当前点和相关点的角度
    /// </summary>
    /// <returns></returns>
    bool LimitCurrentPointAngle(RoomPointDto currentPoint, bool isDrags)
    {
        //获取当前点的周边点
        List<RoomPointDto> otherPoints = new List<RoomPointDto>();
        ShareMethods.GetDragPointObtainOtherPoint(currentPoint, out otherPoints);

        //获取其他点
        Vector3 newV2;
        if (isDrags)
        {
            Vector3 mousePosition = default(Vector3);
            RaycastHit hit;
            // A missed ray leaves the candidate at the zero vector.
            if (Physics.Raycast(ShareMethods.DiliScreenPointToRay(Input.mousePosition, UICamera.mainCamera), out hit))
            {
                mousePosition = GlobalObject.points.transform.InverseTransformPoint(hit.point);
            }
            newV2 = mousePosition;
        }
        else
        {
            newV2 = CurTargetPos;
        }




        foreach (RoomPointDto pp in otherPoints)
        {
            if (pp != null && pp.DeleteStatus != 1)
            {
                foreach (RoomWallDto w in ShareMethods.currentProgramData.WallList)
                {
                    if (w != null && w.DeleteStatus != 1)
                    {
                        if (pp.gUID == w.BeginPointGUID)
                        {
                            RoomPointDto start = null;
                            RoomPointDto end = null;
                            // Walls that touch the dragged point leave start or end null and are
                            // skipped.
                            foreach (RoomPointDto rp in ShareMethods.currentProgramData.PointList)
                            {
                                if (rp != null && rp.DeleteStatus != 1)
                                {

                                    // Here the wall's begin point goes into end and its end point
                                    // into start. The next branch does the reverse, so in both
                                    // cases end holds the neighbour pp, and Angle always gets the
                                    // neighbour as its first argument.
                                    if (rp.gUID == w.BeginPointGUID && rp.gUID != currentPoint.gUID)
                                    {
                                        end = rp;
                                    }
                                    if (rp.gUID == w.EndPointGUID && rp.gUID != currentPoint.gUID)
                                    {
                                        start = rp;
                                    }
                                }
                            }
                            if (start != null && end != null)
                            {
                                if (DrawRoomScript.drawRoomScript.shareMathD.Angle(new Vector2((float)end.x, (float)end.y), new Vector2((float)start.x, (float)start.y), new Vector2(newV2.x, newV2.y)) < DrawRoomScript.drawRoomScript.shareMathD.twolineAngle)
                                {
                                    return false;
                                }
                            }
                        }
                        if (pp.gUID == w.EndPointGUID)
                        {
                            RoomPointDto start = null;
                            RoomPointDto end = null;
                            foreach (RoomPointDto rp in ShareMethods.currentProgramData.PointList)
                            {
                                if (rp != null && rp.DeleteStatus != 1)
                                {

                                    if (rp.gUID == w.EndPointGUID && rp.gUID != currentPoint.gUID)
                                    {
                                        end = rp;
                                    }
                                    if (rp.gUID == w.BeginPointGUID && rp.gUID != currentPoint.gUID)
                                    {
                                        start = rp;
                                    }
                                }
                            }
                            if (start != null && end != null)
                            {
                                if (DrawRoomScript.drawRoomScript.shareMathD.Angle(new Vector2((float)end.x, (float)end.y), new Vector2((float)start.x, (float)start.y), new Vector2(newV2.x, newV2.y)) < DrawRoomScript.drawRoomScript.shareMathD.twolineAngle)
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
            }
        }
        return true;
    }
    /// <summary>
    /// Crossing check for a moved point. For each live wall it takes the foot of the perpendicular
    /// from the point's current position. For each live neighbour that is not an endpoint of that
    /// wall, it tests whether the segment from the neighbour to the candidate crosses the wall. A
    /// crossing fails the check. The candidate is the mouse raycast while dragging, otherwise
    /// LastTargetPos.
    /// </summary>
    private bool LimitCurrentPointIntersection(bool isDrags)
    {
        Vector3 newV2;
        if (isDrags)
        {
            Vector3 mousePosition = default(Vector3);
            RaycastHit hit;
            if (Physics.Raycast(ShareMethods.DiliScreenPointToRay(Input.mousePosition, UICamera.mainCamera), out hit))
            {
                mousePosition = GlobalObject.points.transform.InverseTransformPoint(hit.point);
            }
            newV2 = mousePosition;
        }
        else
        {
            newV2 = LastTargetPos;
        }
        List<RoomPointDto> otherPoints = new List<RoomPointDto>();
        ShareMethods.GetDragPointObtainOtherPoint(currentPoint, out otherPoints);

        foreach (RoomWallDto w in ShareMethods.currentProgramData.WallList)
        {
            if (w != null && w.DeleteStatus != 1)
            {
                RoomPointDto bp = null;
                RoomPointDto ep = null;
                ShareMethods.GetWallBeginAndEndPoint(w, out bp, out ep);
                if (bp != null && ep != null)
                {
                    bool isZC = false;
                    Vector2 vrs = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(new Vector2((float)bp.x, (float)bp.y), new Vector2((float)ep.x, (float)ep.y), new Vector2(currentObj.transform.localPosition.x, currentObj.transform.localPosition.y), out isZC);
                    foreach (RoomPointDto p in otherPoints)
                    {
                        if (p != null && p.DeleteStatus != 1)
                        {
                            //排除墙起点或终点
                            if (bp.gUID == p.gUID || ep.gUID == p.gUID)
                                continue;

                            // The crossing test runs only when the point is not already on the
                            // wall, meaning its foot lies more than 1 unit away in x or in y.
                            if (Mathf.Abs(vrs.x - currentObj.transform.localPosition.x) > 1f || Mathf.Abs(vrs.y - currentObj.transform.localPosition.y) > 1f)
                            if (DrawRoomScript.drawRoomScript.shareMathD.CheckLineIntersection(new Vector2((float)bp.x, (float)bp.y), new Vector2((float)ep.x, (float)ep.y), new Vector2((float)p.x, (float)p.y), new Vector2(newV2.x, newV2.y)))
                            {
                                // With a single neighbour and a candidate within twice
                                // twolineAngle of the foot, the point is first moved onto the wall
                                // at the foot. It still returns false.
                                if (otherPoints.Count == 1 && DrawRoomScript.drawRoomScript.shareMathD.DistanceLine(vrs, newV2) < DrawRoomScript.drawRoomScript.shareMathD.twolineAngle * 2)
                                {
                                    currentObj.transform.localPosition = new Vector3(vrs.x, vrs.y, currentObj.transform.localPosition.z);
                                }
                                return false;
                            }
                        }
                    }

                }
            }
        }

        return true;
    }
    #endregion
}
