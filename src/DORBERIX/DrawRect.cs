/*
 * Holds the static state and geometry used while a room rectangle is drawn and while the house
 * layout's walls are reconciled with one another. ConfirmStartPointPosition snaps the press point
 * to a nearby wall. SetPointTransform then keeps the four corner points aligned to the anchor
 * corner as the drag moves, IfCreateRoom decides whether the rectangle is big enough, and
 * SetPointNull ends the gesture. The two WallToWall overloads test wall pairs from the shared
 * layout solution with Intersection, then split crossing walls, collapse collinear overlaps or
 * drop duplicates. Walls are flagged through IsDeleted during a pass and swept out of the layout's
 * wall list before the list of removed and new walls is returned, and ClearOnePoint drops points
 * whose wallCount comes out zero.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;
using DrawRoomContext = DORBERIX;

namespace DORBERIX
{
    /// <summary>
    /// Every member is static, so the corner points and flags below are shared by all callers
    /// rather than held per instance.
    /// </summary>
    public class DrawRect
    {
        /// <summary>
        /// Anchor corner of the rectangle being drawn. Null means no rectangle is in progress, and
        /// both IfCreateRoom and SetPointTransform return early on it. point2 to point4 must be set
        /// whenever point1 is, because neither method checks them.
        /// </summary>
        public static AthenaPoint point1 = null;

        /// <summary>
        /// Corner that keeps point1's Z as its second coordinate and takes the drag end's x.
        /// </summary>
        public static AthenaPoint point2 = null;

        /// <summary>
        /// Corner that keeps point1's X and takes the drag end's y.
        /// </summary>
        public static AthenaPoint point3 = null;

        /// <summary>
        /// Corner diagonally opposite point1, placed exactly at the drag end.
        /// </summary>
        public static AthenaPoint point4 = null;

        public static GameObject PointObj2 = null;

        public static GameObject PointObj3 = null;

        public static GameObject PointObj4 = null;

        /// <summary>
        /// Length that each of the four rectangle sides must exceed, in the units of the corner
        /// coordinates. A side of exactly 30 fails the strict test in IfCreateRoom.
        /// </summary>
        private const int RectMinDistance = 30;

        /// <summary>
        /// Result of the last snap in ConfirmStartPointPosition: true when JudgePointToWall
        /// reported a wall for the press point.
        /// </summary>
        static bool ifPointToWall = false;

        /// <summary>
        /// Set true by either WallToWall overload when a crossing produced a brand-new point, and
        /// reset to false at the start of each call, so it describes only the most recent pass.
        /// </summary>
        public static bool ifWallToWall = false;

        /// <summary>
        /// Receives the out value of JudgePointToWall. ConfirmStartPointPosition copies it into
        /// V2point only when the snap succeeded.
        /// </summary>
        public static Vector2 startVector2 = Vector2.zero;

        /// <summary>
        /// Start point chosen by the last ConfirmStartPointPosition call: either the snapped point
        /// or the raw screen point.
        /// </summary>
        public static Vector2 V2point = Vector2.zero;

        public static void ConfirmStartPointPosition(Vector2 screenPoint, out Vector2 startPoint)
        {
            //找到最近墙线上垂直点
            startVector2 = screenPoint;
            // The out argument overwrites startVector2 with the candidate position whether or not
            // a wall was found; the returned bool says whether that candidate counts.
            ifPointToWall = DrawRoomContext.FromPointToDo.JudgePointToWall(startVector2, null, out startVector2);

            if(ifPointToWall)
            {
                V2point = startVector2;
            }else
            {
                // Falls back to the original argument rather than startVector2, because the out
                // write above happens on every call.
                V2point = screenPoint;
            }
          
            // The caller and V2point receive the same value, so later code can read the chosen
            // start from either.
            startPoint = V2point;      
        }
        

        //是否创建房间
        public static bool IfCreateRoom()
        {
            // With no anchor corner there is nothing to build. Otherwise the sides are measured
            // around the loop 1-2-4-3, the order in which SetPointTransform lays out the corners:
            // 1 to 2 and 3 to 4 run along x, 2 to 4 and 3 to 1 run along the second axis.
            if (point1 == null)
            {
                return false;
            }
            float m=Vector2.Distance(point1.toVector2(),point2.toVector2());
            float n = Vector2.Distance(point2.toVector2(), point4.toVector2());
            float p = Vector2.Distance(point3.toVector2(), point4.toVector2());
            float q = Vector2.Distance(point3.toVector2(), point1.toVector2());

            // All four sides must be longer than RectMinDistance. Example: anchor (0,0) dragged to
            // (50,40) gives sides 50, 40, 50, 40, so a room is made; dragging to (50,20) gives a
            // 20-unit side and the result is false.
            if(m>RectMinDistance&& n > RectMinDistance&& p > RectMinDistance&& q > RectMinDistance)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        //设置矩形位置
        public static void SetPointTransform(Vector3 endV3)
        {
            // Does nothing until an anchor exists. Only x and y of endV3 are read and point1 never
            // moves, so the drag end always becomes the opposite corner, point4, and the other two
            // corners mix coordinates from both.
            if (point1 == null)
            {
                return;
            }

            // point1.Z is passed as the second coordinate, matching how points are placed at (X,
            // Z, -15) elsewhere in this file. Example: anchor (0,0) and end (50,40) give point2
            // (50,0), point3 (0,40) and point4 (50,40).
            point2.SetPointByXY(endV3.x, point1.Z);
            point3.SetPointByXY(point1.X, endV3.y);
            point4.SetPointByXY(endV3.x, endV3.y);
        }

        public static void SetPointNull()
        {
            // Clearing the corners ends the gesture: IfCreateRoom then returns false and
            // SetPointTransform does nothing. The PointObj fields are left as they are.
            point1 = null;
            point2 = null;
            point3 = null;
            point4 = null;
        }

        //线与线碰撞部分
        #region Collison  Wall
        public static List<AthenaWall> WallToWall()
        {
            // Checks every unordered pair of live layout walls and rewrites the pair where they
            // meet. A wall it takes out enters changeWalls through AddAndSetDelete, and every
            // replacement wall is appended as well, so the returned list mixes removed and new
            // walls.
            List<AthenaWall> changeWalls = new List<AthenaWall>();

            ifWallToWall = false;

            // IsDeleted serves as a per-pass mark. Clearing it on all walls first means only walls
            // flagged during this call are swept out at the end.
            foreach (AthenaWall wall in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls)
            {
                if (wall != null)
                {
                    wall.IsDeleted = false;
                }
            }

            // Records a removed wall once, matched by GUID, and flags it. A wall already in the
            // list is left untouched, so this helper does not set its flag a second time.
            System.Action<List<AthenaWall>, AthenaWall> AddAndSetDelete = (list, removeWall) =>
            {
                if (removeWall != null)
                {
                    bool hasSaved = list.Any(t => t != null && t.GUID == removeWall.GUID);
                    if (!hasSaved)
                    {
                        removeWall.IsDeleted = true;
                        list.Add(removeWall);
                    }
                }
            };

            // Lookup of live points by GUID. The endpoint getters below resolve walls through it,
            // and the pair loops skip a wall when either of its endpoint lookups returns null.
            Dictionary<string, AthenaPoint> dic_AllPoint = new Dictionary<string, AthenaPoint>();

            foreach (AthenaPoint p in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points)
            {
                if (p != null)
                {
                    if (!p.IsDeleted)
                    {
                        // When two points share a GUID, the first one in Points is kept.
                        if (!dic_AllPoint.ContainsKey(p.GUID))
                        {
                            dic_AllPoint.Add(p.GUID, p);
                        }
                    }
                }
            }

            // Stores both orderings of each pair key. For walls A and B it holds A_B and B_A, so
            // the pair is not tested again when met as (B, A).
            Dictionary<string, bool> stored = new Dictionary<string, bool>();
            // Both loops read Walls.Count and Walls[index] on every step. Walls removed or added
            // inside the body therefore change what later indices refer to and how far the loops
            // run.
            for (int n = 0; n < DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Count; n++)
            {
                AthenaWall wall1 = DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls[n];
                if (wall1.GetMyStartPointByAllPointDic(dic_AllPoint) != null && wall1.GetMyEndPointByAllPointDic(dic_AllPoint) != null)
                {
                    // A wall already flagged in this pass is not used again as the first wall.
                    if (!wall1.IsDeleted)
                    {
                        for (int m = 0; m < DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Count; m++)
                        {
                            AthenaWall wall2 = DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls[m];
                            // Same endpoint and flag checks for the partner. Reference comparison
                            // keeps a wall from being paired with itself.
                            if (wall1 != wall2 && wall2.GetMyStartPointByAllPointDic(dic_AllPoint) != null && wall2.GetMyEndPointByAllPointDic(dic_AllPoint) != null)
                            {
                                if (!wall2.IsDeleted)
                                {
                                    string key1 = wall1.GUID + '_' + wall2.GUID;
                                    string key2 = wall2.GUID + '_' + wall1.GUID;
                                    if (!stored.ContainsKey(key1) && !stored.ContainsKey(key2))
                                    {
                                        stored.Add(key1, true);
                                        stored.Add(key2, true);
                                        Vector2 v2Cross = Vector2.zero;
                                        Vector2 v2_wall1S = wall1.GetMyStartPointByAllPointDic(dic_AllPoint).toVector2();
                                        Vector2 v2_wall1E = wall1.GetMyEndPointByAllPointDic(dic_AllPoint).toVector2();
                                        Vector2 v2_wall2S = wall2.GetMyStartPointByAllPointDic(dic_AllPoint).toVector2();
                                        Vector2 v2_wall2E = wall2.GetMyEndPointByAllPointDic(dic_AllPoint).toVector2();

                                        // Intersection orders and compares the four endpoints, and
                                        // its code picks the branch below; it may also set
                                        // v2Cross. The codes 3 and 4, and -1 for a zero-length
                                        // wall, match no branch, so such pairs are left unchanged.
                                        int temp = Intersection(v2_wall1S, v2_wall1E, v2_wall2S, v2_wall2E, ref v2Cross);

                                        AthenaPoint inLinePoint = null, alonePoint = null;
                                        // Code 0 covers both "no crossing" and "shared endpoint
                                        // with close coordinates", so two further checks below
                                        // look for shapes that Intersection does not report
                                        // directly.
                                        if (temp == 0)
                                        {
                                            #region 墙的点的角度比较
                                            float angle1 = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel(v2_wall1S, v2_wall1E, v2_wall2S);
                                            float angle2 = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel(v2_wall1S, v2_wall1E, v2_wall2E);
                                            float angle3 = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel(v2_wall2S, v2_wall2E, v2_wall1S);
                                            float angle4 = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel(v2_wall2S, v2_wall2E, v2_wall1E);

                                            // Each clause asks two things: whether one end of a
                                            // wall lies on the other wall's line (an angle within
                                            // 2 of 0 or of 180, as GetThreePointAngel returns it),
                                            // and whether the walls share that wall's other end.
                                            // Together this means two collinear walls joined at
                                            // one end and lying along each other.
                                            if (((angle1 < 2 || (angle1 < 182 && angle1 > 178)) && (wall1.StartingPoint == wall2.EndingPoint || wall1.EndingPoint == wall2.EndingPoint)) ||
                                                ((angle2 < 2 || (angle2 < 182 && angle2 > 178)) && (wall1.StartingPoint == wall2.StartingPoint || wall1.EndingPoint == wall2.StartingPoint)) ||
                                                ((angle3 < 2 || (angle3 < 182 && angle3 > 178)) && (wall2.StartingPoint == wall1.EndingPoint || wall2.EndingPoint == wall1.EndingPoint)) ||
                                                ((angle4 < 2 || (angle4 < 182 && angle4 > 178)) && (wall2.StartingPoint == wall1.StartingPoint || wall2.EndingPoint == wall1.StartingPoint))
                                                )
                                            {
                                                // The branches find which wall's free end lies
                                                // inside the other wall without being one of its
                                                // ends. That end becomes inLinePoint, and the
                                                // containing wall's unshared end becomes alonePoint.
                                                // Example: wall1 (0,0)-(100,0) and wall2
                                                // (60,0)-(100,0), sharing (100,0), give inLinePoint
                                                // (60,0) and alonePoint (0,0).
                                                if (wall1.pointInWall(v2_wall2S, wall1.GetMyStartPointByAllPointDic(dic_AllPoint), wall1.GetMyEndPointByAllPointDic(dic_AllPoint)) && wall2.StartingPoint != wall1.StartingPoint && wall2.StartingPoint != wall1.EndingPoint)
                                                {
                                                    temp = 5;
                                                    v2Cross = v2_wall2S;
                                                    inLinePoint = wall2.GetMyStartPointByAllPointDic(dic_AllPoint);

                                                    if (wall1.StartingPoint == wall2.EndingPoint)
                                                    {
                                                        alonePoint = wall1.GetMyEndPointByAllPointDic(dic_AllPoint);
                                                    }
                                                    else
                                                    {
                                                        alonePoint = wall1.GetMyStartPointByAllPointDic(dic_AllPoint);
                                                    }
                                                }
                                                else if (wall1.pointInWall(v2_wall2E, wall1.GetMyStartPointByAllPointDic(dic_AllPoint), wall1.GetMyEndPointByAllPointDic(dic_AllPoint)) && wall2.EndingPoint != wall1.StartingPoint && wall2.EndingPoint != wall1.EndingPoint)
                                                {
                                                    temp = 5;
                                                    v2Cross = v2_wall2E;
                                                    inLinePoint = wall2.GetMyEndPointByAllPointDic(dic_AllPoint);

                                                    if (wall1.StartingPoint == wall2.StartingPoint)
                                                    {
                                                        alonePoint = wall1.GetMyEndPointByAllPointDic(dic_AllPoint);
                                                    }
                                                    else
                                                    {
                                                        alonePoint = wall1.GetMyStartPointByAllPointDic(dic_AllPoint);
                                                    }
                                                }
                                                else if (wall2.pointInWall(v2_wall1S, wall2.GetMyStartPointByAllPointDic(dic_AllPoint), wall2.GetMyEndPointByAllPointDic(dic_AllPoint)) && wall1.StartingPoint != wall2.StartingPoint && wall1.StartingPoint != wall2.EndingPoint)
                                                {
                                                    temp = 5;
                                                    v2Cross = v2_wall1S;
                                                    inLinePoint = wall1.GetMyStartPointByAllPointDic(dic_AllPoint);

                                                    if (wall2.StartingPoint == wall1.EndingPoint)
                                                    {
                                                        alonePoint = wall2.GetMyEndPointByAllPointDic(dic_AllPoint);
                                                    }
                                                    else
                                                    {
                                                        alonePoint = wall2.GetMyStartPointByAllPointDic(dic_AllPoint);
                                                    }
                                                }
                                                else if (wall2.pointInWall(v2_wall1E, wall2.GetMyStartPointByAllPointDic(dic_AllPoint), wall2.GetMyEndPointByAllPointDic(dic_AllPoint)) && wall1.EndingPoint != wall2.StartingPoint && wall1.EndingPoint != wall2.EndingPoint)
                                                {
                                                    temp = 5;
                                                    v2Cross = v2_wall1E;
                                                    inLinePoint = wall1.GetMyEndPointByAllPointDic(dic_AllPoint);

                                                    if (wall2.StartingPoint == wall1.StartingPoint)
                                                    {
                                                        alonePoint = wall2.GetMyEndPointByAllPointDic(dic_AllPoint);
                                                    }
                                                    else
                                                    {
                                                        alonePoint = wall2.GetMyStartPointByAllPointDic(dic_AllPoint);
                                                    }
                                                }
                                            }
                                            #endregion

                                            // Near-miss check, used when no fold was found. The
                                            // point where the walls' lines cross counts as a T
                                            // junction (code 1) if pointInWall accepts it for one
                                            // wall and it lies within 5 units of an end of the
                                            // other. Example: a wall stopping 3 units short of
                                            // another gets joined to it.
                                            if (temp == 0)
                                            {
                                                Vector2 pntAll = Vector2.zero;
                                                DrawRoomScript.drawRoomScript.shareMathD.GetIntersections(v2_wall1S, v2_wall1E, v2_wall2S, v2_wall2E, out pntAll);
                                                if (wall1.pointInWall(pntAll, wall1.GetMyStartPointByAllPointDic(dic_AllPoint), wall1.GetMyEndPointByAllPointDic(dic_AllPoint)))
                                                {
                                                    if (Vector2.Distance(v2_wall2S, pntAll) < 5 || Vector2.Distance(v2_wall2E, pntAll) < 5)
                                                    {
                                                        temp = 1;
                                                        v2Cross = pntAll;
                                                    }
                                                }
                                                else if (wall2.pointInWall(pntAll, wall2.GetMyStartPointByAllPointDic(dic_AllPoint), wall2.GetMyEndPointByAllPointDic(dic_AllPoint)))
                                                {
                                                    if (Vector2.Distance(v2_wall1S, pntAll) < 5 || Vector2.Distance(v2_wall1E, pntAll) < 5)
                                                    {
                                                        temp = 1;
                                                        v2Cross = pntAll;
                                                    }
                                                }
                                            }
                                        }

                                        // Vector2.zero doubles as the "no crossing" marker, so a
                                        // pair is handled only when a step above stored a non-zero
                                        // point.
                                        if (!v2Cross.Equals(Vector2.zero))
                                        {
                                            if (1 == temp || 2 == temp)
                                            {
                                                // For codes 1 and 2 the crossing is recomputed from
                                                // the wall endpoints with GetSegmentIntersection,
                                                // replacing whatever was stored earlier.
                                                v2Cross = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(wall1.GetMyStartPointByAllPointDic(dic_AllPoint).toVector2(), wall1.GetMyEndPointByAllPointDic(dic_AllPoint).toVector2(),
                                                   wall2.GetMyStartPointByAllPointDic(dic_AllPoint).toVector2(), wall2.GetMyEndPointByAllPointDic(dic_AllPoint).toVector2());

                                                bool flagnew = false;
                                                AthenaPoint Newpoint = null;
                                                // The crossing snaps to an existing endpoint within
                                                // 10 units, checked in this order: wall1 start,
                                                // wall1 end, wall2 start, wall2 end. Only beyond
                                                // that is addAthenaPoints asked for a point, and its
                                                // flagnew output tells whether a point was created.
                                                // Example: a crossing at (103,0) beside wall1's
                                                // start at (100,0) reuses that start.
                                                if (Vector2.Distance(wall1.GetMyStartPointByAllPointDic(dic_AllPoint).toVector2(), v2Cross) <= 10)
                                                {
                                                    Newpoint = wall1.GetMyStartPointByAllPointDic(dic_AllPoint);
                                                }
                                                else if (Vector2.Distance(wall1.GetMyEndPointByAllPointDic(dic_AllPoint).toVector2(), v2Cross) <= 10)
                                                {
                                                    Newpoint = wall1.GetMyEndPointByAllPointDic(dic_AllPoint);
                                                }
                                                else if (Vector2.Distance(wall2.GetMyStartPointByAllPointDic(dic_AllPoint).toVector2(), v2Cross) <= 10)
                                                {
                                                    Newpoint = wall2.GetMyStartPointByAllPointDic(dic_AllPoint);
                                                }
                                                else if (Vector2.Distance(wall2.GetMyEndPointByAllPointDic(dic_AllPoint).toVector2(), v2Cross) <= 10)
                                                {
                                                    Newpoint = wall2.GetMyEndPointByAllPointDic(dic_AllPoint);
                                                }                                    
                                                else
                                                {
                                                    Newpoint = DrawRoomContext.FromPointToDo.addAthenaPoints(v2Cross.x, v2Cross.y, out flagnew);
                                                    // A new point goes into the lookup so later endpoint
                                                    // lookups in this pass can find it.
                                                    if(!dic_AllPoint.ContainsKey(Newpoint.GUID))
                                                    {
                                                        dic_AllPoint.Add(Newpoint.GUID, Newpoint);
                                                    }
                                                }
                                                // When no point was created, the crossing sits on an
                                                // existing point, so at most one wall of the pair is
                                                // split.
                                                if (!flagnew)
                                                {
                                                    // If the crossing is an end of wall1, wall2 is split
                                                    // there. If wall2 already ends at it, nothing
                                                    // changes.
                                                    if (wall1.StartingPoint == Newpoint.GUID || wall1.EndingPoint == Newpoint.GUID) //如果是交在提供点上
                                                    {
                                                        if (wall2.StartingPoint != Newpoint.GUID && wall2.EndingPoint != Newpoint.GUID)
                                                        {
                                                            // This pass removes walls from the list at once as
                                                            // well as flagging them, unlike the incremental
                                                            // overload, which only flags them.
                                                            DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Remove(wall2);
                                                            AddAndSetDelete(changeWalls, wall2);
                                                            // A wall attached to the crossing point that reaches
                                                            // an end of wall2 is removed. It is replaced by a
                                                            // wall from its far end to that end of wall2, so the
                                                            // chain stays connected without a doubled run.
                                                            foreach (AthenaWall item in Newpoint.getRelationWalls(false))//垂线到另一墙上，掐死线断开
                                                            {
                                                                if (item.pointInWall(wall2.GetMyStartPointByAllPointDic(dic_AllPoint).toVector2(), item.GetMyStartPointByAllPointDic(dic_AllPoint), item.GetMyEndPointByAllPointDic(dic_AllPoint)))
                                                                {
                                                                    DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Remove(item);
                                                                    AddAndSetDelete(changeWalls, item);
                                                                    if (item.StartingPoint == Newpoint.GUID)
                                                                    {
                                                                        changeWalls.Add(DrawRoomContext.FromPointToDo.addAthenaWalls(item.GetMyEndPointByAllPointDic(dic_AllPoint), wall2.GetMyStartPointByAllPointDic(dic_AllPoint)));
                                                                    }
                                                                    else if (item.EndingPoint == Newpoint.GUID)
                                                                    {
                                                                        changeWalls.Add(DrawRoomContext.FromPointToDo.addAthenaWalls(item.GetMyStartPointByAllPointDic(dic_AllPoint), wall2.GetMyStartPointByAllPointDic(dic_AllPoint)));
                                                                    }
                                                                }
                                                                else if (item.pointInWall(wall2.GetMyEndPointByAllPointDic(dic_AllPoint).toVector2(), item.GetMyStartPointByAllPointDic(dic_AllPoint), item.GetMyEndPointByAllPointDic(dic_AllPoint)))
                                                                {
                                                                    DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Remove(item);
                                                                    AddAndSetDelete(changeWalls, item);
                                                                    if (item.StartingPoint == Newpoint.GUID)
                                                                    {
                                                                        changeWalls.Add(DrawRoomContext.FromPointToDo.addAthenaWalls(item.GetMyEndPointByAllPointDic(dic_AllPoint), wall2.GetMyEndPointByAllPointDic(dic_AllPoint)));
                                                                    }
                                                                    else if (item.EndingPoint == Newpoint.GUID)
                                                                    {
                                                                        changeWalls.Add(DrawRoomContext.FromPointToDo.addAthenaWalls(item.GetMyStartPointByAllPointDic(dic_AllPoint), wall2.GetMyEndPointByAllPointDic(dic_AllPoint)));
                                                                    }
                                                                }
                                                            }
                                                            // wall2 is then rebuilt as two walls that meet at
                                                            // the crossing point.
                                                            changeWalls.Add(DrawRoomContext.FromPointToDo.addAthenaWalls(wall2.GetMyStartPointByAllPointDic(dic_AllPoint), Newpoint));
                                                            changeWalls.Add(DrawRoomContext.FromPointToDo.addAthenaWalls(Newpoint, wall2.GetMyEndPointByAllPointDic(dic_AllPoint)));
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Here the crossing is not an end of wall1, so wall1
                                                        // is the one split, and its attached walls are
                                                        // reconnected the same way.
                                                        if (wall1.StartingPoint != Newpoint.GUID && wall1.EndingPoint != Newpoint.GUID) //如果是交在墙线上
                                                        {
                                                            DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Remove(wall1);
                                                            AddAndSetDelete(changeWalls, wall1);
                                                            foreach (AthenaWall item in Newpoint.getRelationWalls(false))//垂线到另一墙上，掐死线断开
                                                            {
                                                                if (item.pointInWall(wall1.GetMyStartPointByAllPointDic(dic_AllPoint).toVector2(), item.GetMyStartPointByAllPointDic(dic_AllPoint), item.GetMyEndPointByAllPointDic(dic_AllPoint)))
                                                                {
                                                                    DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Remove(item);
                                                                    AddAndSetDelete(changeWalls, item);
                                                                    if (item.StartingPoint == Newpoint.GUID)
                                                                    {
                                                                        changeWalls.Add(DrawRoomContext.FromPointToDo.addAthenaWalls(item.GetMyEndPointByAllPointDic(dic_AllPoint), wall1.GetMyStartPointByAllPointDic(dic_AllPoint)));
                                                                    }
                                                                    else if (item.EndingPoint == Newpoint.GUID)
                                                                    {
                                                                        changeWalls.Add(DrawRoomContext.FromPointToDo.addAthenaWalls(item.GetMyStartPointByAllPointDic(dic_AllPoint), wall1.GetMyStartPointByAllPointDic(dic_AllPoint)));
                                                                    }
                                                                }
                                                                else if (item.pointInWall(wall1.GetMyEndPointByAllPointDic(dic_AllPoint).toVector2(), item.GetMyStartPointByAllPointDic(dic_AllPoint), item.GetMyEndPointByAllPointDic(dic_AllPoint)))
                                                                {
                                                                    DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Remove(item);
                                                                    AddAndSetDelete(changeWalls, item);
                                                                    if (item.StartingPoint == Newpoint.GUID)
                                                                    {
                                                                        changeWalls.Add(DrawRoomContext.FromPointToDo.addAthenaWalls(item.GetMyEndPointByAllPointDic(dic_AllPoint), wall1.GetMyEndPointByAllPointDic(dic_AllPoint)));
                                                                    }
                                                                    else if (item.EndingPoint == Newpoint.GUID)
                                                                    {
                                                                        changeWalls.Add(DrawRoomContext.FromPointToDo.addAthenaWalls(item.GetMyStartPointByAllPointDic(dic_AllPoint), wall1.GetMyEndPointByAllPointDic(dic_AllPoint)));
                                                                    }
                                                                }
                                                            }
                                                            changeWalls.Add(DrawRoomContext.FromPointToDo.addAthenaWalls(wall1.GetMyStartPointByAllPointDic(dic_AllPoint), Newpoint));
                                                            changeWalls.Add(DrawRoomContext.FromPointToDo.addAthenaWalls(Newpoint, wall1.GetMyEndPointByAllPointDic(dic_AllPoint)));
                                                        }
                                                    }
                                                }
                                                else//创建新点
                                                {
                                                    // A created point means the walls really cross. A
                                                    // point object is drawn for it at z = -15, both
                                                    // walls are removed, and each is replaced by two
                                                    // halves that meet there.
                                                    ifWallToWall = true;
                                                    DrawHouseImage.current.CreatePointGObj(Newpoint, new Vector3(Newpoint.X, Newpoint.Z, -15), true);
                                                    DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Remove(wall1);
                                                    AddAndSetDelete(changeWalls, wall1);
                                                    DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Remove(wall2);
                                                    AddAndSetDelete(changeWalls, wall2);
                                                    changeWalls.Add(DrawRoomContext.FromPointToDo.addAthenaWalls(wall1.GetMyStartPointByAllPointDic(dic_AllPoint), Newpoint));
                                                    changeWalls.Add(DrawRoomContext.FromPointToDo.addAthenaWalls(Newpoint, wall1.GetMyEndPointByAllPointDic(dic_AllPoint)));
                                                    changeWalls.Add(DrawRoomContext.FromPointToDo.addAthenaWalls(wall2.GetMyStartPointByAllPointDic(dic_AllPoint), Newpoint));
                                                    changeWalls.Add(DrawRoomContext.FromPointToDo.addAthenaWalls(Newpoint, wall2.GetMyEndPointByAllPointDic(dic_AllPoint)));
                                                }
                                                // Once wall1 has left the list, the inner loop stops
                                                // and the outer loop moves on to the next index.
                                                if (!DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Contains(wall1))
                                                    break;
                                            }
                                            //金字塔型
                                            else if (5 == temp && inLinePoint != null)
                                            {
                                                // Code 5: the wall that does not own inLinePoint,
                                                // which is the one containing it, is removed, and a
                                                // wall from alonePoint to inLinePoint takes its
                                                // place. In the earlier example wall1 goes, and
                                                // (0,0)-(60,0) joins (60,0)-(100,0) end to end.
                                                if (wall1.StartingPoint == inLinePoint.GUID || wall1.EndingPoint == inLinePoint.GUID)
                                                {
                                                    DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Remove(wall2);
                                                    AddAndSetDelete(changeWalls, wall2);
                                                }
                                                else if (wall2.StartingPoint == inLinePoint.GUID || wall2.EndingPoint == inLinePoint.GUID)
                                                {
                                                    DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Remove(wall1);
                                                    AddAndSetDelete(changeWalls, wall1);
                                                }
                                                changeWalls.Add(DrawRoomContext.FromPointToDo.addAthenaWalls(alonePoint, inLinePoint));
                                                // The break ends only the inner loop. The outer loop
                                                // carries on at the next index whether or not wall1
                                                // was removed.
                                                break;
                                            }//某墙被舍弃相交 重复
                                            else if (6 == temp)
                                            {
                                                // Code 6: the walls have the same ends once ordered,
                                                // so the partner Walls[m] is dropped and wall1 is
                                                // kept.
                                                AthenaWall repeatWall = DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls[m];
                                                DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Remove(repeatWall);
                                                AddAndSetDelete(changeWalls, repeatWall);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The sweep walks backwards so that removing by position never skips a neighbour.
            // Walls removed earlier in the pass are no longer in the list and are not met here.
            for (int i = DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Count - 1; i >= 0; i--)
            {
                AthenaWall wall = DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls[i];
                if (wall != null && wall.IsDeleted == true)
                {
                    DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Remove(wall);
                }
            }
            return changeWalls;
        }

        /// <summary>
        /// Linear scan of the layout's walls that returns each wall whose start or end GUID equals
        /// the point's. The order follows Walls, and an empty list means no wall touches the point.
        /// </summary>
        public static List<AthenaWall> GetPointRelationWalls(AthenaPoint point)
        {
            List<AthenaWall> values = new List<AthenaWall>();
            for (int m = 0; m < DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Count; m++)
            {
                AthenaWall wall2 = DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls[m];
                if (wall2.StartingPoint == point.GUID || wall2.EndingPoint == point.GUID)
                {
                    values.Add(wall2);
                }
            }
            return values;
        }
        /// <summary>
        /// Incremental form of the pass above: only walls in _FixWalls are tested as the first
        /// wall, each against every layout wall. Removals only set IsDeleted and take effect in the
        /// final sweep, and _FixWalls is edited in place as walls are replaced. An empty input
        /// returns null, not an empty list.
        /// </summary>
        public static List<AthenaWall> WallToWall(List<AthenaWall> _FixWalls)
        {
            if (_FixWalls.Count == 0)
                return null;

            ShareMethods.shareMethods.AddLogStrMessage("WallToWall _FixWalls =" + _FixWalls.Count.ToString(),false);
            // Flags are reset on all layout walls so that only marks made in this call count.
            foreach (AthenaWall wall in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls)
            {
                if (wall != null)
                {
                    wall.IsDeleted = false;
                }
            }
            List<AthenaWall> changeWalls = new List<AthenaWall>();
            // Reset per call so the flag reports only this pass.
            ifWallToWall = false;
            ShareMethods.shareMethods.AddLogStrMessage("WallToWall 111", false);
            ShareMethods.shareMethods.AddLogStrMessage("WallToWall 222", false);
            // Same double pair key as the full pass. Replacement walls carry new GUIDs, so they
            // are still tested against partners already met.
            Dictionary<string, bool> stored = new Dictionary<string, bool>();
            for (int n = 0; n < _FixWalls.Count; n++)
            {
                AthenaWall athenaWall1 = _FixWalls[n];
                // Endpoints here come from StartingPointData and EndingPointData rather than from
                // a GUID lookup, and a wall missing either one is skipped.
                if (athenaWall1 != null && athenaWall1.StartingPointData != null && athenaWall1.EndingPointData != null)
                {
                    // A listed wall that is no longer in the layout, or that was flagged earlier
                    // in this pass, is not tested.
                    if (DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Contains(athenaWall1) == true && !athenaWall1.IsDeleted)
                    {
                        for (int m = 0; m < DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Count; m++)
                        {
                            AthenaWall athenaWall2 = DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls[m];
                            // The partner must be a different, non-null wall with both endpoint
                            // objects present.
                            if (athenaWall1 != athenaWall2 && athenaWall2 != null && athenaWall2.StartingPointData != null && athenaWall2.EndingPointData != null)
                            {
                                if (!athenaWall2.IsDeleted)
                                {
                                    string key1 = athenaWall1.GUID + '_' + athenaWall2.GUID;
                                    string key2 = athenaWall2.GUID + '_' + athenaWall1.GUID;
                                    if (!stored.ContainsKey(key1) && !stored.ContainsKey(key2))
                                    {
                                        stored.Add(key1, true);
                                        stored.Add(key2, true);
                                        Vector2 v2Cross = Vector2.zero;
                                        Vector2 v2_wall1S = athenaWall1.StartingPointData.toVector2();
                                        Vector2 v2_wall1E = athenaWall1.EndingPointData.toVector2();
                                        Vector2 v2_wall2S = athenaWall2.StartingPointData.toVector2();
                                        Vector2 v2_wall2E = athenaWall2.EndingPointData.toVector2();

                                        int temp = Intersection(v2_wall1S, v2_wall1E, v2_wall2S, v2_wall2E, ref v2Cross);

                                        AthenaPoint inLinePoint = null, alonePoint = null;
                                        if (temp == 0)
                                        {
                                            // The fold test is factored out. It returns 5 with
                                            // inLinePoint, alonePoint and v2Cross filled in, or
                                            // passes 0 back unchanged.
                                            temp = WallToWall_CheckPointAngle(temp, v2_wall1S, v2_wall1E, v2_wall2S, v2_wall2E, athenaWall1, athenaWall2, out inLinePoint, out alonePoint, ref v2Cross);

                                            // Same near-miss rule as the full pass: a line
                                            // crossing that lies within 5 units of the other
                                            // wall's end becomes code 1. Here pointInWall is
                                            // called with the position alone.
                                            if (temp == 0)
                                            {
                                                Vector2 pntAll = Vector2.zero;
                                                DrawRoomScript.drawRoomScript.shareMathD.GetIntersections(v2_wall1S, v2_wall1E, v2_wall2S, v2_wall2E, out pntAll);
                                                if (athenaWall1.pointInWall(pntAll))
                                                {
                                                    if (Vector2.Distance(v2_wall2S, pntAll) < 5 || Vector2.Distance(v2_wall2E, pntAll) < 5)
                                                    {
                                                        temp = 1;
                                                        v2Cross = pntAll;
                                                    }
                                                }
                                                else if (athenaWall2.pointInWall(pntAll))
                                                {
                                                    if (Vector2.Distance(v2_wall1S, pntAll) < 5 || Vector2.Distance(v2_wall1E, pntAll) < 5)
                                                    {
                                                        temp = 1;
                                                        v2Cross = pntAll;
                                                    }
                                                }
                                            }

                                        }

                                        if (!v2Cross.Equals(Vector2.zero))
                                        {
                                            if (1 == temp || 2 == temp)
                                            {
                                                // The crossing is recomputed from the endpoints,
                                                // then snapped to an existing end within 10 units,
                                                // checked in the same order as in the full pass.
                                                v2Cross = DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(athenaWall1.StartingPointData.toVector2(), athenaWall1.EndingPointData.toVector2(),
                                                    athenaWall2.StartingPointData.toVector2(), athenaWall2.EndingPointData.toVector2());

                                                bool flagnew = false;
                                                AthenaPoint Newpoint = null;
                                                if (Vector2.Distance(athenaWall1.StartingPointData.toVector2(), v2Cross) <= 10)
                                                {
                                                    Newpoint = athenaWall1.StartingPointData;
                                                }
                                                else if (Vector2.Distance(athenaWall1.EndingPointData.toVector2(), v2Cross) <= 10)
                                                {
                                                    Newpoint = athenaWall1.EndingPointData;
                                                }
                                                else if (Vector2.Distance(athenaWall2.StartingPointData.toVector2(), v2Cross) <= 10)
                                                {
                                                    Newpoint = athenaWall2.StartingPointData;
                                                }
                                                else if (Vector2.Distance(athenaWall2.EndingPointData.toVector2(), v2Cross) <= 10)
                                                {
                                                    Newpoint = athenaWall2.EndingPointData;
                                                }                                             
                                                else
                                                {
                                                    // A point from addAthenaPoints is not put into any
                                                    // lookup, because this pass reads endpoints from the
                                                    // walls' point data.
                                                    Newpoint = DrawRoomContext.FromPointToDo.addAthenaPoints(v2Cross.x, v2Cross.y, out flagnew);
                                                }

                                                if (!flagnew)
                                                {
                                                    if (athenaWall1.StartingPoint == Newpoint.GUID || athenaWall1.EndingPoint == Newpoint.GUID) //如果是交在提供点上
                                                    {
                                                        if (athenaWall2.StartingPoint != Newpoint.GUID && athenaWall2.EndingPoint != Newpoint.GUID)
                                                        {
                                                            // Crossing on an end of wall1: wall2 is split there.
                                                            // Its pieces are not added to _FixWalls, so this
                                                            // call does not test them again as first walls.
                                                            WallToWall_Temp1Or2_Wall2Del(Newpoint, athenaWall2, changeWalls);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        if (athenaWall1.StartingPoint != Newpoint.GUID && athenaWall1.EndingPoint != Newpoint.GUID) //如果是交在墙线上
                                                        {
                                                            // n-- works with the helper, which removes wall1
                                                            // from _FixWalls: the next item moves into index n,
                                                            // and the loop's n++ brings the index back to it.
                                                            // Example, with no attached walls replaced: at n =
                                                            // 0, [A,B,C] becomes [B,C,A1,A2], and B is tested
                                                            // next.
                                                            n--;
                                                            WallToWall_Temp1Or2_Wall1Del(Newpoint, athenaWall1, changeWalls, _FixWalls);
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    ifWallToWall = true;//强制改变出入
                                                    n--;//强制改变出入
                                                    // A created point: both walls are split. wall1
                                                    // leaves _FixWalls and its halves are appended, so
                                                    // the n-- above again lets the item that moved into
                                                    // index n be tested next.
                                                    WallToWall_Temp1Or2_isNewPoint(Newpoint, athenaWall1, athenaWall2, changeWalls, _FixWalls);
                                                }
                                                // If wall1 was replaced, the rest of its pairings
                                                // are skipped.
                                                if (athenaWall1.IsDeleted)
                                                    break;
                                            }
                                            else if (5 == temp && inLinePoint != null)
                                            {
                                                // n is decremented whichever wall owns inLinePoint.
                                                // If wall1 left _FixWalls, the next item now sits at
                                                // index n. Otherwise wall1 itself is tested again,
                                                // and the pairs it has already stored are skipped.
                                                if (athenaWall1.StartingPoint == inLinePoint.GUID || athenaWall1.EndingPoint == inLinePoint.GUID)
                                                {
                                                    n--;
                                                }
                                                else if (athenaWall2.StartingPoint == inLinePoint.GUID || athenaWall2.EndingPoint == inLinePoint.GUID)
                                                {
                                                    n--;
                                                }
                                                WallToWall_Temp5(inLinePoint, athenaWall1, athenaWall2, changeWalls, _FixWalls, inLinePoint, alonePoint);
                                                break;
                                            }
                                            else if (6 == temp)
                                            {
                                                // Code 6 flags Walls[m], the duplicate partner, for
                                                // the final sweep.
                                                WallToWall_Temp6(m, changeWalls);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }                        
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("WallToWall 333", false);
            // The sweep walks backwards so that removing by position never skips a neighbour. This
            // is where the flags set by the helpers take effect.
            for (int i = DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Count - 1; i >= 0; i--)
            {
                AthenaWall wall = DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls[i];
                if (wall != null && wall.IsDeleted == true)
                {
                    DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Remove(wall);
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("WallToWall end", false);
            return changeWalls;
        }

        /// <summary>
        /// Named form of the full pass's lambda that also accepts a null list. The wall is flagged
        /// and appended only when no entry with its GUID is already present.
        /// </summary>
        static void WallToWall_AddAndSetDelete(List<AthenaWall> list, AthenaWall removeWall)
        {
            if (list != null && removeWall != null)
            {
                bool hasSaved = list.Any(t => t != null && t.GUID == removeWall.GUID);
                if (!hasSaved)
                {
                    removeWall.IsDeleted = true;
                    list.Add(removeWall);
                }
            }
        }
        /// <summary>
        /// Fold test for the incremental pass. It uses the same angle and shared-endpoint rules as
        /// the inline block in the full pass, but reads endpoints from the walls' point data. The
        /// out points stay null and _v2 keeps its value unless 5 is returned.
        /// </summary>
        static int WallToWall_CheckPointAngle(int oldTempNum, Vector2 _w1SV2, Vector2 _w1EV2, Vector2 _w2SV2, Vector2 _w2EV2, AthenaWall _wall1,AthenaWall _wall2,out AthenaPoint inLinePoint, out AthenaPoint alonePoint, ref Vector2 _v2)
        {
            int retNum = oldTempNum;
            inLinePoint = null;
            alonePoint = null;
            #region 墙的点的角度比较
            float angle1 = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel(_w1SV2, _w1EV2, _w2SV2);
            float angle2 = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel(_w1SV2, _w1EV2, _w2EV2);
            float angle3 = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel(_w2SV2, _w2EV2, _w1SV2);
            float angle4 = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel(_w2SV2, _w2EV2, _w1EV2);

            if (((angle1 < 2 || (angle1 < 182 && angle1 > 178)) && (_wall1.StartingPoint == _wall2.EndingPoint || _wall1.EndingPoint == _wall2.EndingPoint)) ||
                ((angle2 < 2 || (angle2 < 182 && angle2 > 178)) && (_wall1.StartingPoint == _wall2.StartingPoint || _wall1.EndingPoint == _wall2.StartingPoint)) ||
                ((angle3 < 2 || (angle3 < 182 && angle3 > 178)) && (_wall2.StartingPoint == _wall1.EndingPoint || _wall2.EndingPoint == _wall1.EndingPoint)) ||
                ((angle4 < 2 || (angle4 < 182 && angle4 > 178)) && (_wall2.StartingPoint == _wall1.StartingPoint || _wall2.EndingPoint == _wall1.StartingPoint))
                )
            {
                // Branch order decides which free end wins when more than one lies inside the
                // other wall: wall2's start, then wall2's end, then wall1's start, then wall1's
                // end.
                if (_wall1.pointInWall(_w2SV2)&& _wall2.StartingPoint != _wall1.StartingPoint && _wall2.StartingPoint != _wall1.EndingPoint)
                {
                    retNum = 5;
                    _v2 = _w2SV2;
                    inLinePoint = _wall2.StartingPointData;

                    if (_wall1.StartingPoint == _wall2.EndingPoint)
                    {
                        alonePoint = _wall1.EndingPointData;
                    }
                    else
                    {
                        alonePoint = _wall1.StartingPointData;
                    }
                }
                else if(_wall1.pointInWall(_w2EV2)&& _wall2.EndingPoint != _wall1.StartingPoint && _wall2.EndingPoint != _wall1.EndingPoint)
                {
                    retNum = 5;
                    _v2 = _w2EV2;
                    inLinePoint = _wall2.EndingPointData;

                    if (_wall1.StartingPoint == _wall2.StartingPoint)
                    {
                        alonePoint = _wall1.EndingPointData;
                    }
                    else
                    {
                        alonePoint = _wall1.StartingPointData;
                    }
                }
                else if (_wall2.pointInWall(_w1SV2)&& _wall1.StartingPoint != _wall2.StartingPoint && _wall1.StartingPoint != _wall2.EndingPoint)
                {
                    retNum = 5;
                    _v2 = _w1SV2;
                    inLinePoint = _wall1.StartingPointData;

                    if (_wall2.StartingPoint == _wall1.EndingPoint)
                    {
                        alonePoint = _wall2.EndingPointData;
                    }
                    else
                    {
                        alonePoint = _wall2.StartingPointData;
                    }
                }
                else if (_wall2.pointInWall(_w1EV2)&& _wall1.EndingPoint != _wall2.StartingPoint && _wall1.EndingPoint != _wall2.EndingPoint)
                {
                    retNum = 5;
                    _v2 = _w1EV2;
                    inLinePoint = _wall1.EndingPointData;

                    if (_wall2.StartingPoint == _wall1.StartingPoint)
                    {
                        alonePoint = _wall2.EndingPointData;
                    }
                    else
                    {
                        alonePoint = _wall2.StartingPointData;
                    }
                }
            }
            #endregion

            return retNum;
        }
        /// <summary>
        /// Splits both walls at a freshly created crossing point and draws a point object for it at
        /// z = -15. wall1 is swapped out of _FixWalls for its halves, so they are tested later in
        /// the pass; wall2's halves go only into changeWalls.
        /// </summary>
        static void WallToWall_Temp1Or2_isNewPoint(AthenaPoint InterPoint, AthenaWall _wall1, AthenaWall _wall2, List<AthenaWall> changeWalls, List<AthenaWall> _FixWalls)
        {
            DrawHouseImage.current.CreatePointGObj(InterPoint, new Vector3(InterPoint.X, InterPoint.Z, -15), true);

            // The flag is set before the helper because the helper skips a wall that is already
            // listed, and the final sweep must see the flag in either case.
            _wall1.IsDeleted = true;
            WallToWall_AddAndSetDelete(changeWalls, _wall1);
            _FixWalls.Remove(_wall1);

            _wall2.IsDeleted = true;
            WallToWall_AddAndSetDelete(changeWalls, _wall2);

            AthenaWall nWall11 = DrawRoomContext.FromPointToDo.addAthenaWalls(_wall1.StartingPointData, InterPoint);

            AthenaWall nvWall12 = DrawRoomContext.FromPointToDo.addAthenaWalls(InterPoint, _wall1.EndingPointData);

            changeWalls.Add(nWall11);
            changeWalls.Add(nvWall12);

            _FixWalls.Add(nWall11);
            _FixWalls.Add(nvWall12);

            // Thickness is looked up by the old wall's GUID and copied to both halves. When
            // GetWallDataByGUID finds no record, the halves' SplitWallThickness is left untouched.
            RoomWallDto tempWDto1 = ShareMethods.GetWallDataByGUID(_wall1.GUID);
            if (tempWDto1 != null)
            {
                if (nWall11 != null)
                {
                    nWall11.SplitWallThickness = tempWDto1.thickness;
                }
                if (nvWall12 != null)
                {
                    nvWall12.SplitWallThickness = tempWDto1.thickness;
                }
            }


            AthenaWall nWall21 = DrawRoomContext.FromPointToDo.addAthenaWalls(_wall2.StartingPointData, InterPoint);

            AthenaWall nvWall22 = DrawRoomContext.FromPointToDo.addAthenaWalls(InterPoint, _wall2.EndingPointData);

            changeWalls.Add(nWall21);
            changeWalls.Add(nvWall22);
            // The same thickness copy, applied to wall2's halves from wall2's own record.
            RoomWallDto tempWDto2 = ShareMethods.GetWallDataByGUID(_wall2.GUID);
            if (tempWDto2 != null)
            {
                if (nWall21 != null)
                {
                    nWall21.SplitWallThickness = tempWDto2.thickness;
                }
                if (nvWall22 != null)
                {
                    nvWall22.SplitWallThickness = tempWDto2.thickness;
                }
            }
        }

        /// <summary>
        /// Splits wall2 at an existing point that is an end of the first wall. Walls attached to
        /// that point that reach an end of wall2 are flagged and reconnected from their far end to
        /// that end. wall2 then becomes two halves through the point, with its thickness copied.
        /// _FixWalls is not touched here.
        /// </summary>
        static void WallToWall_Temp1Or2_Wall2Del(AthenaPoint InterPoint, AthenaWall _wall2, List<AthenaWall> changeWalls)
        {
            _wall2.IsDeleted = true;
            WallToWall_AddAndSetDelete(changeWalls, _wall2);
            List<AthenaWall> relationWalls = InterPoint.getRelationWalls(true);
            foreach (var item in relationWalls)//垂线到另一墙上，掐死线断开
            {
                if (item.pointInWall(_wall2.StartingPointData.toVector2()))
                {
                    item.IsDeleted = true;
                    WallToWall_AddAndSetDelete(changeWalls, item);
                    // The kept end of item depends on which of its ends is the crossing point. An
                    // item that reaches wall2 but has neither end at the point is flagged without
                    // getting a replacement.
                    if (item.StartingPoint == InterPoint.GUID)
                    {
                        changeWalls.Add(DrawRoomContext.FromPointToDo.addAthenaWalls(item.EndingPointData, _wall2.StartingPointData));
                    }
                    else if (item.EndingPoint == InterPoint.GUID)
                    {
                        changeWalls.Add(DrawRoomContext.FromPointToDo.addAthenaWalls(item.StartingPointData, _wall2.StartingPointData));
                    }
                }
                else if (item.pointInWall(_wall2.EndingPointData.toVector2()))
                {
                    item.IsDeleted = true;
                    WallToWall_AddAndSetDelete(changeWalls, item);
                    if (item.StartingPoint == InterPoint.GUID)
                    {
                        changeWalls.Add(DrawRoomContext.FromPointToDo.addAthenaWalls(item.EndingPointData, _wall2.EndingPointData));
                    }
                    else if (item.EndingPoint == InterPoint.GUID)
                    {
                        changeWalls.Add(DrawRoomContext.FromPointToDo.addAthenaWalls(item.StartingPointData, _wall2.EndingPointData));
                    }
                }
            }

            AthenaWall nWall21 = DrawRoomContext.FromPointToDo.addAthenaWalls(_wall2.StartingPointData, InterPoint);
            changeWalls.Add(nWall21);


            AthenaWall nvWall22 = DrawRoomContext.FromPointToDo.addAthenaWalls(InterPoint, _wall2.EndingPointData);
            changeWalls.Add(nvWall22);

            RoomWallDto tempWDto2 = ShareMethods.GetWallDataByGUID(_wall2.GUID);
            if (tempWDto2 != null)
            {
                if (nWall21 != null)
                {
                    nWall21.SplitWallThickness = tempWDto2.thickness;
                }
                if (nvWall22 != null)
                {
                    nvWall22.SplitWallThickness = tempWDto2.thickness;
                }
            }
        }

        /// <summary>
        /// Mirror of WallToWall_Temp1Or2_Wall2Del for wall1, where the crossing is not one of its
        /// ends. Here wall1 is removed from _FixWalls and every wall created is appended to it,
        /// which is what the caller's n-- relies on.
        /// </summary>
        static void WallToWall_Temp1Or2_Wall1Del(AthenaPoint InterPoint, AthenaWall _wall1, List<AthenaWall> changeWalls, List<AthenaWall> _FixWalls)
        {
            _wall1.IsDeleted = true;
            WallToWall_AddAndSetDelete(changeWalls, _wall1);
            _FixWalls.Remove(_wall1);

            List<AthenaWall> relationWalls = InterPoint.getRelationWalls(true);
            foreach (var item in relationWalls)//垂线到另一墙上，掐死线断开
            {
                if (item.pointInWall(_wall1.StartingPointData.toVector2()))
                {
                    item.IsDeleted = true;
                    WallToWall_AddAndSetDelete(changeWalls, item);
                    if (item.StartingPoint == InterPoint.GUID)
                    {
                        AthenaWall n1 = DrawRoomContext.FromPointToDo.addAthenaWalls(item.EndingPointData, _wall1.StartingPointData);
                        changeWalls.Add(n1);
                        _FixWalls.Add(n1);
                    }
                    else if (item.EndingPoint == InterPoint.GUID)
                    {
                        AthenaWall n2 = DrawRoomContext.FromPointToDo.addAthenaWalls(item.StartingPointData, _wall1.StartingPointData);
                        changeWalls.Add(n2);
                        _FixWalls.Add(n2);
                    }
                }
                else if (item.pointInWall(_wall1.EndingPointData.toVector2()))
                {
                    item.IsDeleted = true;
                    WallToWall_AddAndSetDelete(changeWalls, item);
                    if (item.StartingPoint == InterPoint.GUID)
                    {
                        AthenaWall n3 = DrawRoomContext.FromPointToDo.addAthenaWalls(item.EndingPointData, _wall1.EndingPointData);
                        changeWalls.Add(n3);
                        _FixWalls.Add(n3);
                    }
                    else if (item.EndingPoint == InterPoint.GUID)
                    {
                        AthenaWall n4 = DrawRoomContext.FromPointToDo.addAthenaWalls(item.StartingPointData, _wall1.EndingPointData);
                        changeWalls.Add(n4);
                        _FixWalls.Add(n4);
                    }
                }
            }

            AthenaWall nWall11 = DrawRoomContext.FromPointToDo.addAthenaWalls(_wall1.StartingPointData, InterPoint);
            changeWalls.Add(nWall11);
            _FixWalls.Add(nWall11);

            AthenaWall nvWall12 = DrawRoomContext.FromPointToDo.addAthenaWalls(InterPoint, _wall1.EndingPointData);
            changeWalls.Add(nvWall12);
            _FixWalls.Add(nvWall12);

            // Halves take wall1's recorded thickness when a record exists for its GUID.
            RoomWallDto tempWDto1 = ShareMethods.GetWallDataByGUID(_wall1.GUID);
            if (tempWDto1 != null)
            {
                if (nWall11 != null)
                {
                    nWall11.SplitWallThickness = tempWDto1.thickness;
                }
                if (nvWall12 != null)
                {
                    nvWall12.SplitWallThickness = tempWDto1.thickness;
                }
            }
        }
        /// <summary>
        /// Resolves a fold. The wall that does not own inLinePoint is flagged and removed from
        /// _FixWalls, and a wall from alonePoint to inLinePoint is added. If a live wall other than
        /// the new one already joins those two points in either direction, the new wall is flagged
        /// and taken back out of changeWalls, so the final sweep drops it and no duplicate is left.
        /// </summary>
        static void WallToWall_Temp5(AthenaPoint InterPoint, AthenaWall _wall1, AthenaWall _wall2, List<AthenaWall> changeWalls, List<AthenaWall> _FixWalls, AthenaPoint inLinePoint, AthenaPoint alonePoint)
        {
            if (_wall1 != null && (_wall1.StartingPoint == inLinePoint.GUID || _wall1.EndingPoint == inLinePoint.GUID))
            {
                if (_wall2 != null)
                {
                    _wall2.IsDeleted = true;
                    WallToWall_AddAndSetDelete(changeWalls, _wall2);
                    _FixWalls.Remove(_wall2);
                }
            }
            else if (_wall2 != null && (_wall2.StartingPoint == inLinePoint.GUID || _wall2.EndingPoint == inLinePoint.GUID))
            {
                if (_wall1 != null)
                {
                    _wall1.IsDeleted = true;
                    WallToWall_AddAndSetDelete(changeWalls, _wall1);
                    _FixWalls.Remove(_wall1);
                }
            }

            // A null result from addAthenaWalls adds nothing and skips the duplicate scan.
            AthenaWall n5 = DrawRoomContext.FromPointToDo.addAthenaWalls(alonePoint, inLinePoint);
            if (n5 != null)
            {
                changeWalls.Add(n5);

                foreach (var item in DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls)
                {
                    if (item != null && !item.IsDeleted && item.GUID != n5.GUID)
                    {
                        // Either orientation counts as the same wall, and the scan stops at the
                        // first match.
                        if (n5.StartingPoint == item.StartingPoint && n5.EndingPoint == item.EndingPoint)
                        {
                            n5.IsDeleted = true;
                            changeWalls.Remove(n5);
                            return;
                        }
                        else if (n5.StartingPoint == item.EndingPoint && n5.EndingPoint == item.StartingPoint)
                        {
                            n5.IsDeleted = true;
                            changeWalls.Remove(n5);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Flags the wall at index n of the layout list and records it; the caller passes its
        /// partner index m. The count check guards against an index that has fallen out of range
        /// since the pair was read.
        /// </summary>
        static void WallToWall_Temp6(int n,List<AthenaWall> changeWalls)
        {
            if (DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Count > n)
            {
                if (DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls[n] != null)
                {
                    DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls[n].IsDeleted = true;

                    WallToWall_AddAndSetDelete(changeWalls, DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls[n]);
                }
            }
        }

        /// <summary>
        /// Drops layout points that no wall uses. The loop walks Points backwards so that Remove
        /// does not shift points not yet visited.
        /// </summary>
        public static void ClearOnePoint()
        {
            for (int i = DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points.Count - 1; i >= 0; i--)
            {
                AthenaPoint point = DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points[i];
                // The two set calls are run against the current walls before wallCount is read,
                // and that count decides removal. clearPointWall is called for every point after
                // its count has been read.
                point.setStartPointWall(DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls);
                point.setEndPointWall(DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls);
                if (point.wallCount == 0)
                {
                    DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points.Remove(point);
                    point.clearPointWall();
                }
                point.clearPointWall();
            }
        }

        //求交点 返回0表示没交点 1表示相交 2表示重合 3表示平行 4表示线段不相交但是直线相交 5表示折现型 6重复
        public static int Intersection(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4, ref Vector2 point)
        {
            // Returns -1 before any ordering when either segment has zero length (exact Vector2
            // equality). point is written only on some paths and otherwise keeps the caller's
            // value.
            if (p1 == p2 || p3 == p4)
            {
                return -1;
            }

            // Each segment is put in a fixed direction: lower x first, and lower y first when the
            // x values are within 1 unit. So p1 and p3 are left ends below. Example: (10,0)-(0,0)
            // becomes (0,0)-(10,0).
            if (dayu(p1, p2))
            {
                Vector2 tmp = p1;
                p1 = p2;
                p2 = tmp;
            }
            if (dayu(p3, p4))
            {
                Vector2 tmp = p3;
                p3 = p4;
                p4 = tmp;
            }

            // Identical ordered segments return 6 without writing point.
            if (p1 == p3 && p2 == p4)
            {
                return 6;
            }

            Vector2 line1 = new Vector2(p2.x - p1.x, p2.y - p1.y);
            Vector2 line2 = new Vector2(p4.x - p3.x, p4.y - p3.y);
            // t is the cross product of the two directions; a value within 1 of zero (see Equal)
            // means parallel. Example: directions (100,0) and (100,1) give t = 100, so they are
            // not parallel.
            float t = ji(line1, line2);

            // Shared-end cases come before the general test. When the left ends coincide within 1
            // unit and the right ends are within 5 in |x| or in |y|, point is set to one right end
            // (chosen by CheckPointInSegment) and 0 is returned. The absolute values mean x = 50
            // and x = -50 count as close.
            if (dengyu(p1, p3))
            {
                if (Mathf.Abs(Mathf.Abs(p2.x) - Mathf.Abs(p4.x)) < 5f || Mathf.Abs(Mathf.Abs(p2.y) - Mathf.Abs(p4.y)) < 5f)
                {
                    if (DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(p1, p4, p2))
                    {
                        point = p2;
                    }
                    else
                    {
                        point = p4;
                    }
                    return 0;
                }

                // Otherwise the shared start becomes point: 3 is returned when the directions are
                // not parallel, 5 when they are.
                point = p1;
                if (!Equal(t, 0f))
                {
                    return 3;
                }

                return 5;
            }

            // Same handling when the right ends coincide.
            if (dengyu(p2, p4))
            {
                if (Mathf.Abs(Mathf.Abs(p1.x) - Mathf.Abs(p3.x)) < 5f || Mathf.Abs(Mathf.Abs(p1.y) - Mathf.Abs(p3.y)) < 5f)
                {
                    if (DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(p2, p3, p1))
                    {
                        point = p1;
                    }
                    else
                    {
                        point = p3;
                    }
                    return 0;
                }

                point = p2;
                if (!Equal(t, 0f))
                {
                    return 3;
                }

                return 5;
            }

            // The first segment starts where the second ends. After the closeness test this
            // returns 3 with the shared point, with no parallel check.
            if (dengyu(p1, p4))
            {
                if (Mathf.Abs(Mathf.Abs(p2.x) - Mathf.Abs(p3.x)) < 5f || Mathf.Abs(Mathf.Abs(p2.y) - Mathf.Abs(p3.y)) < 5f)
                {
                    if (DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(p1, p3, p2))
                    {
                        point = p2;
                    }
                    else
                    {
                        point = p3;
                    }
                    return 0;
                }

                point = p1;
                return 3;
            }
            // Mirror case: the first segment ends where the second starts.
            if (dengyu(p2, p3))
            {
                if (Mathf.Abs(Mathf.Abs(p1.x) - Mathf.Abs(p4.x)) < 5f || Mathf.Abs(Mathf.Abs(p1.y) - Mathf.Abs(p4.y)) < 5f)
                {
                    if (DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(p1, p3, p2))
                    {
                        point = p2;
                    }
                    else
                    {
                        point = p3;
                    }
                    return 0;
                }

                point = p2;
                return 3;
            }

            // From here on, the segment with the leftmost start comes first. Endpoints and
            // directions are swapped together, and t is recomputed because swapping the operands
            // flips its sign.
            if (dayu(p1, p3))
            {
                Vector2 tmp = p1; p1 = p3; p3 = tmp;
                tmp = p2; p2 = p4; p4 = tmp;
                tmp = line1; line1 = line2; line2 = tmp;
                t = ji(line1, line2);
            }

            // Parallel directions: 4 is returned with point = p3 when p3 lies on the first
            // segment's line and p2 reaches past it, which means overlapping collinear segments.
            // Separate parallel lines or disjoint runs return 0.
            if (Equal(t, 0f))
            {
                Vector2 line3 = new Vector2(p3.x - p1.x, p3.y - p1.y);

                if (Equal(ji(line1, line3), 0f))
                {
                    if (dayu(p2, p3) || dayu(p1, p3))
                    {
                        point = p3;
                        return 4;
                    }
                }
                return 0;
            }

            // Bounding-box rejection. d1 and d2 become the first segment's top and bottom y, and
            // d3 and d4 the second's; the x ranges need no sorting because both segments now run
            // left to right. Boxes that do not overlap return 0.
            float d1, d2, d3, d4;
            d1 = p1.y;
            d2 = p2.y;
            d3 = p3.y;
            d4 = p4.y;
            if (d1 < d2)
            {
                float tmp = d1;
                d1 = d2;
                d2 = tmp;
            }
            if (d3 < d4)
            {
                float tmp = d3;
                d3 = d4;
                d4 = tmp;
            }

            if (p1.x > p4.x || p2.x < p3.x || d1 < d4 || d2 > d3)
            {
                return 0;
            }


            Vector2 p1p32 = new Vector2(p1.x - p3.x, p1.y - p3.y);
            Vector2 p2p32 = new Vector2(p2.x - p3.x, p2.y - p3.y);
            Vector2 p3p12 = new Vector2(p3.x - p1.x, p3.y - p1.y);
            Vector2 p4p12 = new Vector2(p4.x - p1.x, p4.y - p1.y);

            float t1, t2, t3, t4, t5, t6;
            // Endpoint-on-segment tests: a zero cross product puts the end on the other segment's
            // line, and the two dayu checks place it strictly between that segment's ends; this
            // touch returns 2 with that end. Each assignment is a condition's first operand, so t1
            // to t4 are all set if the chain falls through.
            if (Equal(t1 = ji(p1p32, line2), 0f) && dayu(p4, p1) && dayu(p1, p3))
            {
                point = p1;
                return 2;
            }
            if (Equal(t2 = ji(p2p32, line2), 0f) && dayu(p4, p2) && dayu(p2, p3))
            {
                point = p2;
                return 2;
            }
            if (Equal(t3 = ji(p3p12, line1), 0f) && dayu(p2, p3) && dayu(p3, p1))
            {
                point = p3;
                return 2;
            }
            if (Equal(t4 = ji(p4p12, line1), 0f) && dayu(p2, p4) && dayu(p4, p1))
            {
                point = p4;
                return 2;
            }

            // Straddle test: t1 and t2 with the same sign put both ends of the first segment on
            // one side of the second segment's line (and t3, t4 likewise), so the segments cannot
            // cross.
            if (t1 * t2 > 0 || t3 * t4 > 0)
            {
                return 0;
            }

            // Line crossing from the two cross-product forms, truncated toward zero to whole
            // units. Example: (0,0)-(10,10) against (0,10)-(10,0) gives line1 (10,10), line2
            // (10,-10), t = -200, t5 = 0 and t6 = -100, so point = (-1000/-200, -1000/-200) =
            // (5,5).
            t5 = p1.x * line1.y - p1.y * line1.x;
            t6 = p3.x * line2.y - p3.y * line2.x;
            point.x = (int)((t6 * line1.x - t5 * line2.x) / t);
            point.y = (int)((t6 * line1.y - t5 * line2.y) / t);

            return 1;
        }

        /// <summary>
        /// Tolerance for every comparison in Intersection: values less than 1 apart count as equal.
        /// The tolerance is absolute, and cross products grow with segment length, so the parallel
        /// and on-line tests get stricter on long walls.
        /// </summary>
        private static bool Equal(float f1, float f2)
        {
            return System.Math.Abs(f1 - f2) < 1.0f;
        }

        /// <summary>
        /// Strictly "after" in x-then-y order, where x values within 1 unit count as a tie.
        /// Example: (5,3) is after (5.5,2) because the x values tie and 3 &gt; 2.
        /// </summary>
        private static bool dayu(Vector2 p1, Vector2 p2)
        {
            return p1.x > p2.x || (Equal(p1.x, p2.x) && p1.y > p2.y);
        }

        /// <summary>
        /// True when both coordinates are within 1 unit of each other.
        /// </summary>
        private static bool dengyu(Vector2 p1, Vector2 p2)
        {
            return Equal(p1.x, p2.x) && Equal(p1.y, p2.y);
        }

        /// <summary>
        /// The z component of the 2D cross product: positive when p2 turns counterclockwise from
        /// p1, negative when it turns clockwise, and zero when the two are parallel.
        /// </summary>
        private static float ji(Vector2 p1, Vector2 p2)
        {
            return p1.x * p2.y - p1.y * p2.x;
        }
        #endregion
    }
}
