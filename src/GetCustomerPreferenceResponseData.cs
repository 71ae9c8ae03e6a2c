/// <summary>
/// 获取公司偏好设置返回数据
/// </summary>
public class GetCustomerPreferenceResponseData : defaultData
{
    /// <summary>
    /// Preferences arrive here as booleans, while UpdateCustomerPreferenceRequestData sends them as
    /// 0/1 ints.
    /// </summary>
    public GetCustomerPreferenceResponseRessultData Result { get; set; }
}
