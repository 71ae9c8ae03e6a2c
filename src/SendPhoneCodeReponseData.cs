/// <summary>
/// Result of sending a phone verification code.
/// </summary>
public class SendPhoneCodeReponseData
{
    /// <summary>
    /// 是否fake number(iphone)
    /// </summary>
    public bool IsFake { get; set; }


    /// <summary>
    /// 验证码
    /// </summary>
    public string VerificationCode { get; set; }
}
