// Stands in for Aspose.Slides' Picture (paid library, not used): image bytes read from a stream for a presentation.
using System.IO;

namespace Aspose.Slides
{
    public class Picture
    {
        internal readonly byte[] Data;

        public Picture(Presentation presentation, Stream stream)
        {
            MemoryStream copy = new MemoryStream();
            stream.CopyTo(copy);
            Data = copy.ToArray();
        }

        // PNG data starts with 0x89 'P'; anything else is written as JPEG.
        internal bool IsPng
        {
            get { return Data.Length > 1 && Data[0] == 0x89 && Data[1] == (byte)'P'; }
        }
    }
}
