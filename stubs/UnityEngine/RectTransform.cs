// Stands in for the engine's UnityEngine.RectTransform: the UI layout rectangle (anchors, pivot, size delta and
// anchored position) worked out against the parent's rectangle, or the screen for a root.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        internal Vector2 anchorMinValue = new Vector2(0.5f, 0.5f);
        internal Vector2 anchorMaxValue = new Vector2(0.5f, 0.5f);
        internal Vector2 pivotValue = new Vector2(0.5f, 0.5f);
        internal Vector2 sizeDeltaValue = new Vector2(100f, 100f);

        public enum Edge
        {
            Left = 0,
            Right = 1,
            Top = 2,
            Bottom = 3
        }

        Vector2 ParentSize
        {
            get
            {
                RectTransform p = parentTransform as RectTransform;
                return p != null ? p.Size : new Vector2(Screen.width, Screen.height);
            }
        }

        Vector2 Size
        {
            get { return Vector2.Scale(ParentSize, anchorMaxValue - anchorMinValue) + sizeDeltaValue; }
        }

        // The anchor reference point in the parent's local space, which anchoredPosition is measured from.
        Vector2 AnchorPoint
        {
            get
            {
                RectTransform p = parentTransform as RectTransform;
                Vector2 size = ParentSize;
                Vector2 min = p != null ? -Vector2.Scale(p.pivotValue, size) : -0.5f * size;
                Vector2 anchor = anchorMinValue + Vector2.Scale(anchorMaxValue - anchorMinValue, pivotValue);
                return min + Vector2.Scale(size, anchor);
            }
        }

        public Rect rect
        {
            get
            {
                Vector2 size = Size;
                return new Rect(-pivotValue.x * size.x, -pivotValue.y * size.y, size.x, size.y);
            }
        }

        public Vector2 anchoredPosition
        {
            get { return (Vector2)localPos - AnchorPoint; }
            set
            {
                Vector2 p = AnchorPoint + value;
                localPosition = new Vector3(p.x, p.y, localPos.z);
            }
        }

        public Vector3 anchoredPosition3D
        {
            get { return new Vector3(anchoredPosition.x, anchoredPosition.y, localPos.z); }
            set
            {
                anchoredPosition = value;
                localPos.z = value.z;
            }
        }

        public Vector2 sizeDelta
        {
            get { return sizeDeltaValue; }
            set { Change(() => sizeDeltaValue = value); }
        }

        public Vector2 anchorMin
        {
            get { return anchorMinValue; }
            set { Change(() => anchorMinValue = value); }
        }

        public Vector2 anchorMax
        {
            get { return anchorMaxValue; }
            set { Change(() => anchorMaxValue = value); }
        }

        // Applies a layout change keeping this rectangle's and its descendants' anchored positions, as the engine does.
        void Change(System.Action change)
        {
            var kept = GetComponentsInChildren<RectTransform>(true).Where(r => r != this).ToDictionary(r => r, r => r.anchoredPosition);
            Vector2 own = anchoredPosition;
            change();
            foreach (KeyValuePair<RectTransform, Vector2> k in kept)
            {
                k.Key.anchoredPosition = k.Value;
            }
            anchoredPosition = own;
        }

        public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
        {
            int axis = edge == Edge.Top || edge == Edge.Bottom ? 1 : 0;
            bool end = edge == Edge.Top || edge == Edge.Right;
            Vector2 min = anchorMinValue;
            Vector2 max = anchorMaxValue;
            min[axis] = end ? 1f : 0f;
            max[axis] = min[axis];
            anchorMin = min;
            anchorMax = max;
            Vector2 delta = sizeDeltaValue;
            delta[axis] = size;
            sizeDelta = delta;
            Vector2 pos = anchoredPosition;
            pos[axis] = end ? -inset - size * (1f - pivotValue[axis]) : inset + size * pivotValue[axis];
            anchoredPosition = pos;
        }

        /// <summary>
        /// The engine logs an error and returns when the array is null or has fewer than four
        /// elements. This stub makes no such check, so such an array makes one of the assignments
        /// below throw.
        /// </summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            Rect r = rect;
            fourCornersArray[0] = TransformPoint(new Vector3(r.x, r.y, 0f));
            fourCornersArray[1] = TransformPoint(new Vector3(r.x, r.y + r.height, 0f));
            fourCornersArray[2] = TransformPoint(new Vector3(r.x + r.width, r.y + r.height, 0f));
            fourCornersArray[3] = TransformPoint(new Vector3(r.x + r.width, r.y, 0f));
        }
    }
}
