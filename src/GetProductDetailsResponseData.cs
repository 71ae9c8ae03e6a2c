/*
 * Product-details response: a defaultData envelope whose Result holds the products, the record
 * count and the image-search ID list.
 */
using System.Collections.Generic;
using UnityEngine;

public class GetProductDetailsResponseData : defaultData{
    public GetProductDetailsResponseResultData Result { get; set; }
}

/// <summary>
/// allProductIDsByImage holds long IDs, but ServiceResponseProductData.ID is an int.
/// </summary>
public class GetProductDetailsResponseResultData
{
    /// <summary>
    /// 产品列表数据
    /// </summary>
    public List<ServiceResponseProductData> Products;
    /// <summary>
    /// 搜索的记录总数
    /// </summary>
    public int RecordCount { get; set; }

    /// <summary>
    /// 编号,（图搜）
    /// </summary>
    public List<long> allProductIDsByImage;

}
