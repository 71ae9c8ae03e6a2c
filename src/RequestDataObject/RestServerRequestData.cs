/*
 * Request bodies that CRMRequester fills and passes to CloudNetworkRequester.Request, covering
 * diagnosis upload, product create-or-edit and product delete, plus the image entries nested in a
 * product. The classes hold data only, and the call sites set their values in object initializers.
 */
using System.Collections.Generic;
using Dilitech.Unity.Helpers;
using System;

namespace RequestDataObject
{
    /// <summary>
    /// CRMRequester fixes AppID at 2 and takes Version from Application.version, while the start
    /// and end times come straight from its caller.
    /// </summary>
    public class UploadAppDiagnosisRequest
    {
        public int AppID { get; set; }
        public int CustomerID { get; set; }
        public System.DateTime EndTime { get; set; }
        public System.DateTime StartTime { get; set; }
        public  bool IsCrashDiagnosis { get; set; } 
        public bool IsManualDiagnosis { get; set; }
        public string Version { get; set; }
        public string ZipFileName { get; set; }
    }


    /// <summary>
    /// The ids here are long but int in the delete request. The requester always sends OSType 4 and
    /// the iPad device type, and replaces a null Images list with an empty one.
    /// </summary>
    public class CreateOrEditCustomerProductRequestData
    {
        public long CustomerID { get; set; }
        public long ProductID { get; set; }
        public string ProductName { get; set; }

        public List<CreateOrEditCustomerProductImageRequestData> Images { get; set; }

        public long CategoryCID { get; set; }
        public long MenuID { get; set; }

        public long BrandID { get; set; }
        public string BrandName { get; set; }
        public long SerieID { get; set; }

        public long MaterialID { get; set; }
        public string MaterialName { get; set; }

        public long ColorID { get; set; }
        public string ColorDescription { get; set; }

        public string ProductCode { get; set; }
        public string Size { get; set; }

        public decimal Price { get; set; }
        public long DefaultPriceID { get; set; }
        public string MeterialDescription { get; set; }
        public int OSType { get; set; }
        public int DeviceType { get; set; }
    }

    public class CreateOrEditCustomerProductImageRequestData
    {
        public string ImageName { get; set; }
        public bool isMain { get; set; }
    }

    /// <summary>
    /// Of the request types shown, only this one derives from defaultRequestData and so implements
    /// IRequestAble.
    /// </summary>
    public class DeleteCustomerProductToServerRequestData : defaultRequestData
    {
        public int CustomerID { get; set; }
        public int ProductID { get; set; }
    }

    /*************************************/
    /*************************************/
    /************ DATA FOR REST **********/
    /*************************************/
    /*************************************/
    public class defaultRequestData : IRequestAble { }
    public class defaultResponseResultData : IResponseAble { }
}
