// Stands in for the engine's UnityEngine.RenderTexture: a render target holding a pixel buffer in memory;
// nothing draws into it, but copies (Blit, ReadPixels) move real pixels.
using System.Collections.Generic;

namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        private static readonly List<RenderTexture> Pool = new List<RenderTexture>();
        private Texture2D buffer;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }

        public static RenderTexture active { get; set; }

        public int depth { get; set; }

        // The pixels, sized to the texture when first needed or after a size change.
        internal Texture2D Buffer
        {
            get
            {
                if (buffer == null || buffer.width != width || buffer.height != height)
                {
                    buffer = new Texture2D(width, height, TextureFormat.RGBA32, false);
                }
                return buffer;
            }
        }

        // A free pooled texture of that size and depth, or a new one.
        public static RenderTexture GetTemporary(int width, int height, int depthBuffer)
        {
            lock (Pool)
            {
                RenderTexture rt = Pool.Find(t => t.width == width && t.height == height && t.depth == depthBuffer);
                if (rt != null)
                {
                    Pool.Remove(rt);
                    return rt;
                }
            }
            return new RenderTexture(width, height, depthBuffer);
        }

        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp != null)
            {
                lock (Pool)
                {
                    Pool.Add(temp);
                }
            }
        }
    }
}
