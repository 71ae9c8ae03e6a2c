/*
 * Runs the TCP scanning service inside the engine against a real loopback socket. The test writes
 * the service's settings with a free port, points the streaming-assets path at them, and builds by
 * hand the plan scene objects a scan passes through. Each request and reply is JSON ended by
 * "__END__". Request steps the engine while it reads, so the service gets frames to do its work.
 * The test checks that a three-wall scan becomes a JPEG and a plan JSON, that a missing input is
 * refused even when the request comes in two writes, and that quitting closes the port.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    [Collection("Engine")]
    public class TcpScanningTests : System.IDisposable
    {
        /// <summary>
        /// The path is read when the test class is built, so Dispose can put back whatever was set
        /// before.
        /// </summary>
        private readonly string savedStreamingAssets = System.Environment.GetEnvironmentVariable("ENGINE_STREAMINGASSETSPATH");

        public void Dispose()
        {
            System.Environment.SetEnvironmentVariable("ENGINE_STREAMINGASSETSPATH", savedStreamingAssets);
        }

        // Sends one request as the scanning client does and reads the reply up to its end flag, stepping the engine meanwhile.
        private static ScanImageResult Request(int port, ExportUnityDataDto dto, int split = 0)
        {
            using (TcpClient client = new TcpClient())
            {
                client.Connect(IPAddress.Loopback, port);
                // "__END__" is added after the JSON, and it is how the request's end is marked.
                byte[] body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(dto) + "__END__");
                NetworkStream stream = client.GetStream();
                // With split, the first bytes go alone and the rest follows a moment later.
                stream.Write(body, 0, split);
                System.Threading.Thread.Sleep(split > 0 ? 200 : 0);
                stream.Write(body, split, body.Length - split);
                var received = new MemoryStream();
                byte[] buffer = new byte[4096];
                // Waits at most 2000 rounds of a 0.02 step plus a 5 ms sleep. The whole buffer is
                // decoded each round to look for the end mark.
                for (int i = 0; i < 2000 && !Encoding.UTF8.GetString(received.ToArray()).EndsWith("__END__"); i++)
                {
                    Engine.Step(0.02f);
                    System.Threading.Thread.Sleep(5);
                    // Everything that has already arrived is drained before the next step.
                    while (stream.DataAvailable)
                    {
                        received.Write(buffer, 0, stream.Read(buffer, 0, buffer.Length));
                    }
                }
                string reply = Encoding.UTF8.GetString(received.ToArray());
                // This fails if the 2000 rounds ran out before the end mark arrived.
                Assert.EndsWith("__END__", reply);
                // The end mark is cut off before parsing, since it is not part of the JSON.
                return JsonConvert.DeserializeObject<ScanImageResult>(reply.Substring(0, reply.Length - "__END__".Length));
            }
        }

        [Fact]
        public void ServiceTurnsAScanIntoPlanImageAndJsonAndRefusesAMissingInput()
        {
            // The service's settings file on a free port of this machine.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // A fresh folder per run keeps the settings, inputs and outputs apart from other runs.
            string dir = Path.Combine(Path.GetTempPath(), "tcp-tests-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // The settings file carries the chosen port and turns logging off.
            File.WriteAllText(Path.Combine(dir, "TCPScanningConfig.xml"), "<TCPScanningConfig><TcpListenPort>" + port + "</TcpListenPort><IsWriteLog>false</IsWriteLog></TCPScanningConfig>");
            System.Environment.SetEnvironmentVariable("ENGINE_STREAMINGASSETSPATH", dir);

            // A scan of three walls: a U of 40 by 30 pixels at 10 ruler units a pixel.
            var scan = new ScanningDtoV2
            {
                rulerperPixel = 10,
                PointList = new System.Collections.Generic.List<ScanningPointDtoV2>(),
                WallList = new System.Collections.Generic.List<ScanningWallDtoV2>(),
                DoorWindowList = new System.Collections.Generic.List<ScanningWallDtoV2>(),
            };
            // With corners (0,0), (40,0), (40,30) and (0,30), the walls run p0→p1, p1→p2 and
            // p2→p3, and the side from p3 back to p0 stays open.
            double[,] corners = { { 0, 0 }, { 40, 0 }, { 40, 30 }, { 0, 30 } };
            for (int i = 0; i < 4; i++)
            {
                scan.PointList.Add(new ScanningPointDtoV2 { gUID = "p" + i, x = corners[i, 0], y = corners[i, 1] });
                // Starting at i = 1 joins each point to the one before it, which makes 3 walls for
                // 4 points.
                if (i > 0)
                {
                    scan.WallList.Add(new ScanningWallDtoV2 { BeginPointGUID = "p" + (i - 1), EndPointGUID = "p" + i });
                }
            }
            string input = Path.Combine(dir, "scan.json");
            File.WriteAllText(input, JsonConvert.SerializeObject(scan));

            // The plan scene's parts the scan goes through, with the service mode set on HouseAnchor.
            GameObject anchor = new GameObject("HouseAnchor");
            DrawRoomScript draw = anchor.AddComponent<DrawRoomScript>();
            // The service mode is set on the DrawRoomScript component of HouseAnchor.
            draw.isTcpScanningService = true;
            // Each scan starts from a fresh, empty solution in the static currentProgramData.
            ShareMethods.currentProgramData = HouseLayoutSolutionDto.createHouseLayoutSolution(1, System.Guid.NewGuid().ToString());
            new GameObject("DrawHouseV2SenseController").AddComponent<DrawHouseV2SenseController>();
            new GameObject("DrawLineTo2D").AddComponent<DrawLineTo2D>();
            new GameObject("DrawHouseImage").AddComponent<DrawHouseImage>();
            new GameObject("CSencesController").AddComponent<CSencesController>();
            new GameObject("CHouse2D").AddComponent<CHouse2D>();
            new GameObject("CustomDrawCreateObj").AddComponent<CustomDrawCreateObj>();
            new GameObject("WallWithinController").AddComponent<WallWithinController>();
            new GameObject("UnityToPC").AddComponent<UnityToPC>();
            new GameObject("CUserInterface").AddComponent<CUserInterface>();
            new GameObject("CHouse3D").AddComponent<CHouse3D>().enabled = false;
            new GameObject("GlobalObject").AddComponent<GlobalObject>()._houseAnchor = anchor;
            new GameObject("ShareMethods").AddComponent<ShareMethods>().enabled = false;
            // The prefabs are bare objects that carry only the components listed here.
            draw.pointPrefab = new GameObject("PointPrefab");
            draw.pointPrefab.AddComponent<UISprite>();
            draw.pointPrefab.AddComponent<BoxCollider>();
            draw.wallPrefab = new GameObject("WallPrefab");
            draw.wallPrefab.AddComponent<MeshFilter>();
            draw.wallPrefab.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Diffuse"));
            // Each of the three named parts gets a sprite and a collider and is placed under the
            // wall prefab.
            foreach (string part in new[] { "BOX", "Sprite_B", "Sprite_A" })
            {
                GameObject child = new GameObject(part);
                child.AddComponent<UISprite>();
                child.AddComponent<BoxCollider>();
                child.transform.SetParent(draw.wallPrefab.transform);
            }
            GameObject label = new GameObject("Label");
            label.AddComponent<UILabel>();
            label.AddComponent<BoxCollider>();
            // The label sits under Sprite_B of the wall prefab.
            label.transform.SetParent(draw.wallPrefab.transform.Find("Sprite_B"));
            // One step runs the new components' Start before the first request is sent.
            Engine.Step(0.02f);

            try
            {
                string image = Path.Combine(dir, "out", "plan.jpg");
                string json = Path.Combine(dir, "out", "plan.json");
                Directory.CreateDirectory(Path.GetDirectoryName(image));
                // A larger image of an earlier scan at the same path is replaced whole.
                File.WriteAllBytes(image, new byte[1 << 20]);
                ScanImageResult done = Request(port, new ExportUnityDataDto { InputJsonFileFullName = input, OutputSolutionImageFileFullName = image, OutputSolutinJsonFileFullName = json });

                Assert.True(done.IsSuccess, done.ErrorMessage);
                byte[] jpg = File.ReadAllBytes(image);
                // 0xFF 0xD8 opens a JPEG and 0xFF 0xD9 ends one, so these checks show a complete
                // image file.
                Assert.Equal(new byte[] { 0xFF, 0xD8 }, new[] { jpg[0], jpg[1] });
                Assert.Equal(new byte[] { 0xFF, 0xD9 }, new[] { jpg[jpg.Length - 2], jpg[jpg.Length - 1] });
                HouseLayoutSolutionDto plan = JsonConvert.DeserializeObject<HouseLayoutSolutionDto>(File.ReadAllText(json));
                // The plan keeps all 3 walls and 4 points of the scan.
                Assert.Equal(3, plan.WallList.Count);
                Assert.Equal(4, plan.PointList.Count);
                // The scene is cleared for the next scan.
                Assert.Empty(ShareMethods.currentProgramData.WallList);

                string missing = Path.Combine(dir, "none.json");
                // The same outputs are requested with an input that does not exist.
                ScanImageResult refused = Request(port, new ExportUnityDataDto { InputJsonFileFullName = missing, OutputSolutionImageFileFullName = image, OutputSolutinJsonFileFullName = json });
                Assert.False(refused.IsSuccess);
                Assert.StartsWith("Not Find File : " + missing, refused.ErrorMessage);
                // A request that arrives in two parts is read whole.
                refused = Request(port, new ExportUnityDataDto { InputJsonFileFullName = missing, OutputSolutionImageFileFullName = image, OutputSolutinJsonFileFullName = json }, 20);
                Assert.StartsWith("Not Find File : " + missing, refused.ErrorMessage);
            }
            finally
            {
                // Quitting ends the service: the port no longer takes connections.
                draw.tcpScriptV2.gameObject.SendMessage("OnApplicationQuit", null, SendMessageOptions.RequireReceiver);
            }
            // Connecting is refused now that nothing listens on the port, and the refusal surfaces
            // as a SocketException.
            Assert.Throws<SocketException>(() => new TcpClient().Connect(IPAddress.Loopback, port));
        }
    }
}
