/*
 * Lists brands, each carrying its own series list, for one category ID.
 */
using System.Collections.Generic;

/// <summary>
/// 品牌系列数据
/// </summary>
public class BrandSeriesData
{
    public int CategoryID { get; set; }


    public List<BrandsData> Brands { get; set; }
}
