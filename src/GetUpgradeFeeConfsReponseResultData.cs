/*
 * Response listing upgrade fee configurations, each with promotions, beside defaultData fields.
 */
using System.Collections.Generic;

/// <summary>
/// 获取升级收费返回结果
/// </summary>
public class GetUpgradeFeeConfsReponseResultData : defaultData
{
    public List<GetUpgradeFeeConfsReponseData> Result { get; set; }

}
