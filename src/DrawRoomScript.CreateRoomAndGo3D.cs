/*
 * Turns a 2D floor plan into the 3D view. One path builds a room from a list of 2D points: it adds
 * point and wall records to the shared program data, redraws the walls, and places one door and
 * one window on walls chosen by a 1-based index. It then calls Go3D once any product details that
 * had to be fetched have come back. Preset room shapes are handed to the free drawing tool as
 * point lists. The click handlers branch on ProviderVersion: version 1 uses Go3D, and other
 * versions use the accurate drawing path. That path refuses to continue while there are no rooms,
 * a tracing underlay or product group is being set, drawing is in progress, or a room is unclosed;
 * otherwise it removes products deleted in 2D and starts a coroutine, kept in go3DCoroutine, that
 * builds one room or, for the showroom view, every room in turn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.UI;


/// <summary>
/// 新绘图控制2D转3D接口。
/// 数据结构最主要的功能是：2D状态下的物体删除后，切换到3D移除该物体
/// V2 绘图2D 转 3D 中移除删除的物体。
/// 2D中删除了的墙上的门窗，3D中也需一起删除.
/// </summary>
public partial class DrawRoomScript : MonoBehaviour
{
    /// <summary>
    /// 扫描出一个房间后手机进入自由编辑创建户型
    ///   1. 创建户型点,并创建户型实体
    ///   2. 判断设置门窗索引，并找到对应墙体设置门窗
    /// </summary>
    /// <param name="points"></param>
    private void MobileCreateRoomByPoints(List<Vector2> points, int doorIndex, MobileCreateDoorWinLocate doorType, int windowIndex, MobileCreateDoorWinLocate windowType)
    {

        // Moves the point and wall selection markers to a far-off local position, so neither
        // marker sits over the room built below.
        GlobalObject.pointChooseState.transform.localPosition = new Vector3(10000, 10000, 10000);
        GlobalObject.wallChooseState.transform.localPosition = new Vector3(10000, 10000, 10000);

        // Collects only the points made in this call; the wall loop below indexes into this list,
        // while the shared PointList may already hold other points.
        List<RoomPointDto> createdList = new List<RoomPointDto>();

        //1. 创建户型点,并创建户型实体
        for (int i = 0; i < points.Count; i++)
        {
            // Each point gets a new GUID, which the walls built below use to refer to their two
            // ends.
            RoomPointDto point = new RoomPointDto();
            point.gUID = Guid.NewGuid().ToString();
            point.x = points[i].x;
            point.y = points[i].y;
            point.DeleteStatus = 0;

            // The point's game object is created before its record is added to the shared
            // PointList.
            DrawHouseImage.current.CreatePointGObj(point, points[i], true);

            createdList.Add(point);
            ShareMethods.currentProgramData.PointList.Add(point);
        }

        //1.5 创建墙
        for (int i = 0; i < createdList.Count; i++)
        {
            // Walls join consecutive points, and the last point wraps back to index 0 to close the
            // outline: three points give walls 0-1, 1-2 and 2-0.
            int point1 = i;
            int point2 = i + 1;
            if (i == createdList.Count - 1){
				point2 = 0;
			}

            RoomWallDto room = new RoomWallDto();

            room.gUID = System.Guid.NewGuid().ToString();
            room.BeginPointGUID = createdList[point1].gUID;
            room.EndPointGUID = createdList[point2].gUID;

            room.DeleteStatus = 0;
            // Every new wall takes the shared line width as its thickness.
            room.thickness = ShareMethods.lineWidth;

            ShareMethods.currentProgramData.WallList.Add(room);
        }

        //2.5. 创建背景面
        DrawHouseV2SenseController.Instance.CreateAthenaRoomByRoomDto();
        // Walls are reloaded before door and window placement, which looks up each wall's game
        // object and skips any wall that has none.
        DrawHouseImage.current.ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList, false);

        EndDrawRoom();

        //3. 判断设置门窗索引，并找到对应墙体设置门窗
        int index = 1;

        // These two flags gate the final Go3D call. Each starts true and turns false only when its
        // product is missing locally and has to be fetched. The fetch callbacks set it back to
        // true on success or failure, and call Go3D when the other flag is also true, so the
        // switch waits until both pending fetches have returned.
        bool hasDefaultDoor = true;
        bool hasDefaultWin = true;
        // index is 1-based and counts walls across the whole WallList, not just the walls created
        // above, so doorIndex 1 means the first wall in that list. An index that matches no wall
        // places nothing, and one wall can receive both the door and the window.
        foreach (RoomWallDto wallDto in ShareMethods.currentProgramData.WallList)
        {
            //2. 根据wall index 找到该墙 并确定门位置
            if (doorIndex == index)
            {
                GameObject wallObj = ShareMethods.GetWallGObj(wallDto);
                if (wallObj != null)
                {
                    RoomPointDto begin = null;
                    RoomPointDto end = null;
                    ShareMethods.GetWallBeginAndEndPoint(wallDto, out begin, out end);

                    if (begin != null && end != null)
                    {
                        // Vector2 values are stored in Vector3 variables, so z is 0.
                        Vector3 owner = new Vector2((float)begin.x, (float)begin.y);
                        Vector3 dir = new Vector2((float)end.x, (float)end.y);

                        // Placement along the wall starts at the midpoint. For left, it moves a
                        // further quarter of the wall length toward the end point; for right, it
                        // moves a quarter of the length from the begin point toward the midpoint.
                        // For a wall from (0,0) to (400,0): the midpoint is (200,0) and
                        // distanceCur is 200, so left gives (300,0), right gives (100,0), and any
                        // other type keeps (200,0).
                        float distanceAll = Vector2.Distance(owner, dir);
                        Vector3 position_middle = Vector2.MoveTowards(owner, dir, distanceAll / 2);
                        float distanceCur = Vector2.Distance(owner, position_middle);
                        if (doorType == MobileCreateDoorWinLocate.left)
                        {
                            position_middle = Vector2.MoveTowards(position_middle, dir, distanceCur / 2);
                        }
                        else if (doorType == MobileCreateDoorWinLocate.right)
                        {
                            position_middle = Vector2.MoveTowards(owner, position_middle, distanceCur / 2);
                        }

                        // The position is in the house anchor's local space; TransformPoint turns
                        // it into the world position used by the placement call.
                        Vector3 WorldPosition = GlobalObject.houseAnchor.transform.TransformPoint(position_middle);
                        //创建门
                        string doorID = "141934";
                        // Looks up the door product locally; a null result or an empty ID counts
                        // as not available and triggers a fetch.
                        Products doorDto = CSencesController.Instance.fnGetProducts(doorID, null, null);
                        if (doorDto == null || string.IsNullOrEmpty(doorDto.ID))
                        {
                            //如果本地没有此门的数据去拉去
                            hasDefaultDoor = false;
                            // Fetches details for just this one product ID. The callbacks run
                            // later, so they capture wallObj, WorldPosition and both flags from
                            // this call.
                            List<string> productsIDs = new List<string>();
                            productsIDs.Add(doorID);
                            UnityToService.unityToService.GetProductDetailsService(productsIDs, ZFTools.GetCustomerID(), (string str, string userInfoStr) =>
                            {
                                // On success, the products are inserted into the local database
                                // and the door is looked up again. The door is placed only if the
                                // response holds at least one product, but the flag reset and Go3D
                                // check run either way.
                                GetProductDetailsResponseData responseDatas = Newtonsoft.Json.JsonConvert.DeserializeObject<GetProductDetailsResponseData>(str);
                                if (responseDatas != null && responseDatas.IsOperationSuccess && responseDatas.Result != null && responseDatas.Result.Products != null && responseDatas.Result.Products.Count > 0)
                                {
                                    //拉取之前没有下载的3D产品
                                    PCDatabase.pcDatabase.insertProductByServiceResponseDatas(responseDatas.Result.Products);
                                    //从本地获取新插入但是上个版本没有的不完整的门获草全的门，因为所有的3D产品都是下载一尺寸的
                                    doorDto = CSencesController.Instance.fnGetProducts(doorID, null, null);
                                    if (wallObj != null)
                                    {
                                        DragEndCreateLoadingBox.CreateDoorWinHoleLoadingBox(doorDto, false, wallObj, WorldPosition, doorID, DoorWinHoleEnum.door);
                                    }
                                }
                                hasDefaultDoor = true;
                                if (hasDefaultWin)
                                {
                                    Go3D(false);
                                }
                            }, (string str, string userStr) =>
                             {
                                 // The failure callback places nothing but still clears the
                                 // pending state, so a failed fetch does not hold back the switch
                                 // to 3D.
                                 hasDefaultDoor = true;
                                 if (hasDefaultWin)
                                 {
                                     Go3D(false);
                                 }
                             });
                        }
                        else
                        {
                            if (wallObj != null)
                            {
                                // When the product is already local, the door is placed at once
                                // and hasDefaultDoor stays true.
                                DragEndCreateLoadingBox.CreateDoorWinHoleLoadingBox(doorDto, false, wallObj, WorldPosition, doorID, DoorWinHoleEnum.door);
                            }
                        }
                    }
                }
            }

            //3. 根据wall index 找到该墙 并确定窗位置
            if (windowIndex == index)
            {
                // The window follows the same steps as the door, with its own product ID,
                // placement type and flag.
                GameObject wallObj = ShareMethods.GetWallGObj(wallDto);
                if (wallObj != null)
                {
                    RoomPointDto begin = null;
                    RoomPointDto end = null;
                    ShareMethods.GetWallBeginAndEndPoint(wallDto, out begin, out end);

                    if (begin != null && end != null)
                    {
                        Vector3 owner = new Vector2((float)begin.x, (float)begin.y);
                        Vector3 dir = new Vector2((float)end.x, (float)end.y);

                        float distanceAll = Vector2.Distance(owner, dir);
                        Vector3 position_middle = Vector2.MoveTowards(owner, dir, distanceAll / 2);
                        float distanceCur = Vector2.Distance(owner, position_middle);
                        // Uses the same quarter-length offsets as the door, chosen by windowType.
                        if (windowType == MobileCreateDoorWinLocate.left)
                        {
                            position_middle = Vector2.MoveTowards(position_middle, dir, distanceCur / 2);
                        }
                        else if (windowType == MobileCreateDoorWinLocate.right)
                        {
                            position_middle = Vector2.MoveTowards(owner, position_middle, distanceCur / 2);
                        }

                        Vector3 WorldPosition = GlobalObject.houseAnchor.transform.TransformPoint(position_middle);
                        //创建窗
                        string winID = "141161";
                        Products winDto = CSencesController.Instance.fnGetProducts(winID, null, null);
                        if (winDto == null || string.IsNullOrEmpty(winDto.ID))
                        {
                            //如果本地没有此窗的数据去拉去
                            hasDefaultWin = false;
                            List<string> productsIDs = new List<string>();
                            productsIDs.Add(winID);
                            // As with the door, both callbacks capture this call's wallObj,
                            // WorldPosition and flags.
                            UnityToService.unityToService.GetProductDetailsService(productsIDs, ZFTools.GetCustomerID(), (string str, string userInfoStr) =>
                            {
                                GetProductDetailsResponseData responseDatas = Newtonsoft.Json.JsonConvert.DeserializeObject<GetProductDetailsResponseData>(str);
                                if (responseDatas != null && responseDatas.IsOperationSuccess && responseDatas.Result != null && responseDatas.Result.Products != null && responseDatas.Result.Products.Count > 0)
                                {
                                    //拉取之前没有下载的3D产品
                                    PCDatabase.pcDatabase.insertProductByServiceResponseDatas(responseDatas.Result.Products);
                                    //从本地获取新插入但是上个版本没有的不完整的门获草全的门，因为所有的3D产品都是下载一尺寸的
                                    winDto = CSencesController.Instance.fnGetProducts(winID, null, null);
                                    if (wallObj != null)
                                    {
                                        DragEndCreateLoadingBox.CreateDoorWinHoleLoadingBox(winDto, false, wallObj, WorldPosition, winID, DoorWinHoleEnum.win);
                                    }
                                }

                                // Marks the window fetch as done; Go3D runs here only if the door
                                // is no longer pending.
                                hasDefaultWin = true;
                                if (hasDefaultDoor)
                                {
                                    Go3D(false);
                                }
                            }, (string str, string userStr) =>
                             {
                                 hasDefaultWin = true;
                                 if (hasDefaultDoor)
                                 {
                                     Go3D(false);
                                 }
                             });
                        }
                        else
                        {
                            if (wallObj != null)
                            {
                                DragEndCreateLoadingBox.CreateDoorWinHoleLoadingBox(winDto, false, wallObj, WorldPosition, winID, DoorWinHoleEnum.win);
                            }
                        }
                    }
                }
            }

            index++;
        }

        //设置room
        cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList, 2800);

        // The loading indicator is set to 0 here; the accurate paths below set it to 1 when they
        // start.
        CUserInterface.fnSetLoading("0");

        // Reached after the loop has queued any fetches. If both products were local, the switch
        // happens now; otherwise it is left to whichever callback finishes last.
        if (hasDefaultDoor && hasDefaultWin)
        {
            Go3D(false);
        }

    }

    /// <summary>
    /// 移动端快捷创建户型
    /// </summary>
    /// <param name="roomType"></param>
    public void CreateDefaultRoomByRoomType(CreateRoomType roomType)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateDefaultRoomByRoomType" + roomType.ToString());

        // Resets the house anchor's local position to the origin before any drawing starts.
        GlobalObject.houseAnchor.transform.localPosition = Vector3.zero;
        CHouse2D_UndoAndRedo.isRecordHave2D = true;
        // RoomTypeNULL builds nothing. It only switches into drawing mode with accurate drawing
        // turned off, leaving the user to draw the room.
        if (roomType == CreateRoomType.RoomTypeNULL)
        {
            isAccurateDrawRoom = false;
            isDrawRoom = true;
        }
        else
        {
            isDrawRoom = true;
            // Each preset is a list of corner points around the origin, and the first point is not
            // repeated at the end. A type with no case below leaves the list empty, and that empty
            // list is still passed on.
            List<Vector2> points = new List<Vector2>();
            switch (roomType)
            {
                case CreateRoomType.RoomTypeRect:
                    {
                        // The rectangle preset lists three corners of a 500 by 500 square, from
                        // (250,-250) round to (-250,250).
                        points.Add(new Vector2(250, -250));
                        points.Add(new Vector2(-250, -250));
                        points.Add(new Vector2(-250, 250));
                    }
                    break;
                case CreateRoomType.RoomTypeL:
                    {
                        // The L preset starts like the square, then steps in through (0,250) and
                        // (0,0).
                        points.Add(new Vector2(250, -250));
                        points.Add(new Vector2(-250, -250));
                        points.Add(new Vector2(-250, 250));
                        points.Add(new Vector2(0, 250));
                        points.Add(new Vector2(0, 0));
                    }
                    break;
                case CreateRoomType.RoomTypeConvex:
                    {
                        // Seven corners, with x and y both spanning -300 to 300.
                        points.Add(new Vector2(300, -300));
                        points.Add(new Vector2(-300, -300));
                        points.Add(new Vector2(-300, 100));
                        points.Add(new Vector2(-100, 100));
                        points.Add(new Vector2(-100, 300));
                        points.Add(new Vector2(100, 300));
                        points.Add(new Vector2(100, 100));
                    }
                    break;
                case CreateRoomType.RoomTypeLMirror:
                    {
                        // Mirror of the L preset: the inner corner runs through (-250,0), (0,0)
                        // and (0,250).
                        points.Add(new Vector2(250, -250));
                        points.Add(new Vector2(-250, -250));
                        points.Add(new Vector2(-250, 0));
                        points.Add(new Vector2(0, 0));
                        points.Add(new Vector2(0, 250));
                    }
                    break;
                case CreateRoomType.RoomTypeConvexMirror:
                    {
                        // Seven corners, with x and y both spanning -300 to 300, listed from
                        // (300,-100).
                        points.Add(new Vector2(300, -100));
                        points.Add(new Vector2(100, -100));
                        points.Add(new Vector2(100, -300));
                        points.Add(new Vector2(-100, -300));
                        points.Add(new Vector2(-100, -100));
                        points.Add(new Vector2(-300, -100));
                        points.Add(new Vector2(-300, 300));
                    }
                    break;
                case CreateRoomType.RoomTypeConcave:
                    {
                        // Seven corners, with the inner points at x = ±100 and y = 100.
                        points.Add(new Vector2(300, -300));
                        points.Add(new Vector2(-300, -300));
                        points.Add(new Vector2(-300, 300));
                        points.Add(new Vector2(-100, 300));
                        points.Add(new Vector2(-100, 100));
                        points.Add(new Vector2(100, 100));
                        points.Add(new Vector2(100, 300));
                    }
                    break;
                case CreateRoomType.RoomTypeCross:
                    {
                        // The cross preset has eleven points lying on the lines x = ±100, x =
                        // ±300, y = ±100 and y = ±300.
                        points.Add(new Vector2(300, -100));
                        points.Add(new Vector2(100, -100));
                        points.Add(new Vector2(100, -300));
                        points.Add(new Vector2(-100, -300));
                        points.Add(new Vector2(-100, -100));
                        points.Add(new Vector2(-300, -100));
                        points.Add(new Vector2(-300, 100));
                        points.Add(new Vector2(-100, 100));
                        points.Add(new Vector2(-100, 300));
                        points.Add(new Vector2(100, 300));
                        points.Add(new Vector2(100, 100));
                    }
                    break;
            }

            // The preset points go to the free drawing tool, which builds the room from them.
            FreeDrawRoom.current.CreateRoomByPoints(points);
        }

        // Runs on both branches, after the room or the drawing mode has been set.
        ShareMethods.shareMethods.SetBatchChangeTexturesBtnStatus();

    }

    /// <summary>
    /// 2D界面转到3D 样板间界面
    /// 手机移动端功能版本升级
    /// </summary>
    public void Goto3DHomeClickDown()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Goto3DHomeClickDown");
        // ProviderVersion 1 cannot enter the showroom view; it only shows a toast saying the
        // showroom does not support the bird's-eye view. Every other version goes through the
        // accurate drawing showroom path.
        if (ShareMethods.currentProgramData.ProviderVersion == 1)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Goto3DHomeClickDown1");
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("该样板间不支持鸟瞰功能", 0);     
        }
        else
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Goto3DHomeClickDown2");
            AccurateDrawGo3DHome();
        }
    }

    //2D界面转到3D 点击有房间的本地户型按钮
    public void Goto3DClickDown()
    {
        // Closes any open pop-up panel and logs the start time with the provider version before
        // branching.
        UIBaseManger.ClosePopPanel();
        mySendLogController.createU3DSingleRoomGo3DTimeLog(sendLogCheckNum.CallerStartTime, "ProviderVersion = " + ShareMethods.currentProgramData.ProviderVersion.ToString());
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Goto3DClickDown");
        if (ShareMethods.currentProgramData.ProviderVersion == 1)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Goto3DClickDown1");
            // For version 1, an active mobile guide is ended before Go3D(true) runs.
            if (MobileGuid.IsMobileGuid == true)
            {
                MobileGuid.mobileguid.MobileGuidEnd();
            }

            Go3D(true);
        }
        else
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Goto3DClickDown2");
            AccurateDrawGo3D();
        }

        // Unused assets are unloaded on both branches after the switch has been started; on the
        // accurate path, room building continues afterwards in a coroutine.
        Resources.UnloadUnusedAssets();
    }

    public void From3DHomeTo2D()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("From3DHomeTo2D");
        Resources.UnloadUnusedAssets();
        // Cleanup runs only in HomeMode, the mode AccurateDrawGo3DHome sets. In any other mode the
        // call only logs and unloads assets.
        if (AppMode.HomeMode == AppCurrentMode)
        {
            AppCurrentMode = AppMode.NormalMode;
            Clear3DHome();
        }
    }

    /// <summary>
    /// 精确绘图 直接转 3D 样板间界面
    /// </summary>
    private void AccurateDrawGo3DHome()
    {
		// Texture quality is set to Low before any check, so it stays Low even when a check below
		// returns early.
		ShareMethods.shareMethods.curTextureQuality = "Low";
        ShareMethods.shareMethods.AddLogStrMessage("AccurateDrawGo3D  begin");
        // The checks run in this order, and each stops with a toast: no rooms, tracing underlay
        // being set, room still being drawn, product group being set, then any unclosed room.
        if (AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms.Count <= 0)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3DHome 请先画房间");
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请先画房间", 0);
            return;
        }

        if (facsimileStart)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3DHome 正在设置临摹底图");
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("正在设置临摹底图", 0);
            return;
        }

        if (isDrawRoom)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3DHome 请先画房间");
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请先画房间", 0);
            return;
        }

        if (ShareMethods.shareMethods.isAddProductGroup)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3DHome 正在设置组合");
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("正在设置组合", 0);
            return;
        }
        //3. 直接进入3D时墙面有未闭合的房间直接弹不能进入3D
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3DHome 1");
        // One unclosed room is enough to block the switch; the loop stops at the first one it
        // finds.
        bool existUnclosed = false;
        foreach (GaiaDrawingEnginee.GaiaRoom aRoom in AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms)
        {
            if (!aRoom.IsClosed)
            {
                existUnclosed = true;
                break;
            }
        }

        if (existUnclosed)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请先闭合房间", 0);
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3DHome 请先闭合房间");

            return;
        }

        // The loading indicator is shown only after all checks have passed.
        CUserInterface.fnSetLoading("1");

        if (AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms.Count >= 1)
        {
            if (ShareMethods.shareMethods.my3DDragArrow != null)
            {
                ShareMethods.shareMethods.my3DDragArrow.openOrCloseDragArrow(false);
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3DHome 进入3D时清理2D删除的物体");
            // HomeMode is set before cleanup and before the coroutine starts, so From3DHomeTo2D
            // can undo it even while rooms are still being built.
            AppCurrentMode = AppMode.HomeMode;
            ShareMethods.shareMethods.clearAll2DDontUsedPro();
            List<GaiaDrawingEnginee.GaiaRoom> _currentHome = AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms;

            // Deleted doors, windows and walls are removed room by room, using each room's data
            // looked up by GUID, before any room is built.
            foreach (GaiaDrawingEnginee.GaiaRoom aRoom in AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms)
            {
                //3.5. 自动切换删除的门窗，预防清掉当前选中房间周围的门窗
                RoomDto aRoomDto = ShareMethods.GetRoomDtoDataByGUID(aRoom.GUID);

                //3.5.1. 检测需要移除的ID 集合 （2D界面中删除的门窗墙体）
                List<String> productIds = ShareMethods.shareMethods.getRemoveProductIDsByRoom(aRoomDto);

                //3.5.2. 清理墙体上被删除的门窗产品
                ShareMethods.shareMethods.clearDontUsedProByIDs(productIds, aRoomDto);

            }
            // The coroutine receives the live Rooms list, not a copy, and its handle is kept in
            // go3DCoroutine.
            go3DCoroutine = StartCoroutine(CreatRoom(_currentHome));
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3DHome end");
    }

    IEnumerator CreatRoom(List<GaiaDrawingEnginee.GaiaRoom> _currentHome)
    {
        // Cleared once per run, before the first room, so the list of products already given doors
        // and windows spans every room in this run.
        Go3DIsCreateDoorWin.Clear();//进入3d之前每次清理供进入3d  设置过门窗的产品ID列表
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreatRoom  创建 3D家（预览所有房间）方法");
        // Only the first room built asks the 3D builder to set the camera target; every later room
        // passes false.
        bool isSetCameraTargetPosition = true;
        foreach (GaiaDrawingEnginee.GaiaRoom aRoom in _currentHome)
        {
            // ConvertFloorPlanV2.my3DAllProducts 赋值方法
            ShareMethods.shareMethods.getNy3DAllProducts(aRoom);
            //预清理冗余 threeDProducts.productList，防止在3D房间中WallToFloor发现宽度不存在后实例化门窗，那么该门窗是无效门窗，清理本地下载数据使得下次进入时重拉下载
            ShareMethods.clearNullWallObject();
            //每次进入3D都要清理上次被认定不渲染的房间数据
            dontRenderRoom.Clear();
            // For each room, the product list is rebuilt for that room, empty wall objects are
            // cleared, the do-not-render list is emptied, and the download count is set, all
            // before that room's build starts.
            CSencesController.Instance.fnreutrnDownLoadNum3D(ShareMethods.my3DProductTheCurrentLoad);         //设置羔数据
            // Yielding the nested coroutine makes each room finish building before setup for the
            // next room begins.
            yield return AccurateDrawGo3DByAsynchronous(aRoom, false, isSetCameraTargetPosition);
            isSetCameraTargetPosition = false;
        }
        // Waits for one more end of frame after the last room.
        yield return new WaitForEndOfFrame();
    }

    private void Clear3DHome()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Clear3DHome");
        ShareMethods.shareMethods.clearDontUsedProByIDs(null, null);
    }

    /// <summary>
    /// 精确绘图 直接转3D
    /// </summary>
    private void AccurateDrawGo3D()
    {
        // The 3D drag arrow is closed first, even when a check below stops the switch.
        if (ShareMethods.shareMethods.my3DDragArrow != null)
        {
            ShareMethods.shareMethods.my3DDragArrow.openOrCloseDragArrow(false);
        }

        ShareMethods.shareMethods.AddLogStrMessage("AccurateDrawGo3D  begin");
        // Same guards in the same order as the showroom path, without the texture quality change.
        if (AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms.Count <= 0)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3D 请先画房间");
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请先画房间", 0);
            return;
        }

        if (facsimileStart)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3D 正在设置临摹底图");
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("正在设置临摹底图", 0);
            return;
        }

        if (isDrawRoom)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3D 请先画房间");
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请先画房间", 0);
            return;
        }

        if (ShareMethods.shareMethods.isAddProductGroup)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3D 正在设置组合");
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("正在设置组合", 0);
            return;
        }

        //3. 直接进入3D时墙面有未闭合的房间直接弹不能进入3D
        bool existUnclosed = false;
        foreach (GaiaDrawingEnginee.GaiaRoom aRoom in AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms)
        {
            if (!aRoom.IsClosed)
            {
                existUnclosed = true;
                break;
            }
        }

        if (existUnclosed)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3D 请先闭合房间");
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请先闭合房间", 0);
            return;
        }

        //2. 进入3D时判断如果房间数大于1，并且从3D返回后没有点击选中任何房间，那么进入3D结束
        GaiaDrawingEnginee.GaiaRoom _currentRoom = null;
        bool isClear3DDisplayRoom = true;

        if (AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms.Count >= 1)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3D 如果房间总数大于一个，并且没有选中一间房间进入3d，则提示需选中一间");
            // ProviderType 1 needs one chosen room. With several rooms and an empty selected GUID,
            // it stops with a toast. With exactly one room, that room is selected automatically
            // and becomes the room to build.
            if (ShareMethods.currentProgramData.ProviderType == 1)//3d见固定视角
            {
                if (AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms.Count > 1 && ShareMethods.currentClickRoomGUID == "")
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3D 需选中一间房间");
                    CSencesController.Instance.fnNewAlertCommonToast3DToIOS("需选中一间房间", 0);
                    return;
                }
                else
                {
                    //3. 进入3D时判断如果房间只有一个，那么从3D返回后默认选中该房间
                    if (AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms.Count == 1)
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3D 1");
                        ShareMethods.currentClickRoomGUID = AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms[0].GUID;
                        _currentRoom = AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms[0];
                    }
                    else
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3D 2");
                        // With several rooms, the selected GUID is matched against the room list;
                        // if nothing matches, _currentRoom stays null.
                        foreach (GaiaDrawingEnginee.GaiaRoom aRoom in AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms)
                        {
                            if (aRoom.GUID == ShareMethods.currentClickRoomGUID)
                            {
                                _currentRoom = aRoom;
                                break;
                            }
                        }
                    }

                    if (_currentRoom != null)
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3D 3");
                        //1. 收集房间点
                        List<RoomPointDto> _roomPoints = new List<RoomPointDto>();
                        for (int i = 0; i < _currentRoom.GetPoints().Count; i++)
                        {
                            GaiaDrawingEnginee.GaiaPoint aPoint = _currentRoom.GetPoints()[i];
                            RoomPointDto pointDto = new RoomPointDto();
                            pointDto.gUID = aPoint.GUID;
                            pointDto.x = aPoint.X;
                            pointDto.y = aPoint.Z;
                            _roomPoints.Add(pointDto);
                        }
                    }

                    // cur3DDisplayRoom holds the room last shown in 3D. When the selection equals
                    // it, isClear3DDisplayRoom becomes false and the deleted-product cleanup below
                    // is skipped; otherwise it is updated to the selection.
                    if (AccurateDrawCreateGObj.current.cur3DDisplayRoom != null)
                    {
                        if (AccurateDrawCreateGObj.current.cur3DDisplayRoom == ShareMethods.currentClickRoomGUID)
                        {
                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3D 4");
                            isClear3DDisplayRoom = false;
                        }
                        else
                        {
                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3D 4 2");
                            AccurateDrawCreateGObj.current.cur3DDisplayRoom = ShareMethods.currentClickRoomGUID;
                        }
                    }
                    else
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3D 4 3");
                        AccurateDrawCreateGObj.current.cur3DDisplayRoom = ShareMethods.currentClickRoomGUID;
                    }
                }
            }
            else if (ShareMethods.currentProgramData.ProviderType == 2)//3d自由硬件 目前为桌面端
            {
                // ProviderType 2 picks the selected room when a GUID is set and matches, without
                // requiring a selection. With no match, or for any other ProviderType,
                // _currentRoom stays null.
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3D 5");
                if (ShareMethods.currentClickRoomGUID != null && ShareMethods.currentClickRoomGUID != "")
                {
                    foreach (GaiaDrawingEnginee.GaiaRoom aRoom in AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms)
                    {
                        if (aRoom.GUID == ShareMethods.currentClickRoomGUID)
                        {
                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3D 5 1");
                            _currentRoom = aRoom;
                            break;
                        }
                    }
                }
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("AccurateDrawGo3D ShareMethods.currentClickRoomGUID  = " + ShareMethods.currentClickRoomGUID);

        CUserInterface.fnSetLoading("1");

        //1. 清理上一次生成的3D物体,如果清理后仍然不为空，则删除该物体和数据
        if (isClear3DDisplayRoom)
        {
            // With a chosen room, only that room is marked as rendered and cleaned. With none, the
            // deleted doors, windows and walls of every room are cleared.
            ShareMethods.shareMethods.AddLogStrMessage("Go3D isClear3DDisplayRoom");
            //3.5.1 清理已删除的墙上门套，以及删除后lastCurHouse也没有保存的清空
            ShareMethods.shareMethods.clearAll2DDontUsedPro();
            if (_currentRoom != null)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3D 7");
                RoomDto aRoomDto = ShareMethods.GetRoomDtoDataByGUID(_currentRoom.GUID);
                // Set3DGObjRendered runs before the removal IDs are gathered for that room.
                Set3DGObjRendered(aRoomDto);
                //3.5.2 检测需要移除的ID集合(2D界面中删除的门窗墙体)
                List<String> productIds = ShareMethods.shareMethods.getRemoveProductIDsByRoom(aRoomDto);
                //3.5.3 清理墙体上被删除的门窗产品
                ShareMethods.shareMethods.clearDontUsedProByIDs(productIds, aRoomDto);
            }
            else
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3D 8");
                foreach (GaiaDrawingEnginee.GaiaRoom aRoom in AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms)
                {
                    //3.5. 自动切换删除的门窗，预防清掉当前选中房间周围的门窗
                    RoomDto aRoomDto = ShareMethods.GetRoomDtoDataByGUID(aRoom.GUID);
                    //3.5.1. 检测需要移除的ID 集合 （2D界面中删除的门窗墙体）
                    List<String> productIds = ShareMethods.shareMethods.getRemoveProductIDsByRoom(aRoomDto);
                    //3.5.2. 清理墙体上被删除的门窗产品
                    ShareMethods.shareMethods.clearDontUsedProByIDs(productIds, aRoomDto);
                }
            }
        }
        //3. 1.1.6 预清理冗余 threeDProducts.productList，防止在3D房间中WallToFloor发现宽度不存在后实例化门窗，那么该门窗是无效门窗，清理本地下载数据使得下次进入时重拉下载
        ShareMethods.clearNullWallObject();

        // ConvertFloorPlanV2.my3DAllProducts 赋值方法
        ShareMethods.shareMethods.getNy3DAllProducts(_currentRoom);
        // The product list was built for _currentRoom, which may be null when no room was chosen,
        // and the download count is set from it.
        CSencesController.Instance.fnreutrnDownLoadNum3D(ShareMethods.my3DProductTheCurrentLoad);        //设置羔数据

        // Both per-run lists are cleared just before the coroutine starts.
        Go3DIsCreateDoorWin.Clear();//进入3d之前每次清理供进入3d  设置过门窗的产品ID列表
        dontRenderRoom.Clear();
        // Only one room is passed, possibly null, with the camera target flag set. The method
        // returns while building continues in the coroutine.
        go3DCoroutine = StartCoroutine(AccurateDrawGo3DByAsynchronous(_currentRoom, false, true));
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("AccurateDrawGo3D end");
    }
}
