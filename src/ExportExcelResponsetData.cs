/// <summary>
/// 导出报价单返回数据
/// </summary>
public class ExportExcelResponsetData : defaultAddData
{
    /// <summary>
    /// （导出成功时返回的个数excel生成队列ID）
    /// </summary>
    public int Result { get; set; }
}
