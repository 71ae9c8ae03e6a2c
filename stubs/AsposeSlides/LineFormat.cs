// Stands in for Aspose.Slides' LineFormat: whether a shape's outline is drawn.
namespace Aspose.Slides
{
    public class LineFormat
    {
        public bool ShowLines { get; set; } = true;
    }
}
