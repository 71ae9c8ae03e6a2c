/*
 * Render-coin account panel. Opening it requests a ten-item summary; that callback fills the
 * balance, bought, used and earned totals and then fires the buy-record toggle. Each toggle sets
 * ChangeTypeFlag, whose setter, only on a change, resets paging, clears Items and requests the
 * first 30-record page. GetCoinCallBack either takes one response as the list or keeps fetching
 * and appending pages, then UpdateButton fills pooled rows. Close resets the flag, paging, list
 * and rows, so the next open issues fresh requests.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class RenderMangerPanel : UIView
{
    List<RenderImageButtonNode> itemPool = new List<RenderImageButtonNode>();
    public Button closeBtn;
    public Text ownText, buyText, earnText, useText;
    public Button buyBtn;
    public Toggle buyRdToggle, useRdToggle, earnRdToggle;
    //记录请求标志位
    private int changeTypeFlag;
    public int ChangeTypeFlag
    {
        private set
        {
            // Assigning the current value does nothing, so selecting the active type again never
            // re-requests.
            if (changeTypeFlag != value)
            {
                PageIndex = 1;
                if (Items != null)
                {
                    Items.Clear();
                }
                changeTypeFlag = value;
                PCController.pcController.personGetCoinHistory(GetCoinData(value, PageIndex, 30), GetCoinCallBack);
            }
        }
        get
        {
            return changeTypeFlag;
        }
    }

    public Transform parent;
    public GameObject textPerfab;
    public GameObject[] titles;
    List<ButtonNode> buttonPool;
    List<CoinRecordData> Items = new List<CoinRecordData>();
    public Text txtNoRecords;
    private int PageIndex
    {
        get;
        set;
    }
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
        });
        buyBtn.onClick.AddListener(() =>
        {
            UIManger.Instance.OpenPanel<BuyRenderPanel>().Open();
        });
        buyRdToggle.onValueChanged.AddListener((bool n) => { BuyRecordClick(n); });
        useRdToggle.onValueChanged.AddListener((bool n) => { UseRecordClick(n); });
        earnRdToggle.onValueChanged.AddListener((bool n) => { EarnRecordClick(n); });
        CreateButton(30);
    }

    void BuyRecordClick(bool state)
    {
        if (state)
        {
            ChangeTypeFlag = 1;
            // When reached through CoinCallBack's direct Invoke, the toggle may still be off.
            // Turning it on re-fires onValueChanged, which re-enters this method with no effect
            // because the flag is already 1.
            buyRdToggle.isOn = true;
        }
    }

    void UseRecordClick(bool state)
    {
        if (state)
        {
            ChangeTypeFlag = 2;
        }
    }

    void EarnRecordClick(bool state)
    {
        if (state)
        {
            ChangeTypeFlag = 3;
        }
    }
    void HideOrShow(int index)
    {
        // titles is indexed from 0 while flags start at 1, so flag 2 shows titles[1] and hides the
        // others; flag 0 hides them all.
        for (int i = 0; i < titles.Length; i++)
        {
            if (index - 1 == i)
            {
                titles[i].SetActive(true);
            }
            else
            {
                titles[i].SetActive(false);
            }
        }
    }
    void UpdateButton()
    {
        HideOrShow(ChangeTypeFlag);
        SetNoRecordMsg(Items.Count);
        // CreateButton grows the pool to Items.Count and hides every row; the loop then
        // reactivates only the first Items.Count rows.
        if (CreateButton(Items.Count))
        {
            for (int i = 0; i < Items.Count; i++)
            {
                buttonPool[i].item.SetActive(true);
                //记录数值显示
                buttonPool[i].text1.text = Math.Abs(Items[i].ChangeAmount).ToString("F0");
                string note = "";
                if (Items[i] != null)
                {
                    note = Items[i].Note;
                    // A note like "30.00渲染币" becomes "30个渲染币". Otherwise a note ending in ".00",
                    // such as "Buy 30.00", becomes "Buy 30个渲染币". Replace changes every occurrence,
                    // not only the ending.
                    if (note.IndexOf(".00渲染币") > 0)
                    {
                        note = note.Replace(".00渲染币", "个渲染币");
                    }
                    else if (note.IndexOf(".00") == note.Length - 3)
                    {
                        note = note.Replace(".00", "个渲染币");
                    }
                }
                //消费记录显示
                buttonPool[i].text2.text = ChangeTypeFlag <= 2 ? Items[i].CreatedOn : note;
                // Buy and use records (flags 1 and 2) show the date in column two and leave column
                // three empty. Earn records show the note in column two and the date in column
                // three.
                buttonPool[i].text3.text = ChangeTypeFlag <= 2 ? "" : Items[i].CreatedOn;
            }
        }
    }

    public override void Open()
    {
        base.Open();
        // Summary request with a null type, page 1 and size 10. Its callback reads only the
        // totals; the records are loaded afterwards through the toggle.
        PCController.pcController.personGetCoinHistory(GetCoinData(null, 1, 10), CoinCallBack);
        StartCoroutine(Wait());
    }
    void CoinCallBack(bool state, GetCoinCostHistoryReponseResultData data)
    {
        if (data.IsOperationSuccess)
        {
            ownText.text = data.Result.SummaryAmounts.CurrentBalance + "";
            buyText.text = data.Result.SummaryAmounts.TotalBuyAmount + "";
            useText.text = Math.Abs(data.Result.SummaryAmounts.TotalUsedAmount).ToString("F0");
            // Earned is derived: balance plus the absolute used amount minus bought. For example,
            // balance 50, used -40 and bought 60 give 30.
            earnText.text = (data.Result.SummaryAmounts.CurrentBalance + Math.Abs(data.Result.SummaryAmounts.TotalUsedAmount) - data.Result.SummaryAmounts.TotalBuyAmount).ToString();
            // Invoke calls the listeners directly, so BuyRecordClick runs even if the toggle is
            // already on. Because Close reset the flag to 0, the setter then requests buy records.
            buyRdToggle.onValueChanged.Invoke(true);
        }
    }

    void GetCoinCallBack(bool state, GetCoinCostHistoryReponseResultData data)
    {
        // Unity's overloaded checks drop responses that arrive after the panel is destroyed or
        // hidden.
        if (this == null || this.gameObject == null || !this.gameObject.activeSelf)
        {
            return;
        }
        if (data.IsOperationSuccess)
        {
            int totalCount = data.Result.ChangeItems.RecordCount;
            // Integer division treats only totals of 60 or more as paged; 45 records give 45 / 30
            // = 1, and that first response is taken as the whole list. With 65 records PageCount
            // is 3: pages 1 to 3 are appended and PageIndex reaches 4. The page-4 response then
            // finds 4 > 3 and only renders.
            if (totalCount / 30 > 1)
            {
                PageCount = Mathf.CeilToInt(totalCount / 30f);
                if (PageIndex <= PageCount)
                {
                    foreach(CoinRecordData T in data.Result.ChangeItems.Items)
                    {
                        Items.Add(T);
                    }
                    PageIndex += 1;
                    PCController.pcController.personGetCoinHistory(GetCoinData(ChangeTypeFlag, PageIndex, 30), GetCoinCallBack);
                }
                else
                {
                    UpdateButton();
                }
            }
            else
            {
                Items = data.Result.ChangeItems.Items;
                UpdateButton();
            }
        }
    }
    GetCustomerCoinHistoryRequestData GetCoinData(int? index, int pageIndex, int pageSize)
    {
        // index is passed straight through as ChangeTypeFlag, and is null for the summary request
        // from Open.
        return new GetCustomerCoinHistoryRequestData
        {
            CustomerID = ZFTools.GetCustomerID(),
            PageIndex = pageIndex,
            PageSize = pageSize,
            IsNeedSummaryAmounts = 1,
            ChangeTypeFlag = index
        };
    }

    /// <summary>
    /// 创建Button结点
    /// </summary>
    /// <param name="count">创建数目</param>
    bool CreateButton(int count)
    {
        // Without a prefab, the method returns false and UpdateButton fills no rows.
        if (textPerfab == null)
        {
            return false;
        }
        if (buttonPool == null)
        {
            buttonPool = new List<ButtonNode>();
        }
        // Creates only the rows beyond the current pool size, so the pool only ever grows. Each
        // row is named from 1 up and needs children named 1, 2 and 3 that carry Text components.
        for (int i = buttonPool.Count; i < count; i++)
        {
            GameObject button = GameObject.Instantiate(textPerfab);
            button.name = (i + 1).ToString();
            Transform rowTransform = button.transform;
            // The world transform is kept on parenting, so rotation and scale are reset afterwards
            // to match the parent.
            rowTransform.SetParent(parent, true);
            rowTransform.localEulerAngles = Vector3.zero;
            rowTransform.localScale = Vector3.one;
            ButtonNode item = new ButtonNode();
            item.item = button;
            item.text1 = rowTransform.Find("1").GetComponent<Text>();
            item.text2 = rowTransform.Find("2").GetComponent<Text>();
            item.text3 = rowTransform.Find("3").GetComponent<Text>();
            buttonPool.Add(item);
        }
        for (int i = 0; i < buttonPool.Count; i++)
        {
            buttonPool[i].item.SetActive(false);
        }
        return true;
    }

    public override void Close()
    {
        if (this.gameObject.activeSelf)
        {
            // An active panel closes through PanelMoveXEvent's animated close instead of
            // base.Close.
            transform.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
        }
        else
        {
            base.Close();
        }
        if (Items != null)
        {
            Items.Clear();
        }
        PageIndex = 1;
        // Writing the backing field skips the setter's request, and it makes the next toggle
        // selection count as a change that re-requests.
        changeTypeFlag = 0;
        StopAllCoroutines();
        for (int i = 0; i < buttonPool.Count; i++)
        {
            buttonPool[i].item.SetActive(false);
        }
        // Passing false clears the empty-list text rather than showing it.
        SetNoRecordMsg(0, false);
    }
    IEnumerator Wait()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
    }
    /// <summary>
    /// 显示或隐藏无内容提示;
    /// <para>dataCount:数据总数，NotFirstLoad:是否需要判断非第一次加载</para>
    /// </summary>
    void SetNoRecordMsg(int dataCount, bool NotFirstLoad = true)
    {
        // The message shows only when dataCount is 0 and NotFirstLoad is true; the
        // non-short-circuit & gives the same result as && for these bools.
        if (dataCount == 0 & NotFirstLoad)
        {
            this.txtNoRecords.text = "目前尚无记录！";
        }
        else
        {
            this.txtNoRecords.text = "";
        }
    }
    /// <summary>
    /// One pooled row: the instantiated object and the Text components of its children named 1, 2
    /// and 3.
    /// </summary>
    public class ButtonNode
    {
        public GameObject item;
        public Text text1;
        public Text text2;
        public Text text3;
    }
}
