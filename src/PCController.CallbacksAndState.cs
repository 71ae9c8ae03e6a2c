/*
 * Holds the shared part of a MonoBehaviour that talks to a server through UnityToService. It
 * declares one callback delegate type per request, plus static state that the rest of the app
 * reads after login and across scenes. It also carries a struct for reading memory figures from
 * Windows and helpers that collect log text and report server errors. The two request pairs at the
 * end follow the same pattern. The public method stores the caller's callback in a field, then
 * starts the call with private success and failure handlers. Those handlers parse the reply string
 * with Json.NET and pass it on with true or false.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Newtonsoft.Json;
using RequestDataObject;
using UnityEngine;

/// <summary>
/// The callback types, shared state and the diagnosis, price and error helpers of PCController.
/// </summary>
public partial class PCController : MonoBehaviour
{
    #region 回调委托

    /// <summary>
    /// Each delegate receives a success flag and the reply parsed into the named type. Handlers get
    /// the parsed object on failure as well, so they should check isSuccess before trusting its
    /// contents.
    /// </summary>
    public delegate void personalLoginCallback(bool isSuccess, PersonalLoginResponseData data);
    public delegate void personalRegisterCallback(bool isSuccess, PersonalRegisterResponseData data);
    public delegate void personDeviceSendVerifyCallback(bool isSuccess, DeviceSendPhoneVerifyCodeReposneData data);
    public delegate void personDeviceRegisterCallback(bool isSuccess, defaultAddData data);
    public delegate void personMultiDeviceAutoLoginCallback(bool isSuccess, MutilDeviceLoginReponseData data);
    public delegate void PersonDeviceLoginAndRegisterCallback(bool isSuccess, MutilDeviceLoginReponseData data);
    public delegate void personDeviceAutoLogin2Callback(bool isSuccess, MutilDeviceLoginReponseData data);
    public delegate void personDeviceLogoff2Callback(bool isSuccess, defaultAddData data);
    public delegate void personGetRegisterCylelixGiftPackCallBack(bool isSuccess, GetRegisterCylelixGiftPackResultData data);
    public delegate void personSetIsReadRegisterCylelixGiftPackCallBack(bool isSuccess, SetIsReadRegisterCylelixGiftPackResultData data);
    public delegate void personalGetClientMenuMateDataCallback(bool isSuccess, GetClientMeunMateResponseData data);
    public delegate void getFilterDataCallback(bool isSuccess, GetFilterDataResponseData data);
    public delegate void personGetCustomerClientsBack(bool isSuccess, GetCustomerClientsData data);
    public delegate void perosnalCreateCustomerCallback(bool isSuccess, CreateCustomResponseData data);
    public delegate void perosnalDeleteCustomerCallback(bool isSuccess, DeleteCustomerResponseData data);
    public delegate void personGetHouseLayoutSolutionsCallback(bool isSuccess, GetHouseLayoutSolutionResponseResultData data);
    public delegate void CreateOrEditCustomerProductCallback(bool isSuccess, defaultData data);
    public delegate void DeleteCustomerProductCallback(bool isSuccess, defaultData data);
    public delegate void SaveRoomCallback(bool isSuccess, SaveRoomSolutionResponseData data);
    public delegate void personGetCustomerMiniProductsCallback(bool isSuccess, GetProductDetailsResponseData data);
    public delegate void personGetProductsCallback(bool isSuccess, GetProductDetailsResponseData data);
    public delegate void personGetProductsByImageCallback(bool isSuccess, GetProductDetailsResponseData data);
    public delegate void personGetProducctDetailsCallback(bool isSuccess, GetProductDetailsResponseData data);
    public delegate void personExecutionLogStartCallback(bool isSuccess, ExecutionLogStartResponseResultData data);
    public delegate void personExecutionLogEndCallback(bool isSuccess, ExecutionLogEndResponseResultData data);

    public delegate void personProductModelQCTestSuccessCallback(bool isSuccess, ProductModelQCTestSuccessResponseData data);
    public delegate void personProductModelQCTestFailedCallback(bool isSuccess, ProductModelQCTestFailedResponseData data);
    public delegate void personGetHouseLayoutSolutionDetailsCallback(bool isSuccess, GetHouseLayoutSolutionDetailReponseResultData data);
    public delegate void personDeleteHouseLayoutSolutionCallback(bool isSuccess, DeleteHouseLayoutSolutionReponseResultData data);
    public delegate void personGetRenderImageCallback(bool isSuccess, GetRenderImageResponseResultData data);
    public delegate void personUpdateImageWithFilterCallback(bool isSuccess, UpdateImageWithFilterResponseData data);
    public delegate void personGetCustomerInfoCallback(bool isSuccess, GetCustomerInfoReponseData data);
    public delegate void personUpdateCustomerInfoCallback(bool isSuccess, defaultData data);
    public delegate void personResetAndAgainBindLicenseCallback(bool isSuccess, ResetAndAgainBindLicenseReponseData data);
    public delegate void personCustomerAddCompanyLicenseCodeCallback(bool isSuccess, defaultData data);
    /// <summary>
    /// This one and PersonGenerateKrPanoNavUrlCallback also carry userInfoStr, which matches the
    /// optional second argument that the private success and failure handlers receive.
    /// </summary>
    public delegate void personCustomerDeleteCompanyLicenseCodeCallback(bool isSuccess, defaultData data, string userInfoStr);
    public delegate void personGetCoinHistoryCallback(bool isSuccess, GetCoinCostHistoryReponseResultData data);
    public delegate void personGetRemindersCallback(bool isSuccess, GetReminderReponseResultData data);
    public delegate void personProductGetRoomTypesCallback(bool isSuccess, GetRoomTypesResponseData data);
    public delegate void personGetMenuRelationalPropertyCallback(bool isSuccess, GetMenuRelationalPropertyReponseData data);
    public delegate void personCreateBrandSeriesCallback(bool isSuccess, CategoryMetaReponseData data);
    public delegate void personDeleteCustomerBrandSeriesCallback(bool isSuccess, defaultData data);
    public delegate void personDeleteCustomerSeriesAndProductCallback(bool isSuccess, defaultData data);
    public delegate void personGetAllCustomerProduceBySeriesIDsCallback(bool isSuccess, ProductSummariesReponseData data);
    public delegate void personProductCategoryABCsCallback(bool isSuccess, ProductCategoryABCsReposneData data);
    public delegate void personGetAIRoomsCallback(bool isSuccess, GetAIRoomsReponseResultData data);
    public delegate void personGetCategoryConfigCallback(bool isSuccess, CategoryConfigResponseData data);
    public delegate void deviceLogoffCallback(bool isSuccess, DeviceLogoffResponseData data);
    public delegate void deviceAutoLoginCallback(bool isSuccess, DeviceAutoLoginResponseData data);
    public delegate void persongetRecommedingCallback(bool isSuccess, GetRecommedProductResulstData data);
    public delegate void personAddFavoriteCallback(bool isSuccess, defaultData data);

    public delegate void personUploadFeedBackCallback(bool isSuccess, UploadFeedBackResponsetData data);
    public delegate void personDelFavoriteCallback(bool isSuccess, DelFavoriteResponeData data);
    public delegate void personGetRenderFeesCallback(bool isSuccess, GetRenderFeeReponseResultData data);
    public delegate void personGetRenderConfigCallback(bool isSuccess, GetRenderConfigReponseData data);
    public delegate void personGetValidResolutionForRenderIDCallback(bool isSuccess, GetValidResolutionForRenderIDReponseData data);
    public delegate void personRenderWithNewResolutionCallback(bool isSuccess, RenderWithNewResolutionReponseData data);
    public delegate void personGetProductParentCallback(bool isSuccess, GetProductParentResponseData data);
    public delegate void personGetRenderCoinCallback(bool isSuccess, GetRenderCoinReponseData data);
    public delegate void personBindLoginCallback(bool isSuccess, BindLicenseReponseReultData data);
    public delegate void personSendCodeCallback(bool isSuccess, SendPhoneReponseResultData data);
    public delegate void personGetFeeConfsCallback(bool isSuccess, GetUpgradeFeeConfsReponseResultData data);
    public delegate void personMemberShipQCUrlCallback(bool isSuccess, MemberShipGetQCUrlReponseResultData data);
    public delegate void personSubmitRenderCallback(bool isSuccess, SubmitRenderReponseResultData data);
    public delegate void personRenderStatusCallback(bool isSuccess, GetRenderProejctStatusReponseResultData data);

    public delegate void personGetIntroductionCallback(bool isSuccess, GetIntroductionReponseData data);
    public delegate void personReadReminderCallback(bool isSuccess, defaultData data);
    public delegate void checkVersionCallback(bool isSuccess, CheckVersionReposneData data);
    public delegate void persontCategoryMetaCallback(bool isSuccess, CategoryMetaReponseData data);
    public delegate void personUpdateRangeTypeCallback(bool isSuccess, defaultData data);
    public delegate void personUpdateCustomerPreferenceCallback(bool isSuccess, defaultData data);
    public delegate void personGetCustomerPreferenceCallback(bool isSuccess, GetCustomerPreferenceResponseData data);
    public delegate void personGetAIRoomTypesCallback(bool isSuccess, AIRoomTypeReponseResultData data);
    public delegate void personExportCADCallback(bool isSuccess, ExportCADResponseData data);
    public delegate void personGetCADImageCallback(bool isSuccess, GetCADImageResponseData data);
    public delegate void personGetURLsForDwgGeneratedCallback(bool isSuccess, GetURLsForDwgGeneratedResponseData data);
    public delegate void personSaveQuotationCallback(bool isSuccess, defaultAddData data);
    public delegate void personGetQuotationCallback(bool isSuccess, GetQuotationOrderReponseData data);
    public delegate void personExportOrderCallback(bool isSuccess, ExportExcelResponsetData data);
    public delegate void personGetURLsForExcelGeneratedCallback(bool isSuccess, GetURLsForExcelGeneratedResponseData data);
    public delegate void personDeleteOrderCallback(bool isSuccess, defaultAddData data);
    public delegate void personGetQuotationOrderNoteAndBankInfoCallback(bool isSuccess, GetQuotationOrderNoteAndBankInfoResponseData data);
    public delegate void personSaveQuotationOrderNoteAndBankInfoCallback(bool isSuccess, defaultAddData data);

    public delegate void personGetCustomerOrderTemplatePPTCallback(bool isSuccess, GetCustomerOrderTemplatePPTResultData data);
    public delegate void PersonGetSELVELORCommunityCallBack(bool isSuccess, GetCommunityReponseResultData data);
    public delegate void PersonGetSolutionCallBack(bool isSuccess, SolutionJsonsReponseResultData data);
    public delegate void PersonGetProdcutSummaCallBack(bool isSuccess, ProductSummariesReponseData data);
    public delegate void PersonGetMaterialCategoriesCallBack(bool isSuccess, MaterialCategoryReponseResultData data);
    public delegate void PersonMaterialCallBack(bool isSuccess, MaterialsReponseResultData data);
    public delegate void GetGroupCategoriesCallBack(bool isSuccess, GetGroupCategoriesReponseResultData data);
    public delegate void PersonFavrioutGroupsCallBack(bool isSuccess, FavoriteGroupsReponseResultData data);
    public delegate void PersonRemoveFavrioutGroupsCallBack(bool isSuccess, RemoveFavoriteReponseResulteData data);
    public delegate void PersonFavrioutAllGroupsCallBack(bool isSuccess, GetFavoriteGroupsReponseResultData data);
    public delegate void PersonFavrioutRoomSolutionCallBack(bool isSuccess, defaultAddData data);
    public delegate void PersonGetCustomerUploadImagesCallBack(bool isSuccess, GetCustomerUploadData data);
    public delegate void PersonCompanyLogosCallBack(bool isSuccess, CompanyMiniLogosReponseResultData data);
    public delegate void PersonFavrioutGroupDetailCallBack(bool isSuccess, FavrioutGroupsDetailReponseData data);
    public delegate void PersonScanHouseLayoutDiagramCallBack(bool isSuccess, ScanCoreHouseLayoutDiagramReponseData data);
    public delegate void PersonUploadFilesCallBack(bool isSuccess, UploadFilesReponseData data);
    public delegate void IdentifyLayoutDwgToDxfCallBack(bool isSuccess, IdentifyLayoutDwgToDxfReponseData data);
    public delegate void PersonIdentityType(bool isSuccess, defaultAddData data);
    public delegate void PersonIdentityTypeAddress(bool isSuccess, defaultAddData data);
    public delegate void PersonIdentityTypeName(bool isSuccess, defaultAddData data);
    public delegate void PersonRenderHousePanoramaCallBack(bool isSuccess, RenderHousePanoramaReponseData data);
    public delegate void PersonGenerateKrPanoNavUrlCallback(bool isSuccess, GenerateKrPanoNavUrlResultData data, string userInfoStr);
    /// <summary>
    /// Takes no arguments, so its caller gets a bare notification with no success flag or data.
    /// </summary>
    public delegate void callAPIGetIsLogEnabledCallback();

    /// <summary>
    /// Used by GetProductSalePriceDetails below. Its reply type is parsed on both the success and
    /// failure paths.
    /// </summary>
    public delegate void getProductSalePriceDetailsCallback(bool isSuccess, GetProductSalePriceDetailsResponseData data);
    /// <summary>
    /// Used by uploadAppDiagnosis below. The result arrives as a plain defaultData.
    /// </summary>
    public delegate void uploadAppDiagnosisCallback(bool isSuccess, defaultData data);

    #endregion

    #region 共享状态

    /// <summary>
    /// Range type of the logged-in company (0 office, 1 residential, 2 both) and the types it may
    /// switch between; both come from the login reply.
    /// </summary>
    public static int CurrentRangeType;
    /// <summary>
    /// Starts as an empty array rather than null, so code that loops over it before any login runs
    /// zero times instead of failing.
    /// </summary>
    public static int[] CurrentRangeTypes = new int[0];
    /// <summary>
    /// Static bools start as false, so each display flag stays off until code elsewhere sets it.
    /// </summary>
    public static bool DisplayLogoOnBrochure;
    public static bool DisplayLogoOnDesign;
    public static bool DisplayLogoOnQuotation;
    public static bool dontDisplayProductPrice;

    /// <summary>
    /// Texture quality level picked from the graphics memory in Start: 0 full, 1 half, 2 quarter.
    /// </summary>
    public static int GraphyMemorize;

    /// <summary>
    /// Colour of an unselected filter or menu button.
    /// </summary>
    public static Color textGreenColor = new Color(0.22745098f, 0.47843137f, 0.17254902f);

    /// <summary>
    /// Where the cached client menu is written; set in Awake.
    /// </summary>
    public static string clientMenuPath;

    /// <summary>
    /// How the design scene was entered and left, read by the save and exit panels.
    /// </summary>
    public static bool isDesignBtnClick;
    /// <summary>
    /// Because these fields are static, they keep their values when scenes load. A flag left set
    /// from one visit to the design scene is still set on the next, unless code clears it.
    /// </summary>
    public static bool isNewBuildBtnClick;
    public static bool backExitDesign;
    public static bool IsSwitchCode;
    /// <summary>
    /// Starts at zero and is shared by every reader.
    /// </summary>
    public static int saveStatus;
    public static string effectName;

    /// <summary>
    /// Set once the start-up activity popups have been shown.
    /// </summary>
    public static bool ActivityState;

    /// <summary>
    /// The PlayU3DData JSON of the design the next scene switch opens.
    /// </summary>
    [HideInInspector]
    public string curHouseLayoutJson;

    /// <summary>
    /// Keeps one callback per string key, so several waiting requests of this kind can each keep
    /// their own handler. The single-field callbacks used below cannot do that.
    /// </summary>
    private Dictionary<string, personGetHouseLayoutSolutionsCallback> myPersonGetHouseLayoutSolutionsCallbacks = new Dictionary<string, personGetHouseLayoutSolutionsCallback>();

    /// <summary>
    /// Layout of the Windows MEMORYSTATUS block that GlobalMemoryStatus fills in.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct MEMORY_INFO
    {
        /// <summary>
        /// The Sequential layout keeps the fields in the order they are declared. Reordering or
        /// resizing one would shift where the native call writes every later value.
        /// </summary>
        public uint dwLength;
        public uint dwMemoryLoad;
        public ulong dwTotalPhys;
        public ulong dwAvailPhys;
        public ulong dwTotalPageFile;
        public ulong dwAvailPageFile;
        public ulong dwTotalVirtual;
        public ulong dwAvailVirtual;
    }

    #endregion

    /// <summary>
    /// Adds a line to the text that goes out with the next crash report.
    /// </summary>
    public void addLogMessage(string message)
    {
        // When no PCExampleClass.current exists, the message is dropped without any error.
        if (PCExampleClass.current != null)
        {
            // A CRLF goes after each message, so successive calls build one log with one entry per
            // line.
            PCExampleClass.current.pcLogStr += message + "\r\n";
        }
    }

    /// <summary>
    /// Shows the server's error for apiName and returns its error code; with uploadDiagnosis the
    /// error is also sent as a diagnosis.
    /// </summary>
    public string toServerErrorAlert(defaultData data, string apiName, bool uploadDiagnosis = false)
    {
        // The as-cast yields null for a plain defaultData, which has no error code. In that case,
        // and when data is null, errorCode becomes an empty string.
        defaultAddData addData = data as defaultAddData;
        string errorCode = addData != null ? addData.ErrorCode : "";
        // A null reply still yields an alert showing only the API name. For example, apiName
        // "SaveRoom" with ErrorMessage "timeout" gives "SaveRoom : timeout".
        string message = apiName + " : " + (data != null ? data.ErrorMessage : "");
        if (!string.IsNullOrEmpty(errorCode))
        {
            // With error code "E12", the example above becomes "SaveRoom : timeout (E12)". An
            // empty code adds nothing.
            message += " (" + errorCode + ")";
        }
        // The alert is always shown, before any diagnosis upload, whatever uploadDiagnosis is set
        // to.
        showAlertMessage(message, 3f);
        if (uploadDiagnosis)
        {
            // Uses a new PCExampleClass rather than PCExampleClass.current, so the upload does not
            // rely on a current instance existing.
            new PCExampleClass().UploadAppDiagnosisForError(message);
        }
        // Callers receive an empty string whenever the reply carried no code, so they can compare
        // against specific codes without a null check.
        return errorCode;
    }

    #region 获取产品销售价格明细

    public void GetProductSalePriceDetails(List<int> priceIDs, getProductSalePriceDetailsCallback callback)
    {
        // Only one callback is kept. If this is called again before a reply arrives, the newer
        // callback replaces the first, and every later reply goes to it.
        mygetProductSalePriceDetailsCallback = callback;
        // The callback field must be set first, because the handlers read it only when
        // UnityToService answers.
        UnityToService.unityToService.GetProductSalePriceDetails(priceIDs, GetProductSalePriceDetailsSuccessCallback, GetProductSalePriceDetailsFailCallback);
    }

    void GetProductSalePriceDetailsSuccessCallback(string str, string userInfoStr = "")
    {
        // If the stored callback is null, the reply is discarded without being parsed.
        if (mygetProductSalePriceDetailsCallback != null)
        {
            // The reply string is parsed only here, at delivery. Any parsing error would surface
            // inside this handler rather than in GetProductSalePriceDetails.
            mygetProductSalePriceDetailsCallback(true, JsonConvert.DeserializeObject<GetProductSalePriceDetailsResponseData>(str));
        }
    }

    void GetProductSalePriceDetailsFailCallback(string str, string userInfoStr = "")
    {
        if (mygetProductSalePriceDetailsCallback != null)
        {
            // The failure path parses the body into the same response type and hands it over with
            // false. The caller sees whatever fields the error body shares with that type.
            mygetProductSalePriceDetailsCallback(false, JsonConvert.DeserializeObject<GetProductSalePriceDetailsResponseData>(str));
        }
    }

    #endregion

    #region 上传app诊断信息

    public void uploadAppDiagnosis(UploadAppDiagnosisRequest request, string zipPath, uploadAppDiagnosisCallback callback)
    {
        // As with the price request, a second upload started before the first reply arrives
        // overwrites this field, and both results go to the newer callback.
        myUploadAppDiagnosisCallback = callback;
        // zipPath is passed straight to UnityToService along with the request, and this method
        // does not check it.
        UnityToService.unityToService.UploadAppDiagnosis(request, zipPath, UploadAppDiagnosisSuccessCallback, UploadAppDiagnosisFailCallback);
    }

    void UploadAppDiagnosisSuccessCallback(string str, string userInfoStr = "")
    {
        if (myUploadAppDiagnosisCallback != null)
        {
            // On success the reply is parsed as the base defaultData, so only its common fields
            // reach the callback.
            myUploadAppDiagnosisCallback(true, JsonConvert.DeserializeObject<defaultData>(str));
        }
    }

    void UploadAppDiagnosisFailCallback(string str, string userInfoStr = "")
    {
        if (myUploadAppDiagnosisCallback != null)
        {
            // On failure the reply is parsed as defaultData and passed with false. A caller can
            // pass this to toServerErrorAlert to show the message.
            myUploadAppDiagnosisCallback(false, JsonConvert.DeserializeObject<defaultData>(str));
        }
    }

    #endregion
}
