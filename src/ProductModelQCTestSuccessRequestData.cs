using UnityEngine;

/// <summary>
/// Reports that a product model passed the quality check.
/// </summary>
public class ProductModelQCTestSuccessRequestData
{
    /// <summary>
    /// 当前操作人的Customer数据库ID
    /// </summary>
    public int CustomerID { get; set; }
    /// <summary>
    /// 测试对象ProductID
    /// </summary>
    public int ProductID { get; set; }
    /// <summary>
    /// 客户端操作系统类型[可空]：1=Android,2=WindowsDesktop,3=iOS, 8=微信小程序
    /// </summary>
    public int ClientOSType { get; set; }
}
