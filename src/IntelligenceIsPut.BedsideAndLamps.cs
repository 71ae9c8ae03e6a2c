using System;
using System.Linq;
using DilitechUnityShare;
using UnityEngine;
using UnityEngine.UI;
using static ShareMethods;

public partial class IntelligenceIsPut : MonoBehaviour
{
	/// <summary>
	/// Places bedside cabinets along the bed-head wall (chuangtouqiang). createChuangTouGui2 places
	/// two cabinets, one on each side of the bed; createChuangTouGui places one. The cabinet
	/// positions are stored in _createChuangTouGui1/_createChuangTouGui2 so createTaiDengByProducts
	/// can put lamps on them, so this must run before the lamp step.
	/// </summary>
	private void createChuangTouGuiByProducts(Products pros, RoomDto cRoom)
	{
		if (pros.ModelList.Count <= 0)
		{
			return;
		}
		// One full placement is done for each entry in ModelList, so a product with two models is
		// placed twice at the same spots.
		foreach (ProductModels model in pros.ModelList)
		{
			RoomWallDto wallDataByGUID = ShareMethods.GetWallDataByGUID(chuangtouqiang);
			ShareMethods.GetWallBeginAndEndPoint(wallDataByGUID, out var p1, out var p2);
			// A wall whose end points cannot be resolved skips this model and places nothing.
			if (p1 == null || p2 == null)
			{
				continue;
			}
			float num = 0f;
			Vector2 vector = new Vector2((float)p1.x, (float)p1.y);
			Vector2 vector2 = new Vector2((float)p2.x, (float)p2.y);
			float num2 = Vector2.Distance(vector, vector2);
			if (createChuangTouGui2)
			{
				// The wardrobe width is taken off the wall length first, so the bed is centred on
				// the part of the wall left free of the wardrobe.
				num2 -= yiguiW;
				// First cabinet: half the free length plus half the bed and half the cabinet,
				// measured from one wall end. Example: a 400 wall with a 60 wardrobe gives 340
				// free, and with bed 180 and cabinet 50 the centre is 170 + 90 + 25 = 285 along
				// the wall.
				num = num2 / 2f + (chuangL / 2f + chuangtouguiL / 2f);
				Vector2 vector3 = new Vector2(0f, 0f);
				// In a rectangular room the isQuQidian flag picks which wall end the distance is
				// measured from. In other rooms the end that touches the window wall (chuangqiang)
				// decides it.
				if (isRectangle)
				{
					if (!isQuQidian)
					{
						vector3 = Vector2.MoveTowards(vector2, vector, num);
					}
					else
					{
						vector3 = Vector2.MoveTowards(vector, vector2, num);
					}
				}
				else
				{
					RoomWallDto wallDataByGUID2 = ShareMethods.GetWallDataByGUID(chuangqiang);
					ShareMethods.GetWallBeginAndEndPoint(wallDataByGUID2, out var p3, out var p4);
					if (p3 != null && p4 != null)
					{
						Vector2 vector4 = new Vector2((float)p3.x, (float)p3.y);
						Vector2 vector5 = new Vector2((float)p4.x, (float)p4.y);
						float num3 = Vector2.Distance(vector, vector2);
						// The window wall starts where the bed-head wall ends, so the wardrobe is
						// at the far end. The offset is therefore measured from the start point,
						// with the wardrobe width added back.
						if (vector4 == vector2)
						{
							num3 -= yiguiW;
							num = num3 / 2f - chuangL / 2f - chuangtouguiL / 2f;
							vector3 = Vector2.MoveTowards(vector, vector2, num + yiguiW);
						}
						else if (vector5 == vector)
						{
							num3 -= yiguiW;
							num = num3 / 2f - chuangL / 2f - chuangtouguiL / 2f;
							vector3 = Vector2.MoveTowards(vector2, vector, num + yiguiW);
						}
						else
						{
							num3 -= yiguiW;
							// Neither end is shared with the window wall, so the wardrobe sits at
							// the end point and the cabinet is measured from there, past the
							// wardrobe.
							num = num3 / 2f + yiguiW + chuangL / 2f + chuangtouguiL / 2f;
							vector3 = Vector2.MoveTowards(vector2, vector, num);
						}
					}
				}
				Vector3 vector6 = new Vector3(vector3.x, vector3.y, 0f);
				// A throwaway child of houseParent turns the plan-local point into a world
				// position. It is destroyed once the product has been placed.
				GameObject gameObject = new GameObject();
				gameObject.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
				gameObject.transform.localPosition = vector6;
				Vector3 vector7 = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z);
				_createChuangTouGui1 = vector7;
				if (ShareMethods.is3D)
				{
					// In 3D the stored spot stays in plan-local units, because the lamp code
					// converts it again with Retum3DTaiDengPos.
					_createChuangTouGui1 = vector6;
					GameObject gameObject2 = GameObject.Find(cRoom.gUID + "_3DFloor");
					Vector3 pos2D = Vector3.zero;
					RetumPos(vector6, chuangtouguiL * 10f, chuangtouqiang, out pos2D);
					// RetumPos gives plan coordinates, and dividing by exceptNum scales them to
					// the 3D floor. Plan Y becomes 3D Z, and Y is 0 because the product stands on
					// the floor.
					Vector3 position = new Vector3(pos2D.x / exceptNum, 0f, pos2D.y / exceptNum);
					DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, gameObject2, position);
				}
				else
				{
					GameObject gameObject3 = GameObject.Find(cRoom.gUID + "_myFloor");
					DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, gameObject3, vector7);
				}
				if (!createProductIDs.Contains(pros.ID))
				{
					createProductIDs.Add(pros.ID);
				}
				UnityEngine.Object.Destroy(gameObject);
				// Second cabinet: the same centre minus the half-widths instead of plus, which
				// mirrors it onto the other side of the bed. In the example that is 170 - 115 =
				// 55.
				num = num2 / 2f - (chuangL / 2f + chuangtouguiL / 2f);
				if (isRectangle)
				{
					if (!isQuQidian)
					{
						vector3 = Vector2.MoveTowards(vector2, vector, num);
					}
					else
					{
						vector3 = Vector2.MoveTowards(vector, vector2, num);
					}
				}
				else
				{
					RoomWallDto wallDataByGUID3 = ShareMethods.GetWallDataByGUID(chuangqiang);
					ShareMethods.GetWallBeginAndEndPoint(wallDataByGUID3, out var p5, out var p6);
					if (p5 != null && p6 != null)
					{
						Vector2 vector8 = new Vector2((float)p5.x, (float)p5.y);
						Vector2 vector9 = new Vector2((float)p6.x, (float)p6.y);
						float num4 = Vector2.Distance(vector, vector2);
						if (vector8 == vector2)
						{
							num4 -= yiguiW;
							// The signs here are the reverse of the first pass, so each cabinet
							// lands on the side opposite its twin in every wall layout.
							num = num4 / 2f + chuangL / 2f + chuangtouguiL / 2f;
							vector3 = Vector2.MoveTowards(vector, vector2, num + yiguiW);
						}
						else if (vector9 == vector)
						{
							num4 -= yiguiW;
							num = num4 / 2f + chuangL / 2f + chuangtouguiL / 2f;
							vector3 = Vector2.MoveTowards(vector2, vector, num + yiguiW);
						}
						else
						{
							num4 -= yiguiW;
							num = num4 / 2f + yiguiW - chuangL / 2f - chuangtouguiL / 2f;
							vector3 = Vector2.MoveTowards(vector2, vector, num);
						}
					}
				}
				vector6 = new Vector3(vector3.x, vector3.y, 0f);
				GameObject gameObject4 = new GameObject();
				gameObject4.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
				gameObject4.transform.localPosition = vector6;
				vector7 = new Vector3(gameObject4.transform.position.x, gameObject4.transform.position.y, gameObject4.transform.position.z);
				_createChuangTouGui2 = vector7;
				if (ShareMethods.is3D)
				{
					_createChuangTouGui2 = vector6;
					GameObject gameObject5 = GameObject.Find(cRoom.gUID + "_3DFloor");
					Vector3 pos2D2 = Vector3.zero;
					RetumPos(vector6, chuangtouguiL * 10f, chuangtouqiang, out pos2D2);
					Vector3 position2 = new Vector3(pos2D2.x / exceptNum, 0f, pos2D2.y / exceptNum);
					DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, gameObject5, position2);
				}
				else
				{
					GameObject gameObject6 = GameObject.Find(cRoom.gUID + "_myFloor");
					DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, gameObject6, vector7);
				}
				if (!createProductIDs.Contains(pros.ID))
				{
					createProductIDs.Add(pros.ID);
				}
				UnityEngine.Object.Destroy(gameObject4);
			}
			if (createChuangTouGui)
			{
				// This reduces num2, but num2 is not read again in this branch.
				num2 -= yiguiW;
				// A single cabinet sits right beside the bed: one bed length plus half a cabinet
				// from the chosen wall end.
				num = chuangL + chuangtouguiL / 2f;
				Vector2 vector10 = new Vector2(0f, 0f);
				vector10 = ((isQuQidian ? Vector2.MoveTowards(vector, vector2, num) : Vector2.MoveTowards(vector2, vector, num)));
				Vector3 vector11 = new Vector3(vector10.x, vector10.y, 0f);
				GameObject gameObject7 = new GameObject();
				gameObject7.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
				gameObject7.transform.localPosition = vector11;
				Vector3 vector12 = new Vector3(gameObject7.transform.position.x, gameObject7.transform.position.y, gameObject7.transform.position.z);
				_createChuangTouGui1 = vector12;
				if (ShareMethods.is3D)
				{
					_createChuangTouGui1 = vector11;
					GameObject gameObject8 = GameObject.Find(cRoom.gUID + "_3DFloor");
					Vector3 pos2D3 = Vector3.zero;
					RetumPos(vector11, chuangtouguiL * 10f, chuangtouqiang, out pos2D3);
					Vector3 position3 = new Vector3(pos2D3.x / exceptNum, 0f, pos2D3.y / exceptNum);
					DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, gameObject8, position3);
				}
				else
				{
					GameObject gameObject9 = GameObject.Find(cRoom.gUID + "_myFloor");
					DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, gameObject9, vector12);
				}
				if (!createProductIDs.Contains(pros.ID))
				{
					createProductIDs.Add(pros.ID);
				}
				UnityEngine.Object.Destroy(gameObject7);
			}
		}
	}

	/// <summary>
	/// The floor finish covers the whole room floor, so it is attached at the origin of the floor
	/// object and not at a computed point.
	/// </summary>
	private void createDiZahuanByProducts(Products pros, RoomDto cRoom)
	{
		if (pros.ModelList.Count <= 0)
		{
			return;
		}
		foreach (ProductModels model in pros.ModelList)
		{
			Vector3 zero = Vector3.zero;
			if (ShareMethods.is3D)
			{
				GameObject gameObject = GameObject.Find(cRoom.gUID + "_3DFloor");
				DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, gameObject, zero);
			}
			else
			{
				GameObject gameObject2 = GameObject.Find(cRoom.gUID + "_myFloor");
				DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, gameObject2, zero);
			}
			if (!createProductIDs.Contains(pros.ID))
			{
				createProductIDs.Add(pros.ID);
			}
		}
	}

	/// <summary>
	/// The rug is only placed when createBianZhuo is set. Its spot depends on the room type code:
	/// room type "100" uses the bed position, while "101" and "110" use the coffee-table position.
	/// Any other code places nothing and records nothing.
	/// </summary>
	private void createDiTanByProducts(Products pros, RoomDto cRoom)
	{
		if (!createBianZhuo)
		{
			return;
		}
		if (pros.ModelList.Count > 0)
		{
			if (cRoom.romeTypeCode == "100")
			{
				if (ShareMethods.is3D)
				{
					GameObject gameObject = GameObject.Find(cRoom.gUID + "_3DFloor");
					Vector3 pos2D = Vector3.zero;
					// The offset passed here is twice the bed width, while the cabinets use ten
					// times the cabinet length. These offsets are given to RetumPos along the
					// bed-head wall.
					RetumPos(_createChuang, chuangW * 20f, chuangtouqiang, out pos2D);
					pos2D = new Vector3(pos2D.x / exceptNum, 0f, pos2D.y / exceptNum);
					DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, gameObject, pos2D);
				}
				else
				{
					Vector3 vector = _createChuang;
					GameObject gameObject2 = GameObject.Find(cRoom.gUID + "_myFloor");
					DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, gameObject2, vector);
				}
				if (!createProductIDs.Contains(pros.ID))
				{
					createProductIDs.Add(pros.ID);
				}
			}
			else if (cRoom.romeTypeCode == "101" || cRoom.romeTypeCode == "110")
			{
				if (ShareMethods.is3D)
				{
					GameObject gameObject3 = GameObject.Find(cRoom.gUID + "_3DFloor");
					Vector3 createChaJi = _createChaJi;
					// In 3D, _createChaJi is passed on as it is, with no exceptNum scaling. It is
					// taken to be in 3D floor units already.
					DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, gameObject3, createChaJi);
				}
				else
				{
					Vector3 position = _createChaJi;
					GameObject gameObject4 = new GameObject();
					gameObject4.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
					gameObject4.transform.localPosition = position;
					Vector3 localPosition = new Vector3(gameObject4.transform.position.x, gameObject4.transform.position.y, gameObject4.transform.position.z);
					GameObject gameObject5 = GameObject.Find(cRoom.gUID + "_myFloor");
					DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, gameObject5, localPosition);
				}
				if (!createProductIDs.Contains(pros.ID))
				{
					createProductIDs.Add(pros.ID);
				}
			}
		}
	}

	/// <summary>
	/// Lamps are placed on the stored cabinet spots, so the bedside-cabinet step has to run first.
	/// Otherwise the spots still hold their earlier values.
	/// </summary>
	private void createTaiDengByProducts(Products pros, RoomDto cRoom)
	{
		if (pros.ModelList.Count <= 0)
		{
			return;
		}
		foreach (ProductModels model in pros.ModelList)
		{
			// The lamps in both modes use the 2D floor object ("_myFloor") as their parent.
			GameObject gameObject = GameObject.Find(cRoom.gUID + "_myFloor");
			if (createChuangTouGui2)
			{
				if (ShareMethods.is3D)
				{
					Vector3 pos2D = Vector3.zero;
					Retum3DTaiDengPos(_createChuangTouGui1, out pos2D);
					pos2D = new Vector3(pos2D.x / exceptNum, 0f, pos2D.y / exceptNum);
					DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, gameObject, pos2D);
					Vector3 pos2D2 = Vector3.zero;
					Retum3DTaiDengPos(_createChuangTouGui2, out pos2D2);
					pos2D2 = new Vector3(pos2D2.x / exceptNum, 0f, pos2D2.y / exceptNum);
					DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, gameObject, pos2D2);
				}
				else
				{
					Vector3 position = _createChuangTouGui1;
					DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, gameObject, position);
					Vector3 position2 = _createChuangTouGui2;
					DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, gameObject, position2);
				}
			}
			// In the single-cabinet case one lamp is placed on the single stored cabinet spot.
			if (createChuangTouGui)
			{
				if (ShareMethods.is3D)
				{
					Vector3 pos2D3 = Vector3.zero;
					Retum3DTaiDengPos(_createChuangTouGui1, out pos2D3);
					pos2D3 = new Vector3(pos2D3.x / exceptNum, 0f, pos2D3.y / exceptNum);
					DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, gameObject, pos2D3);
				}
				else
				{
					Vector3 position3 = _createChuangTouGui1;
					DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, gameObject, position3);
				}
			}
			if (!createProductIDs.Contains(pros.ID))
			{
				createProductIDs.Add(pros.ID);
			}
		}
	}

	/// <summary>
	/// This has no check for an empty ModelList, but an empty list simply means the loop does
	/// nothing.
	/// </summary>
	private void createChangPinByProducts(Products pros, RoomDto cRoom)
	{
		foreach (ProductModels model in pros.ModelList)
		{
			if (ShareMethods.is3D)
			{
				GameObject gameObject = GameObject.Find(cRoom.gUID + "_3DFloor");
				Vector3 vector = _createChuang;
				Vector3 pos2D = Vector3.zero;
				RetumPos(vector, chuangW * 10f, chuangtouqiang, out pos2D);
				vector = new Vector3(pos2D.x / exceptNum, 0f, pos2D.y / exceptNum);
				DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, gameObject, vector);
			}
			else
			{
				GameObject gameObject2 = GameObject.Find(cRoom.gUID + "_myFloor");
				Vector3 vector2 = _createChuang;
				DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, gameObject2, vector2);
			}
			if (!createProductIDs.Contains(pros.ID))
			{
				createProductIDs.Add(pros.ID);
			}
		}
	}

	private void createChuangTouQiangByProducts(Products pros, RoomDto cRoom)
	{
		if (pros.ModelList.Count <= 0)
		{
			return;
		}
		foreach (ProductModels model in pros.ModelList)
		{
			Vector3 position = _createChuang;
			GameObject gameObject = GameObject.Find(cRoom.gUID + "_myFloor");
			DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, false, gameObject, position);
			if (!createProductIDs.Contains(pros.ID))
			{
				createProductIDs.Add(pros.ID);
			}
		}
	}

	/// <summary>
	/// Applies a wall finish to every wall of the room. In 2D the texture is written only to the
	/// side (A or B) whose room matches cRoom, so a wall shared with a neighbouring room keeps the
	/// neighbour's side as it is. A GUID of 5 characters or fewer does not count as a room.
	/// </summary>
	private void createWallByProducts(Products pros, RoomDto cRoom)
	{
		if (cRoom == null)
		{
			return;
		}
		foreach (string wallGUID in cRoom.WallGUIDList)
		{
			RoomWallDto wallDataByGUID = ShareMethods.GetWallDataByGUID(wallGUID);
			GameObject wallObjectByGUID = ShareMethods.getWallObjectByGUID(wallGUID);
			ShareMethods.Get2DWallMeshInRoom(wallDataByGUID, out var room, out var room2, 0f);
			if (ShareMethods.is3D)
			{
				Vector3 zero = Vector3.zero;
				GameObject subGameObjectBySubName = ShareMethods.GetSubGameObjectBySubName(wallObjectByGUID, "WallMesh_A");
				DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, subGameObjectBySubName, zero);
			}
			else
			{
				// The old colour is cleared so that the texture is shown in its place.
				if (room != null && room.gUID.Length > 5 && room.gUID == cRoom.gUID)
				{
					MyTextureDto myTextureDto = new MyTextureDto();
					myTextureDto.AroundCornerURL = pros.FloorTexturedownloadURL;
					myTextureDto.ParentGUID = wallGUID;
					myTextureDto.ProductID = pros.ID;
					wallDataByGUID.isTextureA = 1;
					wallDataByGUID.WallmeshAcolor = "";
					wallDataByGUID.WallMeshATex.TexColor = "";
					wallDataByGUID.WallMeshATex = myTextureDto;
					wallDataByGUID.WallmeshATextureID = pros.ID;
				}
				if (room2 != null && room2.gUID.Length > 5 && room2.gUID == cRoom.gUID)
				{
					MyTextureDto myTextureDto2 = new MyTextureDto();
					myTextureDto2.AroundCornerURL = pros.FloorTexturedownloadURL;
					myTextureDto2.ParentGUID = wallGUID;
					myTextureDto2.ProductID = pros.ID;
					wallDataByGUID.isTextureB = 1;
					wallDataByGUID.WallmeshBcolor = "";
					wallDataByGUID.WallMeshBTex.TexColor = "";
					wallDataByGUID.WallMeshBTex = myTextureDto2;
					wallDataByGUID.WallmeshBTextureID = pros.ID;
				}
				if (!createProductIDs.Contains(pros.ID))
				{
					createProductIDs.Add(pros.ID);
				}
			}
		}
	}

	/// <summary>
	/// Skirting line. If the room has no height set, the default of 10 is used and written back to
	/// the room, so later reads see the same value.
	/// </summary>
	private void createTiJiaoXianProducts(Products pros, RoomDto cRoom)
	{
		int num = 10;
		if (cRoom.tiJiaoXianHeight > 0)
		{
			num = cRoom.tiJiaoXianHeight;
		}
		else
		{
			cRoom.tiJiaoXianHeight = num;
		}
		foreach (string wallGUID in cRoom.WallGUIDList)
		{
			RoomWallDto wallDataByGUID = ShareMethods.GetWallDataByGUID(wallGUID);
			if (ShareMethods.is3D)
			{
				GameObject subGameObjectBySubName = ShareMethods.GetSubGameObjectBySubName(ShareMethods.getWallObjectByGUID(wallGUID), "WallMesh_A");
				Vector3 position = Vector3.zero;
				DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, subGameObjectBySubName, position);
			}
			else
			{
				// In 2D only side A of each wall gets the skirting, whichever side faces this
				// room.
				wallDataByGUID.WallMeshATiJiaoXianID = pros.ID;
				wallDataByGUID.WallMeshATiJiaoXianHeight = num;
			}
			if (!createProductIDs.Contains(pros.ID))
			{
				createProductIDs.Add(pros.ID);
			}
		}
	}

	/// <summary>
	/// Ceiling lamp. For bedrooms ("100") it is placed at the bed. For codes "110" and "103" it is
	/// placed at the dining table. Any other code uses the origin.
	/// </summary>
	private void createDiaoDengByProducts(Products pros, RoomDto cRoom)
	{
		Vector3 zero = Vector3.zero;
		if (cRoom.romeTypeCode == "100")
		{
			if (ShareMethods.is3D)
			{
				GameObject.Find(cRoom.gUID + "_3DFloor");
				Vector3 pos2D = Vector3.zero;
				RetumPos(_createChuang, chuangW * 20f, chuangtouqiang, out pos2D);
				zero = pos2D;
			}
			else
			{
				zero = _createChuang;
				GameObject gameObject = new GameObject();
				GameObject wallGObj = ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(chuangtouqiang));
				GameObject gameObject2 = wallGObj.transform.Find("Sprite_B").gameObject;
				gameObject.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
				gameObject.transform.localPosition = zero;
				gameObject.transform.parent = gameObject2.transform;
				// The point is moved off the bed-head wall by the bed width, plus 5, plus the
				// headboard wall depth, working in the wall sprite's local frame. If that lands
				// outside the room polygon, the move is tried again in the other direction,
				// because which way the sprite's Y points depends on how the wall was drawn.
				gameObject.transform.localPosition = new Vector2(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y - (float)chuangW - 5f - chuangtouzaoxingqiangW);
				Vector3 localPosition = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(gameObject.transform.position);
				Vector3 vector = localPosition;
				if (ShareMethods.TriangleInPolygonOuter(onTapRoomDto.WallGUIDList, localPosition))
				{
					GameObject gameObject3 = new GameObject();
					GameObject gameObject4 = wallGObj.transform.Find("Sprite_B").gameObject;
					gameObject3.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
					gameObject3.transform.localPosition = zero;
					gameObject3.transform.parent = gameObject4.transform;
					gameObject3.transform.localPosition = new Vector2(gameObject3.transform.localPosition.x, gameObject3.transform.localPosition.y + (float)chuangW + 5f + chuangtouzaoxingqiangW);
					vector = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(gameObject3.transform.position);
					UnityEngine.Object.Destroy(gameObject3);
				}
				zero = vector;
				UnityEngine.Object.Destroy(gameObject);
			}
		}
		else if (cRoom.romeTypeCode == "110" || cRoom.romeTypeCode == "103")
		{
			if (ShareMethods.is3D)
			{
				zero = createCanZhuoPosDiaodeng;
			}
			else
			{
				zero = createCanZhuoPosDiaodeng;
				GameObject wallGObj2 = ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(cantingbeijingqiang));
				GameObject gameObject5 = new GameObject();
				GameObject gameObject6 = wallGObj2.transform.Find("Sprite_B").gameObject;
				gameObject5.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
				gameObject5.transform.localPosition = zero;
				gameObject5.transform.parent = gameObject6.transform;
				// The same approach as for the bed: move off the dining background wall by half
				// the table length plus 5, and flip the direction if the result lies outside the
				// room.
				gameObject5.transform.localPosition = new Vector2(gameObject5.transform.localPosition.x, gameObject5.transform.localPosition.y - (float)canzhuoL / 2f - 5f);
				Vector3 localPosition2 = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(gameObject5.transform.position);
				Vector3 vector2 = localPosition2;
				if (ShareMethods.TriangleInPolygonOuter(onTapRoomDto.WallGUIDList, localPosition2))
				{
					GameObject gameObject7 = new GameObject();
					GameObject gameObject8 = wallGObj2.transform.Find("Sprite_B").gameObject;
					gameObject7.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
					gameObject7.transform.localPosition = zero;
					gameObject7.transform.parent = gameObject8.transform;
					gameObject7.transform.localPosition = new Vector2(gameObject7.transform.localPosition.x, gameObject7.transform.localPosition.y + (float)canzhuoL / 2f + 5f);
					vector2 = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(gameObject7.transform.position);
					UnityEngine.Object.Destroy(gameObject7);
				}
				zero = vector2;
				UnityEngine.Object.Destroy(gameObject5);
			}
		}
		if (ShareMethods.is3D)
		{
			GameObject gameObject9 = GameObject.Find(cRoom.gUID + "_3DCeil");
			Vector3 position = new Vector3(zero.x / exceptNum, 0f, zero.y / exceptNum);
			DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, gameObject9, position);
		}
		else
		{
			// In 2D the lamp is written straight into the program data as a RoomProductDto and not
			// dragged in. Its margin from the floor is set to the house height, which hangs it at
			// the ceiling.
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
			roomProductDto.coordinate = zero.x + "_" + zero.y;
			roomProductDto.DeleteStatus = 0;
			roomProductDto.FlipStatus = "00";
			if (pros.ModelList != null && pros.ModelList.Count > 0)
			{
				// Sizes are stored as "length_weight_height" from the first model only. For
				// example 120, 40 and 60 give "120_40_60".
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
			// The product is linked only to the live room with the same GUID. The Contains check
			// stops it being linked twice.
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
	/// Living-room ceiling lamp above the coffee table. It needs createBianZhuo to be set, just
	/// like the rug.
	/// </summary>
	private void createDiaoDengByProductskeTing(Products pros, RoomDto cRoom)
	{
		if (!createBianZhuo)
		{
			return;
		}
		Vector3 zero = Vector3.zero;
		if (ShareMethods.is3D)
		{
			// In 3D the coffee-table position is scaled by 100 into plan units, with X/Z mapped to
			// X/Y. Further down it is divided by exceptNum again.
			zero = new Vector3(_createChaJi.x * 100f, _createChaJi.z * 100f, 0f);
		}
		else
		{
			zero = _createChaJi;
			string guid = null;
			// The first sofa wall is used if there is one, otherwise the second.
			guid = ((shafaqiang != null) ? shafaqiang : shafaqiang2);
			GameObject wallGObj = ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(guid));
			GameObject gameObject = new GameObject();
			GameObject gameObject2 = wallGObj.transform.Find("Sprite_B").gameObject;
			gameObject.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
			gameObject.transform.localPosition = zero;
			gameObject.transform.parent = gameObject2.transform;
			// Sofa layout 4 puts the table inside the sofa depth, at sofa width minus half the
			// table width. Other layouts add a 60 gap: for sofa 90 and table 60 that is 90 + 60 +
			// 30 = 180 from the wall.
			if (creataShaFaTapy == 4)
			{
				gameObject.transform.localPosition = new Vector2(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y - ((float)shafaW - (float)chajiW / 2f));
			}
			else
			{
				gameObject.transform.localPosition = new Vector2(gameObject.transform.localPosition.x, gameObject.transform.localPosition.y - ((float)shafaW + 60f + (float)chajiW / 2f));
			}
			Vector3 localPosition = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(gameObject.transform.position);
			zero = localPosition;
			if (ShareMethods.TriangleInPolygonOuter(onTapRoomDto.WallGUIDList, localPosition))
			{
				GameObject gameObject3 = new GameObject();
				GameObject gameObject4 = wallGObj.transform.Find("Sprite_B").gameObject;
				gameObject3.transform.parent = DrawRoomScript.drawRoomScript.houseParent.transform;
				gameObject3.transform.localPosition = _createChaJi;
				gameObject3.transform.parent = gameObject4.transform;
				if (creataShaFaTapy == 4)
				{
					gameObject3.transform.localPosition = new Vector2(gameObject3.transform.localPosition.x, gameObject3.transform.localPosition.y + ((float)shafaW - (float)chajiW / 2f));
				}
				else
				{
					gameObject3.transform.localPosition = new Vector2(gameObject3.transform.localPosition.x, gameObject3.transform.localPosition.y + ((float)shafaW + 60f + (float)chajiW / 2f));
				}
				zero = DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(gameObject3.transform.position);
				UnityEngine.Object.Destroy(gameObject3);
			}
			UnityEngine.Object.Destroy(gameObject);
		}
		if (ShareMethods.is3D)
		{
			GameObject gameObject5 = GameObject.Find(cRoom.gUID + "_3DCeil");
			Vector3 position = new Vector3(zero.x / exceptNum, 0f, zero.y / exceptNum);
			DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct(pros, true, gameObject5, position);
		}
		else
		{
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
			roomProductDto.coordinate = zero.x + "_" + zero.y;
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
