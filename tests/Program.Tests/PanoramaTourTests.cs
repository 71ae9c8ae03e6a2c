/*
 * Drives the toolbar menu's panorama tour against ReplacementServer. First it runs with no
 * finished panoramas, where the tour panel closes with an alert. Then it loads a saved plan whose
 * solutionTextures point at renders seeded into the server's renders table. The tour panel lists
 * rows for the panoramas only. Choosing rows and a cover and pressing generate makes the server
 * write a tour page, which comes back as a Type 5 record in the plan and is shown as a QR image.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The panorama tour from the toolbar's menu, for a plan whose earlier renders are finished panoramas on the server.
    /// </summary>
    [Collection("Engine")]
    public class PanoramaTourTests
    {
        [Fact]
        public void ToolbarTourListsTheFinishedPanoramasAndGivesTheServersLinkAsQr()
        {
            // The server is disposed when the test ends, also after a failed assertion.
            using (ReplacementServer server = new ReplacementServer())
            {
                Start.Program.CreateDatabase(server.StreamingAssets);
                Start.Scenes.Boot();
                // Waits for both singletons, because sign-in and BeginNewDesign go through them.
                ReplacementServer.RunUntil(() => UIManger.Instance != null && PCController.pcController != null);
                View3DTests.SignInAnswered();
                PCController.pcController.BeginNewDesign();
                ReplacementServer.RunUntil(() => GameObject.Find("PCCanvas/DrawWayPanel(Clone)") != null);
                // Free drawing is chosen in the start dialog, so the plan view and its toolbar
                // come up.
                GameObject.Find("PCCanvas/DrawWayPanel(Clone)").GetComponent<DrawWayPanel>().freeBtn.onClick.Invoke();
                RightBottomPanel toolbar = UIBaseManger.GetWindow<RightBottomPanel>();
                toolbar.menuTog.isOn = true;
                RightBottomBase menu = toolbar.menu2dPanel.GetComponent<RightBottomBase>();
                GenerateKrPanoNavUrlPanel tour = UIBaseManger.GetWindow<GenerateKrPanoNavUrlPanel>();
                // One step so the opened menu is live before its buttons are pressed.
                Engine.Step();

                // No finished panorama yet: the user is told to render one and the panel closes.
                menu.GeneratePanoBtn.onClick.Invoke();
                ReplacementServer.RunUntil(() => !tour.gameObject.activeSelf);
                // The global alert must carry the expected prompt text.
                Assert.Contains("渲染全景图", GlobalAlterPanel.Instance.contentText.text);

                // The host opens a saved plan whose records hold two finished panoramas and a preview, rendered
                // earlier; the server holds those renders with their panorama pages.
                JObject plan = JObject.Parse(File.ReadAllText(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "seed", "files", "communities", "1.json")));
                JArray records = new JArray();
                // IDs 1 and 2 get Type 3 and ExportImageType 3, while ID 3 gets 1. As a result the
                // tour lists only rows "1" and "2". Each render's pano.html sits beside its
                // small.png on the server.
                for (int id = 1; id <= 3; id++)
                {
                    string image = server.Listener.BaseUrl + "files/renders/" + id + "/small.png";
                    records.Add(JObject.FromObject(new D3ProductScreenshotRelationshipDto { gUID = "render" + id, Type = id == 3 ? 1 : 3, CloudRenderID = id, CloudRenderProgress = 100, SmallImageUrl = image, downLoadUrl = image }));
                    server.Listener.Store.Table("renders").Add(new JObject
                    {
                        ["ID"] = id, ["CustomerID"] = ZFTools.GetCustomerID(), ["Status"] = 3, ["ExportImageType"] = id == 3 ? 1 : 3,
                        ["ExportSmallImageUrl"] = image, ["PanoUrl"] = server.Listener.BaseUrl + "files/renders/" + id + "/pano.html",
                    });
                }
                plan["solutionTextures"] = records;
                // The edited plan goes in as a JSON string inside PlayU3DData, through the same
                // entry point that loads a saved plan.
                CUserInterface.userInterface.fnLoadProgectList(JsonConvert.SerializeObject(new PlayU3DData { houseLayoutSolutionID = -1, houseLayoutSolutionData = plan.ToString(), ProviderVersion = 1, UserCompanyRange = "1" }));
                // Waits until all three records are loaded and floors exist, so the tour reads the
                // loaded plan and not the empty new design.
                ReplacementServer.RunUntil(() => ShareMethods.currentProgramData.solutionTextures.Count == 3 && DrawRoomScript.drawRoomScript.floors.transform.childCount > 0);

                menu.GeneratePanoBtn.onClick.Invoke();
                ReplacementServer.RunUntil(() => tour.parent.GetComponentsInChildren<KrPanoPrefab>().Length > 0);
                KrPanoPrefab[] rows = tour.parent.GetComponentsInChildren<KrPanoPrefab>();
                // Row names are the render IDs, in record order.
                Assert.Equal(new[] { "1", "2" }, rows.Select(r => r.name).ToArray());

                // Both chosen, the second as cover: the server's tour page, linking both panoramas, comes back as a QR.
                Engine.Step();
                rows[0].SelectPano.isOn = true;
                // The second row, render 2, is the cover, so the link record's image must be
                // render 2's small image.
                rows[1].SelectFront.isOn = true;
                tour.GenerateBtn.onClick.Invoke();
                ReplacementServer.RunUntil(() => ShareMethods.currentProgramData.solutionTextures.Any(t => t.Type == 5));
                D3ProductScreenshotRelationshipDto link = ShareMethods.currentProgramData.solutionTextures.Single(t => t.Type == 5);
                Assert.Equal(records[1]["SmallImageUrl"].ToString(), link.SmallImageUrl);
                // downLoadUrl minus the server's base URL is a path in the server's store. That
                // file is read from disk to check that the generated page links both panorama
                // pages.
                string page = File.ReadAllText(server.Listener.Store.LocalFile(link.downLoadUrl.Substring(server.Listener.BaseUrl.Length)));
                Assert.Contains("renders/1/pano.html", page);
                Assert.Contains("renders/2/pano.html", page);
                Assert.True(QrCodeManger.Instance.gameObject.activeSelf);
                Assert.NotNull(QrCodeManger.Instance.image.sprite);
            }
        }
    }
}
