/*
 * Sends customer, product, series, license, reminder, category, login and favorite requests to the
 * backend, and turns each reply into a typed object for the caller. Each public method saves the
 * caller's delegate in its own field on PCController. It then passes the request arguments to
 * UnityToService.unityToService, together with a private success handler and a private fail
 * handler. Whichever handler the service calls parses the reply string with JsonConvert into that
 * operation's response type. It then passes the result to the saved delegate with true from the
 * success handler or false from the fail handler. The stored delegate is the only state a request
 * method shares with its two handlers, so each operation can have only one request waiting at a
 * time.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

public partial class PCController : MonoBehaviour
{
    //产品质检测试成功
    public void personProductModelQCTestSuccess(int productID, personProductModelQCTestSuccessCallback callback)
    {
        // The field is set before the service call, so a handler that runs during that call still
        // finds the delegate. Calling this method again before the first reply arrives replaces
        // the delegate, and both replies then go to the newer one.
        mypersonProductModelQCTestSuccessCallback = callback;

        // The two handler method groups become delegates here. The service chooses which one runs,
        // so the bool the caller receives reflects that choice and nothing checked in this class.
        UnityToService.unityToService.personProductModelQCTestSuccessService(productID, personProductModelQCTestSuccessSuccessCallback, personProductModelQCTestSuccessFailCallback);
    }
    /// <summary>
    /// userInfoStr exists only to match the handler signature the service expects and is ignored
    /// here. Only the license-code deletion handlers further down forward it.
    /// </summary>
    void personProductModelQCTestSuccessSuccessCallback(string str, string userInfoStr = "")
    {
        // With no delegate stored, the reply is dropped without being parsed, so nothing can throw
        // from JSON handling in that case.
        if (mypersonProductModelQCTestSuccessCallback != null)
        {
            // Malformed JSON makes JsonConvert throw here, before the delegate runs, so the caller
            // gets no callback at all for that reply.
            ProductModelQCTestSuccessResponseData personrs = JsonConvert.DeserializeObject<ProductModelQCTestSuccessResponseData>(str);
            mypersonProductModelQCTestSuccessCallback(true, personrs);
        }
    }
    /// <summary>
    /// The delegate field is never cleared after use, so any later reply for this operation reaches
    /// the same delegate again.
    /// </summary>
    void personProductModelQCTestSuccessFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonProductModelQCTestSuccessCallback != null)
        {
            // The fail path parses the same response type as the success path. The caller
            // therefore gets (false, parsed object) only if the error body has that JSON shape,
            // and a non-JSON error text throws instead.
            ProductModelQCTestSuccessResponseData personrs = JsonConvert.DeserializeObject<ProductModelQCTestSuccessResponseData>(str);
            mypersonProductModelQCTestSuccessCallback(false, personrs);
        }
    }

    //产品质检测试失败
    public void personProductModelQCTestFailed(int productID, string note, personProductModelQCTestFailedCallback callback)
    {
        // The same ordering rule applies: the delegate is stored first, and a second failed-test
        // report sent before the first reply replaces it.
        mypersonProductModelQCTestFailedCallback = callback;

        // The note string goes to the service with productID exactly as given. No null or empty
        // check happens here, so any rule about the note belongs to the service.
        UnityToService.unityToService.personProductModelQCTestFailedService(productID, note, personProductModelQCTestFailedSuccessCallback, personProductModelQCTestFailedFailCallback);
    }
    void personProductModelQCTestFailedSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonProductModelQCTestFailedCallback != null)
        {
            // The parsed ProductModelQCTestFailedResponseData is handed over with true, meaning
            // the service took the success path for reporting the failed test, not that the
            // product passed.
            ProductModelQCTestFailedResponseData personrs = JsonConvert.DeserializeObject<ProductModelQCTestFailedResponseData>(str);
            mypersonProductModelQCTestFailedCallback(true, personrs);
        }
    }
    void personProductModelQCTestFailedFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonProductModelQCTestFailedCallback != null)
        {
            // Both outcomes of the failed-test report reach the same delegate, so the bool alone
            // tells the caller which handler the service chose.
            ProductModelQCTestFailedResponseData personrs = JsonConvert.DeserializeObject<ProductModelQCTestFailedResponseData>(str);
            mypersonProductModelQCTestFailedCallback(false, personrs);
        }
    }
    //获取方案详情
    public void personGetHouseLayoutSolutionDetails(int customerID, string guiID, personGetHouseLayoutSolutionDetailsCallback callback)
    {
        // One field serves every details request. If details are requested for one solution and
        // then another before the first reply arrives, both results go to the second caller's
        // delegate.
        mypersonGetHouseLayoutSolutionDetailsCallback = callback;

        // customerID and guiID are forwarded unchanged. The handlers passed here use the
        // PersonalGetHouSoutionDetail names, so renaming the public method does not touch them.
        UnityToService.unityToService.personGetHouseLayoutSolutionDetailOnlineService(customerID, guiID, PersonalGetHouSoutionDetailSuccessCallback, PersonalGetHouSoutionDetailFailCallback);
    }

    void PersonalGetHouSoutionDetailSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetHouseLayoutSolutionDetailsCallback != null)
        {
            // The reply becomes a GetHouseLayoutSolutionDetailReponseResultData. Its fields are
            // whatever JSON properties match that type, and properties that do not match are
            // ignored.
            GetHouseLayoutSolutionDetailReponseResultData personrs = JsonConvert.DeserializeObject<GetHouseLayoutSolutionDetailReponseResultData>(str);
            mypersonGetHouseLayoutSolutionDetailsCallback(true, personrs);
        }
    }
    void PersonalGetHouSoutionDetailFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetHouseLayoutSolutionDetailsCallback != null)
        {
            // On failure the caller still receives a parsed object, not null, as long as the error
            // body is valid JSON.
            GetHouseLayoutSolutionDetailReponseResultData personrs = JsonConvert.DeserializeObject<GetHouseLayoutSolutionDetailReponseResultData>(str);
            mypersonGetHouseLayoutSolutionDetailsCallback(false, personrs);
        }
    }


    //删除方案
    public void personDeleteHouseLayoutSolution(int customerId,string guiId,personDeleteHouseLayoutSolutionCallback callback)
    {
        // Deleting two solutions in quick succession leaves only the second delegate stored, so
        // both deletion results arrive there.
        mypersonDeleteHouseLayoutSolutionCallback = callback;

        // The solution is identified by the same customerId and guiId pair the details request
        // uses.
        UnityToService.unityToService.personDeleteHouseLayoutSolutionService(customerId, guiId, PersonalDeleteHouSoutionSuccessCallback, PersonalDeleteHouSoutionFailCallback);
    }

    void PersonalDeleteHouSoutionSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonDeleteHouseLayoutSolutionCallback != null)
        {
            // A true result only means the service took its success path. Any deletion status
            // inside the response must be read from the parsed object.
            DeleteHouseLayoutSolutionReponseResultData personrs = JsonConvert.DeserializeObject<DeleteHouseLayoutSolutionReponseResultData>(str);
            mypersonDeleteHouseLayoutSolutionCallback(true, personrs);
        }
    }
    void PersonalDeleteHouSoutionFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonDeleteHouseLayoutSolutionCallback != null)
        {
            // Failure replies go through the same parse, so a fail body that is not JSON throws
            // and the caller hears nothing.
            DeleteHouseLayoutSolutionReponseResultData personrs = JsonConvert.DeserializeObject<DeleteHouseLayoutSolutionReponseResultData>(str);
            mypersonDeleteHouseLayoutSolutionCallback(false, personrs);
        }
    }

    /// <summary>
    /// pageIndex and pageSize are forwarded as given; nothing here checks them for zero, negative
    /// values or overlap. Example: a call for page 1 followed by a call for page 2 before page 1
    /// answers stores only the page-2 delegate, so that delegate receives both pages and must tell
    /// them apart itself.
    /// </summary>
    public void personGetRenderImage(int customId, int clientId, int pageIndex, int pageSize, personGetRenderImageCallback callback)
    {
        mypersonGetRenderImageCallback = callback;

        // customId and clientId are passed together with the paging values. Both handlers below
        // parse the reply into GetRenderImageResponseResultData.
        UnityToService.unityToService.personGetRenderImageService(customId, clientId,pageIndex,pageSize, PersonalGetRenderImageSuccessCallback, PersonalGetRenderImageFailCallback);
    }

    void PersonalGetRenderImageSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetRenderImageCallback != null)
        {
            // The delegate gets the whole parsed page object. Any image list inside it comes from
            // the JSON as sent.
            GetRenderImageResponseResultData personrs = JsonConvert.DeserializeObject<GetRenderImageResponseResultData>(str);
            mypersonGetRenderImageCallback(true, personrs);
        }
    }
    void PersonalGetRenderImageFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetRenderImageCallback != null)
        {
            // A failed page request still produces a GetRenderImageResponseResultData when the
            // body parses, so the caller must check the bool before trusting its contents.
            GetRenderImageResponseResultData personrs = JsonConvert.DeserializeObject<GetRenderImageResponseResultData>(str);
            mypersonGetRenderImageCallback(false, personrs);
        }
    }

    /// <summary>
    /// The url list is passed by reference. If the caller changes the list before the service has
    /// read it, the service sees those changes.
    /// </summary>
    public void personUpdateImageWithFilter(string guid, string imageGUID, string ImageStreamName, string SmallImageStreamName, List<string> url, personUpdateImageWithFilterCallback callback)
    {
        mypersonUpdateImageWithFilterCallback = callback;

        // All four identifier and stream-name strings go to the service unchanged, with no null or
        // empty checks in this method.
        UnityToService.unityToService.personUpdateImageWithFilterService(guid, imageGUID, ImageStreamName, SmallImageStreamName, url, personUpdateImageWithFilterSuccessCallback, personUpdateImageWithFilterFailCallback);
    }
    void personUpdateImageWithFilterSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonUpdateImageWithFilterCallback != null)
        {
            // UpdateImageWithFilterResponseData is the same type on both paths, so callers can use
            // one reading routine for either outcome.
            UpdateImageWithFilterResponseData personrs = JsonConvert.DeserializeObject<UpdateImageWithFilterResponseData>(str);
            mypersonUpdateImageWithFilterCallback(true, personrs);
        }
    }
    void personUpdateImageWithFilterFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonUpdateImageWithFilterCallback != null)
        {
            UpdateImageWithFilterResponseData personrs = JsonConvert.DeserializeObject<UpdateImageWithFilterResponseData>(str);
            // The false flag is the only difference from the success handler; the parsed object is
            // built the same way.
            mypersonUpdateImageWithFilterCallback(false, personrs);
        }
    }


    //获取个人信息
    public void personGetCustomerInfo(int customerId, personGetCustomerInfoCallback callback)
    {
        // This overwrites any earlier profile delegate, so two screens that each request customer
        // info at once both receive the result through whichever registered last.
        mypersonGetCustomerInfoCallback = callback;

        // Only customerId is sent, and the service method called here is
        // personGetCutomerInfoService.
        UnityToService.unityToService.personGetCutomerInfoService(customerId, PersonalGetCustomerInfoSuccessCallback, PersonalGetCustomerInfoFailCallback);
    }

    void PersonalGetCustomerInfoSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetCustomerInfoCallback != null)
        {
            // The parsed GetCustomerInfoReponseData is passed straight through, with no caching in
            // this class, so each request goes back to the service.
            GetCustomerInfoReponseData personrs = JsonConvert.DeserializeObject<GetCustomerInfoReponseData>(str);
            mypersonGetCustomerInfoCallback(true, personrs);
        }
    }
    void PersonalGetCustomerInfoFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetCustomerInfoCallback != null)
        {
            // The failure result uses the same type. A caller that reads profile fields without
            // checking the flag may read default values.
            GetCustomerInfoReponseData personrs = JsonConvert.DeserializeObject<GetCustomerInfoReponseData>(str);
            mypersonGetCustomerInfoCallback(false, personrs);
        }
    }

    //更改用户资料
    public void personUpdateCustomerInfo(UpdateCustomerInfoRequestData data, List<string> paths, personUpdateCustomerInfoCallback callback)
    {
        // The profile update keeps its own delegate field, separate from the profile read, so a
        // read and an update can both be waiting at once without interfering.
        mypersonUpdateCustomerInfoCallback = callback;

        // The request object and the paths list are forwarded as references, so changing them
        // after this call can change what the service sends if it reads them later.
        UnityToService.unityToService.UpdateCustomerInfoService(data, paths, PersonalUpdateCustomerInfoSuccessCallback, PersonalUpdateCustomerInfoFailCallback);
    }

    void PersonalUpdateCustomerInfoSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonUpdateCustomerInfoCallback != null)
        {
            // The update reply is parsed as defaultData, the generic response type several
            // operations in this file share, not a profile-specific type.
            defaultData personrs = JsonConvert.DeserializeObject<defaultData>(str);
            mypersonUpdateCustomerInfoCallback(true, personrs);
        }
    }
    void PersonalUpdateCustomerInfoFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonUpdateCustomerInfoCallback != null)
        {
            // A failed update also yields defaultData, so the caller has no typed profile to fall
            // back on and must rely on the flag.
            defaultData personrs = JsonConvert.DeserializeObject<defaultData>(str);
            mypersonUpdateCustomerInfoCallback(false, personrs);
        }
    }

    #region licensecode

    //重新绑定唯一码
    public void personResetAndAgainBindLicense(string oldLicense, string licenseCode, int customerID, personResetAndAgainBindLicenseCallback callback)
    {
        // Re-binding uses both the old and the new code. Its delegate field is separate from the
        // add and delete license-code operations.
        mypersonResetAndAgainBindLicenseCallback = callback;

        // oldLicense, licenseCode and customerID go to the service in that order, and no
        // comparison of old against new happens here.
        UnityToService.unityToService.personResetAndAgainBindLicenseService(oldLicense, licenseCode, customerID, personResetAndAgainBindLicenseSuccessCallback, personResetAndAgainBindLicenseFailCallback);
    }

    void personResetAndAgainBindLicenseSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonResetAndAgainBindLicenseCallback != null)
        {
            // The reply parses into ResetAndAgainBindLicenseReponseData and reaches the caller
            // with true.
            ResetAndAgainBindLicenseReponseData personrs = JsonConvert.DeserializeObject<ResetAndAgainBindLicenseReponseData>(str);
            mypersonResetAndAgainBindLicenseCallback(true, personrs);
        }
    }
    void personResetAndAgainBindLicenseFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonResetAndAgainBindLicenseCallback != null)
        {
            ResetAndAgainBindLicenseReponseData personrs = JsonConvert.DeserializeObject<ResetAndAgainBindLicenseReponseData>(str);
            mypersonResetAndAgainBindLicenseCallback(false, personrs);
        }
    }

    //客户添加公司的优惠码
    public void personCustomerAddCompanyLicenseCode(string licenseCode, int customerID, personCustomerAddCompanyLicenseCodeCallback callback)
    {
        // Adding a company code stores its delegate independently, so an add and a delete request
        // can both be waiting at once.
        mypersonCustomerAddCompanyLicenseCodeCallback = callback;

        // The handler names passed here drop the word Code, unlike the delete pair. Keep that in
        // mind when searching for these handlers.
        UnityToService.unityToService.personCustomerAddCompanyLicenseCodeService(licenseCode, customerID, personCustomerAddCompanyLicenseSuccessCallback, personCustomerAddCompanyLicenseFailCallback);
    }

    void personCustomerAddCompanyLicenseSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonCustomerAddCompanyLicenseCodeCallback != null)
        {
            // The add result arrives as defaultData with true. Unlike the delete handlers,
            // userInfoStr is not passed on.
            defaultData personrs = JsonConvert.DeserializeObject<defaultData>(str);
            mypersonCustomerAddCompanyLicenseCodeCallback(true, personrs);
        }
    }
    void personCustomerAddCompanyLicenseFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonCustomerAddCompanyLicenseCodeCallback != null)
        {
            defaultData personrs = JsonConvert.DeserializeObject<defaultData>(str);
            mypersonCustomerAddCompanyLicenseCodeCallback(false, personrs);
        }
    }

    //客户取消公司的优惠码
    public void personCustomerDeleteCompanyLicenseCode(string licenseCode, int customerID, personCustomerDeleteCompanyLicenseCodeCallback callback)
    {
        // This delegate type takes three arguments, because its handlers forward the service's
        // userInfoStr as well.
        mypersonCustomerDeleteCompanyLicenseCodeCallback = callback;

        // The handler arguments continue onto the next line; the call is one statement.
        UnityToService.unityToService.personCustomerDeleteCompanyLicenseCodeService(licenseCode, customerID, 
        personCustomerDeleteCompanyLicenseCodeSuccessCallback, personCustomerDeleteCompanyLicenseCodeFailCallback);
    }

    void personCustomerDeleteCompanyLicenseCodeSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonCustomerDeleteCompanyLicenseCodeCallback != null)
        {
            defaultData personrs = JsonConvert.DeserializeObject<defaultData>(str);
            // userInfoStr is passed on unchanged, and it is empty if the service relies on the
            // parameter's default.
            mypersonCustomerDeleteCompanyLicenseCodeCallback(true, personrs, userInfoStr);
        }
    }
    void personCustomerDeleteCompanyLicenseCodeFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonCustomerDeleteCompanyLicenseCodeCallback != null)
        {
            defaultData personrs = JsonConvert.DeserializeObject<defaultData>(str);
            // The fail path forwards userInfoStr too, so the caller gets the same extra string
            // whichever way the service replies.
            mypersonCustomerDeleteCompanyLicenseCodeCallback(false, personrs, userInfoStr);
        }
    }

    #endregion

    //获取用户积分变化历史记录
    public void personGetCoinHistory(GetCustomerCoinHistoryRequestData data,personGetCoinHistoryCallback callback)
    {
        // The whole request object is forwarded as one unit, so which coin-history entries come
        // back depends on how the caller filled it.
        mypersonGetCoinHistoryCallback = callback;

        // The service method is called personGetCoinHistroyService, spelled that way.
        UnityToService.unityToService.personGetCoinHistroyService(data, PersonalGetCoinHistorySuccessCallback, PersonalGetCoinHistoryFailCallback);
    }

    void PersonalGetCoinHistorySuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetCoinHistoryCallback != null)
        {
            // The reply type is GetCoinCostHistoryReponseResultData, which is different from the
            // method's naming.
            GetCoinCostHistoryReponseResultData personrs = JsonConvert.DeserializeObject<GetCoinCostHistoryReponseResultData>(str);
            mypersonGetCoinHistoryCallback(true, personrs);
        }
    }
    void PersonalGetCoinHistoryFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetCoinHistoryCallback != null)
        {
            GetCoinCostHistoryReponseResultData personrs = JsonConvert.DeserializeObject<GetCoinCostHistoryReponseResultData>(str);
            mypersonGetCoinHistoryCallback(false, personrs);
        }
    }

    #region REMINDER

    //获取zone1提醒信息
    public void personGetReminder(GetReminderRequestData data,int pageindex,personGetRemindersCallback callback)
    {
        // Reminder pages share one delegate, so asking for the next page before the current one
        // arrives sends both pages to the latest delegate.
        mypersonGetRemindersCallback = callback;

        // pageindex travels as a separate argument next to the request object, not inside it.
        UnityToService.unityToService.personGetRemindersService(data, pageindex, PersonalGetRemindersSuccessCallback, PersonalGetRemindersFailCallback);
    }

    void PersonalGetRemindersSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetRemindersCallback != null)
        {
            // Each reminder reply becomes a new GetReminderReponseResultData, and nothing is
            // merged across pages here.
            GetReminderReponseResultData personrs = JsonConvert.DeserializeObject<GetReminderReponseResultData>(str);
            mypersonGetRemindersCallback(true, personrs);
        }
    }
    void PersonalGetRemindersFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetRemindersCallback != null)
        {
            GetReminderReponseResultData personrs = JsonConvert.DeserializeObject<GetReminderReponseResultData>(str);
            mypersonGetRemindersCallback(false, personrs);
        }
    }

    #endregion

    //获取产品户型信息数据
    public void personProductGetRoomTypes(int id,int type,personProductGetRoomTypesCallback callback)
    {
        // id and type are both plain ints forwarded without range checks. Their meaning is settled
        // by the service, not here.
        mypersonProductGetRoomTypesCallback = callback;

        // This service method has no Service suffix, unlike most calls in this file.
        UnityToService.unityToService.personGetRoomTypes(id, type,personProductGetRoomTypesSuccessCallback, personProductGetRoomTypesFailCallback);
    }

    void personProductGetRoomTypesSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonProductGetRoomTypesCallback != null)
        {
            // A successful room-type reply becomes GetRoomTypesResponseData and is forwarded at
            // once.
            GetRoomTypesResponseData personrs = JsonConvert.DeserializeObject<GetRoomTypesResponseData>(str);
            mypersonProductGetRoomTypesCallback(true, personrs);
        }
    }
    void personProductGetRoomTypesFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonProductGetRoomTypesCallback != null)
        {
            GetRoomTypesResponseData personrs = JsonConvert.DeserializeObject<GetRoomTypesResponseData>(str);
            mypersonProductGetRoomTypesCallback(false, personrs);
        }
    }

    //获取用户指定品牌系列关联的属性数据
    public void personGetMenuRelationalProperty(int customerID,int ID, personGetMenuRelationalPropertyCallback callback)
    {
        // customerID and ID together select the brand-series record on the service side, and both
        // are passed as given.
        mypersonGetMenuRelationalPropertyCallback = callback;

        UnityToService.unityToService.personGetMenuRelationalPropertyService(customerID, ID, personGetMenuRelationalPropertySuccessCallback, personGetMenuRelationalPropertyFailCallback);
    }

    void personGetMenuRelationalPropertySuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetMenuRelationalPropertyCallback != null)
        {
            // The relational property data is forwarded as one parsed object with no filtering
            // here.
            GetMenuRelationalPropertyReponseData personrs = JsonConvert.DeserializeObject<GetMenuRelationalPropertyReponseData>(str);
            mypersonGetMenuRelationalPropertyCallback(true, personrs);
        }
    }
    void personGetMenuRelationalPropertyFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetMenuRelationalPropertyCallback != null)
        {
            GetMenuRelationalPropertyReponseData personrs = JsonConvert.DeserializeObject<GetMenuRelationalPropertyReponseData>(str);
            mypersonGetMenuRelationalPropertyCallback(false, personrs);
        }
    }

    /// <summary>
    /// brand and Series are free strings sent as given, and nothing here checks them for duplicates
    /// or emptiness.
    /// </summary>
    public void personCreateBrandSeries(int customerID,string brand,string Series, personCreateBrandSeriesCallback callback)
    { 
        mypersonCreateBrandSeriesCallback = callback;
        
        // The delegate is already stored on the line above, so a handler called during this
        // service call still reaches it.
        UnityToService.unityToService.personCreateBrandSeriesService(customerID,brand,Series, personCreateBrandSeriesSuccessCallback, personCreateBrandSeriesFailCallback);
    }
    void personCreateBrandSeriesSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonCreateBrandSeriesCallback != null)
        {
            // Creating a series returns CategoryMetaReponseData, not defaultData, so the caller
            // can read the created record from the reply.
            CategoryMetaReponseData personrs = JsonConvert.DeserializeObject<CategoryMetaReponseData>(str);
            mypersonCreateBrandSeriesCallback(true, personrs);
        }
    }
    void personCreateBrandSeriesFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonCreateBrandSeriesCallback != null)
        {
            CategoryMetaReponseData personrs = JsonConvert.DeserializeObject<CategoryMetaReponseData>(str);
            mypersonCreateBrandSeriesCallback(false, personrs);
        }
    }

    //(以系列为主)删除一个品牌关联的系列
    public void personDeleteCustomerBrandSeries(int customerID, string BrandName,int SeriesID, personDeleteCustomerBrandSeriesCallback callback)
    {
        // This deletion works on one series by SeriesID under a BrandName, unlike the list-based
        // series deletion below.
        mypersonDeleteCustomerBrandSeriesCallback = callback;

        // customerID, BrandName and SeriesID are passed in that order.
        UnityToService.unityToService.personDeleteCustomerBrandSeries(customerID,BrandName,SeriesID, personDeleteCustomerBrandSeriesSuccessCallback, personDeleteCustomerBrandSeriesFailCallback);
    }
    void personDeleteCustomerBrandSeriesSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonDeleteCustomerBrandSeriesCallback != null)
        {
            // Deleting a series gives only a generic defaultData, so the caller must refresh its
            // own lists if it needs current data.
            defaultData personrs = JsonConvert.DeserializeObject<defaultData>(str);
            mypersonDeleteCustomerBrandSeriesCallback(true, personrs);
        }
    }
    void personDeleteCustomerBrandSeriesFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonDeleteCustomerBrandSeriesCallback != null)
        {
            defaultData personrs = JsonConvert.DeserializeObject<defaultData>(str);
            mypersonDeleteCustomerBrandSeriesCallback(false, personrs);
        }
    }


    //删除系列下的产品
    public void personDeleteCustomerSeriesAndProduct(int customerID ,List<int> SeriesIDs,bool deleteSeries,personDeleteCustomerSeriesAndProductCallback callback)
    {

        // deleteSeries is passed with the SeriesIDs list. Whether the series themselves are
        // removed along with their products depends on how the service reads that flag.
        mypersonDeleteCustomerSeriesAndProductCallback = callback;

        // SeriesIDs is the caller's own list instance, and an empty list is forwarded the same as
        // a full one.
        UnityToService.unityToService.personDeleteCustomerSeriesAndProduct(customerID,SeriesIDs, deleteSeries, personDeleteCustomerSeriesAndProductSuccessCallback, personDeleteCustomerSeriesAndProductFailCallback);
    }
    void personDeleteCustomerSeriesAndProductSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonDeleteCustomerSeriesAndProductCallback != null)
        {
            // Success carries defaultData only; no per-series result appears here.
            defaultData personrs = JsonConvert.DeserializeObject<defaultData>(str);
            mypersonDeleteCustomerSeriesAndProductCallback(true, personrs);
        }
    }
    void personDeleteCustomerSeriesAndProductFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonDeleteCustomerSeriesAndProductCallback != null)
        {
            defaultData personrs = JsonConvert.DeserializeObject<defaultData>(str);
            mypersonDeleteCustomerSeriesAndProductCallback(false, personrs);
        }
    }

    //获取系列下的产品集合
    public void personGetAllCustomerProduceBySeriesIDs(int customerID, List<int> SeriesIDs, personGetAllCustomerProduceBySeriesIDsCallback callback)
    {
        // This request shares the SeriesIDs list shape with the deletion above but keeps its own
        // delegate field.
        mypersonGetAllCustomerProduceBySeriesIDsCallback = callback;

        // customerID and the list reference are forwarded unchanged.
        UnityToService.unityToService.personGetAllCustomerProduceBySeriesIDs(customerID, SeriesIDs, personGetAllCustomerProduceBySeriesIDsSuccessCallback, personGetAllCustomerProduceBySeriesIDsFailCallback);
    }
    void personGetAllCustomerProduceBySeriesIDsSuccessCallback(string str, string userInfoStr = "")
    {
        // The raw reply is logged before the null check, so it appears in the Unity console even
        // when no delegate is waiting.
        Debug.Log("personGetAllCustomerProduceBySeriesIDsSuccessCallback str = " + str);
        if (mypersonGetAllCustomerProduceBySeriesIDsCallback != null)
        {
            // The product summaries for all requested series come back in one
            // ProductSummariesReponseData.
            ProductSummariesReponseData personrs = JsonConvert.DeserializeObject<ProductSummariesReponseData>(str);
            mypersonGetAllCustomerProduceBySeriesIDsCallback(true, personrs);
        }
    }
    void personGetAllCustomerProduceBySeriesIDsFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetAllCustomerProduceBySeriesIDsCallback != null)
        {
            ProductSummariesReponseData personrs = JsonConvert.DeserializeObject<ProductSummariesReponseData>(str);
            mypersonGetAllCustomerProduceBySeriesIDsCallback(false, personrs);
        }
    }




    #region product ABCs
    //获取用户所当前产品分类
    public void personProductCategoryABCs (int customerID, int purpose, string ismaterial, personProductCategoryABCsCallback callback)
    {
        // ismaterial is a string, not a bool, and is forwarded exactly as given, with purpose
        // alongside it.
        mypersonProductCategoryABCsCallback = callback;

        // The service method name starts with persont, spelled that way, as do the device logoff
        // and auto-login calls.
        UnityToService.unityToService.persontProductCategoryABCsService(customerID, purpose, ismaterial, PersonalProductCategoryABCsSuccessCallback, PersonalProductCategoryABCsFailCallback);
    }

    void PersonalProductCategoryABCsSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonProductCategoryABCsCallback != null)
        {
            // The parsed category object goes to the caller without caching, so each request
            // reaches the service again.
            ProductCategoryABCsReposneData personrs = JsonConvert.DeserializeObject<ProductCategoryABCsReposneData>(str);
            mypersonProductCategoryABCsCallback(true, personrs);
        }
    }
    void PersonalProductCategoryABCsFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonProductCategoryABCsCallback != null)
        {
            ProductCategoryABCsReposneData personrs = JsonConvert.DeserializeObject<ProductCategoryABCsReposneData>(str);
            mypersonProductCategoryABCsCallback(false, personrs);
        }
    }

    #endregion

    /// <summary>
    /// styleID is nullable, and a null value is forwarded as-is. Any meaning of null, such as no
    /// style filter, is up to the service.
    /// </summary>
    public void personGetAIRooms(int customerID, int? styleID,int roomType, int pageIndex, personGetAIRoomsCallback callback)
    {
        mypersonGetAIRoomsCallback = callback;

        // pageIndex is passed with no page size, unlike the render-image request.
        UnityToService.unityToService.personGetAIRoomsService(customerID, styleID, roomType, pageIndex, PersonalGetAIRoomsSuccessCallback, PersonalGetAIRoomsFailCallback);
    }

    void PersonalGetAIRoomsSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetAIRoomsCallback != null)
        {
            // Each page becomes its own GetAIRoomsReponseResultData, and earlier pages are not
            // combined here.
            GetAIRoomsReponseResultData personrs = JsonConvert.DeserializeObject<GetAIRoomsReponseResultData>(str);
            mypersonGetAIRoomsCallback(true, personrs);
        }
    }
    void PersonalGetAIRoomsFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetAIRoomsCallback != null)
        {
            GetAIRoomsReponseResultData personrs = JsonConvert.DeserializeObject<GetAIRoomsReponseResultData>(str);
            mypersonGetAIRoomsCallback(false, personrs);
        }
    }

    //获取所有产品分类
    public void personGetCategory( personGetCategoryConfigCallback callback)
    {
        // No request data is sent apart from the delegate, so every call asks for the same full
        // category set.
        mypersonGetCategoryConfigCallback = callback;

        // The service method name ends in Servie, spelled that way.
        UnityToService.unityToService.personGetCategoryConfigServie(PersonalGetCategoryConfigSuccessCallback, PersonalGetCategoryConfigFailCallback);
    }

    void PersonalGetCategoryConfigSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetCategoryConfigCallback != null)
        {
            // The full category configuration arrives as one CategoryConfigResponseData.
            CategoryConfigResponseData personrs = JsonConvert.DeserializeObject<CategoryConfigResponseData>(str);
            mypersonGetCategoryConfigCallback(true, personrs);
        }
    }
    void PersonalGetCategoryConfigFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetCategoryConfigCallback != null)
        {
            CategoryConfigResponseData personrs = JsonConvert.DeserializeObject<CategoryConfigResponseData>(str);
            mypersonGetCategoryConfigCallback(false, personrs);
        }
    }
    #region 登录退出

    //设备退出
    public void DeviceLogoff(deviceLogoffCallback callback)
    {
        // Logoff stores its delegate apart from auto-login, so both can be waiting at the same
        // time.
        mydeviceLogoffCallback = callback;

        // The app identifier is fixed at AppIDType.YZAapp, so callers cannot log off under a
        // different app type through this method.
        UnityToService.unityToService.persontDeviceLogoffService(AppIDType.YZAapp, deviceLogoffSuccessCallback, deviceLogoffFailCallback);
    }
    void deviceLogoffSuccessCallback(string str, string userInfoStr = "")
    {
        if (mydeviceLogoffCallback != null)
        {
            // The logoff reply parses into DeviceLogoffResponseData, and true only reflects which
            // handler the service chose.
            DeviceLogoffResponseData personrs = JsonConvert.DeserializeObject<DeviceLogoffResponseData>(str);
            mydeviceLogoffCallback(true, personrs);
        }
    }
    void deviceLogoffFailCallback(string str, string userInfoStr = "")
    {
        if (mydeviceLogoffCallback != null)
        {
            DeviceLogoffResponseData personrs = JsonConvert.DeserializeObject<DeviceLogoffResponseData>(str);
            mydeviceLogoffCallback(false, personrs);
        }
    }

    //自动登录
    public void DeviceAutoLogin(deviceAutoLoginCallback callback)
    {
        // Auto-login takes no credentials here. Everything beyond the fixed app identifier is
        // supplied on the service side.
        mydeviceAutoLoginCallback = callback;

        // The same fixed AppIDType.YZAapp value is sent as for logoff.
        UnityToService.unityToService.persontDeviceAutoLoginService(AppIDType.YZAapp, deviceAutoLoginSuccessCallback, deviceAutoLoginFailCallback);
    }
    void deviceAutoLoginSuccessCallback(string str, string userInfoStr = "")
    {
        if (mydeviceAutoLoginCallback != null)
        {
            // The caller receives DeviceAutoLoginResponseData and must read it to learn the
            // session details the service returned.
            DeviceAutoLoginResponseData personrs = JsonConvert.DeserializeObject<DeviceAutoLoginResponseData>(str);
            mydeviceAutoLoginCallback(true, personrs);
        }
    }
    void deviceAutoLoginFailCallback(string str, string userInfoStr = "")
    {
        if (mydeviceAutoLoginCallback != null)
        {
            DeviceAutoLoginResponseData personrs = JsonConvert.DeserializeObject<DeviceAutoLoginResponseData>(str);
            mydeviceAutoLoginCallback(false, personrs);
        }
    }

    #endregion

    //获取同系列产品推荐数据
    public void GetRecommedProducts(int customerId,int prouductid, int seriesID, int pageIndex, persongetRecommedingCallback callback)
    {
        // The field name mypersongetRecommedingCallbackk ends in a doubled k, so search for that
        // exact name when changing it.
        mypersongetRecommedingCallbackk = callback;

        // customerId, prouductid, seriesID and pageIndex are forwarded in that order, and
        // requesting a later page before an earlier one arrives routes both replies to the last
        // delegate.
        UnityToService.unityToService.personGetRecommedingProductsServie(customerId,prouductid, seriesID, pageIndex, getRecommedSuccessCallback, getRecommedFailCallback);
    }
    void getRecommedSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersongetRecommedingCallbackk != null)
        {
            // Recommendations parse into GetRecommedProductResulstData, spelled that way, and are
            // passed on page by page.
            GetRecommedProductResulstData personrs = JsonConvert.DeserializeObject<GetRecommedProductResulstData>(str);
            mypersongetRecommedingCallbackk(true, personrs);
        }
    }
    void getRecommedFailCallback(string str, string userInfoStr = "")
    {
        if (mypersongetRecommedingCallbackk != null)
        {
            GetRecommedProductResulstData personrs = JsonConvert.DeserializeObject<GetRecommedProductResulstData>(str);
            mypersongetRecommedingCallbackk(false, personrs);
        }
    }

    #region ProductFavorite
    //添加收藏
    public void personAddFavorite(int customerID, int type, int objectID, personAddFavoriteCallback callback)
    {
        // type and objectID are plain ints, so one method serves any kind of favorite the service
        // accepts, chosen by type.
        mypersonAddFavoriteCallback = callback;

        // The service method is spelled personAddFavoriteSerivice, and the fail handler passed
        // here follows the same parse-and-forward pattern with false.
        UnityToService.unityToService.personAddFavoriteSerivice(customerID, type, objectID, AddFavoriteSuccessCallback, AddFavoriteFailCallback);
    }
    void AddFavoriteSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonAddFavoriteCallback != null)
        {
            // Adding a favorite returns only defaultData, so the caller learns success from the
            // flag and its fields, not from a returned favorite record.
            defaultData personrs = JsonConvert.DeserializeObject<defaultData>(str);
            mypersonAddFavoriteCallback(true, personrs);
        }
    }
    #endregion
}
