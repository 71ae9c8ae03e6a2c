// Stands in for the engine's UnityEngine.SystemInfo: this machine's processor, memory and operating system;
// a plain desktop graphics device. The device model and type come from the settings (Engine.Setting) deviceModel
// (e.g. iPhone12,1, iPad8,1; default PC) and deviceType (Handheld, Desktop; default Handheld for an iPhone/iPad
// model, else Desktop), so the host can run the scripts as the phone or tablet build.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceModel
        {
            get { return Engine.Setting("deviceModel") ?? "PC"; }
        }

        public static string deviceName
        {
            get { return Environment.MachineName; }
        }

        public static DeviceType deviceType
        {
            get
            {
                string set = Engine.Setting("deviceType");
                if (set != null)
                {
                    return (DeviceType)Enum.Parse(typeof(DeviceType), set, true);
                }
                return deviceModel.StartsWith("iP") ? DeviceType.Handheld : DeviceType.Desktop;
            }
        }

        /// <summary>
        /// Unlike the engine's identifier, which comes from the device, this is the SHA-1 hex of
        /// machine name and user name, so another user on the same machine gets another value.
        /// </summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                using (SHA1 sha = SHA1.Create())
                {
                    byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                    return string.Concat(hash.Select(b => b.ToString("x2")));
                }
            }
        }

        public static string operatingSystem
        {
            get { return Environment.OSVersion + (Environment.Is64BitOperatingSystem ? " 64bit" : ""); }
        }

        public static int processorCount
        {
            get { return Environment.ProcessorCount; }
        }

        /// <summary>
        /// The engine reports the actual speed; this takes the first cpu MHz value in
        /// /proc/cpuinfo, or a fixed 2400 where that file can't be read, as on Windows; memory
        /// likewise falls back to 8192 MB.
        /// </summary>
        public static int processorFrequency
        {
            get { return (int)ProcValue("/proc/cpuinfo", "cpu MHz", 2400); }
        }

        public static string processorType
        {
            get { return Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER") ?? "x86_64"; }
        }

        // Megabytes of memory.
        public static int systemMemorySize
        {
            get { return (int)(ProcValue("/proc/meminfo", "MemTotal", 8192 * 1024) / 1024); }
        }

        /// <summary>
        /// These graphics values are fixed for any machine here; the engine reads them from the
        /// actual graphics device.
        /// </summary>
        public static int graphicsMemorySize
        {
            get { return 2048; }
        }

        public static string graphicsDeviceName
        {
            get { return "Stand-in graphics device"; }
        }

        public static string graphicsDeviceVersion
        {
            get { return "None"; }
        }

        public static int graphicsShaderLevel
        {
            get { return 50; }
        }

        public static bool graphicsMultiThreaded
        {
            get { return true; }
        }

        public static int supportedRenderTargetCount
        {
            get { return 8; }
        }

        public static int maxTextureSize
        {
            get { return 16384; }
        }

        public static NPOTSupport npotSupport
        {
            get { return NPOTSupport.Full; }
        }

        // The first number on the line of a /proc file starting with key.
        static double ProcValue(string file, string key, double fallback)
        {
            try
            {
                string line = File.ReadLines(file).FirstOrDefault(l => l.StartsWith(key));
                string number = line?.Split(':')[1].Trim().Split(' ')[0];
                double value;
                return double.TryParse(number, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value) ? value : fallback;
            }
            catch (IOException)
            {
                return fallback;
            }
            catch (UnauthorizedAccessException)
            {
                return fallback;
            }
        }
    }

    public enum DeviceType
    {
        Unknown = 0,
        Handheld = 1,
        Console = 2,
        Desktop = 3
    }

    public enum NPOTSupport
    {
        None = 0,
        Restricted = 1,
        Full = 2
    }
}
