/*
 * Handles wall marks, comments and the switch into decoration mode for a room-drawing canvas whose
 * drawing engine is reached through AccurateDrawCreateGObj.current. A mark drag runs
 * MarkDragBegin, MarkDragUpDate and MarkDragEnd, which pass screen positions to DragProductToU3D
 * and share the parsed mark in curAddMarkData between the first and last call. addWallMark snaps a
 * drop onto the hit wall, keeps the mark inside the wall ends, sets its height by type and asks
 * the engine to add it, re-rendering on success. EnterDecoration is a coroutine that saves,
 * serialises the engine, reloads it and reassigns GUIDs, then rebuilds door, window and opening
 * DTOs through CreateRoomWallDoorWinHoleByGaiaData before creating their 2D objects. The GUID
 * lookups scan the engine's current result on every call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GaiaDrawingEnginee;
using GaiaDrawingEnginee.ActionResults;
using GaiaDrawingEnginee.Attachment;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 户型（房间）画布里的一部分方法，包括加墙面标识，其它方法
/// </summary>
public partial class AccurateDrawShareMathods : MonoBehaviour
{
    #region 各种标识类型的处理

    /// <summary>
    /// 添加备注
    /// </summary>
    /// <param name="markData"></param>
    /// <param name="V3"></param>
    public void addComment(AddMarkData markData, Vector3 V3)
    {
        // markData is not read here; the fixed prompt text becomes the comment's first content,
        // and only the current room receives it.
        GaiaRoom curRoom = AccurateDrawCreateGObj.current.getCurRoom();
        // The comment anchor sits 100 units further along z than the clicked point, which is used
        // as the target.
        if(AccurateDrawCreateGObj.current.drawingEnginee.AddComment(curRoom, "点击添加备注内容，点击添加备注内容，点击添加备注内容，点击添加备注内容", new Vector3(V3.x, V3.y, V3.z + 100), V3).IsSuccess)
        {
            // Only a successful engine result re-renders the current room; on failure the method
            // does nothing more.
            AccurateDrawCreateGObj.current.RenderCurrentRoom();
        }
    }


    /// <summary>
    /// 添加墙面标识
    /// </summary>
    /// <param name="markData"></param>
    /// <param name="V3"></param>
    public void addWallMark(AddMarkData markData, Vector3 V3, GameObject hitGobj)
    {
        bool isDragBeam = false;

        // A drop that hits nothing, or anything not tagged Wall, tells the scene the mark was not
        // added and returns.
        if (hitGobj == null)
        {
            CSencesController.Instance.fnDragMarkDontAdd(true);
            return;
        }
        // fnDragMarkDontAdd(false) only means the drop hit a wall; the attachment check below can
        // still report true and reject the mark.
        if (hitGobj.CompareTag("Wall"))
        {
            CSencesController.Instance.fnDragMarkDontAdd(false);
        }
        else
        {
            CSencesController.Instance.fnDragMarkDontAdd(true);
            return;
        }

        // The wall GameObject's transform name is used as the engine wall GUID;
        // GetGaiaWallByWallGUID returns null when no wall matches.
        GaiaWall hitWall = current.GetGaiaWallByWallGUID(hitGobj.transform.name);
        // Walls that already carry doors, windows or openings refuse new marks.
        if (hitWall.GetDoubleFaceAttachments().Count > 0 && hitWall.GetDoubleFaceAttachments() != null)
        {
            CSencesController.Instance.fnDragMarkDontAdd(true);
            return;
        }
        // Length, Width and Height are copied from markData; Height is replaced further down for
        // columns and flues, and Length drives both the end clamp and the corner threshold.
        Specification3 markSpecification = new Specification3
        {
            Height = markData.Height,
            Width = markData.Width,
            Length = markData.Length,
        };

        // isDragBeam is fixed to false, so beams always go through the general wall-mark branch
        // below.
        if (isDragBeam) //房梁，由于房梁在顶部还是底部，以及是否是房梁独立的长宽高goData没有做分开处理，所以做特殊处理
        {
            // The room GUID is taken as the part of the hit object's name before the first
            // underscore.
            if (hitGobj.name.Split('_').Length > 0)
            {
                GaiaRoom newCurRoom = GetGaiaRoomByRoomGUID(hitGobj.name.Split('_')[0]);
                if (newCurRoom != null)
                {
                    //归一化坐标
                    Vector3 tempVec3 = V3 * ShareMethods.exceptNum;
                    if (AccurateDrawCreateGObj.current.drawingEnginee.AddBeam(newCurRoom, tempVec3, markSpecification).IsSuccess)
                    {
                        AccurateDrawCreateGObj.current.createWallMark3DGobjByRoom(newCurRoom, false);
                    }
                }
            }
        }
        else //添加墙面标识（除备注和房梁之外的一些标识）
        {
            // Unknown names fall back to AirConditionVent, the initial value.
            WallMarkType attType = WallMarkType.AirConditionVent;
            // The mark's display name must match one of these labels exactly to get its own
            // WallMarkType.
            switch (markData.Name)
            {
                case "壁挂炉":

                    attType = WallMarkType.HangingStove;
                    break;
                case "开关":                    
                    attType = WallMarkType.Switch;
                    break;
                case "空调孔":
                    attType = WallMarkType.AirConditionVent;
                    break;
                case "暖气片":
                    attType = WallMarkType.Radiator;
                    break;
                case "强电箱":
                    attType = WallMarkType.ForceElectricityBox;
                    break;
                case "燃气表":
                    attType = WallMarkType.NaturalGasMeter;
                    break;
                case "弱电箱":
                    attType = WallMarkType.WeekElectricityBox;
                    break;
                case "三孔":
                    attType = WallMarkType.ThreeHoles;
                    break;
                case "水表":
                    attType = WallMarkType.WaterMeter;
                    break;
                case "网口":
                    attType = WallMarkType.NetWorkSocket;
                    break;
                case "五孔":
                    attType = WallMarkType.FineHoles;
                    break;
                case "有线":
                    attType = WallMarkType.CableTV;
                    break;
                case "房梁":
                    attType = WallMarkType.WallBeam;
                    break;
                case "墙柱":              
                    attType = WallMarkType.WallColumn;
                    break;
                case "烟道":
                    attType = WallMarkType.Flue;
                    break;
                default:
                    break;
            }


            //墙面标识生成Gobj的坐标V3 == V3screenPos，并没有Z轴，而且.z不一定是0，会造成偏移
            Vector3 tempV3 = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(V3);
            // InverseTransformPoint may leave a non-zero z from the screen position; keeping only
            // x and y stops the mark from drifting.
            tempV3 = new Vector2(tempV3.x, tempV3.y);
            RoomDto curRoomDto = ShareMethods.GetRoomDtoDataByGUID(hitWall.Room.GUID);
            // The wall's 3D x and z become the 2D x and y, the same plane the canvas-local drop
            // point was reduced to above.
            Vector2 StartingPoint = new Vector2(hitWall.StartingPoint.ToVector3().x, hitWall.StartingPoint.ToVector3().z);
            Vector2 EndingPoint = new Vector2(hitWall.EndingPoint.ToVector3().x, hitWall.EndingPoint.ToVector3().z);
            bool isAdsorbsPoint = false;
            int adsorbsDistance = 40; //吸附的距离40cm
            Vector2 newTarPos = Vector2.zero;
            // newTarPos1 is the unsnapped drop point; only the snapped newTarPos is used after the
            // next call.
            Vector2 newTarPos1 = new Vector2(tempV3.x, tempV3.y);

            // Snap the drop point onto the wall segment within 40 units; newTarPos is the point
            // used for every distance below.
            DrawRoomScript.drawRoomScript.shareMathD.GetPointIsAdsorbsSegment(StartingPoint, EndingPoint, newTarPos1, adsorbsDistance, out newTarPos, out isAdsorbsPoint);

            //吸附的位置偏移长度的一半
            float wallDis = Vector2.Distance(hitWall.StartingPoint.ToVector2(), hitWall.EndingPoint.ToVector2());
            // oldDis is how far the snapped point lies from the wall start; Vector3.MoveTowards
            // walks that far from the 3D start toward the 3D end and never past it, so whereV3
            // stays on the wall line.
            float oldDis = Vector2.Distance(StartingPoint, newTarPos);
            Vector3 whereV3 = Vector3.MoveTowards(hitWall.StartingPoint.ToVector3(), hitWall.EndingPoint.ToVector3(), oldDis);
            // Clamp the mark so it never sticks past either wall end: the centre is kept at least
            // half the mark length from the start and from the end along the wall line.
            if (oldDis <= markSpecification.Length / 2)
            {
                // Worked example for a wall 300 long and a mark 60 long: a point 20 from the start
                // moves to 30, a point 290 from the start moves to 300 minus 30, which is 270, and
                // anything between 30 and 270 is kept.
                whereV3 = Vector3.MoveTowards(hitWall.StartingPoint.ToVector3(), hitWall.EndingPoint.ToVector3(), markSpecification.Length / 2);
            }
            else if (oldDis > wallDis - markSpecification.Length / 2)
            {
                whereV3 = Vector3.MoveTowards(hitWall.StartingPoint.ToVector3(), hitWall.EndingPoint.ToVector3(), wallDis - markSpecification.Length / 2);
            }

            //墙吸附-单独的墙面标识
            GaiaWall returnWall = null;
            // Both distances are measured from the snapped point, not from the clamped centre in
            // whereV3.
            float distanceStart = Vector2.Distance(newTarPos, new Vector2(hitWall.StartingPoint.ToVector3().x, hitWall.StartingPoint.ToVector3().z));
            float distanceEnd = Vector2.Distance(newTarPos, new Vector2(hitWall.EndingPoint.ToVector3().x, hitWall.EndingPoint.ToVector3().z));
            bool isAdd = false; //是否是要吸附另一面墙
            bool addFail = false; //是否问题导致不能允许添加
            bool isChangePoint = false;
            // A mark whose centre lands within 10 plus half its length of a wall end is treated as
            // touching the neighbouring wall; the nearer end decides which side, and isChangePoint
            // is true when it is the start.
            if (distanceStart > distanceEnd && distanceEnd <= 10 + markSpecification.Length / 2)
            {
                // With a 60-long mark the threshold is 10 plus 30, so a point 35 from the end and
                // farther from the start sets isAdd with isChangePoint false.
                isAdd = true;
                isChangePoint = false;
            }
            else if (distanceStart < distanceEnd && distanceStart <= 10 + markSpecification.Length / 2)
            {
                isAdd = true;
                isChangePoint = true;
            }

            if (isAdd)
            {
                // Check the corner with the adjoining wall; when addFail comes back true the code
                // goes on to compute the point where the mark's back edge meets that wall.
                AccurateDrawCreateGObj.current.JudgeWhetherTheTwoWallsAreRightAngles(hitWall, newTarPos, out returnWall, out addFail);
                if (addFail)
                {
                    // A throwaway 2D mark is spawned only to read the world position of its
                    // closingfalngpoint child, offset half the mark width behind the centre; it is
                    // destroyed right after reading.
                    GameObject spwan = NGUITools.AddChild(AccurateDrawCreateGObj.current.accurateDraw2DParent, AccurateDrawCreateGObj.current.WallMark_2DPrefab);
                    // The 2D mark's local x and y take whereV3.x and whereV3.z, following the same
                    // x-to-x and z-to-y mapping as the wall points.
                    spwan.transform.localPosition = new Vector3(whereV3.x, whereV3.z, 0);
                    // The wall line's angle from start to end sets the spawned mark's rotation so
                    // its width axis is across the wall.
                    float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(StartingPoint, EndingPoint);
                    // The mark is rotated to the wall direction plus 180 degrees so its back edge
                    // faces the wall side the offset point is measured on.
                    spwan.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, angle + 180));

                    GameObject closingfalngpoint = ShareMethods.GetSubGameObjectBySubName(spwan, "closingfalngpoint");
                    closingfalngpoint.transform.localPosition = new Vector3(0, -markSpecification.Width / 2, 0);
                    // The child's world position is converted back into canvas-local space, the
                    // same space as the drop point, so it can be tested against returnWall's
                    // endpoints.
                    Vector2 tempPos = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(closingfalngpoint.transform.position);
                    // Unity destroys the object later in the frame, but tempPos already holds the
                    // copied position.
                    Destroy(spwan);

                    bool isIntesectPoint = false;
                    //获取计算出来的墙面线切线与墙面线邻边墙面线的交点
                    DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(
                        returnWall.StartingPoint.ToVector2(), returnWall.EndingPoint.ToVector2(), tempPos, out isIntesectPoint);
                    //用新的交点和被吸附的首位坐标来计算三角形边长的基础上再取得距离,如果吸附了另一面墙，则位置再处理
                    if (isIntesectPoint)
                    {
                        if (isChangePoint)
                        {
                            // When the start end was touched the centre is pinned half a mark
                            // length from the start; otherwise it is pinned the same distance back
                            // from the wall end, giving the same positions as the clamp above.
                            whereV3 = Vector3.MoveTowards(hitWall.StartingPoint.ToVector3(), hitWall.EndingPoint.ToVector3(),
                                markSpecification.Length / 2);
                        }
                        else
                        {
                            whereV3 = Vector3.MoveTowards(hitWall.StartingPoint.ToVector3(), hitWall.EndingPoint.ToVector3(),
                                wallDis - markSpecification.Length / 2);
                        }
                    }
                    else
                    {
                        returnWall = null;
                    }
                }
                else
                {
                    // Whenever addFail is false or no intersection is found, returnWall is null,
                    // so AddWallMark gets no second wall and the mark belongs to hitWall alone.
                    returnWall = null;
                }
            }
            
            // Columns and flues take the full room height: returnRoomHeight is scaled by 100 and
            // truncated to int, so a height of 2.8 gives 280, and the mark's centre sits at half
            // of that, 140, so it spans floor to ceiling.
            if (attType == WallMarkType.WallColumn || attType == WallMarkType.Flue) //墙柱的高度要超出窗户的高度
            {
                markSpecification.Height = (int)(ShareMethods.returnRoomHeight(curRoomDto) * 100);
                whereV3 = new Vector3(whereV3.x, markSpecification.Height / 2, whereV3.z);
            }
            else
            {
                // Marks other than columns, flues and beams sit Margin above the floor with the
                // centre at Margin plus half their height, so Margin 30 and height 20 give 40.
                if (attType == WallMarkType.WallBeam)
                {
                    // A beam hangs from the ceiling: its centre is room height ×100 minus half its
                    // own height, e.g. 280 − 40/2 = 260 for a 40-high beam.
                    whereV3 = new Vector3(whereV3.x, ((float) ShareMethods.returnRoomHeight(curRoomDto)) * 100 -
                                                     markSpecification.Height / 2, whereV3.z);
                }
                else whereV3 = new Vector3(whereV3.x, markData.Margin + markSpecification.Height / 2, whereV3.z);
            }

            if (hitWall != null)
            {
                // The room is cleared before the engine call and rendered again only on success,
                // so a failed add leaves the room unrendered here.
                AccurateDrawCreateGObj.current.ClearAllAndRenderRoom(false);
                // whereV3 holds the clamped position along the wall with the height chosen above
                // as y; returnWall, when set, is the adjoining wall the mark also touches at a
                // corner.
                ManagerWallMarkResult tempResult = AccurateDrawCreateGObj.current.drawingEnginee.AddWallMark
                    (hitWall,attType,whereV3,markSpecification, returnWall);
                if (!tempResult.IsSuccess)
                {
                    // The engine's error message is shown to the user as a toast and nothing else
                    // is done with the failed result.
                    CSencesController.Instance.fnNewAlertCommonToast3DToIOS(tempResult.ErrorMessage);
                }
                else
                {
                    // addMarkByDataNum counts successful wall-mark adds made through this method.
                    addMarkByDataNum++;
                    AccurateDrawCreateGObj.current.ClearAllAndRenderRoom(true);
                    if (attType == WallMarkType.WallColumn || attType == WallMarkType.Flue) //墙柱的高度要超出窗户的高度
                    {
                        // After a successful column or flue add, the hit wall's GameObject is
                        // handed to destoryWallGObj.
                        destoryWallGObj(hitGobj);
                    }
                }
            }
        }        
    }

    /// <summary>
    /// Linear search over DataContext.GetWalls() on every call; returns the first wall whose GUID
    /// matches, or null, including for a null guid with no matching wall.
    /// </summary>
    public GaiaWall GetGaiaWallByWallGUID(string guid)
    {
        List<GaiaWall> gaiaWalls = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetWalls();

        GaiaWall wall = null;
        foreach (GaiaWall wallaaa in gaiaWalls)
        {
            if (wallaaa.GUID == guid)
            {
                wall = wallaaa;
                break;
            }
        }
        return wall;
    }
    /// <summary>
    /// Same linear search as the wall lookup but over Result.Rooms, returning the first match or
    /// null.
    /// </summary>
    public GaiaRoom GetGaiaRoomByRoomGUID(string guid) //通过房间ID找到房间对象
    {
        GaiaRoom room = null;
        foreach (GaiaRoom curRoom in AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms)
        {
            if (curRoom.GUID == guid)
            {
                room = curRoom;
                break;
            }
        }
        return room;
    }

    #endregion

    #region 装修eding状态切换方法

    /// <summary>
    /// CanEnterDeco场景中调用的与插件交互方法
    /// </summary>
    public void CanEnterDeco()
    {
        // Decoration mode needs at least one room, and every room closed.
        if(AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetRooms().Count<=0)
        {
            // A toast is shown and the prompt is not opened when no room has been drawn.
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请先画房间");                              //---------IOS
            return;
        }
        // isok drops to false at the first room that is not closed and the loop stops there.
        bool isok = true;
        foreach(GaiaRoom room in AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetRooms())
        {
            if(!room.IsClosed)
            {
                isok = false;
                break;
            }
        }
        if(!isok)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请先闭合房间");                              //---------IOS
            return;
        }
        // Only when rooms exist and all are closed does the scene show the prompt to enter
        // decoration.
        CSencesController.Instance.fnShowEnterDecoAlert();
    }

    /// <summary>
    /// Must be started with StartCoroutine; it yields once for the save and once for a frame wait,
    /// so the parts after each yield run on later frames.
    /// </summary>
    public IEnumerator EnterDecoration(string newHouseID)
    {
        AccurateDrawCreateGObj.current.SetDoorMarkingLineDisplay(); //隐藏缩略户型左上角，门三角标识
        //强制更新墙面标识
        AccurateDrawCreateGObj.current.my3DfloorMarkWallDisplay();
        // Called twice on purpose under the "force refresh" note; keep both calls if the refresh
        // depends on it.
        AccurateDrawCreateGObj.current.my3DfloorMarkWallDisplay();
        AccurateDrawCreateGObj.current.my2DfloorMarkWallDisplay();
        AccurateDrawCreateGObj.current.deleteDoubleFaceAttachmentBeginPoint(); //添加完成之后，清空吸附点
        //切换装修状态
        ShareMethods.currentProgramData.DisplayType = (int)ProgramShowType.ShowRoom;
        CUserInterface.fnSetLoading("1");
        //在保存之前移除所有未使用到的商品
        foreach (GaiaRoom gaiaRoom in AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms)
        {
            // Each engine room is matched to its RoomDto by GUID so the products no longer used in
            // that room can be found and removed.
            RoomDto room = ShareMethods.GetRoomDtoDataByGUID(gaiaRoom.GUID);
            ShareMethods.shareMethods.clearDontUsedProByIDs(ShareMethods.shareMethods.getRemoveProductIDsByRoom(room));
        }
        // Unused products are removed before the save so the saved JSON holds only products still
        // in use.
        yield return StartCoroutine(DrawRoomScript.drawRoomScript.SaveProgramDataToJson(true));

        // The canvas is cleared without rendering here; RenderAllRoom draws the reloaded state
        // further down.
        AccurateDrawCreateGObj.current.ClearAllAndRenderRoom(false);

        // Walls, columns and flues are converted by the engine before its state is serialised into
        // GaiaHouseSolutionDataString.
        CommonActionResult aaa = AccurateDrawCreateGObj.current.drawingEnginee.EnterDecorationChangeWallColumnAndflue();
        // A failed conversion only shows a toast; the method carries on and serialises whatever
        // state the engine holds.
        if (!aaa.IsSuccess)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(aaa.ErrorMessage);
        }

        //////////////////切换装修状态后撤销恢复管理置空
        //删除可以用原来的GUID
        ShareMethods.currentProgramData.GaiaHouseSolutionDataString = AccurateDrawCreateGObj.current.drawingEnginee.ToString();
        // GUIDs are changed after serialising, and the engine is then re-woken from that string,
        // so later lookups use the reloaded objects.
        DrawRoomScript.drawRoomScript.ChangeCurDataGUID(ShareMethods.currentProgramData, true);
        AccurateDrawCreateGObj.current.weakupDrawingEnginee(ShareMethods.currentProgramData.GaiaHouseSolutionDataString);

        // Throws if newHouseID is not an integer string; this happens after the save, so the data
        // has already been written.
        ShareMethods.currentProgramData.id = int.Parse(newHouseID); //赋值newhouseId

        // A new layout GUID is generated on every entry, and the grouped products below are
        // pointed at it.
        ShareMethods.currentProgramData.gUID = System.Guid.NewGuid().ToString();
        //保存房间和墙的数据GUID，以及产品厂的数据GUID

        List<GaiaRoom> Rooms = AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms;
        // Rewrite each wall DTO's room GUID to the room that owns the wall after reload, so wall
        // data follows any room split or merge.
        if (Rooms != null && Rooms.Count > 0)
        {
            foreach (GaiaRoom aa in Rooms)
            {
                List<GaiaWall> wwList = aa.GetWalls();
                foreach (GaiaWall wallId in wwList)
                {
                    // Wall DTOs that GetWallDataByGUID cannot find are skipped, and DTOs already
                    // pointing at the owning room are left as they are.
                    RoomWallDto wallData = ShareMethods.GetWallDataByGUID(wallId.GUID);
                    if (wallData != null)
                    {
                        if (wallData.RoomDtoGuid != aa.GUID)
                        {
                            wallData.RoomDtoGuid = aa.GUID;
                        }
                    }

                }
            }
        }
        // Every grouped product is re-pointed to the new layout GUID generated just above.
        foreach (HouseGroupProduct product in ShareMethods.currentProgramData.groupProductList)
        {
            product.HouseLayoutGUID = ShareMethods.currentProgramData.gUID;
        }
        /////////////////////////////

        //清除一下undo，redo的数据  
        AccurateDrawCreateGObj.current.drawingEnginee.ClearRedoUndoStacks();
        // Both the engine's undo stacks and the 2D undo history are emptied and solution textures
        // dropped, so nothing done before the switch can be undone.
        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.ClearUndoAndRedo();
        ShareMethods.currentProgramData.solutionTextures.Clear();
        // The scene is told both undo and redo are disabled, matching the stacks just cleared.
        string undoRedoStatus = JsonConvert.SerializeObject(new UndoRedoDisplayStatusData { canUndo = false, canRedo = false }); //false
        CSencesController.Instance.fnUndoOrRedoDisplayStatus(undoRedoStatus);
        if (ShareMethods.is3D)
        {
            // In 3D the view goes back to 2D before the DTOs and 2D objects are rebuilt.
            CHouse3D.cHouse3D.Back2D(true,true);
        }

        ShareMethods.currentProgramData.ProviderType = (int)ProductProviderType.TaldalixUselessData; //原来是Gaia,但是实际还是部分用的Mijia,方便做类型判断，先改成米家类型，2D/3D复用米家逻辑
        // Door, window and opening DTOs are rebuilt from engine data for all walls; a frame is
        // waited before rendering so destroyed objects are gone.
        CreateRoomWallDoorWinHoleByGaiaData(null);
        yield return new WaitForEndOfFrame();
        CHouse2D_UndoAndRedo.isRecordHave2D = true;
        AccurateDrawCreateGObj.current.RenderAllRoom();
        // guidList keeps a door, window or opening that sits on two walls from being created
        // twice, since the same DTO is added to both its face wall and its back wall.
        List<string> guidList = new List<string>();

        // Walks every non-deleted wall DTO and creates 2D objects only for doors, windows and
        // openings flagged isGaiaDefault, which CreateRoomWallDoorWinHoleByGaiaData sets on every
        // DTO it builds.
        for (int i = 0; i < ShareMethods.currentProgramData.WallList.Count; i++)
        {
            RoomWallDto wall = ShareMethods.currentProgramData.WallList[i];
            if (wall.DeleteStatus != (int)DeleteStatus.Deleted)
            {
                // Wall DTOs with no matching engine wall after the reload are skipped together
                // with all their items.
                GaiaWall hitWall = current.GetGaiaWallByWallGUID(wall.gUID);
                if (hitWall != null)
                {
                    if (wall.WallDoorList != null && wall.WallDoorList.Count > 0)
                    {
                        for (int s = 0; s < wall.WallDoorList.Count; s++)
                        {
                            // The GUID is recorded before the isGaiaDefault test, so an item seen
                            // once is skipped on any other wall whether or not it was created.
                            if (wall.WallDoorList[s].DeleteStatus != (int)DeleteStatus.Deleted && !guidList.Contains(wall.WallDoorList[s].gUID))
                            {
                                guidList.Add(wall.WallDoorList[s].gUID);
                                if (wall.WallDoorList[s].isGaiaDefault)
                                {
                                    // GetDoubleFaceAttachmentByGUID returns null when the engine
                                    // has no attachment with this GUID, and that result is passed
                                    // on as it is.
                                    DoubleFaceAttachment atta = current.GetDoubleFaceAttachmentByGUID(wall.WallDoorList[s].gUID);
                                    AccurateDrawCreateGObj.current.create2DDoubleFaceAttachments(atta, hitWall);
                                }
                            }

                        }
                    }
                    if (wall.WallWindowList != null && wall.WallWindowList.Count > 0)
                    {
                        for (int s = 0; s < wall.WallWindowList.Count; s++)
                        {
                            if (wall.WallWindowList[s].DeleteStatus != (int)DeleteStatus.Deleted && !guidList.Contains(wall.WallWindowList[s].gUID))
                            {
                                guidList.Add(wall.WallWindowList[s].gUID);
                                if (wall.WallWindowList[s].isGaiaDefault)
                                {
                                    AccurateDrawCreateGObj.current.create2DDoubleFaceAttachments(
                                        current.GetDoubleFaceAttachmentByGUID(wall.WallWindowList[s].gUID), hitWall);
                                }
                            }
                        }
                    }
                    if (wall.WallHoleList != null && wall.WallHoleList.Count > 0)
                    {
                        for (int s = 0; s < wall.WallHoleList.Count; s++)
                        {
                            if (wall.WallHoleList[s].DeleteStatus != (int)DeleteStatus.Deleted &&
                                !guidList.Contains(wall.WallHoleList[s].gUID))
                            {
                                guidList.Add(wall.WallHoleList[s].gUID);
                                if (wall.WallHoleList[s].isGaiaDefault)
                                {
                                    AccurateDrawCreateGObj.current.create2DDoubleFaceAttachments(current.GetDoubleFaceAttachmentByGUID(wall.WallHoleList[s].gUID), hitWall);
                                }
                            }
                        }
                    }
                }
            }
        }        
        AccurateDrawCreateGObj.current.deleteDoubleFaceAttachmentBeginPoint(); //添加完成之后，清空吸附点
        
        // Started without yielding, so the layout JSON write runs across later frames while this
        // coroutine goes on.
        StartCoroutine(ShareMethods.shareMethods.writeCurHouseLayoutDataJsonStr());
        
        // Runs last, after wall DTOs, room GUIDs and door, window and opening lists have all been
        // updated.
        DrawHouseV2SenseController.Instance.CreateAthenaRoomByRoomDto();
    }
    #endregion

    /// <summary>
    /// 按照吉雅房间数据创建标识
    /// </summary>
    /// <param name="_gaiaWall"></param>
    public void CreateRoomWallDoorWinHoleByGaiaData(GaiaWall _gaiaWall)
    {
        List<DoubleFaceAttachment> doubleFaceAttachments;
        // A null wall converts every attachment in the engine; a given wall converts only its own
        // attachments.
        if (_gaiaWall == null)
        {
            doubleFaceAttachments = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetDoubleFaceAttachments();
        }
        else
        {
            doubleFaceAttachments = _gaiaWall.GetDoubleFaceAttachments();
        }

        // Each door, window or opening becomes a DTO added to both its face wall and its back wall
        // DTO lists; every attachment, of any type, then has its old 3D child destroyed.
        foreach (DoubleFaceAttachment att in doubleFaceAttachments)
        {
            if (att.Type == AttachmentType.Door)
            {
                RoomWallDoorDto tempWallDoor = new RoomWallDoorDto();
                tempWallDoor.gUID = att.GUID;
                // New DTOs start as ShowToCustomer, so the non-deleted filters in EnterDecoration
                // include them.
                tempWallDoor.DeleteStatus = (int)DeleteStatus.ShowToCustomer;
                // A missing height above the floor counts as 0.
                if (att.HeightFromGround != null)
                {
                    tempWallDoor.marginFloor = att.HeightFromGround.Value;
                }
                else
                {
                    tempWallDoor.marginFloor = 0;
                }

                // The face and back offsets are each measured from the starting point of their own
                // wall line.
                tempWallDoor.distanceFromStart = att.OffsetOfFaceWallLineStartingPoint;
                tempWallDoor.wallGUID = att.AttachedWallFaceGUID;
                tempWallDoor.backWallDistanceFromStart = att.OffsetOfBackWallLineStartingPoint;
                tempWallDoor.backWallGUID = att.AttachedWallBackGUID;
                // Each dimension is multiplied by 10 and joined with underscores, so a 90 by 24 by
                // 210 door gives "900_240_2100".
                tempWallDoor.realSize = (att.Specification.Length * 10).ToString() + "_" +
                                        (att.Specification.Width * 10).ToString() + "_" +
                                        (att.Specification.Height * 10).ToString();
                tempWallDoor.doorProductID = "0";
                // FlipStatus is mirrorX then mirrorZ as two digits: "10" means mirrored on X only.
                if (att.mirrorX == false && att.mirrorZ == true)
                {
                    tempWallDoor.FlipStatus = "01";
                }
                else if (att.mirrorX == false && att.mirrorZ == false)
                {
                    tempWallDoor.FlipStatus = "00";
                }

                // The two chains cover the four true and false combinations, the first for mirrorX
                // false and the second for mirrorX true.
                if (att.mirrorX == true && att.mirrorZ == true)
                {
                    tempWallDoor.FlipStatus = "11";
                }
                else if (att.mirrorX == true && att.mirrorZ == false)
                {
                    tempWallDoor.FlipStatus = "10";
                }

                // originalSize is built the same way as realSize, so both start out equal.
                tempWallDoor.originalSize = (att.Specification.Length * 10).ToString() + "_" +
                                            (att.Specification.Width * 10).ToString() + "_" +
                                            (att.Specification.Height * 10).ToString();
                // isGaiaDefault marks the DTO as built from engine data; EnterDecoration creates
                // 2D objects only for entries with this flag.
                tempWallDoor.isGaiaDefault = true;

                // The same DTO instance goes into both walls' lists, which is why EnterDecoration
                // tracks GUIDs to create each item once.
                if (tempWallDoor.wallGUID != null)
                {
                    RoomWallDto tempWall = ShareMethods.GetWallDataByGUID(tempWallDoor.wallGUID);
                    if (tempWall != null)
                    {
                        tempWall.WallDoorList.Add(tempWallDoor);
                    }
                }

                if (tempWallDoor.backWallGUID != null)
                {
                    RoomWallDto tempWall = ShareMethods.GetWallDataByGUID(tempWallDoor.backWallGUID);
                    if (tempWall != null)
                    {
                        // When face and back GUIDs name the same wall DTO, the door is added to
                        // that list twice.
                        tempWall.WallDoorList.Add(tempWallDoor);
                    }
                }
            }
            else if (att.Type == AttachmentType.Window || att.Type == AttachmentType.FrenchWindow ||
                     att.Type == AttachmentType.BayWindow || att.Type == AttachmentType.LBayWindow
            )
            {
                // Windows follow the door steps for four window types and also keep the attachment
                // type in CurWinType.
                RoomWallWindowDto tempWallWindow = new RoomWallWindowDto();

                tempWallWindow.gUID = att.GUID;
                tempWallWindow.DeleteStatus = (int)DeleteStatus.ShowToCustomer;
                if (att.HeightFromGround != null)
                {
                    tempWallWindow.marginFloor = att.HeightFromGround.Value;
                }
                else
                {
                    tempWallWindow.marginFloor = 0;
                }

                tempWallWindow.CurWinType = att.Type;
                tempWallWindow.distanceFromStart = att.OffsetOfFaceWallLineStartingPoint;
                tempWallWindow.wallGUID = att.AttachedWallFaceGUID;
                tempWallWindow.backWallDistanceFromStart = att.OffsetOfBackWallLineStartingPoint;
                tempWallWindow.backWallGUID = att.AttachedWallBackGUID;
                tempWallWindow.realSize = (att.Specification.Length * 10).ToString() + "_" +
                                          (att.Specification.Width * 10).ToString() + "_" +
                                          (att.Specification.Height * 10).ToString();
                tempWallWindow.doorProductID = "0";
                if (att.mirrorX == false && att.mirrorZ == true)
                {
                    tempWallWindow.FlipStatus = "01";
                }
                else if (att.mirrorX == false && att.mirrorZ == false)
                {
                    tempWallWindow.FlipStatus = "00";
                }

                if (att.mirrorX == true && att.mirrorZ == true)
                {
                    tempWallWindow.FlipStatus = "11";
                }
                else if (att.mirrorX == true && att.mirrorZ == false)
                {
                    tempWallWindow.FlipStatus = "10";
                }

                tempWallWindow.originalSize = (att.Specification.Length * 10).ToString() + "_" +
                                              (att.Specification.Width * 10).ToString() + "_" +
                                              (att.Specification.Height * 10).ToString();
                tempWallWindow.isGaiaDefault = true;

                if (tempWallWindow.wallGUID != null)
                {
                    RoomWallDto tempWall = ShareMethods.GetWallDataByGUID(tempWallWindow.wallGUID);
                    if (tempWall != null)
                    {
                        tempWall.WallWindowList.Add(tempWallWindow);
                    }
                }

                if (tempWallWindow.backWallGUID != null)
                {
                    RoomWallDto tempWall = ShareMethods.GetWallDataByGUID(tempWallWindow.backWallGUID);
                    if (tempWall != null)
                    {
                        tempWall.WallWindowList.Add(tempWallWindow);
                    }
                }
            }
            else if (att.Type == AttachmentType.Pass)
            {
                // Openings of type Pass follow the same steps and go into WallHoleList.
                RoomWallHoleDto tempWallHole = new RoomWallHoleDto();

                tempWallHole.gUID = att.GUID;
                tempWallHole.DeleteStatus = (int)DeleteStatus.ShowToCustomer;
                if (att.HeightFromGround != null)
                {
                    tempWallHole.marginFloor = att.HeightFromGround.Value;
                }
                else
                {
                    tempWallHole.marginFloor = 0;
                }

                tempWallHole.distanceFromStart = att.OffsetOfFaceWallLineStartingPoint;
                tempWallHole.wallGUID = att.AttachedWallFaceGUID;
                tempWallHole.backWallDistanceFromStart = att.OffsetOfBackWallLineStartingPoint;
                tempWallHole.backWallGUID = att.AttachedWallBackGUID;
                tempWallHole.realSize = (att.Specification.Length * 10).ToString() + "_" +
                                        (att.Specification.Width * 10).ToString() + "_" +
                                        (att.Specification.Height * 10).ToString();
                tempWallHole.doorProductID = "0";
                if (att.mirrorX == false && att.mirrorZ == true)
                {
                    tempWallHole.FlipStatus = "01";
                }
                else if (att.mirrorX == false && att.mirrorZ == false)
                {
                    tempWallHole.FlipStatus = "00";
                }

                if (att.mirrorX == true && att.mirrorZ == true)
                {
                    tempWallHole.FlipStatus = "11";
                }
                else if (att.mirrorX == true && att.mirrorZ == false)
                {
                    tempWallHole.FlipStatus = "10";
                }

                tempWallHole.originalSize = (att.Specification.Length * 10).ToString() + "_" +
                                            (att.Specification.Width * 10).ToString() + "_" +
                                            (att.Specification.Height * 10).ToString();
                tempWallHole.isGaiaDefault = true;

                if (tempWallHole.wallGUID != null)
                {
                    RoomWallDto tempWall = ShareMethods.GetWallDataByGUID(tempWallHole.wallGUID);
                    if (tempWall != null)
                    {
                        tempWall.WallHoleList.Add(tempWallHole);
                    }
                }

                if (tempWallHole.backWallGUID != null)
                {
                    RoomWallDto tempWall = ShareMethods.GetWallDataByGUID(tempWallHole.backWallGUID);
                    if (tempWall != null)
                    {
                        tempWall.WallHoleList.Add(tempWallHole);
                    }
                }
            }

            //同时对已经生成的3D模型下面的子标识进行销毁
            GameObject curChildParent = null;
            // Only GUIDs longer than 5 characters are looked up; the face wall is preferred over
            // the back wall.
            if (att.AttachedWallFaceGUID != null && att.AttachedWallFaceGUID.Length > 5)
            {
                // The face wall's 3D object is used when its GUID qualifies; otherwise the back
                // wall's is tried.
                curChildParent = ShareMethods.GetWall3DGObjByWallGUID(att.AttachedWallFaceGUID);
            }
            else if (att.AttachedWallBackGUID != null && att.AttachedWallBackGUID.Length > 5)
            {
                curChildParent = ShareMethods.GetWall3DGObjByWallGUID(att.AttachedWallBackGUID);
            }

            if (curChildParent != null)
            {
                // Only the first child of the 3D wall whose lowercased name contains the
                // attachment GUID is destroyed.
                for (int i = 0; i < curChildParent.transform.childCount; i++)
                {
                    GameObject thisGobj = curChildParent.transform.GetChild(i).gameObject;
                    // The child name is lowercased before matching, so it matches only when
                    // att.GUID itself contains no uppercase letters.
                    if (thisGobj.name.ToLower().Contains(att.GUID))
                    {
                        Destroy(thisGobj);
                        break;
                    }
                }
            }
        }
    }

    #region 开始拖动标识时执行的方法，

    /// <summary>
    ///             
    /// Type 类型 1房梁 2墙柱 3烟道,4燃气表,5弱电箱,6强电箱,7空调孔,8暖气片,9水表,10开关,11:有献,12壁挂炉,13:网口,14:三孔:15:五孔
    /// 这个方法相当于bibei的BeginDragItem，拖动开始
    /// </summary>
    /// <param name="value">标识JSON数据</param>
    public void MarkDragBegin(string value)
    {
        // The parsed data stays in curAddMarkData until MarkDragEnd passes it to endDragMark.
        curAddMarkData = JsonConvert.DeserializeObject<AddMarkData>(value);
        //计算实际的手机商品实际尺寸，记录缩放因子，所有要求是int，否则商品就无法正常计算尺寸了
        curAddMarkData.Length = curAddMarkData.Length / (int)ShareMethods.furnitureScale;
        // furnitureScale is truncated to int before each division, so a scale of 10.5 divides by
        // 10.
        curAddMarkData.Width = curAddMarkData.Width / (int)ShareMethods.furnitureScale;
        curAddMarkData.Length2 = curAddMarkData.Length2 / (int)ShareMethods.furnitureScale;
        curAddMarkData.Width2 = curAddMarkData.Width2 / (int)ShareMethods.furnitureScale;
        curAddMarkData.Height = curAddMarkData.Height / (int)ShareMethods.furnitureScale;
        curAddMarkData.Margin = curAddMarkData.Margin / (int)ShareMethods.furnitureScale;

        // MarkTypes outside 1–10 start no drag.
        if (curAddMarkData.MarkType == 1)
        {
            // MarkType picks the product category the drag starts under; several types share one,
            // for example 5, 7, 8 and 9 all use defaultChuangID and 1 and 3 both use
            // defaultCommon.
            DragProductToU3D.dragProductToU3D.beginDrag(ProduceSortList.defaultCommon);
        }
        if (curAddMarkData.MarkType == 2)
        {
            DragProductToU3D.dragProductToU3D.beginDrag(ProduceSortList.default3DWallParentID);
        }
        if (curAddMarkData.MarkType == 3)
        {
            DragProductToU3D.dragProductToU3D.beginDrag(ProduceSortList.defaultCommon);
        }
        if (curAddMarkData.MarkType == 4)
        {
            DragProductToU3D.dragProductToU3D.beginDrag(ProduceSortList.defaultMenID);
        }
        if (curAddMarkData.MarkType == 5)
        {
            DragProductToU3D.dragProductToU3D.beginDrag(ProduceSortList.defaultChuangID);
        }
        if (curAddMarkData.MarkType == 6)
        {
            DragProductToU3D.dragProductToU3D.beginDrag(ProduceSortList.defaultWallHole);
        }
        if (curAddMarkData.MarkType == 7)
        {
            DragProductToU3D.dragProductToU3D.beginDrag(ProduceSortList.defaultChuangID);
        }
        if (curAddMarkData.MarkType == 8)
        {
            DragProductToU3D.dragProductToU3D.beginDrag(ProduceSortList.defaultChuangID);
        }
        if (curAddMarkData.MarkType == 9)
        {
            DragProductToU3D.dragProductToU3D.beginDrag(ProduceSortList.defaultChuangID);
        }
        if (curAddMarkData.MarkType == 10)
        {
            DragProductToU3D.dragProductToU3D.beginDrag(ProduceSortList.default3DWallParentID);
        }
    }

    public void MarkDragUpDate(string value)
    {
        // Input is "x_y" in screen coordinates; fewer than two parts or a non-numeric value
        // throws.
        string[] tempStr = value.Split('_');
        Vector2 V3screenPos;
        V3screenPos = new Vector2();
        V3screenPos.x = float.Parse(tempStr[0]);
        V3screenPos.y = float.Parse(tempStr[1]);
        // The is3D flag tells moveDrag whether the screen position belongs to the 3D or the 2D
        // view.
        if (ShareMethods.is3D)
        {
            DragProductToU3D.dragProductToU3D.moveDrag(V3screenPos, true);
        }
        else
        {
            DragProductToU3D.dragProductToU3D.moveDrag(V3screenPos, false);
        }
    }

    public void MarkDragEnd(string value)
    {
        // Parses "x_y" the same way as MarkDragUpDate, with the same exceptions on a short or
        // non-numeric value.
        string[] tempStr = value.Split('_');
        Vector2 V3screenPos;
        V3screenPos = new Vector2();
        V3screenPos.x = float.Parse(tempStr[0]);
        V3screenPos.y = float.Parse(tempStr[1]);
        if (ShareMethods.is3D)
        {
            // curAddMarkData is whatever the last MarkDragBegin stored, so a begin must come
            // before the end.
            DragProductToU3D.dragProductToU3D.endDragMark(curAddMarkData, V3screenPos, true);
        }
        else
        {
            DragProductToU3D.dragProductToU3D.endDragMark(curAddMarkData, V3screenPos, false);
        }
    }

    #endregion

    #region 方法二

    /// <summary>
    /// 通过GUID找到GaiaDoubleFaceAttachment
    /// </summary>
    /// <param name="guid"></param>
    /// <returns></returns>
    public DoubleFaceAttachment GetDoubleFaceAttachmentByGUID(string guid)
    {
        // Linear scan over all engine attachments on each call; returns the first with a matching
        // GUID, or null.
        DoubleFaceAttachment att = null;

        foreach (DoubleFaceAttachment atta in AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetDoubleFaceAttachments())
        {
            if (atta.GUID == guid)
            {
                att = atta;
                break;
            }
        }
        return att;
    }

    #endregion

    #region 复用的查找墙体所有点是否完成闭合

    /// <summary>
    /// Returns true when every room in Result.Rooms is closed, and also when there are no rooms at
    /// all.
    /// </summary>
    public bool AllRoomIsClosed()
    {
        bool isClosed = true;
        foreach (var room in AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms)
        {
            if (!room.IsClosed)
            {
                isClosed = false;
                break;
            }
        }

        return isClosed;
    }

    #endregion

    private void greenGObj(GameObject lvsegobj)
    {
        // The selected object becomes both the current object and the size target; its collider
        // bounds become the only furniture bound used for size display, so it must carry a
        // BoxCollider.
        DrawWallSizeInfo.current.currentObj = lvsegobj;
        DrawWallSizeInfo.current.currentXNT = lvsegobj;
        if (DrawWallSizeInfo.current.currentXNT != null)
        {
            DrawWallSizeInfo.furnitureBounds.Clear();
            // Collider bounds are the world-space axis-aligned box, so min and max are its
            // opposite corners in world coordinates.
            DrawWallSizeInfo.furnitureBounds.Add(
                new LineJoint(DrawWallSizeInfo.current.currentXNT.GetComponent<BoxCollider>().bounds.min,
                    DrawWallSizeInfo.current.currentXNT.GetComponent<BoxCollider>().bounds.max));
            // showWallSize is turned on only after the list holds the new bound.
            DrawWallSizeInfo.showWallSize = true;
        }
    }
}
