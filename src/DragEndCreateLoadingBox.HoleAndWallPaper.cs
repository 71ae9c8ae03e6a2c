/*
 * Handles the end of a drag that drops a hole product or a wallpaper product into the house. For
 * holes, CreateHoleLoadingBox builds a RoomWallHoleDto, either replacing an existing default hole
 * or as new data. It then places a 2D placeholder box, and in 3D also a 3D one, at the hole's spot
 * on its wall, stores them by hole GUID in DownloadAndCreateAssect's dictionaries, and requests
 * the product models. GetModelsEndCreateHole reads those entries back by the same GUID to start
 * the 3D download or the 2D creation, or to undo the hole data on error. For wallpaper,
 * CreateWallPaperAllOrSingle sends each dragged-over or hit object to a target-specific creator,
 * and each creator registers a placeholder in waitingLoadDic and _3DLoadingBoxDic before calling
 * CallGetProductModelsApi with its WallPaperDragEndType.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Newtonsoft.Json;

public partial class DragEndCreateLoadingBox : MonoBehaviour
{
    //创建垭口loadingBox
    static void CreateHoleLoadingBox(Products proDto, bool is3D, GameObject curHitObj, Vector3 curHitPoint, FurnitureInfo3D fInfo)
    {
        ShareMethods.shareMethods.AddLogStrMessage("newscript CreateHoleLoadingBox start");
        // isReplace picks which data builder runs below. When basicsProviderType is 2, more
        // targets count as an existing hole to replace: either default hole tag, the "Hole" tag,
        // or furniture whose sort is defaultWallHole. Otherwise only the two default hole tags
        // qualify.
        bool isReplace = false;
        if (ShareMethods.currentProgramData.basicsProviderType == 2)
        {
            if (curHitObj.CompareTag("2DDefaultYaKouTag") || curHitObj.CompareTag("Hole") || curHitObj.CompareTag("3DDefaultYaKouTag") || (fInfo != null && fInfo.myProSort == ProduceSortList.defaultWallHole))
            {
                isReplace = true;
            }
        }
        else
        {
            if (curHitObj.CompareTag("2DDefaultYaKouTag") || curHitObj.CompareTag("3DDefaultYaKouTag"))
            {
                isReplace = true;
            }
        }
        RoomWallHoleDto dto = null;
        if (isReplace)
        {
            ShareMethods.shareMethods.AddLogStrMessage("newscript CreateHoleLoadingBox isReplace");
            // Both builders get the product's model length, width and height. A null result shows
            // a toast and returns before any box or dictionary entry is created, so a failed drop
            // leaves no partial state behind.
            dto = DragEndCreateData.CreateHoleData_replace(proDto, is3D, curHitObj, curHitPoint, fInfo, proDto.ModelLength, proDto.ModelWidth, proDto.ModelHeight);
            if (dto == null)
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("替换垭口数据失败,请重新尝试", 0);
                return;
            }
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("newscript CreateHoleLoadingBox !isReplace");
            dto = DragEndCreateData.CreateHoleData_newData(proDto, is3D, curHitObj, curHitPoint, fInfo, proDto.ModelLength, proDto.ModelWidth, proDto.ModelHeight);
            if (dto == null)
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("创建垭口数据失败,请重新尝试", 0);
                return;
            }
        }
        //创建2D loadingbox
        GameObject gaBox2D = null;
        GameObject gaBox3D = null;
        {
            Vector3 productStartPosition = Vector3.zero;

            string wallGUID = null;
            float distanceFromStart = 0.0f;
            // The front wall GUID is preferred, and the back wall GUID with its own distance is
            // the fallback. A GUID of five characters or fewer counts as absent. If both are
            // absent, wallGUID stays null and the distance stays 0.
            if (dto.wallGUID != null && dto.wallGUID.Length > 5)
            {
                wallGUID = dto.wallGUID;
                distanceFromStart = (float)dto.distanceFromStart;
            }
            else if (dto.backWallGUID != null && dto.backWallGUID.Length > 5)
            {
                wallGUID = dto.backWallGUID;
                distanceFromStart = (float)dto.backWallDistanceFromStart;
            }
            
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateHoleLoadingBox 1");
            RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallGUID);
            RoomPointDto begin = null;
            RoomPointDto end = null;
            // begin and end are dereferenced right after this call without a null check, so the
            // hole's wall must resolve to a wall with both end points.
            ShareMethods.GetWallBeginAndEndPoint(wallDto, out begin, out end);

            Vector2 firPoint = new Vector2((float)begin.x, (float)begin.y);
            Vector2 secPoint = new Vector2((float)end.x, (float)end.y);
            // MoveTowards walks from the begin point toward the end point by distanceFromStart and
            // stops at the end point. For example, begin (0,0), end (300,0) and distance 120 give
            // (120,0), while a distance of 500 gives (300,0).
            Vector2 crossPot = Vector2.MoveTowards(firPoint, secPoint, distanceFromStart);

            gaBox2D = NGUITools.AddChild(DrawRoomScript.drawRoomScript.houseParent, CHouse2D.cHouse2D.ga2DBox);
            Model3DLayer.set2DGObjLayer(gaBox2D.transform.GetChild(0).gameObject);
            gaBox2D.transform.eulerAngles = new Vector3(-90f, -90f, -90f);
            int length;
            int width;
            // Footprint in 2D units is the model size divided by furnitureScale and then truncated
            // to int. With a scale of 10, a ModelLength of 905 gives 90. The box's middle axis is
            // fixed at 12.
            length = (int)(proDto.ModelLength / ShareMethods.furnitureScale);
            width = (int)(proDto.ModelWidth / ShareMethods.furnitureScale);
            gaBox2D.transform.localScale = new Vector3(length, 12f, width);
            gaBox2D.transform.localPosition = new Vector3(crossPot.x, crossPot.y, ShareMethods.default2DZNum);
            // The box is named with the hole GUID, and that name is passed on below as the key for
            // the 3D box.
            gaBox2D.name = dto.gUID;
            
            // A unit collider makes the placeholder hit-testable while it waits for the real
            // model.
            gaBox2D.AddComponent<BoxCollider>().size = new Vector3(1, 1, 1);
            // Marks this GUID as a hole-type loading box. An existing key is left unchanged here,
            // as it is in each registration below.
            if (!DownloadAndCreateAssect.downloadAndCreateAssect.loadingBoxs.ContainsKey(dto.gUID))
            {
                DownloadAndCreateAssect.downloadAndCreateAssect.loadingBoxs.Add(dto.gUID, "hole");
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateHoleLoadingBox 2");
            // The box is parented to the wall's object only when the wall data and its scene
            // object both exist. Otherwise it stays under houseParent.
            if (wallDto != null && ShareMethods.getWallObjectByGUID(wallDto.gUID) != null)
            {
                gaBox2D.transform.parent = ShareMethods.GetWallGObj(wallDto).transform;
            }
            // Assigning transform.parent keeps the world position, so the local position is set
            // again to place crossPot in the new parent's space.
            gaBox2D.transform.localPosition = new Vector3(crossPot.x, crossPot.y, ShareMethods.default2DZNum);
            // These three entries, keyed by the hole GUID, are what GetModelsEndCreateHole looks
            // up later. If a key already exists, the earlier box and data stay registered.
            if (!DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.ContainsKey(dto.gUID))
            {
                DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.Add(dto.gUID, gaBox2D);
            }

            if (!DownloadAndCreateAssect.downloadAndCreateAssect._holeDtoDic.ContainsKey(dto.gUID))
            {
                DownloadAndCreateAssect.downloadAndCreateAssect._holeDtoDic.Add(dto.gUID, dto);
            }

            if (!DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.ContainsKey(dto.gUID))
            {
                // The waiting entry maps the hole GUID to the dto's doorProductID, not to
                // proDto.ID.
                DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Add(dto.gUID, dto.doorProductID);
            }
            ShareMethods.shareMethods.AddLogStrMessage("newscript CreateHoleLoadingBox gaBox2D end");
            //放大门3D
            if (is3D)
            {
                {
                    // The 3D box is placed from the 2D box's local position, which after
                    // reparenting is again crossPot.
                    Vector2 positionInHouse = new Vector2(gaBox2D.transform.localPosition.x, gaBox2D.transform.localPosition.y);
                    // gaBox3D is assigned only through this out parameter, and the next line uses
                    // it without a null check.
                    CHouse2D.cHouse2D.fnStartLoadBoxIn3D(proDto, positionInHouse, gaBox2D, out gaBox3D, gaBox2D.name, 0, proDto.ModelLength, proDto.ModelWidth, proDto.ModelHeight, null);
                    gaBox3D.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 1f);
                    if (!DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.ContainsKey(dto.gUID))
                    {
                        DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Add(dto.gUID, gaBox3D);
                    }
                    ShareMethods.shareMethods.AddLogStrMessage("newscript CreateHoleLoadingBox gaBox3DBox end");
                }
            }

            // The request is keyed by the hole GUID with HoleOnWall, the same key used by every
            // dictionary above.
            CallGetProductModelsApi(dto.gUID, proDto.ID, WallPaperDragEndType.HoleOnWall);
            ShareMethods.shareMethods.AddLogStrMessage("newscript CreateHoleLoadingBox call api");
        }
    }

    /// <summary>
    /// Continuation for a hole's models request. It needs the entries CreateHoleLoadingBox stored
    /// under holeGUID. A null or empty GUID, or one not in _holeDtoDic, leaves dto null and takes
    /// the error branch.
    /// </summary>
    static void GetModelsEndCreateHole(string holeGUID, Products proDto, bool isError)
    {
        ShareMethods.shareMethods.AddLogStrMessage("newscript GetModelsEndCreateHole isError = " + isError.ToString());
        RoomWallHoleDto dto = null;

        if (!string.IsNullOrEmpty(holeGUID) && DownloadAndCreateAssect.downloadAndCreateAssect._holeDtoDic.ContainsKey(holeGUID))
        {
            dto = DownloadAndCreateAssect.downloadAndCreateAssect._holeDtoDic[holeGUID];
        }

        if (dto != null && !isError)
        {
            GameObject gaBox2D = null;
            GameObject gaBox3D = null;

            if (DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic.ContainsKey(holeGUID))
            {
                gaBox2D = DownloadAndCreateAssect.downloadAndCreateAssect._2DLoadingBoxDic[holeGUID];
            }
            if (DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.ContainsKey(holeGUID))
            {
                gaBox3D = DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic[holeGUID];
            }
            // A registered 3D box takes precedence, which leads to a full asset download with
            // downloadAssetEnd as the callback. Only without one is the 2D version built from the
            // first model's PlanformUrl, which needs ModelList to have at least one entry.
            if (gaBox3D != null)
            {
                ShareMethods.shareMethods.AddLogStrMessage("newscript GetModelsEndCreateHole gaBox3D");
                DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, DownloadAndCreateAssect.downloadAndCreateAssect.downloadAssetEnd, null, holeGUID);
            }
            else if (gaBox2D != null)
            {
                ShareMethods.shareMethods.AddLogStrMessage("newscript GetModelsEndCreateHole gaBox2D");
                DownloadAndCreateAssect.downloadAndCreateAssect.createDoorWinIn2D(null, gaBox2D, proDto, proDto.ModelList[0].PlanformUrl);
            }
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("newscript GetModelsEndCreateHole error");
            // On error, downloadAssetEnd is still called, with its error flag set, so the
            // end-of-load handling runs for this GUID.
            DownloadAndCreateAssect.downloadAndCreateAssect.downloadAssetEnd(proDto, null, true, holeGUID);
            if (dto != null)
            {
                // The hole is removed from the wall's hole list found by dto.wallGUID only, and
                // only if that list holds this exact dto object.
                var wallDto = ShareMethods.GetWallDataByGUID(dto.wallGUID);
                if (wallDto != null && wallDto.WallHoleList != null && wallDto.WallHoleList.Contains(dto))
                {
                    wallDto.WallHoleList.Remove(dto);
                }
            }
        }
    }

    //创建/修改墙纸给全部/单品
    static void CreateWallPaperAllOrSingle(Products proDto, GameObject curHitObj, Vector3 curHitPoint,string proID)
    {
        // canModifyAll decides whether wall hits are changed directly through
        // ModificationWallPaperData or get placeholder boxes and a models request.
        bool canModifyAll = CheckProDataIsCreate(proDto);
        ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaperAllOrSingle");
        // A non-empty lastoverList means the drag passed over several objects, and each of them is
        // handled below. Otherwise only curHitObj is used.
        if (DragProductToU3D.dragProductToU3D.lastoverList.Count > 0)
        {
            CSencesController.Instance.fnDragProDontAdd(false);
            // callGetModelWallGUIDs gathers wall GUIDs without duplicates for one batched request.
            // preTexture3DWallGUIDs tracks which walls already have a snapshot, and
            // preTexture3DWallNewData holds those snapshots as JSON for undo.
            List<string> callGetModelWallGUIDs = new List<string>();
            List<string> preTexture3DWallNewData = new List<string>();
            List<string> preTexture3DWallGUIDs = new List<string>();
            RoomProductDto xntProDto=null;
            // This first pass looks for the first furniture hit, excluding "_floor", whose sibling
            // "_xnt" object has sort defaultZhuZi or defaultLiang and no pending
            // "_LiangZhuTexture" request. It keeps that product dto for a single undo record.
            foreach(GameObject hitObj in DragProductToU3D.dragProductToU3D.lastoverList)
            {
                if (hitObj.name.ToLower().Contains("furniture") && !hitObj.name.ToLower().Contains("_floor")&& xntProDto==null)
                {
                    GameObject xntObj = null;
                    GameObject furParent = hitObj.transform.parent.gameObject;
                    for (int i = 0; i < furParent.transform.childCount; i++)
                    {
                        if (furParent.transform.GetChild(i).gameObject.name.ToLower().Contains("_xnt"))
                        {
                            xntObj = furParent.transform.GetChild(i).gameObject;
                            break;
                        }
                    }
                    ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaperData furniture 1111");
                    if (xntObj != null)
                    {
                        FurnitureInfo3D xntInfo = xntObj.GetComponent<FurnitureInfo3D>();
                        if (xntInfo!=null)
                        {
                            if (xntInfo.myProSort == ProduceSortList.defaultZhuZi || xntInfo.myProSort == ProduceSortList.defaultLiang)
                            {
                                string GUID = xntInfo.myProGUID + "_LiangZhuTexture";
                                if (!DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.ContainsKey(GUID))
                                {
                                    ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaperData furniture 22222");
                                    RoomProductDto dto = ShareMethods.GetProductDataByGUID(xntInfo.myProGUID);
                                    if (dto != null)
                                    {
                                        xntProDto = dto;
                                        // This break leaves the outer foreach, because the inner
                                        // for loop has already ended, so at most one product is
                                        // recorded.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    
                }
            }
            if (xntProDto != null)
            {
                CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.OnPillar_AddWallTexture, null, xntProDto, preTexture3DWallNewData, (string)null, null);
            }
            // The second pass does the actual work for each dragged-over object.
            foreach (GameObject hitObj in DragProductToU3D.dragProductToU3D.lastoverList)
            {
                if (canModifyAll)
                {
                    //墙面
                    if (hitObj != null && hitObj.transform.parent != null && (hitObj.name == "WallMesh_A" || hitObj.name == "WallMesh_B"))
                    {
                        // A wall mesh's parent object is named with the wall GUID. Each wall is
                        // serialized once, before ModificationWallPaperData runs, so the undo
                        // entry holds the state from before the change even when both faces were
                        // hit.
                        var wallDto = ShareMethods.GetWallDataByGUID(hitObj.transform.parent.name);
                        if (wallDto != null && !preTexture3DWallGUIDs.Contains(wallDto.gUID))
                        {
                            preTexture3DWallGUIDs.Add(wallDto.gUID);
                            preTexture3DWallNewData.Add(JsonConvert.SerializeObject(wallDto));
                        }
                        DownloadAndCreateAssect.downloadAndCreateAssect.ModificationWallPaperData(proDto, hitObj, curHitPoint, false);
                    }
                    else if (hitObj.name.ToLower().Contains("furniture") && !hitObj.name.ToLower().Contains("_floor"))
                    {
                        CreateWallPaperLoadingbox(proDto, hitObj, curHitPoint, proID);
                    }
                }
                else
                {
                    if (hitObj.name.ToLower().Contains("furniture") && !hitObj.name.ToLower().Contains("_floor"))
                    {
                        CreateWallPaperLoadingbox(proDto, hitObj, curHitPoint, proID);
                    }
                    else if(hitObj.CompareTag("yaoxianfenqu"))
                    {
                        CreateWallPaperLoadingbox(proDto, hitObj, curHitPoint, proID);
                    }
                    else if (hitObj.CompareTag("SGXFloor"))
                    {
                        CreateWallPaperLoadingbox(proDto, hitObj, curHitPoint, proID);
                    }
                    else if (hitObj != null && hitObj.transform.parent != null && (hitObj.name == "WallMesh_A" || hitObj.name == "WallMesh_B"))
                    {
                        //拖拽墙面墙纸下Loading每次创建两组，正反面同样的数据(墙纸号，但是需要更新面数，sn,连接线)
                        for (int i = 0; i < hitObj.transform.parent.childCount; i++)
                        {
                            Transform wallFace = hitObj.transform.parent.GetChild(i);
                            if (wallFace.name.Contains(hitObj.name))
                            {
                                // Passing false defers the models request, and the returned wall
                                // GUID is added to the single batched call after the loop.
                                var wallGUId=CreateWallPaperLoadingbox_Wall(proDto, wallFace.gameObject, curHitPoint, proID,false);
                                if (!string.IsNullOrEmpty(wallGUId))
                                {
                                    if (!callGetModelWallGUIDs.Contains(wallGUId))
                                    {
                                        callGetModelWallGUIDs.Add(wallGUId);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (preTexture3DWallNewData.Count > 0)
            {
                // One undo entry covers every wall snapshotted in this drag, not one entry per
                // wall.
                CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddWallTexture, null, null, preTexture3DWallNewData, (string)null, null);
            }
            if (callGetModelWallGUIDs.Count > 0 && !canModifyAll)
            {
                // The key "Wall" with the GUID list makes a single request for all walls. This
                // happens only in the placeholder path, since the canModifyAll path has already
                // changed the walls directly.
                CallGetProductModelsApi("Wall", proDto.ID, WallPaperDragEndType.Wall, callGetModelWallGUIDs);
            }
        }
        else if (canModifyAll)
        {
            // The single-target direct path passes true to ModificationWallPaperData, where the
            // multi-target loop passes false.
            DownloadAndCreateAssect.downloadAndCreateAssect.ModificationWallPaperData(proDto, curHitObj, curHitPoint, true);
        }
        else
        {
            if (curHitObj == null)
            {
                // lastoverList is empty in this branch, so returning before the Clear below loses
                // nothing.
                CSencesController.Instance.fnDragProDontAdd(true);
                return;
            }
            CreateWallPaperLoadingbox(proDto, curHitObj, curHitPoint, proID);
        }
        // The list is cleared so the next drag starts with no leftover objects.
        DragProductToU3D.dragProductToU3D.lastoverList.Clear();
    }

    //拖拽墙纸给柱子等
    static void CreateWallPaperLoadingbox(Products proDto, GameObject curHitObj, Vector3 curHitPoint, string proID)
    {
        // Furniture hits, excluding "_floor" objects, are checked first and go to the Liang or
        // ZhuZi handler.
        if (curHitObj.name.ToLower().Contains("furniture") && !curHitObj.name.ToLower().Contains("_floor"))
        {
            CreateWallPaperLoadingbox_LiangOrZhuZi(proDto, curHitObj, curHitPoint, proID);
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaperData !!!! furniture");

        // Only wall meshes, yaoxianfenqu-tagged and SGXFloor-tagged objects are accepted past this
        // point. Anything else calls fnDragProDontAdd(true) and creates nothing.
        if (!curHitObj.name.Contains("WallMesh") && !curHitObj.CompareTag("yaoxianfenqu") && !curHitObj.CompareTag("SGXFloor"))
        {
            CSencesController.Instance.fnDragProDontAdd(true);
            return;
        }
        CSencesController.Instance.fnDragProDontAdd(false);
        if (curHitObj.CompareTag("yaoxianfenqu"))
        {
            FurnitureInfo3D info = curHitObj.GetComponent<FurnitureInfo3D>();
            YaoXianDto yaoxianDto = info.yaoXianDto;
            if (info != null && info.yaoXianDto != null)
            {
                // A yaoxianfenqu whose parentWall is tagged Furniture goes to the on-ZhuZi
                // variant, and any other one goes to the on-wall variant. If yaoXianDto is null,
                // nothing else happens after fnDragProDontAdd(false).
                if(curHitObj.GetComponent<FurnitureInfo3D>()!=null&& curHitObj.GetComponent<FurnitureInfo3D>().parentWall != null && curHitObj.GetComponent<FurnitureInfo3D>().parentWall.CompareTag("Furniture"))
                {
                    CreateWallPaperLoadingbox_YaoXianOnZhuZi(proDto, curHitObj, curHitPoint, proID, yaoxianDto);
                    return;
                }
                else
                {
                    CreateWallPaperLoadingbox_YaoXianOnWall(proDto, curHitObj, curHitPoint, proID, yaoxianDto);
                    return;
                }
            }
        }
        else if (curHitObj.CompareTag("SGXFloor"))
        {
            // The SGXFloor object's grandparent is where the "_xnt" object is looked up. Without a
            // grandparent, the method creates nothing.
            if(curHitObj.transform.parent!=null && curHitObj.transform.parent.parent != null)
            {
                GameObject xnt = CHouse3D_Drag.getXNT(curHitObj.transform.parent.parent.gameObject);
                if (xnt != null && xnt.GetComponent<FurnitureInfo3D>() != null && xnt.GetComponent<FurnitureInfo3D>().GetMyProductDto() != null)
                {
                    RoomProductDto dto = xnt.GetComponent<FurnitureInfo3D>().GetMyProductDto();
                    // The undo record is inserted before the loading box is created, and only when
                    // the "_xnt" object has a product dto.
                    CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddShiGaoXianTexture, null, dto, null, (string)null, null);
                }
                CreateWallPaperLoadingbox_ShiGaoXian(proDto, curHitObj, curHitPoint, proID);
                return;
            }
        }
        else
        {
            ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaperData !!!! SGXFloor");
            // Only wall mesh hits reach here. Passing true lets the wall handler make its own
            // models request.
            CreateWallPaperLoadingbox_Wall(proDto, curHitObj, curHitPoint, proID,true);
        }
    }

    //拖拽墙纸给梁柱
    static void CreateWallPaperLoadingbox_LiangOrZhuZi(Products proDto, GameObject curHitObj, Vector3 curHitPoint, string proID)
    {
        ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaperData furniture");
        GameObject xntObj = null;
        // The "_xnt" object is searched among the hit object's siblings, and the first child whose
        // lowercased name contains "_xnt" is used.
        GameObject furParent = curHitObj.transform.parent.gameObject;
        for (int i = 0; i < furParent.transform.childCount; i++)
        {
            if (furParent.transform.GetChild(i).gameObject.name.ToLower().Contains("_xnt"))
            {
                xntObj = furParent.transform.GetChild(i).gameObject;
                break;
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaperData furniture 1111");
        if (xntObj != null)
        {
            FurnitureInfo3D xntInfo = xntObj.GetComponent<FurnitureInfo3D>();
            // Only defaultZhuZi and defaultLiang sorts are accepted. Any other sort, or a missing
            // FurnitureInfo3D, rejects the drop.
            if (xntInfo != null && (xntInfo.myProSort == ProduceSortList.defaultZhuZi || xntInfo.myProSort == ProduceSortList.defaultLiang))
            {
                CSencesController.Instance.fnDragProDontAdd(false);
            }
            else
            {
                CSencesController.Instance.fnDragProDontAdd(true);
                return;
            }

            // The key is the product GUID plus a fixed suffix, so a second drop on the same
            // product is ignored while its request is still pending.
            string GUID = xntInfo.myProGUID + "_LiangZhuTexture";
            if (!DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.ContainsKey(GUID))
            {
                ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaperData furniture 22222");
                RoomProductDto dto = ShareMethods.GetProductDataByGUID(xntInfo.myProGUID);
                if (dto != null)
                {
                    // Instantiate without a parent puts the box at the scene root, so the
                    // grandparent's local position is used as a world position here.
                    GameObject gaBox = Instantiate(CHouse2D.cHouse2D.gaLoadingBox, xntObj.transform.parent.parent.localPosition, CHouse2D.cHouse2D.gaLoadingBox.transform.rotation);
                    gaBox.name = GUID;
                    gaBox.transform.localScale = Vector3.one;
                    if (xntInfo.myProSort == ProduceSortList.defaultLiang)
                    {
                        // For defaultLiang the box is moved 0.5 down on y from that position. For
                        // defaultZhuZi it stays where it was placed.
                        gaBox.transform.localPosition = new Vector3(xntObj.transform.parent.parent.localPosition.x, xntObj.transform.parent.parent.localPosition.y - 0.5f, xntObj.transform.parent.parent.localPosition.z);
                    }

                    gaBox.AddComponent<BoxCollider>().size = new Vector3(1, 1, 1);
                    if (!DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.ContainsKey(gaBox.name))
                    {
                        DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Add(gaBox.name, gaBox);
                    }
                    if (!DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.ContainsKey(GUID))
                    {
                        DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Add(GUID, proDto.ID);
                    }

                    // The request is keyed by the same suffixed GUID that names the box.
                    CallGetProductModelsApi(GUID, proDto.ID, WallPaperDragEndType.LiangOrZhuZi);
                }
            }
        }
        else
        {
            // When no "_xnt" sibling is found, fnDragProDontAdd(false) is called and no box or
            // request is made.
            CSencesController.Instance.fnDragProDontAdd(false);
        }
    }

    //拖拽墙纸给柱子地垫
    static void CreateWallPaperLoadingbox_YaoXianOnZhuZi(Products proDto, GameObject curHitObj, Vector3 curHitPoint, string proID, YaoXianDto yaoxianDto)
    {
        ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaperData yaoxianfenqu fur");
        // Here yaoxianDto.WallGUID is looked up as a product, not a wall, because the parent is
        // furniture. If no product matches, the method returns silently.
        RoomProductDto dto = ShareMethods.GetProductDataByGUID(yaoxianDto.WallGUID);
        if (dto == null)
        {
            return;
        }
        // This guard tests the product's GUID, while the box and its entries below are keyed by
        // yaoxianDto.GUID.
        if (!DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.ContainsKey(dto.gUID))
        {
            Vector3 cubePosition = curHitObj.transform.position;
            float length = 1f;
            float height = 0.05f;
            float width = 1f;
            // The placeholder is a thin slab, 1 by 0.05 by 1, and the collider is given the same
            // vector as its size.
            Vector3 localScale = new Vector3(length, height, width);
            GameObject gaBox = GameObject.Instantiate(CHouse3D_DragObject.current.gaLoadingBoxWinAndDoor, cubePosition, CHouse3D_DragObject.current.gaLoadingBoxWinAndDoor.transform.rotation);
            gaBox.transform.localScale = localScale;
            Vector3 angles = CHouse3D_DragObject.current.gaLoadingBoxWinAndDoor.transform.localEulerAngles;
            gaBox.AddComponent<BoxCollider>().size = localScale;
            // Only the x rotation is forced to -90, and the prefab's y and z are kept.
            gaBox.transform.localEulerAngles = new Vector3(-90, gaBox.transform.localEulerAngles.y, gaBox.transform.localEulerAngles.z);
            gaBox.name = yaoxianDto.GUID;
            if (curHitObj != null)
                gaBox.transform.parent = curHitObj.transform;
            if (!DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.ContainsKey(gaBox.name))
            {
                DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Add(gaBox.name, proDto.ID);
            }
            if (!DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.ContainsKey(gaBox.name))
            {
                DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Add(gaBox.name, gaBox);
            }
            // The request is keyed by yaoxianDto.GUID with YaoXianOnZhuZi.
            CallGetProductModelsApi(gaBox.name, proDto.ID, WallPaperDragEndType.YaoXianOnZhuZi);
        }
    }

    //拖拽墙纸给墙上垭口分区
    static void CreateWallPaperLoadingbox_YaoXianOnWall(Products proDto, GameObject curHitObj, Vector3 curHitPoint, string proID, YaoXianDto yaoxianDto)
    {
        ShareMethods.shareMethods.AddLogStrMessage("ModificationWallPaperData yaoxianfenqu !!! fur");

        // In this variant yaoxianDto.WallGUID must resolve to a wall. If it doesn't, the method
        // returns and creates nothing.
        var wall = ShareMethods.GetWallDataByGUID(yaoxianDto.WallGUID);
        if (wall == null)
        {
            return;
        }

        // The guard, the waiting entry and the box name all use yaoxianDto.GUID here, so a
        // repeated drop on the same area is ignored while its request is pending.
        if (!DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.ContainsKey(yaoxianDto.GUID))
        {
            Vector3 cubePosition = curHitObj.transform.position;
            float length = 1f;
            float height = 0.05f;
            float width = 1f;
            Vector3 localScale = new Vector3(length, height, width);
            GameObject gaBox = GameObject.Instantiate(CHouse3D_DragObject.current.gaLoadingBoxWinAndDoor, cubePosition, CHouse3D_DragObject.current.gaLoadingBoxWinAndDoor.transform.rotation);
            gaBox.transform.localScale = localScale;
            Vector3 angles = CHouse3D_DragObject.current.gaLoadingBoxWinAndDoor.transform.localEulerAngles;
            gaBox.AddComponent<BoxCollider>().size = localScale;
            gaBox.transform.localEulerAngles = new Vector3(-90, gaBox.transform.localEulerAngles.y, gaBox.transform.localEulerAngles.z);
            gaBox.name = yaoxianDto.GUID;
            if (curHitObj != null)
                gaBox.transform.parent = curHitObj.transform;
            if (!DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.ContainsKey(yaoxianDto.GUID))
            {
                DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Add(yaoxianDto.GUID, proDto.ID);
            }
            if (!DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.ContainsKey(gaBox.name))
            {
                DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Add(gaBox.name, gaBox);
            }
            // This is the same request as the furniture variant, except that the end type is
            // YaoXianOnWall.
            CallGetProductModelsApi(gaBox.name, proDto.ID, WallPaperDragEndType.YaoXianOnWall);
        }
    }

    //拖拽墙纸给石膏线
    static void CreateWallPaperLoadingbox_ShiGaoXian(Products proDto, GameObject curHitObj, Vector3 curHitPoint, string proID)
    {
        // Like the SGXFloor branch above, the "_xnt" object comes from the hit object's
        // grandparent. The grandparent is used without a null check.
        GameObject xntObj = CHouse3D_Drag.getXNT(curHitObj.transform.parent.parent.gameObject);
        if (xntObj != null && xntObj.GetComponent<FurnitureInfo3D>() != null && xntObj.GetComponent<FurnitureInfo3D>().GetMyProductDto() != null)
        {
            RoomProductDto dto = xntObj.GetComponent<FurnitureInfo3D>().GetMyProductDto();
            // The pending check, the box name and the waiting entry are all keyed by the owning
            // product's GUID.
            if (!DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.ContainsKey(dto.gUID))
            {
                // The box is placed at the grandparent's world position rather than at the hit
                // object's position.
                Vector3 cubePosition = curHitObj.transform.parent.parent.position;
                float length = 1f;
                float height = 0.05f;
                float width = 1f;

                Vector3 localScale = new Vector3(length, height, width);
                GameObject gaBox = GameObject.Instantiate(CHouse3D_DragObject.current.gaLoadingBoxWinAndDoor, cubePosition, CHouse3D_DragObject.current.gaLoadingBoxWinAndDoor.transform.rotation);
                gaBox.transform.localScale = localScale;
                Vector3 angles = CHouse3D_DragObject.current.gaLoadingBoxWinAndDoor.transform.localEulerAngles;
                gaBox.AddComponent<BoxCollider>().size = localScale;
                gaBox.transform.position = cubePosition;
                gaBox.transform.localEulerAngles = new Vector3(-90, gaBox.transform.localEulerAngles.y, gaBox.transform.localEulerAngles.z);
                gaBox.name = dto.gUID;
                if (curHitObj != null)
                    gaBox.transform.parent = curHitObj.transform;
                if (!DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.ContainsKey(dto.gUID))
                {
                    DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Add(dto.gUID, proDto.ID);
                }
                if (!DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.ContainsKey(gaBox.name))
                {
                    DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Add(gaBox.name, gaBox);
                }
                // The request uses the product GUID with ShiGaoXian.
                CallGetProductModelsApi(gaBox.name, proDto.ID, WallPaperDragEndType.ShiGaoXian);
            }
        }
    }
}
