using UnityEngine;

/// <summary>
/// Reports a failed quality check; Note carries the reason.
/// </summary>
public class ProductModelQCTestFailedRequestData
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
    /// 失败备注说明
    /// </summary>
    public string Note { get; set; }
    /// <summary>
    /// 客户端操作系统类型[可空]：1=Android,2=WindowsDesktop,3=iOS, 8=微信小程序
    /// </summary>
    public int ClientOSType { get; set; }
}
