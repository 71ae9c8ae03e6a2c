// Stands in for the engine's UnityEngine.UI.ScrollRect: moves its content inside the view (the viewport, else itself)
// by drag and wheel, kept within the content's bounds; normalized positions read and set where the view is;
// onValueChanged follows every move of the content, once a frame.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        [SerializeField]
        private RectTransform m_Content;
        private RectTransform m_Viewport;
        [SerializeField]
        private bool m_Horizontal = true;
        [SerializeField]
        private bool m_Vertical = true;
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
            get { return m_Content; }
            set { m_Content = value; }
        }

        public RectTransform viewport
        {
            get { return m_Viewport; }
            set { m_Viewport = value; }
        }

        public bool horizontal
        {
            get { return m_Horizontal; }
            set { m_Horizontal = value; }
        }

        public bool vertical
        {
            get { return m_Vertical; }
            set { m_Vertical = value; }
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
            get { return m_Viewport != null ? m_Viewport : (RectTransform)transform; }
        }

        // The view's rectangle and the content's bounds, both in the view's space.
        void Bounds(out Rect view, out Rect bounds)
        {
            RectTransform vr = viewRect;
            view = vr.rect;
            var corners = new Vector3[4];
            m_Content.GetWorldCorners(corners);
            Vector2 min = new Vector2(float.MaxValue, float.MaxValue);
            Vector2 max = new Vector2(float.MinValue, float.MinValue);
            foreach (Vector3 c in corners)
            {
                Vector2 p = vr.InverseTransformPoint(c);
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
            if (m_Content == null)
            {
                return 0f;
            }
            Rect view, bounds;
            Bounds(out view, out bounds);
            if (Size(bounds, axis) <= Size(view, axis))
            {
                return Min(view, axis) > Min(bounds, axis) ? 1f : 0f;
            }
            return (Min(view, axis) - Min(bounds, axis)) / (Size(bounds, axis) - Size(view, axis));
        }

        void SetNormalized(float value, int axis)
        {
            if (m_Content == null)
            {
                return;
            }
            Rect view, bounds;
            Bounds(out view, out bounds);
            float hidden = Size(bounds, axis) - Size(view, axis);
            float move = Min(view, axis) - value * hidden - Min(bounds, axis);
            Vector3 p = m_Content.localPosition;
            p[axis] += move;
            m_Content.localPosition = p;
        }

        public float horizontalNormalizedPosition
        {
            get { return GetNormalized(0); }
            set { SetNormalized(value, 0); }
        }

        public float verticalNormalizedPosition
        {
            get { return GetNormalized(1); }
            set { SetNormalized(value, 1); }
        }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set
            {
                SetNormalized(value.x, 0);
                SetNormalized(value.y, 1);
            }
        }

        // Moves the content to a position (in its parent's space), on the scrolling axes only and within its bounds:
        // content larger than the view may not leave a gap at its start (left, top) or end.
        void MoveContent(Vector2 position)
        {
            Vector2 old = m_Content.anchoredPosition;
            if (!m_Horizontal)
            {
                position.x = old.x;
            }
            if (!m_Vertical)
            {
                position.y = old.y;
            }
            Rect view, bounds;
            Bounds(out view, out bounds);
            Vector2 delta = position - old;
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
            m_Content.anchoredPosition = position;
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null)
            {
                return;
            }
            m_Dragging = RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out m_PointerStart);
            m_ContentStart = m_Content.anchoredPosition;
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

        // The wheel scrolls the content down for a turn up; a vertical-only view takes horizontal wheel turns too.
        public virtual void OnScroll(PointerEventData data)
        {
            if (!IsActive() || m_Content == null)
            {
                return;
            }
            Vector2 delta = data.scrollDelta;
            delta.y *= -1f;
            if (m_Vertical && !m_Horizontal)
            {
                if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
                {
                    delta.y = delta.x;
                }
                delta.x = 0f;
            }
            MoveContent(m_Content.anchoredPosition + delta * m_ScrollSensitivity);
        }

        protected virtual void LateUpdate()
        {
            if (m_Content == null)
            {
                return;
            }
            Vector2 position = m_Content.anchoredPosition;
            if (m_PrevPosition.HasValue && m_PrevPosition.Value != position)
            {
                m_OnValueChanged.Invoke(normalizedPosition);
            }
            m_PrevPosition = position;
        }
    }
}
