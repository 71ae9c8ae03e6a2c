/*
 * Tests that the update panel shows size and progress for a partly served HTTP download, and that
 * its close button stops the download and clears everything. A loopback HttpListener on a
 * background thread serves the response and holds most of the body back until the test opens a
 * gate. The test drives frames with Engine.Step through StepUntil, so panel state only changes
 * between steps.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// xUnit runs classes in the same named collection one after another, never in parallel, so
    /// tests sharing the Engine are not interleaved.
    /// </summary>
    [Collection("Engine")]
    public class UpdatePanelTests
    {
        /// <summary>
        /// Steps at most 1000 times, 0.02 s of engine time plus a 5 ms sleep each, then returns
        /// silently; if done never holds, the assertions that follow fail instead.
        /// </summary>
        private static void StepUntil(System.Func<bool> done)
        {
            for (int i = 0; i < 1000 && !done(); i++)
            {
                Engine.Step(0.02f);
                Thread.Sleep(5);
            }
        }

        [Fact]
        public void DownloadShowsTotalAndProgressAndClosingStopsIt()
        {
            // A local server sends the first tenth of 300 000 bytes, then waits for gate.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            // Port 0 lets the OS pick a free port, which is read and released so HttpListener can
            // bind it.
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            HttpListener server = new HttpListener();
            server.Prefixes.Add("http://127.0.0.1:" + port + "/");
            server.Start();
            ManualResetEvent gate = new ManualResetEvent(false);
            new Thread(() =>
            {
                try
                {
                    HttpListenerContext context = server.GetContext();
                    context.Response.ContentLength64 = 300000;
                    // Only 30 000 of the declared 300 000 bytes, 10%, are sent, so progress must
                    // stay strictly between 0 and 100.
                    context.Response.OutputStream.Write(new byte[30000], 0, 30000);
                    context.Response.OutputStream.Flush();
                    gate.WaitOne();
                    context.Response.OutputStream.Write(new byte[270000], 0, 270000);
                    context.Response.Close();
                }
                catch (HttpListenerException) { }
                catch (IOException) { }
            }) { IsBackground = true }.Start();
            string url = "http://127.0.0.1:" + port + "/setup.exe";
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

            GameObject go = new GameObject("UpdatePanel");
            go.AddComponent<CanvasGroup>();
            go.AddComponent<UiappearAnmiEvent>();
            UpdatePanel panel = go.AddComponent<UpdatePanel>();
            panel.Init();
            panel.OpenCheckVersion("新版本", url, false);
            panel.StartDownload(path);
            StepUntil(() => panel.ProcessText.text != null && panel.ProcessText.text != "");

            // The expected 0.30 is 300 000 / 1 000 000 at two decimals, where 300 000 / 1 048 576
            // would give 0.29.
            Assert.Equal("Total:0.30Mb", panel.TotalText.text);
            Assert.True(panel.IsLoading);
            Assert.True(panel.ProcessSlider.value > 0 && panel.ProcessSlider.value < 100);
            Assert.Equal(panel.Curprogress.ToString("0.00") + "%", panel.ProcessText.text);

            // Closing the panel stops the download: no file is left and it never completes.
            panel.CloseBtn.onClick.Invoke();
            // Releasing the gate after the close means a download that was not really stopped
            // would receive the remaining 270 000 bytes.
            gate.Set();
            StepUntil(() => !File.Exists(path + ".tmp"));
            // Extra frames give a late completion time to appear before the checks.
            for (int i = 0; i < 20; i++)
            {
                Engine.Step(0.02f);
            }
            server.Stop();

            Assert.False(panel.IsLoading);
            Assert.False(File.Exists(path));
            Assert.False(File.Exists(path + ".tmp"));
            Assert.Equal("", panel.TotalText.text);
        }
    }
}
