// The replacement server's house-layout solutions (request kinds SaveHouseLayoutSolution, GetHouseLayoutSolutions,
// GetHouseLayoutSolutionDetail, DeleteHouseLayoutSolution): rows of the "solutions" table, with the layout JSON and
// screenshots a save uploads stored under files/solutions/<ID>/ and served back at the URLs the replies carry.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
    public static partial class Api
    {
        // SaveHouseSolutionRequestData with its files (the layout JSON under JsonFileKey, screenshots under their
        // image file keys): creates the solution of that GUID or updates the customer's own; answers the stored
        // files' URLs by key, the client the solution is for and the solution's ID.
        public static object SaveHouseLayoutSolution(Request r)
        {
            JObject b = r.Body;
            string guid = (string)b["GUID"];
            int customerID = (int?)b["CutomerID"] ?? 0;
            if (string.IsNullOrEmpty(guid))
            {
                return Reply.Fail("方案GUID不能为空");
            }
            JArray solutions = r.Store.Table(SolutionBook.Table);
            JObject row = SolutionBook.ByGuid(r.Store, guid);
            if (row != null && (int)row["CustomerID"] != customerID)
            {
                return Reply.Fail("无权修改该方案");
            }
            Upload json;
            r.Files.TryGetValue((string)b["JsonFileKey"] ?? "", out json);
            if (json == null && row == null)
            {
                return Reply.Fail("缺少方案JSON文件 " + b["JsonFileKey"]);
            }
            string now = Listing.Now();
            if (row == null)
            {
                row = new JObject { ["ID"] = r.Store.NextId(SolutionBook.Table), ["GUID"] = guid, ["CustomerID"] = customerID, ["Status"] = 1, ["FavoriteCount"] = 0, ["CreatedOn"] = now };
                solutions.Add(row);
            }
            int id = (int)row["ID"];

            // Every uploaded file is stored by its key; the layout JSON carries the solution's ID as its id.
            Dictionary<string, string> urls = new Dictionary<string, string>();
            foreach (KeyValuePair<string, Upload> file in r.Files)
            {
                byte[] data = file.Value == json ? SolutionBook.WithId(json.Data, id) : file.Value.Data;
                urls[file.Key] = r.Store.SaveFile("solutions/" + id + "/" + file.Key + Path.GetExtension(file.Value.FileName), data);
            }
            if (json != null)
            {
                row["JsonUrl"] = urls[(string)b["JsonFileKey"]];
            }

            JArray oldImages = row["Images"] as JArray ?? new JArray();
            JArray images = new JArray();
            JArray rooms = new JArray();
            JArray products = new JArray();
            SolutionBook.AddImages(images, b["Images"], null, urls, oldImages);
            foreach (JObject room in (b["Rooms"] as JArray ?? new JArray()).Children<JObject>())
            {
                string roomGUID = (string)room["GUID"];
                SolutionBook.AddImages(images, room["Images"], roomGUID, urls, oldImages);
                rooms.Add(new JObject
                {
                    ["GUID"] = roomGUID,
                    ["Name"] = room["Name"],
                    ["RoomType"] = room["RoomType"],
                    ["StyleID"] = room["StyleID"],
                    ["ProductGroups"] = new JArray(),
                    ["TextureColorReplacementResults"] = new JArray((room["UploadTextureColorsReplacementResults"] as JArray ?? new JArray()).Children<JObject>()
                        .Select(t => new JObject { ["GUID"] = t["GUID"], ["TextureID"] = t["TextureID"], ["TargetGUIDs"] = t["TargetGUIDs"] }))
                });
                foreach (JObject p in (room["Products"] as JArray ?? new JArray()).Children<JObject>())
                {
                    products.Add(new JObject { ["GUID"] = p["GUID"], ["RoomGUID"] = roomGUID, ["PriceID"] = p["PriceID"], ["ProductID"] = p["ProductID"], ["Count"] = p["Count"] });
                }
            }

            // The client the solution is for: the one SolutionUserGUID names, made from SolutionUser when not stored yet.
            JObject client = ClientBook.ByGuid(r.Store, (string)b["SolutionUserGUID"]);
            if (client == null && b["SolutionUser"] is JObject user && !string.IsNullOrWhiteSpace((string)user["Name"]))
            {
                user["GUID"] = b["SolutionUserGUID"];
                client = ClientBook.Write(r.Store, customerID, null, user);
            }

            foreach (string field in new[] { "Name", "Description", "Introduction", "SolutionLayoutType", "DecorationStyle", "SolutionRangeType", "Authority", "ProviderType", "ProviderVersion", "IntentStatus", "SolutionUploadType" })
            {
                row[field] = b[field]?.DeepClone() ?? JValue.CreateNull();
            }
            row["ClientGUID"] = client?["GUID"];
            row["Images"] = images;
            row["Rooms"] = rooms;
            row["Products"] = products;
            row["UpdatedOn"] = now;
            r.Store.Save(SolutionBook.Table);
            return Reply.Ok(new
            {
                Result = new
                {
                    UploadedFileUrls = urls.Select(u => new { Key = u.Key, Url = u.Value }).ToList(),
                    SolutionUser = client == null ? null : new { SolutionUserID = (int)client["ID"], GUID = (string)client["GUID"] },
                    SolutionID = id
                }
            });
        }

        // GetHouseLayoutSolutionsRequestData: the solutions of SolutionCustomerID, else the signed-in customer's own
        // when IsListCustomerAllSolutions, else everyone's; of the asked authorities, statuses and provider, whose
        // name holds SolutionName; ordered as asked, one page.
        public static object GetHouseLayoutSolutions(Request r)
        {
            JObject b = r.Body;
            int? owner = (int?)b["SolutionCustomerID"] ?? ((bool?)b["IsListCustomerAllSolutions"] == true ? (int?)b["LoginCustomerID"] : null);
            int[] authorities = b["SolutionAuthorityTypes"]?.ToObject<int[]>();
            int[] statuses = b["Status"]?.ToObject<int[]>();
            int? provider = (int?)b["ProviderType"];
            IEnumerable<JObject> rows = r.Store.Table(SolutionBook.Table).Children<JObject>()
                .Where(s => owner == null || (int)s["CustomerID"] == owner)
                .Where(s => authorities == null || authorities.Length == 0 || authorities.Contains((int?)s["Authority"] ?? 0))
                .Where(s => statuses == null || statuses.Length == 0 || statuses.Contains((int)s["Status"]))
                .Where(s => provider == null || (int?)s["ProviderType"] == provider)
                .Where(s => Listing.Matches((string)b["SolutionName"], s, "Name"));
            // OrderBy 0 is the creation time and 1 the favourite count; other orders go by the last change.
            string order = (int?)b["OrderBy"] == 0 ? "CreatedOn" : (int?)b["OrderBy"] == 1 ? "FavoriteCount" : "UpdatedOn";
            Func<JObject, string> key = s => order == "FavoriteCount" ? ((int?)s[order] ?? 0).ToString("D10") : (string)s[order];
            rows = (bool?)b["IsOrderByDescending"] == true
                ? rows.OrderByDescending(key).ThenByDescending(s => (int)s["ID"])
                : rows.OrderBy(key).ThenBy(s => (int)s["ID"]);
            List<JObject> list = rows.ToList();
            return Reply.Ok(new { Result = new { RecordCount = list.Count, Solutions = Listing.Page(list, b).Select(s => SolutionBook.Summary(r.Store, s)).ToList() } });
        }

        // GetHouseLayoutSolutionDetailRequestData: the solution SolutionGUID names, with its JSON URL, rooms, products
        // and images.
        public static object GetHouseLayoutSolutionDetail(Request r)
        {
            JObject s = SolutionBook.ByGuid(r.Store, (string)r.Body["SolutionGUID"]);
            if (s == null)
            {
                return Reply.Fail("方案不存在");
            }
            JObject detail = new JObject
            {
                ["ID"] = s["ID"],
                ["CutomerID"] = s["CustomerID"],
                ["GUID"] = s["GUID"],
                ["Name"] = s["Name"],
                ["SolutionLayoutType"] = s["SolutionLayoutType"],
                ["DecorationStyle"] = s["DecorationStyle"],
                ["SolutionUserGUID"] = s["ClientGUID"],
                ["JsonUrl"] = SolutionBook.Link(r.Store, (string)s["JsonUrl"]),
                ["SolutionRangeType"] = s["SolutionRangeType"],
                ["Rooms"] = s["Rooms"],
                ["Products"] = s["Products"],
                ["Images"] = new JArray((s["Images"] as JArray ?? new JArray()).Children<JObject>().Select(i => new JObject(i)
                {
                    ["ImageURL"] = SolutionBook.Link(r.Store, (string)i["ImageURL"]),
                    ["SmallImageURL"] = SolutionBook.Link(r.Store, (string)i["SmallImageURL"])
                })),
                ["Authority"] = s["Authority"],
                ["Description"] = s["Description"],
                ["Introduction"] = s["Introduction"],
                ["FavouriteCount"] = s["FavoriteCount"],
                ["IsCustomerFavourite"] = IsSolutionFavorite(r.Store, (int?)r.Body["CustomerID"] ?? 0, (string)s["GUID"]),
                ["SummaryItem"] = SolutionBook.Summary(r.Store, s),
                ["ProviderType"] = s["ProviderType"],
                ["ProviderVersion"] = s["ProviderVersion"]
            };
            return Reply.Ok(new { Result = detail });
        }

        // DeleteHouseLayoutSolutionRequestData: removes the customer's solution GUID and its files.
        public static object DeleteHouseLayoutSolution(Request r)
        {
            JObject s = SolutionBook.ByGuid(r.Store, (string)r.Body["GUID"]);
            if (s == null || (int)s["CustomerID"] != ((int?)r.Body["CustomerID"] ?? 0))
            {
                return Reply.Fail("方案不存在");
            }
            s.Remove();
            r.Store.Save(SolutionBook.Table);
            string folder = Path.Combine(r.Store.Folder, "files", "solutions", ((int)s["ID"]).ToString());
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
            return Reply.Ok(new { Result = new { DeleteGUID = (string)s["GUID"] } });
        }
    }

    /// <summary>
    /// The solutions table: rows by GUID, their images from a save's upload, and the summary the lists carry.
    /// </summary>
    public static class SolutionBook
    {
        public const string Table = "solutions";

        public static JObject ByGuid(Store store, string guid)
        {
            return string.IsNullOrEmpty(guid) ? null : store.Table(Table).Children<JObject>().FirstOrDefault(s => (string)s["GUID"] == guid);
        }

        // The layout JSON with its id set to the solution's ID, as the program opens it; other text as it came.
        public static byte[] WithId(byte[] json, int id)
        {
            try
            {
                JObject layout = JObject.Parse(System.Text.Encoding.UTF8.GetString(json));
                layout["id"] = id;
                return System.Text.Encoding.UTF8.GetBytes(layout.ToString(Newtonsoft.Json.Formatting.None));
            }
            catch (Exception)
            {
                return json;
            }
        }

        // Adds the request's SaveRoomRequesImagesData: a file key gives its uploaded file's URL, else the URL sent, else
        // the URL the image had before.
        public static void AddImages(JArray images, JToken requested, string roomGUID, Dictionary<string, string> urls, JArray oldImages)
        {
            foreach (JObject image in (requested as JArray ?? new JArray()).Children<JObject>())
            {
                string guid = (string)image["GUID"];
                JObject old = oldImages.Children<JObject>().FirstOrDefault(o => (string)o["GUID"] == guid);
                images.Add(new JObject
                {
                    ["GUID"] = guid,
                    ["RoomGUID"] = roomGUID,
                    ["Type"] = image["Type"],
                    ["IsMainImage"] = image["IsMainImage"],
                    ["ImageURL"] = Url((string)image["ImageFileKey"], (string)image["ImageUrl"], urls, (string)old?["ImageURL"]),
                    ["SmallImageURL"] = Url((string)image["SmallImageFileKey"], (string)image["SmallImageUrl"], urls, (string)old?["SmallImageURL"]),
                    ["CloudRenderID"] = image["CloudRenderID"]
                });
            }
        }

        static string Url(string key, string sent, Dictionary<string, string> urls, string old)
        {
            string url;
            if (!string.IsNullOrEmpty(key) && urls.TryGetValue(key, out url))
            {
                return url;
            }
            return string.IsNullOrEmpty(sent) ? old : sent;
        }

        // A stored URL; a seeded row names its file under files/ by a relative path.
        public static string Link(Store store, string path)
        {
            return string.IsNullOrEmpty(path) || path.Contains("://") ? path : store.Url(path);
        }

        // GetHouseLayoutMutiData of a row.
        public static JObject Summary(Store store, JObject s)
        {
            List<JObject> images = (s["Images"] as JArray ?? new JArray()).Children<JObject>().ToList();
            JObject main = images.FirstOrDefault(i => (bool?)i["IsMainImage"] == true) ?? images.FirstOrDefault();
            JObject client = ClientBook.ByGuid(store, (string)s["ClientGUID"]);
            return new JObject
            {
                ["SolutionID"] = s["ID"],
                ["SolutionGUID"] = s["GUID"],
                ["SolutionCustomerID"] = s["CustomerID"],
                ["SolutionName"] = s["Name"],
                ["CreatedOn"] = s["CreatedOn"],
                ["UpdatedOn"] = s["UpdatedOn"],
                ["CreatedTime"] = s["CreatedOn"],
                ["MainImageFullName"] = Link(store, (string)main?["ImageURL"]),
                ["SmallImageFullName"] = Link(store, (string)main?["SmallImageURL"] ?? (string)main?["ImageURL"]),
                ["SolutionLayoutType"] = s["SolutionLayoutType"],
                ["DecorationStyle"] = s["DecorationStyle"],
                ["Status"] = s["Status"],
                ["Description"] = s["Description"],
                ["FavoriteCount"] = s["FavoriteCount"],
                ["Authority"] = s["Authority"],
                ["SolutionCustomerGUID"] = s["ClientGUID"],
                ["Introduction"] = s["Introduction"],
                ["SolutionRangeType"] = s["SolutionRangeType"],
                ["ProviderType"] = s["ProviderType"],
                ["ProviderVersion"] = s["ProviderVersion"],
                ["ClientName"] = client?["Name"],
                ["ClientPhoneNumber"] = client?["PhoneNumber"],
                ["ClientGUID"] = client?["GUID"],
                ["ClientID"] = client?["ID"]
            };
        }
    }
}
