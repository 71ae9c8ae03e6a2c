using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The panorama tour from the toolbar's menu (finished panoramas chosen with a cover, the link as a QR) and the render
    /// panel's saved views.
    /// </summary>
    [Collection("Engine")]
    public class PanoramaTourTests
    {
        [Fact]
        public void ToolbarTourListsFinishedPanoramasAndGivesTheServersLinkAsQr()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                Start.Program.CreateDatabase(server.StreamingAssets);
                Start.Scenes.Boot();
                ReplacementServer.RunUntil(() => UIManger.Instance != null);
                server.StartServices();
                PCController.pcController.BeginNewDesign();
                ReplacementServer.RunUntil(() => GameObject.Find("PCCanvas/DrawWayPanel(Clone)") != null);
                GameObject.Find("PCCanvas/DrawWayPanel(Clone)").GetComponent<DrawWayPanel>().freeBtn.onClick.Invoke();
                ReplacementServer.RunUntil(() => DrawRoomScript.drawRoomScript.isDrawRectRoom);
                RightBottomPanel toolbar = UIBaseManger.GetWindow<RightBottomPanel>();
                toolbar.menuTog.isOn = true;
                RightBottomBase menu = toolbar.menu2dPanel.GetComponent<RightBottomBase>();
                Engine.Step();
                GenerateKrPanoNavUrlPanel tour = UIBaseManger.GetWindow<GenerateKrPanoNavUrlPanel>();

                // No finished panorama yet: the user is told to render one and the panel closes.
                menu.GeneratePanoBtn.onClick.Invoke();
                ReplacementServer.RunUntil(() => !tour.gameObject.activeSelf && GlobalAlterPanel.Instance.contentText.text.Contains("全景"));
                Assert.False(tour.gameObject.activeSelf);
                Assert.Contains("渲染全景图", GlobalAlterPanel.Instance.contentText.text);

                // Two finished panoramas (as the render poller adds them) and an unfinished one.
                for (int id = 1; id <= 3; id++)
                {
                    ShareMethods.currentProgramData.solutionTextures.Add(new D3ProductScreenshotRelationshipDto
                    {
                        gUID = "pano" + id, Type = 3, CloudRenderID = id, CloudRenderProgress = id == 3 ? 50 : 100,
                        SmallImageUrl = "http://127.0.0.1/pano" + id + ".png", downLoadUrl = "http://127.0.0.1/pano" + id + ".png",
                    });
                }
                menu.GeneratePanoBtn.onClick.Invoke();
                ReplacementServer.RunUntil(() => tour.parent.GetComponentsInChildren<KrPanoPrefab>().Length > 0);
                KrPanoPrefab[] rows = tour.parent.GetComponentsInChildren<KrPanoPrefab>();
                Assert.Equal(new[] { "1", "2" }, rows.Select(r => r.name).ToArray());

                // Both chosen, the second as cover: the server's tour page comes back as a QR and a record of the design.
                Engine.Step();
                rows[0].SelectPano.isOn = true;
                rows[1].SelectFront.isOn = true;
                tour.GenerateBtn.onClick.Invoke();
                ReplacementServer.RunUntil(() => ShareMethods.currentProgramData.solutionTextures.Any(t => t.Type == 5));
                D3ProductScreenshotRelationshipDto link = ShareMethods.currentProgramData.solutionTextures.Single(t => t.Type == 5);
                Assert.StartsWith("http://127.0.0.1:", link.downLoadUrl);
                Assert.Equal("http://127.0.0.1/pano2.png", link.SmallImageUrl);
                Newtonsoft.Json.Linq.JToken saved = Newtonsoft.Json.Linq.JArray.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(server.DataFolder, "panoramaTours.json")))[0];
                Assert.Equal(new[] { 1, 2 }, saved["PanoImages"].Select(p => (int)p["CloudRenderID"]).ToArray());
                Assert.True(QrCodeManger.Instance.gameObject.activeSelf);
                Assert.NotNull(QrCodeManger.Instance.image.sprite);
            }
        }
    
        [Fact]
        public void RenderPanelListsEachSavedView()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                Start.Program.CreateDatabase(server.StreamingAssets);
                Start.Scenes.Boot();
                ReplacementServer.RunUntil(() => UIManger.Instance != null);
                server.StartServices();
                PCController.pcController.BeginNewDesign();
                ReplacementServer.RunUntil(() => GameObject.Find("PCCanvas/DrawWayPanel(Clone)") != null);
                GameObject.Find("PCCanvas/DrawWayPanel(Clone)").GetComponent<DrawWayPanel>().freeBtn.onClick.Invoke();
                ReplacementServer.RunUntil(() => DrawRoomScript.drawRoomScript.isDrawRectRoom);
                ZFTools.SetCutomerIdentity((int)CustomerIdentity.YeZhu);
                try
                {
                    UIBaseManger.GetWindow<TopOpratePanel>().renderBtn.onClick.Invoke();
                    RenderImagePanel render = UIBaseManger.GetWindow<RenderImagePanel>();
                    ReplacementServer.RunUntil(() => render.ResolutionTrans.GetComponentsInChildren<ResolutionPrefabNode>().Length > 0);
                    // A view saved, the same view again refused, then one with another field of view.
                    for (int save = 1; save <= 3; save++)
                    {
                        if (save == 3)
                        {
                            render.CameraFovWideBtn.onClick.Invoke();
                        }
                        render.SaveCameraLocatedBtn.onClick.Invoke();
                        ReplacementServer.RunUntil(() => render.SaveCameraTrans.GetComponentsInChildren<SaveCameraPrefabNode>().Length == (save == 3 ? 2 : 1));
                    }
                    Assert.Equal(2, render.SaveCameraTrans.GetComponentsInChildren<SaveCameraPrefabNode>().Length);
                    // The second view is the wide one.
                    Assert.True(ShareMethods.currentProgramData.homeModeCameraList[1].fieldOfView > ShareMethods.currentProgramData.homeModeCameraList[0].fieldOfView);
                }
                finally
                {
                    ZFTools.SetCutomerIdentity(null);
                }
            }
        }
}
}
