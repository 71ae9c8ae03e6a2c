using UnityEngine;

namespace Dest.Math
{
    /// <summary>
    /// Distances between shapes, with the closest points.
    /// </summary>
    public static class Distance
    {
        /// <summary>
        /// Distance from point to the segment, and the segment's point nearest to it.
        /// </summary>
        public static float Point3Segment3(ref Vector3 point, ref Segment3 segment, out Vector3 closestPoint)
        {
            Vector3 direction = segment.P1 - segment.P0;
            float lengthSquared = Vector3.Dot(direction, direction);
            float t = lengthSquared > 0 ? Mathf.Clamp01(Vector3.Dot(point - segment.P0, direction) / lengthSquared) : 0;
            closestPoint = segment.P0 + direction * t;
            return Vector3.Distance(point, closestPoint);
        }

        /// <summary>
        /// Distance between two segments, and the nearest point on each.
        /// </summary>
        public static float Segment3Segment3(ref Segment3 segment0, ref Segment3 segment1, out Vector3 closestPoint0, out Vector3 closestPoint1)
        {
            Vector3 d0 = segment0.P1 - segment0.P0;
            Vector3 d1 = segment1.P1 - segment1.P0;
            Vector3 r = segment0.P0 - segment1.P0;
            float a = Vector3.Dot(d0, d0);
            float e = Vector3.Dot(d1, d1);
            float f = Vector3.Dot(d1, r);
            float s;
            float t;
            if (a <= 0 && e <= 0)
            {
                s = 0;
                t = 0;
            }
            else if (a <= 0)
            {
                s = 0;
                t = Mathf.Clamp01(f / e);
            }
            else
            {
                float c = Vector3.Dot(d0, r);
                if (e <= 0)
                {
                    t = 0;
                    s = Mathf.Clamp01(-c / a);
                }
                else
                {
                    float b = Vector3.Dot(d0, d1);
                    float denominator = a * e - b * b;
                    // Parallel segments: any s will do, so start from segment0's first end.
                    s = denominator > 0 ? Mathf.Clamp01((b * f - c * e) / denominator) : 0;
                    t = (b * s + f) / e;
                    // When t falls off segment1, clamp it and find s again for that t.
                    if (t < 0)
                    {
                        t = 0;
                        s = Mathf.Clamp01(-c / a);
                    }
                    else if (t > 1)
                    {
                        t = 1;
                        s = Mathf.Clamp01((b - c) / a);
                    }
                }
            }
            closestPoint0 = segment0.P0 + d0 * s;
            closestPoint1 = segment1.P0 + d1 * t;
            return Vector3.Distance(closestPoint0, closestPoint1);
        }
    }
}
