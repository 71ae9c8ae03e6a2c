// Stands in for the engine's immediate-mode GUI (UnityEngine.GUI, GUIUtility, GUISkin, GUIStyle):
// holds the skin and its styles; draws nothing.
namespace UnityEngine
{
    public static class GUI
    {
        public static GUISkin skin { get; set; }

        public static void Label(Rect position, string text)
        {
        }
    }

    public static class GUIUtility
    {
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
        }
    }

    public sealed class GUISkin : ScriptableObject
    {
        public GUIStyle label { get; set; } = new GUIStyle();
    }

    public class GUIStyle
    {
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }
}
