/*
 * Input for PPT generation: a solution name, a flat list of images tagged with room GUIDs, and
 * per-room product lists; pptImage and pptProduct entries can be matched through their shared
 * RoomGuid.
 */
using System.Collections.Generic;

public class ExportPPTData
{
    public string SolutionName { get; set; }

    public List<pptImage> ImageUrls { get; set; }

    public List<pptProduct> dicProducts { get; set; }

}

/// <summary>
/// ppt生成，输出物的图片
/// </summary>
public class pptImage
{
    public string ImageUrl { get; set; }


    public string RoomGuid { get; set; }
}

/// <summary>
/// ppt生成，输出物产品 --每种房间分开
/// </summary>
public class pptProduct
{
    public string RoomName { get; set; }

    public string RoomGuid { get; set; }

    public List<TempNode> products { get; set; }
}
