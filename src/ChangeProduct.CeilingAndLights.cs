/*
 * Edits ceiling-type products already placed in the 3D scene: it resizes and places suspended
 * ceilings, rotates them, swaps their model or material, and adjusts ceiling-light size, position,
 * range, brightness and preset type, and it resizes a flat sculpture. Each method finds the
 * selected object through CHouse3D_Drag.getXNT, reads its FurnitureInfo3D and RoomProductDto,
 * changes the Unity transform or Light, then writes matching values back into the dto's
 * underscore-separated strings. Sizes are kept in realSize as length_width_height, and every scale
 * is computed against originalSize, so repeated edits do not compound. Positions are stored in
 * coordinate as local X and Z multiplied by ShareMethods.exceptNum. Several methods push a
 * ChangeFurniture undo entry before changing anything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class ChangeProduct : MonoBehaviour {

    /**
     * 优化吊顶修改代码
     * 1.点击已经选中的吊顶进行修改吊顶的宽高
     * 2.如果是满屋吊顶则重新计算吊顶的宽高
     */
    public void ModificationFurredCeilingWidthAndLength(Params paramsData, GameObject _3dObj, bool isInfoIOS, bool isCreate = false)
    {
        // Each guard below closes HouseChick3DFurrMessagePanel if it is open and shows the same
        // toast, so a failed lookup does not leave the panel showing values for nothing. After the
        // guards, paramsData.isBeFullOf picks the path. A value of 1 fits the ceiling to the
        // room's wall bounds. Any other value applies the length, width, height and margin sent in
        // paramsData.
        ShareMethods.shareMethods.AddLogStrMessage("ModificationFurredCeilingWidthAndLength begin", false);
        //如果传入的参数对象为null则直接返回
        if (paramsData == null || _3dObj == null)
        {
            if (UIBaseManger.GetWindow<HouseChick3DFurrMessagePanel>() != null && UIBaseManger.GetWindow<HouseChick3DFurrMessagePanel>().enabled)
            {
                UIBaseManger.GetWindow<HouseChick3DFurrMessagePanel>().Close();
            }
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("无法完成操作,请重新选择吊顶.", 0);
            return;
        }
        // All dto lookups use the object returned here, but _3dObj itself is still the one whose
        // transform is scaled and moved.
        GameObject dingDingGo = CHouse3D_Drag.getXNT(_3dObj);
        //如果该吊顶不存在则直接返回
        if (dingDingGo == null)
        {
            if (UIBaseManger.GetWindow<HouseChick3DFurrMessagePanel>() != null && UIBaseManger.GetWindow<HouseChick3DFurrMessagePanel>().enabled)
            {
                UIBaseManger.GetWindow<HouseChick3DFurrMessagePanel>().Close();
            }
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("无法完成操作,请重新选择吊顶.", 0);
            return;
        }
        FurnitureInfo3D dingDinInfo = dingDingGo.GetComponent<FurnitureInfo3D>();
        //如果该吊顶没有info脚本则直接返回
        if (dingDinInfo == null)
        {
            if (UIBaseManger.GetWindow<HouseChick3DFurrMessagePanel>() != null && UIBaseManger.GetWindow<HouseChick3DFurrMessagePanel>().enabled)
            {
                UIBaseManger.GetWindow<HouseChick3DFurrMessagePanel>().Close();
            }
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("无法完成操作,请重新选择吊顶.", 0);
            return;
        }
        RoomProductDto dingDinInfoDto = dingDinInfo.GetMyProductDto();
        if (dingDinInfoDto == null)
        {
            if (UIBaseManger.GetWindow<HouseChick3DFurrMessagePanel>() != null && UIBaseManger.GetWindow<HouseChick3DFurrMessagePanel>().enabled)
            {
                UIBaseManger.GetWindow<HouseChick3DFurrMessagePanel>().Close();
            }
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("无法完成操作,请重新选择吊顶.", 0);
            return;
        }
        // When isCreate is true, no ChangeFurniture entry is pushed. Otherwise the entry is
        // inserted before any transform or dto field is touched.
        if (!isCreate)
        {
            //区分是否是创建吊顶，雨支持撤销的操作
            CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeFurniture, null, null, dingDinInfoDto);
        }
        //如果该吊顶是满屋吊顶。改变吊顶的宽高为满足当前房间的最大宽高。
        if (paramsData.isBeFullOf == 1)
        {
            ShareMethods.shareMethods.AddLogStrMessage("ModificationFurredCeilingWidthAndLength paramsData.isBeFullOf == 1", false);
            //满屋吊顶修改
            //1.获得当前吊顶所属的房间
            RoomDto room = ShareMethods.GetRoomDtoDataByProduct(dingDinInfoDto.gUID);
            List<Vector2> inRoomPoints = new List<Vector2> ();
            if (room != null && room.WallGUIDList.Count>0)
            {
                ShareMethods.shareMethods.AddLogStrMessage("ModificationFurredCeilingWidthAndLength paramsData.isBeFullOf == 1 aaa", false);
                for (int j = 0; j < room.WallGUIDList.Count; j++) {
                    RoomWallDto wallD = ShareMethods.GetWallDataByGUID(room.WallGUIDList[j]);
					// Walls whose DeleteStatus is 1 are skipped, so removed walls do not widen the
					// bounds.
					if (wallD != null && wallD.DeleteStatus != 1)
					{
                        GameObject wall = CHouse3D.cHouse3D.getWallByGUID (room.WallGUIDList [j]);
                        if (wall != null)
                        {
							// Each wall has up to two faces, WallMesh_A and WallMesh_B. A face
							// contributes only when GetWallMeshInRoom places it in this same room,
							// so a face turned toward a neighbouring room adds no points.
							GameObject WallA = null;
							if (wall.transform.Find("WallMesh_A") != null)
							{
								WallA = wall.transform.Find ("WallMesh_A").gameObject;
							}
							if (WallA != null)
							{
								RoomDto roomInWallA = ShareMethods.GetWallMeshInRoom(wallD, WallA);
								if (roomInWallA != null && roomInWallA.gUID == room.gUID)
								{
									// Only the XZ footprint is kept. The renderer bounds' max and
									// min corners become two Vector2 points, with world z stored
									// in y.
									Vector2 wallPointMAX = new Vector2(WallA.GetComponent<Renderer>().bounds.max.x, WallA.GetComponent<Renderer>().bounds.max.z);
									Vector2 wallPointMIN = new Vector2(WallA.GetComponent<Renderer>().bounds.min.x, WallA.GetComponent<Renderer>().bounds.min.z);
                                    // Contains compares Vector2 values, so a corner two walls
                                    // share with exactly equal coordinates is added once.
                                    // Duplicates would not change the min and max anyway.
                                    if (!inRoomPoints.Contains(wallPointMAX)) {
										inRoomPoints.Add (wallPointMAX);
									}
                                    if (!inRoomPoints.Contains(wallPointMIN)) {
										inRoomPoints.Add (wallPointMIN);
									}
								}
							}

							GameObject WallB = null;
							if (wall.transform.Find("WallMesh_B") != null)
							{
								WallB = wall.transform.Find ("WallMesh_B").gameObject;
							}
							if (WallB != null)
							{
								RoomDto roomInWallB = ShareMethods.GetWallMeshInRoom(wallD, WallB);
								if (roomInWallB != null && roomInWallB.gUID == room.gUID)
								{
									Vector2 wallPointMAX = new Vector2(WallB.GetComponent<Renderer>().bounds.max.x, WallB.GetComponent<Renderer>().bounds.max.z);
									Vector2 wallPointMIN = new Vector2(WallB.GetComponent<Renderer>().bounds.min.x, WallB.GetComponent<Renderer>().bounds.min.z);
                                    if (!inRoomPoints.Contains(wallPointMAX)) {
										inRoomPoints.Add (wallPointMAX);
									}
                                    if (!inRoomPoints.Contains(wallPointMIN)) {
										inRoomPoints.Add (wallPointMIN);
									}
								}
							}

						}	
					}
				}
            }
            if (inRoomPoints.Count > 0)
            {
                ShareMethods.shareMethods.AddLogStrMessage("ModificationFurredCeilingWidthAndLength paramsData.isBeFullOf == 1 inRoomPoints.Count " , false);
                // All four extremes start from the first point, so the loop needs no sentinel
                // values. Example: points (0,0), (4,0), (4,3) and (0,3) give x from 0 to 4 and z
                // from 0 to 3.
                float x_max = (float)inRoomPoints[0].x;
                float x_min = (float)inRoomPoints[0].x;
                float z_max = (float)inRoomPoints[0].y;
                float z_min = (float)inRoomPoints[0].y;
                for (int i = 0; i < inRoomPoints.Count; i++) {
                    Vector2 v = inRoomPoints[i];
                    if (x_min > (float)v.x) {
                        x_min = (float)v.x;    
                    }
                    if (x_max < (float)v.x) {
                        x_max = (float)v.x;
                    }
                    if (z_min > (float)v.y) {
                        z_min = (float)v.y;    
                    }
                    if (z_max < (float)v.y) {
                        z_max = (float)v.y;
                    }
                }
                // The bounding-box size in scene units is converted to product units by
                // furnitureScale and exceptNum. In the example above, downLX is 4 × furnitureScale
                // × exceptNum and downLZ is 3 times the same factor.
                float downLX = Mathf.Abs(x_max - x_min) * ShareMethods.furnitureScale * ShareMethods.exceptNum;
                float downLZ = Mathf.Abs(z_max - z_min) * ShareMethods.furnitureScale * ShareMethods.exceptNum;
                string[] sizeOr = dingDinInfoDto.originalSize.Split('_');
                string[] sizeRe = dingDinInfoDto.realSize.Split('_');

                // A full-room ceiling keeps its height. The current ratio of realSize to
                // originalSize on the third part is reused, and realSize keeps its third part
                // unchanged.
                float scaleY = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizeRe[2]) / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizeOr[2]);
                // The first child's yaw decides whether the model's length runs along X. Adding
                // 0.1 and taking % 180 maps yaw 0 and yaw 180 to 0.1, which pass the < 5 test. Yaw
                // 90 and yaw 270 both give 90.1 and fail, so originalSize parts 0 and 1 swap as
                // divisors.
                if(Mathf.Abs((_3dObj.transform.GetChild(0).localEulerAngles.y + 0.1f) % 180) < 5){
                    _3dObj.transform.localScale = new Vector3(downLX / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizeOr[0]),
                                                            scaleY,
                                                            downLZ / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizeOr[1]));
                }else{
                    _3dObj.transform.localScale = new Vector3(downLX / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizeOr[1]),
                                                            scaleY,
                                                            downLZ / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizeOr[0]));
                }
                // The ceiling is centred in the box while its height stays the same. In the
                // example the centre is (2, 1.5).
                _3dObj.transform.localPosition = new Vector3((x_max + x_min) / 2,
                                                            _3dObj.transform.localPosition.y,
                                                            (z_max + z_min) / 2);

                // Centre of the bounding box of all collected wall points. It becomes the ceiling
                // position, and its stored coordinate once multiplied by exceptNum.
                dingDinInfoDto.coordinate = ((float)(x_max + x_min) / 2 * ShareMethods.exceptNum) + "_" + ((float)(z_max + z_min) / 2 * ShareMethods.exceptNum);
                // realSize is rebuilt as boxLength_boxWidth_oldHeight, so later edits still divide
                // by originalSize and never compound on this value.
                dingDinInfoDto.realSize = downLX + "_" + downLZ + "_" + sizeRe[2];
                
                // Every entry in currentProgramData.RoomProductDtoList whose gUID matches gets the
                // same size and the same exceptNum-scaled centre as the dto.
                foreach(RoomProductDto proDto in ShareMethods.currentProgramData.RoomProductDtoList){
                    if (proDto.gUID == dingDinInfoDto.gUID) {
                        proDto.realSize = downLX + "_" + downLZ + "_" + sizeRe[2];
                        // The product list also stores the centre multiplied by exceptNum,
                        // matching the dto above.
                        proDto.coordinate = ((float)(x_max + x_min) / 2*ShareMethods.exceptNum) + "_" + ((float)(z_max + z_min) / 2*ShareMethods.exceptNum);
                    }
                }

                //移动也需要重新计算坐标
                if (isInfoIOS)
                {
                    //如果是IOS传输的参数则需重新计算显示边路
                    CHouse3D.cHouse3D.TwoClickDiaoDing(dingDinInfoDto);
                }
            }
        }
        else
        {
            // Non-full ceilings take every dimension from paramsData. The margin sets the height
            // above the floor: local y is margin / furnitureScale / exceptNum, while
            // setProMarginFloor receives margin / furnitureScale. The stored floor margin is
            // therefore exceptNum times the local y.
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationFurredCeilingWidthAndLength 1", false);
            //不是满屋吊顶直接修改模型的宽高距离地面高度
            _3dObj.transform.localPosition = new Vector3(_3dObj.transform.localPosition.x,
                (float)paramsData.margin / ShareMethods.furnitureScale / ShareMethods.exceptNum,
                _3dObj.transform.localPosition.z);

            if (paramsData.margin == 0)
            {
                dingDinInfoDto.setProMarginFloor(0);
            }
            else
            {
                dingDinInfoDto.setProMarginFloor(paramsData.margin / ShareMethods.furnitureScale);
            }

            ShareMethods.shareMethods.AddLogStrMessage("ModificationFurredCeilingWidthAndLength paramsData.isBeFullOf != 1", false);
            string[] sizeRe = dingDinInfoDto.realSize.Split('_');
            string[] sizeOr = dingDinInfoDto.originalSize.Split('_');
            // Each axis scale is the requested size divided by the matching originalSize part. For
            // example, a requested height of 200 on an original height of 100 gives scaleY 2. The
            // same yaw test as the full-room branch decides which original part divides length and
            // which divides width.
            float scaleY = (float)paramsData.height / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizeOr[2]);
            if(Mathf.Abs((_3dObj.transform.GetChild(0).localEulerAngles.y + 0.1f) % 180) < 5){
                _3dObj.transform.localScale = new Vector3((float)paramsData.length / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizeOr[0]),
                    scaleY,
                    (float)paramsData.width / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizeOr[1]));
            }else{
                _3dObj.transform.localScale = new Vector3((float)paramsData.length / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizeOr[1]),
                    scaleY,
                    (float)paramsData.width / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizeOr[0]));
            }
            

            // realSize stores the requested values as length_width_height, in that order whatever
            // the rotation.
            dingDinInfoDto.realSize = paramsData.length + "_" + paramsData.width + "_" + paramsData.height;
        }
        ShareMethods.shareMethods.AddLogStrMessage("ModificationFurredCeilingWidthAndLength paramsData.isBeFullOf end", false);
    }

    /**
     * 优化吊顶修改代码
     * 修改模型的旋转角度
     */
    public void ModificationFurredCeilingAngle(Params paramsData, GameObject _3dObj)
    {
        // Each call turns the model's first child a further 90 degrees about Y. It then writes the
        // new yaw into every RoomProductDtoList entry with the same gUID.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationFurredCeilingAngle start", false);
        if (_3dObj == null)
        {
            return;
        }
        GameObject dingDingGo = CHouse3D_Drag.getXNT(_3dObj);
        RoomProductDto dingDinInfoDto = dingDingGo.GetComponent<FurnitureInfo3D>().GetMyProductDto();

        //区分是否是创建吊顶，雨支持撤销的操作
        CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeFurniture, null, null, dingDinInfoDto);

        //模型旋转90度
        float y = _3dObj.transform.GetChild(0).localEulerAngles.y + 90;
        // The rotation is applied to the child, not _3dObj, and the size methods read this child's
        // yaw to choose their divisors. Example: yaw 0 becomes 90, then 180 on the next call.
        // After 270 the value written is 360, which Unity reads back as 0.
        _3dObj.transform.GetChild(0).localEulerAngles = new Vector3(0, y, 0);

        foreach (RoomProductDto proDto in ShareMethods.currentProgramData.RoomProductDtoList){
            if (proDto.gUID == dingDinInfoDto.gUID) {
                proDto.angle = y;
            }
        }

        //修改完宽高走，走双击改变的逻辑。
        string[] sizeRe = dingDinInfoDto.realSize.Split('_');
        // realSize is rebuilt from its first three parts only. TwoClickDiaoDing then refreshes the
        // ceiling display from the updated dto.
        dingDinInfoDto.realSize = sizeRe[0] + "_" + sizeRe[1] + "_" + sizeRe[2];
        CHouse3D.cHouse3D.TwoClickDiaoDing(dingDinInfoDto);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationFurredCeilingAngle end", false);
    }
    /// <summary>
    /// This coroutine applies a price, model or material choice to the selected product. It first
    /// sets beginBatchChangeTexture and the loading indicator. A non-zero priceID is applied before
    /// either branch. A ModelID that differs from the dto's triggers a full model swap. Otherwise,
    /// a non-zero MakeUpID triggers a texture change on the existing model.
    /// </summary>
    public IEnumerator ChangeProductModelAndMakeUp(string ModelID ,string MakeUpID,int priceID, GameObject currentChooseProduct)
	{
        ShareMethods.shareMethods.beginBatchChangeTexture = true;
		CUserInterface.fnSetLoading ("1");
		
        ShareMethods.shareMethods.AddLogStrMessage("ChangeProductModelAndMakeUp start ModelID=" + ModelID, false);

        GameObject dingDingGo = CHouse3D_Drag.getXNT(currentChooseProduct);
        if (dingDingGo != null && dingDingGo.GetComponent<FurnitureInfo3D>() != null)
        {
            FurnitureInfo3D info = dingDingGo.GetComponent<FurnitureInfo3D>();
            RoomProductDto dingDinInfoDto = info.GetMyProductDto();
            if (priceID != 0)
            {
                ChangeCurProPriceID(priceID, currentChooseProduct);
            }
            if (dingDinInfoDto != null && ModelID != dingDinInfoDto.ModelID)
            {
                ShareMethods.shareMethods.AddLogStrMessage("ChangeProductModelAndMakeUp 1", false);
                // Unity's Destroy takes effect at the end of the frame, so info is still usable
                // for info.Clone() below. The replacement's location is coordinate divided by
                // exceptNum, the inverse of how coordinate is written, and it reuses the dto's
                // gUID.
                Destroy(currentChooseProduct);

                ProductModels models = CSencesController.Instance.fnGetProductModels(ModelID);
                FurnitureData furnitureData = new FurnitureData();

                string[] location = dingDinInfoDto.coordinate.Split('_');
                furnitureData.furLocation = new Vector2(DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(location[0])/ ShareMethods.exceptNum, DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(location[1])/ ShareMethods.exceptNum);

               
                furnitureData.GUID = dingDinInfoDto.gUID;
                // ModelID and MakeupID are written to the dto before the download is requested
                // with DownLoadModelCallBackTo as its callback.
                dingDinInfoDto.ModelID = ModelID;
                dingDinInfoDto.MakeupID = MakeUpID;
                ShareMethods.shareMethods.AddLogStrMessage("ChangeProductModelAndMakeUp 1 1", false);

                DownloadManage.downloadManage.downloadModelAssetCallBackTo(models, CHouse3D.cHouse3D.DownLoadModelCallBackTo, furnitureData, info.Clone());
                // Only the model-swap branch yields. On the texture path the coroutine runs to its
                // end in its first step.
                yield return 0;
            }else
            {
                // A null or empty MakeUpID, or one that parses to 0, means no material change.
                if (dingDinInfoDto != null && !string.IsNullOrEmpty(MakeUpID) && int.Parse(MakeUpID) != 0)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("ChangeProductModelAndMakeUp 2", false);
                    dingDinInfoDto.MakeupID = MakeUpID;
                    ProductModelTextures models = CSencesController.Instance.fnGetProductModelTextures(MakeUpID);
                    
					if (currentChooseProduct != null)
                    {
                        // Product parameters are fetched only when info.dtoParms is empty, and
                        // then kept on info for later calls.
                        if (info.dtoParms == null) {
							info.dtoParms = CSencesController.Instance.fnGetProducts (dingDinInfoDto.productID, null, null);
						}
                        if (info.dtoParms != null)
						{
							if (info.dtoParms.ModelList != null) {
								// Only the first model whose ID equals the dto's ModelID is
								// changed. Its makeup list is replaced by the single chosen
								// texture set, which DownLoadTexture then receives through
								// dtoParms.
								foreach (ProductModels m in info.dtoParms.ModelList) {
									if (m != null && m.ID == dingDinInfoDto.ModelID) {
										m.ModelMakeUPList.Clear ();
										m.ModelMakeUPList.Add (models);
										break;
									}
								}
								ShareMethods.shareMethods.AddLogStrMessage("ChangeProductModelAndMakeUp 2 2", false);
											
									
								// If ModelList is null, no texture download starts, although
								// MakeupID has already been written to the dto.
								StartCoroutine (CHouse3D.cHouse3D.DownLoadTexture (currentChooseProduct, models, info.dtoParms));
							}
						}
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("ChangeProductModelAndMakeUp end", false);
    }

	/// <summary>
	/// Finds the first RoomProductDtoList entry whose gUID appears in the object's name. It stores
	/// the price ID as text and the price looked up for that ID.
	/// </summary>
	private void ChangeCurProPriceID(int priceID, GameObject currentChooseProduct)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeCurProPriceID start", false);
        foreach (RoomProductDto proDto in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (currentChooseProduct != null && currentChooseProduct.name.Contains(proDto.gUID))
            {
                proDto.productPriceID = priceID.ToString() ?? "";
                proDto.price = CSencesController.Instance.GetProductPriceByPriceID(priceID);
                break;
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeCurProPriceID end", false);
    }

    /**
     * 阴影灯修改亮度范围
     */
    public void ChangeShadowLightRange(float range, GameObject currentChooseProduct) {
        
    }

    public void ChangeShadowLightBright(float bright, GameObject currentChooseProduct)
    {
        
    }

    public void ChangeShadowLightType(string changeType, GameObject currentChooseProduct)
    {
        
    } 

    //吸顶灯修改范围
    public void ChangeCeilingLightRange(float range, GameObject currentChooseProduct)
	{
        // The value is multiplied by 10 for the Light component, while the dto keeps the raw
        // value. For example, 0.8 gives a range of 8 and a lightRange of 0.8.
        // ChangeCeilingLightType uses the inverse division.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeCeilingLightRange start range=" + range, false);

        GameObject currentChooseLight = CHouse3D_Drag.getXNT(currentChooseProduct);
        FurnitureInfo3D info = currentChooseLight.GetComponent<FurnitureInfo3D>();
        Light light = currentChooseLight.GetComponent<Light>();

        if (light != null)
        {
            light.range = range * 10;
        }

        info.GetMyProductDto().lightRange = range;
	}

    //修改吸顶灯的大小
    public void ChangeCeilingLightScale(Params paramsData, GameObject _3dObj)
    {
        // Unlike the ceiling methods, this scales the first child rather than _3dObj and does no
        // yaw-based swap. Length always divides by originalSize[0], width by originalSize[1] and
        // height by originalSize[2].
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeCeilingLightScale start ", false);
        GameObject dingDingGo = CHouse3D_Drag.getXNT(_3dObj);
        if (dingDingGo != null && _3dObj != null)
        {
            FurnitureInfo3D dingDinInfo = dingDingGo.GetComponent<FurnitureInfo3D>();
            if (dingDinInfo != null && dingDinInfo.GetMyProductDto() != null)
            {
                RoomProductDto dingDinInfoDto = dingDinInfo.GetMyProductDto();

                //区分是否是创建吊顶，雨支持撤销的操作
                CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeFurniture, null, null, dingDinInfoDto);

                string[] sizeRe = dingDinInfoDto.realSize.Split('_');
                string[] sizeOr = dingDinInfoDto.originalSize.Split('_');

                _3dObj.transform.GetChild(0).transform.localScale = new Vector3((float)paramsData.length / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizeOr[0]),
                        (float)paramsData.height / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizeOr[2]),
                        (float)paramsData.width / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizeOr[1]));

                dingDinInfoDto.realSize = paramsData.length + "_" + paramsData.width+ "_" + paramsData.height;

                // The height above the floor follows the same rule as a non-full ceiling: local y
                // is margin / furnitureScale / exceptNum, and the stored floor margin is margin /
                // furnitureScale.
                _3dObj.transform.localPosition = new Vector3(_3dObj.transform.localPosition.x,
                    (float)paramsData.margin /ShareMethods.furnitureScale / ShareMethods.exceptNum,
                    _3dObj.transform.localPosition.z);

                dingDinInfoDto.setProMarginFloor(paramsData.margin / ShareMethods.furnitureScale);
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeCeilingLightScale end ", false);
            }
        }
    }

    //吸顶灯微调位置
    public void ChangCeilingLightFineTuning(string tuningType, GameObject _3dGObj)
    {
        if (_3dGObj == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangCeilingLightFineTuning start tuningType=" + tuningType, false);
        GameObject currentChooseLight = CHouse3D_Drag.getXNT(_3dGObj);
        if (currentChooseLight == null)
        {
            return;
        }
        FurnitureInfo3D info = currentChooseLight.GetComponent<FurnitureInfo3D>();
        if (info == null)
        {
            return;
        }
        RoomProductDto dingDinInfoDto = info.GetMyProductDto();
        if (dingDinInfoDto == null)
        {
            return;
        }

        //区分是否是创建吊顶，雨支持撤销的操作
        CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeFurniture, null, null, dingDinInfoDto);

        // Each call nudges the light 0.05 local units: up and down change z, and left and right
        // change x. Any other tuningType leaves the position unchanged but still pushes an undo
        // entry and rewrites coordinate.
        float v = 0.05f;
        Vector3 v3 = _3dGObj.transform.localPosition;
        if (tuningType == "up")
        {
            _3dGObj.transform.localPosition = new Vector3(v3.x, v3.y, v3.z + v);
        }
        else if (tuningType == "down")
        {
            _3dGObj.transform.localPosition = new Vector3(v3.x, v3.y, v3.z - v);
        }
        else if (tuningType == "left")
        {
            _3dGObj.transform.localPosition = new Vector3(v3.x - v, v3.y, v3.z);
        }
        else if (tuningType == "right")
        {
            _3dGObj.transform.localPosition = new Vector3(v3.x + v, v3.y, v3.z);
        }
        // coordinate is local X and Z multiplied by exceptNum, the same form
        // ChangeProductModelAndMakeUp divides back to place a replacement model. Example: x moving
        // from 1.00 to 1.05 stores 1.05 × exceptNum.
        dingDinInfoDto.coordinate = (_3dGObj.transform.localPosition.x * ShareMethods.exceptNum).ToString() + "_" + (_3dGObj.transform.localPosition.z * ShareMethods.exceptNum).ToString();
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangCeilingLightFineTuning end", false);
    }

    //吸顶灯修改亮度范围
    public void ChangeCeilingLightBright(float bright, GameObject currentChooseProduct)
    {
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage ("ChangeCeilingLightBright start bright=" + bright.ToString(), false);

        GameObject currentChooseLight = CHouse3D_Drag.getXNT(currentChooseProduct);
        FurnitureInfo3D info = currentChooseLight.GetComponent<FurnitureInfo3D>();
        Light light = currentChooseLight.GetComponent<Light>();

        if (light != null)
        {
            // This uses the same ×10 mapping as the range method: a brightness of 0.3 gives
            // intensity 3, and lightness stores 0.3.
            light.intensity = bright * 10;
        }

        info.GetMyProductDto().lightness = bright;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeCeilingLightBright end", false);
    }

    //修改吸顶灯类型
    public void ChangeCeilingLightType(string changType, GameObject currentChooseProduct)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeCeilingLightType start changType=" + changType, false);
        GameObject currentChooseLight = CHouse3D_Drag.getXNT(currentChooseProduct);
        FurnitureInfo3D info = currentChooseLight.GetComponent<FurnitureInfo3D>();
        Light light = currentChooseLight.GetComponent<Light>();

        if (light == null)
        {
            return;
        }
        // Each recognised preset sets a fixed intensity and range. An unrecognised changType keeps
        // the light's current values, which are still written back to the dto and used for the
        // colour below.
        if (changType == "LengLight_DJ")
        {
            //冷光
            light.intensity = 1;
            light.range = 10;
        }
        else if (changType == "NuanLight_DJ")
        {
            //暖光
            light.intensity = 5;
            light.range = 10;
        }
        else if (changType == "ZiranLight_DJ")
        {
            //自然光
            light.intensity = 2.5f;
            light.range = 5;
        }
        RoomProductDto dingDinInfoDto = info.GetMyProductDto();
        // Dividing by 10 reverses the ×10 used by the range and brightness methods. For example,
        // intensity 5 and range 10 store lightness 0.5 and lightRange 1.
        dingDinInfoDto.lightRange = light.range / 10;
        dingDinInfoDto.lightness = light.intensity / 10;


        // Every child of the light's parent gets a grey with equal channels whose level rises
        // linearly with intensity. Renderer.material gives each child its own material instance,
        // so the colour does not spread to other objects sharing the asset.
        Transform lightPart = currentChooseLight.transform.parent;
        for (int i = 0; i < lightPart.childCount; i++)
        {
            lightPart.GetChild(i).GetComponent<Renderer>().material.color =
                new Color(fMainColor + (light.intensity * fManColorXishu),
                          fMainColor + (light.intensity * fManColorXishu),
                          fMainColor + (light.intensity * fManColorXishu),
                          1);
        }
        
        //重新生成显示模式
        CHouse3D.cHouse3D.TwoClickXiDingDeng(dingDinInfoDto);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeCeilingLightType end", false);
    }

    /// <summary>
    /// Resizes a flat sculpture. Width scales X against originalSize[0] and height scales Y against
    /// originalSize[2], while Z scale stays fixed at 1. realSize keeps the original depth from
    /// originalSize[1]. Example: a width of 120 on an original width of 60 gives an X scale of 2.
    /// </summary>
    public void ModificationSculptureWidthAndLength(Params paramsData, GameObject _3dObj)
    {
        if (_3dObj == null || paramsData == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSculptureWidthAndLength start", false);
        GameObject dingDingGo = CHouse3D_Drag.getXNT(_3dObj);
        if (dingDingGo != null)
        {
            FurnitureInfo3D dingDinInfo = dingDingGo.GetComponent<FurnitureInfo3D>();
            if (dingDinInfo != null && dingDinInfo.GetMyProductDto() != null)
            {
                RoomProductDto dingDinInfoDto = dingDinInfo.GetMyProductDto();

                //区分是否是创建吊顶，雨支持撤销的操作
                CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeFurniture, null, null, dingDinInfoDto);

                string[] sizeOr = dingDinInfoDto.originalSize.Split('_');
                _3dObj.transform.localScale = new Vector3((float)paramsData.width / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizeOr[0]),
                  (float)paramsData.height / DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(sizeOr[2]),1);
                dingDinInfoDto.realSize = paramsData.width.ToString() + "_" + sizeOr[1] + "_" + paramsData.height.ToString();
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationSculptureWidthAndLength end", false);
    }
}
