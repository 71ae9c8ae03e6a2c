/*
 * Ends and starts room-drawing modes in the 2D plan editor and dispatches edit commands that
 * arrive as JSON. EndDrawRoom tears down the drawing state: it restores point tags, soft-deletes
 * live points that CheckDragPointObtainOtherPoint rejects, resets selection, then refreshes the
 * help message and the per-device UI. BeginRectDrawRoom sets isDrawRectRoom, runs EndDrawRoom,
 * then shows the 2D room points again, and EndRectDrawRoom hides them. Modification2DHouseParams
 * routes a methodType string to product, door/window, wall, light or room operations on
 * currentChooseProduct or currentChooseWall. Shared state is
 * ShareMethods.currentProgramData.PointList plus fields such as isDrawRoom and _lastPoint.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;
using DORBERIX;

public partial class DrawRoomScript : MonoBehaviour
{
	/// <summary>
	/// On iPhone and Android only, and only when openWithFasmile is false, this decides how drawing
	/// begins. With no linked points it either runs the first-facsimile drag setup or enters draw
	/// mode at the slider tip. Otherwise it starts the autoStartDraw coroutine. Other device types
	/// do nothing.
	/// </summary>
	public void createMobileDefPoint()
	{
        if((ShareMethods.curDeviceType == MyDeviceType.iPhone || ShareMethods.curDeviceType == MyDeviceType.Android))
		{
			if (!MobileUIManager.GetWindow<MobileTopBtnPanel>().openWithFasmile)
			{
				bool noLinkedPoints = true;
				// noLinkedPoints stays true only when no live point (DeleteStatus 0) has any
				// relation. An empty or null-filled PointList counts as a fresh plan.
				foreach (RoomPointDto point in ShareMethods.currentProgramData.PointList)
				{
					if (point != null && point.DeleteStatus == 0 && point.GetAllRelationPointGUIDs().Count > 0)
					{
						noLinkedPoints = false;
						break;
					}
				}
				if (noLinkedPoints)
				{
					if (MobileUIManager.GetWindow<MobileTipPanel>().IsFirstFasSet)
					{
						MobileUIManager.GetWindow<MobileTipPanel>().setFascimileFirstDragMouse();
					}
					else
					{
						isDrawRoom = true;
						MobileUIManager.GetWindow<MobileTipPanel>().SliderDrawTip.transform.localPosition = Vector3.zero;
						// The tap position is the slider tip's world position moved down 103 units
						// on y. For example, a tip at (500, 400) gives (500, 297).
						Vector2 tmpPos = new Vector2(MobileUIManager.GetWindow<MobileTipPanel>().SliderDrawTip.transform.position.x, MobileUIManager.GetWindow<MobileTipPanel>().SliderDrawTip.transform.position.y-103f);
                        // When the guide status reads 1, the guide panel is shown with its dot at
                        // tmpPos and the status is set to 0, so the next call takes the else path.
                        // In that path the first point is placed directly by simulating a tap at
                        // tmpPos.
                        if(ZFTools.getMobileGuidStringStatus()==1){
                            MobileUIManager.GetWindow<MobileTipPanel>().MobileGuidePanel.gameObject.SetActive(true);
                            MobileUIManager.GetWindow<MobileTipPanel>().DotPos = tmpPos;
                            ZFTools.setMobileGuidStringStatus(0);
                        }else{
                            MobileUIManager.GetWindow<MobileTipPanel>().SliderDrawTip.SetActive(true);
                            WallCenterLineDrawScript.current.OnTapDrawRoomPoint(tmpPos, true, false, false);
                            
                        }
                       
						MobileUIManager.GetWindow<MobileTipPanel>().SetMoveAnchor(false);
					}
				}
				else if (ShareMethods.curDeviceType == MyDeviceType.iPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
				{
					StartCoroutine(WallCenterLineDrawScript.current.autoStartDraw());
				}
			}
			
		}
	}

	/// <summary>
	/// Picks the help code "0" if any non-null point has a DeleteStatus other than 1. Otherwise it
	/// picks "2" while isDrawRoom is set, and "1" in all other cases. Unlike createMobileDefPoint,
	/// relations are ignored here. Null program data or a null PointList counts as no live point.
	/// </summary>
	private void setDrawWallHelpMessage()
	{
		bool hasLivePoint = false;
		if (ShareMethods.currentProgramData != null && ShareMethods.currentProgramData.PointList != null)
		{
			foreach (RoomPointDto point in ShareMethods.currentProgramData.PointList)
			{
				if (point != null && point.DeleteStatus != 1)
				{
					hasLivePoint = true;
					break;
				}
			}
		}
		if (hasLivePoint)
		{
			CSencesController.Instance.fnSetDrawWallHelpMessage("0");
		}
		else if (isDrawRoom)
		{
			CSencesController.Instance.fnSetDrawWallHelpMessage("2");
		}
		else
		{
			CSencesController.Instance.fnSetDrawWallHelpMessage("1");
		}
	}

	public void EndDrawRoom()
	{
		WallSizeController.Instance.UnSelect = false;
        //清除内外吸附墙提示数据；
        if (DrawHouseImage.current.ClosePaths != null) 
        {
            CustomDrawCreateObj.instance.clearSuggestionClosingPoints(DrawHouseImage.current.ClosePaths);    
        }
        // Only direct children of GlobalObject.points are checked. Any still tagged "DragingPoint"
        // go back to "Point"; nested objects keep their tags.
        for (int i = 0; i < GlobalObject.points.transform.childCount; i++)
        {
            if (GlobalObject.points.transform.GetChild(i).tag == "DragingPoint")
            {
                GlobalObject.points.transform.GetChild(i).tag = "Point";
            }
        }
		DrawRoom.ClearLastPoint();

        ShareMethods.shareMethods.AddLogStrMessage("EndDrawRoom start", false);
		DrawHouseImage.current.DestoryTip();
		isDrawRoom = false;
		// These are reset together with isDrawRoom. Because setDrawWallHelpMessage later reads
		// isDrawRoom, a plan with no live points gets help code "1" after this method, never "2".
		_lastPoint = null;
		RemoveFollowMouseGObjAndLine();
        ShareMethods.shareMethods.AddLogStrMessage("EndDrawRoom 1", false);

		// The loop walks a fixed array snapshot of the points present when drawing ended, not the
		// live list.
		RoomPointDto[] pointsSnapshot = ShareMethods.currentProgramData.PointList.ToArray();
        for(int aa=0; aa<pointsSnapshot.Length; aa++){
            RoomPointDto point = pointsSnapshot[aa];
            // A live point that CheckDragPointObtainOtherPoint rejects has its GameObject
            // destroyed, if one is found, and is soft-deleted by setting DeleteStatus to 1. The
            // DTO itself stays in PointList.
            if (point != null && point.DeleteStatus != 1 && !ShareMethods.CheckDragPointObtainOtherPoint(point))
            {
                GameObject pointGObj = ShareMethods.GetPointGObj(point);
                if (pointGObj != null)
                {
                    UnityEngine.Object.Destroy(pointGObj);
                }
                point.DeleteStatus = 1;
            }
        }

		ShareMethods.shareMethods.AddLogStrMessage("EndDrawRoom 2", false);
		if (gaOrigenPoint != null)
		{
			DrawHouseImage.current.setPointSelectedStatus(gaOrigenPoint, false);
			gaOrigenPoint = null;
		}
		ShareMethods.shareMethods.AddLogStrMessage("EndDrawRoom 3", false);
		ShareMethods.showOrHidden2DRoomPoint(false);
		ShareMethods.shareMethods.AddLogStrMessage("EndDrawRoom end", false);

		// This runs after the soft-delete loop, so points just marked with DeleteStatus 1 no
		// longer count as live when the help code is chosen.
		setDrawWallHelpMessage();
		closePoints.Clear();

		// Phones hide the change-wall tip, clear relation walls and restore furniture size. iPad
		// clears the undo/redo history, refreshes its buttons, shows products, sets the floor mode
		// and makes sure BoDaXianParent_2D is active. Any other device type skips both branches.
		if (ShareMethods.curDeviceType == MyDeviceType.iPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
		{
			if (WallCenterLineDrawScript.current.ChangeWallTip != null)
			{
				WallCenterLineDrawScript.current.ChangeWallTip.SetActive(false);
			}
			WallCenterLineDrawScript.current.clearRealtionAthenaWalls();
			SetAllFurnitureSize(true);
        }else if(ShareMethods.curDeviceType == MyDeviceType.iPad)
		{
			CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.ClearUndoAndRedo();
			CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.setUndoRedoStatus();
			ShareMethods.SetProduct(true);
			ShareMethods.SetFloor(false, OpenType.Normal);
            if(!GlobalObject.BoDaXianParent_2D.activeSelf){
                GlobalObject.BoDaXianParent_2D.SetActive(true);
            }

			SetAllFurnitureSize(true);
        }
		// The wall, point and tapped-object selections are cleared last, on every device type.
		clearCurChooseWall();
		clearCurChosePoint();
		ontapGObj = null;
	}

	/// <summary>
	/// Order matters here. isDrawRectRoom is set before EndDrawRoom runs, and points are shown only
	/// afterwards, because EndDrawRoom hides them with showOrHidden2DRoomPoint(false). The camera
	/// is first aimed at PointList with the value 2800.
	/// </summary>
	public void BeginRectDrawRoom()
	{
		if (currentChooseWall != null)
		{
			WallCenterLineDrawScript.current.clearSelectWallRelationWallStatus(currentChooseWall, 0);
		}
		ShareMethods.shareMethods.AddLogStrMessage("BeginRectDrawRoom start", false);
		changeVersionTo1();
		cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList, 2800f);
		isDrawRectRoom = true;
		EndDrawRoom();
		ShareMethods.shareMethods.AddLogStrMessage("BeginRectDrawRoom 1", false);
		ShareMethods.showOrHidden2DRoomPoint(true);
		ShareMethods.shareMethods.AddLogStrMessage("BeginRectDrawRoom edn", false);
	}

	/// <summary>
	/// Unlike EndDrawRoom, this leaves PointList and the selections untouched. It only finishes the
	/// rectangle in DrawHouseImage, clears the flag, removes the follow-mouse object and line, and
	/// hides the points.
	/// </summary>
	public void EndRectDrawRoom()
	{
		DrawHouseImage.current.EndRectRoom();
		ShareMethods.shareMethods.AddLogStrMessage("EndRectDrawRoom start", false);
		isDrawRectRoom = false;
		RemoveFollowMouseGObjAndLine();
		ShareMethods.showOrHidden2DRoomPoint(false);
		ShareMethods.shareMethods.AddLogStrMessage("EndRectDrawRoom end", false);
	}

	/// <summary>
	/// Any ProviderVersion other than 2 goes through DeleteSingleRoom. On every path the help
	/// message is refreshed at the end, so it reflects whichever points remain.
	/// </summary>
	public void DeleteRoom()
	{
		ShareMethods.shareMethods.AddLogStrMessage("DeleteRoom start", false);
		// With ProviderVersion 2, the room is removed through deleteGaiaRoom when one exists. When
		// ProviderType is 1, only the toast is shown and no room is deleted.
		if (ShareMethods.currentProgramData.ProviderVersion == 2)
		{
			if (ShareMethods.currentProgramData.ProviderType != 1 && AccurateDrawCreateGObj.current.curGaiaRoom != null)
			{
				ShareMethods.shareMethods.AddLogStrMessage("DeleteRoom 1", false);
				AccurateDrawCreateGObj.current.deleteGaiaRoom();
			}
			if (ShareMethods.currentProgramData.ProviderType == 1)
			{
				ShareMethods.shareMethods.AddLogStrMessage("DeleteRoom 2", false);
				CSencesController.Instance.fnNewAlertCommonToast3DToIOS("您已完成量尺，无法删除房间", 0);
			}
		}
		else
		{
			ShareMethods.shareMethods.AddLogStrMessage("DeleteRoom 3", false);
			DeleteSingleRoom();
		}
		ShareMethods.shareMethods.AddLogStrMessage("DeleteRoom end", false);
		setDrawWallHelpMessage();
	}

	/// <summary>
	/// The JSON is deserialized into ChangeType, and methodType selects one action. A null
	/// methodType or an unlisted value does nothing. Most cases act on the current product or wall
	/// selection, not on data in the JSON.
	/// </summary>
	public void Modification2DHouseParams(string jsonvalue)
	{
		ShareMethods.shareMethods.AddLogStrMessage("Modification2DHouseParams jsonvalue = " + jsonvalue, false);
		ChangeType changeType = new ChangeType();
		changeType = JsonConvert.DeserializeObject<ChangeType>(jsonvalue);
		string methodType = changeType.methodType;
		if (methodType != null)
		{
			switch (methodType)
			{
				case "sure_2DProduct":
					ChangeProduct.Instance.Modification2DProductScale(changeType.paramsAry, currentChooseProduct, true, false);
					break;
				case "sure_2DGroup":
					ChangeProduct.Instance.Modification2DGroup(changeType.paramsAry, currentChooseProduct);
					break;
				case "rotation_2DProduct":
					ChangeProduct.Instance.fnRotateProduct(currentChooseProduct, changeType.paramsAry.angle, false, true);
					break;
				case "finetuning_2DProduct":
					ChangeProduct.Instance.FurnitureFineTuning(changeType.paramsAry.changeType, currentChooseProduct, false);
					break;
				case "finetuning_2DWall":
					OnClickFineTuning(changeType.paramsAry.changeType);
					break;
				case "delete_2DProduct":
					ChangeProduct.Instance.DeleteFurniture(currentChooseProduct, true, false);
					break;
				case "copy_2DProduct":
					StartCoroutine(ChangeProduct.Instance.FurnitureCopyTo(currentChooseProduct, false));
					break;
				case "mirror_2DProduct":
					ChangeProduct.Instance.FurnitureMirrorImage(changeType.paramsAry.MirrorValue, currentChooseProduct, false, true);
					break;
				case "copy_2DDoorAndWindow":
					// Casting a Unity object to bool yields false for null or destroyed objects,
					// so the door/window cases do nothing without a selection. The product cases
					// pass currentChooseProduct without this check.
					if ((bool)currentChooseProduct)
					{
						cChangeDoorWin.copy_DoorAndWindow(currentChooseProduct.name);
					}
					break;
				case "mirror_2DDoorAndWindow":
					if ((bool)currentChooseProduct)
					{
						cChangeDoorWin.mirror_DoorAndWindow(changeType.paramsAry.MirrorValue, currentChooseProduct.name, false, false);
					}
					break;
				case "delete_2DDoorAndWindow":
					if ((bool)currentChooseProduct)
					{
						cChangeDoorWin.delete_DoorAndWindow(currentChooseProduct.name, true);
					}
					break;
				case "sure_2DDoorAndWindow":
					if ((bool)currentChooseProduct)
					{
						cChangeDoorWin.sure_doorAndWindow(changeType.paramsAry, currentChooseProduct.name);
					}
					break;
				case "separate_WallAndPoint":
					SplitWall(currentChooseWall, changeType.paramsAry.Thickness);
					break;
				case "delete_WallAndPoint":
					ShareMethods.shareMethods.AddLogStrMessage("delete_WallAndPoint!!!!!!", false);
					DeleteWall(currentChooseWall, true, true);
					break;
				case "sure_WallAndPoint":
					// When ProviderType is 2, the wall location is set from paramsAry.length with
					// a null wall argument. For any other type, the selected wall's thickness is
					// set, and this is skipped when no wall is chosen.
					if (ShareMethods.currentProgramData.ProviderType == 2)
					{
						SetWallLocation(null, changeType.paramsAry.length);
					}
					else if ((bool)currentChooseWall)
					{
						SetWallThickness(currentChooseWall.name, changeType.paramsAry.Thickness, true, changeType.paramsAry.UndoRedoValue);
					}
					break;
				case "ChangeLightValue":
					// LightValue is cast to float before it reaches the environment light.
					CHouse3D.cHouse3D.ChangeNvironmentLight((float)changeType.paramsAry.LightValue);
					break;
				case "delete_Room":
					DeleteRoom();
					break;
				case "sure_ChangeRoom":
					ModificationRoomName(changeType.paramsAry);
					break;
			}
		}
	}

	/// <summary>
	/// A value of true begins rotating currentChooseProduct through cHouse2D. A value of false ends
	/// that rotation, passing true as the second argument.
	/// </summary>
	public void isStartOrEndRotateProduct(bool isStart)
	{
		ShareMethods.shareMethods.AddLogStrMessage("isStartOrEndRotateProduct isStart =" + isStart.ToString(), false);
		if (isStart)
		{
			cHouse2D.BeginRotateProduct(currentChooseProduct);
		}
		else
		{
			cHouse2D.EndRotateProduct(currentChooseProduct, true);
		}
	}
}
