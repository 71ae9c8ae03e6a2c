/// <summary>
///获取推荐UI框数据请求数据
/// </summary>
public class CategoryMetaRequestData
{
    /// <summary>
    /// Customer whose filter metadata is requested.
    /// </summary>
    public int CustomerID { get; set; }


    /// <summary>
    /// 1:营销型，2:通图捷图(产品库)
    /// </summary>
    public int PurposeType { get; set; }


    /// <summary>
    /// 0未知；1Windows版；2Web版；3Android版；4iOS版
    /// </summary>
    public int ClientOSType { get; set; }


    /// <summary>
    /// 客户端菜单ID（当传null是表示完全筛选菜单，否则返回对应菜单的筛选菜单）
    /// </summary>
    public int? ClientMenuID { get; set; }
}
