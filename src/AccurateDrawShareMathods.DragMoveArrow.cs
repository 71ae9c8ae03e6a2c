/*
 * Moves one handle of a wall attachment in the 2D plan during a drag, then refits the attachment's
 * drawn object to the handle. The method takes the drawn object, puts the dragged handle under the
 * finger, and projects its local x/y onto a track. The track runs between the x/z of
 * dragDoubleFaceMinV3 and dragDoubleFaceMaxV3, and each end can be pulled in by 15 units. The
 * handle is clamped to the track and given a fixed offset across a wall object, which it briefly
 * becomes a child of. A margin from one of the SanJiao helpers then sets the object's centre and
 * size. The track fields, the flags and the wall objects all come from elsewhere in the class and
 * are only read here.
 */
using UnityEngine;
using UnityEngine.UI;
using GaiaDrawingEnginee.Attachment;
public partial class AccurateDrawShareMathods : MonoBehaviour {
    /// <summary>
    // 当前拖拽线段
    /// </summary>
    /// <param name="gesture"></param>
    private void curDragMoveArrow(DragGesture gesture) {
        // Stays null if the lookup below finds nothing, and the guard below then skips the whole
        // step.
        GameObject curGobj=null;
        // The current attachment, handle and SanJiao prefabs all live on the
        // AccurateDrawCreateGObj.current singleton, so it must exist before a drag is delivered
        // here.
        if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment != null) {
            // Finds the attachment's drawn object under the 2D parent by using the attachment's
            // GUID as the name to search for.
            curGobj = ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, AccurateDrawCreateGObj.current.curDoubleFaceAttachment.GUID);
        }
        else {
            // Used only when no attachment is current. The guard below also requires an
            // attachment, so with this choice no work is done.
            curGobj = AccurateDrawRoom.current.entranceDoor;
        }

        // Any missing piece (drawn object, dragged handle or attachment) makes this drag step a
        // no-op. Nothing is reset or logged.
        if (curGobj != null && AccurateDrawCreateGObj.current.cur2DDragObj != null && AccurateDrawCreateGObj.current.curDoubleFaceAttachment != null) {
            // Snaps the handle to the finger in world space through the 2D camera. Each branch
            // below then reads this spot back as a local position before projecting it.
            AccurateDrawCreateGObj.current.cur2DDragObj.transform.position = ShareMethods.EvnorenScreenToWorldPoint(gesture.Position, GlobalObject.camera2D);

            if (AccurateDrawCreateGObj.current.curDoubleFaceAttachment != null)
            {

                DoubleFaceAttachment newAttachment = AccurateDrawCreateGObj.current.curDoubleFaceAttachment;

                int attachSpecWidth = newAttachment.Specification.Length / 2;

                #region 双面的attachment 的可任意调整中线位置，不是一半
                // A GUID counts as set only when it is non-null and longer than five characters.
                // Both sides set picks this branch. Only the back side set picks the next one, and
                // only the face side the last one. With neither set, the handle stays where the
                // line above put it.
                if (newAttachment.AttachedWallFaceGUID != null && newAttachment.AttachedWallFaceGUID.Length > 5 &&
                    newAttachment.AttachedWallBackGUID != null && newAttachment.AttachedWallBackGUID.Length > 5) {

                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.position = ShareMethods.EvnorenScreenToWorldPoint(gesture.Position, GlobalObject.camera2D);//将这个屏幕坐标转换为世界坐标,传值进入的位置来自Gesture 的position,以click的位置

                    //z 分平面和截线的Z 安置
                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.y, -5);

                    //计算 双面 attchment 的 位置变动
                    Vector2 dragPoint = new Vector2(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.y);

                    // The track endpoints come from 3D vectors. Their x and z become the plan's x
                    // and y, matching the handle's local x/y, which is read as dragPoint.
                    Vector2 blackViceWall = Vector2.zero;
                    Vector2 blackViceWall1 = Vector2.zero;

                    blackViceWall = new Vector2(dragDoubleFaceMinV3.x, dragDoubleFaceMinV3.z);
                    blackViceWall1 = new Vector2(dragDoubleFaceMaxV3.x, dragDoubleFaceMaxV3.z);

                    // A neighbouring double-faced wall pulls that end 15 units inward. Example: a
                    // track from (0,0) to (300,0) becomes (15,0) to (300,0), and with both flags
                    // it becomes (15,0) to (285,0). MoveTowards never overshoots its target. So a
                    // 20-unit track with both flags collapses to the single point (15,0).
                    if (dragLastWallHaveDoubleFace) {
                        blackViceWall = Vector2.MoveTowards(blackViceWall, blackViceWall1, 15);
                    }
                    if (dragNextWallHaveDoubleFace) {

                        // Moves toward the start after it may already have been shifted, so the
                        // two shortenings interact on short tracks as traced above.
                        blackViceWall1 = Vector2.MoveTowards(blackViceWall1, blackViceWall, 15);
                    }

                    // The point returned by the shared math helper is taken as the handle's
                    // candidate spot on the track. The two distances below decide whether it is
                    // kept or clamped.
                    Vector2 ViceWallClostPoint = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints(dragPoint, blackViceWall, blackViceWall1);
                    // Next measures to the end (blackViceWall1), Last to the start. For a track
                    // from (0,0) to (100,0) and a point (40,0): Next=60, Last=40, both ≤100, so
                    // the point is kept.
                    float ViceWallNext = Vector2.Distance(ViceWallClostPoint, blackViceWall1);
                    float ViceWallLast = Vector2.Distance(ViceWallClostPoint, blackViceWall);
                    // Read before the handle moves. Each placement branch reads it again after the
                    // move, so this first value survives only when no placement happens.
                    int leftAndRightGaiaMargin = GetLeftAndRightSanJiaoMargin();
                    // Neither distance to an end exceeds the segment length only when the foot
                    // lies between the ends. Past either end the far distance is larger, and the handle
                    // is clamped to the nearer end instead. With float rounding, a foot exactly on
                    // an end can fall into either branch.
                    if (Vector3.Distance(blackViceWall, blackViceWall1) >= ViceWallNext && Vector3.Distance(blackViceWall, blackViceWall1) >= ViceWallLast) {

                        // Without this wall object the handle keeps its raw finger position, and
                        // neither the margin nor the drawn object is updated.
                        if (BrackGaiaWallGobj != null) {
                            // Assigning a Vector2 to a Vector3 sets z to 0. The wall-local step
                            // below puts z back to -5.
                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = ViceWallClostPoint;

                            // Setting transform.parent keeps the world position. So this converts
                            // the handle's spot into the wall's own axes, where local x runs along
                            // the wall.
                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = BrackGaiaWallGobj.transform;
                            // Keeps the spot along the wall and fixes the offset across it at
                            // y=10, z=-5, measured in the wall's frame.
                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, 10, -5);
                            // Hands the handle to the wall's parent while keeping its world
                            // position. The handle ends up a sibling of the wall, whatever parent
                            // it had before. The wall must itself have a parent, or this line
                            // throws.
                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = BrackGaiaWallGobj.transform.parent.transform;

                            // Read again after the handle has been placed, so the size below uses
                            // the value taken after this step's move.
                            leftAndRightGaiaMargin = GetLeftAndRightSanJiaoMargin();

                            // The drawn object is placed margin/2 from the left SanJiao toward the
                            // right one. The margin is an int, so the halving truncates: 101 gives
                            // 50.
                            Vector3 mylPos = AccurateDrawCreateGObj.current.LeftSanJiaoPrefab.transform.localPosition;
                            Vector3 myrPos = AccurateDrawCreateGObj.current.RightSanJiaoPrefab.transform.localPosition;

                            //外层物体--中点设置
                            curGobj.transform.localPosition = Vector3.MoveTowards(mylPos, myrPos, leftAndRightGaiaMargin / 2);
                            // The width is the full margin in NGUI widget units. The object must
                            // carry a UISprite, or this line throws.
                            curGobj.GetComponent<UISprite>().GetComponent<UIWidget>().width = Mathf.CeilToInt(leftAndRightGaiaMargin);
                            // Translate works in the object's own axes by default, so this small
                            // lift follows the object's rotation.
                            curGobj.transform.Translate(Vector3.up * 0.02f);//跟墙重光
                        }

                    }
                    else {

                        // Outside the track, the larger distance shows which end was passed.
                        // Example: on a track from (0,0) to (100,0), a point at (-20,0) gives
                        // Next=120 and Last=20, so the handle clamps to the start.
                        if (ViceWallNext > ViceWallLast) {

                            if (BrackGaiaWallGobj != null) {
                                // Clamped to the start with z set to -5 directly. The later steps
                                // are the same as for a point inside the track.
                                AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(blackViceWall.x, blackViceWall.y, -5);

                                AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = BrackGaiaWallGobj.transform;

                                // Same fixed cross-wall offset of y=10 as inside the track, so
                                // clamping moves the handle only along the wall.
                                AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, 10, -5);

                                AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = BrackGaiaWallGobj.transform.parent.transform;

                                leftAndRightGaiaMargin = GetLeftAndRightSanJiaoMargin();

                                Vector3 mylPos = AccurateDrawCreateGObj.current.LeftSanJiaoPrefab.transform.localPosition;
                                Vector3 myrPos = AccurateDrawCreateGObj.current.RightSanJiaoPrefab.transform.localPosition;

                                //外层物体--中点设置
                                curGobj.transform.localPosition = Vector3.MoveTowards(mylPos, myrPos, leftAndRightGaiaMargin / 2);

                                curGobj.GetComponent<UISprite>().GetComponent<UIWidget>().width = Mathf.CeilToInt(leftAndRightGaiaMargin);

                                curGobj.transform.Translate(Vector3.up * 0.02f);//跟墙重光
                            }

                        }
                        else {
                            // Reached when the point is past the end. Equal distances also land
                            // here, though on a non-degenerate track that case is caught by the
                            // inside check first.
                            if (BrackGaiaWallGobj != null) {
                                AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(blackViceWall1.x, blackViceWall1.y, -5);

                                AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = BrackGaiaWallGobj.transform;

                                AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, 10, -5);

                                AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = BrackGaiaWallGobj.transform.parent.transform;

                                leftAndRightGaiaMargin = GetLeftAndRightSanJiaoMargin();

                                Vector3 mylPos = AccurateDrawCreateGObj.current.LeftSanJiaoPrefab.transform.localPosition;
                                Vector3 myrPos = AccurateDrawCreateGObj.current.RightSanJiaoPrefab.transform.localPosition;

                                //外层物体--中点设置
                                curGobj.transform.localPosition = Vector3.MoveTowards(mylPos, myrPos, leftAndRightGaiaMargin / 2);

                                curGobj.GetComponent<UISprite>().GetComponent<UIWidget>().width = Mathf.CeilToInt(leftAndRightGaiaMargin);

                                curGobj.transform.Translate(Vector3.up * 0.02f);//跟墙重光
                            }

                        }

                    }

                }
                #endregion
                #region 后坨单面  alltachment 的 可在 任意方向 但只能调整与墙平行
                else if (newAttachment.AttachedWallBackGUID != null && newAttachment.AttachedWallBackGUID.Length > 5) {
                    // Back-only attachments use the same track and clamping as the two-sided case.
                    // They differ in the cross-wall offset of 15, and in that the resize runs once
                    // after the placement.
                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.position = ShareMethods.EvnorenScreenToWorldPoint(gesture.Position, GlobalObject.camera2D);//将这个屏幕坐标转换为世界坐标,传值进入的位置来自Gesture 的position,以click的位置


                    // Only the local x and y feed the projection. z is pinned to -5 to match the
                    // other branches.
                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.y, -5);

                    Vector2 dragPoint = new Vector2(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.y);

                    Vector2 blackViceWall = Vector2.zero;
                    Vector2 blackViceWall1 = Vector2.zero;

                    blackViceWall = new Vector2(dragDoubleFaceMinV3.x, dragDoubleFaceMinV3.z);
                    blackViceWall1 = new Vector2(dragDoubleFaceMaxV3.x, dragDoubleFaceMaxV3.z);


                    // Both ends are shortened by their neighbour flags, exactly as in the
                    // two-sided branch, for every attachment type.
                    if (dragLastWallHaveDoubleFace) {
                        blackViceWall = Vector2.MoveTowards(blackViceWall, blackViceWall1, 15);
                    }
                    if (dragNextWallHaveDoubleFace) {


                        blackViceWall1 = Vector2.MoveTowards(blackViceWall1, blackViceWall, 15);
                    }

                    Vector2 ViceWallClostPoint = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints(dragPoint, blackViceWall, blackViceWall1);

                    float ViceWallNext = Vector2.Distance(ViceWallClostPoint, blackViceWall1);
                    float ViceWallLast = Vector2.Distance(ViceWallClostPoint, blackViceWall);

                    int leftAndRightGaiaMargin = GetLeftAndRightSanJiaoMargin();



                    // The same inside test as above, applied to this branch's distances.
                    if (Vector3.Distance(blackViceWall, blackViceWall1) >= ViceWallNext && Vector3.Distance(blackViceWall, blackViceWall1) >= ViceWallLast) {
                        // With no back wall object the handle keeps its finger position. The
                        // resize further down still runs, using the margin read before placement.
                        if (BrackGaiaWallGobj != null) {


                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = ViceWallClostPoint;




                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = BrackGaiaWallGobj.transform;



                            // This branch sets the offset across the back wall to y=15, where the
                            // two-sided branch uses 10.
                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, 15, -5);


                            // As above, this leaves the handle a child of the wall's parent and
                            // needs that parent to exist.
                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = BrackGaiaWallGobj.transform.parent.transform;


                            leftAndRightGaiaMargin = GetLeftAndRightSanJiaoMargin();

                        }

                    }
                    else {

                        // The farther end decides the clamp: a larger Next means the start was
                        // passed.
                        if (ViceWallNext > ViceWallLast) {
                            if (BrackGaiaWallGobj != null) {



                                AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(blackViceWall.x, blackViceWall.y, -5);




                                AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = BrackGaiaWallGobj.transform;


                                AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, 15, -5);


                                AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = BrackGaiaWallGobj.transform.parent.transform;



                                leftAndRightGaiaMargin = GetLeftAndRightSanJiaoMargin();

                            }


                        }
                        else {
                            if (BrackGaiaWallGobj != null) {

                                // Clamped to the end, then given the same offset of y=15 across
                                // the wall.
                                AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(blackViceWall1.x, blackViceWall1.y, -5);





                                AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = BrackGaiaWallGobj.transform;


                                AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, 15, -5);


                                AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = BrackGaiaWallGobj.transform.parent.transform;


                                leftAndRightGaiaMargin = GetLeftAndRightSanJiaoMargin();


                            }

                        }

                    }
                    // Runs whether or not a wall object was found. L-bay windows skip the
                    // recentering and keep their current size here.
                    if (newAttachment.Type != AttachmentType.LBayWindow) {

                        Vector3 mylPos = AccurateDrawCreateGObj.current.LeftSanJiaoPrefab.transform.localPosition;
                        Vector3 myrPos =AccurateDrawCreateGObj.current.RightSanJiaoPrefab.transform.localPosition;
                        //外层物体--中点设置
                        curGobj.transform.localPosition = Vector3.MoveTowards(mylPos,myrPos, leftAndRightGaiaMargin / 2);

                        curGobj.GetComponent<UISprite>().GetComponent<UIWidget>().width = Mathf.CeilToInt(leftAndRightGaiaMargin);
                        curGobj.transform.Translate(Vector3.up * 0.02f);//跟墙重光
                    }
               
                }
                #endregion
                #region 前坨 单面 attachment 的 可在任意方向 但只能调整于墙平行
                else if (newAttachment.AttachedWallFaceGUID != null && newAttachment.AttachedWallFaceGUID.Length > 5) {
                    // Face-only attachments use the same projection. L-bay windows are handled per
                    // handle, so each handle can have its own track end, wall object and sized
                    // child.
                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.position = ShareMethods.EvnorenScreenToWorldPoint(gesture.Position, GlobalObject.camera2D);//将这个屏幕坐标转换为世界坐标,传值进入的位置来自Gesture 的position,以click的位置


                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.y, -5);

                    Vector2 dragPoint = new Vector2(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.y);

                    Vector2 blackViceWall = Vector2.zero;
                    Vector2 blackViceWall1 = Vector2.zero;

                    blackViceWall = new Vector2(dragDoubleFaceMinV3.x, dragDoubleFaceMinV3.z);
                    blackViceWall1 = new Vector2(dragDoubleFaceMaxV3.x, dragDoubleFaceMaxV3.z);

                    // Ordinary attachments shorten both ends by the neighbour flags, as in the
                    // other branches.
                    if (newAttachment.Type != AttachmentType.LBayWindow) {

                        if (dragLastWallHaveDoubleFace) {
                            blackViceWall = Vector2.MoveTowards(blackViceWall, blackViceWall1, 15);
                        }
                        if (dragNextWallHaveDoubleFace) {
                            blackViceWall1 = Vector2.MoveTowards(blackViceWall1, blackViceWall, 15);
                        }
                    }
                    else {
                        // For an L-bay window, the handle named "right" only has the end
                        // shortened, and any other handle only the start. The far end of each
                        // handle's track stays at full length.
                        if (AccurateDrawCreateGObj.current.cur2DDragObj.name == "right") {
                            if (dragNextWallHaveDoubleFace) {
                                blackViceWall1 = Vector2.MoveTowards(blackViceWall1, blackViceWall, 15);
                            }
                        }
                        else {
                            if (dragLastWallHaveDoubleFace) {
                                blackViceWall = Vector2.MoveTowards(blackViceWall, blackViceWall1, 15);
                            }
                        }
                    }


                    // From here the clamping matches the other branches. The differences are which
                    // wall object gets the handle, the cross-wall offset, and which margin helper
                    // is read.
                    Vector2 ViceWallClostPoint = DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoints(dragPoint, blackViceWall, blackViceWall1);

                    float ViceWallNext = Vector2.Distance(ViceWallClostPoint, blackViceWall1);
                    float ViceWallLast = Vector2.Distance(ViceWallClostPoint, blackViceWall);


                    // This value is used as-is when no wall object is present, including by the
                    // L-bay child resize at the end.
                    int leftAndRightGaiaMargin = GetLeftAndRightSanJiaoMargin();

                    // Placement in this branch runs only when faceGaiaNexWallGobj exists. That
                    // holds even for ordinary attachments, which are then placed against
                    // FaceGaiaWallGobj.
                    if (faceGaiaNexWallGobj != null) {

                        if (Vector3.Distance(blackViceWall, blackViceWall1) >= ViceWallNext && Vector3.Distance(blackViceWall, blackViceWall1) >= ViceWallLast) {

                            // For an L-bay window, the "right" handle is placed against
                            // faceGaiaNexWallGobj and any other handle against FaceGaiaWallGobj.
                            // The margin is then read from the matching L-bay helper.
                            if (newAttachment.Type == AttachmentType.LBayWindow) {
                                if (AccurateDrawCreateGObj.current.cur2DDragObj.name == "right") {
                                    if (faceGaiaNexWallGobj != null) {
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = ViceWallClostPoint;
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = faceGaiaNexWallGobj.transform;
                                        // The cross-wall offset is half of
                                        // LWinBSpecification.Width instead of a fixed number. So
                                        // this handle sits at a distance set by the attachment's
                                        // data.
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, newAttachment.LWinBSpecification.Width / 2, -5);
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = faceGaiaNexWallGobj.transform.parent.transform;


                                        // The "right" handle's size comes from
                                        // GetRighLwinAndRightSanJiaoMargin instead of the general
                                        // helper.
                                        leftAndRightGaiaMargin = GetRighLwinAndRightSanJiaoMargin();
                                    }
                                }
                                else {
                                    // The left-side handle of an L-bay window uses the face wall
                                    // object and the main Specification width.
                                    if (FaceGaiaWallGobj != null) {
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = ViceWallClostPoint;
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = FaceGaiaWallGobj.transform;
                                        // Half of Specification.Width gives the cross-wall offset,
                                        // in the face wall's local frame.
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, newAttachment.Specification.Width / 2, -5);
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = FaceGaiaWallGobj.transform.parent.transform;


                                        leftAndRightGaiaMargin = GetLeftLwinAndRightSanJiaoMargin();
                                    }
                                }
                            }
                            else {

                                // Ordinary face-only attachments use a fixed offset and the
                                // general margin helper, as in the two-sided branch.
                                if (FaceGaiaWallGobj != null) {
                                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = ViceWallClostPoint;
                                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = FaceGaiaWallGobj.transform;
                                    // Same offset of y=10 as in the two-sided branch.
                                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, 10, -5);
                                    AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = FaceGaiaWallGobj.transform.parent.transform;


                                    leftAndRightGaiaMargin = GetLeftAndRightSanJiaoMargin();
                                }
                            }

                        }
                        else {

                            // The larger distance to the end means the start was passed. The same
                            // L-bay split follows, with the handle clamped to the start.
                            if (ViceWallNext > ViceWallLast) {

                                if (newAttachment.Type == AttachmentType.LBayWindow) {
                                    if (AccurateDrawCreateGObj.current.cur2DDragObj.name == "right") {
                                        if (faceGaiaNexWallGobj != null) {

                                            // Clamped to the start, then offset by half of
                                            // LWinBSpecification.Width across the next wall
                                            // object.
                                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(blackViceWall.x, blackViceWall.y, -5);
                                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = faceGaiaNexWallGobj.transform;
                                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, newAttachment.LWinBSpecification.Width / 2, -5);
                                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = faceGaiaNexWallGobj.transform.parent.transform;


                                            leftAndRightGaiaMargin = GetRighLwinAndRightSanJiaoMargin();
                                        }
                                    }
                                    else {
                                        if (FaceGaiaWallGobj != null) {
                                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(blackViceWall.x, blackViceWall.y, -5);
                                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = FaceGaiaWallGobj.transform;
                                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, newAttachment.Specification.Width / 2, -5);
                                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = FaceGaiaWallGobj.transform.parent.transform;


                                            leftAndRightGaiaMargin = GetLeftLwinAndRightSanJiaoMargin();
                                        }
                                    }
                                }
                                else {
                                    if (FaceGaiaWallGobj != null) {
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(blackViceWall.x, blackViceWall.y, -5);
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = FaceGaiaWallGobj.transform;
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, 10, -5);
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = FaceGaiaWallGobj.transform.parent.transform;

                                        leftAndRightGaiaMargin = GetLeftAndRightSanJiaoMargin();
                                    }
                                }
                            }
                            else {
                                // Point past the end: the L-bay split repeats with the handle
                                // clamped to the end.
                                if (newAttachment.Type == AttachmentType.LBayWindow) {
                                    if (AccurateDrawCreateGObj.current.cur2DDragObj.name == "right") {
                                        if (faceGaiaNexWallGobj != null) {
                                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(blackViceWall1.x, blackViceWall1.y, -5);
                                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = faceGaiaNexWallGobj.transform;
                                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, newAttachment.LWinBSpecification.Width / 2, -5);
                                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = faceGaiaNexWallGobj.transform.parent.transform;
                                            leftAndRightGaiaMargin = GetRighLwinAndRightSanJiaoMargin();
                                        }
                                    }
                                    else {
                                        if (FaceGaiaWallGobj != null) {
                                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(blackViceWall1.x, blackViceWall1.y, -5);
                                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = FaceGaiaWallGobj.transform;
                                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, newAttachment.Specification.Width / 2, -5);
                                            AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = FaceGaiaWallGobj.transform.parent.transform;

                                            leftAndRightGaiaMargin = GetLeftLwinAndRightSanJiaoMargin();
                                        }
                                    }
                                }
                                else {
                                    // Ordinary attachment clamped to the end, with a fixed offset
                                    // of y=10.
                                    if (FaceGaiaWallGobj != null) {
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(blackViceWall1.x, blackViceWall1.y, -5);
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = FaceGaiaWallGobj.transform;
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur2DDragObj.transform.localPosition.x, 10, -5);
                                        AccurateDrawCreateGObj.current.cur2DDragObj.transform.parent = FaceGaiaWallGobj.transform.parent.transform;

                                        leftAndRightGaiaMargin = GetLeftAndRightSanJiaoMargin();
                                    }
                                }
                            }
                        }
                    }
                    // An L-bay window is resized through its child pieces, not its own widget, and
                    // its position is not recentered. Ordinary attachments take the same
                    // recentering as the other branches.
                    if (newAttachment.Type == AttachmentType.LBayWindow) {
                        if (AccurateDrawCreateGObj.current.cur2DDragObj.name == "right") {
                            // The "right" handle sets the height of child "L1" to the margin. The
                            // child must exist and carry a UISprite.
                            ShareMethods.GetSubGameObjectBySubName(curGobj, "L1").GetComponent<UISprite>().GetComponent<UIWidget>().height = Mathf.CeilToInt(leftAndRightGaiaMargin);
                        }
                        else {
                            // Any other handle sets the width of child "L3" to the margin, so each
                            // handle resizes its own piece of the window.
                            ShareMethods.GetSubGameObjectBySubName(curGobj, "L3").GetComponent<UISprite>().GetComponent<UIWidget>().width = Mathf.CeilToInt(leftAndRightGaiaMargin);
                        }
                    }
                    else {
                        // Same recentering as before: the object is placed margin/2 (truncated)
                        // from the left SanJiao toward the right one, then given the full margin
                        // as its width.
                        Vector3 mylPos = AccurateDrawCreateGObj.current.LeftSanJiaoPrefab.transform.localPosition;
                        Vector3 myrPos = AccurateDrawCreateGObj.current.RightSanJiaoPrefab.transform.localPosition;
                        //外层物体--中点设置
                        curGobj.transform.localPosition = Vector3.MoveTowards(mylPos, myrPos, leftAndRightGaiaMargin / 2);
                        curGobj.GetComponent<UISprite>().GetComponent<UIWidget>().width = Mathf.CeilToInt(leftAndRightGaiaMargin);
                        curGobj.transform.Translate(Vector3.up * 0.02f);//跟墙重光
                    }

                }
                #endregion
            }
        }

    }
}
