using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class ChangeProduct :MonoBehaviour {

	/// <summary>
	/// Coroutine that duplicates one placed product in both views. It resolves the 2D icon, the 3D
	/// model and their FurnitureInfo3D from whichever view was clicked. Grouped products are passed
	/// to GroupController.copyGroup. Any other product record is cloned, a placement position is
	/// picked, copies of both objects are created, the new record is registered and an undo entry
	/// is pushed. The fields lastCopyGUID and lastCopyV2 persist between calls, so repeated copies
	/// of the same source step sideways instead of landing on one spot.
	/// </summary>
	public IEnumerator FurnitureCopyTo(GameObject _Obj, bool Is3D = true)
	{
		ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo start Is3D= " + Is3D.ToString());

		if(_Obj!=null)
		{
			ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo begin");
			GameObject gobj2D = null;
			GameObject gobj3D = null;
			FurnitureInfo3D Finfo3D = null;

			if (Is3D) 
			{//3D
				ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 1");
				gobj3D = _Obj;
				// getXNT may return a related object that carries the FurnitureInfo3D; when it
				// returns null, the component is looked for on the 3D object itself.
				var xntObj = CHouse3D_Drag.getXNT (gobj3D);
				if (xntObj != null) {
					Finfo3D = xntObj.GetComponent<FurnitureInfo3D> ();
				} else if (gobj3D.GetComponent<FurnitureInfo3D> () != null) {
					Finfo3D = gobj3D.GetComponent<FurnitureInfo3D> ();
				}

				if (Finfo3D != null) {
					// The 2D icon is found by the product GUID stored in the info component; it
					// stays null when no icon exists.
					gobj2D = ShareMethods.GetProductGObj (Finfo3D.myProGUID, null);
				}
			} 
			else 
			{//2D
				ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 2");
				gobj2D = _Obj;

				// In 2D mode the 3D model is looked up by the icon's name, which is the bare
				// product GUID, matching how icon copies are named below.
				gobj3D = ShareMethods.GetProduct3DGObj (gobj2D.name);
				if (gobj3D != null) {
					var xntObj = CHouse3D_Drag.getXNT (gobj3D);
					if (xntObj != null) {
						Finfo3D = xntObj.GetComponent<FurnitureInfo3D> ();
					} else if (gobj3D.GetComponent<FurnitureInfo3D> () != null) {
						Finfo3D = gobj3D.GetComponent<FurnitureInfo3D> ();
					}
				} else {
					// Without a 3D model, the info component is read from the 2D icon, where icon
					// copies also get one added below.
					Finfo3D = gobj2D.GetComponent<FurnitureInfo3D> ();
				}
			}
			ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 3");
			if (Finfo3D != null) 
			{
				RoomProductDto productDto = Finfo3D.GetMyProductDto ();
				//產品組合
				HouseGroupProduct productOfLevel1Group = null;
				HouseGroupProduct level1Group = null;

				if (productDto != null) {
					// Both out values stay null when the product is not in a group; a non-null
					// level1Group sends the copy down the group path.
					GroupController.Instance.GetProductInGroupAndLevel1Group (productDto.gUID, out productOfLevel1Group, out level1Group);
				}

				if (level1Group != null) 
				{
					// Group copies receive the current last-copy state, but this method does not
					// update those fields on this path.
					yield return GroupController.Instance.copyGroup (productOfLevel1Group,level1Group,Is3D, lastCopyGUID, lastCopyV2);
				}
				else
				{
					if (productDto != null) 
					{ 
						ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 11");
						RoomProductDto tempPro = new RoomProductDto ();
						// The clone gets a fresh GUID below, so the copy becomes a separate record
						// from the source.
						tempPro=productDto.Clone();

						RoomProductDto product = tempPro;
						//                 产品GUID
						product.gUID = Guid.NewGuid().ToString();
						// The material change list is rebuilt from per-item clones, so the copy
						// does not share entries with the source; null entries are dropped.
						product.miniModelChangeMat = new List<RoomProductMiniModelChangeMat> ();
						if (product.categoryID == 22180) {//地台类
							DrawRoomScript.drawRoomScript.CurRoomhasDiTai += 1;
						}
						foreach (RoomProductMiniModelChangeMat singleMat in productDto.miniModelChangeMat) {
							if (singleMat != null) {
								product.miniModelChangeMat.Add (singleMat.Clone ());
							}
						}
						ShareMethods.shareMethods.addProToUsed (product.productID);
						//                      防止多选中将床垫的UpProductGUID也被复制了。
						product.BeddingGUID = "";
						// Links to bedding, products resting on it and the product below are
						// cleared, so the copy starts unattached.
						product.clearOnProductGUIDList();
						product.UpProductGUID = "";

						ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 12");
						// realSize must read "width_height"; a missing second part or non-numeric
						// text makes Split or Parse throw. For example, "2000_1000" with a
						// furnitureScale of 10 gives a width of 200 and a height of 100 in plan
						// units.
						string[] pSize = product.realSize.Split('_');
						float DragImWidth = float.Parse(pSize[0])/ShareMethods.furnitureScale;
						float DragImHeight = float.Parse (pSize[1]) / ShareMethods.furnitureScale;
						Vector2 placePos = new Vector2 ();

						if (gobj2D != null || gobj3D!=null) {
							ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 13");
							// When the same source is copied again, the new position continues
							// from the last copy rather than the source, so each copy lands one
							// width further along x.
							if (lastCopyGUID!=null &&lastCopyGUID == productDto.gUID) {
								placePos = new Vector2 (lastCopyV2.x + DragImWidth, lastCopyV2.y);
							} else {
								if (gobj2D != null) {
									placePos = new Vector2 (gobj2D.transform.localPosition.x + DragImWidth, gobj2D.transform.localPosition.y);
								} else if(gobj3D!=null){
									// 3D positions are converted to plan coordinates by
									// multiplying by exceptNum, and the 3D z axis becomes plan y.
									placePos = new Vector2 (gobj3D.transform.localPosition.x *ShareMethods.exceptNum + DragImWidth, gobj3D.transform.localPosition.z*ShareMethods.exceptNum  );
								}
							}

							RoomDto curRoomDto = ShareMethods.GetRoomDtoDataByGUID(product.RoomDtoGuid);
							// The wall search below runs only when TriangleInPolygonOuter returns
							// true for the candidate point against the room's walls; otherwise the
							// candidate position is kept as is.
							if (curRoomDto !=null && ShareMethods.TriangleInPolygonOuter (curRoomDto.WallGUIDList, placePos)) {
								ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 14");
								// The point is moved back by one width and down by one height
								// before the walls are searched.
								placePos = new Vector2 (placePos.x-DragImWidth, placePos.y-DragImHeight);

								// A horizontal probe 10 units to the left defines the line that
								// each wall is intersected with.
								Vector2 tESAM=new Vector2(placePos.x-10f, placePos.y);
								bool isFirst = true;
								float xjlx = 0;
								// Among intersections with non-deleted walls lying left of the
								// point, the one with the largest x is kept, which is the nearest
								// wall on that side; xjlx stays 0 when none is found.
								foreach(string  wallGUID in curRoomDto.WallGUIDList){
									Vector2 mCP = Vector2.zero;
									RoomWallDto rwd=ShareMethods.GetWallDataByGUID (wallGUID);
									if (rwd != null && rwd.DeleteStatus != 1) {
										RoomPointDto RSP = ShareMethods.GetPointDataByGUID (rwd.BeginPointGUID);
										RoomPointDto REP = ShareMethods.GetPointDataByGUID (rwd.EndPointGUID);
										if (RSP != null && REP != null) {
											Vector2 RSV = new Vector2 ((float)RSP.x, (float)RSP.y);
											Vector2 REV = new Vector2 ((float)REP.x, (float)REP.y);
											if (DrawRoomScript.drawRoomScript.shareMathD.GetCrossPoint (placePos, tESAM, RSV, REV, out mCP)) {
												if (mCP.x < placePos.x) {
													if (isFirst) {
														isFirst = false;
														xjlx = mCP.x;
													} else {
														if (xjlx < mCP.x) {
															xjlx = mCP.x;	
														}
													}
												}
											}
										}
									}
								}
								// The copy is placed half a width plus 10 units right of that
								// wall. For example, a wall at x=100 and a width of 200 give a new
								// x of 100+100+10=210.
								placePos = new Vector2 (xjlx + DragImWidth / 2+10, placePos.y);	
								// When the same test is still true, the point moves up by one
								// height and a vertical probe looks for walls on the +y side.
								if (ShareMethods.TriangleInPolygonOuter (curRoomDto.WallGUIDList, placePos)) {
									ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 15");
									placePos = new Vector2 (placePos.x, placePos.y + DragImHeight);	

									tESAM=new Vector2(placePos.x,  placePos.y+10f);
									isFirst = true;
									float sxester = 0;
									// The smallest y among intersections above the point is kept,
									// which is the nearest wall in that direction; sxester stays 0
									// when none is found.
									foreach(string  wallGUID in curRoomDto.WallGUIDList){
										Vector2 mCP = Vector2.zero;
										RoomWallDto rwd=ShareMethods.GetWallDataByGUID (wallGUID);
										if (rwd != null && rwd.DeleteStatus != 1) {
											RoomPointDto RSP = ShareMethods.GetPointDataByGUID (rwd.BeginPointGUID);
											RoomPointDto REP = ShareMethods.GetPointDataByGUID (rwd.EndPointGUID);
											if (RSP != null && REP != null) {
												Vector2 RSV = new Vector2 ((float)RSP.x, (float)RSP.y);
												Vector2 REV = new Vector2 ((float)REP.x, (float)REP.y);
												if (DrawRoomScript.drawRoomScript.shareMathD.GetCrossPoint (placePos, tESAM, RSV, REV, out mCP)) {
													if (mCP.y > placePos.y) {
														if (isFirst) {
															isFirst = false;
															sxester = mCP.y;
														} else {
															if (sxester > mCP.y) {
																sxester = mCP.y;	
															}
														}
													}
												}
											}
										}
									}
									// The copy is set half a height plus 10 units below that wall.
									// For example, a wall at y=500 and a height of 100 give
									// 500-50-10=440.
									placePos = new Vector2 (placePos.x, sxester-DragImHeight/2-10);	
								}
							}
							//新物件位置初始化
							lastCopyGUID = productDto.gUID;
							// Stored so the next copy of the same source steps from here instead
							// of from the source.
							lastCopyV2 = new Vector2 (placePos.x, placePos.y);
						}

						GameObject newgGameObj = null;
						GameObject newgGameObj2 = null;
						FurnitureInfo3D Finfo3Dnew = null;

						if(gobj3D!=null)
						{
							ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 16");
							// The source model's materials are collected by name, first occurrence
							// kept, so the clone's materials can take over their properties after
							// Instantiate.
							Renderer[] renderers = gobj3D.GetComponentsInChildren<Renderer>();
							Dictionary<string, Material> MDic = new Dictionary<string, Material>();
							for (int i = 0; i < renderers.Length; i++) 
							{		
								foreach (var singleMaterial in renderers [i].materials) {
									if (!MDic.ContainsKey (singleMaterial.name)) {
										MDic.Add (singleMaterial.name, singleMaterial);
									}
								}
							}		
							newgGameObj = GameObject.Instantiate(gobj3D) as GameObject;
							foreach (var singRenderer in newgGameObj.GetComponentsInChildren<Renderer>()) {
								foreach (var singleMaterial in singRenderer.materials) {
									foreach (var singleDicKey in MDic.Keys) {
										// Contains is used instead of equality, so a clone
										// material whose name has a suffix such as " (Instance)"
										// still matches; the first matching key in dictionary
										// order wins.
										if (singleMaterial.name.Contains (singleDicKey)) {
											singleMaterial.CopyPropertiesFromMaterial (MDic[singleDicKey]);
											break;
										}
									}
								}
							}
							// The "_3D" suffix pairs the model with the 2D icon, which is named by
							// the bare GUID.
							newgGameObj.name = product.gUID + "_3D";
							newgGameObj.transform.parent = gobj3D.transform.parent;
							var xntObjnew = CHouse3D_Drag.getXNT (newgGameObj);
							if (xntObjnew != null) {
								Finfo3Dnew = xntObjnew.GetComponent<FurnitureInfo3D> ();
							} else if (newgGameObj.GetComponent<FurnitureInfo3D> () != null) {
								Finfo3Dnew = newgGameObj.GetComponent<FurnitureInfo3D> ();
							}
							// The clone's info component is found the same way as the source's; it
							// takes the source's type, sort, parameters and wall but the new GUID.
							Finfo3Dnew.myType = Finfo3D.myType;
							Finfo3Dnew.myProGUID = product.gUID;
							Finfo3Dnew.myProSort = Finfo3D.myProSort;
							Finfo3Dnew.dtoParms = Finfo3D.dtoParms;
							Finfo3Dnew.parentWall = Finfo3D.parentWall;

							if (newgGameObj != null && newgGameObj.transform.childCount > 0)
							{
								// For the two sorts checked here, every child of the first child
								// gets the Transparent/Diffuse shader, so each such child needs a
								// Renderer.
								if(Finfo3Dnew.myProSort == ProduceSortList.defaultLiang || Finfo3Dnew.myProSort == ProduceSortList.defaultZhuZi)
								{
									GameObject gjsonObj = newgGameObj.transform.GetChild(0).gameObject;
									if (gjsonObj.transform.childCount > 0)
									{
										for (int i = 0; i < gjsonObj.transform.childCount; i++)
										{
											gjsonObj.transform.GetChild(i).gameObject.GetComponent<Renderer>().material.shader = Shader.Find("Transparent/Diffuse");
										}
									}
								}
							}

							// Products that pass this check get their mesh rebuilt from a
							// rectangle centred at the origin, with half-width and half-height in
							// 3D units. Other products are moved to the plan position divided by
							// exceptNum and keep the source's height.
							if(ShareMethods.shareMethods.CheckRoomProductIsSolriRel(product))
							{
								float tDragImWidth = float.Parse(pSize[0])/ShareMethods.furnitureScale;
								float tDragImHeight = float.Parse (pSize[1]) / ShareMethods.furnitureScale;
								List<Vector2> Pps = DrawRoomScript.drawRoomScript.shareMathD.getPointsByLengthAndWidth(new Vector2(0,0), tDragImWidth/ShareMethods.exceptNum/2, tDragImHeight/ShareMethods.exceptNum/2);
								DownloadAndCreateAssect.downloadAndCreateAssect.RefreshSolriRelMesh(newgGameObj, Pps,product);
							}
							else if (newgGameObj != null)
							{
								newgGameObj.transform.localPosition = new Vector3(placePos.x/ShareMethods.exceptNum, gobj3D.transform.localPosition.y, placePos.y/ShareMethods.exceptNum);
							}

						}

						if(gobj2D!=null)
						{
							ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 17");
							// The icon copy is named by the bare GUID, takes the source's rotation
							// and scale, and gets an info component if the copied object lacks
							// one.
							newgGameObj2 = GameObject.Instantiate(gobj2D) as GameObject;
							newgGameObj2.name = product.gUID;
							newgGameObj2.transform.parent = gobj2D.transform.parent;

							if (newgGameObj2.GetComponent<FurnitureInfo3D>() == null)
							{
								newgGameObj2.AddComponent<FurnitureInfo3D>();
							}
							FurnitureInfo3D Finfo3Dnew2D = newgGameObj2.GetComponent<FurnitureInfo3D>();
							Finfo3Dnew2D.myType = Finfo3D.myType;
							Finfo3Dnew2D.myProGUID = product.gUID;
							Finfo3Dnew2D.myProSort = Finfo3D.myProSort;
							Finfo3Dnew2D.dtoParms = Finfo3D.dtoParms;
							Finfo3Dnew2D.parentWall = Finfo3D.parentWall;

							//旋转角度
							newgGameObj2.transform.localEulerAngles = new Vector3 (0, 0, gobj2D.transform.localEulerAngles.z);
							if (newgGameObj != null)
							{
								// The 3D copy is positioned again here, so it ends at the plan
								// position even when the mesh-rebuild branch skipped positioning.
								newgGameObj.transform.localPosition = new Vector3(placePos.x / ShareMethods.exceptNum, gobj3D.transform.localPosition.y, placePos.y / ShareMethods.exceptNum);
							}
							newgGameObj2.transform.localPosition = new Vector3(placePos.x, placePos.y, gobj2D.transform.localPosition.z);


							// The record's coordinate stores the icon's local position as "x_y",
							// so it must be set after the icon is placed.
							product.coordinate = newgGameObj2.transform.localPosition.x + "_" + newgGameObj2.transform.localPosition.y;

							ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 18");
							// The icon's depth is chosen by category, with 11 for any category not
							// listed.
							if(newgGameObj2.GetComponent<UITexture>()!=null && newgGameObj2.GetComponent<UITexture>().GetComponent<UIWidget>()!=null)
							{
								if (product.categoryID== 7390)
								{//门窗
									newgGameObj2.GetComponent<UITexture>().GetComponent<UIWidget>().depth=8;
								}
								else if(product.categoryID == 3180)
								{//墙饰
									newgGameObj2.GetComponent<UITexture>().GetComponent<UIWidget>().depth=9;
								}
								else if( product.categoryID== 22160  || product.categoryID== 22180 )
								{//衣服和矮柜
									newgGameObj2.GetComponent<UITexture>().GetComponent<UIWidget>().depth=10;
								}
								else if( product.categoryID== 3000 )
								{//台灯
									newgGameObj2.GetComponent<UITexture>().GetComponent<UIWidget>().depth=13;
								}

								else if( product.categoryID== 3175 )
								{//灯带
									newgGameObj2.GetComponent<UITexture>().GetComponent<UIWidget>().depth=12;
								} 
								else
								{
									newgGameObj2.GetComponent<UITexture>().GetComponent<UIWidget>().depth=11;
								}
							}

							ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 19");
							//大小值
							newgGameObj2.transform.localScale = new Vector3(gobj2D.transform.localScale.x, gobj2D.transform.localScale.y, gobj2D.transform.localScale.z);
							FurnitureSize2D.Instance.SetFurnitureLabel(newgGameObj2.transform, true);

							// Finfo3Dnew is the 3D clone's info, so it is null when no 3D model
							// exists; both branches add the same two entries.
							CHouse3D.FurnitureInfoList.Add(Finfo3Dnew);
							ShareMethods.currentProgramData.RoomProductDtoList.Add(product);
						}
						else
						{
							ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo 20");
							CHouse3D.FurnitureInfoList.Add(Finfo3Dnew);
							ShareMethods.currentProgramData.RoomProductDtoList.Add(product);
						}
						//添加到所属的房间中
						CHouse2D.cHouse2D.SetProductInRoom (newgGameObj2);

						//添加到撤销中
						if (Is3D)
						{

							CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddFurniture,null, null, product);

							CheckCabinetCollider.checkCurDragCabinetCollider(product);
						}
						else
						{
							CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.AddFurniture, null, null, null, product);
						}

					}
				}

			}

			ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo end");
		}

		// Runs whether or not anything was copied, including when _Obj is null.
		ShareMethods.CheckZuHeBtnShowOrHidden();

		ShareMethods.shareMethods.AddLogStrMessage("FurnitureCopyTo end");
		// A final yield completes the coroutine after the copy, so a caller that yields on it
		// resumes afterwards.
		yield return 0;
	}

	/// <summary>
	/// Applies a mirror code to a product in both views. The product is found from the part of the
	/// object name before the first underscore, so the icon name and the "_3D" model name give the
	/// same GUID. Grouped products go to GroupController.mirrorGroup only when IsRecord is true.
	/// Otherwise this product alone is mirrored in both views, its FlipStatus is set to MirrorType,
	/// and an undo entry is made when IsRecord is true.
	/// </summary>
	public void FurnitureMirrorImage(string MirrorType,GameObject _Obj, bool Is3D = false, bool IsRecord = false)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("FurnitureMirrorImage start MirrorType =" + MirrorType);

		if (_Obj == null)
		{
			return;
		}

		ShareMethods.shareMethods.AddLogStrMessage("FurnitureMirrorImage begin");
		GameObject gobj2D = null;
		GameObject gobj3D = null;
		FurnitureInfo3D Finfo3D = null;

		//产品组合
		RoomProductDto productDto = ShareMethods.GetProductDataByGUID (_Obj.name.Split('_') [0]);

		if (productDto != null) {
			HouseGroupProduct productOfLevel1Group = null;
			HouseGroupProduct level1Group = null;
			GroupController.Instance.GetProductInGroupAndLevel1Group (productDto.gUID, out productOfLevel1Group, out level1Group);

			if (level1Group != null & IsRecord) 
			{
				GroupController.Instance.mirrorGroup (MirrorType,productOfLevel1Group, level1Group, Is3D, IsRecord);
				FurnitureSize2D.Instance.GroupSetLabels (level1Group, true);
			} 
			else 
			{
			if (Is3D)
			{//3D
				ShareMethods.shareMethods.AddLogStrMessage("FurnitureMirrorImage Is3D");
				gobj3D = _Obj;
				var xntObj = CHouse3D_Drag.getXNT (gobj3D);
				if (xntObj != null) {
					Finfo3D = xntObj.GetComponent<FurnitureInfo3D> ();
				} else if (gobj3D.GetComponent<FurnitureInfo3D> () != null) {
					Finfo3D = gobj3D.GetComponent<FurnitureInfo3D> ();
				}	
				// The icon is flipped here without changing the record; FlipStatus and the undo
				// entry are handled only when the 3D info exists.
				gobj2D = ShareMethods.GetProductGObj (productDto.gUID, null);

				if(gobj2D!=null)
				{
						MirrorOverturn(MirrorType,gobj2D, false, false);

					FurnitureSize2D.Instance.SetFurnitureLabel (gobj2D.transform, true);
				}

				if (Finfo3D != null && productDto != null)
				{
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage("FurnitureMirrorImage 1");
						//是否要记录操作
						if (IsRecord) {
							// The undo entry is inserted before FlipStatus is updated to the new
							// code.
							CHous3D_UndoAndRedo.Instance.InsertOperation (ThreeDUndoOrRedoType.ChangeFurniture, null, null, productDto);
						}
					productDto.FlipStatus = MirrorType;
					// For a single 3D product, MirrorOverturn flips its first child when the model
					// has children.
					MirrorOverturn(MirrorType,gobj3D, true, false);
				}
			}
			else
			{//2D
				ShareMethods.shareMethods.AddLogStrMessage("FurnitureMirrorImage !Is3D");
				gobj2D = _Obj;
				gobj3D = ShareMethods.GetProduct3DGObj (gobj2D.name);

				MirrorOverturn(MirrorType, gobj2D, false, false);

					//是否要记录操作
					if (IsRecord) {
						CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo (UndoOrRedoType.MirrorFurniture, null, null, null, productDto);
					}
					productDto.FlipStatus = MirrorType;

				if (gobj3D != null)
				{
						MirrorOverturn(MirrorType, gobj3D, true, false);
				}

					FurnitureSize2D.Instance.SetFurnitureLabel(gobj2D.transform, true);
				}

			if (Is3D)
			{
				ShareMethods.shareMethods.AddLogStrMessage("FurnitureMirrorImage !Is3D 111");
				
				// Wall sizes in the 2D view are refreshed after a mirror that started in 3D.
				DrawLineTo2D.current.refreshWallSize (Vector2.zero, true);
			}
		}
		}
	}

	/// <summary>
	/// Sets an object's scale signs from a two-character code. A '1' in the first character makes x
	/// negative. A '1' in the second makes z negative in 3D or y negative in 2D, and "00" clears
	/// both flips. Magnitudes come from Abs of the current scale, so applying the same code twice
	/// gives the same result rather than toggling. Any other string leaves the scale unchanged.
	/// </summary>
	public void MirrorOverturn(string MirrorValue, GameObject _Obj, bool Is3D = false, bool isGroup = false)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MirrorOverturn start  MirrorValue =" + MirrorValue);

		if (_Obj == null)
		{
			return;
		}
		GameObject trueObj = null;
		if(Is3D)
		{
			// Groups are flipped at their root; single 3D products flip their first child when one
			// exists, which leaves the root's scale unchanged.
			if (isGroup) {
				trueObj = _Obj;
			} else {
				if (_Obj.transform.childCount > 0) {//小Model
					trueObj = _Obj.transform.GetChild (0).gameObject;
				} else {
					trueObj = _Obj;
				}
			}
		}
		else
		{
			trueObj = _Obj;
		}


		float tSx = Mathf.Abs(trueObj.transform.localScale.x);
		float tSy = Mathf.Abs(trueObj.transform.localScale.y);
		float tSz = Mathf.Abs(trueObj.transform.localScale.z);
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MirrorOverturn 1");
		if (Is3D)
		{
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MirrorOverturn 2");
			if (MirrorValue == "01")
			{
				// For example, a scale of (1,1,-1) stays (1,1,-1) under "01", while "10" turns it
				// into (-1,1,1).
				trueObj.transform.localScale = new Vector3(tSx, tSy, -tSz);
			}
			else if(MirrorValue == "00")
			{
				trueObj.transform.localScale = new Vector3(tSx, tSy, tSz);
			}
			else if(MirrorValue == "11")
			{
				trueObj.transform.localScale = new Vector3(-tSx, tSy, -tSz);
			} 
			else if(MirrorValue == "10")
			{
				trueObj.transform.localScale = new Vector3(-tSx, tSy, tSz);
			} 
		}
		else
		{
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MirrorOverturn 3");
			if (MirrorValue == "01")
			{
				trueObj.transform.localScale = new Vector3(tSx, -tSy, tSz);
			}
			else if(MirrorValue == "00")
			{
				trueObj.transform.localScale = new Vector3(tSx, tSy, tSz);
			}
			else if(MirrorValue == "11")
			{
				// In 2D the second character acts on y, so "11" turns (1,1,1) into (-1,-1,1) and
				// leaves z positive.
				trueObj.transform.localScale = new Vector3(-tSx, -tSy, tSz);
			} 
			else if(MirrorValue == "10")
			{
				trueObj.transform.localScale = new Vector3(-tSx, tSy, tSz);
			} 
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MirrorOverturn end");
	}
}
