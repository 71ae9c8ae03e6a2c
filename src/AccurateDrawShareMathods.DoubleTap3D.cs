/*
 * Lets the user double-tap a floor mark, wall mark or beam in the 3D view, drag it, and write the
 * new position back to the drawing engine. The file also highlights and un-highlights a room's
 * walls in the 2D plan. OnDoubleTap3D records the selected object on
 * AccurateDrawCreateGObj.current and builds a drag plane through it (dragV1, dragV2, dragV3) plus
 * a grab offset (mouseOffset). OnDrag3DMarkBegin, onDrag3DMarkUpadte and onDrag3DMarkEnd then
 * reuse those fields, so a double tap must come before a drag. Room highlighting is reset by
 * clearRoomSelectedStatus before setRoomSelectedStatus applies new colours.
 */
using System;
using System.Collections.Generic;
using GaiaDrawingEnginee.Attachment;
using UnityEngine;

public partial class AccurateDrawShareMathods : MonoBehaviour
{
    /// <summary>
    /// Picks the first hit carrying a known 3D tag, makes it the current selection, and prepares
    /// the plane that later drag updates project the finger onto. The ray is built from
    /// Input.mousePosition, while fingerPos is only used for the plane projection.
    /// </summary>
    public void OnDoubleTap3D(Vector2 fingerPos)
	{
        // While the wall-mark edit marker is shown, double taps in 3D are ignored.
        if(showEditWallMark3D){
           return;
        }
		
		// Physics.RaycastAll does not sort hits by distance, so "first" here means the first in
		// the returned array. The loop breaks on the first tagged hit it handles.
		RaycastHit[] hits = Physics.RaycastAll(ShareMethods.DiliScreenPointToRay(Input.mousePosition, GlobalObject.camera3D), 10000f);
		foreach (RaycastHit raycastHit in hits)
		{
			if (raycastHit.transform.CompareTag("3DFloorMarkTag"))
			{
				// For ProviderType 1, the floor mark is only recorded and passed to
				// doubleTapFloorMark. curTapObj and the drag plane are not set in this branch.
				if (ShareMethods.currentProgramData.ProviderType == 1) {
					AccurateDrawCreateGObj.current.curfloorMark = raycastHit.transform.GetComponent<FloorMarkData>().myRoomFloorMark;
				    if (AccurateDrawCreateGObj.current.curfloorMark == null){
					    break;
				    }
				    AccurateDrawRoom.current.doubleTapFloorMark(AccurateDrawCreateGObj.current.curfloorMark);
					break;
				}
				// Clears the previous mark selection before filling in the new one, so a floor
				// mark does not stay selected alongside an older wall mark or beam.
				AccurateDrawCreateGObj.current.clearCurMarkData();
				// The tagged collider sits on a child of the object, so the parent is what gets
				// selected and later moved.
				AccurateDrawCreateGObj.current.curTapObj = raycastHit.transform.parent.gameObject;
				DrawRoomScript.drawRoomScript.ontapGObj = AccurateDrawCreateGObj.current.curTapObj;
				AccurateDrawCreateGObj.current.curfloorMark = raycastHit.transform.GetComponent<FloorMarkData>().myRoomFloorMark;
				dragV1 = AccurateDrawCreateGObj.current.curTapObj.transform.position;
				// The plane passes through the object's position and spans its local right and
				// forward axes, giving the floor plane the mark slides on. The length of 10 only
				// has to be non-zero so the three points are distinct.
				dragV2 = AccurateDrawCreateGObj.current.curTapObj.transform.position + AccurateDrawCreateGObj.current.curTapObj.transform.TransformDirection(Vector3.right * 10f);
				dragV3 = AccurateDrawCreateGObj.current.curTapObj.transform.position + AccurateDrawCreateGObj.current.curTapObj.transform.TransformDirection(Vector3.forward * 10f);
				dragL1 = GlobalObject.camera3D.transform.position;
				// dragL1 and dragL2 form the line from the camera through the finger's screen
				// point, taken at depth 100.
				dragL2 = ShareMethods.DiliScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100f), GlobalObject.camera3D);
				Vector3 planeHit = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(dragL1, dragL2, dragV1, dragV2, dragV3);
				// Stores how far the object's origin is from the point the finger hit on the
				// plane, so a drag keeps that same grab point. For example, an object at (5,0,5)
				// with a plane hit at (4,0,3) gives an offset of (1,0,2). A later plane hit at
				// (6,0,3) then places the object at (7,0,5).
				mouseOffset = AccurateDrawCreateGObj.current.curTapObj.transform.position - planeHit;
				AccurateDrawCreateGObj.current.disolayCur3DFloorMarkRelatedFloor(AccurateDrawCreateGObj.current.curTapObj);
				break;
			}
			if (raycastHit.transform.CompareTag("3DWallMarkTag")) {
				// For ProviderType 1, the wall mark is only stored and the loop ends. No doubleTap
				// call and no drag setup happen here.
				if (ShareMethods.currentProgramData.ProviderType == 1) {
					AccurateDrawCreateGObj.current.curWallMark = raycastHit.transform.GetComponent<WallMarkData>().myWallMark;
					break;
				}
				AccurateDrawCreateGObj.current.clearCurMarkData();
				AccurateDrawCreateGObj.current.curTapObj = raycastHit.transform.parent.gameObject;
				DrawRoomScript.drawRoomScript.ontapGObj = AccurateDrawCreateGObj.current.curTapObj;
				AccurateDrawCreateGObj.current.curWallMark = raycastHit.transform.GetComponent<WallMarkData>().myWallMark;
				dragV1 = AccurateDrawCreateGObj.current.curTapObj.transform.position;
				dragV2 = AccurateDrawCreateGObj.current.curTapObj.transform.position + AccurateDrawCreateGObj.current.curTapObj.transform.TransformDirection(Vector3.right * 10f);
				// Wall marks use the local right and up axes, so dragging moves them within the
				// wall's vertical plane rather than across the floor.
				dragV3 = AccurateDrawCreateGObj.current.curTapObj.transform.position + AccurateDrawCreateGObj.current.curTapObj.transform.TransformDirection(Vector3.up * 10f);
				dragL1 = GlobalObject.camera3D.transform.position;
				dragL2 = ShareMethods.DiliScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100f), GlobalObject.camera3D);
				Vector3 planeHit = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(dragL1, dragL2, dragV1, dragV2, dragV3);
				mouseOffset = AccurateDrawCreateGObj.current.curTapObj.transform.position - planeHit;
				// Wall columns and flues skip the related-wall display. Every other wall mark type
				// gets it.
				if (AccurateDrawCreateGObj.current.curWallMark.WallMarkType != GaiaDrawingEnginee.Attachment.WallMarkType.WallColumn && AccurateDrawCreateGObj.current.curWallMark.WallMarkType != GaiaDrawingEnginee.Attachment.WallMarkType.Flue)
				{
					AccurateDrawCreateGObj.current.displayCur3DWallMarkRelatedWall(AccurateDrawCreateGObj.current.curTapObj);
				}
				if (AccurateDrawCreateGObj.current.curWallMark == null){
					break;
				}
				// Reached only after the drag setup above, so the wall mark is both draggable and
				// passed to doubleTapWallMark.
				AccurateDrawRoom.current.doubleTapWallMark(AccurateDrawCreateGObj.current.curWallMark);
				break;
			}
			if (raycastHit.transform.CompareTag("3DBeamTag")) {
				if (ShareMethods.currentProgramData.ProviderType == 1) {
					AccurateDrawCreateGObj.current.curBeam = raycastHit.transform.GetComponent<BeamData>().myBeam;
				    if (AccurateDrawCreateGObj.current.curBeam == null){
					    break;
				    }
				    AccurateDrawRoom.current.doubleTapBeam(AccurateDrawCreateGObj.current.curBeam);
					break;
				}
				AccurateDrawCreateGObj.current.clearCurMarkData();
				AccurateDrawCreateGObj.current.curTapObj = raycastHit.transform.parent.gameObject;
				DrawRoomScript.drawRoomScript.ontapGObj = AccurateDrawCreateGObj.current.curTapObj;
				AccurateDrawCreateGObj.current.curBeam = raycastHit.transform.GetComponent<BeamData>().myBeam;
				dragV1 = AccurateDrawCreateGObj.current.curTapObj.transform.position;
				dragV2 = AccurateDrawCreateGObj.current.curTapObj.transform.position + AccurateDrawCreateGObj.current.curTapObj.transform.TransformDirection(Vector3.right * 10f);
				// Beams use a plane spanned by their local right and forward axes, the same way
				// floor marks do.
				dragV3 = AccurateDrawCreateGObj.current.curTapObj.transform.position + AccurateDrawCreateGObj.current.curTapObj.transform.TransformDirection(Vector3.forward * 10f);
				dragL1 = GlobalObject.camera3D.transform.position;
				dragL2 = ShareMethods.DiliScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100f), GlobalObject.camera3D);
				Vector3 planeHit = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(dragL1, dragL2, dragV1, dragV2, dragV3);
				mouseOffset = AccurateDrawCreateGObj.current.curTapObj.transform.position - planeHit;
				AccurateDrawCreateGObj.current.disolayCur3DBeamRelatedCeil(AccurateDrawCreateGObj.current.curTapObj);
				break;
			}
			if (raycastHit.transform.CompareTag("3DDefaultDoorTag")) {
				if (ShareMethods.currentProgramData.ProviderType == 1) {
				    // The 2D object is looked up by the part of the 3D parent's name before the
				    // first underscore.
				    GameObject go = ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, raycastHit.transform.parent.name.Split('_')[0]);
				    if (go != null && go.GetComponent<DoubleFaceAttachmentData>() != null) {
					    DoubleFaceAttachment curDoubleFaceAttachment = go.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
				    }
				}
				break;
			}
			if (raycastHit.transform.CompareTag("3DDefaultWinTag")) {
				if (ShareMethods.currentProgramData.ProviderType == 1) {
				    GameObject go = ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, raycastHit.transform.parent.name.Split('_')[0]);
				    if (go != null && go.GetComponent<DoubleFaceAttachmentData>() != null) {
					    DoubleFaceAttachment curDoubleFaceAttachment = go.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
				    }
				}
				break;
			}
			if (raycastHit.transform.CompareTag("3DDefaultYaKouTag")) {
				if (ShareMethods.currentProgramData.ProviderType == 1) {
				    GameObject go = ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, raycastHit.transform.parent.name.Split('_')[0]);
				    if (go != null && go.GetComponent<DoubleFaceAttachmentData>() != null) {
					    DoubleFaceAttachment curDoubleFaceAttachment = go.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
				    }
				}
				break;
			}
			// A hit with none of the handled tags clears the current mark data, and the loop moves
			// on to the next hit.
			AccurateDrawCreateGObj.current.clearCurMarkData();
		}
    }

	/// <summary>
	/// Starts a drag only if the finger is over the object selected by the last double tap. It also
	/// turns off camera orbiting so the same gesture does not rotate the view.
	/// </summary>
	public void OnDrag3DMarkBegin(Vector2 fingerPos)
	{
		if (AccurateDrawCreateGObj.current.curTapObj != null)
		{
			RaycastHit[] hits = Physics.RaycastAll(ShareMethods.DiliScreenPointToRay(Input.mousePosition, GlobalObject.camera3D), 10000f);
			for (int i = 0; i < hits.Length; i++)
			{
				RaycastHit raycastHit = hits[i];
				// Matches by the collider parent's name against curTapObj's name, so any child
				// collider of the selected object can start the drag.
				if (raycastHit.collider.transform.parent != null && raycastHit.collider.transform.parent.name == AccurateDrawCreateGObj.current.curTapObj.name)
				{
					_3DIsBeginDrag = true;
					GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = false;
					GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = false;
					AccurateDrawCreateGObj.current.cur3DDragMarkObj = raycastHit.collider.transform.parent.gameObject;
					// Keeps the local position at drag start. onDrag3DMarkEnd falls back to it
					// when a wall mark ends up off its wall or outside the room height.
					curDrawWallmarkOldV3 = new Vector3(AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition.x, AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition.y, AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition.z);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Moves the dragged object to where the camera-to-finger line meets the plane built at double
	/// tap, then checks the result against the room.
	/// </summary>
	public void onDrag3DMarkUpadte(Vector2 fingerPos)
	{
		// Does nothing unless OnDrag3DMarkBegin found the object. onDrag3DMarkEnd nulls
		// cur3DDragMarkObj, so late updates after a release also stop here.
		if (!_3DIsBeginDrag || !(AccurateDrawCreateGObj.current.cur3DDragMarkObj != null))
		{
			return;
		}
		// The position before this step, used to undo just this one step when it leaves the room.
		Vector3 positionBeforeMove = new Vector3(AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition.x, AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition.y, AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition.z);
		dragL1 = GlobalObject.camera3D.transform.position;
		dragL2 = ShareMethods.DiliScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100f), GlobalObject.camera3D);
		// The plane points dragV1 to dragV3 are the ones from the double tap and are not
		// recomputed while dragging.
		Vector3 newPosition = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(dragL1, dragL2, dragV1, dragV2, dragV3) + mouseOffset;
		AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.position = newPosition;
		// Only one branch runs. The floor mark is checked first, then the wall mark, then the
		// beam.
		if (AccurateDrawCreateGObj.current.curfloorMark != null)
		{
			// Local positions are multiplied by ShareMethods.exceptNum to get engine coordinates
			// before asking the engine about them.
			Vector3 enginePosition = AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition * ShareMethods.exceptNum;
			GaiaDrawingEnginee.ActionResults.IsPointInRoomResult isPointInRoomResult = AccurateDrawCreateGObj.current.drawingEnginee.IsPointInRoom(AccurateDrawCreateGObj.current.curfloorMark.Room, enginePosition);
			// Steps back only when the engine answers successfully and says the point is outside.
			// A failed query leaves the new position in place.
			if (isPointInRoomResult.IsSuccess && !isPointInRoomResult.IsInRoom)
			{
				AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.transform.localPosition = positionBeforeMove;
			}
			AccurateDrawCreateGObj.current.disolayCur3DFloorMarkRelatedFloor(AccurateDrawCreateGObj.current.cur3DDragMarkObj);
		}
		else if (AccurateDrawCreateGObj.current.curWallMark != null)
		{
			// Wall marks get no room check while dragging. Their range is enforced when the drag
			// ends.
			AccurateDrawCreateGObj.current.displayCur3DWallMarkRelatedWall(AccurateDrawCreateGObj.current.cur3DDragMarkObj);
		}
		else if (AccurateDrawCreateGObj.current.curBeam != null)
		{
			Vector3 enginePosition = AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition * ShareMethods.exceptNum;
			GaiaDrawingEnginee.ActionResults.IsPointInRoomResult isPointInRoomResult = AccurateDrawCreateGObj.current.drawingEnginee.IsPointInRoom(AccurateDrawCreateGObj.current.curBeam.Room, enginePosition);
			if (isPointInRoomResult.IsSuccess && !isPointInRoomResult.IsInRoom)
			{
				AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.transform.localPosition = positionBeforeMove;
			}
			AccurateDrawCreateGObj.current.disolayCur3DBeamRelatedCeil(AccurateDrawCreateGObj.current.cur3DDragMarkObj);
		}
	}

	/// <summary>
	/// Restores camera orbiting and drag recognition, then writes the final position to the engine
	/// for whichever kind of mark is selected.
	/// </summary>
	public void onDrag3DMarkEnd(Vector2 fingerPos)
	{
		_3DIsBeginDrag = false;
		GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = true;
		GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;
		GlobalObject.camera3D.GetComponent<DragRecognizer>().enabled = true;
		if (AccurateDrawCreateGObj.current.cur3DDragMarkObj != null) {
			if (AccurateDrawCreateGObj.current.curfloorMark != null) {
				// The engine result of MoveMark is not checked for floor marks.
				AccurateDrawCreateGObj.current.drawingEnginee.MoveMark(AccurateDrawCreateGObj.current.curfloorMark.Room, AccurateDrawCreateGObj.current.curfloorMark, AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition * ShareMethods.exceptNum);
			} else if (AccurateDrawCreateGObj.current.curWallMark != null) {
				bool isOutOfRange = false;
				RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(AccurateDrawCreateGObj.current.curWallMark.Wall.Room.GUID);
				// A wall mark is out of range if its local height is below zero or above the
				// height returnRoomHeight gives for the wall's room.
				if (AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition.y < 0f || AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition.y > ShareMethods.returnRoomHeight(roomDto))
				{
					isOutOfRange = true;
				}
				if (!isOutOfRange) {
					Vector2 wallStartV2 = new Vector2(AccurateDrawCreateGObj.current.curWallMark.Wall.StartingPoint.X, AccurateDrawCreateGObj.current.curWallMark.Wall.StartingPoint.Z);
					Vector2 wallEndV2 = new Vector2(AccurateDrawCreateGObj.current.curWallMark.Wall.EndingPoint.X, AccurateDrawCreateGObj.current.curWallMark.Wall.EndingPoint.Z);
					// Only the scaled x and z are compared, because the wall is checked as a 2D
					// segment on the floor plan. For example, a mark scaled to (1500, 0) on a wall
					// from (0,0) to (3000,0) passes the check.
					Vector2 markV2 = new Vector3(AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition.x * ShareMethods.exceptNum, AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition.z * ShareMethods.exceptNum);
					if (!DrawRoomScript.drawRoomScript.shareMathD.CheckPointInSegment(wallStartV2, wallEndV2, markV2))
					{
						isOutOfRange = true;
					}
				}
				if (isOutOfRange) {
					// Out-of-range wall marks go back to where they were when the drag began, not
					// to the last valid drag step.
					AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.transform.localPosition = curDrawWallmarkOldV3;
					AccurateDrawCreateGObj.current.displayCur3DWallMarkRelatedWall(AccurateDrawCreateGObj.current.cur3DDragMarkObj);
				}
				// Wall beams always keep their height from drag start and can only slide along the
				// wall.
				if (AccurateDrawCreateGObj.current.curWallMark.WallMarkType == WallMarkType.WallBeam) {
					AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.transform.localPosition = new Vector3(AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition.x, curDrawWallmarkOldV3.y, AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition.z);
					AccurateDrawCreateGObj.current.displayCur3DWallMarkRelatedWall(AccurateDrawCreateGObj.current.cur3DDragMarkObj);
				}
				// Unlike floor marks, the wall mark is moved in getCurRoom(). The wall's room is
				// only cleared through ClearCurrentRoom when the engine reports success.
				if (AccurateDrawCreateGObj.current.drawingEnginee.MoveMark(AccurateDrawCreateGObj.current.getCurRoom(), AccurateDrawCreateGObj.current.curWallMark, AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition * ShareMethods.exceptNum).IsSuccess) {
					AccurateDrawCreateGObj.current.ClearCurrentRoom(AccurateDrawCreateGObj.current.curWallMark.Wall.Room);
				}
			} else if (AccurateDrawCreateGObj.current.curBeam != null) {
				AccurateDrawCreateGObj.current.drawingEnginee.MoveBeam(AccurateDrawCreateGObj.current.curBeam.Room, AccurateDrawCreateGObj.current.curBeam, AccurateDrawCreateGObj.current.cur3DDragMarkObj.transform.localPosition * ShareMethods.exceptNum);
			}
		}
		// Dropping the drag object makes any later onDrag3DMarkUpadte return early until a new
		// begin. curTapObj itself stays selected.
		AccurateDrawCreateGObj.current.cur3DDragMarkObj = null;
	}

	/// <summary>
	/// Highlights the room whose GUID appears anywhere inside roomName, using a substring match,
	/// after resetting any earlier highlight. Only the first matching room in the engine's list is
	/// used.
	/// </summary>
	public void setRoomSelectedStatus(string roomName)
	{
		AccurateDrawCreateGObj.current.clearCurMarkData();
		clearRoomSelectedStatus();
		List<GaiaDrawingEnginee.GaiaRoom> rooms = AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms;
		if (rooms != null && rooms.Count > 0) {
			foreach (GaiaDrawingEnginee.GaiaRoom room in rooms) {
				if (roomName.Contains(room.GUID)) {
					ShareMethods.currentClickRoomGUID = room.GUID;
					foreach (GaiaDrawingEnginee.GaiaWall wall in room.GetWalls()) {
						GameObject wall2DObj = current.get2DWallGObjByName(wall.GUID);
						if (wall2DObj != null) {
							// Selected walls are shown green and drawn at height 8. Their labels
							// are shown at double numScale, placed below the wall at y -5.
							wall2DObj.transform.GetComponent<UITexture>().color = Color.green;
							if (wall2DObj.transform.Find("Sprite_B").gameObject != null) {
								wall2DObj.GetComponent<UITexture>().GetComponent<UIWidget>().height = 8;
							}
							UILabel wallLabel = wall2DObj.GetComponentInChildren<UILabel>();
							if (wallLabel != null) {
								wallLabel.transform.localScale = new Vector3(DrawRoomScript.drawRoomScript.numScale * 2f, DrawRoomScript.drawRoomScript.numScale * 2f, DrawRoomScript.drawRoomScript.numScale * 2f);
								wallLabel.transform.localPosition = new Vector3(wallLabel.transform.localPosition.x, -5f, 0f);
							}
							GameObject wallPoint = get2DWallPoint(wall.StartingPoint.GUID);
							GameObject wallPoint2 = get2DWallPoint(wall.EndingPoint.GUID);
							// Both endpoint objects are assumed to exist for every wall whose 2D
							// object was found.
							wallPoint.GetComponent<UISprite>().color = Color.green;
							wallPoint2.GetComponent<UISprite>().color = Color.green;
							if (wall.isArcWall) {
								// Arc walls are also coloured through their Renderer material,
								// alongside the UITexture colour.
								wall2DObj.GetComponent<Renderer>().material.color = Color.green;
							}
						}
					}
					if (ShareMethods.currentProgramData.ProviderType == 1) {
						List<RoomPointDto> roomPoints = new List<RoomPointDto>();
						RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(room.GUID);
						// Without point data, the break leaves the room loop and no camera move is
						// made. The walls stay highlighted.
						if (roomDto == null || roomDto.PointGUIDList == null || roomDto.PointGUIDList.Count <= 0) {
							break;
						}
						List<string> pointGUIDList = roomDto.PointGUIDList;
						foreach (string guid in pointGUIDList) {
							RoomPointDto pointDto = ShareMethods.GetPointDataByGUID(guid);
							// Points with DeleteStatus 1 are left out of the camera framing.
							if (pointDto != null && pointDto.DeleteStatus != 1) {
								roomPoints.Add(pointDto);
							}
						}
						DrawRoomScript.drawRoomScript.currentRoomChooseNumber = 1;
						// Frames the camera on the room's remaining points. The room-choose
						// counter is set to 1 first.
						DrawRoomScript.drawRoomScript.cHouse3D_Set3DCam.SetCameraTargetPosition(roomPoints, 2800f);
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// Resets the selection fields and returns walls to their normal look. Only the rooms passed in
	/// are reset, or the room tied to the current selection, or every room when neither gives any.
	/// </summary>
	public void clearRoomSelectedStatus(List<GaiaDrawingEnginee.GaiaRoom> rooms = null)
	{
		doubleClickRoom = null;
		ShareMethods.currentClickRoomGUID = "";
		DrawRoomScript.drawRoomScript.ontapGObj = null;
		AccurateDrawCreateGObj.current.curGaiaRoom = null;
		AccurateDrawCreateGObj.current.curDoubleFaceAttachment = null;
		// With no list given, the first source that is set is used, in this order: curGaiaRoom,
		// then the mark or attachment data on curTapObj, then a tapped 2D object tagged "Wall".
		if (rooms == null) {
			rooms = new List<GaiaDrawingEnginee.GaiaRoom>();
			if (AccurateDrawCreateGObj.current.curGaiaRoom != null) {
				rooms.Add(AccurateDrawCreateGObj.current.curGaiaRoom);
			} else if (AccurateDrawCreateGObj.current.curTapObj != null) {
				if (AccurateDrawCreateGObj.current.curTapObj.GetComponent<FloorMarkData>() != null) {
					FloorMarkData floorMarkData = AccurateDrawCreateGObj.current.curTapObj.GetComponent<FloorMarkData>();
					if (floorMarkData.myRoomFloorMark != null) {
						rooms.Add(floorMarkData.myRoomFloorMark.Room);
					}
				} else if (AccurateDrawCreateGObj.current.curTapObj.GetComponent<WallMarkData>() != null) {
					WallMarkData wallMarkData = AccurateDrawCreateGObj.current.curTapObj.GetComponent<WallMarkData>();
					if (wallMarkData.myWallMark != null && wallMarkData.myWallMark.Wall != null) {
						rooms.Add(wallMarkData.myWallMark.Wall.Room);
					}
				} else if (AccurateDrawCreateGObj.current.curTapObj.GetComponent<DoubleFaceAttachmentData>() != null) {
					DoubleFaceAttachmentData attachmentData = AccurateDrawCreateGObj.current.curTapObj.GetComponent<DoubleFaceAttachmentData>();
					if (attachmentData.myDoubleFaceAttachment != null) {
						// A door or window attachment can touch two rooms, through the face wall
						// and the back wall, so both are added.
						if (attachmentData.myDoubleFaceAttachment.faceWall != null) {
							rooms.Add(attachmentData.myDoubleFaceAttachment.faceWall.Room);
						}
						if (attachmentData.myDoubleFaceAttachment.backWall != null) {
							rooms.Add(attachmentData.myDoubleFaceAttachment.backWall.Room);
						}
					}
				}
			} else if (DrawRoomScript.drawRoomScript.ontapGObj != null && DrawRoomScript.drawRoomScript.ontapGObj.CompareTag("Wall")) {
				GaiaDrawingEnginee.GaiaWall gaiaWallByWallGUID = GetGaiaWallByWallGUID(DrawRoomScript.drawRoomScript.ontapGObj.name);
				if (gaiaWallByWallGUID != null) {
					rooms.Add(gaiaWallByWallGUID.Room);
				}
			}
			// When no room could be found, every room in the engine result is reset.
			if (rooms.Count == 0) {
				rooms = AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms;
			}
		}
		if (rooms != null && rooms.Count > 0) {
			foreach (GaiaDrawingEnginee.GaiaRoom room in rooms) {
				foreach (GaiaDrawingEnginee.GaiaWall wall in room.GetWalls()) {
					GameObject wall2DObj = current.get2DWallGObjByName(wall.GUID);
					if (wall2DObj == null) {
						continue;
					}
					// Reverses the selection look from setRoomSelectedStatus: normal label scale
					// at y 10 instead of double scale at y -5.
					wall2DObj.GetComponent<UITexture>().GetComponent<UIWidget>().height = 8;
					UILabel wallLabel = wall2DObj.GetComponentInChildren<UILabel>();
					if (wallLabel != null) {
						wallLabel.transform.localScale = new Vector3(DrawRoomScript.drawRoomScript.numScale, DrawRoomScript.drawRoomScript.numScale, DrawRoomScript.drawRoomScript.numScale);
						wallLabel.transform.localPosition = new Vector3(wallLabel.transform.localPosition.x, 10f, 0f);
					}
					// For ProviderType 1 with basicsProviderType 2, walls always get the default
					// colour. Otherwise, an unset wall in a room that is not closed is shown
					// orange.
					if (ShareMethods.currentProgramData.ProviderType == 1 && ShareMethods.currentProgramData.basicsProviderType == 2) {
						if (wall.isArcWall) {
							wall2DObj.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
						} else {
							wall2DObj.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.defaultWallColor;
						}
					} else if (!wall.isSetted && wall.Room != null && !wall.Room.IsClosed) {
						if (wall.isArcWall) {
							wall2DObj.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaulttWallColor_Orange;
						} else {
							wall2DObj.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.defaulttWallColor_Orange;
						}
					} else if (wall.isArcWall) {
						wall2DObj.GetComponent<Renderer>().material.color = DrawRoomScript.drawRoomScript.defaultWallColor;
					} else {
						wall2DObj.GetComponent<UITexture>().color = DrawRoomScript.drawRoomScript.defaultWallColor;
					}
					List<GaiaDrawingEnginee.Attachment.DoubleFaceAttachment> doubleFaceAttachments = wall.GetDoubleFaceAttachments();
					if (doubleFaceAttachments == null || doubleFaceAttachments.Count <= 0) {
						continue;
					}
					foreach (GaiaDrawingEnginee.Attachment.DoubleFaceAttachment item in doubleFaceAttachments) {
						// Finds the attachment's BeginPoint under its "leftpoint" child and hides
						// it. Under ProviderType 2 it is shown again unless AttachedWallFaceGUID
						// is longer than five characters.
						GameObject beginPointGObj = ShareMethods.GetSubGameObjectBySubName(ShareMethods.GetSubGameObjectBySubName(ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, item.GUID), "leftpoint"), "BeginPoint");
						if (beginPointGObj != null) {
							beginPointGObj.SetActive(false);
							if (ShareMethods.currentProgramData.ProviderType == 2) {
								beginPointGObj.SetActive(true);
								if (item.AttachedWallFaceGUID != null && item.AttachedWallFaceGUID.Length > 5) {
									beginPointGObj.SetActive(false);
								}
							}
						}
					}
				}
			}
		}
		clearSanJiao();
	}

	/// <summary>
	/// Hides both SanJiao prefabs, re-shows the entrance door's begin point, and refreshes the
	/// floor-mark wall display and door marking lines. It runs at the end of every
	/// clearRoomSelectedStatus call.
	/// </summary>
	private void clearSanJiao()
	{
		AccurateDrawCreateGObj.current.LeftSanJiaoPrefab.SetActive(false);
		AccurateDrawCreateGObj.current.RightSanJiaoPrefab.SetActive(false);
		if (AccurateDrawRoom.current.entranceDoor != null)
		{
			ShareMethods.GetSubGameObjectBySubName(ShareMethods.GetSubGameObjectBySubName(AccurateDrawRoom.current.entranceDoor, "leftpoint"), "BeginPoint").SetActive(true);
		}
		AccurateDrawCreateGObj.current.my2DfloorMarkWallDisplay();
		AccurateDrawCreateGObj.current.SetDoorMarkingLineDisplay();
	}

    /// <summary>
    /// Scans only the direct children of accurateDraw2DParent, in order, and returns the first one
    /// whose name exactly equals guid. It returns null when no child matches.
    /// </summary>
    public GameObject get2DWallGObjByName(string guid)
	{
		GameObject result = null;
		for (int i = 0; i < AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.childCount; i++)
		{
			GameObject childGObj = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.GetChild(i).gameObject;
			if (childGObj != null && childGObj.name == guid)
			{
				result = childGObj;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Unlike the two lookups around it, this delegates to GetSubGameObjectBySubName instead of
	/// scanning the direct children itself.
	/// </summary>
	public GameObject get2DDoubleFaceAttachmentGObjByGUID(string guid) {
        return ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, guid);
	}

	/// <summary>
	/// Uses the same direct-child exact-name scan as get2DWallGObjByName, because wall points are
	/// also children of accurateDraw2DParent named by their GUID.
	/// </summary>
	public GameObject get2DWallPoint(string guid)
	{
		GameObject result = null;
		for (int i = 0; i < AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.childCount; i++)
		{
			GameObject childGObj = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.GetChild(i).gameObject;
			if (childGObj != null && childGObj.name == guid)
			{
				result = childGObj;
				break;
			}
		}
		return result;
	}
}
