/// <summary>
/// 检查升级请求数据
/// </summary>
public class CheckVersionRequestData
{
    /// <summary>
    /// AppId(在绑定客户端设备后响应返回)
    /// </summary>
    public string AppId { get; set; }


    /// <summary>
    /// (选填)当前app内部版本号(格式为纯数字(且数字的位数不小于5位)，不可加其他非数字符号..)，不传或传0则表示强制返回最新版app下载链接供业务员下载
    /// </summary>
    public int AppInternalVersion { get; set; }


    /// <summary>
    /// 客户端类型：0未知；1Windows版；2Web版；3Android版；4iOS版（如果是Android或Ios则 验证 绑定的客户是否具有该升级权限）
    /// </summary>
    public int ClientType { get; set; }


    /// <summary>
    /// （必填）客户ID（如果你现有程序有限制未设备时可传0）
    /// </summary>
    public int? CustomerID { get; set; }

}
