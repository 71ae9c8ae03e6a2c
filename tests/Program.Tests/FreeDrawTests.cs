using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    [Collection("Engine")]
    public class FreeDrawTests
    {
        // The 2D editor's objects that redrawing the plan reaches, and an empty plan.
        private static HouseLayoutSolutionDto NewPlan()
        {
            new GameObject("ShareMethods").AddComponent<ShareMethods>();
            new GameObject("DrawHouseImage").AddComponent<DrawHouseImage>();
            new GameObject("CSencesController").AddComponent<CSencesController>();
            new GameObject("UnityToPC").AddComponent<UnityToPC>();
            DrawRoomScript draw = new GameObject("DrawRoomScript").AddComponent<DrawRoomScript>();
            draw.floorPrefab.AddComponent<MeshFilter>();
            draw.floorPrefab.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Custom/RotateUVs"));
            new GameObject("NameLabel").AddComponent<UILabel>().transform.parent = draw.floorPrefab.transform;
            new GameObject("GlobalObject").AddComponent<GlobalObject>();
            Engine.Step();
            // The floors the 2D view lists are the ones DrawRoomScript adds to: one object in the scene.
            GlobalObject.flools = draw.floors;
            GlobalObject.floor68455 = GlobalObject.floor124396 = GlobalObject.floor127113 = new Material(Shader.Find("Custom/RotateUVs"));
            ShareMethods.currentProgramData = new HouseLayoutSolutionDto();
            return ShareMethods.currentProgramData;
        }

        private static void Point(HouseLayoutSolutionDto plan, string guid, double x, double y)
        {
            plan.PointList.Add(new RoomPointDto { gUID = guid, x = x, y = y });
        }

        private static RoomWallDto Wall(HouseLayoutSolutionDto plan, string from, string to, double thickness = 10)
        {
            RoomWallDto wall = RoomWallDto.CreateWallByStartAndEndPointGUID(from, to);
            wall.gUID = from + to;
            wall.thickness = thickness;
            plan.WallList.Add(wall);
            return wall;
        }

        [Fact]
        public void AWallDrawnAcrossAnLShapedRoomSplitsItAndOnePartKeepsItsName()
        {
            HouseLayoutSolutionDto plan = NewPlan();
            double[] xy = { 0, 0, 600, 0, 600, 300, 300, 300, 300, 600, 0, 600 };
            for (int i = 0; i < xy.Length; i += 2)
            {
                Point(plan, "P" + i / 2, xy[i], xy[i + 1]);
            }
            // The L-shaped kitchen; its left wall already runs through P6.
            plan.RoomList.Add(new RoomDto { gUID = "Kitchen", name = "Kitchen", PointGUIDList = new List<string> { "P0", "P1", "P2", "P3", "P4", "P5" } });
            Point(plan, "P6", 0, 300);
            string[] ring = { "P0", "P1", "P2", "P3", "P4", "P5", "P6" };
            for (int i = 0; i < ring.Length; i++)
            {
                Wall(plan, ring[i], ring[(i + 1) % ring.Length]);
            }
            // The new wall P3-P6, and a wall ending in the room's middle.
            Wall(plan, "P3", "P6");
            Point(plan, "P7", 450, 150);
            Wall(plan, "P2", "P7");

            List<RoomDto> rooms = new List<RoomDto>();
            DrawHouseImage.current.CycleAllLine(plan.WallList, false, ref rooms);

            Assert.Equal(new[] { "P0,P1,P2,P3,P6", "P3,P4,P5,P6" }, rooms.Select(r => string.Join(",", r.PointGUIDList.OrderBy(g => g))).OrderBy(s => s));
            Assert.Single(rooms, r => r.name == "Kitchen");
            // The old room is gone from the plan; the two parts are its live rooms.
            Assert.Equal(rooms.Select(r => r.gUID).OrderBy(g => g), plan.RoomList.Where(r => r.DeleteStatus == 0).Select(r => r.gUID).OrderBy(g => g));
        }

        [Fact]
        public void DraggingAPointOntoAnotherMergesThemAndDropsTheWallBetween()
        {
            DrawHouseV2SenseController controller = new GameObject("DrawHouseV2SenseController").AddComponent<DrawHouseV2SenseController>();
            Engine.Step();
            // A at the origin; walls A-B, A-D and C-D.
            controller.SetAthenaHouseLayoutSolutionByJson(
                "{\"Points\":[{\"GUID\":\"A\",\"X\":0,\"Z\":0},{\"GUID\":\"B\",\"X\":100,\"Z\":0},{\"GUID\":\"C\",\"X\":100,\"Z\":100},{\"GUID\":\"D\",\"X\":0,\"Z\":100}]," +
                "\"Walls\":[{\"GUID\":\"AB\",\"StartingPoint\":\"A\",\"EndingPoint\":\"B\"},{\"GUID\":\"AD\",\"StartingPoint\":\"A\",\"EndingPoint\":\"D\"},{\"GUID\":\"CD\",\"StartingPoint\":\"C\",\"EndingPoint\":\"D\"}]}");

            Athena2DPointEdit edit = new Athena2DPointEdit();
            edit.SetCurAthenaPoint("D");
            edit.MarkDragV3(5, 3);
            edit.renderPoint(true);

            AthenaHouseLayoutSolution plan = controller.athenaHouseLayoutSolution;
            Assert.Equal(new[] { "B", "C", "D" }, plan.Points.Select(p => p.GUID).OrderBy(g => g));
            Assert.Equal(new Vector2(5, 3), AthenaPoint.getAthenaPointByGUID("D").toVector2());
            // A's wall to B now starts at D; A-D shrank to nothing and is gone.
            Assert.Equal(new[] { "AB:D-B", "CD:C-D" }, plan.Walls.Select(w => w.GUID + ":" + w.StartingPoint + "-" + w.EndingPoint).OrderBy(s => s));
        }

        [Fact]
        public void ARoomDrawnInTheNotchOfAnOldLShapedRoomDoesNotTakeItsName()
        {
            HouseLayoutSolutionDto plan = NewPlan();
            double[] xy = { 0, 0, 600, 0, 600, 300, 300, 300, 300, 600, 0, 600, 600, 600 };
            for (int i = 0; i < xy.Length; i += 2)
            {
                Point(plan, "P" + i / 2, xy[i], xy[i + 1]);
            }
            plan.RoomList.Add(new RoomDto { gUID = "Kitchen", name = "Kitchen", PointGUIDList = new List<string> { "P0", "P1", "P2", "P3", "P4", "P5" } });
            // The kitchen's outer walls are gone; the square P2-P6-P4-P3 shares three of its points and two walls.
            Wall(plan, "P2", "P3");
            Wall(plan, "P3", "P4");
            Wall(plan, "P2", "P6");
            Wall(plan, "P6", "P4");

            List<RoomDto> rooms = new List<RoomDto>();
            DrawHouseImage.current.CycleAllLine(plan.WallList, false, ref rooms);

            RoomDto room = Assert.Single(rooms);
            Assert.Equal(new[] { "P2", "P3", "P4", "P6" }, room.PointGUIDList.OrderBy(g => g));
            Assert.NotEqual("Kitchen", room.name);
        }

        [Fact]
        public void TheWalkRoundAClosedLoopOfWallsEndsBackAtItsFirstPoint()
        {
            HouseLayoutSolutionDto plan = NewPlan();
            Point(plan, "A", 0, 0);
            Point(plan, "B", 400, 0);
            Point(plan, "C", 400, 300);
            Wall(plan, "A", "B");
            Wall(plan, "B", "C");
            Wall(plan, "C", "A");

            // From A's next point B round by C to A, where the walk ends with false; on a small stack, so that
            // a walk that never ends overflows it at once.
            bool? result = null;
            System.Threading.Thread walk = new System.Threading.Thread(() =>
            {
                try { result = ShareMethods.WhetherTheEnclosedArea(plan.PointList[0], plan.PointList[1]); }
                catch (System.StackOverflowException) { }
            }, 256 * 1024);
            walk.Start();
            walk.Join();
            Assert.False(result);
        }

        [Fact]
        public void AWallsOutlineIsMitredWhereItMeetsTheNextWall()
        {
            HouseLayoutSolutionDto plan = NewPlan();
            Point(plan, "A", 0, 0);
            Point(plan, "B", 400, 0);
            Point(plan, "C", 400, 300);
            // Thickness is the reach to each side of the wall's line.
            RoomWallDto ab = Wall(plan, "A", "B", 20);
            Wall(plan, "B", "C", 20);

            List<Vector2> begin, end;
            RoomPointDto from, to;
            List<Vector2> outline = ShareMethods.GetWallVertexs(ab, out begin, out end, out from, out to);

            // Square at the free end A; at B the outer side runs on to 420 and the inner side stops at 380.
            Assert.Equal(new[] { new Vector2(0, 20), new Vector2(0, -20), new Vector2(420, -20), new Vector2(380, 20) }, outline);
        }
    }
}
