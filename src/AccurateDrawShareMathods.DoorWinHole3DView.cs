/*
 * Runs a 3D preview editor for one door, window or wall opening. showEditDoorWinHole3DView is a
 * coroutine that moves the app from the 2D plan to the 3D camera. It calls setDoorWinHole3DSize to
 * pick, scale and place the matching preview model and its dimension lines. It then moves gesture
 * input from the 2D drawing object to the 3D house object. setCurChangeDoorWinHoleSizeLine shows
 * one dimension line and label at a time, and SetActiveBianJu handles its two margin keys.
 * closeEditDoorWinHole3DView undoes all of this: it resets line rotations, hides every preview
 * piece, clears the edit flags and hands gestures back to the 2D side.
 */
using GaiaDrawingEnginee.Attachment;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public partial class AccurateDrawShareMathods : MonoBehaviour
{
	/// <summary>
	/// Hides every preview model, then shows the one that matches attachment.Type and scales it
	/// against the native sizes held on AccurateDrawCreateGObj.current. It then lays out the
	/// dimension lines and labels from that model's local position. Each line is given an x scale
	/// of size / 20 and is shifted by size / ShareMethods.exceptNum / 2, so it starts at the model
	/// and is centred along half the dimension. HeightFromGround is read with .Value on every path,
	/// so a null value throws InvalidOperationException.
	/// </summary>
	public void setDoorWinHole3DSize(DoubleFaceAttachment attachment)
	{
		// The part2 and part3 scales are only set and used for the three-piece L bay window; every
		// other type keeps them at 1.
		float scaleX = 1f;
		float scaleY = 1f;
		float scaleZ = 1f;
		float part2ScaleX = 1f;
		float part2ScaleY = 1f;
		float part2ScaleZ = 1f;
		float part3ScaleX = 1f;
		float part3ScaleY = 1f;
		float part3ScaleZ = 1f;
		// Every model and the floor are switched off first, so a model left active by an earlier
		// call with another type does not stay visible next to the new one.
		this.EditViewLwinGObj.SetActive(false);
		this.EditViewDoorGObj.SetActive(false);
		this.EditViewPingKaiGObj.SetActive(false);
		this.EditViewPiaoGObj.SetActive(false);
		this.EditViewTuiLaGObj.SetActive(false);
		this.EditViewHoleGObj.SetActive(false);
        this.EditViewFloor.SetActive(false);
		GameObject previewGObj = null;
		// Every scale is entered size divided by the model's native size. For example, a 900 door
		// on a 1000 long model gives an x scale of 0.9. A zero native size gives an infinite
		// scale. Any type not listed leaves previewGObj null, and the SetActive after the switch
		// then throws.
		switch (attachment.Type)
		{
		case AttachmentType.Door:
			scaleX = (float)attachment.Specification.Length / (float)AccurateDrawCreateGObj.current.my3DDoorLength;
			scaleY = (float)attachment.Specification.Height / (float)AccurateDrawCreateGObj.current.my3DDoorHeight;
			scaleZ = (float)attachment.Specification.Width / (float)AccurateDrawCreateGObj.current.my3DDoorWidth;
			this.EditViewDoorGObj.SetActive(true);
			previewGObj = this.EditViewDoorGObj;
			break;
		case AttachmentType.Window:
			scaleX = (float)attachment.Specification.Length / (float)AccurateDrawCreateGObj.current.my3DwinPingkaiChuangLength;
			scaleY = (float)attachment.Specification.Height / (float)AccurateDrawCreateGObj.current.my3DwinPingkaiChuangHeight;
			scaleZ = (float)attachment.Specification.Width / (float)AccurateDrawCreateGObj.current.my3DwinPingkaiChuangWidth;
			this.EditViewPingKaiGObj.SetActive(true);
			previewGObj = this.EditViewPingKaiGObj;
			break;
		case AttachmentType.FrenchWindow:
			scaleX = (float)attachment.Specification.Length / (float)AccurateDrawCreateGObj.current.my3DwinLuoDiChuangLength;
			scaleY = (float)attachment.Specification.Height / (float)AccurateDrawCreateGObj.current.my3DwinLuoDiChuangHeight;
			scaleZ = (float)attachment.Specification.Width / (float)AccurateDrawCreateGObj.current.my3DwinLuoDiChuangWidth;
			this.EditViewTuiLaGObj.SetActive(true);
			previewGObj = this.EditViewTuiLaGObj;
			break;
		case AttachmentType.BayWindow:
			scaleX = (float)attachment.Specification.Length / (float)AccurateDrawCreateGObj.current.my3DwinPiaoChuangLength;
			scaleY = (float)attachment.Specification.Height / (float)AccurateDrawCreateGObj.current.my3DwinPiaoChuangHeight;
			scaleZ = (float)attachment.Specification.Width / (float)AccurateDrawCreateGObj.current.my3DwinPiaoChuangWidth;
			this.EditViewPiaoGObj.SetActive(true);
			previewGObj = this.EditViewPiaoGObj;
			break;
		case AttachmentType.Pass:
			scaleX = (float)attachment.Specification.Length / (float)AccurateDrawCreateGObj.current.my3DDoorLength;
			scaleY = (float)attachment.Specification.Height / (float)AccurateDrawCreateGObj.current.my3DDoorHeight;
			scaleZ = (float)attachment.Specification.Width / (float)AccurateDrawCreateGObj.current.my3DDoorWidth;
			this.EditViewHoleGObj.SetActive(true);
			previewGObj = this.EditViewHoleGObj;
			break;
		case AttachmentType.LBayWindow:
			// The three L pieces mix the two specifications. Piece 1 takes its x from
			// LWinBSpecification.Width and its z from LWinBSpecification.Length. Piece 2 takes its
			// x from Specification.Width and its z from LWinBSpecification.Width. Piece 3 takes
			// its height from LWinBSpecification.Height.
			scaleX = (float)attachment.LWinBSpecification.Width / (float)AccurateDrawCreateGObj.current.Lwin1Width;
			scaleY = (float)attachment.Specification.Height / (float)AccurateDrawCreateGObj.current.Lwin1Height;
			scaleZ = (float)attachment.LWinBSpecification.Length / (float)AccurateDrawCreateGObj.current.Lwin1Length;
			part2ScaleX = (float)attachment.Specification.Width / (float)AccurateDrawCreateGObj.current.Lwin2Length;
			part2ScaleY = (float)attachment.Specification.Height / (float)AccurateDrawCreateGObj.current.Lwin2Height;
			part2ScaleZ = (float)attachment.LWinBSpecification.Width / (float)AccurateDrawCreateGObj.current.Lwin2Width;
			part3ScaleX = (float)attachment.Specification.Length / (float)AccurateDrawCreateGObj.current.Lwin3Length;
			part3ScaleY = (float)attachment.LWinBSpecification.Height / (float)AccurateDrawCreateGObj.current.Lwin3Height;
			part3ScaleZ = (float)attachment.Specification.Width / (float)AccurateDrawCreateGObj.current.Lwin3Width;
			this.EditViewLwinGObj.SetActive(true);
			previewGObj = this.EditViewLwinGObj;
			break;
		}
		previewGObj.SetActive(true);
		if (attachment.Type == AttachmentType.LBayWindow)
		{
			// The pieces are found by child name. If a child is missing, Find returns null and
			// reading .gameObject throws.
			GameObject lwinPart1GObj = previewGObj.transform.Find("AccurateLpiaochuang1").gameObject;
			GameObject lwinPart2GObj = previewGObj.transform.Find("AccurateLpiaochuang2").gameObject;
			GameObject lwinPart3GObj = previewGObj.transform.Find("AccurateLpiaochuang3").gameObject;
			lwinPart1GObj.transform.localScale = new Vector3(scaleX, scaleY, scaleZ);
			lwinPart2GObj.transform.localScale = new Vector3(part2ScaleX, part2ScaleY, part2ScaleZ);
			lwinPart3GObj.transform.localScale = new Vector3(part3ScaleX, part3ScaleY, part3ScaleZ);
			// Rotations are zeroed before any Translate call. Translate with no Space argument
			// moves in the object's local axes, so a rotation left over from the last layout would
			// send each offset in the wrong direction.
			previewGObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
			this.EditViewWidthLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
			this.EditViewHeightLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
			this.EditViewLength2Line.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
			this.EditViewMarginLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
			// The L model is not raised by HeightFromGround in this branch, so all lines start at
			// the model's current local position.
			Vector3 localPosition = new Vector3(previewGObj.transform.localPosition.x, previewGObj.transform.localPosition.y, previewGObj.transform.localPosition.z);
			this.EditViewLengthLine.transform.localPosition = localPosition;
			this.EditViewLengthTxT.transform.localPosition = localPosition;
			// Example: a Length of 1200 gives an x scale of 60, and the line moves right by 600 /
			// exceptNum, half the length.
			this.EditViewLengthLine.transform.localScale = new Vector3((float)attachment.Specification.Length / 20f, 2f, 0.2f);
			this.EditViewLengthLine.transform.Translate(Vector3.right * ((float)attachment.Specification.Length / ShareMethods.exceptNum / 2f));
			this.EditViewLengthLine.transform.Translate(Vector3.forward * 0.03f);
			this.EditViewWidthLine.transform.localPosition = localPosition;
			this.EditViewWidthTxT.transform.localPosition = localPosition;
			this.EditViewWidthLine.transform.localScale = new Vector3((float)attachment.Specification.Width / 20f, 2f, 0.2f);
			this.EditViewWidthLine.transform.Translate(Vector3.back * ((float)attachment.Specification.Width / ShareMethods.exceptNum / 2f));
			// The width line first moves back half the width, then right past the model's far end
			// by an extra 0.02. It is turned 90 degrees about y only after these moves, so the
			// moves use the unrotated axes.
			this.EditViewWidthLine.transform.Translate(Vector3.right * ((float)attachment.Specification.Length / ShareMethods.exceptNum + 0.02f));
			this.EditViewWidthLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
			this.EditViewHeightLine.transform.localPosition = localPosition;
			this.EditViewHeightTxT.transform.localPosition = localPosition;
			this.EditViewHeightLine.transform.localScale = new Vector3((float)attachment.Specification.Height / 20f, 2f, 0.2f);
			this.EditViewHeightLine.transform.Translate(Vector3.up * ((float)attachment.Specification.Height / ShareMethods.exceptNum / 2f));
			this.EditViewHeightLine.transform.Translate(Vector3.forward * 0.03f);
			// The height line is centred up half the height and then turned 90 degrees about z so
			// that it stands upright.
			this.EditViewHeightLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
			this.EditViewWidth2Line.transform.localPosition = localPosition;
			// Width2 shares the EditViewWidthTxT label with the width line, and Length2 shares
			// EditViewLengthTxT. In this branch those labels stay at the model position and are
			// not translated.
			this.EditViewWidthTxT.transform.localPosition = localPosition;
			this.EditViewWidth2Line.transform.localScale = new Vector3((float)attachment.Specification.Width / 20f, 2f, 0.2f);
			// Width2 is pushed forward past the second wing's length by 0.03 and then left by half
			// that wing's width.
			this.EditViewWidth2Line.transform.Translate(Vector3.forward * ((float)attachment.LWinBSpecification.Length / ShareMethods.exceptNum + 0.03f));
			this.EditViewWidth2Line.transform.Translate(Vector3.left * ((float)attachment.LWinBSpecification.Width / ShareMethods.exceptNum / 2f));
			this.EditViewWidth2Line.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
			this.EditViewLength2Line.transform.localPosition = localPosition;
			this.EditViewLengthTxT.transform.localPosition = localPosition;
			this.EditViewLength2Line.transform.localScale = new Vector3((float)attachment.LWinBSpecification.Length / 20f, 2f, 0.2f);
			this.EditViewLength2Line.transform.Translate(Vector3.forward * ((float)attachment.LWinBSpecification.Length / ShareMethods.exceptNum / 2f));
			this.EditViewLength2Line.transform.Translate(Vector3.right * 0.03f);
			this.EditViewLength2Line.transform.localRotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
			this.EditViewMarginLine.transform.localPosition = localPosition;
			this.EditViewMarginTxT.transform.localPosition = localPosition;
			int? heightFromGround = attachment.HeightFromGround;
			// The margin line is scaled even when HeightFromGround is zero, which gives it an x
			// scale of 0.
			this.EditViewMarginLine.transform.localScale = new Vector3((float)heightFromGround.Value / 20f, 2f, 0.2f);
			heightFromGround = attachment.HeightFromGround;
			this.EditViewMarginLine.transform.Translate(Vector3.down * ((float)heightFromGround.Value / ShareMethods.exceptNum / 2f));
			heightFromGround = attachment.HeightFromGround;
			this.EditViewMarginTxT.transform.Translate(Vector3.down * ((float)heightFromGround.Value / ShareMethods.exceptNum / 2f));
			this.EditViewMarginLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
		}
		else
		{
			// Every other type scales the whole model at once with its three ratios.
			previewGObj.transform.localScale = new Vector3(scaleX, scaleY, scaleZ);
			int? heightFromGround = attachment.HeightFromGround;
			// A positive height raises the model by HeightFromGround / exceptNum. Zero or a
			// negative value puts it back at the origin, which also clears a height left by an
			// earlier call.
			if (heightFromGround.Value > 0)
			{
				heightFromGround = attachment.HeightFromGround;
				previewGObj.transform.localPosition = new Vector3(0f, (float)heightFromGround.Value / ShareMethods.exceptNum, 0f);
			}
			else
			{
				previewGObj.transform.localPosition = new Vector3(0f, 0f, 0f);
			}

            EditViewFloor.SetActive(true);
			// The floor is length / 20 on x and width / 10 on z, with a fixed thickness of 0.1.
			// For example, a 900 by 240 opening gives a scale of (45, 0.1, 24).
			float x = attachment.Specification.Length / 20f;  
			float y = 0.1f;
            float z = attachment.Specification.Width / 10f;
            EditViewFloor.transform.localScale = new Vector3(x, y, z);

            // This position already includes the height offset, so every line and label below
            // starts at the raised base of the model.
            Vector3 localPosition = new Vector3(previewGObj.transform.localPosition.x, previewGObj.transform.localPosition.y, previewGObj.transform.localPosition.z);
			this.EditViewLengthLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
			this.EditViewLengthLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
			this.EditViewLengthLine.transform.localPosition = localPosition;
			this.EditViewLengthTxT.transform.localPosition = localPosition;
			this.EditViewLengthLine.transform.localScale = new Vector3((float)attachment.Specification.Length / 20f, 2f, 0.2f);
			// For every type except BayWindow, the length line and its label move forward by half
			// the width. The bay window keeps them at the model's z and instead moves the width
			// line back by half the width.
			if (attachment.Type != AttachmentType.BayWindow)
			{
				this.EditViewLengthLine.transform.Translate(Vector3.forward * ((float)attachment.Specification.Width / ShareMethods.exceptNum / 2f));
				this.EditViewLengthTxT.transform.Translate(Vector3.forward * ((float)attachment.Specification.Width / ShareMethods.exceptNum / 2f));
			}
			this.EditViewWidthLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
			this.EditViewWidthTxT.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
			this.EditViewWidthLine.transform.localPosition = localPosition;
			this.EditViewWidthTxT.transform.localPosition = localPosition;
			this.EditViewWidthLine.transform.localScale = new Vector3((float)attachment.Specification.Width / 20f, 2f, 0.2f);
			this.EditViewWidthLine.transform.Translate(Vector3.right * ((float)attachment.Specification.Length / ShareMethods.exceptNum / 2f));
			this.EditViewWidthTxT.transform.Translate(Vector3.right * ((float)attachment.Specification.Length / ShareMethods.exceptNum / 2f));
			if (attachment.Type == AttachmentType.BayWindow)
			{
				this.EditViewWidthLine.transform.Translate(Vector3.back * ((float)attachment.Specification.Width / ShareMethods.exceptNum / 2f));
				this.EditViewWidthTxT.transform.Translate(Vector3.back * ((float)attachment.Specification.Width / ShareMethods.exceptNum / 2f));
			}
			this.EditViewWidthLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
			this.EditViewHeightLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
			this.EditViewHeightTxT.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
			this.EditViewHeightLine.transform.localPosition = localPosition;
			this.EditViewHeightTxT.transform.localPosition = localPosition;
			this.EditViewHeightLine.transform.localScale = new Vector3((float)attachment.Specification.Height / 20f, 2f, 0.2f);
			// The height line is moved right half the length and up half the height, so after its
			// 90 degree turn about z it stands at the right end of the opening.
			this.EditViewHeightLine.transform.Translate(Vector3.right * ((float)attachment.Specification.Length / ShareMethods.exceptNum / 2f));
			this.EditViewHeightLine.transform.Translate(Vector3.up * ((float)attachment.Specification.Height / ShareMethods.exceptNum / 2f));
			this.EditViewHeightTxT.transform.Translate(Vector3.right * ((float)attachment.Specification.Length / ShareMethods.exceptNum / 2f));
			this.EditViewHeightTxT.transform.Translate(Vector3.up * ((float)attachment.Specification.Height / ShareMethods.exceptNum / 2f));
			if (attachment.Type != AttachmentType.BayWindow)
			{
				this.EditViewHeightLine.transform.Translate(Vector3.forward * ((float)attachment.Specification.Width / ShareMethods.exceptNum / 2f));
				this.EditViewHeightTxT.transform.Translate(Vector3.forward * ((float)attachment.Specification.Width / ShareMethods.exceptNum / 2f));
			}
			this.EditViewHeightLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
			this.EditViewMarginLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
			this.EditViewMarginTxT.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
			this.EditViewMarginLine.transform.localPosition = localPosition;
			this.EditViewMarginTxT.transform.localPosition = localPosition;
			heightFromGround = attachment.HeightFromGround;
			// With a positive height h, the model sits at h / exceptNum, and the margin line drops
			// h / exceptNum / 2 from there, so it is centred between the model base and y = 0. For
			// example, h = 900 gives a centre at 450 / exceptNum. Zero or a negative h collapses
			// the line to a zero scale.
			if (heightFromGround.Value > 0)
			{
				heightFromGround = attachment.HeightFromGround;
				this.EditViewMarginLine.transform.localScale = new Vector3((float)heightFromGround.Value / 20f, 2f, 0.2f);
				heightFromGround = attachment.HeightFromGround;
				this.EditViewMarginLine.transform.Translate(Vector3.down * ((float)heightFromGround.Value / ShareMethods.exceptNum / 2f));
				heightFromGround = attachment.HeightFromGround;
				this.EditViewMarginTxT.transform.Translate(Vector3.down * ((float)heightFromGround.Value / ShareMethods.exceptNum / 2f));
			}
			else
			{
				this.EditViewMarginLine.transform.localScale = new Vector3(0f, 0f, 0f);
			}
			this.EditViewMarginLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 90f));
		}
	}

	/// <summary>
	/// A coroutine, so it has to be started with StartCoroutine. The edit flag stays true only when
	/// the app was not already in 3D when the view opened. setDoorWinHole3DSize runs before the 3D
	/// camera and 3D scripts are switched on.
	/// </summary>
	public IEnumerator showEditDoorWinHole3DView(DoubleFaceAttachment attachment)
	{
		this.showEditDoorWinHole3D = true;
		if (ShareMethods.is3D)
		{
			this.showEditDoorWinHole3D = false;
		}
		this.EditView.SetActive(true);
		GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = true;
		GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;
		// The camera target is moved to a fixed far-off local position before the preview is laid
		// out.
		GlobalObject.camera3DTarget.transform.localPosition = new Vector3(29998f, 1f, 0f);
		this.setDoorWinHole3DSize(attachment);
		GlobalObject.camera3D.gameObject.SetActive(true);
		CHouse2D_API.close2DScript();
		ShareMethods.open3DScript();
		ShareMethods.is3D = true;
		// The 2D camera is redirected to an off-screen texture and disabled. The 3D camera's
		// target texture is cleared, so it draws to the screen instead.
		GlobalObject.camera2D.targetTexture = GlobalObject.newRenderTexture2D;
		GlobalObject.camera2D.GetComponent<Camera>().enabled = false;
		GlobalObject.cameraRoam.SetActive(true);
		GlobalObject.camera3D.targetTexture = null;
		ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(true);
		CHouse3D.cHouse3D._3DCamera.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
		GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;
		CHouse3D.cHouse3D.CancelDragEnabled_True();
		// The orbit's ideal distance 7, yaw -137 and pitch 0 are set only after the end of the
		// first frame, once the camera and 3D scripts have been switched on.
		yield return new WaitForEndOfFrame();
		CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealDistance = 7f;
		CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealYaw = -137f;
		CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealPitch = 0f;
		// Gesture handover: every Drag, Tap and LongPress recognizer on the 2D drawing object is
		// disabled, along with its single PinchRecognizer. The same kinds of recognizers, plus
		// FingerDownDetector, are enabled on the 3D house object. closeEditDoorWinHole3DView does
		// the exact reverse.
		DrawRoomScript.drawRoomScript.gameObject.GetComponents<DragRecognizer>().ToList().ForEach(delegate(DragRecognizer x)
		{
			x.enabled = false;
		});
		DrawRoomScript.drawRoomScript.gameObject.GetComponents<TapRecognizer>().ToList().ForEach(delegate(TapRecognizer x)
		{
			x.enabled = false;
		});
		DrawRoomScript.drawRoomScript.gameObject.GetComponents<LongPressRecognizer>().ToList().ForEach(delegate(LongPressRecognizer x)
		{
			x.enabled = false;
		});
		DrawRoomScript.drawRoomScript.gameObject.GetComponent<PinchRecognizer>().enabled = false;
		GameObject house3DGObj = CHouse3D.cHouse3D.gameObject;
		house3DGObj.GetComponents<TapRecognizer>().ToList().ForEach(delegate(TapRecognizer x)
		{
			x.enabled = true;
		});
		house3DGObj.GetComponents<DragRecognizer>().ToList().ForEach(delegate(DragRecognizer x)
		{
			x.enabled = true;
		});
		house3DGObj.GetComponents<LongPressRecognizer>().ToList().ForEach(delegate(LongPressRecognizer x)
		{
			x.enabled = true;
		});
		house3DGObj.GetComponents<PinchRecognizer>().ToList().ForEach(delegate(PinchRecognizer x)
		{
			x.enabled = true;
		});
		house3DGObj.GetComponents<FingerDownDetector>().ToList().ForEach(delegate(FingerDownDetector x)
		{
			x.enabled = true;
		});
		// After half a second the orbit component and its rotation are switched off again, so the
		// camera stays at the pose reached during that time.
		yield return new WaitForSeconds(0.5f);
		GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = false;
		GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = false;
		yield break;
	}

	/// <summary>
	/// Hides every dimension line and label, then shows the pair named by the key: length, width,
	/// height, length2, width2 or marginFloor. The keys bianju1 and bianju2 go to SetActiveBianJu
	/// and leave all lines hidden. A null or unrecognised key leaves everything hidden.
	/// </summary>
	public void setCurChangeDoorWinHoleSizeLine(string json)
	{
		this.EditViewLengthLine.SetActive(false);
		this.EditViewWidthLine.SetActive(false);
		this.EditViewLength2Line.SetActive(false);
		this.EditViewWidth2Line.SetActive(false);
		this.EditViewHeightLine.SetActive(false);
		this.EditViewMarginLine.SetActive(false);
		this.EditViewLengthTxT.SetActive(false);
		this.EditViewWidthTxT.SetActive(false);
		this.EditViewHeightTxT.SetActive(false);
		this.EditViewKuanTxT.SetActive(false);
		this.EditViewMarginTxT.SetActive(false);
		if (json != null)
		{
			switch (json)
			{
			case "length":
				this.EditViewLengthLine.SetActive(true);
				this.EditViewLengthTxT.SetActive(true);
				return;
			case "width":
				// In the width case, the Kuan label is chosen when a wall-mark edit is open.
				if (this.showEditWallMark3D)
				{
					this.EditViewKuanTxT.SetActive(true);
				}
				else
				{
					this.EditViewWidthTxT.SetActive(true);
				}
				this.EditViewWidthLine.SetActive(true);
				this.EditViewWidthTxT.SetActive(true);
				return;
			case "height":
				this.EditViewHeightLine.SetActive(true);
				this.EditViewHeightTxT.SetActive(true);
				return;
			case "length2":
				this.EditViewLength2Line.SetActive(true);
				this.EditViewLengthTxT.SetActive(true);
				return;
			case "width2":
				this.EditViewWidth2Line.SetActive(true);
				this.EditViewWidthTxT.SetActive(true);
				return;
			case "marginFloor":
				this.EditViewMarginLine.SetActive(true);
				this.EditViewMarginTxT.SetActive(true);
				return;
			case "bianju1":
				this.SetActiveBianJu("bianju1");
				return;
			case "bianju2":
				this.SetActiveBianJu("bianju2");
				return;
			}
		}
	}

	/// <summary>
	/// Maps a margin key to one of the 3D marking lines and passes it to my3DlineGreen. For a
	/// Pillar floor mark, bianju1 picks the up line and bianju2 the left line. For a Flue,
	/// WallColumn or WallBeam wall mark, bianju1 picks the left line and bianju2 the right line.
	/// The floor-mark and wall-mark checks run independently, so both can act in one call. Any
	/// other name, or any other mark type, does nothing.
	/// </summary>
	private void SetActiveBianJu(string name)
	{
		if(AccurateDrawCreateGObj.current.curfloorMark!=null && AccurateDrawCreateGObj.current.curfloorMark.RoomFloorMarkType==RoomFloorMarkType.Pillar)
		{
			if (name == "bianju1")
			{
				AccurateDrawCreateGObj.current.my3DlineGreen(AccurateDrawCreateGObj.current.Marking3DLineUp);
			}
			else if (name == "bianju2")
			{
				AccurateDrawCreateGObj.current.my3DlineGreen(AccurateDrawCreateGObj.current.Marking3DLineLeft);
			}
		}
		if (AccurateDrawCreateGObj.current.curWallMark != null)
		{
			if (AccurateDrawCreateGObj.current.curWallMark.WallMarkType == WallMarkType.Flue || AccurateDrawCreateGObj.current.curWallMark.WallMarkType == WallMarkType.WallColumn)
			{
				if (name == "bianju1")
				{
					AccurateDrawCreateGObj.current.my3DlineGreen(AccurateDrawCreateGObj.current.Marking3DLineLeft);
				}
				else if (name == "bianju2")
				{
					AccurateDrawCreateGObj.current.my3DlineGreen(AccurateDrawCreateGObj.current.Marking3DLineRight);
				}
			}
			else if (AccurateDrawCreateGObj.current.curWallMark.WallMarkType == WallMarkType.WallBeam)
			{
				if (name == "bianju1")
				{
					AccurateDrawCreateGObj.current.my3DlineGreen(AccurateDrawCreateGObj.current.Marking3DLineLeft);
				}
				else if (name == "bianju2")
				{
					AccurateDrawCreateGObj.current.my3DlineGreen(AccurateDrawCreateGObj.current.Marking3DLineRight);
				}
			}
			return;
		}
	}
	/// <summary>
	/// Zeroes the line rotations first, so the next layout's Translate calls start from unrotated
	/// axes. It then hides every model, the floor, the lines and the labels, and clears the three
	/// edit flags. After that it restores the 2D camera and 2D scripts and returns gestures to the
	/// 2D drawing object.
	/// </summary>
	public void closeEditDoorWinHole3DView()
	{
		this.EditViewLength2Line.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
		this.EditViewWidth2Line.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
		this.EditViewLengthLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
		this.EditViewWidthLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
		this.EditViewHeightLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
		this.EditViewMarginLine.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
		this.EditViewLwinGObj.SetActive(false);
		this.EditViewDoorGObj.SetActive(false);
		this.EditViewPingKaiGObj.SetActive(false);
		this.EditViewPiaoGObj.SetActive(false);
		this.EditViewTuiLaGObj.SetActive(false);
		this.EditViewHoleGObj.SetActive(false);
        this.EditViewFloor.SetActive(false);
		this.EditViewLength2Line.SetActive(false);
		this.EditViewWidth2Line.SetActive(false);
		this.EditViewLengthLine.SetActive(false);
		this.EditViewWidthLine.SetActive(false);
		this.EditViewHeightLine.SetActive(false);
		this.EditViewMarginLine.SetActive(false);
		this.EditViewLengthTxT.SetActive(false);
		this.EditViewWidthTxT.SetActive(false);
		this.EditViewHeightTxT.SetActive(false);
		this.EditViewMarginTxT.SetActive(false);
		this.returnJingZHunDrawSecondDoor = false;
		this.showEditDoorWinHole3D = false;
        this.showEditWallMark3D = false;
		this.EditView.SetActive(false);
		// These two calls on AccurateDrawCreateGObj.current run before the cameras are switched
		// back.
		AccurateDrawCreateGObj.current.my2DfloorMarkWallDisplay();
		AccurateDrawCreateGObj.current.SetDoorMarkingLineDisplay();
		// Only the 3D camera's position is reset here. The camera target set when the view opened
		// is not moved back.
		GlobalObject.camera3D.transform.localPosition = new Vector3(0f, 0f, 0f);
		ShareMethods.close3DScript();
		CHouse2D_API.open2DScript();
		GlobalObject.camera2D.targetTexture = null;
		GlobalObject.camera2D.GetComponent<Camera>().enabled = true;
		GlobalObject.cameraRoam.SetActive(false);
		ShareMethods.is3D = false;
		CHouse3D.cHouse3D.CancelDragEnabled_True();
		ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(false);
		GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = false;
		DrawRoomScript.drawRoomScript.gameObject.GetComponents<DragRecognizer>().ToList().ForEach(delegate(DragRecognizer x)
		{
			x.enabled = true;
		});
		DrawRoomScript.drawRoomScript.gameObject.GetComponents<TapRecognizer>().ToList().ForEach(delegate(TapRecognizer x)
		{
			x.enabled = true;
		});
		DrawRoomScript.drawRoomScript.gameObject.GetComponents<LongPressRecognizer>().ToList().ForEach(delegate(LongPressRecognizer x)
		{
			x.enabled = true;
		});
		DrawRoomScript.drawRoomScript.gameObject.GetComponent<PinchRecognizer>().enabled = true;
		GameObject house3DGObj = CHouse3D.cHouse3D.gameObject;
		house3DGObj.GetComponents<TapRecognizer>().ToList().ForEach(delegate(TapRecognizer x)
		{
			x.enabled = false;
		});
		house3DGObj.GetComponents<DragRecognizer>().ToList().ForEach(delegate(DragRecognizer x)
		{
			x.enabled = false;
		});
		house3DGObj.GetComponents<LongPressRecognizer>().ToList().ForEach(delegate(LongPressRecognizer x)
		{
			x.enabled = false;
		});
		house3DGObj.GetComponents<PinchRecognizer>().ToList().ForEach(delegate(PinchRecognizer x)
		{
			x.enabled = false;
		});
		house3DGObj.GetComponents<FingerDownDetector>().ToList().ForEach(delegate(FingerDownDetector x)
		{
			x.enabled = false;
		});
	}
}
