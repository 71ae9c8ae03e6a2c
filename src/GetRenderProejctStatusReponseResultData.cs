/*
 * Response listing status records for render projects, beside the inherited defaultData fields.
 */
using System.Collections.Generic;

/// <summary>
/// 获取渲染项目状态返回结果
/// </summary>
public class GetRenderProejctStatusReponseResultData : defaultData
{
    public List<GetRenderProejctStatusReponseData> Result { get; set; }

}
