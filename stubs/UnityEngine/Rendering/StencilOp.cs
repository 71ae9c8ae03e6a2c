// Stands in for the engine's UnityEngine.Rendering.StencilOp.
namespace UnityEngine.Rendering
{
    public enum StencilOp
    {
        Keep = 0
    }
}
