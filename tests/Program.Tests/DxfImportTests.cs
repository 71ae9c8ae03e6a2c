/*
 * Imports a small DXF drawing through DrawRoomScript.LoadDXF and checks that two parallel faces on
 * the wall layer become one wall, and that a text file which is not DXF is refused. First the test
 * points ENGINE_STREAMINGASSETSPATH at a temporary copy of the repo's PCDatabase.sql and adds
 * three products to it. It then builds by hand the scene objects and prefabs the import reaches
 * for. It starts LoadDXF as a coroutine, steps the engine until the callback answers, and reads
 * the result from ShareMethods.currentProgramData and the CAD layer objects; Dispose restores the
 * environment variable the test changed.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Being in the "Engine" collection means xUnit never runs this class in parallel with the
    /// other engine tests, which share the same static scene state.
    /// </summary>
    [Collection("Engine")]
    public class DxfImportTests : System.IDisposable
    {
        /// <summary>
        /// xUnit constructs the class once per test, so this holds the value from before the test
        /// changed it, or null if the variable was unset.
        /// </summary>
        private readonly string savedStreamingAssets = System.Environment.GetEnvironmentVariable("ENGINE_STREAMINGASSETSPATH");

        public void Dispose()
        {
            // Passing null removes the variable again when it was unset before the test.
            System.Environment.SetEnvironmentVariable("ENGINE_STREAMINGASSETSPATH", savedStreamingAssets);
        }

        /// <summary>
        /// CallerFilePath fills here with this source file's compile-time path. For
        /// tests/Program.Tests/DxfImportTests.cs the directory is tests/Program.Tests, two levels
        /// up is the repository root, and the result is that root's StreamingAssets folder.
        /// </summary>
        private static string RepoStreamingAssets([System.Runtime.CompilerServices.CallerFilePath] string here = "")
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(here), "..", "..", "StreamingAssets"));
        }

        // A wall drawn as its two faces 200 apart on a wall layer, and a dimension line on another layer.
        private static readonly string[] Drawing =
        {
            "0", "SECTION", "2", "ENTITIES",
            "0", "LINE", "8", "A-wall", "10", "0", "20", "0", "11", "5000", "21", "0",
            "0", "LINE", "8", "A-wall", "10", "0", "20", "200", "11", "5000", "21", "200",
            "0", "LINE", "8", "A-dim", "10", "0", "20", "-500", "11", "5000", "21", "-500",
            "0", "ENDSEC", "0", "EOF",
        };

        [Fact]
        public void LoadsDxfFromUrlAndTurnsWallFacesIntoAWall()
        {
            // The product cache holds the default door, sliding door and window the import places, so it asks the server for none.
            string assets = Path.Combine(Path.GetTempPath(), "dxf-tests-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(assets);
            // The database copy goes into a fresh GUID-named folder, so the products inserted next
            // land in a throwaway file and not in the repository's copy.
            File.Copy(Path.Combine(RepoStreamingAssets(), "PCDatabase.sql"), Path.Combine(assets, "PCDatabase.sql"));
            System.Environment.SetEnvironmentVariable("ENGINE_STREAMINGASSETSPATH", assets);
            new PCDatabase().insertProductByServiceResponseDatas(new[] { 141934, 140771, 141161 }.Select(id => new ServiceResponseProductData { ID = id, CategoryID = 1, ImageURL = "x" }).ToList(), false);
            string path = Path.GetTempFileName();
            // DXF is read as alternating group-code and value lines: 0 starts an entity, 8 names
            // its layer, and 10/20 and 11/21 are its start and end X/Y. The pairs are joined with
            // CRLF, with a final CRLF after EOF.
            File.WriteAllText(path, string.Join("\r\n", Drawing) + "\r\n");

            // The scene parts the import goes through, and the prefabs it draws points and walls from.
            GameObject anchor = new GameObject("HouseAnchor");
            // This is the component whose LoadDXF is under test; its anchor object is handed to
            // GlobalObject below as the house anchor.
            DrawRoomScript draw = anchor.AddComponent<DrawRoomScript>();
            // The import writes its DXF text, walls and points into this static plan, which the
            // assertions read afterwards.
            ShareMethods.currentProgramData = HouseLayoutSolutionDto.createHouseLayoutSolution(1, System.Guid.NewGuid().ToString());
            new GameObject("DXFToCyleLix").AddComponent<DXFToCyleLix>();
            new GameObject("DrawHouseV2SenseController").AddComponent<DrawHouseV2SenseController>();
            new GameObject("DrawLineTo2D").AddComponent<DrawLineTo2D>();
            new GameObject("DrawHouseImage").AddComponent<DrawHouseImage>();
            new GameObject("CSencesController").AddComponent<CSencesController>();
            new GameObject("UnityToPC").AddComponent<UnityToPC>();
            new GameObject("CUserInterface").AddComponent<CUserInterface>();
            // Disabled before any engine step, so the per-frame calls skip it.
            new GameObject("CHouse3D").AddComponent<CHouse3D>().enabled = false;
            new GameObject("GlobalObject").AddComponent<GlobalObject>()._houseAnchor = anchor;
            draw.pointPrefab = new GameObject("PointPrefab");
            draw.pointPrefab.AddComponent<UISprite>();
            draw.pointPrefab.AddComponent<BoxCollider>();
            // The wall prefab: its mesh, the length label on Sprite_B, the outline Sprite_A and the click BOX.
            draw.wallPrefab = new GameObject("WallPrefab");
            draw.wallPrefab.AddComponent<MeshFilter>();
            draw.wallPrefab.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Diffuse"));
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
            // Find looks only at direct children, so Sprite_B has to be parented already, which
            // the loop above ensures.
            label.transform.SetParent(draw.wallPrefab.transform.Find("Sprite_B"));
            new GameObject("ShareMethods").AddComponent<ShareMethods>().enabled = false;
            // The main window's panels, as UIBaseManger finds them under itself; the home mode leaves the left menu shut.
            draw.AppCurrentMode = AppMode.HomeMode;
            GameObject ui = new GameObject("FontPanel");
            new GameObject("SetCameraScalePanel").AddComponent<SetCameraScalePanel>().transform.SetParent(ui.transform);
            new GameObject("TopOpratePanel").AddComponent<TopOpratePanel>().transform.SetParent(ui.transform);
            new GameObject("RightBottomPanel").AddComponent<RightBottomPanel>().transform.SetParent(ui.transform);
            ui.AddComponent<UIBaseManger>().NewBulidTipPanel = new GameObject("NewBulidTipPanel").AddComponent<UIBase>();
            // One step before the import, so the components added above get their first frame.
            Engine.Step(0.02f);

            bool? loaded = null;
            // LoadDXF is a coroutine; its callback sets loaded to true or false, and the wait
            // below stops at the first answer.
            draw.StartCoroutine(draw.LoadDXF(ok => loaded = ok, "file://" + path));
            // At most 500 steps of 0.02 s, which is ten seconds of engine time. The 5 ms sleep
            // gives wall-clock time to any read that does not advance with Engine.Step.
            for (int i = 0; i < 500 && loaded == null; i++)
            {
                Engine.Step(0.02f);
                System.Threading.Thread.Sleep(5);
            }

            // Assert.True on a nullable bool also fails on null, so a load that never answered
            // fails here.
            Assert.True(loaded);
            Assert.Contains("A-wall", ShareMethods.currentProgramData.dxfDataJsonString);
            // A scale of 0.1 maps drawing units to scene units, so 5000 becomes 500 and 200
            // becomes 20.
            Assert.Equal(0.1f, draw.CADParentGObj.transform.localScale.x, 3);
            Assert.True(draw.CADParentGObj.GetLayer("A-wall").gameObject.activeSelf);
            // The dimension layer's object exists but is inactive; only the wall layer shows.
            Assert.False(draw.CADParentGObj.GetLayer("A-dim").gameObject.activeSelf);
            // The two faces become one wall on their centre line, 500 long.
            Assert.Single(ShareMethods.currentProgramData.WallList);
            Assert.Equal(2, ShareMethods.currentProgramData.PointList.Count);
            // The faces at y 0 and y 200 give a centre line at 100, which is 10 at scale 0.1,
            // checked to one decimal.
            Assert.All(ShareMethods.currentProgramData.PointList, p => Assert.Equal(10f, p.y, 1));
            // 5000 × 0.1 = 500. Abs is used because either end point may come first in the list.
            Assert.Equal(500f, System.Math.Abs(ShareMethods.currentProgramData.PointList[0].x - ShareMethods.currentProgramData.PointList[1].x), 1);

            // A text file that does not read as DXF fails as a file that cannot be fetched.
            File.WriteAllText(path, "a shopping list\r\nmilk\r\n");
            // Cleared so that the wait below stops only on the second load's own answer.
            loaded = null;
            draw.StartCoroutine(draw.LoadDXF(ok => loaded = ok, "file://" + path));
            for (int i = 0; i < 500 && loaded == null; i++)
            {
                Engine.Step(0.02f);
                System.Threading.Thread.Sleep(5);
            }
            // As with Assert.True, a null answer also fails here.
            Assert.False(loaded);
        }
    }
}
