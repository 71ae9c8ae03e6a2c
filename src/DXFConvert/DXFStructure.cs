using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace DXFConvert
{
    /// <summary>
    /// An ASCII DXF drawing: layer colours, block definitions and model-space entities, read by
    /// Load from the file named in the constructor. It is also kept as JSON with the plan.
    /// </summary>
    public class DXFStructure
    {
        public string FileName;

        /// <summary>
        /// Colour index (group code 62) of each layer in the LAYER table, by layer name.
        /// </summary>
        public Dictionary<string, int> LAYER = new Dictionary<string, int>();
        public Dictionary<string, BLOCK> BLOCKS = new Dictionary<string, BLOCK>();
        public DXFEntities ENTITIES = new DXFEntities();

        public DXFStructure(string fileName)
        {
            FileName = fileName;
        }

        /// <summary>
        /// Reads the file: a DXF is a list of group code and value line pairs, each record opening
        /// with code 0 and its type, sections opening with SECTION and the section name (code 2).
        /// </summary>
        public void Load()
        {
            string[] lines = ReadText().Split('\n');
            string section = null;
            string type = null;
            BLOCK block = null;
            List<KeyValuePair<int, string>> group = new List<KeyValuePair<int, string>>();
            for (int i = 0; i + 1 < lines.Length; i += 2)
            {
                int code = int.Parse(lines[i].Trim());
                string value = lines[i + 1].Trim();
                if (code != 0)
                {
                    group.Add(new KeyValuePair<int, string>(code, value));
                    continue;
                }

                // A code 0 ends the record before it.
                switch (type)
                {
                    case "SECTION":
                        section = DXFEntities.Text(group, 2);
                        break;
                    case "LAYER":
                        if (section == "TABLES")
                        {
                            LAYER[DXFEntities.Text(group, 2)] = (int)DXFEntities.Number(group, 62, 7);
                        }
                        break;
                    case "BLOCK":
                        block = new BLOCK { C2 = DXFEntities.Text(group, 2), C10 = DXFEntities.Number(group, 10, 0), C20 = DXFEntities.Number(group, 20, 0) };
                        BLOCKS[block.C2] = block;
                        break;
                    case "ENDBLK":
                        block = null;
                        break;
                    default:
                        if (section == "ENTITIES")
                        {
                            ENTITIES.Add(type, group);
                        }
                        else if (section == "BLOCKS" && block != null)
                        {
                            block.Add(type, group);
                        }
                        break;
                }
                if (value == "EOF")
                {
                    break;
                }
                type = value;
                group = new List<KeyValuePair<int, string>>();
            }
        }

        /// <summary>
        /// The file's text: UTF-8 from AutoCAD 2007 ($ACADVER AC1021) on, before that the ANSI code
        /// page the header names in $DWGCODEPAGE, for example ANSI_936 for Chinese layer names.
        /// </summary>
        private string ReadText()
        {
            byte[] bytes = File.ReadAllBytes(FileName);
            string header = Encoding.GetEncoding(28591).GetString(bytes);
            Match version = Regex.Match(header, @"\$ACADVER\s+1\s+AC(\d+)");
            if (!version.Success || int.Parse(version.Groups[1].Value) >= 1021)
            {
                return new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF');
            }
            Match page = Regex.Match(header, @"\$DWGCODEPAGE\s+3\s+ANSI_(\d+)");
            return Encoding.GetEncoding(page.Success ? int.Parse(page.Groups[1].Value) : 1252).GetString(bytes);
        }
    }
}
