/*
 * Turns door and window holes into placed objects once their product models have downloaded.
 * CreateHoleLoadingBox puts a placeholder box on the wall at the hole's distance from the wall
 * start and adds a matching 3D box. It records the hole under its GUID in the shared loading-box,
 * hole-data and waiting dictionaries, then requests the model download. The create coroutines read
 * those dictionaries back, check that the downloaded product matches the waiting entry, and
 * instantiate the cached model on its wall. They then remove the bookkeeping entries and rebuild
 * the touched wall meshes one frame later. Set2DPlanDoorWindowHoleTopImage_New chooses the 2D plan
 * symbol builder from the product category.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class DownloadAndCreateAssect : MonoBehaviour
{
	/// <summary>
	/// Entry point for a finished 3D-only hole download. On error it forwards to downloadAssetEnd
	/// with the hole GUID, taken as the part of waitingGUID before the first underscore. For
	/// example "abc_1" gives "abc", and a string with no underscore is used whole. Otherwise it
	/// starts the CreateHoleGobjIn3D coroutine.
	/// </summary>
	public void createHoleGobjIn3DCallBack(Products proDto, RoomProductDto roomProDto, bool isError, string waitingGUID)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("createHoleGobjIn3DCallBack", false);
		if (isError)
		{
			string holeGUID = string.Empty;
			if (waitingGUID != null)
			{
				holeGUID = waitingGUID.Split(new char[]
				{
					'_'
				})[0];
			}
			this.downloadAssetEnd(proDto, roomProDto, isError, holeGUID);
		}
		else
		{
			base.StartCoroutine(this.CreateHoleGobjIn3D(proDto, roomProDto, false, waitingGUID));
		}
	}

	/// <summary>
	/// Builds or repositions the 3D object for one waiting hole, keyed by waitingGUID. The hole
	/// GUID used for every other dictionary is the prefix of waitingGUID before the first
	/// underscore.
	/// </summary>
	private IEnumerator CreateHoleGobjIn3D(Products proDto, RoomProductDto roomProDto, bool isError, string waitingGUID)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateHoleGobjIn3D start", false);
		// Lookups use this snapshot, so removing the entry from waitingLoadDic below does not
		// change the data being read. When the key is absent, only the final wall-rebuild step
		// runs, and it has no walls to rebuild.
		Dictionary<string, string> _loopDic = new Dictionary<string, string>(this.waitingLoadDic);
		Dictionary<string, RoomWallDto> _reloadWalls = new Dictionary<string, RoomWallDto>();
		string keys = waitingGUID;
		if (_loopDic.ContainsKey(keys))
		{
			string _HoleGUID = keys.Split(new char[]
			{
				'_'
			})[0];
			// Work continues only when the downloaded product ID equals the product recorded for
			// this key. The entry is removed before placement, so a second callback for the same
			// key finds nothing to do.
			if (_loopDic[keys] == proDto.ID)
			{
				this.waitingLoadDic.Remove(keys);
				if (this._3DLoadingBoxDic.ContainsKey(_HoleGUID))
				{
					this._3DLoadingBoxDic[_HoleGUID].AfterDownloaded();
				}
				ShareMethods.shareMethods.AddLogStrMessage("CreateHoleGobjIn3D key = " + _HoleGUID, false);
				// Needs hole data registered under the GUID prefix; the dictionary indexer throws
				// when the key is missing.
				RoomWallHoleDto _HoleData = this._holeDtoDic[_HoleGUID];
				if (_HoleData != null)
				{
					GameObject _wallObject = null;
					// Uses the first 3D wall whose name contains the hole's front wall GUID, or
					// failing that its back wall GUID. Each wall is tested against both GUIDs in
					// turn. A GUID of five characters or fewer is ignored.
					foreach (GameObject _wallObj in CHouse3D.all3DWallParent)
					{
						if (_wallObj != null)
						{
							if (_HoleData.wallGUID != null && _HoleData.wallGUID.Length > 5 && _wallObj.name.Contains(_HoleData.wallGUID))
							{
								_wallObject = _wallObj;
								break;
							}
							if (_HoleData.backWallGUID != null && _HoleData.backWallGUID.Length > 5 && _wallObj.name.Contains(_HoleData.backWallGUID))
							{
								_wallObject = _wallObj;
								break;
							}
						}
					}
					ShareMethods.shareMethods.AddLogStrMessage("CreateHoleGobjIn3D 2", false);
					// realSize holds underscore-separated dimensions, and element 1 is the depth
					// used for the offset further down. For example "900_240_2100" gives "240".
					string[] _realSize = new string[3];
					_realSize = _HoleData.realSize.Split(new char[]
					{
						'_'
					});
					RoomWallDto _dataWall = null;
					// The wall record comes from the front wall when its GUID is longer than five
					// characters, and from the back wall otherwise.
					if (_HoleData.wallGUID != null && _HoleData.wallGUID.Length > 5)
					{
						_dataWall = ShareMethods.GetWallDataByGUID(_HoleData.wallGUID);
					}
					else
					{
						_dataWall = ShareMethods.GetWallDataByGUID(_HoleData.backWallGUID);
					}
					ShareMethods.shareMethods.AddLogStrMessage("CreateHoleGobjIn3D 3", false);
					GameObject _gObj = null;
					// A new model is built only when the wall object exists and has no child named
					// "<hole GUID>_3D" yet. Otherwise the existing child is just placed again.
					if (_wallObject != null && ShareMethods.GetSubGameObjectBySubName(_wallObject, _HoleGUID + "_3D") == null)
					{
						RoomPointDto _tempStartPoint = null;
						RoomPointDto _tempEndPoint = null;
						ShareMethods.GetWallBeginAndEndPoint(_dataWall, out _tempStartPoint, out _tempEndPoint);
						Vector2 _startVector2 = new Vector2((float)_tempStartPoint.x, (float)_tempStartPoint.y);
						Vector2 _endVector2 = new Vector2((float)_tempEndPoint.x, (float)_tempEndPoint.y);
						float anglet = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(_startVector2, _endVector2);
						// Walls collected here get their door and window mesh rebuilt at the end,
						// but only when ProviderVersion is not 2.
						if (!_reloadWalls.ContainsKey(_dataWall.gUID))
						{
							_reloadWalls.Add(_dataWall.gUID, _dataWall);
						}
						// Only the first model is used. If its file is not in loaderObjectDic,
						// _gObj stays null and every later step guarded by a null check is
						// skipped.
						if (proDto.ModelList.Count > 0)
						{
							string _ModelName = proDto.ModelList[0].U3DFileUrl;
							if (ShareMethods.shareMethods.loaderObjectDic.ContainsKey(_ModelName))
							{
								_gObj = (UnityEngine.Object.Instantiate(ShareMethods.shareMethods.loaderObjectDic[_ModelName]) as GameObject);
								ShareMethods.ModificationObjCollider(_gObj, proDto.isMiniVersion);
								ShareMethods.shareMethods.AddLogStrMessage("CreateHoleGobjIn3D 4", false);
								// Placement and rotation on the wall are handed to
								// Create3DDoorWinHoleGobj, which is given the wall's two
								// endpoints.
								Create3DDoorWinHoleGobj.Set3DDoorWinHoleTransform(_gObj, _HoleData, 3, _tempStartPoint, _tempEndPoint, proDto);
								// Tags the instance so it can be identified later: type 3, the
								// hole GUID, the product and the owning wall object.
								FurnitureInfo3D _FurnitureInfo3D = _gObj.GetComponentInChildren<FurnitureInfo3D>();
								_FurnitureInfo3D.myType = 3;
								_FurnitureInfo3D.myProGUID = _HoleData.gUID;
								_FurnitureInfo3D.myProSort = proDto.proSort;
								_FurnitureInfo3D.furniture = _gObj;
								_FurnitureInfo3D.dtoParms = proDto;
								_FurnitureInfo3D.parentWall = ShareMethods.GetWallGObj(_dataWall);
								// This name is the one looked up above to detect an object that
								// was already created.
								_gObj.name = _HoleData.gUID + "_3D";
								_gObj.transform.parent = _wallObject.transform;
								// Mini-version products get their texture applied directly. Other
								// products start a texture download coroutine.
								if (proDto.isMiniVersion)
								{
									CHouse3D_DragObject.current.SetMiniVersion3DProTexture(_gObj, proDto);
								}
								else
								{
									base.StartCoroutine(CHouse3D_DragObject.current.DownLoadTexture(_gObj, proDto));
								}
								DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();
								CHouse3D.cHouse3D.ShowModelMeshList();
								if (ShareMethods.is3D && proDto != null)
								{
									CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
								}
							}
						}
					}
					else
					{
						ShareMethods.shareMethods.AddLogStrMessage("CreateHoleGobjIn3D 5", false);
						_gObj = ShareMethods.GetSubGameObjectBySubName(_wallObject, _HoleGUID + "_3D");
						if (_gObj != null)
						{
							RoomPointDto _tempStartPoint2 = null;
							RoomPointDto _tempEndPoint2 = null;
							ShareMethods.GetWallBeginAndEndPoint(_dataWall, out _tempStartPoint2, out _tempEndPoint2);
							Create3DDoorWinHoleGobj.Set3DDoorWinHoleTransform(_gObj, _HoleData, 3, _tempStartPoint2, _tempEndPoint2, proDto);
						}
					}
					ShareMethods.shareMethods.AddLogStrMessage("CreateHoleGobjIn3D 6", false);
					// Applies the hole's flip state to the door or window on every path, whether
					// the object was created, repositioned or not found.
					ChangeDoorWin.changeDoorWin.mirror_DoorAndWindow(_HoleData.FlipStatus, _HoleData.gUID, true, true);
					// For ProviderVersion 2, shifts the object along its local backward axis by
					// half the depth. The depth is realSize[1] divided by exceptNum, then by
					// Scale, then by 2. Both branches apply the same shift.
					if (ShareMethods.currentProgramData.ProviderVersion == 2 && _gObj != null)
					{
						if (_dataWall.gUID == _HoleData.wallGUID)
						{
							float distance = float.Parse(_realSize[1]) / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2f;
							_gObj.transform.position += _gObj.transform.TransformDirection(Vector3.forward * -distance);
						}
						else
						{
							float distance2 = float.Parse(_realSize[1]) / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2f;
							_gObj.transform.position += _gObj.transform.TransformDirection(Vector3.forward * -distance2);
						}
					}
					if (_gObj != null)
					{
						this.MakeWallHoleMesh(_gObj);
					}
				}
				ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateHoleGobjIn3D 7", false);
				// Waits one frame, then advances the shared 3D load counter twice, reporting after
				// each increment.
				yield return 0;
				ShareMethods.my3DProductTheCurrentLoad++;
				CSencesController.Instance.fnreutrnDownLoadNum3D(ShareMethods.my3DProductTheCurrentLoad);
				ShareMethods.my3DProductTheCurrentLoad++;
				CSencesController.Instance.fnreutrnDownLoadNum3D(ShareMethods.my3DProductTheCurrentLoad);
				ShareMethods.shareMethods.AddLogStrMessage("CreateHoleGobjIn3D Destroy key = " + _HoleGUID, false);
				// Clears the loading boxes and the hole record under the GUID prefix, and only
				// after the frame has passed.
				if (this._3DLoadingBoxDic.ContainsKey(_HoleGUID))
				{
					this._3DLoadingBoxDic.Destroy(_HoleGUID);
				}
				if (this._holeDtoDic.ContainsKey(_HoleGUID))
				{
					this._holeDtoDic.Remove(_HoleGUID);
				}
				if (this.loadingBoxs.ContainsKey(_HoleGUID))
				{
					this.loadingBoxs.Destroy(_HoleGUID);
				}
			}
		}
		yield return 0;
		// Rebuilds the mesh of each wall that received a new model. This step is skipped for
		// ProviderVersion 2.
		if (ShareMethods.currentProgramData.ProviderVersion != 2)
		{
			foreach (string keyss in _reloadWalls.Keys)
			{
				RoomWallDto _wallDate = _reloadWalls[keyss];
				CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(_wallDate);
			}
		}
		_loopDic = null;
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateHoleGobjIn3D end", false);
		yield break;
	}

	/// <summary>
	/// Sets up the waiting state for one hole and starts its download. It places the 2D and 3D
	/// loading boxes and registers the hole in the dictionaries that the create coroutines read
	/// later. The whole body runs on the first step, so the coroutine never yields.
	/// </summary>
	public IEnumerator CreateHoleLoadingBox(RoomWallHoleDto _holeData, Products proDto = null)
	{
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateHoleLoadingBox start", false);
		if (proDto == null)
		{
			// With no product passed in, the product is looked up from the hole's doorProductID.
			proDto = CSencesController.Instance.fnGetProducts(_holeData.doorProductID, null, null);
		}
		GameObject loadBox3D = null;
		GameObject loadBox = null;
		string _WallGUID = null;
		float _Distance = 0f;
		// The front wall, with distanceFromStart, is preferred. Otherwise the back wall, with
		// backWallDistanceFromStart, is used. If neither GUID is longer than five characters, the
		// wall GUID stays null and the distance stays 0.
		if (_holeData.wallGUID != null && _holeData.wallGUID.Length > 5)
		{
			_WallGUID = _holeData.wallGUID;
			_Distance = (float)_holeData.distanceFromStart;
		}
		else if (_holeData.backWallGUID != null && _holeData.backWallGUID.Length > 5)
		{
			_WallGUID = _holeData.backWallGUID;
			_Distance = (float)_holeData.backWallDistanceFromStart;
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateHoleLoadingBox 1", false);
		RoomWallDto _wallDate = ShareMethods.GetWallDataByGUID(_WallGUID);
		RoomPointDto _startPoint = null;
		RoomPointDto _endPoint = null;
		ShareMethods.GetWallBeginAndEndPoint(_wallDate, out _startPoint, out _endPoint);
		Vector2 _startVector2 = new Vector2((float)_startPoint.x, (float)_startPoint.y);
		Vector2 _endVector2 = new Vector2((float)_endPoint.x, (float)_endPoint.y);
		// Moves from the wall start toward its end by the distance, and stops at the end. For
		// example, start (0,0) and end (400,0) with distance 150 give (150,0), while distance 500
		// gives (400,0).
		Vector2 _TempCenterPoint = Vector2.MoveTowards(_startVector2, _endVector2, _Distance);
		loadBox = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox);
		loadBox.transform.GetChild(0).gameObject.set2DGObjLayer();
		loadBox.transform.eulerAngles = new Vector3(-90f, -90f, -90f);
		// The box footprint is the first model's Length and Weight divided by furnitureScale,
		// truncated to whole numbers. For example, Length 900 with furnitureScale 10 gives 90.
		int _longNum = (int)(proDto.ModelList[0].Length / ShareMethods.furnitureScale);
		int _widthNum = (int)(proDto.ModelList[0].Weight / ShareMethods.furnitureScale);
		loadBox.transform.localScale = new Vector3((float)_longNum, 5f, (float)_widthNum);
		loadBox.transform.localPosition = new Vector3(_TempCenterPoint.x, _TempCenterPoint.y, ShareMethods.default2DZNum);
		loadBox.name = _holeData.gUID;
		loadBox.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 1f);
		// Marks this GUID as a hole entry in loadingBoxs; if the GUID is already there, the
		// existing entry is kept.
		if (!this.loadingBoxs.ContainsKey(_holeData.gUID))
		{
			this.loadingBoxs.Add(_holeData.gUID, "hole");
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateHoleLoadingBox 2", false);
		if (_wallDate != null && ShareMethods.getWallObjectByGUID(_wallDate.gUID) != null)
		{
			// Hangs the box under the wall's object whenever that object exists.
			loadBox.transform.parent = ShareMethods.GetWallGObj(_wallDate).transform;
		}
		// Changing the parent keeps the world position, so the local position is set again to
		// place the box relative to its new parent.
		loadBox.transform.localPosition = new Vector3(_TempCenterPoint.x, _TempCenterPoint.y, ShareMethods.default2DZNum);
		Vector2 _loadingPos = new Vector2(loadBox.transform.localPosition.x, loadBox.transform.localPosition.y);
		// Builds the matching 3D loading box, returned through the out parameter, at the 2D box's
		// local position.
		CHouse2D.cHouse2D.fnStartLoadBoxIn3D(proDto, _loadingPos, loadBox, out loadBox3D, loadBox.name, 0f, 0, 0, 0, null);
		loadBox3D.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 1f);
		// All four registrations are keyed by hole GUID and skip keys already present. A repeated
		// call for the same hole keeps the first boxes and data.
		if (!this._2DLoadingBoxDic.ContainsKey(_holeData.gUID))
		{
			this._2DLoadingBoxDic.Add(_holeData.gUID, loadBox);
		}
		if (!this._3DLoadingBoxDic.ContainsKey(_holeData.gUID))
		{
			this._3DLoadingBoxDic.Add(_holeData.gUID, loadBox3D);
		}
		if (!this._holeDtoDic.ContainsKey(_holeData.gUID))
		{
			this._holeDtoDic.Add(_holeData.gUID, _holeData);
		}
		if (!this.waitingLoadDic.ContainsKey(_holeData.gUID))
		{
			// The stored product ID is what the create coroutines compare against when the
			// download finishes.
			this.waitingLoadDic.Add(_holeData.gUID, _holeData.doorProductID);
		}
		// The hole GUID is passed as the waiting key, and downloadAssetEnd is the completion
		// callback.
		DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, new DownloadManage.downLoadProductDtoAssetCallback(this.downloadAssetEnd), null, _holeData.gUID);
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateHoleLoadingBox end", false);
		yield break;
	}

	/// <summary>
	/// Creates both the 2D plan symbol and the 3D model for one waiting hole. It uses the full
	/// waitingGUID as the key everywhere.
	/// </summary>
	private IEnumerator CreateHoleGobj(Products proDto, string waitingGUID)
	{
		ShareMethods.shareMethods.AddLogStrMessage("CreateHoleGobj begin id =" + proDto.ID, false);
		Dictionary<string, string> _loopDic = new Dictionary<string, string>(this.waitingLoadDic);
		Dictionary<string, RoomWallDto> _reloadWalls = new Dictionary<string, RoomWallDto>();
		string keys = waitingGUID;
		// An empty key, or one with no waiting entry, leaves only the final wall-rebuild step,
		// with nothing to rebuild.
		if (!string.IsNullOrEmpty(keys) && _loopDic.ContainsKey(keys))
		{
			// The waiting entry is removed even when the product ID does not match.
			this.waitingLoadDic.Remove(keys);
			// Continues only when the product matches and a 2D loading box exists. The 3D box and
			// hole data are then read by indexer, so they must be registered too.
			if (_loopDic[keys] == proDto.ID && this._2DLoadingBoxDic.ContainsKey(keys))
			{
				ShareMethods.shareMethods.AddLogStrMessage("CreateHoleGobj 1", false);
				GameObject _2DLoadingBox = this._2DLoadingBoxDic[keys];
				if (_2DLoadingBox != null)
				{
					_2DLoadingBox.AfterDownloaded();
				}
				GameObject _3DLoadingBox = this._3DLoadingBoxDic[keys];
				if (_3DLoadingBox != null)
				{
					_3DLoadingBox.AfterDownloaded();
				}
				ShareMethods.shareMethods.AddLogStrMessage("CreateHoleGobj key = " + keys, false);
				RoomWallHoleDto _HoleData = this._holeDtoDic[keys];
				GameObject _WallObject = null;
				ShareMethods.shareMethods.AddLogStrMessage("CreateHoleGobj 2 aaa", false);
				if (_HoleData != null)
				{
					// Starts from the front wall GUID. The back wall replaces it when the back
					// wall belongs to the currently clicked room, so the back wall wins when both
					// belong to that room. With no clicked room, the front wall GUID is kept.
					string _WallGUID = _HoleData.wallGUID;
					RoomDto _clickRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
					if (_HoleData.wallGUID != null && _HoleData.wallGUID.Length > 5)
					{
						if (_clickRoomDto != null && _clickRoomDto.WallGUIDList != null && _clickRoomDto.WallGUIDList.Contains(_HoleData.wallGUID))
						{
							_WallGUID = _HoleData.wallGUID;
						}
					}
					ShareMethods.shareMethods.AddLogStrMessage("CreateHoleGobj 2 bbb", false);
					if (_HoleData.backWallGUID != null && _HoleData.backWallGUID.Length > 5)
					{
						if (_clickRoomDto != null && _clickRoomDto.WallGUIDList != null && _clickRoomDto.WallGUIDList.Contains(_HoleData.backWallGUID))
						{
							_WallGUID = _HoleData.backWallGUID;
						}
					}
					ShareMethods.shareMethods.AddLogStrMessage("CreateHoleGobj 2 ccc", false);
					_WallObject = ShareMethods.GetWall3DGObjByWallGUID(_WallGUID);
					// Proceeds only when the wall's 3D object exists and has no "<key>_3D" child
					// yet.
					if (_WallObject != null && ShareMethods.GetSubGameObjectBySubName(_WallObject, keys + "_3D") == null)
					{
						ShareMethods.shareMethods.AddLogStrMessage("CreateHoleGobj 2", false);
						RoomWallDto _wallDate = ShareMethods.GetWallDataByGUID(_WallGUID);
						RoomPointDto _startPoint = null;
						RoomPointDto _endPoint = null;
						ShareMethods.GetWallBeginAndEndPoint(_wallDate, out _startPoint, out _endPoint);
						Vector2 _startVector2 = new Vector2((float)_startPoint.x, (float)_startPoint.y);
						Vector2 _endVector2 = new Vector2((float)_endPoint.x, (float)_endPoint.y);
						float angle = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(_startVector2, _endVector2);
						if (!_reloadWalls.ContainsKey(_WallGUID))
						{
							_reloadWalls.Add(_wallDate.gUID, _wallDate);
						}
						string[] _originalSize = _HoleData.originalSize.Split(new char[]
						{
							'_'
						});
						string[] _realSize = _HoleData.realSize.Split(new char[]
						{
							'_'
						});
						GameObject _WallObjTop = null;
						// Creates the plan symbol, since the reference starts as null, from the
						// category and the first two realSize values. Each value is parsed as a
						// double and truncated, so "900.5" becomes 900.
						this.Set2DPlanDoorWindowHoleTopImage_New(ref _WallObjTop, proDto.CategoryID, (int)Convert.ToDouble(_realSize[0]), (int)Convert.ToDouble(_realSize[1]), _wallDate.thickness);
						_WallObjTop.name = _HoleData.gUID;
						_WallObjTop.transform.localScale = new Vector3(1f, 1f, 1f);
						// The symbol is tagged as a hole. The tag check below is made against this
						// same object.
						_WallObjTop.tag = "Hole";
						// For ProviderVersion 1, the symbol takes the 2D box's position and
						// parent, is rotated to the wall angle plus 180 degrees, and gets z set to
						// -10.
						if (ShareMethods.currentProgramData.ProviderVersion == 1)
						{
							_WallObjTop.transform.localPosition = _2DLoadingBox.transform.localPosition;
							_WallObjTop.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, angle + 180f));
							_WallObjTop.transform.parent = _2DLoadingBox.transform.parent;
							_WallObjTop.transform.localPosition = new Vector3(_WallObjTop.transform.localPosition.x, _WallObjTop.transform.localPosition.y, -10f);
						}
						else
						{
							ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateHoleGobj 3", false);
							_WallObjTop.transform.localPosition = _2DLoadingBox.transform.localPosition;
							_WallObjTop.transform.parent = _2DLoadingBox.transform.parent;
							_WallObjTop.transform.localPosition = new Vector3(_WallObjTop.transform.localPosition.x, _WallObjTop.transform.localPosition.y, -10f);
							// For other versions the symbol keeps zero rotation and is lifted by
							// half of realSize[1]/10, using integer division. Some categories then
							// add a second lift. For example, depth 250 gives 25 and then 12. With
							// depth 240 and category 7305, the total lift is 12 + 12 - 10 = 14.
							_WallObjTop.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, 0f));
							int _ChangeYValue = (int)Convert.ToDouble(_realSize[1]) / 10;
							if (_WallObjTop.CompareTag("Hole"))
							{
								_WallObjTop.transform.localPosition = new Vector3(_WallObjTop.transform.localPosition.x, _WallObjTop.transform.localPosition.y + _ChangeYValue / 2, -10f);
							}
							if (proDto.CategoryID == 6020 || proDto.CategoryID == 7325)
							{
								// A symbol without a "ChuangHu" child skips the lift.
								if (_WallObjTop.transform.Find("ChuangHu") != null)
								{
									_WallObjTop.transform.localPosition = new Vector3(_WallObjTop.transform.localPosition.x, _WallObjTop.transform.localPosition.y + _ChangeYValue / 2, -10f);
								}
							}
							else if (proDto.CategoryID == 7320)
							{
								_WallObjTop.transform.localPosition = new Vector3(_WallObjTop.transform.localPosition.x, _WallObjTop.transform.localPosition.y + _ChangeYValue / 2, -10f);
							}
							else if (proDto.CategoryID == 7342)
							{
								_WallObjTop.transform.localPosition = new Vector3(_WallObjTop.transform.localPosition.x, _WallObjTop.transform.localPosition.y + _ChangeYValue / 2, -10f);
							}
							else if (proDto.CategoryID == 7305)
							{
								_WallObjTop.transform.localPosition = new Vector3(_WallObjTop.transform.localPosition.x, _WallObjTop.transform.localPosition.y + _ChangeYValue / 2 - 10f, -10f);
							}
							else if (proDto.CategoryID == 7310)
							{
								_WallObjTop.transform.localPosition = new Vector3(_WallObjTop.transform.localPosition.x, _WallObjTop.transform.localPosition.y + _ChangeYValue / 2 - 10f, -10f);
							}
						}
						// The model path is the first model's U3DFileUrl. Without a cached loader
						// object, no 3D model is made and the loading boxes are left in place.
						string _3DObjPath = proDto.ModelList[0].U3DFileUrl;
						if (ShareMethods.shareMethods.loaderObjectDic.ContainsKey(_3DObjPath))
						{
							ShareMethods.shareMethods.AddLogStrMessage("CreateHoleGobj 4", false);
							GameObject _gObj = (UnityEngine.Object.Instantiate(ShareMethods.shareMethods.loaderObjectDic[_3DObjPath]) as GameObject);
							ShareMethods.setModeTag(_gObj);
							ShareMethods.ModificationObjCollider(_gObj, proDto.isMiniVersion);
							FurnitureInfo3D _FurnitureInfo3D = _gObj.GetComponentInChildren<FurnitureInfo3D>();
							_FurnitureInfo3D.myType = 3;
							_FurnitureInfo3D.myProGUID = _HoleData.gUID;
							_FurnitureInfo3D.myProSort = proDto.proSort;
							_FurnitureInfo3D.furniture = _gObj;
							_FurnitureInfo3D.dtoParms = proDto;
							_FurnitureInfo3D.parentWall = ShareMethods.GetWallGObj(_wallDate);
							// The plan symbol gets its own FurnitureInfo3D, which points to the
							// same 3D object and wall. This links a selection in the plan to the
							// model.
							FurnitureInfo3D _Info3D = _WallObjTop.AddComponent<FurnitureInfo3D>();
							_Info3D.myType = 3;
							_Info3D.myProGUID = _HoleData.gUID;
							_Info3D.myProSort = proDto.proSort;
							_Info3D.furniture = _gObj;
							_Info3D.dtoParms = proDto;
							_Info3D.parentWall = _FurnitureInfo3D.parentWall;
							// The 3D box's position is copied while the object has no parent.
							// After parenting keeps that world position, the local y is replaced
							// by marginFloor divided by exceptNum.
							_gObj.transform.localPosition = _3DLoadingBox.transform.localPosition;
							_gObj.name = _HoleData.gUID + "_3D";
							_gObj.transform.parent = _WallObject.transform;
							float _HoleNum = (float)_HoleData.marginFloor;
							_gObj.transform.localPosition = new Vector3(_gObj.transform.localPosition.x, _HoleNum / ShareMethods.exceptNum, _gObj.transform.localPosition.z);
							// Turns the model by the negative wall angle so it lines up with the
							// wall.
							_gObj.transform.localEulerAngles = new Vector3(0f, -angle, 0f);
							int _wide = 1;
							int _long = 1;
							// GetFlipStatus returns multipliers for the x and z scale.
							ChangeDoorWin.changeDoorWin.GetFlipStatus(_HoleData.FlipStatus, out _wide, out _long);
							// Each axis is scaled by real size over original size: x uses element
							// 0 times _wide, y uses element 2, and z uses element 1 times _long.
							// For example, real "1200_240_2100" over original "900_240_2100" with
							// _wide 1 gives (1.33, 1, 1).
							_gObj.transform.localScale = new Vector3(float.Parse(_realSize[0]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_originalSize[0]) * (float)_wide, float.Parse(_realSize[2]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_originalSize[2]), float.Parse(_realSize[1]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(_originalSize[1]) * (float)_long);
							// For ProviderVersion 2, shifts the model by half the depth. It moves
							// backward when the chosen wall is the hole's front wall, and forward
							// when a different wall was chosen.
							if (ShareMethods.currentProgramData.ProviderVersion == 2)
							{
								ShareMethods.shareMethods.AddLogStrMessage("CreateHoleGobj 5", false);
								if (_wallDate.gUID == _HoleData.wallGUID)
								{
									float distance = float.Parse(_realSize[1]) / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2f;
									_gObj.transform.position += _gObj.transform.TransformDirection(Vector3.forward * -distance);
								}
								else if (_WallGUID != null)
								{
									float distance2 = float.Parse(_realSize[1]) / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2f;
									_gObj.transform.position += _gObj.transform.TransformDirection(Vector3.forward * distance2);
								}
								else
								{
									float distance3 = float.Parse(_realSize[1]) / ShareMethods.exceptNum / (float)ShareMethods.currentProgramData.Scale / 2f;
									_gObj.transform.position += _gObj.transform.TransformDirection(Vector3.forward * -distance3);
								}
							}
							if (_gObj != null)
							{
								this.MakeWallHoleMesh(_gObj);
							}
							if (proDto.isMiniVersion)
							{
								CHouse3D_DragObject.current.SetMiniVersion3DProTexture(_gObj, proDto);
							}
							else
							{
								base.StartCoroutine(CHouse3D.cHouse3D.DownLoadTexture(_gObj, proDto));
							}
							DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();
							ChangeDoorWin.changeDoorWin.mirror_DoorAndWindow(_HoleData.FlipStatus, _HoleData.gUID, true, true);
							CHouse3D.cHouse3D.ShowModelMeshList();
							if (ShareMethods.is3D && proDto != null)
							{
								CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
							}
							// Here the load counter advances once, and the loading boxes are
							// removed only on this successful path.
							ShareMethods.my3DProductTheCurrentLoad++;
							CSencesController.Instance.fnreutrnDownLoadNum3D(ShareMethods.my3DProductTheCurrentLoad);
							ShareMethods.shareMethods.AddLogStrMessage("CreateHoleGobj Destroy  key = " + keys, false);
							this._2DLoadingBoxDic.Destroy(keys);
							this._3DLoadingBoxDic.Destroy(keys);
							this.loadingBoxs.Destroy(keys);
							ShareMethods.shareMethods.CreateDoorWinEndChangeGuiZaoNi(_wallDate);
						}
					}
				}
				yield return 0;
				// The hole record is dropped one frame later on every matched path, including
				// those where no model was made.
				this._holeDtoDic.Remove(keys);
			}
		}
		yield return 0;
		// Rebuilds the meshes of the collected walls for every ProviderVersion.
		foreach (string keyss in _reloadWalls.Keys)
		{
			RoomWallDto _wallDate2 = _reloadWalls[keyss];
			CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(_wallDate2);
		}
		_loopDic = null;
		ShareMethods.shareMethods.AddLogStrMessage("CreateHoleGobj end", false);
		yield break;
	}

	/// <summary>
	/// Maps category IDs to symbol builders: 6020 and 7325, 7320, 7342, 7305 and 7310 each have
	/// their own builder, and any other ID uses SetTuiLaMenTopImage. The object is passed by
	/// reference so a builder can create it when it is null.
	/// </summary>
	public void Set2DPlanDoorWindowHoleTopImage_New(ref GameObject ActualObj, int categoryID, int length, int width, double thickness)
	{
		ShareMethods.shareMethods.AddLogStrMessage("Set2DPlanDoorWindowHoleTopImage start", false);
		if (categoryID == 6020 || categoryID == 7325)
		{
			this.SetPingKaiChuangTopImage(ref ActualObj, length, width, thickness);
		}
		else if (categoryID == 7320)
		{
			this.SetLuoDiChuangTopImage(ref ActualObj, length, width, thickness);
		}
		else if (categoryID == 7342)
		{
			this.SetPiaoChuangTopImage(ref ActualObj, length, width, thickness);
		}
		else if (categoryID == 7305)
		{
			this.SetDanKaiMenTopImage(ref ActualObj, length, width, thickness);
		}
		else if (categoryID == 7310)
		{
			this.SetShuangKaiMenTopImage(ref ActualObj, length, width, thickness);
		}
		else
		{
			this.SetTuiLaMenTopImage(ref ActualObj, length, width, thickness);
		}
		ShareMethods.shareMethods.AddLogStrMessage("Set2DPlanDoorWindowHoleTopImage end", false);
	}

	/// <summary>
	/// Builds the symbol from ChuangHuObj under houseAnchor when none is supplied, then sizes it.
	/// For example, length 900, width 240 and thickness 12 give sprite width 90 and collider (95,
	/// 48, -10).
	/// </summary>
	private void SetPingKaiChuangTopImage(ref GameObject ActualObj, int length, int width, double thickness)
	{
		ShareMethods.shareMethods.AddLogStrMessage("SetPingKaiChuangTopImage 11", false);
		if (ActualObj == null)
		{
			ActualObj = NGUITools.AddChild(GlobalObject.houseAnchor, GlobalObject.ChuangHuObj);
		}
		ShareMethods.shareMethods.AddLogStrMessage("SetPingKaiChuangTopImage 22", false);
		UISprite _tempSprite = ActualObj.GetComponentInChildren<UISprite>();
		if (_tempSprite != null)
		{
			_tempSprite.width = length / 10;
		}
		if (ActualObj.GetComponent<BoxCollider>() == null)
		{
			ActualObj.AddComponent<BoxCollider>();
		}
		ShareMethods.shareMethods.AddLogStrMessage("SetPingKaiChuangTopImage 33", false);
		ActualObj.GetComponent<BoxCollider>().size = new Vector3((float)(length / 10 + 5), (float)(width / 10) + (float)thickness * 2f, -10f);
		GameObject _childObj = ShareMethods.GetSubGameObjectBySubName(ActualObj, "ChuangHu");
		if (_childObj != null)
		{
			// For ProviderVersion 2 the "ChuangHu" child is recentred and the sprite height is set
			// to width/10. Otherwise the child's y scale becomes thickness/10, so 12 gives 1.2.
			if (ShareMethods.currentProgramData.ProviderVersion == 2)
			{
				_childObj.transform.localPosition = new Vector3(0f, 0f, 0f);
				if (_tempSprite != null)
				{
					_tempSprite.height = width / 10;
				}
			}
			else
			{
				_childObj.transform.localScale = new Vector3(1f, (float)thickness / 10f, 1f);
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage("SetPingKaiChuangTopImage end", false);
	}

	/// <summary>
	/// Same sizing as the previous builder, but it instantiates LuoDiChuangObj and adjusts its
	/// "LuoDiChuang" child. Lengths are divided with integer division, so 905 gives a sprite width
	/// of 90.
	/// </summary>
	private void SetLuoDiChuangTopImage(ref GameObject ActualObj, int length, int width, double thickness)
	{
		ShareMethods.shareMethods.AddLogStrMessage("SetLuoDiChuangTopImage 1", false);
		if (ActualObj == null)
		{
			ActualObj = NGUITools.AddChild(GlobalObject.houseAnchor, GlobalObject.LuoDiChuangObj);
		}
		ShareMethods.shareMethods.AddLogStrMessage("SetLuoDiChuangTopImage 2", false);
		UISprite _tempSprite = ActualObj.GetComponentInChildren<UISprite>();
		if (_tempSprite != null)
		{
			_tempSprite.width = length / 10;
		}
		if (ActualObj.GetComponent<BoxCollider>() == null)
		{
			ActualObj.AddComponent<BoxCollider>();
		}
		ActualObj.GetComponent<BoxCollider>().size = new Vector3((float)(length / 10 + 5), (float)(width / 10) + (float)thickness * 2f, -10f);
		ShareMethods.shareMethods.AddLogStrMessage("SetLuoDiChuangTopImage 3", false);
		GameObject _childObj = ShareMethods.GetSubGameObjectBySubName(ActualObj, "LuoDiChuang");
		if (_childObj != null)
		{
			if (ShareMethods.currentProgramData.ProviderVersion == 2)
			{
				_childObj.transform.localPosition = new Vector3(0f, 0f, 0f);
				if (_tempSprite != null)
				{
					_tempSprite.height = width / 10;
				}
			}
			else
			{
				_childObj.transform.localScale = new Vector3(1f, (float)thickness / 10f, 1f);
			}
		}
		ShareMethods.shareMethods.AddLogStrMessage("SetLuoDiChuangTopImage end", false);
	}
}
