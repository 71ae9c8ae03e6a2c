/*
 * Outcome of marking a product model as failing QC; it declares its status fields itself instead
 * of inheriting defaultData.
 */
using UnityEngine;

public class ProductModelQCTestFailedResponseData
{
    public bool IsOperationSuccess { get; set; }

    public string ErrorMessage { get; set; }

    public string ErrorCode { get; set; }

    public string Trace { get; set; }
    /// <summary>
    /// 1:成功, 0:失败
    /// </summary>
    public int Result { get; set; }
}
