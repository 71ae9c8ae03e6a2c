using UnityEngine;

/// <summary>
/// 按设备个人登录请求参数
/// </summary>
public class DeviceLoginPersonRequestData {

    /// <summary>
    /// Plain int, so an unset value is sent as 0, which is neither of the listed login types.
    /// </summary>
    public int LoginType { get; set; } //登录类型，1=验证码登录，2=自动登录
    public string PhoneNumber { get; set; } // 手机号码
    public string VerifyCode { get; set; } // 8888:通用验证码, 否则, 取值为发送验证码验证码: GetVerifyCode 返回结果.Result 的值
    /// <summary>
    /// Required; 0 is not a listed application, so always set it before sending.
    /// </summary>
    public int AppID { get; set; } // 应用编号 必传:1=远征 2=智能搭配
    public int DeviceType { get; set; } // 设备类型必传:设备类型:1=Android,2=电脑,3=IOS 手机Android设备类型 Android=0 IOS=1
    public string DeviceID { get; set; } // "车载设备 ID 可传可以不传, 默认 InvertationCode = 0
    public int OsType { get; set; } // 电脑平台类型:0=Windows 10 1=Immersion VR
    public string LicenseCode { get; set; } // 远征车载所需 許可證 Code 非必傳
    public string Version { get; set; } // 客户端安装的软件版本号(仅限windwos)
    public int InternalVersion { get; set; } // 客户端安装的系统版本号（仅限VR端）
}
