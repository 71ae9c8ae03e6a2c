/*
 * List of price bands grouped under one category ID.
 */
using System.Collections.Generic;

/// <summary>
/// 价格范围数据
/// </summary>
public class PriceRangsData
{
    public int CategoryID { get; set; }


    public List<PriceRangesChildData> PriceRanges { get; set; }
}
