/// <summary>
/// 获取公司偏好设置请求数据
/// </summary>
public class GetCustomerPreferenceRequestData:defaultRequestData
{
    /// <summary>
    /// 客户ID
    /// </summary>
    public int CustomerID { get; set; }

}
