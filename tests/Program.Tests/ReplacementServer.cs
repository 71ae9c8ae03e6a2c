using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The replacement server of stubs/Server run in this process on a free port of this machine, with a fresh data
    /// folder, and the program's StreamingAssets pointed at it; plus the program's request objects and the loop.
    /// </summary>
    public sealed class ReplacementServer : IDisposable
    {
        private readonly string savedStreamingAssets = Environment.GetEnvironmentVariable("ENGINE_STREAMINGASSETSPATH");
        public readonly Server.Listener Listener;
        public readonly string DataFolder;
        public readonly string StreamingAssets;

        public ReplacementServer()
        {
            EmptyWorld();
            int port = FreePort();
            string root = Path.Combine(Path.GetTempPath(), "replacement-server-" + Guid.NewGuid().ToString("N"));
            DataFolder = Path.Combine(root, "data");
            StreamingAssets = Path.Combine(root, "StreamingAssets");
            Directory.CreateDirectory(StreamingAssets);
            // The shipped files, not the local database that a run of the start leaves there (the program makes it anew).
            foreach (string file in Directory.GetFiles(RepoStreamingAssets()).Where(f => Path.GetFileName(f) != "app.sqlite3"))
            {
                File.Copy(file, Path.Combine(StreamingAssets, Path.GetFileName(file)));
            }
            string config = Path.Combine(StreamingAssets, "ServiceConfig.xml");
            // The server's address names this port, whatever port the repository's file names.
            File.WriteAllText(config, Regex.Replace(File.ReadAllText(config), @"127\.0\.0\.1:\d+", "127.0.0.1:" + port));
            Environment.SetEnvironmentVariable("ENGINE_STREAMINGASSETSPATH", StreamingAssets);
            Listener = Server.Listener.Start("http://127.0.0.1:" + port + "/", DataFolder);
        }

        /// <summary>
        /// The program's request objects as the start creates them.
        /// </summary>
        public PCController StartServices()
        {
            GameObject root = new GameObject("Services");
            root.AddComponent<UnityToService>();
            return root.AddComponent<PCController>();
        }

        /// <summary>
        /// Runs the engine's frames until done() holds; fails the test, naming what it waited for (the caller's
        /// expression), when 30 s go by first.
        /// </summary>
        public static void RunUntil(Func<bool> done, [CallerArgumentExpression("done")] string waitedFor = "")
        {
            Stopwatch clock = Stopwatch.StartNew();
            while (!done())
            {
                if (clock.Elapsed >= TimeSpan.FromSeconds(30))
                {
                    Assert.Fail("30 s went by waiting for " + waitedFor);
                }
                Engine.Step();
                Thread.Sleep(5);
            }
        }

        public void Dispose()
        {
            Listener.Stop();
            EmptyWorld();
            Environment.SetEnvironmentVariable("ENGINE_STREAMINGASSETSPATH", savedStreamingAssets);
        }

        // Each test starts from an empty world, as a new run of the program would, even after a test class that kept
        // its started program for its own tests.
        private static void EmptyWorld()
        {
            foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
            {
                if (go != null && go.transform.parent == null)
                {
                    UnityEngine.Object.DestroyImmediate(go);
                }
            }
            // A new run starts in 2D, with an empty plan.
            ShareMethods.is3D = false;
            ShareMethods.currentProgramData = new HouseLayoutSolutionDto();
            // The autosave's clock starts again, and the 3D view hides the walls before its camera, as in a new run.
            AutoSave.autoSaveCurTimer = 0;
            CHouse3D.isShowHideWallSwitch = true;
        }

        private static int FreePort()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private static string RepoStreamingAssets([CallerFilePath] string here = "")
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(here), "..", "..", "StreamingAssets"));
        }
    }
}

namespace System.Runtime.CompilerServices
{
    // The compiler's caller-expression attribute, which .NET Framework 4.8 lacks: RunUntil names what it waited for.
    [AttributeUsage(AttributeTargets.Parameter)]
    internal sealed class CallerArgumentExpressionAttribute : Attribute
    {
        public CallerArgumentExpressionAttribute(string parameterName)
        {
            ParameterName = parameterName;
        }

        public string ParameterName { get; }
    }
}
