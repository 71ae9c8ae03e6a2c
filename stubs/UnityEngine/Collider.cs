// Stands in for the engine's UnityEngine.Collider: a shape physics rays can strike, as world-space triangles
// whose front faces face outwards.
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;

        public abstract Bounds bounds { get; }

        // Triangles in world space (three points each), with their index in the shape.
        internal abstract IEnumerable<Vector3[]> WorldTriangles();

        // The nearest front-facing triangle along the ray within maxDistance.
        internal bool Raycast(Ray ray, float maxDistance, out RaycastHit hit)
        {
            hit = new RaycastHit();
            bool found = false;
            int index = 0;
            foreach (Vector3[] tri in WorldTriangles())
            {
                if (HitTriangle(ray, tri[0], tri[1], tri[2], out float distance, out Vector3 normal) && distance <= maxDistance && (!found || distance < hit.distance))
                {
                    found = true;
                    hit.distance = distance;
                    hit.point = ray.GetPoint(distance);
                    hit.normal = normal;
                    hit.triangleIndex = this is MeshCollider ? index : -1;
                }
                index++;
            }
            if (found)
            {
                hit.collider = this;
            }
            return found;
        }

        // Ray against one triangle, struck from its front side only (the side Cross(b - a, c - a) points to).
        private static bool HitTriangle(Ray ray, Vector3 a, Vector3 b, Vector3 c, out float distance, out Vector3 normal)
        {
            distance = 0f;
            Vector3 e1 = b - a;
            Vector3 e2 = c - a;
            normal = Vector3.Cross(e1, e2).normalized;
            if (Vector3.Dot(ray.direction, normal) >= 0f)
            {
                return false;
            }
            Vector3 p = Vector3.Cross(ray.direction, e2);
            float det = Vector3.Dot(e1, p);
            if (System.Math.Abs(det) < 1E-12f)
            {
                return false;
            }
            Vector3 s = ray.origin - a;
            float u = Vector3.Dot(s, p) / det;
            if (u < 0f || u > 1f)
            {
                return false;
            }
            Vector3 q = Vector3.Cross(s, e1);
            float v = Vector3.Dot(ray.direction, q) / det;
            if (v < 0f || u + v > 1f)
            {
                return false;
            }
            distance = Vector3.Dot(e2, q) / det;
            return distance >= 0f;
        }
    }
}
