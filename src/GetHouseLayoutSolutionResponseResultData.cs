/*
 * Response envelope built on defaultData whose Result holds the solution list and its count.
 */
using UnityEngine;

/// <summary>
/// 获取方案数据返回
/// </summary>
 public class GetHouseLayoutSolutionResponseResultData : defaultData {
	public GetHouseLayoutSolutionResponseData Result { get; set; }
}
