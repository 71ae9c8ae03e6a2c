using System.Collections.Generic;
using GaiaDrawingEnginee.Attachment;
using UnityEngine;

namespace GaiaDrawingEnginee {
	public static class FindingParallelWallsManager {
		public static List<GaiaWall> FindWalls(GaiaWall wall, int maxDistances, List<GaiaRoom> rooms) {
			var walls = new List<GaiaWall> ();
			foreach (var room in rooms) {// 遍历房间
				// Walls of the same room, including the wall itself, are never returned.
				if (wall.Room.GUID!=room.GUID) {//当前房间与被遍历房间GUID不同
					foreach (var compareWall in room.GetWalls()) {// 得到被遍历房间的墙，相当于用每一堵墙与遍历的墙进行比较，查找平行且符合规定距离的墙
                        // The two direction vectors count as parallel when, set at one origin, they
                        // lie in line within the engine's tolerance; rounding of non-integer
                        // coordinates keeps their cross product from being exactly zero.
                        bool isParallel = Vector3Extensions.ThreePointInLine(Vector2.zero, wall.EndingPoint.ToVector2() - wall.StartingPoint.ToVector2(), compareWall.StartingPoint.ToVector2() - compareWall.EndingPoint.ToVector2());
                        // Distance from this wall's start point to the other wall, which is why a
                        // wall that overlaps only near its far end may be missed.
                        float minDistance_2 = Vector3Extensions.GetMinDistance(compareWall.StartingPoint.ToVector3(), compareWall.EndingPoint.ToVector3(), wall.StartingPoint.ToVector3());

                        if (isParallel && minDistance_2 <= maxDistances) {
							walls.Add (compareWall);
						}
					}
				}
			}

			return walls;
		}
	}
}
