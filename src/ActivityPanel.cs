/*
 * Fetches reminders page by page from PCController.personGetReminder, lists them as buttons, and
 * shows the chosen reminder's URL in an embedded browser. Opening starts a chain: each reply
 * builds the buttons and stores the reminders for its page, advances PageIndex and requests the
 * next page. Once every page is in, the buttons get their titles and the first one is selected.
 * buttonPool and reminderData grow in step, so the same position in each refers to one reminder,
 * and each button is named with that position plus one. Close resets the page counter, clears both
 * lists and destroys the spawned buttons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class ActivityPanel : UIView
{
    public Button closeBtn;
    public Transform parent;
    public GameObject buttonPrefab;
    public ZenFulcrum.EmbeddedBrowser.Browser brower;
    public Text txtNoRecords;

    public GameObject Loadimage;

    /// <summary>
    /// The 1-based number of the next page to request; Init and Close reset it to 1.
    /// </summary>
    private int PageIndex
    {
        get;
        set;
    }

    /// <summary>
    /// Number of pages of 10, taken from the record count in the latest reply.
    /// </summary>
    private int PageCount
    {
        get;
        set;
    }

    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        }
        );
        brower = transform.GetComponentInChildren<ZenFulcrum.EmbeddedBrowser.Browser>();
        PageIndex = 1;
        brower.onNavStateChange += () =>
        {
            if (Loadimage != null)
            {
                if (brower.IsLoadingRaw)
                {
                    Loadimage.SetActive(true);
                }
                else
                {
                    if (Loadimage.activeSelf)
                    {
                        Loadimage.SetActive(false);
                    }
                }
            }
        };
    }

    public override void Open()
    {
        base.Open();
        UpdateActivity(PageIndex);
    }

    void UpdateActivity(int pageIndex)
    {
        if (Loadimage != null)
        {
            Loadimage.SetActive(true);
        }
        var data = new GetReminderRequestData();
        data.CustomerID = ZFTools.GetCustomerID();
        data.IsOnlyPopup = false;
        data.IsAllArchivedIDsRequired = false;
        // This page size of 10 matches the constant 10 used for the page maths in
        // GetReminderCallBack.
        data.PageSize = 10;
        PCController.pcController.personGetReminder(data, pageIndex, GetReminderCallBack);
    }

    void GetReminderCallBack(bool state, GetReminderReponseResultData data)
    {
        // The reply can arrive after the panel has closed or been destroyed, and is then dropped.
        if (this == null || gameObject == null || !gameObject.activeSelf || !enabled)
        {
            return;
        }

        if (state && data.IsOperationSuccess)
        {
            int reminderCount = data.Result.RecordCount;
            // Example: a RecordCount of 23 gives 23 / 10f = 2.3, which rounds up to 3 pages.
            PageCount = Mathf.CeilToInt(reminderCount / 10f);

            if (PageIndex <= PageCount)
            {
                // Runs over the global positions of this page: on page 3 with 3 reminders, i goes
                // 20, 21, 22.
                for (int i = (PageIndex - 1) * 10; i < (PageIndex - 1) * 10 + data.Result.Reminders.Count; i++)
                {
                    GameObject go = Instantiate(buttonPrefab) as GameObject;
                    go.name = (i + 1).ToString();
                    go.transform.SetParent(parent);
                    go.transform.localEulerAngles = Vector3.zero;
                    go.transform.localScale = Vector3.one;
                    ButtonNode buttonNode = new ButtonNode();
                    buttonNode.item = go;
                    buttonNode.image = go.transform.GetComponent<Image>();
                    buttonNode.text = go.transform.Find("Text").GetComponent<Text>();
                    go.GetComponent<Button>().onClick.AddListener(() => { CallBack(go); });
                    buttonPool.Add(buttonNode);

                    // Turns the global position back into an index into this page's list: for i =
                    // 21 on page 3, 10 * 2 - 21 is -1, and Math.Abs gives 1. On page 1, i is
                    // already the page index.
                    if (i >= 10)
                    {
                        reminderData.Add(data.Result.Reminders[Math.Abs(10 * (PageIndex - 1) - i)]);
                    }
                    else
                    {
                        reminderData.Add(data.Result.Reminders[i]);
                    }

                }
                // The next page is requested even after the last one. That reply finds PageIndex
                // above PageCount, takes the else branch, and fills the buttons again.
                PageIndex++;

                if (PageIndex > PageCount)
                {
                    for (int i = 0; i < reminderData.Count; i++)
                    {
                        buttonPool[i].item.SetActive(true);
                        buttonPool[i].text.text = reminderData[i].Title;
                    }
                    // With no records there is no first button to select.
                    if (reminderCount > 0)
                    {
                        CallBack(buttonPool[0].item);
                    }
                }
                UpdateActivity(PageIndex);
            }
            else
            {
                for (int i = 0; i < reminderData.Count; i++)
                {
                    buttonPool[i].item.SetActive(true);
                    buttonPool[i].text.text = reminderData[i].Title;
                }
                if (reminderCount > 0)
                {
                    CallBack(buttonPool[0].item);
                }
            }

            // Shows the no-records text when nothing was stored, and clears it otherwise.
            SetNoRecordMsg(true);
        }
        else
        {
            // On failure, the error text is shown as an alert and also sent as a diagnosis report.
            PCController.pcController.showAlertMessage(data.ErrorMessage, 3f);
            PCExampleClass analyticsExample = new PCExampleClass();
            analyticsExample.UploadAppDiagnosisForError("ActivityPanel - GetReminderCallBack ErrorMessage: " + data.ErrorMessage);
        }

        if (Loadimage != null)
        {
            if (Loadimage.activeSelf)
            {
                Loadimage.SetActive(false);
            }
        }
    }

    private List<ButtonNode> buttonPool = new List<ButtonNode>();
    Color selectColor = new Color(0.3137255f, 0.64705884f, 0.31764707f, 1f);
    Color defaultColor = new Color(1, 1, 1, 1);

    /// <summary>
    /// Reads the 1-based position from the button's name, colours that button as selected and every
    /// other one as default, then loads the matching reminder's URL. A name that does not parse as
    /// a number changes nothing.
    /// </summary>
    void CallBack(GameObject go)
    {
        int index;
        if (int.TryParse(go.name, out index))
        {
            for (int i = 0; i < buttonPool.Count; i++)
            {
                if (index - 1 == i)
                {
                    buttonPool[i].image.color = selectColor;
                    buttonPool[i].text.color = Color.white;
                }
                else
                {
                    buttonPool[i].image.color = defaultColor;
                    buttonPool[i].text.color = new Color(0.3764706f, 0.3764706f, 0.3764706f);
                }
            }
            SetUrl(reminderData[index - 1].Url);
        }

    }

    void SetUrl(string url)
    {
        brower.Url = url;
    }

    List<RemindersData> reminderData = new List<RemindersData>();

    void SetNoRecordMsg(bool NotFirstLoad)
    {
        // When NotFirstLoad is false, as Close passes it, the text is always cleared.
        if (reminderData.Count == 0 & NotFirstLoad)
        {
            txtNoRecords.text = "目前尚无记录！";
        }
        else
        {
            txtNoRecords.text = "";
        }
    }

    public override void Close()
    {
        if (gameObject.activeSelf)
        {
            transform.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
        }
        else
        {
            base.Close();
        }
        SetNoRecordMsg(false);
        Loadimage.SetActive(false);
        PageIndex = 1;
        buttonPool.Clear();
        reminderData.Clear();
        if (parent.childCount > 0)
        {
            // Counts down only to index 1, so the first child of parent stays and every later one
            // is destroyed.
            for (int i = parent.childCount - 1; i >= 1; i--)
            {
                Destroy(parent.GetChild(i).gameObject);
            }
        }
    }

    public class ButtonNode
    {
        public GameObject item;
        public Image image;
        public Text text;
    }
}
