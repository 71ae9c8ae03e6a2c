/*
 * Core fields of a quotation order sent when saving; SaveQuotationOrder2ReqeustData extends it
 * with a version, a cover image key and an audit flag. It nests partner, client, payment and
 * delivery parts, with flat detail lines and nullable totals.
 */
using System.Collections.Generic;

/// <summary>
/// 保存方案报价单请求基本数据
/// </summary>
public class QuotationBasicData
{
    public PartnerData PartnerData { get; set; }


    public Client Client { get; set; }


    public Payment Payment { get; set; }


    public Delivery Delivery { get; set; }


    public List<DetailsData> Details { get; set; }


    public int CustomerID { get; set; }


    public string GUID { get; set; }


    public double? FormulaTotalAmount { get; set; }


    public double? PriceDiscount { get; set; }


    public double? FinalTotalAmount { get; set; }


    public int ProductTotalCount { get; set; }


    public string CreatedTime { get; set; }


    public string Note { get; set; }


    public double? TotalOriginalAmount { get; set; }


    public int DepositPercent { get; set; }
}
