using System.Collections.Generic;
using UnityEngine;

namespace SweepLineNamespace
{
    /// <summary>
    /// One closed loop of points without holes, as the sweep-line tests read it.
    /// </summary>
    public class SimplePolygon
    {
        private readonly List<Vector2> points = new List<Vector2>();

        /// <summary>
        /// Each point's following neighbour, set by LinkNeighbors; point i and next[i] make an edge.
        /// </summary>
        internal Vector2[] next = new Vector2[0];

        internal List<Vector2> Points
        {
            get { return points; }
        }

        public void AddPoint(Vector2 point)
        {
            points.Add(point);
        }

        /// <summary>
        /// Reverses the points when the loop runs clockwise (negative signed area).
        /// </summary>
        public SimplePolygon MakeCounterClockwise()
        {
            if (GetLoopDir() == LoopDir.Clockwise)
            {
                points.Reverse();
            }
            return this;
        }

        /// <summary>
        /// Links every point to the one after it, the last one back to the first, making the edges.
        /// </summary>
        public void LinkNeighbors()
        {
            next = new Vector2[points.Count];
            for (int i = 0; i < points.Count; i++)
            {
                next[i] = points[(i + 1) % points.Count];
            }
        }

        private LoopDir GetLoopDir()
        {
            double area = 0;
            for (int i = 0; i < points.Count; i++)
            {
                Vector2 a = points[i];
                Vector2 b = points[(i + 1) % points.Count];
                area += (double)a.x * b.y - (double)b.x * a.y;
            }
            return area < 0 ? LoopDir.Clockwise : LoopDir.Counterclockwise;
        }
    }
}
