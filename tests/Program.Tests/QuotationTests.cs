/*
 * Drives the quotation panel end to end against a ReplacementServer. Each test opens the panel
 * through OpenQuotation, which boots the program, fetches two products into a fresh PCDatabase,
 * replaces the plan's product lines and asks for print data. The tests then press the panel's
 * buttons and check four things: its room nodes, the edits file under ZFTools.GeneralPath named by
 * the plan's gUID, the server's quotationOrders.json, and the PPT tiles or PDF text it exports.
 * Most tests set ENGINE_REACHABILITY for their run and clear it in finally, so a failing assertion
 * does not leak it into the next test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel, so these tests take turns over the
    /// static singletons they read and write, such as UIManger.Instance, PCController.pcController
    /// and ShareMethods.currentProgramData.
    /// </summary>
    [Collection("Engine")]
    public class QuotationTests
    {
        // A new design whose plan holds two sofas in the living room and a bed in the study (a third line deleted),
        // its print data opened as the quotation, as the right-bottom menu's quotation button does.
        private static QuotationOrderPanel OpenQuotation(ReplacementServer server, ClientsResponseData client = null)
        {
            // The database is built before Boot, and RunUntil then pumps the engine until
            // UIManger.Instance exists, because Boot does not finish its scenes within the call.
            Start.Program.CreateDatabase(server.StreamingAssets);
            Start.Scenes.Boot();
            ReplacementServer.RunUntil(() => UIManger.Instance != null);
            // Handles the start's sign-in the same way the View3DTests helper does.
            View3DTests.SignInAnswered();
            // Request objects on this server's address (the start's own ones stay from an earlier start in this process).
            server.StartServices();
            // A new design opens the choice of how to draw it, and the DrawWayPanel clone
            // appearing is the sign that the design scene is up.
            PCController.pcController.BeginNewDesign();
            ReplacementServer.RunUntil(() => GameObject.Find("PCCanvas/DrawWayPanel(Clone)") != null);
            // The plan's products, fetched into this start's local product cache as placing them does.
            PCDatabase.pcDatabase = new PCDatabase();
            bool fetched = false;
            // Only the success callback sets fetched, and it takes insert's result. A failed
            // request, or an insert that returns false, leaves RunUntil waiting.
            UnityToService.unityToService.GetProductDetailsService(new List<string> { "1001", "1002" }, 0, (str, info) =>
            {
                fetched = PCDatabase.pcDatabase.insertProductByServiceResponseDatas(JsonConvert.DeserializeObject<GetProductDetailsResponseData>(str).Result.Products);
            }, (str, info) => { });
            ReplacementServer.RunUntil(() => fetched);
            // Products placed by an earlier test of this process are not this plan's.
            ShareMethods.currentProgramData.RoomProductDtoList.Clear();
            ShareMethods.currentProgramData.RoomProductDtoList.AddRange(new[]
            {
                new RoomProductDto { productID = "1001", productPriceID = "10011", RoomDtoGuid = "living", realSize = "2100*900*850" },
                new RoomProductDto { productID = "1001", productPriceID = "10011", RoomDtoGuid = "living", realSize = "2100*900*850" },
                new RoomProductDto { productID = "1002", productPriceID = "10021", RoomDtoGuid = "study", realSize = "2800*1800*850" },
                new RoomProductDto { productID = "1002", productPriceID = "10021", RoomDtoGuid = "study", DeleteStatus = 1 },
            });

            // The quotation's edits kept from an earlier run for this plan (the panel writes them when it goes).
            File.Delete(Path.Combine(ZFTools.GeneralPath, ShareMethods.currentProgramData.gUID + ".txt"));
            // The client picked in the client list (the start, signed out, has none).
            ZFTools.SetCurSelectClientDataJsonStr(client);
            // The container showing up means the panel is built. The second wait is for its room
            // nodes, which fill in later: one for living and one for study.
            CUserInterface.userInterface.fnGetPrintData();
            ReplacementServer.RunUntil(() => GameObject.Find("QuotationOrder(Clone)/containerTransform") != null);
            QuotationOrderPanel panel = QuotationOrderPanel.Instance;
            ReplacementServer.RunUntil(() => panel.productNode.Count == 2);
            return panel;
        }

        [Fact]
        public void PrintDataOfThePlansProductsOpensTheQuotationWithRoomsAndTotal()
        {
            // Set before the server and program start, and cleared in finally whatever the
            // outcome.
            Environment.SetEnvironmentVariable("ENGINE_REACHABILITY", "ReachableViaLocalAreaNetwork");
            try
            {
                using (ReplacementServer server = new ReplacementServer())
                {
                    QuotationOrderPanel panel = OpenQuotation(server);

                    Assert.Equal(2, panel.productNode.Count);
                    // Per-room counts, in node order: living's two sofas, then study's one bed.
                    // The deleted line is not counted.
                    Assert.Equal(new[] { 2, 1 }, panel.productNode.ConvertAll(n => n.NumberCount));
                    // Two 1001 at 3999 plus one 1002 at 8999 give 16997, and F2 renders it with
                    // two decimals. Contains allows for other text around the amount.
                    Assert.Contains((2 * 3999 + 8999).ToString("F2"), panel.amountText.text);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("ENGINE_REACHABILITY", null);
            }
        }

        [Fact]
        public void RoomsAddedRenamedMovedIntoAndDeletedAreKeptLocallyAndTheSavedSheetIsListedThenDeleted()
        {
            Environment.SetEnvironmentVariable("ENGINE_REACHABILITY", "ReachableViaLocalAreaNetwork");
            try
            {
                using (ReplacementServer server = new ReplacementServer())
                {
                    QuotationOrderPanel panel = OpenQuotation(server);
                    // The test relies on a new room taking index 0 in productNode.
                    panel.NewRoomBtn.onClick.Invoke();
                    QuotationProductNode added = panel.productNode[0];
                    // Assigning text does not raise onEndEdit in Unity's InputField, so the edit's
                    // end is raised by hand with the same value.
                    added.titlefield.text = "阳台";
                    added.titlefield.onEndEdit.Invoke("阳台");
                    // The living room's sofas dragged into the new room.
                    QuotationProductNode living = panel.productNode.Find(n => n.RoomGuid == "living");
                    // After this drag, the saved sheet holds a single line with count 2 in the new
                    // room, so both living-room sofas end up there.
                    panel.DragNodeEnd(living.node[0], added, living, 0, 0);
                    // The study is deleted through the common dialog's confirm button.
                    panel.productNode.Find(n => n.RoomGuid == "study").DeleteBtn.onClick.Invoke();
                    // Pressing the node's delete only opens the shared confirm dialog; the room
                    // goes once sureBtn is invoked.
                    GlobalAlterPanel.Instance.sureBtn.onClick.Invoke();
                    panel.clientName.text = "王先生";
                    panel.completeBtn.onClick.Invoke();

                    // The node's title label takes the name entered in its field.
                    Assert.Equal("阳台", added.title.text);
                    string saved = Path.Combine(ZFTools.GeneralPath, ShareMethods.currentProgramData.gUID + ".txt");
                    List<DetailsInfo> lines = JsonConvert.DeserializeObject<WriteData>(File.ReadAllText(saved)).info;
                    // Study is deleted and living has been emptied, so the file holds exactly one
                    // line: the new room's GUID, its name and a count of 2.
                    DetailsInfo line = Assert.Single(lines);
                    Assert.Equal(new[] { added.RoomGuid, "阳台", "2" }, new[] { line.RoomGUID, line.RoomName, line.count.ToString() });

                    // The quote sheet saved on the server, listed, deleted, and gone from the list.
                    panel.geneQuoSheetBtn.onClick.Invoke();
                    // The sheet request goes out asynchronously, and the server's orders file
                    // appearing means the save has landed.
                    ReplacementServer.RunUntil(() => File.Exists(Path.Combine(server.DataFolder, "quotationOrders.json")));
                    List<List<OrdersData>> listed = new List<List<OrdersData>>();
                    // Each reply's order list is appended to listed, so listed's count tells how
                    // many replies have come back. The first reply is listed[0], and the reply
                    // after the delete is listed[1].
                    PCController.pcController.personGetQuotationOrder(null, null, 1, 10, (ok, data) => listed.Add(data.Result.Orders));
                    ReplacementServer.RunUntil(() => listed.Count == 1);
                    OrdersData order = Assert.Single(listed[0]);
                    // The saved order carries the two sofas, spread over however many detail
                    // lines.
                    Assert.Equal(2, order.Details.Sum(d => d.ProductCount));
                    bool deleted = false;
                    // The wait ends only on a successful delete, since deleted takes the
                    // callback's ok flag.
                    PCController.pcController.personDeleteOrder(order.GUID, (ok, data) => deleted = ok);
                    ReplacementServer.RunUntil(() => deleted);
                    PCController.pcController.personGetQuotationOrder(null, null, 1, 10, (ok, data) => listed.Add(data.Result.Orders));
                    ReplacementServer.RunUntil(() => listed.Count == 2);
                    // The second listing, made after the delete, has no orders.
                    Assert.Empty(listed[1]);

                    // Closed, then destroyed as when the program ends: the saved line stays in the file.
                    panel.closeBtn.onClick.Invoke();
                    // Destroying the panel after closing it, as at program end, must not rewrite
                    // the saved file; it still holds its one line.
                    UnityEngine.Object.DestroyImmediate(panel.gameObject);
                    Assert.Single(JsonConvert.DeserializeObject<WriteData>(File.ReadAllText(saved)).info);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("ENGINE_REACHABILITY", null);
            }
        }

        [Fact]
        public void PptExportListsThePlansPicturesForChoice()
        {
            Environment.SetEnvironmentVariable("ENGINE_REACHABILITY", "ReachableViaLocalAreaNetwork");
            try
            {
                using (ReplacementServer server = new ReplacementServer())
                {
                    QuotationOrderPanel panel = OpenQuotation(server);
                    // A shot from the toolbar is the plan's picture.
                    RightBottomPanel toolbar = UIBaseManger.GetWindow<RightBottomPanel>();
                    // One engine step after switching the menu toggle on, before the menu's 2D
                    // panel's capture button is pressed.
                    toolbar.menuTog.isOn = true;
                    Engine.Step();
                    toolbar.menu2dPanel.GetComponent<RightBottomBase>().captureBtn.onClick.Invoke();
                    // The wait ends when the capture has added exactly one texture to the plan and
                    // the PCCanvas is found again.
                    ReplacementServer.RunUntil(() => ShareMethods.currentProgramData.solutionTextures.Count == 1 && GameObject.Find("PCCanvas") != null);

                    panel.exportPpt.onClick.Invoke();
                    // The export fills its photo list asynchronously, so the wait is for the first
                    // toggle tile to appear.
                    ReplacementServer.RunUntil(() => panel.pptImagePanel.PhotoContent.GetComponentsInChildren<UnityEngine.UI.Toggle>().Length > 0);

                    // One captured picture gives one tile. Its Type label carries the kind text
                    // the panel gives a captured picture.
                    UnityEngine.UI.Toggle tile = Assert.Single(panel.pptImagePanel.PhotoContent.GetComponentsInChildren<UnityEngine.UI.Toggle>());
                    Assert.Equal("快照图", tile.transform.Find("Type").GetComponentInChildren<UnityEngine.UI.Text>().text);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("ENGINE_REACHABILITY", null);
            }
        }

        [Fact]
        public void LinesAddedToTheClientsCartOpenInTheCart()
        {
            Environment.SetEnvironmentVariable("ENGINE_REACHABILITY", "ReachableViaLocalAreaNetwork");
            // The client's GUID is new for each run. The cart is kept in a file named by it, and
            // that file is deleted in finally.
            ClientsResponseData client = new ClientsResponseData { GUID = Guid.NewGuid().ToString(), Name = "王先生" };
            try
            {
                using (ReplacementServer server = new ReplacementServer())
                {
                    QuotationOrderPanel panel = OpenQuotation(server, client);
                    // Selection mode is entered first, so that marking the study's node and adding
                    // to the cart act on the selection.
                    panel.SelectBtn.onClick.Invoke();
                    panel.productNode.Find(n => n.RoomGuid == "study").SetToggleState = true;
                    panel.SelectAddShoppingBtn.onClick.Invoke();
                    panel.Close();

                    // The right-bottom menu's cart button.
                    panel.Open();
                    ReplacementServer.RunUntil(() => panel.productNode.Exists(n => n.item.activeSelf));

                    Assert.Equal("购物车", panel.TitleText.text);
                    // Only the study was selected, so exactly one room is active: one bed at 8999.
                    QuotationProductNode room = Assert.Single(panel.productNode, n => n.item.activeSelf);
                    Assert.Equal(1, room.NumberCount);
                    Assert.Equal(8999, room.TotalCount);
                    // The bed merged into an order holding the study's sofa names the room alike on both lines.
                    WriteData order = new WriteData { info = new List<DetailsInfo> { new DetailsInfo { ID = "1001", RoomGUID = "study", RoomName = "书房" } } };
                    room.node.Find(r => r.item.activeSelf).AddShoppingOrder(ref order);
                    Assert.Equal(order.info[1].RoomName, order.info[0].RoomName);
                }
            }
            finally
            {
                File.Delete(Path.Combine(ZFTools.GeneralPath, client.GUID + ".txt"));
                // Without this, the next test would start with this client still selected.
                ZFTools.SetCurSelectClientDataJsonStr(null);
                Environment.SetEnvironmentVariable("ENGINE_REACHABILITY", null);
            }
        }

        [Fact]
        public void PdfContractWrittenAfterItsSaveDialogHoldsThePricesAndTheClientsPhone()
        {
            // Windows' SimHei, which the export reads from the working folder, as start/run links it.
            Directory.CreateDirectory("C:/Windows/Fonts");
            // The Arphic font is copied under the name the export opens, overwriting any earlier
            // copy. On a non-Windows system the C: path is relative to the working folder.
            File.Copy("/usr/share/fonts/truetype/arphic-gbsn00lp/gbsn00lp.ttf", "C:/Windows/Fonts/simhei.ttf", true);
            // A fresh GUID name keeps runs from reading each other's PDF.
            string pdf = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
            using (ReplacementServer server = new ReplacementServer())
            {
                QuotationOrderPanel panel = OpenQuotation(server);
                panel.clientNumber.text = "13812345678";
                // The rows' product images are in.
                ReplacementServer.RunUntil(() => panel.productNode.All(n => n.node.All(r => !r.item.activeSelf || r.image.sprite != null)));
                // The export's data as the panel gives it, written where the save dialog was answered.
                ExportData data = new ExportData { clientName = panel.clientName.text, clientPhone = panel.clientNumber.text, totalCount = "16997", Notes = new List<string>() };
                // Rooms are keyed by RoomGuid, so two nodes with one GUID would throw here; living
                // and study differ.
                panel.productNode.ForEach(n => data.dicProducts.Add(n.RoomGuid, n.TempData));
                // The PDF is written straight to the given path, with no dialog.
                GeneratingPdf.Instance.Open(data, pdf);

                // pdftotext is run with -layout, and its trailing "-" sends the text to standard
                // output.
                System.Diagnostics.Process text = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("pdftotext", "-layout " + pdf + " -") { UseShellExecute = false, RedirectStandardOutput = true });
                // Standard output is read to the end before WaitForExit, so a full pipe cannot
                // stall the child while the test waits on it.
                string contract = text.StandardOutput.ReadToEnd();
                text.WaitForExit();
                File.Delete(pdf);
                // The phone appears after the contract's contact label, and both product prices
                // appear in the text.
                Assert.Contains("联系方式:13812345678", contract);
                Assert.Contains("3999", contract);
                Assert.Contains("8999", contract);
            }
        }

        [Fact]
        public void QuotationCoverNamedByFileUrlOrHttpUrlIsUploaded()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                // Only the services are started here, with no scenes, and the controller they
                // return makes the requests.
                PCController pc = server.StartServices();
                // The print data's cover image: a file:// URL of the screenshot written beside the plan.
                string image = Path.Combine(server.DataFolder, "..", Guid.NewGuid() + ".png");
                // The stored copies are later compared with this array byte for byte.
                byte[] bytes = { 0x89, 0x50, 0x4E, 0x47, 1, 2, 3 };
                File.WriteAllBytes(image, bytes);
                string fileUrl = "file://" + Path.GetFullPath(image);
                List<bool> results = new List<bool>();
                // The cover key is the file name without its extension. The file URL goes as the
                // one image to upload.
                pc.personSaveQuotationOrder2(new SaveQuotationOrder2ReqeustData { CoverImageKey = Path.GetFileNameWithoutExtension(image) },
                    new List<string> { fileUrl }, (ok, data) => results.Add(ok));
                ReplacementServer.RunUntil(() => results.Count == 1);

                // A saved order reopened names its cover by the server's http URL.
                JArray orders = JArray.Parse(File.ReadAllText(Path.Combine(server.DataFolder, "quotationOrders.json")));
                // The first save's stored cover URL, as the server recorded it, is fed back as the
                // source of a second save.
                string httpUrl = (string)orders[0]["CoverImageUrl"];
                pc.personSaveQuotationOrder2(new SaveQuotationOrder2ReqeustData { CoverImageKey = Path.GetFileNameWithoutExtension(httpUrl) },
                    new List<string> { httpUrl }, (ok, data) => results.Add(ok));
                ReplacementServer.RunUntil(() => results.Count == 2);

                // Both saves report success, whichever URL scheme named the cover.
                Assert.Equal(new[] { true, true }, results);
                orders = JArray.Parse(File.ReadAllText(Path.Combine(server.DataFolder, "quotationOrders.json")));
                Assert.StartsWith("http://", (string)orders[1]["CoverImageUrl"]);
                // Every file stored under files/quotations, from either save, must hold the
                // original bytes. GetFiles throws if the folder was never made.
                foreach (string stored in Directory.GetFiles(Path.Combine(server.DataFolder, "files", "quotations"), "*", SearchOption.AllDirectories))
                {
                    Assert.Equal(bytes, File.ReadAllBytes(stored));
                }
            }
        }
    }
}
