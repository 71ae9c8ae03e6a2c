// The replacement server's favourite kinds: favourite products and materials (stored in favorites), favourite groups
// of placed products with their uploaded preview (stored in favoriteGroups), the group categories, and favourite
// solutions (stored in solutionFavorites).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
    public static partial class Api
    {
        /// <summary>
        /// Marks a product (Type 1), a material (Type 6, or 7 once used) or another object as one of the customer's favourites.
        /// </summary>
        public static object AddFavorite(Request r)
        {
            int customerID = Catalogue.Int(r.Body, "CustomerID");
            int type = Catalogue.Int(r.Body, "Type");
            int id = Catalogue.Int(r.Body, "ObjectID");
            if (customerID == 0)
            {
                return Reply.Fail("请先登录");
            }
            if ((type == Catalogue.ProductFavorite && !Catalogue.Visible(r.Store, customerID).Any(p => (int)p["ID"] == id))
                || ((type == Catalogue.MaterialFavorite || type == Catalogue.MaterialUsed) && !r.Store.Table("catalogue/materials").Any(m => (int)m["ID"] == id)))
            {
                return Reply.Fail("收藏的对象不存在");
            }
            if (!Catalogue.IsFavorite(r.Store, customerID, type, id))
            {
                r.Store.Table("favorites").Add(new JObject { ["ID"] = r.Store.NextId("favorites"), ["CustomerID"] = customerID, ["Type"] = type, ["ObjectID"] = id, ["CreatedOn"] = DateTime.Now.ToString("s") });
                r.Store.Save("favorites");
            }
            return Reply.Ok();
        }

        /// <summary>
        /// Removes one of the customer's favourites; answers how many of that type remain.
        /// </summary>
        public static object DelFavorite(Request r)
        {
            int customerID = Catalogue.Int(r.Body, "customerID");
            int type = Catalogue.Int(r.Body, "objectType");
            int id = Catalogue.Int(r.Body, "objectID");
            JArray favorites = r.Store.Table("favorites");
            JToken favorite = favorites.FirstOrDefault(f => (int)f["CustomerID"] == customerID && (int)f["Type"] == type && (int)f["ObjectID"] == id);
            if (favorite == null)
            {
                return Reply.Fail("未收藏");
            }
            favorite.Remove();
            r.Store.Save("favorites");
            int count = favorites.Count(f => (int)f["CustomerID"] == customerID && (int)f["Type"] == type);
            string typeName = type == Catalogue.ProductFavorite ? "产品" : type == Catalogue.MaterialFavorite ? "材质" : "其他";
            return Reply.ActionOk(new { resultInfo = new[] { new { ID = id, count, Type = type, TypeName = typeName } } });
        }

        /// <summary>
        /// Stores a favourite group (its nodes and placed products) with its preview image (the part named by the
        /// level-1 node's ImageKey); answers the new relation.
        /// </summary>
        public static object AddCustomerFavoriteGroup(Request r)
        {
            int customerID = Catalogue.Int(r.Body, "CustomerID");
            JArray groups = Catalogue.Field(r.Body, "groupList") as JArray ?? new JArray();
            JArray products = Catalogue.Field(r.Body, "groupProList") as JArray ?? new JArray();
            if (customerID == 0 || groups.Count == 0)
            {
                return Reply.Fail("组合内容为空");
            }
            string relation = Guid.NewGuid().ToString();
            JToken top = groups.FirstOrDefault(g => (int?)g["Level"] == 1) ?? groups[0];
            string imageKey = (string)top["ImageKey"];
            string image = null;
            Upload upload;
            if (!string.IsNullOrEmpty(imageKey) && r.Files.TryGetValue(imageKey, out upload))
            {
                image = "favoriteGroups/" + relation + "/" + System.IO.Path.GetFileName(upload.FileName);
                r.Store.SaveFile(image, upload.Data);
            }
            foreach (JObject g in groups.OfType<JObject>())
            {
                g["GroupRelaionGUID"] = relation;
            }
            JArray table = r.Store.Table("favoriteGroups");
            int id = r.Store.NextId("favoriteGroups");
            table.Add(new JObject
            {
                ["ID"] = id, ["GUID"] = relation, ["GroupGUID"] = top["GUID"], ["CustomerID"] = customerID, ["GroupName"] = "组合" + id, ["Image"] = image,
                ["Groups"] = groups, ["Products"] = products, ["CreatedOn"] = DateTime.Now.ToString("s")
            });
            r.Store.Save("favoriteGroups");
            JObject reply = Reply.ActionOk(new { GroupRelation = new { GUID = relation, GroupGUID = (string)top["GUID"], RelationGUID = relation, RelationImageUrl = image == null ? null : r.Store.Url(image) } });
            reply["IsOperationSuccess"] = true;
            return reply;
        }

        /// <summary>
        /// The group categories as a tree.
        /// </summary>
        public static object GetGroupCategories(Request r)
        {
            List<JObject> all = r.Store.Table("catalogue/groupCategories").OfType<JObject>().ToList();
            Func<int, JArray> children = null;
            children = parent => new JArray(all.Where(c => (int)c["ParentID"] == parent).OrderBy(c => (int)c["Sort"]).Select(c =>
            {
                JObject node = (JObject)c.DeepClone();
                node["SubGroups"] = children((int)c["ID"]);
                return node;
            }));
            return Reply.Ok(new { Result = children(0) });
        }

        /// <summary>
        /// Removes one of the customer's favourite groups.
        /// </summary>
        public static object RemoveFavoriteGroup(Request r)
        {
            JObject group = FavoriteGroup(r);
            if (group == null)
            {
                return Reply.Fail("组合不存在");
            }
            group.Remove();
            r.Store.Save("favoriteGroups");
            return Reply.ActionOk();
        }

        /// <summary>
        /// All of the customer's favourite groups (one answer for every page).
        /// </summary>
        public static object GetFavoriteGroups(Request r)
        {
            int customerID = Catalogue.Int(r.Body, "CustomerID");
            var groups = r.Store.Table("favoriteGroups").Where(g => (int)g["CustomerID"] == customerID).Select(g => GroupRelation(r, g));
            return Reply.ActionOk(new { FavoriteGroupRelation = groups });
        }

        /// <summary>
        /// A favourite group's nodes, its relation, its placed products and those products' details.
        /// </summary>
        public static object GetFavoriteGroupDetail(Request r)
        {
            JObject group = FavoriteGroup(r);
            if (group == null)
            {
                return Reply.Fail("组合不存在");
            }
            int customerID = Catalogue.Int(r.Body, "CustomerID");
            HashSet<int> ids = new HashSet<int>(group["Products"].Select(p => (int?)p["productID"] ?? 0));
            List<JObject> core = Catalogue.Visible(r.Store, customerID).Where(p => ids.Contains((int)p["ID"])).Select(p => Catalogue.ProductReply(r.Store, p, customerID, true)).ToList();
            return Reply.Ok(new
            {
                Result = new { FavoriteGroups = group["Groups"], FavoriteGroupRelations = new[] { GroupRelation(r, group) }, FavoriteGroupProducts = group["Products"], CoreProducts = core }
            });
        }

        /// <summary>
        /// Keeps a solution as one of the customer's favourites (table solutionFavorites) and counts it on the solution.
        /// </summary>
        public static object AddSolutionFavorite(Request r)
        {
            return SolutionFavorite(r, true);
        }

        /// <summary>
        /// Removes a solution from the customer's favourites.
        /// </summary>
        public static object RemoveSolutionFavorite(Request r)
        {
            return SolutionFavorite(r, false);
        }

        static object SolutionFavorite(Request r, bool add)
        {
            int customerID = Catalogue.Int(r.Body, "CustomerID");
            JObject solution = SolutionBook.ByGuid(r.Store, Catalogue.Str(r.Body, "SolutionGUID"));
            if (customerID == 0)
            {
                return Reply.Fail("请先登录");
            }
            if (solution == null)
            {
                return Reply.Fail("方案不存在");
            }
            JArray favorites = r.Store.Table("solutionFavorites");
            JToken favorite = favorites.FirstOrDefault(f => (int)f["CustomerID"] == customerID && (string)f["SolutionGUID"] == (string)solution["GUID"]);
            if (!add && favorite == null)
            {
                return Reply.Fail("未收藏该方案");
            }
            if (add && favorite == null)
            {
                favorites.Add(new JObject { ["CustomerID"] = customerID, ["SolutionGUID"] = solution["GUID"], ["CreatedOn"] = DateTime.Now.ToString("s") });
            }
            else if (!add)
            {
                favorite.Remove();
            }
            solution["FavoriteCount"] = favorites.Count(f => (string)f["SolutionGUID"] == (string)solution["GUID"]);
            r.Store.Save("solutionFavorites");
            r.Store.Save(SolutionBook.Table);
            return Reply.Ok();
        }

        /// <summary>
        /// Whether the customer keeps the solution of that GUID among their favourites.
        /// </summary>
        public static bool IsSolutionFavorite(Store store, int customerID, string solutionGUID)
        {
            return store.Table("solutionFavorites").Any(f => (int)f["CustomerID"] == customerID && (string)f["SolutionGUID"] == solutionGUID);
        }

        static JObject FavoriteGroup(Request r)
        {
            int customerID = Catalogue.Int(r.Body, "CustomerID");
            string guid = Catalogue.Str(r.Body, "RelationGUID");
            return r.Store.Table("favoriteGroups").OfType<JObject>().FirstOrDefault(g => (int)g["CustomerID"] == customerID && (string)g["GUID"] == guid);
        }

        static JObject GroupRelation(Request r, JToken group)
        {
            string image = (string)group["Image"];
            return new JObject
            {
                ["ID"] = group["ID"], ["GUID"] = group["GUID"], ["ImageURL"] = image == null ? null : r.Store.Url(image), ["LoginCustomID"] = group["CustomerID"],
                ["isDownloaded"] = 0, ["allProIsDownloaded"] = 0, ["GroupName"] = group["GroupName"]
            };
        }
    }
}
