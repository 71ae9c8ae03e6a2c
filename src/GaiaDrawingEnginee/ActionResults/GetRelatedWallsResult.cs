using System.Collections.Generic;

namespace GaiaDrawingEnginee.ActionResults
{
    /// <summary>
    /// For each box point, the nearest wall met in its direction and the distance to it.
    /// </summary>
    public class GetRelatedWallsResult : CommonActionResult
    {
        public List<BoxPointToLine> Results { get; set; } = new List<BoxPointToLine>();
    }
}
