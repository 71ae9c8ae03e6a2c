using System.IO;
using UnityEngine;

/// <summary>
/// File helpers for images the user picks from disk.
/// </summary>
public static class FileUtility
{
    /// <summary>
    /// Reads the whole file and the pixel size from its header (PNG, JPEG, GIF or BMP).
    /// The size is zero when the header is not recognised; the bytes are still returned.
    /// Throws what File.ReadAllBytes throws (e.g. UnauthorizedAccessException).
    /// </summary>
    public static void FileInfo(string path, out byte[] bytes, out Vector2 size)
    {
        bytes = File.ReadAllBytes(path);
        size = Vector2.zero;
        int w, h;
        if (TryGetImageSize(bytes, out w, out h))
        {
            size = new Vector2(w, h);
        }
    }

    /// <summary>
    /// Pixel width and height from an image header. False when the format is not known.
    /// </summary>
    public static bool TryGetImageSize(byte[] b, out int width, out int height)
    {
        width = 0;
        height = 0;
        if (b == null || b.Length < 10)
        {
            return false;
        }
        // PNG: signature, then the IHDR chunk with big-endian width and height at 16 and 20.
        if (b.Length >= 24 && b[0] == 0x89 && b[1] == 0x50 && b[2] == 0x4E && b[3] == 0x47)
        {
            width = BigEndian32(b, 16);
            height = BigEndian32(b, 20);
            return true;
        }
        // GIF: "GIF8", little-endian 16-bit width and height at 6 and 8.
        if (b[0] == 0x47 && b[1] == 0x49 && b[2] == 0x46 && b[3] == 0x38)
        {
            width = b[6] | (b[7] << 8);
            height = b[8] | (b[9] << 8);
            return true;
        }
        // BMP: "BM", 32-bit width and height at 18 and 22 (height is negative for top-down).
        if (b.Length >= 26 && b[0] == 0x42 && b[1] == 0x4D)
        {
            width = System.BitConverter.ToInt32(b, 18);
            height = System.Math.Abs(System.BitConverter.ToInt32(b, 22));
            return true;
        }
        // JPEG: walk the segments to the first start-of-frame marker.
        if (b[0] == 0xFF && b[1] == 0xD8)
        {
            int i = 2;
            while (i + 9 < b.Length)
            {
                if (b[i] != 0xFF)
                {
                    i++;
                    continue;
                }
                byte marker = b[i + 1];
                if (marker == 0xFF)
                {
                    i++;
                    continue;
                }
                if (marker == 0xD8 || marker == 0x01 || (marker >= 0xD0 && marker <= 0xD7))
                {
                    i += 2;
                    continue;
                }
                int len = (b[i + 2] << 8) | b[i + 3];
                bool sof = marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC;
                if (sof)
                {
                    height = (b[i + 5] << 8) | b[i + 6];
                    width = (b[i + 7] << 8) | b[i + 8];
                    return true;
                }
                i += 2 + len;
            }
        }
        return false;
    }

    private static int BigEndian32(byte[] b, int at)
    {
        return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3];
    }
}
