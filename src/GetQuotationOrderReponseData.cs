/// <summary>
/// Wrapper adding a quotation order list Result to the inherited defaultAddData fields.
/// </summary>
public class GetQuotationOrderReponseData : defaultAddData
{
    public GetQuotationOrderReponseResultData Result { get; set; }
}
