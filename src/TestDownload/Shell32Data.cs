using System.Diagnostics;

namespace TestDownload
{
    /// <summary>
    /// Starts the external updater program.
    /// </summary>
    public static class Shell32Data
    {
        public static void RunDownLoadExe(string exePath, string arguments)
        {
            Process.Start(new ProcessStartInfo(exePath, arguments) { UseShellExecute = true });
        }
    }
}
