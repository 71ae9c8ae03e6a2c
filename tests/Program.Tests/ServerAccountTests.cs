/*
 * Exercises sign-in, log off and licence requests through PCController against a
 * ReplacementServer, and each test starts its own server and services. SignIn follows the panel's
 * two-step flow. It requests a code, takes the six-digit code from the reply, and submits phone
 * and code to login-and-register, blocking on ReplacementServer.RunUntil until each callback has
 * stored its reply. The tests then reuse that code, call auto-login, log off, or add a company
 * licence. They check both the success flag passed to the callback and the reply's own fields.
 */
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Sign-in, log off and licences through the program's own PCController wrappers against the replacement server.
    /// </summary>
    [Collection("Engine")]
    public class ServerAccountTests
    {
        /// <summary>
        /// Signs in as the sign-in panel does: a code sent, filled in from the fake reply, then login and register.
        /// </summary>
        private static MutilDeviceLoginReponseData SignIn(PCController pc, string phone, out string code)
        {
            DeviceSendPhoneVerifyCodeReposneData sent = null;
            pc.personDeviceSendVerifyCode(phone, SendCodeType.YZAPP_DesignerLogin, AppIDType.YZAapp, (ok, data) => sent = data);
            ReplacementServer.RunUntil(() => sent != null);
            Assert.True(sent.IsOperationSuccess);
            // Both asserts must hold before the code is read: the reply is marked fake and carries
            // the code itself.
            Assert.True(sent.Result.IsFake);
            Assert.Matches("^[0-9]{6}$", sent.Result.VerificationCode);

            code = sent.Result.VerificationCode;
            MutilDeviceLoginReponseData login = null;
            pc.PersonDeviceLoginAndRegister(phone, code, (ok, data) => login = data);
            ReplacementServer.RunUntil(() => login != null);
            return login;
        }

        [Fact]
        public void SignInWithACodeThenAutoLoginFindsTheSameCustomer()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                PCController pc = server.StartServices();
                // Sets the device ID before any request; the auto-login call below is given no
                // phone number or code.
                ZFTools.SetDeviceID();

                string code;
                MutilDeviceLoginReponseData login = SignIn(pc, "13800000001", out code);
                Assert.True(login.IsOperationSuccess);
                Assert.True(login.Result.ID > 0);
                Assert.Equal("13800000001", login.Result.PhoneNumber);
                // Nothing is paid, so the membership is expired; no role is chosen yet.
                Assert.True(login.Result.IsYZAppMemberShipExpired);
                Assert.Null(login.Result.IdentityType);

                // The code is used up: the same code does not sign in twice.
                MutilDeviceLoginReponseData again = null;
                // Nullable so the assert can tell a false result from a callback that never ran.
                bool? againOk = null;
                pc.PersonDeviceLoginAndRegister("13800000001", code, (ok, data) => { againOk = ok; again = data; });
                ReplacementServer.RunUntil(() => again != null);
                // Expects the failure callback, with the server's message text unchanged.
                Assert.False(againOk);
                Assert.Equal("未找到验证码", again.ErrorMessage);

                bool? autoOk = null;
                MutilDeviceLoginReponseData auto = null;
                pc.personNewDeviceAutoLogin((ok, data) => { autoOk = ok; auto = data; });
                ReplacementServer.RunUntil(() => auto != null);
                Assert.True(autoOk);
                Assert.Equal(login.Result.ID, auto.Result.ID);
                Assert.Equal("13800000001", auto.Result.PhoneNumber);
            }
        }

        [Fact]
        public void LogOffUnbindsTheDeviceSoAutoLoginIsRefused()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                PCController pc = server.StartServices();
                ZFTools.SetDeviceID();
                string code;
                Assert.True(SignIn(pc, "13800000002", out code).IsOperationSuccess);

                defaultAddData logoff = null;
                // Logs off for the same app type the code was requested for.
                pc.PersonNewDeviceLogoff(AppIDType.YZAapp, (ok, data) => logoff = data);
                ReplacementServer.RunUntil(() => logoff != null);
                Assert.True(logoff.IsOperationSuccess);

                bool? autoOk = null;
                MutilDeviceLoginReponseData auto = null;
                pc.personNewDeviceAutoLogin((ok, data) => { autoOk = ok; auto = data; });
                ReplacementServer.RunUntil(() => auto != null);
                // After log off, auto-login must reach the failure callback and carry a non-empty
                // message.
                Assert.False(autoOk);
                Assert.False(auto.IsOperationSuccess);
                Assert.False(string.IsNullOrEmpty(auto.ErrorMessage));
            }
        }

        [Fact]
        public void CompanyLicenceIsRefusedWithAMessage()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                PCController pc = server.StartServices();
                ZFTools.SetDeviceID();
                string code;
                MutilDeviceLoginReponseData login = SignIn(pc, "13800000003", out code);

                bool? added = null;
                defaultData reply = null;
                // The licence code is sent with the customer ID from the login reply; this test
                // does not check whether that login succeeded.
                pc.personCustomerAddCompanyLicenseCode("ABCD-1234", login.Result.ID, (ok, data) => { added = ok; reply = data; });
                ReplacementServer.RunUntil(() => reply != null);

                Assert.False(added);
                Assert.False(reply.IsOperationSuccess);
                Assert.False(string.IsNullOrEmpty(reply.ErrorMessage));
            }
        }
    }
}
