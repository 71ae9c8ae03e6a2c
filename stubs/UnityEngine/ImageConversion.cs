// Stands in for the engine's UnityEngine.ImageConversion: PNG/JPG decoding into a texture.
namespace UnityEngine
{
    public static class ImageConversion
    {
        public static bool LoadImage(Texture2D tex, byte[] data) => tex.Decode(data);
    }
}
