using UnityEngine;

namespace Dest.Math
{
    /// <summary>
    /// Where two 2D segments meet: Point0 for a point, Point0 to Point1 for an overlap.
    /// </summary>
    public struct Segment2Segment2Intr
    {
        public IntersectionTypes IntersectionType;
        public Vector2 Point0;
        public Vector2 Point1;
    }
}
