/*
 * Finishes a drag gesture in the accurate drawing view by writing the dragged 2D object's final
 * state into the drawing engine and then redrawing. A dragged floor mark gets its new plan
 * position through MoveMark. A door, window or similar double-face attachment is re-attached to
 * the wall whose segment contains its dropped position, or to a neighbouring wall when it was
 * dragged past an end. An object tagged MoveAccurate sends the old and new size of the selected
 * attachment, or rebuilds the entrance door. The method reads drag state shared through
 * singletons: AccurateDrawCreateGObj.current's cur2DDragObj, curfloorMark and
 * curDoubleFaceAttachment, and DrawRoomScript's ontapGObj. It relies on those fields being set
 * during the drag, and clears the dragged-object reference when it is done.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using MH = UnityEngine.Mesh;

public partial class AccurateDrawShareMathods : MonoBehaviour
{
    /// <summary>
    /// Runs in two stages that share cur2DDragObj. The first stage handles floor marks and BeiZhu
    /// targets, and clears the field whenever a floor mark is current. The second stage dispatches
    /// on the dragged object's tag, so it runs only when the first stage left the field set.
    /// Nothing is returned; every effect lands on the engine, the scene objects and the shared
    /// singletons.
    /// </summary>
    public void accurateDrawOnDragEnd(DragGesture gesture)
    {
        ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragEnd begin");
        // Cleared first and unconditionally, so the furniture-drag flag never outlives a drag end,
        // even when no 2D object was being dragged.
        DrawRoomScript.drawRoomScript.isDragFurniture = false;
        // The first stage needs the dragged object, the tapped object and the current floor mark.
        // If any of them is null it does nothing and leaves cur2DDragObj for the second stage.
        if (AccurateDrawCreateGObj.current.cur2DDragObj != null)
        {
            if (DrawRoomScript.drawRoomScript.ontapGObj != null)
            {
                if (AccurateDrawCreateGObj.current.curfloorMark != null)
                {
                    if (AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("2DFloorMarkTag"))
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragEnd 11");
                        // For a dragged floor mark, the draw-line target is the tapped object and
                        // the last tap position. The BeiZhu branch below passes the dragged object
                        // instead.
                        DrawLineTo2D.current.setCurDrawLine2DObj(DrawRoomScript.drawRoomScript.ontapGObj,
                            DrawLineTo2D.current.lastTapPos, true);
                        // Maps the 2D plan back to engine space: local x stays x, local y becomes
                        // z, and the height is kept from the mark's current Position.y, so a drag
                        // never changes a mark's elevation. Example: local (120, 45) with a mark
                        // height of 0 gives (120, 0, 45).
                        Vector3 markPositon = new Vector3(
                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x,
                            AccurateDrawCreateGObj.current.curfloorMark.Position.y,
                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.y);
                        // The mark is moved within the room it already belongs to. No redraw is
                        // requested in this stage.
                        AccurateDrawCreateGObj.current.drawingEnginee.MoveMark(
                            AccurateDrawCreateGObj.current.curfloorMark.Room,
                            AccurateDrawCreateGObj.current.curfloorMark, markPositon);
                    }
                    else if (DrawRoomScript.drawRoomScript.ontapGObj.CompareTag("BeiZhuAnchorTag") ||
                             DrawRoomScript.drawRoomScript.ontapGObj.CompareTag("BeiZhuLabelTag"))
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragEnd 22");
                        DrawLineTo2D.current.setCurDrawLine2DObj(AccurateDrawCreateGObj.current.cur2DDragObj,
                            DrawLineTo2D.current.lastTapPos, true);
                    }

                    // Cleared whenever a floor mark is current, even when neither tag test
                    // matched. This makes the check below false, so the second stage is skipped
                    // for this drag.
                    AccurateDrawCreateGObj.current.cur2DDragObj = null;
                }
            }
        }

        // Reached with a non-null field only when the tapped object or the current floor mark was
        // null.
        if (AccurateDrawCreateGObj.current.cur2DDragObj != null)
        {
            // These four tags mark double-face attachments, which sit on a wall and may be
            // attached on a face side, a back side or both.
            if (AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("2DDefaultDoorTag") ||
                AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("2DDefaultWinTag") ||
                AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("2DDefaultYaKouTag") ||
                AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("2DDefaultWinLTag"))
            {
                //开门开窗 添加门窗 拖动门窗事件
                ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragEnd 333");
                // The two SanJiao markers are hidden before any engine work. They are gone
                // whichever branch follows, including when the attachment data turns out to be
                // null.
                AccurateDrawCreateGObj.current.LeftSanJiaoPrefab.SetActive(false);
                AccurateDrawCreateGObj.current.RightSanJiaoPrefab.SetActive(false);

                // The engine-side attachment comes from the DoubleFaceAttachmentData component on
                // the dragged object. When it is null the tag matched but nothing is sent to the
                // engine and nothing is redrawn here.
                GaiaDrawingEnginee.Attachment.DoubleFaceAttachment cur2DDragObjData =
                    AccurateDrawCreateGObj.current.cur2DDragObj.gameObject
                        .GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
                if (cur2DDragObjData != null)
                {
                    //在墙上
                    GameObject doublefaceAttachGObj =
                        current.get2DDoubleFaceAttachmentGObjByGUID(cur2DDragObjData.GUID);
                    // The dropped position is the local x and y of the object found by the
                    // attachment's GUID, read as plan coordinates. It must be read here, because
                    // that object is destroyed before the engine call.
                    Vector2 doublefaceAttachPos = new Vector2(doublefaceAttachGObj.transform.localPosition.x,
                        doublefaceAttachGObj.transform.localPosition.y);
                    // Three cases are tried in order: both sides attached, back side only, then
                    // face side only. A side counts as attached only when its GUID is non-null and
                    // longer than five characters and its wall reference is set. An attachment
                    // matching none of the cases is left as it was and the room is not redrawn.
                    if (cur2DDragObjData.AttachedWallFaceGUID != null &&
                        cur2DDragObjData.AttachedWallFaceGUID.Length > 5 &&
                        cur2DDragObjData.AttachedWallBackGUID != null &&
                        cur2DDragObjData.AttachedWallBackGUID.Length > 5 && cur2DDragObjData.backWall != null &&
                        cur2DDragObjData.faceWall != null)
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragEnd 444");
                        // Zero endpoints are the fallback when the back wall lacks a start or end
                        // point. The tests below then work on a degenerate segment at the origin.
                        Vector2 wallBackStartPosition = Vector2.zero;
                        Vector2 wallBackEndPosition = Vector2.zero;
                        if (cur2DDragObjData.backWall.StartingPoint != null &&
                            cur2DDragObjData.backWall.EndingPoint != null)
                        {
                            wallBackStartPosition = cur2DDragObjData.backWall.StartingPoint.ToVector2();
                            wallBackEndPosition = cur2DDragObjData.backWall.EndingPoint.ToVector2();
                        }

                        // verticalP is the point GetVerticalIntersectionPoints returns for the
                        // dropped position and the back wall's endpoints. Only its distances to
                        // those two endpoints are used.
                        Vector2 verticalP = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints(
                            doublefaceAttachPos, wallBackStartPosition, wallBackEndPosition);
                        float verticalPTWallEndingPoint = Vector2.Distance(verticalP, wallBackEndPosition);
                        float verticalPTWallStartPoint = Vector2.Distance(verticalP, wallBackStartPosition);
                        float disForWallStartingPointBack = 0;
                        float disForWallStartingPointFace = 0;
                        GaiaDrawingEnginee.GaiaWall backWall = null;
                        GaiaDrawingEnginee.GaiaWall faceWall = null;
                        // By the triangle inequality, the two distances always sum to at least the
                        // segment length, and they equal it only when verticalP lies between the
                        // endpoints. Mathf.Approximately absorbs float rounding. Example: wall
                        // (0,0)-(100,0) with verticalP at (40,0) gives 60 + 40 = 100, so the
                        // attachment stays on its own walls. Vector3.Distance on these Vector2
                        // values treats z as 0, so it gives the same length.
                        if (Vector3.Distance(wallBackStartPosition, wallBackEndPosition) >=
                            verticalPTWallEndingPoint + verticalPTWallStartPoint ||
                            Mathf.Approximately(Vector3.Distance(wallBackStartPosition, wallBackEndPosition),
                                verticalPTWallEndingPoint + verticalPTWallStartPoint))
                        {
                            // If either wall has no starting point, both walls stay null and both
                            // offsets stay 0. The engine is still called with those values.
                            if (cur2DDragObjData.backWall.StartingPoint != null &&
                                cur2DDragObjData.faceWall.StartingPoint != null)
                            {
                                disForWallStartingPointBack = Vector2.Distance(doublefaceAttachPos,
                                    cur2DDragObjData.backWall.StartingPoint.ToVector2());
                                disForWallStartingPointFace = Vector2.Distance(doublefaceAttachPos,
                                    cur2DDragObjData.faceWall.StartingPoint.ToVector2());
                                backWall = cur2DDragObjData.backWall;
                                faceWall = cur2DDragObjData.faceWall;
                            }
                        }
                        else if (verticalPTWallEndingPoint > verticalPTWallStartPoint)
                        {
                            // verticalP is farther from the end than from the start, so the
                            // attachment has passed the start. Example: (-30,0) on the wall above
                            // is 130 from the end and 30 from the start. The back side then moves
                            // to GetLastWall and the face side to GetNextWall. If any of the four
                            // lookups is null, both walls stay null with zero offsets.
                            if (cur2DDragObjData.backWall.GetLastWall() != null &&
                                cur2DDragObjData.backWall.GetLastWall().StartingPoint != null &&
                                cur2DDragObjData.faceWall.GetNextWall() != null &&
                                cur2DDragObjData.faceWall.GetNextWall().StartingPoint != null)
                            {
                                // Each offset is the straight-line distance from the dropped
                                // position to the chosen wall's starting point, not a distance
                                // measured along the wall.
                                disForWallStartingPointBack = Vector2.Distance(doublefaceAttachPos,
                                    cur2DDragObjData.backWall.GetLastWall().StartingPoint.ToVector2());
                                disForWallStartingPointFace = Vector2.Distance(doublefaceAttachPos,
                                    cur2DDragObjData.faceWall.GetNextWall().StartingPoint.ToVector2());
                                backWall = cur2DDragObjData.backWall.GetLastWall();
                                faceWall = cur2DDragObjData.faceWall.GetNextWall();
                            }
                        }
                        else
                        {
                            // Otherwise verticalP has passed the end. Example: (120,0) is 20 from
                            // the end and 120 from the start. The back side moves to GetNextWall
                            // and the face side to GetLastWall, the mirror of the branch above.
                            // Equal distances also land here.
                            if (cur2DDragObjData.backWall.GetNextWall() != null &&
                                cur2DDragObjData.backWall.GetNextWall().StartingPoint != null &&
                                cur2DDragObjData.faceWall.GetLastWall() != null &&
                                cur2DDragObjData.faceWall.GetLastWall().StartingPoint != null)
                            {
                                disForWallStartingPointBack = Vector2.Distance(doublefaceAttachPos,
                                    cur2DDragObjData.backWall.GetNextWall().StartingPoint.ToVector2());
                                disForWallStartingPointFace = Vector2.Distance(doublefaceAttachPos,
                                    cur2DDragObjData.faceWall.GetLastWall().StartingPoint.ToVector2());
                                backWall = cur2DDragObjData.backWall.GetNextWall();
                                faceWall = cur2DDragObjData.faceWall.GetLastWall();
                            }
                        }

                        // The 2D object is removed immediately rather than at frame end, so it is
                        // already gone when the engine call and the name lookups below run.
                        UnityEngine.Object.DestroyImmediate(doublefaceAttachGObj);

                        // The second argument is null here. The float offsets are cast to int,
                        // which truncates toward zero (37.9 becomes 37). The face offset comes
                        // before the back offset, in the same order as faceWall and backWall.
                        GaiaDrawingEnginee.ActionResults.ManagerDoubleFaceAttachment configure = AccurateDrawCreateGObj
                            .current.drawingEnginee
                            .DragDoubleFaceAttachment(cur2DDragObjData, null, faceWall, backWall,
                                (int)disForWallStartingPointFace, (int)disForWallStartingPointBack);
                        // On success the engine lists the wall marks and walls the move removed.
                        // Their scene objects are deleted here before the full rebuild.
                        if (configure.IsSuccess)
                        {
                            // Each mark has a 2D object, found by name under accurateDraw2DParent
                            // and removed at once. It also has a 3D object, found by the GUID plus
                            // the _3DWallMark suffix and removed with Destroy, which takes effect
                            // at the end of the frame. Either one may be missing and is then
                            // skipped.
                            foreach (string markGUID in configure.deleteWallMarkGUIDs)
                            {
                                GameObject markGObj =
                                    ShareMethods.GetSubGameObjectBySubName(
                                        AccurateDrawCreateGObj.current.accurateDraw2DParent, markGUID);
                                if (markGObj != null)
                                {
                                    GameObject.DestroyImmediate(markGObj);
                                }

                                GameObject markGObj_3D = GameObject.Find(markGUID + "_3DWallMark");
                                if (markGObj_3D != null)
                                {
                                    GameObject.Destroy(markGObj_3D);
                                }
                            }

                            // Each deleted wall's 2D object gets a deferred Destroy and is also
                            // passed to this class's destoryWallGObj.
                            foreach (string wallGUID in configure.deleteWallGUIDs)
                            {
                                GameObject wallGObj = current.get2DWallGObjByName(wallGUID);
                                GameObject.Destroy(wallGObj);
                                destoryWallGObj(wallGObj);
                            }

                            // The room is rebuilt when the engine reports success, and also after
                            // a failure, since the 2D object has already been destroyed.
                            AccurateDrawCreateGObj.current.ClearAllAndRenderRoom();
                        }
                        else
                        {
                            // Same rebuild as the success path, with no marks or walls removed
                            // first.
                            AccurateDrawCreateGObj.current.ClearAllAndRenderRoom();
                        }
                    }
                    else if (cur2DDragObjData.AttachedWallBackGUID != null &&
                             cur2DDragObjData.AttachedWallBackGUID.Length > 5 && cur2DDragObjData.backWall != null)
                    {
                        // Back side only. The engine gets null for the face wall and 0 for the
                        // face offset.
                        ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragEnd 555");
                        Vector2 wallBackStartPosition = Vector2.zero;
                        Vector2 wallBackEndPosition = Vector2.zero;
                        // Unlike the two-wall branch, this branch does not check the endpoints
                        // for null before using them.
                        wallBackStartPosition = cur2DDragObjData.backWall.StartingPoint.ToVector2();
                        wallBackEndPosition = cur2DDragObjData.backWall.EndingPoint.ToVector2();

                        // The same projection and on-segment test as the two-sided branch, here on
                        // the back wall alone.
                        Vector2 verticalP = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints(
                            doublefaceAttachPos, wallBackStartPosition, wallBackEndPosition);
                        float verticalPTWallEndingPoint = Vector2.Distance(verticalP, wallBackEndPosition);
                        float verticalPTWallStartPoint = Vector2.Distance(verticalP, wallBackStartPosition);
                        float disForWallStartingPoint = 0;
                        GaiaDrawingEnginee.GaiaWall backWall = null;
                        if (Vector3.Distance(wallBackStartPosition, wallBackEndPosition) >=
                            verticalPTWallEndingPoint + verticalPTWallStartPoint ||
                            Mathf.Approximately(Vector3.Distance(wallBackStartPosition, wallBackEndPosition),
                                verticalPTWallEndingPoint + verticalPTWallStartPoint))
                        {
                            // On the segment, the attachment keeps its back wall, and the offset
                            // is measured to that wall's starting point.
                            disForWallStartingPoint = Vector2.Distance(doublefaceAttachPos,
                                cur2DDragObjData.backWall.StartingPoint.ToVector2());
                            backWall = cur2DDragObjData.backWall;
                        }
                        else if (verticalPTWallEndingPoint > verticalPTWallStartPoint)
                        {
                            // Past the start, the back side moves to GetLastWall. If that wall or
                            // its start point is null, the offset stays 0 and the wall reference
                            // is passed to the engine as it is.
                            backWall = cur2DDragObjData.backWall.GetLastWall();
                            if (backWall != null && backWall.StartingPoint != null)
                            {
                                disForWallStartingPoint = Vector2.Distance(doublefaceAttachPos,
                                    backWall.StartingPoint.ToVector2());
                            }
                        }
                        else
                        {
                            // Past the end, or on equal distances, the back side moves to
                            // GetNextWall, with the same zero-offset fallback.
                            backWall = cur2DDragObjData.backWall.GetNextWall();
                            if (backWall != null && backWall.StartingPoint != null)
                            {
                                disForWallStartingPoint = Vector2.Distance(doublefaceAttachPos,
                                    backWall.StartingPoint.ToVector2());
                            }
                        }

                        // As in the two-sided case, the 2D object is removed before the engine
                        // call. The back offset is truncated to int and passed last.
                        UnityEngine.Object.DestroyImmediate(doublefaceAttachGObj);
                        GaiaDrawingEnginee.ActionResults.ManagerDoubleFaceAttachment configure = AccurateDrawCreateGObj
                            .current.drawingEnginee.DragDoubleFaceAttachment(cur2DDragObjData, null, null, backWall,
                                0, (int)disForWallStartingPoint);
                        // Handles success the same way as the two-sided case: the listed marks and
                        // walls are removed, then the room is rebuilt.
                        if (configure.IsSuccess)
                        {
                            foreach (string markGUID in configure.deleteWallMarkGUIDs)
                            {
                                GameObject markGObj =
                                    ShareMethods.GetSubGameObjectBySubName(
                                        AccurateDrawCreateGObj.current.accurateDraw2DParent, markGUID);
                                if (markGObj != null)
                                {
                                    GameObject.DestroyImmediate(markGObj);
                                }

                                GameObject markGObj_3D = GameObject.Find(markGUID + "_3DWallMark");
                                if (markGObj_3D != null)
                                {
                                    GameObject.Destroy(markGObj_3D);
                                }
                            }

                            foreach (string wallGUID in configure.deleteWallGUIDs)
                            {
                                GameObject wallGObj = current.get2DWallGObjByName(wallGUID);
                                GameObject.Destroy(wallGObj);
                                destoryWallGObj(wallGObj);
                            }

                            AccurateDrawCreateGObj.current.ClearAllAndRenderRoom();
                        }
                        else
                        {
                            AccurateDrawCreateGObj.current.ClearAllAndRenderRoom();
                        }

                        ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragEnd 666");
                    }
                    else if (cur2DDragObjData.AttachedWallFaceGUID != null &&
                             cur2DDragObjData.AttachedWallFaceGUID.Length > 5 && cur2DDragObjData.faceWall != null)
                    {
                        // Face side only. Each face-wall endpoint falls back to zero separately
                        // when missing, and the same segment test then picks the wall.
                        ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragEnd 777");
                        Vector2 wallFaceStartPosition = Vector2.zero;
                        Vector2 wallFaceEndPosition = Vector2.zero;
                        if (cur2DDragObjData.faceWall.StartingPoint != null)
                        {
                            wallFaceStartPosition = cur2DDragObjData.faceWall.StartingPoint.ToVector2();
                        }

                        if (cur2DDragObjData.faceWall.EndingPoint != null)
                        {
                            wallFaceEndPosition = cur2DDragObjData.faceWall.EndingPoint.ToVector2();
                        }

                        Vector2 verticalP = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints(
                            doublefaceAttachPos, wallFaceStartPosition, wallFaceEndPosition);
                        float verticalPTWallEndingPoint = Vector2.Distance(verticalP, wallFaceEndPosition);
                        float verticalPTWallStartPoint = Vector2.Distance(verticalP, wallFaceStartPosition);
                        float disForWallStartingPoint = 0;
                        ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragEnd 777 aaa");
                        GaiaDrawingEnginee.GaiaWall faceWall = null;
                        if (Vector3.Distance(wallFaceStartPosition, wallFaceEndPosition) >=
                            verticalPTWallEndingPoint + verticalPTWallStartPoint ||
                            Mathf.Approximately(Vector3.Distance(wallFaceStartPosition, wallFaceEndPosition),
                                verticalPTWallEndingPoint + verticalPTWallStartPoint))
                        {
                            // On the segment the face wall is kept, and its start point, when
                            // present, gives the offset.
                            faceWall = cur2DDragObjData.faceWall;
                            if (cur2DDragObjData.faceWall.StartingPoint != null)
                            {
                                disForWallStartingPoint = Vector2.Distance(doublefaceAttachPos,
                                    cur2DDragObjData.faceWall.StartingPoint.ToVector2());
                            }

                            ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragEnd 777 bbbb");
                        }
                        else if (verticalPTWallEndingPoint > verticalPTWallStartPoint)
                        {
                            // Here the neighbour is chosen against the face wall's own endpoints,
                            // not the back wall's. Being nearer the face wall's end than its start
                            // picks GetLastWall.
                            faceWall = cur2DDragObjData.faceWall.GetLastWall();
                            if (faceWall != null && faceWall.StartingPoint != null)
                            {
                                disForWallStartingPoint = Vector2.Distance(doublefaceAttachPos,
                                    cur2DDragObjData.faceWall.GetLastWall().StartingPoint.ToVector2());
                            }

                            ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragEnd 777 ccc");
                        }
                        else
                        {
                            // Being nearer the face wall's start, or equidistant, picks
                            // GetNextWall. The offset stays 0 if that wall or its start point is
                            // null.
                            faceWall = cur2DDragObjData.faceWall.GetNextWall();
                            if (faceWall != null && faceWall.StartingPoint != null)
                            {
                                disForWallStartingPoint = Vector2.Distance(doublefaceAttachPos,
                                    cur2DDragObjData.faceWall.GetNextWall().StartingPoint.ToVector2());
                            }

                            ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragEnd 777 ddd");
                        }

                        UnityEngine.Object.DestroyImmediate(doublefaceAttachGObj);
                        // The engine gets null for the back wall and 0 for the back offset. The
                        // face offset is truncated to int.
                        GaiaDrawingEnginee.ActionResults.ManagerDoubleFaceAttachment configure = AccurateDrawCreateGObj
                            .current.drawingEnginee
                            .DragDoubleFaceAttachment(cur2DDragObjData, null, faceWall, null,
                                (int)disForWallStartingPoint, 0);
                        if (configure.IsSuccess)
                        {
                            foreach (string markGUID in configure.deleteWallMarkGUIDs)
                            {
                                GameObject markGObj =
                                    ShareMethods.GetSubGameObjectBySubName(
                                        AccurateDrawCreateGObj.current.accurateDraw2DParent, markGUID);
                                if (markGObj != null)
                                {
                                    GameObject.DestroyImmediate(markGObj);
                                }

                                GameObject markGObj_3D = GameObject.Find(markGUID + "_3DWallMark");
                                if (markGObj_3D != null)
                                {
                                    GameObject.Destroy(markGObj_3D);
                                }
                            }

                            ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragEnd 777 eee");
                            foreach (string wallGUID in configure.deleteWallGUIDs)
                            {
                                GameObject wallGObj = current.get2DWallGObjByName(wallGUID);
                                GameObject.Destroy(wallGObj);
                                destoryWallGObj(wallGObj);
                            }

                            AccurateDrawCreateGObj.current.ClearAllAndRenderRoom();
                        }
                        else
                        {
                            AccurateDrawCreateGObj.current.ClearAllAndRenderRoom();
                        }

                        ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragEnd 888");
                    }
                }
            }
            else if (AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("MoveAccurate"))
            {
                // For a MoveAccurate object, the SanJiao markers are hidden as in the attachment
                // branch. Then the selected attachment, or else the entrance door, is resized.
                ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragEnd 999");
                AccurateDrawCreateGObj.current.LeftSanJiaoPrefab.SetActive(false);
                AccurateDrawCreateGObj.current.RightSanJiaoPrefab.SetActive(false);

                //修改门窗长宽高
                if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment != null)
                {
                    // LBayWindow attachments use per-side margin getters and their own engine
                    // call. Every other type shares one margin getter and passes the side as a
                    // flag.
                    if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Type ==
                        GaiaDrawingEnginee.Attachment.AttachmentType.LBayWindow)
                    {
                        //飘窗
                        if (AccurateDrawCreateGObj.current.cur2DDragObj.name == "right")
                        {
                            //右侧
                            ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragEnd 000");
                            // The old specification holds the margin and the stored Specification
                            // width and height without scaling, while the new one multiplies them
                            // by 10. Example: margin 85 and stored width 24 give an old length of
                            // 85 and width of 24, and a new length of 850 and width of 240.
                            GaiaDrawingEnginee.Specification3 oldLWinSpeictaion =
                                new GaiaDrawingEnginee.Specification3()
                                {
                                    Length = GetRighLwinAndRightSanJiaoMargin(),
                                    Width = AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Specification.Width,
                                    Height = AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Specification
                                        .Height
                                };
                            GaiaDrawingEnginee.Specification3 newLWinSpeictaion =
                                new GaiaDrawingEnginee.Specification3();
                            // When the attachment has a displaySpecification and isSetted is true,
                            // the new width and height are copied from it without the factor of
                            // 10. The length always comes from the margin.
                            if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment.displaySpecification != null &&
                                AccurateDrawCreateGObj.current.curDoubleFaceAttachment.isSetted)
                            {
                                newLWinSpeictaion.Length = GetRighLwinAndRightSanJiaoMargin() * 10;
                                newLWinSpeictaion.Width = AccurateDrawCreateGObj.current.curDoubleFaceAttachment
                                    .displaySpecification.Width;
                                newLWinSpeictaion.Height = AccurateDrawCreateGObj.current.curDoubleFaceAttachment
                                    .displaySpecification.Height;
                            }
                            else
                            {
                                newLWinSpeictaion.Length = GetRighLwinAndRightSanJiaoMargin() * 10;
                                newLWinSpeictaion.Width = AccurateDrawCreateGObj.current.curDoubleFaceAttachment
                                    .Specification.Width * 10;
                                newLWinSpeictaion.Height = AccurateDrawCreateGObj.current.curDoubleFaceAttachment
                                    .Specification.Height * 10;
                            }

                            // The last argument is false for the handle named "right". The room is
                            // rebuilt whether the engine reports success or failure.
                            if (!AccurateDrawCreateGObj.current.drawingEnginee.DragEndUpdateDoubleFaceattachmentLWinSpeication(AccurateDrawCreateGObj.current.curDoubleFaceAttachment, oldLWinSpeictaion, newLWinSpeictaion, false).IsSuccess)
                            {
                                AccurateDrawCreateGObj.current.ClearAllAndRenderRoom();
                            }
                            else
                            {
                                AccurateDrawCreateGObj.current.ClearAllAndRenderRoom();
                            }
                        }
                        else
                        {
                            // Any name other than "right" takes this path and passes true to the
                            // engine.
                            ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragEnd aaa");
                            GaiaDrawingEnginee.Specification3 oldLWinSpeictaion =
                                new GaiaDrawingEnginee.Specification3()
                                {
                                    Length = GetLeftLwinAndRightSanJiaoMargin(),
                                    Width = AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Specification.Width,
                                    Height = AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Specification
                                        .Height
                                };
                            GaiaDrawingEnginee.Specification3 newLWinSpeictaion =
                                new GaiaDrawingEnginee.Specification3();
                            if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment.displaySpecification != null &&
                                AccurateDrawCreateGObj.current.curDoubleFaceAttachment.isSetted)
                            {
                                newLWinSpeictaion.Length = GetLeftLwinAndRightSanJiaoMargin() * 10;
                                newLWinSpeictaion.Width = AccurateDrawCreateGObj.current.curDoubleFaceAttachment
                                    .displaySpecification.Width;
                                newLWinSpeictaion.Height = AccurateDrawCreateGObj.current.curDoubleFaceAttachment
                                    .displaySpecification.Height;
                            }
                            else
                            {
                                newLWinSpeictaion.Length = GetLeftLwinAndRightSanJiaoMargin() * 10;
                                newLWinSpeictaion.Width = AccurateDrawCreateGObj.current.curDoubleFaceAttachment
                                    .Specification.Width * 10;
                                newLWinSpeictaion.Height = AccurateDrawCreateGObj.current.curDoubleFaceAttachment
                                    .Specification.Height * 10;
                            }

                            if (!AccurateDrawCreateGObj.current.drawingEnginee.DragEndUpdateDoubleFaceattachmentLWinSpeication(AccurateDrawCreateGObj.current.curDoubleFaceAttachment, oldLWinSpeictaion, newLWinSpeictaion, true).IsSuccess)
                            {
                                AccurateDrawCreateGObj.current.ClearAllAndRenderRoom();
                            }
                            else
                            {
                                AccurateDrawCreateGObj.current.ClearAllAndRenderRoom();
                            }
                        }
                    }
                    else
                    {
                        // Non-bay attachments build both specifications the same way, using
                        // GetLeftAndRightSanJiaoMargin for the length.
                        ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragEnd bbb");
                        GaiaDrawingEnginee.Specification3 oldSpeictaion = new GaiaDrawingEnginee.Specification3()
                        {
                            Length = GetLeftAndRightSanJiaoMargin(),
                            Width = AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Specification.Width,
                            Height = AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Specification.Height
                        };
                        GaiaDrawingEnginee.Specification3 newSpeictaion = new GaiaDrawingEnginee.Specification3();
                        if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment.displaySpecification != null &&
                            AccurateDrawCreateGObj.current.curDoubleFaceAttachment.isSetted)
                        {
                            newSpeictaion.Length = GetLeftAndRightSanJiaoMargin() * 10;
                            newSpeictaion.Width = AccurateDrawCreateGObj.current.curDoubleFaceAttachment
                                .displaySpecification.Width;
                            newSpeictaion.Height = AccurateDrawCreateGObj.current.curDoubleFaceAttachment
                                .displaySpecification.Height;
                        }
                        else
                        {
                            newSpeictaion.Length = GetLeftAndRightSanJiaoMargin() * 10;
                            newSpeictaion.Width = AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Specification
                                .Width * 10;
                            newSpeictaion.Height = AccurateDrawCreateGObj.current.curDoubleFaceAttachment.Specification
                                .Height * 10;
                        }

                        // isDragingLeft is true only for an object named exactly "left". Any other
                        // name, including "right", sends false.
                        Boolean isDragingLeft = false;
                        if (AccurateDrawCreateGObj.current.cur2DDragObj != null &&
                            AccurateDrawCreateGObj.current.cur2DDragObj.name == "left")
                        {
                            isDragingLeft = true;
                        }

                        // Unlike the bay-window path, the room is rebuilt only when the engine
                        // reports success. On failure this method redraws nothing.
                        if (AccurateDrawCreateGObj.current.drawingEnginee
                            .DragEndUpdateDoubleFaceattachmentSpeication(
                                AccurateDrawCreateGObj.current.curDoubleFaceAttachment, oldSpeictaion, newSpeictaion,
                                isDragingLeft).IsSuccess)
                        {
                            AccurateDrawCreateGObj.current.ClearAllAndRenderRoom();
                        }
                    }
                }
                else if (AccurateDrawRoom.current.entranceDoorData != null)
                {
                    // With no selected attachment, the entrance door is changed instead, if there
                    // is one. If neither exists, the drag ends with nothing changed beyond hiding
                    // the markers.
                    ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragEnd ccc");
                    ChangeFloorMarkOrWallMarkData data = new ChangeFloorMarkOrWallMarkData();
                    data.name = "门";
                    // Only the length comes from the drag, scaled by 10 as above. Width, height,
                    // angle and mirroring are copied from the current entrance door data, and
                    // WallLength takes that data's own length.
                    data.length = GetLeftAndRightSanJiaoMargin() * 10;
                    data.width = AccurateDrawRoom.current.entranceDoorData.width;
                    data.height = AccurateDrawRoom.current.entranceDoorData.height;
                    data.angle = AccurateDrawRoom.current.entranceDoorData.angle;
                    data.MirrorX = AccurateDrawRoom.current.entranceDoorData.MirrorX;
                    data.MirrorZ = AccurateDrawRoom.current.entranceDoorData.MirrorZ;
                    data.margin = 0;
                    data.WallLength = AccurateDrawRoom.current.entranceDoorData.length;
                    data.MarginNum = 0;
                    // The margin and limit fields are fixed values, passed as they are to
                    // changeEntranceDoor.
                    data.MaxNum = 5000;
                    data.MinNum = 0;
                    AccurateDrawRoom.current.changeEntranceDoor(data);
                }
            }


            ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragEnd ddd");
            // Cleared for every tag in this stage, including tags no branch handles, so the next
            // drag starts with no dragged object. The branches above never clear it themselves.
            AccurateDrawCreateGObj.current.cur2DDragObj = null;
        }

        ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragEnd end");
    }
}
