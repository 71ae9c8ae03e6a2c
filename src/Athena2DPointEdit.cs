/*
 * Moves one plan point, found by its GUID, to the target set by MarkDragV3, then either merges it
 * into another point it lands on or settles it against walls. Callers set the GUID, optionally the
 * related points, and the target before calling renderPoint; all three stay in fields and are
 * reused by later calls until replaced. On a merge, walls that used the absorbed point are
 * reattached to the moved point, and walls left with equal ends are deleted.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Athena2DPointEdit {
	private string thisPointGUID;
	private List<RoomPointDto> dragRelationPoints;
	public void SetCurAthenaPoint(string GUID){
		thisPointGUID = GUID;
	}
	public void SetdragCurPointRelationPoints(List<RoomPointDto> points){
		// Copies the list, so later changes to the caller's list do not alter the positions
		// restored in renderPoint.
		this.dragRelationPoints = new List<RoomPointDto> (points);
	}
	/// <summary>
	/// Only x and y are ever written, so z stays 0; the value persists until MarkDragV3 is called
	/// again.
	/// </summary>
	Vector3 tempEndV3 = Vector3.zero;
	public void MarkDragV3(float X,float Y){
		tempEndV3.x = X;
		tempEndV3.y = Y;
	}

	public void renderPoint(bool isDragPoing){
		Vector3 endV3 = tempEndV3;
		if(!string.IsNullOrEmpty(thisPointGUID)){
			AthenaPoint currentPoint = AthenaPoint.getAthenaPointByGUID (thisPointGUID);
			if (currentPoint != null) {
				currentPoint.SetPointByXY (endV3.x, endV3.y);
				// Each related point is put back at the x and y held in its DTO, so only the
				// current point ends up moved.
				if (dragRelationPoints != null && dragRelationPoints.Count > 0) {
					foreach (RoomPointDto element in dragRelationPoints) {
						if (element != null) {
							AthenaPoint curElementAthenaPoint = AthenaPoint.getAthenaPointByGUID (element.gUID);
							if (curElementAthenaPoint != null) {
								curElementAthenaPoint.SetPointByXY ((float)element.x, (float)element.y);
							}
						}	
					}
				}

				Vector2 toVecs = new Vector2 (endV3.x, endV3.y);
				AthenaPoint judgePointToPointPoint = null;
                float overlapDifference = PlatformDefaultValue.overlapDifference;
                // Outside a drag the match radius for landing on another point is widened to 9.8
                // from the platform default.
                if (!isDragPoing) {
                    overlapDifference = 9.8f;
                }
                if (DORBERIX.DrawRoom.JudgePointToPoint(toVecs,currentPoint.GUID,out judgePointToPointPoint, overlapDifference)){
					if (judgePointToPointPoint != null) {
						// Runs backwards because walls are removed inside the loop; a removal at
						// index i leaves the lower indices still to visit unchanged.
						for (int i = DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Count - 1; i >= 0; i--) {
							AthenaWall element = DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls [i];
							if (element != null && element.StartingPointData != null && element.EndingPointData != null) {
								if (element.StartingPoint == judgePointToPointPoint.GUID) {
									element.setStartAndEndPoint (currentPoint, element.EndingPointData);
								}
								if (element.EndingPoint == judgePointToPointPoint.GUID) {
									element.setStartAndEndPoint (element.StartingPointData, currentPoint);
								}
								if (element.StartingPoint == element.EndingPoint) {
									DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Remove (element);
								}
							}
						}
						DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points.Remove (judgePointToPointPoint);
					}
				} else {
					Vector2 pointToWallV2 = Vector2.zero;
					// During a drag the raw target is kept; otherwise JudgePointToWall writes the
					// position to use relative to nearby walls.
					if (isDragPoing) {
						pointToWallV2 = endV3;
					} else {
						DORBERIX.FromPointToDo.JudgePointToWall (toVecs, currentPoint.GUID, out pointToWallV2);
					}
					currentPoint.SetPointByXY (pointToWallV2.x, pointToWallV2.y);
					if (ShareMethods.curDeviceType == MyDeviceType.MacOrigin 
                        || ShareMethods.curDeviceType == MyDeviceType.Android 
                        || DrawRoomScript.drawRoomScript.isDrawRoom) {			//只有移动设备 或 桌面设备专属模式时，才有
						DrawHouseImage.current.RefreshPoints (new Vector3(pointToWallV2.x,0,pointToWallV2.y));
					}
					DORBERIX.DrawRect.WallToWall (DORBERIX.DrawRect.GetPointRelationWalls (currentPoint));
				}
				DORBERIX.DrawRect.ClearOnePoint ();
			}
		}
	}
}
