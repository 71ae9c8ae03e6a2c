/// <summary>
/// 查询支付状态反馈
/// </summary>
public class QCReponseData
{
    /// <summary>
    /// 0等待买家付款，1 成功 ，2　付款进行中, 3 失败
    /// </summary>
    public int Status { get; set; }


    /// <summary>
    /// 订单处理进度描述
    /// </summary>
    public string StatusDescription { get; set; }


    /// <summary>
    /// Filled only when payment succeeds.
    /// </summary>
    public TransResultData TransResult { get; set; }
}
