// Stands in for the engine's UnityEngine.Cursor: keeps the cursor image that is set; nothing is drawn.
namespace UnityEngine
{
    public static class Cursor
    {
        internal static Texture2D texture;
        internal static Vector2 hotspot;

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            Cursor.texture = texture;
            Cursor.hotspot = hotspot;
        }
    }

    public enum CursorMode
    {
        Auto = 0,
        ForceSoftware = 1
    }
}
