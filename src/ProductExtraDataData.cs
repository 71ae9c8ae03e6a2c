/*
 * Extra product attribute definitions grouped under one category ID.
 */
using System.Collections.Generic;

/// <summary>
/// 产品属性惯量数据
/// </summary>
public class ProductExtraDataData
{
    public int CategoryID { get; set; }


    public List<ProductExtraDatasData> ExtraDatas { get; set; }
}
