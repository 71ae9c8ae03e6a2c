using System.Collections.Generic;

/// <summary>
/// 本次获取的所有文件夹和下面文件
/// </summary>
public class GetIntroductionFolders
{
    /// <summary>
    /// 文件夹ID
    /// </summary>
    public int ID { get; set; }

    /// <summary>
    /// 文件夹名称
    /// </summary>
    public string Name { get; set; }


    /// <summary>
    /// （父文件夹ID，如果返回null则为顶级文件夹）父文件夹ID，当前文件的父文件夹ID
    /// </summary>
    public int? ParentFolderID { get; set; }


    /// <summary>
    /// 父文件夹名称（如果返回null则为顶级文件夹）
    /// </summary>
    public string ParentFolderName { get; set; }


    /// <summary>
    /// 文件夹排序号
    /// </summary>
    public int Sequence { get; set; }


    /// <summary>
    /// 是否是该接口为获取灯光图片而新增的文件夹
    /// </summary>
    public bool IsJustForImage { get; set; }


    /// <summary>
    /// 子文件夹
    /// </summary>
    public List<string> SubFolders { get; set; }


    /// <summary>
    /// 该文件夹下的文件
    /// </summary>
    public List<FoldersInFiles> Files { get; set; }
}
