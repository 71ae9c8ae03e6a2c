/*
 * Builds the default light list for one room. setDefaultByCV clears roomDto.addLightList, refills
 * the shared allWallDic and allPointDic lookups from currentProgramData, and picks the room's
 * largest window. It then runs the window, ceiling, sun, product and wall-product light stages,
 * each in its own try/catch. createWindowLight_CV adds one light per window on walls that lack a
 * room on at least one side, and returns the summed window area, which setDefaultByCV passes to
 * the ceiling stage as addExposureControl. createWallProductLight_PlywoodOrPaint places lights
 * along the wall for products of chosen categories. Both helpers resolve walls and points only
 * through allWallDic and allPointDic, so those must be filled before either runs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

public partial class RenderLight : MonoBehaviour
{
    /// <summary>
    /// Adds lights for products in roomDto whose category is in zaoXingQiangCategorys or is 7010,
    /// 7045, 7352 or 7030. A product gets no light if it is deleted, its sizes do not parse, or its
    /// wall or either wall endpoint is missing from the lookups. Every light it creates gets
    /// lightValue.
    /// </summary>
    static void createWallProductLight_PlywoodOrPaint(RoomDto roomDto,int lightValue=1000)
    {
        // Scaled by 1000 so roomH can cap setZ below, which is built from the product's z size and
        // marginFloor.
        float roomH = ShareMethods.returnRoomHeight(roomDto) * 1000;
        foreach (var roomProductGuid in roomDto.RoomProductDtoGUIDList)
        {
            RoomProductDto proDto = ShareMethods.GetProductDataByGUID(roomProductGuid);
            if (proDto == null)
            {
                continue;
            }
            if (proDto.DeleteStatus == 1)
            {
                continue;
            }
            // realSize is read as "w_h_z" and coordinate as "x_y"; if any of the five parts is not
            // a float, the whole product is skipped.
            string[] roomShareSizes = proDto.realSize.Split('_');
            string[] roomCoords = proDto.coordinate.Split('_');
            float w=0, h=0, z=0, x=0, y=0;
            if (float.TryParse(roomShareSizes[0], out w)
                && float.TryParse(roomShareSizes[1], out h)
                && float.TryParse(roomShareSizes[2], out z)
                && float.TryParse(roomCoords[0], out x)
                && float.TryParse(roomCoords[1], out y))
            {
                HouseGroupProduct hp1 = null;
                HouseGroupProduct hp2 = null;

                // When the product sits in a group (both outputs set), its stored x, y are
                // replaced by its GameObject's scene position in houseAnchor's local space, so
                // grouped products use where they are actually drawn.
                GroupController.Instance.GetProductInGroupAndLevel1Group(proDto.gUID, out hp1, out hp2);
                if (hp1 != null && hp2 != null)
                {
                    GameObject productGameObject = ShareMethods.GetProductGObj(proDto.gUID);
                    if (productGameObject != null)
                    {
                        Vector3 pos = GlobalObject.houseAnchor.transform.InverseTransformPoint(productGameObject.transform.position);
                        x = pos.x;
                        y = pos.y;
                    }
                }
                // The four fixed category IDs pass even when zaoXingQiangCategorys is empty;
                // setDefaultByCV fills that list lazily.
                if (zaoXingQiangCategorys.Contains(proDto.categoryID.ToString())||proDto.categoryID==7010|| proDto.categoryID == 7045|| proDto.categoryID == 7352 || proDto.categoryID == 7030)
                {
                    RoomWallDto roomWallDto = null;
                    // A wall or endpoint not found in the lookups leaves the variable null, which
                    // drops this product silently.
                    if (allWallDic.ContainsKey(proDto.wallGUID))
                    {
                        roomWallDto = allWallDic[proDto.wallGUID];
                    }
                    if (roomWallDto != null)
                    {
                        RoomPointDto roomPoint1 = null;
                        if (allPointDic.ContainsKey(roomWallDto.BeginPointGUID))
                        {
                            roomPoint1 = allPointDic[roomWallDto.BeginPointGUID];
                        }
                        RoomPointDto roomPoint2 = null;
                        if (allPointDic.ContainsKey(roomWallDto.EndPointGUID))
                        {
                            roomPoint2 = allPointDic[roomWallDto.EndPointGUID];
                        }
                        if (roomPoint1 != null && roomPoint2 != null)
                        {
                            // Writes marginLeft back onto the product DTO, only for
                            // zaoXingQiangCategorys products with a wall, as the straight distance
                            // from the wall's begin point to (x, y); e.g. begin (0,0) and product
                            // (300,400) give 500.
                            if (zaoXingQiangCategorys.Contains(proDto.categoryID.ToString())&& !string.IsNullOrEmpty(proDto.wallGUID))
                            {                            
                              
                                proDto.marginLeft = Vector2.Distance(new Vector2(x, y), roomPoint1.MyV2());
                              
                            }
                            // getp takes the begin point, the product position and an offset of
                            // h/10 + 40 (h 200 gives 60). The ray tests at the centre of poss[0]
                            // and poss[1] then choose which pair anchors the lights: index 1
                            // toward 0, or index 2 toward 3.
                            Vector2[] poss = DrawRoomScript.drawRoomScript.shareMathD.getp(roomPoint1.MyV2(), new Vector2(x, y), h / 10f + 40f);
                            Vector2 end1 = Vector2.zero;
                            Vector2 end2 = Vector2.zero;
                            Vector2 middle = Vector2.zero;
                            if (ShareMethods.GuidelinesRay_X(roomDto.WallGUIDList, DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(poss[0], poss[1]), allPointDic, allWallDic)
                                || ShareMethods.GuidelinesRay_Y(roomDto.WallGUIDList, DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(poss[0], poss[1]), allPointDic, allWallDic))
                            {
                                // A positive MoveTowards step moves toward the target and stops
                                // there, while the negative step moves away with no limit. So end1
                                // and end2 sit w/20 either side of the anchor, and middle equals
                                // the anchor unless the first step was clamped; w 2400 puts the
                                // ends 120 away.
                                end1 = Vector2.MoveTowards(poss[1], poss[0], w / 2f / 10f);
                                end2 = Vector2.MoveTowards(poss[1], poss[0], -w / 2f / 10f);
                            }
                            else
                            {
                                end1 = Vector2.MoveTowards(poss[2], poss[3], w / 2f / 10f);
                                end2 = Vector2.MoveTowards(poss[2], poss[3], -w / 2f / 10f);
                            }
                            middle = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(end1, end2);

                            // zaoXingQiangCategorys products use z - 200. Others use z +
                            // marginFloor*10 + 200, held 10 below roomH; e.g. z 300 with
                            // marginFloor 50 gives 1000, and with roomH 800 it becomes 790.
                            float setZ = z - 200;
                            if (!zaoXingQiangCategorys.Contains(proDto.categoryID.ToString()))
                            {
                                setZ = z + (float)proDto.marginFloor * 10 + 200;
                                if (roomH < setZ)
                                {
                                    setZ = roomH - 10;
                                }                                
                            }
                            // A product 2400 wide or more gets a centre light plus floor(w/2/1200)
                            // pairs, pair i stepping 120*(i+1) from middle toward each end.
                            // MoveTowards stops at the ends, so steps beyond w/20 land on end1 and
                            // end2. Example: w 4800 gives 2 pairs at 120 and 240, the second
                            // exactly on the ends, for 5 lights.
                            if (w >= 2400)
                            {
                                LightDto lightDto = ShareMethods.createDefaultZaoXingQiangSheDeng_PlywoodOrPaint(setZ,lightValue);
                                // Each light gets a fresh GUID, so several lights from one product
                                // stay distinct in addLightList.
                                lightDto.productGUID = Guid.NewGuid().ToString();
                                lightDto.coordinate = middle.x.ToString() + "_" + middle.y.ToString();
                                roomDto.addLightList.Add(lightDto);
                                lightDto.saveDefJsonStr();
                                int lightNumInt = Mathf.FloorToInt((w /2) / 1200);
                                for (int lightIndex = 0; lightIndex < lightNumInt; lightIndex++)
                                {
                                    Vector2 end1Middle = Vector2.MoveTowards(middle, end1, 120 * (lightIndex + 1));
                                    Vector2 end2Middle = Vector2.MoveTowards(middle, end2, 120 * (lightIndex + 1));

                                    LightDto middle1 = ShareMethods.createDefaultZaoXingQiangSheDeng_PlywoodOrPaint(setZ, lightValue);
                                    middle1.productGUID = Guid.NewGuid().ToString();
                                    middle1.coordinate = end1Middle.x.ToString() + "_" + end1Middle.y.ToString();
                                    roomDto.addLightList.Add(middle1);
                                    middle1.saveDefJsonStr();

                                    LightDto middle2 = ShareMethods.createDefaultZaoXingQiangSheDeng_PlywoodOrPaint(setZ, lightValue);
                                    middle2.productGUID = Guid.NewGuid().ToString();
                                    middle2.coordinate = end2Middle.x.ToString() + "_" + end2Middle.y.ToString();
                                    roomDto.addLightList.Add(middle2);
                                    middle2.saveDefJsonStr();
                                }
                            }
                            else
                            {
                                // Products narrower than 2400 get only the single centre light.
                                LightDto lightDto = ShareMethods.createDefaultZaoXingQiangSheDeng_PlywoodOrPaint(setZ, lightValue);
                                lightDto.productGUID = Guid.NewGuid().ToString();
                                lightDto.coordinate = middle.x.ToString() + "_" + middle.y.ToString();
                                roomDto.addLightList.Add(lightDto);
                                lightDto.saveDefJsonStr();
                            }


                        }
                    }
                }
            }

        }
    }
    /// <summary>
    /// Rebuilds roomDto.addLightList from scratch for lightPackage; a null room returns with
    /// nothing changed. The order matters: the lookups are filled before any stage, the window
    /// stage runs before the ceiling stage because its return feeds it, and the sun and product
    /// stages take the ceiling stage's factor.
    /// </summary>
    public static void setDefaultByCV(RoomDto roomDto, RenderLightPackage lightPackage)
    {
        if (roomDto == null) { return; }
        if (roomDto.addLightList == null)
        {
            roomDto.addLightList = new List<LightDto>();
        }
        // Clearing first discards the room's earlier lights, so a second call replaces the list
        // rather than adding to it.
        roomDto.addLightList.Clear();
        double areaRoom = 0;
        // Polygon area of the room's points divided by exceptNum twice, comparable with
        // allWinArea, whose window sides are each divided by exceptNum and Scale.
        areaRoom = (areaRoom = DrawRoomScript.drawRoomScript.shareMathD.PolygonAreas(ShareMethods.ReturnRoomPointDto(roomDto.PointGUIDList).ToArray()) / ShareMethods.exceptNum / ShareMethods.exceptNum);



        // The categories are fetched only when the list exists but is empty and
        // CSencesController.Instance is set; otherwise the list is left as it is.
        if(CSencesController.Instance!=null && zaoXingQiangCategorys != null && zaoXingQiangCategorys.Count == 0)
        {
            CSencesController.Instance.fnZaoXingQiangCategory(out zaoXingQiangCategorys);
        }
        if (allWallDic == null)
        {
            allWallDic = new Dictionary<string, RoomWallDto>();
        }
        // Both lookups are static state shared with the helper methods and rebuilt on every call.
        // Null entries are skipped, and on duplicate GUIDs the first entry wins.
        allWallDic.Clear();
        if(allPointDic == null)
        {
            allPointDic = new Dictionary<string, RoomPointDto>();
        }
        allPointDic.Clear();
        foreach (var item in ShareMethods.currentProgramData.WallList)
        {
            if (item == null) { continue; }
            if (allWallDic.ContainsKey(item.gUID)) { continue; }
            allWallDic.Add(item.gUID, item);
        }
        foreach (var item in ShareMethods.currentProgramData.PointList)
        {
            if (item == null) { continue; }
            if (allPointDic.ContainsKey(item.gUID)) { continue; }
            allPointDic.Add(item.gUID, item);
        }


        // Holds only non-deleted products, first per GUID. setTempSizeAndCoordinate runs once for
        // each kept product before the ceiling stage receives the dictionary, which is cleared at
        // the end.
        Dictionary<string, RoomProductDto> thisProgramProductDtoDic = new Dictionary<string, RoomProductDto>();
        foreach (var item in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (item == null) { continue; }
            if (item.DeleteStatus == 1) { continue; }
            if (thisProgramProductDtoDic.ContainsKey(item.gUID)) { continue; }
            thisProgramProductDtoDic.Add(item.gUID, item);
            item.setTempSizeAndCoordinate();
        }

        #region 获取窗户最大的面积
        RoomWallWindowDto editRoomWallWindowDto = null;
        float maxWindowArea = 0;
        float maxWindowDtance = 0;
        float allWinArea = 0;
        // Finds the largest window on the room's non-deleted walls that have both endpoints, with
        // area = realSize part 0 × part 2; only realSize with exactly three numeric parts counts.
        // A tie goes to the window with the greater getWinDepth. Example: two 1200×1500 windows
        // with depths 200 and 300 pick the second. If none qualifies, editRoomWallWindowDto stays
        // null and is passed to createSun_CV as null.
        foreach (var roomWallGUID in roomDto.WallGUIDList)
        {
            RoomWallDto roomWallDto = null;
            if (allWallDic.ContainsKey(roomWallGUID))
            {
                roomWallDto = allWallDic[roomWallGUID];
            }
            if (roomWallDto != null && roomWallDto.DeleteStatus != 1)
            {
                RoomPointDto roomPoint1 = null;
                if (allPointDic.ContainsKey(roomWallDto.BeginPointGUID))
                {
                    roomPoint1 = allPointDic[roomWallDto.BeginPointGUID];
                }
                RoomPointDto roomPoint2 = null;
                if (allPointDic.ContainsKey(roomWallDto.EndPointGUID))
                {
                    roomPoint2 = allPointDic[roomWallDto.EndPointGUID];
                }
                if (roomPoint1 != null && roomPoint2 != null)
                {
                    if (roomWallDto.WallWindowList != null && roomWallDto.WallWindowList.Count > 0)
                    {
                        foreach (RoomWallWindowDto roomWallWindowDto in roomWallDto.WallWindowList)
                        {
                            if (roomWallWindowDto == null) { continue; }
                            if (roomWallWindowDto.DeleteStatus == 1) { continue; }
                            float areaNow = 0;
                            string[] shareSizes = roomWallWindowDto.realSize.Split('_');
                            float lengthTemp = 0;
                            float winH = 0;
                            if (shareSizes.Length == 3)
                            {
                                if (!float.TryParse(shareSizes[0], out lengthTemp))
                                {
                                    continue;
                                }
                                if (!float.TryParse(shareSizes[2], out winH))
                                {
                                    continue;
                                }
                              
                                // Sums every qualifying window, not just the largest, with each
                                // side divided by exceptNum and Scale.
                                allWinArea += (float)(lengthTemp / ShareMethods.exceptNum / ShareMethods.currentProgramData.Scale * (winH / ShareMethods.exceptNum / ShareMethods.currentProgramData.Scale));

                                areaNow = lengthTemp * winH;

                                float winD = getWinDepth(roomDto, roomWallDto);
                                if (areaNow > maxWindowArea)
                                {
                                    maxWindowArea = areaNow;
                                    editRoomWallWindowDto = roomWallWindowDto;
                                    maxWindowDtance = winD;
                                }
                                else if (areaNow == maxWindowArea)
                                {
                                    if(maxWindowDtance < winD)
                                    {
                                        maxWindowArea = areaNow;
                                        editRoomWallWindowDto = roomWallWindowDto;
                                        maxWindowDtance = winD;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion
        // The Real package always keeps 4. Other packages use 2 when the windows cover more than
        // half the room area; e.g. areaRoom 20 and allWinArea 12 give 24 > 20, so 2. This becomes
        // the window lights' brightness.
        float lightFixNum = 4;
        if(lightPackage != RenderLightPackage.Real)
        {
            if (allWinArea > 0 && (allWinArea * 2f) > areaRoom)
            {
                lightFixNum = 2;
            }
            else
            {
                lightFixNum = 4;
            }
        }
        
        
        // Each stage is wrapped so an exception skips only that stage. The defaults then stand
        // (addExposureControl 0, ceilLightFixNue 0.6), and any lights that stage already added
        // stay in the list.
        float addExposureControl = 0;
        try
        {
            addExposureControl = createWindowLight_CV(roomDto, lightPackage, lightFixNum);
        }
        catch (Exception)
        {
        }

        float ceilLightFixNue = 0.6f;
        try
        {
            // Set inside the try but before the call, so the value is 1 even if createCeilLight_CV
            // throws.
            roomDto.ExposureControlValue = 1d;
            ceilLightFixNue = createCeilLight_CV(roomDto, lightPackage, addExposureControl,thisProgramProductDtoDic);
        }
        catch (Exception)
        {
        }

        try
        {
            createSun_CV(roomDto, editRoomWallWindowDto, lightPackage, ceilLightFixNue);
        }
        catch (Exception)
        {
        }

        try
        {
            createProLight_CV(roomDto, lightPackage, ceilLightFixNue);            
        }
        catch (Exception)
        {
        }
        try
        {
            // This stage calls createWallProductLight_CV with 1000, not the _PlywoodOrPaint method
            // in this file.
            createWallProductLight_CV(roomDto,1000);
        }
        catch (Exception)
        {
        }
        
        thisProgramProductDtoDic.Clear();
    }
    /// <summary>
    /// Adds one window light per non-deleted window on qualifying walls. It returns the sum of
    /// (w/1000)×(p1dis/1000), e.g. a 1500 by 1200 window adds 1.8. lightFixNum defaults to 1 when
    /// not given.
    /// </summary>
    static float createWindowLight_CV(RoomDto roomDto, RenderLightPackage lightPackage, float lightFixNum = 1)
    {
        float allWallWinArea = 0;
        foreach (var roomWallGUID in roomDto.WallGUIDList)
        {
            RoomWallDto roomWallDto = null;
            if (allWallDic.ContainsKey(roomWallGUID))
            {
                roomWallDto = allWallDic[roomWallGUID];
            }
            if (roomWallDto != null && roomWallDto.DeleteStatus != 1)
            {
                RoomPointDto roomPoint1 = null;
                if (allPointDic.ContainsKey(roomWallDto.BeginPointGUID))
                {
                    roomPoint1 = allPointDic[roomWallDto.BeginPointGUID];
                }
                RoomPointDto roomPoint2 = null;
                if (allPointDic.ContainsKey(roomWallDto.EndPointGUID))
                {
                    roomPoint2 = allPointDic[roomWallDto.EndPointGUID];
                }
                if (roomPoint1 != null && roomPoint2 != null)
                {
                    // Only walls where the A-side or B-side room GUID is empty get window lights;
                    // walls with rooms on both sides are skipped.
                    if (string.IsNullOrEmpty(roomWallDto.WallmeshARoomGuid) || string.IsNullOrEmpty(roomWallDto.WallmeshBRoomGuid))
                    {
                        #region 窗户补光
                        if (roomWallDto.WallWindowList != null && roomWallDto.WallWindowList.Count > 0)
                        {
                            foreach (RoomWallWindowDto roomWallWindowDto in roomWallDto.WallWindowList)
                            {
                                if (roomWallWindowDto == null) { continue; }
                                if (roomWallWindowDto.DeleteStatus == 1) { continue; }
                                string[] shareSizes = roomWallWindowDto.realSize.Split('_');
                                // float.Parse throws on a non-numeric part, and the exception
                                // leaves this method. setDefaultByCV then catches it, keeps
                                // addExposureControl at 0, and the later windows get no light.
                                float w = float.Parse(shareSizes[0]);
                                float h = float.Parse(shareSizes[1]);
                                float p1dis = float.Parse(shareSizes[2]);
                                // The point on the wall line that lies distanceFromStart from the
                                // begin point.
                                Vector2 midPoint = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(roomPoint1.MyV2(), roomPoint2.MyV2(), (float)roomWallWindowDto.distanceFromStart);
                                float distance = h / 10f;
                                // h/10 gives the offset for getp, with 10 as the floor; e.g. h 5
                                // uses 10 rather than 0.5.
                                if (h < 10)
                                {
                                    distance = 10;
                                }
                                Vector2[] points = DrawRoomScript.drawRoomScript.shareMathD.getp(roomPoint1.MyV2(), midPoint, distance);
                                Vector2 outDir = Vector2.zero;
                                Vector2 inDir = Vector2.zero;
                                // The ray test at the centre of points[0] and points[1] decides
                                // which of points[1] and points[2] is outDir and which is inDir.
                                if (ShareMethods.GuidelinesRay_X(roomDto.WallGUIDList, DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(points[0], points[1]), allPointDic, allWallDic)
                                    || ShareMethods.GuidelinesRay_Y(roomDto.WallGUIDList, DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(points[0], points[1]), allPointDic, allWallDic))
                                {
                                    outDir = points[1];
                                    inDir = points[2];
                                }
                                else
                                {
                                    outDir = points[2];
                                    inDir = points[1];
                                }
                                LightDto l = ShareMethods.createDefaultWindowLight();
                                // The light takes the window's GUID, tying it to that window,
                                // unlike wall-product lights, which get new GUIDs.
                                l.productGUID = roomWallWindowDto.gUID;
                                l.color = "211_227_255";
                                // The angle is the negated wall-line angle, turned a further 180
                                // when the A side belongs to this room, so the light faces the
                                // other way.
                                if (!string.IsNullOrEmpty(roomWallDto.WallmeshARoomGuid) && roomWallDto.WallmeshARoomGuid == roomDto.gUID)
                                {
                                    l.angle = -DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(roomPoint1.MyV2(), roomPoint2.MyV2()) + 180;
                                }
                                else
                                {
                                    l.angle = -DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(roomPoint1.MyV2(), roomPoint2.MyV2());
                                }
                                l.size = w.ToString() + "_" + p1dis.ToString();
                                // Mathf.Sin takes radians, so 60 degrees is converted first; dis
                                // is positive and MoveTowards moves inDir toward outDir. Example:
                                // p1dis 1500 gives dis of about 130.
                                float dis = Mathf.Sin(60 * Mathf.Deg2Rad) * p1dis / 10;
                                inDir = Vector3.MoveTowards(inDir, outDir, dis);
                                l.coordinate = inDir.x.ToString() + "_" + inDir.y.ToString();
                                // Height is the window's marginFloor scaled by Scale plus half of
                                // p1dis; e.g. marginFloor 900, Scale 1 and p1dis 1200 give 1500.
                                l.marginFloor = roomWallWindowDto.marginFloor * ShareMethods.currentProgramData.Scale + p1dis / 2;
                                float newWalWinArea = (w / 1000f) * (p1dis / 1000f);
                                // Brightness comes from setDefaultByCV's lightFixNum (2 or 4).
                                l.brightness = lightFixNum;
                                l.openAffectReflections = true;
                                l.isWindowsLight = true;
                                roomDto.addLightList.Add(l);
                                l.saveDefJsonStr();
                                allWallWinArea += newWalWinArea;
                            }
                        }
                        #endregion
                    }
                }
            }
        }
        // The total window area is returned even when no light was added, in which case it is 0.
        return allWallWinArea;
    }
}
