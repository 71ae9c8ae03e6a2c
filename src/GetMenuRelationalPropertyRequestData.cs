/*
 * Asks for the relational properties of one client menu, given the customer and the client's OS
 * and device-type codes.
 */
using UnityEngine;

public class GetMenuRelationalPropertyRequestData {
    public int CustomerID { get; set; } // 企业编号必传:没有或不填请使用客户编号
    public int ClientMenuID { get; set; } // menuid
    public int ClientOSType { get; set; } // 客户端操作系统类型[可空]：1=Android,2=WindowsDesktop,3=iOS, 8=微信小程序
    public int DeviceType { get; set; } // 客户端设备类型[可空,不填默认]:设备类型:0=Android手机设备类型Android,1=Android平板设备类型Pad,2= iOS手机设备类型IOS,3= iOS平板设备类型Pad,10=Windows平板设备类型Pad,12=微信小程序
}
