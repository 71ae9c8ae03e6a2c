using UnityEngine;

/// <summary>
/// Spelled CutomerID to match the service field.
/// </summary>
public class GetAIRoomsRequestData 
{
    public int CutomerID { get; set; }        //当前用户ID
    /// <summary>
    /// Optional; null means no style filter.
    /// </summary>
    public int? StyleID { get; set; }           //风格ＩＤ  选填
    public int RoomType { get; set; }        //空间类型ＩＤ
    public int PageSize { get; set; }        //每页显示数据
    public int PageIndex { get; set; }       //当前页
}
