/*
 * Generates default lights for a room from its furniture, walls and windows. There are office
 * helpers and a plywood-or-paint path. setDefaultByPlywoodOrPaint empties the room's addLightList,
 * rebuilds the static allWallDic and allPointDic from currentProgramData and picks a main window.
 * It then runs the window, ceiling, sun, product-light and wall-product steps, which append to
 * that list. The office helpers parse a product's "a_b_c" size and "x_y" coordinate strings and
 * route by category ID to shape routines that place lights at points rotated by the product angle.
 * createWallProDefLight_Office and UIAutoSetSun_PlywoodOrPaint read the dictionaries as
 * setDefaultByPlywoodOrPaint last filled them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ZXing;

public partial class RenderLight : MonoBehaviour
{
	/// <summary>
	/// Parses the product's size and position and, for a known category, hands them to one of the
	/// shape routines below. Any malformed string or failed parse returns without adding a light,
	/// and unlisted category IDs add nothing.
	/// </summary>
	private static void createFloorProDefLight_Office(RoomProductDto proDto, RoomDto roomDto, int roomHeight)
	{
		// Writes originalSize back into proDto when realSize is null or empty, so the product
		// keeps that value after this call.
		if (string.IsNullOrEmpty(proDto.realSize))
		{
			proDto.realSize = proDto.originalSize;
		}
		// Both strings are split on '_', and a size needs at least three fields and a coordinate
		// at least two. Fields beyond those are ignored.
		if (proDto.realSize.Split(new char[1]
		{
			'_'
		}).Length < 3)
		{
			return;
		}
		if (proDto.coordinate.Split(new char[1]
		{
			'_'
		}).Length < 2)
		{
			return;
		}
		string[] sizeParts = proDto.realSize.Split(new char[1]
		{
			'_'
		});
		string[] coordParts = proDto.coordinate.Split(new char[1]
		{
			'_'
		});
		float length = 0f;
		float width = 0f;
		float height = 0f;
		float x = 0f;
		float y = 0f;
		// Fields are read as length, width, height, then x and y. Every parse must succeed, so
		// "1200_600_750" with "100_abc" adds nothing.
		if (float.TryParse(sizeParts[0], out length) && float.TryParse(sizeParts[1], out width) && float.TryParse(sizeParts[2], out height) && float.TryParse(coordParts[0], out x) && float.TryParse(coordParts[1], out y))
		{
			HouseGroupProduct groupData = null;
			HouseGroupProduct level1Group = null;
			// Only when the product belongs to a group and a level-1 group does the live
			// GameObject position override the parsed coordinate.
			GroupController.Instance.GetProductInGroupAndLevel1Group(proDto.gUID, out groupData, out level1Group);
			if (groupData != null && level1Group != null)
			{
				GameObject productGObj = ShareMethods.GetProductGObj(proDto.gUID, null);
				if (productGObj != null)
				{
					// The world position is converted into houseAnchor's local space, and its x
					// and y components replace the parsed x and y.
					Vector3 localPosition = GlobalObject.houseAnchor.transform.InverseTransformPoint(productGObj.transform.position);
					x = localPosition.x;
					y = localPosition.y;
				}
			}
			int categoryID = proDto.categoryID;
			switch (categoryID)
			{
			case 1010:
			case 1160:
			case 22400:
			case 22790:
			case 22840:
				createBedDefLight_Office(proDto, roomDto, length, width, height, x, y, roomHeight);
				break;
			case 1065:
			case 8000:
			case 9031:
			case 9032:
			case 9035:
			case 22190:
			case 22870:
				createSofaDefLight_Office(proDto, roomDto, length, width, height, x, y, roomHeight);
				break;
			case 1110:
			case 1135:
			case 1151:
			case 1154:
			case 7340:
			case 9019:
			case 9024:
			case 9025:
			case 9040:
			case 9041:
			case 9042:
			case 9043:
			case 9044:
			case 22200:
			case 22350:
			case 22370:
			case 22380:
			case 22430:
			case 22460:
			case 22500:
			case 22520:
			case 22530:
			case 22540:
			case 22550:
			case 22560:
			case 22630:
			case 22740:
			case 22760:
			case 22780:
			case 22810:
				createTableDefLight_Office(proDto, roomDto, length, width, height, x, y, roomHeight);
				break;
			case 1020:
			case 1030:
			case 1070:
			case 1080:
			case 1085:
			case 1120:
			case 1165:
			case 9001:
			case 9027:
			case 10080:
			case 22490:
			case 22880:
			case 22960:
				createTeaTableAndChairDefLight_Office(proDto, roomDto, length, width, height, x, y, roomHeight);
				break;
			case 1075:
			case 22420:
			case 22970:
				createTVCabinetDefLight_Office(proDto, roomDto, length, width, height, x, y, roomHeight);
				break;
			case 1045:
			case 1095:
			case 1115:
			case 1145:
			case 1156:
			case 1158:
			case 1180:
			case 9036:
			case 9037:
			case 9038:
			case 9039:
			case 22360:
			case 22470:
			case 22580:
			case 22590:
			case 22600:
			case 22610:
			case 22620:
			case 22680:
			case 22860:
			case 22910:
			case 22920:
				// This second block of categories goes to the same single-center-light routine as
				// the block above.
				createTeaTableAndChairDefLight_Office(proDto, roomDto, length, width, height, x, y, roomHeight);
				break;
			}
		}
	}

	/// <summary>
	/// Adds two or three lights around a product: one behind its center, plus either one in front
	/// or a left/right pair in front. Offsets are a twentieth of the size, so length 2000 and width
	/// 1800 give ±100 sideways and ±90 front/back.
	/// </summary>
	private static void createBedDefLight_Office(RoomProductDto proDto, RoomDto roomDto, float length, float width, float height, float x, float y, int roomHeight)
	{
		Vector2 center = new Vector2(x, y);
		Vector2 frontCenter = new Vector2(x, y + width / 20f);
		Vector2 frontLeft = new Vector2(frontCenter.x - length / 20f, frontCenter.y);
		Vector2 frontRight = new Vector2(frontCenter.x + length / 20f, frontCenter.y);
		Vector2 backCenter = new Vector2(x, y - width / 20f);
		// GetPointByAngle turns each offset point about the product center by proDto.angle, so the
		// layout follows the product's rotation. The center itself is not moved.
		frontCenter = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(center, frontCenter, (float)proDto.angle);
		frontLeft = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(center, frontLeft, (float)proDto.angle);
		frontRight = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(center, frontRight, (float)proDto.angle);
		backCenter = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(center, backCenter, (float)proDto.angle);
		// At length 1500 or more the single front light is replaced by the left and right pair.
		// Shorter products get only the front-center light.
		if (length >= 1500f)
		{
			// Every light follows the same steps: build the default light for roomHeight, give it
			// a new GUID and set its coordinate as "x_y". It is then added to the room and
			// saveDefJsonStr is called only after the coordinate is set.
			LightDto lightDto = ShareMethods.createDefaultTongDeng(roomHeight);
			lightDto.productGUID = Guid.NewGuid().ToString();
			lightDto.coordinate = frontLeft.x + "_" + frontLeft.y;
			roomDto.addLightList.Add(lightDto);
			lightDto.saveDefJsonStr();
			LightDto lightDto2 = ShareMethods.createDefaultTongDeng(roomHeight);
			lightDto2.productGUID = Guid.NewGuid().ToString();
			lightDto2.coordinate = frontRight.x + "_" + frontRight.y;
			roomDto.addLightList.Add(lightDto2);
			lightDto2.saveDefJsonStr();
		}
		else
		{
			LightDto lightDto3 = ShareMethods.createDefaultTongDeng(roomHeight);
			lightDto3.productGUID = Guid.NewGuid().ToString();
			lightDto3.coordinate = frontCenter.x + "_" + frontCenter.y;
			roomDto.addLightList.Add(lightDto3);
			lightDto3.saveDefJsonStr();
		}
		// The back-center light is added for every length.
		LightDto lightDto4 = ShareMethods.createDefaultTongDeng(roomHeight);
		lightDto4.productGUID = Guid.NewGuid().ToString();
		lightDto4.coordinate = backCenter.x + "_" + backCenter.y;
		roomDto.addLightList.Add(lightDto4);
		lightDto4.saveDefJsonStr();
	}

	/// <summary>
	/// Always adds a light at the product center. At length 1200 or more it also adds two lights 60
	/// units either side of the center, shifted by width/20. For width 900 that shift is 45, before
	/// rotation.
	/// </summary>
	private static void createSofaDefLight_Office(RoomProductDto proDto, RoomDto roomDto, float length, float width, float height, float x, float y, int roomHeight)
	{
		Vector2 center = new Vector2(x, y);
		Vector2 leftPoint = new Vector2(center.x - 60f, center.y + width / 20f);
		Vector2 rightPoint = new Vector2(center.x + 60f, center.y + width / 20f);
		leftPoint = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(center, leftPoint, (float)proDto.angle);
		rightPoint = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(center, rightPoint, (float)proDto.angle);
		if (length >= 1200f)
		{
			LightDto lightDto = ShareMethods.createDefaultTongDeng(roomHeight);
			lightDto.productGUID = Guid.NewGuid().ToString();
			lightDto.coordinate = leftPoint.x + "_" + leftPoint.y;
			roomDto.addLightList.Add(lightDto);
			lightDto.saveDefJsonStr();
			LightDto lightDto2 = ShareMethods.createDefaultTongDeng(roomHeight);
			lightDto2.productGUID = Guid.NewGuid().ToString();
			lightDto2.coordinate = rightPoint.x + "_" + rightPoint.y;
			roomDto.addLightList.Add(lightDto2);
			lightDto2.saveDefJsonStr();
		}
		LightDto lightDto3 = ShareMethods.createDefaultTongDeng(roomHeight);
		lightDto3.productGUID = Guid.NewGuid().ToString();
		lightDto3.coordinate = center.x + "_" + center.y;
		roomDto.addLightList.Add(lightDto3);
		lightDto3.saveDefJsonStr();
	}

	/// <summary>
	/// Always adds a center light. Side lights come only when either dimension reaches 1500 and
	/// length is also at least 1200.
	/// </summary>
	private static void createTableDefLight_Office(RoomProductDto proDto, RoomDto roomDto, float length, float width, float height, float x, float y, int roomHeight)
	{
		Vector2 center = new Vector2(x, y);
		// When only width reaches 1500 and length is under 1200, the side points are computed but
		// no side light is added.
		if (length >= 1500f || width >= 1500f)
		{
			Vector2 firstSidePoint = Vector2.zero;
			Vector2 secondSidePoint = Vector2.zero;
			// Side points go along the longer axis at a twentieth of it. Length 1800 over width
			// 900 gives ±90 in x. Equal sides use the width branch.
			if (length > width)
			{
				firstSidePoint = new Vector2(center.x - length / 20f, center.y);
				secondSidePoint = new Vector2(center.x + length / 20f, center.y);
			}
			else
			{
				firstSidePoint = new Vector2(center.x, center.y + width / 20f);
				secondSidePoint = new Vector2(center.x, center.y - width / 20f);
			}
			firstSidePoint = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(center, firstSidePoint, (float)proDto.angle);
			secondSidePoint = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(center, secondSidePoint, (float)proDto.angle);
			if (length >= 1200f)
			{
				LightDto lightDto = ShareMethods.createDefaultTongDeng(roomHeight);
				lightDto.productGUID = Guid.NewGuid().ToString();
				lightDto.coordinate = firstSidePoint.x + "_" + firstSidePoint.y;
				roomDto.addLightList.Add(lightDto);
				lightDto.saveDefJsonStr();
				LightDto lightDto2 = ShareMethods.createDefaultTongDeng(roomHeight);
				lightDto2.productGUID = Guid.NewGuid().ToString();
				lightDto2.coordinate = secondSidePoint.x + "_" + secondSidePoint.y;
				roomDto.addLightList.Add(lightDto2);
				lightDto2.saveDefJsonStr();
			}
		}
		LightDto lightDto3 = ShareMethods.createDefaultTongDeng(roomHeight);
		lightDto3.productGUID = Guid.NewGuid().ToString();
		lightDto3.coordinate = center.x + "_" + center.y;
		roomDto.addLightList.Add(lightDto3);
		lightDto3.saveDefJsonStr();
	}

	/// <summary>
	/// Places one light at the unrotated product center. The size and angle arguments are not used.
	/// </summary>
	private static void createTeaTableAndChairDefLight_Office(RoomProductDto proDto, RoomDto roomDto, float length, float width, float height, float x, float y, int roomHeight)
	{
		Vector2 center = new Vector2(x, y);
		LightDto lightDto = ShareMethods.createDefaultTongDeng(roomHeight);
		lightDto.productGUID = Guid.NewGuid().ToString();
		lightDto.coordinate = center.x + "_" + center.y;
		roomDto.addLightList.Add(lightDto);
		lightDto.saveDefJsonStr();
	}

	/// <summary>
	/// Adds either two lights 60 units either side of the center along the longer axis, or one
	/// light offset from the center by a twentieth of the shorter-axis size.
	/// </summary>
	private static void createTVCabinetDefLight_Office(RoomProductDto proDto, RoomDto roomDto, float length, float width, float height, float x, float y, int roomHeight)
	{
		Vector2 center = new Vector2(x, y);
		Vector2 offsetPoint = Vector2.zero;
		// The single-light offset goes -width/20 in y when length is greater, else +length/20 in
		// x. It is only rotated in the branch that uses it.
		if (length > width)
		{
			offsetPoint = new Vector2(center.x, center.y - width / 20f);
		}
		else
		{
			offsetPoint = new Vector2(center.x + length / 20f, center.y);
		}
		// The comparison is strict: a cabinet of exactly 1500 by 400 takes the single-light
		// branch.
		if (length > 1500f || width > 1500f)
		{
			Vector2 firstSidePoint = Vector2.zero;
			Vector2 secondSidePoint = Vector2.zero;
			if (length > width)
			{
				firstSidePoint = new Vector2(center.x - 60f, center.y);
				secondSidePoint = new Vector2(center.x + 60f, center.y);
			}
			else
			{
				firstSidePoint = new Vector2(center.x, center.y + 60f);
				secondSidePoint = new Vector2(center.x, center.y - 60f);
			}
			firstSidePoint = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(center, firstSidePoint, (float)proDto.angle);
			secondSidePoint = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(center, secondSidePoint, (float)proDto.angle);
			LightDto lightDto = ShareMethods.createDefaultTongDeng(roomHeight);
			lightDto.productGUID = Guid.NewGuid().ToString();
			lightDto.coordinate = firstSidePoint.x + "_" + firstSidePoint.y;
			roomDto.addLightList.Add(lightDto);
			lightDto.saveDefJsonStr();
			LightDto lightDto2 = ShareMethods.createDefaultTongDeng(roomHeight);
			lightDto2.productGUID = Guid.NewGuid().ToString();
			lightDto2.coordinate = secondSidePoint.x + "_" + secondSidePoint.y;
			roomDto.addLightList.Add(lightDto2);
			lightDto2.saveDefJsonStr();
		}
		else
		{
			offsetPoint = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(center, offsetPoint, (float)proDto.angle);
			LightDto lightDto3 = ShareMethods.createDefaultTongDeng(roomHeight);
			lightDto3.productGUID = Guid.NewGuid().ToString();
			lightDto3.coordinate = offsetPoint.x + "_" + offsetPoint.y;
			roomDto.addLightList.Add(lightDto3);
			lightDto3.saveDefJsonStr();
		}
	}

	/// <summary>
	/// Adds one light on one side of a wall product whose top reaches above half the room height.
	/// Its height is the product top plus 400, capped at roomHeight.
	/// </summary>
	private static void createWallProDefLight_Office(RoomProductDto proDto, RoomDto roomDto, int roomHeight)
	{
		if (string.IsNullOrEmpty(proDto.realSize))
		{
			proDto.realSize = proDto.originalSize;
		}
		if (proDto.realSize.Split(new char[1]
		{
			'_'
		}).Length < 3)
		{
			return;
		}
		if (proDto.coordinate.Split(new char[1]
		{
			'_'
		}).Length < 2)
		{
			return;
		}
		string[] sizeParts = proDto.realSize.Split(new char[1]
		{
			'_'
		});
		string[] coordParts = proDto.coordinate.Split(new char[1]
		{
			'_'
		});
		float length = 0f;
		float width = 0f;
		float height = 0f;
		float x = 0f;
		float y = 0f;
		// marginFloor is multiplied by 10 to get productBottom, which is compared against height
		// and roomHeight.
		float productBottom = (float)proDto.marginFloor * 10f;
		// roomHeight / 2 is integer division, so roomHeight 2801 gives 1400. With bottom 1000 and
		// height 500, 1500 > 1400 passes.
		if (float.TryParse(sizeParts[0], out length) && float.TryParse(sizeParts[1], out width) && float.TryParse(sizeParts[2], out height) && float.TryParse(coordParts[0], out x) && float.TryParse(coordParts[1], out y) && productBottom + height > (float)(roomHeight / 2))
		{
			Vector2 center = new Vector2(x, y);
			Vector2 firstPoint = new Vector2(x, y - 60f);
			Vector2 mirrorPoint = new Vector2(x, y + 60f);
			// Example: bottom 1000, height 500 and roomHeight 2800 give 1900, under the cap.
			// Mathf.CeilToInt rounds any fraction up for createDefaultSheDeng.
			float lightHeight = productBottom + height + 400f;
			if (lightHeight > (float)roomHeight)
			{
				lightHeight = roomHeight;
			}
			// The two candidate points are 60 units either side of the center in y, turned by the
			// product angle. Only one of them is used.
			firstPoint = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(center, firstPoint, (float)proDto.angle);
			mirrorPoint = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(center, mirrorPoint, (float)proDto.angle);
			// The helper tests the first point against the room's wall GUIDs and the shared
			// allWallDic. A false result uses that point, a true result uses the opposite point.
			if (!ShareMethods.TriangleInPolygonOuterOther_lantavia(roomDto.WallGUIDList, firstPoint, allWallDic))
			{
				LightDto lightDto = ShareMethods.createDefaultSheDeng(Mathf.CeilToInt(lightHeight));
				lightDto.productGUID = Guid.NewGuid().ToString();
				lightDto.coordinate = firstPoint.x + "_" + firstPoint.y;
				roomDto.addLightList.Add(lightDto);
				lightDto.saveDefJsonStr();
			}
			else
			{
				LightDto lightDto2 = ShareMethods.createDefaultSheDeng(Mathf.CeilToInt(lightHeight));
				lightDto2.productGUID = Guid.NewGuid().ToString();
				lightDto2.coordinate = mirrorPoint.x + "_" + mirrorPoint.y;
				roomDto.addLightList.Add(lightDto2);
				lightDto2.saveDefJsonStr();
			}
		}
	}

	/// <summary>
	/// Entry point for default lights in one room. A null room returns at once. Every later step
	/// appends to addLightList, which is cleared first, so the room's earlier default lights are
	/// dropped each time.
	/// </summary>
	public static void setDefaultByPlywoodOrPaint(RoomDto roomDto, RenderLightPackage lightPackage)
	{
		if (roomDto == null)
		{
			return;
		}
		if (roomDto.addLightList == null)
		{
			roomDto.addLightList = new List<LightDto>();
		}
		roomDto.addLightList.Clear();
		// PolygonAreas on the room's points is divided by exceptNum twice so floorArea is in the
		// same squared units as totalWinArea below.
		double floorArea = DrawRoomScript.drawRoomScript.shareMathD.PolygonAreas(ShareMethods.ReturnRoomPointDto(roomDto.PointGUIDList).ToArray()) / (double)ShareMethods.exceptNum / (double)ShareMethods.exceptNum;
		// The category list is loaded only when it exists and is empty, so a non-empty list is
		// kept and a null one is not created here.
		if (CSencesController.Instance != null && zaoXingQiangCategorys != null && zaoXingQiangCategorys.Count == 0)
		{
			CSencesController.Instance.fnZaoXingQiangCategory(out zaoXingQiangCategorys);
		}
		// These static dictionaries are shared by createWallProDefLight_Office and
		// UIAutoSetSun_PlywoodOrPaint. They are rebuilt from currentProgramData on each call,
		// keeping the first entry for any repeated GUID.
		if (allWallDic == null)
		{
			allWallDic = new Dictionary<string, RoomWallDto>();
		}
		allWallDic.Clear();
		if (allPointDic == null)
		{
			allPointDic = new Dictionary<string, RoomPointDto>();
		}
		allPointDic.Clear();
		foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
		{
			if (wall != null && !allWallDic.ContainsKey(wall.gUID))
			{
				allWallDic.Add(wall.gUID, wall);
			}
		}
		foreach (RoomPointDto point in ShareMethods.currentProgramData.PointList)
		{
			if (point != null && !allPointDic.ContainsKey(point.gUID))
			{
				allPointDic.Add(point.gUID, point);
			}
		}
		// Indexes live products by GUID; DeleteStatus 1 entries are skipped.
		// setTempSizeAndCoordinate runs once for each product indexed.
		Dictionary<string, RoomProductDto> allRoomProDic = new Dictionary<string, RoomProductDto>();
		foreach (RoomProductDto product in ShareMethods.currentProgramData.RoomProductDtoList)
		{
			if (product != null && product.DeleteStatus != 1 && !allRoomProDic.ContainsKey(product.gUID))
			{
				allRoomProDic.Add(product.gUID, product);
				product.setTempSizeAndCoordinate();
			}
		}
		RoomWallWindowDto mainWindow = null;
		float maxWinArea = 0f;
		float maxWinDepth = 0f;
		float totalWinArea = 0f;
		// Picks the window with the largest width times height (fields 0 and 2 of realSize) across
		// the room's live walls. An equal area only wins if its wall is deeper. With no parsable
		// window, mainWindow stays null.
		foreach (string wallGUID in roomDto.WallGUIDList)
		{
			RoomWallDto roomWallDto = null;
			if (allWallDic.ContainsKey(wallGUID))
			{
				roomWallDto = allWallDic[wallGUID];
			}
			if (roomWallDto == null || roomWallDto.DeleteStatus == 1)
			{
				continue;
			}
			RoomPointDto beginPoint = null;
			if (allPointDic.ContainsKey(roomWallDto.BeginPointGUID))
			{
				beginPoint = allPointDic[roomWallDto.BeginPointGUID];
			}
			RoomPointDto endPoint = null;
			if (allPointDic.ContainsKey(roomWallDto.EndPointGUID))
			{
				endPoint = allPointDic[roomWallDto.EndPointGUID];
			}
			if (beginPoint != null && endPoint != null && roomWallDto.WallWindowList != null && roomWallDto.WallWindowList.Count > 0)
			{
				foreach (RoomWallWindowDto wallWindow in roomWallDto.WallWindowList)
				{
					if (wallWindow == null || wallWindow.DeleteStatus == 1)
					{
						continue;
					}
					float thisWinArea = 0f;
					string[] sizeParts = wallWindow.realSize.Split(new char[1]
					{
						'_'
					});
					float winWidth = 0f;
					float winHeight = 0f;
					// A window size must have exactly three fields. Width and the third field are
					// multiplied, and the second is ignored.
					if (sizeParts.Length == 3 && float.TryParse(sizeParts[0], out winWidth) && float.TryParse(sizeParts[2], out winHeight))
					{
						// totalWinArea scales each side by exceptNum and the program Scale, but
						// the main-window comparison uses the raw width times height.
						totalWinArea += winWidth / (float)ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale * (winHeight / (float)ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale);
						thisWinArea = winWidth * winHeight;
						float winDepth = getWinDepth(roomDto, roomWallDto);
						if (thisWinArea > maxWinArea)
						{
							maxWinArea = thisWinArea;
							mainWindow = wallWindow;
							maxWinDepth = winDepth;
						}
						else if (thisWinArea == maxWinArea && maxWinDepth < winDepth)
						{
							maxWinArea = thisWinArea;
							mainWindow = wallWindow;
							maxWinDepth = winDepth;
						}
					}
				}
			}
		}
		// Real keeps 4. For other packages, a window area more than half the floor halves the
		// value: Balance 0.8 becomes 0.4 and the rest go from 4 to 2. Example: floorArea 20 and
		// totalWinArea 12 gives 24 > 20, so Balance uses 0.4.
		float lightFixNum = 4f;
		if (lightPackage != RenderLightPackage.Real)
		{
			lightFixNum = ((!(totalWinArea > 0f) || !((double)(totalWinArea * 2f) > floorArea)) ? ((lightPackage == RenderLightPackage.Balance) ? 0.8f : 4f) : ((lightPackage == RenderLightPackage.Balance) ? 0.4f : 2f));
		}
		float winArea = 0f;
		// Each step has its own try so one failure does not stop the later ones. A failed step
		// leaves winArea at 0 or E at 0.6.
		try
		{
			winArea = createWindowLight_PlywoodOrPaint(roomDto, lightPackage, lightFixNum);
		}
		catch (Exception)
		{
		}
		// E is passed on to the sun and Real product steps. The Balance ceiling routine's result
		// is not stored, so under Balance E stays 0.6.
		float E = 0.6f;
		try
		{
			// ExposureControlValue is reset to 1.0 before the ceiling step for every package.
			roomDto.ExposureControlValue = 1.0;
			if (lightPackage == RenderLightPackage.Balance)
			{
				createCeilLight_Balance_new(roomDto, winArea, allRoomProDic);
			}
			else
			{
				E = createCeilLight_PlywoodOrPaint(roomDto, lightPackage, winArea, allRoomProDic);
			}
		}
		catch (Exception)
		{
		}
		try
		{
			createSun_PlywoodOrPaint(roomDto, mainWindow, lightPackage, E);
		}
		catch (Exception)
		{
		}
		try
		{
			if (lightPackage == RenderLightPackage.Real)
			{
				createProLight_Real(roomDto, E);
			}
		}
		catch (Exception)
		{
		}
		// Real and Balance skip both this step and the wall-product step below.
		try
		{
			switch (lightPackage)
			{
			case RenderLightPackage.Real:
			case RenderLightPackage.Balance:
				break;
			default:
				createCellProLight_PlywoodOrPaint(roomDto);
				break;
			}
		}
		catch (Exception)
		{
		}
		try
		{
			switch (lightPackage)
			{
			case RenderLightPackage.Real:
			case RenderLightPackage.Balance:
				break;
			default:
				// 1000 is passed as the second argument to the wall-product light routine.
				createWallProductLight_PlywoodOrPaint(roomDto, 1000);
				break;
			}
		}
		catch (Exception)
		{
		}
		// allRoomProDic is local, so clearing it only releases its entries. The static
		// dictionaries stay filled for later calls.
		allRoomProDic.Clear();
	}

	/// <summary>
	/// Sets up the sun for the selected render package. In HomeMode it fills the project-wide
	/// sunDto and returns. In any other mode it finds the room's main window and hands it to a
	/// per-package sun routine.
	/// </summary>
	public static void UIAutoSetSun_PlywoodOrPaint(RoomDto roomDto)
	{
		if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
		{
			if (ShareMethods.currentProgramData.sunDto == null)
			{
				ShareMethods.currentProgramData.sunDto = new SunDto();
			}
			// Each call replaces the sun's GUID and resets every listed field. The fields not set
			// in the package switch keep their earlier values.
			ShareMethods.currentProgramData.sunDto.GUID = Guid.NewGuid().ToString();
			ShareMethods.currentProgramData.sunDto.isOpen = true;
			ShareMethods.currentProgramData.sunDto.IsHome = false;
			ShareMethods.currentProgramData.sunDto.status = 1;
			ShareMethods.currentProgramData.sunDto.angle = 60.0;
			ShareMethods.currentProgramData.sunDto.marginFloor = 10000.0;
			ShareMethods.currentProgramData.sunDto.waiJing = 1;
			switch (CHouse3D.cHouse3D.curSelectRenderLightPackage)
			{
			case RenderLightPackage.QiWu2:
				ShareMethods.currentProgramData.sunDto.SunType = 2;
				break;
			case RenderLightPackage.Balance:
				ShareMethods.currentProgramData.sunDto.SunBrightness = 0.5;
				ShareMethods.currentProgramData.sunDto.isTargetDirectionalSun = true;
				ShareMethods.currentProgramData.sunDto.rpsFileName = "RenderVR_43_PlywoodOrPaint.rps";
				ShareMethods.currentProgramData.sunDto.SunType = 0;
				break;
			case RenderLightPackage.Real:
				ShareMethods.currentProgramData.sunDto.SunBrightness = 2.0;
				ShareMethods.currentProgramData.sunDto.isTargetDirectionalSun = false;
				ShareMethods.currentProgramData.sunDto.rpsFileName = "Real.rps";
				ShareMethods.currentProgramData.sunDto.SunType = 1;
				break;
			case RenderLightPackage.CVRenderNormal:
			case RenderLightPackage.CVRenderNormalGamma22:
				ShareMethods.currentProgramData.sunDto.SunBrightness = 2.0;
				ShareMethods.currentProgramData.sunDto.isTargetDirectionalSun = false;
				ShareMethods.currentProgramData.sunDto.rpsFileName = "RenderVR_43_PlywoodOrPaint.rps";
				ShareMethods.currentProgramData.sunDto.SunType = 1;
				break;
			default:
				ShareMethods.currentProgramData.sunDto.SunBrightness = 2.0;
				ShareMethods.currentProgramData.sunDto.isTargetDirectionalSun = true;
				ShareMethods.currentProgramData.sunDto.rpsFileName = "RenderVR_43_PlywoodOrPaint.rps";
				ShareMethods.currentProgramData.sunDto.SunType = 0;
				break;
			}
			ShareMethods.currentProgramData.sunDto.kNum = 5800;
			ShareMethods.currentProgramData.sunDto.r = 255.0;
			ShareMethods.currentProgramData.sunDto.g = 241.0;
			ShareMethods.currentProgramData.sunDto.b = 231.0;
			ShareMethods.currentProgramData.sunDto.isAutoSet = true;
			float maxRadius = 0f;
			Vector2 roomCenter = ShareMethods.GetRoomCenter(roomDto, out maxRadius);
			// The light range object is placed at the room center, converted by exceptNum, just
			// below the floor at y -0.01.
			GlobalObject.lightRange.transform.localPosition = new Vector3(roomCenter.x / (float)ShareMethods.exceptNum, -0.01f, roomCenter.y / (float)ShareMethods.exceptNum);
			// The sun distance rounds the room radius up to the next multiple of 15.
			// maxRadius/exceptNum of 40 gives (int)2.67 = 2, so (2 + 1) * 15 = 45. An exact 45
			// also gives 60.
			float sunDistance = ((int)(maxRadius / (float)ShareMethods.exceptNum / 15f) + 1) * 15;
			// The sun sits east of the room center along x by that distance, scaled back up by
			// exceptNum. Its y is unchanged.
			ShareMethods.currentProgramData.sunDto.coordinate = (roomCenter.x + sunDistance * (float)ShareMethods.exceptNum) + "_" + roomCenter.y;
			CHouse3D.cHouse3D.SetRoomSunGObj(roomDto);
			return;
		}
		if (roomDto == null)
		{
			return;
		}
		// The same main-window search as in setDefaultByPlywoodOrPaint, without the total area. It
		// reads allWallDic and allPointDic as last filled there.
		RoomWallWindowDto mainWindow = null;
		float maxWinArea = 0f;
		float maxWinDepth = 0f;
		foreach (string wallGUID in roomDto.WallGUIDList)
		{
			RoomWallDto roomWallDto = null;
			if (allWallDic.ContainsKey(wallGUID))
			{
				roomWallDto = allWallDic[wallGUID];
			}
			if (roomWallDto == null || roomWallDto.DeleteStatus == 1)
			{
				continue;
			}
			RoomPointDto beginPoint = null;
			if (allPointDic.ContainsKey(roomWallDto.BeginPointGUID))
			{
				beginPoint = allPointDic[roomWallDto.BeginPointGUID];
			}
			RoomPointDto endPoint = null;
			if (allPointDic.ContainsKey(roomWallDto.EndPointGUID))
			{
				endPoint = allPointDic[roomWallDto.EndPointGUID];
			}
			if (beginPoint != null && endPoint != null && roomWallDto.WallWindowList != null && roomWallDto.WallWindowList.Count > 0)
			{
				foreach (RoomWallWindowDto wallWindow in roomWallDto.WallWindowList)
				{
					if (wallWindow != null && wallWindow.DeleteStatus != 1)
					{
						float thisWinArea = 0f;
						string[] sizeParts = wallWindow.realSize.Split(new char[1]
						{
							'_'
						});
						float winWidth = 0f;
						float winHeight = 0f;
						if (sizeParts.Length == 3 && float.TryParse(sizeParts[0], out winWidth) && float.TryParse(sizeParts[2], out winHeight))
						{
							thisWinArea = winWidth * winHeight;
							float winDepth = getWinDepth(roomDto, roomWallDto);
							if (thisWinArea > maxWinArea)
							{
								maxWinArea = thisWinArea;
								mainWindow = wallWindow;
								maxWinDepth = winDepth;
							}
							else if (thisWinArea == maxWinArea && maxWinDepth < winDepth)
							{
								maxWinArea = thisWinArea;
								mainWindow = wallWindow;
								maxWinDepth = winDepth;
							}
						}
					}
				}
			}
		}
		switch (CHouse3D.cHouse3D.curSelectRenderLightPackage)
		{
		case RenderLightPackage.QiWu2:
			createSun_QiWu2(roomDto, mainWindow);
			break;
		case RenderLightPackage.CVRenderNormal:
		case RenderLightPackage.CVRenderNormalGamma22:
			// CV and Real use the room's stored E when it is positive. Otherwise, and for the
			// default packages, they use 0.6, the same fallback as setDefaultByPlywoodOrPaint.
			if (roomDto.sunDto != null && roomDto.sunDto.E > 0f)
			{
				createSun_CV(roomDto, mainWindow, CHouse3D.cHouse3D.curSelectRenderLightPackage, roomDto.sunDto.E);
			}
			else
			{
				createSun_CV(roomDto, mainWindow, CHouse3D.cHouse3D.curSelectRenderLightPackage, 0.6f);
			}
			break;
		case RenderLightPackage.Real:
			if (roomDto.sunDto != null && roomDto.sunDto.E > 0f)
			{
				createSun_PlywoodOrPaint(roomDto, mainWindow, CHouse3D.cHouse3D.curSelectRenderLightPackage, roomDto.sunDto.E);
			}
			else
			{
				createSun_PlywoodOrPaint(roomDto, mainWindow, CHouse3D.cHouse3D.curSelectRenderLightPackage, 0.6f);
			}
			break;
		default:
			createSun_PlywoodOrPaint(roomDto, mainWindow, CHouse3D.cHouse3D.curSelectRenderLightPackage, 0.6f);
			break;
		}
		// SetRoomSunGObj runs after every package branch, so it sees the sun values just written.
		CHouse3D.cHouse3D.SetRoomSunGObj(roomDto);
	}
}
