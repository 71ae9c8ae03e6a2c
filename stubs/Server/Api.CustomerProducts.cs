// The replacement server's kinds for a customer's own catalogue: products created or edited with their uploaded
// images, deleted, listed by series, and the customer's own brands and series (stored in customerBrands).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
    public static partial class Api
    {
        /// <summary>
        /// Creates (ProductID 0) or edits one of the customer's products from the form and its uploaded images (parts
        /// named by the image file names without extension; an edited product keeps its images that aren't sent again).
        /// </summary>
        public static object CreateOrEditCustomerProduct(Request r)
        {
            int customerID = Catalogue.Int(r.Body, "CustomerID");
            string name = Catalogue.Str(r.Body, "ProductName");
            int category = Catalogue.Int(r.Body, "CategoryCID");
            if (customerID == 0)
            {
                return Reply.Fail("请先登录");
            }
            if (string.IsNullOrWhiteSpace(name))
            {
                return Reply.Fail("产品名称不能为空");
            }
            if (!Catalogue.Categories(r.Store).Any(c => (int)c["ID"] == category && (string)c["Type"] == "C"))
            {
                return Reply.Fail("产品分类不存在");
            }
            JArray products = r.Store.Table("catalogue/products");
            int productID = Catalogue.Int(r.Body, "ProductID");
            JObject row;
            if (productID > 0)
            {
                row = Catalogue.Products(r.Store).FirstOrDefault(p => (int)p["ID"] == productID && (int)p["CustomerID"] == customerID);
                if (row == null)
                {
                    return Reply.Fail("产品不存在");
                }
            }
            else
            {
                productID = Math.Max(2000, r.Store.NextId("catalogue/products"));
                row = new JObject { ["ID"] = productID, ["CustomerID"] = customerID, ["PriceID"] = productID * 10 + 1, ["IsMaterial"] = false, ["CanUseIn3D"] = false, ["ModelQCStatus"] = 0 };
                products.Add(row);
            }
            int brandID = Catalogue.Int(r.Body, "BrandID");
            int seriesID = Catalogue.Int(r.Body, "SerieID");
            List<JObject> brands = Catalogue.BrandSeries(r.Store, Catalogue.Visible(r.Store, customerID), customerID);
            JObject brand = brands.FirstOrDefault(b => (int)b["ID"] == brandID);
            JToken series = brand == null ? null : brand["Series"].FirstOrDefault(s => (int)s["ID"] == seriesID);
            string[] size = (Catalogue.Str(r.Body, "Size") ?? "").Split('*');
            row["CategoryID"] = category;
            row["Name"] = name;
            row["Title"] = name;
            row["BrandID"] = brandID;
            row["BrandName"] = brand == null ? Catalogue.Str(r.Body, "BrandName") : (string)brand["Name"];
            row["SeriesID"] = seriesID;
            row["SeriesName"] = series == null ? null : (string)series["Name"];
            row["Meterial"] = Catalogue.Str(r.Body, "MaterialName");
            row["MeterialDescription"] = Catalogue.Str(r.Body, "MeterialDescription");
            row["ColorID"] = Catalogue.Int(r.Body, "ColorID");
            row["ColorName"] = Catalogue.Str(r.Body, "ColorDescription");
            row["DefaultProductCode"] = Catalogue.Str(r.Body, "ProductCode");
            row["Length"] = size.Length > 0 && int.TryParse(size[0], out int length) ? length : 0;
            row["Width"] = size.Length > 1 && int.TryParse(size[1], out int width) ? width : 0;
            row["Height"] = size.Length > 2 && int.TryParse(size[2], out int height) ? height : 0;
            row["DefaultFinallyPrice"] = (double)(Catalogue.Field(r.Body, "Price") ?? 0);
            row["DefaultCrossedPrice"] = row["DefaultFinallyPrice"];
            row["Unit"] = "件";
            row["PublishDate"] = DateTime.Now.ToString("s");
            JArray kept = (JArray)row["Images"] ?? new JArray();
            JArray images = new JArray();
            foreach (JObject image in (Catalogue.Field(r.Body, "Images") as JArray ?? new JArray()).OfType<JObject>())
            {
                string file = Catalogue.Str(image, "ImageName") ?? "";
                Upload upload;
                string path = r.Files.TryGetValue(System.IO.Path.GetFileNameWithoutExtension(file), out upload) ? "customerProducts/" + productID + "/" + System.IO.Path.GetFileName(upload.FileName) : null;
                if (path != null)
                {
                    r.Store.SaveFile(path, upload.Data);
                }
                else
                {
                    path = kept.Select(k => (string)k["Path"]).FirstOrDefault(k => System.IO.Path.GetFileName(k) == System.IO.Path.GetFileName(file));
                }
                if (path != null)
                {
                    images.Add(new JObject { ["Path"] = path, ["Main"] = Catalogue.Bool(image, "isMain") });
                }
            }
            row["Images"] = images;
            row["Image"] = images.Select(i => (string)i["Path"]).FirstOrDefault(p => images.Any(i => (string)i["Path"] == p && (bool)i["Main"])) ?? images.Select(i => (string)i["Path"]).FirstOrDefault();
            r.Store.Save("catalogue/products");
            return Reply.Ok(new { Result = productID });
        }

        /// <summary>
        /// Deletes one of the customer's products.
        /// </summary>
        public static object DeleteCustomerProduct(Request r)
        {
            int customerID = Catalogue.Int(r.Body, "CustomerID");
            int id = Catalogue.Int(r.Body, "ProductID");
            JObject row = Catalogue.Products(r.Store).FirstOrDefault(p => (int)p["ID"] == id && customerID != 0 && (int)p["CustomerID"] == customerID);
            if (row == null)
            {
                return Reply.Fail("产品不存在");
            }
            row.Remove();
            r.Store.Save("catalogue/products");
            return Reply.Ok();
        }

        /// <summary>
        /// Adds a brand of the customer's (a catalogue brand of that name keeps its ID) and, when named, a series under
        /// it; answers the category metadata with them.
        /// </summary>
        public static object CreateBrandSeries(Request r)
        {
            int customerID = Catalogue.Int(r.Body, "CustomerID");
            string brandName = Catalogue.Str(r.Body, "BrandName");
            string seriesName = Catalogue.Str(r.Body, "SerieName");
            if (customerID == 0 || string.IsNullOrWhiteSpace(brandName))
            {
                return Reply.Fail("品牌名称不能为空");
            }
            JArray table = r.Store.Table("customerBrands");
            JObject brand = table.OfType<JObject>().FirstOrDefault(b => (int)b["CustomerID"] == customerID && (string)b["Name"] == brandName);
            if (brand == null)
            {
                JObject shared = Catalogue.Products(r.Store).FirstOrDefault(p => (int)p["CustomerID"] == 0 && (string)p["BrandName"] == brandName);
                int id = shared != null ? (int)shared["BrandID"] : Math.Max(100, table.Select(b => (int)b["ID"]).DefaultIfEmpty(0).Max() + 1);
                brand = new JObject { ["ID"] = id, ["CustomerID"] = customerID, ["Name"] = brandName, ["Series"] = new JArray() };
                table.Add(brand);
            }
            if (!string.IsNullOrWhiteSpace(seriesName) && !brand["Series"].Any(s => (string)s["Name"] == seriesName))
            {
                int id = Math.Max(1000, table.SelectMany(b => b["Series"]).Select(s => (int)s["ID"]).DefaultIfEmpty(0).Max() + 1);
                ((JArray)brand["Series"]).Add(new JObject { ["ID"] = id, ["Name"] = seriesName, ["Sequence"] = id });
            }
            r.Store.Save("customerBrands");
            return Reply.Ok(new { Result = Catalogue.Meta(r.Store, customerID, null) });
        }

        /// <summary>
        /// Deletes one of the customer's series (SeriesID) or, without one, the customer's brand of that name.
        /// </summary>
        public static object DeleteCustomerBrandSeries(Request r)
        {
            int customerID = Catalogue.Int(r.Body, "CustomerID");
            int seriesID = Catalogue.Int(r.Body, "SeriesID");
            string brandName = Catalogue.Str(r.Body, "BrandName");
            List<JObject> own = r.Store.Table("customerBrands").OfType<JObject>().Where(b => (int)b["CustomerID"] == customerID).ToList();
            if (seriesID > 0)
            {
                JToken series = own.SelectMany(b => b["Series"]).FirstOrDefault(s => (int)s["ID"] == seriesID);
                if (series == null)
                {
                    return Reply.Fail("系列不存在");
                }
                series.Remove();
            }
            else
            {
                JObject brand = own.FirstOrDefault(b => (string)b["Name"] == brandName);
                if (brand == null)
                {
                    return Reply.Fail("品牌不存在");
                }
                brand.Remove();
            }
            r.Store.Save("customerBrands");
            return Reply.Ok();
        }

        /// <summary>
        /// Deletes the customer's products of the given series and, with deleteSeries, the series too.
        /// </summary>
        public static object DeleteCustomerSeriesAndProduct(Request r)
        {
            int customerID = Catalogue.Int(r.Body, "CustomerID");
            List<int> seriesIDs = Catalogue.Ints(r.Body, "SeriesIDs");
            foreach (JObject p in Catalogue.Products(r.Store).Where(p => customerID != 0 && (int)p["CustomerID"] == customerID && seriesIDs.Contains((int?)p["SeriesID"] ?? 0)).ToList())
            {
                p.Remove();
            }
            r.Store.Save("catalogue/products");
            if (Catalogue.Bool(r.Body, "deleteSeries"))
            {
                foreach (JToken s in r.Store.Table("customerBrands").Where(b => (int)b["CustomerID"] == customerID).SelectMany(b => b["Series"]).Where(s => seriesIDs.Contains((int)s["ID"])).ToList())
                {
                    s.Remove();
                }
                r.Store.Save("customerBrands");
            }
            return Reply.Ok();
        }

        /// <summary>
        /// Summaries of the customer's products of the given series.
        /// </summary>
        public static object GetAllCustomerProductBySeriesIDs(Request r)
        {
            int customerID = Catalogue.Int(r.Body, "CustomerID");
            List<int> seriesIDs = Catalogue.Ints(r.Body, "SeriesIDs");
            List<JObject> own = Catalogue.Products(r.Store).Where(p => customerID != 0 && (int)p["CustomerID"] == customerID && seriesIDs.Contains((int?)p["SeriesID"] ?? 0)).ToList();
            return Reply.Ok(new { Result = new { RecordCount = own.Count, Products = own.Select(p => Summary(r, p)) } });
        }
    }
}
