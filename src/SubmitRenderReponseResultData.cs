/// <summary>
/// 提交高清大图申请返回结果
/// </summary>
public class SubmitRenderReponseResultData : defaultData
{
    /// <summary>
    /// Holds the submit result; null when the call failed.
    /// </summary>
    public SubmitRenderReponseData Result { get; set; }
}
