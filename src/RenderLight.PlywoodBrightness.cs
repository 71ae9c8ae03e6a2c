/*
 * Builds ceiling light data for one room and supplies brightness figures for it. It averages a
 * texture's colour channels into a brightness level and derives lamp intensities from room and
 * floor areas. It spaces a row of rectangular ceiling panels along the room's longer extent and
 * creates spot lights above low products. It also creates panels for products in categories 3305
 * and 10110. Every light that survives its checks is added to roomDto.addLightList and has
 * saveDefJsonStr called, so callers read results from the room. Placement reads the shared
 * ShareMethods state, allWallDic and the current program's product list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dest.Math;
using System;

public partial class RenderLight : MonoBehaviour

{
    //获取亮度值
    static float GetLightlevelByTexture(Texture2D texture)
    {
        // Running sums of each channel over every pixel; they become per-channel means below.
        float tmpR = 0;
        float tmpG = 0;
        float tmpB = 0;
        int w = texture.width;
        int h = texture.height;
        Color[] arr = new Color[w * h];
        // Stays false on every device type except iPad and None, so other devices read the source
        // texture directly.
        bool canconvert = false;
        //iPad平台平台需要特殊处理下支持所有贴图格式
        if (ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.None)
        {
            // On iPad or None, formats outside this list are drawn into an RGBA32 copy
            // before pixels are read. Other devices always read the texture directly.
            if (texture.format == TextureFormat.ARGB32 ||
                texture.format == TextureFormat.RGBA32 ||
                texture.format == TextureFormat.BGRA32 ||
                texture.format == TextureFormat.RGB24 ||
                texture.format == TextureFormat.Alpha8 ||
                texture.format == TextureFormat.DXT1 ||
                texture.format == TextureFormat.DXT5)
            {
                canconvert = false;
            }
            else
            {
                canconvert = true;
            }
        }
        if (canconvert)
        {
            // Conversion path: the texture is blitted into a temporary RenderTexture and read back
            // into an RGBA32 copy, so GetPixel works whatever the source format.
            var tmpTextureConvert = new Texture2D(texture.width, texture.height, TextureFormat.RGBA32, false);
            RenderTexture tmpRT = RenderTexture.GetTemporary(w, h, 0);
            Graphics.Blit(texture, tmpRT);
            // ReadPixels reads from RenderTexture.active, so the temporary target must be made
            // active first, and the previous target is restored afterwards so other rendering is
            // unaffected.
            RenderTexture prevRT = RenderTexture.active;
            RenderTexture.active = tmpRT;
            tmpTextureConvert.ReadPixels(new Rect(0, 0, w, h), 0, 0);
            RenderTexture.active = prevRT;
            RenderTexture.ReleaseTemporary(tmpRT);
            tmpTextureConvert.Apply();

            // Each pixel goes into arr at i * h + j (column-major) and is added to the channel
            // sums.
            for (int i = 0; i < w; i++)
            {
                for (int j = 0; j < h; j++)
                {
                    arr[i * h + j] = tmpTextureConvert.GetPixel(i, j);
                    tmpR += arr[i * h + j].r;
                    tmpG += arr[i * h + j].g;
                    tmpB += arr[i * h + j].b;
                }
            }
            // Per-channel means; for a 2x2 texture with red values 1, 1, 0, 0, tmpR becomes 2 / 4
            // = 0.5.
            tmpR /= w * h;
            tmpG /= w * h;
            tmpB /= w * h;
            // The level is the brightest mean channel, not a weighted luminance; means of (0.2,
            // 0.6, 0.4) give 0.6.
            float lv1 = Mathf.Max(Mathf.Max(tmpR,tmpG),tmpB) ;
            // Unity textures are not freed by garbage collection, so the copy is destroyed
            // explicitly before returning.
            DestroyImmediate(tmpTextureConvert);
            tmpTextureConvert = null;
            return lv1;
        }
        else
        {
            // Direct path: GetPixel needs the source texture to be CPU-readable.
            for (int i = 0; i < w; i++)
            {
                for (int j = 0; j < h; j++)
                {
                    arr[i * h + j] = texture.GetPixel(i, j);
                    tmpR += arr[i * h + j].r;
                    tmpG += arr[i * h + j].g;
                    tmpB += arr[i * h + j].b;
                }
            }
            tmpR /= w * h;
            tmpG /= w * h;
            tmpB /= w * h;
            return Mathf.Max(Mathf.Max(tmpR, tmpG), tmpB);
        }
    }



    /// <summary>
    /// Intensity for the Real package's ceiling panels, computed from E, floor area, panel
    /// footprint and panel count. Example: allarea 20, width 400, length 500, panel 0.5 by 2, 3
    /// panels, E 1 give beishu 1.0, factor 0.65, floor 20, 20 / 0.65 = 30.77, count raised to 4,
    /// 30.77 / (4 * 1) = 7.69, which lies inside the clamp.
    /// </summary>
    static float Setbrightness_Real(float allarea, float width, float length, float lightwidth, float lightlength, float lightNum,float E)
    {
        float beishu = 0.7f + E * 0.3f;
        // At allarea of about 1.43 or less this factor is zero or negative, so the result ends at
        // one of the clamp bounds below.
        float tmplightBeilv = 0.7f -1 / allarea;
        float tmpFloorAera = width * length / 10000;
        float floorNum = E * tmpFloorAera/ (beishu * tmplightBeilv); 
        float lumAera = lightwidth * lightlength;
        // Counts below 4 are treated as 4, so one to three panels share the same per-panel
        // intensity.
        lightNum = lightNum < 4 ? 4 : lightNum;
        floorNum = floorNum / (lightNum * lumAera);
        // The result is clamped to the range 0.3 to 10.
        floorNum = floorNum < 0.3f ? 0.3f : floorNum;
        floorNum = floorNum > 10f ? 10f : floorNum;
        return floorNum;
    }
    // 设置强度
    static int SetBrightness_balance(float area, float allarea)
    {
        // Starts at 30 with a reference area of 100. Example: area 150 gives 30 - 5 = 25. Area 50
        // with allarea 200 gives 30 - (int)2.5 = 28. Area 40 with allarea 80 gives 30 + 3 = 33.
        int brightness = 30;
        float refArea = 100;
        if (area > refArea)
        {
            // The int cast truncates toward zero, so reductions under 1 are dropped.
            brightness -= (int)((area - refArea) * 0.1f);
        }
        else if (allarea > refArea)
        {
            // A small room inside a large total area is reduced in proportion to its share of the
            // excess over 100.
            brightness -= (int)((area / allarea * (allarea - refArea)) * 0.1f);
        }
        else
        {
            brightness += (int)((refArea - area) * 0.05f);
        }
        // Clamps to 20 to 40; a value of exactly 20 also returns 20.
        brightness = brightness > 20 ? brightness < 40 ? brightness : 40 : 20;
        return brightness;
    }
    
    // old
    static float SetBrightnessOld(float area, float allarea, float brightness)
    {
        // 25 is the pivot area. Bounds are half and double the input brightness, rounded up; 30
        // gives 15 to 60.
        float a = 25;
        int minBrightness = Mathf.CeilToInt(brightness * 0.5f);
        int maxBrightness = Mathf.CeilToInt(brightness * 2);
        if (area > a)
        {
            // Large rooms lose 0.1 per unit over 25; area 45 with brightness 30 gives 28.
            brightness = Mathf.RoundToInt(brightness + (a - area) * 0.1f);
        }
        else if (area / allarea > 0.8f)
        {
            // A room taking more than 80 percent of allarea gains 0.2 per unit under 25; area 20
            // of 24 gives 30 + 1 = 31.
            brightness = Mathf.RoundToInt(brightness + (a - area) * 0.2f);
        }
        else
        {
            // Areas below 10 are raised to 10, so this branch lowers brightness by at most (25 -
            // 10) * 0.2 = 3.
            if (area < 10)
                area = 10;
            brightness = Mathf.RoundToInt(brightness - (a - area) * 0.2f);
        }
        brightness = brightness < minBrightness ? minBrightness : brightness > maxBrightness ? maxBrightness : brightness;
        return brightness;
    }
    
    //根据房间长宽计算灯带，平均分布，有序点的按有序点布置，无有序点以多边形布置
	static List<LightDto> calculationCeilLight_PlywoodOrPaint(RoomDto roomDto, Vector2 centerV2, float width, float length, float brightness, float E, float allarea, float marginFloor, List<Vector2> orderDotsList, RenderLightPackage lightPackage, Dictionary<string, RoomProductDto> allRoomProDic)
    {
        //计算是否布置双排灯
        float tmpbuildy = (length / ShareMethods.exceptNum) - 1.5f;
        // Each extent is converted to exceptNum units and reduced by a 1.5 margin; this is the
        // span available for panels.
        float tmpbuildx = (width / ShareMethods.exceptNum) - 1.5f;
        if (tmpbuildy < 0)
        {
            tmpbuildx = 0;
        }
        // A negative x span is raised to 0.
        if (tmpbuildx < 0)
        {
            tmpbuildx = 0;
        }
        float jiange = 1.5f;
        float tmpMain = 0;
        float tmpSub = 0;
        float tmpSubv3 = 0.5f;
        bool isxmain = true;
        // The larger span becomes the main axis along which panels repeat; the smaller one becomes
        // each panel's length.
        if (tmpbuildy > tmpbuildx)
        {
            tmpMain = tmpbuildy;
            tmpSub = tmpbuildx;
        }
        else
        {
            tmpMain = tmpbuildx;
            tmpSub = tmpbuildy;
            isxmain = false;
        }
        // Panels are at least 0.5 long; tmpSubv3 (0.5) is passed as each panel's width.
        if (tmpSub < 0.5f)
            tmpSub = 0.5f;
        // Real uses a fixed spacing of 1. Otherwise spacing grows with the main span, and a
        // spacing of 0 (span 2 or less) yields a single centred panel.
        if (lightPackage == RenderLightPackage.Real)
        {
            jiange = 1f;
        }
        else
        {
            if (tmpMain <= 2f)
            {
                jiange = 0f;
            }
            else if (tmpMain <= 5f)
            {
                jiange = 1.5f;
            }
            else if (tmpMain <= 10f)
            {
                jiange = 2.5f;
            }
            else
            {
                jiange = 3f;
            }
        }
        float venterD = 0f;
        int lightNum = 1;
        int venter = 0;
        // Gaps start at floor(span / spacing) over the span minus 0.5, with one gap added when
        // that leaves them wider than the spacing. Example: span 4 and spacing 1.5 give 2 gaps of
        // 1.75, then 3 gaps of 1.1667, so 4 panels. A span below the spacing gives 0 gaps first;
        // dividing by zero then yields infinity, so one gap is added, unless the span is 0.5 or
        // less.
        if (jiange > 0)
        {
            venter = Mathf.FloorToInt(tmpMain / jiange);
            venterD = (tmpMain - tmpSubv3) / venter;
            if (venterD > jiange)
            {
                venter += 1;
               venterD = (tmpMain - tmpSubv3) /venter;
            }
        }
        // One more panel than gaps.
        lightNum = venter + 1;

        // Panels are rotated 90 degrees when they repeat along x.
        float tmpAngle = 0;
        if (isxmain)
        {
            tmpAngle = 90;
        }
        List<LightDto> lightDtoList = new List<LightDto>();
        // lightDistribution is 0.7 for Real and 0 for the other packages.
        double tmpDistribution = lightPackage == RenderLightPackage.Real ? 0.7 : 0;
        if(lightPackage == RenderLightPackage.Real)
        {
            // For Real, the caller's brightness is replaced by the value Setbrightness_Real gives
            // for this panel size and count.
            brightness = Setbrightness_Real(allarea, width, length, tmpSubv3, tmpSub, lightNum, E);
        }
        if (lightNum == 1)
        {
            // Returns null when any corner of the panel falls outside the room, and then nothing
            // is added.
            LightDto ldto = createCeilLightDto_PlywoodOrPaint(roomDto, centerV2, tmpSubv3, tmpSub, brightness, tmpDistribution, marginFloor, tmpAngle, orderDotsList, allRoomProDic);
            if (ldto != null)
            {
                if (lightPackage == RenderLightPackage.Real)
                {
                    // This flag change happens after createCeilLightDto_PlywoodOrPaint has already
                    // added the light to the room and called saveDefJsonStr.
                    ldto.closeAffectSpecualr = false;
                }
                lightDtoList.Add(ldto);
            }
        }
        else
        {
            Vector2 startV = centerV2;
            if (isxmain)
            {
                // The start point sits half the main span before the centre; panels then step by
                // venterD. Span 4 with 3 gaps of 1.1667 covers 3.5, running from -2 to +1.5 in
                // exceptNum units around the centre.
                startV = new Vector2(centerV2.x - tmpMain / 2f * ShareMethods.exceptNum, centerV2.y);
            }
            else
            {
                startV = new Vector2(centerV2.x, centerV2.y + tmpMain / 2f * ShareMethods.exceptNum);
            }
            for (int i = 0; i < lightNum; i++)
            {
                Vector2 tmpv2 = startV;
                if (isxmain)
                {
                    // Along x the positions increase; along y they decrease from the top end.
                    tmpv2 = new Vector2(startV.x + i * venterD * ShareMethods.exceptNum, startV.y);
                }
                else
                {
                    tmpv2 = new Vector2(startV.x, startV.y - i * venterD * ShareMethods.exceptNum);
                }
                LightDto ldto = createCeilLightDto_PlywoodOrPaint(roomDto, tmpv2, tmpSubv3, tmpSub, brightness, tmpDistribution, marginFloor, tmpAngle, orderDotsList, allRoomProDic);
                if (ldto != null)
                {
                    if (lightPackage == RenderLightPackage.Real)
                    {
                        ldto.closeAffectSpecualr = false;
                    }
                    lightDtoList.Add(ldto);
                }
            }

        }
        return lightDtoList;
    }

    //generate 
    static LightDto createCeilLightDto_PlywoodOrPaint(RoomDto roomDto, Vector2 centerV2, float width, float length, float brightness, double lightDistribution, float marginFloor, float angle, List<Vector2> orderDotsList, Dictionary<string, RoomProductDto> allRoomProDic)
    {
        LightDto ldto = null;
        // The four corners of the panel rectangle, rotated by angle around centerV2; length is
        // passed first.
        List<Vector2> tmpRoomPV2 = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(length * ShareMethods.exceptNum, width * ShareMethods.exceptNum, centerV2, Mathf.Deg2Rad * angle);
        Polygon2 poly1 = new Polygon2(4);
        // Without exactly four corners no light is made and null is returned.
        if (tmpRoomPV2.Count == 4)
        {
            bool tmpisDist2pInW1d5 = false;
            // When ordered points are given, the corners are tested against that polygon;
            // otherwise they are tested against the room's walls in allWallDic. One failing corner
            // rejects the panel.
            if (orderDotsList != null)
            {
                if (
                    !ShareMethods.isInPolygonOuterByVecs(orderDotsList, tmpRoomPV2[0]) &&
                    !ShareMethods.isInPolygonOuterByVecs(orderDotsList, tmpRoomPV2[1]) &&
                    !ShareMethods.isInPolygonOuterByVecs(orderDotsList, tmpRoomPV2[2]) &&
                    !ShareMethods.isInPolygonOuterByVecs(orderDotsList, tmpRoomPV2[3])
                   )
                {
                    tmpisDist2pInW1d5 = true;
                }
            }
            else
            {
                //是否在墙外面
                if (
                    !ShareMethods.TriangleInPolygonOuterOther_lantavia(roomDto.WallGUIDList, tmpRoomPV2[0], allWallDic) &&
                    !ShareMethods.TriangleInPolygonOuterOther_lantavia(roomDto.WallGUIDList, tmpRoomPV2[1], allWallDic) &&
                    !ShareMethods.TriangleInPolygonOuterOther_lantavia(roomDto.WallGUIDList, tmpRoomPV2[2], allWallDic) &&
                    !ShareMethods.TriangleInPolygonOuterOther_lantavia(roomDto.WallGUIDList, tmpRoomPV2[3], allWallDic)
                   )
                {
                    tmpisDist2pInW1d5 = true;
                }
            }
            
            
            if (tmpisDist2pInW1d5)
            {
                // Corners are stored in reverse order. The overlap test further down needs both
                // polygons counter-clockwise, so with any other resulting order no product is
                // excluded by overlap.
                poly1[0] = tmpRoomPV2[3];
                poly1[1] = tmpRoomPV2[2];
                poly1[2] = tmpRoomPV2[1];
                poly1[3] = tmpRoomPV2[0];
                poly1.UpdateEdges();
                ldto = ShareMethods.createDefaultWindowLight(90);
                ldto.closeAffectSpecualr = true;
                ldto.color = "255_241_230";
                ldto.angleX = 0;
                ldto.productGUID = System.Guid.NewGuid().ToString();
                ldto.angle = angle;
                // Size is "length_width" in scaled units, each truncated to an int.
                ldto.size = ((int)(length * ShareMethods.exceptNum * ShareMethods.currentProgramData.Scale)).ToString() + "_" + ((int)(width * ShareMethods.exceptNum * ShareMethods.currentProgramData.Scale)).ToString();
                ldto.coordinate = centerV2.x.ToString() + "_" + centerV2.y.ToString();
                ldto.marginFloor = marginFloor;
                ldto.brightness = brightness;
                ldto.excludeList = new List<string>();
                ldto.lightDistribution = lightDistribution;
                // Fills excludeList from the room's products. Entries missing from allRoomProDic,
                // marked deleted, or in categories 7333 or 22300 are skipped. Categories 3305 and
                // 10110 are always excluded. Any other product is excluded only if its top reaches
                // the panel's marginFloor and its footprint overlaps the panel.
                foreach (var cururpguid in roomDto.RoomProductDtoGUIDList)
                {
                    RoomProductDto pro = null;
                    if (allRoomProDic.ContainsKey(cururpguid))
                    {
                        pro = allRoomProDic[cururpguid];
                    }
                    if (pro != null && pro.DeleteStatus != 1 && pro.categoryID != 7333 && pro.categoryID != 22300)
                    {
                        if (pro.categoryID == 3305 || pro.categoryID == 10110)
                        {
                            ldto.excludeList.Add(pro.gUID);
                        }
                        else if (pro._tempProHeight + pro.marginFloor * ShareMethods.currentProgramData.Scale >= ldto.marginFloor)
                        {
                            // The product footprint is divided by furnitureScale and rotated by
                            // the product's own angle.
                            List<Vector2> tmpproPV2 = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(pro._tempProlength / ShareMethods.furnitureScale, pro._tempProWidth / ShareMethods.furnitureScale, new Vector2(pro._tempX, pro._tempY), Mathf.Deg2Rad * (float)pro.angle);
                            if (tmpRoomPV2.Count == 4 && tmpproPV2.Count == 4)
                            {
                                Polygon2 poly2 = new Polygon2(4);
                                poly2[0] = tmpproPV2[3];
                                poly2[1] = tmpproPV2[2];
                                poly2[2] = tmpproPV2[1];
                                poly2[3] = tmpproPV2[0];
                                poly2.UpdateEdges();
                                Orientations po1o;
                                bool IsConvex1 = poly1.IsConvex(out po1o);
                                Orientations po2o;
                                bool IsConvex2 = poly2.IsConvex(out po2o);
                                // Exclusion needs both polygons convex and counter-clockwise as
                                // well as an actual intersection.
                                if ((IsConvex1 && IsConvex2) && (po1o == Orientations.CounterClockwise && po2o == Orientations.CounterClockwise) && Intersection.TestConvexPolygon2ConvexPolygon2(poly1, poly2))
                                {
                                    ldto.excludeList.Add(pro.gUID);
                                }
                            }
                        }
                    }
                }
                // The light goes into roomDto.addLightList here, and the caller also adds it to
                // the list it returns.
                roomDto.addLightList.Add(ldto);
                ldto.saveDefJsonStr();
            }
        }
        return ldto;
    }

	/// <summary>
	/// Creates spot lights above low products in the room for the Real package. Lights closer than
	/// 50 to an earlier light are dropped, each light's brightness falls with the number of lights
	/// within 200, and lights within 50 of any wall are discarded.
	/// </summary>
	static void createProLight_Real(RoomDto roomDto, float E)
	{
		//默认3米
		float tmpLdMarginFloor = ShareMethods.returnRoomHeight(roomDto) * 1000 - 50;
		// Panel height defaults to room height * 1000 - 50. The tallest product in category 7333
		// or 22300 replaces it with that product's marginFloor * Scale minus its height minus 50;
		// for example, 2800 and 200 give 2550.
		float tmpMaxProductHeight = 0f;
		foreach (var item in roomDto.RoomProductDtoGUIDList)
		{
			RoomProductDto tempP = ShareMethods.GetProductDataByGUID(item);
			if (tempP != null && tempP.DeleteStatus != 1)
			{
				if (tempP.categoryID == 7333 || tempP.categoryID == 22300)
				{
					float tmpX = 0f;
					float tmpY = 0f;
					float tmpZ = 0f;
					string[] gArray = tempP.realSize.Split('_');
					// realSize must be three parseable "_"-separated numbers; the third is the
					// height.
					if (gArray.Length == 3 && float.TryParse(gArray[0], out tmpX) && float.TryParse(gArray[1], out tmpY) && float.TryParse(gArray[2], out tmpZ) && tmpZ > tmpMaxProductHeight)
					{
						tmpMaxProductHeight = tmpZ;
						tmpLdMarginFloor = (float)(tempP.marginFloor * ShareMethods.currentProgramData.Scale - tmpZ - 50);
					}
				}
			}
		}
		List<RealProLight> tmplightdtolist = new List<RealProLight>();
		foreach (var item in ShareMethods.currentProgramData.RoomProductDtoList)
		{
			if (item != null && item.DeleteStatus != 1)
			{
				// Products for which isOnlyCreateIn3D returns true, and the listed categories, get
				// no spot light.
				if (ShareMethods.shareMethods.isOnlyCreateIn3D(item.categoryID) || item.categoryID == 3219 || item.categoryID == 3306 || item.categoryID == 7360 || item.categoryID == 3220 || item.categoryID == 3235 || item.categoryID == 3085 || item.categoryID == 3090 || item.categoryID == 3180 || item.categoryID == 3175 || item.categoryID == 9046 || item.categoryID == 3405 || item.categoryID == 9034 || item.categoryID == 3307)
					continue;
				string[] tmpc = item.coordinate.Split('_');
				string roomguid = "";
				HouseGroupProduct group = null;
				HouseGroupProduct tempG = null;
				// Grouped products are placed by their top-level group's coordinate, and the
				// resolved room GUID is written back to both groups. An ungrouped product uses its
				// own RoomDtoGuid when that matches, otherwise it is located by its coordinate.
				// float.Parse throws on a malformed coordinate.
				GroupController.Instance.GetProductInGroupAndLevel1Group(item.gUID, out group, out tempG);
				if (group != null && tempG != null)
				{
					string[] tgstr = tempG.coordinate.Split('_');
					roomguid = ShareMethods.GetLoactionInRoomInside(new Vector2(float.Parse(tgstr[0]), float.Parse(tgstr[1])));
					tempG.RoomDtoGUID = roomguid;
					group.RoomDtoGUID = roomguid;
				}
				else
				{
					if (item.RoomDtoGuid == roomDto.gUID)
					{
						roomguid = item.RoomDtoGuid;
					}
					else
					{
						roomguid = ShareMethods.GetLoactionInRoomInside(new Vector2(float.Parse(tmpc[0]), float.Parse(tmpc[1])));
					}
				}
				if (roomguid == roomDto.gUID)
				{
					string[] tmpr = item.realSize.Split('_');
					string[] tmpcr = item.coordinate.Split('_');
					float tmpX = 0f;
					float tmpY = 0f;
					float tmpZ = 0f;
					float realx = 0f;
					float realy = 0f;
					// Only products whose top, marginFloor plus height, is at most 1700 get
					// lights.
					if (float.TryParse(tmpr[0], out tmpX) && float.TryParse(tmpr[1], out tmpY) && float.TryParse(tmpr[2], out tmpZ) && float.TryParse(tmpcr[0], out realx) && float.TryParse(tmpcr[1], out realy) && item.marginFloor + tmpZ <= 1700)
					{
						// Footprints under 1000 on both axes get a single light at the product
						// position; a grouped product uses its GameObject's position in
						// houseAnchor-local space.
						if (tmpY < 1000 && tmpX < 1000)
						{
							if (group != null && tempG != null)
							{
								GameObject go = ShareMethods.GetProductGObj(item.gUID);
								if (go != null)
								{
									Vector3 p = new Vector3(0, 0, 0);
									p = GlobalObject.houseAnchor.transform.InverseTransformPoint(go.transform.position);
									realx = p.x;
									realy = p.y;
								}
							}
							LightDto ldto = ShareMethods.createDefaultSheDeng(tmpLdMarginFloor);
							ldto.lightType = "128";
							ldto.color = "255_241_230";
							ldto.angleX = 0;
							ldto.angle = 0;
							ldto.productGUID = item.gUID;
							ldto.coordinate = realx.ToString() + "_" + realy.ToString();
							RealProLight tmpl = new RealProLight() { lightdto = ldto, vec = new Vector2(realx, realy) };
							bool isEnough = false;
							// Scans from newest to oldest. Any light within 50 drops the new one.
							// Each light within 200 gains 1 in rangeNum, while the new light's
							// rangeNum is set to 1 however many neighbours it has. Increments made
							// before a drop are kept.
							for (int i = tmplightdtolist.Count - 1; i >= 0; i--)
							{
								if (Vector2.Distance(tmpl.vec, tmplightdtolist[i].vec) < 50f)
								{
									isEnough = true;
									break;
								}
								else if (Vector2.Distance(tmpl.vec, tmplightdtolist[i].vec) < 200f)
								{
									tmpl.rangeNum = 1;
									tmplightdtolist[i].rangeNum++;
								}
							}
							if (!isEnough)
							{
								tmplightdtolist.Add(tmpl);
							}
						}
						else
						{
							// Products 1000 or more deep get two lights at the ends of their
							// BoxCollider along local y; if both sides are 1000 or more, this
							// branch and the x branch below both run, giving four.
							if (tmpY >= 1000)
							{
								GameObject go = ShareMethods.GetProductGObj(item.gUID);
								if (go != null)
								{
									Vector3 p = GlobalObject.houseAnchor.transform.InverseTransformPoint(go.transform.position);
									BoxCollider collider = go.transform.GetComponent<BoxCollider>();
									// Ends are the collider centre plus or minus half its y size,
									// taken to world space and then into houseAnchor-local space.
									Vector3 ltop = GlobalObject.houseAnchor.transform.InverseTransformPoint(go.transform.TransformPoint(collider.center - new Vector3(0, collider.size.y, 0) * 0.5f));
									Vector3 rtop = GlobalObject.houseAnchor.transform.InverseTransformPoint(go.transform.TransformPoint(collider.center + new Vector3(0, collider.size.y, 0) * 0.5f));
									//内照明
									LightDto ldtoltop = ShareMethods.createDefaultSheDeng(tmpLdMarginFloor);
									ldtoltop.lightType = "128";
									ldtoltop.color = "255_241_230";
									ldtoltop.angleX = 0;
									ldtoltop.angle = 0;
									ldtoltop.productGUID = item.gUID;
									ldtoltop.coordinate = ltop.x.ToString() + "_" + ltop.y.ToString();
									RealProLight tmpltop = new RealProLight() { lightdto = ldtoltop, vec = new Vector2(ltop.x, ltop.y) };
									bool isEnough = false;
									for (int i = tmplightdtolist.Count - 1; i >= 0; i--)
									{
										if (Vector2.Distance(tmpltop.vec, tmplightdtolist[i].vec) < 50f)
										{
											isEnough = true;
											break;
										}
										else if (Vector2.Distance(tmpltop.vec, tmplightdtolist[i].vec) < 200f)
										{
											tmpltop.rangeNum = 1;
											tmplightdtolist[i].rangeNum++;
										}
									}
									if (!isEnough)
									{
										tmplightdtolist.Add(tmpltop);
									}
									LightDto ldtorbottom = ShareMethods.createDefaultSheDeng(tmpLdMarginFloor);
									ldtorbottom.lightType = "128";
									ldtorbottom.color = "255_241_230";
									ldtorbottom.angleX = 0;
									ldtorbottom.angle = 0;
									ldtorbottom.productGUID = item.gUID;
									ldtorbottom.coordinate = rtop.x.ToString() + "_" + rtop.y.ToString();
									RealProLight tmpltorbottom = new RealProLight() { lightdto = ldtorbottom, vec = new Vector2(rtop.x, rtop.y) };
									isEnough = false;
									for (int i = tmplightdtolist.Count - 1; i >= 0; i--)
									{
										if (Vector2.Distance(tmpltorbottom.vec, tmplightdtolist[i].vec) < 50f)
										{
											isEnough = true;
											break;
										}
										else if (Vector2.Distance(tmpltorbottom.vec, tmplightdtolist[i].vec) < 200f)
										{
											tmpltorbottom.rangeNum = 1;
											tmplightdtolist[i].rangeNum++;
										}
									}
									if (!isEnough)
									{
										tmplightdtolist.Add(tmpltorbottom);
									}

								}
							}
							// Products 1000 or more wide get two lights at the collider's x ends,
							// deduplicated the same way.
							if (tmpX >= 1000)
							{
								GameObject go = ShareMethods.GetProductGObj(item.gUID);
								if (go != null)
								{
									Vector3 p = GlobalObject.houseAnchor.transform.InverseTransformPoint(go.transform.position);
									BoxCollider collider = go.transform.GetComponent<BoxCollider>();
									Vector3 lfend = GlobalObject.houseAnchor.transform.InverseTransformPoint(go.transform.TransformPoint(collider.center - new Vector3(collider.size.x, 0, 0) * 0.5f));
									Vector3 rfend = GlobalObject.houseAnchor.transform.InverseTransformPoint(go.transform.TransformPoint(collider.center + new Vector3(collider.size.x, 0, 0) * 0.5f));
									LightDto ldtolbottom = ShareMethods.createDefaultSheDeng(tmpLdMarginFloor);
									ldtolbottom.lightType = "128";
									ldtolbottom.color = "255_241_230";
									ldtolbottom.angleX = 0;
									ldtolbottom.angle = 0;
									ldtolbottom.productGUID = item.gUID;
									ldtolbottom.coordinate = lfend.x.ToString() + "_" + lfend.y.ToString();
									RealProLight tmpltleft = new RealProLight() { lightdto = ldtolbottom, vec = new Vector2(lfend.x, lfend.y) };
									bool isEnough = false;
									for (int i = tmplightdtolist.Count - 1; i >= 0; i--)
									{
										if (Vector2.Distance(tmpltleft.vec, tmplightdtolist[i].vec) < 50f)
										{
											isEnough = true;
											break;
										}
										else if (Vector2.Distance(tmpltleft.vec, tmplightdtolist[i].vec) < 200f)
										{
											tmpltleft.rangeNum = 1;
											tmplightdtolist[i].rangeNum++;
										}
									}
									if (!isEnough)
									{
										tmplightdtolist.Add(tmpltleft);
									}
									LightDto ldtorbottom = ShareMethods.createDefaultSheDeng(tmpLdMarginFloor);
									ldtorbottom.lightType = "128";
									ldtorbottom.color = "255_241_230";
									ldtorbottom.angleX = 0;
									ldtorbottom.angle = 0;
									ldtorbottom.productGUID = item.gUID;
									ldtorbottom.coordinate = rfend.x.ToString() + "_" + rfend.y.ToString();
									RealProLight tmpltright = new RealProLight() { lightdto = ldtorbottom, vec = new Vector2(rfend.x, rfend.y) };
									isEnough = false;
									for (int i = tmplightdtolist.Count - 1; i >= 0; i--)
									{
										if (Vector2.Distance(tmpltright.vec, tmplightdtolist[i].vec) < 50f)
										{
											isEnough = true;
											break;
										}
										else if (Vector2.Distance(tmpltright.vec, tmplightdtolist[i].vec) < 200f)
										{
											tmpltright.rangeNum = 1;
											tmplightdtolist[i].rangeNum++;
										}
									}
									if (!isEnough)
									{
										tmplightdtolist.Add(tmpltright);
									}

								}
							}
						}
					}
				}
			}
		}
		//去除靠在墙上的灯，再计算衰减
		foreach (var item in tmplightdtolist)
		{
			// isclose stays true only when no wall segment in allWallDic lies within 50 of the
			// light; only those lights are kept.
			float tmpslimDis = 50f;
			//墙上
			bool isclose = true;
			foreach (var wall in allWallDic)
			{
				float tmpdis = DrawRoomScript.drawRoomScript.shareMathD.GetMinDistance(wall.Value.MyBPV2(), wall.Value.MyEPV2(), item.vec);
				if (tmpdis < tmpslimDis)
				{
					isclose = false;
					break;
				}
			}
			if (isclose)
			{
				// Brightness is 15000 + 10000 * E, less 1000 per rangeNum, and never below half of
				// that base. With E 1 the base is 25000: rangeNum 3 gives 22000, and rangeNum 15
				// gives 12500 rather than 10000.
				float a = 15000 + E * 10000;
				float b = 1000;
				item.lightdto.brightness = (a - item.rangeNum * b) > a * 0.5f ? (a - item.rangeNum * b) : a * 0.5f;
				// Saved before being added to the room.
				item.lightdto.saveDefJsonStr();
				roomDto.addLightList.Add(item.lightdto);
			}
		}
	}
	//创建洗墙灯
	static void createCellProLight_PlywoodOrPaint(RoomDto roomDto)
    {
        // Every live product in categories 3305 or 10110 whose resolved room matches roomDto gets
        // one light, using the same room resolution as createProLight_Real.
        foreach (var item in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (item != null && item.DeleteStatus != 1)
            {
                //洗墙灯
                if (item.categoryID == 3305 || item.categoryID == 10110)
                {
                    string[] tmpc = item.coordinate.Split('_');
                    string roomguid = "";
					HouseGroupProduct group = null;
					HouseGroupProduct tempG = null;
					GroupController.Instance.GetProductInGroupAndLevel1Group(item.gUID, out group, out tempG);
					if (group != null && tempG != null)
					{
						string[] tgstr = tempG.coordinate.Split('_');
						roomguid = ShareMethods.GetLoactionInRoomInside(new Vector2(float.Parse(tgstr[0]), float.Parse(tgstr[1])));
						tempG.RoomDtoGUID = roomguid;
						group.RoomDtoGUID = roomguid;
					}
					else
					{
						if (item.RoomDtoGuid == roomDto.gUID)
						{
							roomguid = item.RoomDtoGuid;
						}
						else
						{
							roomguid = ShareMethods.GetLoactionInRoomInside(new Vector2(float.Parse(tmpc[0]), float.Parse(tmpc[1])));
						}
                    }
                    if (roomguid == roomDto.gUID)
                    {
                        string[] tmpr = item.realSize.Split('_');
                        string[] tmpcr = item.coordinate.Split('_');
                        float tmpX = 0f;
                        float tmpY = 0f;
                        float tmpZ = 0f;
                        float realx = 0f;
                        float realy = 0f;
                        // The light is built only when all three size values and both coordinates
                        // parse.
                        if (float.TryParse(tmpr[0], out tmpX) 
                           && float.TryParse(tmpr[1], out tmpY) 
                           && float.TryParse(tmpr[2], out tmpZ) 
                           && float.TryParse(tmpcr[0], out realx) 
                           && float.TryParse(tmpcr[1], out realy))
                        {
                            if (group != null && tempG != null)
                            {
                                GameObject go = ShareMethods.GetProductGObj(item.gUID);
                                if (go != null)
                                {
									Vector3 p = new Vector3(0, 0, 0);
									p = GlobalObject.houseAnchor.transform.InverseTransformPoint(go.transform.position);
                                    realx = p.x;
                                    realy = p.y;
                                }
                            }
                            LightDto ldto = ShareMethods.createDefaultWindowLight(90);
                            // Fixed brightness of 2, unlike the area-derived values used for
                            // ceiling panels.
                            ldto.brightness = 2;//默认值 2
                            ldto.color = "255_241_230";
                            ldto.angleX = 0;
                            ldto.angle = 0;
                            // Placed 100 below the product's underside, taken as marginFloor *
                            // Scale minus its height.
                            ldto.marginFloor = (float)(item.marginFloor * ShareMethods.currentProgramData.Scale - tmpZ - 100);
                            // Each side is 1.1 times the product's footprint, truncated and capped
                            // at 500; 300 gives 330, and 600 gives 500.
                            int tmpsizeW = (int)(tmpX * 1.1f);
                            int tmpsizeh = (int)(tmpY * 1.1f);
                            if (tmpsizeW > 500) { tmpsizeW = 500; }
                            if (tmpsizeh > 500) { tmpsizeh = 500; }
                            ldto.size = tmpsizeW.ToString() + "_" + tmpsizeh.ToString();
                            ldto.productGUID = item.gUID;
                            ldto.coordinate = realx.ToString() + "_" + realy.ToString();
                            roomDto.addLightList.Add(ldto);
                            ldto.saveDefJsonStr();
                        }
                    }
                }
            }
        }
    }
}
