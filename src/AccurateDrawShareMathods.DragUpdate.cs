/*
 * Moves whatever the user is dragging in the 2D plan view to follow each drag update, and snaps or
 * limits it where needed. The shared singleton AccurateDrawCreateGObj.current supplies the dragged
 * object and its _2DDragTag, which picks the branch: 1 for doors, windows and 押口, 2 for floor
 * marks, 3 for comment anchors and labels. Door-type objects are projected onto a wall span held
 * in dragDoubleFaceMinV3 and dragDoubleFaceMaxV3, and then offset inside BrackGaiaWallGobj or
 * FaceGaiaWallGobj. This method only reads those fields and beiZhuOther, so they must already be
 * filled in when drag updates arrive. An object tagged MoveAccurate is also handed to
 * curDragMoveArrow, whatever its tag value.
 */
using UnityEngine;
using UnityEngine.Networking;
using Mono.Data.Sqlite;
using UnityEngine.UI;
public partial class AccurateDrawShareMathods : MonoBehaviour {
    /// <summary>
    /// Called for each drag update; when nothing is being dragged it does nothing.
    /// </summary>
    public void accurateDrawOnDragUpdate(DragGesture gesture) {
        if (AccurateDrawCreateGObj.current.cur2DDragObj != null) {
            //拖拽窗户、门、押口
            if (AccurateDrawCreateGObj.current._2DDragTag == 1) {
                //判断是否是窗户、门，需要吸附
                if (!(AccurateDrawRoom.current.canMoveDoor)) {
                    // Puts the object directly under the pointer and keeps it at local z -5. A
                    // door-type object with DoubleFaceAttachmentData is placed again and snapped
                    // in the next block, whatever canMoveDoor is.
                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.position = ShareMethods.EvnorenScreenToWorldPoint(gesture.Position, GlobalObject.camera2D);
                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.y, -5);
                }
                // Snapping applies only to the three tagged kinds that carry
                // DoubleFaceAttachmentData; any other object keeps the free pointer position.
                if ((AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("2DDefaultDoorTag") || AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("2DDefaultWinTag") || AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("2DDefaultYaKouTag")) && AccurateDrawCreateGObj.current.cur2DDragObj.GetComponent<DoubleFaceAttachmentData>() != null) {
                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.position = ShareMethods.EvnorenScreenToWorldPoint(gesture.Position, GlobalObject.camera2D);
                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.y, -5);
                    // The drag point as local (x, y); the wall ends below map engine (x, z) to
                    // this same local (x, y).
                    Vector2 cur = new Vector2(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.y);
                    GaiaDrawingEnginee.Attachment.DoubleFaceAttachment doubleFaceAttachment = AccurateDrawCreateGObj.current.cur2DDragObj.gameObject.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
                    if (doubleFaceAttachment != null) {
                        // A GUID that is null or 5 characters or shorter counts as not attached.
                        // If neither side is attached, no branch runs and the object stays at the
                        // pointer.
                        if ((doubleFaceAttachment.AttachedWallFaceGUID != null && doubleFaceAttachment.AttachedWallFaceGUID.Length > 5) && (doubleFaceAttachment.AttachedWallBackGUID != null && doubleFaceAttachment.AttachedWallBackGUID.Length > 5)) {
                            // The wall span the object can slide along, taken from the x and z of
                            // the stored min and max corners.
                            Vector2 pointDY = new Vector2(dragDoubleFaceMinV3.x, dragDoubleFaceMinV3.z);
                            Vector2 point2 = new Vector2(dragDoubleFaceMaxV3.x, dragDoubleFaceMaxV3.z);
                            // When the neighbouring wall also has a double-face item, this end is
                            // pulled 15 units inward, without passing the other end. For example,
                            // (0,0) toward (100,0) becomes (15,0). A span shorter than 15
                            // collapses onto the far end.
                            if (dragLastWallHaveDoubleFace) {
                                pointDY = Vector2.MoveTowards(pointDY, point2, 15f);
                            }
                            if (dragNextWallHaveDoubleFace) {
                                point2 = Vector2.MoveTowards(point2, pointDY, 15f);
                            }
                            // Uses the shared math helper to turn the drag point into a point
                            // related to the span; the distances below decide whether that point
                            // lies between the ends.
                            Vector2 fbCenterPoint = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints(cur, pointDY, point2);
                            // dist1 and dist2 are the distances from that point to each end; they
                            // are used both for the on-span test and for choosing an end.
                            float dist2 = Vector2.Distance(fbCenterPoint, point2);
                            float dist1 = Vector2.Distance(fbCenterPoint, pointDY);
                            // In the both-sides case nothing is snapped without the back wall
                            // object; the inner null checks repeat this guard.
                            if (BrackGaiaWallGobj != null) {
                                // By the triangle inequality, dist1 + dist2 can equal the span
                                // length only when the point lies on the segment. Floating-point
                                // rounding can make this test fail even for points very close to
                                // the span.
                                if (Vector3.Distance(pointDY, point2) >= dist2 + dist1) {
                                    if (BrackGaiaWallGobj != null) {
                                        // Sets the point in the current parent's space, then
                                        // parents to the wall. Setting transform.parent keeps the
                                        // world position, so the point can be re-expressed in wall
                                        // coordinates.
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = fbCenterPoint;
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = BrackGaiaWallGobj.transform;
                                        // In wall space the x along the wall is kept, y is set to
                                        // the attachment's Specification.Width, and z to -5. This
                                        // places a back-attached item one width off the wall line.
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, (float)doubleFaceAttachment.Specification.Width, -5);
                                        // Returns the object to the wall's parent. The world
                                        // position is kept, so the wall-space offset stays while
                                        // the hierarchy is unchanged for later frames.
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = BrackGaiaWallGobj.transform.parent;
                                    }
                                } else {
                                    // Off the span, the object snaps to the nearer end. A larger
                                    // dist2 means it is closer to pointDY; for example, with ends
                                    // at (15,0) and (100,0) and the point at (-10,0), dist1 = 25
                                    // and dist2 = 110, so it snaps to (15,0).
                                    if (dist2 > dist1) {
                                        if (BrackGaiaWallGobj != null) {
                                            // Same parent-in, offset, parent-out sequence as the
                                            // on-span case, but starting from the clamped end
                                            // instead of the projected point.
                                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(pointDY.x, pointDY.y, -5);
                                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = BrackGaiaWallGobj.transform;
                                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, (float)doubleFaceAttachment.Specification.Width, -5);
                                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = BrackGaiaWallGobj.transform.parent;
                                        }
                                    } else {
                                        if (BrackGaiaWallGobj != null) {
                                            // The else also catches equal distances, so ties go to
                                            // point2.
                                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(point2.x, point2.y, -5);
                                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = BrackGaiaWallGobj.transform;
                                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, (float)doubleFaceAttachment.Specification.Width, -5);
                                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = BrackGaiaWallGobj.transform.parent;
                                        }
                                    }
                                }
                            }
                        } else if (doubleFaceAttachment.AttachedWallBackGUID != null && doubleFaceAttachment.AttachedWallBackGUID.Length > 5) {
                            // Back-only attachment: same span, inset and clamping as above, with
                            // the back wall as reference and the Width offset.
                            Vector2 pointDY = new Vector2(dragDoubleFaceMinV3.x, dragDoubleFaceMinV3.z);
                            Vector2 point2 = new Vector2(dragDoubleFaceMaxV3.x, dragDoubleFaceMaxV3.z);
                            if (dragLastWallHaveDoubleFace) {
                                pointDY = Vector2.MoveTowards(pointDY, point2, 15f);
                            }
                            if (dragNextWallHaveDoubleFace) {
                                point2 = Vector2.MoveTowards(point2, pointDY, 15f);
                            }
                            Vector2 fbCenterPoint = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints(cur, pointDY, point2);
                            float dist2 = Vector2.Distance(fbCenterPoint, point2);
                            float dist1 = Vector2.Distance(fbCenterPoint, pointDY);
                            // Unlike the both-sides branch, there is no outer null check here;
                            // each placement checks BrackGaiaWallGobj on its own, so a null wall
                            // leaves the object at the pointer.
                            if (Vector3.Distance(pointDY, point2) >= dist2 + dist1) {
                                if (BrackGaiaWallGobj != null) {
                                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = fbCenterPoint;
                                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = BrackGaiaWallGobj.transform;
                                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, (float)doubleFaceAttachment.Specification.Width, -5);
                                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = BrackGaiaWallGobj.transform.parent;
                                }
                            } else {
                                if (dist2 > dist1) {
                                    if (BrackGaiaWallGobj != null) {
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(pointDY.x, pointDY.y, -5);
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = BrackGaiaWallGobj.transform;
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, (float)doubleFaceAttachment.Specification.Width, -5);
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = BrackGaiaWallGobj.transform.parent;
                                    }
                                } else {
                                    if (BrackGaiaWallGobj != null) {
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(point2.x, point2.y, -5);
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = BrackGaiaWallGobj.transform;
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, (float)doubleFaceAttachment.Specification.Width, -5);
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = BrackGaiaWallGobj.transform.parent;
                                    }
                                }
                            }
                        } else if (doubleFaceAttachment.AttachedWallFaceGUID != null && doubleFaceAttachment.AttachedWallFaceGUID.Length > 5) {
                            // Face-only attachment: same projection and clamping, but measured
                            // against FaceGaiaWallGobj.
                            Vector2 pointDY = new Vector2(dragDoubleFaceMinV3.x, dragDoubleFaceMinV3.z);
                            Vector2 point2 = new Vector2(dragDoubleFaceMaxV3.x, dragDoubleFaceMaxV3.z);
                            if (dragLastWallHaveDoubleFace) {
                                pointDY = Vector2.MoveTowards(pointDY, point2, 15f);
                            }
                            if (dragNextWallHaveDoubleFace) {
                                point2 = Vector2.MoveTowards(point2, pointDY, 15f);
                            }
                            Vector2 fbCenterPoint = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints(cur, pointDY, point2);
                            float dist2 = Vector2.Distance(fbCenterPoint, point2);
                            float dist1 = Vector2.Distance(fbCenterPoint, pointDY);
                            if (Vector3.Distance(pointDY, point2) >= dist2 + dist1) {
                                if (FaceGaiaWallGobj != null) {
                                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = fbCenterPoint;
                                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = FaceGaiaWallGobj.transform;
                                    // A face-attached item sits on the wall line itself, so the
                                    // wall-space y is 0 instead of the specification width.
                                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, 0, -5);
                                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = FaceGaiaWallGobj.transform.parent;
                                }
                            } else {
                                if (dist2 > dist1) {
                                    if (FaceGaiaWallGobj != null) {
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(pointDY.x, pointDY.y, -5);
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = FaceGaiaWallGobj.transform;
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, 0, -5);
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = FaceGaiaWallGobj.transform.parent;
                                    }
                                } else {
                                    if (FaceGaiaWallGobj != null) {
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(point2.x, point2.y, -5);
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = FaceGaiaWallGobj.transform;
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, 0, -5);
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = FaceGaiaWallGobj.transform.parent;
                                     }
                                }
                            }
                        }
                    }
                }
            }//拖拽平面标记，添加跟随功能
            else if (AccurateDrawCreateGObj.current._2DDragTag == 2) {
                //平面标记
                if (AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("2DFloorMarkTag")) {
                    // Remembers the position before this update so the mark can be put back if the
                    // move would take it out of its room.
                    Vector3 last2DV3 = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.y, -5);
                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.position = ShareMethods.EvnorenScreenToWorldPoint(gesture.Position, GlobalObject.camera2D);
                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.y, -5);
                    //找到房间外area
                    Vector3 dragFloorMark = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, 0, AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.y);
                    // The room test expects engine coordinates, so local (x, y) is passed as (x,
                    // 0, y) against the room that owns the current floor mark.
                    GaiaDrawingEnginee.ActionResults.IsPointInRoomResult dytan = AccurateDrawCreateGObj.current.drawingEnginee.IsPointInRoom(AccurateDrawCreateGObj.current.curfloorMark.Room, dragFloorMark);
                    // Only a successful test can veto the move. If the point is outside, the mark
                    // returns to last2DV3, which means it stops at the last in-room position
                    // rather than at the edge.
                    if (dytan.IsSuccess) {
                        if (!dytan.IsInRoom) {
                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = last2DV3;
                        }
                        // The related walls are refreshed after every successful test, whether the
                        // move was kept or reverted.
                        AccurateDrawCreateGObj.current.displayCurFloorMarkRelatedWall();
                    } else {
                        // On failure the engine's error message is shown as a toast, and the mark
                        // stays at the unchecked pointer position.
                        CSencesController.Instance.fnNewAlertCommonToast3DToIOS(dytan.ErrorMessage, 0);
                    }
                }
            }//拖拽备注
            else if (AccurateDrawCreateGObj.current._2DDragTag == 3) {
                // The fixed end of the comment line is beiZhuOther, converted to engine (x, 0, y)
                // like the dragged end.
                Vector3 angleLeft = new Vector3(beiZhuOther.transform.localPosition.x, 0, beiZhuOther.transform.localPosition.y);
                if (AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("BeiZhuAnchorTag")) {
                    // The dragged comment is recorded on every update, from whichever end is
                    // grabbed; this assumes the object has a CommentData component.
                    curDragCommentData = AccurateDrawCreateGObj.current.cur2DDragObj.GetComponent<CommentData>().myComment;
                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.position = ShareMethods.EvnorenScreenToWorldPoint(gesture.Position, GlobalObject.camera2D);
                    // Comment parts are kept at local z 0, not the -5 used for door and floor-mark
                    // objects.
                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.y, 0);
                    Vector3 angleRight = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, 0, AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.y);
                    // When the anchor is dragged, the dragged position is passed second and
                    // beiZhuOther first.
                    AccurateDrawCreateGObj.current.refreshCurDragBeiZhuLine(angleLeft, angleRight);
                } else if (AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("BeiZhuLabelTag")) {
                    curDragCommentData = AccurateDrawCreateGObj.current.cur2DDragObj.GetComponent<CommentData>().myComment;
                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.position = ShareMethods.EvnorenScreenToWorldPoint(gesture.Position, GlobalObject.camera2D);
                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.y, 0);
                    Vector3 angleRight = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, 0, AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.y);
                    // The arguments are swapped compared with the anchor case: here the dragged
                    // label position goes first and beiZhuOther second.
                    AccurateDrawCreateGObj.current.refreshCurDragBeiZhuLine(angleRight, angleLeft);
                }
            }
            // This check runs after the tag branches, so an object tagged MoveAccurate is
            // forwarded to curDragMoveArrow for any _2DDragTag value, including values none of the
            // branches above handle.
            if (AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("MoveAccurate")) {
                curDragMoveArrow(gesture);
            }
        }
    }
}
