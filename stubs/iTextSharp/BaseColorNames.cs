// Stands in for iTextSharp 5's upper-case BaseColor names, which the served iTextSharp.LGPLv2.Core spells
// BaseColor.Black and BaseColor.White.
namespace iTextSharp.text
{
    public static class BaseColorNames
    {
        extension(BaseColor)
        {
            public static BaseColor BLACK => BaseColor.Black;

            public static BaseColor WHITE => BaseColor.White;
        }
    }
}
