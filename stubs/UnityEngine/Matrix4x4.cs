// Stands in for the engine's UnityEngine.Matrix4x4: named by a using alias only; no member is called.
namespace UnityEngine
{
    public struct Matrix4x4
    {
    }
}
