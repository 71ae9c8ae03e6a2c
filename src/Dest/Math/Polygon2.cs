using UnityEngine;

namespace Dest.Math
{
    /// <summary>
    /// Closed 2D polygon. Edge i runs from vertex i to vertex i + 1 (the last back to the first);
    /// after vertices are changed through the indexer, UpdateEdges must be called before the tests.
    /// </summary>
    public class Polygon2
    {
        private readonly Vector2[] _vertices;
        private readonly Vector2[] _edges;

        public Polygon2(int vertexCount)
        {
            _vertices = new Vector2[vertexCount];
            _edges = new Vector2[vertexCount];
        }

        public Polygon2(Vector2[] vertices)
        {
            _vertices = (Vector2[])vertices.Clone();
            _edges = new Vector2[vertices.Length];
            UpdateEdges();
        }

        public int VertexCount
        {
            get { return _vertices.Length; }
        }

        public Vector2 this[int index]
        {
            get { return _vertices[index]; }
            set { _vertices[index] = value; }
        }

        /// <summary>
        /// Rebuilds the edges from the current vertices.
        /// </summary>
        public void UpdateEdges()
        {
            for (int i = 0; i < _vertices.Length; i++)
            {
                _edges[i] = _vertices[(i + 1) % _vertices.Length] - _vertices[i];
            }
        }

        /// <summary>
        /// True when point lies inside the polygon, which must not cross itself (even-odd rule).
        /// </summary>
        public bool ContainsSimple(Vector2 point)
        {
            bool inside = false;
            for (int i = 0; i < _vertices.Length; i++)
            {
                Vector2 a = _vertices[i];
                Vector2 b = a + _edges[i];
                if ((a.y > point.y) != (b.y > point.y) && point.x < (b.x - a.x) * (point.y - a.y) / (b.y - a.y) + a.x)
                {
                    inside = !inside;
                }
            }
            return inside;
        }

        /// <summary>
        /// True when no corner turns against the winding by more than threshold (as a cross product
        /// of the edges). The winding comes from the signed area; None when the area is zero.
        /// </summary>
        public bool IsConvex(out Orientations orientation, float threshold = 1e-5f)
        {
            float area = 0;
            for (int i = 0; i < _vertices.Length; i++)
            {
                Vector2 a = _vertices[i];
                Vector2 b = a + _edges[i];
                area += a.x * b.y - b.x * a.y;
            }
            orientation = area > 0 ? Orientations.CCW : area < 0 ? Orientations.CW : Orientations.None;
            if (orientation == Orientations.None)
            {
                return false;
            }
            float sign = orientation == Orientations.CCW ? 1 : -1;
            for (int i = 0; i < _vertices.Length; i++)
            {
                Vector2 e0 = _edges[i];
                Vector2 e1 = _edges[(i + 1) % _vertices.Length];
                if (sign * (e0.x * e1.y - e0.y * e1.x) < -threshold)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
