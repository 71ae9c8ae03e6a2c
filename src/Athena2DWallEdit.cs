/*
 * Resizes walls in the 2D floor plan from a typed length and works out which walls around a chosen
 * wall may be resized. Both setWallSize overloads turn the old and new sizes into a move distance.
 * When they move a free wall end, they save an undo snapshot and pass the new position through
 * Athena2DPointEdit (SetCurAthenaPoint, MarkDragV3, then renderPoint) before rebuilding room data
 * and wall visuals. The first overload can instead drag the clicked wall along a neighbour.
 * getCanBeModifiyWalls collects candidate walls, and on MacOrigin and Android sortPoints orders
 * them and sets the wall and point locks that the first overload reads.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class Athena2DWallEdit : MonoBehaviour {
	/// <summary>
	/// Handles a size entered for changeSizeWall while clickWall is selected. If the two are the
	/// same wall, its free end moves. If changeSizeWall has an unlocked free end, that end moves.
	/// Without user control nothing moves. Otherwise the clicked wall is dragged along
	/// changeSizeWall. Every path past the null check ends by refreshing the wall selection.
	/// </summary>
	public void setWallSize(int size,AthenaWall clickWall, AthenaWall changeSizeWall,int oldSizeNum){
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("setWallSize A start ");
        if (clickWall == null || changeSizeWall == null
            || changeSizeWall.StartingPointData == null || changeSizeWall.EndingPointData == null
            || clickWall.StartingPointData == null || clickWall.EndingPointData == null) {
            return;
        }
        WallCenterLineDrawScript.current.saveRelationAthenaWalls();
        // The int difference is taken first, then divided as a float: oldSizeNum 3000 and size
        // 2500 give 50, so the point moves 50 toward the wall's other end and shortens it; size
        // 3500 gives -50, which moves the point 50 away and lengthens the wall; a difference of 5
        // gives 0.5.
        float newSize = (float)(oldSizeNum - size)/10;
		// These ids hold the endpoints as they were before the edit; renderPoint can reassign a
		// wall's endpoints when points merge, and the selection at the end uses these saved
		// values.
		string tempChangeWallId = changeSizeWall.GUID;
		string tempChangeWallStartPointId = changeSizeWall.StartingPoint;
		string tempChangeWallEndPoingId = changeSizeWall.EndingPoint;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setWallSize A 11111 ");
        Vector2 tempUseToDragWallNewCenterV2 = Vector2.zero;
		Vector2 tempUsePointMoveToNewPoint = Vector2.zero;
		string tempClickWallId = clickWall.GUID;
		string tempClickWallStartPointId = clickWall.StartingPoint;
		string tempClickWallEndPoingId = clickWall.EndingPoint;
		if (clickWall.GUID == changeSizeWall.GUID) {	//点中墙不会改变大小
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setWallSize A 22222 ");
            // save to undo redo array
            string undoJson = DrawHouseV2SenseController.Instance.AthenaJsonStr;
            // The snapshot is taken before any point moves, so undo returns to the pre-resize
            // layout.
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.drawHouseV2InsertUndoAndRedo(UndoOrRedoType.MovePoint, null, null, undoJson, null);

            // The ending point is moved if it carries only this wall; otherwise the starting point
            // is moved, without checking how many walls it carries.
            if (clickWall.EndingPointData.getRelationWalls(false).Count == 1) {		//判断移动哪个点
				// Vector2.MoveTowards never passes the target, so a positive distance larger than
				// the wall's length puts this end on the other end, giving a zero-length wall
				// rather than a reversed one.
				tempUsePointMoveToNewPoint = Vector2.MoveTowards (clickWall.EndingPointData.toVector2(), clickWall.StartingPointData.toVector2(), newSize);
				clickWall.EndingPointData.SetPointByXY (tempUsePointMoveToNewPoint.x, tempUsePointMoveToNewPoint.y);
				DragPoingOrWall.current.athena2DPointEdit.SetCurAthenaPoint (clickWall.EndingPointData.GUID);
            } else {
				tempUsePointMoveToNewPoint = Vector2.MoveTowards (clickWall.StartingPointData.toVector2(), clickWall.EndingPointData.toVector2(), newSize);
				clickWall.StartingPointData.SetPointByXY (tempUsePointMoveToNewPoint.x, tempUsePointMoveToNewPoint.y);
				DragPoingOrWall.current.athena2DPointEdit.SetCurAthenaPoint (clickWall.StartingPointData.GUID);
			}
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setWallSize A 33333 ");
            // renderPoint(false) uses the wider 9.8 match radius, so the moved end can merge into
            // a nearby point or be placed relative to walls.
            DragPoingOrWall.current.athena2DPointEdit.MarkDragV3(tempUsePointMoveToNewPoint.x,tempUsePointMoveToNewPoint.y);
			DragPoingOrWall.current.athena2DPointEdit.renderPoint(false);
            // Room DTOs are rebuilt from the edited layout before the old objects are deleted and
            // every wall is reloaded from the current wall list.
            DrawHouseV2SenseController.Instance.CreateRoomDtoByAthenaRoom(true);
            DrawHouseV2SenseController.Instance.DeleteObj();
            DrawHouseImage.current.ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList);
            ShareMethods.showOrHidden2DRoomPoint(false);
            // In room-drawing mode the last drawn point is re-highlighted and the suggested
            // closing path is recomputed from it.
            if (DrawRoomScript.drawRoomScript.isDrawRoom && DORBERIX.DrawRoom.lastPoint != null) {
                GameObject obj = ShareMethods.GetPointGObj(DORBERIX.DrawRoom.lastPoint);
                DrawHouseImage.current.setPointSelectedStatus(obj, true);

                RoomPointDto tempPoint = ShareMethods.GetPointDataByGUID(DORBERIX.DrawRoom.lastPoint.GUID);
                RoomPointDto tempOtherPoint = null;
                if (clickWall.EndingPoint == tempPoint.gUID) {
                    tempOtherPoint = ShareMethods.GetPointDataByGUID(clickWall.StartingPoint);
                } else {
                    tempOtherPoint = ShareMethods.GetPointDataByGUID(clickWall.EndingPoint);
                }
                DrawHouseImage.current.RefreshSuggestionClosingPath(tempPoint);
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setWallSize A 44444 ");
                List<RoomWallDto> tempMayNeedReloadSize =  ShareMethods.GetPointAllRelationWalls(tempPoint);
                if (tempMayNeedReloadSize.Count == 1) {	//选中, 之前是没有选中过
                    string tempNeedReloadSizeWallguid = tempMayNeedReloadSize[0].gUID;
                    // Opens size editing on the single wall at that point unless it is already the
                    // chosen wall; in that case only the chosen wall's state is reapplied.
                    if (DrawRoomScript.drawRoomScript.currentChooseWall == null  ||  DrawRoomScript.drawRoomScript.currentChooseWall.name != tempNeedReloadSizeWallguid) {
                        DrawHouseImage.current.setWallSizeSelectCreateWall(tempNeedReloadSizeWallguid);
                    } else if (DrawRoomScript.drawRoomScript.currentChooseWall != null) {
                        DrawRoomScript.drawRoomScript.ChooseWallSetState(DrawRoomScript.drawRoomScript.currentChooseWall);
                    }
                }
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setWallSize A 55555 ");
            }
		}else if(changeSizeWall.StartingPointData.getRelationWalls(false).Count == 1 && changeSizeWall.StartingPointData.changePointLock != ChangeWallLockType.Lock
                || changeSizeWall.EndingPointData.getRelationWalls(false).Count == 1 && changeSizeWall.EndingPointData.changePointLock != ChangeWallLockType.Lock) {	//只能改变被点击的墙
            // && binds tighter than ||, so this branch runs when the start is free and not locked,
            // or the end is free and not locked; the locks come from sortPoints.
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setWallSize A 66666 ");
            string undoJson = DrawHouseV2SenseController.Instance.AthenaJsonStr;
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.drawHouseV2InsertUndoAndRedo(UndoOrRedoType.MovePoint, null, null, undoJson, null);

            // Only the ending point's wall count is checked here. If the end is free it moves even
            // when the branch was entered through an unlocked free start.
            if (changeSizeWall.EndingPointData.getRelationWalls(false).Count == 1) {
                tempUsePointMoveToNewPoint = Vector2.MoveTowards (changeSizeWall.EndingPointData.toVector2(), changeSizeWall.StartingPointData.toVector2(), newSize);
                changeSizeWall.EndingPointData.SetPointByXY (tempUsePointMoveToNewPoint.x, tempUsePointMoveToNewPoint.y);
                DragPoingOrWall.current.athena2DPointEdit.SetCurAthenaPoint (changeSizeWall.EndingPointData.GUID);
            } else {
                tempUsePointMoveToNewPoint = Vector2.MoveTowards (changeSizeWall.StartingPointData.toVector2(), changeSizeWall.EndingPointData.toVector2(), newSize);
                changeSizeWall.StartingPointData.SetPointByXY (tempUsePointMoveToNewPoint.x, tempUsePointMoveToNewPoint.y);
                DragPoingOrWall.current.athena2DPointEdit.SetCurAthenaPoint (changeSizeWall.StartingPointData.GUID);
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setWallSize A 77777 ");
            DragPoingOrWall.current.athena2DPointEdit.MarkDragV3(tempUsePointMoveToNewPoint.x,tempUsePointMoveToNewPoint.y);
            DragPoingOrWall.current.athena2DPointEdit.renderPoint(false);
            DrawHouseV2SenseController.Instance.CreateRoomDtoByAthenaRoom(true);
            DrawHouseV2SenseController.Instance.DeleteObj();
            DrawHouseImage.current.ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList);

            ShareMethods.showOrHidden2DRoomPoint(false);
            if (DrawRoomScript.drawRoomScript.isDrawRoom && DORBERIX.DrawRoom.lastPoint != null) {
                GameObject obj = ShareMethods.GetPointGObj(DORBERIX.DrawRoom.lastPoint);
                DrawHouseImage.current.setPointSelectedStatus(obj, true);

                RoomPointDto tempPoint = ShareMethods.GetPointDataByGUID(DORBERIX.DrawRoom.lastPoint.GUID);
                RoomPointDto tempOtherPoint = null;
                if (changeSizeWall.EndingPoint == tempPoint.gUID) {
                    tempOtherPoint = ShareMethods.GetPointDataByGUID(changeSizeWall.StartingPoint);
                } else {
                    tempOtherPoint = ShareMethods.GetPointDataByGUID(changeSizeWall.EndingPoint);
                }
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setWallSize A 88888 ");
                DrawHouseImage.current.RefreshSuggestionClosingPath(tempPoint);
                List<RoomWallDto> tempMayNeedReloadSize =  ShareMethods.GetPointAllRelationWalls(tempPoint);
                if (tempMayNeedReloadSize.Count == 1) {	//选中, 之前是没有选中过
                    string tempNeedReloadSizeWallguid = tempMayNeedReloadSize[0].gUID;
                    // Unlike the same-wall branch, an already chosen wall is not refreshed here.
                    if (DrawRoomScript.drawRoomScript.currentChooseWall == null  ||  DrawRoomScript.drawRoomScript.currentChooseWall.name != tempNeedReloadSizeWallguid) {
                        DrawHouseImage.current.setWallSizeSelectCreateWall(tempNeedReloadSizeWallguid);
                    }
                }
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setWallSize A 99999 ");
            }
        } else if (!DrawRoomScript.drawRoomScript.IsUserCntrol) {
            // Without user control the wall is not moved and no drag is started; the chosen wall
            // is still cleared and the selection below refreshed.
            DrawRoomScript.drawRoomScript.clearCurChooseWall ();
        } else {
            // Both walls share a corner and neither free-end case applied, so the clicked wall is
            // translated so that the shared corner slides along changeSizeWall.
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setWallSize A 00000 ");
            // If changeSizeWall's start matches either end of the clicked wall, the start is the
            // shared corner; any other case is treated as sharing the end.
            if (changeSizeWall.StartingPoint == clickWall.StartingPoint ||changeSizeWall.StartingPoint == clickWall.EndingPoint) {
				//两个墙，不等于一堵墙， 改变墙时， tempEndWallStartPoingId.pointId 不属于被点击的那堵墙, 因此不会动
				tempUseToDragWallNewCenterV2 = changeSizeWall.StartingPointData.toVector2();
				
				// The shared corner's new position is reached by moving it along changeSizeWall by
				// newSize; a positive value moves it toward changeSizeWall's far end.
				tempUsePointMoveToNewPoint = Vector2.MoveTowards (changeSizeWall.StartingPointData.toVector2(), changeSizeWall.EndingPointData.toVector2(), newSize);
			} else {
				tempUseToDragWallNewCenterV2 = changeSizeWall.EndingPointData.toVector2();
				
				tempUsePointMoveToNewPoint = Vector2.MoveTowards (changeSizeWall.EndingPointData.toVector2(), changeSizeWall.StartingPointData.toVector2(), newSize);
			}

			RoomWallDto tempWallData = ShareMethods.GetWallDataByGUID (clickWall.GUID);
			GameObject tempDragWall = ShareMethods.GetWallGObj (tempWallData);
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setWallSize A 00000 AAAAA");
            // Starts a drag of the clicked wall's object anchored at the shared corner's current
            // position; DragEndWall below closes it.
            DragPoingOrWall.current.OnDragBeing (tempDragWall, tempUseToDragWallNewCenterV2, true);
			DragPoingOrWall.current.athena2DFingerScript.beginDragUIPoint = tempUseToDragWallNewCenterV2;
			DragPoingOrWall.current.isDrag = true;

			Vector2 tempDragNeedToMoveTo1Point = Vector2.zero;
			Vector2 tempDragNeedToMoveTo2Point = Vector2.zero;
			// The two positions written by Intersect become the clicked wall's new ends in
			// MoveWall_Athena.
			DragPoingOrWall.current.athena2DFingerScript.Intersect (tempUsePointMoveToNewPoint.x, tempUsePointMoveToNewPoint.y, out tempDragNeedToMoveTo1Point, out tempDragNeedToMoveTo2Point);
			RoomPointDto tempWallBeginRoomPointDto = null;
			RoomPointDto tempWallEndRoomPointDto = null;
			ShareMethods.GetWallBeginAndEndPoint (tempWallData, out tempWallBeginRoomPointDto, out tempWallEndRoomPointDto);
			
			if (tempWallBeginRoomPointDto != null && tempWallEndRoomPointDto != null) {
                DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint (tempDragNeedToMoveTo1Point, tempDragNeedToMoveTo2Point);
                DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint (tempWallBeginRoomPointDto.MyV2 (), tempWallEndRoomPointDto.MyV2 ());
				DrawRoomScript.drawRoomScript.MoveWall_Athena (tempDragWall, tempDragNeedToMoveTo1Point, tempDragNeedToMoveTo2Point);
                // After the move the wall object's local position is reset to the origin at the
                // platform's wall depth.
                tempDragWall.transform.localPosition = new Vector3 (0, 0, PlatformDefaultValue.wallZNum);
			}
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setWallSize A 00000 BBBBB");
            DragPoingOrWall.current.DragEndWall(true, false);
			DrawRoomScript.drawRoomScript.clearCurChooseWall ();
		}
        // Outside room-drawing mode the saved ids are passed to selectClickWall. On MacOrigin and
        // Android the changed wall's ids come first; elsewhere the clicked wall's ids come first.
        if (!DrawRoomScript.drawRoomScript.isDrawRoom) {
			if (ShareMethods.curDeviceType == MyDeviceType.MacOrigin 
                || ShareMethods.curDeviceType == MyDeviceType.Android) {
				WallCenterLineDrawScript.current.selectClickWall (tempChangeWallId, tempChangeWallStartPointId, tempChangeWallEndPoingId, tempClickWallId, tempClickWallStartPointId, tempClickWallEndPoingId);
			} else {
				WallCenterLineDrawScript.current.selectClickWall (tempClickWallId, tempClickWallStartPointId, tempClickWallEndPoingId, tempChangeWallId, tempChangeWallStartPointId, tempChangeWallEndPoingId);
			}
		}else{
			// In room-drawing mode the clicked wall's object becomes the tapped object, provided
			// its DTO still exists after the rebuild.
			RoomWallDto tempWallData = ShareMethods.GetWallDataByGUID (tempClickWallId);
			if (tempWallData != null) {
				GameObject tempDragWall = ShareMethods.GetWallGObj (tempWallData);
				DrawRoomScript.drawRoomScript.ontapGObj = tempDragWall;
			}

		}
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setWallSize A end");
    }
	/// <summary>
	/// Resizes changeSizeWall by moving the end that clickPoint names, toward or away from the
	/// wall's other end, using the same distance rule as the wall overload. The undo snapshot is
	/// saved before anything moves.
	/// </summary>
	public void setWallSize(int size,AthenaPoint clickPoint, AthenaWall changeSizeWall, int oldSizeNum){
		WallCenterLineDrawScript.current.saveRelationAthenaWalls();
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("setWallSize B Start");
		float newSize = (float)(oldSizeNum - size) / 10;
		string tempChangeWallId = changeSizeWall.GUID;
		string tempChangeWallStartPointId = changeSizeWall.StartingPoint;
		string tempChangeWallEndPoingId = changeSizeWall.EndingPoint;
		Vector2 tempUseToDragWallNewCenterV2 = Vector2.zero;
		Vector2 tempUsePointMoveToNewPoint = Vector2.zero;

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setWallSize B 11111");
        // save to undo redo array
        string undoJson = DrawHouseV2SenseController.Instance.AthenaJsonStr;
        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.drawHouseV2InsertUndoAndRedo(UndoOrRedoType.MovePoint, null, null, undoJson, null);

        // If clickPoint matches neither end, no point is moved and the target stays at the zero
        // vector set above.
        if (tempChangeWallStartPointId == clickPoint.GUID) { //起点
			tempUsePointMoveToNewPoint = Vector2.MoveTowards (changeSizeWall.StartingPointData.toVector2(), changeSizeWall.EndingPointData.toVector2(), newSize);
			changeSizeWall.StartingPointData.SetPointByXY (tempUsePointMoveToNewPoint.x, tempUsePointMoveToNewPoint.y);
			DragPoingOrWall.current.athena2DPointEdit.SetCurAthenaPoint (changeSizeWall.StartingPointData.GUID);
		} else if (tempChangeWallEndPoingId == clickPoint.GUID) {//结束点
			tempUsePointMoveToNewPoint = Vector2.MoveTowards (changeSizeWall.EndingPointData.toVector2(), changeSizeWall.StartingPointData.toVector2(), newSize);
			changeSizeWall.EndingPointData.SetPointByXY (tempUsePointMoveToNewPoint.x, tempUsePointMoveToNewPoint.y);
			DragPoingOrWall.current.athena2DPointEdit.SetCurAthenaPoint (changeSizeWall.EndingPointData.GUID);
		}
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setWallSize B 22222");
        DragPoingOrWall.current.athena2DPointEdit.MarkDragV3(tempUsePointMoveToNewPoint.x,tempUsePointMoveToNewPoint.y);
		// As in the wall overload, the end is routed through renderPoint(false), so it can merge
		// into a nearby point or be placed relative to walls.
		DragPoingOrWall.current.athena2DPointEdit.renderPoint(false);
        DrawHouseV2SenseController.Instance.CreateRoomDtoByAthenaRoom(true);
        DrawHouseV2SenseController.Instance.DeleteObj();
        DrawHouseImage.current.ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList);
            ShareMethods.showOrHidden2DRoomPoint(false);
        if (DrawRoomScript.drawRoomScript.isDrawRoom && DORBERIX.DrawRoom.lastPoint != null) {
            GameObject obj = ShareMethods.GetPointGObj(DORBERIX.DrawRoom.lastPoint);
            DrawHouseImage.current.setPointSelectedStatus(obj, true);

            RoomPointDto tempPoint = ShareMethods.GetPointDataByGUID(DORBERIX.DrawRoom.lastPoint.GUID);
            RoomPointDto tempOtherPoint = null;
            if (tempChangeWallStartPointId == clickPoint.GUID) {
                tempOtherPoint = ShareMethods.GetPointDataByGUID(changeSizeWall.EndingPoint);
            } else if (tempChangeWallEndPoingId == clickPoint.GUID) {
                tempOtherPoint = ShareMethods.GetPointDataByGUID(changeSizeWall.StartingPoint);
            }
            DrawHouseImage.current.RefreshSuggestionClosingPath(tempPoint);
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setWallSize B 33333");
            List<RoomWallDto> tempMayNeedReloadSize =  ShareMethods.GetPointAllRelationWalls(tempPoint);
            if (tempMayNeedReloadSize.Count == 1) {	//选中, 之前是没有选中过
                string tempNeedReloadSizeWallguid = tempMayNeedReloadSize[0].gUID;
                if (DrawRoomScript.drawRoomScript.currentChooseWall == null  ||  DrawRoomScript.drawRoomScript.currentChooseWall.name != tempNeedReloadSizeWallguid) {
                    DrawHouseImage.current.setWallSizeSelectCreateWall(tempNeedReloadSizeWallguid);
                } else if (DrawRoomScript.drawRoomScript.currentChooseWall != null) {
                    DrawRoomScript.drawRoomScript.ChooseWallSetState(DrawRoomScript.drawRoomScript.currentChooseWall);
                }
            }
		}
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setWallSize B 44444");
        // Outside room-drawing mode the selection is always refreshed; in room-drawing mode it is
        // refreshed only on MacOrigin and Android.
        if (!DrawRoomScript.drawRoomScript.isDrawRoom) {
			WallCenterLineDrawScript.current.selectClickWall (clickPoint, changeSizeWall);
		} else {
			if (ShareMethods.curDeviceType == MyDeviceType.MacOrigin 
                || ShareMethods.curDeviceType == MyDeviceType.Android) {
				WallCenterLineDrawScript.current.selectClickWall (clickPoint, changeSizeWall);
			}
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("setWallSize B end");
    }
	/// <summary>
	/// Builds the list of walls a size edit may act on. It includes curWall when either end carries
	/// only that wall, plus each neighbouring wall that forms a real corner with curWall. It also
	/// stores a centre point on every returned wall, and on MacOrigin and Android it sorts the list
	/// and sets locks through sortPoints.
	/// </summary>
	public List<AthenaWall> getCanBeModifiyWalls(AthenaWall curWall){
		List<AthenaWall> walls = new List<AthenaWall> ();
		// Returns an empty list for a missing wall or a missing endpoint.
		if (curWall == null || curWall.StartingPointData == null || curWall.EndingPointData == null) {
			return walls;
		}
		// Moves half of GetWallDis from the start toward the end; sortPoints reads this stored
		// point.
		curWall.centerPoint = Vector2.MoveTowards (curWall.StartingPointData.toVector2(), curWall.EndingPointData.toVector2(), (float)curWall.GetWallDis () / 2);

		List<AthenaWall> startPointRelationWalls = curWall.StartingPointData.getRelationWalls (false);
		List<AthenaWall> endPointRelationWalls = curWall.EndingPointData.getRelationWalls (false);
		if (startPointRelationWalls.Count == 1 || endPointRelationWalls.Count == 1) {
			walls.Add (curWall);
		}
		foreach (AthenaWall element in startPointRelationWalls) {
			if (element != null && element.GUID != curWall.GUID) {
				AthenaPoint startPoint = element.StartingPointData;
				AthenaPoint endPoint = element.EndingPointData;
				if (startPoint != null && endPoint != null) {
					// The three points are curWall's far end and both ends of the neighbour. A
					// neighbour that lies in line with them, or whose GetThreePointAngel result is
					// below 3, is left out.
					bool inLine = DrawRoomScript.drawRoomScript.shareMathD.ThreePointInLine (curWall.EndingPointData.toVector2(), startPoint.toVector2(), endPoint.toVector2());
					float curThreePoingAngel = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel (curWall.EndingPointData.toVector2(), startPoint.toVector2(), endPoint.toVector2());
					if (!inLine && curThreePoingAngel >= 3) {
						// The Lock set here is written on the shared wall object and stays there
						// unless sortPoints overwrites it.
						element.changeWallLock = ChangeWallLockType.Lock;
						element.centerPoint = Vector2.MoveTowards (element.StartingPointData.toVector2(),element.EndingPointData.toVector2(), (float)element.GetWallDis () / 2);
						walls.Add (element);
					}
				}
			}
		}
		foreach (AthenaWall element in endPointRelationWalls) {
			if (element != null && element.GUID != curWall.GUID) {
				AthenaPoint startPoint = element.StartingPointData;
				AthenaPoint endPoint = element.EndingPointData;
				if (startPoint != null && endPoint != null) {
					bool inLine = DrawRoomScript.drawRoomScript.shareMathD.ThreePointInLine (curWall.StartingPointData.toVector2(), startPoint.toVector2(), endPoint.toVector2());
					float curThreePoingAngel = DrawRoomScript.drawRoomScript.shareMathD.GetThreePointAngel (curWall.StartingPointData.toVector2(), startPoint.toVector2(), endPoint.toVector2());
					if (!inLine && curThreePoingAngel >= 3) {
						element.changeWallLock = ChangeWallLockType.Lock;
						element.centerPoint = Vector2.MoveTowards (element.StartingPointData.toVector2(), element.EndingPointData.toVector2(), (float)element.GetWallDis () / 2);
						walls.Add (element);
					}
				}
			}
		}
        if (ShareMethods.curDeviceType == MyDeviceType.MacOrigin 
            || ShareMethods.curDeviceType == MyDeviceType.Android) {
			sortPoints (walls, curWall);
		}
		return walls;
	}
	/// <summary>
	/// Orders the candidate walls by their centre points and sets lock flags on the walls and their
	/// endpoints. The first entry ends up Unlock, and curWall passes its own wall lock to its free
	/// endpoint.
	/// </summary>
	private void sortPoints(List<AthenaWall> modifyWalls,AthenaWall curWall){
		if (modifyWalls.Count > 2) {
			// The clockwise order is copied in reverse into reModifyWalls.
			ClockwiseSortPoints (modifyWalls);
			List<AthenaWall> reModifyWalls = new List<AthenaWall> ();
			for (int i = modifyWalls.Count - 1; i >= 0;i--) {
				AthenaWall element = modifyWalls [i];
				reModifyWalls.Add (element);
			}
		
			// Finds the first reversed entry whose centre lies at greater x and smaller y than
			// curWall's centre. Example: with curWall's centre at (100,100) and reversed centres
			// (50,80), (150,60), (120,140), index 1 is found.
			int takeToAddIndex = 0;
			for (int i = 0; i < reModifyWalls.Count; i++) {
				AthenaWall element = reModifyWalls [i];
				if (element.centerPoint.x > curWall.centerPoint.x && element.centerPoint.y < curWall.centerPoint.y) {
					takeToAddIndex = i;
					break;
				}
			}	
			// Moves the entries before that index to the end, so (150,60), (120,140), (50,80)
			// results. When the index is 0, modifyWalls is left in the clockwise order from
			// ClockwiseSortPoints.
			if (takeToAddIndex > 0) {
				List<AthenaWall> tempTakeToWalls = reModifyWalls.Take (takeToAddIndex).ToList ();
				foreach (AthenaWall element in tempTakeToWalls) {
					reModifyWalls.Remove (element);
				}
				foreach (AthenaWall element in tempTakeToWalls) {
					reModifyWalls.Add (element);
				}
				tempTakeToWalls.Clear ();
				modifyWalls.Clear ();
				modifyWalls.AddRange (reModifyWalls);
				reModifyWalls.Clear ();
			}
		} else if(modifyWalls.Count == 2) {	//x值为负数的在后面, 让与x轴平行的墙拿锁
			AthenaWall wall1 = modifyWalls[0];
			AthenaWall wall2 = modifyWalls[1];
			// The wall whose centre has the larger x goes first; with equal x the order is kept.
			// The first wall is then unlocked and the second locked.
			if (wall1.centerPoint.x < wall2.centerPoint.x) {
				modifyWalls.Clear ();
				modifyWalls.Add (wall2);
				modifyWalls.Add (wall1);
			}
			modifyWalls [0].changeWallLock = ChangeWallLockType.Unlock;
			modifyWalls [1].changeWallLock = ChangeWallLockType.Lock;
		}
		// The first entry is always Unlock after this point, whichever branch ran above.
		if (modifyWalls.Count > 0) {
			modifyWalls[0].changeWallLock = ChangeWallLockType.Unlock;
			if (modifyWalls.Count == 1) {
				if (modifyWalls [0].GUID == curWall.GUID) {
					modifyWalls [0].changeWallLock = ChangeWallLockType.Normal;
					if (modifyWalls [0].StartingPointData != null && modifyWalls [0].EndingPointData != null) {
						// A lone curWall becomes Normal, and the endpoint with the larger X is
						// unlocked: start X 500 and end X 100 unlock the start and lock the end.
						// Equal X values lock the start.
						if (modifyWalls [0].StartingPointData.X > modifyWalls [0].EndingPointData.X) {
							modifyWalls [0].StartingPointData.changePointLock = ChangeWallLockType.Unlock;
							modifyWalls [0].EndingPointData.changePointLock = ChangeWallLockType.Lock;
						} else {
							modifyWalls [0].StartingPointData.changePointLock = ChangeWallLockType.Lock;
							modifyWalls [0].EndingPointData.changePointLock = ChangeWallLockType.Unlock;
						}
					}
				}
			} else {
				foreach (AthenaWall element in modifyWalls) {
					if (element.GUID == curWall.GUID) {
						// curWall's lock at this point is Unlock if it is first, Lock if it is
						// second of two, or whatever it held before when it sits later in a longer
						// list. That value moves to its free endpoint, which setWallSize checks
						// before moving a free end.
						if (element.StartingPointData != null && element.StartingPointData.getRelationWalls(false).Count == 1) {
							element.StartingPointData.changePointLock = element.changeWallLock;
							element.changeWallLock = ChangeWallLockType.Normal;
						}else if(element.EndingPointData != null && element.EndingPointData.getRelationWalls(false).Count == 1){
							element.EndingPointData.changePointLock = element.changeWallLock;
							element.StartingPointData.changePointLock = ChangeWallLockType.Normal;
							element.changeWallLock = ChangeWallLockType.Normal;
						}
					} else {
						// Every other wall's endpoints are reset to Normal.
						if (element.StartingPointData != null) {
							element.StartingPointData.changePointLock = ChangeWallLockType.Normal;
						}
						if (element.EndingPointData != null) {
							element.EndingPointData.changePointLock = ChangeWallLockType.Normal;
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// 顺时针排序
	/// </summary>
	private void ClockwiseSortPoints(List<AthenaWall> modifyWalls)
	{
		//计算重心
		Vector2 center;
		// Sums the stored centre points; this is called only with more than two walls, so Count is
		// never zero here.
		double x = 0, y = 0;
		for (int i = 0; i < modifyWalls.Count; i++)
		{
			x += modifyWalls[i].centerPoint.x;
			y += modifyWalls[i].centerPoint.y;
		}
		// The cast applies to x alone, so the division is integer division: centre x values
		// summing to 1003.7 over 3 walls give 1003 / 3 = 334, and a sum of -7.9 gives -7 / 3 = -2.
		center.x = (int)x / modifyWalls.Count;
		center.y = (int)y / modifyWalls.Count;
		//冒泡排序 - 顺时针
		for (int i = 0; i < modifyWalls.Count - 1; i++)
		{
			// Bubble sort: neighbours are swapped whenever PointCmp says the first belongs after
			// the second.
			for (int j = 0; j < modifyWalls.Count - i - 1; j++)
			{
				if (PointCmp(modifyWalls[j].centerPoint, modifyWalls[j + 1].centerPoint, center))
				{
					AthenaWall temp = modifyWalls[j];
					modifyWalls[j] = modifyWalls[j + 1];
					modifyWalls[j + 1] = temp;
				}
			}
		}
	}
	 /// <summary>
	 /// Returns true when a must come after b in the sort around center.
	 /// </summary>
	 private bool PointCmp(Vector2 a, Vector2 b, Vector2 center)
	{
		// The first two checks test the coordinates as given against zero; the cross product below
		// uses offsets from center.
		if (a.x >= 0 && b.x < 0)
			return true;
		if (a.x == 0 && b.x == 0)
			return a.y > b.y;
		// Cross product of a and b relative to center. With center (0,0), a=(3,1) and b=(1,3) it
		// is 3*3-1*1=8, so a stays first; swapped it is -8 and they are exchanged. Convert.ToInt32
		// rounds to the nearest integer, so magnitudes under 0.5 count as 0, and values beyond the
		// int range throw.
		int det = Convert.ToInt32((a.x - center.x) * (b.y - center.y) - (b.x - center.x) * (a.y - center.y));
		if (det < 0)
			return true;
		if (det > 0)
			return false;
		// With a zero cross product, the point farther from center goes after the nearer one.
		double d1 = (a.x - center.x) * (a.x - center.x) + (a.y - center.y) * (a.y - center.y);
		double d2 = (b.x - center.x) * (b.x - center.x) + (b.y - center.y) * (b.y - center.y);
		return d1 > d2;
	}
}
