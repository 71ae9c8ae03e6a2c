/*
 * Boots the application as a given phone or tablet and drives its mobile-facing windows through
 * the shell's callbacks on CUserInterface. AsDevice sets three environment variables, boots the
 * start against a ReplacementServer, answers sign-in, opens a new design and waits for a draw-way
 * panel before handing the server and an error list to the test. Every test ends by asserting that
 * no error or exception was logged meanwhile. The finally block restores the log hook, the texture
 * limit and the environment variables, so the next test in the Engine collection starts from
 * defaults.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
    // The phone and tablet builds' path: the start run with the engine's device model and platform settings.
    [Collection("Engine")]
    public class PhoneTests
    {
        // Boots the start as the given device, opens a new design and runs the test with the errors logged meanwhile.
        static void AsDevice(string model, Action<ReplacementServer, List<string>> test, string platform = "IPhonePlayer")
        {
            // Shared with the test through its second argument; each entry is the message followed
            // by its stack trace, and warnings and plain logs are not kept.
            List<string> errors = new List<string>();
            Application.LogCallback listen = (condition, stackTrace, type) =>
            {
                if (type == LogType.Error || type == LogType.Exception)
                {
                    errors.Add(condition + stackTrace);
                }
            };
            // Hooked before the boot, so errors raised while starting up also fail the test.
            Application.logMessageReceived += listen;
            // Set before the server and the boot, so the start reads the requested device from its
            // first frame.
            Environment.SetEnvironmentVariable("ENGINE_REACHABILITY", "ReachableViaLocalAreaNetwork");
            Environment.SetEnvironmentVariable("ENGINE_DEVICEMODEL", model);
            Environment.SetEnvironmentVariable("ENGINE_PLATFORM", platform);
            try
            {
                using (ReplacementServer server = new ReplacementServer())
                {
                    Start.Program.CreateDatabase(server.StreamingAssets);
                    Start.Scenes.Boot();
                    ReplacementServer.RunUntil(() => UIManger.Instance != null && PCController.pcController != null);
                    View3DTests.SignInAnswered();
                    PCController.pcController.BeginNewDesign();
                    ReplacementServer.RunUntil(() => HouseUIManger.Instance != null && DrawRoomScript.drawRoomScript != null && CUserInterface.userInterface != null);
                    // Phones show the mobile draw-way window and tablets the PC panel, so waiting
                    // for either covers both kinds of device.
                    ReplacementServer.RunUntil(() => GameObject.Find("MobileCanvas/MobileDrawWay") != null || GameObject.Find("PCCanvas/DrawWayPanel(Clone)") != null);
                    // Runs inside the using block, so the server is disposed only after the test
                    // body returns or throws.
                    test(server, errors);
                }
            }
            finally
            {
                Application.logMessageReceived -= listen;
                // The tablet test lowers the texture limit through a low-memory report; zero is
                // set back here whatever the outcome.
                QualitySettings.masterTextureLimit = 0;
                foreach (string key in new[] { "ENGINE_REACHABILITY", "ENGINE_DEVICEMODEL", "ENGINE_PLATFORM" })
                {
                    // Setting a variable to null deletes it from the process environment.
                    Environment.SetEnvironmentVariable(key, null);
                }
            }
        }

        [Fact]
        public void PhoneStartsWithTheDrawWayAndDirectDesignOpensTheShapeTemplates()
        {
            AsDevice("iPhone12,1", (server, errors) =>
            {
                Assert.Equal(MyDeviceType.iPhone, ShareMethods.curDeviceType);
                MobileDrawWay way = MobileUIManager.GetWindow<MobileDrawWay>();
                Assert.True(way.gameObject.activeInHierarchy);
                // The PC canvas still exists on a phone, alongside the mobile one.
                Assert.NotNull(GameObject.Find("PCCanvas"));

                way.desingBtn.onClick.Invoke();
                MobileSelectHouseType shapes = MobileUIManager.GetWindow<MobileSelectHouseType>();
                Assert.True(shapes.gameObject.activeInHierarchy);
                // activeSelf checks the window's own flag, which is cleared once the templates
                // open.
                Assert.False(way.gameObject.activeSelf);

                // Closing the templates goes back to the choice of how to start.
                shapes.closeBtn.onClick.Invoke();
                Assert.True(way.gameObject.activeInHierarchy);
                Assert.Empty(errors);
            });
        }

        [Fact]
        public void TabletKeepsThePcPanelsAndLowMemoryLowersTextureQuality()
        {
            AsDevice("iPad8,1", (server, errors) =>
            {
                Assert.Equal(MyDeviceType.iPad, ShareMethods.curDeviceType);
                Assert.NotNull(GameObject.Find("PCCanvas/DrawWayPanel(Clone)"));
                Assert.Null(GameObject.Find("MobileCanvas"));

                // The value is the shell's memory report: 60 leaves the limit at zero, while 30
                // lowers it to the platform's low texture quality.
                CUserInterface.userInterface.fnGetMemoryFromIOS("60");
                Assert.Equal(0, QualitySettings.masterTextureLimit);
                CUserInterface.userInterface.fnGetMemoryFromIOS("30");
                Assert.Equal(PlatformDefaultValue.lowTextureQuality, QualitySettings.masterTextureLimit);
                Assert.Empty(errors);
            });
        }

        [Fact]
        public void PlanSearchSuggestsAndListsTheCommunitysPlansOfTheChosenCity()
        {
            AsDevice("iPhone12,1", (server, errors) =>
            {
                CUserInterface.userInterface.BeginDesign("{\"CurDevice\":\"iPhone\",\"CompanyRangeType\":1}");
                MobileUIManager.GetWindow<MobileDrawWay>().houseTypeBtn.onClick.Invoke();
                MobileSearchTypePanel search = MobileUIManager.GetWindow<MobileSearchTypePanel>();
                Assert.True(search.gameObject.activeInHierarchy);

                // No city yet: typing asks the server nothing.
                search.searchInput.text = "阳光";
                // Child 0 of this list is the template itself, so real suggestions start at index
                // 1.
                Transform suggestions = search.dropTemplate.parent;
                // Ending the edit enables the search button, but searching still waits for a city.
                search.searchInput.onEndEdit.Invoke("阳光");
                Assert.True(search.searchBtn.interactable);
                search.searchBtn.onClick.Invoke();
                // The panel is still open, so the search did nothing while no city was known.
                Assert.True(search.gameObject.activeInHierarchy);
                // Once a location arrives, the city field reads province and city joined by a
                // hyphen, and the text already typed brings in the suggestions.
                CUserInterface.userInterface.fnGetMobileLocation("{\"IsOperationSuccess\":true,\"MobileLocationData\":{\"ProvienceName\":\"上海市\",\"CityName\":\"上海市\"}}");
                Assert.Equal("上海市-上海市", search.localInput.text);
                ReplacementServer.RunUntil(() => suggestions.childCount > 1);
                Assert.Equal("阳光花园", suggestions.GetChild(1).GetComponentInChildren<Text>().text);

                search.searchBtn.onClick.Invoke();
                MobileSearchReeultPanel result = MobileUIManager.GetWindow<MobileSearchReeultPanel>();
                // Child 0 is again a template; more than two children means both results are
                // listed, named by their order.
                ReplacementServer.RunUntil(() => result.parent.childCount > 2);
                Assert.Equal(new[] { "1", "2" }, new[] { result.parent.GetChild(1).name, result.parent.GetChild(2).name });
                Assert.Contains("34㎡", result.parent.GetChild(1).Find("houseLocation").GetComponent<Text>().text);
                Assert.Empty(errors);
            });
        }

        [Fact]
        public void TracingAPhotoOpensTheScaleStepOfTheTopBar()
        {
            AsDevice("iPhone12,1", (server, errors) =>
            {
                // A 4x4 PNG is written into the server's assets folder, so the path handed to the
                // shell points at a real image.
                string photo = System.IO.Path.Combine(server.StreamingAssets, "plan.png");
                Texture2D texture = new Texture2D(4, 4);
                System.IO.File.WriteAllBytes(photo, texture.EncodeToPNG());
                // Backslashes are turned into slashes because a bare backslash would be read as an
                // escape inside the JSON string.
                CUserInterface.userInterface.fnChoosePhotoImgPath("{\"ImageURLPath\":\"" + photo.Replace("\\", "/") + "\"}");
                MobileTopBtnPanel top = MobileUIManager.GetWindow<MobileTopBtnPanel>();
                Assert.Equal(OpenType.Fasmile, top.CurrentOpenType);
                Assert.True(top.ReturnBtn.gameObject.activeInHierarchy);
                Assert.False(top.UndoAndRedo.activeSelf);
                Assert.True(MobileUIManager.GetWindow<MobileFacsimilePanel>().gameObject.activeInHierarchy);
                Assert.False(MobileUIManager.GetWindow<MobileDrawWay>().gameObject.activeSelf);
                Assert.Empty(errors);
            });
        }

        [Fact]
        public void SingleProductViewerLoadsTheProductAndRefusesIdZero()
        {
            AsDevice("iPhone12,1", (server, errors) =>
            {
                // Id 0 is refused: the wait ends when the viewer shows its alert.
                CUserInterface.userInterface.fnDisplaySingleModelByProID("0");
                ReplacementServer.RunUntil(() => DrawRoomScript.drawRoomScript.myMobelSingleModelUIScript != null && DrawRoomScript.drawRoomScript.myMobelSingleModelUIScript.AlertBG.activeSelf);
                MobelSingleModelUI viewer = DrawRoomScript.drawRoomScript.myMobelSingleModelUIScript;
                Assert.True(viewer.AlertBG.activeSelf);

                CUserInterface.userInterface.fnDisplaySingleModelByProID("1002");
                Transform stage = DrawRoomScript.drawRoomScript.singleProductModelGObj.transform;
                // The product's model is instantiated as a clone under the viewer's stage object.
                ReplacementServer.RunUntil(() => stage.Find("Model1002(Clone)") != null);
                Assert.NotNull(stage.Find("Model1002(Clone)"));
                Assert.False(viewer.AlertBG.activeSelf);
                Assert.Equal("真皮转角沙发", viewer.TitleText.text);
                Assert.Empty(errors);
            });
        }

        [Fact]
        public void OldTopBarShowsThePlanSetAndItsDrawWallButtonPlacesTheFirstPoint()
        {
            AsDevice("iPhone12,1", (server, errors) =>
            {
                CUserInterface.userInterface.BeginDesign("{\"CurDevice\":\"iPhone\",\"CompanyRangeType\":1}");
                MoblieTopPanel bar = GameObject.Find("MobileCanvas/MoblieTopPanel").GetComponent<MoblieTopPanel>();
                Button[] buttons = bar.parent.GetComponentsInChildren<Button>();
                // The third button is the one that starts wall drawing.
                Assert.Equal(new[] { "后退", "前进", "画墙", "效果图", "保存", "工具", "3D" }, Array.ConvertAll(buttons, b => b.GetComponent<Text>().text));

                Assert.False(DrawRoomScript.drawRoomScript.isDrawRoom);
                // Clicking it switches the draw script into room drawing and shows the
                // slide-to-draw tip.
                buttons[2].onClick.Invoke();
                Assert.True(DrawRoomScript.drawRoomScript.isDrawRoom);
                Assert.True(MobileUIManager.GetWindow<MobileTipPanel>().SliderDrawTip.activeSelf);
                Assert.Empty(errors);
            });
        }
            [Fact]
        public void DrawWallBarUndoesAndRedoesTheLastWall()
        {
            AsDevice("iPhone12,1", (server, errors) =>
            {
                // The shell names the local database, then starts wall drawing: the first point is placed.
                CUserInterface.userInterface.fnSetDataBase(System.IO.Path.Combine(server.StreamingAssets, "app.sqlite3"));
                CUserInterface.userInterface.fnCommonFromIOS("DrawHouse");
                MobileTopBtnPanel top = MobileUIManager.GetWindow<MobileTopBtnPanel>();
                Assert.Equal(OpenType.DrawWall, top.CurrentOpenType);
                Assert.True(top.UndoBtn.gameObject.activeInHierarchy);
                Assert.False(top.CanUnDo);
                // Walls are soft-deleted, so only non-null entries whose delete status is 0 are
                // counted.
                Func<int> walls = () => ShareMethods.currentProgramData.WallList.FindAll(w => w != null && w.DeleteStatus == 0).Count;
                // DrawHouse has already placed the first point; each tap adds one wall, so the
                // taps at y = 300 and y = 600 give 300/300 = 1 and 600/300 = 2 walls.
                for (int y = 300; y <= 600; y += 300)
                {
                    WallCenterLineDrawScript.current.OnTapDrawRoomPoint(new Vector2(300, y));
                    ReplacementServer.RunUntil(() => walls() == y / 300);
                }
                Assert.Equal(2, walls());

                // Undo marks the last wall deleted and makes redo available.
                top.UndoBtn.onClick.Invoke();
                ReplacementServer.RunUntil(() => walls() == 1);
                Assert.Equal(1, walls());
                Assert.True(top.CanReDo);
                top.RedoBtn.onClick.Invoke();
                ReplacementServer.RunUntil(() => walls() == 2);
                Assert.Equal(2, walls());
                // With the single undone wall restored, there is nothing left to redo.
                Assert.False(top.CanReDo);
                Assert.Empty(errors);
            });
        }

        [Fact]
        public void AndroidPhoneDrawsWallsByDraggingTheLastPointAndClosesTheRoom()
        {
            // The Android platform is passed in place of the default iPhone one.
            AsDevice("MI 9", (server, errors) =>
            {
                CUserInterface.userInterface.fnSetDataBase(System.IO.Path.Combine(server.StreamingAssets, "app.sqlite3"));
                CUserInterface.userInterface.fnCommonFromIOS("DrawHouse");
                Func<int> walls = () => ShareMethods.currentProgramData.WallList.FindAll(w => w != null && w.DeleteStatus == 0).Count;
                // Three engine frames per step give the input time to be read between mouse
                // changes.
                Action step = () => { for (int i = 0; i < 3; i++) Engine.Step(); };
                // Each drag of the last point's dot adds a wall; the fourth, onto the first point, closes the room.
                Vector3 from = GlobalObject.camera2D.WorldToScreenPoint(GlobalObject.points.transform.GetChild(0).position);
                foreach (Vector2 move in new[] { new Vector2(0, 300), new Vector2(300, 0), new Vector2(0, -300), new Vector2(-300, 0) })
                {
                    // The button is held while the pointer moves by growing fractions of the move;
                    // for (0, 300), the fraction 0.3 puts it at from + (0, 90).
                    foreach (float part in new[] { 0f, 0.02f, 0.04f, 0.3f, 0.7f, 1f })
                    {
                        Input.SetMousePosition(from + (Vector3)(move * part));
                        Input.SetMouseButton(0, true);
                        step();
                    }
                    Input.SetMouseButton(0, false);
                    step();
                    // The next drag starts where this one ended; the four moves add up to zero, so
                    // the last one ends on the first point.
                    from += (Vector3)move;
                }
                Assert.Equal(4, walls());
                // Ending on the first point closes the outline into exactly one live room.
                Assert.Single(ShareMethods.currentProgramData.RoomList.FindAll(r => r.DeleteStatus == 0));

                MobileTopBtnPanel top = MobileUIManager.GetWindow<MobileTopBtnPanel>();
                top.UndoBtn.onClick.Invoke();
                ReplacementServer.RunUntil(() => walls() == 3);
                // Undoing the closing wall also removes the room it formed.
                Assert.Empty(ShareMethods.currentProgramData.RoomList.FindAll(r => r.DeleteStatus == 0));
                top.RedoBtn.onClick.Invoke();
                ReplacementServer.RunUntil(() => walls() == 4);
                Assert.Equal(4, walls());
                Assert.Empty(errors);
            }, "Android");
        }
    }
}
