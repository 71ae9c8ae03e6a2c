// The replacement server's billing kinds (a stand-in of the billing service, which answers unpaid): render coin
// balance (RenderCoinAccountBalance on the customer's row of `customers`, 0 as nothing is ever paid) and its
// history (`renderCoinHistory`, rows by ChangeType), the upgrade fee configurations (`account/feeConfs`, shipped in seed/account/), and
// membership orders (`memberShipOrders`) whose QR image is a blank image and whose two status URLs are stored files
// that say the order waits for payment: nothing here ever marks an order paid.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    public static partial class Api
    {
        public static object GetRenderCoin(Request r)
        {
            JObject c = Accounts.RequestCustomer(r);
            if (c == null)
            {
                return Reply.Fail(Accounts.NoCustomer);
            }
            return Reply.Ok(new { Result = (double)c["RenderCoinAccountBalance"] });
        }

        public static object GetCustomerCoinHistory(Request r)
        {
            JObject c = Accounts.RequestCustomer(r);
            if (c == null)
            {
                return Reply.Fail(Accounts.NoCustomer);
            }
            var rows = r.Store.Table("renderCoinHistory").OfType<JObject>()
                .Where(h => (int)h["CustomerID"] == (int)c["CustomerID"])
                .OrderByDescending(h => (string)h["CreatedOn"])
                .ToList();
            // ChangeTypeFlag asks for the rows of one kind (the panel's tabs: 1 purchases, 2 usage, 3 earnings).
            int? kind = (int?)r.Body["ChangeTypeFlag"];
            List<JObject> listed = kind == null ? rows : rows.Where(h => (int)h["ChangeType"] == kind).ToList();
            int size = (int?)r.Body["PageSize"] > 0 ? (int)r.Body["PageSize"] : 50;
            int page = (int?)r.Body["PageIndex"] > 0 ? (int)r.Body["PageIndex"] : 1;
            JObject result = new JObject
            {
                ["ChangeItems"] = new JObject
                {
                    ["RecordCount"] = listed.Count,
                    ["Items"] = new JArray(listed.Skip((page - 1) * size).Take(size).Select(h => new JObject
                    {
                        ["CreatedOn"] = h["CreatedOn"],
                        ["ChangeType"] = h["ChangeType"],
                        ["Note"] = h["Note"],
                        ["Reference"] = h["Reference"],
                        ["BeforeBalance"] = h["BeforeBalance"],
                        ["ChangeAmount"] = h["ChangeAmount"],
                        ["AfterBalance"] = h["AfterBalance"]
                    }))
                }
            };
            if ((int?)r.Body["IsNeedSummaryAmounts"] == 1)
            {
                result["SummaryAmounts"] = new JObject
                {
                    ["CurrentBalance"] = c["RenderCoinAccountBalance"],
                    ["TotalBuyAmount"] = rows.Where(h => (double)h["ChangeAmount"] > 0).Sum(h => (double)h["ChangeAmount"]),
                    ["TotalUsedAmount"] = rows.Where(h => (double)h["ChangeAmount"] < 0).Sum(h => -(double)h["ChangeAmount"]),
                    // Nothing here earns coins.
                    ["TotalMakingAmount"] = 0.0
                };
            }
            return Reply.Ok(new { Result = result });
        }

        public static object GetUpgradeFeeConfs(Request r)
        {
            JArray confs = new JArray(r.Store.Table("account/feeConfs").Select(f => new JObject
            {
                ["Title"] = f["Title"],
                ["PeriodType"] = f["PeriodType"],
                ["TitleImageUrl"] = Accounts.BlankImage(r, "billing/fee-" + (int)f["PeriodType"] + ".png", 600, 300),
                ["FreeRenderAmount"] = f["FreeRenderAmount"],
                ["FeeAmount"] = f["FeeAmount"],
                ["DeviceType"] = f["DeviceType"],
                ["Promotions"] = f["Promotions"] ?? new JArray()
            }));
            return Reply.Ok(new { Result = confs });
        }

        public static object MemberShipGetQCUrl(Request r)
        {
            JObject c = Accounts.RequestCustomer(r);
            if (c == null)
            {
                return Reply.Fail(Accounts.NoCustomer);
            }
            JToken conf = r.Store.Table("account/feeConfs").FirstOrDefault(f => (int)f["PeriodType"] == ((int?)r.Body["PeriodType"] ?? -1));
            if (conf == null)
            {
                return Reply.Fail("没有该收费项目");
            }
            JObject order = new JObject
            {
                ["OrderID"] = r.Store.NextId("memberShipOrders", "OrderID"),
                ["CustomerID"] = c["CustomerID"],
                ["PeriodType"] = conf["PeriodType"],
                ["FeeAmount"] = conf["FeeAmount"],
                ["LicenseCode"] = r.Body["LicenseCode"],
                // 0: waiting for the buyer to pay (1 would be paid).
                ["Status"] = 0,
                ["StatusDescription"] = "等待买家付款",
                ["CreatedOn"] = Accounts.Now()
            };
            r.Store.Table("memberShipOrders").Add(order);
            r.Store.Save("memberShipOrders");
            string folder = "billing/orders/" + (int)order["OrderID"] + "/";
            // Both status URLs read the order as it stands, in the shape the payment panels poll.
            byte[] status = System.Text.Encoding.UTF8.GetBytes(new JObject
            {
                ["IsSuccess"] = true,
                ["ErrorMessage"] = null,
                ["JsonResult"] = new JObject { ["Status"] = order["Status"], ["StatusDescription"] = order["StatusDescription"], ["TransResult"] = null }
            }.ToString(Formatting.None));
            return Reply.Ok(new
            {
                Result = new
                {
                    QCUrl = Accounts.BlankImage(r, folder + "qr.png", 256, 256),
                    ProcessQueryUrl = r.Store.SaveFile(folder + "query.json", status),
                    ProcessManualQueryUrl = r.Store.SaveFile(folder + "manual-query.json", status)
                }
            });
        }
    }

    internal static partial class Accounts
    {
        /// <summary>
        /// The URL of a white PNG of the given size stored under files/, made on first use.
        /// </summary>
        internal static string BlankImage(Request r, string relativePath, int width, int height)
        {
            if (r.Store.LocalFile("files/" + relativePath) == null)
            {
                using (Bitmap bitmap = new Bitmap(width, height))
                using (MemoryStream png = new MemoryStream())
                {
                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        g.Clear(Color.White);
                    }
                    bitmap.Save(png, ImageFormat.Png);
                    r.Store.SaveFile(relativePath, png.ToArray());
                }
            }
            return r.Store.Url(relativePath);
        }
    }
}
