/*
 * Request body that pairs a customer ID with a company license code and a device type.
 */
using UnityEngine;

public class AddOrDeleteCompanyLicenseRequestData
 {
    public int CustomerID { get; set; }
    public string CompanyLicenseCode { get; set; }
    public int DeviceType { get; set; }


}
