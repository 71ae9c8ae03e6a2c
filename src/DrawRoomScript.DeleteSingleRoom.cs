/*
 * Deletes the selected room, shows or hides every other room, and resizes a room or a single wall,
 * all by editing the room, wall and point records in ShareMethods.currentProgramData and then
 * hiding, moving or reloading their GameObjects. DeleteSingleRoom is driven by currentChooseFloor
 * and currentChooseRoom. For each wall the room shares with another room, it calls
 * DeleteInOtherWallObj so that only the side of that wall facing the deleted room is cleared. The
 * deletion is then recorded for undo with a snapshot of AthenaJsonStr taken before any change.
 * EndDrawRectRoomMessage and SetRoomLocation exchange ChangeType JSON through CSencesController.
 * SetWallLocation moves one end of the tapped wall and shifts the other points so the plan stays
 * connected.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public partial class DrawRoomScript : MonoBehaviour
{
    /// <summary>
    /// 删除一个单独的房间
    /// </summary>
    public void DeleteSingleRoom()
	{
        // Order of work: find the live room, delete or trim its walls, drop points left without
        // walls or left in a straight line, hide ceilings, floors, BoDaXian, custom images and
        // products, mark groups deleted, record undo, then rebuild and reload the walls.
        ShareMethods.shareMethods.AddLogStrMessage("DeleteSingleRoom start");
        // Both a floor object and a room object must be chosen; otherwise the method returns
        // before any reload and keeps the current selection.
        if (currentChooseFloor == null || currentChooseRoom == null)
		{
           
            return;
		}

        RoomDto deleteRoom = null;
        // Takes the first room that is not deleted and whose gUID appears in either chosen
        // object's name. If no room matches, deleteRoom stays null and only the reload and
        // selection reset at the end run.
        foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
        {
            if (room != null)
            {
                if (room.DeleteStatus != 1)
                {
                    if (currentChooseFloor.name.Contains(room.gUID) || currentChooseRoom.name.Contains(room.gUID))
                    {
                        deleteRoom = room;
                        break;
                    }
                }
            }
        }
        

	    ShareMethods.shareMethods.AddLogStrMessage("DeleteSingleRoom 1");
	    List<RoomWallDto> shouldRefreshWalls = new List<RoomWallDto>();
        if (deleteRoom != null)
        {
			// The scene JSON is read before anything changes, so the undo entry can restore the
			// state as it was before the deletion.
			string athenaJsonStrBefore = DrawHouseV2SenseController.Instance.AthenaJsonStr;
			ShareMethods.currentClickRoomGUID = "";


			// The click GUID is cleared and the room unselected before its objects are hidden, so
			// no selection is left pointing at the room being removed.
			UnselectedRoom();
            List<RoomPointDto> deletePointList = new List<RoomPointDto>();
            List<RoomWallDto> deleteWallList = new List<RoomWallDto>();
            List<RoomProductDto> deletedProducts = new List<RoomProductDto>();
            ShareMethods.shareMethods.AddLogStrMessage("DeleteSingleRoom start");
            // Every wall the room lists is checked, but walls that are null or already deleted are
            // skipped.
            foreach (string wallGuid in deleteRoom.WallGUIDList)
            {
                RoomWallDto wall = ShareMethods.GetWallDataByGUID(wallGuid);
                if (wall != null)
                {
                    if(wall.DeleteStatus != 1)
                    {
                        // True when another live room still lists the wall, which means the wall
                        // is kept rather than deleted.
                        bool isSharedWall = false;
                        foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
                        {
                            if (room != null)
                            {
                                if (room.DeleteStatus != 1)
                                {
                                    if (room.gUID != deleteRoom.gUID)
                                    {
                                        if (room.WallGUIDList.Contains(wall.gUID))
                                        {
                                            isSharedWall = true;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                        // A wall owned only by this room is removed with DeleteWall(obj, false,
                        // false) and kept in deleteWallList for the undo record and the final
                        // reload. It is listed even when it has no GameObject.
                        if (!isSharedWall)
                        {
                            GameObject wallObj = ShareMethods.GetWallGObj(wall);
                            if (wallObj != null)
                            {
                                DeleteWall(wallObj, false, false);
                            }
                            deleteWallList.Add(wall);
                        } else {
							// A shared wall stays; only the decorations on the side that belongs
							// to the deleted room are cleared.
							DeleteInOtherWallObj(deleteRoom, wall);
						}
                    }
                }
            }
            // If every wall is shared with other rooms, no wall is removed, but the points, floors,
            // products and undo history of the room are still handled below.
            if (deleteWallList.Count == 0)
            {
                ShareMethods.shareMethods.AddLogStrMessage("DeleteSingleRoom all walls shared");
            }
            ShareMethods.shareMethods.AddLogStrMessage("DeleteSingleRoom 墙壁");
            // This pass comes after the wall pass, so the wall counts read here are taken after
            // the room's own walls have gone through DeleteWall.
            foreach (string pointGuid in deleteRoom.PointGUIDList)
            {
                RoomPointDto point = ShareMethods.GetPointDataByGUID(pointGuid);
                if (point != null && point.DeleteStatus != 1)
                {
                    List<RoomWallDto> beginWalls = null;
                    List<RoomWallDto> endWalls = null;
                    ShareMethods.GetWallsByPoint(point, out beginWalls, out endWalls);
                    // A point that no wall uses any more is hidden, marked deleted and recorded
                    // for undo.
                    if (beginWalls.Count + endWalls.Count == 0)
                    {
                        GameObject pointObj = ShareMethods.GetPointGObj(point);
                        if (pointObj != null)
                        {
                            pointObj.SetActive(false);
                        }
                        point.DeleteStatus = 1;
                        deletePointList.Add(point);
                    }
                    else if (beginWalls.Count + endWalls.Count == 2)
                    {
                        // A point that joins exactly two walls is a candidate for merging;
                        // connectPoints is indexed as [0] and [1], the two neighbours.
                        List<RoomPointDto> connectPoints = null;
                        ShareMethods.GetDragPointObtainOtherPoint(point, out connectPoints);
                        // The point is removed when the angle is within 5 of 0 or 180, meaning the
                        // three points lie nearly on a line. For example, a result of 178 gives
                        // |178 − 180| = 2 < 5, so the point is merged, while 90 keeps the corner.
                        if (Mathf.Abs(shareMathD.Angle(point.MyV2(), connectPoints[0].MyV2(), connectPoints[1].MyV2())) < 5 || Mathf.Abs(shareMathD.Angle(point.MyV2(), connectPoints[0].MyV2(), connectPoints[1].MyV2()) - 180) < 5)
                        {
                            if (ShareMethods.GetPointGObj(point) != null)
                            {
                                GameObject pointObj = ShareMethods.GetPointGObj(point);
                                if (pointObj != null)
                                {
                                    pointObj.SetActive(false);
                                }
                            }
                            point.DeleteStatus = 1;
                            deletePointList.Add(point);
                            // Each wall that began at the removed point gets a new begin point:
                            // the neighbour that is not already its end. With neighbours Q and R,
                            // a wall P→Q becomes R→Q.
                            foreach (RoomWallDto wall2 in beginWalls)
                            {
                                foreach (RoomPointDto endP in connectPoints)
                                {
                                    if (endP.gUID != wall2.EndPointGUID)
                                    {
                                        wall2.BeginPointGUID = endP.gUID;
                                        shouldRefreshWalls.Add(wall2);
                                    }
                                }
                            }
                            // Same relinking for walls that ended at the removed point: a wall R→P
                            // becomes R→Q. Both walls then run between the two neighbours, and
                            // they are queued for the final reload.
                            foreach (RoomWallDto wall2 in endWalls)
                            {
                                foreach (RoomPointDto endP in connectPoints)
                                {
                                    if (wall2.BeginPointGUID != endP.gUID)
                                    {
                                        wall2.EndPointGUID = endP.gUID;
                                        shouldRefreshWalls.Add(wall2);
                                    }
                                }
                            }
                        }
                    }
                    // The walls are refreshed after each live point, before the next point's wall
                    // counts and angle are read.
                    ShareMethods.RefreshAllWall();

                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("DeleteSingleRoom 点");
            // deletedProducts is only filled in the product pass further down, so at this point
            // every non-null point of the room is added to the undo list, including points already
            // added above.
            if (deletedProducts.Count == 0)
            {
                foreach (string productGuid in deleteRoom.PointGUIDList)
                {
                    RoomPointDto point = ShareMethods.GetPointDataByGUID(productGuid);
                    if (point != null)
                    {
                        deletePointList.Add(point);
                    }
                }
            }
       

            ShareMethods.shareMethods.AddLogStrMessage("DeleteSingleRoom 2");
            // Ceilings and floors are matched by the room gUID appearing in their object names,
            // and they are only deactivated, not destroyed.
            foreach (GameObject ceiling in CHouse3D.all3DCeilingParent)
            {
                if (ceiling != null && ceiling.name.Contains(deleteRoom.gUID))
                {
                    ceiling.SetActive(false);
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("DeleteSingleRoom 3");
            foreach (GameObject floor in CHouse3D.all3DFloorParent)
            {
                if (floor != null && floor.name.Contains(deleteRoom.gUID))
                {
                    floor.SetActive(false);
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("DeleteSingleRoom 4");
            // Each BoDaXian entry of the room is marked deleted, and both its 3D and 2D objects
            // are hidden. Null entries and null objects are skipped.
            if(deleteRoom.BoDaXianList != null && deleteRoom.BoDaXianList.Count > 0)
            {
                foreach(var item in deleteRoom.BoDaXianList)
                {
                    if(item != null)
                    {
                        item.DeleteStatus = 1;
                        var objList = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(item);
                        for (int i = 0; i < objList.Count; i++)
                        {
                            if (objList[i] == null)
                            {
                                continue;
                            }
                            else
                            {
                                objList[i].SetActive(false);
                            }

                        }

                        var objList2D = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs2D(item);
                        for (int i = 0; i < objList2D.Count; i++)
                        {
                            if (objList2D[i] == null)
                            {
                                continue;
                            }
                            else
                            {
                                objList2D[i].SetActive(false);
                            }

                        }

                    }
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("DeleteSingleRoom 5");
            // Custom images are matched by comparing their WallGUID with the room's own gUID.
            // Matches get State 1, and only images shown as JuZhong also have an object under
            // furniturePanel hidden.
            foreach (HouseUsedCustomImage usedImage in ShareMethods.currentProgramData.HouseUsedCustomImage)
            {
                if (usedImage != null)
                {
                    if (usedImage.State != 1)
                    {
                        if (usedImage.WallGUID == deleteRoom.gUID)
                        {
                            usedImage.State = 1;
                            if (usedImage.ShowType == CustomImageType.JuZhong)
                            {
                                GameObject imgObj1 = ShareMethods.GetSubGameObjectBySubName(GlobalObject.furniturePanel, usedImage.gUID);
                                if (imgObj1 != null)
                                {
                                    imgObj1.SetActive(false);
                                }
                            }
                        }
                    }
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("DeleteSingleRoom 产品");
            // Collects each top-level group touched by the room's products once, together with its
            // subgroups, so their records can be marked deleted after the loop.
            List<HouseGroupProduct> deletedGroups = new List<HouseGroupProduct>();
            foreach (string productGuid in deleteRoom.RoomProductDtoGUIDList)
            {
                RoomProductDto product = ShareMethods.GetProductDataByGUID(productGuid);
                if (product != null)
                {
                    // Only products still at DeleteStatus 0 go into the undo list, but the objects
                    // of all listed products are handled below.
                    if (product.DeleteStatus == 0)
                    {
                        deletedProducts.Add(product);
                    }
                    HouseGroupProduct productInGroup = null;
                    HouseGroupProduct productIngroupLevel1 = null;
                    GroupController.Instance.GetProductInGroupAndLevel1Group(productGuid, out productInGroup, out productIngroupLevel1);
                    // A grouped product is handled through its top-level group. The group's
                    // distance marker is removed for every product of that group, while the hiding
                    // and label removal run only the first time the group is seen.
                    if(productIngroupLevel1 != null)
                    {
                        ShareMethods.shareMethods.distanceLineController.deleteBiaoChi(productIngroupLevel1.GUID, true, null);
                        if (!deletedGroups.Contains(productIngroupLevel1))
                        {
                            deletedGroups.Add(productIngroupLevel1);
                            var childGroups = GroupController.Instance.GetGroupSubGroups(productIngroupLevel1);
                            deletedGroups.AddRange(childGroups);
                            // The 2D group node is used without a null check, while the 3D node is
                            // looked up and checked before it is hidden.
                            GroupController.Instance.getGroupNodeObjIn2D(productIngroupLevel1.GUID).SetActive(false);
                            FurnitureSize2D.Instance.GroupDestroyLabel(productIngroupLevel1);
                            
                            if (GroupController.Instance.getGroupNodeObjIn3D(productIngroupLevel1.GUID) != null)
                            {
                                GameObject groupParent3D = GroupController.Instance.getGroupNodeObjIn3D(productIngroupLevel1.GUID);
                                DrawWallSizeInfo.current.setCurrentXNTNull();
                                groupParent3D.SetActive(false);
                            }
                        }
                    }
                    else
                    {
                        // An ungrouped product is deleted through its 2D object when one exists,
                        // otherwise through its 3D object. The third DeleteFurniture flag differs
                        // between the two calls.
                        GameObject productObj = ShareMethods.GetProductGObj(productGuid);
                        if(productObj != null)
                        {
                            FurnitureSize2D.Instance.DestroyLabel(productGuid);
                            ChangeProduct.Instance.DeleteFurniture(productObj,false,false);
                        }
                        else
                        {
                            GameObject productObj3D = ShareMethods.GetProduct3DGObj(productGuid);
                            if (productObj3D != null)
                            {
                                ChangeProduct.Instance.DeleteFurniture(productObj3D, false, true);
                            }
                        }
                    }
                }
            }

			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteSingleRoom 6");
			// Marks the group records as deleted: each group, its subgroups, and the products
			// listed under each. The objects were already hidden in the product pass.
			if (deletedGroups != null && deletedGroups.Count > 0)
			{
				foreach (HouseGroupProduct groupItem in deletedGroups)
				{
					if (groupItem != null)
					{
						var childGroups = GroupController.Instance.GetGroupSubGroups(groupItem);
						foreach (HouseGroupProduct childGroupItem in childGroups)
						{
							if (childGroupItem != null)
							{
								childGroupItem.DeleteStatus = 1;
								var childProducts = GroupController.Instance.GetGroupSubProduct(childGroupItem);
								foreach (string productGUID in childProducts)
								{
									var product = ShareMethods.GetProductDataByGUID(productGUID);
									if (product != null)
									{
										product.DeleteStatus = 1;
									}
								}
							}
						}

						groupItem.DeleteStatus = 1;
						var childProducts1 = GroupController.Instance.GetGroupSubProduct(groupItem);
						foreach (string productGUID in childProducts1)
						{
							var product = ShareMethods.GetProductDataByGUID(productGUID);
							if (product != null)
							{
								product.DeleteStatus = 1;
							}
						}
					}
				}
			}

			// One undo entry holds the room, its points, walls, products and groups, plus the JSON
			// snapshot from before the deletion.
			CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.DeleteRoom, null, null, deleteRoom, null, null, null, null, null, deletePointList, null, deleteWallList, deletedProducts, null, null, null, null, null, null, null, null, null, deletedGroups, athenaJsonStrBefore);
            // Removed walls join the relinked walls so the reload below redraws both.
            shouldRefreshWalls.AddRange(deleteWallList);
            // The scene is rebuilt from the room data only after all records have been updated.
            DrawHouseV2SenseController.Instance.CreateAthenaRoomByRoomDto();
        }
        ShareMethods.shareMethods.AddLogStrMessage("DeleteSingleRoom end");
		// This runs whether or not a room was found. With no room, the list is empty and the
		// selection is still cleared.
		DrawHouseImage.current.ReloadAllWall(true,true, shouldRefreshWalls);
		currentChooseRoom = null;
		currentChooseFloor = null;
		ShareMethods.CheckZuHeBtnShowOrHidden();
        ShareMethods.shareMethods.AddLogStrMessage("DeleteSingleRoom end");
	}

    /// <summary>
    /// 设置所有加除选择外的房子全部隐藏
    /// </summary>
    /// <param name="SeletRoom">选择选中的房子</param>
    public void SetRenderInSingleRoom(RoomDto SeletRoom,bool show)
	{
        // The state flag is stored even when no program data is loaded.
        SetRenderInSingleRoomState = show;
        if(ShareMethods.currentProgramData != null)
		{
            // Every live room except the selected one is toggled. SeletRoom is dereferenced here,
            // so it must not be null whenever a live room exists.
            foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
            {
                if (room != null)
                {
                    if(room.DeleteStatus != 1)
					{
                        if(room.gUID != SeletRoom.gUID)
						{
                            ShareMethods.shareMethods.AddLogStrMessage("SetRenderInSingleRoom start");
                            foreach (string wallGuid in room.WallGUIDList)
                            {
                                RoomWallDto wall = ShareMethods.GetWallDataByGUID(wallGuid);
                                bool is_shouldSetFalse = false;
                                // Walls the selected room also lists are skipped, so a wall shared
                                // with the selected room stays visible when the others are hidden.
                                foreach (string otherWallGuid in SeletRoom.WallGUIDList)
                                {
                                    if (otherWallGuid == wallGuid)
                                    {
                                        is_shouldSetFalse = true;
                                        break;
                                    }
                                }
                                if(!is_shouldSetFalse)
								{
                                    if (wall != null)
                                    {
                                        if (wall.DeleteStatus != 1)
                                        {
                                            GameObject wallObj = ShareMethods.GetWallGObj(wall);
                                            if (wallObj != null)
                                            {
                                                wallObj.SetActive(show);
                                            }
                                        }
                                    }
                                }
                            }
                            ShareMethods.shareMethods.AddLogStrMessage("SetRenderInSingleRoom 墙壁");
                            foreach (string pointGuid in room.PointGUIDList)
                            {
                                RoomPointDto point = ShareMethods.GetPointDataByGUID(pointGuid);
                                if (point != null)
                                {
                                    // Points must have DeleteStatus exactly 0, while walls above
                                    // only need it to differ from 1.
                                    if(point.DeleteStatus == 0)
									{
                                        GameObject pointObj = ShareMethods.GetPointGObj(point);
                                        if (pointObj != null)
                                        {
                                            pointObj.SetActive(show);
                                        }
                                    }
                                }
                            }
                            // The floor object is looked up by room gUID and toggled along with
                            // the walls and points.
                            GameObject floorObj = ShareMethods.GetFloorGObj(room.gUID);
                            if (floorObj != null)
                            {
                                floorObj.SetActive(show);
                            }
                            if(room.BoDaXianList != null && room.BoDaXianList.Count > 0)
                            {
                                foreach(var item in room.BoDaXianList)
                                {
                                    if(item != null)
                                    {
                                        var objList = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(item);
                                        for (int i = 0; i < objList.Count; i++)
                                        {
                                            if(objList[i] == null)
                                            {
                                                continue;
                                            }
                                            else
                                            {
                                                objList[i].SetActive(show);
                                            }
                                            
                                        }

                                        var objList2D = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs2D(item);
                                        for (int i = 0; i < objList2D.Count; i++)
                                        {
                                            if (objList2D[i] == null)
                                            {
                                                continue;
                                            }
                                            else
                                            {
                                                objList2D[i].SetActive(show);
                                            }

                                        }
                                    }
                                }
                            }
                            ShareMethods.shareMethods.AddLogStrMessage("SetRenderInSingleRoom 产品");
                            // Group GUIDs are tracked per room, so a top-level group is toggled
                            // once for each room that lists one of its products.
                            List<string> dealGroupGUID = new List<string>();
                            foreach (string productGuid in room.RoomProductDtoGUIDList)
                            {
                                RoomProductDto product = ShareMethods.GetProductDataByGUID(productGuid);
                                if (product != null)
                                {
                                    // Products recorded as belonging to the selected room are left
                                    // untouched even when another room lists them.
                                    if(product.RoomDtoGuid != SeletRoom.gUID)
									{
                                        HouseGroupProduct productInGroup = null;
                                        HouseGroupProduct productIngroupLevel1 = null;
                                        GroupController.Instance.GetProductInGroupAndLevel1Group(productGuid, out productInGroup, out productIngroupLevel1);
                                        // A grouped product toggles its whole top-level group, and
                                        // only when that group is not deleted. Showing rebuilds
                                        // the group's labels, and hiding destroys them.
                                        if (productInGroup != null && productIngroupLevel1 != null && !dealGroupGUID.Contains(productIngroupLevel1.GUID))
                                        {
                                            dealGroupGUID.Add(productIngroupLevel1.GUID);
                                            GameObject groupObj = GroupController.Instance.getGroupNodeObjIn2D(productIngroupLevel1.GUID);
                                            if (groupObj != null)
                                            {
                                                if (productIngroupLevel1.DeleteStatus == 0)
                                                {
                                                    groupObj.SetActive(show);
                                                    if (show)
                                                        FurnitureSize2D.Instance.GroupSetLabels(productIngroupLevel1, true);
                                                    else
                                                        FurnitureSize2D.Instance.GroupDestroyLabel(productIngroupLevel1);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // An ungrouped live product toggles its own 2D object,
                                            // and its size label is set again or destroyed to
                                            // match.
                                            GameObject furnitureObj = ShareMethods.GetProductGObj(productGuid);
                                            if (furnitureObj != null)
                                            {
                                                if (product.DeleteStatus == 0)
                                                {
                                                    furnitureObj.SetActive(show);
                                                    if (show)
                                                        FurnitureSize2D.Instance.SetFurnitureLabel(furnitureObj.transform, show);
                                                    else
                                                        FurnitureSize2D.Instance.DestroyLabel(productGuid);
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
        }
    }


	/// <summary>
	/// Clears, on a wall that another room still uses, only the decorations on the side that faces
	/// deleteRoom. These are the texture, the YaoXian lines, and the TiJiaoXian and DingXian IDs.
	/// </summary>
	public void DeleteInOtherWallObj(RoomDto deleteRoom,RoomWallDto _wall)
	{
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteInOtherWallObj start");
        RoomDto findRoom1 = null; RoomDto findRoom2 = null;
        // The two rooms returned stand on the wall's A side and B side, and either may be null.
        ShareMethods.Get2DWallMeshInRoom(_wall,out findRoom1, out findRoom2);
        bool needDeleteA = false;//是否需要删除的标志，A
        bool needDeleteB = false;//是否需要删除的标志，B
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteInOtherWallObj 1");
        // A side matches only when its room's gUID is longer than 5 characters and equals the
        // deleted room's gUID. Both sides can match if the same room is on both.
        if (findRoom1 != null && findRoom1.gUID.Length > 5 && findRoom1.gUID == deleteRoom.gUID) {
			needDeleteA = true;
        }
        if (findRoom2 != null && findRoom2.gUID.Length > 5 && findRoom2.gUID == deleteRoom.gUID)
        {
            needDeleteB = true;
        }
        if (needDeleteA)//如果要删除A的贴图
		{
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteInOtherWallObj 2");
            // The texture is cleared only when its ID is non-empty and not "0". WallMeshATex is
            // then written without a null check.
            if (_wall.WallmeshATextureID != null && _wall.WallmeshATextureID.Length > 0 && _wall.WallmeshATextureID != "0")
			{
				_wall.WallmeshATextureID = "";
				_wall.WallMeshATex.ProductID = "";
			}
            if (_wall.YaoXianList != null && _wall.YaoXianList.Count > 0)
            {
                // On the A pass, every live YaoXian whose mesh name, lowercased, does not contain
                // "b" is marked deleted and removed.
                foreach (YaoXianDto yaoxian in _wall.YaoXianList)
                {
                    if(yaoxian.DeleteStatus != 1)
                    {
                        if(yaoxian.WallMeshName.ToLower().Contains("b"))
                        {
                            continue;
                        }
                        yaoxian.DeleteStatus = 1;
                        DownloadAndCreateAssect.downloadAndCreateAssect.deleteYaoXian(yaoxian, true);
                    }

                }
            }
            // The ID is parsed with int.Parse, so a non-numeric value throws a FormatException. A
            // value of "0" is left as it is.
            if (_wall.WallMeshATiJiaoXianID != null && _wall.WallMeshATiJiaoXianID.Length > 0 && int.Parse(_wall.WallMeshATiJiaoXianID) != 0)
			{
				_wall.WallMeshATiJiaoXianID = "";
			}
			if (_wall.WallMeshADingXianID != null && _wall.WallMeshADingXianID.Length > 0 && int.Parse(_wall.WallMeshADingXianID) != 0)
			{
				_wall.WallMeshADingXianID = "";
			}
		}
		// The B side repeats the A logic with the B fields, skipping YaoXian whose lowercased mesh
		// name contains "a".
		if (needDeleteB)
		{
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteInOtherWallObj 3");
            if (_wall.WallmeshBTextureID != null && _wall.WallmeshBTextureID.Length > 0 && _wall.WallmeshBTextureID != "0")
			{
				_wall.WallmeshBTextureID = "";
				_wall.WallMeshBTex.ProductID = "";
			}
            if (_wall.YaoXianList != null && _wall.YaoXianList.Count > 0)
            {
                foreach (YaoXianDto yaoxian in _wall.YaoXianList)
                {
                    if (yaoxian.DeleteStatus != 1)
                    {
                        if (yaoxian.WallMeshName.ToLower().Contains("a"))
                        {
                            continue;
                        }
                        yaoxian.DeleteStatus = 1;
                        DownloadAndCreateAssect.downloadAndCreateAssect.deleteYaoXian(yaoxian, true);
                    }

                }
            }
            if (_wall.WallMeshBTiJiaoXianID != null && _wall.WallMeshBTiJiaoXianID.Length > 0 && int.Parse(_wall.WallMeshBTiJiaoXianID) != 0)
			{
				_wall.WallMeshBTiJiaoXianID = "";
			}
			if (_wall.WallMeshBDingXianID != null && _wall.WallMeshBDingXianID.Length > 0 && int.Parse(_wall.WallMeshBDingXianID) != 0)
			{
				_wall.WallMeshBDingXianID = "";
			}
		}
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteInOtherWallObj end");
    }
    /// <summary>
    /// 矩形创建房间的结束和Object-C交互
    /// </summary>
    public void EndDrawRectRoomMessage()
	{
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("EndDrawRectRoomMessage start");
		// currentClickRoomGUID is read only after EndRectDrawRoom has run.
		EndRectDrawRoom();
        if (ShareMethods.currentClickRoomGUID != "")
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("EndDrawRectRoomMessage 3");
            RoomDto findRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            if (findRoom != null)
            {
                ChangeType jsonData = new ChangeType();
                jsonData.methodType = "EndDrawRectRoom";
                // Width and height are always sent as 0. Only RoomHeight carries a value: the
                // room's height multiplied by exceptNum and furnitureScale.
                jsonData.paramsAry.width = 0;
                jsonData.paramsAry.height = 0;
                jsonData.paramsAry.RoomHeight = ShareMethods.returnRoomHeight(findRoom) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                string jsonvalue = Newtonsoft.Json.JsonConvert.SerializeObject(jsonData);
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("EndDrawRectRoomMessage jsonvalue = " + jsonvalue);
                // The serialized ChangeType is handed to CSencesController as the
                // end-of-rectangle-drawing message.
                CSencesController.Instance.fnUserDrawRectRoomEnd(jsonvalue);
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("EndDrawRectRoomMessage end");
    }

    /// <summary>
    /// 设置房间的具体位置
    /// </summary>
    public void SetRoomLocation(string jsonvalue)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetRoomLocation start");
        // The room to resize is the one named by DrawHouseImage.current._lastRoomGuid. If it is
        // missing, the method returns before the JSON is parsed.
        RoomDto findCurrentRoom = ShareMethods.GetRoomDtoDataByGUID(DrawHouseImage.current._lastRoomGuid);
        if(findCurrentRoom == null)
        {
            return;
        }
        ChangeType jsonData = new ChangeType();
        jsonData = Newtonsoft.Json.JsonConvert.DeserializeObject<ChangeType>(jsonvalue);
        List<RoomPointDto> pointAry = new List<RoomPointDto>();
        // -10000 marks a bound as not yet set, and the first point replaces it.
        float startX = -10000;
        float endX = -10000;
        float startY = -10000;
        float endY = -10000;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetRoomLocation 1");
        // The bounding box covers every point the room lists, deleted ones included. A GUID with
        // no point data would throw at findPoint.x.
        foreach (string pointGuid in findCurrentRoom.PointGUIDList)
        {
            RoomPointDto findPoint = ShareMethods.GetPointDataByGUID(pointGuid);
            pointAry.Add(findPoint);
            if (startX == -10000 || startX > findPoint.x)
            {
                startX = (float)findPoint.x;
            }
            if (endX == -10000 || endX < findPoint.x)
            {
                endX = (float)findPoint.x;
            }
            if (startY == -10000 || startY > findPoint.y)
            {
                startY = (float)findPoint.y;
            }
            if (endY == -10000 || endY < findPoint.y)
            {
                endY = (float)findPoint.y;
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetRoomLocation 2");
        Vector2 centerPoint = new Vector2((startX + endX) / 2, (startY + endY) / 2);
        // Half the difference between the requested size (divided by 10) and the current size. For
        // example, x from 0 to 300 and a width of 4000 give (400 − 300) / 2 = 50.
        float extX = (float)(jsonData.paramsAry.width / 10 - (double)(endX - startX)) / 2;
        float extY = (float)(jsonData.paramsAry.height / 10 - (double)(endY - startY)) / 2;
        if (pointAry != null && pointAry.Count > 0)
        {
            foreach (RoomPointDto point in pointAry)
            {
                if (point != null)
                {
                    if (point.DeleteStatus != 1)
                    {
                        // Points right of the centre move out by extX and the rest move the other
                        // way. In the example, 300 goes to 350 and 0 goes to −50, a span of 400. A
                        // point exactly on the centre counts as the lower side.
                        if (point.x > centerPoint.x)
                        {
                            point.x = point.x + extX;
                        }
                        else
                        {
                            point.x = point.x - extX;
                        }

                        if (point.y > centerPoint.y)
                        {
                            point.y = point.y + extY;
                        }
                        else
                        {
                            point.y = point.y - extY;
                        }
                        // The point object is used without a null check and placed at z = −15, the
                        // depth used for point objects throughout this file.
                        ShareMethods.GetPointGObj(point).transform.localPosition = new Vector3((float)point.x, (float)point.y, -15f);
                    }
                }

            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetRoomLocation 3");
        List<RoomWallDto> reloadWallAry = new List<RoomWallDto>();
        // Only this room's walls are reloaded, although points it shares with other rooms have
        // also moved.
        for (int i = 0; i < findCurrentRoom.WallGUIDList.Count; i++)
        {
            RoomWallDto findWall = ShareMethods.GetWallDataByGUID(findCurrentRoom.WallGUIDList[i]);
            if (findWall != null)
            {
                reloadWallAry.Add(findWall);
            }
        }
        DrawHouseImage.current.ReloadAllWall(true, true, reloadWallAry);
        double newRoomHeight = jsonData.paramsAry.RoomHeight;
        // A RoomHeight of 0 or less leaves the heights unchanged; a positive value goes to
        // SetAllRoomHeight.
        if (newRoomHeight > 0)
        {
            SetAllRoomHeight((float)newRoomHeight);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetRoomLocation end");
    }

    /// <summary>
    /// 设置墙壁具体长度
    /// </summary>
    public void SetWallLocation(GameObject currentWallObj,double length)
    {
        // The tapped wall object is required even though the geometry below comes from
        // currentWallObj. Its name is used for the display length and for the GaiaWall lookup.
        if (ontapGObj == null)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请先选择墙壁", 0);
            return;
        }

        ShareMethods.shareMethods.AddLogStrMessage("SetWallLocation start");
        // With ProviderVersion 2, the coroutine on AccurateDrawShareMathods sets the length,
        // truncated to int. This path has no check for a length of zero or less.
        if (ShareMethods.currentProgramData.ProviderVersion == 2)
        {
            ShareMethods.shareMethods.AddLogStrMessage("SetWallLocation 1");
            GaiaDrawingEnginee.GaiaWall tempGaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(ontapGObj.name);
            if (tempGaiaWall == null)
            {
                ShareMethods.shareMethods.AddLogStrMessage("SetWallLocation 2");
                return;
            }
            StartCoroutine(AccurateDrawShareMathods.current.setTheLengthOfTheWall((int)length, ontapGObj, true));
        }
        else
        {
            if (length <= 0)
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("墙壁长度不能为0", 0);
                return;
            }
            if (currentWallObj != null)
            {
                ShareMethods.shareMethods.AddLogStrMessage("SetWallLocation 3");
                // The display length is stored before the geometry checks below, which can still
                // return without moving any point.
                ShareMethods.setWallDisplayLength(ontapGObj.name, (int)length);
                RoomWallDto findWall = ShareMethods.GetWallDataByGUID(currentWallObj.name);
                RoomPointDto beginPoint = null;
                RoomPointDto endPoint = null;

                if (findWall != null)
                {
                    ShareMethods.GetWallBeginAndEndPoint(findWall, out beginPoint, out endPoint);
                }
                if (beginPoint == null || endPoint == null)
                {
                    return;
                }
                Vector2 oldBeginPoint = new Vector2((float)beginPoint.x, (float)beginPoint.y);
                Vector2 oldEndPoint = new Vector2((float)endPoint.x, (float)endPoint.y);
                // The length is divided by furnitureScale to get scene units. A positive
                // changeLength means the wall is being shortened.
                float changeLength = Vector2.Distance(oldBeginPoint, oldEndPoint) - (float)length / ShareMethods.furnitureScale;
                // The point with the larger x moves; when the two x values are within 3, the end
                // point moves. For example, begin (500,0) and end (100,0) move the begin point.
                bool isChangeEnd = true;
                if (beginPoint.x > endPoint.x)
                {
                    if (Mathf.Abs((float)(beginPoint.x - endPoint.x)) > 3)
                    {
                        isChangeEnd = false;
                    }
                }
                ShareMethods.shareMethods.AddLogStrMessage("SetWallLocation 4");
                Vector2 resultPoint = new Vector2();
                Vector2 centerPoint = new Vector2();
                float extX = 0;
                float extY = 0;
                if (isChangeEnd)
                {
                    // The fixed point is passed first with the new scene length. extX and extY are
                    // the moving point's shift, and centerPoint is the fixed point that the other
                    // points are compared against.
                    resultPoint = shareMathD.GetPointByMarginSegmentBeginPointTo2D(oldBeginPoint, oldEndPoint, (float)length / ShareMethods.furnitureScale);
                    extX = resultPoint.x - oldEndPoint.x;
                    extY = resultPoint.y - oldEndPoint.y;
                    centerPoint = oldBeginPoint;
                }
                else
                {
                    resultPoint = shareMathD.GetPointByMarginSegmentBeginPointTo2D(oldEndPoint, oldBeginPoint, (float)length / ShareMethods.furnitureScale);
                    extX = resultPoint.x - oldBeginPoint.x;
                    extY = resultPoint.y - oldBeginPoint.y;
                    centerPoint = oldEndPoint;
                }

                // The collision check runs only when shortening; lengthening always goes ahead.
                if (changeLength > 0)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("SetWallLocation 5");
                    foreach (RoomWallDto tempWall in ShareMethods.currentProgramData.WallList)
                    {
                        if (tempWall != null)
                        {
                            if (tempWall.DeleteStatus != 1)
                            {
                                RoomPointDto tempBeginPoint = null;
                                RoomPointDto tempEndPoint = null;
                                ShareMethods.GetWallBeginAndEndPoint(tempWall, out tempBeginPoint, out tempEndPoint);
                                if (tempBeginPoint != null && tempEndPoint != null)
                                {
                                    float absXDis = Mathf.Abs((float)(tempBeginPoint.x - tempEndPoint.x));
                                    float absYDis = Mathf.Abs((float)(tempBeginPoint.y - tempEndPoint.y));
                                    if (absXDis > 1)
                                    {
                                        bool isget = false;
                                        // A live wall that strictly straddles the fixed point's x
                                        // and spans less in x than the shift aborts the change.
                                        // For example, a shift of −100 against a wall spanning 60
                                        // in x returns with nothing moved.
                                        if (tempBeginPoint.x > centerPoint.x && centerPoint.x > tempEndPoint.x)
                                        {
                                            isget = true;
                                        }
                                        else if (tempBeginPoint.x < centerPoint.x && centerPoint.x < tempEndPoint.x)
                                        {
                                            isget = true;
                                        }
                                        if (isget)
                                        {
                                            if (absXDis < Mathf.Abs(extX))
                                            {
                                                return;
                                            }
                                        }
                                    }

                                    // Same test along y, using the wall's y span against |extY|.
                                    if (absYDis > 1)
                                    {
                                        bool isget = false;
                                        if (tempBeginPoint.y > centerPoint.y && centerPoint.y > tempEndPoint.y)
                                        {
                                            isget = true;
                                        }
                                        else if (tempBeginPoint.y < centerPoint.y && centerPoint.y < tempEndPoint.y)
                                        {
                                            isget = true;
                                        }
                                        if (isget)
                                        {
                                            if (absYDis < Mathf.Abs(extY))
                                            {
                                                return;
                                            }
                                        }
                                    }

                                }
                            }

                        }

                    }
                }
                // The chosen end takes the computed position, and its object is placed at z = −15.
                if (isChangeEnd)
                {
                    endPoint.x = resultPoint.x;
                    endPoint.y = resultPoint.y;
                    GameObject endPointObj = ShareMethods.GetPointGObj(endPoint);
                    if (endPointObj != null)
                    {
                        endPointObj.transform.localPosition = new Vector3((float)endPoint.x, (float)endPoint.y, -15f);
                    }
                }
                else
                {
                    beginPoint.x = resultPoint.x;
                    beginPoint.y = resultPoint.y;
                    GameObject beginPointObj = ShareMethods.GetPointGObj(beginPoint);
                    if (beginPointObj != null)
                    {
                        beginPointObj.transform.localPosition = new Vector3((float)beginPoint.x, (float)beginPoint.y, -15f);
                    }
                }

                // After the move, this branch is taken when the moving point lies below the fixed
                // point in y; otherwise the else branch handles the above or level case.
                if ((beginPoint.y > endPoint.y && isChangeEnd) || (beginPoint.y < endPoint.y && !isChangeEnd))
                {
                    foreach (RoomPointDto point in ShareMethods.currentProgramData.PointList)
                    {
                        if (point != null)
                        {
                            if (point.DeleteStatus != 1)
                            {
                                if (point.gUID != beginPoint.gUID && point.gUID != endPoint.gUID)
                                {
                                    // Other points more than 3 units right of the fixed x shift by
                                    // extX, and points more than 3 units below the fixed y shift
                                    // by extY. The plan stretches or shrinks on the moving side.
                                    if (point.x > centerPoint.x && Mathf.Abs((float)point.x - centerPoint.x) > 3)
                                    {
                                        point.x = point.x + extX;
                                    }

                                    if (point.y < centerPoint.y && Mathf.Abs((float)point.y - centerPoint.y) > 3)
                                    {
                                        point.y = point.y + extY;
                                    }
                                    GameObject pointGobj = ShareMethods.GetPointGObj(point);
                                    if (pointGobj != null)
                                    {
                                        pointGobj.transform.localPosition = new Vector3((float)point.x, (float)point.y, -15f);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    foreach (RoomPointDto point in ShareMethods.currentProgramData.PointList)
                    {
                        if (point != null)
                        {
                            if (point.DeleteStatus != 1)
                            {
                                if (point.gUID != beginPoint.gUID && point.gUID != endPoint.gUID)
                                {
                                    if (point.x > centerPoint.x && Mathf.Abs((float)point.x - centerPoint.x) > 3)
                                    {
                                        point.x = point.x + extX;
                                    }

                                    // Mirror of the branch above: points more than 3 units above
                                    // the fixed y shift by extY.
                                    if (point.y > centerPoint.y && Mathf.Abs((float)point.y - centerPoint.y) > 3)
                                    {
                                        point.y = point.y + extY;
                                    }
                                    GameObject pointGobj = ShareMethods.GetPointGObj(point);
                                    if (pointGobj != null)
                                    {
                                        pointGobj.transform.localPosition = new Vector3((float)point.x, (float)point.y, -15f);
                                    }
                                }
                            }
                        }
                    }
                }
                // The wall is reselected and every wall reloaded, because points anywhere in the
                // plan may have moved.
                ChooseWallSetState(currentWallObj);
                DrawHouseImage.current.ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList);
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("SetWallLocation end");
    }
}
