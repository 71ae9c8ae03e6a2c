using System.IO;
using System.Linq;
using GaiaDrawingEnginee;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Precise drawing from the start: a room drawn from the entrance door on the drawing engine, its marks, undo, redo
    /// and delete, and the layout saved with the engine's XML.
    /// </summary>
    [Collection("Engine")]
    public class PreciseDrawingTests
    {
        // A new design from the start, then precise drawing by the host's route: the hidden button's message, the
        // dialog closed as that button closes it, and precise drawing started, which ends the PC's rectangle mode.
        internal static void NewPreciseDesign(ReplacementServer server)
        {
            // No customer picked by an earlier design, so saving asks for the solution's name.
            ZFTools.SetCurSelectClientDataJsonStr(null);
            Start.Program.CreateDatabase(server.StreamingAssets);
            Start.Scenes.Boot();
            ReplacementServer.RunUntil(() => UIManger.Instance != null);
            View3DTests.SignInAnswered();
            PCController.pcController.BeginNewDesign();
            ReplacementServer.RunUntil(() => GameObject.Find("PCCanvas/DrawWayPanel(Clone)") != null);
            PCController.pcController.BeginDesignByDesignHouseLayoutInfoData("{\"ProvideVersion\":2,\"mobileSelectDrawType\":-1}");
            ReplacementServer.RunUntil(() => AccurateDrawRoom.current.entranceDoor != null && DrawRoomScript.drawRoomScript.isDrawRectRoom);
            GameObject.Find("PCCanvas/DrawWayPanel(Clone)").GetComponent<DrawWayPanel>().Close();
            CUserInterface.userInterface.fnCreateAccurateDrawRoom("0");
        }

        private static Vector3 Screen(float x, float y)
        {
            return GlobalObject.camera2D.WorldToScreenPoint(GlobalObject.houseAnchor.transform.TransformPoint(new Vector3(x, y, 0f)));
        }

        // A mouse click at a world point of the 2D view, then frames enough that the next is no double tap.
        private static void Tap(Vector3 world)
        {
            Input.SetMousePosition(GlobalObject.camera2D.WorldToScreenPoint(world));
            Input.SetMouseButton(0, true);
            for (int i = 0; i < 3; i++)
            {
                Engine.Step();
            }
            Input.SetMouseButton(0, false);
            for (int i = 0; i < 20; i++)
            {
                Engine.Step();
            }
        }

        private static void TapPlan(float x, float y)
        {
            Tap(GlobalObject.houseAnchor.transform.TransformPoint(new Vector3(x, y, 0f)));
        }

        // A room begun on the entrance door's left end, three corners tapped, closed by the suggested corner's button.
        private static GaiaRoom DrawRoom()
        {
            Tap(AccurateDrawRoom.current.entranceDoor.transform.Find("leftpoint/BeginPoint").position);
            GaiaRoom room = AccurateDrawCreateGObj.current.drawingEnginee.Result.CurrentRoom;
            TapPlan(-400, -300);
            TapPlan(-400, 200);
            TapPlan(400, 200);
            Tap(AccurateDrawCreateGObj.current.biHeBtn.transform.position);
            return room;
        }

        [Fact]
        public void ARoomDrawnFromTheEntranceDoorTakesMarksUndoRedoAndDeleteAndIsSavedAsTheEngineeXml()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                NewPreciseDesign(server);
                GaiaRoom room = DrawRoom();
                Assert.True(room.IsClosed);
                // The door's wall runs from its right end to its left, 85 long; the room closes on the suggested corner.
                Assert.Equal(new[] { new Vector3(42f, 0f, -300f), new Vector3(-42f, 0f, -300f), new Vector3(-400f, 0f, -300f), new Vector3(-400f, 0f, 200f), new Vector3(400f, 0f, 200f), new Vector3(400f, 0f, -300f) },
                    room.GetPoints().Select(p => p.ToVector3()));
                // The door's inner line, after its closing flag point, lies the door's thickness (200, 20 in plan units) off its wall.
                Assert.Equal(new[] { new Vector3(42f, 0f, -320f), new Vector3(-42f, 0f, -320f) }, room.ClosingPoints.Skip(1));

                // A door, a window, a hole, a pillar, a wall mark, a comment and an arc wall dragged in.
                foreach (int[] mark in new[] { new[] { 4, -200, 200 }, new[] { 5, -400, 0 }, new[] { 6, 400, 0 }, new[] { 1, -200, 0 }, new[] { 2, -250, -300 }, new[] { 3, 200, 0 }, new[] { 10, 200, 200 } })
                {
                    Vector3 screen = Screen(mark[1], mark[2]);
                    CUserInterface.userInterface.fnMarkDragBegin("{\"Length\":900,\"Width\":200,\"Height\":2100,\"MarkType\":" + mark[0] + "}");
                    CUserInterface.userInterface.fnMarkDragUpDate(screen.x + "_" + screen.y);
                    Engine.Step();
                    CUserInterface.userInterface.fnMarkDragEnd(screen.x + "_" + screen.y);
                    Engine.Step();
                }
                DataContext data = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext;
                Assert.Equal("Door,Door,Window,Pass", string.Join(",", data.GetDoubleFaceAttachments().Select(a => a.Type)));
                Assert.Single(data.GetRoomFloorMarks());
                Assert.Single(data.GetWallMarks());
                Assert.Single(data.GetComments());
                Assert.Single(data.GetWalls().Where(w => w.isArcWall));
                // The CAD outline places the window where its 2D object stands, on the left wall.
                CUserInterface.userInterface.fnExportCadGetHouseData();
                Assert.Equal(-400f, data.GetDoubleFaceAttachments().Single(a => a.Type == GaiaDrawingEnginee.Attachment.AttachmentType.Window).CADPosition.x, 3);

                TopOpratePanel top = UIBaseManger.GetWindow<TopOpratePanel>();
                top.lastBtn.onClick.Invoke();
                ReplacementServer.RunUntil(() => !AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetWalls().Any(w => w.isArcWall));
                Assert.Empty(AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetWalls().Where(w => w.isArcWall));
                top.nextBtn.onClick.Invoke();
                ReplacementServer.RunUntil(() => AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetWalls().Any(w => w.isArcWall));
                Assert.Single(AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetWalls().Where(w => w.isArcWall));
                // The pillar tapped, then deleted.
                TapPlan(-200, 0);
                CUserInterface.userInterface.fnDeleteFloorOrWallMark();
                Assert.Empty(AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetRoomFloorMarks());

                // Saved with the name the save panel offers, the layout holds the engine's XML.
                top.planeSaveBtn.onClick.Invoke();
                SaveWithEditPanel save = UIBaseManger.GetWindow<SaveWithEditPanel>();
                ReplacementServer.RunUntil(() => save.gameObject.activeInHierarchy && save.JsonValue != null);
                int stored = server.Listener.Store.Table("solutions").Count;
                save.SaveBtn.onClick.Invoke();
                // The server adds the row first and stamps its update last, after the files and the fields.
                ReplacementServer.RunUntil(() => server.Listener.Store.Table("solutions").Count > stored && server.Listener.Store.Table("solutions").Last()["UpdatedOn"] != null);
                JToken saved = server.Listener.Store.Table("solutions").Last();
                string xml = (string)JObject.Parse(File.ReadAllText(Path.Combine(server.DataFolder, "files", "solutions", (string)saved["ID"], (string)saved["GUID"] + ".txt")))["GaiaHouseSolutionDataString"];
                Assert.Contains("<DrawingEnginee>", xml);
                Assert.Contains(room.GUID, xml);
            }
        }
    
        [Fact]
        public void TheEntranceDoorDraggedOnAWallInLineOnlyWithThePreviousWallFollowsTheDragAlongIt()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                NewPreciseDesign(server);
                // The room turns at the door's left end, so the door's wall runs on in line only into the wall before it.
                Tap(AccurateDrawRoom.current.entranceDoor.transform.Find("leftpoint/BeginPoint").position);
                TapPlan(-42, 200);
                TapPlan(400, 200);
                Tap(AccurateDrawCreateGObj.current.biHeBtn.transform.position);
                TapPlan(0, -300);
                Vector3 from = Screen(0, -300), to = Screen(100, -300);
                Input.SetMouseButton(0, true);
                for (int i = 0; i <= 8; i++)
                {
                    Input.SetMousePosition(Vector3.Lerp(from, to, i / 8f));
                    Engine.Step();
                    Engine.Step();
                }
                Input.SetMouseButton(0, false);
                Engine.Step();
                GaiaWall wall = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetDoubleFaceAttachments().Single().faceWall;
                Assert.Equal(new Vector3(100f, 0f, -300f), (wall.StartingPoint.ToVector3() + wall.EndingPoint.ToVector3()) / 2);
            }
        }

        [Fact]
        public void AFrenchWindowOnItsFaceWallAloneGetsItsMarkingLines()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                NewPreciseDesign(server);
                DrawRoom();
                Vector3 screen = Screen(-400, 0);
                CUserInterface.userInterface.fnMarkDragBegin("{\"Length\":900,\"Width\":200,\"Height\":2100,\"MarkType\":8}");
                CUserInterface.userInterface.fnMarkDragUpDate(screen.x + "_" + screen.y);
                Engine.Step();
                CUserInterface.userInterface.fnMarkDragEnd(screen.x + "_" + screen.y);
                Engine.Step();
                TapPlan(-400, 0);
                // The lines are laid from the ends of the window's own wall piece, 90 long.
                AccurateDrawCreateGObj.current.display2DDoorLine();
                Assert.Equal(new Vector3(-400f, -45f, 0f), AccurateDrawCreateGObj.current.DoorMarkingLine1.transform.localPosition);
            }
        }

        [Fact]
        public void TheEntranceDoorTurnsAndAClosedRoomEntersDecorationAsRoomAndWallRecords()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                NewPreciseDesign(server);
                CUserInterface.userInterface.fnChangeEntranceDoorAngle("90.5");
                Assert.Equal(90f, AccurateDrawRoom.current.entranceDoor.transform.localEulerAngles.z, 3);
                CUserInterface.userInterface.fnChangeEntranceDoorAngle("0");
                DrawRoom();

                CUserInterface.userInterface.fnEnterDeco("7");
                ReplacementServer.RunUntil(() => ShareMethods.currentProgramData.id == 7);
                Assert.Equal((int)ProgramShowType.ShowRoom, ShareMethods.currentProgramData.DisplayType);
                Assert.Single(ShareMethods.currentProgramData.RoomList);
                Assert.Equal(6, ShareMethods.currentProgramData.WallList.Count);
            }
        }
    }
}
