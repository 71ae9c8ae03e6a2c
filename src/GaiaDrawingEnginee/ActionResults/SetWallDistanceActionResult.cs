using System.Collections.Generic;

namespace GaiaDrawingEnginee.ActionResults
{
    /// <summary>
    /// Result of a wall length change: the next wall to set, whether every wall of the room is
    /// measured, and the rooms to redraw.
    /// </summary>
    public class SetWallDistanceActionResult : CommonActionResult
    {
        public GaiaWall NextWall { get; set; }

        public bool AreAllWallsDistancesSet { get; set; }

        public List<string> refreshRoomGUIDs { get; set; } = new List<string>();
    }
}
