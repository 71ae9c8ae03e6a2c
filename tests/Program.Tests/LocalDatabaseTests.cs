using System.Collections.Generic;
using System.IO;
using Mono.Data.Sqlite;
using Xunit;

namespace Program.Tests
{
    public class LocalDatabaseTests
    {
        private static string RepoStreamingAssets([System.Runtime.CompilerServices.CallerFilePath] string here = "")
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(here), "..", "..", "StreamingAssets"));
        }

        [Fact]
        public void AiRoomStoredByTheAiRoomPageIsReadBackForTheDrop()
        {
            // app.sqlite3 made from the shipped schema, as the start makes it when the file is missing.
            string file = Path.Combine(Path.GetTempPath(), "app-" + System.Guid.NewGuid().ToString("N") + ".sqlite3");
            using (SqliteConnection conn = new SqliteConnection("URI=file:" + file))
            using (SqliteCommand cmd = conn.CreateCommand())
            {
                conn.Open();
                cmd.CommandText = File.ReadAllText(Path.Combine(RepoStreamingAssets(), "app.sql"));
                cmd.ExecuteNonQuery();
            }

            // The AI-room page keeps the server's rooms; dropping one reads its style, type, products and plan back by GUID.
            CDataBaseLocal database = new CDataBaseLocal();
            database.OpenDB("URI=file:" + file);
            database.fnSaveAIRoomDatas(new List<AIRoomsData>
            {
                new AIRoomsData { GUID = "room-1", StyleID = 3, RoomType = 101, ProductIDs = new List<string> { "501", "502" }, JsonFilePath = "http://127.0.0.1/room-1.json", SolutionJsonUrl = "http://127.0.0.1/room-1-solution.json" },
            });
            MyDBAIRoomData room = database.fnGetAIRoomDataByGUID("room-1");
            database.CloseDB();

            Assert.Equal(3, room.StyleID);
            Assert.Equal(101, room.RoomType);
            Assert.Equal("501,502", room.ProductIDs);
            Assert.Equal("http://127.0.0.1/room-1-solution.json", room.AIHouseJsonURL);
        }

        [Fact]
        public void MaterialWhoseTextureUrlChangedIsDownloadedAgain()
        {
            string file = Path.Combine(Path.GetTempPath(), "app-" + System.Guid.NewGuid().ToString("N") + ".sqlite3");
            using (SqliteConnection conn = new SqliteConnection("URI=file:" + file))
            using (SqliteCommand cmd = conn.CreateCommand())
            {
                conn.Open();
                cmd.CommandText = File.ReadAllText(Path.Combine(RepoStreamingAssets(), "app.sql"));
                cmd.ExecuteNonQuery();
            }

            // The material page caches a swatch, downloads its texture, then the server sends the swatch with a new texture.
            CDataBaseLocal database = new CDataBaseLocal();
            database.OpenDB("URI=file:" + file);
            MaterialLibraryData material = new MaterialLibraryData { ID = 9, CategoryID = 4, Name = "Oak", DiffuseUrl = "http://127.0.0.1/oak-1.jpg" };
            database.insertMaterialLibraryData(new List<MaterialLibraryData> { material }, 4, 1, false);
            database.UpdateMaterialLibraryData(9, material.DiffuseUrl);
            material.DiffuseUrl = "http://127.0.0.1/oak-2.jpg";
            database.insertMaterialLibraryData(new List<MaterialLibraryData> { material }, 4, 1, false);
            List<MaterialLibraryData> stored = database.getMaterialLibraryData(0, 1, 1, 10);
            database.CloseDB();

            Assert.Equal("http://127.0.0.1/oak-2.jpg", stored[0].DiffuseUrl);
            Assert.Equal(0, stored[0].DownloadStatus);
        }
    }
}
