using System.Collections.Generic;
using GaiaDrawingEnginee.Attachment;

namespace GaiaDrawingEnginee {
	public static class FindingParallelWallsManager {
		public static List<GaiaWall> FindWalls(GaiaWall wall, int maxDistances, List<GaiaRoom> rooms) {
			var walls = new List<GaiaWall> ();
			foreach (var room in rooms) {// 遍历房间
				// Walls of the same room, including the wall itself, are never returned.
				if (wall.Room.GUID!=room.GUID) {//当前房间与被遍历房间GUID不同
					foreach (var compareWall in room.GetWalls()) {// 得到被遍历房间的墙，相当于用每一堵墙与遍历的墙进行比较，查找平行且符合规定距离的墙
                        // Cross product of the two direction vectors. Exact float equality means
                        // only exactly parallel walls match.
                        float crossProduct = (float)(wall.EndingPoint.Z - wall.StartingPoint.Z) * (float)(compareWall.StartingPoint.X - compareWall.EndingPoint.X) - (float)(wall.EndingPoint.X - wall.StartingPoint.X) * (float)(compareWall.StartingPoint.Z - compareWall.EndingPoint.Z);
                        // Distance from this wall's start point to the other wall, which is why a
                        // wall that overlaps only near its far end may be missed.
                        float minDistance_2 = Vector3Extensions.GetMinDistance(compareWall.StartingPoint.ToVector3(), compareWall.EndingPoint.ToVector3(), wall.StartingPoint.ToVector3());

                        if (crossProduct == 0  && minDistance_2 <= maxDistances) {
							walls.Add (compareWall);
						}
					}
				}
			}

			return walls;
		}
	}
}
