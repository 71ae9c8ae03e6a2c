/*
 * Fills a room's render lighting data from its plan: a sun record on roomDto.sunDto, lights for
 * wall products, and spot lights above low products. Each light is stored as a LightDto with an
 * "x_y" coordinate string and appended to roomDto.addLightList. The three methods are independent
 * static steps. They share the static allWallDic, allPointDic and zaoXingQiangCategorys, which
 * they read but never write, so with empty collections no window-based sun placement and no
 * wall-product light happens. Product positions come from coordinate strings, except for grouped
 * products, whose model position is taken from the scene relative to GlobalObject.houseAnchor.
 * Spot lights are first gathered as RealProLight candidates so near duplicates can be dropped and
 * crowded ones dimmed before they are added.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;
using System.Linq;
using UnityEngine.UI;
using DilitechUnityShare;

/// <summary>
/// 渲染灯光处理
/// </summary>
public partial class RenderLight: MonoBehaviour
{

    /// <summary>
    /// 创建主方向光
    /// </summary>
    /// <param name="roomDto">房间数据类.</param>
    /// <param name="mainLight">窗户光.</param>
    /// <param name="lightPackage">0-CV 1-Normal_Gamma22.</param>
    private static void createSun_CV(RoomDto roomDto, RoomWallWindowDto mainLight, RenderLightPackage lightPackage, float E = 0.6f)
    {
        // Each call replaces roomDto.sunDto with a fresh object and a new GUID, so nothing from an
        // earlier sun survives; the fixed values that follow are the sun defaults for every room.
        roomDto.sunDto = new SunDto();
        roomDto.sunDto.GUID = System.Guid.NewGuid().ToString();
        roomDto.sunDto.isOpen = true;
        roomDto.sunDto.IsHome = false;
        roomDto.sunDto.status = 1;
        roomDto.sunDto.angle = 60;//单位-度
        roomDto.sunDto.marginFloor = 10000;
        roomDto.sunDto.waiJing = 1;
        // Brightness scales linearly with E: the default E of 0.6 gives 0.6 × 0.05 = 0.03 for
        // CVRenderNormalGamma22 and 0.6 × 0.08 = 0.048 for every other package; E itself is also
        // stored unchanged.
        if (lightPackage == RenderLightPackage.CVRenderNormalGamma22)
        {
            roomDto.sunDto.SunBrightness = E * 0.05f;
        }
        else
        {
            roomDto.sunDto.SunBrightness = E * 0.08f;
        }
        roomDto.sunDto.E = E;
        roomDto.sunDto.isTargetDirectionalSun = false;
        roomDto.sunDto.rpsFileName = "RenderVR_43_PlywoodOrPaint.rps";
        roomDto.sunDto.SunType = 1;//1是方向性灯光 2点光源
        roomDto.sunDto.kNum = 5800;//5800K--6000K--6500K
        roomDto.sunDto.r = 255;
        roomDto.sunDto.g = 241;
        roomDto.sunDto.b = 231;


        roomDto.sunDto.isAutoSet = true;
        float height = 0f;
        // GetRoomCenter returns the plan centre and, through height, the value that sets how far
        // from the centre the sun is placed; both are in plan units, which are divided by
        // exceptNum for scene space.
        Vector2 center = ShareMethods.GetRoomCenter(roomDto, out height);

        // The lightRange object is moved to the room centre in scene space: plan x and y are
        // divided by exceptNum, plan y goes to local z, and the object is kept just below zero
        // height at -0.01.
        GlobalObject.lightRange.transform.localPosition = new Vector3(center.x / ShareMethods.exceptNum, -0.01f, center.y / ShareMethods.exceptNum);

        // Rounds height / exceptNum up to a multiple of 15 that is always strictly above it: 32
        // gives (int)2.13 + 1 = 3, so 45, and an exact 30 gives 2 + 1 = 3, also 45.
        float rangHeight = ((int)(height / ShareMethods.exceptNum / 15f) + 1) * 15;
        // Default sun position, used when no usable window is found: rangHeight is converted back
        // to plan units (× exceptNum) and added to the centre's x, with y unchanged.
        roomDto.sunDto.coordinate = (center.x + rangHeight * ShareMethods.exceptNum).ToString() + "_" + center.y.ToString();

        // With a window, the sun is moved onto the line from the room centre through the window
        // point, at the same distance from the centre as the default position; any failed lookup
        // below leaves the default coordinate in place.
        if (mainLight != null)
        {
            RoomWallDto wallDto = null;
            if (allWallDic.ContainsKey(mainLight.wallGUID))
            {
                wallDto = allWallDic[mainLight.wallGUID];
            }
            if (wallDto != null)
            {
                RoomPointDto bPointDto = null;
                if (allPointDic.ContainsKey(wallDto.BeginPointGUID))
                {
                    bPointDto = allPointDic[wallDto.BeginPointGUID];
                }

                RoomPointDto ePointDto = null;
                if (allPointDic.ContainsKey(wallDto.EndPointGUID))
                {
                    ePointDto = allPointDic[wallDto.EndPointGUID];
                }

                // The window point is only used when both wall end points exist and neither is
                // marked deleted (DeleteStatus 0).
                if (bPointDto != null && ePointDto != null && bPointDto.DeleteStatus == 0 && ePointDto.DeleteStatus == 0)
                {
                    // pWindow is the plan point that GetPointByMarginSegmentBeginPointTo2D returns
                    // for the wall's begin and end points and the window's distanceFromStart; z is
                    // set to 0 so the 3D distances below act as plan distances.
                    Vector2 vec = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(bPointDto.MyV2(), ePointDto.MyV2(), (float)mainLight.distanceFromStart);
                    Vector3 pWindow = new Vector3(vec.x, vec.y, 0);
                    Vector3 p0 = new Vector3(center.x + rangHeight * ShareMethods.exceptNum, center.y, 0);
                    // This measures from (center.x, center.y, 0), and p0 and pWindow also carry
                    // their plan position in x/y. The difference of the two distances sets the
                    // step length below.
                    float distance1 = Vector3.Distance(new Vector3(center.x, center.y, 0), p0);
                    float distance2 = Vector3.Distance(new Vector3(center.x, center.y, 0), pWindow);
                    // Moving from the window toward the centre by distance2 − distance1 leaves rp0
                    // at distance1 from the centre, on the window's side. With distance1 at 450
                    // and the window 1000 away, it moves 550 inward and ends 450 out. With the
                    // window 200 away, the step is −250; MoveTowards with a negative step moves
                    // away from the target, so it again ends 450 from the centre.
                    Vector3 rp0 = Vector3.MoveTowards(pWindow, new Vector3(center.x, center.y, 0), distance2 - distance1);

                    // Overwrites the default coordinate set above, in the same "x_y" format.
                    roomDto.sunDto.coordinate = rp0.x.ToString() + "_" + rp0.y.ToString();
                }
            }
        }



    }


    /// <summary>
    /// 创建造型墙灯
    /// </summary>
    /// <param name="roomDto">房间数据类.</param>
    /// <param name="lightValue">createZaoXingqiangLight数值.</param>
    private static void createWallProductLight_CV(RoomDto roomDto, int lightValue = 1000)
    {
        // Room height from returnRoomHeight, multiplied by 1000; it is only used to cap the light
        // height for products outside zaoXingQiangCategorys.
        float roomheight = ShareMethods.returnRoomHeight(roomDto) * 1000;
        // Walks the room's product GUIDs; GUIDs with no product data and products with
        // DeleteStatus 1 are skipped.
        foreach (string pITem in roomDto.RoomProductDtoGUIDList)
        {
            RoomProductDto product = ShareMethods.GetProductDataByGUID(pITem);
            if (product != null)
            {
                if (product.DeleteStatus != 1)
                {

                    // realSize is read as length_height_pHeight and coordinate as x_y; the
                    // indexing below needs at least three and two '_' parts before TryParse runs.
                    string[] realSizeList = product.realSize.Split(new char[] { '_' });
                    string[] coordinatelist = product.coordinate.Split(new char[] { '_' });

                    float length = 0;
                    float height = 0;
                    float pHeight = 0;
                    float x = 0;
                    float y = 0;

                    // If any of the five values fails to parse, the product gets no light and no
                    // error is raised.
                    if (float.TryParse(realSizeList[0], out length))
                        if (float.TryParse(realSizeList[1], out height))
                            if (float.TryParse(realSizeList[2], out pHeight))
                                if (float.TryParse(coordinatelist[0], out x))
                                    if (float.TryParse(coordinatelist[1], out y))
                                    {
                                        HouseGroupProduct group1 = null;
                                        HouseGroupProduct group2 = null;
                                        // When both group outputs are set, the product belongs to
                                        // a group, and its x,y come from the scene model's
                                        // position in houseAnchor local space instead of the
                                        // coordinate string; if the model is not found, the parsed
                                        // coordinate stays.
                                        GroupController.Instance.GetProductInGroupAndLevel1Group(product.gUID, out group1, out group2);
                                        if (group1 != null && group2 != null)
                                        {
                                            GameObject zhuangshi = ShareMethods.GetProductGObj(product.gUID);
                                            if (zhuangshi != null)
                                            {
                                                Vector3 inHosePos = GlobalObject.houseAnchor.transform.InverseTransformPoint(zhuangshi.transform.position);//计算产品模型中心点在房间内位置
                                                x = inHosePos.x;
                                                y = inHosePos.y;
                                            }
                                        }
                                        // A product qualifies if its categoryID, as a string, is
                                        // in zaoXingQiangCategorys, or if it is one of the four
                                        // fixed IDs. The fixed IDs still need a known wall, but
                                        // they skip the marginLeft update and use the other height
                                        // rule below.
                                        if (zaoXingQiangCategorys.Contains(product.categoryID.ToString()) || product.categoryID == 7010 || product.categoryID == 7045 || product.categoryID == 7352 || product.categoryID == 7030)
                                        {
                                            RoomWallDto wallDto = null;
                                            if (allWallDic.ContainsKey(product.wallGUID))
                                            {
                                                wallDto = allWallDic[product.wallGUID];
                                            }
                                            if (wallDto != null)
                                            {
                                                RoomPointDto bPointDto = null;
                                                if (allPointDic.ContainsKey(wallDto.BeginPointGUID))
                                                {
                                                    bPointDto = allPointDic[wallDto.BeginPointGUID];
                                                }

                                                RoomPointDto ePointDto = null;
                                                if (allPointDic.ContainsKey(wallDto.EndPointGUID))
                                                {
                                                    ePointDto = allPointDic[wallDto.EndPointGUID];
                                                }

                                                if (bPointDto != null && ePointDto != null)
                                                {
                                                    // marginLeft is recomputed and written back to the
                                                    // product as the plan distance from the wall's begin
                                                    // point to the product position, so shared product
                                                    // data changes as a side effect.
                                                    if (zaoXingQiangCategorys.Contains(product.categoryID.ToString()) && !string.IsNullOrEmpty(product.wallGUID))
                                                    {
                                                        product.marginLeft = (new Vector2(x, y) - bPointDto.MyV2()).magnitude;
                                                    }

                                                    // getp gets the begin point, the product position
                                                    // and an offset of height / 10 + 40 (a height of 600
                                                    // gives 100); its points 0–1 and 2–3 are used below
                                                    // as two candidate lines, so it must return at least
                                                    // four.
                                                    Vector2[] p1234 = DrawRoomScript.drawRoomScript.shareMathD.getp(bPointDto.MyV2(), new Vector2(x, y), height / 10 + 40);

                                                    LightDto lightDto;

                                                    Vector2 p1 = Vector2.zero;
                                                    Vector2 p2 = Vector2.zero;
                                                    Vector2 p1234center = Vector2.zero;

                                                    // If GuidelinesRay_X or GuidelinesRay_Y, tested on
                                                    // the midpoint of points 0 and 1 against the room's
                                                    // walls, returns true, the first pair is used;
                                                    // otherwise the second pair is used.
                                                    if (ShareMethods.GuidelinesRay_X(roomDto.WallGUIDList, DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(p1234[0], p1234[1]), allPointDic, allWallDic) || ShareMethods.GuidelinesRay_Y(roomDto.WallGUIDList, DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(p1234[0], p1234[1]), allPointDic, allWallDic))
                                                    {
                                                        // p1 and p2 lie length / 20 on either side of point
                                                        // 1, along the line toward point 0 (a negative step
                                                        // moves away). For length 2400 that is 120 each way,
                                                        // so their midpoint is point 1. MoveTowards stops at
                                                        // point 0 when length / 20 exceeds the gap between
                                                        // the points, and then the midpoint shifts toward
                                                        // p2.
                                                        p1 = Vector2.MoveTowards(p1234[1], p1234[0], length / 2 / 10);
                                                        p2 = Vector2.MoveTowards(p1234[1], p1234[0], -length / 2 / 10);
                                                        p1234center = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(p1, p2);
                                                    }
                                                    else
                                                    {
                                                        // Same construction around point 2, along the line
                                                        // toward point 3.
                                                        p1 = Vector2.MoveTowards(p1234[2], p1234[3], length / 2 / 10);
                                                        p2 = Vector2.MoveTowards(p1234[2], p1234[3], -length / 2 / 10);
                                                        p1234center = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(p1, p2);

                                                    }
                                                    // Light height: list categories use pHeight − 200.
                                                    // The fixed-ID categories use pHeight + marginFloor
                                                    // × 10 + 200, capped at roomheight − 10; for
                                                    // example, pHeight 2400 and marginFloor 50 give
                                                    // 3100, which a roomheight of 2800 cuts to 2790.
                                                    float yIncrement = pHeight - 200;
                                                    if (!zaoXingQiangCategorys.Contains(product.categoryID.ToString()))
                                                    {
                                                        yIncrement = pHeight + (float)product.marginFloor * 10 + 200;
                                                        if (roomheight < yIncrement)
                                                        {
                                                            yIncrement = roomheight - 10;
                                                        }
                                                    }
                                                    // Products 2400 long or more get a centre light plus
                                                    // pairs on both sides; shorter ones get only the
                                                    // centre light in the else branch.
                                                    if (length >= 2400)
                                                    {
                                                        lightDto = ShareMethods.createDefaultZaoXingQiangSheDeng_PlywoodOrPaint(yIncrement, lightValue);
                                                        // Each light gets a new GUID as its productGUID, so
                                                        // these lights are not linked to the product by
                                                        // GUID.
                                                        lightDto.productGUID = Guid.NewGuid().ToString();
                                                        lightDto.coordinate = p1234center.x.ToString() + "_" + p1234center.y.ToString();
                                                        roomDto.addLightList.Add(lightDto);
                                                        lightDto.saveDefJsonStr();

                                                        // jishu = floor(length / 2400) pairs, for 1 + 2 ×
                                                        // jishu lights in all. Length 3700 gives 1 pair at
                                                        // 120 from the centre; length 4800 gives 2 pairs at
                                                        // 120 and 240. Since 120 × jishu never exceeds
                                                        // length / 20, the pairs stay between p1 and p2 when
                                                        // neither was clamped.
                                                        int jishu = Mathf.FloorToInt(length / 2 / 1200);
                                                        for (int i = 0; i < jishu; i++)
                                                        {
                                                            Vector2 p1234_1 = Vector2.MoveTowards(p1234center, p1, 120 * (i + 1));
                                                            Vector2 p1234_2 = Vector2.MoveTowards(p1234center, p2, 120 * (i + 1));

                                                            LightDto ldto1 = ShareMethods.createDefaultZaoXingQiangSheDeng_PlywoodOrPaint(yIncrement, lightValue);
                                                            ldto1.productGUID = Guid.NewGuid().ToString();
                                                            ldto1.coordinate = p1234_1.x.ToString() + "_" + p1234_1.y.ToString();
                                                            roomDto.addLightList.Add(ldto1);
                                                            ldto1.saveDefJsonStr();

                                                            LightDto ldto2 = ShareMethods.createDefaultZaoXingQiangSheDeng_PlywoodOrPaint(yIncrement, lightValue);
                                                            ldto2.productGUID = Guid.NewGuid().ToString();
                                                            ldto2.coordinate = p1234_2.x.ToString() + "_" + p1234_2.y.ToString();
                                                            roomDto.addLightList.Add(ldto2);
                                                            ldto2.saveDefJsonStr();
                                                        }
                                                    }
                                                    else
                                                    {
                                                        lightDto = ShareMethods.createDefaultZaoXingQiangSheDeng_PlywoodOrPaint(yIncrement, lightValue);
                                                        lightDto.productGUID = Guid.NewGuid().ToString();
                                                        lightDto.coordinate = p1234center.x.ToString() + "_" + p1234center.y.ToString();
                                                        roomDto.addLightList.Add(lightDto);
                                                        lightDto.saveDefJsonStr();
                                                    }
                                                }
                                            }
                                        }
                                    }
                }
            }

        }

    }

    /// <summary>
    /// 创建普通灯光
    /// </summary>
    /// <param name="roomDto">房间数据类.</param>
    /// <param name="lightPackage">0-CV 1-Normal_Gamma22.</param>
    /// 检测是否为顶部灯
    private static void createProLight_CV(RoomDto roomDto, RenderLightPackage lightPackage, float E)
    {
        // The default spot height is room height × 1000 − 50; ylight2 holds the largest H seen so
        // far among products of categories 7333 and 22300.
        float ylight = ShareMethods.returnRoomHeight(roomDto) * 1000 - 50;
        float ylight2 = 0;
        foreach (string pITem in roomDto.RoomProductDtoGUIDList)
        {
            RoomProductDto ptcd = ShareMethods.GetProductDataByGUID(pITem);
            if (ptcd != null)
            {
                if (ptcd.DeleteStatus != 1)
                {
                    if (ptcd.categoryID == 7333 || ptcd.categoryID == 22300)
                    {
                        float L = 0;
                        float W = 0;
                        float H = 0;
                        string[] realSize = ptcd.realSize.Split(new char[] { '_' });
                        // Only sizes with exactly three parts are read; other products of these
                        // categories are ignored.
                        if (realSize.Length == 3)
                        {
                            if (float.TryParse(realSize[0], out L))
                            {
                                if (float.TryParse(realSize[1], out W))
                                {
                                    if (float.TryParse(realSize[2], out H))
                                    {
                                        // The product with the largest positive H sets ylight to
                                        // marginFloor × Scale − H − 50; for example, 2800 − 300 −
                                        // 50 = 2450 when marginFloor × Scale is 2800. A tie keeps
                                        // the first, and an H of 0 or less never replaces the
                                        // default.
                                        if (H > ylight2)
                                        {
                                            ylight2 = H;
                                            ylight = (float)(ptcd.marginFloor * ShareMethods.currentProgramData.Scale - H - 50);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

        }
        // Candidates are collected before any wall check so that duplicates and neighbours can be
        // counted across all products.
        List<RealProLight> tempProLight = new List<RealProLight>();
        // Iterates every product of the current program, not only roomDto's list; the room check
        // below filters them.
        foreach (RoomProductDto rTtmp in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (rTtmp != null)
            {
                if (rTtmp.DeleteStatus != 1)
                {
                    // Skips the categories that isOnlyCreateIn3D reports and the fixed list of
                    // excluded category IDs.
                    if (!ShareMethods.shareMethods.isOnlyCreateIn3D(rTtmp.categoryID) && rTtmp.categoryID != 3219 && rTtmp.categoryID != 3306 && rTtmp.categoryID != 7360 && rTtmp.categoryID != 3220 && rTtmp.categoryID != 3235 && rTtmp.categoryID != 3085 && rTtmp.categoryID != 3090 && rTtmp.categoryID != 3180 && rTtmp.categoryID != 3175 && rTtmp.categoryID != 9046 && rTtmp.categoryID != 3405 && rTtmp.categoryID != 9034 && rTtmp.categoryID != 3307)
                    {
                        string[] coordinatelist = rTtmp.coordinate.Split(new char[] { '_' });
                        string roomguidofproduct = "";

                        HouseGroupProduct group1 = null;
                        HouseGroupProduct group2 = null;
                        // Room lookup order: a grouped product is located by group2's coordinate,
                        // and that room GUID is written into both group objects. An ungrouped
                        // product already assigned to this room is kept. Anything else is located
                        // by its own coordinate. float.Parse throws on an unreadable coordinate,
                        // unlike the TryParse checks further down.
                        GroupController.Instance.GetProductInGroupAndLevel1Group(rTtmp.gUID, out group1, out group2);
                        if (group1 != null && group2 != null)
                        {
                            string[] group2coordinatelist = group2.coordinate.Split(new char[] { '_' });
                            roomguidofproduct = ShareMethods.GetLoactionInRoomInside(new Vector2(float.Parse(group2coordinatelist[0]), float.Parse(group2coordinatelist[1])));
                            group2.RoomDtoGUID = roomguidofproduct;
                            group1.RoomDtoGUID = roomguidofproduct;
                        }
                        else if (rTtmp.RoomDtoGuid == roomDto.gUID)
                        {
                            roomguidofproduct = rTtmp.RoomDtoGuid;
                        }
                        else
                        {
                            roomguidofproduct = ShareMethods.GetLoactionInRoomInside(new Vector2(float.Parse(coordinatelist[0]), float.Parse(coordinatelist[1])));
                        }

                        if (roomguidofproduct == roomDto.gUID)
                        {

                            string[] realSizeList = rTtmp.realSize.Split(new char[] { '_' });

                            float lenght = 0;
                            float weight = 0;
                            float height = 0;
                            float x = 0;
                            float y = 0;

                            if (float.TryParse(realSizeList[0], out lenght))
                                if (float.TryParse(realSizeList[1], out weight))
                                    if (float.TryParse(realSizeList[2], out height))
                                        if (float.TryParse(coordinatelist[0], out x))
                                            if (float.TryParse(coordinatelist[1], out y))
                                            {
                                                // Only products whose marginFloor + height is at
                                                // most 1700 get lights.
                                                if (rTtmp.marginFloor + height <= 1700)
                                                {
                                                    // Products under 1000 in both weight and lenght get
                                                    // one light. Others get a pair of lights for each of
                                                    // these sizes that is 1000 or more, so a product
                                                    // large in both gets up to four.
                                                    if (weight < 1000 && lenght < 1000)
                                                    {
                                                        if (group1 != null && group2 != null)
                                                        {
                                                            GameObject zhuangshi = ShareMethods.GetProductGObj(rTtmp.gUID);
                                                            if (zhuangshi != null)
                                                            {
                                                                Vector3 inHosePos = GlobalObject.houseAnchor.transform.InverseTransformPoint(zhuangshi.transform.position);//计算产品模型中心点在房间内位置
                                                                x = inHosePos.x;
                                                                y = inHosePos.y;
                                                            }
                                                        }
                                                        // createDefaultSheDeng builds the light at ylight.
                                                        // Type, colour and angles are then set the same way
                                                        // for every spot light, and productGUID ties the
                                                        // light to the product; larger products share it
                                                        // across several lights.
                                                        LightDto lightDto = ShareMethods.createDefaultSheDeng(ylight);
                                                        lightDto.lightType = "128";
                                                        lightDto.color = "255_241_230";
                                                        lightDto.angleX = 0;
                                                        lightDto.angle = 0;
                                                        lightDto.productGUID = rTtmp.gUID;
                                                        lightDto.coordinate = x.ToString() + "_" + y.ToString();
                                                        RealProLight realLight = new RealProLight();
                                                        realLight.lightdto = lightDto;
                                                        realLight.vec = new UnityEngine.Vector2(x, y);
                                                        bool isExit = false;
                                                        // Scans existing candidates newest first. Within 50,
                                                        // the new light is dropped; within 200, the new
                                                        // light's rangeNum is set to 1 (never higher) and
                                                        // the existing one's is increased. The loop breaks
                                                        // only on a drop, so neighbours counted before it
                                                        // keep their increase: with A at (0,0) and B at
                                                        // (150,0), a new C at (30,0) first raises B to 2 and
                                                        // is then dropped by A.
                                                        for (int i = tempProLight.Count - 1; i >= 0; i--)
                                                        {
                                                            if (Vector2.Distance(realLight.vec, tempProLight[i].vec) < 50)//小于5公分认为信任
                                                            {
                                                                isExit = true;
                                                                break;
                                                            }
                                                            else if (Vector2.Distance(realLight.vec, tempProLight[i].vec) < 200)
                                                            {
                                                                realLight.rangeNum = 1;
                                                                tempProLight[i].rangeNum++;
                                                            }
                                                        }
                                                        if (!isExit)
                                                        {
                                                            tempProLight.Add(realLight);
                                                        }

                                                    }
                                                    else
                                                    {
                                                        // The product's model must be in the scene and carry
                                                        // a BoxCollider. The lights go at the two ends of
                                                        // the collider's local y axis, moved into
                                                        // houseAnchor local space, where x and y give the
                                                        // plan position.
                                                        if (weight >= 1000)
                                                        {
                                                            GameObject zhuangshi = ShareMethods.GetProductGObj(rTtmp.gUID);
                                                            if (zhuangshi != null)
                                                            {
                                                                Vector3 inHosePos = GlobalObject.houseAnchor.transform.InverseTransformPoint(zhuangshi.transform.position);//计算产品模型中心点在房间内位置
                                                                BoxCollider bCollider = zhuangshi.transform.GetComponent<BoxCollider>();


                                                                Vector3 pd1 = bCollider.center - new Vector3(0, bCollider.size.y, 0) * 0.5f;//产品包围盒蕞下点（局部坐标）
                                                                Vector3 localPoint1 = GlobalObject.houseAnchor.transform.InverseTransformPoint(zhuangshi.transform.TransformPoint(pd1));//将产品包围盒点转换为世界坐标在转换为房间局部坐标 

                                                                Vector3 pd2 = bCollider.center + new Vector3(0, bCollider.size.y, 0) * 0.5f;//产品包围盒蕞上点（局部坐标）
                                                                Vector3 localPoint2 = GlobalObject.houseAnchor.transform.InverseTransformPoint(zhuangshi.transform.TransformPoint(pd2));//将产品包围盒点转换为世界坐标在转换为房间局部坐标 


                                                                LightDto linght1 = ShareMethods.createDefaultSheDeng(ylight);
                                                                linght1.lightType = "128";
                                                                linght1.color = "255_241_230";
                                                                linght1.angleX = 0;
                                                                linght1.angle = 0;
                                                                linght1.productGUID = rTtmp.gUID;
                                                                linght1.coordinate = localPoint1.x.ToString() + "_" + localPoint1.y.ToString();
                                                                RealProLight real1 = new RealProLight();
                                                                real1.lightdto = linght1;
                                                                real1.vec = new UnityEngine.Vector2(localPoint1.x, localPoint1.y);
                                                                // Each end point goes through the same duplicate and
                                                                // neighbour check as a single light.
                                                                bool isExit = false;
                                                                for (int i = tempProLight.Count - 1; i >= 0; i--)
                                                                {
                                                                    if (Vector2.Distance(real1.vec, tempProLight[i].vec) < 50)//小于5公分认为信任
                                                                    {
                                                                        isExit = true;
                                                                        break;
                                                                    }
                                                                    else if (Vector2.Distance(real1.vec, tempProLight[i].vec) < 200)
                                                                    {
                                                                        real1.rangeNum = 1;
                                                                        tempProLight[i].rangeNum++;
                                                                    }
                                                                }
                                                                if (!isExit)
                                                                {
                                                                    tempProLight.Add(real1);
                                                                }

                                                                LightDto linght2 = ShareMethods.createDefaultSheDeng(ylight);
                                                                linght2.lightType = "128";
                                                                linght2.color = "255_241_230";
                                                                linght2.angleX = 0;
                                                                linght2.angle = 0;
                                                                linght2.productGUID = rTtmp.gUID;
                                                                linght2.coordinate = localPoint2.x.ToString() + "_" + localPoint2.y.ToString();
                                                                RealProLight real2 = new RealProLight();
                                                                real2.lightdto = linght2;
                                                                real2.vec = new UnityEngine.Vector2(localPoint2.x, localPoint2.y);
                                                                isExit = false;
                                                                for (int i = tempProLight.Count - 1; i >= 0; i--)
                                                                {
                                                                    if (Vector2.Distance(real2.vec, tempProLight[i].vec) < 50)//小于5公分认为信任
                                                                    {
                                                                        isExit = true;
                                                                        break;
                                                                    }
                                                                    else if (Vector2.Distance(real2.vec, tempProLight[i].vec) < 200)
                                                                    {
                                                                        real2.rangeNum = 1;
                                                                        tempProLight[i].rangeNum++;
                                                                    }
                                                                }
                                                                if (!isExit)
                                                                {
                                                                    tempProLight.Add(real2);
                                                                }
                                                            }
                                                        }
                                                        // Independently of the weight check, a lenght of
                                                        // 1000 or more adds lights at the two ends of the
                                                        // collider's local x axis.
                                                        if (lenght >= 1000)
                                                        {
                                                            GameObject zhuangshi = ShareMethods.GetProductGObj(rTtmp.gUID);
                                                            if (zhuangshi != null)
                                                            {
                                                                Vector3 inHosePos = GlobalObject.houseAnchor.transform.InverseTransformPoint(zhuangshi.transform.position);//计算产品模型中心点在房间内位置
                                                                BoxCollider bCollider = zhuangshi.transform.GetComponent<BoxCollider>();


                                                                // One end of the collider along its local x axis;
                                                                // pd2 is the other end.
                                                                Vector3 pd1 = bCollider.center - new Vector3(bCollider.size.x, 0, 0) * 0.5f;
                                                                Vector3 localPoint1 = GlobalObject.houseAnchor.transform.InverseTransformPoint(zhuangshi.transform.TransformPoint(pd1));//将产品包围盒点转换为世界坐标在转换为房间局部坐标 

                                                                Vector3 pd2 = bCollider.center + new Vector3(bCollider.size.x, 0, 0) * 0.5f;
                                                                Vector3 localPoint2 = GlobalObject.houseAnchor.transform.InverseTransformPoint(zhuangshi.transform.TransformPoint(pd2));//将产品包围盒点转换为世界坐标在转换为房间局部坐标 


                                                                LightDto linght1 = ShareMethods.createDefaultSheDeng(ylight);
                                                                linght1.lightType = "128";
                                                                linght1.color = "255_241_230";
                                                                linght1.angleX = 0;
                                                                linght1.angle = 0;
                                                                linght1.productGUID = rTtmp.gUID;
                                                                linght1.coordinate = localPoint1.x.ToString() + "_" + localPoint1.y.ToString();
                                                                RealProLight real1 = new RealProLight();
                                                                real1.lightdto = linght1;
                                                                real1.vec = new UnityEngine.Vector2(localPoint1.x, localPoint1.y);
                                                                bool isExit = false;
                                                                for (int i = tempProLight.Count - 1; i >= 0; i--)
                                                                {
                                                                    if (Vector2.Distance(real1.vec, tempProLight[i].vec) < 50)//小于5公分认为信任
                                                                    {
                                                                        isExit = true;
                                                                        break;
                                                                    }
                                                                    else if (Vector2.Distance(real1.vec, tempProLight[i].vec) < 200)
                                                                    {
                                                                        real1.rangeNum = 1;
                                                                        tempProLight[i].rangeNum++;
                                                                    }
                                                                }
                                                                if (!isExit)
                                                                {
                                                                    tempProLight.Add(real1);
                                                                }

                                                                LightDto linght2 = ShareMethods.createDefaultSheDeng(ylight);
                                                                linght2.lightType = "128";
                                                                linght2.color = "255_241_230";
                                                                linght2.angleX = 0;
                                                                linght2.angle = 0;
                                                                linght2.productGUID = rTtmp.gUID;
                                                                linght2.coordinate = localPoint2.x.ToString() + "_" + localPoint2.y.ToString();
                                                                RealProLight real2 = new RealProLight();
                                                                real2.lightdto = linght2;
                                                                real2.vec = new UnityEngine.Vector2(localPoint2.x, localPoint2.y);
                                                                isExit = false;
                                                                for (int i = tempProLight.Count - 1; i >= 0; i--)
                                                                {
                                                                    if (Vector2.Distance(real2.vec, tempProLight[i].vec) < 50)//小于5公分认为信任
                                                                    {
                                                                        isExit = true;
                                                                        break;
                                                                    }
                                                                    else if (Vector2.Distance(real2.vec, tempProLight[i].vec) < 200)
                                                                    {
                                                                        real2.rangeNum = 1;
                                                                        tempProLight[i].rangeNum++;
                                                                    }
                                                                }
                                                                if (!isExit)
                                                                {
                                                                    tempProLight.Add(real2);
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                        }
                    }
                }
            }

        }

        // Final pass: a candidate within 50 of any wall, measured by GetMinDistance against the
        // wall's begin and end points, is discarded. Every entry of allWallDic is checked, not
        // only roomDto's walls.
        foreach (RealProLight ptpc in tempProLight)
        {
            float mintDisan = 50;
            bool tinshi = true;
            foreach (KeyValuePair<string, RoomWallDto> k in allWallDic)
            {
                float distan = DrawRoomScript.drawRoomScript.shareMathD.GetMinDistance(k.Value.MyBPV2(), k.Value.MyEPV2(), ptpc.vec);
                if (distan < mintDisan)
                {
                    tinshi = false;
                    break;
                }
            }
            if (tinshi)
            {
                // Base power is 15000 + E × 10000, or 10000 + E × 5000 for CVRenderNormalGamma22;
                // an E of 0.6 gives 21000 or 13000.
                float power = 15000 + E * 10000;
                if (lightPackage == RenderLightPackage.CVRenderNormalGamma22)
                {
                    power = 10000 + E * 5000;
                }

                float powerJianRuo = 1000;

                // Each counted neighbour takes 1000 off, but the result never drops below half the
                // power. With a power of 21000, rangeNum 3 gives 18000; rangeNum 12 would give
                // 9000, so 10500 is used.
                ptpc.lightdto.brightness = power - ptpc.rangeNum * powerJianRuo > power * 0.5f ? power - ptpc.rangeNum * powerJianRuo : power * 0.5f;
                // The default JSON is saved after the brightness is set, and then the light is
                // added to the room.
                ptpc.lightdto.saveDefJsonStr();
                roomDto.addLightList.Add(ptpc.lightdto);
            }
        }
    }

    #region GetCVSence

    /// <summary>
    /// Walls and points keyed by GUID, shared by all three methods; because they are static, their
    /// contents persist across calls and rooms.
    /// </summary>
    private static Dictionary<string, RoomWallDto> allWallDic = new Dictionary<string, RoomWallDto>();
    private static Dictionary<string, RoomPointDto> allPointDic = new Dictionary<string, RoomPointDto>();

    /// <summary>
    /// 造型墙灯工厂集
    /// </summary>
    private static List<string> zaoXingQiangCategorys = new List<string>();

    #endregion

    #region 渲染1




    public class Region
    {
        public List<UnityEngine.Vector2> Dots = new List<UnityEngine.Vector2>();
        public List<LightDto> lights = new List<LightDto>();
        public LightDto light = new LightDto();
    }


    /// <summary>
    /// A spot light candidate: the light, its plan position for the distance checks, and rangeNum,
    /// the neighbour count used to dim it.
    /// </summary>
    private class RealProLight
    {
        public LightDto lightdto;
        public UnityEngine.Vector2 vec;
        public int rangeNum;
    }
    #endregion
}
