/*
 * Checks that PCController polls memory without logging exceptions and sets the texture limit from
 * it, and that the update panel finds a Downloads folder under the current HOME. A log hook
 * records exception messages from the frames driven by Engine.Step. The finally block restores
 * HOME, removes the hook and destroys the object, even when an assertion fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    [Collection("Engine")]
    public class WindowsApiTests
    {
        [Fact]
        public void MemoryPollRunsAndDownloadsFolderIsUnderHome()
        {
            List<string> exceptions = new List<string>();
            // Only LogType.Exception entries are kept, so ordinary warnings and errors do not fail
            // the test.
            Application.LogCallback hook = (condition, stackTrace, type) =>
            {
                if (type == LogType.Exception)
                {
                    exceptions.Add(condition);
                }
            };
            Application.logMessageReceived += hook;
            GameObject go = new GameObject("PCController");
            string homeBefore = Environment.GetEnvironmentVariable("HOME");
            try
            {
                // Over 10 s of fixed steps: FixedUpdate polls kernel32's GlobalMemoryStatus once.
                PCController controller = go.AddComponent<PCController>();
                // Set before stepping, so the later check sees the value after the controller's
                // frames have run.
                QualitySettings.masterTextureLimit = 5;
                // 560 steps of 0.02 s are 11.2 s of engine time, past the 10 s mark.
                for (int i = 0; i < 560; i++)
                {
                    Engine.Step(0.02f);
                }

                Assert.Empty(exceptions);
                // The private field is read by reflection, and the unboxing cast needs it to hold
                // a ulong.
                ulong availableMb = (ulong)typeof(PCController).GetField("avaliableMb", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(controller);
                Assert.InRange(availableMb, 1UL, (ulong)SystemInfo.systemMemorySize);
                // For example, 3000 MB gives PCController.GraphyMemorize, 500 MB gives 2, and 1500
                // MB gives 5. Exactly 2000 or 800 falls in the middle band.
                int expectedLimit = availableMb > 2000 ? PCController.GraphyMemorize : availableMb < 800 ? 2 : 5;
                Assert.Equal(expectedLimit, QualitySettings.masterTextureLimit);

                // Shell32's SHGetKnownFolderPath gives the Downloads folder of the home directory, there in a new home too.
                GameObject panelObject = new GameObject("UpdatePanel");
                panelObject.AddComponent<CanvasGroup>();
                panelObject.AddComponent<UiappearAnmiEvent>();
                UpdatePanel panel = panelObject.AddComponent<UpdatePanel>();
                string home = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
                // A fresh empty home shows that the path follows HOME and that the folder is
                // created when it is missing.
                Environment.SetEnvironmentVariable("HOME", home);
                Assert.Equal(Path.Combine(home, "Downloads"), panel.GetDownloadsPath());
                Assert.True(Directory.Exists(Path.Combine(home, "Downloads")));
                UnityEngine.Object.DestroyImmediate(panelObject);
            }
            finally
            {
                Environment.SetEnvironmentVariable("HOME", homeBefore);
                Application.logMessageReceived -= hook;
                UnityEngine.Object.DestroyImmediate(go);
            }
        }
    }
}
