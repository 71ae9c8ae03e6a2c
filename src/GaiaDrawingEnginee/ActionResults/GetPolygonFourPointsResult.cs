using System.Collections.Generic;
using UnityEngine;

namespace GaiaDrawingEnginee.ActionResults
{
    /// <summary>
    /// The points from which room tiling is laid out.
    /// </summary>
    public class GetPolygonFourPointsResult : CommonActionResult
    {
        public List<Vector3> ListPoints { get; set; } = new List<Vector3>();
    }
}
