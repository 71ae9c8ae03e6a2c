using UnityEngine;

/// <summary>
/// 创建或编辑客户
/// 使用位置: YZCreateCustomUI.cs, YZCustomerEditUI.cs
/// </summary>
public class CreateCustomRequestData {
    public int CustomerID { get; set; }
    // 必传，且少于10000W字符串，否则报错
    public ClientData ClientData { get; set; }
    public int ClientOSType { get; set; }
}
