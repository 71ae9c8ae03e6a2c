/*
 * Checks the home panel's quotation notes and bank accounts against the replacement server. The
 * panel is filled, and a save with a half-filled account writes nothing. A full save writes
 * quotationNoteAndBankInfo.json in the server's data folder, and reopening reads the rows back.
 * The remark panel is taken before the edit button is pressed. Each step waits on the panel's node
 * lists, which fill when the server answers and empty after a save.
 */
using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Program.Tests
{
    /// <summary>
    /// The home's quotation notes and bank accounts: rows added, an unfinished account refused, saved and read back.
    /// </summary>
    [Collection("Engine")]
    public class QuotationRemarkTests
    {
        [Fact]
        public void HomeEditsQuotationNotesAndBankAccountsOnTheServer()
        {
            using (ReplacementServer server = new ReplacementServer())
            {
                Start.Program.CreateDatabase(server.StreamingAssets);
                Start.Scenes.Boot();
                // The && keeps OpenPanel from being called before the UI manager exists.
                ReplacementServer.RunUntil(() => UIManger.Instance != null && UIManger.Instance.OpenPanel<SignInPanel>().gameObject.activeInHierarchy);
                View3DTests.SignInAnswered();
                server.StartServices();
                EditQuotationRemarkPanel remarks = UIManger.Instance.OpenPanel<EditQuotationRemarkPanel>();
                UIManger.Instance.OpenPanel<PersonHomePanel>().editRemarkBtn.onClick.Invoke();
                // With nothing saved on the server, the panel comes up with one empty note row.
                ReplacementServer.RunUntil(() => remarks.RemarkPrefabNodes.Count == 1);

                // Nothing saved yet: one empty note; a second note and one account are added.
                remarks.RemarkPrefabNodes[0].Fieild.text = "定金30%";
                remarks.RemarkAddBtn.onClick.Invoke();
                remarks.RemarkPrefabNodes[1].Fieild.text = "含安装";
                remarks.PaymentAddBtn.onClick.Invoke();
                QuotationPaymentPrefabNode account = remarks.PaymentPrefabNodes[0];
                account.NameFieild.text = "张三";
                account.BankFieild.text = "工商银行";
                // The account has no address or card number yet, so confirming writes no file.
                remarks.ConfirmBtn.onClick.Invoke();
                Assert.False(File.Exists(Path.Combine(server.DataFolder, "quotationNoteAndBankInfo.json")));

                account.AddressFieild.text = "城东支行";
                account.CardFieild.text = "6222000011112222";
                remarks.ConfirmBtn.onClick.Invoke();
                // A save that goes through empties the note rows, which is what this wait looks
                // for.
                ReplacementServer.RunUntil(() => remarks.RemarkPrefabNodes.Count == 0);
                // The file holds a JSON array whose first entry has Notes as strings and Banks as
                // objects.
                JToken saved = JArray.Parse(File.ReadAllText(Path.Combine(server.DataFolder, "quotationNoteAndBankInfo.json")))[0];
                Assert.Equal(new JArray("定金30%", "含安装"), saved["Notes"]);
                Assert.Equal("6222000011112222", (string)saved["Banks"][0]["BankAccountNumber"]);

                // Opened again, the rows come back from the server.
                UIManger.Instance.OpenPanel<PersonHomePanel>().editRemarkBtn.onClick.Invoke();
                // The wait is on the one account row; by then the notes are back in their saved
                // order.
                ReplacementServer.RunUntil(() => remarks.PaymentPrefabNodes.Count == 1);
                Assert.Equal("含安装", remarks.RemarkPrefabNodes[1].Fieild.text);
                Assert.Equal("城东支行", remarks.PaymentPrefabNodes[0].AddressFieild.text);
            }
        }
    }
}
