/// <summary>
/// 提交高清大图申请请求数据
/// </summary>
public class SubmitRenderRequestData
{
    /// <summary>
    /// Customer submitting the high-resolution render job.
    /// </summary>
    public int CustomerID { get; set; }


    /// <summary>
    /// 0：普通图片；1：360全景图片
    /// </summary>
    public int ExportImageType { get; set; }


    /// <summary>
    /// 高清图片ID 1: 2000X1500（2K）,2:2667X2000（3K）,3: 3000X2250（4K）,4:3840X2880（5K）,5:4000X3000（6K）,4000X3000（8K）,6: 4000X3000（10K）
    /// </summary>
    public int ExportImageResolutionID { get; set; }


    /// <summary>
    /// 输入的Json
    /// </summary>
    public string InputJson { get; set; }


    /// <summary>
    /// 方案GUID
    /// </summary>
    public string SolutionGUID { get; set; }


    /// <summary>
    /// 房间GUID
    /// </summary>
    public string RoomGUID { get; set; }


    /// <summary>
    ///  图片ＧＵＩＤ（“”给空）
    /// </summary>
    public string ImageGUID { get; set; }


    /// <summary>
    /// 0未知；1Windows版；2Web版；3Android版；4iOS版
    /// </summary>
    public int ClientOSType { get; set; }


    /// <summary>
    /// 预览图片路径
    /// </summary>
    public string LoadingImagePath { get; set; }
}
