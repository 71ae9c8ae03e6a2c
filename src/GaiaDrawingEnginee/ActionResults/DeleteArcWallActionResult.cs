using System.Collections.Generic;

namespace GaiaDrawingEnginee.ActionResults
{
    /// <summary>
    /// Walls and wall marks removed when an arc wall is merged back into its neighbours.
    /// </summary>
    public class DeleteArcWallActionResult : CommonActionResult
    {
        public List<string> deleteWallGUIDs { get; set; } = new List<string>();

        public List<string> deleteWallMarkGUIDs { get; set; } = new List<string>();
    }
}
