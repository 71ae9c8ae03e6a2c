/*
 * Builds and refreshes yaoxian objects and their paired fenQu objects under
 * GlobalObject.yaoXianParent, either along a room wall or around a zhuZi product. On a wall,
 * CreateYaoXianGObj creates or reuses both objects, names them by the YaoXianDto GUID and
 * WallTex.GUID, and builds their meshes through CreateYaoXianOrFenQuMesh. It then rebuilds the
 * fenQu of lower yaoxian entries on the same wall mesh, applies colours or textures, and refreshes
 * wall, door/window and custom-image geometry. On a zhuZi, CreateYaoXianGObjToZhuZi picks up to
 * two entries, works out each fenQu height and passes them to CreateYaoXianMeshToZhuZi, which
 * reads the model's four corner children into vertex rings. Both paths register new
 * FurnitureInfo3D components in CHouse3D.FurnitureInfoList. They share downLoadWallTextureGObjs
 * and textureAssetDic, so a URL already known there is not requested again and a cached texture is
 * applied at once.
 */
using System.Collections.Generic;
using UnityEngine;
using WebApiCommon;
using System;

/// <summary>
/// 该脚本用于下载资源或创建、修改、替换模型
/// </summary>
public partial class DownloadAndCreateAssect : MonoBehaviour {

    /// <summary>
    /// 创建腰线
    /// </summary>
    /// <param name="_wallDto"></param>
    /// <param name="yaoXianDto"></param>
    /// <param name="proDto"></param>
    /// <param name="yaoxianGObj"></param>
    /// <param name="fenQuGObj"></param>
    /// <returns></returns>
    public GameObject CreateYaoXianGObj(RoomWallDto _wallDto, YaoXianDto yaoXianDto, Products proDto, GameObject yaoxianGObj, GameObject fenQuGObj, bool isCreateAllWall,bool isDownloadTex)
    {

        // Returns the yaoxian object, reusing yaoxianGObj and fenQuGObj when given and creating
        // them when null. isDownloadTex gates every colour and texture step. The YaoXianDto needs
        // a non-null WallTex, because the fenQu object is named and coloured from it.
        ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianGObj begin");

        // I:获取该腰线所在墙面所对应房间
        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(_wallDto.RoomDtoGuid);

        // Only a freshly made yaoxian object is added to CHouse3D.FurnitureInfoList and gets the
        // mesh refresh near the end, so a reused object is not registered twice.
        bool isNewCreate = false;

        // II:创建腰线
        if (yaoxianGObj == null)
        {
            yaoxianGObj = new GameObject();
            isNewCreate = true;
        }

        // Reparenting under yaoXianParent and naming by the DTO GUID let later
        // GetSubGameObjectBySubName lookups find this object again.
        yaoxianGObj.transform.parent = GlobalObject.yaoXianParent.transform;
        yaoxianGObj.name = yaoXianDto.GUID;
        FurnitureInfo3D furnitureInfo3D = null;
        // A reused object keeps its existing FurnitureInfo3D, and the fields below are overwritten
        // so it reflects the current DTO and product.
        if(yaoxianGObj.GetComponent<FurnitureInfo3D>() != null)
        {
            furnitureInfo3D = yaoxianGObj.GetComponent<FurnitureInfo3D>();
        }
        else
        {
            furnitureInfo3D = yaoxianGObj.AddComponent<FurnitureInfo3D>();
        }

        furnitureInfo3D.myProGUID = yaoXianDto.GUID;
        furnitureInfo3D.furniture = yaoxianGObj;
        furnitureInfo3D.dtoParms = proDto;

        furnitureInfo3D.yaoXianDto = yaoXianDto;
        if(isNewCreate) CHouse3D.FurnitureInfoList.Add(furnitureInfo3D);

        yaoxianGObj.tag = "yaoxian";

        float wallHeight = 0.8f * 0.01f;

        // IV : 搜索检索出是否存在 腰线也要对墙体Mesh缩减

        RoomDto yaoXianRoomDto = ShareMethods.GetRoomDtoDataByGUID(yaoXianDto.RoomGUID);

        bool isExisteFQ = false;
        float minWallHeight = 0.8f * 0.01f;
        if (yaoXianRoomDto != null)
        {
            List<YaoXianDto> yaoXianDtosArr = ShareMethods.ReturnCurWallYaoXianNum(null, _wallDto, yaoXianRoomDto.gUID);
            foreach (YaoXianDto yaoXianDto3 in yaoXianDtosArr)
            {
                // ①只要是还存在的腰线
                if (yaoXianDto3 != null && yaoXianDto3.DeleteStatus != 1 && yaoXianDto3.GUID != yaoXianDto.GUID)
                {
                    isExisteFQ = true;

                    // ②如果比当前添加的腰线MarginFloor高
                    if (yaoXianDto3.MarginFloor > yaoXianDto.MarginFloor)
                    {
                        GameObject wallGObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, yaoXianDto3.GUID);
                        wallHeight += -0.003f;
                        minWallHeight += -0.005f;
                    }
                    // ③否则当前添加的腰线位于墙体下端
                    else
                    {
                        wallHeight += 0.003f;
                        minWallHeight += -0.006f;
                    }
                }
            }
        }

        if (!isExisteFQ)
        {

            minWallHeight += -0.003f;
        }

        // The yaoxian body mesh is built with 0.001 and false, whereas each fenQu build below
        // passes 0 and true.
        CreateYaoXianOrFenQuMesh(yaoXianDto, yaoxianGObj, _wallDto, 0.001f, false);

        if (isDownloadTex)
        {
            // A texture URL takes precedence over TexColor. If the URL is already in
            // downLoadWallTextureGObjs, no new request starts: the object is only queued for that
            // URL, and if textureAssetDic already holds the texture the callback runs immediately.
            if (yaoXianDto.YaoXianTex != null && yaoXianDto.YaoXianTex.ProductTexURL != null && yaoXianDto.YaoXianTex.ProductTexURL != "" && yaoXianDto.YaoXianTex.ProductTexURL.Length > 0)
            {
                if (downLoadWallTextureGObjs.ContainsKey(yaoXianDto.YaoXianTex.ProductTexURL))
                {
                    addDownloadWallTextureGobj(yaoXianDto.YaoXianTex.ProductTexURL, yaoxianGObj);
                    if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(yaoXianDto.YaoXianTex.ProductTexURL))
                    {
                        DownLoadWallTextureCallBacks(ShareMethods.shareMethods.textureAssetDic[yaoXianDto.YaoXianTex.ProductTexURL], yaoxianGObj, proDto, yaoXianDto.YaoXianTex.ProductTexURL);
                    }
                }
                else
                {
                    // For an unseen URL the object is queued first, then the download starts with
                    // DownLoadWallTextureCallBacks as its handler, receiving yaoxianGObj and
                    // proDto.
                    addDownloadWallTextureGobj(yaoXianDto.YaoXianTex.ProductTexURL, yaoxianGObj);
                    DownloadManage.downloadManage.downloadTestureAsset2(yaoXianDto.YaoXianTex.ProductTexURL, 0, null, 0, null, 0, new DownloadManage.DownLoadTextureCallBack(DownLoadWallTextureCallBacks), yaoxianGObj, proDto);
                }
            }
            else if (yaoXianDto.YaoXianTex != null && yaoXianDto.YaoXianTex.TexColor != null && yaoXianDto.YaoXianTex.TexColor != "")
            {
                // TexColor is three floats joined by underscores, e.g. "0.5_0.25_1" gives
                // Color(0.5, 0.25, 1); fewer than three parts throws IndexOutOfRangeException.
                string[] rgbTypes = yaoXianDto.YaoXianTex.TexColor.Split('_');
                yaoxianGObj.GetComponent<Renderer>().material.color = new Color(float.Parse(rgbTypes[0]), float.Parse(rgbTypes[1]), float.Parse(rgbTypes[2]));
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianGObj fenQuGObj");

        // Unlike the yaoxian object, a reused fenQu object must already carry FurnitureInfo3D,
        // since the else branch fetches it without a null check.
        bool isNewFenQu = fenQuGObj == null;
        if (fenQuGObj == null)
        {
            fenQuGObj = new GameObject();
        }

        fenQuGObj.transform.parent = GlobalObject.yaoXianParent.transform;
        // The fenQu name is WallTex.GUID; the lower-entry search and the custom-image loop at the
        // end both match on this name.
        fenQuGObj.name = yaoXianDto.WallTex.GUID;
        fenQuGObj.tag = "yaoxianfenqu";

        furnitureInfo3D = null;
        if (isNewFenQu)
        {
            furnitureInfo3D = fenQuGObj.AddComponent<FurnitureInfo3D>();
        }
        else
        {
            furnitureInfo3D = fenQuGObj.GetComponent<FurnitureInfo3D>();
        }

        furnitureInfo3D.myProGUID = yaoXianDto.WallTex.GUID;
        furnitureInfo3D.furniture = fenQuGObj;

        furnitureInfo3D.yaoXianDto = yaoXianDto;

        if (isNewFenQu) CHouse3D.FurnitureInfoList.Add(furnitureInfo3D);

        ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianGObj fenQuGObj Mesh");
        // offsetY starts as the height left between this yaoxian's MarginFloor and the room top,
        // with MarginFloor converted by exceptNum and furnitureScale; the loop below can only
        // lower it.
        float offsetY = (float)(ShareMethods.returnRoomHeight(roomDto) - yaoXianDto.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale);
        // 寻找下方是否有其它腰线
        foreach (YaoXianDto yaoXianDto2 in _wallDto.YaoXianList)
        {
            // 只考虑那些对wallMeshName是同一个，并且是被激活状态的腰线
            if (yaoXianDto2 != null && yaoXianDto2.DeleteStatus != 1 && yaoXianDto.WallMeshName.ToLower() == yaoXianDto2.WallMeshName.ToLower())
            {
                // 如果不是当前新创建的腰线
                if (yaoXianDto2.GUID != yaoXianDto.GUID)
                {
                    // Each other active yaoxian on the same wall mesh (WallMeshName compared
                    // case-insensitively) with a lower MarginFloor has its fenQu object, found by
                    // WallTex.GUID, rebuilt now that this yaoxian sits above it; its colour or
                    // texture and UV settings are then reapplied.
                    if (yaoXianDto2.MarginFloor < yaoXianDto.MarginFloor)
                    {
                        GameObject yaoXianGobj_Find = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, yaoXianDto2.WallTex.GUID);
                        // A lower entry whose fenQu object is not found is skipped without error.
                        if (yaoXianGobj_Find != null)
                        {
                            // 对yaoXianGobj_Find 进行Mesh重置,对wallHeight不处理为0,
                            CreateYaoXianOrFenQuMesh(yaoXianDto2, yaoXianGobj_Find, _wallDto, 0, true);

                            // 下载贴图并重新刷新贴图 （decide是否应该下载贴图）
                            if (isDownloadTex)
                            {
                                // Plain colour is used only when TexColor is set, is not the
                                // all-ones white string and ProductID is "0". Otherwise
                                // ProductTexURL decides: "default" calls the fenQu texture handler
                                // with nulls, and any other value is first replaced by the
                                // product's FloorTexturedownloadURL and then downloaded.
                                if (yaoXianDto2.WallTex.TexColor != null && yaoXianDto2.WallTex.TexColor != "" && yaoXianDto2.WallTex.TexColor != "1.000000_1.000000_1.000000" && yaoXianDto2.WallTex.ProductID == "0")
                                {
                                    string[] rgbTypes = yaoXianDto2.WallTex.TexColor.Split('_');
                                    yaoXianGobj_Find.GetComponent<Renderer>().material.color = new Color(float.Parse(rgbTypes[0]), float.Parse(rgbTypes[1]), float.Parse(rgbTypes[2]));
                                }
                                else if (yaoXianDto2.WallTex != null && yaoXianDto2.WallTex.ProductTexURL != null && yaoXianDto2.WallTex.ProductTexURL != "")
                                {
                                    if (yaoXianDto2.WallTex.ProductTexURL == "default")
                                    {
                                        setYaoXianFenQuTexture(null, yaoXianGobj_Find, null, null);
                                    }
                                    else
                                    {
                                        // The stored URL is overwritten from the looked-up
                                        // product, so the DTO keeps the address that was actually
                                        // requested.
                                        Products _texProDto = CSencesController.Instance.fnGetProducts(yaoXianDto2.WallTex.ProductID, null, null);
                                        yaoXianDto2.WallTex.ProductTexURL = _texProDto.FloorTexturedownloadURL;

                                        addDownloadWallTextureGobj(yaoXianDto2.WallTex.ProductTexURL, yaoXianGobj_Find);

                                        DownloadManage.downloadManage.downloadTestureAsset2(yaoXianDto2.WallTex.ProductTexURL, 0, null, 0, null, 0, new DownloadManage.DownLoadTextureCallBack(setYaoXianFenQuTexture), yaoXianGobj_Find, _texProDto);
                                    }
                                }
                            }

                            // 如果之前贴过贴图更新偏移量或尺寸
                            if (!string.IsNullOrEmpty(yaoXianDto2.WallTex.TexSize))
                            {
                                // UV size, offset and angle go through ShareMethods with the
                                // prefixes "1_", "0_" and "2_". Size and offset are skipped when
                                // empty, but the angle is always sent, e.g. just "2_" when
                                // TexAngle is null or empty.
                                ShareMethods.SetUVMeshChange_Size(yaoXianGobj_Find, "1_" + yaoXianDto2.WallTex.TexSize);
                            }
                            if (!string.IsNullOrEmpty(yaoXianDto2.WallTex.TexOffset))
                            {
                                ShareMethods.SetUVMeshChange_Offset(yaoXianGobj_Find, "0_" + yaoXianDto2.WallTex.TexOffset);
                            }
                            ShareMethods.SetUVMeshChange_Angle(yaoXianGobj_Find, "2_" + yaoXianDto2.WallTex.TexAngle);
                        }
                    }

                    // Only a higher yaoxian whose gap is smaller than the current offsetY replaces
                    // it. E.g. with 2.0 of room space left and higher entries 1.2 and 0.5 above,
                    // offsetY ends at 0.5 whichever order the list has.
                    if (yaoXianDto2.MarginFloor > yaoXianDto.MarginFloor && (float)(yaoXianDto2.MarginFloor - yaoXianDto.MarginFloor) / ShareMethods.exceptNum / ShareMethods.furnitureScale < offsetY)
                    {
                        // The nearest higher trim sets offsetY, the gap up to it.
                        offsetY = (float)(yaoXianDto2.MarginFloor - yaoXianDto.MarginFloor) / ShareMethods.exceptNum / ShareMethods.furnitureScale;
                    }
                }
            }
        }

        // The current fenQu mesh is built only after the lower neighbours are rebuilt. offsetY is
        // not passed here; it feeds the refresh step for new objects.
        CreateYaoXianOrFenQuMesh(yaoXianDto, fenQuGObj, _wallDto, 0, true);

        // 下载贴图并添加贴图
        bool isDownload = false;
        if (isDownloadTex)
        {
            // Same colour-or-texture choice as for the lower entries, now applied to this
            // yaoxian's own fenQu object.
            if (yaoXianDto.WallTex.TexColor != null && yaoXianDto.WallTex.TexColor != "" && yaoXianDto.WallTex.TexColor != "1.000000_1.000000_1.000000" && yaoXianDto.WallTex.ProductID == "0")
            {
                string[] rgbTypes = yaoXianDto.WallTex.TexColor.Split('_');
                fenQuGObj.GetComponent<Renderer>().material.color = new Color(float.Parse(rgbTypes[0]), float.Parse(rgbTypes[1]), float.Parse(rgbTypes[2]));
            }
            else if (yaoXianDto.WallTex != null && yaoXianDto.WallTex.ProductTexURL != null && yaoXianDto.WallTex.ProductTexURL != "")
            {
                if (yaoXianDto.WallTex.ProductTexURL == "default")
                {
                    setYaoXianFenQuTexture(null, fenQuGObj, null, null);
                }
                else
                {
                    Products _texProDto = CSencesController.Instance.fnGetProducts(yaoXianDto.WallTex.ProductID, null, null);
                    yaoXianDto.WallTex.ProductTexURL = _texProDto.FloorTexturedownloadURL;

                    addDownloadWallTextureGobj(yaoXianDto.WallTex.ProductTexURL, fenQuGObj);

                    DownloadManage.downloadManage.downloadTestureAsset2(yaoXianDto.WallTex.ProductTexURL, 0, null, 0, null, 0, new DownloadManage.DownLoadTextureCallBack(setYaoXianFenQuTexture), fenQuGObj, _texProDto);
                    // isDownload is set only when a real product download starts, not for colour
                    // or "default", and it selects the size-based mesh refresh below.
                    isDownload = true;
                }
            }
        }

        // （单个刷新！！！）

        if (ShareMethods.is3D)
        {
            // Wall meshes are refreshed only in 3D mode, before the new-object refresh runs.
            CHouse3D.cHouse3D.RefulshWall(false);
        }

        if (isNewCreate)
        {
            ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianOrFenQuMesh isNewCreate");

            // A new object with a started download and isNewAndProgram false is remeshed from
            // WallTex.TexSize and TexOffset. Otherwise Refresh3DWallMesh uses whatever mainTexture
            // the renderer already has.
            if (isDownload && !isNewAndProgram)
            {
                ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianOrFenQuMesh isNewCreate 22 00 ");
                // I:获取参数，本应该获取主墙面的Size和Offset
                float sizeW = 100, sizeH = 100;
                if (yaoXianDto != null && yaoXianDto.WallTex != null && !string.IsNullOrEmpty(yaoXianDto.WallTex.TexSize))
                {
                    // TexSize "200_150" gives sizeW 200 and sizeH 150. A single field keeps the
                    // 100 by 100 defaults, and an unparsable field becomes 0 because TryParse
                    // zeroes its out value on failure.
                    string[] sizes = yaoXianDto.WallTex.TexSize.Split(new char[] { '_' });
                    if (sizes.Length > 1)
                    {
                        float.TryParse(sizes[0], out sizeW);
                        float.TryParse(sizes[1], out sizeH);
                    }
                }
                float offsetH = 0, offsetW = 0;
                if (yaoXianDto != null && yaoXianDto.WallTex != null && !string.IsNullOrEmpty(yaoXianDto.WallTex.TexOffset))
                {
                    // The first field becomes offsetW and the second offsetH; both default to 0
                    // under the same one-field and parse-failure rules as the size.
                    string[] sizes = yaoXianDto.WallTex.TexOffset.Split(new char[] { '_' });
                    if (sizes.Length > 1)
                    {
                        float.TryParse(sizes[0], out offsetW);
                        float.TryParse(sizes[1], out offsetH);
                    }
                }

                ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianOrFenQuMesh isNewCreate 22");
                ShareMethods.AccordingLengWidthRefreshMesh(fenQuGObj, sizeW, sizeH, offsetY, offsetW, offsetH);
            }
            else
            {
                ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianOrFenQuMesh isNewCreate 33");
                // A fenQu object without a Renderer or material skips this refresh.
                if (fenQuGObj != null && fenQuGObj.GetComponent<Renderer>() != null && fenQuGObj.GetComponent<Renderer>().material != null)
                    ShareMethods.Refresh3DWallMesh(fenQuGObj, fenQuGObj.GetComponent<Renderer>().material.mainTexture, offsetY, isNewAndProgram, proDto);
            }

            // Door and window openings on this wall are regenerated after the fenQu mesh changes,
            // but only for newly created objects.
            CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(_wallDto);
        }

        // Custom images that are not deleted and whose WallGUID equals the fenQu name are
        // recreated in 3D, each started as a coroutine.
        foreach (var key in ShareMethods.currentProgramData.HouseUsedCustomImage)
        {
            if (key.State != (int)PStatus.Deleted && key.WallGUID == fenQuGObj.name)
            {
                StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(key, true, false));
            }
        }


        ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianGObj end");
        return yaoxianGObj;
    }

    /// <summary>
    /// 创建腰线附着到柱子上
    /// </summary>
    /// <param name="zhuZiRoomPro"></param>
    /// <returns></returns>
    public System.Collections.Generic.List<string> CreateYaoXianGObjToZhuZi(RoomProductDto zhuZiRoomPro)
    {

        // Returns null when the DTO, its 3D object or its zhuZiYaoXianList is missing or empty.
        // Otherwise it returns the names of the objects built, which is an empty list if the zhuZi
        // model lacks its four corner children. At most two entries are used.
        ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianGObjToZhuZi begin");

        if(zhuZiRoomPro == null)
        {
            return null;
        }
        GameObject zhuZiGObj = ShareMethods.GetProduct3DGObj(zhuZiRoomPro.gUID);
        if(zhuZiGObj == null)
        {
            return null;
        }

        if (zhuZiRoomPro.zhuZiYaoXianList == null || zhuZiRoomPro.zhuZiYaoXianList.Count == 0)
        {
            return null;
        }

        System.Collections.Generic.List<string> yaoXianNames = new System.Collections.Generic.List<string>();
        YaoXianDto yXDto1 = null;
        YaoXianDto yXDto2 = null;
        // yXDto1 keeps the lowest MarginFloor seen. With two entries, e.g. 1500 then 900, yXDto1
        // becomes 900 and yXDto2 1500, and equal values leave the second entry in yXDto2. With
        // more entries, yXDto2 holds whichever entry the last comparison left there.
        foreach (YaoXianDto yXDto in zhuZiRoomPro.zhuZiYaoXianList)
        {
            if(yXDto1 == null)
            {
                yXDto1 = yXDto;
            }
            else
            {
                if(yXDto1.MarginFloor > yXDto.MarginFloor)
                {
                    yXDto2 = yXDto1;
                    yXDto1 = yXDto;
                }
                else
                {
                    yXDto2 = yXDto;
                }
            }
        }

        // Products are looked up for each entry's yaoxian and fenQu textures; the fenQu product is
        // looked up only when WallTex.ProductID is non-empty.
        Products yXPro1 = null;
        Products fqPro1 = null;
        Products yXPro2 = null;
        Products fqPro2 = null;

        if (yXDto1 != null)
        {
            if (yXDto1.YaoXianTex != null)
                yXPro1 = CSencesController.Instance.fnGetProducts(yXDto1.YaoXianTex.ProductID, null, null);
            if (yXDto1.WallTex != null && !string.IsNullOrEmpty(yXDto1.WallTex.ProductID))
            {
                fqPro1 = CSencesController.Instance.fnGetProducts(yXDto1.WallTex.ProductID, null, null);
            }
        }
        if (yXDto2 != null)
        {
            if (yXDto2.YaoXianTex != null)
                yXPro2 = CSencesController.Instance.fnGetProducts(yXDto2.YaoXianTex.ProductID, null, null);
            if (yXDto2.WallTex != null && !string.IsNullOrEmpty(yXDto2.WallTex.ProductID))
            {
                fqPro2 = CSencesController.Instance.fnGetProducts(yXDto2.WallTex.ProductID, null, null);
            }
        }

        // The third underscore-separated field of realSize is used as wallHeight, in the same
        // units as MarginFloor; e.g. "600_600_2800" gives 2800.
        float wallHeight = float.Parse(zhuZiRoomPro.realSize.Split('_')[2]);

        ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianGObjToZhuZi getZhuZiMian");
        // 获取柱子尺寸，以便于创建腰线
        if (yXDto1 != null)
        {
            // With wallHeight 2800 and entries at 900 and 1500, the lower fenQu spans (1500 - 900)
            // / 1000 = 0.6 and the upper (2800 - 1500) / 1000 = 1.3. A single entry at 900 would
            // span 1.9.
            float tempFQHeight = (wallHeight - (float)yXDto1.MarginFloor) / 1000;
            if (yXDto2 != null)
            {
                tempFQHeight = ((float)yXDto2.MarginFloor - (float)yXDto1.MarginFloor) / 1000;
            }

            // zhuZiDingXianHeight is subtracted when zhuZiDingXianID is set and the height is
            // positive. It applies to the lower entry only when that entry is the only one, and to
            // the upper entry whenever there is one.
            if (yXDto2 == null && !string.IsNullOrEmpty(zhuZiRoomPro.zhuZiDingXianID) && zhuZiRoomPro.zhuZiDingXianHeight > 0)
            {
                tempFQHeight -= zhuZiRoomPro.zhuZiDingXianHeight / ShareMethods.exceptNum;
            }

            // A MarginFloor above wallHeight overrides all of the above with a fenQu height of
            // 0.01.
            if (yXDto1.MarginFloor > wallHeight)
            {
                tempFQHeight = 0.01f;
            }
            // ProductTexURL on the DTO is replaced with the product's FloorTexturedownloadURL
            // before the mesh call, which reads that field when choosing cache or download.
            if (yXDto1.YaoXianTex != null && yXPro1 != null)
            {
                yXDto1.YaoXianTex.ProductTexURL = yXPro1.FloorTexturedownloadURL;
            }
            if (yXDto1.WallTex != null && fqPro1 != null)
            {
                yXDto1.WallTex.ProductTexURL = fqPro1.FloorTexturedownloadURL;
            }

            GameObject yXGObj1 = CreateYaoXianMeshToZhuZi(zhuZiRoomPro, yXDto1, tempFQHeight, yXPro1, fqPro1, zhuZiGObj);
            // Only objects that were actually built add their names to the list.
            if(yXGObj1!=null)
                yaoXianNames.Add(yXGObj1.name);
        }

        if (yXDto2 != null)
        {
            float tempFQHeight = (wallHeight - (float)yXDto2.MarginFloor) / 1000;
            if(!string.IsNullOrEmpty(zhuZiRoomPro.zhuZiDingXianID) && zhuZiRoomPro.zhuZiDingXianHeight > 0)
            {
                tempFQHeight -= zhuZiRoomPro.zhuZiDingXianHeight / ShareMethods.exceptNum;
            }
            if(yXDto2.MarginFloor > wallHeight)
            {
                tempFQHeight = 0.01f;
            }
            if(yXDto2.YaoXianTex != null && yXPro2 != null)
            {
                yXDto2.YaoXianTex.ProductTexURL = yXPro2.FloorTexturedownloadURL;
            }
            if (yXDto2.WallTex != null && fqPro2 != null)
            {
                yXDto2.WallTex.ProductTexURL = fqPro2.FloorTexturedownloadURL;
            }

            GameObject yXGObj2 = CreateYaoXianMeshToZhuZi(zhuZiRoomPro, yXDto2, tempFQHeight, yXPro2, fqPro2, zhuZiGObj);
            if (yXGObj2 != null)
                yaoXianNames.Add(yXGObj2.name);
        }

        ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianGObjToZhuZi end");

        return yaoXianNames;
    }

    /// <summary>
    /// 在柱子上创建腰线及其分区
    /// </summary>
    /// <param name="zhuZiProDto"></param>
    /// <param name="yaoXianDto"></param>
    /// <param name="fenQuHeight"></param>
    /// <param name="yaoXianPro"></param>
    /// <param name="fenQuPro"></param>
    /// <param name="zhuZiGObj"></param>
    private GameObject CreateYaoXianMeshToZhuZi(RoomProductDto zhuZiProDto,YaoXianDto yaoXianDto,float fenQuHeight, Products yaoXianPro, Products fenQuPro, GameObject zhuZiGObj)
    {

        // Returns null and builds nothing unless the zhuZi's first child has sub-objects
        // Furniture01 to Furniture04. Otherwise it returns the yaoxian object and also creates or
        // updates its fenQu object.
        ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianMeshToZhuZi begin");

        List<Vector3> gzObjVect3 = new List<Vector3>();
        GameObject zhuZiChildGObj = zhuZiGObj.transform.GetChild(0).gameObject;
        bool isR = true;
        for (int i = 0; i < 4; i++)
        {
            if (ShareMethods.GetSubGameObjectBySubName(zhuZiChildGObj, "Furniture0" + (i + 1).ToString()) == null)
            {
                isR = false;
                break;
            }
        }
        if(isR == false)
        {
            return null;
        }
        for (int i = 0; i < 4; i++)
        {
            GameObject gzSubObj = ShareMethods.GetSubGameObjectBySubName(zhuZiChildGObj, "Furniture0" + (i + 1).ToString());
            // Each corner's first mesh vertex is taken in world space. The corner object is then
            // reattached to the same parent, so the hierarchy is unchanged afterwards.
            gzSubObj.transform.parent = null;
            Mesh gzMesh = gzSubObj.GetComponent<MeshFilter>().mesh;
            Vector3 gzObjV = gzSubObj.transform.TransformPoint(gzMesh.vertices[0]);

            // Inserting the third corner at index 1 orders the points as Furniture01, 03, 02, 04:
            // [A], then [A,B], then [A,C,B], then [A,C,B,D]. Points are scaled by 1000 here and
            // divided by 1000 again when the vertices are built.
            if (i == 2)
            {
                gzObjVect3.Insert(1, gzObjV * 1000f);
            }
            else
            {
                gzObjVect3.Add(gzObjV * 1000f);
            }

            gzSubObj.transform.parent = zhuZiChildGObj.transform;
        }

        // 扩展顺序点
        gzObjVect3 = ShareMethods.shareMethods.kuoZhanV3(gzObjVect3, 4);

        List<Vector3> thisWallVec3 = new List<Vector3>();
        List<Vector3> thisFenQuVec3 = new List<Vector3>();

        // MarginFloor and Width are converted to scene units through exceptNum and furnitureScale,
        // whereas fenQuHeight arrives already divided by 1000.
        float yaoxianEgde = (float)yaoXianDto.MarginFloor / ShareMethods.exceptNum / ShareMethods.furnitureScale;
        float yaoxianWidth = (float)yaoXianDto.Width / ShareMethods.exceptNum / ShareMethods.furnitureScale;
        // Walks the ring backwards, pairing each point with the one before it and wrapping index 0
        // to the last. Every edge adds four yaoxian vertices from yaoxianEgde to yaoxianEgde +
        // yaoxianWidth, and four fenQu vertices from the yaoxian top to yaoxianEgde + fenQuHeight.
        for (int i = gzObjVect3.Count - 1; i >= 0; i--)
        {
            Vector3 tempRoomWallVector3 = gzObjVect3[i] / 1000;

            #region 腰线Mesh互动，为了侧边有材质（用多边形转起来的也比较好）
            thisWallVec3.Add(new Vector3(tempRoomWallVector3.x, yaoxianEgde, tempRoomWallVector3.z));
            thisWallVec3.Add(new Vector3(tempRoomWallVector3.x, yaoxianEgde + yaoxianWidth, tempRoomWallVector3.z));

            thisFenQuVec3.Add(new Vector3(tempRoomWallVector3.x, yaoxianEgde + yaoxianWidth, tempRoomWallVector3.z));
            thisFenQuVec3.Add(new Vector3(tempRoomWallVector3.x, yaoxianEgde + fenQuHeight, tempRoomWallVector3.z));

            Vector3 tempRoomWallVector3_Right = Vector3.zero;
            if (i == 0)
            {
                tempRoomWallVector3_Right = gzObjVect3[gzObjVect3.Count - 1] / 1000;
            }
            else
            {
                tempRoomWallVector3_Right = gzObjVect3[i - 1] / 1000;
            }
            thisWallVec3.Add(new Vector3(tempRoomWallVector3_Right.x, yaoxianEgde, tempRoomWallVector3_Right.z));
            thisWallVec3.Add(new Vector3(tempRoomWallVector3_Right.x, yaoxianEgde + yaoxianWidth, tempRoomWallVector3_Right.z));

            thisFenQuVec3.Add(new Vector3(tempRoomWallVector3_Right.x, yaoxianEgde + yaoxianWidth, tempRoomWallVector3_Right.z));
            thisFenQuVec3.Add(new Vector3(tempRoomWallVector3_Right.x, yaoxianEgde + fenQuHeight, tempRoomWallVector3_Right.z));

            #endregion
        }

        // 腰线
        bool isNewCreate = false;
        // The yaoxian object is looked up by GUID under yaoXianParent, so a repeated call updates
        // the same object instead of adding another.
        GameObject yaoXianGobj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, yaoXianDto.GUID);
        if (yaoXianGobj == null)
        {
            yaoXianGobj = new GameObject();
            isNewCreate = true;
        }

        yaoXianGobj.transform.parent = GlobalObject.yaoXianParent.transform;
        yaoXianGobj.name = yaoXianDto.GUID;

        FurnitureInfo3D yaofurnitureInfo3D = null;
        if (yaoXianGobj.GetComponent<FurnitureInfo3D>() != null)
        {
            yaofurnitureInfo3D = yaoXianGobj.GetComponent<FurnitureInfo3D>();
        }
        else
        {
            yaofurnitureInfo3D = yaoXianGobj.AddComponent<FurnitureInfo3D>();
        }

        yaofurnitureInfo3D.myProGUID = yaoXianDto.GUID;
        yaofurnitureInfo3D.furniture = yaoXianGobj;
        yaofurnitureInfo3D.dtoParms = yaoXianPro;
        // parentWall points at the zhuZi's 3D object for both objects built here.
        yaofurnitureInfo3D.parentWall = ShareMethods.GetProduct3DGObj(zhuZiProDto.gUID);

        yaofurnitureInfo3D.yaoXianDto = yaoXianDto;

        if (isNewCreate) CHouse3D.FurnitureInfoList.Add(yaofurnitureInfo3D);

        yaoXianGobj.tag = "yaoxian";

        // The yaoxian band is built with false and 0; the fenQu band below is built with true and
        // fenQuHeight.
        CreateYaoXianOrFenQuMeshOnZhuZi(yaoXianDto, yaoXianGobj, zhuZiProDto, false, 0, thisWallVec3);

        // Same cache-or-download choice as on walls, but here it is not gated by any download
        // flag.
        if (yaoXianDto.YaoXianTex != null && yaoXianDto.YaoXianTex.ProductTexURL != null && yaoXianDto.YaoXianTex.ProductTexURL != "" && yaoXianDto.YaoXianTex.ProductTexURL.Length > 0)
        {
            if (downLoadWallTextureGObjs.ContainsKey(yaoXianDto.YaoXianTex.ProductTexURL))
            {
                addDownloadWallTextureGobj(yaoXianDto.YaoXianTex.ProductTexURL, yaoXianGobj);
                if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(yaoXianDto.YaoXianTex.ProductTexURL))
                {
                    DownLoadWallTextureCallBacks(ShareMethods.shareMethods.textureAssetDic[yaoXianDto.YaoXianTex.ProductTexURL], yaoXianGobj, yaoXianPro, yaoXianDto.YaoXianTex.ProductTexURL);
                }
            }
            else
            {
                addDownloadWallTextureGobj(yaoXianDto.YaoXianTex.ProductTexURL, yaoXianGobj);

                DownloadManage.downloadManage.downloadTestureAsset2(yaoXianDto.YaoXianTex.ProductTexURL, 0, null, 0, null, 0, new DownloadManage.DownLoadTextureCallBack(DownLoadWallTextureCallBacks), yaoXianGobj, yaoXianPro);
            }
        }
        else if (yaoXianDto.YaoXianTex != null && yaoXianDto.YaoXianTex.TexColor != null && yaoXianDto.YaoXianTex.TexColor != "")
        {
            string[] rgbTypes = yaoXianDto.YaoXianTex.TexColor.Split('_');
            yaoXianGobj.GetComponent<Renderer>().material.color = new Color(float.Parse(rgbTypes[0]), float.Parse(rgbTypes[1]), float.Parse(rgbTypes[2]));
        }

        ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianGObj fenQuGObj");

        // An existing fenQu object with the name WallTex.GUID is reused.
        GameObject fenQuGObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.yaoXianParent, yaoXianDto.WallTex.GUID);
        if (fenQuGObj == null)
        {
            fenQuGObj = new GameObject();
        }

        fenQuGObj.transform.parent = GlobalObject.yaoXianParent.transform;
        fenQuGObj.name = yaoXianDto.WallTex.GUID;
        fenQuGObj.tag = "yaoxianfenqu";

        FurnitureInfo3D furnitureInfo3D = fenQuGObj.GetComponent<FurnitureInfo3D>();
        if(furnitureInfo3D == null)
        {
            furnitureInfo3D = fenQuGObj.AddComponent<FurnitureInfo3D>();
        }

        furnitureInfo3D.myProGUID = yaoXianDto.WallTex.GUID;
        furnitureInfo3D.furniture = fenQuGObj;

        furnitureInfo3D.yaoXianDto = yaoXianDto;
        furnitureInfo3D.parentWall = ShareMethods.GetProduct3DGObj(zhuZiProDto.gUID);

        // The fenQu info is registered based on the yaoxian object's isNewCreate flag, so it is
        // added to the list whenever its yaoxian object was new.
        if (isNewCreate) CHouse3D.FurnitureInfoList.Add(furnitureInfo3D);

        ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianGObj fenQuGObj Mesh");

        CreateYaoXianOrFenQuMeshOnZhuZi(yaoXianDto, fenQuGObj, zhuZiProDto, true, fenQuHeight, thisFenQuVec3);

        // Same colour-or-texture rule as on walls. "default" sets the default wall material and
        // then calls the fenQu texture handler with nulls, and a texture already in
        // textureAssetDic is applied straight away.
        if (yaoXianDto.WallTex.TexColor != null && yaoXianDto.WallTex.TexColor != "" && yaoXianDto.WallTex.TexColor != "1.000000_1.000000_1.000000" && yaoXianDto.WallTex.ProductID == "0")
        {
            string[] rgbTypes = yaoXianDto.WallTex.TexColor.Split('_');
            fenQuGObj.GetComponent<Renderer>().material.color = new Color(float.Parse(rgbTypes[0]), float.Parse(rgbTypes[1]), float.Parse(rgbTypes[2]));
        }
        else if (yaoXianDto.WallTex != null && yaoXianDto.WallTex.ProductTexURL != null && yaoXianDto.WallTex.ProductTexURL != "")
        {
            if (yaoXianDto.WallTex.ProductTexURL == "default")
            {
                CHouse3D.cHouse3D.setWallDefMat(fenQuGObj, null);
                setYaoXianFenQuTextureOnZhuZi(null, fenQuGObj, null, null);
            }
            else
            {
                Products _texProDto = CSencesController.Instance.fnGetProducts(yaoXianDto.WallTex.ProductID, null, null);
                yaoXianDto.WallTex.ProductTexURL = _texProDto.FloorTexturedownloadURL;

                if (downLoadWallTextureGObjs.ContainsKey(yaoXianDto.WallTex.ProductTexURL))
                {
                    addDownloadWallTextureGobj(yaoXianDto.WallTex.ProductTexURL, fenQuGObj);
                    if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(yaoXianDto.WallTex.ProductTexURL))
                    {
                        setYaoXianFenQuTextureOnZhuZi(ShareMethods.shareMethods.textureAssetDic[yaoXianDto.WallTex.ProductTexURL], fenQuGObj, _texProDto, _texProDto.FloorTexturedownloadURL);
                    }
                }
                else
                {
                    addDownloadWallTextureGobj(yaoXianDto.WallTex.ProductTexURL, fenQuGObj);

                    DownloadManage.downloadManage.downloadTestureAsset2(yaoXianDto.WallTex.ProductTexURL, 0, null, 0, null, 0, new DownloadManage.DownLoadTextureCallBack(setYaoXianFenQuTextureOnZhuZi), fenQuGObj, _texProDto);
                }
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("CreateYaoXianGObj end");

        return yaoXianGobj;
    }
}
