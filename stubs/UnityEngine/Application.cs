// Stands in for the engine's UnityEngine.Application: a Windows player whose folders come from settings
// (Engine.Setting: dataRoot, dataPath, streamingAssetsPath, persistentDataPath, version, identifier; in the
// persistent folder "APP" and "App" are one folder, as on Windows), log events,
// and Quit handled at the end of a frame by the loop in Engine.cs. The setting platform (a RuntimePlatform name such as
// IPhonePlayer or Android; default WindowsPlayer) makes it report that player instead.
using System;
using System.IO;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        static LogCallback registered;
        static LogCallback registeredThreaded;
        static bool quitRequested;
        static bool quitCancelled;

        public static event LogCallback logMessageReceived;

        public static RuntimePlatform platform
        {
            get
            {
                string set = Engine.Setting("platform");
                return set == null ? RuntimePlatform.WindowsPlayer : (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), set, true);
            }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static string version
        {
            get { return Engine.Setting("version") ?? "1.0.0"; }
        }

        public static string identifier
        {
            get { return Engine.Setting("identifier") ?? ""; }
        }

        static string Root
        {
            get { return Engine.Setting("dataRoot") ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EngineData"); }
        }

        // The player's data folder, which is there as long as the player is.
        public static string dataPath
        {
            get
            {
                string path = Engine.Setting("dataPath") ?? Path.Combine(Root, "Data");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string streamingAssetsPath
        {
            get { return Engine.Setting("streamingAssetsPath") ?? Path.Combine(dataPath, "StreamingAssets"); }
        }

        public static string persistentDataPath
        {
            get
            {
                string path = Engine.Setting("persistentDataPath") ?? Path.Combine(Root, "Persistent");
                Directory.CreateDirectory(path);
                JoinAppFolders(path);
                return path;
            }
        }

        [DllImport("libc", SetLastError = true)]
        static extern int symlink(string target, string linkPath);

        // The program writes its data under both "App" and "APP", one folder on Windows, whose names ignore case:
        // "APP" is made a link to "App"; an "APP" folder made before gives its entries that "App" lacks to "App" first.
        static void JoinAppFolders(string root)
        {
            string app = Path.Combine(root, "App");
            string upper = Path.Combine(root, "APP");
            Directory.CreateDirectory(app);
            if (Directory.Exists(upper) && (File.GetAttributes(upper) & FileAttributes.ReparsePoint) == 0)
            {
                foreach (string entry in Directory.GetFileSystemEntries(upper))
                {
                    string target = Path.Combine(app, Path.GetFileName(entry));
                    if (!Directory.Exists(target) && !File.Exists(target))
                    {
                        Directory.Move(entry, target);
                    }
                }
                if (Directory.GetFileSystemEntries(upper).Length == 0)
                {
                    Directory.Delete(upper);
                }
            }
            if (!Directory.Exists(upper) && Environment.OSVersion.Platform == PlatformID.Unix)
            {
                symlink("App", upper);
            }
        }

        public static NetworkReachability internetReachability
        {
            get
            {
                string set = Engine.Setting("reachability");
                if (set != null)
                {
                    return (NetworkReachability)Enum.Parse(typeof(NetworkReachability), set, true);
                }
                return NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
            }
        }

        public static void RegisterLogCallback(LogCallback handler)
        {
            registered = handler;
        }

        public static void RegisterLogCallbackThreaded(LogCallback handler)
        {
            registeredThreaded = handler;
        }

        // The threaded callback hears every log at once; the others hear it on the loop's thread.
        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            registeredThreaded?.Invoke(condition, stackTrace, type);
            Action raise = () =>
            {
                logMessageReceived?.Invoke(condition, stackTrace, type);
                registered?.Invoke(condition, stackTrace, type);
            };
            if (Engine.OnLoopThread)
            {
                raise();
            }
            else
            {
                Engine.Post(raise);
            }
        }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
        }

        public static void Quit()
        {
            quitRequested = true;
        }

        public static void CancelQuit()
        {
            quitCancelled = true;
        }

        // At the end of a frame: OnApplicationQuit to every object; unless one cancels, the loop ends.
        internal static void HandleQuit()
        {
            if (!quitRequested)
            {
                return;
            }
            quitRequested = false;
            quitCancelled = false;
            Engine.SendToAll("OnApplicationQuit", null);
            if (!quitCancelled)
            {
                Engine.quitting = true;
            }
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }
}
