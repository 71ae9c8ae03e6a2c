// Stands in for the engine's UnityEngine.UI.LayoutRebuilder: lays out a rectangle and everything below it at once,
// each object's own size first, then its children's places.
namespace UnityEngine.UI
{
    public class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            if (layoutRoot == null || !layoutRoot.gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (ContentSizeFitter fitter in layoutRoot.GetComponents<ContentSizeFitter>())
            {
                if (fitter.isActiveAndEnabled)
                {
                    fitter.SetLayout();
                }
            }
            foreach (LayoutGroup group in layoutRoot.GetComponents<LayoutGroup>())
            {
                if (group.isActiveAndEnabled)
                {
                    group.SetLayout();
                }
            }
            foreach (Transform child in layoutRoot)
            {
                ForceRebuildLayoutImmediate(child as RectTransform);
            }
        }
    }
}
