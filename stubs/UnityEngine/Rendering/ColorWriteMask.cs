// Stands in for the engine's UnityEngine.Rendering.ColorWriteMask.
namespace UnityEngine.Rendering
{
    public enum ColorWriteMask
    {
        All = 15
    }
}
