using System;
using System.Collections.Generic;
using System.Globalization;
using Dilitech.Unity.Helpers;
using UnityEngine;

namespace DilitechUnityShare
{
    /// <summary>
    /// Plane geometry of the 2D plan and the 3D scene: angles in degrees unless a name says
    /// radians, plan points as Vector2 (x, y), and the key that decrypts model bundles.
    /// </summary>
    [Serializable]
    public class MathD
    {
        /// <summary>
        /// AES key of the encrypted model and texture bundles, set by startMathD from the
        /// ModelBundleKey setting (16 characters; any other length leaves the bundles unreadable).
        /// </summary>
        public string key_3D = "";

        /// <summary>
        /// Angle in degrees below which two walls meeting at a point count as lying on top of
        /// each other.
        /// </summary>
        public float twolineAngle = 10f;

        /// <summary>
        /// Distance in plan units within which two points merge into one.
        /// </summary>
        public float twoPointDis = 20f;

        /// <summary>
        /// Loads key_3D from the ModelBundleKey setting; without it the key stays empty.
        /// </summary>
        public void startMathD()
        {
            string value = Settings.Instance.Get("ModelBundleKey");
            if (value != null)
            {
                key_3D = value;
            }
        }

        /// <summary>
        /// Parses a size part such as "1200" or "12.5"; text that is no number gives 0.
        /// </summary>
        public float StringToFloat(string str)
        {
            float value;
            if (float.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return value;
            }
            return 0f;
        }

        /// <summary>
        /// Direction in degrees [0, 360), counter-clockwise from +x, of the vector from end to
        /// start; adding 180 gives the direction from start to end.
        /// </summary>
        public float anglefromLine(Vector2 start, Vector2 end)
        {
            float angle = (float)(Math.Atan2(start.y - end.y, start.x - end.x) * 180.0 / Math.PI);
            if (angle < 0f)
            {
                angle += 360f;
            }
            if (angle >= 360f)
            {
                angle -= 360f;
            }
            return angle;
        }

        /// <summary>
        /// Midpoint of two plan points.
        /// </summary>
        public Vector2 GetCenterPoint(Vector2 a, Vector2 b)
        {
            return new Vector2((a.x + b.x) / 2f, (a.y + b.y) / 2f);
        }

        /// <summary>
        /// Midpoint of two scene points.
        /// </summary>
        public Vector3 getCenterPointOnLine(Vector3 a, Vector3 b)
        {
            return (a + b) / 2f;
        }

        /// <summary>
        /// Distance between two points.
        /// </summary>
        public float DistanceLine(Vector2 a, Vector2 b)
        {
            return Vector2.Distance(a, b);
        }

        /// <summary>
        /// Distance between (x1, y1) and (x2, y2), in double precision.
        /// </summary>
        public double GetLineDistanceByDoubleNum(double x1, double y1, double x2, double y2)
        {
            return Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));
        }

        /// <summary>
        /// Foot of the perpendicular from point onto the line through begin and end;
        /// isInSegment tells whether the foot lies between begin and end.
        /// </summary>
        public Vector2 GetVerticalIntersectionPoint(Vector2 begin, Vector2 end, Vector2 point, out bool isInSegment)
        {
            float t = ProjectionParameter(begin, end, point);
            isInSegment = t >= 0f && t <= 1f;
            return begin + (end - begin) * t;
        }

        /// <summary>
        /// Foot of the perpendicular on the line through begin and end, the extension beyond the
        /// ends included; isInSegment tells whether the foot lies between begin and end.
        /// </summary>
        public Vector2 GetVerticalIntersectionPointExtensionCord(Vector2 begin, Vector2 end, Vector2 point, out bool isInSegment)
        {
            return GetVerticalIntersectionPoint(begin, end, point, out isInSegment);
        }

        /// <summary>
        /// Foot of the perpendicular from point onto the line through begin and end.
        /// </summary>
        public Vector2 GetVerticalIntersectionPoints(Vector2 point, Vector2 begin, Vector2 end)
        {
            return begin + (end - begin) * ProjectionParameter(begin, end, point);
        }

        /// <summary>
        /// Unsigned angle in degrees [0, 180] at vertex between the rays to a and to b; 0 when
        /// a side has no length.
        /// </summary>
        public float GetThreePointAngel(Vector2 vertex, Vector2 a, Vector2 b)
        {
            return Vector2.Angle(a - vertex, b - vertex);
        }

        /// <summary>
        /// Unsigned angle in degrees [0, 180] at center between the rays to a and to b, from the
        /// cosine; NaN when a side has no length.
        /// </summary>
        public float Angle(Vector2 center, Vector2 a, Vector2 b)
        {
            Vector2 u = a - center;
            Vector2 v = b - center;
            double cos = ((double)u.x * v.x + (double)u.y * v.y) / (Math.Sqrt((double)u.x * u.x + (double)u.y * u.y) * Math.Sqrt((double)v.x * v.x + (double)v.y * v.y));
            cos = Math.Max(-1.0, Math.Min(1.0, cos));
            return (float)(Math.Acos(cos) * 180.0 / Math.PI);
        }

        /// <summary>
        /// point turned counter-clockwise about center by angle degrees.
        /// </summary>
        public Vector2 GetPointByAngle(Vector2 center, Vector2 point, float angle)
        {
            double rad = angle * Math.PI / 180.0;
            double cos = Math.Cos(rad);
            double sin = Math.Sin(rad);
            double dx = point.x - center.x;
            double dy = point.y - center.y;
            return new Vector2((float)(center.x + dx * cos - dy * sin), (float)(center.y + dx * sin + dy * cos));
        }

        /// <summary>
        /// Point at distance margin from begin towards end (beyond end for a longer margin,
        /// behind begin for a negative one).
        /// </summary>
        public Vector3 GetPointByMarginSegmentBeginPoint(Vector3 begin, Vector3 end, float margin)
        {
            Vector3 dir = end - begin;
            float length = dir.magnitude;
            if (length == 0f)
            {
                return begin;
            }
            return begin + dir * (margin / length);
        }

        /// <summary>
        /// Plan version of GetPointByMarginSegmentBeginPoint.
        /// </summary>
        public Vector2 GetPointByMarginSegmentBeginPointTo2D(Vector2 begin, Vector2 end, float margin)
        {
            return GetPointByMarginSegmentBeginPoint(begin, end, margin);
        }

        /// <summary>
        /// Corners of the strip that reaches width to each side of begin-end: 0 and 1 on the left
        /// of begin-to-end (at begin, at end), 2 and 3 on the right (at end, at begin).
        /// </summary>
        public Vector2[] getp(Vector2 begin, Vector2 end, double width)
        {
            Vector2 n = LeftNormal(begin, end) * (float)width;
            return new Vector2[] { begin + n, end + n, end - n, begin - n };
        }

        /// <summary>
        /// The points width to the left and right of begin (0, 1) and of end (2, 3), across the
        /// line begin-end.
        /// </summary>
        public Vector2[] GetLineExtendPoint(Vector2 begin, Vector2 end, float width)
        {
            Vector2 n = LeftNormal(begin, end) * width;
            return new Vector2[] { begin + n, begin - n, end + n, end - n };
        }

        /// <summary>
        /// Corners of a length by width rectangle about center, turned clockwise by angle
        /// radians: 0 (-l, +w), 1 (+l, +w), 2 (+l, -w), 3 (-l, -w) in halves before turning, so
        /// 3-2 runs along the length and 3-0 along the width.
        /// </summary>
        public List<Vector2> RotateAngleSolveFourVertex(float length, float width, Vector2 center, double angle)
        {
            float hl = length / 2f;
            float hw = width / 2f;
            Vector2[] local = { new Vector2(-hl, hw), new Vector2(hl, hw), new Vector2(hl, -hw), new Vector2(-hl, -hw) };
            double cos = Math.Cos(angle);
            double sin = Math.Sin(angle);
            List<Vector2> corners = new List<Vector2>();
            foreach (Vector2 p in local)
            {
                corners.Add(new Vector2((float)(center.x + p.x * cos + p.y * sin), (float)(center.y - p.x * sin + p.y * cos)));
            }
            return corners;
        }

        /// <summary>
        /// Corners of the rectangle with half sizes halfX and halfY about center, clockwise from
        /// the top left.
        /// </summary>
        public List<Vector2> getPointsByLengthAndWidth(Vector2 center, float halfX, float halfY)
        {
            return new List<Vector2>
            {
                new Vector2(center.x - halfX, center.y + halfY),
                new Vector2(center.x + halfX, center.y + halfY),
                new Vector2(center.x + halfX, center.y - halfY),
                new Vector2(center.x - halfX, center.y - halfY),
            };
        }

        /// <summary>
        /// True when point lies on the segment begin-end, within 0.1 of it.
        /// </summary>
        public bool CheckPointInSegment(Vector2 begin, Vector2 end, Vector2 point)
        {
            if (Vector2.Distance(begin, end) < 1e-6f)
            {
                return Vector2.Distance(begin, point) <= OnLineTolerance;
            }
            float t = ProjectionParameter(begin, end, point);
            float slack = OnLineTolerance / Vector2.Distance(begin, end);
            return t >= -slack && t <= 1f + slack && GetPointToLineDistance(begin, end, point) <= OnLineTolerance;
        }

        /// <summary>
        /// True when the three points lie on one straight line.
        /// </summary>
        public bool ThreePointInLine(Vector2 a, Vector2 b, Vector2 c)
        {
            float longest = Math.Max(Vector2.Distance(a, b), Math.Max(Vector2.Distance(a, c), Vector2.Distance(b, c)));
            if (longest < 1e-6f)
            {
                return true;
            }
            return Math.Abs(Cross(b - a, c - a)) / longest <= OnLineTolerance;
        }

        /// <summary>
        /// True when c lies on the line through a and b, inside the segment or on its extension.
        /// </summary>
        public bool isPointOnSegmentOrLine(Vector2 a, Vector2 b, Vector2 c)
        {
            if (Vector2.Distance(a, b) < 1e-6f)
            {
                return Vector2.Distance(a, c) <= OnLineTolerance;
            }
            return GetPointToLineDistance(a, b, c) <= OnLineTolerance;
        }

        /// <summary>
        /// Edge test of a ray cast to +x from (x, y) against the edge (x1, y1)-(x2, y2): 2 when
        /// the point lies on the edge, 0 when the ray crosses it, 1 otherwise.
        /// </summary>
        public int IsPointInLine(float x, float y, float x1, float y1, float x2, float y2)
        {
            if (CheckPointInSegment(new Vector2(x1, y1), new Vector2(x2, y2), new Vector2(x, y)))
            {
                return 2;
            }
            if ((y1 > y) != (y2 > y))
            {
                float crossX = x1 + (y - y1) * (x2 - x1) / (y2 - y1);
                if (crossX > x)
                {
                    return 0;
                }
            }
            return 1;
        }

        /// <summary>
        /// True when point lies outside the polygon; a point on an edge counts as inside.
        /// </summary>
        public bool TriangleInPolygonOuterOther(List<Vector2> polygon, Vector2 point)
        {
            int crossings = 0;
            for (int i = 0; i < polygon.Count; i++)
            {
                Vector2 p1 = polygon[i];
                Vector2 p2 = polygon[(i + 1) % polygon.Count];
                int edge = IsPointInLine(point.x, point.y, p1.x, p1.y, p2.x, p2.y);
                if (edge == 2)
                {
                    return false;
                }
                if (edge == 0)
                {
                    crossings++;
                }
            }
            return crossings % 2 == 0;
        }

        /// <summary>
        /// True when the outline runs clockwise (x right, y up).
        /// </summary>
        public bool JudgeClockwise(List<Vector2> points)
        {
            return SignedArea(points) < 0f;
        }

        /// <summary>
        /// Area enclosed by the outline.
        /// </summary>
        public float PolygonAreas(Vector2[] points)
        {
            return Math.Abs(SignedArea(points));
        }

        /// <summary>
        /// Area enclosed by the outline.
        /// </summary>
        public float PolygonArea(Vector2[] points)
        {
            return Math.Abs(SignedArea(points));
        }

        /// <summary>
        /// Triangles of a simple polygon by ear clipping, as indices into points, each triangle
        /// clockwise (x right, y up) so that it faces a 2D camera or, laid on x/z, faces up.
        /// </summary>
        public int[] TriangulatePolygon(Vector2[] points)
        {
            List<int> result = new List<int>();
            int n = points.Length;
            if (n < 3)
            {
                return result.ToArray();
            }
            // Work on a counter-clockwise index ring.
            List<int> ring = new List<int>();
            bool ccw = SignedArea(points) > 0f;
            for (int i = 0; i < n; i++)
            {
                ring.Add(ccw ? i : n - 1 - i);
            }
            int guard = 2 * n;
            int v = 0;
            while (ring.Count > 2 && guard-- > 0)
            {
                int count = ring.Count;
                int a = ring[(v + count - 1) % count];
                int b = ring[v % count];
                int c = ring[(v + 1) % count];
                if (IsEar(points, ring, a, b, c))
                {
                    result.Add(a);
                    result.Add(c);
                    result.Add(b);
                    ring.RemoveAt(v % count);
                    guard = 2 * ring.Count;
                }
                else
                {
                    v++;
                }
                v %= ring.Count;
            }
            return result.ToArray();
        }

        /// <summary>
        /// Crossing of the lines a-b and c-d; Vector2.zero for parallel lines.
        /// </summary>
        public Vector2 GetSegmentIntersection(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
        {
            Vector2 point;
            LineCrossing(a, b, c, d, out point);
            return point;
        }

        /// <summary>
        /// Crossing of the lines a-b and c-d in point (zero when parallel); returns 1 when it lies
        /// on both segments, otherwise 0.
        /// </summary>
        public int GetIntersections(Vector2 a, Vector2 b, Vector2 c, Vector2 d, out Vector2 point)
        {
            if (!LineCrossing(a, b, c, d, out point))
            {
                return 0;
            }
            return OnBothSegments(a, b, c, d, point) ? 1 : 0;
        }

        /// <summary>
        /// Crossing of the lines a-b and c-d in point; returns 0 for parallel lines, 1 when the
        /// crossing lies on both segments and -1 when it lies outside them.
        /// </summary>
        public int GetIntersection(Vector2 a, Vector2 b, Vector2 c, Vector2 d, out Vector2 point)
        {
            if (!LineCrossing(a, b, c, d, out point))
            {
                return 0;
            }
            return OnBothSegments(a, b, c, d, point) ? 1 : -1;
        }

        /// <summary>
        /// True when the segments a-b and c-d cross; point is the crossing.
        /// </summary>
        public bool GetCrossPoint(Vector2 a, Vector2 b, Vector2 c, Vector2 d, out Vector2 point)
        {
            return GetIntersections(a, b, c, d, out point) == 1;
        }

        /// <summary>
        /// True when the segments a-b and c-d touch or cross.
        /// </summary>
        public bool CheckLineIntersection(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
        {
            float d1 = Cross(d - c, a - c);
            float d2 = Cross(d - c, b - c);
            float d3 = Cross(b - a, c - a);
            float d4 = Cross(b - a, d - a);
            if (((d1 > 0f && d2 < 0f) || (d1 < 0f && d2 > 0f)) && ((d3 > 0f && d4 < 0f) || (d3 < 0f && d4 > 0f)))
            {
                return true;
            }
            return (d1 == 0f && InBox(c, d, a)) || (d2 == 0f && InBox(c, d, b)) || (d3 == 0f && InBox(a, b, c)) || (d4 == 0f && InBox(a, b, d));
        }

        /// <summary>
        /// Crossing of the line l1-l2 with the plane through v1, v2 and v3; Vector3.zero when the
        /// line runs parallel to the plane.
        /// </summary>
        public Vector3 getLinePlanePoint(Vector3 l1, Vector3 l2, Vector3 v1, Vector3 v2, Vector3 v3)
        {
            Vector3 normal = Vector3.Cross(v2 - v1, v3 - v1);
            Vector3 dir = l2 - l1;
            float denom = Vector3.Dot(normal, dir);
            if (Math.Abs(denom) < 1e-9f)
            {
                return Vector3.zero;
            }
            float t = Vector3.Dot(normal, v1 - l1) / denom;
            return l1 + dir * t;
        }

        /// <summary>
        /// Distance from point to the segment begin-end.
        /// </summary>
        public float GetMinDistance(Vector2 begin, Vector2 end, Vector2 point)
        {
            float t = Math.Max(0f, Math.Min(1f, ProjectionParameter(begin, end, point)));
            return Vector2.Distance(point, begin + (end - begin) * t);
        }

        /// <summary>
        /// Distance from point to the line through begin and end.
        /// </summary>
        public float GetPointToLineDistance(Vector2 begin, Vector2 end, Vector2 point)
        {
            float length = Vector2.Distance(begin, end);
            if (length < 1e-6f)
            {
                return Vector2.Distance(begin, point);
            }
            return Math.Abs(Cross(end - begin, point - begin)) / length;
        }

        /// <summary>
        /// Snaps point onto the segment begin-end when its perpendicular foot lies on the segment
        /// within distance; adsorbed tells whether it did, and result is the foot or point itself.
        /// </summary>
        public void GetPointIsAdsorbsSegment(Vector2 begin, Vector2 end, Vector2 point, float distance, out Vector2 result, out bool adsorbed)
        {
            bool inSegment;
            Vector2 foot = GetVerticalIntersectionPoint(begin, end, point, out inSegment);
            adsorbed = inSegment && Vector2.Distance(foot, point) <= distance;
            result = adsorbed ? foot : point;
        }

        /// <summary>
        /// Whether the line from point to mouse runs within tolerance degrees of horizontal
        /// (horizontal) or of vertical (vertical).
        /// </summary>
        public void CheckPointHorizontalAndVertical(Vector2 point, Vector2 mouse, out bool horizontal, out bool vertical, float tolerance)
        {
            float angle = anglefromLine(point, mouse) % 180f;
            horizontal = angle <= tolerance || angle >= 180f - tolerance;
            vertical = Math.Abs(angle - 90f) <= tolerance;
        }

        /// <summary>
        /// Distance from a line within which a point counts as lying on it.
        /// </summary>
        private const float OnLineTolerance = 0.1f;

        private static float Cross(Vector2 u, Vector2 v)
        {
            return u.x * v.y - u.y * v.x;
        }

        private static Vector2 LeftNormal(Vector2 begin, Vector2 end)
        {
            Vector2 dir = (end - begin).normalized;
            return new Vector2(-dir.y, dir.x);
        }

        private static float ProjectionParameter(Vector2 begin, Vector2 end, Vector2 point)
        {
            Vector2 dir = end - begin;
            float lengthSq = dir.sqrMagnitude;
            if (lengthSq == 0f)
            {
                return 0f;
            }
            return Vector2.Dot(point - begin, dir) / lengthSq;
        }

        private static float SignedArea(IList<Vector2> points)
        {
            double sum = 0;
            for (int i = 0; i < points.Count; i++)
            {
                Vector2 p = points[i];
                Vector2 q = points[(i + 1) % points.Count];
                sum += (double)p.x * q.y - (double)q.x * p.y;
            }
            return (float)(sum / 2.0);
        }

        private static bool LineCrossing(Vector2 a, Vector2 b, Vector2 c, Vector2 d, out Vector2 point)
        {
            double rx = b.x - a.x, ry = b.y - a.y, sx = d.x - c.x, sy = d.y - c.y;
            double denom = rx * sy - ry * sx;
            if (Math.Abs(denom) < 1e-9)
            {
                point = Vector2.zero;
                return false;
            }
            double t = ((c.x - a.x) * sy - (c.y - a.y) * sx) / denom;
            point = new Vector2((float)(a.x + t * rx), (float)(a.y + t * ry));
            return true;
        }

        private static bool OnBothSegments(Vector2 a, Vector2 b, Vector2 c, Vector2 d, Vector2 p)
        {
            return InBox(a, b, p) && InBox(c, d, p);
        }

        private static bool InBox(Vector2 a, Vector2 b, Vector2 p)
        {
            const float eps = 1e-3f;
            return p.x >= Math.Min(a.x, b.x) - eps && p.x <= Math.Max(a.x, b.x) + eps
                && p.y >= Math.Min(a.y, b.y) - eps && p.y <= Math.Max(a.y, b.y) + eps;
        }

        private static bool IsEar(Vector2[] points, List<int> ring, int a, int b, int c)
        {
            Vector2 pa = points[a], pb = points[b], pc = points[c];
            if (Cross(pb - pa, pc - pa) <= 0f)
            {
                return false;
            }
            foreach (int i in ring)
            {
                if (i == a || i == b || i == c)
                {
                    continue;
                }
                Vector2 p = points[i];
                if (Cross(pb - pa, p - pa) >= 0f && Cross(pc - pb, p - pb) >= 0f && Cross(pa - pc, p - pc) >= 0f)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
