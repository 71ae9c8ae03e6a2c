/// <summary>
/// 绑定设备请求数据
/// </summary>
public class BindLicenseRequestData
{
    /// <summary>
    /// 手机号码(旧机绑定设备参数)
    /// </summary>
    public string PhoneNumber { get; set; }


    /// <summary>
    /// 渲染码(新型绑定设备参数)
    /// </summary>
    public string LicenseCode { get; set; }

    /// <summary>
    /// 硬件设备编号，register fail时返回提示
    /// </summary>        
    public string DeviceID { get; set; }


    /// <summary>
    /// 手机验证码(旧机绑定设备参数)
    /// </summary>
    public string VerifyCode { get; set; }


    /// <summary>
    /// 硬件设备类型
    /// </summary>
    public int DeviceType { get; set; }


    /// <summary>
    /// 1筑家;2buildersroom
    /// </summary>
    public int AppID { get; set; }

}
