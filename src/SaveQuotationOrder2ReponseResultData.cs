/// <summary>
/// Save outcome with order and running numbers, a ResultType code and FailedReason text.
/// </summary>
public class SaveQuotationOrder2ReponseResultData
{
    public string SaleOrderNumber { get; set; }


    public string RunningNumber { get; set; }


    public int ResultType { get; set; }


    public string FailedReason { get; set; }

}
