using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Product search filters; unset strings are null, and a null list sends no category filter.
/// </summary>
public class GetProductsRequestData 
{
    /// <summary>
    /// 单页编号
    /// </summary>
    public int  CustomerID { get; set; }   
    /// <summary>
    /// 客户端接口调用的界面类型
    /// </summary>
    public bool  IsProductPortal { get; set; }
    /// <summary>
    /// 客户端接口使用的用途类型:6=AI设计平台
    /// </summary>
    public int  PurposeType { get; set; }
    /// <summary>
    /// 搜索的关键字
    /// </summary>
    public string  SearchKey { get; set; }
    /// <summary>
    /// 翻页的页码索引
    /// </summary>
    public int  PageIndex { get; set; }
    /// <summary>
    /// 翻页的页面记录总数
    /// </summary>
    public int  PageSize { get; set; }
    /// <summary>
    /// 产品分类C值构成的List
    /// </summary>
    public List<int> ProductCategoryCIDs { get; set; }
    /// <summary>
    /// 排序的根据类型 0=CustomerCreateTime（客户的创建时间）,1=CustomerLookCount（客户浏览时间）,2=CustomerIntegralValue（）
    /// </summary>
    public int  OrderByType { get; set; }
    /// <summary>
    /// 是否降序排序
    /// </summary>
    public bool  IsDescending { get; set; }
    /// <summary>
    /// 材质
    /// </summary>
    public string  Meterial { get; set; }
    /// <summary>
    /// 品牌名称
    /// </summary>
    public string  BrandName { get; set; }
    /// <summary>
    /// 风格
    /// </summary>
    public string  Style { get; set; }
    /// <summary>
    /// 颜色种类
    /// </summary>
    public string  ColorName { get; set; }
    /// <summary>
    /// 是否可以在3D展示
    /// </summary>
    public bool isShowIn3D { get; set; }
    /// <summary>
    /// 自定义分类
    /// </summary>
    public string  CustomCategory { get; set; }
    /// <summary>
    /// 是否只限制客户收藏
    /// </summary>
    public bool  IsOlnyCustomerFavorite { get; set; }
    /// <summary>
    /// 是否只限制等待质检的产品
    /// </summary>
    public bool? IsOnlyPendingProductModelTest { get; set; }
    /// <summary>
    /// 所搜索的扩展值
    /// </summary>
    public List<ExtraValue> ProdutExtraValues  { get; set; }
    /// <summary>
    /// 根据子菜单来搜索
    /// </summary>
    public int? ClientMenuID { get; set; }
    /// <summary>
    /// 客户端操作系统类型[可空]：1=Android,2=WindowsDesktop,3=iOS, 8=微信小程序
    /// </summary>
    public int ClientOSType { get; set; }
    /// <summary>
    /// 品牌ID
    /// </summary>
    public int? BrandID { get; set; }
    /// <summary>
    /// 系列名称（暂未实现）
    /// </summary>
    public string  SeriesName { get; set; }
    /// <summary>
    /// 系列ID
    /// </summary>
    public string  SeriesID { get; set; }
    /// <summary>
    /// 设备类型 0= Android手机设备类型Android,1= Android平板设备类型Pad,2= iOS手机设备类型IOS,3= iOS平板设备类型Pad,10= Windows平板设备类型Pad
    /// </summary>
    public int DeviceType { get; set; }
    /// <summary>
    /// ID of the log record returned by ExecutionLogStartResponseResultData, so the search is tied
    /// to that record.
    /// </summary>
    public long ExecutionLogID { get; set; }
    /// <summary>
    /// 是否只显示客户创建的产品
    /// </summary>
    public bool IsOnlyCustomerCreate { get; set; }
}
