// The replacement server's designer clients (request kinds GetCustomerClients, CreateCustomerClient,
// DeleteCustomerClient): each client belongs to the customer that made it and is kept in the "clients" table.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
    public static partial class Api
    {
        // ClientsRequestData: the customer's clients (or the one ClientGUID names) whose text holds Key, newest first, one page.
        public static object GetCustomerClients(Request r)
        {
            int customerID = (int?)r.Body["CustomerID"] ?? 0;
            string clientGUID = (string)r.Body["ClientGUID"];
            List<JObject> rows = r.Store.Table(ClientBook.Table).Children<JObject>()
                .Where(c => (int)c["CustomerID"] == customerID)
                .Where(c => string.IsNullOrEmpty(clientGUID) || (string)c["GUID"] == clientGUID)
                .Where(c => Listing.Matches((string)r.Body["Key"], c, "Name", "PhoneNumber", "HouseName", "HouseAddress", "WeiXin", "ContactName"))
                .OrderByDescending(c => (string)c["UpdatedOn"]).ThenByDescending(c => (int)c["ID"])
                .ToList();
            return Reply.Ok(new { Result = new { RecordCount = rows.Count, Items = Listing.Page(rows, r.Body) } });
        }

        // CreateCustomRequestData: creates the client, or edits the customer's client of the same GUID; answers its ID.
        public static object CreateCustomerClient(Request r)
        {
            int customerID = (int?)r.Body["CustomerID"] ?? 0;
            JObject data = r.Body["ClientData"] as JObject;
            if (data == null || string.IsNullOrWhiteSpace((string)data["Name"]))
            {
                return Reply.Fail("客户姓名不能为空");
            }
            JObject client = ClientBook.ByGuid(r.Store, (string)data["GUID"]);
            if (client != null && (int)client["CustomerID"] != customerID)
            {
                return Reply.Fail("客户不属于当前用户");
            }
            client = ClientBook.Write(r.Store, customerID, client, data);
            return Reply.Ok(new { Result = (int)client["ID"] });
        }

        // DeleteCustomerRequestData: removes the customer's client ClientID.
        public static object DeleteCustomerClient(Request r)
        {
            int customerID = (int?)r.Body["CustomerID"] ?? 0;
            int clientID = (int?)r.Body["ClientID"] ?? 0;
            JArray clients = r.Store.Table(ClientBook.Table);
            JObject client = clients.Children<JObject>().FirstOrDefault(c => (int)c["ID"] == clientID && (int)c["CustomerID"] == customerID);
            if (client == null)
            {
                return Reply.Fail("客户不存在");
            }
            client.Remove();
            r.Store.Save(ClientBook.Table);
            return Reply.Ok();
        }
    }

    /// <summary>
    /// The clients table: finding a client by GUID, and writing one from the fields of the program's ClientData.
    /// </summary>
    public static class ClientBook
    {
        public const string Table = "clients";

        static readonly string[] Fields =
        {
            "Name", "Category", "HouseName", "HouseAddress", "HouseType", "HouseAreaSquareMeter", "WeiXin", "PhoneNumber",
            "ReminderTime", "ReminderContent", "Country", "Provience", "City", "ContactName"
        };

        public static JObject ByGuid(Store store, string guid)
        {
            return string.IsNullOrEmpty(guid) ? null : store.Table(Table).Children<JObject>().FirstOrDefault(c => (string)c["GUID"] == guid);
        }

        /// <summary>
        /// Writes data's fields onto client, or onto a new client of the customer (keeping data's GUID) when client is null.
        /// </summary>
        public static JObject Write(Store store, int customerID, JObject client, JObject data)
        {
            string now = Listing.Now();
            if (client == null)
            {
                string guid = (string)data["GUID"];
                client = new JObject
                {
                    ["ID"] = store.NextId(Table),
                    ["GUID"] = string.IsNullOrEmpty(guid) ? Guid.NewGuid().ToString() : guid,
                    ["CustomerID"] = customerID,
                    ["PartnerCode"] = null,
                    ["CreatedOn"] = now
                };
                store.Table(Table).Add(client);
            }
            foreach (string field in Fields)
            {
                client[field] = data[field]?.DeepClone() ?? JValue.CreateNull();
            }
            client["UpdatedOn"] = now;
            store.Save(Table);
            return client;
        }
    }

    /// <summary>
    /// Searching and paging of listed rows as the program asks for them.
    /// </summary>
    public static class Listing
    {
        public static string Now()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        // Whether key is empty or one of the row's fields holds it.
        public static bool Matches(string key, JObject row, params string[] fields)
        {
            return string.IsNullOrWhiteSpace(key) || fields.Any(f => ((string)row[f] ?? "").IndexOf(key.Trim(), StringComparison.OrdinalIgnoreCase) >= 0);
        }

        // The page PageIndex (the first page is 1; 0 is taken as the first too) of PageSize rows; all rows with no size.
        public static List<T> Page<T>(List<T> rows, JObject request)
        {
            int size = (int?)request["PageSize"] ?? 0;
            int index = Math.Max(1, (int?)request["PageIndex"] ?? 1);
            return size <= 0 ? rows : rows.Skip((index - 1) * size).Take(size).ToList();
        }
    }
}
