/*
 * Boots the program as a user who never signed in, and checks that the personal scene opens with
 * the sign-in panel. It then begins a new design and checks that the house layout scene shows its
 * start dialog while the sign-in panel is gone. Every error or exception logged during this run is
 * collected, and the test requires none.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Program.Tests
{
    [Collection("Engine")]
    public class StartTests
    {
        [Fact]
        public void StartShowsSignInAndNewDesignOpensTheStartDialog()
        {
            List<string> errors = new List<string>();
            // Only Error and Exception entries are kept. Warnings and plain logs do not fail the
            // test.
            Application.LogCallback listen = (condition, stackTrace, type) =>
            {
                if (type == LogType.Error || type == LogType.Exception)
                {
                    errors.Add(condition);
                }
            };
            // The handler is attached before boot so that boot's own errors are caught, and the
            // finally block detaches it so it does not outlive this test.
            Application.logMessageReceived += listen;
            Environment.SetEnvironmentVariable("ENGINE_REACHABILITY", "ReachableViaLocalAreaNetwork");
            try
            {
                using (ReplacementServer server = new ReplacementServer())
                {
                    // A user who never signed in.
                    PlayerPrefs.DeleteKey("CustomerID");
                    Start.Program.CreateDatabase(server.StreamingAssets);
                    Start.Scenes.Boot();
                    // UIManger.Instance is checked first because OpenPanel cannot be called before
                    // the manager exists.
                    ReplacementServer.RunUntil(() => UIManger.Instance != null && UIManger.Instance.OpenPanel<SignInPanel>().gameObject.activeInHierarchy);

                    Assert.Equal("Scene_Personal", SceneManager.GetActiveScene().name);
                    Assert.True(UIManger.Instance.OpenPanel<SignInPanel>().gameObject.activeInHierarchy);

                    // The new design is started straight on the controller, with no sign-in.
                    PCController.pcController.BeginNewDesign();
                    ReplacementServer.RunUntil(() => HouseUIManger.Instance != null && GameObject.Find("PCCanvas/DrawWayPanel(Clone)") != null);

                    Assert.Equal("Scene_HouseLayout", SceneManager.GetActiveScene().name);
                    Assert.NotNull(GameObject.Find("PCCanvas/DrawWayPanel(Clone)"));
                    // The sign-in panel belongs to the personal scene, so it must be gone after
                    // the switch.
                    Assert.Null(GameObject.Find("Canvas/SignInPanel"));
                    Assert.Empty(errors);
                }
            }
            finally
            {
                Application.logMessageReceived -= listen;
                Environment.SetEnvironmentVariable("ENGINE_REACHABILITY", null);
            }
        }
    }
}
