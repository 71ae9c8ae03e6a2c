// Stands in for the engine's UnityEngine.UI.MaskableGraphic: a graphic that masks above it may clip.
namespace UnityEngine.UI
{
    public abstract class MaskableGraphic : Graphic
    {
        protected bool m_ShouldRecalculateStencil = true;
        protected Material m_MaskMaterial;
        protected int m_StencilValue;

        [SerializeField]
        private bool m_Maskable = true;

        public bool maskable
        {
            get { return m_Maskable; }
            set { m_Maskable = value; }
        }

        // The material used for drawing under the masks above; the stand-in draws nothing, so it is the base one.
        public virtual Material GetModifiedMaterial(Material baseMaterial)
        {
            return baseMaterial;
        }
    }
}
