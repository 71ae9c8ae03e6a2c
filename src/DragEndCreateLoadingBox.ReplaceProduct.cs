/*
 * Replaces a product already placed in the room with another product, and puts up placeholder
 * loading boxes for a dragged product whose model is not yet available. replaceProduct checks the
 * selected GUID, then either replaces at once through replaceProductData or asks the service for
 * product details; ReplaceGetProductModelsSuccessCallback stores the returned models and picks a
 * replace method by proSort. The replace methods hand the download to DownloadManage with a
 * callback (createProductGobj, or replaceDoorWinHoleGObj for doors, windows and holes) that gets
 * the undo flag as a string. Each callback compares the product ID with a static field set when
 * the replace began, rewrites the room DTO, refreshes the 2D object and passes the 3D object to
 * ReplaceProductScript. The loading indicator is switched on with "1" and switched off with "0" on
 * each error path, and also when no 3D object is left to finish asynchronously.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

public partial class DragEndCreateLoadingBox : MonoBehaviour {
	/// <summary>
	/// Download callback for door, window and hole replacements. insertUndoRedoStr holds three
	/// underscore-separated parts: the element GUID, "true" or "false" for recording undo, and the
	/// action type ("1" door, "2" window, "3" hole). For example, "abc_true_2" replaces window abc
	/// and records an undo entry. In each branch the undo call comes before the DTO fields are
	/// overwritten.
	/// </summary>
	private static void replaceDoorWinHoleGObj (Products proDto, RoomProductDto _croomProDto, bool isError, string insertUndoRedoStr) {
		// A failed download only clears the loading indicator and shows a toast. No data is
		// touched.
		if (isError) {
			CUserInterface.fnSetLoading ("0");
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("出了点小问题，请重新点击替换", 0);
			return;
		}
		// The string is split again for each part, so it must contain at least three
		// underscore-separated parts. Any other action type skips all three branches, which leaves
		// every DTO and the wall null.
		string firstPartGUID = insertUndoRedoStr.Split ('_') [0];
		string needInserUndoAndRedoBool = insertUndoRedoStr.Split ('_') [1];
		string actionType = insertUndoRedoStr.Split ('_') [2];
		RoomWallDto croomWallDto = null;
		
		RoomWallDoorDto croomDoorDto = null;
		RoomWallWindowDto croomWinDto = null;
		RoomWallHoleDto roomHoleDto = null;
		
		if (actionType.Equals ("1")) {
			croomDoorDto = ShareMethods.GetDoorDataByGUID (firstPartGUID);
			if (needInserUndoAndRedoBool.Equals ("true")) {
				// If another replace started while this download was running, the stored ID
				// differs from this product and the stale callback returns before changing
				// anything.
				if (curReplaceDoorID != proDto.ID) {
					//需要插入undo&redo，但是替换完成后operation两次产品id不一致，直接返回
					return;
				}
				if (ShareMethods.is3D) {
					//3d门undo&redo操作
					CHous3D_UndoAndRedo.Instance.InsertOperation (ThreeDUndoOrRedoType.Replace_Door, null, croomDoorDto, null, null, null);
				} else {
					//2d门undo&redo操作
					CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo (UndoOrRedoType.Replace_Door, null, null, null, null, croomDoorDto, null, null, null, null, null, null, null);
				}
			}
			// The door keeps its GUID and position but takes the new product ID.
			croomDoorDto.doorProductID = proDto.ID;
			// The size string is Length_Weight_Height from the first model. For example, 90, 20
			// and 210 give "90_20_210". originalSize and realSize are both reset, so any earlier
			// resize of the element is dropped.
			croomDoorDto.originalSize = proDto.ModelList [0].Length.ToString () + "_" + proDto.ModelList [0].Weight.ToString () + "_" + proDto.ModelList [0].Height.ToString ();
			croomDoorDto.realSize = proDto.ModelList [0].Length.ToString () + "_" + proDto.ModelList [0].Weight.ToString () + "_" + proDto.ModelList [0].Height.ToString ();
			croomDoorDto.isMiniVersion = proDto.isMiniVersion;
			// Per-model material overrides are emptied, because they were set for the previous
			// model.
			if (croomDoorDto.miniModelChangeMat != null) {
				croomDoorDto.miniModelChangeMat.Clear ();
			}
			// The wall is looked up by wallGUID first and by backWallGUID only when the first
			// lookup returns null. The window and hole branches use the same fallback.
			croomWallDto = ShareMethods.GetWallDataByGUID (croomDoorDto.wallGUID);
			if (croomWallDto == null) {
				croomWallDto = ShareMethods.GetWallDataByGUID (croomDoorDto.backWallGUID);
			}

		} else if (actionType.Equals ("2")) {
			croomWinDto = ShareMethods.GetWindowDataByGUID (firstPartGUID);
			if (needInserUndoAndRedoBool.Equals ("true")) {
				if (curReplaceWinID != proDto.ID) {
					//需要插入undo&redo，但是替换完成后operation两次产品id不一致，直接返回
					return;
				}
				if (ShareMethods.is3D) {
					//3d窗undo&redo操作
					CHous3D_UndoAndRedo.Instance.InsertOperation (ThreeDUndoOrRedoType.Replace_Win, null, null, croomWinDto, null, null);
				} else {
					//2d窗undo&redo操作
					CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo (UndoOrRedoType.Replace_Win, null, null, null, null, null, croomWinDto, null, null, null, null, null, null);
				}
			}
			// Window data uses the same doorProductID field as doors.
			croomWinDto.doorProductID = proDto.ID;
			croomWinDto.originalSize = proDto.ModelList [0].Length.ToString () + "_" + proDto.ModelList [0].Weight.ToString () + "_" + proDto.ModelList [0].Height.ToString ();
			croomWinDto.realSize = proDto.ModelList [0].Length.ToString () + "_" + proDto.ModelList [0].Weight.ToString () + "_" + proDto.ModelList [0].Height.ToString ();
			croomWinDto.isMiniVersion = proDto.isMiniVersion;
			if (croomWinDto.miniModelChangeMat != null) {
				croomWinDto.miniModelChangeMat.Clear ();
			}
			croomWallDto = ShareMethods.GetWallDataByGUID (croomWinDto.wallGUID);
			if (croomWallDto == null) {
				croomWallDto = ShareMethods.GetWallDataByGUID (croomWinDto.backWallGUID);
			}

		} else if (actionType.Equals ("3")) {
			roomHoleDto = ShareMethods.GetHoleDataByGUID (firstPartGUID);
			if (needInserUndoAndRedoBool.Equals ("true")) {
				if (curReplaceHoleID != proDto.ID) {
					//需要插入undo&redo，但是替换完成后operation两次产品id不一致，直接返回
					return;
				}
				if (ShareMethods.is3D) {
					//3d洞undo&redo操作
					CHous3D_UndoAndRedo.Instance.InsertOperation (ThreeDUndoOrRedoType.Replace_Hole, null, null, null, roomHoleDto, null);
				} else {
					//2d洞undo&redo操作
					CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo (UndoOrRedoType.Replace_Hole, null, null, null, null, null, null, roomHoleDto, null, null, null, null, null);
				}
			}
			// Holes also store the product in doorProductID.
			roomHoleDto.doorProductID = proDto.ID;
			roomHoleDto.originalSize = proDto.ModelList [0].Length.ToString () + "_" + proDto.ModelList [0].Weight.ToString () + "_" + proDto.ModelList [0].Height.ToString ();
			roomHoleDto.realSize = proDto.ModelList [0].Length.ToString () + "_" + proDto.ModelList [0].Weight.ToString () + "_" + proDto.ModelList [0].Height.ToString ();
			roomHoleDto.isMiniVersion = proDto.isMiniVersion;
			if (roomHoleDto.miniModelChangeMat != null) {
				roomHoleDto.miniModelChangeMat.Clear ();
			}
			croomWallDto = ShareMethods.GetWallDataByGUID (roomHoleDto.wallGUID);
			if (croomWallDto == null) {
				croomWallDto = ShareMethods.GetWallDataByGUID (roomHoleDto.backWallGUID);
			}

		}
		// When no wall was found, 5 is used as the thickness. It only feeds the 2D plan image
		// below.
		double thickness = 5;
		if (croomWallDto != null) {
			thickness = croomWallDto.thickness;
		}
		// The 2D and 3D objects are both found by the element GUID taken from insertUndoRedoStr.
		GameObject _2DGObj = ShareMethods.GetWinAndDoor2DGObj (firstPartGUID);
		GameObject _3DGObj = ShareMethods.GetWinAndDoor3DGObj (firstPartGUID);
		if (_2DGObj != null) {
			//下载图片并加载
			DownloadAndCreateAssect.downloadAndCreateAssect.Set2DPlanDoorWindowHoleTopImage_New (ref _2DGObj, proDto.CategoryID, (int)proDto.ModelList [0].Length, (int)proDto.ModelList [0].Weight, thickness);
			_2DGObj.transform.localScale = new Vector3 (1, 1, 1);
			FurnitureInfo3D _2DGObjInfo = _2DGObj.GetComponent<FurnitureInfo3D> ();
			if (_2DGObjInfo != null) {
				_2DGObjInfo.dtoParms = proDto;
				_2DGObjInfo.myProSort = proDto.proSort;
			}
			// The indicator is cleared here only when there is no 3D object. Otherwise it stays on
			// while the 3D creation below runs.
			if (_3DGObj == null) {
				CUserInterface.fnSetLoading ("0");
			}
		}
		// All three DTOs are passed, and only the one for the current action type is non-null.
		if (_3DGObj != null) {
			//正在异步创建门窗洞产品
			ReplaceProductScript.Instance.createReplaceDoorWinHoleGObjIn3DCallback (proDto, croomDoorDto, croomWinDto, roomHoleDto, _3DGObj, croomWallDto);
		}
	}

	/// <summary>
	/// Entry point for a replace. A product identical to the current one is rejected before
	/// curReplaceProID is set and before the loading indicator turns on.
	/// </summary>
	private static void replaceProduct (Products proDto) {
		//拿到当前操作的模型guid
		string curReplaceProGUID = returnReplaceProGUID ();
		if (!string.IsNullOrEmpty (curReplaceProGUID)) {
			//得到房间产品数据
			RoomProductDto croomProDto = ShareMethods.GetProductDataByGUID (curReplaceProGUID);
			if (croomProDto != null && croomProDto.productID == proDto.ID) {
				CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("相同产品无需替换.", 0);
				return;
			}
			// Stored so that createProductGobj can drop a callback from an earlier replace whose
			// ID no longer matches.
			curReplaceProID = proDto.ID;
			//判断本地是否有模型
			bool isCreate = CheckProDataIsCreate (proDto);
			//开启菊花
			CUserInterface.fnSetLoading ("1");
			// With a usable first model the replace starts at once with undo recorded. Otherwise
			// the details request runs first, and its success callback starts the replace, also
			// with undo.
			if (isCreate) {
				replaceProductData (proDto, curReplaceProGUID, true);
			} else {
				List<string> listProIds = new List<string> ();
				listProIds.Add (proDto.ID);
				
				//实例化信息类
				string jsonUserInfo = JsonConvert.SerializeObject (new CallModelAPIUserInfo {
					GUIDStr = curReplaceProGUID,
					proIDStr = proDto.ID,
					wallPaperDragEndType = WallPaperDragEndType.LiangOrZhuZi,
				});
				UnityToService.unityToService.GetProductDetailsService (listProIds, 
				                                                       ZFTools.GetCustomerID (), 
				                                                       new UnityToService.RequestSuccessCallback (ReplaceGetProductModelsSuccessCallback), 
				                                                       new UnityToService.RequestFailCallback (ReplaceGetProductModelsFailCallback), 
				                                                       jsonUserInfo);
			}
		} else {
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("请重新选择场景中的模型进行替换.", 0);
		}
	}

	/// <summary>
	/// proName is the GUID of the placed room product. The download starts only when that product
	/// exists and the new product has at least one model; otherwise the indicator is cleared and a
	/// toast asks the user to reselect. The bool is turned into the string "true" or "false"
	/// because the download callback takes the flag as a string.
	/// </summary>
	public static void replaceProductData (Products proDto, string proName, bool insertUndoRedo = false) {
		RoomProductDto _croomProDto = ShareMethods.GetProductDataByGUID (proName);
		if (_croomProDto != null && proDto.ModelList != null && proDto.ModelList.Count > 0) {
			//下载模型到本地
			string _insertUndoRedoStr = "false";
			if (insertUndoRedo) {
				_insertUndoRedoStr = "true";
			}
			DownloadManage.downloadManage.downLoadProductDtoAsset (proDto, 0, createProductGobj, _croomProDto, _insertUndoRedoStr); //下载
		} else {
			CUserInterface.fnSetLoading ("0");
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("请重新选择场景中的模型进行替换.", 0);
		}
		
	}

	/// <summary>
	/// Download callback for ordinary products. On success it rewrites the room DTO from the new
	/// product, then rebuilds the 3D object asynchronously and updates the 2D sprite directly.
	/// </summary>
	private static void createProductGobj (Products proDto, RoomProductDto _croomProDto, bool isError, string insertUndoRedoStr) {
		if (isError) {
			CUserInterface.fnSetLoading ("0");
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("出了点小问题，请重新点击替换", 0);
			return;
		}
		// The flag is compared as a string, so any value other than "true" skips the undo entry
		// and the ID check.
		if (insertUndoRedoStr == "true") {
			if (curReplaceProID != proDto.ID) {
				//需要插入undo&redo，但是替换完成后operation两次产品id不一致，直接返回
				return;
			}
			if (ShareMethods.is3D) {
				//3d undo&redo操作
				CHous3D_UndoAndRedo.Instance.InsertOperation (ThreeDUndoOrRedoType.Replace_Product, null, null, _croomProDto, null, null);
			} else {
				//2d undo&redo操作
				CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo (UndoOrRedoType.Replace_Product, null, null, null, _croomProDto, null, null, null, null, null, null, null, null);
			}
		}
		// The product ID, price ID and price always come from the new product's defaults.
		_croomProDto.productID = proDto.ID;
		_croomProDto.productPriceID = proDto.DefaultPriceID.ToString ();
		_croomProDto.price = proDto.DefaultFinallyPrice;
		// originalSize is always the new model's size. realSize below depends on which case
		// applies.
		_croomProDto.originalSize = proDto.ModelList [0].Length.ToString () + "_" + proDto.ModelList [0].Weight.ToString () + "_" + proDto.ModelList [0].Height.ToString ();
		// curModelWidth stays 0 except in the modeling-wall case, and it is passed on to the 3D
		// rebuild.
		float curModelWidth = 0;
		// The cases are checked in order. The category test uses the placed product's old
		// categoryID, because categoryID is overwritten with the new one further down.
		if (_croomProDto.checkIsModelingWall ()) {
			string[] curSplitSize = _croomProDto.realSize.Split ('_');
			float _preMyWidth = 0;
			float _preMyHeight = 0;
			float _preMyThickness = 0;
			// The old width and thickness are kept, and the new Weight becomes the middle value.
			// curModelWidth is the change in that value. For example, "300_240_12" with a new
			// Weight of 260 gives "300_260_12" and a curModelWidth of 20. If realSize does not
			// parse into three floats, it is left unchanged.
			if (curSplitSize.Length == 3 && float.TryParse (curSplitSize [0], out _preMyWidth) && float.TryParse (curSplitSize [1], out _preMyHeight) && float.TryParse (curSplitSize [2], out _preMyThickness)) {
				curModelWidth = (float)proDto.ModelList [0].Weight - _preMyHeight;
				_croomProDto.realSize = _preMyWidth.ToString () 
					+ "_" + proDto.ModelList [0].Weight.ToString () 
						+ "_" + _preMyThickness.ToString ();
			}
		} else if (_croomProDto.categoryID == 7333) {
			//花板替换
			string[] curSplitSize = _croomProDto.realSize.Split ('_');
			float _preMyWidth = 0;
			float _preMyHeight = 0;
			float _preMyThickness = 0;
			// The old first and second values are kept, and the third becomes the new model's
			// Height. For example, "120_80_2" with a new Height of 3 gives "120_80_3". Unparsable
			// sizes are left as they were.
			if (curSplitSize.Length == 3 && float.TryParse (curSplitSize [0], out _preMyWidth) 
			    && float.TryParse (curSplitSize [1], out _preMyHeight) && float.TryParse (curSplitSize [2], out _preMyThickness)) {
				//高度不变
				//厚度更新为选择的新产品厚度
				_croomProDto.realSize = _preMyWidth.ToString () 
					+ "_" + _preMyHeight.ToString () 
						+ "_" + proDto.ModelList [0].Height.ToString ();
			}
		} else if (proDto.proSort == ProduceSortList.defaultChuangLianID) {
			string[] curSplitSize = _croomProDto.realSize.Split ('_');
			float _preMyWidth = 0;
			float _preMyHeight = 0;
			float _preMyThickness = 0;
			// The first two values become the new model's Length and Weight, and the old third
			// value is kept. For example, "150_260_10" with a new model of 200 by 280 gives
			// "200_280_10".
			if (curSplitSize.Length == 3 && float.TryParse (curSplitSize [0], out _preMyWidth) 
			    && float.TryParse (curSplitSize [1], out _preMyHeight) && float.TryParse (curSplitSize [2], out _preMyThickness)) {
				//长、宽更新为选择的新产品长宽
				_croomProDto.realSize = proDto.ModelList [0].Length.ToString () 
					+ "_" + proDto.ModelList [0].Weight.ToString () 
						+ "_" + _preMyThickness.ToString ();
			}
		} else {
			// Every other product takes all three dimensions from the new model, which discards
			// any resize made on the old one.
			_croomProDto.realSize = proDto.ModelList [0].Length.ToString () 
				+ "_" + proDto.ModelList [0].Weight.ToString () + "_" + proDto.ModelList [0].Height.ToString ();
		}
		_croomProDto.isMiniVersion = proDto.isMiniVersion;
 
		// The bool is stored as 1 or 0 on the room DTO.
		if (proDto.IsMaterial) {
			_croomProDto.isMaterial = 1;
		} else {
			_croomProDto.isMaterial = 0;
		}
		// ModelID comes from the first model. MakeupID comes from the first makeup entry, or is
		// "0" when the makeup list is empty.
		string curModelIDStr = proDto.ModelList [0].ID.ToString ();
		string curModelMakeUpIDStr = "0";
		if (proDto.ModelList [0].ModelMakeUPList.Count > 0) {
			curModelMakeUpIDStr = proDto.ModelList [0].ModelMakeUPList [0].ID.ToString ();
		}
		_croomProDto.ModelID = curModelIDStr;
		_croomProDto.MakeupID = curModelMakeUpIDStr;
		_croomProDto.isUserCreate = proDto.CanUseIn3D;
		_croomProDto.categoryID = proDto.CategoryID;

		// 清除迷你变色数据
		if (_croomProDto.miniModelChangeMat != null) {
			_croomProDto.miniModelChangeMat.Clear ();
		}

		// The 2D and 3D objects are looked up by the placed product's GUID, which the replace does
		// not change.
		GameObject _2DGObj = ShareMethods.GetProductGObj (_croomProDto.gUID);
		GameObject _3DGObj = ShareMethods.GetProduct3DGObj (_croomProDto.gUID);
		// The 3D rebuild starts before the 2D refresh and receives curModelWidth worked out above.
		if (_3DGObj != null) {
			//正在异步创建平面产品
			ReplaceProductScript.Instance.createReplaceProductGObjIn3DCallback (proDto, _croomProDto, curModelWidth);

		}
		if (_2DGObj != null) {
			//下载图片并加载
			FurnitureInfo3D _2DGObjInfo = _2DGObj.GetComponent<FurnitureInfo3D> ();
			if (_2DGObjInfo != null) {
				_2DGObjInfo.dtoParms = proDto;
				_2DGObjInfo.myProSort = proDto.proSort;
			}
			// The display size is the first two realSize values divided by furnitureScale and
			// truncated. For example, "200_100_80" with a scale of 2 gives 100 by 50. An empty
			// realSize leaves both values at 0.
			int showWidth = 0;
			int showHeight = 0;
			if (_croomProDto.realSize != null && _croomProDto.realSize.Length > 0) {
				string[] _sizeSplit = _croomProDto.realSize.Split ('_');
				showWidth = (int)(float.Parse (_sizeSplit [0]) / ShareMethods.furnitureScale);
				showHeight = (int)(float.Parse (_sizeSplit [1]) / ShareMethods.furnitureScale);
			}
			// The widget and the BoxCollider get the same size, so clicks match what is drawn. The
			// rotation arrows are shown only in 2D when undo was recorded, and are hidden in every
			// other case.
			if (_2DGObj.GetComponent<UITexture> () != null && _2DGObj.GetComponent<UITexture> ().GetComponent<UIWidget> () != null) {
				_2DGObj.GetComponent<UITexture> ().GetComponent<UIWidget> ().width = showWidth;
				_2DGObj.GetComponent<UITexture> ().GetComponent<UIWidget> ().height = showHeight;
				_2DGObj.GetComponent<BoxCollider> ().size = new Vector3 (showWidth, showHeight, 1);
				//设置新产品选中转动箭头
				if (!ShareMethods.is3D && insertUndoRedoStr == "true") {
					//2D替换产品并且进行undo-redo操作则显示产品状态
					DragFurnitureOrDoorWin.current.openOrCloseArrow2D (true, _2DGObj);
				} else {
					DragFurnitureOrDoorWin.current.openOrCloseArrow2D (false);
				}
			}

			string showTexureURL = "";
			// Products that CheckRoomProductIsSolriRel accepts keep their own texture URL. The
			// others use the new model's plan-view image.
			if (ShareMethods.shareMethods.CheckRoomProductIsSolriRel (_croomProDto)) {
				showTexureURL = _croomProDto.ProductDtoTextureURL;
			} else {
				showTexureURL = proDto.ModelList [0].PlanformUrl;
			}
			// The texture is taken from the downloaded-texture lookup by URL.
			if (_2DGObj.GetComponent<UITexture> () != null) {
				_2DGObj.GetComponent<UITexture> ().mainTexture = ShareMethods.searchDownLoadTexture (showTexureURL);
			}
			// The same rule as for doors applies here: the indicator is cleared now only when no
			// 3D rebuild is pending.
			if (_3DGObj == null) {
				CUserInterface.fnSetLoading ("0");
			}
		}
	}


	/// <summary>
	/// Success handler for the product-details request. userInfoStr is the JSON built in
	/// replaceProduct. Only the first returned product is used; its models are stored in the local
	/// database and then the replace is dispatched. When the call reports failure or the model list
	/// is missing, the handler shows a coded toast, logs the response, clears the indicator and
	/// replaces nothing.
	/// </summary>
	private static void ReplaceGetProductModelsSuccessCallback (string str, string userInfoStr = "") {
		CallModelAPIUserInfo _callModelAPIUserInfo = JsonConvert.DeserializeObject<CallModelAPIUserInfo> (userInfoStr);

		bool isError = false;
		GetProductDetailsResponseData getProductModelsResponseData = JsonConvert.DeserializeObject<GetProductDetailsResponseData> (str);
		if (getProductModelsResponseData.IsOperationSuccess) {

			List<ServiceResponseProductModelData> serviceResponseModeksDataList = null;
			// An empty or null product list leaves the model list null and follows the error path
			// below.
			if (getProductModelsResponseData.Result.Products != null && getProductModelsResponseData.Result.Products.Count > 0) {
				serviceResponseModeksDataList = getProductModelsResponseData.Result.Products [0].Models;
			}
			if (serviceResponseModeksDataList != null) {
				PCDatabase.pcDatabase.insertProductModelByModelsData (serviceResponseModeksDataList, getProductModelsResponseData.Result.Products [0].ID);
			} else {
				isError = true;
				string returnAlertIDStr_4003 = "C4003: 替换模型失败,产品数据返回的模型数组为空";
				CSencesController.Instance.fnNewAlertCommonToast3DToIOS (returnAlertIDStr_4003, 0);
				sendLogToServer ("GetProductModels2DSuccessCallback", returnAlertIDStr_4003 + str);
			}

		} else {
			isError = true;
			string returnAlertIDStr_4002 = "C4002: 替换模型失败,产品模型API数据返回错误";
			CSencesController.Instance.fnNewAlertCommonToast3DToIOS (returnAlertIDStr_4002, 0);
			sendLogToServer ("GetProductModels2DSuccessCallback", returnAlertIDStr_4002 + str);
		}
		if (isError) {
			CUserInterface.fnSetLoading ("0");
		}
		if (!isError) {
			//处理数据
			//获取产品数据
			Products replaceProDto = CSencesController.Instance.fnGetProducts (_callModelAPIUserInfo.proIDStr, null, null);
			// The first four sorts match but call no replace method. The door, window and hole
			// sorts pass action types 1, 2 and 3, the same codes replaceDoorWinHoleGObj reads
			// back. Every call passes true, so undo is recorded. Sorts not listed fall to the
			// default and go through replaceProductData, like the explicit product group.
			switch (replaceProDto.proSort) {
			case ProduceSortList.defaultTianHuaBanID:
			case ProduceSortList.defaultGuiZaoNiChanPin:
			case ProduceSortList.defaultGuiZaoNiSuCai:
			case ProduceSortList.defaultGuiZaoNiCaiZhi:
				break;
			case ProduceSortList.defaultMenID:
				//替换门
				replaceDoorWinHoleData (replaceProDto, _callModelAPIUserInfo.GUIDStr, true, 1);
				break;
			case ProduceSortList.defaultChuangID:
			case ProduceSortList.defaultLuoDiChuangID:
			case ProduceSortList.defultYangTai:
				//替换窗
				replaceDoorWinHoleData (replaceProDto, _callModelAPIUserInfo.GUIDStr, true, 2);
				break;
			case ProduceSortList.defaultWallHole:
				//替换洞
				replaceDoorWinHoleData (replaceProDto, _callModelAPIUserInfo.GUIDStr, true, 3);
				break;
			case ProduceSortList.defaultQiangZhiID:
			case ProduceSortList.defaultZhengQiang:
			case ProduceSortList.defaultQiangZhuanID:
				//替换墙纸
				replaceWallPaperData (replaceProDto, _callModelAPIUserInfo.GUIDStr, true);
				break;
			case ProduceSortList.defaultTiJiaoXian:
			case ProduceSortList.defaultDingXian:
				//替换踢脚线 顶线
				replaceTiJiaoXianOrDingXianData (replaceProDto, _callModelAPIUserInfo.GUIDStr, true);
				break;
			case ProduceSortList.defaultDiBanID:
			case ProduceSortList.defaultDiZhuanID:
				//替换地板、地砖
				replaceFloorData (replaceProDto, _callModelAPIUserInfo.GUIDStr, true);
				break;
			case ProduceSortList.defaultBedID:
			case ProduceSortList.defaultShiPinID:
			case ProduceSortList.defaultDiTanID:
			case ProduceSortList.defaultSolriRel:
			case ProduceSortList.defaultHuanRaoZhuo:
			case ProduceSortList.defaultHuanRaoYi:
			case ProduceSortList.defaultCommon:
				//替换产品
				replaceProductData (replaceProDto, _callModelAPIUserInfo.GUIDStr, true);
				break;
			case ProduceSortList.defaultBoDaXian:
				//波打线
				replaceBoDaXianData (replaceProDto, _callModelAPIUserInfo.GUIDStr, true);
				break;
			case ProduceSortList.defaultYaoXian:
				//腰线
				replaceYaoXianData (replaceProDto, _callModelAPIUserInfo.GUIDStr, true);
				break;
			case ProduceSortList.defaultDingQi:
			case ProduceSortList.defaultKouBan:
				//顶棚
				replaceCeilingData (replaceProDto, _callModelAPIUserInfo.GUIDStr, true);
				break;
			default:
				//替换产品
				replaceProductData (replaceProDto, _callModelAPIUserInfo.GUIDStr, true);
				break;
			}
		}

	}

	/// <summary>
	/// On API failure the error is shown and logged. The loading indicator is cleared here.
	/// </summary>
	private static void ReplaceGetProductModelsFailCallback (string str, string userInfoStr = "") {
		// The failure is also sent to the server through SendLogToServer, with its own success and
		// fail callbacks.
		ShareMethods.shareMethods.AddLogStrMessage ("GetProductModelsFailCallback 1", false);
		CUserInterface.fnSetLoading ("0");
		string returnAlertIDStr_4001 = "C4001: 产品模型API调取错误";
		CSencesController.Instance.fnNewAlertCommonToast3DToIOS (returnAlertIDStr_4001, 0);
		SendLogToServerRequest request = SendLogToServerRequest.CreateRequest ("GetProductModels2DFailCallback");
		request.Parameters = returnAlertIDStr_4001 + str;
		UnityToService.unityToService.SendLogToServer (request, new UnityToService.RequestSuccessCallback (SendLogToServerSuccessCallback), new UnityToService.RequestFailCallback (SendLogToServerFailCallback));
	}

	/// <summary>
	/// Returns false when the model list is empty, or when the first model exists but has an empty
	/// ID; the second case also sends a log. A null first model still returns true.
	/// </summary>
	public static bool CheckProDataIsCreate (Products proDto) {
		bool returnBool = true;
		if (proDto.ModelList.Count <= 0) {
			//判断是否有模型
			returnBool = false;
		} else {
			//拿到模型列表第一个模型数据
			ProductModels calProductModel = proDto.ModelList [0];
			if (calProductModel != null) {
				if (String.IsNullOrEmpty (calProductModel.ID)) {
					returnBool = false;
					sendLogToServer ("CreateProductLoadingBoxProIDError", "从数据库获取的模型ID为null,产品ID:" + proDto.ID);
				}
			}
		}
		return returnBool;
	}

	/// <summary>
	/// Handles the end of a product drag. A null hit object cancels the add. With a usable model,
	/// creation goes to CreateDragProduct. Otherwise placeholder boxes are built and registered by
	/// GUID, and the model request is sent.
	/// </summary>
	private static void CreateProductLoadingBox (Products proDto, bool is3D, GameObject curHitObj, Vector3 curHitPoint, string proID) {

		if (curHitObj == null) {
			CSencesController.Instance.fnDragProDontAdd (true);
			return;
		}
		// These two sorts are accepted only on an object tagged 3DFloorMarkTag when both program
		// values are 2. Any other hit cancels the add.
		if (proDto.proSort == ProduceSortList.defaultLiang || proDto.proSort == ProduceSortList.defaultZhuZi) {
			if (ShareMethods.currentProgramData.ProviderVersion == 2 && ShareMethods.currentProgramData.basicsProviderType == 2) {
				if (!curHitObj.CompareTag ("3DFloorMarkTag")) {
					//产品商不用这个版本且基础版本
					CSencesController.Instance.fnDragProDontAdd (true);
					return;
				}
			}
		}
		// Marks the drag as accepted before either creation path runs.
		CSencesController.Instance.fnDragProDontAdd (false);

		//判断是否有模型
		bool isCreate = CheckProDataIsCreate (proDto);
		if (isCreate) {
			//有模型
			//有模型的情况
			DownloadAndCreateAssect.downloadAndCreateAssect.CreateDragProduct (proDto, is3D, curHitObj, curHitPoint);
		} else {
			//没模型的情况
			//增加房间产品数据
			RoomDto croomDto = ShareMethods.GetRoomDtoDataByGUID (ShareMethods.currentClickRoomGUID);
			// Room data is created from the product's ModelLength, ModelWidth and ModelHeight,
			// since there is no model to read sizes from.
			RoomProductDto croomProDto = DragEndCreateData.createRoomProductData (proDto, 
			                                                                     is3D, 
			                                                                     curHitObj, 
			                                                                     curHitPoint, 
			                                                                     croomDto, 
			                                                                     proDto.ModelLength.ToString (), 
			                                                                     proDto.ModelWidth.ToString (), 
			                                                                     proDto.ModelHeight.ToString ());
			
			// The new room product's coordinate is read as "x_y" and used as the box's 2D
			// position.
			float _DragPointPosX = float.Parse (croomProDto.coordinate.Split ('_') [0]);
			float _DragPointPosY = float.Parse (croomProDto.coordinate.Split ('_') [1]);
			//模拟一个长方形Box
			GameObject _2DLoadingBox = NGUITools.AddChild (DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox);
			Model3DLayer.set2DGObjLayer (_2DLoadingBox.transform.GetChild (0).gameObject);
			// The z depth is chosen by sort, so the two listed sorts sit at their own depths and
			// all other furniture shares one.
			if (proDto.proSort == ProduceSortList.defaultDiTanID) {
				_2DLoadingBox.transform.localPosition = new Vector3 (_DragPointPosX, 
				                                                    _DragPointPosY, 
				                                                    ShareMethods.defaultDiTan2DZNum);
			} else if (proDto.proSort == ProduceSortList.defaultShiPinID) {
				_2DLoadingBox.transform.localPosition = new Vector3 (_DragPointPosX, 
				                                                    _DragPointPosY, 
				                                                    ShareMethods.defaultShiPin2DZNum);
			} else {
				_2DLoadingBox.transform.localPosition = new Vector3 (_DragPointPosX, 
				                                                    _DragPointPosY, 
				                                                    ShareMethods.defaultJiaJu2DZNum);
			}
			_2DLoadingBox.transform.eulerAngles = new Vector3 (-90, -90, -90);
			// The box is scaled to the product footprint in plan units. For example, a ModelLength
			// of 200 with a furnitureScale of 2 gives an x scale of 100. The y scale is fixed at
			// 5.
			int _BoxScaleX = (int)(proDto.ModelLength / ShareMethods.furnitureScale);
			int _BoxScaleZ = (int)(proDto.ModelWidth / ShareMethods.furnitureScale);
			_2DLoadingBox.transform.localScale = new Vector3 (_BoxScaleX, 5, _BoxScaleZ);
			// Naming the box after the GUID lets later lookups by GUID find it.
			_2DLoadingBox.name = croomProDto.gUID;
			_2DLoadingBox.AddComponent<BoxCollider> ().size = new Vector3 (1, 1, 1);

			// Each registration is guarded by ContainsKey, so a repeated GUID adds nothing.
			// waitingLoadDic is filled only when the 2D box itself was newly registered.
			if (!DownloadAndCreateAssect.downloadAndCreateAssect.loadingBoxs.ContainsKey (croomProDto.gUID)) {
				DownloadAndCreateAssect.downloadAndCreateAssect.loadingBoxs.Add (croomProDto.gUID, "product");
			}
			if (!DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.ContainsKey (croomProDto.gUID)) {
				DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.Add (croomProDto.gUID, _2DLoadingBox);
				if (!DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.ContainsKey (croomProDto.gUID)) {
					//没下载
					DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Add (croomProDto.gUID, croomProDto.productID);
				}
			}

			if (is3D) {
				// A hit object's parent is destroyed only when the tag and the product sort match
				// as a pair.
				if (curHitObj.CompareTag ("3DBeamTag") && proDto.proSort == ProduceSortList.defaultLiang) {
					//3DBeam是墙体的子类，container是梁的父类
					Destroy (curHitObj.transform.parent.gameObject);
				} else if (curHitObj.CompareTag ("3DFloorMarkTag") && proDto.proSort == ProduceSortList.defaultZhuZi) {
					//3DBeam是墙体的子类，container是立柱的父类
					Destroy (curHitObj.transform.parent.gameObject);
				}
				
				// The undo entry is recorded before the 3D box is built.
				CHous3D_UndoAndRedo.Instance.InsertOperation (ThreeDUndoOrRedoType.AddFurniture, croomDto, null, croomProDto, "", null);
				GameObject _curLoadingBox = null;
				Vector2 _curDragPoint = new Vector2 (_2DLoadingBox.transform.localPosition.x, _2DLoadingBox.transform.localPosition.y);
				// The 3D box is placed at the 2D box position at the room product's marginFloor
				// height and is returned through the out parameter.
				CHouse2D.cHouse2D.fnStartLoadBoxIn3D (proDto, _curDragPoint, null, out _curLoadingBox, _2DLoadingBox.name, (float)croomProDto.marginFloor,proDto.ModelLength, proDto.ModelWidth, proDto.ModelHeight, croomProDto);
				_curLoadingBox.AddComponent<BoxCollider> ().size = new Vector3 (1, 1, 1);
				if (!DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.ContainsKey (croomProDto.gUID)) {
					DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Add (croomProDto.gUID, _curLoadingBox);
				}
			}
			// The model request is keyed by the box GUID, so the response can be matched to these
			// boxes.
			CallGetProductModelsApi (croomProDto.gUID, proDto.ID);
		}

		if (is3D) {
			ShareMethods.shareMethods.AddLogStrMessage ("CreateDragProduct is3D", false);
			// The counter goes up only after the call returns without an exception. In 3D the call
			// is made while the counter is below 3; in 2D only while it is 0. Exceptions are
			// logged and do not interrupt the drag.
			if (CHouse3D.cHouse3D.recordProductNumber < 3) {
				try {
					CSencesController.Instance.fnLeftDragPro3DDont ();
					CHouse3D.cHouse3D.recordProductNumber++;	
				} catch (Exception ex) {
					ShareMethods.shareMethods.AddLogStrMessage ("CreateDragProduct is3D catch error = " + ex.Message, false);
				}
			}
		} else {
			ShareMethods.shareMethods.AddLogStrMessage ("CreateDragProduct is2D", false);
			if (DrawRoomScript.drawRoomScript.recordProductNumber == 0) {
				try {
					CSencesController.Instance.fnFristLeftDragProDont ();
					DrawRoomScript.drawRoomScript.recordProductNumber++;	
				} catch (Exception ex) {
					ShareMethods.shareMethods.AddLogStrMessage ("CreateDragProduct is2D catch error = " + ex.Message, false);
				}
			}
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("CreateProductData end ", false);
	}

}
