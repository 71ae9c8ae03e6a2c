// The replacement server's render kinds: fees, sizes, submissions and their status, new resolutions, filtered
// images, panorama pages and tours. The renderer is a plain stand-in: a submission becomes finished on its second
// status poll with a blank image of the asked size. Billing answers unpaid: a size that costs coins is refused
// unless the customer's RenderCoinAccountBalance (table customers) covers it; a size with free images
// (FreeImageNum) costs nothing until the customer has used them.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Server
{
    public static partial class Api
    {
        public static object GetRenderFees(Request r)
        {
            return Reply.Ok(new { Result = r.Store.Table("renderFees") });
        }

        public static object GetRenderConfig(Request r)
        {
            int customerID = OutputWork.CustomerOf(r);
            JArray scales = new JArray();
            foreach (JObject scale in r.Store.Table("renderConfig"))
            {
                JObject copy = (JObject)scale.DeepClone();
                foreach (JObject resolution in copy["Resolution"])
                {
                    // FreeImageNum is what the customer has left of the size's free images; while some are left it costs nothing.
                    int left = OutputWork.FreeImagesLeft(r.Store, customerID, resolution);
                    resolution["FreeImageNum"] = left;
                    resolution["Coin"] = left > 0 ? 0 : OutputWork.RenderFee(r.Store, (int)resolution["ImageType"]);
                }
                scales.Add(copy);
            }
            JArray outside = new JArray();
            foreach (JObject row in r.Store.Table("renderOutsideImages"))
            {
                outside.Add(new JObject
                {
                    ["ID"] = row["ID"],
                    ["DisplayName"] = row["DisplayName"],
                    ["DefaultBrightness"] = row["DefaultBrightness"],
                    ["ButtonImageURL"] = OutputWork.BlankPng(r.Store, (string)row["ButtonImage"], 120, 80)
                });
            }
            return Reply.Ok(new { Result = new JObject { ["ImageScale"] = scales, ["OutsideImage"] = outside } });
        }

        public static object SubmitRender(Request r)
        {
            int customerID = (int?)r.Body["CustomerID"] ?? 0;
            JObject resolution = OutputWork.Resolution(r.Store, (int?)r.Body["ExportImageResolutionID"] ?? 0);
            if (resolution == null)
            {
                return Reply.Fail("未知的渲染尺寸");
            }
            bool free = OutputWork.FreeImagesLeft(r.Store, customerID, resolution) > 0;
            string refusal = free ? null : OutputWork.Charge(r.Store, customerID, OutputWork.RenderFee(r.Store, (int)resolution["ImageType"]));
            if (refusal != null)
            {
                return Reply.Fail(refusal);
            }
            JArray renders = r.Store.Table("renders");
            int pending = renders.Count(x => (int)x["CustomerID"] == customerID && (int)x["Status"] != 3);
            JObject render = OutputWork.NewRender(r.Store, customerID, resolution, 0);
            render["Free"] = free;
            render["SolutionGUID"] = r.Body["SolutionGUID"];
            render["RoomGUID"] = r.Body["RoomGUID"];
            render["ImageGUID"] = r.Body["ImageGUID"];
            render["LoadingImageServerPath"] = r.Body["LoadingImagePath"];
            // The scene the renderer would take is kept as a file beside its result.
            string input = "renders/" + render["ID"] + "/input.json";
            r.Store.SaveFile(input, Encoding.UTF8.GetBytes((string)r.Body["InputJson"] ?? ""));
            render["InputFile"] = input;
            renders.Add(render);
            r.Store.Save("renders");
            return Reply.Ok(new { Result = new { PendingProejectsCount = pending, RenderTaskID = (int)render["ID"] } });
        }

        public static object GetRenderProjectStatus(Request r)
        {
            int customerID = (int?)r.Body["CustomerID"] ?? 0;
            JArray result = new JArray();
            foreach (int id in (r.Body["RenderProjectIDList"] as JArray ?? new JArray()).Select(x => (int)x))
            {
                JObject render = OutputWork.FindRender(r.Store, customerID, id);
                if (render == null)
                {
                    result.Add(new JObject { ["ID"] = id, ["Status"] = 4, ["ErrorMessage"] = "未找到渲染任务" });
                    continue;
                }
                OutputWork.Advance(r.Store, render);
                result.Add(new JObject
                {
                    ["ID"] = id,
                    ["Status"] = render["Status"],
                    ["Progress"] = render["Progress"],
                    ["RenderCompleted"] = render["RenderCompleted"],
                    ["MaxStartTime"] = render["CreatedOn"],
                    ["ExportImageUrl"] = render["ExportImageUrl"],
                    ["ExportSmallImageUrl"] = render["ExportSmallImageUrl"],
                    ["ExportImageType"] = render["ExportImageType"],
                    ["PanoUrl"] = render["PanoUrl"],
                    ["UpdateResolutionRenderID"] = render["UpdateResolutionRenderID"],
                    ["LoadingImageServerPath"] = render["LoadingImageServerPath"]
                });
            }
            r.Store.Save("renders");
            return Reply.Ok(new { Result = result });
        }

        public static object GetValidResolutionForRenderID(Request r)
        {
            int customerID = (int?)r.Body["CustomerID"] ?? 0;
            JArray result = new JArray();
            foreach (int id in (r.Body["RenderIDs"] as JArray ?? new JArray()).Select(x => (int)x))
            {
                JObject render = OutputWork.FindRender(r.Store, customerID, id);
                List<int> valid = render == null ? new List<int>() : OutputWork.LargerResolutions(r.Store, render).Select(x => (int)x["ID"]).ToList();
                result.Add(new JObject { ["ID"] = id, ["ResolutionValid"] = new JArray(valid) });
            }
            return Reply.Ok(new { Result = result });
        }

        public static object RenderWithNewResolution(Request r)
        {
            int customerID = (int?)r.Body["CustomerID"] ?? 0;
            JObject original = OutputWork.FindRender(r.Store, customerID, (int?)r.Body["RenderID"] ?? 0);
            if (original == null || (int)original["Status"] != 3)
            {
                return Reply.Fail("未找到已完成的渲染图");
            }
            int resolutionID = (int?)r.Body["ExportImageResolutionID"] ?? 0;
            JObject resolution = OutputWork.LargerResolutions(r.Store, original).FirstOrDefault(x => (int)x["ID"] == resolutionID);
            if (resolution == null)
            {
                return Reply.Fail("该渲染图不能升级到此尺寸");
            }
            string refusal = OutputWork.Charge(r.Store, customerID, OutputWork.RenderFee(r.Store, (int)resolution["ImageType"]));
            if (refusal != null)
            {
                return Reply.Fail(refusal);
            }
            JObject render = OutputWork.NewRender(r.Store, customerID, resolution, (int)original["ID"]);
            render["SolutionGUID"] = original["SolutionGUID"];
            render["RoomGUID"] = original["RoomGUID"];
            render["ImageGUID"] = original["ImageGUID"];
            render["InputFile"] = original["InputFile"];
            r.Store.Table("renders").Add(render);
            r.Store.Save("renders");
            return Reply.Ok(new { Result = new { RenderTaskID = (int)render["ID"] } });
        }

        public static object GetRenderImages(Request r)
        {
            int customerID = (int?)r.Body["UserID"] ?? 0;
            List<JObject> images = r.Store.Table("renders").Cast<JObject>()
                .Where(x => (int)x["CustomerID"] == customerID && (int)x["Status"] == 3)
                .Select(x => new JObject
                {
                    ["ImageUrl"] = x["ExportImageUrl"],
                    ["SmallImageUrl"] = x["ExportSmallImageUrl"],
                    ["ImageType"] = 0,
                    ["CreateDate"] = x["RenderCompleted"],
                    ["ImageGUID"] = x["ImageGUID"],
                    ["ClientGUID"] = x["SolutionGUID"],
                    ["CloudRenderID"] = x["ID"],
                    ["Panourl"] = x["PanoUrl"]
                })
                .Concat(r.Store.Table("filteredImages").Cast<JObject>()
                    .Where(x => (int)x["CustomerID"] == customerID)
                    .Select(x => new JObject
                    {
                        ["ImageUrl"] = x["ImageURL"],
                        ["SmallImageUrl"] = x["SmallImageURL"],
                        ["ImageType"] = 1,
                        ["CreateDate"] = x["CreatedOn"],
                        ["ImageGUID"] = x["ImageGUID"],
                        ["ClientGUID"] = x["SolutionGUID"]
                    }))
                .OrderByDescending(x => (string)x["CreateDate"])
                .ToList();
            return Reply.Ok(new
            {
                Result = new JObject
                {
                    ["RecordCount"] = images.Count,
                    ["Images"] = new JArray(OutputWork.Page(images, (int?)r.Body["PageIndex"] ?? 1, (int?)r.Body["PageSize"] ?? 0))
                }
            });
        }

        public static object UpdateImageWithFilter(Request r)
        {
            string imageGUID = (string)r.Body["ImageGUID"];
            Upload big;
            Upload small;
            if (string.IsNullOrEmpty(imageGUID) || !r.Files.TryGetValue("BigImage", out big) || !r.Files.TryGetValue("SmallImage", out small))
            {
                return Reply.Fail("没有收到滤镜后的图片");
            }
            // Files are named by the names the request gives them ("<id>.jpg", "<id>_s.jpg").
            string folder = "filtered/" + imageGUID + "/";
            string imageUrl = r.Store.SaveFile(folder + OutputWork.FileName((string)r.Body["ImageStream"], imageGUID + ".jpg"), big.Data);
            string smallUrl = r.Store.SaveFile(folder + OutputWork.FileName((string)r.Body["SmallImageStream"], imageGUID + "_s.jpg"), small.Data);
            JArray rows = r.Store.Table("filteredImages");
            JObject row = rows.Cast<JObject>().FirstOrDefault(x => (string)x["ImageGUID"] == imageGUID);
            if (row == null)
            {
                row = new JObject { ["ImageGUID"] = imageGUID };
                rows.Add(row);
            }
            row["CustomerID"] = OutputWork.CustomerOf(r);
            row["SolutionGUID"] = r.Body["SolutionGUID"];
            row["ImageURL"] = imageUrl;
            row["SmallImageURL"] = smallUrl;
            row["CreatedOn"] = OutputWork.Now();
            r.Store.Save("filteredImages");
            return Reply.Ok(new { Result = new { ImageGUID = imageGUID, ImageURL = imageUrl, SmallImageURL = smallUrl } });
        }

        public static object RenderHousePanorama(Request r)
        {
            string imageUrl = (string)r.Body["ImageURL"];
            if (string.IsNullOrEmpty(imageUrl))
            {
                return Reply.Fail("没有全景图片");
            }
            string guid = string.IsNullOrEmpty((string)r.Body["ImageGUID"]) ? Guid.NewGuid().ToString("N") : (string)r.Body["ImageGUID"];
            string page = "<img src=\"" + WebUtility.HtmlEncode(imageUrl) + "\" style=\"width:100%\">";
            string url = r.Store.SaveFile("panoramas/" + guid + ".html", OutputWork.Html("全景图", page));
            r.Store.Table("panoramaPages").Add(new JObject
            {
                ["ImageGUID"] = guid,
                ["CustomerID"] = r.Body["CustomerID"],
                ["ImageURL"] = imageUrl,
                ["PageURL"] = url,
                ["CreatedOn"] = OutputWork.Now()
            });
            r.Store.Save("panoramaPages");
            return Reply.Ok(new { Result = url, ErrorCode = (string)null });
        }

        public static object GenerateKrPanoNavUrl(Request r)
        {
            int customerID = (int?)r.Body["CustomerID"] ?? 0;
            JArray images = r.Body["PanoImages"] as JArray;
            if (images == null || images.Count == 0)
            {
                return Reply.Fail("没有可漫游的全景图");
            }
            StringBuilder page = new StringBuilder();
            page.Append("<h1>" + WebUtility.HtmlEncode((string)r.Body["PanoNavName"] ?? "") + "</h1>");
            foreach (JToken image in images)
            {
                JObject render = OutputWork.FindRender(r.Store, customerID, (int?)image["CloudRenderID"] ?? 0);
                string target = (string)render?["PanoUrl"] ?? (string)render?["ExportImageUrl"] ?? (string)image["SmallImageUrl"] ?? "";
                page.Append("<a href=\"" + WebUtility.HtmlEncode(target) + "\"><img src=\"" + WebUtility.HtmlEncode((string)image["SmallImageUrl"] ?? "") + "\" height=\"120\">"
                    + WebUtility.HtmlEncode((string)image["RoomTypeName"] ?? "") + "</a> ");
            }
            JArray tours = r.Store.Table("panoramaTours");
            int id = r.Store.NextId("panoramaTours");
            string url = r.Store.SaveFile("tours/" + id + ".html", OutputWork.Html((string)r.Body["PanoNavName"] ?? "全屋漫游", page.ToString()));
            tours.Add(new JObject
            {
                ["ID"] = id,
                ["CustomerID"] = customerID,
                ["SolutionGUID"] = r.Body["SolutionGUID"],
                ["PanoNavName"] = r.Body["PanoNavName"],
                ["PanoNavStyle"] = r.Body["PanoNavStyle"],
                ["FrontCoverImageUrl"] = r.Body["FrontCoverImageUrl"],
                ["BackGroundMusicID"] = r.Body["BackGroundMusicID"],
                ["PanoImages"] = images,
                ["URL"] = url,
                ["CreatedOn"] = OutputWork.Now()
            });
            r.Store.Save("panoramaTours");
            return Reply.Ok(new { Result = url });
        }
    }

    /// <summary>
    /// The work behind the render, quotation and export kinds: fees and coins, the render stand-in, blank files, pages.
    /// </summary>
    static partial class OutputWork
    {
        public static string Now()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        public static int CustomerOf(Request r)
        {
            return (int?)r.Body["CustomerID"] ?? 0;
        }

        /// <summary>
        /// The coin price of a render image type (table renderFees); a type it does not list costs nothing.
        /// </summary>
        public static double RenderFee(Store store, int imageType)
        {
            JToken fee = store.Table("renderFees").FirstOrDefault(x => (int)x["ImageType"] == imageType);
            return fee == null ? 0 : (double)fee["Price"];
        }

        /// <summary>
        /// How many of a size's free images (its FreeImageNum in renderConfig, shared by the sizes of its image type)
        /// the customer has not used yet.
        /// </summary>
        public static int FreeImagesLeft(Store store, int customerID, JObject resolution)
        {
            int used = store.Table("renders").Count(x => (int)x["CustomerID"] == customerID && (bool?)x["Free"] == true && (int)x["ExportImageType"] == (int)resolution["ImageType"]);
            return Math.Max(0, ((int?)Resolution(store, (int)resolution["ID"])["FreeImageNum"] ?? 0) - used);
        }

        /// <summary>
        /// Takes a fee from the customer's render coins, or gives the refusal when the balance falls short.
        /// </summary>
        public static string Charge(Store store, int customerID, double fee)
        {
            if (fee <= 0)
            {
                return null;
            }
            JObject customer = store.Table("customers").Cast<JObject>().FirstOrDefault(x => (int?)x["CustomerID"] == customerID);
            double balance = (double?)customer?["RenderCoinAccountBalance"] ?? 0;
            if (balance < fee)
            {
                return "您的渲染币不足，请充值后重试（需要" + fee + "渲染币，余额" + balance + "）";
            }
            customer["RenderCoinAccountBalance"] = balance - fee;
            store.Save("customers");
            return null;
        }

        /// <summary>
        /// A resolution of the render sizes (table renderConfig) by its ID, with its scale's Type; null if none.
        /// </summary>
        public static JObject Resolution(Store store, int resolutionID)
        {
            foreach (JObject scale in store.Table("renderConfig"))
            {
                foreach (JObject resolution in scale["Resolution"])
                {
                    if ((int)resolution["ID"] == resolutionID)
                    {
                        JObject found = (JObject)resolution.DeepClone();
                        found["ScaleType"] = scale["Type"];
                        return found;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The sizes of a finished render's scale that are larger than it: those it can be rendered again at.
        /// </summary>
        public static List<JObject> LargerResolutions(Store store, JObject render)
        {
            if ((int)render["Status"] != 3)
            {
                return new List<JObject>();
            }
            long pixels = (long)render["Width"] * (long)render["Height"];
            return store.Table("renderConfig").Where(s => (int)s["Type"] == (int)render["ScaleType"])
                .SelectMany(s => s["Resolution"].Cast<JObject>())
                .Where(x => (long)x["Width"] * (long)x["Height"] > pixels)
                .ToList();
        }

        public static JObject NewRender(Store store, int customerID, JObject resolution, int updateOf)
        {
            return new JObject
            {
                ["ID"] = store.NextId("renders"),
                ["CustomerID"] = customerID,
                ["ResolutionID"] = resolution["ID"],
                ["ScaleType"] = resolution["ScaleType"] ?? Resolution(store, (int)resolution["ID"])["ScaleType"],
                ["ExportImageType"] = resolution["ImageType"],
                ["Width"] = resolution["Width"],
                ["Height"] = resolution["Height"],
                ["Status"] = 0,
                ["Progress"] = 0,
                ["Polls"] = 0,
                ["UpdateResolutionRenderID"] = updateOf,
                ["CreatedOn"] = Now()
            };
        }

        public static JObject FindRender(Store store, int customerID, int id)
        {
            return store.Table("renders").Cast<JObject>().FirstOrDefault(x => (int)x["ID"] == id && (int)x["CustomerID"] == customerID);
        }

        /// <summary>
        /// One status poll of the render stand-in: the first finds the job rendering (2), the second finishes it
        /// (3, as the program reads it) with a blank image of its size, a 608-wide thumbnail and, for a panorama
        /// (image type 3), a page showing it.
        /// </summary>
        public static void Advance(Store store, JObject render)
        {
            if ((int)render["Status"] == 3)
            {
                return;
            }
            int polls = (int)render["Polls"] + 1;
            render["Polls"] = polls;
            if (polls < 2)
            {
                render["Status"] = 2;
                render["Progress"] = 50;
                return;
            }
            int width = (int)render["Width"];
            int height = (int)render["Height"];
            string folder = "renders/" + render["ID"] + "/";
            render["ExportImageUrl"] = BlankPng(store, folder + "image.png", width, height);
            render["ExportSmallImageUrl"] = BlankPng(store, folder + "small.png", 608, Math.Max(1, height * 608 / width));
            if ((int)render["ExportImageType"] == 3)
            {
                render["PanoUrl"] = store.SaveFile(folder + "pano.html", Html("全景图", "<img src=\"image.png\" style=\"width:100%\">"));
            }
            render["Status"] = 3;
            render["Progress"] = 100;
            render["RenderCompleted"] = Now();
        }

        /// <summary>
        /// Writes a white PNG of the given size under files/ (once) and gives its URL.
        /// </summary>
        public static string BlankPng(Store store, string relativePath, int width, int height)
        {
            if (store.LocalFile("files/" + relativePath) != null)
            {
                return store.Url(relativePath);
            }
            using (Bitmap bitmap = new Bitmap(width, height))
            using (Graphics g = Graphics.FromImage(bitmap))
            using (MemoryStream png = new MemoryStream())
            {
                g.Clear(Color.White);
                bitmap.Save(png, ImageFormat.Png);
                return store.SaveFile(relativePath, png.ToArray());
            }
        }

        public static byte[] Html(string title, string body)
        {
            return Encoding.UTF8.GetBytes("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + WebUtility.HtmlEncode(title) + "</title></head><body>" + body + "</body></html>");
        }

        /// <summary>
        /// A plain file name from a name the client gives, or the fallback.
        /// </summary>
        public static string FileName(string name, string fallback)
        {
            name = string.IsNullOrEmpty(name) ? "" : Path.GetFileName(name);
            return name.Length == 0 || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 ? fallback : name;
        }

        /// <summary>
        /// One page of rows; pages count from 1 and a size of 0 gives all rows.
        /// </summary>
        public static IEnumerable<T> Page<T>(IEnumerable<T> rows, int pageIndex, int pageSize)
        {
            return pageSize <= 0 ? rows : rows.Skip((Math.Max(pageIndex, 1) - 1) * pageSize).Take(pageSize);
        }
    }
}
