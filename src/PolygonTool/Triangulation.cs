using System.Collections.Generic;
using DilitechUnityShare;
using UnityEngine;

namespace PolygonTool
{
    /// <summary>
    /// Cuts a simple polygon of 3D points lying in a plane square to the compare axle into
    /// triangles.
    /// </summary>
    public class Triangulation
    {
        private readonly List<Vector3> points;

        private CompareAxle compareAxle = CompareAxle.Z;

        public Triangulation(List<Vector3> points)
        {
            this.points = new List<Vector3>(points);
        }

        /// <summary>
        /// The axis the polygon's plane is square to; the points are read on the other two.
        /// </summary>
        public void SetCompareAxle(CompareAxle axle)
        {
            compareAxle = axle;
        }

        /// <summary>
        /// Triangle indices into the points, each clockwise in the plane, or null when ear
        /// clipping from this first point does not cut the whole outline.
        /// </summary>
        public int[] GetTriangles()
        {
            Vector2[] plane = new Vector2[points.Count];
            for (int i = 0; i < points.Count; i++)
            {
                Vector3 p = points[i];
                plane[i] = compareAxle == CompareAxle.X ? new Vector2(p.y, p.z) : compareAxle == CompareAxle.Y ? new Vector2(p.x, p.z) : new Vector2(p.x, p.y);
            }
            int[] triangles = new MathD().TriangulatePolygon(plane);
            return triangles.Length > 0 && triangles.Length == 3 * (points.Count - 2) ? triangles : null;
        }
    }
}
