/// <summary>
/// 获取报价单生成进度
/// </summary>
public class GetURLsForExcelGeneratedRequestData
{
    /// <summary>
    /// 获取客户的店铺信息
    /// </summary>
    public int CustomerID { get; set; }


    /// <summary>
    /// 导出EXCEL的申请时生成的ID
    /// </summary>
    public int ExcelID { get; set; }


    /// <summary>
    /// 0未知；1Windows版；2Web版；3Android版；4iOS版
    /// </summary>
    public int ClientOSType { get; set; }


    /// <summary>
    /// 0未知；1筑家；2 builderdsRoom
    /// </summary>
    public int DeviceType { get; set; }


}
