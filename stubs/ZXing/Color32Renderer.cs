// Stands in for the engine build of ZXing's Color32Renderer: turns a bit matrix into texture pixels, black for a set
// bit and white otherwise. Rows are written bottom-up, as a texture stores them, so the code shows upright.
using UnityEngine;
using ZXing;
using ZXing.Common;

namespace ZXing.Rendering
{
    public class Color32Renderer : IBarcodeRenderer<Color32[]>
    {
        public Color32[] Render(BitMatrix matrix, BarcodeFormat format, string content)
        {
            return Render(matrix, format, content, null);
        }

        public Color32[] Render(BitMatrix matrix, BarcodeFormat format, string content, EncodingOptions options)
        {
            Color32 black = new Color32(0, 0, 0, 255);
            Color32 white = new Color32(255, 255, 255, 255);
            Color32[] pixels = new Color32[matrix.Width * matrix.Height];
            for (int y = 0; y < matrix.Height; y++)
            {
                int row = (matrix.Height - 1 - y) * matrix.Width;
                for (int x = 0; x < matrix.Width; x++)
                {
                    pixels[row + x] = matrix[x, y] ? black : white;
                }
            }
            return pixels;
        }
    }
}
