/// <summary>
/// 发送验证码请求数据
/// </summary>
public class SendPhoneRequestData
{
    /// <summary>
    /// 手机号码
    /// </summary>   
    public string PhoneNumber { get; set; }


    /// <summary>
    /// 1 筑巢，2 whatsLife
    /// </summary>
    public int AppID { get; set; }
}
