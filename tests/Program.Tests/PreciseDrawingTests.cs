using System.Linq;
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
        public void ARoomDrawnFromTheEntranceDoor()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                NewPreciseDesign(server);
                GameObject begin = AccurateDrawRoom.current.entranceDoor.transform.Find("leftpoint/BeginPoint").gameObject;
                System.Console.WriteLine("rect " + DrawRoomScript.drawRoomScript.isDrawRectRoom + " pause " + ShareMethods.shareMethods.isPauseUnity + " fast " + FastLoadShowRoom.current.isFastLoad + " force " + AccurateDrawShareMathods.current.isForceSetwalllength + " 3d " + ShareMethods.is3D + " facs " + DrawRoomScript.drawRoomScript.isBeginFacsimileScanning);
                Tap(begin.transform.position);
                System.Console.WriteLine("hit " + (UICamera.lastHit.collider == null ? "none" : UICamera.lastHit.collider.name) + " ugui " + PanelManger.IsClickOnUGUI + " drawing " + DrawRoomScript.drawRoomScript.isDrawRoom);
                var room = AccurateDrawCreateGObj.current.drawingEnginee.Result.CurrentRoom;
                System.Console.WriteLine("room " + string.Join(" ", room.GetPoints().Select(p => p.ToVector3().ToString())));
                TapPlan(-400, -300);
                TapPlan(-400, 200);
                TapPlan(400, 200);
                System.Console.WriteLine("room " + string.Join(" ", room.GetPoints().Select(p => p.ToVector3().ToString())) + " closed " + room.IsClosed);
                foreach (Transform t in AccurateDrawCreateGObj.current.accurateDraw2DParent.transform) if (t.name.StartsWith("bi")) System.Console.WriteLine(" child " + t.name + " " + t.gameObject.activeSelf + " " + t.localPosition);
                Tap(AccurateDrawCreateGObj.current.biHeBtn.transform.position);
                System.Console.WriteLine("room " + string.Join(" ", room.GetPoints().Select(p => p.ToVector3().ToString())) + " closed " + room.IsClosed);
                Assert.True(room.IsClosed);
            }
        }
    }
}
