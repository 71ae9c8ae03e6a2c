using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Precise drawing from the start: the entrance door, rooms drawn from it on the drawing engine.
    /// </summary>
    [Collection("Engine")]
    public class PreciseDrawingTests
    {
        // A new design from the start, then precise drawing by the host's route.
        private static void NewPreciseDesign(ReplacementServer server)
        {
            Start.Program.CreateDatabase(server.StreamingAssets);
            Start.Scenes.Boot();
            ReplacementServer.RunUntil(() => UIManger.Instance != null);
            PCController.pcController.BeginNewDesign();
            ReplacementServer.RunUntil(() => GameObject.Find("PCCanvas/DrawWayPanel(Clone)") != null);
            PCController.pcController.BeginDesignByDesignHouseLayoutInfoData("{\"ProvideVersion\":2,\"mobileSelectDrawType\":-1}");
            ReplacementServer.RunUntil(() => AccurateDrawRoom.current.entranceDoor != null && DrawRoomScript.drawRoomScript.isDrawRectRoom);
            // The hidden button's route closes the dialog; the host's start of precise drawing ends the rectangle
            // mode the PC starts in.
            GameObject.Find("PCCanvas/DrawWayPanel(Clone)").GetComponent<DrawWayPanel>().Close();
            CUserInterface.userInterface.fnCreateAccurateDrawRoom("0");
        }

        private static void Tap(Vector3 world)
        {
            Vector3 screen = GlobalObject.camera2D.WorldToScreenPoint(world);
            Input.SetMousePosition(screen);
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

        // A tap at a point of the plan (HouseAnchor's frame).
        private static void TapPlan(float x, float y)
        {
            Tap(GlobalObject.houseAnchor.transform.TransformPoint(new Vector3(x, y, 0f)));
        }

        [Fact]
        public void ARoomDrawnFromTheEntranceDoorIsClosedAndSavedAsTheEngineeXml()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                NewPreciseDesign(server);
                Tap(AccurateDrawRoom.current.entranceDoor.transform.Find("leftpoint/BeginPoint").transform.position);
                GaiaDrawingEnginee.GaiaRoom room = AccurateDrawCreateGObj.current.drawingEnginee.Result.CurrentRoom;
                Assert.NotNull(room);
                // The door's wall runs from its right end to its left, 85 long.
                Assert.Equal(new[] { new Vector3(42f, 0f, -300f), new Vector3(-42f, 0f, -300f) }, room.GetPoints().Select(p => p.ToVector3()));

                TapPlan(-400, -300);
                TapPlan(-400, 200);
                TapPlan(400, 200);
                // The suggested closing corner's button closes the room.
                Tap(AccurateDrawCreateGObj.current.biHeBtn.transform.position);
                Assert.True(room.IsClosed);
                Assert.Equal(6, room.GetWalls().Count);

                foreach (Transform t in AccurateDrawCreateGObj.current.accurateDraw2DParent.transform) if (t.CompareTag("Wall")) System.Console.WriteLine(" wall " + t.name + " " + t.localPosition + " " + t.localEulerAngles + " " + t.GetComponent<BoxCollider>().bounds + " " + t.GetComponent<BoxCollider>().enabled + " " + t.gameObject.activeInHierarchy);
                // A door, a window, a hole, a pillar, a wall mark, a comment and an arc wall dragged in.
                foreach (int[] mark in new[] { new[] { 4, -200, 200 }, new[] { 5, -400, 0 }, new[] { 6, 400, 0 }, new[] { 1, -200, 0 }, new[] { 2, -250, -300 }, new[] { 3, 200, 0 }, new[] { 10, 200, 200 } })
                {
                    Vector3 screen = GlobalObject.camera2D.WorldToScreenPoint(GlobalObject.houseAnchor.transform.TransformPoint(new Vector3(mark[1], mark[2], 0f)));
                    string at = screen.x + "_" + screen.y;
                    CUserInterface.userInterface.fnMarkDragBegin("{\"Length\":900,\"Width\":200,\"Height\":2100,\"Length2\":600,\"Width2\":600,\"Margin\":0,\"MarkType\":" + mark[0] + "}");
                    CUserInterface.userInterface.fnMarkDragUpDate(at);
                    Engine.Step();
                    foreach (var h in Physics.RaycastAll(ShareMethods.EvnorenScreenPointToRay(new Vector3(screen.x, screen.y, 0), GlobalObject.camera2D), 100)) System.Console.WriteLine("  ray " + h.collider.name + " " + h.collider.tag);
                    System.Console.WriteLine("hit " + (DragProductToU3D.dragProductToU3D.curHitObj == null ? "null" : DragProductToU3D.dragProductToU3D.curHitObj.name + " " + DragProductToU3D.dragProductToU3D.curHitObj.tag));
                    CUserInterface.userInterface.fnMarkDragEnd(at);
                    Engine.Step();
                    var dc = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext;
                    System.Console.WriteLine("type " + mark[0] + " att " + dc.GetDoubleFaceAttachments().Count + " " + string.Join(",", dc.GetDoubleFaceAttachments().Select(x => x.Type)) + " fm " + dc.GetRoomFloorMarks().Count + " wm " + dc.GetWallMarks().Count + " c " + dc.GetComments().Count + " arc " + dc.GetWalls().Count(w => w.isArcWall));
                }
                UIBaseManger.GetWindow<TopOpratePanel>().planeSaveBtn.onClick.Invoke();
                SaveWithEditPanel save = UIBaseManger.GetWindow<SaveWithEditPanel>();
                ReplacementServer.RunUntil(() => save.gameObject.activeInHierarchy);
                string xml = JsonConvert.DeserializeObject<HouseLayoutSolutionDto>(save.JsonValue).GaiaHouseSolutionDataString;
                Assert.Contains(room.GUID, xml);
            }
        }
    }
}
