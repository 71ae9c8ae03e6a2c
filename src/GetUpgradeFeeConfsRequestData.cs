/// <summary>
/// 获取升级收费数据请求
/// </summary>
public class GetUpgradeFeeConfsRequestData
{
    /// <summary>
    /// Customer whose upgrade fee options are requested.
    /// </summary>
    public int CustomerID { get; set; }


    /// <summary>
    /// r 废弃 一字段不起作用，保留是为了兼容旧接口用来区分版本
    /// </summary>
    public int ClientOSType { get; set; }


    /// <summary>
    /// 1筑家,2builderdsRoom
    /// </summary>
    public int DeviceType { get; set; }


    /// <summary>
    /// 是否只返回年的升级账号
    /// </summary>
    public bool ReturnNotOnlyOneYear { get; set; }


    /// <summary>
    /// （选填）app os类型： 0 windows，1 Web，2Android，3iOS
    /// </summary>
    public int? OSType { get; set; }
}
