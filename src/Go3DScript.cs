/*
 * Switches the editor from the 2D plan back to 3D and rebuilds 3D content from room data.
 * Go3DSetDefault swaps cameras, scripts and gesture recognizers. Go3DCreateWall and
 * Go3DCreateBoDaXian work through DTO lists, skipping deleted entries. Go3DSetShiPinHeight walks
 * two pending-product dictionaries on ShareMethods.shareMethods, which Go3DSetDefault empties on
 * its full path. Every method is static and acts through shared singletons.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 从2D回到3D
/// </summary>
public class Go3DScript : MonoBehaviour
{


	/// <summary>
	/// 从2D回到3D
	/// </summary>
	public static void Go3DSetDefault(bool isRelationRoom)
	{
		ShareMethods.shareMethods.AddLogStrMessage("Go3DSetDefault", false);
		// When isRelationRoom is true, only the gesture switch below runs, and cameras, scripts
		// and pending product lists are left as they are.
		if (!isRelationRoom)
		{
			DownloadAndCreateAssect.downloadAndCreateAssect.isNewAndProgram = true;
			// Non-iPad devices always make this call; on iPad it runs only when cloud rendering is
			// off and the panorama camera has not been set.
			if (ShareMethods.curDeviceType != MyDeviceType.iPad || (!CHouse3D.cHouse3D.cloudRenderStatus && !CHouse3D.cHouse3D.isSetQuanJingCamera))//打开云渲染 或者 在设置各种相机位置的时候刷新 把全景相机的位置也设置了 则不变化
			{
				CSencesController.Instance.fnUserClickMapGoto3D();
			}
			
			GlobalObject.camera3D.gameObject.SetActive(true);
			CHouse2D_API.close2DScript();
			//2D----------------------------
			ShareMethods.open3DScript();
			ShareMethods.is3D = true;
			DrawRoomScript.drawRoomScript.EndDrawRoom();
			DrawRoomScript.drawRoomScript.EndRectDrawRoom();
			DrawRoomScript.drawRoomScript.RemoveFollowMouseGObjAndLine();
			// The 2D camera keeps its render texture but is disabled, while the 3D camera below
			// gets a null target so it draws straight to the screen.
			GlobalObject.camera2D.targetTexture = GlobalObject.newRenderTexture2D;
			GlobalObject.camera2D.GetComponent<Camera>().enabled = false;

			GlobalObject.cameraRoam.SetActive(true);

			GlobalObject.camera3D.targetTexture = null;
			ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(true);
			GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;
			CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.ClearUndoAndRedo();

			CHouse3D.cHouse3D.CancelDragEnabled_True();
			CHouse3D.cHouse3D.RefulshWall(false);
			GlobalObject.CeilingPartitionParent.SetActive(true);
			// Go3DSetShiPinHeight iterates these two dictionaries, so anything queued before the
			// switch is dropped here.
			ShareMethods.shareMethods.willDownloadedShiPin.Clear();
			ShareMethods.shareMethods.willDownloadedWallShiPin.Clear();

			ShareMethods.CheckZuHeBtnShowOrHidden();
		}
		// On both paths, gestures on houseAnchor are turned off and those on the cHouse3D object
		// are turned on, so input goes only to the 3D scene.
		ShareMethods.shareMethods.AddLogStrMessage("Go3DSetDefault 222", false);
		//2D上点击的屏蔽 3D的打开 

		foreach (DragRecognizer recognizer in GlobalObject.houseAnchor.GetComponents<DragRecognizer>())
		{
			recognizer.enabled = false;
		}
		foreach (TapRecognizer recognizer in GlobalObject.houseAnchor.GetComponents<TapRecognizer>())
		{
			recognizer.enabled = false;
		}
		foreach (LongPressRecognizer recognizer in GlobalObject.houseAnchor.GetComponents<LongPressRecognizer>())
		{
			recognizer.enabled = false;
		}
		GlobalObject.houseAnchor.GetComponent<PinchRecognizer>().enabled = false;

		//3D上点击的屏蔽 2D的打开 
		GameObject _obj = DrawRoomScript.drawRoomScript.cHouse3D.gameObject;

		foreach (TapRecognizer recognizer in _obj.GetComponents<TapRecognizer>())
		{
			recognizer.enabled = true;
			recognizer.MaxDelayBetweenTaps = 0.3f;
		}
		foreach (DragRecognizer recognizer in _obj.GetComponents<DragRecognizer>())
		{
			recognizer.enabled = true;
		}
		foreach (LongPressRecognizer recognizer in _obj.GetComponents<LongPressRecognizer>())
		{
			recognizer.enabled = true;
		}
		foreach (PinchRecognizer recognizer in _obj.GetComponents<PinchRecognizer>())
		{
			recognizer.enabled = true;
		}
		foreach (FingerDownDetector detector in _obj.GetComponents<FingerDownDetector>())//2D上3DObj上的FingerDownDetector 要刷新
		{
			detector.enabled = true;
		}
		ShareMethods.shareMethods.AddLogStrMessage("Go3DSetDefault  333", false);
	}

	/// <summary>
	/// 从2D到3D进来后创建墙体
	/// </summary>
	public static void Go3DCreateWall(List<RoomWallDto> walls)
	{
		foreach (RoomWallDto rw in walls)
		{
			// Null entries, walls marked deleted with DeleteStatus 1, and walls whose length is
			// zero or less are skipped.
			if (rw != null && rw.DeleteStatus != 1 && rw.WallLength() > 0)
			{
				List<Vector2> informationLines = null;
				List<Vector2> edgeLines = null;
				RoomPointDto sPoint = null;
				RoomPointDto ePoint = null;
				// The outline is returned, and the information and edge line lists come back
				// through out parameters, which Create3DWall takes together; the two point outputs
				// are not used here.
				List<Vector2> wallVertexs = ShareMethods.GetWallVertexs(rw, out informationLines, out edgeLines, out sPoint, out ePoint,false,null,null,null);
				CHouse3D.cHouse3D.Create3DWall(rw, wallVertexs, informationLines, edgeLines, true);
			}
		}
	}

	public static void Go3DCreateBoDaXian(List<RoomDto> rooms)
	{
		foreach (RoomDto item in rooms)
		{
			// Null rooms and rooms with DeleteStatus 1 are skipped.
			if (item != null && item.DeleteStatus != 1)
			{
				DrawRoomScript.drawRoomScript.createCurrentRoomBoDaXian(item, true, true);
			}
		}
	}

	/// <summary>
	/// 2024年9月14日 优化下 原有的产品不算是新建的产品  不会自动刷新下高度  会导致地砖和怼方的高度不对（位移了）   这个时候如果允许局部重建就会刷新
	/// </summary>
	public static void Go3DSetShiPinHeight() {
		// Each queued key goes with its dictionary value to setShiPinHeightOrBedding; a null or
		// empty dictionary skips the pass and its log lines.
		if (ShareMethods.shareMethods.willDownloadedShiPin != null && ShareMethods.shareMethods.willDownloadedShiPin.Count > 0)
		{
			ShareMethods.shareMethods.AddLogStrMessage("进入3D完成 房间内产品下载完成后，饰品全部刷新下高度", false);
			foreach (string key in ShareMethods.shareMethods.willDownloadedShiPin.Keys)
			{
				DownloadAndCreateAssect.downloadAndCreateAssect.setShiPinHeightOrBedding(ShareMethods.shareMethods.willDownloadedShiPin[key], key);
			}
			ShareMethods.shareMethods.AddLogStrMessage("进入3D完成 房间内产品下载完成后，饰品全部刷新下高度 end", false);
		}
		if (ShareMethods.shareMethods.willDownloadedWallShiPin != null && ShareMethods.shareMethods.willDownloadedWallShiPin.Count > 0) {
			ShareMethods.shareMethods.AddLogStrMessage("进入3D完成 房间内产品下载完成后，刷新墙饰", false);
			foreach (string key in ShareMethods.shareMethods.willDownloadedWallShiPin.Keys)
			{
				// Each wall item is resolved by key to its 3D object and its product data before
				// its point is checked.
				GameObject product3DGObj=ShareMethods.GetProduct3DGObj(key);
				ShareMethods.shareMethods.check3DQiangShiPoint(product3DGObj, ShareMethods.GetProductDataByGUID(key));
			}
			ShareMethods.shareMethods.AddLogStrMessage("进入3D完成 房间内产品下载完成后，刷新墙饰 end", false);
		}
	}

}
