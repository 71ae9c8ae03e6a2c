/*
 * Every public method here builds one request object, stamps it with the Windows platform codes
 * below and often with the customer ID that ZFTools reports at call time, then passes it to Send
 * with the caller's callbacks. Send starts the Post coroutine, which serializes the request, sends
 * it, judges the reply and then calls one of the two callbacks. The base address and the two
 * version values are loaded once in Awake and shared by every request, so requests made before
 * this component has awoken have no address to go to. The optional userInfoStr travels untouched
 * from caller to callback, which lets one handler tell apart replies to requests that are in
 * flight at the same time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RequestDataObject;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Sends every server request as JSON over HTTP to the base address named in
/// StreamingAssets/ServiceConfig.xml, one path per request kind, and hands the reply to the
/// caller's callbacks on the main loop: the success callback when the reply reports success, the
/// fail callback otherwise. Files go along as multipart parts named by their file name without
/// extension.
/// </summary>
public class UnityToService : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it stays null until this component has awoken; if more than one instance
    /// exists, the last one to wake replaces the others here.
    /// </summary>
    public static UnityToService unityToService;

    /// <summary>
    /// Whether the log calls (SendLogToServer) are sent; the server or the host switches it.
    /// </summary>
    public static bool callAPISendLog;

    /// <summary>
    /// For both delegates, str is the raw reply body, or a made-up failure JSON when no usable
    /// reply came back; userInfoStr is the tag the caller gave Send, turned into "" when it was
    /// null.
    /// </summary>
    public delegate void RequestSuccessCallback(string str, string userInfoStr);
    public delegate void RequestFailCallback(string str, string userInfoStr);

    // Codes the request classes give the Windows desktop build.
    private const int PCAppID = 2;              // AppID: 2 = this app
    private const int PCClientOSType = 2;       // ClientOSType: 2 = WindowsDesktop
    private const int PCLoginDeviceType = 2;    // DeviceType of sign-in requests: 2 = computer
    private const int PCDeviceType = 10;        // DeviceType of the other requests: 10 = Windows
    private const int PCOsType = 10;            // OsType of sign-in requests: 10 = Windows
    private const int PCClientType = 1;         // ClientType of the version check: 1 = Windows

    /// <summary>
    /// Read from ServiceConfig.xml in Awake; Send appends "api/" and the path directly onto it, so
    /// the configured value has to end with a slash for the paths to join correctly.
    /// </summary>
    private string baseUrl;
    private string clientVersion;
    /// <summary>
    /// Together with clientVersion, filled by setMobileClientInfo and sent as Version and
    /// InternalVersion by the sign-in, version-check, community and log requests.
    /// </summary>
    private int clientInternalVersion;

    /// <summary>
    /// The web pages' base address (about us, enquiry form), without a trailing slash.
    /// </summary>
    public string OrderUrl
    {
        // TrimEnd removes every trailing slash, not just one, so a base address ending in "//"
        // loses both, and callers can append "/page" without doubling the slash.
        get { return baseUrl.TrimEnd('/'); }
    }

    /// <summary>
    /// The steps run in a fixed order: register the singleton, keep the object across scenes, load
    /// the base address, then the version values.
    /// </summary>
    void Awake()
    {
        unityToService = this;
        // Keeping the object alive across scene loads also keeps its running request coroutines
        // alive; if the object were destroyed, they would stop without calling either callback.
        DontDestroyOnLoad(gameObject);
        // The config is read synchronously with plain file APIs; the file must exist and its root
        // must hold a ServiceBaseUrl element, otherwise Awake throws here and baseUrl stays null.
        XDocument settings = XDocument.Parse(File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "ServiceConfig.xml")));
        baseUrl = settings.Root.Element("ServiceBaseUrl").Value;
        // Called last so that both version fields are set before any request can be made after
        // Awake.
        setMobileClientInfo();
    }

    /// <summary>
    /// Takes the client version the host app reported, or the player's own when there is none.
    /// </summary>
    public void setMobileClientInfo()
    {
        // A null or empty version from the host counts as none reported, so ZFTools.Verison is
        // used instead; any non-empty host value is kept as given.
        clientVersion = string.IsNullOrEmpty(ZFTools.GetMobileVerison()) ? ZFTools.Verison : ZFTools.GetMobileVerison();
        // Zero plays the same role for the internal version: a host value of 0 falls back to
        // ZFTools.InterVersion, and any other value, even a negative one, is kept.
        clientInternalVersion = ZFTools.GetMobileInterVersion() != 0 ? ZFTools.GetMobileInterVersion() : ZFTools.InterVersion;
    }

    #region 发送

    /// <summary>
    /// The URL is baseUrl followed by "api/" and the path, so a base ending in ".../" and the path
    /// "GetProducts" give ".../api/GetProducts". A null userInfoStr becomes "" here. The returned
    /// Coroutine lets a caller yield until the reply has been handled.
    /// </summary>
    private Coroutine Send(string path, object request, RequestSuccessCallback s, RequestFailCallback f, string userInfoStr = "", List<string> files = null)
    {
        return StartCoroutine(Post(baseUrl + "api/" + path, request, files, s, f, userInfoStr ?? ""));
    }

    /// <summary>
    /// StartCoroutine runs this method up to its first yield before returning, so the request is
    /// serialized and any files are read before Send returns; a caller may change the request
    /// object afterwards without changing what is sent.
    /// </summary>
    private IEnumerator Post(string url, object request, List<string> files, RequestSuccessCallback s, RequestFailCallback f, string userInfoStr)
    {
        UnityWebRequest www = null;
        string error = null;
        // Failures while building the request (serialization, an unreadable file, a failed
        // download) are caught here; www then stays null and the fail callback below gets the
        // exception message.
        try
        {
            string json = JsonConvert.SerializeObject(request);
            // Without files the body is the raw JSON; with a file list, even an empty one, the
            // body becomes a multipart form whose "json" field carries the same JSON text.
            if (files == null)
            {
                www = new UnityWebRequest(url, "POST", new DownloadHandlerBuffer(), new UploadHandlerRaw(Encoding.UTF8.GetBytes(json)));
                www.SetRequestHeader("Content-Type", "application/json");
            }
            else
            {
                List<IMultipartFormSection> form = new List<IMultipartFormSection> { new MultipartFormDataSection("json", json) };
                foreach (string file in files)
                {
                    // A file may be named by a local path or by a file:// or http URL (a quotation's cover image).
                    byte[] bytes = file.Contains("://") ? new System.Net.WebClient().DownloadData(file) : File.ReadAllBytes(file);
                    // Each part is named by the file name without extension, so a path ending in
                    // "cover.png" becomes part "cover" with file name "cover.png"; two files that
                    // share a base name, such as a.png and a.jpg, give two parts both named "a".
                    form.Add(new MultipartFormFileSection(Path.GetFileNameWithoutExtension(file), bytes, Path.GetFileName(file), "application/octet-stream"));
                }
                // UnityWebRequest.Post sets the multipart content type and boundary itself, which
                // is why this branch sets no Content-Type header.
                www = UnityWebRequest.Post(url, form);
            }
        }
        catch (Exception e)
        {
            error = e.Message;
        }
        if (www != null)
        {
            // Network and HTTP errors are not checked on their own: whatever body came back is
            // parsed, so an error status whose body is JSON is still routed by that JSON's success
            // fields.
            yield return www.SendWebRequest();
            string body = www.downloadHandler.text;
            JObject reply = null;
            try
            {
                reply = JObject.Parse(body);
            }
            catch (Exception)
            {
                error = string.IsNullOrEmpty(www.error) ? "服务器返回的数据无法解析" : www.error;
            }
            // Disposed only after the body text has been read; every path that created a request
            // releases it here.
            www.Dispose();
            if (reply != null)
            {
                // Replies report success either as IsOperationSuccess or as ActionResult.Result.
                if ((bool?)reply["IsOperationSuccess"] == true || (string)reply.SelectToken("ActionResult.Result") == "Success")
                {
                    s(body, userInfoStr);
                }
                else
                {
                    f(body, userInfoStr);
                }
                // Stops the coroutine so the generic fail call below cannot run after a callback
                // has already been called.
                yield break;
            }
        }
        // Reached when the request could not be built or the reply was not JSON. The made-up reply
        // carries the error in both reply shapes, for example
        // {"IsOperationSuccess":false,"ErrorMessage":"...","ActionResult":{"Result":"Fail","Message":"..."}},
        // so fail handlers that read either field find a message.
        f(JsonConvert.SerializeObject(new { IsOperationSuccess = false, ErrorMessage = error, ActionResult = new { Result = "Fail", Message = error } }), userInfoStr);
    }

    #endregion

    #region 登录 注册 账号

    /// <summary>
    /// Phone sign-in with a verification code; the device ID is read from ZFTools when the request
    /// is built, and the device and app codes are fixed for this build.
    /// </summary>
    public void personalLoginToService(string phoneNumber, string verifyCode, RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("PersonalLogin", new PersonalLoginRequestData { PhoneNumber = phoneNumber, VerifyCode = verifyCode, DeviceID = ZFTools.GetDeviceID(), DeviceType = PCLoginDeviceType, AppID = PCAppID }, s, f);
    }

    /// <summary>
    /// Registration sends no AppID, unlike the sign-in above; the invitation code is passed on
    /// exactly as given, empty or not.
    /// </summary>
    public void personalregistToService(string phoneNumber, string verifyCode, string inventationCode, RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("PersonalRegister", new PersonalRegisterRequestData { PhoneNumber = phoneNumber, VerifyCode = verifyCode, InventationCode = inventationCode, DeviceID = ZFTools.GetDeviceID(), DeviceType = PCLoginDeviceType }, s, f);
    }

    public void personDeviceSendVerifyCodeService(string phoneNumber, SendCodeType codeType, AppIDType idType, RequestSuccessCallback s, RequestFailCallback f)
    {
        // BusinessCaseCode is the enum member's name, not its number, so renaming a SendCodeType
        // member changes the text the server receives; AppID is the numeric value of idType.
        Send("DeviceSendPhoneVerifyCode", new DeviceSendPhoneVerifyCodeRequestData { PhoneNumber = phoneNumber, BusinessCaseCode = codeType.ToString(), AppID = (int)idType, DeviceType = PCLoginDeviceType, ClientOSType = PCClientOSType, DeviceID = ZFTools.GetDeviceID(), IPAddress = ZFTools.GetIPAddress() }, s, f);
    }

    public void PersonDeviceRegisterService(AppIDType idType, string phoneNumber, string verifyCode, string inventationCode, RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("DeviceRegister", new DeviceRegisterRequestData { AppID = (int)idType, PhoneNumber = phoneNumber, VerifyCode = verifyCode, InventationCode = inventationCode, DeviceID = ZFTools.GetDeviceID(), DeviceType = PCLoginDeviceType }, s, f);
    }

    public void PersonMulitDeviceLoginService(int loginType, string phoneNumber, string verifyCode, AppIDType idType, string licenseCode, RequestSuccessCallback s, RequestFailCallback f)
    {
        // LoginType is the caller's; OsType is sent as 0 here, while the sign-in requests below
        // send PCOsType. The version fields tell the server which build is signing in.
        Send("DeviceLoginPerson", new DeviceLoginPersonRequestData { LoginType = loginType, PhoneNumber = phoneNumber, VerifyCode = verifyCode, AppID = (int)idType, DeviceType = PCLoginDeviceType, DeviceID = ZFTools.GetDeviceID(), OsType = 0, LicenseCode = licenseCode, Version = clientVersion, InternalVersion = clientInternalVersion }, s, f);
    }

    public void PersonDeviceLoginAndRegisterService(string phoneNumber, string verifyCode, RequestSuccessCallback s, RequestFailCallback f)
    {
        // Sign-in and registration go in one call; this request carries device and OS codes and
        // the client version, but no AppID.
        Send("DeviceLoginAndRegister", new DeviceLoginAndRegisterRequest { PhoneNumber = phoneNumber, VerifyCode = verifyCode, DeviceType = PCLoginDeviceType, OsType = PCOsType, DeviceID = ZFTools.GetDeviceID(), Version = clientVersion, InternalVersion = clientInternalVersion }, s, f);
    }

    public void PerosnNewDeviceAutoLogService(RequestSuccessCallback s, RequestFailCallback f)
    {
        // This automatic sign-in fixes AppID to this app, whereas persontDeviceAutoLoginService
        // below takes it from the caller.
        Send("DeviceAutoLoginNew", new DeviceAutoLoginNewRequest { AppID = PCAppID, DeviceType = PCLoginDeviceType, DeviceID = ZFTools.GetDeviceID(), OsType = PCOsType, Version = clientVersion, InternalVersion = clientInternalVersion }, s, f);
    }

    public void PersonDeviceLogoffNewService(AppIDType idType, RequestSuccessCallback s, RequestFailCallback f)
    {
        // Uses the same request class as persontDeviceLogoffService below; only the path differs.
        Send("DeviceLogoffNew", new DeviceLogoffReqestData { DeviceType = PCLoginDeviceType, DeviceID = ZFTools.GetDeviceID(), AppID = (int)idType }, s, f);
    }

    public void persontDeviceAutoLoginService(AppIDType idType, RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("DeviceAutoLogin", new DeviceAutoLoginRequestData { DeviceType = PCLoginDeviceType, DeviceID = ZFTools.GetDeviceID(), AppID = (int)idType }, s, f);
    }

    public void persontDeviceLogoffService(AppIDType idType, RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("DeviceLogoff", new DeviceLogoffReqestData { DeviceType = PCLoginDeviceType, DeviceID = ZFTools.GetDeviceID(), AppID = (int)idType }, s, f);
    }

    public void SendPhoneVerifyCodeForPadBind(string phoneNumber, RequestSuccessCallback s, RequestFailCallback f)
    {
        // The pad-binding code request carries only the phone number and this app's ID.
        Send("SendPhoneVerifyCodeForPadBind", new SendPhoneRequestData { PhoneNumber = phoneNumber, AppID = PCAppID }, s, f);
    }

    public void personBindLoginService(string phoneNumber, string licenseCode, string verifyCode, RequestSuccessCallback s, RequestFailCallback f)
    {
        // Sends the phone number, license code, verification code and this device's ID together in
        // one request.
        Send("BindLicense", new BindLicenseRequestData { PhoneNumber = phoneNumber, LicenseCode = licenseCode, DeviceID = ZFTools.GetDeviceID(), VerifyCode = verifyCode, DeviceType = PCLoginDeviceType, AppID = PCAppID }, s, f);
    }

    public void personResetAndAgainBindLicenseService(string oldLicense, string licenseCode, int customerID, RequestSuccessCallback s, RequestFailCallback f)
    {
        // The nested LoginParameterData is built like a sign-in request, with LoginType fixed at
        // 3, the new license and this build's version; it is sent next to the old license and the
        // customer ID.
        LoginParameterData login = new LoginParameterData { LoginType = 3, AppID = PCAppID, DeviceType = PCLoginDeviceType, DeviceID = ZFTools.GetDeviceID(), OSType = PCOsType, LicenseCode = licenseCode, Version = clientVersion, InternalVersion = clientInternalVersion };
        Send("ResetAndAgainBindLicense", new ResetAndAgainBindLicenseRequestData { OldLicense = oldLicense, CustomerID = customerID, LoginParameter = login }, s, f);
    }

    public void personCustomerAddCompanyLicenseCodeService(string licenseCode, int customerID, RequestSuccessCallback s, RequestFailCallback f)
    {
        // Adding and deleting a company license share one request class; only the path differs
        // between the two.
        Send("AddCompanyLicense", new AddOrDeleteCompanyLicenseRequestData { CustomerID = customerID, CompanyLicenseCode = licenseCode, DeviceType = PCLoginDeviceType }, s, f);
    }

    public void personCustomerDeleteCompanyLicenseCodeService(string licenseCode, int customerID, RequestSuccessCallback s, RequestFailCallback f)
    {
        // The license code doubles as userInfoStr, so the callbacks learn which license the reply
        // is for without parsing the body.
        Send("DeleteCompanyLicense", new AddOrDeleteCompanyLicenseRequestData { CustomerID = customerID, CompanyLicenseCode = licenseCode, DeviceType = PCLoginDeviceType }, s, f, licenseCode);
    }

    public void personGetCutomerInfoService(int customerID, RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("GetCustomerInfo", new GetCustomerInfoRequestData { CustomerID = customerID, DeviceType = PCLoginDeviceType }, s, f);
    }

    public void UpdateCustomerInfoService(UpdateCustomerInfoRequestData data, List<string> paths, RequestSuccessCallback s, RequestFailCallback f)
    {
        // With paths null the profile goes as plain JSON; with a list, each file becomes its own
        // part next to the "json" field.
        Send("UpdateCustomerInfo", data, s, f, "", paths);
    }

    public void UpdateCustomerIdentity(int identityType, RequestSuccessCallback s, RequestFailCallback f)
    {
        // From here on, many requests take the customer ID from ZFTools at call time instead of a
        // parameter, so they use whichever customer ZFTools reports at that moment.
        Send("UpdateCustomerIdentityType", new UpdateCustomeIdentityTypeRequetData { CustomerID = ZFTools.GetCustomerID(), IdentityType = identityType }, s, f);
    }

    public void UpdateIndentityAddressDetail(string address, RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("UpdateIdentityAddress", new UpdateIdentityAddress { CustomerID = ZFTools.GetCustomerID(), CustomerAddressDetail = address }, s, f);
    }

    public void UpdateIndentityName(string name, RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("UpdateIdentityName", new UpdateIdentityName { CustomerID = ZFTools.GetCustomerID(), CustomerBasicInfoName = name }, s, f);
    }

    public void UpdateRangeTypeSerivece(int rangeType, RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("UpdateRangeType", new RangeTypeRequestData { CustomerID = ZFTools.GetCustomerID(), ToRangeType = rangeType }, s, f);
    }

    public void UpdateCustomerPreference(int logoOnBrochure, int logoOnDesign, int logoOnQuotation, int hidePrice, RequestSuccessCallback s, RequestFailCallback f)
    {
        // The four preference values pass through as plain ints, unchanged; this request uses the
        // general PCDeviceType, not the sign-in device code.
        Send("UpdateCustomerPreference", new UpdateCustomerPreferenceRequestData { CustomerID = ZFTools.GetCustomerID(), DisplayLogoOnBrochure = logoOnBrochure, DisplayLogoOnDesign = logoOnDesign, DisplayLogoOnQuotation = logoOnQuotation, dontDisplayProductPrice = hidePrice, DeviceType = PCDeviceType, ClientOSType = PCClientOSType }, s, f);
    }

    public void GetCustomerPreference(RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("GetCustomerPreference", new GetCustomerPreferenceRequestData { CustomerID = ZFTools.GetCustomerID(), ClientOSType = PCClientOSType, DeviceType = PCDeviceType }, s, f);
    }

    public void personGetRegisterCylelixGiftPackServeice(int customerID, RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("GetRegisterCylelixGiftPack", new GetRegisterCylelixGiftPackRequestData { CustomerID = customerID }, s, f);
    }

    public void personSetIsReadRegisterCylelixGiftPackServeice(int customerID, RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("SetIsReadRegisterCylelixGiftPack", new SetIsReadRegisterCylelixGiftPackRequestData { CustomerID = customerID }, s, f);
    }

    public void checkVersionService(RequestSuccessCallback s, RequestFailCallback f)
    {
        // AppId is a string field here, so the app ID goes as the text "2"; only the internal
        // version is sent, not the version string.
        Send("CheckVersion", new CheckVersionRequestData { AppId = PCAppID.ToString(), AppInternalVersion = clientInternalVersion, ClientType = PCClientType, CustomerID = ZFTools.GetCustomerID() }, s, f);
    }

    public void CompanyLogosService(RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("GetCompanyMiniLogos", new GetCompanyMiniLogosRequestData { CustomerID = ZFTools.GetCustomerID(), ClientOSType = PCClientOSType }, s, f);
    }

    public void personGetRemindersService(GetReminderRequestData data, int pageIndex, RequestSuccessCallback s, RequestFailCallback f)
    {
        // Writes the page and device code into the caller's object, so the same filter object can
        // be reused for the next page with only pageIndex changed.
        data.PageIndex = pageIndex;
        data.DeviceType = PCDeviceType;
        Send("GetReminders", data, s, f);
    }

    public void ReadReminderService(int reminderID, RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("ReadReminder", new ReadReminderRequestData { CustomerID = ZFTools.GetCustomerID(), ReminderID = reminderID }, s, f);
    }

    public void GetIntroducitonService(RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("GetIntroduction", new GetIntroductionRequestData { CustomerID = ZFTools.GetCustomerID(), ClientOSType = PCClientOSType }, s, f);
    }

    public void personUploadFeedBackSerivice(string content, int type, RequestSuccessCallback s, RequestFailCallback f)
    {
        // The feedback's UserID field is filled with the customer ID.
        Send("UploadFeedBack", new UploadFeedBackRequestData { Content = content, Type = type, UserID = ZFTools.GetCustomerID() }, s, f);
    }

    #endregion

    #region 菜单 产品 材质 收藏

    public void personGetClientMenuMataDataToService(int customerID, RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("GetClientMenuMate", new GetClientMenuMateRequestData { CustomerID = customerID, ClientOSType = PCClientOSType, DeviceType = PCDeviceType }, s, f);
    }

    public void GetFilterDataToService(int clientMenuID, RequestSuccessCallback s, RequestFailCallback f)
    {
        // IsShowIn3D is always true from this method; the menu ID is the caller's.
        Send("GetFilter", new GetFilterRequestData { CustomerID = ZFTools.GetCustomerID(), ClientOSType = PCClientOSType, DeviceType = PCDeviceType, ClientMenuID = clientMenuID, IsShowIn3D = true }, s, f);
    }

    public void personGetCategoryConfigServie(RequestSuccessCallback s, RequestFailCallback f)
    {
        // An anonymous object: its property names become the JSON keys exactly as written.
        Send("GetCategoryConfig", new { CustomerID = ZFTools.GetCustomerID(), ClientOSType = PCClientOSType }, s, f);
    }

    public void persontProductCategoryABCsService(int customerID, int purposeType, string isMaterial, RequestSuccessCallback s, RequestFailCallback f)
    {
        // isMaterial is sent as a string, exactly as the caller passes it.
        Send("ProductCategoryABCs", new ProductCategoryABCsRequestData { CustomerID = customerID, PurposeType = purposeType, IsMaterial = isMaterial, ClientOSType = PCClientOSType }, s, f);
    }

    public void CategoryMetaService(int purposeType, int? clientMenuID, RequestSuccessCallback s, RequestFailCallback f)
    {
        // clientMenuID may be null and is passed on as null.
        Send("CategoryMeta", new CategoryMetaRequestData { CustomerID = ZFTools.GetCustomerID(), PurposeType = purposeType, ClientOSType = PCClientOSType, ClientMenuID = clientMenuID }, s, f);
    }

    public void personGetMenuRelationalPropertyService(int customerID, int clientMenuID, RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("GetMenuRelationalProperty", new GetMenuRelationalPropertyRequestData { CustomerID = customerID, ClientMenuID = clientMenuID, ClientOSType = PCClientOSType, DeviceType = PCDeviceType }, s, f);
    }

    public void personGetRoomTypes(int customerID, int rangeType, RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("GetRoomTypes", new GetRoomTypesRequestData { CustomerID = customerID, RangeType = rangeType }, s, f);
    }

    public void personGetProductsOnlineService(GetProductsRequestData data, RequestSuccessCallback s, RequestFailCallback f)
    {
        // Stamps the platform codes onto the caller's object; because Post serializes at once,
        // later changes to data do not alter this request.
        data.ClientOSType = PCClientOSType;
        data.DeviceType = PCDeviceType;
        // The reply's userInfoStr names the page and menu asked for ("page_menuID"), which the list fills.
        Send("GetProducts", data, s, f, data.PageIndex + "_" + data.ClientMenuID);
    }

    public void personGetProductsByImageOnlineService(GetProductsByImageRequestData data, RequestSuccessCallback s, RequestFailCallback f)
    {
        data.ClientOSType = PCClientOSType;
        data.DeviceType = PCDeviceType;
        // The reply's userInfoStr names the page asked for, which the design scene's image search fills.
        Send("GetProductsByImage", data, s, f, data.PageIndex.ToString());
    }

    public void personGetCustomerMiniProductsOnlineService(GetCustomerMiniProductsRequestData data, RequestSuccessCallback s, RequestFailCallback f)
    {
        data.ClientOSType = PCClientOSType;
        data.DeviceType = PCDeviceType;
        // The reply's userInfoStr names the page asked for, which the list fills.
        Send("GetCustomerMiniProducts", data, s, f, data.PageIndex.ToString());
    }

    public void tepmPersonGetProductsOnlineService(TempGetProductsRequestData data, RequestSuccessCallback s, RequestFailCallback f)
    {
        data.ClientOSType = PCClientOSType;
        data.DeviceType = PCDeviceType;
        // Hits the same path as personGetProductsOnlineService but sends no tag, so its callbacks
        // receive "" as userInfoStr.
        Send("GetProducts", data, s, f);
    }

    public void GetProductSummaries(GetProductsRequestData data, RequestSuccessCallback s, RequestFailCallback f, string userInfoStr)
    {
        data.ClientOSType = PCClientOSType;
        data.DeviceType = PCDeviceType;
        // The caller picks the tag, and it is passed through unchanged.
        Send("GetProductSummaries", data, s, f, userInfoStr);
    }

    public Coroutine GetProductDetailsService(List<string> productIDs, int customerID, RequestSuccessCallback s, RequestFailCallback f, string userInfoStr = "")
    {
        // Returns the coroutine so a caller can yield until the details reply has been handled;
        // the tag defaults to "".
        return Send("GetProductDetails", ProductDetailsRequest(productIDs, customerID), s, f, userInfoStr);
    }

    public Coroutine GetProductDetailsOnlineService(List<string> productIDs, int customerID, RequestSuccessCallback s, RequestFailCallback f)
    {
        // The same request as GetProductDetailsService, but its callbacks always receive "" as
        // userInfoStr.
        return Send("GetProductDetails", ProductDetailsRequest(productIDs, customerID), s, f);
    }

    public Coroutine GetProductParentService(long productID, int customerID, RequestSuccessCallback s, RequestFailCallback f)
    {
        return Send("GetProductParent", new GetProductParentRequestData { CustomerID = customerID, ProductID = productID, ClientOSType = PCClientOSType, DeviceType = PCDeviceType }, s, f);
    }

    public void personGetProductModelsService(List<string> productIDs, int customerID, RequestSuccessCallback s, RequestFailCallback f, string userInfoStr)
    {
        // Models, details and prices all use the request built by ProductDetailsRequest; only the
        // path differs.
        Send("GetProductModels", ProductDetailsRequest(productIDs, customerID), s, f, userInfoStr);
    }

    public void personGetProductPricesService(List<string> productIDs, int customerID, RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("GetProductPrices", ProductDetailsRequest(productIDs, customerID), s, f);
    }

    private GetProductDetailsRequestData ProductDetailsRequest(List<string> productIDs, int customerID)
    {
        // The caller's ID list goes into the request as is; because serialization happens before
        // Send returns, later edits to that list do not reach the server.
        return new GetProductDetailsRequestData { CustomerID = customerID, ProductIDs = productIDs, ClientOSType = PCClientOSType, DeviceType = PCDeviceType };
    }

    public void GetProductSalePriceDetails(List<int> priceIDs, RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("GetProductSalePriceDetails", new GetProductSalePriceDetailsRequestData { CustomerID = ZFTools.GetCustomerID(), ProductPriceIDs = priceIDs, ClientOSType = PCClientOSType }, s, f);
    }

    public void personGetRecommedingProductsServie(int customerID, int productID, int seriesID, int pageIndex, RequestSuccessCallback s, RequestFailCallback f)
    {
        // The page size is fixed at 6 recommendations; the caller chooses only the page.
        Send("GetRecommedProducts", new GetRecommedProductRequestData { CustomerID = customerID, ProductID = productID, SeriesID = seriesID, ClientOSType = PCClientOSType, DeviceType = PCDeviceType, PageIndex = pageIndex, PageSize = 6 }, s, f);
    }

    public void personAddFavoriteSerivice(int customerID, int type, int objectID, RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("AddFavorite", new CustomerAddFavoriteRequestData { CustomerID = customerID, Type = type, ObjectID = objectID }, s, f);
    }

    public void personDelFavoriteSerivice(int customerID, int type, int objectID, RequestSuccessCallback s, RequestFailCallback f)
    {
        // Removing a favorite uses a different request class from adding one, with differently
        // named fields, so a change to one does not carry over to the other.
        Send("DelFavorite", new DelFavoriteRequestData { customerID = customerID, objectType = type, objectID = objectID }, s, f);
    }

    public void personProductModelQCTestSuccessService(int productID, RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("ProductModelQCTestSuccess", new ProductModelQCTestSuccessRequestData { CustomerID = ZFTools.GetCustomerID(), ProductID = productID, ClientOSType = PCClientOSType }, s, f);
    }

    public void personProductModelQCTestFailedService(int productID, string note, RequestSuccessCallback s, RequestFailCallback f)
    {
        // The failure report carries the caller's note alongside the product ID.
        Send("ProductModelQCTestFailed", new ProductModelQCTestFailedRequestData { CustomerID = ZFTools.GetCustomerID(), ProductID = productID, Note = note, ClientOSType = PCClientOSType }, s, f);
    }

    public void GetMaterialCategory(long? productID, int materialCategoryID, RequestSuccessCallback s, RequestFailCallback f, bool displayAll = false)
    {
        // Tagged with the category ID as text, so 7 becomes "7"; productID may be null, and
        // displayAll defaults to false.
        Send("GetMaterialCategory", new RequestMaterailCategoryData { ProductID = productID, CustomerID = ZFTools.GetCustomerID(), ClientOSType = PCClientOSType, DeviceType = PCDeviceType, DisplayAll = displayAll, MaterialCategoryID = materialCategoryID }, s, f, materialCategoryID.ToString());
    }

    public void GetMaterialByCategoryID(int categoryID, int pageIndex, int pageSize, int type, string searchChar, RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("GetMaterials", new RequestMaterailsData { CustomerID = ZFTools.GetCustomerID(), ClientOSType = PCClientOSType, Type = type, SearchChar = searchChar, DeviceType = PCDeviceType, CategoryID = categoryID, PageIndex = pageIndex, PageSize = pageSize }, s, f);
    }

    public void CreateOrEditCustomerProductToServer(CreateOrEditCustomerProductRequestData data, List<string> imagePaths, RequestSuccessCallback s, RequestFailCallback f)
    {
        // A null image list is replaced with an empty one, so the request always carries a list; a
        // list the caller already set is kept.
        data.Images = data.Images ?? new List<CreateOrEditCustomerProductImageRequestData>();
        data.OSType = PCClientOSType;
        data.DeviceType = PCDeviceType;
        // imagePaths may be null, and then the request goes as plain JSON with no parts.
        Send("CreateOrEditCustomerProduct", data, s, f, "", imagePaths);
    }

    public void DeleteCustomerProductToServer(int customerID, int productID, RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("DeleteCustomerProduct", new DeleteCustomerProductToServerRequestData { CustomerID = customerID, ProductID = productID }, s, f);
    }

    public void personCreateBrandSeriesService(int customerID, string brandName, string seriesName, RequestSuccessCallback s, RequestFailCallback f)
    {
        // The four series requests share CreateOrDeleteBrandSeriesRequestData and set only the
        // fields their path needs; the rest keep their default values.
        Send("CreateBrandSeries", new CreateOrDeleteBrandSeriesRequestData { CustomerID = customerID, BrandName = brandName, SerieName = seriesName }, s, f);
    }

    public void personDeleteCustomerBrandSeries(int customerID, string brandName, int seriesID, RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("DeleteCustomerBrandSeries", new CreateOrDeleteBrandSeriesRequestData { CustomerID = customerID, BrandName = brandName, SeriesID = seriesID }, s, f);
    }

    public void personDeleteCustomerSeriesAndProduct(int customerID, List<int> seriesIDs, bool deleteSeries, RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("DeleteCustomerSeriesAndProduct", new CreateOrDeleteBrandSeriesRequestData { CustomerID = customerID, SeriesIDs = seriesIDs, deleteSeries = deleteSeries }, s, f);
    }

    public void personGetAllCustomerProduceBySeriesIDs(int customerID, List<int> seriesIDs, RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("GetAllCustomerProductBySeriesIDs", new CreateOrDeleteBrandSeriesRequestData { CustomerID = customerID, SeriesIDs = seriesIDs }, s, f);
    }

    public void AddCustomerFavoriteGroup_iPad(RequestFavoriteGroupsData data, List<string> files, RequestSuccessCallback s, RequestFailCallback f)
    {
        // Each file in the list becomes its own multipart part next to the group data.
        Send("AddCustomerFavoriteGroup", data, s, f, "", files);
    }

    public void GetGroupCategories(RequestSuccessCallback s, RequestFailCallback f)
    {
        // The range type is read from PCController at the moment this is called.
        Send("GetGroupCategories", new RequestGetGroupCategoriesData { CustomerID = ZFTools.GetCustomerID(), BusinessRangeType = PCController.CurrentRangeType, ClientOSType = PCClientOSType, DeviceType = PCDeviceType }, s, f);
    }

    public void RemoveFavrioutGroups(string relationGUID, RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("RemoveFavoriteGroup", new FavrioutGroupsDetailsRequestData { CustomerID = ZFTools.GetCustomerID(), RelationGUID = relationGUID, ClientOSType = PCClientOSType }, s, f);
    }

    public void GetMyFavoriteList(int pageIndex, RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("GetFavoriteGroups", new { CustomerID = ZFTools.GetCustomerID(), PageIndex = pageIndex, ClientOSType = PCClientOSType }, s, f);
    }

    public void GroupDetailService(string relationGUID, RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("GetFavoriteGroupDetail", new FavrioutGroupsDetailsRequestData { CustomerID = ZFTools.GetCustomerID(), RelationGUID = relationGUID, ClientOSType = PCClientOSType }, s, f);
    }

    public void GroupDetailOnlineService(string relationGUID, RequestSuccessCallback s, RequestFailCallback f)
    {
        // Forwards unchanged to GroupDetailService, so both methods hit the same path with the
        // same body.
        GroupDetailService(relationGUID, s, f);
    }

    public void RoomSolutionFavriout(string solutionGUID, bool favorite, RequestSuccessCallback s, RequestFailCallback f)
    {
        // The favorite flag only chooses the path: true adds and false removes, with the same body
        // either way.
        Send(favorite ? "AddSolutionFavorite" : "RemoveSolutionFavorite", new HouseLayoutSolutionRoomFavrioutRequestData { CustomerID = ZFTools.GetCustomerID(), SolutionGUID = solutionGUID }, s, f);
    }

    #endregion

    #region 客户 方案 扫描 上传

    public void personGetCustomerClientsService(string clientGUID, int customerID, string key, int pageSize, int pageIndex, RequestSuccessCallback s, RequestFailCallback f)
    {
        // clientGUID and key pass straight through; page size and page index are the caller's to
        // choose.
        Send("GetCustomerClients", new ClientsRequestData { CustomerID = customerID, Key = key, PageSize = pageSize, PageIndex = pageIndex, ClientOSType = PCClientOSType, ClientGUID = clientGUID }, s, f);
    }

    public void personCreateCustomerService(int customerID, ClientData clientData, RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("CreateCustomerClient", new CreateCustomRequestData { CustomerID = customerID, ClientData = clientData, ClientOSType = PCClientOSType }, s, f);
    }

    public void personDeleteCustomerClientService(int customerID, int clientID, RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("DeleteCustomerClient", new DeleteCustomerRequestData { CustomerID = customerID, ClientID = clientID, ClientOSType = PCClientOSType }, s, f);
    }

    public void personGetHouseLayoutSolutionService(GetHouseLayoutSolutionsRequestData data, RequestSuccessCallback s, RequestFailCallback f, string dicID)
    {
        data.ClientOSType = PCClientOSType;
        data.DeviceType = PCDeviceType;
        // dicID becomes userInfoStr, so the callbacks receive it back with the reply.
        Send("GetHouseLayoutSolutions", data, s, f, dicID);
    }

    public void personGetHouseLayoutSolutionDetailOnlineService(int customerID, string solutionGUID, RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("GetHouseLayoutSolutionDetail", new GetHouseLayoutSolutionDetailRequestData { CustomerID = customerID, SolutionGUID = solutionGUID, ClientOSType = PCClientOSType, DeviceType = PCDeviceType }, s, f);
    }

    public void personDeleteHouseLayoutSolutionService(int customerID, string solutionGUID, RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("DeleteHouseLayoutSolution", new DeleteHouseLayoutSolutionRequestData { CustomerID = customerID, GUID = solutionGUID, ClientOSType = PCClientOSType }, s, f);
    }

    public void SaveHouseToServer(SaveHouseSolutionRequestData data, List<string> filePaths, RequestSuccessCallback s, RequestFailCallback f)
    {
        // The ?? operator keeps any codes the caller already set and fills only missing ones, so
        // an OSType of null becomes PCClientOSType while an OSType of 5 stays 5.
        data.OSType = data.OSType ?? PCClientOSType;
        data.DeviceType = data.DeviceType ?? PCDeviceType;
        // With filePaths null the solution is saved as plain JSON, with no parts.
        Send("SaveHouseLayoutSolution", data, s, f, "", filePaths);
    }

    public void GetSELVELORCommunityNames(string cityName, string communityName, RequestSuccessCallback s, RequestFailCallback f)
    {
        // Both community requests carry the full version and device info; the one below also adds
        // paging.
        Send("GetCommunityNames", new GetSELVELORCommunityNamesRequestData { CityName = cityName, QueryCommunityName = communityName, CustomerID = ZFTools.GetCustomerID(), DeviceType = PCDeviceType, OSType = PCClientOSType, Version = clientVersion, InternalVersion = clientInternalVersion }, s, f);
    }

    public void GetSELVELORSolutionJsonData(string cityName, string communityName, int pageIndex, int pageSize, RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("GetCommunitySolutionJsons", new GetSELVELORSolutionJsonsRequestData { CityName = cityName, CommunityName = communityName, CustomerID = ZFTools.GetCustomerID(), DeviceType = PCDeviceType, OSType = PCClientOSType, Version = clientVersion, InternalVersion = clientInternalVersion, PageIndex = pageIndex, PageSize = pageSize }, s, f);
    }

    public void personGetAIRoomsService(int customerID, int? styleID, int roomType, int pageIndex, RequestSuccessCallback s, RequestFailCallback f)
    {
        // The page size is fixed at 50 rooms; styleID may be null.
        Send("GetAIRooms", new GetAIRoomsRequestData { CutomerID = customerID, StyleID = styleID, RoomType = roomType, PageSize = 50, PageIndex = pageIndex }, s, f);
    }

    public void GetAIRoomTypeService(RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("GetAIRoomTypes", new AIRoomTypeRequestData { CutomerID = ZFTools.GetCustomerID() }, s, f);
    }

    public void UploadFiles(string localPath, string name, RequestSuccessCallback s, RequestFailCallback f)
    {
        // The one local file becomes a part named by its file name without extension, while
        // ClientFileName carries the caller's name, which may differ.
        Send("UploadFiles", new { CustomerID = ZFTools.GetCustomerID(), ClientFileName = name }, s, f, "", new List<string> { localPath });
    }

    public void ScanHouseLayoutDiagramService(string serverPath, int scanType, RequestSuccessCallback s, RequestFailCallback f)
    {
        // serverPath goes into TmpFileLocalPath, and Scale is fixed at 1.
        Send("ScanHouseLayoutDiagram", new ScanCoreHouseLayoutDiagramReqeustData { CustomerID = ZFTools.GetCustomerID(), TmpFileLocalPath = serverPath, ScanType = scanType, ClientOSType = PCClientOSType, Scale = 1, DeviceType = PCDeviceType }, s, f);
    }

    public void IdentifyLayoutDwgToDxf(string serverPath, RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("IdentifyLayoutDwgToDxf", new { CustomerID = ZFTools.GetCustomerID(), TmpFileLocalPath = serverPath }, s, f);
    }

    public void GetCustomerUploadImages(int customerID, int pageIndex, int pageSize, RequestSuccessCallback s, RequestFailCallback f)
    {
        // Unlike most requests here, the customer ID comes from the caller rather than from
        // ZFTools.
        Send("GetCustomerUploadImages", new { CustomerID = customerID, PageIndex = pageIndex, PageSize = pageSize }, s, f);
    }

    #endregion

    #region 渲染 金币 会员

    public void personGetCoinCountService(int customerID, RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("GetRenderCoin", new GetRenderCoinRequestData { CustomerID = customerID, ClientOSType = PCClientOSType }, s, f);
    }

    public void personGetCoinHistroyService(GetCustomerCoinHistoryRequestData data, RequestSuccessCallback s, RequestFailCallback f)
    {
        data.ClientOSType = PCClientOSType;
        Send("GetCustomerCoinHistory", data, s, f);
    }

    public void personGetRenderFeesService(int customerID, RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("GetRenderFees", new GetRenderFeesRequestData { CustomerID = customerID, ClientOSType = PCClientOSType }, s, f);
    }

    public void personGetRenderConfigService(int customerID, RequestSuccessCallback s, RequestFailCallback f)
    {
        // Asks only for the first page of 50 render settings.
        Send("GetRenderConfig", new GetRenderConfigRequestData { CustomerID = customerID, ClientOSType = PCClientOSType, DeviceType = PCDeviceType, PageIndex = 1, PageSize = 50 }, s, f);
    }

    public void SubmitRenderService(SubmitRenderRequestData data, RequestSuccessCallback s, RequestFailCallback f)
    {
        data.ClientOSType = PCClientOSType;
        // Only the OS type is stamped here; every other field is the caller's.
        Send("SubmitRender", data, s, f);
    }

    public void MultipleRenderProejctStatusService(int customerID, List<int> renderIDs, RequestSuccessCallback s, RequestFailCallback f)
    {
        // Asks about many render projects in one call.
        Send("GetRenderProjectStatus", new GetRenderProejctStatusRequestData { CustomerID = customerID, ClientOSType = PCClientOSType, RenderProjectIDList = renderIDs }, s, f);
    }

    public void personGetValidResolutionForRenderIDService(int customerID, List<int> renderIDs, RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("GetValidResolutionForRenderID", new GetValidResolutionForRenderIDRequestData { CustomerID = customerID, ClientOSType = PCClientOSType, DeviceType = PCDeviceType, RenderIDs = renderIDs }, s, f);
    }

    public void personRenderWithNewResolutionService(int customerID, int renderID, int resolutionID, RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("RenderWithNewResolution", new RenderWithNewResolutionlRequestData { CustomerID = customerID, ClientOSType = PCClientOSType, DeviceType = PCDeviceType, RenderID = renderID, ExportImageResolutionID = resolutionID }, s, f);
    }

    public void personGetRenderImageService(int customerID, int clientID, int pageIndex, int pageSize, RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("GetRenderImages", new GetRenderImageRequestData { UserID = customerID, ClientID = clientID, PageIndex = pageIndex, PageSize = pageSize }, s, f);
    }

    public void personUpdateImageWithFilterService(string solutionGUID, string imageGUID, string imageName, string smallImageName, List<string> files, RequestSuccessCallback s, RequestFailCallback f)
    {
        // The image names go in the ImageStream and SmallImageStream fields as text, while the
        // files themselves travel as multipart parts.
        Send("UpdateImageWithFilter", new UpdateImageWithFilterRequestData { SolutionGUID = solutionGUID, ImageGUID = imageGUID, ImageStream = imageName, SmallImageStream = smallImageName }, s, f, "", files);
    }

    public void RenderHousePanoramaService(RenderHousePanoramaRequestData data, RequestSuccessCallback s, RequestFailCallback f)
    {
        data.ClientOSType = PCClientOSType;
        Send("RenderHousePanorama", data, s, f);
    }

    public void GenerateKrPanoNavUrlService(GenerateKrPanoNavUrlRequestData data, string userInfoStr, RequestSuccessCallback s, RequestFailCallback f)
    {
        // In this method the tag comes before the callbacks in the parameter list.
        Send("GenerateKrPanoNavUrl", data, s, f, userInfoStr);
    }

    public void personGetFeeConfsService(int customerID, RequestSuccessCallback s, RequestFailCallback f)
    {
        // OSType is sent as 0 here, next to the platform codes.
        Send("GetUpgradeFeeConfs", new GetUpgradeFeeConfsRequestData { CustomerID = customerID, ClientOSType = PCClientOSType, DeviceType = PCDeviceType, OSType = 0 }, s, f);
    }

    public void personMemberShipGetQCUrlService(int customerID, string licenseCode, int periodType, RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("MemberShipGetQCUrl", new MemberShipGetQCUrlRequestData { CustomerID = customerID, LicenseCode = licenseCode, PeriodType = periodType, ClientOSType = PCClientOSType, DeviceType = PCDeviceType }, s, f);
    }

    #endregion

    #region 报价 导出 日志

    public void GetSaveQuotation(SaveQuotationOrder2ReqeustData data, List<string> imagePaths, RequestSuccessCallback s, RequestFailCallback f)
    {
        // Quotation images may be local paths or URLs; Post downloads the URL entries before
        // sending.
        Send("SaveQuotationOrder", data, s, f, "", imagePaths);
    }

    public void GetQuotationOrder(string clientGUID, string financeAuditingFlag, int pageIndex, int pageSize, RequestSuccessCallback s, RequestFailCallback f)
    {
        // financeAuditingFlag is a string and passes through unchanged.
        Send("GetQuotationOrders", new GetQuotationOrdere2sRequestData { CustomerID = ZFTools.GetCustomerID(), ClientGUID = clientGUID, HasSubmitToFinanceAuditingFlag = financeAuditingFlag, PageIndex = pageIndex, PageSize = pageSize }, s, f);
    }

    public void ExportOrder(string guid, RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("ExportExcel", new ExportExcelRequestData { CustomerID = ZFTools.GetCustomerID(), GUID = guid, ClientOSType = PCClientOSType }, s, f);
    }

    public void GetURLsForExcelGenerated(int excelID, RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("GetURLsForExcelGenerated", new GetURLsForExcelGeneratedRequestData { CustomerID = ZFTools.GetCustomerID(), ExcelID = excelID, ClientOSType = PCClientOSType, DeviceType = PCDeviceType }, s, f);
    }

    public void DeleteOrder(string guid, RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("DeleteQuotationOrder", new DeleteQuotationOrdeRequest { CustomerID = ZFTools.GetCustomerID(), GUID = guid }, s, f);
    }

    public void GetQuotationOrderNoteAndBankInfo(RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("GetQuotationOrderNoteAndBankInfo", new GetQuotationOrderNoteAndBankInfoRequestData { CustomerID = ZFTools.GetCustomerID(), ClientOSType = PCClientOSType, DeviceType = PCDeviceType }, s, f);
    }

    public void SaveQuotationOrderNoteAndBankInfo(bool updateCompany, List<string> notes, List<OrderNoteAndBankInfoBanks> banks, RequestSuccessCallback s, RequestFailCallback f)
    {
        // Notes and bank entries are sent as whole lists, replacing nothing on this side;
        // updateCompany passes through.
        Send("SaveQuotationOrderNoteAndBankInfo", new SaveQuotationOrderNoteAndBankInfoRequestData { CustomerID = ZFTools.GetCustomerID(), UpdateCompany = updateCompany, Notes = notes, Banks = banks, ClientOSType = PCClientOSType, DeviceType = PCDeviceType }, s, f);
    }

    public void GetCustomerOrderTemplatePPT(RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("GetCustomerOrderTemplatePPT", new GetCustomerOrderTemplatePPTRequest { CustomerID = ZFTools.GetCustomerID(), DeviceType = PCDeviceType, OSType = PCClientOSType }, s, f);
    }

    public void ExportCAD(string solutionGUID, string clientGUID, string email, string format, string solutionJson, RequestSuccessCallback s, RequestFailCallback f)
    {
        // The whole solution JSON travels inside the request body as a string field, next to the
        // format and the email address.
        Send("ExportCAD", new ExportCADRequestData { CustomerID = ZFTools.GetCustomerID(), SolutionGUID = solutionGUID, EmailAddress = email, ClientOSType = PCClientOSType, DeviceType = PCDeviceType, Format = format, SolutionJsonContent = solutionJson }, s, f);
    }

    public void GetCADImage(List<int> exportDwgIDs, RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("GetCADImage", new GetCADImageRequestData { CustomerID = ZFTools.GetCustomerID(), ExportDWGIDs = exportDwgIDs, ClientOSType = PCClientOSType, DeviceType = PCDeviceType }, s, f);
    }

    public void GetURLsForDwgGenerated(int dwgID, RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("GetURLsForDwgGenerated", new GetURLsForDwgGeneratedRequestData { CustomerID = ZFTools.GetCustomerID(), DwgID = dwgID, ClientOSType = PCClientOSType, DeviceType = PCDeviceType }, s, f);
    }

    public void SendLogToServer(SendLogToServerRequest data, RequestSuccessCallback s, RequestFailCallback f, string methodName = "")
    {
        // Overwrites the identity, client, device and version fields on the caller's object, so
        // any values the caller put there are replaced; DeviceInfo joins model and OS with one
        // space. The callAPISendLog switch is not read here.
        data.CustomerID = ZFTools.GetCustomerID();
        data.ClientType = PCClientOSType;
        data.DeviceInfo = SystemInfo.deviceModel + " " + SystemInfo.operatingSystem;
        data.VersionInfo = clientVersion;
        // methodName becomes userInfoStr, so the callbacks can tell which log call a reply belongs
        // to; it defaults to "".
        Send("SendLog", data, s, f, methodName);
    }

    public void GetIsLogEnabled(RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("IsLogEnabled", new IsLogEnabledRequest { CustomerID = ZFTools.GetCustomerID(), ClientType = PCClientOSType }, s, f);
    }

    public void ExecutionLogStartService(RequestSuccessCallback s, RequestFailCallback f)
    {
        // Sends a default-constructed request with no fields set by this method.
        Send("ExecutionLogStart", new ExecutionLogStartRequestData(), s, f);
    }

    public void ExecutionLogEndService(int executionLogID, RequestSuccessCallback s, RequestFailCallback f)
    {
        Send("ExecutionLogEnd", new ExecutionLogEndRequestData { executionLogID = executionLogID }, s, f);
    }

    public void UploadAppDiagnosis(UploadAppDiagnosisRequest data, string zipPath, RequestSuccessCallback s, RequestFailCallback f)
    {
        // The zip goes as a single part named by its file name without extension, next to the data
        // in the "json" field.
        Send("UploadAppDiagnosis", data, s, f, "", new List<string> { zipPath });
    }

    #endregion
}
