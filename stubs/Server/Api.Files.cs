// The replacement server's uploads (request kinds UploadFiles, GetCustomerUploadImages) kept in the "uploads" table
// and served under files/uploads/, and the plain stand-ins of plan scanning (ScanHouseLayoutDiagram answers a plan
// with no walls) and CAD conversion (IdentifyLayoutDwgToDxf answers a served blank DXF drawing) over those uploads.
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    public static partial class Api
    {
        // { CustomerID, ClientFileName } with one file: stores it; answers its name, server path and URL.
        public static object UploadFiles(Request r)
        {
            if (r.Files.Count == 0)
            {
                return Reply.Fail("没有上传的文件");
            }
            int customerID = (int?)r.Body["CustomerID"] ?? 0;
            JArray uploads = r.Store.Table(UploadBook.Table);
            JArray result = new JArray();
            foreach (Upload file in r.Files.Values)
            {
                string name = Path.GetFileName((string)r.Body["ClientFileName"] ?? "");
                name = string.IsNullOrEmpty(name) ? file.FileName : name;
                if (string.IsNullOrEmpty(Path.GetExtension(name)))
                {
                    name += Path.GetExtension(file.FileName);
                }
                string guid = Guid.NewGuid().ToString("N");
                string path = "uploads/" + customerID + "/" + guid + "/" + name;
                string url = r.Store.SaveFile(path, file.Data);
                Size? size = UploadBook.ImageSize(file.Data);
                uploads.Add(new JObject
                {
                    ["ID"] = r.Store.NextId(UploadBook.Table),
                    ["GUID"] = guid,
                    ["CustomerID"] = customerID,
                    ["Name"] = name,
                    ["Path"] = path,
                    ["Url"] = url,
                    ["IsImage"] = size != null,
                    ["Width"] = size?.Width ?? 0,
                    ["Height"] = size?.Height ?? 0,
                    ["CreatedOn"] = Listing.Now()
                });
                result.Add(new JObject { ["ClientFileName"] = name, ["ServerPathInfo"] = path, ["FileUrl"] = url });
            }
            r.Store.Save(UploadBook.Table);
            return Reply.Ok(new { Result = result });
        }

        // { CustomerID, PageIndex, PageSize }: the images the customer uploaded, newest first, one page.
        public static object GetCustomerUploadImages(Request r)
        {
            int customerID = (int?)r.Body["CustomerID"] ?? 0;
            var images = r.Store.Table(UploadBook.Table).Children<JObject>()
                .Where(u => (int)u["CustomerID"] == customerID && (bool)u["IsImage"])
                .OrderByDescending(u => (int)u["ID"])
                .Select(u => new JObject
                {
                    ["ID"] = u["ID"],
                    ["GUID"] = u["GUID"],
                    ["DownloadUrl"] = u["Url"],
                    ["DefaultWidth"] = u["Width"],
                    ["DefaultHeight"] = u["Height"],
                    ["CreateOn"] = u["CreatedOn"],
                    ["CategoryID"] = null,
                    ["Style"] = null,
                    ["DownloadUrlThumb"] = u["Url"],
                    ["Name"] = u["Name"]
                })
                .ToList();
            return Reply.ActionOk(new { UserImages = Listing.Page(images, r.Body) });
        }

        // ScanCoreHouseLayoutDiagramReqeustData of an uploaded plan image: a plan with no walls, and the image's URL.
        public static object ScanHouseLayoutDiagram(Request r)
        {
            JObject upload = UploadBook.ByPath(r.Store, (string)r.Body["TmpFileLocalPath"]);
            if (upload == null)
            {
                return Reply.Fail("户型图文件不存在");
            }
            string plan = JsonConvert.SerializeObject(new { PointList = new object[0], WallList = new object[0] });
            return Reply.Ok(new { Result = new { Json = plan, AppliedScanType = (int?)r.Body["ScanType"] ?? 0, ImageUrl = (string)upload["Url"] } });
        }

        // { TmpFileLocalPath } of an uploaded drawing: a served DXF beside it (an uploaded DXF itself; else a blank one).
        public static object IdentifyLayoutDwgToDxf(Request r)
        {
            JObject upload = UploadBook.ByPath(r.Store, (string)r.Body["TmpFileLocalPath"]);
            if (upload == null)
            {
                return Reply.Fail("CAD文件不存在");
            }
            string path = (string)upload["Path"];
            string url = path.EndsWith(".dxf", StringComparison.OrdinalIgnoreCase)
                ? (string)upload["Url"]
                : r.Store.SaveFile(Path.ChangeExtension(path, ".dxf"), Encoding.ASCII.GetBytes(UploadBook.BlankDxf));
            return Reply.Ok(new { Result = new { dxfFileURL = url } });
        }
    }

    /// <summary>
    /// The uploads table: rows by server path, and the pixel size of an uploaded image.
    /// </summary>
    public static class UploadBook
    {
        public const string Table = "uploads";

        // A minimal valid DXF drawing: an empty entities section.
        public const string BlankDxf = "0\r\nSECTION\r\n2\r\nENTITIES\r\n0\r\nENDSEC\r\n0\r\nEOF\r\n";

        public static JObject ByPath(Store store, string path)
        {
            return string.IsNullOrEmpty(path) ? null : store.Table(Table).Children<JObject>().FirstOrDefault(u => (string)u["Path"] == path);
        }

        public static Size? ImageSize(byte[] data)
        {
            try
            {
                using (MemoryStream stream = new MemoryStream(data))
                using (Image image = Image.FromStream(stream))
                {
                    return image.Size;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
