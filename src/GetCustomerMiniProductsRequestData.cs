using UnityEngine;

/// <summary>
/// Paged product list; category IDs of 0 mean all categories.
/// </summary>
public class GetCustomerMiniProductsRequestData : defaultRequestData
{
    /// <summary>
    /// 客户ID
    /// </summary>
    public int CustomerID { get; set; }
    /// <summary>
    /// 翻页的页码索引
    /// </summary>
    public int PageIndex { get; set; }
    /// <summary>
    /// 产品分类B值 可为0 表示所有分类
    /// </summary>
    public int CategoryBID { get; set; }
    /// <summary>
    /// 产品分类C值 可为0 表示所有分类
    /// </summary>
    public int CategoryCID { get; set; }
    /// <summary>
    /// 翻页的页面记录总数
    /// </summary>
    public int PageSize { get; set; }
}
