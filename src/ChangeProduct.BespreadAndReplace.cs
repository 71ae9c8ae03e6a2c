/*
 * Fits a wall-spanning product to one side of a wall and swaps a placed product for another
 * catalogue product. For fitting, it picks the wall side that faces a chosen room. Width and
 * centre come from two vertices of that side's mesh. Height is the house height minus the skirting
 * and crown heights set on that side. The results are written back into the product's
 * RoomProductDto as "L_W_H" size, "x_z" coordinate and floor margin. For replacing, product data
 * is used locally if it already exists, or fetched from a service first; a coroutine then destroys
 * the old objects, rewrites the dto, creates 2D/3D loading boxes under the same GUID and queues
 * the asset download.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using Newtonsoft.Json;

public partial class ChangeProduct : MonoBehaviour {

	/// <summary>
	/// Only rewrites the dto and creates no scene objects. The wall side is the one whose room GUID
	/// equals ShareMethods.currentClickRoomGUID. If neither side matches, width stays 0, the centre
	/// stays at the origin and the height is the full house height.
	/// </summary>
	public void BespreadGuiZaoNiWithAllWall(RoomWallDto _wall, RoomProductDto _productDto) {
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("BespreadGuiZaoNiWithAllWall start");	
		RoomDto room_MeshType_A = null;
		RoomDto room_MeshType_B = null;
		ShareMethods.Get2DWallMeshInRoom(_wall, out room_MeshType_A, out room_MeshType_B, 0f);
		float setupWidth = 0;
		float setupDepth = 1f;
		float setupHeight = (float)ShareMethods.currentProgramData.houseHeight;
		ShareMethods.shareMethods.AddLogStrMessage("BespreadGuiZaoNi 33");
		Vector3 proStartPois = Vector3.zero;
		GameObject wall3DGObj = ShareMethods.GetWall3DGObj(_wall);
		// Returning here leaves _productDto untouched.
		if (wall3DGObj == null) {
			return;
		}
		float tiJiaoXianHeight = 0;

		if (room_MeshType_A !=null && room_MeshType_A.gUID == ShareMethods.currentClickRoomGUID) {
			ShareMethods.shareMethods.AddLogStrMessage("BespreadGuiZaoNi 44");
			MeshFilter meshFilter = ShareMethods.GetSubGameObjectBySubName(wall3DGObj, "WallMesh_A").GetComponent<MeshFilter>();
			// Vertices 2 and 3 of the side mesh give the span. Their distance is the product
			// width, and their x/z midpoint becomes the product centre on the floor plane.
			Vector3 v01 = meshFilter.mesh.vertices[2];
			Vector3 v02 = meshFilter.mesh.vertices[3];
			setupWidth = Vector3.Distance(v01, v02);
			Vector2 getCenterPoint = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(new Vector2(v01.x, v01.z), new Vector2(v02.x, v02.z));
			proStartPois = new Vector3(getCenterPoint.x, 0, getCenterPoint.y);
            // A skirting counts only when its ID parses to a non-zero int; a null, non-numeric or
            // "0" ID keeps the full height. Its height (divided by exceptNum) both shortens the
            // product and is kept in tiJiaoXianHeight to lift it above the skirting.
            if (_wall.WallMeshATiJiaoXianID != null)
			{
				int tes = 0;
				 if (int.TryParse(_wall.WallMeshATiJiaoXianID, out tes)) 
				 {
					 if (tes != 0)
					 {
						 setupHeight -= (_wall.WallMeshATiJiaoXianHeight / ShareMethods.exceptNum);
						 tiJiaoXianHeight = (_wall.WallMeshATiJiaoXianHeight / ShareMethods.exceptNum);
					 }
				 }
			}

			// A crown line only shortens the product; unlike the skirting it does not change the
			// vertical offset.
			if (_wall.WallMeshADingXianID != null)
			{
				int tes = 0;
				 if (int.TryParse(_wall.WallMeshADingXianID, out tes)) 
				 {
					 if (tes != 0)
					 {
						 setupHeight -= (_wall.WallMeshADingXianHeight / ShareMethods.exceptNum);
					 }
				 }
			}
			
			
		}else if(room_MeshType_B !=null && room_MeshType_B.gUID == ShareMethods.currentClickRoomGUID){
			ShareMethods.shareMethods.AddLogStrMessage("BespreadGuiZaoNi 55");
			MeshFilter meshFilter = ShareMethods.GetSubGameObjectBySubName(wall3DGObj, "WallMesh_B").GetComponent<MeshFilter>();
			Vector3 v01 = meshFilter.mesh.vertices[2];
			Vector3 v02 = meshFilter.mesh.vertices[3];
			setupWidth = Vector3.Distance(v01, v02);
			Vector2 getCenterPoint = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(new Vector2(v01.x, v01.z), new Vector2(v02.x, v02.z));
			proStartPois = new Vector3(getCenterPoint.x, 0, getCenterPoint.y);
            if(_wall.WallMeshBTiJiaoXianID != null)
			{
				int tes = 0;
				 if (int.TryParse(_wall.WallMeshBTiJiaoXianID, out tes)) 
				 {
					 if (tes != 0)
					 {
						 setupHeight -= (_wall.WallMeshBTiJiaoXianHeight / ShareMethods.exceptNum);
						 tiJiaoXianHeight = (_wall.WallMeshBTiJiaoXianHeight / ShareMethods.exceptNum);
					 }
				 }
			}
			if (_wall.WallMeshBDingXianID != null)
			{
				int tes = 0;
				 if (int.TryParse(_wall.WallMeshBDingXianID, out tes)) 
				 {
					 if (tes != 0)
					 {
						 setupHeight -= (_wall.WallMeshBDingXianHeight / ShareMethods.exceptNum);
					 }
				 }
			}
		}
		string[] productOriSizeArray = _productDto.realSize.Split('_');
		// Sizes are stored as thousandths, rounded up, with 0.024 added to the width. Example:
		// width 3.0, skirting 0.1 and crown 0.05 under a 2.8 house height give about
		// "3024_1000_2650"; float error in CeilToInt can add one.
		_productDto.realSize = (Mathf.CeilToInt(((float)setupWidth + 0.024f) * 1000)).ToString() + "_" + (Mathf.CeilToInt(setupDepth * 1000)).ToString() + "_" + (Mathf.CeilToInt(setupHeight * 1000).ToString());
		_productDto.coordinate = (((float)(proStartPois.x)) * ShareMethods.exceptNum).ToString() + "_" + (((float)(proStartPois.z)) * ShareMethods.exceptNum).ToString();
		// The margin is the product's centre height: half its height plus the skirting height.
		// With the numbers above that is (1.325 + 0.1) * exceptNum.
		_productDto.setProMarginFloor((float)(setupHeight / 2f+ tiJiaoXianHeight) * ShareMethods.exceptNum);

		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("BespreadGuiZaoNiWithAllWall end");	
	}

	/// <summary>
	/// Same fitting as above, but for the currently selected 3D product. The side is chosen by the
	/// product's own RoomDtoGuid rather than the clicked room. This version also moves the scene
	/// object, reports the new size to the host and rebuilds the product mesh. Any missing object
	/// or dto makes it return silently.
	/// </summary>
	public void BespreadGuiZaoNi() {
		ShareMethods.shareMethods.AddLogStrMessage("BespreadGuiZaoNi 11");
		GameObject currentChooseObj = CHouse3D.cHouse3D.currentChooseProduct;
		if (currentChooseObj == null) {
			return;
		}
		GameObject xntGobj = CHouse3D_Drag.getXNT(currentChooseObj);
		if (xntGobj == null) {

			return;
		} else {
			FurnitureInfo3D furniFurnitureInfo3D = xntGobj.GetComponent<FurnitureInfo3D>();
			if (furniFurnitureInfo3D == null || furniFurnitureInfo3D.parentWall == null) {
				return;
			}
			RoomProductDto proDto = ShareMethods.GetProductDataByGUID(furniFurnitureInfo3D.myProGUID);
			if (proDto == null) {
				return;
			}
			// Angle reset pairs with zeroing the child rotation further down, so the product lies
			// flat along the wall.
			proDto.GuiZaoNiAngel = 0f;

			RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(furniFurnitureInfo3D.parentWall.name);
			if (wallDto == null) {
				return;
			}
			GameObject wall3DGObj = ShareMethods.GetWall3DGObj(wallDto);
			if (wall3DGObj == null) {
				return;
			}
			ShareMethods.shareMethods.AddLogStrMessage("BespreadGuiZaoNi 22");

			RoomDto room_MeshType_A = null;
			RoomDto room_MeshType_B = null;
			ShareMethods.Get2DWallMeshInRoom(wallDto, out room_MeshType_A, out room_MeshType_B, 0f);
			float setupWidth = 0;
			float setupDepth = 1f;
			float setupHeight = (float)ShareMethods.currentProgramData.houseHeight;
			ShareMethods.shareMethods.AddLogStrMessage("BespreadGuiZaoNi 33");
			Vector3 proStartPois = Vector3.zero;
			float tiJiaoXianHeight = 0;
			if (room_MeshType_A !=null && room_MeshType_A.gUID == proDto.RoomDtoGuid) {
				ShareMethods.shareMethods.AddLogStrMessage("BespreadGuiZaoNi 44");
				MeshFilter meshFilter = ShareMethods.GetSubGameObjectBySubName(wall3DGObj, "WallMesh_A").GetComponent<MeshFilter>();
				Vector3 v01 = meshFilter.mesh.vertices[2];
				Vector3 v02 = meshFilter.mesh.vertices[3];
				setupWidth = Vector3.Distance(v01, v02);
				Vector2 getCenterPoint = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(new Vector2(v01.x, v01.z), new Vector2(v02.x, v02.z));
				proStartPois = new Vector3(getCenterPoint.x, 0, getCenterPoint.y);
				
				if(wallDto.WallMeshATiJiaoXianID != null)
				{
					int tes = 0;
					 if (int.TryParse(wallDto.WallMeshATiJiaoXianID, out tes)) 
					 {
						 if (tes != 0)
						 {
							 setupHeight -= (wallDto.WallMeshATiJiaoXianHeight / ShareMethods.exceptNum);
							 tiJiaoXianHeight = (wallDto.WallMeshATiJiaoXianHeight / ShareMethods.exceptNum);
						 }
					 }
				}
				if(wallDto.WallMeshADingXianID != null)
				{
					int tes = 0;
					 if (int.TryParse(wallDto.WallMeshADingXianID, out tes)) 
					 {
						 if (tes != 0)
						 {
							 setupHeight -= (wallDto.WallMeshADingXianHeight / ShareMethods.exceptNum);
						 }
					 }
				}
				
			}else if(room_MeshType_B !=null && room_MeshType_B.gUID == proDto.RoomDtoGuid){
				ShareMethods.shareMethods.AddLogStrMessage("BespreadGuiZaoNi 55");
				MeshFilter meshFilter = ShareMethods.GetSubGameObjectBySubName(wall3DGObj, "WallMesh_B").GetComponent<MeshFilter>();
				Vector3 v01 = meshFilter.mesh.vertices[2];
				Vector3 v02 = meshFilter.mesh.vertices[3];
				setupWidth = Vector3.Distance(v01, v02);
				Vector2 getCenterPoint = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(new Vector2(v01.x, v01.z), new Vector2(v02.x, v02.z));
				proStartPois = new Vector3(getCenterPoint.x, 0, getCenterPoint.y);
				if(wallDto.WallMeshBTiJiaoXianID != null)
				{
					int tes = 0;
					 if (int.TryParse(wallDto.WallMeshBTiJiaoXianID, out tes)) 
					 {
						 if (tes != 0)
						 {
							 setupHeight -= (wallDto.WallMeshBTiJiaoXianHeight / ShareMethods.exceptNum);
							 tiJiaoXianHeight = (wallDto.WallMeshBTiJiaoXianHeight / ShareMethods.exceptNum);
						 }
					 }
				}
				if (wallDto.WallMeshBDingXianID != null)
				{
					int tes = 0;
					 if (int.TryParse(wallDto.WallMeshBDingXianID, out tes)) 
					 {
						 if (tes != 0)
						 {
							 setupHeight -= (wallDto.WallMeshBDingXianHeight / ShareMethods.exceptNum);
						 }
					 }
				}
			}
			
			ShareMethods.shareMethods.AddLogStrMessage("BespreadGuiZaoNi 66");
			currentChooseObj.transform.GetChild(0).localEulerAngles = new Vector3(0f, 0f, 0f);

			// originalSize must hold three numeric "_" parts, or float.Parse or the indexing
			// throws before anything is moved.
			string[] productOriScaleArray = proDto.originalSize.Split('_');
			string[] productRealSizeArry = proDto.realSize.Split('_');
			//得到传入产品的误差百分比
			float myRPercentage1 = setupWidth / (float.Parse(productOriScaleArray[0]) / 1000);
			float myRPercentage2 = setupDepth / (float.Parse(productOriScaleArray[1]) / 1000);
			float myRPercentage3 = setupHeight / (float.Parse(productOriScaleArray[2]) / 1000);
			// Y is half the height plus the skirting height, so the object's centre sits where its
			// bottom rests on the skirting.
			currentChooseObj.transform.localPosition = new Vector3(proStartPois.x, (float)setupHeight / 2f+ tiJiaoXianHeight, proStartPois.z);
			ShareMethods.shareMethods.AddLogStrMessage("BespreadGuiZaoNi 77");

			GameObject productAssetBundle = ShareMethods.GetSubGameObjectBySubName(currentChooseObj.transform.GetChild(0).gameObject, "Furniture01");

			// Rounded up to thousandths without the 0.024 padding used by
			// BespreadGuiZaoNiWithAllWall; depth is written as 1000.
			float width = (float)(Mathf.Ceil(setupWidth * 1000));
			float height = (float)(Mathf.Ceil(setupHeight * 1000));
			proDto.realSize = width.ToString() + "_" + (setupDepth * 1000f).ToString() + "_" + height.ToString();
			// Coordinate and margin are read back from the position just set, so the dto matches
			// the scene object.
			proDto.coordinate = (currentChooseObj.transform.localPosition.x * ShareMethods.exceptNum).ToString() + "_" + (currentChooseObj.transform.localPosition.z * ShareMethods.exceptNum).ToString();
			proDto.setProMarginFloor(currentChooseObj.transform.localPosition.y * ShareMethods.exceptNum);
			ShareMethods.shareMethods.setGuiZaoNiLayerByWallGUID(proDto.wallGUID);
	
			// Payload sent to the host as JSON. length and height are the rounded thousandths,
			// width is the raw setupDepth (1), angle is 0 and margin is marginFloor times 10.
			ChangeType changeType = new ChangeType();
			changeType.methodType = "";
			string[] paramsArry = proDto.realSize.Split('_');
			changeType.paramsAry.length = width;
			changeType.paramsAry.width = (double)setupDepth;
			changeType.paramsAry.height = height;
			changeType.paramsAry.angle = 0;
			changeType.paramsAry.margin = proDto.marginFloor * 10;
			changeType.paramsAry.productID = proDto.productID;

			string getChangeTypeDataaaa = JsonConvert.SerializeObject(changeType);

			CSencesController.Instance.fnReturnGuiZaoNiWH(getChangeTypeDataaaa);

			// The mesh is built last, after realSize, coordinate and margin have been written to
			// proDto.
			ShareMethods.shareMethods.createGuiZaoNiShangPinMesh(wallDto, proDto, currentChooseObj);
		}

		ShareMethods.shareMethods.AddLogStrMessage("BespreadGuiZaoNi end");
	}

	/// <summary>
	/// color is "R_G_B" with 0–255 channels, scaled to Unity's 0–1 range. For example, "255_128_0"
	/// gives (1, about 0.502, 0). A selected product must exist and the string needs three numeric
	/// parts, or this throws. The dto is found by the selected object's name.
	/// </summary>
	public void setGuiZaoNiColorSuCai(string color)
	{	
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setGuiZaoNiColorSuCai start color="+color);	
		GameObject productAssetBundle = ShareMethods.GetSubGameObjectBySubName(CHouse3D.cHouse3D.currentChooseProduct.transform.GetChild(0).gameObject, "Furniture01");
		string[] colorArr = color.Split('_');
		productAssetBundle.GetComponent<Renderer>().material.color = new Color(float.Parse(colorArr[0])/255, float.Parse(colorArr[1])/255, float.Parse(colorArr[2])/255);
		ShareMethods.GetProductDataByGUID(CHouse3D.cHouse3D.currentChooseProduct.name).guiZaoNiSuCaiColor = color;
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setGuiZaoNiColorSuCai end");	
	}

	/// <summary>
	/// Routes the same Params either to the 3D material-scale change on the 3D selection or to the
	/// 2D scale change on the 2D selection.
	/// </summary>
	public void ClickToModifyTheProductSize (Params paramsAry){
		
		if (ShareMethods.is3D)
		{
			Instance.ModificationSucaiScale(paramsAry, CHouse3D.cHouse3D.currentChooseProduct);
		}
		else
		{
			Instance.Modification2DProductScale(paramsAry, DrawRoomScript.drawRoomScript.currentChooseProduct);
		}
	}

	/// <summary>
	/// Public for other scripts but hidden from the Unity inspector.
	/// </summary>
	[HideInInspector]
	public Vector2 lastCopyV2 = Vector2.zero;

	List<Vector3> proScaleVec = new List<Vector3>();
	private List<GameObject> proDtoPart = new List <GameObject>();
	private List<GameObject> proDtoOwn = new List <GameObject>();

	/// <summary>
	/// Does nothing unless productID is positive and an object is given. A non-zero priceID is
	/// applied before the swap.
	/// </summary>
	public void replaceProduct(int productID,GameObject currentChooseProduct,int priceID, bool mobileReplacePro = false)//替换产品
	{
		if (productID >0 && currentChooseProduct != null) 
        {
			ShareMethods.shareMethods.AddLogStrMessage("replaceProduct start productID ="+productID.ToString());
			if (priceID!=0) 
			{
				ChangeCurProPriceID(priceID, currentChooseProduct);
			}
			
			Products _proDto = CSencesController.Instance.fnGetProducts(productID.ToString());
			// Existing local data starts the swap at once. Otherwise a loading indicator is shown
			// and the details are fetched first.
			bool isCreate = DragEndCreateLoadingBox.CheckProDataIsCreate(_proDto);
			ShareMethods.shareMethods.AddLogStrMessage("replaceProduct isCreate ="+isCreate.ToString());
			if (isCreate) 
			{
				StartCoroutine(replaceProductCreateGObj(_proDto, currentChooseProduct));
			}else
			{
				CUserInterface.fnSetLoading ("1");
				List<string> productIDs = new List<string>();
				productIDs.Add(productID.ToString());
				// The object's name is passed as user info and comes back as userInfoStr in the
				// callbacks, where it is used to find the object again.
				UnityToService.unityToService.GetProductDetailsService (productIDs, ZFTools.GetCustomerID (), GetProductModelsSuccessCallback, GetProductModelsFailCallback, currentChooseProduct.name);
			}
		}
	}

	/// <summary>
	/// Continues the swap only if the call succeeded and the first returned product has a non-null
	/// model list; every other case shows the error toast.
	/// </summary>
	private void GetProductModelsSuccessCallback(string str,string userInfoStr =""){//请求数据成功回调
		GetProductDetailsResponseData ResponseData = JsonConvert.DeserializeObject<GetProductDetailsResponseData>(str);
		if (ResponseData.IsOperationSuccess) {
			List<ServiceResponseProductModelData> ListJsonProductModelData = null;
            if (ResponseData.Result.Products !=null && ResponseData.Result.Products.Count >0) 
            {
                ListJsonProductModelData  = ResponseData.Result.Products[0].Models;
            }
			if (ListJsonProductModelData!=null) 
			{	
				// The response is stored locally first, so fnGetProducts on the next line can
				// return it as a Products object.
				PCDatabase.pcDatabase.insertProductByServiceResponseDatas (ResponseData.Result.Products,false);
                Products _proDto = CSencesController.Instance.fnGetProducts (ResponseData.Result.Products[0].ID.ToString());
				GameObject proObj = ShareMethods.GetProduct3DGObj(userInfoStr);
                StartCoroutine(replaceProductCreateGObj(_proDto, proObj));
            }else 
            {
                replaceProductGetDataError();
            }
		}else
		{
			replaceProductGetDataError();
		}
		// Reached on success and on both error branches, so the loading indicator opened in
		// replaceProduct is always cleared.
		CUserInterface.fnSetLoading ("0");
	}
	private void GetProductModelsFailCallback(string str,string userInfoStr =""){//请求数据失败回调
		replaceProductGetDataError();
		CUserInterface.fnSetLoading ("0");
	}

	/// <summary>
	/// Shows a toast telling the user that model data could not be fetched and to try again.
	/// </summary>
	private void replaceProductGetDataError(){
		CSencesController.Instance.fnNewAlertCommonToast3DToIOS ("获取模型数据失败,请重新尝试.");
	}

	/// <summary>
	/// Needs the object's FurnitureInfo3D dto and at least one model. If either is missing, it ends
	/// without destroying anything.
	/// </summary>
	IEnumerator replaceProductCreateGObj(Products proDto, GameObject currentChooseProduct){
		GameObject xntGobj = CHouse3D_Drag.getXNT(currentChooseProduct);
		if (xntGobj != null) {	
			if (xntGobj.GetComponent<FurnitureInfo3D>() != null)
			{
				if (proDto.ModelList!= null && proDto.ModelList.Count > 0) 
				{	
                    FurnitureInfo3D fi3d = xntGobj.GetComponent<FurnitureInfo3D>();
					RoomProductDto _roomPro = fi3d.GetMyProductDto();
					if (_roomPro != null) 
					{	
						// Both the selected object and any object found by the dto's gUID are
						// removed at once, before a new box with that same gUID name is created.
						DestroyImmediate(currentChooseProduct);
						GameObject parentGname = ShareMethods.GetProductGObj(_roomPro.gUID);
						if (parentGname != null) 
						{
							DestroyImmediate(parentGname);
						}
						// Waits one frame after destroying before building the replacement
						// objects.
						yield return new WaitForEndOfFrame();
						// Only the first model is used. Its first makeup is taken if there is one;
						// otherwise the makeup ID stays "0".
						string modelID = proDto.ModelList[0].ID.ToString ();
						string makeupID = "0";
						if (proDto.ModelList[0].ModelMakeUPList.Count > 0) 
						{
							makeupID = proDto.ModelList[0].ModelMakeUPList[0].ID.ToString ();
						}
						_roomPro.ModelID = modelID;
						_roomPro.MakeupID = makeupID;
						_roomPro.productID = proDto.ID;
						_roomPro.isUserCreate = proDto.CanUseIn3D;
                        _roomPro.categoryID = proDto.CategoryID;
						// Both sizes are reset to the new model's dimensions, so any earlier
						// resize of the old product is not carried over.
						_roomPro.originalSize= proDto.ModelList[0].Length.ToString()+"_"+proDto.ModelList[0].Weight.ToString()+"_"+proDto.ModelList[0].Height.ToString();
                        _roomPro.realSize= proDto.ModelList[0].Length.ToString()+"_"+proDto.ModelList[0].Weight.ToString()+"_"+proDto.ModelList[0].Height.ToString();
                        _roomPro.isMiniVersion = proDto.isMiniVersion;

                        // coordinate is "x_y"; the two parts become the 2D box's local x and y.
                        float productX = float.Parse (_roomPro.coordinate.Split ('_')[0]);
						float productY = float.Parse (_roomPro.coordinate.Split ('_')[1]);

						GameObject go = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox);
						Model3DLayer.set2DGObjLayer(go.transform.GetChild(0).gameObject);

						// Only the z depth differs between the three sort cases; defaultDiTanID,
						// defaultShiPinID and everything else each get their own layer value.
						if(proDto.proSort == ProduceSortList.defaultDiTanID){
							go.transform.localPosition = new Vector3(productX, productY, ShareMethods.defaultDiTan2DZNum);
						}
						else if(proDto.proSort == ProduceSortList.defaultShiPinID){
							go.transform.localPosition = new Vector3(productX, productY, ShareMethods.defaultShiPin2DZNum);
						}
						else{
							go.transform.localPosition = new Vector3(productX, productY, ShareMethods.defaultJiaJu2DZNum);
						}
						
						go.transform.eulerAngles = new Vector3(-90,-90,-90);
						// Model size divided by furnitureScale, truncated to int, sets the box
						// footprint; the middle axis is fixed at 5.
						int _modelLength = (int)(proDto.ModelLength/ShareMethods.furnitureScale);
						int _modelWidth = (int)(proDto.ModelWidth/ShareMethods.furnitureScale);

						go.transform.localScale = new Vector3(_modelLength,5,_modelWidth);
						// Named by gUID so later lookups by GUID find this box.
						go.name = _roomPro.gUID;
						go.AddComponent<BoxCollider>().size = new Vector3(1, 1, 1);

						if (!DownloadAndCreateAssect.downloadAndCreateAssect.loadingBoxs.ContainsKey(_roomPro.gUID))
						{
							DownloadAndCreateAssect.downloadAndCreateAssect.loadingBoxs.Add(_roomPro.gUID, "product");
						}

						// The waiting entry is added only when this GUID's 2D box is newly
						// registered; an existing entry leaves the new box unregistered.
						if (!DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.ContainsKey(_roomPro.gUID)) {
							DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.Add(_roomPro.gUID, go);
							
							if (!DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.ContainsKey(_roomPro.gUID)) {
								DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Add(_roomPro.gUID, _roomPro.productID);
							}
						}
				
						// In 3D mode a 3D loading box is also created at the same 2D location and
						// registered under the same GUID.
						if(ShareMethods.is3D){

							GameObject gg = null;
							Vector2 location = new Vector2(go.transform.localPosition.x, go.transform.localPosition.y);

							CHouse2D.cHouse2D.fnStartLoadBoxIn3D(proDto, location, null, out gg, go.name, (float)_roomPro.marginFloor, 
								proDto.ModelLength, proDto.ModelWidth, proDto.ModelHeight, null);
								
							gg.AddComponent<BoxCollider>().size = new Vector3(1, 1, 1);

							if (!DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.ContainsKey(_roomPro.gUID)) {
								DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Add(_roomPro.gUID, gg);
							}
						}
						
						// Waits another frame, then starts the asset download. downloadAssetEnd is
						// the completion callback, and the gUID ties the download to these boxes.
						yield return new WaitForEndOfFrame();
                        DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, DownloadAndCreateAssect.downloadAndCreateAssect.downloadAssetEnd, null,_roomPro.gUID);
                    }
				}
			}
		}
	}
}
