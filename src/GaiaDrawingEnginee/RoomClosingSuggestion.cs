/*
 * Carries a settable list of walls, exposed as Lines.
 */
using System.Collections.Generic;

namespace GaiaDrawingEnginee
{
    public class RoomClosingSuggestion
    {
        public List<GaiaWall> Lines { get; set; }
    }
}
