using UnityEngine;

namespace Dest.Math
{
    /// <summary>
    /// Line segment in 3D from P0 to P1.
    /// </summary>
    public struct Segment3
    {
        public Vector3 P0;
        public Vector3 P1;

        public Segment3(Vector3 p0, Vector3 p1)
        {
            P0 = p0;
            P1 = p1;
        }
    }
}
