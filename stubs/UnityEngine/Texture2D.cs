// Stands in for the engine's UnityEngine.Texture2D: real pixels in memory (row 0 at the bottom), read and
// written through System.Drawing for PNG and JPG.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        internal Color32[] pixels;
        private int w;
        private int h;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        /// <summary>
        /// mipChain is ignored, so only the full-size level is ever held, where the engine would
        /// also allocate the smaller mip levels.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            format = textureFormat;
            Allocate(width, height);
        }

        public TextureFormat format { get; private set; }

        public override int width
        {
            get { return w; }
            set { throw new NotSupportedException("Texture2D width is read-only."); }
        }

        public override int height
        {
            get { return h; }
            set { throw new NotSupportedException("Texture2D height is read-only."); }
        }

        internal void Allocate(int width, int height)
        {
            w = Math.Max(1, width);
            h = Math.Max(1, height);
            pixels = new Color32[w * h];
        }

        internal override Object CloneObject()
        {
            Texture2D copy = (Texture2D)base.CloneObject();
            copy.pixels = (Color32[])pixels.Clone();
            return copy;
        }

        // Keeps only what the format can hold.
        private Color32 Store(Color32 c)
        {
            switch (format)
            {
                case TextureFormat.RGB24:
                case TextureFormat.DXT1:
                case TextureFormat.PVRTC_RGB4:
                    c.a = 255;
                    break;
                case TextureFormat.Alpha8:
                    c.r = c.g = c.b = 255;
                    break;
            }
            return c;
        }

        private int Index(int x, int y)
        {
            // Out-of-range coordinates repeat or clamp as the wrap mode says.
            if (wrapMode == TextureWrapMode.Clamp)
            {
                x = Mathf.Clamp(x, 0, w - 1);
                y = Mathf.Clamp(y, 0, h - 1);
            }
            else
            {
                x = ((x % w) + w) % w;
                y = ((y % h) + h) % h;
            }
            return y * w + x;
        }

        public Color GetPixel(int x, int y) => pixels[Index(x, y)];

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < w && y < h)
            {
                pixels[y * w + x] = Store(color);
            }
        }

        // Samples between pixel centres at normalised coordinates.
        public Color GetPixelBilinear(float u, float v)
        {
            float fx = u * w - 0.5f;
            float fy = v * h - 0.5f;
            int x = (int)Math.Floor(fx);
            int y = (int)Math.Floor(fy);
            float tx = fx - x;
            float ty = fy - y;
            Color bottom = Lerp(GetPixel(x, y), GetPixel(x + 1, y), tx);
            Color top = Lerp(GetPixel(x, y + 1), GetPixel(x + 1, y + 1), tx);
            return Lerp(bottom, top, ty);
        }

        private static Color Lerp(Color a, Color b, float t) => a + (b - a) * t;

        public Color[] GetPixels() => GetPixels(0, 0, w, h);

        /// <summary>
        /// miplevel is ignored and the full-size pixels are returned, where the engine would return
        /// that level's smaller array.
        /// </summary>
        public Color[] GetPixels(int miplevel) => GetPixels();

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > w || y + blockHeight > h)
            {
                throw new ArgumentException("Texture rectangle is out of bounds");
            }
            Color[] result = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
            {
                for (int i = 0; i < blockWidth; i++)
                {
                    result[j * blockWidth + i] = pixels[(y + j) * w + x + i];
                }
            }
            return result;
        }

        public Color32[] GetPixels32() => (Color32[])pixels.Clone();

        public void SetPixels(Color[] colors) => SetPixels(0, 0, w, h, colors);

        /// <summary>
        /// miplevel is ignored here, so the colors always go to the full-size level.
        /// </summary>
        public void SetPixels(Color[] colors, int miplevel) => SetPixels(colors);

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            if (colors == null || colors.Length < blockWidth * blockHeight)
            {
                throw new ArgumentException("Array size must be at least width*height");
            }
            if (x < 0 || y < 0 || x + blockWidth > w || y + blockHeight > h)
            {
                throw new ArgumentException("Texture rectangle is out of bounds");
            }
            for (int j = 0; j < blockHeight; j++)
            {
                for (int i = 0; i < blockWidth; i++)
                {
                    pixels[(y + j) * w + x + i] = Store(colors[j * blockWidth + i]);
                }
            }
        }

        public void SetPixels32(Color32[] colors)
        {
            if (colors == null || colors.Length < pixels.Length)
            {
                throw new ArgumentException("Array size must be at least width*height");
            }
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i] = Store(colors[i]);
            }
        }

        // Uploading to a GPU: nothing to do; the pixels are already the texture.
        public void Apply()
        {
        }

        /// <summary>
        /// Both arguments are ignored; in the engine, makeNoLongerReadable set to true frees the
        /// CPU copy so later pixel reads fail, while here the pixels stay readable.
        /// </summary>
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
        {
        }

        private int BytesPerPixel => format == TextureFormat.RGB24 ? 3 : format == TextureFormat.Alpha8 ? 1 : 4;

        // The pixel bytes in the texture's own layout (four bytes RGBA, three RGB, one alpha).
        public byte[] GetRawTextureData()
        {
            // Every format but RGB24 and Alpha8 comes out as four RGBA bytes per pixel, for one
            // level only; the engine's raw data follows the format itself (compressed blocks for
            // DXT1, alpha first for ARGB32) and includes the mip levels.
            int size = BytesPerPixel;
            byte[] data = new byte[pixels.Length * size];
            for (int i = 0; i < pixels.Length; i++)
            {
                Color32 c = pixels[i];
                switch (size)
                {
                    case 1:
                        data[i] = c.a;
                        break;
                    case 3:
                        data[i * 3] = c.r;
                        data[i * 3 + 1] = c.g;
                        data[i * 3 + 2] = c.b;
                        break;
                    default:
                        data[i * 4] = c.r;
                        data[i * 4 + 1] = c.g;
                        data[i * 4 + 2] = c.b;
                        data[i * 4 + 3] = c.a;
                        break;
                }
            }
            return data;
        }

        // The raw bytes seen as an array of T.
        public T[] GetRawTextureData<T>() where T : struct
        {
            byte[] raw = GetRawTextureData();
            T[] result = new T[raw.Length / Marshal.SizeOf(typeof(T))];
            Buffer.BlockCopy(raw, 0, result, 0, result.Length * Marshal.SizeOf(typeof(T)));
            return result;
        }

        // Fills the pixels from raw data in the texture's own layout.
        public void SetPixelData<T>(T[] data, int mipLevel) where T : struct
        {
            // mipLevel is ignored, and for any format but RGB24 and Alpha8 the data is read as
            // four RGBA bytes per pixel, whatever that format's own layout in the engine.
            byte[] raw = new byte[Buffer.ByteLength(data)];
            Buffer.BlockCopy(data, 0, raw, 0, raw.Length);
            int size = BytesPerPixel;
            if (raw.Length < pixels.Length * size)
            {
                throw new ArgumentException("Data array is too small for the texture.");
            }
            for (int i = 0; i < pixels.Length; i++)
            {
                switch (size)
                {
                    case 1:
                        pixels[i] = Store(new Color32(255, 255, 255, raw[i]));
                        break;
                    case 3:
                        pixels[i] = Store(new Color32(raw[i * 3], raw[i * 3 + 1], raw[i * 3 + 2], 255));
                        break;
                    default:
                        pixels[i] = Store(new Color32(raw[i * 4], raw[i * 4 + 1], raw[i * 4 + 2], raw[i * 4 + 3]));
                        break;
                }
            }
        }

        // Packs the textures into this one, in order on shelves no wider than the maximum, shrunk to fit
        // when larger; gives each texture's place as a fraction of the atlas.
        public Rect[] PackTextures(Texture2D[] textures, int padding, int maximumAtlasSize)
        {
            Vector2[] at = new Vector2[textures.Length];
            int x = 0;
            int y = 0;
            int rowHeight = 0;
            int atlasWidth = 1;
            for (int i = 0; i < textures.Length; i++)
            {
                Texture2D t = textures[i];
                if (t == null)
                {
                    continue;
                }
                if (x > 0 && x + t.width > maximumAtlasSize)
                {
                    y += rowHeight + padding;
                    x = 0;
                    rowHeight = 0;
                }
                at[i] = new Vector2(x, y);
                x += t.width + padding;
                rowHeight = Math.Max(rowHeight, t.height);
                atlasWidth = Math.Max(atlasWidth, x - padding);
            }
            int atlasHeight = Math.Max(1, y + rowHeight);
            float scale = Math.Min(1f, Math.Min((float)maximumAtlasSize / atlasWidth, (float)maximumAtlasSize / atlasHeight));
            Allocate(Mathf.CeilToInt(atlasWidth * scale), Mathf.CeilToInt(atlasHeight * scale));
            Rect[] rects = new Rect[textures.Length];
            for (int i = 0; i < textures.Length; i++)
            {
                Texture2D t = textures[i];
                if (t == null)
                {
                    continue;
                }
                int left = (int)(at[i].x * scale);
                int bottom = (int)(at[i].y * scale);
                int rw = Math.Max(1, (int)(t.width * scale));
                int rh = Math.Max(1, (int)(t.height * scale));
                for (int py = 0; py < rh && bottom + py < h; py++)
                {
                    for (int px = 0; px < rw && left + px < w; px++)
                    {
                        pixels[(bottom + py) * w + left + px] = Store(t.GetPixelBilinear((px + 0.5f) / rw, (py + 0.5f) / rh));
                    }
                }
                rects[i] = new Rect((float)left / w, (float)bottom / h, (float)rw / w, (float)rh / h);
            }
            return rects;
        }

        // Copies a rectangle of the active render texture (or the screen) into this texture.
        public void ReadPixels(Rect source, int destX, int destY) => ReadPixels(source, destX, destY, true);

        /// <summary>
        /// recalculateMipMaps is ignored; source pixels outside the render texture leave the
        /// destination as it was, where the engine reports an error for reading out of bounds.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            RenderTexture rt = RenderTexture.active;
            int sx = (int)source.x;
            int sy = (int)source.y;
            for (int j = 0; j < (int)source.height; j++)
            {
                for (int i = 0; i < (int)source.width; i++)
                {
                    Color32 c = new Color32(0, 0, 0, 255);
                    if (rt != null)
                    {
                        int rx = sx + i;
                        int ry = sy + j;
                        if (rx < 0 || ry < 0 || rx >= rt.width || ry >= rt.height)
                        {
                            continue;
                        }
                        c = rt.Buffer.pixels[ry * rt.width + rx];
                    }
                    SetPixel(destX + i, destY + j, c);
                }
            }
            if (rt == null)
            {
                ReadScreen(source, destX, destY);
            }
        }

        // True under a fully faded canvas group.
        static bool Faded(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                CanvasGroup group = t.GetComponent<CanvasGroup>();
                if (group != null && group.alpha == 0f)
                {
                    return true;
                }
            }
            return false;
        }

        // The screen as the overlay canvases show it: black, with each active image's sprite and raw image's texture
        // drawn over its rectangle, canvases by sorting order, graphics in hierarchy order; nothing else is drawn.
        void ReadScreen(Rect source, int destX, int destY)
        {
            foreach (Canvas canvas in System.Linq.Enumerable.OrderBy(FindObjectsOfType<Canvas>(), c => c.sortingOrder))
            {
                if (!canvas.isRootCanvas || canvas.worldCamera != null || !canvas.isActiveAndEnabled)
                {
                    continue;
                }
                foreach (UI.Graphic g in canvas.GetComponentsInChildren<UI.Graphic>())
                {
                    Sprite sprite = (g as UI.Image)?.sprite;
                    Texture2D picture = sprite != null ? sprite.texture : (g as UI.RawImage)?.texture as Texture2D;
                    if (picture == null || !g.enabled || Faded(g.transform))
                    {
                        continue;
                    }
                    Rect area = sprite != null ? sprite.rect : new Rect(0f, 0f, picture.width, picture.height);
                    Vector3[] corners = new Vector3[4];
                    g.rectTransform.GetWorldCorners(corners);
                    float width = corners[2].x - corners[0].x;
                    float height = corners[2].y - corners[0].y;
                    // Only the pixels of the read rectangle that the graphic covers.
                    int i0 = Math.Max(0, (int)Math.Floor(corners[0].x - source.x));
                    int i1 = Math.Min((int)source.width, (int)Math.Ceiling(corners[2].x - source.x));
                    int j0 = Math.Max(0, (int)Math.Floor(corners[0].y - source.y));
                    int j1 = Math.Min((int)source.height, (int)Math.Ceiling(corners[2].y - source.y));
                    for (int j = j0; j < j1; j++)
                    {
                        for (int i = i0; i < i1; i++)
                        {
                            float u = (source.x + i + 0.5f - corners[0].x) / width;
                            float v = (source.y + j + 0.5f - corners[0].y) / height;
                            if (u >= 0f && u < 1f && v >= 0f && v < 1f)
                            {
                                SetPixel(destX + i, destY + j, picture.GetPixel((int)(area.x + u * area.width), (int)(area.y + v * area.height)));
                            }
                        }
                    }
                }
            }
        }

        // Decodes PNG or JPG bytes into this texture, taking the image's size.
        internal bool Decode(byte[] data)
        {
            // A failed decode leaves this texture unchanged, where the engine replaces it with a
            // small error image; System.Drawing here also accepts formats such as BMP or GIF that
            // the engine's LoadImage rejects.
            if (data == null || data.Length == 0)
            {
                return false;
            }
            Bitmap bitmap;
            try
            {
                using (MemoryStream ms = new MemoryStream(data))
                {
                    bitmap = new Bitmap(ms);
                }
            }
            catch (ArgumentException)
            {
                return false;
            }
            using (bitmap)
            {
                bool png = data.Length > 3 && data[0] == 0x89 && data[1] == (byte)'P';
                // The engine loads PNG data as ARGB32 rather than RGBA32; JPG becomes RGB24 in
                // both.
                format = png ? TextureFormat.RGBA32 : TextureFormat.RGB24;
                Allocate(bitmap.Width, bitmap.Height);
                BitmapData bd = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, w, h), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                byte[] row = new byte[w * 4];
                for (int y = 0; y < h; y++)
                {
                    Marshal.Copy(bd.Scan0 + bd.Stride * y, row, 0, row.Length);
                    int target = (h - 1 - y) * w;
                    for (int x = 0; x < w; x++)
                    {
                        pixels[target + x] = Store(new Color32(row[x * 4 + 2], row[x * 4 + 1], row[x * 4], row[x * 4 + 3]));
                    }
                }
                bitmap.UnlockBits(bd);
            }
            return true;
        }

        public bool LoadImage(byte[] data) => Decode(data);

        public byte[] EncodeToPNG() => Encode(ImageFormat.Png, 0);

        public byte[] EncodeToJPG() => Encode(ImageFormat.Jpeg, 75);

        private byte[] Encode(ImageFormat imageFormat, int quality)
        {
            using (Bitmap bitmap = new Bitmap(w, h, PixelFormat.Format32bppArgb))
            {
                BitmapData bd = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                byte[] row = new byte[w * 4];
                for (int y = 0; y < h; y++)
                {
                    int source = (h - 1 - y) * w;
                    for (int x = 0; x < w; x++)
                    {
                        Color32 c = pixels[source + x];
                        row[x * 4] = c.b;
                        row[x * 4 + 1] = c.g;
                        row[x * 4 + 2] = c.r;
                        row[x * 4 + 3] = c.a;
                    }
                    Marshal.Copy(row, 0, bd.Scan0 + bd.Stride * y, row.Length);
                }
                bitmap.UnlockBits(bd);
                using (MemoryStream ms = new MemoryStream())
                {
                    if (imageFormat == ImageFormat.Jpeg)
                    {
                        ImageCodecInfo codec = Array.Find(ImageCodecInfo.GetImageEncoders(), e => e.FormatID == ImageFormat.Jpeg.Guid);
                        EncoderParameters parameters = new EncoderParameters(1);
                        parameters.Param[0] = new EncoderParameter(Encoder.Quality, (long)Mathf.Clamp(quality, 1, 100));
                        bitmap.Save(ms, codec, parameters);
                    }
                    else
                    {
                        bitmap.Save(ms, imageFormat);
                    }
                    return ms.ToArray();
                }
            }
        }
    }
}
