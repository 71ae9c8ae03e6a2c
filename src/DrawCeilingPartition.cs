/*
 * Lets the user draw rectangular ceiling partitions inside the current room from a top-down
 * orthographic view, then nudge, delete and rebuild them. A drag runs in order through
 * CreateCeilingBegin on press, CreateCeilingUpDate while moving and CreateCeilingEnd on release,
 * and the three share drawCeilingDto, currentRoom and isCreate. setCeilingOpenDrawState must run
 * first, because it assigns currentRoom. Each partition is one data object with four corners;
 * RefreshCeilingPartitionMesh turns it into a fill child named by the partition GUID and four
 * edge-strip children named by the corner GUIDs, so later lookups find objects by name. Every move
 * first passes its candidate corners through ISContainsCeilingPartitions and is applied only when
 * that reports no conflict.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;

/// <summary>
/// Scene component that holds the drawing and editing state for ceiling partitions. Other scripts
/// reach it through the static current field.
/// </summary>
public class DrawCeilingPartition : MonoBehaviour
{
    public static DrawCeilingPartition current;

    /// <summary>
    /// Set only by BeingDrawCeilingPartition("true") and cleared when a drag finishes in
    /// CreateCeilingEnd.
    /// </summary>
    [HideInInspector]
    public bool isBeginDrawCeiling;
    /// <summary>
    /// Mirrors the isDraw argument of the last setCeilingOpenDrawState call. While it is true,
    /// moves and deletes record no undo entries, and FineTuningCeiling keeps the edge strips.
    /// </summary>
    [HideInInspector]
    public bool isDrawCeilingState;
    /// <summary>
    /// The rectangle being drawn. Corner 0 is the press point, corner 1 shares its y, corner 2
    /// follows the cursor and corner 3 shares its x.
    /// </summary>
    CeilingPartitionDto drawCeilingDto;
    /// <summary>
    /// The room being edited, assigned in setCeilingOpenDrawState. Most methods here dereference
    /// it, so that call has to come before them.
    /// </summary>
    RoomDto currentRoom;
    

    /// <summary>
    /// The object FineTuningCeiling acts on. A tag containing "Floor" moves the whole partition;
    /// any other tag moves only the one edge that object draws.
    /// </summary>
    public GameObject currentChooseCeilingObj;

    [HideInInspector]
    public DragRecognizer OnTwoFingerDragRec;

    /// <summary>
    /// Partitions finished during the current edit session. The list is cleared on every
    /// setCeilingOpenDrawState call and read by the exit delete and exit feedback methods.
    /// </summary>
    List<CeilingPartitionDto> currentCeilingPartitions = new List<CeilingPartitionDto>();
    /// <summary>
    /// False when the last press was rejected by the wall test, which turns the update and end
    /// handlers into no-ops for that drag.
    /// </summary>
    bool isCreate = true;

    void Awake()
    {
        // A later Awake on another instance overwrites this, so current always points at whichever
        // component woke last.
        current = this;
    }
    void Start()
    {
    }
    /// <summary>
    /// Camera orbit angles and position saved when edit mode opens and restored when it closes.
    /// </summary>
    float idealYaw;
    float idealPitch = 90f;
    Vector3 OldCameraVec;
    /// <summary>
    /// JSON snapshot of the room's partition list taken on entering edit mode. On exit it is
    /// compared with the current list to decide whether an undo entry is needed.
    /// </summary>
    public string BeginCeilListJson;

    /** 创建吊顶开始  */
    public void CreateCeilingBegin()
    {
        // Stored points keep world x in x and world z in y. Before the wall test the press point
        // is multiplied by ShareMethods.exceptNum, the same factor applied to room data elsewhere
        // in this class.
        CHous3D_UndoAndRedo.isRecordHave3D = true;
        Vector3 clickpoint3d = ShareMethods.DiliScreenToWorldPoint(Input.mousePosition, GlobalObject.camera3D);
        // If the wall test returns true for the press point, no rectangle is started for this
        // drag.
        if (ShareMethods.TriangleInPolygonOuterOther(currentRoom.WallGUIDList, new Vector2(clickpoint3d.x, clickpoint3d.z) * ShareMethods.exceptNum))
        {
            isCreate = false;
            return;
        }
        isCreate = true;

        drawCeilingDto = new CeilingPartitionDto();
        drawCeilingDto.GUID = System.Guid.NewGuid().ToString();
        // All four corners start at the press point, so the rectangle has zero size until the
        // cursor moves. Each corner gets its own GUID because its edge strip is named by it. The
        // rectangle is not added to the room yet, so overlap tests during the drag never compare
        // it against itself.
        for (var i = 0; i < 4; i++)
        {
            CeilingPartitionPointDto pDto = new CeilingPartitionPointDto();
            pDto.GUID = System.Guid.NewGuid().ToString();
            pDto.x = clickpoint3d.x;
            pDto.y = clickpoint3d.z;
            drawCeilingDto.CeilingPartitionPointList.Add(pDto);
        }
    }
    /** 创建吊顶绘制中  */
    public void CreateCeilingUpDate()
    {
        if (!isCreate)
        { return; }

        if (drawCeilingDto == null || currentRoom == null)
        {
            return;
        }
        Vector3 clickpoint3d = ShareMethods.DiliScreenToWorldPoint(Input.mousePosition, GlobalObject.camera3D);
        List<Vector2> newPoints = new List<Vector2>();
        newPoints.Add(new Vector2((float)drawCeilingDto.CeilingPartitionPointList[0].x, (float)drawCeilingDto.CeilingPartitionPointList[0].y) * ShareMethods.exceptNum);
        newPoints.Add(new Vector2(clickpoint3d.x, (float)drawCeilingDto.CeilingPartitionPointList[1].y) * ShareMethods.exceptNum);
        newPoints.Add(new Vector2(clickpoint3d.x, clickpoint3d.z) * ShareMethods.exceptNum);
        newPoints.Add(new Vector2((float)drawCeilingDto.CeilingPartitionPointList[3].x, clickpoint3d.z) * ShareMethods.exceptNum);

        // When the candidate conflicts, the corners keep the last accepted position, so the
        // rectangle stops growing instead of jumping across the obstacle.
        if (!ISContainsCeilingPartitions(drawCeilingDto, currentRoom, newPoints))
        {
            drawCeilingDto.CeilingPartitionPointList[1].x = clickpoint3d.x;
            drawCeilingDto.CeilingPartitionPointList[2].y = clickpoint3d.z;
            drawCeilingDto.CeilingPartitionPointList[2].x = clickpoint3d.x;
            drawCeilingDto.CeilingPartitionPointList[3].y = clickpoint3d.z;
            RefreshCeilingPartitionMesh(drawCeilingDto);
        }
    }
    /**  创建吊顶结束  */
    public void CreateCeilingEnd()
    {
        if (!isCreate)
        { return; }

        if (drawCeilingDto == null)
        {
            return;
        }
        // Only the sides 0→1 and 1→2 are measured, because the other two sides of the rectangle
        // have the same lengths.
        Vector2 vec0 = new Vector2((float)drawCeilingDto.CeilingPartitionPointList[0].x, (float)drawCeilingDto.CeilingPartitionPointList[0].y);
        Vector2 vec1 = new Vector2((float)drawCeilingDto.CeilingPartitionPointList[1].x, (float)drawCeilingDto.CeilingPartitionPointList[1].y);
        Vector2 vec2 = new Vector2((float)drawCeilingDto.CeilingPartitionPointList[2].x, (float)drawCeilingDto.CeilingPartitionPointList[2].y);

        float dis0 = Vector2.Distance(vec0, vec1);
        float dis1 = Vector2.Distance(vec1, vec2);

        // If either side is shorter than 0.05 world units, the rectangle is thrown away. Its fill
        // and strip objects are destroyed by GUID name and it never enters the room list. Example:
        // a press at (1,2) and release at (1.03,4) give a 0.03 side, so the rectangle is
        // discarded.
        if (dis0 < 0.05f || dis1 < 0.05f){
            GameObject currentObjFLoor = ShareMethods.GetSubGameObjectBySubName(GlobalObject.CeilingPartitionParent, drawCeilingDto.GUID);
            if (currentObjFLoor != null)
            {
                Destroy(currentObjFLoor);
            }
            foreach (CeilingPartitionPointDto pDto in drawCeilingDto.CeilingPartitionPointList)
            {
                GameObject currentObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.CeilingPartitionParent, pDto.GUID);
                if (currentObj != null)
                {
                    Destroy(currentObj);
                }
            }
        }
        else
        {
            // Returning here skips resetting isBeginDrawCeiling and the end notification below.
            if (currentRoom == null)
            {
                return;
            }
            currentRoom.CeilingPartitionList.Add(drawCeilingDto);
            currentCeilingPartitions.Add(drawCeilingDto);
        }
        // Either way drawing mode switches off, so each BeingDrawCeilingPartition("true") call
        // allows one rectangle.
        isBeginDrawCeiling = false;
        CSencesController.Instance.fnDrawCeilingPartitionEnd();
    }
    //退出吊顶删除
    public void ExitCeilingPartitionDelete()
    {
        CHous3D_UndoAndRedo.isRecordHave3D = true;
        // The loop runs backwards because DeleteCeilingPartition removes entries from
        // currentCeilingPartitions; a forward loop would skip the entry after each removal. Only
        // partitions whose fill object is found are deleted.
        for (int i = currentCeilingPartitions.Count - 1; i >= 0; i--)
        {
            CeilingPartitionDto CeilingPartition = currentCeilingPartitions[i];
            GameObject currentObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.CeilingPartitionParent, CeilingPartition.GUID);
            if (currentObj != null)
            {
                DeleteCeilingPartition(currentObj);
            }
        }
    }
    //退出吊顶反馈信息
    public void ExitCeilingDrawFeedbackInformation()
    {
        // Sends "1" when this session still holds at least one finished partition and "0"
        // otherwise, so partitions drawn and then deleted do not count.
        if (currentCeilingPartitions.Count > 0)
        {
            CSencesController.Instance.fnExitCeilingDrawFeedbackInformation("1");
        }
        else
        {
            CSencesController.Instance.fnExitCeilingDrawFeedbackInformation("0");
        }
    }

    //开启或关闭吊顶绘制
    public void BeingDrawCeilingPartition(string value)
    {
        CHous3D_UndoAndRedo.isRecordHave3D = true;
        // Only the exact string "true" turns drawing on; any other value turns it off. Turning it
        // on also clears the CHouse3D pinch flag.
        if (value == "true")
        {
            isBeginDrawCeiling = true;
            if (CHouse3D.cHouse3D.isPinch) {
                CHouse3D.cHouse3D.isPinch = false;
            }
        }
        else
        {
            isBeginDrawCeiling = false;
        }
    }

    //刷新吊顶
    public void RefreshCeilingPartitionMesh(CeilingPartitionDto _drawCeilingDto)
    {
        // Each edge i runs from corner i to corner i+1, and corner 3 wraps back to corner 0. This
        // wrap and the four-slot fPoints array require exactly four corners.
        Vector2[] fPoints = new Vector2[4];
        for (int i = 0; i < _drawCeilingDto.CeilingPartitionPointList.Count; i++)
        {
            CeilingPartitionPointDto cpDto = _drawCeilingDto.CeilingPartitionPointList[i];
            CeilingPartitionPointDto cpDtoNext = null;
            if (i == 3){
                cpDtoNext = _drawCeilingDto.CeilingPartitionPointList[0];
            }else {
                cpDtoNext = _drawCeilingDto.CeilingPartitionPointList[i + 1];
            }
            GameObject currentObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.CeilingPartitionParent, cpDto.GUID);
            if (currentObj == null)
            {
                // The object name is set to the corner GUID because every later lookup in this
                // class finds strips by that name under CeilingPartitionParent.
                currentObj = new GameObject();
                currentObj.tag = "CeilingPartition";
                currentObj.name = cpDto.GUID;
                currentObj.AddComponent<MeshFilter>();
                currentObj.AddComponent<MeshRenderer>();
                currentObj.transform.parent = GlobalObject.CeilingPartitionParent.transform;
                currentObj.GetComponent<Renderer>().material.shader = Shader.Find("Diffuse");
                Model3DLayer.setCeilingPartitions(currentObj);
            }
            // The color is reapplied on every refresh, not only when the strip is created.
            currentObj.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;

            Vector2 point = new Vector2((float)(cpDto.x), (float)(cpDto.y));
            fPoints[i] = point;
            Vector2 point2 = new Vector2((float)(cpDtoNext.x), (float)(cpDtoNext.y));

            float HheW = 0.05f;
            // HheW is the strip width passed to getp. Each boLine point is computed from one pair
            // of getp points at a distance equal to that pair's length plus HheW (entries 0 and 1)
            // or minus HheW (entries 2 and 3).
            Vector2[] lines = DrawRoomScript.drawRoomScript.shareMathD.getp(point, point2, HheW);
            Vector2[] boLine = new Vector2[4];
            boLine[0] = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(lines[1], lines[0], Vector2.Distance(lines[1], lines[0]) + HheW);
            boLine[1] = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(lines[0], lines[1], Vector2.Distance(lines[0], lines[1]) + HheW);
            boLine[2] = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(lines[3], lines[2], Vector2.Distance(lines[3], lines[2]) - HheW);
            boLine[3] = DrawRoomScript.drawRoomScript.shareMathD.GetPointByMarginSegmentBeginPointTo2D(lines[2], lines[3], Vector2.Distance(lines[2], lines[3]) - HheW);
            // If any computed coordinate is NaN, the strip keeps whatever mesh it already had, or
            // none if it was just created.
            if (!float.IsNaN(boLine[0].x) && !float.IsNaN(boLine[1].x) && !float.IsNaN(boLine[2].x) && !float.IsNaN(boLine[3].x) &&
                !float.IsNaN(boLine[0].y) && !float.IsNaN(boLine[1].y) && !float.IsNaN(boLine[2].y) && !float.IsNaN(boLine[3].y)
                )
            {
                // Edges 0 and 2 pass true and edges 1 and 3 pass false. setCeilingGObjMesh uses
                // this to swap the collider's x and z sizes.
                bool isOddEven = true;
                if (i % 2 != 0)
                {
                    isOddEven = false;
                }
                setCeilingGObjMesh(currentObj, boLine, false, isOddEven);
            }

        }
        // The fill is a separate object named by the partition GUID. That name is the one
        // FineTuningCeilingFloor and DeleteCeilingPartition match against.
        GameObject currentObjFLoor = ShareMethods.GetSubGameObjectBySubName(GlobalObject.CeilingPartitionParent, _drawCeilingDto.GUID);
        if (currentObjFLoor == null)
        {
            currentObjFLoor = new GameObject();
            currentObjFLoor.tag = "CeilingPartitionFloor";
            currentObjFLoor.name = _drawCeilingDto.GUID;
            currentObjFLoor.AddComponent<MeshFilter>();
            currentObjFLoor.AddComponent<MeshRenderer>();
            currentObjFLoor.transform.parent = GlobalObject.CeilingPartitionParent.transform;
            currentObjFLoor.GetComponent<Renderer>().material.shader = Shader.Find("Diffuse");
            Model3DLayer.setCeilingPartitions(currentObjFLoor);
        }
        currentObjFLoor.GetComponent<Renderer>().material.color = new Color(0.6796875f, 0.6796875f, 0.6796875f, 0.6796875f);
        // The fill is built from the raw corners, not the widened strips. isFloor true lowers it
        // 0.02 below the strips.
        setCeilingGObjMesh(currentObjFLoor, fPoints, true, false);
    }

    //绘制吊顶Mesh
    public void setCeilingGObjMesh(GameObject ceilingGObj, Vector2[] boLine, bool isFloor, bool isOddEven)
    {
        // Height is taken from the room found by currentClickRoomGUID, not from currentRoom.
        // Strips sit 0.01 above the room height and the fill sits 0.01 below it. Example: a height
        // of 2.8 puts strips at 2.81 and the fill at 2.79.
        List<Vector3> points = new List<Vector3>();
        float ceilingPartHeight = 0;
        if (isFloor)
        {
            ceilingPartHeight = 0.02f;
        }
        RoomDto tempRdto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        points.Add(new Vector3(boLine[0].x, ShareMethods.returnRoomHeight(tempRdto) + 0.01f - ceilingPartHeight, boLine[0].y));
        points.Add(new Vector3(boLine[1].x, ShareMethods.returnRoomHeight(tempRdto) + 0.01f - ceilingPartHeight, boLine[1].y));
        points.Add(new Vector3(boLine[2].x, ShareMethods.returnRoomHeight(tempRdto) + 0.01f - ceilingPartHeight, boLine[2].y));
        points.Add(new Vector3(boLine[3].x, ShareMethods.returnRoomHeight(tempRdto) + 0.01f - ceilingPartHeight, boLine[3].y));

        ceilingGObj.transform.localScale = new Vector3(1, 1, 1);
        Vector2[] uvs = new Vector2[points.Count];
        // Triangulation runs on the 2D outline. The UV array below fills indices 0 to 3, so boLine
        // must hold exactly four points.
        int[] triList = DrawRoomScript.drawRoomScript.shareMathD.TriangulatePolygon(boLine);
        uvs[3] = new Vector2(0, 0);
        uvs[2] = new Vector2(1, 0);
        uvs[1] = new Vector2(1, 1);
        uvs[0] = new Vector2(0, 1);
        MeshFilter f = null;
        if (ceilingGObj.GetComponent<MeshFilter>() == null)
        {
            f = ceilingGObj.AddComponent<MeshFilter>();
        }
        else
        {
            f = ceilingGObj.GetComponent<MeshFilter>();
        }
        if (ceilingGObj.GetComponent<MeshRenderer>() == null)
        {
            ceilingGObj.AddComponent<MeshRenderer>();
        }

        // Old colliders are removed before a new one is added, so repeated refreshes do not stack
        // colliders on the same object.
        foreach (BoxCollider bc in ceilingGObj.GetComponents<BoxCollider>())
        {
            Destroy(bc);
        }

        BoxCollider boxCollider = ceilingGObj.AddComponent<BoxCollider>();

        // The collider footprint comes from sides 0→1 and 1→2. Its center is the average of the
        // four mesh vertices, so it also sits at the mesh height.
        float boxWidth = Vector2.Distance(boLine[0], boLine[1]);
        float boxHeight = Vector2.Distance(boLine[2], boLine[1]);

        Vector3 centerVec3 = new Vector3();
        foreach (Vector3 vec3 in points)
        {
            centerVec3 += vec3;
        }
        centerVec3 /= points.Count;
        boxCollider.center = centerVec3;
        // The fill and the even edges use (width, depth); the odd edges swap the two values.
        if (isFloor){
            boxCollider.size = new Vector3(boxWidth, 0.01f, boxHeight);
        }else if (isOddEven){
            boxCollider.size = new Vector3(boxWidth, 0.01f, boxHeight);
        }else{
            boxCollider.size = new Vector3(boxHeight, 0.01f, boxWidth);
        }
        f.mesh = ShareMethods.DrawMesh(points.ToArray(), uvs, triList);
    }
    //设置顺时针、逆时针Mesh,UV问题
    public void setCeilingGObjClockwise(GameObject ceilingGObj, bool isWise)
    {
        // Rebuilds an existing mesh from its own vertices, so it needs a MeshFilter whose mesh has
        // at least four vertices. The outline comes from the vertices' x and z. The color is set
        // to a fixed grey.
        ceilingGObj.GetComponent<Renderer>().material.color = new Color(0.8f, 0.8f, 0.8f, 1f);
        MeshFilter f = ceilingGObj.GetComponent<MeshFilter>();
        List<Vector3> pointsClock = new List<Vector3>();
        Vector2[] boLine = new Vector2[f.mesh.vertices.Length];

        for (int j = 0; j < f.mesh.vertices.Length; j++)
        {
            pointsClock.Add(f.mesh.vertices[j]);
            boLine[j] = new Vector2(pointsClock[j].x, pointsClock[j].z);
        }


        Vector2[] uvsClock = new Vector2[pointsClock.Count];
        int[] triListClock = DrawRoomScript.drawRoomScript.shareMathD.TriangulatePolygon(boLine);
        int[] triListClock2 = new int[triListClock.Length];

        // With isWise false, the whole index array is reversed, which reverses the winding of
        // every triangle and so flips which side faces the camera. Example: [0,1,2,0,2,3] becomes
        // [3,2,0,2,1,0].
        if (!isWise)
        {
            for (int j = triListClock.Length - 1; j >= 0; j--)
            {
                triListClock2[triListClock.Length - 1 - j] = triListClock[j];
            }
        }
        else
        {
            for (int j = 0; j < triListClock.Length; j++)
            {
                triListClock2[j] = triListClock[j];
            }
        }

        uvsClock[3] = new Vector2(0, 0);
        uvsClock[2] = new Vector2(1, 0);
        uvsClock[1] = new Vector2(1, 1);
        uvsClock[0] = new Vector2(0, 1);
        f.mesh = ShareMethods.DrawMesh(pointsClock.ToArray(), uvsClock, triListClock2);

        foreach (BoxCollider bc in ceilingGObj.GetComponents<BoxCollider>())
        {
            Destroy(bc);
        }

        // The collider is rebuilt the same way as for the fill in setCeilingGObjMesh, with no side
        // swap.
        BoxCollider boxCollider = ceilingGObj.AddComponent<BoxCollider>();

        float boxWidth = Vector2.Distance(boLine[0], boLine[1]);
        float boxHeight = Vector2.Distance(boLine[2], boLine[1]);

        Vector3 centerVec3 = new Vector3();
        foreach (Vector3 vec3 in pointsClock)
        {
            centerVec3 += vec3;
        }
        centerVec3 /= pointsClock.Count;
        boxCollider.center = centerVec3;
        boxCollider.size = new Vector3(boxWidth, 0.01f, boxHeight);
    }

    /**  微调吊顶方位  */
    public void FineTuningCeiling(string value)
    {
        // Each step is 0.01 world units along x or z. An unknown direction string leaves the
        // vector at zero, but the chosen object is still processed.
        Vector3 CameraNewVec = new Vector3(0, 0, 0);
        float Hw = 0.01f;
        switch (value)
        {
            case "up":
                CameraNewVec = new Vector3(0, 0, Hw);
                break;
            case "down":
                CameraNewVec = new Vector3(0, 0, -Hw);
                break;
            case "left":
                CameraNewVec = new Vector3(-Hw, 0, 0);
                break;
            case "right":
                CameraNewVec = new Vector3(Hw, 0, 0);
                break;
        }
        if (currentChooseCeilingObj != null)
        {
            if (currentChooseCeilingObj.tag.Contains("Floor"))
            {
                FineTuningCeilingFloor(currentChooseCeilingObj, CameraNewVec);
                //如果不是编辑态，则轮廓Mesh都销毁，再画一次流程
                if (!isDrawCeilingState)
                {
                    setCeilingGObjClockwise(currentChooseCeilingObj, false);
                    foreach (CeilingPartitionDto cpDto in currentRoom.CeilingPartitionList)
                    {
                        foreach (CeilingPartitionPointDto pDto in cpDto.CeilingPartitionPointList)
                        {
                            if (pDto != null)
                            {
                                GameObject currentObjPoint = ShareMethods.GetSubGameObjectBySubName(GlobalObject.CeilingPartitionParent, pDto.GUID);
                                if (currentObjPoint != null)
                                {
                                    Destroy(currentObjPoint);
                                    currentObjPoint = null;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                FineTuningCeilingBounds(currentChooseCeilingObj, CameraNewVec);
            }
        }
    }
    //移动Bounds
    public void FineTuningCeilingBounds(GameObject currentObj, Vector3 cNewVec)
    {
        CHous3D_UndoAndRedo.isRecordHave3D = true;
        if (currentObj != null)
        {
            CeilingPartitionDto cpDto = null;
            CeilingPartitionPointDto cpPDto = null;
            CeilingPartitionPointDto cpPDtoNext = null;
            // The strip's name is the GUID of its start corner, so the edge runs from that corner
            // to the next one, with corner 3 wrapping to corner 0.
            foreach (CeilingPartitionDto cpd in currentRoom.CeilingPartitionList)
            {
                for (int i = 0; i < cpd.CeilingPartitionPointList.Count; i++)
                {
                    CeilingPartitionPointDto pd = cpd.CeilingPartitionPointList[i];
                    if (currentObj.name == pd.GUID)
                    {
                        cpDto = cpd;
                        cpPDto = pd;
                        if (i == 3)
                        {
                            cpPDtoNext = cpd.CeilingPartitionPointList[0];
                        }
                        else
                        {
                            cpPDtoNext = cpd.CeilingPartitionPointList[i + 1];
                        }
                        break;
                    }
                }
                if (cpDto != null) {
                    break;
                }
            }
            if (cpDto == null || cpPDto == null || cpPDtoNext == null)
            {
                return;
            }

            // The candidate list moves only the edge's two endpoints and copies the other corners.
            // Everything is scaled by exceptNum for the overlap test.
            List<Vector2> newPoints = new List<Vector2>();
            for (int i = 0; i < cpDto.CeilingPartitionPointList.Count; i++)
            {
                CeilingPartitionPointDto pd = cpDto.CeilingPartitionPointList[i];
                if (pd.GUID == cpPDto.GUID || cpPDtoNext.GUID == pd.GUID)
                {
                    Vector2 point = new Vector2((float)(cpPDto.x), (float)(cpPDto.y));
                    Vector2 point2 = new Vector2((float)(cpPDtoNext.x), (float)(cpPDtoNext.y));
                    // The edge angle chooses the axis. Below 45, strictly between 135 and 225, or
                    // above 315, both endpoints move in z; otherwise they move in x. Exact values
                    // such as 45 or 135 fall to x. A step along the other axis adds zero, so the
                    // edge stays where it is.
                    float ang = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(point, point2);
                    float new_X = (float)(pd.x);
                    float new_Y = (float)(pd.y);
                    if ((ang < 45 || (ang < 45 + 180 && ang > 45 + 90) || ang > 315))
                    {
                        new_Y = (float)(pd.y) + cNewVec.z;
                    }
                    else
                    {
                        new_X = (float)(pd.x) + cNewVec.x;
                    }
                    newPoints.Add(new Vector2(new_X, new_Y) * ShareMethods.exceptNum);
                }
                else
                {
                    newPoints.Add(new Vector2((float)(pd.x), (float)(pd.y)) * ShareMethods.exceptNum);
                }
            }
            if (!ISContainsCeilingPartitions(cpDto, currentRoom, newPoints) && cpPDto != null)
            {
                Vector2 point = new Vector2((float)(cpPDto.x), (float)(cpPDto.y));
                Vector2 point2 = new Vector2((float)(cpPDtoNext.x), (float)(cpPDtoNext.y));
                float ang = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(point, point2);

                // The same angle rule as in the candidate loop is applied to the real corners, so
                // the stored move matches what was tested.
                if ((ang < 45 || (ang < 45 + 180 && ang > 45 + 90) || ang > 315))
                {
                    cpPDto.y += cNewVec.z;
                    cpPDtoNext.y += cNewVec.z;
                }
                else
                {
                    cpPDto.x += cNewVec.x;
                    cpPDtoNext.x += cNewVec.x;
                }
                RefreshCeilingPartitionMesh(cpDto);
            }

        }
    }
    //移动Floor
    public void FineTuningCeilingFloor(GameObject currentObj, Vector3 cNewVec, bool isUndoReDo = false)
    {
        // Only the fill object moves a whole partition, because the lookup matches the partition
        // GUID. A strip passed here matches nothing and is ignored.
        CHous3D_UndoAndRedo.isRecordHave3D = true;
        if (currentObj != null && currentRoom != null)
        {
            CeilingPartitionDto cpDto = null;
            foreach (CeilingPartitionDto cpd in currentRoom.CeilingPartitionList)
            {
                if (cpd == null) { continue;}
                if (currentObj.name == cpd.GUID)
                {
                    cpDto = cpd;
                    break;
                }
            }
            if (cpDto != null)
            {
                // Undo replays and edit mode record nothing. Otherwise the entry stores the
                // partition JSON from before the move and the offset formatted to six decimals.
                if (!isUndoReDo && !isDrawCeilingState)
                {
                    string fristJson = JsonConvert.SerializeObject(cpDto);
                    string endVecStr = cNewVec.ToString("F6");
                    CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeDiaoDingArea, null, null, fristJson, null, endVecStr);
                }

                List<Vector2> newPoints = new List<Vector2>();
                for (int i = 0; i < cpDto.CeilingPartitionPointList.Count; i++)
                {
                    CeilingPartitionPointDto pd = cpDto.CeilingPartitionPointList[i];
                    if (pd != null)
                    {
                        // Every corner gets the same offset: x plus cNewVec.x and y plus
                        // cNewVec.z. Example: (0,0,0.01) adds 0.01 to every y.
                        newPoints.Add(new Vector2((float)(pd.x) + cNewVec.x, (float)(pd.y) + cNewVec.z) * ShareMethods.exceptNum);
                    }
                }
                // The move is all or nothing. If any shifted corner conflicts, none of the corners
                // change and nothing is refreshed.
                if(!ISContainsCeilingPartitions(cpDto, currentRoom, newPoints))
                {
                    for (int i = 0; i < cpDto.CeilingPartitionPointList.Count; i++)
                    {
                        CeilingPartitionPointDto pd = cpDto.CeilingPartitionPointList[i];
                        if (pd != null)
                        {
                            pd.x += cNewVec.x;
                            pd.y += cNewVec.z;
                        }
                    }
                    RefreshCeilingPartitionMesh(cpDto);
                }
            }
        }
    }
    //删除吊顶
    public void DeleteCeilingPartition(GameObject currentObj, bool isUndoRedo = false)
    {
        // Only the fill object identifies a partition here, so passing an edge strip deletes
        // nothing.
        CHous3D_UndoAndRedo.isRecordHave3D = true;
        if (currentObj != null)
        {
            CeilingPartitionDto cpDto = null;
            foreach (CeilingPartitionDto cpd in currentRoom.CeilingPartitionList)
            {
                if (cpd == null) { continue;}
                if (currentObj.name == cpd.GUID)
                {
                    cpDto = cpd;
                    break;
                }
            }
            if (cpDto != null)
            {
                // The entry stores the partition JSON from before deletion with an empty offset
                // string. Undo replays and edit mode skip it.
                if (!isUndoRedo && !isDrawCeilingState) {
                    string fristJson = JsonConvert.SerializeObject(cpDto);
                    CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeDiaoDingArea, null, null, fristJson, null, "");
                }
                Destroy(ShareMethods.GetSubGameObjectBySubName(GlobalObject.CeilingPartitionParent, cpDto.GUID));
                foreach (CeilingPartitionPointDto pDto in cpDto.CeilingPartitionPointList)
                {
                    if (pDto != null)
                    {
                        Destroy(ShareMethods.GetSubGameObjectBySubName(GlobalObject.CeilingPartitionParent, pDto.GUID));
                    }
                }
                // The partition is removed from both the room list and the session list, so the
                // exit feedback stops counting it.
                currentRoom.CeilingPartitionList.Remove(cpDto);
                if (currentCeilingPartitions.Contains(cpDto)){
                    currentCeilingPartitions.Remove(cpDto);
                }
            }
        }
    }
    //吊顶编辑态
    public void setCeilingOpenDrawState(bool isDraw, bool isGo3D = false, bool isUndoRedo = false)
    {
        ShareMethods.shareMethods.AddLogStrMessage("setCeilingOpenDrawState isDraw = " + isDraw, false);
        if (isDraw)
        {
            //吊顶编辑态关闭壁柜碰撞体
            CheckCabinetCollider.closeCabinet(false);
        }
        else
        {
            //其他态则开启壁柜碰撞体
            CheckCabinetCollider.openCabinet();
        }

        // The recognizer is searched for only while the cached field is empty. If several match,
        // the last one found is kept.
        if (OnTwoFingerDragRec == null) {
            DragRecognizer[] drTemp = GlobalObject.camera3D.GetComponents<DragRecognizer>();
            foreach (DragRecognizer dr in drTemp) {
                if (dr.EventMessageName == "OnTwoFingerDrag")
                {
                    OnTwoFingerDragRec = dr;
                }
            }
        }
        if (OnTwoFingerDragRec != null) {
            OnTwoFingerDragRec.enabled = !isDraw;
        }
        // The session list resets on both entering and leaving, so
        // ExitCeilingDrawFeedbackInformation only sees partitions from the current session.
        currentCeilingPartitions.Clear();
        isDrawCeilingState = isDraw;
        GlobalObject.camera3D.GetComponent<Camera>().orthographic = isDraw;
        // Camera state is saved and restored only on user-driven toggles. Undo/redo and isGo3D
        // calls skip this, so they never overwrite the saved view. On entering, the orbit is set
        // to yaw 0 and pitch 90.
        if (!isUndoRedo && !isGo3D)
        {
            if (isDraw)
            {
                idealYaw = GlobalObject.camera3D.GetComponent<TBOrbit>().idealYaw;
                idealPitch = GlobalObject.camera3D.GetComponent<TBOrbit>().idealPitch;
                OldCameraVec = GlobalObject.camera3D.transform.position;
                GlobalObject.camera3D.GetComponent<TBOrbit>().idealYaw = 0;
                GlobalObject.camera3D.GetComponent<TBOrbit>().idealPitch = 90;
            }
            else
            {
                GlobalObject.camera3D.transform.position = OldCameraVec;
                GlobalObject.camera3D.GetComponent<TBOrbit>().idealYaw = idealYaw;
                GlobalObject.camera3D.GetComponent<TBOrbit>().idealPitch = idealPitch;
            }
        }
        ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(!isDraw);

        // The clicked room is used unless the program holds exactly one room, in which case that
        // room is used regardless of the click.
        currentRoom = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        if (ShareMethods.currentProgramData.RoomList.Count == 1)
        {
            currentRoom = ShareMethods.currentProgramData.RoomList[0];
        }
        ShareMethods.shareMethods.AddLogStrMessage("setCeilingOpenDrawState 111", false);
        if (isDraw)
        {
            // Room points are stored scaled by exceptNum, so dividing gives world units. The
            // camera goes over their average, 0.5 above the room height. Example: corners (0,0),
            // (4,0), (4,3), (0,3) place it at (2, height + 0.5, 1.5). Points whose lookup fails
            // still count in the divisor.
            float x = 0; 
            float z = 0;
            foreach (string pGuid in currentRoom.PointGUIDList)
            {
                RoomPointDto point = ShareMethods.GetPointDataByGUID(pGuid);
                if (point != null)
                {
                    x += (float)point.x / ShareMethods.exceptNum;
                    z += (float)point.y / ShareMethods.exceptNum;
                }
            }
            x /= currentRoom.PointGUIDList.Count;
            z /= currentRoom.PointGUIDList.Count;
            GameObject target = GameObject.Find("target");
            GlobalObject.camera3D.transform.position = new Vector3(x, ShareMethods.returnRoomHeight(currentRoom) + 0.5f, z);
        }
        // The downward rotation is applied on both entering and leaving.
        GlobalObject.camera3D.transform.localRotation = Quaternion.Euler(new Vector3(90, 0, 0));

        ShareMethods.shareMethods.AddLogStrMessage("setCeilingOpenDrawState 222", false);
        if (isDrawCeilingState) {
            if (currentRoom != null && currentRoom.CeilingPartitionList != null)
            {
                // The snapshot is taken before any edits so leaving can detect changes. Every
                // partition then gets its strips and fill rebuilt for editing.
                BeginCeilListJson = JsonConvert.SerializeObject(currentRoom.CeilingPartitionList);
                foreach (CeilingPartitionDto cpDto in currentRoom.CeilingPartitionList){
                    if (cpDto != null) {
                        RefreshCeilingPartitionMesh(cpDto);
                    }
                }
            }
        } else {
            if (currentRoom != null && currentRoom.CeilingPartitionList != null){
                // The comparison is on serialized JSON, so any change to any corner, or any added
                // or removed partition, counts as a change.
                if (!isGo3D && !isUndoRedo && BeginCeilListJson != JsonConvert.SerializeObject(currentRoom.CeilingPartitionList)) {
                    //添加记录当前存储的列表信息，解决第一次编辑完需要点击Undo两次问题
                    CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddDiaoDingArea, currentRoom, null, BeginCeilListJson, null, "");

                }
                // Outside edit mode only the fills stay: each is rewound and greyed, and every
                // edge strip is destroyed.
                foreach (CeilingPartitionDto cpDto in currentRoom.CeilingPartitionList)
                {
                    if (cpDto != null) {
                        GameObject currentObjOutLine = ShareMethods.GetSubGameObjectBySubName(GlobalObject.CeilingPartitionParent, cpDto.GUID);
                        if (currentObjOutLine != null){
                            setCeilingGObjClockwise(currentObjOutLine, false);
                        }
                        foreach (CeilingPartitionPointDto pDto in cpDto.CeilingPartitionPointList){
                            if (pDto != null) {
                                GameObject currentObjPoint = ShareMethods.GetSubGameObjectBySubName(GlobalObject.CeilingPartitionParent, pDto.GUID);
                                if (currentObjPoint != null){
                                    Destroy(currentObjPoint);
                                    currentObjPoint = null;
                                }
                            }
                        }
                    }
                    
                }
            }
            DrawWallSizeInfo.current.OnTapChooseEnd();
        }
        ShareMethods.shareMethods.AddLogStrMessage("setCeilingOpenDrawState 333", false);
        // Only common-type furniture that is not deleted and belongs to the clicked room is
        // affected. Room membership is a substring test of RoomDtoGuid within
        // currentClickRoomGUID. This furniture is hidden from rendering while editing and restored
        // on exit.
        foreach (FurnitureInfo3D fi in CHouse3D.FurnitureInfoList){
            if (fi == null){continue;}
            if (fi.myType != FurnitureType.common){ continue; }
            RoomProductDto roomDto = fi.GetMyProductDto();
            if (roomDto == null){continue;}
            if (roomDto.DeleteStatus != 0){continue;}
            if (roomDto.RoomDtoGuid == null){continue;}
            if (!ShareMethods.currentClickRoomGUID.Contains(roomDto.RoomDtoGuid)){continue;}
            if (!isDraw)
            {
                Model3DLayer.setModel3DDefaultLayer(fi.furniture, roomDto.isMiniVersion, true);
            }
            else
            {
                Model3DLayer.setModel3DLayerToNotRender(fi.furniture, true);
            }
        }
        //如果退出吊顶编辑模式，则防止移动家具，造成的吊顶隐藏问题
        if (isDraw)
        {
            // On entering edit mode, every child under CeilingPartitionParent is reactivated,
            // including partitions hidden while in another mode.
            for (int i = 0; i < GlobalObject.CeilingPartitionParent.transform.childCount; i++)
            {
                GameObject childObj = GlobalObject.CeilingPartitionParent.transform.GetChild(i).gameObject;
                if (childObj != null)
                {
                    childObj.SetActive(true);
                }
            }
        }
        // Floor renderers of all non-deleted rooms are switched on only when entering; leaving
        // does not touch them.
        foreach (RoomDto rDto in ShareMethods.currentProgramData.RoomList)
        {
            if (rDto != null && rDto.DeleteStatus == 0) { 
                GameObject floorGobj = null;
                ShareMethods.GetRoom3DFloorByRoomGUID(rDto.gUID, out floorGobj);
                if (isDraw && floorGobj != null)
                {
                    floorGobj.GetComponent<MeshRenderer>().enabled = true;
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("setCeilingOpenDrawState end", false);
    }
    //判断是否靠近
    public bool ISContainsCeilingPartitions(CeilingPartitionDto cpDto, RoomDto room, List<Vector2> newPoints)
    {
        bool isContains = false;
        for (int j = 0; j < newPoints.Count; j++)
        {
            if (isContains) break;
            Vector2 newPoint = newPoints[j];
            foreach (CeilingPartitionDto cp in room.CeilingPartitionList)
            {
                if (isContains) { break; }
                if (cpDto.GUID != cp.GUID)
                {
                    List<Vector2> cpPointsGUID = new List<Vector2>();
                    for (int i = 0; i < cp.CeilingPartitionPointList.Count; i++)
                    {
                        Vector2 cpPoint = new Vector2((float)cp.CeilingPartitionPointList[i].x, (float)cp.CeilingPartitionPointList[i].y) * ShareMethods.exceptNum;
                        cpPointsGUID.Add(cpPoint);
                        // Only on the first candidate point, each corner of the other partition is
                        // tested against the candidate polygon, which catches another partition
                        // lying wholly inside the candidate. A false result from
                        // isInPolygonOuterByVecs counts as a conflict.
                        if (j == 0)
                        {
                            if (!ShareMethods.isInPolygonOuterByVecs(newPoints, cpPoint))
                            {
                                isContains = true;
                            }
                        }
                        if (isContains) break;
                    }
                    if (isContains)
                    {
                        break;
                    }
                    // Each candidate point is also tested against the other partition's outline,
                    // using the same false-means-conflict rule.
                    if (!ShareMethods.isInPolygonOuterByVecs(cpPointsGUID, newPoint))
                    {
                        isContains = true;
                    }
                }
            }
            // The wall test runs for every candidate point whether or not another partition is
            // present. A true result counts as a conflict, the same rule CreateCeilingBegin uses
            // for the press point.
            if (ShareMethods.TriangleInPolygonOuterOther(room.WallGUIDList, newPoints[j]))
            {
                isContains = true;
            }
        }
        return isContains;
    }
}
