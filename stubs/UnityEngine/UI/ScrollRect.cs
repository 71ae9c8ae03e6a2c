// Stands in for the engine's UnityEngine.UI.ScrollRect: moves its content inside its own rectangle by drag and wheel,
// kept within the content's bounds; the vertical normalized position reads and sets where the view is;
// onValueChanged follows every move of the content, once a frame.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Unlike Unity's ScrollRect, this stub has no viewport, no scrollbars, no movement type and no
    /// horizontal or vertical switches. The view is always its own rectangle, both axes always
    /// move, and the content is always held in bounds with no elastic overshoot.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        [SerializeField]
        private RectTransform m_Content;
        /// <summary>
        /// inertia and decelerationRate are only stored here. Unity keeps the content gliding after
        /// a drag and slows it at this rate, while this stub stops it when the drag ends.
        /// </summary>
        [SerializeField]
        private bool m_Inertia = true;
        [SerializeField]
        private float m_DecelerationRate = 0.135f;
        [SerializeField]
        private float m_ScrollSensitivity = 1f;
        [SerializeField]
        private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        private bool m_Dragging;
        private Vector2 m_PointerStart;
        private Vector2 m_ContentStart;
        private Vector2? m_PrevPosition;

        public RectTransform content
        {
            get { return Part(ref m_Content, "Content"); }
            set { m_Content = value; }
        }

        public bool inertia
        {
            get { return m_Inertia; }
            set { m_Inertia = value; }
        }

        public float decelerationRate
        {
            get { return m_DecelerationRate; }
            set { m_DecelerationRate = value; }
        }

        public float scrollSensitivity
        {
            get { return m_ScrollSensitivity; }
            set { m_ScrollSensitivity = value; }
        }

        public ScrollRectEvent onValueChanged
        {
            get { return m_OnValueChanged; }
            set { m_OnValueChanged = value; }
        }

        RectTransform viewRect
        {
            get { return (RectTransform)transform; }
        }

        // The view's rectangle and the content's bounds, both in the view's space.
        void Bounds(out Rect view, out Rect bounds)
        {
            view = viewRect.rect;
            var corners = new Vector3[4];
            content.GetWorldCorners(corners);
            Vector2 min = new Vector2(float.MaxValue, float.MaxValue);
            Vector2 max = new Vector2(float.MinValue, float.MinValue);
            foreach (Vector3 c in corners)
            {
                Vector2 p = viewRect.InverseTransformPoint(c);
                min = new Vector2(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y));
                max = new Vector2(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y));
            }
            bounds = new Rect(min.x, min.y, max.x - min.x, max.y - min.y);
        }

        static float Min(Rect r, int axis)
        {
            return axis == 0 ? r.x : r.y;
        }

        static float Size(Rect r, int axis)
        {
            return axis == 0 ? r.width : r.height;
        }

        float GetNormalized(int axis)
        {
            Rect view, bounds;
            Bounds(out view, out bounds);
            if (Size(bounds, axis) <= Size(view, axis))
            {
                return Min(view, axis) > Min(bounds, axis) ? 1f : 0f;
            }
            return (Min(view, axis) - Min(bounds, axis)) / (Size(bounds, axis) - Size(view, axis));
        }

        public float verticalNormalizedPosition
        {
            get { return GetNormalized(1); }
            set
            {
                Rect view, bounds;
                Bounds(out view, out bounds);
                Vector3 p = content.localPosition;
                p.y += view.y - value * (bounds.height - view.height) - bounds.y;
                content.localPosition = p;
            }
        }

        /// <summary>
        /// Unity's normalizedPosition can also be set, and Unity has horizontalNormalizedPosition
        /// too; here only the vertical position has a setter.
        /// </summary>
        public Vector2 normalizedPosition
        {
            get { return new Vector2(GetNormalized(0), GetNormalized(1)); }
        }

        // Moves the content to a position (in its parent's space) within its bounds: content larger than the view may
        // not leave a gap at its start (left, top) or end.
        void MoveContent(Vector2 position)
        {
            Rect view, bounds;
            Bounds(out view, out bounds);
            Vector2 delta = position - content.anchoredPosition;
            float left = bounds.x + delta.x;
            float right = left + bounds.width;
            if (left > view.x)
            {
                position.x += view.x - left;
            }
            else if (right < view.x + view.width)
            {
                position.x += view.x + view.width - right;
            }
            float bottom = bounds.y + delta.y;
            float top = bottom + bounds.height;
            if (top < view.y + view.height)
            {
                position.y += view.y + view.height - top;
            }
            else if (bottom > view.y)
            {
                position.y += view.y - bottom;
            }
            content.anchoredPosition = position;
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive())
            {
                m_Dragging = RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out m_PointerStart);
                m_ContentStart = content.anchoredPosition;
            }
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            Vector2 local;
            if (m_Dragging && eventData.button == PointerEventData.InputButton.Left && IsActive()
                && RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out local))
            {
                MoveContent(m_ContentStart + (local - m_PointerStart));
            }
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                m_Dragging = false;
            }
        }

        // A wheel turn up moves the content down, to show what is above.
        public virtual void OnScroll(PointerEventData data)
        {
            if (IsActive())
            {
                Vector2 delta = data.scrollDelta;
                delta.y *= -1f;
                MoveContent(content.anchoredPosition + delta * m_ScrollSensitivity);
            }
        }

        protected virtual void LateUpdate()
        {
            Vector2 position = content.anchoredPosition;
            if (m_PrevPosition.HasValue && m_PrevPosition.Value != position)
            {
                m_OnValueChanged.Invoke(normalizedPosition);
            }
            m_PrevPosition = position;
        }
    }
}
