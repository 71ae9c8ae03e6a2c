namespace GaiaDrawingEnginee.ActionResults
{
    /// <summary>
    /// Whether a point lies inside a room.
    /// </summary>
    public class IsPointInRoomResult : CommonActionResult
    {
        public bool IsInRoom { get; set; }
    }
}
