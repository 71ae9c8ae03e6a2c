// The replacement server's community plans (request kinds GetCommunityNames, GetCommunitySolutionJsons) and AI room
// templates (GetAIRooms, GetAIRoomTypes): the "communities" and "airooms" tables that ship in seed/, whose layout
// JSON files and pictures are served from seed/files/communities/ and seed/files/airooms/.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
    public static partial class Api
    {
        // GetSELVELORCommunityNamesRequestData: the communities of CityName whose name holds QueryCommunityName.
        public static object GetCommunityNames(Request r)
        {
            var names = CommunityRows(r, "QueryCommunityName")
                .Select(c => new { ProvienceName = (string)c["ProvienceName"], CityName = (string)c["CityName"], CommunityName = (string)c["CommunityName"] })
                .Distinct()
                .ToList();
            return Reply.Ok(new { Result = names });
        }

        // GetSELVELORSolutionJsonsRequestData: the plans of the communities of CityName named like CommunityName, one page.
        public static object GetCommunitySolutionJsons(Request r)
        {
            List<JObject> rows = CommunityRows(r, "CommunityName").ToList();
            var plans = Listing.Page(rows, r.Body).Select(c => new
            {
                SolutionImageUrl = r.Store.Url((string)c["Image"]),
                SolutionJsonUrl = r.Store.Url((string)c["Json"]),
                ScanedJsonUrl = r.Store.Url((string)c["Json"]),
                SolutionSmallImageUrl = r.Store.Url((string)c["Image"]),
                ID = (int)c["ID"],
                ProvienceName = (string)c["ProvienceName"],
                CityName = (string)c["CityName"],
                CommunityName = (string)c["CommunityName"],
                HouseTypeDescription = (string)c["HouseTypeDescription"],
                FloorAreaSquareMeter = (double?)c["FloorAreaSquareMeter"]
            }).ToList();
            return Reply.Ok(new { Result = new { RecordCount = rows.Count, SolutionJsons = plans } });
        }

        // The community plans of the request's city (with or without its 市) whose community name holds the given field.
        static IEnumerable<JObject> CommunityRows(Request r, string nameField)
        {
            // The program names the city as "province-city" (its picker's text); the city is the last part.
            string city = ((string)r.Body["CityName"] ?? "").Trim();
            city = city.Substring(city.LastIndexOf('-') + 1).TrimEnd('市');
            return r.Store.Table("communities").Children<JObject>()
                .Where(c => city.Length == 0 || string.Equals(((string)c["CityName"]).TrimEnd('市'), city, StringComparison.OrdinalIgnoreCase))
                .Where(c => Listing.Matches((string)r.Body[nameField], c, "CommunityName"))
                .OrderBy(c => (int)c["ID"]);
        }

        // GetAIRoomsRequestData: the AI rooms of RoomType (all when 0) and StyleID (all when none), one page.
        public static object GetAIRooms(Request r)
        {
            int roomType = (int?)r.Body["RoomType"] ?? 0;
            int? styleID = (int?)r.Body["StyleID"];
            List<JObject> rows = r.Store.Table("airooms").Children<JObject>()
                .Where(a => roomType == 0 || (int)a["RoomType"] == roomType)
                .Where(a => styleID == null || (int)a["StyleID"] == styleID)
                .ToList();
            var rooms = Listing.Page(rows, r.Body).Select(a => new
            {
                StyleID = (int)a["StyleID"],
                RoomType = (int)a["RoomType"],
                ProductIDs = a["ProductIDs"].ToObject<List<string>>(),
                GUID = (string)a["GUID"],
                JsonFilePath = r.Store.Url((string)a["Json"]),
                ImageFilePath = r.Store.Url((string)a["Image"]),
                SmallImageFilePath = r.Store.Url((string)a["Image"]),
                SolutionJsonUrl = r.Store.Url((string)a["Json"])
            }).ToList();
            return Reply.Ok(new { Result = new { RecordCount = rows.Count, Rooms = rooms } });
        }

        // AIRoomTypeRequestData: the room types the AI rooms have, with their names.
        public static object GetAIRoomTypes(Request r)
        {
            var types = r.Store.Table("airooms").Children<JObject>()
                .Select(a => new { RoomType = (int)a["RoomType"], Description = (string)a["RoomTypeName"] })
                .Distinct()
                .OrderBy(t => t.RoomType)
                .ToList();
            return Reply.Ok(new { Result = types });
        }
    }
}
