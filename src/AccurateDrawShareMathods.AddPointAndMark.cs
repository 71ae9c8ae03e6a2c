/*
 * Handles editing actions in a 2D room-plan editor: closing a room, adding room points, setting
 * wall lengths, dropping marks, editing arc walls and changing comment text. Each action asks the
 * drawing engine on AccurateDrawCreateGObj.current for the change. On success it re-renders the
 * affected rooms and, when asked, records an undo/redo entry. Plan coordinates travel as Vector2
 * or Vector3 x/y and are mapped onto the XZ plane with y set to 0 before they reach the engine.
 * After a wall-length or arc-wall edit, CheckNextSettingObject chooses the next wall, attachment
 * or column that still needs a size and opens its editor. Shared state includes the help step
 * counter on AccurateDrawRoom.current, addMarkByDataNum, and the tapped object on DrawRoomScript.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Dest.Math;
using Newtonsoft.Json;
using GaiaDrawingEnginee;
using GaiaDrawingEnginee.ActionResults;
using GaiaDrawingEnginee.Attachment;

public partial class AccurateDrawShareMathods : MonoBehaviour {

	// 闭合房间
	public void biHeRoom(GameObject biHeBtn, bool isAddUndoRedo = true) {
		// In guided help each close reports the current step and advances the counter; in
		// free-draw help the step is only reported here.
		if (AccurateDrawRoom.current.isHelp) {
			CSencesController.Instance.fnHelpType(AccurateDrawRoom.current.helpCurTap.ToString());
			AccurateDrawRoom.current.helpCurTap++;
		}
		if (AccurateDrawRoom.current.isFreeDrawHelp) {
			CSencesController.Instance.fnFreeDrawHelpType(AccurateDrawRoom.current.helpCurTap.ToString());
		}

		GaiaRoom room = AccurateDrawCreateGObj.current.getCurRoom();
		Vector3 closePoint = Vector3.zero;
		// The button's name picks one of three stored closing positions; any other name leaves the
		// point at the origin. The stored x and y become world x and z.
		if (biHeBtn.name == "biheBtn") {
			closePoint = new Vector3(AccurateDrawCreateGObj.current.biheBtnPos1.x, 0, AccurateDrawCreateGObj.current.biheBtnPos1.y);
		} else if (biHeBtn.name == "biheBtn1") {
			closePoint = new Vector3(AccurateDrawCreateGObj.current.biheBtnPos2.x, 0, AccurateDrawCreateGObj.current.biheBtnPos2.y);
		} else if (biHeBtn.name == "biheBtn3") {
			closePoint = new Vector3(AccurateDrawCreateGObj.current.biheBtnPos3.x, 0, AccurateDrawCreateGObj.current.biheBtnPos3.y);
		}

		// The engine closes the room from its last point to the chosen point; when that fails,
		// nothing else in this method runs.
		if (AccurateDrawCreateGObj.current.drawingEnginee.CloseRoom(room, room.GetLastPoint(), closePoint).IsSuccess) {
			AccurateDrawCreateGObj.current.clearBiHeGObj();
			GaiaRoom closedRoom = AccurateDrawCreateGObj.current.getCurRoom();
			AccurateDrawCreateGObj.current.ClearCurrentRoom(closedRoom);
			DrawRoomScript.drawRoomScript.isDrawRoom = false;
			if (isAddUndoRedo) {
				CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertFreeDrawUndoAndRedo(UndoOrRedoType.FreeDrawBiHe, Vector3.zero, Vector3.zero, null);
			}

			List<GaiaRoom> rooms = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetRooms();
			// The prompts appear only when the data context holds exactly one room after the
			// close.
			if (rooms.Count == 1) {
				PromptData wallPromptData = new PromptData();
				List<GaiaWall> walls = rooms[0].GetWalls();
				// The label is looked up under the second wall's "Sprite_B" child, so the room
				// needs at least two walls here.
				GameObject spriteB = ShareMethods.GetSubGameObjectBySubName(ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, walls[1].GUID), "Sprite_B");
				if (spriteB != null) {
					// A closed room hides the labels of walls with no set size, so the hidden label is searched too.
					UILabel label = spriteB.GetComponentInChildren<UILabel>(true);
					// A temporary child is placed at the label's local x with local y 30,
					// converted to screen space, and destroyed immediately, giving a screen point
					// just off the label.
					GameObject tmpGObj = new GameObject();
					tmpGObj.transform.parent = spriteB.transform;
					tmpGObj.transform.localPosition = new Vector2(label.transform.localPosition.x, 30);
					Vector2 screenV2 = GlobalObject.camera2D.WorldToScreenPoint(tmpGObj.transform.position);
					DestroyImmediate(tmpGObj);
					// The screen point is halved and y is flipped against 768 to get the prompt
					// position; e.g. screen (400, 1000) becomes (200, 268).
					screenV2 /= 2;
					screenV2 = new Vector2(screenV2.x, 768 - screenV2.y);
					wallPromptData.x = screenV2.x;
					wallPromptData.y = screenV2.y;
					wallPromptData.message = "单击墙，可修改墙尺寸";
					wallPromptData.arrowDirection = "top";
				}
				// When "Sprite_B" is not found, this prompt is still sent with PromptData's
				// default fields.
				CSencesController.Instance.fnJingZhunQiangBiaoDiBiaoToast3DToIOS(wallPromptData);

				PromptData materialPromptData = new PromptData();
				materialPromptData.x = 60;
				materialPromptData.y = 90;
				materialPromptData.message = "点开硬装素材从这里拖进房间";
				materialPromptData.arrowDirection = "left";
				CSencesController.Instance.fnJingZhunQiangBiaoDiBiaoToast3DToIOS(materialPromptData);
			}
		}
	}

	// 添加房间点
	public void addPoint(Vector3 v3, bool isAddUndoRedo = true) {
		// In either help mode, step 3 blocks point adding: the method returns without recording or
		// advancing anything.
		if (AccurateDrawRoom.current.isHelp) {
			if (AccurateDrawRoom.current.helpCurTap == 3) {
				return;
			}
			CSencesController.Instance.fnHelpType(AccurateDrawRoom.current.helpCurTap.ToString());
			AccurateDrawRoom.current.helpCurTap += 1;
		}
		if (AccurateDrawRoom.current.isFreeDrawHelp) {
			if (AccurateDrawRoom.current.helpCurTap == 3) {
				return;
			}
			CSencesController.Instance.fnFreeDrawHelpType(AccurateDrawRoom.current.helpCurTap.ToString());
			AccurateDrawRoom.current.helpCurTap += 1;
		}

		GaiaRoom room = AccurateDrawCreateGObj.current.getCurRoom();
		// The incoming x and y are plan coordinates; y is placed on world z.
		Vector3 newPoint = new Vector3(v3.x, 0, v3.y);
		// Points closer than 10 units to the room's last point are ignored; e.g. last point at the
		// origin and a new point at (3,0,4), distance 5, is dropped, while (6,0,8), distance
		// exactly 10, is kept.
		if (Vector3.Distance(newPoint, room.GetLastPoint().ToVector3()) < 10) {
			return;
		}

		AddPointToLineActionResult result = AccurateDrawCreateGObj.current.drawingEnginee.AddPointToRoom(room, room.GetLastPoint(), newPoint);
		if (result.IsSuccess) {
			// The engine's suggested closing points go to the scene builder before the room is
			// re-rendered.
			AccurateDrawCreateGObj.current.createSuggestionClisingPoints(result.SuggestionClosingPoints);
			AccurateDrawCreateGObj.current.ClearCurrentRoom(room);
			if (isAddUndoRedo) {
				// The undo entry stores the raw v3, not the remapped point.
				CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertFreeDrawUndoAndRedo(UndoOrRedoType.FreeDrawAddPoint, v3, Vector3.zero, null);
			}
		}
	}

	// 设置墙长度
	public IEnumerator setTheLengthOfTheWall(int number, GameObject wall, bool isAddUndoRedo) {
		// A clone of the wall's data is taken before the change so the undo entry carries the
		// values it had before.
		RoomWallDto undoWallData = null;
		if (wall != null) {
			undoWallData = ShareMethods.GetWallDataByGUID(wall.name).Clone();
		}

		GaiaWall _wall = wall != null ? current.GetGaiaWallByWallGUID(wall.name) : null;
		if (_wall != null) {
			// The engine receives number whole and also divided by 10 with integer division; e.g.
			// 2345 gives 234.
			int distance = number / 10;
			SetWallDistanceActionResult result = AccurateDrawCreateGObj.current.drawingEnginee.SetWallDistance(_wall.Room, _wall, distance, number);
			// On failure the error is shown, the room's selection is cleared, and
			// ForceSetwalllength is called on the same wall.
			if (!result.IsSuccess) {
				CSencesController.Instance.fnNewAlertCommonToast3DToIOS("尺寸错误 : " + result.ErrorMessage);
				List<GaiaRoom> rooms = new List<GaiaRoom>();
				rooms.Add(_wall.Room);
				clearRoomSelectedStatus(rooms);
				current.ForceSetwalllength(_wall);
			} else {
				// The wall's GUID is added to SetWallDisplay only after a successful change.
				SetWallDisplay.Add(_wall.GUID);
				// 刷新房间
				if (result.refreshRoomGUIDs != null && result.refreshRoomGUIDs.Count > 0) {
					foreach (string GUID in result.refreshRoomGUIDs) {
						GaiaRoom rom = current.GetGaiaRoomByRoomGUID(GUID);
						if (rom != null) {
							AccurateDrawCreateGObj.current.ClearCurrentRoom(rom);
						}
					}
				} else {
					AccurateDrawCreateGObj.current.ClearAllAndRenderRoom(true);
				}

				if (isAddUndoRedo) {
					CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertFreeDrawUndoAndRedo(UndoOrRedoType.FreeDrawChangeWallLength, Vector3.zero, Vector3.zero, undoWallData);
				}
				// The coroutine waits on CheckNextSettingObject, so the next item needing a size
				// is opened after this wall is done.
				yield return StartCoroutine(CheckNextSettingObject(_wall));
			}
		}
	}

	// 根据MarkData.Type 生成该有的Gameobject
	public void addMarkByData(AddMarkData markData, Vector3 addPoint, GameObject hitGObj) {

		// MarkType 1 adds a floor mark, 2 a wall mark, 3 a comment, 4 goes to add2DDoor, 6 to
		// add2Dhole, 5, 7, 8 and 9 to add2DWin, and 10 adds an arc wall; any other value adds
		// nothing.
		switch (markData.MarkType) {
		case 1:
			addRoomFloorMark(markData, addPoint, hitGObj);
			break;

		case 2:
			addWallMark(markData, addPoint, hitGObj);
			break;

		case 3:
			addComment(markData, addPoint);
			break;
		case 4:
			add2DDoor (markData, addPoint, hitGObj);
                break;

		case 5:
			add2DWin (this, markData, addPoint, hitGObj);
			break;
		
		case 6:
			add2Dhole (markData, addPoint, hitGObj);
			break;
		
		case 7:
			add2DWin (this, markData, addPoint, hitGObj);
			break;
			
		case 8:
			add2DWin (this, markData, addPoint, hitGObj);
			break;

		case 9:
			add2DWin (this, markData, addPoint, hitGObj);
			break;
		case 10:
			AddArcWall(markData, addPoint, hitGObj);
			// Setting the counter to 2 keeps the size hint below from appearing after an arc wall.
			addMarkByDataNum = 2;
			break;
		default:

			break;
		}

		// The size hint shows only when addMarkByDataNum equals 1; addRoomFloorMark raises it by
		// one on success, so the result depends on its value before the call.
		if (addMarkByDataNum == 1) {
			PromptData promptData = new PromptData();
			Vector3 vectorTmp = GlobalObject.camera2D.WorldToScreenPoint(addPoint);
			// The same halving and flip against 768 as in biHeRoom turns the drop point into a
			// prompt position.
			vectorTmp /= 2;
			vectorTmp = new Vector2(vectorTmp.x, 768 - vectorTmp.y);
			promptData.x = vectorTmp.x;
			promptData.y = vectorTmp.y;
			promptData.message = "双击素材，可修改素材尺寸";
			promptData.arrowDirection = "top";
			CSencesController.Instance.fnJingZhunQiangBiaoDiBiaoToast3DToIOS(promptData);
		}
	}

    #region 曲面墙

	/// <summary>
	/// Updates an arc wall through the engine. It refreshes rooms the same way as
	/// setTheLengthOfTheWall and then starts CheckNextSettingObject without waiting on it. A failed
	/// update changes nothing.
	/// </summary>
	public void UpdateArcWall(GaiaDrawingEnginee.GaiaWall _wall, int length, int arcOrientation, int arcDepth)
	{
		SetWallDistanceActionResult result = AccurateDrawCreateGObj.current.drawingEnginee.UpdateArcWall(_wall, length, arcOrientation, arcDepth);

		if (result.IsSuccess)
		{
			// 刷新房间
			if (result.refreshRoomGUIDs != null && result.refreshRoomGUIDs.Count > 0)
			{
				foreach (string GUID in result.refreshRoomGUIDs)
				{
					GaiaRoom rom = current.GetGaiaRoomByRoomGUID(GUID);
					if (rom != null)
					{
						AccurateDrawCreateGObj.current.ClearCurrentRoom(rom);
					}
				}
			}
			else
			{
				AccurateDrawCreateGObj.current.ClearAllAndRenderRoom(true);
			}
			StartCoroutine(CheckNextSettingObject(_wall));
		}
	}

	public void DeleteArcWall(GaiaDrawingEnginee.GaiaWall _wall)
	{
		// The scene objects are removed only when the engine lists deleted walls; in that case the
		// listed wall marks are removed too, all rooms are re-rendered, and the current wall
		// selection is cleared.
		DeleteArcWallActionResult result = AccurateDrawCreateGObj.current.drawingEnginee.DeleteArcWall(_wall);
		if (result.IsSuccess)
		{
			if (result.deleteWallGUIDs != null && result.deleteWallGUIDs.Count > 0)
			{
				//删除相关墙对应的物体
				foreach (string GUID in result.deleteWallGUIDs)
				{
					// Objects are located by GUID with GameObject.Find, so the wall objects must
					// be named by their GUIDs.
					GameObject gObj = GameObject.Find(GUID);
					GameObject.Destroy(gObj);
				}

				//删除开门位 门窗墙洞
				foreach (string GUID in result.deleteWallMarkGUIDs)
				{
					GameObject gObj = GameObject.Find(GUID);
					GameObject.Destroy(gObj);
				}

				// 刷新房间
				AccurateDrawCreateGObj.current.ClearAllAndRenderRoom(true);

				AccurateDrawCreateGObj.current.curGaiaWall = null;
			}
		}
	}

	/// <summary>
	/// The drop must hit an object tagged "Wall"; a rejection reports true to fnDragMarkDontAdd and
	/// returns, and passing the tag check reports false.
	/// </summary>
	public void AddArcWall(AddMarkData markData, Vector3 V3, GameObject wall) {
		if (wall == null) {
			CSencesController.Instance.fnDragMarkDontAdd (true);
			return;
		} else {
			if (!wall.CompareTag ("Wall")) {
                CSencesController.Instance.fnDragMarkDontAdd(true);
				return;
			} else {
				CSencesController.Instance.fnDragMarkDontAdd (false);
			}
		}

		GaiaRoom room = AccurateDrawCreateGObj.current.getCurRoom();
		// The drop is rejected while isForceSetwalllength is set or while the current room is not
		// closed.
		if (AccurateDrawShareMathods.current.isForceSetwalllength || !room.IsClosed) {
			CSencesController.Instance.fnDragMarkDontAdd (true);
			return;
		}

		GaiaWall hitWall;
		getTheCurrentSelectionOfWall(wall, out hitWall);
		// A wall carrying any double-face attachment gets no arc. The method returns silently
		// after false has already been reported to fnDragMarkDontAdd.
		List<DoubleFaceAttachment> doubleFaceAttachments = hitWall.GetDoubleFaceAttachments();
		if (doubleFaceAttachments != null && doubleFaceAttachments.Count > 0)
		{
			return;
		}
		// 转化为物体的localPosition为计算坐标
		V3 = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(V3);
		Vector2 v2 = new Vector2(V3.x, V3.y);
		// The wall length is rounded up to a whole number before the size rules below.
		int wallLength = Mathf.CeilToInt(hitWall.GetWallRealDistance());

		// A wall shorter than 100 gets an arc one third of its length, centred on the wall
		// whatever the drop point; e.g. length 90 gives an arc length of 30 with its centre 30 +
		// 15 = 45 from the start.
		if (wallLength < 100)
		{
			markData.Length = wallLength / 3;
			v2 = Vector2.MoveTowards(hitWall.StartingPoint.ToVector2(), hitWall.EndingPoint.ToVector2(), wallLength / 3 + markData.Length / 2);
		}
		else
		{
			// On longer walls, a drop within half the arc length of either end is moved so the arc
			// ends 20 units in from that end. E.g. arc length 60 dropped 10 from the start puts
			// the centre at 50, so the arc spans 20 to 80.
			if ((int)Vector2.Distance(v2, hitWall.StartingPoint.ToVector2()) < markData.Length * 0.5)
			{
				v2 = Vector2.MoveTowards(hitWall.StartingPoint.ToVector2(), hitWall.EndingPoint.ToVector2(), markData.Length / 2 + 20);
				v2 = new Vector3(v2.x, v2.y);
			}
			else if ((int)Vector2.Distance(v2, hitWall.EndingPoint.ToVector2()) < markData.Length * 0.5)
			{
				v2 = Vector2.MoveTowards(hitWall.EndingPoint.ToVector2(), hitWall.StartingPoint.ToVector2(), markData.Length / 2 + 20);
				v2 = new Vector3(v2.x, v2.y);
			}
		}

		// Orientation is 0 and depth is half the arc length. The start offset is the centre's
		// distance from the wall start minus half the length. Length and depth are scaled by 10
		// and the offset is not; e.g. centre 50 and length 60 give offset 20, length 600 and depth
		// 300.
		int arcOr = 0;
		int arcDe = markData.Length / 2;
		AddArcWallActionResult result = AccurateDrawCreateGObj.current.drawingEnginee.AddArcWall(hitWall, Vector2.Distance(v2, hitWall.StartingPoint.ToVector2()) - markData.Length / 2, markData.Length*10, arcOr, arcDe*10);


		if (result.IsSuccess) {
			List<string> strs = new List<string>();

			// Each room touched by the refreshed walls is re-rendered once, tracked by its GUID in
			// strs.
			foreach (GaiaWall _wall in result.refreshWalls) {
				if (!strs.Contains(_wall.Room.GUID)) {
					strs.Add(_wall.Room.GUID);

					AccurateDrawCreateGObj.current.RenderCurrentRoom(_wall.Room);
				}
			}

			//删除开门位 门窗墙洞
			foreach(string GUID in result.deleteWallMarkGUIDs)
			{
				GameObject gObj = GameObject.Find(GUID);
				GameObject.Destroy(gObj);
			}

			// The wall object the engine replaced is destroyed, and destoryWallGObj is also run on
			// it and on the hit wall.
			GameObject gObjWall = get2DWallGObjByName(result.deleteWallGUID);
			Destroy(gObjWall);
			destoryWallGObj(gObjWall);
			destoryWallGObj(wall);
		}
	}

	#endregion

	// 添加房间标记
	public void addRoomFloorMark(AddMarkData markData, Vector3 FloorMarkPosint, GameObject floorGObj) {
		// The drop must hit an object tagged "Floor"; a rejection reports true to
		// fnDragMarkDontAdd.
		if (floorGObj == null) {
			CSencesController.Instance.fnDragMarkDontAdd (true);
			return;
		}

		if (!floorGObj.CompareTag ("Floor")) {
			CSencesController.Instance.fnDragMarkDontAdd (true);
			return;
		}
		CSencesController.Instance.fnDragMarkDontAdd (false);

		// 转化为物体的localPosition为计算坐标
		if (ShareMethods.CheckPlatformIsiOS()) {
			FloorMarkPosint = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(FloorMarkPosint);
		}
        
        Specification3 specification = new Specification3() { Length = markData.Length, Width = markData.Width, Height = markData.Height };
		Vector3 _position = new Vector3(FloorMarkPosint.x, 0, FloorMarkPosint.y);
		// The mark's name selects the floor mark type, and names not matched fall back to
		// LowWaterLevel.
		RoomFloorMarkType roomFloorMarkType = RoomFloorMarkType.LowWaterLevel;

		switch (markData.Name) {
		case "柱子":
			roomFloorMarkType = RoomFloorMarkType.Pillar;
			break;
		case "马桶位":
			roomFloorMarkType = RoomFloorMarkType.Toilet;
			break;
		case "地漏位":
			roomFloorMarkType = RoomFloorMarkType.Drain;
			break;
		case "上水位":
			roomFloorMarkType = RoomFloorMarkType.UpWaterLevel;
			break;
		case "下水位":
			roomFloorMarkType = RoomFloorMarkType.LowWaterLevel;
			break;
		case "燃气管":
			roomFloorMarkType = RoomFloorMarkType.Pipe;
			break;
		default:
			break;
		}


		// The room GUID is the floor object's name up to its first underscore; e.g. "abc_floor"
		// gives "abc". When no room matches, nothing is added even though false was already
		// reported.
		GaiaRoom _room = current.GetGaiaRoomByRoomGUID (floorGObj.name.Split ('_') [0]);
		if (_room != null) {
			List<Vector3> allPoints = _room.GetV3Points();
			ManagerRoomFloorMarkResult _result = AccurateDrawCreateGObj.current.drawingEnginee.AddRoomFloorMark(_room, roomFloorMarkType, _position, specification);
			if (_result.IsSuccess) {
				// A successful add raises the counter that addMarkByData checks to decide on the
				// size hint.
				addMarkByDataNum++;
				AccurateDrawCreateGObj.current.CreateFloorMarkGobjByFloorMark (_result.AffactedRoomFloorMark);
			}
		}
	}

    

    #region 备注板代码
	/// <summary>
	/// The comment comes from the tapped object's CommentData; with no tapped object, null is
	/// passed to the engine. When the update fails, the error is shown and the displayed content is
	/// not refreshed.
	/// </summary>
	public void setBeiZhuInput(string input) {
		Comment _comment = null;
		if (DrawRoomScript.drawRoomScript.ontapGObj != null) {
			_comment = DrawRoomScript.drawRoomScript.ontapGObj.GetComponent<CommentData>().myComment;
		}
		ManagerCommentResult _result = AccurateDrawCreateGObj.current.drawingEnginee.UpdateCommentContent(_comment, input);
        if (!_result.IsSuccess)
        {
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS("尺寸错误 : " + _result.ErrorMessage);
            return;
        }

		StartCoroutine(AccurateDrawCreateGObj.current.refreshCurTapCommentContent(_comment));
	}
	#endregion


    #region 强标地标

    public IEnumerator CheckNextSettingObject(GaiaWall _wall) {
        // A 0.1 second wait comes first, and the search runs only when ProviderType is 2 and the
        // wall returns a re-sequenced wall list.
        yield return new WaitForSeconds(0.1f);
        ShareMethods.shareMethods.AddLogStrMessage("CheckNextSettingObject 1111", false);
        if (ShareMethods.currentProgramData.ProviderType == 2 && _wall != null && _wall.GetReSequenceAllWalls() != null) {
			List<GaiaWall> gaiaRoomWalls = _wall.GetReSequenceAllWalls();
			GaiaWall _needSettingObjectDataWall = null;
            // Walls are scanned in the engine's re-sequenced order. The first unset wall ends the
            // scan. A set wall with any unset double-face attachment is also picked, but scanning
            // continues, so a later pick replaces it. E.g. A (set, one attachment unset), B (set),
            // C (unset) gives C; without C it gives A.
            foreach (GaiaWall _wallTmp in gaiaRoomWalls)
            {
                if (_wallTmp != null)
				{
                    if (_wallTmp.isSetted)
					{
						List<DoubleFaceAttachment> doubleFaceAttachments = _wallTmp.GetDoubleFaceAttachments();
						if (doubleFaceAttachments != null && doubleFaceAttachments.Count > 0)
						{
							foreach (DoubleFaceAttachment doubleFaceAttachment in doubleFaceAttachments)
							{
								if (doubleFaceAttachment != null && !doubleFaceAttachment.isSetted)
								{
									_needSettingObjectDataWall = _wallTmp;
								}
							}
						}
					}
					else
					{
						_needSettingObjectDataWall = _wallTmp;
						break;
					}
				}
			}

			ShareMethods.shareMethods.AddLogStrMessage("CheckNextSettingObject 222", false);
			if (_needSettingObjectDataWall != null)
            {
				// When the picked wall has double-face attachments, the first non-null one in its
				// list is selected in the scene and its editor is opened.
				List<DoubleFaceAttachment> doubleFaceAttachments = _needSettingObjectDataWall.GetDoubleFaceAttachments();
				if (doubleFaceAttachments != null && doubleFaceAttachments.Count > 0)
				{
					ShareMethods.shareMethods.AddLogStrMessage("CheckNextSettingObject 3333", false);
					foreach (DoubleFaceAttachment doubleFaceAttachment in doubleFaceAttachments)
					{
						if (doubleFaceAttachment != null)
						{
							GameObject gObjTmp = ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, doubleFaceAttachment.GUID);
							DrawRoomScript.drawRoomScript.ontapGObj = gObjTmp;
							DrawLineTo2D.current.setCurDrawLine2DObj(gObjTmp, DrawLineTo2D.current.lastTapPos, true);
							AccurateDrawCreateGObj.current.curTapObj = gObjTmp;
							AccurateDrawCreateGObj.current.curDoubleFaceAttachment = doubleFaceAttachment;
							AccurateDrawRoom.current.doubleTapDefaultDoubleFaceAttachment(doubleFaceAttachment);
							break;
						}
					}
				}
                else
                {
					// Otherwise the wall's marks are searched for the first wall column or flue.
					// Only when the wall has no marks is widthRelationWallColumnGUID, if longer
					// than 5 characters, looked up as the mark instead.
					bool NotContainsColumn = true;
					List<GaiaDrawingEnginee.Attachment.WallMark> _wallMarks = _needSettingObjectDataWall.GetRoomWallMarks();
					GaiaDrawingEnginee.Attachment.WallMark _wallMark = null;
					if (_wallMarks != null && _wallMarks.Count > 0)
                    {
                        foreach (WallMark mark in _wallMarks)
						{
							if (mark != null)
							{
								if (mark.WallMarkType == GaiaDrawingEnginee.Attachment.WallMarkType.WallColumn || mark.WallMarkType == GaiaDrawingEnginee.Attachment.WallMarkType.Flue)
								{
									NotContainsColumn = false;
									_wallMark = mark;
									break;
								}
							}
						}
					}
                    else if(_needSettingObjectDataWall.widthRelationWallColumnGUID != null && _needSettingObjectDataWall.widthRelationWallColumnGUID.Length > 5)
                    {
						_wallMark = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetWallMark(_needSettingObjectDataWall.widthRelationWallColumnGUID);
						NotContainsColumn = false;
					}

					ShareMethods.shareMethods.AddLogStrMessage("CheckNextSettingObject 4444", false);
					// With no column or flue, the current product selection is cleared; an arc
					// wall's data goes to ArcWallDataToIos, and a straight wall goes to
					// ForceSetwalllength.
					if (NotContainsColumn)
                    {
						DrawLineTo2D.current.currentDrawLine2DProductObj = null;
						if (_needSettingObjectDataWall.isArcWall)
						{
							DrawCastingBase.drawCastingBase.ArcWallDataToIos(_needSettingObjectDataWall);
						}
						else
						{
							AccurateDrawShareMathods.current.ForceSetwalllength(_needSettingObjectDataWall);
						}
					}
                    else
                    {
						// The mark's editor opens only when both the mark and its scene object are
						// found; otherwise nothing is opened.
						if (_wallMark != null)
                        {
							GameObject gObjTmp = ShareMethods.GetSubGameObjectBySubName(AccurateDrawCreateGObj.current.accurateDraw2DParent, _wallMark.GUID);
							if (gObjTmp != null)
							{
								DrawRoomScript.drawRoomScript.ontapGObj = gObjTmp;
								DrawLineTo2D.current.setCurDrawLine2DObj(gObjTmp, DrawLineTo2D.current.lastTapPos, true);
								AccurateDrawCreateGObj.current.curTapObj = gObjTmp;
								AccurateDrawCreateGObj.current.curWallMark = _wallMark;
								AccurateDrawRoom.current.doubleTapWallMark(AccurateDrawCreateGObj.current.curWallMark);
							}
						}
					}
					ShareMethods.shareMethods.AddLogStrMessage("CheckNextSettingObject 5555", false);
				}
            }
		}
    }
    #endregion

	// 查找门窗对面所在的其他房间的墙及交点
	public void checkDoubleFaceAttachmentFaceInFaceWall(GaiaWall backWall, Vector2 addV2, Vector2 movedV2, out GaiaWall faceWall, out Vector3 faceWallIntersectionPoint)
	{
		// Walls of backWall's own room are skipped. A candidate matches when
		// shareMathD.GetIntersection returns 0 for it and backWall, and the segment from addV2 to
		// movedV2 crosses it at a single point. The last match in the list wins; with no match,
		// both outputs stay null and zero.
		faceWall = null;
		faceWallIntersectionPoint = Vector3.zero;
		Segment2 moveSegment = new Segment2(addV2, movedV2);
		foreach (GaiaWall _wall in AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetWalls())
		{
			if (_wall.Room.GUID != backWall.Room.GUID)
			{
				// Wall endpoints are read as plan coordinates from their x and z.
				Vector2 wallStart = new Vector2(_wall.StartingPoint.ToVector3().x, _wall.StartingPoint.ToVector3().z);
				Vector2 wallEnd = new Vector2(_wall.EndingPoint.ToVector3().x, _wall.EndingPoint.ToVector3().z);
				Vector2 backWallStart = new Vector2(backWall.StartingPoint.ToVector3().x, backWall.StartingPoint.ToVector3().z);
				Vector2 backWallEnd = new Vector2(backWall.EndingPoint.ToVector3().x, backWall.EndingPoint.ToVector3().z);
				Segment2 wallSegment = new Segment2(wallStart, wallEnd);
				Vector2 crossPoint = Vector2.zero;
				Segment2Segment2Intr intersection;
				if (DrawRoomScript.drawRoomScript.shareMathD.GetIntersection(wallStart, wallEnd, backWallStart, backWallEnd, out crossPoint) == 0
					&& Intersection.FindSegment2Segment2(ref moveSegment, ref wallSegment, out intersection)
					&& intersection.IntersectionType == IntersectionTypes.Point)
				{
					faceWallIntersectionPoint = intersection.Point0;
					faceWall = _wall;
				}
			}
		}
	}
}
