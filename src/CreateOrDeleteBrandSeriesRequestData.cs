using System.Collections.Generic;

/// <summary>
/// One request either creates or deletes, chosen by deleteSeries; SeriesIDs is for deleting several
/// series.
/// </summary>
public class CreateOrDeleteBrandSeriesRequestData : defaultRequestData
{
    /// <summary>
    /// 操作客户ID
    /// </summary>
    public int CustomerID { get; set; }
    /// <summary>
    /// 品牌名称
    /// </summary>
    public string BrandName { get; set; }
    /// <summary>
    /// 系列名称
    /// </summary>
    public string SerieName { get; set; }
    /// <summary>
    /// 系列ID
    /// </summary>
    public int SeriesID { get; set; }
    public List<int> SeriesIDs { get; set; }
    /// <summary>
    /// 是否删除系列
    /// </summary>
    public bool deleteSeries { get; set; }
}
