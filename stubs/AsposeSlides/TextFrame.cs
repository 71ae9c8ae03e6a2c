// Stands in for Aspose.Slides' TextFrame: the text of a shape and how text and shape fit each other.
namespace Aspose.Slides
{
    public class TextFrame
    {
        internal readonly string Text;

        // True when the shape grows to its text (FitShapeToText), false when the text shrinks into the shape.
        internal bool ShapeFitsText;

        internal TextFrame(string text)
        {
            Text = text ?? "";
        }

        public bool FitShapeToText
        {
            set { ShapeFitsText = value; }
        }

        public void FitTextToShape()
        {
            ShapeFitsText = false;
        }
    }
}
