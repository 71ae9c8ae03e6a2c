/*
 * Request body for product recommendations. It carries the customer, product and series IDs, the
 * purpose type, client and device types, and paging values.
 */
using UnityEngine;

public class GetRecommedProductRequestData
{
    public int CustomerID { get; set; }     //用户ID
    public int ProductID { get; set; }      //产品ID
    /// <summary>
    /// SeriesID is a long here, while GetRecommedProducts declares SeriesID as an int.
    /// </summary>
    public long SeriesID { get; set; }       //系列ID
    public int PurposeType { get; set; }    //产品推荐类型
    public int ClientOSType { get; set; }   //客户端类型
    public int DeviceType { get; set; }     //发送设备类型
    public int PageIndex { get; set; }      //当前页码，如pageIndex=0
    public int PageSize { get; set; }       //每页显示数目， 如pageSize=50
}
