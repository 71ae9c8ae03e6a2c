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
	/// Adds ceiling lights for one floor product of the office layout, chosen by category. It
	/// returns without lights when realSize has fewer than 3 parts or coordinate fewer than 2, or
	/// when any of the five numbers fails to parse. An empty realSize is first filled from
	/// originalSize and written back to the product.
	/// </summary>
	private static void createFloorProDefLight_Office(RoomProductDto proDto, RoomDto roomDto, int roomHeight)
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
		string[] array = proDto.realSize.Split(new char[1]
		{
			'_'
		});
		string[] array2 = proDto.coordinate.Split(new char[1]
		{
			'_'
		});
		float result = 0f;
		float result2 = 0f;
		float result3 = 0f;
		float result4 = 0f;
		float result5 = 0f;
		if (float.TryParse(array[0], out result) && float.TryParse(array[1], out result2) && float.TryParse(array[2], out result3) && float.TryParse(array2[0], out result4) && float.TryParse(array2[1], out result5))
		{
			HouseGroupProduct house2GroupProduct_ = null;
			HouseGroupProduct house2GroupProduct = null;
			GroupController.Instance.GetProductInGroupAndLevel1Group(proDto.gUID, out house2GroupProduct_, out house2GroupProduct);
			// A product inside a group has a coordinate that does not give its position in the
			// house. Its live position is taken instead, in houseAnchor local space (x and y).
			if (house2GroupProduct_ != null && house2GroupProduct != null)
			{
				GameObject productGObj = ShareMethods.GetProductGObj(proDto.gUID, null);
				if (productGObj != null)
				{
					Vector3 vector = GlobalObject.houseAnchor.transform.InverseTransformPoint(productGObj.transform.position);
					result4 = vector.x;
					result5 = vector.y;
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
				createBedDefLight_Office(proDto, roomDto, result, result2, result3, result4, result5, roomHeight);
				break;
			case 1065:
			case 8000:
			case 9031:
			case 9032:
			case 9035:
			case 22190:
			case 22870:
				createSofaDefLight_Office(proDto, roomDto, result, result2, result3, result4, result5, roomHeight);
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
				createTableDefLight_Office(proDto, roomDto, result, result2, result3, result4, result5, roomHeight);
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
				createTeaTableAndChairDefLight_Office(proDto, roomDto, result, result2, result3, result4, result5, roomHeight);
				break;
			case 1075:
			case 22420:
			case 22970:
				createTVCabinetDefLight_Office(proDto, roomDto, result, result2, result3, result4, result5, roomHeight);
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
				createTeaTableAndChairDefLight_Office(proDto, roomDto, result, result2, result3, result4, result5, roomHeight);
				break;
			}
		}
	}

	/// <summary>
	/// Size offsets are the size divided by 20. A 2000 long, 1800 wide item puts lights 90 ahead
	/// and behind the centre, and 100 to each side. Points are built unrotated and then turned by
	/// the product angle around the centre.
	/// </summary>
	private static void createBedDefLight_Office(RoomProductDto proDto, RoomDto roomDto, float length, float width, float height, float x, float y, int roomHeight)
	{
		Vector2 vector = new Vector2(x, y);
		Vector2 vector2 = new Vector2(x, y + width / 20f);
		Vector2 vector3 = new Vector2(vector2.x - length / 20f, vector2.y);
		Vector2 vector4 = new Vector2(vector2.x + length / 20f, vector2.y);
		Vector2 vector5 = new Vector2(x, y - width / 20f);
		vector2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(vector, vector2, (float)proDto.angle);
		vector3 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(vector, vector3, (float)proDto.angle);
		vector4 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(vector, vector4, (float)proDto.angle);
		vector5 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(vector, vector5, (float)proDto.angle);
		// At a length of 1500 or more, two lights go at the front corners instead of one at the
		// front centre. One light always goes at the back.
		if (length >= 1500f)
		{
			LightDto lightDto = ShareMethods.createDefaultTongDeng(roomHeight);
			lightDto.productGUID = Guid.NewGuid().ToString();
			lightDto.coordinate = vector3.x + "_" + vector3.y;
			roomDto.addLightList.Add(lightDto);
			lightDto.saveDefJsonStr();
			LightDto lightDto2 = ShareMethods.createDefaultTongDeng(roomHeight);
			lightDto2.productGUID = Guid.NewGuid().ToString();
			lightDto2.coordinate = vector4.x + "_" + vector4.y;
			roomDto.addLightList.Add(lightDto2);
			lightDto2.saveDefJsonStr();
		}
		else
		{
			LightDto lightDto3 = ShareMethods.createDefaultTongDeng(roomHeight);
			lightDto3.productGUID = Guid.NewGuid().ToString();
			lightDto3.coordinate = vector2.x + "_" + vector2.y;
			roomDto.addLightList.Add(lightDto3);
			lightDto3.saveDefJsonStr();
		}
		LightDto lightDto4 = ShareMethods.createDefaultTongDeng(roomHeight);
		lightDto4.productGUID = Guid.NewGuid().ToString();
		lightDto4.coordinate = vector5.x + "_" + vector5.y;
		roomDto.addLightList.Add(lightDto4);
		lightDto4.saveDefJsonStr();
	}

	/// <summary>
	/// Side lights sit a fixed 60 left and right of the centre, shifted forward by width/20. They
	/// are added only from a length of 1200. The centre light is always added.
	/// </summary>
	private static void createSofaDefLight_Office(RoomProductDto proDto, RoomDto roomDto, float length, float width, float height, float x, float y, int roomHeight)
	{
		Vector2 vector = new Vector2(x, y);
		Vector2 vector2 = new Vector2(vector.x - 60f, vector.y + width / 20f);
		Vector2 vector3 = new Vector2(vector.x + 60f, vector.y + width / 20f);
		vector2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(vector, vector2, (float)proDto.angle);
		vector3 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(vector, vector3, (float)proDto.angle);
		if (length >= 1200f)
		{
			LightDto lightDto = ShareMethods.createDefaultTongDeng(roomHeight);
			lightDto.productGUID = Guid.NewGuid().ToString();
			lightDto.coordinate = vector2.x + "_" + vector2.y;
			roomDto.addLightList.Add(lightDto);
			lightDto.saveDefJsonStr();
			LightDto lightDto2 = ShareMethods.createDefaultTongDeng(roomHeight);
			lightDto2.productGUID = Guid.NewGuid().ToString();
			lightDto2.coordinate = vector3.x + "_" + vector3.y;
			roomDto.addLightList.Add(lightDto2);
			lightDto2.saveDefJsonStr();
		}
		LightDto lightDto3 = ShareMethods.createDefaultTongDeng(roomHeight);
		lightDto3.productGUID = Guid.NewGuid().ToString();
		lightDto3.coordinate = vector.x + "_" + vector.y;
		roomDto.addLightList.Add(lightDto3);
		lightDto3.saveDefJsonStr();
	}

	/// <summary>
	/// The pair of extra lights runs along the longer side: x when length exceeds width, y
	/// otherwise, including when they are equal. The centre light is always added.
	/// </summary>
	private static void createTableDefLight_Office(RoomProductDto proDto, RoomDto roomDto, float length, float width, float height, float x, float y, int roomHeight)
	{
		Vector2 vector = new Vector2(x, y);
		if (length >= 1500f || width >= 1500f)
		{
			Vector2 zero = Vector2.zero;
			Vector2 zero2 = Vector2.zero;
			if (length > width)
			{
				zero = new Vector2(vector.x - length / 20f, vector.y);
				zero2 = new Vector2(vector.x + length / 20f, vector.y);
			}
			else
			{
				zero = new Vector2(vector.x, vector.y + width / 20f);
				zero2 = new Vector2(vector.x, vector.y - width / 20f);
			}
			zero = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(vector, zero, (float)proDto.angle);
			zero2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(vector, zero2, (float)proDto.angle);
			if (length >= 1200f)
			{
				LightDto lightDto = ShareMethods.createDefaultTongDeng(roomHeight);
				lightDto.productGUID = Guid.NewGuid().ToString();
				lightDto.coordinate = zero.x + "_" + zero.y;
				roomDto.addLightList.Add(lightDto);
				lightDto.saveDefJsonStr();
				LightDto lightDto2 = ShareMethods.createDefaultTongDeng(roomHeight);
				lightDto2.productGUID = Guid.NewGuid().ToString();
				lightDto2.coordinate = zero2.x + "_" + zero2.y;
				roomDto.addLightList.Add(lightDto2);
				lightDto2.saveDefJsonStr();
			}
		}
		LightDto lightDto3 = ShareMethods.createDefaultTongDeng(roomHeight);
		lightDto3.productGUID = Guid.NewGuid().ToString();
		lightDto3.coordinate = vector.x + "_" + vector.y;
		roomDto.addLightList.Add(lightDto3);
		lightDto3.saveDefJsonStr();
	}

	private static void createTeaTableAndChairDefLight_Office(RoomProductDto proDto, RoomDto roomDto, float length, float width, float height, float x, float y, int roomHeight)
	{
		Vector2 vector = new Vector2(x, y);
		LightDto lightDto = ShareMethods.createDefaultTongDeng(roomHeight);
		lightDto.productGUID = Guid.NewGuid().ToString();
		lightDto.coordinate = vector.x + "_" + vector.y;
		roomDto.addLightList.Add(lightDto);
		lightDto.saveDefJsonStr();
	}

	/// <summary>
	/// Small items get one light offset by half their scaled depth on the shorter side. From above
	/// 1500 on either side they instead get two lights 60 either way of the centre along the longer
	/// side, and no offset light.
	/// </summary>
	private static void createTVCabinetDefLight_Office(RoomProductDto proDto, RoomDto roomDto, float length, float width, float height, float x, float y, int roomHeight)
	{
		Vector2 vector = new Vector2(x, y);
		Vector2 vector2 = Vector2.zero;
		if (length > width)
		{
			vector2 = new Vector2(vector.x, vector.y - width / 20f);
		}
		else
		{
			vector2 = new Vector2(vector.x + length / 20f, vector.y);
		}
		if (length > 1500f || width > 1500f)
		{
			Vector2 zero = Vector2.zero;
			Vector2 zero2 = Vector2.zero;
			if (length > width)
			{
				zero = new Vector2(vector.x - 60f, vector.y);
				zero2 = new Vector2(vector.x + 60f, vector.y);
			}
			else
			{
				zero = new Vector2(vector.x, vector.y + 60f);
				zero2 = new Vector2(vector.x, vector.y - 60f);
			}
			zero = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(vector, zero, (float)proDto.angle);
			zero2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(vector, zero2, (float)proDto.angle);
			LightDto lightDto = ShareMethods.createDefaultTongDeng(roomHeight);
			lightDto.productGUID = Guid.NewGuid().ToString();
			lightDto.coordinate = zero.x + "_" + zero.y;
			roomDto.addLightList.Add(lightDto);
			lightDto.saveDefJsonStr();
			LightDto lightDto2 = ShareMethods.createDefaultTongDeng(roomHeight);
			lightDto2.productGUID = Guid.NewGuid().ToString();
			lightDto2.coordinate = zero2.x + "_" + zero2.y;
			roomDto.addLightList.Add(lightDto2);
			lightDto2.saveDefJsonStr();
		}
		else
		{
			vector2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(vector, vector2, (float)proDto.angle);
			LightDto lightDto3 = ShareMethods.createDefaultTongDeng(roomHeight);
			lightDto3.productGUID = Guid.NewGuid().ToString();
			lightDto3.coordinate = vector2.x + "_" + vector2.y;
			roomDto.addLightList.Add(lightDto3);
			lightDto3.saveDefJsonStr();
		}
	}

	/// <summary>
	/// Adds one wall light for a wall-mounted product whose top (marginFloor times 10 plus height)
	/// is above half the room height. For example, marginFloor 150 and height 600 give a top of
	/// 2100. In a 2800 room, 2100 is above 1400, so the light goes at 2500.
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
		string[] array = proDto.realSize.Split(new char[1]
		{
			'_'
		});
		string[] array2 = proDto.coordinate.Split(new char[1]
		{
			'_'
		});
		float result = 0f;
		float result2 = 0f;
		float result3 = 0f;
		float result4 = 0f;
		float result5 = 0f;
		// Integer division: an odd roomHeight loses its half before the comparison.
		float num = (float)proDto.marginFloor * 10f;
		if (float.TryParse(array[0], out result) && float.TryParse(array[1], out result2) && float.TryParse(array[2], out result3) && float.TryParse(array2[0], out result4) && float.TryParse(array2[1], out result5) && num + result3 > (float)(roomHeight / 2))
		{
			Vector2 vector = new Vector2(result4, result5);
			Vector2 vector2 = new Vector2(result4, result5 - 60f);
			Vector2 vector3 = new Vector2(result4, result5 + 60f);
			// 400 above the product's top, capped at the room height and rounded up to a whole
			// number.
			float num2 = num + result3 + 400f;
			if (num2 > (float)roomHeight)
			{
				num2 = roomHeight;
			}
			vector2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(vector, vector2, (float)proDto.angle);
			vector3 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(vector, vector3, (float)proDto.angle);
			// The first point is 60 on one side of the product. When the check passes for it, the
			// light moves to the mirror point 60 on the other side.
			if (!ShareMethods.TriangleInPolygonOuterOther_lantavia(roomDto.WallGUIDList, vector2, allWallDic))
			{
				LightDto lightDto = ShareMethods.createDefaultSheDeng(Mathf.CeilToInt(num2));
				lightDto.productGUID = Guid.NewGuid().ToString();
				lightDto.coordinate = vector2.x + "_" + vector2.y;
				roomDto.addLightList.Add(lightDto);
				lightDto.saveDefJsonStr();
			}
			else
			{
				LightDto lightDto2 = ShareMethods.createDefaultSheDeng(Mathf.CeilToInt(num2));
				lightDto2.productGUID = Guid.NewGuid().ToString();
				lightDto2.coordinate = vector3.x + "_" + vector3.y;
				roomDto.addLightList.Add(lightDto2);
				lightDto2.saveDefJsonStr();
			}
		}
	}

	/// <summary>
	/// Rebuilds the default lights of one room from scratch for the given preset. A null room does
	/// nothing. The static wall and point maps filled here are also read later by
	/// UIAutoSetSun_PlywoodOrPaint, which does not rebuild them.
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
		// Clearing first means repeated calls replace the room's default lights instead of adding
		// more each time.
		roomDto.addLightList.Clear();
		// Floor area in the same squared units as the window total below. The first is divided by
		// exceptNum twice; each window side is divided by exceptNum and Scale.
		double num = DrawRoomScript.drawRoomScript.shareMathD.PolygonAreas(ShareMethods.ReturnRoomPointDto(roomDto.PointGUIDList).ToArray()) / (double)ShareMethods.exceptNum / (double)ShareMethods.exceptNum;
		if (CSencesController.Instance != null && zaoXingQiangCategorys != null && zaoXingQiangCategorys.Count == 0)
		{
			CSencesController.Instance.fnZaoXingQiangCategory(out zaoXingQiangCategorys);
		}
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
		// Products flagged as deleted and repeated GUIDs are left out. The first entry for a GUID
		// wins.
		Dictionary<string, RoomProductDto> dictionary = new Dictionary<string, RoomProductDto>();
		foreach (RoomProductDto item2 in ShareMethods.currentProgramData.RoomProductDtoList)
		{
			if (item2 != null && item2.DeleteStatus != 1 && !dictionary.ContainsKey(item2.gUID))
			{
				dictionary.Add(item2.gUID, item2);
				item2.setTempSizeAndCoordinate();
			}
		}
		RoomWallWindowDto roomWallWindowDto = null;
		float num2 = 0f;
		float maxWinDepth = 0f;
		float num3 = 0f;
		// Picks the window with the largest width times height (fields 0 and 2 of realSize) across
		// the room's live walls. An equal area only wins if its wall is deeper. With no parsable
		// window, roomWallWindowDto stays null.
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
			RoomPointDto roomPointDto = null;
			if (allPointDic.ContainsKey(roomWallDto.BeginPointGUID))
			{
				roomPointDto = allPointDic[roomWallDto.BeginPointGUID];
			}
			RoomPointDto roomPointDto2 = null;
			if (allPointDic.ContainsKey(roomWallDto.EndPointGUID))
			{
				roomPointDto2 = allPointDic[roomWallDto.EndPointGUID];
			}
			if (roomPointDto != null && roomPointDto2 != null && roomWallDto.WallWindowList != null && roomWallDto.WallWindowList.Count > 0)
			{
				foreach (RoomWallWindowDto wallWindow in roomWallDto.WallWindowList)
				{
					if (wallWindow == null || wallWindow.DeleteStatus == 1)
					{
						continue;
					}
					float num4 = 0f;
					string[] array = wallWindow.realSize.Split(new char[1]
					{
						'_'
					});
					float result = 0f;
					float result2 = 0f;
					if (array.Length == 3 && float.TryParse(array[0], out result) && float.TryParse(array[2], out result2))
					{
						// Running total of window area over all windows, not just the biggest one.
						// It decides the window light strength below.
						num3 += result / (float)ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale * (result2 / (float)ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale);
						num4 = result * result2;
						float winDepth = getWinDepth(roomDto, roomWallDto);
						// Starting from 0 with a strict comparison, a window of zero area is never
						// chosen.
						if (num4 > num2)
						{
							num2 = num4;
							roomWallWindowDto = wallWindow;
							maxWinDepth = winDepth;
						}
						else if (num4 == num2 && maxWinDepth < winDepth)
						{
							num2 = num4;
							roomWallWindowDto = wallWindow;
							maxWinDepth = winDepth;
						}
					}
				}
			}
		}
		// Real always keeps 4. For other presets, if twice the window area exceeds the floor area,
		// the values are halved: Balance goes from 0.8 to 0.4 and the others from 4 to 2.
		float num5 = 4f;
		if (lightPackage != RenderLightPackage.Real)
		{
			num5 = ((!(num3 > 0f) || !((double)(num3 * 2f) > num)) ? ((lightPackage == RenderLightPackage.Balance) ? 0.8f : 4f) : ((lightPackage == RenderLightPackage.Balance) ? 0.4f : 2f));
		}
		float num6 = 0f;
		// Each step has its own try so one failure does not stop the later ones. A failed step
		// leaves num6 at 0 or num7 at 0.6.
		try
		{
			num6 = createWindowLight_PlywoodOrPaint(roomDto, lightPackage, num5);
		}
		catch (Exception)
		{
		}
		// The ceiling step returns the value that the sun and product lights use, so it must run
		// before them. The Balance branch leaves it at 0.6.
		float num7 = 0.6f;
		try
		{
			roomDto.ExposureControlValue = 1.0;
			if (lightPackage == RenderLightPackage.Balance)
			{
				createCeilLight_Balance_new(roomDto, num6, dictionary);
			}
			else
			{
				num7 = createCeilLight_PlywoodOrPaint(roomDto, lightPackage, num6, dictionary);
			}
		}
		catch (Exception)
		{
		}
		try
		{
			createSun_PlywoodOrPaint(roomDto, roomWallWindowDto, lightPackage, num7);
		}
		catch (Exception)
		{
		}
		try
		{
			if (lightPackage == RenderLightPackage.Real)
			{
				createProLight_Real(roomDto, num7);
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
				createWallProductLight_PlywoodOrPaint(roomDto, 1000);
				break;
			}
		}
		catch (Exception)
		{
		}
		dictionary.Clear();
	}

	/// <summary>
	/// In HomeMode this configures the shared program sun from fixed values and returns. Otherwise
	/// it aims the room's sun through the biggest window, using allWallDic and allPointDic as
	/// filled by setDefaultByPlywoodOrPaint.
	/// </summary>
	public static void UIAutoSetSun_PlywoodOrPaint(RoomDto roomDto)
	{
		if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
		{
			if (ShareMethods.currentProgramData.sunDto == null)
			{
				ShareMethods.currentProgramData.sunDto = new SunDto();
			}
			// A fresh GUID on every call, even when an existing sun object is reused.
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
			// Fixed colour and temperature for every preset; only brightness, target mode, rps
			// file and type differ per preset.
			ShareMethods.currentProgramData.sunDto.kNum = 5800;
			ShareMethods.currentProgramData.sunDto.r = 255.0;
			ShareMethods.currentProgramData.sunDto.g = 241.0;
			ShareMethods.currentProgramData.sunDto.b = 231.0;
			ShareMethods.currentProgramData.sunDto.isAutoSet = true;
			float num = 0f;
			Vector2 roomCenter = ShareMethods.GetRoomCenter(roomDto, out num);
			GlobalObject.lightRange.transform.localPosition = new Vector3(roomCenter.x / (float)ShareMethods.exceptNum, -0.01f, roomCenter.y / (float)ShareMethods.exceptNum);
			// Distance rounded up to the next multiple of 15, always strictly above. For example,
			// 32 gives 45 and exactly 30 also gives 45.
			float num2 = ((int)(num / (float)ShareMethods.exceptNum / 15f) + 1) * 15;
			// The sun sits on the room centre's y, offset along +x only.
			ShareMethods.currentProgramData.sunDto.coordinate = (roomCenter.x + num2 * (float)ShareMethods.exceptNum) + "_" + roomCenter.y;
			CHouse3D.cHouse3D.SetRoomSunGObj(roomDto);
			return;
		}
		if (roomDto == null)
		{
			return;
		}
		RoomWallWindowDto roomWallWindowDto = null;
		float num3 = 0f;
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
			RoomPointDto roomPointDto = null;
			if (allPointDic.ContainsKey(roomWallDto.BeginPointGUID))
			{
				roomPointDto = allPointDic[roomWallDto.BeginPointGUID];
			}
			RoomPointDto roomPointDto2 = null;
			if (allPointDic.ContainsKey(roomWallDto.EndPointGUID))
			{
				roomPointDto2 = allPointDic[roomWallDto.EndPointGUID];
			}
			if (roomPointDto != null && roomPointDto2 != null && roomWallDto.WallWindowList != null && roomWallDto.WallWindowList.Count > 0)
			{
				foreach (RoomWallWindowDto wallWindow in roomWallDto.WallWindowList)
				{
					if (wallWindow != null && wallWindow.DeleteStatus != 1)
					{
						float num4 = 0f;
						string[] array = wallWindow.realSize.Split(new char[1]
						{
							'_'
						});
						float result = 0f;
						float result2 = 0f;
						if (array.Length == 3 && float.TryParse(array[0], out result) && float.TryParse(array[2], out result2))
						{
							num4 = result * result2;
							float winDepth = getWinDepth(roomDto, roomWallDto);
							if (num4 > num3)
							{
								num3 = num4;
								roomWallWindowDto = wallWindow;
								maxWinDepth = winDepth;
							}
							else if (num4 == num3 && maxWinDepth < winDepth)
							{
								num3 = num4;
								roomWallWindowDto = wallWindow;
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
			createSun_QiWu2(roomDto, roomWallWindowDto);
			break;
		case RenderLightPackage.CVRenderNormal:
		case RenderLightPackage.CVRenderNormalGamma22:
			// A stored sun strength is reused only when positive. Otherwise 0.6 is used, matching
			// the ceiling default above.
			if (roomDto.sunDto != null && roomDto.sunDto.E > 0f)
			{
				createSun_CV(roomDto, roomWallWindowDto, CHouse3D.cHouse3D.curSelectRenderLightPackage, roomDto.sunDto.E);
			}
			else
			{
				createSun_CV(roomDto, roomWallWindowDto, CHouse3D.cHouse3D.curSelectRenderLightPackage, 0.6f);
			}
			break;
		case RenderLightPackage.Real:
			if (roomDto.sunDto != null && roomDto.sunDto.E > 0f)
			{
				createSun_PlywoodOrPaint(roomDto, roomWallWindowDto, CHouse3D.cHouse3D.curSelectRenderLightPackage, roomDto.sunDto.E);
			}
			else
			{
				createSun_PlywoodOrPaint(roomDto, roomWallWindowDto, CHouse3D.cHouse3D.curSelectRenderLightPackage, 0.6f);
			}
			break;
		default:
			createSun_PlywoodOrPaint(roomDto, roomWallWindowDto, CHouse3D.cHouse3D.curSelectRenderLightPackage, 0.6f);
			break;
		}
		CHouse3D.cHouse3D.SetRoomSunGObj(roomDto);
	}
}
