/*
 * Drives the product catalogue through its panels, from a booted program talking to one
 * ReplacementServer kept for the whole class. Each test then asserts on what the panels show, what
 * the server's store holds or what local files contain. Open is the first call of every test. It
 * builds the server and database on its first call, boots the program when no UI manager exists
 * yet, and switches to the requested scene. Each test then presses buttons or sets toggles and
 * waits with ReplacementServer.RunUntil until the reply reaches the UI. Tests that act as a
 * customer set PlayerPrefs CustomerID to 5 after Open, because Open resets it to 0.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The product catalogue from the start: the single-product catalogue and its detail in scene 0, the 3D preview
    /// with its model download and product cache, and the design scene's left catalogue.
    /// </summary>
    [Collection("Engine")]
    public class CatalogueTests
    {
        /// <summary>
        /// Created by the first Open and reused by every later test of this class, so rows one test
        /// adds to its store are still there for the tests after it.
        /// </summary>
        private static ReplacementServer server;

        // The program from the start on this class's server, in the given scene, with no one signed in.
        private static void Open(int scene)
        {
            // Only the first call builds the server and writes the database into its streaming
            // assets; later calls reuse both.
            if (server == null)
            {
                server = new ReplacementServer();
                Start.Program.CreateDatabase(server.StreamingAssets);
            }
            // Zero stands for no customer, so each test starts signed out even when an earlier
            // test set another ID.
            PlayerPrefs.SetInt("CustomerID", 0);
            // Neither scene's UI manager exists only before the program has been booted in this
            // process; another class in the Engine collection may already have booted it.
            if (UIManger.Instance == null && HouseUIManger.Instance == null)
            {
                Start.Scenes.Boot();
                // Until the failed auto-login has opened sign-in.
                ReplacementServer.RunUntil(() => UIManger.Instance != null && UIManger.Instance.OpenPanel<SignInPanel>().gameObject.activeInHierarchy);
                View3DTests.SignInAnswered();
            }
            else
            {
                // The program started earlier on another server: its requests go to this one.
                UnityToService.unityToService.gameObject.SendMessage("Awake", null, SendMessageOptions.RequireReceiver);
            }
            // While SceneSwitch/SwitchCamera exists, a scene switch is still running, so the code
            // waits it out before deciding whether to switch again.
            ReplacementServer.RunUntil(() => GameObject.Find("SceneSwitch/SwitchCamera") == null);
            // The switch happens only when needed, so consecutive tests in the same scene skip a
            // reload.
            if (SceneManager.GetActiveScene().buildIndex != scene)
            {
                SceneSwitchEventHandler.CallSwitchScenes(scene);
                // Waits on both the build index and the switch object, because the index changes
                // before the switch object is removed; the index alone could end the wait
                // mid-switch.
                ReplacementServer.RunUntil(() => SceneManager.GetActiveScene().buildIndex == scene && GameObject.Find("SceneSwitch/SwitchCamera") == null);
            }
        }

        /// <summary>
        /// Reads the idText label of each active child of a list, in sibling order; hidden children
        /// are left out, so the array length is the number of items shown.
        /// </summary>
        private static string[] Titles(Transform list)
        {
            return list.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.Find("idText").GetComponent<Text>().text).ToArray();
        }

        [Fact]
        public void CatalogueListsFiltersByColourAndOpensAProductWithItsPriceChoice()
        {
            Open(0);
            ShowSingleProduct catalogue = UIManger.Instance.OpenPanel<ShowSingleProduct>();
            catalogue.Open();
            // The summaries arrive asynchronously; the test expects 24 of them before any filter
            // is applied.
            ReplacementServer.RunUntil(() => Titles(catalogue.productSummariesParent).Length == 24);
            Assert.Equal(24, Titles(catalogue.productSummariesParent).Length);

            SingleProductFilter filter = UIManger.Instance.OpenPanel<SingleProductFilter>();
            // More than one colour item means the filter's colour list has been filled.
            ReplacementServer.RunUntil(() => filter.ColorfilterItems.Count > 1);
            // Turning the toggle on is what re-filters the list; the test has no separate confirm
            // step before waiting for the 6 results.
            filter.ColorfilterItems.Values.First(i => i.tex.text == "灰色").tog.isOn = true;
            ReplacementServer.RunUntil(() => Titles(catalogue.productSummariesParent).Length == 6);
            Assert.Contains("灰色强化复合地板", Titles(catalogue.productSummariesParent));

            // A search that finds nothing says so.
            catalogue.ShowFilterData(null, null, "无此品牌", null, false, false);
            // Waits for an empty list and a non-empty result text together, so the assert reads
            // the message written for this search.
            ReplacementServer.RunUntil(() => Titles(catalogue.productSummariesParent).Length == 0 && catalogue.showResult.text != "");
            Assert.Equal("当前类别没有产品", catalogue.showResult.text);

            SingleDetailItem detail = UIManger.Instance.OpenPanel<SingleDetailItem>();
            // The product ID is given as a string; Open then fills the detail, and the wait is on
            // the name text.
            detail.InitItemData("1018");
            detail.Open();
            ReplacementServer.RunUntil(() => detail.productName.text == "灰色强化复合地板");
            // The price option buttons are read after the order button is pressed; product 1018 is
            // expected to offer exactly one option title.
            detail.sureOrderBtn.onClick.Invoke();
            Assert.Equal("灰色强化复合地板", detail.productName.text);
            Assert.Equal(new[] { "1220*200*12" }, detail.priceParent.GetComponentsInChildren<PriceOptionButtonNode>().Select(b => b.ContextTitle));
        }

        [Fact]
        public void ThreeDPreviewPlacesTheDownloadedModelAndCachesTheProduct()
        {
            Open(0);
            ProductShow3DPanel preview = UIManger.Instance.OpenPanel<ProductShow3DPanel>();
            preview.OpenShow3D("布艺三人沙发", "北欧家", 1001);
            // The loading image is hidden once the model download has finished.
            ReplacementServer.RunUntil(() => !preview.LoadingImage.activeSelf);

            Assert.False(preview.LoadingImage.activeSelf);
            // The children are searched with inactive ones included (true), so the model's
            // Furniture_XNT node counts even when it is hidden.
            Assert.Contains(preview.download.TargetTransform.GetComponentsInChildren<Transform>(true), t => t.name == "Furniture_XNT");
            // The details fetched for the preview are in the local product cache.
            Products cached = PCDatabase.pcDatabase.fnGetProducts("1001", null, null);
            // The product is read from the local PCDatabase and not from the server, so the name
            // shows that the preview wrote what it fetched.
            Assert.Equal("布艺三人沙发", cached.Name);
            // Closed so the next test does not find the preview open.
            preview.Close();
        }

        [Fact]
        public void OwnBrandAndSeriesAreCreatedAndChosenInTheNewProductForm()
        {
            Open(0);
            // Set after Open, because Open resets it; the form then acts for customer 5.
            PlayerPrefs.SetInt("CustomerID", 5);
            // Pressing create on the catalogue panel shows the form; OpenPanel then hands it back
            // to drive.
            UIManger.Instance.OpenPanel<ShowSingleProduct>().CreateProductBtn.onClick.Invoke();
            CreateProductPanel form = UIManger.Instance.OpenPanel<CreateProductPanel>();

            // With the add toggle on, the typed brand is confirmed. The wait covers the reply
            // before the brand label shows it.
            form.BrandAddTog.isOn = true;
            form.BrandAddInput.text = "自有品牌";
            form.BrandAddSureBtn.onClick.Invoke();
            ReplacementServer.RunUntil(() => form.BrandText.text == "自有品牌");
            // The series is added the same way, after the brand label has updated.
            form.SeriesAddTog.isOn = true;
            form.SeriesAddInput.text = "自有系列";
            form.SeriesAddSureBtn.onClick.Invoke();
            ReplacementServer.RunUntil(() => form.SeriesText.text == "自有系列");
            Assert.Equal("自有品牌", form.BrandText.text);
            Assert.Equal("自有系列", form.SeriesText.text);

            // Closed so the form is not left open for later tests.
            form.Close();
        }

        [Fact]
        public void ProductDetailAddsToTheCartOfTheChosenClient()
        {
            Open(0);
            PlayerPrefs.SetInt("CustomerID", 5);
            // An empty string clears the chosen client, so the cart has to ask for one.
            ZFTools.SetSingleItemClientJsonStr("");
            // Writes client 5 into the server's store, so the client list has an entry to pick.
            Server.ClientBook.Write(server.Listener.Store, 5, null, new Newtonsoft.Json.Linq.JObject { ["Name"] = "王先生" });
            SingleDetailItem detail = UIManger.Instance.OpenPanel<SingleDetailItem>();
            // A detail left open before is closed first.
            detail.closeBtn.onClick.Invoke();
            detail.InitItemData("1017");
            detail.Open();
            ReplacementServer.RunUntil(() => detail.productName.text == "橡木实木地板");
            // Order shows the quantity controls; one plus press raises the count from 1 to 2, the
            // count later read from the cart file.
            detail.sureOrderBtn.onClick.Invoke();
            detail.plusBtn.onClick.Invoke();

            // With no client chosen the cart asks for one first.
            detail.sureGoodsBtn.onClick.Invoke();
            SingleSelectCustomerPanel clients = UIManger.Instance.OpenPanel<SingleSelectCustomerPanel>();
            ReplacementServer.RunUntil(() => clients.viewParent.Cast<Transform>().Any(t => t.gameObject.activeSelf));
            // The first client is picked through its EventTriggerListener, as a click on it would
            // do.
            GameObject first = clients.viewParent.GetChild(0).gameObject;
            first.GetComponent<EventTriggerListener>().onClick(first);
            // Picking a client adds nothing yet: the count text stays empty until the cart button
            // is pressed again.
            Assert.Equal("", detail.orderNumberText.text);
            detail.sureGoodsBtn.onClick.Invoke();

            // The client's cart file holds two of the product, and the count shows on the detail.
            Assert.Equal("2", detail.orderNumberText.text);
            // The cart file at TxtPath is JSON whose info array holds an ID and a count for each
            // product.
            Newtonsoft.Json.Linq.JObject cart = Newtonsoft.Json.Linq.JObject.Parse(System.IO.File.ReadAllText(detail.TxtPath));
            Assert.Equal("1017", (string)cart["info"][0]["ID"]);
            Assert.Equal(2, (int)cart["info"][0]["count"]);
            // Closed so the next test's detail starts from a closed panel.
            detail.closeBtn.onClick.Invoke();
        }

        [Fact]
        public void OwnProductIsDeletedFromItsDetailAfterTheQuestion()
        {
            Open(0);
            PlayerPrefs.SetInt("CustomerID", 5);
            // One of this customer's products in the server's catalogue.
            Newtonsoft.Json.Linq.JArray products = server.Listener.Store.Table("catalogue/products");
            // Cloned from product 1003 so the new row carries every field the detail reads; only
            // the ID, the owner and the names change.
            Newtonsoft.Json.Linq.JObject own = (Newtonsoft.Json.Linq.JObject)products.First(p => (int)p["ID"] == 1003).DeepClone();
            own["ID"] = 1901;
            own["CustomerID"] = 5;
            own["Title"] = own["Name"] = "自建茶几";
            products.Add(own);
            SingleDetailItem detail = UIManger.Instance.OpenPanel<SingleDetailItem>();
            detail.InitItemData("1901");
            detail.Open();
            ReplacementServer.RunUntil(() => detail.productName.text == "自建茶几");
            // The delete button is expected to show for this product owned by customer 5.
            Assert.True(detail.DeleteBtn.gameObject.activeSelf);

            // Declined, it stays; confirmed, the server drops it.
            detail.DeleteBtn.onClick.Invoke();
            // Cancel is pressed first, so the second press on delete checks that the product is
            // still there to ask about.
            GlobalAlterPanel.Instance.canBtn.onClick.Invoke();
            detail.DeleteBtn.onClick.Invoke();
            Assert.Equal("是否删除自建产品?", GlobalAlterPanel.Instance.contentText.text);
            GlobalAlterPanel.Instance.sureBtn.onClick.Invoke();
            // Until the reply has closed the detail too: a later reply would close the next test's detail.
            ReplacementServer.RunUntil(() => !products.Any(p => (int)p["ID"] == 1901) && detail.ItemData == null);
            Assert.DoesNotContain(products, p => (int)p["ID"] == 1901);
        }

        [Fact]
        public void HostOpensTheSingleProductViewerWithTheDownloadedModel()
        {
            Open(1);
            // Asks the design scene's interface for the single-model viewer of product 1002, by
            // its ID string.
            CUserInterface.userInterface.fnDisplaySingleModelByProID("1002");
            GameObject viewer = DrawRoomScript.drawRoomScript.singleProductModelGObj;
            // The viewer object exists before the download, so the wait is for the model's
            // Furniture_XNT node to appear inside it.
            ReplacementServer.RunUntil(() => viewer.GetComponentsInChildren<Transform>(true).Any(t => t.name == "Furniture_XNT"));

            Assert.True(viewer.activeSelf);
            Assert.Equal("真皮转角沙发", viewer.GetComponentInChildren<MobelSingleModelUI>().TitleText.text);
            Assert.Contains(viewer.GetComponentsInChildren<Transform>(true), t => t.name == "Furniture_XNT");
            // Closed so the viewer is not active for later tests.
            DrawRoomScript.drawRoomScript.closeSingleProductModel();
        }

        [Fact]
        public void DesignSceneLeftCatalogueListsAMenusProducts()
        {
            Open(1);
            LeftMenuManger left = UIBaseManger.GetWindow<LeftMenuManger>();
            // Menu buttons are children named by their index; button 3 existing means the first
            // level has been built.
            ReplacementServer.RunUntil(() => left.contentArr[0].transform.Find("3") != null);
            // The door and window menu, then its doors.
            left.contentArr[0].transform.Find("3").GetComponent<Button>().onClick.Invoke();
            ReplacementServer.RunUntil(() => left.contentArr[1].transform.Find("0") != null);
            left.contentArr[1].transform.Find("0").GetComponent<Button>().onClick.Invoke();
            // Waits until exactly one shown item carries 1012 under recordID, which is when the
            // doors page has been filled.
            ReplacementServer.RunUntil(() => left.ProductParent.Cast<Transform>().Count(t => t.gameObject.activeSelf && t.Find("recordID/1012") != null) == 1);

            // The first child under each item's recordID is named after its product ID, so this
            // gives the shown IDs in display order.
            string[] shown = left.ProductParent.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.Find("recordID").GetChild(0).name).ToArray();
            Assert.Equal(new[] { "1012", "1011" }, shown);
            // Then its windows: the doors' slots make way for the windows.
            left.contentArr[1].transform.Find("1").GetComponent<Button>().onClick.Invoke();
            ReplacementServer.RunUntil(() => left.ProductParent.Cast<Transform>().Any(t => t.gameObject.activeSelf && t.Find("recordID/1013") != null));
            shown = left.ProductParent.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.Find("recordID").GetChild(0).name).ToArray();
            Assert.Equal(new[] { "1014", "1013" }, shown);
            // Closed, then picked again a frame later while it still slides out, the list stays shown.
            left.showBtn.onClick.Invoke();
            // One frame after closing, the panel is still sliding out when the windows sub-menu is
            // picked again.
            Engine.Step();
            left.contentArr[1].transform.Find("1").GetComponent<Button>().onClick.Invoke();
            // After one more second has run, the list is expected to be shown: the new pick wins
            // over the closing slide.
            View3DTests.RunFor(1);
            Assert.True(left.showItem.activeSelf);
        }

        [Fact]
        public void DesignSceneLeftCataloguesMyProductsListsTheCustomersOwnProductsOnOnePage()
        {
            // The rows below are added while the program is in scene 0, before the design scene is
            // entered further down.
            Open(0);
            PlayerPrefs.SetInt("CustomerID", 5);
            // Two chairs of this customer's own in the server's catalogue.
            Newtonsoft.Json.Linq.JArray products = server.Listener.Store.Table("catalogue/products");
            // Two copies of product 1009 with IDs 1911 and 1912, both owned by customer 5.
            foreach (int id in new[] { 1911, 1912 })
            {
                Newtonsoft.Json.Linq.JObject own = (Newtonsoft.Json.Linq.JObject)products.First(p => (int)p["ID"] == 1009).DeepClone();
                own["ID"] = id;
                own["CustomerID"] = 5;
                products.Add(own);
            }
            SceneSwitchEventHandler.CallSwitchScenes(1);
            ReplacementServer.RunUntil(() => SceneManager.GetActiveScene().buildIndex == 1 && GameObject.Find("SceneSwitch/SwitchCamera") == null);
            LeftMenuManger left = UIBaseManger.GetWindow<LeftMenuManger>();
            // Both button 5 and its LeftMenuCtor data are awaited before the first click.
            ReplacementServer.RunUntil(() => left.contentArr[0].transform.Find("5") != null && left.contentArr[0].transform.Find("5").GetComponent<LeftMenuCtor>().data != null);
            // 我的, then its category (dining) and sub-category (chairs).
            for (int level = 0; level < 3; level++)
            {
                // Level 0 presses button 5; levels 1 and 2 press their first button, 0.
                Transform button = left.contentArr[level].transform.Find(level == 0 ? "5" : "0");
                button.GetComponent<Button>().onClick.Invoke();
                // After the last level there is no next menu to wait for, so at level 2 the
                // condition holds at once.
                ReplacementServer.RunUntil(() => level == 2 || left.contentArr[level + 1].transform.Find("0") != null);
            }
            // Counts the shown items whose product ID starts with 191, which are the two added
            // chairs; items with an empty recordID are skipped.
            ReplacementServer.RunUntil(() => left.ProductParent.Cast<Transform>().Count(t => t.gameObject.activeSelf && t.Find("recordID").childCount > 0 && t.Find("recordID").GetChild(0).name.StartsWith("191")) == 2);

            string[] shown = left.ProductParent.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.Find("recordID").GetChild(0).name).ToArray();
            // Sorted before comparing, so only which products are shown is checked, not their
            // order.
            Assert.Equal(new[] { "1911", "1912" }, shown.OrderBy(n => n));
            // Reset here as well, for tests of other classes that do not go through Open.
            PlayerPrefs.SetInt("CustomerID", 0);
        }
    }
}
