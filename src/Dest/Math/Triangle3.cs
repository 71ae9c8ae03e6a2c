using UnityEngine;

namespace Dest.Math
{
    /// <summary>
    /// Triangle in 3D with corners V0, V1, V2.
    /// </summary>
    public struct Triangle3
    {
        public Vector3 V0;
        public Vector3 V1;
        public Vector3 V2;

        public Triangle3(Vector3 v0, Vector3 v1, Vector3 v2)
        {
            V0 = v0;
            V1 = v1;
            V2 = v2;
        }

        public float CalcArea()
        {
            return 0.5f * Vector3.Cross(V1 - V0, V2 - V0).magnitude;
        }
    }
}
