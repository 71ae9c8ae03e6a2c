using UnityEngine;

/// <summary>
/// 客户行为返回
/// </summary>
public class ExecutionLogStartResponseResultData : defaultData
{
    /// <summary>
    /// 客户行为记录主键ID
    /// </summary>
    public int Result { get; set; }

}

/// <summary>
/// Ends the log record started by ExecutionLogStartRequestData.
/// </summary>
public class ExecutionLogEndRequestData
{
    /// <summary>
    /// 客户行为记录主键ID
    /// </summary>
    public int executionLogID { get; set; }
}
