/*
 * Decides how the app enters the design scene and passes login requests on to the service layer.
 * Start tunes the quality settings once from the graphics memory and CPU figures, and the object
 * survives scene loads. Each way into a design builds a PlayU3DData, serializes it into
 * curHouseLayoutJson, then switches to scene 1 or hands it to the UI. The ways in are: a new
 * design, design info JSON, the local cache file, or a downloaded solution. The cache and download
 * paths first gather the product IDs a layout uses and request the product details, and the switch
 * then waits for GetProductDetailsSuccessCallback. Request methods keep the caller's delegate in a
 * field, and the matching service callback later invokes it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine.SceneManagement;

using UnityEngine.Networking;
using System;
using System.Linq;

using System.Runtime.InteropServices;

public partial class PCController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to the live instance. OpenTemporary and the failure branches of
    /// downloadHouseJson reach the controller through this static.
    /// </summary>
    public static PCController pcController;
    [HideInInspector]
    public string pcTemporaryPath;

    private SendLogToServerRequest saveHouseLogToServerRequest;

    /// <summary>
    /// Caller delegates for pending requests, as personalLogin shows. A request method stores the
    /// delegate here and the service success or fail callback invokes it. A second request of the
    /// same kind sent before the first answers replaces the stored delegate, so only the latest
    /// caller hears back.
    /// </summary>
    private personalLoginCallback mypersonalLoginCallback;
    private personalRegisterCallback myPersonalRegisterCallback;

    private personalGetClientMenuMateDataCallback mypersonalGetClientMenuMateDataCallback;

    private getFilterDataCallback myGetFilterDataCallback;

    //新客户端
    private personGetCustomerClientsBack myPersonGetCustomerClientback;

    private perosnalCreateCustomerCallback myPersonCreateCustomerCallback;
    private perosnalDeleteCustomerCallback myPersonDeleteCustomerCallback;
    private SaveRoomCallback mysaveRoomCallback;
    private CreateOrEditCustomerProductCallback createOrEditCustomerProductCallback;
    private DeleteCustomerProductCallback myDeleteCustomerProductCallback;
    private personGetHouseLayoutSolutionDetailsCallback mypersonGetHouseLayoutSolutionDetailsCallback;

    private personDeleteHouseLayoutSolutionCallback mypersonDeleteHouseLayoutSolutionCallback;
    private personGetRenderImageCallback mypersonGetRenderImageCallback;
    private personUpdateImageWithFilterCallback mypersonUpdateImageWithFilterCallback;
    private personGetCustomerInfoCallback mypersonGetCustomerInfoCallback;
    private personUpdateCustomerInfoCallback mypersonUpdateCustomerInfoCallback;
    private personProductModelQCTestSuccessCallback mypersonProductModelQCTestSuccessCallback;
    private personProductModelQCTestFailedCallback mypersonProductModelQCTestFailedCallback;
    private personResetAndAgainBindLicenseCallback mypersonResetAndAgainBindLicenseCallback;
    private personCustomerAddCompanyLicenseCodeCallback mypersonCustomerAddCompanyLicenseCodeCallback;
    private personCustomerDeleteCompanyLicenseCodeCallback mypersonCustomerDeleteCompanyLicenseCodeCallback;
    private personGetCoinHistoryCallback mypersonGetCoinHistoryCallback;
    private personGetRemindersCallback mypersonGetRemindersCallback;
    private personGetProductsCallback mypersonGetProductsCallback;
    private personGetProductsByImageCallback mypersonGetProductsByImageCallback;
    private personExecutionLogStartCallback mypersonExecutionLogStartCallback;
    private personExecutionLogEndCallback mypersonExecutionLogEndCallback;
    private personGetCustomerMiniProductsCallback mypersonGetCustomerMiniProductsCallback;
    private personProductGetRoomTypesCallback mypersonProductGetRoomTypesCallback;
    private personProductCategoryABCsCallback mypersonProductCategoryABCsCallback;
    private personGetMenuRelationalPropertyCallback mypersonGetMenuRelationalPropertyCallback;
    private personCreateBrandSeriesCallback mypersonCreateBrandSeriesCallback;
    private personDeleteCustomerBrandSeriesCallback mypersonDeleteCustomerBrandSeriesCallback;
    private personDeleteCustomerSeriesAndProductCallback mypersonDeleteCustomerSeriesAndProductCallback;
    private personGetAllCustomerProduceBySeriesIDsCallback mypersonGetAllCustomerProduceBySeriesIDsCallback;
    private personGetAIRoomsCallback mypersonGetAIRoomsCallback;
    private personGetCategoryConfigCallback mypersonGetCategoryConfigCallback;
    private deviceLogoffCallback mydeviceLogoffCallback;
    private deviceAutoLoginCallback mydeviceAutoLoginCallback;
    private persongetRecommedingCallback mypersongetRecommedingCallbackk;
    private personAddFavoriteCallback mypersonAddFavoriteCallback;
    private personUploadFeedBackCallback mypersonUploadFeedBackCallback;
    private personDelFavoriteCallback mypersonDelFavoriteCallback;
    private personGetRenderFeesCallback mypersonGetRenderFeesCallback;
    private personGetRenderConfigCallback mypersonGetRenderConfigCallback;
    private personRenderWithNewResolutionCallback mypersonRenderWithNewResolutionCallback;
    private personGetValidResolutionForRenderIDCallback mypersonGetValidResolutionForRenderIDCallback;
    private personGetProducctDetailsCallback mypersonGetProducctDetailsCallback;
    private personGetProductParentCallback mypersonGetProductParentCallback;
    private personGetRenderCoinCallback mypersonGetRenderCoinCallback;
    private personBindLoginCallback mypersonBindLoginCallback;
    private personSendCodeCallback mypersonSendCodeCallback;
    private personGetFeeConfsCallback mypersonGetFeeConfsCallback;
    private personMemberShipQCUrlCallback mypersonMemberShipQCUrlCallback;
    private personSubmitRenderCallback mypersonSubmitRenderCallback;
    private personRenderStatusCallback mypersonRenderStatusCallback;
    private personGetIntroductionCallback mypersonGetIntroductionCallback;
    private personReadReminderCallback mypersonReadReminderCallback;
    private checkVersionCallback myCheckVersionCallback;
    private persontCategoryMetaCallback mypersontCategoryMetaCallback;
    private personUpdateRangeTypeCallback mypersonUpdateRangeTypeCallback;
    private personUpdateCustomerPreferenceCallback mypersonUpdateCustomerPreferenceCallback;
    private personGetCustomerPreferenceCallback mypersonGetCustomerPreferenceCallback;
    private personGetAIRoomTypesCallback mypersonGetAIRoomTypesCallback;
    private personExportCADCallback mypersonExportCADCallback;
    private personGetCADImageCallback mypersonGetCADImageCallback;
    private personGetURLsForDwgGeneratedCallback mypersonGetURLsForDwgGeneratedCallback;
    private personSaveQuotationCallback mypersonSaveQuotationCallback;
    private personGetQuotationCallback mypersonGetQuotationCallback;
    private personExportOrderCallback mypersonExportOrderCallback;
    private personGetURLsForExcelGeneratedCallback mypersonGetURLsForExcelGeneratedCallback;
    private personDeleteOrderCallback mypersonDeleteOrderCallback;
    private personGetQuotationOrderNoteAndBankInfoCallback mypersonGetQuotationOrderNoteAndBankInfoCallback;
    private personSaveQuotationOrderNoteAndBankInfoCallback mypersonSaveQuotationOrderNoteAndBankInfoCallback;
    private personGetCustomerOrderTemplatePPTCallback mypersonGetCustomerOrderTemplatePPTCallback;
    private PersonGetSELVELORCommunityCallBack myPersonGetSELVELORCommunityCallBack;
    private PersonGetSolutionCallBack myPersonGetSolutionCallBack;
    private PersonGetProdcutSummaCallBack myPersonGetProdcutSummaCallBack;
    private PersonGetMaterialCategoriesCallBack myPersonGetMaterialCategoriesCallBack;
    private PersonMaterialCallBack myPersonMaterialCallBack;
    private PersonFavrioutGroupsCallBack myPersonFavrioutGroupsCallBack;
    private GetGroupCategoriesCallBack myGetGroupCategoriesCallBack;
    private PersonRemoveFavrioutGroupsCallBack myPersonRemoveFavrioutGroupsCallBack;
    private PersonFavrioutRoomSolutionCallBack myPersonFavrioutRoomSolutionCallBack;
    private PersonGetCustomerUploadImagesCallBack myPersonGetCustomerUploadImagesCallBack;
    private PersonFavrioutAllGroupsCallBack myPersonFavrioutAllGroupsCallBack;
    private PersonCompanyLogosCallBack myPersonCompanyLogosCallBack;
    private PersonFavrioutGroupDetailCallBack myPersonFavrioutGroupDetailCallBack;
    private PersonScanHouseLayoutDiagramCallBack myPersonScanHouseLayoutDiagramCallBack;
    private PersonUploadFilesCallBack myPersonUploadFilesCallBack;
    private IdentifyLayoutDwgToDxfCallBack myIdentifyLayoutDwgToDxfCallBack;
    private PersonIdentityType myPersonIdentityType;
    private PersonIdentityTypeAddress myPersonIdentityTypeAddress;
    private PersonIdentityTypeName myPersonIdentityTypeName;
    private PersonRenderHousePanoramaCallBack myPersonRenderHousePanoramaCallBack;
    private PersonGenerateKrPanoNavUrlCallback myPersonGenerateKrPanoNavUrlCallback;

    private callAPIGetIsLogEnabledCallback mycallAPIGetIsLogEnabledCallback;

    private getProductSalePriceDetailsCallback mygetProductSalePriceDetailsCallback;

    private uploadAppDiagnosisCallback myUploadAppDiagnosisCallback;
    private personDeviceSendVerifyCallback mypersonDeviceSendVerifyCallback;
    private personDeviceRegisterCallback mypersonDeviceRegisterCallback;
    private personDeviceLogoff2Callback mypersonDeviceLogoff2Callback;
    private personMultiDeviceAutoLoginCallback mypersonMultiDeviceAutoLoginCallback;

    private PersonDeviceLoginAndRegisterCallback myPersonDeviceLoginAndRegisterCallback;
    private personDeviceAutoLogin2Callback mypersonDeviceAutoLogin2Callback;
    private personGetRegisterCylelixGiftPackCallBack mypersonGetRegisterCylelixGiftPackCallBack;
    private personSetIsReadRegisterCylelixGiftPackCallBack mypersonSetIsReadRegisterCylelixGiftPackCallBack;

    /// <summary>
    /// Win32 import that fills a MEMORY_INFO structure passed by reference. It binds only where
    /// kernel32 exists, so a call made on another platform fails at the call site.
    /// </summary>
    [DllImport("kernel32")]
    public static extern void GlobalMemoryStatus(ref MEMORY_INFO meminfo);

    private ulong avaliableMb;
    private float _elpise;

    /// <summary>
    /// Maps CurrentRangeType to the label stored in PlayU3DData.UserCompanyRange. Values 0, 1 and 2
    /// each have their own label; any other value, such as 5, falls back to the label for 0.
    /// </summary>
    public static string getCurrentRangeTypeString()
    {
        if (CurrentRangeType == 0)
            return "办公";
        else if (CurrentRangeType == 1)
            return "民用";
        else if (CurrentRangeType == 2)
            return "办公+民用";
        return "办公";
    }
    /// <summary>
    /// True only when CurrentRangeTypes holds exactly two entries; one entry or three entries both
    /// give false.
    /// </summary>
    public static bool IsCanRange
    {
        get
        {
            return CurrentRangeTypes.Length == 2;
        }
    }
    /// <summary>
    /// Returns true in every case, so a caller that tests it always takes the true branch.
    /// </summary>
    public static bool MemberState
    {
        get
        {
            return true;
        }
    }
    void Awake()
    {
        // Runs before any Start in the scene, so other objects can already use pcController,
        // pcTemporaryPath and clientMenuPath from their own Start.
        pcController = this;
        pcTemporaryPath = ZFTools.GetTemporaryTxtPath();

        // The menu file lives under Application.persistentDataPath, which is kept between runs of
        // the app.
        clientMenuPath = Application.persistentDataPath + "/App/Menu.txt";
    }
    private bool isSlowComputer;
    public bool IsRenderSave = false;
    void Start()
    {

        // Keeps this object alive across the scene loads it triggers itself, so the stored
        // callbacks still exist when a service answer arrives after the switch.
        DontDestroyOnLoad(gameObject);

        // Graphics memory in MB picks a texture tier. GraphyMemorize becomes masterTextureLimit,
        // where 0 is full resolution, 1 is half and 2 is quarter.
        int GraphyMemorizeChose = SystemInfo.graphicsMemorySize;

        // Together the two clauses cover every size above 512 MB. For example, 768 MB and 4096 MB
        // both land here with full-size textures and 8x antialiasing.
        if (GraphyMemorizeChose <= 1024 && GraphyMemorizeChose > 512 || GraphyMemorizeChose > 1024)
        {
            GraphyMemorize = 0;
            QualitySettings.antiAliasing = 8;

        }
        else if (GraphyMemorizeChose <= 512 && GraphyMemorizeChose > 256)
        {
            // 257 to 512 MB inclusive: half-size textures and 2x antialiasing. Exactly 512 MB
            // comes here because of the <= test.
            GraphyMemorize = 1;
            QualitySettings.antiAliasing = 2;
        }
        else if (GraphyMemorizeChose <= 256)
        {
            // 256 MB or less, including a reported 0: quarter-size textures and no antialiasing.
            GraphyMemorize = 2;
            QualitySettings.antiAliasing = 0;
        }
        QualitySettings.masterTextureLimit = GraphyMemorize;

        // A slow machine has at most two cores under 2000 MHz, or at most 512 MB of graphics
        // memory. For example, 4 cores at 1800 MHz with 2048 MB is not slow, while 2 cores at 1800
        // MHz is.
        if ((SystemInfo.processorCount <= 2 && SystemInfo.processorFrequency < 2000) || GraphyMemorizeChose <= 512)
        {
            isSlowComputer = true;
            // Finds the quality level named Fastest by index. If no level has that name, the
            // quality level stays as it was and only the two overrides below apply.
            string[] names = QualitySettings.names;
            for (int i = 0; i < names.Length; i++)
            {
                if (names[i] == "Fastest")
                {
                    QualitySettings.SetQualityLevel(i, true);
                    break;
                }
            }
            // Set after SetQualityLevel because changing the level applies that level's own
            // antialiasing and texture settings. Without these lines those settings would replace
            // the lowest values forced here.
            QualitySettings.antiAliasing = 0;
            QualitySettings.masterTextureLimit = 2;
        }

    }

    public void BeginNewDesign()
    {
        isDesignBtnClick = true;
        // Solution ID -1 with null solution and design data describes an empty design. The JSON is
        // written before CallSwitchScenes, the same order every entry path here keeps.
        curHouseLayoutJson = JsonConvert.SerializeObject(new PlayU3DData { houseLayoutSolutionID = -1, houseLayoutSolutionData = null, ProviderVersion = DesignInfoVersion.NewVersion, RoomGUID = null, DesignInfoDataJson = null, UserCompanyRange = getCurrentRangeTypeString() });
        SceneSwitchEventHandler.CallSwitchScenes(1);

    }
    //加载协程方式
    public IEnumerator LevelCoroutine(int level, string loadingstr)
    {
        // Starts the async load and yields once without keeping the AsyncOperation. The coroutine
        // therefore ends after one frame whether or not the scene has finished loading.
        SceneManager.LoadSceneAsync(level);
        yield return null;
    }
    public void LevelCoroutineV2(int level, string loadingstr)
    {

        // Shows the loading panel with loadingstr before the load starts; nothing in this method
        // closes it again.
        if (LoadingPanel.loadingPanel != null)
        {
            LoadingPanel.loadingPanel.openLoading(loadingstr);
        }
        SceneManager.LoadSceneAsync(level);
    }
    public void BeginDesignByDesignHouseLayoutInfoData(string jsonStr)
    {
        // The whole input JSON is kept as DesignInfoDataJson, and only ProvideVersion is read from
        // the parsed copy. A null or unparsable jsonStr therefore fails here or at
        // data.ProvideVersion.
        DesignHouseLayoutInfoData data = JsonConvert.DeserializeObject<DesignHouseLayoutInfoData>(jsonStr);
        isDesignBtnClick = true;
        PlayU3DData playU3DData = new PlayU3DData();
        // Same -1 solution ID and null solution data as BeginNewDesign; only the design info JSON,
        // version and client differ.
        playU3DData.houseLayoutSolutionID = -1;
        playU3DData.houseLayoutSolutionData = null;
        playU3DData.ProviderVersion = data.ProvideVersion;
        playU3DData.RoomGUID = null;
        playU3DData.DesignInfoDataJson = jsonStr;
        // Falls back to effectName when the new object carries no solution name.
        if (string.IsNullOrEmpty(playU3DData.HouseLayoutSolutionName))
        {
            playU3DData.HouseLayoutSolutionName = PCController.effectName;
        }
        // Links the design to the currently selected client when there is one. With no selected
        // client, ClientGUID keeps its default.
        ClientsResponseData clientData = ZFTools.GetCurSelectClientDataJsonStr();
        if (clientData != null)
        {
            playU3DData.ClientGUID = clientData.GUID;

        }
        playU3DData.UserCompanyRange = getCurrentRangeTypeString();
        curHouseLayoutJson = JsonConvert.SerializeObject(playU3DData);
        // Unlike the other entry paths, this one hands the JSON to
        // CUserInterface.fnLoadProgectList instead of calling a scene switch.
        CUserInterface.userInterface.fnLoadProgectList(curHouseLayoutJson);//进入正常程序

    }

    public IEnumerator OpenTemporary()
    {
        // Waits one frame before reading, so the code that started the coroutine finishes its own
        // frame first.
        yield return 0;
        // Returns without any tip when the controller or the path is missing.
        if (pcController != null && !string.IsNullOrEmpty(pcController.pcTemporaryPath))
        {
            pcController.addLogMessage("OpenTemporary path =" + pcController.pcTemporaryPath);
            string url = pcController.pcTemporaryPath;

            WWW www = new WWW(url);
            yield return www;
            if (string.IsNullOrEmpty(www.error) && www.isDone && !string.IsNullOrEmpty(www.text))
            {
                string responseStr = www.text;
                if (!string.IsNullOrEmpty(responseStr))
                {
                    try
                    {
                        // Any parse error lands in the catch below, which shows the same tip as a
                        // null result and also logs the exception message.
                        HouseLayoutSolutionDto returnProgramData = JsonConvert.DeserializeObject<HouseLayoutSolutionDto>(responseStr);

                        if (returnProgramData != null)
                        {
                            pcController.addLogMessage("OpenTemporary dto =" + returnProgramData.gUID);
                            // setSaveRoomProductIDs also writes every collected ID into
                            // returnProgramData.houseLayoutProIDs, so it must run before the DTO
                            // is serialized below. The filter then keeps only the IDs missing from
                            // the local product database.
                            List<string> downProductIDs = checkNeedToDownLoadProductIDs(setSaveRoomProductIDs(returnProgramData));
                            PlayU3DData playU3DData = new PlayU3DData();
                            // Reset before serialization, so the reopened cached design carries
                            // SaveStatus 0 whatever status the file held.
                            returnProgramData.SaveStatus = 0;
                            // The cached DTO keeps its own id, unlike the -1 used for a new
                            // design.
                            playU3DData.houseLayoutSolutionID = returnProgramData.id;
                            playU3DData.houseLayoutSolutionData = JsonConvert.SerializeObject(returnProgramData);
                            playU3DData.ProviderVersion = returnProgramData.ProviderVersion;
                            playU3DData.RoomGUID = null;
                            playU3DData.UserCompanyRange = getCurrentRangeTypeString();
                            playU3DData.ClientGUID = returnProgramData.ClientGUID;
                            playU3DData.HouseLayoutSolutionName = returnProgramData.name;
                            curHouseLayoutJson = JsonConvert.SerializeObject(playU3DData);
                            // When every product is already stored locally, the scene switches at
                            // once. Otherwise the switch waits for
                            // GetProductDetailsSuccessCallback.
                            if (downProductIDs.Count == 0)
                            {
                                SceneSwitchEventHandler.CallSwitchScenes(1);
                            }
                            else
                            {
                                if (LoadingPanel.loadingPanel != null)
                                {
                                    LoadingPanel.loadingPanel.openLoading();
                                }
                                // The temporaryPath tag makes both product callbacks lenient. The
                                // cached design still opens when the details cannot be stored or
                                // the operation reports no success. A failed request skips
                                // ExitSwitchScenes, because this path never called
                                // EnterSwitchScenes.
                                UnityToService.unityToService.GetProductDetailsService(downProductIDs, ZFTools.GetCustomerID(), GetProductDetailsSuccessCallback, GetProductDetailsFailCallback, "temporaryPath");
                            }
                        }
                        else
                        {
                            if (AlertGlobalTipPanel.Instance != null)
                            {
                                AlertGlobalTipPanel.Instance.ShowTipsMessgae("缓存文件读取失败,请从方案列表中打开该方案", 2f);
                            }
                        }


                    }
                    catch (Exception e)
                    {
                        if (AlertGlobalTipPanel.Instance != null)
                        {
                            AlertGlobalTipPanel.Instance.ShowTipsMessgae("缓存文件读取失败,请从方案列表中打开该方案", 2f);
                        }
                        pcController.addLogMessage("OpenTemporary error =" + e.Message);
                    }

                }
                else
                {
                    if (AlertGlobalTipPanel.Instance != null)
                    {
                        AlertGlobalTipPanel.Instance.ShowTipsMessgae("缓存文件读取失败,请从方案列表中打开该方案", 2f);
                    }
                }
            }
            else
            {
                ZFTools.CloseLoadingPanel();
                if (AlertGlobalTipPanel.Instance != null)
                {
                    AlertGlobalTipPanel.Instance.ShowTipsMessgae("www.error:" + www.error, 2);
                }
            }

        }
    }

    /// <summary>
    /// Gathers the product IDs a layout refers to. It reads textures of the design held in
    /// ShareMethods.currentProgramData, then the given DTO's room products, room edges, floors and
    /// ceilings, wall faces, wall lines, doors, windows and holes. It returns them in first-seen
    /// order without duplicates and also appends each to returnProgramData.houseLayoutProIDs, which
    /// is created when null. A null DTO returns an empty list and changes nothing.
    /// </summary>
    public List<string> setSaveRoomProductIDs(HouseLayoutSolutionDto returnProgramData)
    {
        List<string> downProID = new List<string>();
        if (returnProgramData == null)
        {
            return downProID;
        }
        if (returnProgramData.houseLayoutProIDs == null)
        {
            returnProgramData.houseLayoutProIDs = new List<string>();
        }
        // Drops empty IDs and the string "0". For example, adding "12", "0", "12" and "" leaves
        // the list as just "12", and houseLayoutProIDs gains "12" only if it did not already hold
        // it.
        Action<List<string>, string> addProID = (List<string> list, string id) =>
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
        // These IDs come from the design already held in ShareMethods, not from the argument, so
        // the result also depends on what that object contains at call time.
        if (ShareMethods.currentProgramData != null && ShareMethods.currentProgramData.roomProSubTexs != null)
        {
            foreach (var t in ShareMethods.currentProgramData.roomProSubTexs)
            {
                if (t == null)
                    continue;
                // Entries with DeleteStatus 1 are skipped here and in every loop below except the
                // one over zhuZiYaoXianList.
                if (t.DeleteStatus == 1)
                {
                    continue;
                }
                // Category 22270 entries count only when they carry a GuiZaoNiTuAnImageURL.
                if (t.categoryID == 22270 && string.IsNullOrEmpty(t.GuiZaoNiTuAnImageURL))
                    continue;

                addProID(downProID, t.productID);
            }
        }
        if (returnProgramData.RoomProductDtoList != null)
            for (int j = 0; j < returnProgramData.RoomProductDtoList.Count; j++)
            {
                RoomProductDto rpd = returnProgramData.RoomProductDtoList[j];
                if (rpd == null)
                    continue;
                if (rpd.DeleteStatus == 1)
                {
                    continue;
                }
                // Each room product can add up to four IDs: its own product, the two line IDs and
                // the texture.
                addProID(downProID, rpd.productID);
                addProID(downProID, rpd.zhuZiDingXianID);
                addProID(downProID, rpd.zhuZiTiJiaoXianID);
                addProID(downProID, rpd.liangZhuTexProID);



                //柱/梁搖線貼圖
                if (rpd.zhuZiYaoXianList != null && rpd.zhuZiYaoXianList.Count > 0)
                {
                    // This loop keeps only items whose DeleteStatus is exactly 0, so a status
                    // other than 0 or 1 is skipped here but kept in the other loops.
                    foreach (var item in rpd.zhuZiYaoXianList)
                    {
                        if (item != null && item.DeleteStatus == 0)
                        {
                            if (item.YaoXianTex != null)
                            {
                                addProID(downProID, item.YaoXianTex.ProductID);
                            }
                            if (item.WallTex != null)
                            {
                                addProID(downProID, item.WallTex.ProductID);
                            }
                        }
                    }
                }

            }

        if (returnProgramData.RoomList != null)
            foreach (var r in returnProgramData.RoomList)
            {
                if (r == null)
                    continue;
                if (r.DeleteStatus == 1)
                {
                    continue;
                }
                foreach (var bdx in r.BoDaXianList)
                {
                    if (bdx == null)
                        continue;
                    if (bdx.DeleteStatus == 1)
                    {
                        continue;
                    }
                    // Each room edge can add two IDs: its edge texture and the floor texture
                    // beside it.
                    if (bdx.BoDaXianTex != null)
                    {
                        addProID(downProID, bdx.BoDaXianTex.ProductID);
                    }
                    if (bdx.FloorTex != null)
                    {
                        addProID(downProID, bdx.FloorTex.ProductID);
                    }
                }
                if (r.FloorTex != null)
                    addProID(downProID, r.FloorTex.ProductID);
                if (r.CeilingTex != null)
                    addProID(downProID, r.CeilingTex.ProductID);
            }

        if (returnProgramData.WallList != null)
            foreach (var w in returnProgramData.WallList)
            {
                if (w == null)
                    continue;
                if (w.DeleteStatus == 1)
                {
                    continue;
                }
                if (w.WallMeshATex != null)
                {
                    addProID(downProID, w.WallMeshATex.ProductID);
                }
                if (w.WallMeshBTex != null)
                {
                    addProID(downProID, w.WallMeshBTex.ProductID);
                }
                // The line IDs on both wall faces are plain strings and pass through the same
                // empty and "0" filter as the texture IDs.
                addProID(downProID, w.WallMeshATiJiaoXianID);
                addProID(downProID, w.WallMeshADingXianID);
                addProID(downProID, w.WallMeshBTiJiaoXianID);
                addProID(downProID, w.WallMeshBDingXianID);

                if (w.YaoXianList != null)
                foreach (var yx in w.YaoXianList)
                {
                    if (yx == null)
                        continue;
                    if (yx.DeleteStatus == 1)
                    {
                        continue;
                    }
                    if (yx.WallTex != null)
                    {
                        addProID(downProID, yx.WallTex.ProductID);
                    }
                    if (yx.YaoXianTex != null)
                    {
                        addProID(downProID, yx.YaoXianTex.ProductID);
                    }
                }

                if (w.WallDoorList != null && w.WallDoorList.Count > 0)
                {
                    foreach (var d in w.WallDoorList)
                    {
                        if (d == null)
                            continue;
                        if (d.DeleteStatus == 1)
                        {
                            continue;
                        }
                        // Openings flagged isGaiaDefault add nothing. Doors, windows and holes all
                        // keep their product in doorProductID.
                        if (d.isGaiaDefault)
                            continue;
                        addProID(downProID, d.doorProductID);
                    }
                }
                if (w.WallWindowList != null && w.WallWindowList.Count > 0)
                {
                    foreach (var d in w.WallWindowList)
                    {
                        if (d == null)
                            continue;
                        if (d.DeleteStatus == 1)
                        {
                            continue;
                        }
                        if (d.isGaiaDefault)
                            continue;
                        addProID(downProID, d.doorProductID);
                    }
                }
                if (w.WallHoleList != null && w.WallHoleList.Count > 0)
                {
                    foreach (var d in w.WallHoleList)
                    {
                        if (d == null)
                            continue;
                        if (d.DeleteStatus == 1)
                        {
                            continue;
                        }
                        if (d.isGaiaDefault)
                            continue;
                        addProID(downProID, d.doorProductID);
                    }
                }

            }
        return downProID;
    }
    //打开ProgramDetailListPanel界面所有方案
    public void OpenExistingDesign(GetHouseLayoutSolutionDetailReponseData reponseData,int houseID,int stateID)
    {// 打开单独的方案
        // EnterSwitchScenes(1) starts the switch before the download begins. Every failure path in
        // downloadHouseJson ends it with ExitSwitchScenes(0).
        SceneSwitchEventHandler.EnterSwitchScenes(1);
        StartCoroutine(downloadHouseJson(reponseData, houseID, stateID));

    }
    private IEnumerator downloadHouseJson(GetHouseLayoutSolutionDetailReponseData reponseData,int houseID,int stateID)
    {
        // Three failure branches, tagged 1, 2 and 3 in the diagnosis text, cover a parse
        // exception, a failed request or changed scene, and a missing response or JsonUrl. Each
        // one exits the switch, shows a retry message, and uploads diagnostics with houseID and
        // stateID.
        if (reponseData != null && !string.IsNullOrEmpty(reponseData.JsonUrl))
        {
            UnityWebRequest www = UnityWebRequest.Get(reponseData.JsonUrl);
            yield return www.Send();
            // The result is used only while scene 0 is still current and this controller still
            // exists. A download that finishes after either has changed goes to the failure
            // branch.
            if (ZFTools.IsCurrentScene(0) && this != null && this.gameObject != null && string.IsNullOrEmpty(www.error) && www.isDone)
            {
                try
                {
                    // NaN.0 and -Infinity.0 are not valid JSON numbers, so they are replaced with
                    // 0 before parsing; for example "x":NaN.0 becomes "x":0. The listing's name
                    // then replaces the name stored in the file.
                    HouseLayoutSolutionDto programData = JsonConvert.DeserializeObject<HouseLayoutSolutionDto>(www.downloadHandler.text.Replace("NaN.0", "0").Replace("-Infinity.0", "0"));
                    programData.name = reponseData.Name;

                    // Copies the image URLs and the main-photo flag from the response image whose
                    // GUID matches each texture. Textures with no match keep their values.
                    foreach (var st in programData.solutionTextures)
                    {
                        if (st == null)
                            continue;
                        foreach (var bi in reponseData.Images)
                        {
                            if (bi == null)
                                continue;

                            if (st.gUID == bi.GUID)
                            {
                                st.isMainPhoto = bi.IsMainImage;
                                st.downLoadAllUrl = bi.ImageURL;
                                st.downLoadUrl = bi.ImageURL;
                                st.SmallImageUrl = bi.SmallImageURL;
                                break;
                            }
                        }
                    }

                    PlayU3DData playU3DData = new PlayU3DData();
                    // Status 3 or 6 opens the design as a new solution, with ID -1 and SaveStatus
                    // NowApp. Any other status, or a missing SummaryItem, keeps the stored ID and
                    // uses stateID as the save status.
                    if (reponseData.SummaryItem != null && (reponseData.SummaryItem.Status == 3 || reponseData.SummaryItem.Status == 6))
                    {
                        programData.SaveStatus = (int)SaveStatus.NowApp;
                        playU3DData.houseLayoutSolutionID = -1;
                    }
                    else
                    {
                        playU3DData.houseLayoutSolutionID = programData.id;
                        programData.SaveStatus = stateID;
                    }
                    // Serialized after the texture, status and name changes, so those changes are
                    // in the data the design receives.
                    playU3DData.houseLayoutSolutionData = JsonConvert.SerializeObject(programData);
                    playU3DData.ProviderVersion = programData.ProviderVersion;
                    playU3DData.RoomGUID = null;
                    playU3DData.ClientGUID = programData.ClientGUID;
                    playU3DData.HouseLayoutSolutionName = programData.name;
                    playU3DData.UserCompanyRange = getCurrentRangeTypeString();
                    // Authority above 0 marks the design as opened from the solution library.
                    ShareMethods.isOpenSolutionLibrary = reponseData.Authority > 0;
                    curHouseLayoutJson = JsonConvert.SerializeObject(playU3DData);

                    // Merges the listing's product IDs, skipping 0, with the DTO's
                    // houseLayoutProIDs, without duplicates. For example, Products 3, 0, 3 with
                    // houseLayoutProIDs "3", "8" gives "3", "8". Unlike OpenTemporary, nothing is
                    // checked against the local database before the request.
                    List<string> downProductIDs = new List<string>();
                    foreach (var p in reponseData.Products)
                    {
                        if (p == null)
                            continue;
                        if (p.ProductID == 0)
                            continue;
                        if (!downProductIDs.Contains(p.ProductID.ToString()))
                        {
                            downProductIDs.Add(p.ProductID.ToString());
                        }
                    }
                    if (programData.houseLayoutProIDs != null)
                    foreach (var proItem in programData.houseLayoutProIDs)
                    {
                        if (!string.IsNullOrEmpty(proItem) && !downProductIDs.Contains(proItem))
                        {
                            downProductIDs.Add(proItem);
                        }
                    }
                    if (downProductIDs.Count == 0)
                    {
                        SceneSwitchEventHandler.CallSwitchScenes(1);

                        yield break;
                    }
                    else
                    {
                        // With the empty tag, a failed store or request leaves the design unopened
                        // and ends the switch.
                        UnityToService.unityToService.GetProductDetailsService(downProductIDs, ZFTools.GetCustomerID(), GetProductDetailsSuccessCallback, GetProductDetailsFailCallback, "");
                    }
                }
                catch (Exception e)
                {
                    SceneSwitchEventHandler.ExitSwitchScenes(0);
                    string errorMessage = "进入方案失败, 请重试! error : " + e.Message;
                    pcController.showAlertMessage(errorMessage, 3f);
                    PCExampleClass pcExampleClass = new PCExampleClass();
                    errorMessage += string.Format(" 1 PCController downloadHouseJson houseID :{0} stateID : {1} ", houseID,stateID);
                    if (reponseData != null)
                        errorMessage += "reponseData.JsonUrl: " + reponseData.JsonUrl + " end";
                    pcExampleClass.UploadAppDiagnosisForError(errorMessage);
                }
            }
            else
            {
                SceneSwitchEventHandler.ExitSwitchScenes(0);
                string str = "进入方案失败, 请重试!";
                if (!string.IsNullOrEmpty(www.error))
                {
                    str += " wwwError: " + www.error;
                }
                pcController.showAlertMessage(str, 3f);
                PCExampleClass pcExampleClass = new PCExampleClass();
                str += string.Format(" 2 PCController downloadHouseJson houseID :{0} stateID : {1} ", houseID,stateID);
                if (reponseData != null)
                    str += "reponseData.JsonUrl : " + reponseData.JsonUrl + " end";
                pcExampleClass.UploadAppDiagnosisForError(str);
            }
        }
        else
        {
            SceneSwitchEventHandler.ExitSwitchScenes(0);
            string str = "进入方案失败, 请重试!";
            pcController.showAlertMessage(str, 3f);
            PCExampleClass pcExampleClass = new PCExampleClass();
            str += string.Format(" 3 PCController downloadHouseJson houseID :{0} stateID : {1} ", houseID,stateID);
            if (reponseData == null)
                str += " reponseData == null ";
            if (reponseData != null)
                str += "reponseData.JsonUrl : " + reponseData.JsonUrl + " end";
            pcExampleClass.UploadAppDiagnosisForError(str);
            yield return 0;
        }
    }

    /// <summary>
    /// Stores the returned products in the local database and switches to scene 1 when that
    /// succeeds. With the temporaryPath tag, the switch also happens after an unsuccessful
    /// operation or a failed store. Without the tag, those cases end the switch, close the loading
    /// panel and show a retry tip.
    /// </summary>
    public void GetProductDetailsSuccessCallback(string str, string userInfoStr = "")
    {
        GetProductDetailsResponseData result = JsonConvert.DeserializeObject<GetProductDetailsResponseData>(str);
        if (!string.IsNullOrEmpty(result.ErrorMessage))
        {
            result.ErrorMessage = "GetProductDetails :" + result.ErrorMessage;
        }
        // Collects every outcome that should still open the design, so one switch at the end
        // covers both the stored case and the lenient cache case.
        bool isUUUResponseDataSaveSuccess = false;
        if (result.IsOperationSuccess)
        {
            if (PCDatabase.pcDatabase.insertProductByServiceResponseDatas(result.Result.Products, false))
            {
                isUUUResponseDataSaveSuccess = true;
            }
            else if (userInfoStr == "temporaryPath")
            {
                isUUUResponseDataSaveSuccess = true;
            }
            else
            {
                SceneSwitchEventHandler.ExitSwitchScenes(0);
                if (LoadingPanel.loadingPanel != null)
                {
                    LoadingPanel.loadingPanel.closeLoading();

                }
                AlertGlobalTipPanel.Instance.ShowTipsMessgae("方案数据加载失败,请重新尝试", 2.5f);
            }

        }
        else if (userInfoStr == "temporaryPath")
        {//特殊处理
            isUUUResponseDataSaveSuccess = true;
        }
        else
        {
            SceneSwitchEventHandler.ExitSwitchScenes(0);
            if (LoadingPanel.loadingPanel != null)
            {
                LoadingPanel.loadingPanel.closeLoading();

            }
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("方案数据加载失败,请重新尝试", 2.5f);
        }
        if (isUUUResponseDataSaveSuccess)
        {
            SceneSwitchEventHandler.CallSwitchScenes(1);
        }

    }
    /// <summary>
    /// A failed request closes the loading panel and, outside the cache path, ends the switch
    /// cover. No scene switch follows, so the user stays where they were.
    /// </summary>
    public void GetProductDetailsFailCallback(string str, string userInfoStr = "")
    {
        if (userInfoStr != "temporaryPath")
        {
            SceneSwitchEventHandler.ExitSwitchScenes(0);
        }
        if (LoadingPanel.loadingPanel != null)
        {
            LoadingPanel.loadingPanel.closeLoading();

        }

    }
    /// <summary>
    /// Returns the IDs in proIDs that the local database lookup does not return, keeping their
    /// order. For example, "5", "7", "9" with "7" stored locally gives "5", "9". An empty input
    /// skips the query and returns an empty list.
    /// </summary>
    private List<string> checkNeedToDownLoadProductIDs(List<string> proIDs)
    {
        List<string> sqlProIDs = new List<string>();
        if (proIDs.Count > 0)
        {
            List<string> localProIDs = PCDatabase.pcDatabase.getProModelIDByProIDs(proIDs);
            foreach (string proIDStr in proIDs)
            {
                if (!localProIDs.Contains(proIDStr))
                {
                    sqlProIDs.Add(proIDStr);
                }
            }
        }
        return sqlProIDs;
    }

    //用户登录
    public void personalLogin(string phoneNum, string verifyCode, personalLoginCallback callBack)
    {
        // Stores the caller before sending, so the service callbacks below can reach it.
        mypersonalLoginCallback = callBack;
        UnityToService.unityToService.personalLoginToService(phoneNum, verifyCode, PersonalLoginSuccessCallback, PersonalLoginFailCallback);
    }
    /// <summary>
    /// Both outcomes parse the same response type and pass it on with a success flag. When no
    /// caller is stored, the response is not parsed at all.
    /// </summary>
    public void PersonalLoginSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonalLoginCallback != null)
        {
            PersonalLoginResponseData result = JsonConvert.DeserializeObject<PersonalLoginResponseData>(str);
            mypersonalLoginCallback(true, result);
        }
    }
    /// <summary>
    /// The failure body is also parsed as PersonalLoginResponseData, so text that is not JSON makes
    /// DeserializeObject throw inside this callback.
    /// </summary>
    public void PersonalLoginFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonalLoginCallback != null)
        {
            PersonalLoginResponseData result = JsonConvert.DeserializeObject<PersonalLoginResponseData>(str);
            mypersonalLoginCallback(false, result);
        }
    }
}
