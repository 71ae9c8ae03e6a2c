using System.Collections.Generic;



/// <summary>
/// 获取固定文件的下载url队列返回数据
/// </summary>
public class GetURLsForExcelGeneratedResponseData : defaultAddData
{
    /// <summary>
    /// 获取固定文件的下载url队列
    /// </summary>
    public List<GetURLsForExcelGeneratedResultData> Result { get; set; }
}
