/// <summary>
/// 获取方案报价单列表请求数据
/// </summary>
public class GetQuotationOrdere2sRequestData
{
    /// <summary>
    /// 客户ID
    /// </summary>
    public int CustomerID { get; set; }

    /// <summary>
    /// 客户ClientGUID
    /// </summary>
    public string ClientGUID { get; set; }


    /// <summary>
    /// 1 true , 2 false, ToString()
    /// </summary>
    public string HasSubmitToFinanceAuditingFlag { get; set; }


    /// <summary>
    /// 前端设定具体的页面ID
    /// </summary>
    public int PageIndex { get; set; }


    /// <summary>
    /// 前端设定查询一页有几条数据
    /// </summary>
    public int PageSize { get; set; }

}
