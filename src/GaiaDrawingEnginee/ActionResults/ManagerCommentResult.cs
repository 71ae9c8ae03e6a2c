using GaiaDrawingEnginee.Attachment;

namespace GaiaDrawingEnginee.ActionResults
{
    /// <summary>
    /// The comment changed by a comment edit.
    /// </summary>
    public class ManagerCommentResult : CommonActionResult
    {
        public Comment AffactedComment { get; set; }
    }
}
