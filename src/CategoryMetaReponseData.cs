/// <summary>
/// Response wrapper placing CategoryMetaReponseResultData in Result beside the inherited
/// defaultData fields.
/// </summary>
public class CategoryMetaReponseData:defaultData
{
    public CategoryMetaReponseResultData Result { get; set; }

}
