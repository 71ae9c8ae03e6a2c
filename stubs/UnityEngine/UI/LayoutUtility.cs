// Stands in for the engine's UnityEngine.UI.LayoutUtility: an object's minimum and preferred sizes, the largest that
// its layout elements (text, layout groups) report.
using System.Linq;

namespace UnityEngine.UI
{
    public static class LayoutUtility
    {
        static float Largest(RectTransform rect, System.Func<ILayoutElement, float> size)
        {
            return rect.GetComponents<ILayoutElement>().Where(e => !(e is Behaviour b) || b.isActiveAndEnabled).Select(size).DefaultIfEmpty(0f).Max();
        }

        public static float GetMinSize(RectTransform rect, int axis)
        {
            return Largest(rect, e => axis == 0 ? e.minWidth : e.minHeight);
        }

        public static float GetPreferredSize(RectTransform rect, int axis)
        {
            return Mathf.Max(GetMinSize(rect, axis), Largest(rect, e => axis == 0 ? e.preferredWidth : e.preferredHeight));
        }
    }
}
