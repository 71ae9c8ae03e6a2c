using UnityEngine;

/// <summary>
/// ProductID is a long here, while the response returns an int ParentProductID.
/// </summary>
public class GetProductParentRequestData : defaultRequestData
{
    /// <summary>
    /// 客户ID
    /// </summary>
    public int CustomerID;
    /// <summary>
    /// 产品ID
    /// </summary>
    public long ProductID;
}
