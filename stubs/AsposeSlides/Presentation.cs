// Stands in for Aspose.Slides' Presentation (paid library, not used): slides of rectangles, text and pictures,
// written as a real PowerPoint (Open XML) file through DocumentFormat.OpenXml. Like Aspose, a new presentation starts
// with one blank slide; sizes are master units (576 to the inch).
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Security;
using System.Text;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;

namespace Aspose.Slides
{
    public class Presentation
    {
        // English Metric Units per master unit: 914400 per inch / 576.
        const double Emu = 914400.0 / 576.0;

        const string Ns = "xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\" " +
            "xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\" " +
            "xmlns:p=\"http://schemas.openxmlformats.org/presentationml/2006/main\"";

        const string EmptyTree = "<p:nvGrpSpPr><p:cNvPr id=\"1\" name=\"\"/><p:cNvGrpSpPr/><p:nvPr/></p:nvGrpSpPr><p:grpSpPr/>";

        public Presentation()
        {
            Slides.Add(new Slide());
        }

        public List<Slide> Slides { get; } = new List<Slide>();

        public PictureCollection Pictures { get; } = new PictureCollection();

        public Size SlideSize { get; set; } = new Size(5760, 4320);

        public Slide AddEmptySlide()
        {
            Slide slide = new Slide();
            Slides.Add(slide);
            return slide;
        }

        // Copies a slide's shapes into a new slide at a 1-based position (past the end appends).
        public Slide CloneSlide(Slide source, int position)
        {
            Slide slide = new Slide();
            foreach (Shape shape in source.Shapes.Items)
            {
                slide.Shapes.Items.Add(shape.Clone());
            }
            Slides.Insert(System.Math.Max(0, System.Math.Min(position - 1, Slides.Count)), slide);
            return slide;
        }

        public void Write(string path)
        {
            using (PresentationDocument doc = PresentationDocument.Create(path, PresentationDocumentType.Presentation))
            {
                PresentationPart presentationPart = doc.AddPresentationPart();
                SlideMasterPart masterPart = presentationPart.AddNewPart<SlideMasterPart>();
                SlideLayoutPart layoutPart = masterPart.AddNewPart<SlideLayoutPart>();
                layoutPart.AddPart(masterPart);
                ThemePart themePart = masterPart.AddNewPart<ThemePart>();
                presentationPart.AddPart(themePart);
                Feed(themePart, Theme);
                Feed(layoutPart, "<p:sldLayout " + Ns + " type=\"blank\"><p:cSld name=\"Blank\"><p:spTree>" + EmptyTree +
                    "</p:spTree></p:cSld><p:clrMapOvr><a:masterClrMapping/></p:clrMapOvr></p:sldLayout>");
                Feed(masterPart, "<p:sldMaster " + Ns + "><p:cSld><p:spTree>" + EmptyTree + "</p:spTree></p:cSld>" +
                    "<p:clrMap bg1=\"lt1\" tx1=\"dk1\" bg2=\"lt2\" tx2=\"dk2\" accent1=\"accent1\" accent2=\"accent2\" accent3=\"accent3\" " +
                    "accent4=\"accent4\" accent5=\"accent5\" accent6=\"accent6\" hlink=\"hlink\" folHlink=\"folHlink\"/>" +
                    "<p:sldLayoutIdLst><p:sldLayoutId id=\"2147483649\" r:id=\"" + masterPart.GetIdOfPart(layoutPart) + "\"/></p:sldLayoutIdLst></p:sldMaster>");

                StringBuilder ids = new StringBuilder();
                uint slideId = 256;
                foreach (Slide slide in Slides)
                {
                    SlidePart slidePart = presentationPart.AddNewPart<SlidePart>();
                    slidePart.AddPart(layoutPart);
                    Feed(slidePart, SlideXml(slide, slidePart));
                    ids.Append("<p:sldId id=\"" + slideId++ + "\" r:id=\"" + presentationPart.GetIdOfPart(slidePart) + "\"/>");
                }
                Feed(presentationPart, "<p:presentation " + Ns + "><p:sldMasterIdLst><p:sldMasterId id=\"2147483648\" r:id=\"" +
                    presentationPart.GetIdOfPart(masterPart) + "\"/></p:sldMasterIdLst><p:sldIdLst>" + ids + "</p:sldIdLst>" +
                    "<p:sldSz cx=\"" + Scale(SlideSize.Width) + "\" cy=\"" + Scale(SlideSize.Height) + "\"/>" +
                    "<p:notesSz cx=\"6858000\" cy=\"9144000\"/></p:presentation>");
            }
        }

        string SlideXml(Slide slide, SlidePart slidePart)
        {
            StringBuilder xml = new StringBuilder("<p:sld " + Ns + "><p:cSld><p:spTree>" + EmptyTree);
            int id = 2;
            foreach (Shape shape in slide.Shapes.Items)
            {
                // Every shape is written as a plain rectangle, and the only line setting read is
                // ShowLines, which gives a black solid outline or none. Aspose.Slides instead
                // writes each shape's own geometry and line format.
                string xfrm = "<a:xfrm><a:off x=\"" + Scale(shape.X) + "\" y=\"" + Scale(shape.Y) + "\"/><a:ext cx=\"" +
                    Scale(shape.Width) + "\" cy=\"" + Scale(shape.Height) + "\"/></a:xfrm><a:prstGeom prst=\"rect\"><a:avLst/></a:prstGeom>";
                string line = shape.LineFormat.ShowLines
                    ? "<a:ln><a:solidFill><a:srgbClr val=\"000000\"/></a:solidFill></a:ln>"
                    : "<a:ln><a:noFill/></a:ln>";
                if (shape.PictureIndex >= 0)
                {
                    Picture picture = Pictures[shape.PictureIndex];
                    ImagePart image = slidePart.AddImagePart(picture.IsPng ? ImagePartType.Png : ImagePartType.Jpeg);
                    image.FeedData(new MemoryStream(picture.Data));
                    xml.Append("<p:pic><p:nvPicPr><p:cNvPr id=\"" + id + "\" name=\"Picture " + id + "\"/><p:cNvPicPr/><p:nvPr/></p:nvPicPr>" +
                        "<p:blipFill><a:blip r:embed=\"" + slidePart.GetIdOfPart(image) + "\"/><a:stretch><a:fillRect/></a:stretch></p:blipFill>" +
                        "<p:spPr>" + xfrm + line + "</p:spPr></p:pic>");
                }
                else
                {
                    xml.Append("<p:sp><p:nvSpPr><p:cNvPr id=\"" + id + "\" name=\"Rectangle " + id + "\"/><p:cNvSpPr/><p:nvPr/></p:nvSpPr>" +
                        "<p:spPr>" + xfrm + "<a:noFill/>" + line + "</p:spPr>");
                    if (shape.Frame != null)
                    {
                        xml.Append("<p:txBody><a:bodyPr wrap=\"square\">" + (shape.Frame.ShapeFitsText ? "<a:spAutoFit/>" : "<a:normAutofit/>") +
                            "</a:bodyPr><a:lstStyle/>");
                        foreach (string text in shape.Frame.Text.Split('\n'))
                        {
                            // Every paragraph is written centred and tagged zh-CN, whatever the
                            // text's own alignment, language or font. Aspose.Slides writes each
                            // paragraph's own formatting.
                            xml.Append("<a:p><a:pPr algn=\"ctr\"/><a:r><a:rPr lang=\"zh-CN\"/><a:t>" + SecurityElement.Escape(text.TrimEnd('\r')) + "</a:t></a:r></a:p>");
                        }
                        xml.Append("</p:txBody>");
                    }
                    xml.Append("</p:sp>");
                }
                id++;
            }
            return xml + "</p:spTree></p:cSld><p:clrMapOvr><a:masterClrMapping/></p:clrMapOvr></p:sld>";
        }

        static long Scale(int units)
        {
            return (long)System.Math.Round(units * Emu);
        }

        static void Feed(OpenXmlPart part, string xml)
        {
            part.FeedData(new MemoryStream(Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" + xml)));
        }

        // The smallest complete theme: Office colours, fonts and format styles.
        static string Theme
        {
            get
            {
                string fill = "<a:solidFill><a:schemeClr val=\"phClr\"/></a:solidFill>";
                string line = "<a:ln w=\"9525\">" + fill + "</a:ln>";
                return "<a:theme xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\" name=\"Office\"><a:themeElements>" +
                    "<a:clrScheme name=\"Office\"><a:dk1><a:sysClr val=\"windowText\" lastClr=\"000000\"/></a:dk1>" +
                    "<a:lt1><a:sysClr val=\"window\" lastClr=\"FFFFFF\"/></a:lt1><a:dk2><a:srgbClr val=\"44546A\"/></a:dk2>" +
                    "<a:lt2><a:srgbClr val=\"E7E6E6\"/></a:lt2><a:accent1><a:srgbClr val=\"4472C4\"/></a:accent1>" +
                    "<a:accent2><a:srgbClr val=\"ED7D31\"/></a:accent2><a:accent3><a:srgbClr val=\"A5A5A5\"/></a:accent3>" +
                    "<a:accent4><a:srgbClr val=\"FFC000\"/></a:accent4><a:accent5><a:srgbClr val=\"5B9BD5\"/></a:accent5>" +
                    "<a:accent6><a:srgbClr val=\"70AD47\"/></a:accent6><a:hlink><a:srgbClr val=\"0563C1\"/></a:hlink>" +
                    "<a:folHlink><a:srgbClr val=\"954F72\"/></a:folHlink></a:clrScheme>" +
                    "<a:fontScheme name=\"Office\"><a:majorFont><a:latin typeface=\"Calibri Light\"/><a:ea typeface=\"\"/><a:cs typeface=\"\"/></a:majorFont>" +
                    "<a:minorFont><a:latin typeface=\"Calibri\"/><a:ea typeface=\"\"/><a:cs typeface=\"\"/></a:minorFont></a:fontScheme>" +
                    "<a:fmtScheme name=\"Office\"><a:fillStyleLst>" + fill + fill + fill + "</a:fillStyleLst>" +
                    "<a:lnStyleLst>" + line + line + line + "</a:lnStyleLst>" +
                    "<a:effectStyleLst><a:effectStyle><a:effectLst/></a:effectStyle><a:effectStyle><a:effectLst/></a:effectStyle>" +
                    "<a:effectStyle><a:effectLst/></a:effectStyle></a:effectStyleLst>" +
                    "<a:bgFillStyleLst>" + fill + fill + fill + "</a:bgFillStyleLst></a:fmtScheme></a:themeElements></a:theme>";
            }
        }
    }
}
