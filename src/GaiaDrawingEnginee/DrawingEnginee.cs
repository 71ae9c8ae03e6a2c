/*
 * Drives a floor-plan model. A room is started from two points, optionally with an entrance door,
 * grown point by point and closed by CloseRoom, then fitted with doors, windows, L-shaped bay
 * windows, columns, flues, beams, floor marks, comments and arc walls. Most edits run inside
 * SafeCall, which clones the DrawingResult, runs the edit in a TransactionalVariableScope and,
 * after Commit, pushes the clone to the redo/undo manager. Openings and columns split a wall into
 * pieces, and removing them merges collinear pieces back. Length changes reach the room across an
 * opening through per-attachment and per-room flags, which are reset before each such edit.
 */
using GaiaDrawingEnginee.ActionResults;
using GaiaDrawingEnginee.Attachment;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using UnityEngine;
using System.Runtime.Serialization;
using System.IO;

namespace GaiaDrawingEnginee
{
    /// <summary>
    /// 户型绘画引擎接口；
    /// </summary>
    public class DrawingEnginee : IReDoUndoStatus
    {
        #region 写日志API;
        /// <summary>
        /// 写日志;
        /// 调用API的方式;
        /// </summary>
        private Action<string> _WriteAPILog;
        /// <summary>
        /// 写日志;
        /// 方法内部计算写日志;
        /// </summary>
        private Action<string> _WriteCalLog;
        #endregion;
        #region 数据属性;

        /// <summary>
        /// After every committed SafeCall this receives the DrawingResult clone taken before that
        /// edit, and Redo and Undo replace Result with what it hands back. It is assigned only in
        /// InitmRedoUndoManger, which CreateInstance calls, so every instance built through the
        /// factories has one.
        /// </summary>
        private IRedoUndoManager mRedoUndoManager;

        /// <summary>
        /// Holds the data context, rooms, house and current room. Redo, Undo, Wakeup,
        /// WakeupFromStandardXML and the SafeCall callback each replace it as a whole, so callers
        /// should read it again after each call rather than keep an old reference.
        /// </summary>
        public DrawingResult Result { get; private set; }
        #endregion;

        #region 类方法;

        #region 画户型图-开始;
        /// <summary>
        /// 开始方法：
        /// 同时画一个开门洞和一个房间时候，传入from和to必须为门的位置,不能再绘画墙；
        /// </summary>
        /// <param name="from">房间开始点1</param>
        /// <param name="to">房间开始点2</param>
        /// <param name="closingFlagPoints">闭合标志点</param>
        /// <param name="doorSpcification">开门洞,长度,厚度,高度,</param>
        /// <param name="offsetOfLineStartingPoint">门相对于墙起点的偏移量</param>
        /// <param name="heightFromGround">离地高度</param>
        /// <returns>ActionResults.StartDrawingResult</returns>
        public StartDrawingResult Start(Vector3 from, Vector3 to, List<Vector3> closingFlagPoints, Specification3 doorSpcification,
            int offsetOfLineStartingPoint, int heightFromGround, bool mirrorX, bool mirrorZ, Specification3 displayDoorSpcification)
        {
            // The result carries the new room, wall and door back to the caller; SafeCall sets its
            // success flag before the body runs.
            StartDrawingResult result = new StartDrawingResult();
            this.SafeCall(result, () =>
            {
                // Only the very first drawing step may call this: any existing room, closed or
                // not, makes the call fail.
                if (this.Result.Rooms.Count() > 0) { throw new DrawingEngineeException("非法的函数调用，只有画户型图第一步才可以调用这个方法."); }

                // Only x and z are compared, so points that differ only in y count as the same
                // spot: (100,0,0) and (100,5,0) are rejected.
                if (from.x == to.x && from.z == to.z) { throw new DrawingEngineeException("开始点和结束点，不能是同一个点"); }

                // A new house is set on the data context before the room, points and wall are
                // created, so everything built below belongs to it.
                GaiaHouse house = new GaiaHouse();
                this.Result.DataContext.SetHouse(house);
                // The closing flag points are stored with the room when it is created.
                GaiaRoom room = GaiaRoom.CreateRoom(this.Result.DataContext, closingFlagPoints);
                GaiaPoint fp = GaiaPoint.CreatePoint(this.Result.DataContext, from);
                GaiaPoint tp = GaiaPoint.CreatePoint(this.Result.DataContext, to);
                GaiaWall wall = GaiaWall.CreateWall(fp, tp);
                // The first wall is the door opening itself, so its display distance is the door
                // length times ten: a door of length 90 gives a wall display of 900.
                wall.setWallDisplayDistance(doorSpcification.Length * 10, false);
                // The door is built from both the real and the display specification, the mirror
                // flags and the caller's height from ground.
                DoubleFaceAttachment attackmrnt = DoubleFaceAttachment.CreateAttachment(wall.DataContext, AttachmentType.Door, doorSpcification,
                    heightFromGround, true, mirrorX, mirrorZ, displayDoorSpcification);
                // The room records this door as its entrance before the door is placed on the
                // wall.
                room.SetEntrance(attackmrnt);
                // The door sits on the wall's face side, and its position is measured from the
                // wall's starting point by offsetOfLineStartingPoint.
                attackmrnt.AttachToFaceWall(wall, offsetOfLineStartingPoint);
                wall.AddToRoom(room);
                // The first point is what CloseRoom later joins back to, and it is also where the
                // closing-point suggestions start from.
                room.SetFirstPoint(fp);
                result.AffactedRoom = room;
                result.AffactedWall = wall;
                result.AffatedDoor = attackmrnt;
                // Setting the current room is what allows AddPointToRoom and CloseRoom next,
                // because both reject calls while no current room exists.
                this.Result.SetCurrentRoom(room);
            }
            );
            return result;
        }

        /// <summary>
        /// 开始方法：
        /// 用两个点画第一堵墙并创建房间；
        /// </summary>
        /// <param name="from">开始点</param>
        /// <param name="to">开始点2</param>
        /// <param name="closingFlagPoints">闭合标志点</param>
        /// <returns>ActionResults.StartDrawingResult</returns>

        public StartDrawingResult Start(Vector3 from, Vector3 to, List<Vector3> closingFlagPoints)
        {
            StartDrawingResult result = new StartDrawingResult();
            GaiaPoint gpA = new GaiaPoint() { HasRender = true };
            GaiaPoint gpAclone = gpA.Clone();
            // Applies the same first-step checks and room creation as the door variant above, but
            // the first wall carries no door and gets no display distance.
            this.SafeCall(result, () =>
            {
                if (this.Result.Rooms.Count() > 0) { throw new DrawingEngineeException("非法的函数调用，只有画户型图第一步才可以调用这个方法."); }

                if (from.x == to.x && from.z == to.z) { throw new DrawingEngineeException("开始点和结束点，不能是同一个点"); }

                GaiaHouse house = new GaiaHouse();
                this.Result.DataContext.SetHouse(house);
                GaiaRoom room = GaiaRoom.CreateRoom(this.Result.DataContext, closingFlagPoints);
                GaiaPoint fp = GaiaPoint.CreatePoint(this.Result.DataContext, from);
                GaiaPoint tp = GaiaPoint.CreatePoint(this.Result.DataContext, to);
                GaiaWall wall = GaiaWall.CreateWall(fp, tp);
                wall.AddToRoom(room);

                room.SetFirstPoint(fp);
                result.AffactedRoom = room;
                result.AffactedWall = wall;
                this.Result.SetCurrentRoom(room);
            }
            );
            return result;
        }

        /// <summary>
        /// Removes every wall column and flue mark in the data context and leaves beams and other
        /// wall marks. It runs through SafeCall, so the removal is recorded as one undo step.
        /// </summary>
        public CommonActionResult EnterDecorationChangeWallColumnAndflue()
        {

            CommonActionResult result = new CommonActionResult();
            this.SafeCall(result, () =>
            {
                var wallMarks = Result.DataContext.GetWallMarks();
                // Walking from the last index down keeps the unvisited indices valid if deleting a
                // mark shrinks this list.
                for (int i = wallMarks.Count - 1; i >= 0; i--)
                {
                    var mark = wallMarks[i];
                    if (mark.WallMarkType == WallMarkType.WallColumn || mark.WallMarkType == WallMarkType.Flue)
                    {
                        mark.Delete();
                    }
                }

            });
            return result;
        }
        #endregion

        /// <summary>
        /// Passes the height straight to the house inside SafeCall, so the change becomes one undo
        /// step.
        /// </summary>
        public CommonActionResult SetHouseHeigt(int height)
        {
            CommonActionResult result = new CommonActionResult();
            this.SafeCall(result, () =>
            {
                Result.House.SetHeight(height);
            });

            return result;
        }

        #region 画户型图-房间:添加点,添加墙.
        /// <summary>
        /// 在房间添加一个点
        /// 如果新点在上一堵墙的延长线上则延长该墙,否则从fromPoint到新点添加一堵墙;
        /// </summary>
        /// <param name="room">房间</param>
        /// <param name="fromPoint">线开始点</param>
        /// <param name="pointF">线结束点</param>
        /// <returns></returns>
        public AddPointToLineActionResult AddPointToRoom(GaiaRoom room, GaiaPoint fromPoint, Vector3 pointF)
        {
            // This log line is written before SafeCall runs, so it appears even when the call then
            // fails.
            WriteLogContext.WriteLog("add point to room");
            AddPointToLineActionResult result = new AddPointToLineActionResult();
            this.SafeCall(result, () =>
            {
                //整平点和拐角;
                pointF = Vector3Extensions.CalibrationVector3(fromPoint.ToVector3(), pointF);
                // The API log records the call as replayable script text that looks the room and
                // point up again by GUID. The point written is the calibrated value, because
                // calibration has already run.
                if (this.IsCallingLogRequired)
                {
                    StringBuilder sbd = new StringBuilder();
                    sbd.AppendLine(" var room =objDrawingEnginee.Result.DataContext.GetRoom(\"" + room.GUID + "\");");
                    sbd.AppendLine(" var fromPoint = objDrawingEnginee.Result.DataContext.GetPoint(\"" + fromPoint.GUID + "\");");
                    sbd.AppendLine(" var pointF = new PointF(" + pointF.x.ToString() + "f," + pointF.y.ToString() + "f);");
                    sbd.AppendLine("objDrawingEnginee.AddPointToRoom(room,fromPoint,pointF);");
                    this.WriteAPILog(sbd.ToString());
                }
                // fromPoint must belong to the room argument, while the two checks after it look
                // at Result.CurrentRoom; the checks agree only when room is the current room.
                if (!room.GetPoints().Contains(fromPoint))
                {
                    throw new DrawingEngineeException("Point不属于这个房间.");
                }
                if (this.Result.CurrentRoom == null)
                {
                    throw new DrawingEngineeException("必须先调用start process方法");
                }
                if (this.Result.CurrentRoom.IsClosed)
                {
                    throw new DrawingEngineeException("当前area已闭合.");
                }

                // Each existing wall rejects the new segment in three cases: the segment crosses
                // it, the new point lies on it, or its starting point lies on the new segment.
                // With a wall from (0,0) to (100,0), a new point at (50,0) fails the second test.
                room.GetWalls().ForEach(_line =>
                {//不能交叉,重叠和延长线相交不能交叉;
                    if (Vector3Extensions.CheckLineIntersection(_line.StartingPoint.ToVector3(), _line.EndingPoint.ToVector3(), fromPoint.ToVector3(), pointF))
                        throw new DrawingEngineeException("Point 出现交叉");
                    if (Vector3Extensions.CheckPointInSegment(_line.StartingPoint.ToVector3(), _line.EndingPoint.ToVector3(), pointF))
                        throw new DrawingEngineeException("Point 出现交叉");
                    if (Vector3Extensions.CheckPointInSegment(fromPoint.ToVector3(), pointF, _line.StartingPoint.ToVector3()))
                        throw new DrawingEngineeException("Point 出现交叉");
                });
                //以下为设置选择墙可否延长的逻辑；
                GaiaWall lastWall = fromPoint.GetEndPointWall();
                // If the wall ending at fromPoint carries no door or window and the new point is
                // collinear with it in the x-z plane, that wall is lengthened instead of adding a
                // wall. Last wall (0,0)→(100,0) with new point (150,0) moves its end to (150,0)
                // and adds no point.
                if (lastWall.GetDoubleFaceAttachments().Count == 0 &&
                    Vector3Extensions.
                        ThreePointInLine(lastWall.StartingPoint.ToVector2(), lastWall.EndingPoint.ToVector2(), new Vector2(pointF.x, pointF.z))) //延长线上面的线才可以突变方向；
                {
                    // Moving the end changes the wall, so walls of other rooms that face it are
                    // checked again for openings to mirror onto it.
                    lastWall.EndingPoint.MoveTo(pointF);
                    CheckExistingDoubleFaceAttachmentsCanAdditionalWall(lastWall);
                }
                else
                {
                    // The new point is inserted right after fromPoint in the data context's point
                    // order, so the point order follows the drawing order.
                    GaiaPoint newPoint = GaiaPoint.CreatePoint(this.Result.DataContext, pointF);
                    GaiaWall newWall = GaiaWall.CreateWall(fromPoint, newPoint);
                    newWall.AddToRoom(room);
                    this.Result.DataContext.InsertPoint(fromPoint, newPoint);
                    CheckExistingDoubleFaceAttachmentsCanAdditionalWall(newWall);
                }

                // Suggestions are computed from the current room's first point to the newly added
                // point, together with whether the walls so far run anticlockwise.
                SuggestionClosingPointManager manager =
                    new SuggestionClosingPointManager(this.Result.DataContext, this.Result.CurrentRoom, this.Result.CurrentRoom.FirstProint.ToVector3(), pointF);
                var isAntiClockwise = false;
                result.SuggestionClosingPoints = manager.GetSuggestionPoints(room.GetWalls(), out isAntiClockwise);
                result.isAntiClockwise = isAntiClockwise;
                this.Result.SetCurrentRoom(room);
            }
            );
            return result;
        }
        //其他房间平行墙上的门窗如果对着新墙,在新墙上分割出门窗所在的墙；
        private void CheckExistingDoubleFaceAttachmentsCanAdditionalWall(GaiaWall wall)
        {
            // FindMaxWidth works out a value from every attachment in the data context, and
            // FindingParallelWallsManager uses it as the search distance for walls that run
            // parallel to the changed one.
            int maxAttachmentLength =GaiaDrawingEnginee.FindDoubleFaceAttachmentMaxWidth.FindMaxWidth(this.Result.DataContext.GetDoubleFaceAttachments());
            var parrallelWall = FindingParallelWallsManager.FindWalls(wall, maxAttachmentLength, this.Result.DataContext.GetRooms());
            // Every attachment on each wall returned is considered; an attachment only ever gets a
            // new wall on its side that is still empty.
            foreach (var _w in parrallelWall)
            {
                  foreach(var _att in  _w.GetDoubleFaceAttachments())
                {                 
                    // Windows, bay windows and French windows are matched when their back side is
                    // free; doors and passes are matched when their face side is free. Any other
                    // type is left alone.
                    if (_att.Type == AttachmentType.Window || _att.Type == AttachmentType.BayWindow || _att.Type == AttachmentType.FrenchWindow)
                    {
                        if (_att.AttachedWallBackGUID == null)
                        {
                            
                            // The opening's reference point is found by walking along the parallel
                            // wall from its start by the face offset, then dropping a
                            // perpendicular onto the changed wall's line.
                            VerticalResult verticalResult = Vector3Extensions.GetVerticalResult(Vector3.MoveTowards(_w.StartingPoint.ToVector3(), _w.EndingPoint.ToVector3(), _att.OffsetOfFaceWallLineStartingPoint), wall.StartingPoint.ToVector3(), wall.EndingPoint.ToVector3());

                            // The perpendicular distance must not exceed the attachment's Width.
                            // With Width 24, a wall 20 away takes the opening and a wall 30 away
                            // does not.
                            if (verticalResult.HasFoundPerpendicular && verticalResult.Distance <= _att.Specification.Width)
                            {
                                // The foot must lie more than half the opening length from both
                                // ends of the wall. On a wall 300 long with length 90, a foot at
                                // 100 passes because 100 and 200 both exceed 45, and a foot at 40
                                // fails. Length/2 is integer division, so 91 gives 45.
                                if (Vector3.Distance(verticalResult.VerticalPoint, wall.EndingPoint.ToVector3()) > _att.Specification.Length / 2 && Vector3.Distance(verticalResult.VerticalPoint, wall.StartingPoint.ToVector3()) > _att.Specification.Length / 2)
                                {
                                    // Two points at the foot plus and minus half the length are
                                    // inserted after the wall's start one after the other, giving
                                    // the point order start, newFromPoint, newToPoint, end.
                                    var newFromPoint = GaiaPoint.CreatePoint(this.Result.DataContext, Vector3.MoveTowards(verticalResult.VerticalPoint, wall.StartingPoint.ToVector3(), _att.Specification.Length / 2));
                                    this.Result.DataContext.InsertPoint(wall.StartingPoint, newFromPoint);

                                    var newToPoint = GaiaPoint.CreatePoint(this.Result.DataContext, Vector3.MoveTowards(verticalResult.VerticalPoint, wall.EndingPoint.ToVector3(), _att.Specification.Length / 2));
                                    this.Result.DataContext.InsertPoint(newFromPoint, newToPoint);


                                    // The leading piece is inserted after the wall that comes
                                    // before this one. Its display distance is floor(length × 10),
                                    // so a piece 12.34 long shows 123.
                                    var newStartWall = GaiaWall.CreateWall(wall.StartingPoint, newFromPoint);
                                    newStartWall.AddToRoom(wall.Room);
                                    newStartWall.setWallDisplayDistance(Mathf.FloorToInt(Vector3.Distance(wall.StartingPoint.ToVector3(), newFromPoint.ToVector3()) * 10), false);
                                    this.Result.DataContext.InsertWall(wall.GetLastWall(), newStartWall);

                                    // The middle piece, exactly as long as the opening, is
                                    // inserted after the leading piece.
                                    var newWall = GaiaWall.CreateWall(newFromPoint, newToPoint);
                                    newWall.AddToRoom(wall.Room);
                                    newWall.setWallDisplayDistance(Mathf.FloorToInt(Vector3.Distance(newFromPoint.ToVector3(), newToPoint.ToVector3()) * 10), false);
                                    this.Result.DataContext.InsertWall(newStartWall, newWall);

                                    // The original wall becomes the trailing piece by having its
                                    // start moved to newToPoint, so the wall object and anything
                                    // that refers to it survive.
                                    wall.ChangeWallStartingPoint(newToPoint);

                                    // The opening is centred on the middle piece; the cast
                                    // truncates, so a piece 90.8 long gives an offset of 45.
                                    float center = newWall.GetWallRealDistance() / 2f;
                                    _att.AttachToBackWall(newWall, (int)center);
                                }
                            }
                        }
                    }
                    else if (_att.Type == AttachmentType.Door || _att.Type == AttachmentType.Pass)
                    {
                        // Doors and passes repeat the window branch with the sides swapped: the
                        // reference point uses the back offset, and the new wall becomes the face
                        // side.
                        if (_att.AttachedWallFaceGUID == null)
                        {
                            VerticalResult verticalResult = Vector3Extensions.GetVerticalResult(Vector3.MoveTowards(_w.StartingPoint.ToVector3(), _w.EndingPoint.ToVector3(), _att.OffsetOfBackWallLineStartingPoint), wall.StartingPoint.ToVector3(), wall.EndingPoint.ToVector3());

                            if (verticalResult.HasFoundPerpendicular && verticalResult.Distance <= _att.Specification.Width)
                            {
                                if (Vector3.Distance(verticalResult.VerticalPoint, wall.EndingPoint.ToVector3()) > _att.Specification.Length / 2 && Vector3.Distance(verticalResult.VerticalPoint, wall.StartingPoint.ToVector3()) > _att.Specification.Length / 2)
                                {
                                    var newFromPoint = GaiaPoint.CreatePoint(this.Result.DataContext, Vector3.MoveTowards(verticalResult.VerticalPoint, wall.StartingPoint.ToVector3(), _att.Specification.Length / 2));
                                    this.Result.DataContext.InsertPoint(wall.StartingPoint, newFromPoint);

                                    var newToPoint = GaiaPoint.CreatePoint(this.Result.DataContext, Vector3.MoveTowards(verticalResult.VerticalPoint, wall.EndingPoint.ToVector3(), _att.Specification.Length / 2));
                                    this.Result.DataContext.InsertPoint(newFromPoint, newToPoint);


                                    // As in the window branch above, the new walls here are
                                    // created and passed to InsertWall.
                                    var newStartWall = GaiaWall.CreateWall(wall.StartingPoint, newFromPoint);
                                    newStartWall.AddToRoom(wall.Room);
                                    newStartWall.setWallDisplayDistance(Mathf.FloorToInt(Vector3.Distance(wall.StartingPoint.ToVector3(), newFromPoint.ToVector3()) * 10), false);
                                    this.Result.DataContext.InsertWall(wall.GetLastWall(), newStartWall);

                                    var newWall = GaiaWall.CreateWall(newFromPoint, newToPoint);
                                    newWall.AddToRoom(wall.Room);
                                    newWall.setWallDisplayDistance(Mathf.FloorToInt(Vector3.Distance(newFromPoint.ToVector3(), newToPoint.ToVector3()) * 10), false);
                                    this.Result.DataContext.InsertWall(newStartWall, newWall);
                                    wall.ChangeWallStartingPoint(newToPoint);

                                    float center = newWall.GetWallRealDistance() / 2f;
                                    // The door is attached on the face side here, where the window
                                    // branch above attaches to the back side.
                                    _att.AttachToFaceWall(newWall, (int)center);
                                }
                            }
                        }
                    }
                }
            }

        }
        #endregion


        public CommonActionResult DeleteRoom(GaiaRoom room)
        {
            // Floor marks and wall marks are removed before the points, walls and openings, and
            // the room object itself is deleted last.
            CommonActionResult result = new CommonActionResult();
            this.SafeCall(result, () =>
            {
                //删除房间上的地面标记,墙面标记,点,墙和门窗;
                room.DeleteAllFloorMark();
                room.DeleteAllWallMark();
                room.DeleteAllPointAndLineAndDoubleFace();
                room.Delete();
                //重置当前房间;
                var curRooms = this.Result.DataContext.GetRooms();
                // The last room in the list becomes current. When no rooms remain, CurrentRoom
                // keeps its previous value.
                if (curRooms.Count > 0) this.Result.SetCurrentRoom(curRooms[curRooms.Count - 1]);

            }
                );
            return result;
        }
        public CommonActionResult CloseRoom(GaiaRoom room, GaiaPoint fromPoint, Vector3 pointF)
        {
            // Adds the final drawn point the same way AddPointToRoom does, then adds a last wall
            // from that point back to the room's first point, and marks the room closed.
            CommonActionResult result = new CommonActionResult();
            this.SafeCall(result, () =>
            {
                // The logged script text is built the same way as in AddPointToRoom.
                if (this.IsCallingLogRequired)
                {
                    StringBuilder sbd = new StringBuilder();
                    sbd.AppendLine(" var room =objDrawingEnginee.Result.DataContext.GetRoom(\"" + room.GUID + "\");");
                    sbd.AppendLine(" var fromPoint = objDrawingEnginee.Result.DataContext.GetPoint(\"" + fromPoint.GUID + "\");");
                    sbd.AppendLine(" var pointF = new PointF(" + pointF.x.ToString() + "f," + pointF.y.ToString() + "f);");
                    sbd.AppendLine("objDrawingEnginee.AddPointToRoom(room,fromPoint,pointF);");
                    this.WriteAPILog(sbd.ToString());
                }
                if (!room.GetPoints().Contains(fromPoint))
                {
                    throw new DrawingEngineeException("Point不属于这个房间.");
                }
                if (this.Result.CurrentRoom == null)
                {
                    throw new DrawingEngineeException("必须先调用start process方法");
                }
                if (this.Result.CurrentRoom.IsClosed)
                {
                    throw new DrawingEngineeException("当前area已闭合.");
                }

                // Only the crossing test is applied to the new segment here, without the two
                // on-segment tests that AddPointToRoom adds.
                room.GetWalls().ForEach(_line =>
                {//不能交叉,重叠和延长线相交不能交叉;
                    if (Vector3Extensions.CheckLineIntersection(_line.StartingPoint.ToVector3(), _line.EndingPoint.ToVector3(), fromPoint.ToVector3(), pointF))
                        throw new DrawingEngineeException("Point 出现交叉.");
                });
                // Holds the point the closing wall will start from: either the moved end of a
                // lengthened wall or the newly created point.
                GaiaPoint newGaiaPoint = null;
                //以下为设置选择墙可否延长的逻辑；
                GaiaWall lastWall = fromPoint.GetEndPointWall();
                if (lastWall.GetDoubleFaceAttachments().Count == 0 &&
                    Vector3Extensions.
                        ThreePointInLine(lastWall.StartingPoint.ToVector2(), lastWall.EndingPoint.ToVector2(), new Vector2(pointF.x, pointF.z))) //延长线上面的线才可以突变方向；
                {
                    lastWall.EndingPoint.MoveTo(pointF);
                    CheckExistingDoubleFaceAttachmentsCanAdditionalWall(lastWall);
                    newGaiaPoint = lastWall.EndingPoint;
                }
                else
                {
                    newGaiaPoint = GaiaPoint.CreatePoint(this.Result.DataContext, pointF);
                    GaiaWall newWall = GaiaWall.CreateWall(fromPoint, newGaiaPoint);
                    newWall.AddToRoom(room);
                    this.Result.DataContext.InsertPoint(fromPoint, newGaiaPoint);
                    CheckExistingDoubleFaceAttachmentsCanAdditionalWall(newWall);
                }
                //开始的点;
                Vector3 closingPoint = room.FirstProint.ToVector3();
                // The wall list now includes the wall just added, and the segment from
                // newGaiaPoint back to the first point must cross none of them.
                var lines = room.GetWalls();
                lines.ForEach(_line =>
                {//不能交叉,重叠和延长线相交不能交叉;
                    if (Vector3Extensions.CheckLineIntersection(_line.StartingPoint.ToVector3(), _line.EndingPoint.ToVector3(), newGaiaPoint.ToVector3(), closingPoint))
                        throw new DrawingEngineeException("Point 出现交叉.");
                });

                Vector3 firstPointVector3 = room.FirstProint.ToVector3();


                lines.ForEach(_line =>
                {//不能交叉,重叠和延长线相交不能交叉;
                    if (Vector3Extensions.CheckLineIntersection(_line.StartingPoint.ToVector3(), _line.EndingPoint.ToVector3(), closingPoint, firstPointVector3))
                        throw new DrawingEngineeException("Point 出现交叉.");
                });
                //最后一根线；
                GaiaWall newFinalWall = GaiaWall.CreateWall(newGaiaPoint, room.FirstProint);
                // The closing wall joins the room and is checked for facing openings, and then the
                // room is marked closed. From then on AddPointToRoom and CloseRoom reject calls
                // for it, while CreateNewRoom and TransformationCreateNewRoom require it.
                newFinalWall.AddToRoom(room);
                CheckExistingDoubleFaceAttachmentsCanAdditionalWall(newFinalWall);
                room.SetClosed();
                this.Result.SetCurrentRoom(room);
            });
            return result;
        }


        /// <summary>
        /// Clears the face and back need-change flags on every opening and the size-changed and
        /// refresh flags on every room, so one edit's flags do not carry into the next.
        /// SetWallDistance, the opening and L-window specification updates, UpdateWallMark,
        /// UpdateArcWall and DeleteArcWall call it outside SafeCall, before the snapshot is cloned;
        /// setRoomPointByChangedGaiaWalls and getRefreshRoomGUIDs read these flags afterwards.
        /// </summary>
        private void SetAllAttachmentRoomNeedChangeAndAllRoomIsChanged()
        {
            foreach (var _a in Result.DataContext.GetDoubleFaceAttachments())
            {
                // Null entries in either list are skipped rather than failing the reset.
                if (_a != null)
                {
                    _a.backRoomNeedChange = false;
                    _a.faceRoomNeedChange = false;
                }
            }
            foreach (var _r in Result.DataContext.GetRooms())
            {
                if (_r != null)
                {
                    _r.roomWallIsChangedSize = false;
                    _r.roomRefresh = false;
                }
            }
        }
        /// <summary>
        /// 调整墙线通用方法
        /// </summary>
        /// <param name="room">所属房间</param>
        /// <param name="wall">调整的墙</param>
        /// <param name="distance">长度 米</param>
        /// <param name="displayDistance">显示长度 CM</param>
        /// <param name="translationRoom">是否需要平移房间 </param>
        private void ChangedDoubleFaceAttachmentOrWallMarkSetWallSize(GaiaRoom room, GaiaWall wall, int distance, int displayDistance, bool translationRoom, bool isUserSet)
        {
            // Resizes one wall through SetWallDistanceManager, then refits what depends on the
            // walls it changed and spreads the change across openings. isUserSet is passed on to
            // the manager.
            SetWallDistanceManager manager = new SetWallDistanceManager(room, wall, distance, displayDistance);


            manager.SetWallDistance_Version2(out List<GaiaWall> changedGaiaWalls, isUserSet);
            // When the whole room has just been moved, every wall of the room counts as changed,
            // and each one records room-change status on its openings so the spread can reach
            // rooms further away.
            if (translationRoom)
            {
                changedGaiaWalls = room.GetWalls();
                foreach (GaiaWall _cWall in changedGaiaWalls)
                {
                    _cWall.setWallDoubleFaceChangeRoomStatus();
                }
            }
            // Openings, wall marks and floor marks are refitted before
            // setRoomPointByChangedGaiaWalls moves neighbouring rooms. That method calls back into
            // this one with translationRoom true, and the chain stops once the rooms it reaches
            // report roomWallIsChangedSize or no opening is flagged.
            if (changedGaiaWalls != null && changedGaiaWalls.Count > 0)
            {
                //房间内重画依赖墙
                room.changeAllDoubleFaceAttachmentByChangedWall(changedGaiaWalls);
                room.moveAllWallMarkByChangedWall(changedGaiaWalls);
                room.moveAllFloorMark();
                this.setRoomPointByChangedGaiaWalls(changedGaiaWalls);
            }
        }
        //门窗另一面的房间需要联动时，平移该房间的点并调整墙长；
        private void setRoomPointByChangedGaiaWalls(List<GaiaWall> changedGaiaWalls)
        {
            // For each opening on a changed wall, the room on the flagged side is shifted to line
            // up with the opening, and its wall is resized to the opening's length with a display
            // of ten times that length.
            foreach (var _gWall in changedGaiaWalls)
            {
                foreach (var _doubleFace in _gWall.GetDoubleFaceAttachments())
                {
                    // The face side is tried first, and else-if means each opening moves at most
                    // one neighbouring room per pass.
                    if (_doubleFace.faceRoomNeedChange && _doubleFace.AttachedWallFaceGUID != null)
                    {
                        GaiaWall _fWall = this.Result.DataContext.GetWall(_doubleFace.AttachedWallFaceGUID);
                        // A wall that cannot be found, or one without a room, is skipped.
                        if (_fWall != null && _fWall.Room != null)
                        {
                            // A room already flagged as resized is not moved again, which also
                            // guards the mutual recursion with
                            // ChangedDoubleFaceAttachmentOrWallMarkSetWallSize.
                            if (!_fWall.Room.roomWallIsChangedSize)
                            {
                                this.translationRoomPointByAttachment(_fWall, _doubleFace, true);
                                this.ChangedDoubleFaceAttachmentOrWallMarkSetWallSize(_fWall.Room, _fWall, _doubleFace.Specification.Length, _doubleFace.Specification.Length * 10, true, true);
                            }
                        }
                    }
                    else
                    if (_doubleFace.backRoomNeedChange && _doubleFace.AttachedWallBackGUID != null)
                    {
                        GaiaWall _bWall = this.Result.DataContext.GetWall(_doubleFace.AttachedWallBackGUID);
                        if (_bWall != null && _bWall.Room != null)
                        {
                            if (!_bWall.Room.roomWallIsChangedSize)
                            {
                                this.translationRoomPointByAttachment(_bWall, _doubleFace, false);
                                this.ChangedDoubleFaceAttachmentOrWallMarkSetWallSize(_bWall.Room, _bWall, _doubleFace.Specification.Length, _doubleFace.Specification.Length * 10, true, true);
                            }
                        }
                    }
                }
            }
        }
        //需要刷新的房间
        private List<string> getRefreshRoomGUIDs ()
        {
            // Collects the GUIDs of rooms whose roomRefresh flag is set, in Result.Rooms order, so
            // callers know which rooms to redraw. The list is empty when nothing was flagged.
            List<string> refreshRoomGUIDs = new List<string>();                        
            foreach (var _item in this.Result.Rooms)
            {
                if (_item.roomRefresh)
                {
                    refreshRoomGUIDs.Add(_item.GUID);
                }
            }
            return refreshRoomGUIDs;
        }

            //平移房间点位置
        private void translationRoomPointByAttachment(GaiaWall wall, DoubleFaceAttachment attachment, bool isFaceWall)
        {
            // Moves every point of wall's room in two passes. The first pass places the wall's
            // centre opposite the centre of the opening's other wall, and the second slides the
            // room along the wall so the opening sits in the middle of it.
            Vector3 wallCenter = wall.GetWallCenterPoint();
            GaiaWall otherWall = null;
            // isFaceWall means wall holds the opening's face side, so its partner is looked up by
            // the back GUID, and the reverse otherwise.
            if (isFaceWall)
            {
                //另一面墙               
                otherWall = this.Result.DataContext.GetWall(attachment.AttachedWallBackGUID);
            }
            else
            {
                //内墙
                otherWall = this.Result.DataContext.GetWall(attachment.AttachedWallFaceGUID);
            }
            bool disFace = false;
            Vector2 newLocation = new Vector2(0, 0);
            // Centres within 1 of each other in x, or in z, are treated as straight across: the
            // target is the partner's centre pushed Width away from wall's centre. Partner
            // (0,0,0), wall centre (0,0,50) and Width 24 give (0,0,-24); if that lies inside the
            // partner's room, it flips to (0,0,24).
            if (Mathf.Abs(wall.GetWallCenterPoint().x - otherWall.GetWallCenterPoint().x) < 1 || Mathf.Abs(wall.GetWallCenterPoint().z - otherWall.GetWallCenterPoint().z) < 1)
            {
                Vector3 worldCenterOther = otherWall.GetWallCenterPoint();
                Vector3 dismovwVector3 = Vector3.MoveTowards(worldCenterOther, wallCenter, -(float)attachment.Specification.Width);
                //移出去后在另一个房间之内的话反向移动；
                if (otherWall.Room.CheckPointInRoom(dismovwVector3))
                {
                    dismovwVector3 = Vector3.MoveTowards(worldCenterOther, wallCenter, (float)attachment.Specification.Width);
                    newLocation = new Vector2(dismovwVector3.x, dismovwVector3.z);
                }
                else
                {
                    newLocation = new Vector2(dismovwVector3.x, dismovwVector3.z);
                }
            }
            else
            {
                // Otherwise the target is the foot of the perpendicular from the partner's centre
                // onto wall's extended line.
                newLocation = Vector3Extensions.GetVerticalIntersectionPointExtensionCord(wall.StartingPoint.ToVector2(), wall.EndingPoint.ToVector2(), new Vector2(otherWall.GetWallCenterPoint().x, otherWall.GetWallCenterPoint().z), out disFace);
            }
            // The shift keeps the wall centre's own y, so only x and z move. Centre (10,0,50) with
            // target (0,24) gives (10,0,26), and every point then moves by (-10,0,-26).
            Vector3 newV3 = (wallCenter - new Vector3(newLocation.x, wallCenter.y, newLocation.y));

            // The same list of points is moved twice, and the second shift is computed from wall's
            // endpoints after the first move.
            var _points = wall.Room.GetPoints();
            foreach (var _1 in _points)
            {
                Vector3 new1 = _1.ToVector3() - newV3;
                _1.MoveTo(new1);
            }
            //门窗在墙上居中；
            newV3 = (wall.StartingPoint.ToVector3() - Vector3.MoveTowards(wall.StartingPoint.ToVector3(), wall.EndingPoint.ToVector3(), (wall.GetWallRealDistance() - attachment.Specification.Length) / 2f));
            // In the second pass every point moves along the wall towards its end by (real length
            // − opening length)/2; a wall 200 long with an opening of 90 shifts by 55.
            foreach (var _1 in _points)
            {
                Vector3 _1_ = _1.ToVector3() - newV3;
                _1.MoveTo(_1_);
            }
        }
        public SetWallDistanceActionResult SetWallDistance(GaiaRoom room, GaiaWall wall, int distance, int displayDistance)
        {
            // Flags are reset outside SafeCall, before the snapshot is cloned.
            this.SetAllAttachmentRoomNeedChangeAndAllRoomIsChanged();
            SetWallDistanceActionResult result = new SetWallDistanceActionResult();
            this.SafeCall(result, () =>
            {
                // The logged script records room, wall and distance but not displayDistance.
                if (this.IsCallingLogRequired)
                {
                    StringBuilder sbd = new StringBuilder();
                    sbd.AppendLine(" var room =objDrawingEnginee.Result.DataContext.GetRoom(\"" + room.GUID + "\");");
                    sbd.AppendLine(" var wall = objDrawingEnginee.Result.DataContext.GetWall(\"" + wall.GUID + "\");");
                    sbd.AppendLine("var distance = " + distance.ToString() + ";");
                    sbd.AppendLine("objDrawingEnginee.SetWallDistance(room,wall,distance);");
                    this.WriteAPILog(sbd.ToString());
                }
                // The wall must be found in room's wall list, or the call fails before anything is
                // resized.
                if (!room.GetWalls().Exists(t => t == wall))
                {
                    throw new DrawingEngineeException("墙不属于这个房间.");
                }
                SetWallDistanceManager manager = new SetWallDistanceManager(room, wall, distance, displayDistance);
                manager.SetWallDistance_Version2(out List<GaiaWall> changedGaiaWalls, true);
                // Only walls the manager reports as changed drive the refitting; when it reports
                // none, openings, marks and neighbouring rooms are left as they are.
                if (changedGaiaWalls != null && changedGaiaWalls.Count > 0)
                {
                    //房间内重画依赖墙
                    room.changeAllDoubleFaceAttachmentByChangedWall(changedGaiaWalls);
                    room.moveAllWallMarkByChangedWall(changedGaiaWalls);
                    room.moveAllFloorMark();
                    //刷新房间点
                    this.setRoomPointByChangedGaiaWalls(changedGaiaWalls);
                }
                // NextWall lets the caller move on to the following wall. AreAllWallsDistancesSet
                // is true once every wall has a MeasureDistance, and also when the room has no
                // walls.
                result.NextWall = room.GetNextWall(wall);
                result.AreAllWallsDistancesSet = !room.GetWalls().Exists(t => !t.MeasureDistance.HasValue);
                // Rooms flagged for refresh, including neighbours moved through openings, get
                // their beam widths recomputed.
                result.refreshRoomGUIDs = this.getRefreshRoomGUIDs();
                //刷新墙柱的逻辑
                foreach (var _item in result.refreshRoomGUIDs)
                {
                    var tmpRoom = this.Result.DataContext.GetRoom(_item);
                    tmpRoom.setRoomAllWallBeamWidth();
                }
                this.Result.SetCurrentRoom(room);

            });
            return result;
        }
        //拖动设置起止点
        public CommonActionResult DragWallEndSetPoint(GaiaPoint startPoint, GaiaPoint endPoint, Vector2 _newStartV2, Vector2 _newEndV2)
        {
            // Moves both points to the given plan positions with y set to 0, so the 2D y component
            // becomes world z. Nothing here tests legality; CheckDragWallMovingPositionIsLegal
            // does that separately.
            CommonActionResult result = new CommonActionResult();
            this.SafeCall(result, () =>
            {
                startPoint.MoveTo(new Vector3(_newStartV2.x, 0, _newStartV2.y));
                endPoint.MoveTo(new Vector3(_newEndV2.x, 0, _newEndV2.y));
            }
            );
            return result;
        }
        /// <summary>
        /// 检查墙体拖动改变后是否合法修改
        /// </summary>
        /// <param name="curWall"></param>
        /// <param name="lastWall"></param>
        /// <param name="nextWall"></param>
        /// <param name="minLength"></param>
        /// <param name="fixV3"></param>
        /// <param name="curStartV3"></param>
        /// <param name="curEndV3"></param>
        /// <returns></returns>
        public bool CheckDragWallMovingPositionIsLegal(GaiaWall curWall, GaiaWall lastWall, GaiaWall nextWall, int minLength, Vector3 fixV3, Vector3 curStartV3, Vector3 curEndV3)
        {
            // A read-only test of a wall drag: it changes nothing and returns false at the first
            // rule broken. The moved endpoints are curStartV3 and curEndV3 plus fixV3, read from
            // their x and y components, while the wall points are read from X and Z.
            bool isOK = true;
            Vector2 curStartV2 = new Vector2(curWall.StartingPoint.X, curWall.StartingPoint.Z);
            Vector2 curEndV2 = new Vector2(curWall.EndingPoint.X, curWall.EndingPoint.Z);
            //检查线段长度 lastWall
            if (lastWall != null)
            {
                // lastWall ends at curWall's start. Its new length, from its start to the moved
                // start, must reach minLength, so with minLength 10 a new length of 6 fails.
                Vector2 lastWallStartV2 = new Vector2(lastWall.StartingPoint.X, lastWall.StartingPoint.Z);
                Vector2 lastWallEndV2 = new Vector2(lastWall.EndingPoint.X, lastWall.EndingPoint.Z);
                Vector2 _newStartV2_LastWall = new Vector2(curStartV3.x + fixV3.x, curStartV3.y + fixV3.y);
                if (Vector2.Distance(lastWallStartV2, _newStartV2_LastWall) < minLength)
                {
                    isOK = false;
                }

                if (isOK)
                {
                    // Direction test: v1 runs from lastWall's end back to its start, and v2 runs
                    // from the moved start to that same start. Opposite signs mean the wall would
                    // flip. Wall (0,0)→(0,100) with the moved start at (0,-20) gives y of −1
                    // against +1, so the drag is rejected.
                    Vector3 v1 = lastWallStartV2 - lastWallEndV2;
                    Vector3 v2 = lastWallStartV2 - _newStartV2_LastWall;
                    var newV3 = v1.normalized;
                    var newV3NF = v2.normalized;

                    // Zero x components fall into this first branch, so a vertical pair is judged
                    // by y alone; x components of opposite sign reject at once in the branches
                    // below.
                    if (newV3.x >= 0 && newV3NF.x >= 0)
                    {
                        if (newV3.y > 0 && newV3NF.y < 0)
                        {
                            isOK = false;
                            return isOK;
                        }
                        else if (newV3.y < 0 && newV3NF.y > 0)
                        {
                            isOK = false;
                            return isOK;
                        }
                    }
                    else if (newV3.x <= 0 && newV3NF.x <= 0)
                    {
                        if (newV3.y > 0 && newV3NF.y < 0)
                        {
                            isOK = false;
                            return isOK;
                        }
                        else if (newV3.y < 0 && newV3NF.y > 0)
                        {
                            isOK = false;
                            return isOK;
                        }
                    }
                    else if (newV3.x > 0 && newV3NF.x < 0)
                    {
                        isOK = false;
                        return isOK;
                    }
                    else if (newV3.x < 0 && newV3NF.x > 0)
                    {
                        isOK = false;
                        return isOK;
                    }
                }
            }

            //检查线段长度 nextWall
            if (isOK && nextWall != null)
            {
                Vector2 nextWallStartV2 = new Vector2(nextWall.StartingPoint.X, nextWall.StartingPoint.Z);
                Vector2 nextWallEndV2 = new Vector2(nextWall.EndingPoint.X, nextWall.EndingPoint.Z);
                // nextWall starts at curWall's end, and the moved end must stay at least minLength
                // from nextWall's end.
                Vector2 _newEndV2_Nextwall = new Vector2(curEndV3.x + fixV3.x, curEndV3.y + fixV3.y);

                if (Vector2.Distance(_newEndV2_Nextwall, nextWallEndV2) < minLength)
                {
                    isOK = false;
                }

                if (isOK)
                {
                    // The same flip test for nextWall: v1 runs from its end to its start, and v2
                    // from its end to the moved end. Opposite signs mean the moved end has crossed
                    // beyond nextWall's end.
                    Vector3 v1 = nextWallStartV2 - nextWallEndV2;
                    Vector3 v2 = _newEndV2_Nextwall - nextWallEndV2;
                    var newV3 = v1.normalized;
                    var newV3NF = v2.normalized;

                    if (newV3.x >= 0 && newV3NF.x >= 0)
                    {
                        if (newV3.y > 0 && newV3NF.y < 0)
                        {
                            isOK = false;
                            return isOK;
                        }
                        else if (newV3.y < 0 && newV3NF.y > 0)
                        {
                            isOK = false;
                            return isOK;
                        }
                    }
                    else if (newV3.x <= 0 && newV3NF.x <= 0)
                    {
                        if (newV3.y > 0 && newV3NF.y < 0)
                        {
                            isOK = false;
                            return isOK;
                        }
                        else if (newV3.y < 0 && newV3NF.y > 0)
                        {
                            isOK = false;
                            return isOK;
                        }
                    }
                    else if (newV3.x > 0 && newV3NF.x < 0)
                    {
                        isOK = false;
                        return isOK;
                    }
                    else if (newV3.x < 0 && newV3NF.x > 0)
                    {
                        isOK = false;
                        return isOK;
                    }
                }
            }
            // Once lengths and directions pass, the surroundings are checked, first on the start
            // side and then on the end side. Each side is handled either as a right-angle case or
            // as a clipped case.
            if (isOK)
            {
                /*
                * 查找改变后的线是变长，缩短，还是平移，平移又会有在起点端三墙模型和终点端的三墙模型
                */

                //起点三墙模型
                if (lastWall != null)
                {
                    Vector2 lastWallStartV2 = new Vector2(lastWall.StartingPoint.X, lastWall.StartingPoint.Z);
                    Vector2 _newStartV2_LastWall = new Vector2(curStartV3.x + fixV3.x, curStartV3.y + fixV3.y);

                    // The line from lastWall's start to the moved start picks the case. If its
                    // angle, truncated to an integer, is a multiple of 90, lastWall stays
                    // axis-aligned and the walls are checked as moved; an angle of 180.6 truncates
                    // to 180 and counts.
                    var FA = Vector3Extensions.AnglefromLine(new Vector3(lastWallStartV2.x, 0, lastWallStartV2.y), new Vector3(_newStartV2_LastWall.x, 0, _newStartV2_LastWall.y));
                    if ((int)FA % 90 == 0)
                    {
                        // Segment 1 is lastWall as it would become, segment 2 is the moved
                        // curWall, and segment 4 runs from the moved end to nextWall's end.
                        // Without nextWall, segment 4 collapses to a point and is not tested.
                        Vector2 _newStartV2 = new Vector2(curStartV3.x + fixV3.x, curStartV3.y + fixV3.y);
                        Vector2 _newEndV2 = new Vector2(curEndV3.x + fixV3.x, curEndV3.y + fixV3.y);

                        Vector3 start1 = new Vector3(lastWall.StartingPoint.X, 0, lastWall.StartingPoint.Z);
                        Vector3 end1 = new Vector3(_newStartV2.x, 0, _newStartV2.y);

                        Vector3 start2 = new Vector3(_newStartV2.x, 0, _newStartV2.y);
                        Vector3 end2 = new Vector3(_newEndV2.x, 0, _newEndV2.y);

                        Vector3 start4 = new Vector3(_newEndV2.x, 0, _newEndV2.y);
                        Vector3 end4 = nextWall != null ? new Vector3(nextWall.EndingPoint.X, 0, nextWall.EndingPoint.Z) : start4;

                        // Every point that is not an endpoint of the three walls must be farther
                        // than minLength from each segment, so a distance exactly equal to
                        // minLength fails. When nextWall is null, nextWall?.GUID is null and
                        // excludes no point.
                        var allPoints = this.Result.DataContext.GetPoints();
                        for (int i = 0; i < allPoints.Count; i++)
                        {
                            GaiaPoint _item = allPoints[i];
                            if (_item.GUID != lastWall.StartingPoint.GUID && _item.GUID != lastWall.EndingPoint.GUID
                                && _item.GUID != curWall.StartingPoint.GUID && _item.GUID != curWall.EndingPoint.GUID
                                && _item.GUID != nextWall?.StartingPoint.GUID && _item.GUID != nextWall?.EndingPoint.GUID)
                            {
                                if (Vector3Extensions.GetPointToLineDistance(_item.ToVector3(), start1, end1) <= minLength)
                                {
                                    isOK = false;
                                    break;
                                }

                                if (Vector3Extensions.GetPointToLineDistance(_item.ToVector3(), start2, end2) <= minLength)
                                {
                                    isOK = false;
                                    break;
                                }

                                if (nextWall != null && Vector3Extensions.GetPointToLineDistance(_item.ToVector3(), start4, end4) <= minLength)
                                {
                                    isOK = false;
                                    break;
                                }

                            }
                        }

                        if (isOK)
                        {
                            // After that, every other wall must keep both moved curWall endpoints
                            // farther than minLength away and must not cross the moved curWall.
                            var allLines = this.Result.DataContext.GetWalls();
                            for (int i = 0; i < allLines.Count; i++)
                            {
                                GaiaWall _item = allLines[i];
                                if (_item.GUID != curWall.GUID && _item.GUID != lastWall.GUID && _item.GUID != nextWall?.GUID)
                                {
                                    //与周边线的距离
                                    if (Vector3Extensions.GetPointToLineDistance(start2, _item.StartingPoint.ToVector3(), _item.EndingPoint.ToVector3()) <= minLength)
                                    {
                                        isOK = false;
                                        break;
                                    }

                                    if (Vector3Extensions.GetPointToLineDistance(end2, _item.StartingPoint.ToVector3(), _item.EndingPoint.ToVector3()) <= minLength)
                                    {
                                        isOK = false;
                                        break;
                                    }

                                    //与周边线是否相交
                                    if (Vector3Extensions.CheckLineIntersection(start2, end2, _item.StartingPoint.ToVector3(), _item.EndingPoint.ToVector3()))
                                    {
                                        isOK = false;
                                        break;
                                    }

                                }

                            }

                        }

                    }
                    else
                    {
                        // Not a right angle: lastWall keeps its own line, and curWall is clipped
                        // where its moved line meets that line. jiaodian is that meeting point and
                        // becomes curWall's start.
                        Vector2 lastWallEndV2 = new Vector2(lastWall.EndingPoint.X, lastWall.EndingPoint.Z);
                        Vector2 _newEndV2_curwall = new Vector2(curEndV3.x + fixV3.x, curEndV3.y + fixV3.y);

                        //检查lastWall和curWall的交点是否在线上
                        var jiaodian = Vector3Extensions.TwoLineInteraction(_newStartV2_LastWall, _newEndV2_curwall, lastWallStartV2, lastWallEndV2);
                        // The clipped curWall, from jiaodian to the moved end, must be at least
                        // minLength long.
                        if (Vector2.Distance(jiaodian, _newEndV2_curwall) < minLength)
                        {
                            isOK = false;
                        }

                        if (isOK)
                        {
                            // A flip test between curWall's current direction and its clipped
                            // direction; opposite signs mean the clip has turned the wall around.
                            Vector3 v1 = curEndV2 - curStartV2;
                            Vector3 v2 = _newEndV2_curwall - jiaodian;
                            var newV3 = v1.normalized;
                            var newV3NF = v2.normalized;

                            if (newV3.x >= 0 && newV3NF.x >= 0)
                            {
                                if (newV3.y > 0 && newV3NF.y < 0)
                                {
                                    isOK = false;
                                    return isOK;
                                }
                                else if (newV3.y < 0 && newV3NF.y > 0)
                                {
                                    isOK = false;
                                    return isOK;
                                }
                            }
                            else if (newV3.x <= 0 && newV3NF.x <= 0)
                            {
                                if (newV3.y > 0 && newV3NF.y < 0)
                                {
                                    isOK = false;
                                    return isOK;
                                }
                                else if (newV3.y < 0 && newV3NF.y > 0)
                                {
                                    isOK = false;
                                    return isOK;
                                }
                            }
                            else if (newV3.x > 0 && newV3NF.x < 0)
                            {
                                isOK = false;
                                return isOK;
                            }
                            else if (newV3.x < 0 && newV3NF.x > 0)
                            {
                                isOK = false;
                                return isOK;
                            }
                        }

                        if (isOK)
                        {
                            //检查curWall与周边线的距离和是否相交
                            Vector3 _newStartVv3 = new Vector3(jiaodian.x, 0, jiaodian.y);
                            Vector3 _newEndVv3 = new Vector3(_newEndV2_curwall.x, 0, _newEndV2_curwall.y);

                            var allLines = this.Result.DataContext.GetWalls();
                            for (int i = 0; i < allLines.Count; i++)
                            {
                                GaiaWall _item = allLines[i];
                                if (_item.GUID != curWall.GUID && _item.GUID != lastWall.GUID && _item.GUID != nextWall?.GUID)
                                {
                                    //与周边线的距离
                                    if (Vector3Extensions.GetPointToLineDistance(_newStartVv3, _item.StartingPoint.ToVector3(), _item.EndingPoint.ToVector3()) <= minLength)
                                    {
                                        isOK = false;
                                        break;
                                    }

                                    if (Vector3Extensions.GetPointToLineDistance(_newEndVv3, _item.StartingPoint.ToVector3(), _item.EndingPoint.ToVector3()) <= minLength)
                                    {
                                        isOK = false;
                                        break;
                                    }

                                    //与周边线是否相交
                                    if (Vector3Extensions.CheckLineIntersection(_newStartVv3, _newEndVv3, _item.StartingPoint.ToVector3(), _item.EndingPoint.ToVector3()))
                                    {
                                        isOK = false;
                                        break;
                                    }

                                }

                            }

                        }

                    }

                }
                //终点三墙模型
                if (nextWall != null)
                {
                    // End side: the same choice between a right-angle case and a clipped case,
                    // using the moved end and nextWall's far end.
                    Vector2 _newEndV2_Nextwall = new Vector2(curEndV3.x + fixV3.x, curEndV3.y + fixV3.y);
                    Vector2 nextWallEndV2 = new Vector2(nextWall.EndingPoint.X, nextWall.EndingPoint.Z);
                    var FA = Vector3Extensions.AnglefromLine(_newEndV2_Nextwall, nextWallEndV2);
                    if ((int)FA % 90 == 0)
                    {
                        //正好直角，改变当前和nextwall
                        Vector2 _newStartV2 = new Vector2(curStartV3.x + fixV3.x, curStartV3.y + fixV3.y);
                        Vector2 _newEndV2 = new Vector2(curEndV3.x + fixV3.x, curEndV3.y + fixV3.y);

                        // This branch and the clipped branch below read lastWall without a null
                        // check, so whenever nextWall is given, lastWall must be given too.
                        Vector3 start1 = new Vector3(lastWall.StartingPoint.X, 0, lastWall.StartingPoint.Z);
                        Vector3 end1 = new Vector3(_newStartV2.x, 0, _newStartV2.y);

                        Vector3 start2 = new Vector3(_newStartV2.x, 0, _newStartV2.y);
                        Vector3 end2 = new Vector3(_newEndV2.x, 0, _newEndV2.y);

                        Vector3 start4 = new Vector3(_newEndV2.x, 0, _newEndV2.y);
                        Vector3 end4 = new Vector3(nextWall.EndingPoint.X, 0, nextWall.EndingPoint.Z);

                        // The same point-distance checks as on the start side, except that segment
                        // 4 is always included here.
                        var allPoints = this.Result.DataContext.GetPoints();
                        for (int i = 0; i < allPoints.Count; i++)
                        {
                            GaiaPoint _item = allPoints[i];
                            if (_item.GUID != lastWall.StartingPoint.GUID && _item.GUID != lastWall.EndingPoint.GUID
                                && _item.GUID != curWall.StartingPoint.GUID && _item.GUID != curWall.EndingPoint.GUID
                                && _item.GUID != nextWall.StartingPoint.GUID && _item.GUID != nextWall.EndingPoint.GUID)
                            {
                                if (Vector3Extensions.GetPointToLineDistance(_item.ToVector3(), start1, end1) <= minLength)
                                {
                                    isOK = false;
                                    break;
                                }

                                if (Vector3Extensions.GetPointToLineDistance(_item.ToVector3(), start2, end2) <= minLength)
                                {
                                    isOK = false;
                                    break;
                                }

                                if (Vector3Extensions.GetPointToLineDistance(_item.ToVector3(), start4, end4) <= minLength)
                                {
                                    isOK = false;
                                    break;
                                }

                            }
                        }

                        if (isOK)
                        {
                            var allLines = this.Result.DataContext.GetWalls();
                            for (int i = 0; i < allLines.Count; i++)
                            {
                                GaiaWall _item = allLines[i];
                                if (_item.GUID != curWall.GUID && _item.GUID != lastWall.GUID && _item.GUID != nextWall.GUID)
                                {
                                    //与周边线的距离
                                    if (Vector3Extensions.GetPointToLineDistance(start2, _item.StartingPoint.ToVector3(), _item.EndingPoint.ToVector3()) <= minLength)
                                    {
                                        isOK = false;
                                        break;
                                    }

                                    if (Vector3Extensions.GetPointToLineDistance(end2, _item.StartingPoint.ToVector3(), _item.EndingPoint.ToVector3()) <= minLength)
                                    {
                                        isOK = false;
                                        break;
                                    }

                                    //与周边线是否相交
                                    if (Vector3Extensions.CheckLineIntersection(start2, end2, _item.StartingPoint.ToVector3(), _item.EndingPoint.ToVector3()))
                                    {
                                        isOK = false;
                                        break;
                                    }

                                }

                            }

                        }

                    }
                    else
                    {
                        // Not a right angle: nextWall keeps its own line, and curWall is clipped
                        // where its moved line meets it; here jiaodian becomes curWall's end.
                        Vector2 nextWallStartV2 = new Vector2(nextWall.StartingPoint.X, nextWall.StartingPoint.Z);
                        Vector2 _newStartV2_curwall = new Vector2(curStartV3.x + fixV3.x, curStartV3.y + fixV3.y);
                        Vector2 _newEndV2_curwall = new Vector2(curEndV3.x + fixV3.x, curEndV3.y + fixV3.y);

                        //检查nextWall和curWall的交点是否在线上
                        var jiaodian = Vector3Extensions.TwoLineInteraction(_newStartV2_curwall, _newEndV2_curwall, nextWallStartV2, nextWallEndV2);
                        // The clipped length from the moved start to jiaodian must reach
                        // minLength.
                        if (Vector2.Distance(_newStartV2_curwall, jiaodian) < minLength)
                        {
                            isOK = false;
                        }

                        if (isOK)
                        {
                            // A flip test between curWall's current direction and the direction
                            // from the moved start to jiaodian.
                            Vector3 v1 = curEndV2 - curStartV2;
                            Vector3 v2 = jiaodian - _newStartV2_curwall;
                            var newV3 = v1.normalized;
                            var newV3NF = v2.normalized;

                            if (newV3.x >= 0 && newV3NF.x >= 0)
                            {
                                if (newV3.y > 0 && newV3NF.y < 0)
                                {
                                    isOK = false;
                                    return isOK;
                                }
                                else if (newV3.y < 0 && newV3NF.y > 0)
                                {
                                    isOK = false;
                                    return isOK;
                                }
                            }
                            else if (newV3.x <= 0 && newV3NF.x <= 0)
                            {
                                if (newV3.y > 0 && newV3NF.y < 0)
                                {
                                    isOK = false;
                                    return isOK;
                                }
                                else if (newV3.y < 0 && newV3NF.y > 0)
                                {
                                    isOK = false;
                                    return isOK;
                                }
                            }
                            else if (newV3.x > 0 && newV3NF.x < 0)
                            {
                                isOK = false;
                                return isOK;
                            }
                            else if (newV3.x < 0 && newV3NF.x > 0)
                            {
                                isOK = false;
                                return isOK;
                            }
                        }

                        if (isOK)
                        {
                            //检查curWall与周边线的距离和是否相交
                            Vector3 _newStartVv3 = new Vector3(_newStartV2_curwall.x, 0, _newStartV2_curwall.y);
                            Vector3 _newEndVv3 = new Vector3(jiaodian.x, 0, jiaodian.y);

                            var allLines = this.Result.DataContext.GetWalls();
                            for (int i = 0; i < allLines.Count; i++)
                            {
                                GaiaWall _item = allLines[i];
                                if (_item.GUID != curWall.GUID && _item.GUID != lastWall.GUID && _item.GUID != nextWall.GUID)
                                {
                                    //与周边线的距离
                                    if (Vector3Extensions.GetPointToLineDistance(_newStartVv3, _item.StartingPoint.ToVector3(), _item.EndingPoint.ToVector3()) <= minLength)
                                    {
                                        isOK = false;
                                        break;
                                    }

                                    if (Vector3Extensions.GetPointToLineDistance(_newEndVv3, _item.StartingPoint.ToVector3(), _item.EndingPoint.ToVector3()) <= minLength)
                                    {
                                        isOK = false;
                                        break;
                                    }

                                    //与周边线是否相交
                                    if (Vector3Extensions.CheckLineIntersection(_newStartVv3, _newEndVv3, _item.StartingPoint.ToVector3(), _item.EndingPoint.ToVector3()))
                                    {
                                        isOK = false;
                                        break;
                                    }

                                }

                            }

                        }

                        if (isOK)
                        {
                            //以下为检查周边点与新墙线的距离
                            Vector3 _lastWallStartVv3 = new Vector3(lastWall.StartingPoint.X, 0, lastWall.StartingPoint.Z);
                            Vector3 _newStartVv3 = new Vector3(_newStartV2_curwall.x, 0, _newStartV2_curwall.y);
                            Vector3 _newStartVv3_same = new Vector3(_newStartV2_curwall.x, 0, _newStartV2_curwall.y);
                            Vector3 _newEndVv3 = new Vector3(jiaodian.x, 0, jiaodian.y);
                            Vector3 _newEndVv3_same = new Vector3(jiaodian.x, 0, jiaodian.y);
                            Vector3 _nextWallEndVv3 = new Vector3(nextWall.EndingPoint.X, 0, nextWall.EndingPoint.Z);

                            var allPoints = this.Result.DataContext.GetPoints();
                            for (int i = 0; i < allPoints.Count; i++)
                            {
                                GaiaPoint _item = allPoints[i];
                                if (_item.GUID != lastWall.StartingPoint.GUID && _item.GUID != lastWall.EndingPoint.GUID
                                    && _item.GUID != curWall.StartingPoint.GUID && _item.GUID != curWall.EndingPoint.GUID
                                    && _item.GUID != nextWall.StartingPoint.GUID && _item.GUID != nextWall.EndingPoint.GUID)
                                {
                                    if (Vector3Extensions.GetPointToLineDistance(_item.ToVector3(), _lastWallStartVv3, _newStartVv3) <= minLength)
                                    {
                                        isOK = false;
                                        break;
                                    }

                                    if (Vector3Extensions.GetPointToLineDistance(_item.ToVector3(), _newStartVv3_same, _newEndVv3) <= minLength)
                                    {
                                        isOK = false;
                                        break;
                                    }

                                    if (Vector3Extensions.GetPointToLineDistance(_item.ToVector3(), _newEndVv3_same, _nextWallEndVv3) <= minLength)
                                    {
                                        isOK = false;
                                        break;
                                    }

                                }
                            }
                        }

                    }
                }

            }
            // isOK is never set back to true, so a single failure on either side decides the
            // result even when later loops still run.
            return isOK;
        }

        public CommonActionResult CreateNewRoom(DoubleFaceAttachment attachment, Vector3 from, Vector3 to, Specification3 specification, List<Vector3> closingFalgPoints, int offsetOfWallStartingPoint)
        {
            // Starts a further room from an existing opening: the new room's first wall spans from
            // to to and carries that opening on its face side.
            CommonActionResult result = new CommonActionResult();
            this.SafeCall(result, () =>
            {
                // A current room must exist and be closed, so rooms are drawn one at a time.
                if (this.Result.CurrentRoom == null)
                {
                    throw new DrawingEngineeException("非法的函数调用.");
                }
                if (!this.Result.CurrentRoom.IsClosed)
                {
                    throw new DrawingEngineeException("必须先封合，才可以先画房间");
                }
                // Both door points must lie outside every closed room's polygon, and the first
                // room that contains one stops the check with an exception.
                this.Result.DataContext.GetRooms().Where(t => t.IsClosed).ToList().ForEach(_room =>
                {
                    List<GaiaPoint> gaiaPoints = _room.GetPoints();
                    List<Vector3> vectors = new List<Vector3>();
                    gaiaPoints.ForEach(_point => vectors.Add(_point.ToVector3()));
                    if (Vector3Extensions.IsInPolygon(from, vectors))
                    {
                        throw new DrawingEngineeException("门在其他房间内,不能画房间.");
                    }
                    if (Vector3Extensions.IsInPolygon(to, vectors))
                    {
                        throw new DrawingEngineeException("门在其他房间内,不能画房间.");
                    }

                });
                GaiaPoint gaiaFPoint = GaiaPoint.CreatePoint(this.Result.DataContext, from);
                GaiaPoint gaiaTPoint = GaiaPoint.CreatePoint(this.Result.DataContext, to);
                GaiaRoom gaiaRoom = GaiaRoom.CreateRoom(this.Result.DataContext, closingFalgPoints);
                GaiaWall gaiaWall = GaiaWall.CreateWall(gaiaFPoint, gaiaTPoint);
                // The first wall shows ten times the opening length, and whether that display
                // counts as set follows attachment.isSetted.
                gaiaWall.setWallDisplayDistance(specification.Length * 10, attachment.isSetted);
                gaiaWall.AddToRoom(gaiaRoom);
                // The given opening is attached on its face side to the new wall at
                // offsetOfWallStartingPoint.
                attachment.AttachToFaceWall(gaiaWall, offsetOfWallStartingPoint);
                gaiaRoom.SetFirstPoint(gaiaFPoint);
                this.Result.SetCurrentRoom(gaiaRoom);
            });

            return result;
        }
        /// <summary>
        /// 设置房间类型风格何高度.
        /// </summary>
        /// <param name="room">房间</param>
        /// <param name="rType">房间类型</param>
        /// <param name="rStyle">房间风格</param>
        /// <param name="rHeight">房间高度</param>
        /// <returns></returns>
        public ManagerRoomResult SetRoomTypeStryleHeight(GaiaRoom room, int rType, int rStyle, int rHeight)
        {
            // A null room and a height of zero or less are rejected; type and style are passed on
            // as given.
            ManagerRoomResult result = new ManagerRoomResult();
            this.SafeCall(result, () =>
            {
                if (room == null)
                {
                    throw new DrawingEngineeException("没有选择房间.");
                }
                if (rHeight <= 0)
                {
                    throw new DrawingEngineeException("房间高度必须大于0");
                }
                room.SetRoomTypeStryleHeight(rType, rStyle, rHeight);
                result.AffactedRoom = room;
            }
    );
            return result;
        }


        /// <summary>
        /// 在已闭合的房间之外开始画一个新房间
        /// </summary>
        /// <param name="from"></param>
        /// <param name="to"></param>
        /// <param name="closingFalgPoints"></param>
        /// <returns></returns>
        public CommonActionResult TransformationCreateNewRoom(Vector3 from, Vector3 to, List<Vector3> closingFalgPoints)
        {
            // Works like CreateNewRoom but without an opening: the first wall is free, and neither
            // endpoint may lie inside a closed room.
            CommonActionResult result = new CommonActionResult();
            this.SafeCall(result, () =>
            {
                if (this.Result.CurrentRoom == null)
                {
                    throw new DrawingEngineeException("非法的函数调用.");
                }
                if (!this.Result.CurrentRoom.IsClosed)
                {
                    throw new DrawingEngineeException("必须先封合，才可以先画房间");
                }
                this.Result.DataContext.GetRooms().Where(t => t.IsClosed).ToList().ForEach(_room =>
                {
                    List<GaiaPoint> gaiaPoints = _room.GetPoints();
                    List<Vector3> vectors = new List<Vector3>();
                    gaiaPoints.ForEach(_point => vectors.Add(_point.ToVector3()));
                    if (Vector3Extensions.IsInPolygon(from, vectors))
                    {
                        throw new DrawingEngineeException("起点在一个闭合区域之内.");
                    }
                    if (Vector3Extensions.IsInPolygon(to, vectors))
                    {
                        throw new DrawingEngineeException("络点在一个闭合区域之内.");
                    }

                });
                GaiaPoint gaiaFPoint = GaiaPoint.CreatePoint(this.Result.DataContext, from);
                GaiaPoint gaiaTPoint = GaiaPoint.CreatePoint(this.Result.DataContext, to);
                GaiaRoom gaiaRoom = GaiaRoom.CreateRoom(this.Result.DataContext, closingFalgPoints);
                GaiaWall gaiaWall = GaiaWall.CreateWall(gaiaFPoint, gaiaTPoint);
                gaiaWall.AddToRoom(gaiaRoom);

                gaiaRoom.SetFirstPoint(gaiaFPoint);
                this.Result.SetCurrentRoom(gaiaRoom);
            });

            return result;
        }

        public AddPointToLineActionResult TransformationAddPointToRoom(GaiaRoom room, GaiaPoint fromPoint, Vector3 pointF)
        {
            // Same preconditions as AddPointToRoom, but the point is used as given. There is no
            // calibration, no crossing test, no lengthening of the previous wall, no InsertPoint
            // into the point order, no facing-opening split and no suggestion points in the
            // result.
            AddPointToLineActionResult result = new AddPointToLineActionResult();
            this.SafeCall(result, () =>
              {
                  if (this.IsCallingLogRequired)
                  {
                      StringBuilder sbd = new StringBuilder();
                      sbd.AppendLine(" var room =objDrawingEnginee.Result.DataContext.GetRoom(\"" + room.GUID + "\");");
                      sbd.AppendLine(" var fromPoint = objDrawingEnginee.Result.DataContext.GetPoint(\"" + fromPoint.GUID + "\");");
                      sbd.AppendLine(" var pointF = new PointF(" + pointF.x.ToString() + "f," + pointF.y.ToString() + "f);");
                      sbd.AppendLine("objDrawingEnginee.AddPointToRoom(room,fromPoint,pointF);");
                      this.WriteAPILog(sbd.ToString());
                  }
                  if (!room.GetPoints().Contains(fromPoint))
                  {
                      throw new DrawingEngineeException("Point不属于这个房间.");
                  }
                  if (this.Result.CurrentRoom == null)
                  {
                      throw new DrawingEngineeException("必须先调用start process方法");
                  }
                  if (this.Result.CurrentRoom.IsClosed)
                  {
                      throw new DrawingEngineeException("当前area已闭合.");
                  }

                  GaiaPoint tmpGaiaPointF = GaiaPoint.CreatePoint(this.Result.DataContext, pointF);
                  GaiaWall tmpGaiaWallF = GaiaWall.CreateWall(fromPoint, tmpGaiaPointF);
                  tmpGaiaWallF.AddToRoom(room);
                  this.Result.SetCurrentRoom(room);
              });
            return result;
        }

        public IsPointInRoomResult IsPointInRoom(GaiaRoom room, Vector3 point)
        {
            // A query run through Invoke only, so no snapshot is taken and no undo step is
            // recorded.
            IsPointInRoomResult result = new IsPointInRoomResult();
            result.Invoke(() =>
            {
                result.IsInRoom = Vector3Extensions.IsInRoom(point, room);
            });
            return result;
        }

        public AddPointToLineActionResult GetSuggestionClosingPoints(GaiaRoom room)
        {
            // The manager takes CurrentRoom's first point but room's last point and walls, so the
            // suggestions are coherent only when room is the current room. Like IsPointInRoom,
            // this records no undo step.
            AddPointToLineActionResult result = new AddPointToLineActionResult();
            result.Invoke(() =>
            {
                Vector3 toV3 = room.GetLastPoint().ToVector3();
                SuggestionClosingPointManager manager =
                    new SuggestionClosingPointManager(this.Result.DataContext, this.Result.CurrentRoom, this.Result.CurrentRoom.FirstProint.ToVector3(), toV3);
                var isAntiClockwise = false;
                result.SuggestionClosingPoints = manager.GetSuggestionPoints(room.GetWalls(), out isAntiClockwise);
                result.isAntiClockwise = isAntiClockwise;

            });
            return result;
        }


        #region 私有函数;

        public bool getPointIsInLine(Vector2 curPoint, Vector2 lineStart, Vector2 lineEnd)
        {
            // Passes the points to ThreePointInLine in the order start, point, end and returns its
            // answer unchanged.
            if (Vector3Extensions.ThreePointInLine(lineStart, curPoint, lineEnd))
            {
                return true;
            }
            return false;
        }
        #endregion

        #region GUID替换;
        /// <summary>
        /// 替换数据XML中的GUID;
        /// </summary>
        /// <param name="dataContextXmlString"></param>
        /// <param name="guid"></param>
        /// <param name="newGUID"></param>
        /// <returns></returns>
        public static ReplaceGUIDActionResult ReplaceGUID(string dataContextXmlString, string guid, string newGUID)
        {
            // A plain text replacement over the whole XML string: every occurrence of guid is
            // replaced, in any element, attribute or value. An exception is written to the log
            // with its stack trace and then thrown again.
            ReplaceGUIDActionResult result = new ReplaceGUIDActionResult();
            result.Invoke(() =>
            {
                try
                {
                    dataContextXmlString = dataContextXmlString.Replace(guid, newGUID);
                }
                catch (Exception ex)
                {
                    GaiaDrawingEnginee.WriteLogContext.WriteLog(ex.Message + ex.StackTrace);
                    throw ex;
                }
                result.NewDataContextXmlString = dataContextXmlString;
            }
            );
            return result;
        }


        #endregion

        #region CAD导出API
        /// <summary>
        /// 导出CAd外轮线;
        /// </summary>
        /// <param name="rooms"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static GetCadOutLinesResult GetCadLines(List<GaiaRoom> rooms, int offset)
        {
            // Static, so it needs no engine instance: CadDrawHelp builds the outline lines from
            // the given rooms and offset.
            GetCadOutLinesResult result = new GetCadOutLinesResult();
            result.Invoke(() =>
            {
                CadDrawHelp helper = new CadDrawHelp(rooms, offset);
                result.CadLines = helper.GetCadLines();

            }
            );
            return result;
        }

        /// <summary>
        /// 房间瓷砖铺贴;
        /// </summary>
        /// <param name="rooms"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        public static GetPolygonFourPointsResult GetPolygonFourPoints(List<GaiaRoom> rooms, int offset)
        {
            // Also static; the same helper returns groups of polygon points for the given rooms
            // and offset.
            GetPolygonFourPointsResult result = new GetPolygonFourPointsResult();
            result.Invoke(() =>
            {
                CadDrawHelp helper = new CadDrawHelp(rooms, offset);
                result.ListPoints = helper.GetPolygonFourPoints();
            }
        );
            return result;
        }
        #endregion

        private GaiaWall AddDoubleFaceAttachmentOrWallMarkSplitWall(GaiaWall wall,
            Specification3 specification, int offsetOfStartingPoint, out List<string> deleteWallMarkGUIDs, bool isLWin)
        {
            // Splits wall so that a piece exactly specification.Length long is centred
            // offsetOfStartingPoint from the start, deletes the original and its marks, and
            // returns that piece. Wall 0–300 along x with length 90 and offset 150 gives walls
            // 0–105, 105–195 and 195–300 and returns 105–195. stPoint and stV3, and edPoint and
            // edV3, name the same two point objects.
            GaiaPoint stPoint = wall.StartingPoint,
                      stV3 = wall.StartingPoint,
                      edV3 = wall.EndingPoint,
               edPoint = wall.EndingPoint;


            deleteWallMarkGUIDs = new List<string>();
            //容错处理
            if (Mathf.Abs(Vector3.Distance(stV3.ToVector3(), edV3.ToVector3()) - specification.Length) < 1)
            {
                // A wall already within 1 of the requested length is returned unsplit with no
                // marks deleted, for example a wall 90.4 long for a length of 90.
                return wall;
            }

            // These flags say whether a leading piece and a trailing piece are needed; each turns
            // false when the opening reaches that end of the wall.
            bool FirstisDouble = true;
            bool secondIsDouble = true;

            // An offset below half the length is raised to it: length 90 with offset 30 becomes
            // 45, so the opening starts at the wall's start.
            if (offsetOfStartingPoint < (specification.Length / 2))
            {
                offsetOfStartingPoint = (specification.Length / 2);
                FirstisDouble = false;
            }
            // An offset that would push the opening past the end is lowered: wall 300, length 90
            // and offset 280 give 280+45 > 300, so the offset becomes floor(300−45) = 255.
            if ((offsetOfStartingPoint + (specification.Length / 2)) > (Vector3.Distance(edV3.ToVector3(), stV3.ToVector3())))
            {
                offsetOfStartingPoint = Mathf.FloorToInt(Vector3.Distance(edV3.ToVector3(), stV3.ToVector3()) - (specification.Length / 2));
                secondIsDouble = false;
            }
            //1.add the new point
            GaiaPoint firstGaiaPoint;
            GaiaWall firstWall;
            // For L windows, an opening that reaches the start reuses the original start point and
            // the original wall as the first piece instead of creating new ones.
            if (isLWin)
            {
                if (FirstisDouble)
                {
                    var newPoint = Vector3.MoveTowards(stV3.ToVector3(), edV3.ToVector3(), offsetOfStartingPoint - (specification.Length / 2));
                    firstGaiaPoint = GaiaPoint.CreatePoint(this.Result.DataContext, newPoint);
                    firstWall = GaiaWall.CreateWall(stPoint, firstGaiaPoint);
                    firstWall.AddToRoom(wall.Room);
                    // The first piece goes after the original wall and its point after the start
                    // point, so wall order and point order both run from start to end.
                    this.Result.DataContext.InsertWall(wall, firstWall);
                    this.Result.DataContext.InsertPoint(stPoint, firstGaiaPoint);
                    if (!FirstisDouble)
                    {
                        firstWall.setWallDisplayDistance(0, true);
                    }
                }
                else
                {
                    firstGaiaPoint = stPoint;
                    firstWall = wall;
                }
            }
            else {
                // For other openings a first point and first wall are always created. When the
                // opening reaches the start, that point lies on the start, and the first wall has
                // zero length and a display distance of 0.
                Vector3 newPoint;
                if (FirstisDouble)
                {
                    newPoint = Vector3.MoveTowards(stV3.ToVector3(), edV3.ToVector3(), offsetOfStartingPoint - (specification.Length / 2));
                }
                else
                {
                    newPoint = stV3.ToVector3();
                }
                firstGaiaPoint = GaiaPoint.CreatePoint(this.Result.DataContext, newPoint);
                firstWall = GaiaWall.CreateWall(stPoint, firstGaiaPoint);
                firstWall.AddToRoom(wall.Room);
                this.Result.DataContext.InsertWall(wall, firstWall);
                this.Result.DataContext.InsertPoint(stPoint, firstGaiaPoint);
                if (!FirstisDouble)
                {
                    firstWall.setWallDisplayDistance(0, true);
                }
            }
            //        
            GaiaWall secondWall;
            Vector3 secondPoint;
            // For L windows the trailing piece exists only when the opening does not reach the
            // end; otherwise the middle piece runs straight to the end point.
            if (isLWin)
            {
                if (secondIsDouble)
                {

                    secondPoint = Vector3.MoveTowards(stV3.ToVector3(), edV3.ToVector3(), offsetOfStartingPoint + (specification.Length / 2));
                    var secondGaiaPoint = GaiaPoint.CreatePoint(this.Result.DataContext, secondPoint);
                    secondWall = GaiaWall.CreateWall(firstGaiaPoint, secondGaiaPoint);
                    secondWall.AddToRoom(wall.Room);
                    // The middle piece shows ten times the opening length.
                    secondWall.setWallDisplayDistance(specification.Length * 10, false);
                    this.Result.DataContext.InsertWall(firstWall, secondWall);
                    this.Result.DataContext.InsertPoint(firstGaiaPoint, secondGaiaPoint);
                    var thirdWall = GaiaWall.CreateWall(secondGaiaPoint, edPoint);
                    thirdWall.AddToRoom(wall.Room);
                    this.Result.DataContext.InsertWall(secondWall, thirdWall);
                }
                else
                {
                    secondWall = GaiaWall.CreateWall(firstGaiaPoint, edPoint);
                    secondWall.AddToRoom(wall.Room);
                    this.Result.DataContext.InsertWall(firstWall, secondWall);
                }
            }
            else {
                // For other openings a trailing wall is always created. When the opening reaches
                // the end, it has zero length and a display distance of 0.
                if (secondIsDouble)
                {
                    secondPoint = Vector3.MoveTowards(stV3.ToVector3(), edV3.ToVector3(), offsetOfStartingPoint + (specification.Length / 2));
                }
                else
                {
                    secondPoint = edV3.ToVector3();
                }
                var secondGaiaPoint = GaiaPoint.CreatePoint(this.Result.DataContext, secondPoint);
                secondWall = GaiaWall.CreateWall(firstGaiaPoint, secondGaiaPoint);
                secondWall.AddToRoom(wall.Room);
                secondWall.setWallDisplayDistance(specification.Length * 10, false);
                this.Result.DataContext.InsertWall(firstWall, secondWall);
                this.Result.DataContext.InsertPoint(firstGaiaPoint, secondGaiaPoint);
                var thirdWall = GaiaWall.CreateWall(secondGaiaPoint, edPoint);
                thirdWall.AddToRoom(wall.Room);
                this.Result.DataContext.InsertWall(secondWall, thirdWall);
                if (!secondIsDouble)
                {
                    thirdWall.setWallDisplayDistance(0, true);
                }
            }
            //delete the old wall
            var wallMarks = wall.GetRoomWallMarks();
            for (int i = wallMarks.Count - 1; i >= 0; i--)
            {
                var _m1 = wallMarks[i];

                deleteWallMarkGUIDs.Add(_m1.GUID);
                _m1.Delete();
            }
            wall.Delete();
            wall = null;
            // Callers attach the opening to this middle piece.
            return secondWall;

        }

        /// <summary>
        /// 墙柱虽然只选择了一根墙，但是墙柱是由1～两根墙组成的，
        /// </summary>
        private void DeleteWallColumn(WallMark mask, out List<string> deleteWallGUIDs, out List<string> deleteRoomGUIDs, out List<string> deleteWallMarkGUIDs)
        {
            // Reverses the wall split made when a column or flue was added: one relation wall
            // means a corner column, two mean a column inside a wall, and any other count leaves
            // the walls as they are. The mark itself is kept out of every deletion loop, so
            // DeleteWallMark deletes it exactly once.
            deleteWallGUIDs = new List<string>();
            deleteRoomGUIDs = new List<string>();
            deleteWallMarkGUIDs = new List<string>();
            var relationWalls = mask.getWallColumnWidthRelationWalls();
            // Only the room of the mark's wall is reported.
            deleteRoomGUIDs.Add(mask.Wall.Room.GUID);
            GaiaRoom roomTmp = mask.Wall.Room;

            //两根墙的墙柱
            if (relationWalls.Count == 2)
            {
                // Two relation walls: the mark's wall sits between two width walls, inside five
                // pieces of one original wall. The mark's wall is deleted first and then each
                // width wall, noting the outer corners lengthStartPoint and lengthEndPoint.
                GaiaPoint maskWallStartPoint = mask.Wall.StartingPoint;
                GaiaPoint maskWallEndPoint = mask.Wall.EndingPoint;

                deleteWallGUIDs.Add(mask.Wall.GUID);
                var tmpDeleteWallMasks = mask.Wall.GetRoomWallMarks();
                for (int j = tmpDeleteWallMasks.Count - 1; j >= 0; j--)
                {
                    var wallMask = tmpDeleteWallMasks[j];
                    if (wallMask.GUID != mask.GUID)
                    {
                        deleteWallMarkGUIDs.Add(wallMask.GUID);
                        wallMask.Delete();
                    }
                }
                mask.Wall.Delete();

                GaiaPoint lengthStartPoint = null;
                GaiaPoint lengthEndPoint = null;
                for (int i = relationWalls.Count - 1; i >= 0; i--)
                {
                    var wall = relationWalls[i];
                    deleteWallGUIDs.Add(wall.GUID);
                    var tmpDeleteWallMasksIn = wall.GetRoomWallMarks();

                    for (int j = tmpDeleteWallMasksIn.Count - 1; j >= 0; j--)
                    {
                        var sWallMask = tmpDeleteWallMasksIn[j];
                        deleteWallMarkGUIDs.Add(sWallMask.GUID);
                        sWallMask.Delete();
                    }

                    // The width wall that starts at the mark wall's end leads to lengthEndPoint,
                    // and the one that ends at its start comes from lengthStartPoint.
                    if (wall.StartingPoint.GUID == maskWallEndPoint.GUID)
                    {
                        lengthEndPoint = wall.EndingPoint;
                    }
                    if (wall.EndingPoint.GUID == maskWallStartPoint.GUID)
                    {
                        lengthStartPoint = wall.StartingPoint;
                    }
                    wall.Delete();
                }

                // The column's inner corners are removed once both width walls are gone.
                this.Result.DataContext.DeletePoint(maskWallStartPoint);
                this.Result.DataContext.DeletePoint(maskWallEndPoint);

                /*lengthstart                lengthEnd
                 *        ||---\    /----||
                 *            lengthEndPoint */
                var firstWall = lengthStartPoint.GetEndPointWall();
                // The pieces before lengthStartPoint and after lengthEndPoint are deleted as well,
                // and their far ends, newStartPoint and newEndPoint, are joined again by a single
                // wall.
                var newStartPoint = firstWall.StartingPoint;
                deleteWallGUIDs.Add(firstWall.GUID);

                var tmpDeleteWallMasks1 = firstWall.GetRoomWallMarks();
                for (int j = tmpDeleteWallMasks1.Count - 1; j >= 0; j--)
                {
                    var wallMask = tmpDeleteWallMasks1[j];
                    if (wallMask.GUID != mask.GUID)
                    {
                        deleteWallMarkGUIDs.Add(wallMask.GUID);
                        wallMask.Delete();
                    }
                }
                firstWall.Delete();


                var secondWall = lengthEndPoint.GetStartPointWall();
                var newEndPoint = secondWall.EndingPoint;
                deleteWallGUIDs.Add(secondWall.GUID);
                var tmpDeleteWallMasks2 = secondWall.GetRoomWallMarks();
                for (int j = tmpDeleteWallMasks2.Count - 1; j >= 0; j--)
                {
                    var wallMask = tmpDeleteWallMasks2[j];
                    if (wallMask.GUID != mask.GUID)
                    {
                        deleteWallMarkGUIDs.Add(wallMask.GUID);
                        wallMask.Delete();
                    }
                }
                secondWall.Delete();

                this.Result.DataContext.DeletePoint(lengthStartPoint);
                this.Result.DataContext.DeletePoint(lengthEndPoint);

                // Point sequences are renumbered after the deletions and before the new wall is
                // inserted after the wall that ends at newStartPoint.
                this.Result.DataContext.RefreshAllPointsSequence();
                GaiaWall newWall = GaiaWall.CreateWall(newStartPoint, newEndPoint);
                newWall.AddToRoom(roomTmp);
                this.Result.DataContext.InsertWall(newStartPoint.GetEndPointWall(), newWall);
            }
            else if (relationWalls.Count == 1)
            {
                // One relation wall, a corner column: February_Lwin1 and February_Lwin2 are the
                // walls just outside the column on each side, chosen by which end of the mark's
                // wall meets the relation wall. If neither end does, both stay null and nothing
                // changes.
                GaiaPoint maskWallStartPoint = mask.Wall.StartingPoint;
                GaiaPoint maskWallEndPoint = mask.Wall.EndingPoint;
                GaiaWall relationWall = relationWalls[0];
                GaiaWall February_Lwin1 = null;
                GaiaWall February_Lwin2 = null;
                if (mask.Wall.StartingPoint == relationWall.EndingPoint)
                {
                    February_Lwin1 = relationWall.StartingPoint.GetEndPointWall();
                    February_Lwin2 = mask.Wall.EndingPoint.GetStartPointWall();
                }
                else if (mask.Wall.EndingPoint == relationWall.StartingPoint)
                {
                    February_Lwin1 = mask.Wall.StartingPoint.GetEndPointWall();
                    February_Lwin2 = relationWall.EndingPoint.GetStartPointWall();
                }



                if (February_Lwin1 != null && February_Lwin2 != null)
                {
                    //绕过第二个线点;
                    Vector2 deleteWithPointBeforeCurWall = February_Lwin1.StartingPoint.ToVector2();
                    Vector2 deleteWithPointAfterCurWall = February_Lwin1.EndingPoint.ToVector2();
                    Vector2 deleteWithPointBeforCurWall_L = February_Lwin2.StartingPoint.ToVector2();
                    Vector2 deleteWithPointAfterCurWall_L = February_Lwin2.EndingPoint.ToVector2();
                    Vector2 newPoint = Vector2.zero;
                    // If February_Lwin1 is shorter than 0.5, the corner is rebuilt by extending
                    // February_Lwin2 back past its start by the distance from the start of the
                    // wall before the mark's wall to the mark wall's start.
                    if (Vector2.Distance(deleteWithPointBeforeCurWall, deleteWithPointAfterCurWall) < 0.5f)
                    {
                        var beSecondPoint = mask.Wall.GetLastWall().StartingPoint;
                        newPoint = Vector2.MoveTowards(deleteWithPointBeforCurWall_L, deleteWithPointAfterCurWall_L, -Vector2.Distance(beSecondPoint.ToVector2(), maskWallStartPoint.ToVector2()));
                    }
                    else if (Vector2.Distance(deleteWithPointBeforCurWall_L, deleteWithPointAfterCurWall_L) < 0.5f)
                    {
                        // If February_Lwin2 is shorter than 0.5, February_Lwin1 is extended past
                        // its end by the length of the mark's wall.
                        newPoint = Vector2.MoveTowards(deleteWithPointAfterCurWall, deleteWithPointBeforeCurWall, -Vector2.Distance(maskWallStartPoint.ToVector2(), maskWallEndPoint.ToVector2()));
                    }
                    else
                    {
                        // Otherwise the corner is where the two walls' lines meet: February_Lwin1
                        // from (0,0) to (80,0) and February_Lwin2 from (100,20) to (100,200) give
                        // (100,0).
                        newPoint = Vector3Extensions.TwoLineInteraction(February_Lwin1.StartingPoint.ToVector2(), February_Lwin1.EndingPoint.ToVector2(), February_Lwin2.StartingPoint.ToVector2(), February_Lwin2.EndingPoint.ToVector2());
                    }

                    var tmpNewPoint = GaiaPoint.CreatePoint(this.Result.DataContext, new Vector3(newPoint.x, 0, newPoint.y));

                    // The new corner point is inserted after whichever of the two start points
                    // comes earlier in the point sequence.
                    if (February_Lwin1.StartingPoint.Sequence > February_Lwin2.StartingPoint.Sequence)
                    {
                        this.Result.DataContext.InsertPoint(February_Lwin2.StartingPoint, tmpNewPoint);
                    }
                    else
                    {
                        this.Result.DataContext.InsertPoint(February_Lwin1.StartingPoint, tmpNewPoint);
                    }

                    var newStartPoint = February_Lwin1.StartingPoint;
                    var endPoint = February_Lwin2.EndingPoint;

                    // Two walls, from February_Lwin1's start to the corner and from the corner to
                    // February_Lwin2's end, replace the four walls around the column.
                    var tmpNewWall1 = GaiaWall.CreateWall(newStartPoint, tmpNewPoint);
                    tmpNewWall1.AddToRoom(roomTmp);
                    this.Result.DataContext.InsertWall(February_Lwin1, tmpNewWall1);

                    var tmpNewWall2 = GaiaWall.CreateWall(tmpNewPoint, endPoint);
                    tmpNewWall2.AddToRoom(roomTmp);
                    this.Result.DataContext.InsertWall(tmpNewWall1, tmpNewWall2);

                    // Each of the four old walls then loses its marks except the column mark; the
                    // first three also lose their end point, and then each wall is deleted.
                    var tmpWallMasks = February_Lwin1.GetRoomWallMarks();
                    for (int j = tmpWallMasks.Count - 1; j >= 0; j--)
                    {
                        var wallMask = tmpWallMasks[j];
                        if (wallMask.GUID != mask.GUID)
                        {
                            deleteWallMarkGUIDs.Add(wallMask.GUID);
                            wallMask.Delete();
                        }
                    }
                    this.Result.DataContext.DeletePoint(February_Lwin1.EndingPoint);
                    deleteWallGUIDs.Add(February_Lwin1.GUID);
                    February_Lwin1.Delete();

                    var tmpWallMasks1 = relationWall.GetRoomWallMarks();
                    for (int j = tmpWallMasks1.Count - 1; j >= 0; j--)
                    {
                        var wallMask = tmpWallMasks1[j];
                        if (wallMask.GUID != mask.GUID)
                        {
                            deleteWallMarkGUIDs.Add(wallMask.GUID);
                            wallMask.Delete();
                        }
                    }

                    this.Result.DataContext.DeletePoint(relationWall.EndingPoint);
                    deleteWallGUIDs.Add(relationWall.GUID);
                    relationWall.Delete();

                    var tmpWallMasks2 = mask.Wall.GetRoomWallMarks();
                    for (int j = tmpWallMasks2.Count - 1; j >= 0; j--)
                    {
                        var wallMask = tmpWallMasks2[j];
                        if (wallMask.GUID != mask.GUID)
                        {
                            deleteWallMarkGUIDs.Add(wallMask.GUID);
                            wallMask.Delete();
                        }
                    }

                    this.Result.DataContext.DeletePoint(mask.Wall.EndingPoint);
                    deleteWallGUIDs.Add(mask.Wall.GUID);
                    mask.Wall.Delete();

                    var tmpWallMasks3 = February_Lwin2.GetRoomWallMarks();
                    for (int j = tmpWallMasks3.Count - 1; j >= 0; j--)
                    {
                        var wallMask = tmpWallMasks3[j];
                        if (wallMask.GUID != mask.GUID)
                        {
                            deleteWallMarkGUIDs.Add(wallMask.GUID);
                            wallMask.Delete();
                        }
                    }

                    deleteWallGUIDs.Add(February_Lwin2.GUID);
                    February_Lwin2.Delete();

                    // Sequences are renumbered once all four walls are gone.
                    this.Result.DataContext.RefreshAllPointsSequence();
                }
            }
        }
        /// <summary>
        /// 删除门窗或弧形墙后合并与其共线的相邻墙体
        /// </summary>
        private GaiaWall DeleteDoubleFaceAttachmentOrWallMarkSplitWall(GaiaWall curWall, out List<string> deleteWallGUIDs,
            out List<string> deleteRoomGUIDs, out List<string> deleteWallMarkGUIDs)
        {
            // The neighbouring walls and their outer points are captured before anything is
            // deleted.
            GaiaWall switchWall1 = curWall.GetLastWall();
            GaiaWall switchWall2 = curWall.GetNextWall();


            deleteWallGUIDs = new List<string>();
            deleteRoomGUIDs = new List<string>();
            deleteWallMarkGUIDs = new List<string>();
            // curWall and its room are reported even when no merge happens and curWall survives.
            deleteWallGUIDs.Add(curWall.GUID);
            deleteRoomGUIDs.Add(curWall.Room.GUID);

            GaiaPoint stPoint = curWall.StartingPoint,
                     stEndPoint = curWall.EndingPoint,
                     switchWall1And2StartPoint = stPoint.GetLastPoint(),
                        switchWall1And2EndPoint = stEndPoint.GetNextPoint();

            //判断三点一线;
            bool deleteValve = false;
            // If the previous point, curWall's start and curWall's end lie on one line, the
            // previous wall can be merged; the next test does the same for the following wall.
            if (Vector3Extensions.ThreePointInLine(switchWall1And2StartPoint.ToVector2(), stPoint.ToVector2(), stEndPoint.ToVector2()))
            {
                deleteValve = true;
            }
            bool deleteValve1 = false;
            if (Vector3Extensions.ThreePointInLine(stPoint.ToVector2(), stEndPoint.ToVector2(), switchWall1And2EndPoint.ToVector2()))
            {
                deleteValve1 = true;
            }

            GaiaWall lastWall = null;
            // If both neighbours are collinear, one wall from the previous point to the next point
            // replaces all three: 0–105, 105–195 and 195–300 become 0–300, and both inner points
            // are removed. If only one is collinear, the merged wall covers curWall and that
            // neighbour; if neither is, curWall stays.
            if (deleteValve && deleteValve1)
            {
                lastWall = GaiaWall.CreateWall(switchWall1And2StartPoint, switchWall1And2EndPoint);

                this.Result.DataContext.DeletePoint(stPoint);
                stPoint = null;
                this.Result.DataContext.DeletePoint(stEndPoint);
                stEndPoint = null;
            }
            else if (deleteValve)
            {
                lastWall = GaiaWall.CreateWall(switchWall1And2StartPoint, stEndPoint);
                this.Result.DataContext.DeletePoint(stPoint);
                stPoint = null;
            }
            else if (deleteValve1)
            {
                lastWall = GaiaWall.CreateWall(stPoint, switchWall1And2EndPoint);
                this.Result.DataContext.DeletePoint(stEndPoint);
                stEndPoint = null;
            }
            else
            {
                lastWall = curWall;
            }

            // A merged wall joins curWall's room and is placed right after curWall in wall order,
            // before curWall is deleted.
            if (lastWall != curWall)
            {
                lastWall.AddToRoom(curWall.Room);
                this.Result.DataContext.InsertWall(curWall, lastWall);
            }
            // Points are renumbered even when no merge took place.
            this.Result.DataContext.RefreshAllPointsSequence();
            // curWall and each merged neighbour are deleted together with their marks, and the
            // mark GUIDs are reported.
            if (deleteValve || deleteValve1)
            {

                var wallMasks = curWall.GetRoomWallMarks();
                for (int i = wallMasks.Count - 1; i >= 0; i--)
                {
                    var _m1 = wallMasks[i];
                    deleteWallMarkGUIDs.Add(_m1.GUID);
                    _m1.Delete();
                }
                curWall.Delete();
                curWall = null;
            }

            if (deleteValve)
            {
                deleteWallGUIDs.Add(switchWall1.GUID);
                var wallMasks = switchWall1.GetRoomWallMarks();
                for (int i = wallMasks.Count - 1; i >= 0; i--)
                {
                    var _m1 = wallMasks[i];
                    deleteWallMarkGUIDs.Add(_m1.GUID);
                    _m1.Delete();
                }
                switchWall1.Delete();
                switchWall1 = null;
            }

            if (deleteValve1)
            {
                deleteWallGUIDs.Add(switchWall2.GUID);
                var wallMasks = switchWall2.GetRoomWallMarks();
                for (int i = wallMasks.Count - 1; i >= 0; i--)
                {
                    var _m1 = wallMasks[i];
                    deleteWallMarkGUIDs.Add(_m1.GUID);
                    _m1.Delete();
                }
                switchWall2.Delete();
                switchWall2 = null;
            }
            // Returns the merged wall, or curWall unchanged when no neighbour was collinear.
            return lastWall;
        }


        #region 门窗的增加,删除,修改;
        #region 单墙门窗
        /// <summary>
        /// 在一面墙上增加门窗;
        /// </summary>
        public ManagerDoubleFaceAttachment AddDoubleFaceAttachment(GaiaWall wall, AttachmentType doubleFaceAttachmentType,
                Specification3 specification, int offsetOfStartingPoint, int heightFromGround, bool isFace)
        {
            ManagerDoubleFaceAttachment result = new ManagerDoubleFaceAttachment();
            this.SafeCall(result, () =>
            {
                //检查一下，墙体是否已经添加了墙柱和烟道
                if (wall.wallHaveWallColumn())
                {
                    throw new DrawingEngineeException("该墙面已经有墙柱或烟道,不能添加门、窗、垭口。");
                }
                createDoublefaceAttachmentOneWall(wall, doubleFaceAttachmentType, specification, offsetOfStartingPoint, heightFromGround, isFace, result);
            });
            return result;
        }

        private void createDoublefaceAttachmentOneWall(GaiaWall wall, AttachmentType doubleFaceAttachmentType,
                Specification3 specification, int offsetOfStartingPoint, int heightFromGround, bool isFace,
                ManagerDoubleFaceAttachment result)
        {
            // The opening is created without mirroring and then given its specification, with that
            // same specification as its display specification.
            var doubleFaceAttachment = DoubleFaceAttachment.CreateAttachment(wall.DataContext, doubleFaceAttachmentType, specification, heightFromGround, false, false, false, null);
            doubleFaceAttachment.UpdUpdateSpecificationAndHeightFromGroundate(specification, heightFromGround, false, specification);
            // The original wall's GUID is reported as deleted even when the split returns that
            // wall unchanged.
            result.deleteWallGUIDs.Add(wall.GUID);
            //add attch size must lessten wall size, else modify the wall length equals the attachment width;
            Vector2 v2 = new Vector2(wall.StartingPoint.X, wall.StartingPoint.Z);
            Vector2 v1 = new Vector2(wall.EndingPoint.X, wall.EndingPoint.Z);
            // An opening at least as long as the wall shrinks to the wall's length, rounded down,
            // and is centred: a wall 80.6 long with length 90 gives length 80 at offset 40. This
            // writes into the caller's Specification3 instance.
            if (Vector2.Distance(v1, v2) <= specification.Length)
            {
                specification.Length = Mathf.FloorToInt(Vector2.Distance(v1, v2));
                offsetOfStartingPoint = specification.Length / 2;
            }
            // Mark GUIDs from the split are unioned with any already in result.
            var newWall = this.AddDoubleFaceAttachmentOrWallMarkSplitWall(wall, specification, offsetOfStartingPoint, out List<string> deleteMarks, false);
            result.deleteWallMarkGUIDs = result.deleteWallMarkGUIDs.Union(deleteMarks).ToList();
            // isFace chooses which side of the opening the new middle piece carries, and the
            // opening is centred at half its length.
            if (isFace)
            {
                doubleFaceAttachment.AttachToFaceWall(newWall, specification.Length / 2);
            }
            else
            {
                doubleFaceAttachment.AttachToBackWall(newWall, specification.Length / 2);
            }
            result.AffactedWalls.Add(newWall);
            result.Attachment = doubleFaceAttachment;
        }
        #endregion
        #region LWindow
        public ManagerDoubleFaceAttachment AddDoubleFaceAttachmentLWin(GaiaPoint point, Specification3 LWinA_Specification, Specification3 LWinB_Specification, int heightFromGround)
        {
            ManagerDoubleFaceAttachment result = new ManagerDoubleFaceAttachment();
            this.SafeCall(result, () =>
            {
                //检查一下，墙体是否已经添加了墙柱和烟道
                if (point.GetStartPointWall().wallHaveWallColumnOrDoubleFaceAttachment() ||
                    point.GetEndPointWall().wallHaveWallColumnOrDoubleFaceAttachment())
                {
                    throw new DrawingEngineeException("该墙面已经有墙柱、烟道、门、窗、垭口。");
                }
                createDoubleFaceAttachmentLWinData(point, LWinA_Specification, LWinB_Specification, heightFromGround, result);
            });
            return result;
        }

        private void createDoubleFaceAttachmentLWinData(GaiaPoint point, Specification3 LWinA_Specification, Specification3 LWinB_Specification, int heightFromGround, ManagerDoubleFaceAttachment result)
        {
            // Leg A goes on the wall that ends at point and leg B on the wall that starts there.
            // Checking before adding keeps the GUID lists free of duplicates when
            // DragDoubleFaceAttachment fills the same result.
            var doubleFaceAttachment = DoubleFaceAttachment.CreateAttachmentLWin(point.DataContext, LWinA_Specification, LWinB_Specification, heightFromGround);
            var addFaceWall = point.GetEndPointWall();
            var addBackWall = point.GetStartPointWall();
            if (!result.deleteWallGUIDs.Contains(addFaceWall.GUID))
            {
                result.deleteWallGUIDs.Add(addFaceWall.GUID);
            }
            if (!result.deleteWallGUIDs.Contains(addBackWall.GUID))
            {
                result.deleteWallGUIDs.Add(addBackWall.GUID);
            }
            // Leg A is pushed into the corner: a wall 300 long with A of 90 gives offset 256,
            // which the split lowers to 255, leaving 210–300 with no trailing piece.
            Vector2 nextV2 = Vector2.MoveTowards(addFaceWall.StartingPoint.ToVector2(), addFaceWall.EndingPoint.ToVector2(), addFaceWall.GetWallRealDistance() - LWinA_Specification.Length / 2 + 1);
            int offsetOfStartingPoint = Mathf.FloorToInt(Vector2.Distance(addFaceWall.StartingPoint.ToVector2(), nextV2));
            var newWall = this.AddDoubleFaceAttachmentOrWallMarkSplitWall(addFaceWall, LWinA_Specification, offsetOfStartingPoint, out List<string> deleteMarks1, true);
            // Leg B starts at the corner: B of 60 gives offset 29, which is raised to 30 with no
            // leading piece, so B occupies 0–60.
            var newfacewall = this.AddDoubleFaceAttachmentOrWallMarkSplitWall(addBackWall, LWinB_Specification, LWinB_Specification.Length / 2 - 1, out List<string> deleteMarks2, true);
            var newAllMasks = deleteMarks1.Union(deleteMarks2).ToList();
            result.deleteWallMarkGUIDs = result.deleteWallMarkGUIDs.Union(newAllMasks).ToList();
            // Only the A-leg wall holds the opening, while the B-leg wall is reported as affected.
            doubleFaceAttachment.AttachToFaceWall(newWall, LWinA_Specification.Length / 2);
            if (!result.AffactedWalls.Contains(newWall))
            {
                result.AffactedWalls.Add(newWall);
            }
            if (!result.AffactedWalls.Contains(newfacewall))
            {
                result.AffactedWalls.Add(newfacewall);
            }
            result.Attachment = doubleFaceAttachment;
        }
        #endregion
        /// <summary>
        /// 在两面墙上增加门窗;
        /// </summary>
        public ManagerDoubleFaceAttachment AddDoubleFaceAttachment(GaiaWall facewall, GaiaWall backWall, AttachmentType doubleFaceAttachmentType,
                Specification3 specification, int offsetOfFaceWallStartingPoint, int offsetOffBackWallSartingPoint, int heightFromGround)
        {
            ManagerDoubleFaceAttachment result = new ManagerDoubleFaceAttachment();
            this.SafeCall(result, () =>
            {
                //检查一下，墙体是否已经添加了墙柱和烟道
                if (facewall.wallHaveWallColumn())
                {
                    throw new DrawingEngineeException("该墙面已经有墙柱或烟道,不能添加门、窗、垭口。");
                }
                if (backWall.wallHaveWallColumn())
                {
                    throw new DrawingEngineeException("该墙面已经有墙柱或烟道,不能添加门、窗、垭口。");
                }
                createDoublefaceAttachmentTwoWall(facewall, backWall, doubleFaceAttachmentType, specification, offsetOfFaceWallStartingPoint, offsetOffBackWallSartingPoint, heightFromGround, result);
            });
            return result;
        }



        private void createDoublefaceAttachmentTwoWall(GaiaWall facewall, GaiaWall backWall, AttachmentType doubleFaceAttachmentType,
                                Specification3 specification, int offsetOfFaceWallStartingPoint, int offsetOffBackWallSartingPoint, int heightFromGround, ManagerDoubleFaceAttachment result)
        {
            // Both original walls are reported as deleted before they are split.
            result.deleteWallGUIDs.Add(facewall.GUID);
            result.deleteWallGUIDs.Add(backWall.GUID);
            var doubleFaceAttachment = DoubleFaceAttachment.CreateAttachment(facewall.DataContext, doubleFaceAttachmentType, specification, heightFromGround, false, false, false, null);
            doubleFaceAttachment.UpdUpdateSpecificationAndHeightFromGroundate(specification, heightFromGround, false, specification);
            Vector2 face1 = new Vector2(facewall.StartingPoint.X, facewall.StartingPoint.Z);
            Vector2 face2 = new Vector2(facewall.EndingPoint.X, facewall.EndingPoint.Z);
            Vector2 back1 = new Vector2(backWall.StartingPoint.X, backWall.StartingPoint.Z);
            Vector2 back2 = new Vector2(backWall.EndingPoint.X, backWall.EndingPoint.Z);

            //if enter this if code, user know the doublefaceAttchment is not same width bettween facewall to backwall;
            if (specification.Length > Vector2.Distance(face1, face2) || specification.Length > Vector2.Distance(back1, back2))
            {
                //according to one bigest wall to measure the attchment size and deleted the small wall size;
                if (Vector2.Distance(face1, face2) > Vector2.Distance(back1, back2))
                {
                    // When the face wall is the longer one, the opening takes the back wall's
                    // length, rounded down, centred on that wall, and the face offset becomes
                    // where that centre projects onto the face wall.
                    specification.Length = Mathf.FloorToInt(Vector2.Distance(back1, back2));
                    offsetOffBackWallSartingPoint = specification.Length / 2;

                    Vector2 toBackV2 = Vector2.MoveTowards(back1, back2, offsetOffBackWallSartingPoint);
                    var vertical = Vector3Extensions.GetVerticalResult(new Vector3(toBackV2.x, 0, toBackV2.y), new Vector3(face1.x, 0, face1.y), new Vector3(face2.x, 0, face2.y));
                    offsetOfFaceWallStartingPoint = Mathf.FloorToInt(Vector2.Distance(new Vector2(vertical.VerticalPoint.x, vertical.VerticalPoint.z), face1));
                }
                else
                {
                    // Otherwise the opening is sized to the face wall, centred on it, and the back
                    // offset is taken from the projection onto the back wall.
                    specification.Length = Mathf.FloorToInt(Vector2.Distance(face1, face2));
                    offsetOfFaceWallStartingPoint = specification.Length / 2;

                    Vector2 toFaceV2 = Vector2.MoveTowards(face1, face2, offsetOfFaceWallStartingPoint);
                    var vertical = Vector3Extensions.GetVerticalResult(new Vector3(toFaceV2.x, 0, toFaceV2.y), new Vector3(back1.x, 0, back1.y), new Vector3(back2.x, 0, back2.y));
                    offsetOffBackWallSartingPoint = Mathf.FloorToInt(Vector2.Distance(new Vector2(vertical.VerticalPoint.x, vertical.VerticalPoint.z), back1));
                }
            }
            else
            {
                // In the normal case the face offset is kept and the back offset is recomputed
                // from the projection, replacing the value passed in. Face wall (0,0)–(300,0) and
                // back wall (0,24)–(280,24) with face offset 150 give a back offset of 150.
                Vector2 toFaceV2 = Vector2.MoveTowards(face1, face2, offsetOfFaceWallStartingPoint);
                var vertical = Vector3Extensions.GetVerticalResult(new Vector3(toFaceV2.x, 0, toFaceV2.y), new Vector3(back1.x, 0, back1.y), new Vector3(back2.x, 0, back2.y));
                offsetOffBackWallSartingPoint = Mathf.FloorToInt(Vector2.Distance(new Vector2(vertical.VerticalPoint.x, vertical.VerticalPoint.z), back1));
            }
            //内墙和外墙的门窗必须在一个点上,以外墙为基点计算内墙偏移量;
            var newFaceWall = this.AddDoubleFaceAttachmentOrWallMarkSplitWall(facewall, specification, offsetOfFaceWallStartingPoint, out List<string> deleteMarks1, false);
            doubleFaceAttachment.AttachToFaceWall(newFaceWall, specification.Length / 2);
            result.AffactedWalls.Add(newFaceWall);
            var newBackWall = this.AddDoubleFaceAttachmentOrWallMarkSplitWall(backWall, specification, offsetOffBackWallSartingPoint, out List<string> deleteMarks2, false);
            // This replaces any mark GUIDs already in result instead of adding to them.
            result.deleteWallMarkGUIDs = deleteMarks1.Union(deleteMarks2).ToList();
            doubleFaceAttachment.AttachToBackWall(newBackWall, specification.Length / 2);
            result.AffactedWalls.Add(newBackWall);
            result.Attachment = doubleFaceAttachment;
        }


        /// <summary>
        /// 移动门窗
        /// </summary>
        public CommonActionResult UpdateDoubleFaceAttachmentOffsetOfStartingPoint(DoubleFaceAttachment attachment, int offsetOfStartingPoint, bool isFace)
        {
            CommonActionResult result = new CommonActionResult();
            this.SafeCall(result, () =>
            {
                // Only the offset on one side changes; the wall pieces made when the opening was
                // added are not split again.
                if (isFace)
                {
                    attachment.UpdateOffsetOfFaceWallStartingPoint(offsetOfStartingPoint);
                }
                else
                {
                    attachment.UpdateOffsetOfBackWallStartingPoint(offsetOfStartingPoint);
                }
            });
            return result;
        }

        /// <summary>
        /// 调整DoubleFace属性
        /// </summary>
        public ManagerDoubleFaceAttachment UpdateDoubleFaceAttachmentSpeication(GaiaDrawingEnginee.Attachment.DoubleFaceAttachment attachment, Specification3 specification, int? heightFromGround, bool mirrorX, bool mirrorZ, Specification3 displaySpecification)
        {
            // Propagation flags are cleared before the snapshot, as in SetWallDistance.
            this.SetAllAttachmentRoomNeedChangeAndAllRoomIsChanged();
            ManagerDoubleFaceAttachment result = new ManagerDoubleFaceAttachment();
            this.SafeCall(result, () =>
            {
                if (this.IsCallingLogRequired)
                {
                    StringBuilder sbd = new StringBuilder();
                    sbd.AppendLine(" var attachment =this.Result.DataContext.GetDoubleFaceAttachment(\"" + attachment.GUID + "\");");
                    sbd.AppendLine(" var specification = new AttachmentSpecification{\r\n                                Length =" + specification.Length.ToString() + ",\r\n                                Width = " + specification.Width.ToString() + ",\r\n                                Height = " + specification.Height.ToString() + "};");
                    sbd.AppendLine(" int? heightFromGround = null;");
                    if (heightFromGround.HasValue)
                    {
                        sbd.AppendLine("heightFromGround=" + heightFromGround.Value.ToString() + ";");
                    }
                    sbd.AppendLine("objDrawingEnginee.UpdateDoubleFaceAttachmentSpeication(attachment,specification,offsetOfStartingPoint,heightFromGround);");
                    this.WriteAPILog(sbd.ToString());
                }
                //更新规格后将门窗起始点归中
                attachment.UpdUpdateSpecificationAndHeightFromGroundate(specification, heightFromGround, true, displaySpecification);
                attachment.UpdateMirror(mirrorX, mirrorZ);
                result.Attachment = attachment;
                // When the opening has a back wall, only that wall is resized to the new length;
                // the face wall is resized only when there is no back wall. The resize then moves
                // the room across the opening through the flags.
                if (!string.IsNullOrEmpty(attachment.AttachedWallBackGUID))
                {
                    // The opening is centred again on the resized wall.
                    attachment.UpdateOffsetOfBackWallStartingPoint(specification.Length / 2);
                    var gaiaWall = this.Result.DataContext.GetWall(attachment.AttachedWallBackGUID);
                    this.ChangedDoubleFaceAttachmentOrWallMarkSetWallSize(gaiaWall.Room, gaiaWall, specification.Length, displaySpecification.Length, false, true);
                    result.AffactedWalls.Add(gaiaWall);
                }
                else
                    if (!string.IsNullOrEmpty(attachment.AttachedWallFaceGUID))
                {
                    attachment.UpdateOffsetOfFaceWallStartingPoint(specification.Length / 2);
                    var gaiaWall = this.Result.DataContext.GetWall(attachment.AttachedWallFaceGUID);
                    this.ChangedDoubleFaceAttachmentOrWallMarkSetWallSize(gaiaWall.Room, gaiaWall, specification.Length, displaySpecification.Length, false, true);
                    result.AffactedWalls.Add(gaiaWall);
                }
                result.refreshRoomGUIDs = this.getRefreshRoomGUIDs();
            });
            return result;
        }


        public ManagerDoubleFaceAttachment DragEndUpdateDoubleFaceattachmentSpeication(DoubleFaceAttachment attachment, Specification3 specification, Specification3 displaySpecification, bool moveToLeft)
        {
            ManagerDoubleFaceAttachment result = new ManagerDoubleFaceAttachment();
            this.SafeCall(result, () =>
            {
                // The old length is kept because the neighbouring wall absorbs the difference.
                var preLength = attachment.Specification.Length;
                attachment.UpdUpdateSpecificationAndHeightFromGroundate(specification, attachment.HeightFromGround, true, displaySpecification);
                result.Attachment = attachment;
                if (moveToLeft)
                {
                    //移到第一个墙体
                    if (!string.IsNullOrEmpty(attachment.AttachedWallBackGUID))
                    {
                        // moveToLeft: the wall before the back-side piece grows by the old length
                        // minus the new one, rounded up, so a wall of 200 with an opening going
                        // from 90 to 70 becomes 220.
                        attachment.UpdateOffsetOfBackWallStartingPoint(specification.Length / 2);
                        var gaiaWall = this.Result.DataContext.GetWall(attachment.AttachedWallBackGUID);
                        var lastWall = gaiaWall.GetLastWall();
                        // The set flags are captured beforehand and cleared again afterwards if
                        // they were not set, so a drag does not mark walls as entered by the user.
                        bool isSettedC = lastWall.isSetted;
                        bool isSettedO = gaiaWall.isSetted;
                        var changedSize = Mathf.CeilToInt(lastWall.GetWallRealDistance() + (preLength - specification.Length));
                        this.ChangedDoubleFaceAttachmentOrWallMarkSetWallSize(lastWall.Room, lastWall, changedSize, changedSize * 10, false, true);
                        result.AffactedWalls.Add(lastWall);
                        if (!isSettedC) lastWall.setWallDisplayDistanceToFalse();
                        if (!isSettedO) gaiaWall.setWallDisplayDistanceToFalse();
                    }
                    if (!string.IsNullOrEmpty(attachment.AttachedWallFaceGUID))
                    {
                        // The face-side piece is just resized to the new length and re-centred.
                        attachment.UpdateOffsetOfFaceWallStartingPoint(specification.Length / 2);
                        var gaiaWall = this.Result.DataContext.GetWall(attachment.AttachedWallFaceGUID);
                        bool isSetted = gaiaWall.isSetted;
                        this.ChangedDoubleFaceAttachmentOrWallMarkSetWallSize(gaiaWall.Room, gaiaWall, specification.Length, specification.Length * 10, false, true);
                        result.AffactedWalls.Add(gaiaWall);
                        gaiaWall.setWallDisplayDistance(specification.Length * 10, true);
                        if (!isSetted) gaiaWall.setWallDisplayDistanceToFalse();
                    }
                    if (!string.IsNullOrEmpty(attachment.AttachedWallBackGUID))
                    {
                        attachment.UpdateOffsetOfBackWallStartingPoint(specification.Length / 2);
                        var gaiaWall = this.Result.DataContext.GetWall(attachment.AttachedWallBackGUID);
                        gaiaWall.setWallDisplayDistance(specification.Length * 10, true);
                    }
                }
                else
                {
                    //移到第二个墙体
                    if (!string.IsNullOrEmpty(attachment.AttachedWallFaceGUID))
                    {
                        // The mirror case: the wall before the face-side piece absorbs the
                        // difference, and the back-side piece is resized.
                        attachment.UpdateOffsetOfFaceWallStartingPoint(specification.Length / 2);
                        var gaiaWall = this.Result.DataContext.GetWall(attachment.AttachedWallFaceGUID);
                        var lastWall = gaiaWall.GetLastWall();
                        bool isSettedC = lastWall.isSetted;
                        bool isSettedO = gaiaWall.isSetted;
                        var changedSize = Mathf.CeilToInt(lastWall.GetWallRealDistance() + (preLength - specification.Length));
                        this.ChangedDoubleFaceAttachmentOrWallMarkSetWallSize(lastWall.Room, lastWall, changedSize, changedSize * 10, false, true);
                        result.AffactedWalls.Add(lastWall);
                        if (!isSettedC) lastWall.setWallDisplayDistanceToFalse();
                        if (!isSettedO) gaiaWall.setWallDisplayDistanceToFalse();
                    }
                    if (!string.IsNullOrEmpty(attachment.AttachedWallBackGUID))
                    {
                        attachment.UpdateOffsetOfBackWallStartingPoint(specification.Length / 2);
                        var gaiaWall = this.Result.DataContext.GetWall(attachment.AttachedWallBackGUID);
                        bool isSetted = gaiaWall.isSetted;
                        this.ChangedDoubleFaceAttachmentOrWallMarkSetWallSize(gaiaWall.Room, gaiaWall, specification.Length, specification.Length * 10, false, true);
                        result.AffactedWalls.Add(gaiaWall);
                        gaiaWall.setWallDisplayDistance(specification.Length * 10, true);
                        if (!isSetted) gaiaWall.setWallDisplayDistanceToFalse();
                    }
                    if (!string.IsNullOrEmpty(attachment.AttachedWallFaceGUID))
                    {
                        attachment.UpdateOffsetOfFaceWallStartingPoint(specification.Length / 2);
                        var gaiaWall = this.Result.DataContext.GetWall(attachment.AttachedWallFaceGUID);
                        gaiaWall.setWallDisplayDistance(specification.Length * 10, true);
                    }
                }
                result.refreshRoomGUIDs = this.getRefreshRoomGUIDs();
            });
            return result;
        }

        /// <summary>
        /// L型窗更新
        /// </summary>
        /// <param name="attachment"></param>
        /// <param name="Aspecification"></param>
        /// <param name="Bspecification"></param>
        /// <param name="heightFromGround"></param>
        /// <returns></returns>
        public ManagerDoubleFaceAttachment UpdateDoubleFaceAttachmentLWinSpeication(DoubleFaceAttachment attachment, Specification3 Aspecification, Specification3 Bspecification, int? heightFromGround, Specification3 AdisplaySpecification, Specification3 BdisplaySpecification)
        {
            this.SetAllAttachmentRoomNeedChangeAndAllRoomIsChanged();
            ManagerDoubleFaceAttachment result = new ManagerDoubleFaceAttachment();
            this.SafeCall(result, () =>
            {
                // Both legs are updated together from the A and B specifications and their display
                // specifications.
                attachment.UpdUpdateLWinSpecificationAndHeightFromGroundate(Aspecification, heightFromGround, AdisplaySpecification, Bspecification, BdisplaySpecification);
                result.Attachment = attachment;
                // The B leg's centre is written first and then replaced by the A leg's centre,
                // so the face offset kept is the A-leg one.
                attachment.UpdateOffsetOfFaceWallStartingPoint(Bspecification.Length / 2);
                attachment.UpdateOffsetOfFaceWallStartingPoint(Aspecification.Length / 2);
                // Leg A is the face wall, and leg B is the wall that starts at its end, as
                // createDoubleFaceAttachmentLWinData laid them out.
                var gaiaWallA = this.Result.DataContext.GetWall(attachment.AttachedWallFaceGUID);
                this.ChangedDoubleFaceAttachmentOrWallMarkSetWallSize(gaiaWallA.Room, gaiaWallA, Aspecification.Length, AdisplaySpecification.Length, false, true);
                result.AffactedWalls.Add(gaiaWallA);

                var gaiaWallB = gaiaWallA.EndingPoint.GetStartPointWall();
                this.ChangedDoubleFaceAttachmentOrWallMarkSetWallSize(gaiaWallB.Room, gaiaWallB, Bspecification.Length, BdisplaySpecification.Length, false, true);
                result.AffactedWalls.Add(gaiaWallB);
                result.refreshRoomGUIDs = this.getRefreshRoomGUIDs();
            });
            return result;
        }

        public ManagerDoubleFaceAttachment DragEndUpdateDoubleFaceattachmentLWinSpeication(DoubleFaceAttachment attachment, Specification3 specification, Specification3 displaySpecification, bool moveToLeft)
        {
            ManagerDoubleFaceAttachment result = new ManagerDoubleFaceAttachment();
            this.SafeCall(result, () =>
            {
                // moveToLeft resizes leg A and lets the wall before it absorb the change;
                // otherwise leg B is resized and the wall after it absorbs the change.
                var preLength = 0;
                //移到第一个墙体
                if (moveToLeft)
                {
                    preLength = attachment.Specification.Length;
                    attachment.UpdUpdateLWinSpecificationAndHeightFromGroundate(specification, attachment.HeightFromGround, displaySpecification, attachment.LWinBSpecification, attachment.LWinBDisplaySpecification);
                }
                else
                {
                    preLength = attachment.LWinBSpecification.Length;
                    attachment.UpdUpdateLWinSpecificationAndHeightFromGroundate(attachment.Specification, attachment.HeightFromGround, attachment.displaySpecification, specification, displaySpecification);
                }

                result.Attachment = attachment;
                if (moveToLeft)
                {
                    var gaiaWall = this.Result.DataContext.GetWall(attachment.AttachedWallFaceGUID);

                    // dis is the old length minus the new one: a wall of 200 before A, with A
                    // going from 90 to 70, becomes 220.
                    var dis = preLength - specification.Length;

                    var lastWall = gaiaWall.GetLastWall();
                    bool isSettedC = lastWall.isSetted;
                    bool isSettedO = gaiaWall.isSetted;
                    var changedSize = Mathf.CeilToInt(lastWall.GetWallRealDistance() + dis);
                    this.ChangedDoubleFaceAttachmentOrWallMarkSetWallSize(lastWall.Room, lastWall, changedSize, changedSize * 10, false, true);
                    result.AffactedWalls.Add(lastWall);

                    attachment.UpdateOffsetOfFaceWallStartingPoint(specification.Length / 2);

                    this.ChangedDoubleFaceAttachmentOrWallMarkSetWallSize(gaiaWall.Room, gaiaWall, specification.Length, displaySpecification.Length, false, true);
                    result.AffactedWalls.Add(gaiaWall);
                    if (!isSettedC) lastWall.setWallDisplayDistanceToFalse();
                    if (!isSettedO) gaiaWall.setWallDisplayDistanceToFalse();
                }
                else
                {
                    //移到第二个墙体
                    var gaiaWall = this.Result.DataContext.GetWall(attachment.AttachedWallFaceGUID).EndingPoint.GetStartPointWall();

                    var dis = preLength - specification.Length;

                    // In this branch lastWall is the wall after leg B, and isSettedC and isSettedO
                    // belong to leg B and that wall respectively.
                    var lastWall = gaiaWall.GetNextWall();
                    bool isSettedC = gaiaWall.isSetted;
                    bool isSettedO = lastWall.isSetted;
                    var changedSize = Mathf.CeilToInt(lastWall.GetWallRealDistance() + dis);

                    this.ChangedDoubleFaceAttachmentOrWallMarkSetWallSize(gaiaWall.Room, gaiaWall, specification.Length, displaySpecification.Length, false, true);
                    result.AffactedWalls.Add(gaiaWall);

                    this.ChangedDoubleFaceAttachmentOrWallMarkSetWallSize(lastWall.Room, lastWall, changedSize, changedSize * 10, false, true);
                    result.AffactedWalls.Add(lastWall);
                    if (!isSettedC) gaiaWall.setWallDisplayDistanceToFalse();
                    if (!isSettedO) lastWall.setWallDisplayDistanceToFalse();
                }
                result.refreshRoomGUIDs = this.getRefreshRoomGUIDs();
            });
            return result;
        }

        /// <summary>
        /// 删除DoubleFace
        /// </summary>
        /// <param name="attachment"></param>
        /// <returns></returns>
        public ManagerDoubleFaceAttachment DeleteDoubleFaceAttachment(GaiaDrawingEnginee.Attachment.DoubleFaceAttachment attachment)
        {
            ManagerDoubleFaceAttachment result = new ManagerDoubleFaceAttachment();
            this.SafeCall(result, () =>
            {
                List<string> deleteWallGUIDs = new List<string>();
                List<string> deleteRoomGUIDs = new List<string>();
                List<string> deleteWallMarkGUIDs = new List<string>();

                List<string> deleteWallGUIDs1 = new List<string>();
                List<string> deleteRoomGUIDs1 = new List<string>();
                List<string> deleteWallMarkGUIDs1 = new List<string>();

                // An L bay window holds both legs in a row starting at its face wall, so both
                // pieces are merged back; other openings merge the face wall and/or back wall they
                // sit on.
                if (attachment.Type == AttachmentType.LBayWindow)
                {
                    var wall1 = this.Result.DataContext.GetWall(attachment.AttachedWallFaceGUID);
                    var wall2 = wall1.EndingPoint.GetStartPointWall();
                    var curWall1 = this.DeleteDoubleFaceAttachmentOrWallMarkSplitWall(wall1, out deleteWallGUIDs, out deleteRoomGUIDs, out deleteWallMarkGUIDs);
                    result.AffactedWalls.Add(curWall1);
                    var curWall2 = this.DeleteDoubleFaceAttachmentOrWallMarkSplitWall(wall2, out deleteWallGUIDs1, out deleteRoomGUIDs1, out deleteWallMarkGUIDs1);
                    result.AffactedWalls.Add(curWall2);
                }
                else
                {
                    if (!string.IsNullOrEmpty(attachment.AttachedWallFaceGUID))
                    {
                        var wall1 = this.Result.DataContext.GetWall(attachment.AttachedWallFaceGUID);
                        var curWall1 = this.DeleteDoubleFaceAttachmentOrWallMarkSplitWall(wall1, out deleteWallGUIDs, out deleteRoomGUIDs, out deleteWallMarkGUIDs);
                        result.AffactedWalls.Add(curWall1);
                    }
                    if (!string.IsNullOrEmpty(attachment.AttachedWallBackGUID))
                    {
                        var wall1 = this.Result.DataContext.GetWall(attachment.AttachedWallBackGUID);
                        var curWall1 = this.DeleteDoubleFaceAttachmentOrWallMarkSplitWall(wall1, out deleteWallGUIDs1, out deleteRoomGUIDs1, out deleteWallMarkGUIDs1);
                        result.AffactedWalls.Add(curWall1);
                    }
                }
                // Union drops duplicate GUIDs from the two merges.
                result.deleteWallGUIDs = deleteWallGUIDs.Union(deleteWallGUIDs1).ToList();
                result.deleteRoomGUIDs = deleteRoomGUIDs.Union(deleteRoomGUIDs1).ToList();
                result.deleteWallMarkGUIDs = deleteWallMarkGUIDs.Union(deleteWallMarkGUIDs1).ToList();
                // The opening is deleted only after its walls have been merged.
                attachment.Delete();
                result.Attachment = attachment;
            }
            );
            return result;
        }

        /// <summary>
        /// 拖拽门窗
        /// </summary>
        /// <param name="attachment"></param>
        /// <returns></returns>
        public ManagerDoubleFaceAttachment DragDoubleFaceAttachment(DoubleFaceAttachment attachment, GaiaPoint point, GaiaWall addFaceWall, GaiaWall addBackWall, int offsetOfFaceWallStartingPoint, int offsetOffBackWallSartingPoint)
        {
            ManagerDoubleFaceAttachment result = new ManagerDoubleFaceAttachment();
            this.SafeCall(result, () =>
            {
                // Moving an opening deletes it, merges its walls and builds it again, so its type
                // and copies of both specifications are taken first.
                var type = attachment.Type;

                //复制原有规格
                var attach = new Specification3()
                {
                    Width = attachment.Specification.Width,
                    Length = attachment.Specification.Length,
                    Height = attachment.Specification.Height
                };

                var display = new Specification3();
                display.Width = attachment.displaySpecification.Width;
                display.Length = attachment.displaySpecification.Length;
                display.Height = attachment.displaySpecification.Height;

                var attach1 = new Specification3()
                {
                    Width = attachment.LWinBSpecification.Width,
                    Length = attachment.LWinBSpecification.Length,
                    Height = attachment.LWinBSpecification.Height
                };

                var display1 = new Specification3();
                display1.Width = attachment.LWinBDisplaySpecification.Width;
                display1.Length = attachment.LWinBDisplaySpecification.Length;
                display1.Height = attachment.LWinBDisplaySpecification.Height;

                // A missing height from ground becomes 0 for the rebuilt opening.
                var heightFromGround = 0;
                if (attachment.HeightFromGround.HasValue)
                {
                    heightFromGround = attachment.HeightFromGround.Value;
                }

                Vector3 fa = Vector3.zero;
                Vector3 ba = Vector3.zero;
                string faGUID = null;
                string baGUID = null;

                // Target positions are turned into world points now, because the target walls may
                // be merged away below; the offsets are then measured again on the merged wall and
                // rounded up.
                if (addFaceWall != null)
                {
                    faGUID = addFaceWall.GUID;
                    fa = Vector3.MoveTowards(addFaceWall.StartingPoint.ToVector3(), addFaceWall.EndingPoint.ToVector3(), offsetOfFaceWallStartingPoint);
                    if (addFaceWall.wallHaveWallColumn())
                    {
                        throw new DrawingEngineeException("该墙面已经有墙柱或烟道,不能添加门、窗、垭口。");
                    }
                }

                if (addBackWall != null)
                {
                    baGUID = addBackWall.GUID;
                    ba = Vector3.MoveTowards(addBackWall.StartingPoint.ToVector3(), addBackWall.EndingPoint.ToVector3(), offsetOffBackWallSartingPoint);
                    if (addBackWall.wallHaveWallColumn())
                    {
                        throw new DrawingEngineeException("该墙面已经有墙柱或烟道,不能添加门、窗、垭口。");
                    }
                }


                #region 删除门窗挂载墙体
                List<string> deleteWallGUIDs = new List<string>();
                List<string> deleteRoomGUIDs = new List<string>();
                List<string> deleteWallMarkGUIDs = new List<string>();

                List<string> deleteWallGUIDs1 = new List<string>();
                List<string> deleteRoomGUIDs1 = new List<string>();
                List<string> deleteWallMarkGUIDs1 = new List<string>();

                // The targets start as given and are swapped for the merged wall when their GUID
                // is among the deleted ones.
                GaiaWall curWall = addFaceWall, curWall1 = addBackWall;
                if (attachment.Type == AttachmentType.LBayWindow)
                {
                    var wall1 = this.Result.DataContext.GetWall(attachment.AttachedWallFaceGUID);
                    var wall2 = wall1.EndingPoint.GetStartPointWall();
                    var soonCurWall = this.DeleteDoubleFaceAttachmentOrWallMarkSplitWall(wall1, out deleteWallGUIDs, out deleteRoomGUIDs, out deleteWallMarkGUIDs);
                    result.AffactedWalls.Add(soonCurWall);
                    var soonCurWall1 = this.DeleteDoubleFaceAttachmentOrWallMarkSplitWall(wall2, out deleteWallGUIDs1, out deleteRoomGUIDs1, out deleteWallMarkGUIDs1);
                    result.AffactedWalls.Add(soonCurWall1);
                }
                else
                {
                    //delete face wall
                    if (!string.IsNullOrEmpty(attachment.AttachedWallFaceGUID))
                    {
                        var wall1 = this.Result.DataContext.GetWall(attachment.AttachedWallFaceGUID);
                        var soonCurWall = this.DeleteDoubleFaceAttachmentOrWallMarkSplitWall(wall1, out deleteWallGUIDs, out deleteRoomGUIDs, out deleteWallMarkGUIDs);
                        result.AffactedWalls.Add(soonCurWall);
                        if (faGUID != null && deleteWallGUIDs.Contains(faGUID))
                        {
                            curWall = soonCurWall;
                            offsetOfFaceWallStartingPoint = Mathf.CeilToInt(Vector3.Distance(curWall.StartingPoint.ToVector3(), fa));
                        }
                        if (baGUID != null && deleteWallGUIDs.Contains(baGUID))
                        {
                            curWall1 = soonCurWall;
                            offsetOffBackWallSartingPoint = Mathf.CeilToInt(Vector3.Distance(curWall1.StartingPoint.ToVector3(), ba));
                        }
                    }
                    // delete back wall
                    if (!string.IsNullOrEmpty(attachment.AttachedWallBackGUID))
                    {
                        var wall1 = this.Result.DataContext.GetWall(attachment.AttachedWallBackGUID);
                        var soonCurWall1 = this.DeleteDoubleFaceAttachmentOrWallMarkSplitWall(wall1, out deleteWallGUIDs1, out deleteRoomGUIDs1, out deleteWallMarkGUIDs1);
                        result.AffactedWalls.Add(soonCurWall1);
                        if (faGUID != null && deleteWallGUIDs1.Contains(faGUID))
                        {
                            curWall = soonCurWall1;
                            offsetOfFaceWallStartingPoint = Mathf.CeilToInt(Vector3.Distance(curWall.StartingPoint.ToVector3(), fa));
                        }
                        if (baGUID != null && deleteWallGUIDs1.Contains(baGUID))
                        {
                            curWall1 = soonCurWall1;
                            offsetOffBackWallSartingPoint = Mathf.CeilToInt(Vector3.Distance(curWall1.StartingPoint.ToVector3(), ba));
                        }
                    }
                }
                result.deleteWallGUIDs = deleteWallGUIDs.Union(deleteWallGUIDs1).ToList();
                result.deleteRoomGUIDs = deleteRoomGUIDs.Union(deleteRoomGUIDs1).ToList();
                result.deleteWallMarkGUIDs = deleteWallMarkGUIDs.Union(deleteWallMarkGUIDs1).ToList();
                #endregion
                // delete attachment
                attachment.Delete();

                //add new door or window

                if (type == AttachmentType.LBayWindow)
                {
                    // L bay windows are rebuilt at point from the copied leg specifications, not
                    // at the wall offsets.
                    this.createDoubleFaceAttachmentLWinData(point, attach, attach1, heightFromGround, result);
                }
                else
                {
                    // Two targets give a two-sided opening and one target gives a single-sided
                    // opening on that side; with no target, no new opening is created.
                    if (curWall1 != null && curWall != null)
                    {
                        this.createDoublefaceAttachmentTwoWall(curWall, curWall1, type, attach, offsetOfFaceWallStartingPoint, offsetOffBackWallSartingPoint, heightFromGround, result);
                    }
                    else
                    if (curWall != null)
                    {
                        this.createDoublefaceAttachmentOneWall(curWall, type, attach, offsetOfFaceWallStartingPoint, heightFromGround, true, result);
                    }
                    else
                    if (curWall1 != null)
                    {
                        this.createDoublefaceAttachmentOneWall(curWall1, type, attach, offsetOffBackWallSartingPoint, heightFromGround, false, result);
                    }
                }
            });
            return result;
        }



        #endregion
        #region 房间地面标记增，删，改和移动
        /// <summary>
        /// 添加一个房间标记
        /// </summary>
        public ManagerRoomFloorMarkResult AddRoomFloorMark(GaiaRoom room, RoomFloorMarkType markType, Vector3 position, Specification3 specification)
        {

            ManagerRoomFloorMarkResult result = new ManagerRoomFloorMarkResult();
            this.SafeCall(result, () =>
            {
                if (this.IsCallingLogRequired)
                {
                    StringBuilder sbd = new StringBuilder();
                    sbd.AppendLine(" var room =this.Result.DataContext.GetRoom(\"" + room.GUID + "\");");
                    sbd.AppendLine(" var markType =RoomFloorMarkType." + markType.ToString() + ";");
                    sbd.AppendLine(" var position = new Vector3(" + position.x.ToString() + "," + position.y.ToString() + ");");
                    sbd.Append("Specification2 specification=null;");
                    if (specification != null)
                    {
                        sbd.Append("  specification= new Specification2{Length=" + specification.Length.ToString() + ",Width=" + specification.Width.ToString() + "}; ");
                    }
                    sbd.AppendLine("objDrawingEnginee.AddRoomFloorMark(room,markType,position,specification);");
                    this.WriteAPILog(sbd.ToString());
                }
                // The factory creates the mark in the data context for room at position.
                var newRoomFloorMark = RoomFloorMark.CreateRoomFloorMark(this.Result.DataContext, room, markType, position, specification);
                result.AffactedRoomFloorMark = newRoomFloorMark;
            }
            );
            return result;
        }

        /// <summary>
        /// 更新一个房间的标记
        /// </summary>
        public ManagerRoomFloorMarkResult UpdateRoomFloorMark(RoomFloorMark mask, Specification3 specification)
        {

            ManagerRoomFloorMarkResult result = new ManagerRoomFloorMarkResult();
            this.SafeCall(result, () =>
            {
                // Only the specification changes; the mark keeps its position.
                mask.UpdateSpecification(specification);
                result.AffactedRoomFloorMark = mask;
            }
            );
            return result;
        }


        /// <summary>
        ///  移除一个房间上的地标；
        /// </summary>
        public ManagerRoomFloorMarkResult DeleteRoomFloorMark(RoomFloorMark mask)
        {
            ManagerRoomFloorMarkResult result = new ManagerRoomFloorMarkResult();
            this.SafeCall(result, () =>
            {
                if (this.IsCallingLogRequired)
                {
                    StringBuilder sbd = new StringBuilder();
                    sbd.AppendLine(" var mask =this.Result.DataContext.GetRoomFloorMark(\"" + mask.GUID + "\");");
                    sbd.AppendLine("objDrawingEnginee.DeleteRoomFloorMark(mask);");
                    this.WriteAPILog(sbd.ToString());
                }
                mask.Delete();
                result.AffactedRoomFloorMark = mask;
            }
            );
            return result;
        }

        public CommonActionResult MoveMark(GaiaRoom room, RoomFloorMark mark, Vector3 newPosition)
        {
            CommonActionResult result = new CommonActionResult();
            this.SafeCall(result, () =>
            {
                // The new position must lie inside the room, or the mark is not moved.
                if (!Vector3Extensions.IsInRoom(newPosition, room))
                {
                    throw new DrawingEngineeException("点不在房间之内.");
                }
                mark.Move(newPosition);
            }
            );
            return result;
        }
        public GetRelatedWallsResult GetRoomFloowMarkRelatedWalls(GaiaRoom room, RoomFloorMark mark, List<BoxPoint> boxPoints)
        {
            GetRelatedWallsResult result = new GetRelatedWallsResult();
            this.SafeCall(result, () =>
            {
                // PointRelatedWallsManager relates each box point to the room's walls and returns
                // the resulting distances.
                var manager = new PointRelatedWallsManager(room, boxPoints);
                result.Results = manager.GetPointWallDistances();
            }
            );
            return result;
        }

        #endregion

        #region 墙面标记 增删改
        /// <summary>
        /// add 墙上的标记;
        /// </summary>
        public ManagerWallMarkResult AddWallMark(GaiaWall wall, GaiaDrawingEnginee.Attachment.WallMarkType markType, Vector3 position, Specification3 specification, GaiaWall widthWall)
        {

            ManagerWallMarkResult result = new ManagerWallMarkResult();
            this.SafeCall(result, () =>
            {
                if (this.IsCallingLogRequired)
                {
                    StringBuilder sbd = new StringBuilder();
                    sbd.AppendLine(" var room =this.Result.DataContext.GetWall(\"" + wall.GUID + "\");");
                    sbd.AppendLine(" var markType =WallMarkType." + markType.ToString() + ";");
                    sbd.AppendLine(" var position = new Vector3(" + position.x.ToString() + "," + position.y.ToString() + ");");
                    sbd.Append("Specification3 specification=null;");
                    if (specification != null)
                    {
                        sbd.Append("  specification= new Specification3{Length=" + specification.Length.ToString() + ",Width=" + specification.Width.ToString() + ",Height=" + specification.Height.ToString() + "}; ");
                    }
                    sbd.AppendLine("objDrawingEnginee.AddWallMark(room,markType,position,specification);");
                    this.WriteAPILog(sbd.ToString());
                }


                WallMark wallMark;

                // Beams get their width set at once; columns and flues split the wall into a
                // column outline; any other type is created through CreateWallBeam without the
                // width step.
                if (markType == WallMarkType.WallBeam)
                {
                    wallMark = WallMark.CreateWallBeam(this.Result.DataContext, wall, markType, position, specification);
                    wallMark.SetWallBeamWidth();
                }
                else
                if (markType == WallMarkType.WallColumn || markType == WallMarkType.Flue)
                {
                    //检查一下，墙体是否已经添加了墙柱和烟道
                    if (wall.wallHaveWallColumn())
                    {
                        throw new DrawingEngineeException("该墙面已经有墙柱或烟道,不能再次添加.");
                    }
                    //检查一下，墙体是否已经添加了门窗和垭口
                    if (wall.GetDoubleFaceAttachments().Count > 0)
                    {
                        throw new DrawingEngineeException("该墙面已经有门、窗、垭口,不能添加.");
                    }

                    // The wall, widthWall if given, and all their marks are reported as deleted
                    // before the split runs.
                    result.deleteWallGUIDs = new List<string>();
                    result.deleteWallGUIDs.Add(wall.GUID);
                    //step 1. delete the old wall and  add the wall column;

                    var wallMasks = wall.GetRoomWallMarks();

                    result.deleteWallMarkGUIDs = new List<string>();
                    wallMasks.ForEach(_wMark =>
                    {
                        result.deleteWallMarkGUIDs.Add(_wMark.GUID);
                    });

                    GaiaWall newLengthWall = null;
                    List<GaiaWall> createWidthWalls = null;
                    // A widthWall means a corner column spanning two walls; without it, the column
                    // sits inside one wall.
                    if (widthWall != null)
                    {
                        result.deleteWallGUIDs.Add(widthWall.GUID);

                        widthWall.GetRoomWallMarks().ForEach(_wMark =>
                        {
                            result.deleteWallMarkGUIDs.Add(_wMark.GUID);
                        });

                        this.addWallColumnCreateLengthAndWidthWall(wall, widthWall, position, specification, out newLengthWall, out createWidthWalls);
                    }
                    else
                    {
                        this.addWallColumnCreateLengthWall(wall, position, specification, out newLengthWall, out createWidthWalls);
                    }

                    // The mark goes on the column face produced by the split, and the width walls
                    // are linked to it. DeleteWallColumn and UpdateWallMark find them again
                    // through getWallColumnWidthRelationWalls.
                    wallMark = WallMark.CreateWallColumnOrflue(this.Result.DataContext, newLengthWall, markType, position, specification);
                    newLengthWall.setMyLengthRelationWallColumn(wallMark);
                    createWidthWalls.ForEach(_w =>
                    {
                        _w.setMyWidthRelationWallColumn(wallMark);
                    });
                }
                else
                {
                    wallMark = WallMark.CreateWallBeam(this.Result.DataContext, wall, markType, position, specification);
                }

                result.AffactedWallMark = wallMark;
            }
            );
            return result;
        }

        /// <summary>
        /// 横的墙有墙柱
        /// </summary>
        /// <param name="lengthWall"></param>
        /// <param name="position"></param>
        /// <param name="specification"></param>
        /// <returns></returns>
        private void addWallColumnCreateLengthWall(GaiaWall lengthWall, Vector3 position, Specification3 specification, out GaiaWall createLengthWall, out List<GaiaWall> createWidthWalls)
        {
            // Replaces lengthWall with five walls that trace the column outline: start→C1,
            // C1→inner corner, inner corner→inner corner as the column face, inner corner→C2,
            // C2→end.
            createLengthWall = new GaiaWall();
            createWidthWalls = new List<GaiaWall>();
            // C1 and C2 lie half the column length either side of position, clamped to the wall's
            // ends: wall 0–300, position 100 and length 60 give 70 and 130, and position 20 puts
            // C1 at 0.
            Vector2 maskC1 = Vector2.MoveTowards(new Vector2(position.x, position.z), lengthWall.StartingPoint.ToVector2(), specification.Length / 2);
            if (Vector2.Distance(lengthWall.StartingPoint.ToVector2(), new Vector2(position.x, position.z)) < specification.Length / 2)
            {
                maskC1 = lengthWall.StartingPoint.ToVector2();
            }
            Vector2 maskC2 = Vector2.MoveTowards(new Vector2(position.x, position.z), lengthWall.EndingPoint.ToVector2(), specification.Length / 2);
            if (Vector2.Distance(lengthWall.EndingPoint.ToVector2(), new Vector2(position.x, position.z)) < specification.Length / 2)
            {
                maskC2 = lengthWall.EndingPoint.ToVector2();
            }
            var gaiaPoints = lengthWall.Room.GetPoints();
            List<Vector3> vectors = new List<Vector3>();
            gaiaPoints.ForEach(_point => vectors.Add(_point.ToVector3()));
            // Of the four offset points, the first pair is tried for C1 and the second pair for
            // C2. The one kept must lie inside the room polygon and not on the neighbouring wall,
            // which picks the room-side offset.
            var lines = Vector3Extensions.GetLineExtendPoint(maskC1, maskC2, specification.Width);
            var v31 = new Vector3(lines[0].x, 0, lines[0].y);
            var v32 = new Vector3(lines[1].x, 0, lines[1].y);
            var v33 = new Vector3(lines[2].x, 0, lines[2].y);
            var v34 = new Vector3(lines[3].x, 0, lines[3].y);
            bool createFirstPoint = false;
            Vector2 createFirstLWallPoint = Vector2.zero;
            var lLastWall = lengthWall.GetLastWall();
            if (Vector3Extensions.IsInPolygon(v31, vectors) && !Vector3Extensions.CheckPointInSegment(lLastWall.StartingPoint.ToVector3(), lLastWall.EndingPoint.ToVector3(), v31))
            {
                createFirstLWallPoint = new Vector2(v31.x, v31.z);
                createFirstPoint = true;
            }
            else if (Vector3Extensions.IsInPolygon(v32, vectors) && !Vector3Extensions.CheckPointInSegment(lLastWall.StartingPoint.ToVector3(), lLastWall.EndingPoint.ToVector3(), v32))
            {
                createFirstLWallPoint = new Vector2(v32.x, v32.z);
                createFirstPoint = true;
            }

            bool createSecondPoint = false;
            Vector2 createSecondLWallPoint = Vector2.zero;
            var lNextWall = lengthWall.GetNextWall();
            if (Vector3Extensions.IsInPolygon(v33, vectors) && !Vector3Extensions.CheckPointInSegment(lNextWall.StartingPoint.ToVector3(), lNextWall.EndingPoint.ToVector3(), v33))
            {
                createSecondLWallPoint = new Vector2(v33.x, v33.z);
                createSecondPoint = true;
            }
            else if (Vector3Extensions.IsInPolygon(v34, vectors) && !Vector3Extensions.CheckPointInSegment(lNextWall.StartingPoint.ToVector3(), lNextWall.EndingPoint.ToVector3(), v34))
            {
                createSecondLWallPoint = new Vector2(v34.x, v34.z);
                createSecondPoint = true;
            }
            //满足短边;
            if (createSecondPoint && createFirstPoint)
            {
                // The wall is split only when both inner corners were found; otherwise lengthWall
                // stays, and createLengthWall remains the GaiaWall built on entry, with no width
                // walls.
                var point1 = GaiaPoint.CreatePoint(this.Result.DataContext, new Vector3(maskC1.x, 0, maskC1.y));
                var tmpNewWall1 = GaiaWall.CreateWall(lengthWall.StartingPoint, point1);
                tmpNewWall1.AddToRoom(lengthWall.Room);
                tmpNewWall1.setWallDisplayDistance(Mathf.FloorToInt(Vector3.Distance(lengthWall.StartingPoint.ToVector3(), point1.ToVector3()) * 10), false);
                this.Result.DataContext.InsertWall(lengthWall, tmpNewWall1);
                this.Result.DataContext.InsertPoint(lengthWall.StartingPoint, point1);
                //
                var point2 = GaiaPoint.CreatePoint(this.Result.DataContext, new Vector3(createFirstLWallPoint.x, 0, createFirstLWallPoint.y));
                var tmpNewWall2 = GaiaWall.CreateWall(point1, point2);
                tmpNewWall2.AddToRoom(lengthWall.Room);
                // Width walls show ten times the column width, and the face wall ten times its
                // length.
                tmpNewWall2.setWallDisplayDistance(specification.Width * 10, false);
                this.Result.DataContext.InsertWall(tmpNewWall1, tmpNewWall2);
                this.Result.DataContext.InsertPoint(point1, point2);
                createWidthWalls.Add(tmpNewWall2);

                //
                var point3 = GaiaPoint.CreatePoint(this.Result.DataContext, new Vector3(createSecondLWallPoint.x, 0, createSecondLWallPoint.y));
                var tmpNewWall3 = GaiaWall.CreateWall(point2, point3);
                tmpNewWall3.AddToRoom(lengthWall.Room);
                tmpNewWall3.setWallDisplayDistance(specification.Length * 10, false);
                this.Result.DataContext.InsertWall(tmpNewWall2, tmpNewWall3);
                this.Result.DataContext.InsertPoint(point2, point3);
                createLengthWall = tmpNewWall3;
                //
                var point4 = GaiaPoint.CreatePoint(this.Result.DataContext, new Vector3(maskC2.x, 0, maskC2.y));
                var tmpNewWall4 = GaiaWall.CreateWall(point3, point4);
                tmpNewWall4.AddToRoom(lengthWall.Room);
                tmpNewWall4.setWallDisplayDistance(specification.Width * 10, false);
                this.Result.DataContext.InsertWall(tmpNewWall3, tmpNewWall4);
                this.Result.DataContext.InsertPoint(point3, point4);
                createWidthWalls.Add(tmpNewWall4);

                var tmpNewWall5 = GaiaWall.CreateWall(point4, lengthWall.EndingPoint);
                tmpNewWall5.AddToRoom(lengthWall.Room);
                tmpNewWall5.setWallDisplayDistance(Mathf.FloorToInt(Vector3.Distance(lengthWall.EndingPoint.ToVector3(), point4.ToVector3()) * 10), false);
                this.Result.DataContext.InsertWall(tmpNewWall4, tmpNewWall5);

                // The old wall's marks and then the wall itself are deleted.
                var wallMarks = lengthWall.GetRoomWallMarks();
                for (int i = wallMarks.Count - 1; i >= 0; i--)
                {
                    var _m1 = wallMarks[i];
                    _m1.Delete();
                }
                lengthWall.Delete();
            }
        }



        private void addWallColumnCreateLengthAndWidthWall(GaiaWall lengthWall, GaiaWall widthWall, Vector3 position, Specification3 specification, out GaiaWall createLengthWall, out List<GaiaWall> createWidthWalls)
        {
            // Builds a corner column where lengthWall and widthWall meet by cutting the corner
            // with four walls: winPoint→p1 along lengthWall, p1→p2 across the width, p2→p3 as the
            // column face, and p3→wWall along widthWall. The two walls must share a corner point,
            // or lWall stays null.
            createLengthWall = new GaiaWall();
            createWidthWalls = new List<GaiaWall>();
            GaiaPoint winPoint = null;
            GaiaPoint lWall = null;
            GaiaPoint wWall = null;
            LengthWallAndWidthWallRelation lrelationw = LengthWallAndWidthWallRelation.LEndRelationWStart;

            if (lengthWall.StartingPoint == widthWall.EndingPoint)
            {
                winPoint = lengthWall.EndingPoint;
                lWall = lengthWall.StartingPoint;
                wWall = widthWall.StartingPoint;
                lrelationw = LengthWallAndWidthWallRelation.LStartRelationWEnd;
            }
            else if (lengthWall.EndingPoint == widthWall.StartingPoint)
            {
                winPoint = lengthWall.StartingPoint;
                lWall = lengthWall.EndingPoint;
                wWall = widthWall.EndingPoint;
                lrelationw = LengthWallAndWidthWallRelation.LEndRelationWStart;
            }
            // p1 (wallpoint3) lies the column length from the corner towards winPoint, and p3
            // (wallpoint5) lies the column width from the corner towards wWall. Corner (0,0),
            // length wall to (300,0), width wall to (0,200), length 60 and width 40 give p1 (60,0)
            // and p3 (0,40).
            var wallpoint3 = Vector2.MoveTowards(lWall.ToVector2(), winPoint.ToVector2(), specification.Length);

            //求wallpoint4
            var wallpoint4 = Vector2.zero;
            var lines = Vector3Extensions.GetParlLine(wallpoint3, lWall.ToVector2(), specification.Width);
            var v31 = new Vector3(lines[0].x, 0, lines[0].y);
            var v32 = new Vector3(lines[3].x, 0, lines[3].y);
            var v33 = new Vector3(lines[1].x, 0, lines[1].y);
            var v34 = new Vector3(lines[2].x, 0, lines[2].y);
            // p2 is chosen among the parallel offsets: if lines[1] lies on the width wall,
            // lines[0] is used, and if lines[2] does, lines[3] is used.
            if (Vector3Extensions.CheckPointInSegment(lWall.ToVector3(), wWall.ToVector3(), v33))
            {
                wallpoint4 = new Vector2(v31.x, v31.z);
            }
            else if (Vector3Extensions.CheckPointInSegment(lWall.ToVector3(), wWall.ToVector3(), v34))
            {
                wallpoint4 = new Vector2(v32.x, v32.z);
            }
            var wallpoint5 = Vector2.MoveTowards(lWall.ToVector2(), wWall.ToVector2(), specification.Width);
            var newcolumnpoint1 = GaiaPoint.CreatePoint(this.Result.DataContext, new Vector3(wallpoint3.x, 0, wallpoint3.y));
            var newcolumnpoint2 = GaiaPoint.CreatePoint(this.Result.DataContext, new Vector3(wallpoint4.x, 0, wallpoint4.y));
            var newcolumnpoint3 = GaiaPoint.CreatePoint(this.Result.DataContext, new Vector3(wallpoint5.x, 0, wallpoint5.y));
            // When the width wall follows the length wall, pieces and points are inserted
            // forwards, each after the previous one.
            if (lrelationw == LengthWallAndWidthWallRelation.LEndRelationWStart)
            {
                // point A new column point1
                GaiaWall tmpNewWall2 = GaiaWall.CreateWall(winPoint, newcolumnpoint1);
                tmpNewWall2.AddToRoom(lengthWall.Room);
                tmpNewWall2.setWallDisplayDistance(Mathf.FloorToInt(Vector3.Distance(winPoint.ToVector3(), newcolumnpoint1.ToVector3()) * 10), false);
                this.Result.DataContext.InsertWall(lengthWall, tmpNewWall2);
                this.Result.DataContext.InsertPoint(winPoint, newcolumnpoint1);

                // new column point2  new column point3
                GaiaWall tmpNewWall3 = GaiaWall.CreateWall(newcolumnpoint1, newcolumnpoint2);
                tmpNewWall3.AddToRoom(lengthWall.Room);
                tmpNewWall3.setWallDisplayDistance(Mathf.FloorToInt(Vector3.Distance(newcolumnpoint1.ToVector3(), newcolumnpoint2.ToVector3()) * 10), false);
                this.Result.DataContext.InsertWall(tmpNewWall2, tmpNewWall3);
                this.Result.DataContext.InsertPoint(newcolumnpoint1, newcolumnpoint2);
                createWidthWalls.Add(tmpNewWall3);

                //
                GaiaWall tmpNewWall5 = GaiaWall.CreateWall(newcolumnpoint2, newcolumnpoint3);
                tmpNewWall5.AddToRoom(lengthWall.Room);
                tmpNewWall5.setWallDisplayDistance(Mathf.FloorToInt(Vector3.Distance(newcolumnpoint2.ToVector3(), newcolumnpoint3.ToVector3()) * 10), false);
                this.Result.DataContext.InsertWall(tmpNewWall3, tmpNewWall5);
                this.Result.DataContext.InsertPoint(newcolumnpoint2, newcolumnpoint3);
                createLengthWall = tmpNewWall5;
                //
                GaiaWall tmpNewWall4 = GaiaWall.CreateWall(newcolumnpoint3, wWall);
                tmpNewWall4.AddToRoom(lengthWall.Room);
                tmpNewWall4.setWallDisplayDistance(Mathf.FloorToInt(Vector3.Distance(newcolumnpoint3.ToVector3(), wWall.ToVector3()) * 10), false);
                this.Result.DataContext.InsertWall(tmpNewWall5, tmpNewWall4);
            }


            else if (lrelationw == LengthWallAndWidthWallRelation.LStartRelationWEnd)
            {
                // point A new column point1                
                GaiaWall tmpNewWall2 = GaiaWall.CreateWall(newcolumnpoint1, winPoint);
                // In the reverse direction each piece and point is inserted directly after
                // widthWall and wWall, so later inserts land first, and the final point order runs
                // wWall, p3, p2, p1, winPoint.
                tmpNewWall2.AddToRoom(lengthWall.Room);
                tmpNewWall2.setWallDisplayDistance(Mathf.FloorToInt(Vector3.Distance(winPoint.ToVector3(), newcolumnpoint1.ToVector3()) * 10), false);
                this.Result.DataContext.InsertWall(widthWall, tmpNewWall2);
                this.Result.DataContext.InsertPoint(wWall, newcolumnpoint1);

                // new column point2  new column point3
                GaiaWall tmpNewWall3 = GaiaWall.CreateWall(newcolumnpoint2, newcolumnpoint1);
                tmpNewWall3.AddToRoom(lengthWall.Room);
                tmpNewWall3.setWallDisplayDistance(Mathf.FloorToInt(Vector3.Distance(newcolumnpoint1.ToVector3(), newcolumnpoint2.ToVector3()) * 10), false);
                this.Result.DataContext.InsertWall(widthWall, tmpNewWall3);
                this.Result.DataContext.InsertPoint(wWall, newcolumnpoint2);
                createWidthWalls.Add(tmpNewWall3);
                //
                GaiaWall tmpNewWall5 = GaiaWall.CreateWall(newcolumnpoint3, newcolumnpoint2);
                tmpNewWall5.AddToRoom(lengthWall.Room);
                tmpNewWall5.setWallDisplayDistance(Mathf.FloorToInt(Vector3.Distance(newcolumnpoint2.ToVector3(), newcolumnpoint3.ToVector3()) * 10), false);
                this.Result.DataContext.InsertWall(widthWall, tmpNewWall5);
                this.Result.DataContext.InsertPoint(wWall, newcolumnpoint3);
                createLengthWall = tmpNewWall5;
                //
                GaiaWall tmpNewWall4 = GaiaWall.CreateWall(wWall, newcolumnpoint3);
                tmpNewWall4.AddToRoom(lengthWall.Room);
                tmpNewWall4.setWallDisplayDistance(Mathf.FloorToInt(Vector3.Distance(newcolumnpoint3.ToVector3(), wWall.ToVector3()) * 10), false);
                lengthWall.DataContext.InsertWall(widthWall, tmpNewWall4);
            }
            // The shared corner point is deleted, then both old walls together with their marks.
            this.Result.DataContext.DeletePoint(lWall);
            //delete the old wall
            var wallMarks = lengthWall.GetRoomWallMarks();
            for (int i = wallMarks.Count - 1; i >= 0; i--)
            {
                var _m1 = wallMarks[i];
                _m1.Delete();
            }
            lengthWall.Delete();

            var wallMarks1 = widthWall.GetRoomWallMarks();
            for (int i = wallMarks1.Count - 1; i >= 0; i--)
            {
                var _m2 = wallMarks1[i];
                _m2.Delete();
            }
            widthWall.Delete();
        }


        /// <summary>
        /// update 墙上的标记;
        /// </summary>
        public ManagerWallMarkResult UpdateWallMark(WallMark mask, Specification3 specification, Vector3 newPosition)
        {
            this.SetAllAttachmentRoomNeedChangeAndAllRoomIsChanged();
            ManagerWallMarkResult result = new ManagerWallMarkResult();
            this.SafeCall(result, () =>
            {
                if (specification == null)
                {
                    throw new DrawingEngineeException("Specification can't be null.");
                }
                //如果是墙柱或烟道修改，先修改相关的墙体
                if (mask.WallMarkType == WallMarkType.WallColumn || mask.WallMarkType == WallMarkType.Flue)
                {
                    // leftWall is the relation wall whose start comes earliest in point order;
                    // only sequences below 10000 can be chosen.
                    List<GaiaWall> wallColumnRelationWalls = mask.getWallColumnWidthRelationWalls();
                    GaiaWall leftWall = null;
                    int GUIDSeq = 10000;
                    foreach (GaiaWall _gWall in wallColumnRelationWalls)
                    {
                        if (_gWall.StartingPoint.Sequence < GUIDSeq)
                        {
                            GUIDSeq = _gWall.StartingPoint.Sequence;
                            leftWall = _gWall;
                        }
                    }
                    //修改墙柱的长度和宽度
                    this.ChangedDoubleFaceAttachmentOrWallMarkSetWallSize(mask.Wall.Room, leftWall, specification.Width, specification.Width * 10, false, true);
                    this.ChangedDoubleFaceAttachmentOrWallMarkSetWallSize(mask.Wall.Room, mask.Wall, specification.Length, specification.Length * 10, false, true);
                    foreach (GaiaWall _gWall in wallColumnRelationWalls)
                    {
                        //改变关联的墙体的显示长度;
                        _gWall.setWallDisplayDistance(specification.Width * 10, true);
                    }
                    //修改墙柱的位置
                    var newWallPosistion = mask.getWallColumnInWallPosition(specification);
                    // The horizontal position comes from the column's place on its wall, while y
                    // is kept from the caller's position.
                    newPosition = new Vector3(newWallPosistion.x, newPosition.y, newWallPosistion.z);//保持y轴一致
                }
                // The mark is updated after its walls, so it reads the resized geometry; beams
                // then recompute their width.
                mask.UpdateSpecificationAndPosition(specification, newPosition, true);
                if (mask.WallMarkType == WallMarkType.WallBeam)
                {
                    mask.SetWallBeamWidth();
                }
                result.AffactedWallMark = mask;
                result.refreshRoomGUIDs = this.getRefreshRoomGUIDs();
            }
            );
            return result;
        }


        /// <summary>
        /// 移除墙上的标记
        /// </summary>
        public ManagerWallMarkResult DeleteWallMark(WallMark mask)
        {
            ManagerWallMarkResult result = new ManagerWallMarkResult();
            this.SafeCall(result, () =>
            {
                if (this.IsCallingLogRequired)
                {
                    StringBuilder sbd = new StringBuilder();
                    sbd.AppendLine(" var mask =this.Result.DataContext.GetWallMark(\"" + mask.GUID + "\");");
                    sbd.AppendLine("objDrawingEnginee.DeleteWallMark(mask);");
                    this.WriteAPILog(sbd.ToString());
                }
                // For columns and flues the walls are restored first, and the lists are copied
                // into the result so the client does not have to query them again.
                if (mask.WallMarkType == WallMarkType.WallColumn || mask.WallMarkType == WallMarkType.Flue)
                {
                    List<string> deleteWallGUIDs = new List<string>();
                    List<string> deleteRoomGUIDs = new List<string>();
                    List<string> deleteWallMarkGUIDs = new List<string>();
                    this.DeleteWallColumn(mask, out deleteWallGUIDs, out deleteRoomGUIDs, out deleteWallMarkGUIDs);
                    result.deleteWallMarkGUIDs = new List<string>(deleteWallMarkGUIDs);
                    //删除也返回删除线的信息，避免client需要重复查询墙的信息；
                    result.deleteWallGUIDs = new List<string>(deleteWallGUIDs);
                    result.deleteRoomGUIDs = new List<string>(deleteRoomGUIDs);
                }
                // The mark is deleted for every type, after any wall restoration.
                mask.Delete();
                result.AffactedWallMark = mask;

            }
            );
            return result;
        }

        /// <summary>
        /// 移动墙上的标记;
        /// </summary>
        public CommonActionResult MoveMark(GaiaRoom room, WallMark mark, Vector3 newPosition)
        {
            CommonActionResult result = new CommonActionResult();
            this.SafeCall(result, () =>
            {
                // Moves the mark to newPosition as given, without testing it against room.
                mark.Move(newPosition);
            }
            );
            return result;
        }
        #endregion


        #region 备注 增删改
        /// <summary>
        /// 添加备注
        /// </summary>
        public ManagerCommentResult AddComment(GaiaRoom room, string content, Vector3 contentPosition, Vector3 anchorPosition)
        {
            ManagerCommentResult result = new ManagerCommentResult();
            this.SafeCall(result, () =>
           {
               // The comment text goes into the logged script verbatim between quotes.
               if (this.IsCallingLogRequired)
               {
                   StringBuilder sbd = new StringBuilder();
                   sbd.AppendLine(" var room =this.Result.DataContext.GetRoom(\"" + room.GUID + "\");");
                   sbd.AppendLine("var content=\"" + content + "\";");
                   sbd.AppendLine(" var contentPosition = new Vector3(" + contentPosition.x.ToString() + "," + contentPosition.y.ToString() + "," + contentPosition.z.ToString() + ");");
                   sbd.AppendLine(" var anchorPosition = new Vector3(" + anchorPosition.x.ToString() + "," + anchorPosition.y.ToString() + "," + anchorPosition.z.ToString() + ");");
                   sbd.AppendLine("objDrawingEnginee.AddCommonet(room,content,contentPosition,anchorPosition);");
                   this.WriteAPILog(sbd.ToString());
               }
               var newComment = Comment.CreateComment(this.Result.DataContext, room, content, contentPosition, anchorPosition);
               result.AffactedComment = newComment;
           }
            );
            return result;
        }

        public ManagerCommentResult UpdateCommentContent(Comment comment, string newContent)
        {
            ManagerCommentResult result = new ManagerCommentResult();
            this.SafeCall(result, () =>
            {
                comment.Update(newContent);
                result.AffactedComment = comment;

            }
            );
            return result;
        }

        public ManagerCommentResult MoveComment(Comment comment, Vector3 newContentPosition, Vector3 newAnchorPosition)
        {
            ManagerCommentResult result = new ManagerCommentResult();
            this.SafeCall(result, () =>
           {
               comment.Move(newContentPosition, newAnchorPosition);
               result.AffactedComment = comment;
           }
            );
            return result;
        }

        public ManagerCommentResult DeleteComment(Comment comment)
        {
            ManagerCommentResult result = new ManagerCommentResult();
            this.SafeCall(result, () =>
           {
               // The log text is built even when no API logger is set, and WriteAPILog then drops
               // it.
               StringBuilder sbd = new StringBuilder();
               sbd.AppendLine(" var comment =this.Result.DataContext.GetComment(\"" + comment.GUID + "\");");
               sbd.AppendLine("objDrawingEnginee.DeleteComment(comment);");
               this.WriteAPILog(sbd.ToString());
               comment.Delete();
               result.AffactedComment = comment;
           }
            );
            return result;
        }
        #endregion

        #region 梁管理;
        public ManagerWallMManagerBeamResultarkResult AddBeam(GaiaRoom room, Vector3 position, Specification3 specification)
        {
            ManagerWallMManagerBeamResultarkResult result = new ManagerWallMManagerBeamResultarkResult();
            this.SafeCall(result, () =>
            {
                // The beam is created in room at position; MoveBeam, by contrast, rejects
                // positions outside the room.
                var beam = Beam.CreateBeam(this.Result.DataContext, room, position, specification);
                result.AffactedBeam = beam;
            }
            );
            return result;
        }

        public ManagerWallMManagerBeamResultarkResult UpdateBeam(Beam beam, Specification3 specification, Vector3 newPosition)
        {
            ManagerWallMManagerBeamResultarkResult result = new ManagerWallMManagerBeamResultarkResult();
            this.SafeCall(result, () =>
            {
                beam.UpdateSpecification(specification, newPosition);
                result.AffactedBeam = beam;
            }
            );
            return result;
        }

        public ManagerWallMManagerBeamResultarkResult DeleteBeam(Beam beam)
        {
            ManagerWallMManagerBeamResultarkResult result = new ManagerWallMManagerBeamResultarkResult();
            this.SafeCall(result, () =>
            {
                if (this.IsCallingLogRequired)
                {
                    StringBuilder sbd = new StringBuilder();
                    sbd.AppendLine(" var mask =this.Result.DataContext.GetRoomFloorMark(\"" + beam.GUID + "\");");
                    sbd.AppendLine("objDrawingEnginee.DeleteRoomFloorMark(mask);");
                    this.WriteAPILog(sbd.ToString());
                }
                beam.Delete();
                result.AffactedBeam = beam;
            }
            );
            return result;
        }
        public CommonActionResult MoveBeam(GaiaRoom room, Beam beam, Vector3 newPosition)
        {
            CommonActionResult result = new CommonActionResult();
            this.SafeCall(result, () =>
            {
                // The new position must lie inside the room, or the beam is not moved.
                if (!Vector3Extensions.IsInRoom(newPosition, room))
                {
                    throw new DrawingEngineeException("点不在房间之内.");
                }
                beam.Move(newPosition);
            }
            );
            return result;
        }
        #endregion

        #region 弧形墙
        /// <summary>
        /// 增加弧形墙
        /// </summary>
        /// <param name="addWall">所选择的要增加弧形的线，可为UI处理后的自动分割结果</param>
        /// <param name="marginStart">(为UI后计算)离线段的起始点相关距离</param>
        /// <param name="arcLength">分为三种:1.正常（没选中）为和线段相同2.选中弧形线段合并，为合并线段之和3.选中弧形线段分割，为被分割线段之和</param>
        /// <param name="arcOrientation">1左 2右</param>
        /// <param name="arcDepth">正值正向 负值反向 不允许0</param>
        /// <returns></returns>
        public AddArcWallActionResult AddArcWall(GaiaWall addWall, float marginStart, int arcLength, int arcOrientation, int arcDepth)
        {
            WriteLogContext.WriteLog("Add Arc Wall");
            var result = new AddArcWallActionResult();
            this.SafeCall(result, () =>
            {
                result.refreshWalls = new List<GaiaWall>();
                GaiaWall arcWall = null;
                // A zero margin turns the whole wall into the arc; otherwise a piece arcLength/10
                // long is split out of it.
                if (marginStart == 0)
                {
                    arcWall = addWall;
                }
                else
                {
                    result.deleteWallGUID = addWall.GUID;
                    // arcLength is divided by 10 using integer division, so 1205 gives 120.
                    var spec = new Specification3() { Width = 0, Length = arcLength / 10, Height = 0 };
                    // The centre sits marginStart plus half that length from the start, clamped to
                    // the wall's end, and the offset is rounded up: margin 30.5 with arcLength
                    // 1200 gives 90.5, so the offset is 91.
                    Vector3 addPoint = Vector3.MoveTowards(addWall.StartingPoint.ToVector3(), addWall.EndingPoint.ToVector3(), marginStart + (arcLength / 10 / 2));
                    int offsetOfStartingPoint = Mathf.CeilToInt(Vector3.Distance(addWall.StartingPoint.ToVector3(), addPoint));
                    arcWall = this.AddDoubleFaceAttachmentOrWallMarkSplitWall(addWall, spec, offsetOfStartingPoint, out List<string> deleteMarks, false);
                    result.deleteWallMarkGUIDs = deleteMarks;
                    // The pieces before and after the arc are returned for redrawing along with
                    // the arc itself.
                    result.refreshWalls.Add(arcWall.GetLastWall());
                    result.refreshWalls.Add(arcWall.GetNextWall());
                }
                result.refreshWalls.Add(arcWall);
                arcWall.setMyArcWall(arcDepth, arcOrientation);
            });
            return result;
        }
        /// <summary>
        /// 编辑弧形墙
        /// </summary>
        /// <param name="arcWall">选择的目标弧线</param>
        /// <param name="arcLength">同AddArcWall</param>
        /// <param name="arcOrientation">1左 2右</param>
        /// <param name="arcDepth">正负</param>
        /// <returns></returns>
        public SetWallDistanceActionResult UpdateArcWall(GaiaWall arcWall, int arcLength, int arcOrientation, int arcDepth)
        {
            this.SetAllAttachmentRoomNeedChangeAndAllRoomIsChanged();
            var result = new SetWallDistanceActionResult();
            this.SafeCall(result, () =>
            {
                // The length is arcLength/10 and the display length is arcLength itself; the arc
                // shape is updated before the wall lengths are recomputed.
                SetWallDistanceManager manager = new SetWallDistanceManager(arcWall.Room, arcWall, arcLength / 10, arcLength);
                arcWall.updateMyArcWall(arcDepth, arcOrientation);
                manager.SetWallDistance_Version2(out List<GaiaWall> changedGaiaWalls, true);
                if (changedGaiaWalls != null && changedGaiaWalls.Count > 0)
                {
                    //房间内重画依赖墙
                    arcWall.Room.changeAllDoubleFaceAttachmentByChangedWall(changedGaiaWalls);
                    arcWall.Room.moveAllWallMarkByChangedWall(changedGaiaWalls);
                    arcWall.Room.moveAllFloorMark();
                    this.setRoomPointByChangedGaiaWalls(changedGaiaWalls);
                }
                result.NextWall = arcWall.Room.GetNextWall(arcWall);
                result.AreAllWallsDistancesSet = !arcWall.Room.GetWalls().Exists(t => !t.MeasureDistance.HasValue);
                result.refreshRoomGUIDs = this.getRefreshRoomGUIDs();
                //刷新墙柱的逻辑
                foreach (var _item in result.refreshRoomGUIDs)
                {
                    var tmpRoom = this.Result.DataContext.GetRoom(_item);
                    tmpRoom.setRoomAllWallBeamWidth();
                }
            });
            return result;
        }
        /// <summary>
        /// 删除弧形墙
        /// </summary>
        /// <param name="arcWall">选取的目标弧形墙</param>
        /// <returns></returns>
        public DeleteArcWallActionResult DeleteArcWall(GaiaWall arcWall)
        {
            this.SetAllAttachmentRoomNeedChangeAndAllRoomIsChanged();
            var result = new DeleteArcWallActionResult();
            this.SafeCall(result, () =>
            {
                var deleteWallGUIDs = new List<string>();
                var deleteRoomGUIDs = new List<string>();
                var deleteWallMarkGUIDs = new List<string>();
                // The collinear-merge routine removes the arc piece; only wall and mark GUIDs are
                // passed on.
                this.DeleteDoubleFaceAttachmentOrWallMarkSplitWall(arcWall, out deleteWallGUIDs, out deleteRoomGUIDs, out deleteWallMarkGUIDs);
                result.deleteWallGUIDs = deleteWallGUIDs;
                result.deleteWallMarkGUIDs = deleteWallMarkGUIDs;
            });
            return result;
        }

        #endregion

        #endregion

        #region 系统方法
        /// <summary>
        /// Private, so instances come only from CreateInstance, Wakeup and WakeupFromStandardXML.
        /// </summary>
        private DrawingEnginee()
        {

        }


        public static DrawingEnginee CreateInstance(Action<string> callAPILog, Action<string> writeLog, Action<IReDoUndoStatus> redoUndoChangedCallback)
        {
            // WriteLogContext.WriteLog is static, so the logger given to the most recently created
            // instance is the one all instances use.
            WriteLogContext.WriteLog = writeLog;
            DrawingEnginee result = new DrawingEnginee() { Result = new DrawingResult() };
            result.InitmRedoUndoManger(redoUndoChangedCallback);
            // A null callAPILog makes IsCallingLogRequired false, so no API log text is built.
            result._WriteAPILog = callAPILog;
            result._WriteCalLog = writeLog;
            return result;
        }


        public static DrawingEnginee WakeupFromStandardXML(string xmlString, Action<string> methodCallingLog, Action<string> writeLog, Action<IReDoUndoStatus> redoUndoChangedCallback)
        {
            // DataContract deserialization replaces the empty result; Version and
            // VersionDescription keep their default values here.
            DrawingEnginee result = CreateInstance(methodCallingLog, writeLog, redoUndoChangedCallback);
            result.Result = DataContractSerializerHelper.ToObject<DrawingResult>(xmlString);
            return result;
        }

        /// <summary>
        /// 输入，xml反序列化成数据类型
        /// </summary>
        /// <param name="xmlString"></param>
        /// <returns></returns>
        public static DrawingEnginee Wakeup(string xmlString, Action<string> methodCallingLog, Action<string> writeLog, Action<IReDoUndoStatus> redoUndoChangedCallback)
        {
            // Text-level unescaping: backslash-quote becomes a plain quote, and the two characters
            // backslash and n are removed, while real line breaks are kept.
            xmlString = xmlString.Replace("\\\"", "\"");
            xmlString = xmlString.Replace("\\n", "");



            DrawingEnginee result = CreateInstance(methodCallingLog, writeLog, redoUndoChangedCallback);

            XElement drawingEngineeElement = XDocument.Parse(xmlString).Root;
            // A missing Version element means format 1. When the element is present, both
            // attributes must exist and Version must parse as an integer.
            XElement versionElement = drawingEngineeElement.Element("Version");
            if (versionElement == null)
            {
                result.Version = 1;
                result.VersionDescription = "1.0";
            }
            else
            {
                result.Version = int.Parse(versionElement.Attribute("Version").Value);
                result.VersionDescription = versionElement.Attribute("VersionDescription").Value;
            }


            // A fresh DrawingResult is filled from the root element after the version has been
            // read.
            result.Result = new DrawingResult();
            result.Result.SetValues(drawingEngineeElement);


            return result;

        }
        /// <summary>
        /// 每个版本不一样;
        /// </summary>
        [DataMember]
        public int Version
        {
            // Set by Wakeup from the XML, while ToString always writes 1 and "1.0".
            get;
            private set;
        }

        [DataMember]
        public string VersionDescription
        {
            get;
            private set;
        }

        #endregion
        /// <summary>
        /// 序列化成XML;
        /// </summary>
        /// <returns>XML字符串.</returns>
        public override string ToString()
        {
            // Writes the layout that Wakeup reads: an XML declaration, a DrawingEnginee root, a
            // Version element, and then Result's own content.
            XmlDocument xmlDocument = new XmlDocument();
            XmlDeclaration xmldecl;
            xmldecl = xmlDocument.CreateXmlDeclaration("1.0", "UTF-8", null);

            xmlDocument.AppendChild(xmldecl);
            XmlElement drawingEngineeNode = xmlDocument.CreateElement("DrawingEnginee");
            xmlDocument.AppendChild(drawingEngineeNode);

            XmlElement versionElement = xmlDocument.CreateElement("Version");
            versionElement.SetAttribute("Version", 1.ToString());
            versionElement.SetAttribute("VersionDescription", "1.0");
            drawingEngineeNode.AppendChild(versionElement);

            Result.WriteToXML(xmlDocument, drawingEngineeNode);
            using (StringWriter writer = new StringWriter())
            {
                xmlDocument.Save(writer);
                return writer.ToString();
            }
        }
        #region system method
        /// <summary>
        /// 清理资源.
        /// </summary>
        /// <returns></returns>
        public CommonActionResult ClearRecourses()
        {
            // Not run through SafeCall, so it takes no snapshot; any exception is caught here and
            // reported in the result's message.
            var rs = new CommonActionResult();
            try
            {
                this.ClearRedoUnDoManager();
                this.Result.ClearRecourses();
                rs.IsSuccess = true;
            }
            catch (Exception ex)
            {
                rs.IsSuccess = false;
                rs.ErrorMessage = ex.Message;
            }

            return rs;
        }
        #endregion
        #region Logging methods;
        private bool IsCallingLogRequired
        {
            get
            {
                // Callers test this before building log strings, so no string building happens
                // when no API logger was given.
                return this._WriteAPILog != null;
            }
        }

        private void WriteAPILog(string mess)
        {
            if (this._WriteAPILog != null)
            {
                this._WriteAPILog(mess);
            }
        }

        private void WriteLog(string mess)
        {
            if (this._WriteCalLog != null)
            {
                this._WriteCalLog(mess);
            }
        }



        private void SafeCall(CommonActionResult result, Action action)
        {
            // The callback handed to the scope sets a DrawingResult back as Result and rebinds the
            // current room to that result's data context.
            Action<DrawingResult> _cb = ((DrawingResult originalResult) =>
            {
                Result = originalResult;
                if (Result.CurrentRoom != null)
                {
                    Result.CurrentRoom.ResetDataContext(Result.DataContext);
                }
            });
            result.Invoke(() =>
            {
                // IsSuccess is set to true before the body runs.
                result.IsSuccess = true;
                // The clone is taken before the action runs and is pushed to the manager only
                // after Commit; if the action throws, Commit and the push are skipped because they
                // follow it in the same block.
                var tempResult = Result.Clone();
                using (var scope = new TransactionalVariableScope(Result, tempResult, _cb))
                {
                    action();
                    scope.Commit();
                    mRedoUndoManager.PushDrawingResult(tempResult);
                }
            });
        }
        #endregion

        /// <summary>
        /// Of these values, addWallColumnCreateLengthAndWidthWall assigns only LStartRelationWEnd
        /// and LEndRelationWStart.
        /// </summary>
        public enum LengthWallAndWidthWallRelation
        {
            LStartRelationWStart = 0,
            LStartRelationWEnd = 1,
            LEndRelationWStart = 2,
            LEndRelationWEnd = 3
        }
        #region impl
        /// <summary>
        /// Explicit interface members that forward to the redo/undo manager.
        /// </summary>
        bool IReDoUndoStatus.CanReDo => mRedoUndoManager.CanReDo;

        bool IReDoUndoStatus.CanUnDo => mRedoUndoManager.CanUnDo;

        public void Redo()
        {
            // Redo and Undo replace Result outside SafeCall, so they record no snapshot of their
            // own.
            var newResult = mRedoUndoManager.ReDo(Result);
            Result = newResult;
        }

        public void Undo()
        {
            var newResult = mRedoUndoManager.Undo(Result);
            Result = newResult;
        }

        public void ClearRedoUndoStacks()
        {
            this.mRedoUndoManager.Clear();
        }

        private void InitmRedoUndoManger(Action<GaiaDrawingEnginee.IReDoUndoStatus> redoUndoChangedCallback)
        {
            // Always creates a RedoUndoManager, which the cast in ClearRedoUnDoManager relies on.
            RedoUndoManager manager = new RedoUndoManager();
            manager.RedoUndoChangedCallback = redoUndoChangedCallback;
            this.mRedoUndoManager = manager;
        }

        private void ClearRedoUnDoManager()
        {
            ((RedoUndoManager)this.mRedoUndoManager).Clear();
        }

        #endregion
    }
}
