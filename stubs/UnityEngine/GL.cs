// Stands in for the engine's UnityEngine.GL immediate-mode drawing: nothing is drawn.
namespace UnityEngine
{
    /// <summary>
    /// Every call here is empty, whereas Unity issues immediate-mode draw commands.
    /// </summary>
    public static class GL
    {
        public const int LINES = 1;
        public const int QUADS = 7;

        public static void PushMatrix()
        {
        }

        public static void PopMatrix()
        {
        }

        public static void Begin(int mode)
        {
        }

        public static void End()
        {
        }

        public static void Vertex(Vector3 v)
        {
        }

        public static void Vertex3(float x, float y, float z)
        {
        }

        public static void Color(Color c)
        {
        }
    }
}
