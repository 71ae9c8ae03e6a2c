using UnityEngine;

/// <summary>
/// 获取方案空间类型
/// 使用位置: CacheDataHandle.cs, MainUI_v2.cs, LoginOperator.cs, YZSolutionGuideUI.cs, UMengManage.cs, YZLibrarySolutionGuideUI.cs, DecorationManage.cs
/// </summary>
public class GetRoomTypesRequestData {
    public int CustomerID { get; set; }
    /// <summary>
    /// Range type that filters the rooms, matching the values in CustomerSupportRangeTypes.
    /// </summary>
    public int RangeType { get; set; }
}
