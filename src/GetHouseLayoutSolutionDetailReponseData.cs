/*
 * Full detail of one house layout solution. It holds the solution's IDs and GUIDs, type and style
 * codes, JSON and panorama URLs, permissions, favourite state, an address, and lists of rooms,
 * products and images. Products and images each carry a RoomGUID string, so grouping them under a
 * BuildingdRooms entry by GUID is left to the caller. Some nested classes use public fields
 * instead of properties.
 */
using UnityEngine;
using System.Collections.Generic;

public class GetHouseLayoutSolutionDetailReponseData 
{
    /// <summary>
    /// TimeRemaining is a bare int, and no unit is stated in this class.
    /// </summary>
    public int TimeRemaining
    {
        get;set;
    }

    public int ID { get; set; }
    /// <summary>
    /// CutomerID keeps this spelling, so any code reading or mapping the field must use it exactly.
    /// </summary>
    public int CutomerID { get; set; }//用户ID
    public string GUID { get; set; }//(方案ID)方案GUID
    public string Name { get; set; }//户型布局方案名称
    /// <summary>
    /// Layout type and decoration style each come as an int ID paired with a descriptive code
    /// string. Both halves are sent, and this class does not keep them in sync.
    /// </summary>
    public int SolutionLayoutType { get; set; }//套餐户型类型ID
    public string SolutionLayoutTypeCode { get; set; }//套餐户型类型描述
    public int DecorationStyle { get; set; }//套餐风格类型ID, ，
    public string DecorationStyleCode { get; set; }
    public int RoomStyleID { get; set; }
    public string SolutionUserGUID { get; set; }
    public string FocusRoomGuid { get; set; }
    public string DefaultLightID { get; set; }
    public string JsonUrl { get; set; }
    public int SolutionRangeType { get; set; }//范围类型0 普通 1 企业 2公共AI方案
    public string CADJsonUrl { get; set; }
    public bool IsVisibleToWeiXin { get; set; }
    public string KrPanoUrl { get; set; } 

    public List<BuildingdRooms> Rooms { get; set; }

    public List<BuildingProducts> Products { get; set; }

    public List<BuildingImages> Images { get; set; }

    public int Authority { get; set; }//权限控制

    //新增数据
    public string Description { get; set; }
    public string Introduction { get; set; }

    public bool IsCustomerFavourite { get; set; }
    public int FavouriteCount { get; set; }
    /// <summary>
    /// SummaryItem is typed as GetHouseLayoutMutiData, and SolutionArea holds the BuildingAddress
    /// below.
    /// </summary>
    public GetHouseLayoutMutiData SummaryItem { get; set; }
    public int ProviderType { get; set; }
    public int ProviderVersion { get; set; }
    public BuildingAddress SolutionArea { get; set; }
}

public class BuildingdRooms
{
    public string GUID { get; set; }
    public string Name { get; set; }
    public int RoomType { get; set; }
    public string RoomJson { get; set; }
    public string RomeTypeCode { get; set; }
    public List<BuildingProductGroups> ProductGroups { get; set; }
    /// <summary>
    /// This member is a public field, unlike the auto-properties around it. It holds the texture
    /// and color replacement results for the room.
    /// </summary>
    public List<BuildingTextureColorReplacementResults> TextureColorReplacementResults;
}

/// <summary>
/// A room's shortcut configuration, given as a JSON file key and an image file key next to the
/// group GUID. All three are public fields.
/// </summary>
public class BuildingProductGroups
{
    public string GUID;
    public string GroupJsonFileKey;//房间的快捷配置
    public string GruopImageFileKey;//对应快捷配置的图片
}
/// <summary>
/// TargetGUIDs is a single string rather than a list, so several targets must be encoded inside it.
/// ImageFileSizeByte is a long, so file sizes are not limited to the int range.
/// </summary>
public class BuildingTextureColorReplacementResults
{
    public int ID;
    public string GUID;
    public int TextureID;
    public string TargetGUIDs;
    public string ImageURL;
    public string ImageLocalPath;
    public long ImageFileSizeByte;
}
public class BuildingImages
{
    public string GUID { get; set; }
    public string RoomGUID { get; set; }
    public int Type { get; set; }
    public bool IsMainImage { get; set; }
    public string ImageURL { get; set; }
    public string SmallImageURL { get; set; }
    /// <summary>
    /// CloudRenderID is nullable, so an image with no render task can carry null here.
    /// </summary>
    public int? CloudRenderID { get; set; }
}

public class BuildingProducts
{
    public string GUID { get; set; }
    public string RoomGUID { get; set; }       //RoomGUID - 空间noom Obj的guid   官方： 50个ascii字符long RoomGUID  
    /// <summary>
    /// PriceID is nullable while ProductID is required, so a product can be placed without a
    /// specific price.
    /// </summary>
    public int? PriceID { get; set; }
    public int ProductID { get; set; }
    public int Count { get; set; }
    /// <summary>
    /// Product holds the full ServiceResponseProductData record next to the GUID and count.
    /// </summary>
    public ServiceResponseProductData Product { get; set; }
}

public class BuildingAddress
{
    public string SolutionGUID { get; set; }
    public string Province { get; set; }
    public string City { get; set; }
    public string County { get; set; }
    /// <summary>
    /// HouseType is nullable. The region and community fields are plain strings.
    /// </summary>
    public int? HouseType { get; set; }
    public string CommunityName { get; set; }
}
