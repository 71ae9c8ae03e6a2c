/*
 * Draws and clears the measurement lines that link a selected wall mark, floor mark or beam to the
 * walls or ceiling around it, and applies size, position and delete requests for those objects
 * through drawingEnginee. Each display method first calls my3DfloorMarkWallDisplay to hide the
 * four shared 3D lines (Up, Down, Left, Right) and empty DrawWallSizeInfo.wallSizeLines. It then
 * sets accurateShowObjectBounds and adds one LineJoint for each line it shows. Floor marks and
 * beams become four BoxPoint edge points that the engine matches against walls, while wall marks
 * are measured here against the four edges of their own wall. Update and delete methods act only
 * after the engine call reports IsSuccess, then resize, move or destroy the 2D and 3D objects and
 * redraw the lines.
 */
using Dest.Math;
using GaiaDrawingEnginee;
using GaiaDrawingEnginee.ActionResults;
using GaiaDrawingEnginee.Attachment;
using System.Collections.Generic;
using UnityEngine;

public partial class AccurateDrawCreateGObj : MonoBehaviour
{
    #region 创建2D、3D对象
    /// <summary>
    /// Hides the four 2D marking lines, gives each UITexture the same colour built from 255 per
    /// channel, and drops the LineGreen reference held by AccurateDrawShareMathods.current, so the
    /// 2D view is left without a highlighted line; deleteRoomFloorMark calls it after a successful
    /// delete.
    /// </summary>
    public void my2DfloorMarkWallDisplay()
    {
        Color color = new Color(255,255,255);
        MarkingLine1.SetActive(false);
        MarkingLine2.SetActive(false);
        MarkingLine3.SetActive(false);
        MarkingLine4.SetActive(false);
        MarkingLine1.GetComponent<UITexture>().color = color;
        MarkingLine2.GetComponent<UITexture>().color = color;
        MarkingLine3.GetComponent<UITexture>().color = color;
        MarkingLine4.GetComponent<UITexture>().color = color;
        AccurateDrawShareMathods.current.LineGreen = null;
    }

    /// <summary>
    /// Resets the shared 3D measurement state: turns off accurateShowObjectBounds, empties
    /// wallSizeLines, hides the four 3D lines and puts the my3DMarkLinebai material back on each
    /// line's Marking3DLine child. Every display method below calls it first, so lines and
    /// LineJoints from an earlier selection are not left beside the new ones.
    /// </summary>
    public void my3DfloorMarkWallDisplay()
    {
        DrawWallSizeInfo.accurateShowObjectBounds = false;
        DrawWallSizeInfo.wallSizeLines.Clear();
        Marking3DLineLeft.SetActive(false);
        Marking3DLineRight.SetActive(false);
        Marking3DLineUp.SetActive(false);
        Marking3DLineDown.SetActive(false);
        //白色恢复
        GameObject MarkLine = Marking3DLineLeft.transform.Find("Marking3DLine").gameObject;
        MarkLine.GetComponent<Renderer>().material = my3DMarkLinebai;

        MarkLine = Marking3DLineRight.transform.Find("Marking3DLine").gameObject;
        MarkLine.GetComponent<Renderer>().material = my3DMarkLinebai;

        MarkLine = Marking3DLineUp.transform.Find("Marking3DLine").gameObject;
        MarkLine.GetComponent<Renderer>().material = my3DMarkLinebai;

        MarkLine = Marking3DLineDown.transform.Find("Marking3DLine").gameObject;
        MarkLine.GetComponent<Renderer>().material = my3DMarkLinebai;

    }

    //取消门标记线显示
    public void SetDoorMarkingLineDisplay()
    {
        // Restores both door lines to white before hiding them and, like my3DfloorMarkWallDisplay,
        // clears the shared bounds flag and wallSizeLines so no earlier measurements remain
        // listed.
        DoorMarkingLine1.GetComponent<UISprite>().color = Color.white;
        DoorMarkingLine2.GetComponent<UISprite>().color = Color.white;
        DrawWallSizeInfo.accurateShowObjectBounds = false;
        DrawWallSizeInfo.wallSizeLines.Clear();
        DoorMarkingLine1.SetActive(false);
        DoorMarkingLine2.SetActive(false);
    }
    #region 地标、注释、横梁 关联画线观察
    
    /// <summary>
    /// 绘制墙标相关联的关联了的墙壁线段
    /// </summary>
    /// <param name="gObj">墙标3D对象</param>
    public void displayCur3DWallMarkRelatedWall(GameObject gObj)
    {
        // Returns without drawing, and without clearing old lines, when there is no object or the
        // current wall mark or its wall is missing; curWallMark, not gObj, supplies the wall and
        // the mark size.
        if (gObj == null||curWallMark==null||curWallMark.Wall==null)
        {
            return;
        }
        my3DfloorMarkWallDisplay();
        DrawWallSizeInfo.accurateShowObjectBounds = true;
        //获取墙壁线段
        Vector3 wallStartPoint = curWallMark.Wall.StartingPoint.ToVector3()/ShareMethods.exceptNum;
        Vector3 wallEndPoint = curWallMark.Wall.EndingPoint.ToVector3() / ShareMethods.exceptNum;
        float roomHeigth = ShareMethods.returnRoomHeight(ShareMethods.GetRoomDtoDataByGUID(curWallMark.Wall.Room.GUID));
        Vector3 wallUpStart = new Vector3(wallStartPoint.x, roomHeigth, wallStartPoint.z);
        Vector3 wallUpEnd = new Vector3(wallEndPoint.x, roomHeigth, wallEndPoint.z);
        Vector3 wallDownStart = new Vector3(wallStartPoint.x, 0f, wallStartPoint.z);
        Vector3 wallDownEnd= new Vector3(wallEndPoint.x, 0f, wallEndPoint.z);
       
        // Edges are named by side: left runs up at the start end, right runs down at the end end,
        // up is the top edge and down the floor edge; each edge point of the mark is later
        // measured against the segment of the same name.
        Segment3 segment3LeftWall = new Segment3(wallDownStart, wallUpStart);
        Segment3 segment3RightWall = new Segment3(wallUpEnd, wallDownEnd);
        Segment3 segment3UpWall = new Segment3(wallUpStart, wallUpEnd);
        Segment3 segment3DownWall = new Segment3(wallDownEnd, wallDownStart);

        List<BoxPoint> curMoveFloorMarkBoxPoints = new List<BoxPoint>();
        //获取当前墙标的大小    
        Bounds localBounds = gObj.GetSubGameObjectBySubName("3DWallMark").GetSubGameObjectBySubName("BoxSize").GetComponentInChildren<BoxCollider>().bounds;
        Vector3 localVertex = localBounds.center;
        Vector3 worldIntersectionPoint;
        //计算墙壁点与矩形点初始点 最近的距离
        worldIntersectionPoint = Vector3.zero;
        // Each call writes into its out argument the point on that wall edge closest to the box
        // centre, so the wall end of every line is a projection of the centre, not of a mark edge.
        // Example: wall from (0,0,0) to (4,0,0), room height 2.8, centre (1,1.2,0) gives top
        // (1,2.8,0), floor (1,0,0), left (0,1.2,0), right (4,1.2,0).
        Distance.Point3Segment3(ref localVertex, ref segment3UpWall, out worldIntersectionPoint);
        Vector3 worldIntersectionPoint2 = Vector3.zero;
        Distance.Point3Segment3(ref localVertex, ref segment3DownWall, out worldIntersectionPoint2);
        Vector3 worldIntersectionPoint3 = Vector3.zero;
        Distance.Point3Segment3(ref localVertex, ref segment3LeftWall, out worldIntersectionPoint3);
        Vector3 worldIntersectionPoint4 = Vector3.zero;
        Distance.Point3Segment3(ref localVertex, ref segment3RightWall, out worldIntersectionPoint4);

        //使用墙壁线段的方程去求得矩形边的方程，算出矩形要移动到哪个点
        float curHeigth = curWallMark.Specification.Height/ShareMethods.exceptNum;
        float curLength = curWallMark.Specification.Length/ShareMethods.exceptNum;
        //上下计算到4个角形成的线段距离
        Vector3 currentMarkUp;
        Vector3 currentMarkDown;
        Vector3 currentRight;
        Vector3 currentLeft;
        Vector3 curFloorMarkBoxCenter = new Vector3(gObj.transform.localPosition.x, gObj.transform.localPosition.y, gObj.transform.localPosition.z);
        // drawWallMarkTempGObj is used as a probe: copying the mark's rotation makes Translate,
        // which moves along the object's own axes, step along the mark's local up and right even
        // when the mark is turned with its wall.
        drawWallMarkTempGObj.transform.localRotation = gObj.transform.localRotation;
        
        // Each edge point is found the same way: put the probe back at the mark's centre, move
        // half the size along one local axis, read localPosition. Continuing the example with no
        // rotation, height 0.6 and length 0.6: up (1,1.5,0), down (1,0.9,0), left (0.7,1.2,0),
        // right (1.3,1.2,0).
        drawWallMarkTempGObj.transform.localPosition = curFloorMarkBoxCenter;//设置新坐标（中心）
        drawWallMarkTempGObj.transform.Translate(Vector3.up * curHeigth / 2);//上移动到边缘
        currentMarkUp = (drawWallMarkTempGObj.transform.localPosition);//获取上边缘坐标

        drawWallMarkTempGObj.transform.localPosition = curFloorMarkBoxCenter;//设置新坐标（中心）
        drawWallMarkTempGObj.transform.Translate(Vector3.down * curHeigth / 2);//下移动到边缘
        currentMarkDown = drawWallMarkTempGObj.transform.localPosition;//获取下边缘坐标
        
        drawWallMarkTempGObj.transform.localPosition = curFloorMarkBoxCenter;//设置新坐标（中心）
        drawWallMarkTempGObj.transform.Translate(Vector3.right * curLength / 2);//右移动到边缘
        // Left and right points take their height from the collider centre, the same height as the
        // points projected onto the side edges, so those two lines run level.
        currentRight = new Vector3(drawWallMarkTempGObj.transform.localPosition.x,localBounds.center.y, drawWallMarkTempGObj.transform.localPosition.z);//获取右边缘坐标
        
        drawWallMarkTempGObj.transform.localPosition = curFloorMarkBoxCenter;//设置新坐标（中心）
        drawWallMarkTempGObj.transform.Translate(Vector3.left * curLength / 2);//左移动到边缘
        currentLeft = new Vector3(drawWallMarkTempGObj.transform.localPosition.x, localBounds.center.y, drawWallMarkTempGObj.transform.localPosition.z);//获取左边缘坐标

        Vector3 PerpendicularTangentUpCenterPoint;
        float PerpendicularTangentUpCenterDistance;
        // A gap under 0.01 scene units counts as touching; that line stays hidden and no LineJoint
        // is recorded for it.
        if (Vector3.Distance(currentLeft, worldIntersectionPoint3) < 0.01f)
        {
            Marking3DLineLeft.SetActive(false);
        }
        else
        {
            //左
            PerpendicularTangentUpCenterPoint = DrawRoomScript.drawRoomScript.shareMathD.getCenterPointOnLine(currentLeft, worldIntersectionPoint3);
            PerpendicularTangentUpCenterDistance = Mathf.Abs(Vector3.Distance(currentLeft, worldIntersectionPoint3));
            Marking3DLineLeft.SetActive(true);
            Marking3DLineLeft.transform.localPosition = PerpendicularTangentUpCenterPoint;
            Marking3DLineLeft.transform.localScale = new Vector3(PerpendicularTangentUpCenterDistance * ShareMethods.exceptNum / default3DMarkLineSize, 0.2f, 0.2f);
            Marking3DLineLeft.transform.localRotation = gObj.transform.localRotation;//让对象自身的坐标系跟随墙标走，从而达到走自身坐标系的轴心点
            Marking3DLineLeft.GetSubGameObjectBySubName("Marking3DLine").GetComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.3f);

            //相关墙壁点坐标记录
            LineJoint wallDiameterLineJoint = new LineJoint(currentLeft, worldIntersectionPoint3,true);
            DrawWallSizeInfo.wallSizeLines.Add(wallDiameterLineJoint);
        }
        // Same steps for the right side, measured to the edge at the wall's end point; 2.7 in the
        // example (1.3 to 4).
        if (Vector3.Distance(currentRight, worldIntersectionPoint4) < 0.01f)
        {
            Marking3DLineRight.SetActive(false);

        }
        else
        {
            //右
            Vector3 PerpendicularTangentDownCenterPoint = DrawRoomScript.drawRoomScript.shareMathD.getCenterPointOnLine(currentRight, worldIntersectionPoint4);
            float PerpendicularTangentDownCenterDistance = Mathf.Abs(Vector3.Distance(currentRight, worldIntersectionPoint4));
            Marking3DLineRight.SetActive(true);
            Marking3DLineRight.transform.localPosition = PerpendicularTangentDownCenterPoint;
            Marking3DLineRight.transform.localScale = new Vector3(PerpendicularTangentDownCenterDistance * ShareMethods.exceptNum / default3DMarkLineSize, 0.2f, 0.2f);
            Marking3DLineRight.transform.localRotation = gObj.transform.localRotation;//让对象自身的坐标系跟随墙标走，从而达到走自身坐标系的轴心点
            Marking3DLineRight.GetSubGameObjectBySubName("Marking3DLine").GetComponent<BoxCollider>().size = new Vector3(0.2f, 0.2f, 0.3f);

            //相关墙壁点坐标记录
            LineJoint wallDiameterLineJoint = new LineJoint(currentRight, worldIntersectionPoint4, true);

            DrawWallSizeInfo.wallSizeLines.Add(wallDiameterLineJoint);
        }
        // Top gap, from the mark's upper edge to the top edge point; 1.3 in the example (1.5 to
        // 2.8).
        if (Vector3.Distance(currentMarkUp, worldIntersectionPoint) < .01f)
        {
            Marking3DLineUp.SetActive(false);

        }
        else
        {
            //上
            Vector3 PerpendicularTangentLeftCenterPoint = DrawRoomScript.drawRoomScript.shareMathD.getCenterPointOnLine(currentMarkUp, worldIntersectionPoint);
            float PerpendicularTangentLeftCenterDistance = Mathf.Abs(Vector3.Distance(currentMarkUp, worldIntersectionPoint));
            Marking3DLineUp.SetActive(true);
            Marking3DLineUp.transform.localPosition = PerpendicularTangentLeftCenterPoint;
            // Up and down lines stretch along local y instead of x, and their colliders are shaped
            // for that axis.
            Marking3DLineUp.transform.localScale = new Vector3(0.2f, PerpendicularTangentLeftCenterDistance * ShareMethods.exceptNum / default3DMarkLineSize, 0.2f);
            Marking3DLineUp.transform.localRotation = gObj.transform.localRotation;//让对象自身的坐标系跟随墙标走，从而达到走自身坐标系的轴心点
            Marking3DLineUp.GetSubGameObjectBySubName("Marking3DLine").GetComponent<BoxCollider>().size = new Vector3(0.3f, 0.1f, 0.2f);

            //相关墙壁点坐标记录
            LineJoint wallDiameterLineJoint = new LineJoint(currentMarkUp, worldIntersectionPoint, true);
            DrawWallSizeInfo.wallSizeLines.Add(wallDiameterLineJoint);
        }
        // Floor gap, from the mark's lower edge to the floor point; 0.9 in the example.
        if (Vector3.Distance(currentMarkDown, worldIntersectionPoint2) < .01f)
        {
            Marking3DLineDown.SetActive(false);

        }
        else
        {
            //下
            Vector3 PerpendicularTangentRightCenterPoint = DrawRoomScript.drawRoomScript.shareMathD.getCenterPointOnLine(currentMarkDown, worldIntersectionPoint2);
            float PerpendicularTangentRightCenterDistance = Mathf.Abs(Vector3.Distance(currentMarkDown, worldIntersectionPoint2));
            Marking3DLineDown.SetActive(true);
            Marking3DLineDown.transform.localPosition = PerpendicularTangentRightCenterPoint;
            Marking3DLineDown.transform.localScale = new Vector3(0.2f, PerpendicularTangentRightCenterDistance * ShareMethods.exceptNum / default3DMarkLineSize, 0.2f);
            Marking3DLineDown.transform.localRotation = gObj.transform.localRotation;//让对象自身的坐标系跟随墙标走，从而达到走自身坐标系的轴心点
            Marking3DLineDown.GetSubGameObjectBySubName("Marking3DLine").GetComponent<BoxCollider>().size = new Vector3(0.3f, 0.1f, 0.2f);
            //相关墙壁点坐标记录
            LineJoint wallDiameterLineJoint = new LineJoint(currentMarkDown, worldIntersectionPoint2, true);
            DrawWallSizeInfo.wallSizeLines.Add(wallDiameterLineJoint);
        }
    }

    /// <summary>
    /// 绘制地标相关联的地标的线段
    /// </summary>
    /// <param name="gObj">地标的3D对象</param>
    public void disolayCur3DFloorMarkRelatedFloor(GameObject gObj)
    {
        //获取gObj的位置
        Vector3 pos = gObj.transform.localPosition;//3D地标的位置
        //查找出对应的2D地标
        GameObject curFloorMarkGObj = gObj.GetSubGameObjectBySubName("FloorMakr_3DPrefab");
        GameObject temp2DObj = null;
        // The floor mark's GUID is read from FloorMarkData on the FloorMakr_3DPrefab child and
        // used to find the matching 2D mark under accurateDraw2DParent.
        string curFloorMarkGUID = curFloorMarkGObj.GetComponent<FloorMarkData>().myRoomFloorMark.GUID;
        temp2DObj = ShareMethods.GetSubGameObjectBySubName(accurateDraw2DParent, curFloorMarkGUID);
        // The 2D mark is moved to match the 3D one (3D x and z times exceptNum become 2D x and y),
        // so the box points taken from it describe where the 3D mark is now.
        temp2DObj.transform.localPosition = new Vector3(pos.x*ShareMethods.exceptNum, pos.z * ShareMethods.exceptNum, 0);
        // Room and floor mark come from curfloorMark, so it must be the mark that gObj shows.
        GaiaRoom room = curfloorMark.Room;
        List<BoxPoint> curMoveFloorMarkBoxPoints = getCurMoveFloorMarkBoxPoints(temp2DObj);

        // The engine receives the four edge points in engine units on the XZ plane and returns a
        // list of results, each carrying a BoxPoint and a LinePoint to join.
        var result = drawingEnginee.GetRoomFloowMarkRelatedWalls(room, curfloorMark, curMoveFloorMarkBoxPoints);
        if (result.IsSuccess)
        {
            // Old lines are cleared only when the engine call succeeds; on failure the previous
            // lines stay as they were.
            my3DfloorMarkWallDisplay();
            DrawWallSizeInfo.accurateShowObjectBounds = true;
            for (int i = 0; i < result.Results.Count; i++)
            {
                var boxPointsLine = result.Results[i];
                GameObject temp3D = null;
                // The result's index, not its content, picks the line object: 0 Up, 1 Down, 2
                // Left, 3 Right; any index past 3 leaves temp3D null and is skipped.
                switch (i)
                {
                    case 0:
                        temp3D = Marking3DLineUp;
                        break;
                    case 1:
                        temp3D = Marking3DLineDown;
                        break;
                    case 2:
                        temp3D = Marking3DLineLeft;
                        break;
                    case 3:
                        temp3D = Marking3DLineRight;
                        break;
                }
                if (temp3D != null)
                {
                    // This position is replaced below when the line is shown; a hidden line keeps
                    // it.
                    temp3D.transform.localPosition = new Vector3(boxPointsLine.BoxPoint.x, boxPointsLine.BoxPoint.z, gObj.transform.localPosition.z);
                    // Both ends are dropped to y = 0 and divided by 100 to get floor-level scene
                    // points. Example: engine points (150,0,300) and (150,0,0) become (1.5,0,3)
                    // and (1.5,0,0), a gap of 3.
                    Vector3 BoxPoint = new Vector3(boxPointsLine.BoxPoint.x, 0, boxPointsLine.BoxPoint.z)/ 100f;
                    Vector3 LinePoint = new Vector3(boxPointsLine.LinePoint.x, 0, boxPointsLine.LinePoint.z)/ 100f;
                    if (Vector3.Distance(BoxPoint, LinePoint) < 0.01f)
                    {
                        temp3D.SetActive(false);
                    }
                    else
                    {
                        //获取中心点
                        Vector3 PerpendicularTangentCenterPoint = DrawRoomScript.drawRoomScript.shareMathD.getCenterPointOnLine(BoxPoint, LinePoint);
                        float PerpendicularTangentCenterDistance = Mathf.Abs(Vector3.Distance(BoxPoint, LinePoint));
                        temp3D.SetActive(true);
                        temp3D.transform.localPosition = PerpendicularTangentCenterPoint;
                        temp3D.transform.localScale = new Vector3(PerpendicularTangentCenterDistance*ShareMethods.exceptNum/ default3DMarkLineSize, 0.2f, 0.5f);
                        //获取角度
                        float verticalLineAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(BoxPoint, LinePoint);
                        // Unlike the beam lines, the line is tilted by -90 about x; about y it is
                        // turned by the angle anglefromLine gives for the two ends, plus 180.
                        temp3D.transform.localRotation = Quaternion.Euler(new Vector3(-90, verticalLineAngle + 180, 0));
                        temp3D.GetSubGameObjectBySubName("Marking3DLine").GetComponent<BoxCollider>().size = new Vector3(0.2f, 0.1f, 0.5f);
                        //绘制标记线
                        LineJoint wallDiameterLineJoint = new LineJoint(BoxPoint, LinePoint, true);
                        DrawWallSizeInfo.wallSizeLines.Add(wallDiameterLineJoint);
                    }
                }
            }

        }
    }


    /// <summary>
    /// 绘制横梁相关联的天花版的标记线段
    /// </summary>
    /// <param name="gObj">横梁的3D对象</param>
    public void disolayCur3DBeamRelatedCeil(GameObject gObj)
    {
        //获取gObj的位置
        Vector3 pos = gObj.transform.localPosition;
       
        // Room comes from curBeam, so curBeam must be the beam that gObj shows; the room's RoomDto
        // supplies the ceiling height.
        GaiaRoom room = curBeam.Room;

        RoomDto curroom = ShareMethods.GetRoomDtoDataByGUID(room.GUID);
        List<BoxPoint> curMoveBeamPoints = getCurMoveBeamBoxPoints(gObj);

        // Same engine query as for floor marks, with no floor mark passed, only the beam's four
        // edge points.
        var result = drawingEnginee.GetRoomFloowMarkRelatedWalls(room, null, curMoveBeamPoints);
        if (result.IsSuccess)
        {
            my3DfloorMarkWallDisplay();
            DrawWallSizeInfo.accurateShowObjectBounds = true;
            for (int i = 0; i < result.Results.Count; i++)
            {
                var boxPointsLine = result.Results[i];
                GameObject temp3D = null;
                switch (i)
                {
                    case 0:
                        temp3D = Marking3DLineUp;
                        break;
                    case 1:
                        temp3D = Marking3DLineDown;
                        break;
                    case 2:
                        temp3D = Marking3DLineLeft;
                        break;
                    case 3:
                        temp3D = Marking3DLineRight;
                        break;
                }
                if (temp3D != null)
                {
                    temp3D.transform.localPosition = new Vector3(boxPointsLine.BoxPoint.x, boxPointsLine.BoxPoint.z, gObj.transform.localPosition.z);
                    // Both ends are lifted to the ceiling: multiplying the room height by 100 and
                    // then dividing the whole vector by 100 leaves y equal to the room height in
                    // scene units, while x and z are scaled down by 100.
                    Vector3 BoxPoint = new Vector3(boxPointsLine.BoxPoint.x, ShareMethods.returnRoomHeight(curroom) * 100f, boxPointsLine.BoxPoint.z) / 100f;
                    Vector3 LinePoint = new Vector3(boxPointsLine.LinePoint.x, ShareMethods.returnRoomHeight(curroom) * 100f, boxPointsLine.LinePoint.z) / 100f;
                    if (Vector3.Distance(BoxPoint, LinePoint) < 0.01f)
                    {
                        temp3D.SetActive(false);

                    }
                    else
                    {
                        //获取中心点
                        Vector3 PerpendicularTangentCenterPoint = DrawRoomScript.drawRoomScript.shareMathD.getCenterPointOnLine(BoxPoint, LinePoint);
                        float PerpendicularTangentCenterDistance = Mathf.Abs(Vector3.Distance(BoxPoint, LinePoint));
                        temp3D.SetActive(true);
                        // The line is drawn at the beam's own height rather than at the ceiling,
                        // thin in y (0.05) and turned only about y; its collider size is left
                        // unchanged.
                        temp3D.transform.localPosition = new Vector3(PerpendicularTangentCenterPoint.x, gObj.transform.localPosition.y, PerpendicularTangentCenterPoint.z);
                        temp3D.transform.localScale = new Vector3(PerpendicularTangentCenterDistance * ShareMethods.exceptNum / default3DMarkLineSize, 0.05f, 1f);

                        //获取角度
                        float verticalLineAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(BoxPoint, LinePoint);
                        temp3D.transform.localRotation = Quaternion.Euler(new Vector3(0, verticalLineAngle + 180, 0));

                        //绘制标记线
                        LineJoint wallDiameterLineJoint = new LineJoint(BoxPoint, LinePoint, true);
                        DrawWallSizeInfo.wallSizeLines.Add(wallDiameterLineJoint);
                    }
                }
            }

        }
    }

    /// <summary>
    /// 获取当前移动x,y轴对象边界
    /// </summary>
    /// <param name="gObj">当前点击对象</param>
    private List<BoxPoint> getCurMoveFloorMarkBoxPoints(GameObject gObj)//获取当前移动x,y轴对象边界
    {
        // Builds the four edge points of a 2D mark for the engine in the order Up, Donw, Left,
        // Right, mapping the 2D x,y plane to engine x,z with y = 0. A null object gives an empty
        // list.
        List<BoxPoint> boxPoints = new List<BoxPoint>();
        if (gObj != null)
        {
            //2DFloorMark截取到只剩xy坐标，获取截取到的x,y轴长度
            GameObject boxSizeGObj = gObj.GetSubGameObjectBySubName("BoxSize");
            Vector3 worldBoundsMin = Vector3.zero;
            Vector3 worldBoundsMax = Vector3.zero;
            // Without a BoxSize child both corners stay at zero, the size becomes 0 and all four
            // points equal the centre.
            if (boxSizeGObj != null)
            {
                worldBoundsMin = boxSizeGObj.GetComponent<BoxCollider>().bounds.min;
                worldBoundsMax = boxSizeGObj.GetComponent<BoxCollider>().bounds.max;
            }
            // Converting the world-space corners into accurateDraw2DParent's local space gives the
            // size in the same units as the mark's localPosition.
            Vector3 localVertex1 = accurateDraw2DParent.transform.InverseTransformPoint(worldBoundsMin);
            Vector3 localVertex2 = accurateDraw2DParent.transform.InverseTransformPoint(worldBoundsMax);

            float CurObjSizeX = Mathf.Abs(localVertex1.x - localVertex2.x);
            float CurObjSizeY = Mathf.Abs(localVertex1.y - localVertex2.y);
            Vector3 curObjBoxFloorSize = new Vector3(CurObjSizeX, 0, CurObjSizeY);
            //获取当前对象的中心点
            Vector3 curfloorMarkBoxCenter = new Vector3(gObj.transform.localPosition.x, 0, gObj.transform.localPosition.y);
            //只获取上下左右边缘点的坐标点
            Vector3 curFloorMarkBoxUpPoint = new Vector3(gObj.transform.localPosition.x, 0, gObj.transform.localPosition.y + curObjBoxFloorSize.z/2 );
            Vector3 curFloorMarkBoxDonwPoint = curfloorMarkBoxCenter + new Vector3(0, 0, -curObjBoxFloorSize.z / 2 );
            Vector3 curFloorMarkBoxLeftPoint = curfloorMarkBoxCenter + new Vector3(-curObjBoxFloorSize.x / 2 , 0, 0);
            Vector3 curFloorMarkBoxRightPoint = curfloorMarkBoxCenter + new Vector3(curObjBoxFloorSize.x / 2 , 0, 0);
            BoxPoint curFloorMarkBoxUpBoxPoint = new BoxPoint()
            {
                Point = curFloorMarkBoxUpPoint,
                PositionType = DirectionType.Up
            };
            boxPoints.Add(curFloorMarkBoxUpBoxPoint);
            BoxPoint curFloorMarkBoxDonwBoxPoint = new BoxPoint()
            {
                Point = curFloorMarkBoxDonwPoint,
                PositionType = DirectionType.Donw
            };
            boxPoints.Add(curFloorMarkBoxDonwBoxPoint);
            BoxPoint curFloorMarkBoxLeftBoxPoint = new BoxPoint()
            {
                Point = curFloorMarkBoxLeftPoint,
                PositionType = DirectionType.Left
            };
            boxPoints.Add(curFloorMarkBoxLeftBoxPoint);
            BoxPoint curFloorMarkBoxRightBoxPoint = new BoxPoint()
            {
                Point = curFloorMarkBoxRightPoint,
                PositionType = DirectionType.Right
            };
            boxPoints.Add(curFloorMarkBoxRightBoxPoint);
        }
        return boxPoints;
    }

    /// <summary>
    /// 获取当前移动房梁对象边界
    /// </summary>
    /// <param name="gObj">当前点击对象</param>
    private List<BoxPoint> getCurMoveBeamBoxPoints(GameObject gObj)//获取当前移动房梁对象边界
    {
        // Does the same for a 3D beam: collider bounds and localPosition are multiplied by
        // exceptNum to return to engine units, and the beam's x and z extents give the box. gObj
        // must be non-null with a BoxCollider on itself or a child; points come out in the same
        // Up, Donw, Left, Right order.
        List<BoxPoint> boxPoints = new List<BoxPoint>();
        Vector3 worldBoundsMin = gObj.GetComponentInChildren<BoxCollider>().bounds.min *ShareMethods.exceptNum;
        Vector3 worldBoundsMax = gObj.GetComponentInChildren<BoxCollider>().bounds.max * ShareMethods.exceptNum;
        //2DBeam截取到只剩xy坐标，获取截取到的x,z轴长度
        Vector3 localVertex1 = new Vector3(worldBoundsMin.x, worldBoundsMin.z, 0);
        Vector3 localVertex2 = new Vector3(worldBoundsMax.x, worldBoundsMax.z, 0);

        float CurObjSizeX = Mathf.Abs(localVertex1.x - localVertex2.x);
        float CurObjSizeY = Mathf.Abs(localVertex1.y - localVertex2.y);
        Vector3 curObjBoxFloorSize = new Vector3(CurObjSizeX, 0, CurObjSizeY);
        //获取当前对象的中心点
        Vector3 curfloorMarkBoxCenter = new Vector3(gObj.transform.localPosition.x * ShareMethods.exceptNum, 0, gObj.transform.localPosition.z*ShareMethods.exceptNum);
        //只获取上下左右边缘点的坐标点
        Vector3 curFloorMarkBoxUpPoint = new Vector3(gObj.transform.localPosition.x * ShareMethods.exceptNum, 0, gObj.transform.localPosition.z * ShareMethods.exceptNum + curObjBoxFloorSize.z / 2);
        Vector3 curFloorMarkBoxDonwPoint = curfloorMarkBoxCenter + new Vector3(0, 0, -curObjBoxFloorSize.z / 2);
        Vector3 curFloorMarkBoxLeftPoint = curfloorMarkBoxCenter + new Vector3(-curObjBoxFloorSize.x / 2, 0, 0);
        Vector3 curFloorMarkBoxRightPoint = curfloorMarkBoxCenter + new Vector3(curObjBoxFloorSize.x / 2, 0, 0);
        BoxPoint curFloorMarkBoxUpBoxPoint = new BoxPoint()
        {
            Point = curFloorMarkBoxUpPoint,
            PositionType = DirectionType.Up
        };
        boxPoints.Add(curFloorMarkBoxUpBoxPoint);
        BoxPoint curFloorMarkBoxDonwBoxPoint = new BoxPoint()
        {
            Point = curFloorMarkBoxDonwPoint,
            PositionType = DirectionType.Donw
        };
        boxPoints.Add(curFloorMarkBoxDonwBoxPoint);
        BoxPoint curFloorMarkBoxLeftBoxPoint = new BoxPoint()
        {
            Point = curFloorMarkBoxLeftPoint,
            PositionType = DirectionType.Left
        };
        boxPoints.Add(curFloorMarkBoxLeftBoxPoint);
        BoxPoint curFloorMarkBoxRightBoxPoint = new BoxPoint()
        {
            Point = curFloorMarkBoxRightPoint,
            PositionType = DirectionType.Right
        };
        boxPoints.Add(curFloorMarkBoxRightBoxPoint);
        
        return boxPoints;
    }
    #endregion
    #endregion

    #region 更新函数实现体
    /// <summary>
    /// 更新地标数据
    /// </summary>
    /// <param name="length">长</param>
    /// <param name="width">宽</param>
    /// <param name="height">高</param>
    public void updateRoomFloorMark(int length, int width, int height)
    {
        // Sends the new size (engine units) to the engine and, on success, resizes the floor
        // mark's views. Nothing happens when curTapObj is null, and curfloorMark must be the
        // selected mark.
        Specification3 spec = new Specification3()
        {
            Length = length,
            Width = width,
            Height = height
        };
        if (curTapObj!=null)
        {
            if (drawingEnginee.UpdateRoomFloorMark(curfloorMark,spec).IsSuccess)
            {
                if (ShareMethods.is3D)
                {
                    //3d更新
                    float lengthRatio = (float)curfloorMark.Specification.Length / floorMarkDefaultLength;//当前长度比例
                    float heightRatio = (float)curfloorMark.Specification.Height / floorMarkDefaultHeight;//高
                    float widthRatio = (float)curfloorMark.Specification.Width / floorMarkDefaultWidth;//宽

                    //修改对应3DGObj数据
                    GameObject curFloorMark_3D = GameObject.Find(curfloorMark.GUID + "_3DFloorMark");
                    curFloorMark_3D.transform.localScale = new Vector3(lengthRatio, heightRatio, widthRatio);

                    GameObject gObj3D = curFloorMark_3D.GetSubGameObjectBySubName("FloorMakr_3DPrefab");

                    GameObject gObj2D = null;

                    gObj2D = GameObject.Find(gObj3D.GetComponent<FloorMarkData>().myRoomFloorMark.GUID);
                    if (gObj2D != null)
                    {
                        gObj2D.GetComponent<BoxCollider>().size = new Vector3((float)curfloorMark.Specification.Length, (float)curfloorMark.Specification.Width);
                        UIWidget tempg2DWidget = gObj2D.GetComponent<UISprite>().GetComponent<UIWidget>();
                        tempg2DWidget.width = curfloorMark.Specification.Length;
                        tempg2DWidget.height = curfloorMark.Specification.Width;
                        int tempLength = curfloorMark.Specification.Length;
                        int tempWidth = curfloorMark.Specification.Width;
                        // The outer collider is kept at least 40 by 40 with depth 5, while the
                        // BoxSize child keeps the real size, which is what
                        // getCurMoveFloorMarkBoxPoints measures. For length 30 and width 120 the
                        // collider is 40×120×5 and BoxSize 30×120×0.
                        if (tempLength < 40)
                        {
                            tempLength = 40;
                        }
                        if (tempWidth < 40)
                        {
                            tempWidth = 40;
                        }
                        gObj2D.GetComponent<BoxCollider>().size = new Vector3((float)tempLength, (float)tempWidth, 5);
                        gObj2D.GetSubGameObjectBySubName("BoxSize").GetComponent<BoxCollider>().size = new Vector3((float)curfloorMark.Specification.Length, (float)curfloorMark.Specification.Width, 0);
                        // cur2DDragObj points at the 2D mark only for the call to
                        // displayCurFloorMarkRelatedWall and is set back to null right after.
                        cur2DDragObj = gObj2D;
                        displayCurFloorMarkRelatedWall();
                        cur2DDragObj = null;
                    }
                    // The 3D lines are then cleared and redrawn from the resized 3D object.
                    my3DfloorMarkWallDisplay();
                    disolayCur3DFloorMarkRelatedFloor(curFloorMark_3D);
                }
                else
                {
                    //2D更新                   
                    curTapObj.GetComponent<BoxCollider>().size = new Vector3((float)curfloorMark.Specification.Length, (float)curfloorMark.Specification.Width);
                UIWidget tempWidget = curTapObj.GetComponent<UISprite>().GetComponent<UIWidget>();
                tempWidget.width = curfloorMark.Specification.Length;
                tempWidget.height = curfloorMark.Specification.Width;
                    int tempLength = curfloorMark.Specification.Length;
                    int tempWidth = curfloorMark.Specification.Width;
                    if (tempLength < 40)
                    {
                        tempLength = 40;
                    }
                    if (tempWidth < 40)
                    {
                        tempWidth = 40;
                    }
                    curTapObj.GetComponent<BoxCollider>().size = new Vector3((float)tempLength, (float)tempWidth, 5);
                    curTapObj.GetSubGameObjectBySubName("BoxSize").GetComponent<BoxCollider>().size = new Vector3((float)curfloorMark.Specification.Length, (float)curfloorMark.Specification.Width, 0);
                    displayCurFloorMarkRelatedWall();

                }
            }
            
        }
    }
    /// <summary>
    /// 删除地标
    /// </summary>
    public void deleteRoomFloorMark()
    {
        // curTapObj is the object in the current view; the other view's object is looked up by
        // GUID, under accurateDraw2DParent for 2D and by global name for 3D.
        GameObject curFloorMark_3D = null;
        GameObject curFloorMark_2D = null;
        if (ShareMethods.is3D)
        {
            curFloorMark_3D = curTapObj;
            curFloorMark_2D = ShareMethods.GetSubGameObjectBySubName(accurateDraw2DParent, curfloorMark.GUID);
        }
        else
        {
            curFloorMark_3D = GameObject.Find(curfloorMark.GUID + "_3DFloorMark");
            curFloorMark_2D = curTapObj;
        }

        // Scene objects and render records are removed only after the engine delete succeeds; an
        // object not found in either view is skipped.
        if (drawingEnginee.DeleteRoomFloorMark(curfloorMark).IsSuccess)
        {
            if (curFloorMark_2D != null)
            {
                Destroy(curFloorMark_2D);
                RemoveHasRender(curfloorMark.GUID);
            }
            if (curFloorMark_3D != null)
            {
                Destroy(curFloorMark_3D);
                RemoveHasRender3D(curfloorMark.GUID);
            }
            // Both displays are reset and every selection field is cleared, so later calls cannot
            // rely on curfloorMark after a delete.
            my3DfloorMarkWallDisplay();
            my2DfloorMarkWallDisplay();
            curTapObj = null;
            cur2DDragObj = null;
            curfloorMark = null;
        }
    }

    /// <summary>
    /// Deletes the comment held by the CommentData on DrawRoomScript.drawRoomScript.ontapGObj,
    /// which must carry that component. After the engine succeeds it drops the 3D render record and
    /// destroys the 2D input, anchor and line objects found by GUID plus suffix; nothing changes if
    /// no comment is held or the engine fails.
    /// </summary>
    public void deleteRoomComment()
    {
        Comment curComment=null;
        if (DrawRoomScript.drawRoomScript.ontapGObj.GetComponent<CommentData>().myComment != null)
        {
            curComment = DrawRoomScript.drawRoomScript.ontapGObj.GetComponent<CommentData>().myComment;
        }
        if (curComment != null)
        {
            if (drawingEnginee.DeleteComment(curComment).IsSuccess)
            {
                RemoveHasRender3D(curComment.GUID);
                GameObject comment2DInput = GameObject.Find(curComment.GUID + "_2DInput");
                GameObject comment2DAnchor = GameObject.Find(curComment.GUID + "_2DAnchor");
                GameObject curComment2DBiaoZhuLine = GameObject.Find(curComment.GUID + "_2DBiaoZhuLine");
                Destroy(comment2DInput);
                Destroy(comment2DAnchor);
                Destroy(curComment2DBiaoZhuLine);
            }
        }
    }
    /// <summary>
    /// 更新大梁数据
    /// </summary>
    public void updateBeam3DSizeAndMarginFloor(int length, int width, int height, int marginfloor)
    {
        // Runs only with curTapObj set; curBeam must be the selected beam and curTapObj its 3D
        // object, since that object is rescaled and moved.
        Specification3 spec = new Specification3()
        {
            Length = length,
            Width = width,
            Height = height
        };
        if (curTapObj != null)
        {
            // The new position keeps x and z and puts y at marginfloor + height, so marginfloor
            // 240 and height 30 send y 270 to the engine.
            Vector3 curVector3 = new Vector3(curBeam.Position.x, marginfloor + height, curBeam.Position.z);
            if (drawingEnginee.UpdateBeam(curBeam, spec, curVector3).IsSuccess)
            {
                //3d更新
                float lengthRatio = (float)length / floorMarkDefaultLength;//当前长度比例
                float heightRatio = (float)height / floorMarkDefaultHeight;//高
                float widthRatio = (float)width / floorMarkDefaultWidth;//宽
                                                                        
                    curTapObj.transform.localScale= new Vector3(lengthRatio, heightRatio, widthRatio);
                    curTapObj.transform.localPosition = curBeam.Position/ShareMethods.exceptNum;
            }
        }
    }
    /// <summary>
    /// 更新墙标3DWallMark数据
    /// </summary>
    public void updateWallMark3DSizeAndMarginFloor(GameObject OBJ3D, int length, int width, int height, int marginfloor)
    {
        Specification3 spec = new Specification3()
        {
            Length = length,
            Width = width,
            Height = height
        };
        if (OBJ3D != null)
        {
            Vector3 curVector3;
            // The room height from the wall's RoomDto is in scene units; the multiplications by
            // 100 below convert it to engine units.
            RoomDto curroom = ShareMethods.GetRoomDtoDataByGUID(curWallMark.Wall.Room.GUID);
            if (curWallMark.WallMarkType == WallMarkType.WallBeam)
            {
                // A WallBeam ignores the height argument and spans from marginfloor up to the
                // ceiling. Example: room height 2.8 and marginfloor 250 give (2.8 - 2.5) * 100 =
                // 30, so spec.Height is 30 and centre y is 280 - 15 = 265; spec.Height / 2 is
                // integer division, so an odd height drops half a unit.
                float tempheight = (ShareMethods.returnRoomHeight(curroom) - marginfloor / 100f) * 100;
                spec.Height = Mathf.RoundToInt(tempheight);
                curVector3 = new Vector3(curWallMark.Position.x, ShareMethods.returnRoomHeight(curroom) * 100f - spec.Height / 2, curWallMark.Position.z);
            }
            else if (curWallMark.WallMarkType == WallMarkType.WallColumn || curWallMark.WallMarkType == WallMarkType.Flue)
            {
                // Columns and flues stand on the floor with their centre at height / 2, also
                // integer division (height 275 gives 137).
                curVector3 = new Vector3(curWallMark.Position.x, height / 2, curWallMark.Position.z);
            }
            else
            {
                // Other wall marks keep their current position and change only in size.
                curVector3 = curWallMark.Position;
            }
            ManagerWallMarkResult result = drawingEnginee.UpdateWallMark(curWallMark, spec, curVector3);
            if (result.IsSuccess)
            {
                //3d更新
                float lengthRatio = (float)length / wallMarkDefaultLength;//当前长度比例
                // The height ratio is read from curWallMark.Specification after the update, not
                // from the height argument.
                float heightRatio = (float)curWallMark.Specification.Height / wallMarkDefaultHeight;//高
                float widthRatio = width / wallMarkDefaultWidth;//宽
                OBJ3D.transform.localScale = new Vector3(lengthRatio, heightRatio, widthRatio);

                // Position is taken from the engine's result mark, divided by exceptNum, before
                // the lines are cleared and redrawn for the new size.
                OBJ3D.transform.localPosition = result.AffactedWallMark.Position /ShareMethods.exceptNum;

                my3DfloorMarkWallDisplay();
                displayCur3DWallMarkRelatedWall(OBJ3D);
            }
        }
    }



    #endregion
}
