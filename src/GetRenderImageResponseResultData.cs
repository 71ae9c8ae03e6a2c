/*
 * Response for listing render images. Its Result gives a total RecordCount and one page of
 * RenderImageData entries. Each entry has full and small image URLs, a type, a creation date
 * string, image and client GUIDs, a client ID, a cloud render task ID, and a panorama parameter
 * string.
 */
using UnityEngine;
using System.Collections.Generic;

public class GetRenderImageResponseResultData : defaultData
{
    public GetRenderResponseData Result { get; set; }
}

public class GetRenderResponseData
{
    //当前用户渲染图总数
    public int RecordCount { get; set; }
    //渲染图列表
    public List<RenderImageData> Images { get; set; }
}

/// <summary>
/// CloudRenderID is a plain int here but a nullable int in BuildingImages.
/// </summary>
public class RenderImageData
{
    //图片Url
    public string ImageUrl { get; set; }

    //小图ｕｒｌ
    public string SmallImageUrl { get; set; }
    //图片类型0渲染图，１图片
    public int ImageType { get; set; }
    //创建日期
    public string CreateDate { get; set; }
    //图片guid
    public string ImageGUID { get; set; }
    //客户端对应场景GUID
    public string ClientGUID { get; set; }
    //渲染图片对应的ＩＤ
    public int ClientID { get; set; }
    //渲染图对应的渲染任务ＩＤ
    public int CloudRenderID { get; set; }
    //渲染图VR的参数
    public string Panourl { get; set; }
}
