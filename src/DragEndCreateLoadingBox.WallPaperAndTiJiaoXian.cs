/*
 * Handles drops of wall-covering and trim products in the 3D scene. It places a loading box on a
 * wall face, creates skirting or top-line trim on walls and pillars, and applies the texture once
 * the model-info request has returned. Creation code registers each box in the shared
 * _3DLoadingBoxDic and waitingLoadDic under a name built from the wall GUID and the face, then
 * calls CallGetProductModelsApi with a WallPaperDragEndType. GetModelsEndCreateWallPaper later
 * takes that name, or a list of names, and routes by type to a handler that updates wall, product
 * or trim data and then either applies a cached texture or starts a download. A handler that
 * cannot find its data or box ends the load through downloadAssetEnd with a null product and a
 * true flag. Where undo is recorded, the state is handed to the undo system or serialized before
 * this file changes it.
 */
using UnityEngine;
/// <summary>
/// 拖拽选中位置时创建加载框
/// </summary>
public partial class DragEndCreateLoadingBox : MonoBehaviour
{
    /// <summary>
    /// 创建墙纸加载框(原理：复制一份墙面mesh包住原墙面，若墙壁石膏线未创建则创建)
    /// </summary>
    private static string CreateWallPaperLoadingbox_Wall(Products proDto, GameObject curHitObj, Vector3 curHitPoint, string proID, bool callApi = true)
    {
        // Stays null unless a box is created and named, so a null return tells the caller that
        // nothing was placed.
        string gObjectName = null;
        if (curHitObj != null && curHitObj.transform.parent != null)
        {
            // The hit object is a face mesh, and its parent's name is used as the wall GUID.
            var wallDto = ShareMethods.GetWallDataByGUID(curHitObj.transform.parent.name);
            // A wall whose GUID is already in waitingLoadDic is skipped. A second drop on a face
            // still loading is stopped once the box is named, and returns null.
            if (wallDto != null
                && !DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.ContainsKey(wallDto.gUID)
                && curHitObj != null
                && curHitObj.GetComponent<WallMeshInfo>() != null)
            {
                WallMeshInfo wallMeshInfo = curHitObj.GetComponent<WallMeshInfo>();
                // MoveTowards by half the distance gives the midpoint of points[0] and points[2].
                // For example, (0,0,0) and (4,2,0) are about 4.47 apart, so moving 2.24 lands on
                // (2,1,0).
                Vector3 buildP = Vector3.MoveTowards(wallMeshInfo.points[0], wallMeshInfo.points[2], Vector3.Distance(wallMeshInfo.points[0], wallMeshInfo.points[2]) / 2);
                float wX = 1f;
                float wZ = 1f;
                float wY = 0.05f;
                Vector3 buildS = new Vector3(wX, wY, wZ);
                // The box is a copy of the shared prefab on CHouse3D_DragObject.current, placed at
                // that midpoint with the prefab's own rotation; its scale is then set to the thin
                // 1 x 0.05 x 1 slab built above.
                GameObject objBuild = Instantiate(CHouse3D_DragObject.current.gaLoadingBoxWinAndDoor, buildP, CHouse3D_DragObject.current.gaLoadingBoxWinAndDoor.transform.rotation);
                objBuild.transform.localScale = buildS;
                // The prefab's local angles are read once so that the Rotate calls below keep its
                // X and Z and only add the wall's Y angle.
                Vector3 angle = CHouse3D_DragObject.current.gaLoadingBoxWinAndDoor.transform.localEulerAngles;
                objBuild.AddComponent<BoxCollider>().size = buildS;
                string face = "";
                if (curHitObj != null)
                {
                    // The lowered name is tested for "_b" before "_a", so a name containing both
                    // takes the B path. A name containing neither leaves face empty, and the box
                    // is then named with the wall GUID followed by a bare underscore.
                    if (curHitObj.name.ToLower().Contains("_b"))
                    {
                        if (curHitObj.name.ToLower().Contains("_panding"))
                        {
                            // For "_panding" faces, the loadingBoxs key is the wall GUID joined
                            // directly to the mesh name. The ContainsKey guard keeps a repeated
                            // drop from adding the same key a second time.
                            if (!DownloadAndCreateAssect.downloadAndCreateAssect.loadingBoxs.ContainsKey(wallDto.gUID + curHitObj.name))
                            {
                                DownloadAndCreateAssect.downloadAndCreateAssect.loadingBoxs.Add(wallDto.gUID + curHitObj.name, curHitObj.name);
                            }

                            // The whole mesh name becomes the face, so the box name has more than
                            // two underscore-separated parts. The Wall handler allows for this.
                            face = curHitObj.name;
                        }
                        else
                        {
                            if (!DownloadAndCreateAssect.downloadAndCreateAssect.loadingBoxs.ContainsKey(wallDto.gUID + "_B"))
                            {
                                DownloadAndCreateAssect.downloadAndCreateAssect.loadingBoxs.Add(wallDto.gUID + "_B", "wall_b");
                            }

                            face = "B";
                        }
                        //旋转
                        objBuild.transform.Rotate(angle.x, -(ShareMethods.GetWallAngle(null, curHitObj.transform.parent.name) + 180), angle.z);

                    }
                    else if (curHitObj.name.ToLower().Contains("_a"))
                    {
                        if (curHitObj.name.ToLower().Contains("_panding"))
                        {
                            if (!DownloadAndCreateAssect.downloadAndCreateAssect.loadingBoxs.ContainsKey(wallDto.gUID + curHitObj.name))
                            {
                                DownloadAndCreateAssect.downloadAndCreateAssect.loadingBoxs.Add(wallDto.gUID + curHitObj.name, curHitObj.name);
                            }

                            face = curHitObj.name;
                        }
                        else
                        {
                            if (!DownloadAndCreateAssect.downloadAndCreateAssect.loadingBoxs.ContainsKey(wallDto.gUID + "_A"))
                            {
                                DownloadAndCreateAssect.downloadAndCreateAssect.loadingBoxs.Add(wallDto.gUID + "_A", "wall_a");
                            }

                            face = "A";
                            //旋转
                            objBuild.transform.Rotate(angle.x, -ShareMethods.GetWallAngle(null, curHitObj.transform.parent.name), angle.z);
                        }
                    }
                }

                // X is then forced to -90 whatever the Rotate calls produced, while the Y and Z
                // they left are kept.
                objBuild.transform.localEulerAngles = new Vector3(-90, objBuild.transform.localEulerAngles.y, objBuild.transform.localEulerAngles.z);
                objBuild.name = wallDto.gUID + "_" + face;
                if (DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.ContainsKey(objBuild.name))
                {
                    // The copy is destroyed before returning so that no stray box stays in the
                    // scene when the drop is refused.
                    Destroy(objBuild);
                    return null;
                }
                gObjectName = objBuild.name;
                //绑定墙纸
                if (curHitObj != null)
                {
                    // Parenting to the hit face makes the box move with that mesh, and Unity
                    // destroys it along with the face.
                    objBuild.transform.parent = curHitObj.transform;
                }

                // This name-to-box map is where GetModelsEndCreateWallPaper later finds the box,
                // using the same name as its guid.
                if (!DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.ContainsKey(objBuild.name))
                {
                    DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Add(objBuild.name, objBuild);
                }

                //define it's download
                if (!DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.ContainsKey(objBuild.name))
                {
                    // This entry is what the ContainsKey check after naming tests, so it blocks
                    // repeat drops until the load ends.
                    DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Add(objBuild.name, proDto.ID);
                }
                //获取墙面模型信息api
                if (callApi)
                {
                    // The box name and the Wall type are passed on together, matching the guid and
                    // type that GetModelsEndCreateWallPaper dispatches on. When callApi is false,
                    // the box and its waiting entry still exist but no request is sent.
                    CallGetProductModelsApi(objBuild.name, proDto.ID, WallPaperDragEndType.Wall);
                }
            }
        }

        return gObjectName;
    }

    /// <summary>
    /// 获取模型信息api请求结束
    /// </summary>
    /// <param name="guid"></param>
    /// <param name="proDto"></param>
    /// <param name="wallPaperDragEndType"></param>
    /// <param name="createdGObjNames"></param>
    /// <param name="isError"></param>
    private static void GetModelsEndCreateWallPaper(string guid, Products proDto, WallPaperDragEndType wallPaperDragEndType, System.Collections.Generic.List<string> createdGObjNames, bool isError)
    {
        ShareMethods.shareMethods.AddLogStrMessage("newscript GetModelsEndCreateWallPaper isError = " + isError.ToString());
        if (!isError)
        {
            GameObject gaBox3D = null;
            // The box may be absent. That is fatal for the four types below, but not for Wall when
            // a list of names is given, since each name is then looked up on its own.
            if (DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.ContainsKey(guid))
            {
                gaBox3D = DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic[guid];
            }

            // These four types all need the box, because their handlers reach the target through
            // it. A missing box ends the load at once under guid.
            if (wallPaperDragEndType == WallPaperDragEndType.LiangOrZhuZi
                || wallPaperDragEndType == WallPaperDragEndType.YaoXianOnZhuZi
                || wallPaperDragEndType == WallPaperDragEndType.YaoXianOnWall
                || wallPaperDragEndType == WallPaperDragEndType.ShiGaoXian)
            {
                if (gaBox3D != null)
                {
                    switch (wallPaperDragEndType)
                    {
                        case WallPaperDragEndType.LiangOrZhuZi:
                            GetModelsEndCreateWallPaper_LiangOrZhuZi(guid, proDto);
                            break;
                        case WallPaperDragEndType.YaoXianOnZhuZi:
                            GetModelsEndCreateWallPaper_YaoXianOnZhuZi(guid, proDto, gaBox3D);
                            break;
                        case WallPaperDragEndType.YaoXianOnWall:
                            GetModelsEndCreateWallPaper_YaoXianOnWall(guid, proDto, gaBox3D);
                            break;
                        case WallPaperDragEndType.ShiGaoXian:
                            GetModelsEndCreateWallPaper_ShiGaoXian(guid, proDto, gaBox3D);
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    DownloadAndCreateAssect.downloadAndCreateAssect.downloadAssetEnd(proDto, null, true, guid);
                }
            }
            else if (wallPaperDragEndType == WallPaperDragEndType.Wall)
            {
                // For Wall, a non-empty list takes precedence over the single guid, and the box
                // found for guid is ignored in that case.
                if (createdGObjNames != null && createdGObjNames.Count > 0)
                {
                    GetModelsEndCreateWallPaper_Wall(guid, proDto, gaBox3D, createdGObjNames);
                }
                else if (gaBox3D != null)
                {
                    GetModelsEndCreateWallPaper_Wall(guid, proDto, gaBox3D, null);
                }
                else
                {
                    DownloadAndCreateAssect.downloadAndCreateAssect.downloadAssetEnd(proDto, null, true, guid);
                }
            }
            else
            {
                DownloadAndCreateAssect.downloadAndCreateAssect.downloadAssetEnd(proDto, null, true, guid);
            }
        }
        else if (wallPaperDragEndType == WallPaperDragEndType.Wall)
        {
            if (createdGObjNames != null && createdGObjNames.Count > 0)
            {
                // On error, each listed name is ended separately, so every box waiting on this
                // request is released rather than only the one under guid.
                foreach (var createdGObjName in createdGObjNames)
                {
                    DownloadAndCreateAssect.downloadAndCreateAssect.downloadAssetEnd(proDto, null, true, createdGObjName);
                }
            }
            else
            {
                DownloadAndCreateAssect.downloadAndCreateAssect.downloadAssetEnd(proDto, null, true, guid);
            }
        }
        else
        {
            // Any non-Wall type that fails is logged and ended under guid alone; createdGObjNames
            // is not used here.
            ShareMethods.shareMethods.AddLogStrMessage("newscript GetModelsEndCreateHole error");
            DownloadAndCreateAssect.downloadAndCreateAssect.downloadAssetEnd(proDto, null, true, guid);
        }
    }

    /// <summary>
    /// 好多次的梁或者柱子调用
    /// </summary>
    private static void GetModelsEndCreateWallPaper_LiangOrZhuZi(string guid, Products proDto)
    {
        // Here guid is a product GUID. The product stores the texture product's ID and URL, and
        // downLoadProductDtoAsset is given downloadAssetEnd as its callback along with the same
        // guid.
        var productDto = ShareMethods.GetProductDataByGUID(guid);
        if (productDto != null)
        {
            productDto.liangZhuTexProID = proDto.ID;
            productDto.liangZhuTexProImgDownloadURL = proDto.FloorTexturedownloadURL;

            DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, DownloadAndCreateAssect.downloadAndCreateAssect.downloadAssetEnd, productDto, guid);
        }
        else
        {
            DownloadAndCreateAssect.downloadAndCreateAssect.downloadAssetEnd(proDto, null, true, guid);
        }
    }

    /// <summary>
    /// 柱子和踢脚线加材质
    /// </summary>
    private static void GetModelsEndCreateWallPaper_YaoXianOnZhuZi(string guid, Products proDto, GameObject gaBox3D)
    {
        var dto = ShareMethods.shareMethods.getYaoXianDtoByGUID(guid);
        // The texture target is the box's parent object, so a box without a parent ends the load
        // just as missing trim data does.
        if (dto != null && gaBox3D.transform.parent != null)
        {
            dto.WallTex.ProductID = proDto.ID;
            dto.WallTex.ProductTexURL = proDto.FloorTexturedownloadURL;
            dto.WallTex.TexColor = null;

            // downLoadWallTextureGObjs is keyed by texture URL. If the URL is already listed, this
            // object joins the list and, if the texture is already in textureAssetDic, is textured
            // now. Otherwise it is registered and a download starts, with the setter as callback.
            if (DownloadAndCreateAssect.downloadAndCreateAssect.downLoadWallTextureGObjs.ContainsKey(proDto.FloorTexturedownloadURL))
            {
                DownloadAndCreateAssect.downloadAndCreateAssect.addDownloadWallTextureGobj(proDto.FloorTexturedownloadURL, gaBox3D.transform.parent.gameObject);
                if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
                {
                    DownloadAndCreateAssect.downloadAndCreateAssect.setYaoXianFenQuTextureOnZhuZi(ShareMethods.shareMethods.textureAssetDic[proDto.FloorTexturedownloadURL], gaBox3D.transform.parent.gameObject, proDto, proDto.FloorTexturedownloadURL);
                }
            }
            else
            {
                DownloadAndCreateAssect.downloadAndCreateAssect.addDownloadWallTextureGobj(proDto.FloorTexturedownloadURL, gaBox3D.transform.parent.gameObject);
                // This pillar version passes 0 as the resource size, while the wall and
                // plaster-line versions pass FloorTextureResourceSize.
                DownloadManage.downloadManage.downloadTestureAsset2(proDto.FloorTexturedownloadURL, 0, null, 0, null, 0, DownloadAndCreateAssect.downloadAndCreateAssect.setYaoXianFenQuTextureOnZhuZi, gaBox3D.transform.parent.gameObject, proDto);
            }
        }
        else
        {
            DownloadAndCreateAssect.downloadAndCreateAssect.downloadAssetEnd(proDto, null, true, guid);
        }
    }

    /// <summary>
    /// 墙面的踢脚线或者顶线加材质
    /// </summary>
    private static void GetModelsEndCreateWallPaper_YaoXianOnWall(string guid, Products proDto, GameObject gaBox3D)
    {
        var dto = ShareMethods.shareMethods.getYaoXianDtoByGUID(guid);
        if (dto != null && gaBox3D.transform.parent != null)
        {
            // The undo entry records the wall found through the trim's WallGUID and is inserted
            // before WallTex changes. If that wall is not found, the texture is still applied but
            // no undo entry is made.
            var wallDto = ShareMethods.GetWallDataByGUID(dto.WallGUID);
            if (wallDto != null)
            {
                CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddYaoXianTexture
                    , wallDto);
            }
            dto.WallTex.ProductID = proDto.ID;
            dto.WallTex.ProductTexURL = proDto.FloorTexturedownloadURL;
            dto.WallTex.TexColor = null;

            if (DownloadAndCreateAssect.downloadAndCreateAssect.downLoadWallTextureGObjs.ContainsKey(proDto.FloorTexturedownloadURL))
            {
                DownloadAndCreateAssect.downloadAndCreateAssect.addDownloadWallTextureGobj(proDto.FloorTexturedownloadURL, gaBox3D.transform.parent.gameObject);
                if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
                {
                    DownloadAndCreateAssect.downloadAndCreateAssect.setYaoXianFenQuTexture(ShareMethods.shareMethods.textureAssetDic[proDto.FloorTexturedownloadURL], gaBox3D.transform.parent.gameObject, proDto, proDto.FloorTexturedownloadURL);
                }
            }
            else
            {
                //下载
                DownloadAndCreateAssect.downloadAndCreateAssect.addDownloadWallTextureGobj(proDto.FloorTexturedownloadURL, gaBox3D.transform.parent.gameObject);
                DownloadManage.downloadManage.downloadTestureAsset2(proDto.FloorTexturedownloadURL, proDto.FloorTextureResourceSize, null, 0, null, 0, DownloadAndCreateAssect.downloadAndCreateAssect.setYaoXianFenQuTexture, gaBox3D.transform.parent.gameObject, proDto);
            }
        }
        else
        {
            DownloadAndCreateAssect.downloadAndCreateAssect.downloadAssetEnd(proDto, null, true, guid);
        }
    }

    /// <summary>
    /// 墙面是石膏线时调用，手动添加了材质信息
    /// </summary>
    private static void GetModelsEndCreateWallPaper_ShiGaoXian(string guid, Products proDto, GameObject gaBox3D)
    {
        var productDto = ShareMethods.GetProductDataByGUID(guid);
        if (productDto != null && gaBox3D.transform.parent != null)
        {
            // Only ProductFloor's ID and URL are set. Unlike the trim handlers, no colour field is
            // cleared here.
            productDto.ProductFloor.ProductID = proDto.ID;
            productDto.ProductFloor.ProductTexURL = proDto.FloorTexturedownloadURL;

            if (DownloadAndCreateAssect.downloadAndCreateAssect.downLoadWallTextureGObjs.ContainsKey(proDto.FloorTexturedownloadURL))
            {
                //设置石膏线材质
                DownloadAndCreateAssect.downloadAndCreateAssect.addDownloadWallTextureGobj(proDto.FloorTexturedownloadURL, gaBox3D.transform.parent.gameObject);
                if (ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
                {
                    DownloadAndCreateAssect.downloadAndCreateAssect.setShiGaoXianFenQuTexture(ShareMethods.shareMethods.textureAssetDic[proDto.FloorTexturedownloadURL], gaBox3D.transform.parent.gameObject, proDto, proDto.FloorTexturedownloadURL);
                }
            }
            else
            {
                //下载
                DownloadAndCreateAssect.downloadAndCreateAssect.addDownloadWallTextureGobj(proDto.FloorTexturedownloadURL, gaBox3D.transform.parent.gameObject);
                DownloadManage.downloadManage.downloadTestureAsset2(proDto.FloorTexturedownloadURL, proDto.FloorTextureResourceSize, null, 0, null, 0, DownloadAndCreateAssect.downloadAndCreateAssect.setShiGaoXianFenQuTexture, gaBox3D.transform.parent.gameObject, proDto);
            }
        }
        else
        {
            DownloadAndCreateAssect.downloadAndCreateAssect.downloadAssetEnd(proDto, null, true, guid);
        }
    }

    /// <summary>
    /// 墙面时调用，API获取信息后调用，用于管理墙数据
    /// </summary>
    /// <param name="guid"></param>
    /// <param name="proDto"></param>
    /// <param name="gaBox3D"></param>
    /// <param name="createdGObjNames"></param>
    private static void GetModelsEndCreateWallPaper_Wall(string guid, Products proDto, GameObject gaBox3D, System.Collections.Generic.List<string> createdGObjNames)
    {
        if (createdGObjNames != null && createdGObjNames.Count > 0)
        {
            // wallJsons and wallGUIDs run in parallel: one serialized wall for each distinct wall
            // GUID across all names, which feed a single undo entry.
            System.Collections.Generic.List<string> wallJsons = new System.Collections.Generic.List<string>();
            System.Collections.Generic.List<string> wallGUIDs = new System.Collections.Generic.List<string>();
            foreach (var createdGObjName in createdGObjNames)
            {
                if (!string.IsNullOrEmpty(createdGObjName))
                {
                    GameObject gaBox3DI = null;
                    if (DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.ContainsKey(createdGObjName))
                    {
                        gaBox3DI = DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic[createdGObjName];
                    }
                    // Names may have more than two parts, for example "_panding" faces, so this
                    // path accepts Length >= 2. The single-guid path below does the same.
                    var objGUIDs = createdGObjName.Split('_');
                    // isElse stays true when a name has fewer than two parts, has no box, or its
                    // wall is not found. The load is then ended under the shared guid, not under
                    // that name.
                    bool isElse = true;
                    if (objGUIDs.Length >= 2 && gaBox3DI != null)
                    {
                        var wallDto = ShareMethods.GetWallDataByGUID(objGUIDs[0]);
                        if (wallDto!=null)
                        {
                            // The wall is serialized before the face fields below change, so the
                            // undo entry holds the earlier state. A wall named twice, for example
                            // on both faces, is serialized only once.
                            if (!wallGUIDs.Contains(wallDto.gUID))
                            {
                                wallGUIDs.Add(wallDto.gUID);
                                wallJsons.Add(Newtonsoft.Json.JsonConvert.SerializeObject(wallDto));
                            }

                            isElse = false;
                            // This tests the face part after the wall GUID for "A", so any "A" in
                            // the mesh name also selects face A. The single path below does the same.
                            if (createdGObjName.Substring(objGUIDs[0].Length + 1).Contains("A"))
                            {
                                wallDto.isTextureA = 1;
                                wallDto.WallmeshATextureID = proDto.ID;
                                wallDto.WallMeshATex.ProductID = proDto.ID;
                                wallDto.WallmeshAcolor = "";
                                wallDto.WallMeshATex.TexColor = "";
                            }
                            else
                            {
                                // Face B also resets CreateStatus_MeshB to 0, while the face-A
                                // branch has no such reset.
                                wallDto.isTextureB = 1;
                                wallDto.WallmeshBTextureID = proDto.ID;
                                wallDto.WallMeshBTex.ProductID = proDto.ID;
                                wallDto.WallmeshBcolor = "";
                                wallDto.WallMeshBTex.TexColor = "";
                                wallDto.CreateStatus_MeshB = 0;
                            }

                            // The temporary product carries only the box name as its gUID, so
                            // downloadAssetEnd receives the box name both here and as its key.
                            RoomProductDto productDto = new RoomProductDto();
                            productDto.gUID = gaBox3DI.name;

                            // A texture already in textureAssetDic is handed straight to
                            // downloadAssetEnd with a false flag, skipping the download. Otherwise
                            // the asset is downloaded with downloadAssetEnd as callback.
                            if (!string.IsNullOrEmpty(proDto.FloorTexturedownloadURL) && ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
                            {
                                DownloadAndCreateAssect.downloadAndCreateAssect.downloadAssetEnd(proDto, productDto, false, gaBox3DI.name);
                            }
                            else
                            {
                                DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, DownloadAndCreateAssect.downloadAndCreateAssect.downloadAssetEnd, productDto, gaBox3DI.name);
                            }

                        }
                    }

                    if (isElse)
                    {
                        DownloadAndCreateAssect.downloadAndCreateAssect.downloadAssetEnd(proDto, null, true, guid);
                    }
                }
            }

            //撤销重做
            if (wallJsons.Count > 0)
            {
                // One undo operation covers every wall changed in the loop, and it is skipped when
                // none was found.
                CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddWallTexture, null, null, wallJsons);
            }
        }
        else
        {
            // For "w1_B", the split gives ["w1","B"] and Substring(3) is "B", which has no "A", so
            // face B is textured. For "w1_A", face A is textured.
            var objGUIDs = guid.Split('_');
            bool isElse = true;
            if (objGUIDs.Length >= 2 && gaBox3D != null)
            {
                var wallDto = ShareMethods.GetWallDataByGUID(objGUIDs[0]);
                if (wallDto!=null)
                {
                    // The undo entry is inserted before any field of the wall changes.
                    CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddWallTexture, wallDto);

                    isElse = false;
                    if (guid.Substring(objGUIDs[0].Length + 1).Contains("A"))
                    {
                        wallDto.isTextureA = 1;
                        wallDto.WallmeshATextureID = proDto.ID;
                        wallDto.WallMeshATex.ProductID = proDto.ID;
                        wallDto.WallmeshAcolor = "";
                        wallDto.WallMeshATex.TexColor = "";
                    }
                    else
                    {
                        wallDto.isTextureB = 1;
                        wallDto.WallmeshBTextureID = proDto.ID;
                        wallDto.WallMeshBTex.ProductID = proDto.ID;
                        wallDto.WallmeshBcolor = "";
                        wallDto.WallMeshBTex.TexColor = "";
                        wallDto.CreateStatus_MeshB = 0;
                    }

                    RoomProductDto productDto = new RoomProductDto();
                    productDto.gUID = gaBox3D.name;

                    if (!string.IsNullOrEmpty(proDto.FloorTexturedownloadURL) && ShareMethods.shareMethods.textureAssetDic.ContainsKey(proDto.FloorTexturedownloadURL))
                    {
                        DownloadAndCreateAssect.downloadAndCreateAssect.downloadAssetEnd(proDto, productDto, false, gaBox3D.name);
                    }
                    else
                    {
                        DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, DownloadAndCreateAssect.downloadAndCreateAssect.downloadAssetEnd, productDto, gaBox3D.name);
                    }
                }
            }

            if (isElse)
            {
                DownloadAndCreateAssect.downloadAndCreateAssect.downloadAssetEnd(proDto, null, true, guid);
            }
        }
    }
    /// <summary>
    /// 创建踢脚线和顶线或者取消，踢脚线独特：还是所有同房间模块号的房间也添加
    /// </summary>
    private static void CreateTiJiaoXianOrDingXianAllOrSingle(Products proDto, bool is3D, GameObject curHitObj, Vector3 curHitPoint, string proID)
    {
        // A parent name containing "zhuzi_M" marks a pillar. Everything else, including a null
        // hit, goes to the wall path, which handles null itself.
        if (curHitObj != null && curHitObj.transform.parent != null && curHitObj.transform.parent.name.Contains("zhuzi_M"))
        {
            CreateTiJiaoXianAndDingXianLoadingBox_ZhuZi(proDto, is3D, curHitObj, curHitPoint, proID);
        }
        else
        {
            CreateTiJiaoXianAndDingXianLoadingBox_Wall(proDto, is3D, curHitObj, curHitPoint, proID);
        }
    }

    private static void CreateTiJiaoXianAndDingXianLoadingBox_ZhuZi(Products proDto, bool is3D, GameObject curHitObj, Vector3 curHitPoint, string proID)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXianDataToZhuZi");
        // The pillar's product GUID is read from the hit's grandparent, so all three links must
        // exist. Otherwise the drop is flagged as not added.
        if (curHitObj == null || curHitObj.transform.parent == null || curHitObj.transform.parent.parent == null)
        {
            CSencesController.Instance.fnDragProDontAdd(true);
        }
        else
        {
            // The not-added flag is cleared before the product lookup, so a missing product ends
            // the method with the flag cleared and nothing created.
            CSencesController.Instance.fnDragProDontAdd(false);
            var proGUID = curHitObj.transform.parent.parent.name;
            var product = ShareMethods.GetProductDataByGUID(proGUID);
            if (product != null)
            {
                //判断是否支持
                bool isCan = true;
                // The pillar must have all of Furniture01 to Furniture04. If one is missing, a
                // toast is shown and nothing is created.
                for (int i = 0; i < 4; i++)
                {
                    if (ShareMethods.GetSubGameObjectBySubName(curHitObj.transform.parent.gameObject, "Furniture0" + (i + 1)) == null)
                    {
                        isCan = false;
                        break;
                    }
                }

                if (!isCan)
                {
                    CSencesController.Instance.fnNewAlertCommonToast3DToIOS("当前柱子(" + product.productID + ")不支持添加踢脚线和顶线.");
                    CSencesController.Instance.fnDragProDontAdd(true);
                    return;
                }

                //是否是已经下载后的产品
                var isDown = CheckProDataIsCreate(proDto);
                // The height defaults to 10 and is replaced by any stored height above 0. A stored
                // 15 stays 15, while a stored 0 becomes 10 and is written back below.
                int height = 10;
                var guid = product.gUID;
                System.Collections.Generic.List<string> resultList = null;
                //撤销重做
                if (proDto.proSort == ProduceSortList.defaultTiJiaoXian)
                {
                    // The undo entry gets the product before its trim ID and height are
                    // overwritten.
                    CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.OnPillar_AddTiJiaoXian, null, product);
                }
                else if (proDto.proSort == ProduceSortList.defaultDingXian)
                {
                    CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.OnPillar_AddDingXian, null, product);
                }

                if (proDto.proSort == ProduceSortList.defaultTiJiaoXian)
                {
                    if (product.zhuZiTiJiaoXianHeight > 0)
                    {
                        height = product.zhuZiTiJiaoXianHeight;
                    }

                    product.zhuZiTiJiaoXianID = proDto.ID;
                    product.zhuZiTiJiaoXianHeight = height;
                    // The pillar trim is named from the product GUID plus "_TiJiaoXian" and built
                    // on the hit's parent, which is the pillar object checked for Furniture01 to
                    // Furniture04.
                    resultList = CHouse3D_DragObject.current.CreateTiJiaoXianAndDingXianGObjToZhuZi(product, guid + "_TiJiaoXian", curHitObj.transform.parent.gameObject, proDto, height, true, isDown);
                }
                else if (proDto.proSort == ProduceSortList.defaultDingXian)
                {
                    if (product.zhuZiDingXianHeight > 0)
                    {
                        height = product.zhuZiDingXianHeight;
                    }

                    product.zhuZiDingXianID = proDto.ID;
                    product.zhuZiDingXianHeight = height;
                    resultList = CHouse3D_DragObject.current.CreateTiJiaoXianAndDingXianGObjToZhuZi(product, guid + "_DingXian", curHitObj.transform.parent.gameObject, proDto, height, true, isDown);
                }


                // The request is only made for a product not yet downloaded that produced objects.
                // A proSort that is neither trim type leaves resultList null and skips it. The key
                // is the product GUID plus "_ZhuZi", and the type is None.
                if (!isDown && resultList != null && resultList.Count > 0)
                {
                    CallGetProductModelsApi(product.gUID + "_ZhuZi", proDto.ID, WallPaperDragEndType.None, resultList);

                }
            }
        }
    }

    private static void CreateTiJiaoXianAndDingXianLoadingBox_Wall(Products proDto, bool is3D, GameObject curHitObj, Vector3 curHitPoint, string proID)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXianLoadingBox_Wall start");
        //是否是已经下载后的产品
        var isDown = CheckProDataIsCreate(proDto);
        System.Collections.Generic.List<string> resultList = new System.Collections.Generic.List<string>();
        // A non-empty lastoverList means the drag passed over several faces, and each one gets
        // trim. Otherwise only the current hit is used.
        if (DragProductToU3D.dragProductToU3D.lastoverList.Count > 0)
        {
            CSencesController.Instance.fnDragProDontAdd(false);
            System.Collections.Generic.List<string> allWallIDsList = new System.Collections.Generic.List<string>();
            System.Collections.Generic.List<string> wallJsons = new System.Collections.Generic.List<string>();
            //撤销重做用的墙id
            System.Collections.Generic.List<string> wallGUIDs = new System.Collections.Generic.List<string>();
            foreach (var hit in DragProductToU3D.dragProductToU3D.lastoverList)
            {
                // The floor and ceiling meshes, WallMesh__Bottom and WallMesh__Top, are excluded,
                // so trim goes only on side faces.
                if (hit != null && hit.transform.parent != null && hit.name != "WallMesh__Bottom" && hit.name != "WallMesh__Top")
                {
                    var wallDto = ShareMethods.GetWallDataByGUID(hit.transform.parent.name);
                    if (wallDto != null && proDto!=null)
                    {
                        if (!wallGUIDs.Contains(wallDto.gUID))
                        {
                            wallGUIDs.Add(wallDto.gUID);
                            // Each wall is serialized before trim is created on it, so the undo
                            // entry holds the earlier state, once per wall.
                            wallJsons.Add(Newtonsoft.Json.JsonConvert.SerializeObject(wallDto));
                        }

                        // The key joins face name and wall GUID. A face passed over twice gets
                        // trim once, while the two faces of one wall each get their own.
                        var objNameStr = hit.name + hit.transform.parent.name;
                        if (!allWallIDsList.Contains(objNameStr))
                        {
                            allWallIDsList.Add(objNameStr);
                            var itemGameObject = DownloadAndCreateAssect.downloadAndCreateAssect.CreateTiJiaoXianAndDingXianData(proDto, is3D,
                         hit, curHitPoint, isDown);
                            if (itemGameObject != null && !resultList.Contains(itemGameObject.name))
                            {
                                resultList.Add(itemGameObject.name);
                            }
                        }
                    }
                }
            }

            //撤销重做
            if (proDto.proSort == ProduceSortList.defaultTiJiaoXian)
            {
                CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddTiJiaoXian, null, null, wallJsons);
            }
            else if (proDto.proSort == ProduceSortList.defaultDingXian)
            {
                CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddDingXian, null, null, wallJsons);
            }
        }
        else
        {
            // A null hit or parent returns before the request below, with the drop flagged as not
            // added.
            if (curHitObj == null || curHitObj.transform.parent == null)
            {
                CSencesController.Instance.fnDragProDontAdd(true);
                return;
            }
            else
            {
                CSencesController.Instance.fnDragProDontAdd(false);
                var wallDto = ShareMethods.GetWallDataByGUID(curHitObj.transform.parent.name);
                if (wallDto != null)
                {
                    if (proDto.proSort == ProduceSortList.defaultTiJiaoXian)
                    {
                        CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddTiJiaoXian, wallDto);
                    }
                    else if (proDto.proSort == ProduceSortList.defaultDingXian)
                    {
                        CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddDingXian, wallDto);
                    }
                }

                // The trim is created even when no wall data is found; only the undo entry is
                // skipped in that case.
                var itemGameObject = DownloadAndCreateAssect.downloadAndCreateAssect.CreateTiJiaoXianAndDingXianData(proDto, is3D, curHitObj,
                  curHitPoint, isDown);
                if (itemGameObject != null)
                {
                    resultList.Add(itemGameObject.name);
                }
            }
        }

        // Wall trim shares the key "Wall" and the None type, and the created names travel in
        // resultList.
        if (!isDown && resultList.Count > 0)
        {
            CallGetProductModelsApi("Wall", proDto.ID, WallPaperDragEndType.None, resultList);
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateTiJiaoXianAndDingXianData end");
    }

    private static void GetModelsEndCreateTiJiaoXianOrDingXian(string guid, Products proDto, System.Collections.Generic.List<string> createdGObjNames, bool isError)
    {
        // On error this method does nothing, so any failure handling for trim has to happen
        // elsewhere.
        if (!isError)
        {
            if (createdGObjNames != null && createdGObjNames.Count > 0)
            {
                foreach (var createdGObjName in createdGObjNames)
                {
                    GameObject resultObj = null;
                    // The created object is searched for under the parent that matches the trim
                    // sort. For any other sort, or a name that is not found, resultObj is null and
                    // is still passed on.
                    if (proDto.proSort == ProduceSortList.defaultTiJiaoXian)
                    {
                        resultObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.tijiaoxianParent, createdGObjName);
                    }
                    else if (proDto.proSort == ProduceSortList.defaultDingXian)
                    {
                        resultObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.dingxianParent, createdGObjName);
                    }

                    DownloadAndCreateAssect.downloadAndCreateAssect.GetModelsEndDownloadTiJiaoXianOrDingXianTexture(proDto, resultObj);
                }
            }
        }
    }
}
