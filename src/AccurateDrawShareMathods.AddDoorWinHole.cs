/*
 * Adds doors, windows and holes to a wall that a mark was dropped on in the 2D plan view, and
 * keeps the 2D and 3D scene objects in step with the drawing engine. Each add method first checks
 * the drop target: it must be tagged "Wall", wall lengths must not be in forced mode, and the
 * current room must exist and be closed. It then finds the engine wall through
 * getTheCurrentSelectionOfWall, shrinks the mark to fit the wall widget and snaps the drop point
 * onto the wall segment. A throw-away prefab instance gives a probe point on the far side, and
 * checkDoubleFaceAttachmentFaceInFaceWall uses it to look for a facing back wall. The engine's
 * AddDoubleFaceAttachment is then called with one or two walls, and on success each affected room
 * is rerendered once while removed wall marks and walls lose their 2D and 3D objects through
 * destoryWallGObj.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using GaiaDrawingEnginee.ActionResults;
using GaiaDrawingEnginee;
using LitJson;


public partial class AccurateDrawShareMathods : MonoBehaviour {

	//处理2d门 添加
	public void add2DDoor( AddMarkData markData,Vector3 V3,GameObject wall)
	{
		// Adds a door at world point V3 on the 2D wall object. fnDragMarkDontAdd(true) reports
		// that the dragged mark cannot be placed, and the tag check below reports false when the
		// target is a wall.
		if (wall==null)
		{
			CSencesController.Instance.fnDragMarkDontAdd (true);
			return;
		}
		if (wall.CompareTag ("Wall"))
		{
			CSencesController.Instance.fnDragMarkDontAdd (false);
		}
		else
		{
			CSencesController.Instance.fnDragMarkDontAdd (true);
			return;
		}

		GaiaRoom currentroom = AccurateDrawCreateGObj.current.getCurRoom ();
		// Placement is refused while wall lengths are being forced, when there is no current room,
		// or when that room is not closed.
		if (AccurateDrawShareMathods.current.isForceSetwalllength||currentroom==null||currentroom.IsClosed==false) {
			CSencesController.Instance.fnDragMarkDontAdd (true);
			return;
		}

		//判断是不是有门前面
		GaiaWall op_Wall=null;
		// Finds the engine wall whose GUID equals the 2D object's name, the same name-to-GUID
		// pairing that the wall objects below are found by.
		getTheCurrentSelectionOfWall ( wall, out op_Wall);
		List<GaiaDrawingEnginee.Attachment.DoubleFaceAttachment> dFlist= op_Wall.GetDoubleFaceAttachments ();
		// A wall that already holds any double-faced attachment gets no new door. The method
		// returns without a new fnDragMarkDontAdd call, so the false reported above stands.
		if (dFlist!=null&&dFlist.Count > 0)
		{
			return;
		}


		// The wall endpoints used below are in the 2D parent's local space, so the drop point is
		// brought into that space first.
		Vector3 localPos3D=AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(V3);    //全局坐标转换为自己组件内部的。
		int markWidth = 0;
		// The wall widget's pixel width serves as the usable wall length for clamping the mark.
		markWidth = wall.GetComponent<UITexture>().GetComponent<UIWidget>().width;
		// When the door is longer than the wall, it is shortened by a margin and recentred on the
		// wall midpoint. For example, width 80 and Length 90 give Length 70 with the anchor 40
		// from the start, and width 300 gives Length 260 with the anchor 150 along. markWidth/2 is
		// integer division, so 81 gives 40.
		if (markData.Length > markWidth)
		{
			if (markWidth < 100)
			{
				markData.Length = markWidth - 10;
				// Wall points carry plan coordinates in x and z, so the next line moves z into y
				// to match the 2D local space of the drop point.
				localPos3D = Vector3.MoveTowards(op_Wall.StartingPoint.ToVector3(), op_Wall.EndingPoint.ToVector3(), markWidth/2);
				localPos3D.Set(localPos3D.x, localPos3D.z, 0);

			}
			else if (markWidth >= 100)
			{
				markData.Length = markWidth - 40;
				localPos3D = Vector3.MoveTowards(op_Wall.StartingPoint.ToVector3(), op_Wall.EndingPoint.ToVector3(), markWidth/2);
				localPos3D.Set(localPos3D.x, localPos3D.z, 0);
			}
		}

		Specification3 doorSp3=new Specification3 (){
				Length=markData.Length,
				Width=markData.Width,
				Height=markData.Height,
		};

		bool isAdsorb=false;
		// Snap radius in 2D local units that is passed to the segment snapping helper.
		int DefaultAdsorbDistance=40;
		Vector2 curOp_Point = Vector2.zero;

		Vector2 dragOriginPos3D2=new Vector2(localPos3D.x,localPos3D.y);
		Vector2 wallStartPoint = new Vector2(op_Wall.StartingPoint.ToVector3().x, op_Wall.StartingPoint.ToVector3().z);
		Vector2 wallEndPoint = new Vector2(op_Wall.EndingPoint.ToVector3().x, op_Wall.EndingPoint.ToVector3().z);
		// curOp_Point receives the point on the wall segment used as the door anchor from here on,
		// in the same 2D plane as wallStartPoint and wallEndPoint.
		DrawRoomScript.drawRoomScript.shareMathD.GetPointIsAdsorbsSegment (wallStartPoint, wallEndPoint, dragOriginPos3D2, DefaultAdsorbDistance, out curOp_Point, out isAdsorb);

		// Offset of the anchor along the wall from its starting point. It is truncated to int when
		// passed to the engine, so 37.9 becomes 37.
		float startingMarkPointToWallPointDistance =Vector2.Distance (wallStartPoint, curOp_Point);

		//得到门的对齐方向。
		GameObject Temp_2d_door=NGUITools.AddChild (AccurateDrawCreateGObj.current.accurateDraw2DParent, AccurateDrawCreateGObj.current.AccurateDrawDoorPrefab);
		// The temporary prefab instance is placed at the anchor and turned to the wall direction
		// plus 180 degrees, so its child's local axes follow the wall.
		Temp_2d_door.transform.localPosition = new Vector3 (curOp_Point.x, curOp_Point.y, 0);
		float rotateAngel = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(wallStartPoint,wallEndPoint);
		Temp_2d_door.transform.localRotation = Quaternion.Euler(new Vector3(0,0,rotateAngel+180));

		GameObject closingfalngpointGobj = ShareMethods.GetSubGameObjectBySubName (Temp_2d_door, "closingfalngpoint");

		Vector2 closingfalngpoint_Pos = (Vector2)AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint (closingfalngpointGobj.transform.position);
		Vector3 closingfalngpoint_Pos_3D = new Vector3 (closingfalngpoint_Pos.x, 0, closingfalngpoint_Pos.y);
		// Moving the child to local (0, Width + 10) puts it Width + 10 units off the wall across
		// the rotated frame. With Width 24 the probe sits 34 units from the anchor.
		closingfalngpointGobj.transform.localPosition = new Vector3 (0, doorSp3.Width + 10, 0);
		// The probe point TlRPos is read back in parent space; it is what the back-wall search
		// below uses.
		Vector2 TlRPos = (Vector2)AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint (closingfalngpointGobj.transform.position);
		// The instance only served the transform math. Destroy takes effect at the end of the
		// frame, after TlRPos has been read.
		UnityEngine.Object.Destroy (Temp_2d_door);

		//2d
		//prepareing
		GaiaWall _backWall = null;
		Vector3 intersection = Vector3.zero;
		// Looks for a wall facing op_Wall along the line from the anchor to the probe. It returns
		// that wall and the crossing point through out parameters, or leaves _backWall null.
		checkDoubleFaceAttachmentFaceInFaceWall (op_Wall, curOp_Point, TlRPos, out _backWall, out intersection);
		if (_backWall != null)   //有 
		{
			// ww is the offset along the back wall from its start to the crossing point. The
			// Vector3 intersection converts implicitly to a Vector2 of its x and y for this
			// distance.
			float ww = Vector2.Distance (new Vector2(_backWall.StartingPoint.ToVector3().x, _backWall.StartingPoint.ToVector3().z), intersection);
			GameObject _backWall2d = current.get2DWallGObjByName (_backWall.GUID);

			// Two-wall door: the back wall and its offset ww come first, then op_Wall with its own
			// offset, and the margin is 0.
			ManagerDoubleFaceAttachment result = AccurateDrawCreateGObj.current.drawingEnginee.AddDoubleFaceAttachment (_backWall, op_Wall, GaiaDrawingEnginee.Attachment.AttachmentType.Door, doorSp3, (int)ww, (int)startingMarkPointToWallPointDistance,  0);
			if (result.IsSuccess)
			{
				// addMarkByDataNum goes up once for each successful add.
				addMarkByDataNum++;
				// Both old wall objects and their 3D counterparts are removed at once.
				// RenderCurrentRoom below draws the affected rooms again from engine data.
				destoryWallGObj(wall);
				destoryWallGObj(_backWall2d);

				List<string> dealWallNodeguidlist = new List<string> ();
				// Several affected walls can share a room, so room GUIDs are collected to render
				// each room only once.
				foreach (GaiaWall w in result.AffactedWalls)
				{
					if (!dealWallNodeguidlist.Contains (w.Room.GUID))
					{
						dealWallNodeguidlist.Add (w.Room.GUID);
						AccurateDrawCreateGObj.current.RenderCurrentRoom (w.Room);
					}
				}
				// For each wall mark the engine removed, its 2D child, found by GUID name, is
				// destroyed at once, and the 3D object named GUID + "_3DWallMark" is queued for
				// destruction.
				foreach (string wallMarkGUID in result.deleteWallMarkGUIDs)
				{
					GameObject tempGobj = ShareMethods.GetSubGameObjectBySubName (AccurateDrawCreateGObj.current.accurateDraw2DParent, wallMarkGUID);
					if (tempGobj != null)
					{
						GameObject.DestroyImmediate (tempGobj);
					}
					GameObject tempGobj_3DWallMark = GameObject.Find (wallMarkGUID + "_3DWallMark");
					if (tempGobj_3DWallMark != null)
					{
						GameObject.Destroy (tempGobj_3DWallMark);
					}
				}
				// Walls the engine deleted lose their 2D object and, through destoryWallGObj, the
				// 3D wall that shares its name.
				foreach (string wallGuid in result.deleteWallGUIDs)
				{
					GameObject tempGobj = AccurateDrawShareMathods.current.get2DWallGObjByName (wallGuid);
					UnityEngine.Object.Destroy (tempGobj);
					destoryWallGObj (tempGobj);
				}
			}
		}
		else   //没有后墙
		{
			// With no facing wall, the door goes on op_Wall alone at the same offset with margin
			// 0.
			ManagerDoubleFaceAttachment result = AccurateDrawCreateGObj.current.drawingEnginee.AddDoubleFaceAttachment (op_Wall, GaiaDrawingEnginee.Attachment.AttachmentType.Door, doorSp3, (int)startingMarkPointToWallPointDistance,  0,false);
			if (result.IsSuccess)
			{
				addMarkByDataNum++;

				List<string> dealWallNodeguidlist = new List<string> ();
				foreach (GaiaWall w in result.AffactedWalls)
				{
					if (!dealWallNodeguidlist.Contains (w.Room.GUID))
					{
						dealWallNodeguidlist.Add (w.Room.GUID);
						AccurateDrawCreateGObj.current.RenderCurrentRoom (w.Room);
					}
				}
				foreach (string wallMarkGUID in result.deleteWallMarkGUIDs)
				{
					GameObject tempGobj = ShareMethods.GetSubGameObjectBySubName (AccurateDrawCreateGObj.current.accurateDraw2DParent, wallMarkGUID);
					if (tempGobj != null)
					{
						GameObject.DestroyImmediate (tempGobj);
					}

					GameObject tempGobj_3DWallMark = GameObject.Find (wallMarkGUID + "_3DWallMark");
					if (tempGobj_3DWallMark != null)
					{
						GameObject.Destroy (tempGobj_3DWallMark);
					}
				}
				foreach (string wallGuid in result.deleteWallGUIDs)
				{
					GameObject tempGobj = AccurateDrawShareMathods.current.get2DWallGObjByName (wallGuid);
					UnityEngine.Object.Destroy (tempGobj);
					destoryWallGObj (tempGobj);
				}

				// In this branch the dropped wall's objects are removed only after the rooms are
				// rerendered and the cleanup loops have run.
				destoryWallGObj(wall);
			}
		}


	}
	public void destoryWallGObj( GameObject wallGObj)
	{
		// A null object is ignored. Otherwise the 3D wall is found by the 2D object's name, a wall
		// GUID, and both are destroyed immediately, so name lookups later in the same frame no
		// longer find them.
		if (wallGObj != null)
		{
			if (ShareMethods.GetWall3DGObjByWallGUID (wallGObj.name) != null)
			{
				GameObject.DestroyImmediate (ShareMethods.GetWall3DGObjByWallGUID (wallGObj.name));
			}
			GameObject.DestroyImmediate (wallGObj);

		}
	}
	//处理2d窗户 添加
	public void add2DWin(AccurateDrawShareMathods instance, AddMarkData markData,Vector3 V3,GameObject wall){
		// Adds a plain, bay, French or L-shaped window. The wall lookup and back-wall search go
		// through the given instance, and everything else goes through this object or current. The
		// guards match add2DDoor.
		if (wall==null)
		{
			CSencesController.Instance.fnDragMarkDontAdd (true);
			return;
		}
		if (wall.CompareTag ("Wall"))
		{
			CSencesController.Instance.fnDragMarkDontAdd (false);
		}
		else
		{
			CSencesController.Instance.fnDragMarkDontAdd (true);
			return;
		}

		GaiaRoom currentroom = AccurateDrawCreateGObj.current.getCurRoom ();
		if (AccurateDrawShareMathods.current.isForceSetwalllength||currentroom==null||currentroom.IsClosed==false) {
			CSencesController.Instance.fnDragMarkDontAdd (true);
			return;
		}

		GaiaWall op_Wall=null;
		instance.getTheCurrentSelectionOfWall(wall, out op_Wall);
		// A wall that already holds a double-faced attachment gets no window, as with doors.
		List<GaiaDrawingEnginee.Attachment.DoubleFaceAttachment> dFlist= op_Wall.GetDoubleFaceAttachments ();
		if (dFlist!=null&&dFlist.Count > 0)
		{
			return;
		}


		ShareMethods.shareMethods.AddLogStrMessage ("add2DWin 1111", false);



		Vector3 localPos3D = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint (V3);    //全局坐标转换为自己组件内部的。
		int markWidth = 0;
		markWidth = wall.GetComponent<UITexture> ().GetComponent<UIWidget> ().width;
		// Only plain, bay and French windows are clamped, whatever length was asked for. Walls
		// narrower than 15 reject the window with no signal, widths of 200 and up leave Length
		// unchanged, and L windows skip this block.
		if (markData.MarkType == (int)DrawRoomScript.markType.win  /*普通窗*/|| markData.MarkType == (int)DrawRoomScript.markType.baywin || markData.MarkType == (int)DrawRoomScript.markType.Framewin) {
			if (markWidth < 15) {
				return;
			}
			ShareMethods.shareMethods.AddLogStrMessage ("add2DWin markData.MarkType == 5||markData.MarkType == 7||markData.MarkType == 8", false);

			// Example: width 150 gives Length 130 anchored 75 along the wall, and width 50 gives
			// Length 40 anchored 25 along.
			if ( markWidth>= 95 && markWidth < 200) {
				markData.Length = markWidth - 20;
				localPos3D = Vector3.MoveTowards (op_Wall.StartingPoint.ToVector3 (), op_Wall.EndingPoint.ToVector3 (), markWidth/2);
				localPos3D.Set (localPos3D.x, localPos3D.z, 0);
			}
			else if ( markWidth>= 15 && markWidth < 95) {
				markData.Length = markWidth - 10;
				localPos3D = Vector3.MoveTowards (op_Wall.StartingPoint.ToVector3 (), op_Wall.EndingPoint.ToVector3 (), markWidth/2);
				localPos3D.Set (localPos3D.x, localPos3D.z, 0);
			}
		}

		Specification3 winSp3=new Specification3 (){
			Length=markData.Length,
			Width=markData.Width,
			Height=markData.Height,
		};

		// Second leg of an L window, built from Length2 and Width2 with the shared Height. Only
		// the lwin call uses it.
		Specification3 baywinSp3=new Specification3 (){
			Length=markData.Length2,
			Width=markData.Width2,
			Height=markData.Height,
		};


		ShareMethods.shareMethods.AddLogStrMessage ("add2DWin 33333", false);

		bool isAdsorb=false;
		int DefaultAdsorbDistance=40;
		Vector2 curOp_Point = Vector2.zero;

		Vector2 dragOriginPos3D2=new Vector2(localPos3D.x,localPos3D.y);
		Vector2 wallStartPoint = new Vector2(op_Wall.StartingPoint.ToVector3().x, op_Wall.StartingPoint.ToVector3().z);
		Vector2 wallEndPoint = new Vector2(op_Wall.EndingPoint.ToVector3().x, op_Wall.EndingPoint.ToVector3().z);
		// Snaps the drop point onto the wall segment as in add2DDoor; curOp_Point becomes the
		// window anchor.
		DrawRoomScript.drawRoomScript.shareMathD.GetPointIsAdsorbsSegment (wallStartPoint, wallEndPoint, dragOriginPos3D2, DefaultAdsorbDistance, out curOp_Point, out isAdsorb);

		float startingMarkPointToWallPointDistance =Vector2.Distance (wallStartPoint, curOp_Point);

		//得到门的对齐方向。
		GameObject windowGobj=NGUITools.AddChild (AccurateDrawCreateGObj.current.accurateDraw2DParent, AccurateDrawCreateGObj.current.AccurateDrawWinPingKaiPrefab);
		// The casement window prefab provides the probe for every window type.
		windowGobj.transform.localPosition = new Vector3 (curOp_Point.x, curOp_Point.y, 0);
		float rotateAngel = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(wallStartPoint,wallEndPoint);
		windowGobj.transform.localRotation = Quaternion.Euler(new Vector3(0,0,rotateAngel+180));

		GameObject closingfalngpointGobj = ShareMethods.GetSubGameObjectBySubName (windowGobj, "closingfalngpoint");

		Vector2 closingfalngpoint_Pos = (Vector2)AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint (closingfalngpointGobj.transform.position);
		Vector3 closingfalngpoint_Pos_3D = new Vector3 (closingfalngpoint_Pos.x, 0, closingfalngpoint_Pos.y);
		// The probe lies winSp3.Width + 10 off the wall, so deeper windows search further for a
		// back wall.
		closingfalngpointGobj.transform.localPosition = new Vector3 (0, winSp3.Width + 10, 0);
		Vector2 TlRPos = (Vector2)AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint (closingfalngpointGobj.transform.position);
		UnityEngine.Object.Destroy (windowGobj);

		//2D
		//preparing data.
		GaiaWall _backWall = null;
		Vector3 intersection = Vector3.zero;
		// The same back-wall search as for doors, using the probe point TlRPos.
		instance.checkDoubleFaceAttachmentFaceInFaceWall (op_Wall, curOp_Point, TlRPos, out _backWall, out intersection);
		if (_backWall != null)   //有 
		{
			ShareMethods.shareMethods.AddLogStrMessage ("add2DWin _backWall != null", false);

			Vector2 TlPos3DIn2D = new Vector2 (_backWall.StartingPoint.ToVector3 ().x, _backWall.StartingPoint.ToVector3().z);
			GameObject _backWallNode2d=current.get2DWallGObjByName (_backWall.GUID);
			// Offset along the back wall from its start to the crossing point, as with doors.
			float ww = Vector2.Distance (TlPos3DIn2D, intersection);

			// Only win, baywin and Framewin map to an engine type here: Window, BayWindow and
			// FrenchWindow. op_Wall comes first with its offset, then the back wall with ww, and
			// then markData.Margin.
			ManagerDoubleFaceAttachment result=new ManagerDoubleFaceAttachment();
			if (markData.MarkType == (int)DrawRoomScript.markType.win )
			{
				result = AccurateDrawCreateGObj.current.drawingEnginee.AddDoubleFaceAttachment (op_Wall, _backWall, GaiaDrawingEnginee.Attachment.AttachmentType.Window, winSp3, (int)startingMarkPointToWallPointDistance, (int)ww,   markData.Margin);
			} else if(markData.MarkType == (int)DrawRoomScript.markType.baywin)
			{
				result = AccurateDrawCreateGObj.current.drawingEnginee.AddDoubleFaceAttachment (op_Wall, _backWall, GaiaDrawingEnginee.Attachment.AttachmentType.BayWindow, winSp3, (int)startingMarkPointToWallPointDistance, (int)ww,    markData.Margin);
			}else if(markData.MarkType == (int)DrawRoomScript.markType.Framewin)
			{
				result = AccurateDrawCreateGObj.current.drawingEnginee.AddDoubleFaceAttachment (op_Wall, _backWall, GaiaDrawingEnginee.Attachment.AttachmentType.FrenchWindow, winSp3, (int)startingMarkPointToWallPointDistance, (int)ww,    markData.Margin);
			}
			// On failure nothing is cleaned up, and the method ends without a message.
			if (result.IsSuccess)
			{
				ShareMethods.shareMethods.AddLogStrMessage ("add2DWin _backWall != null IsSuccess", false);

				addMarkByDataNum++;

				List<string> dealWallNodeguidlist = new List<string> ();
				// Affected walls or their rooms may be null here, and these are skipped before the
				// dedupe.
				foreach (GaiaWall w in result.AffactedWalls)
				{
					if (w != null && w.Room != null  && !dealWallNodeguidlist.Contains (w.Room.GUID))
					{
						dealWallNodeguidlist.Add (w.Room.GUID);
						AccurateDrawCreateGObj.current.RenderCurrentRoom (w.Room);
					}
				}
				foreach (string wallMarkGUID in result.deleteWallMarkGUIDs)
				{
					GameObject tempGobj = ShareMethods.GetSubGameObjectBySubName (AccurateDrawCreateGObj.current.accurateDraw2DParent, wallMarkGUID);
					if (tempGobj != null)
					{
						GameObject.DestroyImmediate (tempGobj);
					}

					GameObject tempGobj_3DWallMark = GameObject.Find (wallMarkGUID + "_3DWallMark");
					if (tempGobj_3DWallMark != null)
					{
						GameObject.Destroy (tempGobj_3DWallMark);
					}
				}
				foreach (string wallGuid in result.deleteWallGUIDs)
				{
					GameObject tempGobj = AccurateDrawShareMathods.current.get2DWallGObjByName (wallGuid);
					UnityEngine.Object.Destroy (tempGobj);
					destoryWallGObj (tempGobj);
				}
				
				// The dropped wall and the back wall lose their 2D and 3D objects only after the
				// rerender.
				destoryWallGObj(wall);
				destoryWallGObj(_backWallNode2d);


				ShareMethods.shareMethods.AddLogStrMessage ("add2DWin _backWall != null IsSuccess end", false);

				return;
			}
		}
		else   //没有后墙
		{
			ShareMethods.shareMethods.AddLogStrMessage ("add2DWin _backWall == null", false);

			// Single-wall windows pass markData.Margin and true as the last argument, where doors
			// and holes pass 0 and false.
			ManagerDoubleFaceAttachment result= new ManagerDoubleFaceAttachment();
			if (markData.MarkType == (int)DrawRoomScript.markType.win )
			{
				result = AccurateDrawCreateGObj.current.drawingEnginee.AddDoubleFaceAttachment (op_Wall, GaiaDrawingEnginee.Attachment.AttachmentType.Window, winSp3, (int)startingMarkPointToWallPointDistance,  markData.Margin, true);
			} else if(markData.MarkType == (int)DrawRoomScript.markType.baywin)
			{
				result = AccurateDrawCreateGObj.current.drawingEnginee.AddDoubleFaceAttachment (op_Wall, GaiaDrawingEnginee.Attachment.AttachmentType.BayWindow, winSp3, (int)startingMarkPointToWallPointDistance,  markData.Margin, true);
			}else if(markData.MarkType == (int)DrawRoomScript.markType.Framewin)
			{
				result = AccurateDrawCreateGObj.current.drawingEnginee.AddDoubleFaceAttachment (op_Wall, GaiaDrawingEnginee.Attachment.AttachmentType.FrenchWindow, winSp3, (int)startingMarkPointToWallPointDistance,  markData.Margin, true);
			}else if(markData.MarkType == (int)DrawRoomScript.markType.lwin)
			{
				bool isedge = false;
				GaiaPoint edgePoint = null;
				// Looks for an edge point near the anchor on op_Wall. An L window is added only
				// when one is found, at that point, with both leg specifications.
				ifThereIsAPedal (curOp_Point,op_Wall ,out edgePoint, out isedge);  //对齐操作
				if (isedge)
				{
					result = AccurateDrawCreateGObj.current.drawingEnginee.AddDoubleFaceAttachmentLWin (edgePoint, winSp3, baywinSp3, markData.Margin);
				}
				else
				{
					// With no edge point, addMarkByDataNum is set to 2 and the room selection is
					// cleared before returning.
					addMarkByDataNum = 2;
					current.clearRoomSelectedStatus (null);
					return;
				}

			}
			// A failed result shows the engine's ErrorMessage as a toast and stops, so the cleanup
			// below runs only on success.
			if (result == null||!result.IsSuccess)
			{
				CSencesController.Instance.fnNewAlertCommonToast3DToIOS (result.ErrorMessage, 0);
				return;
			}

			{
				
				ShareMethods.shareMethods.AddLogStrMessage ("add2DWin _backWall == null IsSuccess", false);

				addMarkByDataNum++;

				List<string> dealWallNodeguidlist = new List<string> ();
				foreach (GaiaWall w in result.AffactedWalls)
				{
					if (w != null && w.Room != null  && !dealWallNodeguidlist.Contains (w.Room.GUID))
					{
						dealWallNodeguidlist.Add (w.Room.GUID);
						AccurateDrawCreateGObj.current.RenderCurrentRoom (w.Room);
					}
				}
				foreach (string wallMarkGUID in result.deleteWallMarkGUIDs)
				{
					GameObject tempGobj = ShareMethods.GetSubGameObjectBySubName (AccurateDrawCreateGObj.current.accurateDraw2DParent, wallMarkGUID);
					if (tempGobj != null)
					{
						GameObject.DestroyImmediate (tempGobj);
					}

					GameObject tempGobj_3DWallMark = GameObject.Find (wallMarkGUID + "_3DWallMark");
					if (tempGobj_3DWallMark != null)
					{
						GameObject.Destroy (tempGobj_3DWallMark);
					}
				}
				// Deleted walls here go through destoryWallGObj alone, which removes the 2D and 3D
				// objects immediately.
				foreach (string wallGuid in result.deleteWallGUIDs)
				{
					GameObject tempGobj = AccurateDrawShareMathods.current.get2DWallGObjByName (wallGuid);
					destoryWallGObj (tempGobj);
				}

				ShareMethods.shareMethods.AddLogStrMessage ("add2DWin _backWall == null IsSuccess end", false);

			}
		}
	}
		
	public void tempEditLWin(GameObject winGobj, Specification3 ASP3, Specification3 BSP3)
	{
		// Resizes the three legs of an L window preview, L1 to L3, which must exist as children.
		// It sets their marker children pos1 and pos2 to leg corners and keeps the two specs in
		// tempLWinASp3 and tempLWinBSp3. A null object changes nothing.
		if (winGobj != null)
		{
			GameObject L1_gobj=ShareMethods.GetSubGameObjectBySubName (winGobj, "L1");
			L1_gobj.tag = "2DDefaultWinLTag";
			GameObject L2_gobj=ShareMethods.GetSubGameObjectBySubName (winGobj, "L2");
			L2_gobj.tag = "2DDefaultWinLTag";
			GameObject L3_gobj=ShareMethods.GetSubGameObjectBySubName (winGobj, "L3");
			L3_gobj.tag = "2DDefaultWinLTag";

			// L1 takes B's length as height and B's width as width, with both markers at the far
			// end measured downward. For B length 120 and width 24, pos1 is at (24, -120) and pos2
			// at (0, -120).
			L1_gobj.GetComponent<UISprite>().GetComponent<UIWidget>().height=(BSP3.Length);
			L1_gobj.GetComponent<UISprite>().GetComponent<UIWidget>().width=(BSP3.Width);
			ShareMethods.GetSubGameObjectBySubName(L1_gobj,"pos1").transform.localPosition=new Vector3(BSP3.Width,-BSP3.Length,0);
			ShareMethods.GetSubGameObjectBySubName(L1_gobj,"pos2").transform.localPosition=new Vector3(0,-BSP3.Length,0);

			// L2 is the corner piece, B's width across and A's width high, with markers at its two
			// opposite corners, (0, 0) and (B width, A width).
			L2_gobj.GetComponent<UISprite>().GetComponent<UIWidget>().height=(ASP3.Width);
			L2_gobj.GetComponent<UISprite>().GetComponent<UIWidget>().width=(BSP3.Width);
			ShareMethods.GetSubGameObjectBySubName(L2_gobj,"pos1").transform.localPosition=new Vector3(0,0,0);
			ShareMethods.GetSubGameObjectBySubName(L2_gobj,"pos2").transform.localPosition=new Vector3(BSP3.Width,ASP3.Width,0);

			// L3 takes A's length as width and A's width as height, with both markers at x = -A
			// length. For A length 90 and width 24, pos1 is at (-90, 24) and pos2 at (-90, 0).
			L3_gobj.GetComponent<UISprite>().GetComponent<UIWidget>().height=(ASP3.Width);
			L3_gobj.GetComponent<UISprite>().GetComponent<UIWidget>().width=(ASP3.Length);
			ShareMethods.GetSubGameObjectBySubName(L3_gobj,"pos1").transform.localPosition=new Vector3(-ASP3.Length,ASP3.Width,0);
			ShareMethods.GetSubGameObjectBySubName(L3_gobj,"pos2").transform.localPosition=new Vector3(-ASP3.Length,0,0);

			// The stored specs hold the last sizes applied to the preview.
			tempLWinASp3 = ASP3;
			tempLWinBSp3 = BSP3;
		}
	}


	//处理2d洞 添加
	public void add2Dhole(AddMarkData markData,Vector3 V3,GameObject wall){
		// Adds a hole, the engine's Pass type, by the same steps as add2DDoor but with the hole
		// prefab for the probe.
		if (wall==null)
		{
			CSencesController.Instance.fnDragMarkDontAdd (true);
			return;
		}
		if (wall.CompareTag ("Wall"))
		{
			CSencesController.Instance.fnDragMarkDontAdd (false);
		}
		else
		{
			CSencesController.Instance.fnDragMarkDontAdd (true);
			return;
		}

		GaiaRoom currentroom = AccurateDrawCreateGObj.current.getCurRoom ();
		if (AccurateDrawShareMathods.current.isForceSetwalllength||currentroom==null||currentroom.IsClosed==false) {
			CSencesController.Instance.fnDragMarkDontAdd (true);
			return;
		}

		//判断是不是有门前面
		GaiaWall op_Wall=null;
		getTheCurrentSelectionOfWall ( wall, out op_Wall);
		List<GaiaDrawingEnginee.Attachment.DoubleFaceAttachment> dFlist= op_Wall.GetDoubleFaceAttachments ();
		// A wall that already holds a double-faced attachment gets no hole.
		if (dFlist!=null&&dFlist.Count > 0)
		{
			return;
		}


		Vector3 localPos3D=AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(V3);    //全局坐标转换为自己组件内部的。
		int markWidth = 0;
		markWidth = wall.GetComponent<UITexture>().GetComponent<UIWidget>().width;
		// Clamping matches doors: walls under 100 trim 10 and wider walls trim 40, both recentred
		// at markWidth/2.
		if (markData.Length > markWidth)
		{
			if (markWidth < 100)
			{
				markData.Length = markWidth - 10;
				localPos3D = Vector3.MoveTowards(op_Wall.StartingPoint.ToVector3(), op_Wall.EndingPoint.ToVector3(), markWidth/2);
				localPos3D.Set(localPos3D.x, localPos3D.z, 0);

			}
			else if (markWidth >= 100)
			{
				markData.Length = markWidth - 40;
				localPos3D = Vector3.MoveTowards(op_Wall.StartingPoint.ToVector3(), op_Wall.EndingPoint.ToVector3(), markWidth/2);
				localPos3D.Set(localPos3D.x, localPos3D.z, 0);
			}
		}

		Specification3 holeSp3=new Specification3 (){
			Length=markData.Length,
			Width=markData.Width,
			Height=markData.Height,
		};

		bool isAdsorb=false;
		int DefaultAdsorbDistance=40;
		Vector2 curOp_Point = Vector2.zero;

		Vector2 dragOriginPos3D2=new Vector2(localPos3D.x,localPos3D.y);
		Vector2 wallStartPoint = new Vector2(op_Wall.StartingPoint.ToVector3().x, op_Wall.StartingPoint.ToVector3().z);
		Vector2 wallEndPoint = new Vector2(op_Wall.EndingPoint.ToVector3().x, op_Wall.EndingPoint.ToVector3().z);
		DrawRoomScript.drawRoomScript.shareMathD.GetPointIsAdsorbsSegment (wallStartPoint, wallEndPoint, dragOriginPos3D2, DefaultAdsorbDistance, out curOp_Point, out isAdsorb);

		float startingMarkPointToWallPointDistance =Vector2.Distance (wallStartPoint, curOp_Point);

		//得到门的对齐方向。
		GameObject Temp_2d_door=NGUITools.AddChild (AccurateDrawCreateGObj.current.accurateDraw2DParent, AccurateDrawCreateGObj.current.AccurateDrawHolePrefab);
		// The hole prefab is placed and rotated to the wall so its child can give the probe point.
		Temp_2d_door.transform.localPosition = new Vector3 (curOp_Point.x, curOp_Point.y, 0);
		float rotateAngel = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(wallStartPoint,wallEndPoint);
		Temp_2d_door.transform.localRotation = Quaternion.Euler(new Vector3(0,0,rotateAngel+180));

		GameObject closingfalngpointGobj = ShareMethods.GetSubGameObjectBySubName (Temp_2d_door, "closingfalngpoint");

		Vector2 closingfalngpoint_Pos = (Vector2)AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint (closingfalngpointGobj.transform.position);
		Vector3 closingfalngpoint_Pos_3D = new Vector3 (closingfalngpoint_Pos.x, 0, closingfalngpoint_Pos.y);
		// Probe distance is the hole's Width + 10, measured across the wall.
		closingfalngpointGobj.transform.localPosition = new Vector3 (0, holeSp3.Width + 10, 0);
		Vector2 TlRPos = (Vector2)AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint (closingfalngpointGobj.transform.position);
		UnityEngine.Object.Destroy (Temp_2d_door);

		//2d
		//prepareing
		GaiaWall _backWall = null;
		Vector3 intersection = Vector3.zero;
		checkDoubleFaceAttachmentFaceInFaceWall (op_Wall, curOp_Point, TlRPos, out _backWall, out intersection);
		if (_backWall != null)   //有 
		{
			float ww = Vector2.Distance (new Vector2(_backWall.StartingPoint.ToVector3().x, _backWall.StartingPoint.ToVector3().z), intersection);
			GameObject _backWall2d = current.get2DWallGObjByName (_backWall.GUID);

			// Two-wall hole: the back wall and ww come first, then op_Wall with its offset, and
			// the margin is 0.
			ManagerDoubleFaceAttachment result = AccurateDrawCreateGObj.current.drawingEnginee.AddDoubleFaceAttachment (_backWall, op_Wall, GaiaDrawingEnginee.Attachment.AttachmentType.Pass, holeSp3, (int)ww, (int)startingMarkPointToWallPointDistance,  0);
			if (result.IsSuccess)
			{
				addMarkByDataNum++;

				List<string> dealWallNodeguidlist = new List<string> ();
				foreach (GaiaWall w in result.AffactedWalls)
				{
					if (!dealWallNodeguidlist.Contains (w.Room.GUID))
					{
						dealWallNodeguidlist.Add (w.Room.GUID);
						AccurateDrawCreateGObj.current.RenderCurrentRoom (w.Room);
					}
				}
				foreach (string wallMarkGUID in result.deleteWallMarkGUIDs)
				{
					GameObject tempGobj = ShareMethods.GetSubGameObjectBySubName (AccurateDrawCreateGObj.current.accurateDraw2DParent, wallMarkGUID);
					if (tempGobj != null)
					{
						GameObject.DestroyImmediate (tempGobj);
					}

					GameObject tempGobj_3DWallMark = GameObject.Find (wallMarkGUID + "_3DWallMark");
					if (tempGobj_3DWallMark != null)
					{
						GameObject.Destroy (tempGobj_3DWallMark);
					}
				}
				foreach (string wallGuid in result.deleteWallGUIDs)
				{
					GameObject tempGobj = AccurateDrawShareMathods.current.get2DWallGObjByName (wallGuid);
					UnityEngine.Object.Destroy (tempGobj);
					destoryWallGObj (tempGobj);
				}


				// The dropped wall and the back wall's 2D and 3D objects go only after the engine
				// call succeeds.
				destoryWallGObj(wall);
				destoryWallGObj(_backWall2d);
			}
		}
		else   //没有后墙
		{
			// Single-wall hole on op_Wall with margin 0 and false, the same arguments as a
			// single-wall door.
			ManagerDoubleFaceAttachment result = AccurateDrawCreateGObj.current.drawingEnginee.AddDoubleFaceAttachment (op_Wall, GaiaDrawingEnginee.Attachment.AttachmentType.Pass, holeSp3, (int)startingMarkPointToWallPointDistance,  0,false);
			if (result.IsSuccess)
			{
				addMarkByDataNum++;


				List<string> dealWallNodeguidlist = new List<string> ();
				foreach (GaiaWall w in result.AffactedWalls)
				{
					if (!dealWallNodeguidlist.Contains (w.Room.GUID))
					{
						dealWallNodeguidlist.Add (w.Room.GUID);
						AccurateDrawCreateGObj.current.RenderCurrentRoom (w.Room);
					}
				}
				foreach (string wallMarkGUID in result.deleteWallMarkGUIDs)
				{
					GameObject tempGobj = ShareMethods.GetSubGameObjectBySubName (AccurateDrawCreateGObj.current.accurateDraw2DParent, wallMarkGUID);
					if (tempGobj != null)
					{
						GameObject.DestroyImmediate (tempGobj);
					}

					GameObject tempGobj_3DWallMark = GameObject.Find (wallMarkGUID + "_3DWallMark");
					if (tempGobj_3DWallMark != null)
					{
						GameObject.Destroy (tempGobj_3DWallMark);
					}
				}
				foreach (string wallGuid in result.deleteWallGUIDs)
				{
					GameObject tempGobj = AccurateDrawShareMathods.current.get2DWallGObjByName (wallGuid);
					UnityEngine.Object.Destroy (tempGobj);
					destoryWallGObj (tempGobj);
				}

				// In this branch the dropped wall's objects are removed last.
				destoryWallGObj(wall);
			}
		}


	}

	public void getTheCurrentSelectionOfWall( GameObject wall,out GaiaWall _getwall)
	{
			// A linear scan of the engine's walls returns the first wall whose GUID equals the
			// object's name. _getwall is null when none matches.
			GaiaWall op_Wall=null;


			foreach(GaiaWall w in AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetWalls())
			{
				if (w.GUID == wall.name)
				{
					op_Wall = w;
					break;
				}
			}

		_getwall = op_Wall;
	}
}
