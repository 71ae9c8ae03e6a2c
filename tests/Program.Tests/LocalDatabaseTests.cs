/*
 * Checks the local SQLite stores against throwaway database files. The first two tests build a
 * fresh app database from the repository's shipped schema, write through the same CDataBaseLocal
 * methods the app uses, read back, close and assert on the values read. The third points
 * ENGINE_STREAMINGASSETSPATH at a temporary folder that holds only PCDatabase.sql. PCDatabase
 * stores a product there, and CDataBaseLocal then opens the app.sqlite3 in that folder to read the
 * product back. That variable is process-wide, so it is restored in a finally block.
 */
using System.Collections.Generic;
using System.IO;
using Mono.Data.Sqlite;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Sharing the "Engine" collection stops xUnit from running these tests in parallel with the
    /// other engine tests, which matters while the environment variable is changed.
    /// </summary>
    [Collection("Engine")]
    public class LocalDatabaseTests
    {
        /// <summary>
        /// The compiler fills in this source file's path, so the lookup does not depend on the
        /// working directory. For example, tests/Program.Tests/LocalDatabaseTests.cs goes up from
        /// its folder two levels to the repository root, then into StreamingAssets.
        /// </summary>
        private static string RepoStreamingAssets([System.Runtime.CompilerServices.CallerFilePath] string here = "")
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(here), "..", "..", "StreamingAssets"));
        }

        // app.sqlite3 made from the shipped schema, as the start makes it when the file is missing.
        private static string NewAppDatabase()
        {
            // The "N" format gives 32 hex digits with no hyphens, so each test gets its own file
            // name.
            string file = Path.Combine(Path.GetTempPath(), "app-" + System.Guid.NewGuid().ToString("N") + ".sqlite3");
            using (SqliteConnection conn = new SqliteConnection("URI=file:" + file))
            using (SqliteCommand cmd = conn.CreateCommand())
            {
                conn.Open();
                // The whole schema script is passed as one command text.
                cmd.CommandText = File.ReadAllText(Path.Combine(RepoStreamingAssets(), "app.sql"));
                cmd.ExecuteNonQuery();
            }
            return file;
        }

        [Fact]
        public void AiRoomStoredByTheAiRoomPageIsReadBackForTheDrop()
        {
            string file = NewAppDatabase();

            // The AI-room page keeps the server's rooms; dropping one reads its style, type, products and plan back by GUID.
            CDataBaseLocal database = new CDataBaseLocal();
            database.OpenDB("URI=file:" + file);
            // Stores one room, then reads it back by GUID.
            database.fnSaveAIRoomDatas(new List<AIRoomsData>
            {
                new AIRoomsData { GUID = "room-1", StyleID = 3, RoomType = 101, ProductIDs = new List<string> { "501", "502" }, JsonFilePath = "http://127.0.0.1/room-1.json", SolutionJsonUrl = "http://127.0.0.1/room-1-solution.json" },
            });
            MyDBAIRoomData room = database.fnGetAIRoomDataByGUID("room-1");
            database.CloseDB();

            Assert.Equal(3, room.StyleID);
            Assert.Equal(101, room.RoomType);
            // The ProductIDs list comes back joined with commas.
            Assert.Equal("501,502", room.ProductIDs);
            // AIHouseJsonURL is read back from SolutionJsonUrl, not from JsonFilePath.
            Assert.Equal("http://127.0.0.1/room-1-solution.json", room.AIHouseJsonURL);
        }

        [Fact]
        public void MaterialWhoseTextureUrlChangedIsDownloadedAgain()
        {
            string file = NewAppDatabase();

            // The material page caches a swatch, downloads its texture, then the server sends the swatch with a new texture.
            CDataBaseLocal database = new CDataBaseLocal();
            database.OpenDB("URI=file:" + file);
            MaterialLibraryData material = new MaterialLibraryData { ID = 9, CategoryID = 4, Name = "Oak", DiffuseUrl = "http://127.0.0.1/oak-1.jpg" };
            database.insertMaterialLibraryData(new List<MaterialLibraryData> { material }, 4, 1, false);
            // This marks the oak-1 texture as fetched before the server sends the same ID again
            // with a different DiffuseUrl.
            database.UpdateMaterialLibraryData(9, material.DiffuseUrl);
            material.DiffuseUrl = "http://127.0.0.1/oak-2.jpg";
            database.insertMaterialLibraryData(new List<MaterialLibraryData> { material }, 4, 1, false);
            List<MaterialLibraryData> stored = database.getMaterialLibraryData(0, 1, 1, 10);
            database.CloseDB();

            Assert.Equal("http://127.0.0.1/oak-2.jpg", stored[0].DiffuseUrl);
            // The second insert with a changed URL must reset DownloadStatus to 0, so the new
            // texture is fetched again.
            Assert.Equal(0, stored[0].DownloadStatus);
        }

        [Fact]
        public void EveryTextureOfAModelGetsTheModelsSubGroups()
        {
            // This may be null. Setting it back to null in the finally block removes the variable
            // again.
            string saved = System.Environment.GetEnvironmentVariable("ENGINE_STREAMINGASSETSPATH");
            string assets = Path.Combine(Path.GetTempPath(), "local-db-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(assets);
            // Only the PCDatabase schema is copied, so the folder starts with no database file.
            File.Copy(Path.Combine(RepoStreamingAssets(), "PCDatabase.sql"), Path.Combine(assets, "PCDatabase.sql"));
            System.Environment.SetEnvironmentVariable("ENGINE_STREAMINGASSETSPATH", assets);
            try
            {
                // A model with two textures and two shader sub-groups, stored as the server sends it.
                Assert.True(new PCDatabase().insertProductByServiceResponseDatas(new List<ServiceResponseProductData> { new ServiceResponseProductData
                {
                    ID = 501, CategoryID = 3, ImageURL = "x",
                    Models = new List<ServiceResponseProductModelData> { new ServiceResponseProductModelData
                    {
                        ID = 61,
                        Textures = new List<ServiceResponseProductModelTextureData> { new ServiceResponseProductModelTextureData { ID = 71 }, new ServiceResponseProductModelTextureData { ID = 72 } },
                        SubGroups = new List<ServiceResponseProductModelSubGroupData> { new ServiceResponseProductModelSubGroupData { ID = 81, Code = "seat" }, new ServiceResponseProductModelSubGroupData { ID = 82, Code = "leg" } },
                    } },
                } }, false));
                CDataBaseLocal database = new CDataBaseLocal();
                database.OpenDB("URI=file:" + Path.Combine(assets, "app.sqlite3"));
                // Both read paths are exercised: the batch call returns a dictionary keyed by
                // product ID, and fnGetReleaseData reads a single product.
                Products product = database.fnGetReleaseDataByIDs(new List<string> { "501" })["501"];
                Products single = database.fnGetReleaseData("501");
                database.CloseDB();

                // Whichever texture is picked, its model's sub-groups set up the shaders.
                Assert.Equal(2, product.ModelList[0].ModelMakeUPList[0].TextureList.Count);
                // The second make-up entry must list both textures too, not just the first.
                Assert.Equal(2, product.ModelList[0].ModelMakeUPList[1].TextureList.Count);
                // The single-product read is held to the same rule.
                Assert.Equal(2, single.ModelList[0].ModelMakeUPList[1].TextureList.Count);
            }
            finally
            {
                System.Environment.SetEnvironmentVariable("ENGINE_STREAMINGASSETSPATH", saved);
            }
        }
    }
}
