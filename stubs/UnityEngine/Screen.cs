// Stands in for the engine's UnityEngine.Screen: the player window's size, from the settings screenWidth and
// screenHeight (default 1920x1080).
namespace UnityEngine
{
    public static class Screen
    {
        public static int width
        {
            get { return int.Parse(Engine.Setting("screenWidth") ?? "1920"); }
        }

        public static int height
        {
            get { return int.Parse(Engine.Setting("screenHeight") ?? "1080"); }
        }

        public static Resolution currentResolution
        {
            get { return new Resolution { width = width, height = height }; }
        }
    }

    public struct Resolution
    {
        public int width { get; set; }

        public int height { get; set; }
    }
}
