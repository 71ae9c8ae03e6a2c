/*
 * A PCExampleClass on a new object sees two logged errors, and the test waits for the quit this
 * brings on. It then looks in the server's diagnoses folder for the uploaded zip and reads the
 * report inside it. QuitWatcher sits on the same object and turns OnApplicationQuit into a static
 * flag that the wait can read. Any catcher left from an earlier start is disabled during the test
 * and enabled again in finally, where the object is also destroyed, so a failed assertion leaves
 * neither behind.
 */
using System;
using System.IO;
using System.Linq;
using Ionic.Zip;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    [Collection("Engine")]
    public class CrashReportTests
    {
        // Notes that the program was told to quit.
        public class QuitWatcher : MonoBehaviour
        {
            /// <summary>
            /// Static so the test can read it without a reference to the component; it is reset
            /// before the errors are logged, because an earlier quit would leave it true.
            /// </summary>
            public static bool Quit;

            void OnApplicationQuit()
            {
                Quit = true;
            }
        }

        [Fact]
        public void FirstErrorIsZippedUploadedOnceAndQuits()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                server.StartServices();
                // A start's own catcher, from an earlier test in this process, stays out of it.
                PCExampleClass started = PCExampleClass.current;
                if (started != null)
                {
                    started.enabled = false;
                }
                GameObject root = new GameObject("Crash", typeof(PCExampleClass), typeof(QuitWatcher));
                QuitWatcher.Quit = false;
                try
                {
                    Debug.LogError("first failure");
                    Debug.LogError("second failure");
                    ReplacementServer.RunUntil(() => QuitWatcher.Quit);

                    string[] zips = Directory.GetFiles(Path.Combine(server.DataFolder, "files", "diagnoses"), "*.zip", SearchOption.AllDirectories);
                    Assert.True(QuitWatcher.Quit);
                    // Exactly one zip under diagnoses, searched in every subfolder, shows that the
                    // report was sent only once even though two errors were logged.
                    Assert.Single(zips);
                    using (ZipFile zip = ZipFile.Read(zips[0]))
                    using (StreamReader text = new StreamReader(zip["pcCrash.txt"].OpenReader()))
                    {
                        string report = text.ReadToEnd();
                        Assert.Contains("first failure", report);
                        Assert.DoesNotContain("second failure", report);
                    }
                    // The report's files are removed once sent.
                    Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "APP", "Person", "pcCrash.zip")));
                }
                finally
                {
                    UnityEngine.Object.DestroyImmediate(root);
                    if (started != null)
                    {
                        started.enabled = true;
                    }
                }
            }
        }
    }
}
