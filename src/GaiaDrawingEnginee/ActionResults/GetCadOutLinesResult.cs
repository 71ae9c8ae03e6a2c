using System.Collections.Generic;

namespace GaiaDrawingEnginee.ActionResults
{
    /// <summary>
    /// The outline lines of the rooms for CAD export.
    /// </summary>
    public class GetCadOutLinesResult : CommonActionResult
    {
        public List<CadLine> CadLines { get; set; } = new List<CadLine>();
    }
}
