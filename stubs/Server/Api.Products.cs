// The replacement server's product kinds: search by filters and text with paging, search by image (ranked by the
// colour histograms of the uploaded image and the products' images), the customer's own products by category,
// summaries, details with models and prices, parents, sale prices, recommendations and model QC reports.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
    public static partial class Api
    {
        /// <summary>
        /// Products matching the request's menu, categories, text and filters, in the asked order, one page.
        /// </summary>
        public static object GetProducts(Request r)
        {
            return ProductPage(r, Catalogue.Query(r.Store, r.Body), null);
        }

        /// <summary>
        /// Products matching the filters, ranked by how alike their images are to the uploaded one (SearchImagePath,
        /// the server path UploadFiles gave), one page, with all ranked IDs.
        /// </summary>
        public static object GetProductsByImage(Request r)
        {
            // The shipped images are served first, so a search before any product list ranks them too.
            Catalogue.Prepare(r.Store);
            string image = ProductImages.Resolve(r.Store, Catalogue.Str(r.Body, "SearchImagePath"));
            if (image == null)
            {
                return Reply.Fail("未找到搜索的图片");
            }
            double[] wanted = ProductImages.Histogram(File.ReadAllBytes(image));
            List<JObject> ranked = Catalogue.Query(r.Store, r.Body)
                .Select(p => new { Product = p, File = Path.Combine(r.Store.Folder, "files", (string)p["Image"] ?? "") })
                .Where(x => File.Exists(x.File))
                .OrderByDescending(x => ProductImages.Similarity(wanted, ProductImages.HistogramOf(x.File)))
                .Select(x => x.Product).ToList();
            return ProductPage(r, ranked, ranked.Select(p => (long)(int)p["ID"]).ToList());
        }

        /// <summary>
        /// The customer's own products of a B and/or C category (0 all), one page.
        /// </summary>
        public static object GetCustomerMiniProducts(Request r)
        {
            int customerID = Catalogue.Int(r.Body, "CustomerID");
            int b = Catalogue.Int(r.Body, "CategoryBID");
            int c = Catalogue.Int(r.Body, "CategoryCID");
            List<JObject> own = Catalogue.Products(r.Store).Where(p => customerID != 0 && (int)p["CustomerID"] == customerID
                && (c == 0 || (int)p["CategoryID"] == c) && (b == 0 || Catalogue.ParentOf(r.Store, (int)p["CategoryID"]) == b))
                .OrderByDescending(p => (string)p["PublishDate"]).ToList();
            return ProductPage(r, own, null);
        }

        /// <summary>
        /// Summaries (ProductSummariesData) of the products a search finds, one page.
        /// </summary>
        public static object GetProductSummaries(Request r)
        {
            List<JObject> found = Catalogue.Query(r.Store, r.Body);
            List<JObject> page = Catalogue.Page(found, Catalogue.Int(r.Body, "PageIndex"), Catalogue.Int(r.Body, "PageSize"));
            return Reply.Ok(new { Result = new { RecordCount = found.Count, Products = page.Select(p => Summary(r, p)) } });
        }

        /// <summary>
        /// The asked products with their models and prices; IDs the customer can't see are left out.
        /// </summary>
        public static object GetProductDetails(Request r)
        {
            int customerID = Catalogue.Int(r.Body, "CustomerID");
            List<int> ids = (Catalogue.Field(r.Body, "ProductIDs") as JArray ?? new JArray()).Select(t => int.TryParse((string)t, out int id) ? id : 0).ToList();
            List<JObject> products = ids.Select(id => Catalogue.Visible(r.Store, customerID).FirstOrDefault(p => (int)p["ID"] == id)).Where(p => p != null)
                .Select(p => Catalogue.ProductReply(r.Store, p, customerID, true)).ToList();
            return Reply.Ok(new { Result = new { Products = products, RecordCount = products.Count } });
        }

        /// <summary>
        /// The asked products' models (Products[i].Models), as the details give them.
        /// </summary>
        public static object GetProductModels(Request r)
        {
            return GetProductDetails(r);
        }

        /// <summary>
        /// The asked products' prices (Products[i].Prices), as the details give them.
        /// </summary>
        public static object GetProductPrices(Request r)
        {
            return GetProductDetails(r);
        }

        /// <summary>
        /// The product whose price options a product hangs off: its ParentID, or itself.
        /// </summary>
        public static object GetProductParent(Request r)
        {
            int id = Catalogue.Int(r.Body, "ProductID");
            JObject product = Catalogue.Visible(r.Store, Catalogue.Int(r.Body, "CustomerID")).FirstOrDefault(p => (int)p["ID"] == id);
            if (product == null)
            {
                return Reply.Fail("产品不存在");
            }
            return Reply.Ok(new { Result = new { ParentProductID = (int?)product["ParentID"] ?? id } });
        }

        /// <summary>
        /// The sale details of the asked prices (quotation lines); unknown price IDs are left out.
        /// </summary>
        public static object GetProductSalePriceDetails(Request r)
        {
            int customerID = Catalogue.Int(r.Body, "CustomerID");
            List<JObject> visible = Catalogue.Visible(r.Store, customerID).ToList();
            var result = Catalogue.Ints(r.Body, "ProductPriceIDs").Select(id => visible.FirstOrDefault(p => (int)p["PriceID"] == id)).Where(p => p != null).Select(p => new
            {
                ProductName = (string)p["Name"], Unit = (string)p["Unit"], MaterialDescription = (string)p["MeterialDescription"] ?? (string)p["Meterial"], PriceID = (int)p["PriceID"],
                ProductID = (int)p["ID"], FinallyPrice = (double)p["DefaultFinallyPrice"], StockCount = 100, CanSellStockCount = true, CanSellTootip = (string)null, CanModifyPrice = true
            });
            return Reply.Ok(new { Result = result });
        }

        /// <summary>
        /// Products to go with one: those of its series first, then those of its category, one page.
        /// </summary>
        public static object GetRecommedProducts(Request r)
        {
            int customerID = Catalogue.Int(r.Body, "CustomerID");
            int id = Catalogue.Int(r.Body, "ProductID");
            int series = Catalogue.Int(r.Body, "SeriesID");
            JObject product = Catalogue.Visible(r.Store, customerID).FirstOrDefault(p => (int)p["ID"] == id);
            int category = product == null ? 0 : (int)product["CategoryID"];
            List<JObject> related = Catalogue.Visible(r.Store, customerID).Where(p => (int)p["ID"] != id && ((series != 0 && (int?)p["SeriesID"] == series) || (int)p["CategoryID"] == category))
                .OrderByDescending(p => series != 0 && (int?)p["SeriesID"] == series).ThenBy(p => (int)p["ID"]).ToList();
            List<JObject> page = Catalogue.Page(related, Catalogue.Int(r.Body, "PageIndex"), Catalogue.Int(r.Body, "PageSize"));
            return Reply.Ok(new { Result = new { RecordCount = related.Count, Products = page.Select(p => Catalogue.ProductReply(r.Store, p, customerID, false)) } });
        }

        /// <summary>
        /// A tester's report that a product's model is right: the product becomes Perfect (QC status 4).
        /// </summary>
        public static object ProductModelQCTestSuccess(Request r)
        {
            return QCReport(r, 4, null);
        }

        /// <summary>
        /// A tester's report that a product's model is wrong, with a note: the product becomes Failed (QC status 2).
        /// </summary>
        public static object ProductModelQCTestFailed(Request r)
        {
            return QCReport(r, 2, Catalogue.Str(r.Body, "Note"));
        }

        static object QCReport(Request r, int status, string note)
        {
            int id = Catalogue.Int(r.Body, "ProductID");
            JObject product = Catalogue.Products(r.Store).FirstOrDefault(p => (int)p["ID"] == id);
            if (product == null)
            {
                return Reply.Fail("产品不存在");
            }
            product["ModelQCStatus"] = status;
            r.Store.Save("catalogue/products");
            int reportID = r.Store.NextId("qcReports");
            r.Store.Table("qcReports").Add(new JObject
            {
                ["ID"] = reportID, ["ProductID"] = id, ["CustomerID"] = Catalogue.Int(r.Body, "CustomerID"), ["Status"] = status, ["Note"] = note, ["CreatedOn"] = DateTime.Now.ToString("s")
            });
            r.Store.Save("qcReports");
            return Reply.Ok(new { Result = reportID });
        }

        static object ProductPage(Request r, List<JObject> found, List<long> allIDs)
        {
            int customerID = Catalogue.Int(r.Body, "CustomerID");
            List<JObject> page = Catalogue.Page(found, Catalogue.Int(r.Body, "PageIndex"), Catalogue.Int(r.Body, "PageSize"));
            return Reply.Ok(new
            {
                Result = new { Products = page.Select(p => Catalogue.ProductReply(r.Store, p, customerID, false)), RecordCount = found.Count, allProductIDsByImage = allIDs }
            });
        }

        static JObject Summary(Request r, JObject row)
        {
            JObject p = Catalogue.ProductReply(r.Store, row, Catalogue.Int(r.Body, "CustomerID"), false);
            JObject s = new JObject();
            foreach (string name in new[] { "ID", "CategoryID", "CanUseIn3D", "CustomerID", "Name", "Title", "BrandName", "BrandID", "SeriesName", "SeriesID", "Style", "Meterial",
                "MiddleImageURL", "ProductCompanyID", "IsMaterial", "AreaSizeSquareMeters", "CanSell", "CanSellTootips", "DefaultFinallyPrice", "DefaultCrossedPrice", "DefaultPriceID", "PublishDate" })
            {
                if (p[name] != null && p[name].Type != JTokenType.Null)
                {
                    s[name] = p[name];
                }
            }
            s["UpdatedOn"] = p["PublishDate"];
            s["ProductCompanyIsPublicSelling"] = true;
            return s;
        }
    }

    static partial class Catalogue
    {
        /// <summary>
        /// The products a search (GetProductsRequestData) finds among those the customer sees: menu, categories, text,
        /// brand, material, style, colour, series, extra values, favourites, pending QC, own products, 3D use; ordered
        /// by publication (OrderByType 0) or favourites (otherwise), then ID, descending when asked.
        /// </summary>
        public static List<JObject> Query(Store store, JObject q)
        {
            int customerID = Int(q, "CustomerID");
            IEnumerable<JObject> rows = Visible(store, customerID);
            HashSet<int> menu = MenuCategories(store, (int?)Field(q, "ClientMenuID"));
            if (menu != null)
            {
                rows = rows.Where(p => menu.Contains((int)p["CategoryID"]));
            }
            List<int> categories = Ints(q, "ProductCategoryCIDs").Where(id => id != 0).ToList();
            if (categories.Count > 0)
            {
                rows = rows.Where(p => categories.Contains((int)p["CategoryID"]));
            }
            string key = Str(q, "SearchKey");
            if (!string.IsNullOrWhiteSpace(key))
            {
                rows = rows.Where(p => new[] { "Name", "Title", "BrandName", "SeriesName", "Style", "Meterial", "DefaultProductCode" }.Select(f => (string)p[f])
                    .Concat(new[] { CategoryName(store, (int)p["CategoryID"]) }).Any(v => v != null && v.IndexOf(key.Trim(), StringComparison.OrdinalIgnoreCase) >= 0));
            }
            foreach (string field in new[] { "BrandName", "Meterial", "Style", "ColorName", "SeriesName" })
            {
                string value = Str(q, field);
                if (!string.IsNullOrEmpty(value) && value != "全部")
                {
                    rows = rows.Where(p => (string)p[field] == value);
                }
            }
            int brandID = Int(q, "BrandID");
            if (brandID > 0)
            {
                rows = rows.Where(p => (int?)p["BrandID"] == brandID);
            }
            string series = Str(q, "SeriesID");
            if (!string.IsNullOrEmpty(series))
            {
                HashSet<int> ids = new HashSet<int>(series.Split(',').Select(s => int.TryParse(s.Trim(), out int id) ? id : 0).Where(id => id != 0));
                rows = rows.Where(p => ids.Contains((int?)p["SeriesID"] ?? 0));
            }
            foreach (JObject extra in (Field(q, "ProdutExtraValues") as JArray ?? new JArray()).OfType<JObject>())
            {
                int conf = Int(extra, "ExtraConfID");
                List<string> values = (Field(extra, "Values") as JArray ?? new JArray()).Select(v => (string)v).ToList();
                if (values.Count > 0 && !values.Contains("全部"))
                {
                    rows = rows.Where(p => (p["Extras"] ?? new JArray()).Any(e => (conf == 0 || (int)e["ConfID"] == conf) && values.Contains((string)e["Value"])));
                }
            }
            if (Bool(q, "IsOlnyCustomerFavorite"))
            {
                rows = rows.Where(p => IsFavorite(store, customerID, ProductFavorite, (int)p["ID"]));
            }
            if (Bool(q, "IsOnlyPendingProductModelTest"))
            {
                rows = rows.Where(p => (int?)p["ModelQCStatus"] == 1);
            }
            if (Bool(q, "IsOnlyCustomerCreate"))
            {
                rows = rows.Where(p => customerID != 0 && (int)p["CustomerID"] == customerID);
            }
            if (Bool(q, "isShowIn3D"))
            {
                rows = rows.Where(p => (bool?)p["CanUseIn3D"] == true);
            }
            bool byDate = Int(q, "OrderByType") == 0;
            Func<JObject, string> order = p => byDate ? (string)p["PublishDate"] : store.Table("favorites").Count(f => (int)f["Type"] == ProductFavorite && (int)f["ObjectID"] == (int)p["ID"]).ToString("D8");
            IOrderedEnumerable<JObject> sorted = Bool(q, "IsDescending")
                ? rows.OrderByDescending(order, StringComparer.Ordinal).ThenByDescending(p => (int)p["ID"])
                : rows.OrderBy(order, StringComparer.Ordinal).ThenBy(p => (int)p["ID"]);
            return sorted.ToList();
        }
    }

    /// <summary>
    /// Colour histograms of images, to rank products by how alike their images are to a searched one.
    /// </summary>
    static class ProductImages
    {
        static readonly Dictionary<string, double[]> cache = new Dictionary<string, double[]>();

        /// <summary>
        /// The stored file a search image path names: a URL or path under files/, a path in the data folder, or a
        /// file of this machine; null when none is there.
        /// </summary>
        public static string Resolve(Store store, string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            if (path.StartsWith(store.BaseUrl, StringComparison.OrdinalIgnoreCase))
            {
                path = Uri.UnescapeDataString(path.Substring(store.BaseUrl.Length));
            }
            path = path.Replace('\\', '/');
            foreach (string candidate in new[] { path, Path.Combine(store.Folder, path.TrimStart('/')), Path.Combine(store.Folder, "files", path.TrimStart('/')) })
            {
                if (!candidate.Contains("..") && File.Exists(candidate))
                {
                    return candidate;
                }
            }
            return null;
        }

        public static double[] HistogramOf(string file)
        {
            string key = file + "|" + File.GetLastWriteTimeUtc(file).Ticks;
            lock (cache)
            {
                double[] h;
                if (!cache.TryGetValue(key, out h))
                {
                    h = Histogram(File.ReadAllBytes(file));
                    cache[key] = h;
                }
                return h;
            }
        }

        /// <summary>
        /// The share of pixels in each of 8x8x8 colour bins, over at most 64x64 sampled pixels.
        /// </summary>
        public static double[] Histogram(byte[] image)
        {
            double[] h = new double[512];
            using (MemoryStream stream = new MemoryStream(image))
            using (Bitmap bitmap = new Bitmap(stream))
            {
                int stepX = Math.Max(1, bitmap.Width / 64);
                int stepY = Math.Max(1, bitmap.Height / 64);
                int count = 0;
                for (int y = 0; y < bitmap.Height; y += stepY)
                {
                    for (int x = 0; x < bitmap.Width; x += stepX)
                    {
                        Color c = bitmap.GetPixel(x, y);
                        h[(c.R / 32) * 64 + (c.G / 32) * 8 + c.B / 32]++;
                        count++;
                    }
                }
                for (int i = 0; i < h.Length; i++)
                {
                    h[i] /= Math.Max(1, count);
                }
            }
            return h;
        }

        /// <summary>
        /// Histogram intersection: 1 for the same colour make-up, 0 for no colour in common.
        /// </summary>
        public static double Similarity(double[] a, double[] b)
        {
            double sum = 0;
            for (int i = 0; i < a.Length; i++)
            {
                sum += Math.Min(a[i], b[i]);
            }
            return sum;
        }
    }
}
