// Stands in for iTextSharp 5's PdfPTable.PaddingTop, which the served iTextSharp.LGPLv2.Core lacks: the padding
// becomes space above the table.
namespace iTextSharp.text.pdf
{
    public static class PdfPTablePadding
    {
        extension(PdfPTable table)
        {
            public float PaddingTop
            {
                set { table.SpacingBefore += value; }
            }
        }
    }
}
