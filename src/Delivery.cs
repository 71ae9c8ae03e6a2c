/// <summary>
/// 交付
/// </summary>
public class Delivery
{
    public string CountryName { get; set; }


    public string CountryCode { get; set; }


    /// <summary>
    /// Province and city IDs are strings here, unlike the int IDs used by most other types.
    /// </summary>
    public string ProvienceID { get; set; }


    public string CityID { get; set; }


    public string Address { get; set; }


    /// <summary>
    /// The delivery day count is held as a string, not a number.
    /// </summary>
    public string DeliveryTimeDay { get; set; }


    public string PackageTypeDescription { get; set; }
}
