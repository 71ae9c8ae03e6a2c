/// <summary>
/// Wrapper adding the save outcome Result to the inherited defaultAddData fields.
/// </summary>
public class SaveQuotationOrder2ReponseData : defaultAddData
{
    public SaveQuotationOrder2ReponseResultData Result { get; set; }
}
