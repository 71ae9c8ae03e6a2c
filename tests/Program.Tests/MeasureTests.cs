using System.Linq;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Measure lines on the plan from the start: a tapped product's margin lines to the walls, and the walls' inner-face
    /// length labels.
    /// </summary>
    [Collection("Engine")]
    public class MeasureTests
    {
        [Fact]
        public void ATappedProductsMarginLinesRunToTheWallsATypedMarginMovesItAndInnerWallLabelsGiveTheirArea()
        {
            View3DTests.Design(server =>
            {
                // A sofa dropped on the plan and tapped: its left and right lines run to the walls.
                View3DTests.ListSofas();
                UIBaseManger.GetWindow<TopOpratePanel>().planAndWorldBtn.onClick.Invoke();
                ReplacementServer.RunUntil(() => !ShareMethods.is3D);
                CUserInterface.userInterface.fnDragProduce2DStart("1001");
                CUserInterface.userInterface.fnMoveingProduce2D("1001_900_400");
                CUserInterface.userInterface.fnDragProduce2DEnd("1001_900_400");
                RoomProductDto sofa = ShareMethods.currentProgramData.RoomProductDtoList.Single();
                ReplacementServer.RunUntil(() => ShareMethods.GetProductGObj(sofa.gUID, null) != null && ShareMethods.GetProductGObj(sofa.gUID, null).CompareTag("Furniture"));
                Camera camera = GlobalObject.camera2D.GetComponent<Camera>();
                Tap(camera.WorldToScreenPoint(ShareMethods.GetProductGObj(sofa.gUID, null).transform.position));
                Transform lines = GameObject.Find("PlanWorld/HouseAnchor/MargineLine").transform;
                int left = Length(lines, "left"), right = Length(lines, "right");
                Assert.True(left > 0 && right > 0);

                // Its left line's label tapped: a negative margin is refused, 800 moves the sofa right.
                Tap(camera.WorldToScreenPoint(lines.Find("left/Label").position));
                Assert.True(InputNumberPanel.Instance.gameObject.activeSelf);
                CUserInterface.userInterface.fnSetMargineLineDistance("-100");
                CUserInterface.userInterface.fnSetMargineLineDistance("800");
                View3DTests.RunFor(1);
                Assert.Equal(new[] { 800, left + right - 800 }, new[] { Length(lines, "left"), Length(lines, "right") });

                // The inner-face labels give each face's length and area (metres by the house height); the midline view hides them.
                CUserInterface.userInterface.fnCommonFromIOS("WallsWithin");
                View3DTests.RunFor(1);
                UILabel label = GameObject.Find("PlanWorld/HouseAnchor/wallWithin").GetComponentsInChildren<UILabel>().First(l => l.text != "");
                string[] parts = label.text.TrimEnd('²', 'm').Split(new[] { "mm," }, System.StringSplitOptions.None);
                Assert.InRange(float.Parse(parts[1]), 0.01f, float.Parse(parts[0]) / 1000f * ShareMethods.returnRoomHeight(null) + 0.01f);
                CUserInterface.userInterface.fnCommonFromIOS("WallsMidline");
                Assert.Empty(GameObject.Find("PlanWorld/HouseAnchor/wallWithin").GetComponentsInChildren<UILabel>());
            });
        }

        [Fact]
        public void AChosenProductsGapBoxesFollowItWhileItIsDraggedOverThemAndGoAtTheRelease()
        {
            View3DTests.Design(server =>
            {
                // A sofa dropped in the loaded room's 3D view and chosen by a click.
                View3DTests.ListSofas();
                CUserInterface.userInterface.fnDragProduce3DStart("1001");
                CUserInterface.userInterface.fnMoveingProduce3D("850_320");
                CUserInterface.userInterface.fnDragProduce3DEnd("1001_850_320");
                RoomProductDto dto = ShareMethods.currentProgramData.RoomProductDtoList.Single();
                ReplacementServer.RunUntil(() => ShareMethods.GetProduct3DGObj(dto.gUID) != null);
                Transform sofa = ShareMethods.GetProduct3DGObj(dto.gUID).transform;
                Tap(new Vector3(850, 320));

                // Dragged right from under its gap boxes, it moves, and its left box grows by as much.
                Transform boxes = GameObject.Find("PCCanvas/MarginInputParent").transform;
                PlanEditTests.Mouse(850, 320, true);
                PlanEditTests.Mouse(860, 320, true);
                PlanEditTests.Mouse(870, 320, true);
                float x = sofa.position.x;
                int left = Gap(boxes, "left");
                PlanEditTests.Mouse(900, 320, true);
                Assert.True(sofa.position.x > x + 0.05f);
                Assert.InRange(Gap(boxes, "left") - left, (sofa.position.x - x) * 1000f - 2f, (sofa.position.x - x) * 1000f + 2f);
                PlanEditTests.Mouse(900, 320, false);
                View3DTests.RunFor(1);
                Assert.False(boxes.Find("left").gameObject.activeSelf);
            });
        }

        // The millimetres a 3D gap box gives.
        static int Gap(Transform boxes, string side)
        {
            return int.Parse(boxes.Find(side + "/Text").GetComponent<UnityEngine.UI.Text>().text);
        }

        // A tap at that screen point (apart from the last tap in time).
        static void Tap(Vector3 point)
        {
            Engine.Step(0.3f);
            PlanEditTests.Mouse(point.x, point.y, true);
            PlanEditTests.Mouse(point.x, point.y, false);
            View3DTests.RunFor(1);
        }

        // The millimetres a margin line's label gives ("500 mm").
        static int Length(Transform lines, string side)
        {
            return int.Parse(lines.Find(side + "/Label").GetComponent<UILabel>().text.Split(' ')[0]);
        }
    }
}
