using System.Collections.Generic;

/// <summary>
/// 品牌数据
/// </summary>
public class BrandsData
{
    /// <summary>
    /// 品牌(公司)ID
    /// </summary>
    public int ID { get; set; }


    /// <summary>
    /// 品牌名
    /// </summary>
    public string Name { get; set; }


    /// <summary>
    /// 排序
    /// </summary>
    public int Sequence { get; set; }


    /// <summary>
    /// 系列数据
    /// </summary>
    public List<SeriseData> Series { get; set; }
}
