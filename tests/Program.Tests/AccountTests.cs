using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Account and home jobs of scene 0 from the start: sign-in through the slide check, identity, gift pack, activities,
    /// version check, clear cache, range switch, log off, profile, licence refusal, enquiry form, preferences, about us,
    /// render coins; and the loop's queued actions these callbacks ride on.
    /// </summary>
    [Collection("Engine")]
    public class AccountTests
    {
        private static ReplacementServer server;
        private static Server.Listener listener;
        private static string address;

        // Scene 0 from the start with a server answering on the address the program read, signed out.
        private static UIManger SignedOut()
        {
            Started();
            return LoggedOff();
        }

        private static UIManger LoggedOff()
        {
            if (Open<PersonHomePanel>())
            {
                // A device signed in before signs in again at the start: the home panel's log off.
                UIManger.Instance.OpenPanel<PersonHomePanel>().quitBtn.onClick.Invoke();
                GlobalAlterPanel.Instance.sureBtn.onClick.Invoke();
                ReplacementServer.RunUntil(() => Open<SignInPanel>());
            }
            return UIManger.Instance;
        }

        // Scene 0 from the start, signed in as a user of that identity at its home panel: the device's auto-login, or a
        // new phone number through sign-in.
        private static PersonHomePanel SignedIn(CustomerIdentity kind)
        {
            Started();
            if (!Open<PersonHomePanel>() || ZFTools.PersonIdentity != kind)
            {
                UIManger ui = LoggedOff();
                CodeSent(ui).LogInBtn.onClick.Invoke();
                ReplacementServer.RunUntil(() => Open<CustomerIdentityPanel>());
                Chosen(ui, kind);
            }
            return UIManger.Instance.OpenPanel<PersonHomePanel>();
        }

        private static void Started()
        {
            Environment.SetEnvironmentVariable("ENGINE_REACHABILITY", "ReachableViaLocalAreaNetwork");
            if (server == null)
            {
                server = new ReplacementServer();
                Start.Program.CreateDatabase(server.StreamingAssets);
            }
            ReplacementServer.RunUntil(() => GameObject.Find("SceneSwitch/SwitchCamera") == null);
            object before = UIManger.Instance;
            Start.Scenes.Boot();
            ReplacementServer.RunUntil(() => (object)UIManger.Instance != before && UnityToService.unityToService != null);
            // The program keeps the server address it read first; an earlier test's server there may be gone.
            address = (string)typeof(UnityToService).GetField("baseUrl", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(UnityToService.unityToService);
            try
            {
                listener = listener ?? Server.Listener.Start(address, server.DataFolder + "-earlier");
            }
            catch (System.Net.HttpListenerException)
            {
                // A server answers there.
            }
            // Every panel is open in the scene until the manager's start closes them all (the slide check fading out) and
            // opens sign-in or home.
            ReplacementServer.RunUntil(() => UIManger.Instance != null && !Open<GetPermissionPanel>() && (Open<SignInPanel>() || Open<PersonHomePanel>()));
        }

        // The store of the server that answers the program.
        private static Server.Store Store()
        {
            return (listener ?? server.Listener).Store;
        }

        private static JObject Customer()
        {
            return Store().Table("customers").OfType<JObject>().Single(c => (int)c["CustomerID"] == ZFTools.GetCustomerID());
        }

        // A new phone number on the sign-in panel, the piece of the slide check dragged onto the hole: the code is sent.
        private static SignInPanel CodeSent(UIManger ui)
        {
            SignInPanel signIn = ui.OpenPanel<SignInPanel>();
            signIn.PhoneNumberField.text = "139" + new System.Random().Next(10000000, 99999999);
            signIn.TestBtn.onClick.Invoke();
            GetPermissionCtl check = ui.OpenPanel<GetPermissionPanel>().ctr;
            check.DragSlider.value = (check.PhotoSquare.localPosition.x + 215f) / 330f;
            check.OnDrag(null);
            check.OnEndDrag(null);
            ReplacementServer.RunUntil(() => signIn.TestField.text != "");
            return signIn;
        }

        // The identity picker's tile of that identity, then its complete button: the home panel opens.
        private static void Chosen(UIManger ui, CustomerIdentity kind)
        {
            CustomerIdentityPanel identity = ui.OpenPanel<CustomerIdentityPanel>();
            GameObject tile = identity.initGame.Find(t => t.name == ((int)kind).ToString());
            tile.GetComponent<EventTriggerListener>().onClick(tile);
            identity.completeBtn.onClick.Invoke();
            ReplacementServer.RunUntil(() => Open<PersonHomePanel>());
            // The identity switches the new user's range; its menu reply says so with a tip that would otherwise
            // overwrite the tip of the test's own step.
            ReplacementServer.RunUntil(() => AlertGlobalTipPanel.Instance.text.text == "切换成功,基础数据获得成功");
        }

        private static bool Open<T>() where T : UIView
        {
            return UIManger.Instance.OpenPanel<T>().gameObject.activeInHierarchy;
        }

        [Fact]
        public void SignInPassesTheSlideCheckThenIdentityOpensHomeAndTheGiftPack()
        {
            UIManger ui = SignedOut();
            SignInPanel signIn = CodeSent(ui);
            Assert.Matches("^[0-9]{6}$", signIn.TestField.text);

            signIn.LogInBtn.onClick.Invoke();
            ReplacementServer.RunUntil(() => Open<CustomerIdentityPanel>());
            Assert.NotEqual(0, ZFTools.GetCustomerID());
            Assert.False(Open<SignInPanel>());

            Chosen(ui, CustomerIdentity.Home);
            Assert.True(Open<PersonHomePanel>());
            Assert.Equal(CustomerIdentity.Home, ZFTools.PersonIdentity);

            GameObject gift = GameObject.Find("RegisterGiftCanvas(Clone)/RegisterGiftPanel");
            Assert.NotNull(gift);
            Assert.Equal("3日会员", gift.GetComponent<RegisterGiftPanel>().VIPText.text);
        }

        [Fact]
        public void ActivitiesListTheServersRemindersAndShowTheFirstPage()
        {
            UIManger ui = SignedOut();
            ui.OpenPanel<ActivityPanel>().Open();
            ActivityPanel activity = ui.OpenPanel<ActivityPanel>();
            ReplacementServer.RunUntil(() => activity.parent.childCount > 0);

            Assert.Equal("欢迎使用", activity.parent.GetChild(0).Find("Text").GetComponent<UnityEngine.UI.Text>().text);
            Assert.EndsWith(".html", activity.brower.Url);
            activity.Close();
        }

        [Fact]
        public void VersionButtonOffersTheNewerVersionTheServerHolds()
        {
            PersonHomePanel home = SignedIn(CustomerIdentity.Designer);
            JArray versions = Store().Table("versions");
            JObject newer = (JObject)versions[0].DeepClone();
            newer["Version"] = "9.1.0";
            newer["InternalVersion"] = 910;
            versions.Add(newer);
            UpdatePanel update = UIManger.Instance.OpenPanel<UpdatePanel>();
            // The start's closing of every panel fades the update panel out first.
            ReplacementServer.RunUntil(() => !Open<UpdatePanel>());
            try
            {
                home.versionBtn.onClick.Invoke();
                ReplacementServer.RunUntil(() => update.AlertText.text != "");
                Assert.StartsWith("有新版本(9.1.0)", update.AlertText.text);
                Assert.True(Open<UpdatePanel>());
            }
            finally
            {
                versions.Remove(newer);
                update.Close();
            }
        }

        [Fact]
        public void ClearCacheDeletesTheModelFilesTheRangeSwitchIsKeptAndLogOffSignsOut()
        {
            PersonHomePanel home = SignedIn(CustomerIdentity.Designer);
            // The model cache is written under App, the clearing deletes under APP: one folder, as on Windows.
            string models = Application.persistentDataPath + "/App/Furnitures";
            Directory.CreateDirectory(models + "/1");
            home.ClearCacheBtn.onClick.Invoke();
            GlobalAlterPanel.Instance.sureBtn.onClick.Invoke();
            Assert.False(Directory.Exists(models));

            // The range switch: the range the server keeps, and the categories of that range loaded.
            // The sign-in's own switch may have left the same tip.
            AlertGlobalTipPanel.Instance.text.text = "";
            home.VersionChangeBtn.onClick.Invoke();
            ReplacementServer.RunUntil(() => AlertGlobalTipPanel.Instance.text.text.StartsWith("切换成功"));
            Assert.Equal("切换成功,基础数据获得成功", AlertGlobalTipPanel.Instance.text.text);
            Assert.Equal(PCController.CurrentRangeType, (int)Customer()["CustomerCurrentRangeType"]);

            // Log off: the device is no longer signed in, so the next start asks for sign-in.
            LoggedOff();
            Started();
            Assert.True(Open<SignInPanel>());
            Assert.Equal(0, ZFTools.GetCustomerID());
        }

        [Fact]
        public void ProfileEditSavesTheName()
        {
            PersonHomePanel home = SignedIn(CustomerIdentity.Designer);
            home.selfDataBtn.onClick.Invoke();
            CustomerDataInfoPanel profile = UIManger.Instance.OpenPanel<CustomerDataInfoPanel>();
            ReplacementServer.RunUntil(() => profile.nickText.text != "");
            profile.editorBtn.onClick.Invoke();
            profile.nickInput.text = "设计师王";
            profile.editorBtn.onClick.Invoke();
            ReplacementServer.RunUntil(() => (string)Customer()["NickName"] == "设计师王");
            Assert.Equal("设计师王", (string)Customer()["NickName"]);
            profile.Close();
        }

        [Fact]
        public void LicenceSwitchIsRefusedAndBuyingMembershipOpensTheEnquiryForm()
        {
            SignedIn(CustomerIdentity.Designer).selfDataBtn.onClick.Invoke();
            CustomerDataInfoPanel profile = UIManger.Instance.OpenPanel<CustomerDataInfoPanel>();
            ReplacementServer.RunUntil(() => profile.nickText.text != "");

            // A licence code to switch to: the licence server refuses it and the panel says so; nothing is bound.
            profile.ChangeLicenseCancel.onClick.Invoke();
            profile.ChangeLicenseBtn.onClick.Invoke();
            profile.ChangeLicenseField.text = "ABCD-1234";
            profile.ChangeLicenseConfirm.onClick.Invoke();
            ReplacementServer.RunUntil(() => AlertGlobalTipPanel.Instance.text.text.StartsWith("切换失败"));
            Assert.EndsWith("许可证无效或已过期", AlertGlobalTipPanel.Instance.text.text);
            Assert.Null((string)Customer()["LicenseCode"]);

            // A non-member's membership button opens the enquiry form of this customer.
            profile.vipBtn.onClick.Invoke();
            Assert.Equal(address.TrimEnd('/') + "/pagehtml/enquiryform.aspx?customerID=" + ZFTools.GetCustomerID(), NoPermissionPanel.Instance.brower.Url);
            NoPermissionPanel.Instance.Close();
            profile.Close();
        }

        [Fact]
        public void HidePricesIsKeptByTheServer()
        {
            // The brand and price toggles belong to range 0: the customer starts in it.
            // (A new user's identity sets the range first.)
            PersonHomePanel signedIn = SignedIn(CustomerIdentity.Designer);
            ReplacementServer.RunUntil(() => signedIn.VersionChangeBtn.interactable);
            Customer()["CustomerCurrentRangeType"] = 0;
            Started();
            PersonHomePanel home = UIManger.Instance.OpenPanel<PersonHomePanel>();
            ReplacementServer.RunUntil(() => home.CiveText.color.a == 0.5f);
            bool hidden = PCController.dontDisplayProductPrice;
            home.NoPriceTog.isOn = !hidden;
            ReplacementServer.RunUntil(() => PCController.dontDisplayProductPrice != hidden);
            Assert.Equal(!hidden, (bool)Customer()["dontDisplayProductPrice"]);
        }

        [Fact]
        public void AboutUsShowsThePageOfTheServerTheProgramReads()
        {
            PersonHomePanel home = SignedIn(CustomerIdentity.Designer);
            home.abortBtn.onClick.Invoke();
            Assert.Equal(address.TrimEnd('/') + "/about_us.html", UIManger.Instance.OpenPanel<AbortUsPanel>().brower.Url);
            // Opened again while it still slides out, it stays open.
            AbortUsPanel about = UIManger.Instance.OpenPanel<AbortUsPanel>();
            about.closeBtn.onClick.Invoke();
            Engine.Step();
            home.abortBtn.onClick.Invoke();
            View3DTests.RunFor(1);
            Assert.True(about.gameObject.activeSelf);
            UIManger.Instance.OpenPanel<AbortUsPanel>().Close();
        }

        [Fact]
        public void RenderCoinsShowTheBalanceAndEachTabItsKindOfRows()
        {
            PersonHomePanel home = SignedIn(CustomerIdentity.Designer);
            Store().Table("renderCoinHistory").Add(new JObject
            {
                ["CustomerID"] = ZFTools.GetCustomerID(),
                ["CreatedOn"] = "2026-01-02 10:00",
                ["ChangeType"] = 1,
                ["Note"] = "购买50.00渲染币",
                ["BeforeBalance"] = 0.0,
                ["ChangeAmount"] = 50.0,
                ["AfterBalance"] = 0.0
            });
            Store().Table("renderCoinHistory").Add(new JObject
            {
                ["CustomerID"] = ZFTools.GetCustomerID(),
                ["CreatedOn"] = "2026-01-03 10:00",
                ["ChangeType"] = 2,
                ["Note"] = "高清图渲染",
                ["BeforeBalance"] = 50.0,
                ["ChangeAmount"] = -10.0,
                ["AfterBalance"] = 40.0
            });
            home.renderBtn.onClick.Invoke();
            RenderMangerPanel coins = UIManger.Instance.OpenPanel<RenderMangerPanel>();
            ReplacementServer.RunUntil(() => coins.parent.childCount > 0 && coins.parent.GetChild(0).gameObject.activeSelf);
            Assert.Equal("0", coins.ownText.text);
            Assert.Equal("50", coins.buyText.text);
            Assert.Equal("50", coins.parent.GetChild(0).Find("1").GetComponent<UnityEngine.UI.Text>().text);
            Assert.Single(coins.parent.Cast<Transform>(), t => t.gameObject.activeSelf);

            // The usage tab lists the usage row alone.
            coins.useRdToggle.isOn = true;
            ReplacementServer.RunUntil(() => coins.parent.GetChild(0).Find("1").GetComponent<UnityEngine.UI.Text>().text == "10");
            Assert.Equal("10", coins.parent.GetChild(0).Find("1").GetComponent<UnityEngine.UI.Text>().text);
            Assert.Single(coins.parent.Cast<Transform>(), t => t.gameObject.activeSelf);

            // The tabs are one choice: after the earnings tab (no rows), a click back on purchases lists the purchase.
            coins.earnRdToggle.isOn = true;
            ReplacementServer.RunUntil(() => !coins.parent.Cast<Transform>().Any(t => t.gameObject.activeSelf));
            coins.buyRdToggle.OnPointerClick(new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current));
            ReplacementServer.RunUntil(() => coins.parent.GetChild(0).gameObject.activeSelf);
            Assert.Equal("50", coins.parent.GetChild(0).Find("1").GetComponent<UnityEngine.UI.Text>().text);
            Assert.Equal(new[] { true, false, false }, new[] { coins.buyRdToggle.isOn, coins.useRdToggle.isOn, coins.earnRdToggle.isOn });
            coins.Close();
        }

        [Fact]
        public void AQueuedActionThatThrowsRunsOnce()
        {
            int runs = 0;
            Loom.Initialize();
            Loom.QueueOnMainThread(() =>
            {
                runs++;
                throw new InvalidOperationException("once");
            });
            ReplacementServer.RunUntil(() => runs > 0);
            for (int i = 0; i < 5; i++)
            {
                Engine.Step();
            }
            Assert.Equal(1, runs);
        }
    }
}
