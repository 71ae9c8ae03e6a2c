// Stands in for Aspose.Slides' Shape: a rectangle or picture frame on a slide, placed in master units
// (576 to the inch).
namespace Aspose.Slides
{
    public class Shape
    {
        internal int Y;
        internal int Height;
        internal int PictureIndex = -1;
        internal TextFrame Frame;

        internal Shape(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public int X { get; set; }

        public int Width { get; private set; }

        public LineFormat LineFormat { get; private set; } = new LineFormat();

        public TextFrame AddTextFrame(string text)
        {
            Frame = new TextFrame(text);
            return Frame;
        }

        internal Shape Clone()
        {
            Shape copy = (Shape)MemberwiseClone();
            copy.LineFormat = new LineFormat { ShowLines = LineFormat.ShowLines };
            return copy;
        }
    }
}
