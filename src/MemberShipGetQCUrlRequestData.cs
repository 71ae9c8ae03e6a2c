/// <summary>
/// 获取二维码支付图片请求数据
/// </summary>
public class MemberShipGetQCUrlRequestData
{
    /// <summary>
    /// Customer buying a membership or render package.
    /// </summary>
    public int CustomerID { get; set; }


    /// <summary>
    /// 渲染码
    /// </summary>
    public string LicenseCode { get; set; }


    /// <summary>
    /// 1年度;2渲染包
    /// </summary>
    public int PeriodType { get; set; }


    /// <summary>
    /// 0未知；1Windows版；2Web版；3Android版；4iOS版
    /// </summary>
    public int ClientOSType { get; set; }


    /// <summary>
    ///1筑家,2builderdsRoom
    /// </summary>
    public int DeviceType { get; set; }

}
