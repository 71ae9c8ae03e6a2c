/*
 * Lists the signed-in customer's house layout solutions, eight per page, by filling a reused pool
 * of card objects from server responses. Awake builds the pool and wires the search field, search
 * button and new-design button, and OnEnable asks for page 1 while IsFirstLoad is set.
 * GetHouseSolution puts every card into a loading state and sends a request built by
 * ShowSolutionLayout. On success RefreshHouseLayout shows one card per result, starts a thumbnail
 * download for each image URL and subscribes the click and select handlers. Clicking a card leads
 * through ClickSolution to the details request and GetCallBack, while selected card indices gather
 * in solutionIndex for ClickDelect to delete.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// 个人客户端方案管理
/// </summary>
public class PersonSoluionPanel : MonoBehaviour
{
    /// <summary>
    /// SolutionID of the last clicked card; ClickSolution sets it and GetCallBack passes it to the
    /// details panel.
    /// </summary>
    private int id = 0;
    public Text recordTxt;//记录类型
    public GameObject solutionPrefab;//划分样板间
    public Transform solutionParent;
    public InputField mInput;
    public Button NewSolutionBtn, SearchBtn;
    public Sprite PicLoad;
    /// <summary>
    /// Base box that each thumbnail is reset to before GetSprite scales it to cover that box.
    /// </summary>
    private Vector2 SolutionSize = new Vector2(314.77f,224.64f);
    public PageManager pageController;//分页
    /// <summary>
    /// Card nodes in page order; a card's position matches its index in houseLayoutMutiDataItems
    /// for the current page.
    /// </summary>
    private List<SolutionButtonNode> solutionButonPool = new List<SolutionButtonNode>();
    /// <summary>
    /// Indices of selected cards, kept by SelectCallBack and cleared on each refresh and after
    /// deletion.
    /// </summary>
    private List<int> solutionIndex = new List<int>();
    /// <summary>
    /// Thumbnail download coroutines started by RefreshHouseLayout; the page-change handler stops
    /// them all before loading another page.
    /// </summary>
    private List<Coroutine> _coroutines = new List<Coroutine>();

    /// <summary>
    /// Stays true until the first RefreshHouseLayout; it gates the automatic load in OnEnable and
    /// the reload in RefreshCurrentPage.
    /// </summary>
    [HideInInspector]
    public bool IsFirstLoad = true;

    /// <summary>
    /// Solution data of the current page; ClickSolution and ClickDelect look entries up by card
    /// index.
    /// </summary>
    private List<GetHouseLayoutMutiData> houseLayoutMutiDataItems { get; set; }

    void Awake()
    {
        // Eight cards, matching the page size of 8 in ShowSolutionLayout, all created hidden.
        CreateSolutionPool(8);
        // Ending an edit searches even when the text is empty, which loads an unfiltered page 1;
        // the button below searches only with non-empty text.
        mInput.onEndEdit.AddListener(n => {
            GetHouseSolution(mInput.text, 1);
        });
        SearchBtn.onClick.AddListener(() => {
            if (!string.IsNullOrEmpty(mInput.text))
            {
                GetHouseSolution(mInput.text, 1);
            }
        });
        NewSolutionBtn.onClick.AddListener(() => PCController.pcController.BeginNewDesign());
    }

    void OnEnable()
    {
        // Loads automatically only until one page has been shown; after that, reloads go through
        // RefreshCurrentPage or the search controls.
        if(IsFirstLoad)
            GetHouseSolution(mInput.text, 1);
    }

    /// <summary>
    /// 获取方案
    /// </summary>
    public void GetHouseSolution(string key, int index)
    {
        // Each read of ShowSolutionLayout builds a new request, so setting the name and page here
        // does not carry over to later calls.
        var request =  ShowSolutionLayout;
        request.SolutionName = key;
        request.PageIndex = index;

        // The pool can be empty if Awake ran without a prefab, so creation is retried here.
        if (solutionButonPool.Count == 0)
            CreateSolutionPool(8);

        // Cards get the placeholder sprite and spinner and lose their texts before the request, so
        // the old page's content is not shown while waiting.
        foreach (var item in solutionButonPool)
        {
            item.ImageShow.sprite = PicLoad;
            item.Loading.SetActive(true);
            item.nameText.text = null;
            item.timerText.text = null;
        }
        PCController.pcController.personGetHouseLayoutSolutions(request, "PERSON", (a, data) =>
        {
            // A destroyed Unity object compares equal to null, so a response that arrives after
            // the panel is gone is dropped.
            if (this == null || gameObject == null)
                return;

            if (a && data.IsOperationSuccess)
            {
                // While the panel is inactive, only the record count is published and the cards
                // are left untouched.
                if(gameObject.activeSelf)
                {
                    // Any empty result hides every card through CreateSolutionPool(0), which
                    // creates nothing but still runs the hiding loop.
                    if (data.Result == null || data.Result.Solutions == null || data.Result.Solutions.Count == 0 || data.Result.RecordCount == 0)
                    {
                        CreateSolutionPool(0);
                        recordTxt.text = "没有加载到数据";
                        ZFTools.setSolutionNum(0);
                        return;
                    }
                    ZFTools.setSolutionNum(data.Result.RecordCount);
                    recordTxt.text = "";
                    RefreshHouseLayout(data.Result.Solutions);

                    // Page 1 rebuilds the pager: the page count is ceil(RecordCount / 8), so 17
                    // records give ceil(2.125) = 3 pages. Other pages only update the pager's
                    // state.
                    if (index == 1)
                    {
                        pageController.ResetPageControllerState();
                        pageController.RefreshPageState(Mathf.CeilToInt(data.Result.RecordCount / 8f), page =>
                        {
                            if (this == null || gameObject == null || !gameObject.activeSelf)
                                return;

                            // Downloads still running for the old page are stopped so they cannot
                            // write images into cards reused by the new page.
                            foreach (var item in _coroutines)
                            {
                                StopCoroutine(item);
                            }
                            _coroutines.Clear();
                            GetHouseSolution(mInput.text, page);
                        });
                    }
                    else
                    {
                        pageController.SetPageControllerState();
                    }
                }
                else
                {
                    if (data.Result == null || data.Result.RecordCount == 0)
                    {
                        ZFTools.setSolutionNum(0);
                        return;
                    }
                    ZFTools.setSolutionNum(data.Result.RecordCount);
                }
            }
            else
                GlobalAlterPanel.Instance.Open("别紧张，试试刷新一下页面~", "取消", "刷新", "竟然刷新失败了", reload =>
                 {
                     // Confirming the failure alert retries from page 1 with the current search
                     // text.
                     if (reload)
                         GetHouseSolution(mInput.text, 1);
                 });
        });
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    public void RefreshCurrentPage()
    {
        // Reloads the page the pager currently shows, but only after a first page has loaded.
        if (!IsFirstLoad)
            GetHouseSolution(mInput.text, pageController.CurrentIndex);
    }
    
    /// <summary>
    /// Request for the current customer with authority type 0, statuses 1 to 7, sort field 8
    /// descending and page size 8, which matches the pool size and the page-count math.
    /// </summary>
    private GetHouseLayoutSolutionsRequestData ShowSolutionLayout
    {
        get
        {
            var request = new GetHouseLayoutSolutionsRequestData();
            request.LoginCustomerID = ZFTools.GetCustomerID(); ;
            request.SolutionAuthorityTypes = new[] { 0 };
            request.Status = new[] { 1, 2, 3, 4, 5, 6, 7 };
            request.OrderBy = 8;
            request.IsOrderByDescending = true;
            request.IsOlnyCustomerFavorite = false;
            request.IsListCustomerAllSolutions = true;
            request.PageSize = 8;
            return request;
        }
    }
    #region 创建对象池
    /// <summary>
    /// Grows the pool to at least count and never shrinks it, then hides every card so callers show
    /// only the ones they fill. With 8 cards and count 3, nothing is created and all 8 are hidden.
    /// It returns false only when there is no prefab.
    /// </summary>
    private bool CreateSolutionPool(int count)
    {
        if (solutionPrefab == null)
            return false;

        if (solutionButonPool == null)
            solutionButonPool = new List<SolutionButtonNode>();

        //创建缺少数量的方案对象
        for (int i = solutionButonPool.Count; i < count; i++)
        {
            var card = Instantiate(solutionPrefab);
            // The object name is the 1-based position, while index is 0-based.
            card.name = (i + 1).ToString();
            var rectransfrom = card.transform;
            // The world position is kept on reparenting, so the local rotation and scale are reset
            // right after.
            rectransfrom.SetParent(solutionParent, true);
            rectransfrom.localEulerAngles = Vector3.zero;
            rectransfrom.localScale = Vector3.one;
            var solutionNode = card.GetComponent<SolutionButtonNode>();
            // Cards built from a prefab without the component get one added.
            if (solutionNode == null)
                solutionNode = card.AddComponent<SolutionButtonNode>();
            solutionNode.index = i;
            solutionNode.item = card;
            solutionButonPool.Add(solutionNode);
        }
        //隐藏不用的物体
        for (int i = 0; i < solutionButonPool.Count ; ++i)
        {
            if (solutionButonPool[i].item != null)
                solutionButonPool[i].item.SetActive(false);
        }
        return true;
    }
    #endregion
    #region 刷新自由搭配UI
    private void RefreshHouseLayout(List<GetHouseLayoutMutiData> data)
    {
        //return数据集合
        if (IsFirstLoad)
            IsFirstLoad = false;

        // Cards are filled only in the PC_Person scene; elsewhere the data is dropped, though
        // IsFirstLoad has already been cleared.
        if (ZFTools.IsCurrentScene(ZFSceneIndex.PC_Person))
        {
            houseLayoutMutiDataItems = data;
            // Old selections point into the previous page's data, so they are discarded.
            solutionIndex.Clear();
            if (CreateSolutionPool(data.Count))
            {
                var showtime = false;
                //是否开启时间倒计时
                showtime = ZFTools.IsVip == false && ZFTools.PersonIdentity != CustomerIdentity.YeZhu;
                for (int i = 0; i < data.Count; i++)
                {
                    if (solutionButonPool[i] != null)
                    {
                        solutionButonPool[i].item.SetActive(true);
                        // The update date is shown when present, otherwise the creation date.
                        if (!string.IsNullOrEmpty(data[i].UpdatedOn))
                        {
                            solutionButonPool[i].timerText.text = data[i].UpdatedOn;
                        }
                        else
                        {
                            solutionButonPool[i].timerText.text = data[i].CreatedOn;
                        }
                        if (showtime)
                        {
                            int time = data[i].TimeRemaining;
                            solutionButonPool[i].TimeRemaingObj.SetActive(true);
                            // A positive TimeRemaining shows the days left; zero or less shows the
                            // expired text.
                            if (time > 0)
                            {
                                solutionButonPool[i].TimeRemaingText.text = string.Format("体验余{0}天",time);
                            }
                            else
                            {
                                solutionButonPool[i].TimeRemaingText.text = "体验已过期";
                            }
                        }
                        else
                        {
                            solutionButonPool[i].TimeRemaingObj.SetActive(false);
                        }
                        solutionButonPool[i].nameText.text = data[i].SolutionName;
                        // The range label is found by child name; range type 0 gets one label and
                        // every other value gets the second.
                        solutionButonPool[i].item.transform.Find("RangeText").GetComponent<Text>().text =
                            data[i].SolutionRangeType == 0 ? " 办 公" : " 民 用";

                        if (!string.IsNullOrEmpty(data[i].SmallImageFullName))
                            _coroutines.Add(StartCoroutine(GetSprite(data[i].SmallImageFullName, solutionButonPool[i].ImageShow, solutionButonPool[i].Loading)));
                        else
                        {
                            // Without an image URL, the sprite is cleared and the spinner is
                            // hidden here, because no download will do it.
                            solutionButonPool[i].ImageShow.sprite = null;
                            solutionButonPool[i].Loading.SetActive(false);
                        }

                        // Unsubscribing first keeps each handler subscribed once on cards that are
                        // reused across refreshes.
                        solutionButonPool[i].CallBack -= ClickSolution;
                        solutionButonPool[i].SelectCallBack -= SelectCallBack;
                        solutionButonPool[i].CallBack += ClickSolution;
                        solutionButonPool[i].SelectCallBack += SelectCallBack;
                    }

                }
            }
        }
    }
    #endregion

    /// <summary>
    /// 布局方案点击回调(查看/编辑)
    /// </summary>
    /// <param name="index"></param>
    private void ClickSolution(int index)
    {
        //选择样板间
        if (houseLayoutMutiDataItems[index].SolutionRangeType != PCController.CurrentRangeType)
        {
            // A range type that differs from PCController.CurrentRangeType blocks the action;
            // confirming the alert goes through CallBack, which closes this panel and opens
            // PersonHomePanel.
            GlobalAlterPanel.Instance.Open("选择的类型不匹配，无法操作，如果查看请切换类型", "取消", "确定", "", CallBack);
            return;
        }
        // Solutions with ProviderVersion 2 only get an information alert, with a callback that
        // does nothing.
        if (houseLayoutMutiDataItems[index].ProviderVersion == 2)
        {
            GlobalAlterPanel.Instance.Open("电脑端暂时不支持查看精准量房方案，请使用iPad进行查看", "", "确定", "", (a)=> { });
            return;
        }
        //打开样板间
        UIManger.Instance.OpenPanel<ViewSolutionsDetailsPanel>().Open();
        //请求详细数据
        PCController.pcController.personGetHouseLayoutSolutionDetails(ZFTools.GetCustomerID(), houseLayoutMutiDataItems[index].SolutionGUID, GetCallBack);
        id = houseLayoutMutiDataItems[index].SolutionID;
    }

    private void CallBack(bool state)
    {
        if (state)
        {
            // This panel is hidden before the home panel opens and its basic view is selected.
            Close();


            PersonHomePanel panel = UIManger.Instance.OpenPanel<PersonHomePanel>();
            panel.Open();
            panel.ClickBaic();

        }
    }

    private void Close()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// The loading panel is closed on every path.
    /// </summary>
    private void GetCallBack(bool state, GetHouseLayoutSolutionDetailReponseResultData data)
    {
        if (data.IsOperationSuccess)
        {
            if (data.Result == null)
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae("没有正确加载到样板间", 2.0f);
                ZFTools.CloseLoadingPanel();
                return;
            }
            // A failure inside Initialize is shown as a tip and uploaded as a diagnosis message
            // that includes the house ID and GUID when present.
            try
            {
                UIManger.Instance.OpenPanel<ViewSolutionsDetailsPanel>().Initialize(data.Result, id, true);

            }
            catch (System.Exception ex)
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae("没有正确加载到样板间", 2.0f);
                string msg = "个人方案列表点击进入方案详情 : " + ex.Message;
                if (data != null && data.Result != null)
                {
                    msg = msg + " houseID : " + data.Result.ID.ToString() + " houseGUID : " + data.Result.GUID;
                }
                PCExampleClass pCExampleClass = new PCExampleClass();
                pCExampleClass.UploadAppDiagnosisForError(msg);
                ZFTools.CloseLoadingPanel();
                return;
            }
        }
        else
        {
            // A failed operation shows the server's error message for three seconds.
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 3f);
        }
        ZFTools.CloseLoadingPanel();
    }

    #region 方案管理
    /// <summary>
    /// The setter pushes a new value to every pooled card, and does nothing when the value is
    /// unchanged.
    /// </summary>
    public bool SelectionState
    {
        get { return selctionState; }
        set
        {
            if (selctionState == value)
                return;
            selctionState = value;
            for (int i = 0; i < solutionButonPool.Count; i++)
            {
                solutionButonPool[i].SelectImageState(value);
            }
        }
    }
    private bool selctionState = false;
    /// <summary>
    /// 点击删除
    /// </summary> 
    private void ClickDelect()
    {
        // Toggles selection mode, then sends one delete request for each selected solution without
        // waiting for the responses.
        SelectionState = !SelectionState;
        if (solutionIndex != null)
        {
            for (int i = 0; i < solutionIndex.Count; i++)
            {
                PCController.pcController.personDeleteHouseLayoutSolution(ZFTools.GetCustomerID(), houseLayoutMutiDataItems[solutionIndex[i]].SolutionGUID, (n, data) =>
                {
                    if (!n || !data.IsOperationSuccess)
                    {
                        PCController.pcController.showAlertMessage(data.ErrorMessage,3.0f);
                    }
                });
            }
            solutionIndex.Clear();
            // Runs on CoroutineRunner rather than on this component.
            CoroutineRunner.Instance.StartCoroutine(Wait());
        }
    }
    /// <summary>
    /// 等待一帧
    /// </summary>
    /// <returns></returns>
    IEnumerator Wait()
    {
        // Reloads page 1 at the end of the frame; the delete requests may still be pending at that
        // point.
        yield return new WaitForEndOfFrame();
        GetHouseSolution(mInput.text, 1);
    }
    /// <summary>
    /// 选择回调
    /// </summary>
    /// <param name="index"></param>
    /// <param name="isSelected"></param>
    public void SelectCallBack(int index, bool isSelected)
    {
        // Add does not check for duplicates, and Remove takes out only the first matching index.
        if (isSelected)
            solutionIndex.Add(index);
        else
            solutionIndex.Remove(index);
    }
    #endregion

    #region 图片缓存
    /// <summary>
    /// Downloads the image with WWW, makes a centered sprite from it and resizes the Image so it
    /// covers SolutionSize while keeping its aspect. For a 1000x900 texture, the width is first
    /// 1000*224.64/900 = 249.6, which is less than 314.77, so it is scaled to 314.77 by about
    /// 283.3. An 800x400 texture gives 449.28 by 224.64, which already covers the box.
    /// </summary>
    private  IEnumerator GetSprite(string str, Image image, GameObject loading)
    {
        WWW www = new WWW(str);
        yield return www;
        // If the Image was destroyed during the download, the processing is skipped and only the
        // spinner is hidden.
        if (image != null)
        {
            if (string.IsNullOrEmpty(www.error) && www.isDone)
            {
                var tex = www.texture;
                Sprite sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.one * 0.5f);
                RectTransform rt = image.transform as RectTransform;
                image.sprite = sprite;
                // The size is reset to the base box first, so the measured size does not start
                // from an earlier thumbnail's enlarged size.
                image.rectTransform.sizeDelta = SolutionSize;
                Vector2 size = image.rectTransform.rect.size;
                Vector2 newSize = size; ;
                if (tex.width > tex.height)
                {
                    newSize = new Vector2(tex.width * size.y / tex.height, size.y);
                    if (newSize.x < size.x)
                        newSize = new Vector2(size.x, newSize.y * size.x / newSize.x);
                }
                else
                {
                    newSize = new Vector2(size.x, size.x * tex.height / tex.width);
                    if (newSize.y < size.y)
                        newSize = new Vector2(newSize.x * size.y / newSize.y, size.y);
                }
                image.rectTransform.sizeDelta = newSize;
            }
            else
            {
                image.sprite = null;
                // On a download error, yield break leaves the loading object as it is.
                yield break;
            }
        }
        if (loading != null)
            loading.SetActive(false);
    }
    #endregion

}
