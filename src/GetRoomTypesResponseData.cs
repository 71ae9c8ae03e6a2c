/*
 * Room-type response: a defaultData envelope whose Result is an array of records, each tied to a
 * customer and company and carrying a code, name, range type, AI flag, sort order and audit
 * fields.
 */
using UnityEngine;

/// <summary>
/// 方案空间类型返回的数据
/// </summary>
public class GetRoomTypesResponseData : defaultData {
    /// <summary>
    /// Result is an array here, while the other responses use List.
    /// </summary>
    public GetRoomTypesResponseDetailData[] Result { get; set; }

}

/// <summary>
/// 方案空间类型详情数据
/// </summary>
public class GetRoomTypesResponseDetailData {
    public int ID { get; set; }
    public int CustomerID { get; set; }
    public int CompanyID { get; set; }
    public int Code { get; set; }
    public string Name { get; set; }
    public int SolutionRangeType { get; set; }
    public bool CanUseAI { get; set; }
    public int Sort { get; set; }
    public int status { get; set; }
    public string CreatedBy { get; set; }
    public string CreatedOn { get; set; }
    public string UpdateBy { get; set; }
    public string UpdateOn { get; set; }
    public string DataContext { get; set; }
}
