/// <summary>
/// 获取备注收款账户信息
/// </summary>
public class GetQuotationOrderNoteAndBankInfoRequestData : defaultRequestData
{
    /// <summary>
    /// Customer whose notes and bank details are loaded.
    /// </summary>
    public int CustomerID { get; set; }
}
