// The replacement server's store: JSON tables (one file each) and uploaded or generated files in its data folder,
// which survive restarts. A first start copies the shipped seed/ folder (catalogue, versions) into the data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    public sealed class Store
    {
        readonly Dictionary<string, JArray> tables = new Dictionary<string, JArray>();
        public readonly string Folder;
        public readonly string BaseUrl;

        public Store(string folder, string baseUrl)
        {
            Folder = Path.GetFullPath(folder);
            BaseUrl = baseUrl;
            Directory.CreateDirectory(Path.Combine(Folder, "files"));
            string seed = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "seed");
            if (Directory.Exists(seed))
            {
                foreach (string file in Directory.GetFiles(seed, "*", SearchOption.AllDirectories))
                {
                    string target = Path.Combine(Folder, file.Substring(seed.Length + 1));
                    if (!File.Exists(target))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(target));
                        File.Copy(file, target);
                    }
                }
            }
        }

        /// <summary>
        /// The rows of a table (data/&lt;name&gt;.json), loaded once; change them, then call Save(name).
        /// </summary>
        public JArray Table(string name)
        {
            JArray rows;
            if (!tables.TryGetValue(name, out rows))
            {
                string file = Path.Combine(Folder, name + ".json");
                rows = File.Exists(file) ? JArray.Parse(File.ReadAllText(file)) : new JArray();
                tables[name] = rows;
            }
            return rows;
        }

        public void Save(string name)
        {
            File.WriteAllText(Path.Combine(Folder, name + ".json"), Table(name).ToString(Formatting.Indented));
        }

        /// <summary>
        /// The next free integer of a table's id field.
        /// </summary>
        public int NextId(string name, string idField = "ID")
        {
            return Table(name).Select(r => (int?)r[idField] ?? 0).DefaultIfEmpty(0).Max() + 1;
        }

        /// <summary>
        /// Stores a file under files/ and gives the URL that serves it.
        /// </summary>
        public string SaveFile(string relativePath, byte[] data)
        {
            string file = Path.Combine(Folder, "files", relativePath.Replace('\\', '/'));
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllBytes(file, data);
            return Url(relativePath);
        }

        /// <summary>
        /// The URL of a file stored under files/.
        /// </summary>
        public string Url(string relativePath)
        {
            return BaseUrl + "files/" + string.Join("/", relativePath.Replace('\\', '/').Split('/').Select(Uri.EscapeDataString));
        }

        /// <summary>
        /// The stored file a served path names (files/...), or null.
        /// </summary>
        public string LocalFile(string path)
        {
            if (!path.StartsWith("files/") || path.Contains(".."))
            {
                return null;
            }
            string file = Path.Combine(Folder, path);
            return File.Exists(file) ? file : null;
        }
    }

    /// <summary>
    /// Reply shapes as the client reads them: IsOperationSuccess with ErrorMessage, or ActionResult.Result.
    /// </summary>
    public static class Reply
    {
        public static JObject Ok(object fields = null)
        {
            JObject reply = fields == null ? new JObject() : JObject.FromObject(fields);
            reply["IsOperationSuccess"] = true;
            reply["ErrorMessage"] = null;
            return reply;
        }

        public static JObject ActionOk(object fields = null)
        {
            JObject reply = fields == null ? new JObject() : JObject.FromObject(fields);
            reply["ActionResult"] = new JObject { ["Result"] = "Success", ["Message"] = null };
            return reply;
        }

        public static JObject Fail(string message)
        {
            return new JObject
            {
                ["IsOperationSuccess"] = false,
                ["ErrorMessage"] = message,
                ["ActionResult"] = new JObject { ["Result"] = "Fail", ["Message"] = message }
            };
        }
    }
}
