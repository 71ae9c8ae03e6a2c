/*
 * Orders list plus RecordCount, a separate number that need not equal Orders.Count.
 */
using System.Collections.Generic;

public class GetQuotationOrderReponseResultData
{
    public int RecordCount { get; set; }


    public List<OrdersData> Orders { get; set; }
}
