// Stands in for the engine's UnityEngine.UI.VerticalLayoutGroup: stacks its children top to bottom at their own sizes.
namespace UnityEngine.UI
{
    public class VerticalLayoutGroup : LayoutGroup
    {
        protected override float Needed(int axis)
        {
            float total = 0f;
            foreach (RectTransform c in rectChildren)
            {
                total = axis == 0 ? Mathf.Max(total, c.rect.width) : total + c.rect.height;
            }
            return total + (axis == 0 ? padding.horizontal : padding.vertical);
        }

        public override void SetLayout()
        {
            float y = padding.top;
            foreach (RectTransform c in rectChildren)
            {
                Rect r = c.rect;
                Place(c, 0, padding.left, r.width);
                Place(c, 1, y, r.height);
                // Children sit edge to edge, as this stub has no spacing setting, unlike the
                // engine's group.
                y += r.height;
            }
        }
    }
}
