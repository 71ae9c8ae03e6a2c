/*
 * Copies a room's furnishing from a source house solution (mAIHouseDto, mAIRoomDto) into a target
 * room (mAddRoomDto); subclasses implement Builder using the protected helpers here. Each create
 * helper clones a source RoomProductDto, gives it a new GUID and the target room GUID, and
 * registers it in both mAddRoomDto.RoomProductDtoGUIDList and
 * ShareMethods.currentProgramData.RoomProductDtoList, while addProductIDToCreatedProIDS and
 * createdShiPinGUID record which product IDs and source GUIDs have been used. Accessories are
 * copied by keeping their offset from their source main piece: onto the new main piece, around it
 * on the floor, or snapped to the nearest wall. Child accessories are admitted only once their
 * parent's source GUID is in mCreateDefProductGUID, so main pieces must be created first. Table
 * chairs are laid on a shallow arc beside each table side, and walls are tagged (door wall, window
 * wall, their neighbours, longest remaining wall) separately for house provider versions 1 and 2.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class AIRoomBuilderBase
{

	#region Declaration
	/// <summary>
	/// Source house whose products, rooms, walls and points are read as templates; copies are added
	/// to currentProgramData, not to this object.
	/// </summary>
	protected HouseLayoutSolutionDto mAIHouseDto;
	/// <summary>
	/// GUID of the source room whose floor and ceiling settings createFloorAndCeilTex copies.
	/// </summary>
	protected string mAIRoomGUID;
	/// <summary>
	/// Source room; its RoomProductDtoGUIDList, gUID and WallGUIDList decide which source products
	/// and walls are read.
	/// </summary>
	protected RoomDto mAIRoomDto;
	/// <summary>
	/// Target room; each created product gets its GUID as RoomDtoGuid and is appended to its
	/// RoomProductDtoGUIDList.
	/// </summary>
	protected RoomDto mAddRoomDto;

	/// <summary>
	/// Product catalogue, searched by ID to read proSort and by CategoryID for the first match.
	/// </summary>
	protected List<Products> mAllProducts;
	/// <summary>
	/// Distinct product and texture IDs used by the built room, filled only through
	/// addProductIDToCreatedProIDS.
	/// </summary>
	protected List<string> mCreateProductIDs;
	/// <summary>
	/// Distinct GUIDs of source products already copied; getAllDefShiPinPro admits an accessory
	/// resting on another product only when that parent's GUID is in here.
	/// </summary>
	protected List<string> mCreateDefProductGUID;

	/// <summary>
	/// Outline of the target room; every inside test passes it to
	/// ShareMethods.isInPolygonOuterByVecs, so it has to be set before any placement.
	/// </summary>
	protected List<Vector2> curRoomPoints;
	protected bool isclockwise;
	#endregion
	#region Enum
	/// <summary>
	/// Keys of the wall-tagging dictionaries built by the two GetDefWallType methods; each key maps
	/// to one wall GUID and is absent when no wall fits.
	/// </summary>
	protected enum DefaultWallType
	{
		MenQiang,
		LinMenQiang_LiMenYuan,
		LinMenQiang_LiMenJin,
		ChuangQiang,
		LinChuangQiang_LiChuangYuan,
		LinChuangQiang_LiChuangJin,
		ZuiChangQiang
	}

	/// <summary>
	/// Chooses the table sides for createTableAroundChairs: UpDown gives sides 1 and 2, LeftRight
	/// gives 3 and 4, AllSide gives all four.
	/// </summary>
	protected enum TableAroundChairsType
	{
		CreateUpDown,
		CreateLeftRight,
		CreateAllSide
	}
	#endregion

	public abstract void Builder();

	#region 【創建周圍椅子】
	/// <summary>
	/// Returns at once when either DTO is null. Side numbers used throughout: 1 is the row above
	/// the table (+y), 2 below it, 3 to its left (−x) and 4 to its right, so 1 and 2 run along the
	/// table length and 3 and 4 along its width. Both per-side counts are computed once, then each
	/// chosen side gets its own batch of chairs.
	/// </summary>
	protected void createTableAroundChairs(RoomProductDto mainTableRoomDto, RoomProductDto defChairRoomDto, TableAroundChairsType createType, int chairsSpacing, int tableChairsSpacing)
	{
		if (mainTableRoomDto == null || defChairRoomDto == null) return;

		List<int> typeList = new List<int>();
		if (createType == TableAroundChairsType.CreateUpDown)
		{
			typeList.Add(1);
			typeList.Add(2);
		}
		else if (createType == TableAroundChairsType.CreateLeftRight)
		{
			typeList.Add(3);
			typeList.Add(4);
		}
		else if (createType == TableAroundChairsType.CreateAllSide)
		{
			typeList.Add(1);
			typeList.Add(2);
			typeList.Add(3);
			typeList.Add(4);
		}

		int mZhuoZiLength = 0;
		int mZhuoZiWidth = 0;

		// Table length and width come from GetDeskLengthAndWidth rather than realSize;
		// createTableAroundChairsData makes the same call, so counting and placement use one size.
		DrawRoomScript.drawRoomScript.GetDeskLengthAndWidth(mainTableRoomDto, out mZhuoZiLength, out mZhuoZiWidth);

		int mYiZiLength = 0;
		int mYiZiWidth = 0;

		// The chair's realSize is "length_width…"; a part that fails to parse leaves 0 instead of
		// throwing, but a realSize with no '_' makes Split('_')[1] throw.
		int.TryParse(defChairRoomDto.realSize.Split('_')[0], out mYiZiLength);
		int.TryParse(defChairRoomDto.realSize.Split('_')[1], out mYiZiWidth);

		// The helper returns the count that fits and one more chair is added. Example: a 1600×800
		// table, a 450×450 chair, chairsSpacing 300 and tableChairsSpacing 100 give 2 from the
		// helper, so 3 chairs per long side; side 3 gives 1, so 2 per short side.
		int UpDownMaxCreateYiZiNum = getChairsNumBySpacing(chairsSpacing, tableChairsSpacing, mZhuoZiLength, mZhuoZiWidth, mYiZiLength, mYiZiWidth, 1) + 1;
		int LeftRightMaxCreateYiZiNum = getChairsNumBySpacing(chairsSpacing, tableChairsSpacing, mZhuoZiLength, mZhuoZiWidth, mYiZiLength, mYiZiWidth, 3) + 1;

		foreach (int itemType in typeList)
		{
			int chairNum = 0;
			if (itemType == 1 || itemType == 2)
			{
				chairNum = UpDownMaxCreateYiZiNum;
			}
			else
			{
				chairNum = LeftRightMaxCreateYiZiNum;
			}
			// Spacings reach the placement stage at one tenth, by integer division, so 105 becomes
			// 10; the counts above used the undivided values.
			createTableAroundChairsData(mainTableRoomDto, defChairRoomDto, itemType, chairNum, chairsSpacing / 10, tableChairsSpacing / 10);
		}
	}

	/// <summary>
	/// Estimates how many chairs fit on an arc beside one side. c is the radius of the circle whose
	/// chord is zl with a rise of zw/2, i.e. (zl²+zw²)/(4·zw); 2·asin(zl/(2c)) is that chord's
	/// central angle, and times d, the radius moved out by the table gap less half a chair, it
	/// gives an arc length, less one chair. The asin argument equals 2·zl·zw/(zl²+zw²), which never
	/// exceeds 1 for positive sizes and reaches 1 for a square table. Type 3 swaps length and
	/// width.
	/// </summary>
	private int getChairsNumBySpacing(int chairsSpacing, int tableChairsSpacing, float zl, float zw, float yl, float yw, int type)
	{
		float a = chairsSpacing;
		float b = tableChairsSpacing;

		float c = 0;
		float d = 0;
		float resultNum = 0;
		if (type == 1)
		{
			// For zl 1600 and zw 800: c = 3200000/3200 = 1000; with b 100 and yw 450, d = 875; the
			// angle is 2·asin(0.8) ≈ 1.855, the arc ≈ 1623, and less yl 450 it is ≈ 1173.
			c = (zl * zl + zw * zw) / (zw * 4);
			d = c + b - yw / 2;
			resultNum = 2 * Mathf.Asin(0.5f * zl / c) * d;
			resultNum -= yl;

		}
		else if (type == 3)
		{
			// Same table on side 3: c = 3200000/6400 = 500, d = 375, arc ≈ 695.5, less yw 450
			// gives ≈ 245.5.
			c = (zl * zl + zw * zw) / (zl * 4);
			d = c + b - yl / 2;
			resultNum = 2 * Mathf.Asin(0.5f * zw / c) * d;
			resultNum -= yw;
		}

		// Chairs plus gaps fill the arc: 1173/(300+450) ≈ 1.56, plus 1, floors to 2; 245.5/750 + 1
		// floors to 1. Any type other than 1 or 3 leaves resultNum 0 and gives 1.
		return Mathf.FloorToInt(resultNum / (a + yl) + 1);
	}

	/// <summary>
	/// Clones the default chair chairsNum times and registers each clone in the target room and the
	/// global product list before positioning, so coordinates and angles are written into DTOs
	/// already in those lists. Two or more chairs go to the arc layout, one chair sits centred on
	/// its side, and zero or fewer creates nothing.
	/// </summary>
	private void createTableAroundChairsData(RoomProductDto mainTableRoomDto, RoomProductDto defChairRoomDto, int type, int chairsNum, int chairsSpacing, int tableChairsSpacing)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createTableAroundChairsData type =" + type.ToString() + " chairsNum = " + chairsNum.ToString() + " chairsSpacing =" + chairsSpacing.ToString() + " tableChairsSpacing =" + tableChairsSpacing.ToString(), false);
		List<RoomProductDto> chairsProAry = new List<RoomProductDto>();
		string roomProductsGuids = "";
		List<string> mCreateProductChairsGUIDList = new List<string>();
		for (int i = 0; i < chairsNum; i++)
		{
			// Each clone gets id "0", DeleteStatus 0, flip "00" and the target room GUID; every
			// other field, the angle included, comes from the default chair.
			RoomProductDto addGetProData = defChairRoomDto.Clone();
			addGetProData.id = "0";
			addGetProData.gUID = Guid.NewGuid().ToString();
			addGetProData.DeleteStatus = 0;
			addGetProData.FlipStatus = "00";
			addGetProData.RoomDtoGuid = mAddRoomDto.gUID;

			if (i == 0)
				roomProductsGuids = addGetProData.gUID;
			else
				roomProductsGuids = roomProductsGuids + "," + addGetProData.gUID;

			chairsProAry.Add(addGetProData);
			mCreateProductChairsGUIDList.Add(addGetProData.gUID);

			// Called once per chair with the same template; its product ID and GUID are recorded
			// only the first time.
			addProductIDToCreatedProIDS(defChairRoomDto, null);
			mAddRoomDto.RoomProductDtoGUIDList.Add(addGetProData.gUID);
			ShareMethods.currentProgramData.RoomProductDtoList.Add(addGetProData);
		}

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createTableAroundChairsData 1 ", false);
		string[] size = mainTableRoomDto.realSize.Split('_');
		string[] coordinate = mainTableRoomDto.coordinate.Split('_');
		double table_X = Convert.ToDouble(coordinate[0]);
		double table_Y = Convert.ToDouble(coordinate[1]);
		int zhuozi_Length = (int)Convert.ToDouble(size[0]);
		int zhuozi_Width = (int)Convert.ToDouble(size[1]);

		// The table size used for placement comes from GetDeskLengthAndWidth, the same source as
		// the counting stage.
		DrawRoomScript.drawRoomScript.GetDeskLengthAndWidth(mainTableRoomDto, out zhuozi_Length, out zhuozi_Width);

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createTableAroundChairsData 2 ", false);

		// value 1 selects the nearly flat arc; chairsProAry[0] only supplies the chair size.
		if (chairsNum > 1)
		{
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createTableAroundChairsData 3 ", false);
			changeAroundyiziRotationwithnew(table_X, table_Y, zhuozi_Length, zhuozi_Width, 1, chairsProAry[0], chairsSpacing, tableChairsSpacing, type, chairsProAry);
		}
		else if (chairsNum == 1)
		{
			// Sides 3 and 4 also use the chair's width, not its length, for the x offset.
			float mYiZiWidth = float.Parse(defChairRoomDto.realSize.Split('_')[1]);
			Vector2 resultPoint = new Vector2();
			if (type == 1)
			{
				resultPoint = new Vector2((float)table_X, (float)table_Y + mYiZiWidth / ShareMethods.furnitureScale / 2 + zhuozi_Width / ShareMethods.furnitureScale / 2 + tableChairsSpacing);
			}
			if (type == 2)
			{
				resultPoint = new Vector2((float)table_X, (float)table_Y - mYiZiWidth / ShareMethods.furnitureScale / 2 - zhuozi_Width / ShareMethods.furnitureScale / 2 - tableChairsSpacing);
			}
			if (type == 3)
			{
				resultPoint = new Vector2((float)table_X - mYiZiWidth / ShareMethods.furnitureScale / 2 - zhuozi_Length / ShareMethods.furnitureScale / 2 - tableChairsSpacing, (float)table_Y);
			}
			if (type == 4)
			{
				resultPoint = new Vector2((float)table_X + mYiZiWidth / ShareMethods.furnitureScale / 2 + zhuozi_Length / ShareMethods.furnitureScale / 2 + tableChairsSpacing, (float)table_Y);
			}

			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createTableAroundChairsData 4 ", false);

			// These angles match the middle chair of an arc row: 180 for side 2, 90 for side 3,
			// 270 for side 4; side 1 keeps the angle cloned from the default chair.
			chairsProAry[0].coordinate = resultPoint.x.ToString() + "_" + resultPoint.y.ToString();
			if (type == 2)
				chairsProAry[0].angle = 180;
			if (type == 3)
				chairsProAry[0].angle = 90;
			if (type == 4)
				chairsProAry[0].angle = 270;
		}
	}

	/// <summary>
	/// Places every chair in yiziMultipleAry on a circular arc beside one table side and sets its
	/// angle; with fewer than two chairs nothing happens. The arc's length equals the chair row
	/// span, and its central angle coreangle is a fraction, set by value, of the table chord's
	/// central angle, so the radius is span/coreangle and a small fraction gives a nearly straight
	/// row. Chairs are spread evenly in angle from +coreangle/2 down to −coreangle/2. Sizes are
	/// realSize divided by furnitureScale; the spacings are used as passed.
	/// </summary>
	public void changeAroundyiziRotationwithnew(double zhuozix, double zhuoziy, int length, int width,
		int value, RoomProductDto aroundFurniture, float yispace, float zhuoyispace, int createAroundLocation, List<RoomProductDto> yiziMultipleAry)
	{
		double zl = (length / ShareMethods.furnitureScale);
		double zw = (width / ShareMethods.furnitureScale);
		Vector2 zhuoziOriginal = new Vector2((float)zhuozix, (float)zhuoziy);

		string[] yizi_real_size = aroundFurniture.realSize.Split('_');
		double yl = Convert.ToDouble(yizi_real_size[0]) / ShareMethods.furnitureScale;
		double yw = Convert.ToDouble(yizi_real_size[1]) / ShareMethods.furnitureScale;
		int allcount = yiziMultipleAry.Count;
		if (allcount > 1)
		{
			float lengthzhuo = (float)zl;
			float widthzhuo = (float)zw;
			float lengthyizi = (float)yl;
			float widthyizi = (float)yw;
			float avgrad = 0;
			float avgdis = 0;
			float maxdis = 0;
			// avgrad uses the same circle as getChairsNumBySpacing; here both side pairs subtract
			// half the chair width.
			if (createAroundLocation == 1 || createAroundLocation == 2)
			{
				avgrad = (lengthzhuo * lengthzhuo + widthzhuo * widthzhuo) / (widthzhuo * 4);
				avgdis = avgrad + zhuoyispace - widthyizi / 2;
				maxdis = 2 * Mathf.Asin(0.5f * lengthzhuo / avgrad) * avgdis;
				maxdis -= lengthyizi;
			}
			else if (createAroundLocation == 3 || createAroundLocation == 4)
			{
				avgrad = (lengthzhuo * lengthzhuo + widthzhuo * widthzhuo) / (lengthzhuo * 4);
				avgdis = avgrad + zhuoyispace - widthyizi / 2;
				maxdis = 2 * Mathf.Asin(0.5f * widthzhuo / avgrad) * avgdis;
				maxdis -= lengthyizi;
			}
			// The chair count is the number of chairs in the list. maxdis then becomes the span from the
			// first chair centre to the last. Example: 3 chairs of length 45 with gaps of 30 give
			// 3*75-30-45 = 150.
			allcount = yiziMultipleAry.Count;
			maxdis = allcount * (yispace + lengthyizi) - yispace;//length require
			if (createAroundLocation == 1 || createAroundLocation == 2)
			{
				maxdis -= lengthyizi;
			}
			else if (createAroundLocation == 3 || createAroundLocation == 4)
			{
				maxdis -= lengthyizi;
			}

			// perangle trims the chord angle slightly before the fraction is taken.
			float perangle = 0.001f;
			float halfDiameter = 0;
			if (createAroundLocation == 1 || createAroundLocation == 2)
			{
				// halfDiameter holds the full central angle 2·asin(chord/(2·avgrad)), not a
				// length; it depends only on the table's proportions, so furnitureScale does not
				// change it.
				halfDiameter = 2 * Mathf.Asin(0.5f * lengthzhuo / avgrad);
			}
			else if (createAroundLocation == 3 || createAroundLocation == 4)
			{
				halfDiameter = 2 * Mathf.Asin(0.5f * widthzhuo / avgrad);
			}
			float coreangle = 0;
			// value 1 takes 0.01 of the trimmed angle; any other value takes value/10 of it, so 10
			// uses the whole angle and 5 half. Example: a chord angle of 1.855 with value 1 gives
			// coreangle ≈ 0.01854.
			if (value == 1)
			{
				coreangle = 0.1f * (halfDiameter - perangle) / 10;
			}
			else
			{
				coreangle = value * (halfDiameter - perangle) / 10;
			}


			// Radius whose arc over coreangle equals the span. Continuing the example, a span of
			// 150 gives mRadius ≈ 8091, and three chairs sit ≈ 0.00927 rad apart.
			float mRadius = maxdis / coreangle;
			float angleSpace = coreangle / (allcount - 1);

			// Rotation centre for sides 1 and 2: mRadius beyond the chair line, which lies below
			// the table by half the table width, half the chair width and the gap; the chair at
			// angle 0 lands exactly on that line.
			float rolateZL = zhuoziOriginal.x;
			float rolateZT = zhuoziOriginal.y + mRadius - widthzhuo / 2 - widthyizi / 2 - zhuoyispace;

			for (int i = 0; i < yiziMultipleAry.Count; ++i)
			{
				RoomProductDto item = yiziMultipleAry[i];
				float roation = 0;
				float xPos = 0;
				float yPos = 0;
				switch (createAroundLocation)
				{
					// Side 1 is built below the table as for side 2 and then mirrored through the
					// table centre's y, which puts it above; its angle is 360 plus the chair's arc
					// angle in degrees, so the middle chair gets 360.
					case 1:
						{
							xPos = rolateZL - mRadius * Mathf.Sin((coreangle) / 2 - angleSpace * i);
							yPos = rolateZT - mRadius * Mathf.Cos(Mathf.Abs(coreangle / 2 - angleSpace * i));
							yPos = zhuoziOriginal.y * 2 - yPos;
							roation = (-coreangle / 2 + angleSpace * i) / Mathf.PI * 180;
							roation = 360 - roation;
							break;
						}
					// Side 2 stays below the table; its angle is 180 minus the arc angle in
					// degrees, so the middle chair gets 180.
					case 2:
						{
							xPos = rolateZL - mRadius * Mathf.Sin((coreangle) / 2 - angleSpace * i);
							yPos = rolateZT - mRadius * Mathf.Cos(Mathf.Abs(coreangle / 2 - angleSpace * i));
							roation = ((coreangle) / 2 - angleSpace * i + Mathf.PI) / Mathf.PI * 180;
							roation = 360 - roation;
							break;
						}

					// Sides 3 and 4 move the centre onto the table's y, left of the table by half
					// its length, half the chair length and the gap; this replaces the centre set
					// before the loop and is the same on every pass.
					case 3:
						{
							rolateZL = zhuoziOriginal.x + mRadius - lengthzhuo / 2 - lengthyizi / 2 - zhuoyispace;
							rolateZT = zhuoziOriginal.y;
							xPos = rolateZL - mRadius * Mathf.Cos(Mathf.Abs(coreangle / 2 - angleSpace * i));
							yPos = rolateZT - mRadius * Mathf.Sin((coreangle) / 2 - angleSpace * i);
							// Side 3 angle is 90 plus the arc angle in degrees.
							roation = (-coreangle / 2 + angleSpace * i + Mathf.PI / 2) / Mathf.PI * 180;
							roation = 180 - roation;
							break;
						}
					// Side 4 is side 3 mirrored through the table centre's x, with angle 270 minus
					// the arc angle in degrees.
					case 4:
						{
							rolateZL = zhuoziOriginal.x + mRadius - lengthzhuo / 2 - lengthyizi / 2 - zhuoyispace;
							rolateZT = zhuoziOriginal.y;
							xPos = rolateZL - mRadius * Mathf.Cos(Mathf.Abs(coreangle / 2 - angleSpace * i));
							yPos = rolateZT - mRadius * Mathf.Sin((coreangle) / 2 - angleSpace * i);
							xPos = zhuoziOriginal.x * 2 - xPos;
							roation = ((coreangle) / 2 - angleSpace * i - Mathf.PI / 2) / Mathf.PI * 180;
							roation = 180 - roation;
							break;
						}
				}


				// float.ToString writes the "x_y" text in the current culture's number format.
				item.coordinate = xPos.ToString() + "_" + yPos.ToString();
				item.angle = roation;
			}//end for

		}//end if
	}
	#endregion

	#region 【創建周圍商品】
	/// <summary>
	/// Copies every live source product listed in the template main's OnProductGUIDList onto the
	/// new main, skipping source GUIDs already in createdShiPinGUID. setOldOnProductsGUIDToList is
	/// called on the template main, the new main and each scanned product before OnProductGUIDList
	/// is read.
	/// </summary>
	protected void createProductsOnTheMainProduct(RoomProductDto defProDto, RoomProductDto mainProDto)
	{
		defProDto.setOldOnProductsGUIDToList();
		mainProDto.setOldOnProductsGUIDToList();

		foreach (RoomProductDto itemProDto in mAIHouseDto.RoomProductDtoList)
		{
			if (itemProDto == null || itemProDto.DeleteStatus == 1)
				continue;

			itemProDto.setOldOnProductsGUIDToList();

			if (defProDto.OnProductGUIDList != null && defProDto.OnProductGUIDList.Contains(itemProDto.gUID) && !createdShiPinGUID.Contains(itemProDto.gUID))
			{
				createProductDtoOnTheMainProduct(defProDto, mainProDto, itemProDto);
			}
		}
	}

	/// <summary>
	/// Keeps the source offset between main and accessory as a plain shift, with no turn. Example:
	/// template main at (100,100), accessory at (110,120), new main at (300,50) gives (310,70). The
	/// angle is new main angle + (template main angle − accessory angle): 90, 30 and 180 give 240.
	/// A copy is made only when the point is not reported outside curRoomPoints; otherwise the
	/// source GUID stays unmarked and a later pass may try it again.
	/// </summary>
	private void createProductDtoOnTheMainProduct(RoomProductDto defMainPro, RoomProductDto mainPro, RoomProductDto defPro)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createProductDtoOnTheMainProduct begin", false);

		double cAngle = defMainPro.angle - defPro.angle;

		Vector2 defMainVec2 = new Vector2(float.Parse(defMainPro.coordinate.Split('_')[0]), float.Parse(defMainPro.coordinate.Split('_')[1]));
		Vector2 defVec2 = new Vector2(float.Parse(defPro.coordinate.Split('_')[0]), float.Parse(defPro.coordinate.Split('_')[1]));
		Vector2 cVec2 = defMainVec2 - defVec2;
		Vector2 addV2 = new Vector2(float.Parse(mainPro.coordinate.Split('_')[0]), float.Parse(mainPro.coordinate.Split('_')[1])) - cVec2;

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createProductDtoOnTheMainProduct addV2 = " + addV2.ToString(), false);

		if (!ShareMethods.isInPolygonOuterByVecs(curRoomPoints, addV2))
		{
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createProductDtoOnTheMainProduct Clone pro", false);

			RoomProductDto createProDto = new RoomProductDto();
			createProDto = defPro.Clone();
			createProDto.id = "0";
			createProDto.gUID = System.Guid.NewGuid().ToString();
			createProDto.wallGUID = "";
			createProDto.BeddingGUID = "";
			// UpProductGUID and addProToOnProductGUIDList link the copy and the new main both
			// ways; wall, bedding and group links are cleared.
			createProDto.UpProductGUID = mainPro.gUID;
			createProDto.GroupGUID = "";
			createProDto.RoomDtoGuid = mAddRoomDto.gUID;
			createProDto.FlipStatus = "00";
			createProDto.angle = mainPro.angle + cAngle;
			createProDto.coordinate = addV2.x.ToString() + "_" + addV2.y.ToString();

			mainPro.addProToOnProductGUIDList(createProDto);

			addProductIDToCreatedProIDS(defPro, null);
			mAddRoomDto.RoomProductDtoGUIDList.Add(createProDto.gUID);
			ShareMethods.currentProgramData.RoomProductDtoList.Add(createProDto);

			// The source GUID, not the copy's, is recorded; that is what the skip checks compare
			// against.
			if (!createdShiPinGUID.Contains(defPro.gUID))
			{
				createdShiPinGUID.Add(defPro.gUID);
			}
		}

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createProductDtoOnTheMainProduct end", false);
	}
	#endregion

	#region 【創建床墊】
	/// <summary>
	/// Adds a copy of defPro that takes the main product's coordinate, angle and realSize and links
	/// both through BeddingGUID in each direction. No inside-room test is made.
	/// </summary>
	protected void createChuangPin(RoomProductDto mainPro, RoomProductDto defPro)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createChuangPin begin", false);

		RoomProductDto createProDto = new RoomProductDto();
		createProDto = defPro.Clone();
		createProDto.id = "0";
		createProDto.gUID = System.Guid.NewGuid().ToString();
		createProDto.wallGUID = "";
		createProDto.BeddingGUID = mainPro.gUID;
		createProDto.UpProductGUID = "";
		createProDto.GroupGUID = "";
		createProDto.RoomDtoGuid = mAddRoomDto.gUID;
		createProDto.FlipStatus = "00";
		createProDto.angle = mainPro.angle;
		createProDto.coordinate = mainPro.coordinate;
		createProDto.realSize = mainPro.realSize;

		mainPro.BeddingGUID = createProDto.gUID;

		addProductIDToCreatedProIDS(defPro, null);
		mAddRoomDto.RoomProductDtoGUIDList.Add(createProDto.gUID);
		ShareMethods.currentProgramData.RoomProductDtoList.Add(createProDto);

		if (!createdShiPinGUID.Contains(defPro.gUID))
		{
			createdShiPinGUID.Add(defPro.gUID);
		}

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createChuangPin end", false);
	}
	#endregion
	#region 【創建主物件共用】
	/// <summary>
	/// Creates a main piece at addPoint with the given angle and floor margin 0, registers it and
	/// returns it so accessories can be placed relative to it. Recording defPro here is what lets
	/// its child accessories pass the UpProductGUID check in getAllDefShiPinPro.
	/// </summary>
	protected RoomProductDto createMainProDto(Vector2 addPoint, RoomProductDto defPro, float angel)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createMainProDto begin", false);

		RoomProductDto createProDto = new RoomProductDto();
		createProDto = defPro.Clone();
		// Only the exact text "0" in the first or second size part switches to originalSize.
		if (createProDto.realSize.Split('_')[0] == "0" || createProDto.realSize.Split('_')[1] == "0")
		{
			createProDto.realSize = defPro.originalSize;
		}
		createProDto.id = "0";
		createProDto.gUID = System.Guid.NewGuid().ToString();
		createProDto.wallGUID = "";
		createProDto.BeddingGUID = "";
		createProDto.UpProductGUID = "";
		createProDto.GroupGUID = "";
		createProDto.RoomDtoGuid = mAddRoomDto.gUID;
		createProDto.coordinate = addPoint.x.ToString() + "_" + addPoint.y.ToString();
		createProDto.setProMarginFloor(0);
		createProDto.FlipStatus = "00";
		createProDto.angle = angel;
		createProDto.DeleteStatus = 0;
		addProductIDToCreatedProIDS(defPro, null);
		mAddRoomDto.RoomProductDtoGUIDList.Add(createProDto.gUID);
		ShareMethods.currentProgramData.RoomProductDtoList.Add(createProDto);

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createMainProDto end", false);
		return createProDto;
	}
	#endregion

	#region 【創建造型墻和窗簾】
	/// <summary>
	/// Places a wall-attached copy at addPoint on addWall with the given angle, clamping length to
	/// the wall and height to the room when realSize has three integer parts. Both the source GUID
	/// and the new GUID are recorded in createdShiPinGUID, so accessory scans skip the source item.
	/// </summary>
	protected void CreateZaoXingQiangOrChuangLianDto(Vector2 addPoint, RoomProductDto defPro, RoomWallDto addWall, float angel)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateZaoXingQiang begin", false);

		RoomProductDto createProDto = new RoomProductDto();
		createProDto = defPro.Clone();
		createProDto.id = "0";
		createProDto.gUID = System.Guid.NewGuid().ToString();
		createProDto.wallGUID = addWall.gUID;
		createProDto.BeddingGUID = "";
		createProDto.UpProductGUID = "";
		createProDto.GroupGUID = "";
		createProDto.RoomDtoGuid = mAddRoomDto.gUID;
		createProDto.coordinate = addPoint.x.ToString() + "_" + addPoint.y.ToString();
		createProDto.FlipStatus = "00";
		createProDto.angle = angel;

		if (!string.IsNullOrEmpty(createProDto.realSize) && createProDto.realSize.Split('_').Length == 3)
		{
			int size_l = 0;
			int size_w = 0;
			int size_h = 0;
			bool isSuccessSize_l = int.TryParse(createProDto.realSize.Split('_')[0], out size_l);
			bool isSuccessSize_w = int.TryParse(createProDto.realSize.Split('_')[1], out size_w);
			bool isSuccessSize_h = int.TryParse(createProDto.realSize.Split('_')[2], out size_h);

			if (isSuccessSize_l && isSuccessSize_w && isSuccessSize_h)
			{
				// realSize length is compared after dividing by 10 and clamped to WallLength·10.
				// Example: size_l 5000 on a wall of 420 gives 500 > 420, so size_l becomes 4200.
				float mainLength = size_l / 10.0f;
				float wallLength = addWall.WallLength();

				if (mainLength > wallLength)
				{
					size_l = addWall.WallLength() * 10;
				}

				// Height is compared after dividing by exceptNum and 10, and clamped by the
				// inverse, roomHeight·exceptNum·10 cast to int, which drops fractions; width is
				// never changed.
				float mainHeight = size_h / ShareMethods.exceptNum / 10.0f;

				float roomHeight = ShareMethods.returnRoomHeight(mAddRoomDto);

				if (mainHeight > roomHeight)
				{
					size_h = (int)(roomHeight * ShareMethods.exceptNum * 10);
				}

				// A realSize without exactly three parts, or with a part that fails to parse,
				// stays as cloned.
				createProDto.realSize = size_l.ToString() + "_" + size_w.ToString() + "_" + size_h.ToString();
			}
		}

		if (!createdShiPinGUID.Contains(defPro.gUID))
		{
			createdShiPinGUID.Add(defPro.gUID);
		}
		createdShiPinGUID.Add(createProDto.gUID);

		addProductIDToCreatedProIDS(defPro, null);
		mAddRoomDto.RoomProductDtoGUIDList.Add(createProDto.gUID);
		ShareMethods.currentProgramData.RoomProductDtoList.Add(createProDto);

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateZaoXingQiang end", false);
	}
	#endregion

	#region 【創建地板和天花板】
	/// <summary>
	/// Copies floor and ceiling texture settings from the source room whose GUID is mAIRoomGUID
	/// onto the target room; if no room matches, the target is left unchanged. The texture objects
	/// are cloned and given a new GUID whose ParentGUID is the target room.
	/// </summary>
	protected void createFloorAndCeilTex()
	{

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createFloorAndCeilTex begin", false);

		foreach (RoomDto itemDto in mAIHouseDto.RoomList)
		{
			if (itemDto != null && itemDto.gUID == mAIRoomGUID)
			{
				//地面
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createFloorAndCeilTex floor", false);
				mAddRoomDto.floorTextureID = itemDto.floorTextureID;
				mAddRoomDto.floorCategoryID = itemDto.floorCategoryID;
				mAddRoomDto.floorTextureColor = itemDto.floorTextureColor;
				mAddRoomDto.floorMaterialArea = itemDto.floorMaterialArea;
				mAddRoomDto.floorTextureDownloadURL = itemDto.floorTextureDownloadURL;
				// FloorTex and CeilingTex must be non-null on the source room, since Clone is
				// called on them.
				mAddRoomDto.FloorTex = itemDto.FloorTex.Clone();
				mAddRoomDto.FloorTex.GUID = System.Guid.NewGuid().ToString();
				mAddRoomDto.FloorTex.ParentGUID = mAddRoomDto.gUID;
				addProductIDToCreatedProIDS(null, mAddRoomDto.floorTextureID);

				//天花板
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createFloorAndCeilTex ceil", false);

				mAddRoomDto.ceilingTextureID = itemDto.ceilingTextureID;
				mAddRoomDto.ceilingTextureColor = itemDto.ceilingTextureColor;
				mAddRoomDto.ceilingMaterialArea = itemDto.ceilingMaterialArea;
				mAddRoomDto.ceilingTextureDownloadURL = itemDto.ceilingTextureDownloadURL;
				mAddRoomDto.CeilingTex = itemDto.CeilingTex.Clone();
				mAddRoomDto.CeilingTex.GUID = System.Guid.NewGuid().ToString();
				mAddRoomDto.CeilingTex.ParentGUID = mAddRoomDto.gUID;
				addProductIDToCreatedProIDS(null, mAddRoomDto.ceilingTextureID);
				// Only the first matching room is used.
				break;
			}
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createFloorAndCeilTex end", false);
	}
	#endregion

	#region 【創建吊頂和吊燈】
	/// <summary>
	/// Adds the first category 7333 source product centred in the room and stretched to the room's
	/// extent, then the first category 3305 or 10110 source product at the same centre. The second
	/// one's floor margin is the room height less a tenth of the first one's realSize height, so
	/// without a 7333 item it sits at the full room height.
	/// </summary>
	protected void createDiaoDingAndDiaoDeng()
	{
		float a = 0.0f;
		Vector2 center = ShareMethods.GetRoomCenter(mAddRoomDto, out a);
		float maxL = 0.0f;
		float maxH = 0.0f;
		ShareMethods.GetRoomMaxLengthAndWidth(mAddRoomDto, out maxL, out maxH);

		List<RoomProductDto> diaodingList = getDefDiaoDingPros();
		int diaodingHight = 0;

		// Room height: ProviderVersion 2 uses RoomHeight/10, any other version houseHeight·100.
		float height = 280f;
		if (ShareMethods.currentProgramData.ProviderVersion == 2)
		{
			height = mAddRoomDto.RoomHeight / 10;
		}
		else
		{
			height = (float)ShareMethods.currentProgramData.houseHeight * 100;
		}
		if (diaodingList.Count > 0)
		{
			RoomProductDto addDefPro = diaodingList[0];
			// int.Parse throws when the third size part is missing or not an integer.
			diaodingHight = int.Parse(addDefPro.realSize.Split('_')[2]);
			// maxL and maxH are multiplied by 10 and truncated to int to form realSize length and
			// width.
			createDingProDto(center, addDefPro, true, (int)(maxL * 10), (int)(maxH * 10), height);
		}

		List<RoomProductDto> diaodengList = getDefDiaoDengXiDingDengPros();
		if (diaodengList.Count > 0)
		{
			RoomProductDto addDefPro = diaodengList[0];
			// diaodingHight / 10 is integer division: with height 280 and a 7333 height of 155,
			// the margin is 280 − 15 = 265.
			createDingProDto(center, addDefPro, false, 0, 0, height - diaodingHight / 10);
		}
	}

	/// <summary>
	/// Creates a ceiling item at addPoint with angle 0 and the given floor margin. For isDiaoDing
	/// the realSize length and width are replaced by realLength and realWidth and its third part is
	/// kept; otherwise realSize stays as cloned.
	/// </summary>
	private void createDingProDto(Vector2 addPoint, RoomProductDto defPro, bool isDiaoDing, int realLength, int realWidth, float marginFloor)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createDingProDto begin", false);

		RoomProductDto createProDto = new RoomProductDto();
		createProDto = defPro.Clone();
		createProDto.id = "0";
		createProDto.gUID = System.Guid.NewGuid().ToString();
		createProDto.wallGUID = "";
		createProDto.BeddingGUID = "";
		createProDto.UpProductGUID = "";
		createProDto.GroupGUID = "";
		createProDto.RoomDtoGuid = mAddRoomDto.gUID;
		createProDto.coordinate = addPoint.x.ToString() + "_" + addPoint.y.ToString();
		createProDto.setProMarginFloor(marginFloor);
		createProDto.FlipStatus = "00";
		createProDto.angle = 0;

		if (isDiaoDing)
		{
			int height = int.Parse(createProDto.realSize.Split('_')[2]);
			createProDto.realSize = realLength.ToString() + "_" + realWidth.ToString() + "_" + height.ToString();
		}

		addProductIDToCreatedProIDS(defPro, null);
		mAddRoomDto.RoomProductDtoGUIDList.Add(createProDto.gUID);
		ShareMethods.currentProgramData.RoomProductDtoList.Add(createProDto);

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createDingProDto end", false);
	}

	/// <summary>
	/// Live source products, in source-list order, whose GUID is in mAIRoomDto's product GUID list
	/// and whose categoryID is 7333; empty when that GUID list is null.
	/// </summary>
	private List<RoomProductDto> getDefDiaoDingPros()
	{
		List<RoomProductDto> resultList = new List<RoomProductDto>();
		foreach (RoomProductDto itemPro in mAIHouseDto.RoomProductDtoList)
		{
			if (itemPro == null || itemPro.DeleteStatus == 1 || mAIRoomDto.RoomProductDtoGUIDList == null || !mAIRoomDto.RoomProductDtoGUIDList.Contains(itemPro.gUID))
				continue;

			if (itemPro.categoryID == 7333)
				resultList.Add(itemPro);
		}
		return resultList;
	}
	/// <summary>
	/// Same filter as getDefDiaoDingPros, for categoryID 3305 or 10110.
	/// </summary>
	private List<RoomProductDto> getDefDiaoDengXiDingDengPros()
	{
		List<RoomProductDto> resultList = new List<RoomProductDto>();
		foreach (RoomProductDto itemPro in mAIHouseDto.RoomProductDtoList)
		{
			if (itemPro == null || itemPro.DeleteStatus == 1 || mAIRoomDto.RoomProductDtoGUIDList == null || !mAIRoomDto.RoomProductDtoGUIDList.Contains(itemPro.gUID))
				continue;

			if (itemPro.categoryID == 3305 || itemPro.categoryID == 10110)
			{
				resultList.Add(itemPro);
			}
		}
		return resultList;
	}
	#endregion

	#region 【創建主物件周圍的商品】
	/// <summary>
	/// Copies each candidate accessory from getAllDefShiPinPro whose coordinate is strictly closer
	/// than marginMainPro to the template main's coordinate. Items sharing mainZaoXingQiangPro's
	/// productID and source GUIDs already copied are skipped. Example: template main at (0,0), item
	/// at (30,40), distance 50: copied with marginMainPro 60, not with 50.
	/// </summary>
	protected void createMainProAroundShiPin(RoomProductDto defMainPro, RoomProductDto mainPro, int marginMainPro, RoomProductDto mainZaoXingQiangPro = null)
	{
		Vector2 defMainVec2 = new Vector2(float.Parse(defMainPro.coordinate.Split('_')[0]), float.Parse(defMainPro.coordinate.Split('_')[1]));
		foreach (RoomProductDto itemProDto in getAllDefShiPinPro())
		{
			if (mainZaoXingQiangPro != null && mainZaoXingQiangPro.productID == itemProDto.productID)
				continue;
			if (createdShiPinGUID.Contains(itemProDto.gUID))
				continue; //創建過的商品ID
			Vector2 v2 = new Vector2(float.Parse(itemProDto.coordinate.Split('_')[0]), float.Parse(itemProDto.coordinate.Split('_')[1]));
			float dis = Vector2.Distance(v2, defMainVec2);
			if (dis < marginMainPro)
			{
				createMainProAroundShiPinData(defMainPro, mainPro, itemProDto);
			}
		}
	}

	/// <summary>
	/// Copies one accessory relative to a new main piece. Catalogue sorts default3DWallParentID,
	/// defaultZaoXinQiang and defaultGuaHuaID are snapped to the target wall nearest the shifted
	/// point; all other items keep their offset from the main piece, turned with it. Nothing is
	/// created when no wall qualifies or, for floor items, when the point is reported outside the
	/// room.
	/// </summary>
	private void createMainProAroundShiPinData(RoomProductDto defMainPro, RoomProductDto mainPro, RoomProductDto defPro)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createMainProAroundShiPinData begin", false);

		double cAngle = defMainPro.angle - defPro.angle;

		Vector2 defMainVec2 = new Vector2(float.Parse(defMainPro.coordinate.Split('_')[0]), float.Parse(defMainPro.coordinate.Split('_')[1]));
		Vector2 defVec2 = new Vector2(float.Parse(defPro.coordinate.Split('_')[0]), float.Parse(defPro.coordinate.Split('_')[1]));
		Vector2 cVec2 = defMainVec2 - defVec2;
		Vector2 mainVec2 = new Vector2(float.Parse(mainPro.coordinate.Split('_')[0]), float.Parse(mainPro.coordinate.Split('_')[1]));

		Vector2 addV2 = mainVec2 - cVec2;

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createMainProAroundShiPinData addV2 = " + addV2.ToString(), false);

		bool isOnWallPro = false;
		// Only the first catalogue entry with a matching ID is examined; with no match the item is
		// handled as a floor item.
		foreach (Products itemProducts in mAllProducts)
		{
			if (defPro.productID == itemProducts.ID)
			{
				if (itemProducts.proSort == ProduceSortList.default3DWallParentID ||
					itemProducts.proSort == ProduceSortList.defaultZaoXinQiang ||
					itemProducts.proSort == ProduceSortList.defaultGuaHuaID)
				{
					isOnWallPro = true;
				}
				break;
			}
		}

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createMainProAroundShiPinData Clone pro", false);

		RoomProductDto createProDto = new RoomProductDto();
		createProDto = defPro.Clone();
		createProDto.id = "0";
		createProDto.gUID = System.Guid.NewGuid().ToString();
		createProDto.BeddingGUID = "";
		createProDto.UpProductGUID = "";
		createProDto.GroupGUID = "";
		createProDto.RoomDtoGuid = mAddRoomDto.gUID;
		createProDto.FlipStatus = "00";

		if (isOnWallPro)
		{
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createMainProAroundShiPinData on the wall", false);

			// Only walls with a perpendicular foot (isSuccessLine) count, and a wall must be
			// closer than 100000 to be chosen; on equal distances the earlier wall in WallGUIDList
			// wins because the test is strict.
			float minDis = 100000;
			RoomWallDto minDisWallDto = null;
			Vector2 wallVerVec2 = Vector2.zero;

			foreach (string wallGUID in mAddRoomDto.WallGUIDList)
			{
				RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallGUID);

				if (wallDto == null || wallDto.DeleteStatus == 1)
					continue;

				RoomPointDto bPointDto = ShareMethods.GetPointDataByGUID(wallDto.BeginPointGUID);
				RoomPointDto ePointDto = ShareMethods.GetPointDataByGUID(wallDto.EndPointGUID);

				if (bPointDto == null || ePointDto == null)
					continue;

				Vector2 bPoint = new Vector2((float)bPointDto.x, (float)bPointDto.y);
				Vector2 ePoint = new Vector2((float)ePointDto.x, (float)ePointDto.y);

				bool isSuccessLine = false;
				Vector2 verAddPoint = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(bPoint, ePoint, addV2, out isSuccessLine);

				if (isSuccessLine)
				{
					float disAddPoint = Vector2.Distance(addV2, verAddPoint);
					if (disAddPoint < minDis)
					{
						minDis = disAddPoint;
						minDisWallDto = wallDto;
						wallVerVec2 = verAddPoint;
					}
				}
			}

			if (minDisWallDto != null)
			{
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createMainProAroundShiPinData min dis wall =" + minDisWallDto.gUID, false);

				float wallAngle = ShareMethods.GetWallAngle(minDisWallDto, null);

				createProDto.wallGUID = minDisWallDto.gUID;
				// The angle is the wall angle plus 180, whatever the template's angle was.
				createProDto.angle = wallAngle + 180;
				int defWidth = 0;
				int.TryParse(defPro.realSize.Split('_')[1], out defWidth);
				// The foot point is moved by half the template width; (defWidth / 10) / 2 is
				// integer division, so 455 gives 45 / 2 = 22. GetStartPointExtendPointInRoom adds
				// the wall thickness in ProviderVersion 1 and returns whichever extension point is
				// not outside the room.
				wallVerVec2 = GetStartPointExtendPointInRoom(wallVerVec2, minDisWallDto.MyBPV2(), ((defWidth / 10) / 2), (float)minDisWallDto.thickness);
				createProDto.coordinate = wallVerVec2.x.ToString() + "_" + wallVerVec2.y.ToString();


				addProductIDToCreatedProIDS(defPro, null);
				mAddRoomDto.RoomProductDtoGUIDList.Add(createProDto.gUID);
				if (!createdShiPinGUID.Contains(defPro.gUID))
				{
					createdShiPinGUID.Add(defPro.gUID);
				}
				ShareMethods.currentProgramData.RoomProductDtoList.Add(createProDto);
			}
		}
		else
		{
			// The template point is passed through GetPointByAngle around the template main with
			// the negated template angle, that offset is applied to the new main, and the result
			// is passed through GetPointByAngle around the new main with its angle modulo 360, so
			// the offset is taken relative to each main's angle instead of as a plain shift.
			Vector2 xoyPoint = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(defMainVec2, defVec2, (float)(0 - defMainPro.angle));
			cVec2 = defMainVec2 - xoyPoint;
			Vector2 addVec2 = mainVec2 - cVec2;
			float angL = (float)mainPro.angle % 360;
			addVec2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(mainVec2, addVec2, angL);

			if (!ShareMethods.isInPolygonOuterByVecs(curRoomPoints, addVec2))
			{
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createMainProAroundShiPinData on the floor", false);

				createProDto.wallGUID = "";
				// Same angle rule as the on-main copy: new main angle + (template main angle −
				// template accessory angle).
				createProDto.angle = mainPro.angle + cAngle;
				createProDto.coordinate = addVec2.x.ToString() + "_" + addVec2.y.ToString();

				addProductIDToCreatedProIDS(defPro, null);
				mAddRoomDto.RoomProductDtoGUIDList.Add(createProDto.gUID);
				if (!createdShiPinGUID.Contains(defPro.gUID))
				{
					createdShiPinGUID.Add(defPro.gUID);
				}
				ShareMethods.currentProgramData.RoomProductDtoList.Add(createProDto);
			}
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createMainProAroundShiPinData end", false);
	}

	/// <summary>
	/// Collects catalogue IDs of the accessory sorts, skipping the curtain sort first, then returns
	/// live source-room products whose productID is among them. A product resting on another
	/// (non-empty UpProductGUID) is kept only when that parent's source GUID is in
	/// mCreateDefProductGUID.
	/// </summary>
	private List<RoomProductDto> getAllDefShiPinPro()
	{
		List<string> categoryIDs = new List<string>();
		foreach (Products itemPros in mAllProducts)
		{
			if (itemPros.proSort == ProduceSortList.defaultChuangLianID)
			{
				continue;
			}

			if (itemPros.proSort == ProduceSortList.defaultZaoXinQiang ||
				itemPros.proSort == ProduceSortList.defaultShiPinID ||
				itemPros.proSort == ProduceSortList.default3DWallParentID ||
				itemPros.proSort == ProduceSortList.defaultDiTanID ||
				itemPros.proSort == ProduceSortList.defaultTaiDengID ||
				itemPros.proSort == ProduceSortList.defaultLuoDiDengID ||
				itemPros.proSort == ProduceSortList.defaultDiDengID ||
				itemPros.proSort == ProduceSortList.defaultWallDengID ||
				itemPros.proSort == ProduceSortList.defaultShiPinID ||
				itemPros.proSort == ProduceSortList.defaultGuaHuaID)
			{
				// The list holds catalogue IDs, compared with productID below.
				categoryIDs.Add(itemPros.ID);
			}
		}

		List<RoomProductDto> resultList = new List<RoomProductDto>();
		foreach (RoomProductDto itemPro in mAIHouseDto.RoomProductDtoList)
		{
			if (itemPro == null || itemPro.DeleteStatus == 1 || itemPro.RoomDtoGuid != mAIRoomDto.gUID)
				continue;
			if (!string.IsNullOrEmpty(itemPro.UpProductGUID) && !mCreateDefProductGUID.Contains(itemPro.UpProductGUID))
				continue;

			if (categoryIDs.Contains(itemPro.productID))
			{
				resultList.Add(itemPro);
			}
		}
		return resultList;
	}
	#endregion

	#region 【創建窗簾】
	/// <summary>
	/// Puts a copy of the source room's first category 7050 product at each live window of each
	/// target wall that has windows; returns without change when the source room has none. Each
	/// copy sits distanceFromStart along the wall from its begin point, moved 5 into the room (plus
	/// the wall thickness in ProviderVersion 1), with the wall's angle.
	/// </summary>
	protected void createChuangLianPro()
	{
		RoomProductDto defChuangLianPro = getDefChuangLianPro();
		if (defChuangLianPro == null)
			return;

		foreach (string wallGUID in mAddRoomDto.WallGUIDList)
		{
			RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallGUID);
			if (wallDto == null || wallDto.DeleteStatus == 1 || wallDto.WallWindowList == null || wallDto.WallWindowList.Count <= 0)
				continue;

			RoomPointDto bPointDto = ShareMethods.GetPointDataByGUID(wallDto.BeginPointGUID);
			RoomPointDto ePointDto = ShareMethods.GetPointDataByGUID(wallDto.EndPointGUID);

			if (bPointDto == null || ePointDto == null)
				continue;


			ShareMethods.GetWallMeshInRoomByRoomDtoAndWallDto(mAddRoomDto, wallDto, bPointDto, ePointDto);

			Vector2 bPoint = new Vector2((float)bPointDto.x, (float)bPointDto.y);
			Vector2 ePoint = new Vector2((float)ePointDto.x, (float)ePointDto.y);

			foreach (RoomWallWindowDto defWindowDto in wallDto.WallWindowList)
			{
				if (defWindowDto == null || defWindowDto.DeleteStatus == 1)
					continue;

				int defWidth = 0;
				int.TryParse(defChuangLianPro.realSize.Split('_')[1], out defWidth);

				// MoveTowards stops at ePoint, so a distanceFromStart beyond the wall length
				// places the copy at the wall end.
				Vector2 extendVec2 = Vector2.MoveTowards(bPoint, ePoint, (float)defWindowDto.distanceFromStart);

				Vector2 exV2 = GetStartPointExtendPointInRoom(extendVec2, bPoint, 5, (float)wallDto.thickness);

				float wallAngle = ShareMethods.GetWallAngle(wallDto, null);

				// The copy is clamped to this wall's length and the room height there.
				CreateZaoXingQiangOrChuangLianDto(exV2, defChuangLianPro, wallDto, wallAngle);


			}
		}
	}

	/// <summary>
	/// First live source-room product, matched by RoomDtoGuid, with categoryID 7050, or null.
	/// </summary>
	private RoomProductDto getDefChuangLianPro()
	{
		RoomProductDto result = null;

		foreach (RoomProductDto itemPro in mAIHouseDto.RoomProductDtoList)
		{
			if (itemPro == null || itemPro.DeleteStatus == 1 || itemPro.RoomDtoGuid != mAIRoomDto.gUID)
				continue;

			if (itemPro.categoryID == 7050)
			{
				result = itemPro;
				break;
			}
		}
		return result;
	}
	#endregion

	#region 【添加墻面物件】
	/// <summary>
	/// Applies one wall texture, skirting and top line (first catalogue items of categories 7339
	/// and 7344) and the source's lines to every live target wall, choosing A-side or B-side fields
	/// by the wall mesh name. Textures and lines are cloned with new GUIDs parented to the target
	/// wall; skirting and top line get height 10 and area 0.
	/// </summary>
	protected void createWallPro()
	{
		Products wallJiaoXianPro = getProductsFromAllProsByCategoryID(7339);
		Products wallDingXianPro = getProductsFromAllProsByCategoryID(7344);
		// Same height rule as createDiaoDingAndDiaoDeng, used to drop lines above the room.
		float height = 280;
		if (ShareMethods.currentProgramData.ProviderVersion == 2)
			height = mAddRoomDto.RoomHeight / 10;
		else
			height = (float)ShareMethods.currentProgramData.houseHeight * 100;

		List<YaoXianDto> yaoXianList = null;
		MyTextureDto qiangZhiTexDto = null;
		getWallTextureYaoXianbyVersion(out qiangZhiTexDto, out yaoXianList);

		foreach (string wallGUID in mAddRoomDto.WallGUIDList)
		{
			RoomWallDto itemWallDto = ShareMethods.GetWallDataByGUID(wallGUID);
			if (itemWallDto == null || itemWallDto.DeleteStatus == 1)
				continue;
			// Outside ProviderVersion 1 the name stays "a".
			string wallMeshName = "a";

			if (ShareMethods.currentProgramData.ProviderVersion == 1)
			{
				RoomPointDto bPointDto = ShareMethods.GetPointDataByGUID(itemWallDto.BeginPointGUID);
				RoomPointDto ePointDto = ShareMethods.GetPointDataByGUID(itemWallDto.EndPointGUID);
				wallMeshName = ShareMethods.GetWallMeshInRoomByRoomDtoAndWallDto(mAddRoomDto, itemWallDto, bPointDto, ePointDto);
			}

			// Only the exact text "A" selects the A-side fields; any other value, the lower-case
			// default included, writes the B side.
			if (wallMeshName == "A")
			{
				if (qiangZhiTexDto != null)
				{
					itemWallDto.WallMeshATex = qiangZhiTexDto.Clone();
					itemWallDto.WallMeshATex.GUID = System.Guid.NewGuid().ToString();
					itemWallDto.WallMeshATex.ParentGUID = itemWallDto.gUID;
					itemWallDto.WallmeshATextureID = qiangZhiTexDto.ProductID;
					addProductIDToCreatedProIDS(null, itemWallDto.WallmeshATextureID);
				}

				if (wallJiaoXianPro != null)
				{
					itemWallDto.WallMeshATiJiaoXianID = wallJiaoXianPro.ID;
					itemWallDto.WallMeshATiJiaoXianArea = 0;
					itemWallDto.WallMeshATiJiaoXianHeight = 10;
					addProductIDToCreatedProIDS(null, itemWallDto.WallMeshATiJiaoXianID);
				}

				if (wallDingXianPro != null)
				{
					itemWallDto.WallMeshADingXianID = wallDingXianPro.ID;
					itemWallDto.WallMeshADingXianArea = 0;
					itemWallDto.WallMeshADingXianHeight = 10;
					addProductIDToCreatedProIDS(null, itemWallDto.WallMeshADingXianID);
				}
			}
			else
			{
				if (qiangZhiTexDto != null)
				{
					itemWallDto.WallMeshBTex = qiangZhiTexDto.Clone();
					itemWallDto.WallMeshBTex.GUID = System.Guid.NewGuid().ToString();
					itemWallDto.WallMeshBTex.ParentGUID = itemWallDto.gUID;
					itemWallDto.WallmeshBTextureID = qiangZhiTexDto.ProductID;
					addProductIDToCreatedProIDS(null, itemWallDto.WallmeshBTextureID);
				}

				if (wallJiaoXianPro != null)
				{
					itemWallDto.WallMeshBTiJiaoXianID = wallJiaoXianPro.ID;
					itemWallDto.WallMeshBTiJiaoXianArea = 0;
					itemWallDto.WallMeshBTiJiaoXianHeight = 10;
					addProductIDToCreatedProIDS(null, itemWallDto.WallMeshBTiJiaoXianID);
				}

				if (wallDingXianPro != null)
				{
					itemWallDto.WallMeshBDingXianID = wallDingXianPro.ID;
					itemWallDto.WallMeshBDingXianArea = 0;
					itemWallDto.WallMeshBDingXianHeight = 10;
					addProductIDToCreatedProIDS(null, itemWallDto.WallMeshBDingXianID);
				}
			}

			// With no source lines the wall's existing YaoXianList is left as it is; otherwise it
			// is replaced.
			if (yaoXianList != null && yaoXianList.Count > 0)
			{
				itemWallDto.YaoXianList = new List<YaoXianDto>();

				foreach (YaoXianDto item in yaoXianList)
				{
					// Lines whose MarginFloor/10 is above the room height are skipped: MarginFloor
					// 3000 gives 300 and is dropped at height 280.
					if (item.MarginFloor / 10d > height)
						continue;

					YaoXianDto yxd = item.Clone();
					yxd.GUID = System.Guid.NewGuid().ToString();
					yxd.RoomGUID = mAddRoomDto.gUID;
					yxd.WallGUID = itemWallDto.gUID;
					// The mesh name is stored lower-case; getWallTextureYaoXianbyVersion compares
					// names after ToLower.
					yxd.WallMeshName = wallMeshName.ToLower();
					// YaoXianTex and WallTex must be non-null on each source line; both get new
					// GUIDs parented to the cloned line.
					yxd.YaoXianTex.GUID = Guid.NewGuid().ToString();
					yxd.YaoXianTex.ParentGUID = yxd.GUID;
					yxd.WallTex.GUID = Guid.NewGuid().ToString();
					yxd.WallTex.ParentGUID = yxd.GUID;
					itemWallDto.YaoXianList.Add(yxd);
				}
			}
		}
	}

	/// <summary>
	/// Scans the source room's live walls. For each it gathers live lines on the wall's own side,
	/// keeping only the first line per YaoXianTex.ProductID across all walls, and looks for that
	/// side's texture among catalogue products that are not GuiZaoNi sorts. A later wall's
	/// same-side match replaces an earlier texture; the other side is searched only while no
	/// texture has been found. The side comes from the source house's ProviderVersion, while
	/// createWallPro uses the current program data's.
	/// </summary>
	private void getWallTextureYaoXianbyVersion(out MyTextureDto qiangZhiTexDto, out List<YaoXianDto> yaoXianList)
	{
		qiangZhiTexDto = null;
		yaoXianList = new List<YaoXianDto>();

		List<string> sameYaoXianIDList = new List<string>();

		foreach (string wallGUID in mAIRoomDto.WallGUIDList)
		{
			RoomWallDto itemWallDto = ShareMethods.GetWallDataByHouseDataAndWallGUID(mAIHouseDto, wallGUID);
			if (itemWallDto == null || itemWallDto.DeleteStatus == 1)
				continue;

			string wallMeshName = "a";

			if (mAIHouseDto.ProviderVersion == 1)
			{
				RoomPointDto bPointDto = ShareMethods.GetPointDataByGUIDAndPointList(mAIHouseDto.PointList, itemWallDto.BeginPointGUID);
				RoomPointDto ePointDto = ShareMethods.GetPointDataByGUIDAndPointList(mAIHouseDto.PointList, itemWallDto.EndPointGUID);
				wallMeshName = ShareMethods.GetWallMeshInRoomByRoomDtoAndWallDto(mAIRoomDto, itemWallDto, bPointDto, ePointDto);
			}

			if (itemWallDto.YaoXianList != null)
			{
				foreach (YaoXianDto itemYaoXian in itemWallDto.YaoXianList)
				{
					// WallMeshName and YaoXianTex must be non-null on live lines, as both are
					// dereferenced here.
					if (itemYaoXian == null || itemYaoXian.DeleteStatus == 1 || itemYaoXian.WallMeshName.ToLower() != wallMeshName.ToLower() || sameYaoXianIDList.Contains(itemYaoXian.YaoXianTex.ProductID))
						continue;
					yaoXianList.Add(itemYaoXian);
					sameYaoXianIDList.Add(itemYaoXian.YaoXianTex.ProductID);
				}
			}

			if (wallMeshName.ToLower() == "a")
			{
				foreach (Products itemPro in mAllProducts)
				{
					if (itemPro.proSort == ProduceSortList.defaultGuiZaoNiCaiZhi || itemPro.proSort == ProduceSortList.defaultGuiZaoNiChanPin || itemPro.proSort == ProduceSortList.defaultGuiZaoNiSuCai)
						continue;
					// A stored texture object is used as is; when only the texture ID matches, a
					// new MyTextureDto is built with fixed colour, size, zero offset and angle and
					// the wall GUID as parent. The loop follows mAllProducts order and stops at
					// the first product that matches either way.
					if (itemWallDto.WallMeshATex != null && itemPro.ID == itemWallDto.WallMeshATex.ProductID)
					{
						qiangZhiTexDto = itemWallDto.WallMeshATex;
						break;
					}
					else if (itemWallDto.WallmeshATextureID != null && itemPro.ID == itemWallDto.WallmeshATextureID)
					{
						qiangZhiTexDto = new MyTextureDto();
						qiangZhiTexDto.GUID = System.Guid.NewGuid().ToString();
						qiangZhiTexDto.TexColor = "1_1_1";
						qiangZhiTexDto.ParentGUID = wallGUID;
						qiangZhiTexDto.ProductID = itemWallDto.WallmeshATextureID;
						qiangZhiTexDto.ProductTexURL = "";
						qiangZhiTexDto.TexSize = "699_699";
						qiangZhiTexDto.TexOffset = "0_0";
						qiangZhiTexDto.TexAngle = 0;
						break;
					}
				}
			}
			else
			{
				foreach (Products itemPro in mAllProducts)
				{
					if (itemPro.proSort == ProduceSortList.defaultGuiZaoNiCaiZhi || itemPro.proSort == ProduceSortList.defaultGuiZaoNiChanPin || itemPro.proSort == ProduceSortList.defaultGuiZaoNiSuCai)
						continue;
					if (itemWallDto.WallMeshBTex != null && itemPro.ID == itemWallDto.WallMeshBTex.ProductID)
					{
						qiangZhiTexDto = itemWallDto.WallMeshBTex;
						break;
					}
					else if (itemWallDto.WallmeshBTextureID != null && itemPro.ID == itemWallDto.WallmeshBTextureID)
					{
						qiangZhiTexDto = new MyTextureDto();
						qiangZhiTexDto.GUID = System.Guid.NewGuid().ToString();
						qiangZhiTexDto.TexColor = "1_1_1";
						qiangZhiTexDto.ParentGUID = wallGUID;
						qiangZhiTexDto.ProductID = itemWallDto.WallmeshBTextureID;
						qiangZhiTexDto.ProductTexURL = "";
						qiangZhiTexDto.TexSize = "699_699";
						qiangZhiTexDto.TexOffset = "0_0";
						qiangZhiTexDto.TexAngle = 0;
						break;
					}
				}
			}

			// A texture from the wall's own side skips the other-side search and moves on to the
			// next wall.
			if (qiangZhiTexDto != null) continue;

			//查找另一面的墙面材质
			if (wallMeshName.ToLower() == "a")
			{
				foreach (Products itemPro in mAllProducts)
				{
					if (itemPro.proSort == ProduceSortList.defaultGuiZaoNiCaiZhi || itemPro.proSort == ProduceSortList.defaultGuiZaoNiChanPin || itemPro.proSort == ProduceSortList.defaultGuiZaoNiSuCai)
						continue;
					if (itemWallDto.WallMeshBTex != null && itemPro.ID == itemWallDto.WallMeshBTex.ProductID)
					{
						qiangZhiTexDto = itemWallDto.WallMeshBTex;
						break;
					}
					else if (itemWallDto.WallmeshBTextureID != null && itemPro.ID == itemWallDto.WallmeshBTextureID)
					{
						qiangZhiTexDto = new MyTextureDto();
						qiangZhiTexDto.GUID = System.Guid.NewGuid().ToString();
						qiangZhiTexDto.TexColor = "1_1_1";
						qiangZhiTexDto.ParentGUID = wallGUID;
						qiangZhiTexDto.ProductID = itemWallDto.WallmeshBTextureID;
						qiangZhiTexDto.ProductTexURL = "";
						qiangZhiTexDto.TexSize = "699_699";
						qiangZhiTexDto.TexOffset = "0_0";
						qiangZhiTexDto.TexAngle = 0;
						break;
					}
				}
			}
			else
			{
				foreach (Products itemPro in mAllProducts)
				{
					if (itemPro.proSort == ProduceSortList.defaultGuiZaoNiCaiZhi || itemPro.proSort == ProduceSortList.defaultGuiZaoNiChanPin || itemPro.proSort == ProduceSortList.defaultGuiZaoNiSuCai)
						continue;
					if (itemWallDto.WallMeshATex != null && itemPro.ID == itemWallDto.WallMeshATex.ProductID)
					{
						qiangZhiTexDto = itemWallDto.WallMeshATex;
						break;
					}
					else if (itemWallDto.WallmeshATextureID != null && itemPro.ID == itemWallDto.WallmeshATextureID)
					{
						qiangZhiTexDto = new MyTextureDto();
						qiangZhiTexDto.GUID = System.Guid.NewGuid().ToString();
						qiangZhiTexDto.TexColor = "1_1_1";
						qiangZhiTexDto.ParentGUID = wallGUID;
						qiangZhiTexDto.ProductID = itemWallDto.WallmeshATextureID;
						qiangZhiTexDto.ProductTexURL = "";
						qiangZhiTexDto.TexSize = "699_699";
						qiangZhiTexDto.TexOffset = "0_0";
						qiangZhiTexDto.TexAngle = 0;
						break;
					}
				}
			}
		}
	}
	#endregion

	/// <summary>
	/// With a product, records its productID and GUID once each; otherwise records proID once when
	/// it is longer than two characters, so null, empty or "12" are ignored and "123" is kept.
	/// </summary>
	private void addProductIDToCreatedProIDS(RoomProductDto defPro, string proID)
	{
		if (defPro != null)
		{
			if (!mCreateProductIDs.Contains(defPro.productID))
			{
				mCreateProductIDs.Add(defPro.productID);
			}
			if (!mCreateDefProductGUID.Contains(defPro.gUID))
			{
				mCreateDefProductGUID.Add(defPro.gUID);
			}
		}
		else if (proID != null && proID.Length > 2)
		{
			if (!mCreateProductIDs.Contains(proID))
				mCreateProductIDs.Add(proID);
		}
	}

	/// <summary>
	/// First catalogue product with the given CategoryID, or null.
	/// </summary>
	private Products getProductsFromAllProsByCategoryID(int categoryID)
	{
		Products result = null;

		foreach (Products item in mAllProducts)
		{
			if (item.CategoryID == categoryID)
			{
				result = item;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Tags walls of roomDto by GUID: MenQiang is the first wall with a live door, ChuangQiang
	/// comes from SetWinWallByProviderVersion1, and each opening tags the first room wall at each
	/// of its wall's end points. ZuiChangQiang is the longest remaining wall after removing the
	/// door wall, the window wall and the door's near neighbour.
	/// </summary>
	protected Dictionary<DefaultWallType, string> GetDefWallTypeByHouseProviderVersion1(RoomDto roomDto)
	{
		Dictionary<DefaultWallType, string> result = new Dictionary<DefaultWallType, string>();

		RoomWallDto menWallDto = null;
		RoomWallDto chuangWallDto = null;
		RoomWallDto linMenChuangWallDto = null;

		int index = 0;
		foreach (string wallGUID in roomDto.WallGUIDList)
		{
			RoomWallDto itemWallDto = ShareMethods.GetWallDataByGUID(wallGUID);

			if (itemWallDto == null || itemWallDto.DeleteStatus == 1)
				continue;

			RoomPointDto bPointDto = null;
			RoomPointDto ePointDto = null;

			ShareMethods.GetWallBeginAndEndPoint(itemWallDto, out bPointDto, out ePointDto);

			if (bPointDto == null || ePointDto == null)
				continue;
			index++;

			Vector2 bVec2 = new Vector2((float)bPointDto.x, (float)bPointDto.y);
			Vector2 eVec2 = new Vector2((float)ePointDto.x, (float)ePointDto.y);
			float wallDis = Vector2.Distance(bVec2, eVec2);

			// Walls meeting at each end point; only those in roomDto.WallGUIDList other than this
			// wall are tagged.
			List<RoomWallDto> bpRelationWalls = ShareMethods.GetPointAllRelationWalls(bPointDto);
			List<RoomWallDto> epRelationWalls = ShareMethods.GetPointAllRelationWalls(ePointDto);

			// Only the first live door of the first wall that has one is used.
			if (!result.ContainsKey(DefaultWallType.MenQiang) && itemWallDto.WallDoorList != null && itemWallDto.WallDoorList.Count > 0)
			{
				//查找门洞,默认只有一个门洞,  否则循环拿每一个墙的门洞宽度
				foreach (RoomWallDoorDto itemDoor in itemWallDto.WallDoorList)
				{
					if (itemDoor == null || itemDoor.DeleteStatus == 1)
						continue;

					result.Add(DefaultWallType.MenQiang, itemWallDto.gUID);
					menWallDto = itemWallDto;

					//查找相应的临墙面
					foreach (RoomWallDto item in bpRelationWalls)
					{
						if (roomDto.WallGUIDList.Contains(item.gUID) && item.gUID != itemWallDto.gUID)
						{
							// A door past the wall's middle tags the begin-point neighbour far and
							// the end-point neighbour near. Example: wall 400, door at 300 → begin
							// far, end near; a door exactly at 200 tags the begin neighbour near.
							// linMenChuangWallDto keeps the near neighbour so it is left out of
							// the longest-wall pick.
							if (wallDis / 2 < itemDoor.distanceFromStart)
							{
								result.Add(DefaultWallType.LinMenQiang_LiMenYuan, item.gUID);

							}
							else
							{
								result.Add(DefaultWallType.LinMenQiang_LiMenJin, item.gUID);
								linMenChuangWallDto = item;
							}
							break;
						}
					}

					foreach (RoomWallDto item in epRelationWalls)
					{
						if (roomDto.WallGUIDList.Contains(item.gUID) && item.gUID != itemWallDto.gUID)
						{
							if (wallDis / 2 < itemDoor.distanceFromStart)
							{
								result.Add(DefaultWallType.LinMenQiang_LiMenJin, item.gUID);
								linMenChuangWallDto = item;
							}
							else
							{
								result.Add(DefaultWallType.LinMenQiang_LiMenYuan, item.gUID);
							}
							break;
						}

					}

					//拿到一个門洞后就可以退出了
					break;
				}
			}

			// Called for each wall until a window wall is found; each call overwrites
			// chuangWallDto, with null when the wall has no window.
			if (!result.ContainsKey(DefaultWallType.ChuangQiang))
				SetWinWallByProviderVersion1(result, itemWallDto, roomDto, bpRelationWalls, epRelationWalls, wallDis, out chuangWallDto);


		}


		// disDic.Add throws if WallGUIDList repeats a GUID.
		Dictionary<string, float> disDic = new Dictionary<string, float>();

		//排除窗戶 門的墻後,  最長的墻
		foreach (string wallGUID in roomDto.WallGUIDList)
		{
			if (menWallDto != null && wallGUID == menWallDto.gUID)
				continue;

			if (chuangWallDto != null && wallGUID == chuangWallDto.gUID)
				continue;

			if (linMenChuangWallDto != null && wallGUID == linMenChuangWallDto.gUID)
				continue;


			RoomWallDto itemWallDto = ShareMethods.GetWallDataByGUID(wallGUID);
			if (itemWallDto == null || itemWallDto.DeleteStatus == 1)
				continue;

			RoomPointDto bPointDto = null;
			RoomPointDto ePointDto = null;
			ShareMethods.GetWallBeginAndEndPoint(itemWallDto, out bPointDto, out ePointDto);
			if (bPointDto == null || ePointDto == null)
				continue;

			Vector2 bVec2 = new Vector2((float)bPointDto.x, (float)bPointDto.y);
			Vector2 eVec2 = new Vector2((float)ePointDto.x, (float)ePointDto.y);
			float wallDis = Vector2.Distance(bVec2, eVec2);

			disDic.Add(wallGUID, wallDis);

		}


		if (disDic.Keys.Count > 0)
		{
			// Takes the key with the greatest length after sorting descending.
			string maxWallGUID = disDic.OrderByDescending(p => p.Value).ToDictionary(p => p.Key, o => o.Value).FirstOrDefault().Key;
			result.Add(DefaultWallType.ZuiChangQiang, maxWallGUID);
		}

		return result;
	}

	/// <summary>
	/// Marks _w as ChuangQiang and tags its neighbours, trying in order its first live window, then
	/// its first live hole, then its first live door whose catalogue CategoryID is 10000.
	/// Neighbours are tagged as for doors: past the middle, the begin-point neighbour is far and
	/// the end-point neighbour near. _chuangQiang stays null when none applies.
	/// </summary>
	private void SetWinWallByProviderVersion1(Dictionary<DefaultWallType, string> typeDic, RoomWallDto _w, RoomDto roomDto, List<RoomWallDto> _bpRelationWalls, List<RoomWallDto> _epRelationWalls, float wallDis, out RoomWallDto _chuangQiang)
	{
		bool isSetChuangWall = false;

		_chuangQiang = null;


		if (_w.WallWindowList != null && _w.WallWindowList.Count > 0)
		{
			foreach (RoomWallWindowDto windowDto in _w.WallWindowList)
			{
				if (windowDto == null || windowDto.DeleteStatus == 1)
					continue;

				typeDic.Add(DefaultWallType.ChuangQiang, _w.gUID);
				_chuangQiang = _w;

				isSetChuangWall = true;

				foreach (RoomWallDto item in _bpRelationWalls)
				{
					if (roomDto.WallGUIDList.Contains(item.gUID) && item.gUID != _w.gUID)
					{
						if (windowDto.distanceFromStart > wallDis / 2)
						{
							typeDic.Add(DefaultWallType.LinChuangQiang_LiChuangYuan, item.gUID);

						}
						else
						{
							typeDic.Add(DefaultWallType.LinChuangQiang_LiChuangJin, item.gUID);
						}
						break;
					}
				}
				foreach (RoomWallDto item in _epRelationWalls)
				{
					if (roomDto.WallGUIDList.Contains(item.gUID) && item.gUID != _w.gUID)
					{
						if (windowDto.distanceFromStart > wallDis / 2)
						{
							typeDic.Add(DefaultWallType.LinChuangQiang_LiChuangJin, item.gUID);
						}
						else
						{
							typeDic.Add(DefaultWallType.LinChuangQiang_LiChuangYuan, item.gUID);
						}
						break;
					}

				}

				//拿到一个窗户就可以退出了
				break;
			}
		}

		//查找窗洞
		if (!isSetChuangWall)
		{
			if (_w.WallHoleList != null && _w.WallHoleList.Count > 0)
			{
				foreach (RoomWallHoleDto holeDto in _w.WallHoleList)
				{
					if (holeDto == null || holeDto.DeleteStatus == 1)
						continue;

					typeDic.Add(DefaultWallType.ChuangQiang, _w.gUID);
					_chuangQiang = _w;

					isSetChuangWall = true;

					foreach (RoomWallDto item in _bpRelationWalls)
					{
						if (roomDto.WallGUIDList.Contains(item.gUID) && item.gUID != _w.gUID)
						{
							if (holeDto.distanceFromStart > wallDis / 2)
							{
								typeDic.Add(DefaultWallType.LinChuangQiang_LiChuangYuan, item.gUID);

							}
							else
							{
								typeDic.Add(DefaultWallType.LinChuangQiang_LiChuangJin, item.gUID);
							}
							break;
						}
					}
					foreach (RoomWallDto item in _epRelationWalls)
					{
						if (roomDto.WallGUIDList.Contains(item.gUID) && item.gUID != _w.gUID)
						{
							if (holeDto.distanceFromStart > wallDis / 2)
							{
								typeDic.Add(DefaultWallType.LinChuangQiang_LiChuangJin, item.gUID);
							}
							else
							{
								typeDic.Add(DefaultWallType.LinChuangQiang_LiChuangYuan, item.gUID);
							}
							break;
						}

					}

					//拿到一个窗户就可以退出了
					break;
				}
			}
		}

		//没有窗户找门
		if (!isSetChuangWall && _w.WallDoorList != null && _w.WallDoorList.Count > 0)
		{
			//編輯的時候需要 排除墙门是造型门问题
			List<string> proIDS = new List<string>();
			// Only non-default doors (isGaiaDefault false) supply product IDs, fetched in one
			// fnGetProductsByProductIDs call.
			foreach (RoomWallDoorDto doorDto in _w.WallDoorList)
			{
				if (doorDto == null || doorDto.DeleteStatus == 1 || doorDto.isGaiaDefault)
					continue;
				proIDS.Add(doorDto.doorProductID);
			}

			if (proIDS.Count > 0)
			{
				//有一个是门
				List<Products> pros = CSencesController.Instance.fnGetProductsByProductIDs(proIDS);
				foreach (RoomWallDoorDto doorDto in _w.WallDoorList)
				{
					if (doorDto == null || doorDto.DeleteStatus == 1)
						continue;
					bool isFindWindow = false;
					//在墙门里找窗还是 因为判断ProSort不到
					foreach (Products item in pros)
					{
						// A door counts as a window when its catalogue entry has CategoryID 10000.
						if (item == null || item.ID != doorDto.doorProductID || item.CategoryID != 10000)
							continue;

						isFindWindow = true;
						break;
					}

					if (isFindWindow)
					{
						typeDic.Add(DefaultWallType.ChuangQiang, _w.gUID);
						_chuangQiang = _w;

						isSetChuangWall = true;

						//拿到一个窗户就可以退出了
						foreach (RoomWallDto item in _bpRelationWalls)
						{
							if (roomDto.WallGUIDList.Contains(item.gUID) && item.gUID != _w.gUID)
							{
								if (doorDto.distanceFromStart > wallDis / 2)
								{
									typeDic.Add(DefaultWallType.LinChuangQiang_LiChuangYuan, item.gUID);

								}
								else
								{
									typeDic.Add(DefaultWallType.LinChuangQiang_LiChuangJin, item.gUID);
								}
								break;
							}
						}
						foreach (RoomWallDto item in _epRelationWalls)
						{
							if (roomDto.WallGUIDList.Contains(item.gUID) && item.gUID != _w.gUID)
							{
								if (doorDto.distanceFromStart > wallDis / 2)
								{
									typeDic.Add(DefaultWallType.LinChuangQiang_LiChuangJin, item.gUID);
								}
								else
								{
									typeDic.Add(DefaultWallType.LinChuangQiang_LiChuangYuan, item.gUID);
								}
								break;
							}

						}

						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Version 2 classification on Gaia walls. A neighbour that is in line with the door or window
	/// wall is treated as part of it, and the wall beyond it is tagged instead. When both
	/// neighbours are in line, the longer side is tagged far. When neither is, the neighbours are
	/// tagged as in version 1: an opening past the wall's middle is far from the wall before it.
	/// </summary>
	protected Dictionary<DefaultWallType, string> GetDefWallTypeByHouseProviderVersion2(RoomDto roomDto)
	{
		Dictionary<DefaultWallType, string> result = new Dictionary<DefaultWallType, string>();

		GaiaDrawingEnginee.GaiaWall menWallDto = null;
		GaiaDrawingEnginee.GaiaWall chuangWallDto = null;
		GaiaDrawingEnginee.GaiaWall linMenChuangWallDto = null;
		GaiaDrawingEnginee.GaiaWall linMenNextWallDto = null;
		GaiaDrawingEnginee.GaiaWall linChuangQianWallDto = null;
		GaiaDrawingEnginee.GaiaWall linMenWallDto = null;
		GaiaDrawingEnginee.GaiaWall linChuangWallDto = null;

		// Walls are visited in the order GetWalls returns.
		List<GaiaDrawingEnginee.GaiaWall> gaiaWalls = AccurateDrawShareMathods.current.GetGaiaRoomByRoomGUID(roomDto.gUID).GetWalls();

		bool isSetChuangWall = false;

		foreach (GaiaDrawingEnginee.GaiaWall wallDto in gaiaWalls)
		{
			// Door wall: the first wall with a Door attachment; only that attachment is used.
			if (!result.ContainsKey(DefaultWallType.MenQiang))
			{
				foreach (GaiaDrawingEnginee.Attachment.DoubleFaceAttachment item in wallDto.GetDoubleFaceAttachments())
				{
					if (item.Type == GaiaDrawingEnginee.Attachment.AttachmentType.Door)
					{
						result.Add(DefaultWallType.MenQiang, wallDto.GUID);
						menWallDto = wallDto;

						// Both neighbours in line: both are recorded as part of the door wall, the
						// wall beyond the longer one is far and the wall beyond the shorter one
						// near. Example: previous 300, next 100 → far is the wall before the
						// previous, near the wall after the next.
						if (wallDto.lastWallIsInLine() && wallDto.nextWallIsInLine())
						{
							GaiaDrawingEnginee.GaiaWall lastWallDto = wallDto.GetLastWall();
							GaiaDrawingEnginee.GaiaWall nextWallDto = wallDto.GetNextWall();
							linMenChuangWallDto = lastWallDto;
							linMenNextWallDto = nextWallDto;
							if (lastWallDto.GetWallRealDistance() > nextWallDto.GetWallRealDistance())
							{
								result.Add(DefaultWallType.LinMenQiang_LiMenYuan, lastWallDto.GetLastWall().GUID);
								result.Add(DefaultWallType.LinMenQiang_LiMenJin, nextWallDto.GetNextWall().GUID);
								linMenWallDto = nextWallDto.GetNextWall();
							}
							else
							{
								result.Add(DefaultWallType.LinMenQiang_LiMenYuan, nextWallDto.GetNextWall().GUID);
								result.Add(DefaultWallType.LinMenQiang_LiMenJin, lastWallDto.GetLastWall().GUID);
								linMenWallDto = lastWallDto.GetLastWall();
							}
						}
						else if (wallDto.lastWallIsInLine())
						{
							// Only the previous wall is in line: far is the wall before it, near
							// is the next wall.
							linMenChuangWallDto = wallDto.GetLastWall();
							result.Add(DefaultWallType.LinMenQiang_LiMenYuan, wallDto.GetLastWall().GetLastWall().GUID);
							result.Add(DefaultWallType.LinMenQiang_LiMenJin, wallDto.GetNextWall().GUID);
							linMenWallDto = wallDto.GetNextWall();
						}
						else if (wallDto.nextWallIsInLine())
						{
							linMenChuangWallDto = wallDto.GetNextWall();
							result.Add(DefaultWallType.LinMenQiang_LiMenYuan, wallDto.GetNextWall().GetNextWall().GUID);
							result.Add(DefaultWallType.LinMenQiang_LiMenJin, wallDto.GetLastWall().GUID);
							linMenWallDto = wallDto.GetLastWall();
						}
						else
						{
							// The offset is read from the face the door is attached to. Example:
							// wall 400, offset 250 → past the middle, so far is the previous wall
							// and near the next wall.
							bool pastMiddle = (item.AttachedWallFaceGUID == wallDto.GUID ? item.OffsetOfFaceWallLineStartingPoint : item.OffsetOfBackWallLineStartingPoint) > wallDto.GetWallRealDistance() / 2;
							result.Add(DefaultWallType.LinMenQiang_LiMenYuan, pastMiddle ? wallDto.GetLastWall().GUID : wallDto.GetNextWall().GUID);
							linMenWallDto = pastMiddle ? wallDto.GetNextWall() : wallDto.GetLastWall();
							result.Add(DefaultWallType.LinMenQiang_LiMenJin, linMenWallDto.GUID);
						}
						break;
					}
				}
			}

			// Window wall: first Window, BayWindow, LBayWindow or FrenchWindow attachment, with
			// the same neighbour rules; when neither neighbour is in line the neighbours are not
			// recorded and stay candidates for the longest wall.
			if (!result.ContainsKey(DefaultWallType.ChuangQiang))
			{
				foreach (GaiaDrawingEnginee.Attachment.DoubleFaceAttachment item in wallDto.GetDoubleFaceAttachments())
				{
					if (item.Type == GaiaDrawingEnginee.Attachment.AttachmentType.Window || item.Type == GaiaDrawingEnginee.Attachment.AttachmentType.BayWindow || item.Type == GaiaDrawingEnginee.Attachment.AttachmentType.LBayWindow || item.Type == GaiaDrawingEnginee.Attachment.AttachmentType.FrenchWindow)
					{
						isSetChuangWall = true;

						result.Add(DefaultWallType.ChuangQiang, wallDto.GUID);
						chuangWallDto = wallDto;

						if (wallDto.lastWallIsInLine() && wallDto.nextWallIsInLine())
						{
							GaiaDrawingEnginee.GaiaWall lastWallDto = wallDto.GetLastWall();
							GaiaDrawingEnginee.GaiaWall nextWallDto = wallDto.GetNextWall();
							linChuangQianWallDto = lastWallDto;
							linChuangWallDto = nextWallDto;
							if (lastWallDto.GetWallRealDistance() > nextWallDto.GetWallRealDistance())
							{
								result.Add(DefaultWallType.LinChuangQiang_LiChuangYuan, lastWallDto.GetLastWall().GUID);
								result.Add(DefaultWallType.LinChuangQiang_LiChuangJin, nextWallDto.GetNextWall().GUID);
							}
							else
							{
								result.Add(DefaultWallType.LinChuangQiang_LiChuangYuan, nextWallDto.GetNextWall().GUID);
								result.Add(DefaultWallType.LinChuangQiang_LiChuangJin, lastWallDto.GetLastWall().GUID);
							}
						}
						else if (wallDto.lastWallIsInLine())
						{
							linChuangQianWallDto = wallDto.GetLastWall();
							result.Add(DefaultWallType.LinChuangQiang_LiChuangYuan, wallDto.GetLastWall().GetLastWall().GUID);
							result.Add(DefaultWallType.LinChuangQiang_LiChuangJin, wallDto.GetNextWall().GUID);
						}
						else if (wallDto.nextWallIsInLine())
						{
							linChuangQianWallDto = wallDto.GetNextWall();
							result.Add(DefaultWallType.LinChuangQiang_LiChuangYuan, wallDto.GetNextWall().GetNextWall().GUID);
							result.Add(DefaultWallType.LinChuangQiang_LiChuangJin, wallDto.GetLastWall().GUID);
						}
						else
						{
							bool pastMiddle = (item.AttachedWallFaceGUID == wallDto.GUID ? item.OffsetOfFaceWallLineStartingPoint : item.OffsetOfBackWallLineStartingPoint) > wallDto.GetWallRealDistance() / 2;
							result.Add(DefaultWallType.LinChuangQiang_LiChuangYuan, pastMiddle ? wallDto.GetLastWall().GUID : wallDto.GetNextWall().GUID);
							result.Add(DefaultWallType.LinChuangQiang_LiChuangJin, pastMiddle ? wallDto.GetNextWall().GUID : wallDto.GetLastWall().GUID);
						}
						break;
					}
				}
			}
		}

		// Without a window, the first wall with a Pass attachment becomes ChuangQiang by the same
		// rules.
		if (!isSetChuangWall)
		{
			foreach (GaiaDrawingEnginee.GaiaWall wallDto in gaiaWalls)
			{
				if (result.ContainsKey(DefaultWallType.ChuangQiang))
					continue;
				isSetChuangWall = true;
				foreach (GaiaDrawingEnginee.Attachment.DoubleFaceAttachment item in wallDto.GetDoubleFaceAttachments())
				{
					if (item.Type == GaiaDrawingEnginee.Attachment.AttachmentType.Pass)
					{
						result.Add(DefaultWallType.ChuangQiang, wallDto.GUID);
						chuangWallDto = wallDto;

						if (wallDto.lastWallIsInLine() && wallDto.nextWallIsInLine())
						{
							GaiaDrawingEnginee.GaiaWall lastWallDto = wallDto.GetLastWall();
							GaiaDrawingEnginee.GaiaWall nextWallDto = wallDto.GetNextWall();
							linChuangQianWallDto = lastWallDto;
							linChuangWallDto = nextWallDto;
							if (lastWallDto.GetWallRealDistance() > nextWallDto.GetWallRealDistance())
							{
								result.Add(DefaultWallType.LinChuangQiang_LiChuangYuan, lastWallDto.GetLastWall().GUID);
								result.Add(DefaultWallType.LinChuangQiang_LiChuangJin, nextWallDto.GetNextWall().GUID);
							}
							else
							{
								result.Add(DefaultWallType.LinChuangQiang_LiChuangYuan, nextWallDto.GetNextWall().GUID);
								result.Add(DefaultWallType.LinChuangQiang_LiChuangJin, lastWallDto.GetLastWall().GUID);
							}
						}
						else if (wallDto.lastWallIsInLine())
						{
							linChuangQianWallDto = wallDto.GetLastWall();
							result.Add(DefaultWallType.LinChuangQiang_LiChuangYuan, wallDto.GetLastWall().GetLastWall().GUID);
							result.Add(DefaultWallType.LinChuangQiang_LiChuangJin, wallDto.GetNextWall().GUID);
						}
						else if (wallDto.nextWallIsInLine())
						{
							linChuangQianWallDto = wallDto.GetNextWall();
							result.Add(DefaultWallType.LinChuangQiang_LiChuangYuan, wallDto.GetNextWall().GetNextWall().GUID);
							result.Add(DefaultWallType.LinChuangQiang_LiChuangJin, wallDto.GetLastWall().GUID);
						}
						else
						{
							bool pastMiddle = (item.AttachedWallFaceGUID == wallDto.GUID ? item.OffsetOfFaceWallLineStartingPoint : item.OffsetOfBackWallLineStartingPoint) > wallDto.GetWallRealDistance() / 2;
							result.Add(DefaultWallType.LinChuangQiang_LiChuangYuan, pastMiddle ? wallDto.GetLastWall().GUID : wallDto.GetNextWall().GUID);
							result.Add(DefaultWallType.LinChuangQiang_LiChuangJin, pastMiddle ? wallDto.GetNextWall().GUID : wallDto.GetLastWall().GUID);
						}
						break;
					}
				}
			}
		}


		// The longest-wall pick leaves out the door and window walls and every neighbour recorded
		// above; lengths come from GetWallRealDistance.
		Dictionary<string, float> disDic = new Dictionary<string, float>();

		//排除窗戶 門的墻後,  最長的墻
		foreach (GaiaDrawingEnginee.GaiaWall wallDto in gaiaWalls)
		{
			if (menWallDto != null && wallDto.GUID == menWallDto.GUID)
				continue;

			if (chuangWallDto != null && wallDto.GUID == chuangWallDto.GUID)
				continue;

			if (linMenChuangWallDto != null && wallDto.GUID == linMenChuangWallDto.GUID)
				continue;

			if (linMenNextWallDto != null && wallDto.GUID == linMenNextWallDto.GUID)
				continue;

			if (linChuangQianWallDto != null && wallDto.GUID == linChuangQianWallDto.GUID)
				continue;

			if (linMenWallDto != null && wallDto.GUID == linMenWallDto.GUID)
				continue;

			if (linChuangWallDto != null && wallDto.GUID == linChuangWallDto.GUID)
				continue;

			disDic.Add(wallDto.GUID, wallDto.GetWallRealDistance());
		}


		if (disDic.Keys.Count > 0)
		{
			string maxWallGUID = disDic.OrderByDescending(p => p.Value).ToDictionary(p => p.Key, o => o.Value).FirstOrDefault().Key;
			result.Add(DefaultWallType.ZuiChangQiang, maxWallGUID);
		}


		return result;
	}

	//延长物体到墙体  及之内
	protected Vector2 GetStartPointExtendPointInRoom(Vector2 startPoint, Vector2 endPoint, float extendNum, float wallThickness)
	{
		//因为设置墙线到起始点时扣除了半个墙面，所以添加物体到里面的时候要加回来
		if (ShareMethods.currentProgramData.ProviderVersion == 1)
		{
			extendNum += wallThickness;
		}

		Vector2 result = Vector2.zero;
		// GetLineExtendPoint gives two candidate points; the first not reported outside
		// curRoomPoints is returned, and Vector2.zero when both are.
		Vector2[] exV2s = DrawRoomScript.drawRoomScript.shareMathD.GetLineExtendPoint(startPoint, endPoint, extendNum);
		Vector2 exV1 = exV2s[0];
		Vector2 exV2 = exV2s[1];

		if (!ShareMethods.isInPolygonOuterByVecs(curRoomPoints, exV1))
		{
			result = exV1;
		}
		else if (!ShareMethods.isInPolygonOuterByVecs(curRoomPoints, exV2))
		{
			result = exV2;
		}
		return result;
	}

	/// <summary>
	/// Reports whether a rectangle of length×width (realSize units divided by 10) around addPoint,
	/// turned by angel degrees, overlaps any live target-room product other than decoration sorts.
	/// Overlap is reported when any corner of either rectangle is not reported outside the other;
	/// the scan stops at the first hit.
	/// </summary>
	protected bool CheckNewProductIsOverlap(Vector2 addPoint, float angel, float length, float width)
	{
		bool isOverlap = false;

		// 0.0174532926 is π/180, turning degrees into radians.
		List<Vector2> addBoardPoint = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex((length) / 10, (width) / 10, addPoint, angel * 0.0174532926f);

		foreach (string itemProGUID in mAddRoomDto.RoomProductDtoGUIDList)
		{
			RoomProductDto mRoomPro = ShareMethods.GetProductDataByGUID(itemProGUID);

			if (mRoomPro == null || mRoomPro.DeleteStatus == 1)
				continue;

			// The catalogue entry is looked up by the room product's categoryID and must exist,
			// since its proSort is read.
			Products mPro = getProductsFromAllProsByCategoryID(mRoomPro.categoryID);

			if (mPro.proSort == ProduceSortList.defaultShiPinID || mPro.proSort == ProduceSortList.default3DWallParentID)
				continue;

			int mLength = 0;
			int mWidth = 0;
			int.TryParse(mRoomPro.realSize.Split('_')[0], out mLength);
			int.TryParse(mRoomPro.realSize.Split('_')[1], out mWidth);

			Vector2 mPoint = new Vector2(float.Parse(mRoomPro.coordinate.Split('_')[0]), float.Parse(mRoomPro.coordinate.Split('_')[1]));
			// mLength / 10 is integer division before the float cast, so 455 gives 45.
			List<Vector2> interProBoardPoint = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex((float)(mLength / 10), (float)(mWidth / 10), mPoint, 0.0174532926f * (float)mRoomPro.angle);


			foreach (Vector2 item in addBoardPoint)
			{
				if (!ShareMethods.isInPolygonOuterByVecs(interProBoardPoint, item))
				{
					isOverlap = true;
					break;
				}
			}

			foreach (Vector2 item in interProBoardPoint)
			{
				if (!ShareMethods.isInPolygonOuterByVecs(addBoardPoint, item))
				{
					isOverlap = true;
					break;
				}
			}

			if (isOverlap)
			{
				break;
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage("CheckNewProductIsOverlap isOverlap = " + isOverlap.ToString(), false);
		return isOverlap;
	}

	//找用户手动点击添加电视柜时附近是否有电视墙 以添加石膏线
	public void lookupNearbyMoldingWallWide(RoomProductDto defMainPro, RoomProductDto mainPro, out int Wide)
	{
		Wide = 0;
		Vector2 defMainVec2 = new Vector2(float.Parse(defMainPro.coordinate.Split('_')[0]), float.Parse(defMainPro.coordinate.Split('_')[1]));
		foreach (RoomProductDto itemProDto in getAllDefShiPinPro())
		{
			if (createdShiPinGUID.Contains(itemProDto.gUID))
				continue; //創建過的商品ID
			Vector2 v2 = new Vector2(float.Parse(itemProDto.coordinate.Split('_')[0]), float.Parse(itemProDto.coordinate.Split('_')[1]));
			float dis = Vector2.Distance(v2, defMainVec2);
			// Same copy as createMainProAroundShiPin with a fixed distance of 500 and no productID
			// exclusion.
			if (dis < 500)
			{
				createMainProAroundShiPinData(defMainPro, mainPro, itemProDto);
			}
		}
	}

	/// <summary>
	/// Source GUIDs already copied, plus the GUIDs of wall-attached copies; accessory scans skip
	/// any GUID in it. It lives as long as the builder.
	/// </summary>
	private List<string> createdShiPinGUID = new List<string>();

}
