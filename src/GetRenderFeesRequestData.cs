/// <summary>
/// 获取效果图价格请求数据
/// </summary>
public class GetRenderFeesRequestData
{
    /// <summary>
    /// Customer whose render fee list is requested.
    /// </summary>
    public int CustomerID { get; set; }


    /// <summary>
    /// 0未知；1Windows版；2Web版；3Android版；4iOS版
    /// </summary>
    public int ClientOSType { get; set; }
}
