using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Groups and arrangements from the start: products placed in a loaded room in 3D, grouped on the combine bar,
    /// favourited and split on the group panel, chairs set round a table and in an array.
    /// </summary>
    [Collection("Engine")]
    public class GroupTests
    {
        [Fact]
        public void TwoProductsTappedOnTheCombineBarBecomeAGroupThatIsFavouritedAndSplit()
        {
            Design(server =>
            {
                RoomProductDto table = Place("1007", 960, 310);
                RoomProductDto chair = Place("1009", 760, 330);
                // The toolbar's combine bar: one tapped product is refused, two become one group.
                Click("PCCanvas/UIBaseManger/TopOpratePanel/worldCombineBtn");
                Tap(table);
                Click("PCCanvas/UIBaseManger/CombinePanel/completBtn");
                Assert.Empty(ShareMethods.currentProgramData.groupProductList);
                Assert.True(UIBaseManger.GetWindow<CombinePanel>().gameObject.activeSelf);
                Tap(chair);
                Click("PCCanvas/UIBaseManger/CombinePanel/completBtn");
                RunFor(1);
                HouseGroupProduct group = ShareMethods.currentProgramData.groupProductList.Single();
                Assert.Equal(new[] { chair.gUID, table.gUID }.OrderBy(g => g), group.Products.Split(',').OrderBy(g => g));
                Assert.False(UIBaseManger.GetWindow<CombinePanel>().gameObject.activeSelf);

                // A double click on a member opens the group panel, whose favourite button uploads the group.
                Tap(table, 2);
                Assert.True(UIBaseManger.GetWindow<ClickFurnitureGroupPanel>().gameObject.activeSelf);
                Click("PCCanvas/UIBaseManger/ClickFurnitureGroupPanel/favroiteBtn");
                ReplacementServer.RunUntil(() => server.Listener.Store.Table("favoriteGroups").Count == 1);
                Newtonsoft.Json.Linq.JToken favourite = server.Listener.Store.Table("favoriteGroups").Single();
                Assert.Equal(group.GUID, (string)favourite["GroupGUID"]);
                Assert.Equal(2, ((Newtonsoft.Json.Linq.JArray)favourite["Products"]).Count);

                // Splitting asks first; confirmed, the products stand alone again.
                Click("PCCanvas/UIBaseManger/ClickFurnitureGroupPanel/UndoGroupBtn");
                Click("PCCanvas/UIBaseManger/DeleteMessagePanel/delBtn");
                RunFor(1);
                Assert.Empty(ShareMethods.currentProgramData.groupProductList.Where(g => g.DeleteStatus == 0));
                Assert.Null(GroupController.Instance.GetHouseGroupProductByGUID(group.GUID));
                Assert.NotNull(ShareMethods.GetProduct3DGObj(chair.gUID));
            });
        }

        [Fact]
        public void AChairsArrayIsPreviewedFromTheSlidersAndConfirmedIntoAnArrayGroup()
        {
            Design(server =>
            {
                RoomProductDto chair = Place("1009", 860, 330);
                // Asked with nothing picked, the array gives no ranges and builds nothing.
                Assert.True(CHouse3D.cHouse3D.currentChooseProduct == null);
                CUserInterface.userInterface.fnGetChairArrayRange("");
                Assert.Equal(1, ShareMethods.currentProgramData.RoomProductDtoList.Count);
                // A double click on the chair opens its panel, whose array button opens the array panel with its ranges.
                Tap(chair, 2);
                Click("PCCanvas/UIBaseManger/HouseChick3DEventPanel/ChairArrayBtn");
                ChairArrayPanel panel = UIBaseManger.GetWindow<ChairArrayPanel>();
                Assert.True(panel.gameObject.activeSelf);
                Assert.Equal(20, panel.ArcNumSlider.maxValue);
                // A count past the range is set back to its largest.
                panel.ArcNumInput.text = "50";
                panel.ArcNumInput.onEndEdit.Invoke("50");
                Assert.Equal(20, panel.ArcNumSlider.value);
                // The arc tab with four chairs previews three copies beside the chair; confirmed, they are one array group.
                panel.ArcToggle.isOn = true;
                panel.ArcNumSlider.value = 4;
                RunFor(1);
                Assert.Equal(4, ShareMethods.currentProgramData.RoomProductDtoList.Count(p => p.DeleteStatus == 0));
                // The copies stand in 3D at once.
                Assert.All(ShareMethods.currentProgramData.RoomProductDtoList.Where(p => p.DeleteStatus == 0), p => Assert.NotNull(ShareMethods.GetProduct3DGObj(p.gUID)));
                Click("PCCanvas/UIBaseManger/ChairArrayPanel/SureBtn");
                RunFor(1);
                HouseGroupProduct group = ShareMethods.currentProgramData.groupProductList.Single(g => g.DeleteStatus == 0);
                Assert.Equal(4, group.Products.Split(',').Length);
                Assert.Contains(chair.gUID, group.Products.Split(','));
                Assert.True(group.ChairArraymsg.IsArc);
                Assert.Equal(4, group.ChairArraymsg.ArcNum);
                Assert.Equal(chair.gUID, group.ChairArraymsg.ChairArrayNodeGUID);
                Assert.False(panel.gameObject.activeSelf);
            });
        }

        [Fact]
        public void ChairsPickedOnTheChairPanelArePutRoundTheTable()
        {
            Design(server =>
            {
                RoomProductDto table = Place("1008", 960, 310);
                // The table's panel offers chairs, as the signed-in category settings name its category a table.
                Tap(table, 2);
                Click("PCCanvas/UIBaseManger/HouseChick3DEventPanel/putChiarBtn");
                PutTheChairPanel panel = UIBaseManger.GetWindow<PutTheChairPanel>();
                Transform cards = panel.chairParent;
                ReplacementServer.RunUntil(() => cards.childCount > 0 && cards.GetChild(0).gameObject.activeSelf);
                Assert.Equal(1600, panel.Dto.MainProLength);
                // Nothing picked: refused.
                Click("PCCanvas/UIBaseManger/PutTheChairPanel/createBtn");
                Assert.Equal(1, ShareMethods.currentProgramData.RoomProductDtoList.Count);
                EventTriggerListener.Get(cards.GetChild(0).Find("Mask").gameObject).onClick(cards.GetChild(0).Find("Mask").gameObject);
                GameObject.Find("PCCanvas/UIBaseManger/PutTheChairPanel/verticalToggle").GetComponent<Toggle>().isOn = true;
                InputField count = GameObject.Find("PCCanvas/UIBaseManger/PutTheChairPanel/chairNumInput").GetComponent<InputField>();
                count.text = "2";
                count.onEndEdit.Invoke("2");
                Click("PCCanvas/UIBaseManger/PutTheChairPanel/createBtn");
                RunFor(2);
                // Two chairs on each long side, each pair a set of its own.
                Assert.Equal(5, ShareMethods.currentProgramData.RoomProductDtoList.Count(p => p.DeleteStatus == 0));
                Assert.Equal(2, ShareMethods.currentProgramData.proAroundList.Count);
                // A set's chair opens the set's panel, whose slider bends the chairs round the table.
                HouseProAround around = ShareMethods.currentProgramData.proAroundList[0];
                RoomProductDto chair = ShareMethods.GetProductDataByGUID(around.SubProGUIDs.Split(',')[0]);
                Vector3 before = ShareMethods.GetProduct3DGObj(chair.gUID).transform.position;
                Tap(chair, 2);
                PutChairGroupPanel set = UIBaseManger.GetWindow<PutChairGroupPanel>();
                Assert.True(set.gameObject.activeSelf);
                set.arroundSlider.value = 5;
                RunFor(0.5f);
                Assert.Equal(5, around.AroundRadian);
                Assert.NotEqual(before, ShareMethods.GetProduct3DGObj(chair.gUID).transform.position);
            }, true);
        }

        [Fact]
        public void AnAIRoomFromTheLeftMenuDroppedOnARoomWithoutDoorsIsRefused()
        {
            Design(server =>
            {
                // The left menu's AI-room page lists the server's rooms of its first type, the bedrooms, one tile each, kept in the local database.
                Click("PCCanvas/UIBaseManger/LeftMenuManger/Level1/6");
                AIRoomPanel page = UIBaseManger.GetWindow<LeftMenuManger>().OpenSinglePanel<AIRoomPanel>();
                ReplacementServer.RunUntil(() => page.roomContent.childCount == 2);
                string room = page.roomContent.GetChild(0).GetComponent<DragAIRoomImage>().guid;
                // Dropped above the room, off its floor: the user is asked to drag it into a room.
                CUserInterface.userInterface.fnAIRoomDragUpDate("960_1060");
                CUserInterface.userInterface.fnAIRoomDragEnd(room);
                Assert.Equal("请拖动到房间中", GlobalAlterPanel.Instance.contentText.text);
                // Dropped on the room's floor, as the host sends the drag.
                CUserInterface.userInterface.fnAIRoomDragUpDate("960_330");
                CUserInterface.userInterface.fnAIRoomDragEnd(room);
                // The room has no door or window to lay the furniture out from.
                Assert.Equal("当前房间内未创建“门窗”，无法进行智能摆放，请返回创建", GlobalAlterPanel.Instance.contentText.text);
                Assert.True(GlobalAlterPanel.Instance.gameObject.activeSelf);
                GlobalAlterPanel.Instance.sureBtn.onClick.Invoke();
            });
        }

        [Fact]
        public void AnAIRoomDraggedOntoARoomWithADoorAndAWindowIsFurnishedAfterThePromptAndUndone()
        {
            Design(server =>
            {
                // A door on the left wall and a window on the right one, listed from the left menu and dropped on the plan.
                Click("PCCanvas/UIBaseManger/LeftMenuManger/Level1/3");
                ReplacementServer.RunUntil(() => GameObject.Find("PCCanvas/UIBaseManger/LeftMenuManger/Level2/2") == null);
                foreach (string menu in new[] { "0", "1" })
                {
                    Click("PCCanvas/UIBaseManger/LeftMenuManger/Level2/" + menu);
                    string listed = menu == "0" ? "1011" : "1013";
                    ReplacementServer.RunUntil(() => !string.IsNullOrEmpty(CSencesController.Instance.fnGetProducts(listed).ID));
                }
                Click("PCCanvas/UIBaseManger/TopOpratePanel/planAndWorldBtn");
                ReplacementServer.RunUntil(() => !ShareMethods.is3D);
                foreach (string drop in new[] { "1011_480_700", "1013_1440_540" })
                {
                    string id = drop.Substring(0, 4);
                    CUserInterface.userInterface.fnDragProduce2DStart(id);
                    CUserInterface.userInterface.fnMoveingProduce2D(drop);
                    CUserInterface.userInterface.fnDragProduce2DEnd(drop);
                    ReplacementServer.RunUntil(() => ShareMethods.currentProgramData.WallList.Any(w => (id == "1011" ? w.WallDoorList.Count : w.WallWindowList.Count) == 1));
                }
                Click("PCCanvas/UIBaseManger/TopOpratePanel/planAndWorldBtn");
                ReplacementServer.RunUntil(() => ShareMethods.is3D && CHouse3D.all3DWallParent.Count(w => w != null) == 4);
                RunFor(1);

                // The living room picked on the AI-room page, its tile dragged onto the bedroom's floor.
                Click("PCCanvas/UIBaseManger/LeftMenuManger/Level1/6");
                AIRoomPanel page = UIBaseManger.GetWindow<LeftMenuManger>().OpenSinglePanel<AIRoomPanel>();
                ReplacementServer.RunUntil(() => page.typeDropdown.options.Count == 2 && page.roomContent.childCount > 0);
                page.typeDropdown.value = page.typeDropdown.options.FindIndex(o => o.text == "客厅");
                ReplacementServer.RunUntil(() => page.roomContent.childCount == 1);
                DragAIRoomImage tile = page.roomContent.GetChild(0).GetComponent<DragAIRoomImage>();
                UnityEngine.EventSystems.PointerEventData drag = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current) { position = new Vector2(960, 330) };
                Input.SetMousePosition(new Vector3(960, 330, 0));
                tile.OnBeginDrag(drag);
                tile.OnDrag(drag);
                tile.OnEndDrag(drag);
                // The bedroom becomes a living room only once the user goes on.
                ReplacementServer.RunUntil(() => GlobalAlterPanel.Instance.contentText.text != "");
                Assert.Equal("该操作会清空房间中除门，窗，垭口外的所有家具并且修改房间内功能及风格，是否继续？", GlobalAlterPanel.Instance.contentText.text);
                GlobalAlterPanel.Instance.sureBtn.onClick.Invoke();
                ReplacementServer.RunUntil(() => page.usedPanel.activeSelf);
                RoomDto room = ShareMethods.currentProgramData.RoomList.Single();
                Assert.Equal("101", room.romeTypeCode);
                List<RoomProductDto> placed = ShareMethods.currentProgramData.RoomProductDtoList.Where(p => p.DeleteStatus == 0).ToList();
                Assert.Equal(new[] { "1001", "1003" }, placed.Select(p => p.productID).OrderBy(p => p));
                Assert.All(placed, p => Assert.NotNull(ShareMethods.GetProduct3DGObj(p.gUID)));
                Assert.Equal("已摆放2件，未摆放0件", page.usedText.text);
                // A kitchen, a type no builder lays out, kept as the page keeps the server's rooms: the user goes on, and
                // the living room keeps its type and its furniture.
                string plan = server.Listener.Store.Url("airooms/914974f1-0932-54ba-a704-f24c12705014.json");
                CSencesController.Instance.fnSaveAIRoomData(new List<AIRoomsData> { new AIRoomsData { GUID = "kitchen", StyleID = 1, RoomType = 103, SolutionJsonUrl = plan } });
                CUserInterface.userInterface.fnAIRoomDragUpDate("960_330");
                CUserInterface.userInterface.fnAIRoomDragEnd("kitchen");
                GlobalAlterPanel.Instance.sureBtn.onClick.Invoke();
                RunFor(2);
                Assert.Equal("101", ShareMethods.currentProgramData.RoomList.Single().romeTypeCode);
                Assert.Equal(placed.Select(p => p.gUID), ShareMethods.currentProgramData.RoomProductDtoList.Where(p => p.DeleteStatus == 0).Select(p => p.gUID));
                // Undone from the toolbar, the AI room is cancelled: the bedroom stands empty again.
                RunFor(0.5f);
                Click("PCCanvas/UIBaseManger/TopOpratePanel/_3dLastBtn");
                RunFor(2);
                Assert.Equal("100", ShareMethods.currentProgramData.RoomList.Single().romeTypeCode);
                Assert.Empty(ShareMethods.currentProgramData.RoomProductDtoList.Where(p => p.DeleteStatus == 0));
                Assert.All(placed, p => Assert.Null(ShareMethods.GetProduct3DGObj(p.gUID)));
            }, true);
        }

        [Fact]
        public void AQuickCopiedShowroomSetReplacesTheRoomsFurniture()
        {
            Design(server =>
            {
                RoomProductDto table = Place("1007", 960, 310);
                RoomProductDto chair = Place("1009", 760, 330);
                // The set the host sends: the table and chair as one group, as a showroom holds them.
                HouseGroupProduct group = new HouseGroupProduct { GUID = Guid.NewGuid().ToString(), Products = table.gUID + "," + chair.gUID, Level = 1, coordinate = "0_0_0" };
                group.key = "_" + group.GUID + "_";
                table.GroupGUID = chair.GroupGUID = group.GUID;
                string set = JsonConvert.SerializeObject(new RoomGroupDto
                {
                    groupList = { group },
                    groupProList = { JsonConvert.DeserializeObject<RoomProductDto>(JsonConvert.SerializeObject(table)), JsonConvert.DeserializeObject<RoomProductDto>(JsonConvert.SerializeObject(chair)) },
                });
                CUserInterface.userInterface.fnQuickCopyShowroomDragUpDate("960_330");
                CUserInterface.userInterface.fnQuickCopyShowroomDragEnd("960_330");
                CUserInterface.userInterface.fnLoadQuickCopy(set);
                RunFor(3);
                // The room's own table and chair give way to copies with their own GUIDs, grouped as the set was.
                List<RoomProductDto> live = ShareMethods.currentProgramData.RoomProductDtoList.Where(p => p.DeleteStatus == 0).ToList();
                Assert.Equal(new[] { "1007", "1009" }, live.Select(p => p.productID));
                Assert.DoesNotContain(live, p => p.gUID == table.gUID || p.gUID == chair.gUID);
                HouseGroupProduct copied = ShareMethods.currentProgramData.groupProductList.Single();
                Assert.Equal(live.Select(p => p.gUID), copied.Products.Split(','));
                Assert.NotNull(ShareMethods.GetProduct3DGObj(live[0].gUID));
                // Cancelled, the room is as it was.
                CUserInterface.userInterface.fnCancelSuDa();
                RunFor(2);
                Assert.Equal(new[] { table.gUID, chair.gUID }, ShareMethods.currentProgramData.RoomProductDtoList.Where(p => p.DeleteStatus == 0).Select(p => p.gUID));
                Assert.NotNull(ShareMethods.GetProduct3DGObj(table.gUID));
            });
        }

        // Runs the engine's frames for that many seconds, on the clock and in the frames' own time.
        static void RunFor(float seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            float until = Time.time + seconds;
            ReplacementServer.RunUntil(() => DateTime.Now > end && Time.time >= until);
        }

        // The mouse at a screen point, its left button held or not, for a few frames.
        static void Mouse(float x, float y, bool down)
        {
            Input.SetMousePosition(new Vector3(x, y, 0f));
            Input.SetMouseButton(0, down);
            for (int i = 0; i < 3; i++)
            {
                Engine.Step();
            }
        }

        // Clicks (one, or two for a double click) at a product's place on the screen.
        static void Tap(RoomProductDto product, int clicks = 1)
        {
            Vector3 s = GlobalObject.camera3D.WorldToScreenPoint(ShareMethods.GetProduct3DGObj(product.gUID).transform.position);
            for (int i = 0; i < clicks; i++)
            {
                Mouse(s.x, s.y, true);
                Mouse(s.x, s.y, false);
            }
            RunFor(0.5f);
        }

        static void Click(string path)
        {
            GameObject.Find(path).GetComponent<Button>().onClick.Invoke();
        }

        // The program against the replacement server with a new design, a seeded four-wall room loaded as the host
        // does, in 3D with the dining menus listed and the camera round at the room's far side; nothing may be logged
        // as an error.
        static void Design(Action<ReplacementServer> body, bool categories = false)
        {
            List<string> errors = new List<string>();
            Application.LogCallback listen = (condition, stackTrace, type) =>
            {
                if (type == LogType.Error || type == LogType.Exception)
                {
                    errors.Add(condition + stackTrace);
                }
            };
            Application.logMessageReceived += listen;
            Environment.SetEnvironmentVariable("ENGINE_REACHABILITY", "ReachableViaLocalAreaNetwork");
            try
            {
                using (ReplacementServer server = new ReplacementServer())
                {
                    Start.Program.CreateDatabase(server.StreamingAssets);
                    Start.Scenes.Boot();
                    ReplacementServer.RunUntil(() => UIManger.Instance != null);
                    View3DTests.SignInAnswered();
                    if (categories)
                    {
                        // The category settings that sign-in fetches into the local database.
                        bool stored = false;
                        PCController.pcController.personGetCategory((ok, data) =>
                        {
                            PCDatabase.pcDatabase.insertCategoryProperties(data.CategoryConfig);
                            stored = true;
                        });
                        ReplacementServer.RunUntil(() => stored);
                    }
                    PCController.pcController.BeginNewDesign();
                    ReplacementServer.RunUntil(() => GameObject.Find("PCCanvas/DrawWayPanel(Clone)") != null);
                    Click("PCCanvas/DrawWayPanel(Clone)/freeBtn");
                    CUserInterface.userInterface.fnLoadProgectList(JsonConvert.SerializeObject(new PlayU3DData
                    {
                        houseLayoutSolutionData = File.ReadAllText(Seed("files/communities/2.json")),
                        ProviderVersion = 1,
                    }));
                    ReplacementServer.RunUntil(() => GlobalObject.lines != null && GlobalObject.lines.transform.childCount >= 4);
                    Click("PCCanvas/UIBaseManger/TopOpratePanel/planAndWorldBtn");
                    ReplacementServer.RunUntil(() => ShareMethods.is3D && CHouse3D.all3DWallParent.Count(w => w != null) == 4);
                    Click("PCCanvas/UIBaseManger/LeftMenuManger/Level1/2");
                    ReplacementServer.RunUntil(() => GameObject.Find("PCCanvas/UIBaseManger/LeftMenuManger/Level2/4") != null);
                    foreach (string menu in new[] { "3", "4" })
                    {
                        Click("PCCanvas/UIBaseManger/LeftMenuManger/Level2/" + menu);
                        string listed = menu == "3" ? "1007" : "1009";
                        ReplacementServer.RunUntil(() => !string.IsNullOrEmpty(CSencesController.Instance.fnGetProducts(listed).ID));
                    }
                    GlobalObject.camera3D.GetComponent<TBOrbit>().IdealYaw = 180f;
                    ReplacementServer.RunUntil(() => GlobalObject.camera3D.transform.position.z > 7f);
                    // A signed-in customer, whose favourites the server keeps.
                    PlayerPrefs.SetInt("CustomerID", 7);
                    body(server);
                    Assert.Empty(errors);
                }
            }
            finally
            {
                Application.logMessageReceived -= listen;
                PlayerPrefs.DeleteKey("CustomerID");
                Environment.SetEnvironmentVariable("ENGINE_REACHABILITY", null);
            }
        }

        // A listed product dragged onto the floor at that screen point, as the host sends the drag; given once its model
        // stands in the room.
        static RoomProductDto Place(string id, int x, int y)
        {
            int before = ShareMethods.currentProgramData.RoomProductDtoList.Count;
            CUserInterface.userInterface.fnDragProduce3DStart(id);
            CUserInterface.userInterface.fnMoveingProduce3D(x + "_" + y);
            CUserInterface.userInterface.fnDragProduce3DEnd(id + "_" + x + "_" + y);
            RoomProductDto product = ShareMethods.currentProgramData.RoomProductDtoList[before];
            ReplacementServer.RunUntil(() => ShareMethods.GetProduct3DGObj(product.gUID) != null);
            RunFor(0.5f);
            return product;
        }

        static string Seed(string file, [CallerFilePath] string here = "")
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(here), "..", "..", "stubs", "Server", "seed", file));
        }
    }
}
