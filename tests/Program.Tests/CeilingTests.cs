using System.Linq;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The 3D view after a room drawn on the plan, where ceiling partitions are drawn.
    /// </summary>
    [Collection("Engine")]
    public class CeilingTests
    {
        [Fact]
        public void ARoomDraggedOnThePlanLeavesThe3DViewLevel()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                // The plan's drag draws the room and does not turn the 3D camera, which opens level on it.
                PlanEditTests.NewFreeDesign(server);
                PlanEditTests.Mouse(760, 340, true);
                PlanEditTests.Mouse(800, 380, true);
                PlanEditTests.Mouse(900, 480, true);
                PlanEditTests.Mouse(1160, 740, true);
                PlanEditTests.Mouse(1160, 740, false);
                CUserInterface.userInterface.fnGo3D();
                ReplacementServer.RunUntil(() => ShareMethods.is3D && CHouse3D.all3DWallParent.Count(w => w != null) == 4);
                TBOrbit orbit = GlobalObject.camera3D.GetComponent<TBOrbit>();
                Assert.Equal(0f, orbit.IdealPitch);
                Assert.Equal(0f, orbit.IdealYaw);
            }
        }
    }
}
