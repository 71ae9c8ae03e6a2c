/*
 * Declares plain data holders for openings placed in walls, edit-menu commands and their
 * parameters, screenshots and render images, print and purchase data, product prices and texture
 * groups. The classes carry properties and public fields, and Newtonsoft.Json includes both when
 * serializing by default. List members declared as fields start empty, while Textures.productIDs
 * is a property left null. ChangeType is the only class here with a method, a shallow Clone.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;
using System;
using System.Collections.Generic;
using GaiaDrawingEnginee.Attachment;

/// <summary>
/// Has separate slots for a window, a door and a hole, plus a DoubleFaceAttachment and a left
/// offset. Nothing in the class limits how many slots are filled.
/// </summary>
public class MyDoorWinInWall
{
    public RoomWallWindowDto _myWin { get; set; }

    public RoomWallDoorDto _myDoor { get; set; }

    public RoomWallHoleDto _myHole { get; set; }

    public DoubleFaceAttachment doubleFaceAttachment { get; set; }
    //这个点100%是左边的点
    public double marginLeft { get; set; }
}

public class MyDoorWinInWallPoints
{
    /// <summary>
    /// Starts empty, so points can be appended without a null check.
    /// </summary>
    public List<MyDoorWinInWallPointAndRelation> pointsAndRelation = new List<MyDoorWinInWallPointAndRelation>();
}

public class MyDoorWinInWallPointAndRelation
{
    public Vector3 point { get; set; }
    public bool nexePointRelation { get; set; }
    public bool isBegin { get; set; }
}

/// <summary>
/// Pairs an opening's bottom point and source data with float offsets, height, a GUID and an
/// isBegin flag.
/// </summary>
public class MyDoorWinInWallSortData
{
    public Vector3 bottomPoint { get; set; }
    public MyDoorWinInWall doorWinData { get; set; } 
    public bool isBegin { get; set; }
    public float mLeft { get; set; }
    public string guid { get; set; }
    public float marginFloor { get; set; }
    public float height { get; set; }
    public float marginTop { get; set; }
}


public class ChangeType
{
    public string methodType { get; set; }
    public ShowMenuControllerPointDto MenuLocation { get; set; }

    /// <summary>
    /// paramsAry starts as a new Params, so a newly built ChangeType never has a null paramsAry.
    /// </summary>
    public Params paramsAry = new Params();

    public ChangeType Clone()
    {
        // MemberwiseClone is shallow, so the clone shares the same paramsAry and MenuLocation
        // objects as the original. Editing clone.paramsAry therefore also changes what the
        // original sees.
        return (ChangeType)this.MemberwiseClone();
    }

}

#region 截图数据结构
/// <summary>
/// 添加截图相关服务器数据
/// </summary>
public class AddScreenshotRelationship
{
    public string gUID { get; set; }
    public string RoomGUID { get; set; }
    public string downLoadUrl { get; set; }

    public string SmallImageUrl { get; set; }
    public int Type { get; set; }

    public int CloudRenderID { get; set; }

    public int CloudRenderProgress { get; set; }

    public int CloudRenderImageSize { get; set; }
}

public class PanoRoomType
{
    /// <summary>
    /// Links a room GUID to a numeric room type.
    /// </summary>
    public string RoomGUID { get; set; }
    public int RoomTypeId { get; set; }
}


/// <summary>
/// A flat bag of command parameters. Members that are never set default to 0 for numbers, false for
/// bools and null for strings.
/// </summary>
public class Params
{
    public string productID { get; set; }
    public string MirrorValue { get; set; }
    public double angle { get; set; }
    public double RoomHeight { get; set; }

    public double length { get; set; }
    public double width { get; set; }
    public double height { get; set; }
    public double margin { get; set; }
    public double Thickness { get; set; }
    public string changeType { get; set; }

    public int isBeFullOf { get; set; }

    public double LightValue { get; set; }
    public double rangeValue { get; set; }
    public double intensityValue { get; set; }
    public int MakeupID { get; set; }

    public int ModelID { get; set; }

    public int isPingPu { get; set; }

    public int isZhengPu { get; set; }

    public int isJuZhong { get; set; }
    public int roomStyleID { get; set; }
    public int romeTypeCode { get; set; }

    public string RoomName { get; set; }


    /// <summary>
    /// 修改全屋成品家具价格
    /// </summary>
    public int Customindex { get; set; }//0：全屋板花  1：选中成品

    public int PriceID { get; set; }
    /// <summary>
    /// 是否修改所有房间   1，所有房间  0，当前房间
    /// </summary>
    public int isUseAllRoom { get; set; }
    public bool CanChange { get; set; }
    public string color { get; set; }
    public bool isCanEdit { get; set; }
    public string SolutionGUID { get; set; }

    public string RoomGUID { get; set; }

    public string TargetGUID { get; set; }

    public int canDelete { get; set; }

    //用户公司范围
    public string UserCompanyRange { get; set; }

    public string GuiZaoNiTuAnImageURL { get; set; }

    public bool isMiniVersion { get; set; }
    //是否显示踢脚线同色选项
    public bool ShowMatSameAs { get; set; }
    //是否显示产品替换
    public bool ShowReplaceBtn { get; set; }
    //属性修改时旧的值，用作撤销回复还原,默认为0
    public double UndoRedoValue { get; set; }
    //bug 8807 窗下柜搭配台面，台面尺寸与窗下柜尺寸同步变化
    public int ChildProductID { get; set; }

    public string roomProductGUID { get; set; }

}

#endregion
#region SaveSuitImage 套餐图片
/// <summary>
/// Mixes public fields (furLocation, marginFloor) with an auto-property (GUID); Newtonsoft.Json
/// handles both by default.
/// </summary>
public class FurnitureData
{
    public Vector2 furLocation;
    public float marginFloor;
    public string GUID { get; set; }
}
#endregion
#region 房屋渲染图
public class RoomImageLibrary
{
    public string MainImageFullName { get; set; }
    public string ListType { get; set; }
    /// <summary>
    /// RoomImages is a field that starts empty, while the string properties beside it start null.
    /// </summary>
    public List<RoomImage> RoomImages = new List<RoomImage>();
    public string houseGUID { get; set; }

    public string houseName { get; set; }
} 
#endregion
#region 家的打印数据
public class PrintData
{
    public string HouseGUID { get; set; }
    public string SelectedRoom { get; set; }
    public string HouseIntroduction { get; set; }
    public string HouseName { get; set; }

    public List<RoomImage> RoomImages = new List<RoomImage>();

    /// <summary>
    /// RoomImages and RoomList both start empty.
    /// </summary>
    public List<RoomData> RoomList = new List<RoomData>();
} 
#endregion

#region  获取已选的房间

public class RoomData
{
    public string Name { get; set; }
    public string GUID { get; set; }

    /// <summary>
    /// ProductsList starts empty.
    /// </summary>
    public List<ProductDtos> ProductsList = new List<ProductDtos>();

} 
#endregion

#region
/// <summary>
/// Sorts purchasable products into three separate lists: online, line and company.
/// </summary>
public class BuyProductsData
{
    public List<BuyProduct> onlineList = new List<BuyProduct>();
    public List<BuyProduct> lineList = new List<BuyProduct>();
    public List<BuyProduct> CompanyList = new List<BuyProduct>();
} 
#endregion


#region
public class BuyProduct
{
    public string productID { get; set; }
    public string imageurl { get; set; }
    public string title { get; set; }
    public string priceID { get; set; }
    public int count { get; set; }
    public double price { get; set; }
    /// <summary>
    /// priceOption holds strings, and priceID is a string in this class but an int in
    /// ProductPriceOptionDetails.
    /// </summary>
    public List<string> priceOption = new List<string>();
    public List<ProductJingXiaoShang> storeAddress = new List<ProductJingXiaoShang>();

}
#region
public class ProductPriceOptionDetails
{
    public int ID { get; set; }

    public string GUID { get; set; }

    /// <summary>
    /// 型材库表主键
    /// </summary>
    public string PriceOptionID { get; set; }

    /// <summary>
    /// 价格细节标题
    /// </summary>
    public string Title { get; set; }

    /// <summary>
    /// 高清加载
    /// </summary>
    public string TitleImageURL { get; set; }
    public string ImageU3DUrl { get; set; }


    public double Width { get; set; }
    public double Height { get; set; }

    public string CloudRenderName { get; set; }

    /// <summary>
    /// 草图ID
    /// </summary>
    public string ProductDraftID { get; set; }

    public double BintType { get; set; }

    /// <summary>
    /// 产品ID
    /// </summary>
    public int productID { get; set; }

    /// <summary>
    ///材质ID
    /// </summary>
    public int textureID { get; set; }
    /// <summary>
    ///价格ID
    /// </summary>
    public int priceID { get; set; }
}
#endregion
#region
public class ProductPriceDto
{
    public int productID { get; set; }
    /// <summary>
    /// 价格ID
    /// </summary>
    public int ID { get; set; }

    /// <summary>
    /// 总价格 由细节累加得出
    /// </summary>
    public double FinallyPrice { get; set; }

    /// <summary>
    /// 选项细节组合长度
    /// </summary>
    public string detailsTitleStr { get; set; }

    public List<ProductPriceDetailDto> details = new List<ProductPriceDetailDto>();
}
#endregion

#region

public class ProductPriceDetailDto
{
    /// <summary>
    /// 细节ID
    /// </summary>
    public int ID { get; set; }
    /// <summary>
    /// 细节显示名称
    /// </summary>
    public string title { get; set; }

    /// <summary>
    /// 0为默认可用自身方法，1为不可被方法，线材用由外部代码绑定来用该方法
    /// </summary>
    public int BindType { get; set; }
}
#endregion
#endregion


/// <summary>
/// Shares the names RoomGUID, SmallImageUrl, Type and the three CloudRender properties with
/// AddScreenshotRelationship.
/// </summary>
public class RoomImage
{
    public string imagepath { get; set; }//imagepath
    public string SmallImageUrl { get; set; }// sid
    public string RoomGUID { get; set; }//Guid
    public string imageID { get; set; }
    public int Type { get; set; }//类型 
    public string HouseGUID { get; set; }
    public string CreatTime { get; set; }//时间 
    public int RoomTypeId { get; set; }//类型 
    public string roomTypeName { get; set; }

    public int CloudRenderID { get; set; }

    public int CloudRenderProgress { get; set; }

    public int CloudRenderImageSize { get; set; }
}

/// <summary>
/// 物料用品
/// </summary>
public class Wucai
{
    /// <summary>
    /// 图片链接
    /// </summary>
    public string imagepath { get; set; }
    /// <summary>
    /// 产品ID
    /// </summary>
    public int productID { get; set; }

    public double price { get; set; }
    public double area { get; set; }

    public double amount { get; set; }

    /// <summary>
    /// 墙漆rfb颜色
    /// </summary>
    public string wallpaintRGB { get; set; }

    /// <summary>
    /// An auto-property like the others, only written across several lines.
    /// </summary>
    public bool IfShowPrice
    {
        get;
        set;
    }
    public string name { get; set; }
}
public class RenderingAllArticle
{
    public List<string> AllFurnitureGUIDList = new List<string>();
}

/// <summary>
/// 材质编辑单项结构
/// </summary>
public class Textures
{
    public string title { get; set; }
    /// <summary>
    /// Unlike the other list members in this file, productIDs has no initializer and stays null
    /// until assigned.
    /// </summary>
    public List<string> productIDs { get; set; }

    /// <summary>
    /// 产品数量，头部数据外，材质数量
    /// </summary>
    public int productCount { get; set; }

    /// <summary>
    /// 标题数量,要表示有几个板花组
    /// </summary>
    public int titleCount { get; set; }
}

/// <summary>
/// textures starts empty.
/// </summary>
public class ProductTitleData
{
    /// <summary>
    /// 有现货的列表
    /// </summary>
    public List<Textures> textures = new List<Textures>();

}
