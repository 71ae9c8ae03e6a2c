using UnityEngine;

/// <summary>
/// Automatic login request; DeviceID is needed on every device type.
/// </summary>
public class DeviceAutoLoginNewRequest {
    public int AppID { get; set; } // 应用编号 必传:1=远征 2=智能搭配
    public int DeviceType { get; set; } // 设备类型必传:设备类型:1=Android,2=电脑,3=IOS
    public string DeviceID { get; set; } // 车载设备 DeviceID IOS Android 也必传
    /// <summary>
    /// Mobile clients may leave this at 0.
    /// </summary>
    public int OsType { get; set; } // 电脑平台类型:10=Windows , 11=XML, 20=Macos;IOS 和 Android可不传或者写0
    public string Version { get; set; } // 客户端安装的软件版本号(仅限windows) IOS 和 Android可不传或者写""
    public int InternalVersion { get; set; } // 客户端安装的系统版本号（仅限VR端）IOS 和 Android可不传或者写0
}
