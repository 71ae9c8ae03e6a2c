/// <summary>
/// 查询支付状态反馈
/// </summary>
public class QCReponseResultData
{
    /// <summary>
    /// 是否成功
    /// </summary>
    public bool IsSuccess { get; set; }

    /// <summary>
    /// 错误内容
    /// </summary>
    public string ErrorMessage { get; set; }

    /// <summary>
    /// Payment status payload parsed from the process query URL.
    /// </summary>
    public QCReponseData JsonResult { get; set; }
}
