/*
 * Groups a list of brand name strings under one customer ID and one category ID.
 */
using System.Collections.Generic;

/// <summary>
/// 品牌名数据
/// </summary>
public class BrandNamesData
{
    public int CustomerID { get; set; }


    public int CategoryID { get; set; }


    public List<string> Names { get; set; }
}
