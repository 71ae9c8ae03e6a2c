/*
 * Lets the user drag one wall segment of a BoDaXian outline in the 3D view, moving the wall across
 * its own direction. OnPress sets the shared drag flags and tints the object while it is pressed.
 * OnDrag moves both endpoint DTOs of the matching wall and refreshes the outline on each drag
 * event, and the release refreshes it once more with true and clears the flags. Input is ignored
 * while the 2D and 3D views are locked.
 */
using UnityEngine;

public class DragBodaxian : MonoBehaviour {
	public Vector3 scale = Vector3.one;
	
	private Vector3 mLastPos = Vector3.zero;
	public Transform target;
	private Plane referencePlane;
	private bool isPressed = false;

	/// <summary>
	/// Last pointer hit in the local space of GlobalObject.lines, the same space as the positions
	/// written to the endpoint DTOs.
	/// </summary>
	private Vector3 currentWallVs;
	void OnPress (bool pressed)
	{
		if (CSencesController.Instance.IsLock2Dand3D) {
			return;
		}
		isPressed = pressed;
		if (pressed)
		{
			mLastPos = UICamera.lastHit.point;
			Transform t = UICamera.currentCamera.transform;
			referencePlane = new Plane(t.rotation * Vector3.back, mLastPos);
			target = transform;
			DrawRoomScript.drawRoomScript.isMovePointOrWall = true;

			ShareMethods.isDragWallandPoint = true;
			GetComponent<Renderer> ().material.color = new Color (1, 0.7647059f, 0.7647059f);

			RaycastHit hit;
			if (Physics.Raycast(ShareMethods.DiliScreenPointToRay(Input.mousePosition,UICamera.mainCamera), out hit))
			{
				currentWallVs = GlobalObject.lines.transform.InverseTransformPoint(hit.point);
			}
		}
		else
		{
			BoDaXianDto boDaXianDto = GetComponent<FurnitureInfo3D>().boDaXianDto;
			if (boDaXianDto != null) {
				DownloadAndCreateAssect.downloadAndCreateAssect.RefulshBoDaXian (boDaXianDto, true);
			}
			DrawRoomScript.drawRoomScript.isMovePointOrWall = false;
			ShareMethods.isDragWallandPoint = false;
			GetComponent<Renderer> ().material.color = new Color (1, 1, 1);
		}
	}

	void OnDrag (Vector2 delta)
	{
		if (CSencesController.Instance.IsLock2Dand3D) {
			return;
		}
		Vector3 pos = new Vector3 ();
		RaycastHit hit;
		if (Physics.Raycast(ShareMethods.DiliScreenPointToRay(Input.mousePosition,UICamera.mainCamera), out hit))
		{
			pos = GlobalObject.lines.transform.InverseTransformPoint(hit.point);
			DrawRoomScript.drawRoomScript.followMouseGObj.transform.position = hit.point;
		} else {
			return;
		}
		BoDaXianDto boDaXianDto = GetComponent<FurnitureInfo3D>().boDaXianDto;
		if (boDaXianDto != null) {
			// The wall is found by this GameObject's name, and its endpoints by their GUIDs.
			BoDaXianWallDto boDaXianWallDto = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianWallDto (name,boDaXianDto);
			BoDaXianPointDto pointDto1 = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianPointDto (boDaXianWallDto.BeginPointGUID,boDaXianDto);
			BoDaXianPointDto pointDto2 = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianPointDto (boDaXianWallDto.EndPointGUID,boDaXianDto);
			if(pointDto1!=null){
				Vector2 beginV2 = new Vector2 ((float)pointDto1.X,(float)pointDto1.Y);
				Vector2 endV2 = new Vector2 ((float)pointDto2.X,(float)pointDto2.Y);
				float Wangli = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine (beginV2,endV2);
				//是横向的
				float moveX = 0;
				float moveY = 0;
				// Walls within 45 degrees of horizontal move along Y and all others along X. Both
				// endpoints get the same coordinate, so the wall becomes exactly horizontal or
				// vertical at the pointer. Example: an angle of 10 sets both Y values to pos.y,
				// while 90 or exactly 45 sets both X values.
				if (Wangli < 45||(Wangli<225&&Wangli>135)||(Wangli>315)) {
					moveY = pos.y - currentWallVs.y;
					currentWallVs = new Vector3 (currentWallVs.x,currentWallVs.y + moveY,currentWallVs.z);
					// pos comes from the ray hit; a drag whose ray hits nothing returns before
					// reaching here.
					pointDto1.Y = pos.y;
					pointDto2.Y = pos.y;
				} else {
					moveX = pos.x - currentWallVs.x;
					currentWallVs = new Vector3 (currentWallVs.x +moveX , currentWallVs.y,currentWallVs.z);
					pointDto1.X = pos.x;
					pointDto2.X = pos.x;
				}
				// Passes false while dragging; the release in OnPress passes true.
				DownloadAndCreateAssect.downloadAndCreateAssect.RefulshBoDaXian (boDaXianDto, false);
			}
		}
	}
	
}
