/*
 * Lists the current customer's clients six per page and passes the chosen client to a callback.
 * Every navigation path sets pageIndex and calls personalGetCustomerClients: next, previous, the
 * page field, search edits, refresh and opening. The reply arrives in SearchCallBack, which stores
 * the items and page count, fills pooled rows and sets the paging buttons. Clicking a row hands
 * its ClientsResponseData to CallBackHandle, set by OpenPanel, and closes the panel. The add
 * button closes this panel and opens the customer-creation panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SelectCutomerPanel : UIBase
{
    public Button closeBtn;
    public InputField searchInput;
    public Button addBtn;
    public GameObject customItemPrefab;
    public Transform viewParent;
    public GameObject nextPage;
    public GameObject previousPage;
    public InputField inputIndex;
    public Text PageCountText;
    /// <summary>
    /// Row index, object name and position in Items all match, which ClickBack relies on.
    /// </summary>
    List<ButtonNode> _buttonPool;
    int dataCount;
    int pageIndex = 1;
    /// <summary>
    /// Set from the record count in SearchCallBack and never below 1.
    /// </summary>
    int pageCount { get; set; }
    List<ClientsResponseData> Items { get; set; }
    public Action<ClientsResponseData> CallBackHandle;
    //上一页
    void PreviousPage(GameObject go)
    {
        // The postfix decrement compares the old value and keeps the decremented one, so page 3
        // becomes 2; IsShowPageButton hides this button on page 1.
        pageIndex = pageIndex-- >= 1 ? pageIndex : 1;
        PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), searchInput.text, SearchCallBack, 6, pageIndex,"");
    }
    //下一页
    void NextPage(GameObject go)
    {
        // The postfix increment turns page 2 of 5 into 3; when already on pageCount it stays
        // there.
        pageIndex = pageIndex++ >= pageCount ? pageCount : pageIndex;
        PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), searchInput.text, SearchCallBack, 6, pageIndex, "");
    }
    //页面刷新
    public void RefeshPage()
    {
        // Returns to the first page while keeping the current search text.
        pageIndex = 1;
        PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), searchInput.text, SearchCallBack, 6, pageIndex, "");
    }
    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
        EventTriggerListener.Get(nextPage).onClick = NextPage;
        EventTriggerListener.Get(previousPage).onClick = PreviousPage;
        searchInput.onValueChanged.AddListener((string n) =>
        {
            // Every edit of the search text restarts at page 1 and queries with the new text.
            pageIndex = 1;
            PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), n, SearchCallBack, 6, 1, "");
        });
        addBtn.onClick.AddListener(() =>
        {
            Close();
            UIBaseManger.GetWindow<CreateDesignCustomerPanel>().Open("");
        });
        inputIndex.onEndEdit.AddListener((string q) =>
        {
            int i = 0;
            // Unparsable input leaves i at 0 and loads page 1; with 3 pages, typing 2 loads page 2
            // and typing 7 loads page 3.
            int.TryParse(inputIndex.text, out i);
            if (i == 0 || i <= 0)
            {
                pageIndex = 1;
                PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), searchInput.text, SearchCallBack, 6, 1, "");
            }
            else if (i <= pageCount)
            {
                pageIndex = i;
                PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), searchInput.text, SearchCallBack, 6, pageIndex, "");
            }

            else if (i > pageCount)
            {
                pageIndex = pageCount;
                PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), searchInput.text, SearchCallBack, 6, pageIndex, "");
            }
        });
        // Six rows, matching the page size of 6 passed to every query.
        CreateButtonPool(6);
    }

    private void Initialize()
    {
        previousPage.SetActive(false);
        nextPage.SetActive(false);
        pageIndex = 1;
        searchInput.text = null;
        // Opening always starts on page 1 with an empty search.
        PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), "", SearchCallBack, 6, 1, "");
    }

    private void SearchCallBack(bool state, GetCustomerClientsData data)
    {
        // A reply arriving after the panel was destroyed or hidden is dropped; Unity makes a
        // destroyed component compare equal to null.
        if (this == null || !gameObject.activeSelf)
            return;
        if (data.IsOperationSuccess)
        {
            dataCount = data.Result.RecordCount;
            Items = data.Result.Items;
            // Rounds up to whole pages: 13 records give (13 + 5) / 6 = 3, and 0 records give 1.
            pageCount = Math.Max(1, (dataCount + 5) / 6);
            PageCountText.text = "/" + pageCount.ToString() + "页";
            // The page field shows the page that was requested.
            inputIndex.text = pageIndex.ToString();
            Refresh();
            //显示页面操作按钮
            IsShowPageButton();
        }
    }

    void Refresh()
    {
        // A null result leaves the previous rows as they are.
        if (Items != null)
        {
            if (_buttonPool.Count < Items.Count)
            {
                CreateButtonPool(Items.Count - _buttonPool.Count);
            }

            for (int i = 0; i < Items.Count; i++)
            {
                _buttonPool[i].name.text = Items[i].Name;
                _buttonPool[i].timer.text = Items[i].CreatedOn;
                _buttonPool[i].item.SetActive(true);
                // Assigning onClick replaces any earlier handler on a reused row.
                EventTriggerListener.Get(_buttonPool[i].item).onClick = ClickBack;
            }

            // Rows past the item count are hidden, so the last page of 13 records shows one row
            // and hides five.
            for (int i = Items.Count; i < _buttonPool.Count; i++)
            {
                _buttonPool[i].item.SetActive(false);
            }
        }
    }
    void ClickBack(GameObject go)
    {
        // The row name is its pool index; with no callback, or an index outside the current Items,
        // a tip is shown and the panel stays open.
        int index = int.Parse(go.name);
        if (CallBackHandle != null && Items.Count > index)
        {
            CallBackHandle(Items[index]);
            Close();
        }
        else
        {
            ZFTools.AlertTips("请重新选择客户", 1f);
        }
    }
    //判定从当前页数判定翻页按钮是否显示
    void IsShowPageButton()
    {
        // With a single page both buttons are hidden.
        if (pageCount > 1)
        {
            // On the first page only next shows, on the last only previous, and between them both.
            if (pageIndex <= 1)
            {
                previousPage.SetActive(false);
                nextPage.SetActive(true);
            }
            else if (pageIndex >= pageCount)
            {
                nextPage.SetActive(false);
                previousPage.SetActive(true);
            }
            else
            {
                previousPage.SetActive(true);
                nextPage.SetActive(true);
            }
        }
        else
        {
            previousPage.SetActive(false);
            nextPage.SetActive(false);
        }
    }

    /// <summary>
    /// 生成对象池
    /// </summary>
    /// <param name="count">对象池大小</param>
    /// <returns></returns>
    private bool CreateButtonPool(int count)
    {
        if (customItemPrefab == null)
            return false;

        if (_buttonPool == null)
        {
            _buttonPool = new List<ButtonNode>();
        }

        // Only rows from the current pool size up to count are created, and the pool never
        // shrinks.
        for (int i = _buttonPool.Count; i < count; i++)
        {
            var item = UnityEngine.Object.Instantiate(customItemPrefab);
            item.name = i.ToString();
            var itemTransform = item.transform;
            // The parent is set keeping world position, then rotation and scale are reset to match
            // the parent.
            itemTransform.SetParent(viewParent, true);
            itemTransform.localEulerAngles = Vector3.zero;
            itemTransform.localScale = Vector3.one;
            Text nameText = itemTransform.Find("Name").GetComponent<Text>();
            Text timetext = itemTransform.Find("Time").GetComponent<Text>();
            ButtonNode node = new ButtonNode();
            node.item = item;
            node.name = nameText;
            node.timer = timetext;
            _buttonPool.Add(node);
        }

        // Every row starts hidden; Refresh enables the ones it fills.
        for (int i = 0; i < _buttonPool.Count; i++)
        {
            _buttonPool[i].item.SetActive(false);
        }

        return true;
    }

    public override void Open(string str)
    {
        base.Open(str);
        Initialize();
    }

    public void OpenPanel(Action<ClientsResponseData> callback)
    {
        base.Open(JsonValue);
        Initialize();
        // The panel starts flat and 200 units up, then over 0.1 seconds slides to y 0 and scales
        // to full height.
        transform.localScale = new Vector3(1, 0, 1);
        transform.localPosition = new Vector3(0, 200, 0);
        transform.DOLocalMoveY(0, 0.1f).SetEase(Ease.OutQuad);
        transform.DOScaleY(1, 0.1f);
        // ClickBack uses this callback; opening through Open leaves any earlier callback in place.
        CallBackHandle = callback;
    }

    public override void Close()
    {
        // Closes with the animation while visible, or through base.Close when already inactive.
        if (gameObject.activeSelf)
        {
            transform.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
        }
        else
            base.Close();
    }

    #region 对象池结构体定义
    /// <summary>
    /// Caches one row's name and time texts so Find runs only once per row.
    /// </summary>
    public class ButtonNode
    {
        public GameObject item;
        public Text timer;
        public Text name;
    }
    #endregion
}
