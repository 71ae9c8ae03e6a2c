// The replacement server's sign-in kinds (a plain stand-in of the sign-in service): verification codes, which it
// answers itself (IsFake with the code, so the sign-in panel fills it in), login and register by phone and code,
// devices bound to a customer, auto-login by device ID and log off. Customers are the rows of table `customers`
// (keyed CustomerID), bound devices the rows of `devices`, codes waiting for use the rows of `verifyCodes`.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Server
{
    public static partial class Api
    {
        public static object DeviceSendPhoneVerifyCode(Request r)
        {
            string phone = (string)r.Body["PhoneNumber"];
            if (string.IsNullOrEmpty(phone))
            {
                return Reply.Fail("手机号不能为空");
            }
            JArray codes = r.Store.Table("verifyCodes");
            foreach (JToken old in codes.Where(c => (string)c["PhoneNumber"] == phone).ToList())
            {
                old.Remove();
            }
            string code = new Random().Next(0, 1000000).ToString("D6");
            codes.Add(new JObject
            {
                ["PhoneNumber"] = phone,
                ["VerificationCode"] = code,
                ["BusinessCaseCode"] = r.Body["BusinessCaseCode"],
                ["CreatedOn"] = Accounts.Now()
            });
            r.Store.Save("verifyCodes");
            // No text message is sent: the code comes back marked fake, as for a test account.
            return Reply.Ok(new { Result = new { IsFake = true, VerificationCode = code } });
        }

        public static object DeviceLoginAndRegister(Request r)
        {
            return Accounts.CodeLogin(r, true, false, c => new { Result = Accounts.LoginResult(r, c) });
        }

        public static object DeviceLoginPerson(Request r)
        {
            // Login type 1 signs in with a licence code, which the licence server refuses.
            if ((int?)r.Body["LoginType"] == 1 || !string.IsNullOrEmpty((string)r.Body["LicenseCode"]))
            {
                return Reply.Fail(Accounts.LicenceRefused);
            }
            return Accounts.CodeLogin(r, false, false, c => new { Result = Accounts.LoginResult(r, c) });
        }

        public static object DeviceRegister(Request r)
        {
            return Accounts.CodeLogin(r, true, true, c => null);
        }

        public static object PersonalLogin(Request r)
        {
            return Accounts.CodeLogin(r, false, false, c => new { Result = Accounts.LegacyLoginResult(r, c) });
        }

        public static object PersonalRegister(Request r)
        {
            return Accounts.CodeLogin(r, true, true, c => new { Result = Accounts.LegacyLoginResult(r, c) });
        }

        public static object DeviceAutoLoginNew(Request r)
        {
            JObject customer = Accounts.DeviceCustomer(r);
            return customer == null ? Reply.Fail("设备未登录，请重新登录") : Reply.Ok(new { Result = Accounts.LoginResult(r, customer) });
        }

        public static object DeviceAutoLogin(Request r)
        {
            JObject customer = Accounts.DeviceCustomer(r);
            return customer == null ? Reply.Fail("设备未登录，请重新登录") : Reply.Ok(new { Result = Accounts.LegacyLoginResult(r, customer) });
        }

        public static object DeviceLogoffNew(Request r)
        {
            return Accounts.Logoff(r);
        }

        public static object DeviceLogoff(Request r)
        {
            return Accounts.Logoff(r);
        }
    }

    /// <summary>
    /// The account, licence and billing kinds' shared steps.
    /// </summary>
    internal static partial class Accounts
    {
        // The message the sign-in panel looks for when the code is wrong.
        internal const string CodeNotFound = "未找到验证码";

        /// <summary>
        /// Checks the phone's code (used up once right), finds or creates the customer, binds the device and replies.
        /// </summary>
        internal static object CodeLogin(Request r, bool mayCreate, bool mustCreate, Func<JObject, object> reply)
        {
            string phone = (string)r.Body["PhoneNumber"];
            string deviceId = (string)r.Body["DeviceID"];
            if (string.IsNullOrEmpty(deviceId))
            {
                return Reply.Fail("缺少设备号");
            }
            JArray codes = r.Store.Table("verifyCodes");
            JToken code = codes.FirstOrDefault(c => (string)c["PhoneNumber"] == phone && (string)c["VerificationCode"] == (string)r.Body["VerifyCode"]);
            if (string.IsNullOrEmpty(phone) || code == null)
            {
                return Reply.Fail(CodeNotFound);
            }
            JArray customers = r.Store.Table("customers");
            JObject customer = customers.OfType<JObject>().FirstOrDefault(c => (string)c["PhoneNumber"] == phone);
            if (customer != null && mustCreate)
            {
                return Reply.Fail("该手机号已注册");
            }
            if (customer == null && !mayCreate)
            {
                return Reply.Fail("该手机号未注册");
            }
            code.Remove();
            r.Store.Save("verifyCodes");
            if (customer == null)
            {
                customer = NewCustomer(r, phone);
                customers.Add(customer);
                r.Store.Save("customers");
            }
            BindDevice(r, deviceId, (int)customer["CustomerID"]);
            return Reply.Ok(reply(customer));
        }

        internal static JObject NewCustomer(Request r, string phone)
        {
            return new JObject
            {
                ["CustomerID"] = r.Store.NextId("customers", "CustomerID"),
                ["PhoneNumber"] = phone,
                ["Username"] = phone,
                ["NickName"] = null,
                ["Firstname"] = null,
                ["ImageUrl"] = null,
                ["IdentityType"] = null,
                ["AddressDetail"] = null,
                ["CompanyID"] = 0,
                ["PersonalCompanyName"] = null,
                ["PersonalCompanyLogoUrl"] = null,
                ["InvitationCode"] = r.Body["InventationCode"],
                ["CustomerCurrentRangeType"] = 1,
                ["CustomerSupportRangeTypes"] = new JArray(0, 1),
                ["DisplayLogoOnBrochure"] = false,
                ["DisplayLogoOnDesign"] = false,
                ["DisplayLogoOnQuotation"] = false,
                ["dontDisplayProductPrice"] = false,
                ["IsReadRegisterCylelixGiftPack"] = false,
                // No membership has been bought: it has no end date and counts as expired.
                ["YZAppMemberShipExpiredOn"] = null,
                ["RenderCoinAccountBalance"] = 0.0,
                ["CreatedOn"] = Now()
            };
        }

        /// <summary>
        /// Binds the device to the customer, replacing any earlier binding of the device.
        /// </summary>
        internal static void BindDevice(Request r, string deviceId, int customerId)
        {
            JArray devices = r.Store.Table("devices");
            foreach (JToken old in devices.Where(d => (string)d["DeviceID"] == deviceId).ToList())
            {
                old.Remove();
            }
            devices.Add(new JObject
            {
                ["DeviceID"] = deviceId,
                ["CustomerID"] = customerId,
                ["DeviceType"] = r.Body["DeviceType"],
                ["Version"] = r.Body["Version"],
                ["BoundOn"] = Now()
            });
            r.Store.Save("devices");
        }

        /// <summary>
        /// The customer the request's device is bound to, or null.
        /// </summary>
        internal static JObject DeviceCustomer(Request r)
        {
            string deviceId = (string)r.Body["DeviceID"];
            JToken device = r.Store.Table("devices").FirstOrDefault(d => !string.IsNullOrEmpty(deviceId) && (string)d["DeviceID"] == deviceId);
            return device == null ? null : FindCustomer(r, (int)device["CustomerID"]);
        }

        internal static object Logoff(Request r)
        {
            string deviceId = (string)r.Body["DeviceID"];
            JArray devices = r.Store.Table("devices");
            JToken device = devices.FirstOrDefault(d => !string.IsNullOrEmpty(deviceId) && (string)d["DeviceID"] == deviceId);
            if (device == null)
            {
                return Reply.Fail("设备未登录");
            }
            device.Remove();
            r.Store.Save("devices");
            return Reply.Ok();
        }

        internal static JObject FindCustomer(Request r, int? customerId)
        {
            return r.Store.Table("customers").OfType<JObject>().FirstOrDefault(c => (int)c["CustomerID"] == customerId);
        }

        /// <summary>
        /// The customer the request names by CustomerID (or UserID).
        /// </summary>
        internal static JObject RequestCustomer(Request r)
        {
            return FindCustomer(r, (int?)r.Body["CustomerID"] ?? (int?)r.Body["UserID"]);
        }

        /// <summary>
        /// The login reply's account (MutilDeviceLoginReponseResultData) from a customer row.
        /// </summary>
        internal static JObject LoginResult(Request r, JObject c)
        {
            return new JObject
            {
                ["ID"] = c["CustomerID"],
                ["Username"] = c["Username"],
                ["AddressDetail"] = c["AddressDetail"],
                ["ImageUrl"] = c["ImageUrl"],
                ["IdentityType"] = c["IdentityType"],
                ["NickName"] = c["NickName"],
                ["PhoneNumber"] = c["PhoneNumber"],
                ["LicenseCode"] = null,
                ["LicenseExpireDate"] = null,
                ["CompanyID"] = c["CompanyID"],
                ["CompanyName"] = c["PersonalCompanyName"],
                ["CompanyIpadLogoUrl"] = c["PersonalCompanyLogoUrl"],
                ["IsProductModelQCTester"] = false,
                ["YZAppMemberShipExpiredOn"] = c["YZAppMemberShipExpiredOn"],
                ["IsYZAppMemberShipExpired"] = MemberShipExpired(c),
                ["CustomerCurrentRangeType"] = c["CustomerCurrentRangeType"],
                ["CustomerSupportRangeTypes"] = c["CustomerSupportRangeTypes"],
                ["DisplayLogoOnBrochure"] = c["DisplayLogoOnBrochure"],
                ["DisplayLogoOnDesign"] = c["DisplayLogoOnDesign"],
                ["DisplayLogoOnQuotation"] = c["DisplayLogoOnQuotation"],
                ["dontDisplayProductPrice"] = c["dontDisplayProductPrice"],
                ["IsReadRegisterCylelixGiftPack"] = c["IsReadRegisterCylelixGiftPack"],
                ["RegisterfromSource"] = 0
            };
        }

        /// <summary>
        /// The older login reply's account (DeviceAutoLoginResponseResultData) from a customer row.
        /// </summary>
        internal static JObject LegacyLoginResult(Request r, JObject c)
        {
            return new JObject
            {
                // 3: licence expired; the customer holds no licence the licence server accepts.
                ["LicenseStatus"] = 3,
                ["ID"] = c["CustomerID"],
                ["Username"] = c["Username"],
                ["MobilePhoneNumber"] = c["PhoneNumber"],
                ["AddressDetail"] = c["AddressDetail"],
                ["ImageUrl"] = c["ImageUrl"],
                ["NickName"] = c["NickName"],
                ["CompanyID"] = c["CompanyID"],
                ["CompanyName"] = c["PersonalCompanyName"],
                ["CompanyIpadLogoUrl"] = c["PersonalCompanyLogoUrl"],
                ["ReminderUnReadCount"] = UnreadReminders(r, (int)c["CustomerID"]),
                ["isCurrentLogin"] = 1,
                ["CustomerCurrentRangeType"] = c["CustomerCurrentRangeType"],
                ["CustomerSupportRangeTypes"] = c["CustomerSupportRangeTypes"]
            };
        }

        /// <summary>
        /// Whether the customer's membership has run out (always so while nothing is ever paid).
        /// </summary>
        internal static bool MemberShipExpired(JObject c)
        {
            DateTime end;
            return !DateTime.TryParse((string)c["YZAppMemberShipExpiredOn"], out end) || end < DateTime.Now;
        }

        internal static string Now()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }
    }
}
