/*
 * Places products for a room at spots worked out from stored wall GUIDs, dimension fields and
 * earlier placement points. Each product is handed to DownloadAndCreateAssect.CreateDragProduct
 * under a floor, ceiling or wall object found by name. Most methods branch on ShareMethods.is3D.
 * In 2D some plan-local points become world points through a temporary GameObject under
 * houseParent, while in 3D plan X/Y values are divided by exceptNum and laid onto X/Z. The cabinet
 * method stores _createChuangTouGui1 and _createChuangTouGui2, which the lamp method reads, so
 * cabinets must be placed before lamps for the lamps to follow them. Some 2D paths skip
 * CreateDragProduct and instead edit wall DTOs or append RoomProductDto records, and most paths
 * record the product ID in createProductIDs without duplicates.
 */
using System;
using System.Linq;
using DilitechUnityShare;
using UnityEngine;
using UnityEngine.UI;
using static ShareMethods;

public partial class IntelligenceIsPut : MonoBehaviour
{
	/// <summary>
	/// Places products along the wall chuangtouqiang for each model entry: two spots when
	/// createChuangTouGui2 is set, one when createChuangTouGui is set, and both passes if both
	/// flags are set. The spots are kept for createTaiDengByProducts.
	/// </summary>
	private void createChuangTouGuiByProducts(Products pros, RoomDto cRoom)
	{
		// An empty ModelList places nothing and leaves the stored cabinet positions as they were.
		if (pros.ModelList.Count <= 0)
		{
			return;
		}
		foreach (ProductModels model in pros.ModelList)
		{
			// The wall endpoints are read again on every pass. A wall with a missing endpoint
			// skips that pass without placing anything.
			RoomWallDto headWallDto = ShareMethods.GetWallDataByGUID(chuangtouqiang);
			ShareMethods.GetWallBeginAndEndPoint(headWallDto, out var p1, out var p2);
			if (p1 == null || p2 == null)
			{
				continue;
			}
			float cabinetOffset = 0f;
			Vector2 wallStart = new Vector2((float)p1.x, (float)p1.y);
			Vector2 wallEnd = new Vector2((float)p2.x, (float)p2.y);
			// Endpoints are narrowed from double to float, and wallLength is then combined
			// directly with chuangL, chuangtouguiL and yiguiW, so all of them share one unit.
			float wallLength = Vector2.Distance(wallStart, wallEnd);
			if (createChuangTouGui2)
			{
				// yiguiW is reserved at one end, and the two spots straddle the middle of what is
				// left, each (chuangL + chuangtouguiL) / 2 from it. Example: wall 400, yiguiW 60,
				// chuangL 180, chuangtouguiL 50 leaves 340, so this first offset is 170 + 115 =
				// 285 and the second is 170 - 115 = 55, both from the same end.
				wallLength -= yiguiW;
				cabinetOffset = wallLength / 2f + (chuangL / 2f + chuangtouguiL / 2f);
				Vector2 cabinetPoint = new Vector2(0f, 0f);
				// For a rectangular room, isQuQidian only picks which end the offset is measured
				// from, so the reserved yiguiW span lies at the opposite end.
				if (isRectangle)
				{
					if (!isQuQidian)
					{
						// Vector2.MoveTowards stops at its target, so an offset longer than the
						// wall lands exactly on wallStart.
						cabinetPoint = Vector2.MoveTowards(wallEnd, wallStart, cabinetOffset);
					}
					else
					{
						cabinetPoint = Vector2.MoveTowards(wallStart, wallEnd, cabinetOffset);
					}
				}
				else
				{
					// Otherwise the wall chuangqiang decides the layout. yiguiW is reserved at the
					// end of the head wall that does not touch it, or at wallEnd when the walls
					// share no corner. If that wall has a missing endpoint, cabinetPoint stays
					// (0,0).
					RoomWallDto windowWallDto = ShareMethods.GetWallDataByGUID(chuangqiang);
					ShareMethods.GetWallBeginAndEndPoint(windowWallDto, out var p3, out var p4);
					if (p3 != null && p4 != null)
					{
						Vector2 windowWallStart = new Vector2((float)p3.x, (float)p3.y);
						Vector2 windowWallEnd = new Vector2((float)p4.x, (float)p4.y);
						float firstWallLength = Vector2.Distance(wallStart, wallEnd);
						// Unity's == on Vector2 allows a tiny tolerance, so corners shared by the
						// two walls still match after the double-to-float casts.
						if (windowWallStart == wallEnd)
						{
							firstWallLength -= yiguiW;
							// Example: wall 400, yiguiW 60, chuangL 180, chuangtouguiL 50 gives
							// offset 55, and adding yiguiW back puts this spot 115 from wallStart.
							// The second lands at 345, so the two flank the point 230 from
							// wallStart.
							cabinetOffset = firstWallLength / 2f - chuangL / 2f - chuangtouguiL / 2f;
							cabinetPoint = Vector2.MoveTowards(wallStart, wallEnd, cabinetOffset + yiguiW);
						}
						else if (windowWallEnd == wallStart)
						{
							// This mirrors the case above with the other wall meeting wallStart,
							// so distances run from wallEnd and yiguiW sits at wallEnd.
							firstWallLength -= yiguiW;
							cabinetOffset = firstWallLength / 2f - chuangL / 2f - chuangtouguiL / 2f;
							cabinetPoint = Vector2.MoveTowards(wallEnd, wallStart, cabinetOffset + yiguiW);
						}
						else
						{
							firstWallLength -= yiguiW;
							// With no shared corner, yiguiW is folded into the offset rather than
							// added to the MoveTowards distance. With the example numbers this
							// gives 170 + 60 + 115 = 345 from wallEnd.
							cabinetOffset = firstWallLength / 2f + yiguiW + chuangL / 2f + chuangtouguiL / 2f;
							cabinetPoint = Vector2.MoveTowards(wallEnd, wallStart, cabinetOffset);
						}
					}
				}
				Vector3 localPoint = new Vector3(cabinetPoint.x, cabinetPoint.y, 0f);
				// A temporary GameObject under houseParent turns the plan-local point into a world
				// position, and it is destroyed once the product has been created.
				GameObject firstLocator = new GameObject();
				firstLocator.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
				firstLocator.transform.localPosition = localPoint;
				Vector3 worldPoint = new Vector3(firstLocator.transform.position.x, firstLocator.transform.position.y, firstLocator.transform.position.z);
				// In 2D the stored spot is the world point. In 3D it is overwritten with the
				// plan-local point, which createTaiDengByProducts later passes to
				// Retum3DTaiDengPos.
				_createChuangTouGui1 = worldPoint;
				if (ShareMethods.is3D)
				{
					_createChuangTouGui1 = localPoint;
					GameObject floor3D = GameObject.Find(cRoom.gUID + "_3DFloor");
					Vector3 pos2D = Vector3.zero;
					// RetumPos gets the plan point, ten times chuangtouguiL and the head wall
					// GUID. Its X/Y output is divided by exceptNum and laid onto the 3D floor's
					// X/Z with Y at 0.
					RetumPos(localPoint, chuangtouguiL * 10f, chuangtouqiang, out pos2D);
					Vector3 position = new Vector3(pos2D.x / exceptNum, 0f, pos2D.y / exceptNum);
					DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, floor3D, position);
				}
				else
				{
					GameObject floor2D = GameObject.Find(cRoom.gUID + "_myFloor");
					DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, floor2D, worldPoint);
				}
				// createProductIDs keeps each ID once, even though this method can place the same
				// product several times.
				if (!createProductIDs.Contains(pros.ID))
				{
					createProductIDs.Add(pros.ID);
				}
				// The world point was already copied into a new Vector3, so nothing reads the
				// locator after it is destroyed.
				UnityEngine.Object.Destroy(firstLocator);
				// The second spot is the same centre point minus (chuangL + chuangtouguiL) / 2
				// instead of plus. When the shortened wall is shorter than chuangL +
				// chuangtouguiL, this offset is negative and MoveTowards pushes the point past the
				// end it starts from.
				cabinetOffset = wallLength / 2f - (chuangL / 2f + chuangtouguiL / 2f);
				if (isRectangle)
				{
					if (!isQuQidian)
					{
						cabinetPoint = Vector2.MoveTowards(wallEnd, wallStart, cabinetOffset);
					}
					else
					{
						cabinetPoint = Vector2.MoveTowards(wallStart, wallEnd, cabinetOffset);
					}
				}
				else
				{
					RoomWallDto windowWallDto = ShareMethods.GetWallDataByGUID(chuangqiang);
					ShareMethods.GetWallBeginAndEndPoint(windowWallDto, out var p5, out var p6);
					if (p5 != null && p6 != null)
					{
						Vector2 windowWallStart = new Vector2((float)p5.x, (float)p5.y);
						Vector2 windowWallEnd = new Vector2((float)p6.x, (float)p6.y);
						float secondWallLength = Vector2.Distance(wallStart, wallEnd);
						if (windowWallStart == wallEnd)
						{
							secondWallLength -= yiguiW;
							// For the second spot the signs on the half-lengths are flipped,
							// giving 285 + 60 = 345 from wallStart in the running example.
							cabinetOffset = secondWallLength / 2f + chuangL / 2f + chuangtouguiL / 2f;
							cabinetPoint = Vector2.MoveTowards(wallStart, wallEnd, cabinetOffset + yiguiW);
						}
						else if (windowWallEnd == wallStart)
						{
							secondWallLength -= yiguiW;
							cabinetOffset = secondWallLength / 2f + chuangL / 2f + chuangtouguiL / 2f;
							cabinetPoint = Vector2.MoveTowards(wallEnd, wallStart, cabinetOffset + yiguiW);
						}
						else
						{
							secondWallLength -= yiguiW;
							// yiguiW is again part of the offset: 170 + 60 - 115 = 115 from
							// wallEnd in the example, mirroring the first spot's 345.
							cabinetOffset = secondWallLength / 2f + yiguiW - chuangL / 2f - chuangtouguiL / 2f;
							cabinetPoint = Vector2.MoveTowards(wallEnd, wallStart, cabinetOffset);
						}
					}
				}
				localPoint = new Vector3(cabinetPoint.x, cabinetPoint.y, 0f);
				GameObject secondLocator = new GameObject();
				secondLocator.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
				secondLocator.transform.localPosition = localPoint;
				worldPoint = new Vector3(secondLocator.transform.position.x, secondLocator.transform.position.y, secondLocator.transform.position.z);
				// The second stored spot follows the same rule as the first: a world point in 2D,
				// a plan-local point in 3D.
				_createChuangTouGui2 = worldPoint;
				if (ShareMethods.is3D)
				{
					_createChuangTouGui2 = localPoint;
					GameObject floor3D = GameObject.Find(cRoom.gUID + "_3DFloor");
					Vector3 pos2D = Vector3.zero;
					RetumPos(localPoint, chuangtouguiL * 10f, chuangtouqiang, out pos2D);
					Vector3 position = new Vector3(pos2D.x / exceptNum, 0f, pos2D.y / exceptNum);
					DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, floor3D, position);
				}
				else
				{
					GameObject floor2D = GameObject.Find(cRoom.gUID + "_myFloor");
					DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, floor2D, worldPoint);
				}
				if (!createProductIDs.Contains(pros.ID))
				{
					createProductIDs.Add(pros.ID);
				}
				UnityEngine.Object.Destroy(secondLocator);
			}
			// This single-spot mode also runs after the paired mode when both flags are set, and
			// then overwrites _createChuangTouGui1.
			if (createChuangTouGui)
			{
				// This reduces wallLength, but wallLength is not read again in this branch.
				wallLength -= yiguiW;
				// The single spot sits one full chuangL plus half of chuangtouguiL from the chosen
				// end, whatever the wall length or yiguiW. Example: 180 + 25 = 205.
				cabinetOffset = chuangL + chuangtouguiL / 2f;
				Vector2 cabinetPoint = new Vector2(0f, 0f);
				// isQuQidian measures from wallStart and otherwise from wallEnd, the same end
				// choice as the rectangular paired case.
				cabinetPoint = ((isQuQidian ? Vector2.MoveTowards(wallStart, wallEnd, cabinetOffset) : Vector2.MoveTowards(wallEnd, wallStart, cabinetOffset)));
				Vector3 localPoint = new Vector3(cabinetPoint.x, cabinetPoint.y, 0f);
				GameObject locator = new GameObject();
				locator.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
				locator.transform.localPosition = localPoint;
				Vector3 worldPoint = new Vector3(locator.transform.position.x, locator.transform.position.y, locator.transform.position.z);
				_createChuangTouGui1 = worldPoint;
				if (ShareMethods.is3D)
				{
					_createChuangTouGui1 = localPoint;
					GameObject floor3D = GameObject.Find(cRoom.gUID + "_3DFloor");
					Vector3 pos2D = Vector3.zero;
					RetumPos(localPoint, chuangtouguiL * 10f, chuangtouqiang, out pos2D);
					Vector3 position = new Vector3(pos2D.x / exceptNum, 0f, pos2D.y / exceptNum);
					DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, floor3D, position);
				}
				else
				{
					GameObject floor2D = GameObject.Find(cRoom.gUID + "_myFloor");
					DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, floor2D, worldPoint);
				}
				if (!createProductIDs.Contains(pros.ID))
				{
					createProductIDs.Add(pros.ID);
				}
				UnityEngine.Object.Destroy(locator);
			}
		}
	}

	/// <summary>
	/// For each model entry, places the product with Vector3.zero as its position on the room's 3D
	/// or 2D floor object.
	/// </summary>
	private void createDiZahuanByProducts(Products pros, RoomDto cRoom)
	{
		if (pros.ModelList.Count <= 0)
		{
			return;
		}
		foreach (ProductModels model in pros.ModelList)
		{
			Vector3 hitPoint = Vector3.zero;
			if (ShareMethods.is3D)
			{
				GameObject floor3D = GameObject.Find(cRoom.gUID + "_3DFloor");
				DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, floor3D, hitPoint);
			}
			else
			{
				GameObject floor2D = GameObject.Find(cRoom.gUID + "_myFloor");
				DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, floor2D, hitPoint);
			}
			if (!createProductIDs.Contains(pros.ID))
			{
				createProductIDs.Add(pros.ID);
			}
		}
	}

	/// <summary>
	/// Places the product once, not once per model entry, and only when createBianZhuo is set. For
	/// room type codes other than the ones handled below, nothing is placed and the ID is not
	/// recorded.
	/// </summary>
	private void createDiTanByProducts(Products pros, RoomDto cRoom)
	{
		if (!createBianZhuo)
		{
			return;
		}
		if (pros.ModelList.Count > 0)
		{
			// Room type code "100" takes its position from the stored _createChuang point.
			if (cRoom.romeTypeCode == "100")
			{
				if (ShareMethods.is3D)
				{
					GameObject floor3D = GameObject.Find(cRoom.gUID + "_3DFloor");
					Vector3 pos2D = Vector3.zero;
					// RetumPos is given twenty times chuangW here, while createChangPinByProducts
					// gives it ten times, so the two 3D points differ for the same _createChuang.
					RetumPos(_createChuang, chuangW * 20f, chuangtouqiang, out pos2D);
					pos2D = new Vector3(pos2D.x / exceptNum, 0f, pos2D.y / exceptNum);
					DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, floor3D, pos2D);
				}
				else
				{
					Vector3 bedPoint = _createChuang;
					GameObject floor2D = GameObject.Find(cRoom.gUID + "_myFloor");
					DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, floor2D, bedPoint);
				}
				if (!createProductIDs.Contains(pros.ID))
				{
					createProductIDs.Add(pros.ID);
				}
			}
			else if (cRoom.romeTypeCode == "101" || cRoom.romeTypeCode == "110")
			{
				// Codes "101" and "110" use _createChaJi. In 3D that value is passed through as it
				// is, with no exceptNum scaling.
				if (ShareMethods.is3D)
				{
					GameObject floor3D = GameObject.Find(cRoom.gUID + "_3DFloor");
					Vector3 createChaJi = _createChaJi;
					DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, floor3D, createChaJi);
				}
				else
				{
					Vector3 position = _createChaJi;
					// In 2D the locator turns _createChaJi from plan-local into world coordinates
					// before placement on the floor.
					GameObject locator = new GameObject();
					locator.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
					locator.transform.localPosition = position;
					Vector3 worldPoint = new Vector3(locator.transform.position.x, locator.transform.position.y, locator.transform.position.z);
					GameObject floor2D = GameObject.Find(cRoom.gUID + "_myFloor");
					DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, floor2D, worldPoint);
				}
				if (!createProductIDs.Contains(pros.ID))
				{
					createProductIDs.Add(pros.ID);
				}
			}
		}
	}

	/// <summary>
	/// Places one product per stored cabinet spot, repeated for each model entry. It depends on
	/// createChuangTouGuiByProducts having already set _createChuangTouGui1 and
	/// _createChuangTouGui2, and it uses the same two flags to decide how many spots apply.
	/// </summary>
	private void createTaiDengByProducts(Products pros, RoomDto cRoom)
	{
		if (pros.ModelList.Count <= 0)
		{
			return;
		}
		foreach (ProductModels model in pros.ModelList)
		{
			GameObject floor2D = GameObject.Find(cRoom.gUID + "_myFloor");
			if (createChuangTouGui2)
			{
				if (ShareMethods.is3D)
				{
					Vector3 firstLampPos = Vector3.zero;
					// In 3D the stored spots are plan-local points. Retum3DTaiDengPos turns each
					// into an X/Y position, which is then divided by exceptNum and moved to X/Z.
					Retum3DTaiDengPos(_createChuangTouGui1, out firstLampPos);
					firstLampPos = new Vector3(firstLampPos.x / exceptNum, 0f, firstLampPos.y / exceptNum);
					DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, floor2D, firstLampPos);
					Vector3 secondLampPos = Vector3.zero;
					Retum3DTaiDengPos(_createChuangTouGui2, out secondLampPos);
					secondLampPos = new Vector3(secondLampPos.x / exceptNum, 0f, secondLampPos.y / exceptNum);
					DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, floor2D, secondLampPos);
				}
				else
				{
					// In 2D the stored world points are used as they are.
					Vector3 firstLampPos = _createChuangTouGui1;
					DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, floor2D, firstLampPos);
					Vector3 secondLampPos = _createChuangTouGui2;
					DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, floor2D, secondLampPos);
				}
			}
			// In the single-cabinet case one lamp is placed on the single stored cabinet spot.
			if (createChuangTouGui)
			{
				if (ShareMethods.is3D)
				{
					Vector3 lampPos = Vector3.zero;
					Retum3DTaiDengPos(_createChuangTouGui1, out lampPos);
					lampPos = new Vector3(lampPos.x / exceptNum, 0f, lampPos.y / exceptNum);
					DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, floor2D, lampPos);
				}
				else
				{
					Vector3 lampPos = _createChuangTouGui1;
					DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, floor2D, lampPos);
				}
			}
			if (!createProductIDs.Contains(pros.ID))
			{
				createProductIDs.Add(pros.ID);
			}
		}
	}

	/// <summary>
	/// For each model entry, places the product at _createChuang. There is no early return, but an
	/// empty ModelList just runs no iterations.
	/// </summary>
	private void createChangPinByProducts(Products pros, RoomDto cRoom)
	{
		foreach (ProductModels model in pros.ModelList)
		{
			if (ShareMethods.is3D)
			{
				GameObject floor3D = GameObject.Find(cRoom.gUID + "_3DFloor");
				Vector3 bedPoint = _createChuang;
				Vector3 pos2D = Vector3.zero;
				// RetumPos gets ten times chuangW and the head wall GUID, and its result is
				// divided by exceptNum with Y moved to Z.
				RetumPos(bedPoint, chuangW * 10f, chuangtouqiang, out pos2D);
				bedPoint = new Vector3(pos2D.x / exceptNum, 0f, pos2D.y / exceptNum);
				DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, floor3D, bedPoint);
			}
			else
			{
				GameObject floor2D = GameObject.Find(cRoom.gUID + "_myFloor");
				Vector3 bedPoint = _createChuang;
				DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, floor2D, bedPoint);
			}
			if (!createProductIDs.Contains(pros.ID))
			{
				createProductIDs.Add(pros.ID);
			}
		}
	}

	/// <summary>
	/// For each model entry, places the product at _createChuang on the room's _myFloor object.
	/// </summary>
	private void createChuangTouQiangByProducts(Products pros, RoomDto cRoom)
	{
		if (pros.ModelList.Count <= 0)
		{
			return;
		}
		foreach (ProductModels model in pros.ModelList)
		{
			Vector3 position = _createChuang;
			GameObject floor2D = GameObject.Find(cRoom.gUID + "_myFloor");
			DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, floor2D, position);
			if (!createProductIDs.Contains(pros.ID))
			{
				createProductIDs.Add(pros.ID);
			}
		}
	}

	/// <summary>
	/// Applies the product to each wall GUID of the room. In 3D it goes through CreateDragProduct
	/// on each wall's WallMesh_A child, and in 2D a texture record is written onto the wall side
	/// facing this room. A null room does nothing.
	/// </summary>
	private void createWallByProducts(Products pros, RoomDto cRoom)
	{
		if (cRoom == null)
		{
			return;
		}
		foreach (string wallGUID in cRoom.WallGUIDList)
		{
			RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallGUID);
			GameObject wallObject = ShareMethods.getWallObjectByGUID(wallGUID);
			// Get2DWallMeshInRoom reports the room on each side of the wall. A side is changed
			// only when its room matches cRoom, so a neighbouring room's side of a shared wall is
			// left alone.
			ShareMethods.Get2DWallMeshInRoom(wallDto, out var roomA, out var roomB, 0f);
			if (ShareMethods.is3D)
			{
				Vector3 hitPoint = Vector3.zero;
				GameObject wallMeshA = ShareMethods.GetSubGameObjectBySubName(wallObject, "WallMesh_A");
				DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, wallMeshA, hitPoint);
			}
			else
			{
				// A GUID of five characters or fewer counts as no room on that side.
				if (roomA != null && roomA.gUID.Length > 5 && roomA.gUID == cRoom.gUID)
				{
					// The new texture record takes the product's FloorTexturedownloadURL as
					// AroundCornerURL, the wall GUID as parent and the product ID.
					MyTextureDto myTextureDto = new MyTextureDto();
					myTextureDto.AroundCornerURL = pros.FloorTexturedownloadURL;
					myTextureDto.ParentGUID = wallGUID;
					myTextureDto.ProductID = pros.ID;
					// Setting isTextureA to 1 with an empty colour string marks side A as textured
					// by this product, and the texture ID is stored as well.
					wallDto.isTextureA = 1;
					wallDto.WallmeshAcolor = "";
					wallDto.WallMeshATex.TexColor = "";
					wallDto.WallMeshATex = myTextureDto;
					wallDto.WallmeshATextureID = pros.ID;
				}
				if (roomB != null && roomB.gUID.Length > 5 && roomB.gUID == cRoom.gUID)
				{
					MyTextureDto myTextureDto = new MyTextureDto();
					myTextureDto.AroundCornerURL = pros.FloorTexturedownloadURL;
					myTextureDto.ParentGUID = wallGUID;
					myTextureDto.ProductID = pros.ID;
					wallDto.isTextureB = 1;
					wallDto.WallmeshBcolor = "";
					wallDto.WallMeshBTex.TexColor = "";
					wallDto.WallMeshBTex = myTextureDto;
					wallDto.WallmeshBTextureID = pros.ID;
				}
				// In 2D the ID is recorded while walking the walls, still only once. The 3D branch
				// does not record it here.
				if (!createProductIDs.Contains(pros.ID))
				{
					createProductIDs.Add(pros.ID);
				}
			}
		}
	}

	/// <summary>
	/// Applies the product along every wall of the room. In 3D it goes through CreateDragProduct on
	/// each wall's WallMesh_A child, and in 2D the product ID and height are written onto the wall
	/// DTO.
	/// </summary>
	private void createTiJiaoXianProducts(Products pros, RoomDto cRoom)
	{
		// A room value of zero or less is replaced by the default 10 and written back, so later
		// calls see 10. A positive value such as 12 is used as it is.
		int skirtingHeight = 10;
		if (cRoom.tiJiaoXianHeight > 0)
		{
			skirtingHeight = cRoom.tiJiaoXianHeight;
		}
		else
		{
			cRoom.tiJiaoXianHeight = skirtingHeight;
		}
		foreach (string wallGUID in cRoom.WallGUIDList)
		{
			RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallGUID);
			if (ShareMethods.is3D)
			{
				GameObject wallMeshA = ShareMethods.GetSubGameObjectBySubName(ShareMethods.getWallObjectByGUID(wallGUID), "WallMesh_A");
				Vector3 position = Vector3.zero;
				DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, wallMeshA, position);
			}
			else
			{
				// In 2D the height resolved above is stored with the product ID on side A of each
				// wall DTO.
				wallDto.WallMeshATiJiaoXianID = pros.ID;
				wallDto.WallMeshATiJiaoXianHeight = skirtingHeight;
			}
			if (!createProductIDs.Contains(pros.ID))
			{
				createProductIDs.Add(pros.ID);
			}
		}
	}

	/// <summary>
	/// Places a product under the room's ceiling. The point comes from _createChuang for room type
	/// code "100" or from createCanZhuoPosDiaodeng for "110" and "103", and stays at zero for any
	/// other code. In 3D the product goes under the _3DCeil object, and in 2D a RoomProductDto is
	/// built directly.
	/// </summary>
	private void createDiaoDengByProducts(Products pros, RoomDto cRoom)
	{
		Vector3 lampPoint = Vector3.zero;
		if (cRoom.romeTypeCode == "100")
		{
			if (ShareMethods.is3D)
			{
				GameObject.Find(cRoom.gUID + "_3DFloor");
				Vector3 pos2D = Vector3.zero;
				// This uses the same RetumPos inputs as createDiTanByProducts for code "100", so
				// both products get the same derived point.
				RetumPos(_createChuang, chuangW * 20f, chuangtouqiang, out pos2D);
				lampPoint = pos2D;
			}
			else
			{
				lampPoint = _createChuang;
				// In 2D the point is re-parented from houseParent to the head wall's Sprite_B
				// child, so the shift runs along that sprite's local Y axis. It is then converted
				// back into houseParent space.
				GameObject locator = new GameObject();
				GameObject wallGObj = ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(chuangtouqiang));
				GameObject wallSprite = wallGObj.transform.Find("Sprite_B").gameObject;
				locator.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
				locator.transform.localPosition = lampPoint;
				locator.transform.parent = wallSprite.transform;
				// The point moves chuangW + 5 + chuangtouzaoxingqiangW along the sprite's -Y.
				// Example: chuangW 200 and chuangtouzaoxingqiangW 10 give a shift of 215.
				locator.transform.localPosition = new Vector2(locator.transform.localPosition.x, locator.transform.localPosition.y - (float)chuangW - 5f - chuangtouzaoxingqiangW);
				Vector3 localPosition = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(locator.transform.position);
				Vector3 roomPoint = localPosition;
				// If TriangleInPolygonOuter returns true for onTapRoomDto's walls (not cRoom's),
				// the same shift is redone along +Y from the original point, so this check picks
				// the wall side.
				if (ShareMethods.TriangleInPolygonOuter(onTapRoomDto.WallGUIDList, localPosition))
				{
					GameObject flippedLocator = new GameObject();
					GameObject flipSprite = wallGObj.transform.Find("Sprite_B").gameObject;
					flippedLocator.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
					flippedLocator.transform.localPosition = lampPoint;
					flippedLocator.transform.parent = flipSprite.transform;
					flippedLocator.transform.localPosition = new Vector2(flippedLocator.transform.localPosition.x, flippedLocator.transform.localPosition.y + (float)chuangW + 5f + chuangtouzaoxingqiangW);
					roomPoint = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(flippedLocator.transform.position);
					UnityEngine.Object.Destroy(flippedLocator);
				}
				lampPoint = roomPoint;
				UnityEngine.Object.Destroy(locator);
			}
		}
		else if (cRoom.romeTypeCode == "110" || cRoom.romeTypeCode == "103")
		{
			if (ShareMethods.is3D)
			{
				// In 3D createCanZhuoPosDiaodeng is used with no wall shift.
				lampPoint = createCanZhuoPosDiaodeng;
			}
			else
			{
				lampPoint = createCanZhuoPosDiaodeng;
				GameObject wallGObj = ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(cantingbeijingqiang));
				GameObject locator = new GameObject();
				GameObject wallSprite = wallGObj.transform.Find("Sprite_B").gameObject;
				locator.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
				locator.transform.localPosition = lampPoint;
				locator.transform.parent = wallSprite.transform;
				// The shift here is canzhuoL / 2 + 5 along the cantingbeijingqiang sprite's Y
				// axis. For example, canzhuoL 160 gives 85.
				locator.transform.localPosition = new Vector2(locator.transform.localPosition.x, locator.transform.localPosition.y - (float)canzhuoL / 2f - 5f);
				Vector3 localPosition = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(locator.transform.position);
				Vector3 roomPoint = localPosition;
				if (ShareMethods.TriangleInPolygonOuter(onTapRoomDto.WallGUIDList, localPosition))
				{
					GameObject flippedLocator = new GameObject();
					GameObject flipSprite = wallGObj.transform.Find("Sprite_B").gameObject;
					flippedLocator.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
					flippedLocator.transform.localPosition = lampPoint;
					flippedLocator.transform.parent = flipSprite.transform;
					flippedLocator.transform.localPosition = new Vector2(flippedLocator.transform.localPosition.x, flippedLocator.transform.localPosition.y + (float)canzhuoL / 2f + 5f);
					roomPoint = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(flippedLocator.transform.position);
					UnityEngine.Object.Destroy(flippedLocator);
				}
				lampPoint = roomPoint;
				UnityEngine.Object.Destroy(locator);
			}
		}
		// In 3D the chosen point is divided by exceptNum and its Y moved to Z, and the room's
		// _3DCeil object is the parent.
		if (ShareMethods.is3D)
		{
			GameObject ceiling3D = GameObject.Find(cRoom.gUID + "_3DCeil");
			Vector3 position = new Vector3(lampPoint.x / exceptNum, 0f, lampPoint.y / exceptNum);
			DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, ceiling3D, position);
		}
		else
		{
			// In 2D no CreateDragProduct call is made. The record is filled from pros and
			// registered directly.
			RoomProductDto roomProductDto = new RoomProductDto();
			roomProductDto.isMiniVersion = pros.isMiniVersion;
			roomProductDto.gUID = Guid.NewGuid().ToString();
			roomProductDto.productID = pros.ID;
			roomProductDto.isUserCreate = pros.CanUseIn3D;
			roomProductDto.productPriceID = pros.DefaultPriceID.ToString() ?? "";
			roomProductDto.categoryID = pros.CategoryID;
			roomProductDto.price = pros.DefaultFinallyPrice;
			roomProductDto.RoomDtoGuid = cRoom.gUID;
			if (pros.proSort == ProduceSortList.defaultShiPinID)
			{
				ShareMethods.shareMethods._2DModifyPro.Add(roomProductDto.gUID);
			}
			// The height above the floor is set from houseHeight multiplied by exceptNum.
			roomProductDto.setProMarginFloor(ShareMethods.currentProgramData.houseHeight * exceptNum);
			// The coordinate is stored as "x_y" text. For example, the point (120.5, -40) becomes
			// "120.5_-40" under a culture that uses a dot decimal.
			roomProductDto.coordinate = lampPoint.x + "_" + lampPoint.y;
			roomProductDto.DeleteStatus = 0;
			roomProductDto.FlipStatus = "00";
			if (pros.ModelList != null && pros.ModelList.Count > 0)
			{
				// Sizes come from the first model only, as length, weight and height joined by
				// underscores: once from the Product-prefixed values and once from the plain ones.
				roomProductDto.realSize = pros.ModelList[0].ProductLength + "_" + pros.ModelList[0].ProductWeight + "_" + pros.ModelList[0].ProductHeight;
				roomProductDto.originalSize = pros.ModelList[0].Length + "_" + pros.ModelList[0].Weight + "_" + pros.ModelList[0].Height;
				if (pros.ModelList[0].ID != null)
				{
					roomProductDto.ModelID = pros.ModelList[0].ID.ToString();
				}
				if (pros.ModelList[0].ModelMakeUPList[0].ID != null)
				{
					roomProductDto.MakeupID = pros.ModelList[0].ModelMakeUPList[0].ID.ToString();
				}
			}
			roomProductDto.RoomDtoGuid = cRoom.gUID;
			// The record joins the program-wide list, and its new GUID is linked to the room whose
			// GUID equals cRoom's, unless that room has a non-zero DeleteStatus.
			ShareMethods.currentProgramData.RoomProductDtoList.Add(roomProductDto);
			foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
			{
				if (room != null && room.DeleteStatus == 0 && !room.RoomProductDtoGUIDList.Contains(roomProductDto.gUID) && room.gUID == cRoom.gUID)
				{
					room.RoomProductDtoGUIDList.Add(roomProductDto.gUID);
				}
			}
		}
		if (!createProductIDs.Contains(pros.ID))
		{
			createProductIDs.Add(pros.ID);
		}
	}

	/// <summary>
	/// Only when createBianZhuo is set, places a ceiling product near _createChaJi, shifted off the
	/// wall shafaqiang (or shafaqiang2 when that is null). Record handling matches
	/// createDiaoDengByProducts.
	/// </summary>
	private void createDiaoDengByProductskeTing(Products pros, RoomDto cRoom)
	{
		if (!createBianZhuo)
		{
			return;
		}
		Vector3 lampPoint = Vector3.zero;
		if (ShareMethods.is3D)
		{
			// In 3D the coffee-table position is scaled by exceptNum (100) into plan units, with X/Z
			// mapped to X/Y. Further down it is divided by exceptNum again.
			lampPoint = new Vector3(_createChaJi.x * exceptNum, _createChaJi.z * exceptNum, 0f);
		}
		else
		{
			lampPoint = _createChaJi;
			string guid = null;
			// shafaqiang is used when it is set, and otherwise shafaqiang2 supplies the wall whose
			// Sprite_B axis carries the shift.
			guid = ((shafaqiang != null) ? shafaqiang : shafaqiang2);
			GameObject wallGObj = ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(guid));
			GameObject locator = new GameObject();
			GameObject wallSprite = wallGObj.transform.Find("Sprite_B").gameObject;
			locator.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
			locator.transform.localPosition = lampPoint;
			locator.transform.parent = wallSprite.transform;
			// When creataShaFaTapy is 4 the shift is shafaW - chajiW / 2, and for any other value
			// it is shafaW + 60 + chajiW / 2. Example: shafaW 90 and chajiW 60 give 60 for type 4
			// and 180 otherwise.
			if (creataShaFaTapy == 4)
			{
				locator.transform.localPosition = new Vector2(locator.transform.localPosition.x, locator.transform.localPosition.y - ((float)shafaW - (float)chajiW / 2f));
			}
			else
			{
				locator.transform.localPosition = new Vector2(locator.transform.localPosition.x, locator.transform.localPosition.y - ((float)shafaW + 60f + (float)chajiW / 2f));
			}
			Vector3 localPosition = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(locator.transform.position);
			lampPoint = localPosition;
			// If TriangleInPolygonOuter returns true for onTapRoomDto's walls, the same distance
			// is applied along +Y from _createChaJi instead.
			if (ShareMethods.TriangleInPolygonOuter(onTapRoomDto.WallGUIDList, localPosition))
			{
				GameObject flippedLocator = new GameObject();
				GameObject flipSprite = wallGObj.transform.Find("Sprite_B").gameObject;
				flippedLocator.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
				flippedLocator.transform.localPosition = _createChaJi;
				flippedLocator.transform.parent = flipSprite.transform;
				if (creataShaFaTapy == 4)
				{
					flippedLocator.transform.localPosition = new Vector2(flippedLocator.transform.localPosition.x, flippedLocator.transform.localPosition.y + ((float)shafaW - (float)chajiW / 2f));
				}
				else
				{
					flippedLocator.transform.localPosition = new Vector2(flippedLocator.transform.localPosition.x, flippedLocator.transform.localPosition.y + ((float)shafaW + 60f + (float)chajiW / 2f));
				}
				lampPoint = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(flippedLocator.transform.position);
				UnityEngine.Object.Destroy(flippedLocator);
			}
			UnityEngine.Object.Destroy(locator);
		}
		// In 3D this reverses the earlier multiplication, so the ceiling position is
		// _createChaJi's X and Z with Y set to 0.
		if (ShareMethods.is3D)
		{
			GameObject ceiling3D = GameObject.Find(cRoom.gUID + "_3DCeil");
			Vector3 position = new Vector3(lampPoint.x / exceptNum, 0f, lampPoint.y / exceptNum);
			DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, ceiling3D, position);
		}
		else
		{
			// The 2D record is built as in createDiaoDengByProducts, with the shifted point as its
			// coordinate.
			RoomProductDto roomProductDto = new RoomProductDto();
			roomProductDto.isMiniVersion = pros.isMiniVersion;
			roomProductDto.gUID = Guid.NewGuid().ToString();
			roomProductDto.productID = pros.ID;
			roomProductDto.isUserCreate = pros.CanUseIn3D;
			roomProductDto.productPriceID = pros.DefaultPriceID.ToString() ?? "";
			roomProductDto.categoryID = pros.CategoryID;
			roomProductDto.price = pros.DefaultFinallyPrice;
			roomProductDto.RoomDtoGuid = cRoom.gUID;
			if (pros.proSort == ProduceSortList.defaultShiPinID)
			{
				ShareMethods.shareMethods._2DModifyPro.Add(roomProductDto.gUID);
			}
			roomProductDto.setProMarginFloor(ShareMethods.currentProgramData.houseHeight * exceptNum);
			roomProductDto.coordinate = lampPoint.x + "_" + lampPoint.y;
			roomProductDto.DeleteStatus = 0;
			roomProductDto.FlipStatus = "00";
			if (pros.ModelList != null && pros.ModelList.Count > 0)
			{
				roomProductDto.realSize = pros.ModelList[0].ProductLength + "_" + pros.ModelList[0].ProductWeight + "_" + pros.ModelList[0].ProductHeight;
				roomProductDto.originalSize = pros.ModelList[0].Length + "_" + pros.ModelList[0].Weight + "_" + pros.ModelList[0].Height;
				if (pros.ModelList[0].ID != null)
				{
					roomProductDto.ModelID = pros.ModelList[0].ID.ToString();
				}
				if (pros.ModelList[0].ModelMakeUPList[0].ID != null)
				{
					roomProductDto.MakeupID = pros.ModelList[0].ModelMakeUPList[0].ID.ToString();
				}
			}
			roomProductDto.RoomDtoGuid = cRoom.gUID;
			ShareMethods.currentProgramData.RoomProductDtoList.Add(roomProductDto);
			foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
			{
				if (room != null && room.DeleteStatus == 0 && !room.RoomProductDtoGUIDList.Contains(roomProductDto.gUID) && room.gUID == cRoom.gUID)
				{
					room.RoomProductDtoGUIDList.Add(roomProductDto.gUID);
				}
			}
		}
		if (!createProductIDs.Contains(pros.ID))
		{
			createProductIDs.Add(pros.ID);
		}
	}
}
