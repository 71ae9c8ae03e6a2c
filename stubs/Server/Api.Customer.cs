// The replacement server's customer kinds (part of the sign-in stand-in): the customer's info, head image and
// company logo (uploaded files stored and served), identity, range type, logo and price preferences, the register
// gift pack, company logos, reminders with their read flags, the company introduction and feedback, all kept on
// the rows of table `customers` and beside it (`account/reminders`, `reminderReads`, `account/introductions`,
// `account/companies`, `feedbacks`).
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    public static partial class Api
    {
        public static object GetCustomerInfo(Request r)
        {
            JObject c = Accounts.RequestCustomer(r);
            if (c == null)
            {
                return Reply.Fail(Accounts.NoCustomer);
            }
            JObject info = new JObject
            {
                ["CustomerID"] = c["CustomerID"],
                ["Firstname"] = c["Firstname"],
                ["Username"] = c["Username"],
                ["MobilePhoneNumber"] = c["PhoneNumber"],
                ["IsMobilePhoneVerified"] = true,
                ["ImageUrl"] = c["ImageUrl"],
                ["AddressDetail"] = c["AddressDetail"],
                ["NickName"] = c["NickName"],
                ["CompanyID"] = c["CompanyID"],
                ["PersonalCompanyLogoUrl"] = c["PersonalCompanyLogoUrl"],
                ["PersonalCompanyName"] = c["PersonalCompanyName"],
                ["YZAppInvitationCode"] = c["InvitationCode"],
                ["LicenseCode"] = null,
                ["MemberShipExpiredOn"] = c["YZAppMemberShipExpiredOn"],
                ["IsMemberShipExpired"] = Accounts.MemberShipExpired(c),
                ["IsYZAppMemberShipExpired"] = Accounts.MemberShipExpired(c),
                ["YZAppMemberShipExpiredOn"] = c["YZAppMemberShipExpiredOn"],
                ["CompanyRangeType"] = c["CustomerCurrentRangeType"],
                ["CustomerSupportRangeTypes"] = c["CustomerSupportRangeTypes"],
                // Extra licences come only from AddCompanyLicense, which the licence server refuses.
                ["CustomerExtraLicenseList"] = new JArray()
            };
            return Reply.Ok(new { Result = new[] { info } });
        }

        public static object UpdateCustomerInfo(Request r)
        {
            JObject c = Accounts.RequestCustomer(r);
            if (c == null)
            {
                return Reply.Fail(Accounts.NoCustomer);
            }
            c["NickName"] = r.Body["Nickname"];
            c["PersonalCompanyName"] = r.Body["PersonalCompanyName"];
            // Files come as parts named by the keys the request gives.
            string head = Accounts.StoreUpload(r, (string)r.Body["PersonalHeadImageKey"], "head");
            if (head != null)
            {
                c["ImageUrl"] = head;
            }
            string logo = Accounts.StoreUpload(r, (string)r.Body["PersonalCompanyLogoKey"], "logo");
            if (logo != null)
            {
                c["PersonalCompanyLogoUrl"] = logo;
            }
            r.Store.Save("customers");
            return Reply.Ok();
        }

        public static object UpdateCustomerIdentityType(Request r)
        {
            return Accounts.UpdateCustomer(r, "IdentityType", r.Body["IdentityType"]);
        }

        public static object UpdateIdentityAddress(Request r)
        {
            return Accounts.UpdateCustomer(r, "AddressDetail", r.Body["CustomerAddressDetail"]);
        }

        public static object UpdateIdentityName(Request r)
        {
            return Accounts.UpdateCustomer(r, "Firstname", r.Body["CustomerBasicInfoName"]);
        }

        public static object UpdateRangeType(Request r)
        {
            JObject c = Accounts.RequestCustomer(r);
            if (c == null)
            {
                return Reply.Fail(Accounts.NoCustomer);
            }
            int to = (int?)r.Body["ToRangeType"] ?? -1;
            if (!c["CustomerSupportRangeTypes"].Values<int>().Contains(to))
            {
                return Reply.Fail("不支持的方案类型");
            }
            return Accounts.UpdateCustomer(r, "CustomerCurrentRangeType", to);
        }

        public static object UpdateCustomerPreference(Request r)
        {
            JObject c = Accounts.RequestCustomer(r);
            if (c == null)
            {
                return Reply.Fail(Accounts.NoCustomer);
            }
            foreach (string field in new[] { "DisplayLogoOnBrochure", "DisplayLogoOnDesign", "DisplayLogoOnQuotation", "dontDisplayProductPrice" })
            {
                c[field] = ((int?)r.Body[field] ?? 0) != 0;
            }
            r.Store.Save("customers");
            return Reply.Ok();
        }

        public static object GetCustomerPreference(Request r)
        {
            JObject c = Accounts.RequestCustomer(r);
            if (c == null)
            {
                return Reply.Fail(Accounts.NoCustomer);
            }
            return Reply.Ok(new
            {
                Result = new JObject
                {
                    ["CustomerID"] = c["CustomerID"],
                    ["DisplayLogoOnBrochure"] = c["DisplayLogoOnBrochure"],
                    ["DisplayLogoOnDesign"] = c["DisplayLogoOnDesign"],
                    ["DisplayLogoOnQuotation"] = c["DisplayLogoOnQuotation"],
                    ["dontDisplayProductPrice"] = c["dontDisplayProductPrice"],
                    ["DeviceType"] = (int?)r.Body["DeviceType"] ?? 0,
                    ["ClientOSType"] = (int?)r.Body["ClientOSType"] ?? 0
                }
            });
        }

        public static object GetRegisterCylelixGiftPack(Request r)
        {
            JObject c = Accounts.RequestCustomer(r);
            if (c == null)
            {
                return Reply.Fail(Accounts.NoCustomer);
            }
            // The pack would give membership days and render coins; billing gives nothing unpaid, so the claim is
            // refused, and the pack counts as seen.
            c["IsReadRegisterCylelixGiftPack"] = true;
            r.Store.Save("customers");
            return Reply.Fail("注册礼包活动已结束");
        }

        public static object SetIsReadRegisterCylelixGiftPack(Request r)
        {
            return Accounts.UpdateCustomer(r, "IsReadRegisterCylelixGiftPack", true);
        }

        public static object GetCompanyMiniLogos(Request r)
        {
            JObject c = Accounts.RequestCustomer(r);
            if (c == null)
            {
                return Reply.Fail(Accounts.NoCustomer);
            }
            JArray logos = new JArray(r.Store.Table("account/companies")
                .Where(company => (int)company["CompanyID"] == (int)c["CompanyID"])
                .Select(company => new JObject { ["CompanyID"] = company["CompanyID"], ["LogoUrl"] = company["LogoUrl"] }));
            // The customer's own logo stands under company ID -999, where the program keeps it.
            if (!string.IsNullOrEmpty((string)c["PersonalCompanyLogoUrl"]))
            {
                logos.Add(new JObject { ["CompanyID"] = -999, ["LogoUrl"] = c["PersonalCompanyLogoUrl"] });
            }
            return Reply.Ok(new { Result = logos });
        }

        public static object GetReminders(Request r)
        {
            int customerId = (int?)r.Body["CustomerID"] ?? 0;
            string today = Accounts.Now();
            var reminders = r.Store.Table("account/reminders").OfType<JObject>()
                .Where(m => (bool?)r.Body["IsOnlyPopup"] != true || ((bool)m["IsPopup"] && string.CompareOrdinal((string)m["PopupStartDate"], today) <= 0 && string.CompareOrdinal((string)m["PopupEndDate"], today) >= 0))
                .OrderByDescending(m => (string)m["OnLineDate"])
                .ToList();
            int size = (int?)r.Body["PageSize"] > 0 ? (int)r.Body["PageSize"] : 10;
            int page = (int?)r.Body["PageIndex"] > 0 ? (int)r.Body["PageIndex"] : 1;
            JArray items = new JArray(reminders.Skip((page - 1) * size).Take(size).Select(m => new JObject
            {
                ["ID"] = m["ID"],
                ["Title"] = m["Title"],
                ["OnLineDate"] = m["OnLineDate"],
                ["IsPopup"] = m["IsPopup"],
                ["PopupStartDate"] = m["PopupStartDate"],
                ["PopupEndDate"] = m["PopupEndDate"],
                ["Url"] = Accounts.ServedPage(r, (string)m["Page"]),
                ["HasRead"] = Accounts.ReminderRead(r, customerId, (int)m["ID"])
            }));
            // The archived reminders are the ones the customer has read.
            JArray archived = (bool?)r.Body["IsAllArchivedIDsRequired"] == true
                ? new JArray(r.Store.Table("reminderReads").Where(x => (int)x["CustomerID"] == customerId).Select(x => x["ReminderID"]))
                : null;
            return Reply.Ok(new { Result = new JObject { ["RecordCount"] = reminders.Count, ["Reminders"] = items, ["ArchivedIDs"] = archived } });
        }

        public static object ReadReminder(Request r)
        {
            int customerId = (int?)r.Body["CustomerID"] ?? 0;
            int reminderId = (int?)r.Body["ReminderID"] ?? 0;
            if (Accounts.RequestCustomer(r) == null || !r.Store.Table("account/reminders").Any(m => (int)m["ID"] == reminderId))
            {
                return Reply.Fail("提醒不存在");
            }
            if (!Accounts.ReminderRead(r, customerId, reminderId))
            {
                r.Store.Table("reminderReads").Add(new JObject { ["CustomerID"] = customerId, ["ReminderID"] = reminderId, ["ReadOn"] = Accounts.Now() });
                r.Store.Save("reminderReads");
            }
            return Reply.Ok();
        }

        public static object GetIntroduction(Request r)
        {
            JObject c = Accounts.RequestCustomer(r);
            if (c == null)
            {
                return Reply.Fail(Accounts.NoCustomer);
            }
            JToken intro = r.Store.Table("account/introductions").FirstOrDefault(i => (int)i["CompanyID"] == (int)c["CompanyID"]);
            return Reply.Ok(new
            {
                Result = new JObject
                {
                    ["IsEnableIntroduction"] = intro != null,
                    ["IntroductionTitle"] = intro?["IntroductionTitle"],
                    ["Folders"] = intro?["Folders"] ?? new JArray()
                }
            });
        }

        public static object UploadFeedBack(Request r)
        {
            if (string.IsNullOrWhiteSpace((string)r.Body["Content"]))
            {
                return Reply.Fail("反馈内容不能为空");
            }
            JObject feedback = new JObject
            {
                ["ID"] = r.Store.NextId("feedbacks"),
                ["UserID"] = r.Body["UserID"],
                ["Type"] = r.Body["Type"],
                ["Content"] = r.Body["Content"],
                ["CreatedOn"] = Accounts.Now()
            };
            r.Store.Table("feedbacks").Add(feedback);
            r.Store.Save("feedbacks");
            return Reply.ActionOk(new { appFeedback = feedback.ToString(Formatting.None) });
        }
    }

    internal static partial class Accounts
    {
        internal const string NoCustomer = "用户不存在";

        /// <summary>
        /// Stores the uploaded part named key under files/customers/&lt;id&gt;/ and gives its URL, or null.
        /// </summary>
        internal static string StoreUpload(Request r, string key, string name)
        {
            Upload upload;
            if (string.IsNullOrEmpty(key) || !r.Files.TryGetValue(key, out upload))
            {
                return null;
            }
            string file = "customers/" + (int)r.Body["CustomerID"] + "/" + name + "-" + System.Guid.NewGuid().ToString("N") + Path.GetExtension(upload.FileName);
            return r.Store.SaveFile(file, upload.Data);
        }

        internal static bool ReminderRead(Request r, int customerId, int reminderId)
        {
            return r.Store.Table("reminderReads").Any(x => (int)x["CustomerID"] == customerId && (int)x["ReminderID"] == reminderId);
        }

        internal static int UnreadReminders(Request r, int customerId)
        {
            return r.Store.Table("account/reminders").Count(m => !ReminderRead(r, customerId, (int)m["ID"]));
        }

        /// <summary>
        /// The URL of a page of the data folder (a shipped reminder page), served from files/ once copied there.
        /// </summary>
        internal static string ServedPage(Request r, string page)
        {
            if (string.IsNullOrEmpty(page))
            {
                return null;
            }
            if (r.Store.LocalFile("files/" + page) == null)
            {
                r.Store.SaveFile(page, File.ReadAllBytes(Path.Combine(r.Store.Folder, page)));
            }
            return r.Store.Url(page);
        }

        /// <summary>
        /// Sets one field of the request's customer and saves it.
        /// </summary>
        internal static object UpdateCustomer(Request r, string field, JToken value)
        {
            JObject c = RequestCustomer(r);
            if (c == null)
            {
                return Reply.Fail(NoCustomer);
            }
            c[field] = value;
            r.Store.Save("customers");
            return Reply.Ok();
        }
    }
}
