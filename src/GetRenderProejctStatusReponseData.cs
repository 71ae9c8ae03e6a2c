using System;

/// <summary>
/// Status of one render job; Status, Progress and URLs change as it runs.
/// </summary>
public class GetRenderProejctStatusReponseData
{
    /// <summary>
    /// ●● 渲染项目ID
    /// </summary>
    public int ID { get; set; }


    /// <summary>
    /// ●●状态 0:等待高清渲染,1:等待本地渲染,2:正在高清渲染,3:正在本地渲染,4:已完成,5:失败
    /// </summary>
    public int Status { get; set; }


    /// <summary>
    /// ●● 高清图完成时间
    /// </summary>
    public string RenderCompleted { get; set; }


    /// <summary>
    /// ●● 下载网址(MaxPhotoUrl)
    /// </summary>
    public string ExportImageUrl { get; set; }


    /// <summary>
    /// ●● 下载网址(小尺寸的图片给灯光事用的)
    /// </summary>
    public string ExportSmallImageUrl { get; set; }


    /// <summary>
    /// ●● 错误信息
    /// </summary>
    public string ErrorMessage { get; set; }


    /// <summary>
    /// ●● 进度(0%~100%)
    /// </summary>
    public int Progress { get; set; }


    /// <summary>
    /// ●● 数据库最大开始渲染时间
    /// </summary>
    public string MaxStartTime { get; set; }


    /// <summary>
    /// ●●0  图片  1  全景
    /// </summary>
    public int ExportImageType { get; set; }


    /// <summary>
    /// ●●全景URL
    /// </summary>
    public string PanoUrl { get; set; }


    /// <summary>
    /// ●●修改高清渲染图的图片链接：填入项目原ID，-1表示新渲染，0n71为结果图
    /// </summary>
    public int UpdateResolutionRenderID { get; set; }


    /// <summary>
    /// 3dmax本地存的缩略图路径，如果有传回去给UI显示，如果没有，需要UI自己读前端存的
    /// </summary>
    public string LoadingImageServerPath { get; set; }
}
