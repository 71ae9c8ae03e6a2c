/// <summary>
/// 绑定设备返回数据
/// </summary>
public class BindLicenseReponseReultData : defaultData
{
    /// <summary>
    /// Bind-device responses reuse DeviceAutoLoginResponseResultData as their Result payload type.
    /// </summary>
    public DeviceAutoLoginResponseResultData Result { get; set; }

}
