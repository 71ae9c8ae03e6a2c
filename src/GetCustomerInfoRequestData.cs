/*
 * Request body that looks up a customer's profile by customer ID and device type.
 */
using UnityEngine;

public class GetCustomerInfoRequestData
{
    public int CustomerID { get; set; }
    public int DeviceType { get; set; }
}
