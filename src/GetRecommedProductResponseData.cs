/*
 * Response shapes for recommended products. The defaultData wrapper's Result holds a total
 * RecordCount and one page of ServiceResponseProductData. Beside it sit a product record with
 * basic info, pricing, images, dimensions and lists of models, images and extra double values.
 * There are also records for a model's bundle files, its texture bundle files, and its shader
 * sub-groups, each pairing a URL with its byte size.
 */
using System.Collections.Generic;

public class GetRecommedProductResulstData : defaultData
{
    public GetRecommedProductReposneData Result { get; set; }
}

public class GetRecommedProductReposneData
{
    /// <summary>
    /// RecordCount counts all matches, while Products holds only the requested page. For example,
    /// RecordCount 120 with PageSize 50 gives 3 pages: 50, 50 and 20 items.
    /// </summary>
    public int RecordCount { get; set; }
    public List<ServiceResponseProductData> Products { get; set; }
}
/// <summary>
/// 只记录当前需要的参数  完整的参数可以参照swagger文件： unityapi-getrecommedproduct.json
/// </summary>
public class GetRecommedProducts
{
    #region 基础参数信息
    /// <summary>
    /// DraftID and ID are separate ints, and nothing here ties one to the other.
    /// </summary>
    public int DraftID { get; set; }
    public int ID { get; set; }
    public int RemoteERPStock { get; set; }

    public int CategoryID { get; set; }
    public int ProductCompanyID { get; set; }

    /// <summary>
    /// CanSell comes with its own tooltip string. CanShow further down follows the same
    /// flag-plus-tooltip pattern.
    /// </summary>
    public bool CanSell { get; set; }

    public string CanSellTootips { get; set; }

    public string Name { get; set; }
    public string BrandName { get; set; }//品牌
    public int BrandID { get; set; }//品牌id

    public string SeriesName { get; set; }
    public int SeriesID { get; set; }//系列id

    public string ImageURL { get; set; }//图片
    public string SmallImageURL { get; set; }//小图
    public string MiddleImageURL { get; set; }//中图

    public string Style { get; set; }//风格
    public string Meterial { get; set; }
    public bool IsMaterial { get; set; }//是否为材料
    /// <summary>
    /// DefaultFinallyPrice is an int, so it holds no fractional part. DefaultCrossedPrice below is
    /// a nullable double that can be absent.
    /// </summary>
    public int DefaultFinallyPrice { get; set; }//默认批发价
    public int DefaultPriceID { get; set; }

    /// <summary>
    /// 主分类 solrirelModelType字段
    /// </summary>
    public string SolrirelModelType { get; set; }

    /// <summary>
    /// 品画分类字段
    /// </summary>
    public int MyCategoryID { get; set; }

    /// <summary>
    /// 图文详情 获取的到  productHtml
    /// </summary>
    public string ProductHtml { get; set; }
    /// <summary>
    /// 按钮的顶部等腰三角形的标题
    /// </summary>
    public string ButtonImageUrl { get; set; }

    /// <summary>
    /// AreaSizeSquareMeters is nullable, so a product with no area value keeps null instead of 0.
    /// </summary>
    public int? AreaSizeSquareMeters { get; set; }//面积 正方形色块

    public bool CanUseIn3D { get; set; }//该产品是否能被应用于 3D场景


    /// <summary>
    /// PublishDate is a raw string rather than a parsed date.
    /// </summary>
    public string PublishDate { get; set; }       //产品发布时间

    public bool CanShow { get; set; }
    public string CanShowTootips { get; set; }

    public int ModelQCStatus { get; set; }

    public bool IsCustomerFavorite { get; set; }

    public double? DefaultCrossedPrice { get; set; }

    public string Title { get; set; }


    public int? ClientMenuID { get; set; }
    public string MeterialDescription { get; set; }
    public string DefaultSpecification { get; set; }
    public bool IsMiniVersion { get; set; }

    public string Unit { get; set; } // 单位面积时的单位（平方米/延米）或者 单位个时的单位（个/件）

    /// <summary>
    /// The model's length, width and height are ints, and no unit is given here.
    /// </summary>
    public int ModelLength { get; set; }
    public int ModelWidth { get; set; }
    public int ModelHeight { get; set; }
    #endregion




    /// <summary>
    /// Models holds the model records defined below. ProductImages holds the product photos, with
    /// isMainPhoto marking the main one.
    /// </summary>
    public List<GetRecommedProductModels> Models { get; set; }

    public List<GetRecommedProductImages> ProductImages { get; set; }
    
    /// <summary>
    /// ProductExtraFileds is a plain list of doubles, with no names attached to the values.
    /// </summary>
    public List<double> ProductExtraFileds { get; set; }


}

/// <summary>
/// models
/// </summary>
public class GetRecommedProductModels
{
    public int ID { get; set; }
    public int ModelID { get; set; }


    /// <summary>
    /// Width and Height sit beside the separate ProductLength, ProductWidth and ProductHeight. The
    /// U3D URL and its int byte size follow.
    /// </summary>
    public int Width { get; set; }

    public int Height { get; set; }


    /// <summary>
    /// 模型平面展开图Url
    /// </summary>
    public string PlanformUrl { get; set; }

    public int ProductLength { get; set; }

    public int ProductWidth { get; set; }

    public int ProductHeight { get; set; }

    /// <summary>
    /// 模型的Unity地址
    /// </summary>
    public string U3DFileUrl { get; set; }
    /// <summary>
    /// 模型的资源包文件大小对应
    /// </summary>
    public int U3DFileSizeByte { get; set; }
}
/// <summary>
/// models 的 textures 
/// </summary>
public class GetRecommedProductModelsTexures
{
    /// <summary>
    /// Each bundle URL below is paired with an int byte size. A single file larger than
    /// int.MaxValue (2,147,483,647 bytes) therefore cannot be represented. Wrapper is a plain
    /// string.
    /// </summary>
    public int ID { get; set; }
    public int ModelID { get; set; }


    public int Width { get; set; }

    public int Height { get; set; }
    /// <summary>
    /// 大图模型AB文件地址
    /// </summary>
    public string ImageU3DUrl { get; set; }
    /// <summary>
    /// 大图模型AB文件大小
    /// </summary>
    public int ImageU3DFileSizeByte { get; set; }
    /// <summary>
    /// 小图模型AB文件地址
    /// </summary>
    public string SmallImageU3DUrl { get; set; }
    /// <summary>
    /// 小图模型AB文件大小
    /// </summary>
    public int SmallImageU3DFileSizeByte { get; set; }

    /// <summary>
    /// 凹凸贴图模型AB文件地址
    /// </summary>
    public string NormalU3DUrl { get; set; }
    /// <summary>
    /// 凹凸贴图模型文件大小
    /// </summary>
    public int NormalU3DFileSizeByte { get; set; }

    /// <summary>
    /// 包围角大图模型AB文件地址
    /// </summary>
    public string AroundCornerU3DUrl { get; set; }
    /// <summary>
    /// 包围角大图模型AB文件大小
    /// </summary>
    public int AroundCornerU3DSizeByte { get; set; }

    /// <summary>
    /// 这里记录的是 texture的ABurl
    /// </summary>
    public string ImageUrl { get; set; }
    /// <summary>
    /// 这里记录的是 texture的AB文件mb文件大小
    /// </summary>
    public int ImageFileSizeByte { get; set; }

    /// <summary>
    /// 这里记录的是 small_texture的ABurl
    /// </summary>
    public string SmallImageUrl { get; set; }
    /// <summary>
    /// 这里记录的是 small_texture的AB文件mb文件大小
    /// </summary>
    public int SmallImageFileSizeByte { get; set; }

    /// <summary>
    /// 包围角
    /// </summary>
    public string Wrapper { get; set; }

}

/// <summary>
/// A model's special sub-group: a Code string plus a shader bundle URL and the size of that bundle.
/// </summary>
public class GetRecommedProductModelsSubGroups
{
    public int ID { get; set; }
    public int ModelID { get; set; }

    /// <summary>
    /// Code编号
    /// </summary>
    public string Code { get; set; }
    /// <summary>
    /// 特殊文件的AB地址
    /// </summary>
    public string ShaderUrl { get; set; }

    public int ShaderFileSizeByte { get; set; }
}

/// <summary>
/// One product photo with full and small URLs. isMainPhoto keeps its lower-case spelling.
/// </summary>
public class GetRecommedProductImages
{
    public int ID { get; set; }
    public int ProductDraftID { get; set; }
    public string ImageUrl { get; set; }
    public string SmallImageUrl { get; set; }

    public bool isMainPhoto { get; set; }

}
