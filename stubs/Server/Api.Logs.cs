// The replacement server's version and log kinds: the version check against the versions the store holds (table
// versions, seeded), the client's call logs, whether it should send them (table logSettings), the execution log
// records and the crash report zips (UploadAppDiagnosis), all kept in the store.
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
    public static partial class Api
    {
        /// <summary>
        /// Finds the latest version of the app and client type; found when it is newer than the client's internal
        /// version, or always when the client sends none (0).
        /// </summary>
        public static object CheckVersion(Request r)
        {
            string appID = (string)r.Body["AppId"];
            int clientType = (int?)r.Body["ClientType"] ?? 0;
            int current = (int?)r.Body["AppInternalVersion"] ?? 0;
            JToken latest = r.Store.Table("versions")
                .Where(x => (string)x["AppId"] == appID && (int)x["ClientType"] == clientType)
                .OrderByDescending(x => (int)x["InternalVersion"])
                .FirstOrDefault();
            if (latest == null || (current != 0 && (int)latest["InternalVersion"] <= current))
            {
                return Reply.Ok(new { Result = new { HasFound = false } });
            }
            return Reply.Ok(new
            {
                Result = new JObject
                {
                    ["HasFound"] = true,
                    ["LatestAppVersionInfo"] = new JObject
                    {
                        ["AppName"] = latest["AppName"],
                        ["AppId"] = latest["AppId"],
                        ["IsFocedUpgrade"] = latest["IsFocedUpgrade"],
                        ["Version"] = latest["Version"],
                        ["Introduction"] = latest["Introduction"],
                        ["DownloadUrl"] = r.Store.Url((string)latest["DownloadFile"]),
                        ["InternalVersion"] = latest["InternalVersion"]
                    }
                }
            });
        }

        public static object SendLog(Request r)
        {
            JObject log = (JObject)r.Body.DeepClone();
            log["ID"] = r.Store.NextId("logs");
            log["ReceivedOn"] = OutputWork.Now();
            r.Store.Table("logs").Add(log);
            r.Store.Save("logs");
            return Reply.Ok(new { Result = true });
        }

        /// <summary>
        /// Whether the client type sends its call logs: the row of the customer if one is set, else of the client type.
        /// </summary>
        public static object IsLogEnabled(Request r)
        {
            int customerID = OutputWork.CustomerOf(r);
            int clientType = (int?)r.Body["ClientType"] ?? 0;
            JArray settings = r.Store.Table("logSettings");
            JToken row = settings.FirstOrDefault(x => (int?)x["CustomerID"] == customerID && customerID != 0)
                ?? settings.FirstOrDefault(x => x["CustomerID"] == null && (int?)x["ClientType"] == clientType);
            return Reply.Ok(new { Result = (bool?)row?["Enabled"] ?? false });
        }

        public static object ExecutionLogStart(Request r)
        {
            int id = r.Store.NextId("executionLogs");
            r.Store.Table("executionLogs").Add(new JObject { ["ID"] = id, ["APIName"] = r.Body["APIName"], ["StartedOn"] = OutputWork.Now() });
            r.Store.Save("executionLogs");
            return Reply.Ok(new { Result = id });
        }

        public static object ExecutionLogEnd(Request r)
        {
            int id = (int?)r.Body["executionLogID"] ?? 0;
            JToken row = r.Store.Table("executionLogs").FirstOrDefault(x => (int)x["ID"] == id);
            if (row == null)
            {
                return Reply.Fail("未找到执行记录");
            }
            row["EndedOn"] = OutputWork.Now();
            r.Store.Save("executionLogs");
            return Reply.Ok();
        }

        /// <summary>
        /// Keeps the crash report zip the client sends, with the request's fields.
        /// </summary>
        public static object UploadAppDiagnosis(Request r)
        {
            Upload zip = r.Files.Values.FirstOrDefault();
            if (zip == null)
            {
                return Reply.Fail("没有收到诊断文件");
            }
            int id = r.Store.NextId("diagnoses");
            JObject row = (JObject)r.Body.DeepClone();
            row["ID"] = id;
            row["FileUrl"] = r.Store.SaveFile("diagnoses/" + id + "/" + OutputWork.FileName(zip.FileName, "diagnosis.zip"), zip.Data);
            row["ReceivedOn"] = OutputWork.Now();
            r.Store.Table("diagnoses").Add(row);
            r.Store.Save("diagnoses");
            return Reply.Ok();
        }
    }
}
