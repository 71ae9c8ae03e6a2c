using UnityEngine;

/// <summary>
/// 删除客户返回
/// </summary>
public class DeleteCustomerResponseData : defaultData {

}
