using System;
using System.Collections.Generic;
using UnityEngine;

namespace SweepLineNamespace
{
    /// <summary>
    /// Sweeps a vertical line across two polygons to tell whether their insides overlap.
    /// </summary>
    public class SweepLineAlg
    {
        private const double Eps = 1e-3;

        /// <summary>
        /// True when the insides of a and b share some area. The line stops at every vertex and at
        /// every crossing of an edge of a with an edge of b; between two stops the edge order does
        /// not change, so one look in the middle of each gap decides it. Polygons that only touch
        /// along an edge or at a point do not overlap. Both must be counter-clockwise and linked.
        /// </summary>
        public bool CrossWith(SimplePolygon a, SimplePolygon b)
        {
            List<double> stops = new List<double>();
            foreach (Vector2 p in a.Points)
            {
                stops.Add(p.x);
            }
            foreach (Vector2 p in b.Points)
            {
                stops.Add(p.x);
            }
            for (int i = 0; i < a.next.Length; i++)
            {
                for (int j = 0; j < b.next.Length; j++)
                {
                    double x;
                    if (CrossX(a.Points[i], a.next[i], b.Points[j], b.next[j], out x))
                    {
                        stops.Add(x);
                    }
                }
            }
            stops.Sort();

            for (int i = 0; i + 1 < stops.Count; i++)
            {
                if (stops[i + 1] - stops[i] < Eps)
                {
                    continue;
                }
                double x = (stops[i] + stops[i + 1]) / 2;
                List<double[]> spansA = Spans(a, x);
                List<double[]> spansB = Spans(b, x);
                foreach (double[] sa in spansA)
                {
                    foreach (double[] sb in spansB)
                    {
                        if (Math.Min(sa[1], sb[1]) - Math.Max(sa[0], sb[0]) > Eps)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// The stretches of the vertical line at x that lie inside the polygon, each as {low, high}.
        /// On a counter-clockwise loop an edge running to +x has the inside above it, so going up
        /// the line enters there (In) and leaves at edges running to -x (Out).
        /// </summary>
        private List<double[]> Spans(SimplePolygon polygon, double x)
        {
            List<KeyValuePair<double, InOut>> hits = new List<KeyValuePair<double, InOut>>();
            for (int i = 0; i < polygon.next.Length; i++)
            {
                Vector2 p = polygon.Points[i];
                Vector2 q = polygon.next[i];
                if (Math.Min(p.x, q.x) < x && x < Math.Max(p.x, q.x))
                {
                    double y = p.y + (q.y - p.y) * (x - p.x) / (q.x - p.x);
                    hits.Add(new KeyValuePair<double, InOut>(y, q.x > p.x ? InOut.In : InOut.Out));
                }
            }
            hits.Sort((h1, h2) => h1.Key.CompareTo(h2.Key));

            List<double[]> spans = new List<double[]>();
            int depth = 0;
            double low = 0;
            foreach (KeyValuePair<double, InOut> hit in hits)
            {
                if (hit.Value == InOut.In)
                {
                    if (depth++ == 0)
                    {
                        low = hit.Key;
                    }
                }
                else if (--depth == 0)
                {
                    spans.Add(new double[] { low, hit.Key });
                }
            }
            return spans;
        }

        /// <summary>
        /// The x where segments p1-p2 and q1-q2 meet, if they do and are not parallel.
        /// </summary>
        private bool CrossX(Vector2 p1, Vector2 p2, Vector2 q1, Vector2 q2, out double x)
        {
            x = 0;
            double rx = p2.x - p1.x, ry = p2.y - p1.y;
            double sx = q2.x - q1.x, sy = q2.y - q1.y;
            double denom = rx * sy - ry * sx;
            if (Math.Abs(denom) < 1e-12)
            {
                return false;
            }
            double t = ((q1.x - p1.x) * sy - (q1.y - p1.y) * sx) / denom;
            double u = ((q1.x - p1.x) * ry - (q1.y - p1.y) * rx) / denom;
            if (t < 0 || t > 1 || u < 0 || u > 1)
            {
                return false;
            }
            x = p1.x + t * rx;
            return true;
        }
    }
}
