/// <summary>
/// 系列数据
/// </summary>
public class SeriseData
{
    /// <summary>
    /// Series ID within its brand.
    /// </summary>
    public int ID { get; set; }


    /// <summary>
    /// 系列名
    /// </summary>
    public string Name { get; set; }


    /// <summary>
    /// 排序
    /// </summary>
    public int Sequence { get; set; }
}
