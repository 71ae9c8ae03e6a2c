/*
 * Places ceiling downlights for one room and places lights under cabinets. createCeilLight_CV
 * reduces the room's walls to merged segments, keeps the true corners, and builds a grid from
 * their distinct x and y values. Grid cells not crossed by any wall are lit through
 * calculationCeilLight_CV, and a cell whose opposite corners are joined by a slanted wall is lit
 * in one quarter. Lit cells that share a full edge are then merged into larger rectangles and lit
 * again. calculationCeilLight_CV spaces a row of lights along a rectangle's long side, and
 * createCeilLightDto_CV builds each light, keeps it only if it lies inside the room, sets its
 * height through CalculateCeilLightMarginFloor and appends it to roomDto.addLightList, which the
 * merge step edits; createCellProLight_CV separately adds a light for each cabinet product it
 * places in the room.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.Linq;
using DilitechUnityShare;
using Newtonsoft.Json;
using Dest.Math;

public partial class RenderLight : MonoBehaviour
{
    /// <summary>
    /// Returns E, which starts at 0.6 and may be changed by SetE_Real. The lights themselves are
    /// not returned: each one reaches the caller only through roomDto.addLightList. WinArea only
    /// selects the WinPar value, and allWallDic and allPointDic are class-level lookups that must
    /// already hold this room's walls and points.
    /// </summary>
    static float createCeilLight_CV(RoomDto roomDto, RenderLightPackage lightPackage, float WinArea, Dictionary<string, RoomProductDto> allRoomProDic)
    {
        //房间高度
        float roomHeight = ShareMethods.returnRoomHeight(roomDto) * 1000f;
        List<string> pointGUIDs, wallGUIDs;
        // pointGUIDs and wallGUIDs are filled here. The loop below looks up wallGUIDs entries in
        // allWallDic, and pointGUIDs entries are looked up in allPointDic after that.
        ShareMethods.shareMethods.clearInRoomPointAndWall(roomDto, out pointGUIDs, out wallGUIDs);
        // Shared counters reused by several loops below; the later loops reset them before use,
        // while the first wall loop relies on i starting at 0.
        int i = 0;
        int j = 0;
        int k = 0;

        List<RoomWallDto> InsideWallDtoList = new List<RoomWallDto>();

        // Wall GUIDs missing from allWallDic are skipped, so allLines below is sized from the
        // walls that were actually found.
        foreach (string wallGuid in wallGUIDs)
        {
            if (allWallDic.ContainsKey(wallGuid))
            {
                InsideWallDtoList.Add(allWallDic[wallGuid]);
            }
        }

        Vector2[][] allLines = new Vector2[InsideWallDtoList.Count][];
        foreach (var wallDto in InsideWallDtoList)
        {
            // Both end GUIDs of every found wall must be keys in allPointDic, because the
            // dictionary indexer throws on a missing key.
            Vector2 point1 = allPointDic[wallDto.BeginPointGUID].MyV2();
            Vector2 point2 = allPointDic[wallDto.EndPointGUID].MyV2();
            allLines[i] = new Vector2[2] { point1, point2};
            i++;
        }

        List<Vector2> points = new List<Vector2>();

        // A mutable copy, so that segments meeting at a straight-through point can be replaced by
        // one longer segment while the points are scanned.
        List<Vector2[]> alllines = allLines.ToList();
        foreach (var item in pointGUIDs)
        {
            //点在以上的所有线
            if (allPointDic.ContainsKey(item))
            {
                var pointItem = allPointDic[item].MyV2();
                // neighbours[0] takes the far end of a segment whose first end is not this point,
                // and neighbours[1] the far end of one whose first end is. If only one side
                // matches, the other slot stays at Vector2.zero.
                Vector2[] neighbours = new Vector2[2];
                foreach (var segment in alllines)
                {
                    if (segment.Contains(pointItem))
                    {
                        if (segment[0] != pointItem)
                        {
                            neighbours[0] = segment[0];
                        }
                        else if (segment[1] != pointItem)
                        {
                            neighbours[1] = segment[1];
                        }
                    }
                }
                Vector2[] line = neighbours.ToArray();
                // A point counts as a room corner only when it is not collinear with its two
                // neighbours and the angle at it exceeds 1; only such points enter points, which
                // later feeds the grid and the room area.
                if (!DrawRoomScript.drawRoomScript.shareMathD.ThreePointInLine(line[0], line[1], pointItem) && DrawRoomScript.drawRoomScript.shareMathD.Angle(line[0], line[1], pointItem) > 1)
                {
                    points.Add(pointItem);
                }
                else
                {
                    // A point that is not a corner is removed by deleting the segments that join
                    // it to a neighbour and adding one segment between the neighbours. For
                    // example, walls (0,0)-(500,0) and (500,0)-(1000,0) become (0,0)-(1000,0).
                    List<Vector2[]> removeList = new List<Vector2[]>();
                    foreach (var segment in alllines)
                    {
                        if (segment.Contains(pointItem))
                        {
                            if (segment.Contains(line[0]) || segment.Contains(line[1]))
                            {
                                removeList.Add(segment);
                            }
                        }
                    }
                    foreach (var segment in removeList)
                    {
                        alllines.Remove(segment);
                    }
                    alllines.Add(new Vector2[] { line[0], line[1] });
                }
            }
        }

        // ToArray copies only the outer list, so allLines and alllines hold the same inner arrays,
        // and the snapping loop further down changes the segments seen through both.
        allLines = alllines.ToArray();

        List<Vector2> dots = new List<Vector2>();
        List<Vector2[]> lines2 = alllines.ToList<Vector2[]>();

        // Iterates over a copy and only looks at slanted segments, those whose ends differ in both
        // x and y; axis-aligned walls are never split here.
        foreach (var item in alllines.ToList<Vector2[]>())
        {
            if(item[0].x != item[1].x && item[0].y != item[1].y)
            {
                foreach (var point in points)
                {
                    float minX, maxX, maxY, minY, slope = 1, intercept = 0;
                    if (item[0].x > item[1].x)
                    {
                        minX = item[1].x;
                        maxX = item[0].x;
                    }
                    else
                    {
                        minX = item[0].x;
                        maxX = item[1].x;
                    }

                    if (item[0].y > item[1].y)
                    {
                        minY = item[1].y;
                        maxY = item[0].y;
                    }
                    else
                    {
                        minY = item[0].y;
                        maxY = item[1].y;
                    }

                    // Slope and intercept through the bounding-box corners (minX,minY) and
                    // (maxX,maxY). This matches the segment only when it rises left to right. For
                    // example, (0,0) to (100,50) gives slope = 0.5 and intercept = 0.
                    slope = ((maxY - minY) / (maxX - minX));
                    intercept = (minY * maxX - minX * maxY) / (maxX - minX);

                    // For example, a corner with x = 40 against the segment (0,0)-(100,50) gives
                    // the point (40,20); the strict comparisons skip corners that lie level with
                    // an end of the segment.
                    if (point.x > minX && point.x < maxX)
                    {
                        Vector2 crossPoint = new Vector2(point.x, (float)(slope * point.x + intercept));
                        dots.Add(crossPoint);
                        Vector2[] firstHalf = new Vector2[2];
                        firstHalf[0] = item[0];
                        firstHalf[1] = crossPoint;
                        Vector2[] secondHalf = new Vector2[2];
                        secondHalf[0] = item[1];
                        secondHalf[1] = crossPoint;
                        lines2.Add(firstHalf);
                        lines2.Add(secondHalf);
                    }
                    if (point.y > minY && point.y < maxY)
                    {
                        // The same cut made from the y side: with y = 20 on that segment, x = (20
                        // - 0) / 0.5 = 40.
                        Vector2 crossPoint = new Vector2((float)((point.y - intercept) / slope), point.y);
                        dots.Add(crossPoint);
                        Vector2[] firstHalf = new Vector2[2];
                        firstHalf[0] = item[0];
                        firstHalf[1] = crossPoint;
                        Vector2[] secondHalf = new Vector2[2];
                        secondHalf[0] = item[1];
                        secondHalf[1] = crossPoint;
                        lines2.Add(firstHalf);
                        lines2.Add(secondHalf);
                    }
                }
            }           
        }

        List<float> gridXs = new List<float>();
        List<float> gridYs = new List<float>();

        // Collects grid lines from the corner x and y values, treating values less than 1 apart as
        // the same line and keeping the first one seen. For example, corners at x = 0, 0.4 and 500
        // give gridXs = {0, 500}.
        foreach (var item in points)
        {
            if (!gridXs.Contains(item.x))
            {
                bool isNew = true;
                foreach (var targetX in gridXs)
                {
                    if (Mathf.Abs(targetX - item.x) < 1f)
                    {
                        isNew = false;
                        break;
                    }
                }
                if (isNew)
                {
                    gridXs.Add(item.x);
                }
                
            }
            if (!gridYs.Contains(item.y))
            {
                bool isNew = true;
                foreach (var targetY in gridYs)
                {
                    if (Mathf.Abs(targetY - item.y) < 1f)
                    {
                        isNew = false;
                        break;
                    }
                }
                if (isNew)
                {
                    gridYs.Add(item.y);
                }
            }
        }

        // Ascending order is needed: adjacent entries must bound a cell, and the cell loop pairs
        // index i with i + 1.
        gridXs.Sort((float x, float y) => { return x.CompareTo(y); });
        gridYs.Sort((float x, float y) => { return x.CompareTo(y); });

        // One column per grid x, filled below with a point for every grid y, so allPoints[i][j] is
        // (gridXs[i], gridYs[j]).
        Vector2[][] allPoints = new Vector2[gridXs.Count][];
        k = 0;

        // Moves each segment end onto the grid line within 1 of it. The cell loop matches ends
        // against grid corners with exact Contains, so an unsnapped end would never match a
        // corner.
        for (; k <= allLines.Length - 1; k++)
        {
            bool needBeginX = true;
            bool needEndX = true;
            bool needBeginY = true;
            bool needEndY = true;
            foreach (var item in gridXs)
            {
                if (needBeginX && Mathf.Abs(item - allLines[k][0].x) < 1f)
                {
                    allLines[k][0] = new Vector2(item, allLines[k][0].y);
                    needBeginX = false;
                }
                if (needEndX && Mathf.Abs(item - allLines[k][1].x) < 1f)
                {
                    allLines[k][1] = new Vector2(item, allLines[k][1].y);
                    needEndX = false;
                }
                if (!needBeginX && !needEndX)
                {
                    break;
                }
            }

            foreach (var item in gridYs)
            {
                if (needBeginY && Mathf.Abs(item - allLines[k][0].y) < 1f)
                {
                    allLines[k][0] = new Vector2(allLines[k][0].x, item);
                    needBeginY = false;
                }
                if (needEndY && Mathf.Abs(item - allLines[k][1].y) < 1f)
                {
                    allLines[k][1] = new Vector2(allLines[k][1].x, item);
                    needEndY = false;
                }
                if (!needBeginY && !needEndY)
                {
                    break;
                }
            }
        }

        i = 0;
        foreach (var gridX in gridXs)
        {
            List<Vector2> column = new List<Vector2>();
            foreach (var gridY in gridYs)
            {
                column.Add(new Vector2(gridX, gridY));
            }
            allPoints[i] = column.ToArray();
            i++;
        }

        //房间顶点的总面积
        var AllArea = DrawRoomScript.drawRoomScript.shareMathD.PolygonAreas(points.ToArray()) / ShareMethods.exceptNum / ShareMethods.exceptNum + 0.01f;
        // WinPar is 16 when the room has no window area and 14 otherwise, and it goes only to
        // SetBrightness.
        var WinPar = WinArea == 0 ? 16 : 14;
        float E = 0.6f;
        // E is passed by ref so SetE_Real can replace the 0.6 default before any light is sized.
        SetE_Real(roomDto, AllArea, allRoomProDic, ref E);

        List<Region> lightRegions = new List<Region>();

        //每个小平面面积
        i = 0;
        // Both loops stop one short because each cell spans from index i to i + 1 and from j to j
        // + 1. For example, 3 grid x values and 2 grid y values give 2 cells.
        for (; i < allPoints.Length - 1; i++)
        {
            j = 0;
            for (; j < allPoints[i].Length - 1; j++)
            {
                Region lightRegion = new Region();
                List<Vector2> subDot = new List<Vector2>();
                List<Vector2[]> subline = new List<Vector2[]>();
                subDot.Add(allPoints[i][j]);
                subDot.Add(allPoints[i][j + 1]);
                subDot.Add(allPoints[i + 1][j]);
                subDot.Add(allPoints[i + 1][j + 1]);
                subline.Add(new Vector2[] { allPoints[i][j], allPoints[i][j + 1] });
                subline.Add(new Vector2[] { allPoints[i + 1][j], allPoints[i + 1][j + 1] });
                subline.Add(new Vector2[] { allPoints[i][j], allPoints[i + 1][j] });
                subline.Add(new Vector2[] { allPoints[i][j + 1], allPoints[i + 1][j + 1] });

                List<Vector2[]> dotsOut = new List<Vector2[]>();

                bool isWholeCell = true;
                k = 0;
                for (; k <= allLines.Length - 1; k++)
                {
                    // A wall whose two ends are both corners of this cell either lies on a cell
                    // edge or crosses the cell diagonally.
                    if (subDot.Contains(allLines[k][0]) && subDot.Contains(allLines[k][1]))
                    {
                        // An axis-aligned wall lies on a cell edge and does not split the cell, so
                        // the check moves on to the next wall.
                        if (allLines[k][0].x == allLines[k][1].x || allLines[k][0].y == allLines[k][1].y)
                        {
                            continue;
                        }
                        // Half of the cell's y extent (subWidth) and half of its x extent
                        // (subLength); the quarter cell chosen below has these sizes.
                        float subWidth = Vector2.Distance(allPoints[i][j], allPoints[i][j + 1]) / 2;
                        float subLength = Vector2.Distance(allPoints[i][j], allPoints[i + 1][j]) / 2;

                        // A diagonal through allPoints[i][j] runs from the low corner to the high
                        // corner, so the candidates are the top-left and bottom-right quarters.
                        // For example, a cell from (0,0) to (400,200) gives subWidth = 100 and
                        // subLength = 200, with centres (100,150) and (300,50).
                        if (allLines[k].Contains(allPoints[i][j]))
                        {
                            Vector2 centerV21 = new Vector2(allPoints[i][j].x + subLength / 2, allPoints[i][j].y + subWidth / 2 + subWidth);
                            Vector2 centerV22 = new Vector2(allPoints[i][j].x + subLength / 2 + subLength, allPoints[i][j].y + subWidth / 2);
                            // The first quarter centre that passes either guideline ray test gets
                            // lights. If neither passes, the cell gets no lights.
                            if (ShareMethods.GuidelinesRay_X(roomDto.WallGUIDList, centerV21, allPointDic, allWallDic) || ShareMethods.GuidelinesRay_Y(roomDto.WallGUIDList, centerV21, allPointDic, allWallDic))
                            {
                                calculationCeilLight_CV(roomDto, centerV21, subWidth, subLength, SetBrightness(WinPar, subWidth * subLength / 10000f, AllArea, lightPackage), E, AllArea, roomHeight, points, lightPackage, allRoomProDic);
                            }
                            else if (ShareMethods.GuidelinesRay_X(roomDto.WallGUIDList, centerV22, allPointDic, allWallDic) || ShareMethods.GuidelinesRay_Y(roomDto.WallGUIDList, centerV22, allPointDic, allWallDic))
                            {
                                calculationCeilLight_CV(roomDto, centerV22, subWidth, subLength, SetBrightness(WinPar, subWidth * subLength / 10000f, AllArea, lightPackage), E, AllArea, roomHeight, points, lightPackage, allRoomProDic);
                            }
                        }
                        else
                        {
                            // Here the diagonal runs from the top-left to the bottom-right corner,
                            // so the candidates are the bottom-left and top-right quarters.
                            Vector2 centerV21 = new Vector2(allPoints[i][j].x + subLength / 2, allPoints[i][j].y + subWidth / 2);
                            Vector2 centerV22 = new Vector2(allPoints[i][j].x + subLength / 2 + subLength, allPoints[i][j].y + subWidth / 2 + subWidth);
                            if (ShareMethods.GuidelinesRay_X(roomDto.WallGUIDList, centerV21, allPointDic, allWallDic) || ShareMethods.GuidelinesRay_Y(roomDto.WallGUIDList, centerV21, allPointDic, allWallDic))
                            {
                                calculationCeilLight_CV(roomDto, centerV21, subWidth, subLength, SetBrightness(WinPar, subWidth * subLength / 10000f, AllArea, lightPackage), E, AllArea, roomHeight, points, lightPackage, allRoomProDic);
                            }
                            else if (ShareMethods.GuidelinesRay_X(roomDto.WallGUIDList, centerV22, allPointDic, allWallDic) || ShareMethods.GuidelinesRay_Y(roomDto.WallGUIDList, centerV22, allPointDic, allWallDic))
                            {
                                calculationCeilLight_CV(roomDto, centerV22, subWidth, subLength, SetBrightness(WinPar, subWidth * subLength / 10000f, AllArea, lightPackage), E, AllArea, roomHeight, points, lightPackage, allRoomProDic);
                            }
                        }

                        // The quarter lights are kept only in roomDto.addLightList. A diagonal
                        // cell never becomes a Region, so it is never merged.
                        isWholeCell = false;
                        break;
                    }

                    // For a wall that is not a cell diagonal, this gathers the points where it
                    // crosses cell edges with which it shares no end.
                    List<Vector2> crossPoints = new List<Vector2>();
                    foreach (var item in subline)
                    {
                        if (!item.Contains(allLines[k][0]) && !item.Contains(allLines[k][1]))
                        {
                            Vector2 crossPoint = new Vector2();
                            // Only a return value of 1 from GetIntersections counts as a crossing,
                            // and a point already collected is not added twice.
                            if (DrawRoomScript.drawRoomScript.shareMathD.GetIntersections(item[0], item[1], allLines[k][0], allLines[k][1], out crossPoint) == 1 && !crossPoints.Contains(crossPoint))
                            {
                                bool isOffCorner = true;
                                foreach (var corner in subDot)
                                {
                                    if (corner.normalized == crossPoint.normalized)
                                    {
                                        isOffCorner = false;
                                    }
                                }
                                if (isOffCorner)
                                {
                                    crossPoints.Add(crossPoint);
                                }
                            }
                        }
                    }
                    if (crossPoints.Count > 0)
                    {
                        dotsOut.Add(crossPoints.ToArray());
                    }

                }
                // Any wall that crosses an edge of this cell keeps the cell from being lit whole.
                if (dotsOut.Count > 0)
                {
                    isWholeCell = false;
                }

                // A whole cell gets lights over its full extent: subWidth is the y extent and
                // subLength the x extent, passed as width and length.
                if (isWholeCell)
                {
                    float subWidth = Vector2.Distance(allPoints[i][j], allPoints[i][j + 1]);
                    float subLength = Vector2.Distance(allPoints[i][j], allPoints[i + 1][j]);
                    Vector2 center = new Vector2(allPoints[i][j].x + subLength / 2, allPoints[i][j].y + subWidth / 2);
                    lightRegion.lights = calculationCeilLight_CV(roomDto, center, subWidth, subLength, SetBrightness(WinPar, subWidth * subLength / 10000f, AllArea, lightPackage), E, AllArea, roomHeight, points, lightPackage, allRoomProDic);
                    // Cells outside the room get no lights, because createCeilLightDto_CV returns
                    // null for a light with any corner outside the room polygon. Such cells
                    // therefore never become regions and never merge.
                    if (lightRegion.lights.Count > 0)
                    {
                        lightRegion.Dots = subDot;
                        lightRegions.Add(lightRegion);
                    }
                }
            }
        }

        i = 0;
        // Merges regions pairwise until no pair qualifies. A merged region is appended and can
        // merge again, so rows and blocks of cells grow into larger rectangles.
        for (; i < lightRegions.Count; i++)
        {
            j = 0;
            for (; j < lightRegions.Count; j++)
            {
                if (i != j)
                {

                    List<Vector2> mergeDots = new List<Vector2>();

                    //取差的不重复点
                    foreach (var item in lightRegions[j].Dots)
                    {
                        if (!lightRegions[i].Dots.Contains(item))
                        {
                            mergeDots.Add(item);
                        }
                    }

                    foreach (var item in lightRegions[i].Dots)
                    {
                        if (!lightRegions[j].Dots.Contains(item))
                        {
                            mergeDots.Add(item);
                        }
                    }

                    // Two cells sharing a full edge have two common corners, which leaves four
                    // distinct corners. For example, (0,0)-(100,100) and (100,0)-(200,100) leave
                    // (0,0), (0,100), (200,0) and (200,100).
                    if (mergeDots.Count == 4)
                    {
                        // oldLights is region i's own list, so AddRange also extends that list.
                        // This does no harm because both regions are removed below.
                        var oldLights = lightRegions[i].lights;
                        oldLights.AddRange(lightRegions[j].lights);
                        //移除原来两个小区域的灯
                        foreach (var item in oldLights)
                        {
                            // Removes the lights of both cells from the room before the merged
                            // rectangle is lit again, so the room does not keep two sets.
                            roomDto.addLightList.Remove(item);
                        }
                       
                        //组合成一个大的筒灯区域
                        Region mergedRegion = new Region();
                        mergedRegion.Dots = mergeDots;
                        // Bounding box of the four remaining corners, starting from the first one.
                        // The else-if is enough because minCorner never exceeds maxCorner on
                        // either axis.
                        Vector2 minCorner = mergedRegion.Dots[0];
                        Vector2 maxCorner = mergedRegion.Dots[0];
                        foreach (var item in mergeDots)
                        {
                            if (item.x < minCorner.x) // X轴方向取最小值
                            {
                                minCorner = new Vector2(item.x, minCorner.y);
                            }
                            else if (item.x > maxCorner.x)
                            {
                                maxCorner = new Vector2(item.x, maxCorner.y);
                            }

                            if (item.y < minCorner.y) // Y轴方向取最小值
                            {
                                minCorner = new Vector2(minCorner.x, item.y);
                            }
                            else if (item.y > maxCorner.y)
                            {
                                maxCorner = new Vector2(maxCorner.x, item.y);
                            }
                        }


                        #region 区域内放置筒灯
                        float length = Vector2.Distance(new Vector2(0, minCorner.y), new Vector2(0, maxCorner.y));
                        float width = Vector2.Distance(new Vector2(minCorner.x, 0), new Vector2(maxCorner.x, 0));

                        Vector2 mergedCenter = new Vector2(minCorner.x + width / 2, minCorner.y + length / 2);

                        // length (the y extent) goes in as width and width (the x extent) goes in
                        // as length. This matches the order used for single cells, where width is
                        // the y extent.
                        mergedRegion.lights = calculationCeilLight_CV(roomDto, mergedCenter, length, width, SetBrightness(WinPar, length * width / 10000f, AllArea, lightPackage), E, AllArea, roomHeight, points, lightPackage, allRoomProDic);
                        #endregion

                        // Removing the higher index first keeps the lower index pointing at the
                        // same region.
                        lightRegions.RemoveAt(Math.Max(i, j));
                        lightRegions.RemoveAt(Math.Min(i, j));
                        lightRegions.Add(mergedRegion);

                        // Together with the break and the outer i++, this restarts the scan at the
                        // same index. After the removals that index holds a different region, and
                        // the merged region at the end is compared as well.
                        i--;

                        break;
                    }                  
                }
            }
        }

        return E;

    }

    /// <summary>
    /// Takes a rectangle centred on centerV2 whose sizes are in plan units. Its sizes are scaled by
    /// exceptNum and reduced by a 1.5 margin on each axis, and a row of 0.5-wide lights is placed
    /// along the longer axis. Each light spans the shorter axis, which is at least 0.5. It returns
    /// the lights that createCeilLightDto_CV accepted, which may be none.
    /// </summary>
    static List<LightDto> calculationCeilLight_CV(RoomDto roomDto, Vector2 centerV2, float width, float length, float brightness, float E, float allarea, float marginFloor, List<Vector2> orderDotsList, RenderLightPackage lightPackage, Dictionary<string, RoomProductDto> allRoomProDic)
    {
        // length, the x extent, becomes lightwidth, and width, the y extent, becomes lightlength.
        // A side of 1.5 or less after scaling is clamped to 0 below.
        var lightwidth = length / ShareMethods.exceptNum - 1.5f; //先暂时规定x轴向为长度
        var lightlength = width / ShareMethods.exceptNum - 1.5f; //先暂时规定y轴向为宽度

        if (lightwidth < 0)
        {
            lightwidth = 0f;
        }
        if (lightlength < 0)
        {
            lightlength = 0f;
        }

        float spaceSize = 1.5f;
        float siteMaximun = 0f;
        float siteMinimun = 0f;
        float fixedLightWidth = 0.5f;
        bool isLeftAndRight = true;
        // isLeftAndRight is true only when the x-side is strictly longer. On a tie the row runs
        // along y and the lights keep angle 0.
        if (lightwidth > lightlength)
        {
            siteMaximun = lightwidth;
            siteMinimun = lightlength;
        }
        else
        {
            siteMaximun = lightlength;
            siteMinimun = lightwidth;
            isLeftAndRight = false;
        }
        // Only the short side is raised to 0.5. The long side can stay 0, which gives a single
        // light.
        if (siteMinimun < 0.5f)
            siteMinimun = 0.5f;
        spaceSize = 1f; //最大的间距大概为1米
        float minSpaceSize = 0f;
        int lightCount = 1;
        int gapCount = 0;
        if (spaceSize > 0)
        {
            // The count of gaps along the long side, so that spacing stays at most 1 m after a 0.5
            // end margin. For example, a long side of 3.2 gives gapCount = 3, spacing 0.9 and 4
            // lights. A long side under 1 gives gapCount = 0 and a single light.
            gapCount = Mathf.FloorToInt(siteMaximun / spaceSize);
            // A long side of 0.8 gives gapCount 0 and an infinite spacing, which is larger than 1.
            // The count then rises to 1, giving a spacing of 0.3 and two lights. A long side of
            // 0.5 or less gives NaN or negative infinity, so the count stays 0 and one light is
            // placed.
            minSpaceSize = (siteMaximun - 0.5f) / gapCount;
            if (minSpaceSize > spaceSize)
            {
                gapCount += 1;
                minSpaceSize = (siteMaximun - 0.5f) / gapCount;
            }
        }
        lightCount = gapCount + 1;

        float lightAngle = 0f;
        // A row along x gets the lights turned by 90.
        if (isLeftAndRight)
        {
            lightAngle = 90f;
        }

        List<LightDto> lights = new List<LightDto>();

        double lightDistribution = 0f;
        // Each light is 0.5 by siteMinimun, and Setbrightness_CV computes the shared brightness
        // from the rectangle's area and the light count.
        brightness = Setbrightness_CV(allarea, width, length, fixedLightWidth, siteMinimun, lightCount, E, lightPackage);
        if (lightCount == 1) //只有一个坐标
        {
            var lightDto = createCeilLightDto_CV(roomDto, centerV2, fixedLightWidth, siteMinimun, brightness, lightDistribution, marginFloor, lightAngle, orderDotsList, allRoomProDic);
            if (lightDto != null)
            {
                lights.Add(lightDto); //筒灯数量
            }
        }
        else //多个坐标，自行计算
        {
            // The row starts half the long side back from the centre, toward lower x or toward
            // higher y, in plan units.
            Vector2 rowStart = centerV2;
            if (isLeftAndRight)
            {
                rowStart = new Vector2(centerV2.x - siteMaximun / 2 * ShareMethods.exceptNum, centerV2.y);
            }
            else
            {
                rowStart = new Vector2(centerV2.x, centerV2.y + siteMaximun / 2 * ShareMethods.exceptNum);
            }
            // Offsets from the centre, in units of exceptNum, are -siteMaximun/2 + i *
            // minSpaceSize. A long side of 3.2 gives -1.6, -0.7, 0.2 and 1.1. Lights that
            // createCeilLightDto_CV rejects are left out of the row.
            for (var i = 0; i < lightCount; i++)
            {
                Vector2 targetV2 = rowStart;
                if (isLeftAndRight)
                {
                    targetV2 = new Vector2(rowStart.x + i * minSpaceSize * ShareMethods.exceptNum, rowStart.y);
                }
                else
                {
                    targetV2 = new Vector2(rowStart.x, rowStart.y - i * minSpaceSize * ShareMethods.exceptNum);
                }
                var lightDto = createCeilLightDto_CV(roomDto, targetV2, fixedLightWidth, siteMinimun, brightness, lightDistribution, marginFloor, lightAngle, orderDotsList, allRoomProDic);
                if (lightDto != null)
                {
                    lights.Add(lightDto);//筒灯数量
                }

            }
        }

        return lights;
    }

    //计算每个筒灯大小与数量
    static float Setbrightness_CV(float allarea, float width, float length, float lightwidth, float lightlength, float lightNum, float E, RenderLightPackage lightpackage)
    {
        // Divides the illuminance demand for the rectangle by the light count and the light size,
        // and clamps the result to the range 0.3 to 10. For example, E = 0.6, allarea = 20, width
        // 200, length 300, lightwidth 0.5, lightlength 1 and lightNum 2 give 0.6 * 6 / (0.78 *
        // 0.65) ≈ 7.10, divided by (4 * 0.5) ≈ 3.55.
        float nomalRate = 0.6f + E * 0.3f;
        if(lightpackage == RenderLightPackage.CVRenderNormalGamma22)
        {
            nomalRate = 0.4f + E * 0.3f;
        }
        float obmSoliantionRate = 0.7f - 1.0f / allarea;

        var area = width * length / 10000f;
        var lumen = E * area / (nomalRate * obmSoliantionRate);
        var groundarea = lightwidth * lightlength;
        // Counts below 4 are raised to 4, so one to three lights get the same per-light value as
        // four.
        lightNum = lightNum < 4 ? 4 : lightNum;
        lumen /= (lightNum * groundarea);
        // A zero-sized light makes groundarea 0 and the division infinite, and the clamp then caps
        // the result at 10.
        lumen = lumen < 0.3f ? 0.3f : lumen;
        lumen = lumen > 10 ? 10 : lumen;

        Debug.Log("亮度 " + lumen);
        return lumen;
    }

    // 生成房间内顶射产品筒灯
    static LightDto createCeilLightDto_CV(RoomDto roomDto, Vector2 centerV2, float width, float length, float brightness, double lightDistribution, float marginFloor, float angle, List<Vector2> orderDotsList, Dictionary<string, RoomProductDto> allRoomProDic)
    {
        LightDto lightDto = null;
        // The light's footprint in plan units: length by width scaled by exceptNum and turned by
        // angle degrees, with 0.017453292 converting degrees to radians.
        List<Vector2> points = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(length * ShareMethods.exceptNum, width * ShareMethods.exceptNum, centerV2, 0.017453292F * angle);

        Polygon2 lightPolygon = new Polygon2(4);
       
        if (points.Count == 4)
        {
            bool isInside = false;
            //解决在户型边上的问题
            if (orderDotsList != null)
            {
                // All four corners must pass the test, so a light that touches or crosses the room
                // outline is dropped and null is returned. When orderDotsList is null, the walls
                // in roomDto are used instead.
                if (!ShareMethods.isInPolygonOuterByVecs(orderDotsList, points[0]) &&
                    !ShareMethods.isInPolygonOuterByVecs(orderDotsList, points[1]) &&
                  !ShareMethods.isInPolygonOuterByVecs(orderDotsList, points[2]) &&
                    !ShareMethods.isInPolygonOuterByVecs(orderDotsList, points[3]))
                {
                    isInside = true;
                }
            }
            else
            {
                if (!ShareMethods.TriangleInPolygonOuterOther_dilitech(roomDto.WallGUIDList, points[0], allWallDic) &&
                    !ShareMethods.TriangleInPolygonOuterOther_dilitech(roomDto.WallGUIDList, points[1], allWallDic) &&
                  !ShareMethods.TriangleInPolygonOuterOther_dilitech(roomDto.WallGUIDList, points[2], allWallDic) &&
                    !ShareMethods.TriangleInPolygonOuterOther_dilitech(roomDto.WallGUIDList, points[3], allWallDic))
                {
                    isInside = true;
                }
            }
            if (isInside)
            {
                // The corners are entered in reverse order. The overlap test below runs only when
                // both polygons report CCW, and the product polygon is built in the same reversed
                // order.
                lightPolygon[0] = points[3];
                lightPolygon[1] = points[2];
                lightPolygon[2] = points[1];
                lightPolygon[3] = points[0];
                lightPolygon.UpdateEdges();

                lightDto = ShareMethods.createDefaultWindowLight(90);
                lightDto.openAffectReflections = false;
                lightDto.closeAffectSpecualr = true;
                lightDto.color = "255_241_230";
                lightDto.angleX = 0;
                // Each ceiling light gets a new GUID. Cabinet lights reuse the cabinet's GUID
                // instead.
                lightDto.productGUID = Guid.NewGuid().ToString();
                lightDto.angle = angle;
                // Size is written as "length_width" and coordinate as "x_y", with the size scaled
                // by exceptNum and the program's Scale and truncated to whole numbers.
                lightDto.size = ((int)(length * ShareMethods.exceptNum * ShareMethods.currentProgramData.Scale)).ToString() + "_" + ((int)(width * ShareMethods.exceptNum * ShareMethods.currentProgramData.Scale)).ToString();
                lightDto.coordinate = centerV2.x.ToString() + "_" + centerV2.y.ToString();
                lightDto.brightness = brightness;
                lightDto.excludeList = new List<string>();

                lightDto.lightDistribution = lightDistribution;

                //计算筒灯高度
                CalculateCeilLightMarginFloor(new List<Vector2>(points), centerV2, ref marginFloor);
                lightDto.marginFloor = marginFloor;

                // Products that are missing from allRoomProDic or have DeleteStatus 1 are ignored,
                // and glass products are never excluded here.
                foreach (var item in roomDto.RoomProductDtoGUIDList)
                {
                    RoomProductDto product = null;
                    if (allRoomProDic.ContainsKey(item))
                    {
                        product = allRoomProDic[item];
                    }

                    if (product != null && product.DeleteStatus != 1)
                    {
                        if (product.categoryID == (int)ProductCategoryV2.GLASS || product.categoryID == (int)ProductCategoryV2.NOSHOW_OPENGLASS)
                        {
                            continue;
                        }
                        else if (product.categoryID == (int)ProductCategoryV2.CABINET || product.categoryID == (int)ProductCategoryV2.BATHROOM_CABINET)
                        {
                            // Cabinets go into excludeList whatever their position, before any
                            // height or overlap test.
                            lightDto.excludeList.Add(product.gUID);
                            continue;
                        }
                        else if (product._tempProHeight + (product.marginFloor) * ShareMethods.currentProgramData.Scale >= lightDto.marginFloor)
                        {
                            // Other products are tested only when their top, height plus
                            // marginFloor times Scale, reaches the light's height. Such a product
                            // is excluded when its turned footprint overlaps the light's.
                            List<Vector2> productPoints = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex(product._tempProlength / ShareMethods.furnitureScale, product._tempProWidth / ShareMethods.furnitureScale, new Vector2(product._tempX, product._tempY), 0.017453292F * (float)product.angle);
                            if (points.Count == 4 && productPoints.Count == 4)
                            {
                                Polygon2 productPolygon = new Polygon2(4);
                                productPolygon[0] = productPoints[3];
                                productPolygon[1] = productPoints[2];
                                productPolygon[2] = productPoints[1];
                                productPolygon[3] = productPoints[0];

                                productPolygon.UpdateEdges();

                                Orientations orientation;
                                Orientations orientation1;
                                bool isPointConvex = lightPolygon.IsConvex(out orientation, 0.00001f);
                                bool isPoint1Convex = productPolygon.IsConvex(out orientation1, 0.00001f);

                                // When either polygon is not convex or not CCW, the overlap test
                                // is skipped and the product is not excluded.
                                if (isPointConvex && isPoint1Convex && orientation == Orientations.CCW && orientation1 == Orientations.CCW)
                                {
                                    if (Intersection.TestConvexPolygon2ConvexPolygon2(lightPolygon, productPolygon))
                                    {
                                        lightDto.excludeList.Add(product.gUID);
                                        continue;
                                    }
                                }
                            }
                        }
                    }
                }
                // Appending to roomDto.addLightList is what actually places the light. The merge
                // step in createCeilLight_CV later removes lights from this same list.
                roomDto.addLightList.Add(lightDto);
                lightDto.saveDefJsonStr();
            }
        }

        return lightDto;
    }

    //计算筒灯高度
    static void CalculateCeilLightMarginFloor(List<Vector2> Points, Vector2 center, ref float marginfloor)
    {
        // Probes the four corners and the centre. The caller's list receives the centre.
        Points.Add(center);

        // Heights here are in metres. The glass probe segment runs from 1 m below the starting
        // light height to 4 m above it.
        var probeBottom = (float)(marginfloor / 1000f) - 1;


        var lightHeight = marginfloor / 1000f;
        foreach (var item in Points)
        {
            // Casts upward from 0.5 above the floor at the plan point, with plan x and y mapped to
            // world x and z by dividing by exceptNum.
            var hits = Physics.RaycastAll(new Vector3(item.x / ShareMethods.exceptNum, 0.5f, item.y / ShareMethods.exceptNum), Vector3.up, 10000);
            if (hits.Length != 0)
            {
                for (int i = 0; i < hits.Length; i++)
                {
                    if (hits[i].transform.CompareTag("Furniture"))
                    {
                        // The product GUID is taken from the name of the hit object's grandparent,
                        // up to its first underscore.
                        var productDto = ShareMethods.GetProductDataByGUID(hits[i].transform.parent.parent.name.Split('_')[0]);
                        if (productDto != null && productDto.categoryID == (int)ProductCategoryV2.GLASS)
                        {
                            var point = new Vector3(hits[i].point.x, probeBottom, hits[i].point.z);

                            var point1 = new Vector3(hits[i].point.x, probeBottom + 5, hits[i].point.z);

                            var gobj = ShareMethods.GetProduct3DGObj(productDto.gUID);

                            if (gobj != null)
                            {
                                var meshs = gobj.GetComponentsInChildren<MeshFilter>();

                                bool isHit = false;
                                // Only glass products are probed. When the probe hits the glass
                                // below the current lightHeight, the light is lowered to that hit.
                                var tempMarginfloor = CHouse2D.cHouse2D.FindSegmentIntersectionFurnitureGObj(meshs, point1, point, out isHit, true);

                                if (isHit && lightHeight > tempMarginfloor)
                                {
                                    lightHeight = tempMarginfloor;
                                }

                                // After the first glass product that has a 3D object, the
                                // remaining hits for this probe point are skipped.
                                break;
                            }
                        }
                    }
                }
            }
        }
        // Converts back to millimetres and lowers by 10. For example, a 2800 room height with no
        // glass above gives 2790.
        marginfloor = lightHeight * 1000 - 10;
    }

    // 生成房间内的柜底产品筒灯
    static void createCellProLight_CV(RoomDto roomDto)
    {
        // Scans every product in the program, not only this room's, and keeps the cabinets whose
        // location resolves to this room.
        foreach (RoomProductDto roomProductDto in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (roomProductDto != null && roomProductDto.DeleteStatus != 1)
            {
                if (roomProductDto.categoryID == (int)ProductCategoryV2.CABINET || roomProductDto.categoryID == (int)ProductCategoryV2.BATHROOM_CABINET)
                {
                    string[] coordinate = roomProductDto.coordinate.Split('_');
                    string locationRoomGUID = "";
                    HouseGroupProduct groupProduct = null;
                    HouseGroupProduct levelGroupProduct = null;
                    GroupController.Instance.GetProductInGroupAndLevel1Group(roomProductDto.gUID, out groupProduct, out levelGroupProduct);
                    // For a grouped cabinet, the room is found from the level-1 group's coordinate
                    // and written back to both group records. float.Parse throws if that
                    // coordinate does not begin with two numeric parts separated by an underscore.
                    if (groupProduct != null && levelGroupProduct != null)
                    {
                        string[] groupCoordParts = levelGroupProduct.coordinate.Split('_');
                        locationRoomGUID = ShareMethods.GetLoactionInRoomInside(new Vector2(float.Parse(groupCoordParts[0]), float.Parse(groupCoordParts[1])));
                        //如果发现赋值不正确，则需要重新的更新他们的步骤
                        levelGroupProduct.RoomDtoGUID = locationRoomGUID;
                        groupProduct.RoomDtoGUID = locationRoomGUID;
                    }
                    else if (roomProductDto.RoomDtoGuid == roomDto.gUID)
                    {
                        // An ungrouped cabinet already tagged with this room is taken as is.
                        // Otherwise its room is looked up from its own coordinate.
                        locationRoomGUID = roomProductDto.RoomDtoGuid;
                    }
                    else
                    {
                        locationRoomGUID = ShareMethods.GetLoactionInRoomInside(new Vector2(float.Parse(coordinate[0]), float.Parse(coordinate[1])));
                    }
                    if (locationRoomGUID == roomDto.gUID)
                    {
                        string[] sizeParts = roomProductDto.realSize.Split('_');
                        string[] coordParts = roomProductDto.coordinate.Split('_');
                        float length = 0f;
                        float width = 0f;
                        float height = 0f;
                        float x = 0f;
                        float y = 0f;
                        // realSize must be "length_width_height" and the coordinate "x_y". If any
                        // part fails to parse, the cabinet gets no light.
                        if (float.TryParse(sizeParts[0], out length) && float.TryParse(sizeParts[1], out width) && float.TryParse(sizeParts[2], out height) && float.TryParse(coordParts[0], out x) && float.TryParse(coordParts[1], out y))
                        {
                            if (groupProduct != null && levelGroupProduct != null)
                            {
                                var groupSelectProduct = ShareMethods.GetProductGObj(roomProductDto.gUID);
                                if (groupSelectProduct != null)
                                {
                                    // A grouped cabinet's position is read from its GameObject in
                                    // houseAnchor local space, replacing the stored coordinate.
                                    var localPos = GlobalObject.houseAnchor.transform.InverseTransformPoint(groupSelectProduct.transform.position);
                                    x = localPos.x;
                                    y = localPos.y;
                                }
                            }

                            LightDto lightDto = ShareMethods.createDefaultWindowLight(90);
                            lightDto.brightness = 2;
                            lightDto.color = "255_241_230";
                            lightDto.angleX = 0;
                            lightDto.angle = 0;
                            // The light sits 100 below the product's scaled marginFloor minus its
                            // height. For example, 1500 from marginFloor times Scale with a height
                            // of 700 gives 700.
                            lightDto.marginFloor = (float)(roomProductDto.marginFloor * ShareMethods.currentProgramData.Scale - height - 100);

                            // Each side is 1.1 times the cabinet's side, capped at 500. For
                            // example, 600 gives 660, which is capped to 500, and 400 gives 440.
                            int lengthSize = (int)(length * 1.1f);
                            int widthSize = (int)(width * 1.1f);
                            if (lengthSize > 500)
                            {
                                lengthSize = 500;
                            }
                            if (widthSize > 500)
                            {
                                widthSize = 500;
                            }
                            lightDto.size = lengthSize.ToString() + "_" + widthSize.ToString();//长宽
                            // Reusing the cabinet's GUID ties the light to that cabinet product.
                            lightDto.productGUID = roomProductDto.gUID;
                            lightDto.coordinate = x.ToString() + "_" + y.ToString();
                            roomDto.addLightList.Add(lightDto);
                            lightDto.saveDefJsonStr();
                        }
                    }
                }
            }
        }
    }
}
