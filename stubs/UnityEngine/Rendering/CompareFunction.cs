// Stands in for the engine's UnityEngine.Rendering.CompareFunction.
namespace UnityEngine.Rendering
{
    public enum CompareFunction
    {
        NotEqual = 6
    }
}
