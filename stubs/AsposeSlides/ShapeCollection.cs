// Stands in for Aspose.Slides' shape collection of a slide: adds rectangles and picture frames in drawing order.
using System.Collections.Generic;

namespace Aspose.Slides
{
    public class ShapeCollection
    {
        internal readonly List<Shape> Items = new List<Shape>();

        public Shape AddRectangle(int x, int y, int width, int height)
        {
            Shape shape = new Shape(x, y, width, height);
            Items.Add(shape);
            return shape;
        }

        // The frame shows the picture that Presentation.Pictures.Add gave pictureIndex for.
        public Shape AddPictureFrame(int pictureIndex, int x, int y, int width, int height)
        {
            Shape shape = new Shape(x, y, width, height);
            shape.PictureIndex = pictureIndex;
            shape.LineFormat.ShowLines = false;
            Items.Add(shape);
            return shape;
        }
    }
}
