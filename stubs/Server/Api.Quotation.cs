// The replacement server's quotation and export kinds: quotation orders (save, list, delete), their notes and bank
// details, the order PPT template, the Excel export of an order (a real .xlsx written through DocumentFormat.OpenXml)
// and the CAD export (a plain stand-in: served blank drawing, PDF and images, finished on the second image poll).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Newtonsoft.Json.Linq;

namespace Server
{
    public static partial class Api
    {
        public static object SaveQuotationOrder(Request r)
        {
            JObject body = r.Body;
            int customerID = OutputWork.CustomerOf(r);
            string guid = string.IsNullOrEmpty((string)body["GUID"]) ? Guid.NewGuid().ToString() : (string)body["GUID"];
            JArray orders = r.Store.Table("quotationOrders");
            JObject order = orders.Cast<JObject>().FirstOrDefault(x => (string)x["GUID"] == guid && (int)x["CustomerID"] == customerID);
            if (order == null)
            {
                int id = r.Store.NextId("quotationOrders");
                order = new JObject { ["ID"] = id, ["GUID"] = guid, ["CustomerID"] = customerID, ["RunningNumber"] = "Q" + DateTime.Now.ToString("yyyyMMdd") + id.ToString("D4") };
                orders.Add(order);
            }
            foreach (string field in new[] { "PartnerData", "Client", "Payment", "Delivery", "Details", "FormulaTotalAmount", "PriceDiscount", "FinalTotalAmount",
                "TotalOriginalAmount", "ProductTotalCount", "CreatedTime", "Note", "DepositPercent", "Version", "IsSendingFinanceAuditing" })
            {
                order[field] = body[field]?.DeepClone();
            }
            JArray details = body["Details"] as JArray;
            order["SolutionGUID"] = details?.Select(d => (string)d["SolutionGUID"]).FirstOrDefault(s => !string.IsNullOrEmpty(s));
            order["CompanyName"] = (string)r.Store.Table("customers").FirstOrDefault(x => (int?)x["CustomerID"] == customerID)?["CompanyName"];
            order["IsDeleted"] = false;
            // The cover image comes as the file part named by CoverImageKey.
            Upload cover;
            string coverKey = (string)body["CoverImageKey"];
            if (!string.IsNullOrEmpty(coverKey) && r.Files.TryGetValue(coverKey, out cover))
            {
                order["CoverImageUrl"] = r.Store.SaveFile("quotations/" + order["ID"] + "/" + OutputWork.FileName(cover.FileName, coverKey + ".png"), cover.Data);
            }
            r.Store.Save("quotationOrders");
            return Reply.Ok(new { ErrorCode = (string)null });
        }

        public static object GetQuotationOrders(Request r)
        {
            int customerID = OutputWork.CustomerOf(r);
            string clientGUID = (string)r.Body["ClientGUID"];
            string auditing = (string)r.Body["HasSubmitToFinanceAuditingFlag"];
            List<JObject> orders = r.Store.Table("quotationOrders").Cast<JObject>()
                .Where(x => (int)x["CustomerID"] == customerID && !(bool)x["IsDeleted"])
                .Where(x => string.IsNullOrEmpty(clientGUID) || (string)(x["Client"] as JObject)?["GUID"] == clientGUID)
                .Where(x => auditing != "1" && auditing != "2" || ((bool?)x["IsSendingFinanceAuditing"] ?? false) == (auditing == "1"))
                .OrderByDescending(x => (int)x["ID"])
                .ToList();
            return Reply.Ok(new
            {
                ErrorCode = (string)null,
                Result = new JObject
                {
                    ["RecordCount"] = orders.Count,
                    ["Orders"] = new JArray(OutputWork.Page(orders, (int?)r.Body["PageIndex"] ?? 1, (int?)r.Body["PageSize"] ?? 0))
                }
            });
        }

        public static object DeleteQuotationOrder(Request r)
        {
            JObject order = OutputWork.QuotationOrder(r);
            if (order == null)
            {
                return Reply.Fail("未找到报价单");
            }
            order["IsDeleted"] = true;
            r.Store.Save("quotationOrders");
            return Reply.Ok(new { ErrorCode = (string)null });
        }

        public static object GetQuotationOrderNoteAndBankInfo(Request r)
        {
            int customerID = OutputWork.CustomerOf(r);
            JToken row = r.Store.Table("quotationNoteAndBankInfo").FirstOrDefault(x => (int)x["CustomerID"] == customerID);
            return Reply.Ok(new { Result = new JObject { ["Notes"] = row?["Notes"] ?? new JArray(), ["Banks"] = row?["Banks"] ?? new JArray() } });
        }

        public static object SaveQuotationOrderNoteAndBankInfo(Request r)
        {
            int customerID = OutputWork.CustomerOf(r);
            JArray rows = r.Store.Table("quotationNoteAndBankInfo");
            JObject row = rows.Cast<JObject>().FirstOrDefault(x => (int)x["CustomerID"] == customerID);
            if (row == null)
            {
                row = new JObject { ["CustomerID"] = customerID };
                rows.Add(row);
            }
            // The lists come whole and replace the stored ones.
            row["UpdateCompany"] = r.Body["UpdateCompany"];
            row["Notes"] = r.Body["Notes"] as JArray ?? new JArray();
            row["Banks"] = r.Body["Banks"] as JArray ?? new JArray();
            r.Store.Save("quotationNoteAndBankInfo");
            return Reply.Ok(new { ErrorCode = (string)null });
        }

        /// <summary>
        /// The customer's own order template (table orderTemplatePPTs: CustomerID, File under files/, InsertPage);
        /// an empty DownLoadUrl when the customer has none, so the program exports without one.
        /// </summary>
        public static object GetCustomerOrderTemplatePPT(Request r)
        {
            int customerID = OutputWork.CustomerOf(r);
            JToken row = r.Store.Table("orderTemplatePPTs").FirstOrDefault(x => (int)x["CustomerID"] == customerID);
            string file = (string)row?["File"];
            bool present = file != null && r.Store.LocalFile("files/" + file) != null;
            return Reply.Ok(new { Result = new { DownLoadUrl = present ? r.Store.Url(file) : "", InsertPage = present ? (int?)row["InsertPage"] ?? 0 : 0 } });
        }

        public static object ExportExcel(Request r)
        {
            JObject order = OutputWork.QuotationOrder(r);
            if (order == null)
            {
                return Reply.Fail("未找到报价单");
            }
            JArray exports = r.Store.Table("excelExports");
            int id = r.Store.NextId("excelExports");
            string file = "excel/" + id + "/" + order["RunningNumber"] + ".xlsx";
            string url = r.Store.SaveFile(file, OutputWork.OrderWorkbook(order));
            exports.Add(new JObject
            {
                ["ID"] = id,
                ["CustomerID"] = order["CustomerID"],
                ["CompanyID"] = 0,
                ["OrderID"] = order["ID"],
                ["ResultFormat"] = "xlsx",
                ["ResultLocalPath"] = file,
                ["Status"] = 1,
                ["CreatedBy"] = order["CustomerID"].ToString(),
                ["CreatedOn"] = OutputWork.Now(),
                ["ResultURL"] = url
            });
            r.Store.Save("excelExports");
            return Reply.Ok(new { Result = id, ErrorCode = (string)null });
        }

        public static object GetURLsForExcelGenerated(Request r)
        {
            int customerID = OutputWork.CustomerOf(r);
            int excelID = (int?)r.Body["ExcelID"] ?? 0;
            JToken row = r.Store.Table("excelExports").FirstOrDefault(x => (int)x["ID"] == excelID && (int)x["CustomerID"] == customerID);
            if (row == null)
            {
                return Reply.Fail("未找到Excel导出任务");
            }
            return Reply.Ok(new { Result = new JArray(row.DeepClone()), ErrorCode = (string)null });
        }

        public static object ExportCAD(Request r)
        {
            int customerID = OutputWork.CustomerOf(r);
            string format = string.Equals((string)r.Body["Format"], "Dxf", StringComparison.OrdinalIgnoreCase) ? "dxf" : "dwg";
            int id = r.Store.NextId("cadExports");
            string folder = "cad/" + id + "/";
            // The plan data the program sends is kept beside the blank drawing and PDF that stand in for the conversion.
            r.Store.SaveFile(folder + "plan.json", Encoding.UTF8.GetBytes((string)r.Body["SolutionJsonContent"] ?? ""));
            string drawing = r.Store.SaveFile(folder + "plan." + format, format == "dxf" ? Encoding.ASCII.GetBytes("0\nSECTION\n2\nENTITIES\n0\nENDSEC\n0\nEOF\n") : new byte[0]);
            string pdf = r.Store.SaveFile(folder + "plan.pdf", OutputWork.BlankPdf());
            r.Store.Table("cadExports").Add(new JObject
            {
                ["ID"] = id,
                ["CustomerID"] = customerID,
                ["SolutionGUID"] = r.Body["SolutionGUID"],
                ["EmailAddress"] = r.Body["EmailAddress"],
                ["Format"] = format,
                ["DrawingURL"] = drawing,
                ["PDFURL"] = pdf,
                ["Status"] = 1,
                ["Polls"] = 0,
                ["CreatedOn"] = OutputWork.Now()
            });
            r.Store.Save("cadExports");
            return Reply.Ok(new { Result = id });
        }

        /// <summary>
        /// The state of CAD exports: converting (3) on the first poll, finished (6) with blank images after.
        /// </summary>
        public static object GetCADImage(Request r)
        {
            int customerID = OutputWork.CustomerOf(r);
            JArray result = new JArray();
            foreach (int id in (r.Body["ExportDWGIDs"] as JArray ?? new JArray()).Select(x => (int)x))
            {
                JObject row = r.Store.Table("cadExports").Cast<JObject>().FirstOrDefault(x => (int)x["ID"] == id && (int)x["CustomerID"] == customerID);
                if (row == null)
                {
                    result.Add(new JObject { ["ID"] = id, ["status"] = 2, ["ErrorMessage"] = "未找到CAD导出任务" });
                    continue;
                }
                row["Polls"] = (int)row["Polls"] + 1;
                if ((int)row["Polls"] >= 2 && (int)row["Status"] != 6)
                {
                    row["ImageURL"] = OutputWork.BlankPng(r.Store, "cad/" + id + "/plan.png", 1600, 1200);
                    row["SmallImageURL"] = OutputWork.BlankPng(r.Store, "cad/" + id + "/plan_s.png", 400, 300);
                    row["Status"] = 6;
                }
                else if ((int)row["Status"] != 6)
                {
                    row["Status"] = 3;
                }
                result.Add(new JObject
                {
                    ["ID"] = id,
                    ["status"] = row["Status"],
                    ["ExportImageUrl"] = row["ImageURL"],
                    ["ExportSmallImageUrl"] = row["SmallImageURL"],
                    ["CreatedOn"] = row["CreatedOn"]
                });
            }
            r.Store.Save("cadExports");
            return Reply.Ok(new { Result = result });
        }

        public static object GetURLsForDwgGenerated(Request r)
        {
            int customerID = OutputWork.CustomerOf(r);
            int dwgID = (int?)r.Body["DwgID"] ?? 0;
            JToken row = r.Store.Table("cadExports").FirstOrDefault(x => (int)x["ID"] == dwgID && (int)x["CustomerID"] == customerID);
            if (row == null)
            {
                return Reply.Fail("未找到CAD导出任务");
            }
            return Reply.Ok(new
            {
                Result = new JArray(new JObject
                {
                    ["CustomerID"] = customerID,
                    ["DwgID"] = dwgID,
                    ["SmallImageDownloadURL"] = (string)row["SmallImageURL"] ?? "",
                    ["ImageDownloadURL"] = (string)row["ImageURL"] ?? "",
                    ["DwgDownloadURL"] = row["DrawingURL"],
                    ["PDFDownloadURL"] = row["PDFURL"]
                })
            });
        }
    }

    static partial class OutputWork
    {
        /// <summary>
        /// The customer's order named by the request's GUID, unless deleted.
        /// </summary>
        public static JObject QuotationOrder(Request r)
        {
            int customerID = OutputWork.CustomerOf(r);
            string guid = (string)r.Body["GUID"];
            return r.Store.Table("quotationOrders").Cast<JObject>()
                .FirstOrDefault(x => (string)x["GUID"] == guid && (int)x["CustomerID"] == customerID && !(bool)x["IsDeleted"]);
        }

        /// <summary>
        /// The order as a workbook: its client, one row per line (room, product, specification, material, unit,
        /// count, unit price, amount, brand), then the totals.
        /// </summary>
        public static byte[] OrderWorkbook(JObject order)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (SpreadsheetDocument document = SpreadsheetDocument.Create(stream, SpreadsheetDocumentType.Workbook))
                {
                    WorkbookPart workbook = document.AddWorkbookPart();
                    workbook.Workbook = new Workbook();
                    WorksheetPart sheetPart = workbook.AddNewPart<WorksheetPart>();
                    SheetData data = new SheetData();
                    sheetPart.Worksheet = new Worksheet(data);
                    workbook.Workbook.AppendChild(new Sheets(new Sheet { Id = workbook.GetIdOfPart(sheetPart), SheetId = 1, Name = "报价单" }));

                    data.AppendChild(ExcelRow("报价单", (string)order["RunningNumber"], "客户", (string)(order["Client"] as JObject)?["Name"], (string)(order["Client"] as JObject)?["ContactPhoneNumber"]));
                    data.AppendChild(ExcelRow("空间", "产品", "规格", "材质", "单位", "数量", "单价", "金额", "品牌"));
                    foreach (JToken line in order["Details"] as JArray ?? new JArray())
                    {
                        int count = (int?)line["ProductCount"] ?? 0;
                        double price = (double?)line["ModifiedPrice"] ?? (double?)line["Price"] ?? 0;
                        double amount = (bool?)line["IsFree"] == true ? 0 : (double?)line["FormulaModifiledAmount"] ?? price * count;
                        data.AppendChild(ExcelRow((string)line["RoomName"], (string)line["ProductName"], (string)line["ProductSpecification"],
                            (string)line["ProductMaterialDescription"], (string)line["ProductUnit"], count, price, amount, (string)line["BrandName"]));
                    }
                    data.AppendChild(ExcelRow("合计", "", "", "", "", (int?)order["ProductTotalCount"] ?? 0, "", (double?)order["FinalTotalAmount"] ?? 0));
                    workbook.Workbook.Save();
                }
                return stream.ToArray();
            }
        }

        /// <summary>
        /// A sheet row: numbers as number cells, everything else as text.
        /// </summary>
        static Row ExcelRow(params object[] values)
        {
            Row row = new Row();
            foreach (object value in values)
            {
                if (value is int || value is double)
                {
                    row.AppendChild(new Cell { DataType = CellValues.Number, CellValue = new CellValue(Convert.ToDouble(value).ToString(System.Globalization.CultureInfo.InvariantCulture)) });
                }
                else
                {
                    row.AppendChild(new Cell { DataType = CellValues.InlineString, InlineString = new InlineString(new Text((string)value ?? "")) });
                }
            }
            return row;
        }

        /// <summary>
        /// A one-page blank PDF.
        /// </summary>
        public static byte[] BlankPdf()
        {
            string[] objects =
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 842 595] >>"
            };
            StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
            List<int> offsets = new List<int>();
            for (int i = 0; i < objects.Length; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append((i + 1) + " 0 obj\n" + objects[i] + "\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 " + (objects.Length + 1) + "\n0000000000 65535 f \n");
            foreach (int offset in offsets)
            {
                pdf.Append(offset.ToString("D10") + " 00000 n \n");
            }
            pdf.Append("trailer\n<< /Size " + (objects.Length + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }
    }
}
