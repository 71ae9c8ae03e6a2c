/// <summary>
/// LatestAppVersionInfo matters only when HasFound is true.
/// </summary>
public class CheckVersionReposneResultData
{
    /// <summary>
    /// 指示是否找到最新版本 
    /// </summary>
    public bool HasFound { get; set; }


    /// <summary>
    /// 获取应用程序的最新内容信息
    /// </summary>
    public CheckVersionReposneResultInfoData LatestAppVersionInfo { get; set; }
}
