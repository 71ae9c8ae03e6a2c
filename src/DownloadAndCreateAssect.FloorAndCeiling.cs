/*
 * Applies downloaded textures to floor objects and starts texture loads for beam/column objects
 * and room ceilings. The floor methods run once a texture is ready. They match it to a pending
 * load by key and product ID, swap the material and texture, and resize and re-map the 2D and 3D
 * floor meshes. The ceiling and beam paths start from a drop on a hit object: they record an undo
 * step, write the product into the room or product data, and spawn a loading box. The loading box
 * then either calls downloadAssetEnd directly or asks DownloadManage to download with
 * downloadAssetEnd as the callback. All paths share waitingLoadDic (key to product ID) and the
 * loading-box dictionaries keyed the same way. A key must be registered there before its
 * completion handler runs, because each handler only acts on keys whose value equals the product's
 * ID.
 */
using DilitechUnityShare;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static DownloadManage;

public partial class DownloadAndCreateAssect : MonoBehaviour
{
    #region 地面
    /// <summary>
    /// 户型地板贴图
    /// </summary>
    public void createFloorInBoDaXianFenQu(Texture2D texture, GameObject cBoObj, Products proDto, string downloadURL = null)
    {
        ShareMethods.shareMethods.AddLogStrMessage("createFloorInBoDaXianFenQu  start");
        // When the target object or texture is missing, nothing is drawn. Every waiting key whose
        // value equals proDto.ID is still passed to downloadAssetEnd with its third argument true.
        // The loop walks a copy of waitingLoadDic, since modifying a Dictionary while enumerating
        // it throws. With a null proDto the method simply returns.
        if (cBoObj == null || texture == null)
        {
            if (proDto != null)
            {
                Dictionary<string, string> temp = new Dictionary<string, string>(waitingLoadDic);
                foreach (string key in temp.Keys)
                {
                    if (temp[key] == proDto.ID)
                    {
                        downloadAssetEnd(proDto, null, true, key);
                    }
                }
                temp = null;
                proDto = null;
            }
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("createFloorInBoDaXianFenQu  111");
        // Only objects carrying a FurnitureInfo3D go on, because its boDaXianDto.GUID is the
        // lookup key for the data and for both boxes below.
        if (cBoObj == null || cBoObj.GetComponent<FurnitureInfo3D>() == null)
        {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("createFloorInBoDaXianFenQu  222");
        // Snapshot for the loop below, which calls waitingLoadDic.Destroy on matching keys while
        // iterating.
        Dictionary<string, string> curDic = new Dictionary<string, string>(waitingLoadDic);
        // The BoDaXianDto is resolved again through GetBoDaXianDtoByGUID from the component's
        // GUID. The 2D and 3D boxes are then looked up under their respective parents by that same
        // GUID.
        BoDaXianDto boDaXianDto = ShareMethods.GetBoDaXianDtoByGUID(cBoObj.GetComponent<FurnitureInfo3D>().boDaXianDto.GUID);
        ShareMethods.shareMethods.AddLogStrMessage("createFloorInBoDaXianFenQu  333");

        GameObject _2DBox = ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, boDaXianDto.GUID);
        GameObject _3DBox = ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, boDaXianDto.GUID);
        // The download-complete status is reported only in 3D mode. The texture is already known
        // to be non-null at this point.
        if (texture != null && ShareMethods.is3D && proDto != null)
        {
            CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
        }
        ShareMethods.shareMethods.AddLogStrMessage("createFloorInBoDaXianFenQu  444");
        // A key is applied only if its value is this product's ID and it is the GUID itself, GUID
        // + "_2D" or GUID + "_3D". For GUID "a1", that means keys "a1", "a1_2D" and "a1_3D". Each
        // matching key applies the texture again.
        foreach (string key in curDic.Keys)
        {
            if (curDic[key] == proDto.ID)
            {
                if (key == boDaXianDto.GUID + "_2D" || key == boDaXianDto.GUID + "_3D" || key == boDaXianDto.GUID)
                {
                    // The key is released from all three tracking dictionaries before the texture
                    // is applied. Products of any sort other than the two handled below are
                    // released without being drawn.
                    waitingLoadDic.Destroy(key);
                    _3DLoadingBoxDic.Destroy(key);
                    loadingBoxs.Destroy(key);
                    if (proDto.proSort == ProduceSortList.defaultDiBanID)
                    {
                        if (boDaXianDto != null)
                        {
                            getBoDaXianPointsVec(boDaXianDto.BoDaXianPoints, true);
                        }
                        float w = 0, h = 0;
                        // For this sort, the tiling size comes from the area itself through
                        // getFloorWidthAndHeight. Both boxes follow the same order: material swap,
                        // texture, mesh refresh. The 3D refresh always passes true.
                        ChangeFloorMaterial.getFloorWidthAndHeight(boDaXianDto, out w, out h);
                        if (_3DBox != null)
                        {
                            ChangeFloorMaterial.changeFloorMaterial(_3DBox);
                            _3DBox.GetComponent<Renderer>().material.mainTexture = texture;
                            ShareMethods.Refresh3DFloorMesh(_3DBox, w, h, true);
                        }
                        if (_2DBox != null)
                        {
                            ChangeFloorMaterial.changeFloorMaterial(_2DBox, true);
                            _2DBox.GetComponent<Renderer>().material.mainTexture = texture;
                            ShareMethods.Refresh2DFloorMesh(_2DBox, w, h);
                        }
                    }
                    else if (proDto.proSort == ProduceSortList.defaultDiZhuanID)
                    {
                        // Tiles default to 600 x 600 unless TexSize has exactly two "_"-separated
                        // parts. "300_600" gives w = 300, h = 600, while "800" keeps 600 x 600.
                        float w = 600;
                        float h = 600;
                        if (boDaXianDto.FloorTex.TexSize != "" && boDaXianDto.FloorTex.TexSize != null && boDaXianDto.FloorTex.TexSize.Split('_').Length == 2)
                        {
                            w = float.Parse(boDaXianDto.FloorTex.TexSize.Split('_')[0]);
                            h = float.Parse(boDaXianDto.FloorTex.TexSize.Split('_')[1]);
                        }
                        if (_3DBox != null)
                        {
                            ChangeFloorMaterial.changeFloorMaterial(_3DBox);
                            _3DBox.GetComponent<Renderer>().material.mainTexture = texture;
                            // Unlike the other branch, the 3D refresh here receives
                            // isNewAndProgram instead of a fixed true.
                            ShareMethods.Refresh3DFloorMesh(_3DBox, w, h, isNewAndProgram);
                        }
                        if (_2DBox != null)
                        {
                            ChangeFloorMaterial.changeFloorMaterial(_2DBox, true);
                            _2DBox.GetComponent<Renderer>().material.mainTexture = texture;
                            ShareMethods.Refresh2DFloorMesh(_2DBox, w, h);
                        }
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("createFloorInBoDaXianFenQu  end");
    }

    /// <summary>
    /// 修改地板贴图
    /// </summary>
    IEnumerator ModificationFloorTexture(Products proDto, string waitingGUID)
    {
        ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorTexture begin");
        // The texture is taken only from the textureAssetDic cache keyed by the download URL;
        // nothing is downloaded here. A URL of five characters or fewer counts as no URL.
        Texture2D texture = null;
        if (proDto.FloorTexturedownloadURL != null && proDto.FloorTexturedownloadURL.Length > 5)
        {
            if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
            {
                // If reading the cache throws, the message is logged and texture stays null.
                // Control then goes to the release path at the bottom.
                try
                {
                    texture = ShareMethods.shareMethods.textureAssetDic[proDto.FloorTexturedownloadURL];
                }
                catch (Exception e)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorTexture e = " + e.Message);
                }
            }
        }
        Dictionary<string, string> temp = new Dictionary<string, string>(waitingLoadDic);
        // With no texture, the else branch releases the waiting entry without drawing anything.
        if (texture != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorTexture texture != null");
            // Drawing happens only while waitingGUID still maps to this product in the snapshot.
            // Otherwise nothing is applied, but the layout is still written below.
            if (waitingGUID != null && temp.ContainsKey(waitingGUID) && temp[waitingGUID] == proDto.ID)
            {
                ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorTexture temp[key] == proDto.ID");
                string key = waitingGUID;
                GameObject _2DBox = null, _3DBox = null;
                // Both loading boxes get AfterDownloaded when present. Everything after this,
                // including clearing the tracking entries, depends on a 2D loading box existing
                // for the key. With only a 3D box, the entries stay registered.
                if (_2DLoadingBoxDic.ContainsKey(key))
                {
                    _2DBox = _2DLoadingBoxDic[key];
                    _2DBox.AfterDownloaded();
                }
                if (_3DLoadingBoxDic.ContainsKey(key))
                {
                    _3DLoadingBoxDic[key].AfterDownloaded();
                }
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationFloorTexture key = " + key);
                GameObject _3DFloor = null, _2DFloor = null;
                string gUID = "";
                if (_2DBox != null)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorTexture _2DBox != null");
                    // The room GUID is the 2D box name up to its first "_", so "abc_x" gives
                    // "abc".
                    gUID = _2DBox.name.Split('_')[0];
                    ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(gUID, out _2DFloor, out _3DFloor);
                    if (texture != null)
                    {
                        // go2 is the room's 2D floor from GetFloorGObj, and _3DFloor comes from
                        // the room lookup above. Both may be null and are checked before use.
                        GameObject go2 = ShareMethods.GetFloorGObj(gUID);
                        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(gUID);
                        if (proDto.proSort == ProduceSortList.defaultDiBanID)
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorTexture di ban");
                            if (roomDto != null && go2 != null)
                            {
                                // Before texturing, the 2D floor outline is rebuilt from the
                                // room's points.
                                List<Vector2> floorPoints = DrawHouseImage.current.getRoomFloorPointV2s(roomDto, true, false, true);
                                ShareMethods.RefreshFloor(go2, floorPoints, false);
                            }
                            float w = 0, h = 0;
                            ChangeFloorMaterial.getFloorWidthAndHeight(roomDto, out w, out h);
                            if (_3DFloor != null)
                            {
                                ChangeFloorMaterial.changeFloorMaterial(_3DFloor);
                                _3DFloor.GetComponent<Renderer>().material.mainTexture = texture;
                                ShareMethods.Refresh3DFloorMesh(_3DFloor, w, h, true);
                            }
                            if (go2 != null)
                            {
                                ChangeFloorMaterial.changeFloorMaterial(go2, true);
                                // The shader depends on whether facsimileTexture is active. If it
                                // is inactive, RotateUVs is used with _Alpha 1. If it is active,
                                // RotateUVs_Alpha is used with _Alpha 100/255 ≈ 0.39. _Alpha is
                                // set only if the material has that property.
                                if (GlobalObject.facsimileTexture.activeSelf == false)
                                {
                                    if (go2.GetComponent<Renderer>().material.HasProperty("_Alpha"))
                                        go2.GetComponent<Renderer>().material.SetFloat("_Alpha", 1);
                                    go2.GetComponent<Renderer>().material.shader = Shader.Find("Custom/RotateUVs");
                                }
                                else
                                {
                                    go2.GetComponent<Renderer>().material.shader = Shader.Find("Custom/RotateUVs_Alpha");
                                    if (go2.GetComponent<Renderer>().material.HasProperty("_Alpha"))
                                        go2.GetComponent<Renderer>().material.SetFloat("_Alpha", 100f / 255);
                                }
                                // The texture goes on after the shader swap, and the mesh is then
                                // sized from the room's width and height.
                                go2.GetComponent<Renderer>().material.mainTexture = texture;
                                ShareMethods.Refresh2DFloorMesh(go2, w, h);

                                //修改2D开始
                                if (roomDto.FloorTex != null && roomDto.FloorTex.ProductID != null && roomDto.FloorTex.ProductID.Length > 0)
                                {
                                    // UV changes are sent to SetNewFloorUVMeshChange as a code
                                    // prefix plus the stored value: "0_" for offset and "2_" for
                                    // angle. Offset "10_20" becomes "0_10_20", and angle 90
                                    // becomes "2_90". A zero angle is skipped.
                                    if (roomDto.FloorTex.TexOffset != null && roomDto.FloorTex.TexOffset.Length > 0)
                                    {
                                        ShareMethods.SetNewFloorUVMeshChange(go2, "0_" + roomDto.FloorTex.TexOffset);
                                    }
                                    if (roomDto.FloorTex.TexAngle != 0)
                                    {
                                        ShareMethods.SetNewFloorUVMeshChange(go2, "2_" + roomDto.FloorTex.TexAngle.ToString());
                                    }
                                }
                                //修改2D结束
                            }
                        }
                        else if (proDto.proSort == ProduceSortList.defaultDiZhuanID)
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorTexture new di zhuan");
                            float w = 600;
                            float h = 600;
                            RoomDto temp1 = null;
                            // The room for this branch is looked up by the 3D floor's name when
                            // there is one, and otherwise by the GUID taken from the 2D box name.
                            if (_3DFloor != null)
                            {
                                temp1 = ShareMethods.GetRoomDtoDataByGUID(_3DFloor.name);
                            }
                            else
                                temp1 = ShareMethods.GetRoomDtoDataByGUID(gUID);
                            if (temp1 != null)
                            {
                                ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorTexture new di zhuan 1");
                                //3D开始
                                if (temp1.FloorTex != null && !string.IsNullOrEmpty(temp1.FloorTex.TexSize) && temp1.FloorTex.TexSize.Split('_').Length == 2)
                                {
                                    w = float.Parse(temp1.FloorTex.TexSize.Split('_')[0]);
                                    h = float.Parse(temp1.FloorTex.TexSize.Split('_')[1]);
                                }
                                // Tile size follows the same rule as the area version: 600 x 600
                                // unless TexSize splits into two parts.
                                if (_3DFloor != null && _3DFloor.GetComponent<Renderer>() != null && _3DFloor.GetComponent<Renderer>().material != null)
                                {
                                    ChangeFloorMaterial.changeFloorMaterial(_3DFloor);
                                    _3DFloor.GetComponent<Renderer>().material.mainTexture = texture;
                                    // The 3D mesh is resized only when isNewAndProgram is false,
                                    // so the flag passed here is always false.
                                    if (!isNewAndProgram)
                                    {
                                        ShareMethods.Refresh3DFloorMesh(_3DFloor, w, h, isNewAndProgram);
                                    }
                                }
                                // The 2D floor gets the material and texture regardless of
                                // isNewAndProgram; only its mesh resize below is gated.
                                if (go2 != null && go2.GetComponent<Renderer>() != null && go2.GetComponent<Renderer>().material != null)
                                {
                                    ChangeFloorMaterial.changeFloorMaterial(go2, true);
                                    go2.GetComponent<Renderer>().material.mainTexture = texture;
                                }
                                //3D结束
                                //2D开始
                                ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorTexture new di zhuan 2");
                                // Only tiles whose product ID is above newDizhuanID take their
                                // size from TexSize again. int.Parse throws if ProductID is not
                                // numeric. Unlike the 3D size check above, this does not check for
                                // two parts, so a size without "_" would fail on index 1.
                                if (temp1 != null && go2 != null && temp1.FloorTex != null && !string.IsNullOrEmpty(temp1.FloorTex.ProductID) && !string.IsNullOrEmpty(temp1.FloorTex.TexSize) && int.Parse(temp1.FloorTex.ProductID) > ShareMethods.newDizhuanID)
                                {
                                    string[] tempStr = temp1.FloorTex.TexSize.Split('_');
                                    w = float.Parse(tempStr[0]);
                                    h = float.Parse(tempStr[1]);
                                }
                                // The 2D resize uses w and h after the second TexSize pass above
                                // and, like the 3D resize, is skipped under isNewAndProgram.
                                if (!isNewAndProgram)
                                {
                                    ShareMethods.Refresh2DFloorMesh(go2, w, h);
                                }
                                ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorTexture new di zhuan 3");
                                // This applies the same offset ("0_") and angle ("2_") re-mapping
                                // as the other branch, with the extra guards on temp1 and go2.
                                if (temp1 != null && go2 != null && temp1.FloorTex != null && !string.IsNullOrEmpty(temp1.FloorTex.ProductID))
                                {
                                    if (temp1.FloorTex.TexOffset != null && temp1.FloorTex.TexOffset.Length > 0)
                                    {
                                        ShareMethods.SetNewFloorUVMeshChange(go2, "0_" + temp1.FloorTex.TexOffset);
                                    }
                                    if (temp1.FloorTex.TexAngle != 0)
                                    {
                                        ShareMethods.SetNewFloorUVMeshChange(go2, "2_" + temp1.FloorTex.TexAngle.ToString());
                                    }
                                }
                                ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorTexture new di zhuan 4");
                                //2D结束
                                if (GlobalObject.facsimileTexture.activeSelf == false)
                                {
                                    // This is the same shader choice as the other branch, but it
                                    // also guards the renderer and material against null.
                                    if (go2 != null && go2.GetComponent<Renderer>() != null && go2.GetComponent<Renderer>().material != null)
                                    {
                                        if (go2.GetComponent<Renderer>().material.HasProperty("_Alpha"))
                                            go2.GetComponent<Renderer>().material.SetFloat("_Alpha", 1);
                                        go2.GetComponent<Renderer>().material.shader = Shader.Find("Custom/RotateUVs");
                                    }
                                }
                                else
                                {
                                    if (go2 != null && go2.GetComponent<Renderer>() != null && go2.GetComponent<Renderer>().material != null)
                                    {
                                        go2.GetComponent<Renderer>().material.shader = Shader.Find("Custom/RotateUVs_Alpha");
                                        if (go2.GetComponent<Renderer>().material.HasProperty("_Alpha"))
                                            go2.GetComponent<Renderer>().material.SetFloat("_Alpha", 100f / 255);
                                    }
                                }
                            }
                        }
                        ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorTexture _2DBox != null 222");
                        // After either branch, and for any other sort, the 3D floor is re-mapped
                        // from roomDto with offset "0_", size "1_" and angle "2_". For example,
                        // TexSize "600_600" is sent as "1_600_600".
                        if (roomDto != null && roomDto.FloorTex != null && !string.IsNullOrEmpty(roomDto.FloorTex.ProductID))
                        {
                            if (roomDto.FloorTex.TexOffset != null && roomDto.FloorTex.TexOffset.Length > 0)
                            {
                                ShareMethods.SetNewFloorUVMeshChange(_3DFloor, "0_" + roomDto.FloorTex.TexOffset);
                            }
                            if (roomDto.FloorTex.TexSize != null && roomDto.FloorTex.TexSize.Length > 0)
                            {
                                ShareMethods.SetNewFloorUVMeshChange(_3DFloor, "1_" + roomDto.FloorTex.TexSize);
                            }
                            if (roomDto.FloorTex.TexAngle != 0)
                            {
                                ShareMethods.SetNewFloorUVMeshChange(_3DFloor, "2_" + roomDto.FloorTex.TexAngle.ToString());
                            }
                        }
                        ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorTexture _2DBox != null 333");
                        // Cleanup uses key + "_Floor" in loadingBoxs but the bare key in the other
                        // three dictionaries.
                        _2DLoadingBoxDic.Destroy(key);
                        _3DLoadingBoxDic.Destroy(key);
                        loadingBoxs.Destroy(key + "_Floor");
                        waitingLoadDic.Destroy(key);
                        if (ShareMethods.is3D && proDto != null)
                        {
                            CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
                        }
                    }
                }

            }
            // The layout is written whenever a cached texture was found, even when no waiting
            // entry matched.
            ShareMethods.shareMethods.writeCurHouseLayoutData();
        }
        else
        {
            // Release path: the entries are removed, but AfterDownloaded is not called on the
            // loading boxes here.
            string key = waitingGUID;
            if (waitingGUID != null && temp.ContainsKey(waitingGUID) && temp[waitingGUID] == proDto.ID)
            {
                _2DLoadingBoxDic.Destroy(key);
                _3DLoadingBoxDic.Destroy(key);
                loadingBoxs.Destroy(key + "_Floor");
                waitingLoadDic.Destroy(key);
            }
        }
        // The body runs before this first yield. The yield only defers the end log by a frame.
        yield return 0;
        ShareMethods.shareMethods.AddLogStrMessage("ModificationFloorTexture end");
    }
    #endregion
    #region 梁柱
    public IEnumerator createLiangZhuLoadingBox(RoomProductDto roomPro, GameObject xntObj, Products proDto)
    {
        ShareMethods.shareMethods.AddLogStrMessage("createLiangZhuLoadingBox begin");
        GameObject cLoadingBox = null;
        // xntObj must carry a FurnitureInfo3D and have a grandparent, whose local position places
        // the box.
        FurnitureInfo3D furniture = xntObj.GetComponent<FurnitureInfo3D>();
        // This is the same key ModificationDingQi checks to avoid starting a second load for the
        // same furniture.
        string name = furniture.myProGUID + "_LiangZhuTexture";
        // The grandparent's local position is passed to Instantiate as a world position, with the
        // prefab's own rotation.
        cLoadingBox = GameObject.Instantiate(CHouse2D.cHouse2D.gaLoadingBox, xntObj.transform.parent.parent.localPosition, CHouse2D.cHouse2D.gaLoadingBox.transform.rotation);
        cLoadingBox.name = name;
        cLoadingBox.transform.localScale = new Vector3(1f, 1f, 1f);
        // For this sort the box is lowered by 0.5 on y; a grandparent at y = 2.8 puts it at 2.3.
        if (furniture.myProSort == ProduceSortList.defaultLiang)
        {
            cLoadingBox.transform.localPosition = new Vector3(xntObj.transform.parent.parent.localPosition.x, xntObj.transform.parent.parent.localPosition.y - 0.5f, xntObj.transform.parent.parent.localPosition.z);
        }
        cLoadingBox.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 1f);
        // Registration skips keys already present, so an earlier box or product ID under the same
        // name is kept.
        if (!_3DLoadingBoxDic.ContainsKey(cLoadingBox.name))
        {
            _3DLoadingBoxDic.Add(cLoadingBox.name, cLoadingBox);
        }
        if (!waitingLoadDic.ContainsKey(name))
        {
            waitingLoadDic.Add(name, proDto.ID);
        }
        // The request is issued one frame after the box is registered. Unlike the ceiling path,
        // there is no cache check, so DownloadManage is always asked, with roomPro and the key
        // passed along to downloadAssetEnd.
        yield return 0;

        DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, new DownloadManage.downLoadProductDtoAssetCallback(downloadAssetEnd), roomPro, name);
        ShareMethods.shareMethods.AddLogStrMessage("CreateCellingLoadingBox end");
    }
    #endregion
    #region 硬包
    /// <summary>
    /// 添加顶棚 方法
    /// </summary>
    public void ModificationDingQi(Products proDto, GameObject curHitObj, Vector3 curHitPoint, bool insertUndoRedo = false)
    {
        ShareMethods.shareMethods.AddLogStrMessage("ModificationDingQi begin");
        // A hit whose name contains "furniture" in any case is resolved through its parent. The
        // first sibling whose name contains "_xnt" is taken as the object holding the
        // FurnitureInfo3D.
        if (curHitObj != null && curHitObj.name.ToLower().Contains("furniture"))
        {
            GameObject zhaoXianGo = null;
            GameObject BZ = curHitObj.transform.parent.gameObject;
            for (int i = 0; i < BZ.transform.childCount; i++)
            {
                if (BZ.transform.GetChild(i).gameObject.name.ToLower().Contains("_xnt"))
                {
                    zhaoXianGo = BZ.transform.GetChild(i).gameObject;
                    break;
                }
            }
            // zhaoXianGo stays null when no child name contains "_xnt", and furniture is then
            // null too, so the drop is refused below.
            FurnitureInfo3D furniture = zhaoXianGo != null ? zhaoXianGo.GetComponent<FurnitureInfo3D>() : null;
            // Only the two column/beam sorts are accepted, reported as fnDragProDontAdd(false).
            // Anything else is reported with true and the method returns.
            if (furniture != null && (furniture.myProSort == ProduceSortList.defaultZhuZi || furniture.myProSort == ProduceSortList.defaultLiang))
            {
                CSencesController.Instance.fnDragProDontAdd(false);
            }
            else
            {
                CSencesController.Instance.fnDragProDontAdd(true);
                return;
            }

            ShareMethods.shareMethods.AddLogStrMessage("ModificationDingQi liang");
            string key = furniture.myProGUID + "_LiangZhuTexture";
            // If a load for this furniture is already waiting, the drop does nothing: no undo
            // entry, no data change.
            if (!waitingLoadDic.ContainsKey(key))
            {
                RoomProductDto roomPro = ShareMethods.GetProductDataByGUID(furniture.myProGUID);
                // The undo operation is inserted before liangZhuTexProID and its URL are
                // overwritten. The layout is then saved and the loading-box coroutine started.
                CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddDingQiOrKouBan, null, null, roomPro, "", null);
                roomPro.liangZhuTexProID = proDto.ID;
                roomPro.liangZhuTexProImgDownloadURL = proDto.FloorTexturedownloadURL;
                ShareMethods.shareMethods.writeCurHouseLayoutData();
                StartCoroutine(createLiangZhuLoadingBox(roomPro, zhaoXianGo, proDto));
            }
        }
        else if (curHitObj != null && (curHitObj.name.Contains("3DCeil") || curHitObj.CompareTag("Celling")) && curHitObj.name.Split('_').Length == 2)
        {
            // The ceiling branch needs a name containing "3DCeil" or the "Celling" tag, and
            // exactly one "_" in the name. "r42_3DCeil" gives room GUID "r42", while "a_b_3DCeil"
            // falls to the refusing else.
            CSencesController.Instance.fnDragProDontAdd(false);
            ShareMethods.shareMethods.AddLogStrMessage("ModificationDingQi ceilling");
            RoomDto temp = ShareMethods.GetRoomDtoDataByGUID(curHitObj.name.Split('_')[0]);
            if (temp == null)
            {
                return;
            }
            // The undo entry is inserted before the checks below, so one is recorded even when the
            // same product is dropped again and the method returns.
            CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddDingQiOrKouBan, temp, null, null, "", null);
            // Outside isNewAndProgram, each custom image on this ceiling that is not in JuZhong
            // mode and not already in state 1 is set to state 1. A match is either the ceiling
            // texture's GUID or, ignoring case, room GUID + "_3dceil"; for example, "R42" matches
            // "r42_3DCeil".
            if (!isNewAndProgram)
            {
                foreach (var item in ShareMethods.currentProgramData.HouseUsedCustomImage)
                {
                    if (item != null && item.State != 1)
                    {
                        if (item.ShowType != CustomImageType.JuZhong)
                        {
                            if ((temp.CeilingTex != null && item.WallGUID == temp.CeilingTex.GUID) || item.WallGUID.ToLower() == temp.gUID.ToLower() + "_3dceil")
                            {
                                item.State = 1;
                            }
                        }
                    }
                }
            }

            // Dropping the product the ceiling already has returns early, without the end log.
            if (temp.CeilingTex != null)
            {
                if (temp.CeilingTex.ProductID == proDto.ID)
                {
                    return;
                }
            }
            // This is the same name CreateCellingLoadingBox gives its box and waiting entry, so a
            // second drop is ignored while one is pending.
            string key = temp.gUID + "_Celling_3D";
            if (!waitingLoadDic.ContainsKey(key))
            {
                // A ceiling without texture data gets a fresh record with a new GUID, color
                // "1_1_1", size "1_1", offset "0_0" and angle 0.
                if (temp.CeilingTex == null)
                {
                    temp.CeilingTex = new MyTextureDto();
                    temp.CeilingTex.GUID = System.Guid.NewGuid().ToString();
                    temp.CeilingTex.TexColor = "1_1_1";
                    temp.CeilingTex.ParentGUID = temp.gUID;
                    temp.CeilingTex.TexSize = "1_1";
                    temp.CeilingTex.TexOffset = "0_0";
                    temp.CeilingTex.TexAngle = 0f;
                }
                // This sort forces the size to "300_300" even on an existing record; other sorts
                // keep the stored size.
                if (proDto.proSort == ProduceSortList.defaultKouBan)
                {
                    temp.CeilingTex.TexSize = "300_300";
                }
                // The product is written both into CeilingTex and into the room-level ceiling
                // fields that CreateCellingLoadingBox falls back on. Unlike the beam path, the
                // layout is not written here.
                temp.CeilingTex.ProductID = proDto.ID;
                temp.CeilingTex.ProductTexURL = proDto.FloorTexturedownloadURL;
                temp.ceilingTextureID = proDto.ID;
                temp.ceilingTextureDownloadURL = proDto.FloorTexturedownloadURL;
                StartCoroutine(CreateCellingLoadingBox(temp, proDto));
            }
        }
        else
        {
            // Any other hit, including none, is refused and the method returns.
            CSencesController.Instance.fnDragProDontAdd(true);
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("ModificationDingQi end");
    }

    /// <summary>
    /// 生成 顶棚 提示框
    /// </summary>
    public IEnumerator CreateCellingLoadingBox(RoomDto cRoom, Products proDto)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CreateCellingLoadingBox begin");
        // With a null product, the product is fetched from cRoom.ceilingTextureID, so the
        // coroutine can be started from room data alone.
        if (proDto == null)
        {
            proDto = CSencesController.Instance.fnGetProducts(cRoom.ceilingTextureID, null, null);
        }
        GameObject cLoadingBox = null;
        float angle;
        // The room centre is in plan units; dividing by exceptNum gives world x, and plan y
        // becomes world z.
        Vector2 center = ShareMethods.GetRoomCenter(cRoom, out angle);
        float height = ShareMethods.returnRoomHeight(cRoom);
        // The box sits 0.01 below the room height, so a 2.8 room places it at 2.79.
        height -= 0.01f;
        string name = cRoom.gUID + "_Celling_3D";
        Vector3 position = new Vector3(center.x / ShareMethods.exceptNum, height, center.y / ShareMethods.exceptNum);
        cLoadingBox = GameObject.Instantiate(CHouse2D.cHouse2D.gaLoadingBox, position, CHouse2D.cHouse2D.gaLoadingBox.transform.rotation);
        cLoadingBox.name = name;
        // The box is flattened to 0.01 on its local z, and its collider gets the same proportions.
        cLoadingBox.transform.localScale = new Vector3(1f, 1f, 0.01f);
        cLoadingBox.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 0.01f);
        // The same name is registered in loadingBoxs (value "ceiling"), _3DLoadingBoxDic and
        // waitingLoadDic. Existing entries are left as they are.
        if (!loadingBoxs.ContainsKey(name))
        {
            loadingBoxs.Add(name, "ceiling");
        }
        if (!_3DLoadingBoxDic.ContainsKey(cLoadingBox.name))
        {
            _3DLoadingBoxDic.Add(cLoadingBox.name, cLoadingBox);
        }
        if (!waitingLoadDic.ContainsKey(name))
        {
            waitingLoadDic.Add(name, proDto.ID);
        }
        yield return 0;

        // If the texture is already cached, downloadAssetEnd is called directly with false as its
        // third argument. Otherwise DownloadManage downloads and calls the same handler, so both
        // routes end in one place.
        if (proDto.FloorTexturedownloadURL != null && ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
        {
            downloadAssetEnd(proDto, null, false, name);
        }
        else
        {
            DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, new DownloadManage.downLoadProductDtoAssetCallback(downloadAssetEnd), null, name);
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateCellingLoadingBox end");
    }
    #endregion
}
