/// <summary>
/// 查询支付状态反馈TransResult
/// </summary>
public class TransResultData
{

    /// <summary>
    /// 客户下的渲染币充值单的订单号
    /// </summary>
    public int OrderID { get; set; }


    /// <summary>
    /// 付款成功时间(提示 不返回catch  产品确认后看是否能返回错误)
    /// </summary>
    public string PaidTime { get; set; }


    /// <summary>
    /// 会员到期时间(提示 不返回catch 产品确认后看是否能返回错误)
    /// </summary>
    public string MemberShipExpriedOn { get; set; }


    /// <summary>
    /// 渲染币余额
    /// </summary>
    public double RenderCoinAccountBalance { get; set; }


    /// <summary>
    /// 付款供应商(微信／支付宝／银联等)
    /// </summary>
    public string PaymentVendor { get; set; }


    /// <summary>
    /// 付款供应商交易参考号
    /// </summary>
    public string PaymentVendorTransRef { get; set; }
}
