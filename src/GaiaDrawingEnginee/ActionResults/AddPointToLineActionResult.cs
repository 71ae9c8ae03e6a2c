using System.Collections.Generic;
using UnityEngine;

namespace GaiaDrawingEnginee.ActionResults
{
    /// <summary>
    /// Points offered to close the current room after a point is added, and whether the room was
    /// found to wind the wrong way.
    /// </summary>
    public class AddPointToLineActionResult : CommonActionResult
    {
        public List<Vector3> SuggestionClosingPoints { get; set; } = new List<Vector3>();

        public bool isAntiClockwise { get; set; }
    }
}
