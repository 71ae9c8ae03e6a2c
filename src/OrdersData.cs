/*
 * A quotation order as listed in GetQuotationOrderReponseResultData, nesting partner, client,
 * payment, delivery and seller parts, a flat Details list, and DisplayCategories that each hold
 * their own Details. It also carries totals and cover image data. Its money fields match
 * QuotationBasicData, except that it has no TotalOriginalAmount.
 */
using System.Collections.Generic;

public class OrdersData
{
    public int ID { get; set; }


    public string CompanyName { get; set; }


    //本地加了 设计封面图的云盘url对应的本地图片路径，如果没有，为空""
    public string CoverImageLocalPath { get; set; }


    public string RunningNumber { get; set; }


    public string SolutionGUID { get; set; }


    public bool IsDeleted { get; set; }


    public PartnerData PartnerData { get; set; }


    public Client Client { get; set; }


    public Payment Payment { get; set; }


    public Delivery Delivery { get; set; }


    public List<DetailsData> Details { get; set; }


    public List<DisplayCategoriesData> DisplayCategories { get; set; }


    public Seller Seller { get; set; }


    public int CustomerID { get; set; }


    public string GUID { get; set; }


    /// <summary>
    /// Nullable totals: null means the amount was not supplied, which differs from zero.
    /// </summary>
    public double? FormulaTotalAmount { get; set; }


    public double? PriceDiscount { get; set; }


    public double? FinalTotalAmount { get; set; }


    public int ProductTotalCount { get; set; }


    public string CreatedTime { get; set; }


    public string Note { get; set; }


    public string CoverImageUrl { get; set; }


    public int DepositPercent { get; set; }
}
