/// <summary>
/// 删除报价单
/// </summary>
public class DeleteQuotationOrdeRequest
{
    /// <summary>
    /// Customer and GUID of the quotation to delete.
    /// </summary>
    public int CustomerID { get; set; }


    public string GUID { get; set; }
}
