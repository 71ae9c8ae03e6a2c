/*
 * Plain data types for splines: value structs bundling a point's position with its direction
 * vectors, plus enums picking a plane and an open or closed form.
 */
using UnityEngine;

namespace Dest.Math
{
    public struct CurveFrame
    {
        public Vector3 Position;
        public Vector3 Tangent;
        public Vector3 Normal;
        public Vector3 Binormal;
    }

    public struct PositionTangent
    {
        public Vector3 Position;
        public Vector3 Tangent;
    }

    public enum SplinePlaneTypes
    {
        XZ,
        XY,
        YZ,
    }

    public enum SplineTypes
    {
        Open,
        Closed,
    }
}
