/*
 * Downloads products page by page. A product-list response leads to a details request for its IDs.
 * The details are stored in PCDatabase, and each product's asset is either downloaded or, if
 * already at download status 2, counted at once. When the last asset of a page reports back,
 * caches and loaded materials are released and the next page is requested with
 * tempDownloadCurData, whose reply re-enters the same chain. An empty page or a failed request
 * ends the loop, and progress and errors are kept as one text line in tempDownloadPro.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class TempDownloadPro : MonoBehaviour
{
    /// <summary>
    /// Progress line rebuilt at each step from the title, page number, downloaded count and record
    /// total; failures append a marker.
    /// </summary>
    private string tempDownloadPro = "";

    private string tempDownloadMenuID = "";

    /// <summary>
    /// Page counter that starts at 1, is copied into every request and advances only after a page
    /// finishes.
    /// </summary>
    private int tempDownloadProCurPageNum = 1;

    /// <summary>
    /// Counts every finished asset callback across all pages, errors included; this class never
    /// resets it.
    /// </summary>
    private int tempDownloadCurNum = 0;

    private int tempDownloadAllNum = 0;
    private string tempDownloadProTitie = "";

    /// <summary>
    /// IDs of the current page still waiting for their asset callback; the page ends when this list
    /// empties.
    /// </summary>
    private List<string> tempDownloadCurDownloadProIDs = new List<string>();

    /// <summary>
    /// Set false when the loop stops on an empty page or on a failed list or details request.
    /// </summary>
    private bool tempDownloading = false;

    /// <summary>
    /// Request reused for every next page; downloadAssetEnd advances to a new page only while it is
    /// non-null.
    /// </summary>
    private TempGetProductsRequestData tempDownloadCurData;

    void Start() {

    }

    void Update() {

    }

    void OnGUI() {
    }

    /// <summary>
    /// Brand query for the current page: 50 products per page, descending order and no other
    /// filter; ClientMenuID stays unset.
    /// </summary>
    private TempGetProductsRequestData GetData(string brand) {
        TempGetProductsRequestData requestData = new TempGetProductsRequestData();
        requestData.CustomerID = ZFTools.GetCustomerID();
        requestData.IsProductPortal = false;
        requestData.PurposeType = 0;
        requestData.SearchKey = null;
        requestData.BrandName = brand;
        requestData.Meterial = null;
        requestData.Style = null;
        requestData.ProdutExtraValues = new List<ExtraValue>();
        requestData.PageIndex = tempDownloadProCurPageNum;
        requestData.PageSize = 50;
        requestData.OrderByType = 0;
        requestData.isShowIn3D = true;
        requestData.IsOlnyCustomerFavorite = false;
        requestData.IsOnlyPendingProductModelTest = false;
        requestData.IsDescending = true;
        return requestData;

    }
    /// <summary>
    /// Same request as GetData, but filtered by client menu ID instead of brand.
    /// </summary>
    private TempGetProductsRequestData GetDataByID(int clientMenuID) {
        TempGetProductsRequestData requestData = new TempGetProductsRequestData();
        requestData.CustomerID = ZFTools.GetCustomerID();
        requestData.IsProductPortal = false;
        requestData.PurposeType = 0;
        requestData.SearchKey = null;
        requestData.BrandName = null;
        requestData.ClientMenuID = clientMenuID;
        requestData.Meterial = null;
        requestData.Style = null;
        requestData.ProdutExtraValues = new List<ExtraValue>();
        requestData.PageIndex = tempDownloadProCurPageNum;
        requestData.PageSize = 50;
        requestData.OrderByType = 0;
        requestData.isShowIn3D = true;
        requestData.IsOlnyCustomerFavorite = false;
        requestData.IsOnlyPendingProductModelTest = false;
        requestData.IsDescending = true;
        return requestData;
    }

    private void ProductCallBack(bool state, GetProductDetailsResponseData data) {
        // The service must report success as well as the transport, since ProductServerCallBack
        // passes true for any reply it can parse.
        if (state && data.IsOperationSuccess) {
            tempDownloadAllNum = data.Result.RecordCount;

            tempDownloadPro = "当前" + tempDownloadProTitie + " 页数:" + tempDownloadProCurPageNum.ToString()  +"已下载:" + tempDownloadCurNum.ToString() + " 总数:" + tempDownloadAllNum.ToString();

            if (data.Result.Products.Count > 0) {
                List<string> ids = new List<string>();
                foreach (ServiceResponseProductData p in data.Result.Products)
                {
                    // Drops duplicate and non-positive IDs, so a page of 50 rows can yield fewer
                    // detail requests.
                    if(!ids.Contains(p.ID.ToString()) && p.ID > 0)
                    ids.Add(p.ID.ToString());
                }

                UnityToService.unityToService.GetProductDetailsService(ids, ZFTools.GetCustomerID(), GetProductDetailsServiceSuccessCallback, GetProductDetailsServiceFailCallback);
            }
            else {
                // An empty page is the normal end of the loop.
                tempDownloadPro = "当前" + tempDownloadProTitie + " 页数:" + tempDownloadProCurPageNum.ToString() + "已下载:" + tempDownloadCurNum.ToString() + " 总数:" + tempDownloadAllNum.ToString()  +" 当前类别已全部下载完成";
                tempDownloading = false;
            }
        }
        else {
            tempDownloadPro = "当前" + tempDownloadProTitie + " 页数:" + tempDownloadProCurPageNum.ToString()  +"数据获取失败 已下载:" + tempDownloadCurNum.ToString() + " 总数:" + tempDownloadAllNum.ToString() + " productList error";
            tempDownloading = false;
        }
    }

    private void GetProductDetailsServiceSuccessCallback(string str, string userInfoStr = "") {
        GetProductDetailsResponseData data = JsonConvert.DeserializeObject<GetProductDetailsResponseData>(str);
        // A failed or empty details reply changes nothing, so the status line stays and no next
        // page is requested.
        if (data.IsOperationSuccess && data.Result.Products != null && data.Result.Products.Count > 0) {
            PCDatabase.pcDatabase.insertProductByServiceResponseDatas(data.Result.Products, false);


            // The pending list is filled in full before any download starts, because products
            // already at status 2 call downloadAssetEnd synchronously in the loop below. Filling
            // it one product at a time would let it empty early and fetch the next page mid-page.
            tempDownloadCurDownloadProIDs.Clear();
            foreach (ServiceResponseProductData p in data.Result.Products) {
                if (!tempDownloadCurDownloadProIDs.Contains(p.ID.ToString()))
                    tempDownloadCurDownloadProIDs.Add(p.ID.ToString());
            }

            foreach (ServiceResponseProductData p in data.Result.Products) {
                Products proDto = PCDatabase.pcDatabase.fnGetProducts(p.ID.ToString(), null, null);

                // Status 2 skips the download and reports the product as finished right away, with
                // no error.
                if (proDto.downloadStatus != 2) {
                    DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, downloadAssetEnd, null, Guid.NewGuid().ToString());
                }
                else {
                    downloadAssetEnd(proDto, null, false, null);
                }
            }
        }
    }


    private void downloadAssetEnd(Products proDto, RoomProductDto roomProDto, bool isError, string waitingGUID) {
        // Counted even on error, so the total reflects callbacks, not successes. A product listed
        // twice in a reply is counted twice but removed from the pending list once.
        tempDownloadCurNum++;
        if (proDto != null && tempDownloadCurDownloadProIDs.Contains(proDto.ID))
            tempDownloadCurDownloadProIDs.Remove(proDto.ID);
        if (!isError && proDto != null)
            CSencesController.Instance.fnSetModelLoadStatus(proDto.ID, SourcesLoadStatus.DownloadComplete);
        tempDownloadPro = "当前" + tempDownloadProTitie + " 页数:" + tempDownloadProCurPageNum.ToString() +"已下载:" + tempDownloadCurNum.ToString() + " 总数:" + tempDownloadAllNum.ToString();


        // Example: with 50 products pending, the 50th callback empties the list and starts the
        // cleanup coroutine, which requests the next page.
        if (tempDownloadCurDownloadProIDs.Count == 0 && tempDownloadCurData != null) {
            StartCoroutine(tempDownloadProClearAll());
        }
    }

    IEnumerator tempDownloadProClearAll() {
        // Releases the caches filled by this page's downloads before the next page starts.
        ShareMethods.shareMethods.loaderObjectDic.Clear();

        ShareMethods.shareMethods.textureAssetDic.Clear();


        // DestroyImmediate with allowDestroyingAssets true lets loaded material assets be
        // destroyed, not only scene instances.
        List<string> keys = new List<string>(ShareMethods.loadedMaterial.Keys);
        foreach (string key in keys) {
            Material mater = ShareMethods.loadedMaterial[key];
            if (mater != null) {
                GameObject.DestroyImmediate(mater, true);
                mater = null;
            }
        }
        ShareMethods.loadedMaterial.Clear();

        ShareMethods.shareMethods._3DUsedPro.Clear();

        // Waits for the memory-clearing routine to finish, then pauses briefly before the next
        // request.
        yield return ShareMethods.shareMethods.clearMyMemory();

        yield return new WaitForSeconds(0.1f);

        // The page advances only here, after every asset of the previous page has reported back.
        tempDownloadProCurPageNum++;
        tempDownloadCurData.PageIndex = tempDownloadProCurPageNum;
        tempDownloadPro = "当前" + tempDownloadProTitie + " 页数:" + tempDownloadProCurPageNum.ToString() +"已下载:" + tempDownloadCurNum.ToString() + " 总数:" + tempDownloadAllNum.ToString();

        UnityToService.unityToService.tepmPersonGetProductsOnlineService(tempDownloadCurData, ProductServerCallBack, ProductServerCallBackError);
    }


    /// <summary>
    /// A details failure stops the loop with a detail error marker, and the page number is not
    /// advanced.
    /// </summary>
    private void GetProductDetailsServiceFailCallback(string str, string userInfoStr = "") {
        tempDownloadPro = "当前" + tempDownloadProTitie + " 页数:" + tempDownloadProCurPageNum.ToString() + "数据获取失败 已下载:" + tempDownloadCurNum.ToString() + " 总数:" + tempDownloadAllNum.ToString() + " detail error";
        tempDownloading = false;
    }

    /// <summary>
    /// Prefixes any service error with the call name. The true flag only means a reply arrived;
    /// IsOperationSuccess still decides the outcome in ProductCallBack.
    /// </summary>
    private void ProductServerCallBack(string str, string userInfoStr = "") {
        GetProductDetailsResponseData data = JsonConvert.DeserializeObject<GetProductDetailsResponseData>(str);
        if (!string.IsNullOrEmpty(data.ErrorMessage))
            data.ErrorMessage = "GetProducts :" + data.ErrorMessage;
        data.userInfoStr = userInfoStr;
        ProductCallBack(true, data);
    }


    /// <summary>
    /// Same parsing as the success path, but reported as a failure, which stops the loop.
    /// </summary>
    private void ProductServerCallBackError(string str, string userInfoStr = "") {
        GetProductDetailsResponseData data = JsonConvert.DeserializeObject<GetProductDetailsResponseData>(str);
        if (!string.IsNullOrEmpty(data.ErrorMessage))
            data.ErrorMessage = "GetProducts :" + data.ErrorMessage;
        data.userInfoStr = userInfoStr;
        ProductCallBack(false, data);
    }
}

//测试下载
public class TempGetProductsRequestData {
    public int CustomerID;

    public bool IsProductPortal;

    public int PurposeType;

    public string SearchKey;

    /// <summary>
    /// Set from the page counter, which starts at 1.
    /// </summary>
    public int PageIndex;

    /// <summary>
    /// Both request builders above ask for 50.
    /// </summary>
    public int PageSize;

    public List<int> ProductCategoryCIDs;

    public int OrderByType;

    public bool IsDescending;

    public string Meterial;
    public string BrandName;
    public string Style;
    public string ColorName;
    public bool isShowIn3D;
    public string CustomCategory;
    public bool IsOlnyCustomerFavorite;
    public bool? IsOnlyPendingProductModelTest;
    public List<ExtraValue> ProdutExtraValues;
    /// <summary>
    /// Nullable so GetData can leave it unset; GetDataByID fills it.
    /// </summary>
    public int? ClientMenuID;
    public int ClientOSType;
    public int? BrandID;
    public string SeriesName;
    public string SeriesID;
    public int DeviceType;
    public long ExecutionLogID;

    public bool IsOnlyCustomerCreate;
}
