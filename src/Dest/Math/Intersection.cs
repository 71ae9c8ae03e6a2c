using System.Collections.Generic;
using UnityEngine;

namespace Dest.Math
{
    /// <summary>
    /// Intersection tests between shapes.
    /// </summary>
    public static class Intersection
    {
        /// <summary>
        /// Parallel directions whose cross product is below this share of their lengths' product.
        /// </summary>
        private const float ParallelTolerance = 1e-6f;

        private static float Cross(Vector2 a, Vector2 b)
        {
            return a.x * b.y - a.y * b.x;
        }

        /// <summary>
        /// Finds where two segments meet: one point, or the shared piece of two collinear
        /// overlapping segments. Returns false when they do not meet.
        /// </summary>
        public static bool FindSegment2Segment2(ref Segment2 segment0, ref Segment2 segment1, out Segment2Segment2Intr info)
        {
            info = new Segment2Segment2Intr();
            Vector2 r = segment0.P1 - segment0.P0;
            Vector2 s = segment1.P1 - segment1.P0;
            Vector2 offset = segment1.P0 - segment0.P0;
            float denominator = Cross(r, s);
            float scale = r.magnitude * s.magnitude;
            if (Mathf.Abs(denominator) > ParallelTolerance * scale)
            {
                float t = Cross(offset, s) / denominator;
                float u = Cross(offset, r) / denominator;
                if (t < 0 || t > 1 || u < 0 || u > 1)
                {
                    return false;
                }
                info.IntersectionType = IntersectionTypes.Point;
                info.Point0 = segment0.P0 + r * t;
                return true;
            }
            // Parallel: they meet only when they lie on one line and their spans overlap.
            float rr = Vector2.Dot(r, r);
            if (rr == 0 || Mathf.Abs(Cross(offset, r)) > ParallelTolerance * rr + ParallelTolerance * offset.magnitude * r.magnitude)
            {
                return false;
            }
            float t0 = Vector2.Dot(offset, r) / rr;
            float t1 = t0 + Vector2.Dot(s, r) / rr;
            float from = Mathf.Max(0, Mathf.Min(t0, t1));
            float to = Mathf.Min(1, Mathf.Max(t0, t1));
            if (from > to)
            {
                return false;
            }
            info.Point0 = segment0.P0 + r * from;
            if (from == to)
            {
                info.IntersectionType = IntersectionTypes.Point;
                return true;
            }
            info.IntersectionType = IntersectionTypes.Segment;
            info.Point1 = segment0.P0 + r * to;
            return true;
        }
        /// <summary>
        /// True when two convex polygons overlap or touch: no edge normal of either one separates
        /// them.
        /// </summary>
        public static bool TestConvexPolygon2ConvexPolygon2(Polygon2 polygon0, Polygon2 polygon1)
        {
            return !HasSeparatingEdge(polygon0, polygon1) && !HasSeparatingEdge(polygon1, polygon0);
        }

        private static bool HasSeparatingEdge(Polygon2 edges, Polygon2 other)
        {
            for (int i = 0; i < edges.VertexCount; i++)
            {
                Vector2 edge = edges[(i + 1) % edges.VertexCount] - edges[i];
                Vector2 normal = new Vector2(-edge.y, edge.x);
                float min0, max0, min1, max1;
                Project(edges, normal, out min0, out max0);
                Project(other, normal, out min1, out max1);
                if (max0 < min1 || max1 < min0)
                {
                    return true;
                }
            }
            return false;
        }

        private static void Project(Polygon2 polygon, Vector2 axis, out float min, out float max)
        {
            min = float.MaxValue;
            max = float.MinValue;
            for (int i = 0; i < polygon.VertexCount; i++)
            {
                float value = Vector2.Dot(polygon[i], axis);
                min = Mathf.Min(min, value);
                max = Mathf.Max(max, value);
            }
        }

        /// <summary>
        /// Whether the segment crosses the triangle at one point. A segment parallel to the
        /// triangle's plane, lying in it included, gives Empty.
        /// </summary>
        public static bool TestSegment3Triangle3(ref Segment3 segment, ref Triangle3 triangle, out IntersectionTypes intersectionType)
        {
            Segment3Triangle3Intr info;
            bool found = FindSegment3Triangle3(ref segment, ref triangle, out info);
            intersectionType = info.IntersectionType;
            return found;
        }

        /// <summary>
        /// Finds the point where the segment crosses the triangle, edges included; see
        /// TestSegment3Triangle3.
        /// </summary>
        public static bool FindSegment3Triangle3(ref Segment3 segment, ref Triangle3 triangle, out Segment3Triangle3Intr info)
        {
            info = new Segment3Triangle3Intr();
            Vector3 direction = segment.P1 - segment.P0;
            Vector3 edge1 = triangle.V1 - triangle.V0;
            Vector3 edge2 = triangle.V2 - triangle.V0;
            Vector3 p = Vector3.Cross(direction, edge2);
            float determinant = Vector3.Dot(edge1, p);
            if (Mathf.Abs(determinant) <= ParallelTolerance * direction.magnitude * edge1.magnitude * edge2.magnitude)
            {
                return false;
            }
            Vector3 offset = segment.P0 - triangle.V0;
            float u = Vector3.Dot(offset, p) / determinant;
            Vector3 q = Vector3.Cross(offset, edge1);
            float v = Vector3.Dot(direction, q) / determinant;
            float t = Vector3.Dot(edge2, q) / determinant;
            if (u < 0 || v < 0 || u + v > 1 || t < 0 || t > 1)
            {
                return false;
            }
            info.IntersectionType = IntersectionTypes.Point;
            info.Point = segment.P0 + direction * t;
            return true;
        }

        public static bool FindSegment3Triangle3(ref Segment3 segment, Vector3 v0, Vector3 v1, Vector3 v2, ref Segment3Triangle3Intr info)
        {
            var triangle = new Triangle3(v0, v1, v2);
            return FindSegment3Triangle3(ref segment, ref triangle, out info);
        }

        public static Segment3Triangle3Intr FindSegment3Triangle3(Segment3 segment, Vector3 v0, Vector3 v1, Vector3 v2)
        {
            var triangle = new Triangle3(v0, v1, v2);
            Segment3Triangle3Intr info;
            FindSegment3Triangle3(ref segment, ref triangle, out info);
            return info;
        }

        /// <summary>
        /// True when two boxes overlap or touch: none of the 15 separating-axis candidates (the
        /// six box axes and their nine cross products) separates them.
        /// </summary>
        public static bool TestBox3Box3(ref Box3 box0, ref Box3 box1)
        {
            var axes0 = new[] { box0.Axis0, box0.Axis1, box0.Axis2 };
            var axes1 = new[] { box1.Axis0, box1.Axis1, box1.Axis2 };
            var candidates = new List<Vector3>(axes0);
            candidates.AddRange(axes1);
            foreach (var a in axes0)
            {
                foreach (var b in axes1)
                {
                    candidates.Add(Vector3.Cross(a, b));
                }
            }
            Vector3 distance = box1.Center - box0.Center;
            foreach (var axis in candidates)
            {
                // Parallel axes give a zero cross product, which separates nothing.
                if (axis.sqrMagnitude <= ParallelTolerance)
                {
                    continue;
                }
                if (Mathf.Abs(Vector3.Dot(distance, axis)) > Radius(box0, axis) + Radius(box1, axis))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Half the length of the box's shadow on axis.
        /// </summary>
        private static float Radius(Box3 box, Vector3 axis)
        {
            return box.Extents.x * Mathf.Abs(Vector3.Dot(box.Axis0, axis)) +
                   box.Extents.y * Mathf.Abs(Vector3.Dot(box.Axis1, axis)) +
                   box.Extents.z * Mathf.Abs(Vector3.Dot(box.Axis2, axis));
        }
    }
}
