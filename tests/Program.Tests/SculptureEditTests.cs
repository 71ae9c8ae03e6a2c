using System.Linq;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// A sculpture wall's and a furred ceiling's edit view from the start: a part takes a dropped diatom material, kept on save, rolled back on close.
    /// </summary>
    [Collection("Engine")]
    public class SculptureEditTests
    {
        [Fact]
        public void AMaterialDroppedOnASculpturesPartIsKeptOnSaveAndRolledBackOnClose()
        {
            View3DTests.Design(server =>
            {
                // The sculpture wall stands on the room's far wall; chosen and edited, it is shown alone, away from the room.
                MaterialTests.ShowLines("1026", ProduceSortList.defaultZaoXinQiang, "Level2/4", "造型墙");
                MaterialTests.Drop("1026", "1100_600");
                RoomProductDto wall = ShareMethods.currentProgramData.RoomProductDtoList.Single(p => p.productID == "1026");
                ReplacementServer.RunUntil(() => ShareMethods.GetProduct3DGObj(wall.gUID) != null);
                Transform model = ShareMethods.GetProduct3DGObj(wall.gUID).transform;
                Engine.Step(0.3f);
                MaterialTests.Click(new Vector3(1100, 600, 0f));
                CUserInterface.userInterface.fnEditSculpture();
                Assert.Equal(10000f, model.localPosition.x);

                // A material dropped on its part is laid there, one dropped beside it is not; saving shows the room again.
                MaterialTests.Find("Level2/3").onClick.Invoke();
                ReplacementServer.RunUntil(() => CSencesController.Instance.fnGetProducts("1025").proSort == ProduceSortList.defaultGuiZaoNiCaiZhi);
                MaterialTests.Drop("1025", "960_540");
                MaterialTests.Drop("1025", "100_100");
                RoomProductSubTexture laid = ShareMethods.currentProgramData.roomProSubTexs.Single();
                Assert.Equal("Mesh", laid.subName);
                CUserInterface.userInterface.fnSaveEdit();
                View3DTests.RunFor(1);
                Assert.NotEqual(10000f, model.localPosition.x);

                // Edited again, another material on the part is taken back by closing.
                CUserInterface.userInterface.fnEditSculpture();
                View3DTests.RunFor(1);
                MaterialTests.Drop("1023", "960_540");
                Assert.Equal("1023", laid.productID);
                CUserInterface.userInterface.fnCloseEdit();
                Assert.Equal("1025", ShareMethods.currentProgramData.roomProSubTexs.Single().productID);

                // Edited and saved, then edited and closed, the part keeps its one entry.
                View3DTests.RunFor(1);
                CUserInterface.userInterface.fnEditSculpture();
                CUserInterface.userInterface.fnSaveEdit();
                View3DTests.RunFor(1);
                CUserInterface.userInterface.fnEditSculpture();
                CUserInterface.userInterface.fnCloseEdit();
                Assert.Single(ShareMethods.currentProgramData.roomProSubTexs);
            });
        }

        [Fact]
        public void APatternDroppedOnASculpturesPartIsChosenByItsEntryAndKeptOnSave()
        {
            View3DTests.Design(server =>
            {
                // A pattern (its image a "ping" texture, its model sizeless), its models fetched by a drop beside the part, laid on
                // the edited wall's part is an entry of its own.
                RoomProductDto wall = EditedSculpture();
                MaterialTests.Find("Level2/3").onClick.Invoke();
                ReplacementServer.RunUntil(() => CSencesController.Instance.fnGetProducts("1024").proSort == ProduceSortList.defaultGuiZaoNiSuCai);
                MaterialTests.Drop("1024", "100_100");
                ReplacementServer.RunUntil(() => CSencesController.Instance.fnGetProducts("1024").ModelList.Count > 0);
                MaterialTests.Drop("1024", "960_540");
                RoomProductSubTexture pattern = ShareMethods.currentProgramData.roomProSubTexs.Single(t => t.productID == "1024");
                Assert.Equal(wall.gUID, pattern.roomProductGUID);

                // Chosen by its entry, the pattern's panel opens; the texture edit closes, and saving keeps it.
                CUserInterface.userInterface.fnEditChoiceProductToU3D(pattern.gUID);
                Assert.Equal("1024", GameObject.Find("PCCanvas/UIBaseManger/HouseClickGuiZaoNi3Dpanel/text").GetComponent<UnityEngine.UI.Text>().text);
                CUserInterface.userInterface.fnTexureEditClose();
                CUserInterface.userInterface.fnSaveEdit();
                Assert.Equal(0, pattern.DeleteStatus);
                Assert.Contains(pattern, ShareMethods.currentProgramData.roomProSubTexs);
            });
        }

        [Fact]
        public void AMaterialDroppedOnAFurredCeilingsPartIsKeptOnSaveAndRolledBackOnClose()
        {
            View3DTests.Design(server =>
            {
                // The furred ceiling dropped on the ceiling, seen level, spans the room below it; chosen and edited, it is
                // shown alone, above the view's target.
                MaterialTests.ShowLines("1027", ProduceSortList.defaultDiaoDing, "Level2/5", "吊顶");
                GlobalObject.camera3D.GetComponent<TBOrbit>().IdealPitch = 0f;
                View3DTests.RunFor(2);
                MaterialTests.Drop("1027", "800_800");
                RoomProductDto ceiling = ShareMethods.currentProgramData.RoomProductDtoList.Single(p => p.productID == "1027");
                ReplacementServer.RunUntil(() => ShareMethods.GetProduct3DGObj(ceiling.gUID) != null);
                Transform model = ShareMethods.GetProduct3DGObj(ceiling.gUID).transform;
                Assert.Equal(280, ceiling.marginFloor);
                Engine.Step(0.3f);
                MaterialTests.Click(new Vector3(800, 800, 0f));
                CUserInterface.userInterface.fnEditFurredCeiling();
                Assert.Equal(10002f, model.localPosition.y);

                // A material dropped beside its part is not laid, one dropped on it is; saving hangs it again and opens its panel.
                MaterialTests.Find("Level2/3").onClick.Invoke();
                ReplacementServer.RunUntil(() => CSencesController.Instance.fnGetProducts("1025").proSort == ProduceSortList.defaultGuiZaoNiCaiZhi);
                MaterialTests.Drop("1025", "100_100");
                Assert.Empty(ShareMethods.currentProgramData.roomProSubTexs);
                MaterialTests.Drop("1025", "960_900");
                Assert.Equal(ceiling.gUID, ShareMethods.currentProgramData.roomProSubTexs.Single().roomProductGUID);
                CUserInterface.userInterface.fnSaveEdit();
                View3DTests.RunFor(1);
                Assert.Equal(2.8f, model.localPosition.y, 3);
                Assert.True(GameObject.Find("PCCanvas/UIBaseManger/HouseChick3DFurrMessagePanel").activeSelf);

                // Edited again, another material on the part is taken back by closing.
                CUserInterface.userInterface.fnEditFurredCeiling();
                MaterialTests.Drop("1023", "960_900");
                CUserInterface.userInterface.fnCloseEdit();
                Assert.Equal("1025", ShareMethods.currentProgramData.roomProSubTexs.Single().productID);
            });
        }

        // The sculpture wall dropped on the room's far wall, chosen and opened in its edit view.
        static RoomProductDto EditedSculpture()
        {
            MaterialTests.ShowLines("1026", ProduceSortList.defaultZaoXinQiang, "Level2/4", "造型墙");
            MaterialTests.Drop("1026", "1100_600");
            RoomProductDto wall = ShareMethods.currentProgramData.RoomProductDtoList.Single(p => p.productID == "1026");
            ReplacementServer.RunUntil(() => ShareMethods.GetProduct3DGObj(wall.gUID) != null);
            Engine.Step(0.3f);
            MaterialTests.Click(new Vector3(1100, 600, 0f));
            CUserInterface.userInterface.fnEditSculpture();
            return wall;
        }
    }
}
