/*
 * Changes the length of one wall of a room by moving its ending point, then adjusts the other
 * walls in the list from GetReSequenceAllWalls so they keep their axis alignment, collapsing some
 * to 5 units to take up the change. SetWallDistance_Version2 is the entry point: it rejects some
 * zero-length requests, applies the display distance and snapshots every room point. It then calls
 * GetChangeWallData before ChangePointByCanSetWalls, so the per-wall data reflects positions from
 * before anything moves. ChangePointByCanSetWalls asks CheckIsCanMove whether the other walls have
 * enough room, then moves points while counting down the change still to place. Any
 * DrawingEngineeException, including the one thrown when change remains, makes the entry point
 * restore every point from the snapshot.
 */
using System.Collections.Generic;
using Dest.Math;
using UnityEngine;
using System;
using System.Linq;

namespace GaiaDrawingEnginee
{
    internal class SetWallDistanceManager
    {
        /// <summary>
        /// Set to the wall's ending point; GetRelatedPoints selects points from its Sequence
        /// onward.
        /// </summary>
        private readonly GaiaPoint mPoint;
        private readonly GaiaWall mWall;
        private readonly GaiaRoom mRoom;
        /// <summary>
        /// Target real length of mWall; compared with GetWallRealDistance to choose between
        /// shortening and lengthening.
        /// </summary>
        private readonly int mNewDistance;
        private readonly int mNewDisplayDistance;

        /// <summary>
        /// Which axis a wall mainly runs along, decided from its angle by GetWallChangeDistanceType
        /// and GetChangeDistanceTypeByPoints.
        /// </summary>
        private enum _ChangeDistanceType
        {
            XAxis,
            ZAxis,
        }

        internal SetWallDistanceManager(GaiaRoom room, GaiaWall wall, int newDistance, int newDisplayDistance)
        {
            mRoom = room;
            mWall = wall;
            mPoint = wall.EndingPoint;
            mNewDistance = newDistance;
            mNewDisplayDistance = newDisplayDistance;
        }

        /// <summary>
        /// True when the point lies in any room of the wall's DataContext; rooms are checked in
        /// GetRooms order and the first match returns.
        /// </summary>
        private bool IsInRoom(Vector3 point)
        {
            var rooms = mWall.DataContext.GetRooms().ToList();
            for (int i = 0; i < rooms.Count; i++)
            {
                var room = rooms[i];
                if (point.IsInRoom(room))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sets mWall to mNewDistance and reports the walls touched in changedGaiaWalls, which is
        /// empty when the move fails and the points are restored.
        /// </summary>
        public void SetWallDistance_Version2(out List<GaiaWall> changedGaiaWalls, bool isUserSet)
        {
            changedGaiaWalls = new List<GaiaWall>();
            // When true, the throw below rejects the request; it can only become true when
            // mNewDistance is 0.
            bool isCanSetZeroDis = false;
            if (mNewDistance == 0)
            {
                var lastWall = mWall.GetLastWall();
                var nextWall = mWall.GetNextWall();
                // The previous wall is checked before the next one. Next to a wall with
                // double-face attachments or an arc, zero length is rejected unless the three
                // points named are collinear in 2D. It is allowed next to a wall-column relation
                // wall or a wall with a column, and rejected in every other case.
                if (lastWall.GetDoubleFaceAttachments().Count > 0 || lastWall.isArcWall)
                {
                    if (Vector3Extensions.ThreePointInLine(lastWall.StartingPoint.ToVector2(), lastWall.EndingPoint.ToVector2(),
                        mWall.EndingPoint.ToVector2()))
                    {
                        isCanSetZeroDis = false;
                    }
                    else
                    {
                        isCanSetZeroDis = true;
                    }
                }
                else if (nextWall.GetDoubleFaceAttachments().Count > 0 || nextWall.isArcWall)
                {
                    if (Vector3Extensions.ThreePointInLine(mWall.StartingPoint.ToVector2(),
                        mWall.EndingPoint.ToVector2(),
                        nextWall.EndingPoint.ToVector2()))
                    {
                        isCanSetZeroDis = false;
                    }
                    else
                    {
                        isCanSetZeroDis = true;
                    }
                }
                else if (lastWall.isWallColumnWidthRelationWall || nextWall.isWallColumnWidthRelationWall)
                {
                    isCanSetZeroDis = false;
                }
                else if (lastWall.wallHaveWallColumn() || nextWall.wallHaveWallColumn())
                {
                    isCanSetZeroDis = false;
                }
                else
                {
                    isCanSetZeroDis = true;
                }
            }

            if (isCanSetZeroDis)
            {
                throw new DrawingEngineeException("长度不能为零.");
            }


            // The display distance is applied before, and outside, the try block below.
            mWall.setWallDisplayDistance(mNewDisplayDistance, isUserSet);
            #region  _SetWallDistance

            //1 判断是变长还是变短(判断墙壁和屏幕x轴或y轴是否平齐)
            var type = GetWallChangeDistanceType();
            // Every room point is cloned first, so a failed move can be put back by GUID.
            var points = mRoom.GetPoints();
            var pointsBackup = new List<GaiaPoint>();
            points.ForEach(_ => { pointsBackup.Add(_.Clone()); });
            try
            {
                // Snapshot of every wall's direction, length and ends, taken before any point
                // moves; ChangePointByCanSetWalls compares current positions against it.
                var changeWallDatas = GetChangeWallData(type);
                // These flags are set before the move and stay set if it fails.
                mRoom.roomWallIsChangedSize = true;
                mRoom.roomRefresh = true;
                ChangePointByCanSetWalls(changeWallDatas, type,out var _changedGaiaWalls);
                changedGaiaWalls = _changedGaiaWalls;
            }
            catch (DrawingEngineeException ex)
            {
                changedGaiaWalls = new List<GaiaWall>();
                pointsBackup.ForEach(_ =>
                {
                    points.Single(t => t.GUID == _.GUID).ReSetPosition(_.X, _.Y, _.Z);
                });
            }

            #endregion


        }

        /// <summary>
        /// Moves mWall's ending point and adjusts other walls until changeDis, the length change
        /// still to be placed, reaches 0; if any remains it throws, so the caller restores the
        /// points.
        /// </summary>
        void ChangePointByCanSetWalls(List<ChangeWallData> ChangeWallDatas, _ChangeDistanceType type,out List<GaiaWall> changedWalls)
        {
            var changedGaiaWalls = new List<GaiaWall>();
            changedWalls = changedGaiaWalls;
            float oldMeasureDistance = mWall.GetWallRealDistance();

            Vector3 setPointV3 = Vector3.zero;

            // Example: a wall of 300 set to 250 gives changeDis 50 and takes the shortening
            // branch.
            float changeDis = Mathf.Abs(mNewDistance - oldMeasureDistance);

            // This list, not mRoom.GetWalls, decides which walls the loops below visit.
            List<GaiaWall> allParallelAndCanSetWalls = mWall.GetReSequenceAllWalls();


            // Shortening: the new end lies mNewDistance from the start along the wall; for a wall
            // under 0.01 long, the direction is taken toward the next wall's ending point.
            if (oldMeasureDistance > mNewDistance)
            {
                setPointV3 = Vector3.MoveTowards(mWall.StartingPoint.ToVector3(), mWall.EndingPoint.ToVector3(),
                    mNewDistance); ;

                if (Vector3.Distance(mWall.EndingPoint.ToVector3(),
                        mWall.StartingPoint.ToVector3()) <
                    0.01)
                {
                    setPointV3 = Vector3.MoveTowards(mWall.StartingPoint.ToVector3(),
                        mWall.GetNextWall().EndingPoint.ToVector3(),
                        mNewDistance); ;
                }

                // Here the check runs with isShorten false, so it asks whether same-direction
                // walls can give up changeDis or whether any opposite-direction wall exists.
                bool isCanMove = CheckIsCanMove(allParallelAndCanSetWalls, type, changeDis, false);

                if (isCanMove)
                {
                    // Walls are visited in list order and changeDis is updated as they go, so a
                    // later wall sees what earlier walls have already taken up.
                    allParallelAndCanSetWalls.ForEach(_wall =>
                    {
                        // mWall itself only has its ending point moved; its entry in
                        // ChangeWallDatas is not used here.
                        if (_wall==mWall)
                        {
                            _wall.EndingPoint.MoveTo(setPointV3);
                            _wall.setWallDoubleFaceChangeRoomStatus();
                            changedGaiaWalls.Add(_wall);
                            return;
                        }

                        // A wall with no snapshot entry, meaning it is not among mRoom.GetWalls,
                        // is left untouched.
                        var changeWallData = ChangeWallDatas.Find(t => t.wallGUID == _wall.GUID);
                        if (changeWallData != null)
                        {

                            // The wall starting at mWall's ending point already stretched or
                            // shrank when that shared point moved, so it is only marked, and
                            // changeDis is treated as fully taken up.
                            if (_wall.StartingPoint == mWall.EndingPoint && changeWallData.distanceType==type && changeWallData.isSameDirection)
                            {
                                changedGaiaWalls.Add(_wall);
                                _wall.setWallDoubleFaceChangeRoomStatus();
                                changeDis = 0;
                            }
                            else if (changeWallData.distanceType != type)
                            {
                                // offset is how far this wall's start has been dragged since the
                                // snapshot. Clearing the component along the wall's own axis
                                // shifts its end only across that axis, so the wall stays
                                // parallel. For example, a Z-running wall whose start moved by
                                // (−30, 0, 0) has its end moved by (−30, 0, 0) too.
                                var offset = _wall.StartingPoint.ToVector3() - changeWallData.oldStartingPointV3;
                                if (changeWallData.distanceType == _ChangeDistanceType.XAxis)
                                {
                                    offset.x = 0;
                                    _wall.EndingPoint.MoveTo(_wall.EndingPoint.ToVector3()+offset);
                                }
                                else
                                {
                                    offset.z = 0;
                                    _wall.EndingPoint.MoveTo(_wall.EndingPoint.ToVector3() + offset);
                                }

                                _wall.setWallDoubleFaceChangeRoomStatus();
                                changedGaiaWalls.Add(_wall);
                            }
                            else if (changeWallData.distanceType == type)
                            {
                                // A same-axis wall flagged same-direction in the snapshot takes up
                                // the rest without any point moving.
                                if (changeWallData.isSameDirection)
                                {
                                    _wall.setWallDoubleFaceChangeRoomStatus();
                                    changedGaiaWalls.Add(_wall);
                                    changeDis = 0;
                                }
                                else
                                {
                                    // Direction is checked again on current positions, which can
                                    // differ from the snapshot after earlier moves.
                                    if (CheckWallIsSameDirectionThisWall(_wall, type))
                                    {
                                        // If the change still to place is at least the wall's
                                        // length minus 5, the wall collapses to 5 units and gives
                                        // up that difference; changeDis 100 with a wall of 40
                                        // leaves 65. Otherwise the wall takes up the rest.
                                        if (changeWallData.wallDistance - 5 <= changeDis)
                                        {
                                            changeDis -= (changeWallData.wallDistance - 5);
                                            // MoveTowards with 5 steps towards the end, so the
                                            // end lands 5 units ahead of the start along the wall's
                                            // own direction.
                                            var endingV3 = Vector3.MoveTowards(_wall.StartingPoint.ToVector3(),
                                                _wall.EndingPoint.ToVector3(),
                                                5); ;
                                            _wall.EndingPoint.MoveTo(endingV3);
                                            _wall.setWallDoubleFaceChangeRoomStatus();
                                            changedGaiaWalls.Add(_wall);
                                        }
                                        else
                                        {
                                            _wall.setWallDoubleFaceChangeRoomStatus();
                                            changedGaiaWalls.Add(_wall);
                                            changeDis = 0;
                                        }
                                    }
                                    else
                                    {
                                        _wall.setWallDoubleFaceChangeRoomStatus();
                                        changedGaiaWalls.Add(_wall);
                                        changeDis = 0;
                                    }
                                }
                            }
                        }
                    });
                }



            }
            else
            {
                // Lengthening: a negative step makes MoveTowards go away from the start, so the
                // end moves past its old spot by mNewDistance minus the old length; going from 300
                // to 350 moves it 50 further. Equal lengths also land here, with a zero step.
                setPointV3 = Vector3.MoveTowards(mWall.EndingPoint.ToVector3(), mWall.StartingPoint.ToVector3(),
                    -(mNewDistance - oldMeasureDistance)); ;

                if (Vector3.Distance(mWall.EndingPoint.ToVector3(),
                        mWall.StartingPoint.ToVector3()) <
                    0.01)
                {
                    // For a wall under 0.01 long, the end moves toward the next wall's ending
                    // point instead.
                    setPointV3 = Vector3.MoveTowards(mWall.EndingPoint.ToVector3(),
                        mWall.GetNextWall().EndingPoint.ToVector3(),
                        mNewDistance - oldMeasureDistance); ;
                }



                // Here isShorten is true: the move is allowed if any same-direction wall exists,
                // or if opposite-direction walls can give up changeDis.
                bool isCanMove = CheckIsCanMove(allParallelAndCanSetWalls, type, changeDis, true);
                if (isCanMove)
                {
                    allParallelAndCanSetWalls.ForEach(_wall =>
                    {
                        if (_wall==mWall)
                        {
                            _wall.EndingPoint.MoveTo(setPointV3);
                            _wall.setWallDoubleFaceChangeRoomStatus();
                            changedGaiaWalls.Add(_wall);
                            return;
                        }

                        
                        var changeWallData = ChangeWallDatas.Find(t => t.wallGUID == _wall.GUID);
                        if (changeWallData!=null)
                        {
                            // The wall starting at mWall's ending point takes up the rest if its
                            // direction still matches. Otherwise it collapses to 5 units and gives
                            // up its length minus 5, with no check that this covers changeDis.
                            if (_wall.StartingPoint == mWall.EndingPoint && changeWallData.distanceType==type && changeWallData.isSameDirection)
                            {
                                if (CheckWallIsSameDirectionThisWall(_wall, type))
                                {
                                    _wall.setWallDoubleFaceChangeRoomStatus();
                                    changedGaiaWalls.Add(_wall);
                                    changeDis = 0;
                                }
                                else
                                {
                                    changeDis -= (changeWallData.wallDistance - 5);
                                    var endingV3 = Vector3.MoveTowards(_wall.StartingPoint.ToVector3(),
                                        _wall.EndingPoint.ToVector3(),
                                        5); ;
                                    _wall.EndingPoint.MoveTo(endingV3);
                                    _wall.setWallDoubleFaceChangeRoomStatus();
                                    changedGaiaWalls.Add(_wall);
                                }
                            }
                            else if (changeWallData.distanceType != type)
                            {
                                var offset = _wall.StartingPoint.ToVector3() - changeWallData.oldStartingPointV3;
                                if (changeWallData.distanceType == _ChangeDistanceType.XAxis)
                                {
                                    offset.x = 0;
                                    _wall.EndingPoint.MoveTo(_wall.EndingPoint.ToVector3() + offset);
                                }
                                else
                                {
                                    offset.z = 0;
                                    _wall.EndingPoint.MoveTo(_wall.EndingPoint.ToVector3() + offset);
                                }

                                _wall.setWallDoubleFaceChangeRoomStatus();
                                changedGaiaWalls.Add(_wall);
                            }
                            else if (changeWallData.distanceType == type)
                            {
                                // A same-axis wall whose snapshot flag and current direction agree
                                // takes up the rest; when they disagree, it collapses to 5 units
                                // and gives up its length minus 5.
                                if (changeWallData.isSameDirection == false && CheckWallIsSameDirectionThisWall(_wall, type)==false)
                                {

                                    _wall.setWallDoubleFaceChangeRoomStatus();
                                    changedGaiaWalls.Add(_wall);
                                    changeDis = 0;
                                }
                                else if (changeWallData.isSameDirection==true && CheckWallIsSameDirectionThisWall(_wall, type))
                                {

                                    _wall.setWallDoubleFaceChangeRoomStatus();
                                    changedGaiaWalls.Add(_wall);
                                    changeDis = 0;
                                }
                                else
                                {
                                    changeDis -= (changeWallData.wallDistance - 5);
                                    var endingV3 = Vector3.MoveTowards(_wall.StartingPoint.ToVector3(),
                                        _wall.EndingPoint.ToVector3(),
                                        5); ;
                                    _wall.EndingPoint.MoveTo(endingV3);
                                    _wall.setWallDoubleFaceChangeRoomStatus();
                                    changedGaiaWalls.Add(_wall);
                                }
                            }
                        }
                    });
                }

            }

            // Also reached when CheckIsCanMove refused, since nothing moved and changeDis is
            // unchanged, unless the lengths were already equal.
            if (changeDis > 0)
            {
                throw new DrawingEngineeException("changeDis >0");
            }
        }

        /// <summary>
        /// Sums each other wall's real length minus 5, the length a collapsed wall keeps, split by
        /// whether it runs the same way as mWall on the given axis, and applies the isShorten rule
        /// below. Example: with isShorten false, changeDis 50 and same-direction walls of 30 and
        /// 40, distanceMax is 25 + 35 = 60, so the move is allowed.
        /// </summary>
        bool CheckIsCanMove(List<GaiaWall> allParallelAndCanSetWalls, _ChangeDistanceType type, float changeDis, bool isShorten)
        {
            bool isCanMove = false;
            bool isHaveSameDirectionWall = false;
            float distanceMax = 0;
            bool isHaveNoSameDirectionWall = false;
            float oppsiteDistance = 0;

            foreach (var _wall in allParallelAndCanSetWalls)
            {
                if (_wall==mWall)
                {
                    continue;
                }

                if (CheckWallIsSameDirectionThisWall(_wall, type))
                {
                    distanceMax = _wall.GetWallRealDistance() - 5+distanceMax;
                    isHaveSameDirectionWall = true;
                }
                else
                {
                    isHaveNoSameDirectionWall = true;
                    oppsiteDistance = _wall.GetWallRealDistance() - 5 + oppsiteDistance;
                }
            }

            if (isShorten)
            {
                if (isHaveSameDirectionWall)
                {
                    isCanMove = true;
                }
                else if (oppsiteDistance >= changeDis)
                {
                    isCanMove = true;
                }
            }
            else
            {
                if (distanceMax >= changeDis)
                {
                    isCanMove = true;
                }
                else if (isHaveNoSameDirectionWall)
                {
                    isCanMove = true;
                }
            }

            return isCanMove;
        }


        /// <summary>
        /// Walls under 0.01 long count as same direction. Otherwise the wall's change in X (or Z
        /// for ZAxis) must have the same sign as mWall's, with no change counted as increasing;
        /// mWall X 0→300 against another wall X 500→200 gives false.
        /// </summary>
        bool CheckWallIsSameDirectionThisWall(GaiaWall otherWall, _ChangeDistanceType type)
        {
            bool isSame = false;
            if (Vector2.Distance(otherWall.StartingPoint.ToVector2(), otherWall.EndingPoint.ToVector2()) < 0.01)
            {
                isSame = true;
            }
            else
            {
                if (type == _ChangeDistanceType.XAxis)
                {
                    if (mWall.StartingPoint.X > mWall.EndingPoint.X)
                    {
                        if (otherWall.StartingPoint.X > otherWall.EndingPoint.X)
                        {
                            isSame = true;
                        }
                    }
                    else if (mWall.StartingPoint.X <= mWall.EndingPoint.X)
                    {
                        if (otherWall.StartingPoint.X <= otherWall.EndingPoint.X)
                        {
                            isSame = true;
                        }
                    }
                }
                else
                {
                    if (mWall.StartingPoint.Z > mWall.EndingPoint.Z)
                    {
                        if (otherWall.StartingPoint.Z > otherWall.EndingPoint.Z)
                        {
                            isSame = true;
                        }
                    }
                    else if (mWall.StartingPoint.Z <= mWall.EndingPoint.Z)
                    {
                        if (otherWall.StartingPoint.Z <= otherWall.EndingPoint.Z)
                        {
                            isSame = true;
                        }
                    }
                }
            }
            return isSame;
        }

        /// <summary>
        /// Per-wall snapshot from GetChangeWallData, keyed by wall GUID; its lengths and positions
        /// are from before any point moves.
        /// </summary>
        class ChangeWallData
        {
            public string wallGUID { get; set; }
            public bool isSameDirection { get; set; }
            public float wallDistance { get; set; }

            public _ChangeDistanceType distanceType { get; set; }

            public Vector3 oldStartingPointV3 { get; set; }
            public Vector3 oldEndingPointV3 { get; set; }
        }

        /// <summary>
        /// Builds one entry per room wall. isSameDirection is forced true for mWall, and for every
        /// wall when mWall is under 0.01 long. distanceType is each wall's own axis, independent of
        /// mWall's.
        /// </summary>
        List<ChangeWallData> GetChangeWallData(_ChangeDistanceType type)
        {
            List<ChangeWallData> changeWallDatas = new List<ChangeWallData>();
            var walls = mRoom.GetWalls();

            foreach (var _wall in walls)
            {
                ChangeWallData changeWallData = new ChangeWallData();
                changeWallData.wallGUID = _wall.GUID;
                if (_wall==mWall)
                {
                    changeWallData.isSameDirection = true;
                }
                else if (mWall.GetWallRealDistance() < 0.01)
                {
                    changeWallData.isSameDirection = true;
                }
                else if (CheckWallIsSameDirectionThisWall(_wall, type))
                {
                    changeWallData.isSameDirection = true;
                }
                else
                {
                    changeWallData.isSameDirection = false;
                }

                changeWallData.wallDistance = _wall.GetWallRealDistance();
                changeWallData.distanceType = GetChangeDistanceTypeByPoints(_wall.StartingPoint.ToVector3(), _wall.EndingPoint.ToVector3());
                changeWallData.oldStartingPointV3 = _wall.StartingPoint.ToVector3();
                changeWallData.oldEndingPointV3 = _wall.EndingPoint.ToVector3();
                changeWallDatas.Add(changeWallData);
            }

            return changeWallDatas;
        }



        /// <summary>
        /// Throws when any pair of walls intersects according to CheckLineIntersection; each pair
        /// is checked once.
        /// </summary>
        private void _CheckWalls(List<GaiaWall> _walls)
        {
            for (int i = 0; i < _walls.Count; i++)
            {
                var wall1 = _walls[i];
                for (int j = i + 1; j < _walls.Count; j++)
                {
                    var wall2 = _walls[j];
                    if (Vector3Extensions.CheckLineIntersection(wall2.StartingPoint.ToVector3(),
                        wall2.EndingPoint.ToVector3(), wall1.StartingPoint.ToVector3(), wall1.EndingPoint.ToVector3()))
                    {
                        throw new DrawingEngineeException("输入尺寸有误，墙壁出现交叉,无法调整墙壁,");
                    }
                }
            }
        }
        /// <summary>
        /// The bounds are in degrees: within 45° of 0 or 180 is XAxis, so 30 and 170 give XAxis,
        /// while 90 and exactly 45 or 135 give ZAxis.
        /// </summary>
        private _ChangeDistanceType GetWallChangeDistanceType()
        {
            var angle = Vector3Extensions.AnglefromLine(mWall.StartingPoint.ToVector3(), mWall.EndingPoint.ToVector3());
            if (angle < 45 || (angle < 225 && angle > 135) || angle > 315)
            {
                return _ChangeDistanceType.XAxis;
            }
            return _ChangeDistanceType.ZAxis;
        }
        /// <summary>
        /// Same rule as GetWallChangeDistanceType, applied to any two points.
        /// </summary>
        private _ChangeDistanceType GetChangeDistanceTypeByPoints(Vector3 stratPoint, Vector3 endPoint)
        {
            var angle = Vector3Extensions.AnglefromLine(stratPoint, endPoint);
            if (angle < 45 || (angle < 225 && angle > 135) || angle > 315)
            {
                return _ChangeDistanceType.XAxis;
            }
            return _ChangeDistanceType.ZAxis;
        }
        /// <summary>
        /// Appends the point unless it is already present or any of its walls has a MeasureDistance
        /// value.
        /// </summary>
        private void _AddPoints(List<GaiaPoint> points, GaiaPoint point)
        {
            if (point.GetWalls().Any(t => t.MeasureDistance.HasValue))
            {
                return;
            }
            if (points.Contains(point))
            {
                return;
            }
            points.Add(point);
        }

        /// <summary>
        /// Collects room points whose Sequence is at or after mPoint's, always including mPoint.
        /// When the room has at least 3 points and the closing segment from the last point to the
        /// first runs along the other axis, the last point is dropped.
        /// </summary>
        private List<GaiaPoint> GetRelatedPoints(_ChangeDistanceType type)
        {
            var points = mRoom.GetPoints().Where(t => t.Sequence >= mPoint.Sequence).ToList();
            if (!points.Contains(mPoint))
            {
                points.Add(mPoint);
            }
            var lastPoint = mRoom.GetLastPoint();
            if (type == _ChangeDistanceType.XAxis)
            {
                if (mRoom.GetPoints().Count >= 3)
                {
                    var firstPoint = mRoom.FirstProint;
                    if (GetChangeDistanceTypeByPoints(lastPoint.ToVector3(), firstPoint.ToVector3()) ==
                        _ChangeDistanceType.ZAxis)
                    {
                        if (points.Contains(lastPoint))
                        {
                            points.Remove(lastPoint);
                        }
                    }
                }
            }
            else if (type == _ChangeDistanceType.ZAxis)
            {
                if (mRoom.GetPoints().Count >= 3)
                {
                    var firstPoint = mRoom.FirstProint;
                    if (GetChangeDistanceTypeByPoints(lastPoint.ToVector3(), firstPoint.ToVector3()) ==
                        _ChangeDistanceType.XAxis)
                    {
                        if (points.Contains(lastPoint))
                        {
                            points.Remove(lastPoint);
                        }
                    }
                }
            }
            return points;
        }

        /// <summary>
        /// Moves mWall's ending point to the new length in the XZ plane, keeping its Y, and shifts
        /// every other given point by the same change along the chosen axis only. Example: a wall
        /// from (0,0) to (300,0) set to 250 gives differenceX 50, so with XAxis the other points
        /// move 50 toward −X.
        /// </summary>
        private void ChangePointsPosition(List<GaiaPoint> points, _ChangeDistanceType type)
        {
            // Vector2.y carries the world Z in this method.
            Vector2 startPoint = new Vector2(mWall.StartingPoint.ToVector3().x, mWall.StartingPoint.ToVector3().z);
            Vector2 endPoint = new Vector2(mWall.EndingPoint.ToVector3().x, mWall.EndingPoint.ToVector3().z);
            float distance = Vector3.Distance(startPoint, endPoint);
            Vector2 _newEndPoint = Vector2.zero;

            if (distance > mNewDistance)
            {
                _newEndPoint = Vector2.MoveTowards(startPoint, endPoint, mNewDistance);
            }
            else
            {
                // A negative step extends the wall past its end; equal lengths give a zero step
                // and no move.
                _newEndPoint = Vector2.MoveTowards(endPoint, startPoint, -(mNewDistance - distance));
            }
            float differenceX = endPoint.x - _newEndPoint.x;
            float differenceY = endPoint.y - _newEndPoint.y;

            points.ForEach(_point =>
            {
                if (_point == mWall.EndingPoint)
                {
                    var newPosition = new Vector3(_newEndPoint.x, _point.ToVector3().y, _newEndPoint.y);
                    _point.MoveTo(newPosition);
                    return;
                }

                if (type == _ChangeDistanceType.XAxis)
                {
                    var newPosition = new Vector3(_point.ToVector3().x - differenceX, _point.ToVector3().y, _point.ToVector3().z);
                    _point.MoveTo(newPosition);
                }
                else
                {
                    var newPosition = new Vector3(_point.ToVector3().x, _point.ToVector3().y, _point.ToVector3().z - differenceY);
                    _point.MoveTo(newPosition);
                }
            });
        }
    }
}
