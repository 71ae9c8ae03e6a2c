using System.Collections.Generic;
using GaiaDrawingEnginee.Attachment;

namespace GaiaDrawingEnginee.ActionResults
{
    /// <summary>
    /// Result of adding, changing or removing a door, window or pass: the attachment, the walls
    /// made or changed, what was removed, and the rooms to redraw.
    /// </summary>
    public class ManagerDoubleFaceAttachment : CommonActionResult
    {
        public DoubleFaceAttachment Attachment { get; set; }

        public List<GaiaWall> AffactedWalls { get; set; } = new List<GaiaWall>();

        public List<string> deleteWallGUIDs { get; set; } = new List<string>();

        public List<string> deleteRoomGUIDs { get; set; } = new List<string>();

        public List<string> deleteWallMarkGUIDs { get; set; } = new List<string>();

        public List<string> refreshRoomGUIDs { get; set; } = new List<string>();
    }
}
