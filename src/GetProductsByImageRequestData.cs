/*
 * Keeps every GetProductsRequestData filter and adds the path of the image to search.
 */
using UnityEngine;

public class GetProductsByImageRequestData: GetProductsRequestData 
{
    /// <summary>
    /// 搜索的图片(必传)
    /// </summary>
    public string  SearchImagePath { get; set; }   

}
