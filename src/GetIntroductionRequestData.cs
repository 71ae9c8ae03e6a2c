/// <summary>
/// 获取工具箱资料请求数据
/// </summary>
public class GetIntroductionRequestData
{
    /// <summary>
    /// （选填）客户ID：如果传0表示非客户，后台则会加载通用的工具箱资料的书架
    /// </summary>
    public int CustomerID { get; set; }


    /// <summary>
    /// （必填）0未知；1Windows版；2Web版；3Android版；4iOS版
    /// </summary>
    public int ClientOSType { get; set; }


}
