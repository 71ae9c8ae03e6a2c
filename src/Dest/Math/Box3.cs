using UnityEngine;

namespace Dest.Math
{
    /// <summary>
    /// Oriented box in 3D: a centre, three unit axes and the half-size along each.
    /// </summary>
    public struct Box3
    {
        public Vector3 Center;
        public Vector3 Axis0;
        public Vector3 Axis1;
        public Vector3 Axis2;
        public Vector3 Extents;

        /// <summary>
        /// The same box as the axis-aligned one given.
        /// </summary>
        public Box3(AAB3 box)
        {
            Center = (box.Min + box.Max) / 2f;
            Axis0 = Vector3.right;
            Axis1 = Vector3.up;
            Axis2 = Vector3.forward;
            Extents = (box.Max - box.Min) / 2f;
        }
    }
}
