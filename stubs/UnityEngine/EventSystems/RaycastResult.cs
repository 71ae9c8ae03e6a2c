// Stands in for the engine's UnityEngine.EventSystems.RaycastResult: one object hit under a pointer.
namespace UnityEngine.EventSystems
{
    public struct RaycastResult
    {
        public GameObject gameObject;
        public BaseRaycaster module;
        public int depth;
        public int sortingOrder;
    }
}
