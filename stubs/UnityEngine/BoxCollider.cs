// Stands in for the engine's UnityEngine.BoxCollider: a box in the object's local space; when added it fits
// the object's mesh, as the engine does.
using System.Collections.Generic;

namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        public BoxCollider()
        {
            Mesh mesh = gameObject != null ? gameObject.GetComponent<MeshFilter>()?.sharedMesh : null;
            if (mesh != null)
            {
                center = mesh.bounds.center;
                size = mesh.bounds.size;
            }
        }

        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds => Renderer.ToWorld(transform, new Bounds(center, size));

        internal override IEnumerable<Vector3[]> WorldTriangles()
        {
            Vector3[] corners = new Vector3[8];
            Vector3 half = size * 0.5f;
            for (int i = 0; i < 8; i++)
            {
                corners[i] = transform.TransformPoint(center + new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z));
            }
            Vector3 middle = transform.TransformPoint(center);
            // Each face as corner indices, split into two triangles turned to face outwards.
            int[][] faces = { new[] { 0, 2, 6, 4 }, new[] { 1, 3, 7, 5 }, new[] { 0, 1, 5, 4 }, new[] { 2, 3, 7, 6 }, new[] { 0, 1, 3, 2 }, new[] { 4, 5, 7, 6 } };
            foreach (int[] f in faces)
            {
                yield return Outward(corners[f[0]], corners[f[1]], corners[f[2]], middle);
                yield return Outward(corners[f[0]], corners[f[2]], corners[f[3]], middle);
                // A flat box (one size 0) is struck from either side, as the engine's box is.
                if (Mathf.Abs(Vector3.Dot(Vector3.Cross(corners[f[1]] - corners[f[0]], corners[f[2]] - corners[f[0]]), corners[f[0]] - middle)) < 1e-6f)
                {
                    yield return new[] { corners[f[0]], corners[f[2]], corners[f[1]] };
                    yield return new[] { corners[f[0]], corners[f[3]], corners[f[2]] };
                }
            }
        }

        private static Vector3[] Outward(Vector3 a, Vector3 b, Vector3 c, Vector3 middle)
        {
            Vector3 n = Vector3.Cross(b - a, c - a);
            return Vector3.Dot(n, (a + b + c) / 3f - middle) >= 0f ? new[] { a, b, c } : new[] { a, c, b };
        }
    }
}
