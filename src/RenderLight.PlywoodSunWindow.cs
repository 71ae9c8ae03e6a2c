/*
 * Builds the render lighting for a room: a sun, one light for each window that passes the checks,
 * and a set of ceiling lights, all written into the given RoomDto. createSun_PlywoodOrPaint
 * replaces roomDto.sunDto using settings chosen by the light package, and aims it from the room
 * centre or, when a main window is given, from that window's position.
 * createWindowLight_PlywoodOrPaint appends window lights to roomDto.addLightList and returns their
 * summed area, which is the WinArea that createCeilLight_Balance uses to pick an exposure value.
 * createCeilLight_Balance traces the ceiling outline, snaps it onto a grid of distinct X and Y
 * values, lights each grid cell that no outline edge cuts, and then merges neighbouring lit cells.
 * All three read the shared allWallDic and allPointDic lookups.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Newtonsoft.Json;
using System.Linq;

public partial class RenderLight : MonoBehaviour {
    /// <summary>
    /// 包豪斯-- 南墙 生成 射灯光
    /// </summary>
    /// <param name="roomDto"></param>
    static void createSun_PlywoodOrPaint(RoomDto roomDto, RoomWallWindowDto mainLight, RenderLightPackage lightPackage, float E = 0.6f) {
        // A new SunDto with a fresh GUID replaces any previous one, so every call resets all sun
        // settings rather than editing the old sun.
        roomDto.sunDto = new SunDto();
        roomDto.sunDto.GUID = Guid.NewGuid().ToString();
        roomDto.sunDto.isOpen = true;
        roomDto.sunDto.IsHome = false;
        roomDto.sunDto.status = 1;
        roomDto.sunDto.angle = 60;
        roomDto.sunDto.marginFloor = 10000;
        roomDto.sunDto.waiJing = 1;

        // The package picks the brightness: Balance gives 0.5, Real gives E * 0.1 (0.06 with the
        // default E of 0.6) and also stores E, and any other package gives 2. Only Real uses
        // SunType 1, a non-targeted directional sun and Real.rps.
        switch (lightPackage) {
            case RenderLightPackage.Balance:
                roomDto.sunDto.SunBrightness = 0.5;
                roomDto.sunDto.isTargetDirectionalSun = true;
                roomDto.sunDto.rpsFileName = "RenderVR_43_PlywoodOrPaint.rps";
                roomDto.sunDto.SunType = 0;
                break;
            case RenderLightPackage.Real:
                roomDto.sunDto.SunBrightness = E * 0.1;
                roomDto.sunDto.E = E;
                roomDto.sunDto.isTargetDirectionalSun = false;
                roomDto.sunDto.rpsFileName = "Real.rps";
                roomDto.sunDto.SunType = 1;
                break;
            default:
                roomDto.sunDto.SunBrightness = 2;
                roomDto.sunDto.isTargetDirectionalSun = true;
                roomDto.sunDto.rpsFileName = "RenderVR_43_PlywoodOrPaint.rps";
                roomDto.sunDto.SunType = 0;
                break;
        }
        // These values are set after the switch, so they are the same for every light package.
        roomDto.sunDto.kNum = 5800;
        roomDto.sunDto.r = 255;
        roomDto.sunDto.g = 241;
        roomDto.sunDto.b = 231;
        roomDto.sunDto.isAutoSet = true;
        //初始获取太阳位置 有的地方太阳效果刚开时候有问题 硬拉个场景光闪出来
        float science = 0;
        // GetRoomCenter returns the centre in plan units and fills science. lightRange is placed
        // at that centre divided by exceptNum, just below the floor at -0.01, with plan y going
        // into Unity z.
        Vector2 roomCenter = ShareMethods.GetRoomCenter(roomDto, out science);
        GlobalObject.lightRange.transform.localPosition = new Vector3(roomCenter.x / ShareMethods.exceptNum, -0.01f, roomCenter.y / ShareMethods.exceptNum);

        //默认南 15°的倍数取最最大值
        float AngleNum = ((int)(science / ShareMethods.exceptNum / 15) + 1) * 15;
        // AngleNum is rounded down to a whole step of 15 and then raised one step. A value of 32
        // gives (2 + 1) * 15 = 45, and exactly 30 also gives 45. The default sun coordinate lies
        // AngleNum * exceptNum along +x from the room centre, in "x_y" form.
        roomDto.sunDto.coordinate = (roomCenter.x + AngleNum * ShareMethods.exceptNum).ToString() + "_" + (roomCenter.y).ToString();

        //进行太阳射灯主次更新
        //获取起始边墙源数据
        if (mainLight != null) {
            // The coordinate is replaced only when the main window's wall and both of its end
            // points are found and neither point is deleted. In every other case the default
            // coordinate above remains.
            RoomWallDto wall = null;
            if (allWallDic.ContainsKey(mainLight.wallGUID)) { wall = allWallDic[mainLight.wallGUID]; }
            if (wall != null) {
                //获取起始端点源数据
                RoomPointDto p1 = null;
                if (allPointDic.ContainsKey(wall.BeginPointGUID)) { p1 = allPointDic[wall.BeginPointGUID]; }
                RoomPointDto p2 = null;
                if (allPointDic.ContainsKey(wall.EndPointGUID)) { p2 = allPointDic[wall.EndPointGUID]; }
                if (p1 != null && p2 != null && p1.DeleteStatus == 0 && p2.DeleteStatus == 0) {
                    //算出墙板向屋内偏移地坐标
                    Vector2 beginPointByMarginFloor = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(p1.MyV2(), p2.MyV2(), (float)(mainLight.distanceFromStart));
                    Vector3 winPoint = new Vector3(beginPointByMarginFloor.x, beginPointByMarginFloor.y, 0);
                    Vector3 lookPoint = new Vector3(roomCenter.x + AngleNum * ShareMethods.exceptNum, roomCenter.y, 0);
                    //墙线离中心点的绝对值
                    float dis1 = Vector3.Distance(new Vector3(roomCenter.x, roomCenter.y, 0), lookPoint);
                    float dis2 = Vector3.Distance(new Vector3(roomCenter.x, roomCenter.y, 0), winPoint);
                    // MoveTowards moves the window point toward the centre by dis2 - dis1, so the
                    // result ends dis1 from the centre, in line with the window. For example, with
                    // dis1 = 45 and dis2 = 100 it moves 55 inward. If dis2 < dis1, the negative
                    // step pushes the point outward by the difference, which again ends dis1 from
                    // the centre.
                    Vector3 NeedPositon = Vector3.MoveTowards(winPoint, new Vector3(roomCenter.x, roomCenter.y, 0), dis2 - dis1);
                    roomDto.sunDto.coordinate = NeedPositon.x.ToString() + "_" + NeedPositon.y.ToString();
                }
            }
        }
    }

    /// <summary>
    /// 包豪斯主题--计算出窗外光源到屋内光源的角度
    /// </summary>
    /// <param name="roomDto"></param>
    static float createWindowLight_PlywoodOrPaint(RoomDto roomDto, RenderLightPackage lightPackage, float lightFixNum = 1) {
        // Holds the sum of S over every window that gets a light, which is the value this method
        // returns.
        float WinArea = 0;
        foreach (var wallGUID in roomDto.WallGUIDList) {
            RoomWallDto wallDto = null;
            if (allWallDic.ContainsKey(wallGUID)) { wallDto = allWallDic[wallGUID]; }
            // Walls that are missing from allWallDic or deleted are skipped, and so are walls
            // whose begin or end point is missing, before any window is read.
            if (wallDto == null || wallDto.DeleteStatus == 1) { continue; }
            //获取起始端点源数据
            RoomPointDto p1 = null;
            if (allPointDic.ContainsKey(wallDto.BeginPointGUID)) { p1 = allPointDic[wallDto.BeginPointGUID]; }
            RoomPointDto p2 = null;
            if (allPointDic.ContainsKey(wallDto.EndPointGUID)) { p2 = allPointDic[wallDto.EndPointGUID]; }
            if (p1 == null || p2 == null) { continue; }
            // In HomeMode only, a wall with both WallmeshARoomGuid and WallmeshBRoomGuid set gets
            // no window lights. In other modes such walls are still processed.
            if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode && !string.IsNullOrEmpty(wallDto.WallmeshARoomGuid) && !string.IsNullOrEmpty(wallDto.WallmeshBRoomGuid)) { continue; }
            if (wallDto.WallWindowList == null || wallDto.WallWindowList.Count < 1) { continue; }
            foreach (RoomWallWindowDto window in wallDto.WallWindowList) {
                if (window == null || window.DeleteStatus == 1) { continue; }
                // realSize must hold at least three "_"-separated numbers read as width, depth and
                // height. float.Parse throws on a missing or non-numeric part, which stops the
                // whole method.
                string[] WindowSize = window.realSize.Split('_');
                float winWidth = float.Parse(WindowSize[0]);
                float winDepth = float.Parse(WindowSize[1]);
                float winHeight = float.Parse(WindowSize[2]);
                Vector2 beginPointByMarginFloor = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(p1.MyV2(), p2.MyV2(), (float)(window.distanceFromStart));
                //光源平面
                float LightDis = winDepth / 10;
                //最少是10
                if (winDepth < 10) { LightDis = 10; }
                // LightDis is a tenth of the depth, with a floor of 10: depth 240 gives 24, and
                // depth 80 gives 10. The midpoint of ps[0] and ps[1] is tested with the X and Y
                // guideline rays against the room's walls. When either ray test passes, ps[2]
                // becomes newp4, the light's coordinate, and otherwise ps[1] does.
                Vector2[] ps = DrawRoomScript.drawRoomScript.shareMathD.getp(p1.MyV2(), beginPointByMarginFloor, LightDis);
                Vector2 newp3, newp4;
                if (ShareMethods.GuidelinesRay_X(roomDto.WallGUIDList, DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(ps[0], ps[1]), allPointDic, allWallDic) || ShareMethods.GuidelinesRay_Y(roomDto.WallGUIDList, DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(ps[0], ps[1]), allPointDic, allWallDic)) {
                    newp3 = ps[1];
                    newp4 = ps[2];
                } else {
                    newp3 = ps[2];
                    newp4 = ps[1];
                }
                //创建新的窗外光源
                double angle = 90;
                // The angle passed to createDefaultWindowLight is 60 for the Real package and 90
                // for all others.
                if (lightPackage == RenderLightPackage.Real) { angle = 60; }
                LightDto newWindowLight = ShareMethods.createDefaultWindowLight(angle);
                newWindowLight.productGUID = window.gUID;
                newWindowLight.color = "211_227_255";
                // The light angle is the negated angle of the wall line, turned a further 180 when
                // this room is the wall's A side, so the two sides of one wall get opposite
                // angles.
                if (!string.IsNullOrEmpty(wallDto.WallmeshARoomGuid) && wallDto.WallmeshARoomGuid == roomDto.gUID) {
                    newWindowLight.angle = -DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(p1.MyV2(), p2.MyV2()) + 180f;
                } else {
                    newWindowLight.angle = -DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(p1.MyV2(), p2.MyV2());
                }

                // The size string is "width_height" and drops the depth part of realSize.
                newWindowLight.size = (winWidth).ToString() + "_" + winHeight.ToString();
                if (lightPackage == RenderLightPackage.Real) {
                    //把窗户后退
                    float setBack = Mathf.Sin(60 * Mathf.Deg2Rad) * winHeight / 10;
                    // For Real, the light moves back toward newp3 by sin 60° * height / 10. A
                    // height of 1500 gives about 0.866 * 150 = 129.9. MoveTowards never carries it
                    // past newp3.
                    newp4 = Vector3.MoveTowards(newp4, newp3, setBack);
                }
                newWindowLight.coordinate = (newp4.x).ToString() + "_" + (newp4.y).ToString();
                // Window sill height is scaled to scene units, then half the window height is added
                // to centre the light vertically on the opening.
                newWindowLight.marginFloor = window.marginFloor * ShareMethods.currentProgramData.Scale + winHeight / 2;
				// S divides both width and height by 1000, so a 2000 by 1500 opening gives 3. It
				// feeds both the Real brightness and the returned area.
				float S = (winWidth / 1000f) * (winHeight / 1000f);
                // For Real, the caller's lightFixNum is overwritten with 4 on each window. It then
                // drops by 0.2 for each unit of S above 4, by at most 3.5, so it never falls below
                // 0.5. S = 9 gives 3, and S = 30 gives 0.5. Other packages keep the caller's
                // value, which defaults to 1.
                if (lightPackage == RenderLightPackage.Real) {
                    lightFixNum = 4;
                    if (S > 4) {
                        float fixNum = (S - 4) * 0.2f;
                        lightFixNum -= fixNum < 3.5f ? fixNum : 3.5f;
                        Debug.Log(lightFixNum);
                    }
                    Debug.Log("窗户亮度 " + lightFixNum);
                }
                newWindowLight.brightness = lightFixNum;
                newWindowLight.openAffectReflections = lightPackage != RenderLightPackage.Balance || lightPackage != RenderLightPackage.Real;
                newWindowLight.isWindowsLight = true;
                // The light is added to addLightList, and saveDefJsonStr is called only after
                // every field above has been set.
                roomDto.addLightList.Add(newWindowLight);
                newWindowLight.saveDefJsonStr();
				WinArea += S;
            }
        }
		// Returns the total area of all windows that were given a light, or 0 when the room has
		// none.
		return WinArea;
    }

    /// <summary>
    /// Places the ceiling lights for the Balance package. It finds the mounting height, adds lights
    /// over matching products, builds a grid from the ceiling outline, lights each uncut cell
    /// through calculationCeilLight_QiWu2, merges side-by-side lit cells, and sets the room
    /// exposure from WinArea and the ceiling area.
    /// </summary>
    static void createCeilLight_Balance(RoomDto roomDto, float WinArea) {
        // The default mounting height is the room height times 1000, minus 50. Products below may
        // lower it.
        float ceilMarginFloor = (ShareMethods.returnRoomHeight(roomDto) * 1000) - 50;
        float maxProductHeight = 0;
        foreach (string item in roomDto.RoomProductDtoGUIDList) {
            RoomProductDto product = ShareMethods.GetProductDataByGUID(item);
            if (product == null || product.DeleteStatus == 1) { continue; }
            // Only products with categoryID 7333 or 22300 are used, both for lowering
            // ceilMarginFloor and for the per-product lights added below.
            if (product.categoryID != 7333 && product.categoryID != 22300) { continue; }
            float length = 0;
            float width = 0;
            float height = 0;
            string[] sizes = product.realSize.Split('_');
            // Only the tallest category 7333 or 22300 product with a three-part size moves
            // ceilMarginFloor, so ceiling lights hang 50 below its underside.
            if (sizes.Length == 3 && float.TryParse(sizes[0], out length) && float.TryParse(sizes[1], out width) && float.TryParse(sizes[2], out height) && height > maxProductHeight) {
                maxProductHeight = height;
                ceilMarginFloor = (float)(product.marginFloor * ShareMethods.currentProgramData.Scale - height - 50);
            }
            // Outside HomeMode, each matching product gets its own light at its coordinate, sized
            // (width + 1000) / 10 by (length + 1000) / 10 and hung 50 below its underside.
            // coordinate must parse as "x_y" or float.Parse throws. When realSize did not parse,
            // height stays 0 and the light sits 50 below marginFloor * Scale.
            if (DrawRoomScript.drawRoomScript.AppCurrentMode != AppMode.HomeMode) {
                string[] coordParts = product.coordinate.Split('_');
                Vector2 productCenter = new Vector2(float.Parse(coordParts[0]), float.Parse(coordParts[1]));
                float lightMarginFloor = (float)(product.marginFloor * ShareMethods.currentProgramData.Scale - height - 50);
                SetlightDto(roomDto, productCenter, (width + 1000) / 10, (length + 1000) / 10, 0.1f, lightMarginFloor, 180, false);
            }
        }

        //清出非房间点位置
        ShareMethods.shareMethods.clearInRoomPointAndWall(roomDto, out List<string> ceilPointList, out List<string> wallList);

        //天花板点阵排序
        int i = 0, j = 0, x = 0;
        // Only wall ids found in allWallDic become edges. The direct allPointDic indexing that
        // follows throws if either end point of such a wall is missing.
        List<RoomWallDto> CeilWalllist = new List<RoomWallDto>();
        foreach (var item in wallList) {
            if (allWallDic.ContainsKey(item)) {
                CeilWalllist.Add(allWallDic[item]);
            }
        }

        // values holds one [begin, end] pair for each ceiling wall, in wallList order.
        Vector2[][] values = new Vector2[CeilWalllist.Count][];
        foreach (RoomWallDto item in CeilWalllist) {
            Vector2 v1 = allPointDic[item.BeginPointGUID].MyV2();
            Vector2 v2 = allPointDic[item.EndPointGUID].MyV2();
            values[i] = new Vector2[] { v1, v2 };
            i++;
        }

        //重制天花板点位
        List<Vector2> newCeilPoint = new List<Vector2>();
        //把天花板点位加入边线中
        List<Vector2[]> CeilValues = values.ToList();
        // For each ceiling point, slot 0 collects the start of an edge that ends at the point, and
        // slot 1 the end of an edge that starts at it. This gives its previous and next
        // neighbours. A slot that no edge fills stays at (0, 0).
        foreach (string item in ceilPointList) {
            if (allPointDic.ContainsKey(item)) {
                Vector2 temp = allPointDic[item].MyV2();
                Vector2[] SamePointArray = new Vector2[2];
                foreach (Vector2[] edge in CeilValues) {
                    if (edge.Contains(temp)) {
                        if (edge[0] != temp) { SamePointArray[0] = edge[0]; } else if (edge[1] != temp) { SamePointArray[1] = edge[1]; }
                    }
                }
                Vector2[] arraySam = SamePointArray.ToArray();
                // A point whose neighbours are not collinear with it and whose Angle is above 1 is
                // kept as a corner. Otherwise the edges that meet at it are removed and replaced
                // by one edge from the previous neighbour to the next, so a straight run becomes a
                // single edge.
                if (!DrawRoomScript.drawRoomScript.shareMathD.ThreePointInLine(arraySam[0], arraySam[1], temp) && DrawRoomScript.drawRoomScript.shareMathD.Angle(arraySam[0], arraySam[1], temp) > 1) {
                    //判断是否可以加入
                    newCeilPoint.Add(temp);
                } else {
                    List<Vector2[]> samelist = new List<Vector2[]>();
                    foreach (var edge in CeilValues) {
                        if (edge.Contains(temp)) {
                            if (edge.Contains(arraySam[0]) || edge.Contains(arraySam[1])) {
                                samelist.Add(edge);
                            }
                        }
                    }
                    foreach (var edge in samelist) {
                        CeilValues.Remove(edge);
                    }
                    CeilValues.Add(new Vector2[] { arraySam[0], arraySam[1] });
                }
            }
        }

        // values now holds the merged outline edges, and newCeilPoint holds only the kept corners.
        values = CeilValues.ToArray();
        //计算出延长线加上最终点阵
        List<Vector2> newCeilPoints = new List<Vector2>();
        //用集合保存 新增的墙线
        List<Vector2[]> newValuesCeilPoint = values.ToList();
        // Each slanted edge (one that differs in both x and y) is tested against every kept
        // corner. A corner whose x lies strictly inside the edge's x range adds the point on the
        // edge at that x, and likewise for y. For edge (0,0)-(100,50) and corner x 40, a = 0.5 and
        // b = 0, which gives (40,20). Two half edges to the new point are added, and the original
        // edge is kept.
        foreach (var item in values.ToList()) {
            if (item[0].x != item[1].x && item[0].y != item[1].y) {
                foreach (var corner in newCeilPoint) {
                    float mi1, ma1, mi2, ma2;
                    float a = 1;
                    float b = 0;
                    if (item[0].x > item[1].x) {
                        mi1 = item[1].x;
                        ma1 = item[0].x;
                    } else {
                        mi1 = item[0].x;
                        ma1 = item[1].x;
                    }
                    if (item[0].y > item[1].y) {
                        mi2 = item[1].y;
                        ma2 = item[0].y;
                    } else {
                        mi2 = item[0].y;
                        ma2 = item[1].y;
                    }
                    // Slope and intercept come from the end points of the edge; an edge with
                    // equal x was filtered out above, so the x difference is never zero.
                    a = (item[1].y - item[0].y) / (item[1].x - item[0].x);
                    b = item[0].y - a * item[0].x;
                    if ((corner.x > mi1 && corner.x < ma1)) {
                        float y = a * corner.x + b;
                        Vector2 checkP = new Vector2(corner.x, y);
                        newCeilPoints.Add(checkP);
                        Vector2[] line1 = new Vector2[2] { item[0], checkP };
                        Vector2[] line2 = new Vector2[2] { item[1], checkP };
                        newValuesCeilPoint.Add(line1);
                        newValuesCeilPoint.Add(line2);
                    }
                    if ((corner.y > mi2 && corner.y < ma2)) {
                        float crossX = (corner.y - b) / a;
                        Vector2 checkP = new Vector2(crossX, corner.y);
                        newCeilPoints.Add(checkP);
                        Vector2[] line1 = new Vector2[2] { item[0], checkP };
                        Vector2[] line2 = new Vector2[2] { item[1], checkP };
                        newValuesCeilPoint.Add(line1);
                        newValuesCeilPoint.Add(line2);
                    }
                }
            }
        }
        // The extra points and half edges are used only when fewer than 10 were found. Otherwise
        // newCeilPoint and values stay as they were before the split.
        if (newCeilPoints.Count < 10) {
            newCeilPoint.AddRange(newCeilPoints);
            values = newValuesCeilPoint.ToArray();
        }



        //将天花板点阵XY进行存储 进行排序
        List<float> CeilPoint_X = new List<float>();
        List<float> CeilPoint_Y = new List<float>();
        // Distinct X and Y values are gathered, and any value within 1 of one already taken is
        // dropped, so the first one seen wins. For example, 1000, 1000.5 and 2000 keep 1000 and
        // 2000. Both lists are then sorted ascending.
        foreach (Vector2 item in newCeilPoint) {
            if (!CeilPoint_X.Contains(item.x)) {
                bool temp = true;
                foreach (float taken in CeilPoint_X) {
                    if (Mathf.Abs(taken - item.x) < 1) {
                        temp = false;
                        break;
                    }
                }
                if (temp) { CeilPoint_X.Add(item.x); }
            }
            if (!CeilPoint_Y.Contains(item.y)) {
                bool temp = true;
                foreach (float taken in CeilPoint_Y) {
                    if (Mathf.Abs(taken - item.y) < 1) {
                        temp = false;
                        break;
                    }
                }
                if (temp) { CeilPoint_Y.Add(item.y); }
            }
        }
        CeilPoint_X.Sort((float x, float y) => { return x.CompareTo(y); });
        CeilPoint_Y.Sort((float x, float y) => { return x.CompareTo(y); });

        // The grid has one column for each distinct X value and one row entry for each distinct Y
        // value.
        Vector2[][] grid = new Vector2[CeilPoint_X.Count][];

        //以墙线端点和天花板点阵的XY的值保持一致
        for (j = 0; j <= values.Length - 1; j++) {

            // Each edge end is snapped to the first grid X and the first grid Y within 1, and an
            // end with no nearby value keeps its coordinate. The cell checks below use Contains,
            // which compares exact coordinates, so unsnapped ends would not match any grid corner.
            bool needBeginX = true, needEndX = true, needBeginY = true, needEndY = true;

            //遍历x 找最近的x
            foreach (float gridX in CeilPoint_X) {
                if (needBeginX && Mathf.Abs(gridX - values[j][0].x) < 1) {
                    values[j][0] = new Vector2(gridX, values[j][0].y);
                    needBeginX = false;
                }
                if (needEndX && Mathf.Abs(gridX - values[j][1].x) < 1) {
                    values[j][1] = new Vector2(gridX, values[j][1].y);
                    needEndX = false;
                }
                if (!needBeginX && !needEndX) { break; }
            }
            //遍历y 找最近的y
            foreach (float gridY in CeilPoint_Y) {
                if (needBeginY && Mathf.Abs(gridY - values[j][0].y) < 1) {
                    values[j][0] = new Vector2(values[j][0].x, gridY);
                    needBeginY = false;
                }
                if (needEndY && Mathf.Abs(gridY - values[j][1].y) < 1) {
                    values[j][1] = new Vector2(values[j][1].x, gridY);
                    needEndY = false;
                }
                if (!needBeginY && !needEndY) { break; }
            }
        }

        //以X为主的二维数组
        i = 0;
        // grid[i][j] = (X[i], Y[j]), the full grid; cells outside the room are filtered later by the
        // ray tests in calculationCeilLight_QiWu2 or by wall crossings.
        foreach (float gridX in CeilPoint_X) {
            // The column for this X holds every Y in ascending order, so grid[i][j] and grid[i +
            // 1][j + 1] are opposite corners of a cell.
            List<Vector2> tempList = new List<Vector2>();
            foreach (float gridY in CeilPoint_Y) {
                tempList.Add(new Vector2(gridX, gridY));
            }
            grid[i] = tempList.ToArray();
            i++;
        }
        //结束

        //天花板面积
        float areaMj = DrawRoomScript.drawRoomScript.shareMathD.PolygonAreas(newCeilPoint.ToArray()) / ShareMethods.exceptNum / ShareMethods.exceptNum;
        // The 0.01 keeps areaMj above zero. areaMj is the polygon area of the kept corners divided
        // by exceptNum twice.
        areaMj = areaMj + 0.01f;
        // Exposure is set only when WinArea is above 10 and the ceiling area is below 100. Above
        // 40 gives 0.4, above 30 gives 0.5, above 20 gives 0.6, and anything up to 20 gives 0.7.
        // For example, 25 gives 0.6. In all other cases ExposureControlValue is left unchanged.
        if (WinArea > 10 && areaMj < 100) {
            if (WinArea > 40) {
                roomDto.ExposureControlValue = 0.4f;
            } else if (WinArea > 30) {
                roomDto.ExposureControlValue = 0.5f;
            } else if (WinArea > 20) {
                roomDto.ExposureControlValue = 0.6f;
            } else {
                roomDto.ExposureControlValue = 0.7f;
            }
        }

        // Holds every undeleted product in the whole program, keyed by gUID, with the first of any
        // duplicates winning. setTempSizeAndCoordinate runs once for each entry added, and the
        // dictionary is passed to each calculationCeilLight_QiWu2 call.
        var allRoomProDic = new Dictionary<string, RoomProductDto>();
        foreach (var item in ShareMethods.currentProgramData.RoomProductDtoList) {
            if (item != null && item.DeleteStatus != 1 && !allRoomProDic.ContainsKey(item.gUID)) {
                allRoomProDic.Add(item.gUID, item);
                item.setTempSizeAndCoordinate();
            }
        }

        //天花板灯光添加 四分
        List<Region> regionList = new List<Region>();
        i = 0;
        // Each cell spans neighbouring X and Y values, with its four corners in dots and its four
        // sides in lines. Every outline edge is checked against the cell to decide whether it gets
        // one light, a quarter light, or none.
        for (; i < grid.Length - 1; i++) {
            for (j = 0; j < grid[i].Count() - 1; j++) {
                Region region = new Region();
                List<Vector2> dots = new List<Vector2>();
                List<Vector2[]> lines = new List<Vector2[]>();
                dots.Add(grid[i][j]);
                dots.Add(grid[i][j + 1]);
                dots.Add(grid[i + 1][j]);
                dots.Add(grid[i + 1][j + 1]);
                lines.Add(new Vector2[] { grid[i][j], grid[i][j + 1] });
                lines.Add(new Vector2[] { grid[i + 1][j], grid[i + 1][j + 1] });
                lines.Add(new Vector2[] { grid[i][j], grid[i + 1][j] });
                lines.Add(new Vector2[] { grid[i][j + 1], grid[i + 1][j + 1] });
                List<Vector2[]> checkList = new List<Vector2[]>();
                bool isLight = true;
                for (x = 0; x <= values.Length - 1; x++) {
                    //四分灯条件
                    if (dots.Contains(values[x][0]) && dots.Contains(values[x][1])) {
                        // An edge joining two corners of the cell that is horizontal or vertical
                        // is only a side of the cell and does not cut it.
                        if (values[x][0].x == values[x][1].x || values[x][0].y == values[x][1].y) { continue; }
                        // A diagonal edge across the cell splits it. h and w are half the cell's Y
                        // and X spans, and p1 and p2 are the centres of the two quarters that lie
                        // off the diagonal. In a cell of 0..2000 by 0..1000 cut from (0,0), p1 =
                        // (500,750) and p2 = (1500,250). The first of these that passes a ray test
                        // gets a quarter-size light. That light is not added to regionList, so it
                        // is never merged.
                        float h = Vector2.Distance(grid[i][j], grid[i][j + 1]) / 2;
                        float w = Vector2.Distance(grid[i][j], grid[i + 1][j]) / 2;
                        if (values[x].Contains(grid[i][j])) {
                            Vector2 p1 = new Vector2(grid[i][j].x + w / 2, grid[i][j].y + h / 2 + h);
                            Vector2 p2 = new Vector2(grid[i][j].x + w / 2 + w, grid[i][j].y + h / 2);
                            if (ShareMethods.GuidelinesRay_X(roomDto.WallGUIDList, p1, allPointDic, allWallDic) || ShareMethods.GuidelinesRay_Y(roomDto.WallGUIDList, p1, allPointDic, allWallDic)) {
                                calculationCeilLight_QiWu2(roomDto, p1, h, w, ceilMarginFloor, newCeilPoint, allRoomProDic, 50, SetBrightness_balance(h * w / 10000, areaMj));
                            } else if (ShareMethods.GuidelinesRay_X(roomDto.WallGUIDList, p2, allPointDic, allWallDic) || ShareMethods.GuidelinesRay_Y(roomDto.WallGUIDList, p2, allPointDic, allWallDic)) {
                                calculationCeilLight_QiWu2(roomDto, p2, h, w, ceilMarginFloor, newCeilPoint, allRoomProDic, 50, SetBrightness_balance(h * w / 10000, areaMj));
                            }
                        } else {
                            Vector2 p1 = new Vector2(grid[i][j].x + w / 2, grid[i][j].y + h / 2);
                            Vector2 p2 = new Vector2(grid[i][j].x + w / 2 + w, grid[i][j].y + h / 2 + h);
                            if (ShareMethods.GuidelinesRay_X(roomDto.WallGUIDList, p1, allPointDic, allWallDic) || ShareMethods.GuidelinesRay_Y(roomDto.WallGUIDList, p1, allPointDic, allWallDic)) {
                                calculationCeilLight_QiWu2(roomDto, p1, h, w, ceilMarginFloor, newCeilPoint, allRoomProDic, 50, SetBrightness_balance(h * w / 10000, areaMj));
                            } else if (ShareMethods.GuidelinesRay_X(roomDto.WallGUIDList, p2, allPointDic, allWallDic) || ShareMethods.GuidelinesRay_Y(roomDto.WallGUIDList, p2, allPointDic, allWallDic)) {
                                calculationCeilLight_QiWu2(roomDto, p2, h, w, ceilMarginFloor, newCeilPoint, allRoomProDic, 50, SetBrightness_balance(h * w / 10000, areaMj));
                            }
                        }
                        isLight = false;
                        break;
                    }

                    //采集交点
                    List<Vector2> colPoints = new List<Vector2>();
                    foreach (var item in lines) {
                        if (!item.Contains(values[x][0]) && !item.Contains(values[x][1])) {
                            Vector2 colPoint = new Vector2();
                            // Only sides that share no end point with the edge are tested. Any
                            // intersection counted here puts the cell in checkList, and the cell
                            // then gets no light.
                            if (DrawRoomScript.drawRoomScript.shareMathD.GetIntersections(item[0], item[1], values[x][0], values[x][1], out colPoint) == 1) {
                                if (!colPoints.Contains(colPoint)) {
                                    bool isSame = true;
                                    foreach (var corner in dots) {
                                        if (corner.normalized == colPoint.normalized) {
                                            //是否存在少两个点
                                            isSame = false;
                                        }
                                    }
                                    if (isSame) { colPoints.Add(colPoint); }
                                }
                            }
                        }
                    }
                    if (colPoints.Count > 0) {
                        checkList.Add(colPoints.ToArray());
                    }
                }
                if (checkList.Count > 0) { isLight = false; }

                // An uncut cell gets one full-size light at its centre, with brightness from
                // SetBrightness_balance of its area / 10000 and areaMj. The cell becomes a region
                // only if calculationCeilLight_QiWu2 returned at least one light.
                if (isLight) {
                    float h = Vector2.Distance(grid[i][j], grid[i][j + 1]);
                    float w = Vector2.Distance(grid[i][j], grid[i + 1][j]);
                    Vector2 c = new Vector2(grid[i][j].x + w / 2, grid[i][j].y + h / 2);
                    region.lights = calculationCeilLight_QiWu2(roomDto, c, h, w, ceilMarginFloor, newCeilPoint, allRoomProDic, 50, SetBrightness_balance(h * w / 10000, areaMj));
                    if (region.lights.Count > 0) {
                        region.Dots = dots;
                        regionList.Add(region);
                    }
                }
            }
        }
        i = 0;
        // Two regions whose corner sets differ in exactly four points share a side. Both sets of
        // lights are removed from addLightList, and one light covering their combined bounding box
        // replaces them. For cells 0..1000 and 1000..2000 on x and 0..1000 on y, this gives a 2000
        // by 1000 box centred at (1000,500).
        for (; i < regionList.Count; i++) {
            for (j = 0; j < regionList.Count; j++) {
                if (i != j) {
                    List<Vector2> temp = new List<Vector2>();
                    foreach (var item in regionList[j].Dots) { if (!regionList[i].Dots.Contains(item)) { temp.Add(item); } }
                    foreach (var item in regionList[i].Dots) { if (!regionList[j].Dots.Contains(item)) { temp.Add(item); } }
                    if (temp.Count == 4) {
                        List<LightDto> addLightList = regionList[i].lights;
                        addLightList.AddRange(regionList[j].lights);
                        foreach (var item in addLightList) { roomDto.addLightList.Remove(item); }
                        Region r = new Region();
                        r.Dots = temp;
                        Vector2 min = r.Dots[0];
                        Vector2 max = r.Dots[0];
                        foreach (var item in temp) {
                            if (item.x < min.x) {
                                min = new Vector2(item.x, min.y);
                            } else if (item.x > max.x) {
                                max = new Vector2(item.x, max.y);
                            }
                            if (item.y < min.y) {
                                min = new Vector2(min.x, item.y);
                            } else if (item.y > max.y) {
                                max = new Vector2(max.x, item.y);
                            }
                        }
                        float h = Vector2.Distance(new Vector2(0, min.y), new Vector2(0, max.y));
                        float w = Vector2.Distance(new Vector2(min.x, 0), new Vector2(max.x, 0));
                        Vector2 c = new Vector2(min.x + w / 2, min.y + h / 2);
                        r.lights = calculationCeilLight_QiWu2(roomDto, c, h, w, ceilMarginFloor, newCeilPoint, allRoomProDic, 50, SetBrightness_balance(h * w / 10000, areaMj));
                        // The higher index is removed first so the lower index stays valid. The
                        // merged region is appended so it can merge again, and i-- makes the loop
                        // check whatever region now sits at index i.
                        regionList.RemoveAt(Math.Max(i, j));
                        regionList.RemoveAt(Math.Min(i, j));
                        regionList.Add(r);
                        i--;
                        break;
                    }

                }
            }
        }
        // The per-call product dictionary is emptied once all ceiling lights are placed.
        allRoomProDic.Clear();
    }
}
