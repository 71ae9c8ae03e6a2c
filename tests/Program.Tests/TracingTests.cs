using System;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Tracing a plan image from the start: the image loaded, the real scale set by the ruler and a typed length, the
    /// upload and scan on the replacement server, and the recognised walls applied; CAD import and the TCP scanning
    /// service from the start.
    /// </summary>
    [Collection("Engine")]
    public class TracingTests
    {
        // A new design from the start on this server, with the plan scene's start-a-design dialog open.
        private static void NewDesign(ReplacementServer server)
        {
            Start.Program.CreateDatabase(server.StreamingAssets);
            Start.Scenes.Boot();
            ReplacementServer.RunUntil(() => UIManger.Instance != null);
            View3DTests.SignInAnswered();
            PCController.pcController.BeginNewDesign();
            ReplacementServer.RunUntil(() => HouseUIManger.Instance != null && GameObject.Find("PCCanvas/DrawWayPanel(Clone)") != null);
        }

        // The mouse at a screen point, its left button held or not, for a few frames.
        private static void Mouse(float x, float y, bool down)
        {
            Input.SetMousePosition(new Vector3(x, y, 0f));
            Input.SetMouseButton(0, down);
            for (int i = 0; i < 3; i++)
            {
                Engine.Step();
            }
        }

        // Keys pressed one after the other, each for a frame.
        private static void Keys(params KeyCode[] keys)
        {
            foreach (KeyCode key in keys)
            {
                Input.SetKey(key, true);
                Engine.Step();
                Input.SetKey(key, false);
                Engine.Step();
            }
        }

        [Fact]
        public void ATracedImageIsScaledByTheRulerUploadedScannedAndItsWallsApplied()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                Traced(server);
            }
        }

        private static void Traced(ReplacementServer server)
        {
            NewDesign(server);
            string image = Path.Combine(Path.GetTempPath(), "trace-" + Guid.NewGuid().ToString("N") + ".png");
            using (Bitmap plan = new Bitmap(800, 600))
            {
                plan.Save(image, System.Drawing.Imaging.ImageFormat.Png);
            }

            // The picture dialog's choice, as the tracing button's dialog hands it on.
            CUserInterface.userInterface.facsimileImageFilePath(image);
            ReplacementServer.RunUntil(() => UIBaseManger.GetWindow<FacsimilePanel>().gameObject.activeSelf && GlobalObject.facsimileTexture.GetComponent<Renderer>().material.mainTexture != null);
            Assert.Equal(800, GlobalObject.facsimileTexture.GetComponent<Renderer>().material.mainTexture.width);

            // The ruler's left handle (160 apart at the screen's centre) dragged 170 pixels left opens the length entry.
            Mouse(870, 540, true);
            Mouse(800, 540, true);
            Mouse(700, 540, true);
            Mouse(700, 540, false);
            Assert.True(InputNumberPanel.Instance.gameObject.activeSelf);
            // A length under 100 mm is refused; 5000 mm over the ruler's 340 units sets the scale.
            Keys(KeyCode.Alpha5, KeyCode.Alpha0, KeyCode.Return);
            Assert.True(InputNumberPanel.Instance.gameObject.activeSelf);
            Keys(KeyCode.Alpha0, KeyCode.Alpha0, KeyCode.Return);
            ReplacementServer.RunUntil(() => !UIBaseManger.GetWindow<FacsimilePanel>().gameObject.activeSelf);

            HouseLayoutSolutionDiagramDto diagram = ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto;
            Assert.Equal(500.0 / 680.0, diagram.scale, 3);
            // The uploaded image's served address is recorded, and the scan's image address after it.
            Assert.StartsWith(server.Listener.BaseUrl, diagram.downLoadUrlV2);
            Assert.Equal(diagram.downLoadUrlV2, diagram.downLoadUrl);
            Assert.Equal(File.ReadAllBytes(image), new System.Net.WebClient().DownloadData(diagram.downLoadUrl));

            // The recognition's walls: a 400 by 300 pixel rectangle, centred on the image.
            var scan = new
            {
                PointList = new[] { new { gUID = "a", x = 200.0, y = 150.0 }, new { gUID = "b", x = 600.0, y = 150.0 }, new { gUID = "c", x = 600.0, y = 450.0 }, new { gUID = "d", x = 200.0, y = 450.0 } },
                WallList = new[] { new { BeginPointGUID = "a", EndPointGUID = "b" }, new { BeginPointGUID = "b", EndPointGUID = "c" }, new { BeginPointGUID = "c", EndPointGUID = "d" }, new { BeginPointGUID = "d", EndPointGUID = "a" } },
            };
            CUserInterface.userInterface.facsimileScanningEndToU3D(JsonConvert.SerializeObject(scan));
            Assert.Equal(4, ShareMethods.currentProgramData.WallList.Count);
            Assert.Contains(ShareMethods.currentProgramData.PointList, p => Math.Abs(p.x - (200 - 800 * diagram.scale / 2)) < 0.01 && Math.Abs(p.y + (150 - 600 * diagram.scale / 2)) < 0.01);
        }
    

        [Fact]
        public void TheStartRunsTheScanningServiceWhenItsSettingAsksAndQuittingEndsIt()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                ScanningService(server);
            }
        }

        private static void ScanningService(ReplacementServer server)
        {
            // The service's port: a free one of this machine.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            File.WriteAllText(Path.Combine(server.StreamingAssets, "TCPScanningConfig.xml"), "<TCPScanningConfig><TcpListenPort>" + port + "</TcpListenPort><IsWriteLog>false</IsWriteLog></TCPScanningConfig>");
            Environment.SetEnvironmentVariable("ENGINE_TCPSCANNING", "true");
            try
            {
                NewDesign(server);
            }
            finally
            {
                Environment.SetEnvironmentVariable("ENGINE_TCPSCANNING", null);
            }

            try
            {
                // A client on this machine asking for a scan whose input is missing gets the failure reply.
                using (TcpClient client = new TcpClient())
                {
                    client.Connect(IPAddress.Loopback, port);
                    string missing = Path.Combine(server.StreamingAssets, "none.json");
                    byte[] body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new ExportUnityDataDto { InputJsonFileFullName = missing }) + "__END__");
                    client.GetStream().Write(body, 0, body.Length);
                    string reply = "";
                    byte[] buffer = new byte[4096];
                    client.ReceiveTimeout = 10000;
                    while (!reply.EndsWith("__END__"))
                    {
                        int read = client.GetStream().Read(buffer, 0, buffer.Length);
                        Assert.NotEqual(0, read);
                        reply += Encoding.UTF8.GetString(buffer, 0, read);
                    }
                    ScanImageResult result = JsonConvert.DeserializeObject<ScanImageResult>(reply.Substring(0, reply.Length - "__END__".Length));
                    Assert.False(result.IsSuccess);
                    Assert.StartsWith("Not Find File : " + missing, result.ErrorMessage);
                }
            }
            finally
            {
                // The program quits as the start ends it: every object hears OnApplicationQuit.
                Application.Quit();
                Engine.Step();
            }
            Assert.Throws<SocketException>(() => new TcpClient().Connect(IPAddress.Loopback, port));
        }
    

        [Fact]
        public void ACadDrawingChosenOnTheStartDialogIsUploadedConvertedAndImportedAsWalls()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                NewDesign(server);
                CadImport();
            }
        }

        private static void CadImport()
        {
            DrawWayPanel dialog = GameObject.Find("PCCanvas/DrawWayPanel(Clone)").GetComponent<DrawWayPanel>();
            // Two walls, each drawn as its two faces 200 apart on a wall layer.
            string[] drawing =
            {
                "0", "SECTION", "2", "ENTITIES",
                "0", "LINE", "8", "A-wall", "10", "0", "20", "0", "11", "5000", "21", "0",
                "0", "LINE", "8", "A-wall", "10", "0", "20", "200", "11", "5000", "21", "200",
                "0", "LINE", "8", "A-wall", "10", "0", "20", "0", "11", "0", "21", "4000",
                "0", "LINE", "8", "A-wall", "10", "200", "20", "200", "11", "200", "21", "4000",
                "0", "ENDSEC", "0", "EOF",
            };
            string path = Path.Combine(Path.GetTempPath(), "cad-" + Guid.NewGuid().ToString("N") + ".dxf");
            File.WriteAllText(path, string.Join("\r\n", drawing) + "\r\n");

            // The file dialog's choice, as the CAD button hands it on.
            dialog.uploadDwgFile(path);
            ReplacementServer.RunUntil(() => !dialog.gameObject.activeSelf);

            Assert.Contains(ShareMethods.currentProgramData.WallList, w => w.DeleteStatus == 0);
            Assert.Contains("A-wall", ShareMethods.currentProgramData.dxfDataJsonString);
        }
    }
}
