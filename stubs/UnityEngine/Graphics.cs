// Stands in for the engine's UnityEngine.Graphics: Blit copies pixels, scaled to the target; the material's
// shader is not run.
namespace UnityEngine
{
    public static class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) => Blit(source, dest, null);

        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
            Texture2D from = source as Texture2D ?? (source as RenderTexture)?.Buffer;
            if (from == null || dest == null)
            {
                return;
            }
            Texture2D to = dest.Buffer;
            for (int y = 0; y < to.height; y++)
            {
                for (int x = 0; x < to.width; x++)
                {
                    to.pixels[y * to.width + x] = from.GetPixelBilinear((x + 0.5f) / to.width, (y + 0.5f) / to.height);
                }
            }
        }
    }
}
