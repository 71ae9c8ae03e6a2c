/*
 * Handles a double tap or long press on the 2D plan by branching on the tag of the collider in
 * UICamera.lastHit. Furniture goes to doubleTapFurniture, floor marks go to the floor-mark
 * handler, and windows, doors and holes build a "ClickWindow" ChangeType payload for
 * _SendJsonToIOS. Floors open the room menu through TwoClickRoom or start room deletion. Hits that
 * no branch claims fall back to the accurate-draw double tap. The methods share state through
 * currentChooseProduct, currentChooseRoom, currentChooseWall and the tap stack in
 * DrawLineTo2D.current (lastTapPos, allTapGObjs), so the stack must be updated before
 * doubleTapFurniture reads it. doubleTapFurniture calls UnselectedRoom to restore wall colours
 * before it opens a product menu.
 */
using UnityEngine;
using System.Collections.Generic;
using DilitechUnityShare;
using System;
using Newtonsoft.Json;
using GaiaDrawingEnginee.Attachment;

public partial class DrawRoomScript : MonoBehaviour {

	/// <summary>
	/// 长按或者双击问题
	/// </summary>
	/// <param name="gesturePosition"></param>
	/// <param name="isLongPress"></param>
	void onDoubleTapAndLongPress(Vector2 gesturePosition, bool isLongPress)
	{
		// Every branch reads UICamera.lastHit rather than raycasting from gesturePosition, so the
		// gesture does nothing unless the last UI raycast hit a collider.
		if (UICamera.lastHit.collider != null)
		{
			// isLastTap stays true only for Point, Wall, boDaXian, loading-box and unmatched hits,
			// which then reach the accurate-draw fallback at the end.
			bool isLastTap = true;
			ChangeType mTypeParameters = new ChangeType();
			// On phones the menu anchor is the hit point projected to screen space and normalized
			// to 0..1, with Y flipped so that 0 is the top. For example, a hit at (540, 1500) on a
			// 1080x1920 screen gives X 0.5 and Y (1920-1500)/1920 ≈ 0.219.
			if (ShareMethods.curDeviceType == MyDeviceType.iOS || ShareMethods.curDeviceType == MyDeviceType.Android)
			{
				mTypeParameters.MenuLocation = new ShowMenuControllerPointDto();
				Vector3 hitScreenPos = GlobalObject.camera2D.WorldToScreenPoint(UICamera.lastHit.point);
				mTypeParameters.MenuLocation.X = hitScreenPos.x / Screen.width;
				mTypeParameters.MenuLocation.Y = (Screen.height - hitScreenPos.y) / Screen.height;
			}
			if (UICamera.lastHit.collider.CompareTag("Furniture"))
			{
				isLastTap = false;
				// OverlapProductSuperstratum chooses a furniture object at the gesture position;
				// when it returns null, the collider the UI raycast hit is used instead.
				GameObject hitGameObject = ShareMethods.OverlapProductSuperstratum(new Vector2(gesturePosition.x, gesturePosition.y));
				if (hitGameObject == null)
				{
					hitGameObject = UICamera.lastHit.collider.gameObject;
				}
				// A tap farther than tapPointDistanceNum from the previous tap starts a new stack:
				// the old entries are cleared and lastTapPos moves here. A nearer tap keeps the
				// earlier entries, so repeated taps at one spot build on the same stack.
				if (Vector2.Distance(DrawLineTo2D.current.lastTapPos, gesturePosition) > ShareMethods.tapPointDistanceNum)
				{
					DrawLineTo2D.current.clearAllTapGObj();
					DrawLineTo2D.current.lastTapPos = gesturePosition;
				}
				// The furniture under the tap joins the tap stack that the list of stacked products reads.
				foreach (RaycastHit hit in Physics.RaycastAll(ShareMethods.DiliScreenPointToRay(gesturePosition, GlobalObject.camera2D), 1000f))
				{
					// The Contains check keeps each GameObject once in allTapGObjs, in first-seen
					// order, however often the same spot is tapped.
					if (hit.collider.CompareTag("Furniture") && !DrawLineTo2D.current.allTapGObjs.Contains(hit.collider.gameObject))
					{
						DrawLineTo2D.current.allTapGObjs.Add(hit.collider.gameObject);
					}
				}
				// The hit object's name is looked up as a floor-mark GUID. A match goes to the
				// floor-mark handler. Otherwise the product path runs with isDisplayList true, so
				// a large stack can be shown as a list.
				RoomFloorMark cFloorMark = AccurateDrawShareMathods.current.GetRoomFloorMarkByGUID(hitGameObject.name);
				if (cFloorMark != null)
				{
					AccurateDrawRoom.current.doubleTapFloorMark(cFloorMark);
				}
				else
				{
					doubleTapFurniture(hitGameObject, true);
				}
			}
			else if (UICamera.lastHit.collider.CompareTag("Point"))
			{
				// Points are deleted only in ProviderVersion 1 and only on non-phone devices. On
				// iOS and Android nothing happens here, and because isLastTap stays true, the
				// fallback at the end may run.
				if (ShareMethods.currentProgramData.ProviderVersion == 1)
				{
					if (ShareMethods.curDeviceType != MyDeviceType.iOS && ShareMethods.curDeviceType != MyDeviceType.Android)
					{
						ShareMethods.shareMethods.AddLogStrMessage("longpress DeleteSinglePoint begin", false);
						currentChoosePoint = UICamera.lastHit.collider.gameObject;
						DeleteSinglePoint(currentChoosePoint, true);
					}
				}
			}
			else if (UICamera.lastHit.collider.CompareTag("Wall"))
			{
			}
			else if (UICamera.lastHit.collider.CompareTag("Window") ||
				(ShareMethods.currentProgramData.ProviderType == 1 && UICamera.lastHit.collider.CompareTag("2DDefaultWinTag")))
			{
				isLastTap = false;
				ShareMethods.shareMethods.AddLogStrMessage("OnLongPress Window", false);
				// The gesture kind is passed to OnDragMoveBegin so that drag handling starts in
				// long-press or double-tap mode before the menu payload is built.
				if (isLongPress)
				{
					DrawLineTo2D.current.OnDragMoveBegin(1, gesturePosition, My2DFingerGestureType.My2DLongPress,false);
				}
				else
				{
					DrawLineTo2D.current.OnDragMoveBegin(1, gesturePosition, My2DFingerGestureType.My2DDoubleTap,false);
				}
				currentChooseProduct = UICamera.lastHit.collider.gameObject;
				if (currentChooseProduct != null)
				{
					FurnitureInfo3D mFurnitureInfo = currentChooseProduct.GetComponent<FurnitureInfo3D>();
					// A payload is sent only when the object carries a FurnitureInfo3D with a
					// window record; otherwise the drag has started but no menu is requested.
					if (mFurnitureInfo != null && mFurnitureInfo.GetMyWinDto(false) != null)
					{
						RoomWallWindowDto outWindow = mFurnitureInfo.GetMyWinDto(false);
						mTypeParameters.methodType = "ClickWindow";
						// realSize must contain at least three '_'-separated parts, read as width,
						// length and height. For example, "900_240_1500" gives width 900, length
						// 240 and height 1500.
						string[] _whs = outWindow.realSize.Split('_');
						
						mTypeParameters.paramsAry.length = shareMathD.StringToFloat(_whs[1]);
						mTypeParameters.paramsAry.width = shareMathD.StringToFloat(_whs[0]);
						mTypeParameters.paramsAry.height = shareMathD.StringToFloat(_whs[2]);

						// The margin is sent as marginFloor times 10, so 90 becomes 900.
						mTypeParameters.paramsAry.margin = outWindow.marginFloor * 10;
						mTypeParameters.paramsAry.productID = outWindow.doorProductID;
						mTypeParameters.paramsAry.MirrorValue = outWindow.FlipStatus;
						mTypeParameters.paramsAry.LightValue = ShareMethods.currentProgramData.lightvalue;
						mTypeParameters.paramsAry.ShowReplaceBtn = false;
						// Room height comes from the first non-null room containing this wall
						// whose DeleteStatus is not 1, scaled by exceptNum and furnitureScale. It
						// stays 0 when the wall belongs to no such room.
						double rhr = 0;
						List<RoomDto> rhtlts = ShareMethods.GetWallInRoom(outWindow.wallGUID);
						if (rhtlts != null && rhtlts.Count > 0)
						{
							foreach (RoomDto _y in rhtlts)
							{
								if (_y != null && _y.DeleteStatus != 1)
								{
									rhr = ShareMethods.returnRoomHeight(_y) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
									break;
								}
							}
						}
						mTypeParameters.paramsAry.RoomHeight = rhr;
						// toC plans cannot change the opening. In other plans the replace button
						// appears only when the opening is not a Gaia default and doorProductID
						// parses to a non-zero integer. A non-numeric ID throws in Int32.Parse;
						// the exception is swallowed and ShowReplaceBtn stays false.
						if (ShareMethods.currentProgramData.basicsProviderType == (int)EditPlanProviderType.toC)
						{
							mTypeParameters.paramsAry.CanChange = false;
						}
						else
						{
							mTypeParameters.paramsAry.CanChange = true;
							try
							{
								if (!outWindow.isGaiaDefault && !string.IsNullOrEmpty(outWindow.doorProductID) && Int32.Parse(outWindow.doorProductID) != 0)
								{
									mTypeParameters.paramsAry.ShowReplaceBtn = true;
								}
							}
							catch (System.Exception)
							{

							}
						}
						// The delete permission is looked up by the window sort id, and the
						// payload is sent together with the phone MenuLocation set at the top.
						mTypeParameters.paramsAry.canDelete = ShareMethods.shareMethods.getTapProCanDelete(ProduceSortList.defaultChuangID);
						_SendJsonToIOS(mTypeParameters);
					}
				}
			}
			else if (UICamera.lastHit.collider.CompareTag("Door") ||
				(ShareMethods.currentProgramData.ProviderType == 1 && UICamera.lastHit.collider.CompareTag("2DDefaultDoorTag")))
			{
				isLastTap = false;
				ShareMethods.shareMethods.AddLogStrMessage("OnLongPress Door", false);
				if (isLongPress)
				{
					DrawLineTo2D.current.OnDragMoveBegin(1, gesturePosition, My2DFingerGestureType.My2DLongPress, false);
				}
				else
				{
					DrawLineTo2D.current.OnDragMoveBegin(1, gesturePosition, My2DFingerGestureType.My2DDoubleTap, false);
				}
				currentChooseProduct = UICamera.lastHit.collider.gameObject;
				if (currentChooseProduct != null)
				{
					FurnitureInfo3D mFurnitureInfo = currentChooseProduct.GetComponent<FurnitureInfo3D>();
					if (mFurnitureInfo != null && mFurnitureInfo.GetMyDoorDto(false) != null)
					{
						
						RoomWallDoorDto outDoor = mFurnitureInfo.GetMyDoorDto(false);
						// Doors reuse the "ClickWindow" method type; the door branch differs from
						// the window branch only in the record it reads and the sort id passed to
						// getTapProCanDelete.
						mTypeParameters.methodType = "ClickWindow";
						string[] _whs = outDoor.realSize.Split('_');
						
						mTypeParameters.paramsAry.length = shareMathD.StringToFloat(_whs[1]);
						mTypeParameters.paramsAry.width = shareMathD.StringToFloat(_whs[0]);
						mTypeParameters.paramsAry.height = shareMathD.StringToFloat(_whs[2]);
						mTypeParameters.paramsAry.margin = outDoor.marginFloor * 10;
						mTypeParameters.paramsAry.productID = outDoor.doorProductID;
						mTypeParameters.paramsAry.MirrorValue = outDoor.FlipStatus;
						mTypeParameters.paramsAry.LightValue = ShareMethods.currentProgramData.lightvalue;
						mTypeParameters.paramsAry.ShowReplaceBtn = false;
						double rhr = 0;
						List<RoomDto> rhtlts = ShareMethods.GetWallInRoom(outDoor.wallGUID);
						if (rhtlts != null && rhtlts.Count > 0)
						{
							foreach (RoomDto _y in rhtlts)
							{
								if (_y != null && _y.DeleteStatus != 1)
								{
									rhr = ShareMethods.returnRoomHeight(_y) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
									break;
								}
							}
						}
						mTypeParameters.paramsAry.RoomHeight = rhr;
						if (ShareMethods.currentProgramData.basicsProviderType == (int)EditPlanProviderType.toC)
						{
							mTypeParameters.paramsAry.CanChange = false;
						}
						else
						{
							mTypeParameters.paramsAry.CanChange = true;
							try
							{
								if (!outDoor.isGaiaDefault && !string.IsNullOrEmpty(outDoor.doorProductID) && Int32.Parse(outDoor.doorProductID) != 0)
								{
									mTypeParameters.paramsAry.ShowReplaceBtn = true;
								}
							}
							catch (System.Exception)
							{

							}
						}
						// The door sort id decides canDelete for the door menu.
						mTypeParameters.paramsAry.canDelete = ShareMethods.shareMethods.getTapProCanDelete(ProduceSortList.defaultMenID);
						_SendJsonToIOS(mTypeParameters);
					}
				}
			}
			else if (UICamera.lastHit.collider.CompareTag("Hole") ||
				(ShareMethods.currentProgramData.ProviderType == 1 && UICamera.lastHit.collider.CompareTag("2DDefaultYaKouTag")))
			{
				isLastTap = false;
				ShareMethods.shareMethods.AddLogStrMessage("OnLongPress Hole", false);

				if (isLongPress)
				{
					DrawLineTo2D.current.OnDragMoveBegin(1, gesturePosition, My2DFingerGestureType.My2DLongPress, false);
				}
				else
				{
					DrawLineTo2D.current.OnDragMoveBegin(1, gesturePosition, My2DFingerGestureType.My2DDoubleTap, false);
				}
				currentChooseProduct = UICamera.lastHit.collider.gameObject;
				if (currentChooseProduct != null)
				{
					FurnitureInfo3D mFurnitureInfo = currentChooseProduct.GetComponent<FurnitureInfo3D>();
					if (mFurnitureInfo != null && mFurnitureInfo.GetMyHoleDto(false) != null)
					{
						RoomWallHoleDto outHole = mFurnitureInfo.GetMyHoleDto(false);
						// Holes also use the "ClickWindow" method type, with the same size,
						// margin, height and replace-button rules as windows and doors.
						mTypeParameters.methodType = "ClickWindow";
						
						string[] _whs = outHole.realSize.Split('_');
						
						mTypeParameters.paramsAry.length = shareMathD.StringToFloat(_whs[1]);
						mTypeParameters.paramsAry.width = shareMathD.StringToFloat(_whs[0]);
						mTypeParameters.paramsAry.height = shareMathD.StringToFloat(_whs[2]);

						mTypeParameters.paramsAry.margin = outHole.marginFloor * 10;
						mTypeParameters.paramsAry.productID = outHole.doorProductID;
						mTypeParameters.paramsAry.MirrorValue = outHole.FlipStatus;
						mTypeParameters.paramsAry.LightValue = ShareMethods.currentProgramData.lightvalue;
						mTypeParameters.paramsAry.ShowReplaceBtn = false;
						double rhr = 0;
						List<RoomDto> rhtlts = ShareMethods.GetWallInRoom(outHole.wallGUID);
						if (rhtlts != null && rhtlts.Count > 0)
						{
							foreach (RoomDto _y in rhtlts)
							{
								if (_y != null && _y.DeleteStatus != 1)
								{
									rhr = ShareMethods.returnRoomHeight(_y) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
									break;
								}
							}
						}
						mTypeParameters.paramsAry.RoomHeight = rhr;
						if (ShareMethods.currentProgramData.basicsProviderType == (int)EditPlanProviderType.toC)
						{
							mTypeParameters.paramsAry.CanChange = false;
						}
						else
						{
							mTypeParameters.paramsAry.CanChange = true;
							try
							{
								if (!outHole.isGaiaDefault && !string.IsNullOrEmpty(outHole.doorProductID) && Int32.Parse(outHole.doorProductID) != 0)
								{
									mTypeParameters.paramsAry.ShowReplaceBtn = true;
								}
							}
							catch (System.Exception)
							{

							}
						}
						// The wall-hole sort id decides canDelete for the hole menu.
						mTypeParameters.paramsAry.canDelete = ShareMethods.shareMethods.getTapProCanDelete(ProduceSortList.defaultWallHole);
						_SendJsonToIOS(mTypeParameters);
					}
				}
			}
			else if (UICamera.lastHit.collider.CompareTag("Floor"))
			{
				isLastTap = false;
				// A long press on a floor depends on the plan. In ProviderVersion 1, only phones
				// (not iPad, MacOS or Windows) get the room menu. ProviderType 1 shows a toast
				// saying measuring is complete and the room cannot be deleted. Any other plan
				// deletes the room. A double tap always opens the room menu.
				if (isLongPress)
				{
					if (ShareMethods.currentProgramData.ProviderVersion == 1)
					{
						if (ShareMethods.curDeviceType != MyDeviceType.iPad && ShareMethods.curDeviceType != MyDeviceType.MacOS && ShareMethods.curDeviceType != MyDeviceType.Windows)
						{
							currentChooseRoom = UICamera.lastHit.collider.gameObject;
							TwoClickRoom();
						}
					}
					else if (ShareMethods.currentProgramData.ProviderType == 1)
					{
						CSencesController.Instance.fnNewAlertCommonToast3DToIOS("您已完成量尺，无法删除房间", 0);
					}
					else
					{
						isLastTap = false;
						currentChooseRoom = UICamera.lastHit.collider.gameObject;

						// The part of the floor object's name before the first '_' is used as the
						// room GUID. curGaiaRoom is set before longPressDeleteRoom is called with
						// that GUID.
						GaiaDrawingEnginee.GaiaRoom hitRoom = AccurateDrawShareMathods.current.GetGaiaRoomByRoomGUID((((UICamera.lastHit.collider.gameObject.transform).name).Split('_'))[0]);
						if (hitRoom != null)
						{
							AccurateDrawCreateGObj.current.curGaiaRoom = hitRoom;
							WallCenterLineDrawScript.current.longPressDeleteRoom(hitRoom.GUID);
						}
					}
				}//if (isLongPress)
				else
				{
					currentChooseRoom = UICamera.lastHit.collider.gameObject;
					TwoClickRoom();
				}
			}
			else if (UICamera.lastHit.collider.CompareTag("boDaXian"))
			{
				ShareMethods.shareMethods.AddLogStrMessage("drawroomscript myTapTwoAction begin boDaXian", false);
				// The tapped object is stored as currentChooseProduct before the "0" message is
				// sent.
				currentChooseProduct = UICamera.lastHit.collider.gameObject;
				CSencesController.Instance.fnBoDaXianMessage("0");
			}
			else if (UICamera.lastHit.collider.transform.childCount == 1 &&
					(UICamera.lastHit.collider.transform.GetChild(0)).name == "Cube")
			{
				// An object with exactly one child named "Cube" is treated as a loading box. Its
				// object and name are stored before deletion is requested, so the deletion handler
				// can find which box to remove.
				DrawLineTo2D.current.LoadingBox2D = UICamera.lastHit.collider.gameObject;
				DownloadAndCreateAssect.downloadAndCreateAssect.currentChooseBox = (UICamera.lastHit.collider.transform).name;
				CSencesController.Instance.fnDeleteLoadingBoxMessage();
			}//else if (UICamera.lastHit.collider.transform.childCount == 1 &&
			if (isLastTap)
			{
				// The fallback runs only in accurate-draw mode; in other versions an unclaimed hit
				// does nothing.
				if (ShareMethods.currentProgramData.ProviderVersion == (int)EditPlanVersionType.AccurateDraw) {
					AccurateDrawShareMathods.current.OnDoubleTap2D();
				}
			}
		}//if (UICamera.lastHit.collider != null)
	}

    /// <summary>
    /// 双击房间
    /// </summary>
    private void TwoClickRoom() {
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TwoClickRoom start ", false);
		// The method returns early while isDrawRoom is set, so no room menu opens while a room is
		// being drawn.
		if (isDrawRoom)
		{
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TwoClickRoom 1 ", false);
			return;
		}
		// The room is found by currentChooseRoom's name, so callers must set currentChooseRoom
		// first. If no record is found, the method only logs.
		RoomDto mRoomDto = ShareMethods.GetRoomDtoDataByGUID(currentChooseRoom.name);
		if (mRoomDto != null)
		{
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TwoClickRoom 2 ", false);
			ChangeType mTypeParameters = new ChangeType();
			mTypeParameters.methodType = "ChickRoom";
			mTypeParameters.paramsAry.RoomName = mRoomDto.name;
			mTypeParameters.paramsAry.roomStyleID = Convert.ToInt32(mRoomDto.roomStyleID);
			mTypeParameters.paramsAry.UserCompanyRange = UserCompanyRange;
			mTypeParameters.paramsAry.romeTypeCode = Convert.ToInt32(mRoomDto.romeTypeCode);
			// Room height uses the same exceptNum and furnitureScale scaling as the window, door
			// and hole payloads.
			mTypeParameters.paramsAry.RoomHeight = ShareMethods.returnRoomHeight(mRoomDto)
				* ShareMethods.exceptNum * ShareMethods.furnitureScale;
			if (ShareMethods.curDeviceType == MyDeviceType.iOS || ShareMethods.curDeviceType == MyDeviceType.Android)
			{
				mTypeParameters.MenuLocation = new ShowMenuControllerPointDto();
				Vector3 hitScreenPos = GlobalObject.camera2D.WorldToScreenPoint(UICamera.lastHit.point);
				mTypeParameters.MenuLocation.X = hitScreenPos.x / Screen.width;
				mTypeParameters.MenuLocation.Y = (Screen.height - hitScreenPos.y) / Screen.height;
			}
			// The JSON is sent through fnUserChickRoomEvent2D and also written to the diagnosis
			// log.
			string stringvalue = JsonConvert.SerializeObject(mTypeParameters);
			CSencesController.Instance.fnUserChickRoomEvent2D(stringvalue);
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TwoClickRoom stringvalue = " + stringvalue, false);
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("TwoClickRoom end ", false);
	}

	/// <summary>
	/// 双击产品
	/// </summary>
	/// <param name="tapFurGObj"></param>
	/// <param name="isDisplayList"></param>
	public void doubleTapFurniture(GameObject tapFurGObj , bool isDisplayList = false)
	{
		// A null object returns before anything is selected or logged.
		if (tapFurGObj == null)
		{
			return;
		}
		ShareMethods.shareMethods.AddLogStrMessage("doubleTapFurniture begin" , false);
		// The object is selected at lastTapPos before the FurnitureInfo3D and product checks. A
		// tap on furniture without product data therefore still selects it, even though no menu is
		// sent.
		DrawLineTo2D.current.setCurDrawLine2DObj(tapFurGObj, DrawLineTo2D.current.lastTapPos , true);
		currentChooseProduct = tapFurGObj;
		FurnitureInfo3D mFurnitureInfo = tapFurGObj.GetComponent<FurnitureInfo3D>();
		if (mFurnitureInfo == null)
		{
			return;
		}
		RoomProductDto mRoomPro = mFurnitureInfo.GetMyProductDto();
		if (mRoomPro == null)
		{
			return;
		}
		// Wall colours are reset before the product menu opens.
		UnselectedRoom();
		bool isGroup = false;
		// List mode is possible only when the caller asks for it and the stack holds more than two
		// objects. The loop counts products that have data (tapIsGroupCount) and products in the
		// same level-1 group as the first grouped one (tapCount). Equal counts mean every product
		// is in one group, so the list is skipped and the group is shown. For example, three
		// products all in group G give 3 == 3 and no list; two in G plus one ungrouped give 3
		// against 2, so the list opens.
		if (isDisplayList && DrawLineTo2D.current.allTapGObjs.Count > 2)
		{//如果是单个的需要获取（则解散大组后此处才会走）
			isGroup = true;
			string gAttachGroupProductGUID = null;
			int tapCount = 0;
			int tapIsGroupCount = 0;
			foreach (GameObject _g in DrawLineTo2D.current.allTapGObjs)
			{
				if (_g != null && _g.CompareTag("Furniture"))
				{
					RoomProductDto _p = ShareMethods.GetProductDataByGUID(_g.name);
					if (_p != null)
					{
						tapIsGroupCount++;
						HouseGroupProduct cHouseProduct = null;
						HouseGroupProduct cHouseGroupLeve1 = null;
						GroupController.Instance.GetProductInGroupAndLevel1Group(_p.gUID, out cHouseProduct, out cHouseGroupLeve1);
						if (cHouseGroupLeve1 != null)
						{//在组中
							if (gAttachGroupProductGUID == null)
							{
								gAttachGroupProductGUID = cHouseGroupLeve1.GUID;
								tapCount++;
							}
							else
							{
								if (gAttachGroupProductGUID == cHouseGroupLeve1.GUID)
								{
									tapCount++;
								}
							}
						}
					}
				}
			}
			if (tapIsGroupCount == tapCount)
			{//将点击中选择包含大组的去掉
				isGroup = false;
			}
		}
		if (isGroup)
		{//进入组列表
			ShareMethods.shareMethods.AddLogStrMessage("doubleTapFurniture showList", false);
			// This pass collects distinct product IDs. A product whose level-1 group was already
			// seen adds no ID, so each group contributes only its first member's productID.
			List<string> diffProIDsList = new List<string>();
			List<string> diffGAttachGroupProductGUIDs = new List<string>();
			foreach (GameObject _g in DrawLineTo2D.current.allTapGObjs)
			{
				if (_g != null && _g.CompareTag("Furniture"))
				{
					RoomProductDto _p = ShareMethods.GetProductDataByGUID(_g.name);
					if (_p != null && !diffProIDsList.Contains(_p.productID))
					{
						bool addP = true;
						HouseGroupProduct cHouseProduct = null;
						HouseGroupProduct cHouseGroupLeve1 = null;
						GroupController.Instance.GetProductInGroupAndLevel1Group(_p.gUID, out cHouseProduct, out cHouseGroupLeve1);
						if (cHouseGroupLeve1 != null)
						{//在组中
							if (diffGAttachGroupProductGUIDs.Contains(cHouseGroupLeve1.GUID))
							{//更改过位置的包含组 大组不添加显示到界面上
								addP = false;
							}
							else
							{
								diffGAttachGroupProductGUIDs.Add(cHouseGroupLeve1.GUID);
							}
						}
						if (addP)
						{
							diffProIDsList.Add(_p.productID);
						}
					}
				}
			}
			Dictionary<int, Products> diffProducts = new Dictionary<int, Products>();
			ShareMethods.shareMethods.AddLogStrMessage("doubleTapFurniture GetProductInfoByProducts", false);
			if (diffProIDsList != null && diffProIDsList.Count > 0)
			{
				// Product info is fetched in one call with the IDs joined by commas, such as
				// "101,205". An empty ID list leaves diffProducts empty, so the list sent is
				// empty.
				CSencesController.Instance.GetProductInfoByProducts(String.Join(",", diffProIDsList.ToArray()), out diffProducts);
			}
			ShareMethods.shareMethods.AddLogStrMessage("doubleTapFurniture GetProductInfoByProducts 111", false);
			List<DoubleClickRoomProData> DoubleClickRoomProDatas = new List<DoubleClickRoomProData>();
			// This pass emits one entry per stacked furniture object whose productID was fetched,
			// each with its own RoomProGUID. Two objects of the same product therefore both
			// appear. productID must be numeric for int.Parse.
			foreach (GameObject _g in DrawLineTo2D.current.allTapGObjs)
			{
				if (_g != null && _g.CompareTag("Furniture"))
				{
					RoomProductDto _p = ShareMethods.GetProductDataByGUID(_g.name);
					if (_p != null)
					{
						int _proID = int.Parse(_p.productID);
						if (diffProducts != null && diffProducts.ContainsKey(_proID))
						{
							Products _pro = diffProducts[_proID];
							DoubleClickRoomProData _newtd = new DoubleClickRoomProData();
							_newtd.RoomProGUID = _p.gUID;
							_newtd.proData = _pro;
							DoubleClickRoomProDatas.Add(_newtd);
						}
					}
				}
			}
			ShareMethods.shareMethods.AddLogStrMessage("doubleTapFurniture fnDoubleClickPros", false);
			string stringvalue = JsonConvert.SerializeObject(DoubleClickRoomProDatas);
			CSencesController.Instance.fnDoubleClickPros(stringvalue);
		}
		else
		{//弹出接口
			ShareMethods.shareMethods.AddLogStrMessage("doubleTapFurniture ! showList", false);
			HouseGroupProduct cHouseProduct = null;
			HouseGroupProduct cHouseGroupLeve1 = null;
			// The level-1 group lookup decides between the group menu and the single-product menu
			// below.
			GroupController.Instance.GetProductInGroupAndLevel1Group(mRoomPro.gUID, out cHouseProduct, out cHouseGroupLeve1);
			DoubleClickProduct mRoom = new DoubleClickProduct();
			if (ShareMethods.curDeviceType == MyDeviceType.iOS || ShareMethods.curDeviceType == MyDeviceType.Android)
			{
				mRoom.MenuLocation = new ShowMenuControllerPointDto();
				Vector3 hitScreenPos = GlobalObject.camera2D.WorldToScreenPoint(UICamera.lastHit.point);
				mRoom.MenuLocation.X = hitScreenPos.x / Screen.width;
				mRoom.MenuLocation.Y = (Screen.height - hitScreenPos.y) / Screen.height;
			}
			mRoom.RoomProduct = mRoomPro.Clone();
			mRoom.RoomProduct.ShowReplaceBtn = false;
			RoomDto _roomdto = ShareMethods.GetRoomDtoDataByGUID(mRoom.RoomProduct.RoomDtoGuid);
			// This room height is scaled by currentProgramData.Scale, while the other payloads use
			// furnitureScale.
			mRoom.roomHeight = ShareMethods.returnRoomHeight(_roomdto)
				* ShareMethods.exceptNum * ShareMethods.currentProgramData.Scale;
			mRoom.HouseLayoutSolutionGuid = ShareMethods.currentProgramData.gUID;
			DrawLineTo2D.current.refreshWallSize(Vector2.zero,true);
			if (cHouseGroupLeve1 != null)
			{//在组中
				ShareMethods.shareMethods.AddLogStrMessage("doubleTapFurniture ! showList cHouseGroupLeve1!=null", false);
				// The group menu takes margin (times 10), flip and isGroup from the level-1 group.
				mRoom.GroupMarginFloor = cHouseGroupLeve1.marginFloor * 10;
				mRoom.FlipStatus = cHouseGroupLeve1.FlipStatus;
				mRoom.isGroup = 1;
				// isFavoriteGroup is "1" only when the group has a non-empty FavoriteGroupGUID and
				// PCDatabase returns a non-empty value for it.
				if (cHouseGroupLeve1.FavoriteGroupGUID != null && cHouseGroupLeve1.FavoriteGroupGUID != "")
				{
					if (!string.IsNullOrEmpty(PCDatabase.pcDatabase.GetFavrioutGroupGUID(cHouseGroupLeve1.FavoriteGroupGUID)))
					{
						mRoom.FavoriteGroupGUID = cHouseGroupLeve1.FavoriteGroupGUID;
						mRoom.isFavoriteGroup = "1";
					}
					else
					{
						mRoom.isFavoriteGroup = "0";
					}
				}
				else
				{
					mRoom.isFavoriteGroup = "0";
				}

				mRoom.ChairArraymsg = cHouseGroupLeve1.ChairArraymsg;

				Vector2 currentGroupP = Vector2.zero;
				// The group node's 2D local position is recorded with the group GUID for later
				// copy operations. It is Vector2.zero when the node is not found.
				GameObject tapGObj = GroupController.Instance.getGroupNodeObjIn2D(cHouseGroupLeve1.GUID);
				if (tapGObj != null)
				{
					currentGroupP = new Vector2(tapGObj.transform.localPosition.x, tapGObj.transform.localPosition.y);
				}
				ChangeProduct.Instance.setLastCopyGUIDAndV2(cHouseGroupLeve1.GUID, currentGroupP);

				// Type is 1 when isproAroundProdut holds, 2 (with AroundRadian) when
				// isAroundProductByData holds, and 0 otherwise.
				double twoPorductRadian = 0;
				if (ShareMethods.shareMethods.isproAroundProdut(mRoomPro))
				{
					mRoom.Type = 1;
				}
				else if (ShareMethods.shareMethods.isAroundProductByData(mRoomPro, out twoPorductRadian))
				{
					mRoom.AroundRadian = twoPorductRadian;
					mRoom.Type = 2;
				}
				else
				{
					mRoom.Type = 0;
				}

				if (mRoom != null)
				{
					string stringvalue = JsonConvert.SerializeObject(mRoom);
					CSencesController.Instance.fnUserChickEvent2D(stringvalue);
				}
			}
			else
			{
				// Ungrouped products get the replace button except for these two category IDs.
				if (mRoom.RoomProduct.categoryID != 7396 && mRoom.RoomProduct.categoryID != 22160)
				{
					mRoom.RoomProduct.ShowReplaceBtn = true;
				}
				ShareMethods.shareMethods.AddLogStrMessage("doubleTapFurniture ! showList cHouseGroupLeve1 == null", false);
				// Outside a group only Type 1 or 0 is possible; the around-radian check is used
				// only in the group path.
				if (ShareMethods.shareMethods.isproAroundProdut(mRoomPro))
				{
					mRoom.Type = 1;
				}
				else
				{
					mRoom.Type = 0;
				}
				// Solrirel products send the live product DTO with canDelete written onto it, not
				// the DoubleClickProduct wrapper, so the stored product changes.
				if (ShareMethods.shareMethods.CheckRoomProductIsSolriRel(mRoomPro))
				{//拼花
					if (mRoomPro != null)
					{
						mRoomPro.canDelete = ShareMethods.shareMethods.getTapProCanDelete(mFurnitureInfo.myProSort);
						string stringvalue = JsonConvert.SerializeObject(mRoomPro);
						CSencesController.Instance.fnUserClickSolriRelEvent2D(stringvalue);
					}
				}
				else if (mRoom != null)
				{
					Vector2 currentGroupP = Vector2.zero;
					// The product's 2D local position is recorded under its own GUID, the
					// single-product counterpart of the group case above.
					GameObject tapGObj = ShareMethods.GetProductGObj(mFurnitureInfo.myProGUID, null);
					if (tapGObj != null)
					{
						currentGroupP = new Vector2(tapGObj.transform.localPosition.x, tapGObj.transform.localPosition.y);
					}
					ChangeProduct.Instance.setLastCopyGUIDAndV2(mFurnitureInfo.myProGUID, currentGroupP);

					// canDelete comes from the product's sort via getTapProCanDelete before the
					// payload is serialized.
					mRoom.canDelete = ShareMethods.shareMethods.getTapProCanDelete(mFurnitureInfo.myProSort);

					string stringvalue = JsonConvert.SerializeObject(mRoom);
					CSencesController.Instance.fnUserChickEvent2D(stringvalue);
				}
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage("doubleTapFurniture end", false);
	}
 

    /// <summary>
    /// 取消选中的房间
    /// </summary>
    public void UnselectedRoom() {

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("UnselectedRoom start ", false);
		// The method resets the room selection count and then visits every wall of every room.
		// Walls with DeleteStatus 1 or no GameObject are skipped.
		currentRoomChooseNumber = 0;
        foreach (RoomDto outRoomDto in ShareMethods.currentProgramData.RoomList) {
            if (outRoomDto.WallGUIDList != null && outRoomDto.WallGUIDList.Count > 0) {
				foreach (string wallGUID in outRoomDto.WallGUIDList) {
                    RoomWallDto outWallDto = ShareMethods.GetWallDataByGUID(wallGUID);
                    if (outWallDto != null && outWallDto.DeleteStatus != 1) {
                        GameObject wallSurfaceObj = ShareMethods.GetWallGObj(outWallDto);
                        if (wallSurfaceObj != null) {
							ShareMethods.shareMethods.AddDiagnosisLogStrMessage("UnselectedRoom _wall 1 " + outWallDto.gUID, false);
							// In facsimile mode walls only get their default colour back: on a
							// UITexture in accurate draw, on the Renderer material otherwise.
							if (facsimileState)
                            {//拍照模式
								if (ShareMethods.currentProgramData.ProviderVersion == (int)EditPlanVersionType.AccurateDraw)
								{
									ShareMethods.shareMethods.AddDiagnosisLogStrMessage("UnselectedRoom _wall 2", false);
									wallSurfaceObj.GetComponent<UITexture>().color = defaultWallColor;
								}
								else
								{
									ShareMethods.shareMethods.AddDiagnosisLogStrMessage("UnselectedRoom _wall 3", false);
									wallSurfaceObj.GetComponent<Renderer>().material.color = defaultWallColor;
								}
							}
							else
							{
								if (ShareMethods.currentProgramData.ProviderVersion == (int)EditPlanVersionType.AccurateDraw)
								{
									ShareMethods.shareMethods.AddDiagnosisLogStrMessage("UnselectedRoom _wall 4 " , false);
									wallSurfaceObj.GetComponent<UITexture>().color = defaultWallColor;

									GaiaDrawingEnginee.GaiaWall mGaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(wallGUID);
									// In normal accurate-draw mode, toC plans colour a wall orange
									// when it is not set and its room is not closed; every other
									// wall keeps the default colour.
									if (ShareMethods.currentProgramData.ProviderType == (int)EditPlanProviderType.toC
										&& mGaiaWall != null && !mGaiaWall.isSetted && mGaiaWall.Room != null && !mGaiaWall.Room.IsClosed)
									{
										wallSurfaceObj.GetComponent<UITexture>().color = drawRoomScript.defaulttWallColor_Orange;
									}
									RoomWallDto _wall = ShareMethods.GetWallDataByGUID(wallGUID);
									// The checks for the last and second-to-last walls in the room
									// only write diagnosis logs.
									if (outRoomDto.WallGUIDList.Count - 1 >= 0 && _wall.gUID == outRoomDto.WallGUIDList[outRoomDto.WallGUIDList.Count - 1])
									{
										ShareMethods.shareMethods.AddDiagnosisLogStrMessage("UnselectedRoom _wall 5 ", false);
									}
									else if (outRoomDto.WallGUIDList.Count - 2 >= 0 && _wall.gUID == outRoomDto.WallGUIDList[outRoomDto.WallGUIDList.Count - 2])
									{
										ShareMethods.shareMethods.AddDiagnosisLogStrMessage("UnselectedRoom _wall 6 ", false);
									}
									// The wall strip is reset to height 8, and the label under the
									// child "Sprite_B" is rescaled to numScale at y 10. Each wall
									// object must have that child with a UILabel beneath it.
									wallSurfaceObj.GetComponent<UITexture>().GetComponent<UIWidget>().height = 8;
									UILabel l = wallSurfaceObj.transform.Find("Sprite_B").gameObject.GetComponentInChildren<UILabel>();
									l.transform.localScale = new Vector3(numScale, numScale, numScale);
									l.transform.localPosition = new Vector3(l.transform.localPosition.x, 10, 0);
								}//if (ShareMethods.currentProgramData.ProviderVersion == (int)EditPlanVersionType.AccurateDraw)
								else
								{
									// Outside accurate draw, the wall whose name matches
									// currentChooseWall keeps its highlight; all others return to
									// the default colour.
									if (currentChooseWall == null || !(currentChooseWall).name.Equals(wallSurfaceObj.name)) 
									{//不是当前点击的墙面
										wallSurfaceObj.GetComponent<Renderer>().material.color = defaultWallColor;
									}
								}
							}
							GameObject beginPointObj = AccurateDrawShareMathods.current.get2DWallPoint(outWallDto.BeginPointGUID);
                            GameObject endPointObj = AccurateDrawShareMathods.current.get2DWallPoint(outWallDto.EndPointGUID);
                            // Both endpoint sprites turn white only when both endpoints are found.
                            if (beginPointObj != null && endPointObj != null) {
                                beginPointObj.GetComponent<UISprite>().color = Color.white;
                                endPointObj.GetComponent<UISprite>().color = Color.white;
                            }
                        }//if (wallSurfaceObj != null) {
                    }//if (outWallDto != null) {
                }//foreach (string wallGUID in outRoomDto.WallGUIDList) {
            }//if (outRoomDto.WallGUIDList != null && outRoomDto.WallGUIDList.Count > 0) {
        }
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("UnselectedRoom end ", false);
    }
}
