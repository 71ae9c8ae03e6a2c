/// <summary>
/// Coin history request; paging starts at 1 here.
/// </summary>
public class GetCustomerCoinHistoryRequestData
{
    public int CustomerID { get; set; }        //客户
    public int PageIndex { get; set; }       //当前页码， 如:pageIndex=1
    public int PageSize { get; set; }        //每页显示数目， 如:pageSize=50

    /// <summary>
    /// Send 1 to get SummaryAmounts; null leaves it out.
    /// </summary>
    public int? IsNeedSummaryAmounts { get; set; }       //传1时，会返回金币汇总值

    /// <summary>
    /// Selects which coin ledger is listed: 0, 1 or 2 per the note.
    /// </summary>
    public int? ChangeTypeFlag { get; set; }      //0 表示GetModelCoin 接口，1表示 GetModelCoin2 接口，2表示GetVipRenderCoin接口 

    public int ClientOSType { get; set; }       //客户端类型
}
