/*
 * Models a room as the walls in a DataContext whose RoomGUID equals its GUID, and derives its
 * corners, outline, closure and marks from those walls on each call, caching only the resolved
 * first point. CreateRoom builds and registers a room. SetClosed accepts it once CanClose finds
 * every wall endpoint shared by exactly two walls and no closing point inside the outline. After
 * wall or height changes, the move and change methods re-fit wall marks, double-face attachments
 * and floor marks. Separate helpers delete marks, then walls with their attachments and points,
 * and the room persists as XML attributes plus a ClosingPoints list.
 */
using GaiaDrawingEnginee.ActionResults;
using GaiaDrawingEnginee.Attachment;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using UnityEngine;

namespace GaiaDrawingEnginee {

    /// <summary>
    /// Room record kept in a DataContext, with the data contract namespace given on the attribute.
    /// </summary>
    [System.Runtime.Serialization.DataContract(Namespace = "http://Gaia.Lantavia.com")]
    public class GaiaRoom : DrawingElement {
        /// <summary>
        /// Height stored as given; CreateRoom defaults it to 2800, GetMMRoomHeight returns it
        /// unchanged and GetCMRoomHeight and SetRoomTypeStryleHeight use it divided by 10.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        /// <summary>
        /// 离地
        /// </summary>
        public int RoomHeight { get; private set; }

        /// <summary>
        /// Numeric room-kind code; CreateRoom sets 100, and GetRoomName maps the known codes to
        /// names.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        /// <summary>
        /// 房间样式
        /// </summary>
        public int RoomType { get; private set; }

        [System.Runtime.Serialization.DataMember]
        /// <summary>
        /// 讯景
        /// </summary>
        public int RoomStyle { get; private set; }


        /// <summary>
        /// Points that CanClose tests one by one against the outline; CreateRoom stores the
        /// caller's list object itself, and XML reading appends to whatever the list already holds.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        /// <summary>  
        /// 关闭点
        /// </summary>
        public List<UnityEngine.Vector3> ClosingPoints { get; set; }

        /// <summary>
        /// Returns the corner with the highest Sequence, because GetPoints sorts by it;
        /// Enumerable.Last throws when the room has no walls.
        /// </summary>
        public GaiaPoint GetLastPoint() {
            return this.GetPoints().Last();
        }

        /// <summary>
        /// Set by SetFirstPoint and resolved through FirstProint; GetFirstWall looks for the room
        /// wall that starts at this point.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        /// <summary>
        /// 首点.
        /// </summary>
        public string FirstPointGUID { get; private set; }


        GaiaPoint _FirstPoint;
        public GaiaPoint FirstProint {
            get {
                // Resolved once and then cached. The cached point is resolved again when
                // FirstPointGUID no longer matches it.
                if (_FirstPoint == null || _FirstPoint.GUID != FirstPointGUID) {
                    _FirstPoint = ((DataContext)DataContext).GetPoint(FirstPointGUID);
                }
                return _FirstPoint;
            }
        }



        /// <summary>
        /// Becomes true only through SetClosed, which refuses a second call.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        /// <summary>
        /// 是否已闭合.
        /// </summary>
        public bool IsClosed { get; private set; }

        [System.Runtime.Serialization.DataMember]
        /// <summary>
        /// 是否已测定.
        /// </summary>
        public bool IsMeasured { get; private set; }


        /// <summary>
        /// Set by SetEntrance and resolved by GetEntranceDoor, which returns null while it is null
        /// or empty.
        /// </summary>
        [System.Runtime.Serialization.DataMember]
        internal string EntranceDoorGUID { get; private set; }

        public int GetMMRoomHeight() { return this.RoomHeight; }

        /// <summary>
        /// Divides by 10 and truncates toward zero, e.g. 2800 gives 280 and 2805 gives 280.5, cast
        /// to 280.
        /// </summary>
        public int GetCMRoomHeight() { return (int)(this.RoomHeight / 10.0f); }

        /// <summary>
        /// True only when every wall is set, every WallColumn and Flue mark on it is set, and every
        /// double-face attachment on it is set; other wall-mark types are ignored. A return inside
        /// ForEach ends just that wall's lambda, so once the flag is false each later wall returns
        /// at its first check.
        /// </summary>
        public bool roomIsSetted() {
            var isSetted = true;
            this.GetWalls().ForEach(_wall => {
                if (_wall.isSetted == false) { isSetted = false; }
                if (isSetted == false) {
                    return;
                }

                _wall.GetRoomWallMarks().ForEach(_wallMark => {
                    if (_wallMark.isSetted == false) {
                        if (_wallMark.WallMarkType == WallMarkType.WallColumn || _wallMark.WallMarkType == WallMarkType.Flue) {
                            isSetted = false;
                        }
                    }
                });
                if (isSetted == false) {
                    return;
                }

                _wall.GetDoubleFaceAttachments().ForEach(_doubleFaceAttachment => {
                    if (_doubleFaceAttachment.isSetted == false) {
                        isSetted = false;
                    }
                });
                if (isSetted == false) {
                    return;
                }

            });

            return isSetted;
        }


        /// <summary>
        /// Resolves the door through the DataContext each call.
        /// </summary>
        public DoubleFaceAttachment GetEntranceDoor() {
            if (string.IsNullOrEmpty(this.EntranceDoorGUID)) {
                return null;
            }
            return ((DataContext)DataContext).GetDoubleFaceAttachment(this.EntranceDoorGUID);
        }

        /// <summary>
        /// Leaves the three int settings at 0; only CreateRoom applies the 2800/100/0 defaults.
        /// </summary>
        public GaiaRoom() {
            this.ClosingPoints = new List<UnityEngine.Vector3>();
        }

        public void SetFirstPoint(GaiaPoint point) {
            this.FirstPointGUID = point.GUID;
        }

        /// <summary>
        /// Rejects a null or empty closingPoints with DrawingEngineeException, then assigns a fresh
        /// GUID, marks the room open and registers it with dataContext.AddRoom before returning it.
        /// </summary>
        public static GaiaRoom CreateRoom(DataContext dataContext, List<UnityEngine.Vector3> closingPoints) {
            if (closingPoints == null || closingPoints.Count == 0) {
                throw new DrawingEngineeException("closingPoints is empty.");
            }

            var room = new GaiaRoom() {
                GUID = System.Guid.NewGuid().ToString(),
                DataContext = dataContext,
                IsClosed = false,
                ClosingPoints = closingPoints,
                RoomHeight = 2800,
                RoomType = 100,
                RoomStyle = 0,
            };
            dataContext.AddRoom(room);
            return room;
        }

        /// <summary>
        /// Throws DrawingEngineeException if the room is already closed or CanClose fails, so a
        /// successful call happens at most once per room.
        /// </summary>
        public void SetClosed() {
            if (this.IsClosed)
                throw new DrawingEngineeException("Room 已经闭合了.");
            if (!this.CanClose())
                throw new DrawingEngineeException("Room 不能闭合.");

            this.IsClosed = true;
        }

        /// <summary>
        /// roomWallIsChangedSize.
        /// </summary>
        public bool roomWallIsChangedSize { set; get; } = false;

        /// <summary>
        /// roomRefresh.
        /// </summary>
        public bool roomRefresh { set; get; } = false;



        /// <summary>
        /// Compares with == against the highest-Sequence corner of this room.
        /// </summary>
        public bool IsLastWall(GaiaWall wall) {
            return wall.EndingPoint == GetLastPoint();
        }

        public void SetIsMeasured(bool isMeansure) {
            IsMeasured = isMeansure;
        }

        /// <summary>
        /// Requires every wall's start and end point to match, by ==, the start or end of exactly
        /// two room walls (the wall itself and one neighbour), i.e. the walls form chains with no
        /// open ends or branches. It then fails if IsInPolygon reports the point inside the polygon
        /// of corners in Sequence order.
        /// </summary>
        bool _CanClose(UnityEngine.Vector3 point) {
            //检查是形成闭环
            var points = this.GetPoints();
            var pointFs = new List<UnityEngine.Vector3>();
            points.ForEach(a => {
                pointFs.Add(a.ToVector3());
            });
            var sameSp = this.GetWalls();
            for (int i = 0; i < sameSp.Count(); i++) {
                GaiaWall _wall = sameSp[i];
                if (sameSp.Where(t => t.StartingPoint == _wall.StartingPoint || t.EndingPoint == _wall.StartingPoint).Count() != 2) {
                    return false;
                }

                if (sameSp.Where(t => t.StartingPoint == _wall.EndingPoint || t.EndingPoint == _wall.EndingPoint).Count() != 2) {
                    return false;
                }
            }

            if (Vector3Extensions.IsInPolygon(point, pointFs)) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Uses the same Sequence-ordered corner polygon as _CanClose.
        /// </summary>
        public bool CheckPointInRoom(UnityEngine.Vector3 point) {
            var points = this.GetPoints();
            var pointFs = new List<UnityEngine.Vector3>();
            points.ForEach(a => {
                pointFs.Add(a.ToVector3());
            });
            return Vector3Extensions.IsInPolygon(point, pointFs);
        }


        /// <summary>
        /// Fails on the first closing point that _CanClose rejects; with an empty list the loop
        /// never runs and the result is true.
        /// </summary>
        public bool CanClose() {
            for (int i = 0; i < ClosingPoints.Count; i++) {
                var point = ClosingPoints[i];
                if (!_CanClose(point)) {
                    return false;
                }
            }

            return true;
        }
        internal void SetEntrance(DoubleFaceAttachment door) {
            this.EntranceDoorGUID = door.GUID;
        }

        /// <summary>
        /// Collects each wall's start and end once, deduplicated with List.Contains, then orders
        /// them by Sequence, so the order follows point numbering rather than wall order.
        /// </summary>
        public List<GaiaPoint> GetPoints() {
            var points = new List<GaiaPoint>();
            foreach (var _line in this.GetWalls()) {
                if (!points.Contains(_line.StartingPoint)) {
                    points.Add(_line.StartingPoint);
                }
                if (!points.Contains(_line.EndingPoint)) {
                    points.Add(_line.EndingPoint);
                }
            }
            points = points.OrderBy(t => t.Sequence).ToList();
            return points;
        }


        /// <summary>
        /// Builds the outline from walls in GetWalls order: an arc wall with arc points contributes
        /// all of them, any other wall only its start point. A point is then kept only if it lies
        /// more than 1.0 from the next one, wrapping to the first. Example: A(0,0,0), B(0.5,0,0),
        /// C(100,0,0) keeps B and C and drops A; a single point is compared with itself and
        /// dropped.
        /// </summary>
        public List<UnityEngine.Vector3> GetV3Points() {
            var sortVector3Ps = new List<UnityEngine.Vector3>();
            foreach (var _wall in this.GetWalls()) {
                if (_wall.isArcWall && _wall.arcPoints != null && _wall.arcPoints.Count > 0) {
                    foreach (var _p in _wall.arcPoints) {
                        sortVector3Ps.Add((UnityEngine.Vector3)_p);
                    }
                }
                else {
                    sortVector3Ps.Add(_wall.StartingPoint.ToVector3());
                }
            }

            var newSortVector3Ps = new List<UnityEngine.Vector3>();
            for (int i = 0; i < sortVector3Ps.Count(); i++) {
                UnityEngine.Vector3 p1 = sortVector3Ps[i];
                UnityEngine.Vector3 p2 = sortVector3Ps[i == sortVector3Ps.Count() - 1 ? 0 : i + 1];
                if (UnityEngine.Vector3.Distance(p2, p1) > 1.0f) {
                    newSortVector3Ps.Add(p1);
                }
            }
            return newSortVector3Ps;
        }


        /// <summary>
        /// 删除某线段
        /// </summary>
        /// <param name="line"></param>
        public CommonActionResult DeleteLine(GaiaWall line) {
            return null;

        }
        /// <summary>
        /// 添加角度
        /// </summary>
        /// <param name="point"></param>
        public CommonActionResult AddPoint(GaiaPoint fromPoint, GaiaPoint toPoint) {
            return null;
        }

        /// <summary>
        /// 删除角点
        /// </summary>
        /// <param name="point"></param>
        public void DeletePoint(GaiaPoint point) {
        }


        /// <summary>
        /// Filters all context walls by RoomGUID and calls ResetDataContext on each with this
        /// room's context before returning them.
        /// </summary>
        public List<GaiaWall> GetWalls() {
            var walls = ((DataContext)DataContext).GetWalls().Where(t => t.RoomGUID == GUID).ToList();
            walls.ForEach(t => {
                t.ResetDataContext(this.DataContext);
            });
            return walls;
        }

        /// <summary>
        /// Searches every wall in the DataContext, not only this room's; SingleOrDefault throws if
        /// several walls start at that point, and no match raises DrawingEngineeException.
        /// </summary>
        public GaiaWall GetNextWall(GaiaWall wall) {
            var nextWall = ((DataContext)DataContext).GetWalls().SingleOrDefault(t => t.StartingPoint == wall.EndingPoint);
            if (nextWall == null) {
                throw new DrawingEngineeException("未找到下一个墙");
            }

            return nextWall;
        }

        /// <summary>
        /// Among this room's walls, finds the one starting at FirstProint; more than one match
        /// makes SingleOrDefault throw, none raises DrawingEngineeException.
        /// </summary>
        public GaiaWall GetFirstWall() {
            GaiaWall wall = this.GetWalls().SingleOrDefault(t => t.StartingPoint == this.FirstProint);
            if (wall == null) {
                throw new DrawingEngineeException("无法找到第一面墙.");
            }

            return wall;

        }


        public List<Beam> GetBeams() {
            return this.DataContext.Beams.Where(t => t.RoomGUID == this.GUID).ToList();
        }

        public List<RoomFloorMark> GetFloorMarks() {
            return this.DataContext.RoomFloorMarks.Where(t => t.RoomGUID == this.GUID).ToList();
        }

        /// <summary>
        /// Stores the three values, then moves every WallColumn, Flue and WallBeam mark vertically,
        /// keeping x and z. The new y is rHeight / 10 (integer division) minus half the mark's
        /// Height; e.g. rHeight 2800 and Height 40 give 280 - 20 = 260, so y plus half the Height
        /// equals the divided room height.
        /// </summary>
        public void SetRoomTypeStryleHeight(int rType, int rStyle, int rHeight) {
            this.RoomStyle = rStyle;
            this.RoomType = rType;
            this.RoomHeight = rHeight;
            //更改儿户内所有柱子 和 Flue的Postion, 根据高度设置
            var walls = this.GetWalls();
            foreach (var _wall in walls) {
                var wallMarks = _wall.GetRoomWallMarks();
                foreach (var _wallMark in wallMarks) {
                    if (_wallMark.WallMarkType == Attachment.WallMarkType.WallColumn ||
                        _wallMark.WallMarkType == Attachment.WallMarkType.Flue) {
                        _wallMark.Move(new UnityEngine.Vector3(_wallMark.Position.x, rHeight / 10 - _wallMark.Specification.Height / 2, _wallMark.Position.z));
                    }
                    else if (_wallMark.WallMarkType == Attachment.WallMarkType.WallBeam) {
                        _wallMark.Move(new UnityEngine.Vector3(_wallMark.Position.x, rHeight / 10 - _wallMark.Specification.Height / 2, _wallMark.Position.z));
                    }
                }
            }
        }

        /// <summary>
        /// For each WallColumn and Flue mark, sets Length to the floored wall length and moves the
        /// mark to the point half that length from the wall start along the wall, i.e. about the
        /// wall midpoint.
        /// </summary>
        public void SetWallColumnAndFluePosition() {
            var walls = this.GetWalls();
            foreach (var _wall in walls) {
                var wallMarks = _wall.GetRoomWallMarks();
                foreach (var _wallMark in wallMarks) {
                    if (_wallMark.WallMarkType == Attachment.WallMarkType.WallColumn ||
                        _wallMark.WallMarkType == Attachment.WallMarkType.Flue) {
                        var tempSP3 = new Specification3() {
                            Width = _wallMark.Specification.Width,
                            Length = Mathf.FloorToInt(Vector3.Distance(_wall.StartingPoint.ToVector3(), _wall.EndingPoint.ToVector3())),
                            Height = _wallMark.Specification.Height
                        };
                        var moveV3 = Vector3.MoveTowards(_wall.StartingPoint.ToVector3(), _wall.EndingPoint.ToVector3(), tempSP3.Length / 2);
                        _wallMark.UpdateSpecificationAndPosition(tempSP3, moveV3);
                    }
                }
            }
        }


        /// <summary>
        /// For each non-null attachment on each changed wall, makes Specification.Length the
        /// floored wall length, keeping Width and Height. Set attachments keep their display size;
        /// unset ones get the specification values multiplied by 10. The offset on whichever side
        /// is attached to this wall (back checked first) then becomes half the Length, truncated: a
        /// 250.9 wall gives Length 250, unset display length 2500 and offset 125.
        /// </summary>
        public void changeAllDoubleFaceAttachmentByChangedWall(List<GaiaWall> changedGaiaWalls) {
            //缩短后移动DoubleFaceAttachment的长度.
            foreach (GaiaWall _wall in changedGaiaWalls) {
                var wallLength = Mathf.FloorToInt(Vector3.Distance(_wall.StartingPoint.ToVector3(), _wall.EndingPoint.ToVector3()));
                var doubleAts = _wall.GetDoubleFaceAttachments();
                foreach (var wallAttach in doubleAts) {
                    if (wallAttach != null) {

                        var tempSP3 = new Specification3() {
                            Width = wallAttach.Specification.Width,
                            Length = wallLength,
                            Height = wallAttach.Specification.Height
                        };

                        Specification3 displaySpecification;

                        if (wallAttach.isSetted == true) {
                            displaySpecification = new Specification3() {
                                Width = wallAttach.displaySpecification.Width,
                                Length = wallAttach.displaySpecification.Length,
                                Height = wallAttach.displaySpecification.Height
                            };
                        }
                        else {
                            displaySpecification = new Specification3() {
                                Width = wallAttach.Specification.Width*10,
                                Length = wallLength*10,
                                Height = wallAttach.Specification.Height*10
                            };
                        }

                        // HeightFromGround is passed back unchanged so only size and display size
                        // change here.
                        wallAttach.UpdUpdateSpecificationAndHeightFromGroundate(tempSP3, wallAttach.HeightFromGround, false, displaySpecification);
                        if (wallAttach.AttachedWallBackGUID != null && wallAttach.AttachedWallBackGUID == _wall.GUID) {
                            wallAttach.UpdateOffsetOfBackWallStartingPoint((int)(wallAttach.Specification.Length / 2f));
                        }
                        else if (wallAttach.AttachedWallFaceGUID != null && wallAttach.AttachedWallFaceGUID == _wall.GUID) {
                            wallAttach.UpdateOffsetOfFaceWallStartingPoint((int)(wallAttach.Specification.Length / 2f));
                        }
                    }
                }
            }
        }
        #region 记录用户操作步骤 为撤销前进提供操作基础
        /// <summary>
        /// Collects the non-null wall marks of all room walls, skipping any already in the list.
        /// </summary>
        public List<WallMark> getCurRoomAllWallMark() {
            var datroomMarks = new List<WallMark>();
            this.GetWalls().ForEach(_wall => {
                _wall.GetRoomWallMarks().ForEach(_wallMark => {
                    if (_wallMark != null) {
                        if (!datroomMarks.Contains(_wallMark)) {
                            datroomMarks.Add(_wallMark);
                        }
                    }
                });
            });
            return datroomMarks;
        }
        /// <summary>
        /// Same collection as getCurRoomAllWallMark, for double-face attachments.
        /// </summary>
        public List<DoubleFaceAttachment> getCurRoomAllDoubleFaceAttachment() {

            var datroomMarks = new List<DoubleFaceAttachment>();
            this.GetWalls().ForEach(_wall => {
                _wall.GetDoubleFaceAttachments().ForEach(_wallMark => {
                    if (_wallMark != null) {
                        if (!datroomMarks.Contains(_wallMark)) {
                            datroomMarks.Add(_wallMark);
                        }
                    }
                });
            });
            return datroomMarks;
        }
        #endregion

        /// <summary>
        /// Re-fits each non-null mark on each changed wall after a length change.
        /// </summary>
        public void moveAllWallMarkByChangedWall(List<GaiaWall> changedGaiaWalls) {
            //缩短后移动WallMark的位置，防止跑到线外
            foreach (GaiaWall _wall in changedGaiaWalls) {
                var wallLength = Mathf.FloorToInt(Vector3.Distance(_wall.StartingPoint.ToVector3(), _wall.EndingPoint.ToVector3()));
                var wallMarks = _wall.GetRoomWallMarks();
                foreach (var _wMark in wallMarks) {
                    if (_wMark != null) {
                        // Columns and flues take the floored wall length and the in-wall position
                        // computed for that size, keeping their current height.
                        if (_wMark.WallMarkType == WallMarkType.WallColumn ||
                            _wMark.WallMarkType == WallMarkType.Flue) {

                            var tempSP3 = new Specification3() {
                                Width = _wMark.Specification.Width,
                                Length = wallLength,
                                Height = _wMark.Specification.Height
                            };
                            var moveV3 = _wMark.getWallColumnInWallPosition(tempSP3);
                            moveV3.y = _wMark.Position.y;
                            _wMark.UpdateSpecificationAndPosition(tempSP3, moveV3);
                            continue;
                        }
                        bool inExt = false;
                        // For other marks, inExt from this helper decides between snapping to the
                        // returned point and the endpoint rule below; the y coordinate is always
                        // kept and X/Z serve as the 2D plane.
                        UnityEngine.Vector2 pointIn = Vector3Extensions.GetVerticalIntersectionPointExtensionCord(_wall.StartingPoint.ToVector2(), _wall.EndingPoint.ToVector2(), _wMark.MyV2Position(), out inExt);
                        if (inExt) {
                            _wMark.Move(new UnityEngine.Vector3(pointIn.x, _wMark.Position.y, pointIn.y));
                        }
                        else {
                            // A mark off the segment is pulled to the nearer endpoint, then inward
                            // along the wall by half its Length. Example: wall (0,0)-(100,0), mark
                            // at (130,0) with Length 20 is nearer the end and moves to (90,0).
                            if (!Vector3Extensions.CheckPointInSegment(_wall.StartingPoint.ToVector3(), _wall.EndingPoint.ToVector3(), _wMark.Position)) {
                                var startingPoint = new UnityEngine.Vector2(_wall.StartingPoint.X, _wall.StartingPoint.Z);
                                var endPoint = new UnityEngine.Vector2(_wall.EndingPoint.X, _wall.EndingPoint.Z);
                                var movePoint = new UnityEngine.Vector2(_wMark.Position.x, _wMark.Position.z);
                                if (UnityEngine.Vector2.Distance(movePoint, startingPoint) > UnityEngine.Vector2.Distance(movePoint, endPoint)) {
                                    var endPointCord = UnityEngine.Vector2.MoveTowards(endPoint, startingPoint, _wMark.Specification.Length / 2);
                                    _wMark.Move(new UnityEngine.Vector3(endPointCord.x, _wMark.Position.y, endPointCord.y));
                                }
                                else {
                                    var startPointCord = UnityEngine.Vector2.MoveTowards(startingPoint, endPoint, _wMark.Specification.Length / 2);
                                    _wMark.Move(new UnityEngine.Vector3(startPointCord.x, _wMark.Position.y, startPointCord.y));
                                }
                            }
                            // Beams refresh their width after any move in this branch, including
                            // when they were not moved.
                            if (_wMark.WallMarkType == WallMarkType.WallBeam) {
                                _wMark.SetWallBeamWidth();
                            }

                        }

                    }
                }
            }
        }

        /// <summary>
        /// Each floor mark that IsInRoom reports outside the room is moved to the nearest point on
        /// the closest room wall, keeping its y. The starting distance of 1000000 means a wall at
        /// least that far is never picked; with no walls, nothing moves.
        /// </summary>
        public void moveAllFloorMark() {
            var tmpfm = this.GetFloorMarks();
            var wls = this.GetWalls();
            foreach (var _f in tmpfm) {
                if (_f != null && !Vector3Extensions.IsInRoom(_f.Position, this)) {

                    //求离得最近的墙
                    float dis = 1000000;
                    GaiaWall closeWall = null;
                    var movePoint = UnityEngine.Vector2.zero;
                    foreach (var _wall in wls) {
                        var tempdis = 0.0f;
                        var tempMovePoint = UnityEngine.Vector2.zero;
                        Vector3Extensions.GetPointToSegmentDisAndPoint(_wall.StartingPoint.ToVector2(),
                             _wall.EndingPoint.ToVector2(), _f.PositionToV2(), out tempdis, out tempMovePoint);
                        if (dis > tempdis) {
                            dis = tempdis;
                            closeWall = _wall;
                            movePoint = new UnityEngine.Vector2(tempMovePoint.x, tempMovePoint.y);

                        }
                    }
                    if (closeWall != null) {
                        _f.Move(new UnityEngine.Vector3(movePoint.x, _f.Position.y, movePoint.y));
                    }
                }
            }
        }

        public GaiaRoom Clone() {
            return this.Copy();
        }

        /// <summary>
        /// Unknown codes fall through to the default name.
        /// </summary>
        public static string GetRoomName(int roomType) {
            switch (roomType) {
                case 100: return "主卧";
                case 101: return "客厅";
                case 102: return "餐厅";
                case 103: return "厨房";
                case 104: return "书房";
                case 105: return "储藏室";
                case 106: return "次卧";
                case 110: return "客餐厅";
                case 115: return "儿童房";
                case 120: return "卫浴";
                case 200: return "主卫";
                case 210: return "次卫";
                default: return "其它";
            }
        }

        #region 冲格子 静态 计算工具类

        /// <summary>
        /// 获取面积
        /// </summary>
        /// <param name="vectorPoints"></param>
        /// <returns></returns>
        public static float GetGaiaRoomArea(List<GaiaPoint> vectorPoints) {
            // Shoelace formula over X and Z in list order, closing back to the first point; the
            // absolute value makes orientation irrelevant and the result is divided by 10000.
            // Example: (0,0),(200,0),(200,300),(0,300) sums to 120000, half is 60000, giving 6. An
            // empty list returns 0.
            int i = 0;
            int nCount;
            float fArea = 0.0f;//单位与传入数值的单位有关 
            nCount = vectorPoints.Count;
            for (i = 0; i < nCount; ++i) {
                fArea += vectorPoints[i].X * vectorPoints[(i + 1) % nCount].Z - vectorPoints[(i + 1) % nCount].X * vectorPoints[i].Z;

            }
            return (Mathf.Abs(0.5f * fArea) / 10000f);
        }//获得初始多边形的面积


        /// <summary>
        /// 求重心
        /// </summary>
        /// <param name="mPoints"></param>
        /// <returns></returns>
        public static UnityEngine.Vector3 getCenterOfGravityPoint(List<GaiaPoint> mPoints) {
            // Polygon centroid from signed triangle areas, pairing each point with its predecessor
            // and wrapping the last back to the first. Area and sums share a sign, so either
            // winding gives the same result; zero area, including an empty list, divides by zero
            // and yields NaN or infinity.
            float area = 0.0f;//轮廓区域的面积  
            float Gx = 0.0f, Gy = 0.0f;// 重心的x、y 
            for (int i = 1; i <= mPoints.Count; i++) {
                float iLat = mPoints[i % mPoints.Count].X;
                float iLng = mPoints[i % mPoints.Count].Z;
                float nextLat = mPoints[i - 1].X;
                float nextLng = mPoints[i - 1].Z;
                float fTmp = (iLat * nextLng - iLng * nextLat) / 2.0F;
                area += fTmp;
                Gx += fTmp * (iLat + nextLat) / 3.0F;
                Gy += fTmp * (iLng + nextLng) / 3.0F;
            }
            Gx = Gx / area;
            Gy = Gy / area;
            // The centroid's second coordinate goes into z, and y stays 0. Example: square
            // (0,0),(2,0),(2,2),(0,2) gives x 1, z 1.
            return new UnityEngine.Vector3() {
                x = Gx,
                z = Gy,
            };
        }
        #endregion

        public void setRoomAllWallBeamWidth() {
            this.GetWalls().ForEach(_wall => {
                _wall.GetRoomWallMarks().ForEach(_wMark => {
                    if (_wMark != null && _wMark.WallMarkType == WallMarkType.WallBeam) {
                        _wMark.SetWallBeamWidth();
                    }
                });
            });
        }

        /// <summary>
        /// False when any Door or Pass on a room wall has a non-empty face-wall GUID other than
        /// that wall's; other attachment types never block deletion.
        /// </summary>
        public bool roomCanBeDeleted() {
            var canBeDeleted = true;
            this.GetWalls().ForEach(_wall => {
                _wall.GetDoubleFaceAttachments().ForEach(_doubleFaceAttachment => {
                    if (!string.IsNullOrEmpty(_doubleFaceAttachment.AttachedWallFaceGUID) &&
                        _doubleFaceAttachment.AttachedWallFaceGUID != _wall.GUID) {
                        if (_doubleFaceAttachment.Type == Attachment.AttachmentType.Door ||
                            _doubleFaceAttachment.Type == Attachment.AttachmentType.Pass) {
                            canBeDeleted = false;
                        }
                    }
                });
            });
            return canBeDeleted;
        }

        /// <summary>
        /// Walks backward over a list built before any deletion.
        /// </summary>
        internal void DeleteAllFloorMark() {
            var fm_ = this.GetFloorMarks();
            for (int i = fm_.Count - 1; i >= 0; i--) {
                var _fm = fm_[i];
                _fm.Delete();
            }
        }

        internal void DeleteAllWallMark() {
            var tmpwm_ = this.getCurRoomAllWallMark();
            for (int i = tmpwm_.Count - 1; i >= 0; i--) {
                var _tmpwm = tmpwm_[i];
                _tmpwm.Delete();
            }
        }

        /// <summary>
        /// Doors and passes are deleted outright if they are the entrance or have no face wall,
        /// detached with DeleteToFaceWall if their face wall is this wall, and otherwise left
        /// alone. Other attachments are deleted when this wall is their only side, or detached from
        /// this side when the other side is also set. Each wall is deleted after its attachments,
        /// and the corners GetPoints then returns are deleted last.
        /// </summary>
        internal void DeleteAllPointAndLineAndDoubleFace() {
            var walls_ = this.GetWalls();
            for (int i = walls_.Count - 1; i >= 0; i--) {
                var _wall = walls_[i];
                var tmp_daf_ = _wall.GetDoubleFaceAttachments();
                for (int j = tmp_daf_.Count - 1; j >= 0; j--) {
                    var _daf = tmp_daf_[j];
                    if (_daf.Type == Attachment.AttachmentType.Door ||
                        _daf.Type == Attachment.AttachmentType.Pass) {
                        if (_daf.IsEntrance == true) {
                            _daf.Delete();
                        }
                        else if (string.IsNullOrEmpty(_daf.AttachedWallFaceGUID)) {
                            _daf.Delete();
                        }
                        else if (_daf.AttachedWallFaceGUID != null && _daf.AttachedWallFaceGUID == _wall.GUID) {
                            _daf.DeleteToFaceWall();
                        }
                    }
                    else {
                        if (_daf.AttachedWallFaceGUID == _wall.GUID) {
                            if (string.IsNullOrEmpty(_daf.AttachedWallBackGUID)) {
                                _daf.Delete();
                            }
                            else {
                                _daf.DeleteToFaceWall();
                            }
                        }
                        else if (_daf.AttachedWallBackGUID == _wall.GUID) {
                            if (string.IsNullOrEmpty(_daf.AttachedWallFaceGUID)) {
                                _daf.Delete();
                            }
                            else {
                                _daf.DeleteToBackWall();
                            }
                        }
                    }
                }
                _wall.Delete();
            }
            var pointGs = this.GetPoints();
            for (int i = pointGs.Count - 1; i >= 0; i--) {
                var p_ = pointGs[i];
                p_.Delete();
            }
        }

        /// <summary>
        /// Delegates removal of the room itself to the DataContext.
        /// </summary>
        internal void Delete() {
            this.DataContext.DeleteRoom(this);

        }
        #region  保存读取XML

        /// <summary>
        /// bool.ToString writes True/False, which bool.Parse reads back in
        /// SetValuesFromSelfElement; each closing point becomes a ClosingPoint child, and the
        /// single-argument WriteToXML overload writes the remaining data.
        /// </summary>
        internal void WriteToXML(XmlDocument document, XmlElement selfElement) {
            selfElement.SetAttribute("FirstPointGUID", this.FirstPointGUID.ToString());
            selfElement.SetAttribute("IsClosed", this.IsClosed.ToString());
            selfElement.SetAttribute("IsMeasured", this.IsMeasured.ToString());

            XmlStringHelper.SetXmlAttribute(this, "EntranceDoorGUID", selfElement);

            selfElement.SetAttribute("RoomHeight", this.RoomHeight.ToString());
            selfElement.SetAttribute("RoomStyle", this.RoomStyle.ToString());
            selfElement.SetAttribute("RoomType", this.RoomType.ToString());

            var closingPoints = document.CreateElement("ClosingPoints");
            selfElement.AppendChild(closingPoints);
            this.ClosingPoints.ForEach(a => {
                var xePoint = document.CreateElement("ClosingPoint");
                closingPoints.AppendChild((XmlNode)xePoint);
                a.SetXmlElementAttributes(xePoint);
            });
            WriteToXML(selfElement);
        }

        /// <summary>
        /// FirstPointGUID, IsClosed, IsMeasured and the ClosingPoints element must be present, or
        /// the Value or Element access throws. The three int settings are optional, and when absent
        /// they keep their current value, which is 0 on a room built with the parameterless
        /// constructor. Closing points are appended, not replacing existing ones.
        /// </summary>
        internal void SetValuesFromSelfElement(System.Xml.Linq.XElement selfElement, DataContext dataContext) {
            this.FirstPointGUID = selfElement.Attribute("FirstPointGUID").Value;
            this.IsClosed = bool.Parse(selfElement.Attribute("IsClosed").Value);
            this.IsMeasured = bool.Parse(selfElement.Attribute("IsMeasured").Value);

            XmlStringHelper.SetValueFromXml(this, "EntranceDoorGUID", selfElement);

            if (selfElement.Attribute("RoomHeight") != null) {
                this.RoomHeight = int.Parse(selfElement.Attribute("RoomHeight").Value);
            }

            if (selfElement.Attribute("RoomType") != null) {
                this.RoomType = int.Parse(selfElement.Attribute("RoomType").Value);
            }

            if (selfElement.Attribute("RoomStyle") != null) {
                this.RoomStyle = int.Parse(selfElement.Attribute("RoomStyle").Value);
            }

            selfElement.Element("ClosingPoints").Elements("ClosingPoint").ToList().ForEach(a => {
                UnityEngine.Vector3 vect3;
                vect3 = new UnityEngine.Vector3();
                vect3.SetValues(a);
                this.ClosingPoints.Add(vect3);
            });
            this._SetValuesFromXmlElement(selfElement, dataContext);
        }
        #endregion
    }
}
