using GaiaDrawingEnginee.Attachment;

namespace GaiaDrawingEnginee.ActionResults
{
    /// <summary>
    /// The first room, wall and (when drawn with one) entrance door made by DrawingEnginee.Start.
    /// </summary>
    public class StartDrawingResult : CommonActionResult
    {
        public GaiaRoom AffactedRoom { get; set; }

        public GaiaWall AffactedWall { get; set; }

        public DoubleFaceAttachment AffatedDoor { get; set; }
    }
}
