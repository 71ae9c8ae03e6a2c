/*
 * Handles a window or wall opening (hole) product being dropped onto the floor plan. CreateWinData
 * and CreateHoleData check the hit object, build a new or replacement DTO through
 * DragEndCreateData, and start a placeholder "loading box" step in 2D or 3D. CreateWinLoadingBox
 * and CreateHoleLoadingBoxIn3D create the placeholder boxes, register them in dictionaries keyed
 * by the item GUID and request the asset download. CreateWinGobj later reads those same
 * dictionaries to build the plan symbol and the 3D model on the wall, then releases the
 * placeholders and rebuilds the wall mesh. Every entry must be registered before
 * downLoadProductDtoAsset is called, or the later step will not find it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class DownloadAndCreateAssect : MonoBehaviour
{
	/// <summary>
	/// Decides whether a dropped window product may be placed, then creates or replaces its DTO.
	/// When checkAdd is true, a rejected target calls fnDragProDontAdd(true) and returns, and an
	/// accepted target calls fnDragProDontAdd(false). When checkAdd is false, the target checks are
	/// skipped entirely, so a null curHitObj falls through to creating new window data.
	/// </summary>
	public void CreateWinData(Products proDto, bool is3D, GameObject curHitObj, Vector3 curHitPoint, bool checkAdd = true)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinData start");
		FurnitureInfo3D furnitureInfo3D = null;
		// A drop onto nothing is refused only when checkAdd is set. Otherwise execution continues
		// with curHitObj null, which makes isReplace false below.
		if (curHitObj == null)
		{
			if (checkAdd)
			{
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinData 1");
				CSencesController.Instance.fnDragProDontAdd(status: true);
				return;
			}
		}
		else if (ShareMethods.currentProgramData.basicsProviderType == 2)
		{
			// For provider type 2, only two kinds of target are accepted: objects tagged as
			// windows, or furniture whose myProSort is one of the three window sorts (default
			// window, floor window, balcony).
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinData 2");
			// furnitureInfo3D is read only from Furniture-tagged objects. It feeds the window-sort
			// checks here and is also passed on to the DragEndCreateData factories.
			if (curHitObj.CompareTag("Furniture"))
			{
				furnitureInfo3D = curHitObj.transform.gameObject.GetComponent<FurnitureInfo3D>();
			}
			if (checkAdd)
			{
				if (curHitObj.CompareTag("2DDefaultWinTag") || curHitObj.CompareTag("Window") || curHitObj.CompareTag("3DDefaultWinTag"))
				{
					CSencesController.Instance.fnDragProDontAdd(status: false);
				}
				else if (furnitureInfo3D != null && (furnitureInfo3D.myProSort == ProduceSortList.defaultChuangID || furnitureInfo3D.myProSort == ProduceSortList.defaultLuoDiChuangID || furnitureInfo3D.myProSort == ProduceSortList.defultYangTai))
				{
					CSencesController.Instance.fnDragProDontAdd(status: false);
				}
				else
				{
					CSencesController.Instance.fnDragProDontAdd(status: true);
					return;
				}
			}
		}
		else
		{
			// For other provider types, two kinds of target are accepted: a wall belonging to a
			// live room, or a default window tag. The plain "Window" tag is not accepted here.
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinData 3");
			if (checkAdd)
			{
				if (curHitObj.CompareTag("Wall"))
				{
					string wallGUID = null;
					// In 3D the wall GUID comes from the parent's name, and in 2D from the hit
					// object's own name. In 3D with no parent, the else branch uses the hit
					// object's name.
					if (is3D && curHitObj.transform.parent != null)
					{
						if (curHitObj.transform.parent != null)
						{
							wallGUID = curHitObj.transform.parent.name;
						}
					}
					else
					{
						wallGUID = curHitObj.name;
					}
					if (wallGUID == null)
					{
						CSencesController.Instance.fnDragProDontAdd(status: true);
						return;
					}
					ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData wallGUID");
					bool isRoomWall = false;
					// A wall counts only if some room that is not deleted (DeleteStatus != 1)
					// lists its GUID. A wall listed only by deleted rooms is refused.
					foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
					{
						if (room != null && room.DeleteStatus != 1 && room.WallGUIDList != null && room.WallGUIDList.Count > 0 && room.WallGUIDList.Contains(wallGUID))
						{
							isRoomWall = true;
							break;
						}
					}
					if (!isRoomWall)
					{
						ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData !isRoomWall");
						CSencesController.Instance.fnDragProDontAdd(status: true);
						return;
					}
					CSencesController.Instance.fnDragProDontAdd(status: false);
				}
				else if (curHitObj.CompareTag("2DDefaultWinTag") || curHitObj.CompareTag("3DDefaultWinTag"))
				{
					CSencesController.Instance.fnDragProDontAdd(status: false);
				}
				else
				{
					CSencesController.Instance.fnDragProDontAdd(status: true);
					return;
				}
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage("CreateWindowData begin");
		bool isWindowFurniture = false;
		// furnitureInfo3D is only assigned in the provider type 2 branch, so isWindowFurniture can
		// only be true there.
		if (furnitureInfo3D != null && (furnitureInfo3D.myProSort == ProduceSortList.defaultChuangID || furnitureInfo3D.myProSort == ProduceSortList.defaultLuoDiChuangID || furnitureInfo3D.myProSort == ProduceSortList.defultYangTai))
		{
			isWindowFurniture = true;
		}
		bool isReplace = false;
		RoomWallWindowDto roomWallWindowDto = null;
		// The replace decision follows the acceptance lists above. Under provider type 2 a
		// "Window"-tagged object or window furniture is replaced. Otherwise only the default
		// window tags are replaced, so a wall hit always creates new data.
		if (ShareMethods.currentProgramData.basicsProviderType == 2 && curHitObj != null)
		{
			if ((curHitObj.CompareTag("2DDefaultWinTag") || curHitObj.CompareTag("Window") || curHitObj.CompareTag("3DDefaultWinTag")) | isWindowFurniture)
			{
				isReplace = true;
			}
		}
		else if (curHitObj != null && (curHitObj.CompareTag("2DDefaultWinTag") || curHitObj.CompareTag("3DDefaultWinTag")))
		{
			isReplace = true;
		}
		if (isReplace)
		{
			// The replace and create factories take the same arguments. A null result shows a
			// toast and returns before any loading box or download is started.
			roomWallWindowDto = DragEndCreateData.CreateWindowData_Replace(proDto, is3D, curHitObj, curHitPoint, furnitureInfo3D);
			if (roomWallWindowDto == null)
			{
				CSencesController.Instance.fnNewAlertCommonToast3DToIOS("替换窗数据失败,请重新尝试");
				return;
			}
		}
		else
		{
			roomWallWindowDto = DragEndCreateData.CreateWindowData_NewData(proDto, is3D, curHitObj, curHitPoint, furnitureInfo3D);
			if (roomWallWindowDto == null)
			{
				CSencesController.Instance.fnNewAlertCommonToast3DToIOS("创建窗数据失败,请重新尝试");
				return;
			}
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinData 13");
		// In 3D the placeholder step runs as a coroutine. In 2D the window DTO goes into the
		// second slot of CreateDoorWinLoadingBoxIn2D, with the door and hole slots left null.
		if (is3D)
		{
			StartCoroutine(CreateWinLoadingBox(roomWallWindowDto, proDto));
		}
		else
		{
			CreateDoorWinLoadingBoxIn2D(null, roomWallWindowDto, null, proDto);
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinData end");
	}

	/// <summary>
	/// Builds the 2D and 3D placeholders for a window, registers them under the window GUID, and
	/// requests the model download. The only yield is the final yield break, so all the work runs
	/// in the first step of StartCoroutine.
	/// </summary>
	public IEnumerator CreateWinLoadingBox(RoomWallWindowDto _winData, Products proDto = null)
	{
		ShareMethods.shareMethods.AddLogStrMessage("CreateWinLoadingBox start");
		// When called without a product, the product is looked up by the DTO's doorProductID.
		if (proDto == null)
		{
			proDto = CSencesController.Instance.fnGetProducts(_winData.doorProductID);
		}
		GameObject loadBox = null;
		GameObject loadBox3D = null;
		RoomWallDto winWall = ShareMethods.GetWallDataByGUID(_winData.wallGUID);
		RoomPointDto beginPoint = null;
		RoomPointDto endPoint = null;
		ShareMethods.GetWallBeginAndEndPoint(winWall, out beginPoint, out endPoint);
		ShareMethods.shareMethods.AddLogStrMessage("CreateWinLoadingBox 111");
		Vector2 boxPos = Vector2.zero;
		// MoveTowards places the box along the wall and clamps at the end point. For a wall from
		// (0,0) to (3000,0), a distance of 1200 gives (1200,0), and a distance of 5000 gives
		// (3000,0). If either endpoint is missing, the box stays at the origin.
		if (beginPoint != null && endPoint != null)
		{
			Vector2 wallStart = new Vector2((float)beginPoint.x, (float)beginPoint.y);
			Vector2 wallEnd = new Vector2((float)endPoint.x, (float)endPoint.y);
			boxPos = Vector2.MoveTowards(wallStart, wallEnd, (float)_winData.distanceFromStart);
		}
		ShareMethods.shareMethods.AddLogStrMessage("CreateWinLoadingBox 222");
		// The box is created under houseParent and later reparented to the wall object. Assigning
		// transform.parent keeps the world position, so the local position is set again after
		// reparenting.
		loadBox = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox);
		Model3DLayer.set2DGObjLayer(loadBox.transform.GetChild(0).gameObject);
		loadBox.transform.eulerAngles = new Vector3(-90f, -90f, -90f);
		// Without a product the box uses 1000 x 1000. Otherwise it uses the first model's Length
		// and Weight divided by furnitureScale and truncated to int; for example, a Length of 1500
		// with a furnitureScale of 1.5 gives 1000. This requires ModelList to have at least one
		// entry.
		int boxLength = 1000;
		int boxWidth = 1000;
		if (proDto != null)
		{
			boxLength = (int)((float)proDto.ModelList[0].Length / ShareMethods.furnitureScale);
			boxWidth = (int)((float)proDto.ModelList[0].Weight / ShareMethods.furnitureScale);
		}
		loadBox.transform.localScale = new Vector3(boxLength, 5f, boxWidth);
		loadBox.transform.localPosition = new Vector3(boxPos.x, boxPos.y, ShareMethods.default2DZNum);
		loadBox.name = _winData.gUID;
		ShareMethods.shareMethods.AddLogStrMessage("CreateWinLoadingBox 333");
		loadBox.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 1f);
		// Dictionary.Add throws on a duplicate key, so each registration is guarded. For a
		// repeated GUID, the first registered entry is kept.
		if (!loadingBoxs.ContainsKey(_winData.gUID))
		{
			loadingBoxs.Add(_winData.gUID, "window");
		}
		GameObject wallGObj = ShareMethods.GetWallGObj(winWall);
		loadBox.transform.parent = wallGObj.transform;
		loadBox.transform.localPosition = new Vector3(boxPos.x, boxPos.y, ShareMethods.default2DZNum);
		ShareMethods.shareMethods.AddLogStrMessage("CreateWinLoadingBox 444");
		ShareMethods.shareMethods.AddLogStrMessage("CreateWinLoadingBox 555");
		// The wall-local plan position and the DTO's marginFloor are passed to fnStartLoadBoxIn3D,
		// which returns the 3D placeholder through loadBox3D.
		Vector2 lastLookPos = new Vector2(loadBox.transform.localPosition.x, loadBox.transform.localPosition.y);
		CHouse2D.cHouse2D.fnStartLoadBoxIn3D(proDto, lastLookPos, loadBox, out loadBox3D, loadBox.name, (float)_winData.marginFloor);
		loadBox3D.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 1f);
		if (!_2DLoadingBoxDic.ContainsKey(_winData.gUID))
		{
			_2DLoadingBoxDic.Add(_winData.gUID, loadBox);
		}
		if (!_3DLoadingBoxDic.ContainsKey(_winData.gUID))
		{
			_3DLoadingBoxDic.Add(_winData.gUID, loadBox3D);
		}
		if (!_winDtoDic.ContainsKey(_winData.gUID))
		{
			_winDtoDic.Add(_winData.gUID, _winData);
		}
		// waitingLoadDic maps GUID to product ID. CreateWinGobj proceeds only when both the GUID
		// and the product ID match.
		if (!waitingLoadDic.ContainsKey(_winData.gUID))
		{
			waitingLoadDic.Add(_winData.gUID, _winData.doorProductID);
		}
		// The download is requested only after every dictionary holds the GUID. The GUID is passed
		// as the last argument and downloadAssetEnd as the callback.
		DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, downloadAssetEnd, null, _winData.gUID);
		ShareMethods.shareMethods.AddLogStrMessage("CreateWinLoadingBox end");
		yield break;
	}

	/// <summary>
	/// Turns a pending window into real objects: a 2D plan symbol and, if the model is cached, a 3D
	/// model placed on its wall. It then releases the placeholders and rebuilds the wall mesh a
	/// frame later.
	/// </summary>
	private IEnumerator CreateWinGobj(Products proDto, string waitingGUID)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinGobj start");
		ShareMethods.shareMethods.AddLogStrMessage("CreateWinGobj begin");
		// The match is checked against a snapshot of waitingLoadDic, while the live entry is
		// removed right away. A second call for the same GUID therefore finds nothing to do.
		Dictionary<string, string> dicCopy = new Dictionary<string, string>(waitingLoadDic);
		Dictionary<string, RoomWallDto> _reloadWalls = new Dictionary<string, RoomWallDto>();
		string waitingKey = waitingGUID;
		// If the GUID is absent or maps to a different product, everything is skipped, and the
		// wall loop below runs over an empty set.
		if (dicCopy.ContainsKey(waitingKey) && dicCopy[waitingKey] == proDto.ID)
		{
			waitingLoadDic.Remove(waitingKey);
			// Direct indexing assumes CreateWinLoadingBox registered this GUID in both box
			// dictionaries. A missing key throws KeyNotFoundException.
			GameObject _2dBox = _2DLoadingBoxDic[waitingKey];
			_2dBox.AfterDownloaded();
			GameObject _3dBox = _3DLoadingBoxDic[waitingKey];
			_3dBox.AfterDownloaded();
			ShareMethods.shareMethods.AddLogStrMessage("CreateWinGobj  key = " + waitingKey);
			RoomWallWindowDto roomWallWindowDto = _winDtoDic[waitingKey];
			if (roomWallWindowDto != null)
			{
				RoomWallDto winWall = ShareMethods.GetWallDataByGUID(roomWallWindowDto.wallGUID);
				RoomPointDto beginPoint = null;
				RoomPointDto endPoint = null;
				ShareMethods.GetWallBeginAndEndPoint(winWall, out beginPoint, out endPoint);
				// A missing endpoint falls back to the origin, and the angle is then computed from
				// that point.
				Vector2 wallStart = (beginPoint != null) ? new Vector2((float)beginPoint.x, (float)beginPoint.y) : Vector2.zero;
				Vector2 wallEnd = (endPoint != null) ? new Vector2((float)endPoint.x, (float)endPoint.y) : Vector2.zero;
				float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(wallStart, wallEnd);
				int wallRoomCount = 0;
				foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
				{
					if (room != null && room.WallGUIDList != null && room.WallGUIDList.Contains(winWall.gUID))
					{
						wallRoomCount++;
					}
				}
				// Collects the window's wall so its mesh can be rebuilt after the placeholders are
				// released.
				if (!_reloadWalls.ContainsKey(roomWallWindowDto.wallGUID))
				{
					_reloadWalls.Add(winWall.gUID, winWall);
				}
				// realSize and originalSize are underscore-separated triples, such as
				// "1200_240_1500". The first two parts size the plan symbol, and the third scales
				// the model vertically.
				string[] realSizeParts = roomWallWindowDto.realSize.Split('_');
				GameObject holeObj = null;
				// holeObj is filled in through ref and is assumed to be non-null afterwards.
				Set2DPlanDoorWindowHoleTopImage_New(ref holeObj, proDto.CategoryID, (int)Convert.ToDouble(realSizeParts[0]), (int)Convert.ToDouble(realSizeParts[1]), winWall.thickness);
				holeObj.name = roomWallWindowDto.gUID;
				holeObj.transform.localScale = new Vector3(1f, 1f, 1f);
				string[] originalSizeParts = roomWallWindowDto.originalSize.Split('_');
				// The "Window" tag makes this symbol a replace target for later window drops under
				// provider type 2.
				holeObj.tag = "Window";
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinGobj 2");
				// Under ProviderVersion 1, the symbol is turned to the wall angle plus 180 degrees
				// before reparenting. Otherwise its rotation is reset to zero in the parent's
				// space after reparenting.
				if (ShareMethods.currentProgramData.ProviderVersion == 1)
				{
					holeObj.transform.localPosition = _2dBox.transform.localPosition;
					holeObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, angle + 180f));
					holeObj.transform.parent = _2dBox.transform.parent;
					holeObj.transform.localPosition = new Vector3(holeObj.transform.localPosition.x, holeObj.transform.localPosition.y, -10f);
				}
				else
				{
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinGobj 3");
					holeObj.transform.localPosition = _2dBox.transform.localPosition;
					holeObj.transform.parent = _2dBox.transform.parent;
					holeObj.transform.localPosition = new Vector3(holeObj.transform.localPosition.x, holeObj.transform.localPosition.y, -10f);
					holeObj.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
					// This uses integer division throughout. A depth of 240 gives symbolDepth 24
					// and an offset of 24 / 2 = 12. Categories 6020 and 7325 (only with a
					// "ChuangHu" child), 7320 and 7342 shift by 12, while 7305 and 7310 shift by
					// 12 - 10 = 2.
					int symbolDepth = (int)Convert.ToDouble(realSizeParts[1]) / 10;
					if (holeObj.CompareTag("Hole"))
					{
						holeObj.transform.localPosition = new Vector3(holeObj.transform.localPosition.x, holeObj.transform.localPosition.y + (float)(symbolDepth / 2), -10f);
					}
					if (proDto.CategoryID == 6020 || proDto.CategoryID == 7325)
					{
						if (holeObj.transform.Find("ChuangHu") != null)
						{
							holeObj.transform.localPosition = new Vector3(holeObj.transform.localPosition.x, holeObj.transform.localPosition.y + (float)(symbolDepth / 2), -10f);
						}
					}
					else if (proDto.CategoryID == 7320)
					{
						holeObj.transform.localPosition = new Vector3(holeObj.transform.localPosition.x, holeObj.transform.localPosition.y + (float)(symbolDepth / 2), -10f);
					}
					else if (proDto.CategoryID == 7342)
					{
						holeObj.transform.localPosition = new Vector3(holeObj.transform.localPosition.x, holeObj.transform.localPosition.y + (float)(symbolDepth / 2), -10f);
					}
					else if (proDto.CategoryID == 7305)
					{
						holeObj.transform.localPosition = new Vector3(holeObj.transform.localPosition.x, holeObj.transform.localPosition.y + (float)(symbolDepth / 2) - 10f, -10f);
					}
					else if (proDto.CategoryID == 7310)
					{
						holeObj.transform.localPosition = new Vector3(holeObj.transform.localPosition.x, holeObj.transform.localPosition.y + (float)(symbolDepth / 2) - 10f, -10f);
					}
				}
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinGobj 4");
				// The 3D model is taken from loaderObjectDic by its U3D URL. If it is not cached,
				// no model is made and the symbol gets no FurnitureInfo3D, though the marking
				// lines and mirroring below still run.
				string u3DFileUrl = proDto.ModelList[0].U3DFileUrl;
				if (ShareMethods.shareMethods.loaderObjectDic.ContainsKey(u3DFileUrl))
				{
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinGobj 5");
					GameObject winModel = UnityEngine.Object.Instantiate(ShareMethods.shareMethods.loaderObjectDic[u3DFileUrl]) as GameObject;
					ShareMethods.setModeTag(winModel);
					ShareMethods.ModificationObjCollider(winModel, proDto.isMiniVersion);
					// The model's FurnitureInfo3D and the one added to the symbol share the same
					// GUID, sort, product, model reference and wall object.
					FurnitureInfo3D modelInfo = winModel.GetComponentInChildren<FurnitureInfo3D>();
					modelInfo.myType = 2;
					modelInfo.myProGUID = roomWallWindowDto.gUID;
					modelInfo.myProSort = proDto.proSort;
					modelInfo.furniture = winModel;
					modelInfo.dtoParms = proDto;
					modelInfo.parentWall = ShareMethods.GetWallGObj(winWall);
					FurnitureInfo3D symbolInfo = holeObj.AddComponent<FurnitureInfo3D>();
					symbolInfo.myType = 2;
					symbolInfo.myProGUID = roomWallWindowDto.gUID;
					symbolInfo.myProSort = proDto.proSort;
					symbolInfo.furniture = winModel;
					symbolInfo.dtoParms = proDto;
					symbolInfo.parentWall = modelInfo.parentWall;
					winModel.transform.localPosition = _3dBox.transform.localPosition;
					winModel.name = roomWallWindowDto.gUID + "_3D";
					// The model is attached to the first 3D wall parent whose name contains the
					// wall GUID. If none matches, it stays unparented, and its positions are then
					// in world space.
					foreach (GameObject wallParent in CHouse3D.all3DWallParent)
					{
						if (!(wallParent != null) || !wallParent.name.Contains(roomWallWindowDto.wallGUID))
						{
							continue;
						}
						winModel.transform.parent = wallParent.transform;
						break;
					}
					// Height comes from marginFloor / exceptNum. The Y rotation is the negated
					// plan angle.
					winModel.transform.localPosition = new Vector3(winModel.transform.localPosition.x, (float)roomWallWindowDto.marginFloor / ShareMethods.exceptNum, winModel.transform.localPosition.z);
					winModel.transform.localEulerAngles = new Vector3(0f, 0f - angle, 0f);
					int widthX = 1;
					int widthZ = 1;
					// GetFlipStatus supplies the multipliers widthX and widthZ. X scale is
					// realWidth / originalWidth * widthX, so 1200 over 1000 with widthX 1 gives
					// 1.2. Y is realHeight / originalHeight, and Z is widthZ.
					ChangeDoorWin.changeDoorWin.GetFlipStatus(roomWallWindowDto.FlipStatus, out widthX, out widthZ);
					winModel.transform.GetChild(0).localScale = new Vector3(float.Parse(realSizeParts[0]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSizeParts[0]) * (float)widthX, float.Parse(realSizeParts[2]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSizeParts[2]), widthZ);
					// Under ProviderVersion 2, the model is moved half the depth along its local
					// forward axis, with halfDepth = depth / exceptNum / Scale / 2. The first
					// branch skips balcony products, and the direction flips for the middle
					// branch.
					if (ShareMethods.currentProgramData.ProviderVersion == 2)
					{
						if (winWall.gUID == roomWallWindowDto.wallGUID)
						{
							if (proDto.proSort != ProduceSortList.defultYangTai)
							{
								float halfDepth = float.Parse(realSizeParts[1]) / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2f;
								winModel.transform.position += winModel.transform.TransformDirection(Vector3.forward * (0f - halfDepth));
							}
						}
						else if (roomWallWindowDto.wallGUID != null && roomWallWindowDto.wallGUID.Length > 5)
						{
							float halfDepth = float.Parse(realSizeParts[1]) / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2f;
							winModel.transform.position += winModel.transform.TransformDirection(Vector3.forward * halfDepth);
						}
						else
						{
							float halfDepth = float.Parse(realSizeParts[1]) / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2f;
							winModel.transform.position += winModel.transform.TransformDirection(Vector3.forward * (0f - halfDepth));
						}
						if (ShareMethods.currentProgramData.basicsProviderType == 2)
						{
							ShareMethods.GetSubGameObjectBySubName(winModel.transform.GetChild(0).gameObject, "Furniture_XNT");
						}
					}
					if (winModel != null)
					{
						// The wall hole mesh is built from the final, placed model.
						MakeWallHoleMesh(winModel);
					}
					// Mini-version products get their textures applied directly. Others start a
					// separate texture download coroutine.
					if (proDto.isMiniVersion)
					{
						CHouse3D_DragObject.current.SetMiniVersion3DProTexture(winModel, proDto);
					}
					else
					{
						StartCoroutine(CHouse3D.cHouse3D.DownLoadTexture(winModel, proDto));
					}
					// Balcony products under ProviderVersion 1 also get the extra hole transform,
					// using mode 2 and the wall endpoints.
					if (proDto.proSort == ProduceSortList.defultYangTai && ShareMethods.currentProgramData.ProviderVersion == 1)
					{
						Create3DDoorWinHoleGobj.Set3DDoorWinHoleTransform(winModel, roomWallWindowDto, 2, beginPoint, endPoint, proDto);
					}
					if (ShareMethods.is3D && proDto != null)
					{
						CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
					}
					// The shared 3D load counter is incremented and the new value is reported.
					ShareMethods.my3DProductTheCurrentLoad++;
					CSencesController.Instance.fnreutrnDownLoadNum3D(ShareMethods.my3DProductTheCurrentLoad);
					ShareMethods.shareMethods.CreateDoorWinEndChangeGuiZaoNi(winWall);
				}
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinGobj 6");
				// Marking lines, mirroring by FlipStatus and the mesh list are refreshed whether
				// or not a 3D model was built.
				DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();
				ChangeDoorWin.changeDoorWin.mirror_DoorAndWindow(roomWallWindowDto.FlipStatus, roomWallWindowDto.gUID);
				CHouse3D.cHouse3D.ShowModelMeshList();
			}
			// The placeholder entries are released by key. The DTO entry stays in _winDtoDic for
			// one more frame before it is removed.
			ShareMethods.shareMethods.AddLogStrMessage("CreateWinGobj Destroy key = " + waitingKey);
			_2DLoadingBoxDic.Destroy(waitingKey);
			_3DLoadingBoxDic.Destroy(waitingKey);
			loadingBoxs.Destroy(waitingKey);
			yield return 0;
			_winDtoDic.Remove(waitingKey);
		}
		yield return 0;
		// Wall meshes are rebuilt one frame after the placeholders are released.
		foreach (string key in _reloadWalls.Keys)
		{
			RoomWallDto wallDto = _reloadWalls[key];
			CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(wallDto);
		}
		dicCopy = null;
		ShareMethods.shareMethods.AddLogStrMessage("CreateWinGobj end");
	}

	/// <summary>
	/// Does for wall openings what CreateWinData does for windows. Opening tags (default YaKou tags
	/// and "Hole") and furniture with the defaultWallHole sort replace the target, while walls of
	/// live rooms get new data. The checkAdd rules are the same, including the fall-through when it
	/// is false.
	/// </summary>
	public void CreateHoleData(Products proDto, bool is3D, GameObject curHitObj, Vector3 curHitPoint, bool checkAdd = true)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateHoleData start");
		FurnitureInfo3D furnitureInfo3D = null;
		if (curHitObj == null)
		{
			if (checkAdd)
			{
				ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData return");
				CSencesController.Instance.fnDragProDontAdd(status: true);
				return;
			}
		}
		else if (ShareMethods.currentProgramData.basicsProviderType == 2)
		{
			// Under provider type 2, the accepted targets are hole-tagged objects or furniture
			// whose sort is defaultWallHole.
			ShareMethods.shareMethods.AddLogStrMessage("CreateHoleData 1111");
			if (curHitObj.CompareTag("Furniture"))
			{
				furnitureInfo3D = curHitObj.transform.gameObject.GetComponent<FurnitureInfo3D>();
			}
			if (checkAdd)
			{
				if (curHitObj.CompareTag("2DDefaultYaKouTag") || curHitObj.CompareTag("Hole") || curHitObj.CompareTag("3DDefaultYaKouTag"))
				{
					CSencesController.Instance.fnDragProDontAdd(status: false);
				}
				else if (furnitureInfo3D != null && furnitureInfo3D.myProSort == ProduceSortList.defaultWallHole)
				{
					CSencesController.Instance.fnDragProDontAdd(status: false);
				}
				else
				{
					CSencesController.Instance.fnDragProDontAdd(status: true);
					return;
				}
			}
		}
		else
		{
			// For other provider types, a wall must belong to a room that is not deleted.
			// Otherwise only the default opening tags are accepted.
			ShareMethods.shareMethods.AddLogStrMessage("CreateHoleData2222");
			if (checkAdd)
			{
				if (curHitObj.CompareTag("Wall"))
				{
					string wallGUID = null;
					if (is3D && curHitObj.transform.parent != null)
					{
						if (curHitObj.transform.parent != null)
						{
							wallGUID = curHitObj.transform.parent.name;
						}
					}
					else
					{
						wallGUID = curHitObj.name;
					}
					if (wallGUID == null)
					{
						CSencesController.Instance.fnDragProDontAdd(status: true);
						return;
					}
					ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData wallGUID");
					bool isRoomWall = false;
					foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
					{
						if (room != null && room.DeleteStatus != 1 && room.WallGUIDList != null && room.WallGUIDList.Count > 0 && room.WallGUIDList.Contains(wallGUID))
						{
							isRoomWall = true;
							break;
						}
					}
					if (!isRoomWall)
					{
						ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData !isRoomWall");
						CSencesController.Instance.fnDragProDontAdd(status: true);
						return;
					}
					CSencesController.Instance.fnDragProDontAdd(status: false);
				}
				else if (curHitObj.CompareTag("2DDefaultYaKouTag") || curHitObj.CompareTag("3DDefaultYaKouTag"))
				{
					CSencesController.Instance.fnDragProDontAdd(status: false);
				}
				else
				{
					CSencesController.Instance.fnDragProDontAdd(status: true);
					return;
				}
			}
		}
		bool isReplace = false;
		RoomWallHoleDto roomWallHoleDto = null;
		if (ShareMethods.currentProgramData.basicsProviderType == 2 && curHitObj != null)
		{
			// The furniture-sort test is inline here because there is no separate flag as in the
			// window path.
			if (curHitObj.CompareTag("2DDefaultYaKouTag") || curHitObj.CompareTag("Hole") || curHitObj.CompareTag("3DDefaultYaKouTag") || (furnitureInfo3D != null && furnitureInfo3D.myProSort == ProduceSortList.defaultWallHole))
			{
				isReplace = true;
			}
		}
		else if (curHitObj != null && (curHitObj.CompareTag("2DDefaultYaKouTag") || curHitObj.CompareTag("3DDefaultYaKouTag")))
		{
			isReplace = true;
		}
		if (isReplace)
		{
			// A null DTO from either factory shows a toast and aborts before any placeholder is
			// made.
			roomWallHoleDto = DragEndCreateData.CreateHoleData_replace(proDto, is3D, curHitObj, curHitPoint, furnitureInfo3D);
			if (roomWallHoleDto == null)
			{
				CSencesController.Instance.fnNewAlertCommonToast3DToIOS("替换垭口数据失败,请重新尝试");
				return;
			}
		}
		else
		{
			roomWallHoleDto = DragEndCreateData.CreateHoleData_newData(proDto, is3D, curHitObj, curHitPoint, furnitureInfo3D);
			if (roomWallHoleDto == null)
			{
				CSencesController.Instance.fnNewAlertCommonToast3DToIOS("创建垭口数据失败,请重新尝试");
				return;
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage("CreateHoleData end");
		// In 3D this starts CreateHoleLoadingBox. In 2D the hole DTO goes into the third slot of
		// CreateDoorWinLoadingBoxIn2D.
		if (is3D)
		{
			StartCoroutine(CreateHoleLoadingBox(roomWallHoleDto, proDto));
		}
		else
		{
			CreateDoorWinLoadingBoxIn2D(null, null, roomWallHoleDto, proDto);
		}
		ShareMethods.shareMethods.AddLogStrMessage("CreateHoleData 444444");
	}

	/// <summary>
	/// Builds only a 3D placeholder for an opening and requests its download. The callback key is
	/// the GUID with "_3D" appended.
	/// </summary>
	public IEnumerator CreateHoleLoadingBoxIn3D(RoomWallHoleDto _holeData, Products proDto, Dictionary<string, RoomPointDto> _pointDic = null)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateHoleLoadingBoxIn3D start");
		if (_holeData != null)
		{
			GameObject loadBox3D = null;
			if (proDto == null)
			{
				proDto = CSencesController.Instance.fnGetProducts(_holeData.doorProductID);
			}
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateHoleLoadingBoxIn3D 1");
			RoomWallDto roomWallDto = null;
			float holeDistance = 0f;
			// A GUID counts as set only if it is longer than five characters. wallGUID is
			// preferred, then backWallGUID with its own distance. If neither is set, roomWallDto
			// stays null and holeDistance stays 0.
			if (_holeData.wallGUID != null && _holeData.wallGUID.Length > 5)
			{
				roomWallDto = ShareMethods.GetWallDataByGUID(_holeData.wallGUID);
				holeDistance = (float)_holeData.distanceFromStart;
			}
			else if (_holeData.backWallGUID != null && _holeData.backWallGUID.Length > 5)
			{
				roomWallDto = ShareMethods.GetWallDataByGUID(_holeData.backWallGUID);
				holeDistance = (float)_holeData.backWallDistanceFromStart;
			}
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateHoleLoadingBoxIn3D 2");
			RoomPointDto beginPoint = null;
			RoomPointDto endPoint = null;
			// When a point map is given and holds both endpoint GUIDs, it is used instead of the
			// shared wall lookup.
			if (_pointDic != null && roomWallDto != null && !string.IsNullOrEmpty(roomWallDto.BeginPointGUID) && !string.IsNullOrEmpty(roomWallDto.EndPointGUID) && _pointDic.ContainsKey(roomWallDto.BeginPointGUID) && _pointDic.ContainsKey(roomWallDto.EndPointGUID))
			{
				beginPoint = _pointDic[roomWallDto.BeginPointGUID];
				endPoint = _pointDic[roomWallDto.EndPointGUID];
			}
			else
			{
				ShareMethods.GetWallBeginAndEndPoint(roomWallDto, out beginPoint, out endPoint);
			}
			if (beginPoint != null && endPoint != null)
			{
				Vector2 wallStart = new Vector2((float)beginPoint.x, (float)beginPoint.y);
				Vector2 wallEnd = new Vector2((float)endPoint.x, (float)endPoint.y);
				Vector2 holePos = Vector2.MoveTowards(wallStart, wallEnd, holeDistance);
				float wallAngle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(wallStart, wallEnd);
				float x = holePos.x;
				float y = holePos.y;
				// Sizes are converted to thousandths, so a Length of 900 gives 0.9. Plan x and y
				// are divided by exceptNum, with plan y becoming world z and marginFloor becoming
				// the height.
				if (proDto != null && (bool)CHouse2D.cHouse2D.ga2DBox && proDto.ModelList.Count > 0)
				{
					float sizeX = (float)proDto.ModelList[0].Length / 1000f;
					float sizeY = (float)proDto.ModelList[0].Weight / 1000f;
					float sizeZ = (float)proDto.ModelList[0].Height / 1000f;
					Vector3 boxSize = new Vector3(sizeX, sizeY, sizeZ);
					Vector3 position = new Vector3(x / ShareMethods.exceptNum, (float)_holeData.marginFloor / ShareMethods.exceptNum, y / ShareMethods.exceptNum);
					GameObject holeBox = UnityEngine.Object.Instantiate(CHouse2D.cHouse2D.ga2DBox, position, CHouse2D.cHouse2D.ga2DBox.transform.rotation);
					holeBox.transform.localScale = boxSize;
					if (!_holeDtoDic.ContainsKey(_holeData.gUID))
					{
						_holeDtoDic.Add(_holeData.gUID, _holeData);
					}
					holeBox.AddComponent<BoxCollider>().size = boxSize;
					if (!loadingBoxs.ContainsKey(_holeData.gUID))
					{
						loadingBoxs.Add(_holeData.gUID, "hole");
					}
					holeBox.transform.localEulerAngles = new Vector3(-90f, holeBox.transform.localEulerAngles.y, holeBox.transform.localEulerAngles.z);
					// The final rotation is -90 degrees about X and the negated wall angle about
					// Y.
					holeBox.transform.localRotation = Quaternion.Euler(new Vector3(-90f, 0f - wallAngle, 0f));
					// Doors, floor windows and wall holes are put at y = 0 whatever their
					// marginFloor.
					if (proDto.proSort == ProduceSortList.defaultMenID || proDto.proSort == ProduceSortList.defaultLuoDiChuangID || proDto.proSort == ProduceSortList.defaultWallHole)
					{
						holeBox.transform.position = new Vector3(holeBox.transform.position.x, 0f, holeBox.transform.position.z);
					}
					loadBox3D = holeBox;
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateHoleLoadingBoxIn3D 3");
					loadBox3D.name = _holeData.gUID + "_3D";
					if (!_3DLoadingBoxDic.ContainsKey(_holeData.gUID))
					{
						_3DLoadingBoxDic.Add(_holeData.gUID, loadBox3D);
					}
				}
				// The waiting key carries the "_3D" suffix, while the box and DTO dictionaries use
				// the plain GUID. The entry is registered, and the download requested, even when
				// no box was created.
				if (!waitingLoadDic.ContainsKey(_holeData.gUID + "_3D"))
				{
					waitingLoadDic.Add(_holeData.gUID + "_3D", _holeData.doorProductID);
				}
				DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, createHoleGobjIn3DCallBack, null, _holeData.gUID + "_3D");
			}
			// The coroutine yields one frame, and only when it was given hole data.
			yield return 0;
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateHoleLoadingBoxIn3D end");
	}
}
