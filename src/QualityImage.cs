using System;
using System.Text;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

public class QualityImage
{
    /// <summary>
    /// sourceFile所指向的文件为 原始图片文件，outputFile所指向的文件为 批量处理的图片文件
    /// </summary>
    /// <param name="sourceFile"></param>
    /// <param name="quality"></param>
    /// <param name="outputFile"></param>
    public static string getThumImage(string sourceFile,long quality , string outputFile)
    {

        Image bitmap = Image.FromFile(sourceFile.Replace("file://", ""));
        String direction = Path.GetDirectoryName(outputFile.Replace("file://", ""));

        if (!Directory.Exists(direction))
        {
            Directory.CreateDirectory(direction);
        }
        double maxNum = 2048;
        if (bitmap.Width > maxNum || bitmap.Height > maxNum)//如果大于2048，
        {

            double drawlu = 2;//缩放倍数  

            // The divisor comes from the longer side, so that side lands on 2048; for a 4096x3000
            // image it is 2, which gives 2048x1500.
            if (bitmap.Width > bitmap.Height)//宽长，
                drawlu = bitmap.Width / maxNum;
            else
                drawlu = bitmap.Height / maxNum;
            // The first load only supplies the dimensions, and it is released before the file is
            // opened again as the drawing source.
            bitmap.Dispose();

            //压缩质量为0~100
            long imageQuality = quality;
            Bitmap source = new Bitmap(sourceFile.Replace("file://",""));
            ImageCodecInfo imageCodec = GetEncoderInfo("image/jpeg");
            System.Drawing.Imaging.Encoder jpegFormat = System.Drawing.Imaging.Encoder.Quality;
            EncoderParameters imgParams = new EncoderParameters(1);
            EncoderParameter imgParam = new EncoderParameter(jpegFormat, imageQuality);
            imgParams.Param[0] = imgParam;


            int w = source.Width;
            int h = source.Height;

            int mwitdh = (int)(w / drawlu);
            int mheight = (int)(h / drawlu);

            Bitmap bmp = new Bitmap(mwitdh, mheight);
            Graphics g = Graphics.FromImage(bmp);
            g.DrawImage(source, 0, 0, mwitdh, mheight);
            g.Dispose();
            source.Dispose();
            bmp.Save(outputFile.Replace("file://", ""), imageCodec, imgParams);
            bmp.Dispose();

            return outputFile;

        }
        else
        {
            bitmap.Dispose();
            // An existing output file is kept and returned as is, and quality is not applied on
            // this path.
            if (!File.Exists(outputFile.Replace("file://", "")))
            {
                File.Copy(sourceFile.Replace("file://", ""), outputFile.Replace("file://", ""));
            }
            return outputFile;//小于等于2048
        }



    }
    private static ImageCodecInfo GetEncoderInfo(string mimeType)
    {
        int j;
        ImageCodecInfo[] encoders;
        encoders = ImageCodecInfo.GetImageEncoders();
        for (j = 0; j < encoders.Length; ++j)
        {
            if (encoders[j].MimeType == mimeType)
                return encoders[j];
        }
        // Null is returned when no installed encoder matches the requested MIME type.
        return null;
    }





}
