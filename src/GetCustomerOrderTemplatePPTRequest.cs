/// <summary>
/// Request carrying a customer ID, device type and OS type, all as integers.
/// </summary>
public class GetCustomerOrderTemplatePPTRequest
{
    public int CustomerID { get; set; }


    public int DeviceType { get; set; }


    public int OSType { get; set; }

}
