/*
 * Rebuilds the whole home in 3D from ShareMethods.currentProgramData as one Unity coroutine, with
 * each yield return waiting for a nested coroutine before the next step runs. It clears leftover
 * room objects, aims the camera and builds the walls. It then builds each live room's floor and
 * ceiling, collects product IDs from room products and wall openings, and fetches product, model
 * and makeup records in single batched lookups. Room products already in 3D are moved back into
 * place; missing ones get loading boxes. Doors, windows, holes, custom images and trims follow,
 * and timing logs mark StartTime, CheckOne, CheckTwo, CheckThree and EndTime between these phases.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Ionic.Zip;
using Ionic.Zlib;

public partial class DrawRoomScript : MonoBehaviour
{
	/// <summary>
	/// Every yield return below hands control to a nested coroutine and resumes only after it
	/// finishes, so room textures, wall textures and each door, window or hole box are completed
	/// one at a time in list order.
	/// </summary>
	IEnumerator Go3DByHomeMode()
	{
		// The drag arrow is closed only when the shared instance exists.
		if (ShareMethods.shareMethods.my3DDragArrow != null)
		{
			ShareMethods.shareMethods.my3DDragArrow.openOrCloseDragArrow(false);
		}
		DownloadManage.downloadManage.addDownloadTimerStr("begin Go3DByHomeMode timer = " + ShareMethods.GetCurTime());
		//增加发送视角进入3D的日志
		mySendLogController.createU3DBirdEyeViewTimeLog(sendLogCheckNum.StartTime);
		// Objects of every room not marked deleted are cleared before anything is rebuilt; deleted
		// rooms are skipped here and in every later room loop.
		foreach (RoomDto tempWe in ShareMethods.currentProgramData.RoomList)
		{
			if (tempWe != null && tempWe.DeleteStatus != (int)DeleteStatus.IsDelete)
			{
				ClearOtherRoomObj(tempWe, null, false);
			}
		}

		// Holds GUIDs of doors, windows and holes already built in this pass; the creation loop
		// checks and adds to it, so each opening is built at most once.
		Go3DIsCreateDoorWin.Clear();
		ShareMethods.shareMethods.AddLogStrMessage("Go3DByHomeMode begin");
		AppCurrentMode = AppMode.HomeMode;
		cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList, 2800f);
		Go3DScript.Go3DSetDefault(false);
		mySendLogController.createU3DBirdEyeViewTimeLog(sendLogCheckNum.CheckOne);
		ShareMethods.shareMethods.AddLogStrMessage("Go3DByHomeMode create walls");
		// Runs immediately before the walls are built from the wall list.
		ShareMethods.SetWallMeshRoomVecDic();
		Go3DScript.Go3DCreateWall(ShareMethods.currentProgramData.WallList);
		ShareMethods.shareMethods.AddLogStrMessage("Go3DByHomeMode create floor");
		// Distinct floor texture IDs of live rooms are gathered so that one batched lookup covers
		// all rooms.
		List<string> floorIDList = new List<string>();

		// Distinct GUIDs of live rooms; used near the end to match custom images by the part of
		// WallGUID before the first '_'.
		List<string> roomGUIDs = new List<string>();
		foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
		{
			if (room != null && room.DeleteStatus != (int)DeleteStatus.IsDelete)
			{
				if (!roomGUIDs.Contains(room.gUID))
				{
					roomGUIDs.Add(room.gUID);
				}
				if (!string.IsNullOrEmpty(room.floorTextureID) && !floorIDList.Contains(room.floorTextureID))
				{
					floorIDList.Add(room.floorTextureID);
				}
			}
		}
		// Returns products keyed by ID; a room whose floor texture ID is absent from this
		// dictionary keeps the default of creating a baseboard.
		Dictionary<string, Products> floorTextureDic = CSencesController.Instance.fnGetProductsByIDs(floorIDList);
		foreach (RoomDto _room in ShareMethods.currentProgramData.RoomList)
		{
			if (_room != null && _room.DeleteStatus != (int)DeleteStatus.IsDelete)
			{
				// Stays true unless the floor product's proSort equals
				// ProduceSortList.defaultDiZhuanID; for example, a room whose floor product has
				// that sort passes false to Create3DCeilAndFloor.
				bool isCreateBottomVoice = true;
				if (!string.IsNullOrEmpty(_room.floorTextureID) && floorTextureDic.ContainsKey(_room.floorTextureID))
				{
					Products floorTexture = floorTextureDic[_room.floorTextureID];
					if (floorTexture != null && (floorTexture.proSort == ProduceSortList.defaultDiZhuanID))
					{
						//是地砖，在地砖材质中包含地砖脚线，不需要额外生成脚线
						isCreateBottomVoice = false;
					}
				}
				cHouse3D.Create3DCeilAndFloor(_room, isCreateBottomVoice);
				// The room's ceiling and floor textures finish before its ceiling partitions are
				// refreshed.
				yield return SetChoose3DCeilingFloorTexture(_room);
				foreach (CeilingPartitionDto ceilingDto in _room.CeilingPartitionList)
				{
					DrawCeilingPartition.current.RefreshCeilingPartitionMesh(ceilingDto);
				}
				// The partition draw state is switched off only for rooms that have at least one
				// partition.
				if (_room.CeilingPartitionList.Count > 0)
				{
					DrawCeilingPartition.current.setCeilingOpenDrawState(false, false, false);
				}
			}
		}
		//增加发送视角进入3D的日志
		mySendLogController.createU3DBirdEyeViewTimeLog(sendLogCheckNum.CheckTwo);
		ShareMethods.shareMethods.AddLogStrMessage("Go3DByHomeMode create Wall Texture");
		// All walls are textured here; each live wall is textured again after its openings are
		// built further down.
		yield return SetAllWallTexture(ShareMethods.currentProgramData.WallList);

		ShareMethods.shareMethods.AddLogStrMessage("Go3DByHomeMode set GroupLevel3D");
		// Runs before products are placed, since grouped products are then parented to group nodes
		// found with getGroupNodeObjIn3D.
		GroupController.Instance.setGroupLevel3D();
		ShareMethods.shareMethods.AddLogStrMessage("Go3DByHomeMode get ids");
		// Three distinct ID lists, built from live room products, feed the batched database
		// lookups below; empty or null IDs are skipped.
		List<string> proIDLists = new List<string>();
		List<string> modelIDLists = new List<string>();
		List<string> makeUPIDs = new List<string>();
		foreach (RoomProductDto rp in ShareMethods.currentProgramData.RoomProductDtoList)
		{
			if (rp != null && rp.DeleteStatus != (int)DeleteStatus.IsDelete)
			{
				if (!string.IsNullOrEmpty(rp.productID) && !proIDLists.Contains(rp.productID))
				{
					proIDLists.Add(rp.productID);
				}
				if (!string.IsNullOrEmpty(rp.ModelID) && !modelIDLists.Contains(rp.ModelID))
				{
					modelIDLists.Add(rp.ModelID);
				}
				if (!string.IsNullOrEmpty(rp.MakeupID) && !makeUPIDs.Contains(rp.MakeupID))
				{
					makeUPIDs.Add(rp.MakeupID);
				}
			}
		}

		// Doors, windows and holes all store their product in doorProductID; their IDs join
		// proIDLists, so one lookup returns room products and openings together.
		for (int i = 0; i < ShareMethods.currentProgramData.WallList.Count; i++)
		{
			RoomWallDto wallD = ShareMethods.currentProgramData.WallList[i];
			if (wallD != null && wallD.DeleteStatus != (int)DeleteStatus.IsDelete)
			{
				if (ShareMethods.currentProgramData.WallList[i].WallDoorList != null && ShareMethods.currentProgramData.WallList[i].WallDoorList.Count > 0)
				{
					for (int j = 0; j < ShareMethods.currentProgramData.WallList[i].WallDoorList.Count; j++)
					{
						RoomWallDoorDto tempDoor = ShareMethods.currentProgramData.WallList[i].WallDoorList[j];
						if (tempDoor != null && tempDoor.DeleteStatus != (int)DeleteStatus.IsDelete && !string.IsNullOrEmpty(tempDoor.doorProductID) && !proIDLists.Contains(tempDoor.doorProductID))
						{
							proIDLists.Add(tempDoor.doorProductID);
						}
					}
				}
				if (ShareMethods.currentProgramData.WallList[i].WallWindowList != null && ShareMethods.currentProgramData.WallList[i].WallWindowList.Count > 0)
				{
					for (int j = 0; j < ShareMethods.currentProgramData.WallList[i].WallWindowList.Count; j++)
					{
						RoomWallWindowDto tempWin = ShareMethods.currentProgramData.WallList[i].WallWindowList[j];
						if (tempWin != null && tempWin.DeleteStatus != (int)DeleteStatus.IsDelete && !string.IsNullOrEmpty(tempWin.doorProductID) && !proIDLists.Contains(tempWin.doorProductID))
						{
							proIDLists.Add(tempWin.doorProductID);
						}
					}
				}
				if (ShareMethods.currentProgramData.WallList[i].WallHoleList != null && ShareMethods.currentProgramData.WallList[i].WallHoleList.Count > 0)
				{
					for (int j = 0; j < ShareMethods.currentProgramData.WallList[i].WallHoleList.Count; j++)
					{
						RoomWallHoleDto tempHole = ShareMethods.currentProgramData.WallList[i].WallHoleList[j];
						if (tempHole != null && tempHole.DeleteStatus != (int)DeleteStatus.IsDelete && !string.IsNullOrEmpty(tempHole.doorProductID) && !proIDLists.Contains(tempHole.doorProductID))
						{
							proIDLists.Add(tempHole.doorProductID);
						}
					}
				}
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage("Go3DByHomeMode DB get pro");
		Dictionary<string, Products> proDic = CSencesController.Instance.fnGetProductsByIDs(proIDLists);
		Dictionary<string, ProductModels> modelDic = CSencesController.Instance.fnGetProductModelsByIDs(modelIDLists);
		// Makeup IDs are sent as one comma-separated string, for example ["12","34"] becomes
		// "12,34"; an empty list yields an empty string.
		Dictionary<string, ProductModelTextures> makeUPDic = CSencesController.Instance.fnGetProductModelTexturesListProductIDs(string.Join(",", makeUPIDs.ToArray()));
		ShareMethods.shareMethods.AddLogStrMessage("Go3DByHomeMode get download pro");
		// TotalProduct is cleared, then replaced by the list of room products that have no 3D
		// object yet and whose productID was found in proDic.
		DownloadManage.downloadManage.TotalProduct.Clear();
		List<string> willTotalProduct = new List<string>();
		foreach (RoomProductDto pro in ShareMethods.currentProgramData.RoomProductDtoList)
		{
			if (pro != null && pro.DeleteStatus != (int)DeleteStatus.IsDelete && ShareMethods.GetProduct3DGObj(pro.gUID) == null && proDic.ContainsKey(pro.productID))
			{
				if (!willTotalProduct.Contains(pro.productID))
				{
					willTotalProduct.Add(pro.gUID);
				}
			}
		}

		DownloadManage.downloadManage.TotalProduct = willTotalProduct;
		// The loading panel with a cancel option is shown only when more than one entry is
		// pending; with zero or one entry it stays hidden and DisplayType is left unchanged.
		if (DownloadManage.downloadManage.TotalProduct != null && DownloadManage.downloadManage.TotalProduct.Count > 1)
		{
			ShareMethods.currentProgramData.DisplayType = -1;
			LoadingPanel.loadingPanel.cancelType = LoadingCancelType.ShowCancle;
			CUserInterface.fnSetLoading("1");
		}
		ShareMethods.shareMethods.AddLogStrMessage("Go3DByHomeMode gui zao ni");
		// Groups room products by product ID, so each such product is created once, with all of
		// its placements, after the main loop.
		Dictionary<string, List<RoomProductDto>> guiZaoNiDic = new Dictionary<string, List<RoomProductDto>>();
		Dictionary<string, Products> guiZaoNiProDic = new Dictionary<string, Products>();

		ShareMethods.shareMethods.AddLogStrMessage("Go3DByHomeMode create pro");
		foreach (RoomProductDto pro in ShareMethods.currentProgramData.RoomProductDtoList)
		{
			// Only live room products that have a RoomDtoGuid are handled; the rest are passed
			// over.
			if (pro != null && pro.DeleteStatus != (int)DeleteStatus.IsDelete && pro.RoomDtoGuid != null)
			{
				GameObject getProObjFromGroup = ShareMethods.GetProductGObj(pro.gUID);
				if (getProObjFromGroup != null)
				{
					HouseGroupProduct group = null;
					HouseGroupProduct level1Group = null;
					GroupController.Instance.GetProductInGroupAndLevel1Group(pro.gUID, out group, out level1Group);
					// An ungrouped 2D object is put under GlobalObject.houseAnchor for a moment
					// and then returned to its former parent.
					if (group == null)
					{
						GameObject goFather = getProObjFromGroup.transform.parent.gameObject;
						getProObjFromGroup.transform.parent = GlobalObject.houseAnchor.transform;
#pragma warning disable 168
						Vector2 temp = new Vector2(getProObjFromGroup.transform.localPosition.x, getProObjFromGroup.transform.localPosition.y);
#pragma warning restore 168
						getProObjFromGroup.transform.parent = goFather.transform;
					}
				}

				// Every handled product is recorded as used, except those for which
				// CheckRoomProductIsSolriRel returns true.
				if (!ShareMethods.shareMethods.CheckRoomProductIsSolriRel(pro))//装饰画不需要记录
				{
					ShareMethods.shareMethods.addProToUsed(pro.productID);
				}
				// A wall-category product whose wall, looked up including deleted walls, is
				// deleted is itself marked deleted; this changes the shared DTO, so the check
				// below and later saves see it as deleted.
				bool isProIsDeleteByWall = false;
				if (wallCategorys.Contains(pro.categoryID.ToString()) || modelingWallCategorys.Contains(pro.categoryID.ToString()))
				{
					if (!string.IsNullOrEmpty(pro.wallGUID))
					{
						RoomWallDto wallD = ShareMethods.GetWallDataByGUIDContainDelete(pro.wallGUID);
						if (wallD != null && wallD.DeleteStatus == (int)DeleteStatus.IsDelete)
						{
							isProIsDeleteByWall = true;
						}
					}
				}
				if (isProIsDeleteByWall)
				{
					pro.DeleteStatus = (int)DeleteStatus.IsDelete;
				}
				if (wallCategorys.Contains(pro.categoryID.ToString()) || modelingWallCategorys.Contains(pro.categoryID.ToString()))
				{
					// Live wall-category products are registered once per GUID in
					// willDownloadedWallShiPin with a null value.
					if (!ShareMethods.shareMethods.willDownloadedWallShiPin.ContainsKey(pro.gUID) && pro.DeleteStatus == (int)DeleteStatus.NoDelete)
					{
						ShareMethods.shareMethods.willDownloadedWallShiPin.Add(pro.gUID, null);
					}
				}

				//这里是将已经创建好的进行位置调整，这里不要查询数据库创建　这里的创建替代的是目录里面的创建  所以非常重要
				if (ShareMethods.GetProduct3DGObj(pro.gUID) != null)
				{
					// Existing 3D objects are repositioned, not recreated. The "x_y" coordinate
					// maps to x and z, and marginFloor to height, each divided by exceptNum; for
					// example "1200_3400" with marginFloor 0 gives (1200/exceptNum, 0,
					// 3400/exceptNum).
					GameObject proIn3D = ShareMethods.GetProduct3DGObj(pro.gUID);
					HouseGroupProduct group = null;
					HouseGroupProduct level1Group = null;
					GroupController.Instance.GetProductInGroupAndLevel1Group(pro.gUID, out group, out level1Group);
					// The group node is created on demand. Because setting transform.parent keeps
					// the world transform, local scale and rotation are saved first and restored
					// afterwards, so they stay relative to the group node.
					if (group != null)
					{
						if (GroupController.Instance.getGroupNodeObjIn3D(group.GUID) == null)
						{
							GroupController.Instance.addGroupParentNodeIn3D(group);
						}
						Vector3 oriScale = proIn3D.transform.localScale;
						Quaternion oriRotation = proIn3D.transform.localRotation;
						GameObject groupObj = GroupController.Instance.getGroupNodeObjIn3D(group.GUID);
						proIn3D.transform.parent = groupObj.transform;
						string[] tempCoord = pro.coordinate.Split('_');
						proIn3D.transform.localPosition = new Vector3(float.Parse(tempCoord[0]) / ShareMethods.exceptNum, (float)pro.marginFloor / ShareMethods.exceptNum, float.Parse(tempCoord[1]) / ShareMethods.exceptNum);
						proIn3D.transform.localScale = oriScale;
						proIn3D.transform.localRotation = oriRotation;
						Model3DLayer.setModel3DDefaultLayer(proIn3D, pro.isMiniVersion);
						ChangeProduct.Instance.MirrorOverturn(pro.FlipStatus, proIn3D, true);
					}
					else
					{
						// An ungrouped object is placed at its saved coordinate and then set by
						// Set3DGObjPointAndRotation; its 3D object is destroyed if its wall was
						// deleted.
						float tempX = float.Parse(pro.coordinate.Split('_')[0]);
						float tempY = float.Parse(pro.coordinate.Split('_')[1]);
						proIn3D.transform.localPosition = new Vector3(tempX / ShareMethods.exceptNum, (float)pro.marginFloor / ShareMethods.exceptNum, tempY / ShareMethods.exceptNum);
						if (proDic.ContainsKey(pro.productID) && !isProIsDeleteByWall)
						{
							Products tempPro = proDic[pro.productID];
							if (tempPro.proSort == ProduceSortList.defaultShiPinID && !ShareMethods.shareMethods.willDownloadedShiPin.ContainsKey(pro.gUID))
							{
								ShareMethods.shareMethods.willDownloadedShiPin.Add(pro.gUID, tempPro);
							}

							DownloadAndCreateAssect.downloadAndCreateAssect.Set3DGObjPointAndRotation(tempPro, pro, proIn3D);
						}
						if (isProIsDeleteByWall && proIn3D != null)
						{
							UnityEngine.Object.DestroyImmediate(proIn3D);
						}
					}
				}
				//这里是将没有创建好的产品进行创建　这里的创建替代的是目录里面的创建  所以非常重要
				else if (proDic.ContainsKey(pro.productID) && !isProIsDeleteByWall)
				{
					// A product not yet in 3D first has its model and makeup aligned with the
					// saved choice. tempPro is the proDic entry, so these changes also hold for
					// later room products with the same productID.
					Products tempPro = proDic[pro.productID];
					if (tempPro.ModelList.Count > 0)
					{
						// When the saved model differs from the first model and is not "0", the
						// fetched model replaces ModelList[0]. Example: first model A, saved B,
						// MakeupID "0", B has makeups [m1, m2]; MakeupID becomes m1's ID and B
						// keeps both makeups.
						if (tempPro.ModelList[0].ID != pro.ModelID && pro.ModelID != "0")
						{
							if (!string.IsNullOrEmpty(pro.ModelID) && modelDic.ContainsKey(pro.ModelID))
							{
								ProductModels tempModel = modelDic[pro.ModelID];
								bool isParams = true;
								if (pro.MakeupID == null || pro.MakeupID == "0")
								{
									if (tempModel.ModelMakeUPList.Count > 0)
									{
										isParams = false;
										pro.MakeupID = tempModel.ModelMakeUPList[0].ID;
									}
								}
								if (isParams && pro.MakeupID != null && makeUPDic.ContainsKey(pro.MakeupID))
								{
									tempModel.ModelMakeUPList = new List<ProductModelTextures>();
									tempModel.ModelMakeUPList.Add(makeUPDic[pro.MakeupID]);
								}
								tempPro.ModelList[0] = tempModel;
							}
							else if (string.IsNullOrEmpty(pro.ModelID))
							{
								pro.ModelID = tempPro.ModelList[0].ID;
								if (string.IsNullOrEmpty(pro.MakeupID) && tempPro.ModelList[0].ModelMakeUPList.Count > 0)
								{
									pro.MakeupID = tempPro.ModelList[0].ModelMakeUPList[0].ID;
								}
							}
						}
						else if (tempPro.ModelList[0].ModelMakeUPList.Count > 0 && tempPro.ModelList[0].ModelMakeUPList[0].ID != pro.MakeupID)
						{
							if (pro.MakeupID != "0")
							{
								if (!string.IsNullOrEmpty(pro.MakeupID) && makeUPDic.ContainsKey(pro.MakeupID))
								{
									tempPro.ModelList[0].ModelMakeUPList.Clear();
									tempPro.ModelList[0].ModelMakeUPList.Add(makeUPDic[pro.MakeupID]);
								}
							}
						}
					}
					if (tempPro.proSort == ProduceSortList.defaultShiPinID && !ShareMethods.shareMethods.willDownloadedShiPin.ContainsKey(pro.gUID))
					{
						ShareMethods.shareMethods.willDownloadedShiPin.Add(pro.gUID, tempPro);
					}
					// Products of this sort are only collected here and built in groups below;
					// every other product gets its own loading box.
					if (tempPro.proSort == ProduceSortList.defaultGuiZaoNiChanPin)
					{
						if (guiZaoNiDic.ContainsKey(tempPro.ID))
						{
							guiZaoNiDic[tempPro.ID].Add(pro);
						}
						else
						{
							List<RoomProductDto> temp = new List<RoomProductDto>();
							temp.Add(pro);
							guiZaoNiDic.Add(tempPro.ID, temp);
						}
						if (!guiZaoNiProDic.ContainsKey(tempPro.ID))
						{
							guiZaoNiProDic.Add(tempPro.ID, tempPro);
						}
						DownloadAndCreateAssect.downloadAndCreateAssect.allWallGuiZaoNiChanPin.Add(pro);
					}
					else
					{
						DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn3D(pro, tempPro);
					}
				}
			}
		}
		//gui zao ni im 3d
		ShareMethods.shareMethods.AddLogStrMessage("Go3DByHomeMode create guizaoni");
		// One CreateGuiZaoNiProLoadingBox call per product ID, each taking every room product that
		// uses it.
		foreach (string proID in guiZaoNiDic.Keys)
		{
			List<RoomProductDto> pros = guiZaoNiDic[proID];
			Products tempPro = guiZaoNiProDic[proID];
			DownloadAndCreateAssect.downloadAndCreateAssect.CreateGuiZaoNiProLoadingBox(pros, tempPro);
		}
		//增加发送视角进入3D的日志
		mySendLogController.createU3DBirdEyeViewTimeLog(sendLogCheckNum.CheckThree);
		ShareMethods.shareMethods.AddLogStrMessage("Go3DByHomeMode create door win hole");
		// For each live wall, openings are built once each. isGaiaDefault ones are built directly,
		// with only the matching argument set; others need a proDic entry, are marked used and are
		// awaited one by one. Door and window product IDs are added to TotalProduct, but hole IDs
		// are not.
		for (int i = 0; i < ShareMethods.currentProgramData.WallList.Count; i++)
		{
			RoomWallDto wallD = ShareMethods.currentProgramData.WallList[i];
			if (wallD != null && wallD.DeleteStatus != (int)DeleteStatus.IsDelete)
			{
				if (ShareMethods.currentProgramData.WallList[i].WallDoorList != null && ShareMethods.currentProgramData.WallList[i].WallDoorList.Count > 0)
				{
					for (int j = 0; j < ShareMethods.currentProgramData.WallList[i].WallDoorList.Count; j++)
					{
						RoomWallDoorDto tempDoor = ShareMethods.currentProgramData.WallList[i].WallDoorList[j];
						if (tempDoor != null && tempDoor.DeleteStatus != (int)DeleteStatus.IsDelete && !Go3DIsCreateDoorWin.Contains(tempDoor.gUID))
						{
							Go3DIsCreateDoorWin.Add(tempDoor.gUID);
							if (tempDoor.isGaiaDefault)//如果是默认的盖亚资源
							{
								AccurateDrawCreateGObj.current.create3DDoubleFaceAttachment(tempDoor, null, null);
							}
							else if (proDic.ContainsKey(tempDoor.doorProductID))
							{
								ShareMethods.shareMethods.addProToUsed(tempDoor.doorProductID);
								Products tempPro = proDic[tempDoor.doorProductID];
								DownloadManage.downloadManage.TotalProduct.Add(tempPro.ID);
								yield return DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinBoxIn3D(tempDoor, null, tempPro);
							}
						}
					}
				}
				if (ShareMethods.currentProgramData.WallList[i].WallWindowList != null && ShareMethods.currentProgramData.WallList[i].WallWindowList.Count > 0)
				{
					for (int j = 0; j < ShareMethods.currentProgramData.WallList[i].WallWindowList.Count; j++)
					{
						RoomWallWindowDto tempWin = ShareMethods.currentProgramData.WallList[i].WallWindowList[j];
						if (tempWin != null && tempWin.DeleteStatus != (int)DeleteStatus.IsDelete && !Go3DIsCreateDoorWin.Contains(tempWin.gUID))
						{
							Go3DIsCreateDoorWin.Add(tempWin.gUID);
							if (tempWin.isGaiaDefault)//如果是默认的盖亚资源
							{
								AccurateDrawCreateGObj.current.create3DDoubleFaceAttachment(null, tempWin, null);
							}
							else if (proDic.ContainsKey(tempWin.doorProductID))
							{
								ShareMethods.shareMethods.addProToUsed(tempWin.doorProductID);
								Products tempPro = proDic[tempWin.doorProductID];
								DownloadManage.downloadManage.TotalProduct.Add(tempPro.ID);
								yield return DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinBoxIn3D(null, tempWin, tempPro);
							}
						}
					}
				}
				if (ShareMethods.currentProgramData.WallList[i].WallHoleList != null && ShareMethods.currentProgramData.WallList[i].WallHoleList.Count > 0)
				{
					for (int j = 0; j < ShareMethods.currentProgramData.WallList[i].WallHoleList.Count; j++)
					{
						RoomWallHoleDto tempHole = ShareMethods.currentProgramData.WallList[i].WallHoleList[j];
						if (tempHole != null && tempHole.DeleteStatus != (int)DeleteStatus.IsDelete && !Go3DIsCreateDoorWin.Contains(tempHole.gUID))
						{
							Go3DIsCreateDoorWin.Add(tempHole.gUID);
							if (tempHole.isGaiaDefault)//如果是默认的盖亚资源
							{
								AccurateDrawCreateGObj.current.create3DDoubleFaceAttachment(null, null, tempHole);
							}
							else if (proDic.ContainsKey(tempHole.doorProductID))
							{
								ShareMethods.shareMethods.addProToUsed(tempHole.doorProductID);
								Products tempPro = proDic[tempHole.doorProductID];
								yield return DownloadAndCreateAssect.downloadAndCreateAssect.CreateHoleLoadingBoxIn3D(tempHole, tempPro);
							}
						}
					}
				}
				//添加图片绘制的自定义Image
				foreach (HouseUsedCustomImage hCi in ShareMethods.currentProgramData.HouseUsedCustomImage)
				{
					// Custom images attached to this wall must match its gUID exactly and have a
					// gUID longer than five characters.
					if (hCi != null && hCi.State != (int)DeleteStatus.IsDelete && hCi.WallGUID == ShareMethods.currentProgramData.WallList[i].gUID && hCi.gUID != null && hCi.gUID.Length > 5)
					{
						yield return CHouse3D_DragObject.current.CreateCustomImageTo3D(hCi);
					}
				}
				// The wall is refreshed and textured again only after its openings and images
				// exist.
				DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(ShareMethods.currentProgramData.WallList[i], true);
				List<RoomWallDto> willSetTextureWalls = new List<RoomWallDto>();
				willSetTextureWalls.Add(ShareMethods.currentProgramData.WallList[i]);
				yield return drawRoomScript.SetAllWallTexture(willSetTextureWalls);
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage("Go3DByHomeMode create House Used Custom Image");
		foreach (HouseUsedCustomImage hCi in ShareMethods.currentProgramData.HouseUsedCustomImage)
		{
			// The second pass builds images whose WallGUID, cut at the first '_', names a live
			// room; for example "R1_x" matches room "R1".
			if (hCi != null && hCi.State != (int)DeleteStatus.IsDelete && roomGUIDs.Contains(hCi.WallGUID.Split('_')[0]))
			{
				yield return CHouse3D_DragObject.current.CreateCustomImageTo3D(hCi);
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage("Go3DByHomeMode create bo da xian");
		Go3DScript.Go3DCreateBoDaXian(ShareMethods.currentProgramData.RoomList);
		ShareMethods.shareMethods.AddLogStrMessage("Go3DByHomeMode set shi pin height");
		Go3DScript.Go3DSetShiPinHeight();
		// These flags are set only after all wall, room and opening steps have completed.
		load2DOrGo3DScene = true;
		ShareMethods.shareMethods.AddLogStrMessage("Go3DByHomeMode 222222");
		CSencesController.Instance.IsLock3D = true;
		// The camera scale panel starts at TBOrbit's current IdealDistance, with a range of 1 to
		// 20.
		float initScale = GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().IdealDistance;
		UIBaseManger.GetWindow<SetCameraScalePanel>().SetInitValue(initScale, 1f, 20f);
		CHouse3D.cHouse3D.RefulshWallDragStart();
		mySendLogController.createU3DBirdEyeViewTimeLog(sendLogCheckNum.EndTime);
	}
}
