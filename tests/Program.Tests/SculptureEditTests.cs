using System.Linq;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// A sculpture wall's edit view from the start: its part takes a dropped diatom material, kept on save, rolled back on close.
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
                System.Threading.Thread.Sleep(300);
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

        // The sculpture wall dropped on the room's far wall, chosen and opened in its edit view.
        static RoomProductDto EditedSculpture()
        {
            MaterialTests.ShowLines("1026", ProduceSortList.defaultZaoXinQiang, "Level2/4", "造型墙");
            MaterialTests.Drop("1026", "1100_600");
            RoomProductDto wall = ShareMethods.currentProgramData.RoomProductDtoList.Single(p => p.productID == "1026");
            ReplacementServer.RunUntil(() => ShareMethods.GetProduct3DGObj(wall.gUID) != null);
            System.Threading.Thread.Sleep(300);
            MaterialTests.Click(new Vector3(1100, 600, 0f));
            CUserInterface.userInterface.fnEditSculpture();
            return wall;
        }
    }
}
