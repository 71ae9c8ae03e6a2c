/*
 * Builds temporary loading boxes for doors, windows and wall holes placed on walls while their
 * product assets download, and finishes a door once its product is ready. Each opening's plan
 * position is found by moving its distance-from-start along the wall line from the wall's begin
 * point toward its end point, and the box is attached to the wall's object. Boxes, product IDs and
 * data objects are recorded in shared dictionaries keyed by the opening's GUID (loadingBoxs,
 * _2DLoadingBoxDic, _3DLoadingBoxDic, waitingLoadDic, _doorDtoDic, _winDtoDic, _holeDtoDic). The
 * GUID is passed to each download request. CreateDoorGobj reads the same GUID-keyed entries to
 * build the door's plan symbol and 3D model, then clears them. So a box must be registered before
 * CreateDoorGobj runs for that GUID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public partial class DownloadAndCreateAssect : MonoBehaviour
{
	/// <summary>
	/// Coroutine that creates a door's 2D and 3D loading boxes, registers them under the door GUID
	/// and starts the product download. The work is split across two frames by the yield after
	/// naming the box. The product must have at least one entry in ModelList, because its first
	/// model's size is read without a check.
	/// </summary>
	public IEnumerator CreateDoorLoadingBox(RoomWallDoorDto _doorData, Products proDto = null)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateDoorLoadingBox start ");
		ShareMethods.shareMethods.AddLogStrMessage("CreateDoorLoadingBox begin");
		if (proDto == null)
		{
			// When the caller passes no product, it is looked up by the door's product ID.
			proDto = CSencesController.Instance.fnGetProducts(_doorData.doorProductID, null, null);
		}
		GameObject loadBoxIn3D = null;
		RoomWallDto _wall = null;
		RoomPointDto _roomPointBeginDto = null;
		RoomPointDto _roomPointEndDto = null;
		float toWallStartDis = 0f;
		// A wall GUID counts only if it is longer than five characters. The front wall is
		// preferred, and each side uses its own distance from start. If neither side qualifies,
		// _wall stays null and the distance stays 0.
		if (_doorData.wallGUID != null && _doorData.wallGUID.Length > 5)
		{
			_wall = ShareMethods.GetWallDataByGUID(_doorData.wallGUID);
			toWallStartDis = (float)_doorData.distanceFromStart;
		}
		else if (_doorData.backWallGUID != null && _doorData.backWallGUID.Length > 5)
		{
			_wall = ShareMethods.GetWallDataByGUID(_doorData.backWallGUID);
			toWallStartDis = (float)_doorData.backWallDistanceFromStart;
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateDoorLoadingBox 1 ");
		ShareMethods.GetWallBeginAndEndPoint(_wall, out _roomPointBeginDto, out _roomPointEndDto);
		Vector2 v2Begin = new Vector2((float)_roomPointBeginDto.x, (float)_roomPointBeginDto.y);
		Vector2 v2End = new Vector2((float)_roomPointEndDto.x, (float)_roomPointEndDto.y);
		// MoveTowards walks the distance along the wall segment and stops at the end point. For
		// example, begin (0,0), end (300,0) and distance 120 give (120,0), while a distance of 500
		// gives (300,0).
		Vector2 pos = Vector2.MoveTowards(v2Begin, v2End, toWallStartDis);
		GameObject gaBox2D = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox);
		Model3DLayer.set2DGObjLayer(gaBox2D.transform.GetChild(0).gameObject);
		gaBox2D.transform.eulerAngles = new Vector3(-90f, -90f, -90f);
		// The box footprint is the first model's Length and Weight divided by furnitureScale,
		// truncated to int. For example, a Length of 900 with a scale of 10 gives 90.
		int boxLength = (int)((float)proDto.ModelList[0].Length / ShareMethods.furnitureScale);
		int boxWidth = (int)((float)proDto.ModelList[0].Weight / ShareMethods.furnitureScale);
		gaBox2D.transform.localScale = new Vector3((float)boxLength, 5f, (float)boxWidth);
		gaBox2D.transform.localPosition = new Vector3(pos.x, pos.y, ShareMethods.default2DZNum);
		// The box is named by the door GUID so that later lookups by name find it.
		gaBox2D.name = _doorData.gUID;
		// Yields one frame, so the collider, registration and download happen on the next frame.
		yield return (object)0;
		gaBox2D.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 1f);
		// Each dictionary insert is guarded by ContainsKey, so a repeated call for the same GUID
		// does not throw. The first value stored stays.
		if (!loadingBoxs.ContainsKey(_doorData.gUID))
		{
			loadingBoxs.Add(_doorData.gUID, "door");
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateDoorLoadingBox 2 ");
		int isEnforce = 1;
		// The box moves under the wall object only when the wall data and a wall object with that
		// GUID both exist. Otherwise it stays under houseParent.
		if (_wall != null && (bool)ShareMethods.getWallObjectByGUID(_wall.gUID))
		{
			gaBox2D.transform.parent = ShareMethods.GetWallGObj(_wall).transform;
		}
		// The position is set again after reparenting because changing the parent keeps the world
		// position. This puts pos into the wall's local space.
		gaBox2D.transform.localPosition = new Vector3(pos.x, pos.y, ShareMethods.default2DZNum);
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateDoorLoadingBox 3 ");
		if (isEnforce != 0)
		{
			Vector2 v22D = new Vector2(gaBox2D.transform.localPosition.x, gaBox2D.transform.localPosition.y);
			// fnStartLoadBoxIn3D builds the matching 3D box from the 2D box's local x and y and
			// returns it through the out parameter. A collider is then added to it, so it must not
			// come back null.
			CHouse2D.cHouse2D.fnStartLoadBoxIn3D(proDto, v22D, gaBox2D, out loadBoxIn3D, gaBox2D.name, 0f, 0, 0, 0, null);
			loadBoxIn3D.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 1f);
			if (!_2DLoadingBoxDic.ContainsKey(_doorData.gUID))
			{
				_2DLoadingBoxDic.Add(_doorData.gUID, gaBox2D);
			}
			if (!_3DLoadingBoxDic.ContainsKey(_doorData.gUID))
			{
				_3DLoadingBoxDic.Add(_doorData.gUID, loadBoxIn3D);
			}
			// waitingLoadDic pairs the GUID with the product ID. CreateDoorGobj builds nothing
			// unless this pairing still matches the product it is given.
			if (!waitingLoadDic.ContainsKey(_doorData.gUID))
			{
				waitingLoadDic.Add(_doorData.gUID, _doorData.doorProductID);
			}
			if (!_doorDtoDic.ContainsKey(_doorData.gUID))
			{
				_doorDtoDic.Add(_doorData.gUID, _doorData);
			}
			ShareMethods.shareMethods.AddLogStrMessage("CreateDoorLoadingBox end");
			// The door GUID is passed as the last argument, with downloadAssetEnd as the callback.
			DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, downloadAssetEnd, null, _doorData.gUID);
		}
		else
		{
			_wall.WallDoorList.Remove(_doorData);
			Object.Destroy(gaBox2D);
			yield return (object)0;
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateDoorLoadingBox end ");
	}

	/// <summary>
	/// Coroutine that turns a door's loading boxes into the final door once its product is
	/// available. It acts only if waitingLoadDic still maps the GUID to this product's ID. It
	/// builds the plan symbol first, and adds the 3D model only if the model is already cached and
	/// the 3D box exists. Markings, mirroring and the mesh list refresh whenever the door data was
	/// found. The door data is dropped a frame later, and the wall's opening mesh is rebuilt a
	/// frame after that.
	/// </summary>
	private IEnumerator CreateDoorGobj(Products proDto, string waitingGUID)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateDoorGobj start ");
		ShareMethods.shareMethods.AddLogStrMessage("CreateDoorGobj begin");
		// The check reads a snapshot, while removal happens on the live dictionary.
		Dictionary<string, string> waitingLoadDicTemp = new Dictionary<string, string>(waitingLoadDic);
		Dictionary<string, RoomWallDto> _reloadWalls = new Dictionary<string, RoomWallDto>();
		string srtKey2 = waitingGUID;
		// The indexer is reached only after ContainsKey. If the product ID differs, the GUID is
		// now waiting for another product, so nothing is built and _reloadWalls stays empty.
		if (waitingLoadDicTemp.ContainsKey(waitingGUID) && waitingLoadDicTemp[srtKey2] == proDto.ID)
		{
			// The entry is removed before building, so a second call with the same GUID and
			// product finds nothing to do.
			waitingLoadDic.Remove(srtKey2);
			RoomWallDoorDto _doorDto = null;
			if (_doorDtoDic.ContainsKey(srtKey2))
			{
				_doorDto = _doorDtoDic[srtKey2];
			}

			if (_doorDto != null)
			{
				string[] realSize;
				GameObject lodinBoxIn2D = null;
				if (_2DLoadingBoxDic.ContainsKey(srtKey2))
				{
					lodinBoxIn2D = _2DLoadingBoxDic[srtKey2];
					lodinBoxIn2D.AfterDownloaded();
				}
				GameObject lodinBoxIn3D = null;
				if (_3DLoadingBoxDic.ContainsKey(srtKey2))
				{
					lodinBoxIn3D = _3DLoadingBoxDic[srtKey2];
					lodinBoxIn3D.AfterDownloaded();
				}
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateDoorGobj key = " + srtKey2);
				string wallGUID = null;
				string bkWallGUID = null;
				// wallGUID is the side the door is attached to, and bkWallGUID is the opposite
				// side. Either side's name later matches a 3D wall parent.
				if (_doorDto.wallGUID != null && _doorDto.wallGUID.Length > 5)
				{
					wallGUID = _doorDto.wallGUID;
					bkWallGUID = _doorDto.backWallGUID;
				}
				else if (_doorDto.backWallGUID != null && _doorDto.backWallGUID.Length > 5)
				{
					wallGUID = _doorDto.backWallGUID;
					bkWallGUID = _doorDto.wallGUID;
				}
				RoomWallDto _wall = ShareMethods.GetWallDataByGUID(wallGUID);
				RoomPointDto _roomPointBeginDto = null;
				RoomPointDto _roomPointEndDto = null;
				ShareMethods.GetWallBeginAndEndPoint(_wall, out _roomPointBeginDto, out _roomPointEndDto);
				Vector2 v2Begin = new Vector2((float)_roomPointBeginDto.x, (float)_roomPointBeginDto.y);
				Vector2 v2End = new Vector2((float)_roomPointEndDto.x, (float)_roomPointEndDto.y);
				// The wall line's angle rotates the plan symbol and, negated, sets the 3D model's
				// yaw.
				float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(v2Begin, v2End);
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateDoorGobj 1 ");
				// The wall is queued so that its opening mesh is rebuilt after the final yield.
				if (!_reloadWalls.ContainsKey(wallGUID))
				{
					_reloadWalls.Add(_wall.gUID, _wall);
				}
				realSize = _doorDto.realSize.Split('_');
				GameObject doorIn3D = null;
				// The symbol comes back through the ref argument, and everything below assumes it
				// is non-null.
				Set2DPlanDoorWindowHoleTopImage_New(ref doorIn3D, proDto.CategoryID, (int)Convert.ToDouble(realSize[0]), (int)Convert.ToDouble(realSize[1]), _wall.thickness);
				doorIn3D.name = _doorDto.gUID;
				doorIn3D.transform.localScale = new Vector3(1f, 1f, 1f);
				realSize = _doorDto.realSize.Split('_');
				string[] originalSize = _doorDto.originalSize.Split('_');
				doorIn3D.tag = "Door";
				// ProviderVersion 1 copies the box position, rotates the symbol to the wall angle
				// plus 180 and forces z to -10. Other versions keep zero rotation and may lift the
				// symbol by category.
				if (ShareMethods.currentProgramData.ProviderVersion == 1 && (bool)lodinBoxIn2D)
				{
					doorIn3D.transform.localPosition = lodinBoxIn2D.transform.localPosition;
					doorIn3D.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, angle + 180f));
					doorIn3D.transform.parent = lodinBoxIn2D.transform.parent;
					doorIn3D.transform.localPosition = new Vector3(doorIn3D.transform.localPosition.x, doorIn3D.transform.localPosition.y, -10f);
				}
				else if ((bool)lodinBoxIn2D)
				{
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateDoorGobj 3 ");
					doorIn3D.transform.localPosition = lodinBoxIn2D.transform.localPosition;
					doorIn3D.transform.parent = lodinBoxIn2D.transform.parent;
					doorIn3D.transform.localPosition = new Vector3(doorIn3D.transform.localPosition.x, doorIn3D.transform.localPosition.y, -10f);
					doorIn3D.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
					// doorYTemp/10 and then /2 both use integer division. For example, realSize[1]
					// = "245" gives 24, and the lift is 12.
					int doorYTemp = (int)Convert.ToDouble(realSize[1]) / 10;
					if (doorIn3D.CompareTag("Hole"))
					{
						doorIn3D.transform.localPosition = new Vector3(doorIn3D.transform.localPosition.x, doorIn3D.transform.localPosition.y + (float)(doorYTemp / 2), -10f);
					}
					// Categories 6020 and 7325 are lifted only when a child named "ChuangHu"
					// exists. Categories 7320 and 7342 are lifted by half of doorYTemp. Categories
					// 7305 and 7310 are lifted by half minus 10, so 24 gives +2.
					if (proDto.CategoryID == 6020 || proDto.CategoryID == 7325)
					{
						if (doorIn3D.transform.Find("ChuangHu") != null)
						{
							doorIn3D.transform.localPosition = new Vector3(doorIn3D.transform.localPosition.x, doorIn3D.transform.localPosition.y + (float)(doorYTemp / 2), -10f);
						}
					}
					else if (proDto.CategoryID == 7320)
					{
						doorIn3D.transform.localPosition = new Vector3(doorIn3D.transform.localPosition.x, doorIn3D.transform.localPosition.y + (float)(doorYTemp / 2), -10f);
					}
					else if (proDto.CategoryID == 7342)
					{
						doorIn3D.transform.localPosition = new Vector3(doorIn3D.transform.localPosition.x, doorIn3D.transform.localPosition.y + (float)(doorYTemp / 2), -10f);
					}
					else if (proDto.CategoryID == 7305)
					{
						doorIn3D.transform.localPosition = new Vector3(doorIn3D.transform.localPosition.x, doorIn3D.transform.localPosition.y + (float)(doorYTemp / 2) - 10f, -10f);
					}
					else if (proDto.CategoryID == 7310)
					{
						doorIn3D.transform.localPosition = new Vector3(doorIn3D.transform.localPosition.x, doorIn3D.transform.localPosition.y + (float)(doorYTemp / 2) - 10f, -10f);
					}
				}
				// The 3D model is built only if the first model's asset URL is already in
				// loaderObjectDic and the 3D box still exists. Otherwise the loading boxes are not
				// destroyed here.
				string url = proDto.ModelList[0].U3DFileUrl;
				if (ShareMethods.shareMethods.loaderObjectDic.ContainsKey(url) && (bool)lodinBoxIn3D)
				{
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateDoorGobj 4 ");
					GameObject furIn3D = Instantiate(ShareMethods.shareMethods.loaderObjectDic[url]) as GameObject;
					ShareMethods.setModeTag(furIn3D);
					ShareMethods.ModificationObjCollider(furIn3D, proDto.isMiniVersion);
					// Both the clone's existing FurnitureInfo3D and a new one on the plan symbol
					// get the same GUID, product, model and wall. This lets either view reach the
					// other's data.
					FurnitureInfo3D furInfo3D = furIn3D.GetComponentInChildren<FurnitureInfo3D>();
					furInfo3D.myType = 1;
					furInfo3D.myProGUID = _doorDto.gUID;
					furInfo3D.myProSort = proDto.proSort;
					furInfo3D.furniture = furIn3D;
					furInfo3D.dtoParms = proDto;
					furInfo3D.parentWall = ShareMethods.GetWallGObj(_wall);
					FurnitureInfo3D FurInfo3doorIn3D = doorIn3D.AddComponent<FurnitureInfo3D>();
					FurInfo3doorIn3D.myType = 1;
					FurInfo3doorIn3D.myProGUID = _doorDto.gUID;
					FurInfo3doorIn3D.myProSort = proDto.proSort;
					FurInfo3doorIn3D.furniture = furIn3D;
					FurInfo3doorIn3D.dtoParms = proDto;
					FurInfo3doorIn3D.parentWall = furInfo3D.parentWall;
					// The model starts at the 3D box's local position. Its parent is then replaced
					// by the matching 3D wall parent.
					furIn3D.transform.localPosition = lodinBoxIn3D.transform.localPosition;
					furIn3D.name = _doorDto.gUID + "_3D";
					GameObject[] all3DWallParent = CHouse3D.all3DWallParent.ToArray();
					// The loop scans a copy of all3DWallParent and skips destroyed entries. It
					// takes the first parent whose name contains the attached wall's GUID or,
					// failing that check per entry, the opposite wall's GUID. If none matches, the
					// parent is unchanged.
					foreach (GameObject wallParent in all3DWallParent)
					{
						if (!wallParent)
						{
							continue;
						}
						if (wallParent.name.Contains(wallGUID))
						{
							furIn3D.transform.parent = wallParent.transform;
							break;
						}
						if (!string.IsNullOrEmpty(bkWallGUID) && wallParent.name.Contains(bkWallGUID))
						{
							furIn3D.transform.parent = wallParent.transform;
							break;
						}
					}
					float _marginFloor = (float)_doorDto.marginFloor;
					// Height above floor is marginFloor divided by exceptNum. For example, 900
					// with exceptNum 100 gives 9.
					furIn3D.transform.localPosition = new Vector3(furIn3D.transform.localPosition.x, _marginFloor / ShareMethods.exceptNum, furIn3D.transform.localPosition.z);
					furIn3D.transform.localEulerAngles = new Vector3(0f, 0f - angle, 0f);
					int FlipStatusX = 1;
					int FlipStatusY = 1;
					ChangeDoorWin.changeDoorWin.GetFlipStatus(_doorDto.FlipStatus, out FlipStatusX, out FlipStatusY);
					// X scale is realSize[0]/originalSize[0] times the X flip sign, and Y scale is
					// realSize[2]/originalSize[2]. Z takes the Y flip sign directly. For example,
					// 900 over 800 with an X flip of -1 gives -1.125.
					furIn3D.transform.localScale = new Vector3((float)float.Parse(realSize[0]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSize[0]) * (float)FlipStatusX, (float)float.Parse(realSize[2]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(originalSize[2]), FlipStatusY);
					// ProviderVersion 2 shifts the model along its local forward axis by half of
					// realSize[1]/exceptNum/Scale. It shifts backward when attached to the door's
					// front wall and forward otherwise. For example, 240/100/1/2 gives 0.6.
					if (ShareMethods.currentProgramData.ProviderVersion == 2)
					{
						if (_wall.gUID == _doorDto.wallGUID)
						{
							float sizeXTemp = float.Parse(realSize[1]) / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2f;
							furIn3D.transform.position += furIn3D.transform.TransformDirection(Vector3.forward * (0f - sizeXTemp));
						}
						else if (wallGUID != null)
						{
							float sizeXTemp = float.Parse(realSize[1]) / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2f;
							furIn3D.transform.position += furIn3D.transform.TransformDirection(Vector3.forward * sizeXTemp);
						}
						else
						{
							float sizeXTemp = float.Parse(realSize[1]) / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2f;
							furIn3D.transform.position += furIn3D.transform.TransformDirection(Vector3.forward * (0f - sizeXTemp));
						}
						if (ShareMethods.currentProgramData.basicsProviderType == 2)
						{
							ShareMethods.GetSubGameObjectBySubName(furIn3D.transform.GetChild(0).gameObject, "Furniture_XNT");
						}
					}
					if ((bool)furIn3D)
					{
						// Cuts the opening for the model into the wall.
						MakeWallHoleMesh(furIn3D);
					}
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateDoorGobj 5 ");
					// Mini-version products are textured at once, while others download textures
					// in a separate coroutine.
					if (proDto.isMiniVersion)
					{
						CHouse3D_DragObject.current.SetMiniVersion3DProTexture(furIn3D, proDto);
					}
					else
					{
						StartCoroutine(CHouse3D.cHouse3D.DownLoadTexture(furIn3D, proDto));
					}
					if ((bool)ShareMethods.is3D && proDto != null)
					{
						CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
					}
					ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateDoorGobj Destroy key = " + srtKey2);
					// The loading boxes and the loadingBoxs entry for this GUID are cleared only
					// on the path where the 3D model was built.
					_2DLoadingBoxDic.Destroy(srtKey2);
					_3DLoadingBoxDic.Destroy(srtKey2);
					loadingBoxs.Destroy(srtKey2);
					ShareMethods.shareMethods.CreateDoorWinEndChangeGuiZaoNi(_wall);
				}
				// These refreshes run whenever the door data was found, even if no 3D model was
				// made.
				DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();
				ChangeDoorWin.changeDoorWin.mirror_DoorAndWindow(_doorDto.FlipStatus, _doorDto.gUID, true, true);
				CHouse3D.cHouse3D.ShowModelMeshList();
			}
			// Waits a frame before dropping the door data, so the work started above can still
			// read _doorDtoDic.
			yield return (object)0;
			_doorDtoDic.Remove(srtKey2);
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateDoorGobj 6 ");
		yield return (object)0;
		// Rebuilds the door-and-window mesh for each queued wall; at most one wall is queued per
		// call.
		foreach (string key in _reloadWalls.Keys)
		{
			RoomWallDto rWall = _reloadWalls[key];
			CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(rWall);
		}
		waitingLoadDicTemp = null;
		ShareMethods.shareMethods.AddLogStrMessage("CreateDoorGobj end");
	}

	/// <summary>
	/// Synchronously creates a 2D loading box for a door, window or hole, in that order of
	/// precedence, and hands it to createDoorWinIn2D. It returns early with no box when no product
	/// is found, when the wall GUID resolves to no wall data or wall object, or when the wall's
	/// endpoints are missing. The opening's product ID is stored in waitingLoadDic, and its data
	/// object goes into the dictionary for its kind.
	/// </summary>
	public void CreateDoorWinLoadingBoxIn2D(RoomWallDoorDto _doorData, RoomWallWindowDto _WinData, RoomWallHoleDto _holeData, Products proDto = null)
	{
		ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinLoadingBoxIn2D begin");
		if (proDto == null)
		{
			if (_doorData != null)
			{
				proDto = CSencesController.Instance.fnGetProducts(_doorData.doorProductID, null, null);
			}
			else if (_WinData != null)
			{
				proDto = CSencesController.Instance.fnGetProducts(_WinData.doorProductID, null, null);
			}
			else if (_holeData != null)
			{
				proDto = CSencesController.Instance.fnGetProducts(_holeData.doorProductID, null, null);
			}
		}
		if (proDto == null)
		{
			return;
		}
		string wallGUID = "";
		float toWallStartDis = 0f;
		string gUID = "";
		string producID = "";
		// Each branch picks the wall with the same rule: the front GUID if longer than five
		// characters, else the back one. It also tags loadingBoxs with "door", "window" or "hole".
		if (_doorData != null)
		{
			ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinLoadingBoxIn2D _doorData = " + _doorData.doorProductID);
			if (_doorData.wallGUID != null && _doorData.wallGUID.Length > 5)
			{
				wallGUID = _doorData.wallGUID;
				toWallStartDis = (float)_doorData.distanceFromStart;
			}
			else if (_doorData.backWallGUID != null && _doorData.backWallGUID.Length > 5)
			{
				wallGUID = _doorData.backWallGUID;
				toWallStartDis = (float)_doorData.backWallDistanceFromStart;
			}
			gUID = _doorData.gUID;
			producID = _doorData.doorProductID;
			if (!loadingBoxs.ContainsKey(gUID))
			{
				loadingBoxs.Add(gUID, "door");
			}
		}
		else if (_WinData != null)
		{
			ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinLoadingBoxIn2D _WinData = " + _WinData.doorProductID);
			if (_WinData.wallGUID != null && _WinData.wallGUID.Length > 5)
			{
				wallGUID = _WinData.wallGUID;
				toWallStartDis = (float)_WinData.distanceFromStart;
			}
			else if (_WinData.backWallGUID != null && _WinData.backWallGUID.Length > 5)
			{
				wallGUID = _WinData.backWallGUID;
				toWallStartDis = (float)_WinData.backWallDistanceFromStart;
			}
			gUID = _WinData.gUID;
			producID = _WinData.doorProductID;
			if (!loadingBoxs.ContainsKey(gUID))
			{
				loadingBoxs.Add(gUID, "window");
			}
		}
		else
		{
			ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinLoadingBoxIn2D _holeData = " + _holeData.doorProductID);
			if (_holeData.wallGUID != null && _holeData.wallGUID.Length > 5)
			{
				wallGUID = _holeData.wallGUID;
				toWallStartDis = (float)_holeData.distanceFromStart;
			}
			else if (_holeData.backWallGUID != null && _holeData.backWallGUID.Length > 5)
			{
				wallGUID = _holeData.backWallGUID;
				toWallStartDis = (float)_holeData.backWallDistanceFromStart;
			}
			gUID = _holeData.gUID;
			producID = _holeData.doorProductID;
			if (!loadingBoxs.ContainsKey(gUID))
			{
				loadingBoxs.Add(gUID, "hole");
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinLoadingBoxIn2D get wall point");
		RoomWallDto wall = ShareMethods.GetWallDataByGUID(wallGUID);
		if (wall == null)
		{
			return;
		}
		GameObject wallObject = ShareMethods.GetWallGObj(wall);
		if (!wallObject)
		{
			return;
		}
		RoomPointDto beginPoint = null;
		RoomPointDto endPoint = null;
		ShareMethods.GetWallBeginAndEndPoint(wall, out beginPoint, out endPoint);
		if (beginPoint == null || endPoint == null)
		{
			return;
		}
		Vector2 v2Begin = new Vector2((float)beginPoint.x, (float)beginPoint.y);
		Vector2 v2End = new Vector2((float)endPoint.x, (float)endPoint.y);
		Vector2 pos = Vector2.MoveTowards(v2Begin, v2End, toWallStartDis);
		ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinLoadingBoxIn2D create box2D");
		GameObject gaBox2D = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox);
		Model3DLayer.set2DGObjLayer(gaBox2D.transform.GetChild(0).gameObject);
		bool isEnforce = true;
		// Both branches give the same transform; they differ only in when the position is set. If
		// ModelList is null or empty, the box gets zero length and width.
		if (ShareMethods.currentProgramData.ProviderVersion == 2)
		{
			gaBox2D.transform.localPosition = new Vector3(pos.x, pos.y, ShareMethods.default2DZNum);
			gaBox2D.transform.eulerAngles = new Vector3(-90f, -90f, -90f);
			int boxLength = 0;
			if (proDto.ModelList != null && proDto.ModelList.Count > 0)
			{
				boxLength = (int)((float)proDto.ModelList[0].Length / ShareMethods.furnitureScale);
			}
			int boxWidth = 0;
			if (proDto.ModelList != null && proDto.ModelList.Count > 0)
			{
				boxWidth = (int)((float)proDto.ModelList[0].Weight / ShareMethods.furnitureScale);
			}
			gaBox2D.transform.localScale = new Vector3((float)boxLength, 5f, (float)boxWidth);
			gaBox2D.name = gUID;
			gaBox2D.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 1f);
		}
		else
		{
			gaBox2D.transform.eulerAngles = new Vector3(-90f, -90f, -90f);
			int boxLength = 0;
			if (proDto.ModelList != null && proDto.ModelList.Count > 0)
			{
				boxLength = (int)((float)proDto.ModelList[0].Length / ShareMethods.furnitureScale);
			}
			int boxWidth = 0;
			if (proDto.ModelList != null && proDto.ModelList.Count > 0)
			{
				boxWidth = (int)((float)proDto.ModelList[0].Weight / ShareMethods.furnitureScale);
			}
			gaBox2D.transform.localScale = new Vector3((float)boxLength, 5f, (float)boxWidth);
			gaBox2D.transform.localPosition = new Vector3(pos.x, pos.y, ShareMethods.default2DZNum);
			gaBox2D.name = gUID;
			gaBox2D.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 1f);
			gaBox2D.transform.localPosition = new Vector3(pos.x, pos.y, ShareMethods.default2DZNum);
		}
		// The box is not repositioned after reparenting, so it keeps its world position and its
		// local position changes.
		gaBox2D.transform.parent = wallObject.transform;
		ShareMethods.my2DProductAmount++;
		if (isEnforce)
		{
			ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinLoadingBoxIn2D Is2DYes");
			if (!_2DLoadingBoxDic.ContainsKey(gUID))
			{
				_2DLoadingBoxDic.Add(gUID, gaBox2D);
			}
			if (!waitingLoadDic.ContainsKey(gUID))
			{
				waitingLoadDic.Add(gUID, producID);
			}
			// Only one data dictionary receives the object, chosen in door, window, hole order.
			if (_doorData != null && !_doorDtoDic.ContainsKey(gUID))
			{
				_doorDtoDic.Add(gUID, _doorData);
			}
			else if (_WinData != null && !_winDtoDic.ContainsKey(gUID))
			{
				_winDtoDic.Add(gUID, _WinData);
			}
			else if (_holeData != null && !_holeDtoDic.ContainsKey(gUID))
			{
				_holeDtoDic.Add(gUID, _holeData);
			}
			// ProviderVersion 2 doors move the box up by half of Weight/furnitureScale, using
			// integer division. For example, 245/1 gives 245/2 = 122. Assigning a Vector2 here
			// also sets the local z to 0. ModelList[0] must exist on this path.
			if (ShareMethods.currentProgramData.ProviderVersion == 2 && _doorData != null)
			{
				int size3 = (int)((float)proDto.ModelList[0].Weight / ShareMethods.furnitureScale) / 2;
				gaBox2D.transform.localPosition = new Vector2(gaBox2D.transform.localPosition.x, gaBox2D.transform.localPosition.y + size3);
			}
			createDoorWinIn2D(null, gaBox2D, proDto, null);
		}
		else
		{
			ShareMethods.shareMethods.AddLogStrMessage("CreateDoorWinLoadingBoxIn2D Is3DYes");
			if (_doorData != null && wall.WallDoorList.Contains(_doorData))
			{
				wall.WallDoorList.Remove(_doorData);
			}
			else if (_WinData != null && wall.WallWindowList.Contains(_WinData))
			{
				wall.WallWindowList.Remove(_WinData);
			}
			else if (_holeData != null && wall.WallHoleList.Contains(_holeData))
			{
				wall.WallHoleList.Remove(_holeData);
			}
			ShareMethods.my2DProductTheCurrentLoad++;
			Object.Destroy(gaBox2D);
		}
	}

	/// <summary>
	/// Coroutine that places a 3D loading box for a door, or for a window when cDoorDto is null,
	/// and queues the product download. cWinDto must be set whenever cDoorDto is null. All work
	/// runs before the single yield at the end. Nothing is queued when the wall or its endpoints
	/// cannot be found.
	/// </summary>
	public IEnumerator CreateDoorWinBoxIn3D(RoomWallDoorDto cDoorDto, RoomWallWindowDto cWinDto, Products proDto, Dictionary<string, RoomPointDto> _pointDic = null)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateDoorWinBoxIn3D start ");
		GameObject loadBoxIn3D = null;
		RoomWallDto wall = null;
		float toWallStartDis = 0f;
		string gUID = "";
		string producID = "";
		float dooWinHeightZ = 0f;
		if (cDoorDto != null)
		{
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateDoorWinBoxIn3D 1 ");
			if (cDoorDto.wallGUID != null && cDoorDto.wallGUID.Length > 5)
			{
				wall = ShareMethods.GetWallDataByGUID(cDoorDto.wallGUID);
				toWallStartDis = (float)cDoorDto.distanceFromStart;
			}
			else if (cDoorDto.backWallGUID != null && cDoorDto.backWallGUID.Length > 5)
			{
				wall = ShareMethods.GetWallDataByGUID(cDoorDto.backWallGUID);
				toWallStartDis = (float)cDoorDto.backWallDistanceFromStart;
			}
			gUID = cDoorDto.gUID;
			producID = cDoorDto.doorProductID;
			// marginFloor becomes the box's height above the floor.
			dooWinHeightZ = (float)cDoorDto.marginFloor;
			if (!loadingBoxs.ContainsKey(gUID))
			{
				loadingBoxs.Add(gUID, "door");
			}
		}
		else
		{
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateDoorWinBoxIn3D 2 ");
			if (cWinDto.wallGUID != null && cWinDto.wallGUID.Length > 5)
			{
				wall = ShareMethods.GetWallDataByGUID(cWinDto.wallGUID);
				toWallStartDis = (float)cWinDto.distanceFromStart;
			}
			else if (cWinDto.backWallGUID != null && cWinDto.backWallGUID.Length > 5)
			{
				wall = ShareMethods.GetWallDataByGUID(cWinDto.backWallGUID);
				toWallStartDis = (float)cWinDto.backWallDistanceFromStart;
			}
			gUID = cWinDto.gUID;
			producID = cWinDto.doorProductID;
			dooWinHeightZ = (float)cWinDto.marginFloor;
			if (!loadingBoxs.ContainsKey(gUID))
			{
				loadingBoxs.Add(gUID, "window");
			}
		}
		if (wall != null)
		{
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateDoorWinBoxIn3D 3 ");
			RoomPointDto beginPoint = null;
			RoomPointDto endPoint = null;
			// Caller-supplied points are used only when both endpoint GUIDs are present in
			// _pointDic. Otherwise the wall's own lookup is used.
			if (_pointDic != null && !string.IsNullOrEmpty(wall.BeginPointGUID) && !string.IsNullOrEmpty(wall.EndPointGUID) && _pointDic.ContainsKey(wall.BeginPointGUID) && _pointDic.ContainsKey(wall.EndPointGUID))
			{
				beginPoint = _pointDic[wall.BeginPointGUID];
				endPoint = _pointDic[wall.EndPointGUID];
			}
			else
			{
				ShareMethods.GetWallBeginAndEndPoint(wall, out beginPoint, out endPoint);
			}
			if (beginPoint != null && endPoint != null)
			{
				Vector2 v2Begin2 = new Vector2((float)beginPoint.x, (float)beginPoint.y);
				Vector2 v2End2 = new Vector2((float)endPoint.x, (float)endPoint.y);
				float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(v2Begin2, v2End2);
				Vector2 pos = Vector2.MoveTowards(v2Begin2, v2End2, toWallStartDis);
				float xTemp = pos.x;
				float yTemp = pos.y;
				// A box is made only for the listed product sorts, and only when the box prefab
				// exists and ModelList is non-empty. Other products are still registered and
				// downloaded.
				if (proDto.proSort == ProduceSortList.defaultMenID || proDto.proSort == ProduceSortList.defaultChuangID || proDto.proSort == ProduceSortList.defaultLuoDiChuangID || proDto.proSort == ProduceSortList.defaultWallHole || proDto.proSort == ProduceSortList.defultYangTai)
				{
					if ((bool)CHouse2D.cHouse2D.ga2DBox && proDto.ModelList.Count > 0)
					{
						// Model sizes are divided by 1000, so a Length of 900 gives a scale of
						// 0.9.
						float boxX = (float)proDto.ModelList[0].Length / 1000f;
						float boxY = (float)proDto.ModelList[0].Weight / 1000f;
						float boxZ = (float)proDto.ModelList[0].Height / 1000f;
						Vector3 newScale = new Vector3(boxX, boxY, boxZ);
						// Plan x and y map to world x and z, and the floor margin maps to y. Each
						// is divided by exceptNum.
						Vector3 newPos = new Vector3(xTemp / ShareMethods.exceptNum, (float)dooWinHeightZ / ShareMethods.exceptNum, yTemp / ShareMethods.exceptNum);
						GameObject newBox = Object.Instantiate(CHouse2D.cHouse2D.ga2DBox, newPos, CHouse2D.cHouse2D.ga2DBox.transform.rotation);
						newBox.transform.localScale = newScale;
						newBox.AddComponent<BoxCollider>().size = newBox.transform.localScale;
						newBox.transform.localEulerAngles = new Vector3(-90f, newBox.transform.localEulerAngles.y, newBox.transform.localEulerAngles.z);
						// This rotation replaces the one set on the line above: -90 on X and the
						// negated wall angle as yaw.
						newBox.transform.localRotation = Quaternion.Euler(new Vector3(-90f, 0f - angle, 0f));
						if (proDto.proSort == ProduceSortList.defaultMenID || proDto.proSort == ProduceSortList.defaultLuoDiChuangID || proDto.proSort == ProduceSortList.defaultWallHole)
						{
							// For the door, floor-window and hole sorts, world y is forced to 0,
							// so these sorts ignore marginFloor.
							newBox.transform.position = new Vector3(newBox.transform.position.x, 0f, newBox.transform.position.z);
						}
						loadBoxIn3D = newBox;
						loadBoxIn3D.name = gUID + "_3D";
						if (ShareMethods.curIsYeZhuGuide == 1)
						{
							// The box goes on layer 15 when curIsYeZhuGuide is 1.
							loadBoxIn3D.layer = 15;
						}
						if (!_3DLoadingBoxDic.ContainsKey(gUID))
						{
							_3DLoadingBoxDic.Add(gUID, loadBoxIn3D);
						}
					}
				}
				// The "_3D" suffix keeps this entry apart from any 2D entry for the same opening
				// in waitingLoadDic. The same suffixed key is passed to the download.
				if (!waitingLoadDic.ContainsKey(gUID + "_3D"))
				{
					waitingLoadDic.Add(gUID + "_3D", producID);
				}
				DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, createDoorWinGobjIn3DCallBack, null, gUID + "_3D");
			}
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateDoorWinBoxIn3D end ");
		yield return (object)0;
	}
}
