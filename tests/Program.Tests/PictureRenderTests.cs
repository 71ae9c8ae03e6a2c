/*
 * Drives the booted program through its UI for pictures and cloud renders. Buttons are clicked by
 * invoking their onClick handlers, and ReplacementServer.RunUntil pumps the program until a
 * condition holds. NewDesign boots the program and the replacement server on first use, then
 * starts a fresh free-drawing design for each test. Results are read back from
 * ShareMethods.currentProgramData.solutionTextures, the panels' active tiles and the server's
 * store tables. The Engine collection keeps xunit from running these tests in parallel with other
 * tests in that collection.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Pictures and cloud renders from the start: shots from the toolbar into the picture library, and renders from the
    /// render panel against the replacement server (no coins, an owner's free previews).
    /// </summary>
    [Collection("Engine")]
    public class PictureRenderTests
    {
        /// <summary>
        /// Assigned only on the first boot in NewDesign and reused by later tests, since the booted
        /// program outlives a single test.
        /// </summary>
        private static ReplacementServer server;

        // A new design from the start, its start-a-design dialog answered with free drawing.
        private static void NewDesign()
        {
            // A null controller means nothing has booted yet, so database creation, scene boot and
            // sign-in happen once per process; later calls only start a new design.
            if (PCController.pcController == null)
            {
                server = new ReplacementServer();
                Start.Program.CreateDatabase(server.StreamingAssets);
                Start.Scenes.Boot();
                ReplacementServer.RunUntil(() => UIManger.Instance != null);
                View3DTests.SignInAnswered();
            }
            ReplacementServer.RunUntil(() => GameObject.Find("SceneSwitch/SwitchCamera") == null);
            // The previous manager is kept so the wait below needs a different instance; without
            // it the wait could pass at once on the old design's manager.
            HouseUIManger old = HouseUIManger.Instance;
            PCController.pcController.BeginNewDesign();
            ReplacementServer.RunUntil(() => HouseUIManger.Instance != old && GameObject.Find("PCCanvas/DrawWayPanel(Clone)") != null);
            // Answers the dialog with free drawing; the following wait for isDrawRectRoom confirms
            // the choice took effect.
            GameObject.Find("PCCanvas/DrawWayPanel(Clone)").GetComponent<DrawWayPanel>().freeBtn.onClick.Invoke();
            ReplacementServer.RunUntil(() => DrawRoomScript.drawRoomScript.isDrawRectRoom);
        }

        /// <summary>
        /// Enumerates only direct children and drops inactive ones, so tile counts reflect shown
        /// tiles only and keep the hierarchy's order.
        /// </summary>
        private static Transform[] Tiles(Transform parent)
        {
            return parent.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToArray();
        }

        [Fact]
        public void ToolbarShotsFillThePictureLibraryAndASelectedOneIsDeleted()
        {
            NewDesign();
            RightBottomPanel toolbar = UIBaseManger.GetWindow<RightBottomPanel>();
            // The toggle is set before the menu's buttons are used, and one engine step lets the
            // change run first.
            toolbar.menuTog.isOn = true;
            RightBottomBase menu = toolbar.menu2dPanel.GetComponent<RightBottomBase>();
            Engine.Step();
            // Each wait needs the count to equal the shot number, so the second click happens only
            // after the first shot is stored; two shots leave two textures.
            for (int shot = 1; shot <= 2; shot++)
            {
                menu.captureBtn.onClick.Invoke();
                ReplacementServer.RunUntil(() => ShareMethods.currentProgramData.solutionTextures.Count == shot && GameObject.Find("PCCanvas") != null);
            }
            D3ProductScreenshotRelationshipDto first = ShareMethods.currentProgramData.solutionTextures[0];
            Assert.True(File.Exists(first.downLoadUrl.Replace("file://", "")));
            Assert.True(File.Exists(first.SmallImageUrl.Replace("file://", "")));

            menu.libraryBtn.onClick.Invoke();
            PictureLibraryPanel library = UIBaseManger.GetWindow<PictureLibraryPanel>();
            ReplacementServer.RunUntil(() => Tiles(library.pictureParent).Length == 2);
            Assert.Equal(2, Tiles(library.pictureParent).Length);

            // Choose, pick the first shot, delete.
            library.editorBtn.onClick.Invoke();
            Engine.Step();
            // The guid is read before deletion because the tile no longer exists afterwards.
            string picked = Tiles(library.pictureParent)[0].GetComponent<PictureLibraryNode>().guid;
            Tiles(library.pictureParent)[0].GetComponent<PictureLibraryNode>().selectBtn.onClick.Invoke();
            library.delBtn.onClick.Invoke();
            Engine.Step();

            // Two tiles minus the deleted one leaves exactly one.
            Assert.Single(Tiles(library.pictureParent));
            Assert.DoesNotContain(ShareMethods.currentProgramData.solutionTextures, t => t.gUID == picked);
            library.closeBtn.onClick.Invoke();
        }

        [Fact]
        public void ARenderBeautifiedFromTheLibraryIsUploadedAndTakesItsPlace()
        {
            // Set before the design starts and cleared in the finally block, where a null value
            // removes the variable.
            Environment.SetEnvironmentVariable("ENGINE_REACHABILITY", "ReachableViaLocalAreaNetwork");
            NewDesign();
            // The owner identity gives free previews; it is reset to null in finally so later
            // tests don't inherit it.
            ZFTools.SetCutomerIdentity((int)CustomerIdentity.YeZhu);
            try
            {
                // An owner's free preview (the first size), rendered from the render panel.
                UIBaseManger.GetWindow<TopOpratePanel>().renderBtn.onClick.Invoke();
                RenderImagePanel render = UIBaseManger.GetWindow<RenderImagePanel>();
                ReplacementServer.RunUntil(() => render.ResolutionTrans.GetComponentsInChildren<ResolutionPrefabNode>().Length > 0);
                render.BeginRenderBtn.onClick.Invoke();
                // Waits for any texture to reach progress 100, meaning the render finished.
                ReplacementServer.RunUntil(() => ShareMethods.currentProgramData.solutionTextures.Any(t => t.CloudRenderProgress == 100));
                render.PotographBtn.onClick.Invoke();
                PictureLibraryPanel library = UIBaseManger.GetWindow<PictureLibraryPanel>();
                ReplacementServer.RunUntil(() => Tiles(library.renderParent).Length == 1);
                // A tile answers once its thumbnail is in.
                PictureLibraryNode tile = Tiles(library.renderParent)[0].GetComponent<PictureLibraryNode>();
                // The tile is clicked only after its sprite is set, since it answers only once its
                // thumbnail is in.
                ReplacementServer.RunUntil(() => tile.ImageShow.sprite != null);
                tile.button.onClick.Invoke();
                ReplacementServer.RunUntil(() => ClickPhotoPanel.Instance.GetComponentsInChildren<ClickPhotoRightNode>().Length == 1);
                ClickPhotoPanel.Instance.ChangePhotoBtn.onClick.Invoke();
                ChangePhotoPanel photo = ChangePhotoPanel.Instance;
                ReplacementServer.RunUntil(() => photo.Photo.texture != null);

                // Brightened by 30 percent and kept.
                photo.LightValue.text = "30";
                // Setting the text alone does not raise onEndEdit, so the handler is invoked
                // directly with the same value.
                photo.LightValue.onEndEdit.Invoke("30");
                photo.ConfirmBtn.onClick.Invoke();
                ReplacementServer.RunUntil(() => server.Listener.Store.Table("filteredImages").Any());

                // A 30 percent brightening maps to a slider value of 1.3 (1 + 30/100), compared to
                // three decimal places.
                Assert.Equal(1.3f, photo.LightSlider.value, 3);
                // Single fails the test if the confirm produced more than one filtered image.
                string filtered = (string)server.Listener.Store.Table("filteredImages").Single()["ImageURL"];
                ReplacementServer.RunUntil(() => ShareMethods.currentProgramData.solutionTextures.Any(t => t.downLoadUrl == filtered));
                Assert.Contains(ShareMethods.currentProgramData.solutionTextures, t => t.downLoadUrl == filtered);
                // Removing the server's base URL turns the filtered image URL into a path relative
                // to the store, which LocalFile resolves.
                Assert.True(File.Exists(server.Listener.Store.LocalFile(filtered.Substring(server.Listener.BaseUrl.Length))));
                photo.CloseBtn.onClick.Invoke();
            }
            finally
            {
                ZFTools.SetCutomerIdentity(null);
                Environment.SetEnvironmentVariable("ENGINE_REACHABILITY", null);
            }
        }

        [Fact]
        public void ARenderSendsAWaistLinesPointsAlongItsMiddle()
        {
            // Design passes its own server to the callback; that parameter shadows the static
            // field inside this lambda.
            View3DTests.Design(server =>
            {
                MaterialTests.ShowLines("1022", ProduceSortList.defaultYaoXian);
                MaterialTests.Drop("1022", "1100_600");
                ReplacementServer.RunUntil(() => DownloadAndCreateAssect.downloadAndCreateAssect.allYaoXianDtoList.Count > 0);
                YaoXianDto line = DownloadAndCreateAssect.downloadAndCreateAssect.allYaoXianDtoList.Single();
                ZFTools.SetCutomerIdentity((int)CustomerIdentity.YeZhu);
                try
                {
                    UIBaseManger.GetWindow<TopOpratePanel>().renderBtn.onClick.Invoke();
                    RenderImagePanel render = UIBaseManger.GetWindow<RenderImagePanel>();
                    ReplacementServer.RunUntil(() => render.ResolutionTrans.GetComponentsInChildren<ResolutionPrefabNode>().Length > 0);
                    // Chooses the size whose ImageType is 1, the owner's free preview, as the last
                    // test also does.
                    render.ResolutionTrans.GetComponentsInChildren<ResolutionPrefabNode>().First(s => s.ImageType == 1).Toggle.isOn = true;
                    render.BeginRenderBtn.onClick.Invoke();
                    ReplacementServer.RunUntil(() => server.Listener.Store.Table("renders").Any());

                    // The scene sent to the renderer holds the line at half its width above its bottom edge.
                    string input = server.Listener.Store.LocalFile("files/" + server.Listener.Store.Table("renders").Single()["InputFile"]);
                    CloudRenderResult sent = Newtonsoft.Json.JsonConvert.DeserializeObject<CloudRenderResult>(File.ReadAllText(input));
                    // Single across all walls requires exactly one waist line in the sent scene.
                    CloudRenderYaoXianDto sentLine = sent.Walls.SelectMany(w => w.YaoXians).Single();
                    // Expected height is the line's bottom margin plus half its width, then
                    // divided by exceptNum and furnitureScale; for example MarginFloor 800 and
                    // Width 60 give 830 before the two divisions.
                    Assert.Equal((line.MarginFloor + line.Width / 2) / ShareMethods.exceptNum / ShareMethods.furnitureScale, sentLine.points[0].Z, 3);
                    render.CancelBtn.onClick.Invoke();
                }
                finally
                {
                    ZFTools.SetCutomerIdentity(null);
                }
            });
        }

        [Fact]
        public void RenderPanelRefusesASizeWithoutCoinsAndRendersAnOwnersFreePreview()
        {
            NewDesign();
            ZFTools.SetCutomerIdentity((int)CustomerIdentity.YeZhu);
            try
            {
                UIBaseManger.GetWindow<TopOpratePanel>().renderBtn.onClick.Invoke();
                RenderImagePanel render = UIBaseManger.GetWindow<RenderImagePanel>();
                ReplacementServer.RunUntil(() => render.ResolutionTrans.GetComponentsInChildren<ResolutionPrefabNode>().Length > 0);
                ResolutionPrefabNode[] sizes = render.ResolutionTrans.GetComponentsInChildren<ResolutionPrefabNode>();
                // First throws if no size costs coins or none is a preview, so the test needs both
                // kinds listed.
                ResolutionPrefabNode paid = sizes.First(s => s.Coin > 0);
                ResolutionPrefabNode preview = sizes.First(s => s.ImageType == 1);

                // No coins: the panel says so and sends nothing.
                paid.Toggle.isOn = true;
                render.BeginRenderBtn.onClick.Invoke();
                // The coin-shortage alert shows while nothing is sent.
                Assert.Contains("渲染币不足", AlertGlobalTipPanel.Instance.GetComponentInChildren<Text>().text);

                // A free preview is uploaded, submitted and polled until done.
                preview.Toggle.isOn = true;
                render.BeginRenderBtn.onClick.Invoke();
                // Waits until the alert shows the render-done message, which appears after upload,
                // submission and polling finish.
                ReplacementServer.RunUntil(() => AlertGlobalTipPanel.Instance.GetComponentInChildren<Text>().text == "渲染完成");
                Assert.Equal("渲染完成", AlertGlobalTipPanel.Instance.GetComponentInChildren<Text>().text);
                // The design's picture list holds the finished preview with the server's image.
                D3ProductScreenshotRelationshipDto done = Assert.Single(ShareMethods.currentProgramData.solutionTextures, t => t.CloudRenderID > 0);
                Assert.Equal(100, done.CloudRenderProgress);
                Assert.Equal(preview.ImageType, done.Type);
                // The image URL points at the replacement server on the loopback address rather
                // than a local file.
                Assert.StartsWith("http://127.0.0.1:", done.downLoadUrl);
                render.CancelBtn.onClick.Invoke();
            }
            finally
            {
                // Resets the identity even when an assertion fails.
                ZFTools.SetCutomerIdentity(null);
            }
        }
    }
}
