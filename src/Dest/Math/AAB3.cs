using UnityEngine;

namespace Dest.Math
{
    /// <summary>
    /// Axis-aligned box in 3D between the corners Min and Max.
    /// </summary>
    public struct AAB3
    {
        public Vector3 Min;
        public Vector3 Max;

        public AAB3(Vector3 min, Vector3 max)
        {
            Min = min;
            Max = max;
        }
    }
}
