/*
 * Builds an order-contract PDF with iTextSharp from an ExportData source, and can mail a generated
 * PDF over SMTP. The single instance is created lazily and takes its header icon from
 * QuotationOrderPanel at construction. Open creates a document on a 2280 by 3308 page and sets up
 * the fonts the helpers use. It then writes the optional icon, the title, a two-column
 * salesperson/client block and one nine-column table. For each product group the table gets a
 * heading, a gray column-header row, product rows and a subtotal, followed by a notes-and-bank
 * cell and a totals cell. The cell helpers read fonts assigned in Open, so they only work once
 * Open has run.
 */
using Ionic.Zip;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;
using UnityEngine;

public class GeneratingPdf
{

    /// <summary>
    /// Created on first access to Instance. The constructor reads QuotationOrderPanel.Instance, so
    /// that panel must already exist at that moment.
    /// </summary>
    private static GeneratingPdf instance;
    public Texture2D iconTexture;
    public static GeneratingPdf Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GeneratingPdf();
            }
            return instance;
        }
    }

    private Document document;
    PdfWriter writer;

    iTextSharp.text.Font titlefont;
    iTextSharp.text.Font cellFont;
    iTextSharp.text.Font cellCeneerFont;

    /// <summary>
    /// Column titles for the product table. Their count, nine, sets the table's column count and
    /// must match the nine widths and the colspan totals used in Open.
    /// </summary>
    List<string> list;

    private GeneratingPdf()
    {
        list = new List<string>() {
         "序号",
         "名称",
         "规格(mm)",
         "产品图片",
         "单位",
        "数量",
        "单价",
        "总价",
        "材质说明",
        };
        // Takes the panel's texture reference once; if the panel later assigns a different
        // texture, this instance keeps the old one.
        iconTexture = QuotationOrderPanel.Instance.texture;
    }

    /// <summary>
    /// Loads simsun.ttf from the data folder with IDENTITY_H encoding, so Chinese characters map by
    /// Unicode; the false flag leaves the font unembedded.
    /// </summary>
    public iTextSharp.text.Font CreateFont(float fontSize, int fontStyle)
    {
        return new iTextSharp.text.Font(BaseFont.CreateFont(Application.dataPath + "/font/simsun.ttf", BaseFont.IDENTITY_H, false), fontSize, fontStyle);
    }
    public void Open(ExportData ExprotDataSource, string path)
    {
        // Open does not use CreateFont; it loads simhei.ttf from the Windows fonts folder, so that
        // file must exist on the running machine.
        BaseFont baseFont = BaseFont.CreateFont("C:/Windows/Fonts/simhei.ttf", BaseFont.IDENTITY_H, false);
        Rectangle rec = new Rectangle(2280, 3308);
        document = new Document(rec);
        // FileMode.Create overwrites any existing file at path.
        writer = PdfWriter.GetInstance(document, new System.IO.FileStream(path, System.IO.FileMode.Create));

        titlefont = new iTextSharp.text.Font(baseFont, 20);
        cellFont = new iTextSharp.text.Font(baseFont, 30);
        cellCeneerFont = new iTextSharp.text.Font(baseFont, 30);

        // Content can only be added between document.Open and document.Close.
        document.Open();

        if (iconTexture != null&& !ShareMethods.curCompanyIsSolriTia_PC())
        {
            SetTitleIcon();

        }

        //输文本
        iTextSharp.text.Paragraph titlep = new iTextSharp.text.Paragraph("订货合同\n\n", new iTextSharp.text.Font(baseFont, 70, 1, BaseColor.BLACK));
        // Alignment 1 centers the title.
        titlep.Alignment = 1;
        document.Add(titlep);

        PdfPCell cell = null;
        PdfPTable headInfoTable = new PdfPTable(2);
        headInfoTable.SpacingBefore = 20;
        float[] tableWith = new float[] { 1025f, 1025f };
        // Two equal widths of 1025 split the table evenly. Together they take 2050 of the 2280
        // page width, about 90%.
        headInfoTable.SetWidthPercentage(tableWith, rec);

        cell = new PdfPCell(new iTextSharp.text.Paragraph("业务员信息", new iTextSharp.text.Font(baseFont, 35, 0, BaseColor.BLACK)));
        cell.BorderColor = BaseColor.WHITE;
        headInfoTable.AddCell(cell);

        cell = new PdfPCell(new iTextSharp.text.Paragraph("客户信息", new iTextSharp.text.Font(baseFont, 35, 0, BaseColor.BLACK)));
        cell.BorderColor = BaseColor.WHITE;
        headInfoTable.AddCell(cell);


        string companyStr = string.Format("\n公司名称:{0}\n联系人:{1}   联系方式:{2}", ExprotDataSource.companyName, ExprotDataSource.userName, ExprotDataSource.userPhone);
        string clientStr = string.Format("\n客户名称:{0}\n联系人:{1}   联系方式:{2}", ExprotDataSource.clientName, ExprotDataSource.clientContanctName, ExprotDataSource.clientPhone);

        cell = new PdfPCell(new iTextSharp.text.Paragraph(companyStr, cellFont));
        cell.BorderColor = BaseColor.WHITE;
        headInfoTable.AddCell(cell);

        cell = new PdfPCell(new iTextSharp.text.Paragraph(clientStr, cellFont));
        cell.BorderColor = BaseColor.WHITE;
        headInfoTable.AddCell(cell);

        document.Add(headInfoTable);

        iTextSharp.text.Paragraph p6 = new iTextSharp.text.Paragraph("\n");
        document.Add(p6);

        PdfPTable datatable = new PdfPTable(list.Count);
        datatable.PaddingTop = 10;
        float[] widths_ = new float[] { 100f, 250f, 250f, 250f, 100f, 100f, 250f, 250f, 500f };
        // Nine relative widths for the nine columns. They also sum to 2050, about 90% of the page,
        // and the last column is five times the width of the first.
        datatable.SetWidthPercentage(widths_, rec);

        if (ExprotDataSource != null)
        {
            List<string> keys = new List<string>();
            // Keys are copied into a list so they can be indexed; groups appear in the
            // dictionary's enumeration order.
            foreach (string key in ExprotDataSource.dicProducts.Keys)
            {
                keys.Add(key);
            }

            for (int i = 0; i < keys.Count; i++)
            {

                cell = new PdfPCell();
                // Colspan 9 makes the group heading fill a whole row.
                cell.Colspan = 9;
                cell.SetLeading(1f, 0f);
                cell.BorderColor = BaseColor.WHITE;
                // The heading drops the key's last character: a key "Kitchen:" prints as
                // "Kitchen". Each key therefore needs at least one character.
                p6 = new iTextSharp.text.Paragraph(keys[i].Remove(keys[i].Length - 1), cellCeneerFont);
                p6.Alignment = 0;
                cell.AddElement(p6);
                cell.AddElement(new iTextSharp.text.Paragraph("\n", new iTextSharp.text.Font(baseFont, 20, 0, BaseColor.BLACK)));
                datatable.AddCell(cell);

                for (int j = 0; j < list.Count; j++)
                {
                    // The column-header row is repeated for every group. Height 50 with a nonzero
                    // leading of 35 makes AddCell give these cells the gray background.
                    AddCell(list[j], datatable, false, 50, 35);
                }


                List<TempNode> tempList = ExprotDataSource.dicProducts[keys[i]];

                double totalPrice = 0;//小计
                for (int j = 0; j < tempList.Count; j++)
                {

                    AddCell(tempList[j].ID, datatable, false);
                    AddCell(tempList[j].Name, datatable, false);
                    AddCell(tempList[j].Size, datatable, false);
                    // Rows without a product picture still get an empty cell, so every row keeps
                    // exactly nine cells.
                    if (tempList[j].texture != null)
                    {
                        AddImageToCell(tempList[j].texture, tempList[j].LogoTexture, cell, datatable);
                    }
                    else
                    {
                        AddCell("", datatable, false);
                    }
                    AddCell(tempList[j].Unit, datatable, false);
                    AddCell(tempList[j].Number, datatable, false);
                    AddCell(tempList[j].Price, datatable, false);
                    AddCell(tempList[j].Count, datatable, false);
                    AddCell(tempList[j].Description, datatable, false);
                    // The subtotal adds Price times Number, both parsed as doubles: "120.5" and
                    // "2" add 241. A non-numeric string makes double.Parse throw out of Open
                    // before the document is closed.
                    totalPrice += double.Parse(tempList[j].Price) * double.Parse(tempList[j].Number);
                }

                cell = new PdfPCell();
                cell.Colspan = 9;
                p6 = new iTextSharp.text.Paragraph(string.Format("小计:￥{0}\n ", totalPrice), cellCeneerFont);
                // An indent of 2280 minus 900, i.e. 1380, pushes the subtotal text toward the
                // right end of the row.
                p6.IndentationLeft = 2280 - 900;
                p6.Alignment = 0;
                cell.AddElement(p6);
                datatable.AddCell(cell);

            }
            cell = new PdfPCell();
            // Notes and bank details share one cell spanning seven columns; with the two-column
            // totals cell after it, the final row fills all nine columns. When both lists are
            // empty, this cell is still added, blank.
            cell.Colspan = 7;
            if (ExprotDataSource.Notes != null && ExprotDataSource.Notes.Count > 0)
            {
                string notes = "备注：\n";
                int index = 0;
                foreach (string note in ExprotDataSource.Notes)
                {
                    index++;
                    // Notes are numbered from 1 in list order, e.g. "1.first note".
                    notes += string.Format("{0}.{1}\n", index, note);
                }
                notes += "\n";

                p6 = new iTextSharp.text.Paragraph(notes, cellCeneerFont);
                p6.IndentationLeft = 10f;
                p6.Alignment = 0;
                cell.AddElement(p6);
            }
            if (ExprotDataSource.Banks != null && ExprotDataSource.Banks.Count > 0) 
            {
                string banks = "汇款账号：\n";
                foreach (OrderNoteAndBankInfoBanks info in ExprotDataSource.Banks) 
                {
                    string value;
                    banks += "户名：" + info.CustomerName + "\n";
                    banks += "开户行：" + info.BankBranchName + "\n";
                    // The bank note is appended in parentheses only when it is non-empty.
                    if (string.IsNullOrEmpty(info.BankNote))
                    {
                        value = string.Format("{0}：{1}", info.BankName, info.BankAccountNumber);
                    }
                    else
                    {
                        value = string.Format("{0}：{1} （{2}）", info.BankName, info.BankAccountNumber, info.BankNote);
                    }
                    banks += value + "\n";
                    banks += "\n";
                }
                p6 = new iTextSharp.text.Paragraph(banks, cellCeneerFont);
                p6.IndentationLeft = 10f;
                p6.Alignment = 0;
                cell.AddElement(p6);
            }
            datatable.AddCell(cell);

            // The balance percentage is 100 minus DepositPercent, so 30 gives 70. The amounts
            // themselves arrive precomputed in ExportData.
            string str = string.Format("订单总价{0}:       ￥{1}\n定金: {2}%:       ￥{3}\n尾款  {4}%:       ￥{5}\n ", ExprotDataSource.dis, ExprotDataSource.totalCount, ExprotDataSource.DepositPercent, ExprotDataSource.disCount, 100 - ExprotDataSource.DepositPercent, ExprotDataSource.remindCount);
            cell = new PdfPCell();
            cell.Colspan = 2;
            p6 = new iTextSharp.text.Paragraph(str, cellCeneerFont);
            p6.IndentationLeft = 120f;
            p6.Alignment = 0;
            cell.AddElement(p6);
            datatable.AddCell(cell);

            document.Add(datatable);

        }


        // Close finishes the PDF; only after this call is the file at path complete.
        document.Close();

    }

    /// <summary>
    /// Adds a free-standing paragraph indented 1500; it uses cellCeneerFont, so Open must have run
    /// first.
    /// </summary>
    private void SetBottomInfo(string info)
    {
        Paragraph p6 = new Paragraph(info, cellCeneerFont);
        p6.IndentationLeft = 1500f;
        p6.Alignment = 0;
        document.Add(p6);
    }

    /// <summary>
    /// Appends one text cell in cellCeneerFont. With state false, a nonzero setLeading gives a
    /// fixed line height and a semi-transparent gray background, as used for header rows. Otherwise
    /// the leading is half the minimum height, so the default 200 gives 100.
    /// </summary>
    private void AddCell(string value, PdfPTable table, bool state, float minHeight = 200, float setLeading = 0)
    {
        PdfPCell cell = new PdfPCell();
        cell.MinimumHeight = minHeight;
        Paragraph titlep = new Paragraph(value, cellCeneerFont);

        if (state)
        {
            cell.PaddingTop = cell.PaddingRight = cell.PaddingLeft = cell.PaddingBottom = 0;
            titlep.Alignment = Element.ALIGN_LEFT;
        }
        else
        {
            titlep.Alignment = Element.ALIGN_CENTER;
            table.DefaultCell.SetLeading(0, 0);

            if (setLeading != 0)
            {
                titlep.SetLeading(setLeading, 0);
                cell.BackgroundColor = new BaseColor(200, 200, 200, 128);
            }
            else
            {
                titlep.SetLeading(cell.MinimumHeight / 2, 0);
            }
        }

        titlep.Alignment = Element.ALIGN_CENTER;

        cell.AddElement(titlep);

        table.AddCell(cell);

        if (state)
        {
            titlep.MultipliedLeading = 0;
            titlep.IndentationLeft = 0;
            cell.NoWrap = false;
        }
    }
    private void AddImageToCell(Texture2D texture, Texture2D LogoTexture, PdfPCell cell, PdfPTable table)
    {
        // The passed-in cell is replaced by a new one, so the caller's own cell variable is left
        // unchanged.
        cell = new PdfPCell();

        if (LogoTexture != null)
        {
            Image Logoimg = MakeImage(LogoTexture);
            // The logo is fitted into a box 70 wide, using the product texture's aspect ratio
            // rather than the logo's own.
            Logoimg.ScaleToFit(70f, 70f * texture.height / texture.width);
            Logoimg.Alignment = Element.ALIGN_LEFT;
            cell.AddElement(Logoimg);
        }
        Image img = MakeImage(texture);
        // The product image is forced to 200 wide, with its height taken from the texture's ratio:
        // a 400 by 300 texture becomes 200 by 150.
        img.ScaleAbsolute(200f, 200f * texture.height / texture.width);
        img.Alignment = Element.ALIGN_CENTER;
        cell.VerticalAlignment = Element.ALIGN_CENTER;
        cell.AddElement(img);

        cell.SetLeading(cell.MinimumHeight / 2, 0);

        table.AddCell(cell);
    }

    /// <summary>
    /// 加入标题icon
    /// </summary>
    private void SetTitleIcon()
    {
        Image img = MakeImage(iconTexture);
        img.ScaleAbsolute(103, 95);
        // PDF coordinates start at the bottom left. On a 3308-high page, y 3140 with a height of
        // 95 places the icon near the top edge.
        img.SetAbsolutePosition(150, 3140f);
        document.Add(img);
    }
    private Image MakeImage(Texture2D texture)
    {
        // EncodeToPNG needs a readable texture; iTextSharp then builds the image from the PNG
        // bytes.
        return Image.GetInstance(texture.EncodeToPNG());
    }

    /// <summary>
    /// Sends Demo.pdf from StreamingAssets as an attachment through an SMTP server with SSL. Send
    /// blocks until it finishes; a missing file or a rejected message raises an exception to the
    /// caller.
    /// </summary>
    [ContextMenu("send email")]
    public void SendEmail()
    {
        //邮件发送类
        MailMessage mail = new MailMessage();

        //发送人地址(一般都为自己的邮箱)
        mail.From = new MailAddress(@"@qq.com");

        //收件人
        mail.To.Add(@"@qq.com");
        //邮件主题
        mail.Subject = "text mail";
        //邮件正文
        mail.Body = "";

        string fileName = Application.streamingAssetsPath + @"/" + "Demo.pdf";

        mail.Attachments.Add(new Attachment(fileName));

        //邮箱的smtp服务器(可以在邮箱的设置里查看)
        SmtpClient smtpClient = new SmtpClient("smtp.qq.com");

        //发送邮箱账号和密码
        smtpClient.Credentials = new System.Net.NetworkCredential(@"@qq.com", "YOUR_PASSWORD");

        smtpClient.EnableSsl = true;
        //发送邮件的代码
        smtpClient.Send(mail);


    }
}
