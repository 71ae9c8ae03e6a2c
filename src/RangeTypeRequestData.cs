/// <summary>
/// 修改范围类型请求
/// </summary>
public class RangeTypeRequestData
{
    /// <summary>
    /// Customer whose solution range type changes.
    /// </summary>
    public int CustomerID { get; set; }

    /// <summary>
    /// 要被修改为的方案分类 ｜ 0:全部；1:家装；2:公装；3:奇屋;
    /// </summary>    
    public int ToRangeType { get; set; }
}
