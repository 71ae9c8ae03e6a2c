// Stands in for the engine's UnityEngine.GraphicsBuffer: named by a `using static` only; no member is used.
namespace UnityEngine
{
    public sealed class GraphicsBuffer
    {
    }
}
