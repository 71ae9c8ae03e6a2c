/// <summary>
/// Wrapper adding a GetIntroductionReponseResultData Result to the inherited defaultData fields.
/// </summary>
public class GetIntroductionReponseData : defaultData
{
    public GetIntroductionReponseResultData Result { get; set; }

}
