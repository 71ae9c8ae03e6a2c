using UnityEngine;

/// <summary>
/// 获取筛选制定规格URL数据 
/// 使用位置: YZFilterValONe.cs
/// </summary>
public class GetFilterRequestData {
    /// <summary>
    /// Required; fall back to the customer ID when there is no company ID.
    /// </summary>
    public int CustomerID { get; set; } // 企业编号必传:没有或不填请使用客户编号
    public int PurposeType { get; set; } // 使用用途类型:3=远征绿色版,4=3d,7=WEBOL
    public int ClientOSType { get; set; } // 客户端操作系统类型[可空]：1=Android,2=WindowsDesktop,3=iOS, 8=微信小程序
    public int DeviceType { get; set; } // 客户端设备类型[可空,不填默认]:设备类型:0=Android手机设备类型Android,1=Android平板设备类型Pad,2= iOS手机设备类型IOS,3= iOS平板设备类型Pad,10=Windows平板设备类型Pad,12=微信小程序
    public int ClientMenuID { get; set; } // 客户菜单编号
    public bool IsShowIn3D { get; set; } // 是否可以在3D展示
    /// <summary>
    /// 0 sorts by creation time, 1 by look count, and 2 by integral value.
    /// </summary>
    public int OrderByType { get; set; } // orderbytype  0 : CustomerCreateTime; 1 : CustomerLookCount; 2 : CustomerIntegralValue  按收藏量排序
}
