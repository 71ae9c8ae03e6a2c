namespace GaiaDrawingEnginee.ActionResults
{
    /// <summary>
    /// The room changed by a room edit.
    /// </summary>
    public class ManagerRoomResult : CommonActionResult
    {
        public GaiaRoom AffactedRoom { get; set; }
    }
}
