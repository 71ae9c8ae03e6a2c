// Stands in for the engine's UnityEngine.Networking.DownloadHandlerTexture: decodes the body (PNG/JPG) into a texture.
namespace UnityEngine.Networking
{
    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        private Texture2D decoded;

        public DownloadHandlerTexture(bool readable)
        {
        }

        public Texture2D texture
        {
            get
            {
                if (decoded == null && data != null)
                {
                    decoded = new Texture2D(2, 2);
                    ImageConversion.LoadImage(decoded, data);
                }
                return decoded;
            }
        }
    }
}
