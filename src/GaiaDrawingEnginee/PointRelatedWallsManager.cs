/*
 * Measures, for each box point, the distance to the nearest wall in the direction given by its
 * PositionType. Walls become Segment3 values, either built from the room's walls or passed in to a
 * constructor. GetPointWallDistances casts a segment from each point as long as the room's largest
 * extent plus 20. It tests that segment against every wall with Dest.Math's segment-to-segment
 * distance and keeps the closest hit. Points whose segment meets no wall produce no result.
 */
using System.Collections.Generic;
using Dest.Math;
using UnityEngine;

namespace GaiaDrawingEnginee
{
    public class PointRelatedWallsManager
    {
        public GaiaRoom Room { get; private set; }
        public List<BoxPoint> BoxPoints { get; private set; }

        /// <summary>
        /// Length of the cast segment: the room's largest extent in its closed outline plus 20, so
        /// a segment starting anywhere inside the room reaches past every wall.
        /// </summary>
        private float mRoomMaxLength;
        /// <summary>
        /// Wall segments tested by GetMinDistianceResult; set once by a constructor and shared by
        /// every box point.
        /// </summary>
        private List<Segment3> mSegment3s;

        public PointRelatedWallsManager(GaiaRoom room, List<BoxPoint> boxPoints)
        {
            Room = room;
            BoxPoints = boxPoints;
            mRoomMaxLength = _GetRoomMaxLength();
            InitSegment3sByRoom(Room);
        }

        /// <summary>
        /// Uses the given segments as the walls instead of the room's walls; the room still decides
        /// the cast length.
        /// </summary>
        public PointRelatedWallsManager(GaiaRoom room, List<BoxPoint> boxPoints, List<Segment3> segment3s)
        {
            Room = room;
            BoxPoints = boxPoints;
            mRoomMaxLength = _GetRoomMaxLength();
            mSegment3s = segment3s;
        }

        private void InitSegment3sByRoom(GaiaRoom room)
        {
            mSegment3s = new List<Segment3>();

            // One segment per wall, from its starting point to its ending point, in GetWalls
            // order; that order decides ties in GetMinDistianceResult.
            room.GetWalls().ForEach(_wall =>
            {
                Segment3 segment3 = new Segment3(_wall.StartingPoint.ToVector3(), _wall.EndingPoint.ToVector3());
                mSegment3s.Add(segment3);
            });
        }
        private float _GetRoomMaxLength()
        {
            var points = Room.GetPoints();

            List<Vector3> vector3S = new List<Vector3>();
            points.ForEach(a =>
            {
                vector3S.Add(a.ToVector3());
            });
            return vector3S.GetMaxLengthInClosedArea() + 20;
        }
        //获取点到墙壁的距离
        public List<BoxPointToLine> GetPointWallDistances()
        {
            var results = new List<BoxPointToLine>();
            // Each point is tested on its own; a point that hits no wall adds nothing, so the
            // result can be shorter than BoxPoints.
            BoxPoints.ForEach(_boxPoint =>
            {
                Vector3 toPoint = _GetToPoint(_boxPoint);

                var boxPointToLine = GetMinDistianceResult(_boxPoint, toPoint, mSegment3s);
                if (boxPointToLine != null)
                {
                    results.Add(boxPointToLine);
                }
            });
            return results;
        }

        /// <summary>
        /// Returns the far end of the cast segment: Up and Donw move along +Z and −Z, Left and
        /// Right along −X and +X, and Y is kept. For example, a Right point at (100, 0, 50) with a
        /// cast length of 520 gives (620, 0, 50).
        /// </summary>
        private Vector3 _GetToPoint(BoxPoint boxPoint)
        {
            Vector3 toPoint = new Vector3();

            switch (boxPoint.PositionType)
            {
                case DirectionType.Up:
                    toPoint.x = boxPoint.Point.x;
                    toPoint.y = boxPoint.Point.y;
                    toPoint.z = boxPoint.Point.z + mRoomMaxLength;
                    break;
                case DirectionType.Donw:
                    toPoint.x = boxPoint.Point.x;
                    toPoint.y = boxPoint.Point.y;
                    toPoint.z = boxPoint.Point.z - mRoomMaxLength;
                    break;
                case DirectionType.Left:
                    toPoint.x = boxPoint.Point.x - mRoomMaxLength;
                    toPoint.y = boxPoint.Point.y;
                    toPoint.z = boxPoint.Point.z;
                    break;
                case DirectionType.Right:
                    toPoint.x = boxPoint.Point.x + mRoomMaxLength;
                    toPoint.y = boxPoint.Point.y;
                    toPoint.z = boxPoint.Point.z;
                    break;
            }
            return toPoint;
        }

        private BoxPointToLine GetMinDistianceResult(BoxPoint boxPoint, Vector3 toPoint, List<Segment3> walls)
        {

            // Hits farther than this starting bound are ignored; because the test below is strict,
            // the earlier wall in the list is kept when two distances are equal.
            float minValue = 1000000f;
            BoxPointToLine result = null;
            walls.ForEach(_wall =>
            {
                Segment3 mineSegment = new Segment3(new Vector3(boxPoint.Point.x, boxPoint.Point.y, boxPoint.Point.z),
                    new Vector3(toPoint.x, toPoint.y, toPoint.z));
                Segment3 otherSegment = _wall;
                Vector3 closestPoint1;
                Vector3 closestPoint2;
                // Finds the closest points between the cast segment and the wall; when they lie
                // within 0.01 of each other the segments are taken to cross, and closestPoint1 is
                // the hit on the cast segment.
                Distance.Segment3Segment3(ref mineSegment, ref otherSegment, out closestPoint1,
                    out closestPoint2);
                if (Vector3.Distance(closestPoint1, closestPoint2) < 0.01f)
                {
                    // Distance is measured straight from the box point to the hit.
                    var dis = Vector3.Distance(boxPoint.Point, closestPoint1);
                    if (minValue > dis)
                    {
                        minValue = dis;
                        result = new BoxPointToLine()
                        {
                            BoxPoint = boxPoint.Point,
                            Distance = dis,
                            LinePoint = closestPoint1,
                            PositionType = boxPoint.PositionType
                        };
                    }
                }
            });
            return result;
        }
    }
}
