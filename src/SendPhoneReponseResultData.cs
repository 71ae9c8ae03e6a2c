/// <summary>
///发送验证码返回数据
/// </summary>
public class SendPhoneReponseResultData : defaultData
{
    /// <summary>
    /// Holds the send-code result; null when the call failed.
    /// </summary>
    public SendPhoneCodeReponseData Result { get; set; }
}
