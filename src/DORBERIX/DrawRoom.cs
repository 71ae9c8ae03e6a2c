using System.Collections.Generic;
using UnityEngine;

namespace DORBERIX
{
    /// <summary>
    /// Free wall drawing on the current Athena layout: the last point of the chain being drawn,
    /// snapping a click onto a point or wall, joining a new point to the chain, and merging points
    /// that lie close together.
    /// </summary>
    public class DrawRoom
    {
        /// <summary>
        /// The point the next drawn wall starts from; null when no chain is being drawn.
        /// </summary>
        public static AthenaPoint lastPoint = null;

        private static AthenaHouseLayoutSolution Solution
        {
            get { return DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution; }
        }

        /// <summary>
        /// Makes point the start of the next wall.
        /// </summary>
        public static void RecordLastPoint(AthenaPoint point)
        {
            lastPoint = point;
        }

        /// <summary>
        /// Ends the chain: the next click starts a new one.
        /// </summary>
        public static void ClearLastPoint()
        {
            lastPoint = null;
        }

        /// <summary>
        /// Where a click at screenPoint puts its point: on a layout point within the overlap
        /// distance, else on the nearest wall within it, else at screenPoint.
        /// </summary>
        public static void ConfirmPointPosition(Vector2 screenPoint, out Vector2 point)
        {
            AthenaPoint near;
            if (JudgePointToPoint(screenPoint, null, out near, PlatformDefaultValue.overlapDifference))
            {
                point = near.toVector2();
            }
            else
            {
                FromPointToDo.JudgePointToWall(screenPoint, null, out point);
            }
        }

        /// <summary>
        /// Whether a live layout point other than pointGUID lies within distance of point; result
        /// is the nearest one, or null.
        /// </summary>
        public static bool JudgePointToPoint(Vector2 point, string pointGUID, out AthenaPoint result, float distance)
        {
            result = null;
            foreach (AthenaPoint p in Solution.Points)
            {
                if (p == null || p.IsDeleted || p.GUID == pointGUID)
                {
                    continue;
                }
                float d = Vector2.Distance(p.toVector2(), point);
                if (d <= distance)
                {
                    result = p;
                    distance = d;
                }
            }
            return result != null;
        }

        /// <summary>
        /// Joins point to the chain. A wall it lies inside is split there (oldcreateWall is that
        /// wall's data, its halves keep its thickness); then a wall from lastPoint to point is added
        /// when they differ and none joins them yet (canCreate). Returns the new walls.
        /// </summary>
        public static List<AthenaWall> CreateWall(AthenaPoint point, out bool canCreate, out RoomWallDto oldcreateWall)
        {
            List<AthenaWall> walls = new List<AthenaWall>();
            oldcreateWall = null;
            foreach (AthenaWall wall in new List<AthenaWall>(Solution.Walls))
            {
                if (wall == null || wall.IsDeleted || wall.StartingPoint == point.GUID || wall.EndingPoint == point.GUID || !wall.pointInWall(point.toVector2()))
                {
                    continue;
                }
                oldcreateWall = ShareMethods.GetWallDataByGUID(wall.GUID);
                List<AthenaWall> halves = wall.SplitWallByPoint(point);
                for (int i = 0; i < 2; i++)
                {
                    halves[i].SplitWallThickness = oldcreateWall != null ? oldcreateWall.thickness : 0;
                    walls.Add(halves[i]);
                }
                break;
            }
            canCreate = lastPoint != null && lastPoint.GUID != point.GUID && AthenaWall.GetWallByPoints(lastPoint.GUID, point.GUID) == null;
            if (canCreate)
            {
                walls.Add(FromPointToDo.addAthenaWalls(lastPoint, point));
            }
            return walls;
        }

        /// <summary>
        /// Merges every point into another point within distance: its walls move over to that
        /// point, walls left with both ends there are dropped, and the point leaves the layout.
        /// </summary>
        public static void PointToPoint(float distance)
        {
            for (int i = Solution.Points.Count - 1; i >= 0; i--)
            {
                AthenaPoint point = Solution.Points[i];
                AthenaPoint target;
                if (point == null || !JudgePointToPoint(point.toVector2(), point.GUID, out target, distance))
                {
                    continue;
                }
                for (int j = Solution.Walls.Count - 1; j >= 0; j--)
                {
                    AthenaWall wall = Solution.Walls[j];
                    if (wall == null)
                    {
                        continue;
                    }
                    wall.setStartAndEndPoint(wall.StartingPoint == point.GUID ? target.GUID : wall.StartingPoint, wall.EndingPoint == point.GUID ? target.GUID : wall.EndingPoint);
                    if (wall.StartingPoint == wall.EndingPoint)
                    {
                        Solution.Walls.RemoveAt(j);
                    }
                }
                Solution.Points.RemoveAt(i);
                if (lastPoint == point)
                {
                    lastPoint = target;
                }
            }
        }
    }
}
