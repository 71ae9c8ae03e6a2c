/*
 * Builds default light and sun data for a room from its wall, window, point and product records.
 * It reads the static dictionaries allWallDic and allPointDic and appends LightDto objects to
 * roomDto.addLightList. One window light is made per live window, just off the wall. The sun is
 * put at a fixed distance from the room center, on the ray toward a given window when there is
 * one. The office default clears the room's lights, lays a grid of fill lights and passes room
 * products to floor and wall helpers. The ceiling routine cuts the simplified outline into grid
 * cells, fills plain cells through calculationCeilLight_QiWu2, then merges cells that form larger
 * rectangles and refills them.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;
public partial class RenderLight : MonoBehaviour
{
    /// <summary>
    /// Appends one window light per live window on each of the room's walls; existing entries in
    /// addLightList are kept, so calling it twice adds duplicates.
    /// </summary>
    private static void createWindowLight_QiWu2(RoomDto roomDto)
    {
        foreach (var wallGUID in roomDto.WallGUIDList)
        {
            RoomWallDto wall = null;
            if (allWallDic.ContainsKey(wallGUID))
            {
                wall = allWallDic[wallGUID];
            }

            // A wall GUID with no entry in allWallDic, or a wall whose DeleteStatus is 1, is
            // skipped silently.
            if (wall != null && wall.DeleteStatus != 1)//检测墙壁是否删除
            {
                //获取墙体起始结束点
                RoomPointDto beginPoint = null;
                if (allPointDic.ContainsKey(wall.BeginPointGUID))
                {
                    beginPoint = allPointDic[wall.BeginPointGUID];
                }
                RoomPointDto endPoint = null;
                if (allPointDic.ContainsKey(wall.EndPointGUID))
                {
                    endPoint = allPointDic[wall.EndPointGUID];
                }
                // A wall needs both endpoints in allPointDic and at least one window, or nothing
                // is produced for it.
                if (beginPoint != null && endPoint != null && wall.WallWindowList != null && wall.WallWindowList.Count > 0)
                {
                    foreach (RoomWallWindowDto window in wall.WallWindowList)
                    {
                        if (window != null && window.DeleteStatus != 1)//检测窗体是否删除
                        {
                            // realSize must hold at least three '_'-separated numbers; float.Parse
                            // throws on a non-numeric part and the indexing throws when fewer than
                            // three parts exist, ending the whole method.
                            string[] sizeStr_WindowWallPosYHeightList = window.realSize.Split('_');
                            float sizeStr_WindowWallPosX = float.Parse(sizeStr_WindowWallPosYHeightList[0]);
                            float sizeStr_WindowWallPosY = float.Parse(sizeStr_WindowWallPosYHeightList[1]);
                            float sizeStr_WindowWallPosHeight = float.Parse(sizeStr_WindowWallPosYHeightList[2]);

                            // The window's reference point is found by walking distanceFromStart
                            // along the wall from its begin point.
                            Vector2 windowCenter = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(beginPoint.MyV2(), endPoint.MyV2(), (float)window.distanceFromStart);
                            // The offset is one tenth of the second realSize part, but any value
                            // below 10 is replaced by 10, e.g. 240 gives 24 while 8 gives 10
                            // rather than 0.8.
                            float windowCenterOffsatLength = sizeStr_WindowWallPosY / 10f;
                            if (sizeStr_WindowWallPosY < 10)
                            {
                                windowCenterOffsatLength = 10;
                            }

                            // getp receives the wall begin, the window point and the offset, and
                            // three of its returned points are used: the midpoint of the first two
                            // is tested, and the other two become the candidate positions.
                            var dotList = DrawRoomScript.drawRoomScript.shareMathD.getp(beginPoint.MyV2(), windowCenter, windowCenterOffsatLength);
                            Vector2 dirDot = Vector2.zero; //光源照射方向b点
                            Vector2 posDot = Vector2.zero; //a点

                            // When either GuidelinesRay check passes for that midpoint, the light
                            // is stored at dotList[2]; otherwise it is stored at dotList[1].
                            if (ShareMethods.GuidelinesRay_X(roomDto.WallGUIDList, DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(dotList[0], dotList[1]), allPointDic, allWallDic) ||  ShareMethods.GuidelinesRay_Y(roomDto.WallGUIDList, DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(dotList[0], dotList[1]), allPointDic, allWallDic))
                            {
                                dirDot = dotList[1];
                                posDot = dotList[2];
                            }
                            else
                            {
                                posDot = dotList[1];
                                dirDot = dotList[2];
                            }

                            LightDto skylightDto = ShareMethods.createDefaultWindowLight(90);
                            skylightDto.productGUID = window.gUID;
                            // The light's angle is the negated wall direction, turned by 180 when
                            // this room is the one named in the wall's WallmeshARoomGuid, so the
                            // light faces the other way for the two rooms sharing a wall.
                            if (!string.IsNullOrEmpty(wall.WallmeshARoomGuid) && wall.WallmeshARoomGuid == roomDto.gUID)
                            {
                                skylightDto.angle = -DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(beginPoint.MyV2(), endPoint.MyV2()) + 180;
                            }
                            else
                            {
                                skylightDto.angle = -DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(beginPoint.MyV2(), endPoint.MyV2());
                            }

                            // The size string uses the first and third realSize parts; the second
                            // only feeds the offset above.
                            skylightDto.size = sizeStr_WindowWallPosX.ToString() + "_" + sizeStr_WindowWallPosHeight.ToString();
                            skylightDto.coordinate = posDot.x.ToString() + "_" + posDot.y.ToString();

                            // Half the window height is added to the scaled sill height, so the
                            // light sits at the window's vertical middle.
                            skylightDto.marginFloor = window.marginFloor * ShareMethods.currentProgramData.Scale + sizeStr_WindowWallPosHeight / 2;
                            skylightDto.openAffectReflections = true;
                            skylightDto.isWindowsLight = true;
                            skylightDto.isSkyLight = true;
                            roomDto.addLightList.Add(skylightDto);
                            // saveDefJsonStr runs only after every field is set, so the stored
                            // default reflects the final values.
                            skylightDto.saveDefJsonStr();
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Replaces the room's sun with a new one with fixed settings and places it on the room's +x
    /// side, or on the ray from the room center through mainLight's window when that window's wall
    /// and both endpoints are found and not deleted.
    /// </summary>
    private static void createSun_QiWu2(RoomDto roomDto, RoomWallWindowDto mainLight)
    {
        // Any earlier sunDto on the room is dropped, including its GUID.
        roomDto.sunDto = new SunDto();
        roomDto.sunDto.GUID = Guid.NewGuid().ToString();
        roomDto.sunDto.isOpen = true;
        roomDto.sunDto.IsHome = true;
        roomDto.sunDto.status = 1;
        roomDto.sunDto.angle = 35;
        roomDto.sunDto.marginFloor = 4000;
        roomDto.sunDto.waiJing = 1;
        roomDto.sunDto.SunType = 2;

        roomDto.sunDto.rpsFileName = "QiWu2.rps";
        float OutMinHeight = 0;
        Vector2 CenterOfRoom = ShareMethods.GetRoomCenter(roomDto, out OutMinHeight);
        // The light range object is moved to the room center scaled down by exceptNum, just below
        // zero height.
        GlobalObject.lightRange.transform.localPosition = new Vector3(CenterOfRoom.x / ShareMethods.exceptNum, -0.01f, CenterOfRoom.y / ShareMethods.exceptNum);

        float offset = 0;
        // offset is the larger of OutMinHeight and the room height scaled by exceptNum.
        if (OutMinHeight > ShareMethods.returnRoomHeight(roomDto) * ShareMethods.exceptNum)
        {
            offset = OutMinHeight;
        }
        else
        {
            offset = ShareMethods.returnRoomHeight(roomDto) * ShareMethods.exceptNum;
        }
        // Default position: one and a half offsets along +x from the room center; it stays in
        // force when mainLight is null or its wall or points are missing.
        roomDto.sunDto.coordinate = (CenterOfRoom.x + offset + offset / 2).ToString() + "_" + CenterOfRoom.y.ToString();
        if (mainLight != null)
        {
            RoomWallDto wall = null;
            if (allWallDic.ContainsKey(mainLight.wallGUID))
            {
                wall = allWallDic[mainLight.wallGUID];
            }
            if (wall != null)
            {
                //获取墙体起始结束点
                RoomPointDto beginPoint = null;
                if (allPointDic.ContainsKey(wall.BeginPointGUID))
                {
                    beginPoint = allPointDic[wall.BeginPointGUID];
                }
                RoomPointDto endPoint = null;
                if (allPointDic.ContainsKey(wall.EndPointGUID))
                {
                    endPoint = allPointDic[wall.EndPointGUID];
                }
                // Here the endpoints must have DeleteStatus exactly 0, not merely other than 1.
                if (beginPoint != null && endPoint != null && beginPoint.DeleteStatus == 0 && endPoint.DeleteStatus == 0)
                {
                    Vector2 meshLightPos = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(beginPoint.MyV2(), endPoint.MyV2(), (float)mainLight.distanceFromStart);

                    Vector3 mainLightPos = new Vector3(meshLightPos.x, 0, meshLightPos.y);//墙体窗体位置
                    Vector3 sunPos = new Vector3(CenterOfRoom.x + offset + offset / 2, 0, CenterOfRoom.y);//太阳光位置
                    float meshSunDistance = Vector3.Distance(new Vector3(CenterOfRoom.x, 0, CenterOfRoom.y), sunPos);//mesh与太阳光的距离
                    float wallsunDistance = Vector3.Distance(new Vector3(CenterOfRoom.x, 0, CenterOfRoom.y), mainLightPos);//mesh与主墙体的距离

                    // MoveTowards with wallsunDistance minus meshSunDistance leaves the sun at
                    // meshSunDistance from the center, on the line through the window: center
                    // (0,0), window (2000,0), offset 3000 gives meshSunDistance 4500 and step
                    // -2500, and a negative step moves away from the center, to (4500,0). A window
                    // nearer than 4500 is pushed out; one farther out is pulled in.
                    Vector3 targetMeshLightPos = Vector3.MoveTowards(mainLightPos, new Vector3(CenterOfRoom.x, 0, CenterOfRoom.y), wallsunDistance - meshSunDistance);

                    roomDto.sunDto.coordinate = targetMeshLightPos.x.ToString() + "_" + targetMeshLightPos.z.ToString();
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the room's default lights from scratch: a fill-light grid over the room's length
    /// and width, then the per-product helpers. A null room is ignored.
    /// </summary>
    public static void setDefaultByOffice(RoomDto roomDto)
    {
        if (roomDto == null)
        {
            return;
        }
        if (roomDto.addLightList == null)
        {
            roomDto.addLightList = new List<LightDto>();
        }
        // All earlier lights in the room's list are discarded before the grid is laid.
        roomDto.addLightList.Clear();

        float OutMinHeight = 0;
        //原始中心点
        Vector2 OriginCenterPoint = ShareMethods.GetRoomCenter(roomDto, out OutMinHeight);
        float LongMax = 0;
        float ShortMax = 0;
        //长边与短边最大值
        ShareMethods.GetRoomMaxLengthAndWidth(roomDto, out LongMax, out ShortMax);

        // Room height scaled by 1000 and rounded up; highLim below starts 250 under it.
        int height = Mathf.CeilToInt(ShareMethods.returnRoomHeight(roomDto) * 1000);

        //默认偏移点
        float longStart = OriginCenterPoint.x - LongMax / 2 + 100;
        // The grid starts 100 in from the minimum-x edge and 100 in from the maximum-y edge, and
        // lights then run toward +x and -y, so both ends keep a 100 margin.
        float ShortStart = OriginCenterPoint.y + ShortMax / 2 - 100;
        //间隔长度
        var lightDelay = 185.7f;
        //间隔个数
        var boseX = 0;
        var intervalX = 0f;
        // Spans of 250 or more get ceil(span / 185.7) lights spread end to end: LongMax 1000 gives
        // span 800, 800 / 185.7 ≈ 4.31, so 5 lights 200 apart from longStart to longStart + 800.
        // The count is at least 2 here, so the division never hits zero.
        if (LongMax - 200 >= 250)
        {
            boseX = Mathf.CeilToInt((LongMax - 200) / lightDelay);
            intervalX = (LongMax - 200) / (boseX - 1);
        }
        else if (LongMax - 200 >= 100)
        {
            // Spans from 100 up to 250 get exactly two lights, one at each margin.
            boseX = 2;
            intervalX = LongMax - 200;
        }
        else
        {
            // Shorter rooms get a single row placed at the center x.
            boseX = 1;
            intervalX = 0f;
            longStart = OriginCenterPoint.x;
        }

        var boseY = 0;
        var intervalY = 0f;
        // The short side follows the same three cases, with the single-light fallback at the
        // center y.
        if (ShortMax - 200 >= 250)
        {
            boseY = Mathf.CeilToInt((ShortMax - 200) / lightDelay);
            intervalY = (ShortMax - 200) / (boseY - 1);
        }
        else if (ShortMax - 200 >= 100)
        {
            boseY = 2;
            intervalY = (ShortMax - 200);
        }
        else
        {
            boseY = 1;
            intervalY = 0f;
            ShortStart = OriginCenterPoint.y;
        }

        List<RoomProductDto> youGuangList = new List<RoomProductDto>();
        // highLim is the height given to every grid light and, minus 50, to the product helpers;
        // it only ever decreases from height - 250.
        var highLim = height - 250;//间接照明的光线距离地面的最大限度

        foreach (var productGuid in roomDto.RoomProductDtoGUIDList)
        {
            var productDto = ShareMethods.GetProductDataByGUID(productGuid);
            if (productDto != null && productDto.DeleteStatus != 1)
            {
                // Only products with categoryID 7333 or 22300 can lower highLim.
                if (productDto.categoryID == 7333 || productDto.categoryID == 22300)
                {
                    string[] realSize_product = productDto.realSize.Split('_');
                    string[] coordinate_product = productDto.coordinate.Split('_');
                    float Realsize_X = 0;
                    float Realsize_Y = 0;
                    float Realsize_Z = 0;
                    float coordinate_X = 0;
                    float coordinate_Y = 0;


                    // A non-numeric part makes TryParse fail and the product is skipped, but
                    // realSize needs three parts and coordinate two, or the indexing throws.
                    if (float.TryParse(realSize_product[0], out Realsize_X) && float.TryParse(realSize_product[1], out Realsize_Y) && float.TryParse(realSize_product[2], out Realsize_Z) && float.TryParse(coordinate_product[0], out coordinate_X) && float.TryParse(coordinate_product[1], out coordinate_Y))
                    {
                        // The product's scaled marginFloor minus its third size part is its lower
                        // face; if that is below highLim it becomes the new limit, truncated to an
                        // int.
                        if (highLim > productDto.marginFloor * ShareMethods.currentProgramData.Scale - Realsize_Z)
                        {
                            highLim = (int)(productDto.marginFloor * ShareMethods.currentProgramData.Scale - Realsize_Z);
                        }
                        youGuangList.Add(productDto);
                    }
                }
            }
        }

        var lightX = longStart;
        var lightY = ShortStart;
        // Lights are emitted column by column: x advances by intervalX per outer step, y descends
        // by intervalY per inner step and resets to ShortStart, giving boseX × boseY lights.
        for (int i = 0; i < boseX; i++)
        {
            for (int j = 0; j < boseY; j++)
            {
                // Each grid light gets a fresh GUID, so regenerating never reuses an earlier
                // light's productGUID.
                LightDto lightDto = ShareMethods.createDefaultBuGuang(highLim);
                lightDto.productGUID = Guid.NewGuid().ToString();

                lightDto.coordinate = lightX.ToString() + "_" + lightY.ToString();
                lightY = lightY - intervalY;
                roomDto.addLightList.Add(lightDto);
                lightDto.saveDefJsonStr();
            }
            lightY = ShortStart;
            lightX = lightX + intervalX;
        }

        // Every live product whose RoomDtoGuid contains this room's gUID is passed here, so a
        // category 7010 product is handled both by this loop and by the next one.
        foreach (var floorRoom in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (floorRoom != null && floorRoom.DeleteStatus != 1 && floorRoom.RoomDtoGuid.Contains(roomDto.gUID))
            {
                createFloorProDefLight_Office(floorRoom, roomDto, highLim - 50);
            }
        }

        //生成壁龛射灯
        foreach (var wallRoom in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            // Only category 7010 products reach the wall helper; both helpers get a height 50
            // below highLim.
            if (wallRoom != null && wallRoom.DeleteStatus != 1 && wallRoom.RoomDtoGuid.Contains(roomDto.gUID) && wallRoom.categoryID == 7010)
            {
                createWallProDefLight_Office(wallRoom, roomDto, highLim - 50);
            }
        }
    }


    /// <summary>
    /// 在房间顶部默认生成普通吊顶灯
    /// </summary>
    /// <param name="roomDto"></param>
    /// <param name="allRoomProDic"></param>
    private static void createCeilLight_Qiwu2(RoomDto roomDto, Dictionary<string, RoomProductDto> allRoomProDic)
    {
        // Lights hang 50 below the scaled room height unless a category 7333 or 22300 product is
        // present.
        float marginFloor = ShareMethods.returnRoomHeight(roomDto) * 1000 - 50;
        float boardHeight = 0;
        foreach (string roomproGUID in roomDto.RoomProductDtoGUIDList)
        {
            RoomProductDto house_Product = ShareMethods.GetProductDataByGUID(roomproGUID);
            if (house_Product != null && house_Product.DeleteStatus != 1)
            {
                if (house_Product.categoryID == 7333 || house_Product.categoryID == 22300)
                {
                    string[] realSize_product = house_Product.realSize.Split('_');
                    float realsize_X = 0;
                    float realsize_Y = 0;
                    float realsize_Z = 0;

                    if (realSize_product.Length == 3 && float.TryParse(realSize_product[0], out realsize_X) && float.TryParse(realSize_product[1], out realsize_Y) && float.TryParse(realSize_product[2], out realsize_Z))
                    {
                        // The product with the largest third size part decides the height, not the
                        // lowest one; a product whose third part is 0 or less never changes it.
                        if (realsize_Z > boardHeight)
                        {
                            boardHeight = realsize_Z;
                            marginFloor = (float)(house_Product.marginFloor * ShareMethods.currentProgramData.Scale - realsize_Z - 50);
                        }
                    }
                }
            }
        }

        //获取化简过的墙点
        List<string> inRoomPointListGUID;
        List<string> inRoomWallListGUID;
        // The helper returns the GUIDs of the room's outline points and walls; the rest of the
        // method works only on these.
        ShareMethods.shareMethods.clearInRoomPointAndWall(roomDto, out inRoomPointListGUID, out inRoomWallListGUID);

        int iTemp = 0;
        int jTemp = 0;
        int kTemp = 0;

        List<RoomWallDto> inRoomWallList = new List<RoomWallDto>();//获取当前的墙体信息
        foreach (var wallGUID in inRoomWallListGUID)
        {
            if (allWallDic.ContainsKey(wallGUID))
            {
                RoomWallDto wall = allWallDic[wallGUID];
                inRoomWallList.Add(wall);
            }
        }

        Vector2[][] wallList = new Vector2[inRoomWallList.Count][];
        //获取墙点
        foreach (var wall in inRoomWallList)
        {
            // allPointDic is indexed without a ContainsKey check here, so a wall whose endpoint is
            // missing throws KeyNotFoundException.
            Vector2 point1 = allPointDic[wall.BeginPointGUID].MyV2();
            Vector2 point2 = allPointDic[wall.EndPointGUID].MyV2();
            wallList[iTemp] = new Vector2[2] { point1, point2 };
            iTemp++;
        }

        List<Vector2> newPointListGUID = new List<Vector2>();
        List<Vector2[]> newWallList = wallList.ToList();

        //将墙点进行化简
        foreach (var pointGUID in inRoomPointListGUID)
        {
            if (allPointDic.ContainsKey(pointGUID))
            {
                Vector2 point = allPointDic[pointGUID].MyV2();
                Vector2[] otherPoints = new Vector2[2];
                //获取目标点的另外两个相邻点
                foreach (var item in newWallList)
                {
                    // A wall ending at the point fills slot 0 with its begin, a wall starting
                    // there fills slot 1 with its end; with more matching walls the last one wins,
                    // and an unfilled slot stays at (0,0).
                    if (item.Contains(point))
                    {
                        if (item[0] != point)
                        {
                            otherPoints[0] = item[0];
                        }
                        else if (item[1] != point)
                        {
                            otherPoints[1] = item[1];
                        }
                    }
                }

                // A point is kept as a corner only if it is not collinear with its two neighbors
                // and the angle test exceeds 1; otherwise it is dropped and its two walls are
                // replaced below.
                Vector2[] neighbor = otherPoints.ToArray();//存储点的相邻点
                                                           //判断点是否在两个点的中线上
                if (!DrawRoomScript.drawRoomScript.shareMathD.ThreePointInLine(neighbor[0], neighbor[1], point)
                    && DrawRoomScript.drawRoomScript.shareMathD.Angle(neighbor[0], neighbor[1], point) > 1) //如果不在我们就添加此点到有效点列表里
                {
                    newPointListGUID.Add(point);
                }
                else //如果点在两个点的中线上就移除此点
                {
                    // The walls through the dropped point that also touch a neighbor are removed
                    // and one wall joining the two neighbors is added, so later points see the
                    // merged wall.
                    List<Vector2[]> removePointListGUID = new List<Vector2[]>();
                    foreach (var item in newWallList)
                    {
                        if (item.Contains(point))
                        {
                            if (item.Contains(neighbor[0]) || item.Contains(neighbor[1])) //将包含此点的其他墙删除
                            {
                                removePointListGUID.Add(item);
                            }
                        }
                    }
                    foreach (var item in removePointListGUID)
                    {
                        newWallList.Remove(item);
                    }
                    newWallList.Add(new Vector2[2] { neighbor[0], neighbor[1] });//将墙两点连接
                }
            }
        }

        wallList = newWallList.ToArray();//墙点重新赋值

        //排序点
        List<float> x_point = new List<float>();
        List<float> y_point = new List<float>();
        // Distinct x and y values of the kept corners are collected; a value within 1 of one
        // already taken is dropped, so the first one seen stands for the cluster.
        foreach (Vector2 dot in newPointListGUID)
        {
            if (!x_point.Contains(dot.x))
            {
                var exsit = true;
                foreach (var point in x_point)
                {
                    if (Mathf.Abs(point - dot.x) < 1)
                    {
                        exsit = false;
                        break;
                    }
                }
                if (exsit)
                {
                    x_point.Add(dot.x);
                }
            }
            if (!y_point.Contains(dot.y))
            {
                var exsit = true;
                foreach (var point in y_point)
                {
                    if (Mathf.Abs(point - dot.y) < 1)
                    {
                        exsit = false;
                        break;
                    }
                }

                if (exsit)
                {
                    y_point.Add(dot.y);
                }
            }
        }
        // Sorted ascending, these values become the grid lines that split the room into cells.
        x_point.Sort(delegate (float x, float y) { return x.CompareTo(y); });
        y_point.Sort(delegate (float x, float y) { return x.CompareTo(y); });

        //全房间分割二维数组
        Vector2[][] areaLightList = new Vector2[x_point.Count][];

        //取墙点最近的排序点
        for (iTemp = 0; iTemp <= wallList.Length - 1; iTemp++)
        {
            // Each wall endpoint is snapped to the first grid line within 1 on each axis, so the
            // exact Contains checks against cell corners below can match.
            var isX1 = true;
            var isX2 = true;
            var isY1 = true;
            var isY2 = true;
            foreach (float x in x_point)
            {
                if (isX1 && Mathf.Abs(x - wallList[iTemp][0].x) < 1)
                {
                    wallList[iTemp][0] = new Vector2(x, wallList[iTemp][0].y);
                    isX1 = false;
                }
                if (isX2 && Mathf.Abs(x - wallList[iTemp][1].x) < 1)
                {
                    wallList[iTemp][1] = new Vector2(x, wallList[iTemp][1].y);
                    isX2 = false;
                }

                if (!isX1 && !isX2)
                {
                    break;
                }
            }
            foreach (float y in y_point)
            {
                if (isY1 && Mathf.Abs(y - wallList[iTemp][0].y) < 1)
                {
                    wallList[iTemp][0] = new Vector2(wallList[iTemp][0].x, y);
                    isY1 = false;
                }
                if (isY2 && Mathf.Abs(y - wallList[iTemp][1].y) < 1)
                {
                    wallList[iTemp][1] = new Vector2(wallList[iTemp][1].x, y);
                    isY2 = false;
                }

                if (!isY1 && !isY2)
                {
                    break;
                }
            }
        }

        // areaLightList[i] holds the column at x_point[i], one point per y value in ascending
        // order, so [i][j] and [i+1][j+1] are opposite corners of a cell.
        int i = 0;
        foreach (float x in x_point)
        {
            List<Vector2> groupArea = new List<Vector2>();
            foreach (float y in y_point)
            {
                groupArea.Add(new Vector2(x, y));
            }
            areaLightList[i] = groupArea.ToArray();
            i++;
        }

        //吊顶灯队列
        List<Region> regionList = new List<Region>();

        //生成点坐标
        for (iTemp = 0; iTemp < areaLightList.Length - 1; iTemp++)
        {
            // One cell per pair of neighboring grid lines; with fewer than two distinct x or y
            // values no cell is formed.
            for (jTemp = 0; jTemp < areaLightList[iTemp].Length - 1; jTemp++)
            {
                Region region = new Region();
                List<Vector2> point = new List<Vector2>();//目标矩形四个点
                List<Vector2[]> lines = new List<Vector2[]>();//目标矩形四条边

                //获取目标矩形四个点
                point.Add(areaLightList[iTemp][jTemp]);
                point.Add(areaLightList[iTemp][jTemp + 1]);
                point.Add(areaLightList[iTemp + 1][jTemp]);
                point.Add(areaLightList[iTemp + 1][jTemp + 1]);

                //获取目标矩形四条边
                lines.Add(new Vector2[2] { areaLightList[iTemp][jTemp], areaLightList[iTemp][jTemp + 1] });
                lines.Add(new Vector2[2] { areaLightList[iTemp + 1][jTemp], areaLightList[iTemp + 1][jTemp + 1] });
                lines.Add(new Vector2[2] { areaLightList[iTemp][jTemp], areaLightList[iTemp + 1][jTemp] });
                lines.Add(new Vector2[2] { areaLightList[iTemp][jTemp + 1], areaLightList[iTemp + 1][jTemp + 1] });

                List<Vector2[]> boardList = new List<Vector2[]>();//与目标矩形相交的墙队列
                bool defaultAdd = true;

                for (kTemp = 0; kTemp <= wallList.Length - 1; kTemp++)
                {
                    // Both wall endpoints being cell corners means the wall is either a cell edge
                    // or the cell's diagonal.
                    if (point.Contains(wallList[kTemp][0]) && point.Contains(wallList[kTemp][1]))//完全重合这个矩形是墙
                    {
                        // An axis-aligned wall here is just a cell edge and does not block the
                        // cell.
                        if (wallList[kTemp][0].x == wallList[kTemp][1].x || wallList[kTemp][0].y == wallList[kTemp][1].y)
                            continue;

                        // Half the cell height and width: each triangle is filled with a rectangle
                        // of these sizes.
                        float lengthTempY = Vector2.Distance(areaLightList[iTemp][jTemp], areaLightList[iTemp][jTemp + 1]) / 2;
                        float lengthTempX = Vector2.Distance(areaLightList[iTemp][jTemp], areaLightList[iTemp + 1][jTemp]) / 2;

                        // The diagonal runs from the lower-left corner. For a cell 400 wide and
                        // 200 high at (0,0), pointCro1 is (100,150) in the upper-left triangle and
                        // pointCro2 is (300,50) in the lower-right; the first that passes a
                        // GuidelinesRay check is filled.
                        if (wallList[kTemp].Contains(areaLightList[iTemp][jTemp]))//判断点是否在墙线上//点到这个点 生成矩形
                        {
                            Vector2 pointCro1 = new Vector2(areaLightList[iTemp][jTemp].x + lengthTempX / 2, areaLightList[iTemp][jTemp].y + lengthTempY / 2 + lengthTempY);
                            Vector2 pointCro2 = new Vector2(areaLightList[iTemp][jTemp].x + lengthTempX / 2 + lengthTempX, areaLightList[iTemp][jTemp].y + lengthTempY / 2);
                            if (ShareMethods.GuidelinesRay_X(roomDto.WallGUIDList, pointCro1, allPointDic, allWallDic) || ShareMethods.GuidelinesRay_Y(roomDto.WallGUIDList, pointCro1, allPointDic, allWallDic))
                            {
                                calculationCeilLight_QiWu2(roomDto, pointCro1, lengthTempY, lengthTempX, marginFloor, newPointListGUID, allRoomProDic);
                            }
                            else if (ShareMethods.GuidelinesRay_X(roomDto.WallGUIDList, pointCro2, allPointDic, allWallDic) || ShareMethods.GuidelinesRay_Y(roomDto.WallGUIDList, pointCro2, allPointDic, allWallDic))
                            {
                                calculationCeilLight_QiWu2(roomDto, pointCro2, lengthTempY, lengthTempX, marginFloor, newPointListGUID, allRoomProDic);
                            }
                        }
                        else //点到这条边 生成矩形
                        {
                            // Otherwise the diagonal runs from the upper-left corner, and the
                            // candidates are the lower-left quarter point and the upper-right
                            // quarter point.
                            Vector2 pointCro3 = new Vector2(areaLightList[iTemp][jTemp].x + lengthTempX / 2, areaLightList[iTemp][jTemp].y + lengthTempY / 2);
                            Vector2 pointCro4 = new Vector2(areaLightList[iTemp][jTemp].x + lengthTempX / 2 + lengthTempX, areaLightList[iTemp][jTemp].y + lengthTempY / 2 + lengthTempY);
                            if (ShareMethods.GuidelinesRay_X(roomDto.WallGUIDList, pointCro3, allPointDic, allWallDic) || ShareMethods.GuidelinesRay_Y(roomDto.WallGUIDList, pointCro3, allPointDic, allWallDic))
                            {
                                calculationCeilLight_QiWu2(roomDto, pointCro3, lengthTempY, lengthTempX, marginFloor, newPointListGUID, allRoomProDic);
                            }
                            else if (ShareMethods.GuidelinesRay_X(roomDto.WallGUIDList, pointCro4, allPointDic, allWallDic) || ShareMethods.GuidelinesRay_Y(roomDto.WallGUIDList, pointCro4, allPointDic, allWallDic))
                            {
                                calculationCeilLight_QiWu2(roomDto, pointCro4, lengthTempY, lengthTempX, marginFloor, newPointListGUID, allRoomProDic);
                            }
                        }
                        // Lights for a diagonal cell are not kept in any region, so they never
                        // take part in merging; the cell gets no full-cell light.
                        defaultAdd = false;
                        break;
                    }
                    else//两点不完全重合
                    {
                        // For a wall that is not a cell diagonal, its crossing points with the
                        // cell edges it shares no endpoint with are collected; a crossing point
                        // whose normalized vector equals that of a cell corner is not counted.
                        List<Vector2> Dotd = new List<Vector2>();
                        foreach (Vector2[] dots in lines) //目标矩形四条边
                        {
                            if (!dots.Contains(wallList[kTemp][0]) && !dots.Contains(wallList[kTemp][1]))
                            {
                                Vector2 m_dot;
                                //两线相交
                                if (DrawRoomScript.drawRoomScript.shareMathD.GetIntersections(dots[0], dots[1], wallList[kTemp][0], wallList[kTemp][1], out m_dot) == 1 && !Dotd.Contains(m_dot))
                                {
                                    var d = true;
                                    foreach (var item in point)
                                    {
                                        if (item.normalized == m_dot.normalized)
                                        {
                                            d = false;
                                        }
                                    }
                                    if (d)
                                    {
                                        Dotd.Add(m_dot);
                                    }
                                }
                            }
                        }
                        if (Dotd.Count > 0)
                        {
                            boardList.Add(Dotd.ToArray());
                        }
                    }
                }

                //判断所有墙是否都与此矩形无交点
                if (boardList.Count > 0)
                    defaultAdd = false;

                /**
                 * 在矩形中间生成吊顶灯
                 * **/
                if (defaultAdd)
                {
                    // A cell no wall crosses is filled with lights around its center at full width
                    // and height.
                    float lengthTempY = Vector2.Distance(areaLightList[iTemp][jTemp], areaLightList[iTemp][jTemp + 1]);
                    float lengthTempX = Vector2.Distance(areaLightList[iTemp][jTemp], areaLightList[iTemp + 1][jTemp]);
                    Vector2 pointTemp = new Vector2(areaLightList[iTemp][jTemp].x + lengthTempX / 2, areaLightList[iTemp][jTemp].y + lengthTempY / 2);
                    // Distances are never negative, so the null return of
                    // calculationCeilLight_QiWu2 cannot occur here; cells whose lights all fail
                    // are not recorded as regions.
                    region.lights = calculationCeilLight_QiWu2(roomDto, pointTemp, lengthTempY, lengthTempX, marginFloor, newPointListGUID, allRoomProDic);
                    if (region.lights.Count > 0)
                    {
                        region.Dots = point;
                        regionList.Add(region);
                    }
                }
            }
        }

        //合并矩形
        for (iTemp = 0; iTemp < regionList.Count; iTemp++)
        {
            for (jTemp = 0; jTemp < regionList.Count; jTemp++)
            {
                //判断不为同一个区域
                if (iTemp != jTemp)
                {
                    // The two regions' corners that are not shared are collected; two cells
                    // sharing a full edge, e.g. (0,0),(0,1),(1,0),(1,1) and
                    // (1,0),(1,1),(2,0),(2,1), leave exactly four, the corners of their union
                    // (0,0),(0,1),(2,0),(2,1).
                    List<Vector2> region = new List<Vector2>();
                    // 获取两个区域的所有点
                    foreach (var dot in regionList[jTemp].Dots)
                    {
                        if (!regionList[iTemp].Dots.Contains(dot))
                        {
                            region.Add(dot);
                        }
                    }
                    foreach (var dot in regionList[iTemp].Dots)
                    {
                        if (!regionList[jTemp].Dots.Contains(dot))
                        {
                            region.Add(dot);
                        }
                    }

                    //满足点个数为4
                    if (region.Count == 4)
                    {
                        // This list belongs to regionList[iTemp], so AddRange grows it in place;
                        // all its lights are then taken out of the room's list before the union is
                        // refilled.
                        List<LightDto> lights = regionList[iTemp].lights; //获取与此区域的吊顶
                        lights.AddRange(regionList[jTemp].lights);

                        foreach (LightDto lightDto in lights)
                        {
                            roomDto.addLightList.Remove(lightDto);
                        }
                        Region region1 = new Region();
                        region1.Dots = region;
                        // left and right track the minimum and maximum x and y over the four
                        // corners, i.e. the union's bounding box.
                        Vector2 left = region1.Dots[0];
                        Vector2 right = region1.Dots[0];

                        // 获取此区的范围
                        foreach (var dot in region)
                        {
                            //左边
                            if (dot.x < left.x)
                            {
                                left = new Vector2(dot.x, left.y);
                            }
                            //右边
                            else if (dot.x > right.x)
                            {
                                right = new Vector2(dot.x, right.y);
                            }

                            //上边
                            if (dot.y < left.y)
                            {
                                left = new Vector2(left.x, dot.y);
                            }
                            //下边
                            else if (dot.y > right.y)
                            {
                                right = new Vector2(right.x, dot.y);
                            }
                        }
                        float LengthTempY = Vector2.Distance(new Vector2(0, left.y), new Vector2(0, right.y));
                        float LengthTempX = Vector2.Distance(new Vector2(left.x, 0), new Vector2(right.x, 0));
                        Vector2 pointTemp = new Vector2(left.x + LengthTempX / 2, left.y + LengthTempY / 2);
                        // The merged rectangle is refilled from its center, and its lights become
                        // the region's lights for any later merge.
                        region1.lights = calculationCeilLight_QiWu2(roomDto, pointTemp, LengthTempY, LengthTempX, marginFloor, newPointListGUID, allRoomProDic);
                        // The larger of the two indices is removed first, so the smaller one
                        // still points at its region. iTemp-- then rechecks the same slot, which now holds
                        // another region, against all the others.
                        regionList.RemoveAt(Math.Max(iTemp, jTemp));
                        regionList.RemoveAt(Math.Min(iTemp, jTemp));
                        regionList.Add(region1);
                        iTemp--;
                        break;

                    }
                }
            }
        }
    }

    /// <summary>
    /// 所有吊顶灯光生成
    /// </summary>
    /// <param name="roomDto"></param>
    /// <param name="centerV2"></param>
    /// <param name="areaWidth"></param>
    /// <param name="areaLength"></param>
    /// <param name="marginFloor"></param>
    /// <param name="orderDotsList"></param>
    /// <param name="allRoomProDic"></param>
    /// <param name="wallLimit"></param>
    /// <param name="brightness"></param>
    /// <returns></returns>

    private static List<LightDto> calculationCeilLight_QiWu2(RoomDto roomDto, Vector2 centerV2, float areaWidth, float areaLength, float marginFloor, List<Vector2> orderDotsList, Dictionary<string, RoomProductDto> allRoomProDic, float wallLimit = 100, int brightness = 30)
    {
        // Lights are laid on a grid spaced exceptNum apart and centered on centerV2, the longer
        // side along rotation; a negative length or width returns null instead of a list.
        if (areaLength < 0 || areaWidth < 0)
        { // 去除长度为负的区域
            return null;
        }

        float jiju = 0.1f;
        float ganju = 0.1f;

        var ischange = true;
        // The larger size is kept in areaLength; ischange stays true when areaLength, the x extent
        // as callers pass it, is already the larger, and rotate is then 90.
        if (areaLength < areaWidth)
        {
            ischange = false;
            float temp = areaLength;
            areaLength = areaWidth;
            areaWidth = temp;
        }

        var toalive = false;
        // Regions shorter than 150 get brightness 60 and smaller jiju and ganju; from just above
        // 150 up to 200 only SetLightDistribution changes. Exactly 150 matches neither branch.
        if (areaLength < 150)
        {
            brightness = 60;
            jiju = 0.05f;
            ganju = 0.05f;
            toalive = true;
        }
        else if (areaLength > 150 && areaLength < 200)
        {
            toalive = true;
        }

        //计算此区域的灯光个数
        int iTemp = (int)((areaLength - wallLimit * 2) / ShareMethods.exceptNum) + 1;
        // Counts per side: one light plus one per whole exceptNum left after a wallLimit margin at
        // each end; the int cast truncates toward zero, so a side short of 2 × wallLimit by less
        // than exceptNum still gets one light.
        int jTemp = (int)((areaWidth - wallLimit * 2) / ShareMethods.exceptNum) + 1;

        float rotate = 0;
        if (ischange) { rotate = 90; }
        List<LightDto> liglist = new List<LightDto>();
        Vector2 leftPoint = new Vector2();
        if (ischange)
        {
            // Long side along x: the start is half the grid span below the center on both axes,
            // and lights step +x per row and +y per column.
            leftPoint = new Vector2(centerV2.x - (iTemp - 1) * ShareMethods.exceptNum / 2f, centerV2.y - (jTemp - 1) * ShareMethods.exceptNum / 2f);
        }
        else
        {
            // Long side along y: the start is half the span above the center, and lights step -y
            // per row and -x per column.
            leftPoint = new Vector2(centerV2.x + (jTemp - 1) * ShareMethods.exceptNum / 2f, centerV2.y + (iTemp - 1) * ShareMethods.exceptNum / 2f);
        }

        for (int i = 0; i < iTemp; i++)
        {
            Vector2 point = new Vector2();
            if (ischange)
            {
                point = new Vector2(leftPoint.x + i * ShareMethods.exceptNum, leftPoint.y);
                for (int j = 0; j < jTemp; j++)
                {
                    Vector2 point2 = new Vector2();
                    //光位置计算
                    point2 = new Vector2(point.x, point.y + j * ShareMethods.exceptNum);
                    // Each position goes to the ceiling-light factory with the region's settings;
                    // a null result is skipped, so the list may hold fewer lights than iTemp ×
                    // jTemp.
                    LightDto wallLightDto = createCeilLightDto_PlywoodOrPaint(roomDto, point2, jiju, ganju, brightness, 0, marginFloor, rotate, orderDotsList, allRoomProDic);
                    if (wallLightDto != null)
                    {
                        // Every ceiling light gets color temperature 5500 with reflections off and
                        // specular closed.
                        wallLightDto.temperature = 5500;
                        wallLightDto.openAffectReflections = false;
                        wallLightDto.closeAffectSpecualr = true;
                        wallLightDto.SetLightDistribution = toalive;
                        liglist.Add(wallLightDto);
                    }
                }
            }
            else
            {
                point = new Vector2(leftPoint.x, leftPoint.y - i * ShareMethods.exceptNum);
                for (int j = 0; j < jTemp; j++)
                {
                    Vector2 point2 = new Vector2();
                    //光位置计算
                    point2 = new Vector2(point.x - j * ShareMethods.exceptNum, point.y);
                    LightDto wallLightDto = createCeilLightDto_PlywoodOrPaint(roomDto, point2, jiju, ganju, brightness, 0, marginFloor, rotate, orderDotsList, allRoomProDic);
                    if (wallLightDto != null)
                    {
                        wallLightDto.temperature = 5500;
                        wallLightDto.openAffectReflections = false;
                        wallLightDto.closeAffectSpecualr = true;
                        wallLightDto.SetLightDistribution = toalive;
                        liglist.Add(wallLightDto);
                    }
                }
            }
        }
        // The list may be empty, for instance when the factory declines every position.
        return liglist;
    }
}
