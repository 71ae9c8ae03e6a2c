/*
 * Response extending defaultData whose Result holds the ID of the render task created for the new
 * resolution.
 */
using UnityEngine;

public class RenderWithNewResolutionReponseData : defaultData
{
    public RenderWithNewResolution Result { get; set; }

    public class RenderWithNewResolution
    {
        /// <summary>
        /// 渲染任务ＩＤ
        /// </summary>
        public int RenderTaskID { get; set; }
    }
}
