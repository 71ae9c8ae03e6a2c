// Stands in for Aspose.Slides' Slide: one page and its shapes.
namespace Aspose.Slides
{
    public class Slide
    {
        public ShapeCollection Shapes { get; } = new ShapeCollection();
    }
}
