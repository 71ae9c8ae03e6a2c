/*
 * Response extending defaultData whose Result lists, for each render image ID, the resolution IDs
 * that image can still be produced at.
 */
using UnityEngine;
using System.Collections.Generic;

public class GetValidResolutionForRenderIDReponseData : defaultData
{
    public List<GetValidResolutionForRenderID> Result { get; set; }
}

public class GetValidResolutionForRenderID
{
    /// <summary>
    /// 渲染图的ID
    /// </summary>
    public int ID { get; set; }
    /// <summary>
    /// 渲染图可以制作的尺寸ＩＤ
    /// </summary>
    public List<int> ResolutionValid { get; set; }
}
