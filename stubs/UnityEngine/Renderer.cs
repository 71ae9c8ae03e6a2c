// Stands in for the engine's UnityEngine.Renderer: materials and world bounds of what would be drawn.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] m_Materials = new Material[0];

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set { m_Materials = new[] { value }; }
        }

        // This renderer's own copy of its first material, made on first use.
        public Material material
        {
            get
            {
                if (m_Materials.Length == 0 || m_Materials[0] == null)
                {
                    // A renderer without a material gets a default one of its own, as the engine gives it.
                    material = new Material(Shader.Find("Standard"));
                }
                m_Materials[0] = Own(m_Materials[0]);
                return m_Materials[0];
            }
            set
            {
                if (m_Materials.Length == 0)
                {
                    m_Materials = new Material[1];
                }
                m_Materials[0] = value;
                if (value != null)
                {
                    value.owner = this;
                }
            }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_Materials.Length; i++)
                {
                    if (m_Materials[i] != null)
                    {
                        m_Materials[i] = Own(m_Materials[i]);
                    }
                }
                return (Material[])m_Materials.Clone();
            }
            set
            {
                m_Materials = value == null ? new Material[0] : (Material[])value.Clone();
                foreach (Material m in m_Materials)
                {
                    if (m != null)
                    {
                        m.owner = this;
                    }
                }
            }
        }

        private Material Own(Material m)
        {
            if (m.owner == this)
            {
                return m;
            }
            Material copy = Instantiate(m);
            copy.name = m.name + " (Instance)";
            copy.owner = this;
            return copy;
        }

        // The world-space box around the mesh of this object's MeshFilter (a point at the object without one).
        public Bounds bounds
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                if (filter == null || filter.sharedMesh == null)
                {
                    return new Bounds(transform.position, Vector3.zero);
                }
                return ToWorld(transform, filter.sharedMesh.bounds);
            }
        }

        // The world-space box around a local box's eight corners.
        internal static Bounds ToWorld(Transform t, Bounds local)
        {
            Vector3 min = local.min;
            Vector3 max = local.max;
            Bounds result = new Bounds(t.TransformPoint(min), Vector3.zero);
            for (int i = 1; i < 8; i++)
            {
                result.Encapsulate(t.TransformPoint(new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z)));
            }
            return result;
        }
    }
}
