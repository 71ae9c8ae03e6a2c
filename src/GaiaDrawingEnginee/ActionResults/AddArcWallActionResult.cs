using System.Collections.Generic;

namespace GaiaDrawingEnginee.ActionResults
{
    /// <summary>
    /// Walls to redraw after an arc is added, and the wall and marks removed when the wall was
    /// split.
    /// </summary>
    public class AddArcWallActionResult : CommonActionResult
    {
        public List<GaiaWall> refreshWalls { get; set; } = new List<GaiaWall>();

        public string deleteWallGUID { get; set; }

        public List<string> deleteWallMarkGUIDs { get; set; } = new List<string>();
    }
}
