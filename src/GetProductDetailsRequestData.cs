using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Product IDs are sent as strings.
/// </summary>
public class GetProductDetailsRequestData : defaultRequestData
{
    /// <summary>
    /// 客户ID
    /// </summary>
    public int CustomerID;
    /// <summary>
    /// 产品ID
    /// </summary>
    public List<string> ProductIDs;
}
