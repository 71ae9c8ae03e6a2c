using System.IO;
using System.Linq;
using System.Text;
using DXFConvert;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    public class DxfImportTests
    {
        // A wall layer with a closed 5 x 4 m polyline, and a door block (a leaf line and its swing
        // arc, base point (100, 0)) inserted on a window layer turned by 90 degrees.
        private static readonly string[] Drawing =
        {
            "0", "SECTION", "2", "TABLES", "0", "TABLE", "2", "LAYER",
            "0", "LAYER", "2", "A-wall", "62", "1", "0", "ENDTAB", "0", "ENDSEC",
            "0", "SECTION", "2", "BLOCKS",
            "0", "BLOCK", "8", "0", "2", "DOOR", "10", "100.0", "20", "0.0",
            "0", "LINE", "8", "0", "10", "100", "20", "0", "11", "1000", "21", "0",
            "0", "ARC", "8", "0", "10", "100", "20", "0", "40", "900", "50", "0", "51", "90",
            "0", "ENDBLK", "0", "ENDSEC",
            "0", "SECTION", "2", "ENTITIES",
            "0", "LWPOLYLINE", "8", "A-wall", "90", "4", "70", "1",
            "10", "0", "20", "0", "10", "5000", "20", "0", "10", "5000", "20", "4000", "10", "0", "20", "4000",
            "0", "INSERT", "8", "A-window", "2", "DOOR", "10", "2000", "20", "4000", "50", "90",
            "0", "ENDSEC", "0", "EOF",
        };

        private static string Write(string[] lines, Encoding encoding)
        {
            string path = Path.GetTempFileName();
            File.WriteAllText(path, string.Join("\r\n", lines) + "\r\n", encoding);
            return path;
        }

        private static bool Near(Vector3 a, Vector3 b)
        {
            return Vector3.Distance(a, b) < 0.01f;
        }

        [Fact]
        public void DrawsLayersPolylinesAndBlocksAndRedrawsFromSavedJson()
        {
            DXFStructure dxf = new DXFStructure(Write(Drawing, new UTF8Encoding(false)));
            dxf.Load();
            // Kept with the plan as JSON and read back when the plan opens again.
            DXFStructure saved = JsonConvert.DeserializeObject<DXFStructure>(JsonConvert.SerializeObject(dxf));

            GoView view = new GameObject("CADParentGObj").AddComponent<GoView>();
            view.Set(saved);

            // One child per layer, "0" being the layer of the block's contents.
            Assert.Equal(new[] { "0", "A-wall", "A-window" }, Enumerable.Range(0, view.transform.childCount).Select(i => view.transform.GetChild(i).name).OrderBy(n => n));
            Assert.Equal(Color.red, view.GetLayer("A-wall").color);
            Assert.Equal(new[] { 0f, 5000f, 0f, 4000f }, new[] { view.MinX, view.MaxX, view.MinY, view.MaxY });

            // The closed polyline gives four two-point segments, the last one back to the start.
            LineRenderer[] walls = view.GetLayer("A-wall").GetComponentsInChildren<LineRenderer>();
            Assert.Equal(4, walls.Length);
            Assert.All(walls, w => Assert.Equal(2, w.positionCount));
            Assert.True(Near(walls[3].GetPosition(0), new Vector3(0, 4000, 0)) && Near(walls[3].GetPosition(1), Vector3.zero));

            // The insert sits so that the block's base point lands on (2000, 4000) after turning.
            Transform door = view.GetLayer("A-window").transform.Find("Insert_DOOR");
            Assert.True(Near(door.localPosition, new Vector3(2000, 3900, 0)));
            Assert.Equal(90f, door.localRotation.eulerAngles.z, 3);
            LineRenderer swing = door.Find("GoArc").GetComponent<LineRenderer>();
            Assert.True(Near(swing.GetPosition(0), new Vector3(1000, 0, 0)));
            Assert.True(Near(swing.GetPosition(swing.positionCount - 1), new Vector3(100, 900, 0)));
        }

        [Fact]
        public void ReadsLayerNamesInTheHeadersCodePageBefore2007()
        {
            // 墙 in code page 936 is also a valid UTF-8 byte pair, so only the header can tell.
            string[] lines = new[] { "0", "SECTION", "2", "HEADER", "9", "$ACADVER", "1", "AC1018", "9", "$DWGCODEPAGE", "3", "ANSI_936", "0", "ENDSEC",
                "0", "SECTION", "2", "ENTITIES", "0", "LINE", "8", "墙", "10", "0", "20", "0", "11", "1000", "21", "0", "0", "ENDSEC", "0", "EOF" };
            DXFStructure dxf = new DXFStructure(Write(lines, Encoding.GetEncoding(936)));
            dxf.Load();

            Assert.Equal("墙", dxf.ENTITIES.Lines.Single().C8);
        }
    }
}
