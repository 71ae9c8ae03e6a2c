using GaiaDrawingEnginee.Attachment;

namespace GaiaDrawingEnginee.ActionResults
{
    /// <summary>
    /// The beam changed by a beam edit.
    /// </summary>
    public class ManagerWallMManagerBeamResultarkResult : CommonActionResult
    {
        public Beam AffactedBeam { get; set; }
    }
}
