/*
 * Places ceiling lights for a room and sets their brightness, using two layouts and two helpers.
 * createCeilLight_Balance_new lays a one-unit grid over the room's bounding box, casts rays down
 * to find floor under each point, drops points near walls, and gives every created light one
 * brightness taken from the light count. createCeilLight_PlywoodOrPaint reduces the wall outline
 * to its corners and builds a grid from their distinct coordinates. It then lights each cell,
 * using quarter-cell lights where a slanted wall is a cell diagonal, merges lit cells that share
 * an edge, and returns the value E. SetBrightness picks each cell's brightness by render package,
 * and SetE_Real computes E from the area-weighted lightness of the floor and product textures.
 * Both layouts first scan products of two categories to set the light height and, outside
 * HomeMode, give each such product its own light through SetlightDto.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public partial class RenderLight : MonoBehaviour
{
    /// <summary>
    /// Creates a one-unit grid of ceiling lights over the room and gives them all one brightness
    /// based on how many there are. WinArea only sets roomDto.ExposureControlValue, and
    /// allRoomProDic is passed through to createCeilLightDto_PlywoodOrPaint. Lights are collected
    /// in a local list, so the brightness pass at the end only touches lights made by this call.
    /// </summary>
    static void createCeilLight_Balance_new(RoomDto roomDto, float WinArea, Dictionary<string, RoomProductDto> allRoomProDic)
    {
        //遍历地面上柜子  获取高度
        float height = ShareMethods.returnRoomHeight(roomDto) * 1000 - 50;
        float maxHeight = 0;
        foreach (string pguid in roomDto.RoomProductDtoGUIDList)
        {
            RoomProductDto pdto = ShareMethods.GetProductDataByGUID(pguid);
            if (pdto != null && pdto.DeleteStatus != 1)
            {
                // Only these two categories affect the height and get their own light.
                if (pdto.categoryID == 7333 || pdto.categoryID == 22300)
                {
                    float x = 0, y = 0, z = 0;
                    string[] sizeArray = pdto.realSize.Split('_');
                    // realSize must be three '_'-separated numbers. If a part fails to parse, the
                    // values from that part onward stay 0, so a bad size never changes the height
                    // but can still feed zeros to SetlightDto below.
                    if (sizeArray.Length == 3 && float.TryParse(sizeArray[0], out x) && float.TryParse(sizeArray[1], out y) && float.TryParse(sizeArray[2], out z))
                    {
                        // Strict greater-than against a start of 0 means the product with the
                        // largest z sets the height, ties keep the first, and a z of 0 or less
                        // never does. Example: z values 800 then 2100 leave height at the second
                        // product's marginFloor*Scale - 2150.
                        if (z > maxHeight)
                        {
                            maxHeight = z;
                            height = (float)(pdto.marginFloor * ShareMethods.currentProgramData.Scale - z - 50);
                        }
                    }
                    // Outside HomeMode each matching product also gets its own light. coordinate
                    // must hold two parseable '_'-separated numbers, since float.Parse throws on
                    // bad text.
                    if (DrawRoomScript.drawRoomScript.AppCurrentMode != AppMode.HomeMode)
                    {
                        string[] xyArray = pdto.coordinate.Split('_');
                        Vector2 v2 = new Vector2(float.Parse(xyArray[0]), float.Parse(xyArray[1]));
                        float h = (float)(pdto.marginFloor * ShareMethods.currentProgramData.Scale - z - 50);
                        // Size arguments are the product footprint plus 1000, divided by 10, with
                        // y first. Example: a 600 by 400 product gives (400+1000)/10 = 140 and
                        // (600+1000)/10 = 160.
                        SetlightDto(roomDto, v2, (y + 1000) / 10, (x + 1000) / 10, 0.10000000149011612, h, 180, true);

                    }
                }
            }
        }

        List<string> pointGuidList;
        List<string> wallGuidList;
        // Fills the room's point and wall GUID lists; only the point list is used in this method.
        ShareMethods.shareMethods.clearInRoomPointAndWall(roomDto, out pointGuidList, out wallGuidList);

        float minX = 0;
        float minZ = 0;
        float maxX = 0;
        float maxZ = 0;
        bool firstSet = false;
        List<Vector2> PointList = new List<Vector2>();
        // Bounding box of the room's points; points whose dictionary entry is null are skipped,
        // and with no points all four bounds stay 0.
        foreach (string pointGuid in pointGuidList)
        {
            RoomPointDto dto = allPointDic[pointGuid];
            if (dto != null)
            {
                Vector2 v2 = dto.MyV2();
                PointList.Add(v2);
                // The first point seeds all four bounds, so the min and max don't start from 0.
                if (!firstSet)
                {
                    minX = v2.x;
                    maxX = v2.x;
                    minZ = v2.y;
                    maxZ = v2.y;
                    firstSet = true;
                }
                else
                {
                    minX = v2.x < minX ? v2.x : minX;
                    maxX = v2.x > maxX ? v2.x : maxX;
                    minZ = v2.y < minZ ? v2.y : minZ;
                    maxZ = v2.y > maxZ ? v2.y : maxZ;
                }
            }
        }

        // Bounds are divided by 100 before being used as world positions for the raycasts below.
        minX /= 100;
        maxX /= 100;
        minZ /= 100;
        maxZ /= 100;

        float area = 0;
        GameObject floorGobj = ShareMethods.GetFloorGObj(roomDto.gUID);
        if (floorGobj != null)
        {
            // Floor triangle area is divided twice by exceptNum, once for each axis.
            area = DrawHouseImage.current.getFloorTriArea(floorGobj, false) / ShareMethods.exceptNum / ShareMethods.exceptNum;
        }
        // Exposure changes only when the window area is above 10 and the floor area is under 100,
        // and larger windows get lower values: 45 gives 0.4, 35 gives 0.5, 25 gives 0.6 and 15
        // gives 0.7. Otherwise ExposureControlValue is left as it was.
        if (WinArea > 10 && area < 100)
        {
            if (WinArea > 40)
            {
                roomDto.ExposureControlValue = 0.400f;
            }
            else if (WinArea > 30)
            {
                roomDto.ExposureControlValue = 0.500f;
            }
            else if (WinArea > 20)
            {
                roomDto.ExposureControlValue = 0.600f;
            }
            else
            {
                roomDto.ExposureControlValue = 0.700f;
            }
        }

        // orthSize and pooType are the fixed sizes passed to each created light; fenge is the grid
        // spacing, in the same units as the divided bounds.
        float orthSize = 0.10f;
        float pooType = 0.1f;
        int fenge = 1;
        // Insets the X range by one spacing on each side and splits the leftover fraction evenly.
        // Example: minX 0 and maxX 5.4 give widthDis 3.4 with remainder 0.4, so minX becomes 1.2
        // and maxX 4.2, and n = 3 yields columns at 1.2, 2.2, 3.2 and 4.2.
        float widthDis = Vector2.Distance(new Vector2(minX, 0), new Vector2(maxX, 0));
        if (widthDis > 2 * fenge)
        {
            widthDis -= 2 * fenge;
            minX += fenge + (widthDis % fenge) / 2;
            maxX -= fenge + (widthDis % fenge) / 2;
        }
        else
        {
            // A range of 2 or less is not inset. minX moves to its middle so the first column is
            // centred, and n becomes the whole part of the full width.
            minX += widthDis / 2;
            //异常情况，居中处理
        }
        // Same inset for the Z range, which feeds m and the rows.
        float heightDis = Vector2.Distance(new Vector2(0, minZ), new Vector2(0, maxZ));
        if (heightDis > 2 * fenge)
        {
            heightDis -= 2 * fenge;
            minZ += fenge + (heightDis % fenge) / 2;
            maxZ -= fenge + (heightDis % fenge) / 2;
        }
        else
        {
            minZ += heightDis / 2;
            //异常情况，居中处理
        }

        // Grid counts; the loops below run from 0 to n and 0 to m inclusive, so there are
        // (n+1)*(m+1) candidate points.
        int n = Mathf.FloorToInt(widthDis / fenge);
        int m = Mathf.FloorToInt(heightDis / fenge);
        n = n > 0 ? n : 0;
        m = m > 0 ? m : 0;

        List<LightDto> lightlist = new List<LightDto>();
        for (int i = 0; i <= n; i++)
        {
            float xx = minX + i * fenge;
            for (int j = 0; j <= m; j++)
            {
                float zz = minZ + j * fenge;
                // Each candidate is cast straight down from ceiling height over the room height
                // plus 1, so a hit tagged Floor confirms there is floor under the point.
                Vector3 posi = new Vector3(xx, ShareMethods.returnRoomHeight(roomDto), zz);
                RaycastHit[] raycastHits = Physics.RaycastAll(posi, Vector3.down, ShareMethods.returnRoomHeight(roomDto) + 1);
                if (raycastHits.Length != 0)
                {
                    foreach (RaycastHit floor in raycastHits)
                    {
                        // Only the first Floor hit is used, because every path inside this branch
                        // ends in break, so each grid point yields at most one light.
                        if (floor.transform.CompareTag("Floor"))
                        {
                            // dian is the grid point converted back to plan units (world x and z
                            // times exceptNum), the space the wall points use.
                            Vector2 dian = new Vector2(posi.x * ShareMethods.exceptNum, posi.z * ShareMethods.exceptNum);
                            bool isFindWall = false;
                            // Checks every wall in the program, not only this room's. A point is
                            // near a wall when the foot of the perpendicular onto the wall's line
                            // exists and lies closer than one grid spacing in plan units.
                            foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
                            {
                                if (wall == null || wall.DeleteStatus == 1 || string.IsNullOrEmpty(wall.BeginPointGUID) || string.IsNullOrEmpty(wall.EndPointGUID))
                                {
                                    continue;
                                }
                                if (allPointDic.ContainsKey(wall.BeginPointGUID) && allPointDic.ContainsKey(wall.EndPointGUID))
                                {
                                    RoomPointDto dto = allPointDic[wall.BeginPointGUID];
                                    RoomPointDto endpointDto = allPointDic[wall.EndPointGUID];
                                    if (dto != null)
                                    {
                                        bool find = false;
                                        Vector2 drawPoint = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(new Vector2((float)dto.x, (float)dto.y),
                                            new Vector2((float)endpointDto.x, (float)endpointDto.y), dian, out find);
                                        if (find && Vector2.Distance(dian, drawPoint) < fenge * ShareMethods.exceptNum)
                                        {
                                            isFindWall = true;
                                            break;
                                        }
                                    }
                                }
                            }
                            // A point near a wall is dropped only when both n and m are nonzero.
                            // If either grid dimension is a single row or column, points next to
                            // walls are kept, so a narrow room still gets lights.
                            if (isFindWall && n != 0 && m != 0)
                            {
                                break;
                            }
                            //灯组亮度30  增加_new
                            LightDto ld = createCeilLightDto_PlywoodOrPaint(roomDto, dian, orthSize, pooType, 30, 0, height - 10, 0, PointList, allRoomProDic);
                            if (ld == null)
                            {
                                break;
                            }
                            lightlist.Add(ld);
                            break;
                        }
                    }
                }
            }
        }

        // Brightness is set after all lights exist, so it depends on the final count and fewer
        // lights get brighter. Examples: 10 lights give 30 + 0.3*90 = 57, 60 lights give 30 +
        // 0.15*40 = 36, exactly 100 give 30, 200 give 29, and the floor of 15 is reached only from
        // 1600 lights.
        if (lightlist.Count > 0)
        {
            double lightness = 30;
            if (lightlist.Count < 100)
            {
                //根据数量调整亮度
                if (lightlist.Count < 40)
                {
                    lightness = 30 + 0.3f * (100 - lightlist.Count);
                }
                else
                {
                    lightness = 30 + 0.15f * (100 - lightlist.Count);
                }
            }
            else
            {
                lightness = 30 + 0.01f * (100 - lightlist.Count);
                lightness = lightness < 15 ? 15 : lightness;
            }

            // Every light from this call gets the same brightness, a temperature of 5500,
            // reflections off and closeAffectSpecualr on.
            foreach (LightDto dto in lightlist)
            {
                dto.brightness = lightness;
                dto.temperature = 5500;
                dto.openAffectReflections = false;
                dto.closeAffectSpecualr = true;
            }
        }
    }
    /// <summary>
    /// Lights a room by reducing its outline to corners, laying a grid on their distinct
    /// coordinates and placing lights per grid cell. It returns E, which stays 0.6 unless the Real
    /// package lets SetE_Real change it. Lights come from calculationCeilLight_PlywoodOrPaint, and
    /// the lights of merged cells are removed from roomDto.addLightList.
    /// </summary>
    static float createCeilLight_PlywoodOrPaint(RoomDto roomDto, RenderLightPackage lightPackage, float WinArea, Dictionary<string, RoomProductDto> allRoomProDic)
    {
        //遍历地面上柜子  获取高度
        float height = ShareMethods.returnRoomHeight(roomDto) * 1000 - 100;
        float maxHeight = 0;
        foreach (RoomProductDto pdto in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (pdto != null && pdto.DeleteStatus != 1 && pdto.RoomDtoGuid == roomDto.gUID)
            {
                if (pdto.categoryID == 7333 || pdto.categoryID == 22300)
                {
                    float x = 0, y = 0, z = 0;
                    string[] sizeArray = pdto.realSize.Split('_');
                    if (sizeArray.Length == 3 && float.TryParse(sizeArray[0], out x) && float.TryParse(sizeArray[1], out y) && float.TryParse(sizeArray[2], out z))
                    {
                        if (z > maxHeight)
                        {
                            maxHeight = z;
                            height = (float)(pdto.marginFloor * ShareMethods.currentProgramData.Scale - z - 100);
                        }
                    }
                    // Per-product lights are skipped for the Real package as well as in HomeMode;
                    // their height still uses the 50 offset.
                    if (lightPackage != RenderLightPackage.Real && DrawRoomScript.drawRoomScript.AppCurrentMode != AppMode.HomeMode)
                    {
                        string[] xyArray = pdto.coordinate.Split('_');
                        Vector2 v2 = new Vector2(float.Parse(xyArray[0]), float.Parse(xyArray[1]));
                        float h = (float)(pdto.marginFloor * ShareMethods.currentProgramData.Scale - z - 50);
                        SetlightDto(roomDto, v2, (y + 1000) / 10, (x + 1000) / 10, 0.25, h, 180, true);

                    }
                }
            }
        }

        List<string> pointGuidList;
        List<string> wallGuidList;
        // The wall list from this call builds the outline segments, and the point list drives the
        // corner scan.
        ShareMethods.shareMethods.clearInRoomPointAndWall(roomDto, out pointGuidList, out wallGuidList);

        int i = 0;
        int j = 0;
        int k = 0;
        List<RoomWallDto> wallList = new List<RoomWallDto>();
        // Walls missing from allWallDic are left out of the outline.
        foreach (string wallGuid in wallGuidList)
        {
            if (allWallDic.ContainsKey(wallGuid))
            {
                RoomWallDto dto = allWallDic[wallGuid];
                wallList.Add(dto);
            }
        }
        Vector2[][] lines = new Vector2[wallList.Count][];
        foreach (RoomWallDto dto in wallList)
        {
            Vector2 begin = allPointDic[dto.BeginPointGUID].MyV2();
            Vector2 end = allPointDic[dto.EndPointGUID].MyV2();
            lines[i] = new[] { begin, end };
            i++;
        }

        List<Vector2> dotList = new List<Vector2>();
        List<Vector2[]> lineList = lines.ToList();
        // For each point, finds its two neighbours along the outline: slot 0 takes the start of a
        // wall that ends here, and slot 1 takes the end of a wall that starts here. With walls
        // chained head to tail each slot is filled once; a slot that no wall fills stays
        // Vector2.zero.
        foreach (string pointGUID in pointGuidList)
        {
            if (allPointDic.ContainsKey(pointGUID))
            {
                Vector2 currentDot = allPointDic[pointGUID].MyV2();
                Vector2[] otherTwoDot = new Vector2[2];
                foreach (Vector2[] line in lineList)
                {
                    if (line.Contains(currentDot))
                    {
                        if (line[0] != currentDot)
                        {
                            otherTwoDot[0] = line[0];
                        }
                        else if (line[1] != currentDot)
                        {
                            otherTwoDot[1] = line[1];
                        }
                    }
                }
                Vector2[] otherTwoDot2 = otherTwoDot.ToArray();
                // A point counts as a corner when it is not collinear with its two neighbours and
                // Angle returns more than 1; corners go into dotList.
                float jiaodu = DrawRoomScript.drawRoomScript.shareMathD.Angle(otherTwoDot2[0], otherTwoDot2[1], currentDot);
                bool fashe = DrawRoomScript.drawRoomScript.shareMathD.ThreePointInLine(otherTwoDot2[0], otherTwoDot2[1], currentDot);
                if (!fashe && jiaodu > 1)
                {
                    dotList.Add(currentDot);
                }
                else
                {
                    // Otherwise the point is dissolved: every line joining it to either neighbour
                    // is removed and one line between the neighbours replaces them, so later
                    // points see the merged line. Example: A(0,0), B(100,0) and C(200,0) turn
                    // walls A-B and B-C into A-C.
                    List<Vector2[]> finallyList = new List<Vector2[]>();
                    foreach (Vector2[] line in lineList)
                    {
                        if (line.Contains(currentDot))
                        {
                            if (line.Contains(otherTwoDot2[0]) || line.Contains(otherTwoDot2[1]))
                            {
                                finallyList.Add(line);
                            }
                        }
                    }
                    foreach (Vector2[] li in finallyList)
                    {
                        lineList.Remove(li);
                    }
                    lineList.Add(new[] { otherTwoDot2[0], otherTwoDot2[1] });
                }
            }
        }
        // lines2 is the simplified outline; its segments are snapped in place below and then
        // matched against grid corners.
        Vector2[][] lines2 = lineList.ToArray();

        List<Vector2> addDots = new List<Vector2>();
        List<Vector2[]> lineList2 = lines2.ToList();
        foreach (Vector2[] line in lines2.ToList())
        {
            if (line[0].x != line[1].x && line[0].y != line[1].y)
            {
                foreach (Vector2 v2 in dotList)
                {
                    float small = 1;
                    float pickup = 0;
                    float minx = 0, miny = 0, maxx = 0, maxy = 0;
                    if (line[0].x > line[1].x)
                    {
                        minx = line[1].x;
                        maxx = line[0].x;
                    }
                    else
                    {
                        minx = line[0].x;
                        maxx = line[1].x;
                    }
                    if (line[0].y > line[1].y)
                    {
                        miny = line[1].y;
                        maxy = line[0].y;
                    }
                    else
                    {
                        miny = line[0].y;
                        maxy = line[1].y;
                    }
                    small = (maxy - miny) / (maxx - minx);
                    pickup = (miny * maxx - minx * maxy) / (maxx - minx);
                    if (v2.x > minx && v2.x < maxx)
                    {
                        float yy = small * v2.x + pickup;
                        Vector2 newDot = new Vector2(v2.x, yy);
                        addDots.Add(newDot);
                        Vector2[] newLine1 = new Vector2[2];
                        newLine1[0] = line[0];
                        newLine1[1] = newDot;
                        Vector2[] newLine2 = new Vector2[2];
                        newLine2[0] = line[1];
                        newLine2[1] = newDot;
                        lineList2.Add(newLine1);
                        lineList2.Add(newLine2);
                    }
                    if (v2.y > miny && v2.y < maxy)
                    {
                        float xx = (v2.y - pickup) / small;
                        Vector2 newDot = new Vector2(xx, v2.y);
                        addDots.Add(newDot);
                        Vector2[] newLine1 = new Vector2[2];
                        newLine1[0] = line[0];
                        newLine1[1] = newDot;
                        Vector2[] newLine2 = new Vector2[2];
                        newLine2[0] = line[1];
                        newLine2[1] = newDot;
                        lineList2.Add(newLine1);
                        lineList2.Add(newLine2);
                    }
                }
            }
        }



        // Collects distinct corner X and Y values. A value is kept only if it is not within 1 of
        // one already kept, so the first one seen wins. Example: X values 0, 0.4 and 300 keep 0
        // and 300.
        List<float> listX = new List<float>();
        List<float> listY = new List<float>();
        foreach (Vector2 dot in dotList)
        {
            if (!listX.Contains(dot.x))
            {
                bool add = true;
                foreach (float f in listX)
                {
                    if (Mathf.Abs(f - dot.x) < 1)
                    {
                        add = false;
                        break;
                    }
                }
                if (add)
                {
                    listX.Add(dot.x);
                }
            }
            if (!listY.Contains(dot.y))
            {
                bool add = true;
                foreach (float f in listY)
                {
                    if (Mathf.Abs(f - dot.y) < 1)
                    {
                        add = false;
                        break;
                    }
                }
                if (add)
                {
                    listY.Add(dot.y);
                }
            }
        }
        // Ascending order makes yushu's rows and columns increase, so cell i, j spans from index i
        // to i+1 and from j to j+1.
        listX.Sort((float x, float y) => x.CompareTo(y));
        listY.Sort((float x, float y) => x.CompareTo(y));

        // yushu[i][j] will be the grid point (listX[i], listY[j]).
        Vector2[][] yushu = new Vector2[listX.Count][];

        // Snaps each outline endpoint coordinate to the first kept value within 1, so endpoints
        // equal grid points exactly. The Contains and == checks in the cell loop depend on that
        // exact equality.
        for (k = 0; k <= lines2.Length - 1; k++)
        {
            bool snapBeginX = true;
            bool snapEndX = true;
            bool snapBeginY = true;
            bool snapEndY = true;
            foreach (float f in listX)
            {
                if (snapBeginX && Mathf.Abs(f - lines2[k][0].x) < 1)
                {
                    lines2[k][0] = new Vector2(f, lines2[k][0].y);
                    snapBeginX = false;
                }
                if (snapEndX && Mathf.Abs(f - lines2[k][1].x) < 1)
                {
                    lines2[k][1] = new Vector2(f, lines2[k][1].y);
                    snapEndX = false;
                }
                if (!snapBeginX && !snapEndX)
                {
                    break;
                }
            }
            foreach (float f in listY)
            {
                if (snapBeginY && Mathf.Abs(f - lines2[k][0].y) < 1)
                {
                    lines2[k][0] = new Vector2(lines2[k][0].x, f);
                    snapBeginY = false;
                }
                if (snapEndY && Mathf.Abs(f - lines2[k][1].y) < 1)
                {
                    lines2[k][1] = new Vector2(lines2[k][1].x, f);
                    snapEndY = false;
                }
                if (!snapBeginY && !snapEndY)
                {
                    break;
                }
            }
        }

        k = 0;
        foreach (float f in listX)
        {
            List<Vector2> liss = new List<Vector2>();
            foreach (float y in listY)
            {
                liss.Add(new Vector2(f, y));
            }
            yushu[k] = liss.ToArray();
            k++;
        }

        float floorArea = 0;
        // floorArea serves both as the room total for SetBrightness and as the floor weight in
        // SetE_Real.
        floorArea = DrawRoomScript.drawRoomScript.shareMathD.PolygonAreas(dotList.ToArray()) / ShareMethods.exceptNum / ShareMethods.exceptNum + 0.01f;
        // Base brightness by package, one step lower when WinArea is nonzero: Paint 10 or 8,
        // Plywood 6 or 4, and any other package, including Real, 16 or 14. E is only changed for
        // Real.
        float brightness = WinArea == 0 ? 16 : 14;
        float E = 0.6f;//饱和度
        if (lightPackage == RenderLightPackage.Paint)
        {
            brightness = WinArea == 0 ? 10 : 8;
        }
        else if (lightPackage == RenderLightPackage.Plywood)
        {
            brightness = WinArea == 0 ? 6 : 4;
        }
        else if (lightPackage == RenderLightPackage.Real)
        {
            SetE_Real(roomDto, floorArea, allRoomProDic, ref E);
        }


        List<Region> regions = new List<Region>();
        // Visits each grid cell between neighbouring X values i, i+1 and Y values j, j+1; dot
        // holds its four corners and vv4 its four edges. A grid with fewer than two distinct X or
        // Y values has no cells.
        for (i = 0; i < yushu.Length - 1; i++)
        {
            for (j = 0; j < yushu[i].Length - 1; j++)
            {
                Region region = new Region();
                List<Vector2> dot = new List<Vector2>();
                List<Vector2[]> vv4 = new List<Vector2[]>();
                dot.Add(yushu[i][j]);
                dot.Add(yushu[i][j + 1]);
                dot.Add(yushu[i + 1][j]);
                dot.Add(yushu[i + 1][j + 1]);
                vv4.Add(new Vector2[] { yushu[i][j], yushu[i][j + 1] });
                vv4.Add(new Vector2[] { yushu[i + 1][j], yushu[i + 1][j + 1] });
                vv4.Add(new Vector2[] { yushu[i][j], yushu[i + 1][j] });
                vv4.Add(new Vector2[] { yushu[i][j + 1], yushu[i + 1][j + 1] });
                List<Vector2[]> vv3 = new List<Vector2[]>();
                bool BoolVecs_62 = true;
                // Each outline line is checked as a possible diagonal of this cell and as a
                // possible crossing of its edges.
                for (k = 0; k <= lines2.Length - 1; k++)
                {
                    // When both ends of a line are cell corners, an axis-aligned line is just a
                    // cell edge and is ignored, while a slanted one is the cell's diagonal.
                    if (dot.Contains(lines2[k][0]) && dot.Contains(lines2[k][1]))
                    {
                        if (lines2[k][0].x == lines2[k][1].x || lines2[k][0].y == lines2[k][1].y)
                        {
                            continue;
                        }
                        // orthSize2 is half the cell's Y span and pooType2 half its X span, which
                        // is the size of one quarter of the cell.
                        float orthSize2 = Vector2.Distance(yushu[i][j], yushu[i][j + 1]) / 2;
                        float pooType2 = Vector2.Distance(yushu[i][j], yushu[i + 1][j]) / 2;
                        // For a diagonal through (X_i, Y_j), the code tries the centre of the
                        // high-Y, low-X quarter, then the low-Y, high-X quarter, one on each side
                        // of the diagonal. It places a quarter-size light at the first that
                        // GuidelinesRay_X or GuidelinesRay_Y accepts. Example: a cell 0..400 by
                        // 0..200 gives zz (100,150) and ww (300,50) with sizes 100 and 200.
                        if (lines2[k].Contains(yushu[i][j]))
                        {
                            Vector2 zz = new Vector2(yushu[i][j].x + pooType2 / 2, yushu[i][j].y + orthSize2 / 2 + orthSize2);
                            Vector2 ww = new Vector2(yushu[i][j].x + pooType2 / 2 + pooType2, yushu[i][j].y + orthSize2 / 2);
                            if (ShareMethods.GuidelinesRay_X(roomDto.WallGUIDList, zz, allPointDic, allWallDic) || ShareMethods.GuidelinesRay_Y(roomDto.WallGUIDList, zz, allPointDic, allWallDic))
                            {
                                calculationCeilLight_PlywoodOrPaint(roomDto, zz, orthSize2, pooType2, SetBrightness(brightness, orthSize2 * pooType2 / 10000, floorArea, lightPackage), E, floorArea, height, dotList, lightPackage, allRoomProDic);
                            }
                            else if (ShareMethods.GuidelinesRay_X(roomDto.WallGUIDList, ww, allPointDic, allWallDic) || ShareMethods.GuidelinesRay_Y(roomDto.WallGUIDList, ww, allPointDic, allWallDic))
                            {
                                calculationCeilLight_PlywoodOrPaint(roomDto, ww, orthSize2, pooType2, SetBrightness(brightness, orthSize2 * pooType2 / 10000, floorArea, lightPackage), E, floorArea, height, dotList, lightPackage, allRoomProDic);
                            }
                        }
                        else
                        {
                            // For the other diagonal, the code tries the low-X, low-Y quarter,
                            // then the high-X, high-Y quarter. The same cell gives zz (100,50) and
                            // ww (300,150).
                            Vector2 zz = new Vector2(yushu[i][j].x + pooType2 / 2, yushu[i][j].y + orthSize2 / 2);
                            Vector2 ww = new Vector2(yushu[i][j].x + pooType2 / 2 + pooType2, yushu[i][j].y + orthSize2 / 2 + orthSize2);
                            if (ShareMethods.GuidelinesRay_X(roomDto.WallGUIDList, zz, allPointDic, allWallDic) || ShareMethods.GuidelinesRay_Y(roomDto.WallGUIDList, zz, allPointDic, allWallDic))
                            {
                                calculationCeilLight_PlywoodOrPaint(roomDto, zz, orthSize2, pooType2, SetBrightness(brightness, orthSize2 * pooType2 / 10000, floorArea, lightPackage), E, floorArea, height, dotList, lightPackage, allRoomProDic);
                            }
                            else if (ShareMethods.GuidelinesRay_X(roomDto.WallGUIDList, ww, allPointDic, allWallDic) || ShareMethods.GuidelinesRay_Y(roomDto.WallGUIDList, ww, allPointDic, allWallDic))
                            {
                                calculationCeilLight_PlywoodOrPaint(roomDto, ww, orthSize2, pooType2, SetBrightness(brightness, orthSize2 * pooType2 / 10000, floorArea, lightPackage), E, floorArea, height, dotList, lightPackage, allRoomProDic);
                            }
                        }
                        // A diagonal cell gets no full-cell light and no Region entry, so its
                        // quarter light is never merged.
                        BoolVecs_62 = false;
                        break;
                    }
                    // For a line that is not a diagonal, crossings with cell edges that share no
                    // endpoint with it are recorded, and any recorded crossing marks the cell as
                    // cut by the outline.
                    List<Vector2> removeDot = new List<Vector2>();
                    foreach (Vector2[] xs in vv4)
                    {
                        if (!xs.Contains(lines2[k][0]) && !xs.Contains(lines2[k][1]))
                        {
                            Vector2 hu;
                            if (DrawRoomScript.drawRoomScript.shareMathD.GetIntersections(xs[0], xs[1], lines2[k][0], lines2[k][1], out hu) == 1)
                            {
                                bool BoolVecs_130 = true;
                                foreach (Vector2 xs2 in dot)
                                {
                                    if (xs2.normalized == hu.normalized)
                                    {
                                        BoolVecs_130 = false;
                                    }
                                }
                                if (BoolVecs_130)
                                {
                                    if (!removeDot.Contains(hu))
                                    {
                                        removeDot.Add(hu);
                                    }
                                }
                            }
                        }
                    }
                    if (removeDot.Count > 0)
                    {
                        vv3.Add(removeDot.ToArray());
                    }
                }
                if (vv3.Count > 0)
                {
                    BoolVecs_62 = false;
                }
                // An uncut cell with no diagonal gets one light at its centre, sized to the whole
                // cell, and becomes a Region only if lights were created. Example: a cell 0..400
                // by 0..200 gives centre (200,100), sizes 200 and 400, and an area of 8 for
                // SetBrightness.
                if (BoolVecs_62)
                {
                    float xs3 = Vector2.Distance(yushu[i][j], yushu[i][j + 1]);
                    float zz = Vector2.Distance(yushu[i][j], yushu[i + 1][j]);
                    Vector2 ww = new Vector2(yushu[i][j].x + zz / 2, yushu[i][j].y + xs3 / 2);
                    region.lights = calculationCeilLight_PlywoodOrPaint(roomDto, ww, xs3, zz, SetBrightness(brightness, xs3 * zz / 10000, floorArea, lightPackage), E, floorArea, height, dotList, lightPackage, allRoomProDic);
                    if (region.lights.Count > 0)
                    {
                        region.Dots = dot;
                        regions.Add(region);
                    }
                }
            }
        }
        // Merges pairs of lit regions: when the two corner sets differ in exactly four points, the
        // two cells are treated as one rectangle. Their lights are removed from
        // roomDto.addLightList and one new set is placed over the combined bounding box. Both
        // entries are then removed, the higher index first so the lower index stays valid, the
        // merged region is appended, and i is stepped back so the scan resumes at the same index.
        for (i = 0; i < regions.Count; i++)
        {
            for (j = 0; j < regions.Count; j++)
            {
                if (i != j)
                {
                    // vec2s is the symmetric difference of the two corner sets. Cells sharing an
                    // edge share two corners and leave four, cells sharing only a corner leave
                    // six, and separate cells leave eight. Example: cells 0..400 and 400..800 by
                    // 0..200 leave (0,0), (0,200), (800,0) and (800,200).
                    List<Vector2> vec2s = new List<Vector2>();
                    foreach (Vector2 vec2 in regions[j].Dots)
                    {
                        if (!regions[i].Dots.Contains(vec2))
                        {
                            vec2s.Add(vec2);
                        }
                    }
                    foreach (Vector2 vec2 in regions[i].Dots)
                    {
                        if (!regions[j].Dots.Contains(vec2))
                        {
                            vec2s.Add(vec2);
                        }
                    }
                    if (vec2s.Count == 4)
                    {
                        // regions[i].lights is extended in place; that list is discarded along
                        // with the region below.
                        List<LightDto> lightDtos = regions[i].lights;
                        lightDtos.AddRange(regions[j].lights);
                        foreach (LightDto dto in lightDtos)
                        {
                            roomDto.addLightList.Remove(dto);
                        }
                        Region region = new Region();
                        region.Dots = vec2s;
                        // Bounding box of the four outer corners, seeded from the first; the
                        // else-if is enough because min and max start equal.
                        Vector2 minPoint = region.Dots[0];
                        Vector2 maxPoint = region.Dots[0];
                        foreach (Vector2 vec2 in vec2s)
                        {
                            if (vec2.x < minPoint.x)
                            {
                                minPoint = new Vector2(vec2.x, minPoint.y);
                            }
                            else if (vec2.x > maxPoint.x)
                            {
                                maxPoint = new Vector2(vec2.x, maxPoint.y);
                            }
                            if (vec2.y < minPoint.y)
                            {
                                minPoint = new Vector2(minPoint.x, vec2.y);
                            }
                            else if (vec2.y > maxPoint.y)
                            {
                                maxPoint = new Vector2(maxPoint.x, vec2.y);
                            }
                        }
                        // orthSize2 is the Y span and pooType2 the X span, and the light goes at
                        // the box centre. In the example above the spans are 200 and 800, the
                        // centre is (400,100), and SetBrightness gets an area of 16.
                        float orthSize2 = Vector2.Distance(new Vector2(0, minPoint.y), new Vector2(0, maxPoint.y));
                        float pooType2 = Vector2.Distance(new Vector2(minPoint.x, 0), new Vector2(maxPoint.x, 0));
                        Vector2 mmm = new Vector2(minPoint.x + pooType2 / 2, minPoint.y + orthSize2 / 2);
                        region.lights = calculationCeilLight_PlywoodOrPaint(roomDto, mmm, orthSize2, pooType2, SetBrightness(brightness, orthSize2 * pooType2 / 10000, floorArea, lightPackage), E, floorArea, height, dotList, lightPackage, allRoomProDic);
                        regions.RemoveAt(System.Math.Max(i, j));
                        regions.RemoveAt(System.Math.Min(i, j));
                        // The merged region keeps only its four outer corners, so it can merge
                        // again with a region that shares a full edge, such as another 800 by 200
                        // strip directly below it.
                        regions.Add(region);
                        i--;
                        break;
                    }
                }
            }
        }

        // E is 0.6 unless SetE_Real changed it for the Real package.
        return E;
    }
    /// <summary>
    /// Gives the brightness for a light covering area within a room of total area allarea. Plywood
    /// and Paint defer to SetBrightnessOld, Real keeps the base value, and any other package goes
    /// through the area rules below.
    /// </summary>
    static float SetBrightness(float brightness, float area, float allarea, RenderLightPackage renderType)
    {
        if (renderType == RenderLightPackage.Plywood || renderType == RenderLightPackage.Paint)
        {
            return SetBrightnessOld(area, allarea, brightness);
        }
        else if (renderType == RenderLightPackage.Real)
        {
            return brightness;
        }

        // 50 is the area threshold; mm, half the base brightness truncated to an int, is the lower
        // limit.
        float fff = 50;
        int mm = (int)(brightness * 0.5f);
        // A cell larger than 50 loses 0.05 per unit over; otherwise a room larger than 50 loses
        // half that, 0.025 per unit, and areas of 50 or less change nothing. Examples with base
        // 16: a cell of 70 gives 15, a cell of 10 in a room of 130 gives (16 + 12) / 2 = 14, and a
        // cell of 400 gives -1.5, which the limit raises to 8.
        if (area > fff)
        {
            brightness += (fff - area) * 0.05f;
        }
        else if (allarea > fff)
        {
            float df = brightness + (fff - allarea) * 0.05f;
            brightness = (brightness + df) / 2;
        }
        brightness = brightness > mm ? brightness : mm;
        return brightness;
    }

    /// <summary>
    /// Sets E to one minus the area-weighted lightness of the floor texture and the room's product
    /// textures. E is left unchanged when the floor object or its Texture2D main texture is
    /// missing.
    /// </summary>
    static void SetE_Real(RoomDto roomDto, float FloorArea, Dictionary<string, RoomProductDto> allRoomProDic, ref float E)
    {//包括家具和地面  平均灰度值
        GameObject floorObj = ShareMethods.GetFloorGObj(roomDto.gUID);
        if (floorObj == null)
        {
            return;
        }
        Texture2D floorTexture = floorObj.GetComponent<Renderer>().material.mainTexture as Texture2D;
        if (floorTexture == null)
        {
            return;
        }
        // Floor lightness is scaled by 0.8 before it is weighted by FloorArea.
        float materialbrihgtness = GetLightlevelByTexture(floorTexture) * 0.8f;
        Debug.Log("地板亮度 " + materialbrihgtness.ToString());
        float apartbrihgtness = 0;
        float apartarea = 0;
        foreach (string pguid in roomDto.RoomProductDtoGUIDList)
        {
            // Products missing from allRoomProDic or marked deleted are skipped, and so are the
            // listed categories.
            RoomProductDto dto = allRoomProDic.ContainsKey(pguid)?allRoomProDic[pguid]: null;
            if (dto != null && dto.DeleteStatus != 1)
            {
                if (dto.categoryID == 3219 || dto.categoryID == 3306 || dto.categoryID == 7360 || dto.categoryID == 3220 || dto.categoryID == 3235 ||
                    dto.categoryID == 3085 || dto.categoryID == 3090 || dto.categoryID == 3180 || dto.categoryID == 3175 || dto.categoryID == 9046
                    || dto.categoryID == 3405 || dto.categoryID == 9034 || dto.categoryID == 3307 )
                {
                    continue;
                }
                GameObject Gobj = ShareMethods.GetProductGObj(pguid, null);
                // Only products whose UITexture has a Texture2D mainTexture count; their weight is
                // the BoxCollider's x*y size divided by 10000.
                if(Gobj!=null && Gobj.GetComponent<UITexture>() != null)
                {
                    Texture2D texture = Gobj.GetComponent<UITexture>().mainTexture as Texture2D;
                    if( texture != null)
                    {
                        float gggg = GetLightlevelByTexture(texture);
                        float sssss = Gobj.GetComponent<BoxCollider>().size.x * Gobj.GetComponent<BoxCollider>().size.y / 10000;
                        apartarea += sssss;
                        apartbrihgtness += sssss * gggg;
                    }
                }
            }
        }
        // Example: a floor lightness of 0.5 becomes 0.4 with FloorArea 20, plus one product of
        // lightness 0.8 and weight 2. That gives (0.4*20 + 0.8*2) / 22 = 9.6 / 22 ≈ 0.436, so E ≈
        // 0.564.
        apartbrihgtness += materialbrihgtness *  FloorArea;
        float mergebrihgtness = apartbrihgtness / (apartarea + FloorArea);
        E =  1 - mergebrihgtness;
        Debug.Log("平均灰度 " + E.ToString());
    }
}
