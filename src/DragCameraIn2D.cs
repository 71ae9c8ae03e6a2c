/*
 * Drags a marker across the 2D floor plan and, on release, moves targetObj to the matching 3D
 * position. OnPress saves the starting position and resets TBOrbit's ideal yaw, pitch and distance
 * to zero with smoothing off. OnDrag moves the marker along a plane facing the UI camera and keeps
 * it on screen. On release the move is undone if the marker left the current room, and then its
 * position is copied to targetObj.
 */
using UnityEngine;

/// <summary>
/// Attaching this script to an object will make it draggable.
/// </summary>

public class DragCameraIn2D : MonoBehaviour
{
	public Vector3 scale = Vector3.one;
	
	private Vector3 mLastPos = Vector3.zero;
	public Transform target;
	private Plane referencePlane;
	private CHouse2D cHouse2D;
	private Vector3 oldPoint;
	public GameObject mainCamera;
	public GameObject targetObj;
	private TBOrbit cTBOrbit;
	private Vector2 oldPos;
	private bool have3DGObj;

	/// <summary>
	/// Needs an object named HouseAnchor with CHouse2D, and a TBOrbit on mainCamera, when the
	/// component starts.
	/// </summary>
	void Start(){
		cHouse2D = GameObject.Find ("HouseAnchor").GetComponent<CHouse2D> ();
		cTBOrbit = mainCamera.GetComponent<TBOrbit> ();
	}
	

	void OnPress (bool pressed)
	{
		if (CSencesController.Instance.IsLock2Dand3D) {
			return;
		}
		if (pressed)
		{
			oldPos = new Vector2 (transform.localPosition.x, transform.localPosition.y);
			mLastPos = UICamera.lastHit.point;
			Transform t = UICamera.currentCamera.transform;
			// Plane through the hit point facing the UI camera; OnDrag projects each touch onto
			// it.
			referencePlane = new Plane(t.rotation * Vector3.back, mLastPos);
			target = transform;
			if (!mainCamera.activeSelf) {
				mainCamera.SetActive (true);
			}
			cTBOrbit.enabled = true;
			mainCamera.GetComponent<TBOrbit> ().idealYaw = 0;
			mainCamera.GetComponent<TBOrbit> ().idealPitch = 0;
			mainCamera.GetComponent<TBOrbit> ().idealDistance = 0;
			mainCamera.GetComponent<TBOrbit> ().smoothMotion = false;
			DrawRoomScript.drawRoomScript.isDragCameraLocation = true;
		}
		else
		{
			RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID (ShareMethods.currentClickRoomGUID);
			if (roomDto != null) {
			// Outside the room's wall polygon, a toast is shown and the marker returns to where
			// the press began.
			bool isOutside = ShareMethods.TriangleInPolygonOuterOther (roomDto.WallGUIDList,new Vector2( transform.localPosition.x,transform.localPosition.y));
				if (isOutside) {
					CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("只能放在房间内",0);
					transform.localPosition = new Vector3 (oldPos.x,oldPos.y,transform.localPosition.z);
				}
			}
			// With more than one touch the release stops here, leaving targetObj unmoved and
			// isDragCameraLocation still true.
			if (FingerGestures.Touches.Count >1) {
				return;
			}
			if (!mainCamera.activeSelf) {
				mainCamera.SetActive (true);
			}
			cTBOrbit.enabled = true;
			// 2D x and y map to 3D x and z, each divided by exceptNum. For example, if exceptNum
			// were 100, local (250, 400) would put the target at x 2.5, z 4.
			targetObj.transform.localPosition = new Vector3 (transform.localPosition.x/ShareMethods.exceptNum, targetObj.transform.localPosition.y, transform.localPosition.y/ShareMethods.exceptNum);
			DrawRoomScript.drawRoomScript.isDragCameraLocation = false;
		}
	}

	void OnDrag (Vector2 delta)
	{
		if (CSencesController.Instance.IsLock2Dand3D) {
			return;
		}
		if (FingerGestures.Touches.Count >1) {
			return;
		}
		Ray ray = ShareMethods.DiliScreenPointToRay (UICamera.currentTouch.pos,UICamera.mainCamera);
		float dist = 0f;

		if (referencePlane.Raycast(ray, out dist))
		{
			
			Vector3 currentPos = ray.GetPoint(dist);
			Vector3 offset = currentPos - mLastPos;
			mLastPos = currentPos;

			// Applies a per-axis scale in the target's local space; the default Vector3.one leaves
			// the offset unchanged, and a zero component locks that axis.
			if (offset.x != 0f || offset.y != 0f)
			{
				offset = target.InverseTransformDirection(offset);
				offset.Scale(scale);
				offset = target.TransformDirection(offset);
			}
			
			// Adjust the position
			Vector3 targetPos = target.position;
			targetPos += offset;



			// Get the camera
			Camera cam = UICamera.currentCamera;
			// Clamps the marker's screen position so its whole widget stays on screen. For
			// example, a widget 100 pixels wide on a 1920-pixel screen keeps its centre x between
			// 50 and 1870.
			Bounds bounds = NGUIMath.CalculateAbsoluteWidgetBounds(target);
			Vector3 x = new Vector3(target.position.x - bounds.size.x / 2, target.position.y - bounds.size.y / 2,0);
			Vector3 xScreenPos = cam.WorldToScreenPoint (x);
			Vector3 y = new Vector3(target.position.x + bounds.size.x / 2, target.position.y + bounds.size.y / 2,0);
			Vector3 yScreenPos = cam.WorldToScreenPoint (y);
			float reallyWidth = yScreenPos.x - xScreenPos.x;
			float reallyHeight = yScreenPos.y - xScreenPos.y;
			Vector3 realHalf = new Vector3 (reallyWidth / 2, reallyHeight / 2, 0);
			Vector3 realMax = new Vector3 (Screen.width - reallyWidth / 2, Screen.height - reallyHeight / 2, 0);
			Vector3 pos = cam.WorldToScreenPoint(targetPos);
			pos.x = Mathf.Clamp (pos.x, realHalf.x,realMax.x);
			pos.y = Mathf.Clamp (pos.y, realHalf.y,realMax.y);
			target.position = ShareMethods.DiliScreenToWorldPoint (pos,cam);

			DrawLineTo2D.current.fnSetCurrenXNT (target.gameObject);
		}
	}
}
