/*
 * Handles taps in the 3D view and builds a standalone 3D preview of an entrance door for editing.
 * OnTap3D casts a ray from the pointer through camera3D and walks the hits in array order. A floor
 * mark, wall mark or beam hit becomes the tapped object on AccurateDrawCreateGObj.current, along
 * with a drag plane and a grab offset. A marking-line hit on an already selected mark builds a
 * TapMarkLineData and sends a JSON margin range through CSencesController, and when no branch
 * handles a hit the selection is cleared. showEditTapEntranceDoor3DView is a coroutine that sizes
 * the door preview and its dimension lines, moves cameras and gesture recognizers from
 * DrawRoomScript to CHouse3D, and after half a second turns off orbit control.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GaiaDrawingEnginee.Attachment;
using System;
using Newtonsoft.Json;
using GaiaDrawingEnginee;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class AccurateDrawShareMathods : MonoBehaviour {
	/// <summary>
	/// Selects whatever 3D mark, beam or marking line the pointer is over. The ray is built from
	/// Input.mousePosition, while fingerPos is used only to build the drag line that gives the grab
	/// offset.
	/// </summary>
	public void OnTap3D(Vector2 fingerPos)
    {
		// While showEditWallMark3D is set, taps are ignored completely, so neither selection nor
		// clearing happens.
		if (showEditWallMark3D) {
			return;
		}
		// RaycastAll does not sort hits by distance, so when several tagged objects overlap, the
		// branch taken depends on array order rather than on which object is nearest.
		RaycastHit[] allhit = Physics.RaycastAll(ShareMethods.DiliScreenPointToRay(Input.mousePosition, GlobalObject.camera3D), 10000f);
		// Set by every tagged branch below; if it stays false after the loop, the current
		// selection is cleared at the end.
		bool ishit = false;
		for (int i = 0; i < allhit.Length; i++) {
			RaycastHit hit = allhit[i];
			// The collider carries the tag and data component, while its parent is treated as the
			// mark object that is selected and later moved.
			if (hit.transform.CompareTag("3DFloorMarkTag")) {
				ishit = true;
				// Called before the new mark is assigned, so whatever it resets cannot overwrite
				// the selection made on the following lines.
				AccurateDrawCreateGObj.current.clearCurMarkData();
				AccurateDrawCreateGObj.current.curTapObj = hit.transform.parent.gameObject;
				DrawRoomScript.drawRoomScript.ontapGObj = AccurateDrawCreateGObj.current.curTapObj;
				greenGObj(hit.transform.gameObject);
				AccurateDrawCreateGObj.current.curfloorMark = hit.transform.GetComponent<FloorMarkData>().myRoomFloorMark;

				// Three points define the drag plane: the object's position and points 10 units
				// along its local right and forward axes, giving the object's own horizontal
				// plane.
				dragV1 = AccurateDrawCreateGObj.current.curTapObj.transform.position;
				dragV2 = AccurateDrawCreateGObj.current.curTapObj.transform.position + AccurateDrawCreateGObj.current.curTapObj.transform.TransformDirection(Vector3.right * 10);
				dragV3 = AccurateDrawCreateGObj.current.curTapObj.transform.position + AccurateDrawCreateGObj.current.curTapObj.transform.TransformDirection(Vector3.forward * 10);

				dragL1 = GlobalObject.camera3D.transform.position;
				// The second point of the pointer line lies at depth 100 in front of camera3D, so
				// dragL1 to dragL2 is the view ray through the finger.
				dragL2 = ShareMethods.DiliScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100), GlobalObject.camera3D);
				Vector3 mpos = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(dragL1, dragL2, dragV1, dragV2, dragV3);

				// Object position minus the ray/plane hit point. For example, an object at (5,0,5)
				// hit at (4,0,6) gives (1,0,-1), so adding this offset to that same plane point
				// gives back the object's position.
				mouseOffset = AccurateDrawCreateGObj.current.curTapObj.transform.position - mpos;
				AccurateDrawCreateGObj.current.disolayCur3DFloorMarkRelatedFloor(AccurateDrawCreateGObj.current.curTapObj);
				break;
			}
			else if (hit.transform.CompareTag("3DWallMarkTag")) {
				ishit = true;
				greenGObj(hit.transform.gameObject);
				AccurateDrawCreateGObj.current.clearCurMarkData();
				AccurateDrawCreateGObj.current.curTapObj = hit.transform.parent.gameObject;
				DrawRoomScript.drawRoomScript.ontapGObj = AccurateDrawCreateGObj.current.curTapObj;
				AccurateDrawCreateGObj.current.curWallMark = hit.transform.GetComponent<WallMarkData>().myWallMark;

				// Same construction as for floor marks, but built from local right and up, so the
				// plane is vertical and lies along the wall mark.
				dragV1 = AccurateDrawCreateGObj.current.curTapObj.transform.position;
				dragV2 = AccurateDrawCreateGObj.current.curTapObj.transform.position + AccurateDrawCreateGObj.current.curTapObj.transform.TransformDirection(Vector3.right * 10);
				dragV3 = AccurateDrawCreateGObj.current.curTapObj.transform.position + AccurateDrawCreateGObj.current.curTapObj.transform.TransformDirection(Vector3.up * 10);

				dragL1 = GlobalObject.camera3D.transform.position;
				dragL2 = ShareMethods.DiliScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100), GlobalObject.camera3D);
				Vector3 mpos = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(dragL1, dragL2, dragV1, dragV2, dragV3);

				mouseOffset = AccurateDrawCreateGObj.current.curTapObj.transform.position - mpos;
				// Wall columns and flues are selected and given a drag offset, but they skip the
				// related-wall display.
				if (AccurateDrawCreateGObj.current.curWallMark.WallMarkType == WallMarkType.WallColumn ||
					AccurateDrawCreateGObj.current.curWallMark.WallMarkType == WallMarkType.Flue) {
					break;
				}
				AccurateDrawCreateGObj.current.displayCur3DWallMarkRelatedWall(AccurateDrawCreateGObj.current.curTapObj);
				break;
			}
			else if (hit.transform.CompareTag("3DBeamTag")) {
				ishit = true;
				greenGObj(hit.transform.gameObject);
				AccurateDrawCreateGObj.current.clearCurMarkData();
				AccurateDrawCreateGObj.current.curTapObj = hit.transform.parent.gameObject;
				DrawRoomScript.drawRoomScript.ontapGObj = AccurateDrawCreateGObj.current.curTapObj;
				AccurateDrawCreateGObj.current.curBeam = hit.transform.GetComponent<BeamData>().myBeam;

				// Beams use the horizontal right/forward plane, like floor marks.
				dragV1 = AccurateDrawCreateGObj.current.curTapObj.transform.position;
				dragV2 = AccurateDrawCreateGObj.current.curTapObj.transform.position + AccurateDrawCreateGObj.current.curTapObj.transform.TransformDirection(Vector3.right * 10);
				dragV3 = AccurateDrawCreateGObj.current.curTapObj.transform.position + AccurateDrawCreateGObj.current.curTapObj.transform.TransformDirection(Vector3.forward * 10);

				dragL1 = GlobalObject.camera3D.transform.position;
				dragL2 = ShareMethods.DiliScreenToWorldPoint(new Vector3(fingerPos.x, fingerPos.y, 100), GlobalObject.camera3D);
				Vector3 mpos = DrawRoomScript.drawRoomScript.shareMathD.getLinePlanePoint(dragL1, dragL2, dragV1, dragV2, dragV3);

				mouseOffset = AccurateDrawCreateGObj.current.curTapObj.transform.position - mpos;
				AccurateDrawCreateGObj.current.disolayCur3DBeamRelatedCeil(AccurateDrawCreateGObj.current.curTapObj);
				break;
			}
			else if (hit.transform.CompareTag("Marking3DLine")) {
				// Marks the hit as handled even when nothing is selected yet. In that case nothing
				// else happens here, no break is taken, and the loop goes on to later hits.
				ishit = true;
				// Marking lines only mean something relative to the mark that is already selected.
				if (AccurateDrawCreateGObj.current.curTapObj != null) {
					TapMarkLineData tapmarkdata = new TapMarkLineData();
					// Stays 0, as does curLength, if the line's parent name matches none of the
					// four names below.
					int maxNumber = 0;
					if (AccurateDrawCreateGObj.current.curfloorMark != null) {
						// curTapType is 3 for floor marks, 4 for wall marks and 5 for beams. The
						// checks run in that order, so the first non-null mark decides.
						tapmarkdata.curTapType = 3;
						// For floor marks, Up, Down, Left and Right get types 1 to 4. The maximum
						// adds the paired line's length: Up with Right, Down with Left, Left with
						// Up, Right with Down.
						if (hit.transform.parent.gameObject.name == "Marking3DLineUp") {
							AccurateDrawCreateGObj.current.my3DlineGreen(hit.transform.parent.gameObject);
							// Length is local x scale times default3DMarkLineSize, truncated to
							// int. For example, with scale 0.5 and a size of 200 this gives 100;
							// an active paired line of scale 0.3 would then make maxNumber 60 +
							// 100 = 160.
							tapmarkdata.curLength = (int)(hit.transform.parent.gameObject.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize);
							tapmarkdata.type = 1;
							if (AccurateDrawCreateGObj.current.Marking3DLineRight.activeSelf) {
								maxNumber = (int)(AccurateDrawCreateGObj.current.Marking3DLineRight.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize) + tapmarkdata.curLength;
							}
							else {
								// With the paired line hidden, the range is just the tapped line's
								// own length.
								maxNumber = tapmarkdata.curLength;
							}
						}
						else if (hit.transform.parent.gameObject.name == "Marking3DLineDown") {
							AccurateDrawCreateGObj.current.my3DlineGreen(hit.transform.parent.gameObject);
							tapmarkdata.curLength = (int)(hit.transform.parent.gameObject.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize);
							tapmarkdata.type = 2;
							if (AccurateDrawCreateGObj.current.Marking3DLineLeft.activeSelf) {
								maxNumber = (int)(AccurateDrawCreateGObj.current.Marking3DLineLeft.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize) + tapmarkdata.curLength;
							}
							else {
								maxNumber = tapmarkdata.curLength;
							}
						}
						else if (hit.transform.parent.gameObject.name == "Marking3DLineLeft") {
							AccurateDrawCreateGObj.current.my3DlineGreen(hit.transform.parent.gameObject);
							tapmarkdata.curLength = (int)(hit.transform.parent.gameObject.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize);
							tapmarkdata.type = 3;
							if (AccurateDrawCreateGObj.current.Marking3DLineUp.activeSelf) {
								maxNumber = (int)(AccurateDrawCreateGObj.current.Marking3DLineUp.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize) + tapmarkdata.curLength;
							}
							else {
								maxNumber = tapmarkdata.curLength;
							}
						}
						else if (hit.transform.parent.gameObject.name == "Marking3DLineRight") {
							AccurateDrawCreateGObj.current.my3DlineGreen(hit.transform.parent.gameObject);
							tapmarkdata.curLength = (int)(hit.transform.parent.gameObject.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize);
							tapmarkdata.type = 4;
							if (AccurateDrawCreateGObj.current.Marking3DLineDown.activeSelf) {
								maxNumber = (int)(AccurateDrawCreateGObj.current.Marking3DLineDown.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize) + tapmarkdata.curLength;
							}
							else {
								maxNumber = tapmarkdata.curLength;
							}
						}
					}
					else if (AccurateDrawCreateGObj.current.curWallMark != null) {
						// For wall marks the types are Left=1, Right=2, Down=3, Up=4, and Left
						// pairs with Right and Down with Up.
						tapmarkdata.curTapType = 4;
						if (hit.transform.parent.gameObject.name == "Marking3DLineLeft") {
							AccurateDrawCreateGObj.current.my3DlineGreen(hit.transform.parent.gameObject);
							tapmarkdata.curLength = (int)(hit.transform.parent.gameObject.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize);
							tapmarkdata.type = 1;
							if (AccurateDrawCreateGObj.current.Marking3DLineRight.activeSelf) {
								maxNumber = (int)(AccurateDrawCreateGObj.current.Marking3DLineRight.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize) + tapmarkdata.curLength;
							}
							else {
								maxNumber = tapmarkdata.curLength;
							}
						}
						else if (hit.transform.parent.gameObject.name == "Marking3DLineRight") {
							AccurateDrawCreateGObj.current.my3DlineGreen(hit.transform.parent.gameObject);
							tapmarkdata.curLength = (int)(hit.transform.parent.gameObject.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize);
							tapmarkdata.type = 2;
							if (AccurateDrawCreateGObj.current.Marking3DLineLeft.activeSelf) {
								maxNumber = (int)(AccurateDrawCreateGObj.current.Marking3DLineLeft.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize) + tapmarkdata.curLength;
							}
							else {
								maxNumber = tapmarkdata.curLength;
							}
						}
						else if (hit.transform.parent.gameObject.name == "Marking3DLineDown") {
							AccurateDrawCreateGObj.current.my3DlineGreen(hit.transform.parent.gameObject);
							// Vertical wall lines are measured from their y scale instead of x,
							// and so is their paired line.
							tapmarkdata.curLength = (int)(hit.transform.parent.gameObject.transform.localScale.y * AccurateDrawCreateGObj.current.default3DMarkLineSize);
							tapmarkdata.type = 3;
							if (AccurateDrawCreateGObj.current.Marking3DLineUp.activeSelf) {
								maxNumber = (int)(AccurateDrawCreateGObj.current.Marking3DLineUp.transform.localScale.y * AccurateDrawCreateGObj.current.default3DMarkLineSize) + tapmarkdata.curLength;
							}
							else {
								maxNumber = tapmarkdata.curLength;
							}
						}
						else if (hit.transform.parent.gameObject.name == "Marking3DLineUp") {
							AccurateDrawCreateGObj.current.my3DlineGreen(hit.transform.parent.gameObject);
							tapmarkdata.curLength = (int)(hit.transform.parent.gameObject.transform.localScale.y * AccurateDrawCreateGObj.current.default3DMarkLineSize);
							tapmarkdata.type = 4;
							if (AccurateDrawCreateGObj.current.Marking3DLineDown.activeSelf) {
								maxNumber = (int)(AccurateDrawCreateGObj.current.Marking3DLineDown.transform.localScale.y * AccurateDrawCreateGObj.current.default3DMarkLineSize) + tapmarkdata.curLength;
							}
							else {
								maxNumber = tapmarkdata.curLength;
							}
						}
					}
					else if (AccurateDrawCreateGObj.current.curBeam != null) {
						// Beam lines use the same names, types, pairings and x-scale lengths as
						// floor mark lines.
						tapmarkdata.curTapType = 5;
						if (hit.transform.parent.gameObject.name == "Marking3DLineUp") {
							AccurateDrawCreateGObj.current.my3DlineGreen(hit.transform.parent.gameObject);
							tapmarkdata.curLength = (int)(hit.transform.parent.gameObject.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize);
							tapmarkdata.type = 1;
							if (AccurateDrawCreateGObj.current.Marking3DLineRight.activeSelf) {
								maxNumber = (int)(AccurateDrawCreateGObj.current.Marking3DLineRight.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize) + tapmarkdata.curLength;
							}
							else {
								maxNumber = tapmarkdata.curLength;
							}
						}
						else if (hit.transform.parent.gameObject.name == "Marking3DLineDown") {
							AccurateDrawCreateGObj.current.my3DlineGreen(hit.transform.parent.gameObject);
							tapmarkdata.curLength = (int)(hit.transform.parent.gameObject.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize);
							tapmarkdata.type = 2;
							if (AccurateDrawCreateGObj.current.Marking3DLineLeft.activeSelf) {
								maxNumber = (int)(AccurateDrawCreateGObj.current.Marking3DLineLeft.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize) + tapmarkdata.curLength;
							}
							else {
								maxNumber = tapmarkdata.curLength;
							}
						}
						else if (hit.transform.parent.gameObject.name == "Marking3DLineLeft") {
							AccurateDrawCreateGObj.current.my3DlineGreen(hit.transform.parent.gameObject);
							tapmarkdata.curLength = (int)(hit.transform.parent.gameObject.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize);
							tapmarkdata.type = 3;
							if (AccurateDrawCreateGObj.current.Marking3DLineUp.activeSelf) {
								maxNumber = (int)(AccurateDrawCreateGObj.current.Marking3DLineUp.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize) + tapmarkdata.curLength;
							}
							else {
								maxNumber = tapmarkdata.curLength;
							}
						}
						else if (hit.transform.parent.gameObject.name == "Marking3DLineRight") {
							AccurateDrawCreateGObj.current.my3DlineGreen(hit.transform.parent.gameObject);
							tapmarkdata.curLength = (int)(hit.transform.parent.gameObject.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize);
							tapmarkdata.type = 4;
							if (AccurateDrawCreateGObj.current.Marking3DLineDown.activeSelf) {
								maxNumber = (int)(AccurateDrawCreateGObj.current.Marking3DLineDown.transform.localScale.x * AccurateDrawCreateGObj.current.default3DMarkLineSize) + tapmarkdata.curLength;
							}
							else {
								maxNumber = tapmarkdata.curLength;
							}
						}
					}
					// The mark id is the selected object's name up to the first underscore. For
					// example, "abc_12" gives "abc"; a name with no underscore is used whole.
					tapmarkdata.markGUID = AccurateDrawCreateGObj.current.curTapObj.name.Split(new char[] { '_' })[0];
					// The edit starts out unchanged, with changedLength equal to the measured
					// length.
					tapmarkdata.changedLength = tapmarkdata.curLength;
					AccurateDrawCreateGObj.current.curTapMarkingLineData = tapmarkdata;

					// Values are multiplied by furnitureScale and truncated, and the minimum is
					// fixed at 0. For example, curLength 100 and a scale of 10 give MarginNum
					// 1000.
					TapMarkLineToiOSData mtmltoiosd = new TapMarkLineToiOSData {
						MarginNum = (int)(tapmarkdata.curLength * ShareMethods.furnitureScale),
						MaxNum = (int)(maxNumber * ShareMethods.furnitureScale),
						MinNum = 0
					};
					string str = JsonConvert.SerializeObject(mtmltoiosd);
					CSencesController.Instance.fnTapMarginLine(str);
					// Stops the loop only once a payload has been sent.
					break;
				}
			}


		}
		// Nothing tagged was hit, so the wall-size selection, the current mark and the room
		// selection are reset and the floor-mark wall display is refreshed.
		if (!ishit) {
			// The XNT reset runs only when one is currently set.
			if (DrawWallSizeInfo.current.currentXNT != null) {
				DrawWallSizeInfo.current.setCurrentXNTNull();
			}
			AccurateDrawCreateGObj.current.clearCurMarkData();
			clearRoomSelectedStatus(null);
			AccurateDrawCreateGObj.current.my3DfloorMarkWallDisplay();
		}
	}
	/// <summary>
	/// Mirrors the preview door by sign-flipping its scale. Absolute values are taken first, so
	/// repeated calls set a fixed orientation instead of toggling it. _doorScaleY flips z, and y is
	/// left unchanged.
	/// </summary>
	public void showEditKaiHeDirection3DView(bool _doorScaleX, bool _doorScaleY) {
		GameObject targetObj = EditViewDoorGObj;
		float x = Mathf.Abs(EditViewDoorGObj.transform.localScale.x);
		float y = EditViewDoorGObj.transform.localScale.y;
		float z = Mathf.Abs(EditViewDoorGObj.transform.localScale.z);
		if (_doorScaleX) {
			x = -x;
		}
		if (_doorScaleY) {
			z = -z;
		}
		targetObj.transform.localScale = new Vector3(x, y, z);
	}
	/// <summary>
	/// Shows the entrance-door edit preview in the 3D camera. The length, width and height passed
	/// in are replaced with 85, 20 and 230 before anything is sized.
	/// </summary>
	public IEnumerator showEditTapEntranceDoor3DView(ChangeFloorMarkOrWallMarkData data) {
		data.length = 85;
		data.width = 20;
		data.height = 230;
		// Ends up true only when ShareMethods.is3D was false on entry. is3D is then forced to true
		// further down.
		showEditDoorWinHole3D = true;
		if (ShareMethods.is3D) {
			showEditDoorWinHole3D = false;
		}
		EditView.SetActive(true);


		GlobalObject.camera3DTarget.transform.localPosition = new Vector3(29998, 1.0f, 0f);

		float lscale = 1f;
		float hscale = 1f;
		float wscale = 1f;

		GameObject targetObj = null;

		// The casts to float keep the ratio from integer-dividing. For example, a length of 85
		// against a model length of 100 would give 0.85.
		lscale = (float)data.length / (float)AccurateDrawCreateGObj.current.my3DDoorLength;
		hscale = (float)data.height / (float)AccurateDrawCreateGObj.current.my3DDoorHeight;
		wscale = (float)data.width / (float)AccurateDrawCreateGObj.current.my3DDoorWidth;
		targetObj = EditViewDoorGObj;
		targetObj.SetActive(true);
		targetObj.transform.localScale = new Vector3(lscale, hscale, wscale);
		// The door sits at local origin, and every dimension line below is placed relative to this
		// position.
		targetObj.transform.localPosition = new Vector3(0f, 0f, 0f);
		
		EditViewFloor.SetActive(true);
		// Must run after the scale above is set, because it reuses the current scale magnitudes.
		// Setting the scale afterwards would undo the mirroring.
		AccurateDrawShareMathods.current.showEditKaiHeDirection3DView(data.MirrorX, data.MirrorZ);

		// With the fixed door size, the floor scale comes to 85/20 = 4.25 along x and 20/10 = 2
		// along z, with a thin y of 0.1.
		float flscale = data.length / 20.0f;
		float flhscale = 0.1f;
		float flwscale = data.width / 10.0f;
		EditViewFloor.transform.localScale = new Vector3(flscale, flhscale, flwscale);

		


		// A copy of the door's local position, which is (0,0,0) here, used as the starting point
		// for every line and label.
		Vector3 modelList = new Vector3(targetObj.transform.localPosition.x, targetObj.transform.localPosition.y, targetObj.transform.localPosition.z);





		EditViewLengthLine.transform.localPosition = modelList;
		EditViewLengthTxT.transform.localPosition = modelList;
		EditViewLengthLine.transform.localScale = new Vector3(data.length / 20.0f, 2f, 0.2f);

		EditViewWidthLine.transform.localPosition = modelList;
		EditViewWidthTxT.transform.localPosition = modelList;
		EditViewWidthLine.transform.localScale = new Vector3(data.width / 20.0f, 2f, 0.2f);
		// Translate moves along the object's own axes as they are before the rotation set below.
		// This shifts the width line and label half the length to the side and half the width
		// back.
		EditViewWidthLine.transform.Translate(Vector3.right * (data.length / ShareMethods.exceptNum / 2));
		EditViewWidthTxT.transform.Translate(Vector3.right * (data.length / ShareMethods.exceptNum / 2));
		EditViewWidthLine.transform.Translate(Vector3.back * (data.width / ShareMethods.exceptNum / 2));
		EditViewWidthTxT.transform.Translate(Vector3.back * (data.width / ShareMethods.exceptNum / 2));
		EditViewWidthLine.transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));

		EditViewHeightLine.transform.localPosition = modelList;
		EditViewHeightTxT.transform.localPosition = modelList;
		EditViewHeightLine.transform.localScale = new Vector3(data.height / 20.0f, 2f, 0.2f);
		// The height line and label are shifted half the length sideways and half the height up,
		// and the line is then turned 90 degrees about z to stand vertically.
		EditViewHeightLine.transform.Translate(Vector3.right * (data.length / ShareMethods.exceptNum / 2));
		EditViewHeightLine.transform.Translate(Vector3.up * (data.height / ShareMethods.exceptNum / 2));
		EditViewHeightTxT.transform.Translate(Vector3.right * (data.length / ShareMethods.exceptNum / 2));
		EditViewHeightTxT.transform.Translate(Vector3.up * (data.height / ShareMethods.exceptNum / 2));
		EditViewHeightLine.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));

		EditViewMarginLine.transform.localPosition = modelList;
		EditViewMarginTxT.transform.localPosition = modelList;
		// A zero scale keeps the margin line invisible in this preview while still placing it and
		// its label at the door.
		EditViewMarginLine.transform.localScale = new Vector3(0, 0, 0);
		EditViewMarginLine.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90));

		GlobalObject.camera3D.gameObject.SetActive(true);

		// Switches to 3D: the 2D scripts are closed, camera2D renders into a texture and is
		// disabled, and camera3D renders to the screen with orbit rotation on.
		CHouse2D_API.close2DScript();
		ShareMethods.open3DScript();
		ShareMethods.is3D = true;
		GlobalObject.camera2D.targetTexture = GlobalObject.newRenderTexture2D;
		GlobalObject.camera2D.GetComponent<Camera>().enabled = false;
		GlobalObject.cameraRoam.SetActive(true);
		GlobalObject.camera3D.targetTexture = null;
		ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(true);
		CHouse3D.cHouse3D._3DCamera.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
		GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;
		CHouse3D.cHouse3D.CancelDragEnabled_True();

		// Orbit targets are set only after the frame ends, once the camera switch above has taken
		// effect.
		yield return new WaitForEndOfFrame();


		
		// Sets the orbit distance, yaw and pitch that the camera moves toward while TBOrbit is
		// still enabled.
		CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealDistance = 7f;
		CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealYaw = -137f;
		CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealPitch = 0;
		// Turns off the drag, tap, long-press and pinch recognizers on DrawRoomScript, so
		// room-drawing gestures no longer fire while the preview is shown.
		foreach (var vdr in DrawRoomScript.drawRoomScript.gameObject.GetComponents<DragRecognizer>()) {
			vdr.enabled = false;
		}
		foreach (var vtr in DrawRoomScript.drawRoomScript.gameObject.GetComponents<TapRecognizer>()) {
			vtr.enabled = false;
		}
		foreach (var vlpr in DrawRoomScript.drawRoomScript.gameObject.GetComponents<LongPressRecognizer>()) {
			vlpr.enabled = false;
		}
		DrawRoomScript.drawRoomScript.gameObject.GetComponent<PinchRecognizer>().enabled = false;


		// Turns on the tap, drag, long-press, pinch and finger-down components on CHouse3D, so
		// gestures now go to the 3D view.
		var obj = CHouse3D.cHouse3D.gameObject;
		foreach (var vtr in obj.GetComponents<TapRecognizer>()) {
			vtr.enabled = true;
		}
		foreach (var vdr in obj.GetComponents<DragRecognizer>()) {
			vdr.enabled = true;
		}
		foreach (var vlpr in obj.GetComponents<LongPressRecognizer>()) {
			vlpr.enabled = true;
		}
		foreach (var vpr in obj.GetComponents<PinchRecognizer>()) {
			vpr.enabled = true;
		}
		foreach (var vfdd in obj.GetComponents<FingerDownDetector>()) {
			vfdd.enabled = true;
		}
		// Leaves TBOrbit running for half a second to reach the ideal values, then disables it and
		// its rotation flag so the camera stays fixed.
		yield return new WaitForSeconds(0.5f);
		GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = false;
		GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = false;
	}
}
