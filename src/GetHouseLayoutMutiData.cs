using UnityEngine;

/// <summary>
/// 获取方案中的详细数据
/// </summary>
public class GetHouseLayoutMutiData {
    /// <summary>
    /// Minutes still needed for generation.
    /// </summary>
    public int TimeRemaining { get; set; } // 剩余生成分钟数
    public int SolutionID { get; set; } // 方案编号 Solution 表的自增ID，方案唯一值
    public string SolutionGUID { get; set; } // NO USE 方案唯一值
    public int SolutionCustomerID { get; set; } // 当前方案所属用户编号
    public int CompanyID { get; set; } // 当前方案所属用户对应客户编号
    public string CompanyName { get; set; } // 公司名称
    public string SolutionName { get; set; } // 方案名称
    public string CreatedOn { get; set; } // 方案创建时间
    public string UpdatedOn { get; set; } // 方案更新时间
    public string CreatedTime { get; set; } // 方案创建时间
    public string MainImageFullName { get; set; } // 方案主URL
    public string SmallImageFullName { get; set; } // 方案缩略图URL
    public string DefaultLightID { get; set; } // 默认灯光编号 值取 lightref
    public string CreatedBy { get; set; } // 方案创作者Login表的PhoneNumber
    public int UserID { get; set; } // 方案创作者登录号
    public int SolutionLayoutType { get; set; } //  户型类型配置
    public string SolutionLayoutTypeName { get; set; } // 方案户型类型传图或POLO户型
    public int DecorationStyle { get; set; } // 装饰风格类型配置
    public string HouseLayoutDecorationStyleName { get; set; } // 方案装饰风格
    public double? Amount { get; set; } //  价格字段 总价
    /// <summary>
    /// In cents; divide by 100 to get yuan, so 12345 means 123.45.
    /// </summary>
    public double? FurnitureAmount { get; set; } // 方案家具总价 单位分
    public double? CorssedFurnitureAmount { get; set; } // 方案家具划线总价
    public double? CrossedAmount { get; set; } // 方案总划线总价
    public int Status { get; set; } // 方案状态
    public string StatusName { get; set; } // 状态名称
    public string Description { get; set; } // 方案描述
    public int FavoriteCount { get; set; } // 方案关注数
    public int Authority { get; set; } // 方案主题选择 开放权限,仅发给指定的   其他私人
    public bool IsCustomerFavorite { get; set; }// 是否用户收藏
    public string SolutionCustomerGUID { get; set; } // 客户端ID
    public string Introduction { get; set; } // 方案介绍
    public bool IsHotSale { get; set; } // 是否特惠
    public string HotSaleImageURL { get; set; } // 特惠图标
    public int SolutionRangeType { get; set; } // 方案类型配置
    public int? YZ2cSharingNotes { get; set; }// 远征2C还是分享 
    //-------------开始---------
    public int ProviderType { get; set; } //生成方案类型 = 远征智能生成方案HomeDesign_2D= 1,远征直线绘制方案HomeDesign_2DUEArchitect= 3,远征地砖搭建方案HomeDesign_2DWallPaver = 7
    public int ProviderVersion { get; set; } // 智能生成器版本号
    public int? PackageVersion { get; set; } // 下载方案包生成版本
    /// <summary>
    /// Null when no package has been requested; 3 means ready to download and 4 means
    /// PackageErrorMessage is set.
    /// </summary>
    public int? PackageStatus { get; set; } // 生成方案包结果  1=等待生成，2=生成中，3=生成成功，4=生成失败
    public string PackageErrorMessage { get; set; } // 生成方案失败消息
    /// <summary>
    /// Int bytes; null until the package has been built.
    /// </summary>
    public int? PackageTotalSizeByte { get; set; } // 方案包生成后的总大小
    public string CADJsonUrl { get; set; } // 智能生成器 UE  CAD图的URL
    public string ClientName { get; set; } //  客户姓名
    public string ClientPhoneNumber { get; set; } // 客户电话
    public string ClientGUID { get; set; } // 客户端ID
    public int? ClientID { get; set; } // 客户ID
    //-------------结束---------
}
