using UnityEngine;

#if UNITY_ANDROID && !UNITY_EDITOR
using Newtonsoft.Json;
#else
using Newtonsoft.Json;
#endif
using System;
using System.Collections.Generic;
using DilitechUnityShare;
using UnityEngine.SceneManagement;
using Ionic.Zlib;

#if UNITY_ANDROID && !UNITY_EDITOR
#else 
#endif
using UnityEngine.UI;
using System.Runtime.InteropServices;
using System.Linq;
using System.Security.Cryptography;
using Dest.Math;
using System.Security.Cryptography.X509Certificates;


public class CreateCADdata : MonoBehaviour
{   
    public static CreateCADdata createCADdata;
    private void Awake()
    {
        createCADdata = this;
    }
    public void Create(string json)
    {
        CAD_RequestData requestJson = JsonConvert.DeserializeObject<CAD_RequestData>(json);
        CAD_ExporttData exportData = new CAD_ExporttData();

        float leftMostPoint = 0f;
        float upMostPoint = 0f;
        float maxYPoint1 = 0f;
        var centerPoint = ShareMethods.getRoomCenterAndMaxSize(null, out leftMostPoint, out upMostPoint, out maxYPoint1);

        exportData.infoPointX = centerPoint.x;
        exportData.infoPointY = centerPoint.y;
        exportData.houseMaxLength = (upMostPoint + 1 * 1000)*10;//给标线一个1米内偏移，防止1.0软件报错CAD中总长、总宽存在为0
        exportData.houseMaxWidth = (maxYPoint1 + 1 * 1000) *10;

        HouseLayoutSolutionDto currentData = ShareMethods.currentProgramData;

        exportData.WallAllethicMap = requestJson.WallAllethicMap;
        exportData.FurnitureDimensionMap = requestJson.FurnitureDimensionMap;
        List<CAD_LineData> wallLines = new List<CAD_LineData>();
        List<CAD_LineData> wallInRoomLines = new List<CAD_LineData>();

        Dictionary<string, List<CAD_LineData>> wallBorders = new Dictionary<string, List<CAD_LineData>>();
        List<RoomWallDto> outwallList = new List<RoomWallDto>();
        Calculate_Wall(currentData.WallList, ref outwallList, ref wallLines, ref wallInRoomLines, ref wallBorders);
        exportData.WallLineList = wallLines;
        exportData.CommentsLineInRoomList = wallInRoomLines;
        exportData.CommentsLineList = wallBorders;
        exportData.DoorWinHoleList = Calculate_DoorWinHoleList(currentData.WallList, outwallList);

        exportData.ProductsList = Calculate_ProductsList(currentData.RoomProductDtoList);
        exportData.RoominfoList = Calculate_RoominfoList(currentData.RoomList);

        string json_result = JsonConvert.SerializeObject(exportData);
        PCController.pcController.persoonExportCAD(currentData.gUID, currentData.ClientGUID, requestJson.Email, requestJson.Format, json_result, ExportCADcallback);
    }

    public void Calculate_Wall(List<RoomWallDto> WallList, ref List<RoomWallDto> OutWallList, ref List<CAD_LineData> LineList, ref List<CAD_LineData> CommentsLineInRoomList, ref Dictionary<string, List<CAD_LineData>> CommentsLineList)
    {
        if (WallList == null || WallList.Count == 0)
            return;

        List<line> wallLines = new List<line>();
        List<UnityEngine.Vector2> Border_Dots = new List<UnityEngine.Vector2>();
        
        List<CAD_LineData> LeftCommentsline1 = new List<CAD_LineData>();
        List<Vector2> leftPointlist = new List<Vector2>();
        CommentsLineList.Add("left", LeftCommentsline1);

        List<CAD_LineData> RightCommentsline1 = new List<CAD_LineData>();
        List<Vector2> rightPointlist = new List<Vector2>();
        CommentsLineList.Add("right", RightCommentsline1);

        List<CAD_LineData> UpCommentsline1 = new List<CAD_LineData>();
        List<Vector2> uppointlist = new List<Vector2>();
        CommentsLineList.Add("up", UpCommentsline1);

        List<CAD_LineData> DownCommentsline1 = new List<CAD_LineData>();              
        List<Vector2> downpointlist = new List<Vector2>();
        CommentsLineList.Add("down", DownCommentsline1);

        List<line> connectLines = new List<line>();
        List<UnityEngine.Vector2> DoorWinHoleDots = new List<UnityEngine.Vector2>();
        List<line> DoorWinHoleLines = new List<line>();
        Calculate_Wall_panding(WallList, ref connectLines, ref DoorWinHoleLines, ref DoorWinHoleDots, ref LineList, ref CommentsLineInRoomList, ref OutWallList, ref wallLines);

        //增加墙的连接，新增墙转折的线条
        List<line> wallConnectLines = new List<line>();
        if (connectLines.Count >= 2)
        {
            for (int i = 0; i < connectLines.Count; i++)
            {
                for (int j = i + 1; j < connectLines.Count; j++)
                {
                    if (connectLines[i].lineBelonePoint == connectLines[j].lineBelonePoint && Vector3.Distance(connectLines[i].point1, connectLines[i].point2) != Vector3.Distance(connectLines[j].point1, connectLines[j].point2))
                    {
                        line temp1 = new line();
                        line temp2 = new line();
                        temp1.point1 = connectLines[i].point1;
                        temp2.point2 = connectLines[i].point2;
                        if (Vector3.Distance(connectLines[i].point1, connectLines[i].point2) > Vector3.Distance(connectLines[j].point1, connectLines[j].point2))
                        {
                            if (Vector3.Distance(connectLines[i].point1, connectLines[j].point1) < Vector3.Distance(connectLines[i].point1, connectLines[j].point2))
                            {
                                temp1.point2 = connectLines[j].point1;
                                temp2.point1 = connectLines[j].point2;
                            }
                            else
                            {
                                temp1.point2 = connectLines[j].point2;
                                temp2.point1 = connectLines[j].point1;
                            }
                        }
                        else
                        {
                            if (Vector3.Distance(connectLines[j].point1, connectLines[i].point1) < Vector3.Distance(connectLines[j].point1, connectLines[i].point2))
                            {
                                temp1.point2 = connectLines[j].point1;
                                temp2.point1 = connectLines[j].point2;
                            }
                            else
                            {
                                temp1.point2 = connectLines[j].point2;
                                temp2.point1 = connectLines[j].point1;
                            }
                        }
                        wallConnectLines.Add(temp1);
                        wallConnectLines.Add(temp2);
                    }

                }
            }
        }

        List<CAD_LineData> connecttLinesList = new List<CAD_LineData>();
        foreach (line wallConnectLine in wallConnectLines)
        {

            CAD_LineData temp_line = new CAD_LineData();
            temp_line.StartPointX = wallConnectLine.point1.x;
            temp_line.StartPointY = wallConnectLine.point1.y;
            temp_line.EndPointX = wallConnectLine.point2.x;
            temp_line.EndPointY = wallConnectLine.point2.y;
            connecttLinesList.Add(temp_line);
        }
        LineList.AddRange(connecttLinesList);

        //找出边界上的点
        foreach (line tempLine in wallLines)
        {
            if (!Border_Dots.Contains(tempLine.point1)) Border_Dots.Add(tempLine.point1);
            if (!Border_Dots.Contains(tempLine.point2)) Border_Dots.Add(tempLine.point2);
        }
        //加入门窗洞口线条，然后找出四个边界的点
        wallLines.AddRange(DoorWinHoleLines);
        foreach (UnityEngine.Vector2 bodots in Border_Dots)
        {
            bool isleftpoint = true;
            bool isrightpoint = true;
            bool isdownpoint = true;
            bool isuppoint = true;

            foreach (line tempLine in wallLines)
            {
                if (bodots != tempLine.point1 && bodots != tempLine.point2)
                {
                    bool b = false;
                    Vector2 foot = GetVerticalIntersectionPoint(tempLine.point1.x, tempLine.point1.y, tempLine.point2.x, tempLine.point2.y, bodots.x, bodots.y, out b);
                    if (b)
                    {
                        if (foot.x < bodots.x)//判断垂足在左还是右
                            isleftpoint = false;
                        else if (foot.x > bodots.x)
                            isrightpoint = false;

                        if (foot.y < bodots.y)// 上还是下
                            isdownpoint = false;
                        else if (foot.y > bodots.y)
                            isuppoint = false;
                    }
                }
            }

            if (isleftpoint)
            {
                leftPointlist.Add(bodots);
            }

            if (isrightpoint)
            {
                rightPointlist.Add(bodots);
            }

            if (isuppoint)
            {
                uppointlist.Add(bodots);
            }

            if (isdownpoint)
            {
                downpointlist.Add(bodots);
            }
        }

        if (wallLines.Count == 0 && Border_Dots.Count == 0)
        {
            return;
        }

        if (leftPointlist.Count < 2 || rightPointlist.Count < 2 || uppointlist.Count < 2 || downpointlist.Count < 2)
        {
            return;
        }
        leftPointlist = leftPointlist.OrderByDescending(p => p.y).ToList();
        rightPointlist = rightPointlist.OrderByDescending(p => p.y).ToList();
        uppointlist = uppointlist.OrderByDescending(p => p.x).ToList();
        downpointlist = downpointlist.OrderByDescending(p => p.x).ToList();
        //对垂点的最大最小进行判断
        if (uppointlist[0].x > downpointlist[0].x)
        {
            downpointlist.Add(uppointlist[0]);
        }
        else if (uppointlist[0].x < downpointlist[0].x)
        {
            uppointlist.Add(downpointlist[0]);
        }


        if (uppointlist[uppointlist.Count - 1].x < downpointlist[downpointlist.Count - 1].x)
        {
            downpointlist.Add(uppointlist[uppointlist.Count - 1]);
        }
        else if (uppointlist[uppointlist.Count - 1].x > downpointlist[downpointlist.Count - 1].x)
        {
            uppointlist.Add(downpointlist[downpointlist.Count - 1]);
        }

        if (leftPointlist[0].y > rightPointlist[0].y)
        {
            rightPointlist.Add(leftPointlist[0]);
        }
        else if (leftPointlist[0].y < rightPointlist[0].y)
        {
            leftPointlist.Add(rightPointlist[0]);
        }


        if (leftPointlist[leftPointlist.Count - 1].y < rightPointlist[rightPointlist.Count - 1].y)
        {
            rightPointlist.Add(leftPointlist[leftPointlist.Count - 1]);
        }
        else if (leftPointlist[leftPointlist.Count - 1].y > rightPointlist[rightPointlist.Count - 1].y)
        {
            leftPointlist.Add(rightPointlist[rightPointlist.Count - 1]);
        }


        #region 绘制外墙的标线
        leftPointlist = leftPointlist.OrderByDescending(p => p.y).ToList();
        rightPointlist = rightPointlist.OrderByDescending(p => p.y).ToList();
        uppointlist = uppointlist.OrderByDescending(p => p.x).ToList();
        downpointlist = downpointlist.OrderByDescending(p => p.x).ToList();

        float upx = uppointlist[0].x;
        float downx = uppointlist[uppointlist.Count - 1].x;
        float leftx = leftPointlist[0].y;
        float rightx = leftPointlist[leftPointlist.Count - 1].y;

        AddCommentsLine(leftPointlist, LeftCommentsline1, downx - 120f, isleftright: true);
        AddCommentsLine(rightPointlist, RightCommentsline1, upx + 120f, isleftright: true);
        AddCommentsLine(uppointlist, UpCommentsline1, leftx + 120f);
        AddCommentsLine(downpointlist, DownCommentsline1, rightx - 120f);

        #region
        foreach (UnityEngine.Vector2 dots in DoorWinHoleDots)
        {
            if (leftPointlist.Contains(dots))
                leftPointlist.Remove(dots);
            if (rightPointlist.Contains(dots))
                rightPointlist.Remove(dots);
            if (uppointlist.Contains(dots))
                uppointlist.Remove(dots);
            if (downpointlist.Contains(dots))
                downpointlist.Remove(dots);
        }
        #endregion

        AddCommentsLine(leftPointlist, LeftCommentsline1, downx - 140f, isleftright: true);
        AddCommentsLine(rightPointlist, RightCommentsline1, upx + 140f, isleftright: true);
        AddCommentsLine(uppointlist, UpCommentsline1, leftx + 140f);
        AddCommentsLine(downpointlist, DownCommentsline1, rightx - 140f);

        AddCommentsLine(new List<Vector2>(){leftPointlist[0],leftPointlist[leftPointlist.Count-1]}, LeftCommentsline1, downx - 160f, isleftright: true);
        AddCommentsLine(new List<Vector2>(){rightPointlist[0],rightPointlist[rightPointlist.Count-1]}, RightCommentsline1, upx + 160f, isleftright: true);
        AddCommentsLine(new List<Vector2>(){uppointlist[0],uppointlist[uppointlist.Count-1]}, UpCommentsline1, leftx + 160f);
        AddCommentsLine(new List<Vector2>(){downpointlist[0],downpointlist[downpointlist.Count-1]}, DownCommentsline1, rightx - 160f);

        #endregion
    }

    //wallLines增加门窗洞口线条
    //增加boder的线条
    public void Calculate_Wall_panding(List<RoomWallDto> WallList, ref List<line> Connectline, ref List<line> DoorWinHoleLines, ref List<UnityEngine.Vector2> DoorWinHoleDots, ref List<CAD_LineData> LineList, ref List<CAD_LineData> CommentsLineInRoomList, ref List<RoomWallDto> OutWallList, ref List<CreateCADdata.line> borderlines)
    {

        List<string> checkwallInRoomlist = checkwallInRoom();



        //计算门窗洞口墙点
        foreach (RoomWallDto tempWallDto in WallList)
        {
            if (tempWallDto != null && tempWallDto.DeleteStatus != 1)
            {
                RoomPointDto BeginPoint = null;//起点
                RoomPointDto EndPoint = null;//终点

                ShareMethods.GetWallBeginAndEndPoint(tempWallDto, out BeginPoint, out EndPoint);
                if (BeginPoint != null && EndPoint != null)
                {
                    GameObject gobj = ShareMethods.GetWallGObj(tempWallDto);
                    List<CreateCADdata.line> lines = new List<CreateCADdata.line>();

                    if (gobj != null && gobj.GetComponent<MeshFilter>() != null && gobj.GetComponent<MeshFilter>().mesh != null)
                    {

                        Mesh mesh = gobj.GetComponent<MeshFilter>().mesh;
                        for (int i = 0; i < mesh.vertices.Length - 1; i++)
                        {
                            CreateCADdata.line ins_line = new CreateCADdata.line();
                            ins_line.point1 = mesh.vertices[i];
                            ins_line.point2 = mesh.vertices[i + 1];
                            lines.Add(ins_line);
                            if (i + 1 == mesh.vertices.Length - 1)
                            {
                                CreateCADdata.line finish_line = new CreateCADdata.line();
                                finish_line.point1 = mesh.vertices[0];
                                finish_line.point2 = mesh.vertices[mesh.vertices.Length - 1];
                                finish_line.IsOutside = true;
                                lines.Add(finish_line);
                            }
                        }

                        List<CreateCADdata.line> delete_lines = new List<CreateCADdata.line>();


                        if (BeginPoint.GetAllRelationPointGUIDs().Count > 1) //墙体点不是二端墙点
                        {
                            foreach (CreateCADdata.line li in lines)
                            {
                                if (!delete_lines.Contains(li) && DrawRoomScript.drawRoomScript.shareMathD.GetPointToLineDistance(li.point1, li.point2, BeginPoint.MyV2()) < 1) //点到线的距离小于1，说明起点在这个线段上
                                {
                                    if (li.point1 != BeginPoint.MyV2() && li.point2 != BeginPoint.MyV2()) //当前起点与线的端点不是同一点
                                    {
                                        CreateCADdata.line notite_line = new CreateCADdata.line();
                                        notite_line.point1 = li.point1;
                                        notite_line.point2 = li.point2;
                                        notite_line.lineBelonePoint = BeginPoint;
                                        Connectline.Add(notite_line);
                                    }
                                    delete_lines.Add(li);
                                }

                            }
                        }
                        if (EndPoint.GetAllRelationPointGUIDs().Count > 1) //墙体点不是二端墙点
                        {
                            foreach (CreateCADdata.line li in lines)
                            {
                                if (!delete_lines.Contains(li) && DrawRoomScript.drawRoomScript.shareMathD.GetPointToLineDistance(li.point1, li.point2, EndPoint.MyV2()) < 1) //点到线的距离小于1，说明终点在这个线段上
                                {
                                    if (li.point1 != EndPoint.MyV2() && li.point2 != EndPoint.MyV2()) //当前终点与线的端点不是同一点
                                    {
                                        CreateCADdata.line notite_line = new CreateCADdata.line();
                                        notite_line.point1 = li.point1;
                                        notite_line.point2 = li.point2;
                                        notite_line.lineBelonePoint = EndPoint;
                                        Connectline.Add(notite_line);
                                    }
                                    delete_lines.Add(li);
                                }

                            }
                        }
                        foreach (CreateCADdata.line deli in delete_lines)
                        {
                            if (lines.Contains(deli))
                                lines.Remove(deli);
                        }
                    }
                    foreach (var doot in tempWallDto.WallDoorList)
                    {
                        if (doot != null && doot.DeleteStatus != 1)
                        {
                            string[] size = doot.realSize.Split('_');
                            if (size.Length >= 1)
                            {
                                double size_length = Convert.ToDouble(size[0]);
                                List<Vector2> DoorWinHoleDot = new List<Vector2>();
                                CreateCADdata.line doorwinholeline = new CreateCADdata.line();
                                lines = Calculate_spliteWall(BeginPoint.MyV2(), EndPoint.MyV2(), doot.distanceFromStart, size_length, lines, out DoorWinHoleDot, out doorwinholeline);

                                DoorWinHoleDots.AddRange(DoorWinHoleDot);
                                DoorWinHoleLines.Add(doorwinholeline);
                            }


                        }
                    }
                    //窗口
                    foreach (var doot in tempWallDto.WallWindowList)
                    {
                        if (doot != null && doot.DeleteStatus != 1)
                        {
                            string[] size = doot.realSize.Split('_');
                            if (size.Length >= 1)
                            {
                                double size_length = Convert.ToDouble(size[0]);

                                List<Vector2> DoorWinHoleDot = new List<Vector2>();
                                CreateCADdata.line doorwinholeline = new CreateCADdata.line();
                                lines = Calculate_spliteWall(BeginPoint.MyV2(), EndPoint.MyV2(), doot.distanceFromStart, size_length, lines, out DoorWinHoleDot, out doorwinholeline);

                                DoorWinHoleDots.AddRange(DoorWinHoleDot);
                                DoorWinHoleLines.Add(doorwinholeline);
                            }

                        }
                    }
                    //墙上的孔洞
                    foreach (var doot in tempWallDto.WallHoleList)
                    {
                        if (doot != null && doot.DeleteStatus != 1)
                        {
                            string[] size = doot.realSize.Split('_');
                            if (size.Length >= 1)
                            {
                                double size_length = Convert.ToDouble(size[0]);

                                List<Vector2> DoorWinHoleDot = new List<Vector2>();
                                CreateCADdata.line doorwinholeline = new CreateCADdata.line();
                                lines = Calculate_spliteWall(BeginPoint.MyV2(), EndPoint.MyV2(), doot.distanceFromStart, size_length, lines, out DoorWinHoleDot, out doorwinholeline);

                                DoorWinHoleDots.AddRange(DoorWinHoleDot);
                                DoorWinHoleLines.Add(doorwinholeline);
                            }
                        }
                    }
                    List<CAD_LineData> all_linesDate = new List<CAD_LineData>();
                    foreach (CreateCADdata.line line in lines)

                    {
                        CAD_LineData clData = new CAD_LineData();
                        clData.StartPointX = line.point1.x;
                        clData.StartPointY = line.point1.y;
                        clData.EndPointX = line.point2.x;
                        clData.EndPointY = line.point2.y;
                        all_linesDate.Add(clData);
                    }
                    LineList.AddRange(all_linesDate);
                    if (tempWallDto.CheckWallInRoom() > 1 || (tempWallDto.CheckWallInRoom() == 0 && CheckWallInRoom(BeginPoint, EndPoint) >= 1) || (tempWallDto.CheckWallInRoom() == 1 && CheckWallInRoom(BeginPoint, EndPoint) > 1) || (tempWallDto.CheckWallInRoom() == 1 && !checkwallInRoomlist.Contains(tempWallDto.gUID)))
                    {//房间内墙
                        foreach (CreateCADdata.line line in lines)//内墙的标线方案计算
                        {
                            CAD_LineData clData = new CAD_LineData();
                            clData.StartPointX = line.point1.x;
                            clData.StartPointY = line.point1.y;
                            clData.EndPointX = line.point2.x;
                            clData.EndPointY = line.point2.y;

                            Vector2 cpoint = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(line.point1, line.point2);
                            clData.CenterPointX = cpoint.x;
                            clData.CenterPointY = cpoint.y;
                            //寻找墙体标线位置：在墙另一侧的线段上找到中心点的垂足，把标线中心点向远离垂足的方向移动
                            foreach (CreateCADdata.line otherline in lines)
                            {
                                if (otherline.IsOutside == !line.IsOutside)
                                {
                                    bool isFoot = false;
                                    Vector2 footvec = GetVerticalIntersectionPoint(otherline.point1.x, otherline.point1.y, otherline.point2.x, otherline.point2.y, cpoint.x, cpoint.y, out isFoot);

                                    if (isFoot)
                                    {
                                        Vector2 footpoint = Vector2.MoveTowards(cpoint, footvec, -10);

                                        clData.CenterPointX = footpoint.x;
                                        clData.CenterPointY = footpoint.y;
                                        break;
                                    }

                                }
                            }

                            CommentsLineInRoomList.Add(clData);
                        }
                    }
                    else
                    {
                        //对外墙做计算
                        if (tempWallDto.CheckWallInRoom() == 1 || (tempWallDto.CheckWallInRoom() == 0 && CheckWallInRoom(BeginPoint, EndPoint) == 0))
                        {
                            OutWallList.Add(tempWallDto);

                            foreach (CreateCADdata.line bline in lines)
                            {
                                if (bline.IsOutside)
                                {
                                    borderlines.Add(bline);
                                }
                            }

                        }


                    }
                }

            }
        }
    }

    public void AddCommentsLine(List<UnityEngine.Vector2> levelist, List<CAD_LineData> CAD_LineList, float value, bool isleftright = false)
    {
        for (int i = 0; i < levelist.Count - 1; i++)
        {
            CAD_LineData tempLine = new CAD_LineData();
            if (isleftright)
            {
                tempLine.StartPointX = value;
                tempLine.StartPointY = levelist[i].y;
                tempLine.EndPointX = value;
                tempLine.EndPointY = levelist[i + 1].y;
            }
            else
            {
                tempLine.StartPointX = levelist[i].x;
                tempLine.StartPointY = value;
                tempLine.EndPointX = levelist[i + 1].x;
                tempLine.EndPointY = value;
            }
            CAD_LineList.Add(tempLine);
        }
        CheckCommentsDistance(CAD_LineList);
    }

    public void CheckCommentsDistance(List<CAD_LineData> CAD_LineList)
    {
        List<CAD_LineData> overdistanceList = new List<CAD_LineData>();
        foreach (CAD_LineData cadLine in CAD_LineList)
        {
            if (Vector2.Distance(new Vector2((float)cadLine.StartPointX, (float)cadLine.StartPointY), new Vector2((float)cadLine.EndPointX, (float)cadLine.EndPointY)) < 10)
            {//判断线段长度小于10cm的
                overdistanceList.Add(cadLine);
            }
        }
        foreach (CAD_LineData cadLine in overdistanceList)
        {
            CAD_LineList.Remove(cadLine);
        }
    }

    //根据门窗中心点距起点的距离和门窗长度，得出在场景墙体上的左右端点
    public void GetDoorWinHoleDot(Vector2 bp, Vector2 ep, double distanceFromStart, double _length, out Vector2 leftPoint, out Vector2 rightPoint)//_length为门窗的长度，左右点取中心点距离加减半边长
    {
        Vector2 centerPoint = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(bp, ep, (float)distanceFromStart);//门的中心点坐标
        float rateOftow = Vector2.Distance(bp, centerPoint);//1.判断距离起始点的比值

        leftPoint = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(bp, ep, rateOftow - ((float)_length / ShareMethods.furnitureScale) / 2);

        rightPoint = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(bp, ep, rateOftow + ((float)_length / ShareMethods.furnitureScale) / 2);


    }

    //lines: 待切割的线条，lines.length<=4
    public List<CreateCADdata.line> Calculate_spliteWall(Vector2 bp, Vector2 ep, double distanceFromStart, double _length, List<CreateCADdata.line> lines, out List<UnityEngine.Vector2> doorwinholeDots, out CreateCADdata.line doorwinholeline)
    {

        //lefthole_Point就是doot对应的两个点
        Vector2 lefthole_Point = new Vector2();
        Vector2 righthole_Point = new Vector2();
        GetDoorWinHoleDot(bp, ep, distanceFromStart, _length, out lefthole_Point, out righthole_Point);

        line doorHoleLine = new line();
        doorHoleLine.point1 = lefthole_Point;
        doorHoleLine.point2 = righthole_Point;
        doorwinholeline = doorHoleLine;//把门洞线传出去

        //需要new个数组返回
        List<UnityEngine.Vector2> doorwinholeDotall = new List<UnityEngine.Vector2>();

        List<CreateCADdata.line> belowlines_after_split = new List<CreateCADdata.line>();
        List<UnityEngine.Vector2> foot_vecs1 = new List<UnityEngine.Vector2>();
        List<UnityEngine.Vector2> foot_vecs2 = new List<UnityEngine.Vector2>();
        for (int i = 0; i < lines.Count; i++)//计算门窗洞口线段
        {
            bool foot1IsOn = false;
            bool foot2IsOn = false;

            Vector2 footpoint1 = GetVerticalIntersectionPoint(lines[i].point1.x, lines[i].point1.y, lines[i].point2.x, lines[i].point2.y, lefthole_Point.x, lefthole_Point.y, out foot1IsOn);//左孔洞点的垂足
            Vector2 footpoint2 = GetVerticalIntersectionPoint(lines[i].point1.x, lines[i].point1.y, lines[i].point2.x, lines[i].point2.y, righthole_Point.x, righthole_Point.y, out foot2IsOn);//右孔洞点的垂足
            foot_vecs1.Add(footpoint1);
            foot_vecs2.Add(footpoint2);

            if (foot1IsOn & foot2IsOn)//当左右两点都在墙体线段上
            {
                line temp1 = new line();
                temp1.point1 = lines[i].point1;
                temp1.point2 = footpoint1;
                temp1.IsOutside = lines[i].IsOutside;

                line temp2 = new line();
                temp2.point1 = footpoint2;
                temp2.point2 = lines[i].point2;
                temp2.IsOutside = lines[i].IsOutside;
                
                lines.Remove(lines[i]);
                i--;
                belowlines_after_split.Add(temp1);
                belowlines_after_split.Add(temp2);
                doorwinholeDotall.Add(footpoint1);
                doorwinholeDotall.Add(footpoint2);
            }
            else if (foot1IsOn)
            {
                lines[i].point2 = footpoint1;
                doorwinholeDotall.Add(footpoint1);
            }
            else if (foot2IsOn)
            {
                lines[i].point1 = footpoint2;
                doorwinholeDotall.Add(footpoint2);
            }

        }

        #region 判断门窗两侧都不在墙线上
        if (foot_vecs1.Count == 2)
        {
            CreateCADdata.line temp = new line();
            temp.point1 = foot_vecs1[0];
            temp.point2 = foot_vecs1[1];
            belowlines_after_split.Add(temp);
        }
        if (foot_vecs2.Count == 2)
        {
            CreateCADdata.line temp = new line();
            temp.point1 = foot_vecs2[0];
            temp.point2 = foot_vecs2[1];
            belowlines_after_split.Add(temp);
        }
        #endregion

        lines.AddRange(belowlines_after_split);
        doorwinholeDots = doorwinholeDotall;
        return lines;
    }

    //检查墙体线段与房间线段的情况，如果墙其中一个点在场景内，则视为内墙点
    //outwall判读是否在场景内，currentProgramData.RoomList获取墙体，房间信息。
    public int CheckWallInRoom(RoomPointDto bP, RoomPointDto eP)
    {
        int count = 0;
        foreach (RoomDto tempRoomDto in ShareMethods.currentProgramData.RoomList)
        {
            List<UnityEngine.Vector2> pointDtos = new List<UnityEngine.Vector2>();

            foreach (string pointguid in tempRoomDto.PointGUIDList)
            {
                RoomPointDto tempPoint = ShareMethods.GetPointDataByGUID(pointguid);
                //如果墙连接的结束点超过1个，则该端点也包含在地面范围内。因为只有一个端点的话就是孤点，不能形成地面
                if (tempPoint != null && tempPoint.DeleteStatus != 1 && tempPoint != null && tempPoint.GetAllRelationPointGUIDs().Count > 1)
                {
                    pointDtos.Add(tempPoint.MyV2());
                }
            }


            Polygon2 poly = new Polygon2(pointDtos.Count);
            for (int i = 0; i < pointDtos.Count; i++)
            {
                poly[i] = pointDtos[i];
            }
            poly.UpdateEdges();

            if ((ShareMethods.contPoint2Polygon2(pointDtos, bP.MyV2(), poly)) && (tempRoomDto.PointGUIDList.Contains(eP.gUID))
            || (ShareMethods.contPoint2Polygon2(pointDtos, eP.MyV2(), poly)) && (tempRoomDto.PointGUIDList.Contains(bP.gUID))
            || (ShareMethods.contPoint2Polygon2(pointDtos, bP.MyV2(), poly) && ShareMethods.contPoint2Polygon2(pointDtos, eP.MyV2(), poly) || tempRoomDto.PointGUIDList.Contains(bP.gUID) && tempRoomDto.PointGUIDList.Contains(eP.gUID)))
            {
                count++;
            }

        }
        return count;
    }
    public List<string> checkwallInRoom()
    {
        List<string> checkwallInRoomlist = new List<string>();

        foreach (RoomDto tempRoomDto in ShareMethods.currentProgramData.RoomList)
        {
            List<string> temppointlist = new List<string>();
            List<string> tempwallist = new List<string>();
            ShareMethods.shareMethods.clearInRoomPointAndWall(tempRoomDto, out temppointlist, out tempwallist);
            checkwallInRoomlist.AddRange(tempwallist);

        }
        return checkwallInRoomlist;
    }
    public class line
    {

        public Vector2 point1 { get; set; }
        public Vector2 point2 { get; set; }
        public bool IsOutside { get; set; }

        public RoomPointDto lineBelonePoint { get; set; }
    }

    //使用了推拉门逻辑的计算
    public List<CAD_DoorWinHole> Calculate_DoorWinHoleList(List<RoomWallDto> WallList, List<RoomWallDto> OutWallList)
    {
        //首先构造一个外部墙体的列表，用于省去墙体排列时候的O（N2）复杂度。
        List<string> outwallList = new List<string>();
        foreach (RoomWallDto Wall in OutWallList)
        {
            if (Wall != null && Wall.DeleteStatus != 1)
            {
                if (!outwallList.Contains(Wall.gUID))
                {
                    outwallList.Add(Wall.gUID);
                }
            }
        }

        List<CAD_DoorWinHole> DoorWinHoleList = new List<CAD_DoorWinHole>();
        //计算门窗洞口墙点
        foreach (RoomWallDto tempWallDto in WallList)
        {
            if (tempWallDto != null && tempWallDto.DeleteStatus != 1)
            {
                #region 计算墙体门列表
                foreach (RoomWallDoorDto doot in tempWallDto.WallDoorList)
                {
                    if (doot != null && doot.DeleteStatus != 1)
                    {
                        CAD_DoorWinHole temp_play = new CAD_DoorWinHole();
                        temp_play.isOutWall = false;
                        if (outwallList.Contains(tempWallDto.gUID))
                        {
                            temp_play.isOutWall = true;
                        }
                        RoomPointDto BeginPoint = null;//起点
                        RoomPointDto EndPoint = null;//终点

                        ShareMethods.GetWallBeginAndEndPoint(tempWallDto, out BeginPoint, out EndPoint);
                        if (BeginPoint != null && EndPoint != null)
                        {
                            Vector2 temp_pos = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(BeginPoint.MyV2(), EndPoint.MyV2(), (float)doot.distanceFromStart);//门的中心点坐标
                            temp_play.PointX = temp_pos.x;
                            temp_play.PointY = temp_pos.y;

                            float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(BeginPoint.MyV2(), EndPoint.MyV2());//直线与X轴角度
                            temp_play.Angle = angle;

                            if (doot.FlipStatus.Length < 2)
                            {
                                doot.FlipStatus = "00";
                            }
                            temp_play.MirrorX = double.Parse(doot.FlipStatus.Substring(0, 1));
                            temp_play.MirrorZ = double.Parse(doot.FlipStatus.Substring(1, 1));
                            string[] size = doot.realSize.Split('_');
                            if (size.Length >= 3)
                            {
                                double _length = Convert.ToDouble(size[0]);

                                double _width = Convert.ToDouble(size[1]);

                                double _height = Convert.ToDouble(size[2]);

                                temp_play.Length = _length;
                                temp_play.Width = _width;
                                temp_play.Height = _height;

                                Vector2 hole_left;
                                Vector2 hole_right;
                                //根据中心点距离门窗的长度。计算门窗的起止点坐标。方便对墙体进行切割。

                                GetDoorWinHoleDot(BeginPoint.MyV2(), EndPoint.MyV2(), doot.distanceFromStart, _length, out hole_left, out hole_right);

                                temp_play.StartPointX = hole_left.x;
                                temp_play.StartPointY = hole_left.y;
                                temp_play.EndPointX = hole_right.x;
                                temp_play.EndPointY = hole_right.y;

                                temp_play.Type = CAD_DoorWinHoleType.door;
                                Products doorProduct = CSencesController.Instance.fnGetProducts(doot.doorProductID);
                                if (doorProduct != null)
                                {
                                    if (doorProduct.CategoryID == 10000)
                                    {//推拉门
                                        temp_play.Type = CAD_DoorWinHoleType.TuiLaMen;
                                    }
                                    else if (doorProduct.CategoryID == 7310)
                                    {//双开门
                                        temp_play.Type = CAD_DoorWinHoleType.ShuangKaiMen;
                                    }

                                }
                                DoorWinHoleList.Add(temp_play);
                            }
                        }
                    }
                }


                #endregion

                //窗户
                foreach (RoomWallWindowDto doot in tempWallDto.WallWindowList)
                {
                    if (doot != null && doot.DeleteStatus != 1)
                    {
                        CAD_DoorWinHole temp_win = new CAD_DoorWinHole();
                        temp_win.isOutWall = false;
                        if (outwallList.Contains(tempWallDto.gUID))
                        {
                            temp_win.isOutWall = true;
                        }
                        RoomPointDto BeginPoint = null;//起点
                        RoomPointDto EndPoint = null;//终点

                        ShareMethods.GetWallBeginAndEndPoint(tempWallDto, out BeginPoint, out EndPoint);
                        if (BeginPoint != null && EndPoint != null)
                        {

                            Vector2 temp_pos = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(BeginPoint.MyV2(), EndPoint.MyV2(), (float)doot.distanceFromStart);//窗的中心点坐标
                            temp_win.PointX = temp_pos.x;
                            temp_win.PointY = temp_pos.y;

                            float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(BeginPoint.MyV2(), EndPoint.MyV2());//直线与X轴角度
                            //此处窗户角度取反。
                            temp_win.Angle = angle + 180;

                            if (doot.FlipStatus.Length < 2)
                            {
                                doot.FlipStatus = "00";
                            }
                            temp_win.MirrorX = double.Parse(doot.FlipStatus.Substring(0, 1));
                            temp_win.MirrorZ = double.Parse(doot.FlipStatus.Substring(1, 1));
                            string[] size = doot.realSize.Split('_');
                            if (size.Length >= 3)
                            {
                                double _length = Convert.ToDouble(size[0]);

                                double _width = Convert.ToDouble(size[1]);

                                double _height = Convert.ToDouble(size[2]);

                                temp_win.Length = _length;
                                temp_win.Width = _width;
                                temp_win.Height = _height;
                                temp_win.FloorHeight = doot.marginFloor * 10;
                                temp_win.CeilHeight = ShareMethods.currentProgramData.houseHeight * 1000 - temp_win.FloorHeight - _height;

                                Vector2 hole_left;
                                Vector2 hole_right;

                                //根据中心点距离门窗的长度。计算门窗的起止点坐标。方便对墙体进行切割。
                                GetDoorWinHoleDot(BeginPoint.MyV2(), EndPoint.MyV2(), doot.distanceFromStart, _length, out hole_left, out hole_right);
                                temp_win.StartPointX = hole_left.x;
                                temp_win.StartPointY = hole_left.y;
                                temp_win.EndPointX = hole_right.x;
                                temp_win.EndPointY = hole_right.y;

                                Products winProduct = CSencesController.Instance.fnGetProducts(doot.doorProductID);
                                if (winProduct != null && winProduct.proSort == ProduceSortList.defultYangTai)
                                {//飘窗
                                    temp_win.Type = CAD_DoorWinHoleType.outwin;
                                }
                                else
                                {
                                    temp_win.Type = CAD_DoorWinHoleType.win;
                                }
                                DoorWinHoleList.Add(temp_win);
                            }
                        }
                    }
                }

                //墙上的孔洞
                foreach (RoomWallHoleDto doot in tempWallDto.WallHoleList)
                {
                    if (doot != null && doot.DeleteStatus != 1)
                    {
                        CAD_DoorWinHole temp_play = new CAD_DoorWinHole();
                        temp_play.isOutWall = false;
                        if (outwallList.Contains(tempWallDto.gUID))
                        {
                            temp_play.isOutWall = true;
                        }
                        RoomPointDto BeginPoint = null;//起点
                        RoomPointDto EndPoint = null;//终点

                        ShareMethods.GetWallBeginAndEndPoint(tempWallDto, out BeginPoint, out EndPoint);
                        if (BeginPoint != null && EndPoint != null)
                        {
                            Vector2 temp_pos = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(BeginPoint.MyV2(), EndPoint.MyV2(), (float)doot.distanceFromStart);//孔洞的中心点坐标
                            temp_play.PointX = temp_pos.x;
                            temp_play.PointY = temp_pos.y;

                            float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(BeginPoint.MyV2(), EndPoint.MyV2());//直线与X轴角度
                            temp_play.Angle = angle;

                            if (doot.FlipStatus.Length < 2)
                            {
                                doot.FlipStatus = "00";
                            }
                            temp_play.MirrorX = double.Parse(doot.FlipStatus.Substring(0, 1));
                            temp_play.MirrorZ = double.Parse(doot.FlipStatus.Substring(1, 1));
                            string[] size = doot.realSize.Split('_');
                            if (size.Length >= 3)
                            {
                                double _length = Convert.ToDouble(size[0]);

                                double _width = Convert.ToDouble(size[1]);

                                double _height = Convert.ToDouble(size[2]);

                                temp_play.Length = _length;
                                temp_play.Width = _width;
                                temp_play.Height = _height;

                                Vector2 hole_left;
                                Vector2 hole_right;
                                //根据中心点距离门窗的长度。计算门窗的起止点坐标。方便对墙体进行切割。

                                GetDoorWinHoleDot(BeginPoint.MyV2(), EndPoint.MyV2(), doot.distanceFromStart, _length, out hole_left, out hole_right);

                                temp_play.StartPointX = hole_left.x;
                                temp_play.StartPointY = hole_left.y;
                                temp_play.EndPointX = hole_right.x;
                                temp_play.EndPointY = hole_right.y;

                                temp_play.Type = CAD_DoorWinHoleType.hole;


                                DoorWinHoleList.Add(temp_play);
                            }
                        }
                    }
                }
            }


        }



        return DoorWinHoleList;
    }

    public List<CAD_Product> Calculate_ProductsList(List<RoomProductDto> roomproducts)
    {
        //首先构建一个不重复的Products ID的集合
        List<string> ProductID = new List<string>();

        foreach (RoomProductDto tempproduct in roomproducts)
        {
            if (tempproduct != null && tempproduct.DeleteStatus != 1 && !ShareMethods.shareMethods.isOnlyCreateIn3D(tempproduct.categoryID) && !String.IsNullOrEmpty(tempproduct.productID) && !ProductID.Contains(tempproduct.productID) && tempproduct.productID != "0")
            {
                ProductID.Add(tempproduct.productID);
            }
        }
        Dictionary<string, Products> productlists = CSencesController.Instance.fnGetProductsByIDs(ProductID);
        List<CAD_Product> Cads_Products = new List<CAD_Product>();

        foreach (RoomProductDto tempproduct in roomproducts)
        {
            if (tempproduct != null && tempproduct.DeleteStatus != 1 && !ShareMethods.shareMethods.isOnlyCreateIn3D(tempproduct.categoryID))
            {
                CAD_Product cad_product = new CAD_Product();

                cad_product.isShiPin = false;
                if (!string.IsNullOrEmpty(tempproduct.productID) && productlists.ContainsKey(tempproduct.productID) && productlists[tempproduct.productID].proSort == ProduceSortList.defaultShiPinID)
                {
                    cad_product.isShiPin = true;
                }
                cad_product.categoryID = tempproduct.categoryID;

                cad_product.isPillars = false;
                if (tempproduct.categoryID == 22160)
                {
                    cad_product.isPillars = true;
                }

                string[] producgsize1 = tempproduct.realSize.Split('_');
                string[] producgsize2 = tempproduct.originalSize.Split('_');
                double templength = 0;
                double tempwidth = 0;
                if (producgsize1.Length >= 3)
                {
                    double.TryParse(producgsize1[0], out templength);
                    double.TryParse(producgsize1[1], out tempwidth);
                }

                double templength1 = 0;
                double tempwidth1 = 0;
                if (producgsize2.Length >= 3)
                {
                    double.TryParse(producgsize2[0], out templength1);
                    double.TryParse(producgsize2[1], out tempwidth1);
                }

                cad_product.ProductID = tempproduct.productID;
                cad_product.Length = templength;
                cad_product.Width = tempwidth;
                cad_product.defLength = templength1;
                cad_product.defWidth = tempwidth1;


                GameObject gobj = ShareMethods.GetProductGObj(tempproduct.gUID);
                double tempPointX = 0;
                double tempPointY = 0;
                double tempangle = tempproduct.angle;
                if (string.IsNullOrEmpty(tempproduct.FlipStatus) || tempproduct.FlipStatus.Length < 2)
                {
                    tempproduct.FlipStatus = "00";
                }
                double tempx = 0;
                double tempz = 0;
                if (gobj != null)
                {
                    Transform parent = gobj.transform.parent;
                    gobj.transform.parent = GlobalObject.houseAnchor.transform;

                    tempPointX = gobj.transform.localPosition.x;
                    tempPointY = gobj.transform.localPosition.y;
                    tempangle = gobj.transform.localRotation.eulerAngles.z;
                    if (gobj.transform.localScale.x < 0)
                    {
                        tempx = 1;
                    }
                    if (gobj.transform.localScale.y < 0)
                    {
                        tempz = 1;
                    }

                    gobj.transform.parent = parent;

                }
                else
                {

                    string[] pointXY = tempproduct.coordinate.Split('_');
                    if (pointXY.Length >= 3)
                    {
                        double.TryParse(pointXY[0], out tempPointX);
                        double.TryParse(pointXY[1], out tempPointY);
                    }
                    tempx = double.Parse(tempproduct.FlipStatus.Substring(0, 1));
                    tempz = double.Parse(tempproduct.FlipStatus.Substring(1, 1));
                }
                cad_product.PointX = tempPointX;
                cad_product.PointY = tempPointY;
                cad_product.MirrorX = tempx;
                cad_product.MirrorZ = tempz;
                cad_product.Angle = tempangle;

                cad_product.isMiniPro = tempproduct.isMiniVersion;
                cad_product.ProductID = tempproduct.productID;
                cad_product.textureID = tempproduct.MakeupID;

                Vector2 pointV2 = new Vector2((float)tempPointX, (float)tempPointY);
                List<Vector2> pointV2s = DrawRoomScript.drawRoomScript.shareMathD.RotateAngleSolveFourVertex((float)templength / ShareMethods.furnitureScale, (float)tempwidth / ShareMethods.furnitureScale, pointV2, 0.017453292f * (360 - (float)tempproduct.angle));

                if (pointV2s.Count == 4)
                {
                    cad_product.Line1BeginX = pointV2s[2].x;
                    cad_product.Line1BeginY = pointV2s[2].y;
                    cad_product.Line1EndX = pointV2s[3].x;
                    cad_product.Line1EndY = pointV2s[3].y;
                    Vector2 Line1Center = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(pointV2s[3], pointV2s[2]);
                    Line1Center = Vector2.MoveTowards(Line1Center, pointV2, -10F);//偏移中心10cm，使标线更明确
                    cad_product.Line1CenterX = Line1Center.x;
                    cad_product.Line1CenterY = Line1Center.y;

                    cad_product.Line2BeginX = pointV2s[3].x;
                    cad_product.Line2BeginY = pointV2s[3].y;
                    cad_product.Line2EndX = pointV2s[0].x;
                    cad_product.Line2EndY = pointV2s[0].y;
                    Vector2 Line2Center = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(pointV2s[0], pointV2s[3]);
                    Line2Center = Vector2.MoveTowards(Line2Center, pointV2, -10F);
                    cad_product.Line2CenterX = Line2Center.x;
                    cad_product.Line2CenterY = Line2Center.y;

                }
                Cads_Products.Add(cad_product);
            }
        }
        return Cads_Products;
    }

    public List<CAD_RoomInfo> Calculate_RoominfoList(List<RoomDto> rooms)
    {
        //AREA 单位应该为平方米
        List<CAD_RoomInfo> RoomInfolist = new List<CAD_RoomInfo>();
        foreach (RoomDto tempRoomDto in rooms)
        {
            if (tempRoomDto != null && tempRoomDto.DeleteStatus != 1)
            {

                UnityEngine.GameObject roomObj = ShareMethods.GetFloorGObj(tempRoomDto.gUID);
                if (roomObj == null)
                {
                    continue;
                }
                if (roomObj.transform.Find("AreaLabel") == null)
                {
                    continue;
                }
                if (roomObj.transform.Find("AreaLabel").GetComponent<UILabel>() == null)
                {
                    continue;
                }

                CAD_RoomInfo RoomInfoItem = new CAD_RoomInfo();
                RoomInfoItem.Name = tempRoomDto.name;
                Transform areaLabel = roomObj.transform.Find("AreaLabel");


                string areaInfo = areaLabel.GetComponent<UILabel>().text;
                double tempAreaInfo = 0;
                if (double.TryParse(areaInfo.Substring(0, areaInfo.Length - 1), out tempAreaInfo))
                {
                    RoomInfoItem.Area = double.Parse(areaInfo.Substring(0, areaInfo.Length - 1));//去掉平方米的字符
                }
                else
                {
                    RoomInfoItem.Area = 0;
                }


                Vector3 localPos = GlobalObject.houseAnchor.transform.InverseTransformPoint(areaLabel.position);
                RoomInfoItem.PointX = localPos.x;//房间面积的标签的坐标
                RoomInfoItem.PointY = localPos.y;
                int wallLength = 0;
                foreach (string wallguid in tempRoomDto.WallGUIDList)
                {
                    RoomWallDto tempRWD = ShareMethods.GetWallDataByGUID(wallguid);
                    if (tempRWD != null && tempRWD.DeleteStatus != 1)
                    {
                        wallLength += tempRWD.WallLength();
                    }
                }
                RoomInfoItem.Circumference = wallLength;//房间周长cm
                RoomInfolist.Add(RoomInfoItem);
            }
        }
        return RoomInfolist;
    }
    public void ExportCADcallback(bool isSuceess, ExportCADResponseData data)
    {
        ExportCADUnityCallStatus status = new ExportCADUnityCallStatus();
        status.status = data.IsOperationSuccess;
        status.ErrorMessage = data.ErrorMessage;
        string jsonstring = JsonConvert.SerializeObject(data.Result);
        if (isSuceess && data.IsOperationSuccess && data.Result != 0)
        {
            D3ProductScreenshotRelationshipDto dto = new D3ProductScreenshotRelationshipDto();
            dto.gUID = Guid.NewGuid().ToString();
            dto.houseGUID = ShareMethods.currentProgramData.gUID;
            dto.id = data.Result.ToString();
            dto.Type = 6;
            ShareMethods.currentProgramData.solutionTextures.Add(dto);

            CadExportingIDs.Add(data.Result);
            CadExportingID = data.Result;
        }
        CUserInterface.fnCADExportCommitComplete(jsonstring);

    }

    public List<int> CadExportingIDs = new List<int>();

    public int CadExportingID = 0;
    float _elpise = 0;
    float _elpise2 = 0;
    float _elpiseMax = 120f;
    public float _elpiseDuration = 0;
    void Update()
    {

        if (CadExportingIDs.Count > 0)
        {
            _elpise += Time.deltaTime;

            if (_elpise > 5)
            {
                PCController.pcController.personGetCADImage(CadExportingIDs, GetCADImageCallback);
                _elpise = 0;
            }
        }

        //打印完成之后的操作
        if (CadExportingID != 0)
        {
            _elpiseDuration += Time.deltaTime;
            _elpise2 += Time.deltaTime;
            if (_elpiseDuration > 60 * 2)
            {
                _elpiseDuration = 0f;
                CadExportingID = 0;

                UIBaseManger.GetWindow<CADExportPanel>().ExportOutTime();
                return;
            }
            if (_elpise2 > 3)
            {
                UIBaseManger.GetWindow<CADExportPanel>().ExportEnd(CadExportingID);
                _elpise2 = 0;
            }
        }
    }

    public void CadExportingEnd()
    {
        _elpiseDuration = 0f;
        CadExportingID = 0;
    }
    private void GetCADImageCallback(bool isSuceess, GetCADImageResponseData data)
    {

        if (isSuceess && data.IsOperationSuccess && data.Result != null && data.Result.Count > 0)
        {
            foreach (GetCADImageResponseResult GCIRR in data.Result)
            {
                if (!CadExportingIDs.Contains(GCIRR.ID)) continue;

                if (string.IsNullOrEmpty(GCIRR.ErrorMessage) && string.IsNullOrEmpty(GCIRR.EmailSentErrorMessage))
                {
                    if (!string.IsNullOrEmpty(GCIRR.ExportImageUrl) && !string.IsNullOrEmpty(GCIRR.ExportSmallImageUrl))
                    {
                        for (int i = 0; i < ShareMethods.currentProgramData.solutionTextures.Count; i++)
                        {
                            if (ShareMethods.currentProgramData.solutionTextures[i] != null && ShareMethods.currentProgramData.solutionTextures[i].Type == 6)
                            {
                                if (ShareMethods.currentProgramData.solutionTextures[i].id == GCIRR.ID.ToString())
                                {
                                    ShareMethods.currentProgramData.solutionTextures[i].CloudRenderProgress = 100;
                                    ShareMethods.currentProgramData.solutionTextures[i].downLoadUrl = GCIRR.ExportImageUrl;
                                    ShareMethods.currentProgramData.solutionTextures[i].SmallImageUrl = GCIRR.ExportSmallImageUrl;

                                    CadExportingIDs.Remove(GCIRR.ID);
                                }
                            }
                        }
                    }
                }
                else
                {
                    CSencesController.Instance.fnNewAlertCommonToast3DToIOS("CAD导出失败,请重新尝试", 0);
                    foreach (D3ProductScreenshotRelationshipDto singleProp in ShareMethods.currentProgramData.solutionTextures)
                    {
                        if (singleProp.id == GCIRR.ID.ToString())
                        {
                            ShareMethods.currentProgramData.solutionTextures.Remove(singleProp);
                            break;
                        }
                    }
                    CadExportingIDs.Remove(GCIRR.ID);
                }

            }
        }
    }

    /// <summary>
    /// 求线段AB与C点的垂点坐标,输入坐标都转换为cm为单位，但是要做区分，防止转换失误。
    /// </summary>
    /// <param name="isFoot">false垂点在线段外（返回最近的端点），true垂点在线段上</param>
    public Vector2 GetVerticalIntersectionPoint(double sPointX, double sPointY, double ePointX, double ePointY, double verticalPointX, double verticalPointY, out bool isFoot)
    {
        isFoot = false;

        double lAB = ePointX - sPointX;
        double mAB = ePointY - sPointY;
        Double k = -((sPointX - verticalPointX) * lAB + (sPointY - verticalPointY) * mAB) / (lAB * lAB + mAB * mAB);

        Double footPointX = k * lAB + sPointX;
        Double footPointY = k * mAB + sPointY;

        //检查获得的线段是否在实际的线段中
        if ((footPointY >= (sPointY > ePointY ? ePointY : sPointY)) && (footPointY <= (sPointY < ePointY ? ePointY : sPointY)))
        {//y值首先在区间内
            if ((footPointX >= (sPointX > ePointX ? ePointX : sPointX)) && (footPointX <= (sPointX < ePointX ? ePointX : sPointX)))
            {//x值在区间内， 说明垂线端点在线端内，返回true 
                Vector2 foot;
                if (sPointX <= ePointX + 0.15 && sPointX >= ePointX - 0.15)
                {
                    foot.x = (float)sPointX;
                    foot.y = (float)verticalPointY;
                }
                else if (sPointY <= ePointY + 0.15 && sPointY >= ePointY - 0.15)
                {
                    foot.x = (float)verticalPointX;
                    foot.y = (float)sPointY;
                }
                else
                {
                    Vector2 line1 = new Vector2((float)sPointX, (float)sPointY);
                    Vector2 line2 = new Vector2((float)ePointX, (float)ePointY);
                    Vector2 p = new Vector2((float)verticalPointX, (float)verticalPointY);

                    Vector2 v1 = line1 - line2;
                    float distA = Vector2.Dot(p - line1, v1.normalized);
                    foot = line1 + v1.normalized * distA;
                }
                isFoot = true;
                return foot;
            }
        }
        float distance1 = Mathf.Sqrt((float)((sPointX - verticalPointX) * (sPointX - verticalPointX) + (sPointY - verticalPointY) * (sPointY - verticalPointY)));
        float distance2 = Mathf.Sqrt((float)((ePointX - verticalPointX) * (ePointX - verticalPointX) + (ePointY - verticalPointY) * (ePointY - verticalPointY)));

        isFoot = false;
        if (distance1 < distance2)
        {
            return new Vector2((float)sPointX, (float)sPointY);
        }
        else
        {
            return new Vector2((float)ePointX, (float)ePointY);
        }
    }
}
