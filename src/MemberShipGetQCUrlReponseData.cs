/// <summary>
/// 获取二维码支付图片返回结果
/// </summary>
public class MemberShipGetQCUrlReponseData
{
    /// <summary>
    /// 付款二维码，用于买家扫二维码付款
    /// </summary>
    public string QCUrl { get; set; }

    /// <summary>
    /// （仅当QCUrl不为空时有效）订单处理进度自动查询网址，无论成功、正在处理还是失败都会返回，以json形式返回信息结构如下：  Status:　0等待买家付款，1 成功 ，2　付款进行中, 3 失败    StatusDescription：订单处理进度描述    TransResult:　付款成功时的相关结果包含：    OrderID：客户下的渲染币充值单的订单号    PaidTime：付款成功时间    MemberShipExpiredOn：会员到期时间    RenderCoinAccountBalance：渲染币余额（原先是渲染币费用，现在升级为账户，为以后支持充值和消费渲染币过渡）    PaymentVendor：付款供应商(微信／支付宝／银联等)    PaymentVendorTransRef：付款供应商交易参考号
    /// </summary>
    public string ProcessQueryUrl { get; set; }

    /// <summary>
    /// （仅当QCUrl不为空时有效）订单处理进度手动查询网址（仅在处理中状态下，企业微信前端定时调用ProcessQueryUrl继续查询时，用户点击则进入该网址查询，以供用户主动查询订单处理状态）
    /// </summary>
    public string ProcessManualQueryUrl { get; set; }
}
