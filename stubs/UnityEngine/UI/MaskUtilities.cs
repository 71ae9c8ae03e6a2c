// Stands in for the engine's UnityEngine.UI.MaskUtilities: finds the canvas and counts the masks above a UI object.
namespace UnityEngine.UI
{
    public class MaskUtilities
    {
        // The outermost canvas above the transform.
        public static Transform FindRootSortOverrideCanvas(Transform start)
        {
            Canvas found = null;
            for (Transform t = start; t != null; t = t.parent)
            {
                Canvas c = t.GetComponent<Canvas>();
                if (c != null && c.isActiveAndEnabled)
                {
                    found = c;
                }
            }
            return found != null ? found.transform : null;
        }

        // The number of active masks from the transform up to stopAfter.
        public static int GetStencilDepth(Transform transform, Transform stopAfter)
        {
            int depth = 0;
            if (transform == stopAfter)
            {
                return depth;
            }
            for (Transform t = transform.parent; t != null; t = t.parent)
            {
                Mask m = t.GetComponent<Mask>();
                if (m != null && m.IsActive())
                {
                    depth++;
                }
                if (t == stopAfter)
                {
                    break;
                }
            }
            return depth;
        }
    }
}
