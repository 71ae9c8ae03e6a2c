/*
 * Builds three kinds of data for the current design: the material options shared by products in
 * the clicked room, with a batch recolour that applies them; a per-room summary of images and
 * product IDs for sharing; and a detail list of wall, floor and ceiling areas, tile counts and
 * wall openings. GetChangeTextures stores the room's option details and prices in the
 * changeColorPriceOptionDetailsList and changeColorPriceList fields, and BatchChangeTexture reads
 * only those fields, so the former must run first for the same clicked room.
 * ReturnHouselayoutGetDetailed runs saveHouselayoutGetDetailedList, which takes a plan screenshot
 * through NumCutImage before it walks each live room, and then sends the finished list as JSON to
 * CSencesController. Wall areas are computed per wall and also written back onto each wall's
 * WallmeshAArea, so the two area methods share that field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public partial class ShareMethods : MonoBehaviour
{
    /// <summary>
    /// 当前房间有哪些编辑选项材质
    /// </summary>
    /// <returns></returns>
    List<Textures> GetChangeTextures()
    {
        // Result is one entry per distinct option Title, kept only when at least two placed
        // products in the clicked room carry that title, e.g. title A on products 5 and 7 with one
        // copy of each gives productCount 2 and is kept, while one copy of product 5 alone gives 1
        // and is dropped.
        List<Textures> textureList = new List<Textures>();

        // Distinct product IDs of the clicked room, used only to build the comma-joined query
        // string, so a product placed three times is queried once.
        List<string> productIDList = new List<string>();

        foreach (RoomProductDto cPruductDto in currentProgramData.RoomProductDtoList)
        {
            // Null and soft-deleted rows (DeleteStatus 1) are skipped here and in the counting
            // pass below, so both passes see the same set of products.
            if (cPruductDto == null || cPruductDto.DeleteStatus == 1) continue;
            if (cPruductDto.RoomDtoGuid != currentClickRoomGUID) continue;

            if (!productIDList.Contains(cPruductDto.productID))
                productIDList.Add(cPruductDto.productID);
        }
        // Joined as "5,7,9"; with no products in the room this is an empty string that is still
        // passed to both queries.
        string productIDS = string.Join(",", productIDList.ToArray());

        //获取当前房间里面所有产品选项信息
        changeColorPriceOptionDetailsList = CSencesController.Instance.fnGetD3ProductPriceOptionDetailByProductIDs(productIDS);
        // Both lists are kept in fields rather than returned, because BatchChangeTexture reads
        // them later to find texture IDs and matching prices.
        changeColorPriceList = CSencesController.Instance.fnGetProductPriceAndDetails(productIDS);

        // Tracks titles already turned into a Textures entry so each title gets exactly one entry
        // and later rows only update it.
        List<string> titleStrList = new List<string>();
        foreach (ProductPriceOptionDetails cInfo in changeColorPriceOptionDetailsList)
        {
            // A title seen for the first time creates its entry with titleCount 1 and productCount
            // 0; productCount is filled only by the later pass over placed products.
            if (!titleStrList.Contains(cInfo.Title))
            {
                Textures cTextures = new Textures();
                cTextures.title = cInfo.Title;
                cTextures.productIDs = new List<string>();
                // The option row's productID is appended to an empty string so it can be compared
                // with the string productID on RoomProductDto.
                cTextures.productIDs.Add(cInfo.productID + "");
                cTextures.titleCount = 1;
                cTextures.productCount = 0;
                textureList.Add(cTextures);
                titleStrList.Add(cInfo.Title);
            }
            else
            {
                // The loop goes on after the match, but titleStrList keeps titles unique, so only
                // one entry can match.
                foreach (Textures cTextures in textureList)
                {
                    if (cTextures.title == cInfo.Title)
                    {
                        // titleCount counts option rows for the title, including repeats for one
                        // product, while productIDs stays distinct.
                        cTextures.titleCount++;
                        if (!cTextures.productIDs.Contains(cInfo.productID + ""))
                            cTextures.productIDs.Add(cInfo.productID + "");
                    }
                }
            }
        }

        //获取使用了哪些产品
        foreach (RoomProductDto cPruductDto in currentProgramData.RoomProductDtoList)
        {
            // Same filter as the first pass: only live products in the clicked room are counted.
            if (cPruductDto == null || cPruductDto.DeleteStatus == 1) continue;
            if (cPruductDto.RoomDtoGuid != currentClickRoomGUID) continue;
            // A product counts once for every title group whose productIDs contain it, and each
            // placed copy counts separately, so two copies of one product give productCount 2.
            foreach (Textures cTextures in textureList)
            {
                if (cTextures.productIDs.Contains(cPruductDto.productID))
                {
                    cTextures.productCount++;
                }
            }
        }

        //产品数量不大于1则不显示
        for (int i = textureList.Count - 1; i >= 0; i--)
        {
            Textures cTextures = textureList[i];
            // A title shared by one or zero placed products has nothing to batch-change and is
            // removed.
            if (cTextures.productCount <= 1)
            {
                textureList.Remove(cTextures);
            }
        }

        return textureList;
    }

    /// <summary>
    /// 批量换色
    /// </summary>
    /// <param name="name"></param>
    public void BatchChangeTexture(string name)
    {
        // Sets beginBatchChangeTexture and shows the loading state before any model or texture
        // work; neither is reset in this method.
        shareMethods.AddLogStrMessage("BatchChangeTexture name = " + name, false);
        beginBatchChangeTexture = true;
        CUserInterface.fnSetLoading("1");

        //查找匹配的材质ID列表
        List<string> textureIDList = new List<string>();
        // Filled below from the service, keyed by the texture ID as a string, so lookups must
        // append an empty string to the numeric textureID.
        Dictionary<string, ProductModelTextures> textureList = new Dictionary<string, ProductModelTextures>();
        List<string> priceIDList = new List<string>();
        // Texture IDs are collected only for rows whose Title equals the chosen name and whose
        // textureID is positive; price IDs are collected from every row regardless of title.
        foreach (ProductPriceOptionDetails cInfo in changeColorPriceOptionDetailsList)
        {
            if (cInfo != null && cInfo.textureID > 0)
            {
                // A texture ID already in the list is skipped, so the query string holds each
                // texture once even if several products share it.
                if (!textureIDList.Contains(cInfo.textureID + ""))
                {
                    if (cInfo.Title == name)
                    {
                        textureIDList.Add(cInfo.textureID + "");
                    }
                }
            }
            if (cInfo != null && cInfo.priceID > 0)
            {
                if (!priceIDList.Contains(cInfo.priceID + ""))
                {
                    priceIDList.Add(cInfo.priceID + "");
                }
            }
        }
        string textureIDS = string.Join(",", textureIDList.ToArray());
        // Any texture ID the service does not return is simply absent from the dictionary, and
        // rows using it are skipped by the ContainsKey check below.
        textureList = CSencesController.Instance.fnGetProductModelTexturesListProductIDs(textureIDS);


        shareMethods.AddLogStrMessage("BatchChangeTexture 222", false);
        // Each option row with the chosen title is applied to every live product in the clicked
        // room whose productID matches that row.
        foreach (ProductPriceOptionDetails cInfo in changeColorPriceOptionDetailsList)
        {
            if (cInfo == null || cInfo.Title != name)
                continue;

            foreach (RoomProductDto cProduct in currentProgramData.RoomProductDtoList)
            {
                if (cProduct == null || cProduct.DeleteStatus == 1) continue;
                if (cProduct.RoomDtoGuid != currentClickRoomGUID) continue;
                // One option row can match several placed copies of the same product in the
                // clicked room, and each copy is updated.
                if (cProduct.productID != cInfo.productID + "") continue;

                // The scene object is looked up by the product's GUID, and getXNT resolves the
                // object that carries FurnitureInfo3D; products without that component or its
                // dtoParms are left unchanged.
                GameObject cGObj = GetProduct3DGObj(cProduct.gUID);
                GameObject cHuXing = CHouse3D_Drag.getXNT(cGObj);
                if (cHuXing != null && cHuXing.GetComponent<FurnitureInfo3D>() != null
                    && cHuXing.GetComponent<FurnitureInfo3D>().dtoParms != null)
                {
                    // A missing texture key or a null texture entry leaves the product unchanged,
                    // including its price.
                    if (textureList.ContainsKey(cInfo.textureID + ""))
                    {
                        if (textureList[cInfo.textureID + ""] != null)
                        {
                            //获取priceID
                            ProductPriceDto cPrice = null;
                            // Finds the price row the product currently uses by comparing the
                            // numeric ID, turned into a string, with productPriceID.
                            foreach (ProductPriceDto cPriceTemp in changeColorPriceList)
                            {
                                if (cPriceTemp.ID + "" == cProduct.productPriceID)
                                {
                                    cPrice = cPriceTemp;
                                    break;
                                }
                            }
                            // Rebuilds the product's option title string with the chosen name in
                            // place of each detail whose BindType is 1, e.g. details "Walnut"
                            // (BindType 1) and "Large" with name "Oak" give "Oak_Large".
                            List<string> titleStrList = new List<string>();
                            if (cPrice != null)
                            {
                                // Details that are null or have an empty title add nothing, so
                                // they do not appear in the joined string.
                                foreach (ProductPriceDetailDto cDetail in cPrice.details)
                                {
                                    if (cDetail == null || string.IsNullOrEmpty(cDetail.title)) continue;
                                    if (cDetail.BindType == 1)
                                    {
                                        titleStrList.Add(name);
                                    }
                                    else
                                    {
                                        titleStrList.Add(cDetail.title);
                                    }
                                }
                            }
                            // If no current price was found, titleStrList stays empty and titleStr
                            // is "", which matches only a price whose detailsTitleStr is also
                            // empty.
                            string titleStr = string.Join("_", titleStrList.ToArray());


                            ProductPriceDto newPrice = null;
                            foreach (ProductPriceDto cPrice2 in changeColorPriceList)
                            {
                                // The replacement price must match both the rebuilt title string
                                // and the same product, so options from another product with the
                                // same titles are not picked.
                                if (titleStr == cPrice2.detailsTitleStr && cPrice2.productID == cInfo.productID)
                                {
                                    newPrice = cPrice2;
                                    break;
                                }
                            }
                            // Without a matching price row the product keeps its price, model and
                            // texture untouched.
                            if (newPrice != null)
                            {
                                cProduct.productPriceID = newPrice.ID + "";
                                cProduct.price = newPrice.FinallyPrice;

                                ProductModelTextures cProductTextures = textureList[cInfo.textureID + ""];
                                FurnitureInfo3D cFurnitureInfo3D = cHuXing.GetComponent<FurnitureInfo3D>();
                                // When the chosen texture belongs to a different model, the
                                // product's model, makeup ID and scene object are all replaced;
                                // otherwise only the texture is swapped on the existing object.
                                if (cProduct.ModelID != cProductTextures.ModelID)
                                {
                                    cProduct.ModelID = cProductTextures.ModelID;
                                    cProduct.MakeupID = cProductTextures.ID;
                                    // The old object is destroyed at once so it is gone before the
                                    // replacement model is downloaded and placed.
                                    DestroyImmediate(cGObj);
                                    ProductModels cProductModel = CSencesController.Instance.fnGetProductModels(cProduct.ModelID);
                                    // The model's makeup list is cut down to the single chosen
                                    // texture before the model is downloaded.
                                    cProductModel.ModelMakeUPList.Clear();
                                    cProductModel.ModelMakeUPList.Add(cProductTextures);

                                    // dtoParms.ModelList is reset to hold only the new model,
                                    // creating the list if it was null.
                                    if (cFurnitureInfo3D.dtoParms.ModelList != null)
                                    {
                                        cFurnitureInfo3D.dtoParms.ModelList.Clear();
                                    }
                                    else
                                    {
                                        cFurnitureInfo3D.dtoParms.ModelList = new List<ProductModels>();
                                    }
                                    cFurnitureInfo3D.dtoParms.ModelList.Add(cProductModel);

                                    FurnitureData bidDate = new FurnitureData();
                                    // coordinate is stored as "x_y"; each part is parsed and
                                    // divided by exceptNum to give the 2D location passed with the
                                    // download.
                                    string[] coordinateSplit = cProduct.coordinate.Split('_');
                                    bidDate.furLocation = new Vector2(DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(coordinateSplit[0]) / exceptNum,
                                        DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(coordinateSplit[1]) / exceptNum);
                                    bidDate.GUID = cProduct.gUID;
                                    // Model download and placement finish asynchronously in the
                                    // DownLoadModelCallBackTo callback, using the GUID and
                                    // location set just above.
                                    DownloadManage.downloadManage.downloadModelAssetCallBackTo(cProductModel, CHouse3D.cHouse3D.DownLoadModelCallBackTo, bidDate, cFurnitureInfo3D);
                                }
                                else
                                {
                                    // Same model: the makeup ID is set straight from the option
                                    // row's textureID.
                                    cProduct.MakeupID = cInfo.textureID + "";

                                    // Assumes dtoParms.ModelList has an entry at index 0; its
                                    // makeup list is reduced to the chosen texture before the
                                    // texture coroutine applies it to the existing object.
                                    cFurnitureInfo3D.dtoParms.ModelList[0].ModelMakeUPList.Clear();
                                    cFurnitureInfo3D.dtoParms.ModelList[0].ModelMakeUPList.Add(cProductTextures);
                                    StartCoroutine(CHouse3D.cHouse3D.DownLoadTexture(cGObj, cProductTextures, cFurnitureInfo3D.dtoParms));
                                }
                            }
                        }
                    }
                }
            }
        }

        shareMethods.AddLogStrMessage("BatchChangeTexture end", false);
    }

    /// <summary>
    /// 房间数据USER中结构存储分享所需的数据
    /// </summary>
    /// <param name="houseLayoutSolutionDto"></param>
    public void GetShareAIRoomData(HouseLayoutSolutionDto houseLayoutSolutionDto)
    {
        // Replaces any existing houseAIRoomData, so the summary always reflects only the rooms in
        // RoomList at call time.
        houseLayoutSolutionDto.houseAIRoomData = new AIRoomData();
        List<AIRoomS> AIRoomSList = new List<AIRoomS>();
        // Every room in RoomList is included; no DeleteStatus check is made here.
        foreach (RoomDto cRoomDto in houseLayoutSolutionDto.RoomList)
        {
            AIRoomS aIRoomS = new AIRoomS();
            List<AIRoomImage> aIRoomImageList = new List<AIRoomImage>();
            aIRoomS.GUID = cRoomDto.gUID;
            aIRoomS.RoomType = cRoomDto.romeTypeCode;
            aIRoomS.StyleID = cRoomDto.roomStyleID;


            // Counts images matched to this room so that the first match can be flagged as the
            // main photo.
            int index = 0;


            // Screenshots are matched to the room by RoomGUID; a room with none gets an empty
            // image list.
            foreach (D3ProductScreenshotRelationshipDto cSolutionTextureDto in houseLayoutSolutionDto.solutionTextures)
            {
                if (cSolutionTextureDto.RoomGUID == cRoomDto.gUID)
                {
                    index++;
                    AIRoomImage aIRoomImage = new AIRoomImage();
                    aIRoomImage.downLoadUrl = cSolutionTextureDto.downLoadUrl;
                    aIRoomImage.SmallImageUrl = cSolutionTextureDto.SmallImageUrl;
                    // Only the first matching image gets isMainPhoto "1"; every later one gets
                    // "0", so order in solutionTextures decides the main photo.
                    if (index == 1)
                    { aIRoomImage.isMainPhoto = "1"; }
                    else { aIRoomImage.isMainPhoto = "0"; }
                    aIRoomImageList.Add(aIRoomImage);
                }
            }
            List<string> productIDsList = new List<string>();

            List<ProductDtos> productList = null;
            // GetProductAndWuCaiList fills productList through its out parameter; each entry's
            // productID is stored as a string.
            CHouse3D.cHouse3D.GetProductAndWuCaiList(cRoomDto, out productList);
            foreach (ProductDtos products_ in productList)
            {
                productIDsList.Add(products_.productID.ToString());
            }

            // Product IDs are added without removing duplicates, so a product listed twice appears
            // twice.
            aIRoomS.Products = productIDsList;
            aIRoomS.Images = aIRoomImageList;
            AIRoomSList.Add(aIRoomS);
        }
        houseLayoutSolutionDto.houseAIRoomData.AIRoomS = AIRoomSList;
    }


    /// <summary>
    /// 明细表数据获取
    /// </summary>
    public IEnumerator ReturnHouselayoutGetDetailed()
    {
        DetailedList detailedList = new DetailedList();

        // Waits for the whole detail-list build, including the screenshot, before reading
        // currentProgramData.DetailedList.
        yield return StartCoroutine(saveHouselayoutGetDetailedList());
        // Serializes the whole list built by saveHouselayoutGetDetailedList, including MainImage
        // and every room entry.
        string InformationSend = Newtonsoft.Json.JsonConvert.SerializeObject(currentProgramData.DetailedList);
     
        // The JSON string is handed to CSencesController; nothing is returned from this coroutine.
        CSencesController.Instance.fnGetShopsDataFromU3D(InformationSend);
 
    }
    public IEnumerator saveHouselayoutGetDetailedList()
    {
        shareMethods.AddLogStrMessage("saveHouselayoutGetDetailedList begin", false);
        // A fresh list is built and only assigned to currentProgramData.DetailedList at the very
        // end, so readers see either the old list or the finished one.
        DetailedList detailedList = new DetailedList(); ;
        detailedList.Rooms = new List<DetailedRoom>();
        // NumCutImage writes MainImage and MainImageName into currentProgramData.DetailedList, so
        // the screenshot must finish before these two fields are copied on the next line.
        yield return StartCoroutine(NumCutImage(true));
        detailedList.MainImage = currentProgramData.DetailedList.MainImage; detailedList.MainImageName = currentProgramData.DetailedList.MainImageName;

        // Totals start at zero and each room adds its rounded wall, ceiling and floor areas.
        detailedList.AllCeilArea = 0; detailedList.AllWallArea = 0; detailedList.AllFloorArea = 0;/*计算整个户型的天花板，墙体   地板总面积*/
        shareMethods.AddLogStrMessage("saveHouselayoutGetDetailedList begin 111", false);
        foreach (RoomDto cRoomDto in currentProgramData.RoomList)
        {
            // Null and soft-deleted rooms are left out of both the room list and the totals.
            if (cRoomDto == null || cRoomDto.DeleteStatus == 1) continue;
            DetailedRoom detailedRoom = new DetailedRoom();
            detailedRoom.RoomTypeCode = cRoomDto.romeTypeCode;

            double WallArea = 0; double CeilArea = 0;/*总墙面积   总天花板面积*/
            // getWallmeshAArea also writes WallmeshAArea on each wall, and
            // getDetaiedListWallDataList below may write it again with its own calculation.
            WallArea = getWallmeshAArea(cRoomDto);
            // Round-trips through "0.00" to keep two decimals, e.g. 23.4567 becomes 23.46, before
            // the value is stored and added to the total.
            WallArea = double.Parse(WallArea.ToString("0.00"));
            detailedRoom.WallArea = WallArea;
            detailedList.AllWallArea += WallArea;
            // Ceiling area is the floor label's area; the same figure is used for floor and
            // ceiling in the room entry and in both totals.
            CeilArea = getroomArea(cRoomDto);
            CeilArea = double.Parse(CeilArea.ToString("0.00"));
            detailedRoom.CeilArea = CeilArea;
            detailedRoom.FloorArea = CeilArea;
            detailedRoom.FloorData.Area = CeilArea;
            detailedRoom.CeilData.Area = CeilArea;
            detailedList.AllCeilArea += CeilArea;
            detailedList.AllFloorArea += CeilArea;
            detailedRoom.WallDataList = getDetaiedListWallDataList(cRoomDto);


            // Floor material details are filled only when floorTextureID is non-empty and not "0"
            // and FloorTex exists; otherwise Count and Specification keep their defaults.
            if (cRoomDto.floorTextureID != null && cRoomDto.floorTextureID.Length > 0 && cRoomDto.floorTextureID != "0" && cRoomDto.FloorTex != null)
            {
                Products cFloorDTO = CSencesController.Instance.fnGetProducts(cRoomDto.floorTextureID);

                detailedRoom.FloorData.Specification = cRoomDto.FloorTex.TexSize;
                detailedRoom.FloorData.Area = CeilArea;
                // TexSize is read as "width_length", e.g. "600_600".
                string[] floorSpecificationSplit = detailedRoom.FloorData.Specification.Split('_');
                float floorSpecx = float.Parse(floorSpecificationSplit[0]);
                float floorSpecy = float.Parse(floorSpecificationSplit[1]);

                if (cFloorDTO != null)
                {
                    detailedRoom.FloorData.CategoryName = cFloorDTO.categoryName;
                    detailedRoom.FloorData.ProductID = int.Parse(cFloorDTO.ID);
                    //防止规格是0时候报错
                    if (floorSpecx == 0 || floorSpecy == 0)
                    {
                        if (cFloorDTO.proSort == ProduceSortList.defaultDiZhuanID)
                        {
                            floorSpecx = 600;
                            floorSpecy = 600;
                        }
                        else if (cFloorDTO.proSort == ProduceSortList.defaultDiBanID)
                        {
                            floorSpecx = 900;
                            floorSpecy = 125;
                        }
                    }


                }

                // One tile's area from sizes divided by 1000, e.g. 600 by 600 gives 0.36.
                float floorInGround = floorSpecx / 1000f * floorSpecy / 1000f;
                float floorGroundCount = (float)CeilArea / floorInGround;
                // The count is truncated, e.g. area 12.5 over 0.36 gives 34.72 and a count of 34.
                detailedRoom.FloorData.Count = (int)floorGroundCount;
            }

            // Ceiling details follow the same gate as the floor, with the ceiling texture ID and
            // CeilingTex.
            if (cRoomDto.ceilingTextureID != null && cRoomDto.ceilingTextureID.Length > 0 && cRoomDto.ceilingTextureID != "0" && cRoomDto.CeilingTex != null)
            {
                Products cCeilinfDTO = CSencesController.Instance.fnGetProducts(cRoomDto.ceilingTextureID);

                detailedRoom.CeilData.Specification = cRoomDto.CeilingTex.TexSize;
                detailedRoom.CeilData.Area = CeilArea;
                string[] floorSpecificationSplit = detailedRoom.CeilData.Specification.Split('_');
                float floorSpecx = float.Parse(floorSpecificationSplit[0]);
                float floorSpecy = float.Parse(floorSpecificationSplit[1]);

                if (cCeilinfDTO != null)
                {
                    detailedRoom.CeilData.CategoryName = cCeilinfDTO.categoryName;
                    detailedRoom.CeilData.ProductID = int.Parse(cCeilinfDTO.ID);
                    //防止规格是0时候报错
                    if (floorSpecx == 0 || floorSpecy == 0)
                    {
                        floorSpecx = 300;
                        floorSpecy = 300;
                    }
                }
                float ceilInGround = floorSpecx / 1000f * floorSpecy / 1000f;
                float floorGroundCount = (float)CeilArea / ceilInGround;
                // Same truncation as the floor, e.g. 12.5 over 0.09 gives 138.88 and a count of
                // 138.
                detailedRoom.CeilData.Count = (int)floorGroundCount;
            }
            else
            {
                // A ceiling without a usable texture gets ProductID 0 and a single-space
                // CategoryName.
                detailedRoom.CeilData.ProductID = 0;
                detailedRoom.CeilData.CategoryName = " ";
            }

            // Only a null floorTextureID sets these fields; an empty or "0" ID leaves them at
            // their defaults.
            if (cRoomDto.floorTextureID == null)
            {
                detailedRoom.FloorData.ProductID = 0;
                detailedRoom.FloorData.CategoryName = " ";
            }
            // A null ceiling ID also clears Specification and Count, on top of what the else
            // branch above set.
            if (cRoomDto.ceilingTextureID == null)
            {
                detailedRoom.CeilData.Specification = "";
                detailedRoom.CeilData.Count = 0;
            }

            detailedList.Rooms.Add(detailedRoom);
        }
        shareMethods.AddLogStrMessage("saveHouselayoutGetDetailedList end", false);
        // Replaces the whole DetailedList, so the values set by NumCutImage survive only through
        // the copy made earlier.
        currentProgramData.DetailedList = detailedList;
    }


    /// <summary>
    /// Returns one entry per wall GUID whose wall data is found; unknown GUIDs are skipped, so the
    /// list can be shorter than WallGUIDList.
    /// </summary>
    private List<DetailedListWallData> getDetaiedListWallDataList(RoomDto cRoom)
    {
        List<DetailedListWallData> detaiedListWallData = new List<DetailedListWallData>();
        // WallHolesArea is declared outside the wall loop and reset for each wall, so it holds
        // only the openings of the current wall.
        float WallHolesArea = 0;
        foreach (string cRommGuid in cRoom.WallGUIDList)
        {
            WallHolesArea = 0;
            // totalWallArea is reset for each wall, so each entry's Area holds only that wall's
            // WallmeshAArea.
            float totalWallArea = 0;
            DetailedListWallData WallDataList = new DetailedListWallData();
            DetailedListDoorWinHole wallBing = new DetailedListDoorWinHole();
            DetailedListDoorWinHole wallMen = new DetailedListDoorWinHole();
            DetailedListDoorWinHole wallDong = new DetailedListDoorWinHole();
            float LengthMm = 0;

            RoomWallDto cWallDto = GetWallDataByGUID(cRommGuid);
            if (cWallDto != null)
            {
                RoomPointDto cPointA = null;
                RoomPointDto cPointB = null;
                // LengthMm stays 0 when either endpoint is missing, and that 0 is then used for
                // every opening's right margin on this wall.
                GetWallBeginAndEndPoint(cWallDto, out cPointA, out cPointB);  /*获得墙头两个点*/
                if (cPointA != null && cPointB != null)
                {
                    Vector2 pointA = new Vector2((float)cPointA.x, (float)cPointA.y);
                    Vector2 pointB = new Vector2((float)cPointB.x, (float)cPointB.y);
                    LengthMm = Vector2.Distance(pointA, pointB);/*墙体（当前）长度*/
                }
                if (cWallDto != null && cWallDto.WallWindowList != null && cWallDto.WallWindowList.Count > 0)
                {
                    /*计算窗集合*/
                    foreach (RoomWallWindowDto cWallWindowDto in cWallDto.WallWindowList)
                    {
                        // Only openings with DeleteStatus 0 are listed and subtracted from the
                        // wall area.
                        if (cWallWindowDto.DeleteStatus == 0)
                        {
                            wallDong = new DetailedListDoorWinHole();
                            // originalSize is read as three "_"-separated numbers, each divided by
                            // 1000; the first and third give the opening's area, e.g.
                            // "900_100_1200" gives 0.9 times 1.2, which is 1.08.
                            string[] winsizeSplit = cWallWindowDto.originalSize.Split('_');
                            float winLengthSplit = float.Parse(winsizeSplit[0]) / 1000f;
                            float winwidthSplit = float.Parse(winsizeSplit[1]) / 1000f;
                            float winhSplit = float.Parse(winsizeSplit[2]) / 1000f;
                            float winin = (winLengthSplit * winhSplit);
                            WallHolesArea += winin;

                            // The window's product is looked up for its category name, and
                            // realSize, not originalSize, is stored as the specification.
                            Products products = CSencesController.Instance.fnGetProducts(cWallWindowDto.doorProductID);/*门窗数据*/
                            wallDong.ProductID = cWallWindowDto.doorProductID;
                            wallDong.CategoryName = products.categoryName;
                            wallDong.Specification = cWallWindowDto.realSize;
                            wallDong.Count = cWallDto.WallWindowList.Count + 1;
                            // The top margin is houseHeight times 100 minus the opening height and
                            // marginFloor, rounded to two decimals and then multiplied by 10.
                            float shang = (float)currentProgramData.houseHeight * 100 - winhSplit - (float)cWallWindowDto.marginFloor;
                            wallDong.Up = double.Parse(shang.ToString("0.00")) * 10;/*上间距*/
                            wallDong.Down = double.Parse(cWallWindowDto.marginFloor.ToString("0.00"));/*下间距*/
                            // The left margin is distanceFromStart times 10 minus half the opening
                            // length times 10, and the right margin is what remains of the wall
                            // length times 10 after the left margin and the opening length times
                            // 10.
                            double zong = (float)cWallWindowDto.distanceFromStart * 10 - (winLengthSplit * 10 / 2);
                            wallDong.Left = double.Parse(zong.ToString("0.00"));/*左间距*/
                            double you = LengthMm * 10 - wallDong.Left - winLengthSplit * 10;
                            wallDong.Right = double.Parse(you.ToString("0.00"));/*右间距    长度-左间距-过水路长度*/

                            WallDataList.WindowsList.Add(wallDong);
                        }
                    }
                }

                if (cWallDto != null && cWallDto.WallDoorList != null && cWallDto.WallDoorList.Count > 0)
                {
                    /*计算门集合*/
                    foreach (RoomWallDoorDto cWallDoorDto in cWallDto.WallDoorList)
                    {
                        if (cWallDoorDto.DeleteStatus == 0)
                        {
                            wallMen = new DetailedListDoorWinHole();
                            // Doors are parsed and placed the same way as windows, from the first
                            // and third parts of originalSize.
                            string[] doorsizeSplit = cWallDoorDto.originalSize.Split('_');
                            float doorLengthSplit = float.Parse(doorsizeSplit[0]) / 1000f;
                            float doorwidthSplit = float.Parse(doorsizeSplit[1]) / 1000f;
                            float dorhSplit = float.Parse(doorsizeSplit[2]) / 1000f;
                            float Doorin = doorLengthSplit * dorhSplit;/*单门面积*/
                            WallHolesArea += Doorin;

                            Products products = CSencesController.Instance.fnGetProducts(cWallDoorDto.doorProductID);/*门窗数据*/
                            wallMen.ProductID = cWallDoorDto.doorProductID;
                            wallMen.CategoryName = products.categoryName;
                            wallMen.Specification = cWallDoorDto.realSize;
                            wallMen.Count = cWallDto.WallDoorList.Count + 1;

                            float shang = (float)currentProgramData.houseHeight * 100 - dorhSplit - (float)cWallDoorDto.marginFloor;
                            wallMen.Up = double.Parse(shang.ToString("0.00")) * 10;/*上间距*/
                            wallMen.Down = double.Parse(cWallDoorDto.marginFloor.ToString("0.00"));/*下间距*/
                            double zong = (float)cWallDoorDto.distanceFromStart * 10 - (doorLengthSplit * 10 / 2);
                            wallMen.Left = double.Parse(zong.ToString("0.00"));/*左间距*/
                            double you = LengthMm * 10 - wallMen.Left - doorLengthSplit * 10;
                            wallMen.Right = double.Parse(you.ToString("0.00"));/*右间距    长度-左间距-过水路长度*/

                            WallDataList.DoorsList.Add(wallMen);
                        }
                    }
                }

                if (cWallDto != null && cWallDto.WallHoleList != null && cWallDto.WallHoleList.Count > 0)
                {
                    /*计算孔集合*/
                    foreach (RoomWallHoleDto cWallWHoleDto in cWallDto.WallHoleList)
                    {
                        if (cWallWHoleDto.DeleteStatus == 0)
                        {
                            wallBing = new DetailedListDoorWinHole();
                            // Holes use the first and third parts of originalSize, the third read
                            // into holewidthSplit, for both their area and their top margin.
                            string[] holesizeSplit = cWallWHoleDto.originalSize.Split('_');
                            float holeLengthSplit = float.Parse(holesizeSplit[0]) / 1000f;
                            float holewidthSplit = float.Parse(holesizeSplit[2]) / 1000f;
                            float holeQuSplit = holeLengthSplit * holewidthSplit;
                            WallHolesArea += holeQuSplit;

                            Products products = CSencesController.Instance.fnGetProducts(cWallWHoleDto.doorProductID);/*门窗数据*/
                            wallBing.ProductID = cWallWHoleDto.doorProductID;
                            wallBing.CategoryName = products.categoryName;
                            wallBing.Specification = cWallWHoleDto.realSize;
                            wallBing.Count = cWallDto.WallHoleList.Count + 1;
                            float shang = (float)currentProgramData.houseHeight * 100 - holewidthSplit - (float)cWallWHoleDto.marginFloor;
                            wallBing.Up = double.Parse(shang.ToString("0.00")) * 10;/*上间距*/
                            wallBing.Down = double.Parse(cWallWHoleDto.marginFloor.ToString("0.00"));/*下间距*/
                            double zong = (float)cWallWHoleDto.distanceFromStart * 10 - (holeLengthSplit * 10 / 2);
                            wallBing.Left = double.Parse(zong.ToString("0.00"));/*左间距*/
                            double you = LengthMm * 10 - wallBing.Left - holeLengthSplit * 10;
                            wallBing.Right = double.Parse(you.ToString("0.00"));/*右间距    长度-左间距-过水路长度*/

                            WallDataList.HolesList.Add(wallBing);
                        }
                    }
                }





                GameObject WallGroup = GetWallGObj(cWallDto);
                GameObject NewWallGroup = null;
                // The wall's mesh child is found by the name "WallMesh_A"; without it or its
                // Renderer, the 3D branch leaves WallmeshAArea unchanged.
                NewWallGroup = GetSubGameObjectBySubName(WallGroup, "WallMesh_A");
                if (is3D)
                {
                    if (NewWallGroup != null && NewWallGroup.GetComponent<Renderer>() != null)
                    {
                        Vector3 min = NewWallGroup.GetComponent<Renderer>().bounds.min;
                        Vector3 max = NewWallGroup.GetComponent<Renderer>().bounds.max;
                        // In 3D the wall length is the horizontal diagonal of the mesh bounds (x
                        // and z) times houseHeight, minus the area of its openings.
                        double WallScendingTa = Vector2.Distance(new Vector2(min.x, min.z), new Vector2(max.x, max.z)) * (float)currentProgramData.houseHeight - WallHolesArea;/*外墙面积*/
                        // Stored on the wall with two decimals, e.g. a length of 4.0 times
                        // houseHeight 2.8 minus 1.08 of openings gives 10.12.
                        cWallDto.WallmeshAArea = double.Parse(WallScendingTa.ToString("0.00"));

                    }
                }
                else
                {
                    RoomPointDto tmpPoint_1, tmpPoint_2;
                    GetWallBeginAndEndPoint(cWallDto, out tmpPoint_1, out tmpPoint_2);
                    if (tmpPoint_1 != null && cPointB != null)
                    {
                        Vector2 pointA = new Vector2((float)tmpPoint_1.x, (float)tmpPoint_1.y);
                        Vector2 pointB = new Vector2((float)tmpPoint_2.x, (float)tmpPoint_2.y);

                        // In 2D the endpoint distance is divided by 100 before being multiplied by
                        // houseHeight and reduced by the openings' area.
                        double WallScendingTa = Vector2.Distance(pointA, pointB) / 100 * (float)currentProgramData.houseHeight - WallHolesArea;/*外墙面积*/
                        cWallDto.WallmeshAArea = double.Parse(WallScendingTa.ToString("0.00"));
                    }
                }

                // A wall texture with a non-empty ProductID other than "0" gets material details
                // and a tile count; otherwise only its area is filled.
                if (cWallDto.WallMeshATex.ProductID != null && cWallDto.WallMeshATex.ProductID.Length > 0 && cWallDto.WallMeshATex.ProductID != "0")
                {
                    totalWallArea += (float)cWallDto.WallmeshAArea;
                    Products cWallDTO = CSencesController.Instance.fnGetProducts(cWallDto.WallMeshATex.ProductID);

                    WallDataList.Area = double.Parse(totalWallArea.ToString("0.00"));
                    WallDataList.ProductID = int.Parse(cWallDto.WallMeshATex.ProductID);
                    WallDataList.Specification = cWallDto.WallMeshATex.TexSize;
                    WallDataList.CategoryName = cWallDTO.categoryName;

                    string[] WallTexSizeSplit = cWallDto.WallMeshATex.TexSize.Split('_');
                    float x = float.Parse(WallTexSizeSplit[0]);
                    float y = float.Parse(WallTexSizeSplit[1]);

                    //防止规格是0时候报错
                    if (x == 0 && y == 0)
                    {
                        x = 800;
                        y = 800;
                        WallDataList.Specification = "800_800";
                    }

                    float WallInGround = x / 1000f * y / 1000f;
                    float WallGroundCount = (float)WallDataList.Area / WallInGround;
                    // The count is truncated, e.g. area 7.2 over 0.64 gives 11.25 and a count of
                    // 11.
                    WallDataList.Count = (int)WallGroundCount;
                }
                else
                {
                    totalWallArea += (float)cWallDto.WallmeshAArea;
                    WallDataList.Area = double.Parse(totalWallArea.ToString("0.00"));
                    WallDataList.ProductID = 0;
                    // A wall without a texture product gets ProductID 0 and a single-space
                    // CategoryName, matching floors and ceilings.
                    WallDataList.CategoryName = " ";
                }
                detaiedListWallData.Add(WallDataList);
            }

        }

        // Entries follow the order of the room's WallGUIDList.
        return detaiedListWallData;
    }


    /// <summary>
    /// 获取墙面积   房间A墙   
    /// </summary>
    /// <param name="cRoom"></param>
    /// <returns></returns>
    public float getWallmeshAArea(RoomDto cRoom)
    {
        // Sum of every found wall's WallmeshAArea, each computed as wall length times houseHeight
        // minus that wall's live openings.
        float WallTotalArea = 0;
        foreach (string cRommGuid in cRoom.WallGUIDList)
        {
            // Reset for each wall, so one wall's openings never reduce another's area.
            float WallHolesArea = 0;//墙洞的面积
            RoomWallDto cWallDto = GetWallDataByGUID(cRommGuid);
            if (cWallDto != null)
            {
                if (cWallDto != null && cWallDto.WallWindowList != null && cWallDto.WallWindowList.Count > 0)
                {
                    /*计算窗集合*/
                    foreach (RoomWallWindowDto cWallWindowDto in cWallDto.WallWindowList)
                    {
                        if (cWallWindowDto.DeleteStatus == 0)
                        {
                            string[] winsizeSplit = cWallWindowDto.originalSize.Split('_');
                            // Each size part is divided by 10 and then by 100, which is the same
                            // as dividing by 1000, e.g. "1500_100_1200" gives 1.5 times 1.2, which
                            // is 1.8.
                            float winLengthSplit = float.Parse(winsizeSplit[0]) / 10f;
                            float winhSplit = float.Parse(winsizeSplit[2]) / 10f;
                            float WinInWallin = winLengthSplit / 100 * winhSplit / 100;/*单窗面积*/
                            WallHolesArea += WinInWallin;
                        }
                    }
                }
                if (cWallDto != null && cWallDto.WallDoorList != null && cWallDto.WallDoorList.Count > 0)
                {
                    /*计算门集合*/
                    foreach (RoomWallDoorDto cWallDoorDto in cWallDto.WallDoorList)
                    {
                        if (cWallDoorDto.DeleteStatus == 0)
                        {

                            string[] doorsizeSplit = cWallDoorDto.originalSize.Split('_');
                            float doorLengthSplit = float.Parse(doorsizeSplit[0]) / 10f;
                            float dorhSplit = float.Parse(doorsizeSplit[2]) / 10f;
                            float Doorin = doorLengthSplit / 100 * dorhSplit / 100;/*单门面积*/
                            WallHolesArea += Doorin;
                        }
                    }
                }
                if (cWallDto != null && cWallDto.WallHoleList != null && cWallDto.WallHoleList.Count > 0)
                {
                    /*计算孔面积集合*/
                    foreach (RoomWallHoleDto cWallWHoleDto in cWallDto.WallHoleList)
                    {
                        if (cWallWHoleDto.DeleteStatus == 0)
                        {
                            string[] holesizeSplit = cWallWHoleDto.originalSize.Split('_');
                            float holeLengthSplit = float.Parse(holesizeSplit[0]) / 10f;
                            float holewidthSplit = float.Parse(holesizeSplit[2]) / 10f;
                            float Doorin = holeLengthSplit / 100 * holewidthSplit / 100;/*单孔面积*/
                            WallHolesArea += Doorin;
                        }
                    }
                }


                // The wall object for the 3D lookup is found by GUID; its mesh child is looked up
                // by the name "wallmesh_a".
                GameObject WallGroup = getWallObjectByGUID(cWallDto.gUID);
                if (is3D)
                {
                    GameObject WallGroup1 = GetWallGObj(cWallDto);
                    GameObject NewWallGroup = null;
                    NewWallGroup = GetSubGameObjectBySubName(WallGroup, "wallmesh_a");

                    // A wall without that mesh or Renderer adds nothing to the total and keeps its
                    // previous WallmeshAArea.
                    if (NewWallGroup != null && NewWallGroup.GetComponent<Renderer>() != null)
                    {
                        Vector3 min = NewWallGroup.GetComponent<Renderer>().bounds.min;
                        Vector3 max = NewWallGroup.GetComponent<Renderer>().bounds.max;
                        // The 3D length is the diagonal of the mesh bounds on the x and z axes.
                        float WallLength = Vector2.Distance(new Vector2(min.x, min.z), new Vector2(max.x, max.z));
                        cWallDto.WallmeshAArea = (WallLength * (float)currentProgramData.houseHeight - WallHolesArea);/*外墙面积*/
                        WallTotalArea += (float)cWallDto.WallmeshAArea;
                    }
                }
                else
                {
                    RoomPointDto tmpPoint_1 = null;
                    RoomPointDto tmpPoint_2 = null;
                    GetWallBeginAndEndPoint(cWallDto, out tmpPoint_1, out tmpPoint_2);  /*获得墙头两个点*/
                    if (tmpPoint_1 != null && tmpPoint_2 != null)
                    {
                        Vector2 pointA = new Vector2((float)tmpPoint_1.x, (float)tmpPoint_1.y);
                        Vector2 pointB = new Vector2((float)tmpPoint_2.x, (float)tmpPoint_2.y);
                        float wallLength = Vector2.Distance(pointA, pointB);
                        // The 2D endpoint distance is divided by 100, e.g. 400 becomes 4.0, before
                        // multiplying by houseHeight.
                        wallLength /= 100;
                        cWallDto.WallmeshAArea = wallLength * (float)currentProgramData.houseHeight - WallHolesArea;
                        WallTotalArea += (float)cWallDto.WallmeshAArea;
                    }
                }

            }
        }
        // Not rounded here; the caller rounds the total to two decimals.
        return WallTotalArea;
    }
    /// <summary>
    /// 获取房间的面积 
    /// </summary>
    /// <param name="_room"></param>
    /// <returns></returns>
    public float getroomArea(RoomDto _room)
    {
        float roomArea = 0;
        // A room without a floor object returns 0.
        GameObject floor = GetFloorGObj(_room.gUID);
        if (floor != null)
        {
            // The area is read from the text of the floor's AreaLabel up to the "㎡" sign, e.g.
            // "12.5㎡" gives 12.5; the label must exist and start with a number.
            roomArea = float.Parse(floor.transform.Find("AreaLabel").GetComponent<UILabel>().text.Split('㎡')[0]);
        }
        return roomArea;
    }

    public IEnumerator NumCutImage(bool isSaveCutIamge)
    {
        // The house is centred and the camera aimed at all plan points before anything is
        // captured.
        Goto3DSetHouseCenterPoint();

        DrawRoomScript.drawRoomScript.cHouse3D_Set3DCam.SetCameraTargetPosition(currentProgramData.PointList, 2800f);
        shareMethods.AddLogStrMessage("CutImage begin", false);

        GlobalObject.cameraRoam.GetComponent<Camera>().enabled = false;

        // In 3D the 2D camera is switched to render to the screen with the 3D and roam cameras
        // off, so the capture shows the plan view.
        if (is3D)
        {
            GlobalObject.camera3D.gameObject.SetActive(false);
            GlobalObject.camera2D.targetTexture = null;
            GlobalObject.camera2D.GetComponent<Camera>().enabled = true;
            GlobalObject.cameraRoam.SetActive(false);
            GlobalObject.camera2D.gameObject.SetActive(true);
        }

        // Wall numbers are shown and products hidden before the frame is captured; recoverWallNume
        // is called after the images are written.
        setWallNume();

        // Waiting for end of frame lets the camera and label changes render before the pixels are
        // read.
        yield return new WaitForEndOfFrame();
        shareMethods.AddLogStrMessage("CutImage begin 11111", false);
        Texture2D cutImage = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);

        Rect rect = new Rect(0, 0, Screen.width, Screen.height);
        yield return new WaitForEndOfFrame();
        // Reads the whole screen into an RGB24 texture with no mipmaps.
        cutImage.ReadPixels(rect, 0, 0, false);
        cutImage.Apply();
        yield return cutImage;
        string imageGUID = System.Guid.NewGuid().ToString();
        cutImage.name = imageGUID;
        string url = ReturnChoosePath(imageGUID + ".png", currentProgramData.id + "").Replace(@"/Furnitures/", @"/FangAnBrowse/");
        byte[] buffer = cutImage.EncodeToPNG();
        CreateAssetsFile(url.Replace(@"file://", ""),
            buffer, buffer.Length);
        float timeout = 5;
        // Polls every 0.1 seconds until the file exists; after each wait the budget of 5 drops by
        // that frame's Time.deltaTime, and the loop ends when it runs out even if the file is
        // still missing.
        while (File.Exists(url.Replace(@"file://", "")) == false && timeout > 0)
        {
            yield return new WaitForSeconds(0.1f);
            timeout -= Time.deltaTime;
        }
        buffer = null;
        //生成小图
        Texture2D cutImage1 = shareMethods.ScaleTexture(cutImage, 608,(int)((rect.height * 608) /rect.width)) ;
        cutImage1.name = imageGUID + "_s.png";
        byte[] buffer1 = cutImage1.EncodeToPNG();
        // The small file sits beside the full image, named with the same GUID plus "_s.png".
        string smallPath = url.Replace(imageGUID + ".png", imageGUID + "_s.png");
        CreateAssetsFile(smallPath.Replace(@"file://", ""),
            buffer1, buffer1.Length);
        timeout = 5;
        while (File.Exists(smallPath.Replace(@"file://", "")) == false && timeout > 0)
        {
            yield return new WaitForSeconds(0.1f);
            timeout -= Time.deltaTime;
        }
        buffer1 = null;

        GlobalObject.cameraRoam.GetComponent<Camera>().enabled = true;
        shareMethods.AddLogStrMessage("CutImage begin 22222", false);
        yield return cutImage;
        // The full-size texture is destroyed only after both PNG files have been written or their
        // wait has run out.
        Destroy(cutImage);

        recoverWallNume();

        // DetailedList is created if missing so saveHouselayoutGetDetailedList can always copy
        // MainImage and MainImageName from it.
        if (currentProgramData.DetailedList == null)
        {
            currentProgramData.DetailedList = new DetailedList();
        }
        currentProgramData.DetailedList.MainImage = url;
        currentProgramData.DetailedList.MainImageName = imageGUID;

        shareMethods.AddLogStrMessage("CutImage end", false);

        // Restores the 3D view: the 2D camera renders back to newRenderTexture2D and is disabled,
        // and the 3D and roam cameras become active again.
        if (is3D)
        {
            GlobalObject.camera3D.gameObject.SetActive(true);
            GlobalObject.camera2D.targetTexture = GlobalObject.newRenderTexture2D;
            GlobalObject.camera2D.GetComponent<Camera>().enabled = false;
            GlobalObject.cameraRoam.SetActive(true);
            GlobalObject.camera2D.gameObject.SetActive(true);
        }
    }

    public void setWallNume()
    {
        // Runs over every room in RoomList, with no DeleteStatus check.
        foreach (RoomDto cRoomDto in currentProgramData.RoomList)
        {
            // Numbering restarts at 0 for each room and advances only for walls that have a scene
            // object, so walls with no object take no number.
            int wallN1 = 0;
            foreach (string cRoomGUID in cRoomDto.WallGUIDList)
            {
                RoomWallDto cRoomWallDto = GetWallDataByGUID(cRoomGUID);
                if (cRoomWallDto != null)
                {
                    GameObject wall = GetWallGObj(cRoomWallDto);
                    if (wall != null)
                    {
                        // The wall's "Sprite_B" child must exist and hold a UILabel; the label is
                        // scaled up two times and shows the wall's number.
                        UILabel nameLabel = wall.transform.Find("Sprite_B").gameObject.GetComponentInChildren<UILabel>();
                        nameLabel.transform.localScale = new Vector3(2.0f, 2.0f, 2.0f);
                        nameLabel.text = "" + wallN1;
                        wallN1++;
                    }
                }
            }

            if (cRoomDto.RoomProductDtoGUIDList != null && cRoomDto.RoomProductDtoGUIDList.Count > 0)
            {
                foreach (string cPGUID in cRoomDto.RoomProductDtoGUIDList)
                {
                    GameObject product = GetProductGObj(cPGUID);
                    if (product != null)
                    {
                        // Every product object of the room is hidden so only the walls and their
                        // numbers appear in the screenshot.
                        product.SetActive(false);
                    }
                }
            }
        }

    }
}
