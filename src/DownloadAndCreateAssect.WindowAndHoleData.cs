using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class DownloadAndCreateAssect : MonoBehaviour
{
	/// <summary>
	/// Validates the drop target, then either replaces an existing window or creates new window
	/// data, and starts the placeholder boxes. With checkAdd false, no target check runs and a null
	/// curHitObj goes on to create new data.
	/// </summary>
	public void CreateWinData(Products proDto, bool is3D, GameObject curHitObj, Vector3 curHitPoint, bool checkAdd = true)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinData start");
		FurnitureInfo3D furnitureInfo3D = null;
		if (curHitObj == null)
		{
			if (checkAdd)
			{
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinData 1");
				// Status true rejects the drop. Every rejecting branch calls it before returning.
				CSencesController.Instance.fnDragProDontAdd(status: true);
				return;
			}
		}
		else if (ShareMethods.currentProgramData.basicsProviderType == 2)
		{
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinData 2");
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
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinData 3");
			if (checkAdd)
			{
				if (curHitObj.CompareTag("Wall"))
				{
					string text = null;
					// In 3D the wall GUID is the parent's name; in 2D it is the hit object's own
					// name. A 3D hit with no parent falls through to its own name.
					if (is3D && curHitObj.transform.parent != null)
					{
						if (curHitObj.transform.parent != null)
						{
							text = curHitObj.transform.parent.name;
						}
					}
					else
					{
						text = curHitObj.name;
					}
					if (text == null)
					{
						CSencesController.Instance.fnDragProDontAdd(status: true);
						return;
					}
					ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData wallGUID");
					bool flag = false;
					// The wall must belong to a room that is not deleted (DeleteStatus != 1).
					// Walls of deleted rooms are rejected.
					foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
					{
						if (room != null && room.DeleteStatus != 1 && room.WallGUIDList != null && room.WallGUIDList.Count > 0 && room.WallGUIDList.Contains(text))
						{
							flag = true;
							break;
						}
					}
					if (!flag)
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
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage("CreateWindowData begin");
		bool flag2 = false;
		// furnitureInfo3D is only assigned in the provider type 2 branch, so flag2 can only be
		// true there.
		if (furnitureInfo3D != null && (furnitureInfo3D.myProSort == ProduceSortList.defaultChuangID || furnitureInfo3D.myProSort == ProduceSortList.defaultLuoDiChuangID || furnitureInfo3D.myProSort == ProduceSortList.defultYangTai))
		{
			flag2 = true;
		}
		bool flag3 = false;
		RoomWallWindowDto roomWallWindowDto = null;
		// Replace mode: type 2 also replaces tagged windows and default-window furniture; other
		// types replace only the default-window tags.
		if (ShareMethods.currentProgramData.basicsProviderType == 2 && curHitObj != null)
		{
			if ((curHitObj.CompareTag("2DDefaultWinTag") || curHitObj.CompareTag("Window") || curHitObj.CompareTag("3DDefaultWinTag")) | flag2)
			{
				flag3 = true;
			}
		}
		else if (curHitObj != null && (curHitObj.CompareTag("2DDefaultWinTag") || curHitObj.CompareTag("3DDefaultWinTag")))
		{
			flag3 = true;
		}
		if (flag3)
		{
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
		// The 3D path places the boxes through a coroutine; the 2D path uses the shared 2D helper
		// with only the window slot filled.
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
	/// Builds the 2D and 3D placeholder boxes for a window and registers them under its gUID. It
	/// then requests the model download. There is no yield before the end, so all of this runs
	/// inside the StartCoroutine call.
	/// </summary>
	public IEnumerator CreateWinLoadingBox(RoomWallWindowDto _winData, Products proDto = null)
	{
		ShareMethods.shareMethods.AddLogStrMessage("CreateWinLoadingBox start");
		// The product is looked up by doorProductID when the caller passes none.
		if (proDto == null)
		{
			proDto = CSencesController.Instance.fnGetProducts(_winData.doorProductID);
		}
		GameObject loadBox = null;
		GameObject loadBox3D = null;
		RoomWallDto wallDataByGUID = ShareMethods.GetWallDataByGUID(_winData.wallGUID);
		RoomPointDto beginPoint = null;
		RoomPointDto endPoint = null;
		ShareMethods.GetWallBeginAndEndPoint(wallDataByGUID, out beginPoint, out endPoint);
		ShareMethods.shareMethods.AddLogStrMessage("CreateWinLoadingBox 111");
		Vector2 vector = Vector2.zero;
		if (beginPoint != null && endPoint != null)
		{
			Vector2 vector2 = new Vector2((float)beginPoint.x, (float)beginPoint.y);
			Vector2 vector3 = new Vector2((float)endPoint.x, (float)endPoint.y);
			// MoveTowards stops at the end point, so an oversized distance pins the box to the
			// wall end. Example: begin (0,0), end (3000,0), distance 1200 gives (1200,0). Missing
			// wall points leave the box at (0,0).
			vector = Vector2.MoveTowards(vector2, vector3, (float)_winData.distanceFromStart);
		}
		ShareMethods.shareMethods.AddLogStrMessage("CreateWinLoadingBox 222");
		loadBox = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox);
		Model3DLayer.set2DGObjLayer(loadBox.transform.GetChild(0).gameObject);
		loadBox.transform.eulerAngles = new Vector3(-90f, -90f, -90f);
		// Default box footprint is 1000 by 1000 when there is no product. Otherwise the first
		// model entry is read, so ModelList must not be empty.
		int num = 1000;
		int num2 = 1000;
		if (proDto != null)
		{
			num = (int)((float)proDto.ModelList[0].Length / ShareMethods.furnitureScale);
			num2 = (int)((float)proDto.ModelList[0].Weight / ShareMethods.furnitureScale);
		}
		loadBox.transform.localScale = new Vector3(num, 5f, num2);
		loadBox.transform.localPosition = new Vector3(vector.x, vector.y, ShareMethods.default2DZNum);
		loadBox.name = _winData.gUID;
		ShareMethods.shareMethods.AddLogStrMessage("CreateWinLoadingBox 333");
		loadBox.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 1f);
		// These guards keep the first entries when the same gUID is registered twice. The later
		// box objects are not stored.
		if (!loadingBoxs.ContainsKey(_winData.gUID))
		{
			loadingBoxs.Add(_winData.gUID, "window");
		}
		GameObject wallGObj = ShareMethods.GetWallGObj(wallDataByGUID);
		// Changing the parent keeps the world position, so the local position is set again below
		// in the wall's space.
		loadBox.transform.parent = wallGObj.transform;
		loadBox.transform.localPosition = new Vector3(vector.x, vector.y, ShareMethods.default2DZNum);
		ShareMethods.shareMethods.AddLogStrMessage("CreateWinLoadingBox 444");
		ShareMethods.shareMethods.AddLogStrMessage("CreateWinLoadingBox 555");
		// Read after reparenting, so the 3D box is positioned from wall-local coordinates.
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
		if (!waitingLoadDic.ContainsKey(_winData.gUID))
		{
			waitingLoadDic.Add(_winData.gUID, _winData.doorProductID);
		}
		// The gUID travels with the download so the completion can find the entries registered
		// above.
		DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, downloadAssetEnd, null, _winData.gUID);
		ShareMethods.shareMethods.AddLogStrMessage("CreateWinLoadingBox end");
		yield break;
	}

	/// <summary>
	/// Turns the placeholders into the final 2D symbol and 3D model once the product asset is
	/// ready. It does so only if waitingGUID still waits for this product ID. Otherwise only the
	/// wall rebuild loop runs, with no walls.
	/// </summary>
	private IEnumerator CreateWinGobj(Products proDto, string waitingGUID)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinGobj start");
		ShareMethods.shareMethods.AddLogStrMessage("CreateWinGobj begin");
		// The check runs on a snapshot; removal happens on the live dictionary. A second
		// completion for the same key is therefore ignored.
		Dictionary<string, string> dicCopy = new Dictionary<string, string>(waitingLoadDic);
		Dictionary<string, RoomWallDto> _reloadWalls = new Dictionary<string, RoomWallDto>();
		string text = waitingGUID;
		if (dicCopy.ContainsKey(text) && dicCopy[text] == proDto.ID)
		{
			waitingLoadDic.Remove(text);
			// The indexers throw if either box was not registered under this same key.
			GameObject _2dBox = _2DLoadingBoxDic[text];
			_2dBox.AfterDownloaded();
			GameObject obj = _3DLoadingBoxDic[text];
			obj.AfterDownloaded();
			ShareMethods.shareMethods.AddLogStrMessage("CreateWinGobj  key = " + text);
			RoomWallWindowDto roomWallWindowDto = _winDtoDic[text];
			if (roomWallWindowDto != null)
			{
				RoomWallDto wallDataByGUID = ShareMethods.GetWallDataByGUID(roomWallWindowDto.wallGUID);
				RoomPointDto beginPoint = null;
				RoomPointDto endPoint = null;
				ShareMethods.GetWallBeginAndEndPoint(wallDataByGUID, out beginPoint, out endPoint);
				Vector2 p = (beginPoint != null) ? new Vector2((float)beginPoint.x, (float)beginPoint.y) : Vector2.zero;
				Vector2 q = (endPoint != null) ? new Vector2((float)endPoint.x, (float)endPoint.y) : Vector2.zero;
				float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(p, q);
				int num = 0;
				foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
				{
					if (room != null && room.WallGUIDList != null && room.WallGUIDList.Contains(wallDataByGUID.gUID))
					{
						num++;
					}
				}
				if (!_reloadWalls.ContainsKey(roomWallWindowDto.wallGUID))
				{
					_reloadWalls.Add(wallDataByGUID.gUID, wallDataByGUID);
				}
				// realSize and originalSize are underscore-separated with at least three numeric
				// parts. Parts 0 and 2 scale the model; part 1 drives the depth offsets.
				string[] array = roomWallWindowDto.realSize.Split('_');
				GameObject holeObj = null;
				// The parsed sizes are truncated to int before drawing the 2D symbol.
				Set2DPlanDoorWindowHoleTopImage_New(ref holeObj, proDto.CategoryID, (int)Convert.ToDouble(array[0]), (int)Convert.ToDouble(array[1]), wallDataByGUID.thickness);
				holeObj.name = roomWallWindowDto.gUID;
				holeObj.transform.localScale = new Vector3(1f, 1f, 1f);
				string[] array2 = roomWallWindowDto.originalSize.Split('_');
				holeObj.tag = "Window";
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinGobj 2");
				// Version 1 turns the symbol to the wall angle plus 180 degrees before
				// reparenting. Other versions zero the rotation after reparenting.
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
					// The int cast happens before the division, and the half is also integer
					// division. Example: part 1 of "240" gives 24, then an offset of 12.
					int num2 = (int)Convert.ToDouble(array[1]) / 10;
					if (holeObj.CompareTag("Hole"))
					{
						holeObj.transform.localPosition = new Vector3(holeObj.transform.localPosition.x, holeObj.transform.localPosition.y + (float)(num2 / 2), -10f);
					}
					// These categories get the half-depth lift only when the symbol has a child
					// named ChuangHu. Categories 7305 and 7310 are also lowered by 10.
					if (proDto.CategoryID == 6020 || proDto.CategoryID == 7325)
					{
						if (holeObj.transform.Find("ChuangHu") != null)
						{
							holeObj.transform.localPosition = new Vector3(holeObj.transform.localPosition.x, holeObj.transform.localPosition.y + (float)(num2 / 2), -10f);
						}
					}
					else if (proDto.CategoryID == 7320)
					{
						holeObj.transform.localPosition = new Vector3(holeObj.transform.localPosition.x, holeObj.transform.localPosition.y + (float)(num2 / 2), -10f);
					}
					else if (proDto.CategoryID == 7342)
					{
						holeObj.transform.localPosition = new Vector3(holeObj.transform.localPosition.x, holeObj.transform.localPosition.y + (float)(num2 / 2), -10f);
					}
					else if (proDto.CategoryID == 7305)
					{
						holeObj.transform.localPosition = new Vector3(holeObj.transform.localPosition.x, holeObj.transform.localPosition.y + (float)(num2 / 2) - 10f, -10f);
					}
					else if (proDto.CategoryID == 7310)
					{
						holeObj.transform.localPosition = new Vector3(holeObj.transform.localPosition.x, holeObj.transform.localPosition.y + (float)(num2 / 2) - 10f, -10f);
					}
				}
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinGobj 4");
				string u3DFileUrl = proDto.ModelList[0].U3DFileUrl;
				// The 3D model is built only when the asset is cached under its U3D file URL.
				// Otherwise only the 2D symbol remains, and the boxes are still destroyed.
				if (ShareMethods.shareMethods.loaderObjectDic.ContainsKey(u3DFileUrl))
				{
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinGobj 5");
					GameObject gameObject = UnityEngine.Object.Instantiate(ShareMethods.shareMethods.loaderObjectDic[u3DFileUrl]) as GameObject;
					ShareMethods.setModeTag(gameObject);
					ShareMethods.ModificationObjCollider(gameObject, proDto.isMiniVersion);
					// The 3D model and the 2D symbol carry matching info: same GUID, sort and
					// furniture reference. Either one resolves to the same model.
					FurnitureInfo3D furnitureInfo3D = gameObject.GetComponentInChildren<FurnitureInfo3D>();
					furnitureInfo3D.myType = 2;
					furnitureInfo3D.myProGUID = roomWallWindowDto.gUID;
					furnitureInfo3D.myProSort = proDto.proSort;
					furnitureInfo3D.furniture = gameObject;
					furnitureInfo3D.dtoParms = proDto;
					furnitureInfo3D.parentWall = ShareMethods.GetWallGObj(wallDataByGUID);
					FurnitureInfo3D furnitureInfo3D2 = holeObj.AddComponent<FurnitureInfo3D>();
					furnitureInfo3D2.myType = 2;
					furnitureInfo3D2.myProGUID = roomWallWindowDto.gUID;
					furnitureInfo3D2.myProSort = proDto.proSort;
					furnitureInfo3D2.furniture = gameObject;
					furnitureInfo3D2.dtoParms = proDto;
					furnitureInfo3D2.parentWall = furnitureInfo3D.parentWall;
					// Copied from the 3D box before reparenting. The height is then replaced with
					// marginFloor divided by exceptNum.
					gameObject.transform.localPosition = obj.transform.localPosition;
					gameObject.name = roomWallWindowDto.gUID + "_3D";
					// The first 3D wall parent whose name contains the wall GUID takes the model.
					// With no match, the model stays unparented.
					foreach (GameObject all3DWallParent in CHouse3D.all3DWallParent)
					{
						if (!(all3DWallParent != null) || !all3DWallParent.name.Contains(roomWallWindowDto.wallGUID))
						{
							continue;
						}
						gameObject.transform.parent = all3DWallParent.transform;
						break;
					}
					float y = (float)roomWallWindowDto.marginFloor;
					gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, y / ShareMethods.exceptNum, gameObject.transform.localPosition.z);
					gameObject.transform.localEulerAngles = new Vector3(0f, 0f - angle, 0f);
					int widthX = 1;
					int widthZ = 1;
					ChangeDoorWin.changeDoorWin.GetFlipStatus(roomWallWindowDto.FlipStatus, out widthX, out widthZ);
					// Scale is real over original size, times the flip multipliers. Example: real
					// "1500_240_1800" over original "1000_240_1200" gives X 1.5·widthX and Y 1.5.
					gameObject.transform.GetChild(0).localScale = new Vector3(float.Parse(array[0]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(array2[0]) * (float)widthX, float.Parse(array[2]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(array2[2]), widthZ);
					// Version 2 shifts the model along its forward axis by half of part 1, that is
					// part1 / exceptNum / Scale / 2. On the matching-wall branch, balconies are
					// not shifted.
					if (ShareMethods.currentProgramData.ProviderVersion == 2)
					{
						if (wallDataByGUID.gUID == roomWallWindowDto.wallGUID)
						{
							if (proDto.proSort != ProduceSortList.defultYangTai)
							{
								float d = float.Parse(array[1]) / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2f;
								gameObject.transform.position += gameObject.transform.TransformDirection(Vector3.forward * (0f - d));
							}
						}
						else if (roomWallWindowDto.wallGUID != null && roomWallWindowDto.wallGUID.Length > 5)
						{
							float d2 = float.Parse(array[1]) / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2f;
							gameObject.transform.position += gameObject.transform.TransformDirection(Vector3.forward * d2);
						}
						else
						{
							float d3 = float.Parse(array[1]) / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2f;
							gameObject.transform.position += gameObject.transform.TransformDirection(Vector3.forward * (0f - d3));
						}
						if (ShareMethods.currentProgramData.basicsProviderType == 2)
						{
							ShareMethods.GetSubGameObjectBySubName(gameObject.transform.GetChild(0).gameObject, "Furniture_XNT");
						}
					}
					if (gameObject != null)
					{
						// Runs after position, rotation and scale are final.
						MakeWallHoleMesh(gameObject);
					}
					if (proDto.isMiniVersion)
					{
						CHouse3D_DragObject.current.SetMiniVersion3DProTexture(gameObject, proDto);
					}
					else
					{
						StartCoroutine(CHouse3D.cHouse3D.DownLoadTexture(gameObject, proDto));
					}
					if (proDto.proSort == ProduceSortList.defultYangTai && ShareMethods.currentProgramData.ProviderVersion == 1)
					{
						Create3DDoorWinHoleGobj.Set3DDoorWinHoleTransform(gameObject, roomWallWindowDto, 2, beginPoint, endPoint, proDto);
					}
					if (ShareMethods.is3D && proDto != null)
					{
						CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
					}
					// Counts loaded 3D products and reports the running total.
					ShareMethods.my3DProductTheCurrentLoad++;
					CSencesController.Instance.fnreutrnDownLoadNum3D(ShareMethods.my3DProductTheCurrentLoad);
					ShareMethods.shareMethods.CreateDoorWinEndChangeGuiZaoNi(wallDataByGUID);
				}
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWinGobj 6");
				DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();
				ChangeDoorWin.changeDoorWin.mirror_DoorAndWindow(roomWallWindowDto.FlipStatus, roomWallWindowDto.gUID);
				CHouse3D.cHouse3D.ShowModelMeshList();
			}
			// The boxes are destroyed in this frame. The window DTO entry is removed one frame
			// later.
			ShareMethods.shareMethods.AddLogStrMessage("CreateWinGobj Destroy key = " + text);
			_2DLoadingBoxDic.Destroy(text);
			_3DLoadingBoxDic.Destroy(text);
			loadingBoxs.Destroy(text);
			yield return 0;
			_winDtoDic.Remove(text);
		}
		// Wall meshes are rebuilt a frame later, once for each distinct wall collected above.
		yield return 0;
		foreach (string key in _reloadWalls.Keys)
		{
			RoomWallDto wallDto = _reloadWalls[key];
			CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(wallDto);
		}
		dicCopy = null;
		ShareMethods.shareMethods.AddLogStrMessage("CreateWinGobj end");
	}

	/// <summary>
	/// Same flow as CreateWinData for wall openings. Replace targets are the YaKou tags, "Hole" and
	/// default wall-hole furniture.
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
			ShareMethods.shareMethods.AddLogStrMessage("CreateHoleData2222");
			if (checkAdd)
			{
				if (curHitObj.CompareTag("Wall"))
				{
					string text = null;
					if (is3D && curHitObj.transform.parent != null)
					{
						if (curHitObj.transform.parent != null)
						{
							text = curHitObj.transform.parent.name;
						}
					}
					else
					{
						text = curHitObj.name;
					}
					if (text == null)
					{
						CSencesController.Instance.fnDragProDontAdd(status: true);
						return;
					}
					ShareMethods.shareMethods.AddLogStrMessage("CreateDoorData wallGUID");
					bool flag = false;
					foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
					{
						if (room != null && room.DeleteStatus != 1 && room.WallGUIDList != null && room.WallGUIDList.Count > 0 && room.WallGUIDList.Contains(text))
						{
							flag = true;
							break;
						}
					}
					if (!flag)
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
			}
		}
		bool flag2 = false;
		RoomWallHoleDto roomWallHoleDto = null;
		if (ShareMethods.currentProgramData.basicsProviderType == 2 && curHitObj != null)
		{
			if (curHitObj.CompareTag("2DDefaultYaKouTag") || curHitObj.CompareTag("Hole") || curHitObj.CompareTag("3DDefaultYaKouTag") || (furnitureInfo3D != null && furnitureInfo3D.myProSort == ProduceSortList.defaultWallHole))
			{
				flag2 = true;
			}
		}
		else if (curHitObj != null && (curHitObj.CompareTag("2DDefaultYaKouTag") || curHitObj.CompareTag("3DDefaultYaKouTag")))
		{
			flag2 = true;
		}
		if (flag2)
		{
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
	/// Builds only a 3D placeholder for a wall opening and requests its model. wallGUID is used
	/// when longer than 5 characters, otherwise backWallGUID with its own distance. With neither,
	/// the wall is null and the distance 0.
	/// </summary>
	public IEnumerator CreateHoleLoadingBoxIn3D(RoomWallHoleDto _holeData, Products proDto, Dictionary<string, RoomPointDto> _pointDic = null)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateHoleLoadingBoxIn3D start");
		if (_holeData != null)
		{
			GameObject item = null;
			if (proDto == null)
			{
				proDto = CSencesController.Instance.fnGetProducts(_holeData.doorProductID);
			}
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateHoleLoadingBoxIn3D 1");
			RoomWallDto roomWallDto = null;
			float num = 0f;
			if (_holeData.wallGUID != null && _holeData.wallGUID.Length > 5)
			{
				roomWallDto = ShareMethods.GetWallDataByGUID(_holeData.wallGUID);
				num = (float)_holeData.distanceFromStart;
			}
			else if (_holeData.backWallGUID != null && _holeData.backWallGUID.Length > 5)
			{
				roomWallDto = ShareMethods.GetWallDataByGUID(_holeData.backWallGUID);
				num = (float)_holeData.backWallDistanceFromStart;
			}
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateHoleLoadingBoxIn3D 2");
			RoomPointDto beginPoint = null;
			RoomPointDto endPoint = null;
			// Points supplied by the caller take precedence, but only when both of the wall's
			// point GUIDs are found in them.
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
				Vector2 vector = new Vector2((float)beginPoint.x, (float)beginPoint.y);
				Vector2 vector2 = new Vector2((float)endPoint.x, (float)endPoint.y);
				Vector2 vector3 = Vector2.MoveTowards(vector, vector2, num);
				float num2 = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(vector, vector2);
				float x = vector3.x;
				float y = vector3.y;
				// Without a model entry or the box prefab no box is made, yet the download below
				// is still requested.
				if (proDto != null && (bool)CHouse2D.cHouse2D.ga2DBox && proDto.ModelList.Count > 0)
				{
					// Model sizes are divided by 1000, e.g. Length 900 gives 0.9. Positions are
					// divided by exceptNum.
					float x2 = (float)proDto.ModelList[0].Length / 1000f;
					float y2 = (float)proDto.ModelList[0].Weight / 1000f;
					float z = (float)proDto.ModelList[0].Height / 1000f;
					Vector3 vector4 = new Vector3(x2, y2, z);
					Vector3 position = new Vector3(x / ShareMethods.exceptNum, (float)_holeData.marginFloor / ShareMethods.exceptNum, y / ShareMethods.exceptNum);
					GameObject gameObject = UnityEngine.Object.Instantiate(CHouse2D.cHouse2D.ga2DBox, position, CHouse2D.cHouse2D.ga2DBox.transform.rotation);
					gameObject.transform.localScale = vector4;
					if (!_holeDtoDic.ContainsKey(_holeData.gUID))
					{
						_holeDtoDic.Add(_holeData.gUID, _holeData);
					}
					gameObject.AddComponent<BoxCollider>().size = vector4;
					if (!loadingBoxs.ContainsKey(_holeData.gUID))
					{
						loadingBoxs.Add(_holeData.gUID, "hole");
					}
					gameObject.transform.localEulerAngles = new Vector3(-90f, gameObject.transform.localEulerAngles.y, gameObject.transform.localEulerAngles.z);
					// Tilts -90 degrees on X like the 2D box prefab and turns by the negative wall
					// angle.
					gameObject.transform.localRotation = Quaternion.Euler(new Vector3(-90f, 0f - num2, 0f));
					// Doors, floor windows and wall holes sit at height 0 whatever marginFloor
					// says.
					if (proDto.proSort == ProduceSortList.defaultMenID || proDto.proSort == ProduceSortList.defaultLuoDiChuangID || proDto.proSort == ProduceSortList.defaultWallHole)
					{
						gameObject.transform.position = new Vector3(gameObject.transform.position.x, 0f, gameObject.transform.position.z);
					}
					item = gameObject;
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateHoleLoadingBoxIn3D 3");
					item.name = _holeData.gUID + "_3D";
					if (!_3DLoadingBoxDic.ContainsKey(_holeData.gUID))
					{
						_3DLoadingBoxDic.Add(_holeData.gUID, item);
					}
				}
				// The waiting and download key carries the "_3D" suffix. The hole DTO, loading and
				// 3D box dictionaries use the plain gUID.
				if (!waitingLoadDic.ContainsKey(_holeData.gUID + "_3D"))
				{
					waitingLoadDic.Add(_holeData.gUID + "_3D", _holeData.doorProductID);
				}
				DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, createHoleGobjIn3DCallBack, null, _holeData.gUID + "_3D");
			}
			// A null hole DTO ends the coroutine without yielding.
			yield return 0;
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateHoleLoadingBoxIn3D end");
	}
}
