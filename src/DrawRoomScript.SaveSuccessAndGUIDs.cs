/*
 * Covers two jobs for a house layout solution: the bookkeeping done after a save succeeds, and
 * giving every element of the solution fresh GUIDs. After a save, the undo/redo record flags are
 * cleared and the solution's screenshot list is snapshotted; on the first save of a version-2
 * solution with no rooms, an entrance door is created. The product-ID pass walks each live room's
 * products, sub-textures, step boards, floor, ceiling, wall sides and openings, and builds a
 * per-room comma-joined Products string plus a solution-wide deduplicated ID list. The GUID pass
 * renames rooms, points, walls and openings, products, groups, around entries, screenshots and
 * optionally the house, in that order. Each step rewrites references elsewhere in the solution and
 * reports the old→new pair to AccurateDrawCreateGObj.current.ChangeGaiaGUID before it replaces the
 * owner's own GUID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Random = UnityEngine.Random;
using GaiaDrawingEnginee;
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.InteropServices;




public partial class DrawRoomScript : MonoBehaviour
{

    #region 场景保存

    /// <summary>
    /// 保存数据过滤
    /// </summary>
    public void SaveProgramDataSuccess()
    {
        ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataSuccess  start",true);
        // Both undo/redo record flags are cleared on every successful save, whatever the provider
        // version.
        CHouse2D_UndoAndRedo.isRecordHave2D = false;
        CHous3D_UndoAndRedo.isRecordHave3D = false;


        // Takes a new list holding the same screenshot entries as the solution, so later adds or
        // removes on the solution's list don't change this snapshot, though edits to the shared
        // entries do.
        origenSenolutionTextures = new List<D3ProductScreenshotRelationshipDto>(ShareMethods.currentProgramData.solutionTextures);


        // isFirstPreservation only advances for provider version 2, so for other versions it never
        // moves and the entrance-door branch is never reached.
        if (ShareMethods.currentProgramData.ProviderVersion == 2)
        {
            // The door step runs only while the counter is still 0, the first save of a version-2
            // solution; the increment below makes every later save skip it.
            if (isFirstPreservation == 0)
            {
                //保存之前添加入户门  白模
                List<GaiaRoom> rooms = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetRooms();
                // A door is created only for provider type 2 when the drawing engine reports no
                // rooms at all; with one or more rooms nothing is added.
                if (ShareMethods.currentProgramData.ProviderVersion == 2 && ShareMethods.currentProgramData.ProviderType == 2 && rooms.Count == 0)
                {
                    AccurateDrawRoom.current.createEntranceDoor();    
                    
                }
            }
            isFirstPreservation++;
        }
        ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataSuccess  end", true);

    }

    /// <summary>
    /// Rebuilds houseLayoutProIDs from scratch and sets each live room's Products to the IDs it
    /// uses, taken from its products, their sub-textures and column lines, its step boards, floor
    /// and ceiling, and the sides of its walls that face it.
    /// </summary>
    public void setSaveRoomProductIDs(HouseLayoutSolutionDto returnProgramData)
    {
        // A null solution leaves everything untouched and nothing is logged.
        if (returnProgramData == null)
            return;
        ShareMethods.shareMethods.AddLogStrMessage("setSaveRoomProductIDs", false);

        returnProgramData.houseLayoutProIDs = new List<string>();
        // Adds an ID to both the room's list and the solution-wide list, each only once, keeping
        // first-seen order. Null, empty and "0" are dropped, so an unset ID adds nothing. Example:
        // calls with "12", "0", "12", "7" give the room list ["12","7"].
        Action<List<string>, string> addhave = (list, id) =>
        {
            if (!string.IsNullOrEmpty(id) && id != "0")
            {
                if (!list.Contains(id))
                {
                    list.Add(id);
                }
                if (!returnProgramData.houseLayoutProIDs.Contains(id))
                {
                    returnProgramData.houseLayoutProIDs.Add(id);
                }
            }
        };

        // One list is reused for every room and cleared at the start of each, so IDs from one room
        // never carry into the next.
        List<string> roomproIds = new List<string>();
        foreach (var room in returnProgramData.RoomList)
        {
            // Null or deleted rooms are skipped before their Products is reset, so a deleted room
            // keeps whatever Products string it already had.
            if (room == null || room.DeleteStatus == 1)
                continue;
            // Cleared first so a room that collects no IDs is saved with an empty string rather
            // than its old list.
            room.Products = "";


            roomproIds.Clear();
            for (int i = 0; i < room.RoomProductDtoGUIDList.Count; i++)
            {
                string productGUID = room.RoomProductDtoGUIDList[i];

                // Each GUID in the room's list is looked up in the shared product data; a GUID
                // with no live product (missing or DeleteStatus 1) adds nothing.
                RoomProductDto productDto = ShareMethods.GetProductDataByGUID(productGUID);
                if (productDto != null && productDto.DeleteStatus != 1)
                {
                    //产品纹理
                    addhave(roomproIds, productDto.productID);


                    //产品套位纹理
                    foreach (RoomProductSubTexture subTexture in ShareMethods.currentProgramData.roomProSubTexs)
                    {
                        // Every sub-texture in the solution is scanned for each product and
                        // matched by roomProductGUID, so the work grows with products times
                        // sub-textures.
                        if (subTexture != null && subTexture.DeleteStatus != 1)
                        {
                            // Sub-textures of category 22270 that have no GuiZaoNiTuAnImageURL are
                            // left out even when they belong to this product.
                            if (subTexture.categoryID == 22270 && string.IsNullOrEmpty(subTexture.GuiZaoNiTuAnImageURL))
                                continue;
                            if (subTexture.roomProductGUID == productGUID)
                            {
                                addhave(roomproIds, subTexture.productID);
                            }
                        }
                    }

                    //柱子相关纹理
                    addhave(roomproIds, productDto.zhuZiDingXianID);
                    addhave(roomproIds, productDto.zhuZiTiJiaoXianID);
                    addhave(roomproIds, productDto.liangZhuTexProID);

                    // Column lines on the product count only when DeleteStatus is exactly 0,
                    // unlike the != 1 test used for the other entries here.
                    if (productDto.zhuZiYaoXianList != null && productDto.zhuZiYaoXianList.Count > 0)
                    {
                        foreach (YaoXianDto yaoXianDto in productDto.zhuZiYaoXianList)
                        {
                            if (yaoXianDto != null && yaoXianDto.DeleteStatus == 0)
                            {
                                if (yaoXianDto.YaoXianTex != null)
                                {
                                    addhave(roomproIds, yaoXianDto.YaoXianTex.ProductID);
                                }
                                if (yaoXianDto.WallTex != null)
                                {
                                    addhave(roomproIds, yaoXianDto.WallTex.ProductID);
                                }
                            }

                        }
                    }
                }
            }


            //踏步板纹理
            ShareMethods.shareMethods.AddLogStrMessage("SaveProgramDataToJson 快速复制样板间所需数据 1", false);
            // Each live step board contributes both its own texture and its floor texture; null
            // textures are skipped.
            foreach (BoDaXianDto boDaXianDto in room.BoDaXianList)
            {
                if (boDaXianDto != null && boDaXianDto.DeleteStatus != 1)
                {
                    if (boDaXianDto.BoDaXianTex != null)
                    {
                        addhave(roomproIds, boDaXianDto.BoDaXianTex.ProductID);
                    }
                    if (boDaXianDto.FloorTex != null)
                    {
                        addhave(roomproIds, boDaXianDto.FloorTex.ProductID);
                    }
                }
            }

            // Floor and ceiling textures are read with no null check, so each room is expected to
            // carry both.
            addhave(roomproIds, room.FloorTex.ProductID);
            addhave(roomproIds, room.CeilingTex.ProductID);

            //线条纹理
            foreach (string wallGUID in room.WallGUIDList)
            {
                // Walls are resolved by GUID from shared data; a GUID with no wall adds nothing
                // for that wall.
                RoomWallDto wallDto = ShareMethods.GetWallDataByGUID(wallGUID);
                if (wallDto != null)
                {
                    RoomDto _roomAInWall = null;
                    RoomDto _roomBInWall = null;

                    // Finds the rooms on side A and side B of the wall; a side's texture, lines
                    // and column lines count only when that side's room is this room.
                    ShareMethods.Get2DWallMeshInRoom(wallDto, out _roomAInWall, out _roomBInWall, 0f);
                    // The length check treats a room GUID of five characters or fewer as no room
                    // on that side.
                    if (_roomAInWall != null && _roomAInWall.gUID.Length > 5 && _roomAInWall.gUID == room.gUID)
                    {
                        if (wallDto.WallMeshATex != null)
                        {
                            addhave(roomproIds, wallDto.WallMeshATex.ProductID);
                        }
                        addhave(roomproIds, wallDto.WallMeshATiJiaoXianID);
                        addhave(roomproIds, wallDto.WallMeshADingXianID);
                        // Column lines belong to a side by WallMeshName: "a" here, "b" in the
                        // matching loop below.
                        foreach (YaoXianDto yaoXian in wallDto.YaoXianList)
                        {
                            if (yaoXian != null && yaoXian.DeleteStatus != 1 && yaoXian.WallMeshName == "a")
                            {
                                if (yaoXian.WallTex != null)
                                {
                                    addhave(roomproIds, yaoXian.WallTex.ProductID);
                                }
                                if (yaoXian.YaoXianTex != null)
                                {
                                   
                                    addhave(roomproIds, yaoXian.YaoXianTex.ProductID);
                                }
                            }
                        }
                    }

                    // Both sides can match the same room, in which case both sides' IDs are added
                    // and the lambda drops any repeats.
                    if (_roomBInWall != null && _roomBInWall.gUID.Length > 5 && _roomBInWall.gUID == room.gUID)
                    {
                        if (wallDto.WallMeshBTex != null)
                        {
                            addhave(roomproIds, wallDto.WallMeshBTex.ProductID);
                        }
                        addhave(roomproIds, wallDto.WallMeshBTiJiaoXianID);
                        addhave(roomproIds, wallDto.WallMeshBDingXianID);

                        foreach (YaoXianDto yaoXian in wallDto.YaoXianList)
                        {
                            if (yaoXian != null && yaoXian.DeleteStatus != 1 && yaoXian.WallMeshName == "b")
                            {
                                if (yaoXian.WallTex != null)
                                {
                                    addhave(roomproIds, yaoXian.WallTex.ProductID);
                                }
                                if (yaoXian.YaoXianTex != null)
                                {
                                    
                                    addhave(roomproIds, yaoXian.YaoXianTex.ProductID);
                                }
                            }
                        }
                    }

                    //墙上门窗产品
                    if (wallDto.WallDoorList != null && wallDto.WallDoorList.Count > 0)
                    {
                        foreach (RoomWallDoorDto wallDoorDto in wallDto.WallDoorList)
                        {
                            // Doors, windows and holes flagged isGaiaDefault are left out; for all
                            // three kinds the ID read is doorProductID.
                            if (wallDoorDto != null && wallDoorDto.DeleteStatus != 1 && !wallDoorDto.isGaiaDefault)
                            {
                                addhave(roomproIds, wallDoorDto.doorProductID);
                            }
                        }
                    }
                    if (wallDto.WallWindowList != null && wallDto.WallWindowList.Count > 0)
                    {
                        foreach (RoomWallWindowDto wallwindowDto in wallDto.WallWindowList)
                        {
                            if (wallwindowDto != null && wallwindowDto.DeleteStatus != 1 && !wallwindowDto.isGaiaDefault)
                            {
                                addhave(roomproIds, wallwindowDto.doorProductID);
                            }
                        }
                    }
                    if (wallDto.WallHoleList != null && wallDto.WallHoleList.Count > 0)
                    {
                        foreach (RoomWallHoleDto wallHoleDto in wallDto.WallHoleList)
                        {
                            if (wallHoleDto != null && wallHoleDto.DeleteStatus != 1 && !wallHoleDto.isGaiaDefault)
                            {
                                addhave(roomproIds, wallHoleDto.doorProductID);
                            }
                        }
                    }
                }
            }



            // Example: collected IDs ["101","205"] give Products "101,205"; with none, Products
            // stays the empty string set above.
            if (roomproIds.Count > 0)
            {
                room.Products = string.Join(",", roomproIds.ToArray());
            }
        }
    }
    #endregion



    /// <summary>
    /// Gives every room, point, wall, opening, product, group, around entry and screenshot a fresh
    /// GUID and resets its id, rewriting references to each old GUID across the solution.
    /// </summary>
    public void ChangeCurDataGUID(HouseLayoutSolutionDto changedHouseDto, bool changeHouseGUID)
    {
        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataGUID  statr = " + changeHouseGUID, false);
        // Rooms go first because they read screenshot GUIDs and the house GUID, and both are
        // replaced later in this method.
        ChangeCurDataRoomGUID(changedHouseDto);
        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataGUID  修改点的数据 ", false);
        ChangeCurDataPointGUID(changedHouseDto);
        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataGUID  修改墙的数据 ", false);
        ChangeCurDataWallGUID(changedHouseDto);
        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataGUID  修改家具的数据 ", false);
        ChangeCurDataProductGUID(changedHouseDto);
        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataGUID  修改组合和环绕的数据 ", false);
        ChangeCurDataGroupAroundGUID(changedHouseDto);
        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataGUID  修改截图的数据 ", false);
        ChangeCurDataScreenshotGUID(changedHouseDto);

        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataGUID  修改数据END ", false);


        // The house is renamed only after every child step, since the room step looks screenshots
        // up by the old house GUID; its id becomes 0 so it no longer carries its previous id.
        if (changeHouseGUID)
        {
            string newguid = Guid.NewGuid().ToString();

            AccurateDrawCreateGObj.current.ChangeGaiaGUID(changedHouseDto.gUID, newguid);
            changedHouseDto.id = 0; ;
            changedHouseDto.gUID = newguid;
            // The new house GUID is pushed into the groups, screenshots and colour-change data
            // that store it, so they point at the renamed house.
            foreach (HouseGroupProduct group in changedHouseDto.groupProductList)
            {
                if (group != null)
                {
                    group.HouseLayoutGUID = changedHouseDto.gUID;
                }
            }
            for (int i = changedHouseDto.solutionTextures.Count - 1; i >= 0; i--)
            {
                D3ProductScreenshotRelationshipDto screenshot = changedHouseDto.solutionTextures[i];
                if (screenshot != null)
                {
                    screenshot.houseGUID = changedHouseDto.gUID;
                }
            }
            if (changedHouseDto.texturechangecolors != null)
            {
                changedHouseDto.texturechangecolors.solutionGUID = newguid;
            }
        }


        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataGUID  end ", false);

    }


    void ChangeCurDataScreenshotGUID(HouseLayoutSolutionDto changedHouseDto)
    {
        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataScreenshotGUID  statr ", false);
        // Each non-null screenshot gets a fresh GUID and id "0"; this runs after the room step,
        // which matched screenshots by their old GUIDs.
        for (int i = changedHouseDto.solutionTextures.Count - 1; i >= 0; i--)
        {
            D3ProductScreenshotRelationshipDto screenshot = changedHouseDto.solutionTextures[i];
            if (screenshot != null)
            {
                string newguid = Guid.NewGuid().ToString();
                screenshot.id = "0";
                screenshot.gUID = newguid;
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataScreenshotGUID  end ", false);

    }
    void ChangeCurDataProductGUID(HouseLayoutSolutionDto changedHouseDto)
    {
        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataProductGUID  statr ", false);
        // For each product one new GUID is made, every reference to the old GUID in other records
        // is rewritten, and only then is the product's own gUID replaced, since each match
        // compares against the old value.
        foreach (RoomProductDto product in changedHouseDto.RoomProductDtoList)
        {
            string newguid = Guid.NewGuid().ToString();
            // Every product, this one included, is checked for links to the current one:
            // UpProductGUID must match exactly, OnProductsGUID has the old GUID replaced inside
            // the string, and BeddingGUID and onZhuZiGUID are overwritten whole once they contain
            // it.
            foreach (RoomProductDto product2 in changedHouseDto.RoomProductDtoList)
            {
                if (product2.UpProductGUID != null && product2.UpProductGUID == product.gUID)
                {
                    product2.UpProductGUID = newguid;
                }
                if (product2.OnProductsGUID != null && product2.OnProductsGUID.Contains(product.gUID) == true)
                {
                    product2.OnProductsGUID = product2.OnProductsGUID.Replace(product.gUID, newguid);
                }
                product2.replaceOnProductGUIDList(product.gUID, newguid);

                if (product2.BeddingGUID != null && product2.BeddingGUID.Contains(product.gUID) == true)
                {
                    product2.BeddingGUID = newguid;
                }
                if (product2.onZhuZiGUID != null && product2.onZhuZiGUID.Contains(product.gUID) == true)
                {
                    product2.onZhuZiGUID = newguid;
                }
            }



            foreach (RoomDto room in changedHouseDto.RoomList)
            {
                // The room's product GUID list keeps its order; the old GUID's slot receives the
                // new GUID in place.
                if (room.RoomProductDtoGUIDList.Contains(product.gUID))
                {
                    int index = room.RoomProductDtoGUIDList.IndexOf(product.gUID);
                    room.RoomProductDtoGUIDList[index] = newguid;
                }
            }
            // Group Products strings and around SubProGUIDs hold product GUIDs inside longer text,
            // so the old GUID is substring-replaced, while MainProductGUID must match exactly.
            foreach (HouseGroupProduct groupProduct in changedHouseDto.groupProductList)
            {
                if (groupProduct != null && groupProduct.Products != null && groupProduct.Products.Length > 0 && groupProduct.Products.Contains(product.gUID))
                {
                    groupProduct.Products = groupProduct.Products.Replace(product.gUID, newguid);
                }
            }
            foreach (HouseProAround proround in changedHouseDto.proAroundList)
            {
                if (proround.SubProGUIDs.Contains(product.gUID) == true)
                {
                    proround.SubProGUIDs = proround.SubProGUIDs.Replace(product.gUID, newguid);
                }
                if (proround.MainProductGUID == product.gUID)
                    proround.MainProductGUID = newguid;
            }

            // Remove and Add change the list being enumerated, so the break must follow at once;
            // continuing the foreach after the change would throw. The renamed entry goes to the
            // end of the list.
            foreach (String addedDefLightProGUID in changedHouseDto.addedDefLightProGUID)
            {
                if (addedDefLightProGUID == product.gUID)
                {
                    changedHouseDto.addedDefLightProGUID.Remove(addedDefLightProGUID);
                    changedHouseDto.addedDefLightProGUID.Add(newguid);
                    break;
                }
            }
            AccurateDrawCreateGObj.current.ChangeGaiaGUID(product.gUID, newguid);

            foreach (RoomProductSubTexture subtex in changedHouseDto.roomProSubTexs)
            {
                // Sub-textures whose lowercased subName contains "_xnt" keep their old
                // roomProductGUID; the room step applies the same rule to roomGUID.
                if (subtex != null && subtex.subName.ToLower().Contains("_xnt") == false && subtex.roomProductGUID == product.gUID)
                {
                    subtex.roomProductGUID = newguid;
                }
            }
            //记录替换textureChangeColor里对应的发生改变的家具guid
            if (changedHouseDto.texturechangecolors != null && changedHouseDto.texturechangecolors.rooms != null && changedHouseDto.texturechangecolors.rooms.Count > 0)
            {
                // Colour-change images are matched on targetGUID across every room entry, so each
                // image naming this product gets the new GUID.
                foreach (ReturnTextureChangeColorsRoomData crd in changedHouseDto.texturechangecolors.rooms)
                {
                    foreach (ReturnTextureChangeColorsImageData cid in crd.images)
                    {
                        if (cid.targetGUID == product.gUID)
                        {
                            cid.targetGUID = newguid;
                        }
                    }
                }
            }

            // id and gUID are replaced last; changing them earlier would stop the old-GUID
            // comparisons above from matching.
            product.id = "0";
            product.gUID = newguid;
        }

        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataProductGUID  end ", false);

    }
    void ChangeCurDataGroupAroundGUID(HouseLayoutSolutionDto changedHouseDto)
    {
        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataGroupAroundGUID  start ", false);
        // For each non-null group, products are relinked through GroupGUID, child groups through
        // ParentGUID, and any key containing the old GUID has that part replaced, before the group
        // itself takes the new GUID.
        foreach (HouseGroupProduct group in changedHouseDto.groupProductList)
        {
            if (group != null)
            {
                string newguid = Guid.NewGuid().ToString();
                foreach (RoomProductDto product in changedHouseDto.RoomProductDtoList)
                {
                    if (product != null && product.GroupGUID == group.GUID)
                    {
                        product.GroupGUID = newguid;
                    }
                }
                foreach (HouseGroupProduct group2 in changedHouseDto.groupProductList)
                {
                    if (group2 != null)
                    {
                        if (group2.ParentGUID == group.GUID)
                        {
                            group2.ParentGUID = newguid;
                        }
                        if (group2.key.Contains(group.GUID) == true)
                        {
                            group2.key = group2.key.Replace(group.GUID, newguid);
                        }
                    }
                }


                group.GUID = newguid;
            }
        }

        // Around entries only get new GUIDs here; their product links were already rewritten in
        // the product step, which runs before this one.
        foreach (HouseProAround proAround in changedHouseDto.proAroundList)
        {
            string newguid = Guid.NewGuid().ToString();
            proAround.GUID = newguid;

        }
        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataGroupAroundGUID  end ", false);
    }
    void ChangeCurDataRoomGUID(HouseLayoutSolutionDto changedHouseDto)
    {
        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataRoomGUID  start ", false);
        // Fetches the stored screenshots for this house under its current GUID, which is still the
        // old one because the house is renamed after all steps.
        List<D3ProductScreenshotRelationshipDto> screenshots = CSencesController.Instance.fnGetHouseImageByHouseGUID(changedHouseDto.gUID);
        // Copies RoomGUID from the fetched screenshot with the same GUID. Example: a solution
        // screenshot with gUID S and a fetched one with gUID S and RoomGUID R leaves the first
        // with RoomGUID R, which the room loop then maps to R's new GUID. This must run before the
        // screenshot step renames S.
        for (int j = 0; j < changedHouseDto.solutionTextures.Count; j++)
        {
            D3ProductScreenshotRelationshipDto sceenshot = changedHouseDto.solutionTextures[j];
            for (int i = 0; i < screenshots.Count; i++)
            {
                D3ProductScreenshotRelationshipDto screenshot = screenshots[i];
                if (sceenshot.gUID == screenshot.gUID)
                {
                    sceenshot.RoomGUID = screenshot.RoomGUID;//截图的房间guid需要置换
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataRoomGUID  1 ", false);

        // Each non-null room gets one new GUID, written into every record that names the room
        // before the room's own gUID changes at the end of the loop body.
        foreach (RoomDto room in changedHouseDto.RoomList)
        {
            if (room != null)
            {
                string newguid = Guid.NewGuid().ToString();
                //记录所有改变前房间的guid，并且记录替换后对应的房间guid
                if (changedHouseDto.texturechangecolors != null && changedHouseDto.texturechangecolors.rooms != null && changedHouseDto.texturechangecolors.rooms.Count > 0)
                {
                    foreach (ReturnTextureChangeColorsRoomData crd in changedHouseDto.texturechangecolors.rooms)
                    {
                        if (crd.roomGUID == room.gUID)
                        {
                            crd.roomGUID = newguid;
                        }
                    }
                }

                if (changedHouseDto.ProductsList != null && changedHouseDto.ProductsList.Count > 0)
                {
                    foreach (ProductDtos product in changedHouseDto.ProductsList)
                    {
                        if (product.RoomGUID == room.gUID)
                        {
                            product.RoomGUID = newguid;
                        }
                    }
                }

                // Products, points and groups are matched on the exact room GUID; sub-textures
                // too, except those whose subName contains "_xnt".
                foreach (RoomProductDto product in changedHouseDto.RoomProductDtoList)
                {
                    if (product.RoomDtoGuid != null && product.RoomDtoGuid == room.gUID)
                    {
                        product.RoomDtoGuid = newguid;
                    }
                }

                foreach (RoomProductSubTexture subtex in changedHouseDto.roomProSubTexs)
                {
                    if (subtex != null && subtex.subName.ToLower().Contains("_xnt") == false && subtex.roomGUID == room.gUID)
                    {
                        subtex.roomGUID = newguid;
                    }
                }


                foreach (RoomPointDto point in changedHouseDto.PointList)
                {
                    if (point.RoomDtoGuid != null && point.RoomDtoGuid == room.gUID)
                    {
                        point.RoomDtoGuid = newguid;
                    }
                }

                // Step boards sit in the room's own list, so all of them take the new GUID without
                // a comparison.
                if (room.BoDaXianList != null && room.BoDaXianList.Count > 0)
                {
                    for (int i = 0; i < room.BoDaXianList.Count; i++)
                    {
                        room.BoDaXianList[i].RoomGUID = newguid;
                    }
                }
                foreach (HouseGroupProduct groupProduct in changedHouseDto.groupProductList)
                {
                    if (groupProduct != null && groupProduct.RoomDtoGUID != null && groupProduct.RoomDtoGUID == room.gUID)
                    {
                        groupProduct.RoomDtoGUID = newguid;
                    }
                }

                for (int i = changedHouseDto.solutionTextures.Count - 1; i >= 0; i--)
                {
                    D3ProductScreenshotRelationshipDto screenshot = changedHouseDto.solutionTextures[i];
                    if (screenshot != null && (screenshot.RoomGUID != null && screenshot.RoomGUID.Length > 0 && screenshot.RoomGUID == room.gUID))
                    {
                        screenshot.RoomGUID = newguid;
                    }

                }


                //改变智能户型的GUID
                if (changedHouseDto.houseAIRoomData != null)
                {
                    // AI room entries store the room GUID in their own GUID field and are matched
                    // exactly.
                    for (int i = changedHouseDto.houseAIRoomData.AIRoomS.Count - 1; i >= 0; i--)
                    {
                        AIRoomS AI = changedHouseDto.houseAIRoomData.AIRoomS[i];
                        if (AI.GUID == room.gUID)
                        {
                            AI.GUID = newguid;
                        }
                    }
                }

                // Entries containing the room GUID are rebuilt by substring replacement, removed
                // and appended. Walking backward keeps appended entries out of the walk: with [A,
                // Bx] where x is the room GUID, i = 1 turns it into [A, By] and i = 0 then checks
                // only A.
                for (int i = changedHouseDto.addedDefLightProGUID.Count - 1; i >= 0; i--)
                {
                    string addedLightGUID = changedHouseDto.addedDefLightProGUID[i];
                    if (addedLightGUID.Contains(room.gUID))
                    {
                        string newLightGUID = addedLightGUID.Replace(room.gUID, newguid);
                        changedHouseDto.addedDefLightProGUID.Remove(addedLightGUID);
                        changedHouseDto.addedDefLightProGUID.Add(newLightGUID);
                    }
                }

                // A light whose productGUID contains the old room GUID is renamed to the new room
                // GUID plus "_RoomDefLight", whatever else its old value held.
                foreach (LightDto light in room.addLightList)
                {
                    if (!String.IsNullOrEmpty(light.productGUID) && light.productGUID.Contains(room.gUID))
                    {
                        light.productGUID = newguid + "_RoomDefLight";
                    }
                }

                // The old-to-new pair is reported while room.gUID still holds the old value, which
                // is replaced right after.
                AccurateDrawCreateGObj.current.ChangeGaiaGUID(room.gUID, newguid);
                room.id = "0"; ;
                room.gUID = newguid;
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataRoomGUID  end ", false);
    }
    void ChangeCurDataPointGUID(HouseLayoutSolutionDto changedHouseDto)
    {
        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataPointGUID  start ", false);
        //修改点的关联的数据
        foreach (RoomPointDto point in changedHouseDto.PointList)
        {
            // One new GUID per point goes into wall begin and end points and every matching slot
            // in room point lists; a wall that starts and ends on the same point gets both ends
            // changed.
            string newguid = Guid.NewGuid().ToString();
            foreach (RoomWallDto wall in changedHouseDto.WallList)
            {
                if (wall.BeginPointGUID == point.gUID)
                {
                    wall.BeginPointGUID = newguid;
                }
                if (wall.EndPointGUID == point.gUID)
                {
                    wall.EndPointGUID = newguid;
                }
            }
            foreach (RoomDto room in changedHouseDto.RoomList)
            {
                // Contains only gates the scan; the loop then replaces every slot equal to the old
                // GUID, so a point listed twice in a room gets both slots changed.
                if (room.PointGUIDList.Contains(point.gUID))
                {
                    for (int i = 0; i < room.PointGUIDList.Count; i++)
                    {
                        if (room.PointGUIDList[i] == point.gUID)
                        {
                            room.PointGUIDList[i] = newguid;
                        }
                    }
                }
            }


            AccurateDrawCreateGObj.current.ChangeGaiaGUID(point.gUID, newguid);
            point.id = "0";
            point.gUID = newguid;
        }
        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataPointGUID  end ", false);
    }
    void ChangeCurDataWallGUID(HouseLayoutSolutionDto changedHouseDto)
    {
        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataWallGUID  statr ", false);
        // Maps old opening GUIDs to new ones, so separate opening objects that share a GUID under
        // different walls get the same new GUID. Example: door g under wall W1 gets n and g→n is
        // stored; a door object with g under W2 then also gets n.
        Dictionary<string, string> newDoorWallguids = new Dictionary<string, string>();
        // Maps each wall's old GUID to its new one, so both sides of every opening can be updated.
        Dictionary<string, string> newWallGuids = new Dictionary<string, string>();
        //修改墙的关联数据
        foreach (RoomWallDto wall in changedHouseDto.WallList)
        {
            string newguid;
            newguid = Guid.NewGuid().ToString();
            // Products on this wall are matched on the exact wallGUID.
            foreach (RoomProductDto product in changedHouseDto.RoomProductDtoList)
            {
                if (product.wallGUID != null && product.wallGUID == wall.gUID)
                {
                    product.wallGUID = newguid;
                }
            }

            foreach (RoomWallDoorDto item in wall.WallDoorList)
            {
                if (item != null)
                {
                    item.id = "0";
                    string door;
                    if (!newDoorWallguids.ContainsKey(item.gUID))
                    {
                        door = Guid.NewGuid().ToString();
                        newDoorWallguids.Add(item.gUID, door);
                        AccurateDrawCreateGObj.current.ChangeGaiaGUID(item.gUID, door);
                        item.gUID = door;
                    }
                    else
                    {
                        door = newDoorWallguids[item.gUID];
                        AccurateDrawCreateGObj.current.ChangeGaiaGUID(item.gUID, door);
                        item.gUID = door;
                    }
                    // Only one side is rewritten per wall pass. If wallGUID matches this wall,
                    // backWallGUID is mapped after the wall loop.
                    if (item.wallGUID == wall.gUID)
                        item.wallGUID = newguid;
                    else if (item.backWallGUID == wall.gUID)
                        item.backWallGUID = newguid;
                }
            }
            foreach (RoomWallWindowDto item in wall.WallWindowList)
            {
                if (item != null)
                {
                    item.id = "0";
                    string window;
                    if (!newDoorWallguids.ContainsKey(item.gUID))
                    {
                        window = Guid.NewGuid().ToString();
                        newDoorWallguids.Add(item.gUID, window);
                        AccurateDrawCreateGObj.current.ChangeGaiaGUID(item.gUID, window);
                        // Default light entries and room lights tied to this window are renamed
                        // before item.gUID changes, since both compare against the old window
                        // GUID; this runs only the first time a window GUID is seen.
                        for (int i = changedHouseDto.addedDefLightProGUID.Count - 1; i >= 0; i--)
                        {
                            string addedLightGUID = changedHouseDto.addedDefLightProGUID[i];
                            if (addedLightGUID.Contains(item.gUID))
                            {
                                String newLightGUID = addedLightGUID.Replace(item.gUID, window);
                                changedHouseDto.addedDefLightProGUID.Remove(addedLightGUID);
                                changedHouseDto.addedDefLightProGUID.Add(newLightGUID);
                            }
                        }
                        // Rooms are found by the wall's old GUID in WallGUIDList, which is still
                        // old here because room wall lists are rewritten further down this loop
                        // body.
                        foreach (RoomDto room in changedHouseDto.RoomList)
                        {
                            if (room != null && room.DeleteStatus != 1)
                            {
                                if (room.WallGUIDList != null && room.WallGUIDList.Contains(wall.gUID))
                                {
                                    foreach (LightDto light in room.addLightList)
                                    {
                                        if (!String.IsNullOrEmpty(light.productGUID) && light.productGUID == item.gUID)
                                        {
                                            light.productGUID = window;
                                        }
                                    }
                                }
                            }
                        }

                        item.gUID = window;
                    }
                    else
                    {
                        window = newDoorWallguids[item.gUID];
                        AccurateDrawCreateGObj.current.ChangeGaiaGUID(item.gUID, window);
                        item.gUID = window;
                    }
                    if (item.wallGUID == wall.gUID)
                        item.wallGUID = newguid;
                    else if (item.backWallGUID == wall.gUID)
                        item.backWallGUID = newguid;
                }
            }
            foreach (RoomWallHoleDto item in wall.WallHoleList)
            {
                if (item != null)
                {
                    item.id = "0";
                    string hole;
                    if (!newDoorWallguids.ContainsKey(item.gUID))
                    {
                        hole = Guid.NewGuid().ToString();
                        newDoorWallguids.Add(item.gUID, hole);
                        AccurateDrawCreateGObj.current.ChangeGaiaGUID(item.gUID, hole);
                        item.gUID = hole;
                    }
                    else
                    {
                        hole = newDoorWallguids[item.gUID];
                        AccurateDrawCreateGObj.current.ChangeGaiaGUID(item.gUID, hole);
                        item.gUID = hole;
                    }
                    if (item.wallGUID == wall.gUID)
                        item.wallGUID = newguid;
                    else if (item.backWallGUID == wall.gUID)
                        item.backWallGUID = newguid;
                }
            }
            // All column lines in the wall's list take the new wall GUID without a comparison.
            if (wall.YaoXianList != null && wall.YaoXianList.Count > 0)
            {
                for (int i = 0; i < wall.YaoXianList.Count; i++)
                {
                    if (wall.YaoXianList[i] != null)
                        wall.YaoXianList[i].WallGUID = newguid;
                }
            }
            // Every slot equal to the old wall GUID is replaced, including repeats.
            foreach (RoomDto room in changedHouseDto.RoomList)
            {
                if (room.WallGUIDList.Contains(wall.gUID))
                {
                    for (int i = 0; i < room.WallGUIDList.Count; i++)
                    {
                        if (room.WallGUIDList[i] != null && room.WallGUIDList[i] == wall.gUID)
                        {
                            room.WallGUIDList[i] = newguid;
                        }
                    }
                }
            }


            // Custom images whose WallGUID contains the old wall GUID get the new GUID as their
            // whole value.
            foreach (HouseUsedCustomImage img in changedHouseDto.HouseUsedCustomImage)
            {
                if (img != null)
                {
                    if (img.WallGUID.Contains(wall.gUID))
                    {
                        img.WallGUID = newguid;
                    }
                }
            }
            AccurateDrawCreateGObj.current.ChangeGaiaGUID(wall.gUID, newguid);
            // Records old→new for the second pass below; only old GUIDs become keys.
            newWallGuids[wall.gUID] = newguid;
            wall.id = "0";
            wall.gUID = newguid;
        }
        // Openings listed under two walls as separate objects still hold the other wall's old
        // GUID on one side, so both sides are mapped once all walls have new GUIDs.
        foreach (RoomWallDto wall in changedHouseDto.WallList)
        {
            // Example: a door under W1 with wallGUID W1 and backWallGUID W2 had only wallGUID
            // mapped while W1 was processed; this pass maps W2 to its new GUID and leaves the
            // already-new W1 value alone.
            foreach (RoomWallDoorDto item in wall.WallDoorList)
            {
                if (item != null)
                {
                    item.wallGUID = MapWallGUID(newWallGuids, item.wallGUID);
                    item.backWallGUID = MapWallGUID(newWallGuids, item.backWallGUID);
                }
            }
            foreach (RoomWallWindowDto item in wall.WallWindowList)
            {
                if (item != null)
                {
                    item.wallGUID = MapWallGUID(newWallGuids, item.wallGUID);
                    item.backWallGUID = MapWallGUID(newWallGuids, item.backWallGUID);
                }
            }
            foreach (RoomWallHoleDto item in wall.WallHoleList)
            {
                if (item != null)
                {
                    item.wallGUID = MapWallGUID(newWallGuids, item.wallGUID);
                    item.backWallGUID = MapWallGUID(newWallGuids, item.backWallGUID);
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("ChangeCurDataWallGUID  end ", false);
    }

    /// <summary>
    /// Returns the new GUID for an old wall GUID; null, already-new or unknown values come back
    /// unchanged because only old GUIDs are keys.
    /// </summary>
    private static string MapWallGUID(Dictionary<string, string> map, string guid)
    {
        if (guid != null && map.ContainsKey(guid))
            return map[guid];
        return guid;
    }


    /// <summary>
    /// Stores the ID as given, with no check for null or empty.
    /// </summary>
    public void SetHouseOwnerRequestID(string ownerRequestID)
    {
        this.HouseOwnerRequestID = ownerRequestID;
    }
}
