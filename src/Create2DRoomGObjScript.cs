/*
 * Draws the 2D plan from the shared program data in ShareMethods.currentProgramData.
 * create2DAllPointAndWall can create point objects and then reloads every wall.
 * create2DAllDoorWinHole makes two passes over WallList. The first pass only gathers the distinct
 * product IDs that live walls reference, and one batch call then resolves them all. The second
 * pass uses the GaiaWall for each wall to create the 2D doors, windows and holes, and it starts
 * the button-image downloads for every product it finds.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

using GaiaDrawingEnginee;
using UnityEngine;
using GaiaDrawingEnginee.Attachment;

/// <summary>
/// Every member is static, so no instance field holds state; both methods read and change only
/// ShareMethods.currentProgramData and the singletons they call.
/// </summary>
public class Create2DRoomGObjScript : MonoBehaviour {

    /// <summary>
    /// With the default isCreatePoint = false, no point objects are made and only the walls are
    /// reloaded.
    /// </summary>
    public static void create2DAllPointAndWall(bool isCreatePoint = false)
    {
        if (isCreatePoint)
        {
            foreach (RoomPointDto _roomPointDto in ShareMethods.currentProgramData.PointList)
            {
                // A DeleteStatus of 1 marks an entry as deleted, and every loop in this class
                // skips such entries; null points are skipped too.
                if (_roomPointDto != null && _roomPointDto.DeleteStatus != 1)
                {
                    // The plan is flat, so z is always 0 and only x and y are cast to float from
                    // the DTO.
                    DrawHouseImage.current.CreatePointGObj(_roomPointDto, new Vector3((float)_roomPointDto.x, (float)_roomPointDto.y, 0)
                        , true
                        );
                }
            }
        }

        // This runs whatever isCreatePoint is, and the whole WallList goes to ReloadAllWall
        // without any filtering here.
        DrawHouseImage.current.ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList
            , false
            );
    }

    //转换门窗洞数据
    public static void create2DAllDoorWinHole()
    {
        // GUIDs of doors, windows and holes already handled in the second pass, shared across all
        // walls and all three lists. A GUID that turns up twice, for example on two walls or as
        // both a door and a window, is created only the first time.
        List<string> doubleFaceAttachments = new List<string>();
        // Distinct product IDs in order of first appearance; each add is guarded by List.Contains,
        // so gathering costs time quadratic in the number of IDs.
        List<string> ProductGUIDs = new List<string>();
        // First pass: gathers IDs for the batch lookup at the end and creates nothing.
        for (int i = 0; i < ShareMethods.currentProgramData.WallList.Count; i++)
        {
            RoomWallDto _wallDto = ShareMethods.currentProgramData.WallList[i];
            if (!_wallDto.IsNullOrDeleted())
            {
                //实际都已经转换好，剩下都是加载产品
                if (_wallDto.WallDoorList != null && _wallDto.WallDoorList.Count > 0)
                {
                    for (int _doorCount = 0; _doorCount < _wallDto.WallDoorList.Count; _doorCount++)
                    {
                        // Default (isGaiaDefault) doors are left out because the second pass
                        // builds them from Gaia or scanning data and never looks up their product.
                        if (_wallDto.WallDoorList[_doorCount] != null
                            && _wallDto.WallDoorList[_doorCount].DeleteStatus != 1
                            && !_wallDto.WallDoorList[_doorCount].isGaiaDefault
                            && !string.IsNullOrEmpty(_wallDto.WallDoorList[_doorCount].doorProductID)
                            && !ProductGUIDs.Contains(_wallDto.WallDoorList[_doorCount].doorProductID)
                            )
                        {
                            ProductGUIDs.Add(_wallDto.WallDoorList[_doorCount].doorProductID);
                        }
                    }
                }
                if (_wallDto.WallWindowList != null && _wallDto.WallWindowList.Count > 0)
                {
                    // Windows keep their product in the same doorProductID field as doors, and the
                    // loop variable name is reused as it stands.
                    for (int _doorCount = 0; _doorCount < _wallDto.WallWindowList.Count; _doorCount++)
                    {
                        if (_wallDto.WallWindowList[_doorCount] != null
                            && _wallDto.WallWindowList[_doorCount].DeleteStatus != 1
                            && !_wallDto.WallWindowList[_doorCount].isGaiaDefault
                            && !string.IsNullOrEmpty(_wallDto.WallWindowList[_doorCount].doorProductID)
                            && !ProductGUIDs.Contains(_wallDto.WallWindowList[_doorCount].doorProductID)
                            )
                        {
                            ProductGUIDs.Add(_wallDto.WallWindowList[_doorCount].doorProductID);
                        }
                    }
                }
                if (_wallDto.WallHoleList != null && _wallDto.WallHoleList.Count > 0)
                {
                    // Holes follow the same rule as doors and windows and add to the same
                    // de-duplicated list.
                    for (int _doorCount = 0; _doorCount < _wallDto.WallHoleList.Count; _doorCount++)
                    {
                        if (_wallDto.WallHoleList[_doorCount] != null
                            && _wallDto.WallHoleList[_doorCount].DeleteStatus != 1
                            && !_wallDto.WallHoleList[_doorCount].isGaiaDefault
                            && !string.IsNullOrEmpty(_wallDto.WallHoleList[_doorCount].doorProductID)
                            && !ProductGUIDs.Contains(_wallDto.WallHoleList[_doorCount].doorProductID)
                            )
                        {
                            ProductGUIDs.Add(_wallDto.WallHoleList[_doorCount].doorProductID);
                        }
                    }
                }

                // IsNullOrEmpty already covers the null and Length checks. Each of the four wall
                // mesh IDs is added once when it is non-empty, whatever the state of the
                // attachment lists.
                if (_wallDto.WallMeshADingXianID != null && _wallDto.WallMeshADingXianID.Length > 0
                    && !string.IsNullOrEmpty(_wallDto.WallMeshADingXianID) && !ProductGUIDs.Contains(_wallDto.WallMeshADingXianID)
                    )
                {
                    ProductGUIDs.Add(_wallDto.WallMeshADingXianID);
                }
                if (_wallDto.WallMeshBDingXianID != null && _wallDto.WallMeshBDingXianID.Length > 0 
                    && !string.IsNullOrEmpty(_wallDto.WallMeshBDingXianID) && !ProductGUIDs.Contains(_wallDto.WallMeshBDingXianID)
                    )
                {
                    ProductGUIDs.Add(_wallDto.WallMeshBDingXianID);
                }
                if (_wallDto.WallMeshATiJiaoXianID != null && _wallDto.WallMeshATiJiaoXianID.Length > 0 
                    && !string.IsNullOrEmpty(_wallDto.WallMeshATiJiaoXianID) && !ProductGUIDs.Contains(_wallDto.WallMeshATiJiaoXianID)
                    )
                {
                    ProductGUIDs.Add(_wallDto.WallMeshATiJiaoXianID);
                }
                if (_wallDto.WallMeshBTiJiaoXianID != null && _wallDto.WallMeshBTiJiaoXianID.Length > 0 
                    && !string.IsNullOrEmpty(_wallDto.WallMeshBTiJiaoXianID) && !ProductGUIDs.Contains(_wallDto.WallMeshBTiJiaoXianID)
                    )
                {
                    ProductGUIDs.Add(_wallDto.WallMeshBTiJiaoXianID);
                }

                // Each live YaoXian entry gives up to two IDs, YaoXianTex.ProductID and
                // WallTex.ProductID. Both objects are dereferenced with no null check, so every
                // live entry must have them set or a NullReferenceException is thrown.
                if (_wallDto.YaoXianList != null && _wallDto.YaoXianList.Count > 0)
                {
                    for (int _yaoxianCount = 0; _yaoxianCount < _wallDto.YaoXianList.Count; _yaoxianCount++)
                    {
                        if (_wallDto.YaoXianList[_yaoxianCount] != null && _wallDto.YaoXianList[_yaoxianCount].DeleteStatus != 1
                            )
                        {
                            if(!string.IsNullOrEmpty(_wallDto.YaoXianList[_yaoxianCount].YaoXianTex.ProductID)
                                && !ProductGUIDs.Contains(_wallDto.YaoXianList[_yaoxianCount].YaoXianTex.ProductID)
                                )
                                ProductGUIDs.Add(_wallDto.YaoXianList[_yaoxianCount].YaoXianTex.ProductID);
                            if (!string.IsNullOrEmpty(_wallDto.YaoXianList[_yaoxianCount].WallTex.ProductID)
                                && !ProductGUIDs.Contains(_wallDto.YaoXianList[_yaoxianCount].WallTex.ProductID)
                                )
                                ProductGUIDs.Add(_wallDto.YaoXianList[_yaoxianCount].WallTex.ProductID);
                        }
                    }
                }
            }
        }
        // One batch call resolves every gathered ID. Each later lookup goes through GetProductDto
        // and is null-checked, so an ID the batch did not return simply causes nothing to be
        // created or downloaded for it.
        Dictionary<string, Products> prductsDatas = CSencesController.Instance.fnGetProductsByIDs(ProductGUIDs);
        
        // Second pass: for each live wall it gets the GaiaWall, may rebuild attachments, creates
        // doors, then windows, then holes, and finally queues the button images of its other
        // products.
        for (int i = 0; i < ShareMethods.currentProgramData.WallList.Count; i++)
        {
            RoomWallDto _wallDto = ShareMethods.currentProgramData.WallList[i];
            if (!_wallDto.IsNullOrDeleted())
            {
                // _gaiaWall may be null. It is tested only in the Dianshi condition below and is
                // otherwise handed to create2DDoubleFaceAttachments as is.
                GaiaWall _gaiaWall = AccurateDrawShareMathods.current.GetGaiaWallByWallGUID(_wallDto.gUID);
                #region 如果是对电施提供的数据有转化门窗洞
                // Rebuilding happens only when ProviderType is Dianshi, the GaiaWall has
                // double-face attachments, and all three DTO lists exist but are empty; a null
                // list blocks it. The list checks below read the lists after this call, so any
                // entries it leaves in them are handled in this same pass. Their product IDs were
                // not in the first-pass batch, though, so a non-default entry finds a product only
                // if another wall had already supplied that ID.
                if (_gaiaWall != null
                    && _gaiaWall.GetDoubleFaceAttachments().Count > 0
                    && ShareMethods.currentProgramData.ProviderType == (int)FuntionOpenStatus.ProviderTypeEnum.Dianshi
                    && (_wallDto.WallDoorList != null && _wallDto.WallDoorList.Count == 0)
                    && (_wallDto.WallWindowList != null && _wallDto.WallWindowList.Count == 0)
                    && (_wallDto.WallHoleList != null && _wallDto.WallHoleList.Count == 0)
                    )
                {
                    //手动重新转换
                    AccurateDrawShareMathods.current.CreateRoomWallDoorWinHoleByGaiaData(_gaiaWall);
                }
                #endregion

                if (_wallDto.WallDoorList != null && _wallDto.WallDoorList.Count > 0)
                {
                    for (int i_door = 0; i_door < _wallDto.WallDoorList.Count; i_door++)
                    {
                        // As in the first pass, null entries in WallDoorList are skipped.
                        if (_wallDto.WallDoorList[i_door] != null && _wallDto.WallDoorList[i_door].DeleteStatus != 1 && !doubleFaceAttachments.Contains(_wallDto.WallDoorList[i_door].gUID))
                        {
                            // The GUID is recorded before anything is created, so a later
                            // duplicate is skipped even if this entry ends up creating nothing,
                            // for example when its product is missing.
                            doubleFaceAttachments.Add(_wallDto.WallDoorList[i_door].gUID);
                            // Default doors branch on basicsProviderType, a different field from
                            // the ProviderType tested above. For Gaia, the attachment is fetched
                            // by its GUID and drawn against this wall's GaiaWall; otherwise it is
                            // built from the scanning data with no window or hole and zero
                            // offsets.
                            if (_wallDto.WallDoorList[i_door].isGaiaDefault)
                            {
                                //门数据直接转换就好
                                if(ShareMethods.currentProgramData.basicsProviderType ==
                                    (int)FuntionOpenStatus.ProviderTypeEnum.Gaia)
                                {
                                    ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject //设置门1 _wall" + _wallDto.gUID
                                            , false);
                                    DoubleFaceAttachment _doubleFaceAttachment = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(_wallDto.WallDoorList[i_door].gUID);
                                    AccurateDrawCreateGObj.current.create2DDoubleFaceAttachments(_doubleFaceAttachment, _gaiaWall);
                                }
                                else
                                {
                                    DownloadAndCreateAssect.downloadAndCreateAssect.createDoorWin2DGObjByScaningData(
                                        _wallDto, _wallDto.WallDoorList[i_door]
                                        , null, null, Vector2.zero, Vector2.zero);
                                }
                            }
                            else
                            {
                                //加载box
                                ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject //设置门2 _wall" + _wallDto.gUID
                                        , false);
                                // Non-default doors take their product from the batch. If it is
                                // absent, no loading box is created, isMiniVersion is left
                                // unchanged, and the GUID still stays marked as handled.
                                Products _productsDto = prductsDatas.GetProductDto(_wallDto.WallDoorList[i_door].doorProductID);
                                if (_productsDto != null)
                                {
                                    //乘已转换的isMiniVersion数据
                                    _wallDto.WallDoorList[i_door].isMiniVersion = _productsDto.isMiniVersion;

                                    DownloadManage.downloadManage.downloadButtonImageUrl(_productsDto.ButtonImageUrl, _productsDto);
                                    // The argument slot tells the kind of attachment: door first,
                                    // window second, hole third, with the other two null.
                                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(_wallDto.WallDoorList[i_door], null, null, _productsDto);
                                }
                            }
                        }
                    }
                }
                if (_wallDto.WallWindowList != null && _wallDto.WallWindowList.Count > 0)
                {
                    for (int i_window = 0; i_window < _wallDto.WallWindowList.Count; i_window++)
                    {
                        if (_wallDto.WallWindowList[i_window] != null
                            && _wallDto.WallWindowList[i_window].DeleteStatus != 1
                            && !doubleFaceAttachments.Contains(_wallDto.WallWindowList[i_window].gUID)
                            )
                        {
                            doubleFaceAttachments.Add(_wallDto.WallWindowList[i_window].gUID);
                            // Windows repeat the door logic, sharing the same duplicate set with
                            // doors and holes.
                            if (_wallDto.WallWindowList[i_window].isGaiaDefault)
                            {
                                //门数据直接转换就好
                                if (ShareMethods.currentProgramData.basicsProviderType ==
                                    (int)FuntionOpenStatus.ProviderTypeEnum.Gaia)
                                {
                                    ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject //设置窗1 _wall" + _wallDto.gUID
                                        , false);
                                    DoubleFaceAttachment _doubleFaceAttachment = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(_wallDto.WallWindowList[i_window].gUID);
                                    AccurateDrawCreateGObj.current.create2DDoubleFaceAttachments(_doubleFaceAttachment, _gaiaWall);
                                }
                                else
                                {
                                    // The window goes in the second slot of the scanning-data
                                    // call, with the door and hole slots null.
                                    DownloadAndCreateAssect.downloadAndCreateAssect.createDoorWin2DGObjByScaningData(
                                        _wallDto, null
                                        , _wallDto.WallWindowList[i_window], null
                                        , Vector2.zero, Vector2.zero);
                                }
                            }
                            else
                            {
                                //加载box
                                ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject //设置窗2 _wall" + _wallDto.gUID
                                        , false);
                                Products _productsDto = prductsDatas.GetProductDto(_wallDto.WallWindowList[i_window].doorProductID);
                                if (_productsDto != null)
                                {
                                    //乘已转换的isMiniVersion数据
                                    _wallDto.WallWindowList[i_window].isMiniVersion = _productsDto.isMiniVersion;

                                    DownloadManage.downloadManage.downloadButtonImageUrl(_productsDto.ButtonImageUrl, _productsDto);
                                    // Window loading boxes use the second slot of
                                    // CreateDoorWinLoadingBoxIn2D.
                                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(null, _wallDto.WallWindowList[i_window], null, _productsDto);
                                }
                            }
                        }
                    }
                }
                if (_wallDto.WallHoleList != null && _wallDto.WallHoleList.Count > 0)
                {
                    for (int i_hole = 0; i_hole < _wallDto.WallHoleList.Count; i_hole++)
                    {
                        if (_wallDto.WallHoleList[i_hole] != null
                            && _wallDto.WallHoleList[i_hole].DeleteStatus != 1
                            && !doubleFaceAttachments.Contains(_wallDto.WallHoleList[i_hole].gUID)
                            )
                        {
                            doubleFaceAttachments.Add(_wallDto.WallHoleList[i_hole].gUID);
                            // Default holes have no basicsProviderType branch and always take the
                            // Gaia path, even when the provider is not Gaia.
                            if (_wallDto.WallHoleList[i_hole].isGaiaDefault)
                            {
                                //数据直接转换就好
                                ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject //设置墙洞1 _wall" + _wallDto.gUID
                                        , false);
                                // If GetDoubleFaceAttachmentByGUID finds nothing, its result is
                                // passed on unchecked, together with a GaiaWall that may also be
                                // null.
                                DoubleFaceAttachment _doubleFaceAttachment = AccurateDrawShareMathods.current.GetDoubleFaceAttachmentByGUID(_wallDto.WallHoleList[i_hole].gUID);
                                AccurateDrawCreateGObj.current.create2DDoubleFaceAttachments(_doubleFaceAttachment, _gaiaWall);
                            }
                            else
                            {
                                //加载box
                                ShareMethods.shareMethods.AddLogStrMessage("CurrentProgramDataJsonToObject //设置墙洞2 _wall" + _wallDto.gUID
                                       , false);
                                // Non-default holes take their product from the batch and go in
                                // the third slot of the loading-box call.
                                Products _productsDto = prductsDatas.GetProductDto(_wallDto.WallHoleList[i_hole].doorProductID);
                                if (_productsDto != null)
                                {
                                    //乘已转换的isMiniVersion数据
                                    _wallDto.WallHoleList[i_hole].isMiniVersion = _productsDto.isMiniVersion;

                                    DownloadManage.downloadManage.downloadButtonImageUrl(_productsDto.ButtonImageUrl, _productsDto);
                                    DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(null, null, _wallDto.WallHoleList[i_hole], _productsDto);
                                }
                            }
                        }
                    }
                }
                //顶线
                if (_wallDto.WallMeshADingXianID != null && _wallDto.WallMeshADingXianID.Length > 0)
                {
                    // For the four wall mesh IDs only the button image is queued here; this method
                    // creates no 2D object for them.
                    Products _productsDto = prductsDatas.GetProductDto(_wallDto.WallMeshADingXianID);
                    if (_productsDto != null)
                        DownloadManage.downloadManage.downloadButtonImageUrl(_productsDto.ButtonImageUrl, _productsDto);
                }
                if (_wallDto.WallMeshBDingXianID != null && _wallDto.WallMeshBDingXianID.Length > 0)
                {
                    Products _productsDto = prductsDatas.GetProductDto(_wallDto.WallMeshBDingXianID);
                    if (_productsDto != null)
                        DownloadManage.downloadManage.downloadButtonImageUrl(_productsDto.ButtonImageUrl, _productsDto);
                }
                //踢脚线
                if (_wallDto.WallMeshATiJiaoXianID != null && _wallDto.WallMeshATiJiaoXianID.Length > 0)
                {
                    // A missing product leaves this ID with no download, just as for doors and
                    // windows.
                    Products _productsDto = prductsDatas.GetProductDto(_wallDto.WallMeshATiJiaoXianID);

                    if (_productsDto != null)
                        DownloadManage.downloadManage.downloadButtonImageUrl(_productsDto.ButtonImageUrl, _productsDto);
                }
                if (_wallDto.WallMeshBTiJiaoXianID != null && _wallDto.WallMeshBTiJiaoXianID.Length > 0)
                {
                    Products _productsDto = prductsDatas.GetProductDto(_wallDto.WallMeshBTiJiaoXianID);
                    if (_productsDto != null)
                        DownloadManage.downloadManage.downloadButtonImageUrl(_productsDto.ButtonImageUrl, _productsDto);
                }

                if (_wallDto.YaoXianList != null && _wallDto.YaoXianList.Count > 0)
                {
                    for (int _yaoxian = 0; _yaoxian < _wallDto.YaoXianList.Count; _yaoxian++)
                    {
                        // For each live YaoXian entry, both textures are looked up separately. The
                        // same local variable is reused, so a missing YaoXianTex product does not
                        // stop the WallTex download.
                        if (_wallDto.YaoXianList[_yaoxian] != null && _wallDto.YaoXianList[_yaoxian].DeleteStatus != 1)
                        {
                            Products _productsDto = prductsDatas.GetProductDto(_wallDto.YaoXianList[_yaoxian].YaoXianTex.ProductID);
                            if (_productsDto != null)
                                DownloadManage.downloadManage.downloadButtonImageUrl(_productsDto.ButtonImageUrl, _productsDto);
                            // WallTex is looked up even when its ID is empty; the first pass never
                            // added an empty ID, so such a lookup can only return null and nothing
                            // is queued.
                            _productsDto = prductsDatas.GetProductDto(_wallDto.YaoXianList[_yaoxian].WallTex.ProductID);
                            if (_productsDto != null)
                                DownloadManage.downloadManage.downloadButtonImageUrl(_productsDto.ButtonImageUrl, _productsDto);
                        }
                    }
                }
            }
        }
    }
}
