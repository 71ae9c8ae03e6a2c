/*
 * Turns the CAD drawing under DrawRoomScript's CADParentGObj into the shared room model. Two-point
 * LineRenderers on layers ending in "wall" or "墙" become candidate wall segments. Direct children
 * named "insert_…" on layers ending in "window" become door or window blocks. The coroutine
 * createCyleLixData runs the whole job and waits for end of frame between stages: it hides unused
 * layers, fits the view when no wall layer exists, pairs nearby wall lines into walls through
 * checkTwoLine, turns each block into a short wall through createDoorWinWall, then hands the model
 * to DrawHouseV2SenseController and DORBERIX for point merging and closing. The helpers edit
 * either the Athena layout or ShareMethods.currentProgramData in place, so each pass sees what the
 * earlier ones left, and door and window products are looked up by three fixed IDs before
 * createDoorWinData attaches them to walls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Newtonsoft.Json;

/// <summary>
/// One candidate wall segment found in a wall layer. guid is also its key in the working
/// dictionary, and linerender is the renderer it was read from. p1 and p2 are the renderer's two
/// positions plus its parent's localPosition, still at drawing scale; they are divided by 10 only
/// when segments are paired.
/// </summary>
public class MyLineRenderData
{
    public string guid = string.Empty;
    public LineRenderer linerender = null;
    public Vector2 p1 = Vector2.zero;
    public Vector2 p2 = Vector2.zero;
}

/// <summary>
/// Scene component whose static instance gives other code access to the CAD import coroutine. The
/// coroutine and its helpers keep no state between runs apart from the three product ID fields.
/// Everything they produce goes into ShareMethods.currentProgramData and the Athena layout of
/// DrawHouseV2SenseController.
/// </summary>
public class DXFToCyleLix : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it holds whichever instance awoke last. It stays null until some instance
    /// has awoken.
    /// </summary>
    public static DXFToCyleLix dxfToCyleLix;

    private void Awake()
    {
        dxfToCyleLix = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    //在canvas(2d画布)里,添加仙云的户型
    public IEnumerator createCyleLixData()
    {
        yield return new WaitForEndOfFrame();
        // Keys are fresh GUIDs and never collide. Duplicate segments are therefore filtered by
        // geometry in the loop below, not by key.
        Dictionary<string, MyLineRenderData> myDatas = new Dictionary<string, MyLineRenderData>();
        // Maps a fresh GUID to each "insert_" block found under a window layer. The door and
        // window pass later reads from it.
        Dictionary<string, GameObject> doorWinDatas = new Dictionary<string, GameObject>();

        // Becomes true only when at least one direct child layer name ends in "wall" or "墙". When
        // it stays false, the fallback below shows every layer again and fits the view to the
        // GoView bounds instead.
        bool hasWall = false;
        for (int i = 0; i < DrawRoomScript.drawRoomScript.CADParentGObj.gameObject.transform.childCount; i++)
        {
            GameObject curGObj = DrawRoomScript.drawRoomScript.CADParentGObj.gameObject.transform.GetChild(i).gameObject;
            // The suffix test is case-insensitive through ToLower. Both "Wall" and "OuterWALL"
            // match, but a layer merely containing "wall" in the middle does not.
            if (curGObj.name.ToLower().EndsWith("wall") || curGObj.name.ToLower().EndsWith("墙"))
            {
                // GetComponentsInChildren searches the whole subtree of the layer, so renderers
                // nested at any depth are collected.
                LineRenderer[] curChildLineRenders = curGObj.GetComponentsInChildren<LineRenderer>();
                for (int j = 0; j < curChildLineRenders.Length; j++)
                {
                    LineRenderer curChildLineRender = curChildLineRenders[j];

                    // Only straight two-point renderers count as wall segments. Polylines with
                    // three or more positions and empty renderers are skipped entirely.
                    if (curChildLineRender.positionCount == 2)
                    {
                        Vector3 p1 = curChildLineRender.GetPosition(0);
                        Vector3 p2 = curChildLineRender.GetPosition(1);

                        bool isAddMyDatas = true;
                        // A new segment is dropped only when both of its endpoints pass
                        // CheckPointInSegment against one segment kept earlier. The result depends
                        // on order: a short piece seen before a longer line covering it stays in,
                        // and the longer line is added as well.
                        foreach (string key in myDatas.Keys)
                        {
                            MyLineRenderData myData = myDatas[key];

                            // The endpoints are shifted by the renderer's own parent
                            // localPosition, the same offset stored in p1 and p2. This puts new
                            // and stored points in one space before they are compared.
                            bool is1 = DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(myData.p1, myData.p2, (Vector2)p1 + (Vector2)curChildLineRender.transform.parent.localPosition);
                            bool is2 = DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(myData.p1, myData.p2, (Vector2)p2 + (Vector2)curChildLineRender.transform.parent.localPosition);
                            if ((is1 && is2))
                            {
                                isAddMyDatas = false;
                                break;
                            }
                        }
                        // Length is measured on the raw positions; the shared parent offset does
                        // not change it. A segment of 399 is discarded and one of 400 is kept. 400
                        // becomes 40 after the later division by 10, the same as the 40-unit limit
                        // used by the merge passes.
                        if (isAddMyDatas && Vector3.Distance(p1, p2) >= 400)
                        {
                            string guid = System.Guid.NewGuid().ToString();
                            MyLineRenderData newMyData = new MyLineRenderData();
                            newMyData.guid = guid;
                            newMyData.linerender = curChildLineRender;
                            newMyData.p1 = (Vector2)p1 + (Vector2)curChildLineRender.transform.parent.localPosition;
                            newMyData.p2 = (Vector2)p2 + (Vector2)curChildLineRender.transform.parent.localPosition;
                            myDatas.Add(guid, newMyData);
                        }
                    }
                }
            }
            else if (curGObj.name.ToLower().EndsWith("window"))
            {
                for (int j = 0; j < curGObj.transform.childCount; j++)
                {
                    GameObject curDoorWinGObj = curGObj.transform.GetChild(j).gameObject;

                    if (curDoorWinGObj.name.ToLower().StartsWith("insert_"))
                    {
                        string guid = System.Guid.NewGuid().ToString();
                        doorWinDatas.Add(guid, curDoorWinGObj);
                    }
                }
            }

            //隐藏除了text，墙体，门窗外的图元
            if (curGObj.name.ToLower().EndsWith("text")
                || curGObj.name.ToLower().EndsWith("window")
                || curGObj.name.ToLower().EndsWith("wall")
                || curGObj.name.ToLower().EndsWith("墙"))
            {
                // Layers ending in "text", "window", "wall" or "墙" stay visible. Only the wall
                // suffixes set hasWall, so a drawing with only windows still takes the fallback
                // path.
                if (curGObj.name.ToLower().EndsWith("wall") || curGObj.name.ToLower().EndsWith("墙"))
                {
                    hasWall = true;
                }
            }
            else
            {
                // Every other layer is deactivated. The fallback below turns them all back on when
                // no wall layer was found.
                curGObj.SetActive(false);
            }
        }

        // No wall layer means the drawing is shown as it is and only fitted to the screen. The
        // later stages still run, but with no wall segments to pair.
        if (!hasWall)
        {
            for (int i = 0; i < DrawRoomScript.drawRoomScript.CADParentGObj.gameObject.transform.childCount; i++)
            {
                GameObject curGObj = DrawRoomScript.drawRoomScript.CADParentGObj.gameObject.transform.GetChild(i).gameObject;
                curGObj.SetActive(true);
            }

            GoView curGoView = DrawRoomScript.drawRoomScript.CADParentGObj.GetComponent<GoView>();
            if (curGoView != null)
            {
                float curMinX = curGoView.MinX;
                float curMaxX = curGoView.MaxX;

                float curMinY = curGoView.MinY;
                float curMaxY = curGoView.MaxY;

                // Width and height come from the GoView bounds divided by 10. Abs keeps them
                // positive even if Min and Max are swapped.
                float curWidth = Mathf.Abs(curMaxX / 10f - curMinX / 10f);
                float curheight = Mathf.Abs(curMaxY / 10f - curMinY / 10f);

                float curScaleSize = 1;
                // The larger dimension decides the scale, and deviation is half the screen size.
                // The plan's longer side therefore maps onto half the screen. Example:
                // Screen.width 1920 and MinX 0, MaxX 12000 give curWidth 1200, deviation 960 and
                // scale 960/1200 = 0.8.
                if (curWidth > curheight)
                {
                    float deviation = 0;
                    if (ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.Windows)
                    {
                        deviation = Screen.width * 0.5f;
                    }
                    else
                    {
                        deviation = Screen.width * 0.5f;
                    }

                    curScaleSize = (Screen.width - deviation) / curWidth;
                }
                else
                {
                    float deviation = 0;
                    if (ShareMethods.curDeviceType == MyDeviceType.iPad || ShareMethods.curDeviceType == MyDeviceType.Windows)
                    {
                        deviation = Screen.height * 0.5f;
                    }
                    else
                    {
                        deviation = Screen.height * 0.5f;
                    }

                    curScaleSize = (Screen.height - deviation) / curheight;
                }
                // Only a lower bound applies; a very small drawing can produce any larger scale. A
                // scale below PlatformDefaultValue.minScaleSize is raised to that value.
                if (curScaleSize < PlatformDefaultValue.minScaleSize)
                {
                    curScaleSize = PlatformDefaultValue.minScaleSize;
                }

                //方法居中户型
                Vector3 v3 = new Vector3(-(curMaxX / 100 - curMinX / 100) / 2, (curMaxY / 100 - curMinY / 100) / 2, GlobalObject.houseAnchor.transform.localPosition.z);
                // The anchor is placed from the bounds divided by 100: x at minus half the span
                // and y at plus half the span. Only the spans are used, not MinX and MinY
                // themselves, and z keeps its old value. Example: an X span of 12000 gives x =
                // -60.
                GlobalObject.houseAnchor.transform.localPosition = v3;
                //调整到拍下大小
                GlobalObject.houseAnchor.transform.localScale = new Vector3(curScaleSize, curScaleSize, curScaleSize);


                // Stores the chosen scale on DrawRoomScript so other code can read the same value.
                DrawRoomScript.drawRoomScript.curScaleSize = curScaleSize;
            }
        }

        //线独立   文字独立   或者一段一段   找墙体   画出来 的小墙 判断xy点 柔和重叠 重叠-》吞噬 
        //必须有交点     塞子  并且塞子不能重合

        //判断是否相交
        List<string> mergeWallguid = new List<string>();
        // Receives the intersection output of GetIntersections during pairing.
        Vector2 tempV2 = Vector2.zero;
        // Pairs wall segments. Once a segment is recorded in mergeWallguid it is skipped both as
        // the outer and as the inner segment, so each segment joins at most one pair. The inner
        // loop also stops at the first pair found. The walls themselves are written by
        // checkTwoLine as a side effect.
        foreach (string curWallKey in myDatas.Keys)
        {
            if (mergeWallguid.Contains(curWallKey))
            {
                continue;
            }

            MyLineRenderData tempWallData = myDatas[curWallKey];
            // Segments are divided by 10 here, into the unit that all later distances (5, 40,
            // thickness) are measured in. Assigning to Vector3 leaves z at 0.
            Vector3 curWallP1 = tempWallData.p1 / 10f;
            Vector3 curWallP2 = tempWallData.p2 / 10f;
            foreach (string childWallKey in myDatas.Keys)
            {
                if (mergeWallguid.Contains(childWallKey))
                {
                    continue;
                }

                if (curWallKey == childWallKey)
                {
                    continue;
                }


                MyLineRenderData childWallData = myDatas[childWallKey];
                Vector3 childWallP1 = childWallData.p1 / 10f;
                Vector3 childWallP2 = childWallData.p2 / 10f;

                //判断碰撞看：垂直点+ 相交
                DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(curWallP1, curWallP2, Vector2.MoveTowards(childWallP1, childWallP2, Vector2.Distance(childWallP1, childWallP2) / 2), out bool isInside);
                DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(childWallP1, childWallP2, Vector2.MoveTowards(curWallP1, curWallP2, Vector2.Distance(curWallP1, curWallP2) / 2), out bool isInside2);

                // A pair is considered only when GetIntersections returns 0 for the two segments
                // and both midpoint tests pass.
                if (DrawRoomScript.drawRoomScript.shareMathD.GetIntersections(curWallP1, curWallP2, childWallP1, childWallP2, out tempV2) == 0 && isInside && isInside2)
                {
                    // checkTwoLine is tried with the current segment as line1 and, if that adds no
                    // wall, again with the roles swapped. A successful call has already added two
                    // points and one wall to currentProgramData before it returns true.
                    if (checkTwoLine(curWallP1, curWallP2, childWallP1, childWallP2))
                    {
                        mergeWallguid.Add(curWallKey);
                        mergeWallguid.Add(childWallKey);
                        break;
                    }
                    else if (checkTwoLine(childWallP1, childWallP2, curWallP1, curWallP2))
                    {
                        mergeWallguid.Add(curWallKey);
                        mergeWallguid.Add(childWallKey);
                        break;
                    }
                }
            }
        }

        //取出门窗数据
        List<CreateDoorWinDto> tempDoorWin = new List<CreateDoorWinDto>();
        // For each block, collects the bounding box of all its child LineRenderer positions,
        // divided by 10 and in the block's local space. The box is then moved by the insertion
        // point, rotated, and reduced to one short wall plus a door or window record.
        foreach (string doorWinKey in doorWinDatas.Keys)
        {
            GameObject doorWinGObj = doorWinDatas[doorWinKey];
            float minX = 0;
            float minY = 0;

            float maxX = 0;
            float maxY = 0;

            CAD_DoorWinHoleType type = CAD_DoorWinHoleType.win;
            // The block's localPosition divided by 10 is its insertion point. It is the pivot for
            // the rotation and the centre for createDoorWinWall.
            Vector2 doorWinV2 = doorWinGObj.transform.localPosition / 10f;
            for (int i = 0; i < doorWinGObj.transform.childCount; i++)
            {
                // Any direct child whose name starts with "goarc" makes the block a door.
                // Otherwise it starts as a window and may become TuiLaMen after the line count
                // test below.
                if (doorWinGObj.transform.GetChild(i).gameObject.name.ToLower().StartsWith("goarc"))
                {
                    type = CAD_DoorWinHoleType.door;
                    break;
                }
            }

            // The box is seeded from the first non-empty renderer. If no child has any positions,
            // all four bounds stay 0, and after the shift both corners sit on the insertion point.
            bool isAssign = true;
            for (int i = 0; i < doorWinGObj.transform.childCount; i++)
            {
                GameObject curDoorWinLineGObj = doorWinGObj.transform.GetChild(i).gameObject;
                LineRenderer curDoorWinLineRenderer = curDoorWinLineGObj.GetComponent<LineRenderer>();

                // Only one renderer per direct child is read: the child's own, or failing that,
                // the first one found in its subtree.
                if (curDoorWinLineRenderer == null)
                {
                    curDoorWinLineRenderer = curDoorWinLineGObj.GetComponentInChildren<LineRenderer>();
                }

                if (curDoorWinLineRenderer != null)
                {
                    if (curDoorWinLineRenderer.positionCount == 0)
                    {
                        continue;
                    }

                    if (isAssign)
                    {
                        isAssign = false;
                        Vector3 tempP = curDoorWinLineRenderer.GetPosition(0) / 10f;
                        minX = tempP.x;
                        minY = tempP.y;

                        maxX = tempP.x;
                        maxY = tempP.y;
                    }

                    for (int j = 0; j < curDoorWinLineRenderer.positionCount; j++)
                    {
                        Vector3 curP = curDoorWinLineRenderer.GetPosition(j) / 10f;
                        if (minX > curP.x)
                        {
                            minX = curP.x;
                        }

                        if (minY > curP.y)
                        {
                            minY = curP.y;
                        }

                        if (maxX < curP.x)
                        {
                            maxX = curP.x;
                        }

                        if (maxY < curP.y)
                        {
                            maxY = curP.y;
                        }
                    }
                }
            }
            // The box is still unrotated here and is only translated by the insertion point. The
            // rotation about that point follows.
            maxX = doorWinV2.x + maxX;
            minX = doorWinV2.x + minX;

            maxY = doorWinV2.y + maxY;
            minY = doorWinV2.y + minY;

            // The block's local z rotation in degrees. GetPointByAngle turns both box corners
            // about the insertion point by this angle.
            float z = doorWinGObj.transform.transform.localRotation.eulerAngles.z;

            Vector2 point1 = new Vector2(minX, minY);
            Vector2 point2 = new Vector2(maxX, maxY);

            point1 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(doorWinV2, point1, z);
            point2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(doorWinV2, point2, z);


            Vector2 doorWinGObjPoint1 = Vector2.zero, doorWinGObjPoint2 = Vector2.zero;
            bool isDoor = false;
            if (type == CAD_DoorWinHoleType.door)
            {
                isDoor = true;
            }
            float thickness = ShareMethods.lineWidth;
            // The corner nearer the insertion point becomes the first argument. The other two
            // arguments are built by swapping x and y between the two rotated corners. For doors
            // the thickness output stays at lineWidth.
            if (Vector2.Distance(point1, doorWinV2) > Vector2.Distance(point2, doorWinV2))
            {
                createDoorWinWall(point2, new Vector2(point2.x, point1.y), new Vector2(point1.x, point2.y), doorWinV2, isDoor, out thickness, out doorWinGObjPoint1, out doorWinGObjPoint2);
            }
            else
            {
                createDoorWinWall(point1, new Vector2(point1.x, point2.y), new Vector2(point2.x, point1.y), doorWinV2, isDoor, out thickness, out doorWinGObjPoint1, out doorWinGObjPoint2);
            }

            // Thickness never falls below ShareMethods.lineWidth. A window whose computed
            // half-depth is smaller gets lineWidth instead.
            if (thickness < ShareMethods.lineWidth)
            {
                thickness = ShareMethods.lineWidth;
            }

            // Two points and a wall for the opening go into currentProgramData straight away. The
            // point merging and cleanup passes treat them like any other wall.
            RoomPointDto roomPointDto = new RoomPointDto();
            roomPointDto.gUID = System.Guid.NewGuid().ToString();
            roomPointDto.x = doorWinGObjPoint1.x;
            roomPointDto.y = doorWinGObjPoint1.y;
            ShareMethods.currentProgramData.PointList.Add(roomPointDto);

            RoomPointDto roomPointDto2 = new RoomPointDto();
            roomPointDto2.gUID = System.Guid.NewGuid().ToString();
            roomPointDto2.x = doorWinGObjPoint2.x;
            roomPointDto2.y = doorWinGObjPoint2.y;
            ShareMethods.currentProgramData.PointList.Add(roomPointDto2);

            RoomWallDto roomWallDto = new RoomWallDto() { gUID = System.Guid.NewGuid().ToString(), BeginPointGUID = roomPointDto.gUID, EndPointGUID = roomPointDto2.gUID, DeleteStatus = 0, thickness = thickness };
            ShareMethods.currentProgramData.WallList.Add(roomWallDto);

            //判断是窗还是推拉门
            if (type != CAD_DoorWinHoleType.door)//win
            {
                // Length of the wall just created for the opening. A window's frame lines are
                // expected to be close to this length.
                float curDoorWinGObjLenth = Vector2.Distance(doorWinGObjPoint1, doorWinGObjPoint2);
                int curWinCount = 0;
                //如果线渲染的个数=2  认可是窗
                for (int i = 0; i < doorWinGObj.transform.childCount; i++)
                {
                    // Repeats the renderer lookup used for the bounding box, but this time counts
                    // straight two-point lines.
                    GameObject curDoorWinLineGObj = doorWinGObj.transform.GetChild(i).gameObject;
                    LineRenderer curDoorWinLineRenderer = curDoorWinLineGObj.GetComponent<LineRenderer>();

                    if (curDoorWinLineRenderer == null)
                    {
                        curDoorWinLineRenderer = curDoorWinLineGObj.GetComponentInChildren<LineRenderer>();
                    }

                    if (curDoorWinLineRenderer != null)
                    {
                        if (curDoorWinLineRenderer.positionCount == 0)
                        {
                            continue;
                        }

                        if (curDoorWinLineRenderer.positionCount == 2)
                        {
                            Vector3 pStart = curDoorWinLineRenderer.GetPosition(0) / 10f;
                            Vector3 pEnd = curDoorWinLineRenderer.GetPosition(1) / 10f;
                            float l = Vector2.Distance(pStart, pEnd);
                            // A line counts when its scaled length is at most the opening length
                            // and less than 5 shorter. Example: with an opening of 120, a line of
                            // 117 counts, while 114 and 121 do not.
                            if ((curDoorWinGObjLenth >= l) && (curDoorWinGObjLenth - l < 5))
                            {
                                //认为是窗
                                curWinCount++;
                            }
                        }
                    }
                }

                // Two or more matching lines keep the block a window; fewer make it a TuiLaMen.
                // Blocks already typed as doors never reach this test.
                if (curWinCount >= 2)
                {
                    type = CAD_DoorWinHoleType.win;
                }
                else
                {
                    type = CAD_DoorWinHoleType.TuiLaMen;
                }
            }

            // The record carries its own GUID, which becomes the door or window GUID in
            // createDoorWinData. It also keeps the source block, which is needed later to read the
            // door arc.
            CreateDoorWinDto curCreateDoorWinDto = new CreateDoorWinDto();
            curCreateDoorWinDto.guid = System.Guid.NewGuid().ToString();
            curCreateDoorWinDto.doorWinGObj = doorWinGObj;
            curCreateDoorWinDto.type = type;

            // point is the midpoint of the opening's wall and length is its full length.
            // createDoorWinData uses them to find a host wall and to size the product.
            curCreateDoorWinDto.point = Vector2.MoveTowards(doorWinGObjPoint1, doorWinGObjPoint2, Vector2.Distance(doorWinGObjPoint1, doorWinGObjPoint2) / 2);
            curCreateDoorWinDto.length = Vector2.Distance(doorWinGObjPoint1, doorWinGObjPoint2);
            tempDoorWin.Add(curCreateDoorWinDto);
        }

        //goto3d
        yield return new WaitForEndOfFrame();

        //AthenaWall
        DrawHouseV2SenseController.Instance.CreateAthenaRoomByRoomDto();
        //xy重合的 合并
        DORBERIX.DrawRoom.PointToPoint(5);
        //闭合
        DORBERIX.DrawRect.WallToWall();
        // The call above rebuilds the Athena layout from currentProgramData, so the DORBERIX
        // passes work on the walls from checkTwoLine and from the openings. ClearOnePoint runs
        // after PointToPoint and WallToWall.
        DORBERIX.DrawRect.ClearOnePoint();

        //清瞄点线
        yield return new WaitForEndOfFrame();

        // These three passes edit the Athena layout directly, in this order. The first two each
        // end with PointToPoint(5) and ClearOnePoint. A final PointToPoint(8) then runs with the
        // larger argument.
        mergeTwoWallInLinePoint();
        mergeOnePoint();
        mergeOnePointVerticleLine();
        DORBERIX.DrawRoom.PointToPoint(8);

        //RoomDto
        yield return new WaitForEndOfFrame();
        // Converts the cleaned Athena layout back into room DTOs. The three DTO passes below then
        // work on currentProgramData.
        DrawHouseV2SenseController.Instance.CreateRoomDtoByAthenaRoom(false);

        //删除重复墙体
        deleteOverlapWall();
        //删除线中间的点
        deleteLineMiddlePoint();
        //连接相邻的墙体端点
        connectAdjacentPoint();

        // deleteOverlapWall and deleteLineMiddlePoint only set DeleteStatus, so marked or null
        // walls are removed here. Walking backwards keeps RemoveAt from shifting items that have
        // not been visited yet.
        for (int i = ShareMethods.currentProgramData.WallList.Count - 1; i >= 0; i--)
        {
            RoomWallDto temRoomWallDto = ShareMethods.currentProgramData.WallList[i];
            if (temRoomWallDto == null || temRoomWallDto.DeleteStatus == 1)
            {
                ShareMethods.currentProgramData.WallList.RemoveAt(i);
            }
        }

        // The same backwards compaction for points, dropping nulls and points marked deleted.
        for (int i = ShareMethods.currentProgramData.PointList.Count - 1; i >= 0; i--)
        {
            RoomPointDto temRoomPointDto = ShareMethods.currentProgramData.PointList[i];
            if (temRoomPointDto == null || temRoomPointDto.DeleteStatus == 1)
            {
                ShareMethods.currentProgramData.PointList.RemoveAt(i);
            }
        }

        yield return new WaitForEndOfFrame();
        // Rebuilds the Athena layout from the compacted DTOs, then creates the 2D points and walls
        // and centres the house for 3D.
        DrawHouseV2SenseController.Instance.CreateAthenaRoomByRoomDto();
        Create2DRoomGObjScript.create2DAllPointAndWall(true);
        ShareMethods.Goto3DSetHouseCenterPoint(null);

        //创建门窗数据
        yield return new WaitForEndOfFrame();
        // Starts with all three product IDs and removes each one already available locally with a
        // non-empty ID. Only products that are missing are requested from the service.
        List<string> ids = new List<string>() { doorID, tuiLaMenID, winID };
        Dictionary<string, Products> curTempDictPro = CSencesController.Instance.fnGetProductsByIDs(ids);
        if (curTempDictPro.ContainsKey(doorID) && !string.IsNullOrEmpty(curTempDictPro[doorID].ID))
        {
            ids.Remove(doorID);
        }
        if (curTempDictPro.ContainsKey(tuiLaMenID) && !string.IsNullOrEmpty(curTempDictPro[tuiLaMenID].ID))
        {
            ids.Remove(tuiLaMenID);
        }
        if (curTempDictPro.ContainsKey(winID) && !string.IsNullOrEmpty(curTempDictPro[winID].ID))
        {
            ids.Remove(winID);
        }

        if (ids.Count > 0)
        {
            // The coroutine does not wait for this callback, so the closing yield and UI calls
            // below do not depend on it. Openings are created only when the response succeeds with
            // at least one product. The error handler does nothing, so a failed request leaves the
            // openings without products.
            UnityToService.unityToService.GetProductDetailsService(ids, ZFTools.GetCustomerID(),
                   delegate (string str, string userInfoStr)
                   {

                       // The response string is parsed with Newtonsoft.Json before its success
                       // flag and product list are checked.
                       var curGetProductDetailsResponseData = JsonConvert.DeserializeObject<GetProductDetailsResponseData>(str);
                       if (curGetProductDetailsResponseData != null && curGetProductDetailsResponseData.IsOperationSuccess && curGetProductDetailsResponseData.Result != null && curGetProductDetailsResponseData.Result.Products != null && curGetProductDetailsResponseData.Result.Products.Count > 0)
                       {
                           // Products are stored in PCDatabase before createDoorWinData runs. That
                           // method fetches them again through CSencesController by the same IDs.
                           PCDatabase.pcDatabase.insertProductByServiceResponseDatas(curGetProductDetailsResponseData.Result.Products, false);
                           Debug.Log("ids.Count > 0 222 time 10 = " + ShareMethods.GetCurTime("HH:mm:ss:fff"));
                           createDoorWinData(tempDoorWin);
                       }
                   },
                   delegate (string str, string userInfoStr)
                   {
                       //获取网路请求数据报错，
                   }, "");
        }
        else
        {
            // All three products were already available, so the openings are created without a
            // request.
            createDoorWinData(tempDoorWin);
        }

        yield return new WaitForEndOfFrame();
        // Refreshes the bottom-right panel buttons and sets the loading state to "0" once the
        // import has run.
        UIBaseManger.GetWindow<RightBottomPanel>().SetButton();
        CUserInterface.fnSetLoading("0");
    }

    /// <summary>
    /// Fixed product IDs for the door, TuiLaMen and window types. They are used both for fetching
    /// and for matching an opening's product when its 2D object is built.
    /// </summary>
    private string doorID = "141934";
    private string tuiLaMenID = "140771";
    private string winID = "141161";
    //创建门窗数据
    private void createDoorWinData(List<CreateDoorWinDto> tempDoorWin)
    {
        // With no openings there is nothing to place, so it returns before building any lookups.
        if (tempDoorWin.Count == 0)
        {
            return;
        }

        // Index of live points by GUID. When a GUID repeats, the first point wins.
        Dictionary<string, RoomPointDto> curPoints = new Dictionary<string, RoomPointDto>();
        foreach (RoomPointDto curPointDto in ShareMethods.currentProgramData.PointList)
        {
            if (curPointDto == null || curPointDto.DeleteStatus == 1)
            {
                continue;
            }

            if (!curPoints.ContainsKey(curPointDto.gUID))
            {
                curPoints.Add(curPointDto.gUID, curPointDto);
            }
        }

        // For each live wall with both endpoints indexed, the outline from GetLineExtendPoint
        // using the wall's thickness. Wall GUIDs must be unique here, because Dictionary.Add
        // throws on a repeat.
        Dictionary<string, Vector2[]> curWallLineExtendPoints = new Dictionary<string, Vector2[]>();
        foreach (RoomWallDto curWallDto in ShareMethods.currentProgramData.WallList)
        {
            if (curWallDto == null || curWallDto.DeleteStatus == 1)
            {
                continue;
            }

            if (curPoints.ContainsKey(curWallDto.BeginPointGUID) && curPoints.ContainsKey(curWallDto.EndPointGUID))
            {
                RoomPointDto p1 = curPoints[curWallDto.BeginPointGUID];
                RoomPointDto p2 = curPoints[curWallDto.EndPointGUID];
                Vector2[] vector2s = DrawRoomScript.drawRoomScript.shareMathD.GetLineExtendPoint(p1.MyV2(), p2.MyV2(), (float)curWallDto.thickness);
                curWallLineExtendPoints.Add(curWallDto.gUID, vector2s);
            }
        }

        // Each product is used only if found with a non-empty ID. A missing product means openings
        // of that type are not attached.
        Products doorPro = null;
        Products tuiLaMenPro = null;
        Products winPro = null;
        List<string> ids = new List<string>() { doorID, tuiLaMenID, winID };
        Dictionary<string, Products> curTempDictPro = CSencesController.Instance.fnGetProductsByIDs(ids);
        if (curTempDictPro.ContainsKey(doorID) && !string.IsNullOrEmpty(curTempDictPro[doorID].ID))
        {
            doorPro = curTempDictPro[doorID];
        }
        if (curTempDictPro.ContainsKey(tuiLaMenID) && !string.IsNullOrEmpty(curTempDictPro[tuiLaMenID].ID))
        {
            tuiLaMenPro = curTempDictPro[tuiLaMenID];
        }
        if (curTempDictPro.ContainsKey(winID) && !string.IsNullOrEmpty(curTempDictPro[winID].ID))
        {
            winPro = curTempDictPro[winID];
        }

        // Each opening is matched to walls in list order. The scan stops at the first wall at
        // least 10 long for which isInPolygonOuterByVecs on that wall's outline returns false for
        // the opening's midpoint.
        foreach (CreateDoorWinDto curCreateDoorWinDto in tempDoorWin)
        {
            foreach (RoomWallDto curWallDto in ShareMethods.currentProgramData.WallList)
            {
                if (curWallDto == null || curWallDto.DeleteStatus == 1)
                {
                    continue;
                }

                if (curWallLineExtendPoints.ContainsKey(curWallDto.gUID) && curPoints.ContainsKey(curWallDto.BeginPointGUID) && curPoints.ContainsKey(curWallDto.EndPointGUID))
                {
                    RoomPointDto p1 = curPoints[curWallDto.BeginPointGUID];
                    RoomPointDto p2 = curPoints[curWallDto.EndPointGUID];
                    Vector2[] vector2s = curWallLineExtendPoints[curWallDto.gUID];

                    float curDistance = Vector2.Distance(p1.MyV2(), p2.MyV2());
                    // Walls shorter than 10 cannot host an opening and are skipped.
                    if (curDistance < 10)
                    {
                        continue;
                    }

                    //判断这个点是否在墙体的线包围体里面
                    if (!ShareMethods.isInPolygonOuterByVecs(vector2s.ToList(), curCreateDoorWinDto.point))
                    {
                        // The break at the end of this block runs even when the product for the
                        // opening's type is missing. Such an opening is then not attached
                        // anywhere, and no later wall is tried.
                        if (curCreateDoorWinDto.type == CAD_DoorWinHoleType.door && doorPro != null && !string.IsNullOrEmpty(doorPro.ID))
                        {
                            if (curWallDto.WallDoorList == null)
                            {
                                curWallDto.WallDoorList = new List<RoomWallDoorDto>();
                            }

                            RoomWallDoorDto curRoomWallDoorDto = new RoomWallDoorDto();
                            curRoomWallDoorDto.isMiniVersion = doorPro.isMiniVersion;
                            curRoomWallDoorDto.RenderCanPassLight = doorPro.RenderCanPassLight;
                            curRoomWallDoorDto.gUID = curCreateDoorWinDto.guid;
                            curRoomWallDoorDto.wallGUID = curWallDto.gUID;
                            curRoomWallDoorDto.name = doorPro.Name;
                            curRoomWallDoorDto.doorProductID = doorPro.ID;
                            // "00" is the default. For doors it is replaced by the value derived
                            // from the arc below.
                            curRoomWallDoorDto.FlipStatus = "00";
                            curRoomWallDoorDto.isGaiaDefault = false;

                            // Size is the smaller of the opening length and the wall length, times
                            // ShareMethods.furnitureScale. Example: opening 90 on a wall of 60
                            // with scale 10 gives 600.
                            double curLength = curDistance > curCreateDoorWinDto.length ? curCreateDoorWinDto.length * ShareMethods.furnitureScale : curDistance * ShareMethods.furnitureScale;

                            // Fallback sizes, replaced by the first model entry when the product
                            // has models.
                            double curWeight = 100;
                            double curHeight = 2300;
                            double defaultlength = 850;
                            double defaultWeight = 100;
                            double defaultheight = 2300;
                            //获得有两个尺寸
                            if (doorPro.ModelList != null && doorPro.ModelList.Count > 0)
                            {
                                curWeight = doorPro.ModelList[0].ProductWeight;
                                curHeight = doorPro.ModelList[0].ProductHeight;

                                defaultlength = doorPro.ModelList[0].Length;
                                defaultWeight = doorPro.ModelList[0].Weight;
                                defaultheight = doorPro.ModelList[0].Height;
                            }

                            // Sizes are stored as "length_weight_height" strings. realSize is
                            // split on '_' when the 2D object is created.
                            curRoomWallDoorDto.realSize = string.Format("{0}_{1}_{2}", curLength, curWeight, curHeight);
                            curRoomWallDoorDto.originalSize = string.Format("{0}_{1}_{2}", defaultlength, defaultWeight, defaultheight);
                            curRoomWallDoorDto.marginFloor = ShareMethods.zeroY;
                            // Distance from the wall's begin point to the opening's midpoint. The
                            // 2D pass uses it to place the object along the wall.
                            curRoomWallDoorDto.distanceFromStart = Vector2.Distance(p1.MyV2(), curCreateDoorWinDto.point);

                            curWallDto.WallDoorList.Add(curRoomWallDoorDto);


                            //flipStatus
                            for (int i = 0; i < curCreateDoorWinDto.doorWinGObj.transform.childCount; i++)
                            {
                                // Only the first direct child whose name starts with "goarc" sets
                                // the flip. The loop breaks after it.
                                GameObject curChildGObj = curCreateDoorWinDto.doorWinGObj.transform.GetChild(i).gameObject;

                                if (curChildGObj.name.ToLower().StartsWith("goarc"))
                                {
                                    Vector2 p1V2 = curCreateDoorWinDto.doorWinGObj.transform.localPosition / 10f;
                                    LineRenderer tempLine = curChildGObj.GetComponent<LineRenderer>();
                                    if (tempLine == null)
                                    {
                                        tempLine = curChildGObj.GetComponentInChildren<LineRenderer>();
                                    }
                                    // The arc's first and last positions are scaled by 10 and
                                    // offset by the insertion point, then rotated by the block's z
                                    // angle like the bounding box was.
                                    Vector2 child1 = new Vector2(tempLine.GetPosition(0).x, tempLine.GetPosition(0).y) / 10f + p1V2;
                                    Vector2 child2 = new Vector2(tempLine.GetPosition(tempLine.positionCount - 1).x, tempLine.GetPosition(tempLine.positionCount - 1).y) / 10f + p1V2;

                                    float rotaionZ = curCreateDoorWinDto.doorWinGObj.transform.transform.localRotation.eulerAngles.z;
                                    child1 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(p1V2, child1, rotaionZ);
                                    child2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(p1V2, child2, rotaionZ);
                                    //以P1为中心，前面算出来的为初始方向，向量*向量

                                    Vector2 wallP1 = p1.MyV2();
                                    // The step is distanceFromStart plus half of curLength/10,
                                    // which is at least the distance to the opening's midpoint.
                                    // Vector2.MoveTowards returns the target when the step reaches
                                    // it, so centerP is that midpoint.
                                    Vector2 centerP = Vector2.MoveTowards(wallP1, curCreateDoorWinDto.point, (float)curRoomWallDoorDto.distanceFromStart + ((float)curLength / 10) / 2);
                                    // Midpoint of the arc's two ends. Below it is turned about
                                    // centerP by 180 minus the wall angle from anglefromLine,
                                    // which puts the arc direction in the wall's frame.
                                    Vector2 mainDir = Vector2.MoveTowards(child1, child2, Vector2.Distance(child1, child2) / 2);
                                    //rotate mainDir

                                    mainDir = DrawRoomScript.drawRoomScript.shareMathD.GetPointByAngle(centerP, mainDir, 180 - DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(wallP1, p2.MyV2()));

                                    Vector2 tempDir = mainDir - centerP;

                                    // The direction from centerP to the turned arc midpoint. Only
                                    // the signs of its components are used.
                                    Vector2 curDir = tempDir.normalized;

                                    //Z1 =默认0 X0Y0
                                    //Z2 = 1情况比 XXYY或者X1Y1
                                    string Z1 = "0";
                                    // Each digit is "1" when the matching component is negative.
                                    // Example: direction (-0.6, 0.8) gives "10" and (0.6, -0.8)
                                    // gives "01".
                                    string Z2 = "0";

                                    if (curDir.x < 0)
                                    {
                                        Z1 = "1";
                                    }
                                    if (curDir.y < 0)
                                    {
                                        Z2 = "1";
                                    }

                                    curRoomWallDoorDto.FlipStatus = Z1 + Z2;

                                    break;
                                }
                            }
                        }
                        else if (curCreateDoorWinDto.type == CAD_DoorWinHoleType.TuiLaMen && tuiLaMenPro != null && !string.IsNullOrEmpty(tuiLaMenPro.ID))
                        {
                            // The TuiLaMen branch builds the same record as a door but has no arc
                            // step, so its FlipStatus stays "00".
                            if (curWallDto.WallDoorList == null)
                            {
                                curWallDto.WallDoorList = new List<RoomWallDoorDto>();
                            }
                            RoomWallDoorDto curRoomWallDoorDto = new RoomWallDoorDto();
                            curRoomWallDoorDto.isMiniVersion = tuiLaMenPro.isMiniVersion;
                            curRoomWallDoorDto.RenderCanPassLight = tuiLaMenPro.RenderCanPassLight;
                            curRoomWallDoorDto.gUID = curCreateDoorWinDto.guid;
                            curRoomWallDoorDto.wallGUID = curWallDto.gUID;
                            curRoomWallDoorDto.name = tuiLaMenPro.Name;
                            curRoomWallDoorDto.doorProductID = tuiLaMenPro.ID;
                            curRoomWallDoorDto.FlipStatus = "00";
                            curRoomWallDoorDto.isGaiaDefault = false;

                            double curLength = curDistance > curCreateDoorWinDto.length ? curCreateDoorWinDto.length * ShareMethods.furnitureScale : curDistance * ShareMethods.furnitureScale;

                            double curWeight = 100;
                            double curHeight = 2300;
                            double defaultlength = 850;
                            double defaultWeight = 100;
                            double defaultheight = 2300;
                            //获得有两个尺寸
                            if (tuiLaMenPro.ModelList != null && tuiLaMenPro.ModelList.Count > 0)
                            {
                                curWeight = tuiLaMenPro.ModelList[0].ProductWeight;
                                curHeight = tuiLaMenPro.ModelList[0].ProductHeight;

                                defaultlength = tuiLaMenPro.ModelList[0].Length;
                                defaultWeight = tuiLaMenPro.ModelList[0].Weight;
                                defaultheight = tuiLaMenPro.ModelList[0].Height;
                            }

                            curRoomWallDoorDto.realSize = string.Format("{0}_{1}_{2}", curLength, curWeight, curHeight);
                            curRoomWallDoorDto.originalSize = string.Format("{0}_{1}_{2}", defaultlength, defaultWeight, defaultheight);
                            curRoomWallDoorDto.marginFloor = ShareMethods.zeroY;
                            curRoomWallDoorDto.distanceFromStart = Vector2.Distance(p1.MyV2(), curCreateDoorWinDto.point);

                            curWallDto.WallDoorList.Add(curRoomWallDoorDto);
                        }
                        else if (curCreateDoorWinDto.type == CAD_DoorWinHoleType.win && winPro != null && !string.IsNullOrEmpty(winPro.ID))
                        {
                            // Windows go into WallWindowList instead of WallDoorList and default
                            // to a height of 800. Their marginFloor depends on the product sort.
                            if (curWallDto.WallWindowList == null)
                            {
                                curWallDto.WallWindowList = new List<RoomWallWindowDto>();
                            }
                            RoomWallWindowDto curRoomWallWindowDto = new RoomWallWindowDto();
                            curRoomWallWindowDto.isMiniVersion = winPro.isMiniVersion;
                            curRoomWallWindowDto.RenderCanPassLight = winPro.RenderCanPassLight;
                            curRoomWallWindowDto.gUID = curCreateDoorWinDto.guid;
                            curRoomWallWindowDto.wallGUID = curWallDto.gUID;
                            curRoomWallWindowDto.name = winPro.Name;
                            curRoomWallWindowDto.doorProductID = winPro.ID;
                            curRoomWallWindowDto.FlipStatus = "00";

                            double curLength = curDistance > curCreateDoorWinDto.length ? curCreateDoorWinDto.length * ShareMethods.furnitureScale : curDistance * ShareMethods.furnitureScale;

                            double curWeight = 100;
                            double curHeight = 800;
                            double defaultlength = 850;
                            double defaultWeight = 100;
                            double defaultheight = 800;
                            //获得有两个尺寸
                            if (winPro.ModelList != null && winPro.ModelList.Count > 0)
                            {
                                curWeight = winPro.ModelList[0].ProductWeight;
                                curHeight = winPro.ModelList[0].ProductHeight;

                                defaultlength = winPro.ModelList[0].Length;
                                defaultWeight = winPro.ModelList[0].Weight;
                                defaultheight = winPro.ModelList[0].Height;
                            }

                            curRoomWallWindowDto.realSize = string.Format("{0}_{1}_{2}", curLength, curWeight, curHeight);
                            curRoomWallWindowDto.originalSize = string.Format("{0}_{1}_{2}", defaultlength, defaultWeight, defaultheight);

                            //如果是 玻璃窗 封阳台
                            if (winPro.proSort == ProduceSortList.defaultChuangID || winPro.proSort == ProduceSortList.defultYangTai)
                            {
                                //普通窗，height用模型高度来判断
                                //如果 最高2800以上了
                                if (curHeight + 600 > 2800)
                                {
                                    //设置下边距
                                    curRoomWallWindowDto.marginFloor = (2800 - curHeight - 10) / 10;
                                    // For the two listed sorts, a window whose height plus 600
                                    // exceeds 2800 gets (2800 - height - 10) / 10, floored at 0;
                                    // otherwise it gets 60. Example: height 2400 gives 39, height
                                    // 2900 gives 0, height 1500 gives 60.
                                    if (curRoomWallWindowDto.marginFloor < 0)
                                    {
                                        curRoomWallWindowDto.marginFloor = 0;
                                    }
                                }
                                else
                                {
                                    curRoomWallWindowDto.marginFloor = 60;
                                }
                            }
                            else
                            {
                                // Other window sorts sit at ShareMethods.zeroY, like doors.
                                curRoomWallWindowDto.marginFloor = ShareMethods.zeroY;
                            }

                            curRoomWallWindowDto.distanceFromStart = Vector2.Distance(p1.MyV2(), curCreateDoorWinDto.point);

                            curWallDto.WallWindowList.Add(curRoomWallWindowDto);
                        }
                        // Ends the wall scan for this opening once a host wall has passed the
                        // outline test, whether or not a record was added.
                        break;
                    }
                }
            }
        }

        //3d显示门窗
        List<string> doorWinGUIDList = new List<string>();

        // Builds 2D objects for every opening on every live wall. doorWinGUIDList keeps a GUID
        // from being built twice when the same record appears on more than one wall.
        for (int i = 0; i < ShareMethods.currentProgramData.WallList.Count; i++)
        {
            RoomWallDto curRoomWallDto = ShareMethods.currentProgramData.WallList[i];
            if (curRoomWallDto.IsNullOrDeleted()) continue;
            //创建门窗
            RoomPointDto curP1 = curPoints[curRoomWallDto.BeginPointGUID];
            // Both endpoints are read by indexer from the point index built at the start of this
            // method. Walls added after that index was built are not looked up in it again.
            RoomPointDto curP2 = curPoints[curRoomWallDto.EndPointGUID];

            Vector2 start = new Vector2((float)curP1.x, (float)curP1.y);
            Vector2 end = new Vector2((float)curP2.x, (float)curP2.y);

            if (curRoomWallDto.WallDoorList != null && curRoomWallDto.WallDoorList.Count > 0)
            {
                for (int j = 0; j < curRoomWallDto.WallDoorList.Count; j++)
                {
                    if (curRoomWallDto.WallDoorList[j].DeleteStatus == 1) continue;
                    if (!doorWinGUIDList.Contains(curRoomWallDto.WallDoorList[j].gUID))
                    {
                        doorWinGUIDList.Add(curRoomWallDto.WallDoorList[j].gUID);

                        // Position along the wall from its begin point. MoveTowards stops at the
                        // end point if distanceFromStart is longer than the wall.
                        Vector2 curV2 = Vector2.MoveTowards(start, end, (float)curRoomWallDto.WallDoorList[j].distanceFromStart);

                        Vector3 addV3 = new Vector3(curV2.x, curV2.y, ShareMethods.default2DZNum);
                        Vector3 addRootV3 = new Vector3(curV2.x, curV2.y, ShareMethods.default2DZNum);

                        // Only records whose product ID matches the door or TuiLaMen product get
                        // an object. Doors pass 0 as the type argument and windows pass 1.
                        if (doorPro != null && curRoomWallDto.WallDoorList[j].doorProductID == doorPro.ID)
                        {
                            DownloadManage.downloadManage.downloadButtonImageUrl(doorPro.ButtonImageUrl, doorPro);
                            DownloadAndCreateAssect.downloadAndCreateAssect.createDoorWin2DGObj(curRoomWallDto,
                                doorPro, curRoomWallDto.WallDoorList[j].gUID, 0,
                            curRoomWallDto.WallDoorList[j].FlipStatus,
                            curRoomWallDto.WallDoorList[j].realSize.Split('_'), addV3, addRootV3, curPoints);
                        }
                        else if (tuiLaMenPro != null && curRoomWallDto.WallDoorList[j].doorProductID == tuiLaMenPro.ID)
                        {
                            DownloadManage.downloadManage.downloadButtonImageUrl(tuiLaMenPro.ButtonImageUrl, tuiLaMenPro);
                            DownloadAndCreateAssect.downloadAndCreateAssect.createDoorWin2DGObj(curRoomWallDto,
                                tuiLaMenPro, curRoomWallDto.WallDoorList[j].gUID, 0,
                            curRoomWallDto.WallDoorList[j].FlipStatus,
                             curRoomWallDto.WallDoorList[j].realSize.Split('_'), addV3, addRootV3, curPoints);
                        }
                    }
                }
            }
            if (curRoomWallDto.WallWindowList != null && curRoomWallDto.WallWindowList.Count > 0)
            {
                for (int j = 0; j < curRoomWallDto.WallWindowList.Count; j++)
                {
                    if (curRoomWallDto.WallWindowList[j].DeleteStatus == 1) continue;

                    Vector2 curV2 = Vector2.MoveTowards(start, end, (float)curRoomWallDto.WallWindowList[j].distanceFromStart);

                    Vector3 addV3 = new Vector3(curV2.x, curV2.y, ShareMethods.default2DZNum);
                    Vector3 addRootV3 = new Vector3(curV2.x, curV2.y, ShareMethods.default2DZNum);

                    // Windows use the same dedup list as doors, so one GUID produces at most one
                    // object across both lists.
                    if (!doorWinGUIDList.Contains(curRoomWallDto.WallWindowList[j].gUID))
                    {
                        doorWinGUIDList.Add(curRoomWallDto.WallWindowList[j].gUID);
                        if (winPro != null && curRoomWallDto.WallWindowList[j].doorProductID == winPro.ID)
                        {
                            DownloadManage.downloadManage.downloadButtonImageUrl(winPro.ButtonImageUrl, winPro);
                            DownloadAndCreateAssect.downloadAndCreateAssect.createDoorWin2DGObj(curRoomWallDto,
                                winPro, curRoomWallDto.WallWindowList[j].gUID, 1,
                            curRoomWallDto.WallWindowList[j].FlipStatus,
                            curRoomWallDto.WallWindowList[j].realSize.Split('_'), addV3, addRootV3, curPoints);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reduces an opening's rotated box to one wall through the insertion point.
    /// GetVerticalIntersectionPoint is applied from localPoint to edges p1-p2 and p1-p3. The edge
    /// is extended by that distance, and the extended end nearer localPoint becomes the start, with
    /// its mirror through localPoint as the end. Windows get that distance as thickness; doors keep
    /// lineWidth.
    /// </summary>
    private void createDoorWinWall(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 localPoint, bool isDoor, out float thickness, out Vector2 startV2, out Vector2 endV2)
    {
        // Doors leave thickness at lineWidth because the door flag suppresses both assignments
        // below.
        thickness = ShareMethods.lineWidth;
        bool isIntersectionPoint = false;
        bool isIntersectionPoint2 = false;
        Vector2 intersectionPoint1 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(p1, p2, localPoint, out isIntersectionPoint);
        Vector2 intersectionPoint2 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(p1, p3, localPoint, out isIntersectionPoint2);

        // The p1-p2 edge is used only when its flag is true and its returned point is strictly
        // nearer localPoint than the p1-p3 edge's. Otherwise the p1-p3 edge is used, whatever its
        // own flag is.
        if (isIntersectionPoint && Vector2.Distance(localPoint, intersectionPoint2) > Vector2.Distance(localPoint, intersectionPoint1))
        {
            // The extension distance is the gap between localPoint and the chosen edge's returned
            // point. For windows the same value becomes the thickness.
            Vector2[] lineExtendPoints = DrawRoomScript.drawRoomScript.shareMathD.GetLineExtendPoint(p1, p2, Vector2.Distance(localPoint, intersectionPoint1));
            Vector2 lineExtendPoint1 = lineExtendPoints[0];
            Vector2 lineExtendPoint2 = lineExtendPoints[1];

            if (Vector2.Distance(localPoint, lineExtendPoint1) > Vector2.Distance(localPoint, lineExtendPoint2))
            {
                startV2 = lineExtendPoint2;
                // A negative step makes MoveTowards move away from the target, giving the
                // reflection of the extended point through localPoint. The wall is therefore
                // centred on the insertion point.
                endV2 = Vector2.MoveTowards(localPoint, lineExtendPoint2, -Vector2.Distance(localPoint, lineExtendPoint2));
            }
            else
            {
                startV2 = lineExtendPoint1;
                endV2 = Vector2.MoveTowards(localPoint, lineExtendPoint1, -Vector2.Distance(localPoint, lineExtendPoint1));
            }

            if (!isDoor)
            {
                thickness = Vector2.Distance(localPoint, intersectionPoint1);
            }
        }
        else
        {
            // Same construction on the p1-p3 edge. Its distance is taken from the second returned
            // point.
            Vector2[] lineExtendPoints = DrawRoomScript.drawRoomScript.shareMathD.GetLineExtendPoint(p1, p3, Vector2.Distance(localPoint, intersectionPoint2));
            Vector2 lineExtendPoint1 = lineExtendPoints[0];
            Vector2 lineExtendPoint2 = lineExtendPoints[1];

            if (Vector2.Distance(localPoint, lineExtendPoint1) > Vector2.Distance(localPoint, lineExtendPoint2))
            {
                startV2 = lineExtendPoint2;
                endV2 = Vector2.MoveTowards(localPoint, lineExtendPoint2, -Vector2.Distance(localPoint, lineExtendPoint2));
            }
            else
            {
                startV2 = lineExtendPoint1;
                endV2 = Vector2.MoveTowards(localPoint, lineExtendPoint1, -Vector2.Distance(localPoint, lineExtendPoint1));
            }
            if (!isDoor)
            {
                thickness = Vector2.Distance(localPoint, intersectionPoint2);
            }
        }
    }

    //删除重复墙体
    private void deleteOverlapWall()
    {
        // For each live wall, scans later walls for one with the same two endpoint GUIDs in either
        // order. The first match is marked deleted and the scan stops, so at most one later
        // duplicate is marked per live wall. Removal happens in the compaction loop afterwards.
        for (int i = 0; i < ShareMethods.currentProgramData.WallList.Count; i++)
        {
            RoomWallDto parent = ShareMethods.currentProgramData.WallList[i];
            if (parent == null || parent.DeleteStatus == 1)
            {
                continue;
            }

            if (i + 1 < ShareMethods.currentProgramData.WallList.Count)
            {
                for (int j = i + 1; j < ShareMethods.currentProgramData.WallList.Count; j++)
                {
                    RoomWallDto child = ShareMethods.currentProgramData.WallList[j];

                    if (parent != null && parent.DeleteStatus != 1)
                    {
                        // Matches only by point GUID, so two walls drawn over the same place with
                        // different point objects are not treated as duplicates here.
                        if ((parent.BeginPointGUID == child.BeginPointGUID && parent.EndPointGUID == child.EndPointGUID))
                        {
                            child.DeleteStatus = 1;
                            break;
                        }
                        else if (parent.EndPointGUID == child.BeginPointGUID && parent.BeginPointGUID == child.EndPointGUID)
                        {
                            child.DeleteStatus = 1;
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Removes points that sit in the middle of a straight run. A live point with exactly two
    /// walls, whose angle from GetThreePointAngel is within 0.5 of a multiple of 180, is marked
    /// deleted. The second wall is marked too, and the first wall is reattached to the second
    /// wall's far end. Example: 179.7 gives 180 - 179.7 = 0.3 and merges; 90 does not.
    /// </summary>
    private void deleteLineMiddlePoint()
    {
        // Only live walls are indexed, so a point whose related wall was already marked deleted
        // fails the lookup and is left alone.
        Dictionary<string, RoomWallDto> curWallDict = new Dictionary<string, RoomWallDto>();
        foreach (RoomWallDto curWallDto in ShareMethods.currentProgramData.WallList)
        {
            if (curWallDto == null || curWallDto.DeleteStatus == 1)
            {
                continue;
            }

            if (!curWallDict.ContainsKey(curWallDto.gUID))
            {
                curWallDict.Add(curWallDto.gUID, curWallDto);
            }
        }

        // This point index is built once and keeps points that this pass later marks deleted.
        // Later lookups can still reach them.
        Dictionary<string, RoomPointDto> curPoints = new Dictionary<string, RoomPointDto>();
        foreach (RoomPointDto curPointDto in ShareMethods.currentProgramData.PointList)
        {
            if (curPointDto == null || curPointDto.DeleteStatus == 1)
            {
                continue;
            }

            if (!curPoints.ContainsKey(curPointDto.gUID))
            {
                curPoints.Add(curPointDto.gUID, curPointDto);
            }
        }

        foreach (RoomPointDto curPointDto in ShareMethods.currentProgramData.PointList)
        {
            if (curPointDto == null || curPointDto.DeleteStatus == 1)
            {
                continue;
            }

            // Relations come from the point itself and are not recomputed as walls are reattached
            // during this pass.
            List<string> curAllRelationWallGUIDs = curPointDto.GetAllRelationWallGUIDs();
            if (curAllRelationWallGUIDs.Count == 2)
            {
                if (curWallDict.ContainsKey(curAllRelationWallGUIDs[0]) && curWallDict.ContainsKey(curAllRelationWallGUIDs[1]))
                {
                    RoomWallDto wall1 = curWallDict[curAllRelationWallGUIDs[0]];
                    RoomWallDto wall2 = curWallDict[curAllRelationWallGUIDs[1]];
                    if (curPoints.ContainsKey(wall1.BeginPointGUID) && curPoints.ContainsKey(wall1.EndPointGUID) && curPoints.ContainsKey(wall2.BeginPointGUID) && curPoints.ContainsKey(wall2.EndPointGUID))
                    {
                        RoomPointDto curP1 = curPointDto;
                        RoomPointDto curP2 = null;
                        RoomPointDto curP3 = null;
                        // curP2 is the first wall's far end and curP3 the second wall's far end,
                        // whichever side of each wall the shared point is on.
                        if (wall1.BeginPointGUID == curPointDto.gUID)
                        {
                            curP2 = curPoints[wall1.EndPointGUID];
                        }
                        else
                        {
                            curP2 = curPoints[wall1.BeginPointGUID];
                        }

                        if (wall2.BeginPointGUID == curPointDto.gUID)
                        {
                            curP3 = curPoints[wall2.EndPointGUID];
                        }
                        else
                        {
                            curP3 = curPoints[wall2.BeginPointGUID];
                        }

                        float tempAngle = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel(curP1.MyV2(), curP2.MyV2(), curP3.MyV2());
                        if ((tempAngle % 180 <= 0.5f) || (180 - tempAngle % (180) <= 0.5f))
                        {
                            // Only DeleteStatus is set. Compaction in the coroutine removes the
                            // point and the second wall, and the first wall now spans from curP2
                            // to curP3.
                            curP1.DeleteStatus = 1;
                            wall2.DeleteStatus = 1;
                            if (wall1.BeginPointGUID == curPointDto.gUID)
                            {
                                wall1.BeginPointGUID = curP3.gUID;
                            }
                            else
                            {
                                wall1.EndPointGUID = curP3.gUID;
                            }
                        }
                    }
                }
            }
        }
    }

    //横平竖直的 合并共线的两个点
    private void mergeTwoWallInLinePoint()
    {
        // setStartPointWall and setEndPointWall refresh each point's wall lists from the current
        // Athena walls. The free-end counts below use these lists and are not refreshed while this
        // pass moves points.
        Dictionary<string, AthenaPoint> curPointDict = new Dictionary<string, AthenaPoint>();
        foreach (AthenaPoint curAthenaPoint in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points)
        {
            if (curAthenaPoint == null || curAthenaPoint.IsDeleted)
            {
                continue;
            }
            if (!curPointDict.ContainsKey(curAthenaPoint.GUID))
            {
                curAthenaPoint.setStartPointWall(DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls);
                curAthenaPoint.setEndPointWall(DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls);
                curPointDict.Add(curAthenaPoint.GUID, curAthenaPoint);
            }
        }

        //判断两个墙从某个点，合并夹住该点
        //每个点只能用到一次，1.必须是闭及点 2.只能合并 一次 3.两个墙到该点的距离必须不大于40
        List<string> mergeGUIDList = new List<string>();

        // Each wall is compared only with walls after it, so the last wall never acts as parent.
        // mergeGUIDList holds points already moved, so no point is moved twice in this pass.
        for (int i = 0; i < DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Count; i++)
        {
            AthenaWall parentAthenaWall = DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls[i];
            if (parentAthenaWall == null || parentAthenaWall.IsDeleted)
            {
                continue;
            }
            if (i + 1 < DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Count && curPointDict.ContainsKey(parentAthenaWall.StartingPoint) && curPointDict.ContainsKey(parentAthenaWall.EndingPoint))
            {
                AthenaPoint parentAthenaPointStart = curPointDict[parentAthenaWall.StartingPoint];
                AthenaPoint parentAthenaPointEnd = curPointDict[parentAthenaWall.EndingPoint];

                bool isParentStart = false;
                bool isParentEnd = false;

                // An endpoint is free when exactly one wall starts or ends there and it has not
                // been merged yet.
                if ((parentAthenaPointStart.startPointWall.Count + parentAthenaPointStart.endPointWall.Count == 1) && !mergeGUIDList.Contains(parentAthenaPointStart.GUID))
                {
                    isParentStart = true;
                }
                if ((parentAthenaPointEnd.startPointWall.Count + parentAthenaPointEnd.endPointWall.Count == 1) && !mergeGUIDList.Contains(parentAthenaPointEnd.GUID))
                {
                    isParentEnd = true;
                }

                // The single | on bools evaluates both sides and gives the same result as ||.
                if (isParentStart | isParentEnd)
                {
                    for (int j = i + 1; j < DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Count; j++)
                    {
                        // Stops scanning later walls once both free ends of the parent have been
                        // handled.
                        if (!isParentStart && !isParentEnd)
                        {
                            break;
                        }
                        AthenaWall childAthenaWall = DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls[j];
                        if (childAthenaWall == null || childAthenaWall.IsDeleted)
                        {
                            continue;
                        }

                        if (parentAthenaWall != childAthenaWall && curPointDict.ContainsKey(childAthenaWall.StartingPoint) && curPointDict.ContainsKey(childAthenaWall.EndingPoint))
                        {
                            AthenaPoint childAthenaPointStart = curPointDict[childAthenaWall.StartingPoint];
                            AthenaPoint childAthenaPointEnd = curPointDict[childAthenaWall.EndingPoint];

                            //三墙的线混乱，可以优化点就是为了移动更短的距离
                            float angle1 = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel(parentAthenaPointEnd.toVector2(), parentAthenaPointStart.toVector2(), childAthenaPointStart.toVector2());
                            // Angles at the parent's start between the parent's end and each end
                            // of the child. Both must be within 0.5 of a multiple of 180 before
                            // any merge, so the child must line up with the parent's line.
                            float angle2 = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel(parentAthenaPointEnd.toVector2(), parentAthenaPointStart.toVector2(), childAthenaPointEnd.toVector2());
                            if ((angle1 % 180 <= 0.5f) || (180 - angle1 % (180) <= 0.5f))
                            {
                                // The end is tried only when the start is no longer pending,
                                // because of the else-if. A child that fits neither start
                                // condition is not tested against the parent's end in the same
                                // step.
                                if ((angle2 % 180 <= 0.5f) || (180 - angle2 % (180) <= 0.5f))
                                {
                                    //这里优化多个点相邻的问题，是为了优先合并顺着当前方法的点
                                    if (isParentStart)
                                    {
                                        //S1-S
                                        if (Vector2.Distance(parentAthenaPointStart.toVector2(), childAthenaPointStart.toVector2()) <= 40 && Vector2.Distance(parentAthenaPointStart.toVector2(), childAthenaPointStart.toVector2()) < Vector2.Distance(parentAthenaPointStart.toVector2(), childAthenaPointEnd.toVector2()))
                                        {
                                            // When the child's nearer end is also free, both
                                            // points move to pointTemp. pointTemp is reached by
                                            // stepping from the parent's start away from its end
                                            // by half the gap. Example: parent start (0,0), end
                                            // (100,0), child start (-30,0) gives a step of -15 and
                                            // pointTemp (-15,0).
                                            if (childAthenaPointStart.startPointWall.Count + childAthenaPointStart.endPointWall.Count == 1)
                                            {
                                                //两个点重合在一起
                                                Vector2 pointTemp = Vector2.MoveTowards(parentAthenaPointStart.toVector2(), parentAthenaPointEnd.toVector2(), -(Vector2.Distance(childAthenaPointStart.toVector2(), parentAthenaPointStart.toVector2()) / 2));

                                                if (!mergeGUIDList.Contains(parentAthenaPointStart.GUID))
                                                {
                                                    mergeGUIDList.Add(parentAthenaPointStart.GUID);
                                                    // If the child point was already moved earlier in
                                                    // this pass, the parent joins it where it now is
                                                    // instead of moving to pointTemp.
                                                    if (mergeGUIDList.Contains(childAthenaPointStart.GUID))
                                                    {
                                                        parentAthenaPointStart.SetPointByXY(childAthenaPointStart.toVector2().x, childAthenaPointStart.toVector2().y);
                                                    }
                                                    else
                                                    {
                                                        parentAthenaPointStart.SetPointByXY(pointTemp.x, pointTemp.y);
                                                    }
                                                }

                                                if (!mergeGUIDList.Contains(childAthenaPointStart.GUID))
                                                {
                                                    mergeGUIDList.Add(childAthenaPointStart.GUID);
                                                    childAthenaPointStart.SetPointByXY(pointTemp.x, pointTemp.y);
                                                }
                                            }
                                            else if (!mergeGUIDList.Contains(parentAthenaPointStart.GUID))
                                            {
                                                // The child point is not free, so it stays put and
                                                // the parent's start snaps onto it.
                                                mergeGUIDList.Add(parentAthenaPointStart.GUID);
                                                parentAthenaPointStart.SetPointByXY(childAthenaPointStart.toVector2().x, childAthenaPointStart.toVector2().y);
                                            }

                                            // Cleared even when the point was already merged, so a
                                            // matched end is not tried against later walls.
                                            isParentStart = false;
                                        }
                                        //S1-E
                                        else if (Vector2.Distance(parentAthenaPointStart.toVector2(), childAthenaPointEnd.toVector2()) <= 40 && Vector2.Distance(parentAthenaPointStart.toVector2(), childAthenaPointEnd.toVector2()) < Vector2.Distance(parentAthenaPointStart.toVector2(), childAthenaPointStart.toVector2()))
                                        {
                                            // Same as the start-to-start case but with the child's
                                            // end. The child's end must be within 40 and strictly
                                            // nearer than its start.
                                            if (childAthenaPointEnd.startPointWall.Count + childAthenaPointEnd.endPointWall.Count == 1)
                                            {
                                                //两个点重合在一起
                                                Vector2 pointTemp = Vector2.MoveTowards(parentAthenaPointStart.toVector2(), parentAthenaPointEnd.toVector2(), -(Vector2.Distance(childAthenaPointEnd.toVector2(), parentAthenaPointStart.toVector2()) / 2));

                                                if (!mergeGUIDList.Contains(parentAthenaPointStart.GUID))
                                                {
                                                    mergeGUIDList.Add(parentAthenaPointStart.GUID);
                                                    if (mergeGUIDList.Contains(childAthenaPointEnd.GUID))
                                                    {
                                                        parentAthenaPointStart.SetPointByXY(childAthenaPointEnd.toVector2().x, childAthenaPointEnd.toVector2().y);
                                                    }
                                                    else
                                                    {
                                                        parentAthenaPointStart.SetPointByXY(pointTemp.x, pointTemp.y);
                                                    }
                                                }

                                                if (!mergeGUIDList.Contains(childAthenaPointEnd.GUID))
                                                {
                                                    mergeGUIDList.Add(childAthenaPointEnd.GUID);
                                                    childAthenaPointEnd.SetPointByXY(pointTemp.x, pointTemp.y);
                                                }
                                            }
                                            else if (!mergeGUIDList.Contains(parentAthenaPointStart.GUID))
                                            {
                                                mergeGUIDList.Add(parentAthenaPointStart.GUID);
                                                parentAthenaPointStart.SetPointByXY(childAthenaPointEnd.toVector2().x, childAthenaPointEnd.toVector2().y);
                                            }

                                            isParentStart = false;
                                        }
                                    }
                                    else if (isParentEnd)
                                    {
                                        //E1-S
                                        if (Vector2.Distance(parentAthenaPointEnd.toVector2(), childAthenaPointStart.toVector2()) <= 40 && Vector2.Distance(parentAthenaPointEnd.toVector2(), childAthenaPointStart.toVector2()) < Vector2.Distance(parentAthenaPointEnd.toVector2(), childAthenaPointEnd.toVector2()))
                                        {
                                            // Mirrors the start cases for the parent's end. Here
                                            // pointTemp steps from the parent's end away from its
                                            // start.
                                            if (childAthenaPointStart.startPointWall.Count + childAthenaPointStart.endPointWall.Count == 1)
                                            {
                                                //两个点重合在一起
                                                Vector2 pointTemp = Vector2.MoveTowards(parentAthenaPointEnd.toVector2(), parentAthenaPointStart.toVector2(), -(Vector2.Distance(childAthenaPointStart.toVector2(), parentAthenaPointEnd.toVector2()) / 2));

                                                if (!mergeGUIDList.Contains(parentAthenaPointEnd.GUID))
                                                {
                                                    mergeGUIDList.Add(parentAthenaPointEnd.GUID);
                                                    if (mergeGUIDList.Contains(childAthenaPointStart.GUID))
                                                    {
                                                        parentAthenaPointEnd.SetPointByXY(childAthenaPointStart.toVector2().x, childAthenaPointStart.toVector2().y);
                                                    }
                                                    else
                                                    {
                                                        parentAthenaPointEnd.SetPointByXY(pointTemp.x, pointTemp.y);
                                                    }
                                                }

                                                if (!mergeGUIDList.Contains(childAthenaPointStart.GUID))
                                                {
                                                    mergeGUIDList.Add(childAthenaPointStart.GUID);
                                                    childAthenaPointStart.SetPointByXY(pointTemp.x, pointTemp.y);
                                                }
                                            }
                                            else if (!mergeGUIDList.Contains(parentAthenaPointEnd.GUID))
                                            {
                                                mergeGUIDList.Add(parentAthenaPointEnd.GUID);
                                                parentAthenaPointEnd.SetPointByXY(childAthenaPointStart.toVector2().x, childAthenaPointStart.toVector2().y);
                                            }

                                            isParentEnd = false;
                                        }
                                        //E1-E
                                        else if (Vector2.Distance(parentAthenaPointEnd.toVector2(), childAthenaPointEnd.toVector2()) <= 40 && Vector2.Distance(parentAthenaPointEnd.toVector2(), childAthenaPointEnd.toVector2()) < Vector2.Distance(parentAthenaPointEnd.toVector2(), childAthenaPointStart.toVector2()))
                                        {
                                            if (childAthenaPointEnd.startPointWall.Count + childAthenaPointEnd.endPointWall.Count == 1)
                                            {
                                                //两个点重合在一起
                                                Vector2 pointTemp = Vector2.MoveTowards(parentAthenaPointEnd.toVector2(), parentAthenaPointStart.toVector2(), -(Vector2.Distance(childAthenaPointEnd.toVector2(), parentAthenaPointEnd.toVector2()) / 2));

                                                if (!mergeGUIDList.Contains(parentAthenaPointEnd.GUID))
                                                {
                                                    mergeGUIDList.Add(parentAthenaPointEnd.GUID);
                                                    if (mergeGUIDList.Contains(childAthenaPointEnd.GUID))
                                                    {
                                                        parentAthenaPointEnd.SetPointByXY(childAthenaPointEnd.toVector2().x, childAthenaPointEnd.toVector2().y);
                                                    }
                                                    else
                                                    {
                                                        parentAthenaPointEnd.SetPointByXY(pointTemp.x, pointTemp.y);
                                                    }
                                                }

                                                if (!mergeGUIDList.Contains(childAthenaPointEnd.GUID))
                                                {
                                                    mergeGUIDList.Add(childAthenaPointEnd.GUID);
                                                    childAthenaPointEnd.SetPointByXY(pointTemp.x, pointTemp.y);
                                                }
                                            }
                                            else if (!mergeGUIDList.Contains(parentAthenaPointEnd.GUID))
                                            {
                                                mergeGUIDList.Add(parentAthenaPointEnd.GUID);
                                                parentAthenaPointEnd.SetPointByXY(childAthenaPointEnd.toVector2().x, childAthenaPointEnd.toVector2().y);
                                            }

                                            // Marks the parent's end as handled, so the wall loop
                                            // can stop once both ends are done.
                                            isParentEnd = false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // Points moved together by this pass are then processed by PointToPoint(5) and
        // ClearOnePoint.
        DORBERIX.DrawRoom.PointToPoint(5);
        DORBERIX.DrawRect.ClearOnePoint();
    }

    //把相邻的墙体端点，链接起来
    //两个墙的一个点必须各自的关联墙数都=1的，两个墙的另外两点距离必须<=40的
    private void connectAdjacentPoint()
    {
        // Index of live points by GUID. It is built once, so the walls added below use points that
        // already exist in it.
        Dictionary<string, RoomPointDto> curPoints = new Dictionary<string, RoomPointDto>();
        foreach (RoomPointDto curPointDto in ShareMethods.currentProgramData.PointList)
        {
            if (curPointDto == null || curPointDto.DeleteStatus == 1)
            {
                continue;
            }

            if (!curPoints.ContainsKey(curPointDto.gUID))
            {
                curPoints.Add(curPointDto.gUID, curPointDto);
            }
        }

        // Walks walls from last to first and compares each with earlier walls. Walls appended here
        // sit beyond the starting index and are never visited as parents. Because of the i - 1 > 0
        // test, only walls at index 2 or above act as parents.
        for (int i = ShareMethods.currentProgramData.WallList.Count - 1; i >= 0; i--)
        {
            RoomWallDto parentWall = ShareMethods.currentProgramData.WallList[i];
            if (parentWall == null || parentWall.DeleteStatus == 1)
            {
                continue;
            }
            if (i - 1 > 0 && curPoints.ContainsKey(parentWall.BeginPointGUID) && curPoints.ContainsKey(parentWall.EndPointGUID))
            {
                RoomPointDto parentPointStart = curPoints[parentWall.BeginPointGUID];
                RoomPointDto parentPointEnd = curPoints[parentWall.EndPointGUID];

                bool isParentStart = false;
                bool isParentEnd = false;

                // An end is free when GetAllRelationWallGUIDs reports exactly one wall. Only the
                // parent's ends are tested; the child end's wall count is not examined.
                if ((parentPointStart.GetAllRelationWallGUIDs().Count == 1))
                {
                    isParentStart = true;
                }
                if ((parentPointEnd.GetAllRelationWallGUIDs().Count == 1))
                {
                    isParentEnd = true;
                }

                // The single | evaluates both flags. Nothing is scanned when neither end of the
                // parent is free.
                if (isParentStart | isParentEnd)
                {
                    for (int j = i - 1; j >= 0; j--)
                    {
                        RoomWallDto childWall = ShareMethods.currentProgramData.WallList[j];
                        if (childWall == null || childWall.DeleteStatus == 1)
                        {
                            continue;
                        }

                        // Skips the parent itself and any child whose endpoints are missing from
                        // the index.
                        if (parentWall != childWall && curPoints.ContainsKey(childWall.BeginPointGUID) && curPoints.ContainsKey(childWall.EndPointGUID))
                        {
                            RoomPointDto childPointStart = curPoints[childWall.BeginPointGUID];
                            RoomPointDto childPointEnd = curPoints[childWall.EndPointGUID];

                            if (isParentStart)
                            {
                                //S1-S
                                if (Vector2.Distance(parentPointStart.MyV2(), childPointStart.MyV2()) <= 40)
                                {
                                    // A new connecting wall runs from the parent's start to the
                                    // child's start and takes the parent's thickness. Clearing the
                                    // flag stops this end from connecting to any other child.
                                    RoomWallDto tempRoomWallDto = new RoomWallDto() { gUID = System.Guid.NewGuid().ToString(), BeginPointGUID = parentPointStart.gUID, EndPointGUID = childPointStart.gUID, DeleteStatus = 0, thickness = parentWall.thickness };
                                    ShareMethods.currentProgramData.WallList.Add(tempRoomWallDto);
                                    isParentStart = false;
                                }
                                //S1-E
                                else if (Vector2.Distance(parentPointStart.MyV2(), childPointEnd.MyV2()) <= 40)
                                {
                                    // Used only when the start-to-start distance is over 40. The
                                    // parent's start then joins the child's end.
                                    RoomWallDto tempRoomWallDto = new RoomWallDto() { gUID = System.Guid.NewGuid().ToString(), BeginPointGUID = parentPointStart.gUID, EndPointGUID = childPointEnd.gUID, DeleteStatus = 0, thickness = parentWall.thickness };
                                    ShareMethods.currentProgramData.WallList.Add(tempRoomWallDto);
                                    isParentStart = false;
                                }
                            }


                            // A separate if rather than else-if, so in one step the start and the
                            // end of the parent may both connect to the same child.
                            if (isParentEnd)
                            {
                                //E1-S
                                if (Vector2.Distance(parentPointEnd.MyV2(), childPointStart.MyV2()) <= 40)
                                {
                                    // The parent's end joins the child's start when within 40;
                                    // otherwise the end-to-end test below is tried.
                                    RoomWallDto tempRoomWallDto = new RoomWallDto() { gUID = System.Guid.NewGuid().ToString(), BeginPointGUID = parentPointEnd.gUID, EndPointGUID = childPointStart.gUID, DeleteStatus = 0, thickness = parentWall.thickness };
                                    ShareMethods.currentProgramData.WallList.Add(tempRoomWallDto);
                                    isParentEnd = false;
                                }
                                //E1-E
                                else if (Vector2.Distance(parentPointEnd.MyV2(), childPointEnd.MyV2()) <= 40)
                                {
                                    RoomWallDto tempRoomWallDto = new RoomWallDto() { gUID = System.Guid.NewGuid().ToString(), BeginPointGUID = parentPointEnd.gUID, EndPointGUID = childPointEnd.gUID, DeleteStatus = 0, thickness = parentWall.thickness };
                                    ShareMethods.currentProgramData.WallList.Add(tempRoomWallDto);
                                    isParentEnd = false;
                                }
                            }
                        }
                    }
                }
            }
        }
    }


    //删除重叠的墙体,垂点合并
    private void mergeOnePointVerticleLine()
    {
        // Refreshes each live point's start and end wall lists. The free-point test below reads
        // these lists, which this pass does not update.
        Dictionary<string, AthenaPoint> curPointDict = new Dictionary<string, AthenaPoint>();
        foreach (AthenaPoint curAthenaPoint in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points)
        {
            if (curAthenaPoint == null || curAthenaPoint.IsDeleted)
            {
                continue;
            }
            if (!curPointDict.ContainsKey(curAthenaPoint.GUID))
            {
                curAthenaPoint.setStartPointWall(DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls);
                curAthenaPoint.setEndPointWall(DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls);
                curPointDict.Add(curAthenaPoint.GUID, curAthenaPoint);
            }
        }

        //先找出三分孤点
        foreach (AthenaPoint curAthenaPoint in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points)
        {
            if (curAthenaPoint == null || curAthenaPoint.IsDeleted)
            {
                continue;
            }
            // Only free points, those used by exactly one wall, are snapped onto other walls.
            if (curAthenaPoint.startPointWall.Count + curAthenaPoint.endPointWall.Count == 1)
            {
                //再从所有墙体内找出，墙2：如果垂直点 与 孤点 距离小于40,截出墙，已设置两个孤点的距离，孤点挪动到垂直线上，墙2拆成两截，如果
                foreach (AthenaWall tempAthenaWall in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls)
                {
                    if (tempAthenaWall == null || tempAthenaWall.IsDeleted)
                    {
                        continue;
                    }

                    // Walls that start or end at the free point itself are skipped.
                    if (tempAthenaWall.StartingPoint != curAthenaPoint.GUID && tempAthenaWall.EndingPoint != curAthenaPoint.GUID)
                    {
                        if (curPointDict.ContainsKey(tempAthenaWall.StartingPoint) && curPointDict.ContainsKey(tempAthenaWall.EndingPoint))
                        {
                            AthenaPoint tempPS = curPointDict[tempAthenaWall.StartingPoint];
                            AthenaPoint tempPE = curPointDict[tempAthenaWall.EndingPoint];
                            //包含线长的延长线
                            bool isInside = false;
                            // The isInside flag and the returned point decide whether this wall
                            // can take the free point.
                            Vector2 intersectionPoint1 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(tempPS.toVector2(), tempPE.toVector2(), curAthenaPoint.toVector2(), out isInside);
                            //两点间的距离小于40并且
                            if (isInside && Vector2.Distance(intersectionPoint1, curAthenaPoint.toVector2()) <= 40)
                            {
                                //如果延长线的交点小于
                                AthenaWall newWall;
                                // When the returned point is within 5 of the wall's start, the
                                // free point is joined to that start by a new wall instead of
                                // splitting the wall. The same applies to the end below.
                                if (Vector2.Distance(intersectionPoint1, tempPS.toVector2()) < 5)
                                {
                                    // The break right after changing Walls ends the scan for this
                                    // point, so the list is not read again by this foreach after
                                    // the change.
                                    newWall = AthenaWall.CreateWall(curAthenaPoint, tempPS, null, null);
                                    DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add(newWall);
                                    break;
                                }
                                else if (Vector2.Distance(intersectionPoint1, tempPE.toVector2()) < 5)
                                {
                                    newWall = AthenaWall.CreateWall(curAthenaPoint, tempPE, null, null);
                                    DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add(newWall);
                                    break;
                                }

                                // Otherwise the free point moves onto the returned point. The wall
                                // is removed and replaced by two walls that meet there, making the
                                // point a junction.
                                curAthenaPoint.SetPointByXY(intersectionPoint1.x, intersectionPoint1.y);
                                DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Remove(tempAthenaWall);

                                AthenaWall newWall1 = AthenaWall.CreateWall(tempPS, curAthenaPoint, null, null);
                                AthenaWall newWall2 = AthenaWall.CreateWall(curAthenaPoint, tempPE, null, null);
                                DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add(newWall1);
                                DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add(newWall2);

                                // Each free point is snapped onto at most one wall.
                                break;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Snaps free wall ends onto nearby points that line up with the wall. For each wall, a free
    /// start or end within 40 of another live point is moved onto that point, if the angle at the
    /// end is within 0.5 of a multiple of 180. Each end moves at most once per wall, and
    /// PointToPoint(5) and ClearOnePoint then handle the points that now coincide.
    /// </summary>
    private void mergeOnePoint()
    {
        Dictionary<string, AthenaPoint> curPointDict = new Dictionary<string, AthenaPoint>();
        foreach (AthenaPoint curAthenaPoint in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points)
        {
            if (curAthenaPoint == null || curAthenaPoint.IsDeleted)
            {
                continue;
            }
            if (!curPointDict.ContainsKey(curAthenaPoint.GUID))
            {
                curAthenaPoint.setStartPointWall(DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls);
                curAthenaPoint.setEndPointWall(DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls);
                curPointDict.Add(curAthenaPoint.GUID, curAthenaPoint);
            }
        }

        //找出三分孤点
        List<string> mergeGUIDList = new List<string>();

        // Walls are visited in list order, and the free-end counts come from the refreshed wall
        // lists.
        for (int i = 0; i < DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Count; i++)
        {
            AthenaWall curAthenaWall = DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls[i];
            if (curAthenaWall == null || curAthenaWall.IsDeleted)
            {
                continue;
            }
            if (curPointDict.ContainsKey(curAthenaWall.StartingPoint) && curPointDict.ContainsKey(curAthenaWall.EndingPoint))
            {
                AthenaPoint parentAthenaPointStart = curPointDict[curAthenaWall.StartingPoint];
                AthenaPoint parentAthenaPointEnd = curPointDict[curAthenaWall.EndingPoint];

                bool isParentStart = false;
                bool isParentEnd = false;

                if ((parentAthenaPointStart.startPointWall.Count + parentAthenaPointStart.endPointWall.Count == 1))
                {
                    isParentStart = true;
                }
                if ((parentAthenaPointEnd.startPointWall.Count + parentAthenaPointEnd.endPointWall.Count == 1))
                {
                    isParentEnd = true;
                }

                // Every live point in the layout is a snap candidate, not only wall ends. The
                // first candidate that passes wins for each end.
                foreach (AthenaPoint tempAthenaPoint in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points)
                {
                    // Stops scanning candidates once neither end is pending.
                    if (!isParentStart && !isParentEnd)
                    {
                        break;
                    }
                    if (tempAthenaPoint == null || tempAthenaPoint.IsDeleted)
                    {
                        continue;
                    }

                    // Candidates are the wall's own endpoints excluded. Because of the else-if,
                    // the end is tested only against candidates that fail the start's distance
                    // check.
                    if (tempAthenaPoint != parentAthenaPointStart && tempAthenaPoint != parentAthenaPointEnd)
                    {
                        //S1-X
                        if (isParentStart && Vector2.Distance(parentAthenaPointStart.toVector2(), tempAthenaPoint.toVector2()) <= 40)
                        {
                            //三墙的线混乱，可以优化点就是为了移动更短的距离
                            float angle1 = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel(parentAthenaPointEnd.toVector2(), parentAthenaPointStart.toVector2(), tempAthenaPoint.toVector2());
                            // The angle at the wall's start between its end and the candidate must
                            // be within 0.5 of a multiple of 180. The candidate must then lie on
                            // the wall's line, either beyond the start or back along the wall.
                            if ((angle1 % 180 <= 0.5f) || (180 - angle1 % (180) <= 0.5f))
                            {
                                // A start already in mergeGUIDList is not moved again.
                                // isParentStart is still cleared, so the search for it ends.
                                if (!mergeGUIDList.Contains(parentAthenaPointStart.GUID))
                                {
                                    mergeGUIDList.Add(parentAthenaPointStart.GUID);
                                    parentAthenaPointStart.SetPointByXY(tempAthenaPoint.toVector2().x, tempAthenaPoint.toVector2().y);
                                }
                                isParentStart = false;
                            }
                        }
                        //E1-X
                        else if (isParentEnd && Vector2.Distance(parentAthenaPointEnd.toVector2(), tempAthenaPoint.toVector2()) <= 40)
                        {
                            //三墙的线混乱，可以优化点就是为了移动更短的距离
                            float angle1 = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel(parentAthenaPointStart.toVector2(), parentAthenaPointEnd.toVector2(), tempAthenaPoint.toVector2());
                            // Same test for the end, with the angle taken at the wall's end.
                            if ((angle1 % 180 <= 0.5f) || (180 - angle1 % (180) <= 0.5f))
                            {
                                if (!mergeGUIDList.Contains(parentAthenaPointEnd.GUID))
                                {
                                    parentAthenaPointEnd.SetPointByXY(tempAthenaPoint.toVector2().x, tempAthenaPoint.toVector2().y);
                                }
                                isParentEnd = false;
                            }
                        }
                    }
                }
            }
        }
        // Points now sharing a position are handled by PointToPoint(5) and ClearOnePoint.
        DORBERIX.DrawRoom.PointToPoint(5);
        DORBERIX.DrawRect.ClearOnePoint();
    }

    /// <summary>
    /// Builds one wall between two nearby lines. line1's ends are tested against line2, and at
    /// least one isInside flag must be true with both distances in [5, 40]. Each new end is a
    /// midpoint taken toward either the returned point or line2's nearer end. A result at least 40
    /// long adds two points and a wall with half the smaller distance as thickness, and the method
    /// returns true.
    /// </summary>
    private bool checkTwoLine(Vector2 line1Start, Vector2 line1End, Vector2 line2Start, Vector2 line2End)
    {
        bool isCreateNewWall = false;


        bool isInside1 = false;
        bool isInside2 = false;
        // Points returned for line1's start and end against line2, with their isInside flags.
        Vector2 verticalPoint1 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(line2Start, line2End, line1Start, out isInside1);
        Vector2 verticalPoint2 = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(line2Start, line2End, line1End, out isInside2);

        // Distances from line1's ends to those points. They must both be at least 5 and at most
        // 40, so lines closer than 5 or further apart than 40 are not merged.
        float point1Distance = Vector2.Distance(line1Start, verticalPoint1);
        float point2Distance = Vector2.Distance(line1End, verticalPoint2);

        // The single | means one true flag is enough. Both distances must still be within range.
        if ((isInside1 | isInside2) && point1Distance >= 5 && point1Distance <= 40 && point2Distance >= 5 && point2Distance <= 40)
        {
            //合并两个点位置
            float tempMaxDistance = point2Distance > point1Distance ? point2Distance : point1Distance;

            // tempMaxDistance times 1.5 decides which target each end moves toward. Example:
            // distances 20 and 24 give a limit of 36.
            Vector2 mergeLine1Start = Vector2.zero;
            // Picks the end of line2 that the start's returned point is nearer to.
            if (Vector2.Distance(verticalPoint1, line2Start) > Vector2.Distance(verticalPoint1, line2End))
            {
                //垂点离线的终点更近
                if (Vector2.Distance(line1Start, line2End) > tempMaxDistance * 1.5f)
                {
                    // line1's start is more than 1.5 times the larger distance from line2's end,
                    // so it moves halfway toward its returned point instead. Example: with a limit
                    // of 36, a gap of 50 moves halfway toward the returned point, while a gap of
                    // 30 moves halfway toward line2's end.
                    mergeLine1Start = Vector2.MoveTowards(line1Start, verticalPoint1, Vector2.Distance(line1Start, verticalPoint1) / 2);
                }
                else
                {
                    mergeLine1Start = Vector2.MoveTowards(line1Start, line2End, Vector2.Distance(line1Start, line2End) / 2);
                }
            }

            else
            {
                //垂点离线的起点更近
                if (Vector2.Distance(line1Start, line2Start) > tempMaxDistance * 1.5f)
                {
                    mergeLine1Start = Vector2.MoveTowards(line1Start, verticalPoint1, Vector2.Distance(line1Start, verticalPoint1) / 2);
                }
                else
                {
                    mergeLine1Start = Vector2.MoveTowards(line1Start, line2Start, Vector2.Distance(line1Start, line2Start) / 2);
                }
            }

            // The same choice is made for line1's end, using its own returned point.
            Vector2 mergeLine1End = Vector2.zero;
            if (Vector2.Distance(verticalPoint2, line2Start) > Vector2.Distance(verticalPoint2, line2End))
            {
                //垂点离线的终点更近
                if (Vector2.Distance(line1End, line2End) > tempMaxDistance * 1.5f)
                {
                    mergeLine1End = Vector2.MoveTowards(line1End, verticalPoint2, Vector2.Distance(line1End, verticalPoint2) / 2);
                }
                else
                {
                    mergeLine1End = Vector2.MoveTowards(line1End, line2End, Vector2.Distance(line1End, line2End) / 2);
                }
            }

            else
            {
                //垂点离线的起点更近
                if (Vector2.Distance(line1End, line2Start) > tempMaxDistance * 1.5f)
                {
                    mergeLine1End = Vector2.MoveTowards(line1End, verticalPoint2, Vector2.Distance(line1End, verticalPoint2) / 2);
                }
                else
                {
                    mergeLine1End = Vector2.MoveTowards(line1End, line2Start, Vector2.Distance(line1End, line2Start) / 2);
                }
            }

            // A merged wall shorter than 40 is not created. The method then returns false and the
            // caller tries the swapped order.
            if (Vector2.Distance(mergeLine1Start, mergeLine1End) >= 40)
            {
                isCreateNewWall = true;

                // The new points and the wall go straight into currentProgramData. The Athena
                // rebuild in the coroutine picks them up.
                RoomPointDto roomPointDto = new RoomPointDto();
                roomPointDto.gUID = System.Guid.NewGuid().ToString();
                roomPointDto.x = mergeLine1Start.x;
                roomPointDto.y = mergeLine1Start.y;
                ShareMethods.currentProgramData.PointList.Add(roomPointDto);


                RoomPointDto roomPointDto2 = new RoomPointDto();
                roomPointDto2.gUID = System.Guid.NewGuid().ToString();
                roomPointDto2.x = mergeLine1End.x;
                roomPointDto2.y = mergeLine1End.y;
                ShareMethods.currentProgramData.PointList.Add(roomPointDto2);

                //墙厚度使用 最小的
                float curMinWallLength = point1Distance;
                // Thickness is half the smaller of the two distances. Example: distances 20 and 24
                // give thickness 10.
                if (point1Distance > point2Distance)
                {
                    curMinWallLength = point2Distance;
                }

                RoomWallDto roomWallDto = new RoomWallDto() { gUID = System.Guid.NewGuid().ToString(), BeginPointGUID = roomPointDto.gUID, EndPointGUID = roomPointDto2.gUID, DeleteStatus = 0, thickness = curMinWallLength / 2 };
                ShareMethods.currentProgramData.WallList.Add(roomWallDto);
            }
        }
        // True only when a wall was added. The caller then records both segments as paired.
        return isCreateNewWall;
    }
}
