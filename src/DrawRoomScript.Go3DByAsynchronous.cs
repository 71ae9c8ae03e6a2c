/*
 * Builds the 3D view of one room as a Unity coroutine. It first creates the room's walls, ceiling,
 * floor and wall textures. It then collects product, model and makeup IDs and resolves them in
 * three batched lookups. Next it walks every live room product, works out which room it belongs
 * to, and either repositions its existing 3D object or queues a loading box for it. After that it
 * builds doors, windows, holes and custom images wall by wall, runs a second texture pass, and
 * creates the BoDaXian. On the top-level call only, it then recurses once into rooms that share a
 * wall with this one, tracking them in dontRenderRoom so that none is loaded twice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class DrawRoomScript : MonoBehaviour
{
	/// <param name="isUseMemoryJudge">是否通过内存判断</param>
	/// <param name="currentRoom">currentRoom</param>
	/// <param name="cAllWalls">cAllWalls</param>
	public IEnumerator Go3DByAsynchronous(bool isUseMemoryJudge, RoomDto currentRoom, List<RoomWallDto> cAllWalls, bool isRelationRoom = false, bool addTotalProduct = true)
	{
		// When curIsYeZhuGuide is 1, the orbit camera is set to a fixed distance, yaw and pitch
		// before anything is built, and the same flag also triggers RefulshWall(false) at the very
		// end.
		if (ShareMethods.curIsYeZhuGuide == 1)
		{
			GlobalObject.camera3D.GetComponent<TBOrbit>().idealDistance = 4.9f;
			GlobalObject.camera3D.GetComponent<TBOrbit>().idealYaw = -77.78749f;
			GlobalObject.camera3D.GetComponent<TBOrbit>().idealPitch = -1.190622f;
		}

		// The 3D drag arrow is closed only if one exists; otherwise nothing happens.
		if (ShareMethods.shareMethods.my3DDragArrow != null)
		{
			ShareMethods.shareMethods.my3DDragArrow.openOrCloseDragArrow(false);
		}

		DownloadManage.downloadManage.addDownloadTimerStr("begin go3D timer = " + ShareMethods.GetCurTime());
		mySendLogController.createU3DSingleRoomGo3DTimeLog(sendLogCheckNum.CheckOne, "isRelationRoom = " + isRelationRoom.ToString());
		// Unlocks the 3D scene before it is rebuilt, and the isRelationRoom flag is forwarded into
		// the default 3D setup.
		CSencesController.Instance.IsLock3D = false;
		ShareMethods.shareMethods.AddLogStrMessage("Go3DByAsynchronous begin");
		Go3DScript.Go3DSetDefault(isRelationRoom);

		Dictionary<string, RoomDto> _roomDic = ShareMethods.currentProgramData.getRoomDic();
		Dictionary<string, RoomPointDto> _pointDic = ShareMethods.currentProgramData.getPointDic();
		// Starts as an empty list rather than null, so that when the new-draw branch is skipped or
		// currentRoom is null, the later wall loops run zero times and the texture pass gets an
		// empty list.
		List<RoomWallDto> _createWalls = new List<RoomWallDto>();

		if (ShareMethods.isNewDrawHouseCode && currentRoom != null)
		{
			// The walls are collected first, then the wall-mesh room dictionary is refreshed, and
			// only then are the wall meshes created from that list.
			_createWalls = DrawHouseImage.current.GetInRoomWall(currentRoom);
			ShareMethods.SetWallMeshRoomVecDic();//房间墙的距离已经计算完成
			Go3DScript.Go3DCreateWall(_createWalls);

			// The floor counts as default unless a floor texture ID is set and its product's
			// proSort equals defaultDiZhuanID. An empty ID, an unknown product or any other sort
			// all leave the value true.
			bool isDefaultDiTi = true;
			if (currentRoom.floorTextureID != null && currentRoom.floorTextureID.Length > 0)
			{
				Products product = CSencesController.Instance.fnGetProducts(currentRoom.floorTextureID);
				if (product != null && product.proSort == ProduceSortList.defaultDiZhuanID)//判断是否是默认地转
				{
					isDefaultDiTi = false;
				}
			}
			cHouse3D.Create3DCeilAndFloor(currentRoom, isDefaultDiTi, _pointDic);
			// Unity waits for the nested coroutine that applies the ceiling and floor textures to
			// finish before the partition meshes are refreshed.
			yield return SetChoose3DCeilingFloorTexture(currentRoom);

			foreach (var item in currentRoom.CeilingPartitionList)
			{
				DrawCeilingPartition.current.RefreshCeilingPartitionMesh(item);
			}

			// The ceiling-partition draw state is changed only when the room actually has
			// partitions.
			if (currentRoom.CeilingPartitionList.Count > 0)
			{
				DrawCeilingPartition.current.setCeilingOpenDrawState(false, true);
			}
		}

		ShareMethods.shareMethods.AddLogStrMessage("Go3D setTexWall");
		// This first texture pass uses only the wall list; a second pass after the doors and
		// windows are built also receives the product dictionary.
		yield return SetAllWallTexture(_createWalls);
		ShareMethods.shareMethods.AddLogStrMessage("Go3D  如果选中一个房间 则只加载当前房间的产品");
		GroupController.Instance.setGroupLevel3D();

		// IDs are gathered from every live product in the program, not only those in the current
		// room, so that later lookups also cover products whose room is reassigned below. Each
		// list holds each ID at most once.
		List<string> proIDs = new List<string>();//获取产品的ids
		List<string> modelIDs = new List<string>();//获取模型的ids
		List<string> makeupIDs = new List<string>();//获取贴图的ids
		foreach (RoomProductDto product in ShareMethods.currentProgramData.RoomProductDtoList)
		{
			if (product != null && product.DeleteStatus != 1)
			{
				if (!string.IsNullOrEmpty(product.productID) && !proIDs.Contains(product.productID))
				{
					proIDs.Add(product.productID);
				}
				if (!string.IsNullOrEmpty(product.ModelID) && !modelIDs.Contains(product.ModelID))
				{
					modelIDs.Add(product.ModelID);
				}
				if (!string.IsNullOrEmpty(product.MakeupID) && !makeupIDs.Contains(product.MakeupID))
				{
					makeupIDs.Add(product.MakeupID);
				}
			}
		}


		ShareMethods.shareMethods.AddLogStrMessage("Go3D  fur proIDs");
		// Door, window and hole product IDs come only from this room's walls. Entries marked
		// isGaiaDefault are skipped here because they are later built without a product. Windows
		// and holes also keep their product ID in doorProductID.
		if (_createWalls != null)
		{
			for (int index = 0; index < _createWalls.Count; index++)
			{
				var item1 = _createWalls[index];
				if (item1 != null && item1.DeleteStatus != 1)
				{
					if (item1.WallDoorList != null && item1.WallDoorList.Count > 0)
					{
						for (int m1 = 0; m1 < item1.WallDoorList.Count; m1++)
						{
							RoomWallDoorDto item2 = item1.WallDoorList[m1];
							if (item2 != null && item2.DeleteStatus != 1 && !item2.isGaiaDefault)
							{
								if (!string.IsNullOrEmpty(item2.doorProductID) && !proIDs.Contains(item2.doorProductID))
								{
									proIDs.Add(item2.doorProductID);
								}
							}
						}
					}
					if (item1.WallWindowList != null && item1.WallWindowList.Count > 0)
					{
						for (int m1 = 0; m1 < item1.WallWindowList.Count; m1++)
						{
							RoomWallWindowDto item2 = item1.WallWindowList[m1];
							if (item2 != null && item2.DeleteStatus != 1 && !item2.isGaiaDefault)
							{
								if (!string.IsNullOrEmpty(item2.doorProductID) && !proIDs.Contains(item2.doorProductID))
								{
									proIDs.Add(item2.doorProductID);
								}
							}
						}
					}
					if (item1.WallHoleList != null && item1.WallHoleList.Count > 0)
					{
						for (int m1 = 0; m1 < item1.WallHoleList.Count; m1++)
						{
							RoomWallHoleDto item2 = item1.WallHoleList[m1];
							if (item2 != null && item2.DeleteStatus != 1 && !item2.isGaiaDefault)
							{
								if (!string.IsNullOrEmpty(item2.doorProductID) && !proIDs.Contains(item2.doorProductID))
								{
									proIDs.Add(item2.doorProductID);
								}
							}
						}
					}
				}
			}
		}




		ShareMethods.shareMethods.AddLogStrMessage("Go3D  _createWalls proIDs");
		// Three batched lookups replace per-item queries. The makeup lookup takes one comma-joined
		// string, so the IDs "a" and "b" are sent as "a,b".
		Dictionary<string, Products> proDic = CSencesController.Instance.fnGetProductsByIDs(proIDs);
		Dictionary<string, ProductModels> modelDic = CSencesController.Instance.fnGetProductModelsByIDs(modelIDs);
		Dictionary<string, ProductModelTextures> makeUpDic = CSencesController.Instance.fnGetProductModelTexturesListProductIDs(string.Join(",", makeupIDs.ToArray()));


		// The pending list is cleared and then filled with the gUIDs of live products that have no
		// 3D object yet and whose productID was found in proDic. When addTotalProduct is false it
		// is left empty.
		DownloadManage.downloadManage.TotalProduct.Clear();
		List<string> willDownNoProducts = new List<string>();
		foreach (RoomProductDto item in ShareMethods.currentProgramData.RoomProductDtoList)
		{
			if (item != null && item.DeleteStatus != 1 && ShareMethods.GetProduct3DGObj(item.gUID) == null && !string.IsNullOrEmpty(item.productID))
			{
				if (proDic.ContainsKey(item.productID) && !willDownNoProducts.Contains(item.productID))
				{
					willDownNoProducts.Add(item.gUID);
				}
			}
		}
		if (addTotalProduct)
		{
			DownloadManage.downloadManage.TotalProduct = willDownNoProducts;
		}

		// The loading panel with a cancel option is shown only when more than one product is
		// pending; zero or one pending item shows no loading screen.
		if (DownloadManage.downloadManage.TotalProduct != null && DownloadManage.downloadManage.TotalProduct.Count > 1)
		{
			ShareMethods.currentProgramData.DisplayType = -1;
			LoadingPanel.loadingPanel.cancelType = LoadingCancelType.ShowCancle;
			CUserInterface.fnSetLoading("1");
		}

		ShareMethods.shareMethods.AddLogStrMessage("Go3D  _createWalls proIDs 22");
		mySendLogController.createU3DSingleRoomGo3DTimeLog(sendLogCheckNum.CheckTwo);
		// These two dictionaries group room products by product ID, so that after the loop each
		// such product gets a single loading-box call covering all of its instances.
		Dictionary<string, List<RoomProductDto>> allGuiZaoNiChanPinDownLists = new Dictionary<string, List<RoomProductDto>>();
		Dictionary<string, Products> allGuiZaoNiChanPin = new Dictionary<string, Products>();
		// Reset on every call, then counted up once for each product in the current room whose
		// categoryID is 22180.
		CurRoomhasDiTai = 0;
		foreach (RoomProductDto item in ShareMethods.currentProgramData.RoomProductDtoList)
		{
			if (item != null && item.DeleteStatus != 1)
			{
				// The coordinate is an "x_z" string. For example, "1200_350" gives x 1200 and z
				// 350 in 2D units.
				string[] _fangXiangLocation = item.coordinate.Split(new char[] { '_' });
				string TheRoomisinnernum = "";

				HouseGroupProduct hgp = null;
				HouseGroupProduct hg = null;
				// The room is resolved in this order. A product inside a level1 group uses the
				// group's coordinate and writes the resulting room back onto both group records.
				// Otherwise, a product already tagged with the current room keeps that tag. All
				// other products are located by their own coordinate.
				GroupController.Instance.GetProductInGroupAndLevel1Group(item.gUID, out hgp, out hg);//判断产品是否在组合里和level1组合里
				if (hg != null && hgp != null)//判断是否到level1组合层 level1组合层的组合需要重新设置所在的房间
				{
					string[] xy = hg.coordinate.Split(new char[] { '_' });
					TheRoomisinnernum = ShareMethods.GetLoactionInRoomInside(new Vector2(float.Parse(xy[0]), float.Parse(xy[1])));
					hg.RoomDtoGUID = TheRoomisinnernum;
					hgp.RoomDtoGUID = TheRoomisinnernum;
				}
				else if (item.RoomDtoGuid == currentRoom.gUID)
				{
					TheRoomisinnernum = item.RoomDtoGuid;
				}
				else
				{
					TheRoomisinnernum = ShareMethods.GetLoactionInRoomInside(new Vector2(float.Parse(_fangXiangLocation[0]), float.Parse(_fangXiangLocation[1])));
				}

				// Only products that resolve to the current room are touched; all other products
				// keep their data and 3D state unchanged.
				if (TheRoomisinnernum == currentRoom.gUID)
				{

					// When the resolved room differs from the stored one, the product is added to
					// the current room's list and removed from its old room's list, if that room
					// is in _roomDic.
					bool isMoveRoom = true;
					string oldRoomGUID = item.RoomDtoGuid;
					if (item.RoomDtoGuid == TheRoomisinnernum)
					{
						isMoveRoom = false;
					}

					item.RoomDtoGuid = TheRoomisinnernum;
					if (!currentRoom.RoomProductDtoGUIDList.Contains(item.gUID))
					{
						currentRoom.RoomProductDtoGUIDList.Add(item.gUID);
					}

					if (isMoveRoom && !string.IsNullOrEmpty(oldRoomGUID))
					{
						if (_roomDic.ContainsKey(oldRoomGUID))
						{
							if (oldRoomGUID != currentRoom.gUID)
							{
								RoomDto oldDeRoom = _roomDic[oldRoomGUID];
								if (oldDeRoom.RoomProductDtoGUIDList != null && oldDeRoom.RoomProductDtoGUIDList.Contains(item.gUID))
								{
									oldDeRoom.RoomProductDtoGUIDList.Remove(item.gUID);
								}
							}
						}
					}

					// The product is marked as used unless CheckRoomProductIsSolriRel returns true
					// for it.
					if (!ShareMethods.shareMethods.CheckRoomProductIsSolriRel(item))
					{
						ShareMethods.shareMethods.addProToUsed(item.productID);
					}

					// A wall-category product whose wall record exists but is marked deleted gets
					// DeleteStatus 1. As a result it is left out of willDownloadedWallShiPin,
					// which requires DeleteStatus 0, and any existing 3D object for it is
					// destroyed below.
					bool isDeleteWall = false;
					if (wallCategorys.Contains(item.categoryID.ToString()) || modelingWallCategorys.Contains(item.categoryID.ToString()))
					{
						if (!string.IsNullOrEmpty(item.wallGUID))
						{
							RoomWallDto itemWallDto = ShareMethods.GetWallDataByGUIDContainDelete(item.wallGUID);
							if (itemWallDto != null && itemWallDto.DeleteStatus == 1)//属于墙上的物体但是墙体已经删除了
							{
								isDeleteWall = true;
							}
						}
					}
					if (isDeleteWall)
					{
						item.DeleteStatus = 1;
					}

					if (wallCategorys.Contains(item.categoryID.ToString()) || modelingWallCategorys.Contains(item.categoryID.ToString()))
					{
						if (!ShareMethods.shareMethods.willDownloadedWallShiPin.ContainsKey(item.gUID) && item.DeleteStatus == 0)
						{
							ShareMethods.shareMethods.willDownloadedWallShiPin.Add(item.gUID, null);
						}
					}

					if (item.categoryID == 22180)
					{
						CurRoomhasDiTai++;
					}
					// The product either already has a 3D object, which is only repositioned, or
					// it has none and goes through model and makeup selection and loading-box
					// creation.
					if (ShareMethods.GetProduct3DGObj(item.gUID) != null)
					{

						GameObject product3DGobj = ShareMethods.GetProduct3DGObj(item.gUID);
						// Assigning transform.parent keeps the world transform, which changes the
						// local values. So localScale and localRotation are saved before
						// reparenting and restored afterwards, and position is set relative to the
						// group node. The group node is created if it is missing.
						if (hgp != null)
						{
							GameObject groupGobj = GroupController.Instance.getGroupNodeObjIn3D(hgp.GUID);
							if (groupGobj == null)
							{
								groupGobj = GroupController.Instance.addGroupParentNodeIn3D(hgp);
							}
							Vector3 localScale = product3DGobj.transform.localScale;
							Quaternion localRotation = product3DGobj.transform.localRotation;
							product3DGobj.transform.parent = groupGobj.transform;
							// The position is the 2D coordinate and marginFloor divided by
							// exceptNum. For example, if exceptNum were 1000, "1500_800" with
							// marginFloor 900 would give (1.5, 0.9, 0.8).
							product3DGobj.transform.localPosition = new Vector3(
								float.Parse(item.coordinate.Split(new char[] { '_' })[0]) / ShareMethods.exceptNum,
								((float)item.marginFloor) / ShareMethods.exceptNum,
								float.Parse(item.coordinate.Split(new char[] { '_' })[1]) / ShareMethods.exceptNum);//3D底部距离地面的高度
							product3DGobj.transform.localScale = localScale;
							product3DGobj.transform.localRotation = localRotation;
							// The layer and the mirror flip are applied again after reparenting
							// the object under its group.
							Model3DLayer.setModel3DDefaultLayer(product3DGobj, item.isMiniVersion, true);
							ChangeProduct.Instance.MirrorOverturn(item.FlipStatus, product3DGobj, true, false);
						}
						else
						{
							float X = float.Parse(item.coordinate.Split(new char[] { '_' })[0]);
							float Z = float.Parse(item.coordinate.Split(new char[] { '_' })[1]);
							product3DGobj.transform.localPosition = new Vector3(
							X / ShareMethods.exceptNum,
							((float)item.marginFloor) / ShareMethods.exceptNum,
							Z / ShareMethods.exceptNum);//3D底部距离地面的高度

							if (product3DGobj != null)
							{
								// For category 22160, the object's first child is passed on to
								// build TiJiaoXian and DingXian, and YaoXian is created for the
								// product.
								if (item.categoryID == 22160)
								{
									if (product3DGobj.transform.GetChild(0) != null)
									{
										GameObject CTIJIAOXIANOBJ = product3DGobj.transform.GetChild(0).gameObject;
										DownloadAndCreateAssect.downloadAndCreateAssect.CreateTiJiaoXianAndDingXianByRoomProDto(item, CTIJIAOXIANOBJ);
										DownloadAndCreateAssect.downloadAndCreateAssect.CreateYaoXianGObjToZhuZi(item);
									}
								}


							}
						}

						// Existing objects are still registered for ShiPin download when their
						// product has the ShiPin sort and their wall is not deleted, with one
						// entry per gUID.
						if (!ShareMethods.shareMethods.willDownloadedShiPin.ContainsKey(item.gUID))
						{
							if (!string.IsNullOrEmpty(item.productID) && proDic.ContainsKey(item.productID))
							{
								if (!isDeleteWall)
								{
									Products shiPin = proDic[item.productID];
									if (shiPin.proSort == ProduceSortList.defaultShiPinID)
									{
										ShareMethods.shareMethods.willDownloadedShiPin.Add(item.gUID, shiPin);
									}
								}
							}
						}
						if (isDeleteWall && product3DGobj != null)
						{
							GameObject.DestroyImmediate(product3DGobj);
						}
					}
					else
					{

						// With no 3D object yet, the shared Products record is adjusted before a
						// box is created. If the item's ModelID differs from the first model and
						// is not "0", that model from modelDic replaces ModelList[0], so later
						// instances of the same product see the change.
						if (!string.IsNullOrEmpty(item.productID) && proDic.ContainsKey(item.productID))
						{
							if (!isDeleteWall)
							{
								Products pro = proDic[item.productID];
								if (pro.ModelList.Count > 0)
								{
									if (pro.ModelList[0].ID != item.ModelID && item.ModelID != "0")
									{
										if (!string.IsNullOrEmpty(item.ModelID) && modelDic.ContainsKey(item.ModelID))
										{
											ProductModels md = modelDic[item.ModelID];
											// If the item has no makeup (null or "0"), it takes
											// the model's first makeup and the model's makeup list
											// is kept. Otherwise the list is replaced by the
											// single makeup chosen from makeUpDic.
											bool isHasMakeUp = true;
											if (item.MakeupID == null || item.MakeupID == "0")
											{
												if (md.ModelMakeUPList.Count > 0)
												{
													isHasMakeUp = false;
													item.MakeupID = md.ModelMakeUPList[0].ID;
												}
											}
											if (isHasMakeUp && !string.IsNullOrEmpty(item.MakeupID) && makeUpDic.ContainsKey(item.MakeupID))
											{
												md.ModelMakeUPList = new List<ProductModelTextures>();
												md.ModelMakeUPList.Add(makeUpDic[item.MakeupID]);
											}

											pro.ModelList[0] = md;
										}
									}
									else
									{
										// When the model is unchanged, the first model's makeup
										// list is swapped to the item's makeup only if that makeup
										// differs, is not "0" and was found in the lookup.
										if (pro.ModelList[0].ModelMakeUPList.Count > 0)
										{
											if (pro.ModelList[0].ModelMakeUPList[0].ID != item.MakeupID && item.MakeupID != "0")
											{
												if (!string.IsNullOrEmpty(item.MakeupID) && makeUpDic.ContainsKey(item.MakeupID))
												{
													pro.ModelList[0].ModelMakeUPList.Clear();
													pro.ModelList[0].ModelMakeUPList.Add(makeUpDic[item.MakeupID]);
												}
											}
										}
									}
								}
								if (pro.proSort == ProduceSortList.defaultShiPinID && !string.IsNullOrEmpty(item.gUID) && !ShareMethods.shareMethods.willDownloadedShiPin.ContainsKey(item.gUID))
								{
									ShareMethods.shareMethods.willDownloadedShiPin.Add(item.gUID, pro);
								}

								// GuiZaoNi products are deferred and grouped, and each instance is
								// also appended to allWallGuiZaoNiChanPin. Every other product
								// gets its 3D loading box immediately.
								if (pro.proSort == ProduceSortList.defaultGuiZaoNiChanPin)
								{
									if (!string.IsNullOrEmpty(pro.ID) && allGuiZaoNiChanPinDownLists.ContainsKey(pro.ID))
									{
										allGuiZaoNiChanPinDownLists[pro.ID].Add(item);
									}
									else
									{
										List<RoomProductDto> roomPros = new List<RoomProductDto>();
										roomPros.Add(item);
										allGuiZaoNiChanPinDownLists.Add(pro.ID, roomPros);
									}
									if (!string.IsNullOrEmpty(pro.ID) && !allGuiZaoNiChanPin.ContainsKey(pro.ID))
									{
										allGuiZaoNiChanPin.Add(pro.ID, pro);
									}
									DownloadAndCreateAssect.downloadAndCreateAssect.allWallGuiZaoNiChanPin.Add(item);
								}
								else
								{
									DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn3D(item, pro);
								}
							}
						}
					}
				}
			}
		}

		ShareMethods.shareMethods.AddLogStrMessage("Go3D  _createWalls proIDs 333");
		// Each GuiZaoNi product gets one loading-box creation call with all of its instances in
		// the current room.
		foreach (var item in allGuiZaoNiChanPinDownLists.Keys)
		{
			List<RoomProductDto> roomProductDtos = allGuiZaoNiChanPinDownLists[item];
			Products pro = allGuiZaoNiChanPin[item];
			DownloadAndCreateAssect.downloadAndCreateAssect.CreateGuiZaoNiProLoadingBox(roomProductDtos, pro, true);
		}


		ShareMethods.shareMethods.AddLogStrMessage("Go3D  create 3D door win");
		// The cAllWalls argument is replaced by this room's walls, so the caller's value is not
		// used from here on.
		cAllWalls = _createWalls;
		if (cAllWalls != null)
		{
			for (int k = 0; k < cAllWalls.Count; k++)
			{
				RoomWallDto item = cAllWalls[k];
				if (item != null && item.DeleteStatus != 1)
				{
					// The begin and end points stay null when a GUID is empty or missing from
					// _pointDic, and they are passed on that way to the transform setup.
					RoomPointDto BeginPoint = null;
					RoomPointDto EndPoint = null;
					if (!string.IsNullOrEmpty(item.BeginPointGUID))
					{
						if (_pointDic.ContainsKey(item.BeginPointGUID))
						{
							BeginPoint = _pointDic[item.BeginPointGUID];
						}
					}
					if (!string.IsNullOrEmpty(item.EndPointGUID))
					{
						if (_pointDic.ContainsKey(item.EndPointGUID))
						{
							EndPoint = _pointDic[item.EndPointGUID];
						}
					}
					//门窗  加载3D门窗模型 
					if (cAllWalls[k].WallDoorList != null && cAllWalls[k].WallDoorList.Count > 0)
					{
						for (int j = 0; j < cAllWalls[k].WallDoorList.Count; j++)
						{
							RoomWallDoorDto doorDto = cAllWalls[k].WallDoorList[j];
							if (doorDto != null && doorDto.DeleteStatus != 1)
							{
								// Go3DIsCreateDoorWin records each door, window or hole gUID once
								// it is built, so the same attachment is skipped on later and
								// recursive calls.
								if (Go3DIsCreateDoorWin.Contains(doorDto.gUID)) continue;
								Go3DIsCreateDoorWin.Add(doorDto.gUID);
								// Default attachments are built by the double-face creator, which
								// takes the door, window or hole in its first, second or third
								// parameter respectively.
								if (doorDto.isGaiaDefault)//默认门洞
								{
									AccurateDrawCreateGObj.current.create3DDoubleFaceAttachment(doorDto);
								}
								else
								{
									if (!string.IsNullOrEmpty(doorDto.doorProductID) && proDic.ContainsKey(doorDto.doorProductID))
									{
										ShareMethods.shareMethods.addProToUsed(doorDto.doorProductID);
										Products DorPro = proDic[doorDto.doorProductID];
										// Door and window product IDs are appended to the pending
										// download list; hole products are not.
										DownloadManage.downloadManage.TotalProduct.Add(DorPro.ID);
										// An existing 3D door is only repositioned between the
										// wall's points. Otherwise the loop waits until its
										// loading box has been created.
										GameObject door3d = ShareMethods.GetWinAndDoor3DGObj(doorDto.gUID);
										if (door3d != null)
										{
											Create3DDoorWinHoleGobj.Set3DDoorWinHoleTransform(door3d, doorDto, DoorOrWinOrHole.Door, BeginPoint, EndPoint, DorPro);
										}
										else
										{
											yield return DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinBoxIn3D(doorDto, null, DorPro, _pointDic);
										}
									}
								}

							}
						}
					}

					if (cAllWalls[k].WallWindowList != null && cAllWalls[k].WallWindowList.Count > 0)
					{
						for (int j = 0; j < cAllWalls[k].WallWindowList.Count; j++)
						{
							RoomWallWindowDto windowDto = cAllWalls[k].WallWindowList[j];
							if (windowDto != null && windowDto.DeleteStatus != 1)
							{
								if (Go3DIsCreateDoorWin.Contains(windowDto.gUID)) continue;
								Go3DIsCreateDoorWin.Add(windowDto.gUID);
								if (windowDto.isGaiaDefault)//默认门洞
								{
									AccurateDrawCreateGObj.current.create3DDoubleFaceAttachment(null, windowDto);
								}
								else
								{
									if (!string.IsNullOrEmpty(windowDto.doorProductID) && proDic.ContainsKey(windowDto.doorProductID))
									{
										ShareMethods.shareMethods.addProToUsed(windowDto.doorProductID);
										Products WinPro = proDic[windowDto.doorProductID];
										DownloadManage.downloadManage.TotalProduct.Add(WinPro.ID);
										GameObject win3d = ShareMethods.GetWinAndDoor3DGObj(windowDto.gUID);
										if (win3d != null)
										{
											Create3DDoorWinHoleGobj.Set3DDoorWinHoleTransform(win3d, windowDto, DoorOrWinOrHole.Window, BeginPoint, EndPoint, WinPro);
										}
										else
										{
											yield return DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinBoxIn3D(null, windowDto, WinPro, _pointDic);
										}
									}
								}
							}
						}
					}

					if (cAllWalls[k].WallHoleList != null && cAllWalls[k].WallHoleList.Count > 0)
					{
						for (int j = 0; j < cAllWalls[k].WallHoleList.Count; j++)
						{
							RoomWallHoleDto wallHoleDto = cAllWalls[k].WallHoleList[j];
							if (wallHoleDto != null && wallHoleDto.DeleteStatus != 1)
							{
								if (Go3DIsCreateDoorWin.Contains(wallHoleDto.gUID)) continue;
								Go3DIsCreateDoorWin.Add(wallHoleDto.gUID);
								if (wallHoleDto.isGaiaDefault)//默认门洞
								{
									AccurateDrawCreateGObj.current.create3DDoubleFaceAttachment(null, null, wallHoleDto);
								}
								else
								{
									if (!string.IsNullOrEmpty(wallHoleDto.doorProductID) && proDic.ContainsKey(wallHoleDto.doorProductID))
									{
										ShareMethods.shareMethods.addProToUsed(wallHoleDto.doorProductID);
										Products HolePro = proDic[wallHoleDto.doorProductID];

										GameObject hole3d = ShareMethods.GetWinAndDoor3DGObj(wallHoleDto.gUID);
										if (hole3d != null)
										{
											Create3DDoorWinHoleGobj.Set3DDoorWinHoleTransform(hole3d, wallHoleDto, DoorOrWinOrHole.Hole, BeginPoint, EndPoint, HolePro);
										}
										else
										{
											yield return DownloadAndCreateAssect.downloadAndCreateAssect.CreateHoleLoadingBoxIn3D(wallHoleDto, HolePro, _pointDic);
										}
									}
								}
							}
						}
					}
					//生成墙体【挂画，电视，拉帘，笔记本】
					foreach (HouseUsedCustomImage customImage in ShareMethods.currentProgramData.HouseUsedCustomImage)
					{
						if (customImage != null && customImage.State != 1)
						{
							if (customImage.WallGUID == cAllWalls[k].gUID)//房间内的墙面  可以用GUID与Data数据精确匹配
							{
								if (customImage.gUID != null && customImage.gUID.Length > 5)
								{
									yield return CHouse3D_DragObject.current.CreateCustomImageTo3D(customImage, true);
								}
							}
						}
					}
					// YaoXian is refreshed for each wall after its attachments and images have
					// been created.
					DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(item, true);
					BeginPoint = null;
					EndPoint = null;
				}

			}
			// The second texture pass also gets proDic and runs only when the wall list is not
			// null.
			yield return SetAllWallTexture(cAllWalls, proDic);
		}
		mySendLogController.createU3DSingleRoomGo3DTimeLog(sendLogCheckNum.CheckThree);
		ShareMethods.shareMethods.AddLogStrMessage("Go3D HouseUsedCustomImage");
		// This pass selects images whose WallGUID string contains the current room's GUID, a
		// substring match with no gUID length filter.
		foreach (HouseUsedCustomImage customImage in ShareMethods.currentProgramData.HouseUsedCustomImage)
		{
			if (customImage != null && customImage.State != 1)
			{
				if (customImage.WallGUID.Contains(currentRoom.gUID))//房间内的墙面  可以用GUID与Data数据精确匹配
				{
					yield return CHouse3D_DragObject.current.CreateCustomImageTo3D(customImage, true);
				}
			}
		}

		ShareMethods.shareMethods.AddLogStrMessage("Go3D createCurrentRoomBoDaXian");
		// The BoDaXian is created for the current room only.
		List<RoomDto> createRooms = new List<RoomDto>();
		createRooms.Add(currentRoom);
		Go3DScript.Go3DCreateBoDaXian(createRooms);
		isLoadHouseFromData = false;//隐藏为过渡使用的房间和墙面对象
		Go3DScript.Go3DSetShiPinHeight();//必须是加载完当前房间的产品 马上执行；
		//如果有关联房间 则把关联的房间加载出来
		if (!isRelationRoom)
		{
			foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
			{
				if (wall != null && wall.DeleteStatus != 1 && wall.createRelationRoom())
				{
					// A wall whose two sides both belong to the current room is skipped. Otherwise
					// the room on the other side is loaded, unless dontRenderRoom already contains
					// it.
					if (!string.IsNullOrEmpty(wall.WallmeshARoomGuid) && wall.WallmeshARoomGuid == currentRoom.gUID
						&& !string.IsNullOrEmpty(wall.WallmeshBRoomGuid) && wall.WallmeshBRoomGuid == currentRoom.gUID)
					{
						continue;
					}
					if (!string.IsNullOrEmpty(wall.WallmeshARoomGuid) && wall.WallmeshARoomGuid == currentRoom.gUID)
					{
						if (!string.IsNullOrEmpty(wall.WallmeshBRoomGuid))
						{
							RoomDto relationRoom = ShareMethods.GetRoomDtoDataByGUID(wall.WallmeshBRoomGuid);
							if (relationRoom != null && !dontRenderRoom.Contains(relationRoom))
							{
								dontRenderRoom.Add(relationRoom);
								yield return Go3DByAsynchronous(false, relationRoom, null, true);
							}
						}
					}
					else if (!string.IsNullOrEmpty(wall.WallmeshBRoomGuid) && wall.WallmeshBRoomGuid == currentRoom.gUID)
					{
						if (!string.IsNullOrEmpty(wall.WallmeshARoomGuid))
						{
							RoomDto relationRoom = ShareMethods.GetRoomDtoDataByGUID(wall.WallmeshARoomGuid);
							if (relationRoom != null && !dontRenderRoom.Contains(relationRoom))
							{
								dontRenderRoom.Add(relationRoom);
								yield return Go3DByAsynchronous(false, relationRoom, null, true);
							}
						}
					}
				}
			}
			// This flag is set only on the top-level call, after any relation rooms have finished
			// loading.
			load2DOrGo3DScene = true;
		}

		//反射探针 
		CHouse3D.cHouse3D.RefulshWallDragStart();
		if (ShareMethods.curIsYeZhuGuide == 1)
		{

			CHouse3D.cHouse3D.RefulshWall(false);//删除墙上不必要的面
		}
		// The end-time log is sent once per call, so each relation room adds its own entry.
		mySendLogController.createU3DSingleRoomGo3DTimeLog(sendLogCheckNum.EndTime);
		ShareMethods.shareMethods.AddLogStrMessage("进入3D完成");
	}
}
