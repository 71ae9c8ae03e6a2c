/*
 * Request body that swaps a customer's old license for a new one. The new license and device
 * details travel inside a nested LoginParameterData, whose LicenseCode and SwitchLicenseMode
 * fields decide how the new license is applied.
 */
using UnityEngine;

public class ResetAndAgainBindLicenseRequestData
{
    public string OldLicense { get; set; }
    public int CustomerID { get; set; }
    public LoginParameterData LoginParameter { get; set; }

}

public class LoginParameterData
{
    public int LoginType { get; set; }//登录类型, 0: 账号密码登录 ，　1：用户名登录， 3：激活码登录
    public int AppID { get; set; }//应用ID
    public int DeviceType { get; set; }//发送设备类型
    public string DeviceID { get; set; }//设备ID
    public int OSType { get; set; }//操作系统类型
    public string LicenseCode { get; set; }//企业或者子账号的许可证号
    public string Version { get; set; }//软件版本名
    /// <summary>
    /// Version is the display name string, while InternalVersion is the numeric build value used
    /// for comparisons.
    /// </summary>
    public int InternalVersion { get; set; }//软件版本号
    public bool SwitchLicenseMode { get; set; }//false时不会覆盖jsr的license mode设置，例如应用启动时有的字段需要设置。true时会根据传的licensecode覆盖jdoh中的license mode设置，套用子账号切换的场景。
}
