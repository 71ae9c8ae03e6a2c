using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using UnityEngine;

public partial class DownloadAndCreateAssect : MonoBehaviour
{
    /// <summary>
    /// 天花贴图。
    /// </summary>
    private IEnumerator ModificationCellingTexture(Products proDto, string waitingGUID)
    {
        // Coroutine that finishes a pending ceiling or beam texture load for the key waitingGUID.
        // All the work runs in its first step; it then yields once and ends. Nothing changes
        // unless the key is still waiting in waitingLoadDic with proDto's ID and a loading box is
        // registered under that key.
        ShareMethods.shareMethods.AddLogStrMessage("ModificationCellingTexture begin");
        // Stays null when the texture for this URL is not yet in textureAssetDic. In that case the
        // ceiling branch below does nothing, while the beam branch assigns this null as
        // mainTexture.
        Texture2D qiuquURlAsset = null;
        if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
        {
            qiuquURlAsset = ShareMethods.shareMethods.textureAssetDic[proDto.FloorTexturedownloadURL];
        }
        // Lookups go through this snapshot copy of waitingLoadDic, while the removals at the end
        // act on the live dictionary.
        Dictionary<string, string> waitingLoadDic2 = new Dictionary<string, string>(waitingLoadDic);
        ShareMethods.shareMethods.AddLogStrMessage("ModificationCellingTexture begin 11");
        string keyStr = waitingGUID;
        if (waitingLoadDic2.ContainsKey(keyStr))
        {
            ShareMethods.shareMethods.AddLogStrMessage("ModificationCellingTexture begin 22");
            // The product check drops stale results. Suppose this load started for product "9",
            // and a newer drop then replaced the entry so the key maps to "12": the IDs differ,
            // and this call only yields and exits.
            if (waitingLoadDic2[keyStr] == proDto.ID && _3DLoadingBoxDic.ContainsKey(keyStr))
            {
                ShareMethods.shareMethods.AddLogStrMessage("ModificationCellingTexture begin 33");
                GameObject curHitObj = _3DLoadingBoxDic[keyStr];
                curHitObj.AfterDownloaded();
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationCellingTexture key = "+ keyStr);
                // Keys containing "_LiangZhuTexture" follow the pattern built in
                // ModificationWallPaperData's furniture path, product GUID + "_LiangZhuTexture";
                // every other key is handled as a room ceiling.
                if (keyStr.Contains("_LiangZhuTexture"))
                {
                    ShareMethods.shareMethods.AddLogStrMessage("ModificationCellingTexture begin 44");
                    // Split('_')[0] takes the text before the first underscore, so a key
                    // "abc_LiangZhuTexture" gives "abc", the product GUID, provided the GUID has
                    // no underscore of its own. The first child of that product's object holds the
                    // pieces to paint.
                    GameObject liangGo = ShareMethods.GetProduct3DGObj(waitingGUID.Split('_')[0]).transform.GetChild(0).gameObject;
                    for (int i = 0; i < liangGo.transform.childCount; i++)
                    {
                        GameObject tempLiangGo = liangGo.transform.GetChild(i).gameObject;
                        // Children whose name contains "_xnt" are skipped. Each other child gets a
                        // light grey color of 240/255 on every channel with full alpha, together
                        // with the texture, and the load status is reported once per painted
                        // child.
                        if(!tempLiangGo.name.ToLower().Contains("_xnt"))
                        {
                            tempLiangGo.GetComponent<Renderer>().material.color = new Color(240f / 255f, 240f / 255f, 240f / 255f, 255f / 255f);
                            tempLiangGo.GetComponent<Renderer>().material.mainTexture = qiuquURlAsset;
                            if (ShareMethods.is3D && proDto != null)
                            {
                                CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
                            }
                        }
                    }
                    ShareMethods.shareMethods.AddLogStrMessage("ModificationCellingTexture begin 55");
                }
                else 
                {
                    ShareMethods.shareMethods.AddLogStrMessage("ModificationCellingTexture begin 66");
                    GameObject curQTObj = null;
                    GameObject curQDObj = null;
                    // The loading box's name up to its first underscore is used as the room GUID.
                    // The call fills curQDObj and curQTObj for that room, and only curQDObj is
                    // painted here.
                    ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(curHitObj.name.Split('_')[0], out curQDObj, out curQTObj);
                    ShareMethods.shareMethods.AddLogStrMessage("ModificationCellingTexture begin 77");
                    if (curQDObj != null && qiuquURlAsset != null)
                    {
                        // The material is swapped through ChangeFloorMaterial first; only then are
                        // the white color and the cached texture set on it.
                        ChangeFloorMaterial.changeFloorMaterial(curQDObj, false);
                        curQDObj.GetComponent<Renderer>().material.color = Color.white;
                        curQDObj.GetComponent<Renderer>().material.mainTexture = qiuquURlAsset;
                        // For defaultKouBan products the mesh is rebuilt to the room's ceiling
                        // tile size. TexSize is read as "width_height", so "600_300" gives 600 by
                        // 300. A null, empty or differently split value keeps the 300 by 300
                        // default, and float.Parse throws FormatException if either part is not a
                        // number.
                        if(proDto.proSort == ProduceSortList.defaultKouBan)
                        {
                            RoomDto curRoomDto = ShareMethods.GetRoomDtoDataByGUID(curQDObj.name.Split('_')[0]);
                            float curWidth = 300;
                            float curHight = 300;
                            if (curRoomDto.CeilingTex != null && curRoomDto.CeilingTex.TexSize != "" && curRoomDto.CeilingTex.TexSize != null && curRoomDto.CeilingTex.TexSize.Split('_').Length == 2)
                            {
                                curWidth = float.Parse(curRoomDto.CeilingTex.TexSize.Split('_')[0]);
                                curHight = float.Parse(curRoomDto.CeilingTex.TexSize.Split('_')[1]);
                            }
                            ShareMethods.Refresh3DFloorMesh(curQDObj, curWidth, curHight, false);
                        }
                        if (ShareMethods.is3D && proDto != null)
                        {
                            CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
                        }
                    }
                    ShareMethods.shareMethods.AddLogStrMessage("ModificationCellingTexture begin 88");
                }
                ShareMethods.shareMethods.AddLogStrMessage("ModificationCellingTexture begin 99");
                // Cleanup comes last. The box entry goes through _3DLoadingBoxDic's Destroy
                // helper, then the key leaves loadingBoxs and waitingLoadDic, so a later drop on
                // the same target is no longer seen as pending.
                _3DLoadingBoxDic.Destroy(keyStr);
                ShareMethods.shareMethods.AddLogStrMessage("ModificationCellingTexture begin 10");
                if (loadingBoxs.ContainsKey(keyStr))
                {
                    loadingBoxs.Remove(keyStr);
                }
                if (waitingLoadDic.ContainsKey(keyStr))
                {
                    waitingLoadDic.Remove(keyStr);
                }
            }
        }
        // Yields one frame after all the work; the snapshot is then released by clearing the local
        // reference.
        yield return 0;
        waitingLoadDic2 = null;
        ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorTexture end");
    }
    /// <summary>
    /// 墙面整体贴图。
    /// </summary>
    private void ModificationWallPaperAllOrSingle(Products proDto, GameObject curHitObj, Vector3 curHitPoint)
    {
        // Entry point for a wall drop. With a multi-selection in lastoverList, each selected
        // object is processed with insertUndoRedo left false, and one AddWallTexture undo step
        // covers them all. With no selection, the single hit object is processed with
        // insertUndoRedo true. Either way the selection is cleared and the house layout is written
        // afterwards.
        ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaperAllOrSingle");

        if (DragProductToU3D.dragProductToU3D.lastoverList.Count > 0)
        {
            List<string> oldJsonList = new List<string>();
            List<string> allGuidList = new List<string>();
            // Null objects and objects without a parent are still passed on;
            // ModificationWallPaperData rejects a null object through fnDragProDontAdd(true) and
            // returns.
            foreach (GameObject curObj in DragProductToU3D.dragProductToU3D.lastoverList)
            {
                if (curObj != null && curObj.transform.parent != null)
                {
                    RoomWallDto curWallData = ShareMethods.GetWallDataByGUID(curObj.transform.parent.name);
                    // Each wall is serialized once, before its first change. Two selected sides of
                    // one wall therefore give a single JSON snapshot of the state before the drop:
                    // sides A and B of wall W add one entry for W.
                    if (curWallData != null && !allGuidList.Contains(curWallData.gUID))
                    {
                        allGuidList.Add(curWallData.gUID);
                        oldJsonList.Add(Newtonsoft.Json.JsonConvert.SerializeObject(curWallData));
                    }
                }
                ModificationWallPaperData(proDto, curObj, curHitPoint);
            }
            // No undo step is recorded when none of the selected objects resolved to wall data,
            // for instance when all of them were null.
            if (oldJsonList.Count > 0)
            {
                CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddWallTexture, null, null, oldJsonList);
            }
        }
        else
        {
            ModificationWallPaperData(proDto, curHitObj, curHitPoint, true);
        }
        // The selection is cleared even when every call above was rejected, so the next drop
        // starts with an empty list.
        DragProductToU3D.dragProductToU3D.lastoverList.Clear();
        ShareMethods.shareMethods.writeCurHouseLayoutData();
    }
    /// <summary>
    /// 墙面贴图。
    /// </summary>
    public void ModificationWallPaperData(Products proDto, GameObject curHitObj, Vector3 curHitPoint, bool insertUndoRedo = false)
    {
        // Decides what the hit object is, updates the matching DTO, and starts the color change or
        // texture load. The early rejections call fnDragProDontAdd(true) before returning;
        // accepted target kinds call it with false before any change is made.
        if (curHitObj == null)
        {
            CSencesController.Instance.fnDragProDontAdd(true);
            return;
        }
        // Objects whose name contains "furniture" in any case, but not "_floor", are handled as a
        // beam-style product. The sibling whose name contains "_xnt" carries its FurnitureInfo3D,
        // and only defaultZhuZi or defaultLiang sorts are accepted. If no such sibling exists,
        // nothing happens and fnDragProDontAdd is not called.
        if (curHitObj.name.ToLower().Contains("furniture") && !curHitObj.name.ToLower().Contains("_floor"))
        {
            ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaperData furniture");
            GameObject liangGameObj = null;
            GameObject curLiangWallMesh = curHitObj.transform.parent.gameObject;
            for (int j = 0; j < curLiangWallMesh.transform.childCount; j++)
            {
                if (curLiangWallMesh.transform.GetChild(j).gameObject.name.ToLower().Contains("_xnt"))
                {
                    liangGameObj = curLiangWallMesh.transform.GetChild(j).gameObject;
                    break;
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaperData furniture 1111");
            if (liangGameObj != null)
            {
                FurnitureInfo3D curFurnitureInfo3D = liangGameObj.GetComponent<FurnitureInfo3D>();
                if (curFurnitureInfo3D != null)
                {
                    if (curFurnitureInfo3D.myProSort == ProduceSortList.defaultZhuZi || curFurnitureInfo3D.myProSort == ProduceSortList.defaultLiang)
                    {
                        CSencesController.Instance.fnDragProDontAdd(false);
                    }
                    else
                    {
                        CSencesController.Instance.fnDragProDontAdd(true);
                        return;
                    }
                }
                else
                {
                    CSencesController.Instance.fnDragProDontAdd(true);
                    return;
                }
                

                // A pending load under GUID + "_LiangZhuTexture" blocks a second one for the same
                // product. Otherwise the texture product ID and URL are stored on the product's
                // DTO, the layout is written, and createLiangZhuLoadingBox takes over.
                string loadKey = curFurnitureInfo3D.myProGUID + "_LiangZhuTexture";
                if (!waitingLoadDic.ContainsKey(loadKey))
                {
                    ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaperData furniture 22222");
                    RoomProductDto liangInRoomDto = ShareMethods.GetProductDataByGUID(curFurnitureInfo3D.myProGUID);
                    if (liangInRoomDto != null)
                    {
                        liangInRoomDto.liangZhuTexProID = proDto.ID;
                        liangInRoomDto.liangZhuTexProImgDownloadURL = proDto.FloorTexturedownloadURL;
                        ShareMethods.shareMethods.writeCurHouseLayoutData();
                        StartCoroutine(createLiangZhuLoadingBox(liangInRoomDto, liangGameObj, proDto));
                    }
                }
            }
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaperData !!!! furniture");
            // Any other target must be a WallMesh object or carry the yaoxianfenqu or SGXFloor
            // tag.
            if (!curHitObj.name.Contains("WallMesh") && !curHitObj.CompareTag("yaoxianfenqu") && !curHitObj.CompareTag("SGXFloor"))
            {
                CSencesController.Instance.fnDragProDontAdd(true);
                return;
            }
            else
            {
                CSencesController.Instance.fnDragProDontAdd(false);
            }
            RoomWallDto curWall = null;
            RoomProductDto shiGaoXianRoomPro = null;
            if (curHitObj.CompareTag("yaoxianfenqu"))
            {

                // A yaoxianfenqu piece whose parentWall is tagged Furniture belongs to a product
                // rather than a wall. Its WallGUID is therefore looked up as product data, and the
                // load goes through CreateFurWallLoadingBox. If that lookup fails, the method
                // returns after fnDragProDontAdd(false) has already been sent.
                if (curHitObj.GetComponent<FurnitureInfo3D>() != null && curHitObj.GetComponent<FurnitureInfo3D>().parentWall != null && curHitObj.GetComponent<FurnitureInfo3D>().parentWall.CompareTag("Furniture"))
                {
                    ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaperData yaoxianfenqu fur");
                    FurnitureInfo3D curYaoXian3DInfo = curHitObj.GetComponent<FurnitureInfo3D>();
                    YaoXianDto curYaoXianDto = curYaoXian3DInfo.yaoXianDto;
                    shiGaoXianRoomPro = ShareMethods.GetProductDataByGUID(curYaoXian3DInfo.yaoXianDto.WallGUID);
                    if (shiGaoXianRoomPro == null)
                    {
                        return;
                    }
                
                    // ID "0" marks a color product: its Name becomes TexColor, the product ID and
                    // URL are cleared, and the color is applied immediately with no loading box.
                    // Texture products do the reverse, setting ID and URL and clearing TexColor.
                    if (proDto.ID == "0")
                    {
                        if (curYaoXianDto.WallTex == null)
                        {
                            curYaoXianDto.WallTex = new MyTextureDto();
                        }
                        curYaoXianDto.WallTex.TexColor = proDto.Name;
                        curYaoXianDto.WallTex.ProductID = null;
                        curYaoXianDto.WallTex.ProductTexURL = null;
                        ChangeWallTextureColor(curHitObj, proDto);
                    }
                    else
                    {
                        if (curYaoXianDto.WallTex == null)
                        {
                            curYaoXianDto.WallTex = new MyTextureDto();
                        }
                        curYaoXianDto.WallTex.ProductID = proDto.ID;
                        curYaoXianDto.WallTex.ProductTexURL = proDto.FloorTexturedownloadURL;
                        curYaoXianDto.WallTex.TexColor = null;
                        // A piece that is already waiting keeps its current load; only its DTO
                        // fields change.
                        if (!waitingLoadDic.ContainsKey(curYaoXianDto.GUID))
                        {
                            if (!waitingLoadDic.ContainsKey(curYaoXianDto.GUID))
                            {
                                waitingLoadDic.Add(curYaoXianDto.GUID, proDto.ID);
                            }
                            StartCoroutine(CreateFurWallLoadingBox(curHitObj, proDto, shiGaoXianRoomPro));
                        }
                    }
                }
                else
                {
                    ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaperData yaoxianfenqu !!! fur");
                    FurnitureInfo3D curYaoXian3DInfo = curHitObj.GetComponent<FurnitureInfo3D>();
                    YaoXianDto curYaoXianDto = curYaoXian3DInfo.yaoXianDto;
                    // A yaoxianfenqu piece on a room wall resolves its wall by WallGUID, and an
                    // unknown wall ends the method with no further change.
                    curWall = ShareMethods.GetWallDataByGUID(curYaoXian3DInfo.yaoXianDto.WallGUID);
                    if (curWall == null)
                    {
                        return;
                    }


                    if (proDto.ID == "0" && curWall != null)
                    {
                        if (curYaoXianDto.WallTex == null)
                        {
                            curYaoXianDto.WallTex = new MyTextureDto();
                        }
                        curYaoXianDto.WallTex.TexColor = proDto.Name;
                        curYaoXianDto.WallTex.ProductID = null;
                        curYaoXianDto.WallTex.ProductTexURL = null;
                        ChangeWallTextureColor(curHitObj, proDto);
                    }
                    else
                    {
                        // On this path, a texture change records an AddYaoXianTexture undo step
                        // whenever the wall is found, regardless of insertUndoRedo. The step is
                        // taken before the DTO fields are overwritten.
                        RoomWallDto curWall2 = ShareMethods.GetWallDataByGUID(curYaoXianDto.WallGUID);
                        if (curWall2 != null)
                        {
                            CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddYaoXianTexture, curWall2);
                        }
                        if (curYaoXianDto.WallTex == null)
                        {
                            curYaoXianDto.WallTex = new MyTextureDto();
                        }
                        curYaoXianDto.WallTex.ProductID = proDto.ID;
                        curYaoXianDto.WallTex.ProductTexURL = proDto.FloorTexturedownloadURL;
                        curYaoXianDto.WallTex.TexColor = null;
                        // If a load is already pending, the entry is replaced so it maps to the
                        // new product ID. The texture is then fetched directly with
                        // setYaoXianFenQuTexture as the callback, without creating another box.
                        // Otherwise a new box is created in mode 0.
                        if (waitingLoadDic.ContainsKey(curYaoXianDto.GUID))
                        {
                            waitingLoadDic.Remove(curYaoXianDto.GUID);
                            if (!waitingLoadDic.ContainsKey(curYaoXianDto.GUID))
                            {
                                waitingLoadDic.Add(curYaoXianDto.GUID, proDto.ID);
                            }
                            DownloadManage.downloadManage.downloadTestureAsset2(proDto.FloorTexturedownloadURL, proDto.FloorTextureResourceSize, null, 0, null, 0, setYaoXianFenQuTexture, curHitObj, proDto, 0);
                        }
                        else
                        {
                            if (!waitingLoadDic.ContainsKey(curYaoXianDto.GUID))
                            {
                                waitingLoadDic.Add(curYaoXianDto.GUID, proDto.ID);
                            }
                            StartCoroutine(CreateWallLoadingBox(curHitObj, proDto, curWall, 0));
                        }
                    }
                }

            }
            else if (curHitObj.CompareTag("SGXFloor"))
            {
                ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaperData SGXFloor");
                // An SGXFloor piece sits two levels below the object whose _xnt child, found by
                // getXNT, holds the product DTO; the wall comes from that DTO's wallGUID. Only
                // texture products are handled here, so a color product changes nothing after
                // fnDragProDontAdd(false).
                if (curHitObj.transform.parent != null && curHitObj.transform.parent.parent != null)
                {
                    GameObject xntGobj = CHouse3D_Drag.getXNT(curHitObj.transform.parent.parent.gameObject);
                    if (xntGobj.GetComponent<FurnitureInfo3D>() != null)
                    {
                        FurnitureInfo3D shiGaoXianFenQu3D = xntGobj.GetComponent<FurnitureInfo3D>();
                        if (shiGaoXianFenQu3D.GetMyProductDto() != null)
                        {
                            shiGaoXianRoomPro = shiGaoXianFenQu3D.GetMyProductDto();
                            curWall = ShareMethods.GetWallDataByGUID(shiGaoXianRoomPro.wallGUID);
                            if (proDto.ID != "0")
                            {
                                if(insertUndoRedo)
                                {
                                    CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddShiGaoXianTexture, null, shiGaoXianRoomPro);
                                }
                                
                                // Before the new product is written, the previous one is looked up
                                // and kept in tempProDto when its ID is non-null, not "0" and
                                // longer than one character.
                                if (shiGaoXianRoomPro.ProductFloor.ProductID != null && shiGaoXianRoomPro.ProductFloor.ProductID != "0" && shiGaoXianRoomPro.ProductFloor.ProductID.Length > 1)
                                {
                                    tempProDto = CSencesController.Instance.fnGetProducts(shiGaoXianRoomPro.ProductFloor.ProductID);
                                }
                                shiGaoXianRoomPro.ProductFloor.ProductID = proDto.ID;
                                shiGaoXianRoomPro.ProductFloor.ProductTexURL = proDto.FloorTexturedownloadURL;
                                // Boxes are started unless the wall's GUID is already pending, and
                                // a missing wall counts as not pending. Every sibling whose name
                                // contains the hit name gets its own mode 1 box, so a hit on "P1"
                                // also matches a sibling "P12".
                                if (curWall == null || !waitingLoadDic.ContainsKey(curWall.gUID))
                                {
                                    for (int i = 0; i < curHitObj.transform.parent.childCount; i++)
                                    {
                                        Transform curChildTransForm = curHitObj.transform.parent.GetChild(i);
                                        if(curChildTransForm.name.Contains(curHitObj.name))
                                        {
                                            StartCoroutine(CreateWallLoadingBox(curChildTransForm.gameObject, proDto, curWall, 1, shiGaoXianRoomPro));
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaperData !!!! SGXFloor");
                if (curHitObj != null && curHitObj.transform.parent != null)
                {
                    // Wall mesh sides are matched to wall data by their parent's name.
                    curWall = ShareMethods.GetWallDataByGUID(curHitObj.transform.parent.name);
                    // A color product is applied at once, and the side is marked with isTexture
                    // value 2 plus the color name. This branch picks side A by any capital "A" in
                    // the mesh name, while the texture branch below looks for "_A".
                    if(proDto.ID == "0" && curWall != null)
                    {
                        if(insertUndoRedo)
                        {
                            CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddWallTexture, curWall);
                        }
                        
                        ChangeWallTextureColor(curHitObj, proDto);
                        if (curHitObj.name.Contains("A"))
                        {
                            // A CreateStatus of 0 is treated as a load still running on that side:
                            // the change is refused with a toast asking the user to wait until the
                            // wall texture has loaded.
                            if (curWall.CreateStatus_MeshA == 0)
                            {
                                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("有墙面正在加载贴图请加载完再更换", 0);
                                return;
                            }
                            curWall.isTextureA = 2;
                            curWall.WallmeshATextureID = proDto.ID;
                            curWall.WallmeshAcolor = proDto.Name;
                            curWall.WallMeshATex.ProductID = proDto.ID;
                            curWall.WallMeshATex.TexColor = proDto.Name;
                        }
                        else
                        {
                            if (curWall.CreateStatus_MeshB == 0)
                            {
                                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("有墙面正在加载贴图请加载完再更换", 0);
                                return;
                            }
                            curWall.isTextureB = 2;
                            curWall.WallmeshBTextureID = proDto.ID;
                            curWall.WallmeshBcolor = proDto.Name;
                            curWall.WallMeshBTex.ProductID = proDto.ID;
                            curWall.WallMeshBTex.TexColor = proDto.Name;
                        }
                        
                    }
                    else if(curWall != null)
                    {
                        // For a texture product, the side is marked with isTexture value 1 and its
                        // color fields are emptied. CreateStatus is set to 0, so later drops on
                        // this side get the toast above while it stays 0.
                        if(insertUndoRedo)
                        {
                            CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddWallTexture, curWall);
                        }
                        
                        if (curHitObj.name.Contains("_A"))
                        {
                            if (curWall.CreateStatus_MeshA == 0)
                            {
                                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("有墙面正在加载贴图请加载完再更换", 0);
                                return;
                            }
                            curWall.isTextureA = 1;
                            curWall.WallmeshATextureID = proDto.ID;
                            curWall.WallMeshATex.ProductID = proDto.ID;
                            curWall.WallmeshAcolor = "";
                            curWall.WallMeshATex.TexColor = "";
                            curWall.CreateStatus_MeshA = 0;
                        }
                        else
                        {
                        
                            if (curWall.CreateStatus_MeshB == 0)
                            {
                                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("有墙面正在加载贴图请加载完再更换", 0);
                                return;
                            }
                            curWall.isTextureB = 1;
                            curWall.WallmeshBTextureID = proDto.ID;
                            curWall.WallMeshBTex.ProductID = proDto.ID;
                            curWall.WallmeshBcolor = "";
                            curWall.WallMeshBTex.TexColor = "";
                            curWall.CreateStatus_MeshB = 0;
                        }
                        // When the wall already has a pending entry and a box under its GUID, the
                        // entry is repointed at the new product. downLoadProductDtoAsset is then
                        // asked for it with a cache DTO named after the existing box, and no new
                        // box is made. If the stored box is null, only the entry changes.
                        if (waitingLoadDic.ContainsKey(curWall.gUID) && _3DLoadingBoxDic.ContainsKey(curWall.gUID))
                        {
                            waitingLoadDic.Remove(curWall.gUID);
                            if (!waitingLoadDic.ContainsKey(curWall.gUID))
                            {
                                waitingLoadDic.Add(curWall.gUID, proDto.ID);
                            }
                            if (_3DLoadingBoxDic.ContainsKey(curWall.gUID))
                            {
                                RoomProductDto cacheDto = new RoomProductDto();
                                if(_3DLoadingBoxDic[curWall.gUID] != null)
                                {
                                    cacheDto.gUID = _3DLoadingBoxDic[curWall.gUID].name;
                                    DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, downloadAssetEnd, cacheDto,curWall.gUID);
                                }
                            }
                        }
                        else
                        {
                            // Otherwise the wall GUID is registered, and every sibling whose name
                            // contains the hit mesh name gets its own mode 2 box.
                            if (!waitingLoadDic.ContainsKey(curWall.gUID))
                            {
                                waitingLoadDic.Add(curWall.gUID, proDto.ID);
                            }
                            for (int i = 0; i < curHitObj.transform.parent.childCount; i++)
                            {
                                Transform curChildTransForm = curHitObj.transform.parent.GetChild(i);
                                if (curChildTransForm.name.Contains(curHitObj.name))
                                {
                                    StartCoroutine(CreateWallLoadingBox(curChildTransForm.gameObject, proDto, curWall, 2));
                                }
                            }
                        }
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaperData end");
    }

    /// <summary>
    /// Coroutine that shows a placeholder box on a target and starts or completes its texture. The
    /// callers use parentnumber 2 for a wall mesh side, 1 for an SGXFloor piece and 0 for a
    /// wall-mounted yaoxianfenqu piece. It waits one frame first and does nothing if proDto or its
    /// texture URL is null.
    /// </summary>
    public IEnumerator CreateWallLoadingBox(GameObject curHitObj, Products proDto, RoomWallDto cWall, int parentnumber, RoomProductDto shiGaoXianRoomPro = null)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWallLoadingBox  start");
        yield return 0;
        GameObject addBoxGameObject = null;
        Vector3 curHitPoint = new Vector3(0, 0, 0);
        if (proDto != null && proDto.FloorTexturedownloadURL != null)
        {
            if (parentnumber == 2)
            {
                if(curHitObj != null && curHitObj.GetComponent<WallMeshInfo>() != null)
                {
                    WallMeshInfo curWallMeshInfo = curHitObj.GetComponent<WallMeshInfo>();
                    if (curWallMeshInfo.points != null && curWallMeshInfo.points.Count >= 3)
                    {
                        // Mode 2 centers the box between the first and third mesh points. Moving
                        // by half their distance is the midpoint, so (0,0,0) and (4,2,0) give
                        // (2,1,0). Fewer than three points, or no WallMeshInfo, leaves the origin.
                        curHitPoint = Vector3.MoveTowards(curWallMeshInfo.points[0], curWallMeshInfo.points[2], Vector3.Distance(curWallMeshInfo.points[0], curWallMeshInfo.points[2]) / 2);
                    }
                }
            }
            else if (parentnumber == 1 && curHitObj != null && curHitObj.transform.parent != null && curHitObj.transform.parent.parent != null)
            {
                // Mode 1 uses the grandparent's position, the same object the SGXFloor path reads
                // the product from.
                curHitPoint = curHitObj.transform.parent.parent.position;
            }
            else
            {
                if (curHitObj != null)
                {
                    curHitPoint = curHitObj.transform.position;
                }
            }
            // The box is a thin slab of scale (1, 0.05, 1) cloned from the gaLoadingBoxWinAndDoor
            // template, with a BoxCollider of the same size.
            float x = 1.0f; float y = 0.05f; float z = 1.0f;
            Vector3 scale = new Vector3(x, y, z);
            addBoxGameObject = GameObject.Instantiate(CHouse3D_DragObject.current.gaLoadingBoxWinAndDoor, curHitPoint, CHouse3D_DragObject.current.gaLoadingBoxWinAndDoor.transform.rotation);
            addBoxGameObject.transform.localScale = scale;
            Vector3 tempV3 = CHouse3D_DragObject.current.gaLoadingBoxWinAndDoor.transform.localEulerAngles;
            BoxCollider boxCollider = addBoxGameObject.AddComponent<BoxCollider>();
            boxCollider.size = scale;
            string hitPointXOrZ = "";
            // In mode 2 the mesh name picks the side and the loadingBoxs key. "_b" is tested first
            // in lower case, so a name containing both "_b" and "_a" counts as side B. "_panding"
            // meshes are keyed by wall GUID plus the full mesh name, and plain sides by wall GUID
            // plus "_B" or "_A".
            if (parentnumber == 2)
            {
                if(curHitObj != null)
                {
                    if (curHitObj.name.ToLower().Contains("_b"))
                    {
                        if (curHitObj.name.ToLower().Contains("_panding"))
                        {
                            if (!loadingBoxs.ContainsKey(cWall.gUID + curHitObj.name))
                            {
                                loadingBoxs.Add(cWall.gUID + curHitObj.name, curHitObj.name);
                            }
                            hitPointXOrZ = curHitObj.name;
                        }
                        else
                        {
                            if (!loadingBoxs.ContainsKey(cWall.gUID + "_B"))
                            {
                                loadingBoxs.Add(cWall.gUID + "_B", "wall_b");
                            }
                            hitPointXOrZ = "B";
                        }
                        // Side B is turned an extra 180 degrees. For a wall angle of 30, side B
                        // adds a yaw of -210 and side A adds -30, on top of the template rotation.
                        addBoxGameObject.transform.Rotate(tempV3.x, -(ShareMethods.GetWallAngle(null, curHitObj.transform.parent.name) + 180), tempV3.z);
                    }
                    else if (curHitObj.name.ToLower().Contains("_a"))
                    {
                        if (curHitObj.name.ToLower().Contains("_panding"))
                        {
                            if (!loadingBoxs.ContainsKey(cWall.gUID + curHitObj.name))
                            {
                                loadingBoxs.Add(cWall.gUID + curHitObj.name, curHitObj.name);
                            }
                            hitPointXOrZ = curHitObj.name;
                        }
                        else
                        {
                            if (!loadingBoxs.ContainsKey(cWall.gUID + "_A"))
                            {
                                loadingBoxs.Add(cWall.gUID + "_A", "wall_a");
                            }
                            hitPointXOrZ = "A";
                        }
                        addBoxGameObject.transform.Rotate(tempV3.x, -ShareMethods.GetWallAngle(null, curHitObj.transform.parent.name), tempV3.z);
                    }
                }
            }
            else if (parentnumber == 1)
            {
                addBoxGameObject.transform.position = curHitPoint;
            }
            else
            {
                // Mode 0 reads the yaoxian DTO again by GUID and registers that GUID in
                // loadingBoxs.
                if (curHitObj != null && curHitObj.GetComponent<FurnitureInfo3D>() != null)
                {
                    if (curHitObj.GetComponent<FurnitureInfo3D>().yaoXianDto != null)
                    {
                        YaoXianDto curYaoXianDto = ShareMethods.shareMethods.getYaoXianDtoByGUID(curHitObj.GetComponent<FurnitureInfo3D>().yaoXianDto.GUID);
                        if (curYaoXianDto != null)
                        {
                            if (!loadingBoxs.ContainsKey(curYaoXianDto.GUID))
                            {
                                loadingBoxs.Add(curYaoXianDto.GUID, "yaoxian");
                            }
                        }
                    }
                }
                
            }
            // Whatever the rotation above, the local x angle is then forced to -90 while y and z
            // are kept.
            addBoxGameObject.transform.localEulerAngles = new Vector3(-90, addBoxGameObject.transform.localEulerAngles.y, addBoxGameObject.transform.localEulerAngles.z);

            // The box's name becomes its key in _3DLoadingBoxDic and waitingLoadDic below. It is
            // the SGXFloor product GUID in mode 1, wall GUID + "_" + side or mesh name in mode 2
            // (for example "W_A"), and the yaoxian GUID in mode 0. If none applies, the
            // instantiated object keeps its own name.
            if (parentnumber == 1 && shiGaoXianRoomPro != null)
            {
                addBoxGameObject.name = shiGaoXianRoomPro.gUID;
            }
            else if (parentnumber == 2)
            {
                addBoxGameObject.name = cWall.gUID + "_" + hitPointXOrZ;
            }
            else if (parentnumber == 0)
            {
                if (curHitObj != null && curHitObj.GetComponent<FurnitureInfo3D>() != null)
                {
                    if (curHitObj.GetComponent<FurnitureInfo3D>().yaoXianDto != null)
                    {
                        YaoXianDto curYaoXianDto = ShareMethods.shareMethods.getYaoXianDtoByGUID(curHitObj.GetComponent<FurnitureInfo3D>().yaoXianDto.GUID);
                        if (curYaoXianDto != null)
                        {
                            addBoxGameObject.name = curYaoXianDto.GUID;
                        }
                    }
                }
            }
            if (curHitObj != null)
            {
                // Parenting after positioning keeps the box's world position and rotation, since
                // assigning Transform.parent preserves them.
                addBoxGameObject.transform.parent = curHitObj.transform;
            }
            // Any existing entry under the same name is replaced by the new box.
            if (_3DLoadingBoxDic.ContainsKey(addBoxGameObject.name))
            {
                _3DLoadingBoxDic.Remove(addBoxGameObject.name);
                _3DLoadingBoxDic.Add(addBoxGameObject.name, addBoxGameObject);
            }
            else
            {
                _3DLoadingBoxDic.Add(addBoxGameObject.name, addBoxGameObject);
            }
            RoomProductDto cacheDto = new RoomProductDto();
            cacheDto.gUID = addBoxGameObject.name;
            // An entry already waiting under this name keeps its earlier product ID.
            if (!waitingLoadDic.ContainsKey(addBoxGameObject.name))
            {
                waitingLoadDic.Add(addBoxGameObject.name, proDto.ID);
            }
            // In mode 2, a cached texture finishes at once through a synchronous downloadAssetEnd
            // call. Otherwise DownloadManage fetches the asset and calls downloadAssetEnd with the
            // box name as the key.
            if (parentnumber == 2)
            {
                if (proDto.FloorTexturedownloadURL != null)
                {
                    if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
                    {
                        downloadAssetEnd(proDto, cacheDto, false, addBoxGameObject.name);
                    }
                    else
                    {
                        DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, downloadAssetEnd, cacheDto, addBoxGameObject.name);
                    }

                }
            }
            else if(parentnumber == 1)
            {
                // Mode 1 resets the box's local rotation to zero, undoing the -90 tilt set above.
                // The object is always added to downLoadWallTextureGObjs under the texture URL.
                // The texture is applied directly only when the URL was already listed and is
                // cached; otherwise a download with setShiGaoXianFenQuTexture as the callback is
                // requested.
                addBoxGameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
                if (downLoadWallTextureGObjs.ContainsKey(proDto.FloorTexturedownloadURL))
                {
                    addDownloadWallTextureGobj(proDto.FloorTexturedownloadURL,curHitObj);
                    if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
                    {
                        setShiGaoXianFenQuTexture(ShareMethods.shareMethods.textureAssetDic[proDto.FloorTexturedownloadURL], curHitObj, proDto, proDto.FloorTexturedownloadURL);
                    }
                    else
                    {
                        DownloadManage.downloadManage.downloadTestureAsset2(proDto.FloorTexturedownloadURL, proDto.FloorTextureResourceSize, null, 0, null, 0, setShiGaoXianFenQuTexture, curHitObj, proDto, 0);
                    }
                }
                else
                {
                    addDownloadWallTextureGobj(proDto.FloorTexturedownloadURL, curHitObj);
                    DownloadManage.downloadManage.downloadTestureAsset2(proDto.FloorTexturedownloadURL, proDto.FloorTextureResourceSize, null, 0, null, 0, setShiGaoXianFenQuTexture, curHitObj, proDto, 0);
                }

            }
            else
            {
                // Mode 0 differs from mode 1 in one case: when the URL is already listed but not
                // yet cached, the object is only added to the list, and no further download is
                // requested here.
                if (downLoadWallTextureGObjs.ContainsKey(proDto.FloorTexturedownloadURL))
                {
                    addDownloadWallTextureGobj(proDto.FloorTexturedownloadURL, curHitObj);
                    if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
                    {
                        setYaoXianFenQuTexture(ShareMethods.shareMethods.textureAssetDic[proDto.FloorTexturedownloadURL], curHitObj, proDto, proDto.FloorTexturedownloadURL);
                    }
                }
                else
                {
                    addDownloadWallTextureGobj(proDto.FloorTexturedownloadURL, curHitObj);
                    DownloadManage.downloadManage.downloadTestureAsset2(proDto.FloorTexturedownloadURL, proDto.FloorTextureResourceSize, null, 0, null, 0, setYaoXianFenQuTexture, curHitObj, proDto, 0);
                }
            }
            
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateWallLoadingBox  end");
    }
}
