/*
 * Drives the booted program through its scene with simulated mouse and keys. Each test uses a
 * fresh ReplacementServer and starts a free-drawn design. It then draws rooms by dragging or
 * clicking on the 2D view and checks the program's room and wall lists, the plan's area and length
 * labels, and the toolbar toggles. Mouse and key states set through Input take effect only as
 * Engine.Step advances frames, so every input helper steps frames after setting a state. LiveRooms
 * and FloorAreas read the results back from the program's data and the plan's labels.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// 2D drawing from the start: a new design drawn freely with the mouse on the 2D view, and its undo and redo.
    /// </summary>
    [Collection("Engine")]
    public class DrawingTests
    {
        // A new design from the start on the server's StreamingAssets, drawn freely: the start-a-design dialog's
        // free drawing button.
        private static TopOpratePanel NewFreeDesign(ReplacementServer server)
        {
            // The database is written into the server's StreamingAssets before Boot, so the
            // program finds it when it starts.
            Start.Program.CreateDatabase(server.StreamingAssets);
            Start.Scenes.Boot();
            // RunUntil steps frames until the UI manager exists.
            ReplacementServer.RunUntil(() => UIManger.Instance != null);
            View3DTests.SignInAnswered();
            PCController.pcController.BeginNewDesign();
            ReplacementServer.RunUntil(() => GameObject.Find("PCCanvas/DrawWayPanel(Clone)") != null);
            GameObject.Find("PCCanvas/DrawWayPanel(Clone)").GetComponent<DrawWayPanel>().freeBtn.onClick.Invoke();
            // The free button turns on rectangle mode, so a first drag draws a rectangle without
            // touching the toolbar.
            ReplacementServer.RunUntil(() => DrawRoomScript.drawRoomScript.isDrawRectRoom);
            return UIBaseManger.GetWindow<TopOpratePanel>();
        }

        // The mouse at a screen point, its left button held or not, for a few frames.
        private static void Mouse(float x, float y, bool down)
        {
            Input.SetMousePosition(new Vector3(x, y, 0f));
            Input.SetMouseButton(0, down);
            // Each Mouse call advances three frames, so a press followed by a release spans six.
            for (int i = 0; i < 3; i++)
            {
                Engine.Step();
            }
        }

        /// <summary>
        /// A drag has six moves: a press at the start, four held moves a quarter of the way each,
        /// and a release at the end. For (300,300) to (500,400), the held points are (350,325),
        /// (400,350), (450,375) and (500,400), and the release repeats (500,400).
        /// </summary>
        private static void Drag(float x1, float y1, float x2, float y2)
        {
            Mouse(x1, y1, true);
            for (int i = 1; i <= 4; i++)
            {
                Mouse(x1 + (x2 - x1) * i / 4, y1 + (y2 - y1) * i / 4, true);
            }
            Mouse(x2, y2, false);
        }

        private static RoomDto[] LiveRooms()
        {
            // RoomList can hold rooms with a nonzero DeleteStatus. Only rooms with 0 count here,
            // so an undone room shows as absent.
            return ShareMethods.currentProgramData.RoomList.Where(r => r.DeleteStatus == 0).ToArray();
        }

        private static string[] FloorAreas()
        {
            // These are the texts of the UILabels named AreaLabel under the floors object.
            return GlobalObject.flools.GetComponentsInChildren<UILabel>().Where(l => l.name == "AreaLabel").Select(l => l.text).ToArray();
        }

        [Fact]
        public void ARectangleDraggedOnThe2DViewBecomesARoomAndEndsTheRectangleMode()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                TopOpratePanel top = NewFreeDesign(server);
                // Free drawing starts with the rectangle toggle on, so the drag below draws a
                // rectangle.
                Assert.True(top.drawRoomBtn.isOn);

                // 200 by 100 pixels, one pixel a centimetre.
                Drag(300, 300, 500, 400);

                RoomDto room = Assert.Single(LiveRooms());
                Assert.Equal(4, room.WallGUIDList.Count);
                // The 200 by 100 pixel drag gives length labels of 2000 and 1000, while the area
                // label reads 1.71, not the outline's 2.
                Assert.Equal(new[] { "1.71㎡" }, FloorAreas());
                Assert.Equal(new[] { "1000", "1000", "2000", "2000" }, GlobalObject.lines.GetComponentsInChildren<UILabel>().Select(l => l.text).OrderBy(t => t));
                // The end of the rectangle reaches the toolbar, whose rectangle toggle goes off.
                Assert.False(top.drawRoomBtn.isOn);

                // A second one in line with it, 200 pixels apart, keeps its own four walls.
                top.drawRoomBtn.isOn = true;
                // This drag is the same size and height as the first, starting 200 pixels to its
                // right at x = 700.
                Drag(700, 300, 900, 400);
                Assert.Equal(2, LiveRooms().Length);
                // Eight live walls means four per room, with none shared between them.
                Assert.Equal(8, ShareMethods.currentProgramData.WallList.Count(w => w.DeleteStatus == 0));
            }
        }

        [Fact]
        public void WallsClickedRoundFromTheWallToolCloseIntoARoom()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                TopOpratePanel top = NewFreeDesign(server);
                // The wall toggle switches to point-by-point wall drawing, which sets isDrawRoom.
                top.drawWallBtn.isOn = true;
                Assert.True(DrawRoomScript.drawRoomScript.isDrawRoom);

                // Four corners of a 300 by 200 pixel rectangle are clicked, then the first corner
                // again, which closes the room.
                foreach (Vector2 corner in new[] { new Vector2(300, 300), new Vector2(600, 300), new Vector2(600, 500), new Vector2(300, 500), new Vector2(300, 300) })
                {
                    Mouse(corner.x, corner.y, true);
                    Mouse(corner.x, corner.y, false);
                    // Taps closer together than a quarter second count as one.
                    for (int i = 0; i < 20; i++)
                    {
                        Engine.Step();
                    }
                }

                RoomDto room = Assert.Single(LiveRooms());
                Assert.Equal(4, room.WallGUIDList.Count);
                // The 6 m² outline reads 5.51, just as the 2 m² rectangle reads 1.71.
                Assert.Equal(new[] { "5.51㎡" }, FloorAreas());
                // Closing the room ends wall mode and turns the toolbar's wall toggle off.
                Assert.False(DrawRoomScript.drawRoomScript.isDrawRoom);
                Assert.False(top.drawWallBtn.isOn);
            }
        }

        [Fact]
        public void TheToolbarsUndoRemovesTheDrawnRoomAndRedoBringsItBack()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                TopOpratePanel top = NewFreeDesign(server);
                Drag(300, 300, 500, 400);
                // After one drawn room, undo is available and redo is not.
                Assert.True(top.CanUnDo);
                Assert.False(top.CanReDo);

                // lastBtn is the toolbar's undo, and a single Step lets the change reach the plan.
                top.lastBtn.onClick.Invoke();
                Engine.Step();

                // The undo removes the room, its area label and every length label under lines.
                Assert.Empty(LiveRooms());
                Assert.Empty(FloorAreas());
                Assert.Equal(0, GlobalObject.lines.transform.childCount);
                Assert.False(top.CanUnDo);
                Assert.True(top.CanReDo);

                // nextBtn redoes the drawing, bringing back the room and its 1.71 label.
                top.nextBtn.onClick.Invoke();
                Engine.Step();

                Assert.Single(LiveRooms());
                Assert.Equal(new[] { "1.71㎡" }, FloorAreas());
                Assert.True(top.CanUnDo);
            }
        }

        [Fact]
        public void ADoubleClickedRoomsPanelSetsItsHeightAndRefusesOneOutOfRange()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                NewFreeDesign(server);
                Drag(300, 300, 500, 400);
                RoomChickMessage2DPanel panel = UIBaseManger.GetWindow<RoomChickMessage2DPanel>();

                // Two clicks at (400,350), the middle of the 300–500 by 300–400 drag, open the
                // room's panel, which shows 3400 by default.
                for (int i = 0; i < 2; i++)
                {
                    Mouse(400, 350, true);
                    Mouse(400, 350, false);
                }
                Assert.True(panel.gameObject.activeSelf);
                Assert.Equal("3400", panel.heigtInput.text);

                // Below the 10 mm floor: a toast, and the panel stays open.
                panel.heigtInput.text = "5";
                // The refused value leaves the panel open, with a tip in AlertGlobalTipPanel.
                panel.sureBtn.onClick.Invoke();
                Assert.True(panel.gameObject.activeSelf);
                Assert.Equal("层高:请输入10-100000000之间的数", AlertGlobalTipPanel.Instance.text.text);

                // A valid height is applied, and double-clicking again reopens the panel, which
                // now shows 3000.
                panel.heigtInput.text = "3000";
                panel.sureBtn.onClick.Invoke();
                Engine.Step();
                for (int i = 0; i < 2; i++)
                {
                    Mouse(400, 350, true);
                    Mouse(400, 350, false);
                }
                Assert.Equal("3000", panel.heigtInput.text);
            }
        }

        [Fact]
        public void TheLeftArrowPansThePlanRight()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                NewFreeDesign(server);
                // The pointer rests on the plan, off the panels.
                Mouse(400, 350, false);
                float x = GlobalObject.houseAnchor.transform.localPosition.x;

                // The arrow is held for one frame and released over another. The anchor's local x
                // must grow, which moves the plan right.
                Input.SetKey(KeyCode.LeftArrow, true);
                Engine.Step();
                Input.SetKey(KeyCode.LeftArrow, false);
                Engine.Step();

                Assert.True(GlobalObject.houseAnchor.transform.localPosition.x > x);
            }
        }

        [Fact]
        public void TheZoomButtonUnderThePointerEnlargesThePlan()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                NewFreeDesign(server);
                SetCameraScalePanel zoom = UIBaseManger.GetWindow<SetCameraScalePanel>();
                // The anchor's world x scale measures how large the plan is drawn.
                float scale = GlobalObject.houseAnchor.transform.lossyScale.x;

                // Away from the panel the button does nothing.
                zoom.BiggerBtn.onClick.Invoke();
                Assert.Equal(scale, GlobalObject.houseAnchor.transform.lossyScale.x);

                // Pointer entry marks the panel as under the pointer, and only then does BiggerBtn
                // scale the plan.
                zoom.OnPointerEnter(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current));
                zoom.BiggerBtn.onClick.Invoke();
                Engine.Step();

                Assert.True(GlobalObject.houseAnchor.transform.lossyScale.x > scale);

                // The 3D range is given with a value past the 2D maximum.
                zoom.OnPointerExit(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current));
                // The slider keeps 17 as given.
                zoom.SetInitValue(17, 1, 20);
                Assert.Equal(17f, zoom.slider.value);
            }
        }

        [Fact]
        public void CtrlZUndoesTheDrawnRoom()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                NewFreeDesign(server);
                Drag(300, 300, 500, 400);
                Assert.Single(LiveRooms());

                // Ctrl and Z are held together for one frame, then released over another.
                Input.SetKey(KeyCode.LeftControl, true);
                Input.SetKey(KeyCode.Z, true);
                Engine.Step();
                Input.SetKey(KeyCode.Z, false);
                Input.SetKey(KeyCode.LeftControl, false);
                Engine.Step();

                Assert.Empty(LiveRooms());
            }
        }

        [Fact]
        public void ASofaFoundByTheCatalogueSearchIsDroppedIntoTheDrawnRoom()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                NewFreeDesign(server);
                // This room is 400 by 200 pixels, from (700,300) to (1100,500), so its middle is
                // (900,400).
                Drag(700, 300, 1100, 500);
                // The plan's left catalogue searches for sofas; the host drags one into the room's middle.
                GameObject.Find("PCCanvas/UIBaseManger/LeftMenuManger/Level1/0").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                UnityEngine.UI.InputField search = UIBaseManger.GetWindow<LeftMenuManger>().searchInput;
                search.text = "沙发";
                // Setting text does not raise onEndEdit, so the event is invoked here to run the
                // search.
                search.onEndEdit.Invoke(search.text);
                // The drag needs the product with key 1002 loaded with an ID, which the search
                // reply provides.
                ReplacementServer.RunUntil(() => !string.IsNullOrEmpty(CSencesController.Instance.fnGetProducts("1002").ID));
                // The host's drag is replayed as start, move and end calls. The move and end take
                // the key followed by 900 and 400, the middle of the drag.
                CUserInterface.userInterface.fnDragProduce2DStart("1002");
                CUserInterface.userInterface.fnMoveingProduce2D("1002_900_400");
                CUserInterface.userInterface.fnDragProduce2DEnd("1002_900_400");

                RoomProductDto sofa = Assert.Single(ShareMethods.currentProgramData.RoomProductDtoList);
                // The product's scene object appears some frames after its record is added.
                ReplacementServer.RunUntil(() => ShareMethods.GetProductGObj(sofa.gUID, null) != null);
                Assert.Equal("-60_-140", sofa.coordinate);
            }
        }
    }
}
