using UnityEngine;

namespace Dest.Math
{
    /// <summary>
    /// Line segment in 2D from P0 to P1.
    /// </summary>
    public struct Segment2
    {
        public Vector2 P0;
        public Vector2 P1;

        public Segment2(Vector2 p0, Vector2 p1)
        {
            P0 = p0;
            P1 = p1;
        }
    }
}
