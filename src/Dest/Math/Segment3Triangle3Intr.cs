using UnityEngine;

namespace Dest.Math
{
    /// <summary>
    /// Where a segment crosses a triangle: Point when IntersectionType is Point.
    /// </summary>
    public struct Segment3Triangle3Intr
    {
        public IntersectionTypes IntersectionType;
        public Vector3 Point;
    }
}
