using UnityEngine;
/// <summary>
/// 获取产品菜单类型和调用的全部接口..
/// 使用位置: YZMenuMate.cs
/// </summary>
public class ProductCategoryABCsRequestData {
    public int CustomerID { get; set; } // 企业编号必传:没有或不填请使用客户编号
    /// <summary>
    /// Required; the listed values run from 1 to 7.
    /// </summary>
    public int PurposeType { get; set; } // 使用用途类型：1=小程序销售，2=移动端销售扫码一批就结束了，3=远征绿色版，4=3D，5=H5销售，6=AI设计平台，7=WEBOL 
    /// <summary>
    /// A string, not a bool.
    /// </summary>
    public string IsMaterial { get; set; } // 是否是材质
    public int ClientOSType { get; set; } // 客户端操作系统类型[可空]：1=Android,2=WindowsDesktop,3=iOS, 8=微信小程序
}
