/*
 * Runs render and quotation flows through PCController against a ReplacementServer, and each test
 * sets PlayerPrefs CustomerID to one fixed customer before starting the services. The render tests
 * first fetch that customer's render configuration and pick a resolution from it, by coin cost or
 * by image type. They then submit a render with that resolution's ID and type and check the reply,
 * the status poll or the downloaded PNG. The quotation test saves an order, asks for an export,
 * fetches the generated workbook's URL and reads the sheet's rows with the OpenXML SDK. Dispose
 * removes the CustomerID key so the next test starts without it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Render and quotation jobs through the program's PCController wrappers against the replacement server.
    /// </summary>
    [Collection("Engine")]
    public class ServerRenderTests : IDisposable
    {
        /// <summary>
        /// Used both as the stored CustomerID and in every request, so free previews and coins are
        /// all counted against one customer.
        /// </summary>
        private const int Customer = 41;

        /// <summary>
        /// xUnit creates a new instance for each test and calls Dispose after it, so the key is
        /// removed after every test here.
        /// </summary>
        public void Dispose()
        {
            PlayerPrefs.DeleteKey("CustomerID");
        }

        [Fact]
        public void RenderThatCostsCoinsIsRefusedWithoutThem()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                PlayerPrefs.SetInt("CustomerID", Customer);
                PCController pc = server.StartServices();
                GetRenderConfigReponseData config = null;
                pc.personGetRenderConfig(Customer, (ok, data) => config = data);
                ReplacementServer.RunUntil(() => config != null);
                // Takes the first resolution in the configuration that costs coins; the test needs
                // at least one such entry.
                GetRenderConfigReponseData.RenderImageScale.RenderImageResolution paid = config.Result.ImageScale.SelectMany(s => s.Resolution).First(x => x.Coin > 0);

                bool? accepted = null;
                SubmitRenderReponseResultData reply = null;
                SubmitRenderRequestData request = new SubmitRenderRequestData { CustomerID = Customer, ExportImageType = paid.ImageType, ExportImageResolutionID = paid.ID, SolutionGUID = "s1", RoomGUID = "r1" };
                pc.personSubmitRender(request, (ok, data) => { accepted = ok; reply = data; });
                // Waits on the flag, because a refusal comes with the reply's Result empty.
                ReplacementServer.RunUntil(() => accepted.HasValue);

                // RenderImagePanel shows the message and starts no task.
                Assert.False(accepted);
                Assert.False(reply.IsOperationSuccess);
                Assert.Null(reply.Result);
                Assert.Contains("渲染币不足", reply.ErrorMessage);
            }
        }

        [Fact]
        public void ACustomersFreePreviewsAreCountedAndTheFourthCostsCoinsAndIsRefused()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                PlayerPrefs.SetInt("CustomerID", Customer);
                PCController pc = server.StartServices();
                SubmitRenderReponseResultData reply = null;
                // Four passes, with left running 3, 2, 1, 0. The first three submissions each use
                // a free preview, and the fourth, with none left and a coin price, is refused.
                for (int left = 3; left >= 0; left--)
                {
                    GetRenderConfigReponseData config = null;
                    pc.personGetRenderConfig(Customer, (ok, data) => config = data);
                    ReplacementServer.RunUntil(() => config != null);
                    GetRenderConfigReponseData.RenderImageScale.RenderImageResolution preview = config.Result.ImageScale.SelectMany(s => s.Resolution).First(x => x.ImageType == 1);
                    // FreeImageNum is what is left; the last preview costs coins like the other sizes.
                    Assert.Equal(left, preview.FreeImageNum);
                    Assert.Equal(left == 0, preview.Coin > 0);

                    reply = null;
                    pc.personSubmitRender(new SubmitRenderRequestData { CustomerID = Customer, ExportImageType = 1, ExportImageResolutionID = preview.ID }, (ok, data) => reply = data);
                    ReplacementServer.RunUntil(() => reply != null);
                    Assert.Equal(left > 0, reply.IsOperationSuccess);
                }
                // After the loop, reply holds the last submission, the refused one.
                Assert.Contains("渲染币不足", reply.ErrorMessage);
            }
        }

        [Fact]
        public void FreeRenderFinishesOnPollWithAnImageOfItsSize()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                PlayerPrefs.SetInt("CustomerID", Customer);
                PCController pc = server.StartServices();
                GetRenderConfigReponseData config = null;
                pc.personGetRenderConfig(Customer, (ok, data) => config = data);
                ReplacementServer.RunUntil(() => config != null);
                // Picks a resolution with no coin cost, so the render is accepted without coins.
                GetRenderConfigReponseData.RenderImageScale.RenderImageResolution free = config.Result.ImageScale.SelectMany(s => s.Resolution).First(x => x.Coin == 0);

                SubmitRenderReponseResultData submitted = null;
                pc.personSubmitRender(new SubmitRenderRequestData { CustomerID = Customer, ExportImageType = free.ImageType, ExportImageResolutionID = free.ID }, (ok, data) => submitted = data);
                ReplacementServer.RunUntil(() => submitted != null);
                Assert.True(submitted.IsOperationSuccess);

                // The panels poll until Status 3 (done); 4 would be a failure.
                GetRenderProejctStatusReponseData status = null;
                // Polls at most three times and stops early once a poll reports Status 3; if it
                // never does, the assert below fails.
                for (int poll = 0; poll < 3 && (status == null || status.Status != 3); poll++)
                {
                    GetRenderProejctStatusReponseResultData reply = null;
                    pc.personRenderStatus(Customer, new List<int> { submitted.Result.RenderTaskID }, (ok, data) => reply = data);
                    ReplacementServer.RunUntil(() => reply != null);
                    // Single, because only one task ID was asked for.
                    status = reply.Result.Single();
                }

                Assert.Equal(3, status.Status);
                byte[] png = new WebClient().DownloadData(status.ExportImageUrl);
                // The PNG header's IHDR chunk holds the width and height, big-endian.
                Assert.Equal(free.Width, (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19]);
                Assert.Equal(free.Height, (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23]);
            }
        }

        [Fact]
        public void SavedQuotationIsExportedToAWorkbookWithItsLines()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                PlayerPrefs.SetInt("CustomerID", Customer);
                PCController pc = server.StartServices();
                // The sofa line is 2 items at a modified price of 1000, so its amount is 2000, and
                // the bed line is marked free; ProductTotalCount 3 is the sum of the two counts.
                SaveQuotationOrder2ReqeustData order = new SaveQuotationOrder2ReqeustData
                {
                    CustomerID = Customer,
                    GUID = Guid.NewGuid().ToString(),
                    Version = 3,
                    Client = new Client { Name = "Lin" },
                    Details = new List<DetailsData>
                    {
                        new DetailsData { RoomName = "Living", ProductName = "Sofa", ProductCount = 2, Price = 1200, ModifiedPrice = 1000 },
                        new DetailsData { RoomName = "Bedroom", ProductName = "Bed", ProductCount = 1, Price = 3000, ModifiedPrice = 3000, IsFree = true },
                    },
                    ProductTotalCount = 3,
                    FinalTotalAmount = 2000,
                };
                defaultAddData saved = null;
                // The cart sends no cover image.
                pc.personSaveQuotationOrder2(order, new List<string>(), (ok, data) => saved = data);
                ReplacementServer.RunUntil(() => saved != null);
                // Passes the server's message to the assert, so a failed save shows why.
                Assert.True(saved.IsOperationSuccess, saved.ErrorMessage);

                ExportExcelResponsetData export = null;
                pc.personExportOrder(order.GUID, (ok, data) => export = data);
                ReplacementServer.RunUntil(() => export != null);
                Assert.True(export.IsOperationSuccess, export.ErrorMessage);

                GetURLsForExcelGeneratedResponseData urls = null;
                // export.Result is what the URL query takes, which links the export to its
                // workbook.
                pc.personGetURLsForExcelGenerated(export.Result, (ok, data) => urls = data);
                ReplacementServer.RunUntil(() => urls != null);
                // QuotationOrderPanel downloads when exactly one URL is ready.
                Assert.Single(urls.Result);

                List<List<string>> rows = new List<List<string>>();
                using (MemoryStream xlsx = new MemoryStream(new WebClient().DownloadData(urls.Result[0].ResultURL)))
                using (SpreadsheetDocument document = SpreadsheetDocument.Open(xlsx, false))
                {
                    foreach (Row row in document.WorkbookPart.WorksheetParts.Single().Worksheet.Descendants<Row>())
                    {
                        // Inline-string cells are read from their text and other cells from their
                        // value; a cell with neither gives null.
                        rows.Add(row.Elements<Cell>().Select(c => c.InlineString != null ? c.InlineString.InnerText : c.CellValue?.Text).ToList());
                    }
                }
                List<string> sofa = rows.Single(r => r.Contains("Sofa"));
                List<string> bed = rows.Single(r => r.Contains("Bed"));
                // Expected row: room, product, three blank cells, count 2, then 1000 taken from
                // ModifiedPrice rather than Price, amount 2000, and a blank last cell.
                Assert.Equal(new[] { "Living", "Sofa", "", "", "", "2", "1000", "2000", "" }, sofa);
                // A free line is listed with no amount.
                Assert.Equal("0", bed[7]);
            }
        }
    }
}
