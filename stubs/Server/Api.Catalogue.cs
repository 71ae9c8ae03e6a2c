// The replacement server's catalogue kinds: client menus, product categories and their metadata, search filters,
// room types, materials and their categories. They read the catalogue tables that ship in seed/catalogue (copied into
// the data folder on a first start): categories, menus, products, materials, materialCategories, roomTypes,
// groupCategories, categoryConfig, colors.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
    public static partial class Api
    {
        /// <summary>
        /// The client's menu tree; the personal menu ("我的") gets the customer's own product categories as SubCategorys
        /// (B categories, each holding its C categories).
        /// </summary>
        public static object GetClientMenuMate(Request r)
        {
            int customerID = Catalogue.Int(r.Body, "CustomerID");
            JArray menus = (JArray)r.Store.Table("catalogue/menus").DeepClone();
            List<int> own = Catalogue.Products(r.Store).Where(p => (int)p["CustomerID"] == customerID && customerID != 0).Select(p => (int)p["CategoryID"]).Distinct().ToList();
            foreach (JObject menu in menus.Descendants().OfType<JObject>().Where(o => o["Title"] != null).ToList())
            {
                menu.Remove("CategoryIDs");
                if ((string)menu["Title"] == "我的" || (string)menu["Title"] == "我 的")
                {
                    JArray b = new JArray();
                    foreach (JObject bCategory in Catalogue.Categories(r.Store).Where(c => own.Any(id => Catalogue.ParentOf(r.Store, id) == (int)c["ID"])))
                    {
                        JArray c = new JArray(Catalogue.Categories(r.Store).Where(x => own.Contains((int)x["ID"]) && (int?)x["ParentID"] == (int)bCategory["ID"])
                            .Select(x => Catalogue.CategoryMenu(x, 2, 0, new JArray())));
                        b.Add(Catalogue.CategoryMenu(bCategory, 1, 1, c));
                    }
                    menu["SubCategorys"] = b;
                }
            }
            return Reply.Ok(new { Result = menus });
        }

        /// <summary>
        /// The filter values (brands, materials, styles, extra values, price ranges, brands with series) of the
        /// products a menu lists.
        /// </summary>
        public static object GetFilter(Request r)
        {
            int customerID = Catalogue.Int(r.Body, "CustomerID");
            int menuID = Catalogue.Int(r.Body, "ClientMenuID");
            HashSet<int> categories = Catalogue.MenuCategories(r.Store, menuID);
            List<JObject> products = Catalogue.Visible(r.Store, customerID).Where(p => categories == null || categories.Contains((int)p["CategoryID"])).ToList();
            return Reply.Ok(new
            {
                Result = new
                {
                    BrandNames = Catalogue.Distinct(products, "BrandName"),
                    Materials = Catalogue.Distinct(products, "Meterial"),
                    ProductTags = new string[0],
                    Styles = Catalogue.Distinct(products, "Style"),
                    BrandSequences = products.GroupBy(p => (string)p["BrandName"]).Where(g => !string.IsNullOrEmpty(g.Key)).Select(g => new { Name = g.Key, Sequence = (int?)g.First()["BrandID"] ?? 0 }),
                    PriceRanges = Catalogue.PriceRanges(products),
                    ProductExtraData = products.SelectMany(p => p["Extras"] ?? new JArray()).GroupBy(e => (int)e["ConfID"] + "/" + (string)e["Value"]).Select(g => g.First()),
                    BrandSeries = Catalogue.BrandSeries(r.Store, products, customerID)
                }
            });
        }

        /// <summary>
        /// Which categories play which part in the design scene (walls, beds, doors ...), by mark.
        /// </summary>
        public static object GetCategoryConfig(Request r)
        {
            return Reply.ActionOk(new { CategoryConfig = r.Store.Table("catalogue/categoryConfig") });
        }

        /// <summary>
        /// The A/B/C product categories; IsMaterial "true"/"false" keeps those whose products are (not) materials.
        /// </summary>
        public static object ProductCategoryABCs(Request r)
        {
            string isMaterial = Catalogue.Str(r.Body, "IsMaterial");
            List<JObject> categories = Catalogue.Categories(r.Store).ToList();
            if (isMaterial == "true" || isMaterial == "false")
            {
                bool material = isMaterial == "true";
                HashSet<int> keep = new HashSet<int>(Catalogue.Products(r.Store).Where(p => (bool?)p["IsMaterial"] == material).Select(p => (int)p["CategoryID"]));
                foreach (int id in keep.ToList())
                {
                    for (int parent = Catalogue.ParentOf(r.Store, id); parent != 0; parent = Catalogue.ParentOf(r.Store, parent))
                    {
                        keep.Add(parent);
                    }
                }
                categories = categories.Where(c => keep.Contains((int)c["ID"])).ToList();
            }
            return Reply.Ok(new { Result = categories });
        }

        /// <summary>
        /// Brands with their series, brand names by owner, styles, materials, price ranges, extra values and colours of
        /// the products a menu (or the whole catalogue) lists, the customer's own brands and series included.
        /// </summary>
        public static object CategoryMeta(Request r)
        {
            int? menuID = (int?)r.Body["ClientMenuID"];
            return Reply.Ok(new { Result = Catalogue.Meta(r.Store, Catalogue.Int(r.Body, "CustomerID"), menuID) });
        }

        /// <summary>
        /// The C categories under a category (or the category itself when it is a C one), with their paths, for the
        /// product creation panel.
        /// </summary>
        public static object GetMenuRelationalProperty(Request r)
        {
            int id = Catalogue.Int(r.Body, "ClientMenuID");
            HashSet<int> menu = Catalogue.MenuCategories(r.Store, id);
            List<JObject> result = Catalogue.Categories(r.Store).Where(c => (string)c["Type"] == "C"
                && (menu != null && menu.Count > 0 ? menu.Contains((int)c["ID"]) : (int)c["ID"] == id || Catalogue.ParentOf(r.Store, (int)c["ID"]) == id || Catalogue.ParentOf(r.Store, Catalogue.ParentOf(r.Store, (int)c["ID"])) == id)).ToList();
            return Reply.Ok(new { Result = result });
        }

        /// <summary>
        /// The room types of a business range (0 homes, 1 offices).
        /// </summary>
        public static object GetRoomTypes(Request r)
        {
            int range = Catalogue.Int(r.Body, "RangeType");
            return Reply.Ok(new { Result = r.Store.Table("catalogue/roomTypes").Where(t => (int)t["SolutionRangeType"] == range) });
        }

        /// <summary>
        /// The material categories under a parent (-1 the top ones), each with the image of its first material.
        /// </summary>
        public static object GetMaterialCategory(Request r)
        {
            int parent = Catalogue.Int(r.Body, "MaterialCategoryID", -1);
            JArray materials = r.Store.Table("catalogue/materials");
            JArray categories = r.Store.Table("catalogue/materialCategories");
            Catalogue.Prepare(r.Store);
            var result = categories.Where(c => (int)c["ParentID"] == parent).OrderBy(c => (int)c["Sequence"]).Select(c =>
            {
                JToken first = materials.FirstOrDefault(m => (int)m["CategoryID"] == (int)c["ID"] || categories.Any(s => (int)s["ParentID"] == (int)c["ID"] && (int)s["ID"] == (int)m["CategoryID"]));
                return new { ID = (int)c["ID"], Name = (string)c["Name"], ImageUrl = first == null ? null : r.Store.Url((string)first["Image"]), CompanyID = 0, Sequence = (int)c["Sequence"], LanguageValue = (string)c["Name"] };
            });
            return Reply.Ok(new { Result = result });
        }

        /// <summary>
        /// Materials of a category and its subcategories (-1 or 0 all), matching a search text, paged; Type 6 the
        /// customer's favourite materials, 7 those the customer has used, 1 material packages (none ship).
        /// </summary>
        public static object GetMaterials(Request r)
        {
            int customerID = Catalogue.Int(r.Body, "CustomerID");
            int type = Catalogue.Int(r.Body, "Type");
            int category = Catalogue.Int(r.Body, "CategoryID");
            string search = Catalogue.Str(r.Body, "SearchChar");
            JArray categories = r.Store.Table("catalogue/materialCategories");
            Catalogue.Prepare(r.Store);
            IEnumerable<JToken> materials = r.Store.Table("catalogue/materials");
            if (type == Catalogue.MaterialFavorite || type == Catalogue.MaterialUsed)
            {
                materials = materials.Where(m => Catalogue.IsFavorite(r.Store, customerID, type, (int)m["ID"]));
            }
            else if (type != 0)
            {
                materials = Enumerable.Empty<JToken>();
            }
            if (category > 0)
            {
                materials = materials.Where(m => (int)m["CategoryID"] == category || categories.Any(c => (int)c["ID"] == (int)m["CategoryID"] && (int)c["ParentID"] == category));
            }
            if (!string.IsNullOrEmpty(search))
            {
                materials = materials.Where(m => ((string)m["Name"]).IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0);
            }
            List<JToken> all = materials.ToList();
            var page = Catalogue.Page(all, Catalogue.Int(r.Body, "PageIndex"), Catalogue.Int(r.Body, "PageSize")).Select(m =>
            {
                string url = r.Store.Url((string)m["Image"]);
                return new
                {
                    ID = (int)m["ID"], CategoryID = (int)m["CategoryID"], DiffuseUrl = url, DisplayImageUrl = url, DisplayBigImageUrl = url, DisplayMiddleImageUrl = url,
                    RGBColor = (string)m["RGBColor"], DiffuseWidth = (int)m["DiffuseWidth"], DiffuseHeight = (int)m["DiffuseHeight"], Name = (string)m["Name"],
                    IsCustomerFavorite = Catalogue.IsFavorite(r.Store, customerID, Catalogue.MaterialFavorite, (int)m["ID"]), CompanyID = (int)m["CompanyID"], Sequence = (int)m["Sequence"]
                };
            });
            return Reply.Ok(new { Result = new { RecordCount = all.Count, Materials = page } });
        }
    }

    /// <summary>
    /// The catalogue's shared reading: request fields, the products a customer sees and their reply shape, menus and
    /// categories, favourites, and the served image and model files.
    /// </summary>
    static partial class Catalogue
    {
        // Favourite types as the client sends them: 1 a product, 6 a material, 7 a material the customer has used.
        public const int ProductFavorite = 1;
        public const int MaterialFavorite = 6;
        public const int MaterialUsed = 7;

        static readonly HashSet<string> prepared = new HashSet<string>();

        public static JToken Field(JObject o, string name)
        {
            return o.GetValue(name, StringComparison.OrdinalIgnoreCase);
        }

        public static int Int(JObject o, string name, int fallback = 0)
        {
            JToken t = Field(o, name);
            return t == null || t.Type == JTokenType.Null ? fallback : (int)t;
        }

        public static string Str(JObject o, string name)
        {
            JToken t = Field(o, name);
            return t == null || t.Type == JTokenType.Null ? null : (string)t;
        }

        public static bool Bool(JObject o, string name)
        {
            JToken t = Field(o, name);
            return t != null && t.Type == JTokenType.Boolean && (bool)t;
        }

        public static List<int> Ints(JObject o, string name)
        {
            JArray a = Field(o, name) as JArray;
            return a == null ? new List<int>() : a.Select(t => (int)t).ToList();
        }

        public static IEnumerable<JObject> Products(Store store)
        {
            return store.Table("catalogue/products").OfType<JObject>();
        }

        /// <summary>
        /// The shipped products and the customer's own ones.
        /// </summary>
        public static IEnumerable<JObject> Visible(Store store, int customerID)
        {
            return Products(store).Where(p => (int)p["CustomerID"] == 0 || (int)p["CustomerID"] == customerID);
        }

        public static IEnumerable<JObject> Categories(Store store)
        {
            return store.Table("catalogue/categories").OfType<JObject>();
        }

        public static int ParentOf(Store store, int categoryID)
        {
            JObject c = Categories(store).FirstOrDefault(x => (int)x["ID"] == categoryID);
            return c == null ? 0 : (int?)c["ParentID"] ?? 0;
        }

        public static string CategoryName(Store store, int categoryID)
        {
            JObject c = Categories(store).FirstOrDefault(x => (int)x["ID"] == categoryID);
            return c == null ? null : (string)c["Value"];
        }

        /// <summary>
        /// A category as an entry of the personal menu.
        /// </summary>
        public static JObject CategoryMenu(JObject category, int level, int processType, JArray subs)
        {
            return new JObject
            {
                ["ID"] = category["ID"], ["Title"] = category["Value"], ["TitleDisplayType"] = 0, ["Scope"] = 2, ["Type"] = 4,
                ["ProcessType"] = processType, ["Level"] = level, ["Sequence"] = category["Sort"], ["SubMenus"] = new JArray(), ["SubCategorys"] = subs
            };
        }

        /// <summary>
        /// The C categories a menu lists (its own and its submenus'), or null for no menu.
        /// </summary>
        public static HashSet<int> MenuCategories(Store store, int? menuID)
        {
            if (menuID == null || menuID == 0)
            {
                return null;
            }
            JObject menu = store.Table("catalogue/menus").Descendants().OfType<JObject>().FirstOrDefault(m => m["Title"] != null && (int)m["ID"] == menuID);
            if (menu == null)
            {
                return new HashSet<int>();
            }
            return new HashSet<int>(menu.DescendantsAndSelf().OfType<JProperty>().Where(p => p.Name == "CategoryIDs").SelectMany(p => p.Value.Select(t => (int)t)));
        }

        public static List<string> Distinct(IEnumerable<JObject> products, string field)
        {
            return products.Select(p => (string)p[field]).Where(s => !string.IsNullOrEmpty(s)).Distinct().ToList();
        }

        /// <summary>
        /// Price bands that hold at least one of the products.
        /// </summary>
        public static List<JObject> PriceRanges(IEnumerable<JObject> products)
        {
            double?[][] bands = { new double?[] { null, 500 }, new double?[] { 500, 2000 }, new double?[] { 2000, 5000 }, new double?[] { 5000, null } };
            return bands.Where(b => products.Any(p => InBand((double)p["DefaultFinallyPrice"], b[0], b[1])))
                .Select(b => new JObject { ["Description"] = b[0] == null ? b[1] + "以下" : b[1] == null ? b[0] + "以上" : b[0] + "-" + b[1], ["FromPrice"] = b[0], ["ToPrice"] = b[1] }).ToList();
        }

        public static bool InBand(double price, double? from, double? to)
        {
            return (from == null || price >= from) && (to == null || price < to);
        }

        /// <summary>
        /// The brands of the products with their series, and the customer's own brands and series.
        /// </summary>
        public static List<JObject> BrandSeries(Store store, IEnumerable<JObject> products, int customerID)
        {
            List<JObject> brands = products.Where(p => (int?)p["BrandID"] > 0).GroupBy(p => (int)p["BrandID"]).Select(g => new JObject
            {
                ["ID"] = g.Key, ["Name"] = g.First()["BrandName"], ["Sequence"] = g.Key,
                ["Series"] = new JArray(g.Where(p => (int?)p["SeriesID"] > 0).GroupBy(p => (int)p["SeriesID"]).Select(s => new JObject { ["ID"] = s.Key, ["Name"] = s.First()["SeriesName"], ["Sequence"] = s.Key }))
            }).ToList();
            foreach (JObject own in store.Table("customerBrands").OfType<JObject>().Where(b => (int)b["CustomerID"] == customerID))
            {
                JObject brand = brands.FirstOrDefault(b => (int)b["ID"] == (int)own["ID"]);
                if (brand == null)
                {
                    brands.Add(new JObject { ["ID"] = own["ID"], ["Name"] = own["Name"], ["Sequence"] = own["ID"], ["Series"] = own["Series"].DeepClone() });
                }
                else
                {
                    foreach (JToken series in own["Series"].Where(s => !brand["Series"].Any(x => (int)x["ID"] == (int)s["ID"])))
                    {
                        ((JArray)brand["Series"]).Add(series.DeepClone());
                    }
                }
            }
            return brands;
        }

        /// <summary>
        /// The category metadata (CategoryMetaReponseResultData) of the products a menu lists, one group for all.
        /// </summary>
        public static JObject Meta(Store store, int customerID, int? menuID)
        {
            HashSet<int> categories = MenuCategories(store, menuID);
            List<JObject> products = Visible(store, customerID).Where(p => categories == null || categories.Contains((int)p["CategoryID"])).ToList();
            List<JObject> shared = products.Where(p => (int)p["CustomerID"] == 0).ToList();
            List<string> ownBrands = store.Table("customerBrands").Where(b => (int)b["CustomerID"] == customerID).Select(b => (string)b["Name"])
                .Concat(Distinct(products.Where(p => (int)p["CustomerID"] == customerID), "BrandName")).Distinct().ToList();
            return JObject.FromObject(new
            {
                BrandSeries = new[] { new { CategoryID = 0, Brands = BrandSeries(store, products, customerID) } },
                BrandNames = new[] { new { CustomerID = 0, CategoryID = 0, Names = Distinct(shared, "BrandName") }, new { CustomerID = customerID, CategoryID = 0, Names = ownBrands } },
                Styles = new[] { new { CategoryID = 0, Names = Distinct(products, "Style") } },
                Materials = new[] { new { CategoryID = 0, Names = Distinct(products, "Meterial") } },
                PriceRangs = new[] { new { CategoryID = 0, PriceRanges = PriceRanges(products) } },
                ProductExtraData = new[]
                {
                    new
                    {
                        CategoryID = 0,
                        ExtraDatas = products.SelectMany(p => p["Extras"] ?? new JArray()).GroupBy(e => (int)e["ConfID"])
                            .Select(g => new { ConfID = g.Key, Description = (string)g.First()["ConfDescription"], Values = g.Select(e => (string)e["Value"]).Distinct() })
                    }
                },
                BrandSequences = shared.GroupBy(p => (string)p["BrandName"]).Select(g => new { Name = g.Key, Sequence = (int)g.First()["BrandID"], CompanySequence = (double)(int)g.First()["BrandID"] }),
                CompanyColors = store.Table("catalogue/colors")
            });
        }

        /// <summary>
        /// One page (1-based; 0 counts as the first) of the rows.
        /// </summary>
        public static List<T> Page<T>(List<T> rows, int pageIndex, int pageSize)
        {
            if (pageSize <= 0)
            {
                return rows;
            }
            return rows.Skip((Math.Max(1, pageIndex) - 1) * pageSize).Take(pageSize).ToList();
        }

        public static bool IsFavorite(Store store, int customerID, int type, int objectID)
        {
            return store.Table("favorites").Any(f => (int)f["CustomerID"] == customerID && (int)f["Type"] == type && (int)f["ObjectID"] == objectID);
        }

        /// <summary>
        /// A product row as the client reads it (ServiceResponseProductData): image URLs, price and category fields,
        /// the customer's favourite mark, and with details its models and prices.
        /// </summary>
        public static JObject ProductReply(Store store, JObject row, int customerID, bool details)
        {
            Prepare(store);
            JObject p = (JObject)row.DeepClone();
            int id = (int)p["ID"];
            string image = (string)p["Image"];
            JArray images = (JArray)p["Images"] ?? new JArray(new JObject { ["Path"] = image, ["Main"] = true });
            foreach (string name in new[] { "Image", "Images", "Extras", "PriceID", "Colours", "Note" })
            {
                p.Remove(name);
            }
            string url = image == null ? null : store.Url(image);
            p["ImageURL"] = url;
            p["MiddleImageURL"] = url;
            p["SmallImageURL"] = url;
            p["ButtonImageUrl"] = url;
            p["DefaultPriceID"] = row["PriceID"];
            p["CanSell"] = true;
            p["CanShow"] = true;
            p["CategoryCName"] = CategoryName(store, (int)p["CategoryID"]);
            p["IsCustomerFavorite"] = IsFavorite(store, customerID, ProductFavorite, id);
            p["DefaultSpecification"] = p["Length"] + "*" + p["Width"] + "*" + p["Height"];
            p["productSizeInfo"] = p["DefaultSpecification"];
            p["ModelLength"] = p["Length"];
            p["ModelWidth"] = p["Width"];
            p["ModelHeight"] = p["Height"];
            p["extraIDs"] = string.Join(",", (row["Extras"] ?? new JArray()).Select(e => (string)e["Value"]));
            p["ProductImages"] = new JArray(images.Select((m, i) => new JObject
            {
                ["IDID"] = id * 100 + i, ["IDProductDraftID"] = id, ["ImageUrl"] = store.Url((string)m["Path"]), ["SmallImageUrl"] = store.Url((string)m["Path"]), ["IDisMainPhoto"] = m["Main"]
            }));
            if (details)
            {
                p["Models"] = Models(store, row);
                // One price per colour (the default price alone when the product has none), each of the specification and
                // its colour; a colour is an option detail bound to its texture of the model (see Models).
                JArray colours = (JArray)row["Colours"] ?? new JArray();
                List<JToken> prices = colours.Count > 0 ? colours.ToList() : new List<JToken> { new JObject { ["PriceID"] = row["PriceID"], ["FinallyPrice"] = row["DefaultFinallyPrice"] } };
                int option = id * 10 + 1;
                int colour = id * 10 + 2;
                p["Prices"] = new JArray(prices.Select(c => new JObject
                {
                    ["ID"] = c["PriceID"], ["ProductID"] = id, ["FinallyPrice"] = c["FinallyPrice"], ["CrossedPrice"] = row["DefaultCrossedPrice"], ["StockCount"] = 100,
                    ["ProductCode"] = row["DefaultProductCode"], ["Description"] = p["DefaultSpecification"], ["MaterialDescription"] = row["MeterialDescription"] ?? row["Meterial"]
                }));
                // The price's options, its specification and colour, as the detail panel offers them to choose.
                p["PriceOptions"] = new JArray(new[] { new JObject { ["ID"] = option, ["ProductID"] = id, ["DisplayType"] = 0, ["Title"] = "规格" } }
                    .Concat(colours.Take(1).Select(c => new JObject { ["ID"] = colour, ["ProductID"] = id, ["DisplayType"] = 0, ["Title"] = "颜色" })));
                p["PriceOptionDetails"] = new JArray(new[] { new JObject { ["ID"] = option, ["PriceOptionID"] = option, ["ProductID"] = id, ["DisplayType"] = 0, ["BindType"] = 2, ["Title"] = p["DefaultSpecification"] } }
                    .Concat(colours.Select((c, i) => new JObject
                    {
                        ["ID"] = colour * 10 + i + 1, ["PriceOptionID"] = colour, ["ProductID"] = id, ["DisplayType"] = 0, ["BindType"] = 1, ["TextureID"] = option * 10 + i + 1, ["Title"] = c["Title"]
                    })));
                p["PriceDetails"] = new JArray(prices.SelectMany((c, i) => new[]
                {
                    new JObject { ["ID"] = c["PriceID"], ["PriceID"] = c["PriceID"], ["PriceOptionID"] = option, ["PriceOptionDetailID"] = option, ["PriceOptoinDetailTitle"] = p["DefaultSpecification"] },
                    new JObject { ["ID"] = (int)c["PriceID"] * 10 + 2, ["PriceID"] = c["PriceID"], ["PriceOptionID"] = colour, ["PriceOptionDetailID"] = colour * 10 + i + 1, ["PriceOptoinDetailTitle"] = c["Title"] }
                }.Take(colours.Count > 0 ? 2 : 1)));
            }
            return p;
        }

        /// <summary>
        /// The models of a product: the shipped products have one, whose bundle file is served, with the product's
        /// image as its plan view (a material's model carries its image as texture, of the image's pixel size); the
        /// customer's own products have none.
        /// </summary>
        static JArray Models(Store store, JObject row)
        {
            int id = (int)row["ID"];
            if ((int)row["CustomerID"] != 0)
            {
                return new JArray();
            }
            int modelID = id * 10 + 1;
            string model = "catalogue/models/" + id + ".unity3d";
            JArray textures = new JArray();
            JArray materials = new JArray();
            // A colour's texture: its swatch image, of the image's pixel size, for the colour option bound to it.
            foreach (var c in ((JArray)row["Colours"] ?? new JArray()).Select((c, i) => new { Image = (string)c["Image"], ID = modelID * 10 + i + 1 }))
            {
                string url = store.Url(c.Image);
                using (Bitmap image = new Bitmap(Path.Combine(store.Folder, "files", c.Image)))
                {
                    textures.Add(new JObject { ["ID"] = c.ID, ["ModelID"] = modelID, ["ProductID"] = id, ["Width"] = image.Width, ["Height"] = image.Height, ["ImageU3DUrl"] = url, ["ImageUrl"] = url, ["SmallImageUrl"] = url });
                }
            }
            if ((bool)row["IsMaterial"])
            {
                string url = store.Url((string)row["Image"]);
                using (Bitmap image = new Bitmap(Path.Combine(store.Folder, "files", (string)row["Image"])))
                {
                    textures.Add(new JObject { ["ID"] = modelID, ["ModelID"] = modelID, ["ProductID"] = id, ["Width"] = image.Width, ["Height"] = image.Height, ["ImageUrl"] = url, ["SmallImageUrl"] = url });
                }
                materials.Add(new JObject { ["ID"] = modelID, ["Name"] = row["Name"], ["ModelTextureID"] = modelID });
            }
            return new JArray(new JObject
            {
                ["ID"] = modelID, ["Length"] = row["Length"], ["Width"] = row["Width"], ["Height"] = row["Height"],
                ["ProductLength"] = row["Length"], ["ProductWidth"] = row["Width"], ["ProductHeight"] = row["Height"],
                ["U3DFileUrl"] = store.Url(model), ["PlanformUrl"] = row["Image"] == null ? null : store.Url((string)row["Image"]), ["U3DFileSizeByte"] = new FileInfo(Path.Combine(store.Folder, "files", model)).Length,
                ["Materials"] = materials, ["Textures"] = textures, ["SubGroups"] = new JArray()
            });
        }

        /// <summary>
        /// Once per data folder and run: serves the shipped images under files/catalogue/images and writes the
        /// shipped products' model bundles (blank placeholders naming the product and its size), encrypted with the ModelBundleKey setting as the client
        /// decrypts them (AESEncryption), plain when no key is set.
        /// </summary>
        public static void Prepare(Store store)
        {
            lock (prepared)
            {
                if (!prepared.Add(store.Folder))
                {
                    return;
                }
            }
            string images = Path.Combine(store.Folder, "catalogue", "images");
            if (Directory.Exists(images))
            {
                foreach (string file in Directory.GetFiles(images))
                {
                    string relative = "catalogue/images/" + Path.GetFileName(file);
                    if (store.LocalFile("files/" + relative) == null)
                    {
                        store.SaveFile(relative, File.ReadAllBytes(file));
                    }
                }
            }
            string key = ModelBundleKey();
            foreach (JObject p in Products(store).Where(p => (int)p["CustomerID"] == 0))
            {
                byte[] blank = Encoding.ASCII.GetBytes("UnityFS placeholder model " + p["ID"] + " " + p["Length"] + " " + p["Width"] + " " + p["Height"]);
                store.SaveFile("catalogue/models/" + p["ID"] + ".unity3d", string.IsNullOrEmpty(key) ? blank : Encrypt(blank, key));
            }
        }

        /// <summary>
        /// The ModelBundleKey setting of the program's ServiceConfig.xml: the one given by --config, else the one in
        /// ENGINE_STREAMINGASSETSPATH, else StreamingAssets/ServiceConfig.xml above the server; null when unset.
        /// </summary>
        static string ModelBundleKey()
        {
            string[] args = Environment.GetCommandLineArgs();
            int at = Array.IndexOf(args, "--config");
            string config = at >= 0 && at + 1 < args.Length ? args[at + 1] : null;
            string assets = Environment.GetEnvironmentVariable("ENGINE_STREAMINGASSETSPATH");
            if (config == null && !string.IsNullOrEmpty(assets))
            {
                config = Path.Combine(assets, "ServiceConfig.xml");
            }
            for (DirectoryInfo d = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory); config == null && d != null; d = d.Parent)
            {
                string file = Path.Combine(d.FullName, "StreamingAssets", "ServiceConfig.xml");
                config = File.Exists(file) ? file : null;
            }
            if (config == null || !File.Exists(config))
            {
                return null;
            }
            XElement key = XDocument.Load(config).Root.Element("ModelBundleKey");
            return key == null ? null : key.Value.Trim();
        }

        /// <summary>
        /// The client's bundle encryption (AESEncryption.AESEncrypt): the data, zero fill and a last byte counting the
        /// fill, to a whole block, then AES with the UTF-8 key, a zero IV and PKCS7 padding.
        /// </summary>
        static byte[] Encrypt(byte[] data, string key)
        {
            int fill = (16 - (data.Length + 1) % 16) % 16;
            byte[] plain = new byte[data.Length + 1 + fill];
            Buffer.BlockCopy(data, 0, plain, 0, data.Length);
            plain[plain.Length - 1] = (byte)fill;
            using (Rijndael aes = Rijndael.Create())
            {
                aes.Key = Encoding.UTF8.GetBytes(key);
                aes.IV = new byte[16];
                aes.Padding = PaddingMode.PKCS7;
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    return encryptor.TransformFinalBlock(plain, 0, plain.Length);
                }
            }
        }
    }
}
