// Stands in for the engine's UnityEngine.Rendering.BlendMode: blend factors, set on materials as shader values.
namespace UnityEngine.Rendering
{
    public enum BlendMode
    {
        SrcAlpha = 5,
        OneMinusSrcAlpha = 10
    }
}
