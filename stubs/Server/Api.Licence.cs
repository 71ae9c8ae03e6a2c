// The replacement server's licence kinds (a stand-in of the licence server): every licence binding, reset, company
// licence and pad-binding code is refused with an ErrorMessage, so no customer ever holds a licence.
namespace Server
{
    public static partial class Api
    {
        public static object BindLicense(Request r)
        {
            return Reply.Fail(Accounts.LicenceRefused);
        }

        public static object ResetAndAgainBindLicense(Request r)
        {
            return Reply.Fail(Accounts.LicenceRefused);
        }

        public static object AddCompanyLicense(Request r)
        {
            return Reply.Fail(Accounts.LicenceRefused);
        }

        public static object DeleteCompanyLicense(Request r)
        {
            // Nothing was ever added, so the customer holds no such licence.
            return Reply.Fail("未找到该许可证");
        }

        public static object SendPhoneVerifyCodeForPadBind(Request r)
        {
            // The code only serves a licence binding, which is refused.
            return Reply.Fail(Accounts.LicenceRefused);
        }
    }

    internal static partial class Accounts
    {
        internal const string LicenceRefused = "许可证无效或已过期";
    }
}
