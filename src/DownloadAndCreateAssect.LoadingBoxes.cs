/*
 * Manages the placeholder "loading boxes" that stand in for a product while its asset downloads,
 * and the data records behind them. CreateProductGZNDataWithAllWall builds one RoomProductDto per
 * drop target and hands the list to CreateGuiZaoNiProLoadingBox. That method places a 3D box for
 * each record and registers it in loadingBoxs, _3DLoadingBoxDic and waitingLoadDic under the
 * record's GUID, then starts one download. The download reports back to downloadAssetEnd, which on
 * success hands off to the creator for the product's sort and on failure tears down the boxes and
 * pending entries for that GUID. DeleteLoadingBox removes whichever box currentChooseBox names and
 * marks the data behind it as deleted, using the kind string stored in loadingBoxs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


//创建或者修改产品的时候。先生成loading box
public partial class DownloadAndCreateAssect : MonoBehaviour
{
    /// <summary>
    /// Download callback passed to DownloadManage. waitingGUID is the loading-box key the caller
    /// registered. On failure it undoes that registration; on success it picks a creation routine
    /// from proDto.proSort.
    /// </summary>
    public void downloadAssetEnd(Products proDto, RoomProductDto roomProDto, bool isError, string waitingGUID = null) {
        ShareMethods.shareMethods.AddLogStrMessage("downloadAssetEnd", false);
        // Failure path: show a toast, then remove every trace of the pending box keyed by
        // waitingGUID. Each step is skipped when waitingGUID is null or empty.
        if (isError) {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("downloadAssetEnd 1", false);
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("产品下载失败", 0);
            //删除loadingBox
            Dictionary<string, string> watingLDic = new Dictionary<string, string>(waitingLoadDic);
            // Lookups read the snapshot copied from waitingLoadDic on entry, while removals go to
            // the live dictionary.
            string _waitingGUID = waitingGUID;
            // A pending entry is removed only when its stored product ID equals proDto.ID. The
            // plain GUID key is tried first, and only if it doesn't match is the GUID + "_3D" form
            // tried, so at most one of the two is removed.
            if (!string.IsNullOrEmpty(_waitingGUID) && watingLDic.ContainsKey(_waitingGUID) && proDto != null && watingLDic[_waitingGUID] == proDto.ID) {
                waitingLoadDic.Remove(_waitingGUID);
            }
            else if (!string.IsNullOrEmpty(_waitingGUID) && watingLDic.ContainsKey(_waitingGUID + "_3D") && proDto != null && watingLDic[_waitingGUID + "_3D"] == proDto.ID) {
                waitingLoadDic.Remove(_waitingGUID + "_3D");
            }
            // Each of the three box dictionaries is checked separately, because a GUID may be
            // present in any subset of them.
            if (!string.IsNullOrEmpty(_waitingGUID) && _2DLoadingBoxDic.ContainsKey(_waitingGUID)) {
                _2DLoadingBoxDic.Destroy(_waitingGUID);
            }
            if (!string.IsNullOrEmpty(_waitingGUID) && _3DLoadingBoxDic.ContainsKey(_waitingGUID)) {
                _3DLoadingBoxDic.Destroy(_waitingGUID);
            }
            if (!string.IsNullOrEmpty(_waitingGUID) && loadingBoxs.ContainsKey(_waitingGUID)) {
                loadingBoxs.Destroy(_waitingGUID);
            }
            // Doors, windows (including floor-to-ceiling and balcony sorts) and wall holes also
            // have a pending DTO keyed by the same GUID. Only the dictionary for the product's
            // sort is cleared, and a null proDto skips this step.
            if(proDto != null) {
                switch (proDto.proSort) {
                    case ProduceSortList.defaultMenID: {
                            if(!string.IsNullOrEmpty(_waitingGUID) && _doorDtoDic.ContainsKey(_waitingGUID)) {
                                _doorDtoDic.Remove(_waitingGUID);
                            }
                            break;
                        }
                    case ProduceSortList.defaultChuangID:
                    case ProduceSortList.defaultLuoDiChuangID:
                    case ProduceSortList.defultYangTai: {
                            if(!string.IsNullOrEmpty(_waitingGUID) && _winDtoDic.ContainsKey(_waitingGUID)) {
                                _winDtoDic.Remove(_waitingGUID);
                            }
                            break;
                        }
                    case ProduceSortList.defaultWallHole: {
                            if (!string.IsNullOrEmpty(_waitingGUID) && _holeDtoDic.ContainsKey(_waitingGUID)) {
                                _holeDtoDic.Remove(_waitingGUID);
                            }
                            break;
                        }
                }
            }
        }
        else {
            // Success path: first tell group bookkeeping that this product ID has finished
            // downloading, then dispatch on proSort.
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("downloadAssetEnd 2", false);
            /*******************组合产品吸盒时就通知当前下载完成之前的产品下载点*************/
            ChangeGroupDownloadProIDs(proDto.ID);
            // Most branches start a coroutine, so creation finishes over later frames after this
            // method returns. Wallpaper and wall-tile sorts call ModificationWallPaper directly
            // and receive roomProDto as well.
            switch (proDto.proSort) {
                case ProduceSortList.defaultMenID:
                    //门
                    StartCoroutine(CreateDoorGobj(proDto, waitingGUID));
                    break;
                case ProduceSortList.defaultChuangID:
                case ProduceSortList.defaultLuoDiChuangID:
                case ProduceSortList.defultYangTai:
                    //窗户
                    StartCoroutine(CreateWinGobj(proDto, waitingGUID));
                    break;
                case ProduceSortList.defaultWallHole:
                    StartCoroutine(CreateHoleGobj(proDto, waitingGUID));
                    break;
                case ProduceSortList.defaultQiangZhiID:
                case ProduceSortList.defaultZhengQiang:
                case ProduceSortList.defaultQiangZhuanID:
                    //墙纸
                    ModificationWallPaper(proDto, roomProDto, waitingGUID);
                    break;
                case ProduceSortList.defaultDiBanID:
                case ProduceSortList.defaultDiZhuanID:
                    //地板砖
                    StartCoroutine(ModificationFloorTexture(proDto, waitingGUID));
                    break;
                case ProduceSortList.defaultBedID:
                case ProduceSortList.defaultShiPinID:
                case ProduceSortList.defaultDiTanID:
                case ProduceSortList.defaultSolriRel:
                case ProduceSortList.defaultHuanRaoZhuo:
                case ProduceSortList.defaultHuanRaoYi:
                case ProduceSortList.defaultCommon:
                    //产品
                    StartCoroutine(CreateProductGobj(proDto, waitingGUID));
                    break;
                case ProduceSortList.defaultDingQi:
                case ProduceSortList.defaultKouBan:
                    StartCoroutine(ModificationCellingTexture(proDto, waitingGUID));
                    break;
                case ProduceSortList.defaultGuiZaoNiChanPin:
                    StartCoroutine(CreateGuiZaoNiShangPin3DGobj(proDto, waitingGUID));
                    break;
                // Ceiling-board, skirting-line and top-line sorts have an empty case, so a
                // finished download for them creates nothing here. Any sort not listed falls to
                // default and is created as an ordinary product.
                case ProduceSortList.defaultTianHuaBanID:
                    break;
                case ProduceSortList.defaultTiJiaoXian:
                    break;
                case ProduceSortList.defaultDingXian:
                    break;
                default:
                    StartCoroutine(CreateProductGobj(proDto, waitingGUID));
                    break;
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("downloadAssetEnd end", false);
    }

    /// <summary>
    /// Deletes the loading box named by the shared field currentChooseBox. Nothing happens when
    /// that field is null or empty, or when the resolved key is not in loadingBoxs.
    /// </summary>
    public void DeleteLoadingBox() {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteLoadingBox start", false);
        if (currentChooseBox != null && currentChooseBox.Length > 0) {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteLoadingBox 1", false);
            string _currentChooseBox = currentChooseBox;
            // In 3D mode a selected key may end in a "_3D" suffix, which is stripped by splitting
            // on '_'. For example, "g_3D" becomes "g", and "g_Floor_3D" keeps two parts to become
            // "g_Floor". This relies on the base GUID containing no underscores.
            if (_currentChooseBox.Contains("_3D") && ShareMethods.is3D) {
                string[] strs = _currentChooseBox.Split('_');
                if (_currentChooseBox.Contains("_Floor")) {
                    _currentChooseBox = strs[0] + "_" + strs[1];
                }
                else {
                    _currentChooseBox = strs[0];
                }
            }
            if (loadingBoxs.ContainsKey(_currentChooseBox)) {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteLoadingBox 2", false);
                // The string stored in loadingBoxs says what kind of data the box stands for, and
                // each case clears or flags that data. An unknown kind changes no data, but the
                // boxes are still destroyed below.
                switch (loadingBoxs[_currentChooseBox]) {
                    case "zuhe": {
                            //组合产品
                            HouseGroupProduct groupPro = null;
                            HouseGroupProduct level1Group = null;
                            // For a group, the whole top-level group is flagged deleted: the group
                            // itself, its sub-groups, and every product GUID the group contains.
                            // Each product's 2D and 3D boxes are destroyed along the way.
                            GroupController.Instance.GetProductInGroupAndLevel1Group(_currentChooseBox, out groupPro, out level1Group);
                            if (level1Group != null) {
                                level1Group.DeleteStatus = 1;
                                List<HouseGroupProduct> houseGroupProducts = GroupController.Instance.GetGroupSubGroups(level1Group);
                                foreach (HouseGroupProduct gp1 in houseGroupProducts) {
                                    if (gp1 != null) {
                                        gp1.DeleteStatus = 1;
                                    }
                                }
                                List<string> gzGUIDs = GroupController.Instance.GetGroupAllSubProduct(level1Group);
                                for (int i = 0; i < gzGUIDs.Count; i++) {
                                    RoomProductDto gzDto = ShareMethods.GetProductDataByGUID(gzGUIDs[i]);
                                    if (gzDto != null) {
                                        gzDto.DeleteStatus = 1;
                                        _2DLoadingBoxDic.Destroy(gzDto.gUID);
                                        _3DLoadingBoxDic.Destroy(gzDto.gUID);
                                        // Category 3175 products keep a BeddingGUID link to
                                        // another product. When the link looks set (more than 5
                                        // characters), the linked product's BeddingGUID is nulled
                                        // so it no longer points at the deleted one.
                                        if(gzDto.categoryID == 3175) {//床垫特殊处理
                                            if(gzDto.BeddingGUID != null && gzDto.BeddingGUID.Length > 5) {
                                                RoomProductDto chuangDian = ShareMethods.GetProductDataByGUID(gzDto.BeddingGUID);
                                                if(chuangDian != null) {
                                                    chuangDian.BeddingGUID = null;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            break;
                        }
                    case "floor": {
                            //地板砖
                            RoomDto roomTex = ShareMethods.GetRoomDtoDataByGUID(_currentChooseBox);
                            if (roomTex != null) {
                                // Floor, ceiling and wall-side boxes delete no record. They blank
                                // the texture or product ID on the room or wall, so the surface
                                // loses the pending material.
                                roomTex.floorTextureID = "";
                                roomTex.FloorTex.ProductID = "";
                            }
                            break;
                        }
                    case "bodaxianfenqu": {
                            BoDaXianDto boDaXian = ShareMethods.shareMethods.getBoDaXianDtoByFenquGUID(_currentChooseBox);
                            if (boDaXian != null) {
                                boDaXian.DeleteStatus = 1;
                            }
                            break;
                        }
                    case "ceiling": {
                            //天花板
                            RoomDto roomCeiling = ShareMethods.GetRoomDtoDataByGUID(_currentChooseBox);
                            if (roomCeiling != null) {
                                roomCeiling.ceilingTextureID = "";
                            }
                            break;
                        }
                    case "wall_a": {
                            //墙壁A
                            RoomWallDto wallA = ShareMethods.GetWallDataByGUID(_currentChooseBox);
                            if (wallA != null) {
                                wallA.WallmeshATextureID = "";
                            }
                            break;
                        }
                    case "wall_b": {
                            //墙壁B
                            RoomWallDto wallB = ShareMethods.GetWallDataByGUID(_currentChooseBox);
                            if (wallB != null) {
                                // This case clears WallmeshBTextureID, the field for the
                                // wall's B side.
                                wallB.WallmeshBTextureID = "";
                            }
                            break;
                        }
                    case "yaoxian": {
                            //腰线
                            YaoXianDto yaoxian = ShareMethods.shareMethods.getYaoXianDtoByFenquGUID(_currentChooseBox);
                            if (yaoxian != null) {
                                yaoxian.DeleteStatus = 1;
                            }
                            break;
                        }
                    case "product": {
                            //产品
                            RoomProductDto productDto = ShareMethods.GetProductDataByGUID(_currentChooseBox);
                            if (productDto != null) {
                                productDto.DeleteStatus = 1;
                                HouseGroupProduct groupPro = null;
                                HouseGroupProduct level1Group = null;
                                GroupController.Instance.GetProductInGroupAndLevel1Group(productDto.gUID, out groupPro, out level1Group);
                                // Besides flagging the product deleted, its GUID is removed from
                                // the comma-separated Products list of both its level-1 group and
                                // its direct group. For example, "a,b,c" becomes "a,c" when
                                // removing "b", and a list holding only the removed GUID becomes
                                // "".
                                if (level1Group != null && groupPro.Products != null && groupPro.Products.Length > 0) {
                                    string[] strb1 = level1Group.Products.Split(',');
                                    level1Group.Products = "";
                                    List<string> allpro1 = new List<string>();
                                    for (int c = 0; c < strb1.Length; c++) {
                                        if (strb1[c] != productDto.gUID) {
                                            allpro1.Add(strb1[c]);
                                        }
                                    }
                                    // Rebuilds the list by joining the remaining GUIDs with
                                    // commas: the first item sets the field and each later one
                                    // appends ",item".
                                    for (int c = 0; c < allpro1.Count; c++) {
                                        if (c == 0) {
                                            level1Group.Products = allpro1[0];
                                        }
                                        else {
                                            level1Group.Products = level1Group.Products + "," + allpro1[c];
                                        }
                                    }
                                }
                                if (groupPro != null && groupPro.Products != null && groupPro.Products.Length > 0) {
                                    string[] strb2 = groupPro.Products.Split(',');
                                    groupPro.Products = "";
                                    List<string> allpro2 = new List<string>();
                                    for (int c = 0; c < strb2.Length; c++) {
                                        if (strb2[c] != productDto.gUID) {
                                            allpro2.Add(strb2[c]);
                                        }
                                    }
                                    for (int c = 0; c < allpro2.Count; c++) {
                                        if (c == 0) {
                                            groupPro.Products = allpro2[0];
                                        }
                                        else {
                                            groupPro.Products = groupPro.Products + "," + allpro2[c];
                                        }
                                    }
                                }
                            }
                            break;
                        }
                    case "door": {
                            //防盗门
                            RoomWallDoorDto door = ShareMethods.searchDoorFromData(_currentChooseBox);
                            if (door != null) {
                                door.DeleteStatus = 1;
                                // The opening is flagged deleted before the host wall is passed to
                                // CreateWinAndDoorWallMesh, so that call sees the opening as
                                // already deleted.
                                RoomWallDto wall = ShareMethods.GetWallDataByGUID(door.wallGUID);
                                if (wall != null) {
                                    CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(wall);
                                }
                            }
                            break;
                        }
                    case "window": {
                            //窗户
                            RoomWallWindowDto window = ShareMethods.searchWindowFromData(_currentChooseBox);
                            if (window != null) {
                                window.DeleteStatus = 1;
                                RoomWallDto wall = ShareMethods.GetWallDataByGUID(window.wallGUID);
                                if (wall != null) {
                                    CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(wall);
                                }
                            }
                            break;
                        }
                    case "hole": {
                            //洞口
                            RoomWallHoleDto hole = ShareMethods.searchHoleFromData(_currentChooseBox);
                            if (hole != null) {
                                hole.DeleteStatus = 1;
                                RoomWallDto wall = ShareMethods.GetWallDataByGUID(hole.wallGUID);
                                if (wall != null) {
                                    CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(wall);
                                }
                            }
                            break;
                        }
                }
                // _str is the text before the first '_', such as "g" for "g_Floor". Boxes and
                // pending downloads are removed under both the full key and this prefix, because
                // entries may have been registered under either form.
                string _str = _currentChooseBox.Split('_')[0];
                if (_2DLoadingBoxDic.ContainsKey(_currentChooseBox)) {
                    _2DLoadingBoxDic.Destroy(_currentChooseBox);
                }
                if (_2DLoadingBoxDic.ContainsKey(_str)) {
                    _2DLoadingBoxDic.Destroy(_str);
                }
                if (_3DLoadingBoxDic.ContainsKey(_currentChooseBox)) {
                    _3DLoadingBoxDic.Destroy(_currentChooseBox);
                }
                if (_3DLoadingBoxDic.ContainsKey(_str)) {
                    _3DLoadingBoxDic.Destroy(_str);
                }
                if (waitingLoadDic.ContainsKey(_str)) {
                    waitingLoadDic.Destroy(_str);
                }
                if (waitingLoadDic.ContainsKey(_currentChooseBox)) {
                    waitingLoadDic.Destroy(_currentChooseBox);
                }
                // In 3D mode the 2D door/window object and the product object for the key are
                // destroyed too, when found.
                if (ShareMethods.is3D) {
                    GameObject gobj = ShareMethods.GetWinAndDoor2DGObj(_currentChooseBox);
                    if (gobj != null) {
                        Destroy(gobj);
                    }
                    GameObject gobj1 = ShareMethods.GetProductGObj(_currentChooseBox);
                    if (gobj1 != null) {
                        Destroy(gobj1);
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteLoadingBox end", false);
    }

    /// <summary>
    /// Creates one new product record for each surface the drop landed on, attaches wall-placed
    /// ones to their wall, then starts loading boxes, the download and an undo entry. Returns the
    /// new records, or null when there is no target or proDto is null.
    /// </summary>
    public List<RoomProductDto> CreateProductGZNDataWithAllWall(Products proDto, bool is3D, GameObject curHitObj, Vector3 curHitPoint, bool isDownloadTex = true) {
        ShareMethods.shareMethods.AddLogStrMessage("CreateProductData begin", false);
        List<GameObject> gobjList = new List<GameObject>();
        // Targets come from the drag's lastoverList when it has entries; otherwise curHitObj is
        // the only target. From lastoverList, objects tagged "Wall" count only if named WallMesh_A
        // or WallMesh_B, while non-wall objects are always taken.
        if (DragProductToU3D.dragProductToU3D.lastoverList.Count > 0) {
            foreach (GameObject gb1 in DragProductToU3D.dragProductToU3D.lastoverList) {
                if (gb1 != null) {
                    if (gb1.CompareTag("Wall")) {
                        if (gb1.name == "WallMesh_A" || gb1.name == "WallMesh_B") {
                            gobjList.Add(gb1);
                        }
                    }
                    else {
                        gobjList.Add(gb1);
                    }
                }
            }
        }
        else {
            if(curHitObj != null) {
                gobjList.Add(curHitObj);
            }
        }

        // fnDragProDontAdd receives true when the drop is rejected and false when it goes ahead,
        // so the UI learns the outcome either way.
        if (gobjList.Count == 0 || proDto == null) {
            CSencesController.Instance.fnDragProDontAdd(true);
            return null;
        }
        else {
            CSencesController.Instance.fnDragProDontAdd(false);
        }
        /***************第一步*****************/
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateProductGZNDataWithAllWall 11", false);
        List<RoomProductDto> proDtos = new List<RoomProductDto>();
        foreach (GameObject gb in gobjList) {
            // A fresh DTO per target. Every target shares proDto's IDs, price and category, but
            // gets its own new GUID.
            RoomProductDto productDto = new RoomProductDto();//这里解决切换极简时的数据错误
            productDto.isMiniVersion = proDto.isMiniVersion;
            // The GuiZaoNiSuCai sort starts with a white colour stored as "R_G_B".
            if (proDto.proSort == ProduceSortList.defaultGuiZaoNiSuCai) {
                productDto.guiZaoNiSuCaiColor = "255_255_255";
            }
            productDto.gUID = System.Guid.NewGuid().ToString();
            productDto.productID = proDto.ID;
            productDto.isUserCreate = proDto.CanUseIn3D;
            productDto.productPriceID = proDto.DefaultPriceID.ToString() == null ? "" : proDto.DefaultPriceID.ToString();
            productDto.categoryID = proDto.CategoryID;
            productDto.price = proDto.DefaultFinallyPrice;
            productDto.RoomDtoGuid = ShareMethods.currentClickRoomGUID;
            // The world hit point's x and z are scaled by ShareMethods.exceptNum and stored as
            // "x_y". For example, a hit at (1.5, 0, 2) with a factor of 100 gives "150_200". All
            // targets of one drop get the same coordinate.
            Vector3 coor = new Vector2(curHitPoint.x * ShareMethods.exceptNum, curHitPoint.z * ShareMethods.exceptNum);
            productDto.coordinate = coor.x.ToString() + "_" + coor.y.ToString();
            productDto.GuiZaoNiAngel = 0;
            productDto.setProMarginFloor(0);
            // A target whose parent is tagged WallParent is a wall side, and the parent's name is
            // used as the wall GUID. The record is queued in checkPointWallProList and
            // allWallGuiZaoNiChanPin and handed to BespreadGuiZaoNiWithAllWall.
            if (gb.transform.parent != null && gb.transform.parent.tag == "WallParent") {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateProductGZNDataWithAllWall 2", false);
                checkPointWallProList.Add(productDto.gUID);
                productDto.wallGUID = gb.transform.parent.name;
                RoomWallDto roomWallDto = ShareMethods.GetWallDataByGUID(productDto.wallGUID);
                RoomPointDto beginPoint = null;
                RoomPointDto endPoint = null;
                ShareMethods.GetWallBeginAndEndPoint(roomWallDto, out beginPoint, out endPoint);
                productDto.angle = 0;
                if(beginPoint != null && endPoint != null) {
                    Vector2 c1 = new Vector2((float)beginPoint.x, (float)beginPoint.y);
                    Vector2 c2 = new Vector2((float)endPoint.x, (float)endPoint.y);
                    // The angle is taken from the wall's begin-to-end line, and the floor margin
                    // is set to houseHeight / 10. Both are applied only when both wall end points
                    // are found; otherwise the angle stays 0 and the margin stays 0.
                    float tempRotation = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(c1, c2);
                    productDto.angle = tempRotation;
                    productDto.setProMarginFloor(ShareMethods.currentProgramData.houseHeight / 10);
                }
                ChangeProduct.Instance.BespreadGuiZaoNiWithAllWall(roomWallDto, productDto);
                allWallGuiZaoNiChanPin.Add(productDto);
            }
            productDto.DeleteStatus = 0;
            productDto.FlipStatus = "00";
            /************第 三 步******************/
            if (proDto.ModelList != null && proDto.ModelList.Count > 0 && isDownloadTex) {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateProductGZNDataWithAllWall 3", false);
                productDto.originalSize = proDto.ModelList[0].Length.ToString() + "_" + proDto.ModelList[0].Weight.ToString() + "_" + proDto.ModelList[0].Height.ToString();
                if (proDto.ModelList[0].ID != null) {
                    productDto.ModelID = proDto.ModelList[0].ID.ToString();
                }
                if (proDto.ModelList[0].ModelMakeUPList[0].ID != null) {
                    productDto.MakeupID = proDto.ModelList[0].ModelMakeUPList[0].ID.ToString();
                }
            }
            // The record is added to the program's product list, then assigned to the first
            // non-deleted room whose wall polygon holds the coordinate. Its GUID is added to that
            // room's list only if not already present. If no room matches, RoomDtoGuid keeps the
            // current clicked room's GUID.
            ShareMethods.currentProgramData.RoomProductDtoList.Add(productDto);
            foreach (var item in ShareMethods.currentProgramData.RoomList) {
                if (item != null && item.DeleteStatus != 1 && !ShareMethods.TriangleInPolygonOuter(item.WallGUIDList, coor)) {
                    productDto.RoomDtoGuid = item.gUID;
                    if (item.RoomProductDtoGUIDList.Contains(productDto.gUID)) {
                        break;
                    }
                    else {
                        item.RoomProductDtoGUIDList.Add(productDto.gUID);
                        break;
                    }
                }
            }
            proDtos.Add(productDto);
        }
        // Boxes are created only after every record exists, so a single download call can cover
        // the whole list.
        CreateGuiZaoNiProLoadingBox(proDtos, proDto, isDownloadTex);
        // The whole batch is recorded as one AddGuiZaoNi undo operation.
        CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddGuiZaoNi, null, null, null, null, proDtos);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateProductGZNDataWithAllWall end", false);
        return proDtos;
    }

    /// <summary>
    /// Places one loading box per record and registers it, then starts a single asset download for
    /// proDto. Each record's coordinate must be in the "x_y" form written by
    /// CreateProductGZNDataWithAllWall.
    /// </summary>
    public void CreateGuiZaoNiProLoadingBox(List<RoomProductDto> _proDatas, Products proDto, bool isDownloadTex = true) {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateGuiZaoNiProLoadingBox start", false);
        foreach(RoomProductDto productDto in _proDatas) {
            float x1 = float.Parse(productDto.coordinate.Split('_')[0]);
            float y1 = float.Parse(productDto.coordinate.Split('_')[1]);
            GameObject gobjBox = null; ;
            GameObject gobj = null ;
            // A temporary 2D box is created under houseParent only to fix position, rotation,
            // scale and name. Its position and name are passed on to the 3D box, and then it is
            // destroyed.
            gobjBox = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox);
            Model3DLayer.set2DGObjLayer(gobjBox.transform.GetChild(0).gameObject);
            gobjBox.transform.localPosition = new Vector3(x1, y1, ShareMethods.defaultJiaJu2DZNum);
            gobjBox.transform.eulerAngles = new Vector3(-90, -90, -90);
            float realWidth2D = 0;
            float realHeight2D = 0;
            // Footprint size is chosen in this order. SolriRel products use realSize ("w_h_...")
            // divided by furnitureScale. Otherwise the first model's Length and Weight are divided
            // by furnitureScale and truncated to int; for example, 1234 with a scale of 10 gives
            // 123. If neither applies, the size falls back to 100 × 100.
            if (ShareMethods.shareMethods.CheckRoomProductIsSolriRel(productDto))
            {
                realWidth2D = float.Parse(productDto.realSize.Split('_')[0]) / ShareMethods.furnitureScale;
                realHeight2D = float.Parse(productDto.realSize.Split('_')[1]) / ShareMethods.furnitureScale;
            }
            else if (isDownloadTex && proDto.ModelList != null && proDto.ModelList.Count > 0) {
                realWidth2D = (int)(proDto.ModelList[0].Length / ShareMethods.furnitureScale);
                realHeight2D = (int)(proDto.ModelList[0].Weight / ShareMethods.furnitureScale);
            }

            else
            {
                realWidth2D = 100;
                realHeight2D = 100;
            }
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateGuiZaoNiProLoadingBox 1", false);

                // The size is applied on x and z with a fixed y of 5, which matches the box's -90°
                // rotations.
                gobjBox.transform.localScale = new Vector3(realWidth2D, 5, realHeight2D);

            gobjBox.name = productDto.gUID;
            gobjBox.AddComponent<BoxCollider>().size = new Vector3(1, 1, 1);
            // The "product" kind registered here is what DeleteLoadingBox later switches on. Each
            // registration is guarded, so a repeated GUID keeps its first entry.
            if (!loadingBoxs.ContainsKey(productDto.gUID)) {
                loadingBoxs.Add(productDto.gUID, "product");
            }
            Vector2 loadingPos = new Vector2(gobjBox.transform.localPosition.x, gobjBox.transform.localPosition.y);
                // fnStartLoadBoxIn3D returns the 3D box through gobj. It is positioned from the 2D
                // box and placed marginFloor above the floor with the model's dimensions, and it
                // gets a unit scale and its own collider.
                CHouse2D.cHouse2D.fnStartLoadBoxIn3D(proDto, loadingPos, null, out gobj, gobjBox.name, (float)productDto.marginFloor, proDto.ModelLength, proDto.ModelWidth, proDto.ModelHeight);
            gobj.transform.localScale = new Vector3(1f, 1f, 1f);

                gobj.AddComponent<BoxCollider>().size = new Vector3(1, 1, 1);
            // DestroyImmediate removes the 2D helper within this frame, before the next record's
            // helper is created.
            DestroyImmediate(gobjBox);
            if (!_3DLoadingBoxDic.ContainsKey(productDto.gUID)) {
                _3DLoadingBoxDic.Add(productDto.gUID, gobj);
            }
            // The pending entry maps GUID to product ID. downloadAssetEnd compares this value with
            // the finished product's ID before removing the entry.
            if (!waitingLoadDic.ContainsKey(productDto.gUID)) {
                waitingLoadDic.Add(productDto.gUID, productDto.productID);
            }
            
        }
        /**********下载产品和创建产品**********/
        if (isDownloadTex) {
            // One download covers every record, and the first record's GUID travels as waitingGUID
            // into downloadAssetEnd. The list must therefore be non-empty when isDownloadTex is
            // true.
            DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0,
             new DownloadManage.downLoadProductDtoAssetCallback(downloadAssetEnd), null,
             _proDatas[0].gUID);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateGuiZaoNiProLoadingBox end", false);
    }
}
