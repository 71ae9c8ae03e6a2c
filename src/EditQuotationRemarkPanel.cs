/*
 * Edits the quotation remark lines and remittance account rows, loading them from the server and
 * saving them back. Open requests the stored data and shows the panel only once GetRemarkCallback
 * succeeds. That callback builds one row per note and account, or one blank row for an empty list,
 * and records the server lists as JSON in OrginNotes and OrginBanks. Rows live both in the scene
 * and in RemarkPrefabNodes and PaymentPrefabNodes, and each add or delete updates both. Confirm
 * and Cancel read the rows back through GetNotes and GetBanks and block saving while an account
 * row is flagged incomplete; SaveCallback closes the panel on success.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using System.Collections.Generic;
using LantaviaUnityShare;

public class EditQuotationRemarkPanel : UIView
{
    public Button CancelBtn; 
    public Button ConfirmBtn;
    public Button RemarkAddBtn;
    public Button PaymentAddBtn;

    public Transform RemarkContent;
    public Transform PaymentContent;
    public GameObject RemarkPrefab;
    public GameObject PaymentPrefab;

    /// <summary>
    /// Each list must mirror the rows under its content transform. GetNotes, GetBanks and Close
    /// walk these lists, not the transforms.
    /// </summary>
    public List<QuotationRemarkPrefabNode> RemarkPrefabNodes = new List<QuotationRemarkPrefabNode>();
    public List<QuotationPaymentPrefabNode> PaymentPrefabNodes = new List<QuotationPaymentPrefabNode>();
    /// <summary>
    /// JSON text of the notes and accounts as loaded, or empty when the server returned none.
    /// Cancel compares against these to decide whether anything changed.
    /// </summary>
    public string OrginNotes = "";
    public string OrginBanks = "";

    public override void Init()
    {
        CancelBtn.onClick.AddListener(delegate { 
            bool IsHole;
            List<string> CurNotes = GetNotes();
            int index = 0;
            List<OrderNoteAndBankInfoBanks> CurBanks = GetBanks(out IsHole, out index);
            // Change detection compares serialized text, so reordering rows, editing a field or
            // adding a filled row counts as a change. Blank remark rows are ignored because
            // GetNotes drops them. Example: server notes ["a"] and a single row holding "a"
            // serialize identically, so the panel closes with no prompt.
            if ((string.IsNullOrEmpty(OrginNotes) && CurNotes.Count == 0) || JsonConvert.SerializeObject(CurNotes) == OrginNotes)
            {
                if ((string.IsNullOrEmpty(OrginBanks) && CurBanks.Count == 0) || JsonConvert.SerializeObject(CurBanks) == OrginBanks)
                {
                    Close();
                    return;
                }
            }
            // Confirming saves after the same completeness check as the save button, and declining
            // discards the edits and closes. If the check fails, the alert shows and the panel
            // stays open.
            GlobalAlterPanel.Instance.Open("您已做出修改，是否保存?", "取消", "确定", "", (bool confirm) =>
            {
                if (confirm)
                {
                  
                    // IsHole is true only when no included account row was flagged incomplete.
                    // When it is false, index holds the 1-based position of the first flagged row,
                    // which the alert shows.
                    if (!IsHole)
                    {
                        ZFTools.AlertTips(string.Format("您的第{0}条汇款账号信息填写不完整，请核对后保存", index), 2f);
                        return;
                    }
                    SaveChange(CurNotes, CurBanks);
                }
                else
                {
                    Close();
                }
            });
        });

        ConfirmBtn.onClick.AddListener(delegate {
            List<string> Notes = GetNotes();
            bool IsHole;
            int index = 0;
            List<OrderNoteAndBankInfoBanks> Banks = GetBanks(out IsHole, out index);
            if (!IsHole)
            {
                ZFTools.AlertTips(string.Format("您的第{0}条汇款账号信息填写不完整，请核对后保存", index), 2f);
                return;
            }
            SaveChange(Notes, Banks);
        });

        RemarkAddBtn.onClick.AddListener(delegate { 
            AddRemark();
        });

        PaymentAddBtn.onClick.AddListener(delegate { 
            AddPayment();
        });
    }

    public void AddRemark() 
    {
        // The cap counts every row in the list, including loaded ones. Rows loaded in
        // GetRemarkCallback are created without passing through this check.
        if (RemarkPrefabNodes.Count >= 20)
        {
            ZFTools.AlertTips("备注数量已达上限",1f);
            return;
        }
        GameObject GO = Instantiate(RemarkPrefab, RemarkContent);
        QuotationRemarkPrefabNode node = GO.transform.GetComponent<QuotationRemarkPrefabNode>();
        if (node != null) 
        {
            RemarkPrefabNodes.Add(node);
            // Each row's delete handler captures its own node, so it removes exactly that row
            // however the list has shifted.
            node.DeleteBtn.onClick.AddListener(delegate
            {
                // An empty remark is removed at once; a filled one needs confirmation first.
                if (string.IsNullOrEmpty(node.Fieild.text))
                {
                    RemarkPrefabNodes.Remove(node);
                    // DestroyImmediate is used rather than Destroy so the row is already gone when
                    // the layout is rebuilt on the next line. A deferred destroy would leave its
                    // space in the layout for the rest of the frame.
                    DestroyImmediate(node.transform.gameObject);
                    LayoutRebuilder.ForceRebuildLayoutImmediate(RemarkContent.GetComponent<RectTransform>());
                }
                else {
                    GlobalAlterPanel.Instance.Open("是否删除该备注?", "取消", "确定", "", (bool confirm) =>
                    {
                        if (confirm)
                        {
                            RemarkPrefabNodes.Remove(node);
                            DestroyImmediate(node.transform.gameObject);
                            LayoutRebuilder.ForceRebuildLayoutImmediate(RemarkContent.GetComponent<RectTransform>());
                        }
                    });
                } 
            });
        }
        // Forces the layout to update in the same frame, so the new row is sized and positioned
        // before it is drawn.
        LayoutRebuilder.ForceRebuildLayoutImmediate(RemarkContent.GetComponent<RectTransform>());
    }
    public void AddPayment() 
    {

        // Follows the same pattern as AddRemark, with a cap of 10 rows.
        if (PaymentPrefabNodes.Count >= 10)
        {
            ZFTools.AlertTips("汇款账号数量已达上限", 1f);
            return;
        }
        GameObject GO = Instantiate(PaymentPrefab, PaymentContent);
        QuotationPaymentPrefabNode node = GO.transform.GetComponent<QuotationPaymentPrefabNode>();
        if (node != null)
        {
            PaymentPrefabNodes.Add(node);
            node.DeleteBtn.onClick.AddListener(delegate
            {
                // A row counts as empty only when all five of its fields are blank.
                if (string.IsNullOrEmpty(node.NameFieild.text) && string.IsNullOrEmpty(node.BankFieild.text) && string.IsNullOrEmpty(node.AddressFieild.text) && string.IsNullOrEmpty(node.CardFieild.text) && string.IsNullOrEmpty(node.RemarkFieild.text))
                {
                    PaymentPrefabNodes.Remove(node);
                    DestroyImmediate(node.transform.gameObject);
                    LayoutRebuilder.ForceRebuildLayoutImmediate(PaymentContent.GetComponent<RectTransform>());
                }
                else
                {
                    GlobalAlterPanel.Instance.Open("是否删除该汇款账号?", "取消", "确定", "", (bool confirm) =>
                    {
                        if (confirm)
                        {
                            PaymentPrefabNodes.Remove(node);
                            DestroyImmediate(node.transform.gameObject);
                            LayoutRebuilder.ForceRebuildLayoutImmediate(PaymentContent.GetComponent<RectTransform>());
                        }
                    });
                }
            });
        }
        LayoutRebuilder.ForceRebuildLayoutImmediate(PaymentContent.GetComponent<RectTransform>());
    }

    public override void Open()
    {
        // base.Open is deferred to GetRemarkCallback, so the panel is never shown when the request
        // fails.
        PCController.pcController.personGetQuotationOrderNoteAndBankInfo(GetRemarkCallback);
    }

    public void GetRemarkCallback(bool isSuceess, GetQuotationOrderNoteAndBankInfoResponseData data) 
    {
        if (isSuceess && data.IsOperationSuccess)
        {
            base.Open();
            if (data.Result != null) 
            {
                // OrginNotes is set only when notes exist. With none it stays empty and one blank
                // row is added, which GetNotes ignores, so an untouched panel still compares as
                // unchanged.
                if (data.Result.Notes.Count > 0)
                {
                    OrginNotes = JsonConvert.SerializeObject(data.Result.Notes);
                    foreach (string item in data.Result.Notes) {
                        GameObject GO = Instantiate(RemarkPrefab, RemarkContent);
                        QuotationRemarkPrefabNode node = GO.transform.GetComponent<QuotationRemarkPrefabNode>();
                        if (node != null)
                        {
                            RemarkPrefabNodes.Add(node);
                            node.Fieild.text = item;
                            // Gives loaded rows the same delete behaviour as rows added through
                            // AddRemark.
                            node.DeleteBtn.onClick.AddListener(delegate
                            {
                                if (string.IsNullOrEmpty(node.Fieild.text))
                                {
                                    RemarkPrefabNodes.Remove(node);
                                    DestroyImmediate(node.transform.gameObject);
                                    LayoutRebuilder.ForceRebuildLayoutImmediate(RemarkContent.GetComponent<RectTransform>());
                                }
                                else
                                {
                                    GlobalAlterPanel.Instance.Open("是否删除该备注?", "取消", "确定", "", (bool confirm) =>
                                    {
                                        if (confirm)
                                        {
                                            RemarkPrefabNodes.Remove(node);
                                            DestroyImmediate(node.transform.gameObject);
                                            LayoutRebuilder.ForceRebuildLayoutImmediate(RemarkContent.GetComponent<RectTransform>());
                                        }
                                    });
                                }
                            });
                        }
                    }
                }
                else {
                    AddRemark(); ;
                }
                if (data.Result.Banks.Count > 0) 
                {
                    // Serialized from the server's list so Cancel can compare it with what
                    // GetBanks rebuilds from the rows.
                    OrginBanks = JsonConvert.SerializeObject(data.Result.Banks);
                    foreach (OrderNoteAndBankInfoBanks item in data.Result.Banks) {
                        GameObject GO = Instantiate(PaymentPrefab, PaymentContent);
                        QuotationPaymentPrefabNode node = GO.transform.GetComponent<QuotationPaymentPrefabNode>();
                        if (node != null)
                        {
                            PaymentPrefabNodes.Add(node);
                            node.NameFieild.text = item.CustomerName;
                            node.BankFieild.text = item.BankName;
                            node.AddressFieild.text = item.BankBranchName;
                            node.CardFieild.text = item.BankAccountNumber;
                            node.RemarkFieild.text = item.BankNote;
                            node.DeleteBtn.onClick.AddListener(delegate
                            {
                                if (string.IsNullOrEmpty(node.NameFieild.text) && string.IsNullOrEmpty(node.BankFieild.text) && string.IsNullOrEmpty(node.AddressFieild.text) && string.IsNullOrEmpty(node.CardFieild.text) && string.IsNullOrEmpty(node.RemarkFieild.text))
                                {
                                    PaymentPrefabNodes.Remove(node);
                                    DestroyImmediate(node.transform.gameObject);
                                    LayoutRebuilder.ForceRebuildLayoutImmediate(PaymentContent.GetComponent<RectTransform>());
                                }
                                else
                                {
                                    GlobalAlterPanel.Instance.Open("是否删除该汇款账号?", "取消", "确定", "", (bool confirm) =>
                                    {
                                        if (confirm)
                                        {
                                            PaymentPrefabNodes.Remove(node);
                                            DestroyImmediate(node.transform.gameObject);
                                            LayoutRebuilder.ForceRebuildLayoutImmediate(PaymentContent.GetComponent<RectTransform>());
                                        }
                                    });
                                }
                            });
                        }
                    }
                }
                else {
                    AddPayment();
                }

                // Rebuilds both layouts once after all rows exist, so their sizes are correct on
                // first display.
                LayoutRebuilder.ForceRebuildLayoutImmediate(RemarkContent.GetComponent<RectTransform>());
                LayoutRebuilder.ForceRebuildLayoutImmediate(PaymentContent.GetComponent<RectTransform>());
            }
        }
        else {
            ZFTools.AlertTips("获取备注信息失败，请重试", 1f);
        }
    }

    /// <summary>
    /// Keeps row order and skips empty fields, so blank rows never reach the server.
    /// </summary>
    public List<string> GetNotes() 
    {
        List<string> Notes = new List<string>();
        foreach (QuotationRemarkPrefabNode item in RemarkPrefabNodes) 
        {
            if (!string.IsNullOrEmpty(item.Fieild.text))
            {
                Notes.Add(item.Fieild.text);
            }
        }
        return Notes;
    }
    /// <summary>
    /// Each row's CheckCanSave result decides what happens to it: 0 leaves it out, any other value
    /// includes it, and 2 also marks it incomplete. i gets the 1-based position of the first row
    /// marked 2, or the total row count when no row is marked. Example: results 1, 0, 2, 2 give
    /// three included accounts, IsHole false and i = 3.
    /// </summary>
    public List<OrderNoteAndBankInfoBanks> GetBanks(out bool IsHole, out int i)
    {
        IsHole = true;
        i = 0;
        int count = 0;
        List<OrderNoteAndBankInfoBanks> Banks = new List<OrderNoteAndBankInfoBanks>();
        foreach (QuotationPaymentPrefabNode item in PaymentPrefabNodes)
        {
            count++;
            int value = item.CheckCanSave();
            if (value != 0)
            {
                OrderNoteAndBankInfoBanks bank = new OrderNoteAndBankInfoBanks();
                bank.CustomerName = item.NameFieild.text;
                bank.BankName = item.BankFieild.text;
                bank.BankBranchName = item.AddressFieild.text;
                bank.BankAccountNumber = item.CardFieild.text;
                bank.BankNote = item.RemarkFieild.text;
                Banks.Add(bank);
                if (value == 2)
                {
                    // Only the first flagged row sets i, so the alert points at the earliest
                    // incomplete account.
                    if (IsHole)
                    {
                        i = count;
                    }
                    IsHole = false;
                }
            }
        }
        if (IsHole)
        {
            i = count;
        }
        return Banks;
    }

    public void SaveChange(List<string> Notes, List<OrderNoteAndBankInfoBanks> Banks) 
    {
        // Notes and accounts are sent together, and the panel stays open until SaveCallback
        // reports success.
        PCController.pcController.personSaveQuotationOrderNoteAndBankInfo(false, Notes, Banks, SaveCallback);
    }

    public void SaveCallback(bool isSuceess, defaultAddData data) 
    {
        if (isSuceess && data.IsOperationSuccess)
        {
            ZFTools.AlertTips("备注信息保存成功", 1f);
            Close();
        }
        else
        {
            // On failure the rows are kept, so the user can retry.
            ZFTools.AlertTips("备注信息保存失败，请重试", 1f);
        }
    }

    public override void Close()
    {
        // Destroys every row before clearing the lists, so reopening starts empty and loaded rows
        // are not added on top of old ones.
        foreach (QuotationRemarkPrefabNode item in RemarkPrefabNodes)
        {
            DestroyImmediate(item.transform.gameObject);
        }
        foreach (QuotationPaymentPrefabNode item in PaymentPrefabNodes)
        {
            DestroyImmediate(item.transform.gameObject);
        }
        RemarkPrefabNodes.Clear();
        PaymentPrefabNodes.Clear();
        // Resetting the baselines keeps the next Cancel from comparing against the previous
        // session's data.
        OrginNotes = "";
        OrginBanks = "";
        // Ends with the close animation instead of base.Close, which requires a UiappearAnmiEvent
        // on the same object.
        GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
    }
}
