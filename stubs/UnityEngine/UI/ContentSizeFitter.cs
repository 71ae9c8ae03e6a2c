// Stands in for the engine's UnityEngine.UI.ContentSizeFitter: sizes its rectangle to its minimum or preferred size.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode
        {
            Unconstrained = 0,
            MinSize = 1,
            PreferredSize = 2
        }

        [SerializeField]
        private FitMode m_HorizontalFit = FitMode.Unconstrained;
        [SerializeField]
        private FitMode m_VerticalFit = FitMode.Unconstrained;

        public FitMode horizontalFit
        {
            get { return m_HorizontalFit; }
            set { m_HorizontalFit = value; }
        }

        public FitMode verticalFit
        {
            get { return m_VerticalFit; }
            set { m_VerticalFit = value; }
        }

        /// <summary>
        /// Unity's ContentSizeFitter has SetLayoutHorizontal and SetLayoutVertical, run by the
        /// layout system when the layout is marked dirty; this stub has one SetLayout for both
        /// axes, run every LateUpdate.
        /// </summary>
        public void SetLayout()
        {
            RectTransform rect = (RectTransform)transform;
            for (int axis = 0; axis < 2; axis++)
            {
                FitMode fit = axis == 0 ? m_HorizontalFit : m_VerticalFit;
                if (fit == FitMode.Unconstrained)
                {
                    continue;
                }
                float size = fit == FitMode.MinSize ? LayoutUtility.GetMinSize(rect, axis) : LayoutUtility.GetPreferredSize(rect, axis);
                float current = axis == 0 ? rect.rect.width : rect.rect.height;
                Vector2 delta = rect.sizeDelta;
                delta[axis] += size - current;
                if (delta != rect.sizeDelta)
                {
                    rect.sizeDelta = delta;
                }
            }
        }

        protected virtual void LateUpdate()
        {
            SetLayout();
        }
    }
}
