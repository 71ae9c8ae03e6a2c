using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// One product as returned by search or details; several fields below are client-side state, not
/// server data.
/// </summary>
public class ServiceResponseProductData
{
    /// <summary>
    /// 产品编号
    /// </summary>
    public int ID { get; set; }
    /// <summary>
    /// 产品分类C值
    /// </summary>
    public int CategoryID { get; set; }
    /// <summary>
    /// 企业编号
    /// </summary>
    public int CustomerID { get; set; }
    /// <summary>
    /// 厂商编号
    /// </summary>
    public int ProductCompanyID { get; set; }
    /// <summary>
    /// 默认的最终价
    /// </summary>
    public double DefaultFinallyPrice { get; set; }
    /// <summary>
    /// 默认的最终价格编号
    /// </summary>
    public int DefaultPriceID { get; set; }
    /// <summary>
    /// 是否材质
    /// </summary>
    public bool IsMaterial { get; set; }
    /// <summary>
    /// 是否可以售卖
    /// </summary>
    public bool CanSell { get; set; }
    /// <summary>
    /// 产品长度
    /// </summary>
    public int Length { get; set; }
    /// <summary>
    /// 产品宽度
    /// </summary>
    public int Width { get; set; }
    /// <summary>
    /// 产品高度
    /// </summary>
    public int Height { get; set; }
    /// <summary>
    /// 是否客户收藏（远征用于标记当前家居是否已下载）
    /// </summary>
    public bool IsCustomerFavorite { get; set; }
    /// <summary>
    /// 非服务器返回的数据，远征H5端用于列表显示当前产品是否已下载完成
    /// </summary>
    public bool isfinished { get; set; }
    /// <summary>
    /// 非服务器返回的数据，远征H5端用于列表显示当前产品是否已被勾选
    /// </summary>
    public bool ischeck { get; set; } = false;
    /// <summary>
    /// 非服务器返回的数据，远征H5端
    /// </summary>
    public int downloadStatus { get; set; }
    /// <summary>
    /// 非服务器返回的数据，远征H5端
    /// </summary>
    public int count { get; set; }
    /// <summary>
    /// 非服务器返回的数据，远征H5端
    /// </summary>
    public double allPrice { get; set; }




    /// <summary>
    /// 产品过滤器ID
    /// </summary>
    public int ProductFilterID { get; set; }
    /// <summary>
    ///  默认的划线价
    /// </summary>
    public double DefaultCrossedPrice { get; set; }
    /// <summary>
    /// 远征智能的菜单类型，智能搭配不用客户端参与 CollectClient = 1,CollectServer = 2,HouseLayoutSingleProduct = 11,,DingZhiSingleProduct= 12,
    /// </summary>
    public int MyCategoryID { get; set; }
    /// <summary>
    /// 名称
    /// </summary>
    public string Name { get; set; }
    /// <summary>
    /// 图片网址(大图)
    /// </summary>
    public string ImageURL { get; set; }
    /// <summary>
    /// 产品中图网址
    /// </summary>
    public string MiddleImageURL { get; set; }
    /// <summary>
    /// 产品小图网址
    /// </summary>
    public string SmallImageURL { get; set; }
    /// <summary>
    /// 发布的时间
    /// </summary>
    public string PublishDate { get; set; }
    /// <summary>
    /// 品牌名称
    /// </summary>
    public string BrandName { get; set; }
    /// <summary>
    /// Product HTML content; htmlFilename and HtmlFinishedCach track its local cached copy.
    /// </summary>
    public string ProductHtml { get; set; }
    /// <summary>
    /// 格式类型
    /// </summary>
    public string priceDesction { get; set; }
    /// <summary>
    /// Name kept as it stands so it still matches the response field.
    /// </summary>
    public string fanganGUID { get; set; }
    /// <summary>
    /// Pinhua产品类型 MODEL=模型, ARTICLE=图文 neice FILE huanfen
    /// </summary>
    public string SolrirelModelType { get; set; }
    /// <summary>
    /// 材质特性
    /// </summary>
    public string Meterial { get; set; }
    /// <summary>
    /// 风格描述
    /// </summary>
    public string Style { get; set; }
    /// <summary>
    /// 名称
    /// </summary>
    public string Title { get; set; }
    /// <summary>
    /// 按钮图URL
    /// </summary>
    public string ButtonImageUrl { get; set; }
    /// <summary>
    /// 单位 
    /// </summary>
    public string Unit { get; set; }
    /// <summary>
    /// 类型
    /// </summary>
    public string extraIDs { get; set; }
    /// <summary>
    /// 长宽高之类的
    /// </summary>
    public string productSizeInfo { get; set; }
    /// <summary>
    /// 默认产品型号
    /// </summary>
    public string DefaultProductCode { get; set; }
    public string htmlFilename { get; set; }
    /// <summary>
    /// Client-side flag for the cached HTML file.
    /// </summary>
    public bool HtmlFinishedCach { get; set; }
    /// <summary>
    /// 材质描述
    /// </summary>
    public string MeterialDescription { get; set; }
    /// <summary>
    /// //规格
    /// </summary>
    public string DefaultSpecification { get; set; }
    /// <summary>
    /// 当前产品是否支持显示vip标识
    /// </summary>
    public int isShowVipFag { get; set; }
    /// <summary>
    /// 家居面积
    /// </summary>
    public double? AreaSizeSquareMeters { get; set; }
    /// <summary>
    /// 该家具是否可以在3D中摆放
    /// </summary>
    public bool CanUseIn3D { get; set; }
    /// <summary>
    /// 是否可售卖
    /// </summary>
    public string CanSellTootips { get; set; }
    /// <summary>
    /// 当前产品所属品牌ID
    /// </summary>
    public int BrandID { get; set; }
    /// <summary>
    /// 系列ID
    /// </summary>
    public int SeriesID { get; set; }
    /// <summary>
    /// 颜色ID
    /// </summary>
    public int ColorID { get; set; }
    /// <summary>
    /// 系列名称
    /// </summary>
    public string SeriesName { get; set; }
    /// <summary>
    /// 产品的菜单类型
    /// </summary>
    public int productMenuID { get; set; }
    /// <summary>
    /// RoomTypeGUID
    /// </summary>
    public string RoomGUID { get; set; }
    /// <summary>
    /// RoomTypeName
    /// </summary>
    public string RoomName { get; set; }
    /// <summary>
    /// 产品是否多材质
    /// </summary>
    public int IsMoreMaterial { get; set; }
    /// <summary>
    /// 产品类目C值的名称
    /// </summary>
    public string CategoryCName { get; set; }
    /// <summary>
    /// 是否必须过滤显示于产品列表(比如购物车里面的产品，即便被勾选成不显示或是批次限制，依然必须显示)
    /// </summary>
    public bool CanShow { get; set; }
    /// <summary>
    /// 产品质检状态['QC_STATUS0':Draft, 'QC_STATUS1':Pending, 'QC_STATUS2':Failed, 'QC_STATUS3':Incomplete, 'QC_STATUS4':Perfect]
    /// </summary>
    public int ModelQCStatus { get; set; }
    /// <summary>
    /// 数据是否是切图精简后的产品
    /// </summary>
    public bool IsMiniVersion { get; set; }
    /// <summary>
    /// 是否支持光线穿外界
    /// </summary>
    public bool RenderCanPassLight { get; set; }
    /// <summary>
    /// 模型外包围盒长度
    /// </summary>
    public int ModelLength { get; set; }
    /// <summary>
    /// 模型外包围盒宽度
    /// </summary>
    public int ModelWidth { get; set; }
    /// <summary>
    /// 模型外包围盒高度
    /// </summary>
    public int ModelHeight { get; set; }


    /// <summary>
    /// 模型列表
    /// </summary>
    public List<ServiceResponseProductModelData> Models;
    /// <summary>
    /// 价格列表
    /// </summary>
    public List<ServiceResponseProductPriceData> Prices;
    /// <summary>
    /// 价格详情列表
    /// </summary>
    public List<ServiceResponseProductPriceDetailData> PriceDetails;
    /// <summary>
    /// 产品价格方案列表
    /// </summary>
    public List<ServiceResponseProductPriceOptionData> PriceOptions;
    /// <summary>
    /// 产品价格方案详情列表
    /// </summary>
    public List<ServiceResponseProductPriceOptionDetailData> PriceOptionDetails;
    /// <summary>
    /// Product gallery images; the entry with IDisMainPhoto set is the cover.
    /// </summary>
    public List<ServiceResponseProductImageData> ProductImages;
}


/// <summary>
/// One model of a product, with both its package size and its product size.
/// </summary>
public class ServiceResponseProductModelData
{
    /// <summary>
    /// 产品型号唯一标识
    /// </summary>
    public int ID { get; set; }
    /// <summary>
    /// 包装尺寸：长度
    /// </summary>
    public int Length { get; set; }
    /// <summary>
    /// 包装尺寸：宽度
    /// </summary>
    public int Width { get; set; }
    /// <summary>
    /// 包装尺寸：高度
    /// </summary>
    public int Height { get; set; }
    /// <summary>
    /// 产品尺寸：长度
    /// </summary>
    public int ProductLength { get; set; }
    /// <summary>
    /// 产品尺寸：宽度
    /// </summary>
    public int ProductWidth { get; set; }
    /// <summary>
    /// 产品尺寸：高度
    /// </summary>
    public int ProductHeight { get; set; }
    /// <summary>
    /// 模型文件大小
    /// </summary>
    public int U3DFileSizeByte { get; set; }
    /// <summary>
    /// 模型文件路径
    /// </summary>
    public string U3DFileUrl { get; set; }
    /// <summary>
    /// 可在toaa配置平面图贴图
    /// </summary>
    public string PlanformUrl { get; set; }

    /// <summary>
    /// Materials point at Textures through ModelTextureID.
    /// </summary>
    public List<ServiceResponseProductModelMaterialData> Materials;
    public List<ServiceResponseProductModelTextureData> Textures;
    public List<ServiceResponseProductModelSubGroupData> SubGroups;
}

/// <summary>
/// One colour scheme; ModelTextureID is null when no texture is used.
/// </summary>
public class ServiceResponseProductModelMaterialData
{
    /// <summary>
    /// 配色ID
    /// </summary>
    public int ID { get; set; }
    public string Name { get; set; }
    /// <summary>
    /// 贴图ID
    /// </summary>
    public int? ModelTextureID { get; set; }
    /// <summary>
    /// 色值ui32
    /// </summary>
    public string RGBAColor { get; set; }
    /// <summary>
    /// （色调,饱和度,明亮度）
    /// </summary>
    public string HSVString { get; set; }
    /// <summary>
    /// UV偏移（x,y,scaleX,scaleY）
    /// </summary>
    public string TextureUVString { get; set; }
}
/// <summary>
/// One texture belonging to a model; the U3D URLs are the paths the native reader loads, and
/// ImageUrl is the C# download path.
/// </summary>
public class ServiceResponseProductModelTextureData
{
    /// <summary>
    /// 贴图ID
    /// </summary>
    public int ID { get; set; }
    /// <summary>
    /// 归属的模型ID
    /// </summary>
    public int ModelID { get; set; }
    /// <summary>
    /// 归属的产品ID
    /// </summary>
    public int ProductID { get; set; }
    /// <summary>
    /// 图片宽度
    /// </summary>
    public int Width { get; set; }
    /// <summary>
    /// 图片高度
    /// </summary>
    public int Height { get; set; }
    /// <summary>
    /// c++读图路径
    /// </summary>
    public string ImageU3DUrl { get; set; }
    public int ImageU3DFileSizeByte { get; set; }
    /// <summary>
    /// c++读图路径
    /// </summary>
    public string AroundCornerU3DUrl { get; set; }
    public string SmallImageU3DUrl { get; set; }
    public int SmallImageU3DFileSizeByte { get; set; }
    /// <summary>
    /// 顶点视角法线贴图当存在该贴图视为支持顶点法线
    /// </summary>
    public string NormalU3DUrl { get; set; }
    public int NormalU3DFileSizeByte { get; set; }
    public int AroundCornerU3DSizeByte { get; set; }
    /// <summary>
    /// C#下载路径
    /// </summary>
    public string ImageUrl { get; set; }
    public int ImageFileSizeByte { get; set; }
    public string SmallImageUrl { get; set; }
    public int SmallImageFileSizeByte { get; set; }
    /// <summary>
    /// 迷你版本支持的贴图
    /// </summary>
    public ServiceResponseWrapperData Wrapper { get; set; }
}
/// <summary>
/// Public fields rather than properties.
/// </summary>
public class ServiceResponseWrapperData
{
    /// <summary>
    /// 贴图ID
    /// </summary>
    public int ID;
    public int TextureID;
    /// <summary>
    /// 图片宽度
    /// </summary>
    public int Width;
    /// <summary>
    /// 图片高度
    /// </summary>
    public int Height;
    /// <summary>
    /// C#下载路径
    /// </summary>
    public string ImageUrl;
    public int ImageFileSizeByte;
    public string SmallImageUrl;
    public int SmallImageFileSizeByte;

}
/// <summary>
/// One model subgroup, matched by Code, with an optional shader download.
/// </summary>
public class ServiceResponseProductModelSubGroupData
{
    /// <summary>
    /// 模型分组ID
    /// </summary>
    public int ID { get; set; }
    /// <summary>
    /// 归属的产品ID
    /// </summary>
    public int ModelID { get; set; }
    /// <summary>
    /// 分组编码
    /// </summary>
    public string Code { get; set; }
    public string ShaderUrl { get; set; }
    public int ShaderFileSizeByte { get; set; }
}
/// <summary>
/// One price row; FinallyPrice is the selling price and CrossedPrice the original, crossed-out
/// price.
/// </summary>
public class ServiceResponseProductPriceData
{
    public int ID { get; set; }
    public int ProductID { get; set; }
    /// <summary>
    /// 售价
    /// </summary>
    public double FinallyPrice { get; set; }
    /// <summary>
    /// 原价
    /// </summary>
    public double CrossedPrice { get; set; }
    /// <summary>
    /// 库存
    /// </summary>
    public int StockCount { get; set; }
    /// <summary>
    /// 产品型号
    /// </summary>
    public string ProductCode { get; set; }
    /// <summary>
    /// 描述
    /// </summary>
    public string Description { get; set; }
    /// <summary>
    /// 体积 立方米
    /// </summary>
    public double? VolumeCubicMeter { get; set; }
    /// <summary>
    /// 重量 千克
    /// </summary>
    public double? WeightKG { get; set; }
    /// <summary>
    /// 规格
    /// </summary>
    public int? PackageCount { get; set; }
    /// <summary>
    /// 材质描述
    /// </summary>
    public string MaterialDescription { get; set; }//保护, 新世界,皮革.等价格规则来源于PRICE_OPTION_DETAIL表

}
/// <summary>
/// Links a price to one option detail through PriceOptionID and PriceOptionDetailID.
/// </summary>
public class ServiceResponseProductPriceDetailData
{
    public int ID { get; set; }
    public int PriceID { get; set; }
    public int PriceOptionID { get; set; }
    public int PriceOptionDetailID { get; set; }
    public string PriceOptoinDetailTitle { get; set; }

}
/// <summary>
/// One selectable value inside a price option; TextureID and ChildProductID are null when it swaps
/// nothing.
/// </summary>
public class ServiceResponseProductPriceOptionDetailData
{
    /// <summary>
    /// 唯一标识ID
    /// </summary>
    public int ID { get; set; }
    /// <summary>
    /// 方案ID
    /// </summary>
    public int PriceOptionID { get; set; }
    /// <summary>
    /// 产品编号
    /// </summary>
    public int ProductID { get; set; }
    /// <summary>
    /// 显示类型
    /// </summary>
    public int DisplayType { get; set; }
    /// <summary>
    /// 动态渲染数据类型（1=毛巾架）
    /// </summary>
    public ProductPriceOptionDetailDtoBindType BindType { get; set; }
    /// <summary>
    /// 改材质ID
    /// </summary>
    public int? TextureID { get; set; }
    /// <summary>
    /// 材质名称选项值
    /// </summary>
    public string Title { get; set; }
    /// <summary>
    /// 材质选项的图片URL
    /// </summary>
    public string TitleImageURL { get; set; }
    /// <summary>
    /// 关联子产品ID
    /// </summary>
    public int? ChildProductID { get; set; }//保护, 新世界,皮革.等价格规则来源于PRICE_OPTION_DETAIL表

}
/// <summary>
/// One group of price options; DisplayType picks how it is shown, using the values 1 to 6.
/// </summary>
public class ServiceResponseProductPriceOptionData
{
    /// <summary>
    /// 方案ID
    /// </summary>
    public int ID { get; set; }
    /// <summary>
    /// 产品编号
    /// </summary>
    public int ProductID { get; set; }
    /// <summary>
    /// 显示类型1=select(下拉),2=input(输入),3=image(图片),4=icon(小图标),5=medium(中等尺寸图片),6=noTip(不显示可选参数提示)
    /// </summary>
    public int DisplayType { get; set; }
    /// <summary>
    /// 方案组名称
    /// </summary>
    public string Title { get; set; }

}
/// <summary>
/// The field names carry an ID prefix; keep them as they are so they still match the response.
/// </summary>
public class ServiceResponseProductImageData
{
    /// <summary>
    /// 产品图片唯一ID
    /// </summary>
    public int IDID { get; set; }
    /// <summary>
    /// 对应产品ID
    /// </summary>
    public int IDProductDraftID { get; set; }
    /// <summary>
    /// 原图地址
    /// </summary>
    public string ImageUrl { get; set; }
    /// <summary>
    /// 缩略图地址
    /// </summary>
    public string SmallImageUrl { get; set; }
    /// <summary>
    /// 是否封面
    /// </summary>
    public bool IDisMainPhoto { get; set; }
}
