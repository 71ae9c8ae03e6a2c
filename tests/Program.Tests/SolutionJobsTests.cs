/*
 * Runs designer flows through the booted program against a ReplacementServer. SignedInStart signs
 * the device in over HTTP, makes the stored customer a designer and boots to the home panel. From
 * there the tests go through the solution list, the store, saving, save-as, details, clients and
 * community search. Results are checked in the server's store tables and data folder and in the
 * live scene objects. Dispose runs after each test and undoes the sign-in, range type and
 * reachability that these flows set.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Solutions, starting, saving and leaving a design, run through the start's scenes against the replacement server.
    /// </summary>
    [Collection("Engine")]
    public class SolutionJobsTests : IDisposable
    {
        // The next test finds this machine signed out again, in the office range, as a new user.
        public void Dispose()
        {
            // xUnit disposes each test's class instance even when the test fails. PlayerPrefs
            // outlive a start within this process, so the stored customer and sign-in data are
            // removed here.
            PlayerPrefs.DeleteKey("CustomerID");
            PlayerPrefs.DeleteKey("LoginD3UserDataJsonStr");
            PCController.CurrentRangeType = 0;
            Environment.SetEnvironmentVariable("ENGINE_REACHABILITY", null);
        }

        // Binds this device to a designer through the server's sign-in, then builds the program's scenes as the start
        // does and waits for the home panel.
        private static PersonHomePanel SignedInStart(ReplacementServer server)
        {
            // Set here on every signed-in start and cleared in Dispose.
            Environment.SetEnvironmentVariable("ENGINE_REACHABILITY", "ReachableViaLocalAreaNetwork");
            // The device ID must exist before it is read into the login body below.
            ZFTools.SetDeviceID();
            using (WebClient web = new WebClient { Encoding = System.Text.Encoding.UTF8 })
            {
                // The content type is set before each upload, so both requests go as JSON.
                web.Headers[HttpRequestHeader.ContentType] = "application/json";
                // The code request's reply carries the code under Result.VerificationCode, and it
                // is passed straight into the login.
                JObject sent = JObject.Parse(web.UploadString(server.Listener.BaseUrl + "api/DeviceSendPhoneVerifyCode", "{\"PhoneNumber\":\"13800000002\"}"));
                web.Headers[HttpRequestHeader.ContentType] = "application/json";
                // Login binds the phone to this device's ID on the server, and registers the
                // customer if none exists.
                web.UploadString(server.Listener.BaseUrl + "api/DeviceLoginAndRegister", JsonConvert.SerializeObject(new
                {
                    PhoneNumber = "13800000002",
                    VerifyCode = (string)sent.SelectToken("Result.VerificationCode"),
                    DeviceID = ZFTools.GetDeviceID(),
                }));
            }
            // A designer, so the home panel opens rather than the identity picker.
            server.Listener.Store.Table("customers")[0]["IdentityType"] = 40;
            // The change to the first customers row is saved to the store before Boot, so the
            // start's sign-in reads a designer.
            server.Listener.Store.Save("customers");
            Start.Program.CreateDatabase(server.StreamingAssets);
            Start.Scenes.Boot();
            // The home panel appearing under Canvas is the sign that the boot has reached the
            // signed-in home.
            ReplacementServer.RunUntil(() => GameObject.Find("Canvas/PersonHomePanel") != null);
            return GameObject.Find("Canvas/PersonHomePanel").GetComponent<PersonHomePanel>();
        }

        // A new design from the home's solution list, up to the choice of how to start it.
        private static void NewDesign(PersonHomePanel home)
        {
            home.solutionBtn.onClick.Invoke();
            // Both steps go through the home's buttons. The clone of DrawWayPanel is the choice of
            // how to draw.
            home.personSolutionGameObject.GetComponent<PersonSoluionPanel>().NewSolutionBtn.onClick.Invoke();
            ReplacementServer.RunUntil(() => GameObject.Find("PCCanvas/DrawWayPanel(Clone)") != null);
        }

        // The seeded floor plan of a one-bedroom flat as the host hands it to the design scene.
        private static string PlanMessage(string plan)
        {
            // A houseLayoutSolutionID of -1 is also the value the store test expects for a sample
            // opened as a new design.
            return JsonConvert.SerializeObject(new PlayU3DData { houseLayoutSolutionID = -1, houseLayoutSolutionData = plan, ProviderVersion = 1, UserCompanyRange = "1" });
        }

        private static string SeedPlan()
        {
            // The seed plan is read from the test output's seed folder, where the server's seeded
            // community files live.
            return File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed", "files", "communities", "1.json"));
        }

        [Fact]
        public void ANewDesignLoadedSavedWithANameAndLeftIsListedInMySolutions()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                PersonHomePanel home = SignedInStart(server);
                home.solutionBtn.onClick.Invoke();
                PersonSoluionPanel list = home.personSolutionGameObject.GetComponent<PersonSoluionPanel>();
                list.NewSolutionBtn.onClick.Invoke();
                ReplacementServer.RunUntil(() => GameObject.Find("PCCanvas/DrawWayPanel(Clone)") != null);
                // Free drawing is chosen, so the plan comes only from the layout message that
                // follows.
                GameObject.Find("PCCanvas/DrawWayPanel(Clone)").GetComponent<DrawWayPanel>().freeBtn.onClick.Invoke();

                CUserInterface.userInterface.fnLoadProgectList(PlanMessage(SeedPlan()));
                // The seed plan gives two children under floors, and the saved solution later
                // lists two rooms.
                ReplacementServer.RunUntil(() => DrawRoomScript.drawRoomScript.floors.transform.childCount == 2);
                // Quitting with the plan's records asks whether to save it, and the program stays.
                Application.Quit();
                NewBuildPanel ask = UIBaseManger.GetWindow<NewBuildPanel>();
                ReplacementServer.RunUntil(() => ask.gameObject.activeInHierarchy);
                Assert.Equal("是否保存当前样板方案？", ask.text.text);
                Assert.True(ask.IsExitPCApp);

                UIBaseManger.GetWindow<TopOpratePanel>().planeSaveBtn.onClick.Invoke();
                SaveWithEditPanel save = UIBaseManger.GetWindow<SaveWithEditPanel>();
                ReplacementServer.RunUntil(() => save.gameObject.activeInHierarchy);
                save.NameField.text = "Flat one";
                // The entered name is the one the server row must carry.
                save.SaveBtn.onClick.Invoke();
                // The server adds the row first and stamps its update last, after the files and the fields.
                ReplacementServer.RunUntil(() => server.Listener.Store.Table("solutions").Any(s => (int)s["CustomerID"] != 0 && s["UpdatedOn"] != null));

                // Seeded rows have CustomerID 0, so the only row with another ID is this user's.
                // Single fails if the save made two.
                JToken saved = server.Listener.Store.Table("solutions").Single(s => (int)s["CustomerID"] != 0);
                Assert.Equal("Flat one", (string)saved["Name"]);
                Assert.Equal(2, saved["Rooms"].Count());
                // The plan's text is stored at files/solutions/{ID}/{GUID}.txt.
                Assert.True(File.Exists(Path.Combine(server.DataFolder, "files", "solutions", (string)saved["ID"], (string)saved["GUID"] + ".txt")));

                // Leaving returns to the personal scene's home panel, which is found afresh
                // because the earlier panel object is not reused.
                CUserInterface.userInterface.fnClearCurrentProgramData("QuitUnity");
                ReplacementServer.RunUntil(() => GameObject.Find("Canvas/PersonHomePanel") != null);
                home = GameObject.Find("Canvas/PersonHomePanel").GetComponent<PersonHomePanel>();
                home.solutionBtn.onClick.Invoke();
                // Until the list's reply has named its first card.
                ReplacementServer.RunUntil(() => GameObject.Find("Canvas/PersonHomePanel/PersonSolution/solutionParent/1")?.GetComponent<SolutionButtonNode>().nameText.text == "Flat one");
                Assert.Equal("Scene_Personal", SceneManager.GetActiveScene().name);
                Assert.Equal("Flat one", GameObject.Find("Canvas/PersonHomePanel/PersonSolution/solutionParent/1").GetComponent<SolutionButtonNode>().nameText.text);
            }
        }
            [Fact]
        public void SavingAPlanWithoutWallsAsksForARoomAndUploadsNothing()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                PersonHomePanel home = SignedInStart(server);
                home.solutionBtn.onClick.Invoke();
                home.personSolutionGameObject.GetComponent<PersonSoluionPanel>().NewSolutionBtn.onClick.Invoke();
                ReplacementServer.RunUntil(() => GameObject.Find("PCCanvas/DrawWayPanel(Clone)") != null);
                GameObject.Find("PCCanvas/DrawWayPanel(Clone)").GetComponent<DrawWayPanel>().freeBtn.onClick.Invoke();
                // The choice panel must be gone before the cover check below.
                ReplacementServer.RunUntil(() => !GameObject.Find("PCCanvas/DrawWayPanel(Clone)"));
                // Until the scene switch's cover has faded from the design (a leave during the switch is dropped).
                ReplacementServer.RunUntil(() => GameObject.Find("SceneSwitch/SwitchCamera") == null);

                // With no room drawn, the save stops at a tip and sends nothing.
                UIBaseManger.GetWindow<TopOpratePanel>().planeSaveBtn.onClick.Invoke();
                // The wait is for the tip text the program shows for a plan with no rooms.
                ReplacementServer.RunUntil(() => AlertGlobalTipPanel.Instance.GetComponentInChildren<Text>().text == "请创建您的户型房间");

                Assert.Equal("请创建您的户型房间", AlertGlobalTipPanel.Instance.GetComponentInChildren<Text>().text);
                // No row with a nonzero CustomerID means no solution was uploaded.
                Assert.DoesNotContain(server.Listener.Store.Table("solutions"), s => (int)s["CustomerID"] != 0);

                // The design is left as its user leaves it, which clears the plan.
                CUserInterface.userInterface.fnClearCurrentProgramData("QuitUnity");
                ReplacementServer.RunUntil(() => GameObject.Find("Canvas/PersonHomePanel") != null);
            }
        }

        [Fact]
        public void ASavedSolutionsDetailsFillInButItsExpiredTrialKeepsItFromBeingDeleted()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                PersonHomePanel home = SignedInStart(server);
                // A solution of this designer, saved on an earlier day, with a picture that has no small image.
                server.Listener.Store.Table("solutions").Add(new JObject
                {
                    ["ID"] = 7, ["GUID"] = "flat-two", ["CustomerID"] = 1, ["Status"] = 1, ["Name"] = "Flat two", ["SolutionRangeType"] = 1,
                    ["ProviderType"] = 1, ["ProviderVersion"] = 1, ["SolutionLayoutType"] = 0, ["DecorationStyle"] = 0, ["FavoriteCount"] = 0,
                    ["Authority"] = 0, ["CreatedOn"] = "2026-12-01 10:00:00", ["UpdatedOn"] = "2026-12-01 10:00:00",
                    ["Images"] = new JArray(new JObject { ["Type"] = 0, ["ImageURL"] = "files/flat-two.png" }), ["Rooms"] = new JArray(), ["Products"] = new JArray(),
                });
                home.solutionBtn.onClick.Invoke();
                PersonSoluionPanel list = home.personSolutionGameObject.GetComponent<PersonSoluionPanel>();
                // The search term matches the added row's name.
                list.mInput.text = "Flat";
                list.SearchBtn.onClick.Invoke();
                ReplacementServer.RunUntil(() => GameObject.Find("Canvas/PersonHomePanel/PersonSolution/solutionParent/1") != null);
                // The card takes clicks from its first frame on.
                Engine.Step();
                GameObject.Find("Canvas/PersonHomePanel/PersonSolution/solutionParent/1").GetComponent<SolutionButtonNode>().button.onClick.Invoke();
                // OpenPanel returns the details panel that the card's click shows.
                ViewSolutionsDetailsPanel details = UIManger.Instance.OpenPanel<ViewSolutionsDetailsPanel>();
                ReplacementServer.RunUntil(() => details.NameText.text == "Flat two");

                Assert.Equal("Flat two", details.NameText.text);
                // One image entry gives one page.
                Assert.Equal(1, details.PageCount);
                // The remaining-time label shows the expired-trial message instead of a time.
                Assert.Equal("体验已过期，请升级会员获取操作权限→", details.TimeRemaingText.text);
                details.DeleteBtn.onClick.Invoke();
                // Delete with an expired trial shows the no-permission panel, and the row stays on
                // the server.
                ReplacementServer.RunUntil(() => NoPermissionPanel.Instance.gameObject.activeInHierarchy);
                Assert.True(NoPermissionPanel.Instance.gameObject.activeInHierarchy);
                Assert.Contains(server.Listener.Store.Table("solutions"), s => (string)s["GUID"] == "flat-two");
            }
        }
        [Fact]
        public void TheStoreListsThePublishedSamplesAndOpensOneAsANewDesign()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                PersonHomePanel home = SignedInStart(server);
                home.SolutionStoreBtn.isOn = true;
                SolutionStorePanel store = UIManger.Instance.OpenPanel<SolutionStorePanel>();
                // The server's seeds publish two samples, and the wait lasts until both cards
                // exist.
                ReplacementServer.RunUntil(() => store.SolutionsParent.GetComponentsInChildren<SolutionStoreItemNode>().Length == 2);
                SolutionStoreItemNode[] cards = store.SolutionsParent.GetComponentsInChildren<SolutionStoreItemNode>();
                // The cards' order is the order the names are given here.
                Assert.Equal(new[] { "滨江苑两室样板间", "阳光花园一室一厅样板间" }, cards.Select(c => c.name.text));

                cards[0].clickBtn.onClick.Invoke();
                ViewSolutionsDetailsPanel details = UIManger.Instance.OpenPanel<ViewSolutionsDetailsPanel>();
                ReplacementServer.RunUntil(() => details.NameText.text == "滨江苑两室样板间");
                details.enterBtn.onClick.Invoke();
                // DrawRoomScript is checked for null first, because it exists only once the design
                // scene has loaded.
                ReplacementServer.RunUntil(() => DrawRoomScript.drawRoomScript != null && DrawRoomScript.drawRoomScript.floors.transform.childCount == 2);

                // A published sample opens as a design of this user's own, saved as a new solution.
                Assert.Equal(2, DrawRoomScript.drawRoomScript.floors.transform.childCount);
                // The current layout carries -1 as its solution ID, not the sample's ID.
                Assert.Equal(-1, JsonConvert.DeserializeObject<PlayU3DData>(PCController.pcController.curHouseLayoutJson).houseLayoutSolutionID);
                CUserInterface.userInterface.fnClearCurrentProgramData("QuitUnity");
                ReplacementServer.RunUntil(() => GameObject.Find("Canvas/PersonHomePanel") != null);
            }
        }

        [Fact]
        public void AStoreSolutionIsFavouritedFromItsDetailsWhichSayItOnReopeningAndUnfavourited()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                PersonHomePanel home = SignedInStart(server);
                home.SolutionStoreBtn.isOn = true;
                SolutionStorePanel store = UIManger.Instance.OpenPanel<SolutionStorePanel>();
                ReplacementServer.RunUntil(() => store.SolutionsParent.GetComponentsInChildren<SolutionStoreItemNode>().Length == 2);
                SolutionStoreItemNode card = store.SolutionsParent.GetComponentsInChildren<SolutionStoreItemNode>()[0];
                card.clickBtn.onClick.Invoke();
                ViewSolutionsDetailsPanel details = UIManger.Instance.OpenPanel<ViewSolutionsDetailsPanel>();
                ReplacementServer.RunUntil(() => details.NameText.text == "滨江苑两室样板间");
                // The label is held across close and reopen, so the same object is read both
                // times.
                Text label = details.favrioutnBtn.GetComponentInChildren<Text>();
                details.favrioutnBtn.onClick.Invoke();
                // The label changes only once the server has answered the favourite request.
                ReplacementServer.RunUntil(() => label.text == "已收藏");
                Assert.Equal("已收藏", label.text);

                // Closed and opened again, the details say it is a favourite, so the button takes it off.
                details.closeBtn.onClick.Invoke();
                // The panel must be hidden before it is opened again.
                ReplacementServer.RunUntil(() => !details.gameObject.activeInHierarchy);
                // Blanking the label lets the next wait tell when reopening has written it again.
                label.text = "";
                card.clickBtn.onClick.Invoke();
                ReplacementServer.RunUntil(() => label.text != "");
                Assert.Equal("已收藏", label.text);
                details.favrioutnBtn.onClick.Invoke();
                ReplacementServer.RunUntil(() => label.text == "收藏");
                Assert.Equal("收藏", label.text);
                // After the second toggle, the favourites table is empty again.
                Assert.Empty(server.Listener.Store.Table("solutionFavorites"));
            }
        }

        [Fact]
        public void ASolutionWhoseJsonCannotBeFetchedClosesTheSaveDialogAndItsLoading()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                SignedInStart(server);
                SaveWithSolutionPanel save = UIManger.Instance.OpenPanel<SaveWithSolutionPanel>();
                // The details name a JSON file that the server has no copy of.
                save.Result = new GetHouseLayoutSolutionDetailReponseData { Name = "Flat two", Images = new System.Collections.Generic.List<BuildingImages>(), JsonUrl = server.Listener.BaseUrl + "files/solutions/7/gone.txt" };
                // Open follows Result, so the panel shows this detail.
                save.Open();
                save.SaveBtn.onClick.Invoke();
                // A failed fetch must hide the save panel.
                ReplacementServer.RunUntil(() => !save.gameObject.activeSelf);
                // The engine runs on for a while before the loading tip is checked, so a tip
                // turned on late would be seen.
                View3DTests.RunFor(1);
                Assert.False(LoadingPanel.loadingPanel.tipImage.gameObject.activeSelf);
            }
        }

        [Fact]
        public void SaveAsGivesTheCopyNewGuidsAndSavesItAsASecondSolutionWhoseSaveClearsTheRecords()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                NewDesign(SignedInStart(server));
                GameObject.Find("PCCanvas/DrawWayPanel(Clone)").GetComponent<DrawWayPanel>().freeBtn.onClick.Invoke();
                CUserInterface.userInterface.fnLoadProgectList(PlanMessage(SeedPlan()));
                ReplacementServer.RunUntil(() => DrawRoomScript.drawRoomScript.floors.transform.childCount == 2);
                // The design's first GUID, which neither saved copy may take.
                string original = ShareMethods.currentProgramData.gUID;

                for (int copy = 1; copy <= 2; copy++)
                {
                    SaveWithEditPanel save = UIBaseManger.GetWindow<SaveWithEditPanel>();
                    // The name is blanked so the wait knows when the dialog has filled in its own
                    // default name for this copy.
                    save.NameField.text = "";
                    CUserInterface.userInterface.fnSaveAsNewHouse();
                    ReplacementServer.RunUntil(() => save.gameObject.activeInHierarchy && save.NameField.text != "");
                    save.NameField.text = "Copy " + copy;
                    save.SaveBtn.onClick.Invoke();
                    // Each round waits for its own named row, so the second save-as starts only
                    // after the first has landed.
                    ReplacementServer.RunUntil(() => server.Listener.Store.Table("solutions").Any(s => (string)s["Name"] == "Copy " + copy));
                }

                string[] guids = server.Listener.Store.Table("solutions").Where(s => (int)s["CustomerID"] != 0).Select(s => (string)s["GUID"]).ToArray();
                // Two user rows with two different GUIDs, and neither one is the original.
                Assert.Equal(2, guids.Distinct().Count());
                Assert.DoesNotContain(original, guids);
                // The saves were acknowledged: nothing is left to ask about when the program is left.
                ReplacementServer.RunUntil(() => !(CHouse2D_UndoAndRedo.isRecordHave2D || CHous3D_UndoAndRedo.isRecordHave3D));
                CUserInterface.userInterface.fnClearCurrentProgramData("QuitUnity");
                ReplacementServer.RunUntil(() => GameObject.Find("Canvas/PersonHomePanel") != null);
            }
        }

        [Fact]
        public void AHomeOwnerRequestBoundBeforeANewDesignIsSavedWithIt()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                NewDesign(SignedInStart(server));
                // The owner request ID is bound before drawing starts, and the save must still
                // carry it.
                CUserInterface.userInterface.fnSetHouseOwnerRequestID("owner-request-7");
                GameObject.Find("PCCanvas/DrawWayPanel(Clone)").GetComponent<DrawWayPanel>().freeBtn.onClick.Invoke();
                // Program data exists once free drawing has begun, and the room is created only
                // after that.
                ReplacementServer.RunUntil(() => ShareMethods.currentProgramData != null);
                CUserInterface.userInterface.fnCreateOneRoomByType("1_0");
                // One room gives one child under floors.
                ReplacementServer.RunUntil(() => DrawRoomScript.drawRoomScript.floors.transform.childCount == 1);

                SaveWithEditPanel save = UIBaseManger.GetWindow<SaveWithEditPanel>();
                // As in save-as, the blank name shows when the dialog has put in its default.
                save.NameField.text = "";
                UIBaseManger.GetWindow<TopOpratePanel>().planeSaveBtn.onClick.Invoke();
                ReplacementServer.RunUntil(() => save.gameObject.activeInHierarchy && save.NameField.text != "");
                save.SaveBtn.onClick.Invoke();
                // The server adds the row first and stamps its update last, after the files and the fields.
                ReplacementServer.RunUntil(() => server.Listener.Store.Table("solutions").Any(s => (int)s["CustomerID"] != 0 && s["UpdatedOn"] != null));

                JToken saved = server.Listener.Store.Table("solutions").Single(s => (int)s["CustomerID"] != 0);
                string json = File.ReadAllText(Path.Combine(server.DataFolder, "files", "solutions", (string)saved["ID"], (string)saved["GUID"] + ".txt"));
                // The solution's stored JSON carries the owner request ID at its top level.
                Assert.Equal("owner-request-7", (string)JObject.Parse(json)["HouseOwnerRequestID"]);
            }
        }

        [Fact]
        public void AGarbledLayoutMessageLoadsAnEmptyPlanWithItsMessage()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                NewDesign(SignedInStart(server));
                GameObject.Find("PCCanvas/DrawWayPanel(Clone)").GetComponent<DrawWayPanel>().freeBtn.onClick.Invoke();

                // Unparseable JSON still loads a plan, with none of its rooms, and shows a tip.
                CUserInterface.userInterface.fnLoadProgectList("{garbled");
                ReplacementServer.RunUntil(() => AlertGlobalTipPanel.Instance.GetComponentInChildren<Text>().text.StartsWith("样板间读取失败"));

                // The tip is the failure prefix and a colon, then the parse message.
                Assert.StartsWith("样板间读取失败 : ", AlertGlobalTipPanel.Instance.GetComponentInChildren<Text>().text);
                Assert.Equal(0, DrawRoomScript.drawRoomScript.floors.transform.childCount);
                // The program data stays set, so the design keeps working on an empty plan.
                Assert.NotNull(ShareMethods.currentProgramData);
            }
        }

        [Fact]
        public void ANewClientGetsTheTypePickedFromItsPanelsList()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                PersonHomePanel home = SignedInStart(server);
                home.createBtn.onClick.Invoke();
                CreateCustomPanel create = UIManger.Instance.OpenPanel<CreateCustomPanel>();
                create.NameInput.text = "Mr Wang";
                // A pointer click opens the dropdown's list, which creates the item objects found
                // below.
                ExecuteEvents.Execute(create.CustomerTypeList.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
                // Unity's Dropdown names each list item by its index and text, so this picks the
                // option at index 1.
                create.CustomerTypeList.transform.Find("Dropdown List/Item 1: 潜在客户").GetComponent<Button>().onClick.Invoke();
                create.ConfirmBtn.onClick.Invoke();
                // The server adds the row first and stamps its update last, after the fields.
                ReplacementServer.RunUntil(() => server.Listener.Store.Table("clients").Any(c => c["UpdatedOn"] != null));

                // The client row's Category holds the picked option's text, and Single shows that
                // only one client was made.
                Assert.Equal("潜在客户", (string)server.Listener.Store.Table("clients").Single()["Category"]);
            }
        }

            [Fact]
        public void TheLibrarySearchFindsCommunitiesOfTheCityItsPickerNamesWithItsProvince()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                // Only the services start here, and the community lookups go straight through the
                // controller.
                PCController pc = server.StartServices();
                GetCommunityReponseResultData shanghai = null, beijing = null;
                // One reply is awaited at a time: the controller keeps one callback.
                pc.personalCommunityNames("上海市-上海市", "阳光", (ok, data) => shanghai = data);
                ReplacementServer.RunUntil(() => shanghai != null);
                pc.personalCommunityNames("北京市-北京市", "阳光", (ok, data) => beijing = data);
                ReplacementServer.RunUntil(() => beijing != null);

                // The search term matches one Shanghai community, and none in Beijing.
                Assert.Equal(new[] { "阳光花园" }, shanghai.Result.Select(c => c.CommunityName));
                Assert.Empty(beijing.Result);
            }
        }
    }
}
