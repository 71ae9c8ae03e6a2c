/*
 * Builds a priced bill of materials for every live room of a house layout, and writes each room's
 * product id list back into the layout. The work runs in two phases. First it indexes points, room
 * products and walls by GUID, decides which room lies on each face of each wall by probing a point
 * just off that face, and collects every product and price id the rooms might need. Then it
 * fetches product info and prices in two batched calls and walks each room, turning furniture,
 * openings, paint, mouldings, waist lines, tiles, skirting strips, floor and ceiling into
 * ProductDtos entries merged by product id; area-billed entries are recounted at the end from area
 * and per-unit coverage. Besides allPros and room.Products, a run also grows
 * returnProgramData.houseLayoutProIDs, resets and appends the shared alreadydetectionwall field
 * for each room, and reads sub-textures from ShareMethods.currentProgramData.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public partial class CHouse3D : MonoBehaviour
{
    /// <summary>
    /// Coroutine that builds each room's bill of materials from the layout and appends the entries
    /// to allPros. All work runs before the single yield at the end, so it finishes within one step
    /// of the coroutine. Each live room also gets its product id list written to room.Products.
    /// </summary>
    public IEnumerator GetProductAndWuCaiList_save(HouseLayoutSolutionDto returnProgramData, List<ProductDtos> allPros)
    {
        // Adds an id to the given list and also to the layout-wide houseLayoutProIDs, with no
        // duplicates in either. Empty ids and "0" are skipped because they mean no product is
        // assigned.
        Action<List<string>, string> addProductId = delegate (List<string> list, string id)
        {
            // Both delegates capture returnProgramData. Every id that any pass adds through
            // addProductId, into productIds or into a room's roomProductIds, therefore also lands
            // in the layout-wide list, which must already be a list when this method starts.
            if (!string.IsNullOrEmpty(id) && (id != "0"))
            {
                // Contains is a linear scan, so adding n distinct ids costs on the order of n²
                // comparisons. The lists here hold one layout's ids or one room's ids.
                if (!list.Contains(id))
                {
                    list.Add(id);
                }
                // This test is separate from the list test above. In the room pass each
                // roomProductIds starts empty, so an id seen in an earlier room is added to the
                // room's own list but skipped here, because the collection passes already put it
                // in houseLayoutProIDs.
                if (!returnProgramData.houseLayoutProIDs.Contains(id))
                {
                    returnProgramData.houseLayoutProIDs.Add(id);
                }
            }
        };
        // Same filtering as addProductId, but it only touches the given list, so price ids never
        // reach houseLayoutProIDs.
        Action<List<string>, string> addUniqueId = delegate (List<string> list, string id)
        {
            if (!string.IsNullOrEmpty(id) && (id != "0") && (!list.Contains(id)))
            {
                list.Add(id);
            }
        };
        // productIds feeds one batched product-info lookup and priceIds feeds one batched price
        // lookup. Both are filled before any room is processed, so every id a room might need must
        // be collected in the passes above the lookups.
        List<string> productIds = new List<string>();
        List<string> priceIds = new List<string>();
        // Index of points by GUID. On a duplicate GUID the first point wins. Deleted points are
        // indexed here too and are filtered later where they matter.
        Dictionary<string, RoomPointDto> pointsByGuid = new Dictionary<string, RoomPointDto>();
        // Enumerated with foreach, so a null PointList throws before any id is collected. Null
        // entries inside the list are tolerated by the test below.
        foreach (RoomPointDto roomPointDto in returnProgramData.PointList)
        {
            // Every non-null point needs a non-null gUID, because dictionary keys cannot be null.
            if (((roomPointDto != null) && (!pointsByGuid.ContainsKey(roomPointDto.gUID))))
            {
                pointsByGuid.Add(roomPointDto.gUID, roomPointDto);
            }
        }
        // Only room products not marked deleted are indexed. A room that refers to a deleted
        // product GUID therefore finds nothing and skips it.
        Dictionary<string, RoomProductDto> roomProductsByGuid = new Dictionary<string, RoomProductDto>();
        // Unlike pointsByGuid, this index drops deleted entries before insertion. The same loop
        // also feeds both id lists, so a deleted room product contributes neither a product id nor
        // a price id.
        foreach (RoomProductDto roomProductDto in returnProgramData.RoomProductDtoList)
        {
            // Only DeleteStatus 1 means deleted here; 0 or any other value is treated as live.
            if (((roomProductDto != null) && (roomProductDto.DeleteStatus != 1)))
            {
                if ((!roomProductsByGuid.ContainsKey(roomProductDto.gUID)))
                {
                    roomProductsByGuid.Add(roomProductDto.gUID, roomProductDto);
                }
                // The price id is collected for every live room product, even one that no room
                // lists in RoomProductDtoGUIDList. It is also collected for an entry whose GUID
                // lost to an earlier duplicate, since this call sits outside the ContainsKey test.
                addUniqueId(priceIds, roomProductDto.productPriceID);
                // Category 10130 items carry a floor-tile product in ProductFloor. That tile is
                // billed by area further down, so its id must be fetched here.
                if ((roomProductDto.categoryID == 10130) && (roomProductDto.ProductFloor != null))
                {
                    addProductId(productIds, roomProductDto.ProductFloor.ProductID);
                }
                // liangZhuTexProID, zhuZiDingXianID and zhuZiTiJiaoXianID are fetched here because
                // the room pass builds entries for them that take their price and name from
                // productInfos. Empty or "0" values are dropped by addProductId.
                addProductId(productIds, roomProductDto.liangZhuTexProID);
                addProductId(productIds, roomProductDto.zhuZiDingXianID);
                addProductId(productIds, roomProductDto.zhuZiTiJiaoXianID);
                // A null or empty zhuZiYaoXianList is skipped; the Count test only avoids starting
                // an empty loop.
                if (roomProductDto.zhuZiYaoXianList != null && roomProductDto.zhuZiYaoXianList.Count > 0)
                {
                    foreach (YaoXianDto yaoXianDto in roomProductDto.zhuZiYaoXianList)
                    {
                        // Column waist lines count only when DeleteStatus is exactly 0. Elsewhere
                        // the test is "not 1", so a different non-1 status is treated differently
                        // here than for walls.
                        if (((yaoXianDto != null) && (yaoXianDto.DeleteStatus == 0)))
                        {
                            // A waist line has two texture slots, YaoXianTex and WallTex. Either
                            // can be null on its own, so each is tested separately.
                            if ((yaoXianDto.YaoXianTex != null))
                            {
                                addProductId(productIds, yaoXianDto.YaoXianTex.ProductID);
                            }
                            if ((yaoXianDto.WallTex != null))
                            {
                                addProductId(productIds, yaoXianDto.WallTex.ProductID);
                            }
                        }
                    }
                }
            }
        }
        // Ids fetched here come from returnProgramData.roomProSubTexs. subName must be non-null
        // for every live sub-texture, because ToLower is called on it.
        foreach (RoomProductSubTexture roomProductSubTexture in returnProgramData.roomProSubTexs)
        {
            // Sub-textures whose name contains "_xnt" (any case) are left out of the lookup. The
            // per-room pass below leaves them out the same way.
            if (((roomProductSubTexture != null) && (roomProductSubTexture.DeleteStatus != 1) && (!roomProductSubTexture.subName.ToLower().Contains("_xnt"))))
            {
                // There is no roomGUID or roomProductGUID test here. Every live sub-texture in the
                // layout whose name lacks "_xnt" is fetched, whichever room it belongs to.
                addProductId(productIds, roomProductSubTexture.productID);
            }
        }
      
        // Index of live walls by GUID. Only walls in this index are reached from room.WallGUIDList
        // later, so a deleted wall adds no area and no openings.
        Dictionary<string, RoomWallDto> wallsByGuid = new Dictionary<string, RoomWallDto>();
        foreach (RoomWallDto roomWallDto in returnProgramData.WallList)
        {
            // As with points, the first wall with a given GUID wins.
            if (((roomWallDto != null) && (roomWallDto.DeleteStatus != 1) && (!wallsByGuid.ContainsKey(roomWallDto.gUID))))
            {
                wallsByGuid.Add(roomWallDto.gUID, roomWallDto);
            }
        }
        // For each wall GUID these maps record which room lies on each face: side A and side B.
        // Each wall face is billed only to the room found on that side.
        Dictionary<string, RoomDto> sideARooms = new Dictionary<string, RoomDto>();
        Dictionary<string, RoomDto> sideBRooms = new Dictionary<string, RoomDto>();
        // The second wall pass. It runs only after wallsByGuid is complete, because the ray tests
        // below receive wallsByGuid and pointsByGuid and probe against other rooms' walls, not
        // only this one.
        foreach (RoomWallDto wall in returnProgramData.WallList)
        {
            if (((wall != null) && (wall.DeleteStatus != 1)))
            {
                // Both owners start null for every wall. They stay null when an endpoint cannot be
                // found, so such a wall gets no owner on either face but still contributes all its
                // ids below.
                RoomDto roomA = null;
                RoomDto roomB = null;
                RoomPointDto pointA = null;
                if (!string.IsNullOrEmpty(wall.BeginPointGUID) && pointsByGuid.ContainsKey(wall.BeginPointGUID))
                {
                    pointA = pointsByGuid[wall.BeginPointGUID];
                }
                RoomPointDto pointB = null;
                if (!string.IsNullOrEmpty(wall.EndPointGUID) && pointsByGuid.ContainsKey(wall.EndPointGUID))
                {
                    pointB = pointsByGuid[wall.EndPointGUID];
                }
                // Endpoints are read from pointsByGuid, which also holds deleted points, so a wall
                // whose endpoint is marked deleted is still probed.
                if ((pointA != null) && (pointB != null))
                {
                    // getp gives the corners of the wall outline widened by its thickness. The
                    // midpoint of corners 0-1 is taken as side B and the midpoint of corners 3-2
                    // as side A. A probe point inside a room then tells which room owns that face.
                    Vector2[] corners = DrawRoomScript.drawRoomScript.shareMathD.getp(new Vector2((float)pointA.x, (float)pointA.y), new Vector2((float)pointB.x, (float)pointB.y), (float)wall.thickness);
                    Vector2 centerB = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(corners[0], corners[1]);
                    Vector2 centerA = DrawRoomScript.drawRoomScript.shareMathD.GetCenterPoint(corners[3], corners[2]);
                    // The first live room whose outline contains a probe point wins that side, and
                    // the scan stops once both sides are found. A face that lies outside every
                    // room keeps a null room and is billed to nobody.
                    foreach (RoomDto candidate in returnProgramData.RoomList)
                    {
                        // Deleted rooms cannot own a face. Rooms are tried in RoomList order, so
                        // where outlines overlap the earlier room takes the face.
                        if ((candidate != null) && (candidate.DeleteStatus != 1))
                        {
                            // The X test runs first and the Y test only if X fails; either
                            // returning true places the probe inside the candidate. Testing roomB
                            // == null first means no more ray tests are spent on a side once it
                            // has an owner.
                            if (roomB == null && (ShareMethods.GuidelinesRay_X(candidate.WallGUIDList, centerB, pointsByGuid, wallsByGuid) || ShareMethods.GuidelinesRay_Y(candidate.WallGUIDList, centerB, pointsByGuid, wallsByGuid)))
                            {
                                roomB = candidate;
                            }
                            if (roomA == null && (ShareMethods.GuidelinesRay_X(candidate.WallGUIDList, centerA, pointsByGuid, wallsByGuid) || ShareMethods.GuidelinesRay_Y(candidate.WallGUIDList, centerA, pointsByGuid, wallsByGuid)))
                            {
                                roomA = candidate;
                            }
                            // The null checks above already keep the first match for each side, so
                            // the break only saves the remaining ray tests once both owners are
                            // known.
                            if (roomB != null && roomA != null)
                            {
                                break;
                            }
                        }
                    }
                }
                // Room GUIDs of 5 characters or fewer are not recorded as owners. The same length
                // test is repeated when sides are matched to rooms below.
                if (((!sideARooms.ContainsKey(wall.gUID)) && (roomA != null) && (roomA.gUID.Length > 5)))
                {
                    sideARooms.Add(wall.gUID, roomA);
                }
                // A room found for side B is recorded in its own map even when side A has no
                // owner, so one face can be billed while the other is billed to nobody.
                if (((!sideBRooms.ContainsKey(wall.gUID)) && (roomB != null) && (roomB.gUID.Length > 5)))
                {
                    sideBRooms.Add(wall.gUID, roomB);
                }
                // Doors, windows and holes flagged isGaiaDefault are left out of the lookup. Below
                // they still reduce wall area but never appear as products.
                if (wall.WallDoorList != null && wall.WallDoorList.Count > 0)
                {
                    foreach (RoomWallDoorDto roomWallDoorDto in wall.WallDoorList)
                    {
                        if (((roomWallDoorDto != null) && (roomWallDoorDto.DeleteStatus != 1) && !(roomWallDoorDto.isGaiaDefault)))
                        {
                            // Doors keep their product id in doorProductID; the window and hole
                            // loops below read a field of the same name.
                            addProductId(productIds, roomWallDoorDto.doorProductID);
                        }
                    }
                }
                if (wall.WallWindowList != null && wall.WallWindowList.Count > 0)
                {
                    foreach (RoomWallWindowDto roomWallWindowDto in wall.WallWindowList)
                    {
                        if (((roomWallWindowDto != null) && (roomWallWindowDto.DeleteStatus != 1) && !(roomWallWindowDto.isGaiaDefault)))
                        {
                            addProductId(productIds, roomWallWindowDto.doorProductID);
                        }
                    }
                }
                if (wall.WallHoleList != null && wall.WallHoleList.Count > 0)
                {
                    foreach (RoomWallHoleDto roomWallHoleDto in wall.WallHoleList)
                    {
                        if (roomWallHoleDto != null && roomWallHoleDto.DeleteStatus != 1 && !roomWallHoleDto.isGaiaDefault)
                        {
                            addProductId(productIds, roomWallHoleDto.doorProductID);
                        }
                    }
                }
                // Both faces' paint, skirting and top-moulding ids are collected whether or not a
                // room was found for that face. This keeps the lookup complete.
                addProductId(productIds, wall.WallmeshATextureID);
                addProductId(productIds, wall.WallMeshATiJiaoXianID);
                addProductId(productIds, wall.WallMeshADingXianID);
                addProductId(productIds, wall.WallmeshBTextureID);
                addProductId(productIds, wall.WallMeshBTiJiaoXianID);
                addProductId(productIds, wall.WallMeshBDingXianID);
                // Wall waist lines are collected with no DeleteStatus test, so ids of lines marked
                // deleted also enter productIds and houseLayoutProIDs. The column waist lines
                // above require DeleteStatus 0.
                if ((wall.YaoXianList != null) && wall.YaoXianList.Count > 0)
                {
                    foreach (YaoXianDto wallYaoXian in wall.YaoXianList)
                    {
                        if ((wallYaoXian != null))
                        {
                            if ((wallYaoXian.YaoXianTex != null))
                            {
                                addProductId(productIds, wallYaoXian.YaoXianTex.ProductID);
                            }
                            if ((wallYaoXian.WallTex != null))
                            {
                                addProductId(productIds, wallYaoXian.WallTex.ProductID);
                            }
                        }
                    }
                }
            }
        }
        // Floor and ceiling ids are collected for every room, including deleted ones. Deleted
        // rooms are skipped only in the billing pass.
        foreach (RoomDto room in returnProgramData.RoomList)
        {
            // These are the ids the floor and ceiling area entries are created with later. They
            // must be in productInfos for those entries to get a price, a name and an image.
            addProductId(productIds, room.floorTextureID);
            addProductId(productIds, room.ceilingTextureID);
            if ((room.BoDaXianList != null) && room.BoDaXianList.Count > 0)
            {
                foreach (BoDaXianDto boDaXianDto in room.BoDaXianList)
                {
                    // Skirting strips are filtered on DeleteStatus here and again in the room
                    // pass, so both passes agree on which strips count.
                    if ((boDaXianDto != null) && (boDaXianDto.DeleteStatus != 1))
                    {
                        if ((boDaXianDto.BoDaXianTex != null))
                        {
                            addProductId(productIds, boDaXianDto.BoDaXianTex.ProductID);
                        }
                        if ((boDaXianDto.FloorTex != null))
                        {
                            addProductId(productIds, boDaXianDto.FloorTex.ProductID);
                        }
                    }
                }
            }
        }
        // Keyed by int. Every string id must parse as an integer in the room pass to match an
        // entry here, and an id that fails int.TryParse gets no entry at all.
        Dictionary<int, Products> productInfos = new Dictionary<int, Products>();
        if ((productIds != null && productIds.Count > 0))
        {
            // One batched query for all collected product ids, keyed by integer product id. If
            // nothing was collected, productInfos stays an empty dictionary rather than null, so
            // every later ContainsKey call is valid.
            CSencesController.Instance.GetProductInfoByProducts(String.Join(",", productIds.ToArray()), out productInfos);
        }
        // Filled only from priceIds, which hold productPriceID values of room products. Openings,
        // textures, mouldings and sub-textures never consult it.
        Dictionary<int, float> pricesById = new Dictionary<int, float>();
        if ((priceIds != null) && priceIds.Count > 0)
        {
            // Prices are looked up by price id, not product id. They are applied only to the main
            // room products below; every other entry takes DefaultFinallyPrice from productInfos.
            CSencesController.Instance.fnGetProductPricesByPriceIDs(String.Join(",", priceIds.ToArray()), out pricesById);
        }
        // The second phase makes one pass per room in RoomList order. Each room builds its own
        // roomProducts and roomProductIds from scratch, so nothing is merged across rooms, and
        // allPros receives the rooms' entries in this order.
        foreach (RoomDto room in returnProgramData.RoomList)
        {
            // Null and deleted rooms are skipped entirely, so their Products field keeps whatever
            // it held. Every live room has Products rewritten at the end.
            if (((room != null) && (room.DeleteStatus != 1)))
            {
                // roomProductIds becomes room.Products at the end. Because it is filled through
                // addProductId, every id in it is also in houseLayoutProIDs.
                List<string> roomProductIds = new List<string>();
                // The room outline for floor and ceiling area. Missing or deleted points are
                // dropped, so the polygon keeps the remaining points in PointGUIDList order.
                List<Vector2> roomPolygon = new List<Vector2>();
                // PointGUIDList order is the polygon's vertex order. PolygonAreas receives it
                // unchanged for both the floor entry and the ceiling entry.
                foreach (string pointGuid in room.PointGUIDList)
                {
                    RoomPointDto point = null;
                    // A GUID absent from pointsByGuid leaves point null; one that is present but
                    // marked deleted is dropped by the next test.
                    if (pointsByGuid.ContainsKey(pointGuid))
                    {
                        point = pointsByGuid[pointGuid];
                    }
                    if (point != null && point.DeleteStatus != 1)
                    {
                        roomPolygon.Add(new Vector2(((float)point.x), ((float)point.y)));
                    }
                }
                // Entries are merged only within this list. The same product in two rooms gives
                // two entries in allPros, each with its own RoomGUID.
                List<ProductDtos> roomProducts = new List<ProductDtos>();
                // The record of walls whose openings have been handled is reset for every room, so
                // it only guards against the same wall appearing twice within one room's
                // WallGUIDList.
                alreadydetectionwall = "";
                // Pattern used throughout: when ProductsListContainsIsHave returns true, a new
                // entry is added. Otherwise the entry that GetProductsData finds is merged into,
                // by raising count or by adding area. Each product id therefore appears once per
                // room.
                foreach (string productGuid in room.RoomProductDtoGUIDList)
                {
                    // A GUID absent from roomProductsByGuid, because the product is deleted or not
                    // in the layout, leaves roomProduct null, and the item is skipped.
                    RoomProductDto roomProduct = null;
                    if ((roomProductsByGuid.ContainsKey(productGuid)))
                    {
                        roomProduct = roomProductsByGuid[productGuid];
                    }
                    // A non-null but empty productID passes this test. addProductId then skips it
                    // and int.TryParse fails further down, so no main entry is made, but the
                    // item's sub-textures, mouldings, tile and cladding are still processed.
                    if ((roomProduct != null) && (roomProduct.DeleteStatus != 1) && (roomProduct.productID != null))
                    {
                        // The main id goes into roomProductIds before its sub-textures and
                        // mouldings, so room.Products lists each item ahead of its parts, unless
                        // the id was already added by an earlier item.
                        addProductId(roomProductIds, roomProduct.productID);
                        // This reads the sub-textures from ShareMethods.currentProgramData, not
                        // from returnProgramData. Category 22270 sub-textures count only when they
                        // have a GuiZaoNiTuAnImageURL.
                        foreach (RoomProductSubTexture subTexture in ShareMethods.currentProgramData.roomProSubTexs)
                        {
                            if (subTexture != null && subTexture.DeleteStatus != 1 && (subTexture.categoryID != 22270 || !string.IsNullOrEmpty(subTexture.GuiZaoNiTuAnImageURL)) && subTexture.roomProductGUID == productGuid)
                            {
                                // These sub-textures are matched by roomProductGUID against the
                                // GUID taken from RoomProductDtoGUIDList, with no "_xnt" test, and
                                // go only into room.Products. Billing of sub-textures happens in
                                // the room-level loop further down, which matches by roomGUID
                                // instead.
                                addProductId(roomProductIds, subTexture.productID);
                            }
                        }
                        // These three ids go into room.Products whenever they are set. The entries
                        // for them are made below, each under its own conditions.
                        addProductId(roomProductIds, roomProduct.zhuZiDingXianID);
                        addProductId(roomProductIds, roomProduct.zhuZiTiJiaoXianID);
                        addProductId(roomProductIds, roomProduct.liangZhuTexProID);
                        // A column's skirting and top moulding are listed once per room with count
                        // 1. The else branch that would raise the count is absent here, so a
                        // second column with the same moulding adds nothing.
                        if ((!string.IsNullOrEmpty(roomProduct.zhuZiTiJiaoXianID)))
                        {
                            // TryParse writes the id used for the entry. The later int.Parse
                            // reparses the same string and runs only after TryParse succeeded, so
                            // it cannot throw. The != 0 test also rejects forms such as "00" that
                            // a plain "0" string check lets through.
                            int tiJiaoXianId = 0;
                            if (!string.IsNullOrEmpty(roomProduct.zhuZiTiJiaoXianID) && int.TryParse(roomProduct.zhuZiTiJiaoXianID, out tiJiaoXianId) && int.Parse(roomProduct.zhuZiTiJiaoXianID) != 0)
                            {
                                if (ProductsListContainsIsHave(roomProducts, roomProduct.zhuZiTiJiaoXianID, null, false))
                                {
                                    ProductDtos tiJiaoXian = new ProductDtos
                                    {
                                        RoomGUID = room.gUID,
                                        productID = tiJiaoXianId,
                                        wallpaintRGB = "",
                                        area = 0.0
                                    };
                                    // Without product info the entry keeps ProductDtos' default
                                    // price, amount and name. The refresh loop at the end then
                                    // sets IfShowPrice to false for it.
                                    if ((productInfos.ContainsKey(tiJiaoXianId)))
                                    {
                                        Products info = productInfos[tiJiaoXianId];
                                        tiJiaoXian.price = info.DefaultFinallyPrice;
                                        tiJiaoXian.productPriceID = (info.DefaultPriceID.ToString() ?? "");
                                        tiJiaoXian.IfShowPrice = info.CanSell;
                                        tiJiaoXian.imagepath = info.SmallImageURL;
                                        tiJiaoXian.name = info.Name;
                                        tiJiaoXian.amount = info.DefaultFinallyPrice;
                                    }
                                    // isWucai is 1 on moulding, texture and surface entries and 0
                                    // on main products and openings. Sub-texture and
                                    // skirting-strip entries leave it at its default.
                                    tiJiaoXian.isWucai = 1;
                                    tiJiaoXian.count = 1;
                                    roomProducts.Add(tiJiaoXian);
                                }
                            }
                        }
                        if ((!string.IsNullOrEmpty(roomProduct.zhuZiDingXianID)))
                        {
                            // Same parse and non-zero rule as the column skirting id above.
                            int dingXianId = 0;
                            if (!string.IsNullOrEmpty(roomProduct.zhuZiDingXianID) && int.TryParse(roomProduct.zhuZiDingXianID, out dingXianId) && int.Parse(roomProduct.zhuZiDingXianID) != 0)
                            {
                                if (ProductsListContainsIsHave(roomProducts, roomProduct.zhuZiDingXianID, null, false))
                                {
                                    ProductDtos dingXian = new ProductDtos
                                    {
                                        RoomGUID = room.gUID,
                                        productID = dingXianId,
                                        wallpaintRGB = "",
                                        area = 0.0
                                    };
                                    if ((productInfos.ContainsKey(dingXianId)))
                                    {
                                        Products info = productInfos[dingXianId];
                                        dingXian.price = info.DefaultFinallyPrice;
                                        dingXian.productPriceID = (info.DefaultPriceID.ToString() ?? "");
                                        dingXian.IfShowPrice = info.CanSell;
                                        dingXian.imagepath = info.SmallImageURL;
                                        dingXian.name = info.Name;
                                        dingXian.amount = info.DefaultFinallyPrice;
                                    }
                                    dingXian.isWucai = 1;
                                    dingXian.count = 1;
                                    roomProducts.Add(dingXian);
                                }
                            }
                        }
                        if ((roomProduct.zhuZiYaoXianList != null) && roomProduct.zhuZiYaoXianList.Count > 0)
                        {
                            foreach (YaoXianDto zhuZiYaoXian in roomProduct.zhuZiYaoXianList)
                            {
                                // DeleteStatus == 0 matches the collection pass, so every column
                                // waist-line id billed here was also requested in the batched
                                // lookup.
                                if (((zhuZiYaoXian != null) && (zhuZiYaoXian.DeleteStatus == 0)))
                                {
                                    if ((zhuZiYaoXian.YaoXianTex != null))
                                    {
                                        // The id enters room.Products even when no entry is
                                        // created below, for example when it does not parse as an
                                        // integer.
                                        addProductId(roomProductIds, zhuZiYaoXian.YaoXianTex.ProductID);
                                        int yaoXianTexId = 0;
                                        // This column waist-line entry is created even when the
                                        // product info is missing; it is then left unpriced and
                                        // unnamed.
                                        if (int.TryParse(zhuZiYaoXian.YaoXianTex.ProductID, out yaoXianTexId) && ProductsListContainsIsHave(roomProducts, zhuZiYaoXian.YaoXianTex.ProductID, null, false))
                                        {
                                            ProductDtos yaoXianProduct = new ProductDtos
                                            {
                                                RoomGUID = room.gUID,
                                                productID = yaoXianTexId,
                                                wallpaintRGB = "",
                                                area = 0.0
                                            };
                                            if ((productInfos.ContainsKey(yaoXianTexId)))
                                            {
                                                Products info = productInfos[yaoXianTexId];
                                                yaoXianProduct.price = info.DefaultFinallyPrice;
                                                yaoXianProduct.productPriceID = (info.DefaultPriceID.ToString() ?? "");
                                                yaoXianProduct.IfShowPrice = info.CanSell;
                                                yaoXianProduct.imagepath = info.SmallImageURL;
                                                yaoXianProduct.name = info.Name;
                                                yaoXianProduct.amount = info.DefaultFinallyPrice;
                                            }
                                            yaoXianProduct.isWucai = 1;
                                            yaoXianProduct.count = 1;
                                            roomProducts.Add(yaoXianProduct);
                                        }
                                    }
                                    if ((zhuZiYaoXian.WallTex != null))
                                    {
                                        addProductId(roomProductIds, zhuZiYaoXian.WallTex.ProductID);
                                        int wallTexId = 0;
                                        // The column wall texture is added only if productInfos
                                        // has it. Its area stays 0, so the area-based recount at
                                        // the end never applies to it.
                                        if (!string.IsNullOrEmpty(zhuZiYaoXian.WallTex.ProductID) && int.TryParse(zhuZiYaoXian.WallTex.ProductID, out wallTexId) && int.Parse(zhuZiYaoXian.WallTex.ProductID) != 0 && productInfos.ContainsKey(int.Parse(zhuZiYaoXian.WallTex.ProductID)) && ProductsListContainsIsHave(roomProducts, zhuZiYaoXian.WallTex.ProductID, null, false))
                                        {
                                            ProductDtos wallTexProduct = new ProductDtos
                                            {
                                                RoomGUID = room.gUID,
                                                productID = wallTexId,
                                                wallpaintRGB = "",
                                                area = 0.0
                                            };
                                            if ((productInfos.ContainsKey(wallTexId)))
                                            {
                                                Products info = productInfos[wallTexId];
                                                wallTexProduct.price = info.DefaultFinallyPrice;
                                                wallTexProduct.productPriceID = (info.DefaultPriceID.ToString() ?? "");
                                                wallTexProduct.IfShowPrice = info.CanSell;
                                                wallTexProduct.imagepath = info.SmallImageURL;
                                                wallTexProduct.name = info.Name;
                                                wallTexProduct.amount = info.DefaultFinallyPrice;
                                                wallTexProduct.AreaSizeSquareMeters = info.AreaSizeSquareMeters;
                                            }
                                            wallTexProduct.isWucai = 1;
                                            wallTexProduct.count = 1;
                                            roomProducts.Add(wallTexProduct);
                                        }
                                    }
                                }
                            }
                        }
                        // Main product entry. Repeats of the same product in the room raise count
                        // by one and amount by one unit price. For example, three identical chairs
                        // at 500 give count 3 and amount 1500.
                        if (ProductsListContainsIsHave(roomProducts, roomProduct.productID, roomProduct.productPriceID, false))
                        {
                            // A productID that does not parse makes no entry, although it already
                            // reached room.Products when it was non-empty and not "0".
                            int productId = 0;
                            if (int.TryParse(roomProduct.productID, out productId))
                            {
                                // The main entry starts from roomProduct.price, the price stored
                                // with the layout. Name, image and sale flag are not set here;
                                // they come from the refresh loop at the end.
                                ProductDtos product = new ProductDtos
                                {
                                    RoomGUID = room.gUID,
                                    productID = productId,
                                    price = roomProduct.price,
                                    count = 1,
                                    productPriceID = roomProduct.productPriceID,
                                    amount = roomProduct.price,
                                    isWucai = 0
                                };
                                int priceId = 0;
                                // A price found by productPriceID replaces the stored
                                // roomProduct.price. Without a match the stored price stays.
                                if (!string.IsNullOrEmpty(roomProduct.productPriceID) && int.TryParse(roomProduct.productPriceID, out priceId) && pricesById.ContainsKey(priceId))
                                {
                                    // amount is set to the looked-up price, not added to it,
                                    // because this is still the first unit of the entry.
                                    product.price = pricesById[priceId];
                                    product.amount = product.price;
                                }
                                roomProducts.Add(product);
                            }
                        }
                        else
                        {
                            // The lookup is by product id only, while the add test above also
                            // received productPriceID. The increment always adds the price held by
                            // the entry that is found.
                            ProductDtos existing = GetProductsData(roomProducts, roomProduct.productID, false);
                            if (existing != null)
                            {
                                existing.count++;
                                existing.amount += existing.price;
                            }
                        }
                        //地板砖
                        if ((roomProduct.categoryID == 10130) && (roomProduct.ProductFloor != null) && roomProduct.ProductFloor.ProductID != null && roomProduct.ProductFloor.ProductID != "0" && roomProduct.ProductFloor.ProductID.Length > 0)
                        {
                            // realSize is read as "length_height_width" split on '_'. Tile area
                            // uses parts 0 and 2. For example, "600_10_600" gives 360000; in mm²
                            // that is 0.36 m². Any other shape leaves the area at 0.
                            string[] floorSize = roomProduct.realSize.Split(new char[]
                            {
                                '_'
                            });
                            float floorLength = 0f;
                            float floorWidth = 0f;
                            float floorArea = 0f;
                            // floorSize[1] is not read. A realSize that does not give three parts
                            // with parseable first and third numbers leaves floorArea at 0; the
                            // entry is still created with count 1 and is never recounted by area.
                            if (floorSize.Length == 3 && float.TryParse(floorSize[0], out floorLength) && float.TryParse(floorSize[2], out floorWidth))
                            {
                                floorArea = floorLength * floorWidth;
                            }
                            // The tile is merged within the room by its ProductFloor id, whichever
                            // item carries it, so two different items using the same tile share
                            // one entry.
                            if ((ProductsListContainsIsHave(roomProducts, roomProduct.ProductFloor.ProductID, null, false)))
                            {
                                int floorId = 0;
                                // Unlike the other area items, the tile entry is created only when
                                // product info exists. Without it nothing is listed, and later
                                // tiles of the same product fall into the merge branch and find no
                                // entry.
                                if (int.TryParse(roomProduct.ProductFloor.ProductID, out floorId) && (productInfos.ContainsKey(floorId)))
                                {
                                    Products info = productInfos[floorId];
                                    ProductDtos floorProduct = new ProductDtos
                                    {
                                        RoomGUID = room.gUID,
                                        productID = floorId,
                                        wallpaintRGB = "",
                                        area = 0.0
                                    };
                                    // The first tile item's area replaces the 0 from the
                                    // initializer; later items add theirs in the else branch.
                                    floorProduct.area = floorArea;
                                    floorProduct.price = info.DefaultFinallyPrice;
                                    floorProduct.productPriceID = (info.DefaultPriceID.ToString() ?? "");
                                    floorProduct.IfShowPrice = info.CanSell;
                                    floorProduct.imagepath = info.SmallImageURL;
                                    floorProduct.name = info.Name;
                                    floorProduct.isWucai = 1;
                                    floorProduct.count = 1;
                                    floorProduct.amount = info.DefaultFinallyPrice;
                                    floorProduct.AreaSizeSquareMeters = info.AreaSizeSquareMeters;
                                    roomProducts.Add(floorProduct);
                                }
                            }
                            else
                            {
                                // Merging adds area only. count stays 1 until the final recount
                                // derives it from the summed area.
                                ProductDtos existing = GetProductsData(roomProducts, roomProduct.ProductFloor.ProductID, false);
                                if (existing != null)
                                {
                                    // A later item with the same tile adds its own area to the
                                    // existing entry. The count is recomputed from the total area
                                    // at the end.
                                    existing.area += floorArea;
                                }
                            }
                        }
                        // Tested on the id string alone, with no categoryID test, so any live item
                        // with liangZhuTexProID set is billed by the surface of its realSize box.
                        if ((roomProduct.liangZhuTexProID != null && roomProduct.liangZhuTexProID != "0" && roomProduct.liangZhuTexProID.Length > 0))
                        {
                            // Beam or column cladding covers the full surface of a box of realSize
                            // x_y_z: 2(xy+xz+yz). For example, "200_300_4000" gives
                            // 2×(60000+800000+1200000) = 4120000, which is 4.12 m² in mm².
                            string[] beamSize = roomProduct.realSize.Split(new char[]
                            {
                                '_'
                            });
                            float beamX = 0f;
                            float beamY = 0f;
                            float beamZ = 0f;
                            float beamArea = 0f;
                            // All three parts must parse; otherwise beamArea stays 0, and the
                            // entry keeps count 1 and is never recounted.
                            if (beamSize.Length == 3 && float.TryParse(beamSize[0], out beamX) && float.TryParse(beamSize[1], out beamY) && float.TryParse(beamSize[2], out beamZ))
                            {
                                beamArea = (beamX * beamY + beamX * beamZ + beamY * beamZ) * 2f;
                            }
                            if ((ProductsListContainsIsHave(roomProducts, roomProduct.liangZhuTexProID, null, false)))
                            {
                                int beamTexId = 0;
                                // Unlike the tile entry, this one is created even when
                                // productInfos lacks the id. It then has an area, but
                                // AreaSizeSquareMeters is never assigned, so the final recount
                                // does not touch it.
                                if (int.TryParse(roomProduct.liangZhuTexProID, out beamTexId))
                                {
                                    ProductDtos beamProduct = new ProductDtos
                                    {
                                        RoomGUID = room.gUID,
                                        productID = beamTexId,
                                        wallpaintRGB = "",
                                        area = 0.0
                                    };
                                    beamProduct.area = beamArea;
                                    if ((productInfos.ContainsKey(beamTexId)))
                                    {
                                        Products info = productInfos[beamTexId];
                                        beamProduct.price = info.DefaultFinallyPrice;
                                        beamProduct.productPriceID = (info.DefaultPriceID.ToString() ?? "");
                                        beamProduct.IfShowPrice = info.CanSell;
                                        beamProduct.imagepath = info.SmallImageURL;
                                        beamProduct.name = info.Name;
                                        beamProduct.amount = info.DefaultFinallyPrice;
                                        beamProduct.AreaSizeSquareMeters = info.AreaSizeSquareMeters;
                                    }
                                    beamProduct.isWucai = 1;
                                    beamProduct.count = 1;
                                    roomProducts.Add(beamProduct);
                                }
                            }
                            else
                            {
                                ProductDtos existing = GetProductsData(roomProducts, roomProduct.liangZhuTexProID, false);
                                if (existing != null)
                                {
                                    // A later item with the same cladding texture adds its own box
                                    // surface to the same entry.
                                    existing.area += beamArea;
                                }
                            }
                        }
                    }
                }
                // Walls are visited in WallGUIDList order. A GUID absent from wallsByGuid, whether
                // deleted or unknown, adds no area, no openings and no ids.
                foreach (string wallGuid in room.WallGUIDList)
                {
                    RoomWallDto roomWall = null;
                    if (wallsByGuid.ContainsKey(wallGuid))
                    {
                        roomWall = wallsByGuid[wallGuid];
                    }
                    if (roomWall != null && (roomWall.DeleteStatus != 1))
                    {
                        // Owners come from the maps built in the collection phase, so probe
                        // geometry is worked out once per wall, not once per room.
                        RoomDto roomA = null;
                        if (sideARooms.ContainsKey(roomWall.gUID))
                        {
                            roomA = sideARooms[roomWall.gUID];
                        }
                        RoomDto roomB = null;
                        if (sideBRooms.ContainsKey(roomWall.gUID))
                        {
                            roomB = sideBRooms[roomWall.gUID];
                        }
                        // Whether this room owns face A, face B or both faces of this wall. Each
                        // flag drives only that face's paint, waist lines and mouldings.
                        bool onSideA = false;
                        bool onSideB = false;
                        // A room owns face A only if it was the probe's first match. A room that
                        // borders the wall but lost the probe to an earlier overlapping room bills
                        // nothing for this face.
                        if ((roomA != null && roomA.gUID.Length > 5 && roomA.gUID == room.gUID))
                        {
                            onSideA = true;
                            if ((roomWall.WallMeshATex != null))
                            {
                                // room.Products takes WallMeshATex.ProductID, while the paint
                                // entry below is keyed by WallmeshATextureID; the two come from
                                // different fields.
                                addProductId(roomProductIds, roomWall.WallMeshATex.ProductID);
                            }
                            addProductId(roomProductIds, roomWall.WallMeshATiJiaoXianID);
                            addProductId(roomProductIds, roomWall.WallMeshADingXianID);
                            // Unlike the loops below, this loop and the matching side-B loop have
                            // no null check on the entries of YaoXianList.
                            foreach (YaoXianDto yaoXian in roomWall.YaoXianList ?? new List<YaoXianDto>())
                            {
                                // Here a line joins room.Products only when WallMeshName is
                                // exactly "a". The band scan and the billing below accept any name
                                // without a "b" in any case, so a line named "A" is billed but not
                                // listed.
                                if ((yaoXian.WallMeshName == "a"))
                                {
                                    if ((yaoXian.WallTex != null))
                                    {
                                        addProductId(roomProductIds, yaoXian.WallTex.ProductID);
                                    }
                                    if ((yaoXian.YaoXianTex != null))
                                    {
                                        addProductId(roomProductIds, yaoXian.YaoXianTex.ProductID);
                                    }
                                }
                            }
                        }
                        if ((roomB != null && roomB.gUID.Length > 5 && roomB.gUID == room.gUID))
                        {
                            onSideB = true;
                            if ((roomWall.WallMeshBTex != null))
                            {
                                addProductId(roomProductIds, roomWall.WallMeshBTex.ProductID);
                            }
                            addProductId(roomProductIds, roomWall.WallMeshBTiJiaoXianID);
                            addProductId(roomProductIds, roomWall.WallMeshBDingXianID);
                            foreach (YaoXianDto yaoXian in roomWall.YaoXianList ?? new List<YaoXianDto>())
                            {
                                // Mirror of face A: exactly "b" here, while the billing for face B
                                // accepts any name without an "a".
                                if ((yaoXian.WallMeshName == "b"))
                                {
                                    if ((yaoXian.WallTex != null))
                                    {
                                        addProductId(roomProductIds, yaoXian.WallTex.ProductID);
                                    }
                                    if ((yaoXian.YaoXianTex != null))
                                    {
                                        addProductId(roomProductIds, yaoXian.YaoXianTex.ProductID);
                                    }
                                }
                            }
                        }

                        // lowestMargin becomes the height above the floor of the lowest waist line
                        // on the owned face, and guanidzuigao its GUID. abovenum and guanidcigao
                        // take a second line: one pushed up when a lower line arrives, or any
                        // later line that is not lower. Margins 900 then 1200 give lowestMargin
                        // 900 and abovenum 1200. Zero means no such line.
                        float lowestMargin = 0f;
                        float abovenum = 0f;
                        bool hasYaoXian = false;//是否添加过腰线
                        string guanidzuigao = "";
                        string guanidcigao = "";
                        // If a room owns both faces, the bands come from side A only, and the same
                        // band heights are also used for side B's paint and waist lines.
                        if (onSideA )
                        {
                            if ((roomWall.YaoXianList != null && roomWall.YaoXianList.Count > 0))
                            {
                                foreach (YaoXianDto yaoXian in roomWall.YaoXianList)
                                {
                                    // Lines whose WallMeshName contains "b" belong to the other
                                    // face. A name with neither letter is accepted on both sides.
                                    if (yaoXian != null && yaoXian.DeleteStatus != 1 && (!yaoXian.WallMeshName.ToLower().Contains("b")))
                                    {
                                        // hasYaoXian, not lowestMargin, marks the first accepted
                                        // line, so a line with MarginFloor 0 still becomes the
                                        // lowest line.
                                        if (!hasYaoXian)
                                        {
                                            lowestMargin = (float)yaoXian.MarginFloor;
                                            guanidzuigao = yaoXian.GUID;
                                            hasYaoXian = true;
                                        }

                                        else if (lowestMargin > yaoXian.MarginFloor)
                                        {
                                            // When a lower line arrives, the previous lowest moves
                                            // to the second slot. For margins 1200 then 900:
                                            // lowestMargin 1200 first, then abovenum 1200,
                                            // lowestMargin 900, and the GUIDs swap the same way.
                                            abovenum = lowestMargin;
                                            lowestMargin = (float)yaoXian.MarginFloor;
                                            guanidcigao = guanidzuigao;
                                            guanidzuigao = yaoXian.GUID;
                                        }
                                        else
                                        {
                                            // A line that is not lower overwrites the second slot.
                                            // With margins 900, 1500 and 1200 in that order the
                                            // result is lowestMargin 900 and abovenum 1200: the
                                            // last such line seen, not the next higher one.
                                            abovenum = (float)yaoXian.MarginFloor;
                                            guanidcigao = yaoXian.GUID;
                                        }
                                    }
                                }
                            }
                        }
                        else if (onSideB)
                        {
                            if ((roomWall.YaoXianList != null && roomWall.YaoXianList.Count > 0))
                            {
                                foreach (YaoXianDto yaoXian in roomWall.YaoXianList)
                                {
                                    // Face B mirrors face A with the letters swapped, so a name
                                    // containing both "a" and "b" is rejected on both faces.
                                    // WallMeshName must be non-null for every live line, since
                                    // ToLower is called on it.
                                    if (yaoXian != null && yaoXian.DeleteStatus != 1 && (!yaoXian.WallMeshName.ToLower().Contains("a")))
                                    {
                                        if (!hasYaoXian)
                                        {
                                            lowestMargin = (float)yaoXian.MarginFloor;
                                            guanidzuigao = yaoXian.GUID;
                                            hasYaoXian = true;
                                        }
                                        else if (lowestMargin > yaoXian.MarginFloor)
                                        {
                                            abovenum = lowestMargin;
                                            lowestMargin = (float)yaoXian.MarginFloor;
                                            guanidcigao = guanidzuigao;
                                            guanidzuigao = yaoXian.GUID;
                                        }
                                        else
                                        {
                                            abovenum = (float)yaoXian.MarginFloor;
                                            guanidcigao = yaoXian.GUID;
                                        }
                                    }
                                }
                            }
                        }

                        // pointsByGuid still holds deleted points, so a wall keeps its full length
                        // even when an endpoint is marked deleted, unlike the room polygon.
                        RoomPointDto beginPoint = null;
                        RoomPointDto endPoint = null;
                        if (!string.IsNullOrEmpty(roomWall.BeginPointGUID) && pointsByGuid.ContainsKey(roomWall.BeginPointGUID))
                        {
                            beginPoint = pointsByGuid[roomWall.BeginPointGUID];
                        }
                        if (!string.IsNullOrEmpty(roomWall.EndPointGUID) && pointsByGuid.ContainsKey(roomWall.EndPointGUID))
                        {
                            endPoint = pointsByGuid[roomWall.EndPointGUID];
                        }
                        //墙面面积
                        double wallArea = 0;//计算后墙面面积 面积减门窗
                        // middleArea and upperArea stay 0 when the owned face has no waist line,
                        // and all three areas stay 0 when either endpoint cannot be found.
                        double middleArea = 0;
                        double upperArea = 0;
                        if (beginPoint != null && endPoint != null)
                        {
                            Vector2 beginPos = new Vector2((float)beginPoint.x, (float)beginPoint.y);
                            Vector2 endPos = new Vector2((float)endPoint.x, (float)endPoint.y);
                            // Lengths are scaled by returnProgramData.Scale. The wall height is
                            // the room height times exceptNum times Scale. The results are in the
                            // same units as realSize, which the final count divides by 1,000,000
                            // to get square metres.
                            float wallLength = Vector2.Distance(beginPos, endPos) * (float)returnProgramData.Scale;
                            float wallHeight = (float)(ShareMethods.returnRoomHeight(room) * ShareMethods.exceptNum * returnProgramData.Scale);
                            // wallArea is the full face at this point. Only the part of each
                            // opening below the lowest waist line is subtracted later, so it is
                            // not reduced by the wall above the waist lines.
                            wallArea = wallLength * wallHeight;
                            // Band areas. With length 4000, height 2800, lowest 900 and abovenum
                            // 1200: upperArea = 4000×1600 = 6400000. middleArea = 4000×1900 −
                            // 6400000 = 1200000, which is the strip between the two lines. With
                            // one line only, middleArea runs from the line to the top.
                            if (abovenum > 0f)
                            {
                                upperArea = wallLength * (wallHeight - abovenum);
                                middleArea = wallLength * (wallHeight - lowestMargin) - upperArea;
                            }
                            else if (lowestMargin > 0f)
                            {
                                // With one line, abovenum is 0 and upperArea stays 0, so the
                                // second line's wall texture has no upper band to bill.
                                middleArea = wallLength * (wallHeight - lowestMargin);
                            }
                        }
                        //删除墙面里门洞窗洞面积
                        double openingArea = 0;
                        double middleOpeningArea = 0;
                        double upperOpeningArea = 0;

                        //避免重叠计算面积
                        if (!alreadydetectionwall.Contains(roomWall.gUID))
                        {
                            // Doors, windows and holes share the same band split and billing; only
                            // the list and DTO types differ.
                            if (roomWall.WallDoorList != null && roomWall.WallDoorList.Count > 0)
                            {
                                foreach (RoomWallDoorDto roomWallDoorDto in roomWall.WallDoorList)
                                {
                                    if (((roomWallDoorDto != null) && (roomWallDoorDto.DeleteStatus != 1)))
                                    {
                                        // The id reaches room.Products before the isGaiaDefault
                                        // test, so default openings appear in room.Products even
                                        // though no entry is billed for them.
                                        addProductId(roomProductIds, roomWallDoorDto.doorProductID);
                                        // Width is part 0 and height part 2 of realSize; part 1 is
                                        // not read. A realSize that does not give three parseable
                                        // parts leaves the opening out of every area deduction,
                                        // but it is still billed as a product.
                                        string[] size = roomWallDoorDto.realSize.Split(new char[]
                                        {
                                        '_'
                                        });
                                        float width = 0f;
                                        float height = 0f;
                                        // Each opening is split across the bands by its top edge,
                                        // marginFloor + height. For a door at 0, 2000 high and 800
                                        // wide, with lines at 900 and 1200: upper 800, middle
                                        // 2000−900−800 = 300, lower 2000−300−800 = 900. That
                                        // removes 640000, 240000 and 720000 from the three bands.
                                        if (size.Length == 3 && float.TryParse(size[0], out width) && float.TryParse(size[2], out height))
                                        {
                                            float upperPart = 0f;
                                            float middlePart = 0f;
                                            float lowerPart = 0f;
                                            // An upper part exists only when there is a second
                                            // line and the opening's top edge lies above it.
                                            if (abovenum > 0f && roomWallDoorDto.marginFloor + height > abovenum)
                                            {
                                                // Mathf.Max starts the upper part at the opening's
                                                // own bottom when that is above the line. For a
                                                // window at 1500, 600 high, with lines at 900 and
                                                // 1200: upper 2100−1500 = 600, middle 2100−1500−600
                                                // = 0, lower 600−0−600 = 0, so nothing comes off the
                                                // paint area.
                                                upperPart = (float)roomWallDoorDto.marginFloor + height - Mathf.Max(abovenum, (float)roomWallDoorDto.marginFloor);
                                                if (upperPart > 0f)
                                                {
                                                    upperOpeningArea += width * upperPart;
                                                }
                                                else
                                                {
                                                    upperPart = 0f;
                                                }
                                            }
                                            if (lowestMargin > 0f && roomWallDoorDto.marginFloor + height > lowestMargin)
                                            {
                                                // Subtracting upperPart limits the middle part to
                                                // the strip below abovenum, so no height is counted
                                                // in two bands.
                                                middlePart = (float)roomWallDoorDto.marginFloor + height - Mathf.Max(lowestMargin, (float)roomWallDoorDto.marginFloor) - upperPart;
                                                if (middlePart > 0f)
                                                {
                                                    middleOpeningArea += width * middlePart;
                                                }
                                                else
                                                {
                                                    middlePart = 0f;
                                                }
                                            }
                                            // lowerPart is whatever height is not in the bands
                                            // above. Only this part is taken off wallArea, which
                                            // is billed as the paint area.
                                            lowerPart = height - middlePart - upperPart;
                                            openingArea += width * lowerPart;
                                        }
                                        // Default openings still reduce the areas above, but they
                                        // are never listed or priced.
                                        if (roomWallDoorDto.isGaiaDefault == false)
                                        {
                                            // The first non-default opening of a product in the
                                            // room creates the entry. Later ones, on this wall or
                                            // on other walls of the room, raise its count and
                                            // amount.
                                            if ((ProductsListContainsIsHave(roomProducts, roomWallDoorDto.doorProductID, null, false)))
                                            {
                                                int openingId = 0;
                                                if (int.TryParse(roomWallDoorDto.doorProductID, out openingId))
                                                {
                                                    // Door, window and hole entries are priced only from
                                                    // productInfos. The stored productPriceID of "0" and
                                                    // price 0 remain when the info is missing.
                                                    ProductDtos openingProduct = new ProductDtos
                                                    {
                                                        RoomGUID = room.gUID,
                                                        productID = openingId,
                                                        price = 0.0,
                                                        count = 1,
                                                        productPriceID = "0",
                                                        amount = 0.0,
                                                        isWucai = 0
                                                    };
                                                    if ((productInfos.ContainsKey(openingProduct.productID)))
                                                    {
                                                        Products info = productInfos[openingProduct.productID];
                                                        openingProduct.price = info.DefaultFinallyPrice;
                                                        openingProduct.productPriceID = (info.DefaultPriceID.ToString() ?? "");
                                                        // IfShowPrice, name and image are left for the
                                                        // refresh loop at the end of the room.
                                                        openingProduct.amount = info.DefaultFinallyPrice;
                                                    }
                                                    roomProducts.Add(openingProduct);
                                                }
                                            }
                                            else
                                            {
                                                ProductDtos existing = GetProductsData(roomProducts, roomWallDoorDto.doorProductID, false);
                                                if (existing != null)
                                                {
                                                    existing.count++;
                                                    existing.amount += existing.price;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // Windows follow the door rules exactly: same realSize layout, same
                            // band split, and billing by doorProductID.
                            if (roomWall.WallWindowList != null && roomWall.WallWindowList.Count > 0)
                            {
                                foreach (RoomWallWindowDto roomWallWindowDto in roomWall.WallWindowList)
                                {
                                    if (((roomWallWindowDto != null) && (roomWallWindowDto.DeleteStatus != 1)))
                                    {
                                        addProductId(roomProductIds, roomWallWindowDto.doorProductID);
                                        string[] size = roomWallWindowDto.realSize.Split(new char[]
                                        {
                                        '_'
                                        });
                                        float width = 0f;
                                        float height = 0f;
                                        if (size.Length == 3 && float.TryParse(size[0], out width) && float.TryParse(size[2], out height))
                                        {
                                            float upperPart = 0f;
                                            float middlePart = 0f;
                                            float lowerPart = 0f;
                                            if (abovenum > 0f && roomWallWindowDto.marginFloor + height > abovenum)
                                            {
                                                upperPart = (float)roomWallWindowDto.marginFloor + height - Mathf.Max(abovenum, (float)roomWallWindowDto.marginFloor);
                                                if (upperPart > 0f)
                                                {
                                                    upperOpeningArea += width * upperPart;
                                                }
                                                else
                                                {
                                                    upperPart = 0f;
                                                }
                                            }
                                            if (lowestMargin > 0f && roomWallWindowDto.marginFloor + height > lowestMargin)
                                            {
                                                middlePart = (float)roomWallWindowDto.marginFloor + height - Mathf.Max(lowestMargin, (float)roomWallWindowDto.marginFloor) - upperPart;
                                                if (middlePart > 0f)
                                                {
                                                    middleOpeningArea += width * middlePart;
                                                }
                                                else
                                                {
                                                    middlePart = 0f;
                                                }
                                            }
                                            lowerPart = height - middlePart - upperPart;
                                            openingArea += width * lowerPart;
                                        }
                                        if (roomWallWindowDto.isGaiaDefault == false)
                                        {
                                            if ((ProductsListContainsIsHave(roomProducts, roomWallWindowDto.doorProductID, null, false)))
                                            {
                                                int openingId = 0;
                                                if (int.TryParse(roomWallWindowDto.doorProductID, out openingId))
                                                {
                                                    ProductDtos openingProduct = new ProductDtos
                                                    {
                                                        RoomGUID = room.gUID,
                                                        productID = openingId,
                                                        price = 0.0,
                                                        count = 1,
                                                        productPriceID = "0",
                                                        amount = 0.0,
                                                        isWucai = 0
                                                    };
                                                    if ((productInfos.ContainsKey(openingProduct.productID)))
                                                    {
                                                        Products info = productInfos[openingProduct.productID];
                                                        openingProduct.price = info.DefaultFinallyPrice;
                                                        openingProduct.productPriceID = (info.DefaultPriceID.ToString() ?? "");
                                                        openingProduct.amount = info.DefaultFinallyPrice;
                                                    }
                                                    roomProducts.Add(openingProduct);
                                                }
                                            }
                                            else
                                            {
                                                ProductDtos existing = GetProductsData(roomProducts, roomWallWindowDto.doorProductID, false);
                                                if (existing != null)
                                                {
                                                    existing.count++;
                                                    existing.amount += existing.price;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // Holes follow the same door rules, including the isGaiaDefault test
                            // before billing.
                            if (roomWall.WallHoleList != null && roomWall.WallHoleList.Count > 0)
                            {
                                foreach (RoomWallHoleDto roomWallHoleDto in roomWall.WallHoleList)
                                {
                                    if (((roomWallHoleDto != null) && (roomWallHoleDto.DeleteStatus != 1)))
                                    {
                                        addProductId(roomProductIds, roomWallHoleDto.doorProductID);
                                        string[] size = roomWallHoleDto.realSize.Split(new char[]
                                        {
                                        '_'
                                        });
                                        float width = 0f;
                                        float height = 0f;
                                        if (size.Length == 3 && float.TryParse(size[0], out width) && float.TryParse(size[2], out height))
                                        {
                                            float upperPart = 0f;
                                            float middlePart = 0f;
                                            float lowerPart = 0f;
                                            if (abovenum > 0f && roomWallHoleDto.marginFloor + height > abovenum)
                                            {
                                                upperPart = (float)roomWallHoleDto.marginFloor + height - Mathf.Max(abovenum, (float)roomWallHoleDto.marginFloor);
                                                if (upperPart > 0f)
                                                {
                                                    upperOpeningArea += width * upperPart;
                                                }
                                                else
                                                {
                                                    upperPart = 0f;
                                                }
                                            }
                                            if (lowestMargin > 0f && roomWallHoleDto.marginFloor + height > lowestMargin)
                                            {
                                                middlePart = (float)roomWallHoleDto.marginFloor + height - Mathf.Max(lowestMargin, (float)roomWallHoleDto.marginFloor) - upperPart;
                                                if (middlePart > 0f)
                                                {
                                                    middleOpeningArea += width * middlePart;
                                                }
                                                else
                                                {
                                                    middlePart = 0f;
                                                }
                                            }
                                            lowerPart = height - middlePart - upperPart;
                                            openingArea += width * lowerPart;
                                        }
                                        if (roomWallHoleDto.isGaiaDefault == false)
                                        {
                                            if ((ProductsListContainsIsHave(roomProducts, roomWallHoleDto.doorProductID,null,false)))
                                            {
                                                int openingId = 0;
                                                if (int.TryParse(roomWallHoleDto.doorProductID, out openingId))
                                                {
                                                    ProductDtos openingProduct = new ProductDtos
                                                    {
                                                        RoomGUID = room.gUID,
                                                        productID = openingId,
                                                        price = 0.0,
                                                        count = 1,
                                                        productPriceID = "0",
                                                        amount = 0.0,
                                                        isWucai = 0
                                                    };
                                                    if ((productInfos.ContainsKey(openingProduct.productID)))
                                                    {
                                                        Products info = productInfos[openingProduct.productID];
                                                        openingProduct.price = info.DefaultFinallyPrice;
                                                        openingProduct.productPriceID = (info.DefaultPriceID.ToString() ?? "");
                                                        openingProduct.amount = info.DefaultFinallyPrice;
                                                    }
                                                    roomProducts.Add(openingProduct);
                                                }
                                            }
                                            else
                                            {
                                                ProductDtos existing = GetProductsData(roomProducts, roomWallHoleDto.doorProductID, false);
                                                if (existing != null)
                                                {
                                                    existing.count++;
                                                    existing.amount += existing.price;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Band areas are clamped at 0 when openings exceed them, but wallArea is
                        // not, so openings larger than the face leave a negative paint area. The
                        // final recount skips non-positive areas.
                        wallArea -= openingArea;
                        upperArea -= upperOpeningArea;
                        if (upperArea < 0)
                            upperArea = 0;
                        middleArea -= middleOpeningArea;
                        if (middleArea < 0)
                            middleArea = 0;
                        //墙漆
                        if (onSideA)
                        {
                            // Face A paint is billed under WallmeshATextureID, and only when this
                            // room owns face A.
                            if (!string.IsNullOrEmpty(roomWall.WallmeshATextureID) && roomWall.WallmeshATextureID != "0")
                            {
                                int texId = 0;
                                // A non-numeric id is skipped here even though it passed the empty
                                // and "0" test.
                                if (int.TryParse(roomWall.WallmeshATextureID, out texId))
                                {
                                    // Face paint entry. Later faces with the same paint add their
                                    // net area to it, so one entry carries the total paint area of
                                    // the room.
                                    if (ProductsListContainsIsHave(roomProducts, roomWall.WallmeshATextureID, null, false))
                                    {
                                        ProductDtos paint = new ProductDtos
                                        {
                                            RoomGUID = room.gUID,
                                            productID = texId,
                                            wallpaintRGB = "",
                                            area = wallArea
                                        };
                                        if ((productInfos != null) && (productInfos.ContainsKey(texId)))
                                        {
                                            Products info = productInfos[texId];
                                            paint.price = info.DefaultFinallyPrice;
                                            paint.productPriceID = (info.DefaultPriceID.ToString() ?? "");
                                            paint.IfShowPrice = info.CanSell;
                                            paint.imagepath = info.SmallImageURL;
                                            paint.name = info.Name;
                                            paint.amount = info.DefaultFinallyPrice;
                                            // AreaSizeSquareMeters is what lets the final loop
                                            // turn the summed paint area into a piece count.
                                            paint.AreaSizeSquareMeters = info.AreaSizeSquareMeters;
                                        }
                                        paint.isWucai = 1;
                                        paint.count = 1;
                                        roomProducts.Add(paint);
                                    }
                                    else
                                    {
                                        ProductDtos existing = GetProductsData(roomProducts, roomWall.WallmeshATextureID, false);
                                        if (existing != null)
                                        {
                                            // Net areas from every owned face with this paint add
                                            // up here. A negative net area from one face lowers
                                            // the room's total.
                                            existing.area += wallArea;
                                        }
                                    }
                                }
                            }
                            //墙腰线计算
                            if (roomWall.YaoXianList != null && roomWall.YaoXianList.Count > 0)
                            {
                                foreach (YaoXianDto yaoXian in roomWall.YaoXianList)
                                {
                                    // This repeats the filter used when choosing lowestMargin and
                                    // abovenum, so guanidzuigao and guanidcigao always name lines
                                    // that this loop reaches.
                                    if ((yaoXian != null) && (yaoXian.DeleteStatus != 1) && (!yaoXian.WallMeshName.ToLower().Contains("b")))
                                    {
                                        int yaoXianTexId = 0;
                                        // A line without a waist-line texture is skipped on this
                                        // path.
                                        if (yaoXian.YaoXianTex != null && int.TryParse(yaoXian.YaoXianTex.ProductID, out yaoXianTexId))
                                        {
                                            // The waist-line entry itself is listed once per room
                                            // with count 1 and area 0, whatever the line's length;
                                            // further lines with the same texture add nothing.
                                            if ((ProductsListContainsIsHave(roomProducts, yaoXian.YaoXianTex.ProductID, null, false)))
                                            {
                                                ProductDtos yaoXianProduct = new ProductDtos
                                                {
                                                    RoomGUID = room.gUID,
                                                    productID = yaoXianTexId,
                                                    wallpaintRGB = "",
                                                    area = 0.0
                                                };
                                                if ((productInfos.ContainsKey(yaoXianTexId)))
                                                {
                                                    Products info = productInfos[yaoXianTexId];
                                                    yaoXianProduct.price = info.DefaultFinallyPrice;
                                                    yaoXianProduct.productPriceID = (info.DefaultPriceID.ToString() ?? "");
                                                    yaoXianProduct.IfShowPrice = info.CanSell;
                                                    yaoXianProduct.imagepath = info.SmallImageURL;
                                                    yaoXianProduct.name = info.Name;
                                                    yaoXianProduct.amount = info.DefaultFinallyPrice;
                                                }
                                                yaoXianProduct.isWucai = 1;
                                                yaoXianProduct.count = 1;
                                                roomProducts.Add(yaoXianProduct);
                                            }
                                            int wallTexId = 0;
                                            // The WallTex entry needs product info, and it is
                                            // reached only when the line also has a parseable
                                            // YaoXianTex, because this block is nested inside that
                                            // test.
                                            if (((yaoXian.WallTex != null) && (!string.IsNullOrEmpty(yaoXian.WallTex.ProductID)) && (int.TryParse(yaoXian.WallTex.ProductID, out wallTexId)) && (int.Parse(yaoXian.WallTex.ProductID) != 0) && (productInfos.ContainsKey(int.Parse(yaoXian.WallTex.ProductID)))))
                                            {
                                                if ((ProductsListContainsIsHave(roomProducts, yaoXian.WallTex.ProductID, null, false)))
                                                {
                                                    ProductDtos wallTexProduct = new ProductDtos
                                                    {
                                                        RoomGUID = room.gUID,
                                                        productID = wallTexId,
                                                        wallpaintRGB = "",
                                                        area = 0.0
                                                    };
                                                    // The wall texture of the lowest line is billed the
                                                    // middle band and the second line's texture the
                                                    // upper band. Any other line's texture gets area 0
                                                    // and is never recounted by area.
                                                    if (yaoXian.GUID == guanidzuigao)
                                                    {
                                                        // With the earlier numbers, the lowest line's wall
                                                        // texture gets middleArea: 1200000 minus the middle
                                                        // parts of the wall's openings.
                                                        wallTexProduct.area = middleArea;
                                                    }
                                                    else if (yaoXian.GUID == guanidcigao)
                                                    {
                                                        wallTexProduct.area = upperArea;
                                                    }
                                                    if ((productInfos.ContainsKey(wallTexId)))
                                                    {
                                                        Products info = productInfos[wallTexId];
                                                        wallTexProduct.price = info.DefaultFinallyPrice;
                                                        wallTexProduct.productPriceID = (info.DefaultPriceID.ToString() ?? "");
                                                        wallTexProduct.IfShowPrice = info.CanSell;
                                                        wallTexProduct.imagepath = info.SmallImageURL;
                                                        wallTexProduct.name = info.Name;
                                                        wallTexProduct.amount = info.DefaultFinallyPrice;
                                                        wallTexProduct.AreaSizeSquareMeters = info.AreaSizeSquareMeters;
                                                    }
                                                    wallTexProduct.isWucai = 1;
                                                    wallTexProduct.count = 1;
                                                    roomProducts.Add(wallTexProduct);
                                                }
                                                else
                                                {
                                                    ProductDtos existing = GetProductsData(roomProducts, yaoXian.WallTex.ProductID, false);
                                                    // A third or later line merges nothing, so its
                                                    // wall-texture area is not added when another line
                                                    // already created the entry.
                                                    if ((yaoXian.GUID == guanidzuigao && existing != null))
                                                    {
                                                        existing.area += middleArea;
                                                    }
                                                    else if ((yaoXian.GUID == guanidcigao && existing != null))
                                                    {
                                                        existing.area += upperArea;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // Face skirting and top moulding are listed with count 1 per room.
                            // Further walls with the same id neither add to the count nor add
                            // length.
                            int tiJiaoXianId = 0;
                            // The test is by product id against the whole room list, so a column
                            // moulding with the same id listed earlier in the room also prevents a
                            // second entry here.
                            if ((!string.IsNullOrEmpty(roomWall.WallMeshATiJiaoXianID)))
                            {
                                if (int.TryParse(roomWall.WallMeshATiJiaoXianID, out tiJiaoXianId) && int.Parse(roomWall.WallMeshATiJiaoXianID) != 0)
                                {
                                    if (ProductsListContainsIsHave(roomProducts, roomWall.WallMeshATiJiaoXianID, null, false))
                                    {
                                        ProductDtos tiJiaoXian = new ProductDtos
                                        {
                                            RoomGUID = room.gUID,
                                            productID = tiJiaoXianId,
                                            wallpaintRGB = "",
                                            area = 0.0
                                        };
                                        if ((productInfos.ContainsKey(tiJiaoXianId)))
                                        {
                                            Products info = productInfos[tiJiaoXianId];
                                            tiJiaoXian.price = info.DefaultFinallyPrice;
                                            tiJiaoXian.productPriceID = (info.DefaultPriceID.ToString() ?? "");
                                            tiJiaoXian.IfShowPrice = info.CanSell;
                                            tiJiaoXian.imagepath = info.SmallImageURL;
                                            tiJiaoXian.name = info.Name;
                                            tiJiaoXian.amount = info.DefaultFinallyPrice;
                                        }
                                        tiJiaoXian.isWucai = 1;
                                        tiJiaoXian.count = 1;
                                        roomProducts.Add(tiJiaoXian);
                                    }
                                }
                            }
                            //顶线计算
                            int dingXianId = 0;
                            if ((!string.IsNullOrEmpty(roomWall.WallMeshADingXianID)) && (int.TryParse(roomWall.WallMeshADingXianID, out dingXianId)) && (int.Parse(roomWall.WallMeshADingXianID) != 0))
                            {
                                if ((ProductsListContainsIsHave(roomProducts, roomWall.WallMeshADingXianID, null, false)))
                                {
                                    ProductDtos dingXian = new ProductDtos
                                    {
                                        RoomGUID = room.gUID,
                                        productID = dingXianId,
                                        wallpaintRGB = "",
                                        area = 0.0
                                    };
                                    if ((productInfos.ContainsKey(dingXianId)))
                                    {
                                        Products info = productInfos[dingXianId];
                                        dingXian.price = info.DefaultFinallyPrice;
                                        dingXian.productPriceID = (info.DefaultPriceID.ToString() ?? "");
                                        dingXian.IfShowPrice = info.CanSell;
                                        dingXian.imagepath = info.SmallImageURL;
                                        dingXian.name = info.Name;
                                        dingXian.amount = info.DefaultFinallyPrice;
                                    }
                                    dingXian.isWucai = 1;
                                    dingXian.count = 1;
                                    roomProducts.Add(dingXian);
                                }
                            }
                        }
                        // When a room owns both faces, this block runs too. It adds the same
                        // wallArea again for face B, and its waist lines use the band heights
                        // taken from face A.
                        if (onSideB)
                        {
                            if ((!string.IsNullOrEmpty(roomWall.WallmeshBTextureID)) && (roomWall.WallmeshBTextureID != "0"))
                            {
                                int texId = 0;
                                if (int.TryParse(roomWall.WallmeshBTextureID, out texId))
                                {
                                    if ((ProductsListContainsIsHave(roomProducts, roomWall.WallmeshBTextureID, null, false)))
                                    {
                                        ProductDtos paint = new ProductDtos
                                        {
                                            RoomGUID = room.gUID,
                                            productID = texId,
                                            wallpaintRGB = "",
                                            area = wallArea
                                        };
                                        if ((productInfos.ContainsKey(texId)))
                                        {
                                            Products info = productInfos[texId];
                                            paint.price = info.DefaultFinallyPrice;
                                            paint.productPriceID = (info.DefaultPriceID.ToString() ?? "");
                                            paint.IfShowPrice = info.CanSell;
                                            paint.imagepath = info.SmallImageURL;
                                            paint.name = info.Name;
                                            paint.amount = info.DefaultFinallyPrice;
                                            paint.AreaSizeSquareMeters = info.AreaSizeSquareMeters;
                                        }
                                        paint.isWucai = 1;
                                        paint.count = 1;
                                        roomProducts.Add(paint);
                                    }
                                    else
                                    {
                                        ProductDtos existing = GetProductsData(roomProducts, roomWall.WallmeshBTextureID, false);
                                        if (existing != null)
                                        {
                                            existing.area += wallArea;
                                        }
                                    }
                                }
                            }
                            if (roomWall.YaoXianList != null && roomWall.YaoXianList.Count > 0)
                            {
                                foreach (YaoXianDto yaoXian in roomWall.YaoXianList)
                                {
                                    // When the room owns both faces, guanidzuigao and guanidcigao
                                    // were chosen among lines without a "b". A line named "b" then
                                    // matches neither, and its wall texture gets area 0.
                                    if ((yaoXian != null) && (yaoXian.DeleteStatus != 1) && (!yaoXian.WallMeshName.ToLower().Contains("a")))
                                    {
                                        int yaoXianTexId = 0;
                                        if (yaoXian.YaoXianTex != null && int.TryParse(yaoXian.YaoXianTex.ProductID, out yaoXianTexId))
                                        {
                                            if (ProductsListContainsIsHave(roomProducts, yaoXian.YaoXianTex.ProductID, null, false))
                                            {
                                                // count and isWucai are set in the initializer here;
                                                // the result matches the face A entries.
                                                ProductDtos yaoXianProduct = new ProductDtos
                                                {
                                                    RoomGUID = room.gUID,
                                                    productID = yaoXianTexId,
                                                    wallpaintRGB = "",
                                                    area = 0.0,
                                                    isWucai = 1,
                                                    count = 1
                                                };
                                                if ((productInfos.ContainsKey(yaoXianTexId)))
                                                {
                                                    Products info = productInfos[yaoXianTexId];
                                                    yaoXianProduct.price = info.DefaultFinallyPrice;
                                                    yaoXianProduct.productPriceID = (info.DefaultPriceID.ToString() ?? "");
                                                    yaoXianProduct.IfShowPrice = info.CanSell;
                                                    yaoXianProduct.imagepath = info.SmallImageURL;
                                                    yaoXianProduct.name = info.Name;
                                                    yaoXianProduct.amount = info.DefaultFinallyPrice;
                                                }
                                                roomProducts.Add(yaoXianProduct);
                                            }
                                            int wallTexId = 0;
                                            // On side B, WallTex is checked for null as on side A.
                                            if ((yaoXian.WallTex != null && yaoXian.WallTex.ProductID != null && yaoXian.WallTex.ProductID.Length > 0) && (int.TryParse(yaoXian.WallTex.ProductID, out wallTexId)) && (int.Parse(yaoXian.WallTex.ProductID) != 0) && (productInfos.ContainsKey(int.Parse(yaoXian.WallTex.ProductID))))
                                            {
                                                if ((ProductsListContainsIsHave(roomProducts, yaoXian.WallTex.ProductID, null, false)))
                                                {
                                                    ProductDtos wallTexProduct = new ProductDtos
                                                    {
                                                        RoomGUID = room.gUID,
                                                        productID = wallTexId,
                                                        wallpaintRGB = "",
                                                        area = 0.0
                                                    };
                                                    if (yaoXian.GUID == guanidzuigao)
                                                    {
                                                        wallTexProduct.area = middleArea;
                                                    }
                                                    else if (yaoXian.GUID == guanidcigao)
                                                    {
                                                        wallTexProduct.area = upperArea;
                                                    }
                                                    wallTexProduct.isWucai = 1;
                                                    wallTexProduct.count = 1;
                                                    if ((productInfos.ContainsKey(wallTexId)))
                                                    {
                                                        Products info = productInfos[wallTexId];
                                                        wallTexProduct.price = info.DefaultFinallyPrice;
                                                        wallTexProduct.productPriceID = (info.DefaultPriceID.ToString() ?? "");
                                                        wallTexProduct.IfShowPrice = info.CanSell;
                                                        wallTexProduct.imagepath = info.SmallImageURL;
                                                        wallTexProduct.name = info.Name;
                                                        wallTexProduct.amount = info.DefaultFinallyPrice;
                                                        wallTexProduct.AreaSizeSquareMeters = info.AreaSizeSquareMeters;
                                                    }
                                                    roomProducts.Add(wallTexProduct);
                                                }
                                                else
                                                {
                                                    ProductDtos existing = GetProductsData(roomProducts, yaoXian.WallTex.ProductID, false);
                                                    if ((yaoXian.GUID == guanidzuigao && existing != null))
                                                    {
                                                        existing.area += middleArea;
                                                    }
                                                    else if ((yaoXian.GUID == guanidcigao && existing != null))
                                                    {
                                                        existing.area += upperArea;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            int tiJiaoXianId = 0;
                            // All four conditions share one test: non-empty, numeric, non-zero,
                            // and not yet listed in this room.
                            if ((!string.IsNullOrEmpty(roomWall.WallMeshBTiJiaoXianID)) && (int.TryParse(roomWall.WallMeshBTiJiaoXianID, out tiJiaoXianId)) && (int.Parse(roomWall.WallMeshBTiJiaoXianID) != 0) && (ProductsListContainsIsHave(roomProducts, roomWall.WallMeshBTiJiaoXianID, null, false)))
                            {
                                ProductDtos tiJiaoXian = new ProductDtos
                                {
                                    RoomGUID = room.gUID,
                                    productID = tiJiaoXianId,
                                    wallpaintRGB = "",
                                    area = 0.0,
                                    isWucai = 1,
                                    count = 1
                                };
                                if ((productInfos.ContainsKey(tiJiaoXianId)))
                                {
                                    Products info = productInfos[tiJiaoXianId];
                                    tiJiaoXian.price = info.DefaultFinallyPrice;
                                    tiJiaoXian.productPriceID = (info.DefaultPriceID.ToString() ?? "");
                                    tiJiaoXian.IfShowPrice = info.CanSell;
                                    tiJiaoXian.imagepath = info.SmallImageURL;
                                    tiJiaoXian.name = info.Name;
                                    tiJiaoXian.amount = info.DefaultFinallyPrice;
                                }
                                roomProducts.Add(tiJiaoXian);
                            }
                            int dingXianId = 0;
                            if ((!string.IsNullOrEmpty(roomWall.WallMeshBDingXianID)) && (int.TryParse(roomWall.WallMeshBDingXianID, out dingXianId)) && (int.Parse(roomWall.WallMeshBDingXianID) != 0) && (ProductsListContainsIsHave(roomProducts, roomWall.WallMeshBDingXianID, null, false)))
                            {
                                ProductDtos dingXian = new ProductDtos
                                {
                                    RoomGUID = room.gUID,
                                    productID = dingXianId,
                                    wallpaintRGB = "",
                                    area = 0.0,
                                    isWucai = 1,
                                    count = 1
                                };
                                if ((productInfos.ContainsKey(dingXianId)))
                                {
                                    Products info = productInfos[dingXianId];
                                    dingXian.price = info.DefaultFinallyPrice;
                                    dingXian.productPriceID = (info.DefaultPriceID.ToString() ?? "");
                                    dingXian.IfShowPrice = info.CanSell;
                                    dingXian.imagepath = info.SmallImageURL;
                                    dingXian.name = info.Name;
                                    dingXian.amount = info.DefaultFinallyPrice;
                                }
                                roomProducts.Add(dingXian);
                            }
                        }
                        // Marks this wall as handled, as '_' plus the GUID. The check above is a
                        // substring match on this string.
                        alreadydetectionwall += "_" + roomWall.gUID;
                    }
                }
                // Room-level sub-textures are matched by roomGUID, while the item loop above
                // matched by roomProductGUID. This loop bills but adds no ids to roomProductIds.
                foreach (RoomProductSubTexture roomSubTexture in ShareMethods.currentProgramData.roomProSubTexs)
                {
                    // Room-level sub-textures skip names containing "_xnt" and must belong to this
                    // room. Repeats raise the count and the amount by one unit price.
                    if (roomSubTexture != null && roomSubTexture.DeleteStatus != 1 && !roomSubTexture.subName.ToLower().Contains("_xnt") && roomSubTexture.roomGUID == room.gUID)
                    {
                        if ((ProductsListContainsIsHave(roomProducts, roomSubTexture.productID, null, false)))
                        {
                            int subTextureId = 0;
                            if ((int.TryParse(roomSubTexture.productID, out subTextureId)))
                            {
                                ProductDtos subTextureProduct = new ProductDtos
                                {
                                    RoomGUID = room.gUID,
                                    productID = subTextureId,
                                    price = 0.0,
                                    count = 1,
                                    productPriceID = "0",
                                    amount = 0.0
                                };
                                // Sub-texture entries get no AreaSizeSquareMeters and no area, so
                                // they are counted per piece. Their name and image come from the
                                // refresh loop.
                                if ((productInfos.ContainsKey(subTextureProduct.productID)))
                                {
                                    Products info = productInfos[subTextureProduct.productID];
                                    subTextureProduct.price = info.DefaultFinallyPrice;
                                    subTextureProduct.productPriceID = (info.DefaultPriceID.ToString() ?? "");
                                    subTextureProduct.amount = info.DefaultFinallyPrice;
                                }
                                roomProducts.Add(subTextureProduct);
                            }
                        }
                        else
                        {
                            ProductDtos existing = GetProductsData(roomProducts, roomSubTexture.productID, false);
                            if (existing != null)
                            {
                                existing.count++;
                                existing.amount += existing.price;
                            }
                        }
                    }
                }
                // Skirting-strip textures and their floor textures are counted per item, not by
                // area, since no area is set for them.
                if ((room.BoDaXianList != null && room.BoDaXianList.Count > 0))
                {
                    foreach (BoDaXianDto boDaXian in room.BoDaXianList)
                    {
                        if ((boDaXian != null && boDaXian.DeleteStatus != 1))
                        {
                            // The strip texture and its floor texture are billed independently, so
                            // either can exist without the other.
                            if ((boDaXian.BoDaXianTex != null) && !string.IsNullOrEmpty(boDaXian.BoDaXianTex.ProductID))
                            {
                                addProductId(roomProductIds, boDaXian.BoDaXianTex.ProductID);
                                if ((ProductsListContainsIsHave(roomProducts, boDaXian.BoDaXianTex.ProductID, null, false)))
                                {
                                    int boDaXianId = 0;
                                    if ((int.TryParse(boDaXian.BoDaXianTex.ProductID, out boDaXianId)))
                                    {
                                        ProductDtos boDaXianProduct = new ProductDtos
                                        {
                                            RoomGUID = room.gUID,
                                            productID = boDaXianId,
                                            price = 0.0,
                                            count = 1,
                                            productPriceID = "0",
                                            amount = 0.0
                                        };
                                        if ((productInfos.ContainsKey(boDaXianProduct.productID)))
                                        {
                                            Products info = productInfos[boDaXianProduct.productID];
                                            boDaXianProduct.price = info.DefaultFinallyPrice;
                                            boDaXianProduct.productPriceID = (info.DefaultPriceID.ToString() ?? "");
                                            boDaXianProduct.amount = info.DefaultFinallyPrice;
                                        }
                                        roomProducts.Add(boDaXianProduct);
                                    }
                                }
                                else
                                {
                                    ProductDtos existing = GetProductsData(roomProducts, boDaXian.BoDaXianTex.ProductID, false);
                                    if (existing != null)
                                    {
                                        existing.count++;
                                        existing.amount += existing.price;
                                    }
                                }
                            }
                            if ((boDaXian.FloorTex != null) && !string.IsNullOrEmpty(boDaXian.FloorTex.ProductID))
                            {
                                addProductId(roomProductIds, boDaXian.FloorTex.ProductID);
                                if ((ProductsListContainsIsHave(roomProducts, boDaXian.FloorTex.ProductID, null, false)))
                                {
                                    int floorTexId = 0;
                                    if ((int.TryParse(boDaXian.FloorTex.ProductID, out floorTexId)))
                                    {
                                        ProductDtos floorTexProduct = new ProductDtos
                                        {
                                            RoomGUID = room.gUID,
                                            productID = floorTexId,
                                            price = 0.0,
                                            count = 1,
                                            productPriceID = "0",
                                            amount = 0.0
                                        };
                                        if ((productInfos.ContainsKey(floorTexProduct.productID)))
                                        {
                                            Products info = productInfos[floorTexProduct.productID];
                                            floorTexProduct.price = info.DefaultFinallyPrice;
                                            floorTexProduct.productPriceID = (info.DefaultPriceID.ToString() ?? "");
                                            floorTexProduct.amount = info.DefaultFinallyPrice;
                                        }
                                        roomProducts.Add(floorTexProduct);
                                    }
                                }
                                else
                                {
                                    ProductDtos existing = GetProductsData(roomProducts, boDaXian.FloorTex.ProductID, false);
                                    if (existing != null)
                                    {
                                        existing.count++;
                                        existing.amount += existing.price;
                                    }
                                }
                            }
                        }
                    }
                }
                // The floor is billed once per room under floorTextureID, with the room polygon's
                // area as its area.
                if ((!string.IsNullOrEmpty(room.floorTextureID) && (room.floorTextureID != "0")))
                {
                    // The id added to roomProductIds comes from FloorTex.ProductID, while the
                    // billed entry uses floorTextureID. FloorTex is dereferenced without a null
                    // check.
                    addProductId(roomProductIds, room.FloorTex.ProductID);
                    if ((ProductsListContainsIsHave(roomProducts, room.floorTextureID, null, false)))
                    {
                        int floorTextureId = 0;
                        if ((int.TryParse(room.floorTextureID, out floorTextureId)))
                        {
                            // Unlike wall lengths, the polygon area is not multiplied by
                            // returnProgramData.Scale. It is divided by exceptNum twice, once for
                            // each dimension of the area.
                            ProductDtos floorTexture = new ProductDtos
                            {
                                RoomGUID = room.gUID,
                                productID = floorTextureId,
                                wallpaintRGB = "",
                                area = DrawRoomScript.drawRoomScript.shareMathD.PolygonAreas(roomPolygon.ToArray()) / ShareMethods.exceptNum / ShareMethods.exceptNum
                            };
                            // Floor and ceiling entries do not copy AreaSizeSquareMeters, so the
                            // final recount leaves their count at 1.
                            if ((productInfos.ContainsKey(floorTexture.productID)))
                            {
                                Products info = productInfos[floorTexture.productID];
                                floorTexture.IfShowPrice = info.CanSell;
                                floorTexture.imagepath = info.SmallImageURL;
                                floorTexture.name = info.Name;
                                floorTexture.price = info.DefaultFinallyPrice;
                                floorTexture.productPriceID = (info.DefaultPriceID.ToString() ?? "");
                                floorTexture.amount = info.DefaultFinallyPrice;
                            }
                            floorTexture.isWucai = 1;
                            floorTexture.count = 1;
                            roomProducts.Add(floorTexture);
                        }
                    }
                    else
                    {
                        // Each room has one floor texture, so this branch runs only when an
                        // earlier entry of the room, such as a tile or a skirting-strip floor
                        // texture, already holds the same id. The floor area is then added to that
                        // entry.
                        ProductDtos existing = GetProductsData(roomProducts, room.floorTextureID, false);
                        if (existing != null)
                        {
                            existing.area += DrawRoomScript.drawRoomScript.shareMathD.PolygonAreas(roomPolygon.ToArray()) / ShareMethods.exceptNum / ShareMethods.exceptNum;
                        }
                    }
                }
                // The ceiling uses the same polygon, so its area equals the floor's.
                if ((!string.IsNullOrEmpty(room.ceilingTextureID) && (room.ceilingTextureID != "0")))
                {
                    addProductId(roomProductIds, room.CeilingTex.ProductID);
                    if ((ProductsListContainsIsHave(roomProducts, room.ceilingTextureID, null, false)))
                    {
                        int ceilingTextureId = 0;
                        if ((int.TryParse(room.ceilingTextureID, out ceilingTextureId)))
                        {
                            ProductDtos ceilingTexture = new ProductDtos
                            {
                                RoomGUID = room.gUID,
                                productID = ceilingTextureId,
                                wallpaintRGB = "",
                                area = DrawRoomScript.drawRoomScript.shareMathD.PolygonAreas(roomPolygon.ToArray()) / ShareMethods.exceptNum / ShareMethods.exceptNum
                            };
                            if ((productInfos.ContainsKey(ceilingTexture.productID)))
                            {
                                Products info = productInfos[ceilingTexture.productID];
                                ceilingTexture.IfShowPrice = info.CanSell;
                                ceilingTexture.imagepath = info.SmallImageURL;
                                ceilingTexture.name = info.Name;
                                ceilingTexture.price = info.DefaultFinallyPrice;
                                ceilingTexture.productPriceID = (info.DefaultPriceID.ToString() ?? "");
                                ceilingTexture.amount = info.DefaultFinallyPrice;
                            }
                            ceilingTexture.isWucai = 1;
                            ceilingTexture.count = 1;
                            roomProducts.Add(ceilingTexture);
                        }
                    }
                    else
                    {
                        // If floor and ceiling share an id, the floor entry already exists, and
                        // the ceiling area is added to it, giving one entry with twice the polygon
                        // area.
                        ProductDtos existing = GetProductsData(roomProducts, room.ceilingTextureID, false);
                        if (existing != null)
                        {
                            existing.area += DrawRoomScript.drawRoomScript.shareMathD.PolygonAreas(roomPolygon.ToArray()) / ShareMethods.exceptNum / ShareMethods.exceptNum;
                        }
                    }
                }
                // Both finishing loops must run after every entry of the room is merged, because
                // the recount depends on the summed areas.
                if ((roomProducts.Count > 0))
                {
                    foreach (ProductDtos product in roomProducts)
                    {
                        // Any entry with a positive area and a known coverage per piece is
                        // recounted as ceil(area in m² / coverage). For example, a net area of
                        // 10480000 is 10.48 m²; with 5 m² per unit that gives ceil(2.096) = 3.
                        // Entries without coverage keep their item count.
                        if ((product.AreaSizeSquareMeters > 0.0 && product.area > 0.0))
                        {
                            // Only count is replaced here. amount is not recomputed from the new
                            // count.
                            product.count = (int)Mathf.Ceil((float)(product.area / 1000000.0 / product.AreaSizeSquareMeters));
                        }
                    }
                    // Name, image, sale flag and crossed price are refreshed from productInfos for
                    // every entry. Entries with no product info are marked as not showing a price.
                    foreach (ProductDtos product in roomProducts)
                    {
                        // Main-product and opening entries first get their name, image and sale
                        // flag here. CrossedPrice is set only here, for every entry that has
                        // product info.
                        if ((productInfos.ContainsKey(product.productID)))
                        {
                            Products info = productInfos[product.productID];
                            product.IfShowPrice = info.CanSell;
                            product.imagepath = info.SmallImageURL;
                            product.name = info.Name;
                            product.CrossedPrice = info.DefaultCrossedPrice;
                        }
                        else
                        {
                            // Price and amount are left as they are; only the flag changes.
                            product.IfShowPrice = false;
                        }
                    }
                }
                if ((roomProducts.Count > 0))
                {
                    // allPros is only appended to, never cleared, so a caller that reuses the list
                    // across runs gets the entries of each run.
                    allPros.AddRange(roomProducts);
                }
                // room.Products is always overwritten. An empty string means no product ids for
                // this room, so earlier contents do not carry over.
                if ((roomProductIds.Count > 0))
                {
                    // Ids are joined with commas and no spaces, in the order they were first
                    // added.
                    room.Products = String.Join(",", roomProductIds.ToArray());
                }
                else
                {
                    room.Products = "";
                }
            }
        }
        // Yielding an ordinary value makes Unity resume the coroutine on the next frame. All
        // results are already written before this point, so they are complete as soon as the
        // coroutine ends.
        yield return 0;
    }
}
