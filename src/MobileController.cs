/*
 * Wraps requests made through UnityToService.unityToService in typed callbacks. Each public
 * request method stores the caller's delegate in a field kept for that kind of request, then
 * passes a pair of private success and fail handlers to the service. When the service answers, the
 * matching handler parses the response string into that kind's response type with JsonConvert and
 * calls the stored delegate with true or false. Because there is one field per kind, only one
 * caller per kind is kept, and a later request of the same kind replaces it. UploadImage chains a
 * file upload into a layout scan and clears the loading indicator through
 * CUserInterface.fnSetLoading.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class MobileController
{
    /// <summary>
    /// Every delegate gets the outcome flag first, then the parsed response. The flag is true from
    /// a success handler and false from a fail handler, and on failure the failure string is parsed
    /// into the same type.
    /// </summary>
    public delegate void PersonGetSELVELORCommunityCallBack(bool isSuccess, GetCommunityReponseResultData resultData);
    public delegate void PersonGetSolutionCallBack(bool isSuccess, SolutionJsonsReponseResultData resultData);
    /// <summary>
    /// Only this delegate also carries userInfoStr. The material-category handlers forward the
    /// value they receive, while every other handler drops it.
    /// </summary>
    public delegate void PersonGetMaterialCategoriesCallBack(bool isSuccess, MaterialCategoryReponseResultData resultData,string userInfoStr="");
    public delegate void PersonMaterialCallBack(bool isSuccess, MaterialsReponseResultData resultData);
    public delegate void PersonUploadFilesCallBack(bool isSuccess, UploadFilesReponseData resultData);
    public delegate void personAddFavoriteCallback(bool isSuceess, defaultData data);
    public delegate void personDelFavoriteCallback(bool isSuceess, DelFavoriteResponeData data);
    public delegate void personExportCADCallback(bool isSuceess, ExportCADResponseData data);
    public delegate void personGetCADImageCallback(bool isSuceess, GetCADImageResponseData data);
    public delegate void PersonGetCustomerUploadImagesCallBack(bool isSuccess, GetCustomerUploadData resultData);
    /// <summary>
    /// Each field holds the delegate of the latest request of its kind and stays set after the
    /// response. It is reused until the next request of that kind overwrites it.
    /// </summary>
    private PersonGetSELVELORCommunityCallBack myPersonGetSELVELORCommunityCallBack;
    private PersonGetSolutionCallBack myPersonGetSolutionCallBack;

    private PersonGetMaterialCategoriesCallBack myPersonGetMaterialCategoriesCallBack;
    private PersonMaterialCallBack myPersonMaterialCallBack;
    private PersonUploadFilesCallBack myPersonUploadFilesCallBack;
    private personAddFavoriteCallback mypersonAddFavoriteCallback;
    private personDelFavoriteCallback mypersonDelFavoriteCallback;
    private personExportCADCallback mypersonExportCADCallback;
    private personGetCADImageCallback mypersonGetCADImageCallback;
    private PersonGetCustomerUploadImagesCallBack myPersonGetCustomerUploadImagesCallBack;

    /// <summary>
    /// The field is public, so it can also be assigned directly; the Instance getter only creates a
    /// controller when this is null.
    /// </summary>
    public static MobileController instance;

    /// <summary>
    /// The controller is created on first access and shared afterwards, so all request kinds and
    /// their stored callbacks live on one object.
    /// </summary>
    public static MobileController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new MobileController();
            }
            return instance;
        }
    }

    public void personalCommunityNames(string names,string country,PersonGetSELVELORCommunityCallBack callBack)
    {
        // The delegate is stored before the service call, so the handlers find it even if the
        // service answers during the call.
        myPersonGetSELVELORCommunityCallBack = callBack;
        UnityToService.unityToService.GetSELVELORCommunityNames(names, country, new UnityToService.RequestSuccessCallback(PersonalGetSELVELORCommunitySuccessCallback),
            new UnityToService.RequestFailCallback(PersonalGetSELVELORCommunityFailCallback));
    }
    public void PersonalGetSELVELORCommunitySuccessCallback(string str, string userInfoStr = "")
    {
        // When no delegate is stored, the response string is not parsed at all.
        if (myPersonGetSELVELORCommunityCallBack != null)
        {
            GetCommunityReponseResultData resultData= JsonConvert.DeserializeObject<GetCommunityReponseResultData>(str);
            myPersonGetSELVELORCommunityCallBack(true, resultData);
        }
    }
    public void PersonalGetSELVELORCommunityFailCallback(string str, string userInfoStr = "")
    {
        if (myPersonGetSELVELORCommunityCallBack != null)
        {
            // The failure string is parsed as the same response type, so on failure the service
            // has to deliver JSON of that shape too. Malformed text makes JsonConvert throw here,
            // inside the service's callback.
            GetCommunityReponseResultData resultData = JsonConvert.DeserializeObject<GetCommunityReponseResultData>(str);
            myPersonGetSELVELORCommunityCallBack(false, resultData);
        }
    }





    //获取方案数据
    public void personalSolutionJson(string names,string commitPos,int index, int pagesize, PersonGetSolutionCallBack callBack)
    {
        // index and pagesize are passed through unchanged, and no paging is computed on this side.
        myPersonGetSolutionCallBack = callBack;
        UnityToService.unityToService.GetSELVELORSolutionJsonData(names, commitPos,index,pagesize, new UnityToService.RequestSuccessCallback(PersonalSolutionJsonSuccessCallback),new UnityToService.RequestFailCallback(PersonalSolutionJsonFailCallback));
    }
    public void PersonalSolutionJsonSuccessCallback(string str, string userInfoStr = "")
    {
        if (myPersonGetSolutionCallBack != null)
        {
            SolutionJsonsReponseResultData resultData = JsonConvert.DeserializeObject<SolutionJsonsReponseResultData>(str);
            myPersonGetSolutionCallBack(true, resultData);
        }
    }
    public void PersonalSolutionJsonFailCallback(string str, string userInfoStr = "")
    {
        if (myPersonGetSolutionCallBack != null)
        {
            SolutionJsonsReponseResultData resultData = JsonConvert.DeserializeObject<SolutionJsonsReponseResultData>(str);
            myPersonGetSolutionCallBack(false, resultData);
        }
    }

    /// <summary>
    /// productID may be null and is passed on as it is. diplayall defaults to false and goes last
    /// to GetMaterialCategory.
    /// </summary>
    public void personGetMaterialCategories(long? productID,int MaterialCategoryID,PersonGetMaterialCategoriesCallBack callBack,bool diplayall = false)
    {
        myPersonGetMaterialCategoriesCallBack = callBack;
        UnityToService.unityToService.GetMaterialCategory(productID,MaterialCategoryID, new UnityToService.RequestSuccessCallback(PersonalGetMaterialCategorySuccessCallback), new UnityToService.RequestFailCallback(PersonalGetMaterialCategoryFailCallback), diplayall);
    }

    private void PersonalGetMaterialCategorySuccessCallback(string str, string userInfoStr = "")
    {
        if (myPersonGetMaterialCategoriesCallBack != null)
        {
            MaterialCategoryReponseResultData resultData = JsonConvert.DeserializeObject<MaterialCategoryReponseResultData>(str);
            // userInfoStr is handed back exactly as the service supplied it, and is empty when the
            // handler is called without it.
            myPersonGetMaterialCategoriesCallBack(true, resultData, userInfoStr);
        }
    }
    private void PersonalGetMaterialCategoryFailCallback(string str, string userInfoStr = "")
    {
        if (myPersonGetMaterialCategoriesCallBack != null)
        {
            MaterialCategoryReponseResultData resultData = JsonConvert.DeserializeObject<MaterialCategoryReponseResultData>(str);
            myPersonGetMaterialCategoriesCallBack(false, resultData, userInfoStr);
        }
    }

    public void getCustomerUploadImages(int customerID, int pageNum, int pageSize, PersonGetCustomerUploadImagesCallBack callBack)
    {
        myPersonGetCustomerUploadImagesCallBack = callBack;
        // customerID, pageNum and pageSize go to the service as given, with no range checks.
        UnityToService.unityToService.GetCustomerUploadImages(customerID, pageNum, pageSize, new UnityToService.RequestSuccessCallback(GetCustomerUploadImagesSuccessCallback), new UnityToService.RequestFailCallback(GetCustomerUploadImagesFailCallback));
    }

    private void GetCustomerUploadImagesSuccessCallback(string str, string userInfoStr = "")
    {
        if (myPersonGetCustomerUploadImagesCallBack != null)
        {
            GetCustomerUploadData resultData = JsonConvert.DeserializeObject<GetCustomerUploadData>(str);
            myPersonGetCustomerUploadImagesCallBack(true, resultData);
        }
    }
    private void GetCustomerUploadImagesFailCallback(string str, string userInfoStr = "")
    {
        if (myPersonGetCustomerUploadImagesCallBack != null)
        {
            GetCustomerUploadData resultData = JsonConvert.DeserializeObject<GetCustomerUploadData>(str);
            myPersonGetCustomerUploadImagesCallBack(false, resultData);
        }
    }

    //获取素材
    public void personGetMaterials(int categoryID,int pageIndex,int pageSize,int type,string searchchar, PersonMaterialCallBack callBack)
    {
        myPersonMaterialCallBack = callBack;
        // type and searchchar go to GetMaterialByCategoryID together with the paging values, and
        // nothing is validated here.
        UnityToService.unityToService.GetMaterialByCategoryID(categoryID, pageIndex, pageSize, type, searchchar, new UnityToService.RequestSuccessCallback(PersonalMaterialsSuccessCallback), new UnityToService.RequestFailCallback(PersonalMaterialsFailCallback));
    }

    private void PersonalMaterialsSuccessCallback(string str, string userInfoStr = "")
    {
        if (myPersonMaterialCallBack != null)
        {
            MaterialsReponseResultData resultData = JsonConvert.DeserializeObject<MaterialsReponseResultData>(str);
            myPersonMaterialCallBack(true, resultData);
        }
    }
    private void PersonalMaterialsFailCallback(string str, string userInfoStr = "")
    {
        if (myPersonMaterialCallBack != null)
        {
            MaterialsReponseResultData resultData = JsonConvert.DeserializeObject<MaterialsReponseResultData>(str);
            myPersonMaterialCallBack(false, resultData);
        }
    }

    //上传文件
    public void personUploadFiles(string url, string name, PersonUploadFilesCallBack callBack)
    {
        myPersonUploadFilesCallBack = callBack;
        // UploadImage calls this method with its own lambda. An upload started there therefore
        // replaces any delegate stored by an earlier direct call, and the reverse.
        UnityToService.unityToService.UploadFiles(url, name,new UnityToService.RequestSuccessCallback(PersonalUploadFilesSuccessCallback), new UnityToService.RequestFailCallback(PersonalUploadFilesFailCallback));
    }

    private void PersonalUploadFilesSuccessCallback(string str, string userInfoStr = "")
    {
        if (myPersonUploadFilesCallBack != null)
        {
            UploadFilesReponseData resultData = JsonConvert.DeserializeObject<UploadFilesReponseData>(str);
            myPersonUploadFilesCallBack(true, resultData);
        }
    }
    private void PersonalUploadFilesFailCallback(string str, string userInfoStr = "")
    {
        if (myPersonUploadFilesCallBack != null)
        {
            UploadFilesReponseData resultData = JsonConvert.DeserializeObject<UploadFilesReponseData>(str);
            myPersonUploadFilesCallBack(false, resultData);
        }
    }

    /// <summary>
    /// 上传扫描的手图
    /// </summary>
    /// <param name="url">url</param>
    public void UploadImage(string url)
    {
        string name = System.IO.Path.GetFileName(url);

        bool isFileExist = false;
        if (ShareMethods.curDeviceType == MyDeviceType.Windows || ShareMethods.curDeviceType == MyDeviceType.MacOS)
        {
            isFileExist = System.IO.File.Exists(url);
        }
        else
        {
            isFileExist = System.IO.File.Exists(url.Replace("file://", ""));
        }
        // A missing file or an empty name skips the upload and clears the loading indicator at
        // once.
        if (isFileExist && !string.IsNullOrEmpty(name))
        {
            //获取上传图片路径
            personUploadFiles(url, name, (bool b, UploadFilesReponseData data) => {
                // Both the service outcome flag and the response's own IsOperationSuccess must be
                // true before the result list is read.
                if (b && data.IsOperationSuccess)
                {
                    // Only the first result is used. Its FileUrl becomes the facsimile picture,
                    // and its ServerPathInfo goes to the scan service with the value 1.
                    if (data.Result.Count > 0)
                    {
                        string localUrl = data.Result[0].FileUrl;
                        CUserInterface.userInterface.fnSetFasimilePicture(localUrl);
                        string Json = data.Result[0].ServerPathInfo;
                        UnityToService.unityToService.ScanHouseLayoutDiagramService(Json, 1, new UnityToService.RequestSuccessCallback(PersonalScanHouseLayoutDiagramSuccessCallback), new UnityToService.RequestFailCallback(PersonalScanHouseLayoutDiagramFailCallback));
                    }else
                    {
                        // Each path that does not start the scan clears the loading indicator
                        // here. Otherwise the scan handlers clear it.
                        CUserInterface.fnSetLoading("0");
                    }
             
                }
                else
                {
                    CUserInterface.fnSetLoading("0");
                }
            });
        }
        else
        {
            CUserInterface.fnSetLoading("0");
        }
    }
    private void PersonalScanHouseLayoutDiagramSuccessCallback(string str, string userInfoStr = "")
    {
        // The indicator is cleared before parsing, so it goes off even when the result is
        // unusable.
        CUserInterface.fnSetLoading("0");
        ScanCoreHouseLayoutDiagramReponseData resultData = JsonConvert.DeserializeObject<ScanCoreHouseLayoutDiagramReponseData>(str);
        // The scanned image url is stored only when the operation succeeded and the url is
        // non-empty. It is written to both the facsimile name and the download url of the current
        // program's layout diagram.
        if (resultData.IsOperationSuccess == true && !string.IsNullOrEmpty(resultData.Result.ImageUrl))
        {
            ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.facsimileImagename = resultData.Result.ImageUrl;
            ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.downLoadUrl = resultData.Result.ImageUrl;
        }
    }
    private void PersonalScanHouseLayoutDiagramFailCallback(string str, string userInfoStr = "")
    {
        // On failure only the loading indicator changes: no delegate is called and the stored
        // diagram stays as it was.
        CUserInterface.fnSetLoading("0");
        ScanCoreHouseLayoutDiagramReponseData resultData = JsonConvert.DeserializeObject<ScanCoreHouseLayoutDiagramReponseData>(str);
    }

    public void personAddFavorite(int customerID, int type, int objectID, personAddFavoriteCallback callback)
    {
        mypersonAddFavoriteCallback = callback;
        // customerID, type and objectID are passed through as given, and the reply is parsed as
        // defaultData.
        UnityToService.unityToService.personAddFavoriteSerivice(customerID, type, objectID, new UnityToService.RequestSuccessCallback(AddFavoriteSuccessCallback), new UnityToService.RequestFailCallback(AddFavoriteFailCallback));
    }
    private void AddFavoriteSuccessCallback(string str,string userInfoStr = "")
    {
        if (mypersonAddFavoriteCallback != null)
        {
            defaultData resultData = JsonConvert.DeserializeObject<defaultData>(str);
            mypersonAddFavoriteCallback(true, resultData);
        }
    }
    private void AddFavoriteFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonAddFavoriteCallback != null)
        {
            defaultData resultData = JsonConvert.DeserializeObject<defaultData>(str);
            mypersonAddFavoriteCallback(false, resultData);
        }
    }




    public void personDelFavorite(int customerID, int type, int objectID, personDelFavoriteCallback callback)
    {
        mypersonDelFavoriteCallback = callback;
        // This mirrors personAddFavorite but uses its own delegate field, so an add and a delete
        // can be pending together without replacing each other.
        UnityToService.unityToService.personDelFavoriteSerivice(customerID, type, objectID, new UnityToService.RequestSuccessCallback(DelFavoriteSuccessCallback), new UnityToService.RequestFailCallback(DelFavoriteFailCallback));
    }
    private void DelFavoriteSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonDelFavoriteCallback != null)
        {
            DelFavoriteResponeData resultData = JsonConvert.DeserializeObject<DelFavoriteResponeData>(str);
            mypersonDelFavoriteCallback(true, resultData);
        }
    }
    private void DelFavoriteFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonDelFavoriteCallback != null)
        {
            DelFavoriteResponeData resultData = JsonConvert.DeserializeObject<DelFavoriteResponeData>(str);
            mypersonDelFavoriteCallback(false, resultData);
        }
    }

    public void persoonExportCAD(string solutionGUID, string clientGUID, string email, string format, string json, personExportCADCallback callback)
    {
        mypersonExportCADCallback = callback;
        // All six values, including the raw json string, go to ExportCAD unchanged.
        UnityToService.unityToService.ExportCAD(solutionGUID, clientGUID, email, format, json, new UnityToService.RequestSuccessCallback(PersonExportCADSuccessCallback), new UnityToService.RequestFailCallback(PersonExportCADFailCallback));
    }
    private void PersonExportCADSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonExportCADCallback != null)
        {
            ExportCADResponseData resultData = JsonConvert.DeserializeObject<ExportCADResponseData>(str);
            mypersonExportCADCallback(true, resultData);
        }
    }
    private void PersonExportCADFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonExportCADCallback != null)
        {
            ExportCADResponseData resultData = JsonConvert.DeserializeObject<ExportCADResponseData>(str);
            mypersonExportCADCallback(false, resultData);
        }
    }



    public void personGetCADImage(List<int> IDs, personGetCADImageCallback callback)
    {
        mypersonGetCADImageCallback = callback;
        // IDs is passed on without checks, so an empty or null list reaches the service as it is.
        UnityToService.unityToService.GetCADImage(IDs, new UnityToService.RequestSuccessCallback(personGetCADImageSuccessCallback), new UnityToService.RequestFailCallback(personGetCADImageFailCallback));
    }
    private void personGetCADImageSuccessCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetCADImageCallback != null)
        {
            GetCADImageResponseData resultData = JsonConvert.DeserializeObject<GetCADImageResponseData>(str);
            mypersonGetCADImageCallback(true, resultData);
        }
    }
    private void personGetCADImageFailCallback(string str, string userInfoStr = "")
    {
        if (mypersonGetCADImageCallback != null)
        {
            GetCADImageResponseData resultData = JsonConvert.DeserializeObject<GetCADImageResponseData>(str);
            mypersonGetCADImageCallback(false, resultData);
        }
    }







}
