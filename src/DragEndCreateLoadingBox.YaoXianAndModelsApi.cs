/*
 Descrption  : 拖拽创建3D模型
 Created on  : 2018/08/24
*/
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using UnityEngine.UI;
using Newtonsoft.Json.Linq;

/// <summary>
/// 拖拽产品中心方法,创建3D模型
/// </summary>
public partial class DragEndCreateLoadingBox : MonoBehaviour
{
    /// <summary>
    /// 创建腰线加载框整面墙的
    /// </summary>
    /// <param name="proDto">腰线产品数据</param>
    /// <param name="curHitObj">当前拖拽到点击附件</param>
    /// <param name="curHitPoint">当前拖拽释放的坐标</param>
    static void CreateYaoXianLoadingBoxAllOrSingle(Products proDto, GameObject curHitObj, Vector3 curHitPoint, string proID)
    {
        //判断当前产品数据是否在本地存在
        if (CheckProDataIsCreate(proDto))  //腰线(墙体/柱子都执行)
        {
            // When CheckProDataIsCreate reports the product data as present,
            // CreateYaoxianAllOrSingle does the whole creation and the model API round trip below
            // never starts. The return keeps the column and wall paths from creating a second set.
            DownloadAndCreateAssect.downloadAndCreateAssect.CreateYaoxianAllOrSingle(proDto, true, curHitObj, curHitPoint);
            return;
        }

        // The hit counts as a column only when its parent's name contains "zhuzi_M". A null hit
        // object or one with no parent takes the wall path.
        bool isCreateYaoXianOnZhuZi = false;
        if (curHitObj != null && curHitObj.transform.parent != null
            && curHitObj.transform.parent.name.Contains("zhuzi_M"))
        {
            isCreateYaoXianOnZhuZi = true;
        }

        //搜索H5产品返回的模型数据(腰线模型数据) 通过API网关调取云API: GetProductDetails
        //产品GUID,用于处理多线程引起的贴图打包问题
        string GUIDStr = Guid.NewGuid().ToString();
        if (isCreateYaoXianOnZhuZi)
        {
            // A column accepts a waist line only if all four children Furniture01 to Furniture04
            // are found under the hit object's parent. The first missing one ends the check.
            bool isHas4 = true;
            for (int i = 0; i < 4; i++)
            {
                // For i = 0..3 the name built is "Furniture0" + (i + 1), so "Furniture01" through
                // "Furniture04".
                if (ShareMethods.GetSubGameObjectBySubName(curHitObj.transform.parent.gameObject, "Furniture0" + (i + 1).ToString()) == null)
                {
                    isHas4 = false;
                    break;
                }
            }
            if (!isHas4)
            {
                // HXProID stays empty when the column has no grandparent or no product record
                // matches the grandparent's name. The toast then shows empty parentheses.
                string HXProID = "";
                if (curHitObj.transform.parent.parent != null)
                {
                    RoomProductDto curRoomProductDto = ShareMethods.GetProductDataByGUID(curHitObj.transform.parent.parent.name);
                    if (curRoomProductDto != null)
                        HXProID = curRoomProductDto.productID;
                }
                // A rejected column only shows this toast. Nothing is created and no model API
                // call is made.
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("当前柱子(" + HXProID + ")不支持添加腰线.", (int)Common3DNewAlertType.show3DAlertToast);
                return;
            }
            ShareMethods.shareMethods.AddLogStrMessage("isCreateYaoXianOnZhuZi true", false);
            // GUIDStr is used as the group GUID for the created pieces. The API call inside uses a
            // fixed tag string rather than this GUID.
            CreateYaoXianLoadingBox_ZhuZi(proDto, curHitObj, curHitPoint, GUIDStr);
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("CreateYaoxianAllOrSingle", false);
            CreateYaoXianLoadingBox_Wall(proDto, curHitObj, curHitPoint, GUIDStr);
        }
    }

    /// <summary>
    /// CreateYaoXianDataToZhuZi creates the column pieces and returns their names. The names ride
    /// along in the API user info so that GetModelsEndCreateYaoXian can find the objects again
    /// after the model data arrives.
    /// </summary>
    static void CreateYaoXianLoadingBox_ZhuZi(Products proDto, GameObject curHitObj, Vector3 curHitPoint, string groupGUID)
    {
        List<string> createdGObjNames = DownloadAndCreateAssect.downloadAndCreateAssect.CreateYaoXianDataToZhuZi(proDto, true, curHitObj, curHitPoint, groupGUID);

        // "YaoXian_ZhuZi" is only a tag stored as GUIDStr. Dispatch in the callbacks goes by the
        // product's proSort, not by this string.
        CallGetProductModelsApi("YaoXian_ZhuZi", proDto.ID, WallPaperDragEndType.Wall, createdGObjNames);
    }

    /// <summary>
    /// The wall path works in one of two modes, chosen by DragProductToU3D's lastoverList. An empty
    /// list means one waist line on the object under the cursor. A non-empty list means one waist
    /// line per listed object.
    /// </summary>
    static void CreateYaoXianLoadingBox_Wall(Products proDto, GameObject curHitObj, Vector3 curHitPoint, string groupGUID)
    {
        List<string> createdGObjNames = new List<string>();
        if (DragProductToU3D.dragProductToU3D.lastoverList.Count == 0)
        {
            if (curHitObj != null && curHitObj.transform.parent != null)
            {
                // The undo entry is recorded before creation, with the wall looked up by the hit
                // object's parent name. If no wall record matches, no undo entry is made, but
                // creation still runs.
                RoomWallDto curWallDto = ShareMethods.GetWallDataByGUID(curHitObj.transform.parent.name);
                if (curWallDto != null)
                    CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddYaoXian, curWallDto, (RoomProductDto)null, null);
            }

            // A null result adds no name. The list sent with the API call can therefore be empty,
            // and the callback then does nothing.
            GameObject curYaoXian = DownloadAndCreateAssect.downloadAndCreateAssect.CreateYaoXianData(proDto, true, curHitObj, curHitPoint, groupGUID);
            if (curYaoXian != null)
            {
                createdGObjNames.Add(curYaoXian.name);
            }
        }
        else
        {
            // Holds JSON snapshots of each wall, taken just before that item's waist line is
            // created. All of them go into one batch undo entry.
            List<string> AddYaoXianPreDataList = new List<string>();

            // Collects wall GUIDs so each wall is snapshotted once. For example, two meshes under
            // the same wall parent give one snapshot.
            List<string> tempCurWallGUID = new List<string>();
            foreach (var item in DragProductToU3D.dragProductToU3D.lastoverList)
            {
                // Ceiling meshes (names containing "panding" in any case) and the top and bottom
                // wall meshes are skipped completely: no snapshot and no waist line.
                if (item == null || item.name.ToLower().Contains("panding") || item.name == "WallMesh__Top" || item.name == "WallMesh__Bottom")
                {
                    continue;
                }
                if (item != null && item.transform.parent != null)
                {
                    RoomWallDto curWallDto = ShareMethods.GetWallDataByGUID(item.transform.parent.name);
                    if (curWallDto != null)
                    {
                        if (!tempCurWallGUID.Contains(curWallDto.gUID))
                        {
                            tempCurWallGUID.Add(curWallDto.gUID);
                            AddYaoXianPreDataList.Add(JsonConvert.SerializeObject(curWallDto));
                        }
                    }
                }

                // Creation runs for every remaining item, even when no wall record was found. Only
                // the undo snapshot depends on the record.
                GameObject curYaoXian = DownloadAndCreateAssect.downloadAndCreateAssect.CreateYaoXianData(proDto, true, item, curHitPoint, groupGUID);
                if (curYaoXian != null)
                {
                    createdGObjNames.Add(curYaoXian.name);
                }
            }
            // Clearing the list means the next drop starts in single mode unless the list is
            // filled again.
            DragProductToU3D.dragProductToU3D.lastoverList.Clear();
            // The batch undo entry passes no single wall, only the snapshot list. Unlike single
            // mode, it is recorded after creation.
            CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddYaoXian, null, null, AddYaoXianPreDataList);
        }

        CallGetProductModelsApi("YaoXian_Wall", proDto.ID, WallPaperDragEndType.Wall, createdGObjNames);
    }

    //创建完腰线后的回调
    static void GetModelsEndCreateYaoXian(string guid, Products proDto, List<string> createdGObjNames, bool isError)
    {
        // The method does nothing on an error or when no object names were carried through.
        if (!isError && createdGObjNames != null && createdGObjNames.Count > 0)
        {
            foreach (var item in createdGObjNames)
            {
                // Objects are looked up by name under GlobalObject.yaoXianParent. An object is
                // skipped if it is missing, has no FurnitureInfo3D, or has no yaoXianDto.
                GameObject curYaoXian = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, item);
                if (curYaoXian != null && curYaoXian.GetComponent<FurnitureInfo3D>() != null
                    && curYaoXian.GetComponent<FurnitureInfo3D>().yaoXianDto != null)
                {
                    FurnitureInfo3D curFurInfo3D = curYaoXian.GetComponent<FurnitureInfo3D>();

                    if (curFurInfo3D.yaoXianDto.YaoXianTex != null)
                    {
                        // The texture's product ID and URL are overwritten from the product
                        // (FloorTexturedownloadURL) before any texture lookup. So the URL checked
                        // below is always the product's.
                        curFurInfo3D.yaoXianDto.YaoXianTex.ProductID = proDto.ID;
                        curFurInfo3D.yaoXianDto.YaoXianTex.ProductTexURL = proDto.FloorTexturedownloadURL;
                    }
                    // An empty texture URL means no texture work for this object.
                    if (curFurInfo3D.yaoXianDto.YaoXianTex != null && !string.IsNullOrEmpty(curFurInfo3D.yaoXianDto.YaoXianTex.ProductTexURL))
                    {
                        // downLoadWallTextureGObjs is keyed by URL. A known URL just gets this
                        // object registered. If the texture is also already in textureAssetDic,
                        // the callback is applied right away with the cached asset. If it is not
                        // yet cached, only the registration happens and no new download starts.
                        if (DownloadAndCreateAssect.downloadAndCreateAssect.downLoadWallTextureGObjs.ContainsKey(curFurInfo3D.yaoXianDto.YaoXianTex.ProductTexURL))
                        {
                            DownloadAndCreateAssect.downloadAndCreateAssect.addDownloadWallTextureGobj(curFurInfo3D.yaoXianDto.YaoXianTex.ProductTexURL, curYaoXian);
                            if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(curFurInfo3D.yaoXianDto.YaoXianTex.ProductTexURL))
                            {
                                DownloadAndCreateAssect.downloadAndCreateAssect.DownLoadWallTextureCallBacks(ShareMethods.shareMethods.textureAssetDic[curFurInfo3D.yaoXianDto.YaoXianTex.ProductTexURL], curYaoXian, proDto, curFurInfo3D.yaoXianDto.YaoXianTex.ProductTexURL);
                            }
                        }
                        else
                        {
                            // For a URL not seen before, the object is registered first and then
                            // one download starts with DownLoadWallTextureCallBacks as the
                            // callback. The small and normal texture slots and all sizes are
                            // passed as null or 0.
                            DownloadAndCreateAssect.downloadAndCreateAssect.addDownloadWallTextureGobj(curFurInfo3D.yaoXianDto.YaoXianTex.ProductTexURL, curYaoXian);
                            DownloadManage.downloadManage.downloadTestureAsset2(curFurInfo3D.yaoXianDto.YaoXianTex.ProductTexURL, 0, null, 0, null, 0, DownloadAndCreateAssect.downloadAndCreateAssect.DownLoadWallTextureCallBacks, curYaoXian, proDto, 0);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 创建柜子腻子产品加载框整面墙的
    /// </summary>
    /// <param name="proDto">柜子腻子产品数据</param>
    /// <param name="curHitObj">当前拖拽到点击附件</param>
    /// <param name="curHitPoint">当前拖拽释放的坐标</param>
    /// <param name="proID"></param>
    static void CreateGuiZaoNiChanPinLoadingBoxAllOrSingle(Products proDto, GameObject curHitObj, Vector3 curHitPoint, string proID)
    {
        // The existence check happens before creation and is handed to the creation helper, so the
        // helper knows whether local data can be used.
        bool proIsExit = CheckProDataIsCreate(proDto);
        // Returns the room product records placed across the wall. Their GUIDs, not object names,
        // are what the callback later receives.
        List<RoomProductDto> roomProductDtos = DownloadAndCreateAssect.downloadAndCreateAssect.CreateProductGZNDataWithAllWall(proDto, true, curHitObj, curHitPoint, proIsExit);

        // The model API is called only when the product data is not present. Otherwise the helper
        // finishes on its own.
        if (!proIsExit)
        {
            // Removes duplicate GUIDs. When roomProductDtos is null or empty, an empty list is
            // sent, and the callback then takes its no-names branch.
            List<string> GUIDList = new List<string>();
            if (roomProductDtos != null && roomProductDtos.Count > 0)
            {
                foreach (var item in roomProductDtos)
                {
                    if (!GUIDList.Contains(item.gUID))
                    {
                        GUIDList.Add(item.gUID);
                    }
                }
            }

            CallGetProductModelsApi("GuiZaoNiChanPin", proDto.ID, WallPaperDragEndType.Wall, GUIDList);
        }
    }

    //创建完柜子腻子后的回调
    static void GetModelsEndCreateGuiZaoNiChanPin(string guid, Products proDto, List<string> createdGObjNames, bool isError)
    {
        // On success, each GUID is resolved with GetProductDataByGUID. Records that are not found
        // are skipped.
        if (!isError)
        {
            if (createdGObjNames != null && createdGObjNames.Count > 0)
            {
                foreach (var item in createdGObjNames)
                {
                    RoomProductDto curGZNPro = ShareMethods.GetProductDataByGUID(item);
                    if (curGZNPro != null)
                    {
                        // originalSize is built as "Length_Weight_Height" from the first model.
                        // For example, 1200, 20 and 2400 give "1200_20_2400".
                        curGZNPro.originalSize = proDto.ModelList[0].Length.ToString() + "_" +
                            proDto.ModelList[0].Weight.ToString() + "_" +
                            proDto.ModelList[0].Height.ToString();
                        if (proDto.ModelList[0].ID != null)
                            curGZNPro.ModelID = proDto.ModelList[0].ID;
                        if (proDto.ModelList[0].ModelMakeUPList[0].ID != null)
                            curGZNPro.MakeupID = proDto.ModelList[0].ModelMakeUPList[0].ID;
                    }
                }
                // One asset download covers the whole group, keyed by the first GUID, with
                // downloadAssetEnd as its completion callback.
                DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, DownloadAndCreateAssect.downloadAndCreateAssect.downloadAssetEnd, null, createdGObjNames[0]);
            }
            else
            {
                // With no GUIDs there is nothing to download. downloadAssetEnd is called with no
                // GUID to close out the load.
                DownloadAndCreateAssect.downloadAndCreateAssect.downloadAssetEnd(proDto, null, true);
            }
        }
        else
        {
            // On error, loading is ended for the first GUID if there is one, otherwise without a
            // GUID.
            if (createdGObjNames != null && createdGObjNames.Count > 0)
                DownloadAndCreateAssect.downloadAndCreateAssect.downloadAssetEnd(proDto, null, true, createdGObjNames[0]);
            else
                DownloadAndCreateAssect.downloadAndCreateAssect.downloadAssetEnd(proDto, null, true);
        }
    }

    #region 编辑造型顶
    /// <summary>
    /// In the edit view, EditSculptureFurredCeiling creates the piece and returns a GUID string.
    /// That string becomes GUIDStr so the callback can find the loading box in _3DLoadingBoxDic.
    /// The drag type and name list keep their defaults, None and null.
    /// </summary>
    static void CreateGuiZaoNiShangPinAndCaiZhi_EditSculptureFurredCeiling(Products proDto, GameObject curHitObj, Vector3 curHitPoint, string proID)
    {
        bool proIsExit = CheckProDataIsCreate(proDto);

        string GUIDStr = EditSculptureFurredCeiling.Instance.CreateGuiZaoNiShangPinAndCaiZhi(proDto, curHitObj, curHitPoint);
        if (!proIsExit)
        {
            CallGetProductModelsApi(GUIDStr, proDto.ID);
        }
    }

    //创建完柜子腻子后的回调
    static void GetModelsEndCreateGuiZaoNiShangPinAndCaiZhi_EditSculptureFurredCeiling(string guid, Products proDto, bool isError)
    {
        // Continuing requires a non-empty guid, no error, and a loading box registered under that
        // guid. Any other case ends loading at once through the else branch.
        if (!string.IsNullOrEmpty(guid) && !isError && DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.ContainsKey(guid))
        {
            GameObject curGO = DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic[guid];
            bool isAllowContinue = true;
            RoomProductSubTexture curGZN = null;
            // The sub-texture record is found by the guid containing both its roomProductGUID and
            // its subName. The first match wins.
            foreach (var item in ShareMethods.currentProgramData.roomProSubTexs)
            {
                if (guid.Contains(item.roomProductGUID) && guid.Contains(item.subName))
                {
                    curGZN = item;
                    break;
                }
            }

            if (curGZN != null)
            {
                ProductModelTextures tryGetModelMakeUPTmp = null;

                if (proDto.ModelList.Count > 0)
                {
                    ProductModels tryGetModelTmp = proDto.ModelList[0];
                    // Only a first model whose length, weight and height are all 0 or less is
                    // handled as a texture product. Otherwise no makeup is picked and loading ends
                    // through isAllowContinue.
                    if (tryGetModelTmp.Length <= 0 && tryGetModelTmp.Weight <= 0 && tryGetModelTmp.Height <= 0)
                    {
                        if (tryGetModelTmp.ModelMakeUPList[0].ID != null)
                        {
                            tryGetModelMakeUPTmp = tryGetModelTmp.ModelMakeUPList[0];

                            // realSize and originalSize both become "Width_Height" of the first
                            // makeup. For example, 600 by 300 gives "600_300".
                            curGZN.realSize = tryGetModelMakeUPTmp.Width.ToString() + "_" +
                        tryGetModelMakeUPTmp.Height.ToString();
                            curGZN.originalSize = tryGetModelMakeUPTmp.Width.ToString() + "_" +
                                tryGetModelMakeUPTmp.Height.ToString();
                            if (tryGetModelTmp.ID != null)
                                curGZN.ModelID = tryGetModelTmp.ID;
                            if (tryGetModelMakeUPTmp.ID != null)
                                curGZN.MakeupID = tryGetModelMakeUPTmp.ID;
                        }
                    }
                }
                //4.下载贴图资源
                if (tryGetModelMakeUPTmp != null)
                {
                    // Clearing the flag hands completion to
                    // DownLoadGuiZaoNiShangPinAndCaiZhiCallBacks, so downloadAssetEnd is not
                    // called here.
                    isAllowContinue = false;
                    // Requests the full, small and normal textures with their sizes. The loading
                    // box's parent object is the target passed to the callback.
                    DownloadManage.downloadManage.downloadTestureAsset2(tryGetModelMakeUPTmp.ImageU3DUrl, tryGetModelMakeUPTmp.ImageU3DFileResourceSize,
                      tryGetModelMakeUPTmp.smallImageU3DUrl, tryGetModelMakeUPTmp.smallImageU3DUrlResourceSize,
                      tryGetModelMakeUPTmp.NormalU3DUrl, tryGetModelMakeUPTmp.NormalU3DFileSizeByte,
                      EditSculptureFurredCeiling.Instance.DownLoadGuiZaoNiShangPinAndCaiZhiCallBacks, curGO.transform.parent.gameObject, proDto, 0);
                }
            }
            // Reached when no sub-texture record matched, the model has a size, or the first
            // makeup has no ID. Each of these ends loading for this guid.
            if (isAllowContinue)
            {
                DownloadAndCreateAssect.downloadAndCreateAssect.downloadAssetEnd(proDto, null, true, guid);
            }
        }
        else
        {
            DownloadAndCreateAssect.downloadAndCreateAssect.downloadAssetEnd(proDto, null, true, guid);
        }
    }

    /// <summary>
    /// Same flow as the ShangPin/CaiZhi variant above, but creation goes through
    /// CreateGuiZaoNiSuCai.
    /// </summary>
    static void CreateGuiZaoNiSuCai_EditSculptureFurredCeiling(Products proDto, GameObject curHitObj, Vector3 curHitPoint, string proID)
    {
        bool proIsExit = CheckProDataIsCreate(proDto);

        string GUIDStr = EditSculptureFurredCeiling.Instance.CreateGuiZaoNiSuCai(proDto, curHitObj, curHitPoint);
        if (!proIsExit)
        {
            CallGetProductModelsApi(GUIDStr, proDto.ID);
        }
    }

    //创建完柜子腻子后的回调
    static void GetModelsEndCreateGuiZaoNiSuCai_EditSculptureFurredCeiling(string guid, Products proDto, bool isError)
    {
        // Same preconditions as the other edit-view callback. Failures fall through to
        // downloadAssetEnd with the guid.
        if (!string.IsNullOrEmpty(guid) && !isError && DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.ContainsKey(guid))
        {
            GameObject curGO = DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic[guid];
            bool isAllowContinue = true;
            RoomProductSubTexture curGZN = null;
            foreach (var item in ShareMethods.currentProgramData.roomProSubTexs)
            {
                if (guid.Contains(item.roomProductGUID) && guid.Contains(item.subName))
                {
                    curGZN = item;
                    break;
                }
            }

            if (curGZN != null)
            {
                ProductModelTextures tryGetModelMakeUPTmp = null;

                if (proDto.ModelList.Count > 0)
                {
                    ProductModels tryGetModelTmp = proDto.ModelList[0];
                    // For a zero-sized model, the first makeup whose ImageTextureUrl contains
                    // "ping" in any case is chosen. If none matches, nothing is filled and loading
                    // ends.
                    if (tryGetModelTmp.Length <= 0 && tryGetModelTmp.Weight <= 0 && tryGetModelTmp.Height <= 0)
                    {
                        foreach (var item in tryGetModelTmp.ModelMakeUPList)
                        {
                            if (item.ImageTextureUrl.ToLower().Contains("ping"))
                            {
                                tryGetModelMakeUPTmp = item;
                                if (tryGetModelTmp.ID != null)
                                    curGZN.ModelID = tryGetModelTmp.ID;
                                if (tryGetModelMakeUPTmp.ID != null)
                                    curGZN.MakeupID = tryGetModelMakeUPTmp.ID;

                                // The pattern image URL comes from the makeup's WrapperUrl, not
                                // from ImageTextureUrl.
                                curGZN.GuiZaoNiTuAnImageURL = item.WrapperUrl;
                                // The shorter side stays at 1000 and the longer side is scaled by
                                // the aspect ratio. For example, width 2000 and height 1000 give a
                                // ratio of 2, so realSize is "2000_1000_0".
                                float tmpRealW = 1000;
                                float tmpRealH = 1000;
                                // Equal sides go to the else branch with a ratio of 1, so both
                                // stay 1000 and both tilings are 1.
                                if (tryGetModelMakeUPTmp.Width > tryGetModelMakeUPTmp.Height)
                                {
                                    double tmpWH = (double)(tryGetModelMakeUPTmp.Width / tryGetModelMakeUPTmp.Height);
                                    tmpRealW = tmpRealW * (float)tmpWH;
                                }
                                else
                                {
                                    double tmpHW = (double)(tryGetModelMakeUPTmp.Height / tryGetModelMakeUPTmp.Width);
                                    tmpRealH = tmpRealH * (float)tmpHW;
                                }
                                curGZN.realSize = tmpRealW.ToString() + "_" +
                                    tmpRealH.ToString() + "_0";
                                // Tiling is 1000 divided by the real size. In the 2000 by 1000
                                // example, TexTilingX is 0.5 and TexTilingY is 1, so the longer
                                // side repeats less.
                                float tmpTilingX = 1000 / tmpRealW;
                                float tmpTilingY = 1000 / tmpRealH;
                                curGZN.TexTilingX = tmpTilingX;
                                curGZN.TexTilingY = tmpTilingY;

                                break;
                            }
                        }
                    }
                }
                //4.下载贴图资源
                if (tryGetModelMakeUPTmp != null)
                {
                    // Completion is left to myDownloadGuiZaoNiSuCaiCallBack, so downloadAssetEnd
                    // is skipped below.
                    isAllowContinue = false;
                    // The record is kept in roomProSubTexs before the download, and the download
                    // callback also receives it.
                    if (!ShareMethods.currentProgramData.roomProSubTexs.Contains(curGZN))
                        ShareMethods.currentProgramData.roomProSubTexs.Add(curGZN);
                    //可通过输入贴图，形状，大小去区分贴图
                    DownloadManage.downloadManage.DownloadGuiZaoNiSuCai(proDto, null,
                        EditSculptureFurredCeiling.Instance.myDownloadGuiZaoNiSuCaiCallBack, curGO.transform.parent.gameObject, curGZN);
                }
            }
            // Reached when no record matched or no makeup qualified. Loading then ends for this
            // guid.
            if (isAllowContinue)
            {
                DownloadAndCreateAssect.downloadAndCreateAssect.downloadAssetEnd(proDto, null, true, guid);
            }
        }
        else
        {
            DownloadAndCreateAssect.downloadAndCreateAssect.downloadAssetEnd(proDto, null, true, guid);
        }
    }
    #endregion


    #region 调取模型API网关
    /// <summary>
    /// 调用2/3D要求获取模型的API网关
    /// </summary>
    private static void CallGetProductModelsApi(string guidStr, string proIDStr, WallPaperDragEndType wallPaperDragEndType = WallPaperDragEndType.None, List<string> createdGObjNames = null)
    {
        // The call context is packed into CallModelAPIUserInfo and sent as JSON. The service hands
        // it back to whichever callback fires, which is how that callback learns the tag or GUID,
        // the product ID, the drag type and the created names.
        CallModelAPIUserInfo userInfo = new CallModelAPIUserInfo();
        userInfo.GUIDStr = guidStr;
        userInfo.proIDStr = proIDStr;
        userInfo.wallPaperDragEndType = wallPaperDragEndType;
        // With no list, createdGObjNames stays null and is serialized as null.
        if (createdGObjNames != null)
            userInfo.createdGObjNames = createdGObjNames;
        // Json.NET serializes public fields as well as properties, so the createdGObjNames field
        // survives the round trip along with the three properties.
        string userInfoStr = JsonConvert.SerializeObject(userInfo);
        userInfo = null;

        // Only one product is requested per call. The success callback also reads only the first
        // product returned.
        List<string> proIDStrs = new List<string>();
        proIDStrs.Add(proIDStr);
        // Either callback may run, and both rebuild the context from userInfoStr.
        UnityToService.unityToService.personGetProductModelsService(proIDStrs, ZFTools.GetCustomerID(),
            GetProductModelsSuccessCallback, GetProductModelsFailCallback, userInfoStr);
    }

    /// <summary>
    /// 创建为墙/地面等顶纸的回调
    /// </summary>
    private static void GetProductModelsSuccessCallback(string str, string userInfoStr = "")
    {
        // The context is rebuilt from the JSON that CallGetProductModelsApi sent.
        CallModelAPIUserInfo userInfo = JsonConvert.DeserializeObject<CallModelAPIUserInfo>(userInfoStr);
        bool isError = false;
        GetProductDetailsResponseData responseData = JsonConvert.DeserializeObject<GetProductDetailsResponseData>(str);
        // An unsuccessful response sets isError, shows a C4002 toast and logs the raw response.
        // Dispatch below still runs so the loading state is closed.
        if (responseData.IsOperationSuccess)
        {
            List<ServiceResponseProductModelData> models = null;
            // Only the first returned product's models are used.
            if (responseData.Result.Products != null && responseData.Result.Products.Count > 0)
            {
                models = responseData.Result.Products[0].Models;
            }

            // Received models are written to the local database under the returned product's ID.
            // The product-specific callbacks rely on this data.
            if (models != null)
            {
                //操作数据库更新产品模型数据
                PCDatabase.pcDatabase.insertProductModelByModelsData(models, responseData.Result.Products[0].ID);
            }
            else
            {
                // A successful response with no models is still treated as an error (C4003). The
                // raw response is logged along with the message.
                isError = true;
                string msg = "C4003: 2维里该产品数据返回的模型数组为空";
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS(msg, (int)Common3DNewAlertType.show3DAlertToast);
                sendLogToServer("GetProductModels2DSuccessCallback", msg + str);
            }

            //新的引导  关闭OK点击 打开Congratulation
            if (MobileGuid.IsMobileGuid && MobileGuid.mobileguid.OK.activeSelf)
            {
                // On a successful response with the mobile guide active and its OK panel shown,
                // the guide moves on to the Congratulation panel and ends. This happens even when
                // no models were returned.
                MobileGuid.mobileguid.OK.SetActive(false);
                MobileGuid.mobileguid.Congratulation.SetActive(true);
                CUserInterface.fnEndFitmentGuide();
            }
        }
        else
        {
            isError = true;
            string msg = "C4002: 产品模型API数据返回错误";
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(msg, (int)Common3DNewAlertType.show3DAlertToast);
            sendLogToServer("GetProductModels2DSuccessCallback", msg + str);
        }

        //2.获取刚刚加载成功的出入刷产品数据
        Products proDto = CSencesController.Instance.fnGetProducts(userInfo.proIDStr);
        // Dispatch always runs and passes isError, so each handler can finish or abort its loading
        // box. In the edit view, SuCai products go to the SuCai handler and every other sort goes
        // to the ShangPin/CaiZhi handler.
        if (EditSculptureFurredCeiling.Instance.GetCurIsEditView())
        {
            switch (proDto.proSort)
            {
                case ProduceSortList.defaultGuiZaoNiChanPin:
                    //5.柜子腻子
                    GetModelsEndCreateGuiZaoNiShangPinAndCaiZhi_EditSculptureFurredCeiling(userInfo.GUIDStr, proDto, isError);
                    break;
                case ProduceSortList.defaultGuiZaoNiSuCai:
                    GetModelsEndCreateGuiZaoNiSuCai_EditSculptureFurredCeiling(userInfo.GUIDStr, proDto, isError);
                    break;
                case ProduceSortList.defaultGuiZaoNiCaiZhi:
                    GetModelsEndCreateGuiZaoNiShangPinAndCaiZhi_EditSculptureFurredCeiling(userInfo.GUIDStr, proDto, isError);
                    break;
                default:
                    GetModelsEndCreateGuiZaoNiShangPinAndCaiZhi_EditSculptureFurredCeiling(userInfo.GUIDStr, proDto, isError);
                    break;
            }
        }
        else
        {
            // Outside the edit view, products are routed by proSort. Sorts not listed fall to
            // GetModelsEndCreateProduct.
            switch (proDto.proSort)
            {
                case ProduceSortList.defaultMenID:
                    GetModelsEndCreateDoor(userInfo.GUIDStr, proDto, isError);
                    break;
                case ProduceSortList.defaultChuangID:
                case ProduceSortList.defaultLuoDiChuangID:
                case ProduceSortList.defultYangTai:
                    GetModelsEndCreateWin(userInfo.GUIDStr, proDto, isError);
                    break;
                case ProduceSortList.defaultWallHole:
                    GetModelsEndCreateHole(userInfo.GUIDStr, proDto, isError);
                    break;
                case ProduceSortList.defaultQiangZhiID:
                case ProduceSortList.defaultZhengQiang:
                case ProduceSortList.defaultQiangZhuanID:
                    // Only the wall-paper and line handlers receive the drag type or the created
                    // names carried in the context.
                    GetModelsEndCreateWallPaper(userInfo.GUIDStr, proDto, userInfo.wallPaperDragEndType, userInfo.createdGObjNames, isError);
                    break;
                case ProduceSortList.defaultTiJiaoXian:
                case ProduceSortList.defaultDingXian:
                    GetModelsEndCreateTiJiaoXianOrDingXian(userInfo.GUIDStr, proDto, userInfo.createdGObjNames, isError);
                    break;
                case ProduceSortList.defaultDiBanID:
                case ProduceSortList.defaultDiZhuanID:
                    GetModelsEndCreateDiBanDiZhuan(userInfo.GUIDStr, proDto, isError);
                    break;
                case ProduceSortList.defaultBedID:
                case ProduceSortList.defaultShiPinID:
                case ProduceSortList.defaultDiTanID:
                case ProduceSortList.defaultSolriRel:
                case ProduceSortList.defaultHuanRaoZhuo:
                case ProduceSortList.defaultHuanRaoYi:
                case ProduceSortList.defaultCommon:
                    GetModelsEndCreateProduct(userInfo.GUIDStr, proDto, isError);
                    break;
                case ProduceSortList.defaultBoDaXian:
                    GetModelsEndCreateBoDaXian(userInfo.GUIDStr, proDto, isError);
                    break;
                case ProduceSortList.defaultYaoXian:
                    GetModelsEndCreateYaoXian(userInfo.GUIDStr, proDto, userInfo.createdGObjNames, isError);
                    break;
                case ProduceSortList.defaultDingQi:
                case ProduceSortList.defaultKouBan:
                    GetModelsEndDingQiOrKouBan(userInfo.GUIDStr, proDto, isError);
                    break;
                case ProduceSortList.defaultGuiZaoNiChanPin:
                    //5.柜子腻子
                    GetModelsEndCreateGuiZaoNiChanPin(userInfo.GUIDStr, proDto, userInfo.createdGObjNames, isError);
                    break;
                case ProduceSortList.defaultGuiZaoNiSuCai:
                    GetModelsEndCreateGuiZaoNiSuCai_EditSculptureFurredCeiling(userInfo.GUIDStr, proDto, isError);
                    break;
                case ProduceSortList.defaultGuiZaoNiCaiZhi:
                    GetModelsEndCreateGuiZaoNiShangPinAndCaiZhi_EditSculptureFurredCeiling(userInfo.GUIDStr, proDto, isError);
                    break;
                // Ceiling boards get no follow-up handling after the model data arrives.
                case ProduceSortList.defaultTianHuaBanID:
                    break;
                default:
                    GetModelsEndCreateProduct(userInfo.GUIDStr, proDto, isError);
                    break;
            }
        }
    }

    /// <summary>
    /// 创建为墙/地面等顶纸失败的回调
    /// </summary>
    private static void GetProductModelsFailCallback(string str, string userInfoStr = "")
    {
        // The failure path shows a C4001 toast and sends the server log inline, the same way
        // sendLogToServer does.
        ShareMethods.shareMethods.AddLogStrMessage("GetProductModelsFailCallback 1", false);

        string msg = "C4001: 产品模型API调取错误";
        CSencesController.Instance.fnNewAlertCommonToast3DToIOS(msg, (int)Common3DNewAlertType.show3DAlertToast);
        SendLogToServerRequest sendLogToServerRequest = SendLogToServerRequest.CreateRequest("GetProductModels2DFailCallback");
        sendLogToServerRequest.Parameters = msg + str;
        UnityToService.unityToService.SendLogToServer(sendLogToServerRequest, SendLogToServerSuccessCallback, SendLogToServerFailCallback);

        //2.设置加载UI为失败
        CallModelAPIUserInfo userInfo = JsonConvert.DeserializeObject<CallModelAPIUserInfo>(userInfoStr);

        ShareMethods.shareMethods.AddLogStrMessage("GetProductModelsFailCallback 2", false);

        // Without the context there is no product to finish, so only the toast and log happen.
        if (userInfo == null)
            return;

        Products proDto = CSencesController.Instance.fnGetProducts(userInfo.proIDStr);

        ShareMethods.shareMethods.AddLogStrMessage("GetProductModelsFailCallback 3", false);

        // Mirrors the success dispatch, but every handler receives isError = true so loading boxes
        // end in their failed state.
        if (EditSculptureFurredCeiling.Instance.GetCurIsEditView())
        {
            switch (proDto.proSort)
            {
                case ProduceSortList.defaultGuiZaoNiChanPin:
                    //5.柜子腻子
                    GetModelsEndCreateGuiZaoNiShangPinAndCaiZhi_EditSculptureFurredCeiling(userInfo.GUIDStr, proDto, true);
                    break;
                case ProduceSortList.defaultGuiZaoNiSuCai:
                    GetModelsEndCreateGuiZaoNiSuCai_EditSculptureFurredCeiling(userInfo.GUIDStr, proDto, true);
                    break;
                case ProduceSortList.defaultGuiZaoNiCaiZhi:
                    GetModelsEndCreateGuiZaoNiShangPinAndCaiZhi_EditSculptureFurredCeiling(userInfo.GUIDStr, proDto, true);
                    break;
                default:
                    GetModelsEndCreateGuiZaoNiShangPinAndCaiZhi_EditSculptureFurredCeiling(userInfo.GUIDStr, proDto, true);
                    break;
            }
        }
        else
        {
            switch (proDto.proSort)
            {
                case ProduceSortList.defaultMenID:
                    GetModelsEndCreateDoor(userInfo.GUIDStr, proDto, true);
                    break;
                case ProduceSortList.defaultChuangID:
                case ProduceSortList.defaultLuoDiChuangID:
                case ProduceSortList.defultYangTai:
                    GetModelsEndCreateWin(userInfo.GUIDStr, proDto, true);
                    break;
                case ProduceSortList.defaultWallHole:
                    GetModelsEndCreateHole(userInfo.GUIDStr, proDto, true);
                    break;
                case ProduceSortList.defaultQiangZhiID:
                case ProduceSortList.defaultZhengQiang:
                case ProduceSortList.defaultQiangZhuanID:
                    // Unlike the success path, the wall-paper handler gets
                    // WallPaperDragEndType.None instead of the stored drag type.
                    GetModelsEndCreateWallPaper(userInfo.GUIDStr, proDto, WallPaperDragEndType.None, userInfo.createdGObjNames, true);
                    break;
                case ProduceSortList.defaultTiJiaoXian:
                case ProduceSortList.defaultDingXian:
                    GetModelsEndCreateTiJiaoXianOrDingXian(userInfo.GUIDStr, proDto, userInfo.createdGObjNames, true);
                    break;
                case ProduceSortList.defaultDiBanID:
                case ProduceSortList.defaultDiZhuanID:
                    GetModelsEndCreateDiBanDiZhuan(userInfo.GUIDStr, proDto, true);
                    break;
                case ProduceSortList.defaultBedID:
                case ProduceSortList.defaultShiPinID:
                case ProduceSortList.defaultDiTanID:
                case ProduceSortList.defaultSolriRel:
                case ProduceSortList.defaultHuanRaoZhuo:
                case ProduceSortList.defaultHuanRaoYi:
                case ProduceSortList.defaultCommon:
                    GetModelsEndCreateProduct(userInfo.GUIDStr, proDto, true);
                    break;
                case ProduceSortList.defaultBoDaXian:
                    GetModelsEndCreateBoDaXian(userInfo.GUIDStr, proDto, true);
                    break;
                //创建完腰线后的回调
                case ProduceSortList.defaultYaoXian:
                    GetModelsEndCreateYaoXian(userInfo.GUIDStr, proDto, userInfo.createdGObjNames, true);
                    break;
                case ProduceSortList.defaultDingQi:
                case ProduceSortList.defaultKouBan:
                    GetModelsEndDingQiOrKouBan(userInfo.GUIDStr, proDto, true);
                    break;
                case ProduceSortList.defaultGuiZaoNiChanPin:
                    //5.柜子腻子
                    GetModelsEndCreateGuiZaoNiChanPin(userInfo.GUIDStr, proDto, userInfo.createdGObjNames, true);
                    break;
                case ProduceSortList.defaultGuiZaoNiSuCai:
                    GetModelsEndCreateGuiZaoNiSuCai_EditSculptureFurredCeiling(userInfo.GUIDStr, proDto, true);
                    break;
                case ProduceSortList.defaultGuiZaoNiCaiZhi:
                    GetModelsEndCreateGuiZaoNiShangPinAndCaiZhi_EditSculptureFurredCeiling(userInfo.GUIDStr, proDto, true);
                    break;
                case ProduceSortList.defaultTianHuaBanID:
                    break;
                default:
                    GetModelsEndCreateProduct(userInfo.GUIDStr, proDto, true);
                    break;
            }

        }
        ShareMethods.shareMethods.AddLogStrMessage("GetProductModelsFailCallback end", false);
    }

    /// <summary>
    /// 上传日志接口
    /// </summary>
    /// <param name="MethodName">方法名</param>
    /// <param name="Parameters">参数</param>
    private static void sendLogToServer(string MethodName, string Parameters)
    {
        // Builds a log request from the method name and parameters. Both result callbacks are
        // empty, so the outcome is ignored.
        SendLogToServerRequest logToServerRequest = SendLogToServerRequest.CreateRequest(MethodName);
        logToServerRequest.Parameters = Parameters;
        UnityToService.unityToService.SendLogToServer(logToServerRequest, SendLogToServerSuccessCallback, SendLogToServerFailCallback);
    }

    /// <summary>
    /// The log upload result is discarded on success and on failure.
    /// </summary>
    private static void SendLogToServerSuccessCallback(string callBackStr, string userInfoStr = "")
    {

    }
    private static void SendLogToServerFailCallback(string callBackStr, string userInfoStr = "")
    {

    }
    #endregion
}
/// <summary>
/// This is the context carried through the model API call. GUIDStr holds either a fixed tag such as
/// "YaoXian_Wall" or a GUID returned by the edit-view creation.
/// </summary>
class CallModelAPIUserInfo
{
    public string GUIDStr { get; set; }
    public string proIDStr { get; set; }
    public WallPaperDragEndType wallPaperDragEndType { get; set; }
    /// <summary>
    /// A public field rather than a property. Json.NET still serializes it, and it stays null
    /// unless a list was passed.
    /// </summary>
    public List<string> createdGObjNames;
}
