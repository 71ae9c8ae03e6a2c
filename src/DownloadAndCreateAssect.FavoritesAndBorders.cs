/*
 * Places saved favorite groups into the current plan, routes a dragged catalog product to the
 * routine for its category, and builds and refreshes BoDaXian floor-border regions inset from a
 * room's walls. CreateFavoritesGroup gives the favorite's group and product data new GUIDs in
 * place, clones it into ShareMethods.currentProgramData, starts a coroutine that draws the root
 * group, and binds the clones to the room around the drop point. CreateBoDaXianData stores the
 * chosen product in boDaXianProID and the target room in ShareMethods.currentClickRoomGUID.
 * autoCreateBoDaXianData reads both, so it depends on those values having been set first. It then
 * builds a BoDaXianDto polygon, its walls and textures, and creates its objects. RefulshBoDaXian
 * brings the 2D and 3D line meshes, floor meshes, UVs, point markers and attached custom images
 * back in line with an existing BoDaXianDto.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System.Linq;

public partial class DownloadAndCreateAssect : MonoBehaviour
{
    /// <summary>
    /// Changes _favoritesGroupData in place: every group and every matched product gets a fresh
    /// GUID, so repeated calls with the same object produce new identities each time. addPoint
    /// becomes the root group's "x_y" coordinate. zuheGUID is the key in groupDownloadProIDs and is
    /// stamped on each cloned group as FavoriteGroupGUID.
    /// </summary>
    public void CreateFavoritesGroup(FavoritesGroup _favoritesGroupData, Vector2 addPoint, bool is3D, string zuheGUID)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CreateFavoritesGroup begin addPoint = " + addPoint, false);
        //首先需要重新创建组的GUID和组合ID中组的数据
        Dictionary<string, string> groupProGUIDs = new Dictionary<string, string>();
        // Collects each distinct productID in groupProList. The Contains check removes duplicates,
        // so the list is complete after the first outer pass, and later passes add nothing new.
        List<string> proIDList = new List<string>();
        foreach (HouseGroupProduct groupData in _favoritesGroupData.groupList)
        {
            // The old GUID is kept so that child ParentGUIDs, keys and product GroupGUIDs that
            // still point at it can be rewritten to the new value.
            string oldUUID = groupData.GUID;
            //生成新的GUID
            groupData.GUID = Guid.NewGuid().ToString();
            //设置吸附属性
            groupData.AutoAttract = true;
            // Every other group that names the old GUID as its parent is re-parented. Any
            // occurrence of the old GUID inside its key string is also replaced by substring, so a
            // key "A_B" with old GUID A becomes "<newA>_B". The group itself is skipped by
            // comparing against its new GUID.
            foreach (HouseGroupProduct child in _favoritesGroupData.groupList)
            {
                if (child.GUID != groupData.GUID)
                {
                    if (child.ParentGUID == oldUUID)
                    {
                        child.ParentGUID = groupData.GUID;
                    }
                    child.key = child.key.Replace(oldUUID, groupData.GUID);
                }
            }
            //创建新的组GUID和对应的GroupProduct的GUIDs并且替换到组数据的name上
            foreach (RoomProductDto proData in _favoritesGroupData.groupProList)
            {
                if (!proIDList.Contains(proData.productID))
                {
                    proIDList.Add(proData.productID);
                }
                // Products of this group get a new gUID and are moved to the group's new GUID.
                // Because their GroupGUID no longer equals any old GUID, a later outer pass cannot
                // claim them again.
                if (proData.GroupGUID == oldUUID)
                {
                    proData.gUID = Guid.NewGuid().ToString();
                    proData.GroupGUID = groupData.GUID;
                    // Builds a comma-separated list of the group's new product GUIDs. Two products
                    // p1 and p2 give "p1,p2". The entry is removed and added back because the
                    // string is rebuilt on each step.
                    if (groupProGUIDs.ContainsKey(groupData.GUID))
                    {
                        string proGUIDs = groupProGUIDs[groupData.GUID];
                        if (proGUIDs.Contains(proData.gUID) == false)
                        {
                            proGUIDs = proGUIDs + "," + proData.gUID;
                            groupProGUIDs.Remove(groupData.GUID);
                            if (groupProGUIDs.ContainsKey(groupData.GUID) == false)
                            {
                                groupProGUIDs.Add(groupData.GUID, proGUIDs);
                            }
                        }

                    }
                    else if (groupProGUIDs.ContainsKey(groupData.GUID) == false)
                    {
                        groupProGUIDs.Add(groupData.GUID, proData.gUID);
                    }
                }
            }
            
            // Products is overwritten only when the group owns at least one product; a group with
            // none keeps its earlier Products value.
            if (groupProGUIDs.ContainsKey(groupData.GUID))
            {
                groupData.Products = groupProGUIDs[groupData.GUID];
            }
        }
        //将ID列表添加到组合中
        if (proIDList.Count > 0 && !groupDownloadProIDs.ContainsKey(zuheGUID)
            && !groupDownloadProIDs.ContainsKey(zuheGUID))
        {
            groupDownloadProIDs.Add(zuheGUID, proIDList);
        }
        groupProGUIDs = null;
        //拷贝一份默认的组合PRODUCT
        List<RoomProductDto> proDtoList = new List<RoomProductDto>();
        // Cloning happens after the GUID rewrite, so the clones carry the new GUIDs. The clones go
        // into the plan, and the originals stay in the favorite data.
        foreach (RoomProductDto proData in _favoritesGroupData.groupProList)
        {
            RoomProductDto newProData = proData.Clone();
            proDtoList.Add(newProData);
            ShareMethods.currentProgramData.RoomProductDtoList.Add(newProData);
        }
        //获取相应的组数据
        List<HouseGroupProduct> curGroupList = new List<HouseGroupProduct>();
        //获取根节点的GROUPDATA
        HouseGroupProduct maxGroupData = null;
        // Each group is cloned into the plan under the current layout's gUID. A Level 1 group is
        // treated as the root: it is placed at addPoint, with angle 0 and flip "00". If more than
        // one group has Level 1, the last one becomes maxGroupData.
        foreach (HouseGroupProduct groupData in _favoritesGroupData.groupList)
        {
            HouseGroupProduct newGroupData = groupData.Clone();
            newGroupData.FavoriteGroupGUID = zuheGUID;
            curGroupList.Add(newGroupData);
            ShareMethods.currentProgramData.groupProductList.Add(newGroupData);
            newGroupData.HouseLayoutGUID = ShareMethods.currentProgramData.gUID;
            //根节点group
            if (groupData.Level == 1)
            {
                newGroupData.coordinate = addPoint.x + "_" + addPoint.y;
                newGroupData.angel = 0.0d;
                newGroupData.FlipStatus = "00";
                maxGroupData = newGroupData;
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateFavoritesGroup maxGroupData", false);
        //创建最大的生成组
        if (maxGroupData != null && !String.IsNullOrEmpty(maxGroupData.coordinate))
        {
            string[] maxCoordinates = maxGroupData.coordinate.Split('_');
            // Reads the coordinate back from the "x_y" string just written, so addPoint (3.5, 7)
            // is formatted as "3.5_7" and parsed back to (3.5, 7).
            Vector2 realPointDto = new Vector2(float.Parse(maxCoordinates[0]), float.Parse(maxCoordinates[1]));
            if (is3D == true)
            {
                // Only the root group is passed to the coroutine. This method does not wait for
                // the coroutine to finish before it moves on to the room lookup.
                StartCoroutine(GroupController.Instance.create3DGroupByData(maxGroupData, false));
            }
            else
            {
                StartCoroutine(GroupController.Instance.create2DGroupByData(maxGroupData, true, true));
            }
            
            RoomDto rectRoomDto = null;
            // Picks the first non-deleted room for which TriangleInPolygonOuterOther, given the
            // room's walls, returns false for the root point.
            foreach (RoomDto roomDto in ShareMethods.currentProgramData.RoomList)
            {
                if (roomDto != null && roomDto.DeleteStatus != 1)
                {
                    Vector2 roomPoint = new Vector2(realPointDto.x, realPointDto.y);

                    if (ShareMethods.TriangleInPolygonOuterOther(roomDto.WallGUIDList,  roomPoint)==false)
                    {
                        rectRoomDto = roomDto;
                        break;
                    }
                }
            }

            // When no room matches, the new products and groups keep whatever room GUIDs they were
            // cloned with.
            if (rectRoomDto != null)
            {
                if (rectRoomDto.RoomProductDtoGUIDList == null)
                {
                    rectRoomDto.RoomProductDtoGUIDList = new List<string>();
                }

                foreach (RoomProductDto proDto in proDtoList)
                {
                    proDto.RoomDtoGuid = rectRoomDto.gUID;
                    // Guarded so that a product GUID already in the room list is not added twice.
                    if (rectRoomDto.RoomProductDtoGUIDList.Contains(proDto.gUID) == false)
                    {
                        rectRoomDto.RoomProductDtoGUIDList.Add(proDto.gUID);
                    }
                }
                foreach (HouseGroupProduct groupData in curGroupList)
                {
                    groupData.RoomDtoGUID = rectRoomDto.gUID;
                }
            }
            ShareMethods.CheckZuHeBtnShowOrHidden();
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateFavoritesGroup end ", false);
    }

    //创建拖拽商品2D或3D
    public void CreateDragProduct(Products proDto,bool is3D,GameObject curHitObj,Vector3 curHitPoint)
    {
        // Cleared on each drag so that a value from an earlier drop does not carry over to this
        // one.
        hitWallMeshName = null;
        ShareMethods.shareMethods.AddLogStrMessage("CreateDragProduct proDto.proSort == " + proDto.proSort + " productID =" + proDto.ID+" productName ="+proDto.Name+" is3D ="+is3D, false);
        // In the EditSculptureFurredCeiling edit view, every category goes to the GuiZaoNi
        // handlers. Only defaultGuiZaoNiSuCai gets its own creator; every other case, including
        // default, calls CreateGuiZaoNiShangPinAndCaiZhi.
        if (EditSculptureFurredCeiling.Instance.GetCurIsEditView() == true)
        {
            switch (proDto.proSort)
            {
                case ProduceSortList.defaultGuiZaoNiChanPin:
                    EditSculptureFurredCeiling.Instance.CreateGuiZaoNiShangPinAndCaiZhi(proDto, curHitObj, curHitPoint);
                    break;
                case ProduceSortList.defaultGuiZaoNiSuCai:
                    EditSculptureFurredCeiling.Instance.CreateGuiZaoNiSuCai(proDto, curHitObj, curHitPoint);
                    break;
                case ProduceSortList.defaultGuiZaoNiCaiZhi:
                    EditSculptureFurredCeiling.Instance.CreateGuiZaoNiShangPinAndCaiZhi(proDto, curHitObj, curHitPoint);
                    break;
                default:
                    EditSculptureFurredCeiling.Instance.CreateGuiZaoNiShangPinAndCaiZhi(proDto, curHitObj, curHitPoint);
                    break;
            }
        }
        else
        {
            // Outside the edit view, the category chooses the handler, and several categories
            // share one. Unlisted categories fall to CreateProductData, the same handler used for
            // the common furniture categories.
            switch (proDto.proSort)
            {
                case ProduceSortList.defaultMenID:
                    CreateDoorData(proDto, is3D, curHitObj, curHitPoint, true);
                    break;
                case ProduceSortList.defaultChuangID:
                case ProduceSortList.defaultLuoDiChuangID:
                case ProduceSortList.defultYangTai:
                    CreateWinData(proDto, is3D, curHitObj, curHitPoint, true);
                    break;
                case ProduceSortList.defaultWallHole:
                    CreateHoleData(proDto, is3D, curHitObj, curHitPoint, true);
                    break;
                
                case ProduceSortList.defaultQiangZhiID:
                case ProduceSortList.defaultZhengQiang:
                case ProduceSortList.defaultQiangZhuanID:
                    ModificationWallPaperAllOrSingle(proDto, curHitObj, curHitPoint);
                    break;
                case ProduceSortList.defaultTiJiaoXian:
                case ProduceSortList.defaultDingXian:
                    CreateTiJiaoXianAndDingXianAllOrSingle(proDto, is3D, curHitObj, curHitPoint);
                    break;
                case ProduceSortList.defaultDiBanID:
                case ProduceSortList.defaultDiZhuanID:
                    ModificationFloorData(proDto, curHitObj, true);
                    break;
                case ProduceSortList.defaultTianHuaBanID:
                    ModificationTianHuaBanData(proDto,curHitObj, true);
                    break;
                case ProduceSortList.defaultBedID:
                case ProduceSortList.defaultShiPinID:
                case ProduceSortList.defaultDiTanID:
                case ProduceSortList.defaultSolriRel:
                case ProduceSortList.defaultHuanRaoZhuo:
                case ProduceSortList.defaultHuanRaoYi:
                case ProduceSortList.defaultCommon:
                    CreateProductData(proDto, is3D, curHitObj,curHitPoint);
                    break;
                case ProduceSortList.defaultBoDaXian:
                    CreateBoDaXianData(proDto, is3D, curHitObj,curHitPoint,true);
                    break;
                case ProduceSortList.defaultYaoXian:
                    CreateYaoxianAllOrSingle(proDto, is3D, curHitObj,curHitPoint);
                    break;
                case ProduceSortList.defaultDingQi:
                case ProduceSortList.defaultKouBan:
                    ModificationDingQi(proDto, curHitObj,curHitPoint, false);
                    break;
                case ProduceSortList.defaultGuiZaoNiChanPin:
                    CreateProductGZNDataWithAllWall(proDto, is3D, curHitObj, curHitPoint, true);
                    break;
                default:
                    CreateProductData(proDto, is3D, curHitObj, curHitPoint);
                    break;
            }
        }


        ShareMethods.shareMethods.AddLogStrMessage("CreateDragProduct end", false);
    }

    /// <summary>
    /// Builds no geometry here. It records the product and the target room for
    /// autoCreateBoDaXianData, optionally starts the texture download, bumps the 3D load counter
    /// and signals the scene controller.
    /// </summary>
    public void CreateBoDaXianData(Products proDto, bool is3D, GameObject curHitObj, Vector3 curHitPoint,bool isDownloadTex=true)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateBoDaXianData start", false);
        // A drop that hits nothing is reported through fnDragProDontAdd(true) and ends the call. A
        // hit clears that state with false.
        if (curHitObj == null)
        {
            CSencesController.Instance.fnDragProDontAdd(true);
            return;
        }else
        {
            CSencesController.Instance.fnDragProDontAdd(false);
        }

        ShareMethods.shareMethods.AddLogStrMessage("CreateBoDaXianData begin", false);

        // A hit on an existing border region is resolved to its room through the region's
        // FurnitureInfo3D boDaXianDto GUID. Any other hit object's name is taken as the room GUID.
        if (curHitObj.CompareTag("boDaXianFenQu"))
        {
            ShareMethods.currentClickRoomGUID = ShareMethods.shareMethods.getBoDaXianInRoomByBoDaXianGUID(curHitObj.transform.gameObject.GetComponent<FurnitureInfo3D>().boDaXianDto.GUID);
        }
        else
        {
            ShareMethods.currentClickRoomGUID = curHitObj.name;
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateBoDaXianData end", false);


        // Read back by autoCreateBoDaXianData to look up the border product for the texture.
        boDaXianProID = proDto.ID;
        if (isDownloadTex)
            DownloadManage.downloadManage.downloadTestureAsset2(proDto.FloorTexturedownloadURL, 0, null, 0, null, 0, null, null, proDto, 0);
        // Counts this download in the shared 3D load counter and passes the new total to the scene
        // controller.
        ShareMethods.my3DProductTheCurrentLoad += 1;
        CSencesController.Instance.fnreutrnDownLoadNum3D(ShareMethods.my3DProductTheCurrentLoad);


        CSencesController.Instance.fnCreateBoDaXianMessage();
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("CreateBoDaXianData end", false);

    }

    /// <summary>
    /// cValue is "width_distance": "10_20" gives width 10 and distance 20 from the wall.
    /// float.Parse throws if either part is not a number.
    /// </summary>
    public void autoCreateBoDaXianData(string cValue)
    {
        ShareMethods.shareMethods.AddLogStrMessage("autoCreateBoDaXianData", false);
        string[] pointAxie = cValue.Split('_');
        float distance = float.Parse(pointAxie[1]);
        float width = float.Parse(pointAxie[0]);
        
        ShareMethods.shareMethods.AddLogStrMessage("autoCreateBoDaXianData 1", false);

        // Uses the room stored by CreateBoDaXianData. If the room is not found, nothing is created
        // and no message is shown.
        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        if (roomDto == null)
        {
            return;
        }
        
        ShareMethods.shareMethods.AddLogStrMessage("autoCreateBoDaXianData2", false);

        List<float> pointToLineList = new List<float>();
        
        // For each live room point and each live wall that does not end at that point, measures
        // the point's distance to the wall line. The distance is halved and scaled by
        // furnitureScale, and only values above 1 are kept. Walls shorter than 0.01 and points
        // collinear with the wall are skipped.
        for (int k = 0; k < roomDto.PointGUIDList.Count; k++)
        {
            RoomPointDto pointDto = ShareMethods.GetPointDataByGUID(roomDto.PointGUIDList[k]);
            if (pointDto != null && pointDto.DeleteStatus == 0)
            {
                for (int j = 0; j < roomDto.WallGUIDList.Count; j++)
                {
                    RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(roomDto.WallGUIDList[j]);
                    if (wallDto != null && wallDto.DeleteStatus == 0)
                    {
                        if (wallDto.BeginPointGUID != pointDto.gUID && wallDto.EndPointGUID != pointDto.gUID)
                        {
                            RoomPointDto beginPointDto = ShareMethods.GetPointDataByGUID(wallDto.BeginPointGUID);
                            RoomPointDto endPointDto = ShareMethods.GetPointDataByGUID(wallDto.EndPointGUID);
                            if (beginPointDto != null && endPointDto != null)
                            {
                                Vector2 v1 = new Vector2((float) beginPointDto.x, (float) beginPointDto.y);
                                Vector2 v2 = new Vector2((float) endPointDto.x, (float) endPointDto.y);
                                Vector2 v3 = new Vector2((float) pointDto.x, (float) pointDto.y);
                                if (Vector2.Distance(v1, v2) < 0.01f)
                                {
                                    continue;
                                }
                                if (DrawRoomScript.drawRoomScript.shareMathD
                                        .ThreePointInLine(v1, v2, v3) == true)
                                {
                                    continue;
                                }
                                // With a raw distance of 400 and furnitureScale 1, mydis is 400 /
                                // 2 * 1 = 200.
                                float mydis = DrawRoomScript.drawRoomScript.shareMathD.GetPointToLineDistance(v1, v2, v3) /
                                    2f * ShareMethods.furnitureScale;
                                if (mydis > 1)
                                {
                                    pointToLineList.Add(mydis);
                                }
                            }
                        }
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("autoCreateBoDaXianData 3", false);

        // Despite its name, this ends up as the smallest collected distance, cut to an int:
        // [250.7, 180.3, 300] gives 180. With no distances it stays 10.
        int maxMyDis = 10;
        if (pointToLineList.Count > 0)
        {
            for (int m = 0; m < pointToLineList.Count; m++)
            {
                if (m == 0)
                {
                    maxMyDis = (int) pointToLineList[0];
                }
                else
                {
                    if (maxMyDis > pointToLineList[m])
                    {
                        maxMyDis = (int) pointToLineList[m];
                        
                    }
                }
            }

            if (maxMyDis < 0)
            {
                maxMyDis = 10;
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("autoCreateBoDaXianData 4", false);

        // The requested distance must not exceed that smallest clearance. Otherwise a
        // "MaxWall_<n>" toast reports the limit and no border is made.
        if (maxMyDis >= distance)
        {
            ShareMethods.shareMethods.AddLogStrMessage("autoCreateBoDaXianData 5", false);
            List<string> pointCollect = new List<string>();
            
            List<Vector2> closeList =
                DrawHouseImage.current.getRoomFloorPointV2s(roomDto, !ShareMethods.is3D, true,true);
            
            List<List<Vector2>> tmpList_V2s = new List<List<Vector2>>();
            
            for (int i = 0; i < closeList.Count; i++)
            {
                Vector2 thisPoint = closeList[i];
                Vector2 lastPoint;
                if (i == closeList.Count - 1)
                {
                    lastPoint = closeList[0];
                }
                else
                {
                    lastPoint = closeList[i + 1];
                }

                // For each floor edge, wrapping from the last point back to the first, getp
                // returns four points offset from the edge by distance/scale + width/scale/2 +
                // 100/scale/2. With scale 1, distance 20 and width 10, that is 20 + 5 + 50 = 75.
                Vector2[] v2Array = DrawRoomScript.drawRoomScript.shareMathD.getp(thisPoint, lastPoint,
                    distance / ShareMethods.furnitureScale + width  / ShareMethods.furnitureScale/2 + 100f
                        / ShareMethods.furnitureScale / 2);

                // Keeps the offset pair [0],[1] when either point is not outside the floor
                // polygon, or else the pair [3],[2]. An edge where neither pair qualifies adds no
                // line.
                if (DrawRoomScript.drawRoomScript.shareMathD.TriangleInPolygonOuterOther(closeList, v2Array[0]) == false || DrawRoomScript.drawRoomScript.shareMathD.TriangleInPolygonOuterOther(closeList, v2Array[1]) == false)
                {
                    List<Vector2> otherList = new List<Vector2>();
                    otherList.Add(v2Array[0]);
                    otherList.Add(v2Array[1]);
                    tmpList_V2s.Add(otherList);
                }else if (DrawRoomScript.drawRoomScript.shareMathD.TriangleInPolygonOuterOther(closeList, v2Array[3]) == false || DrawRoomScript.drawRoomScript.shareMathD.TriangleInPolygonOuterOther(closeList, v2Array[2]) == false)
                {
                    List<Vector2> otherList = new List<Vector2>();
                    otherList.Add(v2Array[3]);
                    otherList.Add(v2Array[2]);
                    tmpList_V2s.Add(otherList);
                }
            }

            // Rebuilds the polygon from the offset lines, taking one corner per line and wrapping
            // the last line to the first. Where a line's end lies within 0.01 of the next line's
            // start, that point is used; otherwise the two lines' intersection is. If no line was
            // kept, the original floor points are used unchanged.
            if (tmpList_V2s.Count > 0)
            {
                closeList.Clear();
                ShareMethods.shareMethods.AddLogStrMessage("autoCreateBoDaXianData 12", false);
                for (int m = 0; m < tmpList_V2s.Count; m++)
                {
                    List<Vector2> thisLine = tmpList_V2s[m];
                    List<Vector2> nextLine;
                    if (m == tmpList_V2s.Count - 1)
                    {
                        nextLine = tmpList_V2s[0];
                    }
                    else
                    {
                        nextLine = tmpList_V2s[m+1];
                    }

                    if (thisLine.Count >= 2 && nextLine.Count >= 2)
                    {
                        if (Vector2.Distance(thisLine[1], nextLine[0]) < 0.01f)
                        {
                            closeList.Add(thisLine[1]);
                        }
                        else
                        {
                            Vector2 newPolyPoint =
                                DrawRoomScript.drawRoomScript.shareMathD.GetSegmentIntersection(thisLine[0],
                                    thisLine[1], nextLine[0], nextLine[1]);
                            closeList.Add(newPolyPoint);
                        }
                    }
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("autoCreateBoDaXianData 13", false);
            // Consecutive corners are pruned by deleteSameAxieInThreePoints and then stored as
            // "x_y" strings, which both the area and the point DTOs are built from.
            closeList = ShareMethods.shareMethods.deleteSameAxieInThreePoints(closeList);
            for (int j = 0; j < closeList.Count; j++)
            {
                pointCollect.Add(closeList[j].x + "_" + closeList[j].y);
            }
            
            List<Vector2> polyList = getBoDaXianPoints(pointCollect);
            float areas = DrawRoomScript.drawRoomScript.shareMathD.PolygonAreas(polyList.ToArray());
            BoDaXianDto boDaDto = new BoDaXianDto();
            boDaDto.GUID = (Guid.NewGuid()).ToString() ?? "";

            List<BoDaXianPointDto> pointDtoList = getBoDaXianPointsDto(pointCollect, boDaDto);
            boDaDto.RoomGUID = roomDto.gUID;
            boDaDto.DeleteStatus = 0;
            boDaDto.MyType = 0;
            boDaDto.Width = width;
            boDaDto.DistanceWall = distance;
            boDaDto.BoDaXianPoints = pointDtoList;
            boDaDto.Area = areas;

            if (boDaDto.BoDaXianTex == null)
            {
                boDaDto.BoDaXianTex = new MyTextureDto();
            }

            // The border texture comes from the product recorded by CreateBoDaXianData and gets
            // its own GUID, with the BoDaXianDto as its parent.
            Products pro = CSencesController.Instance.fnGetProducts(boDaXianProID, null, null);
            boDaDto.BoDaXianTex.GUID = Guid.NewGuid().ToString();
            boDaDto.BoDaXianTex.ProductTexURL = pro.FloorTexturedownloadURL;
            boDaDto.BoDaXianTex.ProductID = pro.ID;

            boDaDto.BoDaXianTex.AroundCornerURL = pro.AroundCornerURL;
            boDaDto.BoDaXianTex.AroundCornerResourceSize = pro.AroundCornerResourceSize;

            boDaDto.BoDaXianTex.ParentGUID = boDaDto.GUID;

            ShareMethods.shareMethods.AddLogStrMessage("autoCreateBoDaXianData 14", false);

            // Joins each point to the next, with the last one joined back to the first, so n
            // points give n closed-loop walls.
            for (int p = 0; p < boDaDto.BoDaXianPoints.Count; p++)
            {
                BoDaXianPointDto pointDto1 = boDaDto.BoDaXianPoints[p];
                BoDaXianPointDto pointDto2 = new BoDaXianPointDto();
                if (p == boDaDto.BoDaXianPoints.Count - 1)
                {
                    pointDto2 = boDaDto.BoDaXianPoints[0];
                }
                else
                {
                    pointDto2 = boDaDto.BoDaXianPoints[p + 1];
                }

                BoDaXianWallDto boDaXianWallDto = new BoDaXianWallDto();
                boDaXianWallDto.BeginPointGUID = pointDto1.GUID;
                boDaXianWallDto.EndPointGUID = pointDto2.GUID;
                boDaXianWallDto.DeleteStatus = 0;
                boDaXianWallDto.GUID = (Guid.NewGuid()).ToString() ?? "";
                boDaXianWallDto.ParentGUID = boDaDto.GUID;
                if (boDaDto.BoDaXianWalls == null)
                {
                    boDaDto.BoDaXianWalls = new List<BoDaXianWallDto>();
                }

                boDaDto.BoDaXianWalls.Add(boDaXianWallDto);
                
                
            }
            ShareMethods.shareMethods.AddLogStrMessage("autoCreateBoDaXianData 15", false);
            if (boDaDto.FloorTex == null)
            {
                boDaDto.FloorTex = new MyTextureDto();
            }

            //如果原始地面材质id为空的时候
            if (roomDto.floorTextureID == null || roomDto.floorTextureID == "")
            {
                boDaDto.FloorTex.ProductID = "";
                boDaDto.FloorTex.ProductTexURL = "default";
                boDaDto.FloorTex.GUID = Guid.NewGuid().ToString() ?? "";
                if (boDaDto.FloorTex.TexSize == "" || boDaDto.FloorTex.TexSize == null)
                {
                    boDaDto.FloorTex.TexSize = "150_150";
                }
            }
            else
            {
                ShareMethods.shareMethods.AddLogStrMessage("autoCreateBoDaXianData 16", false);
                Products curproduct = CSencesController.Instance.fnGetProducts(roomDto.floorTextureID, null, null);

                boDaDto.FloorTex.ProductID = roomDto.floorTextureID;
                boDaDto.FloorTex.ProductTexURL = curproduct.FloorTexturedownloadURL;

                boDaDto.FloorTex.GUID = Guid.NewGuid().ToString() ?? "";
                if(roomDto.FloorTex!= null)
                {
                    if (roomDto.FloorTex.TexSize != "" && roomDto.FloorTex.TexSize != null)
                    {
                        boDaDto.FloorTex.TexSize = roomDto.FloorTex.TexSize;
                    }
                    else
                    {
                        boDaDto.FloorTex.TexSize = "150_150";
                    }
                    boDaDto.FloorTex.TexAngle = roomDto.FloorTex.TexAngle;
                    boDaDto.FloorTex.TexOffset = roomDto.FloorTex.TexOffset;
                }
                else
                {
                    boDaDto.FloorTex.TexSize = "150_150";
                }
            }

            ShareMethods.shareMethods.AddLogStrMessage("autoCreateBoDaXianData 17", false);
            if (roomDto.BoDaXianList == null)
            {
                roomDto.BoDaXianList = new List<BoDaXianDto>();
            }

            // The DTO is stored on the room before CreateBoDaXianObj builds its scene objects.
            roomDto.BoDaXianList.Add(boDaDto);
            
            ShareMethods.shareMethods.AddLogStrMessage("autoCreateBoDaXianData 18", false);

            
            CreateBoDaXianObj(boDaDto, ShareMethods.is3D, false, false);
        }
        else
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("MaxWall_" + maxMyDis.ToString(), 0);
        }
        ShareMethods.shareMethods.AddLogStrMessage("autoCreateBoDaXianData end", false);

    }
    
    /// <summary>
    /// When refreshBoDaXianFenQu is false, only the line meshes for the current 2D or 3D view are
    /// rebuilt. When it is true, both views' lines, the region meshes, the floor texture, the point
    /// markers and the attached custom images are all redone.
    /// </summary>
    public void RefulshBoDaXian(BoDaXianDto boDto, bool refreshBoDaXianFenQu = true)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefulshBoDaXian start", false);
        if (boDto != null)
        {
            //更新 3D边框面个数
            for (int j = 0; j < boDto.BoDaXianWalls.Count; j++)
            {
                //边框mesh
                if (ShareMethods.is3D | refreshBoDaXianFenQu)
                {
                    GameObject bodxLineGameObject =
                        ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent,
                            boDto.BoDaXianWalls[j].GUID);
                    if (bodxLineGameObject != null)
                    {
                        RefulshBoDaXianLineMesh(bodxLineGameObject, boDto.BoDaXianWalls[j], boDto);
                    }
                }
                //边框线mesh
                if (!ShareMethods.is3D | refreshBoDaXianFenQu)
                {
                    GameObject bodxLineGameObject2 =
                        ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, boDto.BoDaXianWalls[j].GUID);
                    RefulshBoDaXianLineMesh2D(bodxLineGameObject2, boDto.BoDaXianWalls[j], boDto);
                }
            }

            // area_w and area_h stay 0 unless the flag is set, because only the 2D region block
            // fills them. The 3D block below reuses them.
            float area_w = 0;
            float area_h = 0;
            GameObject parentObj = null;
            GameObject parentObj_2 = null;


            if (refreshBoDaXianFenQu)
            {
                parentObj_2 = ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D, boDto.GUID);
                ChangeFloorMaterial.getFloorWidthAndHeight(boDto, out area_w, out area_h);

                // The bool argument chooses the 2D or the 3D point conversion. The stored Area is
                // recomputed from the 3D points only.
                List<Vector2> boDaPoints_2 = getBoDaXianPointsVec(boDto.BoDaXianPoints, false);
                RefreshBoDaXianFenQu(parentObj_2, boDaPoints_2, false, false);

                ShareMethods.Refresh2DFloorMesh(parentObj_2, area_w, area_h);
            }


            if (refreshBoDaXianFenQu)
            {
                parentObj = ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent, boDto.GUID);
                if (parentObj != null)
                {
                    List<Vector2> boDaPoints = getBoDaXianPointsVec(boDto.BoDaXianPoints, true);
                    boDto.Area = DrawRoomScript.drawRoomScript.shareMathD.PolygonAreas(boDaPoints.ToArray());
                    RefreshBoDaXianFenQu(parentObj, boDaPoints, false, true);

                    ShareMethods.Refresh3DFloorMesh(parentObj, area_w, area_h, true);
                }
            }

            //地面材质重画
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefulshBoDaXian 1", false);
            // Because & binds tighter than &&, this groups as FloorTex != null && ProductID !=
            // null && (ProductID != "" & flag). The null checks still short-circuit before
            // ProductID is compared.
            if (boDto.FloorTex != null && boDto.FloorTex.ProductID != null && boDto.FloorTex.ProductID != "" &
                refreshBoDaXianFenQu)
            {
                Products pro = CSencesController.Instance.fnGetProducts(boDto.FloorTex.ProductID, null, null);
                // A floor-board product simply refreshes both region meshes with the area size.
                if (pro.proSort == ProduceSortList.defaultDiBanID)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefulshBoDaXian 2", false);
                    if (parentObj != null)
                    {
                        ShareMethods.Refresh3DFloorMesh(parentObj, area_w, area_h, true);
                    }

                    if (parentObj_2 != null)
                    {
                        ShareMethods.Refresh2DFloorMesh(parentObj_2, area_w, area_h);
                    }
                }
                else if (pro.proSort == ProduceSortList.defaultDiZhuanID)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefulshBoDaXian 3", false);
                    // Only a tile product whose numeric ID is above newDizhuanID gets UV updates.
                    // int.Parse throws on an ID that is not numeric. The prefix tells
                    // SetNewFloorUVMeshChange what the rest is: "0_" is the offset, "1_" the size
                    // and "2_" the angle.
                    if (int.Parse(pro.ID) > ShareMethods.newDizhuanID)
                    {
                        RoomDto room = ShareMethods.GetRoomDtoDataByGUID(boDto.RoomGUID);
                        if (parentObj != null)
                        {
                            if (!string.IsNullOrEmpty(boDto.FloorTex.TexOffset))
                            {
                                ShareMethods.SetNewFloorUVMeshChange(parentObj, "0_" + boDto.FloorTex.TexOffset);
                            }

                            if (!string.IsNullOrEmpty(boDto.FloorTex.TexSize))
                            {
                                ShareMethods.SetNewFloorUVMeshChange(parentObj, "1_" + boDto.FloorTex.TexSize);
                            }

                            ShareMethods.SetNewFloorUVMeshChange(parentObj, "2_" + boDto.FloorTex.TexAngle);
                        }

                        // TexSize "150_150" resizes the 2D region mesh to 150 by 150.
                        string[] v2StrArray = boDto.FloorTex.TexSize.Split('_');
                        ShareMethods.Refresh2DFloorMesh(parentObj_2, (float) Convert.ToDouble(v2StrArray[0]),
                            (float) Convert.ToDouble(v2StrArray[1]));
                    }
                }
            }

            //更新连接点
            if (refreshBoDaXianFenQu)
            {
                // 3D markers take X and Y divided by exceptNum as x and z and keep their height.
                // 2D markers take the raw X and Y as x and y and keep their z. Marker objects are
                // then created through the two createBoDaXianPointObj calls.
                for (int j = 0; j < boDto.BoDaXianPoints.Count; j++)
                {
                    GameObject pointGameObject =
                        ShareMethods.GetSubGameObjectBySubName(GlobalObject.boDaXianParent,
                            boDto.BoDaXianPoints[j].GUID);
                    if (pointGameObject != null)
                    {
                        float pointX =((float) boDto.BoDaXianPoints[j].X)/ ShareMethods.exceptNum;
                        float pointZ =((float) boDto.BoDaXianPoints[j].Y)/ ShareMethods.exceptNum;
                        pointGameObject.transform.localPosition =
                            new Vector3(pointX, pointGameObject.transform.localPosition.y, pointZ);
                    }

                    GameObject pointGameObject2 =
                        ShareMethods.GetSubGameObjectBySubName(GlobalObject.BoDaXianParent_2D,
                            boDto.BoDaXianPoints[j].GUID);
                    if (pointGameObject2 != null)
                    {
                        float pointX = (float)boDto.BoDaXianPoints[j].X;
                        float pointZ = (float)boDto.BoDaXianPoints[j].Y;
                        pointGameObject2.transform.localPosition =
                            new Vector3(pointX, pointZ, pointGameObject2.transform.localPosition.z);
                    }
                }
                createBoDaXianPointObj(boDto);
                createBoDaXianPointObj2D(boDto);
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefulshBoDaXian 4", false);

            // Custom images attached to this border through WallGUID are projected into 3D again,
            // unless their State is 1 or their ShowType is JuZhong.
            if (refreshBoDaXianFenQu && boDto != null)
            {
                foreach (HouseUsedCustomImage _custom in ShareMethods.currentProgramData.HouseUsedCustomImage)
                {
                    if (_custom != null && _custom.State != 1 && _custom.ShowType != CustomImageType.JuZhong &&
                        _custom.WallGUID == boDto.GUID)
                    {
                        StartCoroutine(CHouse3D_DragObject.current.CreateCustomImageTo3D(_custom, true, false));
                    }
                }
            }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("RefulshBoDaXian end", false);
    }
    

}
