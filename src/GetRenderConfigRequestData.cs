using UnityEngine;

/// <summary>
/// Paging here starts at 0, unlike coin history, which starts at 1.
/// </summary>
public class GetRenderConfigRequestData 
{
    public int CustomerID { get; set; }         //客户ID
    public int ClientOSType { get; set; }       //客户端类型
    public int DeviceType { get; set; }         //发送设备类型
    public int PageIndex { get; set; }       //当前页码， 如:pageIndex=0
    public int PageSize { get; set; }        //每页显示数目， 如:pageSize=50
}
