using System;

/// <summary>
/// Latest app version; compare InternalVersion, not the Version string.
/// </summary>
public class CheckVersionReposneResultInfoData
{
    /// <summary>
    /// App name and ID of the version found.
    /// </summary>
    public string AppName { get; set; }


    public string AppId { get; set; }


    /// <summary>
    /// （如果IsFocedUpgrade 为true时有效）app是否强制升级，即如果你app下载后，无法再点击app图标进入app首页（AppId对应的app),直到你升级到指定版本(AppInternalVersion)才可正常访问。
    /// </summary>
    public bool IsFocedUpgrade { get; set; }


    /// <summary>
    ///显示给业务员看的版本，eg:3.0.1.315.8
    /// </summary>
    public string Version { get; set; }
      

    /// <summary>
    /// 发行版更新简介（业务员看的版本更新简介，支持/n分行展现）
    /// </summary>
    public string Introduction { get; set; }


    /// <summary>
    /// app下载更新url（注：含http://...）
    /// </summary>
    public string DownloadUrl { get; set; }


    /// <summary>
    /// app内部版本号（注：数字递增）
    /// </summary>
    public int InternalVersion { get; set; }
}
