// Stands in for the engine's UnityEngine.Material: a shader and the property values set on it; draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private Dictionary<string, object> values = new Dictionary<string, object>();
        private HashSet<string> keywords = new HashSet<string>();
        private Shader m_Shader;
        private int m_RenderQueue = -1;

        // The renderer whose own copy this is (see Renderer.material).
        internal Renderer owner;

        public Material(Shader shader)
        {
            m_Shader = shader;
            name = shader != null ? shader.name : "";
        }

        public Shader shader
        {
            get { return m_Shader; }
            set
            {
                // A new shader brings its own queue.
                m_Shader = value;
                m_RenderQueue = -1;
            }
        }

        public int renderQueue
        {
            get { return m_RenderQueue >= 0 || m_Shader == null ? m_RenderQueue : m_Shader.renderQueue; }
            set { m_RenderQueue = value; }
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public Vector2 mainTextureScale
        {
            get { return GetTextureScale("_MainTex"); }
            set { SetTextureScale("_MainTex", value); }
        }

        public Vector2 mainTextureOffset
        {
            get { return GetTextureOffset("_MainTex"); }
            set { SetTextureOffset("_MainTex", value); }
        }

        // Every shader used here declares _Color and _MainTex; other properties count once set.
        public bool HasProperty(string name)
        {
            // Unity answers from the shader's declared properties, so a declared property reads
            // true before any Set call. Here it reads false until it is set.
            return name == "_Color" || name == "_MainTex" || values.ContainsKey(name) || values.ContainsKey(name + "_ST.scale");
        }

        private T Get<T>(string key, T fallback)
        {
            return values.TryGetValue(key, out object v) && v is T t ? t : fallback;
        }

        public void SetFloat(string name, float value) => values[name] = value;
        public float GetFloat(string name) => Get(name, 0f);
        public void SetInt(string name, int value) => values[name] = (float)value;
        public int GetInt(string name) => (int)Get(name, 0f);
        public void SetColor(string name, Color value) => values[name] = value;
        public Color GetColor(string name) => Get(name, Color.white);
        public void SetTexture(string name, Texture value) => values[name] = value;
        public Texture GetTexture(string name) => Get<Texture>(name, null);
        /// <summary>
        /// Unity keeps tiling and offset together as one Vector4 property named with an _ST suffix.
        /// Here they are two separate entries, so HasProperty of that _ST name stays false.
        /// </summary>
        public void SetTextureScale(string name, Vector2 value) => values[name + "_ST.scale"] = value;
        public Vector2 GetTextureScale(string name) => Get(name + "_ST.scale", Vector2.one);
        public void SetTextureOffset(string name, Vector2 value) => values[name + "_ST.offset"] = value;
        public Vector2 GetTextureOffset(string name) => Get(name + "_ST.offset", Vector2.zero);

        public void EnableKeyword(string keyword) => keywords.Add(keyword);
        public void DisableKeyword(string keyword) => keywords.Remove(keyword);

        public void CopyPropertiesFromMaterial(Material mat)
        {
            values = new Dictionary<string, object>(mat.values);
            keywords = new HashSet<string>(mat.keywords);
            m_RenderQueue = mat.m_RenderQueue;
        }

        // Activating a pass for GL drawing: nothing draws, so the pass always exists.
        public bool SetPass(int pass) => true;

        internal override Object CloneObject()
        {
            Material copy = (Material)base.CloneObject();
            copy.owner = null;
            copy.CopyPropertiesFromMaterial(this);
            return copy;
        }
    }
}
