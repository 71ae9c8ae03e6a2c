using UnityEngine;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RequestDataObject;
using Dilitech.Unity.Networks;
using Dilitech.Unity.Helpers;
using Dilitech.Unity.Tokens;
using DilitechUnityShare.Diagnosis;

public partial class CRMRequester : NetworkRequester
{
    #region APP

    private CloudNetworkRequester Requester { get { return CloudNetworkRequester.Instance(); } }
    #region UploadAppDiagnosisRequestData
    public void Event_UploadAppDiagnosis_Request(DateTime start, DateTime end, bool isCrashDiagnosis, bool isManual, string zipFileName)
    {
        ShareLogHelper.Instance.Warning($"Event_UploadAppDiagnosis_Request", "UnityRequest");

#if (UNITY_EDITOR)
        HotfixHelper.Instance.LoadServerAddress("http://172.22.134.250:22750/");
        TokenHelper.Instance.SetToken(Appvisor.COMPANY.MASTER_INFORMATION.COMPANY_TOKEN);

#else
        HotfixHelper.Instance.LoadServerAddress("http://www.service-host.example/");
        Settings.Instance.LoadSettingAsync(TokenHelper.Instance.SetToken);
#endif



        Requester.Request(
            new UploadAppDiagnosisRequest()
            {
                AppID = 2,
                CustomerID = Appvisor.Customer.CustomerUtils.CurrentCustomerRequestID,
                StartTime = start,
                EndTime = end,
                ZipFileName =zipFileName,
                Version = Application.version,
                IsCrashDiagnosis =isCrashDiagnosis,
                IsManualDiagnosis = isManual,
            },
            Event_UploadAppDiagnosis_Response,
            Event_UploadAppDiagnosis_Timeout);
    }
    private void Event_UploadAppDiagnosis_Response(JObject response)
    {



        ShareLogHelper.Instance.Warning($"Event_UploadAppDiagnosis_Response : {response.ToString()}", "UnityRequest");

        DiagnosisHelper.Instance.OnUploadAppDiagnosisResult(GetJsonModel<UploadAppDiagnosisResponse>(response));
    }
    private void Event_UploadAppDiagnosis_Timeout()
    {
    }
    #endregion

    #region CreateOrEditProductToServerRequest
    public void Event_CreateOrEditCustomerProductToServer_Request(
                                               long mode
        , long customerID
        , long productID, string productName, string productCode
        , long categoryCid
        , long menuID
        , long brandID
        , long seriesID
        , long materialID
        , string meterialDescription
        , long colorID
        , string colorDescription
        , string size
        , decimal price
        , long defaultPriceID
        , List<CreateOrEditCustomerProductImageRequestData> images
        )
    {
        ShareLogHelper.Instance.Warning($"Event_CreateOrEditCustomerProductToServer_Request", "UnityRequest");



        var requestDto = new CreateOrEditCustomerProductRequestData()
        {
            OSType = 4,
            DeviceType = (int)Dilitech.Unity.Membership.Models.Datas.DeviceTypes.iPad,

            CustomerID = customerID,

            Images = images ?? new List<CreateOrEditCustomerProductImageRequestData>(),

            ProductID = productID,
            ProductName = productName,
            ProductCode = productCode,

            CategoryCID = categoryCid,
            MenuID = menuID,

            BrandID = brandID,
            SerieID = seriesID,

            MaterialID = materialID,
            MeterialDescription = meterialDescription,

            ColorID = colorID,
            ColorDescription = colorDescription,

            Size = size,
            Price = price,
            DefaultPriceID = defaultPriceID,
        };

#if (UNITY_EDITOR)
        HotfixHelper.Instance.LoadServerAddress("http://172.22.134.250:22750/");
#else
        HotfixHelper.Instance.LoadServerAddress("http://www.service-host.example/");
#endif
        Requester.Request(requestDto, Event_CreateOrEditCustomerProductToServer_Response, Event_CreateOrEditCustomerProductToServer_Timeout);
    }
    private void Event_CreateOrEditCustomerProductToServer_Response(JObject response)
    {
        ShareLogHelper.Instance.Warning($"Event_CreateOrEditCustomerProductToServer_Response : {response.ToString()}", "UnityRequest");
        Debug.Log($"Event_CreateOrEditCustomerProductToServer_Response : {response}");
    }
    private void Event_CreateOrEditCustomerProductToServer_Timeout()
    {
    }
    #endregion

    #region DeleteCustomerProductToServerRequest
    public void Event_DeleteCustomerProductToServer_Request(int customerID, int productID)
    {
        ShareLogHelper.Instance.Warning($"Event_DeleteCustomerProductToServer_Request", "UnityRequest");

        Requester.Request(
            new DeleteCustomerProductToServerRequestData()
            {
                CustomerID = customerID,
                ProductID = productID,
            },
            Event_DeleteCustomerProductToServer_Response,
            Event_DeleteCustomerProductToServer_Timeout);
    }
    private void Event_DeleteCustomerProductToServer_Response(JObject response)
    {
        ShareLogHelper.Instance.Warning($"Event_DeleteCustomerProductToServer_Response : {response.ToString()}", "UnityRequest");
    }
    private void Event_DeleteCustomerProductToServer_Timeout()
    {
    }
    #endregion
    #endregion
}
