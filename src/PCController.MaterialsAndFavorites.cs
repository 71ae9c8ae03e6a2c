/*
 * Bridges the UI to the remote service for materials, products, favorites, identity, uploads,
 * floor-plan scanning and panoramas, and adds a few desktop utilities. Each request method stores
 * the caller's delegate in a field for that kind of request. It then calls the matching method on
 * UnityToService.unityToService, passing a private success handler and a private fail handler.
 * When the service answers, the handler deserializes the JSON text with Json.NET into the
 * request's response type and passes it to the stored delegate with true or false. The remaining
 * members resolve streaming-asset paths, hand off to an external downloader and quit, retune
 * texture quality from free memory on a roughly ten-second timer, and fetch the account's logging
 * switch.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

public partial class PCController : MonoBehaviour
{
    /// <summary>
    /// Runs only when a delegate is stored in mypersonGetCustomerOrderTemplatePPTCallback; the
    /// reply text is deserialized and delivered with true.
    /// </summary>
    private void PersonGetCustomerOrderTemplatePPTSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetCustomerOrderTemplatePPTCallback != null)
        {
            GetCustomerOrderTemplatePPTResultData data = JsonConvert.DeserializeObject<GetCustomerOrderTemplatePPTResultData>(str);
            mypersonGetCustomerOrderTemplatePPTCallback(true, data);
        }
    }

    /// <summary>
    /// A failure reply is read into the same type as a success reply, so the caller tells the two
    /// apart only by the boolean.
    /// </summary>
    private void PersonGetCustomerOrderTemplatePPTFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetCustomerOrderTemplatePPTCallback != null)
        {
            GetCustomerOrderTemplatePPTResultData data = JsonConvert.DeserializeObject<GetCustomerOrderTemplatePPTResultData>(str);
            mypersonGetCustomerOrderTemplatePPTCallback(false, data);
        }
    }

    /// <summary>
    /// Requests the left-menu data for the customer id from ZFTools.GetCustomerID(); the reply is
    /// handled by Callback below.
    /// </summary>
    public void GetClientMenuData()
    {
        personGetClientMenuMataData(ZFTools.GetCustomerID(), Callback);
    }

    /// <summary>
    /// Ignores state and decides on data.IsOperationSuccess. A successful reply is serialized back
    /// to JSON and saved through ZFTools.SaveLeftMenuTxt. Otherwise its ErrorMessage is shown as a
    /// tip for 2.5 seconds.
    /// </summary>
    void Callback(bool state,GetClientMeunMateResponseData data)
    {
        if(data.IsOperationSuccess)
        {
            ZFTools.SaveLeftMenuTxt(JsonConvert.SerializeObject(data));
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 2.5f);
        }
    }

    #region 创建分享链接信息 多客户
    /// <summary>
    /// Only one delegate per kind of request is held. Calling again before the reply arrives
    /// replaces it, and the next reply goes to the newest delegate. The request methods below all
    /// follow this pattern.
    /// </summary>
    public void personalCommunityNames(string names, string country, PersonGetSELVELORCommunityCallBack callBack)
    {
        myPersonGetSELVELORCommunityCallBack = callBack;
        UnityToService.unityToService.GetSELVELORCommunityNames(names, country, PersonalGetSELVELORCommunitySuccessCallback, PersonalGetSELVELORCommunityFailCallback);
    }

    /// <summary>
    /// Public, unlike most handlers here, but used the same way: it is passed to
    /// GetSELVELORCommunityNames by personalCommunityNames.
    /// </summary>
    public void PersonalGetSELVELORCommunitySuccessCallback(string str, string userInfoStr = "")
    {
        if (myPersonGetSELVELORCommunityCallBack != null)
        {
            GetCommunityReponseResultData data = JsonConvert.DeserializeObject<GetCommunityReponseResultData>(str);
            myPersonGetSELVELORCommunityCallBack(true, data);
        }
    }

    /// <summary>
    /// Delivers the deserialized reply with false; the body is otherwise identical to the success
    /// handler.
    /// </summary>
    public void PersonalGetSELVELORCommunityFailCallback(string str, string userInfoStr = "")
    {
        if (myPersonGetSELVELORCommunityCallBack != null)
        {
            GetCommunityReponseResultData data = JsonConvert.DeserializeObject<GetCommunityReponseResultData>(str);
            myPersonGetSELVELORCommunityCallBack(false, data);
        }
    }

    /// <summary>
    /// index and pagesize are forwarded unchanged for paging together with names and commitePos; no
    /// range check happens here.
    /// </summary>
    public void personalSolutionJson(string names, string commitePos, int index, int pagesize, PersonGetSolutionCallBack callBack)
    {
        myPersonGetSolutionCallBack = callBack;
        UnityToService.unityToService.GetSELVELORSolutionJsonData(names, commitePos, index, pagesize, PersonalSolutionJsonSuccessCallback, PersonalSolutionJsonFailCallback);
    }

    /// <summary>
    /// Deserializes the reply as SolutionJsonsReponseResultData and reports true to the delegate
    /// stored by personalSolutionJson.
    /// </summary>
    public void PersonalSolutionJsonSuccessCallback(string str, string userInfoStr = "")
    {
        if (myPersonGetSolutionCallBack != null)
        {
            SolutionJsonsReponseResultData data = JsonConvert.DeserializeObject<SolutionJsonsReponseResultData>(str);
            myPersonGetSolutionCallBack(true, data);
        }
    }

    public void PersonalSolutionJsonFailCallback(string str, string userInfoStr = "")
    {
        if (myPersonGetSolutionCallBack != null)
        {
            SolutionJsonsReponseResultData data = JsonConvert.DeserializeObject<SolutionJsonsReponseResultData>(str);
            myPersonGetSolutionCallBack(false, data);
        }
    }
    #endregion

    #region 产品摘要
    /// <summary>
    /// userInfoStr is handed to the service together with the request data. The handlers copy the
    /// userInfoStr they receive onto the response, so the caller can match a reply to its request.
    /// </summary>
    public void personGetProductSummaries(GetProductsRequestData data, PersonGetProdcutSummaCallBack callBack, string userInfoStr = "")
    {
        myPersonGetProdcutSummaCallBack = callBack;
        UnityToService.unityToService.GetProductSummaries(data, PersonalProuctSummaSuccessCallback, PersonalProductSummaFailCallback, userInfoStr);
    }

    /// <summary>
    /// A non-empty ErrorMessage gets the prefix "GetProductSummaries :", so the message names its
    /// source; for example, "timeout" becomes "GetProductSummaries :timeout". A null or empty
    /// message is left as it is.
    /// </summary>
    public void PersonalProuctSummaSuccessCallback(string str, string userInfoStr = "")
    {
        if (myPersonGetProdcutSummaCallBack != null)
        {
            ProductSummariesReponseData data = JsonConvert.DeserializeObject<ProductSummariesReponseData>(str);
            if (!string.IsNullOrEmpty(data.ErrorMessage))
            {
                data.ErrorMessage = "GetProductSummaries :" + data.ErrorMessage;
            }
            // Stored on the response after the prefixing step, so the delegate sees both the
            // tagged error and the request marker on one object.
            data.userInfoStr = userInfoStr;
            myPersonGetProdcutSummaCallBack(true, data);
        }
    }

    /// <summary>
    /// Applies the same error prefixing and userInfoStr copy as the success path, reported with
    /// false.
    /// </summary>
    public void PersonalProductSummaFailCallback(string str, string userInfoStr = "")
    {
        if (myPersonGetProdcutSummaCallBack != null)
        {
            ProductSummariesReponseData data = JsonConvert.DeserializeObject<ProductSummariesReponseData>(str);
            if (!string.IsNullOrEmpty(data.ErrorMessage))
            {
                data.ErrorMessage = "GetProductSummaries :" + data.ErrorMessage;
            }
            data.userInfoStr = userInfoStr;
            myPersonGetProdcutSummaCallBack(false, data);
        }
    }
    #endregion

    #region 材质各种接口
    /// <summary>
    /// ProductID may be null. It is forwarded with MaterialCategoryID and displayall (false by
    /// default) unchanged to GetMaterialCategory.
    /// </summary>
    public void personGetMaterialCategories(long? ProductID, int MaterialCategoryID, PersonGetMaterialCategoriesCallBack callBack, bool displayall = false)
    {
        myPersonGetMaterialCategoriesCallBack = callBack;
        UnityToService.unityToService.GetMaterialCategory(ProductID, MaterialCategoryID, PersonalGetMaterialCategorySuccessCallback, PersonalGetMaterialCategoryFailCallback, displayall);
    }

    /// <summary>
    /// Delivers a MaterialCategoryReponseResultData with true to the delegate stored by
    /// personGetMaterialCategories.
    /// </summary>
    void PersonalGetMaterialCategorySuccessCallback(string str, string userInfoStr = "")
    {
        if (myPersonGetMaterialCategoriesCallBack != null)
        {
            MaterialCategoryReponseResultData data = JsonConvert.DeserializeObject<MaterialCategoryReponseResultData>(str);
            myPersonGetMaterialCategoriesCallBack(true, data);
        }
    }

    void PersonalGetMaterialCategoryFailCallback(string str, string userInfoStr = "")
    {
        if (myPersonGetMaterialCategoriesCallBack != null)
        {
            MaterialCategoryReponseResultData data = JsonConvert.DeserializeObject<MaterialCategoryReponseResultData>(str);
            myPersonGetMaterialCategoriesCallBack(false, data);
        }
    }
    /// <summary>
    /// 获取材质
    /// </summary>
    public void personGetMaterials(int categoryID, int pageIndex, int pageSize, int type, string searchchar, PersonMaterialCallBack callBack)
    {
        // categoryID, pageIndex, pageSize, type and searchchar all go to GetMaterialByCategoryID
        // unchanged; this method does no validation or paging arithmetic.
        myPersonMaterialCallBack = callBack;
        UnityToService.unityToService.GetMaterialByCategoryID(categoryID, pageIndex, pageSize, type, searchchar, PersonalMaterialsSuccessCallback, PersonalMaterialsFailCallback);
    }

    /// <summary>
    /// Both material handlers read the reply as MaterialsReponseResultData and differ only in the
    /// boolean they pass.
    /// </summary>
    void PersonalMaterialsSuccessCallback(string str, string userInfoStr = "")
    {
        if (myPersonMaterialCallBack != null)
        {
            MaterialsReponseResultData data = JsonConvert.DeserializeObject<MaterialsReponseResultData>(str);
            myPersonMaterialCallBack(true, data);
        }
    }

    void PersonalMaterialsFailCallback(string str, string userInfoStr = "")
    {
        if (myPersonMaterialCallBack != null)
        {
            MaterialsReponseResultData data = JsonConvert.DeserializeObject<MaterialsReponseResultData>(str);
            myPersonMaterialCallBack(false, data);
        }
    }
    #endregion

    #region 获取全部大的类型
    /// <summary>
    /// Sends no request arguments; the reply is read as GetGroupCategoriesReponseResultData in both
    /// handlers.
    /// </summary>
    public void GetGroupCategories(GetGroupCategoriesCallBack callBack)
    {
        myGetGroupCategoriesCallBack = callBack;
        UnityToService.unityToService.GetGroupCategories(GetGroupCategoriesSuccessCallback, GetGroupCategoriesFailCallback);
    }

    void GetGroupCategoriesSuccessCallback(string str, string userInfoStr = "")
    {
        if (myGetGroupCategoriesCallBack != null)
        {
            GetGroupCategoriesReponseResultData data = JsonConvert.DeserializeObject<GetGroupCategoriesReponseResultData>(str);
            myGetGroupCategoriesCallBack(true, data);
        }
    }

    void GetGroupCategoriesFailCallback(string str, string userInfoStr = "")
    {
        if (myGetGroupCategoriesCallBack != null)
        {
            GetGroupCategoriesReponseResultData data = JsonConvert.DeserializeObject<GetGroupCategoriesReponseResultData>(str);
            myGetGroupCategoriesCallBack(false, data);
        }
    }
    #endregion

    #region 个人天堂收藏
    /// <summary>
    /// The request data and keys go together to AddCustomerFavoriteGroup_iPad; the reply is read as
    /// FavoriteGroupsReponseResultData.
    /// </summary>
    public void personFavrioutGroups(RequestFavoriteGroupsData data, List<string> keys, PersonFavrioutGroupsCallBack callBack)
    {
        myPersonFavrioutGroupsCallBack = callBack;
        UnityToService.unityToService.AddCustomerFavoriteGroup_iPad(data, keys, PersonalFavrioutGroupsSuccessCallback, PersonalFavrioutGroupsFailCallback);
    }

    void PersonalFavrioutGroupsSuccessCallback(string str, string userInfoStr = "")
    {
        if (myPersonFavrioutGroupsCallBack != null)
        {
            FavoriteGroupsReponseResultData data = JsonConvert.DeserializeObject<FavoriteGroupsReponseResultData>(str);
            myPersonFavrioutGroupsCallBack(true, data);
        }
    }

    void PersonalFavrioutGroupsFailCallback(string str, string userInfoStr = "")
    {
        if (myPersonFavrioutGroupsCallBack != null)
        {
            FavoriteGroupsReponseResultData data = JsonConvert.DeserializeObject<FavoriteGroupsReponseResultData>(str);
            myPersonFavrioutGroupsCallBack(false, data);
        }
    }
    #endregion

    #region 个人天堂取消收藏
    /// <summary>
    /// Removes by guid alone; both handlers read the reply as RemoveFavoriteReponseResulteData.
    /// </summary>
    public void personRemoveFavrioutGroups(string guid, PersonRemoveFavrioutGroupsCallBack callBack)
    {
        myPersonRemoveFavrioutGroupsCallBack = callBack;
        UnityToService.unityToService.RemoveFavrioutGroups(guid, PersonalRemoveFavrioutGroupsSuccessCallback, PersonalRemoveFavrioutGroupsFailCallback);
    }

    void PersonalRemoveFavrioutGroupsSuccessCallback(string str, string userInfoStr = "")
    {
        if (myPersonRemoveFavrioutGroupsCallBack != null)
        {
            RemoveFavoriteReponseResulteData data = JsonConvert.DeserializeObject<RemoveFavoriteReponseResulteData>(str);
            myPersonRemoveFavrioutGroupsCallBack(true, data);
        }
    }

    void PersonalRemoveFavrioutGroupsFailCallback(string str, string userInfoStr = "")
    {
        if (myPersonRemoveFavrioutGroupsCallBack != null)
        {
            RemoveFavoriteReponseResulteData data = JsonConvert.DeserializeObject<RemoveFavoriteReponseResulteData>(str);
            myPersonRemoveFavrioutGroupsCallBack(false, data);
        }
    }
    #endregion

    #region 获取用户的收藏夹内数据
    /// <summary>
    /// index is the only argument passed to GetMyFavoriteList.
    /// </summary>
    public void personFavriouAllGroups(int index, PersonFavrioutAllGroupsCallBack callBack)
    {
        myPersonFavrioutAllGroupsCallBack = callBack;
        UnityToService.unityToService.GetMyFavoriteList(index, PersonalFavrioutAllGroupsSuccessCallback, PersonalFavrioutAllGroupsFailCallback);
    }

    /// <summary>
    /// Copies the incoming userInfoStr onto the response before delivery, as the product summary
    /// handlers do, so pages can be matched to their requests.
    /// </summary>
    void PersonalFavrioutAllGroupsSuccessCallback(string str, string userInfoStr = "")
    {
        if (myPersonFavrioutAllGroupsCallBack != null)
        {
            GetFavoriteGroupsReponseResultData data = JsonConvert.DeserializeObject<GetFavoriteGroupsReponseResultData>(str);
            data.userInfoStr = userInfoStr;
            myPersonFavrioutAllGroupsCallBack(true, data);
        }
    }

    /// <summary>
    /// Also copies userInfoStr onto the response, so a failed reply can still be matched to its
    /// request.
    /// </summary>
    void PersonalFavrioutAllGroupsFailCallback(string str, string userInfoStr = "")
    {
        if (myPersonFavrioutAllGroupsCallBack != null)
        {
            GetFavoriteGroupsReponseResultData data = JsonConvert.DeserializeObject<GetFavoriteGroupsReponseResultData>(str);
            data.userInfoStr = userInfoStr;
            myPersonFavrioutAllGroupsCallBack(false, data);
        }
    }
    #endregion

    #region 不使用收藏夹对方案房间的操作直接操作guid对应的方案或房间
    /// <summary>
    /// Acts directly on the guid, not through a favorites group; favrioutState travels with it to
    /// RoomSolutionFavriout, and the reply is the generic defaultAddData.
    /// </summary>
    public void personFavrioutRoomSolution(string guid, bool favrioutState, PersonFavrioutRoomSolutionCallBack callBack)
    {
        myPersonFavrioutRoomSolutionCallBack = callBack;
        UnityToService.unityToService.RoomSolutionFavriout(guid, favrioutState, PersonalFavrioutRoomSolutionSuccessCallback, PersonalFavrioutRoomSolutionFailCallback);
    }

    void PersonalFavrioutRoomSolutionSuccessCallback(string str, string userInfoStr = "")
    {
        if (myPersonFavrioutRoomSolutionCallBack != null)
        {
            defaultAddData data = JsonConvert.DeserializeObject<defaultAddData>(str);
            myPersonFavrioutRoomSolutionCallBack(true, data);
        }
    }

    void PersonalFavrioutRoomSolutionFailCallback(string str, string userInfoStr = "")
    {
        if (myPersonFavrioutRoomSolutionCallBack != null)
        {
            defaultAddData data = JsonConvert.DeserializeObject<defaultAddData>(str);
            myPersonFavrioutRoomSolutionCallBack(false, data);
        }
    }
    #endregion

    #region 增加三维视图获取接口
    /// <summary>
    /// customerID comes from the caller here, whereas GetClientMenuData reads it from
    /// ZFTools.GetCustomerID().
    /// </summary>
    public void getCustomerUploadImages(int customerID, int pageNum, int pageSize, PersonGetCustomerUploadImagesCallBack callBack)
    {
        myPersonGetCustomerUploadImagesCallBack = callBack;
        UnityToService.unityToService.GetCustomerUploadImages(customerID, pageNum, pageSize, GetCustomerUploadImagesSuccessCallback, GetCustomerUploadImagesFailCallback);
    }

    void GetCustomerUploadImagesSuccessCallback(string str, string userInfoStr = "")
    {
        if (myPersonGetCustomerUploadImagesCallBack != null)
        {
            GetCustomerUploadData data = JsonConvert.DeserializeObject<GetCustomerUploadData>(str);
            myPersonGetCustomerUploadImagesCallBack(true, data);
        }
    }

    void GetCustomerUploadImagesFailCallback(string str, string userInfoStr = "")
    {
        if (myPersonGetCustomerUploadImagesCallBack != null)
        {
            GetCustomerUploadData data = JsonConvert.DeserializeObject<GetCustomerUploadData>(str);
            myPersonGetCustomerUploadImagesCallBack(false, data);
        }
    }
    #endregion

    #region 厂商小logo
    /// <summary>
    /// Takes no request arguments; the reply is read as CompanyMiniLogosReponseResultData.
    /// </summary>
    public void personCompanyLogos(PersonCompanyLogosCallBack callBack)
    {
        myPersonCompanyLogosCallBack = callBack;
        UnityToService.unityToService.CompanyLogosService(PersonalCompanyLogosSuccessCallback, PersonalCompanyLogosFailCallback);
    }

    void PersonalCompanyLogosSuccessCallback(string str, string userInfoStr = "")
    {
        if (myPersonCompanyLogosCallBack != null)
        {
            CompanyMiniLogosReponseResultData data = JsonConvert.DeserializeObject<CompanyMiniLogosReponseResultData>(str);
            myPersonCompanyLogosCallBack(true, data);
        }
    }

    void PersonalCompanyLogosFailCallback(string str, string userInfoStr = "")
    {
        if (myPersonCompanyLogosCallBack != null)
        {
            CompanyMiniLogosReponseResultData data = JsonConvert.DeserializeObject<CompanyMiniLogosReponseResultData>(str);
            myPersonCompanyLogosCallBack(false, data);
        }
    }
    #endregion

    #region 群组详情
    /// <summary>
    /// personGroupsDetail and personGroupsDetailOnline share one delegate field and one pair of
    /// handlers. They differ only in the service method they call, so a pending request of either
    /// kind is answered to whichever delegate was stored last.
    /// </summary>
    public void personGroupsDetail(string guid, PersonFavrioutGroupDetailCallBack callBack)
    {
        myPersonFavrioutGroupDetailCallBack = callBack;
        UnityToService.unityToService.GroupDetailService(guid, PersonalGroupsDetailSuccessCallback, PersonalGroupsDetailFailCallback);
    }

    public void personGroupsDetailOnline(string guid, PersonFavrioutGroupDetailCallBack callBack)
    {
        myPersonFavrioutGroupDetailCallBack = callBack;
        UnityToService.unityToService.GroupDetailOnlineService(guid, PersonalGroupsDetailSuccessCallback, PersonalGroupsDetailFailCallback);
    }


    /// <summary>
    /// Serves both group-detail requests; nothing in the reply records which of the two service
    /// methods produced it.
    /// </summary>
    void PersonalGroupsDetailSuccessCallback(string str, string userInfoStr = "")
    {
        if (myPersonFavrioutGroupDetailCallBack != null)
        {
            FavrioutGroupsDetailReponseData data = JsonConvert.DeserializeObject<FavrioutGroupsDetailReponseData>(str);
            myPersonFavrioutGroupDetailCallBack(true, data);
        }
    }

    void PersonalGroupsDetailFailCallback(string str, string userInfoStr = "")
    {
        if (myPersonFavrioutGroupDetailCallBack != null)
        {
            FavrioutGroupsDetailReponseData data = JsonConvert.DeserializeObject<FavrioutGroupsDetailReponseData>(str);
            myPersonFavrioutGroupDetailCallBack(false, data);
        }
    }
    #endregion

    #region 扫描平面图
    /// <summary>
    /// path and scanType go straight to ScanHouseLayoutDiagramService; the reply is read as
    /// ScanCoreHouseLayoutDiagramReponseData.
    /// </summary>
    public void personScanHouseLayoutDiagram(string path, int scanType, PersonScanHouseLayoutDiagramCallBack callBack)
    {
        myPersonScanHouseLayoutDiagramCallBack = callBack;
        UnityToService.unityToService.ScanHouseLayoutDiagramService(path, scanType, PersonalScanHouseLayoutDiagramSuccessCallback, PersonalScanHouseLayoutDiagramFailCallback);
    }

    void PersonalScanHouseLayoutDiagramSuccessCallback(string str, string userInfoStr = "")
    {
        if (myPersonScanHouseLayoutDiagramCallBack != null)
        {
            ScanCoreHouseLayoutDiagramReponseData data = JsonConvert.DeserializeObject<ScanCoreHouseLayoutDiagramReponseData>(str);
            myPersonScanHouseLayoutDiagramCallBack(true, data);
        }
    }

    void PersonalScanHouseLayoutDiagramFailCallback(string str, string userInfoStr = "")
    {
        if (myPersonScanHouseLayoutDiagramCallBack != null)
        {
            ScanCoreHouseLayoutDiagramReponseData data = JsonConvert.DeserializeObject<ScanCoreHouseLayoutDiagramReponseData>(str);
            myPersonScanHouseLayoutDiagramCallBack(false, data);
        }
    }
    #endregion
    #region 上传文件
    /// <summary>
    /// url and name are forwarded unchanged to UploadFiles; the reply is read as
    /// UploadFilesReponseData.
    /// </summary>
    public void personUploadFiles(string url, string name, PersonUploadFilesCallBack callBack)
    {
        myPersonUploadFilesCallBack = callBack;
        UnityToService.unityToService.UploadFiles(url, name, PersonalUploadFilesSuccessCallback, PersonalUploadFilesFailCallback);
    }

    void PersonalUploadFilesSuccessCallback(string str, string userInfoStr = "")
    {
        if (myPersonUploadFilesCallBack != null)
        {
            UploadFilesReponseData data = JsonConvert.DeserializeObject<UploadFilesReponseData>(str);
            myPersonUploadFilesCallBack(true, data);
        }
    }

    void PersonalUploadFilesFailCallback(string str, string userInfoStr = "")
    {
        if (myPersonUploadFilesCallBack != null)
        {
            UploadFilesReponseData data = JsonConvert.DeserializeObject<UploadFilesReponseData>(str);
            myPersonUploadFilesCallBack(false, data);
        }
    }
    #endregion

    #region 转换dwg文件
    public void personIdentifyLayoutDwgToDxf(string url, IdentifyLayoutDwgToDxfCallBack callBack)
    {
        myIdentifyLayoutDwgToDxfCallBack = callBack;
        UnityToService.unityToService.IdentifyLayoutDwgToDxf(url, PersonIdentifyLayoutDwgToDxfSuccessCallback, PersonIdentifyLayoutDwgToDxfFailCallback);
    }

    /// <summary>
    /// Logs the raw reply before deserializing it, so the server text appears in the log even if
    /// deserialization throws.
    /// </summary>
    void PersonIdentifyLayoutDwgToDxfSuccessCallback(string str, string userInfoStr = "")
    {
        if (myIdentifyLayoutDwgToDxfCallBack != null)
        {
            Debug.Log("上传dwg成功:" + str);
            IdentifyLayoutDwgToDxfReponseData data = JsonConvert.DeserializeObject<IdentifyLayoutDwgToDxfReponseData>(str);
            myIdentifyLayoutDwgToDxfCallBack(true, data);
        }
    }

    /// <summary>
    /// Also logs the raw text first, with a different log prefix from the success handler.
    /// </summary>
    void PersonIdentifyLayoutDwgToDxfFailCallback(string str, string userInfoStr = "")
    {
        if (myIdentifyLayoutDwgToDxfCallBack != null)
        {
            Debug.Log("上传dwg失败:" + str);
            IdentifyLayoutDwgToDxfReponseData data = JsonConvert.DeserializeObject<IdentifyLayoutDwgToDxfReponseData>(str);
            myIdentifyLayoutDwgToDxfCallBack(false, data);
        }
    }
    #endregion

    #region 身份确定更改客户
    /// <summary>
    /// The three identity updates in this region (type, address and name) each keep their own
    /// delegate field, and all of them reply with defaultAddData.
    /// </summary>
    public void personIdentityType(int type, PersonIdentityType callBack)
    {
        myPersonIdentityType = callBack;
        UnityToService.unityToService.UpdateCustomerIdentity(type, PersonalIdentityTypeSuccessCallback, PersonalIdentityTypeFailCallback);
    }

    void PersonalIdentityTypeSuccessCallback(string str, string userInfoStr = "")
    {
        if (myPersonIdentityType != null)
        {
            defaultAddData data = JsonConvert.DeserializeObject<defaultAddData>(str);
            myPersonIdentityType(true, data);
        }
    }

    void PersonalIdentityTypeFailCallback(string str, string userInfoStr = "")
    {
        if (myPersonIdentityType != null)
        {
            defaultAddData data = JsonConvert.DeserializeObject<defaultAddData>(str);
            myPersonIdentityType(false, data);
        }
    }

    /// <summary>
    /// Sends the address text to UpdateIndentityAddressDetail and stores the delegate in
    /// myPersonIdentityTypeAddress.
    /// </summary>
    public void personIdentityAddress(string address, PersonIdentityTypeAddress callBack)
    {
        myPersonIdentityTypeAddress = callBack;
        UnityToService.unityToService.UpdateIndentityAddressDetail(address, PersonalIdentityAddressSuccessCallback, PersonalIdentityAddressFailCallback);
    }

    void PersonalIdentityAddressSuccessCallback(string str, string userInfoStr = "")
    {
        if (myPersonIdentityTypeAddress != null)
        {
            defaultAddData data = JsonConvert.DeserializeObject<defaultAddData>(str);
            myPersonIdentityTypeAddress(true, data);
        }
    }

    void PersonalIdentityAddressFailCallback(string str, string userInfoStr = "")
    {
        if (myPersonIdentityTypeAddress != null)
        {
            defaultAddData data = JsonConvert.DeserializeObject<defaultAddData>(str);
            myPersonIdentityTypeAddress(false, data);
        }
    }

    /// <summary>
    /// Sends the name to UpdateIndentityName and stores the delegate in myPersonIdentityTypeName.
    /// </summary>
    public void personIdentityName(string name, PersonIdentityTypeName callBack)
    {
        myPersonIdentityTypeName = callBack;
        UnityToService.unityToService.UpdateIndentityName(name, PersonalIdentityNameSuccessCallback, PersonalIdentityNameFailCallback);
    }

    void PersonalIdentityNameSuccessCallback(string str, string userInfoStr = "")
    {
        if (myPersonIdentityTypeName != null)
        {
            defaultAddData data = JsonConvert.DeserializeObject<defaultAddData>(str);
            myPersonIdentityTypeName(true, data);
        }
    }

    void PersonalIdentityNameFailCallback(string str, string userInfoStr = "")
    {
        if (myPersonIdentityTypeName != null)
        {
            defaultAddData data = JsonConvert.DeserializeObject<defaultAddData>(str);
            myPersonIdentityTypeName(false, data);
        }
    }
    #endregion

    #region 户型全景图统一方法
    /// <summary>
    /// The request object goes whole to RenderHousePanoramaService; the reply is read as
    /// RenderHousePanoramaReponseData.
    /// </summary>
    public void personRenderHousePanorama(RenderHousePanoramaRequestData data, PersonRenderHousePanoramaCallBack callBack)
    {
        myPersonRenderHousePanoramaCallBack = callBack;
        UnityToService.unityToService.RenderHousePanoramaService(data, PersonalRenderHousePanoramaSuccessCallback, PersonalRenderHousePanoramaFailCallback);
    }

    void PersonalRenderHousePanoramaSuccessCallback(string str, string userInfoStr = "")
    {
        if (myPersonRenderHousePanoramaCallBack != null)
        {
            RenderHousePanoramaReponseData data = JsonConvert.DeserializeObject<RenderHousePanoramaReponseData>(str);
            myPersonRenderHousePanoramaCallBack(true, data);
        }
    }

    void PersonalRenderHousePanoramaFailCallback(string str, string userInfoStr = "")
    {
        if (myPersonRenderHousePanoramaCallBack != null)
        {
            RenderHousePanoramaReponseData data = JsonConvert.DeserializeObject<RenderHousePanoramaReponseData>(str);
            myPersonRenderHousePanoramaCallBack(false, data);
        }
    }
    #endregion

    #region 全景云浏览
    /// <summary>
    /// guid is sent beside the request data. Unlike most handlers here, these pass userInfoStr to
    /// the delegate as a third argument instead of storing it on the response.
    /// </summary>
    public void PersonGenerateKrPanoNavUrl(GenerateKrPanoNavUrlRequestData data, string guid, PersonGenerateKrPanoNavUrlCallback callBack)
    {
        myPersonGenerateKrPanoNavUrlCallback = callBack;
        UnityToService.unityToService.GenerateKrPanoNavUrlService(data, guid, PersonGenerateKrPanoNavUrlSuccessCallback, PersonGenerateKrPanoNavUrlFailCallback);
    }

    void PersonGenerateKrPanoNavUrlSuccessCallback(string str, string userInfoStr = "")
    {
        if (myPersonGenerateKrPanoNavUrlCallback != null)
        {
            GenerateKrPanoNavUrlResultData data = JsonConvert.DeserializeObject<GenerateKrPanoNavUrlResultData>(str);
            myPersonGenerateKrPanoNavUrlCallback(true, data, userInfoStr);
        }
    }

    void PersonGenerateKrPanoNavUrlFailCallback(string str, string userInfoStr = "")
    {
        if (myPersonGenerateKrPanoNavUrlCallback != null)
        {
            GenerateKrPanoNavUrlResultData data = JsonConvert.DeserializeObject<GenerateKrPanoNavUrlResultData>(str);
            myPersonGenerateKrPanoNavUrlCallback(false, data, userInfoStr);
        }
    }
    #endregion

    /// <summary>
    /// 根据平台 返回文件路径
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public string ReturnStreamingAssetsPath(string path)
    {
        // Only the file name of the incoming path is kept; on the editors and desktop players the
        // directory is replaced by the streaming assets folder.
        string fileName = Path.GetFileName(path);

        // Only these four platforms replace the directory; on any other platform the incoming path
        // is kept as the directory part.
        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            path = Application.streamingAssetsPath + "/";
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            path = Application.streamingAssetsPath + "\\";
            // Every forward slash becomes a backslash, including those inside streamingAssetsPath,
            // so the Windows editor gets a fully backslashed path.
            path = path.Replace("/", "\\");
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            path = Application.streamingAssetsPath + "/";
        }

        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            path = path + fileName;
        }
        else
        {
            path = "file://" + path + fileName;
        }

        return path;
    }

    /// <summary>
    /// Starts an external downloader that sits beside the data folder, passes localURL to it, and
    /// then quits the application.
    /// </summary>
    public void runCMD(string localURL)
    {
        string nowFile = Application.dataPath;
        // Remove(index + 1) keeps everything up to and including the last slash. For example, a
        // dataPath of "C:/App/App_Data" yields "C:/App/RawDownload.exe".
        int index = nowFile.LastIndexOf("/");
        nowFile = nowFile.Remove(index + 1) + "RawDownload.exe";

        string extensionName = Path.GetExtension(localURL);
        string updateURL = null;
        // The running executable's path is read before anything is launched. If it cannot be read,
        // the user sees a tip and the method returns without starting the downloader or quitting.
        try
        {
            updateURL = System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName;
        }
        catch (Exception)
        {
            ZFTools.AlertTips("获取新版本出错,请前往官网下载", 1f);
            return;
        }
        // When the extension contains "rar", the current executable's file name is appended after
        // a space. For example, "C:/tmp/pkg.rar" becomes "C:/tmp/pkg.rar App.exe".
        if (extensionName.Contains("rar"))
        {
            localURL = localURL + @" " + Path.GetFileName(updateURL);
        }
        TestDownload.Shell32Data.RunDownLoadExe(nowFile, localURL);
        // Quits as soon as RunDownLoadExe returns.
        Application.Quit();
    }

    /// <summary>
    /// Reads system memory status and picks Unity's masterTextureLimit, where 0 loads full-size
    /// textures and 2 loads them at a quarter of full resolution.
    /// </summary>
    private void GetMemoryStatus()
    {
        MEMORY_INFO memory = default(MEMORY_INFO);
        GlobalMemoryStatus(ref memory);
        try
        {
            // dwAvailPhys is in bytes, so two divisions by 1024 give megabytes; for example,
            // 3,221,225,472 bytes become 3072 MB.
            avaliableMb = memory.dwAvailPhys / 1024 / 1024;

            // The video memory test comes first and wins regardless of free RAM;
            // graphicsMemorySize is reported in megabytes.
            if (SystemInfo.graphicsMemorySize <= 512) //显卡显存小于512
            {
                QualitySettings.masterTextureLimit = 2;
            }
            else if (avaliableMb > 2000)
            {
                // With more than 2000 MB free, the limit is set to GraphyMemorize, floored at 0.
                QualitySettings.masterTextureLimit = GraphyMemorize <= 0 ? 0 : GraphyMemorize;
            }
            else if (avaliableMb < 800)
            {
                // With under 800 MB free, the limit is at least 2, and a larger GraphyMemorize
                // keeps its value. From 800 to 2000 MB inclusive nothing is assigned, so the
                // previous limit stays.
                QualitySettings.masterTextureLimit = GraphyMemorize <= 2 ? 2 : GraphyMemorize;
            }
        }
        catch (Exception)
        {
            throw;
        }
    }

    private void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so _elpise counts
        // simulated seconds. The whole check is skipped while isSlowComputer is set.
        if (!isSlowComputer)
        {
            _elpise += Time.deltaTime;
            if (_elpise > 10)
            {
                // Resetting to zero rather than subtracting 10 drops the overshoot, so checks are
                // spaced slightly more than ten seconds apart.
                _elpise = 0;

                GetMemoryStatus();
            }
        }
    }

    #region API接口获取是否需要日志
    /// <summary>
    /// Opens a loading panel that both handlers close before the stored callback runs, so the
    /// caller is resumed whatever the outcome.
    /// </summary>
    public void callAPIGetIsLogEnabled(callAPIGetIsLogEnabledCallback callBack)
    {
        LoadingPanel.loadingPanel.openLoading("获取账号配置,请稍候", true);
        mycallAPIGetIsLogEnabledCallback = callBack;
        UnityToService.unityToService.GetIsLogEnabled(callAPISendLogSuccessCallback, callAPISendLogFailCallback);
    }
    void callAPISendLogSuccessCallback(string callBackStr, string userInfoStr = "")
    {
        // An empty reply, or one without IsOperationSuccess, leaves UnityToService.callAPISendLog
        // at its previous value. The callback takes no arguments, so the caller cannot tell
        // whether the flag changed.
        if (!string.IsNullOrEmpty(callBackStr))
        {
            IsLogEnabledResultData data = JsonConvert.DeserializeObject<IsLogEnabledResultData>(callBackStr);
            if (data.IsOperationSuccess)
            {
                //是否需要日志
                UnityToService.callAPISendLog = data.Result;
            }
        }
        // Closing the panel comes before the callback, so anything the callback opens is not
        // hidden by this close.
        LoadingPanel.loadingPanel.closeLoading();
        if (mycallAPIGetIsLogEnabledCallback != null)
        {
            mycallAPIGetIsLogEnabledCallback();
        }
    }

    void callAPISendLogFailCallback(string callBackStr, string userInfoStr = "")
    {
        // Failure closes the panel and calls back just as the success path does, so startup
        // continues with the logging flag unchanged.
        LoadingPanel.loadingPanel.closeLoading();
        if (mycallAPIGetIsLogEnabledCallback != null)
        {
            mycallAPIGetIsLogEnabledCallback();
        }
    }
    #endregion
}
