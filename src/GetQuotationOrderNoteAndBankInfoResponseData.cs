/// <summary>
/// Wrapper whose Result carries quotation notes and bank accounts beside defaultData fields.
/// </summary>
public class GetQuotationOrderNoteAndBankInfoResponseData : defaultData
{

    public GetQuotationOrderNoteAndBankInfoResult Result { get; set; }
}
