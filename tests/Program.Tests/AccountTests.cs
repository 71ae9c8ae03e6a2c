using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// Account and home jobs of scene 0 from the start: sign-in through the slide check, identity, gift pack, activities,
    /// log off; and the loop's queued actions these callbacks ride on.
    /// </summary>
    [Collection("Engine")]
    public class AccountTests
    {
        private static ReplacementServer server;
        private static Server.Listener listener;

        // Scene 0 from the start with a server answering on the address the program read, signed out.
        private static UIManger SignedOut()
        {
            Environment.SetEnvironmentVariable("ENGINE_REACHABILITY", "ReachableViaLocalAreaNetwork");
            if (server == null)
            {
                server = new ReplacementServer();
                Start.Program.CreateDatabase(server.StreamingAssets);
            }
            ReplacementServer.RunUntil(() => GameObject.Find("SceneSwitch/SwitchCamera") == null);
            Start.Scenes.Boot();
            ReplacementServer.RunUntil(() => UnityToService.unityToService != null);
            // The program keeps the server address it read first; an earlier test's server there may be gone.
            string address = (string)typeof(UnityToService).GetField("baseUrl", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(UnityToService.unityToService);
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
            if (Open<PersonHomePanel>())
            {
                // A device signed in before signs in again at the start: the home panel's log off.
                UIManger.Instance.OpenPanel<PersonHomePanel>().quitBtn.onClick.Invoke();
                GlobalAlterPanel.Instance.sureBtn.onClick.Invoke();
                ReplacementServer.RunUntil(() => Open<SignInPanel>());
            }
            return UIManger.Instance;
        }

        private static bool Open<T>() where T : UIView
        {
            return UIManger.Instance.OpenPanel<T>().gameObject.activeInHierarchy;
        }

        [Fact]
        public void SignInPassesTheSlideCheckThenIdentityOpensHomeAndTheGiftPack()
        {
            UIManger ui = SignedOut();
            SignInPanel signIn = ui.OpenPanel<SignInPanel>();
            signIn.PhoneNumberField.text = "139" + new System.Random().Next(10000000, 99999999);
            signIn.TestBtn.onClick.Invoke();

            // The piece dragged onto the hole.
            GetPermissionCtl check = ui.OpenPanel<GetPermissionPanel>().ctr;
            check.DragSlider.value = (check.PhotoSquare.localPosition.x + 215f) / 330f;
            check.OnDrag(null);
            check.OnEndDrag(null);
            ReplacementServer.RunUntil(() => signIn.TestField.text != "");
            Assert.Matches("^[0-9]{6}$", signIn.TestField.text);

            signIn.LogInBtn.onClick.Invoke();
            ReplacementServer.RunUntil(() => Open<CustomerIdentityPanel>());
            Assert.NotEqual(0, ZFTools.GetCustomerID());
            Assert.False(Open<SignInPanel>());

            CustomerIdentityPanel identity = ui.OpenPanel<CustomerIdentityPanel>();
            GameObject home = identity.initGame.Find(t => t.name == ((int)CustomerIdentity.Home).ToString());
            home.GetComponent<EventTriggerListener>().onClick(home);
            identity.completeBtn.onClick.Invoke();
            ReplacementServer.RunUntil(() => Open<PersonHomePanel>());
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
