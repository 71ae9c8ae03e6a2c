/*
 * Wraps the account, client, solution and product server calls for this controller. Each public
 * method stores the caller's delegate in a field, then passes the request data and a matching
 * success and failure handler to UnityToService.unityToService. When the service answers, the
 * handler parses the JSON text with Newtonsoft into a typed response. It then calls the stored
 * delegate with true for the success path or false for the failure path, so the caller gets both
 * outcomes through one signature. Most operations keep a single delegate field, so a second
 * request of the same kind replaces the first delegate before the earlier answer arrives.
 * House-layout solution requests instead keep delegates in a dictionary keyed by a caller string
 * that comes back as userInfoStr.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using RequestDataObject;

/// <summary>
/// 用于提供接口API中PC数据传递方面的操作
/// </summary>
public partial class PCController : MonoBehaviour
{
    /// <summary>
    /// 设置当前登录涉及的渠道授权列表 
    /// </summary>
    /// <param name="data"></param>
    public static void SetCurrentRangeType(MutilDeviceLoginReponseResultData data)
    {
        // The method is static, so these are static members: every instance reads the same range
        // type and supported-range list until the next login overwrites them.
        CurrentRangeType = data.CustomerCurrentRangeType;
        CurrentRangeTypes = data.CustomerSupportRangeTypes;
        DisplayLogoOnBrochure = data.DisplayLogoOnBrochure;//true显示LOGO
        // The design and quotation logo flags and the price flag are copied one-to-one with
        // nothing derived, so any default value comes from the response object itself.
        DisplayLogoOnDesign = data.DisplayLogoOnDesign;
        DisplayLogoOnQuotation = data.DisplayLogoOnQuotation;
        dontDisplayProductPrice = data.dontDisplayProductPrice;
        // The membership expiry time and the expired flag go to ZFTools together in one call, so
        // both values always come from the same login response.
        ZFTools.SetYZAppMemberShipState(data.YZAppMemberShipExpiredOn,data.IsYZAppMemberShipExpired);

    }
    /// <summary>
    /// 设置当前登录涉及的渠道授权列表 
    /// </summary>
    /// <param name="data"></param>
    [Obsolete("使用新的登录数据")]
    public static void SetCurrentRangeType(DeviceAutoLoginResponseResultData data)
    {
        // This obsolete overload copies only the two range fields; logo flags, the price flag and
        // membership state keep whatever an earlier call of the other overload set.
        CurrentRangeType = data.CustomerCurrentRangeType;
        CurrentRangeTypes = data.CustomerSupportRangeTypes;
    }

    #region 渠道C用户注册使用

    /// <summary>
    /// 用户注册接口
    /// </summary>
    /// <param name="phoneNum">手机号</param>
    /// <param name="verifyCode">验证码</param>
    /// <param name="inventationCodev">邀请码</param>
    /// <param name="callBack">返回注册结果回调委托 参数1:是否成功;参数2:返回结果用户信息</param>
    public void personalRegister(string phoneNum, string verifyCode, string inventationCodev,
        personalRegisterCallback callBack)
    {
        //个人用户注册的回调赋值
        myPersonalRegisterCallback = callBack;
        //调用service接口
        UnityToService.unityToService.personalregistToService(phoneNum, verifyCode, inventationCodev,
            PersonalRegisterSuccessCallback, PersonalRegisterFailCallback);
    }


    /// <summary>
    /// 成功回调
    /// </summary>
    /// <param name="str"></param>
    /// <param name="userInfoStr"></param>
    public void PersonalRegisterSuccessCallback(string str, string userInfoStr = "")
    {
        // The delegate checked here is the one from the latest personalRegister call; when none is
        // stored the body is not parsed at all and the answer is dropped.
        if (myPersonalRegisterCallback != null)
        {
            // A body that is not valid JSON makes DeserializeObject throw here, before the
            // caller's delegate can run.
            PersonalRegisterResponseData resultObject =
                JsonConvert.DeserializeObject<PersonalRegisterResponseData>(str);


            // True marks the service's success path; the parsed object is handed over unchanged.
            myPersonalRegisterCallback(true, resultObject);
        }
    }

    /// <summary>
    /// 失败回调
    /// </summary>
    /// <param name="str">失败原因</param>
    /// <param name="userInfoStr"></param>
    public void PersonalRegisterFailCallback(string str, string userInfoStr = "")
    {
        if (myPersonalRegisterCallback != null)
        {
            // The failure text is parsed into the same PersonalRegisterResponseData type as a
            // success, so callers read error details from the same object shape and tell the cases
            // apart only by the boolean.
            PersonalRegisterResponseData resultObject = JsonConvert.DeserializeObject<PersonalRegisterResponseData>(str);
            myPersonalRegisterCallback(false, resultObject);
        }
    }

    #endregion


    #region 渠道C发送验证码   

    /// <summary>
    /// 渠道c发送验证码
    /// </summary>
    /// <param name="phoneNum">手机号</param>
    /// <param name="codeType">验证码类型</param>
    /// <param name="idType">项目IDType</param>
    /// <param name="callback">返回事件</param>
    public void personDeviceSendVerifyCode(string phoneNum, SendCodeType codeType, AppIDType idType,
        personDeviceSendVerifyCallback callback)
    {
        //回调赋值
        mypersonDeviceSendVerifyCallback = callback;
        //调用service接口
        UnityToService.unityToService.personDeviceSendVerifyCodeService(phoneNum, codeType, idType,
            PersonalDeviceSendVerifySuccessCallback,
            PersonalDeviceSendVerifyFailCallback);
    }

    /// <summary>
    /// 请求验证码成功回调
    /// </summary>
    /// <param name="str"></param>
    /// <param name="userInfoStr"></param>
    private void PersonalDeviceSendVerifySuccessCallback(string str, string userInfoStr = "")
    {
        // mypersonDeviceSendVerifyCallback holds only the last delegate, so if two code requests
        // overlap, both answers reach the newer caller.
        if (mypersonDeviceSendVerifyCallback != null)
        {
            // The verify-code answer is parsed the same way on both paths; only the boolean passed
            // below differs between this handler and the failure one.
            DeviceSendPhoneVerifyCodeReposneData resultObject =
                JsonConvert.DeserializeObject<DeviceSendPhoneVerifyCodeReposneData>(str);
            mypersonDeviceSendVerifyCallback(true, resultObject);
        }
    }

    /// <summary>
    /// 请求验证码失败回调
    /// </summary>
    /// <param name="str"></param>
    /// <param name="userInfoStr"></param>
    private void PersonalDeviceSendVerifyFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonDeviceSendVerifyCallback != null)
        {
            // A failed send is still parsed as DeviceSendPhoneVerifyCodeReposneData, so the caller
            // must check the boolean before trusting any field.
            DeviceSendPhoneVerifyCodeReposneData resultObject =
                JsonConvert.DeserializeObject<DeviceSendPhoneVerifyCodeReposneData>(str);
            mypersonDeviceSendVerifyCallback(false, resultObject);
        }
    }

    #endregion

    #region 渠道C接口-用户注册和自动登陆 2023.12.

    /// <summary>
    /// 渠道C 注册新用户
    /// </summary>
    /// <param name="idType"></param>
    /// <param name="phoneNum"></param>
    /// <param name="verifyCode"></param>
    /// <param name="invetCode"></param>
    /// <param name="callback"></param>
    public void personDeviceRegister(AppIDType idType, string phoneNum, string verifyCode, string invetCode,
        personDeviceRegisterCallback callback)
    {
        //个人用户注册的回调赋值
        mypersonDeviceRegisterCallback = callback;
        //调用service接口
        UnityToService.unityToService.PersonDeviceRegisterService(idType, phoneNum, verifyCode, invetCode,
            PersonalDeviceRegisterSuccessCallback,
            PersonalDeviceRegisterFailCallback);
    }

    /// <summary>
    /// 注册成功回调
    /// </summary>
    /// <param name="str"></param>
    /// <param name="userInfoStr"></param>
    private void PersonalDeviceRegisterSuccessCallback(string str, string userInfoStr = "")
    {
        // Registration uses its own delegate field, separate from personalRegister's, so the two
        // registration calls can be in flight without replacing each other's delegate.
        if (mypersonDeviceRegisterCallback != null)
        {
            // Registration answers use the generic defaultAddData shape, unlike the login handlers
            // below, which parse MutilDeviceLoginReponseData.
            defaultAddData resultObject =
                JsonConvert.DeserializeObject<defaultAddData>(str);
            mypersonDeviceRegisterCallback(true, resultObject);
        }
    }

    /// <summary>
    /// 注册失败回调
    /// </summary>
    /// <param name="str"></param>
    /// <param name="userInfoStr"></param>
    private void PersonalDeviceRegisterFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonDeviceRegisterCallback != null)
        {
            // Same type as the success path; only the false flag marks this as a failed
            // registration.
            defaultAddData resultObject =
                JsonConvert.DeserializeObject<defaultAddData>(str);
            mypersonDeviceRegisterCallback(false, resultObject);
        }
    }

    /// <summary>
    /// 渠道C登陆新接口(支持多设备登陆)
    /// 适用于验证码登陆和自动登陆
    /// </summary>
    /// <param name="phoneNum">可为空字符  自动登陆时传参""</param>
    /// <param name="verifyCode">可为空字符  自动登陆时传参""</param>
    /// <param name="loginType">Capacity = 1,Verify = 2 0或者不传是老版本的V1.15前版本的验证码登陆方式</param>
    /// <param name="idType">项目IDType</param>
    /// <param name="licecode">授权码  这个参数在项目包中的表QuickCreate.licencecode中有维护</param>
    /// <param name="callback"></param>
    public void personMultiDeviceAutoLogin(int loginType, string phoneNum, string verifyCode, AppIDType idType,
        string licecode,
        PCController.personMultiDeviceAutoLoginCallback callback)
    {
        //登陆的回调赋值
        mypersonMultiDeviceAutoLoginCallback = callback;
        //调用service接口
        UnityToService.unityToService.PersonMulitDeviceLoginService(loginType, phoneNum, verifyCode, idType, licecode,
            PersonalMultiDeviceAutoLoginSuccessCallback,
            PersonalMultiDeviceAutoLoginFailCallback);
    }

    /// <summary>
    /// 多设备登陆成功回调
    /// </summary>
    /// <param name="str"></param>
    /// <param name="userInfoStr"></param>
    private void PersonalMultiDeviceAutoLoginSuccessCallback(string str, string userInfoStr = "")
    {
        // Login by code and auto login both end here, because personMultiDeviceAutoLogin sends
        // both kinds through the same pair of handlers.
        if (mypersonMultiDeviceAutoLoginCallback != null)
        {
            // MutilDeviceLoginReponseData is also the type used by the login-and-register and
            // token auto-login handlers, so one caller routine can read all three kinds of login
            // answers.
            MutilDeviceLoginReponseData resultObject =
                JsonConvert.DeserializeObject<MutilDeviceLoginReponseData>(str);
            mypersonMultiDeviceAutoLoginCallback(true, resultObject);
        }
    }

    /// <summary>
    /// 多设备登陆失败回调
    /// </summary>
    /// <param name="str"></param>
    /// <param name="userInfoStr"></param>
    private void PersonalMultiDeviceAutoLoginFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonMultiDeviceAutoLoginCallback != null)
        {
            // A failed login is parsed into the full login type as well; fields that the failure
            // text lacks keep the type's defaults after deserialization.
            MutilDeviceLoginReponseData resultObject =
                JsonConvert.DeserializeObject<MutilDeviceLoginReponseData>(str);
            mypersonMultiDeviceAutoLoginCallback(false, resultObject);
        }
    }

    /// <summary>
    /// APP用户快捷登录 手机号登录并注册
    /// </summary>
    /// <param name="phoneNum">用户手机号</param>
    /// <param name="verifyCode">短信验证码</param>
    /// <param name="callback">多设备登录回调</param>
    public void PersonDeviceLoginAndRegister(string phoneNum, string verifyCode,
        PersonDeviceLoginAndRegisterCallback callback)
    {
        // This operation has its own field, so it does not replace a delegate stored by
        // personMultiDeviceAutoLogin.
        myPersonDeviceLoginAndRegisterCallback = callback;
        // Only the phone number and code are sent from here; unlike personMultiDeviceAutoLogin, no
        // AppIDType, login type or licence code is passed.
        UnityToService.unityToService.PersonDeviceLoginAndRegisterService(phoneNum, verifyCode,
            PersonDeviceLoginAndRegisterSuccessCallback, PersonDeviceLoginAndRegisterFailCallback);
    }

    /// <summary>
    /// //APP用户快捷登录 手机号登录并注册成功回调
    /// </summary>
    /// <param name="str"></param>
    /// <param name="userInfoStr"></param>
    private void PersonDeviceLoginAndRegisterSuccessCallback(string str, string userInfoStr = "")
    {
        if (myPersonDeviceLoginAndRegisterCallback != null)
        {
            // Parsed into the shared login response type, so a login that also registers a new
            // user looks the same to the caller as a plain login.
            MutilDeviceLoginReponseData resultObject =
                JsonConvert.DeserializeObject<MutilDeviceLoginReponseData>(str);
            myPersonDeviceLoginAndRegisterCallback(true, resultObject);
        }
    }

    /// <summary>
    /// //APP用户快捷登录 手机号登录并注册的失败回调
    /// </summary>
    /// <param name="str"></param>
    /// <param name="userInfoStr"></param>
    private void PersonDeviceLoginAndRegisterFailCallback(string str, string userInfoStr = "")
    {
        if (myPersonDeviceLoginAndRegisterCallback != null)
        {
            MutilDeviceLoginReponseData resultObject =
                JsonConvert.DeserializeObject<MutilDeviceLoginReponseData>(str);
            myPersonDeviceLoginAndRegisterCallback(false, resultObject);
        }
    }
    /// <summary>
    /// APP用户快捷登录 Token和设备号登录自动登录
    /// </summary>
    /// <param name="callback">多设备登录回调</param>
    public void personNewDeviceAutoLogin(personDeviceAutoLogin2Callback callback)
    {
        // Stores the delegate before the request starts, so the handlers find it even if the
        // service answers right away.
        mypersonDeviceAutoLogin2Callback = callback;
        // Only the two handlers are passed, so this request carries no phone number, code or app
        // type from this side.
        UnityToService.unityToService.PerosnNewDeviceAutoLogService(PersonalDeviceAutoLogin2SuccessCallback,
            PersonalDeviceAutoLogin2FailCallback);
    }

    /// <summary>
    /// Handles a successful token auto login by parsing the shared login response type and passing
    /// it on with true.
    /// </summary>
    private void PersonalDeviceAutoLogin2SuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonDeviceAutoLogin2Callback != null)
        {
            MutilDeviceLoginReponseData resultObject =
                JsonConvert.DeserializeObject<MutilDeviceLoginReponseData>(str);
            mypersonDeviceAutoLogin2Callback(true, resultObject);
        }
    }

    /// <summary>
    /// Handles a failed token auto login; the failure text is parsed the same way and passed on
    /// with false.
    /// </summary>
    private void PersonalDeviceAutoLogin2FailCallback(string str, string userInfoStr = "")
    {
        if (mypersonDeviceAutoLogin2Callback != null)
        {
            MutilDeviceLoginReponseData resultObject =
                JsonConvert.DeserializeObject<MutilDeviceLoginReponseData>(str);
            mypersonDeviceAutoLogin2Callback(false, resultObject);
        }
    }

    /// <summary>
    /// 注销
    /// </summary>
    /// <param name="idType"></param>
    /// <param name="callback"></param>
    public void PersonNewDeviceLogoff(AppIDType idType, personDeviceLogoff2Callback callback)
    {
        // The log-off delegate has its own field, so a pending login delegate is not replaced by
        // it.
        mypersonDeviceLogoff2Callback = callback;
        UnityToService.unityToService.PersonDeviceLogoffNewService(idType, PersonalDeviceLogoff2SuccessCallback,
            PersonalDeviceLogoff2FailCallback);
    }

    /// <summary>
    /// Handles a successful log-off, parsing the generic defaultAddData answer shape.
    /// </summary>
    private void PersonalDeviceLogoff2SuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonDeviceLogoff2Callback != null)
        {
            defaultAddData resultObject =
                JsonConvert.DeserializeObject<defaultAddData>(str);
            mypersonDeviceLogoff2Callback(true, resultObject);
        }
    }

    /// <summary>
    /// Handles a failed log-off with the same parsing; only the false flag differs from the success
    /// handler.
    /// </summary>
    private void PersonalDeviceLogoff2FailCallback(string str, string userInfoStr = "")
    {
        if (mypersonDeviceLogoff2Callback != null)
        {
            defaultAddData resultObject =
                JsonConvert.DeserializeObject<defaultAddData>(str);
            mypersonDeviceLogoff2Callback(false, resultObject);
        }
    }

    #endregion


    #region 设置签到礼包是否已读

    /// <summary>
    /// Marks the sign-in gift pack as read for the given CustomerID; the ID is passed unchanged to
    /// the service together with the two handlers below.
    /// </summary>
    public void personSetIsReadRegisterCylelixGiftPack(int CustomerID,
        personSetIsReadRegisterCylelixGiftPackCallBack callback)
    {
        mypersonSetIsReadRegisterCylelixGiftPackCallBack = callback;
        UnityToService.unityToService.personSetIsReadRegisterCylelixGiftPackServeice(CustomerID,
            SetIsReadRegisterCylelixGiftPackSuccessCallBack, SetIsReadRegisterCylelixGiftPackFailCallBack);
    }

    /// <summary>
    /// Reached when the mark-as-read request succeeds; the answer is parsed into
    /// SetIsReadRegisterCylelixGiftPackResultData.
    /// </summary>
    void SetIsReadRegisterCylelixGiftPackSuccessCallBack(string str, string userInfoStr = "")
    {
        if (mypersonSetIsReadRegisterCylelixGiftPackCallBack != null)
        {
            SetIsReadRegisterCylelixGiftPackResultData resultObject =
                JsonConvert.DeserializeObject<SetIsReadRegisterCylelixGiftPackResultData>(str);
            mypersonSetIsReadRegisterCylelixGiftPackCallBack(true, resultObject);
        }
    }

    /// <summary>
    /// Reached when the mark-as-read request fails; the same type is parsed, so error details are
    /// read from the same object.
    /// </summary>
    void SetIsReadRegisterCylelixGiftPackFailCallBack(string str, string userInfoStr = "")
    {
        if (mypersonSetIsReadRegisterCylelixGiftPackCallBack != null)
        {
            SetIsReadRegisterCylelixGiftPackResultData resultObject =
                JsonConvert.DeserializeObject<SetIsReadRegisterCylelixGiftPackResultData>(str);
            mypersonSetIsReadRegisterCylelixGiftPackCallBack(false, resultObject);
        }
    }

    #endregion

    #region 获取签到礼包

    /// <summary>
    /// Fetches the sign-in gift pack for CustomerID; it uses a separate delegate field from the
    /// mark-as-read call, so the two can run at once.
    /// </summary>
    public void personGetRegisterCylelixGiftPack(int CustomerID, personGetRegisterCylelixGiftPackCallBack callback)
    {
        mypersonGetRegisterCylelixGiftPackCallBack = callback;
        UnityToService.unityToService.personGetRegisterCylelixGiftPackServeice(CustomerID,
            personGetRegisterCylelixGiftPackSuccessCallBack,
            personGetRegisterCylelixGiftPackFailCallBack);
    }

    /// <summary>
    /// Success handler for the gift-pack fetch; it parses GetRegisterCylelixGiftPackResultData and
    /// passes it on with true.
    /// </summary>
    void personGetRegisterCylelixGiftPackSuccessCallBack(string str, string userInfoStr = "")
    {
        if (mypersonGetRegisterCylelixGiftPackCallBack != null)
        {
            GetRegisterCylelixGiftPackResultData resultObject =
                JsonConvert.DeserializeObject<GetRegisterCylelixGiftPackResultData>(str);
            mypersonGetRegisterCylelixGiftPackCallBack(true, resultObject);
        }
    }

    /// <summary>
    /// Failure handler for the gift-pack fetch; it parses the same type and passes it on with
    /// false.
    /// </summary>
    void personGetRegisterCylelixGiftPackFailCallBack(string str, string userInfoStr = "")
    {
        if (mypersonGetRegisterCylelixGiftPackCallBack != null)
        {
            GetRegisterCylelixGiftPackResultData resultObject =
                JsonConvert.DeserializeObject<GetRegisterCylelixGiftPackResultData>(str);
            mypersonGetRegisterCylelixGiftPackCallBack(false, resultObject);
        }
    }

    #endregion

    #region 渠道C勾选导航条后切换系统和分类标签 2024.3.22

    /// <summary>
    /// 渠道C 勾选导航条后切换系统和分类标签
    /// </summary>
    /// <param name="customerID">添加客户后客户ID 服务器数据创建的</param>
    /// <param name="callBack"></param>
    public void personGetClientMenuMataData(int customerID, personalGetClientMenuMateDataCallback callBack)
    {
        //回调赋值
        mypersonalGetClientMenuMateDataCallback = callBack;
        //调用service接口
        UnityToService.unityToService.personGetClientMenuMataDataToService(customerID,
            PersonalGetClientMenuMataDataSuccessCallback, PersonalGetClientMenuMataDataFailCallback);
    }

    /// <summary>
    /// 成功回调
    /// </summary>
    /// <param name="str"></param>
    /// <param name="userInfoStr"></param>
    private void PersonalGetClientMenuMataDataSuccessCallback(string str, string userInfoStr = "")
    {
        // Answers to the menu-metadata request arrive here; with no stored delegate the text is
        // neither parsed nor reported.
        if (mypersonalGetClientMenuMateDataCallback != null)
        {
            GetClientMeunMateResponseData resultObject =
                JsonConvert.DeserializeObject<GetClientMeunMateResponseData>(str);


            mypersonalGetClientMenuMateDataCallback(true, resultObject);
        }
    }

    /// <summary>
    /// 失败回调
    /// </summary>
    /// <param name="str"></param>
    /// <param name="userInfoStr"></param>
    private void PersonalGetClientMenuMataDataFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonalGetClientMenuMateDataCallback != null)
        {
            // On failure the body is still expected to be JSON in the
            // GetClientMeunMateResponseData shape.
            GetClientMeunMateResponseData resultObject = JsonConvert.DeserializeObject<GetClientMeunMateResponseData>(str);
            mypersonalGetClientMenuMateDataCallback(false, resultObject);
        }
    }
    #endregion
    
    #region 获取筛选数据 GetFilterData

    /// <summary>
    /// 渠道c 获取筛选数据接口
    /// </summary>
    /// <param name="ClientMenuID"></param>
    /// <param name="callBack"></param>
    public void getFilterData(int ClientMenuID,getFilterDataCallback callBack)
    {
        // The ClientMenuID is sent as given; the stored delegate is replaced on each call, so only
        // the latest filter request's caller is told of answers.
        myGetFilterDataCallback = callBack;
        UnityToService.unityToService.GetFilterDataToService(ClientMenuID,
            getFilterDataSuccessCallback,getFilterDataFailCallback);
    }
    /// <summary>
    /// Success handler for getFilterData; it parses GetFilterDataResponseData and reports true.
    /// </summary>
    void getFilterDataSuccessCallback(string str,string userInfoStr = "")
    {
        if (myGetFilterDataCallback != null)
        {
            GetFilterDataResponseData resultObject =
                JsonConvert.DeserializeObject<GetFilterDataResponseData>(str);

            myGetFilterDataCallback(true, resultObject);
        }
    }

    /// <summary>
    /// Failure handler for getFilterData; the same type is parsed and reported with false.
    /// </summary>
    void getFilterDataFailCallback(string str, string userInfoStr = "")
    {
        if (myGetFilterDataCallback != null)
        {
            GetFilterDataResponseData resultObject =
                JsonConvert.DeserializeObject<GetFilterDataResponseData>(str);

            myGetFilterDataCallback(false, resultObject);
        }
    }
    #endregion

    #region 获取客户列表接口
    
    /// <summary>
    /// 渠道C 获取客户列表接口 V1.17改动
    /// </summary>
    /// <param name="customerID"></param>
    /// <param name="key"></param>
    /// <param name="callBack"></param>
    /// <param name="pageSize"></param>
    /// <param name="pageIndex"></param>
    /// <param name="clientGUID"></param>
    public void personalGetCustomerClients(int customerID, string key, personGetCustomerClientsBack callBack,
        int pageSize = 10, int pageIndex = 1, string clientGUID = "")
    {
        //回调赋值
        myPersonGetCustomerClientback = callBack;
        //调用service接口
        UnityToService.unityToService.personGetCustomerClientsService(clientGUID, customerID, key, pageSize, pageIndex,
            PersonalGetClientSuccessCallback, PersonalGetClientFailCallback);
    }
    /// <summary>
    /// 成功回调
    /// </summary>
    /// <param name="str"></param>
    /// <param name="userInfoStr"></param>
    private void PersonalGetClientSuccessCallback(string str, string userInfoStr = "")
    {
        // Paging answers arrive here; because one field holds the delegate, answers to two
        // overlapping page requests both go to the most recent caller.
        if (myPersonGetCustomerClientback != null)
        {
            GetCustomerClientsData resultObject =
                JsonConvert.DeserializeObject<GetCustomerClientsData>(str);


            myPersonGetCustomerClientback(true, resultObject);
        }
    }

    /// <summary>
    /// 失败回调
    /// </summary>
    /// <param name="str"></param>
    /// <param name="userInfoStr"></param>
    private void PersonalGetClientFailCallback(string str, string userInfoStr = "")
    {
        if (myPersonGetCustomerClientback != null)
        {
            // A failed client-list request is parsed as GetCustomerClientsData too, so list fields
            // may be empty while the boolean is false.
            GetCustomerClientsData resultObject =
                JsonConvert.DeserializeObject<GetCustomerClientsData>(str);
            myPersonGetCustomerClientback(false, resultObject);
        }
    }

    #endregion

    #region 客户创建和删除操作接口

    /// <summary>
    /// 渠道c 客户创建和编辑接口
    /// </summary>
    /// <param name="customerID">客户ID</param>
    /// <param name="data">CustomClientID为0是创建 否则需要传对应的客户ID</param>
    /// <param name="callBack"></param>
    public void personCreateCustomer(int customerID, ClientData data, perosnalCreateCustomerCallback callBack)
    {
        // Whether this call creates or edits is decided by the ClientData passed, not by this
        // method, which forwards it without checking.
        myPersonCreateCustomerCallback = callBack;
        // Note the order: customerID and the whole ClientData object go to the service, which
        // builds the request from them.
        UnityToService.unityToService.personCreateCustomerService(customerID, data,
            PersonalCreateCustomerSuccessCallback, PersonalCreateCustomerFailCallback);
    }

    /// <summary>
    /// 成功回调
    /// </summary>
    /// <param name="str"></param>
    /// <param name="userInfoStr"></param>
    private void PersonalCreateCustomerSuccessCallback(string str, string userInfoStr = "")
    {
        // The raw text is logged before the delegate check, so it shows in the log even when no
        // delegate was stored.
        ZFTools.DebugInfo("PersonalCreateCustomerSuccessCallback:" + str);
        if (myPersonCreateCustomerCallback != null)
        {
            // Create and edit answers share the CreateCustomResponseData type.
            CreateCustomResponseData resultObject =
                JsonConvert.DeserializeObject<CreateCustomResponseData>(str);
            myPersonCreateCustomerCallback(true, resultObject);
        }
    }

    /// <summary>
    /// 失败回调
    /// </summary>
    /// <param name="str"></param>
    /// <param name="userInfoStr"></param>
    private void PersonalCreateCustomerFailCallback(string str, string userInfoStr = "")
    {
        // The failure text is logged the same way, also before the delegate check.
        ZFTools.DebugInfo("PersonalCreateCustomerFailCallback:" + str);
        if (myPersonCreateCustomerCallback != null)
        {
            CreateCustomResponseData resultObject =
                JsonConvert.DeserializeObject<CreateCustomResponseData>(str);
            myPersonCreateCustomerCallback(false, resultObject);
        }
    }

    //删除客户
    public void personDeleteCustomer(int customerID, int clientID, perosnalDeleteCustomerCallback callBack)
    {
        // Deleting takes both the owning customer ID and the client ID, and both are passed
        // unchanged to the service.
        myPersonDeleteCustomerCallback = callBack;
        UnityToService.unityToService.personDeleteCustomerClientService(customerID, clientID,
            PersonalDeleteCustomerSuccessCallback, PersonalDeleteCustomerFailCallback);
    }

    private void PersonalDeleteCustomerSuccessCallback(string str, string userInfoStr = "")
    {
        // The raw answer is logged whether or not a delegate is stored.
        ZFTools.DebugInfo("PersonalDeleteCustomerSuccessCallback:" + str);
        if (myPersonDeleteCustomerCallback != null)
        {
            DeleteCustomerResponseData resultObject =
                JsonConvert.DeserializeObject<DeleteCustomerResponseData>(str);
            myPersonDeleteCustomerCallback(true, resultObject);
        }
    }

    private void PersonalDeleteCustomerFailCallback(string str, string userInfoStr = "")
    {
        // The failure text is logged whether or not a delegate is stored; parsing happens only
        // when one is.
        ZFTools.DebugInfo("PersonalDeleteCustomerFailCallback:" + str);
        if (myPersonDeleteCustomerCallback != null)
        {
            DeleteCustomerResponseData resultObject =
                JsonConvert.DeserializeObject<DeleteCustomerResponseData>(str);
            myPersonDeleteCustomerCallback(false, resultObject);
        }
    }

    #endregion


    #region 方案获取和获取方案方案列表添加方案接口

    /// <summary>
    /// 渠道C获取指定客户的方案信息
    /// </summary>
    /// <param name="data">获取全屋方案列表接口</param>
    /// <param name="DicID">调用所在脚本的键值</param>
    /// <param name="callback">获取全屋方案列表接口的返回数据</param>
    public void personGetHouseLayoutSolutions(GetHouseLayoutSolutionsRequestData data, string DicID,
        personGetHouseLayoutSolutionsCallback callback)
    {
        // Delegates are kept per DicID, so several scripts can have requests in flight at once;
        // the ContainsKey check lets a repeated DicID replace its earlier delegate instead of
        // adding a second entry.
        if (myPersonGetHouseLayoutSolutionsCallbacks.ContainsKey(DicID))
        {
            myPersonGetHouseLayoutSolutionsCallbacks[DicID] = callback;
        }
        else
        {
            myPersonGetHouseLayoutSolutionsCallbacks.Add(DicID, callback);
        }

        // DicID is passed last so that it comes back as userInfoStr, which is how the handlers
        // below find the matching delegate.
        UnityToService.unityToService.personGetHouseLayoutSolutionService(data,
            PersonalGetHouSoutionSuccessCallback, PersonalGetHouSoutionFailCallback, DicID);
    }

    /// <summary>
    /// 成功回调
    /// </summary>
    /// <param name="str"></param>
    /// <param name="userInfoStr">DicID作为键值对的</param>
    private void PersonalGetHouSoutionSuccessCallback(string str, string userInfoStr = "")
    {
        // Outside the Scene_Personal scene the answer is dropped before parsing; no handler here
        // removes a dictionary entry, so the delegate stays in place for later answers with the
        // same key.
        if (SceneManager.GetActiveScene().name != "Scene_Personal") return;
        // The checks run in order: empty key, unknown key, null delegate. Because the string check
        // comes first, a null or empty userInfoStr never reaches the lookups. For example, an
        // answer carrying "B" when only "A" is stored is dropped.
        if (!string.IsNullOrEmpty(userInfoStr) &&
            myPersonGetHouseLayoutSolutionsCallbacks.ContainsKey(userInfoStr) &&
            myPersonGetHouseLayoutSolutionsCallbacks[userInfoStr] != null)
        {
            GetHouseLayoutSolutionResponseResultData resultObject =
                JsonConvert.DeserializeObject<GetHouseLayoutSolutionResponseResultData>(str);
            // The delegate is called by key, so with delegates stored for "A" and "B", an answer
            // carrying "B" reaches only B's delegate.
            myPersonGetHouseLayoutSolutionsCallbacks[userInfoStr](true, resultObject);
        }
    }

    /// <summary>
    /// 失败回调
    /// </summary>
    /// <param name="str"></param>
    /// <param name="userInfoStr">这个用于保存搜索调用所在的脚本的DicID的 用来判断是否是当前脚本用过得回调</param>
    private void PersonalGetHouSoutionFailCallback(string str, string userInfoStr = "")
    {
        // The failure path applies the same scene check, so failures are also lost while another
        // scene is active.
        if (SceneManager.GetActiveScene().name != "Scene_Personal") return;
        if (!string.IsNullOrEmpty(userInfoStr) &&
            myPersonGetHouseLayoutSolutionsCallbacks.ContainsKey(userInfoStr) &&
            myPersonGetHouseLayoutSolutionsCallbacks[userInfoStr] != null)
        {
            GetHouseLayoutSolutionResponseResultData resultObject =
                JsonConvert.DeserializeObject<GetHouseLayoutSolutionResponseResultData>(str);
            // Failure answers are routed by key just like successes, with false as the first
            // argument.
            myPersonGetHouseLayoutSolutionsCallbacks[userInfoStr](false, resultObject);
        }
    }

    #endregion

    #region 方案保存和方案保存的添加产品编辑产品接口

    //客户产品加入方案
    /// <summary>
    /// 渠道C 方案保存和方案保存的添加产品编辑产品接口
    /// </summary>
    /// <param name="data">客户产品加入方案的请求参数</param>
    /// <param name="imagePaths">方案保存的图片用来保存上传到服务器的</param>
    /// <param name="callBack">客户产品加入方案返回值</param>
    public void CreateOrEditCustomerProduct(CreateOrEditCustomerProductRequestData data, List<string> imagePaths,
        CreateOrEditCustomerProductCallback callBack)
    {
        // The image paths go to the service together with the request data; this method neither
        // reads nor checks them.
        createOrEditCustomerProductCallback = callBack;
        UnityToService.unityToService.CreateOrEditCustomerProductToServer(data, imagePaths,
            CreateOrEditCustomerProductSuccessCallback, CreateOrEditCustomerProductFailCallback);
    }

    public void CreateOrEditCustomerProductSuccessCallback(string str, string userInfoStr = "")
    {
        // The raw answer is logged and then parsed before the delegate check, so the parse runs
        // even when no delegate is stored.
        Debug.Log("CreateOrEditCustomerProductSuccessCallback = " + str);
        defaultData resultData = JsonConvert.DeserializeObject<defaultData>(str);
        if (createOrEditCustomerProductCallback != null)
        {
            createOrEditCustomerProductCallback(true, resultData);
        }
    }

    public void CreateOrEditCustomerProductFailCallback(string str, string userInfoStr = "")
    {
        Debug.Log("CreateOrEditCustomerProductFailCallback = " + str);
        // As on the success path, the failure text is parsed before the delegate check, so a
        // non-JSON body throws even when no delegate is stored.
        defaultData resultData = JsonConvert.DeserializeObject<defaultData>(str);
        if (createOrEditCustomerProductCallback != null)
        {
            createOrEditCustomerProductCallback(false, resultData);
        }
    }

    /// <summary>
    /// 客户删除产品
    /// </summary>
    /// <param name="customerID">当前设备对应正在编辑的客户ID</param>
    /// <param name="productID">删除的产品对应的产品ID</param>
    /// <param name="callBack">删除产品接口返回回调</param>
    public void DeleteCustomerProduct(int customerID, int productID, DeleteCustomerProductCallback callBack)
    {
        // Both IDs are forwarded unchanged; the delegate field is replaced on every call.
        myDeleteCustomerProductCallback = callBack;
        UnityToService.unityToService.DeleteCustomerProductToServer(customerID, productID,
            DeleteCustomerProductSuccessCallback, DeleteCustomerProductFailCallback);
    }

    public void DeleteCustomerProductSuccessCallback(string str, string userInfoStr = "")
    {
        Debug.Log("DeleteCustomerProductSuccessCallback = " + str);
        // The text is parsed into the generic defaultData shape before the delegate check, the
        // same order as the create/edit handlers.
        defaultData resultData = JsonConvert.DeserializeObject<defaultData>(str);
        if (myDeleteCustomerProductCallback != null)
        {
            myDeleteCustomerProductCallback(true, resultData);
        }
    }

    public void DeleteCustomerProductFailCallback(string str, string userInfoStr = "")
    {
        Debug.Log("DeleteCustomerProductFailCallback = " + str);
        // The failure body is parsed into defaultData as well and passed on with false.
        defaultData resultData = JsonConvert.DeserializeObject<defaultData>(str);
        if (myDeleteCustomerProductCallback != null)
        {
            myDeleteCustomerProductCallback(false, resultData);
        }
    }

    /// <summary>
    /// 方案保存
    /// </summary>
    /// <param name="data">保存方案的传参数据</param>
    /// <param name="imagePaths">保存的方案对应的图片</param>
    /// <param name="callBack">方案保存的回调</param>
    public void SaveHouse(SaveHouseSolutionRequestData data, List<string> imagePaths, SaveRoomCallback callBack)
    {
        // The delegate field may be null here; the handlers treat a null delegate as the case that
        // resets AutoSave.autoSaving.
        mysaveRoomCallback = callBack;
        UnityToService.unityToService.SaveHouseToServer(data, imagePaths, SaveRoomSuccessCallback,
            SaveRoomFailCallback);
    }

    public void SaveRoomSuccessCallback(string str, string userInfoStr = "")
    {
        // The answer is parsed before the delegate check, so the parse happens even on the
        // AutoSave path below, where the result is not used.
        SaveRoomSolutionResponseData resultData = JsonConvert.DeserializeObject<SaveRoomSolutionResponseData>(str);
        if (mysaveRoomCallback != null)
        {
            // The error text gets a prefix only when it is present; for example "timeout" becomes
            // "SaveHouseLayoutSolution :timeout", while an empty message stays empty.
            if (!string.IsNullOrEmpty(resultData.ErrorMessage))
                resultData.ErrorMessage = "SaveHouseLayoutSolution :" + resultData.ErrorMessage;
            mysaveRoomCallback(true, resultData);
        }
        //用于渠道C的转圈的状态切换
        else if (AutoSave.autoSaving)
        {
            // Reached only when no delegate is stored; autoSaving is set to false, and nothing
            // else is reported.
            AutoSave.autoSaving = false;
        }
    }

    public void SaveRoomFailCallback(string str, string userInfoStr = "")
    {
        if (mysaveRoomCallback != null)
        {
            // Unlike the success handler, the failure text is parsed only when a delegate is
            // stored, so the AutoSave branch never parses it.
            SaveRoomSolutionResponseData resultData = JsonConvert.DeserializeObject<SaveRoomSolutionResponseData>(str);
            if (!string.IsNullOrEmpty(resultData.ErrorMessage))
                resultData.ErrorMessage = "SaveHouseLayoutSolution :" + resultData.ErrorMessage;
            mysaveRoomCallback(false, resultData);
        }
        //用于渠道C的转圈的状态切换
        else if (AutoSave.autoSaving)
        {
            // Same reset as the success path: with no delegate, a failed save also clears
            // autoSaving.
            AutoSave.autoSaving = false;
        }
    }

    //获取客户产品列表
    public void personGetCustomerMiniProducts(GetCustomerMiniProductsRequestData data,
        personGetCustomerMiniProductsCallback callback)
    {
        // The request object is forwarded unchanged; the single delegate field means overlapping
        // requests report to the latest caller.
        mypersonGetCustomerMiniProductsCallback = callback;
        UnityToService.unityToService.personGetCustomerMiniProductsOnlineService(data,
            PersonalGetCustomerMiniProductsCallback, PersonalGetCustomerMiniProductsFailedCallback);
    }

    void PersonalGetCustomerMiniProductsCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetCustomerMiniProductsCallback != null)
        {
            GetProductDetailsResponseData resultObject =
                JsonConvert.DeserializeObject<GetProductDetailsResponseData>(str);
            // Example: an ErrorMessage of "no data" becomes "GetCustomerMiniProductsOnline :no
            // data"; an empty or null message is left as it is.
            if (!string.IsNullOrEmpty(resultObject.ErrorMessage))
                resultObject.ErrorMessage = "GetCustomerMiniProductsOnline :" + resultObject.ErrorMessage;
            // userInfoStr from the service is copied into the result, so the caller can match an
            // answer to its request even though all requests share one delegate.
            resultObject.userInfoStr = userInfoStr;
            mypersonGetCustomerMiniProductsCallback(true, resultObject);
        }
    }

    void PersonalGetCustomerMiniProductsFailedCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetCustomerMiniProductsCallback != null)
        {
            GetProductDetailsResponseData resultObject =
                JsonConvert.DeserializeObject<GetProductDetailsResponseData>(str);
            if (!string.IsNullOrEmpty(resultObject.ErrorMessage))
                resultObject.ErrorMessage = "GetCustomerMiniProductsOnline :" + resultObject.ErrorMessage;
            // The failure path tags the result with userInfoStr in the same way, so failed answers
            // can be matched to their requests too.
            resultObject.userInfoStr = userInfoStr;
            mypersonGetCustomerMiniProductsCallback(false, resultObject);
        }
    }

    //获取产品列表
    public void personGetProducts(GetProductsRequestData data, personGetProductsCallback callback)
    {
        // The product-list request keeps its own delegate field, separate from the mini-product
        // and image searches, though all three return GetProductDetailsResponseData.
        mypersonGetProductsCallback = callback;
        UnityToService.unityToService.personGetProductsOnlineService(data,
            PersonalGeProductsSuccessCallback, PersonalGeProductsFailedCallback);
    }

    void PersonalGeProductsSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetProductsCallback != null)
        {
            GetProductDetailsResponseData resultObject =
                JsonConvert.DeserializeObject<GetProductDetailsResponseData>(str);
            // The prefix "GetProducts :" is added only to a non-empty message, so a successful
            // answer keeps a blank ErrorMessage.
            if (!string.IsNullOrEmpty(resultObject.ErrorMessage))
                resultObject.ErrorMessage = "GetProducts :" + resultObject.ErrorMessage;
            // userInfoStr is copied into the result on this path as well, for matching answers to
            // requests.
            resultObject.userInfoStr = userInfoStr;
            mypersonGetProductsCallback(true, resultObject);
        }
    }

    void PersonalGeProductsFailedCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetProductsCallback != null)
        {
            GetProductDetailsResponseData resultObject =
                JsonConvert.DeserializeObject<GetProductDetailsResponseData>(str);
            if (!string.IsNullOrEmpty(resultObject.ErrorMessage))
                resultObject.ErrorMessage = "GetProducts :" + resultObject.ErrorMessage;
            resultObject.userInfoStr = userInfoStr;
            mypersonGetProductsCallback(false, resultObject);
        }
    }

    //执行日志开始
    public void personExecutionLogStart(personExecutionLogStartCallback callback)
    {
        // Only the handlers are passed, so this start request sends no data from this side.
        mypersonExecutionLogStartCallback = callback;
        UnityToService.unityToService.ExecutionLogStartService(PersonalExecutionLogStartSuccessCallback,
            PersonalExecutionLogStartFailedCallback);
    }

    void PersonalExecutionLogStartSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonExecutionLogStartCallback != null)
        {
            // The answer is parsed into ExecutionLogStartResponseResultData and passed on as-is.
            ExecutionLogStartResponseResultData resultObject =
                JsonConvert.DeserializeObject<ExecutionLogStartResponseResultData>(str);
            mypersonExecutionLogStartCallback(true, resultObject);
        }
    }

    void PersonalExecutionLogStartFailedCallback(string str, string userInfoStr = "")
    {
        if (mypersonExecutionLogStartCallback != null)
        {
            ExecutionLogStartResponseResultData resultObject =
                JsonConvert.DeserializeObject<ExecutionLogStartResponseResultData>(str);
            mypersonExecutionLogStartCallback(false, resultObject);
        }
    }

    //执行日志结束
    public void personExecutionLogEnd(int ID, personExecutionLogEndCallback callback)
    {
        // The ID is the only request value; it is passed unchanged to ExecutionLogEndService.
        mypersonExecutionLogEndCallback = callback;
        UnityToService.unityToService.ExecutionLogEndService(ID, PersonalExecutionLogEndSuccessCallback,
            PersonalExecutionLogEndFailedCallback);
    }

    void PersonalExecutionLogEndSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonExecutionLogEndCallback != null)
        {
            // End answers use their own ExecutionLogEndResponseResultData type, separate from the
            // start answer.
            ExecutionLogEndResponseResultData resultObject =
                JsonConvert.DeserializeObject<ExecutionLogEndResponseResultData>(str);
            mypersonExecutionLogEndCallback(true, resultObject);
        }
    }

    void PersonalExecutionLogEndFailedCallback(string str, string userInfoStr = "")
    {
        if (mypersonExecutionLogEndCallback != null)
        {
            ExecutionLogEndResponseResultData resultObject =
                JsonConvert.DeserializeObject<ExecutionLogEndResponseResultData>(str);
            mypersonExecutionLogEndCallback(false, resultObject);
        }
    }

    //根据图片获取最佳产品列表
    public void personGetProductsByImage(GetProductsByImageRequestData data,
        personGetProductsByImageCallback callback)
    {
        // The image search stores its own delegate and reports through the same product response
        // type as the plain product list.
        mypersonGetProductsByImageCallback = callback;
        UnityToService.unityToService.personGetProductsByImageOnlineService(data,
            personGetProductsByImageSuccessCallback, personGetProductsByImageFailedCallback);
    }

    void personGetProductsByImageSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetProductsByImageCallback != null)
        {
            GetProductDetailsResponseData resultObject =
                JsonConvert.DeserializeObject<GetProductDetailsResponseData>(str);
            // This handler uses the same "GetProducts :" prefix as personGetProducts, so the two
            // searches cannot be told apart by the error prefix alone.
            if (!string.IsNullOrEmpty(resultObject.ErrorMessage))
                resultObject.ErrorMessage = "GetProducts :" + resultObject.ErrorMessage;
            resultObject.userInfoStr = userInfoStr;
            mypersonGetProductsByImageCallback(true, resultObject);
        }
    }

    void personGetProductsByImageFailedCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetProductsByImageCallback != null)
        {
            GetProductDetailsResponseData resultObject =
                JsonConvert.DeserializeObject<GetProductDetailsResponseData>(str);
            if (!string.IsNullOrEmpty(resultObject.ErrorMessage))
                resultObject.ErrorMessage = "GetProducts :" + resultObject.ErrorMessage;
            // The failure result is also tagged with userInfoStr before the delegate gets it.
            resultObject.userInfoStr = userInfoStr;
            mypersonGetProductsByImageCallback(false, resultObject);
        }
    }

    #endregion
}
