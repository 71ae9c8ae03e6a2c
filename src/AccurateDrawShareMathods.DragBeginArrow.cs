/*
 * Sets up the drag of a double-faced attachment's left or right arrow handle. It computes the
 * minimum and maximum points the handle may travel and stores them in the shared fields
 * dragDoubleFaceMinV3 and dragDoubleFaceMaxV3. It then records the dragged wall, its neighbouring
 * walls, their 2D objects, and whether the walls two steps away carry double-faced attachments.
 * curDragBeginArrow chooses the face wall, the back wall or both from the attachment's GUIDs,
 * computes bounds for each, and hands the wall to the matching relation setter. The remaining
 * helpers measure a wall's length and the distance or angle between the triangle handle prefabs.
 */
using Dest.Math;
using GaiaDrawingEnginee;
using GaiaDrawingEnginee.Attachment;
using System;
using UnityEngine;

public partial class AccurateDrawShareMathods : MonoBehaviour {

    private void curDragBeginArrow() {
        // The drag flag is raised before the null check, so it stays set even when no attachment
        // is selected and the method returns early.
        DrawRoomScript.drawRoomScript.isDragFurniture = true;
        if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment == null) {
            return;
        }
        DoubleFaceAttachment curDoubleFaceAttachment = AccurateDrawCreateGObj.current.curDoubleFaceAttachment;

        GaiaWall wall = null;
        GaiaWall backWall = null;

        // A GUID counts as attached only when it is non-null and longer than five characters. When
        // both GUIDs qualify, both blocks below run, and the back-wall block runs second, so its
        // bounds and relation fields overwrite those from the face wall.
        if (curDoubleFaceAttachment.AttachedWallFaceGUID != null && curDoubleFaceAttachment.AttachedWallFaceGUID.Length > 5 && curDoubleFaceAttachment.AttachedWallBackGUID != null && curDoubleFaceAttachment.AttachedWallBackGUID.Length > 5) {
            wall = curDoubleFaceAttachment.faceWall;
            backWall = curDoubleFaceAttachment.backWall;
        } else if (curDoubleFaceAttachment.AttachedWallBackGUID != null && curDoubleFaceAttachment.AttachedWallBackGUID.Length > 5) {
            backWall = curDoubleFaceAttachment.backWall;
        } else if (curDoubleFaceAttachment.AttachedWallFaceGUID != null && curDoubleFaceAttachment.AttachedWallFaceGUID.Length > 5) {
            wall = curDoubleFaceAttachment.faceWall;
        }


        if (wall != null) {
            GaiaWall curwall = wall;
            GaiaWall lastWall = curwall.GetLastWall();
            GaiaWall nextWall = curwall.GetNextWall();
            // The dragged handle is told apart by its GameObject name. Any other name leaves the
            // bounds untouched, but the relation setter below still runs.
            if (AccurateDrawCreateGObj.current.cur2DDragObj.name == "right") {
                // For an L-shaped bay window, the wall is looked up again by its face GUID, and
                // the neighbours are recomputed from that lookup rather than from faceWall.
                if (curDoubleFaceAttachment.Type == AttachmentType.LBayWindow) {
                    //偏移
                    curwall = GetGaiaWallByWallGUID(curDoubleFaceAttachment.AttachedWallFaceGUID);
                    lastWall = curwall.GetLastWall();
                    nextWall = curwall.GetNextWall();
                    if (curwall.lastWallIsInLine()) {
                        dragDoubleFaceMinV3 = curwall.EndingPoint.ToVector3();
                    } else {
                        dragDoubleFaceMinV3 = curwall.StartingPoint.ToVector3();
                    }
                    if (curwall.nextWallIsInLine()) {
                        dragDoubleFaceMaxV3 = nextWall.EndingPoint.ToVector3();
                    } else {
                        // When the next wall is not in line, the range runs to the end of the wall
                        // after it, or to the next wall's own end when no wall follows it.
                        dragDoubleFaceMaxV3 = (nextWall.GetNextWall() ?? nextWall).EndingPoint.ToVector3();
                    }
                    // MoveTowards never overshoots its target, so the margins shrink the range
                    // from both ends. With min (0,0,0) and max (500,0,0), min becomes (60,0,0) and
                    // max becomes (490,0,0). If the wall is shorter than 60, min lands exactly on
                    // max.
                    dragDoubleFaceMinV3 = Vector3.MoveTowards(dragDoubleFaceMinV3, dragDoubleFaceMaxV3, 60);
                    dragDoubleFaceMaxV3 = Vector3.MoveTowards(dragDoubleFaceMaxV3, dragDoubleFaceMinV3, 10);
                    // Each bound is rewritten as (x, z, z), so its y component carries the point's
                    // z coordinate.
                    dragDoubleFaceMinV3 = new Vector3(dragDoubleFaceMinV3.x, dragDoubleFaceMinV3.z, dragDoubleFaceMinV3.z);
                    dragDoubleFaceMaxV3 = new Vector3(dragDoubleFaceMaxV3.x, dragDoubleFaceMaxV3.z, dragDoubleFaceMaxV3.z);
                } else {
                    // For other attachment types, the right handle's range starts at the previous
                    // wall's start point when that wall is in line, which lets the range span both
                    // collinear walls.
                    if (curwall.lastWallIsInLine()) {
                        dragDoubleFaceMinV3 = lastWall.StartingPoint.ToVector3();
                    } else {
                        dragDoubleFaceMinV3 = curwall.StartingPoint.ToVector3();
                    }
                    if (curwall.nextWallIsInLine()) {
                        dragDoubleFaceMaxV3 = nextWall.StartingPoint.ToVector3();
                    } else {
                        dragDoubleFaceMaxV3 = curwall.StartingPoint.ToVector3();
                    }
                    // A distance of 0 leaves min where it is, while max is pulled 60 units toward
                    // min.
                    dragDoubleFaceMinV3=Vector3.MoveTowards(dragDoubleFaceMinV3,dragDoubleFaceMaxV3,0);
                    dragDoubleFaceMaxV3=Vector3.MoveTowards(dragDoubleFaceMaxV3,dragDoubleFaceMinV3,60);
                    dragDoubleFaceMinV3 = new Vector3(dragDoubleFaceMinV3.x, dragDoubleFaceMinV3.z, dragDoubleFaceMinV3.z);
                    dragDoubleFaceMaxV3 = new Vector3(dragDoubleFaceMaxV3.x, dragDoubleFaceMaxV3.z, dragDoubleFaceMaxV3.z);
                }
            } else if (AccurateDrawCreateGObj.current.cur2DDragObj.name == "left") {
                // The left-handle bay-window case mirrors the right one, with the margins swapped:
                // 10 at the min end and 60 at the max end.
                if (curDoubleFaceAttachment.Type == AttachmentType.LBayWindow) {
                    //偏移
                    curwall = GetGaiaWallByWallGUID(curDoubleFaceAttachment.AttachedWallFaceGUID);
                    lastWall = curwall.GetLastWall();
                    nextWall = curwall.GetNextWall();
                    if (curwall.lastWallIsInLine()) {
                        dragDoubleFaceMinV3 = lastWall.StartingPoint.ToVector3();
                    } else {
                        dragDoubleFaceMinV3 = curwall.StartingPoint.ToVector3();
                    }
                    if (curwall.nextWallIsInLine()) {
                        dragDoubleFaceMaxV3 = nextWall.EndingPoint.ToVector3();
                    } else {
                        dragDoubleFaceMaxV3 = curwall.EndingPoint.ToVector3();
                    }
                    dragDoubleFaceMinV3 = Vector3.MoveTowards(dragDoubleFaceMinV3, dragDoubleFaceMaxV3, 10);
                    dragDoubleFaceMaxV3 = Vector3.MoveTowards(dragDoubleFaceMaxV3, dragDoubleFaceMinV3, 60);
                    dragDoubleFaceMinV3 = new Vector3(dragDoubleFaceMinV3.x, dragDoubleFaceMinV3.z, dragDoubleFaceMinV3.z);
                    dragDoubleFaceMaxV3 = new Vector3(dragDoubleFaceMaxV3.x, dragDoubleFaceMaxV3.z, dragDoubleFaceMaxV3.z);
                } else {
                    // For other types, the left handle measures from ending points, the reverse of
                    // the right handle's starting points.
                    if (curwall.lastWallIsInLine()) {
                        dragDoubleFaceMinV3 = lastWall.EndingPoint.ToVector3();
                    } else {
                        dragDoubleFaceMinV3 = curwall.EndingPoint.ToVector3();
                    }
                    if (curwall.nextWallIsInLine()) {
                        dragDoubleFaceMaxV3 = nextWall.EndingPoint.ToVector3();
                    } else {
                        dragDoubleFaceMaxV3 = curwall.EndingPoint.ToVector3();
                    }
                    // Here the 60-unit margin is applied at the min end and max is left unchanged,
                    // which is the mirror of the right handle's 0/60 pair.
                    dragDoubleFaceMinV3 = Vector3.MoveTowards(dragDoubleFaceMinV3, dragDoubleFaceMaxV3,60);
                    dragDoubleFaceMaxV3 = Vector3.MoveTowards(dragDoubleFaceMaxV3, dragDoubleFaceMinV3,0);
                    dragDoubleFaceMinV3 = new Vector3(dragDoubleFaceMinV3.x, dragDoubleFaceMinV3.z, dragDoubleFaceMinV3.z);
                    dragDoubleFaceMaxV3 = new Vector3(dragDoubleFaceMaxV3.x, dragDoubleFaceMaxV3.z, dragDoubleFaceMaxV3.z);
                }
            }
            // This records the face wall and its neighbours for use while dragging, whatever
            // handle name matched.
            setCurDragFaceWallRelationWall(wall);
        }

        // The back wall uses the opposite point choice from the non-bay-window face case. The
        // right handle measures along ending points and the left along starting points, because
        // the back face runs the other way along the wall.
        if (backWall != null) {
            GaiaWall curwall = backWall;
            GaiaWall lastWall = curwall.GetLastWall();
            GaiaWall nextWall = curwall.GetNextWall();
            if (AccurateDrawCreateGObj.current.cur2DDragObj.name == "right") {
                if (curwall.lastWallIsInLine()) {
                    dragDoubleFaceMinV3 = lastWall.EndingPoint.ToVector3();
                } else {
                    dragDoubleFaceMinV3 = curwall.EndingPoint.ToVector3();
                }
                if (curwall.nextWallIsInLine()) {
                    dragDoubleFaceMaxV3 = nextWall.EndingPoint.ToVector3();
                } else {
                    dragDoubleFaceMaxV3 = curwall.EndingPoint.ToVector3();
                }
                // Min moves 60 units toward max, and max stays fixed.
                dragDoubleFaceMinV3 = Vector3.MoveTowards(dragDoubleFaceMinV3, dragDoubleFaceMaxV3,60);
                dragDoubleFaceMaxV3 = Vector3.MoveTowards(dragDoubleFaceMaxV3, dragDoubleFaceMinV3,0);
                dragDoubleFaceMinV3 = new Vector3(dragDoubleFaceMinV3.x, dragDoubleFaceMinV3.z, dragDoubleFaceMinV3.z);
                dragDoubleFaceMaxV3 = new Vector3(dragDoubleFaceMaxV3.x, dragDoubleFaceMaxV3.z, dragDoubleFaceMaxV3.z);
            } else if (AccurateDrawCreateGObj.current.cur2DDragObj.name == "left") {
                if (curwall.lastWallIsInLine()) {
                    dragDoubleFaceMinV3 = lastWall.StartingPoint.ToVector3();
                } else {
                    dragDoubleFaceMinV3 = curwall.StartingPoint.ToVector3();
                }
                if (curwall.nextWallIsInLine()) {
                    dragDoubleFaceMaxV3 = nextWall.StartingPoint.ToVector3();
                } else {
                    dragDoubleFaceMaxV3 = curwall.StartingPoint.ToVector3();
                }
                // Min stays fixed, and max moves 60 units toward min.
                dragDoubleFaceMinV3 = Vector3.MoveTowards(dragDoubleFaceMinV3, dragDoubleFaceMaxV3,0);
                dragDoubleFaceMaxV3 = Vector3.MoveTowards(dragDoubleFaceMaxV3, dragDoubleFaceMinV3,60);
                dragDoubleFaceMinV3 = new Vector3(dragDoubleFaceMinV3.x, dragDoubleFaceMinV3.z, dragDoubleFaceMinV3.z);
                dragDoubleFaceMaxV3 = new Vector3(dragDoubleFaceMaxV3.x, dragDoubleFaceMaxV3.z, dragDoubleFaceMaxV3.z);
            }
            // Because this runs after the face-wall setter, it resets and recomputes the shared
            // dragLastWallHaveDoubleFace and dragNextWallHaveDoubleFace flags.
            setCurDragBackWallRelationWall(backWall);
        }
    }

    /// <summary>
    /// 设置当前拖拽的墙，关联对象（左右相邻墙）
    /// </summary>
    /// <param name="faceWall"></param>
    private void setCurDragFaceWallRelationWall(GaiaWall faceWall) {
        // A null face wall leaves every relation field as it was from the previous drag.
        if (faceWall!=null) {
            ShareMethods.shareMethods.AddLogStrMessage("setCurDragFaceWallRelationWall",false);
            // Both flags are cleared first, so a value from an earlier drag cannot carry over when
            // the neighbour checks below fail.
            dragLastWallHaveDoubleFace = false;
            dragNextWallHaveDoubleFace = false;
            FaceGaiaWall = faceWall;
            // The neighbours are cached, and each 2D wall object is resolved by GUID only when
            // that wall exists. A missing neighbour therefore leaves its GameObject field
            // unchanged.
            faceGaiaLastWall = FaceGaiaWall.GetLastWall();
            faceGaiaNexWall = FaceGaiaWall.GetNextWall();
            if (FaceGaiaWall!=null) {
                FaceGaiaWallGobj = get2DWallGObjByName(FaceGaiaWall.GUID);
            }
            if (faceGaiaLastWall!=null) {
                faceGaiaLastWallGobj = get2DWallGObjByName(faceGaiaLastWall.GUID);
            }
            if (faceGaiaNexWall!=null) {
                faceGaiaNexWallGobj = get2DWallGObjByName(faceGaiaNexWall.GUID);
            }

            ShareMethods.shareMethods.AddLogStrMessage("setCurDragFaceWallRelationWall 11", false);
            // The check looks two walls back, at the previous wall's previous wall. The flag
            // becomes true if that wall holds any double-face attachments or returns a non-null
            // L-window attachment result.
            if (faceGaiaLastWall != null && faceGaiaLastWall.GetLastWall() != null) {
                if (faceGaiaLastWall.GetLastWall().GetDoubleFaceAttachments().Count > 0 || faceGaiaLastWall.GetLastWall().GetLWinBDoubleFaceAttachments() != null) {
                    dragLastWallHaveDoubleFace = true;
                }
            }
            // The same test runs two walls forward, at the next wall's next wall.
            if (faceGaiaNexWall != null && faceGaiaNexWall.GetNextWall() != null) {
                if (faceGaiaNexWall.GetNextWall().GetDoubleFaceAttachments().Count > 0 || faceGaiaNexWall.GetNextWall().GetLWinBDoubleFaceAttachments() != null) {
                    dragNextWallHaveDoubleFace = true;
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("setCurDragFaceWallRelationWall 22", false);
        }
    }

    /// <summary>
    /// 设置当前拖拽的墙，关联对象（左右相邻墙）
    /// </summary>
    /// <param name="backWall"></param>
    private void setCurDragBackWallRelationWall(GaiaWall backWall) {
        // This is the back-wall counterpart of the face-wall setter and fills the brace and Brack
        // fields. Unlike the face version, it dereferences the wall, both neighbours and the walls
        // beyond them without null checks, so each of them must exist.
        dragLastWallHaveDoubleFace = false;
        dragNextWallHaveDoubleFace = false;
        BrackGaiaWall = backWall;
        braceGaiaLastWall = BrackGaiaWall.GetLastWall();
        braceGaiaNexWall = BrackGaiaWall.GetNextWall();
        BrackGaiaWallGobj = get2DWallGObjByName(BrackGaiaWall.GUID);
        braceGaiaLastWallGobj = get2DWallGObjByName(braceGaiaLastWall.GUID);
        braceGaiaNexWallGobj = get2DWallGObjByName(braceGaiaNexWall.GUID);


        // The flag is true when the wall two steps back has double-face attachments or a non-null
        // L-window attachment result, and likewise for the wall two steps forward below.
        if (braceGaiaLastWall.GetLastWall().GetDoubleFaceAttachments().Count > 0 || braceGaiaLastWall.GetLastWall().GetLWinBDoubleFaceAttachments() != null) {
            dragLastWallHaveDoubleFace = true;
        }
        if (braceGaiaNexWall.GetNextWall().GetDoubleFaceAttachments().Count > 0 || braceGaiaNexWall.GetNextWall().GetLWinBDoubleFaceAttachments() != null) {
            dragNextWallHaveDoubleFace = true;
        }
    }

    /// <summary>
    /// 获取墙体的长度（米）
    /// </summary>
    /// <param name="gaiawalls"></param>
    /// <returns></returns>
    private float getwallLength(GaiaWall gaiawalls) {
        // The length stays 0 when the wall's stored data yields no begin or end point.
        float walllength = 0;
        RoomPointDto beginPoint = null;
        RoomPointDto endPoint = null;
        RoomWallDto tempwd = ShareMethods.GetWallDataByGUID(gaiawalls.GUID);        
        ShareMethods.GetWallBeginAndEndPoint(tempwd, out beginPoint, out endPoint);        
        // The distance is taken in the x-y plane of the stored points. Begin (0,0) and end (3,4)
        // give 5.
        if (beginPoint != null && endPoint != null) {            
            Vector2 begin = new Vector2((float)beginPoint.x, (float)beginPoint.y);
            Vector2 End = new Vector2((float)endPoint.x, (float)endPoint.y);
            walllength = Vector2.Distance(begin, End);
        }
        return walllength;
    }


    /// <summary>
    /// 计算左右三角之间的距离
    /// </summary>
    /// <returns></returns>
    private int GetLeftAndRightSanJiaoMargin() {
        Vector3 leftsanjiaov3 = AccurateDrawCreateGObj.current.LeftSanJiaoPrefab.transform.localPosition;
        // The distance between the local positions of the two triangle handles is truncated toward
        // zero by the int cast, so 12.9 becomes 12.
        return (int)Vector3.Distance(AccurateDrawCreateGObj.current.RightSanJiaoPrefab.transform.localPosition, leftsanjiaov3);
    }

    /// <summary>
    /// 计算左右三角之间的角度
    /// </summary>
    /// <returns></returns>
    private int GetLeftAndRightSanJiaoAngle() {
        Vector3 leftsanjiaov3 = AccurateDrawCreateGObj.current.LeftSanJiaoPrefab.transform.localPosition;
        Vector3 rightsanjiaov3 = AccurateDrawCreateGObj.current.RightSanJiaoPrefab.transform.localPosition;
        // The angle comes from anglefromLine on the two handle positions, from left to right, and
        // its fraction is dropped by the int cast.
        return (int)DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(leftsanjiaov3, rightsanjiaov3);
    }


    /// <summary>
    /// 计算右凸窗三角与右三角在的差值
    /// </summary>
    /// <returns></returns>
    private int GetRighLwinAndRightSanJiaoMargin() {
        Vector3 rightsanjiaov3 = AccurateDrawCreateGObj.current.RightSanJiaoPrefab.transform.localPosition;
        // This is the local-space distance between the right bay-window triangle and the right
        // triangle, truncated to an int.
        return (int)Vector3.Distance(AccurateDrawCreateGObj.current.RighLwintSanJiaoPrefab.transform.localPosition, rightsanjiaov3);
    }

    /// <summary>
    /// 计算左凸窗三角与左三角在的差值
    /// </summary>
    /// <returns></returns>
    private int GetLeftLwinAndRightSanJiaoMargin() {
        Vector3 leftsanjiaov3 = AccurateDrawCreateGObj.current.LeftSanJiaoPrefab.transform.localPosition;
        // This is the local-space distance between the left bay-window triangle and the left
        // triangle, truncated to an int.
        return (int)Vector3.Distance(AccurateDrawCreateGObj.current.LeftLwinSanJiaoPrefab.transform.localPosition, leftsanjiaov3);
    }
}
