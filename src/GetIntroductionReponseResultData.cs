using System.Collections.Generic;

/// <summary>
/// 获取工具箱资料返回结果
/// </summary>
public class GetIntroductionReponseResultData
{
    /// <summary>
    /// 是否开启工具箱功能
    /// </summary>
    public bool IsEnableIntroduction { get; set; }


    /// <summary>
    /// （如果 IsEnableIntroduction 为true时有效）工具箱的标题（要求前端用该标题名替换UI上的“工具箱”名称）
    /// </summary>
    public string IntroductionTitle { get; set; }

    /// <summary>
    /// 本次获取的所有文件夹和下面文件
    /// </summary>
    public List<GetIntroductionFolders> Folders { get; set; }
}
