using System.Collections.Generic;
using GaiaDrawingEnginee.Attachment;

namespace GaiaDrawingEnginee.ActionResults
{
    /// <summary>
    /// Result of a wall mark edit: the mark, what was removed with it, and the rooms to redraw.
    /// </summary>
    public class ManagerWallMarkResult : CommonActionResult
    {
        public WallMark AffactedWallMark { get; set; }

        public List<string> deleteWallGUIDs { get; set; } = new List<string>();

        public List<string> deleteRoomGUIDs { get; set; } = new List<string>();

        public List<string> deleteWallMarkGUIDs { get; set; } = new List<string>();

        public List<string> refreshRoomGUIDs { get; set; } = new List<string>();
    }
}
