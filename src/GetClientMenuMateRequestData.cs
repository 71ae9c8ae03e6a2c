using UnityEngine;

/// <summary>
/// 获取客户菜单数据
/// 使用位置: YZMenuMate.cs
/// </summary>
public class GetClientMenuMateRequestData {
    /// <summary>
    /// Required; fall back to the customer ID when there is no company ID.
    /// </summary>
    public int CustomerID { get; set; } // 企业编号必传:没有或不填请使用客户编号
    public int PurposeType { get; set; } // 使用用途类型:3=远征绿色版,4=3d,7=WEBOL
    public int ClientOSType { get; set; } // 客户端操作系统类型[可空]：1=Android,2=WindowsDesktop,3=iOS, 8=微信小程序
    /// <summary>
    /// Int fields default to 0, which means an Android phone, not an empty value.
    /// </summary>
    public int DeviceType { get; set; } // 客户端设备类型[可空,不填默认]:设备类型:0=Android手机设备类型Android,1=Android平板设备类型Pad,2= iOS手机设备类型IOS,3= iOS平板设备类型Pad,10=Windows平板设备类型Pad,12=微信小程序
    


}
