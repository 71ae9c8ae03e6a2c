using UnityEngine;


/// <summary>
/// 获取方案请求
/// </summary>
public class GetHouseLayoutSolutionsRequestData {
    public string SolutionName { get; set; } // 搜索的方案名称
    public int LoginCustomerID { get; set; } // 客户编号
    /// <summary>
    /// When set, lists all solutions of that customer; null leaves this filter off.
    /// </summary>
    public int? SolutionCustomerID { get; set; } // 传的话，则查这个客户编号的所有方案列表
    public int[] SolutionAuthorityTypes { get; set; } // 数据权限
    public int[] Status { get; set; } // { (int)Solution_StatusEnum.Normal } ,//正常,
    public int OrderBy { get; set; } // 按照哪个字段排序 0=CreateTime,1=favorite 
    public bool IsOrderByDescending { get; set; } // 是否倒序
    public bool IsOlnyCustomerFavorite { get; set; } // 是否只查用户收藏的方案
    public bool IsListCustomerAllSolutions { get; set; } // 获取这个客户下的方案，用于判断IsCustomerFavorite收藏 传了LoginCustomerID
    public int PageSize { get; set; } // 一页要查询的数量
    /// <summary>
    /// Zero-based, so the first page is 0.
    /// </summary>
    public int PageIndex { get; set; } // 第几页，从0开始
    /// <summary>
    /// Nullable; null sends no provider filter.
    /// </summary>
    public int? ProviderType { get; set; } // 智能生成方案类型=远征智能生成方案HomeDesign_2D= 1,远征直线绘制方案HomeDesign_2DUEArchitect= 3,远征地砖搭建方案HomeDesign_2DWallPaver = 7 
    public int ClientOSType { get; set; }
    public int DeviceType { get; set; } // 客户端设备类型[可空,不填默认]:设备类型:0=Android手机设备类型Android,1=Android平板设备类型Pad,2= iOS手机设备类型IOS,3= iOS平板设备类型Pad,10=Windows平板设备类型Pad,12=微信小程序

}
