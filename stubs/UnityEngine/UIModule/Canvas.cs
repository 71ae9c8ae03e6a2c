// Stands in for the engine's UnityEngine.Canvas: the root of a UI tree. Without a worldCamera it is a screen overlay
// whose rectangle covers the screen in pixels (scaled by scaleFactor); with one, screen points go through that camera.
namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        public int sortingOrder { get; set; }
        public float scaleFactor { get; set; } = 1f;

        internal bool isRootCanvas
        {
            get { return transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null; }
        }

        // Lays a root overlay canvas over the screen, as the engine keeps it.
        internal void FitScreen()
        {
            RectTransform rt = transform as RectTransform;
            if (rt == null || worldCamera != null || !isRootCanvas)
            {
                return;
            }
            float scale = scaleFactor > 0f ? scaleFactor : 1f;
            Vector2 size = new Vector2(Screen.width / scale, Screen.height / scale);
            if (rt.sizeDelta != size || rt.localScale.x != scale)
            {
                rt.anchorMin = Vector2.zero;
                rt.anchorMax = Vector2.zero;
                rt.sizeDelta = size;
                rt.localScale = new Vector3(scale, scale, scale);
                rt.rotation = Quaternion.identity;
                rt.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            }
        }
    }
}
