/*
 * Manages the cache of loaded textures and 3D objects behind the room scene. It frees textures
 * that mini-version products no longer show, tears down wall and room objects and drops cache
 * entries for products whose use count is zero, and keeps those use counts in step with a room's
 * surfaces and products. clearAllminiDontUsedTex collects candidate texture URLs, spares any still
 * shown by another mini product's renderers, then destroys the rest.
 * displayRenderImgOrPanoramaClearAll3D zeroes every count and runs clearDontUsedProByIDs with
 * nothing excluded, setting isClearAll3D so that a later closeRenderImgOrPanoramaDisplay3D
 * rebuilds the 3D view; the two must be called in that order. Static factories build default
 * LightDto records, and the remaining helpers remove product-bound lights, release unused assets
 * in a coroutine and derive small-image file names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class ShareMethods : MonoBehaviour
{
    /// <summary>
    /// clearAllminiDontUsedTex
    /// </summary>
    public void clearAllminiDontUsedTex(List<string> keys, GameObject minimodel, bool isDelete = false)
    {
        // Builds its result in three passes: collect candidate texture URLs into keyDic (true
        // means destroy), flip to false any URL a kept renderer still shows, then destroy what
        // stays true. minimodel is read for every mini-version product that has a 3D object, so it
        // must be non-null whenever such a product exists.
        Dictionary<string, bool> keyDic = new Dictionary<string, bool>();
        shareMethods.AddLogStrMessage("clearAllminiDontUsedTex 11");
        List<Renderer> rendererList = new List<Renderer>();
        // miniKeys holds the diffuse URLs of the current product only; every path out of a mini
        // product's iteration clears it, so it is empty when each product starts and one product's
        // URLs never qualify another's textures.
        List<string> miniKeys = new List<string>();

        foreach (RoomProductDto product in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (product == null || product.DeleteStatus == 1)
            {
                miniKeys.Clear();
                continue;
            }
            // Only products flagged isMiniVersion take part; all others add no candidates and no
            // renderers.
            if (product.isMiniVersion)
            {
                foreach (RoomProductMiniModelChangeMat mat in product.miniModelChangeMat)
                {
                    if (mat == null)
                        continue;
                    if (!string.IsNullOrEmpty(mat.DiffuseUrl))
                    {
                        miniKeys.Add(mat.DiffuseUrl);
                    }
                }
                // Products without a scene object add no candidates and no renderers, but their
                // miniKeys are still cleared below.
                GameObject gobj = GetProduct3DGObj(product.gUID);
                if (gobj != null)
                {
                    List<Renderer> renderers = gobj.transform.GetComponentsInChildren<Renderer>().ToList();
                    // Delete path, taken only for the product whose gUID appears in minimodel's
                    // name: its own textures become candidates, limited to URLs that match one of
                    // its diffuse overrides.
                    if (isDelete && minimodel.name.Contains(product.gUID))
                    {
                        foreach (Renderer r in renderers)
                        {
                            foreach (Material mat in r.materials.ToList())
                            {
                                if (mat.HasProperty("_MainTex") && mat.mainTexture != null)
                                {
                                    // Reverse lookup: scans textureAssetDic for the entry whose
                                    // value is this very texture object. With no match,
                                    // FirstOrDefault returns a default pair whose Key is null,
                                    // which the next check rejects. The scan is linear in the
                                    // dictionary size for each material.
                                    string url = shareMethods.textureAssetDic.FirstOrDefault(q => q.Value == mat.mainTexture).Key;
                                    if (!string.IsNullOrEmpty(url) && !keyDic.Keys.Contains(url) && miniKeys.Contains(url))
                                    {
                                        keyDic.Add(url, true);
                                        // Renderer.materials gives this renderer's own material
                                        // instances, so this detaches the candidate texture from
                                        // this product's material; it is nulled even if another
                                        // renderer later spares the texture from destruction.
                                        mat.mainTexture = null;
                                    }
                                }
                            }
                        }
                        // Skipping the AddRange below keeps this product's renderers out of
                        // rendererList, so its own materials cannot spare the textures just
                        // marked.
                        miniKeys.Clear();
                        continue;
                    }
                    else if(minimodel.name.Contains(product.gUID)&&keys!=null)
                    {
                        // Keep path: caller-supplied keys become candidates unless the product's
                        // own model textures reference them. Example: keys ["a","b","c"] with
                        // proKeys holding "b" marks "a" and "c" true.
                        List<ProductModelTextures> proTextures = CSencesController.Instance.fnGetProAllModelTextures(product.productID);
                        List<string> proKeys = new List<string>();
                        // proKeys gathers all four URL fields of each model texture,
                        // de-duplicated, as the set that must survive.
                        foreach (ProductModelTextures t in proTextures)
                        {
                            if (!string.IsNullOrEmpty(t.ImageU3DUrl)&&!proKeys.Contains(t.ImageU3DUrl))
                            {
                                proKeys.Add(t.ImageU3DUrl);
                            }
                            if (!string.IsNullOrEmpty(t.ImageTextureUrl) && !proKeys.Contains(t.ImageTextureUrl))
                            {
                                proKeys.Add(t.ImageTextureUrl);
                            }
                            if (!string.IsNullOrEmpty(t.SmallImageTextureUrl) && !proKeys.Contains(t.SmallImageTextureUrl))
                            {
                                proKeys.Add(t.SmallImageTextureUrl);
                            }
                            if (!string.IsNullOrEmpty(t.smallImageU3DUrl) && !proKeys.Contains(t.smallImageU3DUrl))
                            {
                                proKeys.Add(t.smallImageU3DUrl);
                            }
                        }
                        foreach (string key in keys)
                        {
                            if (string.IsNullOrEmpty(key))
                                continue;
                            // The Contains guard matters because Dictionary.Add throws on a key
                            // that is already present.
                            if (!keyDic.Keys.Contains(key)&&!proKeys.Contains(key))
                            {
                                keyDic.Add(key, true);
                            }
                        }
                    }
                    // Every mini product with a 3D object, except the one handled by the delete
                    // path, contributes its renderers, including the keep-path product itself.
                    rendererList.AddRange(renderers);
                }
                miniKeys.Clear();
            }
        }
        shareMethods.AddLogStrMessage("clearAllminiDontUsedTex 22");
        // With no candidates, nothing is scanned, destroyed or unloaded, so the unload and
        // collection below run only when something may be freed.
        if (keyDic.Keys.Count > 0)
        {
            // A candidate is spared if a kept renderer still uses it. Every material with a main
            // texture on each renderer is examined.
            foreach (Renderer r in rendererList)
            {
                foreach (Material mat in r.materials.ToList())
                {
                    if (mat.HasProperty("_MainTex") && mat.mainTexture != null)
                    {
                        string url = shareMethods.textureAssetDic.FirstOrDefault(q => q.Value == mat.mainTexture).Key;
                        if (string.IsNullOrEmpty(url) || !keyDic.ContainsKey(url))
                            continue;
                        // A spared URL stays in keyDic with false so the destroy loop skips it.
                        // Example: if candidate "b" is also the main texture on another mini
                        // product's material, keyDic["b"] turns false and that texture survives.
                        keyDic[url] = false;
                        continue;
                    }
                }
            }
            shareMethods.AddLogStrMessage("clearAllminiDontUsedTex 33");
            foreach (string key in keyDic.Keys)
            {
                if (string.IsNullOrEmpty(key))
                    continue;

                // Candidates never loaded into textureAssetDic are ignored. DestroyImmediate frees
                // the asset at once, and the entry is removed so no later lookup returns a
                // destroyed object.
                if (keyDic[key] && shareMethods.textureAssetDic.ContainsKey(key))
                {
                    DestroyImmediate(shareMethods.textureAssetDic[key]);
                    shareMethods.textureAssetDic.Remove(key);
                }
            }
            shareMethods.AddLogStrMessage("clearAllminiDontUsedTex 44");
            // UnloadUnusedAssets starts an unload of assets no longer referenced, and GC.Collect
            // then runs a full managed collection; both are costly and run only when at least one
            // candidate existed.
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
        shareMethods.AddLogStrMessage("clearAllminiDontUsedTex end");
    }

    /// <summary>
    /// clearDontUsedProByIDs
    /// </summary>
    public void clearDontUsedProByIDs(List<string> proIDs, RoomDto room = null)
    {
        // Three stages run in order: rooms are passed to ClearOtherRoomObj, wall 3D objects that
        // pass the room test are destroyed, then cache entries are dropped for products whose use
        // count is zero and which are not in proIDs. A null proIDs excludes nothing, so every
        // zero-count product is processed.
        shareMethods.AddLogStrMessage("clearDontUsedProByIDs begin");
        // floorIDs collects the distinct floor texture IDs of live rooms; those IDs are matched
        // against product IDs later to keep floor textures in textureAssetDic.
        List<string> floorIDs = new List<string>();
        // isfirst is true only for the first room other than room, so ClearOtherRoomObj receives
        // true once per call and false afterwards.
        bool isfirst=true;
        foreach (RoomDto r in currentProgramData.RoomList)
        {
            if (r != null&&r.DeleteStatus== 0 && !string.IsNullOrEmpty(r.floorTextureID)&& !floorIDs.Contains(r.floorTextureID))
            {
                floorIDs.Add(r.floorTextureID);
            }
            // The loop covers every room in RoomList whatever its DeleteStatus. With a room given,
            // that room itself is skipped; with none, every room is passed with a null second
            // argument.
            if (room != null)
            {
                if (r.gUID != room.gUID) {
                    if (isfirst)
                    {
                        DrawRoomScript.drawRoomScript.ClearOtherRoomObj(r, room,isfirst);
                        isfirst = false;
                    }
                    else
                    {
                        DrawRoomScript.drawRoomScript.ClearOtherRoomObj(r, room, isfirst);
                    }
                } 
            }else
            {
                DrawRoomScript.drawRoomScript.ClearOtherRoomObj(r, null);
            }
            
        }
        // Each live wall with both endpoints resolved is checked against the live rooms. The flag
        // set in this loop marks walls whose 3D object is kept, and only walls for which no room
        // sets it are destroyed.
        foreach (RoomWallDto w in currentProgramData.WallList)
        {
            if (w == null || w.DeleteStatus == 1)
                continue;
                RoomPointDto startR = null;
                RoomPointDto endR = null;
                GetWallBeginAndEndPoint(w, out startR, out endR);
            if(startR!=null && endR != null) { 
                bool isDelete = false;
                foreach (RoomDto r in currentProgramData.RoomList)
                {
                    if (r == null || r.DeleteStatus == 1)
                        continue;
                    // The midpoint depends only on the wall, so it is the same for every room in
                    // this loop.
                    Vector2 centerP = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(startR.MyV2(),endR.MyV2());
                    // A room holding the start point tests the end point and the midpoint against
                    // its walls; a false result for either sets the flag and stops the room scan.
                    // The end-point branch below mirrors this with the start point.
                    if (r.PointGUIDList.Contains(startR.gUID))
                    {
                        if (!TriangleInPolygonOuterOther_lantavia(r.WallGUIDList, endR.MyV2())||!TriangleInPolygonOuterOther_lantavia(r.WallGUIDList, centerP))
                        {
                            isDelete = true;
                            break;
                        }
                    }
                    if (r.PointGUIDList.Contains(endR.gUID))
                    {
                        if (!TriangleInPolygonOuterOther_lantavia(r.WallGUIDList, startR.MyV2())|| !TriangleInPolygonOuterOther_lantavia(r.WallGUIDList, centerP))
                        {
                            isDelete = true;
                            break;
                        }

                    }
                }
                // When isDelete is true, the wall object is left in place; when false, it goes
                // through the teardown below.
                if (!isDelete)
                {
                    GameObject wallgobj = GetWall3DGObj(w);
                    if (wallgobj != null)
                    {
                        // Each child is unregistered by the part of its name before the first
                        // underscore: a child named "abc_2" is unregistered as "abc", and a name
                        // without an underscore is passed whole. This runs before
                        // DestroyImmediate, because a destroyed object's name can no longer be
                        // read.
                        for (int i = 0; i < wallgobj.transform.childCount; i++)
                        {
                            if (wallgobj.transform.GetChild(i) != null)
                            {
                                GameObject child = wallgobj.transform.GetChild(i).gameObject;
                                AccurateDrawCreateGObj.current.RemoveHasRender3D(child.name.Split('_')[0]);
                            }
                        }
                        DrawRoomScript.drawRoomScript.deleteYaoXianTiJiaoXianDingXianByWall(w,null);
                        // The wall is taken out of all3DWallParent before it is destroyed, so that
                        // list no longer holds it.
                        CHouse3D.all3DWallParent.Remove(wallgobj);
                        DestroyImmediate(wallgobj);
                        wallgobj = null;
                    }
                   
                }
            }
        }
        // Only zero-count products with at least one file URL are processed. Their URLs are
        // removed from the cache dictionaries and from downloadedURL; no object is destroyed here.
        if (_3DUsedPro != null && _3DUsedPro.Keys.Count > 0)
        {
            foreach (string k in _3DUsedPro.Keys)
            {
                if (proIDs == null || !proIDs.Contains(k))
                {
                    UsedProDto dto = _3DUsedPro[k];
                    if (dto.usedNum == 0 && dto.fileURLs != null && dto.fileURLs.Count > 0)
                    {
                       
                        foreach (string url in dto.fileURLs)
                        {
                            // A URL in textureAssetDic is dropped only when the product is not one
                            // of the floor texture IDs. For a floor product the check falls
                            // through to loaderObjectDic, so a matching loader entry can still be
                            // removed. Example: productID "F1" in floorIDs keeps its
                            // textureAssetDic entry.
                            if (textureAssetDic.ContainsKey(url) && !floorIDs.Contains(dto.productID))
                            {
                                UnityEngine.Object o = textureAssetDic[url];
                                textureAssetDic.Remove(url);
                                // downloadedURL is updated in both branches, so it stays in step
                                // with the two caches.
                                downloadedURL.Remove(url);
                            }
                            else if (loaderObjectDic.ContainsKey(url))
                            {
                                UnityEngine.Object o = loaderObjectDic[url];
                                loaderObjectDic.Remove(url);
                                downloadedURL.Remove(url);
                            }
                        }
                    }
                }
            }
           
        }
        shareMethods.AddLogStrMessage("clearDontUsedProByIDs end");
    }

    /// <summary>
    /// displayRenderImgOrPanoramaClearAll3D
    /// </summary>
    public void displayRenderImgOrPanoramaClearAll3D()
    {
        // Zeroing every usedNum first makes each product with file URLs eligible in
        // clearDontUsedProByIDs. Passing null twice means no product ID is excluded and every room
        // goes to ClearOtherRoomObj with a null room.
        shareMethods.AddLogStrMessage("displayRenderImgOrPanoramaClearAll3D");
        // isClearAll3D records that the 3D scene was cleared; closeRenderImgOrPanoramaDisplay3D
        // reads it to decide whether to rebuild.
        isClearAll3D = true;
        foreach (UsedProDto dto in shareMethods._3DUsedPro.Values)
        {
            dto.usedNum = 0;
        }
        clearDontUsedProByIDs(null,null);
        
        shareMethods.AddLogStrMessage("displayRenderImgOrPanoramaClearAll3D end");
    }

    /// <summary>
    /// closeRenderImgOrPanoramaDisplay3D
    /// </summary>
    public void closeRenderImgOrPanoramaDisplay3D()
    {
        // The rebuild happens only after a clear and while ShareMethods.is3D holds. The loading
        // indicator is shown, then HomeMode returns through BirdEyeView and every other mode
        // through Go3D(false).
        shareMethods.AddLogStrMessage("closeRenderImgOrPanoramaDisplay3D");
        if (isClearAll3D && ShareMethods.is3D)
        {
            CUserInterface.fnSetLoading("1");
            shareMethods.AddLogStrMessage("closeRenderImgOrPanoramaDisplay3D go3D");
            if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
            {
                DrawRoomScript.drawRoomScript.BirdEyeView();
            }
            else
            {
                DrawRoomScript.drawRoomScript.Go3D(false);
            }
        }
        // The flag is reset on every path, so a second close without a new clear does not rebuild
        // again.
        isClearAll3D = false;
        shareMethods.AddLogStrMessage("closeRenderImgOrPanoramaDisplay3D end");
    }

    /// <summary>
    /// getNumTypeByCategoryID
    /// </summary>
    public int getNumTypeByCategoryID(ProduceSortList proSort, int category)
    {
        // Returns 2 for the four listed sort values, 1 when isOnlyCreateIn3D accepts the category,
        // and 0 otherwise. The sort check runs first, so for those four values the category is
        // never consulted; for example, defaultDiBanID gives 2 whatever the category.
        shareMethods.AddLogStrMessage("getNumTypeByCategoryID");
        int numType = 0;
        if (proSort == ProduceSortList.defaultDiZhuanID
            ||proSort == ProduceSortList.defaultDiBanID
            || proSort == ProduceSortList.defaultBoDaXian
            || proSort == ProduceSortList.defaultSolriRel)
        {
            numType = 2;
        }
        else if (shareMethods.isOnlyCreateIn3D(category))
        {
            numType = 1;
        }
        shareMethods.AddLogStrMessage("getNumTypeByCategoryID end numType = "+ numType.ToString());
        return numType;
    }

    /// <summary>
    /// createOrRemoveProductNumByRoom
    /// </summary>
    public void createOrRemoveProductNumByRoom(RoomDto room, bool isCreate)
    {
        // A null room returns before logging, so the later room != null checks always pass.
        if (room == null)
            return;
        // Every product ID reachable from the room goes to createProToUsed when isCreate is true
        // and to removeProToUsed otherwise, in the order ceiling, floor, BoDaXian items, walls,
        // products. An ID qualifies only if it is non-null, non-empty and not "0", and an ID used
        // in several places is counted once per place, so calling with true and then false on an
        // unchanged room pairs up every call.
        shareMethods.AddLogStrMessage("createOrRemoveProductNumByRoom");
        if (room!=null && room.CeilingTex != null)
        {
            if (room.CeilingTex.ProductID != null && room.CeilingTex.ProductID != "" && room.CeilingTex.ProductID != "0")
            {
                shareMethods.AddLogStrMessage("createOrRemoveProductNumByRoom room.CeilingTex");
                if (isCreate)
                {
                    shareMethods.createProToUsed(room.CeilingTex.ProductID);
                }
                else
                {
                    shareMethods.removeProToUsed(room.CeilingTex.ProductID);
                }
            }
        }
        if (room != null && room.FloorTex != null)
        {
            if (room.FloorTex.ProductID != null && room.FloorTex.ProductID != "" && room.FloorTex.ProductID != "0")
            {
                shareMethods.AddLogStrMessage("createOrRemoveProductNumByRoom room.FloorTex");
                if (isCreate)
                {
                    shareMethods.createProToUsed(room.FloorTex.ProductID);
                }
                else
                {
                    shareMethods.removeProToUsed(room.FloorTex.ProductID);
                }
            }
        }
        if (room != null && room.BoDaXianList != null && room.BoDaXianList.Count > 0)
        {
            shareMethods.AddLogStrMessage("createOrRemoveProductNumByRoom room.BoDaXianList ");
            foreach (BoDaXianDto b in room.BoDaXianList)
            {
                // Deleted items (DeleteStatus 1) are skipped, so their products are not counted.
                if (b != null && b.DeleteStatus != 1)
                {
                    if (b.BoDaXianTex.ProductID != null && b.BoDaXianTex.ProductID != ""&& b.BoDaXianTex.ProductID!="0")
                    {
                        if (isCreate)
                        {
                            shareMethods.createProToUsed(b.BoDaXianTex.ProductID);
                        }
                        else
                        {
                            shareMethods.removeProToUsed(b.BoDaXianTex.ProductID);
                        }
                    }
                    if (b.FloorTex != null && b.FloorTex.ProductID != null && b.FloorTex.ProductID != "" && b.FloorTex.ProductID != "0")
                    {
                        if (isCreate)
                        {
                            shareMethods.createProToUsed(b.FloorTex.ProductID);
                        }
                        else
                        {
                            shareMethods.removeProToUsed(b.FloorTex.ProductID);
                        }
                    }
                }
            }
        }
        if (room != null) {
            shareMethods.AddLogStrMessage("createOrRemoveProductNumByRoom room.WallGUIDList");
            // Walls are resolved through GetWallDataByGUID; GUIDs that resolve to null or to a
            // deleted wall are ignored.
            foreach (string wallGuid in room.WallGUIDList)
            {
                RoomWallDto w = GetWallDataByGUID(wallGuid);
                if (w != null && w.DeleteStatus != 1)
                {
                    if (w.WallMeshATex != null && w.WallMeshATex.ProductID != null && w.WallMeshATex.ProductID != "" && w.WallMeshATex.ProductID != "0")
                    {
                        if (isCreate)
                        {
                            shareMethods.createProToUsed(w.WallMeshATex.ProductID);
                        }
                        else
                        {
                            shareMethods.removeProToUsed(w.WallMeshATex.ProductID);
                        }
                    }
                    if (w.WallMeshBTex != null && w.WallMeshBTex.ProductID != null && w.WallMeshBTex.ProductID != "" && w.WallMeshBTex.ProductID != "0")
                    {
                        if (isCreate)
                        {
                            shareMethods.createProToUsed(w.WallMeshBTex.ProductID);
                        }
                        else
                        {
                            shareMethods.removeProToUsed(w.WallMeshBTex.ProductID);
                        }
                    }
                    // The TiJiaoXian and DingXian fields hold product IDs directly rather than a
                    // texture object, so only the string is checked.
                    if (w.WallMeshATiJiaoXianID != null && w.WallMeshATiJiaoXianID != "" && w.WallMeshATiJiaoXianID != "0")
                    {
                        if (isCreate)
                        {
                            shareMethods.createProToUsed(w.WallMeshATiJiaoXianID);
                        }
                        else
                        {
                            shareMethods.removeProToUsed(w.WallMeshATiJiaoXianID);
                        }
                    }
                    if (w.WallMeshBTiJiaoXianID != null && w.WallMeshBTiJiaoXianID != "" && w.WallMeshBTiJiaoXianID != "0")
                    {
                        if (isCreate)
                        {
                            shareMethods.createProToUsed(w.WallMeshBTiJiaoXianID);
                        }
                        else
                        {
                            shareMethods.removeProToUsed(w.WallMeshBTiJiaoXianID);
                        }
                    }
                    if (w.WallMeshADingXianID != null && w.WallMeshADingXianID != "" && w.WallMeshADingXianID != "0")
                    {
                        if (isCreate)
                        {
                            shareMethods.createProToUsed(w.WallMeshADingXianID);
                        }
                        else
                        {
                            shareMethods.removeProToUsed(w.WallMeshADingXianID);
                        }
                    }
                    if (w.WallMeshBDingXianID != null && w.WallMeshBDingXianID != "" && w.WallMeshBDingXianID != "0")
                    {
                        if (isCreate)
                        {
                            shareMethods.createProToUsed(w.WallMeshBDingXianID);
                        }
                        else
                        {
                            shareMethods.removeProToUsed(w.WallMeshBDingXianID);
                        }
                    }
                    if (w.YaoXianList != null && w.YaoXianList.Count > 0)
                    {
                        // Each live YaoXian item contributes its own texture product and, when
                        // present, its WallTex product.
                        foreach (YaoXianDto y in w.YaoXianList)
                        {
                            if (y != null && y.DeleteStatus != 1)
                            {
                                if (y.YaoXianTex.ProductID != null && y.YaoXianTex.ProductID != "" && y.YaoXianTex.ProductID != "0")
                                {
                                    if (isCreate)
                                    {
                                        shareMethods.createProToUsed(y.YaoXianTex.ProductID);
                                    }
                                    else
                                    {
                                        shareMethods.removeProToUsed(y.YaoXianTex.ProductID);
                                    }
                                }
                                if (y.WallTex != null && y.WallTex.ProductID != null && y.WallTex.ProductID != "" && y.WallTex.ProductID != "0")
                                {
                                    if (isCreate)
                                    {
                                        shareMethods.createProToUsed(y.WallTex.ProductID);
                                    }
                                    else
                                    {
                                        shareMethods.removeProToUsed(y.WallTex.ProductID);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        if(room != null)
        {
            shareMethods.AddLogStrMessage("createOrRemoveProductNumByRoom room.RoomProductDtoGUIDList");
            // Products are found through GetProductDataByGUID; deleted products and IDs equal to
            // "0" are not counted.
            foreach (string productGUID in room.RoomProductDtoGUIDList)
            {
                RoomProductDto p = GetProductDataByGUID(productGUID);
                if (p != null && p.DeleteStatus != 1)
                {
                    if (p.productID != null && p.productID != "" && p.productID != "0")
                    {
                        if (isCreate)
                        {
                            shareMethods.createProToUsed(p.productID);
                        }
                        else
                        {
                            shareMethods.removeProToUsed(p.productID);
                        }
                    }
                }
            }
        }
        
    }

    /// <summary>
    /// Walks the same room parts in the same order as createOrRemoveProductNumByRoom, but collects
    /// the IDs into a list instead of updating counts. Duplicates are kept, so an ID used on three
    /// walls appears three times, and a null room yields an empty list rather than null.
    /// </summary>
    public List<string> getRemoveProductIDsByRoom(RoomDto room)
    {
        shareMethods.AddDiagnosisLogStrMessage("getRemoveProductIDsByRoom");
        List<string> removeID = new List<string>();
        if (room == null)
        {
            return removeID;
        }
        if (room.CeilingTex != null && room.CeilingTex.ProductID != null && room.CeilingTex.ProductID != "" && room.CeilingTex.ProductID != "0")
        {
            removeID.Add(room.CeilingTex.ProductID);
        }
        if (room.FloorTex != null && room.FloorTex.ProductID != null && room.FloorTex.ProductID != "" && room.FloorTex.ProductID != "0")
        {
            removeID.Add(room.FloorTex.ProductID);
        }
        if (room.BoDaXianList != null && room.BoDaXianList.Count > 0)
        {
            foreach (BoDaXianDto b in room.BoDaXianList)
            {
                if (b != null && b.DeleteStatus != 1)
                {
                    if (b.BoDaXianTex != null && b.BoDaXianTex.ProductID != null && b.BoDaXianTex.ProductID != "" && b.BoDaXianTex.ProductID != "0")
                    {
                        removeID.Add(b.BoDaXianTex.ProductID);
                    }
                    if (b.FloorTex != null && b.FloorTex != null && b.FloorTex.ProductID != null && b.FloorTex.ProductID != "" && b.FloorTex.ProductID != "0")
                    {
                        removeID.Add(b.FloorTex.ProductID);
                    }
                }
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("getRemoveProductIDsByRoom 11");
        // Wall and YaoXian entries are filtered the same way as in createOrRemoveProductNumByRoom.
        foreach (string wallGuid in room.WallGUIDList)
        {
            RoomWallDto w = GetWallDataByGUID(wallGuid);
            if (w != null && w.DeleteStatus != 1)
            {
                if (w.WallMeshATex != null && w.WallMeshATex.ProductID != null && w.WallMeshATex.ProductID != "" && w.WallMeshATex.ProductID != "0")
                {
                    removeID.Add(w.WallMeshATex.ProductID);
                }
                if (w.WallMeshBTex != null && w.WallMeshBTex.ProductID != null && w.WallMeshBTex.ProductID != "" && w.WallMeshBTex.ProductID != "0")
                {
                    removeID.Add(w.WallMeshBTex.ProductID);
                }
                if (w.WallMeshATiJiaoXianID != null && w.WallMeshATiJiaoXianID != "" && w.WallMeshATiJiaoXianID != "0")
                {
                    removeID.Add(w.WallMeshATiJiaoXianID);
                }
                if (w.WallMeshBTiJiaoXianID != null && w.WallMeshBTiJiaoXianID != "" && w.WallMeshBTiJiaoXianID != "0")
                {
                    removeID.Add(w.WallMeshBTiJiaoXianID);
                }
                if (w.WallMeshADingXianID != null && w.WallMeshADingXianID != "" && w.WallMeshADingXianID != "0")
                {
                    removeID.Add(w.WallMeshADingXianID);
                }
                if (w.WallMeshBDingXianID != null && w.WallMeshBDingXianID != "" && w.WallMeshBDingXianID != "0")
                {
                    removeID.Add(w.WallMeshBDingXianID);
                }
                if (w.YaoXianList != null && w.YaoXianList.Count > 0)
                {
                    foreach (YaoXianDto y in w.YaoXianList)
                    {
                        if (y != null && y.DeleteStatus != 1)
                        {
                            if (y.YaoXianTex.ProductID != null && y.YaoXianTex.ProductID != "" && y.YaoXianTex.ProductID != "0")
                            {
                                removeID.Add(y.YaoXianTex.ProductID);
                            }
                            if (y.WallTex != null && y.WallTex.ProductID != null && y.WallTex.ProductID != "" && y.WallTex.ProductID != "0")
                            {
                                removeID.Add(y.WallTex.ProductID);
                            }
                        }
                    }
                }
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("getRemoveProductIDsByRoom 22");
        // For room products, only the empty string and "0" are excluded.
        foreach (string productGUID in room.RoomProductDtoGUIDList)
        {
            RoomProductDto p = GetProductDataByGUID(productGUID);
            if (p != null && p.DeleteStatus != 1)
            {
                if (p.productID != "" &&p.productID!="0" )
                {
                    removeID.Add(p.productID);
                }
            }
        }
        shareMethods.AddDiagnosisLogStrMessage("getRemoveProductIDsByRoom end");
        return removeID;
    }

    /// <summary>
    /// Runs only when started as a coroutine, for example through StartCoroutine; calling it
    /// directly just creates the iterator and executes none of the body. It waits for the end of
    /// the current frame, requests UnloadUnusedAssets, then waits for one more frame end; the
    /// unload itself is not waited on to completion.
    /// </summary>
    public IEnumerator clearMyMemory()
    {
        shareMethods.AddDiagnosisLogStrMessage("clearMyMemory");
        yield return new WaitForEndOfFrame();
        Resources.UnloadUnusedAssets();
        yield return new WaitForEndOfFrame();
    }

    //静态方法

    /// <summary>
    /// 创建默认造型墙射灯光源
    /// </summary>
    public static LightDto createDefaultZaoXingQiangSheDeng_Home(float marginFloor)
    {
        // Each call returns a new LightDto with a fresh GUID, so two calls never share an
        // identity; every value except marginFloor is fixed. This builder and the next two set
        // intensityType to "LM", while createDefaultBuGuang, createDefaultTongDeng and
        // createDefaultSheDeng leave it unset.
        shareMethods.AddDiagnosisLogStrMessage("createDefaultSheDeng");
        return new LightDto()
        {
            GUID = Guid.NewGuid().ToString(),
            lightType = "119",
            brightness = 300,
            color = "245_214_187",
            angle = 0,
            marginFloor = marginFloor,
            size = "500_500",
            intensityType = "LM"
        };
    }

    /// <summary>
    /// Same shape as the Home variant, but with its own type and colour strings and a brightness
    /// taken from lightValue. It logs under the createDefaultSheDeng label, as do the Home wall and
    /// ceiling builders.
    /// </summary>
    public static LightDto createDefaultZaoXingQiangSheDeng_PlywoodOrPaint(float marginFloor,int lightValue)
    {
        shareMethods.AddDiagnosisLogStrMessage("createDefaultSheDeng");
        return new LightDto()
        {
            GUID = Guid.NewGuid().ToString(),
            lightType = "110",
            brightness = lightValue,
            color = "211_227_255",
            angle = 0,
            marginFloor = marginFloor,
            size = "500_500",
            intensityType = "LM"
        };
    }

    /// <summary>
    /// Uses a fixed brightness of 2000; marginFloor comes from the caller unchanged.
    /// </summary>
    public static LightDto createDefaultXiDingDengSheDeng_Home(float marginFloor)
    {
        shareMethods.AddDiagnosisLogStrMessage("createDefaultSheDeng");
        return new LightDto()
        {
            GUID = Guid.NewGuid().ToString(),
            lightType = "120",
            brightness = 2000,
            color = "245_217_191",
            angle = 0,
            marginFloor = marginFloor,
            size = "500_500",
            intensityType = "LM"
        };
    }

    /// <summary>
    /// 创建默认补光灯光源
    /// </summary>
    public static LightDto createDefaultBuGuang(int roomHeight)
    {
        // marginFloor is set from the int roomHeight through an implicit numeric conversion.
        shareMethods.AddDiagnosisLogStrMessage("createDefaultBuGuang");
        return new LightDto()
        {
            GUID = Guid.NewGuid().ToString(),
            lightType = "111",
            brightness = 6000,
            color = "247_251_254",
            angle = 0,
            marginFloor = roomHeight,
            size = "500_500"
        };
    }

    /// <summary>
    /// 创建默认筒灯灯光源
    /// </summary>
    public static LightDto createDefaultTongDeng(int roomHeight)
    {
        // Differs from createDefaultBuGuang only in lightType and brightness.
        shareMethods.AddDiagnosisLogStrMessage("createDefaultTongDeng");
        return new LightDto()
        {
            GUID = Guid.NewGuid().ToString(),
            lightType = "118",
            brightness = 1200,
            color = "247_251_254",
            angle = 0,
            marginFloor = roomHeight,
            size = "500_500"
        };
    }

    /// <summary>
    /// 创建默认射灯灯光源
    /// </summary>
    public static LightDto createDefaultSheDeng(float marginFloor)
    {
        // Takes marginFloor directly, like the wall-light builders, but sets no intensityType,
        // like createDefaultBuGuang.
        shareMethods.AddDiagnosisLogStrMessage("createDefaultSheDeng");
        return new LightDto()
        {
            GUID = Guid.NewGuid().ToString(),
            lightType = "112",
            brightness = 4000,
            color = "247_251_254",
            angle = 0,
            marginFloor = marginFloor,
            size = "500_500"
        };
    }

    /// <summary>
    /// 创建默认窗户灯
    /// </summary>
    public static LightDto createDefaultWindowLight(double angleX=90)
    {
        // Takes its type, brightness and colour from the defaultMianGuang fields as they are at
        // call time. It sets angleX (90 unless given) instead of angle and leaves marginFloor and
        // size unset.
        shareMethods.AddDiagnosisLogStrMessage("createDefaultWindowLight");
        return new LightDto()
        {
            GUID = Guid.NewGuid().ToString(),
            lightType = defaultMianGuangType,
            brightness = defaultMianGuangBrightness,
            color = defaultMianGuangColor,
            angleX = angleX,
        };
    }
    /// <summary>
    /// 删除产品对应的默认灯光
    /// </summary>
    public void deleteDefaultLightByProGUID(string proGUID)
    {
        // Removes, from every non-deleted room, each added light whose productGUID equals proGUID,
        // and drops the matching markers from addedDefLightProGUID: the bare proGUID and the
        // room-qualified form proGUID + "_" + room gUID. Example: proGUID "p" in room "r1" clears
        // "p" and "p_r1".
        shareMethods.AddDiagnosisLogStrMessage("deleteDefaultLightByProGUID");
        // The non-empty check runs once on entry, so lights are still removed in later rooms even
        // after the marker list empties.
        if (currentProgramData.addedDefLightProGUID != null && currentProgramData.addedDefLightProGUID.Count > 0)
        {
            foreach (RoomDto r in currentProgramData.RoomList)
            {
                if (r.DeleteStatus != 1 && r.addLightList != null && r.addLightList.Count > 0)
                {
                    // Walking the list from the end keeps the remaining indices valid after a
                    // removal.
                    for (int i = r.addLightList.Count - 1; i >= 0; i--)
                    {
                        LightDto l = r.addLightList[i];
                        if (l.productGUID != null && l.productGUID == proGUID)
                        {
                            r.addLightList.Remove(l);
                            // Each removed light removes at most one occurrence of each marker,
                            // since List.Remove deletes only the first match.
                            if (currentProgramData.addedDefLightProGUID.Contains(proGUID))
                            {
                                currentProgramData.addedDefLightProGUID.Remove(proGUID);
                            }
                            if (currentProgramData.addedDefLightProGUID.Contains(proGUID+"_"+r.gUID))
                            {
                                currentProgramData.addedDefLightProGUID.Remove(proGUID +"_"+ r.gUID);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 获取小图的名称
    /// </summary>
    public static string getSmallImageNameByName(string name)
    {
        // Builds the small-image file name by inserting "_s" before the extension and dropping any
        // directory: "img/photo.jpg" gives "photo_s.jpg", "photo" gives "photo_s", and null gives
        // an empty string.
        shareMethods.AddDiagnosisLogStrMessage("getSmallImageNameByName");
        string str = "";
        if (name != null)
        {
            string ext = System.IO.Path.GetExtension(name);
            str = System.IO.Path.GetFileNameWithoutExtension(name);
            str = str + "_s" + ext;
        }
        return str;
    }
}
