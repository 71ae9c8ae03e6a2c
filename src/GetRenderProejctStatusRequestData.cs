/*
 * Requests the status of several render projects at once by listing their IDs, together with the
 * customer ID and the client OS code.
 */
using System.Collections.Generic;

/// <summary>
/// 获取渲染项目状态请求数据
/// </summary>
public class GetRenderProejctStatusRequestData
{
    public int CustomerID { get; set; }


    /// <summary>
    /// 0未知；1Windows版；2Web版；3Android版；4iOS版
    /// </summary>
    public int ClientOSType { get; set; }


    public List<int> RenderProjectIDList { get; set; }
}
