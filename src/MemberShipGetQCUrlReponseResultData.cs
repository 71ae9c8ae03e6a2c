/// <summary>
/// 获取二维码支付图片返回结果
/// </summary>
public class MemberShipGetQCUrlReponseResultData : defaultData
{
    /// <summary>
    /// Holds the payment QR link and the two order-status query URLs.
    /// </summary>
    public MemberShipGetQCUrlReponseData Result { get; set; }

}
