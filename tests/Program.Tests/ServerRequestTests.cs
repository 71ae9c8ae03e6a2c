/*
 * Checks PCController's request plumbing against a bare ReplyServer instead of the full
 * replacement server. Each test writes a ServiceConfig.xml naming the reply server's port into a
 * temp folder, points ENGINE_STREAMINGASSETSPATH at that folder, and creates the UnityToService
 * and PCController components. RunUntil steps the engine until a callback has fired, and
 * ReplyServer records the path and body of the request it received. Dispose restores the
 * environment variable read at construction, so each test's temp folder is used only by that test.
 * One test skips the network and writes and reads a product through PCDatabase.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    [Collection("Engine")]
    public class ServerRequestTests : IDisposable
    {
        /// <summary>
        /// Read when the test class is constructed, which xUnit does once per test.
        /// </summary>
        private readonly string savedStreamingAssets = Environment.GetEnvironmentVariable("ENGINE_STREAMINGASSETSPATH");

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("ENGINE_STREAMINGASSETSPATH", savedStreamingAssets);
        }

        /// <summary>
        /// Answers every request with one body and keeps the last request's path and body.
        /// </summary>
        private sealed class ReplyServer : IDisposable
        {
            /// <summary>
            /// Shares Path and Body with the background thread, which writes them; the test reads
            /// them only after its callback has run.
            /// </summary>
            private readonly HttpListener listener = new HttpListener();
            /// <summary>
            /// A port found free just before the listener starts on it.
            /// </summary>
            public readonly int Port = FreePort();
            public string Path;
            public string Body;

            public ReplyServer(string reply)
            {
                listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
                listener.Start();
                // Serves requests one at a time on a background thread, so a test that is left
                // unfinished does not keep the process alive.
                new Thread(() =>
                {
                    while (listener.IsListening)
                    {
                        HttpListenerContext context;
                        try
                        {
                            context = listener.GetContext();
                        }
                        catch (Exception)
                        {
                            // GetContext throws once Dispose closes the listener, and that ends
                            // the thread.
                            return;
                        }
                        // Body and Path are stored before the reply is written, so they are set by
                        // the time the client's callback runs.
                        Body = new StreamReader(context.Request.InputStream).ReadToEnd();
                        Path = context.Request.Url.AbsolutePath;
                        // Every request gets the same reply text, whatever its path.
                        byte[] bytes = Encoding.UTF8.GetBytes(reply);
                        context.Response.ContentType = "application/json";
                        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                        context.Response.Close();
                    }
                }) { IsBackground = true }.Start();
            }

            public void Dispose()
            {
                listener.Close();
            }
        }

        private static int FreePort()
        {
            // Port 0 asks the operating system for any free port; the listener is stopped at once
            // and only the number is kept.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private static string RepoStreamingAssets([CallerFilePath] string here = "")
        {
            // CallerFilePath is filled in at compile time with this source file's path;
            // StreamingAssets is looked for two levels above that file's folder.
            return System.IO.Path.GetFullPath(System.IO.Path.Combine(System.IO.Path.GetDirectoryName(here), "..", "..", "StreamingAssets"));
        }

        /// <summary>
        /// Points StreamingAssets at a fresh folder whose ServiceConfig.xml names the given port.
        /// </summary>
        private static string UseStreamingAssets(int port)
        {
            string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "server-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string config = System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(System.IO.Path.Combine(RepoStreamingAssets(), "ServiceConfig.xml")), @"127\.0\.0\.1:\d+", "127.0.0.1:" + port);
            File.WriteAllText(System.IO.Path.Combine(dir, "ServiceConfig.xml"), config);
            // The database script is copied alongside, so both files are found in the new folder.
            File.Copy(System.IO.Path.Combine(RepoStreamingAssets(), "PCDatabase.sql"), System.IO.Path.Combine(dir, "PCDatabase.sql"));
            Environment.SetEnvironmentVariable("ENGINE_STREAMINGASSETSPATH", dir);
            return dir;
        }

        /// <summary>
        /// The program's request objects as the Personal scene holds them.
        /// </summary>
        private static PCController StartServices(int port)
        {
            UseStreamingAssets(port);
            GameObject root = new GameObject("Services");
            root.AddComponent<UnityToService>();
            // Returns the controller; UnityToService stays on the same GameObject beside it.
            return root.AddComponent<PCController>();
        }

        private static void RunUntil(Func<bool> done)
        {
            Stopwatch clock = Stopwatch.StartNew();
            // Gives up after 15 seconds without throwing; the asserts that follow then report the
            // timeout.
            while (!done() && clock.Elapsed < TimeSpan.FromSeconds(15))
            {
                Engine.Step();
                Thread.Sleep(5);
            }
        }

        [Fact]
        public void VersionCheckReplyReachesTheCallerAsTheResponseClass()
        {
            using (ReplyServer server = new ReplyServer("{\"IsOperationSuccess\":true,\"Result\":{\"HasFound\":true,\"LatestAppVersionInfo\":{\"Version\":\"9.9.9\",\"DownloadUrl\":\"http://127.0.0.1/setup.exe\",\"IsFocedUpgrade\":true}}}"))
            {
                PCController controller = StartServices(server.Port);
                bool? success = null;
                CheckVersionReposneData reply = null;

                controller.checkVersion((ok, data) => { success = ok; reply = data; });
                RunUntil(() => success.HasValue);

                Assert.True(success);
                Assert.True(reply.Result.HasFound);
                Assert.Equal("9.9.9", reply.Result.LatestAppVersionInfo.Version);
                Assert.True(reply.Result.LatestAppVersionInfo.IsFocedUpgrade);
                // One path per request kind; the body is the request class with the PC's client type.
                Assert.Equal("/api/CheckVersion", server.Path);
                Assert.Equal(1, (int)JObject.Parse(server.Body)["ClientType"]);
            }
        }

        [Fact]
        public void ServerThatCannotBeReachedGivesTheFailCallbackAFailedReply()
        {
            // A free port with nothing listening on it, so the request cannot connect.
            PCController controller = StartServices(FreePort());
            bool? success = null;
            CheckVersionReposneData reply = null;

            controller.checkVersion((ok, data) => { success = ok; reply = data; });
            RunUntil(() => success.HasValue);

            Assert.False(success);
            Assert.False(reply.IsOperationSuccess);
            Assert.False(string.IsNullOrEmpty(reply.ErrorMessage));
        }

        [Fact]
        public void RefusedSignInGoesToTheFailCallbackWithTheServersMessage()
        {
            // SignInPanel compares the message text, so it must arrive unchanged.
            using (ReplyServer server = new ReplyServer("{\"IsOperationSuccess\":false,\"ErrorMessage\":\"未找到验证码\"}"))
            {
                PCController controller = StartServices(server.Port);
                bool? success = null;
                MutilDeviceLoginReponseData reply = null;

                // The phone and code are arbitrary; the ReplyServer refuses whatever is sent.
                controller.PersonDeviceLoginAndRegister("13800000000", "1234", (ok, data) => { success = ok; reply = data; });
                RunUntil(() => success.HasValue);

                Assert.False(success);
                Assert.Equal("未找到验证码", reply.ErrorMessage);
                Assert.Equal("/api/DeviceLoginAndRegister", server.Path);
            }
        }

        [Fact]
        public void StoredProductReplyIsReadBackByThePlacementCode()
        {
            UseStreamingAssets(FreePort());
            // No server is started here; UseStreamingAssets only provides the config and database
            // script that PCDatabase reads.
            PCDatabase database = new PCDatabase();
            ServiceResponseProductData product = new ServiceResponseProductData
            {
                ID = 501, CategoryID = 3180, Name = "Sofa", ImageURL = "http://127.0.0.1/sofa.png", DefaultPriceID = 7, DefaultFinallyPrice = 1999.5,
                Models = new List<ServiceResponseProductModelData>
                {
                    new ServiceResponseProductModelData
                    {
                        ID = 61, Length = 2000, Width = 900, Height = 800, U3DFileUrl = "http://127.0.0.1/sofa.unity3d",
                        Textures = new List<ServiceResponseProductModelTextureData> { new ServiceResponseProductModelTextureData { ID = 71, Width = 512, Height = 512, ImageU3DUrl = "http://127.0.0.1/sofa.tex" } },
                    },
                },
            };

            Assert.True(database.insertProductByServiceResponseDatas(new List<ServiceResponseProductData> { product }, false));
            // A later list reply without models keeps the stored model.
            product.Models = null;
            // The second insert uses the method's default for its last argument.
            Assert.True(database.insertProductByServiceResponseDatas(new List<ServiceResponseProductData> { product }));

            Products stored = database.fnGetProducts("501");
            Assert.Equal("Sofa", stored.Name);
            Assert.Equal(1999.5, stored.DefaultFinallyPrice);
            // The model URL and length come from the first insert, because the second one carried
            // no models.
            Assert.Equal("http://127.0.0.1/sofa.unity3d", stored.ModelList[0].U3DFileUrl);
            Assert.Equal(2000, stored.ModelList[0].Length);
            Assert.Equal("http://127.0.0.1/sofa.tex", stored.ModelList[0].ModelMakeUPList[0].ImageU3DUrl);
        }
    }
}
