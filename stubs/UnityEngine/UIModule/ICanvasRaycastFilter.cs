// Stands in for the engine's UnityEngine.ICanvasRaycastFilter: a component that may reject a UI raycast hit.
namespace UnityEngine
{
    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }
}
