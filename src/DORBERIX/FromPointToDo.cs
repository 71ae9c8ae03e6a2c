using System.Collections.Generic;
using UnityEngine;

namespace DORBERIX
{
    /// <summary>
    /// Point-level drawing actions on the current Athena layout: adding points and walls, snapping
    /// a point to a nearby point or wall, merging a point into a nearby one, and moving a wall's
    /// far end when one end is dragged.
    /// </summary>
    public class FromPointToDo
    {
        /// <summary>
        /// Where the last successful TestFusePoint would snap to.
        /// </summary>
        public static Vector3 AdsorbPoint = Vector3.zero;

        /// <summary>
        /// Distance within which addAthenaPoints reuses an existing point.
        /// </summary>
        private const float SamePointDistance = 1f;

        private static AthenaHouseLayoutSolution Solution
        {
            get { return DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution; }
        }

        /// <summary>
        /// Adds a wall from sp to ep to the layout and returns it; null when an end is missing or
        /// both ends are the same point.
        /// </summary>
        public static AthenaWall addAthenaWalls(AthenaPoint sp, AthenaPoint ep)
        {
            if (sp == null || ep == null || sp.GUID == ep.GUID || sp.toVector2() == ep.toVector2())
            {
                return null;
            }
            AthenaWall wall = AthenaWall.CreateWall(sp, ep, null, null);
            Solution.Walls.Add(wall);
            return wall;
        }

        /// <summary>
        /// Returns the layout point at (x, y), adding a new one when none is there; isNew tells
        /// which.
        /// </summary>
        public static AthenaPoint addAthenaPoints(float x, float y, out bool isNew)
        {
            DrawRoom.JudgePointToPoint(new Vector2(x, y), null, out AthenaPoint point, SamePointDistance);
            isNew = point == null;
            if (isNew)
            {
                point = AthenaPoint.CreatePoint(new Vector3(x, 0, y));
                Solution.Points.Add(point);
            }
            return point;
        }

        /// <summary>
        /// Snaps point onto the nearest wall within the overlap distance, leaving out the walls of
        /// the point pointGUID. result is the foot on that wall, or point itself when none is near.
        /// </summary>
        public static bool JudgePointToWall(Vector2 point, string pointGUID, out Vector2 result)
        {
            result = point;
            float best = float.MaxValue;
            foreach (AthenaWall wall in Solution.Walls)
            {
                if (wall == null || wall.IsDeleted || (pointGUID != null && (wall.StartingPoint == pointGUID || wall.EndingPoint == pointGUID)))
                {
                    continue;
                }
                AthenaPoint sp = wall.StartingPointData;
                AthenaPoint ep = wall.EndingPointData;
                if (sp == null || ep == null)
                {
                    continue;
                }
                Vector2 foot;
                bool adsorbed;
                DrawRoomScript.drawRoomScript.shareMathD.GetPointIsAdsorbsSegment(sp.toVector2(), ep.toVector2(), point, PlatformDefaultValue.overlapDifference, out foot, out adsorbed);
                if (adsorbed && Vector2.Distance(foot, point) < best)
                {
                    best = Vector2.Distance(foot, point);
                    result = foot;
                }
            }
            return best < float.MaxValue;
        }

        /// <summary>
        /// The walls other than wall that start at point (startWalls) and that end at it (endWalls).
        /// </summary>
        public static void GetWallsByPoint(AthenaPoint point, AthenaWall wall, out List<AthenaWall> startWalls, out List<AthenaWall> endWalls)
        {
            startWalls = new List<AthenaWall>();
            endWalls = new List<AthenaWall>();
            foreach (AthenaWall other in Solution.Walls)
            {
                if (other == null || other == wall)
                {
                    continue;
                }
                if (other.StartingPoint == point.GUID)
                {
                    startWalls.Add(other);
                }
                else if (other.EndingPoint == point.GUID)
                {
                    endWalls.Add(other);
                }
            }
        }

        /// <summary>
        /// Where wall's end goes when its start moves to newStart and the wall keeps its direction
        /// and length.
        /// </summary>
        public static void getNewEndPoint(out Vector2 newEnd, AthenaWall wall, Vector2 newStart)
        {
            newEnd = newStart + (wall.EndingPointData.toVector2() - wall.StartingPointData.toVector2());
        }

        /// <summary>
        /// Where wall's start goes when its end moves to newEnd and the wall keeps its direction
        /// and length.
        /// </summary>
        public static void getNewStartPoint(out Vector2 newStart, AthenaWall wall, Vector2 newEnd)
        {
            newStart = newEnd - (wall.EndingPointData.toVector2() - wall.StartingPointData.toVector2());
        }

        /// <summary>
        /// Whether a layout point lies within the overlap distance of position (x, y); AdsorbPoint
        /// becomes the nearest one, keeping position's z.
        /// </summary>
        public static bool TestFusePoint(Vector3 position)
        {
            DrawRoom.JudgePointToPoint(position, null, out AthenaPoint near, PlatformDefaultValue.overlapDifference);
            if (near != null)
            {
                AdsorbPoint = new Vector3(near.X, near.Z, position.z);
            }
            return near != null;
        }

        /// <summary>
        /// Whether another layout point lies within the overlap distance of point.
        /// </summary>
        public static bool TestFusePoint(AthenaPoint point)
        {
            DrawRoom.JudgePointToPoint(point.toVector2(), point.GUID, out AthenaPoint near, PlatformDefaultValue.overlapDifference);
            if (near != null)
            {
                AdsorbPoint = new Vector3(near.X, near.Z, 0);
            }
            return near != null;
        }

        /// <summary>
        /// Merges point into the nearest other point within the overlap distance: its walls are
        /// pulled over to that point, walls left with both ends there are removed, and point leaves
        /// the layout. Returns the pulled walls, or null when no point is near.
        /// </summary>
        public static List<AthenaWall> fusePoint(AthenaPoint point)
        {
            DrawRoom.JudgePointToPoint(point.toVector2(), point.GUID, out AthenaPoint target, PlatformDefaultValue.overlapDifference);
            if (target == null)
            {
                return null;
            }
            List<AthenaWall> pulled = new List<AthenaWall>();
            foreach (AthenaWall wall in new List<AthenaWall>(Solution.Walls))
            {
                if (wall == null || (wall.StartingPoint != point.GUID && wall.EndingPoint != point.GUID))
                {
                    continue;
                }
                wall.setStartAndEndPoint(wall.StartingPoint == point.GUID ? target.GUID : wall.StartingPoint, wall.EndingPoint == point.GUID ? target.GUID : wall.EndingPoint);
                if (wall.StartingPoint == wall.EndingPoint)
                {
                    Solution.Walls.Remove(wall);
                }
                else
                {
                    pulled.Add(wall);
                }
            }
            Solution.Points.Remove(point);
            return pulled;
        }
    }
}
