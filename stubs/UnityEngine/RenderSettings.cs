// Stands in for the engine's UnityEngine.RenderSettings: holds scene lighting settings.
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
    }
}
