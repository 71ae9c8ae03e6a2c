/*
 * Response whose Result lists image-type and price pairs, beside defaultData fields.
 */
using System.Collections.Generic;

/// <summary>
/// 获取效果图价格
/// </summary>
public class GetRenderFeeReponseResultData : defaultData
{
    public List<GetRenderFeeImageTypeData> Result { get; set; }     
    
}
