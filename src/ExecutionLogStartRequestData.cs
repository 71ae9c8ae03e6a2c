using UnityEngine;

/// <summary>
/// 客户行为记录请求
/// </summary>
public class ExecutionLogStartRequestData
{
    /// <summary>
    /// API名称：GetProducts_v2
    /// </summary>
    public string APIName { get; set; }
}
