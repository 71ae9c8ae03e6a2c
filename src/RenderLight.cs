/*
 * Builds the automatic lighting for one room, writing a sun onto the room and lights into its
 * added-light list. Each public entry point first clears the room's added lights and rebuilds the
 * shared static wall and point lookups from the current program data. It then picks a main window
 * by largest width times height and runs the light builders in a fixed order, handing the main
 * window to those that take it. The private helpers read the shared lookups rather than the
 * program data, so they rely on an entry point having just filled them. Each builder runs in its
 * own try block, so a failure in one keeps earlier lights and still lets later builders run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using LantaviaUnityShare;

public partial class RenderLight : MonoBehaviour
{
    ///光线，进入家时候调用
    ///房间数据
    public static void setSolritia1ByHome(RoomDto roomDto)
    {
        // A null room returns before the shared lookups are touched, so their previous contents
        // stay as they were.
        if (roomDto == null)
        {
            return;
        }
        if (roomDto.addLightList == null)
        {
            roomDto.addLightList = new List<LightDto>();
        }
        // Clearing first means a repeated call replaces the room's added lights instead of
        // stacking a second set; the sun is replaced separately by the sun builder.
        roomDto.addLightList.Clear();//清除之前的光源

        // Polygon area of the room outline, divided twice by exceptNum because area scales with
        // the square of length; only the ceiling pass receives it.
        double roomArea = DrawRoomScript.drawRoomScript.shareMathD.PolygonAreas(ShareMethods.ReturnRoomPointDto(roomDto.PointGUIDList).ToArray()) / ShareMethods.exceptNum / ShareMethods.exceptNum;

        // The category list is fetched once: it is filled only while it exists and is empty, so a
        // null list is never filled here and a non-empty one is reused.
        if (CSencesController.Instance != null && zaoXingQiangCategorys != null && zaoXingQiangCategorys.Count == 0)
        {
            CSencesController.Instance.fnZaoXingQiangCategory(out zaoXingQiangCategorys);
        }

        if (allWallDic == null)
        {
            allWallDic = new Dictionary<string, RoomWallDto>();
        }
        // Both lookups are rebuilt on every call so that getWinDepth, createSun_Home and
        // createWinLight_Home, which read them instead of the program data, see the current walls
        // and points.
        allWallDic.Clear();

        if (allPointDic == null)
        {
            allPointDic = new Dictionary<string, RoomPointDto>();
        }
        allPointDic.Clear();

        // Null entries are skipped, and on a duplicate gUID the first entry wins, since Add would
        // throw on a repeated key.
        foreach (RoomWallDto item in ShareMethods.currentProgramData.WallList)
        {
            if (item != null && !allWallDic.ContainsKey(item.gUID))
            {
                allWallDic.Add(item.gUID, item);
            }
        }
        foreach (RoomPointDto item in ShareMethods.currentProgramData.PointList)
        {
            if (item != null && !allPointDic.ContainsKey(item.gUID))
            {
                allPointDic.Add(item.gUID, item);
            }
        }

        #region 获取主光源
        // A window replaces the current best when its width times height is larger, or equal with
        // a larger wall depth; realSize 1200_100_1500 gives 1,800,000. Both best values start at
        // 0, so a zero-area window can still win on positive depth, and mainLight can stay null,
        // for example when no window's size parses.
        RoomWallWindowDto mainLight = null;
        float allWinArea = 0;
        float mainWinDepth = 0;
        foreach (string WallGUID in roomDto.WallGUIDList)
        {
            RoomWallDto tempWall = null;
            if (allWallDic.ContainsKey(WallGUID))
            {
                tempWall = allWallDic[WallGUID];
            }
            if (tempWall != null && tempWall.DeleteStatus != 1)
            {
                RoomPointDto beginP = null;
                if (allPointDic.ContainsKey(tempWall.BeginPointGUID))
                {
                    beginP = allPointDic[tempWall.BeginPointGUID];
                }
                RoomPointDto endP = null;
                if (allPointDic.ContainsKey(tempWall.EndPointGUID))
                {
                    endP = allPointDic[tempWall.EndPointGUID];
                }
                // Walls whose endpoints are missing from the point lookup are skipped, so their
                // windows can never become the main window.
                if (beginP != null && endP != null && tempWall.WallWindowList != null && tempWall.WallWindowList.Count > 0)
                {
                    foreach (RoomWallWindowDto w in tempWall.WallWindowList)
                    {
                        if (w != null && w.DeleteStatus != 1)
                        {
                            float winArea = 0;
                            string[] tempSize = w.realSize.Split('_');
                            float w1 = 0;
                            float w2 = 0;
                            // Only sizes with exactly three parts count; the middle part is never
                            // parsed, and a failed parse skips the window instead of throwing.
                            if (tempSize.Length == 3)
                            {
                                if (float.TryParse(tempSize[0], out w1) && float.TryParse(tempSize[2], out w2))
                                {
                                    winArea = w1 * w2;
                                    //获取墙到该墙最外边距离
                                    float tempWinDepth = getWinDepth(roomDto, tempWall);
                                    // Depth depends only on the wall, so windows on one wall share
                                    // it and it only decides between equal areas; with equal area
                                    // and equal depth the earlier window stays.
                                    if (winArea > allWinArea)
                                    {
                                        allWinArea = winArea;
                                        mainLight = w;
                                        mainWinDepth = tempWinDepth;
                                    }
                                    else if (winArea == allWinArea && mainWinDepth < tempWinDepth)
                                    {
                                        allWinArea = winArea;
                                        mainLight = w;
                                        mainWinDepth = tempWinDepth;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion

        // The sun builder runs first and gets the main window, which may be null; it then falls
        // back to its default sun position.
        try
        {
            createSun_Home(roomDto, mainLight);//阳光
        }
        catch (Exception ex)
        {
        }

        // The window pass writes this list through its out parameter at its start, so points
        // gathered before a failure in that pass still reach the product pass.
        List<Vector2> allWinPoint = new List<Vector2>();//获取窗外补光之前需要先获取所有窗户的点
        try
        {
            //窗外补光
            createWinLight_Home(roomDto, out allWinPoint);//窗外
        }
        catch (Exception ex)
        {
        }

        try
        {
            //门洞补光
            createDoorHoleLight_Home(roomDto, mainLight);//门洞
        }
        catch (Exception ex)
        {
        }

        // The ceiling pass outputs its lamps, which the product pass receives together with the
        // window points, so these passes must keep this order.
        List<RoomProductDto> ceilLamb = new List<RoomProductDto>();
        try
        {
            //顶面补光
            createCeilLight_Home(roomDto, mainLight, roomArea, out ceilLamb);
        }
        catch (Exception ex)
        {
        }

        Dictionary<string, List<RoomProductDto>> addProLight = new Dictionary<string, List<RoomProductDto>>();
        try
        {
            //传入天花板补光list
            createProLight_Home(roomDto, ceilLamb, allWinPoint, out addProLight);
        }
        catch (Exception ex)
        {
        }


    }


    ///家里更换物流及软装时候的补光
    ///房间数据
    public static void setSolritia2ByHome(RoomDto roomDto)
    {
        // Lighter pass for changed furnishings: it rebuilds the same lookups and main window but
        // runs only this variant's sun, window and ceiling builders.
        if (roomDto == null)
        {
            return;
        }
        //当前房间下所有产品数据
        Dictionary<string, RoomProductDto> allProductDic = new Dictionary<string, RoomProductDto>();
        // Only non-deleted products go into the lookup, first gUID wins; the ceiling builder is
        // its only consumer.
        foreach (RoomProductDto proD in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (proD != null && proD.DeleteStatus != 1 && !allProductDic.ContainsKey(proD.gUID))
            {
                allProductDic.Add(proD.gUID, proD);
            }
        }

        if (roomDto.addLightList == null)
        {
            roomDto.addLightList = new List<LightDto>();
        }
        // Same reset as the full pass, so lights from either pass are replaced rather than added
        // to.
        roomDto.addLightList.Clear();//清除之前的光源

        double roomArea = DrawRoomScript.drawRoomScript.shareMathD.PolygonAreas(ShareMethods.ReturnRoomPointDto(roomDto.PointGUIDList).ToArray()) / ShareMethods.exceptNum / ShareMethods.exceptNum;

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

        foreach (RoomWallDto item in ShareMethods.currentProgramData.WallList)
        {
            if (item != null && !allWallDic.ContainsKey(item.gUID))
            {
                allWallDic.Add(item.gUID, item);
            }
        }
        foreach (RoomPointDto item in ShareMethods.currentProgramData.PointList)
        {
            if (item != null && !allPointDic.ContainsKey(item.gUID))
            {
                allPointDic.Add(item.gUID, item);
            }
        }

        #region 获取主光源
        RoomWallWindowDto mainLight = null;
        float allWinArea = 0;
        float mainWinDepth = 0;
        // Identical to the full pass's main window search, so both passes choose the same window
        // for the same data.
        foreach (string WallGUID in roomDto.WallGUIDList)
        {
            RoomWallDto tempWall = null;
            if (allWallDic.ContainsKey(WallGUID))
            {
                tempWall = allWallDic[WallGUID];
            }
            if (tempWall != null && tempWall.DeleteStatus != 1)
            {
                RoomPointDto beginP = null;
                if (allPointDic.ContainsKey(tempWall.BeginPointGUID))
                {
                    beginP = allPointDic[tempWall.BeginPointGUID];
                }
                RoomPointDto endP = null;
                if (allPointDic.ContainsKey(tempWall.EndPointGUID))
                {
                    endP = allPointDic[tempWall.EndPointGUID];
                }
                if (beginP != null && endP != null && tempWall.WallWindowList != null && tempWall.WallWindowList.Count > 0)
                {
                    foreach (RoomWallWindowDto w in tempWall.WallWindowList)
                    {
                        if (w != null && w.DeleteStatus != 1)
                        {
                            float winArea = 0;
                            string[] tempSize = w.realSize.Split('_');

                            float w1 = 0;
                            float w2 = 0;
                            if (tempSize.Length == 3)
                            {
                                if (float.TryParse(tempSize[0], out w1) && float.TryParse(tempSize[2], out w2))
                                {
                                    winArea = w1 * w2;
                                    //获取墙到该墙最外边距离
                                    float tempWinDepth = getWinDepth(roomDto, tempWall);
                                    if (winArea > allWinArea)
                                    {
                                        allWinArea = winArea;
                                        mainLight = w;
                                        mainWinDepth = tempWinDepth;
                                    }
                                    else if (winArea == allWinArea && mainWinDepth < tempWinDepth)
                                    {
                                        allWinArea = winArea;
                                        mainLight = w;
                                        mainWinDepth = tempWinDepth;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion
        try
        {
            createSun_QiWu2(roomDto, mainLight);//阳光
        }
        catch (Exception ex)
        {
        }

        List<Vector2> allWinPoint = new List<Vector2>();//获取窗外补光之前需要先获取所有窗户的点
        try
        {
            //窗外补光
            createWindowLight_QiWu2(roomDto);
        }
        catch (Exception ex)
        {
        }

        try
        {
            createCeilLight_Qiwu2(roomDto, allProductDic);
        }
        catch (Exception ex)
        {
        }

        allProductDic.Clear();
    }


    #region checked
    ///获取最外边窗户距离墙的距离
    private static float getWinDepth(RoomDto roomDto, RoomWallDto curWall)
    {
        //获取墙的两个端点
        RoomPointDto wallP1 = null;
        // Measures how far the room reaches from the middle of curWall: each other non-deleted
        // room wall with known endpoints is tested against that midpoint, and the largest distance
        // to a reported intersection point is kept.
        if (allPointDic.ContainsKey(curWall.BeginPointGUID))
        {
            wallP1 = allPointDic[curWall.BeginPointGUID];
        }
        RoomPointDto wallP2 = null;
        if (allPointDic.ContainsKey(curWall.EndPointGUID))
        {
            wallP2 = allPointDic[curWall.EndPointGUID];
        }
        if (wallP1 == null || wallP2 == null)
        {
            // Missing endpoints give depth 0, which loses every tie against a wall with a measured
            // depth.
            return 0;
        }
        //获取该墙的中点
        Vector2 wallCen = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(wallP1.MyV2(), wallP2.MyV2());

        //最远窗户距离墙的距离
        float winDepth = 0;
        foreach (string tempWallGUID in roomDto.WallGUIDList)
        {
            if (curWall.gUID != tempWallGUID)//剔除主墙
            {
                RoomWallDto wallDto = null;
                if (allWallDic.ContainsKey(tempWallGUID))
                {
                    wallDto = allWallDic[tempWallGUID];
                }
                if (wallDto != null && wallDto.DeleteStatus != 1)
                {
                    RoomPointDto beginP = null;
                    if (allPointDic.ContainsKey(wallDto.BeginPointGUID))
                    {
                        beginP = allPointDic[wallDto.BeginPointGUID];
                    }
                    RoomPointDto endP = null;
                    if (allPointDic.ContainsKey(wallDto.EndPointGUID))
                    {
                        endP = allPointDic[wallDto.EndPointGUID];
                    }
                    if (beginP != null && endP != null)
                    {
                        bool isIntersection = false;
                        Vector2 inP = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(beginP.MyV2(), endP.MyV2(), wallCen, out isIntersection);
                        // Walls with no reported intersection are ignored, so if none intersects
                        // the depth stays 0.
                        if (isIntersection)
                        {
                            if (winDepth < Vector2.Distance(inP, wallCen))
                            {
                                winDepth = Vector2.Distance(inP, wallCen);
                            }
                        }
                    }
                }
            }
        }
        return winDepth;
    }

    ///主灯创建(计算太阳离房子位置)
    private static void createSun_Home(RoomDto roomDto, RoomWallWindowDto mainLight)
    {
        // Each call replaces any earlier sun with a new one under a fresh GUID and fixed defaults;
        // only its coordinate depends on the room.
        roomDto.sunDto = new SunDto();
        roomDto.sunDto.GUID = Guid.NewGuid().ToString();
        roomDto.sunDto.isOpen = true;
        roomDto.sunDto.IsHome = true;
        roomDto.sunDto.status = 1;
        roomDto.sunDto.angle = 60;
        roomDto.sunDto.marginFloor = 8000;
        roomDto.sunDto.waiJing = 1;
        roomDto.sunDto.SunType = 0;
        float area = 0;
        Vector2 cenP = ShareMethods.GetRoomCenter(roomDto, out area);
        // Places the light range object at the room centre, divided by exceptNum, with plan y in z
        // and a local y of -0.01.
        GlobalObject.lightRange.transform.localPosition = new Vector3(cenP.x / ShareMethods.exceptNum, -0.01f, cenP.y / ShareMethods.exceptNum);

        float myWidth = 0;
        // myWidth is the larger of the area output and room height times exceptNum; with area 5000
        // and a height term of 2800, myWidth is 5000 and the default sun x is cen.x + 7500.
        if (area > ShareMethods.returnRoomHeight(roomDto) * ShareMethods.exceptNum)
        {
            myWidth = area;
        }
        else
        {
            myWidth = ShareMethods.returnRoomHeight(roomDto) * ShareMethods.exceptNum;

        }

        // Default sun position, kept when there is no main window, or its wall or an endpoint is
        // missing or deleted.
        roomDto.sunDto.coordinate = (cenP.x + myWidth + myWidth / 2f) + "_" + cenP.y;

        if (mainLight != null)
        {
            RoomWallDto tempWall = null;
            if (allWallDic.ContainsKey(mainLight.wallGUID))
            {
                tempWall = allWallDic[mainLight.wallGUID];
            }
            if (tempWall != null)
            {
                RoomPointDto beginP = null;
                if (allPointDic.ContainsKey(tempWall.BeginPointGUID))
                {
                    beginP = allPointDic[tempWall.BeginPointGUID];
                }
                RoomPointDto endP = null;
                if (allPointDic.ContainsKey(tempWall.EndPointGUID))
                {
                    endP = allPointDic[tempWall.EndPointGUID];
                }

                // The wall is found through the window's own wallGUID, and both endpoints must
                // have DeleteStatus 0 for the sun to be moved.
                if (beginP != null && endP != null && beginP.DeleteStatus == 0 && endP.DeleteStatus == 0)
                {
                    //主光源的坐标
                    Vector2 mainLightPos = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(beginP.MyV2(), endP.MyV2(), (float)mainLight.distanceFromStart);

                    //求出房间的中点，并把房间的中点右移多少，计算出右移后的点的x是多少
                    Vector3 mainLightPos3 = new Vector3(mainLightPos.x, mainLightPos.y, 0);


                    // The same default sun point as above, used here only for its distance from
                    // the centre.
                    Vector3 sunPos3 = new Vector3(cenP.x + myWidth + myWidth / 2f, cenP.y, 0);

                    float roomCenterToSunDis = Vector3.Distance(new Vector3((float)cenP.x, (float)cenP.y, 0), sunPos3);//中点到太阳的距离
                    float roomCenterToMainLightDis = Vector3.Distance(new Vector3((float)cenP.x, (float)cenP.y, 0), mainLightPos3);
                    // The point starts at the main window and moves toward the centre by the
                    // window-to-centre distance minus the centre-to-sun distance. When the sun is
                    // farther than the window the step is negative, so MoveTowards pushes the sun
                    // out past the window, away from the centre. All vectors put the plan y in y,
                    // so the distances share the same axes.
                    Vector3 c = Vector3.MoveTowards(mainLightPos3, new Vector3((float)cenP.x, (float)cenP.y, 0), roomCenterToMainLightDis - roomCenterToSunDis);

                    // Worked example: window 3000 from the centre and sun 7500 from it give a step
                    // of -4500, so the sun lands 4500 beyond the window, still 7500 from the
                    // centre; only its direction changes. If the window point equals the centre,
                    // MoveTowards returns the centre.
                    roomDto.sunDto.coordinate = c.x + "_" + c.y;
                }
            }
        }
    }



    ///窗外补光
    private static void createWinLight_Home(RoomDto roomDto, out List<Vector2> allWinPoint)
    {
        //获取窗外补光之前需要先获取所有窗户的点
        allWinPoint = new List<Vector2>();
        // Adds two lights for every non-deleted window on the room's non-deleted walls with known
        // endpoints, and records each window's point on its wall for the product pass.
        foreach (string WallGUID in roomDto.WallGUIDList)
        {
            RoomWallDto tempWall = null;
            if (allWallDic.ContainsKey(WallGUID))
            {
                tempWall = allWallDic[WallGUID];
            }
            if (tempWall != null && tempWall.DeleteStatus != 1)
            {
                RoomPointDto beginP = null;
                if (allPointDic.ContainsKey(tempWall.BeginPointGUID))
                {
                    beginP = allPointDic[tempWall.BeginPointGUID];
                }
                RoomPointDto endP = null;
                if (allPointDic.ContainsKey(tempWall.EndPointGUID))
                {
                    endP = allPointDic[tempWall.EndPointGUID];
                }
                if (beginP != null && endP != null && tempWall.WallWindowList != null && tempWall.WallWindowList.Count > 0)
                {
                    foreach (RoomWallWindowDto w in tempWall.WallWindowList)
                    {
                        if (w != null && w.DeleteStatus != 1)
                        {
                            // realSize needs at least three parts with numbers in the first and
                            // third; otherwise Parse throws and the caller's try ends the pass,
                            // keeping lights and points already added.
                            string[] tempSize = w.realSize.Split('_');
                            float w1 = float.Parse(tempSize[0]);//窗户宽度
                            float w3 = float.Parse(tempSize[2]);//窗户高度

                            // Point at distanceFromStart along the wall from its begin point; it
                            // is recorded before any light is built, so a later throw still leaves
                            // it in the list.
                            Vector2 inP = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(beginP.MyV2(), endP.MyV2(), (float)w.distanceFromStart);
                            allWinPoint.Add(inP);
                            Vector2[] tempP = DrawRoomScript.drawRoomScript.shareMathD.getp(beginP.MyV2(), inP, (float)tempWall.thickness);
                            Vector2 winP1 = Vector2.zero;
                            Vector2 winP2 = Vector2.zero;

                            // The ray tests on the midpoint of the first two getp points decide
                            // which of tempP[1] and tempP[2] goes where: the full-size light
                            // always sits at winP2 and the smaller one at winP1.
                            if (ShareMethods.GuidelinesRay_X(roomDto.WallGUIDList,
                                DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(tempP[0], tempP[1]),
                               allPointDic, allWallDic) || ShareMethods.GuidelinesRay_Y(roomDto.WallGUIDList,
                               DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(tempP[0], tempP[1]),
                                allPointDic, allWallDic))
                            {
                                winP1 = tempP[1];
                                winP2 = tempP[2];
                            }
                            else
                            {
                                winP1 = tempP[2];
                                winP2 = tempP[1];
                            }

                            LightDto addLight = ShareMethods.createDefaultWindowLight(90);
                            addLight.productGUID = w.gUID;
                            // When the wall's WallmeshARoomGuid is this room, the light is turned
                            // an extra 180 degrees, reversing the way it faces.
                            if (!string.IsNullOrEmpty(tempWall.WallmeshARoomGuid) && tempWall.WallmeshARoomGuid == roomDto.gUID)
                            {
                                addLight.angle = -DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(beginP.MyV2(), endP.MyV2()) + 180f; //旋转量
                            }
                            else
                            {
                                addLight.angle = -DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(beginP.MyV2(), endP.MyV2()); //旋转量
                            }
                            addLight.size = w1 + "_" + w3;
                            addLight.coordinate = winP2.x + "_" + winP2.y;
                            // Window marginFloor times Scale plus half the window height;
                            // marginFloor 900 with Scale 1 and height 1500 gives 1650.
                            addLight.marginFloor = w.marginFloor * ShareMethods.currentProgramData.Scale + w3 / 2;
                            // Wider windows get a dimmer main light: width 9000 gives 2, 5000
                            // gives 4, and exactly 3000 still gives 6, since the tests are strict.
                            if (w1 > 8000)
                            {
                                addLight.brightness = 2;
                            }
                            else if (w1 > 3000)
                            {
                                addLight.brightness = 4;
                            } else
                            {
                                addLight.brightness = 6;
                            }

                            roomDto.addLightList.Add(addLight);
                            addLight.saveDefJsonStr();

                            LightDto addLight2 = ShareMethods.createDefaultWindowLight(90);
                            addLight2.productGUID = w.gUID;

                            if (!string.IsNullOrEmpty(tempWall.WallmeshARoomGuid) && tempWall.WallmeshARoomGuid == roomDto.gUID)
                            {
                                addLight2.angle = -DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(beginP.MyV2(), endP.MyV2()) + 180f; //旋转量
                            }
                            else
                            {
                                addLight2.angle = -DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(beginP.MyV2(), endP.MyV2()); //旋转量
                            }
                            // The second light is three quarters of the window each way; 2000 by
                            // 1600 gives 1500_1200.
                            addLight2.size = w1 * 3 / 4f + "_" + w3 * 3 / 4f;
                            addLight2.coordinate = winP1.x + "_" + winP1.y;

                            addLight2.marginFloor = w.marginFloor * ShareMethods.currentProgramData.Scale + w3 / 2;
                            
                            // The second light gets 1 above width 3000 and 2 otherwise, so it is
                            // always dimmer than the first light of the same window.
                            if (w1 > 8000)
                            {
                                addLight2.brightness = 1;
                            }
                            else if (w1 > 3000)
                            {
                                addLight2.brightness = 1;
                            }
                            else
                            {
                                addLight2.brightness = 2;
                            }
                            roomDto.addLightList.Add(addLight2);
                            addLight2.saveDefJsonStr();

                        }
                    }
                }
            }
        }
    }
    #endregion
}
