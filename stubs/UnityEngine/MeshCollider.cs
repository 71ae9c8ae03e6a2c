// Stands in for the engine's UnityEngine.MeshCollider: the triangles of a mesh; when added it takes the object's
// mesh, as the engine does. Rays test the mesh's own triangles also when convex is set.
using System.Collections.Generic;

namespace UnityEngine
{
    public class MeshCollider : Collider
    {
        public MeshCollider()
        {
            sharedMesh = gameObject != null ? gameObject.GetComponent<MeshFilter>()?.sharedMesh : null;
        }

        public Mesh sharedMesh { get; set; }
        public bool convex { get; set; }
        public bool inflateMesh { get; set; }
        public float skinWidth { get; set; } = 0.01f;

        public override Bounds bounds => sharedMesh == null ? new Bounds(transform.position, Vector3.zero) : Renderer.ToWorld(transform, sharedMesh.bounds);

        internal override IEnumerable<Vector3[]> WorldTriangles()
        {
            if (sharedMesh == null)
            {
                yield break;
            }
            Vector3[] v = sharedMesh.vertices;
            for (int i = 0; i < v.Length; i++)
            {
                v[i] = transform.TransformPoint(v[i]);
            }
            // A mirroring scale turns the winding over.
            Vector3 o = transform.TransformPoint(Vector3.zero);
            bool mirrored = Vector3.Dot(Vector3.Cross(transform.TransformPoint(Vector3.right) - o, transform.TransformPoint(Vector3.up) - o), transform.TransformPoint(Vector3.forward) - o) < 0f;
            int[] t = sharedMesh.triangles;
            for (int i = 0; i + 2 < t.Length; i += 3)
            {
                yield return mirrored ? new[] { v[t[i]], v[t[i + 2]], v[t[i + 1]] } : new[] { v[t[i]], v[t[i + 1]], v[t[i + 2]] };
            }
        }
    }
}
