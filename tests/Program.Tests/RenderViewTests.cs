/*
 * Drives the program's own UI end to end to check that the render panel keeps one entry per
 * distinct saved camera view. It boots the scenes against a ReplacementServer, signs in, starts a
 * new free-drawn design, then opens the render panel from the top toolbar and presses the
 * save-view button three times. The customer identity is set only for this test and reset in the
 * finally block, since tests in the Engine collection share one running engine.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The render panel's saved views.
    /// </summary>
    [Collection("Engine")]
    public class RenderViewTests
    {
        [Fact]
        public void RenderPanelListsEachSavedView()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                Start.Program.CreateDatabase(server.StreamingAssets);
                Start.Scenes.Boot();
                ReplacementServer.RunUntil(() => UIManger.Instance != null);
                View3DTests.SignInAnswered();
                server.StartServices();
                PCController.pcController.BeginNewDesign();
                ReplacementServer.RunUntil(() => GameObject.Find("PCCanvas/DrawWayPanel(Clone)") != null);
                GameObject.Find("PCCanvas/DrawWayPanel(Clone)").GetComponent<DrawWayPanel>().freeBtn.onClick.Invoke();
                // Waits for drawing mode to start, so the design is open before the render panel
                // is used.
                ReplacementServer.RunUntil(() => DrawRoomScript.drawRoomScript.isDrawRectRoom);
                ZFTools.SetCutomerIdentity((int)CustomerIdentity.YeZhu);
                try
                {
                    UIBaseManger.GetWindow<TopOpratePanel>().renderBtn.onClick.Invoke();
                    RenderImagePanel render = UIBaseManger.GetWindow<RenderImagePanel>();
                    // Resolution entries appearing shows the panel has its configuration before
                    // any view is saved.
                    ReplacementServer.RunUntil(() => render.ResolutionTrans.GetComponentsInChildren<ResolutionPrefabNode>().Length > 0);
                    // A view saved, the same view again refused, then one with another field of view.
                    for (int save = 1; save <= 3; save++)
                    {
                        if (save == 3)
                        {
                            render.CameraFovWideBtn.onClick.Invoke();
                        }
                        render.SaveCameraLocatedBtn.onClick.Invoke();
                        // Expected counts per pass: 1 after the first save, still 1 after the
                        // repeated view, and 2 after the wide one.
                        ReplacementServer.RunUntil(() => render.SaveCameraTrans.GetComponentsInChildren<SaveCameraPrefabNode>().Length == (save == 3 ? 2 : 1));
                    }
                    Assert.Equal(2, render.SaveCameraTrans.GetComponentsInChildren<SaveCameraPrefabNode>().Length);
                    // The second view is the wide one.
                    Assert.True(ShareMethods.currentProgramData.homeModeCameraList[1].fieldOfView > ShareMethods.currentProgramData.homeModeCameraList[0].fieldOfView);
                }
                finally
                {
                    ZFTools.SetCutomerIdentity(null);
                }
            }
        }
}
}
