/// <summary>
/// Seller details on a quotation order: the order ID, nickname, partner code, company, distributor
/// and customized company names, and the seller's phone number.
/// </summary>
public class Seller
{
    public int OrderID { get; set; }


    public string Nickname { get; set; }


    public string PartnerCode { get; set; }


    public string CompanyName { get; set; }


    public string DistributorCompanyName { get; set; }


    /// <summary>
    /// 业务员手机号码
    /// </summary>
    public string SellerPhoneNumber { get; set; }


    /// <summary>
    /// 定制公司名称
    /// </summary>
    public string CustomizedCompanyName { get; set; }
}
