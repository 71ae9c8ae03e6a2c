using GaiaDrawingEnginee.Attachment;

namespace GaiaDrawingEnginee.ActionResults
{
    /// <summary>
    /// The floor mark changed by a floor mark edit.
    /// </summary>
    public class ManagerRoomFloorMarkResult : CommonActionResult
    {
        public RoomFloorMark AffactedRoomFloorMark { get; set; }
    }
}
