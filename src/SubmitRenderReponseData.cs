/// <summary>
/// 提交高清大图申请返回结果
/// </summary>
public class SubmitRenderReponseData
{
    /// <summary>
    /// Pending project count, returned together with RenderTaskID.
    /// </summary>
    public int PendingProejectsCount { get; set; }


    public int RenderTaskID { get; set; }
}
