/*
 * Merges a wall that lies almost along another wall into that wall's line, and provides small wall
 * and room lookups. TestFuseWalls scans the shared layout wall list and passes each pair to
 * fuseWalls, with the wall that has the larger GetWallDis second; it then removes any existing
 * wall that a new segment duplicates. fuseWalls tests wall1 against wall2 through getMinDis and
 * IsPointWithinWall, removes both from that same list and builds replacement segments through
 * FromPointToDo. GetTheRoomFromWall gives its answer through the static roomDto rather than a
 * return value.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DORBERIX
{
    public class FromWallAndRoomToDo
    {

        /// <summary>
        /// Set by GetTheRoomFromWall; it is static, so each call overwrites the previous answer.
        /// </summary>
        public static RoomDto roomDto;
        /// <summary>
        /// True when any endpoint GUID of OneWall equals any endpoint GUID of TwoWall, in all four
        /// start/end pairings; positions are never compared.
        /// </summary>
        public static bool IfTwoWallOnSameLine(AthenaWall OneWall, AthenaWall TwoWall)
        {
            bool sharesEndpoint = false;
            if (OneWall.StartingPointData.GUID.Equals(TwoWall.StartingPointData.GUID))
            {
                sharesEndpoint = true;
            }

            if (OneWall.StartingPointData.GUID.Equals(TwoWall.EndingPointData.GUID))
            {
                sharesEndpoint = true;
            }
            if (OneWall.EndingPointData.GUID.Equals(TwoWall.StartingPointData.GUID))
            {
                sharesEndpoint = true;
            }
            if (OneWall.EndingPointData.GUID.Equals(TwoWall.EndingPointData.GUID))
            {
                sharesEndpoint = true;
            }
            return sharesEndpoint;
        }

        public static void GetTheRoomFromWall(AthenaWall _thisWall, AthenaWall linkWall)
        {
    
            // Cleared first so a miss yields null, not the room from an earlier call; the first
            // room in RoomList whose WallGUIDList holds both GUIDs wins.
            roomDto = null;
            foreach (RoomDto roomDtoTemp in ShareMethods.currentProgramData.RoomList)
            {
                if (roomDtoTemp.WallGUIDList.Contains(_thisWall.GUID) && roomDtoTemp.WallGUIDList.Contains(linkWall.GUID))
                {
                    roomDto = roomDtoTemp;
                    break;
                }
            }

        }

        /// <summary>
        /// Replaces AnotherPoints with a new list: start points of StartRelatedWalls, then end
        /// points of EndRelatedWalls. A null list adds nothing, so the result is never null.
        /// </summary>
        public static void GetWallsOtherPoints(List<AthenaWall> StartRelatedWalls, List<AthenaWall> EndRelatedWalls, ref List<AthenaPoint> AnotherPoints)
        {
            AnotherPoints = new List<AthenaPoint>();
            if (StartRelatedWalls != null)
            {
                foreach (AthenaWall wall in StartRelatedWalls)
                {
                    AnotherPoints.Add(wall.StartingPointData);
                }
            }

            if (EndRelatedWalls != null)
            {
                foreach (AthenaWall wall in EndRelatedWalls)
                {
                    AnotherPoints.Add(wall.EndingPointData);
                }
            }
        }

        /// <summary>
        /// 墙融合 顺序很重要
        /// </summary>
        public static List<AthenaWall> TestFuseWalls(AthenaWall _tempFuseWall)
        {
            // Null input returns null before the layout list is touched.
            if (_tempFuseWall == null)
            {
                return null;
            }
            // Stays empty if the layout has no other wall; otherwise it ends up holding the last
            // fuseWalls result, null included.
            List<AthenaWall> tempFuseWallList = new List<AthenaWall>();
          
            //线上的墙融合
            for (int j = 0; j < DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Count; j++)
            {
                AthenaWall _otherWall = DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls[j];
                if (_otherWall != _tempFuseWall)
                {
                    // The wall with the larger GetWallDis goes second, so its endpoints become the
                    // outer ends of the result; on a tie _otherWall goes first. The first
                    // non-empty result stops the scan.
                    if (_otherWall.GetWallDis() > _tempFuseWall.GetWallDis())
                    {
                        tempFuseWallList = fuseWalls(_tempFuseWall, _otherWall);
                        if (tempFuseWallList != null && tempFuseWallList.Count > 0)
                        {
                        }
                        else {
                            continue;
                        }
                        break;

                    }
                    else {
                        tempFuseWallList = fuseWalls(_otherWall, _tempFuseWall);
                        if (tempFuseWallList != null && tempFuseWallList.Count > 0)
                        {
                            break;
                        }
                    }

                }

            }

            if (tempFuseWallList != null && tempFuseWallList.Count > 0 && DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls != null && DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Count > 0)
            {
                // Each new segment removes at most one wall with a different GUID and the same
                // endpoints in either direction, searched from the end of the list.
                for (int i = tempFuseWallList.Count - 1; i >= 0; i--)
                {
                    AthenaWall fuseWall = tempFuseWallList[i];
                    if (fuseWall != null)
                    {
                        for (int j = DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Count - 1; j >= 0; j--)
                        {
                            AthenaWall originWall = DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls[j];
                            if (originWall != null)
                            {
                                if (fuseWall.GUID != originWall.GUID)
                                {
                                    if (fuseWall.StartingPoint == originWall.StartingPoint && fuseWall.EndingPoint == originWall.EndingPoint)
                                    {
                                        DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Remove(originWall);
                                        break;
                                    }
                                    else if (fuseWall.StartingPoint == originWall.EndingPoint && fuseWall.EndingPoint == originWall.StartingPoint)
                                    {
                                        DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Remove(originWall);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return tempFuseWallList;
        }
        /// <summary>
        /// Returns null for missing walls or points, equal GUIDs, or a failed proximity test.
        /// Otherwise it removes both walls from the layout and returns the new segments, listed
        /// from wall2's start side to its end side.
        /// </summary>
        public static List<AthenaWall> fuseWalls(AthenaWall wall1, AthenaWall wall2)
        {
            if (wall1 == null || wall1.StartingPointData == null || wall1.EndingPointData == null || wall2 == null || wall2.StartingPointData == null || wall2.EndingPointData == null)
            {
                return null;
            }
            if (wall1.GUID == wall2.GUID)
            {
                return null;
            }


            float dis_1 = 0;
            float dis_2 = 0;
            FromWallAndRoomToDo.getMinDis(wall1, wall2, out dis_1, out dis_2);
            // The nearer endpoint must be under 10 and the two distances within 10 of each other,
            // so the farther endpoint is under 20. Distances 4 and 12 pass; 12 and 12 fail.
            // Both endpoints of wall1 must also lie within wall2's extent along its line.
            if (Mathf.Abs(dis_1 - dis_2) < 10 && Mathf.Min(dis_1, dis_2) < 10
                && IsPointWithinWall(wall1.StartingPointData.toVector2(), wall2.StartingPointData.toVector2(), wall2.EndingPointData.toVector2())
                && IsPointWithinWall(wall1.EndingPointData.toVector2(), wall2.StartingPointData.toVector2(), wall2.EndingPointData.toVector2()))
            {
                // Removal comes before building, so if every addAthenaWalls call returns null, an
                // empty list is returned and both walls are already gone.
                DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Remove(wall1);
                DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Remove(wall2);

                // Orientation test. Example: wall2 (0,0)-(100,0) and wall1 (30,2)-(60,2) give
                // distances 2 and 2, which pass, and 30.07 < 60.03, so the segments are
                // (0,0)-(30,2), (30,2)-(60,2) and (60,2)-(100,0).
                if (Vector2.Distance(wall1.StartingPointData.toVector2(), wall2.StartingPointData.toVector2()) < Vector2.Distance(wall1.EndingPointData.toVector2(), wall2.StartingPointData.toVector2()))
                {
                    List<AthenaWall> tempFuseWallList = new List<AthenaWall>();
                    AthenaWall tempWall1 = FromPointToDo.addAthenaWalls(wall2.StartingPointData, wall1.StartingPointData);
                    AthenaWall tempWall2 = FromPointToDo.addAthenaWalls(wall1.StartingPointData, wall1.EndingPointData);
                    AthenaWall tempWall3 = FromPointToDo.addAthenaWalls(wall1.EndingPointData, wall2.EndingPointData);
                    if (tempWall1 != null)
                    {
                        tempFuseWallList.Add(tempWall1);
                    }
                    if (tempWall2 != null)
                    {
                        tempFuseWallList.Add(tempWall2);
                    }
                    if (tempWall3 != null)
                    {
                        tempFuseWallList.Add(tempWall3);
                    }
                    // When only the first segment exists, it is given wall2's start and wall1's
                    // end so that it spans wall1 too.
                    if (tempWall2 == null && tempWall3 == null)
                    {
                        if (tempWall1 != null)
                        {
                            tempWall1.setStartAndEndPoint(wall2.StartingPointData, wall1.EndingPointData);
                        }
                    }
                    return tempFuseWallList;
                }
                else
                {
                    List<AthenaWall> tempFuseWallList = new List<AthenaWall>();
                    // Here wall1 runs against wall2's direction, so wall1's end joins wall2's
                    // start and wall1's start joins wall2's end.
                    AthenaWall tempWall1 = FromPointToDo.addAthenaWalls(wall2.StartingPointData, wall1.EndingPointData);
                    AthenaWall tempWall2 = FromPointToDo.addAthenaWalls(wall1.StartingPointData, wall1.EndingPointData);
                    AthenaWall tempWall3 = FromPointToDo.addAthenaWalls(wall1.StartingPointData, wall2.EndingPointData);
                    if (tempWall1 != null)
                    {
                        tempFuseWallList.Add(tempWall1);
                    }
                    if (tempWall2 != null)
                    {
                        tempFuseWallList.Add(tempWall2);
                    }
                    if (tempWall3 != null)
                    {
                        tempFuseWallList.Add(tempWall3);
                    }
                    return tempFuseWallList;
                }
            }


            return null;
        }


        /// <summary>
        /// True when p projects onto segment ab, ends included: the first dot product rejects
        /// points behind a and the second rejects points past b, while distance off the line is
        /// ignored. Example: a (0,0), b (100,0) and p (120,5) give 12000 and -2000, so the result
        /// is false.
        /// </summary>
        private static bool IsPointWithinWall(Vector2 p, Vector2 a, Vector2 b)
        {
            return Vector2.Dot(p - a, b - a) >= 0 && Vector2.Dot(p - b, a - b) >= 0;
        }

        /// <summary>
        /// Returns both distances, not a minimum: each endpoint of wall1 is measured by
        /// GetPointToLineDistance against wall2's two endpoints.
        /// </summary>
        public static void getMinDis(AthenaWall wall1, AthenaWall wall2, out float dis_1, out float dis_2)
        {

            float dis1 = DrawRoomScript.drawRoomScript.shareMathD.GetPointToLineDistance(wall2.StartingPointData.toVector2(), wall2.EndingPointData.toVector2(), wall1.StartingPointData.toVector2());
            float dis2 = DrawRoomScript.drawRoomScript.shareMathD.GetPointToLineDistance(wall2.StartingPointData.toVector2(), wall2.EndingPointData.toVector2(), wall1.EndingPointData.toVector2());
            dis_1 = dis1;
            dis_2 = dis2;
        }
    }
}
