/*
 * Each test runs on its own ReplacementServer, disposed at the end. Most tests start a new free
 * design through PlanEditTests.NewFreeDesign and draw one room with DrawRoom before acting on the
 * plan. The program is then driven through panel buttons and host calls, and RunUntil polls for
 * the server file, temporary file or program state that each test checks. The last test instead
 * boots the program itself on its new server, since it checks the move from the start scene into a
 * design and back.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Program.Tests
{
    [Collection("Engine")]
    public class DesignExportTests
    {
        // A 2 m by 1 m room dragged on the plan in the rectangle mode.
        private static void DrawRoom()
        {
            // Five pressed samples move from (300, 300) to (500, 400) in steps of (50, 25), then a
            // call with false at the end point ends the drag.
            for (int i = 0; i <= 4; i++)
            {
                PlanEditTests.Mouse(300 + 50 * i, 300 + 25 * i, true);
            }
            PlanEditTests.Mouse(500, 400, false);
        }

        [Fact]
        public void CadPanelsExportIsMadeOnTheServerAsDwgAndPdf()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                PlanEditTests.NewFreeDesign(server);
                DrawRoom();
                // The wall drawing and both formats are chosen before the first confirm, so only
                // the missing address keeps the export from being sent.
                CADExportPanel panel = UIBaseManger.GetWindow<CADExportPanel>();
                panel.Open("");
                panel.WallAllethicMapTog.isOn = true;
                panel.formatDwgTog.isOn = true;
                panel.formatPDFTog.isOn = true;
                // Without an address nothing is sent.
                panel.ConfirmBtn.onClick.Invoke();
                Assert.Empty(CreateCADdata.createCADdata.CadExportingIDs);

                // An address is typed into EmailInput; the assertion on getCADEmailAddress below
                // shows it was kept.
                panel.EmailInput.text = "designer@example.com";
                panel.ConfirmBtn.onClick.Invoke();
                // CadExportingID turns nonzero once the export is under way; that ID keys both the
                // poll below and the plan's folder on the server.
                ReplacementServer.RunUntil(() => CreateCADdata.createCADdata.CadExportingID != 0);
                int id = CreateCADdata.createCADdata.CadExportingID;
                // The folder dialog that the next poll opens is left out; the poll's answer is asked here.
                CreateCADdata.createCADdata.CadExportingEnd();
                List<GetURLsForDwgGeneratedResponseData> answers = new List<GetURLsForDwgGeneratedResponseData>();
                // The poll is made directly with the export's ID; the callback's success flag is
                // ignored and only its data is kept.
                PCController.pcController.personGetURLsForDwgGenerated(id, (ok, data) => answers.Add(data));
                ReplacementServer.RunUntil(() => answers.Count == 1);

                // With a predicate, Assert.Single requires exactly one result for this ID, and
                // that result is then checked for a .dwg and a .pdf link.
                var result = Assert.Single(answers[0].Result, r => r.DwgID == id);
                Assert.EndsWith(".dwg", result.DwgDownloadURL);
                Assert.EndsWith(".pdf", result.PDFDownloadURL);
                Assert.Equal("designer@example.com", ZFTools.getCADEmailAddress());
                // The plan sent for the drawing: the room's walls as lines.
                string plan = File.ReadAllText(Path.Combine(server.DataFolder, "files", "cad", id.ToString(), "plan.json"));
                // WallLineList must be present and non-empty.
                Assert.NotEmpty(Newtonsoft.Json.Linq.JObject.Parse(plan)["WallLineList"]);
            }
        }

        [Fact]
        public void CancellingThe3DLoadOfAFurnishedPlanReturnsTo2D()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                PlanEditTests.NewFreeDesign(server);
                DrawRoom();
                // A new PCDatabase is put in place before products 1001 and 1002 are fetched and
                // inserted; fetched holds the insert's result, so the wait needs it to report
                // true.
                PCDatabase.pcDatabase = new PCDatabase();
                bool fetched = false;
                UnityToService.unityToService.GetProductDetailsService(new List<string> { "1001", "1002" }, 0, (str, info) =>
                {
                    fetched = PCDatabase.pcDatabase.insertProductByServiceResponseDatas(Newtonsoft.Json.JsonConvert.DeserializeObject<GetProductDetailsResponseData>(str).Result.Products);
                }, (str, info) => { });
                ReplacementServer.RunUntil(() => fetched);
                string room = ShareMethods.currentProgramData.RoomList[0].gUID;
                // The room's products become the two fetched products, each with a price ID and a
                // size, both placed in the drawn room.
                ShareMethods.currentProgramData.RoomProductDtoList.Clear();
                ShareMethods.currentProgramData.RoomProductDtoList.AddRange(new[]
                {
                    new RoomProductDto { gUID = System.Guid.NewGuid().ToString(), productID = "1001", productPriceID = "10011", RoomDtoGuid = room, realSize = "2100*900*850" },
                    new RoomProductDto { gUID = System.Guid.NewGuid().ToString(), productID = "1002", productPriceID = "10021", RoomDtoGuid = room, realSize = "2800*1800*850" },
                });

                CUserInterface.userInterface.fnGo3D();
                // The cancel button showing means the 3D load is still under way, so pressing it
                // tests a cancel mid-load.
                ReplacementServer.RunUntil(() => LoadingPanel.loadingPanel.cancel3dBtn.gameObject.activeInHierarchy);
                Assert.True(LoadingPanel.loadingPanel.cancel3dBtn.gameObject.activeInHierarchy);
                LoadingPanel.loadingPanel.cancel3dBtn.onClick.Invoke();
                ReplacementServer.RunUntil(() => !ShareMethods.is3D && !LoadingPanel.loadingPanel.cancel3dBtn.gameObject.activeInHierarchy);

                Assert.False(ShareMethods.is3D);
                Assert.False(DrawRoomScript.drawRoomScript.load2DOrGo3DScene);
            }
        }

        [Fact]
        public void ADrawnRoomIsKeptInTheTemporaryFileForRecovery()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                PlanEditTests.NewFreeDesign(server);
                string temporary = ZFTools.GetTemporaryTxtPath();
                // Deleted first, so any file found afterwards must have been written after the
                // drawing.
                File.Delete(temporary);
                DrawRoom();
                string room = ShareMethods.currentProgramData.RoomList[0].gUID;
                // The room's gUID is awaited as well, since the file alone could appear before it
                // holds the room.
                ReplacementServer.RunUntil(() => File.Exists(temporary) && File.ReadAllText(temporary).Contains(room));

                HouseLayoutSolutionDto kept = Newtonsoft.Json.JsonConvert.DeserializeObject<HouseLayoutSolutionDto>(File.ReadAllText(temporary));
                Assert.Equal(room, Assert.Single(kept.RoomList).gUID);
            }
        }

        [Fact]
        public void DetailedListOfADrawnRoomTakesThePlansPictureAndItsArea()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                PlanEditTests.NewFreeDesign(server);
                DrawRoom();
                // Cleared so that the wait below can only end on a list made by this call.
                ShareMethods.currentProgramData.DetailedList = null;

                CUserInterface.userInterface.fnReturnHouselayoutGetDetailedList();
                ReplacementServer.RunUntil(() => ShareMethods.currentProgramData.DetailedList != null && ShareMethods.currentProgramData.DetailedList.Rooms.Count > 0);

                DetailedList list = ShareMethods.currentProgramData.DetailedList;
                Assert.True(File.Exists(list.MainImage.Replace("file://", "")));
                // The last argument of Assert.Equal compares the area to two decimal places.
                Assert.Equal(1.71, Assert.Single(list.Rooms).FloorArea, 2);
            }
        }

        [Fact]
        public void StartDialogsCloseGoesBackToTheHomeAndAToastShowsItsMessage()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                // This test boots the program on its own server, so the database is made before
                // the start.
                Start.Program.CreateDatabase(server.StreamingAssets);
                Start.Scenes.Boot();
                ReplacementServer.RunUntil(() => UIManger.Instance != null);
                View3DTests.SignInAnswered();
                PCController.pcController.BeginNewDesign();
                ReplacementServer.RunUntil(() => HouseUIManger.Instance != null && GameObject.Find("PCCanvas/DrawWayPanel(Clone)") != null);
                // The toast sets its text on the call itself, so it is checked without a wait.
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("开始定位", 2);
                Assert.Equal("开始定位", AlertGlobalTipPanel.Instance.text.text);

                // The switch into the design ends with a second's fade, before which another switch is dropped.
                float shown = Time.time;
                // Waiting 1.5 s of engine time puts the one-second fade behind, so the close below
                // is not dropped.
                ReplacementServer.RunUntil(() => Time.time > shown + 1.5f);
                GameObject.Find("PCCanvas/DrawWayPanel(Clone)").GetComponent<DrawWayPanel>().closeBtn.onClick.Invoke();
                ReplacementServer.RunUntil(() => SceneManager.GetActiveScene().buildIndex == 0 && UIManger.Instance != null);
                // Build index 0 is expected to be the scene named Scene_Personal.
                Assert.Equal("Scene_Personal", SceneManager.GetActiveScene().name);
            }
        }
    }
}
