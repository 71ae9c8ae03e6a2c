/*
 * Record for one stored screenshot or render image: download links, upload status, owning house
 * and room GUIDs, a bool main-photo flag, a type, and cloud-render ID, progress and image size.
 */
using System;

public class D3ProductScreenshotRelationshipDto
{
    public string gUID { get; set; }
    public string id { get; set; }
    public string downLoadUrl { get; set; }
    public string SmallImageUrl { get; set; }
    public string downLoadAllUrl { get; set; }
    public int statusUpload { get; set; }
    public string houseGUID { get; set; }
    public string RoomGUID { get; set; }
    public bool isMainPhoto { get; set; }
    public int Type { get; set; }
    public int CloudRenderID { get; set; }
    public int CloudRenderProgress { get; set; }
    public int CloudRenderImageSize { get; set; }
    public string CreatTime { get; set; }

}
