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

        public override Texture mainTexture
        {
            get { return m_Texture; }
        }

        public void SetNativeSize()
        {
            if (m_Texture != null)
            {
                rectTransform.sizeDelta = new Vector2(m_Texture.width, m_Texture.height);
            }
        }
    }
}
