using UnityEngine;

/// <summary>
/// 手机验证码登录、注册
/// </summary>
public class DeviceLoginAndRegisterRequest {
    public string PhoneNumber { get; set; } // 手机号码
    public string VerifyCode { get; set; } // 验证码=GetVerifyCode返回结果的Result结果 万能验证码为 8888
    public int DeviceType { get; set; } // 设备类型:1=Android,2=电脑,3=IOS  Android手机设备类型Android=0 IOS=1
    public int OsType { get; set; } // OsType 操作系统
    public string DeviceID { get; set; } // device_id
    public string Version { get; set; } //客户端安装的软件版本号(仅限windows)
    public int InternalVersion { get; set; } //系统版本号
    /// <summary>
    /// Required; send 0 when there is no invitation code.
    /// </summary>
    public int InventationCode { get; set; } // 邀请码 必传 没有填0

}
