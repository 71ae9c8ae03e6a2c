using System;

/// <summary>
/// 本次获取的所有文件夹和下面文件下面的文件
/// </summary>
public class FoldersInFiles
{
    /// <summary>
    /// 文件ID和原图ID
    /// </summary>
    public int ID { get; set; }


    /// <summary>
    /// 文件名（带拓展名，且为完整文件名）
    /// </summary>
    public string Name { get; set; }


    /// <summary>
    /// 文件类型，-1其他类型文件，0图片，1视频，2PPT，3PDF
    /// </summary>
    public int Type { get; set; }


    /// <summary>
    /// 文件类型描述（仅当Type为-1时需要UI增加该类文件类型的处理辨别）
    /// </summary>
    public string FileTypeDesc { get; set; }


    /// <summary>
    /// 文件所属的文件夹
    /// </summary>
    public int FolderID { get; set; }


    /// <summary>
    /// 是否是该接口为获取灯光图片而新增的文件
    /// </summary>
    public bool IsJustForImage { get; set; }


    /// <summary>
    /// 文件URL（文件下载地址，完整地址带http://）
    /// </summary>
    public string Url { get; set; }
}
