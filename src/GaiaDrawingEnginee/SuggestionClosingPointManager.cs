/*
 * For a room that is not closed, proposes points for continuing from FromPoint toward ToPointF
 * along axis-aligned edges. GetSuggestionPoints takes the two other corners of the rectangle whose
 * diagonal runs from FromPoint to ToPointF. It keeps a corner only when both legs cross none of
 * the given walls and adding the corner leaves none of the room's ClosingPoints inside the room
 * outline. It keeps ToPointF itself when the direct segment crosses no wall and the outline
 * encloses no closing point. All wall tests use only x and z, through Dest.Math segment
 * intersection.
 */
using Dest.Math;
using System.Collections.Generic;
using UnityEngine;
using GaiaDrawingEnginee.Helps;

namespace GaiaDrawingEnginee
{ 
    public  class SuggestionClosingPointManager
    {
        public DataContext DataContext { get; private set; }
        public Vector3 FromPoint { get; private set; }
        public Vector3 ToPointF { get; private set; }

        public GaiaRoom Room { get; private set; }

        public SuggestionClosingPointManager(DataContext dataContext, GaiaRoom room, Vector3 fromPoint, Vector3 toPointF)
        {
            this.DataContext = dataContext;
            this.FromPoint = fromPoint;
            this.ToPointF = toPointF;
            this.Room = room;
        }


        /// <summary>
        /// Results come in the order first corner, second corner, ToPointF. isAntiClockwise is set
        /// only when the list ends up empty and at least one check failed on the closing-point
        /// containment test rather than on a wall crossing.
        /// </summary>
        public List<Vector3> GetSuggestionPoints(List<GaiaWall> checkWalls , out bool isAntiClockwise)
        {
            isAntiClockwise = false;
            var resultPoints = new List<Vector3>();

            // Points sharing x or z have no distinct rectangle corners, so nothing is suggested.
            if(this.FromPoint.x == this.ToPointF.x ||
                this.FromPoint.z == this.ToPointF.z)
            {
                return resultPoints;
            }

            if (this.Room.IsClosed)
            {
                return resultPoints;
            }

            // p1 and p3 start at default, so their y stays 0 after _InitPoints fills only x and z.
            Vector3 p0 = this.FromPoint,  p1 = default(Vector3), p2 = this.ToPointF, p3 = default(Vector3);
            this._InitPoints(ref p0, ref p1, ref p2, ref p3);

            bool firstPointIsAntiClockwise = false;
            if (this.CanSuggetioPoint(checkWalls, p1, p0, p2, out firstPointIsAntiClockwise))
            {
                resultPoints.Add(p1);
            }

            bool secoundPointIsAntiClockwise = false;
            if (this.CanSuggetioPoint(checkWalls, p3, p0, p2, out secoundPointIsAntiClockwise))
            {
                resultPoints.Add(p3);
            }

            bool fromPointAndToPointIsAntiClockwise = false;
            if (this.CanSuggetionFromPointAndToPoing(checkWalls, this.FromPoint, this.ToPointF, out fromPointAndToPointIsAntiClockwise))
            {
                resultPoints.Add(this.ToPointF);
            }


            if(resultPoints.Count == 0 && (fromPointAndToPointIsAntiClockwise || firstPointIsAntiClockwise  || secoundPointIsAntiClockwise))
            {
                isAntiClockwise = true;
            }


            return resultPoints;
        }

        /// <summary>
        /// Fills p1 with (p0.x, p2.z) and p3 with (p2.x, p0.z) in the x–z plane, the other two
        /// corners of the rectangle with diagonal p0–p2. Example: p0 = (0, 0) and p2 = (3, 4) give
        /// p1 = (0, 4) and p3 = (3, 0).
        /// </summary>
        void _InitPoints(ref Vector3 p0, ref Vector3 p1, ref Vector3 p2, ref Vector3 p3)
        {
            var x0 = p0.x;
            var y0 = p0.z;

            var x1 = p2.x;
            var y1 = p2.z;

            p1.x = x0;
            p1.z = y1;

            p3.x = x1;
            p3.z = y0;
        }


        /// <summary>
        /// Here p1 and p2 are the segment endpoints, not the corners of GetSuggestionPoints. A wall
        /// crossing on either leg rejects the point and leaves isAntiClockwise false.
        /// </summary>
        public  bool CanSuggetioPoint(List<GaiaWall> checkWalls, Vector3 point, Vector3 p1, Vector3 p2, out bool isAntiClockwise)
        {
            isAntiClockwise = false;
            foreach (var v in checkWalls)
            {
                if (GetIsIntersection(v, point, p1) == true)
                {
                    return false;
                }
            }

            foreach (var v in checkWalls)
            {
                if (GetIsIntersection(v, point, p2) == true)
                {
                    return false;
                }
            }

            // The candidate point is appended after the room's own points to form the polygon
            // tested below.
            var roomPoints = this.Room.GetPoints();
            List<Vector3> pointFs = new List<Vector3>();
            roomPoints.ForEach(a =>
            {
                pointFs.Add(a.ToVector3());
            });
            pointFs.Add(new Vector3(point.x, point.y, point.z));

            for(var i = 0; i < this.Room.ClosingPoints.Count; i++)
            {
                // A closing point inside the enlarged outline rejects the candidate and reports it
                // through isAntiClockwise.
                if (this.Room.ClosingPoints[i].IsInPolygon(pointFs))
                {
                    isAntiClockwise = true;
                    return false;
                }
            }
          

            return true;
        }
         /// <summary>
         /// Runs the same tests as CanSuggetioPoint on the single segment fromPoint–toPoint, but
         /// the containment test uses the room's points alone, without adding either endpoint.
         /// </summary>
         public bool CanSuggetionFromPointAndToPoing(List<GaiaWall> checkWalls, Vector3 fromPoint, Vector3 toPoint, out bool isAntiClockwise)
        {
            isAntiClockwise = false;
            foreach (var v in checkWalls)
            {
                if (GetIsIntersection(v, fromPoint, toPoint) == true)
                {
                    return false;
                }
            }

            var roomPoints = this.Room.GetPoints();
            List<Vector3> pointFs = new List<Vector3>();
            roomPoints.ForEach(a =>
            {
                pointFs.Add(a.ToVector3());
            });

            for (var i = 0; i < this.Room.ClosingPoints.Count; i++)
            {
                if (this.Room.ClosingPoints[i].IsInPolygon(pointFs))
                {
                    isAntiClockwise = true;
                    return false;
                }
            }

          


            return true;
        }

        /// <summary>
        /// Projects the wall and the segment onto x–z and reports only a real crossing. A single
        /// intersection point within 1 unit of any of the four endpoints counts as no crossing, and
        /// so does an overlap shorter than 1 unit, so a leg starting where a wall ends is not
        /// blocked. Example: a wall ending exactly at p0 gives distance 0 and returns false.
        /// </summary>
        bool GetIsIntersection(GaiaWall wall, Vector3 p0, Vector3 p1)
        {
            var line1P0 = new Vector2(wall.StartingPoint.ToVector3().x, wall.StartingPoint.ToVector3().z);
            var line1P1 = new Vector2(wall.EndingPoint.ToVector3().x, wall.EndingPoint.ToVector3().z);
            var line2p0 = new Vector2(p0.x,p0.z);
            var line2p1 = new Vector2(p1.x, p1.z);

            var s0 = new Segment2(line1P0, line1P1);
            var s1 = new Segment2(line2p0, line2p1);

            Segment2Segment2Intr intersector;
            if (Intersection.FindSegment2Segment2(ref s0, ref s1, out intersector))
            {

                if (intersector.IntersectionType == IntersectionTypes.Point)
                {
                    if(Vector2.Distance(intersector.Point0, line1P0) < 1 ||
                        Vector2.Distance(intersector.Point0, line1P1) < 1 ||
                        Vector2.Distance(intersector.Point0, line2p0) < 1 ||
                        Vector2.Distance(intersector.Point0, line2p1) < 1
                        )
                    {
                        return false;
                    }


                    return  true;
                }
                else if (intersector.IntersectionType == IntersectionTypes.Segment)
                {

                    if(Vector2.Distance(intersector.Point0, intersector.Point1) < 1)
                    {
                        return false;
                    }
                    return true;
                }


            }

            return false;
        }
    }
}
