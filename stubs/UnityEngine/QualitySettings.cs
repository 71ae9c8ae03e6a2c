// Stands in for the engine's UnityEngine.QualitySettings: holds quality settings; the levels are the engine's
// default ones.
namespace UnityEngine
{
    public static class QualitySettings
    {
        public static int antiAliasing { get; set; }
        public static ShadowQuality shadows { get; set; } = ShadowQuality.All;
        public static int masterTextureLimit { get; set; }
        public static string[] names => new[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };

        private static int level = 3;

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            level = Mathf.Clamp(index, 0, names.Length - 1);
        }
    }

    public enum ShadowQuality
    {
        All = 2
    }
}
