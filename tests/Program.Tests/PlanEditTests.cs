/*
 * These tests drive the program frame by frame against a ReplacementServer and check the 2D plan.
 * Plan tests go through NewFreeDesign, which boots the program and enters free drawing, then give
 * mouse input through Mouse and Drag. Mouse holds the pointer for three frames, and Drag first
 * moves the clock 0.3 s on so its press is never taken as a repeat tap. Results are read from
 * ShareMethods.currentProgramData, the drawing engine's DataContext and the UI windows. The
 * product tests run inside View3DTests.Design, switch to the plan and drop sofas by id through
 * CUserInterface before tapping them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// 2D plans from the start: rooms from a template type, and taps on drawn walls.
    /// </summary>
    [Collection("Engine")]
    public class PlanEditTests
    {
        // A new design from the start on the server's StreamingAssets, drawn freely.
        internal static void NewFreeDesign(ReplacementServer server)
        {
            // The database is made in the server's fresh StreamingAssets folder before Boot, so
            // the program starts on this test's copy.
            Start.Program.CreateDatabase(server.StreamingAssets);
            Start.Scenes.Boot();
            // Boot does not finish in one frame, so the test steps frames until UIManger.Instance
            // exists before it signs in.
            ReplacementServer.RunUntil(() => UIManger.Instance != null);
            View3DTests.SignInAnswered();
            PCController.pcController.BeginNewDesign();
            // BeginNewDesign brings up the drawing-way panel after some frames, so the test waits
            // for its clone before pressing its free button.
            ReplacementServer.RunUntil(() => GameObject.Find("PCCanvas/DrawWayPanel(Clone)") != null);
            GameObject.Find("PCCanvas/DrawWayPanel(Clone)").GetComponent<DrawWayPanel>().freeBtn.onClick.Invoke();
            ReplacementServer.RunUntil(() => DrawRoomScript.drawRoomScript.isDrawRectRoom);
        }

        /// <summary>
        /// Sets the pointer and the left button, then runs three frames so the program's per-frame
        /// input code sees that state. Calls with down true in a row make a held drag, and a true
        /// then a false make a tap.
        /// </summary>
        internal static void Mouse(float x, float y, bool down)
        {
            Input.SetMousePosition(new Vector3(x, y, 0f));
            Input.SetMouseButton(0, down);
            for (int i = 0; i < 3; i++)
            {
                Engine.Step();
            }
        }

        /// <summary>
        /// Only walls whose DeleteStatus is 0 are counted, so walls in WallList with any other
        /// status are left out.
        /// </summary>
        private static int LiveWalls()
        {
            return ShareMethods.currentProgramData.WallList.Count(w => w.DeleteStatus == 0);
        }

        [Fact]
        public void AnLTemplateBuildsAClosedSixWallRoomAndAnUnknownTypeNone()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                NewFreeDesign(server);
                // "x" names no room type, so no room is made and the engine's room list stays
                // empty.
                CUserInterface.userInterface.fnCreateOneRoomByType("x");
                Assert.Empty(AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetRooms());

                // The type is passed as the enum's integer value followed by "_0".
                CUserInterface.userInterface.fnCreateOneRoomByType(((int)CreateRoomType.RoomTypeL) + "_0");
                Engine.Step();

                GaiaDrawingEnginee.GaiaRoom room = Assert.Single(AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetRooms());
                Assert.True(room.IsClosed);
                // The L-shaped template gives a closed room of six walls, and each wall's GUID
                // finds its 2D wall object.
                Assert.Equal(6, room.GetWalls().Count);
                Assert.All(room.GetWalls(), w => Assert.NotNull(AccurateDrawShareMathods.current.get2DWallGObjByName(w.GUID)));
                Assert.False(DrawRoomScript.drawRoomScript.isDrawRoom);
            }
        }

        [Fact]
        public void ATapOnADrawnWallOpensTheWallPanelWhichSplitsAndDeletesIt()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                NewFreeDesign(server);
                // A 200 by 100 pixel rectangle; its top wall runs along y = 300.
                Mouse(300, 300, true);
                // The four moves go 50 right and 25 up each time, so i = 4 reaches (500, 400),
                // where the button is released.
                for (int i = 1; i <= 4; i++)
                {
                    Mouse(300 + 50 * i, 300 + 25 * i, true);
                }
                Mouse(500, 400, false);
                // Thirty frames let the drawn room finish before the panel is checked. The panel
                // already exists but stays hidden until a wall is tapped.
                for (int i = 0; i < 30; i++)
                {
                    Engine.Step();
                }
                Click2dWallpanel panel = UIBaseManger.GetWindow<Click2dWallpanel>();
                Assert.False(panel.gameObject.activeSelf);

                // (430, 300) lies on the wall along y = 300, between the corners at x = 300 and x
                // = 500.
                Mouse(430, 300, true);
                Mouse(430, 300, false);
                for (int i = 0; i < 30; i++)
                {
                    Engine.Step();
                }

                Assert.True(panel.gameObject.activeSelf);
                Assert.Equal("Wall", DrawRoomScript.drawRoomScript.ontapGObj.tag);
                // The wall is 5 cm thick: the box shows twice that in mm, in the slider's range.
                Assert.Equal("100", panel.thicknessInput.text);

                // Split: the wall becomes two, the room stays.
                panel.splitBtn.onClick.Invoke();
                Engine.Step();
                // Splitting turns one of the four walls into two, which gives five live walls.
                Assert.Equal(5, LiveWalls());
                Assert.Single(ShareMethods.currentProgramData.RoomList.Where(r => r.DeleteStatus == 0));

                // Delete the wall tapped next: the room opens and goes. OnTap drops a tap at the same place within
                // 0.25 s of the frames' time: one 0.3 s frame sets the taps apart.
                Engine.Step(0.3f);
                Mouse(430, 300, true);
                Mouse(430, 300, false);
                for (int i = 0; i < 30; i++)
                {
                    Engine.Step();
                }
                panel.delBtn.onClick.Invoke();
                Engine.Step();
                // Deleting one of the five walls leaves four live walls and no live room.
                Assert.Equal(4, LiveWalls());
                Assert.Empty(ShareMethods.currentProgramData.RoomList.Where(r => r.DeleteStatus == 0));
                Assert.Equal(4, GlobalObject.lines.GetComponentsInChildren<MeshFilter>().Length);
            }
        }

        // A press, moves by the given steps from it and a release; the last drag ended more than the quarter second
        // within which OnTap drops a tap at the same place.
        private static void Drag(float x, float y, float dx, float dy)
        {
            // Moving time on 0.3 s first is what keeps this press out of OnTap's quarter-second
            // window.
            Engine.Step(0.3f);
            Mouse(x, y, true);
            // The moves are fractions of the whole offset. For dx = 60 they go 6, 10.2, 30 and 60
            // px from the press.
            foreach (float step in new[] { 0.1f, 0.17f, 0.5f, 1f })
            {
                Mouse(x + dx * step, y + dy * step, true);
            }
            Mouse(x + dx, y + dy, false);
        }

        private static string Corners()
        {
            // Sorting the "x,y" strings makes the result independent of PointList's order.
            return string.Join(" ", ShareMethods.currentProgramData.PointList.Select(p => p.x + "," + p.y).OrderBy(p => p));
        }

        [Fact]
        public void ATappedCornerAndATappedWallDraggedWithTheMouseMoveInThePlan()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                NewFreeDesign(server);
                Drag(300, 300, 200, 100);
                // The 200 by 100 pixel drag gives a rectangle 200 plan units wide (x from -660 to
                // -460) and 100 tall (y from -240 to -140).
                Assert.Equal("-460,-140 -460,-240 -660,-140 -660,-240", Corners());
                // The bottom left corner, tapped then dragged 60 right: its walls stay square, so the top left follows.
                Mouse(300, 300, true);
                Mouse(300, 300, false);
                // The corner at x = -660 moves 60 to -600, and the corner above it moves with it.
                Drag(300, 300, 60, 0);
                Assert.Equal("-460,-140 -460,-240 -600,-140 -600,-240", Corners());

                // The bottom wall, tapped then dragged 60 up.
                Mouse(430, 300, true);
                Mouse(430, 300, false);
                // The wall at y = -240 moves 60 up to -180, and the x values stay as they were.
                Drag(430, 300, 0, 60);
                Assert.Equal("-460,-140 -460,-180 -600,-140 -600,-180", Corners());
            }
        }

        [Fact]
        public void ACornerWithAThirdWallDraggedKeepsTheRightAngleOfItsLastAndFirstWalls()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                NewFreeDesign(server);
                Drag(300, 300, 200, 100);
                // A wall from the bottom right corner down to S: the corner's sorted walls run up, down, left.
                RoomPointDto corner = ShareMethods.currentProgramData.PointList.Single(p => p.x == -460 && p.y == -240);
                RoomPointDto top = ShareMethods.currentProgramData.PointList.Single(p => p.x == -460 && p.y == -140);
                ShareMethods.currentProgramData.PointList.Add(new RoomPointDto { gUID = "S", x = -460, y = -340 });
                RoomWallDto wall = RoomWallDto.CreateWallByStartAndEndPointGUID(corner.gUID, "S");
                // Thickness 5 is set by hand on the added wall.
                wall.thickness = 5;
                ShareMethods.currentProgramData.WallList.Add(wall);
                // The tap selects the corner before it is dragged 60 to the right.
                Mouse(500, 300, true);
                Mouse(500, 300, false);
                Drag(500, 300, 60, 0);
                // The top right corner, whose wall is square to the left wall, follows.
                Assert.Equal(-400, top.x, 3);
            }
        }

        [Fact]
        public void AProductTappedOnThePlanIsTurnedInRotationModeAndUndoTurnsItBack()
        {
            // Design runs the callback with its server. Inside it, the sofas are listed and the
            // view is switched to the plan.
            View3DTests.Design(server =>
            {
                // The sofa listed in 3D, dropped on the plan's room; a drop off the plan comes first and places nothing.
                View3DTests.ListSofas();
                GameObject.Find("PCCanvas/UIBaseManger/TopOpratePanel/planAndWorldBtn").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                ReplacementServer.RunUntil(() => !ShareMethods.is3D);
                // Each drop is a start, a move and an end. The id comes first in the argument and
                // screen x and y follow, joined by underscores. Only the drop at 970_510 places a
                // product, so Single passes.
                foreach (string point in new[] { "100_60", "970_510" })
                {
                    CUserInterface.userInterface.fnDragProduce2DStart("1001");
                    CUserInterface.userInterface.fnMoveingProduce2D("1001_" + point);
                    CUserInterface.userInterface.fnDragProduce2DEnd("1001_" + point);
                }
                RoomProductDto sofa = ShareMethods.currentProgramData.RoomProductDtoList.Single();
                View3DTests.RunFor(3);
                GameObject top = ShareMethods.GetProductGObj(sofa.gUID, null);

                // A tap on its left part, off the panels over the screen's centre, selects it.
                Mouse(820, 510, true);
                Mouse(820, 510, false);
                Assert.Equal(top, DrawRoomScript.drawRoomScript.currentChooseProduct);
                // The 90° turn is sent as the JSON method call, between the "0" and "1" calls of
                // fnIsRotateProductIn2D. Both the data and the object's z angle read 90.
                CUserInterface.userInterface.fnIsRotateProductIn2D("0");
                CUserInterface.userInterface.fnModifyProduce2D("{\"methodType\":\"rotation_2DProduct\",\"paramsAry\":{\"angle\":90}}");
                CUserInterface.userInterface.fnIsRotateProductIn2D("1");
                Assert.Equal(90, sofa.angle, 3);
                Assert.Equal(90f, top.transform.localEulerAngles.z, 3);

                // The undo button, lastBtn, puts the sofa's angle back to 0.
                UIBaseManger.GetWindow<TopOpratePanel>().lastBtn.onClick.Invoke();
                Engine.Step();
                Assert.Equal(0, sofa.angle, 3);
            });
        }

        [Fact]
        public void TheCombineButtonsTurnOnWithASecondProductOnThePlanAndOffWhenItIsUndone()
        {
            View3DTests.Design(server =>
            {
                View3DTests.ListSofas();
                TopOpratePanel top = UIBaseManger.GetWindow<TopOpratePanel>();
                top.planAndWorldBtn.onClick.Invoke();
                ReplacementServer.RunUntil(() => !ShareMethods.is3D);
                foreach (string point in new[] { "970_510", "900_560" })
                {
                    // Before each drop the plane combine button is off. It turns on only once the
                    // second product is on the plan.
                    Assert.False(top.planeCombineBtn.interactable);
                    CUserInterface.userInterface.fnDragProduce2DStart("1001");
                    CUserInterface.userInterface.fnMoveingProduce2D("1001_" + point);
                    CUserInterface.userInterface.fnDragProduce2DEnd("1001_" + point);
                    View3DTests.RunFor(2);
                }
                Assert.True(top.planeCombineBtn.interactable);
                Assert.True(top.worldCombineBtn.interactable);

                // Undoing the second drop leaves one live product and turns combining off, and
                // redo becomes possible.
                top.lastBtn.onClick.Invoke();
                Engine.Step();
                Assert.Single(ShareMethods.currentProgramData.RoomProductDtoList.Where(p => p.DeleteStatus == 0));
                Assert.False(top.planeCombineBtn.interactable);
                Assert.True(top.CanReDo);
            });
        }

        [Fact]
        public void ADoubleTapOnThreeStackedProductsListsThemAndTheOnePickedOpensItsPanel()
        {
            View3DTests.Design(server =>
            {
                View3DTests.ListSofas();
                UIBaseManger.GetWindow<TopOpratePanel>().planAndWorldBtn.onClick.Invoke();
                ReplacementServer.RunUntil(() => !ShareMethods.is3D);
                // Three products, two with id 1001 and one with 1002, are dropped on the same
                // screen point (800, 400), so they stack.
                foreach (string id in new[] { "1001", "1002", "1001" })
                {
                    CUserInterface.userInterface.fnDragProduce2DStart(id);
                    CUserInterface.userInterface.fnMoveingProduce2D(id + "_800_400");
                    CUserInterface.userInterface.fnDragProduce2DEnd(id + "_800_400");
                }
                // Products load over several frames, so the test waits until all three have game
                // objects.
                ReplacementServer.RunUntil(() => ShareMethods.currentProgramData.RoomProductDtoList.Count(p => ShareMethods.GetProductGObj(p.gUID) != null) == 3);
                View3DTests.DropsLoaded();
                // Two taps with no time step between them are taken as a double tap on the stack,
                // which opens the list panel.
                for (int i = 0; i < 2; i++)
                {
                    Mouse(800, 400, true);
                    Mouse(800, 400, false);
                }
                MultipleFurniturePanel list = UIBaseManger.GetWindow<MultipleFurniturePanel>();
                Assert.True(list.gameObject.activeSelf);
                // Only active rows count, so the test expects one row per stacked product, three
                // in all.
                Transform[] rows = list.parent.Cast<Transform>().Where(t => t.gameObject.activeSelf).ToArray();
                Assert.Equal(3, rows.Length);
                // Each row is named by its product's GUID, and its idTxt shows the product id.
                // Only one row shows 1002.
                RoomProductDto picked = ShareMethods.GetProductDataByGUID(rows.Single(r => r.Find("BottomBg/idTxt").GetComponent<UnityEngine.UI.Text>().text == "1002").name);
                // Pressing that row closes the list and opens the product's panel with the picked
                // product as the current 2D object.
                rows.Single(r => r.name == picked.gUID).GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
                Assert.False(list.gameObject.activeSelf);
                Assert.True(UIBaseManger.GetWindow<HouseClickMessagePanel>().gameObject.activeSelf);
                Assert.Equal(picked.gUID, DrawLineTo2D.current.currentDrawLine2DProductObj.name);
            });
        }
    }
}
