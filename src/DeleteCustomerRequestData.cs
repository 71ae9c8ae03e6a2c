using UnityEngine;

/// <summary>
/// 删除客户
/// 使用位置: YZCreatePlanFinishUI.cs
/// </summary>
public class DeleteCustomerRequestData {
    public int CustomerID { get; set; }
    /// <summary>
    /// Nullable; it holds the ID of the client to delete.
    /// </summary>
    public int? ClientID { get; set; }
    public int ClientOSType { get; set; }
}
