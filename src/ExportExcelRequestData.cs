/// <summary>
/// 导出报价单请求数据
/// </summary>
public class ExportExcelRequestData
{
    /// <summary>
    /// （必填）客户ID
    /// </summary>
    public int CustomerID { get; set; }


    /// <summary>
    /// （必填）报价报单GUID
    /// </summary>
    public string GUID { get; set; }


    /// <summary>
    /// 0未知；1Windows版；2Web版；3Android版；4iOS版
    /// </summary>
    public int ClientOSType { get; set; }


}
