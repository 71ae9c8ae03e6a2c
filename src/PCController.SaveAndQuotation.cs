/*
 * Builds the request that saves a house layout solution, gathers the files that go with it, and
 * forwards a set of personal-center, CAD and quotation service calls. GetSaveRoomSolutionData
 * copies a HouseLayoutSolutionDto into a SaveHouseSolutionRequestData. Screenshots are split
 * between a solution-level image list and per-room image lists, and one image is marked as main. A
 * local path is sent as a file key and an http address as a URL. uploadSolutionFilesBySolution
 * lists the local images, a JSON text dump of the dto and the http texture images to upload. Each
 * service wrapper keeps the caller's delegate in one field and reports the deserialized reply with
 * true or false.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Newtonsoft.Json;

public partial class PCController : MonoBehaviour
{
    /// <summary>
    /// Maps the dto onto a new request, reading clientData for the owner and the fields
    /// CurrentRangeType and saveHouseLogToServerRequest. It also writes effectName when the dto has
    /// a name, and it can write empty strings back into the dto's screenshot URLs. Images go in two
    /// passes: screenshots of live rooms are attached to their room, and all others, including ones
    /// with no room GUID, go to the solution-level list.
    /// </summary>
    private SaveHouseSolutionRequestData GetSaveRoomSolutionData(HouseLayoutSolutionDto dto, ClientsResponseData clientData)
    {
        SaveHouseSolutionRequestData solutionModel = new SaveHouseSolutionRequestData();

        solutionModel.SolutionUserGUID = clientData.GUID;
        // Appends to the Parameters text of the shared saveHouseLogToServerRequest field instead
        // of replacing it, so repeated calls on the same request object add one fragment each.
        saveHouseLogToServerRequest.Parameters += " SolutionUserGUID = " + clientData.GUID;        
        // Only a client whose ID is 0 has its whole record embedded. For any other ID,
        // SolutionUserGUID alone names the user.
        if (clientData.ID == 0)
        {
            solutionModel.SolutionUser = clientData;
        }       
        solutionModel.CutomerID = ZFTools.GetCustomerID();
        solutionModel.Authority = 0;
        solutionModel.DecorationStyle = dto.decorationStyleCode;
        solutionModel.GUID = dto.gUID;
        // The solution's gUID is used both as its GUID and as its JSON file key;
        // uploadSolutionFilesBySolution names its text dump after the same gUID.
        solutionModel.JsonFileKey = dto.gUID;
        

        solutionModel.Images = new List<SaveRoomRequesImagesData>();
        // One flag covers the solution list and every room list. Once a main image is seen
        // anywhere, no later fallback marks another one.
        bool hasMainImage = false;

        //获取到的房间列表
        List<string> roomguids = new List<string>();
        // Null entries and rooms with DeleteStatus 1 are left out. A screenshot whose RoomGUID
        // points at a deleted room therefore stays at solution level.
        foreach (RoomDto roomDto in dto.RoomList)
        {
            if (roomDto == null || roomDto.DeleteStatus == 1)
            {
                continue;
            }
            roomguids.Add(roomDto.gUID);
        }

        for (int i = 0; i < dto.solutionTextures.Count; i++)
        {
            // A screenshot that belongs to a live room is not added here, because the room pass
            // below adds it to that room's list. Its main-photo flag still counts, so the
            // solution-level fallback does not pick a second main image.
            if (!string.IsNullOrEmpty(dto.solutionTextures[i].RoomGUID) && roomguids.Contains(dto.solutionTextures[i].RoomGUID))
            {
                if (dto.solutionTextures[i].isMainPhoto)
                {
                    hasMainImage = true;
                }
                continue;
            }
            SaveRoomRequesImagesData imageData = new SaveRoomRequesImagesData();
            imageData.CloudRenderProgress = dto.solutionTextures[i].CloudRenderProgress;
            imageData.GUID = dto.solutionTextures[i].gUID;
            imageData.IsMainImage = dto.solutionTextures[i].isMainPhoto;
            if (imageData.IsMainImage)
            {
                hasMainImage = true;
            }
            imageData.Type = dto.solutionTextures[i].Type;
            imageData.CloudRenderID = dto.solutionTextures[i].CloudRenderID;

            if (!string.IsNullOrEmpty(dto.solutionTextures[i].downLoadUrl))
            {
                if (dto.solutionTextures[i].downLoadUrl.ToLower().IndexOf("http") != 0 && !string.IsNullOrEmpty(dto.solutionTextures[i].downLoadUrl))
                {
                    imageData.ImageFileKey = dto.solutionTextures[i].gUID;//GUID+扩展名
                    imageData.ImageUrl = "";
                }
                else
                {
                    imageData.ImageFileKey = "";
                    imageData.ImageUrl = dto.solutionTextures[i].downLoadUrl;
                }
            }
            else
            {
                imageData.ImageFileKey = "";
                imageData.ImageUrl = "";
                // An empty or null URL is written back into the dto as "". Later reads of this
                // dto, such as the http test and JSON dump in uploadSolutionFilesBySolution, then
                // see an empty string.
                dto.solutionTextures[i].downLoadUrl = "";
            }

            if (!string.IsNullOrEmpty(dto.solutionTextures[i].SmallImageUrl))
            {
                int htI = dto.solutionTextures[i].SmallImageUrl.ToLower().IndexOf("http");
                imageData.SmallImageFileKey = "";
                if (htI != 0 && !string.IsNullOrEmpty(dto.solutionTextures[i].SmallImageUrl))
                {

                    // A local thumbnail is keyed as the screenshot gUID plus "_s". For a gUID of
                    // "abc", the key becomes "abc_s", which keeps it apart from the full image's
                    // key "abc".
                    imageData.SmallImageFileKey = dto.solutionTextures[i].gUID + "_s";
                    imageData.SmallImageUrl = "";
                }
                else
                {
                    imageData.SmallImageFileKey = "";
                    imageData.SmallImageUrl = dto.solutionTextures[i].SmallImageUrl;
                }
            }
            else
            {
                imageData.SmallImageFileKey = "";
                imageData.SmallImageUrl = "";
                // As with the full image, a missing thumbnail is written back to the dto as "".
                dto.solutionTextures[i].SmallImageUrl = "";
            }

            solutionModel.Images.Add(imageData);
        }

        // If no screenshot anywhere was flagged as main, the first solution-level image becomes
        // the main one. When the solution list is empty, the choice falls to the first room that
        // has images.
        if (!hasMainImage && solutionModel.Images.Count > 0)
        {
            hasMainImage = true;
            solutionModel.Images[0].IsMainImage = true;
        }

        solutionModel.Introduction = "方案简介";
        solutionModel.CADJsonFileKey = "";
        // The default name is the prefix followed by ten digits: two each for year, month, day,
        // hour and minute of the local time at save.
        if (string.IsNullOrEmpty(dto.name))
            solutionModel.Name = "效果图" + System.DateTime.Now.ToString("yyMMddHHmm");
        else
        {
            // effectName is only updated when the dto carries a name. A generated default name
            // leaves effectName as it was.
            effectName = dto.name;
            solutionModel.Name = effectName;
        }


        solutionModel.ProviderType = dto.ProviderType;
        solutionModel.ProviderVersion = dto.ProviderVersion;
        solutionModel.IntentStatus = 1;
        // The range type comes from the controller's current state, not from the dto.
        solutionModel.SolutionRangeType = CurrentRangeType;
        solutionModel.Rooms = new List<SaveRoomRequestRoomsData>();
        // Every RoomList entry gets a room record, including rooms with DeleteStatus 1, which the
        // live-room list above excluded.
        foreach (RoomDto rdto in dto.RoomList)
        {
            SaveRoomRequestRoomsData roomModel = new SaveRoomRequestRoomsData();
            roomModel.GUID = rdto.gUID;
            roomModel.StyleID = rdto.roomStyleID;
            roomModel.ProductIDs = rdto.Products;

            //产品组
            roomModel.ProductGroups = new List<SaveRoomRequestProductGroupsData>();
            //成图
            roomModel.Images = new List<SaveRoomRequesImagesData>();
            // Gathers every screenshot whose RoomGUID equals this room's GUID, using the same
            // file-key and URL rules as the solution-level pass.
            foreach (D3ProductScreenshotRelationshipDto dtscreenshot in dto.solutionTextures)
            {
                if (dtscreenshot.RoomGUID == roomModel.GUID)
                {
                    SaveRoomRequesImagesData imageData = new SaveRoomRequesImagesData();
                    imageData.CloudRenderProgress = dtscreenshot.CloudRenderProgress;
                    imageData.GUID = dtscreenshot.gUID;
                    imageData.IsMainImage = dtscreenshot.isMainPhoto;
                    if (imageData.IsMainImage)
                    {
                        hasMainImage = true;
                    }
                    imageData.Type = dtscreenshot.Type;
                    imageData.CloudRenderID = dtscreenshot.CloudRenderID;

                    if (!string.IsNullOrEmpty(dtscreenshot.downLoadUrl))
                    {
                        // Same rule as the solution pass: a path not starting with "http" becomes
                        // a key named by the gUID, and an http address is sent as the URL.
                        if (dtscreenshot.downLoadUrl.ToLower().IndexOf("http") != 0 && !string.IsNullOrEmpty(dtscreenshot.downLoadUrl))
                        {
                            imageData.ImageFileKey = dtscreenshot.gUID;//GUID+扩展名
                            imageData.ImageUrl = "";
                        }
                        else
                        {
                            imageData.ImageFileKey = "";
                            imageData.ImageUrl = dtscreenshot.downLoadUrl;
                        }
                    }
                    else
                    {
                        imageData.ImageFileKey = "";
                        imageData.ImageUrl = "";
                        // Missing URLs are again normalized to "" in the dto itself.
                        dtscreenshot.downLoadUrl = "";
                    }
                    if (!string.IsNullOrEmpty(dtscreenshot.SmallImageUrl))
                    {
                        int htI = dtscreenshot.SmallImageUrl.ToLower().IndexOf("http");
                        imageData.SmallImageFileKey = "";
                        if (htI != 0 && !string.IsNullOrEmpty(dtscreenshot.SmallImageUrl))
                        {
                            imageData.SmallImageFileKey = dtscreenshot.gUID + "_s";
                            imageData.SmallImageUrl = "";
                        }
                        else
                        {
                            imageData.SmallImageFileKey = "";
                            imageData.SmallImageUrl = dtscreenshot.SmallImageUrl;
                        }
                    }
                    else
                    {
                        imageData.SmallImageFileKey = "";
                        imageData.SmallImageUrl = "";
                        dtscreenshot.SmallImageUrl = "";
                    }
                    roomModel.Images.Add(imageData);
                }
            }

            // Because hasMainImage is shared, only the first room with images gets a forced main
            // image, and only if no main image was seen at solution level or in an earlier room.
            if (!hasMainImage && roomModel.Images.Count > 0)
            {
                hasMainImage = true;
                roomModel.Images[0].IsMainImage = true;
            }

            //贴图替换
            roomModel.UploadTextureColorsReplacementResults = new List<SaveRoomRequesTextrueResultData>();
            // The replacement list is not filtered by room, so every room record carries the full
            // dto.roomProSubTexs list.
            foreach (RoomProductSubTexture subt in dto.roomProSubTexs)
            {
                SaveRoomRequesTextrueResultData textData = new SaveRoomRequesTextrueResultData();
                textData.GUID = subt.gUID;
                textData.TargetGUIDs = subt.roomProductGUID;
                // A MakeupID that is not a whole number leaves TextureID at 0, because TryParse
                // writes 0 on failure.
                int.TryParse(subt.MakeupID, out textData.TextureID);
                roomModel.UploadTextureColorsReplacementResults.Add(textData);
            }

            //产品
            roomModel.Products = new List<SaveRoomRequestProductsData>();
            // Products are matched to rooms by RoomGUID. A product whose RoomGUID matches no room
            // in RoomList appears in no room.
            foreach (ProductDtos pdto in dto.ProductsList)
            {
                if (pdto.RoomGUID == roomModel.GUID)
                {
                    SaveRoomRequestProductsData productModel = new SaveRoomRequestProductsData();
                    productModel.Count = pdto.count;
                    // An empty product GUID is sent for every product line.
                    productModel.GUID = "";
                    int priceId = 0;
                    // Only a positive integer price ID is sent. For example, "15" gives 15, while
                    // "0", "-3", "" or "abc" give a null PriceID.
                    if (int.TryParse(pdto.productPriceID, out priceId) && priceId > 0)
                    {
                        productModel.PriceID = priceId;
                    }
                    else
                    {
                        productModel.PriceID = null;
                    }
                    productModel.ProductID = pdto.productID;
                    roomModel.Products.Add(productModel);
                }
            }


            roomModel.Name = rdto.name;
            if (string.IsNullOrEmpty(roomModel.Name))
            {
                // Rooms without a name are sent with a fixed placeholder name instead of an empty
                // one.
                roomModel.Name = "未命名";
            }
            roomModel.GUID = rdto.gUID;
            roomModel.JsonFileKey = "";
            solutionModel.Rooms.Add(roomModel);
        }

        solutionModel.AIRooms = new List<SaveRoomRequestAIRoomsData>();

        // AI rooms are added only when houseAIRoomData and its AIRoomS list exist and are
        // non-empty; otherwise AIRooms stays an empty list. Each AI room is sent with an empty
        // product list.
        if (dto.houseAIRoomData != null && dto.houseAIRoomData.AIRoomS != null && dto.houseAIRoomData.AIRoomS.Count > 0)
        {
            foreach (AIRoomS ai in dto.houseAIRoomData.AIRoomS)
            {
                SaveRoomRequestAIRoomsData airoom = new SaveRoomRequestAIRoomsData();
                airoom.GUID = ai.GUID;
                airoom.StyleID = ai.StyleID;
                airoom.Products = new List<int>();
                solutionModel.AIRooms.Add(airoom);
            }
        }

        solutionModel.SolutionLayoutType = dto.solutionLayoutTypeCode;
        // Upload type is fixed at 1 for every request built here.
        solutionModel.SolutionUploadType = 1;

        return solutionModel;
    }


    //根据房间保存上传的文件列表
    private List<string> uploadSolutionFilesBySolution(HouseLayoutSolutionDto dto)
    {
        // Returns the files to upload for a solution. These are local screenshot and thumbnail
        // paths, a freshly written JSON text dump of the whole dto, and texture images whose URL
        // starts with "http". The dump is taken after any empty-string normalization already
        // applied to the dto.
        List<string> UploadFilespathlist = new List<string>();

        //图片和缩略图
        foreach (D3ProductScreenshotRelationshipDto ssdto in dto.solutionTextures)
        {
            // Uses the same "does not start with http" test as GetSaveRoomSolutionData, so the
            // paths listed here are the ones sent there as file keys rather than URLs.
            if (ssdto.downLoadUrl.ToLower().IndexOf("http") != 0 && !string.IsNullOrEmpty(ssdto.downLoadUrl))
            {
                UploadFilespathlist.Add(ssdto.downLoadUrl);
            }
            if (ssdto.SmallImageUrl.ToLower().IndexOf("http") != 0 && !string.IsNullOrEmpty(ssdto.SmallImageUrl))
            {
                UploadFilespathlist.Add(ssdto.SmallImageUrl);
            }
        }

        //临时保存一份txt
        string rawJson = JsonConvert.SerializeObject(dto);
        // The dump file is named after the solution gUID with a .txt extension, in a location
        // chosen by ShareMethods from the current program data id.
        string path = ShareMethods.ReturnChoosePath((dto.gUID + ".txt"), ShareMethods.currentProgramData.id.ToString());
        // On macOS, both in the editor and in a player, the path comes from
        // ReturnPanoramaChoosePath instead.
        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer)
        {
            path = ShareMethods.ReturnPanoramaChoosePath((dto.gUID + ".txt"), ShareMethods.currentProgramData.id.ToString());
        }
        // The serialized dto is written to that path before the path is added, so the upload list
        // points at a file that already holds the current dto.
        ShareMethods.CreateU3dLogFile(path, rawJson, 0);
        UploadFilespathlist.Add(path);

        //贴图，作为上传原始图片
        foreach (RoomProductSubTexture subt in dto.roomProSubTexs)
        {
            // Unlike screenshots, texture images are listed only when their URL starts with
            // "http". Null entries, deleted ones and empty URLs are skipped.
            if (subt != null && subt.DeleteStatus != 1 && !string.IsNullOrEmpty(subt.GuiZaoNiTuAnImageURL) && subt.GuiZaoNiTuAnImageURL.ToLower().IndexOf("http") == 0)
            {
                UploadFilespathlist.Add(subt.GuiZaoNiTuAnImageURL);
            }
        }

        return UploadFilespathlist;

    }

    #region 移动改版-个人中心
    /// <summary>
    /// Every service wrapper below follows this shape. The public method stores the caller's
    /// delegate in a single field and starts the service call with a success and a fail handler.
    /// Each handler deserializes the reply string into the same response type and calls the stored
    /// delegate with true or false.
    /// </summary>
    public void personGetIntroduction(personGetIntroductionCallback callback)
    {
        // The delegate lives in one field per operation. If a second request starts before the
        // first replies, both replies go to the later caller's delegate.
        mypersonGetIntroductionCallback = callback;
        UnityToService.unityToService.GetIntroducitonService(PersonalGetIntroductionSuccessCallback, PersonalGetIntroductionFailCallback);
    }

    /// <summary>
    /// With no stored delegate, the reply is neither parsed nor reported.
    /// </summary>
    private void PersonalGetIntroductionSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetIntroductionCallback != null)
        {
            GetIntroductionReponseData resData = JsonConvert.DeserializeObject<GetIntroductionReponseData>(str);
            mypersonGetIntroductionCallback(true, resData);
        }
    }

    /// <summary>
    /// The failure reply is parsed with the same response type as a success, so the delegate tells
    /// the outcomes apart only by the boolean.
    /// </summary>
    private void PersonalGetIntroductionFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetIntroductionCallback != null)
        {
            GetIntroductionReponseData resData = JsonConvert.DeserializeObject<GetIntroductionReponseData>(str);
            mypersonGetIntroductionCallback(false, resData);
        }
    }

    /// <summary>
    /// Shows a global tip through AlertGlobalTipPanel's shared instance; the timer defaults to 3
    /// seconds.
    /// </summary>
    public void showAlertMessage(string alert, float showTimer = 3.0f)
    {
        AlertGlobalTipPanel.Instance.ShowTipsMessgae(alert, showTimer);
    }

    /// <summary>
    /// Sends the reminder ID to the read-reminder service and reports a defaultData reply through
    /// mypersonReadReminderCallback.
    /// </summary>
    public void personReadReminder(int remindID, personReadReminderCallback callback)
    {
        mypersonReadReminderCallback = callback;
        UnityToService.unityToService.ReadReminderService(remindID, PersonalReadReminderSuccessCallback, PersonalReadReminderFailCallback);
    }

    private void PersonalReadReminderSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonReadReminderCallback != null)
        {
            defaultData resData = JsonConvert.DeserializeObject<defaultData>(str);
            mypersonReadReminderCallback(true, resData);
        }
    }

    private void PersonalReadReminderFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonReadReminderCallback != null)
        {
            defaultData resData = JsonConvert.DeserializeObject<defaultData>(str);
            mypersonReadReminderCallback(false, resData);
        }
    }

    /// <summary>
    /// Asks the service for version information and reports a CheckVersionReposneData reply, on
    /// both success and failure.
    /// </summary>
    public void checkVersion(checkVersionCallback callback)
    {
        myCheckVersionCallback = callback;
        UnityToService.unityToService.checkVersionService(checkVersionrSuccessCallback, checkVersionFailCallback);
    }

    private void checkVersionrSuccessCallback(string str, string userInfoStr = "")
    {
        if (myCheckVersionCallback != null)
        {
            CheckVersionReposneData resData = JsonConvert.DeserializeObject<CheckVersionReposneData>(str);
            myCheckVersionCallback(true, resData);
        }
    }

    private void checkVersionFailCallback(string str, string userInfoStr = "")
    {
        if (myCheckVersionCallback != null)
        {
            CheckVersionReposneData resData = JsonConvert.DeserializeObject<CheckVersionReposneData>(str);
            myCheckVersionCallback(false, resData);
        }
    }

    /// <summary>
    /// Passes purpose and the nullable clientMenuData through unchanged, so a null menu value
    /// reaches the service as null.
    /// </summary>
    public void personCategoryMeta(int purpose, int? clientMenuData, persontCategoryMetaCallback callback)
    {
        mypersontCategoryMetaCallback = callback;
        UnityToService.unityToService.CategoryMetaService(purpose, clientMenuData, PersonalCategoryMetaSuccessCallback, PersonalCategoryMetaFailCallback);
    }

    private void PersonalCategoryMetaSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersontCategoryMetaCallback != null)
        {
            CategoryMetaReponseData resData = JsonConvert.DeserializeObject<CategoryMetaReponseData>(str);
            mypersontCategoryMetaCallback(true, resData);
        }
    }

    private void PersonalCategoryMetaFailCallback(string str, string userInfoStr = "")
    {
        if (mypersontCategoryMetaCallback != null)
        {
            CategoryMetaReponseData resData = JsonConvert.DeserializeObject<CategoryMetaReponseData>(str);
            mypersontCategoryMetaCallback(false, resData);
        }
    }

    /// <summary>
    /// Sends the new range type to the service. This method does not change CurrentRangeType, the
    /// value GetSaveRoomSolutionData reads.
    /// </summary>
    public void personUpdateRangeType(int rangeType, personUpdateRangeTypeCallback callback)
    {
        mypersonUpdateRangeTypeCallback = callback;
        UnityToService.unityToService.UpdateRangeTypeSerivece(rangeType, PersonaUpdateRangeTypeSuccessCallback, PersonalUpdateRangeTypeFailCallback);
    }

    private void PersonaUpdateRangeTypeSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonUpdateRangeTypeCallback != null)
        {
            defaultData resData = JsonConvert.DeserializeObject<defaultData>(str);
            mypersonUpdateRangeTypeCallback(true, resData);
        }
    }

    private void PersonalUpdateRangeTypeFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonUpdateRangeTypeCallback != null)
        {
            defaultData resData = JsonConvert.DeserializeObject<defaultData>(str);
            mypersonUpdateRangeTypeCallback(false, resData);
        }
    }

    /// <summary>
    /// The four display settings are passed to the service as given, with no range check here.
    /// </summary>
    public void personUpdateCustomerPreference(int DisplayLogoOnBrochure, int DisplayLogoOnDesign, int DisplayLogoOnQuotation, int dontDisplayProductPrice, personUpdateCustomerPreferenceCallback callback)
    {
        mypersonUpdateCustomerPreferenceCallback = callback;
        UnityToService.unityToService.UpdateCustomerPreference(DisplayLogoOnBrochure, DisplayLogoOnDesign, DisplayLogoOnQuotation, dontDisplayProductPrice, PersonaUpdateCustomerPreferenceSuccessCallback, PersonalUpdateCustomerPreferenceFailCallback);
    }
    private void PersonaUpdateCustomerPreferenceSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonUpdateCustomerPreferenceCallback != null)
        {
            defaultData resData = JsonConvert.DeserializeObject<defaultData>(str);
            mypersonUpdateCustomerPreferenceCallback(true, resData);
        }
    }

    private void PersonalUpdateCustomerPreferenceFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonUpdateCustomerPreferenceCallback != null)
        {
            defaultData resData = JsonConvert.DeserializeObject<defaultData>(str);
            mypersonUpdateCustomerPreferenceCallback(false, resData);
        }
    }

    /// <summary>
    /// Reads the customer preference settings and reports them as
    /// GetCustomerPreferenceResponseData.
    /// </summary>
    public void personGetCustomerPreference(personGetCustomerPreferenceCallback callback)
    {
        mypersonGetCustomerPreferenceCallback = callback;
        UnityToService.unityToService.GetCustomerPreference(PersonaGetCustomerPreferenceSuccessCallback, PersonalGetCustomerPreferenceFailCallback);
    }

    private void PersonaGetCustomerPreferenceSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetCustomerPreferenceCallback != null)
        {
            GetCustomerPreferenceResponseData resData = JsonConvert.DeserializeObject<GetCustomerPreferenceResponseData>(str);
            mypersonGetCustomerPreferenceCallback(true, resData);
        }
    }

    private void PersonalGetCustomerPreferenceFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetCustomerPreferenceCallback != null)
        {
            GetCustomerPreferenceResponseData resData = JsonConvert.DeserializeObject<GetCustomerPreferenceResponseData>(str);
            mypersonGetCustomerPreferenceCallback(false, resData);
        }
    }

    /// <summary>
    /// Fetches AI room types, reported as AIRoomTypeReponseResultData.
    /// </summary>
    public void personGetAIRoomTypes(personGetAIRoomTypesCallback callback)
    {
        mypersonGetAIRoomTypesCallback = callback;
        UnityToService.unityToService.GetAIRoomTypeService(PersonalGetAIRoomTypesSuccessCallback, PersonalGetAIRoomTypesFailCallback);
    }

    private void PersonalGetAIRoomTypesSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetAIRoomTypesCallback != null)
        {
            AIRoomTypeReponseResultData resData = JsonConvert.DeserializeObject<AIRoomTypeReponseResultData>(str);
            mypersonGetAIRoomTypesCallback(true, resData);
        }
    }

    private void PersonalGetAIRoomTypesFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetAIRoomTypesCallback != null)
        {
            AIRoomTypeReponseResultData resData = JsonConvert.DeserializeObject<AIRoomTypeReponseResultData>(str);
            mypersonGetAIRoomTypesCallback(false, resData);
        }
    }

    /// <summary>
    /// 导出CAD
    /// </summary>
    /// <param name="solutionGUID"></param>
    /// <param name="clientGUID"></param>
    /// <param name="email"></param>
    /// <param name="format"></param>
    /// <param name="json"></param>
    /// <param name="callback"></param>
    public void persoonExportCAD(string solutionGUID, string clientGUID, string email, string format, string json, personExportCADCallback callback)
    {
        // All six export arguments are forwarded as given; the reply is reported as
        // ExportCADResponseData.
        mypersonExportCADCallback = callback;
        UnityToService.unityToService.ExportCAD(solutionGUID, clientGUID, email, format, json, PersonExportCADSuccessCallback, PersonExportCADFailCallback);
    }

    private void PersonExportCADSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonExportCADCallback != null)
        {
            ExportCADResponseData resData = JsonConvert.DeserializeObject<ExportCADResponseData>(str);
            mypersonExportCADCallback(true, resData);
        }
    }

    private void PersonExportCADFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonExportCADCallback != null)
        {
            ExportCADResponseData resData = JsonConvert.DeserializeObject<ExportCADResponseData>(str);
            mypersonExportCADCallback(false, resData);
        }
    }

    /// <summary>
    /// Forwards the ID list to GetCADImage and reports a GetCADImageResponseData reply.
    /// </summary>
    public void personGetCADImage(List<int> IDs, personGetCADImageCallback callback)
    {
        mypersonGetCADImageCallback = callback;
        UnityToService.unityToService.GetCADImage(IDs, personGetCADImageSuccessCallback, personGetCADImageFailCallback);
    }

    private void personGetCADImageSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetCADImageCallback != null)
        {
            GetCADImageResponseData resData = JsonConvert.DeserializeObject<GetCADImageResponseData>(str);
            mypersonGetCADImageCallback(true, resData);
        }
    }

    private void personGetCADImageFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetCADImageCallback != null)
        {
            GetCADImageResponseData resData = JsonConvert.DeserializeObject<GetCADImageResponseData>(str);
            mypersonGetCADImageCallback(false, resData);
        }
    }

    /// <summary>
    /// Asks for the URLs of a generated drawing by its ID and reports a
    /// GetURLsForDwgGeneratedResponseData reply.
    /// </summary>
    public void personGetURLsForDwgGenerated(int dwgID, personGetURLsForDwgGeneratedCallback callback)
    {
        mypersonGetURLsForDwgGeneratedCallback = callback;
        UnityToService.unityToService.GetURLsForDwgGenerated(dwgID, personGetURLsForDwgGeneratedSuccessCallback, personGetURLsForDwgGeneratedFailCallback);
    }

    private void personGetURLsForDwgGeneratedSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetURLsForDwgGeneratedCallback != null)
        {
            GetURLsForDwgGeneratedResponseData resData = JsonConvert.DeserializeObject<GetURLsForDwgGeneratedResponseData>(str);
            mypersonGetURLsForDwgGeneratedCallback(true, resData);
        }
    }

    private void personGetURLsForDwgGeneratedFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetURLsForDwgGeneratedCallback != null)
        {
            GetURLsForDwgGeneratedResponseData resData = JsonConvert.DeserializeObject<GetURLsForDwgGeneratedResponseData>(str);
            mypersonGetURLsForDwgGeneratedCallback(false, resData);
        }
    }

    /// <summary>
    /// 用户中心--保存导出报价单
    /// </summary>
    /// <param name="data"></param>
    /// <param name="keys"></param>
    /// <param name="callback"></param>
    public void personSaveQuotationOrder2(SaveQuotationOrder2ReqeustData data, List<string> keys, personSaveQuotationCallback callback)
    {
        // Forwards the quotation data and key list to GetSaveQuotation, then reports a
        // defaultAddData reply.
        mypersonSaveQuotationCallback = callback;
        UnityToService.unityToService.GetSaveQuotation(data, keys, PersonaSaveQuotationSuccessCallback, PersonalSaveQuotationFailCallback);
    }

    private void PersonaSaveQuotationSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonSaveQuotationCallback != null)
        {
            defaultAddData resData = JsonConvert.DeserializeObject<defaultAddData>(str);
            mypersonSaveQuotationCallback(true, resData);
        }
    }

    private void PersonalSaveQuotationFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonSaveQuotationCallback != null)
        {
            defaultAddData resData = JsonConvert.DeserializeObject<defaultAddData>(str);
            mypersonSaveQuotationCallback(false, resData);
        }
    }

    /// <summary>
    /// 用户中心--获取报价单列表
    /// </summary>
    /// <param name="guid"></param>
    /// <param name="flag"></param>
    /// <param name="pageindex"></param>
    /// <param name="pageCount"></param>
    /// <param name="callback"></param>
    public void personGetQuotationOrder(string guid, string financeAuditingFlag, int pageindex, int pageCount, personGetQuotationCallback callback)
    {
        // Passes the paging values through unchanged; the page index and count are not checked
        // here.
        mypersonGetQuotationCallback = callback;
        UnityToService.unityToService.GetQuotationOrder(guid, financeAuditingFlag, pageindex, pageCount, PersonaGetQuotationSuccessCallback, PersonalGetQuotationFailCallback);
    }

    private void PersonaGetQuotationSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetQuotationCallback != null)
        {
            GetQuotationOrderReponseData resData = JsonConvert.DeserializeObject<GetQuotationOrderReponseData>(str);
            mypersonGetQuotationCallback(true, resData);
        }
    }

    private void PersonalGetQuotationFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetQuotationCallback != null)
        {
            GetQuotationOrderReponseData resData = JsonConvert.DeserializeObject<GetQuotationOrderReponseData>(str);
            mypersonGetQuotationCallback(false, resData);
        }
    }

    /// <summary>
    /// 用户中心--报价单导出接口
    /// </summary>
    /// <param name="guid"></param>
    /// <param name="callback"></param>
    public void personExportOrder(string guid, personExportOrderCallback callback)
    {
        // Starts an export for the quotation with this guid and reports an
        // ExportExcelResponsetData reply.
        mypersonExportOrderCallback = callback;
        UnityToService.unityToService.ExportOrder(guid, PersonaExportOrderSuccessCallback, PersonalExportOrderFailCallback);
    }

    private void PersonaExportOrderSuccessCallback(string str, string userInfoStr= "")
    {
        if (mypersonExportOrderCallback != null)
        {
            ExportExcelResponsetData resData = JsonConvert.DeserializeObject<ExportExcelResponsetData>(str);
            mypersonExportOrderCallback(true, resData);
        }
    }

    private void PersonalExportOrderFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonExportOrderCallback != null)
        {
            ExportExcelResponsetData resData = JsonConvert.DeserializeObject<ExportExcelResponsetData>(str);
            mypersonExportOrderCallback(false, resData);
        }
    }

    /// <summary>
    /// Asks for the URLs of a generated spreadsheet by its ID and reports a
    /// GetURLsForExcelGeneratedResponseData reply.
    /// </summary>
    public void personGetURLsForExcelGenerated(int excelID, personGetURLsForExcelGeneratedCallback callback)
    {
        mypersonGetURLsForExcelGeneratedCallback = callback;
        UnityToService.unityToService.GetURLsForExcelGenerated(excelID, PersonalGetURLsForExcelGeneratedSuccessCallback, PersonalGetURLsForExcelGeneratedFailCallback);
    }

    private void PersonalGetURLsForExcelGeneratedSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetURLsForExcelGeneratedCallback != null)
        {
            GetURLsForExcelGeneratedResponseData resData = JsonConvert.DeserializeObject<GetURLsForExcelGeneratedResponseData>(str);
            mypersonGetURLsForExcelGeneratedCallback(true, resData);
        }
    }

    private void PersonalGetURLsForExcelGeneratedFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetURLsForExcelGeneratedCallback != null)
        {
            GetURLsForExcelGeneratedResponseData resData = JsonConvert.DeserializeObject<GetURLsForExcelGeneratedResponseData>(str);
            mypersonGetURLsForExcelGeneratedCallback(false, resData);
        }
    }

    /// <summary>
    /// 用户中心--删除报价单
    /// </summary>
    /// <param name="guid"></param>
    /// <param name="callback"></param>
    public void personDeleteOrder(string guid, personDeleteOrderCallback callback)
    {
        // Deletes the quotation with this guid and reports a defaultAddData reply.
        mypersonDeleteOrderCallback = callback;
        UnityToService.unityToService.DeleteOrder(guid, PersonaDeleteOrderSuccessCallback, PersonalDeleteOrderFailCallback);
    }

    private void PersonaDeleteOrderSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonDeleteOrderCallback != null)
        {
            defaultAddData resData = JsonConvert.DeserializeObject<defaultAddData>(str);
            mypersonDeleteOrderCallback(true, resData);
        }
    }

    private void PersonalDeleteOrderFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonDeleteOrderCallback != null)
        {
            defaultAddData resData = JsonConvert.DeserializeObject<defaultAddData>(str);
            mypersonDeleteOrderCallback(false, resData);
        }
    }


    /// <summary>
    /// Takes no arguments and reports the notes and bank details as
    /// GetQuotationOrderNoteAndBankInfoResponseData.
    /// </summary>
    public void personGetQuotationOrderNoteAndBankInfo(personGetQuotationOrderNoteAndBankInfoCallback callback)
    {
        mypersonGetQuotationOrderNoteAndBankInfoCallback = callback;
        UnityToService.unityToService.GetQuotationOrderNoteAndBankInfo(PersonaGetQuotationOrderNoteAndBankInfoSuccessCallback, PersonalGetQuotationOrderNoteAndBankInfoFailCallback);
    }

    private void PersonaGetQuotationOrderNoteAndBankInfoSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetQuotationOrderNoteAndBankInfoCallback != null)
        {
            GetQuotationOrderNoteAndBankInfoResponseData resData = JsonConvert.DeserializeObject<GetQuotationOrderNoteAndBankInfoResponseData>(str);
            mypersonGetQuotationOrderNoteAndBankInfoCallback(true, resData);
        }
    }

    private void PersonalGetQuotationOrderNoteAndBankInfoFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetQuotationOrderNoteAndBankInfoCallback != null)
        {
            GetQuotationOrderNoteAndBankInfoResponseData resData = JsonConvert.DeserializeObject<GetQuotationOrderNoteAndBankInfoResponseData>(str);
            mypersonGetQuotationOrderNoteAndBankInfoCallback(false, resData);
        }
    }

    /// <summary>
    /// Forwards the updateCompany flag with the note and bank lists, and reports the same
    /// defaultAddData type used by the other save operations.
    /// </summary>
    public void personSaveQuotationOrderNoteAndBankInfo(bool updateCompany, List<string> Notes,List<OrderNoteAndBankInfoBanks> Banks, personSaveQuotationOrderNoteAndBankInfoCallback callback)
    {
        mypersonSaveQuotationOrderNoteAndBankInfoCallback = callback;
        UnityToService.unityToService.SaveQuotationOrderNoteAndBankInfo(updateCompany, Notes, Banks, PersonaSaveQuotationOrderNoteAndBankInfoSuccessCallback, PersonalSaveQuotationOrderNoteAndBankInfoFailCallback);
    }

    private void PersonaSaveQuotationOrderNoteAndBankInfoSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonSaveQuotationOrderNoteAndBankInfoCallback != null)
        {
            defaultAddData resData = JsonConvert.DeserializeObject<defaultAddData>(str);
            mypersonSaveQuotationOrderNoteAndBankInfoCallback(true, resData);
        }
    }

    private void PersonalSaveQuotationOrderNoteAndBankInfoFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonSaveQuotationOrderNoteAndBankInfoCallback != null)
        {
            defaultAddData resData = JsonConvert.DeserializeObject<defaultAddData>(str);
            mypersonSaveQuotationOrderNoteAndBankInfoCallback(false, resData);
        }
    }

    /// <summary>
    /// 获取客户报价单PPT模板
    /// </summary>
    /// <param name="callback"></param>
    public void personGetCustomerOrderTemplatePPT(personGetCustomerOrderTemplatePPTCallback callback)
    {
        // Stores the delegate for the PPT template request and starts the service call with its
        // two handlers.
        mypersonGetCustomerOrderTemplatePPTCallback = callback;
        UnityToService.unityToService.GetCustomerOrderTemplatePPT(PersonGetCustomerOrderTemplatePPTSuccessCallback, PersonGetCustomerOrderTemplatePPTFailCallback);
    }
    #endregion
}
