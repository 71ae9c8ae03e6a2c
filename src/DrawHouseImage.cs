/*
 * Runs interactive 2D floor-plan drawing and rebuilds walls, floors and rooms from the shared plan
 * data in ShareMethods.currentProgramData and the Athena layout solution. As the pointer moves,
 * ShowDrawTipByPoint refreshes the preview objects. A click goes through ClickedCreatePoint or
 * AddPointByVector3, which add points and walls, record undo snapshots and refresh closing-path
 * suggestions. Rectangle rooms need CreateRectRoom first, then UpDateRectRoom on each move and
 * EndRectRoom on release, because the three share the DrawRect points, isNewPoint and
 * drawRoomFourWallList. ReloadAllWall redraws wall meshes whose vertices differ from the oldWalls
 * cache, then CycleAllLine finds rooms as planar-graph faces and rebuilds their floors from
 * outlines traced by GetSigleRoomPoint.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Dest.Math;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DORBERIX;
using UnityEngine.Rendering;



/// <summary>
/// Scene component that keeps the per-session drawing state: preview objects, the first-point undo
/// snapshot, the wall-vertex cache and the room count from the last cycle. Most of the plan data it
/// changes lives in static objects held by ShareMethods, DrawRoomScript and
/// DrawHouseV2SenseController.
/// </summary>
public class DrawHouseImage : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. CycleAllLine itself goes through current for DestoryTip and ClosePaths, so
    /// this component must have woken before rooms are cycled.
    /// </summary>
    public static DrawHouseImage current;

    [HideInInspector]
    public List<RoomDto> setRoomTypeList;
    /// <summary>
    /// JSON of the Athena solution, taken when a click starts a run with no last point. The next
    /// ClickedCreatePoint records it as the undo snapshot and sets it back to null, so that undo
    /// step restores the plan as it was before the first point.
    /// </summary>
    private string lastPointIsNummAthenaJson = null;

    [HideInInspector]
    public GameObject DrawRoomAlertLine;

    [HideInInspector]
    public GameObject DrawRoomAlertSpace;


    /// <summary>
    /// Pointer marker, shown by ShowDrawTipByPoint_AlertPoint only while showDrawTip is true. This
    /// class never creates it, so it must be assigned from outside.
    /// </summary>
    public GameObject DrawRoomAlertPointMouse;

    [HideInInspector]
    public bool showDrawTip = false;
    /// <summary>
    /// Suggestions currently on screen. RefreshSuggestionClosingPath and CycleAllLine pass this
    /// list to clearSuggestionClosingPoints before it is replaced.
    /// </summary>
    public List<ClosePathDto> ClosePaths = null;

    /// <summary>
    /// Marker that there is connected for suggestive closure of the path indicating line
    /// </summary>
    public bool HaveGuideLIne = false;
    /// <summary>
    /// Whether to create a new point on the originating beacon
    /// </summary>
    private bool isNewPoint;
    /// <summary>
    /// Number of live rooms at the end of the previous CycleAllLine. A higher count in the next run
    /// is what ends drawing mode.
    /// </summary>
    private int oldRoomCount = 0;

    /// <summary>
    /// Registers this component as current. Awake runs before Start on scene objects, so other
    /// scripts can already reach it in their Start.
    /// </summary>
    void Awake()
    {
        current = this;
    }



	void Start ()
    {
       
    }

    /// <summary>
    /// Edge scrolling. While the pointer is within 60 pixels of a screen edge, the house anchor
    /// moves 10 units divided by its x scale, with the scale clamped to at least 1. At scale 2 one
    /// call moves 5 units; at scale 0.5 the clamp keeps the step at 10. The step is signed against
    /// the edge, so near the right edge the plan shifts left. Each call moves one step, so scroll
    /// speed depends on how often this is called.
    /// </summary>
    public void ListenDragAtEdgeEvent()
    {
        float canStepX = 0;
        float canStepY = 0;
        float localTempScale = GlobalObject.houseAnchor.transform.localScale.x < 1f ? 1f : GlobalObject.houseAnchor.transform.localScale.x;
        // The horizontal and vertical checks are independent, so in a corner one call moves along
        // both axes.
        if (Input.mousePosition.x > Screen.width - 60)
        {
            canStepX = -10f / localTempScale;
        }
        else if (Input.mousePosition.x < 60)
        {
            canStepX = 10f / localTempScale;
        }

        if (Input.mousePosition.y > Screen.height - 60)
        {
            canStepY = -10f / localTempScale;
        }
        else if (Input.mousePosition.y < 60)
        {
            canStepY = 10f / localTempScale;
        }

        Vector3 houseAnchorPos = GlobalObject.houseAnchor.transform.localPosition;
        GlobalObject.houseAnchor.transform.localPosition = new Vector3(houseAnchorPos.x + canStepX, houseAnchorPos.y + canStepY, houseAnchorPos.z);

        // The background anchor copies the house anchor's local position so the two stay aligned.
        DrawRoomScript.drawRoomScript.BGanchor.transform.localPosition = GlobalObject.houseAnchor.transform.localPosition;



    }




    /// <summary>
    /// Refreshes all previews for one pointer move. IsUpdate true appends the pointer position to
    /// the previews; false draws them without it. The line and polygon are built first, then hidden
    /// if the pointer is over the closing button or over PC canvas UI. After that the marker is
    /// placed, and the mobile step runs last; it may hide the previews again after moving the
    /// dragged point.
    /// </summary>
    public void ShowDrawTipByPoint(bool IsUpdate, Vector2 MousePoint)
    {

        // The magnifier follows the pointer at z -200, in front of the plan.
        if (DrawRoomScript.drawRoomScript != null && DrawRoomScript.drawRoomScript.magnifierObj != null && DrawRoomScript.drawRoomScript.magnifierObj.activeSelf)
        {
            DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition = new Vector3(MousePoint.x, MousePoint.y, -200);
        }

        ShowDrawTipByPoint_creatWall(IsUpdate, MousePoint);
        ShowDrawTipByPoint_creatFloor(IsUpdate, MousePoint);

        // Raycast from the 2D camera. When nothing is hit, camare2DHit.transform is null and only
        // the UI test below can still hide the previews.
        if (GlobalObject.camera2D != null)
        {
            RaycastHit camare2DHit;
            Physics.Raycast(ShareMethods.DiliScreenPointToRay(Input.mousePosition, GlobalObject.camera2D), out camare2DHit);
            if ((camare2DHit.transform != null && camare2DHit.transform.tag == "ClosingBtn") ||
                (ShareMethods.shareMethods != null && ShareMethods.shareMethods.PCCanvasGObj != null && GetOverUI(ShareMethods.shareMethods.PCCanvasGObj) != null))
            {
                if (DrawRoomAlertLine != null)
                {
                    DrawRoomAlertLine.SetActive(false);
                }

                if (DrawRoomAlertSpace != null)
                {
                    DrawRoomAlertSpace.SetActive(false);
                }
            }
        }

        ShowDrawTipByPoint_AlertPoint(IsUpdate, MousePoint);
        ShowDrawTipByPoint_Mobile(IsUpdate, MousePoint);
    }

    /// <summary>
    /// Keeps the preview wall in step with DrawRoom.lastPoint. The wall is created when first
    /// needed, redrawn from the last point to MousePoint with width 5 when IsUpdate is true, and
    /// hidden otherwise. Without a last point it is neither created nor touched.
    /// </summary>
    private void ShowDrawTipByPoint_creatWall(bool IsUpdate, Vector2 MousePoint)
    {
        if (DrawRoom.lastPoint != null && DrawRoomAlertLine == null)
        {
            DrawRoomAlertLine = NGUITools.AddChild(GlobalObject.lines, DrawRoomScript.drawRoomScript.wallPrefab);
            DrawRoomAlertLine.name = "DrawRoomAlertLine";
            // A fresh material with the Diffuse shader, coloured 80% grey at 0.8 alpha, sets the
            // preview apart from committed walls.
            DrawRoomAlertLine.GetComponent<Renderer>().material = new Material(Shader.Find("Diffuse"));
            DrawRoomAlertLine.GetComponent<Renderer>().material.color = new Color(0.8f, 0.8f, 0.8f, 0.8f);
        }

        if (DrawRoomAlertLine != null && DrawRoom.lastPoint != null)
        {

            if (IsUpdate)
            {
                DrawRoomAlertLine.SetActive(true);
                Vector2 beginMv2 = DrawRoom.lastPoint.toVector2();
                DragPoingOrWall.current.createTempLine(DrawRoomAlertLine, 5, beginMv2, MousePoint);
            }
            else
            {
                DrawRoomAlertLine.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Draws the preview room polygon. Each AlertMeshVertices entry contributes its x and z, the
    /// pointer is appended when IsUpdate is true, and the shape is triangulated by
    /// shareMathD.TriangulatePolygon. With stored vertices A and B and pointer P, the mesh gets the
    /// three vertices A, B, P and whatever triangles TriangulatePolygon returns for them.
    /// </summary>
    private void ShowDrawTipByPoint_creatFloor(bool IsUpdate, Vector2 MousePoint)
    {
        // Created only once at least two vertices exist; with fewer, the object stays absent and
        // the block below is skipped.
        if (AlertMeshVertices.Count >= 2 && DrawRoomAlertSpace == null)
        {
            DrawRoomAlertSpace = NGUITools.AddChild(GlobalObject.houseAnchor, DrawRoomScript.drawRoomScript.floorPrefab);
            DrawRoomAlertSpace.name = "DrawRoomAlertSpace";
            // Placed at z -50 and rotated -90 degrees about x every time it is created.
            DrawRoomAlertSpace.transform.localPosition = new Vector3(0, 0, -50);
            DrawRoomAlertSpace.transform.rotation = Quaternion.Euler(-90, 0, 0);
            DrawRoomAlertSpace.GetComponent<Renderer>().material.shader = Shader.Find("Transparent/Diffuse");
            DrawRoomAlertSpace.GetComponent<Renderer>().material.color = new Color(0.6f, 0.6f, 0.6f, 0.3f);
        }

        if (DrawRoomAlertSpace != null)
        {
            DrawRoomAlertSpace.SetActive(true);
            List<Vector2> v2s = new List<Vector2>();
            List<Vector3> v3s = new List<Vector3>();
            // Stored vertices hold plan positions in x and z. Both lists take x and z: the 2D list
            // for triangulation, and the 3D list with y set to 0 for the mesh. This keeps the two
            // lists index-aligned so the triangle indices fit the vertices.
            foreach (Vector3 v3 in AlertMeshVertices)
            {
                v2s.Add(new Vector2(v3.x, v3.z));
                v3s.Add(new Vector3(v3.x, 0, v3.z));
            }
            if (IsUpdate)
            {
                v2s.Add(new Vector2(MousePoint.x, MousePoint.y));
                v3s.Add(new Vector3(MousePoint.x, 0, MousePoint.y));
            }

            Vector3[] vertices = v3s.ToArray();
            int[] triangles = new int[0];
            triangles = DrawRoomScript.drawRoomScript.shareMathD.TriangulatePolygon(v2s.ToArray());
            // On Windows the mesh is only replaced when the vertex count does not shrink. Vertices
            // are assigned before triangles here, and Unity rejects a vertex array smaller than
            // what the current triangles index, so on that path a shrinking update keeps the old
            // shape.
            if (ShareMethods.curDeviceType != MyDeviceType.Windows || vertices.Length >= DrawRoomAlertSpace.GetComponent<MeshFilter>().mesh.vertices.Length)
            {
                DrawRoomAlertSpace.GetComponent<MeshFilter>().mesh.vertices = vertices;
                DrawRoomAlertSpace.GetComponent<MeshFilter>().mesh.triangles = triangles;
                DrawRoomAlertSpace.GetComponent<MeshFilter>().mesh.RecalculateBounds();
                DrawRoomAlertSpace.GetComponent<MeshFilter>().mesh.RecalculateTangents();
            }
        }
    }

    /// <summary>
    /// Moves the pointer marker to MousePoint at z -200. Its scale is 1 divided by houseAnParent's
    /// x scale, so it keeps the same on-screen size: at zoom 2 the scale is 0.5.
    /// </summary>
    private void ShowDrawTipByPoint_AlertPoint(bool IsUpdate, Vector2 MousePoint)
    {
        if (showDrawTip && DrawRoomAlertPointMouse != null)
        {
            if (!DrawRoomAlertPointMouse.activeSelf)
            {
                DrawRoomAlertPointMouse.SetActive(true);
            }
            DrawRoomAlertPointMouse.transform.localPosition = new Vector3(MousePoint.x, MousePoint.y, -200);
            float xNum = 1f / DrawRoomScript.drawRoomScript.houseAnParent.localScale.x;
            DrawRoomAlertPointMouse.transform.localScale = new Vector3(xNum, xNum, xNum);
        }
    }

    /// <summary>
    /// Runs on iOS and Android while a dot is dragged along a line, that is, dragDotInLine is set
    /// and dragDotInLineDtos holds exactly two walls. The last point follows the finger only when
    /// the finger lies on one of those walls. In that case the point data, its GameObject, the
    /// walls (through MovePoint) and the Athena drag marker all move to MousePoint, and all three
    /// previews are hidden.
    /// </summary>
    private void ShowDrawTipByPoint_Mobile(bool IsUpdate, Vector2 MousePoint)
    {
        if (ShareMethods.curDeviceType == MyDeviceType.IOS || ShareMethods.curDeviceType == MyDeviceType.Android)
        {
            if (DrawRoom.lastPoint != null && DrawRoomScript.drawRoomScript.dragDotInLine)
            {
                bool isNotReDrawPoint = false;
                if (DrawRoomScript.drawRoomScript.dragDotInLineDtos.Count == 2)
                {
                    foreach (AthenaWall aw in DrawRoomScript.drawRoomScript.dragDotInLineDtos)
                    {
                        if (aw.pointInWall(MousePoint))
                        {
                            isNotReDrawPoint = true;
                            break;
                        }
                    }
                }

                if (isNotReDrawPoint && DrawRoomScript.drawRoomScript.dragDotGObj != null)
                {
                    // The point data is updated first and the object second, so both agree before
                    // MovePoint runs on the object.
                    DrawRoom.lastPoint.SetPointByXY(MousePoint.x, MousePoint.y);
                    DrawRoomScript.drawRoomScript.dragDotGObj.transform.localPosition = new Vector3(MousePoint.x, MousePoint.y, DrawRoomScript.drawRoomScript.dragDotGObj.transform.localPosition.z);
                    DrawRoomScript.drawRoomScript.MovePoint(DrawRoomScript.drawRoomScript.dragDotGObj, false, true, false);

                    DragPoingOrWall.current.athena2DPointEdit.MarkDragV3(MousePoint.x, MousePoint.y);

                    if (DrawRoomAlertLine != null)
                    {
                        DrawRoomAlertLine.SetActive(false);
                    }

                    if (DrawRoomAlertSpace != null)
                    {
                        DrawRoomAlertSpace.SetActive(false);
                    }

                    if (DrawRoomAlertPointMouse != null)
                    {
                        DrawRoomAlertPointMouse.SetActive(false);
                    }
                }
            }
        }
    }


    /// <summary>
    /// Clears the preview vertices and destroys the preview line and polygon. The fields are not
    /// reset, but Unity's == reports destroyed objects as null, so the lazy checks in the draw
    /// helpers rebuild them on a later refresh.
    /// </summary>
    public void DestoryTip()
    {
        AlertMeshVertices.Clear();
        if (DrawRoomAlertLine != null)
        {
            DestroyObject(DrawRoomAlertLine);
        }
        if (DrawRoomAlertSpace != null)
        {
            DestroyObject(DrawRoomAlertSpace);
        }
    }

    /// <summary>
    /// Replaces the newest preview vertex with newpoint, or adds it when the list is empty, then
    /// redraws without the pointer. [A, B, C] with D becomes [A, B, D]. IsUpdate false hides the
    /// preview line, while the polygon is redrawn from the stored vertices only.
    /// </summary>
    public void RefreshPoints(Vector3 newpoint)
    {
        if (AlertMeshVertices.Count > 0)
        {
            ShareMethods.shareMethods.AddLogStrMessage("AlertMeshVertices.Count = " + AlertMeshVertices.Count, false);
            AlertMeshVertices.RemoveAt(AlertMeshVertices.Count - 1);
        }
        AlertMeshVertices.Add(newpoint);
        ShowDrawTipByPoint(false, Vector2.zero);
    }

    /// <summary>
    /// Returns the first GameObject that the canvas's GraphicRaycaster reports at the mouse
    /// position, or null when nothing is hit. The canvas must carry a GraphicRaycaster, because the
    /// component is used without a null check.
    /// </summary>
    public GameObject GetOverUI(GameObject canvas)
    {
        //创建一个点击事件
        PointerEventData eventData = new PointerEventData(UnityEngine.EventSystems.EventSystem.current);
        //设置点击事件位置为鼠标位置
        eventData.position = Input.mousePosition;
        //获取组件
        GraphicRaycaster gr = canvas.GetComponent<GraphicRaycaster>();
        //创建一个点击响应结果链表
        List<RaycastResult> results = new List<RaycastResult>();
        //检测 鼠标点击 的地方是否有UI物件
        gr.Raycast(eventData, results);
        //检测是否是点击到了物件上
        if (results.Count != 0)
        {
            return results[0].gameObject;
        }
        return null;
    }

    /// <summary>
    /// Converts the mouse into houseAnchor-local plan coordinates, then tests each axis against a
    /// plan point and takes the point's value when it is within 20 units. For example, mouse x 103
    /// against a point at X 90 gives |90 - 103| = 13, so x becomes 90. Plan points are compared on
    /// X and Z, the mouse on x and y. With no non-null points the loop body never runs and (0,0) is
    /// returned.
    /// </summary>
    public Vector2 ScreenPointControl()
    {
        Vector3 pc = ShareMethods.DiliScreenToWorldPoint(Input.mousePosition, GlobalObject.camera2D);
        Vector3 pc2 = GlobalObject.houseAnchor.transform.InverseTransformPoint(pc);
        Vector2 v2 = new Vector2(pc2.x, pc2.y);
        Vector2 newPC = new Vector2();

        foreach (AthenaPoint pg in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points)
        {
            if (pg == null) continue;

            if (Mathf.Abs(pg.X - v2.x) <= 20)
            {
                newPC.x = pg.X;
            }
            else
            {
                newPC.x = v2.x;
            }

            if (Mathf.Abs(pg.Z - v2.y) <= 20)
            {
                newPC.y = pg.Z;
            }
            else
            {
                newPC.y = v2.y;
            }


        }

        return newPC;
    }

    /// <summary>
    /// GUID of the room selected after the last rectangle room. EndRectRoom resets it to empty and
    /// then sets it to the first live new room.
    /// </summary>
    [HideInInspector]
    public String _lastRoomGuid = "";

    /// <summary>
    /// Maps a wall GUID to the begin and end GUIDs and outline vertices last drawn for it.
    /// ReloadAllWall compares against it to skip unchanged walls, and removes the entries of
    /// deleted walls.
    /// </summary>
    [HideInInspector]
    public Dictionary<string, OldWallPointDto> oldWalls = new Dictionary<string, OldWallPointDto>();

    /// <summary>
    /// Commits a click or tap at Position as a plan point on the Athena solution. The position goes
    /// through DrawRoom.ConfirmPointPosition, becomes an existing or new point, and is appended to
    /// the preview vertices. A new point gets walls from the last point, possible wall fusion, a
    /// room rebuild and cleanup of deleted points. An existing point only gets a connecting wall
    /// when none exists, and becomes the selected point. Then the point becomes the last point,
    /// undo is recorded, suggestions refresh, and walls and selection update.
    /// </summary>
    public void ClickedCreatePoint(Vector2 Position, bool isMobileAnchor)
    {
        // Reports the MobileDragDrawWall event through ShareMethods.callUMEventByData before
        // anything changes.
        ShareMethods.callUMEventByData("MobileDragDrawWall", null);

        List<RoomWallDto> oldWallDoorWinHoleWalls = null;//记录老的墙上有门窗洞的墙，方便其他关联处理
        // Walls carrying live doors, windows or holes are captured before any change;
        // setDeleteWallDoorWinHole re-attaches those items at the end of this method.
        if (DrawRoomScript.drawRoomScript.isDrawRoom)
        {
            //把有门窗洞的墙记录下来，方便修改，创建点后再修改完删除
            oldWallDoorWinHoleWalls = setOldDoorWinHoleWall();
        }

        // The JSON snapshot is read before any change, so the undo entry can restore the plan as
        // it was before this click.
        bool isRecordJson = true;
       string oldAthenaJson = DrawHouseV2SenseController.Instance.AthenaJsonStr;

        ShareMethods.shareMethods.AddLogStrMessage("ClickedCreatePoint begin", false);
        //Undo开始，创建的点
        List<AthenaWall> myUndoWalls = new List<AthenaWall>();

        Vector2 PC = Position;
        Vector2 newPC = PC;

        // newPC receives the adjusted position; the raw Position is not used after this line.
        DrawRoom.ConfirmPointPosition(PC, out newPC);

        // z -15 is the layer that point objects use throughout this class.
        Vector3 pointPosition = new Vector3(newPC.x, newPC.y, -15f);

        bool pointIsNew = true;
        // pointIsNew comes back false when addAthenaPoints returns an already existing point,
        // which leads to the else branch below.
        var myPoint = FromPointToDo.addAthenaPoints(newPC.x, newPC.y, out pointIsNew);
        // Every committed point, new or existing, extends the preview polygon.
        AlertMeshVertices.Add(myPoint.toVector3());

        // First point of a run: its snapshot is parked in lastPointIsNummAthenaJson and no undo
        // entry is recorded now; the next click records it.
        if (DrawRoom.lastPoint == null)
        {
            lastPointIsNummAthenaJson = oldAthenaJson;
            isRecordJson = false;
        }

        //判断是否创建了新的房间产生的
        bool isCreateNewRoom = false;

        if (pointIsNew)//手指所点非已存在WALL线段。
        {
            bool canCreate = false;
            RoomWallDto oldcreateWall = null;
            // Walls from DrawRoom.lastPoint to the new point; canCreate and oldcreateWall come
            // back through out parameters.
            List<AthenaWall> aws = DrawRoom.CreateWall(myPoint, out canCreate, out oldcreateWall);

            //ios和安卓画墙时候关闭自动联接墙体的功能
            if (ShareMethods.curDeviceType == MyDeviceType.IOS || ShareMethods.curDeviceType == MyDeviceType.Android)
            {
                //有时候闭不合上 画出来的房间还是封闭的 所以墙距设置为5
                canCreate = false;
                // On iOS and Android canCreate is forced to false after DrawRoom.PointToPoint(5),
                // so WallToWall receives the new walls whenever aws is non-empty.
                DrawRoom.PointToPoint(5);

            }


            //判断是否有墙自动合并现象
            List<AthenaWall> canFuseWalls = new List<AthenaWall>();
            // WallToWall gets only the new walls when they exist and canCreate is false; otherwise
            // it works on all walls.
            if (!canCreate && aws.Count > 0)
            {
                canFuseWalls = DrawRect.WallToWall(aws);
            }
            else
            {
                canFuseWalls = DrawRect.WallToWall();
            }
            if (canFuseWalls != null && canFuseWalls.Count > 0)
            {
                // Union drops duplicates, so a wall that was both created and fused counts once in
                // the undo and selection lists.
                myUndoWalls = aws.Union(canFuseWalls).ToList();
            }
            else
            {
                myUndoWalls = aws;
            }


            // Runs before the thickness loop below, which looks up the new walls' DTOs by GUID.
            DrawHouseV2SenseController.Instance.CreateRoomDtoByAthenaRoom(true);
            foreach (AthenaWall aw in aws)
            {
                if (aw == null) continue;

                RoomWallDto dr = ShareMethods.GetWallDataByGUID(aw.GUID);
                // A pending SplitWallThickness is copied once onto the wall DTO and then zeroed,
                // so it is not applied again later.
                if (dr != null && aw.SplitWallThickness > 0)
                {
                    dr.thickness = aw.SplitWallThickness;
                    aw.SplitWallThickness = 0;
                }
            }

            // Points marked DeleteStatus 1 stay in the list, but their objects are hidden so they
            // disappear from view.
            for (int i = 0; i < ShareMethods.currentProgramData.PointList.Count; i++)
            {
                if (ShareMethods.currentProgramData.PointList[i] != null && ShareMethods.currentProgramData.PointList[i].DeleteStatus == 1)
                {
                    GameObject delGo = ShareMethods.GetPointGObj(ShareMethods.currentProgramData.PointList[i]);
                    if (delGo != null) delGo.SetActive(false);
                }
            }

            //判断是否创建了新的房间
            if (myUndoWalls.Count > 0 && aws.Count > 0)
            {
                // A new point counts as creating a room only when it produced walls. The flag
                // later triggers the point-object check and a full wall reload.
                isCreateNewRoom = true;
            }
        }
        else //手指所点是已存在的WALL线段。不是新增加节点
        {
            myUndoWalls = new List<AthenaWall>();
            // Tapping an existing point other than the last one links the two with a wall, unless
            // GetWallByPoints already finds a wall between them.
            if (DrawRoom.lastPoint != null && DrawRoom.lastPoint.GUID != myPoint.GUID && AthenaWall.GetWallByPoints(DrawRoom.lastPoint.GUID, myPoint.GUID) == null)
            {
                bool canCreate = false;
                RoomWallDto oldcreateWall = null;
                DrawRoom.CreateWall(myPoint, out canCreate, out oldcreateWall);
                DrawHouseV2SenseController.Instance.CreateRoomDtoByAthenaRoom(true);
                isCreateNewRoom = true;
            }

            // The tapped point becomes the selected one: the old selection is drawn unselected
            // first, then the new object, if found, is drawn selected.
            if (DrawRoomScript.drawRoomScript.gaOrigenPoint != null)
            {
                setPointSelectedStatus(DrawRoomScript.drawRoomScript.gaOrigenPoint, false);

                DrawRoomScript.drawRoomScript.gaOrigenPoint = ShareMethods.GetPointGObj(myPoint);
                if (DrawRoomScript.drawRoomScript.gaOrigenPoint != null)
                    setPointSelectedStatus(DrawRoomScript.drawRoomScript.gaOrigenPoint, true);
            }
            else
            {
                DrawRoomScript.drawRoomScript.gaOrigenPoint = ShareMethods.GetPointGObj(myPoint);
                if (DrawRoomScript.drawRoomScript.gaOrigenPoint != null)
                    setPointSelectedStatus(DrawRoomScript.drawRoomScript.gaOrigenPoint, true);
            }
        }

        // The previous last point's GUID is read before RecordLastPoint replaces it, because the
        // undo entry stores it.
        String lastPointID = null;
        if (DrawRoom.lastPoint != null)
        {
            lastPointID = DrawRoom.lastPoint.GUID;
        }
        //记录最后一个点对象
        DrawRoom.RecordLastPoint(myPoint);
        //添加的墙

        if (isRecordJson)
        {
            // The parked first-point snapshot takes precedence over oldAthenaJson, so one undo
            // step returns to the plan before the run started.
            if (lastPointIsNummAthenaJson != null)
            {
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.drawHouseV2InsertUndoAndRedo(UndoOrRedoType.DrawRoomPoint, null, null, lastPointIsNummAthenaJson, lastPointID);
                lastPointIsNummAthenaJson = null;
            }
            else
            {
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.drawHouseV2InsertUndoAndRedo(UndoOrRedoType.DrawRoomPoint, null, null, oldAthenaJson, lastPointID);
            }

        }
        // isAddClosePoints chooses between collecting closure candidates and recomputing
        // suggestions. addClosePoints clears the flag, so it affects one point only.
        if (DrawRoomScript.drawRoomScript.isAddClosePoints)
        {
            addClosePoints(DrawHouseV2SenseController.Instance.APointDtoFromAthenaPoint(myPoint));
        }
        else
        {
            RefreshSuggestionClosingPath(DrawHouseV2SenseController.Instance.APointDtoFromAthenaPoint(myPoint));

        }

        // After a room-forming click, the point's object is created if it is missing, and every
        // wall is reloaded with 3D walls and room cycling.
        if (isCreateNewRoom)
        {
            if (ShareMethods.GetPointGObj(myPoint) == null)
            {
                CreatePointGObj(myPoint, pointPosition, true);
            }

            ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList);
        }

        // Selection after drawing. A single affected wall is selected after a frame. With several,
        // the new point is selected, and if it has exactly one wall that wall is selected too. On
        // iOS and Android, a point with several walls receives a tap through
        // WallCenterLineDrawScript instead.
        if (myUndoWalls != null && myUndoWalls.Count >= 1 && DrawRoomScript.drawRoomScript.isDrawRoom)
        {
            if (myUndoWalls.Count == 1)
            {
                StartCoroutine(selectCreateWall(myUndoWalls[0].GUID));
            }
            else
            {

                //选中最后一个点，并弹出数据面板
                if (DrawRoomScript.drawRoomScript.gaOrigenPoint != null)
                {
                    setPointSelectedStatus(DrawRoomScript.drawRoomScript.gaOrigenPoint, false);
                }
                DrawRoomScript.drawRoomScript.gaOrigenPoint = ShareMethods.GetPointGObj(myPoint);
                if (DrawRoomScript.drawRoomScript.gaOrigenPoint != null)
                    setPointSelectedStatus(DrawRoomScript.drawRoomScript.gaOrigenPoint, true);

                //选择最后一个点的单比墙，并弹出数据面板

                List<RoomWallDto> dwList = ShareMethods.GetPointAllRelationWalls(ShareMethods.GetPointDataByGUID(myPoint.GUID));

                if (dwList.Count == 1)
                {
                    StartCoroutine(selectCreateWall(dwList[0].gUID));
                }
                else
                {
                    if (ShareMethods.curDeviceType == MyDeviceType.IOS || ShareMethods.curDeviceType == MyDeviceType.Android)
                    {
                        WallCenterLineDrawScript.current.clearRealtionAthenaWalls();
                        GameObject draggingGobj = ShareMethods.GetPointGObj(myPoint);

                        WallCenterLineDrawScript.current.OnTapPoint(draggingGobj, null);

                    }
                }
            }
        }
        else if (DrawRoomScript.drawRoomScript.isDrawRoom)
        {
            // Nothing to select, so WallSizeController's UnSelect flag is set to false while
            // drawing.
            WallSizeController.Instance.UnSelect = false;
        }

        //清除墙上的门窗的0的关联数据
        if (oldWallDoorWinHoleWalls != null && oldWallDoorWinHoleWalls.Count > 0)
        {
            // Re-attaches doors, windows and holes that sat on walls which are now deleted.
            setDeleteWallDoorWinHole(oldWallDoorWinHoleWalls);
        }

        if (ShareMethods.curDeviceType == MyDeviceType.IOS || ShareMethods.curDeviceType == MyDeviceType.Android)
        {

            GameObject draggingGobj = ShareMethods.GetPointGObj(myPoint);

            // On iOS and Android the new point's object is pulled forward (sprite depth 100, z
            // -50). When isMobileAnchor is set during drawing, it is also tagged DragingPoint.
            if (isMobileAnchor && draggingGobj != null && DrawRoomScript.drawRoomScript.isDrawRoom)
            {
                draggingGobj.tag = "DragingPoint";
            }

            if (draggingGobj != null)
            {
                draggingGobj.GetComponent<UISprite>().depth = 100;
                draggingGobj.transform.localPosition = new Vector3(draggingGobj.transform.localPosition.x, draggingGobj.transform.localPosition.y, -50);



            }

            // On mobile, furniture size labels are cleared after every click.
            FurnitureSize2D.Instance.ClearSizeLabels();
        }
        ShareMethods.shareMethods.AddLogStrMessage("ClickedCreatePoint end", false);
    }

    /// <summary>
    /// Restyles a point object as selected or unselected. Every call first resets the tag to Point;
    /// only the mobile DrawWall branch re-tags it DragingPoint. Selected: on iOS and Android in
    /// DrawWall mode the sprite is mouse at 100x100 with a 100x100 collider, otherwise select at
    /// the selected sizes; on PC it is red in facsimile state, else select. Unselected: red on PC
    /// in facsimile state when CheckPointRelationWallIsGreaterOne returns false, otherwise Oval at
    /// the normal sizes.
    /// </summary>
    public void setPointSelectedStatus(GameObject pointGObj, bool isSelected = false)
    {
        if (pointGObj != null)
        {
            pointGObj.tag = "Point";
            UISprite pointSpr = pointGObj.GetComponent<UISprite>();
            if (pointSpr != null)
            {
                if (isSelected)
                {
                    // The collider is fetched without a null check, so selected point objects must
                    // carry a BoxCollider.
                    BoxCollider bc = pointGObj.transform.GetComponent<BoxCollider>();
                    if (ShareMethods.curDeviceType == MyDeviceType.IOS || ShareMethods.curDeviceType == MyDeviceType.Android)
                    {
                        if (MobileUIManager.GetWindow<MobileTopBtnPanel>() != null && MobileUIManager.GetWindow<MobileTopBtnPanel>().getOpenType() == OpenType.DrawWall)
                        {
                            pointGObj.tag = "DragingPoint";
                            pointSpr.spriteName = "mouse";
                            pointSpr.GetComponent<UIWidget>().width = 100;
                            pointSpr.GetComponent<UIWidget>().height = 100;
                            bc.size = new Vector3(100, 100, 15f);
                        }
                        else
                        {
                            pointSpr.spriteName = "select";
                            pointSpr.GetComponent<UIWidget>().width = PlatformDefaultValue.pointSelectedSize;
                            pointSpr.GetComponent<UIWidget>().height = PlatformDefaultValue.pointSelectedSize;
                            bc.size = new Vector3(PlatformDefaultValue.pointSelectedBoxSize, PlatformDefaultValue.pointSelectedBoxSize, 15f);
                        }
                    }
                    else
                    {
                        if (DrawRoomScript.drawRoomScript.facsimileState)
                        {
                            pointSpr.spriteName = "red";
                        }
                        else
                        {
                            pointSpr.spriteName = "select";
                        }

                        pointSpr.GetComponent<UIWidget>().width = PlatformDefaultValue.pointSelectedSize;
                        pointSpr.GetComponent<UIWidget>().height = PlatformDefaultValue.pointSelectedSize;
                        bc.size = new Vector3(PlatformDefaultValue.pointSelectedBoxSize, PlatformDefaultValue.pointSelectedBoxSize, 15f);
                    }
                }
                else
                {
                    if (DrawRoomScript.drawRoomScript.facsimileState)
                    {
                        if (!ShareMethods.CheckPointRelationWallIsGreaterOne(ShareMethods.GetPointDataByGUID(pointGObj.name)) && ShareMethods.curDeviceType != MyDeviceType.IOS && ShareMethods.curDeviceType != MyDeviceType.Android)
                        {
                            pointSpr.spriteName = "red";
                        }
                        else
                        {
                            pointSpr.spriteName = "Oval";
                        }
                    }
                    else
                    {
                        pointSpr.spriteName = "Oval";
                    }
                    pointSpr.width = PlatformDefaultValue.pointSize;
                    pointSpr.height = PlatformDefaultValue.pointSize;
                    pointGObj.transform.GetComponent<BoxCollider>().size = new Vector3(PlatformDefaultValue.pointBoxSize, PlatformDefaultValue.pointBoxSize, 15f);
                }


                // On iOS and Android every restyled point is pulled in front (depth 100, z -50).
                if (ShareMethods.curDeviceType == MyDeviceType.IOS || ShareMethods.curDeviceType == MyDeviceType.Android)//ios手机画点时，将点的位置放大
                {
                    pointGObj.GetComponent<UISprite>().depth = 100;
                    pointGObj.transform.localPosition = new Vector3(pointGObj.transform.localPosition.x, pointGObj.transform.localPosition.y, -50f);
                }
            }

            // Runs last, so while MobileGuid.IsMobileGuid is set the sprite chosen above is
            // replaced by cheng.
            if (MobileGuid.IsMobileGuid)
            {
               
                pointSpr.spriteName = "cheng";

            }

        }
    }

    //create new wall 
    public void setWallSizeSelectCreateWall(string wallGUID)
    {
        // Public entry point for selecting a wall by GUID; the selection itself happens in the
        // coroutine.
        StartCoroutine(selectCreateWall(wallGUID));
    }
    /// <summary>
    /// Waits for the end of the current frame, then looks the wall up by GUID. It marks the wall's
    /// object as chosen through WallCenterLineDrawScript and hands the Label under its Sprite_B
    /// child to WallSizeController. An unknown GUID does nothing; a Sprite_B child must contain a
    /// Label.
    /// </summary>
    IEnumerator selectCreateWall(string wallGuid)
    {
        yield return new WaitForEndOfFrame();
        RoomWallDto ws = ShareMethods.GetWallDataByGUID(wallGuid);
        if (ws != null)
        {
            GameObject wallGObj = ShareMethods.GetWallGObj(ws);

            WallCenterLineDrawScript.current.setWallChooseStatus(wallGObj, true);

            GameObject sprite_B = ShareMethods.GetSubGameObjectBySubName(wallGObj, "Sprite_B");

            if (sprite_B != null)
            {
                UILabel wallLabel = ShareMethods.GetSubGameObjectBySubName(sprite_B, "Label").GetComponent<UILabel>();
                WallSizeController.Instance.InitLabelCompent(wallLabel, true);
            }
        }
    }

    /// <summary>
    /// DTO-based point entry. It builds a RoomPointDto at _newP. When a last point exists, the
    /// point is snapped onto the horizontal or vertical through that point, and it is refused if
    /// any live point lies near the new segment. It then adds the point, its Athena twin, its
    /// object, the wall from the last point and the undo entry, and refreshes the closure data.
    /// Without a last point, only the point and its undo entry are added.
    /// </summary>
    public void AddPointByVector3(Vector3 _newP, bool isLocalPosition)
    {
        RoomPointDto pointDto = new RoomPointDto();
        pointDto.gUID = System.Guid.NewGuid().ToString();
        pointDto.x = _newP.x;
        pointDto.y = _newP.y;
        pointDto.DeleteStatus = 0;
        if (DrawRoomScript.drawRoomScript._lastPoint != null)
        {
            if (!isLocalPosition)
            {
                // World positions are converted into GlobalObject.points space first, so the angle
                // and distance below use the same space as the stored points.
                _newP = GlobalObject.points.transform.InverseTransformPoint(_newP);
                isLocalPosition = true;
            }


            // Angle and length from the last point to the raw position, both in points-local
            // units.
            float lineAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2((float)DrawRoomScript.drawRoomScript._lastPoint.x, (float)DrawRoomScript.drawRoomScript._lastPoint.y), new Vector2(_newP.x, _newP.y));
            float lineDistance = Vector2.Distance(new Vector2(_newP.x, _newP.y), new Vector2((float)DrawRoomScript.drawRoomScript._lastPoint.x, (float)DrawRoomScript.drawRoomScript._lastPoint.y));
            float CorrectedPositionX = 0.0f, CorrectedPositionY = 0.0f;
            // Angles strictly inside (45,135) or (225,315) snap vertically; the rest snap
            // horizontally, including boundary values such as exactly 45.
            if ((lineAngle < 315 && lineAngle > 225) || (lineAngle > 45 && lineAngle < 135))
            {
                // 0.01745329 converts degrees to radians. For an angle of 90 the sine is 1, so y =
                // last.y - lineDistance and x stays last.x.
                CorrectedPositionY = (float)DrawRoomScript.drawRoomScript._lastPoint.y - lineDistance * Mathf.Sin(0.01745329f * lineAngle);
                CorrectedPositionX = (float)DrawRoomScript.drawRoomScript._lastPoint.x;
            }
            else
            {
                // For an angle of 180 the cosine is -1, so x = last.x + lineDistance and y stays
                // last.y.
                CorrectedPositionX = (float)DrawRoomScript.drawRoomScript._lastPoint.x - lineDistance * Mathf.Cos(0.01745329f * lineAngle);
                CorrectedPositionY = (float)DrawRoomScript.drawRoomScript._lastPoint.y;
            }
            pointDto.x = CorrectedPositionX;
            pointDto.y = CorrectedPositionY;

            _newP = new Vector3(CorrectedPositionX, CorrectedPositionY, -15f);

            #region 线段相交，不允许画墙

            // Segment test by the triangle inequality: d(last,p) + d(p,new) equals d(last,new)
            // only when p lies on the segment. With last (0,0), new (100,0) and p (50,1), the sums
            // differ by about 0.02, which is below 5, so the method returns without adding
            // anything. An existing live point at the new position gives 0 and is refused the same
            // way.
            foreach (RoomPointDto pd in ShareMethods.currentProgramData.PointList)
            {
                if (pd.DeleteStatus == 1 || DrawRoomScript.drawRoomScript._lastPoint.gUID == pd.gUID)
                {
                    continue;
                }
                Vector2 aadd = new Vector2((float)pd.x, (float)pd.y);
                Vector2 aabb = new Vector2((float)DrawRoomScript.drawRoomScript._lastPoint.x, (float)DrawRoomScript.drawRoomScript._lastPoint.y);
                if (Mathf.Abs(Vector2.Distance(aabb, new Vector2(CorrectedPositionX, CorrectedPositionY)) - Vector2.Distance(aabb, aadd) - Vector2.Distance(aadd, new Vector2(CorrectedPositionX, CorrectedPositionY))) < 5)
                {
                    return;
                }
            }

            #endregion
        }

        // Data comes first: PointList and the Athena solution both get the point, and it becomes
        // DrawRoom's last point before its object is created.
        ShareMethods.currentProgramData.PointList.Add(pointDto);
        var athenaPoint = new AthenaPoint(pointDto);
        DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points.Add(athenaPoint);
        //记录最后一个点对象
        DrawRoom.RecordLastPoint(athenaPoint);


        // With isLocalPosition still false (no last point and a world position), the DTO overload
        // writes the local position back into pointDto.x and y.
        CreatePointGObj(pointDto, _newP, isLocalPosition);

        if (DrawRoomScript.drawRoomScript._lastPoint != null)
        {

            #region  add WallDto

            RoomWallDto wallDto = new RoomWallDto();
            wallDto.gUID = System.Guid.NewGuid().ToString();
            wallDto.BeginPointGUID = DrawRoomScript.drawRoomScript._lastPoint.gUID;
            wallDto.EndPointGUID = pointDto.gUID;
            wallDto.DeleteStatus = 0;
            // New walls take ShareMethods.lineWidth as their thickness.
            wallDto.thickness = ShareMethods.lineWidth;
            ShareMethods.currentProgramData.WallList.Add(wallDto);
            var athenaWall = new AthenaWall(wallDto);
            DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Add(athenaWall);

            // Sends length, thickness and angle through GetWallLengthThinknessAngle, except while
            // facsimileStart is set.
            if (!DrawRoomScript.drawRoomScript.facsimileStart)
            {
                GetWallLengthThinknessAngle(pointDto);
            }

            List<RoomWallDto> roomWalls = new List<RoomWallDto>();
            List<RoomWallDto> beginRelationWalls = null;
            List<RoomWallDto> endRelationWalls = null;
            // Only walls attached to the previous last point are redrawn, but with 3D walls and
            // room cycling on.
            ShareMethods.GetWallsByPoint(DrawRoomScript.drawRoomScript._lastPoint, out beginRelationWalls, out endRelationWalls);
            roomWalls.AddRange(beginRelationWalls);
            roomWalls.AddRange(endRelationWalls);
            ReloadAllWall(true, true, roomWalls);

            // The undo entry carries the previous last point, the new wall and the new point.
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.DrawRoomPoint, DrawRoomScript.drawRoomScript._lastPoint, wallDto, null, null, null, null, null, null, null, null, null, null, pointDto);

            #endregion
        }
        else
        {
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.DrawRoomPoint, null, null, null, null, null, null, null, null, null, null, null, null, pointDto);
        }



        // The new DTO becomes the last point for the next call.
        DrawRoomScript.drawRoomScript._lastPoint = pointDto;

        // Closure data refreshes after the last point moved on.
        if (DrawRoomScript.drawRoomScript.isAddClosePoints)
        {
            addClosePoints(pointDto);
        }
        else
        {
            RefreshSuggestionClosingPath(pointDto);

        }
    }

    /// <summary>
    /// Clears the suggestions currently shown, then computes and shows new ones for pointDto. A
    /// null pointDto only clears them, and ClosePaths keeps the old list in that case.
    /// </summary>
    public void RefreshSuggestionClosingPath(RoomPointDto pointDto)
    {
        if (ClosePaths != null)
            CustomDrawCreateObj.instance.clearSuggestionClosingPoints(ClosePaths);
        if (pointDto != null)
        {
            ClosePaths = checkCurPointCanClosed(pointDto);
            if (ClosePaths != null)
                CustomDrawCreateObj.instance.createSuggestionClisingPoints(ClosePaths);
        }
    }
    /// <summary>
    /// Current point can be associated closed point for calculation
    /// </summary>
    /// <param name="_newPoint"></param>
    public void addClosePoints(RoomPointDto _newPoint)
    {
        // The flag is reset first, so each time it is set only one point collects candidates. The
        // new point goes into closePoints together with its neighbours: with two or more walls,
        // the far end of each wall; with one wall, both ends of that wall, which adds the new
        // point again. Then every other point with exactly one wall, an open end of a chain, is
        // examined below.
        DrawRoomScript.drawRoomScript.isAddClosePoints = false;
        List<RoomWallDto> curPointBeginWalls = null;
        List<RoomWallDto> curPointEndWalls = null;
        RoomPointDto theBeginP = null;
        RoomPointDto theEndP = null;

        DrawRoomScript.drawRoomScript.closePoints.Add(_newPoint);

        ShareMethods.GetWallsByPoint(_newPoint, out curPointBeginWalls, out curPointEndWalls);

        // thetypes of lines in the same line have two connection points connected
        if (2 <= curPointBeginWalls.Count + curPointEndWalls.Count)
        {
            foreach (RoomWallDto rw in curPointBeginWalls)
            {
                theBeginP = ShareMethods.GetPointDataByGUID(rw.BeginPointGUID);
                theEndP = ShareMethods.GetPointDataByGUID(rw.EndPointGUID);
                // Whichever end of the wall is not the new point is the neighbour that gets added.
                if (_newPoint.gUID == theBeginP.gUID)
                {
                    DrawRoomScript.drawRoomScript.closePoints.Add(theEndP);
                }
                else
                {
                    DrawRoomScript.drawRoomScript.closePoints.Add(theBeginP);
                }

            }
            foreach (RoomWallDto rw in curPointEndWalls)
            {
                theBeginP = ShareMethods.GetPointDataByGUID(rw.BeginPointGUID);
                theEndP = ShareMethods.GetPointDataByGUID(rw.EndPointGUID);
                if (_newPoint.gUID == theBeginP.gUID)
                {
                    DrawRoomScript.drawRoomScript.closePoints.Add(theEndP);
                }
                else
                {
                    DrawRoomScript.drawRoomScript.closePoints.Add(theBeginP);
                }

            }
        }
        else if (1 == curPointBeginWalls.Count + curPointEndWalls.Count)
        {
            RoomWallDto curWall = null;
            /*Only one point can be completely closed
             * If there are two available points, there must be another point connected with the previous point
             */
            if (curPointBeginWalls.Count != 0)
            {
                curWall = curPointBeginWalls[0];
            }
            else
            {
                curWall = curPointEndWalls[0];
            }

            // With a single wall both of its end points are added, one of which is the new point
            // itself.
            DrawRoomScript.drawRoomScript.closePoints.Add(ShareMethods.GetPointDataByGUID(curWall.BeginPointGUID));

            DrawRoomScript.drawRoomScript.closePoints.Add(ShareMethods.GetPointDataByGUID(curWall.EndPointGUID));
        }
        /*
         * The code below is important.
         * In short, every point created, the previous point search
         * Whether it can be connected with the current point to form a space and save
         * */
        foreach (RoomPointDto lastPoint in ShareMethods.currentProgramData.PointList)
        {
            // Reference comparison: the loop skips only the exact object that was passed in.
            if (lastPoint != _newPoint)
            {
                curPointBeginWalls = null;
                curPointEndWalls = null;
                ShareMethods.GetWallsByPoint(lastPoint, out curPointBeginWalls, out curPointEndWalls);

                // A point with a single wall is a chain end; the wall count at that wall's other
                // end decides whether it becomes a candidate.
                if (1 == curPointBeginWalls.Count + curPointEndWalls.Count)
                {
                    if (curPointBeginWalls.Count == 1)
                    {
                        foreach (RoomWallDto rw in curPointBeginWalls)
                        {
                            List<RoomWallDto> otherBeginWalls = null;
                            List<RoomWallDto> otherEndWalls = null;
                            theBeginP = ShareMethods.GetPointDataByGUID(rw.BeginPointGUID);
                            theEndP = ShareMethods.GetPointDataByGUID(rw.EndPointGUID);

                            if (lastPoint != theBeginP)
                            {
                                ShareMethods.GetWallsByPoint(theBeginP, out otherBeginWalls, out otherEndWalls);
                                if (1 <= otherBeginWalls.Count + otherEndWalls.Count)
                                {
                                    DrawRoomScript.drawRoomScript.closePoints.Add(lastPoint);
                                }
                            }
                            else
                            {
                                ShareMethods.GetWallsByPoint(theEndP, out otherBeginWalls, out otherEndWalls);
                                if (1 <= otherBeginWalls.Count + otherEndWalls.Count)
                                {
                                    DrawRoomScript.drawRoomScript.closePoints.Add(lastPoint);
                                }
                            }

                        }
                    }
                    else
                    {
                        foreach (RoomWallDto rw in curPointEndWalls)
                        {
                            List<RoomWallDto> otherBeginWalls = null;
                            List<RoomWallDto> otherEndWalls = null;
                            theBeginP = ShareMethods.GetPointDataByGUID(rw.BeginPointGUID);
                            theEndP = ShareMethods.GetPointDataByGUID(rw.EndPointGUID);
                            if (lastPoint != theBeginP)
                            {
                                ShareMethods.GetWallsByPoint(theBeginP, out otherBeginWalls, out otherEndWalls);
                                if (1 <= otherBeginWalls.Count + otherEndWalls.Count)
                                {
                                    DrawRoomScript.drawRoomScript.closePoints.Add(lastPoint);
                                }
                            }
                            else
                            {
                                ShareMethods.GetWallsByPoint(theEndP, out otherBeginWalls, out otherEndWalls);
                                if (1 <= otherBeginWalls.Count + otherEndWalls.Count)
                                {
                                    DrawRoomScript.drawRoomScript.closePoints.Add(lastPoint);
                                }
                            }

                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Check the new straight line can go completely
    /// </summary>
    /// <param name="newLineBP"></param>Starting point
    /// <param name="newLineEP"></param>End number
    /// <param name="BPGUID"></param>Initial GUID
    /// <param name="EPGUID"></param>End of the GUID
    /// <returns>Boolean value indicating whether the line can be completed</returns>
    private bool CheckNewLineIntersectionAllWall(Vector2 newLineBP, Vector2 newLineEP, string BPGUID, string EPGUID)
    {
        // True means the proposed segment from newLineBP to newLineEP is blocked. A null BPGUID or
        // EPGUID marks that end as a new bend point rather than an existing point; such an end may
        // not lie on any wall, while an existing end may. Live points other than the two named
        // ends must not lie on the segment.
        bool returnValue = false;
        foreach (RoomWallDto rw in ShareMethods.currentProgramData.WallList)
        {
            if (rw == null || rw.DeleteStatus == 1)
            {
                continue;
            }
            RoomPointDto startP = null;
            RoomPointDto endP = null;
            ShareMethods.GetWallBeginAndEndPoint(rw, out startP, out endP);
            if (startP != null && startP.DeleteStatus != 1 && endP != null && endP.DeleteStatus != 1)
            {

                Vector2 wSP = new Vector2((float)startP.x, (float)startP.y);
                Vector2 wEP = new Vector2((float)endP.x, (float)endP.y);
                Vector2 intersectionV2 = Vector2.zero;
                // A proper crossing: GetIntersections returns 1 and the crossing lies at least 0.1
                // away from all four endpoints, so walls that meet the segment at its ends do not
                // block it.
                if (DrawRoomScript.drawRoomScript.shareMathD.GetIntersections(wSP, wEP, newLineBP, newLineEP, out intersectionV2) == 1
                    && !(Vector2.Distance(intersectionV2, wSP) < 0.1f)
                    && !(Vector2.Distance(intersectionV2, wEP) < 0.1f)
                    && !(Vector2.Distance(intersectionV2, newLineBP) < 0.1f)
                    && !(Vector2.Distance(intersectionV2, newLineEP) < 0.1f))
                {
                    returnValue = true;
                    break;
                }
                if (!returnValue)
                {
                    if (BPGUID == null)
                    {
                        if (DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(wSP, wEP, newLineBP))
                        {
                            returnValue = true;
                            break;
                        }
                    }

                    if (EPGUID == null)
                    {
                        if (DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(wSP, wEP, newLineEP))
                        {
                            returnValue = true;
                            break;
                        }
                    }
                }
            }
        }

        // The point-on-segment check only runs when no wall has blocked the segment.
        if (!returnValue)
        {
            foreach (RoomPointDto rpd in ShareMethods.currentProgramData.PointList)
            {
                if (rpd == null || rpd.DeleteStatus == 1)
                {
                    continue;
                }

                if (rpd.gUID == BPGUID || rpd.gUID == EPGUID)
                {
                    continue;
                }
                Vector2 pointV2 = new Vector2((float)rpd.x, (float)rpd.y);
                if (DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(newLineBP, newLineEP, pointV2))
                {
                    returnValue = true;
                    break;
                }
            }
        }
        return returnValue;

    }

    /// <summary>
    /// Check the current point can accept the point of connection
    /// </summary>
    /// <param name="_newPoint"></param>Current point
    /// <returns>Returns the list of available condition points</returns>
    private List<ClosePathDto> checkCurPointCanClosed(RoomPointDto _newPoint)
    {
        // Builds closing-path suggestions from closePoints for _newPoint. Candidates that are
        // null, deleted, the point itself or already connected to it are skipped. A candidate
        // within 10 units on x or y gets a direct-line suggestion; otherwise two L-shaped routes
        // through corners are tried. With _newPoint (0,0) and a candidate at (300,200), the
        // corners are (300,0) with curNum 1 and (0,200) with curNum 2. Each is kept only when both
        // of its legs pass CheckNewLineIntersectionAllWall.
        List<ClosePathDto> returnValue = new List<ClosePathDto>();
        // Points already connected to _newPoint need no closing path and are skipped below.
        List<string> allRelationGUIDs = _newPoint.GetAllRelationPointGUIDs();
        //  two endpoints are connected superposed
        for (int i = 0; i < DrawRoomScript.drawRoomScript.closePoints.Count; i++)
        {
            RoomPointDto nowCheckPoint = DrawRoomScript.drawRoomScript.closePoints[i];
            if (nowCheckPoint == null || nowCheckPoint.DeleteStatus == 1)
            {
                continue;
            }
            if (nowCheckPoint.gUID == _newPoint.gUID)
            {
                continue;
            }

            if (allRelationGUIDs.Contains(nowCheckPoint.gUID))
            {
                continue;
            }
            // Near-aligned case: with _newPoint (0,0) and a candidate at (5,400), |dx| = 5 ≤ 10,
            // so a straight link is proposed.
            if (Mathf.Abs((float)nowCheckPoint.x - (float)_newPoint.x) <= 10 || Mathf.Abs((float)nowCheckPoint.y - (float)_newPoint.y) <= 10)
            {
                RoomPointDto curBeginPoint = null;
                // A direct link needs _newPoint to be the end of a wall whose begin is not the
                // candidate; without such a wall no direct suggestion is made.
                ShareMethods.GetWallBeginPointByEndPoint(_newPoint, out curBeginPoint);
                if (curBeginPoint != null && curBeginPoint.gUID != nowCheckPoint.gUID)
                {
                    Vector2 newV2 = new Vector2((float)_newPoint.x, (float)_newPoint.y);
                    Vector2 rP = new Vector2((float)nowCheckPoint.x, (float)nowCheckPoint.y);
                    //  check the connection of the line will not repeat line segment overlap
                    if (!CheckNewLineIntersectionAllWall(newV2, rP, _newPoint.gUID, nowCheckPoint.gUID))
                    {
                        ClosePathDto clDto = new ClosePathDto();
                        clDto.closePoint = nowCheckPoint;
                        // Direct suggestions carry no bend point, so suggestionPoint stays zero
                        // and haveSuggestion false.
                        clDto.suggestionPoint = Vector2.zero;
                        clDto.haveSuggestion = false;
                        clDto.curPoint = _newPoint;
                        clDto.curNum = 1;
                        returnValue.Add(clDto);
                    }
                }

            }
            else
            {
                Vector2 sPoint = new Vector2((float)nowCheckPoint.x, (float)_newPoint.y);
                Vector2 sPoint1 = new Vector2((float)_newPoint.x, (float)nowCheckPoint.y);
                Vector2 bpV2 = new Vector2((float)_newPoint.x, (float)_newPoint.y);
                Vector2 rP = new Vector2((float)nowCheckPoint.x, (float)nowCheckPoint.y);
                // The first leg passes the new point's GUID and a null end; the second passes a
                // null start and the candidate's GUID. This means the bend point itself may not
                // touch any wall.
                if (!CheckNewLineIntersectionAllWall(bpV2, sPoint, _newPoint.gUID, null) && !CheckNewLineIntersectionAllWall(sPoint, rP, null, nowCheckPoint.gUID))
                {

                    ClosePathDto clDto = new ClosePathDto();
                    clDto.closePoint = nowCheckPoint;
                    clDto.suggestionPoint = sPoint;
                    clDto.haveSuggestion = true;
                    clDto.curPoint = _newPoint;
                    clDto.curNum = 1;
                    returnValue.Add(clDto);
                }
                if (!CheckNewLineIntersectionAllWall(bpV2, sPoint1, _newPoint.gUID, null) && !CheckNewLineIntersectionAllWall(sPoint1, rP, null, nowCheckPoint.gUID))
                {
                    ClosePathDto clDto = new ClosePathDto();
                    clDto.closePoint = nowCheckPoint;
                    clDto.suggestionPoint = sPoint1;
                    clDto.haveSuggestion = true;
                    clDto.curPoint = _newPoint;
                    clDto.curNum = 2;
                    returnValue.Add(clDto);
                }

            }
        }
        return returnValue;
    }

    /// <summary>
    /// Inserts a point right after position index in PointList and links it with up to three new
    /// walls: from _lastPoint, from _newlastPoint and to _newnextPoint, each only when that point
    /// exists and is live. Unlike AddPointByVector3 it adds nothing to the Athena solution and
    /// records no undo. With setLastPoint true, the new point becomes the last point only if there
    /// was none; in every other case the last point is cleared in both DrawRoomScript and DrawRoom.
    /// </summary>
    public RoomPointDto AddCenterPointByVector3(Vector3 _newP, int index, RoomPointDto _newlastPoint, RoomPointDto _newnextPoint, bool setLastPoint)
    {
        RoomPointDto pointDto = new RoomPointDto();
        pointDto.gUID = System.Guid.NewGuid().ToString();
        pointDto.x = _newP.x;
        pointDto.y = _newP.y;
        pointDto.DeleteStatus = 0;
        // index + 1 places the new point right after the point at index; an index of -1 inserts it
        // at the front.
        ShareMethods.currentProgramData.PointList.Insert(index + 1, pointDto);


        CreatePointGObj(pointDto, _newP, true);
        List<RoomWallDto> wallDtoList = new List<RoomWallDto>();
        if (DrawRoomScript.drawRoomScript._lastPoint != null && DrawRoomScript.drawRoomScript._lastPoint.DeleteStatus != 1)
        {
            RoomWallDto wallDto = new RoomWallDto();
            wallDto.gUID = System.Guid.NewGuid().ToString();
            wallDto.BeginPointGUID = DrawRoomScript.drawRoomScript._lastPoint.gUID;
            wallDto.EndPointGUID = pointDto.gUID;
            wallDto.DeleteStatus = 0;
            wallDto.thickness = ShareMethods.lineWidth;
            ShareMethods.currentProgramData.WallList.Add(wallDto);
            wallDtoList.Add(wallDto);
        }
        if (_newlastPoint != null && _newlastPoint.DeleteStatus != 1)
        {
            RoomWallDto wallDto1 = new RoomWallDto();
            wallDto1.gUID = System.Guid.NewGuid().ToString();
            wallDto1.BeginPointGUID = _newlastPoint.gUID;
            wallDto1.EndPointGUID = pointDto.gUID;
            wallDto1.DeleteStatus = 0;
            wallDto1.thickness = ShareMethods.lineWidth;
            ShareMethods.currentProgramData.WallList.Add(wallDto1);
            wallDtoList.Add(wallDto1);
        }
        if (_newnextPoint != null && _newnextPoint.DeleteStatus != 1)
        {
            RoomWallDto wallDto2 = new RoomWallDto();
            wallDto2.gUID = System.Guid.NewGuid().ToString();
            wallDto2.BeginPointGUID = pointDto.gUID;
            wallDto2.EndPointGUID = _newnextPoint.gUID;
            wallDto2.DeleteStatus = 0;
            wallDto2.thickness = ShareMethods.lineWidth;
            ShareMethods.currentProgramData.WallList.Add(wallDto2);
            wallDtoList.Add(wallDto2);
        }
        if (setLastPoint)
        {
            if (DrawRoomScript.drawRoomScript._lastPoint == null)
            {
                DrawRoomScript.drawRoomScript._lastPoint = pointDto;
            }
            else
            {
                DrawRoomScript.drawRoomScript._lastPoint = null;
                DrawRoom.ClearLastPoint();
            }
        }
        else
        {
            DrawRoomScript.drawRoomScript._lastPoint = null;
            DrawRoom.ClearLastPoint();
        }




        // Closure data is refreshed for the inserted point whether or not it became the last
        // point.
        if (DrawRoomScript.drawRoomScript.isAddClosePoints)
        {
            addClosePoints(pointDto);
        }
        else
        {
            RefreshSuggestionClosingPath(pointDto);

        }

        return pointDto;
    }


    /// <summary>
    /// Moves every live point object back to its data coordinates at z -15, then shows or hides all
    /// 2D room points; isHidden true hides them.
    /// </summary>
    public void ReloadAllPointGObj(bool isHidden)
    {
        foreach (var point in ShareMethods.currentProgramData.PointList)
        {
            if (point == null || point.DeleteStatus == 1)
            {
                continue;
            }
            GameObject pointGObj = ShareMethods.GetPointGObj(point);
            if (pointGObj != null)
            {
                pointGObj.transform.localPosition = new Vector3((float)point.x, (float)point.y, -15f);
            }


        }

        ShareMethods.showOrHidden2DRoomPoint(!isHidden);

    }




    /// <summary>
    /// Create point
    /// </summary>
    /// <param name="pointObj"></param> GUID of the point
    public void CreatePointGObj(AthenaPoint pointObj, Vector3 v3, bool isLocalPosition)
    {
        // Creates or reuses the object for an Athena point. The object is found by name under
        // GlobalObject.points, so the GUID is the key and a second call only repositions it.
        // Placement is world or local according to isLocalPosition; then z is forced to -15 and
        // size, scale and collider are reset. While drawing, the new object takes over the
        // selection from the previous one.
        GameObject holder = ShareMethods.GetSubGameObjectBySubName(GlobalObject.points, pointObj.GUID);
        if (holder == null)
        {
            holder = NGUITools.AddChild(GlobalObject.points, DrawRoomScript.drawRoomScript.pointPrefab);
        }
        holder.name = pointObj.GUID;
        holder.tag = "Point";
        if (isLocalPosition)
        {
            holder.transform.localPosition = new Vector3(v3.x, v3.y, 0);
        }
        else
        {
            holder.transform.position = new Vector3(v3.x, v3.y, 0);
        }
        // Whatever local z the placement produced, point objects end at -15.
        holder.transform.localPosition = new Vector3(holder.transform.localPosition.x, holder.transform.localPosition.y, -15f);
        holder.GetComponent<UISprite>().GetComponent<UIWidget>().width = PlatformDefaultValue.pointSize;
        holder.GetComponent<UISprite>().GetComponent<UIWidget>().height = PlatformDefaultValue.pointSize;
        holder.transform.localScale = new Vector3(1, 1, 1);
        holder.transform.GetComponent<BoxCollider>().size = new Vector3(PlatformDefaultValue.pointBoxSize, PlatformDefaultValue.pointBoxSize, 15f);

        // While drawing, the previously selected point is restyled as unselected before this one
        // becomes selected.
        if (DrawRoomScript.drawRoomScript.isDrawRoom)
        {
            if (DrawRoomScript.drawRoomScript.gaOrigenPoint != null)
            {
                //Begin drawing will check what color should be set

                setPointSelectedStatus(DrawRoomScript.drawRoomScript.gaOrigenPoint, false);
            }

            DrawRoomScript.drawRoomScript.gaOrigenPoint = holder;
            setPointSelectedStatus(DrawRoomScript.drawRoomScript.gaOrigenPoint, true);
        }

        DrawRoomScript.drawRoomScript.set2DPointScale(null, holder);
    }

    /// <summary>
    /// RoomPointDto overload. It works like the Athena one, except that a world placement writes
    /// the resulting local x and y back into pointObj, keeping the data in points-local space. The
    /// default is a local position.
    /// </summary>
    public void CreatePointGObj(RoomPointDto pointObj, Vector3 v3, bool isLocalPosition = true)
    {
        GameObject holder = ShareMethods.GetSubGameObjectBySubName(GlobalObject.points, pointObj.gUID);
        if (holder == null)
        {
            holder = NGUITools.AddChild(GlobalObject.points, DrawRoomScript.drawRoomScript.pointPrefab);
        }
        holder.name = pointObj.gUID;
        holder.tag = "Point";
        if (isLocalPosition)
        {
            holder.transform.localPosition = new Vector3(v3.x, v3.y, 0);
        }
        else
        {
            // World placement: the object's local position after the move becomes the DTO's
            // coordinates.
            holder.transform.position = new Vector3(v3.x, v3.y, 0);
            pointObj.x = holder.transform.localPosition.x;
            pointObj.y = holder.transform.localPosition.y;
        }

        holder.transform.localPosition = new Vector3(holder.transform.localPosition.x, holder.transform.localPosition.y, -15f);
        holder.transform.GetComponent<BoxCollider>().size = new Vector3(PlatformDefaultValue.pointBoxSize, PlatformDefaultValue.pointBoxSize, 15f);
        holder.GetComponent<UISprite>().GetComponent<UIWidget>().width = PlatformDefaultValue.pointSize;
        holder.GetComponent<UISprite>().GetComponent<UIWidget>().height = PlatformDefaultValue.pointSize;
        holder.transform.localScale = new Vector3(1, 1, 1);
        if (DrawRoomScript.drawRoomScript.isDrawRoom)
        {
            if (DrawRoomScript.drawRoomScript.gaOrigenPoint != null)
            {
                //set color
                setPointSelectedStatus(DrawRoomScript.drawRoomScript.gaOrigenPoint, false);
            }

            DrawRoomScript.drawRoomScript.gaOrigenPoint = holder;
            setPointSelectedStatus(DrawRoomScript.drawRoomScript.gaOrigenPoint, true);
        }

        DrawRoomScript.drawRoomScript.set2DPointScale(null, holder);
    }

    /// <summary>
    /// Reports the wall that ends at pointDto to CSencesController.Instance.fnDrawDrawWallComplete
    /// as JSON. The message holds the thickness times 10, the integer read from the wall's Sprite_B
    /// label, and the angle from the wall's begin point to pointDto. A label that is not an integer
    /// leaves length 0; a null pointDto sends nothing.
    /// </summary>
    public void GetWallLengthThinknessAngle(RoomPointDto pointDto)
    {
        ChangeType mResult = new ChangeType();
        if (pointDto != null)
        {
            RoomPointDto wallBeginPoint = null;
            ShareMethods.GetWallBeginPointByEndPoint(pointDto, out wallBeginPoint);
            RoomWallDto wall = null;
            ShareMethods.GetWallBeginAndEndPointByWall(out wall, wallBeginPoint, pointDto);
            List<Vector2> beginV2 = null;
            List<Vector2> endV2 = null;
            RoomPointDto bP = null;
            RoomPointDto eP = null;
            List<Vector2> v2 = ShareMethods.GetWallVertexs(wall, out beginV2, out endV2, out bP, out eP);

            int length = 0;
            GameObject bGO = ShareMethods.GetWallGObj(wall);
            if (bGO != null)
            {
                GameObject sprite_B = ShareMethods.GetSubGameObjectBySubName(bGO, "Sprite_B");
                if (sprite_B != null)
                {
                    UISprite sprite = sprite_B.GetComponent<UISprite>();
                    if (sprite != null)
                    {
                        UILabel lbl = sprite.GetComponentInChildren<UILabel>();
                        if (lbl != null)
                        {
                            // Length comes from the displayed label text; "3500" gives 3500, and
                            // non-numeric text gives 0.
                            int _lbl = 0;
                            if (Int32.TryParse(lbl.text, out _lbl))
                            {
                                length = _lbl;
                            }
                        }
                    }
                }
            }

            // Thickness is multiplied by 10 before sending: a wall thickness of 24 is sent as 240.
            mResult.paramsAry.Thickness = wall.thickness * 10;
            mResult.paramsAry.length = length;
            mResult.paramsAry.angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(new Vector2((float)wallBeginPoint.x, (float)wallBeginPoint.y), new Vector2((float)pointDto.x, (float)pointDto.y));
            string infoStr = JsonConvert.SerializeObject(mResult);
            CSencesController.Instance.fnDrawDrawWallComplete(infoStr);
        }
    }

    /// <summary>
    /// Generate a rectangular room
    /// </summary>
    public void CreateRectRoom(Vector2 fingerPos)
    {
        // Starts a rectangle room at fingerPos. point1 reuses an existing point when
        // addAthenaPoints finds one (isNewPoint false); points 2 to 4 start on the same spot. Four
        // walls 1-2, 3-1, 4-3 and 2-4 join them. Preview objects, point DTOs and wall DTOs are
        // added to PointList and WallList at once, so UpDateRectRoom can move them by GUID.
        var roomWalls = new List<RoomPointDto>();
        DrawHouseV2SenseController.Instance.TranslateToPointDto(out roomWalls);

        // fingerPos is replaced by the adjusted start from DrawRect.ConfirmStartPointPosition.
        DrawRect.ConfirmStartPointPosition(fingerPos, out fingerPos);
        //控制画矩形时，起始点可以增加已存在点
        DrawRect.point1 = FromPointToDo.addAthenaPoints(fingerPos.x, fingerPos.y, out isNewPoint);
        DrawRect.point2 = AthenaPoint.CreatePoint(new Vector3(fingerPos.x, 0, fingerPos.y));
        DrawRect.point3 = AthenaPoint.CreatePoint(new Vector3(fingerPos.x, 0, fingerPos.y));
        DrawRect.point4 = AthenaPoint.CreatePoint(new Vector3(fingerPos.x, 0, fingerPos.y));

        List<AthenaWall> wallList = new List<AthenaWall>();
        DrawRect.SetPointTransform(new Vector3(fingerPos.x, fingerPos.y));
        // In this order the four walls form the loop 1→2→4→3→1.
        wallList.Add(AthenaWall.CreateWall(DrawRect.point1, DrawRect.point2));
        wallList.Add(AthenaWall.CreateWall(DrawRect.point3, DrawRect.point1));
        wallList.Add(AthenaWall.CreateWall(DrawRect.point4, DrawRect.point3));
        wallList.Add(AthenaWall.CreateWall(DrawRect.point2, DrawRect.point4));

        // An existing start point already has an object, so only a new one gets created.
        if (isNewPoint == true)
        {
            CreatePointGObj(DrawRect.point1, new Vector3((float)DrawRect.point1.X, (float)DrawRect.point1.Z, -15f), true);
        }
        CreatePointGObj(DrawRect.point2, new Vector3((float)DrawRect.point2.X, (float)DrawRect.point2.Z, -15f), true);
        CreatePointGObj(DrawRect.point3, new Vector3((float)DrawRect.point3.X, (float)DrawRect.point3.Z, -15f), true);
        CreatePointGObj(DrawRect.point4, new Vector3((float)DrawRect.point4.X, (float)DrawRect.point4.Z, -15f), true);

        //保存point2、point3、point4的GameObject到成员变量
        DrawRect.PointObj2 = ShareMethods.GetPointGObj(DrawRect.point2);
        DrawRect.PointObj3 = ShareMethods.GetPointGObj(DrawRect.point3);
        DrawRect.PointObj4 = ShareMethods.GetPointGObj(DrawRect.point4);


        // The previous preview wall list is emptied; TranslateToWallDto below hands back the new
        // list through its out parameter.
        if (drawRoomFourWallList.Count > 0)
        {
            drawRoomFourWallList.Clear();
        }

        // An existing start point already has a DTO in PointList, so it is not added twice.
        if (isNewPoint == true)
        {
            ShareMethods.currentProgramData.PointList.Add(DrawHouseV2SenseController.Instance.APointDtoFromAthenaPoint(DrawRect.point1));
        }

        ShareMethods.currentProgramData.PointList.Add(DrawHouseV2SenseController.Instance.APointDtoFromAthenaPoint(DrawRect.point2));
        ShareMethods.currentProgramData.PointList.Add(DrawHouseV2SenseController.Instance.APointDtoFromAthenaPoint(DrawRect.point3));
        ShareMethods.currentProgramData.PointList.Add(DrawHouseV2SenseController.Instance.APointDtoFromAthenaPoint(DrawRect.point4));

        // The preview wall DTOs are kept in drawRoomFourWallList as well as WallList, so
        // EndRectRoom can remove exactly these.
        DrawHouseV2SenseController.Instance.TranslateToWallDto(wallList, out drawRoomFourWallList);
        ShareMethods.currentProgramData.WallList.AddRange(drawRoomFourWallList);

        DrawHouseV2SenseController.Instance.TranslateToPointDto(out roomWalls);
    }

    public void UpDateRectRoom()
    {

        // Per-move update. DrawRect.SetPointTransform receives the follow-mouse object's position
        // in GlobalObject.points space, and each corner's object and DTO take the resulting
        // coordinates. Athena points use X and Z while DTOs use x and y, so the DTO's y takes the
        // point's Z. Only the four preview walls are reloaded, without 3D walls or room cycling.
        DrawRect.SetPointTransform(GlobalObject.points.transform.InverseTransformPoint(DrawRoomScript.drawRoomScript.followMouseGObj.transform.position));

        if (DrawRect.PointObj2 != null && DrawRect.point2 != null)//point2的X值 = point1的X值， point2的Z值，等于鼠标的Z值
        {
            DrawRect.PointObj2.transform.localPosition = new Vector3((float)DrawRect.point2.X, (float)DrawRect.point2.Z, -15f);
            // GetPointDataByGUID is used without a null check, so the DTOs added by CreateRectRoom
            // must still be in PointList.
            ShareMethods.GetPointDataByGUID(DrawRect.point2.GUID).x = DrawRect.point2.X;
            ShareMethods.GetPointDataByGUID(DrawRect.point2.GUID).y = DrawRect.point2.Z;

        }

        if (DrawRect.PointObj3 != null && DrawRect.point3 != null)//point2和point3的Z值，都等于鼠标的Z值
        {
            DrawRect.PointObj3.transform.localPosition = new Vector3((float)DrawRect.point3.X, (float)DrawRect.point3.Z, -15f);
            ShareMethods.GetPointDataByGUID(DrawRect.point3.GUID).x = DrawRect.point3.X;
            ShareMethods.GetPointDataByGUID(DrawRect.point3.GUID).y = DrawRect.point3.Z;
        }

        if (DrawRect.PointObj4 != null && DrawRect.point4 != null)//point4的X值 = point1的X值，等于鼠标的X值，point3的Z值，等于鼠标的Z值
        {
            DrawRect.PointObj4.transform.localPosition = new Vector3((float)DrawRect.point4.X, (float)DrawRect.point4.Z, -15f);
            ShareMethods.GetPointDataByGUID(DrawRect.point4.GUID).x = DrawRect.point4.X;
            ShareMethods.GetPointDataByGUID(DrawRect.point4.GUID).y = DrawRect.point4.Z;
        }

        // Only the preview walls are redrawn, so the room set does not change while dragging.
        ReloadAllWall(false, false, drawRoomFourWallList);
    }

    /// <summary>
    /// When you lift your fingers, the creation of a successful room will connect and reload the implementation option within the surrounding room
    /// </summary>
    public void EndRectRoom()
    {

        // Finishes the rectangle drag. The preview wall DTOs, their interior markings and their
        // objects are removed first. If DrawRect.IfCreateRoom agrees, the corners and real walls
        // are added, walls and points are fused with existing ones, rooms are rebuilt and the
        // first live new room is selected. Otherwise the preview points are destroyed. Either way,
        // DrawRect's points are cleared at the end.
        foreach (RoomWallDto rd in drawRoomFourWallList)
        {
            WallWithinController.current.deleteWallWithin(rd);
            ShareMethods.currentProgramData.WallList.Remove(rd);
            AccurateDrawCreateGObj.current.deleteGobj(rd.gUID);

        }
        _lastRoomGuid = "";
        List<RoomDto> newRoomList = null;
        if (DrawRect.IfCreateRoom())
        {
            // A new start point is taken out of the solution before the undo snapshot and put back
            // afterwards, so the snapshot holds the plan without any of the rectangle's points.
            if (isNewPoint == true)
            {
                DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points.Remove(DrawRect.point1);
            }

            //Store them in the Undo to play back.
            string oldJsonStr = DrawHouseV2SenseController.Instance.AthenaJsonStr;
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.drawHouseV2InsertUndoAndRedo(UndoOrRedoType.DrawRectRoom, null, null, oldJsonStr, null);

            if (isNewPoint == true)
            {
                DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points.Add(DrawRect.point1);
            }
            DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points.Add(DrawRect.point2);
            DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points.Add(DrawRect.point3);
            DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points.Add(DrawRect.point4);


            // Walls are added in the same order as in CreateRectRoom: 1-2, 3-1, 4-3, 2-4.
            var wall1 = FromPointToDo.addAthenaWalls(DrawRect.point1, DrawRect.point2);
            var wall2 = FromPointToDo.addAthenaWalls(DrawRect.point3, DrawRect.point1);
            var wall3 = FromPointToDo.addAthenaWalls(DrawRect.point4, DrawRect.point3);
            var wall4 = FromPointToDo.addAthenaWalls(DrawRect.point2, DrawRect.point4);

            // Fusion results from each wall and each corner point are collected. Points fuse only
            // when TestFusePoint allows it, and point1 only when it is new.
            List<AthenaWall> fuseWall1 = FromWallAndRoomToDo.TestFuseWalls(wall1);
            List<AthenaWall> fuseWall2 = FromWallAndRoomToDo.TestFuseWalls(wall2);
            List<AthenaWall> fuseWall3 = FromWallAndRoomToDo.TestFuseWalls(wall3);
            List<AthenaWall> fuseWall4 = FromWallAndRoomToDo.TestFuseWalls(wall4);

            List<AthenaWall> fuseAthenaP1 = null;
            List<AthenaWall> fuseAthenaP2 = null;
            List<AthenaWall> fuseAthenaP3 = null;
            List<AthenaWall> fuseAthenaP4 = null;
            if (isNewPoint == true && FromPointToDo.TestFusePoint(DrawRect.point1))
            {
                fuseAthenaP1 = FromPointToDo.fusePoint(DrawRect.point1);//拉取墙的操作在点合并时进行
            }

            if (FromPointToDo.TestFusePoint(DrawRect.point2))
            {
                fuseAthenaP2 = FromPointToDo.fusePoint(DrawRect.point2);//拉取墙的操作在点合并时进行
            }

            if (FromPointToDo.TestFusePoint(DrawRect.point3))
            {
                fuseAthenaP3 = FromPointToDo.fusePoint(DrawRect.point3);//拉取墙的操作在点合并时进行
            }

            if (FromPointToDo.TestFusePoint(DrawRect.point4))
            {
                fuseAthenaP4 = FromPointToDo.fusePoint(DrawRect.point4);//拉取墙的操作在点合并时进行
            }

            // Fused walls come first and the four rectangle walls last in allWalls.
            List<AthenaWall> allWalls = new List<AthenaWall>();
            if (fuseWall1 != null)
            {
                allWalls.AddRange(fuseWall1);
            }
            if (fuseWall2 != null)
            {
                allWalls.AddRange(fuseWall2);
            }
            if (fuseWall3 != null)
            {
                allWalls.AddRange(fuseWall3);
            }
            if (fuseWall4 != null)
            {
                allWalls.AddRange(fuseWall4);
            }
            if (fuseAthenaP1 != null)
            {
                allWalls.AddRange(fuseAthenaP1);
            }
            if (fuseAthenaP2 != null)
            {
                allWalls.AddRange(fuseAthenaP2);
            }
            if (fuseAthenaP3 != null)
            {
                allWalls.AddRange(fuseAthenaP3);
            }
            if (fuseAthenaP4 != null)
            {
                allWalls.AddRange(fuseAthenaP4);
            }
            allWalls.Add(wall1);
            allWalls.Add(wall2);
            allWalls.Add(wall3);
            allWalls.Add(wall4);

            List<AthenaWall> returnWalls = new List<AthenaWall>();

            List<string> fwcc = new List<string>();

            foreach (AthenaWall aw in allWalls)
            {
                if (aw == null) continue;

                // Deduplication by GUID keeps each wall once and drops walls that are no longer in
                // the solution's wall list.
                if (!fwcc.Contains(aw.GUID) && DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Contains(aw))
                {
                    fwcc.Add(aw.GUID);
                    returnWalls.Add(aw);
                }

            }

            var wallWithoutDup = DrawRect.WallToWall(returnWalls);

            //在编辑房间尺寸时，墙包DTO发生替换，将老的墙包上的门窗洞记录下来，重新绘制后再把DTO上的相对关系赋值到新的DTO上。

            var oldDoorWall = setOldDoorWinHoleWall();
            // Rooms are rebuilt after the door, window and hole walls were captured on the
            // previous line, and the captured items are restored after the reload.
            DrawHouseV2SenseController.Instance.CreateRoomDtoByAthenaRoom(true);
            // A full reload with room cycling returns the rooms that CycleAllLine created; they
            // are used below to pick the room to select.
            newRoomList = ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList);
            //Restore the DTO door hole and window hole right
            setDeleteWallDoorWinHole(oldDoorWall);

            // In interior-wall marking mode, the interior lines of all walls are refreshed in a
            // coroutine.
            if (DrawRoomScript.drawRoomScript.wallMarkingLineType == DrawRoomScript.WallMarkingLine.InteriorWall)
            {
                StartCoroutine(WallWithinController.current.RefreshWallWithin(ShareMethods.currentProgramData.WallList, null));
            }
        }
        else
        {
            // If no room came of the drag, the preview points are destroyed. A new start point is
            // also removed from the solution; an existing one keeps its object.
            if (isNewPoint == true)
            {
                DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points.Remove(DrawRect.point1);
            }
            GameObject p1 = ShareMethods.GetPointGObj(DrawRect.point1);
            if (p1 != null && isNewPoint == true)
            {
                DestroyObject(p1);
            }
            GameObject p2 = ShareMethods.GetPointGObj(DrawRect.point2);
            if (p2 != null)
            {
                DestroyObject(p2);
            }
            GameObject p3 = ShareMethods.GetPointGObj(DrawRect.point3);
            if (p3 != null)
            {
                DestroyObject(p3);
            }
            GameObject p4 = ShareMethods.GetPointGObj(DrawRect.point4);
            if (p4 != null)
            {
                DestroyObject(p4);
            }
            // Room DTOs are rebuilt even when no room came of the drag.
            DrawHouseV2SenseController.Instance.CreateRoomDtoByAthenaRoom(true);
        }

        DrawHouseV2SenseController.Instance.DeleteObj();
        //Clear AthenaPoint
        DrawRect.SetPointNull();

        // Only the first live new room is selected. The camera target is set from all points with
        // 2800 as the second argument, and the room's floor object becomes currentChooseRoom.
        if (newRoomList != null && newRoomList.Count > 0)
        {
            foreach (RoomDto rd in newRoomList)
            {
                if (rd != null && rd.DeleteStatus == 0)
                {
                    _lastRoomGuid = rd.gUID;
                    ShareMethods.currentClickRoomGUID = _lastRoomGuid;
                    DrawRoomScript.drawRoomScript.cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList, 2800f);
                    DrawRoomScript.drawRoomScript.EndDrawRectRoomMessage();

                    DrawRoomScript.drawRoomScript.drawRoomFourPointList.Clear();
                    DrawRoomScript.drawRoomScript.UnselectedRoom();

                    GameObject newRoomGObj = ShareMethods.GetFloorGObj(_lastRoomGuid);
                    DrawRoomScript.drawRoomScript.currentChooseRoom = newRoomGObj;
                    DrawRoomScript.drawRoomScript.TapSelectRoom(rd);
                    break;
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("EndRectRoom end", false);
    }

    /// <summary>
    /// 在编辑房间尺寸时，墙包DTO发生替换，将老的墙包上的门窗洞记录下来，重新绘制后再把DTO上的相对关系赋值到新的DTO上。
    /// </summary>
    /// <returns></returns>
    private List<RoomWallDto> setOldDoorWinHoleWall()
    {
        // Returns live walls that carry at least one live door, window or hole (DeleteStatus 0). A
        // wall whose lists hold only deleted items is not returned.
        List<RoomWallDto> returnValues = new List<RoomWallDto>();
        foreach (RoomWallDto rw in ShareMethods.currentProgramData.WallList)
        {
            if (rw != null && rw.DeleteStatus != 1)
            {
                if ((rw.WallDoorList != null && rw.WallDoorList.Count != 0) ||
                    (rw.WallWindowList != null && rw.WallWindowList.Count != 0) ||
                    (rw.WallHoleList != null && rw.WallHoleList.Count != 0))
                {
                    bool isNewSave = false;
                    foreach (RoomWallDoorDto wallD in rw.WallDoorList)
                    {
                        if (wallD != null && wallD.DeleteStatus == 0)
                        {
                            isNewSave = true;
                            break;
                        }

                    }

                    foreach (RoomWallWindowDto wallW in rw.WallWindowList)
                    {
                        if (wallW != null && wallW.DeleteStatus == 0)
                        {
                            isNewSave = true;
                            break;
                        }

                    }

                    foreach (RoomWallHoleDto wallH in rw.WallHoleList)
                    {
                        if (wallH != null && wallH.DeleteStatus == 0)
                        {
                            isNewSave = true;
                            break;
                        }

                    }

                    if (isNewSave)
                    {
                        returnValues.Add(rw);
                    }
                }
            }
        }
        return returnValues;
    }

    /// <summary>
    /// 撤销操作时，删除旧墙上的门窗，恢复房间关系
    /// </summary>
    /// <param name="_oldWalls"></param>提取的墙列表
    public void setDeleteWallDoorWinHole(List<RoomWallDto> _oldWalls)
    {
        // For each given wall that is now deleted, every live door, window and hole object is
        // snapped to a wall again by CheckDoorOrWinAdsorptionWall: type 0 for doors, 1 for
        // windows, 2 for holes. It is then placed again on whatever wall became its parent. Walls
        // that are still live are skipped.
        foreach (RoomWallDto rw in _oldWalls)
        {
            if (rw != null && rw.DeleteStatus != 0)
            {
                if (rw.WallDoorList != null && rw.WallDoorList.Count > 0)
                {
                    for (int a = rw.WallDoorList.Count - 1; a >= 0; a--)
                    {
                        RoomWallDoorDto doorDto = rw.WallDoorList[a];
                        if (doorDto != null && doorDto.DeleteStatus == 0)
                        {
                            GameObject wd = ShareMethods.GetWinAndDoor2DGObj(doorDto.gUID);

                            if (wd != null)
                            {
                                CHouse2D.cHouse2D.CheckDoorOrWinAdsorptionWall(wd, 0);

                                if (wd.transform.parent != null)
                                {
                                    GameObject wall = wd.transform.parent.gameObject;
                                    CHouse2D.cHouse2D.RefreshWindowAndDoorLocation(wall, null, wd, null);
                                }
                            }
                        }
                    }
                }

                if (rw.WallWindowList != null && rw.WallWindowList.Count > 0)
                {
                    for (int a = rw.WallWindowList.Count - 1; a >= 0; a--)
                    {
                        RoomWallWindowDto windowDto = rw.WallWindowList[a];
                        if (windowDto != null && windowDto.DeleteStatus == 0)
                        {
                            GameObject wd = ShareMethods.GetWinAndDoor2DGObj(windowDto.gUID);

                            if (wd != null)
                            {
                                CHouse2D.cHouse2D.CheckDoorOrWinAdsorptionWall(wd, 1);

                                if (wd.transform.parent != null)
                                {
                                    GameObject wall = wd.transform.parent.gameObject;
                                    CHouse2D.cHouse2D.RefreshWindowAndDoorLocation(wall, wd, null, null);
                                }
                            }
                        }
                    }
                }

                if (rw.WallHoleList != null && rw.WallHoleList.Count > 0)
                {
                    for (int a = rw.WallHoleList.Count - 1; a >= 0; a--)
                    {
                        RoomWallHoleDto holeDto = rw.WallHoleList[a];
                        if (holeDto != null && holeDto.DeleteStatus == 0)
                        {
                            GameObject wd = ShareMethods.GetWinAndDoor2DGObj(holeDto.gUID);

                            if (wd != null)
                            {
                                CHouse2D.cHouse2D.CheckDoorOrWinAdsorptionWall(wd, 2);

                                if (wd.transform.parent != null)
                                {
                                    GameObject wall = wd.transform.parent.gameObject;
                                    CHouse2D.cHouse2D.RefreshWindowAndDoorLocation(wall, null, null, wd);
                                }
                            }
                        }
                    }
                }
            }

        }

    }


    /// <summary>
    /// Re-sort the points, create walls
    /// </summary>
    /// <param name="overlapWallPoints"></param>Point two-dimensional array
    /// <param name="index"></param>Inde1水平线，2垂直线
    /// <returns></returns>
    public List<RoomWallDto> OverlapPointSortCreateWall(List<RoomPointDto> overlapWallPoints, int index)
    {
        // Removes duplicate points by GUID, sorts them from largest to smallest by y (index 1) or
        // by x (any other index) with a bubble sort, and links consecutive points with new wall
        // DTOs. Points with y 3, 1 and 2 sort to 3, 2, 1 and give the walls 3→2 and 2→1. The walls
        // are only returned, not added to WallList; fewer than two points give an empty list.
        List<RoomPointDto> sortPoints = new List<RoomPointDto>();
        //De-duplication process
        foreach (RoomPointDto rp in overlapWallPoints)
        {
            // The duplicate check is linear per point, so the whole pass is quadratic in the
            // number of points.
            int matchCount = 0;
            foreach (RoomPointDto p1 in sortPoints)
            {
                if (p1.gUID == rp.gUID)
                {
                    matchCount++;
                }
            }
            if (matchCount == 0)
            {
                sortPoints.Add(rp);
            }
        }

        if (index == 1)//水平
        {
            //在大循环内，通过每次循环交换相邻两个元素中前面一个大于后面一个来将最小的数留到最后面，且有大循环控制趟数
            for (int i = 0; i < sortPoints.Count; ++i)
            {
                for (int j = 0; j < sortPoints.Count - i; ++j)
                {

                    // The guard j + 1 != Count protects the last index, because the inner bound
                    // Count - i lets j reach Count - 1 on the first pass.
                    if (j + 1 != sortPoints.Count && sortPoints[j].y < sortPoints[j + 1].y)
                    {
                        RoomPointDto rp = sortPoints[j];
                        sortPoints[j] = sortPoints[j + 1];
                        sortPoints[j + 1] = rp;
                    }
                }
            }
        }
        else//垂直
        {
            //在大循环内，通过每次循环交换相邻两个元素中前面一个大于后面一个来将最小的数留到最后面，且有大循环控制趟数
            for (int i = 0; i < sortPoints.Count; ++i)
            {
                for (int j = 0; j < sortPoints.Count - i; ++j)
                {

                    if (j + 1 != sortPoints.Count && sortPoints[j].x < sortPoints[j + 1].x)
                    {
                        RoomPointDto rp = sortPoints[j];
                        sortPoints[j] = sortPoints[j + 1];
                        sortPoints[j + 1] = rp;
                    }
                }
            }
        }


        List<RoomWallDto> newWalls = new List<RoomWallDto>();
        // Walls always run from the larger coordinate to the smaller, following the sorted order.
        for (int i = 0; i < sortPoints.Count; i++)
        {
            if (i != sortPoints.Count - 1)
            {
                int beginIndex = i;
                int endIndex = i + 1;

                RoomWallDto wallDto = new RoomWallDto();
                wallDto.gUID = System.Guid.NewGuid().ToString();
                wallDto.BeginPointGUID = sortPoints[beginIndex].gUID;
                wallDto.EndPointGUID = sortPoints[endIndex].gUID;
                wallDto.DeleteStatus = 0;
                wallDto.thickness = ShareMethods.lineWidth;
                newWalls.Add(wallDto);
            }
        }

        return newWalls;
    }

    /// <summary>
    /// Find the wall mark to display the position of the midpoint of the wall line, in two cases
    /// In the case of no access, the location of the midpoint of the sample
    /// In the case of access, select the midpoint of the exterior wall
    /// </summary>
    /// <param name="v2"></param>
    public double GetWallLength(List<Vector2> v2, RoomPointDto beginP, RoomPointDto endP, bool isClockwise)
    {
        // Returns the length shown for a wall. In CenterWall mode it is the distance between the
        // two points. Otherwise it is measured along one side of the wall outline v2, chosen by
        // isClockwise and the marking mode, with indices picked by how many walls meet at each
        // end. v2 must then hold up to six vertices. This reads the class's own private
        // wallMarkingLineType, not DrawRoomScript's.
        double length = 0;
        //得到房间墙包时，可以得到BeginP和EndP为房间的点，那么如果分别被2个连接线连接的点，那么nowLenV2s得到的就是被2道墙连接的点（nowLenV2s.count = 6）
        List<RoomWallDto> beginWalls = null;
        List<RoomWallDto> endWalls = null;
        ShareMethods.GetWallsByPoint(beginP, out beginWalls, out endWalls);
        // The wall counts at each end include this wall, so more than 2 means at least two other
        // walls join there.
        int beginCount = beginWalls.Count + endWalls.Count;

        ShareMethods.GetWallsByPoint(endP, out beginWalls, out endWalls);
        int endCount = beginWalls.Count + endWalls.Count;


        if (wallMarkingLineType == DrawRoomScript.WallMarkingLine.CenterWall)
        {
            length = (double)Vector2.Distance(new Vector2((float)beginP.x, (float)beginP.y), new Vector2((float)endP.x, (float)endP.y));
        }

        else
        {
            // isInNum equals isClockwise in InteriorWall mode and its opposite in any other
            // non-center mode.
            bool isInNum = true;

            if (wallMarkingLineType == DrawRoomScript.WallMarkingLine.InteriorWall)
            {
                if (isClockwise)
                {
                    isInNum = true;
                }
                else
                {
                    isInNum = false;
                }
            }
            else
            {
                if (isClockwise)
                {
                    isInNum = false;
                }
                else
                {
                    isInNum = true;
                }
            }

            //New rule, do not connect when the wall size in order
            //0   1道墙连接，beginP < endP  顺时针长度    0 - 4
            //1   2道墙连接，beginP < endP  顺时针长度    0 - 5
            //2   1道墙连接，beginP > endP  顺时针长度    2 - 3 
            //3   2道墙连接，beginP > endP  顺时针长度    1 - 2
            //0   1道墙连接，beginP < endP  逆时针长度  1 - 2
            //1   2道墙连接，beginP < endP  逆时针长度  2 - 3
            //2   1道墙连接，beginP > endP  逆时针长度  0 - 5
            //3   2道墙连接，beginP > endP  逆时针长度  0 - 4
            if (isInNum)//顺时针
            {
                Vector2 beginV2 = v2[0];
                Vector2 endV2 = new Vector2(0, 0);
                // Clockwise side measured from v2[0]: it ends at v2[3] when both ends have at most
                // two walls, at v2[4] when exactly one end has more, and at v2[5] when both do.
                if (endCount > 2)
                {
                    if (beginCount > 2)
                    {
                        endV2 = v2[5];
                    }
                    else
                    {
                        endV2 = v2[4];
                    }
                }
                else
                {
                    if (beginCount > 2)
                    {
                        endV2 = v2[4];
                    }
                    else
                    {
                        endV2 = v2[3];
                    }

                }
                length = Vector2.Distance(beginV2, endV2);
            }
            else//逆时针
            {
                Vector2 beginV2 = new Vector2(0, 0);
                Vector2 endV2 = new Vector2(0, 0);
                // The other side is v2[2]–v2[3] when the begin point has more than two walls, and
                // v2[1]–v2[2] otherwise.
                if (beginCount > 2)
                {
                    beginV2 = v2[2];
                    endV2 = v2[3];
                }
                else
                {
                    beginV2 = v2[1];
                    endV2 = v2[2];
                }
                length = Vector2.Distance(beginV2, endV2);
            }
        }

        return length;
    }

    /// <summary>
    /// Click on a room-building, according to the custom size of each wall to change the brush mesh brush
    /// Room room click successful return value
    /// </summary>
    /// <param name="room"></param>
    public List<RoomDto> ReloadAllWall(bool isCreate3DWall, bool isCycleAllLine, List<RoomWallDto> changeWalls, bool isDragUpDateWallCall = false)
    {
        // Redraws changeWalls. When isCycleAllLine is set it also recomputes rooms through
        // CycleAllLine and returns the new rooms; otherwise the returned list is empty. First
        // every live wall is indexed by its live begin and end point GUIDs, so GetWallVertexs can
        // find neighbours without scanning the whole list.
        List<RoomWallDto> newWallDto = new List<RoomWallDto>();
        Dictionary<string, RoomPointDto> pDic = ShareMethods.currentProgramData.getPointDic();
        Dictionary<string, List<RoomWallDto>> beginPointWallsDic = new Dictionary<string, List<RoomWallDto>>();
        Dictionary<string, List<RoomWallDto>> endPointWallsDic = new Dictionary<string, List<RoomWallDto>>();
        foreach (RoomWallDto rw in ShareMethods.currentProgramData.WallList)
        {
            if (rw == null || rw.DeleteStatus == 1 || pDic == null)
            {
                continue;
            }

            // A wall pointing at a missing or deleted point is left out of that point's list.
            if (!string.IsNullOrEmpty(rw.BeginPointGUID) && pDic.ContainsKey(rw.BeginPointGUID))
            {
                RoomPointDto bp = pDic[rw.BeginPointGUID];
                if (bp != null && bp.DeleteStatus == 0)
                {
                    if (beginPointWallsDic.ContainsKey(rw.BeginPointGUID))
                    {
                        if (!beginPointWallsDic[rw.BeginPointGUID].Contains(rw))
                        {
                            beginPointWallsDic[rw.BeginPointGUID].Add(rw);
                        }
                    }
                    else
                    {
                        List<RoomWallDto> addList = new List<RoomWallDto>();
                        addList.Add(rw);
                        beginPointWallsDic.Add(rw.BeginPointGUID, addList);
                    }
                }
            }

            if (!string.IsNullOrEmpty(rw.EndPointGUID) && pDic.ContainsKey(rw.EndPointGUID))
            {
                RoomPointDto ep = pDic[rw.EndPointGUID];
                if (ep != null && ep.DeleteStatus == 0)
                {
                    if (endPointWallsDic.ContainsKey(rw.EndPointGUID))
                    {
                        if (!endPointWallsDic[rw.EndPointGUID].Contains(rw))
                        {
                            endPointWallsDic[rw.EndPointGUID].Add(rw);
                        }
                    }
                    else
                    {
                        List<RoomWallDto> addList = new List<RoomWallDto>();
                        addList.Add(rw);
                        endPointWallsDic.Add(rw.EndPointGUID, addList);
                    }
                }
            }
        }

        // Only walls in changeWalls are redrawn, even though the index covers every wall.
        foreach (RoomWallDto rw in changeWalls)
        {


            if (rw == null)
            {
                continue;
            }
            GameObject wallGObj = ShareMethods.GetWallGObj(rw);
            if (rw.DeleteStatus != 1)
            {
                List<Vector2> beginV2 = null;
                List<Vector2> endV2 = null;
                RoomPointDto bP = null;
                RoomPointDto eP = null;
                if (wallGObj != null)
                {
                    wallGObj.SetActive(true);
                }
                // The prebuilt dictionaries go to GetWallVertexs so neighbouring walls shape this
                // wall's outline.
                List<Vector2> v2 = ShareMethods.GetWallVertexs(rw, out beginV2, out endV2, out bP, out eP, isDragUpDateWallCall, pDic, beginPointWallsDic, endPointWallsDic);


                // The unchanged test needs the same wall, the same end GUIDs, the same vertex
                // count and every vertex within 0.01 at the same index; an identical outline
                // starting at another vertex counts as changed.
                bool haveChange = true;
                if (oldWalls != null && !string.IsNullOrEmpty(rw.gUID) && oldWalls.ContainsKey(rw.gUID))
                {
                    OldWallPointDto oldPoints = oldWalls[rw.gUID];
                    if (oldPoints.wallGUID == rw.gUID && oldPoints.startGUID == rw.BeginPointGUID && oldPoints.endGUID == rw.EndPointGUID && oldPoints.v2.Count == v2.Count)
                    {
                        int rightNum = 0;
                        for (int a = 0; a < v2.Count; a++)
                        {
                            if (Vector2.Distance(v2[a], oldPoints.v2[a]) < 0.01f)
                            {
                                rightNum++;
                            }
                        }
                        if (rightNum == v2.Count)
                        {
                            haveChange = false;
                        }
                    }
                }

                // The cache is updated even when nothing changed. A copy of v2 is stored, so later
                // edits to that list do not reach the cache.
                OldWallPointDto newWallPoints = new OldWallPointDto();
                newWallPoints.wallGUID = rw.gUID;
                newWallPoints.startGUID = rw.BeginPointGUID;
                newWallPoints.endGUID = rw.EndPointGUID;
                newWallPoints.v2 = new List<Vector2>(v2);
                if (oldWalls != null && !string.IsNullOrEmpty(rw.gUID) && oldWalls.ContainsKey(rw.gUID))
                {
                    oldWalls[rw.gUID] = newWallPoints;
                }
                else
                {
                    if (!string.IsNullOrEmpty(rw.gUID))
                    {
                        oldWalls.Add(rw.gUID, newWallPoints);
                    }
                }

                // A wall that matches the cache is skipped even if its GameObject was altered
                // elsewhere, so code that rebuilds wall objects must also drop or change the cache
                // entry.
                if (haveChange)
                {
                    CreateWallGObj(wallGObj, rw.gUID, v2, isCreate3DWall, beginV2, endV2, isCycleAllLine, rw, bP, eP, isDragUpDateWallCall);
                }
            }
            else if (rw.DeleteStatus == 1 && wallGObj != null)
            {
                // Deleted walls lose their interior marking, their 2D object is hidden, and only
                // the first 3D wall object whose name contains the GUID is hidden.
                WallWithinController.current.deleteWallWithin(rw);
                if (wallGObj != null && wallGObj.activeSelf)
                {
                    wallGObj.SetActive(false);
                }
                foreach (GameObject huiguan in CHouse3D.all3DWallParent)
                {
                    if (huiguan != null && !string.IsNullOrEmpty(rw.gUID) && huiguan.name.Contains(rw.gUID))
                    {
                        huiguan.SetActive(false);
                        break;
                    }
                }

                if (oldWalls != null && !string.IsNullOrEmpty(rw.gUID) && oldWalls.ContainsKey(rw.gUID))
                {
                    oldWalls.Remove(rw.gUID);
                }
            }
        }
        List<RoomDto> newRoomList = new List<RoomDto>();
        if (isCycleAllLine)
        {
            // On PC in facsimile state, wall and point colours are set with "show" before rooms
            // are cycled.
            if (DrawRoomScript.drawRoomScript.facsimileState && ShareMethods.curDeviceType != MyDeviceType.IOS && ShareMethods.curDeviceType != MyDeviceType.Android)
            {
                DrawRoomScript.drawRoomScript.SetWallOrPointColor("show");
            }
            // Rooms are always cycled over the whole WallList, not only over changeWalls.
            CycleAllLine(ShareMethods.currentProgramData.WallList, isCreate3DWall, ref newRoomList);

        }

        return newRoomList;
    }

    /// <summary>
    /// Returns one of the two points that GetLineExtendPoint gives for _sV2, _eV2 and extendNum.
    /// The first is the default. Only when exactly one live room lists the wall is
    /// isInPolygonOuterByVecs consulted, and the second point is taken when it returns false for
    /// the first. A wall in no room or in two rooms keeps the first point.
    /// </summary>
    protected Vector2 GetStartPointExtendPointInRoom(RoomWallDto _wall, Vector2 _sV2, Vector2 _eV2, float extendNum)
    {
        Vector2 returnV2 = Vector2.zero;
        Vector2[] extendPoints = DrawRoomScript.drawRoomScript.shareMathD.GetLineExtendPoint(_sV2, _eV2, extendNum);
        Vector2 firstV2 = extendPoints[0];
        Vector2 secondV2 = extendPoints[1];
        returnV2 = firstV2;
        List<RoomDto> roomDatas = new List<RoomDto>();
        foreach (RoomDto rd in ShareMethods.currentProgramData.RoomList)
        {
            if (rd != null && rd.DeleteStatus != 1)
            {
                if (rd.WallGUIDList.Contains(_wall.gUID))
                {
                    if (!roomDatas.Contains(rd))
                    {
                        roomDatas.Add(rd);
                    }
                }
            }
        }
        if (roomDatas.Count == 1)
        {
            List<Vector2> roomV2 = roomDatas[0].getRoomPointV2s(null);
            if (!ShareMethods.isInPolygonOuterByVecs(roomV2, firstV2))
            {
                returnV2 = secondV2;
            }
            else
            {
                if (!ShareMethods.isInPolygonOuterByVecs(roomV2, secondV2))
                {
                    returnV2 = firstV2;
                }
            }
        }
        return returnV2;

    }

    /// <summary>
    /// Moves a wall's Sprite_B label to the point GetStartPointExtendPointInRoom picks for the
    /// wall's midpoint, its begin point and a distance of 20, keeping the label's z. A missing
    /// label or missing points do nothing, and a NaN result leaves the label where it is.
    /// </summary>
    public void setWallLabelLocalPos(RoomWallDto _w)
    {

        GameObject label = ShareMethods.GetSubGameObjectBySubName(ShareMethods.GetWallGObj(_w), "Sprite_B");
        if (label != null)
        {
            RoomPointDto bP = null;
            RoomPointDto eP = null;
            ShareMethods.GetWallBeginAndEndPoint(_w, out bP, out eP);
            if (bP != null && eP != null)
            {
                Vector3 centerV2 = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(bP.MyV2(), eP.MyV2());

                centerV2 = new Vector3(centerV2.x, centerV2.y, -15f);
                Vector2 resultV2 = GetStartPointExtendPointInRoom(_w, new Vector2(centerV2.x, centerV2.y), bP.MyV2(), 20);
                if (float.IsNaN(resultV2.x) == false && float.IsNaN(resultV2.y) == false)
                {
                    label.transform.localPosition = new Vector3(resultV2.x, resultV2.y, label.transform.localPosition.z);
                }

            }

        }
    }

    /// <summary>
    /// Builds or updates one wall's 2D object. It returns without drawing for an empty outline,
    /// missing side lists, a null wall or null end points, or when the end points are less than 1
    /// apart after truncation to int (a distance of 0.9 becomes 0). Missing objects are created
    /// from wallPrefab under GlobalObject.lines, named by GUID and tagged Wall. The mesh and label
    /// come from changeWallGobjMesh. A 3D wall is made only when isCreate3DWall and isCycleAllLine
    /// are both set and the new draw-house code is off.
    /// </summary>
    public void CreateWallGObj(GameObject wallGObj, string GUID, List<Vector2> v2, bool isCreate3DWall, List<Vector2> bl, List<Vector2> el, bool isCycleAllLine, RoomWallDto currentWall, RoomPointDto beginP, RoomPointDto endP, bool isDragUpDateWallCall = false)
    {
        //Validation
        if (v2 == null || v2.Count <= 0) return;

        //Verify end
        if (bl == null || el == null) return;

        bool isFacsimileSmallAngle = false;


        if (currentWall == null) return;

        if (!isFacsimileSmallAngle)
        {
            if (beginP == null || endP == null) return;
            double distance = (int)DrawRoomScript.drawRoomScript.shareMathD.GetLineDistanceByDoubleNum(beginP.x, beginP.y, endP.x, endP.y);
            if (distance < 1) return;
            // The label length is always measured with isClockwise true in this method.
            double length = GetWallLength(v2, beginP, endP, true);

            GameObject go = null;
            if (wallGObj == null)
            {
                go = NGUITools.AddChild(GlobalObject.lines, DrawRoomScript.drawRoomScript.wallPrefab);

                go.name = GUID;
                go.tag = "Wall";
            }
            else
            {
                go = wallGObj;
            }
            changeWallGobjMesh(go, currentWall, v2.ToArray(), beginP.MyV2(), endP.MyV2(), currentWall.thickness, length, false, isDragUpDateWallCall);
        }



        if ((isCreate3DWall && isCycleAllLine) && ShareMethods.isNewDrawHouseCode == false)
        {
            DrawRoomScript.drawRoomScript.cHouse3D.Create3DWall(currentWall, v2, bl, el, isFacsimileSmallAngle);
        }
    }

    /// <summary>
    /// Rebuilds a wall's mesh from the outline v2 and places its child parts. The prefab must
    /// provide children named BOX, Sprite_B and Sprite_A with the components used here, since none
    /// is null-checked. The mesh takes v2 as both vertices and UVs, with triangles from
    /// getWallTris. The label and box are centred between the end points, rotated to the wall and
    /// sized to the length; the label shows length times furnitureScale. A NaN midpoint stops the
    /// method after the mesh.
    /// </summary>
    public void changeWallGobjMesh(GameObject go, RoomWallDto currentWall, Vector2[] v2, Vector2 bpV2, Vector2 ePV2, double wallThickness, double length, bool isTempLine, bool isDragUpDateWallCall = false)
    {
        //Set the z value of the wall
        go.transform.localPosition = new Vector3(0, 0, PlatformDefaultValue.wallZNum);

        //Mesh
        Mesh mesh = go.GetComponent<MeshFilter>().mesh;
        // Clear removes the old triangles first, so the new vertex array may be shorter than the
        // old one.
        mesh.Clear();
        Vector3[] newVertices = new Vector3[v2.Length];

        Vector2[] uvs = v2;
        int[] tris = new int[0];
        tris = getWallTris(v2, isTempLine);

        for (int i = 0; i < newVertices.Length; i++)
        {
            newVertices[i].x = v2[i].x;
            newVertices[i].y = v2[i].y;
            newVertices[i].z = 0;
        }

        mesh.SetVertices(newVertices.ToList());
        mesh.uv = uvs;
        mesh.triangles = tris;
        mesh.RecalculateBounds();
        mesh.RecalculateNormals();


        //Set wall position, rotation
        float wallAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(bpV2, ePV2) + 180;
        Vector3 centerV2 = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(bpV2, ePV2);

        //Determine whether there can be infinity
        centerV2 = new Vector3(centerV2.x, centerV2.y, -15f);
        // A NaN midpoint leaves the mesh rebuilt but the label, box and material untouched.
        if (float.IsNaN(centerV2.x) || float.IsNaN(centerV2.y))
        {
            return;
        }
        // Inverse of the house zoom keeps labels at a constant on-screen size: at zoom 2 they are
        // scaled 0.5.
        float scaleNum = 1.0f / GlobalObject.houseAnchor.transform.localScale.x;

        GameObject boxGObj = null;
        GameObject spriteBGObj = null;


        GameObject solidLinesGObj = null;
        // The scan stops once all three named children are found.
        for (int i = 0; i < go.transform.childCount; i++)
        {
            GameObject subGO = go.transform.GetChild(i).gameObject;
            if (subGO.name == "BOX")
            {
                boxGObj = subGO;
            }
            else if (subGO.name == "Sprite_B")
            {
                spriteBGObj = subGO;
            }
            else if (subGO.name == "Sprite_A")
            {
                solidLinesGObj = subGO;
            }
            if (boxGObj != null && spriteBGObj != null && solidLinesGObj != null) break;
        }



        // SPRITE_B
        UISprite sprite_b = spriteBGObj.GetComponent<UISprite>();

        // Sprite_B is moved under GlobalObject.lines while its position and rotation are set, then
        // parented back. centerV2 and the angle therefore apply in lines space, and because
        // reparenting keeps the world position, the placement survives the move back.
        sprite_b.transform.parent = GlobalObject.lines.transform;
        sprite_b.transform.localPosition = centerV2;
        // The angle is folded with % 360 and by subtracting 180 above 180. anglefromLine 270 gives
        // 450, then 90; 30 gives 210, which stays 210 and becomes 30. Both directions of a wall
        // therefore get the same rotation.
        wallAngle = wallAngle % 360;
        if (wallAngle > 180)
        {
            wallAngle = wallAngle - 180;
        }
        sprite_b.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, wallAngle));


        sprite_b.GetComponentInChildren<UIWidget>().width = (int)length;
        sprite_b.transform.parent = go.transform;
        UILabel sprite_B_label = sprite_b.GetComponentInChildren<UILabel>();
        sprite_B_label.GetComponent<BoxCollider>().enabled = false;
        // The text is length times furnitureScale with format "0": a length of 350 at scale 10
        // shows 3500.
        sprite_B_label.text = System.Convert.ToDouble(length * ShareMethods.furnitureScale).ToString("0");
        float zRotation = sprite_b.transform.localEulerAngles.z;
        // Unity reports localEulerAngles between 0 and 360, so only rotations from 0 to 90 keep
        // the text at 0; all others add a 180 degree turn to the text.
        if ((zRotation <= 90 && zRotation > 0) || (zRotation <= 0 && zRotation >= -90))
        {
            sprite_B_label.transform.localEulerAngles = Vector3.zero;
        }
        else
        {
            sprite_B_label.transform.localEulerAngles = new Vector3(0, 0, 180);
        }

        // Keeps an existing mirror on y while applying the zoom scale.
        if (sprite_B_label.transform.localScale.y < 0)
        {
            sprite_B_label.transform.localScale = new Vector3(scaleNum, -scaleNum, scaleNum);
        }
        else
        {
            sprite_B_label.transform.localScale = new Vector3(scaleNum, scaleNum, scaleNum);
        }
        sprite_B_label.GetComponent<UIWidget>().height = PlatformDefaultValue.wallLabelHeight;
        sprite_B_label.fontSize = PlatformDefaultValue.wallLabelFontSize;

        GameObject labelbg = ShareMethods.GetSubGameObjectBySubName(sprite_B_label.gameObject, "bg");
        if (labelbg != null)
        {
            labelbg.transform.localScale = new Vector3(1, 1, 1);
            // The background width grows with the digits: "3500" gives 4 × wallLabelwidth.
            labelbg.GetComponent<UIWidget>().width = sprite_B_label.text.Length * PlatformDefaultValue.wallLabelwidth;
            labelbg.GetComponent<UIWidget>().height = PlatformDefaultValue.wallLabelHeight;
        }

        //SPRITE_A
        var sprite_A = solidLinesGObj.GetComponent<UISprite>();
        // Sprite_A is hidden on every redraw.
        sprite_A.enabled = false;

        //BOX
        Transform p2 = boxGObj.transform;

        // The box uses the same reparenting as Sprite_B, so it shares the label's position and
        // rotation.
        p2.parent = GlobalObject.lines.transform;
        p2.localPosition = centerV2;
        p2.localRotation = Quaternion.Euler(new Vector3(0, 0, wallAngle));
        p2.GetComponent<UIWidget>().width = (int)length;
        p2.GetComponent<UIWidget>().height = PlatformDefaultValue.wallLabelHeight;
        p2.parent = go.transform;
        BoxCollider b = p2.GetComponent<BoxCollider>();
        if (b != null)
        {
            // The collider's y size becomes twice the wall thickness: thickness 12 gives 24.
            b.size = new Vector3(b.size.x, (float)wallThickness * 2, b.size.y);
        }


        //Default 3D wall color
        if (ShareMethods.curDeviceType == MyDeviceType.IOS || ShareMethods.curDeviceType == MyDeviceType.Android)
        {
            // On iOS and Android the label sprite loses its atlas and the wall gets a transparent
            // diffuse material in defaultWallColor at z -30; other platforms get a plain Diffuse
            // shader.
            sprite_b.atlas = null;
            go.GetComponent<Renderer>().material.shader = Shader.Find("Legacy Shaders/Transparent/Diffuse");
            go.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
            go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, -30f);

        }
        else
        {
            go.GetComponent<Renderer>().material.shader = Shader.Find("Diffuse");
        }

        // When the shareMethods company check passes on Windows, the Sprite_B collider height
        // comes from PlatformDefaultValue; x is kept and z takes the old y.
        if (ShareMethods.shareMethods.curCompanyIsSolriTia() && ShareMethods.curDeviceType == MyDeviceType.Windows)
        {
            BoxCollider csm = spriteBGObj.GetComponent<BoxCollider>();
            Vector3 oldscale = csm.size;

            csm.size = new Vector3(oldscale.x, PlatformDefaultValue.SolriTiaPCWallLabelBoxHeight, oldscale.y);
        }

        // In interior-wall mode the centre label is hidden and the wall's interior marking is
        // refreshed in a coroutine; temporary lines are excluded.
        if (DrawRoomScript.drawRoomScript.wallMarkingLineType == DrawRoomScript.WallMarkingLine.InteriorWall && !isTempLine)
        {
            sprite_b.gameObject.SetActive(false);
            StartCoroutine(WallWithinController.current.RefreshWallWithin(null, currentWall, isDragUpDateWallCall));
        }
    }

    /// <summary>
    /// Calculate the wall solidified image gate, will be a wall model into a drawing gate
    /// </summary>
    /// <param name="v2"></param>All v2 vertex collection
    /// <param name="isTempLine"></param>Whether the calculation is a temporary line
    /// <returns></returns>
    public int[] getWallTris(Vector2[] v2, bool isTempLine)
    {
        // Returns triangle indices for a wall outline. Temporary lines get a fan from vertex 0: 4
        // vertices give 0,1,2 and 0,2,3, and fewer than 3 give none. Other outlines go to
        // PolygonTool.Triangulation, retrying with the vertex list rotated by one each time until
        // triangles come back or every rotation has been tried. Null is returned when all attempts
        // fail.
        int[] returnValue = null;
        if (isTempLine)
        {
            if (v2.Length >= 3)
            {
                bool isIn = false;
                // The fan has Length - 2 triangles, three indices each: 5 vertices give 9 indices.
                int[] aTris = new int[3 * (v2.Length - 2)];
                for (int i = 0; i < v2.Length - 2; i++)
                {
                    aTris[i * 3] = 0;
                    aTris[i * 3 + 1] = i + 1;
                    aTris[i * 3 + 2] = i + 2;
                    if (i + 2 >= v2.Length)
                    {
                        isIn = true;
                        break;
                    }
                }

                if (isIn)
                {
                    aTris = new int[3];
                    aTris[0] = 0;
                    aTris[1] = 1;
                    aTris[2] = 2;
                    return aTris;
                }
                else
                {
                    return aTris;
                }
            }
            else
            {
                return new int[0];
            }
        }

        int wholePointNum = 0;
        List<Vector3> newV3List = new List<Vector3>();
        for (int i = 0; i < v2.Length; i++)
        {
            Vector2 vvv = v2[i];
            newV3List.Add(new Vector3(vvv.x, vvv.y, 0));
        }

        // Each attempt first moves the head vertex to the end, so even the first attempt uses the
        // list rotated by one.
        while (returnValue == null && wholePointNum <= newV3List.Count - 1)
        {
            Vector3 sw = newV3List[0];
            wholePointNum++;
            newV3List.Remove(sw);
            newV3List.Add(sw);
            PolygonTool.Triangulation triangle = new PolygonTool.Triangulation(newV3List);
            triangle.SetCompareAxle(PolygonTool.CompareAxle.Z);
            returnValue = triangle.GetTriangles();
        }
        return returnValue;
    }

    /// <summary>
    /// Outline vertices of a room's floor: the walls from GetInRoomWall (the room's own, plus
    /// nested and loose ones) traced by GetSigleRoomPoint. IsChange2d true keeps plan units; false
    /// with onlyGetpanding false divides by exceptNum.
    /// </summary>
    public List<Vector2> getRoomFloorPointV2s(RoomDto room, bool IsChange2d, bool onlyGetpanding = false, bool mixLinerPoint = true)
    {
        List<RoomWallDto> newWalls = new List<RoomWallDto>();

        newWalls = GetInRoomWall(room, false);

        List<Vector2> rfV2 = new List<Vector2>();
        GetSigleRoomPoint(room, newWalls, ref rfV2, IsChange2d, onlyGetpanding, mixLinerPoint);
        return rfV2;
    }

    /// <summary>
    /// Same tracing as getRoomFloorPointV2s, but returns the FloorPandingsline loops (outline and
    /// holes) instead of the points.
    /// </summary>
    public List<FloorPandingsline> getRoomFloorPandingsline(RoomDto room, bool IsChange2d)
    {
        List<RoomWallDto> newWalls = new List<RoomWallDto>();

        newWalls = GetInRoomWall(room, false);

        List<Vector2> rfV2 = new List<Vector2>();
        return GetSigleRoomPoint(room, newWalls, ref rfV2, IsChange2d, false, true);
    }

    /// <summary>
    /// Determine whether a point is associated with other points
    /// </summary>
    /// <param name="addedGUIDs"></param>
    /// <param name="_point"></param>
    public void checkPointRelation(List<string> addedGUIDs, RoomPointDto _point)
    {
        // Prunes addedGUIDs in place. A point not in the set is ignored. Otherwise its neighbours
        // are narrowed to those in the set, and with one or none left the point is removed from
        // the set.
        if (!addedGUIDs.Contains(_point.gUID))
        {
            return;
        }

        // The neighbour list is walked backwards so entries can be removed during the loop.
        List<string> iPoints = _point.GetAllRelationPointGUIDs();
        for (int ip = iPoints.Count - 1; ip >= 0; ip--)
        {
            string gguid = iPoints[ip];
            if (!addedGUIDs.Contains(gguid))
            {
                iPoints.Remove(gguid);
            }
        }
        //If its associated point is just 2 points, it will recursively check the associated point.
        if (iPoints.Count == 2)
        {
            if (!addedGUIDs.Contains(iPoints[0]) || !addedGUIDs.Contains(iPoints[1]))
            {
                addedGUIDs.Remove(_point.gUID);
                if (addedGUIDs.Contains(iPoints[0]))
                {
                    checkPointRelation(addedGUIDs, ShareMethods.GetPointDataByGUID(iPoints[0]));
                }
                else if (addedGUIDs.Contains(iPoints[1]))
                {
                    checkPointRelation(addedGUIDs, ShareMethods.GetPointDataByGUID(iPoints[1]));
                }
            }
        }
        else if (iPoints.Count <= 1)
        {
            addedGUIDs.Remove(_point.gUID);
        }
    }

    /// <summary>
    /// Wall information, on the wall to detect the room calculation, and update 3D room
    /// </summary>
    /// <param name="_wallLists"></param>New data list
    /// <param name="isCreate3DWall"></param>Whether to draw 3D wall
    public void CycleAllLine(List<RoomWallDto> _wallLists, bool isCreate3DWall, ref List<RoomDto> newRoomList)
    {
        // Recomputes all rooms from the walls. Every room is first marked deleted and its BoDaXian
        // items collected. Usable points and walls become a PlannarGraph whose faces are matched
        // to old rooms or turned into new ones (RefreshAllRoom) and then meshed
        // (RereshAllRoomMesh). Rooms still deleted lose their floors, 3D floors and ceilings,
        // BoDaXian objects and tijiaoxian children, and leave RoomList. Items, products and walls
        // are then assigned to surviving rooms, drawing ends if the room count grew, and the
        // single-room type is reported.
        if (setRoomTypeList == null)
        {
            setRoomTypeList = new List<RoomDto>();
        }
        else
        {
            setRoomTypeList.Clear();
        }
        List<BoDaXianDto> allTjpdx = new List<BoDaXianDto>();
        List<RoomDto> allNeedDelRooms = new List<RoomDto>();
        //list of deleted areas
        foreach (RoomDto rd in ShareMethods.currentProgramData.RoomList)
        {
            if (rd != null)
            {
                if (rd.DeleteStatus == 0)
                {
                    allNeedDelRooms.Add(rd);
                }
                // All rooms start deleted; RefreshAllRoom revives each one that matches a face, so
                // a room still at DeleteStatus 1 afterwards has disappeared.
                rd.DeleteStatus = 1;
                allTjpdx.AddRange(rd.BoDaXianList);
            }
        }
        //Define the initial values to calculate the list of topology
        List<RoomPointDto> nowRealUsePoints = new List<RoomPointDto>();
        foreach (RoomPointDto rdp in ShareMethods.currentProgramData.PointList)
        {
            if (rdp == null || rdp.DeleteStatus != 0)
            {
                continue;
            }

            {
                // Only points that pass CheckDragPointObtainOtherPoint take part in the graph.
                if (ShareMethods.CheckDragPointObtainOtherPoint(rdp))
                {
                    int intXpoint = (int)rdp.x;
                    int intYpoint = (int)rdp.y;
                    // Coordinates whose integer part prints in more than 9 characters, sign
                    // included, are left out: 123456789 passes, while 1000000000 and -123456789 do
                    // not.
                    if (intXpoint.ToString().Length <= 9 && intYpoint.ToString().Length <= 9)
                    {
                        nowRealUsePoints.Add(rdp);
                    }
                }
            }

        }

        List<Line> lines = new List<Line>();
        // Each live wall with at least one endpoint among the usable points becomes a graph edge
        // between the indices of its endpoints in nowRealUsePoints.
        foreach (RoomWallDto rw in _wallLists)
        {
            if (rw == null || rw.DeleteStatus == 1)
            {
                continue;
            }
            RoomPointDto bP = null;
            RoomPointDto eP = null;
            ShareMethods.GetWallBeginAndEndPoint(rw, out bP, out eP);
            int beginIndex = 0;
            int endIndex = 0;
            bool touchesUsablePoint = false;
            for (int j = 0; j < nowRealUsePoints.Count; j++)
            {
                if (bP != null && bP.gUID == nowRealUsePoints[j].gUID)
                {
                    touchesUsablePoint = true;
                    beginIndex = j;
                }
                if (eP != null && eP.gUID == nowRealUsePoints[j].gUID)
                {
                    touchesUsablePoint = true;
                    endIndex = j;
                }
            }

            if (touchesUsablePoint)
            {
                Line l = new Line();
                l.startindex = beginIndex;
                l.endindex = endIndex;
                lines.Add(l);
            }
        }
        // initialize the set of vertex lines
        PlannarGraph graph = new PlannarGraph();
        for (int i = 0; i < nowRealUsePoints.Count; i++)
        {
            RoomPointDto rpd = nowRealUsePoints[i];
            // Vertices are added in nowRealUsePoints order so graph indices equal list indices;
            // coordinates are divided by exceptNum.
            graph.addVertex((float)rpd.x / ShareMethods.exceptNum, (float)rpd.y / ShareMethods.exceptNum);
        }
        // initialize the graph formed by the edges
        foreach (Line l in lines)
        {
            graph.addEdge(l.startindex, l.endindex);
        }

        // initialize topology
        graph.embedding();
        List<List<RoomWallDto>> finallyRoomwalls = new List<List<RoomWallDto>>();
        List<List<RoomPointDto>> finallyRoompoints = new List<List<RoomPointDto>>();

        //Output the data
        foreach (SubPlannarGraph p in graph.subGraphSet)
        {
            // Subgraphs without faces enclose no room and are skipped.
            if (p.faces == null || p.faces.Count <= 0)
            {
                continue;
            }
            foreach (List<int> l in p.faces)
            {
                List<RoomWallDto> drw = new List<RoomWallDto>();
                List<RoomPointDto> rpdList = new List<RoomPointDto>();
                // Each face is a list of vertex indices. Consecutive pairs, including last to
                // first, give the face's walls, and each index gives a point: face [2,5,7] yields
                // the walls 7→2, 2→5 and 5→7 and the points 2, 5, 7.
                for (int i = 0; i < l.Count; i++)
                {
                    RoomPointDto bPD = null;
                    RoomPointDto ePD = null;
                    if (i == 0)
                    {
                        bPD = nowRealUsePoints[(l[l.Count - 1])];
                    }
                    else
                    {
                        bPD = nowRealUsePoints[(l[i - 1])];
                    }
                    ePD = nowRealUsePoints[(l[i])];
                    RoomWallDto rwwDto = null;
                    // A pair with no wall between them adds no wall, and a wall repeated in the
                    // face is listed once.
                    ShareMethods.GetWallBeginAndEndPointByWall(out rwwDto, bPD, ePD);
                    if (rwwDto != null && !drw.Contains(rwwDto))
                    {
                        drw.Add(rwwDto);
                    }
                    rpdList.Add(nowRealUsePoints[(l[i])]);
                }
                finallyRoomwalls.Add(drw);
                finallyRoompoints.Add(rpdList);

            }
        }

        //Give the corresponding data object to assign
        List<RoomDto> oldDtoRooms = new List<RoomDto>();
        // newRoomList receives the created rooms and oldDtoRooms the revived ones, so the two sets
        // can be meshed differently.
        RefreshAllRoom(finallyRoomwalls, finallyRoompoints, ref newRoomList, ref oldDtoRooms);

        //调用优化的模型刷新方法
        RereshAllRoomMesh(newRoomList, oldDtoRooms);

        //Let's go ahead and get the floor mesh and remove all the floor meshes with the room removed.
        List<RoomDto> roomTempWallBypass = new List<RoomDto>();

        // Cleanup of rooms that no face revived: the 2D floor; the 3D floor and ceiling whose
        // names contain the GUID; BoDaXian objects in 2D and 3D; and tijiaoxian children whose
        // names contain one of the room's wall GUIDs.
        foreach (RoomDto rd in ShareMethods.currentProgramData.RoomList)
        {
            if (rd.DeleteStatus == 1)
            {
                //Delete flooring first
                GameObject roomFloor = ShareMethods.GetFloorGObj(rd.gUID);

                if (roomFloor != null) UnityEngine.Object.Destroy(roomFloor);

                roomTempWallBypass.Add(rd);

                //Delete 3D ground
                GameObject del3Dfloor = null;
                foreach (GameObject gg in CHouse3D.all3DFloorParent)
                {
                    if (gg.name.Contains(rd.gUID))
                    {
                        del3Dfloor = gg;
                        break;
                    }
                }
                if (del3Dfloor != null)
                {
                    CHouse3D.all3DFloorParent.Remove(del3Dfloor);
                    UnityEngine.Object.Destroy(del3Dfloor);
                    del3Dfloor = null;
                }

                //delete 3D top
                GameObject del3Dceiling = null;
                foreach (GameObject gg in CHouse3D.all3DCeilingParent)
                {
                    if (gg.name.Contains(rd.gUID))
                    {
                        del3Dceiling = gg;
                        break;
                    }
                }
                if (del3Dceiling != null)
                {
                    CHouse3D.all3DCeilingParent.Remove(del3Dceiling);
                    UnityEngine.Object.Destroy(del3Dceiling);
                    del3Dceiling = null;
                }

                //Delete the involved flue pipes
                if (rd.BoDaXianList != null && rd.BoDaXianList.Count > 0)
                {
                    foreach (BoDaXianDto bd in rd.BoDaXianList)
                    {
                        List<GameObject> lg3D = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(bd, false);
                        for (int i = 0; i < lg3D.Count; i++)
                        {
                            if (lg3D[i] == null) continue;
                            UnityEngine.Object.Destroy(lg3D[i]);
                        }

                        List<GameObject> lg = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs2D(bd, false);

                        for (int i = 0; i < lg.Count; i++)
                        {
                            if (lg[i] == null) continue;
                            UnityEngine.Object.Destroy(lg[i]);
                        }
                    }
                }

                if (GlobalObject.tijiaoxianParent.transform.childCount > 0)
                {
                    foreach (var gu in rd.WallGUIDList)
                    {
                        for (int i = GlobalObject.tijiaoxianParent.transform.childCount - 1; i >= 0; i--)
                        {
                            GameObject rfTi = GlobalObject.tijiaoxianParent.transform.GetChild(i).gameObject;
                            if (rfTi != null && rfTi.name.ToLower().Contains(gu.ToLower()))
                            {
                                if (ShareMethods.GetWallDataByGUID(gu) != null)
                                {
                                    // Names are compared in lower case. A child name containing _a
                                    // clears the wall's A-side ID and any other clears the B-side
                                    // ID, before the child is destroyed.
                                    if (rfTi.name.ToLower().Contains("_a"))
                                    {
                                        ShareMethods.GetWallDataByGUID(gu).WallMeshATiJiaoXianID = null;
                                    }
                                    else
                                    {
                                        ShareMethods.GetWallDataByGUID(gu).WallMeshBTiJiaoXianID = null;
                                    }
                                }
                                UnityEngine.Object.Destroy(rfTi);
                            }
                        }
                    }
                }

            }
        }

        //delete the region and floor associated with the deleted area
        foreach (var rD in roomTempWallBypass)
        {
            // Removal happens after the loop, so RoomList is not changed while it is being
            // enumerated.
            ShareMethods.currentProgramData.RoomList.Remove(rD);
        }

        foreach (RoomDto rd in ShareMethods.currentProgramData.RoomList)
        {
            // Live rooms start with an empty BoDaXian list and get items back below by position.
            rd.BoDaXianList.Clear();
        }

        // Each collected BoDaXian item goes to the first room for which
        // TriangleInPolygonOuterOther is false at the average of the item's points; points (0,0),
        // (10,0), (10,10), (0,10) give (5,5). An item that no room takes has its 2D and 3D objects
        // destroyed.
        foreach (BoDaXianDto bdx in allTjpdx)
        {
            float averageX = 0;
            float averageY = 0;
            foreach (BoDaXianPointDto bdp in bdx.BoDaXianPoints)
            {
                averageX += (float)bdp.X;
                averageY += (float)bdp.Y;
            }

            bool isRelation = false;
            foreach (RoomDto rd in ShareMethods.currentProgramData.RoomList)
            {
                if (!ShareMethods.TriangleInPolygonOuterOther(rd.WallGUIDList, new Vector2(averageX / bdx.BoDaXianPoints.Count, averageY / bdx.BoDaXianPoints.Count)))
                {
                    rd.BoDaXianList.Add(bdx);
                    isRelation = true;
                    break;
                }
            }
            if (!isRelation)
            {
                List<GameObject> lg3D = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(bdx, false);
                for (int i = 0; i < lg3D.Count; i++)
                {
                    if (lg3D[i] == null) continue;
                    UnityEngine.Object.Destroy(lg3D[i]);
                }


                List<GameObject> lg = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs2D(bdx, false);

                for (int i = 0; i < lg.Count; i++)
                {
                    if (lg[i] == null) continue;
                    UnityEngine.Object.Destroy(lg[i]);
                }
            }
        }

        //Determine if the ProductDto follows the indoor space
        foreach (var rd in ShareMethods.currentProgramData.RoomList)
        {
            if (rd.DeleteStatus == 1)
            {
                continue;
            }
            // Product links are rebuilt: the list is cleared, and each live product whose position
            // tests inside the room is linked both ways. A product with an object is placed by
            // that object's position in houseAnchor space; one without an object uses its
            // coordinate string.
            rd.RoomProductDtoGUIDList.Clear();
            //decoration must be a child of the ROOM, so that the room is deleted, decorated to be deleted.
            foreach (RoomProductDto rp in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (rp.DeleteStatus == 1)
                {
                    continue;
                }
                GameObject pGObj = ShareMethods.GetProductGObj(rp.gUID);
                if (pGObj != null)
                {
                    Vector3 vvv = GlobalObject.houseAnchor.transform.InverseTransformPoint(pGObj.transform.position);
                    Vector2 v2 = new Vector2(vvv.x, vvv.y);
                    //if isChildOfRoom.
                    if (!ShareMethods.TriangleInPolygonOuterOther(rd.WallGUIDList, v2))
                    {
                        rp.RoomDtoGuid = rd.gUID;
                        if (!rd.RoomProductDtoGUIDList.Contains(rp.gUID))
                        {
                            rd.RoomProductDtoGUIDList.Add(rp.gUID);
                        }
                    }
                }
                else
                {
                    // The coordinate string has the form x_y, so "120_340" gives the point (120,
                    // 340).
                    string[] productPoints = rp.coordinate.Split('_');
                    Vector2 pPoint = new Vector2(DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(productPoints[0]), DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(productPoints[1]));
                    if (!ShareMethods.TriangleInPolygonOuterOther(rd.WallGUIDList, pPoint))
                    {
                        rp.RoomDtoGuid = rd.gUID;
                        if (!rd.RoomProductDtoGUIDList.Contains(rp.gUID))
                        {
                            rd.RoomProductDtoGUIDList.Add(rp.gUID);
                        }
                    }
                }
            }
            // Group products only get RoomDtoGUID, from their coordinate strings; a later room
            // that also contains one overwrites the value.
            if (ShareMethods.currentProgramData.groupProductList != null && ShareMethods.currentProgramData.groupProductList.Count > 0)
            {
                foreach (var gp in ShareMethods.currentProgramData.groupProductList)
                {
                    if (gp != null && gp.DeleteStatus != 1)
                    {
                        string[] productPoints = gp.coordinate.Split('_');
                        Vector2 pPoint = new Vector2(DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(productPoints[0]), DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(productPoints[1]));
                        if (!ShareMethods.TriangleInPolygonOuterOther(rd.WallGUIDList, pPoint))
                        {
                            gp.RoomDtoGUID = rd.gUID;
                        }
                    }

                }
            }

        }

        // Live rooms now in RoomList, compared with oldRoomCount below.
        int haveROOMNum = 0;
        //Guaranteed a wall of only one room
        foreach (var rd in ShareMethods.currentProgramData.RoomList)
        {
            if (rd != null && rd.DeleteStatus != 1)
            {
                haveROOMNum++;
            }
        }

        // Each live wall takes the GUID of the first live room that lists it and gets its label
        // repositioned; walls in no room are collected.
        List<RoomWallDto> wallNoRoom = new List<RoomWallDto>();
        foreach (var v in ShareMethods.currentProgramData.WallList)
        {
            if (v == null || v.DeleteStatus == 1)
            {
                continue;
            }
            bool isInRoom = false;
            foreach (var rd in ShareMethods.currentProgramData.RoomList)
            {
                if (rd == null || rd.DeleteStatus == 1)
                {
                    continue;
                }
                if (rd.WallGUIDList.Contains(v.gUID))
                {
                    v.RoomDtoGuid = rd.gUID;
                    isInRoom = true;
                    setWallLabelLocalPos(v);
                    break;
                }
            }
            if (!isInRoom)
            {
                if (!wallNoRoom.Contains(v))
                {
                    wallNoRoom.Add(v);
                }
            }
        }

        // Walls in no room take the first room that lists either of their endpoints, and their
        // labels are repositioned either way.
        if (wallNoRoom.Count > 0)
        {
            foreach (var rw in wallNoRoom)
            {
                foreach (var rd in ShareMethods.currentProgramData.RoomList)
                {
                    if (rd.PointGUIDList.Contains(rw.BeginPointGUID) || rd.PointGUIDList.Contains(rw.EndPointGUID))
                    {
                        rw.RoomDtoGuid = rd.gUID;
                        break;
                    }
                }
                setWallLabelLocalPos(rw);
            }
        }

        setRoomTypeList = new List<RoomDto>(newRoomList);
        setRoomTypeList.Clear();

        //If the wall is rebuilt during the drawing process, ending when you want to display the floor
        if (ShareMethods.curDeviceType == MyDeviceType.IOS || ShareMethods.curDeviceType == MyDeviceType.Android)
        {
            // On iOS and Android in DrawWall mode the floors are shown again after every rebuild.
            if (MobileUIManager.GetWindow<MobileTopBtnPanel>() != null && MobileUIManager.GetWindow<MobileTopBtnPanel>().CurrentOpenType == OpenType.DrawWall)
            {
                ShareMethods.SetFloor(true,OpenType.DrawWall);
            }
        }

        //When creating a new room, if the room overlaps the old room, refresh the floor image.
        if (allNeedDelRooms.Count > 0 && newRoomList.Count > 0)
        {
            // New rooms that overlap rooms which vanished inherit their name, type, style and
            // floor and ceiling finishes.
            changeNewRoomFloorAndCeilTex(newRoomList, allNeedDelRooms);
        }

        //If the number of rooms is added, the code block room is created
        if (haveROOMNum > oldRoomCount && DrawRoomScript.drawRoomScript.isDrawRoom)
        {
            //Create the end of the room
            DrawRoomScript.drawRoomScript.EndDrawRoom();
            // The room count grew while drawing, so drawing ends. On iOS and Android in DrawWall
            // mode the move anchor and floors are shown, and the drag-dot tip is replayed for the
            // first three completions, counted through ZFTools. The preview is destroyed and an
            // open number panel is closed.
            if (ShareMethods.curDeviceType == MyDeviceType.IOS || ShareMethods.curDeviceType == MyDeviceType.Android)
            {
                if (MobileUIManager.GetWindow<MobileTopBtnPanel>() != null && MobileUIManager.GetWindow<MobileTopBtnPanel>().CurrentOpenType == OpenType.DrawWall)
                {
                    MobileUIManager.GetWindow<MobileTipPanel>().SetMoveAnchor(true);
                    ShareMethods.SetFloor(true,OpenType.DrawWall);

                    //Show the anchor prompt only when you are sure the drawing is complete
                    if (ZFTools.getMobileAnchorFirstDrawEndStatus() < 3)
                    {
                        MobileUIManager.GetWindow<MobileTipPanel>().DragDotPop.SetActive(false);
                        MobileUIManager.GetWindow<MobileTipPanel>().DragDotPop.SetActive(true);
                        ZFTools.setMobileAnchorFirstDrawEndStatus(ZFTools.getMobileAnchorFirstDrawEndStatus() + 1);
                    }
                }
                current.DestoryTip();
                if (InputNumberPanel.Instance.gameObject != null && InputNumberPanel.Instance.gameObject.activeSelf)
                {
                    InputNumberPanel.Instance.Close(false);
                }


            }
            else
            {
                // On PC, CSencesController.fnUserDrawPoint is called unless MobileGuid is active,
                // and the last room in RoomList is selected only when it shares no point with any
                // other live room.
                if (MobileGuid.IsMobileGuid == false)//新手引导不需要
                {
                    CSencesController.Instance.fnUserDrawPoint();
                }

                DrawRoomScript.drawRoomScript.UnselectedRoom();
                // last new room ID
                int newRoomNum = ShareMethods.currentProgramData.RoomList.Count - 1;
                // The last RoomList entry is taken as the newest room, and its DTO is looked up
                // again by GUID.
                RoomDto checkRd = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentProgramData.RoomList[newRoomNum].gUID);
                bool canAdd = true;
                foreach (RoomDto rd in ShareMethods.currentProgramData.RoomList)
                {
                    if (rd == null || rd.DeleteStatus == 1 || rd.gUID == checkRd.gUID) continue;

                    List<string> newpoint = (from item in rd.PointGUIDList
                                             where checkRd.PointGUIDList.Contains(item)
                                             select item).ToList();
                    if (newpoint.Count > 0)
                    {
                        canAdd = false;
                        break;
                    }

                }

                if (canAdd)
                {
                    {
                        GameObject newRoomGObj = ShareMethods.GetFloorGObj(checkRd.gUID);
                        DrawRoomScript.drawRoomScript.currentChooseRoom = newRoomGObj;
                        DrawRoomScript.drawRoomScript.TapSelectRoom(checkRd);
                    }
                }
            }

            // On every platform the last point, the closing suggestions, the point selection and
            // the room points are cleared or hidden.
            DrawRoom.ClearLastPoint();
            if (current.ClosePaths != null)
                CustomDrawCreateObj.instance.clearSuggestionClosingPoints(current.ClosePaths);
            if (DrawRoomScript.drawRoomScript.gaOrigenPoint != null)
            {
                setPointSelectedStatus(DrawRoomScript.drawRoomScript.gaOrigenPoint, false);
            }
            ShareMethods.showOrHidden2DRoomPoint(false);
        }
        // Stored after the comparison, so the next run compares against this one.
        oldRoomCount = haveROOMNum;

        //It is better to determine the status of rooms when creating rooms.
        RoomDto roomDto = null;
        // Counting stops at two. CSencesController gets the room's type, style and AIRoomID only
        // when exactly one live room exists; otherwise type and style are -1.
        int roomCount = 0;
        foreach (var rd in ShareMethods.currentProgramData.RoomList)
        {
            if (rd != null && rd.DeleteStatus != 1)
            {
                roomDto = rd;
                roomCount++;
                if (roomCount > 1)
                {
                    break;
                }
            }
        }

        if (roomCount == 1 && roomDto != null)
        {
            string myMsgString = JsonConvert.SerializeObject(new OntapRoomJson() { RoomType = roomDto.romeTypeCode, StyleID = roomDto.roomStyleID.ToString(), AIRoomID = roomDto.AIRoomID });
            CSencesController.Instance.returnRoomStyleAndTypeID3DTOIOS(myMsgString);
        }
        else
        {
            string myMsgString = JsonConvert.SerializeObject(new OntapRoomJson() { RoomType = "-1", StyleID = "-1", AIRoomID = null });
            CSencesController.Instance.returnRoomStyleAndTypeID3DTOIOS(myMsgString);
        }
        if (DrawRoomScript.drawRoomScript.wallMarkingLineType == DrawRoomScript.WallMarkingLine.InteriorWall)
        {
            StartCoroutine(WallWithinController.current.RefreshWallWithin(ShareMethods.currentProgramData.WallList, null));
        }
    }



    /// <summary>
    /// Re-produce room data according to what has been calculated now
    /// </summary>
    /// <param name="finallyRoomwalls">Surrounding walls from outside to inside</param>
    /// <param name="finallyRoompoints"></param>Winding points from outside to inside
    public void RefreshAllRoom(List<List<RoomWallDto>> finallyRoomwalls, List<List<RoomPointDto>> finallyRoompoints, ref List<RoomDto> newRoomList, ref List<RoomDto> OrginRoomList)
    {
        // Matches each face to a room. Faces without walls are skipped. The face's live points,
        // deduplicated, are compared with RoomList entries by ShareMethods.WhetherTheCurrentRoom;
        // the first match is revived and its wall list cleared, otherwise a new RoomDto is made
        // with a fresh GUID, ceiling colour 1_1_1 and the face's point GUIDs. The face's live
        // walls are then listed on the room, and each wall's label is moved to the wall's
        // midpoint.
        List<RoomWallDto> cWallList = new List<RoomWallDto>();
        List<RoomDto> oldRoomList = ShareMethods.currentProgramData.RoomList;
        for (int i = 0; i < finallyRoomwalls.Count; i++)
        {
            List<RoomWallDto> rwList = finallyRoomwalls[i];
            if (rwList == null || rwList.Count == 0)
            {
                continue;
            }
            List<RoomPointDto> rpd = new List<RoomPointDto>();
            foreach (var j in finallyRoompoints[i])
            {
                if (j == null || j.DeleteStatus == 1)
                {
                    continue;
                }
                if (!rpd.Contains(j))
                {
                    rpd.Add(j);
                }
            }

            RoomDto rdd = null;
            // oldRoomList is the same list as RoomList, so rooms created for earlier faces can
            // also be matched by later faces.
            for (int index = 0; index < oldRoomList.Count; index++)
            {
                if (oldRoomList[index] != null && ShareMethods.WhetherTheCurrentRoom(rpd, null, oldRoomList[index]))
                {
                    rdd = oldRoomList[index];
                    rdd.DeleteStatus = 0;
                    break;
                }
            }
            if (rdd == null)
            {
                // create new room
                rdd = new RoomDto();
                newRoomList.Add(rdd);

                rdd.isOpenedSetLight = false;
                rdd.WallGUIDList = new List<string>();
                rdd.gUID = Guid.NewGuid().ToString();

                rdd.PointGUIDList = new List<string>();
                rdd.DeleteStatus = 0;
                rdd.ceilingTextureColor = "1_1_1";
                foreach (RoomPointDto j in rpd)
                {
                    if (!rdd.PointGUIDList.Contains(j.gUID))
                    {
                        rdd.PointGUIDList.Add(j.gUID);
                    }
                }
                ShareMethods.currentProgramData.RoomList.Add(rdd);
            }
            else
            {
                // Revived rooms go to OrginRoomList so RereshAllRoomMesh refreshes their existing
                // floors instead of creating new ones.
                OrginRoomList.Add(rdd);

                if (rdd.WallGUIDList.Count > 0)
                {
                    rdd.WallGUIDList.Clear();
                }

            }

            foreach (RoomWallDto j in rwList)
            {
                if (j == null || j.DeleteStatus == 1)
                {
                    continue;
                }
                if (!rdd.WallGUIDList.Contains(j.gUID))
                {
                    rdd.WallGUIDList.Add(j.gUID);
                }

                // cWallList makes a wall shared by two faces get repositioned once; walls without
                // an object are not recorded and are tried again by later faces.
                if (!cWallList.Contains(j))
                {
                    //Determine if the wall is well open
                    GameObject wJ = ShareMethods.GetWallGObj(j);
                    if (wJ != null)
                    {
                        cWallList.Add(j);
                        RoomPointDto bP = null;
                        RoomPointDto eP = null;
                        ShareMethods.GetWallBeginAndEndPoint(j, out bP, out eP);
                        GameObject sprite = ShareMethods.GetSubGameObjectBySubName(wJ, "Sprite_B");
                        Vector2 bp = new Vector2((float)bP.x, (float)bP.y);
                        Vector2 ep = new Vector2((float)eP.x, (float)eP.y);
                        // MoveTowards by half the distance gives the midpoint: (0,0) to (100,0)
                        // gives (50,0).
                        Vector2 mp = Vector2.MoveTowards(bp, ep, Vector2.Distance(bp, ep) / 2.0f);
                        mp = new Vector3(mp.x, mp.y, -7f);
                        sprite.transform.localPosition = (Vector3)mp;
                    }
                }
            }

        }
    }

    /// <summary>
    /// Builds floors for new rooms, then refreshes existing ones. Each new room gets a floor object
    /// named GUID_myFloor with its material, an alpha of 1 or 100/255 (about 0.39) depending on
    /// whether the facsimile texture is shown, and an outline from GetSigleRoomPoint over
    /// GetInRoomWall. It gets a MeshCollider only when its area label reads at least 0.01, or is
    /// absent, and the triangle area exceeds 0.1.
    /// </summary>
    public void RereshAllRoomMesh(List<RoomDto> newRoomList, List<RoomDto> OrginRoomList)
    {
        //First refresh the new room model
        foreach (RoomDto rdd in newRoomList)
        {

            //1, create areas
            List<RoomWallDto> rwList = new List<RoomWallDto>();
            List<Vector2> rV2 = new List<Vector2>();
            //2, create ground

            GameObject myFloorGO = NGUITools.AddChild(DrawRoomScript.drawRoomScript.floors, DrawRoomScript.drawRoomScript.floorPrefab);
            myFloorGO.name = rdd.gUID + "_myFloor";
            myFloorGO.transform.localScale = new Vector3(1, 1, 1);
            myFloorGO.tag = "Floor";
            myFloorGO.transform.localPosition = new Vector3(0, 0, 0);

            //1, add texture
            ChangeFloorMaterial.changeFloorMaterial(myFloorGO, rdd);
            myFloorGO.GetComponent<Renderer>().material.shader = Shader.Find("Custom/RotateUVs_Alpha");
            if (!GlobalObject.facsimileTexture.activeSelf)
            {
                if (myFloorGO.GetComponent<Renderer>().material.HasProperty("_Alpha"))
                    myFloorGO.GetComponent<Renderer>().material.SetFloat("_Alpha", 1f);
                myFloorGO.GetComponent<Renderer>().material.shader = Shader.Find("Custom/RotateUVs");
            }
            else
            {
                myFloorGO.GetComponent<Renderer>().material.shader = Shader.Find("Custom/RotateUVs_Alpha");
                if (myFloorGO.GetComponent<Renderer>().material.HasProperty("_Alpha"))
                    myFloorGO.GetComponent<Renderer>().material.SetFloat("_Alpha", 100f / 255f);

            }

            //get walls
            rwList = GetInRoomWall(rdd, false);
            // The smallest room enclosing the new one is rebuilt with hasRoomIn true, so its floor
            // is traced again with the new room inside it.
            RoomDto higherLevelNestedRoom = GetHigherLevelNestedRoom(rdd);
            if (higherLevelNestedRoom != null) RefreshExistRoomMesh(higherLevelNestedRoom, true);
            GetSigleRoomPoint(rdd, rwList, ref rV2, true);

            ShareMethods.RefreshFloor(myFloorGO, rV2, false);

            //Remove mesh collider components
            if (myFloorGO.GetComponent<MeshCollider>() != null)
            {
                // Colliders are removed before the area test, so a degenerate floor ends up
                // without one.
                MeshCollider[] mcds = myFloorGO.GetComponents<MeshCollider>();
                foreach (MeshCollider mcd in mcds)
                {
                    UnityEngine.Object.Destroy(mcd);
                }
            }

            if (myFloorGO.GetComponentInChildren<UILabel>() != null)
            {
                float areaLBLValue = 0;
                // The area label is parsed after the ㎡ sign is stripped; unparsable text leaves 0,
                // so no collider is added.
                float.TryParse(myFloorGO.GetComponentInChildren<UILabel>().text.Replace("㎡", ""), out areaLBLValue);
                if (areaLBLValue >= 0.01f)
                {
                    //Add mesh collider components
                    float triArea = getFloorTriArea(myFloorGO);
                    if (triArea > 0.1f)
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("AddComponent 11 triArea = " + triArea, false);
                        myFloorGO.AddComponent<MeshCollider>();
                    }
                }
            }
            else
            {
                //Add mesh collider components
                float triArea = getFloorTriArea(myFloorGO);
                if (triArea > 0.1f)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("AddComponent 22 triArea = " + triArea, false);
                    myFloorGO.AddComponent<MeshCollider>();
                }
            }
        }

        //Refresh all model orders
        Dictionary<string, RoomPointDto> pDic = ShareMethods.currentProgramData.getPointDic();
        // The dictionaries are built once and shared by every existing-room refresh instead of
        // being rebuilt per room.
        Dictionary<string, RoomWallDto> wDic = ShareMethods.currentProgramData.getWallDic();
        Dictionary<string, RoomDto> roomDic = ShareMethods.currentProgramData.getRoomDic();
        foreach (RoomDto rdd in OrginRoomList)
        {
            RefreshExistRoomMesh(rdd, false, pDic, wDic, roomDic);
        }
    }

    // should separate walls and rooms.
    public void RefreshExistRoomMesh(RoomDto room, bool hasRoomIn = false, Dictionary<string, RoomPointDto> pDic = null, Dictionary<string, RoomWallDto> wDic = null, Dictionary<string, RoomDto> roomDic = null)
    {

        // Refreshes one room's floor. When the floor object exists and hasRoomIn is false, a mesh
        // whose vertices all match the new outline within 0.1 is left as it is; hasRoomIn forces
        // the rebuild. A rebuilt or new floor gets its collider under the same area rules. For the
        // default floor-tile sort with an ID above newDizhuanID, Refresh2DFloorMesh is called with
        // the room's TexSize.
        if (room == null || room.DeleteStatus == 1) return;

        List<RoomWallDto> rwList = new List<RoomWallDto>();
        List<Vector2> rV2 = new List<Vector2>();
        rwList = GetInRoomWall(room, false, pDic, wDic, roomDic);
        GetSigleRoomPoint(room, rwList, ref rV2, true);

        GameObject rgo_A = ShareMethods.GetFloorGObj(room.gUID);
        if (rgo_A != null)
        {
            bool isSurroundingRoom = false;
            //Determine whether there is room inside
            if (!hasRoomIn)
            {
                MeshFilter mf = rgo_A.GetComponent<MeshFilter>();
                if (mf.mesh.vertices.Length == rV2.Count)
                {
                    int rightNum = 0;
                    foreach (Vector3 oV3 in mf.mesh.vertices)
                    {
                        Vector2 oV2 = (Vector2)oV3;
                        foreach (Vector2 nV2 in rV2)
                        {//sometimes Vector2.equal failed 
                            // Each old vertex needs some new point within 0.1, and the counts must
                            // agree on both sides, so the outline matches regardless of vertex
                            // order.
                            if (Vector2.Distance((Vector2)nV2, new Vector2(oV2.x, oV2.y)) < 0.1f)
                            {
                                rightNum++;
                                break;
                            }
                        }
                    }
                    if (rightNum == mf.mesh.vertices.Length && rightNum == rV2.Count)
                    {
                        isSurroundingRoom = true;
                    }
                }
            }
            if (!isSurroundingRoom)
            {
                ShareMethods.RefreshFloor(rgo_A, rV2, false);

                //Remove mesh collider components
                if (rgo_A.GetComponent<MeshCollider>() != null)
                {
                    MeshCollider[] mcds = rgo_A.GetComponents<MeshCollider>();
                    foreach (MeshCollider mcd in mcds)
                    {
                        UnityEngine.Object.Destroy(mcd);
                    }
                }




                if (rgo_A.GetComponentInChildren<UILabel>() != null)
                {
                    float areaLBLValue = 0;
                    float.TryParse(rgo_A.GetComponentInChildren<UILabel>().text.Replace("㎡", ""), out areaLBLValue);

                    if (areaLBLValue > 0.1f)
                    {
                        //Add mesh collider components
                        float triArea = getFloorTriArea(rgo_A);
                        if (triArea > 0.1f)
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("AddComponent 33 triArea = " + triArea, false);
                            rgo_A.AddComponent<MeshCollider>();
                        }
                    }
                }
                else
                {
                    //Add mesh collider components
                    float triArea = getFloorTriArea(rgo_A);
                    if (triArea > 0.1f)
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("AddComponent 44 triArea = " + triArea, false);
                        rgo_A.AddComponent<MeshCollider>();
                    }
                }

                //Add code to define flooring

                if (room.floorTextureID != null && (room.floorTextureID.Length > 0))
                {
                    Products pr = CSencesController.Instance.fnGetProducts(room.floorTextureID);

                    // int.Parse throws on a non-numeric product ID, so tile products of this sort
                    // must have numeric IDs.
                    if (pr.proSort == ProduceSortList.defaultDiZhuanID && int.Parse(pr.ID) > ShareMethods.newDizhuanID)
                    {
                        // TexSize has the form width_height: "600_600" gives 600 and 600.
                        string[] wandh = room.FloorTex.TexSize.Split('_');
                        float _x = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(wandh[0]);
                        float _y = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(wandh[1]);
                        ShareMethods.Refresh2DFloorMesh(rgo_A, _x, _y);
                    }
                }
            }
        }
        else
        {
            //create ground
            GameObject myFloorGO = NGUITools.AddChild(DrawRoomScript.drawRoomScript.floors, DrawRoomScript.drawRoomScript.floorPrefab);
            myFloorGO.name = room.gUID + "_myFloor";
            myFloorGO.transform.localScale = new Vector3(1, 1, 1);
            myFloorGO.tag = "Floor";
            myFloorGO.transform.localPosition = new Vector3(0, 0, 0);

            ChangeFloorMaterial.changeFloorMaterial(myFloorGO, room);

            if (!GlobalObject.facsimileTexture.activeSelf)
            {
                if (myFloorGO.GetComponent<Renderer>().material.HasProperty("_Alpha"))
                    myFloorGO.GetComponent<Renderer>().material.SetFloat("_Alpha", 1f);
                myFloorGO.GetComponent<Renderer>().material.shader = Shader.Find("Custom/RotateUVs");
            }
            else
            {
                myFloorGO.GetComponent<Renderer>().material.shader = Shader.Find("Custom/RotateUVs_Alpha");
                if (myFloorGO.GetComponent<Renderer>().material.HasProperty("_Alpha"))
                    myFloorGO.GetComponent<Renderer>().material.SetFloat("_Alpha", 100f / 255f);

            }
            ShareMethods.RefreshFloor(myFloorGO, rV2, false);

            //Remove mesh collider components
            if (myFloorGO.GetComponent<MeshCollider>() != null)
            {
                MeshCollider[] mcds = myFloorGO.GetComponents<MeshCollider>();
                foreach (MeshCollider mcd in mcds)
                {
                    UnityEngine.Object.Destroy(mcd);
                }
            }

            // Collider rules for a newly created floor: more than 3 vertices need an area above
            // 0.1; exactly 3 must also not be collinear; fewer get none.
            Mesh gg1 = ((MeshFilter)myFloorGO.GetComponent(typeof(MeshFilter))).mesh;
            if (gg1.vertices.Length > 3)
            {
                //Add mesh collider components
                float triArea = getFloorTriArea(myFloorGO);
                if (triArea > 0.1f)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("AddComponent 66 triArea = " + triArea, false);
                    myFloorGO.AddComponent<MeshCollider>();
                }
            }
            else
            {
                //Add mesh collider components
                if (gg1.vertices.Length == 3)
                {
                    Vector3 vertex1 = gg1.vertices[0];
                    Vector3 vertex2 = gg1.vertices[1];
                    Vector3 vertex3 = gg1.vertices[2];
                    if (!DrawRoomScript.drawRoomScript.shareMathD.ThreePointInLine(vertex1, vertex2, vertex3))
                    {
                        float triArea = getFloorTriArea(myFloorGO);
                        if (triArea > 0.1f)
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("AddComponent 55 triArea = " + triArea, false);
                            myFloorGO.AddComponent<MeshCollider>();
                        }
                    }
                }
            }

            if (room.floorTextureID != null && (room.floorTextureID.Length > 0))
            {
                Products pr = CSencesController.Instance.fnGetProducts(room.floorTextureID);

                if (pr.proSort == ProduceSortList.defaultDiZhuanID && int.Parse(pr.ID) > ShareMethods.newDizhuanID)
                {
                    string[] wandh = room.FloorTex.TexSize.Split('_');
                    float _x = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(wandh[0]);
                    float _y = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(wandh[1]);
                    ShareMethods.Refresh2DFloorMesh(myFloorGO, _x, _y);
                }
            }
        }
    }

    /// <summary>
    /// Get the wall of the current room, all walls behind the wall that contain the room in this room
    /// Get the wall behind the wall that does not contain the room in this room
    /// </summary>
    /// <param name="room"></param>List of arguments to be obtained
    /// <param name="bySelf"></param>Whether to obtain their own walls
    /// <returns></returns>
    public List<RoomWallDto> GetInRoomWall(RoomDto room, bool bySelf = false, Dictionary<string, RoomPointDto> pDic = null, Dictionary<string, RoomWallDto> wDic = null, Dictionary<string, RoomDto> roomDic = null)
    {
        // Collects the walls that bound a room's floor: its own walls (unless bySelf); plus the
        // walls of every live room that shares no wall with it and lies wholly inside it, where
        // walls common to both cancel out; plus, when not bySelf, walls in no room whose two ends
        // lie inside. With two or more nested rooms, the walls of rooms nested inside those are
        // removed again through a recursive bySelf call. A null room returns null.
        List<RoomWallDto> nowInRoomWalls = new List<RoomWallDto>();
        if (room == null)
        {
            return null;
        }
        if (pDic == null) pDic = ShareMethods.currentProgramData.getPointDic();
        if (wDic == null) wDic = ShareMethods.currentProgramData.getWallDic();
        if (roomDic == null) roomDic = ShareMethods.currentProgramData.getRoomDic();

        //Get your own wall
        List<RoomWallDto> ownwalls = ShareMethods.shareMethods.getCurrentRoomAllWallData(room);
        if (!bySelf)
        {
            nowInRoomWalls.AddRange(ownwalls);
        }

        //Get your own wall point
        List<Vector2> ownpoints = room.getRoomPointV2s();
        //Get your own wall room
        List<Vector2> ownWallsV2 = new List<Vector2>();
        GetSigleRoomPoint(room, ownwalls, ref ownWallsV2, true);
        List<RoomDto> resultInRoom = new List<RoomDto>();
        Dictionary<string, List<Vector2>> allRoomPointsDic = new Dictionary<string, List<Vector2>>();
        //Calculate the relationship
        foreach (RoomDto rd in ShareMethods.currentProgramData.RoomList)
        {
            if (rd == null || rd.DeleteStatus == 1 || rd.gUID == room.gUID)
            {
                continue;
            }

            List<string> newIWalls = (from item in rd.WallGUIDList
                                      where room.WallGUIDList.Contains(item)
                                      select item).ToList();
            // Only rooms that share no wall with this room can count as nested in it.
            if (newIWalls.Count() == 0)
            {
                bool isInRoom = false;
                List<Vector2> otherPoints = rd.getRoomPointV2s(pDic);
                allRoomPointsDic.Add(rd.gUID, otherPoints);
                foreach (Vector2 v2 in otherPoints)
                {
                    // TriangleInPolygonOuterOther true is treated as a point outside the outline,
                    // so isInRoom true means the other room is not wholly inside.
                    if (DrawRoomScript.drawRoomScript.shareMathD.TriangleInPolygonOuterOther(ownWallsV2, v2))
                    {
                        isInRoom = true;
                        break;
                    }
                }
                if (!isInRoom)
                {
                    List<RoomWallDto> otherWalls = ShareMethods.shareMethods.getCurrentRoomAllWallData(rd, wDic);
                    // Walls both already listed and on the nested room cancel: both copies go, and
                    // the rest of the nested room's walls are added.
                    List<RoomWallDto> sameWalls = nowInRoomWalls.Intersect(otherWalls).ToList();
                    foreach (var sw in sameWalls)
                    {
                        nowInRoomWalls.Remove(sw);
                        otherWalls.Remove(sw);
                    }
                    if (otherWalls.Count > 0)
                    {
                        nowInRoomWalls.AddRange(otherWalls);
                    }
                    resultInRoom.Add(rd);
                }
            }
        }

        //if room C is inner room, and room D is C's Inner Room ,when you delete room C,don't include room D's wall
        if (resultInRoom.Count > 1)
        {
            for (int i = resultInRoom.Count - 1; i >= 0; i--)
            {
                RoomDto roomDto = resultInRoom[i];

                //remove outside room wall
                foreach (RoomWallDto wall in GetInRoomWall(roomDto, true, pDic, wDic, roomDic))
                {
                    nowInRoomWalls.Remove(wall);
                }
            }
        }

        if (!bySelf)
        {
            Dictionary<string, string> allArray = new Dictionary<string, string>();
            foreach (var rm in ShareMethods.currentProgramData.RoomList)
            {
                if (rm == null || rm.DeleteStatus == 1)
                {
                    continue;
                }
                foreach (var rmWall in rm.WallGUIDList)
                {
                    if (!allArray.ContainsKey(rmWall))
                    {
                        allArray.Add(rmWall, "a");
                    }
                }
            }
            foreach (var w in ShareMethods.currentProgramData.WallList)
            {
                if (w != null && w.DeleteStatus == 0 && !allArray.ContainsKey(w.gUID))
                {
                    // Both ends must test inside the outline for a loose wall to count.
                    if (!DrawRoomScript.drawRoomScript.shareMathD.TriangleInPolygonOuterOther(ownWallsV2, w.MyBPV2()) && !DrawRoomScript.drawRoomScript.shareMathD.TriangleInPolygonOuterOther(ownWallsV2, w.MyEPV2()))
                    {
                        nowInRoomWalls.Add(w);
                    }
                }
            }
        }

        return nowInRoomWalls;
    }

    /// <summary>
    /// Find the smallest room, sharing no wall with this room, that encloses it
    /// </summary>
    /// <param name="room"></param>
    public RoomDto GetHigherLevelNestedRoom(RoomDto room)
    {
        // A room counts as enclosing when every point of this room tests inside its points. Size
        // is PolygonAreas divided by exceptNum squared, and among equal sizes the first room found
        // wins. Returns null when no room qualifies.
        RoomDto resultRoom = null;
        List<Vector2> myPoints = room.getRoomPointV2s();
        bool first = true;
        float funder = 0;
        foreach (RoomDto rd in ShareMethods.currentProgramData.RoomList)
        {
            if (rd == null || rd.DeleteStatus == 1 || rd.gUID == room.gUID)
            {
                continue;
            }

            List<string> newIWalls = (from item in room.WallGUIDList
                                      where rd.WallGUIDList.Contains(item)
                                      select item).ToList();
            if (newIWalls.Count() == 0)
            {
                bool isInRoom = false;
                List<Vector2> otherPoints = rd.getRoomPointV2s();
                foreach (Vector2 v2 in myPoints)
                {
                    if (DrawRoomScript.drawRoomScript.shareMathD.TriangleInPolygonOuterOther(otherPoints, v2))
                    {
                        isInRoom = true;
                        break;
                    }
                }
                if (!isInRoom)
                {
                    // The area is divided by exceptNum twice, because areas scale with the square
                    // of the unit.
                    float newfunder = DrawRoomScript.drawRoomScript.shareMathD.PolygonAreas(ShareMethods.ReturnRoomPointDto(rd.PointGUIDList).ToArray()) / ShareMethods.exceptNum / ShareMethods.exceptNum;
                    if (first)
                    {
                        first = false;
                        funder = newfunder;
                        resultRoom = rd;
                    }
                    else if (funder > newfunder)
                    {
                        funder = newfunder;
                        resultRoom = rd;
                    }
                }
            }
        }
        return resultRoom;
    }

    /// <summary>
    /// Venue containing this venue
    /// </summary>
    /// <param name="room"></param>
    /// <returns></returns>
    public List<RoomDto> GetRelatioInRoom(RoomDto room)
    {
        // Returns rooms that share more than two walls with room and are covered by it: either
        // every wall of the other room is shared, or none of its remaining walls, as reported by
        // Get2DWallMeshInRoom, has an unknown side or separates it from room.
        List<RoomDto> nowInRooms = new List<RoomDto>();
        List<Vector2> ownRoomV2 = room.getRoomPointV2s();
        //Calculate the relationship
        foreach (RoomDto rd in ShareMethods.currentProgramData.RoomList)
        {
            if (rd == null || rd.DeleteStatus == 1 || rd.gUID == room.gUID)
            {
                continue;
            }

            List<string> jointWalls = (from item in room.WallGUIDList
                                       where rd.WallGUIDList.Contains(item)
                                       select item).ToList();
            // More than two shared walls are required, so rooms meeting along one or two walls
            // never count.
            if (jointWalls.Count() > 2)
            {
                if (jointWalls.Count == rd.WallGUIDList.Count)
                {
                    nowInRooms.Add(rd);
                }
                else
                {
                    bool isAdd = false;
                    foreach (RoomWallDto rw in ShareMethods.shareMethods.getCurrentRoomAllWallData(rd))
                    {
                        if (rw == null || rw.DeleteStatus == 1)
                        {
                            continue;
                        }

                        if (jointWalls.Contains(rw.gUID))
                        {
                            continue;
                        }
                        RoomDto rd1 = null;
                        RoomDto rd2 = null;
                        string rg1 = null;
                        string rg2 = null;
                        ShareMethods.Get2DWallMeshInRoom(rw, out rd1, out rd2);
                        if (rd1 != null || rd2 != null)
                        {
                            if (rd1 != null)
                            {
                                rg1 = rd1.gUID;
                            }
                            if (rd2 != null)
                            {
                                rg2 = rd2.gUID;
                            }

                            // Read as: a side GUID is missing, or one side is rd and the other
                            // side is room.
                            if (string.IsNullOrEmpty(rg1) || string.IsNullOrEmpty(rg2) ||
                                ((rg1 == rd.gUID || rg2 == rd.gUID)
                                 && !(rg1 == rd.gUID && rg2 == rd.gUID)
                                 && !(rg1 == rd.gUID && rg2 != rd.gUID && rg2 != room.gUID)
                                 && !(rg2 == rd.gUID && rg1 != rd.gUID && rg1 != room.gUID)))
                            {
                                if (ownRoomV2.Contains(rw.MyBPV2()) && ownRoomV2.Contains(rw.MyEPV2()))
                                {
                                    isAdd = true;
                                    break;
                                }
                                else if (!ownRoomV2.Contains(rw.MyBPV2()) || !ownRoomV2.Contains(rw.MyEPV2()))
                                {
                                    isAdd = true;
                                    break;
                                }
                            }
                        }
                    }
                    if (!isAdd)
                    {
                        nowInRooms.Add(rd);
                    }

                }
            }
        }
        return nowInRooms;
    }

    /// <summary>
    /// One directed segment of a wall outline, used while tracing room floors.
    /// </summary>
    public class wallcycleline
    {
        /// <summary>
        /// Segment start; chaining may swap start and end so the segment follows the loop
        /// direction.
        /// </summary>
        public Vector2 StartPoint;
        public Vector2 EndPoint;
        /// <summary>
        /// The wall end point lying within 1 unit of this segment; set only for segments split off
        /// at junctions.
        /// </summary>
        public RoomPointDto lineBelonePoint;
        /// <summary>
        /// 0 when the junction point lies inside the segment, 1 when it equals StartPoint, 2 when
        /// it equals EndPoint.
        /// </summary>
        public int equalBelonePoint = 0;
        /// <summary>
        /// True when the segment's wall is listed on the room being traced.
        /// </summary>
        public bool beloneRoom = false;
        /// <summary>
        /// Set only for walls with a live door, window or hole whose two mesh-side room GUIDs are
        /// not both this room; used by the 3D hole handling.
        /// </summary>
        public RoomWallDto Walldto;

    }
    /// <summary>
    /// Get a surrounding room data line
    /// </summary>
    /// <param name="room"></param>
    /// <param name="walls"></param>
    /// <param name="points"></param>
    public List<FloorPandingsline> GetSigleRoomPoint(RoomDto room, List<RoomWallDto> walls, ref List<Vector2> points, bool isChange2d, bool onlyGetpandings = false, bool mixLinerPoint = true)
    {
        // Traces a room's floor outline from the walls' outline meshes, appends its vertices to
        // points and returns the outline and holes as FloorPandingsline loops. Each wall mesh is
        // cut into edge segments; segments at junctions are set aside and re-paired. Segments are
        // chained into closed loops: loops of room walls only are outline candidates, loops with
        // no room wall are holes. The chosen outline is cleaned and oriented, and holes are
        // bridged into it so points form one ring. Returns null for a missing or deleted room.
        if (room == null || room.DeleteStatus == 1)
        {
            return null;
        }

        List<FloorPandingsline> nowRect = new List<FloorPandingsline>();
        // Unassigned segments waiting to be chained.
        List<wallcycleline> wallcyclelines = new List<wallcycleline>();

        // Closed loops made only of this room's walls.
        List<LinkedList<wallcycleline>> wallcyclelines2 = new List<LinkedList<wallcycleline>>();
        // Segments set aside because they touch a junction point.
        List<wallcycleline> wallcyclelines3 = new List<wallcycleline>();
        // Closed loops made only of other walls; these become holes.
        List<LinkedList<wallcycleline>> wallcyclelines4 = new List<LinkedList<wallcycleline>>();


        foreach (RoomWallDto rw in walls)
        {


            bool isBeloneRoom = room.WallGUIDList.Contains(rw.gUID);
            bool isAB_DengXingWall = false;
            // The door, window and hole flag is computed only for the 3D path (isChange2d false).
            if (!isChange2d)
            {
                if (rw.WallmeshARoomGuid != room.gUID || rw.WallmeshBRoomGuid != room.gUID)
                {
                    if (rw.WallHoleList != null && rw.WallHoleList.Count > 0)
                    {
                        foreach (RoomWallHoleDto rh in rw.WallHoleList)
                        {
                            if (rh != null && rh.DeleteStatus == 0)
                            {
                                isAB_DengXingWall = true;
                                break;
                            }
                        }
                    }

                    if (!isAB_DengXingWall && rw.WallDoorList != null && rw.WallDoorList.Count > 0)
                    {
                        foreach (RoomWallDoorDto rw1 in rw.WallDoorList)
                        {
                            if (rw1 != null && rw1.DeleteStatus == 0)
                            {
                                isAB_DengXingWall = true;
                                break;
                            }
                        }
                    }

                    if (!isAB_DengXingWall && rw.WallWindowList != null && rw.WallWindowList.Count > 0)
                    {
                        foreach (RoomWallWindowDto rw1 in rw.WallWindowList)
                        {
                            if (rw1 != null && rw1.DeleteStatus == 0)
                            {
                                isAB_DengXingWall = true;
                                break;
                            }
                        }
                    }
                }
            }


            List<wallcycleline> rw_nowRect = new List<wallcycleline>();
            RoomPointDto bP = null;
            RoomPointDto eP = null;
            ShareMethods.GetWallBeginAndEndPoint(rw, out bP, out eP);
            if (bP != null && eP != null)
            {
                GameObject rGameObject = ShareMethods.GetWallGObj(rw);
                if (rGameObject != null && rGameObject.GetComponent<MeshFilter>() != null && rGameObject.GetComponent<MeshFilter>().mesh != null)
                {
                    Mesh rMrsh = rGameObject.GetComponent<MeshFilter>().mesh;
                    // Segments join consecutive mesh vertices, and after the last pair a closing
                    // segment from vertex 0 to the last vertex is added: 4 vertices give 0-1, 1-2,
                    // 2-3 and 0-3. The closing segment runs against the ring direction, which
                    // chaining corrects by flipping it.
                    for (int i = 0; i < rMrsh.vertices.Length - 1; i++)
                    {
                        wallcycleline ws = new wallcycleline();
                        ws.StartPoint = (Vector2)rMrsh.vertices[i];
                        ws.EndPoint = (Vector2)rMrsh.vertices[i + 1];
                        ws.beloneRoom = isBeloneRoom;
                        if (isAB_DengXingWall)
                            ws.Walldto = rw;
                        rw_nowRect.Add(ws);
                        if (i + 1 == rMrsh.vertices.Length - 1)
                        {
                            wallcycleline lastws = new wallcycleline();
                            lastws.StartPoint = (Vector2)rMrsh.vertices[0];
                            lastws.EndPoint = (Vector2)rMrsh.vertices[i + 1];
                            lastws.beloneRoom = isBeloneRoom;
                            if (isAB_DengXingWall)
                                lastws.Walldto = rw;
                            rw_nowRect.Add(lastws);
                        }
                    }
                    // A wall end with more than one related point is a junction; only then are
                    // segments near it set aside.
                    bool haveBeginV2 = bP.GetAllRelationPointGUIDs().Count > 1;
                    bool haveEndV2 = eP.GetAllRelationPointGUIDs().Count > 1;
                    if (haveBeginV2 || haveEndV2)
                    {
                        // Walking backwards lets segments be removed during the loop. A segment
                        // near both ends goes with the begin point only.
                        for (int i = rw_nowRect.Count - 1; i >= 0; i--)
                        {
                            bool isfind = false;
                            //There should be multiple attachments here to determine whether there are multiple attachments, multiple attachments are also removed, leaving the last wall
                            if (haveBeginV2 && DrawRoomScript.drawRoomScript.shareMathD.GetPointToLineDistance(rw_nowRect[i].StartPoint, rw_nowRect[i].EndPoint, bP.MyV2()) < 1)
                            {
                                if (rw_nowRect[i].StartPoint == bP.MyV2())
                                {
                                    rw_nowRect[i].equalBelonePoint = 1;
                                }
                                else if (rw_nowRect[i].EndPoint == bP.MyV2())
                                {
                                    rw_nowRect[i].equalBelonePoint = 2;
                                }
                                rw_nowRect[i].lineBelonePoint = bP;
                                wallcyclelines3.Add(rw_nowRect[i]);
                                rw_nowRect.Remove(rw_nowRect[i]);
                                isfind = true;
                            }

                            if (!isfind && haveEndV2 && DrawRoomScript.drawRoomScript.shareMathD.GetPointToLineDistance(rw_nowRect[i].StartPoint, rw_nowRect[i].EndPoint, eP.MyV2()) < 1)
                            {
                                if (rw_nowRect[i].StartPoint == eP.MyV2())
                                {
                                    rw_nowRect[i].equalBelonePoint = 1;
                                }
                                else if (rw_nowRect[i].EndPoint == eP.MyV2())
                                {
                                    rw_nowRect[i].equalBelonePoint = 2;
                                }
                                rw_nowRect[i].lineBelonePoint = eP;
                                wallcyclelines3.Add(rw_nowRect[i]);
                                rw_nowRect.Remove(rw_nowRect[i]);
                                isfind = true;
                            }
                        }
                    }
                    wallcyclelines.AddRange(rw_nowRect);
                }
            }
        }

        //When the newly added wall, the wall is connected, the point is also connected, when the wall point is the only one point and the line segment belonging to the position, and its
        //If this point has the associated point, create the auxiliary line to the associated point, otherwise create two white lines that are collinear with the side of the line (multiple identities associated)
        // 测试壁橱 : 以B为中心，当前线B段B-E和B-C是共线的，且这2个线段有公共点B
        //            ，B也是唯一和AD平行且相同长度线段AE-BC的联接点
        if (wallcyclelines3.Count >= 2)
        {
            // Pairs of set-aside segments at the same junction point are compared; pairs of equal
            // length (within 0.1) are skipped.
            for (int i = 0; i < wallcyclelines3.Count - 1; i++)
            {
                for (int j = i + 1; j < wallcyclelines3.Count; j++)
                {
                    if (wallcyclelines3[i].lineBelonePoint == wallcyclelines3[j].lineBelonePoint)
                    {
                        float nsdLength1 = Vector3.Distance(wallcyclelines3[i].StartPoint, wallcyclelines3[i].EndPoint);
                        float nsdLength2 = Vector3.Distance(wallcyclelines3[j].StartPoint, wallcyclelines3[j].EndPoint);
                        if (nsdLength1 > nsdLength2)
                        {
                            if (nsdLength1 - nsdLength2 < 0.1f)
                            {
                                continue;
                            }
                        }
                        else if (nsdLength2 - nsdLength1 < 0.1f)
                        {
                            continue;
                        }

                        //If the two endpoints are connected to the inner faces, and the two endpoints are not on the two sides of the inner surface, there is no need
                        //Collinear coefficients
                        if (wallcyclelines3[i].equalBelonePoint != 0 && wallcyclelines3[j].equalBelonePoint != 0)
                        {
                            // When both segments end on the junction, GetThreePointAngel is taken
                            // over one segment's two ends and the other's far end; a result above
                            // 0.1 skips the pair.
                            float xysxsdj = 1.0f;
                            if (wallcyclelines3[i].equalBelonePoint == 1)
                            {
                                if (wallcyclelines3[j].equalBelonePoint == 1)
                                {
                                    xysxsdj = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel(wallcyclelines3[i].StartPoint, wallcyclelines3[i].EndPoint, wallcyclelines3[j].EndPoint);
                                }
                                else if (wallcyclelines3[j].equalBelonePoint == 2)
                                {
                                    xysxsdj = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel(wallcyclelines3[i].StartPoint, wallcyclelines3[i].EndPoint, wallcyclelines3[j].StartPoint);
                                }
                            }
                            else if (wallcyclelines3[i].equalBelonePoint == 2)
                            {
                                if (wallcyclelines3[j].equalBelonePoint == 1)
                                {
                                    xysxsdj = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel(wallcyclelines3[i].EndPoint, wallcyclelines3[i].StartPoint, wallcyclelines3[j].EndPoint);
                                }
                                else if (wallcyclelines3[j].equalBelonePoint == 2)
                                {
                                    xysxsdj = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel(wallcyclelines3[i].EndPoint, wallcyclelines3[i].StartPoint, wallcyclelines3[j].StartPoint);
                                }
                            }
                            if (xysxsdj > 0.1f)
                            {
                                continue;
                            }
                        }

                        // Junction inside both segments: i's ends are reconnected to j's ends,
                        // with wc from i's start to one end of j and wc2 from j's other end to i's
                        // end, the ends chosen by distance.
                        if (wallcyclelines3[i].equalBelonePoint == 0 && wallcyclelines3[j].equalBelonePoint == 0)
                        {
                            wallcycleline wc = new wallcycleline();
                            wc.beloneRoom = wallcyclelines3[i].beloneRoom;
                            wallcycleline wc2 = new wallcycleline();
                            wc2.beloneRoom = wallcyclelines3[i].beloneRoom;

                            wc.StartPoint = wallcyclelines3[i].StartPoint;
                            wc2.EndPoint = wallcyclelines3[i].EndPoint;
                            if (nsdLength1 > nsdLength2)
                            {
                                if (Vector3.Distance(wallcyclelines3[i].StartPoint, wallcyclelines3[j].StartPoint) < Vector3.Distance(wallcyclelines3[i].StartPoint, wallcyclelines3[j].EndPoint))
                                {
                                    wc.EndPoint = wallcyclelines3[j].StartPoint;
                                    wc2.StartPoint = wallcyclelines3[j].EndPoint;
                                }
                                else
                                {
                                    wc.EndPoint = wallcyclelines3[j].EndPoint;
                                    wc2.StartPoint = wallcyclelines3[j].StartPoint;
                                }
                            }
                            else
                            {
                                if (Vector3.Distance(wallcyclelines3[j].StartPoint, wallcyclelines3[i].StartPoint) < Vector3.Distance(wallcyclelines3[j].StartPoint, wallcyclelines3[i].EndPoint))
                                {
                                    wc.EndPoint = wallcyclelines3[j].StartPoint;
                                    wc2.StartPoint = wallcyclelines3[j].EndPoint;
                                }
                                else
                                {
                                    wc.EndPoint = wallcyclelines3[j].EndPoint;
                                    wc2.StartPoint = wallcyclelines3[j].StartPoint;
                                }
                            }
                            wallcyclelines.Add(wc);
                            wallcyclelines.Add(wc2);
                        }
                        else if (wallcyclelines3[i].equalBelonePoint != 0 && wallcyclelines3[j].equalBelonePoint != 0)//The test wall closet point is consistent when the, relationships must be multiple points left
                        {
                            // Both segments end on the junction: one new segment joins their far
                            // ends. A pair where only one of them ends on the junction adds
                            // nothing.
                            wallcycleline wc = new wallcycleline();
                            wc.beloneRoom = wallcyclelines3[i].beloneRoom;
                            if (wallcyclelines3[i].equalBelonePoint == 1)
                            {
                                wc.EndPoint = wallcyclelines3[i].EndPoint;
                                if (wallcyclelines3[j].equalBelonePoint == 1)
                                {
                                    wc.StartPoint = wallcyclelines3[j].EndPoint;
                                }
                                else if (wallcyclelines3[j].equalBelonePoint == 2)
                                {
                                    wc.StartPoint = wallcyclelines3[j].StartPoint;
                                }
                            }
                            else if (wallcyclelines3[i].equalBelonePoint == 2)
                            {
                                wc.StartPoint = wallcyclelines3[i].StartPoint;
                                if (wallcyclelines3[j].equalBelonePoint == 1)
                                {
                                    wc.EndPoint = wallcyclelines3[j].EndPoint;
                                }
                                else if (wallcyclelines3[j].equalBelonePoint == 2)
                                {
                                    wc.EndPoint = wallcyclelines3[j].StartPoint;
                                }
                            }
                            wallcyclelines.Add(wc);
                        }
                    }
                }
            }
        }

        // The outline is divided by pointDivisor when points are emitted. It stays 1 for 2D and
        // padding calls, and becomes exceptNum only for the 3D floor path.
        float pointDivisor = 1f;
        if (!onlyGetpandings && !isChange2d)
        {
            pointDivisor = ShareMethods.exceptNum;
        }

        // Chaining: each pass takes the first unused segment and keeps appending any segment that
        // starts or ends within 0.1 of the chain's end, flipping it in the latter case, until none
        // fits. Every pass removes at least one segment, so the loop terminates; it stops once two
        // or fewer remain.
        while (wallcyclelines.Count > 2)
        {
            LinkedList<wallcycleline> newZhouXian = new LinkedList<wallcycleline>();
            // isInnerRect stays true only if every segment is a room segment; isOuterRect becomes
            // true if any is.
            bool isInnerRect = wallcyclelines[0].beloneRoom;
            bool isOuterRect = wallcyclelines[0].beloneRoom;


            LinkedListNode<wallcycleline> ListNode = newZhouXian.AddFirst(wallcyclelines[0]);
            wallcyclelines.Remove(wallcyclelines[0]);

            for (int i = wallcyclelines.Count - 1; i >= 0; i--)
            {
                Vector2 vv1 = wallcyclelines[i].StartPoint;
                Vector2 vv2 = wallcyclelines[i].EndPoint;

                if (Vector2.Distance(ListNode.Value.EndPoint, vv1) < 0.1f)
                {
                    wallcyclelines[i].StartPoint = vv1;
                    wallcyclelines[i].EndPoint = vv2;
                    if (!wallcyclelines[i].beloneRoom)
                    {
                        isInnerRect = false;
                    }
                    else
                    {
                        isOuterRect = true;
                    }
                    ListNode = newZhouXian.AddAfter(ListNode, wallcyclelines[i]);
                    wallcyclelines.Remove(wallcyclelines[i]);
                    // Setting i to Count restarts the scan from the end after each append, because
                    // the list shrank and the chain end moved.
                    i = wallcyclelines.Count;
                }
                else if (Vector2.Distance(ListNode.Value.EndPoint, vv2) < 0.1f)
                {
                    wallcyclelines[i].StartPoint = vv2;
                    wallcyclelines[i].EndPoint = vv1;
                    if (!wallcyclelines[i].beloneRoom)
                    {
                        isInnerRect = false;
                    }
                    else
                    {
                        isOuterRect = true;
                    }
                    ListNode = newZhouXian.AddAfter(ListNode, wallcyclelines[i]);
                    wallcyclelines.Remove(wallcyclelines[i]);
                    i = wallcyclelines.Count;
                }
            }

            // Only closed chains count. Chains of room segments only go to wallcyclelines2 and
            // chains with none go to wallcyclelines4; mixed or open chains are dropped.
            if (newZhouXian.First != null && newZhouXian.Last != null &&
         Vector2.Distance(newZhouXian.First.Value.StartPoint, newZhouXian.Last.Value.EndPoint) < 0.1f)
            {
                if (isInnerRect)
                {
                    wallcyclelines2.Add(newZhouXian);
                }
                else if (!isOuterRect)
                {
                    wallcyclelines4.Add(newZhouXian);
                }
            }

        }

        // With more than one hole, loops with a point inside another hole loop are dropped,
        // leaving the outermost ones.
        if (wallcyclelines4.Count > 1)
        {
            foreach (LinkedList<wallcycleline> aa in GetNowINline(wallcyclelines4))
            {
                if (wallcyclelines4.Contains(aa))
                {
                    wallcyclelines4.Remove(aa);
                }
            }
        }


        LinkedList<wallcycleline> nowInnerzx = new LinkedList<wallcycleline>();
        // A single room loop is the outline. With several, the one enclosing all others is removed
        // and the longest remaining loop by segment count is used. With no room loop the outline
        // stays empty and no points are emitted.
        if (wallcyclelines2.Count == 1)
        {
            nowInnerzx = wallcyclelines2[0];
        }
        else
        {
            LinkedList<wallcycleline> nowOutzx = GetNowOutline(wallcyclelines2);
            if (nowOutzx != null && wallcyclelines2.Contains(nowOutzx))
            {
                wallcyclelines2.Remove(nowOutzx);
            }
            foreach (LinkedList<wallcycleline> ll in wallcyclelines2)
            {
                if (nowInnerzx.Count < ll.Count)
                {
                    nowInnerzx = ll;
                }
            }
        }

        // 3D floor path only. A hole is reshaped unless the scan finds one of its walls whose A
        // and B room GUIDs are set and equal; the scan stops early when the first node's wall is
        // thicker than 5. Reshaping replaces segments whose wall has holes or is thicker than 5
        // with three pieces through the wall's centre line.
        if (!isChange2d && !onlyGetpandings)
        {
            foreach (LinkedList<wallcycleline> ll in wallcyclelines4)
            {
                LinkedListNode<wallcycleline> firstNode = ll.First;
                bool haveBig = false;
                foreach (var ld in ll)
                {
                    if (ld.Walldto != null)
                    {
                        if (firstNode != null && firstNode.Value != null && firstNode.Value.Walldto != null && firstNode.Value.Walldto.thickness > 5)
                        {
                            break;
                        }
                        if (!string.IsNullOrEmpty(ld.Walldto.WallmeshARoomGuid) && !string.IsNullOrEmpty(ld.Walldto.WallmeshBRoomGuid) && ld.Walldto.WallmeshARoomGuid == ld.Walldto.WallmeshBRoomGuid)
                        {
                            haveBig = true;
                            break;
                        }
                    }
                }

                if (!haveBig)
                {
                    //Care about the hole that appears between light bands
                    for (int i = 0; i < ll.Count; i++)
                    {

                        // The segment is replaced by start → nearer wall end → other wall end →
                        // segment end. With start (0,5), wall ends (10,0) and (90,0) and segment
                        // end (100,5), the pieces run (0,5)→(10,0)→(90,0)→(100,5).
                        if (firstNode != null && firstNode.Value != null && firstNode.Value.Walldto != null && (firstNode.Value.Walldto.WallHoleList.Count > 0 || firstNode.Value.Walldto.thickness > 5))
                        {
                            Vector2 af = firstNode.Value.Walldto.MyBPV2();
                            Vector2 af2 = firstNode.Value.Walldto.MyEPV2();
                            wallcycleline wc = new wallcycleline();
                            wallcycleline wc1 = new wallcycleline();
                            wallcycleline wc2 = new wallcycleline();
                            if (Vector2.Distance(af, firstNode.Value.StartPoint) < Vector2.Distance(af2, firstNode.Value.StartPoint))
                            {
                                wc.StartPoint = firstNode.Value.StartPoint;
                                wc.EndPoint = af;
                                wc1.StartPoint = af;
                                wc1.EndPoint = af2;
                                wc2.StartPoint = af2;
                                wc2.EndPoint = firstNode.Value.EndPoint;

                            }
                            else
                            {
                                wc.StartPoint = firstNode.Value.StartPoint;
                                wc.EndPoint = af2;
                                wc1.StartPoint = af2;
                                wc1.EndPoint = af;

                                wc2.StartPoint = af;
                                wc2.EndPoint = firstNode.Value.EndPoint;
                            }

                            LinkedListNode<wallcycleline> addNode = firstNode;
                            firstNode = ll.AddAfter(firstNode, wc);

                            firstNode = ll.AddAfter(firstNode, wc1);

                            firstNode = ll.AddAfter(firstNode, wc2);

                            ll.Remove(addNode);
                            i = i + 2;
                        }
                        // After a split, firstNode points at the last new piece, so Next moves
                        // past all three.
                        firstNode = firstNode.Next;
                    }
                }
            }
        }



        if (nowInnerzx.Count > 0)
        {
            if (mixLinerPoint)
            {
                // Collinear vertices are merged before the outline is measured and oriented.
                nowInnerzx = RemoveWallLineDots(pointDivisor, nowInnerzx);
            }
            List<Vector2> rfV2 = new List<Vector2>();



            foreach (wallcycleline rfws in nowInnerzx)
            {
                Vector2 zjsv2 = rfws.StartPoint;
                if (!isChange2d) zjsv2 = rfws.StartPoint / ShareMethods.exceptNum;
                rfV2.Add(zjsv2);
            }

            // When JudgeClockwise reports the outline clockwise, the segments are reversed (ends
            // swapped, order flipped) while the recorded points stay as traced. Otherwise the
            // points are reversed and the segments are kept. Reversal flips orientation, so the
            // recorded outline always has the orientation JudgeClockwise calls clockwise, and the
            // segment ring has the opposite one.
            if (DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(rfV2))
            {
                LinkedList<wallcycleline> newNowrect = new LinkedList<wallcycleline>();
                foreach (wallcycleline ws in nowInnerzx)
                {
                    Vector2 zjsv2 = ws.StartPoint;
                    ws.StartPoint = ws.EndPoint;
                    ws.EndPoint = zjsv2;
                    newNowrect.AddFirst(ws);
                }
                nowInnerzx = newNowrect;

                {
                    FloorPandingsline floorPandingsline = new FloorPandingsline();
                    floorPandingsline.points = rfV2;

                    floorPandingsline.tiJiaoXianDingXianInner = true;
                    nowRect.Add(floorPandingsline);
                }

            }
            else
            {
                List<Vector2> clockwiseRoompoints = new List<Vector2>();

                for (int i = rfV2.Count - 1; i >= 0; i--)
                {
                    clockwiseRoompoints.Add(rfV2[i]);
                }
                FloorPandingsline floorPandingsline = new FloorPandingsline();
                floorPandingsline.points = clockwiseRoompoints;

                floorPandingsline.tiJiaoXianDingXianInner = true;
                nowRect.Add(floorPandingsline);
            }

            // Holes are recorded with tiJiaoXianDingXianInner false and then joined to the outline
            // with a bridge, so the outline and its holes form one ring.
            if ((!onlyGetpandings) && (wallcyclelines4.Count > 0))
            {
                List<Vector2> afterRemoveLine = new List<Vector2>();
                LinkedList<wallcycleline> zhouxianhong1 = new LinkedList<wallcycleline>();
                foreach (LinkedList<wallcycleline> jcSmall in wallcyclelines4)
                {

                    if (mixLinerPoint)
                    {
                        zhouxianhong1 = RemoveWallLineDots(pointDivisor, jcSmall);
                    }
                    else
                    {
                        zhouxianhong1 = jcSmall;
                    }
                    List<Vector2> rfV2_2 = new List<Vector2>();

                    foreach (wallcycleline rfws in zhouxianhong1)
                    {
                        Vector2 zjsv2 = rfws.StartPoint;
                        if (!isChange2d) zjsv2 = rfws.StartPoint / ShareMethods.exceptNum;

                        rfV2_2.Add(zjsv2);
                    }

                    // A hole that JudgeClockwise does not call clockwise is reversed, segments and
                    // points, so every hole ends opposite to the outline segments, as a bridged
                    // ring needs.
                    if (!DrawRoomScript.drawRoomScript.shareMathD.JudgeClockwise(rfV2_2))
                    {
                        LinkedList<wallcycleline> newNowrect2 = new LinkedList<wallcycleline>();
                        foreach (wallcycleline ws in zhouxianhong1)
                        {
                            Vector2 zjsv2 = ws.StartPoint;
                            ws.StartPoint = ws.EndPoint;
                            ws.EndPoint = zjsv2;
                            newNowrect2.AddFirst(ws);
                        }
                        zhouxianhong1 = newNowrect2;

                        List<Vector2> clockwiseRoompoints = new List<Vector2>();

                        for (int i = rfV2_2.Count - 1; i >= 0; i--)
                        {
                            clockwiseRoompoints.Add(rfV2_2[i]);
                        }
                        FloorPandingsline floorPandingsline = new FloorPandingsline();
                        floorPandingsline.points = clockwiseRoompoints;
                        floorPandingsline.tiJiaoXianDingXianInner = false;
                        nowRect.Add(floorPandingsline);
                    }
                    else
                    {
                        FloorPandingsline floorPandingsline = new FloorPandingsline();
                        floorPandingsline.points = rfV2_2;
                        floorPandingsline.tiJiaoXianDingXianInner = false;
                        nowRect.Add(floorPandingsline);
                    }


                    Vector2 inV2 = new Vector2();
                    Vector2 qiaojiao = Vector2.zero;
                    bool isLinked = false;

                    // Bridge search: for each outline vertex not yet used by a bridge, each hole
                    // vertex is tried. The bridge must not properly cross any outline segment or
                    // any segment of any hole. The first fit is inserted before that outline
                    // vertex: outline point → hole point, then the hole's segments chained from
                    // the hole point, then back to the outline point. Each hole gets one bridge.
                    foreach (wallcycleline po in nowInnerzx)
                    {
                        if (!afterRemoveLine.Contains(po.StartPoint))
                        {
                            inV2 = po.StartPoint;
                            foreach (wallcycleline zj in zhouxianhong1)
                            {
                                bool shihuju = true;

                                foreach (wallcycleline innerZhou in nowInnerzx)
                                {
                                    Vector2 nowINPo = new Vector2();
                                    if (DrawRoomScript.drawRoomScript.shareMathD.GetIntersections(inV2, zj.StartPoint, innerZhou.StartPoint, innerZhou.EndPoint, out nowINPo) == 1)
                                    {
                                        shihuju = false;
                                        break;
                                    }
                                }

                                if (shihuju)
                                {
                                    foreach (LinkedList<wallcycleline> gggg in wallcyclelines4)
                                    {
                                        foreach (wallcycleline wall3sx in gggg)
                                        {
                                            Vector2 nowINPo1 = new Vector2();
                                            if (DrawRoomScript.drawRoomScript.shareMathD.GetIntersections(inV2, zj.StartPoint, wall3sx.StartPoint, wall3sx.EndPoint, out nowINPo1) == 1)
                                            {
                                                shihuju = false;
                                                break;
                                            }
                                        }
                                        if (!shihuju)
                                        {
                                            break;
                                        }
                                    }
                                }

                                if (shihuju)
                                {
                                    qiaojiao = zj.StartPoint;
                                    afterRemoveLine.Add(inV2);
                                    afterRemoveLine.Add(qiaojiao);

                                    wallcycleline nowzhouxian = new wallcycleline();
                                    nowzhouxian.StartPoint = inV2;
                                    nowzhouxian.EndPoint = qiaojiao;
                                    LinkedListNode<wallcycleline> addNodeInnerZhou = nowInnerzx.AddBefore(nowInnerzx.Find(po), nowzhouxian);

                                    List<wallcycleline> lnszjx = zhouxianhong1.ToList<wallcycleline>();

                                    while (lnszjx.Count > 0)
                                    {
                                        bool iszhaodao = false;
                                        for (int j = lnszjx.Count - 1; j >= 0; j--)
                                        {
                                            // Hole segments are appended while one starts within
                                            // 0.01 of the chain end; the pass stops when a sweep
                                            // finds none.
                                            if (Vector2.Distance(addNodeInnerZhou.Value.EndPoint, lnszjx[j].StartPoint) <= 0.01)
                                            {
                                                addNodeInnerZhou = nowInnerzx.AddAfter(addNodeInnerZhou, lnszjx[j]);
                                                lnszjx.Remove(lnszjx[j]);
                                                iszhaodao = true;
                                            }
                                        }
                                        if (!iszhaodao)
                                        {
                                            lnszjx.Clear();
                                        }

                                    }

                                    wallcycleline lastcy = new wallcycleline();
                                    lastcy.StartPoint = qiaojiao;
                                    lastcy.EndPoint = inV2;

                                    nowInnerzx.AddAfter(addNodeInnerZhou, lastcy);

                                    isLinked = true;
                                    break;
                                }
                            }
                        }

                        if (isLinked)
                        {
                            break;
                        }
                    }
                }

            }

            // Every segment start of the final ring, divided by pointDivisor, is appended to
            // points, which is not cleared first.
            foreach (wallcycleline sw in nowInnerzx)
            {
                points.Add(sw.StartPoint / pointDivisor);
            }
        }
        return nowRect;
    }

    /// <summary>
    /// Searching from the end, returns the loop whose outline has the start points of all other
    /// loops inside it (TriangleInPolygonOuterOther false for each), or null when none does. A
    /// single loop is returned at once, since there are no others to test.
    /// </summary>
    public LinkedList<wallcycleline> GetNowOutline(List<LinkedList<wallcycleline>> wallcyclelists)
    {
        //Count from the back
        for (int i = wallcyclelists.Count - 1; i >= 0; i--)
        {
            List<Vector2> vv1 = new List<Vector2>();
            foreach (var vvs in wallcyclelists[i])
            {
                vv1.Add(vvs.StartPoint);
            }

            //Determine whether the outer loop
            bool isWai = true;
            for (int j = wallcyclelists.Count - 1; j >= 0; j--)
            {
                if (i != j)
                {
                    foreach (var vvs in wallcyclelists[j])
                    {
                        if (DrawRoomScript.drawRoomScript.shareMathD.TriangleInPolygonOuterOther(vv1, vvs.StartPoint))
                        {
                            isWai = false;
                            break;
                        }
                    }
                    if (!isWai)
                    {
                        break;
                    }
                }
            }

            if (isWai)
            {
                return wallcyclelists[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Returns each loop that has at least one start point inside some other loop, tested with
    /// TriangleInPolygonOuterOther false. Each loop is listed at most once.
    /// </summary>
    public List<LinkedList<wallcycleline>> GetNowINline(List<LinkedList<wallcycleline>> wallcyclelists)
    {
        //Count from the back
        List<LinkedList<wallcycleline>> result = new List<LinkedList<wallcycleline>>();
        for (int i = wallcyclelists.Count - 1; i >= 0; i--)
        {
            bool isAdded = false;
            for (int j = wallcyclelists.Count - 1; j >= 0; j--)
            {
                if (i != j)
                {
                    List<Vector2> vv0 = new List<Vector2>();
                    foreach (var vvs in wallcyclelists[j])
                    {
                        vv0.Add(vvs.StartPoint);
                    }

                    foreach (var vvs in wallcyclelists[i])
                    {
                        if (!DrawRoomScript.drawRoomScript.shareMathD.TriangleInPolygonOuterOther(vv0, vvs.StartPoint))
                        {
                            result.Add(wallcyclelists[i]);
                            isAdded = true;
                            break;
                        }
                    }
                }
                if (isAdded)
                {
                    break;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Remove the lines in the list of data that have collinear points
    /// </summary>
    /// <param name="pointDivisor"></param>
    /// <param name="cycleLine"></param>
    public LinkedList<wallcycleline> RemoveWallLineDots(float pointDivisor, LinkedList<wallcycleline> cycleLine)
    {
        // Merges collinear vertices in place. A segment whose start lies on the line from the
        // previous segment's start to the next segment's start is removed, and the previous
        // segment is extended to its end. Starts (0,0), (5,0), (10,0), (10,10), (0,10) lose (5,0),
        // and the segment from (0,0) then ends at (10,0). Coordinates are scaled by 1000 before
        // CheckPointInSegment.
        LinkedListNode<wallcycleline> node = cycleLine.First;
        LinkedListNode<wallcycleline> bnode = null;
        LinkedListNode<wallcycleline> enode = null;
        int xh = 0;
        while (xh < cycleLine.Count)
        {
            // Wrap-around: the first segment's previous is the last, and the last segment's next
            // is the first.
            if (xh == 0)
            {
                bnode = cycleLine.Last;
            }
            else
            {
                bnode = node.Previous;
            }

            if (xh == cycleLine.Count - 1)
            {
                enode = cycleLine.First;
            }
            else
            {
                enode = node.Next;
            }

            if (DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(bnode.Value.StartPoint * 1000, enode.Value.StartPoint * 1000, node.Value.StartPoint * 1000))
            {
                bnode.Value.EndPoint = node.Value.EndPoint;
                cycleLine.Remove(node);

            }
            else
            {
                // xh only advances when nothing was removed, so after a removal the same position
                // is tested again with the following segment.
                xh++;
            }
            node = enode;

        }
        return cycleLine;
    }

    /// <summary>
    /// Calculate the total area of the triangles of the floor mesh
    /// </summary>
    /// <param name="my2DFloorGObj"></param>
    /// <returns></returns>
    public float getFloorTriArea(GameObject my2DFloorGObj, bool is3D = false)
    {
        // Sums the areas of the mesh triangles. 2D meshes use x and y; 3D meshes use x and z times
        // exceptNum. An incomplete trailing triple is ignored, and a missing object, filter or
        // mesh gives 0.
        float resultValue = 0.0f;
        if (my2DFloorGObj != null && my2DFloorGObj.GetComponent<MeshFilter>() != null)
        {
            MeshFilter mf = my2DFloorGObj.GetComponent<MeshFilter>();
            if (mf.mesh != null)
            {
                Vector3[] vs = mf.mesh.vertices;
                int[] ts = mf.mesh.triangles;
                if (ts.Length >= 3)
                {
                    for (int i = 0; i < ts.Length; i += 3)
                    {
                        if (i + 2 < ts.Length)
                        {
                            List<Vector2> v2S = new List<Vector2>();
                            if (is3D)
                            {
                                v2S.Add(new Vector2(vs[ts[i]].x * ShareMethods.exceptNum, vs[ts[i]].z * ShareMethods.exceptNum));
                                v2S.Add(new Vector2(vs[ts[i + 1]].x * ShareMethods.exceptNum, vs[ts[i + 1]].z * ShareMethods.exceptNum));
                                v2S.Add(new Vector2(vs[ts[i + 2]].x * ShareMethods.exceptNum, vs[ts[i + 2]].z * ShareMethods.exceptNum));
                            }
                            else
                            {
                                v2S.Add((Vector2)vs[ts[i]]);
                                v2S.Add((Vector2)vs[ts[i + 1]]);
                                v2S.Add((Vector2)vs[ts[i + 2]]);
                            }
                            resultValue += DrawRoomScript.drawRoomScript.shareMathD.PolygonArea(v2S.ToArray());
                        }
                    }
                }
            }
        }

        return resultValue;

    }

    /// <summary>
    /// 更新新房间，如果老（重叠）房间有地面和天面，刷新它。
    /// </summary>
    /// <param name="newRooms"></param>新绘制的房间
    /// <param name="delRooms"></param> 老的房间
    private void changeNewRoomFloorAndCeilTex(List<RoomDto> newRooms, List<RoomDto> delRooms)
    {
        // Carries names and finishes from vanished rooms to new rooms that overlap them. Each new
        // room is compared with every vanished room not yet used. Pairs that are both convex and
        // counter-clockwise use a convex intersection test on outlines shrunk by 5; pairs where
        // either is concave use the sweep-line test on the raw points. Among overlapping rooms,
        // the one sharing the most point GUIDs wins. The winner is marked used, and type, style,
        // name, label and floor and ceiling textures are copied.
        Dictionary<string, RoomPointDto> pointDic = new Dictionary<string, RoomPointDto>();
        foreach (RoomPointDto rp in ShareMethods.currentProgramData.PointList)
        {
            if (rp != null && !string.IsNullOrEmpty(rp.gUID) && !pointDic.ContainsKey(rp.gUID))
            {
                pointDic.Add(rp.gUID, rp);
            }
        }
        List<string> findedRoom = new List<string>();

        foreach (RoomDto newRoom in newRooms)
        {
            if (newRoom != null && newRoom.DeleteStatus != 1)
            {
                SweepLineNamespace.SimplePolygon _newPolygon = null;
                // Built with isCW false (reversed GUID order); if the result is clockwise it is
                // rebuilt in stored order.
                Polygon2 newP2 = CreatePolygon2(newRoom.PointGUIDList, pointDic, false, out _newPolygon);
                Orientations newO;
                bool newIsConvex = newP2.IsConvex(out newO);
                if (newO == Orientations.CW)
                {
                    newP2 = CreatePolygon2(newRoom.PointGUIDList, pointDic, true, out _newPolygon);
                    newIsConvex = newP2.IsConvex(out newO);
                }
                // mixPointNum starts at 0, so only an overlapping room that shares at least one
                // point GUID can win.
                int mixPointNum = 0;
                RoomDto updateRoom = null;
                foreach (RoomDto oldRoom in delRooms)
                {
                    // DeleteStatus != 0 limits the search to rooms that stayed deleted after
                    // RefreshAllRoom; findedRoom keeps one old room from passing its finishes to
                    // two new rooms.
                    if (oldRoom != null && oldRoom.DeleteStatus != 0 && !findedRoom.Contains(oldRoom.gUID))
                    {
                        SweepLineNamespace.SimplePolygon _oldPolygon1 = null;
                        bool isReal = false;
                        Polygon2 oldP2 = CreatePolygon2(oldRoom.PointGUIDList, pointDic, false, out _oldPolygon1);
                        Orientations oldO;
                        var oldIsConvex = oldP2.IsConvex(out oldO);
                        if (oldO == Orientations.CW)
                        {
                            oldP2 = CreatePolygon2(oldRoom.PointGUIDList, pointDic, true, out _oldPolygon1);
                            oldIsConvex = oldP2.IsConvex(out oldO);
                        }
                        if (newIsConvex && oldIsConvex && newO == Orientations.CCW && oldO == Orientations.CCW)
                        {
                            isReal = Intersection.TestConvexPolygon2ConvexPolygon2(newP2, oldP2);
                        }
                        else if (!newIsConvex || !oldIsConvex)
                        {
                            if (null != m_sweepLineAlg && null != _newPolygon && null != _oldPolygon1)
                            {
                                isReal = m_sweepLineAlg.CrossWith(_newPolygon, _oldPolygon1);
                            }
                        }
                        oldP2 = null;
                        if (isReal)
                        {
                            // Shared point count decides between overlaps: a room sharing 3
                            // corners beats one sharing 1.
                            int haveSameNum = 0;
                            foreach (string pg in newRoom.PointGUIDList)
                            {
                                if (oldRoom.PointGUIDList.Contains(pg))
                                {
                                    haveSameNum++;
                                }
                            }
                            if (haveSameNum > mixPointNum)
                            {
                                mixPointNum = haveSameNum;
                                updateRoom = oldRoom;
                            }
                        }
                    }
                }

                if (updateRoom != null)
                {
                    findedRoom.Add(updateRoom.gUID);
                    newRoom.romeTypeCode = updateRoom.romeTypeCode;
                    newRoom.roomStyleID = updateRoom.roomStyleID;
                    newRoom.name = updateRoom.name;

                    GameObject fo = ShareMethods.GetFloorGObj(newRoom.gUID);
                    if (fo != null)
                    {
                        // The floor object must have a NameLabel child. An empty name shows the
                        // translation of the 未命名 key.
                        UILabel namelabel = fo.transform.Find("NameLabel").GetComponent<UILabel>();
                        if (namelabel != null)
                        {
                            if (!string.IsNullOrEmpty(newRoom.name))
                            {
                                namelabel.text = MultilingualController.getMultilingualByKey(newRoom.name);
                            }
                            else
                            {
                                namelabel.text = MultilingualController.getMultilingualByKey("未命名");
                            }
                        }
                    }
                    if (updateRoom.FloorTex != null)
                    {
                        newRoom.FloorTex = updateRoom.FloorTex.Clone();

                    }
                    newRoom.floorTextureID = updateRoom.floorTextureID;
                    newRoom.floorTextureDownloadURL = updateRoom.floorTextureDownloadURL;
                    newRoom.floorTextureColor = updateRoom.floorTextureColor;
                    newRoom.floorCategoryID = updateRoom.floorCategoryID;


                    if (updateRoom.CeilingTex != null)
                    {
                        newRoom.CeilingTex = updateRoom.CeilingTex.Clone();
                    }
                    newRoom.ceilingTextureID = updateRoom.ceilingTextureID;
                    newRoom.ceilingTextureDownloadURL = updateRoom.ceilingTextureDownloadURL;
                    newRoom.ceilingTextureColor = updateRoom.ceilingTextureColor;
                    // The floor texture is applied only when its download URL is already in
                    // textureAssetDic. FloorTex must be set whenever floorTextureID is, because
                    // TexSize is read without a check.
                    if (!string.IsNullOrEmpty(newRoom.floorTextureID) && (newRoom.floorTextureID.Length > 0) && fo != null)
                    {
                        Products pp = CSencesController.Instance.fnGetProducts(newRoom.floorTextureID);
                        string[] wh = newRoom.FloorTex.TexSize.Split('_');
                        float _w = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(wh[0]);
                        float _h = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(wh[1]);
                        if (!string.IsNullOrEmpty(pp.FloorTexturedownloadURL) && ShareMethods.shareMethods.textureAssetDic.ContainsKey(pp.FloorTexturedownloadURL))
                        {
                            fo.GetComponent<Renderer>().material.mainTexture = ShareMethods.shareMethods.textureAssetDic[pp.FloorTexturedownloadURL];
                            ShareMethods.Refresh2DFloorMesh(fo, _w, _h);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Generate SweepLineAlg PolygonMeshi
    /// </summary>
    /// <param name="pointGUID"></param>
    /// <param name="pointDic"></param>
    /// <param name="isCW"></param>
    /// <param name="_polygon"></param>
    /// <returns></returns>
    private Polygon2 CreatePolygon2(List<string> pointGUID, Dictionary<string, RoomPointDto> pointDic, bool isCW, out SweepLineNamespace.SimplePolygon _polygon)
    {
        // Builds two polygons from point GUIDs: a sweep-line SimplePolygon on the raw points, made
        // counter-clockwise and linked, and a Dest.Math Polygon2 on the points shrunk by 5 through
        // Expand. isCW true walks the list forward and false backward. GUIDs missing from pointDic
        // and NaN points are skipped.
        _polygon = new SweepLineNamespace.SimplePolygon();
        List<UnityEngine.Vector2> pointV2s = new List<Vector2>();
        if (isCW)
        {
            for (int i = 0; i < pointGUID.Count; i++)
            {
                string ss = pointGUID[i];
                if (pointDic.ContainsKey(ss))
                {
                    Vector2 v2 = pointDic[ss].MyV2();
                    if (!float.IsNaN(v2.x) && !float.IsNaN(v2.y))
                    {
                        pointV2s.Add(v2);
                        _polygon.AddPoint(v2);
                    }
                }
            }
        }
        else
        {
            for (int i = pointGUID.Count - 1; i >= 0; i--)
            {
                string ss = pointGUID[i];
                if (pointDic.ContainsKey(ss))
                {
                    Vector2 v2 = pointDic[ss].MyV2();
                    if (!float.IsNaN(v2.x) && !float.IsNaN(v2.y))
                    {
                        pointV2s.Add(v2);
                        _polygon.AddPoint(v2);
                    }
                }
            }
        }


        _polygon.MakeCounterClockwise().LinkNeighbors();
        // Shrinking by 5 keeps rooms that only share a wall edge from testing as overlapping in
        // the convex test, because after shrinking each sits 5 units back from that edge.
        Polygon2 oldP1 = new Polygon2(Expand(pointV2s.ToArray(), -5d));
        oldP1.UpdateEdges();
        return oldP1;
    }

    /// <summary>
    /// The generated Mesh is offset
    /// </summary>
    /// <param name="polygon"></param>
    /// <param name="expand"></param>
    /// <returns></returns>
    private UnityEngine.Vector2[] Expand(UnityEngine.Vector2[] polygon, double expand)
    {
        // Offsets each vertex along the bisector of its corner so both adjacent edges move by
        // expand; at a convex corner a negative expand moves the vertex into the polygon. Here
        // prev is vertex i, curr the vertex before it and next the one after. For the square
        // (0,0), (10,0), (10,10), (0,10) with expand -5, vertex (0,0) has unit directions (0,1)
        // and (1,0) and cosine 0, so it moves 5 / sqrt(0.5) ≈ 7.07 along (0.707, 0.707), to (5,5).
        List<UnityEngine.Vector2> returnV2s = new List<Vector2>();
        int length = polygon.Length;
        for (int i = 0; i < length; i++)
        {
            var prev = polygon[i];
            var curr = i == 0 ? polygon[length - 1] : polygon[i - 1];
            var next = i == length - 1 ? polygon[0] : polygon[i + 1];

            // find normals to (curr,prev) 
            double df1x = curr.x - prev.x;
            double df1y = curr.y - prev.y;
            // df1 is the unit direction from vertex i to the vertex before it.
            var len1 = norm(df1x, df1y);
            df1x /= len1;
            df1y /= len1;

            // find normals to (curr,next)
            double df2x = next.x - prev.x;
            // df2 is the unit direction from vertex i to the vertex after it, so df1 and df2 are
            // the two edges leaving vertex i.
            double df2y = next.y - prev.y;
            var len2 = norm(df2x, df2y);
            df2x /= len2;
            df2y /= len2;

            // find normal to (curr+dir1 ... , curr+dir2 ... )
            double nx = df1x + df2x;
            // The sum of the two unit directions points along the corner's bisector.
            double ny = df1y + df2y;


            var len = norm(nx, ny);
            nx /= len;
            ny /= len;

            // sqrt((1 - cos)/2) is the sine of half the corner angle. Moving expand divided by
            // that sine along the bisector keeps each adjacent edge exactly |expand| away.
            var nlen = -expand / Math.Sqrt((1d - (df1x * df2x + df1y * df2y)) / 2d);
            nx *= nlen;
            ny *= nlen;


            float pointX = (float)(nx + prev.x);
            float pointY = (float)(ny + prev.y);
            // A straight or degenerate corner gives 0/0 above and a NaN position, and that vertex
            // is dropped, so collinear points vanish from the result.
            if (!float.IsNaN(pointX) && !float.IsNaN(pointY))
            {
                returnV2s.Add(new Vector2(pointX, pointY));
            }

        }
        return returnV2s.ToArray();
    }

    private double norm(double x, double y)
    {
        return Math.Sqrt(x * x + y * y);
    }

    private float fFangDa = 1.5f;

    /// <summary>
    /// Read only by GetWallLength and never assigned in this class, so it keeps its CenterWall
    /// value. The rest of the class reads DrawRoomScript.drawRoomScript.wallMarkingLineType
    /// instead.
    /// </summary>
    private DrawRoomScript.WallMarkingLine wallMarkingLineType = DrawRoomScript.WallMarkingLine.CenterWall;

    /// <summary>
    /// Wall DTOs of the rectangle preview: filled by CreateRectRoom, redrawn by UpDateRectRoom and
    /// removed from WallList by EndRectRoom.
    /// </summary>
    private List<RoomWallDto> drawRoomFourWallList = new List<RoomWallDto>();

    /// <summary>
    /// Shared sweep-line tester used for concave room overlap in changeNewRoomFloorAndCeilTex.
    /// </summary>
    private SweepLineNamespace.SweepLineAlg m_sweepLineAlg = new SweepLineNamespace.SweepLineAlg();

    /// <summary>
    /// Plan positions of the points committed in the current drawing run, held in x and z. The
    /// preview polygon is built from them, and DestoryTip clears them.
    /// </summary>
    public List<Vector3> AlertMeshVertices = new List<Vector3>();
}
