/*
 * Lets the user pick a customer from a searchable list that the server returns 10 per page.
 * OpenPanel shows the panel, loads page 1 with an empty search and stores the callback. Typing and
 * the previous and next controls request pages again, and every response goes through
 * SearchCallBack, which refills pooled rows and updates the page controls. Clicking a row passes
 * that customer to CallBackHandle and closes the panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SingleSelectCustomerPanel : UIView
{
    public Button closeBtn;
    public InputField searchInput;
    public GameObject customItemPrefab;
    public Transform viewParent;
    public GameObject nextPage;
    public GameObject previousPage;
    public Button AddBtn;
    /// <summary>
    /// Pooled rows; each row's GameObject name is its index in this list and in Items.
    /// </summary>
    private List<ButtonNode> _buttonPool;
    private int dataCount;
    public Action<ClientsResponseData> CallBackHandle;
    /// <summary>
    /// 1-based index of the page last requested.
    /// </summary>
    private int pageIndex = 1;
    private int pageCount { get; set; }
    private List<ClientsResponseData> Items { get; set; }

    private void PreviousPage(GameObject go)
    {
        // Steps back one page and never goes below page 1.
        pageIndex = pageIndex > 1 ? pageIndex - 1 : 1;
        PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), searchInput.text, SearchCallBack, 10, pageIndex);
    }

    private void NextPage(GameObject go)
    {
        // The postfix increment raises pageIndex while its old value is compared: with pageCount
        // 3, page 2 moves to 3 and page 3 stays at 3.
        pageIndex = pageIndex++ >= pageCount ? pageCount : pageIndex;
        PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), searchInput.text, SearchCallBack, 10, pageIndex);
    }

    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });

        EventTriggerListener.Get(nextPage).onClick = NextPage;
        EventTriggerListener.Get(previousPage).onClick = PreviousPage;
        // Each text change queries again from page 1.
        searchInput.onValueChanged.AddListener((n) =>
        {
            pageIndex = 1;
            PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), n, SearchCallBack, 10, pageIndex);
        });
        AddBtn.onClick.AddListener(() =>
        {
            UIManger.Instance.OpenPanel<CreateCustomPanel>().Open();
            CreateCustomPanel.fromSingleItem = true;
        });
        // Ten rows are prebuilt, one per customer on a full page.
        CreateButtonPool(10);
    }

    public void Initialize()
    {
        // Page controls stay hidden until a response gives a page count.
        previousPage.SetActive(false);
        nextPage.SetActive(false);
        pageIndex = 1;
        searchInput.text = null;
        PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), "", SearchCallBack, 10, 1);

    }

    private void SearchCallBack(bool state, GetCustomerClientsData data)
    {
        // Drops responses that arrive after the panel was destroyed, hidden or disabled.
        if (this == null || this.gameObject == null || !this.gameObject.activeSelf || !this.enabled)
        {
            return;
        }
        if (state && data.IsOperationSuccess)
        {
            dataCount = data.Result.RecordCount;
            Items = data.Result.Items;
            // 25 records give 3 pages; 0 records give 0, which hides both page buttons.
            pageCount = Mathf.CeilToInt(data.Result.RecordCount / 10f);
            Refresh();
            IsShowPageButton();
        }
    }

    private void Refresh()
    {
        if (Items != null && Items.Count > 0)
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
                EventTriggerListener.Get(_buttonPool[i].item).onClick = ClickBack;
            }
            // Rows past the current items are hidden, not removed.
            for (int i = Items.Count; i < _buttonPool.Count; i++)
            {
                _buttonPool[i].item.SetActive(false);
            }
        }
        else if (_buttonPool != null)
        {
            for (int i = 0; i < _buttonPool.Count; i++)
            {
                _buttonPool[i].item.SetActive(false);
            }
        }
    }

    private void ClickBack(GameObject go)
    {
        // The row's name is its index, set in CreateButtonPool, so Items[i] is the customer it
        // shows.
        int i = int.Parse(go.name);
        if (CallBackHandle != null)
            CallBackHandle(Items[i]);
        Close();
    }

    /// <summary>
    /// With one page or none both buttons are hidden.
    /// </summary>
    private void IsShowPageButton()
    {
        if (pageCount > 1)
        {
            // On the first page only Next shows, on the last only Previous, and between them both.
            if (pageIndex <= 1)
            {
                previousPage.SetActive(false);
                nextPage.SetActive(true);
            }
            else
            {
                if (pageIndex >= pageCount)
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
        }
        else
        {
            previousPage.SetActive(false);
            nextPage.SetActive(false);
        }
    }

    /// <summary>
    /// Adds rows until the pool holds count, hides every row and returns false only when no prefab
    /// is set; rows need title and timer children.
    /// </summary>
    private bool CreateButtonPool(int count)
    {
        if (customItemPrefab == null)
        {
            return false;
        }
        if (_buttonPool == null)
        {
            _buttonPool = new List<ButtonNode>();
        }
        for (int i = _buttonPool.Count; i < count; i++)
        {
            GameObject item = Instantiate(customItemPrefab);
            item.name = i.ToString();
            Transform itemTrans = item.transform;
            itemTrans.SetParent(viewParent, true);
            itemTrans.localEulerAngles = Vector3.zero;
            itemTrans.localScale = Vector3.one;
            Text title = itemTrans.Find("title").GetComponent<Text>();
            Text timer = itemTrans.Find("timer").GetComponent<Text>();
            ButtonNode node = new ButtonNode();
            node.item = item;
            node.name = title;
            node.timer = timer;
            _buttonPool.Add(node);
        }
        for (int i = 0; i < _buttonPool.Count; i++)
        {
            _buttonPool[i].item.SetActive(false);
        }
        return true;
    }


    public class ButtonNode
    {
        public GameObject item;
        public Text timer;
        public Text name;
    }


    public void OpenPanel(Action<ClientsResponseData> callback)
    {
        // Opens, reloads page 1 with the search cleared, then stores the callback that row clicks
        // invoke.
        base.Open();
        Initialize();
        CallBackHandle = callback;
    }

    public override void Close()
    {
        // Only plays the close animation of UiappearAnmiEvent, which must be on this object.
        transform.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
    }

}
