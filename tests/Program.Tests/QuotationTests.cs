using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Program.Tests
{
    [Collection("Engine")]
    public class QuotationTests
    {
        [Fact]
        public void QuotationCoverNamedByFileUrlOrHttpUrlIsUploaded()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                PCController pc = server.StartServices();
                // The print data's cover image: a file:// URL of the screenshot written beside the plan.
                string image = Path.Combine(server.DataFolder, "..", Guid.NewGuid() + ".png");
                byte[] bytes = { 0x89, 0x50, 0x4E, 0x47, 1, 2, 3 };
                File.WriteAllBytes(image, bytes);
                string fileUrl = "file://" + Path.GetFullPath(image);
                List<bool> results = new List<bool>();
                pc.personSaveQuotationOrder2(new SaveQuotationOrder2ReqeustData { CoverImageKey = Path.GetFileNameWithoutExtension(image) },
                    new List<string> { fileUrl }, (ok, data) => results.Add(ok));
                ReplacementServer.RunUntil(() => results.Count == 1);

                // A saved order reopened names its cover by the server's http URL.
                JArray orders = JArray.Parse(File.ReadAllText(Path.Combine(server.DataFolder, "quotationOrders.json")));
                string httpUrl = (string)orders[0]["CoverImageUrl"];
                pc.personSaveQuotationOrder2(new SaveQuotationOrder2ReqeustData { CoverImageKey = Path.GetFileNameWithoutExtension(httpUrl) },
                    new List<string> { httpUrl }, (ok, data) => results.Add(ok));
                ReplacementServer.RunUntil(() => results.Count == 2);

                Assert.Equal(new[] { true, true }, results);
                orders = JArray.Parse(File.ReadAllText(Path.Combine(server.DataFolder, "quotationOrders.json")));
                Assert.StartsWith("http://", (string)orders[1]["CoverImageUrl"]);
                foreach (string stored in Directory.GetFiles(Path.Combine(server.DataFolder, "files", "quotations"), "*", SearchOption.AllDirectories))
                {
                    Assert.Equal(bytes, File.ReadAllBytes(stored));
                }
            }
        }
    }
}
