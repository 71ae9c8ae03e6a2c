/*
 * Standalone result with only status, error and trace fields; it has no defaultData base and no
 * Result.
 */
using UnityEngine;

public class GetRegisterCylelixGiftPackResultData {
    public bool IsOperationSuccess { get; set; }
    public string ErrorMessage { get; set; }
    public string ErrorCode { get; set; }
    public string Trace { get; set; }

}
