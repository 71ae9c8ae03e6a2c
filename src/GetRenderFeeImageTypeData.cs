/// <summary>
/// Price of one render image type.
/// </summary>
public class GetRenderFeeImageTypeData
{
    /// <summary>
    /// 图片类型
    /// </summary>
    public int ImageType { get; set; }


    /// <summary>
    /// 价格
    /// </summary>
    public double Price { get; set; }
}
