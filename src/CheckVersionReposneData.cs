/// <summary>
/// 检查升级返回数据
/// </summary>
public class CheckVersionReposneData : defaultData
{
    /// <summary>
    /// Version check result; null when the call failed.
    /// </summary>
    public CheckVersionReposneResultData Result { get; set; }
}
