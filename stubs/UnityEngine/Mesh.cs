// Stands in for the engine's UnityEngine.Mesh: vertices, uvs, submesh triangles and bounds held in memory.
// Arrays are copied in and out and never changed in place, so copies of a mesh may share them.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Mesh : Object
    {
        private Vector3[] m_Vertices = new Vector3[0];
        private Vector2[] m_Uv = new Vector2[0];
        private List<int[]> m_SubMeshes = new List<int[]> { new int[0] };

        // The mesh filter whose own copy this is (see MeshFilter.mesh).
        internal MeshFilter owner;

        public Bounds bounds { get; set; }

        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set
            {
                m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone();
                if (m_Uv.Length != m_Vertices.Length)
                {
                    m_Uv = new Vector2[0];
                }
            }
        }

        public void SetVertices(List<Vector3> inVertices)
        {
            vertices = inVertices.ToArray();
        }

        public Vector2[] uv
        {
            get { return (Vector2[])m_Uv.Clone(); }
            set
            {
                if (value != null && value.Length != 0 && value.Length != m_Vertices.Length)
                {
                    Debug.LogError("Mesh.uv is out of bounds. The supplied array needs to be the same size as the Mesh.vertices array.");
                    return;
                }
                m_Uv = value == null ? new Vector2[0] : (Vector2[])value.Clone();
            }
        }

        // All submeshes' triangles in order; setting gives one submesh and refits the bounds.
        public int[] triangles
        {
            get { return m_SubMeshes.SelectMany(t => t).ToArray(); }
            set
            {
                int[] t = value ?? new int[0];
                if (!IndicesValid(t))
                {
                    return;
                }
                m_SubMeshes = new List<int[]> { (int[])t.Clone() };
                RecalculateBounds();
            }
        }

        public int subMeshCount => m_SubMeshes.Count;

        public int[] GetTriangles(int submesh) => (int[])m_SubMeshes[submesh].Clone();

        private bool IndicesValid(int[] t)
        {
            if (t.Length % 3 != 0 || t.Any(i => i < 0 || i >= m_Vertices.Length))
            {
                Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices.");
                return false;
            }
            return true;
        }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0)
            {
                bounds = new Bounds(Vector3.zero, Vector3.zero);
                return;
            }
            Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
            foreach (Vector3 v in m_Vertices)
            {
                b.Encapsulate(v);
            }
            bounds = b;
        }

        // Normals and tangents feed only shading, and nothing is drawn.
        public void RecalculateNormals()
        {
        }

        public void RecalculateTangents()
        {
        }

        public void Clear()
        {
            m_Vertices = new Vector3[0];
            m_Uv = new Vector2[0];
            m_SubMeshes = new List<int[]> { new int[0] };
        }

        internal override Object CloneObject()
        {
            Mesh copy = (Mesh)base.CloneObject();
            copy.owner = null;
            copy.m_SubMeshes = new List<int[]>(m_SubMeshes);
            return copy;
        }
    }
}
