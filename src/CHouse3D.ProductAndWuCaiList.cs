using System;
using System.Collections.Generic;
using UnityEngine;

public partial class CHouse3D : MonoBehaviour
{
    /// <summary>
    /// 根据房勾画的户勾画后续产品和无装
    /// </summary>
    /// <param name="_room"></param>
    public void GetProductAndWuCaiList(RoomDto _room, out List<ProductDtos> pros)
    {
        // pros is assigned a fresh empty list before anything else, so the out parameter is never
        // left unassigned and a null room returns an empty list rather than null; nothing from an
        // earlier call is carried over.
        pros = new List<ProductDtos>();
        // All work sits inside this check, so a null room skips every lookup and log line and the
        // caller simply gets the empty list.
        if (_room != null)
        {
            // alreadydetectionwall must be emptied here, before the second wall pass, because that
            // pass skips the openings of any wall whose GUID already appears in this string;
            // without the reset, walls seen in a previous call would have no doors, windows or
            // holes deducted or billed.
            alreadydetectionwall = "";
            // The diagnosis log calls mark the end of each stage, so a slow or failing stage can
            // be located from the log by the last message written.
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetProductAndWuCaiList begin");
            List<string> priceids = new List<string>();//获取所有价格ID
            foreach (string proGuid in _room.RoomProductDtoGUIDList)//首先是跟户勾画互动的产品
            {
                RoomProductDto rpd = ShareMethods.GetProductDataByGUID(proGuid);
                if (rpd != null && rpd.DeleteStatus != 1 && (rpd.productID != null))
                {
                    // Contains keeps each price ID once, so a room with five copies of the same
                    // item sends that price ID once in the joined list.
                    if (!priceids.Contains(rpd.productPriceID))
                    {
                        priceids.Add(rpd.productPriceID);
                    }
                }
            }

            Dictionary<int, float> priceDictionary = new Dictionary<int, float>();
            if (priceids != null && priceids.Count > 0)
            {
                // The price IDs are sent as one comma-separated string, for example "12,15,40",
                // and the result comes back through the out parameter, replacing the empty
                // dictionary created above.
                CSencesController.Instance.fnGetProductPricesByPriceIDs(string.Join(",", priceids.ToArray()), out priceDictionary);
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetProductAndWuCaiList fnGetProductPricesByPriceIDs end");

            // productDictionary holds full product data for the secondary materials attached to
            // placed products: the floor material of category 10130 items and the liangZhuTexProID
            // surface material. These are billed as surface materials (isWucai 1) by area in the
            // third walk.
            Dictionary<int, Products> productDictionary = new Dictionary<int, Products>();

            // Second walk gathers those secondary material IDs. An ID is taken only when it is
            // non-null, non-empty and not the string "0", and Contains keeps each ID once.
            List<string> proids = new List<string>();//获取所有ID
            foreach (string proGuid in _room.RoomProductDtoGUIDList)//首先是跟户勾画互动的产品
            {
                RoomProductDto rpd = ShareMethods.GetProductDataByGUID(proGuid);
                if (rpd != null && rpd.DeleteStatus != 1 && (rpd.productID != null))
                {
                    // Only items of category 10130 contribute their ProductFloor ID. ProductFloor
                    // is read without a null check, so an item of this category reaching this
                    // point must carry one.
                    if (rpd.categoryID == 10130)
                    {
                        if (rpd.ProductFloor.ProductID != null && (rpd.ProductFloor.ProductID.Length > 0) && (rpd.ProductFloor.ProductID != "0"))
                        {
                            if (!proids.Contains(rpd.ProductFloor.ProductID))//ProductFloor
                            {
                                proids.Add(rpd.ProductFloor.ProductID);
                            }
                        }
                    }
                    if (rpd.liangZhuTexProID != null && (rpd.liangZhuTexProID.Length > 0) && (rpd.liangZhuTexProID != "0"))
                    {
                        if (!proids.Contains(rpd.liangZhuTexProID))
                        {
                            proids.Add(rpd.liangZhuTexProID);
                        }
                    }
                }
            }

            // The batch fetch runs without a count check, so it is also called with an empty
            // string when no secondary materials were found; entries are only created later for
            // IDs present in the returned dictionary.
            CSencesController.Instance.GetProductInfoByProducts(string.Join(",", proids.ToArray()), out productDictionary);

            // Third walk builds the entries for the placed products themselves and for their
            // secondary materials, using the two dictionaries fetched above.
            foreach (string proGuid in _room.RoomProductDtoGUIDList)//首先是跟户勾画互动的产品
            {
                RoomProductDto rpd = ShareMethods.GetProductDataByGUID(proGuid);
                if (rpd != null && rpd.DeleteStatus != 1 && (rpd.productID != null))
                {
                    // The true branch of ProductsListContainsIsHave creates a new entry and the
                    // false branch updates the entry that GetProductsData finds for the same
                    // productID. Traced example: three copies of one product at price 100 give
                    // count 1 and amount 100 on the first, then count 2 and amount 200, then count
                    // 3 and amount 300.
                    if (ProductsListContainsIsHave(pros, rpd.productID, rpd.productPriceID, false))
                    {
                        ProductDtos pd = new ProductDtos();
                        pd.RoomGUID = _room.gUID;//产品所属的户的GUID
                        // productID must be a numeric string here, since int.Parse throws on
                        // anything else and the whole call would stop.
                        pd.productID = int.Parse(rpd.productID);
                        pd.price = rpd.price;
                        pd.count = 1;
                        pd.productPriceID = rpd.productPriceID;
                        pd.amount = rpd.price;
                        pd.isWucai = 0;
                        // When the batch returned a price for this product's price ID, that price
                        // replaces the one stored on the placed product and the amount is reset to
                        // match it, so a new entry always starts with amount equal to price.
                        // productPriceID must parse as an integer when it is not null.
                        if (rpd.productPriceID != null && priceDictionary.ContainsKey(int.Parse(rpd.productPriceID)))
                        {
                            pd.price = priceDictionary[int.Parse(rpd.productPriceID)];
                            pd.amount = pd.price;
                        }
                        pros.Add(pd);
                    }
                    else
                    {
                        // GetProductsData is called with the productID only; each further copy
                        // adds one to count and one price to amount, using the price already
                        // stored on the entry rather than this copy's price.
                        ProductDtos pd = GetProductsData(pros, rpd.productID, false);
                        pd.count = pd.count + 1;
                        pd.amount = pd.amount + pd.price;
                    }
                    // Secondary floor material of a category 10130 item: it is billed by the
                    // item's own footprint area, not per piece.
                    if (rpd.categoryID == 10130)
                    {
                        if (rpd.ProductFloor.ProductID != null && (rpd.ProductFloor.ProductID.Length > 0) && (rpd.ProductFloor.ProductID != "0"))
                        {
                            // realSize is expected as three parts joined by underscores. Only
                            // parts 0 and 2 are multiplied for the footprint; the middle part is
                            // skipped. Example: "600_20_800" gives sarea 600 × 800 = 480000.
                            // Anything that is not three parts, or does not parse, leaves sarea at
                            // 0.
                            string[] sizes = rpd.realSize.Split('_');
                            float wid = 0;
                            float hei = 0;
                            float sarea = 0;//实物自身占地面积
                            if (sizes.Length == 3 && float.TryParse(sizes[0], out wid)
                                && float.TryParse(sizes[2], out hei))//长宽高
                            {
                                sarea = wid*hei;
                            }
                            if (ProductsListContainsIsHave(pros, rpd.ProductFloor.ProductID, null, false))
                            {
                                int idd = 0;
                                if(int.TryParse(rpd.ProductFloor.ProductID,out idd) && productDictionary.ContainsKey(idd))
                                {
                                    Products p = productDictionary[idd];
                                    ProductDtos pd = new ProductDtos();
                                    pd.RoomGUID = _room.gUID;//产品所属的户的GUID
                                    pd.productID = int.Parse(rpd.ProductFloor.ProductID);
                                    pd.wallpaintRGB = "";
                                    pd.area = 0;
                                    pd.area = sarea;
                                    pd.price = p.DefaultFinallyPrice;
                                    pd.productPriceID = p.DefaultPriceID + "";
                                    pd.IfShowPrice = p.CanSell;
                                    pd.imagepath = p.SmallImageURL;
                                    pd.name = p.Name;
                                    pd.isWucai = 1;
                                    pd.count = 1;// count查询数据库
                                    pd.amount = p.DefaultFinallyPrice;
                                    pd.AreaSizeSquareMeters = p.AreaSizeSquareMeters;//赋值面积单位
                                    pros.Add(pd);
                                }
                                
                            }
                            else
                            {
                                // For a material already in the list only area grows; count and
                                // amount are left as they are here, so the piece count for
                                // area-billed materials comes from the final pass.
                                GetProductsData(pros, rpd.ProductFloor.ProductID, false).area += sarea;
                            }
                        }
                    }
                    // The liangZhuTexProID material is billed by the full outer surface of the
                    // item, so all three size parts are used.
                    if (rpd.liangZhuTexProID != null && (rpd.liangZhuTexProID.Length > 0) && (rpd.liangZhuTexProID != "0"))
                    {
                        string[] sizes = rpd.realSize.Split('_');
                        float wid = 0;
                        float hei = 0;
                        float high = 0;
                        float sarea = 0;//实物自身占地面积

                        // Example: realSize "400_300_2800" gives 2 × (400 × 300 + 400 × 2800 + 300
                        // × 2800) = 2 × (120000 + 1120000 + 840000) = 4160000. If any part fails
                        // to parse or there are not exactly three parts, sarea stays 0 and only an
                        // entry with zero area is added or nothing is added to an existing one.
                        if (sizes.Length == 3 && float.TryParse(sizes[0], out wid) && float.TryParse(sizes[1], out hei) && float.TryParse(sizes[2], out high)) //长宽高
                        {
                            sarea = (wid * hei + wid * high + hei * high) * 2;
                        }
                        // As with the floor material, a new entry needs the ID to be present in
                        // productDictionary; a missing product means this item adds nothing.
                        if (ProductsListContainsIsHave(pros, rpd.liangZhuTexProID, null, false))
                        {
                            int idd = 0;
                            if (int.TryParse(rpd.liangZhuTexProID, out idd) && productDictionary.ContainsKey(idd))
                            {
                                Products p = productDictionary[idd];
                                ProductDtos pd = new ProductDtos();
                                pd.RoomGUID = _room.gUID;//产品所属的户的GUID
                                pd.productID = int.Parse(rpd.liangZhuTexProID);
                                pd.wallpaintRGB = "";
                                pd.area = 0;
                                pd.area = sarea;
                                pd.price = p.DefaultFinallyPrice;
                                pd.productPriceID = p.DefaultPriceID + "";
                                pd.IfShowPrice = p.CanSell;
                                pd.imagepath = p.SmallImageURL;
                                pd.name = p.Name;
                                pd.isWucai = 1;
                                pd.count = 1;// count查询数据库
                                pd.amount = p.DefaultFinallyPrice;
                                pd.AreaSizeSquareMeters = p.AreaSizeSquareMeters;//赋值面积单位
                                pros.Add(pd);
                            }

                        }
                        else
                        {
                            // Later items sharing the same surface material add their surface area
                            // to the one existing entry.
                            GetProductsData(pros, rpd.liangZhuTexProID, false).area += sarea;
                        }
                    }
                }
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetProductAndWuCaiList product end");

            List<string> txids = new List<string>();//获取所有ID
            foreach (string wallGuid in _room.WallGUIDList)//再获取户墙勾画互动的产品
            {
                RoomWallDto rwd = ShareMethods.GetWallDataByGUID(wallGuid);
                if (rwd != null && rwd.DeleteStatus != 1)
                {
                    // Doors, windows and holes all keep their product ID in a field named
                    // doorProductID. Openings flagged isGaiaDefault are not collected because the
                    // billing below skips them too.
                    if (rwd.WallDoorList != null && rwd.WallDoorList.Count > 0)//门
                    {
                        foreach (RoomWallDoorDto wallDto in rwd.WallDoorList)//户墙的门
                        {
                            if (wallDto != null && wallDto.DeleteStatus != 1 && !wallDto.isGaiaDefault)//也记录门
                            {
                                if (!txids.Contains(wallDto.doorProductID))
                                {
                                    txids.Add(wallDto.doorProductID);//纹理ID
                                }
                            }
                        }
                    }
                    if (rwd.WallWindowList != null && rwd.WallWindowList.Count > 0)//窗
                    {
                        foreach (RoomWallWindowDto wallDto in rwd.WallWindowList)//户墙的窗
                        {
                            if (wallDto != null && wallDto.DeleteStatus != 1 && !wallDto.isGaiaDefault)//也记录窗
                            {
                                if (!txids.Contains(wallDto.doorProductID))
                                {
                                    txids.Add(wallDto.doorProductID);//纹理ID
                                }
                            }
                        }
                    }
                    //warn:洞口记录
                    if (rwd.WallHoleList != null && rwd.WallHoleList.Count > 0)//洞口
                    {
                        foreach (RoomWallHoleDto wallDto in rwd.WallHoleList)//户墙的洞口
                        {
                            if (wallDto != null && wallDto.DeleteStatus != 1 && !wallDto.isGaiaDefault)//也记录洞口
                            {
                                if (!txids.Contains(wallDto.doorProductID))
                                {
                                    txids.Add(wallDto.doorProductID);//纹理ID
                                }
                            }
                        }
                    }
                    // Get2DWallMeshInRoom returns the room on each side of the wall. A side's IDs
                    // are collected only when that side's room is this room; a GUID of five
                    // characters or fewer never matches.
                    RoomDto roomA = null;
                    RoomDto roomB = null;
                    ShareMethods.Get2DWallMeshInRoom(rwd, out roomA, out roomB);
                    // Only the A-side texture, skirting, top-line and waist-line IDs are gathered
                    // in this block; a wall shared with another room contributes just the side
                    // facing this room.
                    if (roomA != null && roomA.gUID.Length > 5 && roomA.gUID == _room.gUID)//当前墙是这个户的
                    {
                        if (rwd.WallmeshATextureID != null && rwd.WallmeshATextureID.Length > 0 && rwd.WallmeshATextureID != "0")
                        {
                            if (!txids.Contains(rwd.WallmeshATextureID))
                            {
                                txids.Add(rwd.WallmeshATextureID);//纹理ID
                            }
                        }
                        // The skirting and top-line IDs are parsed as integers inside the
                        // condition, so they must be numeric strings whenever they are non-empty;
                        // an ID of "0" is left out.
                        if (rwd.WallMeshATiJiaoXianID != null && rwd.WallMeshATiJiaoXianID.Length > 0 && int.Parse(rwd.WallMeshATiJiaoXianID) != 0)
                        {
                            if (!txids.Contains(rwd.WallMeshATiJiaoXianID))
                            {
                                txids.Add(rwd.WallMeshATiJiaoXianID);//纹理ID
                            }
                        }
                        if (rwd.WallMeshADingXianID != null && rwd.WallMeshADingXianID.Length > 0 && int.Parse(rwd.WallMeshADingXianID) != 0)
                        {
                            if (!txids.Contains(rwd.WallMeshADingXianID))
                            {
                                txids.Add(rwd.WallMeshADingXianID);//纹理ID
                            }
                        }
                        // Every waist line on the wall is collected here regardless of which side
                        // its mesh name points to; the side filter on WallMeshName is applied only
                        // in the billing pass.
                        if (rwd.YaoXianList != null && rwd.YaoXianList.Count > 0)
                        {
                            foreach (YaoXianDto yaoXianDto in rwd.YaoXianList)//遍历A面
                            {
                                if (yaoXianDto != null)
                                {
                                    if (yaoXianDto.YaoXianTex != null && !string.IsNullOrEmpty(yaoXianDto.YaoXianTex.ProductID))
                                    {
                                        if (!txids.Contains(yaoXianDto.YaoXianTex.ProductID))
                                        {
                                            txids.Add(yaoXianDto.YaoXianTex.ProductID);
                                        }
                                    }
                                    if (yaoXianDto.WallTex != null && !string.IsNullOrEmpty(yaoXianDto.WallTex.ProductID))
                                    {
                                        if (!txids.Contains(yaoXianDto.WallTex.ProductID))
                                        {
                                            txids.Add(yaoXianDto.WallTex.ProductID);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // A wall can have this room on both sides, in which case both blocks run;
                    // Contains keeps IDs shared by both sides from being sent twice.
                    if (roomB != null && roomB.gUID.Length > 5 && roomB.gUID == _room.gUID)//当前墙是这个户的
                    {
                        if (rwd.WallmeshBTextureID != null && rwd.WallmeshBTextureID.Length > 0 && rwd.WallmeshBTextureID != "0")
                        {
                            // The B-side wall texture is added to the lookup in the same way as
                            // the A side. In the second pass the B
                            // texture is billed only when its ID is in the lookup result.
                            if (!txids.Contains(rwd.WallmeshBTextureID))
                            {
                                txids.Add(rwd.WallmeshBTextureID);//纹理ID
                            }
                        }
                        if (rwd.WallMeshBTiJiaoXianID != null && rwd.WallMeshBTiJiaoXianID.Length > 0 && int.Parse(rwd.WallMeshBTiJiaoXianID) != 0)
                        {
                            if (!txids.Contains(rwd.WallMeshBTiJiaoXianID))
                            {
                                txids.Add(rwd.WallMeshBTiJiaoXianID);//纹理ID
                            }
                        }
                        if (rwd.WallMeshBDingXianID != null && rwd.WallMeshBDingXianID.Length > 0 && int.Parse(rwd.WallMeshBDingXianID) != 0)
                        {
                            if (!txids.Contains(rwd.WallMeshBDingXianID))
                            {
                                txids.Add(rwd.WallMeshBDingXianID);//纹理ID
                            }
                        }
                        // The same waist-line list is read again for the B side, and Contains
                        // stops the IDs already added by the A side from being repeated.
                        if (rwd.YaoXianList != null && rwd.YaoXianList.Count > 0)
                        {
                            foreach (YaoXianDto yaoXianDto in rwd.YaoXianList)//遍历B面
                            {
                                if (yaoXianDto != null)
                                {
                                    if (yaoXianDto.YaoXianTex != null && !string.IsNullOrEmpty(yaoXianDto.YaoXianTex.ProductID))
                                    {
                                        if (!txids.Contains(yaoXianDto.YaoXianTex.ProductID))
                                        {
                                            txids.Add(yaoXianDto.YaoXianTex.ProductID);
                                        }
                                    }
                                    if (yaoXianDto.WallTex != null && !string.IsNullOrEmpty(yaoXianDto.WallTex.ProductID))
                                    {
                                        if (!txids.Contains(yaoXianDto.WallTex.ProductID))
                                        {
                                            txids.Add(yaoXianDto.WallTex.ProductID);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetProductAndWuCaiList room wall id end");

            // BoDaXian entries are room-level, not per wall. BoDaXianTex and FloorTex are read
            // without null checks, so each undeleted entry must carry both.
            if (_room.BoDaXianList != null && _room.BoDaXianList.Count > 0)
            {
                foreach (BoDaXianDto ddto in _room.BoDaXianList)
                {
                    if (ddto != null && ddto.DeleteStatus != 1)
                    {
                        if (ddto.BoDaXianTex.ProductID != null && ddto.BoDaXianTex.ProductID.Length > 0)
                        {
                            if (!txids.Contains(ddto.BoDaXianTex.ProductID))
                            {
                                txids.Add(ddto.BoDaXianTex.ProductID);//纹理ID
                            }
                        }
                        if (ddto.FloorTex.ProductID != null && ddto.FloorTex.ProductID.Length > 0)
                        {
                            if (!txids.Contains(ddto.FloorTex.ProductID))
                            {
                                txids.Add(ddto.FloorTex.ProductID);//纹理ID
                            }
                        }
                    }
                }
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetProductAndWuCaiList bodaxian id end");

            // txproductDictionary stays empty when no IDs were collected; every later ContainsKey
            // check then fails, so walls, waist lines and mouldings add nothing and openings and
            // BoDaXian entries are added with price 0.
            Dictionary<int, Products> txproductDictionary = new Dictionary<int, Products>();
            if (txids != null && txids.Count > 0)
            {
                CSencesController.Instance.GetProductInfoByProducts(string.Join(",", txids.ToArray()),out txproductDictionary);
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetProductAndWuCaiList GetProductInfoByProducts");
            // Second wall pass: measures each wall face, deducts openings, splits the face at
            // waist lines and bills textures, waist lines, skirting and top lines by side.
            foreach (string wallGuid in _room.WallGUIDList)//再获取户墙勾画互动的产品
            {
                RoomWallDto rwd = ShareMethods.GetWallDataByGUID(wallGuid);//计算两边的墙面积
                if (rwd != null && rwd.DeleteStatus != 1)
                {
                    RoomDto roomA = null;
                    RoomDto roomB = null;
                    ShareMethods.Get2DWallMeshInRoom(rwd, out roomA, out roomB);
                    // Both flags can be true when this room lies on both sides of the wall; each
                    // flag then bills its own side with the same measured area.
                    bool isHuldA = false;
                    bool isHuldB = false;
                    if (roomA != null && roomA.gUID.Length > 5 && roomA.gUID == _room.gUID)//当前墙是这个户的
                    {
                        isHuldA = true;
                    }
                    if (roomB != null && roomB.gUID.Length > 5 && roomB.gUID == _room.gUID)//当前墙是这个户的
                    {
                        isHuldB = true;
                    }
                    // wallMIN ends as the lowest waist-line MarginFloor and wallMAX as the next
                    // one above it, with id1 and id2 holding their GUIDs. With no waist line both
                    // stay 0, and with one line only wallMIN and id1 are set.
                    float wallMIN = 0;//如果多个 记录距离地面高度最大值
                    float wallMAX = 0;
                    bool tem_isfirst = false;
                    string id1 = "";
                    string id2 = "";
                    // The else-if means that when both sides belong to this room only the A-side
                    // waist lines decide wallMIN and wallMAX.
                    if (isHuldA)
                    {
                        if (rwd.YaoXianList != null && rwd.YaoXianList.Count > 0)
                        {
                            foreach (YaoXianDto ddto in rwd.YaoXianList)
                            {
                                //11a腰线 要扣除
                                if (ddto != null && ddto.DeleteStatus != 1 && !ddto.WallMeshName.ToLower().Contains("b"))
                                {
                                    if (!tem_isfirst)
                                    {
                                        wallMIN = (float)ddto.MarginFloor;
                                        id1 = ddto.GUID;
                                        tem_isfirst = true;
                                    }
                                    else
                                    {
                                        if (wallMIN > ddto.MarginFloor)
                                        {
                                            wallMAX = wallMIN;
                                            wallMIN = (float)ddto.MarginFloor;
                                            id2 = id1;
                                            id1 = ddto.GUID;
                                        }
                                        else
                                        {
                                            wallMAX = (float)ddto.MarginFloor;
                                            id2 = ddto.GUID;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else if (isHuldB)
                    {
                        if (rwd.YaoXianList != null && rwd.YaoXianList.Count > 0)
                        {
                            foreach (YaoXianDto ddto in rwd.YaoXianList)
                            {
                                // Mirror of the A-side scan: a line counts as B-side when its
                                // lowercased mesh name has no "a".
                                if (ddto != null && ddto.DeleteStatus != 1 && !ddto.WallMeshName.ToLower().Contains("a"))//11a腰线 要扣除
                                {
                                    if (!tem_isfirst)
                                    {
                                        wallMIN = (float)ddto.MarginFloor;
                                        id1 = ddto.GUID;
                                        tem_isfirst = true;
                                    }
                                    else
                                    {
                                        if (wallMIN > ddto.MarginFloor)
                                        {
                                            wallMAX = wallMIN;
                                            wallMIN = (float)ddto.MarginFloor;
                                            id2 = id1;
                                            id1 = ddto.GUID;
                                        }
                                        else
                                        {
                                            wallMAX = (float)ddto.MarginFloor;
                                            id2 = ddto.GUID;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    RoomPointDto startp = null;
                    RoomPointDto endp = null;
                    // The wall's end points must resolve; startp and endp are read without a null
                    // check.
                    ShareMethods.GetWallBeginAndEndPoint(rwd, out startp, out endp);
                    Vector2 staP = new Vector2((float)startp.x, (float)startp.y);
                    Vector2 endP = new Vector2((float)endp.x, (float)endp.y);

                    // The wall length is the 2D distance between the end points scaled by the
                    // program's Scale factor; the height is the room height multiplied by
                    // exceptNum and the same Scale, so both lengths are in the same units before
                    // multiplying.
                    float length = Vector2.Distance(staP, endP) * (float)ShareMethods.currentProgramData.Scale;//墙的长度实际
                    float heired = (float)(ShareMethods.returnRoomHeight(_room) * ShareMethods.exceptNum * ShareMethods.currentProgramData.Scale);//房间高度
                    // area is the full face of one side, length × height, before any opening is
                    // subtracted; the same value is used for the A and the B texture.
                    double area = length * heired;

                    double area1 = 0;//如果有腰线，那么计算面积的上半区域
                    double area2 = 0;//如果有腰线，那么计算面积的下半区域
                    // With two lines, area2 is the band from the higher line up to the wall height
                    // and area1 the band between the two lines. Example: length 4000, height 2800,
                    // lines at 900 and 1200: area2 = 4000 × 1600 = 6400000 and area1 = 4000 × 1900
                    // − 6400000 = 1200000. With one line, area1 is everything above it and area2
                    // stays 0.
                    if (wallMAX > 0)//是否存在两个腰线 则优先高度低的
                    {
                        area2 = length * (heired - wallMAX);//分割后的下部面积
                        area1 = length * (heired - wallMIN) - area2;//上半面积
                    }
                    else if (wallMIN > 0)
                    {
                        area1 = length * (heired - wallMIN);
                    }
                    double tem_totalarea = 0;
                    double tem_area1reduce = 0;
                    double tem_area2reduce = 0;

                    // alreadydetectionwall is searched as a plain string of GUIDs joined by
                    // underscores. When a wall has been handled already in this call, its openings
                    // are neither deducted nor billed again, while its textures are still billed
                    // below.
                    if (!alreadydetectionwall.Contains(rwd.gUID))
                    {
                        if (rwd.WallDoorList != null && rwd.WallDoorList.Count > 0)
                        {
                            foreach (RoomWallDoorDto ddto in rwd.WallDoorList)
                            {
                                if (ddto != null && ddto.DeleteStatus != 1)
                                {
                                    // An opening's size uses parts 0 and 2 of realSize as width
                                    // and height; if parsing fails nothing is deducted for it,
                                    // though it can still be billed as a product below.
                                    string[] sizes = ddto.realSize.Split('_');
                                    float wid1 = 0;
                                    float hei1 = 0;
                                    if (sizes.Length == 3 && float.TryParse(sizes[0], out wid1)
                                        && float.TryParse(sizes[2], out hei1))
                                    {
                                        float toparea = 0;
                                        float midwhei = 0;//重合部分高度值
                                        float tfweihd = 0;
                                        // Splits the opening's height into the part above wallMAX,
                                        // the part between the lines and the rest. Example: door
                                        // 900 wide, 2100 high, marginFloor 0, lines at 900 and
                                        // 1200: the top part is 900, adding 810000 to the area2
                                        // deduction; the middle part is 2100 − 900 − 900 = 300,
                                        // adding 270000 to the area1 deduction.
                                        if (wallMAX > 0 && ddto.marginFloor + hei1 > wallMAX)//减去上下的区域
                                        {
                                            toparea = (float)ddto.marginFloor + (float)hei1 - (float)wallMAX;
                                            if (toparea > 0)
                                            {
                                                tem_area2reduce += wid1 * toparea;
                                            }
                                            else
                                            {
                                                toparea = 0;
                                            }

                                        }
                                        if (wallMIN > 0 && ddto.marginFloor + hei1 > wallMIN)
                                        {
                                            midwhei = (float)ddto.marginFloor + (float)hei1 - (float)wallMIN - (float)toparea;
                                            if (midwhei > 0)
                                            {
                                                tem_area1reduce += wid1 * midwhei;
                                            }
                                            else
                                            {
                                                midwhei = 0;
                                            }
                                        }
                                        // The remaining height is hei1 minus the parts already
                                        // taken by the bands, 2100 − 300 − 900 = 900 in the
                                        // example, and width × that height, 810000, is subtracted
                                        // from the full face area.
                                        tfweihd = hei1 - midwhei - toparea;
                                        tem_totalarea += wid1 * tfweihd;
                                    }
                                    // Default openings still reduce the wall area above but are
                                    // not billed as products.
                                    if (!ddto.isGaiaDefault)
                                    {
                                        // Openings are billed per piece: a new entry gets price
                                        // and amount from txproductDictionary, or stays at price 0
                                        // with price ID "0" when the product was not returned.
                                        // Repeated openings add one to count and one stored price
                                        // to amount. doorProductID must be numeric.
                                        if (ProductsListContainsIsHave(pros, ddto.doorProductID, null, false))
                                        {
                                            ProductDtos pd = new ProductDtos();
                                            pd.RoomGUID = _room.gUID;//产品所属的户的GUID
                                            pd.productID = int.Parse(ddto.doorProductID);
                                            pd.price = 0;
                                            pd.count = 1;
                                            pd.productPriceID = "0";
                                            pd.amount = 0;
                                            pd.isWucai = 0;
                                            if (txproductDictionary.ContainsKey(pd.productID))
                                            {
                                                Products pls = txproductDictionary[pd.productID];
                                                pd.price = pls.DefaultFinallyPrice;
                                                pd.productPriceID = pls.DefaultPriceID + "";
                                                pd.amount = pls.DefaultFinallyPrice;
                                            }
                                            pros.Add(pd);
                                        }
                                        else
                                        {
                                            ProductDtos pd = GetProductsData(pros, ddto.doorProductID, false);
                                            pd.count = pd.count + 1;
                                            pd.amount = pd.amount + pd.price;
                                        }
                                    }
                                }
                            }
                        }
                        // Windows follow exactly the same area split and per-piece billing as
                        // doors, reading their product ID from doorProductID as well.
                        if (rwd.WallWindowList != null && rwd.WallWindowList.Count > 0)
                        {
                            foreach (RoomWallWindowDto ddto in rwd.WallWindowList)
                            {
                                if (ddto != null && ddto.DeleteStatus != 1)
                                {
                                    string[] sizes = ddto.realSize.Split('_');
                                    float wid1 = 0;
                                    float hei1 = 0;
                                    if (sizes.Length == 3 && float.TryParse(sizes[0], out wid1)
                                        && float.TryParse(sizes[2], out hei1))
                                    {
                                        float toparea = 0;
                                        float midwhei = 0;
                                        float tfweihd = 0;
                                        if (wallMAX > 0 && ddto.marginFloor + hei1 > wallMAX)//减去上下的区域
                                        {
                                            toparea = (float)ddto.marginFloor + (float)hei1 - (float)wallMAX;
                                            if (toparea > 0)
                                            {
                                                tem_area2reduce += wid1 * toparea;
                                            }
                                            else
                                            {
                                                toparea = 0;
                                            }

                                        }
                                        if (wallMIN > 0 && ddto.marginFloor + hei1 > wallMIN)
                                        {
                                            midwhei = (float)ddto.marginFloor + (float)hei1 - (float)wallMIN - (float)toparea;
                                            if (midwhei > 0)
                                            {
                                                tem_area1reduce += wid1 * midwhei;
                                            }
                                            else
                                            {
                                                midwhei = 0;
                                            }
                                        }
                                        tfweihd = hei1 - midwhei - toparea;
                                        tem_totalarea += wid1 * tfweihd;
                                    }
                                    if (!ddto.isGaiaDefault)
                                    {
                                        if (ProductsListContainsIsHave(pros, ddto.doorProductID, null, false))
                                        {
                                            ProductDtos pd = new ProductDtos();
                                            pd.RoomGUID = _room.gUID;//产品所属的户的GUID
                                            pd.productID = int.Parse(ddto.doorProductID);
                                            pd.price = 0;
                                            pd.count = 1;
                                            pd.productPriceID = "0";
                                            pd.amount = 0;
                                            pd.isWucai = 0;
                                            if (txproductDictionary.ContainsKey(pd.productID))
                                            {
                                                Products pls = txproductDictionary[pd.productID];
                                                pd.price = pls.DefaultFinallyPrice;
                                                pd.productPriceID = pls.DefaultPriceID + "";
                                                pd.amount = pls.DefaultFinallyPrice;
                                            }
                                            pros.Add(pd);
                                        }
                                        else
                                        {
                                            ProductDtos pd = GetProductsData(pros, ddto.doorProductID, false);
                                            pd.count = pd.count + 1;
                                            pd.amount = pd.amount + pd.price;
                                        }
                                    }
                                }
                            }
                        }
                        // Holes are measured and billed the same way as doors and windows.
                        if (rwd.WallHoleList != null && rwd.WallHoleList.Count > 0)
                        {
                            foreach (RoomWallHoleDto ddto in rwd.WallHoleList)
                            {
                                if (ddto != null && ddto.DeleteStatus != 1)
                                {
                                    string[] sizes = ddto.realSize.Split('_');
                                    float wid1 = 0;
                                    float hei1 = 0;
                                    if (sizes.Length == 3 && float.TryParse(sizes[0], out wid1)
                                        && float.TryParse(sizes[2], out hei1))
                                    {
                                        float toparea = 0;
                                        float midwhei = 0;
                                        float tfweihd = 0;
                                        if (wallMAX > 0 && ddto.marginFloor + hei1 > wallMAX)//减去上下的区域
                                        {
                                            toparea = (float)ddto.marginFloor + (float)hei1 - (float)wallMAX;
                                            if (toparea > 0)
                                            {
                                                tem_area2reduce += wid1 * toparea;
                                            }
                                            else
                                            {
                                                toparea = 0;
                                            }

                                        }
                                        if (wallMIN > 0 && ddto.marginFloor + hei1 > wallMIN)
                                        {
                                            midwhei = (float)ddto.marginFloor + (float)hei1 - (float)wallMIN - (float)toparea;
                                            if (midwhei > 0)
                                            {
                                                tem_area1reduce += wid1 * midwhei;
                                            }
                                            else
                                            {
                                                midwhei = 0;
                                            }
                                        }
                                        tfweihd = hei1 - midwhei - toparea;
                                        tem_totalarea += wid1 * tfweihd;
                                    }
                                    if (!ddto.isGaiaDefault)
                                    {
                                        if (ProductsListContainsIsHave(pros, ddto.doorProductID, null, false))
                                        {
                                            ProductDtos pd = new ProductDtos();
                                            pd.RoomGUID = _room.gUID;//产品所属的户的GUID
                                            pd.productID = int.Parse(ddto.doorProductID);
                                            pd.price = 0;
                                            pd.count = 1;
                                            pd.productPriceID = "0";
                                            pd.amount = 0;
                                            pd.isWucai = 0;
                                            if (txproductDictionary.ContainsKey(pd.productID))
                                            {
                                                Products pls = txproductDictionary[pd.productID];
                                                pd.price = pls.DefaultFinallyPrice;
                                                pd.productPriceID = pls.DefaultPriceID + "";
                                                pd.amount = pls.DefaultFinallyPrice;
                                            }
                                            pros.Add(pd);
                                        }
                                        else
                                        {
                                            ProductDtos pd = GetProductsData(pros, ddto.doorProductID, false);
                                            pd.count = pd.count + 1;
                                            pd.amount = pd.amount + pd.price;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // The deductions are applied once per wall after all three opening lists;
                    // area1 and area2 are held at 0 or above so a large opening cannot make a band
                    // negative.
                    area -= tem_totalarea;
                    area1 -= tem_area1reduce;
                    if (area1 < 0)
                    {
                        area1 = 0;
                    }
                    area2 -= tem_area2reduce;
                    if (area2 < 0)
                    {
                        area2 = 0;
                    }
                    //////1：只计算A面
                    if (isHuldA)
                    {
                        // The A texture is billed only when its ID parses and is in
                        // txproductDictionary. The first wall with this texture creates the entry
                        // with this wall's area; each further wall adds its area. Example: two
                        // walls of 9000000 and 7000000 give one entry with area 16000000.
                        if (rwd.WallmeshATextureID != null && rwd.WallmeshATextureID.Length > 0 && rwd.WallmeshATextureID != "0" && txproductDictionary != null && txproductDictionary.Count > 0 && txproductDictionary.ContainsKey(int.Parse(rwd.WallmeshATextureID)))
                        {
                            Products pls = txproductDictionary[int.Parse(rwd.WallmeshATextureID)];
                            if (ProductsListContainsIsHave(pros, rwd.WallmeshATextureID, null, false))
                            {
                                ProductDtos pd = new ProductDtos();
                                pd.RoomGUID = _room.gUID;//产品所属的户的GUID
                                pd.productID = int.Parse(rwd.WallmeshATextureID);
                                pd.wallpaintRGB = "";
                                pd.area = area;
                                pd.price = pls.DefaultFinallyPrice;
                                pd.productPriceID = pls.DefaultPriceID + "";
                                pd.IfShowPrice = pls.CanSell;
                                pd.imagepath = pls.SmallImageURL;
                                pd.name = pls.Name;
                                pd.isWucai = 1;
                                pd.count = 1;// count查询数据库
                                pd.amount = pls.DefaultFinallyPrice;
                                // AreaSizeSquareMeters is copied so the final pass can turn the
                                // summed area into a piece count.
                                pd.AreaSizeSquareMeters = pls.AreaSizeSquareMeters;//赋值面积单位
                                pros.Add(pd);
                            }
                            else
                            {
                                GetProductsData(pros, rwd.WallmeshATextureID, false).area += area;
                            }
                        }
                        if (rwd.YaoXianList != null && rwd.YaoXianList.Count > 0)
                        {
                            foreach (YaoXianDto ddto in rwd.YaoXianList)
                            {
                                // A waist line is billed only when its moulding ID is present, parses and is
                                // in the lookup. int.Parse throws if YaoXianTex.ProductID is
                                // not numeric.
                                if (ddto != null && ddto.DeleteStatus != 1 && !ddto.WallMeshName.ToLower().Contains("b")
                                    && ddto.YaoXianTex != null && !string.IsNullOrEmpty(ddto.YaoXianTex.ProductID)
                                    && txproductDictionary.ContainsKey(int.Parse(ddto.YaoXianTex.ProductID)))//加1背景墙  含0墙体 只不过不显示
                                {
                                    Products pls = txproductDictionary[int.Parse(ddto.YaoXianTex.ProductID)];
                                    // A waist-line moulding is added once with area 0 and count 1;
                                    // later lines with the same moulding leave the existing entry
                                    // as it is, since zero area is added and count is not touched.
                                    if (ProductsListContainsIsHave(pros, ddto.YaoXianTex.ProductID, null, false))
                                    {
                                        ProductDtos pd = new ProductDtos();
                                        pd.RoomGUID = _room.gUID;//产品所属的户的GUID
                                        pd.productID = int.Parse(ddto.YaoXianTex.ProductID);
                                        pd.wallpaintRGB = "";
                                        pd.area = 0;
                                        pd.price = pls.DefaultFinallyPrice;
                                        pd.productPriceID = pls.DefaultPriceID + "";
                                        pd.IfShowPrice = pls.CanSell;
                                        pd.imagepath = pls.SmallImageURL;
                                        pd.name = pls.Name;
                                        pd.isWucai = 1;
                                        pd.count = 1;// count查询数据库
                                        pd.amount = pls.DefaultFinallyPrice;
                                        pros.Add(pd);
                                    }
                                    else
                                    {
                                        GetProductsData(pros, ddto.YaoXianTex.ProductID, false).area += 0;
                                    }

                                    // The wall finish behind a waist line is read through WallTex
                                    // without a null check, so every A-side line that reaches this
                                    // point must carry one; its ID must also be numeric, and "0"
                                    // is skipped.
                                    if (ddto.WallTex.ProductID != null && ddto.WallTex.ProductID.Length > 0 && int.Parse(ddto.WallTex.ProductID) != 0 &&
                                        txproductDictionary.ContainsKey(int.Parse(ddto.WallTex.ProductID)))
                                    {
                                        pls = txproductDictionary[int.Parse(ddto.WallTex.ProductID)];
                                        if (ProductsListContainsIsHave(pros, ddto.WallTex.ProductID, null, false))
                                        {
                                            ProductDtos pd = new ProductDtos();
                                            pd.RoomGUID = _room.gUID;//产品所属的户的GUID
                                            pd.productID = int.Parse(ddto.WallTex.ProductID);
                                            pd.wallpaintRGB = "";
                                            pd.area = 0;
                                            //主要是背景墙的面积
                                            if (ddto.GUID == id1)
                                            {
                                                pd.area = area1;
                                            }
                                            else if (ddto.GUID == id2)
                                            {
                                                pd.area = area2;
                                            }
                                            pd.price = pls.DefaultFinallyPrice;
                                            pd.productPriceID = pls.DefaultPriceID + "";
                                            pd.IfShowPrice = pls.CanSell;
                                            pd.imagepath = pls.SmallImageURL;
                                            pd.name = pls.Name;
                                            pd.isWucai = 1;
                                            pd.count = 1;// count查询数据库
                                            pd.amount = pls.DefaultFinallyPrice;
                                            pd.AreaSizeSquareMeters = pls.AreaSizeSquareMeters;//赋值面积单位
                                            pros.Add(pd);
                                        }
                                        else
                                        {
                                            ProductDtos pd = GetProductsData(pros, ddto.WallTex.ProductID, false);
                                            //主要是背景墙的面积
                                            if (ddto.GUID == id1)
                                            {
                                                pd.area += area1;
                                            }
                                            else if (ddto.GUID == id2)
                                            {
                                                pd.area += area2;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Skirting is billed once per ID with area 0 and a count of 1; further
                        // walls with the same skirting leave the entry unchanged.
                        if (rwd.WallMeshATiJiaoXianID != null && rwd.WallMeshATiJiaoXianID.Length > 0 && int.Parse(rwd.WallMeshATiJiaoXianID) != 0 &&
                            txproductDictionary.ContainsKey(int.Parse(rwd.WallMeshATiJiaoXianID)))
                        {
                            Products pls = txproductDictionary[int.Parse(rwd.WallMeshATiJiaoXianID)];
                            if (ProductsListContainsIsHave(pros, rwd.WallMeshATiJiaoXianID, null, false))
                            {
                                ProductDtos pd = new ProductDtos();
                                pd.RoomGUID = _room.gUID;//产品所属的户的GUID
                                pd.productID = int.Parse(rwd.WallMeshATiJiaoXianID);
                                pd.wallpaintRGB = "";
                                pd.area = 0;
                                pd.price = pls.DefaultFinallyPrice;
                                pd.productPriceID = pls.DefaultPriceID + "";
                                pd.IfShowPrice = pls.CanSell;
                                pd.imagepath = pls.SmallImageURL;
                                pd.name = pls.Name;
                                pd.isWucai = 1;
                                pd.count = 1;// count查询数据库
                                pd.amount = pls.DefaultFinallyPrice;
                                pros.Add(pd);
                            }
                            else
                            {
                                GetProductsData(pros, rwd.WallMeshATiJiaoXianID, false).area += 0;
                            }
                        }
                        // The top line is handled the same way as the skirting: one entry per ID,
                        // no area and no extra count for repeats.
                        if (rwd.WallMeshADingXianID != null && rwd.WallMeshADingXianID.Length > 0 && int.Parse(rwd.WallMeshADingXianID) != 0 &&
                            txproductDictionary.ContainsKey(int.Parse(rwd.WallMeshADingXianID)))
                        {
                            Products pls = txproductDictionary[int.Parse(rwd.WallMeshADingXianID)];
                            if (ProductsListContainsIsHave(pros, rwd.WallMeshADingXianID, null, false))
                            {
                                ProductDtos pd = new ProductDtos();
                                pd.RoomGUID = _room.gUID;//产品所属的户的GUID
                                pd.productID = int.Parse(rwd.WallMeshADingXianID);
                                pd.wallpaintRGB = "";
                                pd.area = 0;
                                pd.price = pls.DefaultFinallyPrice;
                                pd.productPriceID = pls.DefaultPriceID + "";
                                pd.IfShowPrice = pls.CanSell;
                                pd.imagepath = pls.SmallImageURL;
                                pd.name = pls.Name;
                                pd.isWucai = 1;
                                pd.count = 1;// count查询数据库
                                pd.amount = pls.DefaultFinallyPrice;
                                pros.Add(pd);
                            }
                            else
                            {
                                GetProductsData(pros, rwd.WallMeshADingXianID, false).area += 0;
                            }
                        }
                    }
                    //////2：只计算B面
                    if (isHuldB)
                    {
                        // The B side repeats the A-side billing with the B texture and the same
                        // area value, so a wall with this room on both sides bills its face area
                        // twice.
                        if (rwd.WallmeshBTextureID != null && rwd.WallmeshBTextureID.Length > 0 && rwd.WallmeshBTextureID != "0" && txproductDictionary != null && txproductDictionary.Count > 0 && txproductDictionary.ContainsKey(int.Parse(rwd.WallmeshBTextureID)))
                        {
                            Products pls = txproductDictionary[int.Parse(rwd.WallmeshBTextureID)];
                            if (ProductsListContainsIsHave(pros, rwd.WallmeshBTextureID, null, false))
                            {
                                ProductDtos pd = new ProductDtos();
                                pd.RoomGUID = _room.gUID;//产品所属的户的GUID
                                pd.productID = int.Parse(rwd.WallmeshBTextureID);
                                pd.wallpaintRGB = "";
                                pd.area = area;
                                pd.price = pls.DefaultFinallyPrice;
                                pd.productPriceID = pls.DefaultPriceID + "";
                                pd.IfShowPrice = pls.CanSell;
                                pd.imagepath = pls.SmallImageURL;
                                pd.name = pls.Name;
                                pd.isWucai = 1;
                                pd.count = 1;// count查询数据库
                                pd.amount = pls.DefaultFinallyPrice;
                                pd.AreaSizeSquareMeters = pls.AreaSizeSquareMeters;//赋值面积单位
                                pros.Add(pd);
                            }
                            else
                            {
                                GetProductsData(pros, rwd.WallmeshBTextureID, false).area += area;
                            }
                        }
                        if (rwd.YaoXianList != null && rwd.YaoXianList.Count > 0)
                        {
                            foreach (YaoXianDto ddto in rwd.YaoXianList)
                            {
                                // B-side waist lines are chosen by the absence of "a" in the
                                // lowercased mesh name; id1 and id2 were only set from B-side
                                // lines when the A side did not belong to this room.
                                if (ddto != null && ddto.DeleteStatus != 1 && !ddto.WallMeshName.ToLower().Contains("a")
                                    && ddto.YaoXianTex != null && !string.IsNullOrEmpty(ddto.YaoXianTex.ProductID)
                                    && txproductDictionary.ContainsKey(int.Parse(ddto.YaoXianTex.ProductID)))//加2背景墙  含0墙体 只不过不显示
                                {
                                    Products pls = txproductDictionary[int.Parse(ddto.YaoXianTex.ProductID)];
                                    if (ProductsListContainsIsHave(pros, ddto.YaoXianTex.ProductID, null, false))
                                    {
                                        ProductDtos pd = new ProductDtos();
                                        pd.RoomGUID = _room.gUID;//产品所属的户的GUID
                                        pd.productID = int.Parse(ddto.YaoXianTex.ProductID);
                                        pd.wallpaintRGB = "";
                                        pd.area = 0;
                                        pd.price = pls.DefaultFinallyPrice;
                                        pd.productPriceID = pls.DefaultPriceID + "";
                                        pd.IfShowPrice = pls.CanSell;
                                        pd.imagepath = pls.SmallImageURL;
                                        pd.name = pls.Name;
                                        pd.isWucai = 1;
                                        pd.count = 1;// count查询数据库
                                        pd.amount = pls.DefaultFinallyPrice;
                                        pros.Add(pd);
                                    }
                                    else
                                    {
                                        GetProductsData(pros, ddto.YaoXianTex.ProductID, false).area += 0;
                                    }

                                    // As on the A side, WallTex is read without a null check and
                                    // must be present, and the finish area comes from area1 or
                                    // area2 only for the tracked lines.
                                    if (ddto.WallTex.ProductID != null && ddto.WallTex.ProductID.Length > 0 && int.Parse(ddto.WallTex.ProductID) != 0 &&
                                        txproductDictionary.ContainsKey(int.Parse(ddto.WallTex.ProductID)))
                                    {
                                        pls = txproductDictionary[int.Parse(ddto.WallTex.ProductID)];
                                        if (ProductsListContainsIsHave(pros, ddto.WallTex.ProductID, null, false))
                                        {
                                            ProductDtos pd = new ProductDtos();
                                            pd.RoomGUID = _room.gUID;//产品所属的户的GUID
                                            pd.productID = int.Parse(ddto.WallTex.ProductID);
                                            pd.wallpaintRGB = "";
                                            //主要是背景墙的面积
                                            if (ddto.GUID == id1)
                                            {
                                                pd.area = area1;
                                            }
                                            else if (ddto.GUID == id2)
                                            {
                                                pd.area = area2;
                                            }
                                            pd.price = pls.DefaultFinallyPrice;
                                            pd.productPriceID = pls.DefaultPriceID + "";
                                            pd.IfShowPrice = pls.CanSell;
                                            pd.imagepath = pls.SmallImageURL;
                                            pd.name = pls.Name;
                                            pd.isWucai = 1;
                                            pd.count = 1;// count查询数据库
                                            pd.amount = pls.DefaultFinallyPrice;
                                            pd.AreaSizeSquareMeters = pls.AreaSizeSquareMeters;//赋值面积单位
                                            pros.Add(pd);
                                        }
                                        else
                                        {
                                            ProductDtos pd = GetProductsData(pros, ddto.WallTex.ProductID, false);
                                            //主要是背景墙的面积
                                            if (ddto.GUID == id1)
                                            {
                                                pd.area += area1;
                                            }
                                            else if (ddto.GUID == id2)
                                            {
                                                pd.area += area2;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // B-side skirting follows the A-side rule: one zero-area entry per ID,
                        // repeats leave it unchanged.
                        if (rwd.WallMeshBTiJiaoXianID != null && rwd.WallMeshBTiJiaoXianID.Length > 0 && int.Parse(rwd.WallMeshBTiJiaoXianID) != 0 &&
                            txproductDictionary.ContainsKey(int.Parse(rwd.WallMeshBTiJiaoXianID)))
                        {
                            Products pls = txproductDictionary[int.Parse(rwd.WallMeshBTiJiaoXianID)];
                            if (ProductsListContainsIsHave(pros, rwd.WallMeshBTiJiaoXianID, null, false))
                            {
                                ProductDtos pd = new ProductDtos();
                                pd.RoomGUID = _room.gUID;//产品所属的户的GUID
                                pd.productID = int.Parse(rwd.WallMeshBTiJiaoXianID);
                                pd.wallpaintRGB = "";
                                pd.area = 0;
                                pd.price = pls.DefaultFinallyPrice;
                                pd.productPriceID = pls.DefaultPriceID + "";
                                pd.IfShowPrice = pls.CanSell;
                                pd.imagepath = pls.SmallImageURL;
                                pd.name = pls.Name;
                                pd.isWucai = 1;
                                pd.count = 1;// count查询数据库
                                pd.amount = pls.DefaultFinallyPrice;
                                pros.Add(pd);
                            }
                            else
                            {
                                GetProductsData(pros, rwd.WallMeshBTiJiaoXianID, false).area += 0;
                            }
                        }
                        if (rwd.WallMeshBDingXianID != null && rwd.WallMeshBDingXianID.Length > 0 && int.Parse(rwd.WallMeshBDingXianID) != 0 &&
                            txproductDictionary.ContainsKey(int.Parse(rwd.WallMeshBDingXianID)))
                        {
                            Products pls = txproductDictionary[int.Parse(rwd.WallMeshBDingXianID)];
                            if (ProductsListContainsIsHave(pros, rwd.WallMeshBDingXianID, null, false))
                            {
                                ProductDtos pd = new ProductDtos();
                                pd.RoomGUID = _room.gUID;//产品所属的户的GUID
                                pd.productID = int.Parse(rwd.WallMeshBDingXianID);
                                pd.wallpaintRGB = "";
                                pd.area = 0;
                                pd.price = pls.DefaultFinallyPrice;
                                pd.productPriceID = pls.DefaultPriceID + "";
                                pd.IfShowPrice = pls.CanSell;
                                pd.imagepath = pls.SmallImageURL;
                                pd.name = pls.Name;
                                pd.isWucai = 1;
                                pd.count = 1;// count查询数据库
                                pd.amount = pls.DefaultFinallyPrice;
                                pros.Add(pd);
                            }
                            else
                            {
                                GetProductsData(pros, rwd.WallMeshBDingXianID, false).area += 0;
                            }
                        }
                    }
                    // The wall GUID is recorded after processing whether or not either side
                    // belonged to this room, so a repeated GUID in WallGUIDList has its openings
                    // skipped on the second visit.
                    alreadydetectionwall += "_" + rwd.gUID;
                }
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetProductAndWuCaiList room wall end");

            // Sub-textures come from a program-wide list and are filtered here to this room's
            // GUID, to entries not marked deleted and to names without "_xnt" in lowercase.
            foreach (RoomProductSubTexture subTex in ShareMethods.currentProgramData.roomProSubTexs)//装饰物纹理
            {
                if (subTex != null && subTex.DeleteStatus != 1 && !subTex.subName.ToLower().Contains("_xnt") && subTex.roomGUID == _room.gUID)
                {
                    // Sub-textures are billed per piece. Their IDs were not part of the txids
                    // batch, so a price is set only when the same ID was already collected from a
                    // wall or BoDaXian entry; otherwise the entry keeps price 0 and price ID "0".
                    // productID must be numeric.
                    if (ProductsListContainsIsHave(pros, subTex.productID, null, false))
                    {
                        ProductDtos pd = new ProductDtos();
                        pd.RoomGUID = _room.gUID;//产品所属的户的GUID
                        pd.productID = int.Parse(subTex.productID);
                        pd.price = 0;
                        pd.count = 1;
                        pd.productPriceID = "0";
                        pd.amount = 0;
                        if (txproductDictionary.ContainsKey(pd.productID))
                        {
                            Products pls = txproductDictionary[pd.productID];
                            pd.price = pls.DefaultFinallyPrice;
                            pd.productPriceID = pls.DefaultPriceID + "";
                            pd.amount = pls.DefaultFinallyPrice;
                        }
                        pros.Add(pd);
                    }
                    else
                    {
                        ProductDtos pd = GetProductsData(pros, subTex.productID, false);
                        pd.count = pd.count + 1;
                        pd.amount = pd.amount + pd.price;
                    }
                }
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetProductAndWuCaiList roomProSubTexs end");

            if (_room.BoDaXianList != null && _room.BoDaXianList.Count > 0)
            {
                foreach (BoDaXianDto ddto in _room.BoDaXianList)
                {
                    if (ddto != null && ddto.DeleteStatus != 1)
                    {
                        if (ddto.BoDaXianTex.ProductID != null && ddto.BoDaXianTex.ProductID.Length > 0)
                        {
                            // The moulding texture is billed per piece: each further undeleted
                            // entry with the same ID adds one to count and one stored price to
                            // amount.
                            if (ProductsListContainsIsHave(pros, ddto.BoDaXianTex.ProductID, null, false))
                            {
                                ProductDtos pd = new ProductDtos();
                                pd.RoomGUID = _room.gUID;//产品所属的户的GUID
                                pd.productID = int.Parse(ddto.BoDaXianTex.ProductID);
                                pd.price = 0;
                                pd.count = 1;
                                pd.productPriceID = "0";
                                pd.amount = 0;
                                if (txproductDictionary.ContainsKey(pd.productID))
                                {
                                    Products pls = txproductDictionary[pd.productID];
                                    pd.price = pls.DefaultFinallyPrice;
                                    pd.productPriceID = pls.DefaultPriceID + "";
                                    pd.amount = pls.DefaultFinallyPrice;
                                }
                                pros.Add(pd);
                            }
                            else
                            {
                                ProductDtos pd = GetProductsData(pros, ddto.BoDaXianTex.ProductID, false);
                                pd.count = pd.count + 1;
                                pd.amount = pd.amount + pd.price;
                            }
                        }
                        // The floor texture of a BoDaXian entry is billed per piece as well, not
                        // by area.
                        if (ddto.FloorTex.ProductID != null && ddto.FloorTex.ProductID.Length > 0)
                        {
                            if (ProductsListContainsIsHave(pros, ddto.FloorTex.ProductID, null, false))
                            {
                                ProductDtos pd = new ProductDtos();
                                pd.RoomGUID = _room.gUID;//产品所属的户的GUID
                                pd.productID = int.Parse(ddto.FloorTex.ProductID);
                                pd.price = 0;
                                pd.count = 1;
                                pd.productPriceID = "0";
                                pd.amount = 0;
                                if (txproductDictionary.ContainsKey(pd.productID))
                                {
                                    Products pls = txproductDictionary[pd.productID];
                                    pd.price = pls.DefaultFinallyPrice;
                                    pd.productPriceID = pls.DefaultPriceID + "";
                                    pd.amount = pls.DefaultFinallyPrice;
                                }
                                pros.Add(pd);
                            }
                            else
                            {
                                ProductDtos pd = GetProductsData(pros, ddto.FloorTex.ProductID, false);
                                pd.count = pd.count + 1;
                                pd.amount = pd.amount + pd.price;
                            }
                        }
                    }
                }
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetProductAndWuCaiList bodaxian wucai end");

            //地板
            if (_room.floorTextureID != null && _room.floorTextureID.Length > 0 && int.Parse(_room.floorTextureID) > 0) {
                // The room floor is billed by area when its texture ID is a positive integer; an
                // ID of "0" or a negative value adds nothing, and a non-numeric ID makes int.Parse
                // throw.
                if (ProductsListContainsIsHave(pros,_room.floorTextureID,null,false)) {
                        ProductDtos pd = new ProductDtos();
                        pd.RoomGUID = _room.gUID;//产品所属的户的GUID
                        pd.productID = int.Parse(_room.floorTextureID);
                        pd.wallpaintRGB = "";
                        // The floor area is the room polygon's area divided twice by exceptNum,
                        // since the polygon is built from the room's point GUIDs in drawing units.
                        pd.area = DrawRoomScript.drawRoomScript.shareMathD.PolygonAreas(ShareMethods.ReturnRoomPointDto(_room.PointGUIDList).ToArray()) / ShareMethods.exceptNum / ShareMethods.exceptNum;
                        // The floor product is fetched on its own with fnGetProducts instead of
                        // from a batch, and its result is read without a null check.
                        Products pls = CSencesController.Instance.fnGetProducts(_room.floorTextureID,null,null);
                        pd.IfShowPrice = pls.CanSell;
                        pd.imagepath = pls.SmallImageURL;
                        pd.name = pls.Name;
                        pd.isWucai = 1;
                        pd.price = pls.DefaultFinallyPrice;
                        pd.productPriceID = pls.DefaultPriceID + "";
                        pd.count = 1;// count查询数据库
                        pd.amount = pls.DefaultFinallyPrice;
                        pros.Add(pd);
                } else {
                    // If the floor texture is already listed, for example because a wall uses the
                    // same product, the floor area is added to that entry.
                    GetProductsData(pros, _room.floorTextureID, false).area += DrawRoomScript.drawRoomScript.shareMathD.PolygonAreas(ShareMethods.ReturnRoomPointDto(_room.PointGUIDList).ToArray()) / ShareMethods.exceptNum / ShareMethods.exceptNum;
                }
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetProductAndWuCaiList floor end");

            //顶面
            if (_room.ceilingTextureID != null && _room.ceilingTextureID.Length > 0 && int.Parse(_room.ceilingTextureID) > 0)
            {
                // The ceiling gets a new entry when no entry for its ID exists yet. Otherwise its
                // area is added to the existing entry.
                if (ProductsListContainsIsHave(pros, _room.ceilingTextureID, null, false))
                {
                    ProductDtos pd = new ProductDtos();
                    pd.RoomGUID = _room.gUID;//产品所属的户的GUID
                    pd.productID = int.Parse(_room.ceilingTextureID);
                    pd.wallpaintRGB = "";
                    // The ceiling uses the same polygon area as the floor, so a room with the same
                    // product on floor and ceiling ends with one entry holding twice the polygon
                    // area.
                    pd.area = DrawRoomScript.drawRoomScript.shareMathD.PolygonAreas(ShareMethods.ReturnRoomPointDto(_room.PointGUIDList).ToArray()) / ShareMethods.exceptNum / ShareMethods.exceptNum;
                    // Like the floor, the ceiling product comes from a single fnGetProducts call
                    // and is used without a null check.
                    Products pls = CSencesController.Instance.fnGetProducts(_room.ceilingTextureID, null, null);
                    pd.IfShowPrice = pls.CanSell;
                    pd.imagepath = pls.SmallImageURL;
                    pd.name = pls.Name;
                    pd.isWucai = 1;
                    pd.price = pls.DefaultFinallyPrice;
                    pd.productPriceID = pls.DefaultPriceID + "";
                    pd.count = 1;// count查询数据库
                    pd.amount = pls.DefaultFinallyPrice;
                    pros.Add(pd);
                }
                else
                {
                    GetProductsData(pros, _room.ceilingTextureID, false).area += DrawRoomScript.drawRoomScript.shareMathD.PolygonAreas(ShareMethods.ReturnRoomPointDto(_room.PointGUIDList).ToArray()) / ShareMethods.exceptNum / ShareMethods.exceptNum;
                }
            }

            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetProductAndWuCaiList ceiling end");
            // The final pass runs only when something was collected, so an empty room makes no
            // further lookup.
            if (pros.Count > 0)
            {
                foreach (ProductDtos pro in pros)//计算个数 通过位置或者房屋的面积算出产品个数
                {
                    // Example: area 2500000 with AreaSizeSquareMeters 0.5 gives 2500000 / 1000000
                    // / 0.5 = 5, so count 5; area 2600000 gives 5.2, rounded up to 6. Entries with
                    // no area or no AreaSizeSquareMeters keep the count built earlier, and amount
                    // is not recomputed here.
                    if (pro.AreaSizeSquareMeters > 0 && pro.area > 0)
                    {
                        pro.count = (int)Mathf.Ceil((float)(pro.area / 1000000 / pro.AreaSizeSquareMeters));
                    }
                }
                // One more batch fetch covers every product ID now in the list, including
                // openings, sub-textures and BoDaXian entries that were created with little
                // descriptive data.
                Dictionary<int, Products> priceDictionary2 = new Dictionary<int, Products>();
                List<string> proids2 = new List<string>();//获取所有ID
                foreach (ProductDtos proGuid in pros)
                {
                    if (!proids2.Contains(proGuid.productID + ""))
                    {
                        proids2.Add(proGuid.productID + "");
                    }
                }
                CSencesController.Instance.GetProductInfoByProducts(string.Join(",", proids2.ToArray()), out priceDictionary2);
                foreach (ProductDtos pro in pros)//断定是否可以购买
                {
                    // Found products get their sale flag, image path, name and crossed price
                    // refreshed; price, amount and count stay as computed above.
                    if (priceDictionary2.ContainsKey(pro.productID))
                    {
                        Products p1 = priceDictionary2[pro.productID];
                        pro.IfShowPrice = p1.CanSell;
                        pro.imagepath = p1.SmallImageURL;//图片路径
                        pro.name = p1.Name;//名称
                        pro.CrossedPrice = p1.DefaultCrossedPrice;//划线价格
                    }
                    else
                    {
                        // A product the lookup did not return is marked as not showing a price, so
                        // it is never left with a sale flag from an earlier step.
                        pro.IfShowPrice = false;
                    }
                }
            }
            // The closing log line is written only on the non-null path, after pros holds the
            // complete list for the room.
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetProductAndWuCaiList end");
        }
    }
}
