// Stands in for the engine's UnityEngine.UI.RawImage: shows a texture; holds the texture.
namespace UnityEngine.UI
{
    public class RawImage : MaskableGraphic
    {
        [SerializeField]
        private Texture m_Texture;

        public Texture texture
        {
            get { return m_Texture; }
            set { m_Texture = value; }
        }

        // Without a texture the engine draws its 4x4 white texture.
        public override Texture mainTexture
        {
            get
            {
                if (m_Texture == null && white == null)
                {
                    white = new Texture2D(4, 4);
                    white.SetPixels(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Repeat(Color.white, 16)));
                    white.Apply();
                }
                return m_Texture == null ? white : m_Texture;
            }
        }

        private static Texture2D white;

        public void SetNativeSize()
        {
            if (m_Texture != null)
            {
                rectTransform.sizeDelta = new Vector2(m_Texture.width, m_Texture.height);
            }
        }
    }
}
