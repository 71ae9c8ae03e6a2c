/*
 * Drives a left-hand category menu and a paged product list. Menu data, from a server call or a
 * locally cached JSON file, becomes up to three levels of buttons, and picking a leaf builds
 * product requests of ten items per page. Requests are cached by page number in loadData, and
 * finished pages are listed in loadCompletePages. beginLoad holds back further sends until a reply
 * or a reset clears it. Each product reply fills pre-created slots named "page_slot" and then
 * hands over to loadOtherData, which picks the next page still missing. Filter, favourites,
 * search, personal and quality-check modes only change which request PageIndexChange builds and
 * which callback consumes it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using Newtonsoft.Json;
using System.IO;

public class LeftMenuManger : UIBase
{
    #region -------------变量-----------
    /// <summary>
    /// Index 0 holds the level-one buttons, 1 the level-two buttons and 2 the level-three buttons.
    /// clickedMenuLevel1 and clickedMenuLevel2 empty every container above the clicked item's
    /// Level.
    /// </summary>
    public GameObject[] contentArr; // 层级面板
    /// <summary>
    /// Prefabs matched to contentArr by index. [0] is used for level one, the startup pool and the
    /// quality-check button, [1] for level two and [2] for level three.
    /// </summary>
    public GameObject[] btnType; // 按钮副本
    /// <summary>
    /// Instantiated into contentArr[1] in personal mode when the chosen level-one item has no
    /// SubCategorys, in place of any level-two buttons.
    /// </summary>
    public GameObject MineNoBtn; // 没有权限很少进入的>>我的>>条件
    LeftMenuCtor[] buttonArray; // 按钮类数组
    /// <summary>
    /// The open level-one button. Clicking it again sets this back to null, so null means no
    /// level-one item is open. CloseActivityPanel replays a click on it to close it.
    /// </summary>
    LeftMenuCtor curLeftMenuLevel1 = null;   // 当前第一层菜单
    /// <summary>
    /// The level-two and level-three selections supply CategoryBID and CategoryCID for
    /// personal-mode requests in PageIndexChange. Both are reset to null whenever a level-one item
    /// is clicked.
    /// </summary>
    LeftMenuCtor curLeftMenuLevel2 = null;   // 当前第二层菜单
    LeftMenuCtor curLeftMenuLevel3 = null;   // 当前第三层菜单

    /// <summary>
    /// Given to the first visible level-one button (or to the quality-check button when it exists).
    /// DownBg goes to the last button that is shown.
    /// </summary>
    public Sprite TopBg;    //上方背影
    public Sprite DownBg;    //下方背影
    public Sprite ModelTesterIcon; // 质检Icon

    /// <summary>
    /// Shown by Open only while ShareMethods.isOpenSolutionLibrary is false.
    /// </summary>
    public GameObject FirstPanel;

    public GameObject twoOrThreePanel;
    public GameObject threePanel;
    /// <summary>
    /// The sliding product-list panel. Its PanelMoveXEvent.IsOpen is checked before reactivation so
    /// that the opening slide can replay.
    /// </summary>
    public GameObject showItem; // 展开的物品面板
    LeftMenuCtor curLeft22 = null;   //当前第二层左工具条
    /// <summary>
    /// The menu item whose data.ID becomes ClientMenuID in product requests and is used to fetch
    /// filter values. ProductCallBack drops replies tagged with a different non-zero menu ID.
    /// </summary>
    LeftMenuCtor currentLeftMenu;    // 当前最下层
    /// <summary>
    /// Holds the chips made by CreateFiltButon for the active filter values. DestroyExitPrefab
    /// empties it.
    /// </summary>
    public Transform showFilteTextParent; //显示高级筛选的值。
    /// <summary>
    /// Parent of the product slots. Each page adds ten children named "page_slot", which the
    /// callbacks find by name.
    /// </summary>
    public Transform ProductParent;
    public ScrollRect ScrollRect;
    public GameObject BiggerShow;
    public GameObject productPerfab;
    /// <summary>
    /// Moved vertically by 700 units per page through curDisplayPage, so page 3 puts it at y =
    /// 1400. DestroyExitPrefab returns it to 0 and empties its first child.
    /// </summary>
    public Transform parent;
    public Button showBtn; // 叉号按钮
    public Button filtBtn; // 筛选按钮
    public Button FilterBackBtn; // 返回按钮
    public Toggle favrioutProBtn; // 收藏产品
    public Toggle favrioutGroBtn; // 收藏组合
    public Transform favGreenLine; // 收藏按钮绿色——动画
    public Button nextBtn; // 右移按钮
    public Button preBtn; // 左移按钮
    public Text pageText; // 页码
    public GameObject pagePanel;
    /// <summary>
    /// Shows the current page number; when editing ends it jumps to the typed page. It is not
    /// overwritten while it has focus.
    /// </summary>
    public InputField gotoInput; // 跳转页码
    public Text text; // 显示名称
    /// <summary>
    /// Shows the empty-result text set by RecorMsg. Several handlers blank it directly.
    /// </summary>
    public Text RecordText; // 文本显示判断

    public GameObject filterPanel; // 筛选菜单
    public Button sureBtn; // 确定按钮
    public Button resetBtn; // 重置按钮
    /// <summary>
    /// The menu that the last confirmed filter (FilterSearch) belongs to. While it equals
    /// currentLeftMenu, menu clicks keep the filter values instead of calling ClearFilter, and
    /// rebuilding the filter panel re-highlights the kept choices instead of picking each group's
    /// first button.
    /// </summary>
    LeftMenuCtor tempMenuCtor; // 记录上一次物品数量
    public Button backBtn; // 返回按钮
    /// <summary>
    /// Keyed by page number as a string. A null value marks a page that is wanted but has no
    /// request yet. PageIndexChange replaces it with the request object, or, for favourite groups,
    /// with the page number itself.
    /// </summary>
    private Dictionary<string, object> loadData = new Dictionary<string, object>(); // 记录数据库数据
    /// <summary>
    /// Page numbers, as strings, whose reply has been applied to the slots. PageIndexChange and
    /// loadOtherData skip these pages instead of requesting them again.
    /// </summary>
    private List<string> loadCompletePages = new List<string>();

    /// <summary>
    /// 当前页
    /// </summary>
    int curDisplayPage
    {
        get
        {
            return displayPage;
        }
        // A page in 1..PageCount moves the list, registers the page and starts its load. Any other
        // value clears both caches. Negatives clamp displayPage to 0, while 0 and values above
        // PageCount set it to PageCount. Example: with PageCount 4, assigning 0 leaves displayPage
        // at 4 with empty caches.
        set
        {
            if (value > 0 && value <= PageCount)
            {
                displayPage = value;
                // Adds a null placeholder so that the page counts as wanted.
                // ProductCallBack_reloadUI and SearchCallback only apply replies for pages present
                // in loadData.
                if (!loadData.ContainsKey(value.ToString()))
                {
                    loadData.Add(value.ToString(), null);
                }
                // Each page of ten slots is 700 units tall. Page 1 sits at y = 0 and page 2 at y =
                // 700.
                parent.localPosition = new Vector3(parent.localPosition.x, (700 * (displayPage - 1)), parent.localPosition.z);
                SetPageIndex();

                // callAPI true builds the request if it is missing and sends it, unless a load is
                // already running or the page is already done.
                PageIndexChange(displayPage, true);
            }
            else
            {
                if (value < 0)
                {
                    displayPage = 0;
                }
                else
                {
                    displayPage = PageCount;
                }
                // Dropping every cached request and completion mark here is what callers rely on
                // when they assign 0 before starting a fresh listing.
                loadData.Clear();
                loadCompletePages.Clear();
            }
            // Button states are recomputed from the final displayPage. Page 1 of several disables
            // previous, a middle page enables both, the last page of several disables next, and a
            // single page disables both. A displayPage that matches none of these cases leaves the
            // buttons as they were.
            if (curDisplayPage == 1 && curDisplayPage < PageCount)
            {
                preBtn.interactable = false;
                nextBtn.interactable = true;
            }
            else if (curDisplayPage > 1 && curDisplayPage < PageCount)
            {
                preBtn.interactable = true;
                nextBtn.interactable = true;
            }
            else if (curDisplayPage == PageCount)
            {
                if (curDisplayPage > 1)
                {
                    preBtn.interactable = true;
                    nextBtn.interactable = false;
                }
                else
                {
                    preBtn.interactable = false;
                    nextBtn.interactable = false;
                }
            }
        }
    }
    private int displayPage;

    /// <summary>
    /// 跳转页面时创建空产品
    /// </summary>
    /// <param name="pageNum">页数</param>
    void createDefGObj(int pageNum, bool setActiveFalse = false)
    {
        // Creates the ten slots of one page, named "page_slot" (page 3 gives "3_0" to "3_9"). A
        // name that already exists is skipped, so repeated calls for the same page add nothing
        // new.
        for (int j = 0; j < 10; j++)
        {
            if (ProductParent != null && ProductParent.gameObject != null && ShareMethods.GetSubGameObjectBySubName(ProductParent.gameObject, pageNum.ToString() + "_" + j.ToString()) == null)
            {
                GameObject obj = Instantiate(productPerfab, ProductParent);
                obj.name = pageNum.ToString() + "_" + j.ToString();
                obj.transform.localEulerAngles = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                // Favourite-group pages are created hidden. FavrioutZuHeCallBack activates only
                // the slots that receive a group.
                if (setActiveFalse)
                {
                    obj.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// 创建按钮池
    /// </summary>
    void CreateButtonPool(int count)
    {
        // Adds count placeholder level-one buttons named "0" to "count-1", with their mask and
        // label hidden. displayResultData destroys every child of contentArr[0], so these last
        // only until menu data arrives.
        for (int i = 0; i < count; i++)
        {
            GameObject temp = Instantiate(btnType[0]);
            temp.transform.SetParent(contentArr[0].transform);
            temp.transform.localEulerAngles = Vector3.zero;
            temp.transform.localScale = Vector3.one;
            temp.name = i.ToString();
            temp.transform.Find("mask").gameObject.SetActive(false);
            temp.transform.Find("Text").gameObject.SetActive(false);
            temp.SetActive(true);
        }
    }

    void SetPageIndex()
    {
        // This can run from a network callback after the object was destroyed or deactivated.
        // Unity's overloaded == makes this == null true in that case, so the method returns before
        // touching the UI.
        if (this == null || gameObject == null || !gameObject.activeSelf) return;
        pageText.text = string.Format("/{0}页", PageCount);
        if (gotoInput != null && !(gotoInput.isFocused))
        {
            gotoInput.text = curDisplayPage.ToString();
        }
    }

    /// <summary>
    /// 总页数
    /// </summary>
    int pageCount;
    public int PageCount
    {
        get
        {
            return pageCount;
        }
        private set
        {
            // pageCount keeps the raw value, so it can be 0 when RecordCount is 0. Only the local
            // copy used for the label is raised to 1 below, so 0 still shows as "/1页".
            pageCount = value;
            // One page or fewer disables both navigation buttons. The other branches mirror the
            // curDisplayPage setter, using the new count.
            if (value <= 1)
            {
                value = 1;
                preBtn.interactable = false;
                nextBtn.interactable = false;
            }
            else if (curDisplayPage == 1 && curDisplayPage < value)
            {
                preBtn.interactable = false;
                nextBtn.interactable = true;
            }
            else if (curDisplayPage > 1 && curDisplayPage < value)
            {
                preBtn.interactable = true;
                nextBtn.interactable = true;
            }
            else if (curDisplayPage == value)
            {
                preBtn.interactable = true;
                nextBtn.interactable = false;
            }
            pageText.text = "/" + string.Format("{0}页", value);
            if (!gotoInput.isFocused)
            {
                gotoInput.text = curDisplayPage.ToString();
            }
        }
    }

    /// <summary>
    /// 页面控制按钮状态
    /// </summary>
    void JumpPageBtnState(bool left, bool right)
    {
        preBtn.interactable = left;
        nextBtn.interactable = right;
    }

    /// <summary>
    /// Shows or hides both favourite toggles and their sliding underline together.
    /// </summary>
    bool FavrioutBtnChildState { set { 
            favrioutGroBtn.gameObject.SetActive(value);
            favrioutProBtn.gameObject.SetActive(value);
            favGreenLine.gameObject.SetActive(value);
        }
    }
    public void ReadSuccess()
    {
        // Rebuilds the menu from the cached JSON only when that data serialises differently from
        // the menu now shown. Nothing happens before a menu has been displayed, because
        // myClientMenuData is still null then.
        string json = ReadMenuToLocal(PCController.clientMenuPath);
        GetClientMeunMateResponseData responseData = JsonConvert.DeserializeObject<GetClientMeunMateResponseData>(json);
        if (responseData.Result != null)
        {
            string tempjson = JsonConvert.SerializeObject(responseData.Result);
            if (myClientMenuData == null) return;
            string json2 = JsonConvert.SerializeObject(myClientMenuData);
            // Comparing the serialised text avoids destroying and recreating identical buttons.
            if (tempjson.Equals(json2)) return;
            displayResultData(responseData.Result, ShareMethods.is3D);
        }
    }
    #endregion
    #region ----------初始化和重载方法----------

    /// <summary>
    /// The last list passed to displayResultData. change2D3DViewReloadMenu redraws from it, and
    /// ReadSuccess compares the cached file against it.
    /// </summary>
    private List<ClientMeunData> myClientMenuData;
    private void OnDisable()
    {
        // Clears all product slots and cached pages and hides the list, paging and filter panels
        // whenever the panel is disabled, so reopening starts empty.
        DestroyExitPrefab();
        showItem.SetActive(false);
        pagePanel.SetActive(false);
        filterPanel.SetActive(false);
    }

    public override void Init()
    {
        // Creates placeholder buttons and asks for menu data, which Callback then draws. It
        // registers each LeftSingleBase child by type for OpenSinglePanel and requests company
        // logos while ZFTools.GetCompanyLogoSuccess is non-zero. Finally it wires every button,
        // toggle and input listener. UnityEvent.AddListener adds duplicates, so a second Init call
        // would register each handler twice.
        CreateButtonPool(5);
        if (PCController.pcController != null)
        {
            PCController.pcController.personGetClientMenuMataData(ZFTools.GetCustomerID(), Callback);
        }
        // includeInactive is true, so hidden sub-panels are found as well.
        singleBase = GetComponentsInChildren<LeftSingleBase>(true);
        for (int i = 0; i < singleBase.Length; i++)
        {
            // Keyed by concrete type, so OpenSinglePanel<T> finds a panel only when T is its exact
            // type. Two children of the same type would make Add throw.
            dict.Add(singleBase[i].GetType(), singleBase[i]);
            singleBase[i].Init();
        }
        if (ZFTools.GetCompanyLogoSuccess != 0)
        {
            PCController.pcController.personCompanyLogos(GetLogosCallBack);
        }
        #region 按钮监听
        // Closing the list clears the empty-result text, slides the list out, drops every slot and
        // cached page, and forgets the filter values.
        showBtn.onClick.AddListener(delegate ()
        {
            RecorMsg(1);
            HideProdcutView();
            DestroyExitPrefab();
            ClearFilter();
        });
        filtBtn.onClick.AddListener(FilterView);
        // Returns from the filter panel to the product list without sending a new request. The
        // filter choices only take effect through sureBtn.
        FilterBackBtn.onClick.AddListener(delegate ()
        {
            filterPanel.SetActive(false);
            // Off first if still sliding out, so its opening slide runs again.
            if (!showItem.GetComponent<PanelMoveXEvent>().IsOpen)
                showItem.SetActive(false);
            showItem.SetActive(true);
            pagePanel.SetActive(true);
        });
        // Paging only changes curDisplayPage. The setter moves the list, builds and sends the page
        // request and updates both buttons.
        nextBtn.onClick.AddListener(() =>
        {
            curDisplayPage++;
        });//右移动按钮
        preBtn.onClick.AddListener(() =>
        {
            curDisplayPage--;
        });//左移按钮

        // onValueChanged fires on both on and off, and only turning on acts here. Favourite
        // products clear the slots and set PageCount to 1 before page 1, so the setter accepts the
        // page. PageIndexChange then builds a favourites-only request with no menu ID, because
        // isClickFavriout was set when the favourites menu opened. The underline slides to x = -70
        // over 0.3 s.
        favrioutProBtn.onValueChanged.AddListener(delegate (bool a)
        {
            if (favrioutProBtn.isOn)
            {
                RecordText.text = null;
                isFavrioutZuhe = false;
                DestroyExitPrefab();
                PageCount = 1;
                curDisplayPage = 1;
                favGreenLine.DOLocalMoveX(-70, 0.3f).SetEase(Ease.Flash);
            }

        });//收藏产品
        // Favourite groups set isFavrioutZuhe, which makes PageIndexChange store the page number
        // and call personFavriouAllGroups instead of building a product request. The underline
        // slides to x = 85.4.
        favrioutGroBtn.onValueChanged.AddListener(delegate (bool a)
        {
            if (favrioutGroBtn.isOn)
            {
                RecordText.text = null;
                isFavrioutZuhe = true;
                DestroyExitPrefab();
                PageCount = 1;
                curDisplayPage = 1;
                favGreenLine.DOLocalMoveX(85.4f, 0.3f).SetEase(Ease.Flash);
            }

        });//收藏组合
        // Non-numeric text parses to 0 and takes the alert branch. When the target page is not yet
        // in loadData, every page from the current one (or from 1 when moving back) up to the
        // target is first registered with callAPI false. loadOtherData can then fill those pages
        // in after the target loads. Example: on page 2, jumping to 5 registers pages 2 to 5
        // before page 5 is set.
        gotoInput.onEndEdit.AddListener(delegate (string a)
        {
            int i = 0;
            int.TryParse(gotoInput.text, out i);
            if (i >= 1 && i <= PageCount)
            {
                if (!loadData.ContainsKey(i.ToString()))
                {
                    if (curDisplayPage < i)
                    {
                        for (int j = curDisplayPage; j <= i; j++)
                        {
                            PageIndexChange(j, false);
                        }
                    }
                    else
                    {
                        for (int j = 1; j <= i; j++)
                        {
                            PageIndexChange(j, false);
                        }
                    }
                }
                // Assigning the page triggers the actual request for i through the setter.
                curDisplayPage = i;
            }
            else // 否则弹出提示
            {
                PCController.pcController.showAlertMessage("请输入正确页码", 3);
            }
        });
        resetBtn.onClick.AddListener(ResetFilter);
        sureBtn.onClick.AddListener(FilterSearch);

        // The second and third columns and the filter panel stay hidden until a menu click opens
        // them.
        twoOrThreePanel.SetActive(false);
        threePanel.SetActive(false);
        filterPanel.SetActive(false);
        // onEndEdit fires on submit and also when the field loses focus, so leaving a non-empty
        // box starts a search.
        searchInput.onEndEdit.AddListener(delegate (string n)
        {
            searchEnter();
        });
        // Opens an image picker. ScanImgCallback opens the scan panel with the chosen image only
        // when picking succeeded.
        scanBtn.onClick.AddListener(() =>
        {
            SelectPicturePanel.Instance.OpenDiaogBack(ScanImgCallback);
        });

        backBtn.onClick.AddListener(backBtnAction);
        #endregion
        RecordText.text = "";
        ScrollRect.onValueChanged.AddListener(Offset);

    }
    private void ScanImgCallback(Texture2D texture, string path, bool succeeded) 
    {
        if (succeeded) 
        {
            ScanImagePanel.Open(path, texture);
        }
    }
    private void searchEnter()
    {
        // 搜索
        RecorMsg(1);
        // An empty box only shows an alert. Otherwise haveResult is reset so that SearchCallback
        // decides the empty-result text for this search alone.
        if (!string.IsNullOrEmpty(searchInput.text))
        {
            haveResult = false;
            SearchInputEnd(searchInput.text);
        }
        else
        {
            PCController.pcController.showAlertMessage("请先输入要搜索的内容", 3);
        }
    }
    /// <summary>
    /// 获取公司Logo
    /// </summary>
    private void GetLogosCallBack(bool state, CompanyMiniLogosReponseResultData data)
    {
        // Logo replies can arrive after the manager is destroyed. The Unity null check stops the
        // coroutines from starting on a dead object.
        if (this == null || gameObject == null) return;
        // Logos are downloaded only in scene 0, with one coroutine for each entry
        // ZFTools.CheckLogo returns. Any failed condition, including merely being outside scene 0,
        // shows data.ErrorMessage instead.
        if (state && data.IsOperationSuccess && ZFTools.IsCurrentScene(0) && data.Result != null)
        {
            List<MiniLogosData> temp = ZFTools.CheckLogo(data.Result);
            foreach (var kv in temp)
            {
                StartCoroutine(DownloadLogoData(kv.CompanyID, kv.LogoUrl));
            }
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 2.5f);
        }
    }
    static IEnumerator DownloadLogoData(int id, string url)
    {
        // A static coroutine, but it is started through this instance's StartCoroutine, so
        // StopAllCoroutines here stops it. Each success saves the bytes under the company ID and
        // decrements ZFTools.GetCompanyLogoSuccess. A failed download leaves the counter
        // unchanged, so a later Init still sees it non-zero and asks for logos again.
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            string fileName = Path.GetFileName(url);
            ZFTools.PathWay(id, fileName, www.bytes);
            ZFTools.GetCompanyLogoSuccess -= 1;
        }
    }

    private void Offset(Vector2 offset)
    {

    }

    public override void Update() { }

    void UpdatePage()
    {

    }

    string ReadMenuToLocal(string path)
    {
        // A missing file gives an empty string instead of an exception.
        if (System.IO.File.Exists(path))
        {
            return System.IO.File.ReadAllText(path,System.Text.Encoding.UTF8);
        }
        return string.Empty;
    }


    void OnSelectInput(GameObject go)
    {
        searchInput.placeholder.GetComponent<Text>().text = "";
    }

    private void backBtnAction()
    {
        // The static flag is set before the call, so it is already true while
        // fnClickHomepageLeave3D runs.
        PCController.backExitDesign = true;
        CUserInterface.userInterface.fnClickHomepageLeave3D();
    }

    /// <summary>
    /// 加载场景的时候的按钮
    /// </summary>
    public void LoadScene()
    {
        // Deletes the temporary file at pcTemporaryPath if one exists, then closes the loading
        // panel if it is showing.
        FileInfo fileinfo = new FileInfo(PCController.pcController.pcTemporaryPath);
        if (fileinfo.Exists) // 如果临时文件存在就删除
        {
            fileinfo.Delete();
        }
        if (LoadingPanel.loadingPanel != null && LoadingPanel.loadingPanel.gameObject.activeSelf)
        {
            LoadingPanel.loadingPanel.closeLoading();
        }
    }
    /// <summary>
    /// 关闭所有二级panel
    /// </summary>
    void CloseAllSinglePanel()
    {
        // Calls Close on every LeftSingleBase found in Init, open or not.
        for (int i = 0; i < singleBase.Length; i++)
        {
            singleBase[i].Close();
        }
    }

    /// <summary>
    /// 打开二级panel
    /// </summary>
    public T OpenSinglePanel<T>() where T : LeftSingleBase
    {
        // Only looks the panel up, and callers call Open on the result. A type that was not
        // registered in Init throws KeyNotFoundException.
        return dict[typeof(T)] as T;
    }

    /// <summary>
    /// Builds, at most once, and optionally sends the request for one page. A request already
    /// stored in loadData is reused, so a page's parameters are fixed when it is first built. The
    /// branch order picks the mode: personal menu first, then any active filter value, then a
    /// visible search box, then favourite groups, and finally a plain menu, favourites or
    /// quality-check listing. A completed page is not sent again, and loadOtherData moves on from
    /// it.
    /// </summary>
    void PageIndexChange(int index, bool callAPI = true)
    {
        // Slots for page 1 (or 0) are created by the callbacks when that reply arrives, so only
        // later pages get their slots here.
        if (index != 1)
        {
            createDefGObj(index);
        }

        object currentData = null;
        if (loadData.ContainsKey(index.ToString()))
        {
            currentData = loadData[index.ToString()];
        }

        // Personal mode asks for mini products by the selected level-two and level-three category
        // IDs, using 0 for a level with no selection. The reply goes to ProductCallBack.
        if (isClickPersonal)
        {
            if (currentData == null) // 如果已经有数据并且是加载完的，那就直接显示
            {
                int _tempCurData1 = 0;
                int _tempCurData2 = 0;
                if (curLeftMenuLevel2 != null && curLeftMenuLevel2.data != null)
                {
                    _tempCurData1 = curLeftMenuLevel2.data.ID;
                }
                if (curLeftMenuLevel3 != null && curLeftMenuLevel3.data != null)
                {
                    _tempCurData2 = curLeftMenuLevel3.data.ID;
                }
                var tempData = GetMiniData(_tempCurData1, _tempCurData2, index);
                // Remove then Add overwrites the null placeholder left by the curDisplayPage
                // setter.
                loadData.Remove(index.ToString());
                loadData.Add(index.ToString(), tempData);
                currentData = loadData[index.ToString()];
            }
            if (callAPI)
            {
                // Nothing is sent while another request is running. That reply's callback runs
                // loadOtherData afterwards and can reach this page then.
                if (!beginLoad && !(loadCompletePages.Contains(index.ToString())))
                {
                    beginLoad = true;
                    PCController.pcController.personGetCustomerMiniProducts(currentData as GetCustomerMiniProductsRequestData, ProductCallBack);
                }
                else if (!beginLoad && loadCompletePages.Contains(index.ToString()))
                {
                    loadOtherData(index.ToString());
                }
            }
        }
        else
        {
            // Any non-empty filter value selects the filtered request. Values of "全部" are turned
            // into empty strings first, so they are sent as empty values.
            if (!filtBrand.Equals("") || !filtMaterail.Equals("") || !filtStyle.Equals("") || filtExtra.Count > 0)
            {
                if (currentData == null)
                {
                    filtBrand = filtBrand.Equals("全部") ? "" : filtBrand;
                    filtMaterail = filtMaterail.Equals("全部") ? "" : filtMaterail;
                    filtStyle = filtStyle.Equals("全部") ? "" : filtStyle;

                    if (filtExtra.Count > 0)
                    {
                        // A single extra filter whose first value is "全部" is replaced by null, and
                        // null is what the request then carries.
                        filtExtra = filtExtra[0].Values[0].Equals("全部") ? null : filtExtra;
                    }

                    // Filtered requests always use the current menu's ID and never the favourites
                    // flag. IsProduct true sends the reply to ProductCallBack.
                    var tempData = GetData(currentLeftMenu.data.ID, "", index, false, filtBrand, filtMaterail, filtStyle, filtExtra);
                    loadData.Remove(index.ToString());
                    loadData.Add(index.ToString(), tempData);
                    currentData = loadData[index.ToString()];
                }
                if (callAPI)
                {
                    if (!beginLoad && !(loadCompletePages.Contains(index.ToString())))
                    {
                        beginLoad = true;
                        personGetProducts(currentData as GetProductsRequestData, true);
                    }
                    else if (!beginLoad && loadCompletePages.Contains(index.ToString()))
                    {
                        loadOtherData(index.ToString());
                    }
                }
            }
            else
            {
                // The search box becomes visible only through ShowSearchPanel, so its visibility
                // marks search mode. The text is read when the page's request is first built, no
                // menu ID is sent, and replies go to SearchCallback.
                if (searchInput.gameObject.activeSelf)
                {
                    if (currentData == null)
                    {
                        string key = searchInput.text;
                        var tempData = GetData(null, key, index, isClickFavriout);
                        loadData.Remove(index.ToString());
                        loadData.Add(index.ToString(), tempData);
                        currentData = loadData[index.ToString()];
                    }
                    if (callAPI)
                    {
                        if (!beginLoad && !(loadCompletePages.Contains(index.ToString())))
                        {
                            beginLoad = true;
                            personGetProducts(currentData as GetProductsRequestData, false);
                        }
                        else if (!beginLoad && loadCompletePages.Contains(index.ToString()))
                        {
                            loadOtherData(index.ToString());
                        }
                    }
                }
                else
                {
                    // Favourite groups store just the page number. FavrioutZuHeCallBack fills
                    // every page from the single reply and marks them all done.
                    if (isFavrioutZuhe)
                    {
                        if (currentData == null)
                        {
                            loadData.Remove(index.ToString());
                            loadData.Add(index.ToString(), index);
                            currentData = loadData[index.ToString()];
                        }

                        if (callAPI)
                        {
                            if (!beginLoad && !(loadCompletePages.Contains(index.ToString())))
                            {
                                beginLoad = true;
                                // currentData is the boxed int stored above, and it is read back
                                // through its string form.
                                int temp = int.Parse(currentData.ToString());
                                PCController.pcController.personFavriouAllGroups(temp, FavrioutZuHeCallBack);
                            }
                            else if (!beginLoad && loadCompletePages.Contains(index.ToString()))
                            {
                                loadOtherData(index.ToString());
                            }
                        }
                    }
                    else
                    {
                        // Favourites and quality-check listings span all menus with a null menu
                        // ID. Otherwise the current menu's ID narrows the list.
                        int? searchId = 0;
                        if (isClickFavriout || isClickModelTest)
                        {
                            searchId = null;
                        }
                        else
                        {
                            searchId = currentLeftMenu.data.ID;
                        }

                        if (currentData == null)
                        {
                            var tempData = GetData(searchId, "", index, isClickFavriout);
                            loadData.Remove(index.ToString());
                            loadData.Add(index.ToString(), tempData);
                            currentData = loadData[index.ToString()];
                        }
                        if (callAPI)
                        {
                            if (!beginLoad && !(loadCompletePages.Contains(index.ToString())))
                            {
                                beginLoad = true;

                                GetProductsRequestData request = currentData as GetProductsRequestData;
                                // The flag is written into the stored request, so a later resend
                                // of this page keeps it.
                                if (isClickModelTest) { request.IsOnlyPendingProductModelTest = true; }
                                personGetProducts(request, true);

                            }
                            else if (!beginLoad && loadCompletePages.Contains(index.ToString()))
                            {
                                loadOtherData(index.ToString());
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 打开panel
    /// </summary>
    public override void Open(string str = "")
    {
        // Every opening hides the product list, paging, filter and scan panels, leaving only the
        // menu. FirstPanel is shown only while the solution library is not open.
        base.Open(str);
        showItem.SetActive(false);
        pagePanel.SetActive(false);
        filterPanel.SetActive(false);
        ScanImagePanel.gameObject.SetActive(false);


        FirstPanel.SetActive(!ShareMethods.isOpenSolutionLibrary);


    }

    public void change2D3DViewReloadMenu(bool isDisplay3D)
    {
        // CloseActivityPanel runs first, while curLeftMenuLevel1 still points at a live button,
        // because displayResultData then destroys every menu button. The stored data is then
        // redrawn with the Scope rules for the new view.
        CloseActivityPanel();
        displayResultData(myClientMenuData, isDisplay3D);
    }
    private void displayResultData(List<ClientMeunData> clientMenuData, bool isDisplay3D)
    {
        // A null list keeps both the current buttons and the stored data.
        if (clientMenuData == null) return;
        myClientMenuData = clientMenuData;

        // Destroy is deferred until the end of the frame, so the old children are still present
        // while the new buttons are added beside them.
        for (int i = 0; i < contentArr.Length; i++)
        { // 移除所有菜单项
            if (contentArr[i] == null) continue;
            for (int j = contentArr[i].transform.childCount - 1; j >= 0; j--)
            {
                if (contentArr[i].transform.GetChild(j) == null) continue;
                Destroy(contentArr[i].transform.GetChild(j).gameObject);
            }
        }
        GameObject temp = null;
        // Quality checkers get an extra first button named "tester", which CloseActivityPanel uses
        // to tell it apart. It takes the TopBg style, so the i == 0 menu item below does not.
        if (ZFTools.IsProductModerTester)
        {
            GameObject temp3 = Instantiate(btnType[0]);
            temp3.transform.SetParent(contentArr[0].transform);
            temp3.transform.localEulerAngles = Vector3.zero;
            temp3.transform.localScale = Vector3.one;
            temp3.name = "tester";
            temp3.SetActive(true);
            temp3.GetComponentInChildren<Text>().text = "质 检";
            temp3.transform.Find("Image1").GetComponent<Image>().sprite = ModelTesterIcon;
            temp3.GetComponent<Image>().sprite = TopBg;
            temp3.transform.GetChild(0).GetComponent<Image>().sprite = TopBg;
            temp3.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                //质检
                OnClickModelTest(temp3);
            });
        }
        for (int i = 0; i < clientMenuData.Count; i++) // 一级选项菜单
        {
            // Scope filters items by view. In 3D, items with Scope 1 or 3 are skipped, and in 2D
            // those with Scope 0 or 3 are skipped, so Scope 3 items never get a button here.
            if (isDisplay3D)
            {
                if (clientMenuData[i].Scope == 1)
                {
                    continue;
                }
                else if (clientMenuData[i].Scope == 3)
                {
                    continue;
                }
            }
            else
            {
                if (clientMenuData[i].Scope == 0)
                {
                    continue;
                }
                else if (clientMenuData[i].Scope == 3)
                {
                    continue;
                }
            }
            GameObject btn;
            // Both branches use the same prefab. Only display types other than 1 call Close on the
            // new button's LeftMenuCtor.
            if (clientMenuData[i].TitleDisplayType == 1)
            {
                btn = Instantiate(btnType[0]);
            }
            else
            {
                btn = Instantiate(btnType[0]);
                btn.GetComponent<LeftMenuCtor>().Close();
            }
            if (contentArr[0] == null) continue;
            btn.transform.SetParent(contentArr[0].transform);
            btn.transform.localEulerAngles = Vector3.zero;
            btn.transform.localScale = Vector3.one;
            // The button is named by its index in the full list, so items skipped for their Scope
            // leave gaps in the names.
            btn.name = i.ToString();
            btn.SetActive(true);

            // Titles longer than four characters are cut to their first four, so a six-character
            // title shows only its first four characters.
            if (clientMenuData[i].Title.Length > 4)
            { // 标题太长时字体变小，显示4个字
                btn.GetComponentInChildren<Text>().text = clientMenuData[i].Title.Substring(0, 4);
            }
            else
            {
                btn.GetComponentInChildren<Text>().text = clientMenuData[i].Title;
            }
            // An item titled "拼花", with or without the inner space, is created but hidden. It
            // never becomes temp, so it can't receive the last-button style.
            if (clientMenuData[i].Title.Equals("拼花") || clientMenuData[i].Title.Equals("拼 花"))
            { // 隐藏拼花
                btn.SetActive(false);
            }
            else
            {
                // temp ends up as the last visible button, which gets DownBg after the loop.
                temp = btn; // 判断是第几个选项
            }
            btn.GetComponent<LeftMenuCtor>().data = clientMenuData[i];
            btn.GetComponent<LeftMenuCtor>().selectState = false;
            // Display type 1 shows the downloaded selected-title image in the button's Image1
            // child.
            if (btn.GetComponent<LeftMenuCtor>().data.TitleDisplayType == 1)
            {
                DownLoadUIManger.Instance.DownLoadTexture(btn.GetComponent<LeftMenuCtor>().data.TitleSelectedImageUrl, btn.transform.Find("Image1").GetComponent<Image>());
            }
            // i is the index in the full list, so when item 0 is skipped for its Scope, no button
            // receives TopBg.
            if ((i == 0) && !ZFTools.IsProductModerTester)
            { // 第一个选项特殊显示
                btn.GetComponent<Image>().sprite = TopBg;
                btn.transform.GetChild(0).GetComponent<Image>().sprite = TopBg;
            }
            // btn is a fresh variable on each pass, so each listener captures its own button.
            btn.GetComponent<Button>().onClick.AddListener(delegate ()
            { // 添加点击事件
                OnClickLevel1(btn);
            });
        }
        //给最后一个上色
        if (temp != null)
        { // 判断是第几个选项
            temp.GetComponent<Image>().sprite = DownBg;
            temp.transform.GetChild(0).GetComponent<Image>().sprite = DownBg;
        }
    }

    // 点击一级菜单，并生成二级菜单;并且关闭所有子集的子集
    public void clickedMenuLevel1(GameObject item)
    {
        // Toggles a level-one item open or closed. Deeper columns are emptied first, and clicking
        // the item that is already open only deselects it and hides everything. Otherwise its
        // children become level-two buttons: SubCategorys in personal mode, SubMenus otherwise.
        // MineNoBtn stands in when a personal item has no categories.
        ClientMeunData temp = item.GetComponent<LeftMenuCtor>().data;
        // Containers from Level + 1 upward are emptied. For example, Level 0 with three containers
        // empties indices 1 and 2.
        if (temp.Level + 1 < contentArr.Length)
        {
            for (int j = temp.Level + 1; j < contentArr.Length; j++)
            { // 移除所有子菜单
                for (int i = contentArr[j].transform.childCount - 1; i >= 0; i--)
                { // 移除当前菜单所有子菜单
                    Destroy(contentArr[j].transform.GetChild(i).gameObject);
                }
            }
        }
        //显示
        curLeftMenuLevel2 = null;
        curLeftMenuLevel3 = null;
        // The same ID as the open item means a second click, which closes the item.
        if (curLeftMenuLevel1 != null && curLeftMenuLevel1.data != null && curLeftMenuLevel1.data.ID == temp.ID)
        { // 隐藏
            curLeftMenuLevel1 = null; // 当前一级菜单赋值为null
            item.GetComponent<LeftMenuCtor>().selectState = false;
            HidePanel();
            return;
        }
        // HidePanel also destroys every product slot and clears both caches before the new column
        // opens.
        HidePanel();
        twoOrThreePanel.SetActive(true);
        if (curLeftMenuLevel1 != null)
        {
            curLeftMenuLevel1.selectState = false;
        }

        curLeftMenuLevel1 = item.GetComponent<LeftMenuCtor>();
        curLeftMenuLevel1.selectState = true;

        GameObject gg = null; // 默认选择菜单项
        if (isClickPersonal && temp.SubCategorys != null && temp.SubCategorys.Count > 0)
        {
            for (int i = 0; i < temp.SubCategorys.Count; i++)
            { // 生产新菜单
                GameObject btn = Instantiate(btnType[1]);
                btn.transform.SetParent(contentArr[1].transform);
                btn.transform.localEulerAngles = Vector3.zero;
                btn.transform.localScale = Vector3.one;
                btn.name = i.ToString();
                btn.SetActive(true);
                btn.GetComponentInChildren<Text>().text = temp.SubCategorys[i].Title;
                btn.GetComponent<LeftMenuCtor>().data = temp.SubCategorys[i]; // 赋值数据
                btn.GetComponent<Button>().onClick.AddListener(delegate ()
                { // 添加点击事件
                    OnClickLevel2(btn);
                });
                if (i == 0)
                {
                    gg = btn;
                }
            }
        }
        else
        {
            if (isClickPersonal)
            {
                if (temp.SubCategorys == null || temp.SubCategorys.Count == 0)
                {
                    GameObject noItemBtn = Instantiate(MineNoBtn);
                    noItemBtn.transform.SetParent(contentArr[1].transform);
                    noItemBtn.transform.localEulerAngles = Vector3.zero;
                    noItemBtn.transform.localScale = Vector3.one;
                    return;
                }
            }
            // Only non-personal items reach this loop, because personal items without categories
            // returned above.
            for (int i = 0; i < temp.SubMenus.Count; i++)
            { // 生产新菜单
                GameObject btn = Instantiate(btnType[1]);
                btn.transform.SetParent(contentArr[1].transform);
                btn.transform.localEulerAngles = Vector3.zero;
                btn.transform.localScale = Vector3.one;
                btn.name = i.ToString();
                btn.SetActive(true);
                btn.GetComponentInChildren<Text>().text = temp.SubMenus[i].Title;
                btn.GetComponent<LeftMenuCtor>().data = temp.SubMenus[i]; // 赋值数据
                btn.GetComponent<Button>().onClick.AddListener(delegate ()
                { // 添加点击事件
                    OnClickLevel2(btn);
                });
                if (i == 0)
                {
                    gg = btn;
                }
            }
        }

        // gg is the first new level-two button. When its ProcessType is not 1 it becomes
        // curLeftMenuLevel2 without a click, so personal requests already carry its ID. threePanel
        // stays hidden in either case.
        if (gg != null && gg.GetComponent<LeftMenuCtor>() != null && gg.GetComponent<LeftMenuCtor>().data != null)
        {
            if (gg.GetComponent<LeftMenuCtor>().data.ProcessType == 1)
            {
                threePanel.SetActive(false);
            }
            else curLeftMenuLevel2 = gg.GetComponent<LeftMenuCtor>();
            threePanel.SetActive(false);
        }
    }

    // 点击二级菜单
    public void clickedMenuLevel2(GameObject item)
    {
        // Opens the third column for a level-two item that has children. Clicking the item already
        // selected returns early and keeps its children. Otherwise deeper containers are emptied
        // and the children become level-three buttons with 18-point text, taken from SubCategorys
        // in personal mode when present and from SubMenus otherwise.
        threePanel.SetActive(true);
        ClientMeunData temp = item.GetComponent<LeftMenuCtor>().data;
        if (curLeftMenuLevel2 != null && curLeftMenuLevel2.data.ID == temp.ID)
        {
            return;
        }
        curLeftMenuLevel3 = null;
        if (temp.Level + 1 < contentArr.Length)
        {
            for (int j = temp.Level + 1; j < contentArr.Length; j++)
            { // 移除所有子菜单
                for (int i = contentArr[j].transform.childCount - 1; i >= 0; i--)
                { // 移除当前菜单所有子菜单
                    Destroy(contentArr[j].transform.GetChild(i).gameObject);
                }
            }
        }
        if (curLeftMenuLevel2 != null)
        {
            // The bool Level on LeftMenuCtor is used at this level the way selectState is used at
            // level one: it is switched off on the old choice and on for the new one.
            curLeftMenuLevel2.Level = false;
        }
        curLeftMenuLevel2 = item.GetComponent<LeftMenuCtor>();
        curLeftMenuLevel2.Level = true;
        threePanel.SetActive(true);
        if (isClickPersonal && temp.SubCategorys != null && temp.SubCategorys.Count > 0)
        {
            for (int i = 0; i < temp.SubCategorys.Count; i++)
            { // 生产新菜单
                GameObject btn = Instantiate(btnType[2]);
                btn.transform.SetParent(contentArr[2].transform);
                btn.transform.localEulerAngles = Vector3.zero;
                btn.transform.localScale = Vector3.one;
                btn.name = i.ToString();
                btn.SetActive(true);
                btn.GetComponentInChildren<Text>().fontSize = 18;
                btn.GetComponentInChildren<Text>().text = temp.SubCategorys[i].Title;
                btn.GetComponent<LeftMenuCtor>().data = temp.SubCategorys[i]; // 赋值数据
                btn.GetComponent<Button>().onClick.AddListener(delegate ()
                { // 添加点击事件
                    OnClickLevel3(btn);
                });
            }
        }
        else
        {
            for (int i = 0; i < temp.SubMenus.Count; i++)
            { // 生产新菜单
                GameObject btn = Instantiate(btnType[2]);
                btn.transform.SetParent(contentArr[2].transform);
                btn.transform.localEulerAngles = Vector3.zero;
                btn.transform.localScale = Vector3.one;
                btn.name = i.ToString();
                btn.SetActive(true);
                btn.GetComponentInChildren<Text>().fontSize = 18;
                btn.GetComponentInChildren<Text>().text = temp.SubMenus[i].Title;
                btn.GetComponent<LeftMenuCtor>().data = temp.SubMenus[i]; // 赋值数据
                btn.GetComponent<Button>().onClick.AddListener(delegate ()
                { // 添加点击事件
                    OnClickLevel3(btn);
                });
            }
        }
    }

    /// <summary>
    /// 获取菜单数据回调
    /// </summary>
    /// <param name="state">true 成功</param>
    /// <param name="data">返回数据</param>
    private void Callback(bool state, GetClientMeunMateResponseData data)
    {
        // Menu replies are ignored in scene 0. A successful reply is saved through
        // ZFTools.SaveLeftMenuTxt before the buttons are drawn for the current 2D/3D mode.
        if (ZFTools.IsCurrentScene(0)) return;
        if (data.IsOperationSuccess)
        {
            ZFTools.SaveLeftMenuTxt(JsonConvert.SerializeObject(data));
            displayResultData(data.Result, ShareMethods.is3D);
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 2.5f);
        }
    }

    public void OnClickLevel1(GameObject item)
    {
        #region MyRegion
        // Resets paging and every mode flag first, so that only the branches below decide the
        // mode. Assigning 0 goes through the setter's out-of-range branch and empties both caches.
        curDisplayPage = 0;
        loadData.Clear();
        loadCompletePages.Clear();
        RecordText.text = "";
        isClickPersonal = false;
        isClickFavriout = false;
        isFavrioutZuhe = false;
        isClickModelTest = false;
        // Closes the enlarged product preview if it is showing.
        if (BiggerShow.activeSelf)
        {
            BiggerShow.GetComponent<BigShowEnterOrExit>().EnterIn = false;
            BiggerShow.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
        }
        showBtn.gameObject.SetActive(true);
        filtBtn.gameObject.SetActive(true);
        text.gameObject.SetActive(true);
        searchBtn.gameObject.SetActive(false);
        searchInput.gameObject.SetActive(false);

        if (ScanImagePanel.gameObject.activeSelf)
        {
            ScanImagePanel.Close();
        }

        currentLeftMenu = item.GetComponent<LeftMenuCtor>();
        // Personal mode is recognised only by the title "我的", with or without the space.
        if (currentLeftMenu.data.Title.Equals("我 的") || currentLeftMenu.data.Title.Equals("我的"))
        {
            isClickPersonal = true;
        }
        #endregion
        // Items with children, and the personal item, open the second column and hide the
        // favourites toggles. No product list is loaded at this point.
        if (item.GetComponent<LeftMenuCtor>().data.ProcessType == 1 || isClickPersonal)
        { // 当前选项包含子选项
            clickedMenuLevel1(item);
            favrioutGroBtn.gameObject.SetActive(false);
            favrioutProBtn.gameObject.SetActive(false);
            favGreenLine.gameObject.SetActive(false);
            return;
        }
        else if (curLeftMenuLevel1 != null)
        { // 移除所有菜单
            // Another level-one item was open, so the selection moves and its products are
            // cleared. Clicking the open item again deselects it and hides all panels.
            if (curLeftMenuLevel1 != currentLeftMenu)
            {
                currentLeftMenu.selectState = true;
                curLeftMenuLevel1.selectState = false;
                curLeftMenuLevel1 = currentLeftMenu;
                CloseAllSinglePanel();
                DestroyExitPrefab();
            }
            else
            {
                currentLeftMenu.selectState = false;
                curLeftMenuLevel1 = null;
                HideOthers();
                CloseAllSinglePanel();
            }
        }
        else
        {
            curLeftMenuLevel1 = currentLeftMenu;
            currentLeftMenu.selectState = true;
        }
        // Nothing more happens when the click only closed the item.
        if (curLeftMenuLevel1 != null)
        {
            filtBtn.gameObject.SetActive(true);
            showBtn.gameObject.SetActive(true);
            if (currentLeftMenu.data.Type == 0) // 搜索
            {
                ShowSearchPanel();
            }
            else if (currentLeftMenu.data.Type == 2) // 活动搭配
            {
                HidePanel();
                // Type 2 hides every panel and then opens the AIRoomPanel found by the dict
                // lookup.
                OpenSinglePanel<AIRoomPanel>().Open();
            }
            else if (currentLeftMenu.data.Type == 1) // 收藏
            {
                // Favourites reset PageCount before the toggle is set. If favrioutProBtn was off,
                // turning it on fires its listener, which loads page 1. The closing assignment of
                // page 1 then runs PageIndexChange again, and that call reuses the stored request.
                PageCount = 1;
                DestroyExitPrefab();
                // isClickFavriout makes the listing favourites-only and sends it with no menu ID.
                isClickFavriout = true;
                twoOrThreePanel.SetActive(true);
                // Off first if still sliding out, so its opening slide runs again.
                if (!showItem.GetComponent<PanelMoveXEvent>().IsOpen)
                    showItem.SetActive(false);
                showItem.SetActive(true);
                pagePanel.SetActive(true);
                text.text = "";
                favrioutGroBtn.gameObject.SetActive(true);
                favrioutProBtn.gameObject.SetActive(true);
                favrioutProBtn.isOn = true;
                favGreenLine.gameObject.SetActive(true);
                filtBtn.gameObject.SetActive(false);
                showBtn.gameObject.SetActive(false);
                curDisplayPage = 1;
            }
            else if (currentLeftMenu.data.Type == 3) // 点击搜索（暂不可用）
            {
                return;
            }
            else
            {
                twoOrThreePanel.SetActive(true);
                // Off first if still sliding out, so its opening slide runs again.
                if (!showItem.GetComponent<PanelMoveXEvent>().IsOpen)
                    showItem.SetActive(false);
                showItem.SetActive(true);
                pagePanel.SetActive(true);
                filtBtn.gameObject.SetActive(true);
                showBtn.gameObject.SetActive(true);
                text.text = item.GetComponent<LeftMenuCtor>().data.Title;
                currentLeftMenu = item.GetComponent<LeftMenuCtor>();
                // Filter values survive only when returning to the menu they were confirmed for.
                if (tempMenuCtor == null || tempMenuCtor != currentLeftMenu)
                {
                    ClearFilter();
                }
                // Turns "全部" into empty values the same way PageIndexChange does.
                if (!filtBrand.Equals("") || !filtMaterail.Equals("") || !filtStyle.Equals("") || filtExtra.Count > 0)
                {
                    filtBrand = filtBrand.Equals("全部") ? "" : filtBrand;
                    filtMaterail = filtMaterail.Equals("全部") ? "" : filtMaterail;
                    filtStyle = filtStyle.Equals("全部") ? "" : filtStyle;
                    if (filtExtra.Count > 0)
                    {
                        filtExtra = filtExtra[0].Values[0].Equals("全部") ? null : filtExtra;
                    }

                }
                CloseAllSinglePanel();
                // PageCount is set to 1 before page 1 so that the setter's 1..PageCount check
                // accepts it. The real count comes from the reply.
                PageCount = 1;
                curDisplayPage = 1;
            }




        }


    }

    public void OnClickLevel2(GameObject item)
    {
        // Clears the caches and paging before anything else. Items with children (ProcessType 1)
        // only open the third column, while leaf items load their own product list.
        loadData.Clear();
        loadCompletePages.Clear();
        curDisplayPage = 0;
        LeftMenuCtor temp2 = item.GetComponent<LeftMenuCtor>();
        if (item.GetComponent<LeftMenuCtor>().data.ProcessType == 1)
        {// 当前选项包含子选项点击二级菜单(本设计显示个人菜单)
            clickedMenuLevel2(item);
            curLeft22 = null;
        }
        else
        {
            // The filter button is hidden in personal mode, where requests are made by category
            // IDs rather than filter values.
            filtBtn.gameObject.SetActive(!isClickPersonal);
            showBtn.gameObject.SetActive(true);
            DestroyExitPrefab();
            // Setting PageCount to 1 first keeps the later assignment of page 1 within range.
            PageCount = 1;

            if (curLeftMenuLevel2 != null)
            {
                curLeftMenuLevel2.Level = false;
                temp2.Level = true;
                curLeftMenuLevel2 = temp2;
            }
            else
            {
                curLeftMenuLevel2 = temp2;
                temp2.Level = true;
            }
            threePanel.SetActive(false);
            currentLeftMenu = item.GetComponent<LeftMenuCtor>();
            if (tempMenuCtor == null || tempMenuCtor != currentLeftMenu)
            {
                ClearFilter();
            }
            // The request goes out as soon as page 1 is set, and the list panel is activated
            // afterwards.
            curDisplayPage = 1;
            text.text = item.GetComponent<LeftMenuCtor>().data.Title;
            // Off first if still sliding out, so its opening slide runs again.
            if (!showItem.GetComponent<PanelMoveXEvent>().IsOpen)
                showItem.SetActive(false);
            showItem.SetActive(true);
            pagePanel.SetActive(true);
        }
    }

    public void OnClickLevel3(GameObject item)
    {
        // 点击三级菜单(本设计只相应三级左工具条)
        DestroyExitPrefab();
        // Level-three leaf click: clears the slots, sets PageCount to 1 so page 1 is in range, and
        // records the item as both currentLeftMenu and curLeftMenuLevel3. The level-three item's
        // ID then enters personal requests as CategoryCID.
        PageCount = 1;
        loadData.Clear();
        loadCompletePages.Clear();

        filtBtn.gameObject.SetActive(!isClickPersonal);
        showBtn.gameObject.SetActive(true);
        currentLeftMenu = item.GetComponent<LeftMenuCtor>();
        curLeftMenuLevel3 = item.GetComponent<LeftMenuCtor>();
        if (tempMenuCtor == null || tempMenuCtor != currentLeftMenu)
        {
            ClearFilter();
        }
        // Both branches load page 1 and show the list. The filter branch only converts "全部" first,
        // which PageIndexChange would also do.
        if (!filtBrand.Equals("") || !filtMaterail.Equals("") || !filtStyle.Equals("") || filtExtra.Count > 0)
        {
            filtBrand = filtBrand.Equals("全部") ? "" : filtBrand;
            filtMaterail = filtMaterail.Equals("全部") ? "" : filtMaterail;
            filtStyle = filtStyle.Equals("全部") ? "" : filtStyle;
            if (filtExtra.Count > 0)
            {
                filtExtra = filtExtra[0].Values[0].Equals("全部") ? null : filtExtra;
            }
            curDisplayPage = 1;
            // Off first if still sliding out, so its opening slide runs again.
            if (!showItem.GetComponent<PanelMoveXEvent>().IsOpen)
                showItem.SetActive(false);
            showItem.SetActive(true);
            pagePanel.SetActive(true);

        }
        else
        {
            curDisplayPage = 1;
            if (!showItem.GetComponent<PanelMoveXEvent>().IsOpen)
                showItem.SetActive(false);
            showItem.SetActive(true);
            pagePanel.SetActive(true);
        }
        text.text = item.GetComponent<LeftMenuCtor>().data.Title;
    }

    /// <summary>
    /// 刷新质检
    /// </summary>
    public void RefreshModelTest()
    {
        // Keeps the mode flags, drops every slot and cached page, and loads page 1 again with
        // PageCount 1 so that the page is in range.
        DestroyExitPrefab();
        PageCount = 1;
        loadData.Clear();
        loadCompletePages.Clear();
        curDisplayPage = 1;
    }
    /// <summary>
    /// 点击模型测试菜单
    /// </summary>
    public void OnClickModelTest(GameObject item)
    {
        // Quality-check mode makes PageIndexChange send a request with no menu ID and
        // IsOnlyPendingProductModelTest set. Through GetData the results are also sorted
        // ascending.
        isClickPersonal = false;
        isClickFavriout = false;
        isFavrioutZuhe = false;
        isClickModelTest = true;
        // HidePanel runs before the toggle check, so a second click on the open tester button just
        // leaves everything closed.
        HidePanel();
        if (curLeftMenuLevel1 != null && curLeftMenuLevel1 == item.GetComponent<LeftMenuCtor>())
        { // 移除所有菜单
            curLeftMenuLevel1 = null;
            item.GetComponent<LeftMenuCtor>().selectState = false;
            return;
        }
        currentLeftMenu = item.GetComponent<LeftMenuCtor>();
        // Moves the level-one selection to the tester button and closes any open sub-panels.
        if (curLeftMenuLevel1 != null)
        {
            if (curLeftMenuLevel1 != currentLeftMenu)
            {
                currentLeftMenu.selectState = true;
                curLeftMenuLevel1.selectState = false;
                curLeftMenuLevel1 = currentLeftMenu;
                CloseAllSinglePanel();
            }
            else
            {
                currentLeftMenu.selectState = false;
                curLeftMenuLevel1 = null;
                HideOthers();
                CloseAllSinglePanel();
            }
        }
        else
        {
            curLeftMenuLevel1 = currentLeftMenu;
            currentLeftMenu.selectState = true;
        }
        DestroyExitPrefab();
        PageCount = 1;
        loadData.Clear();
        loadCompletePages.Clear();
        filtBtn.gameObject.SetActive(false);
        showBtn.gameObject.SetActive(false);
        favrioutGroBtn.gameObject.SetActive(false);
        favrioutProBtn.gameObject.SetActive(false);
        favGreenLine.gameObject.SetActive(false);
        text.gameObject.SetActive(true);
        searchBtn.gameObject.SetActive(false);
        searchInput.gameObject.SetActive(false);
        text.text = "质 检";
        currentLeftMenu = item.GetComponent<LeftMenuCtor>();
        if (tempMenuCtor == null || tempMenuCtor != currentLeftMenu)
        {
            ClearFilter();
        }
        // Both branches load page 1 and show the list; the filter branch first turns "全部" into
        // empty values.
        if (!filtBrand.Equals("") || !filtMaterail.Equals("") || !filtStyle.Equals("") || filtExtra.Count > 0)
        {
            filtBrand = filtBrand.Equals("全部") ? "" : filtBrand;
            filtMaterail = filtMaterail.Equals("全部") ? "" : filtMaterail;
            filtStyle = filtStyle.Equals("全部") ? "" : filtStyle;
            if (filtExtra.Count > 0)
            {
                filtExtra = filtExtra[0].Values[0].Equals("全部") ? null : filtExtra;
            }
            curDisplayPage = 1;
            showItem.SetActive(true);
            pagePanel.SetActive(true);
        }
        else
        {
            curDisplayPage = 1;
            showItem.SetActive(true);
            pagePanel.SetActive(true);
        }
    }

    /// <summary>
    /// 点击模型显示搜索栏
    /// </summary>
    private void ShowSearchPanel()
    {
        // Opens an empty list with the search box, and no request is sent until searchEnter. The
        // name label, filter, close and favourites controls are hidden. The visible search box is
        // what switches PageIndexChange into search mode.
        HidePanel();
        twoOrThreePanel.SetActive(true);
        showItem.SetActive(true);
        searchBtn.gameObject.SetActive(true);
        searchInput.gameObject.SetActive(true);
        showBtn.gameObject.SetActive(false);
        filtBtn.gameObject.SetActive(false);
        text.gameObject.SetActive(false);
        favrioutGroBtn.gameObject.SetActive(false);
        favrioutProBtn.gameObject.SetActive(false);
        favGreenLine.gameObject.SetActive(false);
    }
    /// <summary>
    /// 搜索按钮点击时调用（默认值在第一个）
    /// </summary>
    private void SearchInputEnd(string value)
    {
        // The passed text is not used here. Setting page 1 makes PageIndexChange read
        // searchInput.text itself and send it through SearchCallback, provided no filter value is
        // set.
        DestroyExitPrefab();
        PageCount = 1;
        curDisplayPage = 1;
    }
    private void SearchCallback(bool state, GetProductDetailsResponseData data)
    {
        // Replies that arrive in scene 0 are dropped without touching the UI or beginLoad.
        if (ZFTools.IsCurrentScene(0))
        {
            return;
        }
        // haveResult only ever turns true here. searchEnter resets it before each new search.
        if (data != null && data.Result != null && data.Result.Products != null && data.Result.Products.Count > 0)
        {
            haveResult = true;
        }

        proLoadingImageGObj.SetActive(false);
        RecorMsg(haveResult ? 1 : 0);

        // userInfoStr carries the page number as its first "_"-separated part, and a missing
        // string means page "0".
        string indexStr = "0";
        if (!string.IsNullOrEmpty(data.userInfoStr))
        {
            string[] tempUserInfos = data.userInfoStr.Split('_');
            if (tempUserInfos.Length >= 2)
            {
                indexStr = tempUserInfos[0];
            }
            else
            {
                indexStr = tempUserInfos[0];
            }
        }
        // Slots for page 0 or 1 are made now, because PageIndexChange skipped page 1.
        if (int.Parse(indexStr) <= 1)
        {
            createDefGObj(int.Parse(indexStr));
        }
        // The count test holds for any list, so success depends on state and IsOperationSuccess.
        if (state && data.IsOperationSuccess && data.Result.Products.Count >= 0)
        {
            // The reply is applied only to a page that is still wanted (a non-null loadData entry)
            // and not yet done. A reply arriving after DestroyExitPrefab emptied loadData is
            // ignored.
            if (!loadCompletePages.Contains(indexStr) && loadData.ContainsKey(indexStr) && loadData[indexStr] != null)
            {
                loadCompletePages.Add(indexStr);
                pagePanel.SetActive(true);
                // Ten items per page, so RecordCount 23 gives CeilToInt(2.3) = 3 pages.
                PageCount = Mathf.CeilToInt(data.Result.RecordCount / 10.0f);
                PCDatabase.pcDatabase.insertProductByServiceResponseDatas(data.Result.Products);
                bool _DisplayLogoOnDesign = true;
                _DisplayLogoOnDesign = PCController.DisplayLogoOnDesign;
                // Slot i receives product i. Slots past the product count are hidden, so 3
                // products on the last page hide slots 3 to 9.
                for (int i = 0; i < 10; i++)
                {
                    GameObject _go = null;
                    if (ProductParent.Find(indexStr + "_" + i.ToString()) != null)
                    {
                        _go = ProductParent.Find(indexStr + "_" + i.ToString()).gameObject;
                        if (i < data.Result.Products.Count)
                        {
                            // The product ID and the button image URL are stored as the names of
                            // two children under recordID.
                            _go.transform.Find("recordID").Find("ID").name = data.Result.Products[i].ID.ToString();
                            _go.transform.Find("recordID").Find("ButtonImageUrl").name = data.Result.Products[i].ButtonImageUrl;
                            Image image = _go.transform.Find("Image").GetComponent<Image>();
                            if (data.Result.Products[i].ButtonImageUrl != null && gameObject.activeSelf)
                            {
                                DownLoadUIManger.Instance.DownLoadTexture(data.Result.Products[i].ButtonImageUrl, image, data.Result.Products[i].ID.ToString());
                            }
                            if (_DisplayLogoOnDesign)
                            {
                                string _logoPath = ZFTools.GetLogoPath(data.Result.Products[i].ProductCompanyID.ToString());
                                if (!string.IsNullOrEmpty(_logoPath) && ZFTools.isExit(_logoPath))
                                {
                                    Transform _tran = _go.transform.Find("logo").Find("logo");
                                    _tran.gameObject.SetActive(true);
                                    Texture _sprite = ZFTools.ReadTexture(_logoPath);
                                    if (_sprite != null)
                                    {
                                        _tran.GetComponent<RawImage>().texture = _sprite;
                                        _sprite.filterMode = FilterMode.Trilinear;
                                        int _width = _sprite.width;
                                        int _height = _sprite.height;
                                        float _LogoButtonWidth = 72;
                                        float _LogoButtonHeight = 20;
                                        // Fits the logo into a 72×20 box and keeps its aspect
                                        // ratio. A 144×80 logo would be 40 high at width 72, so it
                                        // becomes 36×20. A 144×20 logo is 10 high at width 72 and
                                        // becomes 72×10.
                                        if (_LogoButtonWidth / (_width) * _height > _LogoButtonHeight)
                                        {
                                            _tran.GetComponent<RectTransform>().sizeDelta = new Vector2(_LogoButtonHeight / _height * _width, _LogoButtonHeight);
                                        }
                                        else
                                        {
                                            _tran.GetComponent<RectTransform>().sizeDelta = new Vector2(_LogoButtonWidth, (_LogoButtonWidth / (_width) * _height));
                                        }
                                    }
                                }
                                else
                                {
                                    _go.transform.Find("logo").gameObject.SetActive(false);
                                }
                            }
                            else
                            {
                                _go.transform.Find("logo").gameObject.SetActive(false);
                            }
                            GameObject _mutiMat = _go.transform.Find("mutiMat").gameObject;
                            _mutiMat.SetActive(false);
                            if (data.Result.Products[i].IsMiniVersion)
                            {
                                _mutiMat.SetActive(true);
                            }
                            DragProductItem drag = _go.GetComponent<DragProductItem>();
                            if (drag == null)
                            {
                                drag = _go.AddComponent<DragProductItem>();
                            }
                            drag.ID = data.Result.Products[i].ID;
                            drag.canShow = data.Result.Products[i].CanShow;
                            drag.guid = "";
                            // Products that may not be shown are dimmed to grey 143/255.
                            _go.transform.Find("Image").GetComponent<Image>().color = drag.canShow ? new Color(1, 1, 1, 1) : new Color(143 / 255f, 143 / 255f, 143 / 255f);
                            _go.transform.Find("Tip").GetComponent<MouseEnterOrExit>().ShowObject = BiggerShow;
                            string productPrice = null;
                            string price2 = null;
                            string sizeValue = "尺寸: 无";
                            string material = "材质说明: 无";
                            if (!string.IsNullOrEmpty(data.Result.Products[i].BrandName))
                            {
                                productPrice = "品牌:" + data.Result.Products[i].BrandName;
                            }
                            // Prices are shown only when above zero. Brand and price stay null
                            // when missing.
                            if (data.Result.Products[i].DefaultFinallyPrice > 0.0f)
                            {
                                price2 = "¥" + data.Result.Products[i].DefaultFinallyPrice.ToString();
                            }
                            // The size line is shown only when all three dimensions are zero or
                            // more. Otherwise it stays "尺寸: 无".
                            if ((data.Result.Products[i].ModelLength >= 0) && (data.Result.Products[i].ModelWidth >= 0) && (data.Result.Products[i].ModelHeight >= 0))
                            {
                                sizeValue = string.Format("尺寸: {0}*{1}*{2}", data.Result.Products[i].ModelLength, data.Result.Products[i].ModelWidth, data.Result.Products[i].ModelHeight);
                            }
                            if (!string.IsNullOrEmpty(data.Result.Products[i].MeterialDescription))
                            {
                                material = "材质说明:" + data.Result.Products[i].MeterialDescription;
                            }
                            // Quality checkers get the test button on products whose ModelQCStatus
                            // is 0.
                            if (ZFTools.IsProductModerTester)
                            {
                                if (data.Result.Products[i].ModelQCStatus == 0)
                                {
                                    //质检未通过产品
                                    if (_go.transform.GetComponent<ShowProductTip>() != null)
                                    {
                                        _go.transform.GetComponent<ShowProductTip>().showTestBtn = true;
                                    }
                                }
                            }
                            _go.transform.Find("Tip").GetComponent<MouseEnterOrExit>().imageUrl = data.Result.Products[i].ImageURL;
                            _go.transform.Find("Tip").GetComponent<MouseEnterOrExit>().SetObj(data.Result.Products[i].ID.ToString(), data.Result.Products[i].Name, productPrice, price2, sizeValue, material);
                        }
                        else
                        {
                            _go.SetActive(false);
                        }
                    }
                }
            }
        }
        else
        {
            // A failure shows the server message and uploads a diagnosis line tagged with this
            // method.
            PCController.pcController.showAlertMessage(data.ErrorMessage);

            PCExampleClass tempE = new PCExampleClass();
            tempE.UploadAppDiagnosisForError("LeftMenuManger - SearchCallback ErrorMessage: " + data.ErrorMessage);
        }
        SetPageIndex();
        if (LoadingPanel.loadingPanel != null)
        {
            LoadingPanel.loadingPanel.closeLoading();
        }
        // beginLoad is cleared before loadOtherData so that the next page's request can actually
        // be sent.
        beginLoad = false;
        // Goes on to the next page still missing after a successful reply.
        if (state && data.IsOperationSuccess)
        {
            loadOtherData(indexStr);
        }
    }
    public void FavrioutZuHeCallBack(bool state, GetFavoriteGroupsReponseResultData data)
    {
        // One reply holds every favourite group. The groups are spread over pages of ten and every
        // page is marked done, so loadOtherData finds nothing left to request.
        if (ZFTools.IsCurrentScene(0)) return;
        if (state && (data.ActionResult.Result == "Success"))
        {

            // Page 1 is marked done even when the list is empty.
            loadCompletePages.Add("1");
            showItem.SetActive(true);
            pagePanel.SetActive(true);
            RecorMsg(data.FavoriteGroupRelation.Count);
            if (data.FavoriteGroupRelation.Count > 0)
            {
                // For example, 23 groups give 3 pages, and each page gets ten hidden slots.
                PageCount = Mathf.CeilToInt(data.FavoriteGroupRelation.Count / 10.0f);
                for (int r = 0; r < PageCount; r++)
                {
                    string temp = (r + 1).ToString();
                    if (!(loadCompletePages.Contains(temp)))
                    {
                        loadCompletePages.Add(temp);
                    }
                    createDefGObj(r + 1, true);
                }
                for (int i = 0; i < data.FavoriteGroupRelation.Count; i++)
                {
                    GameObject _go;
                    // Maps group i to slot "page_index". Indexes 0 to 9 land on page 1. For i =
                    // 10, CeilToInt(1.0) = 1 plus 1 gives page 2. For i = 11, CeilToInt(1.1) gives
                    // page 2. For i = 20, 2 plus 1 gives page 3. So each multiple of ten starts
                    // the next page.
                    int index = i % 10;
                    int page = 1;
                    if (i > 0)
                    {
                        page = Mathf.CeilToInt(i / 10.0f);
                    }
                    if (index == 0 && i > 0)
                    {
                        page += 1;
                    }
                    if (ProductParent.Find(page.ToString() + "_" + index.ToString()) != null)
                    {
                        _go = ProductParent.Find(page.ToString() + "_" + index.ToString()).gameObject;
                        _go.SetActive(true);
                        // The group image URL is stored as the name of recordID's first child.
                        _go.transform.Find("recordID").transform.GetChild(0).name = data.FavoriteGroupRelation[i].ImageURL;
                        Image image = _go.transform.Find("Image").GetComponent<Image>();
                        if (data.FavoriteGroupRelation[i].ImageURL != null && gameObject.activeSelf)
                        {
                            StartCoroutine(DownLoadButtonUrl(data.FavoriteGroupRelation[i].ImageURL, image));
                        }
                        string guid = data.FavoriteGroupRelation[i].GUID.ToString();
                        // Groups show no company logo and no multi-material badge.
                        _go.transform.Find("logo").GetComponentInChildren<Image>().gameObject.SetActive(false);
                        _go.transform.Find("mutiMat").gameObject.SetActive(false);
                        DragProductItem drag = _go.GetComponent<DragProductItem>();
                        if (drag == null)
                        {
                            drag = _go.AddComponent<DragProductItem>();
                        }
                        drag.canShow = true;
                        // Groups carry their GUID here, whereas product slots are given an empty
                        // guid.
                        drag.guid = guid;
                        if (_go.transform.GetComponent<ShowProductTip>() != null)
                        {
                            _go.transform.GetComponent<ShowProductTip>().ShowFavBtn = false;
                        }
                        _go.transform.Find("Tip").GetComponent<MouseEnterOrExit>().ShowObject = BiggerShow;
                        _go.transform.Find("Tip").GetComponent<MouseEnterOrExit>().SetObj(data.FavoriteGroupRelation[i].ID.ToString(), "", "", "", "", "");
                    }
                }
            }
            else
            {
                // An empty reply hides the page-1 slots. Names are tried up to the child count,
                // and only "1_0" to "1_9" can exist.
                for (int i = 0; i < ProductParent.childCount; i++)
                {
                    if (ProductParent.Find("1_" + i.ToString()) != null)
                        ProductParent.Find("1_" + i.ToString()).gameObject.SetActive(false);
                }
                PageCount = 1;
            }
        }
        else
        {
            PCController.pcController.showAlertMessage(data.ErrorMessage);

            PCExampleClass tempE = new PCExampleClass();
            tempE.UploadAppDiagnosisForError("LeftMenuManger - FavrioutZuHeCallBack ErrorMessage: " + data.ErrorMessage);
        }
        SetPageIndex();
        if (LoadingPanel.loadingPanel != null)
        {
            LoadingPanel.loadingPanel.closeLoading();
        }
        beginLoad = false;
    }

    /// <summary>
    /// 隐藏没用的其他的
    /// </summary>
    void HideOthers()
    {
        // Clears the slots and hides the list, paging and both deeper columns, then runs the
        // slide-out and hides the filter panel as well.
        DestroyExitPrefab();
        showItem.SetActive(false);
        pagePanel.SetActive(false);
        twoOrThreePanel.SetActive(false);
        threePanel.SetActive(false);
        HideProdcutView();
    }

    public void personGetProducts(GetProductsRequestData data, bool IsProduct)
    {
        // The loading image shows only when no slots exist yet, that is for the first page of a
        // fresh list.
        if (ProductParent.transform.childCount == 0)
        {
            proLoadingImageGObj.SetActive(true);
        }
        if (IsProduct)
        {
            // ExecutionLogID 0 makes ProductCallBack skip the call to personExecutionLogEnd.
            ExecutionLogID = 0;
            PCController.pcController.personGetProducts(data, ProductCallBack);
        }
        else
        {
            ExecutionLogID = 0;
            // Search requests are sent with IsOnlyPendingProductModelTest cleared to null, and
            // their reply goes to SearchCallback instead of ProductCallBack.
            data.IsOnlyPendingProductModelTest = null;
            PCController.pcController.personGetProducts(data, SearchCallback);
        }
    }
    private void ProductCallBack(bool state, GetProductDetailsResponseData data)
    {
        if (ZFTools.IsCurrentScene(0))
        {
            return;
        }
        // userInfoStr holds either "page_menuID" or just "page". When it is missing, both parts
        // stay "0".
        string indexStr = "0";
        string typeMenuID = "0";
        if (!string.IsNullOrEmpty(data.userInfoStr))
        {
            string[] tempUserInfos = data.userInfoStr.Split('_');
            if (tempUserInfos.Length >= 2)
            {
                //转3D代码，有些过程信息保存在userInfoStr，为了跟随修改userInfoStr的定义为3D留的标志位
                indexStr = tempUserInfos[0];
                typeMenuID = tempUserInfos[1];
            }
            else
            {
                indexStr = tempUserInfos[0];
            }
        }
        if (proLoadingImageGObj != null)
        {
            proLoadingImageGObj.SetActive(false);
        }

        // Slots for page 0 or 1 are created here, because PageIndexChange does not make them.
        if (int.Parse(indexStr) <= 1)
        {
            createDefGObj(int.Parse(indexStr));
        }
        if (state && data.IsOperationSuccess)
        {
            bool needReloadUI = true;
            int tempCurLeftMeunData = 0;
            // A reply tagged with a non-zero menu ID other than the current menu's belongs to a
            // menu no longer selected and is not drawn. An untagged reply (ID 0) is drawn.
            if (currentLeftMenu != null && currentLeftMenu.data != null && int.TryParse(typeMenuID, out tempCurLeftMeunData) && tempCurLeftMeunData != 0 && tempCurLeftMeunData != currentLeftMenu.data.ID)
            {
                //菜单id已经改变了
                needReloadUI = false;
            }

            if (needReloadUI)
            {
                ProductCallBack_reloadUI(indexStr, data);
            }
        }
        else
        {
            PCController.pcController.showAlertMessage(data.ErrorMessage);

            PCExampleClass tempE = new PCExampleClass();
            tempE.UploadAppDiagnosisForError("LeftMenuManger - ProductCallBack ErrorMessage: " + data.ErrorMessage);
        }
        SetPageIndex();
        if (LoadingPanel.loadingPanel != null)
        {
            LoadingPanel.loadingPanel.closeLoading();
        }
        if (ExecutionLogID != 0)
        {
            PCController.pcController.personExecutionLogEnd(ExecutionLogID, personExecutionLogEndcallback);
        }
        // beginLoad is cleared before loadOtherData runs, or the next request would be held back.
        beginLoad = false;
        // Goes on to the next page still missing after a successful reply in scene 1.
        if (state && data.IsOperationSuccess && ZFTools.IsCurrentScene(1))
        {
            loadOtherData(indexStr);
        }
    }

    /// <summary>
    /// Fills the ten slots of one page from a product reply, but only in scene 1 and only for a
    /// page still wanted in loadData and not yet done. It also draws the filter chips and sets
    /// PageCount from RecordCount. A reply without products hides the page's slots and resets
    /// PageCount to 1.
    /// </summary>
    private void ProductCallBack_reloadUI(string userInfoPageNum, GetProductDetailsResponseData data)
    {
        ShareMethods.shareMethods.AddLogStrMessage("ProductCallBack_reloadUI", false);
        if (!loadCompletePages.Contains(userInfoPageNum) && loadData.ContainsKey(userInfoPageNum) && loadData[userInfoPageNum] != null && ZFTools.IsCurrentScene(1))
        {
            loadCompletePages.Add(userInfoPageNum);
            if (showItem != null)
            {
                showItem.SetActive(true);
            }
            if (pagePanel != null)
            {
                pagePanel.SetActive(true);
            }
            ShareMethods.shareMethods.AddLogStrMessage("ProductCallBack_reloadUI 222", false);
            ShowFiltButton();
            if (data != null && data.Result != null)
            {
                // RecordCount 10 gives exactly one page, and 11 gives two.
                PageCount = Mathf.CeilToInt(data.Result.RecordCount / 10.0f);

                // Only the first page decides whether the empty-result text is shown.
                if (int.Parse(userInfoPageNum) <= 1)
                {
                    if (data.Result.Products == null || data.Result.Products.Count <= 0)
                    {
                        RecorMsg(data.Result.Products == null ? 0 : data.Result.Products.Count);
                    }
                }
                ShareMethods.shareMethods.AddLogStrMessage("ProductCallBack_reloadUI 3333", false);
                if (data.Result.Products != null && data.Result.Products.Count > 0 && data.Result.RecordCount > 0)
                {
                    PCDatabase.pcDatabase.insertProductByServiceResponseDatas(data.Result.Products);
                    ShareMethods.shareMethods.AddLogStrMessage("ProductCallBack_reloadUI 4444", false);
                    bool _DisplayLogoOnDesign = true;
                    _DisplayLogoOnDesign = PCController.DisplayLogoOnDesign;
                    ShareMethods.shareMethods.AddLogStrMessage("ProductCallBack_reloadUI 5555", false);
                    for (int i = 0; i < 10; i++)
                    {
                        if (ProductParent.Find(userInfoPageNum + "_" + i.ToString()) != null)
                        {
                            GameObject _go;
                            _go = ProductParent.Find(userInfoPageNum + "_" + i.ToString()).gameObject;
                            // Each child lookup is null-checked, so a slot whose prefab lacks
                            // recordID, Image or mutiMat is still filled with the rest.
                            if (_go != null && i < data.Result.Products.Count && data.Result.Products[i] != null)
                            {
                                Transform ttt = _go.transform.Find("recordID");
                                if (ttt != null)
                                {
                                    Transform idNode = _go.transform.Find("recordID").Find("ID");
                                    if (idNode != null)
                                    {
                                        _go.transform.Find("recordID").Find("ID").name = data.Result.Products[i].ID.ToString();
                                    }
                                    if (data.Result.Products[i] != null && !string.IsNullOrEmpty(data.Result.Products[i].ButtonImageUrl))
                                    {
                                        Transform imageUrlNode = _go.transform.Find("recordID").Find("ButtonImageUrl");
                                        if (imageUrlNode != null)
                                        {
                                            _go.transform.Find("recordID").Find("ButtonImageUrl").name = data.Result.Products[i].ButtonImageUrl;
                                        }
                                    }
                                }
                                Transform imageTransform = _go.transform.Find("Image");
                                if (imageTransform != null)
                                {
                                    Image image = imageTransform.GetComponent<Image>();
                                    if (data.Result.Products[i] != null && !string.IsNullOrEmpty(data.Result.Products[i].ButtonImageUrl) && gameObject.activeSelf)
                                    {
                                        DownLoadUIManger.Instance.DownLoadTexture(data.Result.Products[i].ButtonImageUrl, image, data.Result.Products[i].ID.ToString());
                                    }
                                }

                                string _logoPath = ZFTools.GetLogoPath(data.Result.Products[i].ProductCompanyID.ToString());
                                Transform tttMutiMat = _go.transform.Find("mutiMat");
                                if (tttMutiMat != null) {
                                    GameObject mutiMat = tttMutiMat.gameObject;
                                    if (mutiMat != null)
                                    {
                                        mutiMat.SetActive(false);
                                        // Here the multi-material badge needs both CanShow and
                                        // IsMiniVersion. SearchCallback checks only IsMiniVersion.
                                        if (data.Result.Products[i].CanShow && data.Result.Products[i].IsMiniVersion)
                                        {
                                            mutiMat.SetActive(true);
                                        }
                                    }
                                }
                                
                                // The logo is drawn before the drag step, because that step greys
                                // the logo only when it is already active.
                                ProductCallBack_reloadUILogo(_DisplayLogoOnDesign, _logoPath, _go);
                                ProductCallBack_reloadUIDrag(_go, data, i);
                                ProductCallBack_reloadUITip(_go, data, i);
                            }
                            else
                            {
                                _go.SetActive(false);
                            }
                        }
                    }
                    ShareMethods.shareMethods.AddLogStrMessage("ProductCallBack_reloadUI 6666", false);

                }
                else
                {
                    ShareMethods.shareMethods.AddLogStrMessage("ProductCallBack_reloadUI 7777", false);
                    for (int i = 0; i < 10; i++)
                    { // 判断是否有子物体，隐藏所有产品
                        if (ProductParent.Find(userInfoPageNum + "_" + i.ToString()) != null)
                        {
                            GameObject _go;
                            _go = ProductParent.Find(userInfoPageNum + "_" + i.ToString()).gameObject;
                            if (_go != null)
                            {
                                _go.SetActive(false);
                            }
                        }
                    }
                    PageCount = 1;
                    ShareMethods.shareMethods.AddLogStrMessage("ProductCallBack_reloadUI 8888", false);
                }
            }
        }
    }

    private void ProductCallBack_reloadUILogo(bool DisplayLogoOnDesign, string logoPath, GameObject go)
    {
        // Uses the same 72×20 aspect fit as SearchCallback. When logos are off or no readable logo
        // file exists, the whole "logo" node is hidden.
        if (DisplayLogoOnDesign && !string.IsNullOrEmpty(logoPath) && ZFTools.isExit(logoPath))
        {
            Transform logoTransform = go.transform.Find("logo").Find("logo");
            if (logoTransform != null)
            {
                logoTransform.gameObject.SetActive(true);
                Texture logosprite = ZFTools.ReadTexture(logoPath);
                if (logosprite != null)
                {
                    logoTransform.GetComponent<RawImage>().texture = logosprite;
                    logosprite.filterMode = FilterMode.Trilinear;
                    int _width = logosprite.width;
                    int _height = logosprite.height;
                    float _LogoButtonWidth = 72;
                    float _LogoButtonHeight = 20;
                    if (_LogoButtonWidth / (_width) * _height > _LogoButtonHeight)
                    {
                        logoTransform.GetComponent<RectTransform>().sizeDelta = new Vector2(_LogoButtonHeight / _height * _width, _LogoButtonHeight);
                    }
                    else
                    {
                        logoTransform.GetComponent<RectTransform>().sizeDelta = new Vector2(_LogoButtonWidth, (_LogoButtonWidth / (_width) * _height));
                    }
                }
            }
        }
        else if (go.transform.Find("logo") != null && go.transform.Find("logo").gameObject != null)
        {
            go.transform.Find("logo").gameObject.SetActive(false);
        }
    }
    private void ProductCallBack_reloadUIDrag(GameObject go, GetProductDetailsResponseData data, int i)
    {
        // Writes ID, CanShow and an empty guid into the slot's DragProductItem, adding the
        // component if missing.
        DragProductItem drag = go.GetComponent<DragProductItem>();
        
        if (drag == null)
        {
            drag = go.AddComponent<DragProductItem>();
        }
        drag.ID = data.Result.Products[i].ID;
        drag.canShow = data.Result.Products[i].CanShow;
        drag.guid = "";

        // A product that may not be shown is greyed, shows the Vip marker and loses its tip and
        // drag components. Its button then opens NoPermissionPanel instead.
        if (!drag.canShow)
        {
            Transform tttt = go.transform.Find("logo").Find("logo");
            if (tttt.gameObject.activeSelf)
            {
                go.transform.Find("logo").GetComponent<Image>().color = new Color(143 / 255f, 143 / 255f, 143 / 255f);
                tttt.GetComponent<RawImage>().color = new Color(143 / 255f, 143 / 255f, 143 / 255f);
            }
            go.transform.Find("Image").GetComponent<Image>().color = new Color(143 / 255f, 143 / 255f, 143 / 255f);
            go.transform.Find("Vip").gameObject.SetActive(true);
            if (go.transform.GetComponent<ShowProductTip>() != null)
            {
                // Destroy takes effect at the end of the frame, so ProductCallBack_reloadUITip,
                // called next, still finds ShowProductTip on this slot.
                Destroy(go.GetComponent<ShowProductTip>());
            }
            Destroy(go.GetComponent<DragProductItem>());
            //自己添加事件
            go.transform.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                NoPermissionPanel.Instance.OpenOnlyForm();
            });

        }
    }

    /// <summary>
    /// Builds the hover tip. The brand and the price above zero stay null when missing, size and
    /// material fall back to their "无" texts, and quality checkers get the test button for
    /// ModelQCStatus 0.
    /// </summary>
    private void ProductCallBack_reloadUITip(GameObject go, GetProductDetailsResponseData data, int i)
    {
        if (go.transform.GetComponent<ShowProductTip>() != null)
        {
            go.GetComponent<ShowProductTip>().SetFavSprite(data.Result.Products[i].IsCustomerFavorite);
            go.GetComponent<ShowProductTip>().ID = data.Result.Products[i].ID;
        }
        string productPrice = null;
        string price2 = null;
        string sizeValue = "尺寸: 无";
        string material = "材质说明: 无";
        if (!string.IsNullOrEmpty(data.Result.Products[i].BrandName))
        {
            productPrice = "品牌: " + data.Result.Products[i].BrandName;
        }
        if (data.Result.Products[i].DefaultFinallyPrice > 0.0f)
        {
            price2 = "¥" + data.Result.Products[i].DefaultFinallyPrice.ToString();
        }
        if ((data.Result.Products[i].ModelLength >= 0) && (data.Result.Products[i].ModelWidth >= 0) && (data.Result.Products[i].ModelHeight >= 0))
        {
            sizeValue = string.Format("尺寸: {0}*{1}*{2}", data.Result.Products[i].ModelLength, data.Result.Products[i].ModelWidth, data.Result.Products[i].ModelHeight);
        }
        if (!string.IsNullOrEmpty(data.Result.Products[i].MeterialDescription))
        {
            material = "材质说明:" + data.Result.Products[i].MeterialDescription;
        }
        if (ZFTools.IsProductModerTester)
        {
            if (data.Result.Products[i].ModelQCStatus == 0)
            {
                //质检未通过产品
                go.transform.GetComponent<ShowProductTip>().showTestBtn = true;
            }
        }
        if (go.transform.Find("Tip") != null && go.transform.Find("Tip").GetComponent<MouseEnterOrExit>() != null)
        {
            go.transform.Find("Tip").GetComponent<MouseEnterOrExit>().ShowObject = BiggerShow;
            go.transform.Find("Tip").GetComponent<MouseEnterOrExit>().imageUrl = data.Result.Products[i].ImageURL;
            go.transform.Find("Tip").GetComponent<MouseEnterOrExit>().SetObj(data.Result.Products[i].ID.ToString(), data.Result.Products[i].Name, productPrice, price2, sizeValue, material);
        }

    }

    /// <summary>
    /// 加载剩余的物品
    /// </summary>
    private void loadOtherData(string loadedPageNum)
    {
        // Chooses one page to load after a reply, in this order: the current page if not done, the
        // next page if not done and below PageCount, the previous page, then any remaining key in
        // loadData. Each reply calls back here, so pages load one after another until none is
        // left. An empty loadData, as after a reset, ends the chain. Example: on page 3 of 5 with
        // only page 3 done, page 4 loads next, then page 2, then any key still listed.
        if (loadData.Count <= 0) return;
        // 先加载当前页之后的页数
        if (!loadCompletePages.Contains(curDisplayPage.ToString()))
        {
            PageIndexChange(curDisplayPage);
            return;
        }
        else if (!loadCompletePages.Contains((curDisplayPage + 1).ToString()) && (curDisplayPage + 1) < PageCount)
        {
            PageIndexChange(curDisplayPage + 1);
            return;
        }
        else if (curDisplayPage - 1 > 0)
        {
            if (!loadCompletePages.Contains((curDisplayPage - 1).ToString()))
            {
                PageIndexChange(curDisplayPage - 1);
                return;
            }
        }
        foreach (string s in loadData.Keys)
        {
            if (!string.IsNullOrEmpty(s) && !loadCompletePages.Contains(s))
            {
                PageIndexChange(int.Parse(s));
                return;
            }
        }
    }
    #endregion
    private void personExecutionLogEndcallback(bool isSuceess, ExecutionLogEndResponseResultData data)
    { // 回调
    }

    #region 点击后生成物体
    private void DestroyExitPrefab()
    {
        // Full reset of the product area. It stops coroutines started here (logo and group-image
        // downloads), clears the load lock and both caches, scrolls back to page 1 and removes the
        // filter chips.
        StopAllCoroutines();
        beginLoad = false;
        loadData.Clear();
        loadCompletePages.Clear();
        parent.localPosition = new Vector3(parent.localPosition.x, 0, parent.localPosition.z);
        // 0 is out of range for the setter, so this clears the caches once more and recomputes the
        // buttons from PageCount.
        curDisplayPage = 0;
        // 移除产品库面板粗有的所有东西
        if (ProductParent.childCount > 0)
        {
            for (int i = ProductParent.childCount - 1; i >= 0; i--)
            {
                // DestroyImmediate is used because the callbacks find slots with
                // ProductParent.Find. With a deferred Destroy the old same-named slots would still
                // be found until the frame ends.
                DestroyImmediate(ProductParent.GetChild(i).gameObject);
            }
        }
        for (int i = parent.GetChild(0).childCount - 1; i >= 0; i--)
        {
            Destroy(parent.GetChild(0).GetChild(i).gameObject);
        }
        for (int i = showFilteTextParent.childCount - 1; i >= 0; i--)
        {
            Destroy(showFilteTextParent.GetChild(i).gameObject);
        }
        // Undoes the 20-unit downward shift that ShowFiltButton applies when chips are present.
        ScrollRect.transform.localPosition = new Vector3(0, 0, 0);
    }
    private void ShowFiltButton()
    {
        // Adds one chip per non-empty filter value. When any chip exists, the list is moved down
        // 20 units to make room.
        if (!filtBrand.Equals(""))
        {
            CreateFiltButon(filtBrand);
        }
        if (!filtMaterail.Equals(""))
        {
            CreateFiltButon(filtMaterail);
        }
        if (!filtStyle.Equals(""))
        {
            CreateFiltButon(filtStyle);
        }
        if (filtExtra.Count > 0)
        {
            CreateFiltButon(filtExtra[0].Values[0]);
        }
        if (showFilteTextParent.childCount > 0)
        {
            ScrollRect.transform.localPosition = new Vector3(0, -20, 0);
        }
    }
    /// <summary>
    /// 创建点击button 时候显示的筛选标题
    /// </summary>
    void CreateFiltButon(string name)
    {
        // Chips are named after their value, so the same value is never shown twice.
        if (showFilteTextParent.Find(name) == null)
        {
            GameObject _tempFilterButton = Instantiate(filtButton);
            _tempFilterButton.name = name;
            _tempFilterButton.transform.SetParent(showFilteTextParent, false);
            _tempFilterButton.GetComponentInChildren<Text>().text = name;
            _tempFilterButton.transform.localEulerAngles = Vector3.zero;
            _tempFilterButton.transform.localScale = Vector3.one;
            _tempFilterButton.GetComponent<Image>().color = PCController.textGreenColor;
            _tempFilterButton.GetComponentInChildren<Text>().color = Color.white;
        }
    }
    /// <summary>
    /// 隐藏产品库
    /// </summary>
    void HideProdcutView()
    {
        // Slides the list out with its animation and hides paging and filter at once. Slots and
        // caches are kept.
        showItem.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
        pagePanel.SetActive(false);
        filterPanel.SetActive(false);
    }
    IEnumerator DownLoadButtonUrl(string str, Image image)
    {
        // Downloads a group image and shows it at 135×135, centred in the slot. Errors, or a slot
        // destroyed meanwhile, leave the image unchanged.
        WWW www = new WWW(str);
        yield return www;
        if (www.isDone)
        {
            //产品信息按钮显示图
            if (string.IsNullOrEmpty(www.error))
            {
                Texture2D texture2D = www.texture;
                Sprite temp = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), new Vector2(0.5f, 0.5f));
                if (image != null)
                {
                    RectTransform r = image.transform as RectTransform;
                    if (r != null)
                    {
                        r.sizeDelta = new Vector2(135, 135);
                        r.localPosition = Vector3.zero;
                        image.sprite = temp;
                    }
                }
            }
        }
    }

    [Obsolete("Instead DownLoadUIManger")]
    IEnumerator DownTitleImageUrl(LeftMenuCtor obj)
    {
        // Stores the downloaded title image as the button's unselected sprite and then marks the
        // button unselected.
        WWW www = new WWW(obj.data.TitleImageUrl);
        yield return www;
        if (www.isDone)
        {
            if (string.IsNullOrEmpty(www.error))
            {
                if (obj != null)
                {
                    Texture2D texture2D = www.texture;
                    Sprite temp = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), new Vector2(0.5f, 0.5f));
                    obj.spriteNo = temp;
                    obj.selectState = false;
                }
            }
        }
    }
    IEnumerator DownTitleSelectedImageUrl(LeftMenuCtor obj)
    {
        // Stores the downloaded image as the button's selected sprite without changing the
        // selection.
        WWW www = new WWW(obj.data.TitleSelectedImageUrl);
        yield return www;
        if (www.isDone)
        {
            if (string.IsNullOrEmpty(www.error))
            {
                if (obj != null)
                {
                    Texture2D texture2D = www.texture;
                    Sprite temp = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), new Vector2(0.5f, 0.5f));
                    obj.spriteYes = temp;
                }
            }
        }
    }
    #endregion

    #region 高级筛选相关
    /// <summary>
    /// LeftSingleBase children keyed by concrete type, filled in Init and read by OpenSinglePanel.
    /// </summary>
    private Dictionary<System.Type, LeftSingleBase> dict = new Dictionary<System.Type, LeftSingleBase>();
    /// <summary>
    /// 重置筛选选择项
    /// </summary>
    private void ResetFilter()
    {
        // Clears every filter value and forgets which menu the filter belonged to. It then
        // highlights button 0 of each group, which getFilterDataCallback made the "全部" entry.
        filtBrand = "";
        filtMaterail = "";
        filtStyle = "";
        filtExtra.Clear();
        tempMenuCtor = null;

        if (_BrandNode.Count > 0)
        {
            for (int i = 0; i < _BrandNode.Count; i++)
            {
                if (i == 0)
                {
                    _BrandNode[i].item.GetComponent<Image>().color = PCController.textGreenColor;
                    _BrandNode[i].item.GetComponentInChildren<Text>().color = Color.white;
                }
                else
                {
                    _BrandNode[i].item.GetComponent<Image>().color = Color.white;
                    _BrandNode[i].item.GetComponentInChildren<Text>().color = Color.black;
                }
            }
        }
        if (_materialNode.Count > 0)
        {
            for (int i = 0; i < _materialNode.Count; i++)
            {
                if (i == 0)
                {
                    _materialNode[i].item.GetComponent<Image>().color = PCController.textGreenColor;
                    _materialNode[i].item.GetComponentInChildren<Text>().color = Color.white;
                }
                else
                {
                    _materialNode[i].item.GetComponent<Image>().color = Color.white;
                    _materialNode[i].item.GetComponentInChildren<Text>().color = Color.black;
                }
            }
        }
        if (_styleNode.Count > 0)
        {
            for (int i = 0; i < _styleNode.Count; i++)
            {
                if (i == 0)
                {
                    _styleNode[i].item.GetComponent<Image>().color = PCController.textGreenColor;
                    _styleNode[i].item.GetComponentInChildren<Text>().color = Color.white;
                }
                else
                {
                    _styleNode[i].item.GetComponent<Image>().color = Color.white;
                    _styleNode[i].item.GetComponentInChildren<Text>().color = Color.black;
                }
            }
        }
        if (_extraNode.Count > 0)
        {
            for (int i = 0; i < _extraNode.Count; i++)
            {
                if (i == 0)
                {
                    _extraNode[i].item.GetComponent<Image>().color = PCController.textGreenColor;
                    _extraNode[i].item.GetComponentInChildren<Text>().color = Color.white;
                }
                else
                {
                    _extraNode[i].item.GetComponent<Image>().color = Color.white;
                    _extraNode[i].item.GetComponentInChildren<Text>().color = Color.black;
                }
            }
        }
    }

    private void getFilterDataCallback(bool isSucess, GetFilterDataResponseData resultData)
    {
        // Filter replies are ignored in scene 0. The loading notice is hidden once a reply is
        // handled.
        if (ZFTools.IsCurrentScene(0)) return;
        filterPanel.transform.Find("FilterLoadingAlert").gameObject.SetActive(false);
        if (isSucess && resultData.IsOperationSuccess)
        {
            List<string> bandNames = resultData.Result.BrandNames;
            List<string> materials = resultData.Result.Materials;
            List<string> styles = resultData.Result.Styles;
            List<ClientMeunFilterProductExtraData> extras = resultData.Result.ProductExtraData;
            // For each list, empty entries are removed and "全部" is placed first so button 0 means
            // no restriction. The buttons are then built and the added entry is removed again. A
            // list with no entries gets no group at all.
            if (bandNames.Count > 0)
            {
                for (int i = bandNames.Count - 1; i >= 0; i--)
                {
                    if (string.IsNullOrEmpty(bandNames[i]))
                    {
                        bandNames.RemoveAt(i);
                    }
                }
                bandNames.Insert(0, "全部");
                CreateBrand("品牌", bandNames);
                if (bandNames.Count > 0)
                {
                    bandNames.RemoveAt(0);
                }
            }
            if (materials.Count > 0)
            {
                for (int i = materials.Count - 1; i >= 0; i--)
                {
                    if (string.IsNullOrEmpty(materials[i]))
                    {
                        materials.RemoveAt(i);
                    }
                }
                materials.Insert(0, "全部");
                CreateMaterial("材质", materials);
                if (materials.Count > 0)
                {
                    materials.RemoveAt(0);
                }
            }
            if (styles.Count > 0)
            {
                for (int i = styles.Count - 1; i >= 0; i--)
                {
                    if (string.IsNullOrEmpty(styles[i]))
                    {
                        styles.RemoveAt(i);
                    }
                }
                styles.Insert(0, "全部");
                CreateStyle("风格", styles);
                if (styles.Count > 0)
                {
                    styles.RemoveAt(0);
                }
            }
            if (extras.Count > 0)
            {
                for (int i = extras.Count - 1; i >= 0; i--)
                {
                    // Extra entries already reading "全部" are removed so that only the inserted one
                    // remains.
                    if (string.IsNullOrEmpty(extras[i].Value) || extras[i].Value.Equals("全部"))
                    {
                        extras.RemoveAt(i);
                    }
                }
                // The leading extra entry uses ConfID 0. ClickExtraData treats button 0 as
                // clearing filtExtra, so this ID is never sent.
                extras.Insert(0, new ClientMeunFilterProductExtraData()
                {
                    ConfID = 0,
                    ConfDescription = "类别",
                    Value = "全部"
                });
                CreateExtraData("类别", extras);
                if (extras.Count > 0)
                {
                    extras.RemoveAt(0);
                }

            }
        }
        else
        {
            PCController.pcController.toServerErrorAlert(resultData, "GetFilterData");
        }
    }
    /// <summary>
    /// 打开高级筛选面板
    /// </summary>
    private void FilterView()
    {
        // Needs a selected menu. It hides the list, destroys the old filter groups, shows a
        // loading notice and requests the filter values for currentLeftMenu's ID, and
        // getFilterDataCallback then builds the groups.
        RecordText.text = "";
        if (currentLeftMenu != null)
        {
            HideProdcutView();
            filterPanel.SetActive(true);
            if (filtParent.childCount > 0)
            {
                for (int i = filtParent.childCount - 1; i >= 0; i--)
                {
                    Destroy(filtParent.GetChild(i).gameObject);
                }
            }
            filterPanel.transform.Find("FilterLoadingAlert").gameObject.SetActive(true);
            PCController.pcController.getFilterData(currentLeftMenu.data.ID, getFilterDataCallback);
        }
        else
        {
            PCController.pcController.showAlertMessage("请先选择类别");
        }

    }

    // ------------------ 创建高级筛选面板
    private List<MaterialButtonNode> _BrandNode = new List<MaterialButtonNode>();
    /// <summary>
    /// Builds one row of brand buttons named by index, shortening titles over four characters to
    /// four plus "...". When the kept filter belongs to this menu, each pass re-highlights the
    /// stored brand. Otherwise button 0 is clicked, which sets filtBrand to "全部" until the user
    /// picks another.
    /// </summary>
    private void CreateBrand(string title, List<string> tempMaterila)
    {
        _BrandNode.Clear();
        GameObject g = tempFilterGame(title);
        for (int j = 0; j < tempMaterila.Count; j++)
        {
            GameObject tempFilter = Instantiate(filtButton);
            tempFilter.name = j.ToString();
            tempFilter.transform.SetParent(g.transform);
            tempFilter.transform.localEulerAngles = Vector3.zero;
            tempFilter.transform.localScale = Vector3.one;
            string tempTitle = tempMaterila[j];
            if (tempTitle.Length > 4)
            {
                tempTitle = tempTitle.Substring(0, 4) + "...";
            }
            tempFilter.transform.Find("Text").GetComponent<Text>().text = tempTitle;
            tempFilter.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                ClickBrand(tempFilter);
            });
            MaterialButtonNode temp = new MaterialButtonNode();
            temp.item = tempFilter;
            temp.value = tempMaterila[j];
            _BrandNode.Add(temp);
            if (tempMenuCtor != null && tempMenuCtor == currentLeftMenu)
            {
                ClickDefaultBrand();
            }
            else if (j == 0)
            {
                ClickBrand(tempFilter);
            }

        }
    }
    /// <summary>
    /// 默认选择项（即上次保留记录）
    /// </summary>
    private void ClickDefaultBrand()
    {
        // Highlights the button whose value equals filtBrand, or "全部" when filtBrand is empty.
        // filtBrand itself is not changed.
        foreach (var t in _BrandNode)
        {
            if (t.value.Equals(filtBrand) || (string.IsNullOrEmpty(filtBrand) && t.value.Equals("全部")))
            {
                t.item.GetComponent<Image>().color = PCController.textGreenColor;
                t.item.GetComponentInChildren<Text>().color = Color.white;
            }
            else
            {
                t.item.GetComponent<Image>().color = Color.white;
                t.item.GetComponentInChildren<Text>().color = Color.black;
            }
        }
    }
    /// <summary>
    /// 选择品牌类别
    /// </summary>
    private void ClickBrand(GameObject go)
    {
        // The button's name is its index in _BrandNode, set in CreateBrand. The matching node's
        // value becomes filtBrand and is highlighted, and every other node turns white.
        int index = int.Parse(go.name);
        for (int i = 0; i < _BrandNode.Count; i++)
        {
            if (index == i)
            {
                _BrandNode[i].item.GetComponent<Image>().color = PCController.textGreenColor;
                _BrandNode[i].item.GetComponentInChildren<Text>().color = Color.white;
                filtBrand = _BrandNode[i].value;
            }
            else
            {
                _BrandNode[i].item.GetComponent<Image>().color = Color.white;
                _BrandNode[i].item.GetComponentInChildren<Text>().color = Color.black;
            }
        }
    }

    private List<MaterialButtonNode> _materialNode = new List<MaterialButtonNode>();
    /// <summary>
    /// Same pattern as CreateBrand, but material titles are shown in full.
    /// </summary>
    private void CreateMaterial(string title, List<string> tempMaterila)
    {
        _materialNode.Clear();
        GameObject g = tempFilterGame(title);
        for (int j = 0; j < tempMaterila.Count; j++)
        {
            GameObject tempFilter = Instantiate(filtButton);
            tempFilter.name = j.ToString();
            tempFilter.transform.SetParent(g.transform);
            tempFilter.transform.localEulerAngles = Vector3.zero;
            tempFilter.transform.localScale = Vector3.one;
            tempFilter.transform.Find("Text").GetComponent<Text>().text = tempMaterila[j];
            tempFilter.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                ClickMaterail(tempFilter);
            });
            MaterialButtonNode temp = new MaterialButtonNode();
            temp.item = tempFilter;
            temp.value = tempMaterila[j];
            _materialNode.Add(temp);
            if (tempMenuCtor != null && tempMenuCtor == currentLeftMenu)
            {
                ClickDefaultMaterial();
            }
            else if (j == 0)
            {
                ClickMaterail(tempFilter);
            }

        }
    }
    /// <summary>
    /// 默认选择材质
    /// </summary>
    private void ClickDefaultMaterial()
    {
        foreach (var t in _materialNode)
        {
            // An empty filtMaterail highlights "全部". Otherwise the exact value match is
            // highlighted.
            if (t.value.Equals(filtMaterail) || (string.IsNullOrEmpty(filtMaterail) && t.value.Equals("全部")))
            {
                t.item.GetComponent<Image>().color = PCController.textGreenColor;
                t.item.GetComponentInChildren<Text>().color = Color.white;
            }
            else
            {
                t.item.GetComponent<Image>().color = Color.white;
                t.item.GetComponentInChildren<Text>().color = Color.black;
            }
        }
    }
    /// <summary>
    /// 选择材质
    /// </summary>
    private void ClickMaterail(GameObject go)
    {
        // The name-to-index link set in CreateMaterial picks the node whose value becomes
        // filtMaterail.
        int index = int.Parse(go.name);
        for (int i = 0; i < _materialNode.Count; i++)
        {
            if (index == i)
            {
                _materialNode[i].item.GetComponent<Image>().color = PCController.textGreenColor;
                _materialNode[i].item.GetComponentInChildren<Text>().color = Color.white;
                filtMaterail = _materialNode[i].value;
            }
            else
            {
                _materialNode[i].item.GetComponent<Image>().color = Color.white;
                _materialNode[i].item.GetComponentInChildren<Text>().color = Color.black;
            }
        }
    }

    private List<StyleButtonNode> _styleNode = new List<StyleButtonNode>();
    /// <summary>
    /// Same pattern as CreateMaterial, for styles.
    /// </summary>
    private void CreateStyle(string title, List<string> tempStyle)
    {
        GameObject g = tempFilterGame(title);
        _styleNode.Clear();
        for (int j = 0; j < tempStyle.Count; j++)
        {
            GameObject tempFilter = Instantiate(filtButton);
            tempFilter.name = j.ToString();
            tempFilter.transform.SetParent(g.transform);
            tempFilter.transform.localEulerAngles = Vector3.zero;
            tempFilter.transform.localScale = Vector3.one;
            tempFilter.transform.Find("Text").GetComponent<Text>().text = tempStyle[j];
            tempFilter.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                ClickStyle(tempFilter);
            });
            StyleButtonNode temp = new StyleButtonNode();
            temp.item = tempFilter;
            temp.value = tempStyle[j];
            _styleNode.Add(temp);
            if (tempMenuCtor != null && tempMenuCtor == currentLeftMenu)
            {
                ClickDefaultStyle();
            }
            else if (j == 0)
            {
                ClickStyle(tempFilter);
            }

        }
    }
    /// <summary>
    /// 默认选择项
    /// </summary>
    private void ClickDefaultStyle()
    {
        foreach (var t in _styleNode)
        {
            if (t.value.Equals(filtStyle) || (string.IsNullOrEmpty(filtStyle) && t.value.Equals("全部")))
            {
                t.item.GetComponent<Image>().color = PCController.textGreenColor;
                t.item.GetComponentInChildren<Text>().color = Color.white;
            }
            else
            {
                t.item.GetComponent<Image>().color = Color.white;
                t.item.GetComponentInChildren<Text>().color = Color.black;
            }
        }
    }
    /// <summary>
    /// 选择风格
    /// </summary>
    private void ClickStyle(GameObject go)
    {
        // The name-to-index link set in CreateStyle picks the node whose value becomes filtStyle.
        int index = int.Parse(go.name);
        for (int i = 0; i < _styleNode.Count; i++)
        {
            if (index == i)
            {
                _styleNode[i].item.GetComponent<Image>().color = PCController.textGreenColor;
                _styleNode[i].item.GetComponentInChildren<Text>().color = Color.white;
                filtStyle = _styleNode[i].value;
            }
            else
            {
                _styleNode[i].item.GetComponent<Image>().color = Color.white;
                _styleNode[i].item.GetComponentInChildren<Text>().color = Color.black;
            }
        }
    }

    private List<ExtraButtonNode> _extraNode = new List<ExtraButtonNode>();
    /// <summary>
    /// 创建额外筛选项
    /// </summary>
    /// <param name="title">标题</param>
    /// <param name="tempExtra">额外筛选数据</param>
    private void CreateExtraData(string title, List<ClientMeunFilterProductExtraData> tempExtra)
    {
        GameObject g = tempFilterGame(title);
        _extraNode.Clear();

        // Like the other groups, but each node also keeps the entry's ConfID, which ClickExtraData
        // sends as ExtraConfID.
        for (int j = 0; j < tempExtra.Count; j++)
        {
            GameObject tempFilter = Instantiate(filtButton);
            tempFilter.name = j.ToString();
            tempFilter.transform.SetParent(g.transform);
            tempFilter.transform.localEulerAngles = Vector3.zero;
            tempFilter.transform.localScale = Vector3.one;
            tempFilter.transform.Find("Text").GetComponent<Text>().text = tempExtra[j].Value;
            tempFilter.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                ClickExtraData(tempFilter);
            });
            ExtraButtonNode temp = new ExtraButtonNode();
            temp.item = tempFilter;
            temp.value = tempExtra[j].Value;
            temp.id = tempExtra[j].ConfID;
            _extraNode.Add(temp);
            if (tempMenuCtor != null && tempMenuCtor == currentLeftMenu)
            {
                if (tempExtra.Count > 0)
                {
                    ClickDefaultExtraData();
                }

            }
            else if (j == 0)
            {
                ClickExtraData(tempFilter);
            }

        }
    }
    /// <summary>
    /// 默认选择额外筛选
    /// </summary>
    private void ClickDefaultExtraData()
    {
        // With no extra filter kept, the method returns before changing any colour.
        if (filtExtra.Count <= 0) return;
        foreach (var t in _extraNode)
        {

            if (t.value.Equals(filtExtra[0].Values[0]) || (string.IsNullOrEmpty(filtExtra[0].Values[0]) && t.value.Equals("全部")))
            {
                t.item.GetComponent<Image>().color = PCController.textGreenColor;
                t.item.GetComponentInChildren<Text>().color = Color.white;
            }
            else
            {
                t.item.GetComponent<Image>().color = Color.white;
                t.item.GetComponentInChildren<Text>().color = Color.black;
            }
        }
    }

    /// <summary>
    /// 选择其它
    /// </summary>
    /// <param name="go"></param>
    private void ClickExtraData(GameObject go)
    {
        // filtExtra holds at most one entry. It is emptied first, then button 0 leaves it empty
        // and any other button adds its ConfID with a single value.
        if (filtExtra.Count > 0)
        {
            filtExtra.Clear();
        }
        int index = int.Parse(go.name);
        for (int i = 0; i < _extraNode.Count; i++)
        {
            if (index == i)
            {
                _extraNode[i].item.GetComponent<Image>().color = PCController.textGreenColor;
                _extraNode[i].item.GetComponentInChildren<Text>().color = Color.white;
                if (index == 0)
                {
                    filtExtra.Clear();
                }
                else
                {
                    ExtraValue temp = new ExtraValue();
                    temp.ExtraConfID = _extraNode[i].id;
                    temp.Values = new string[] { _extraNode[i].value };
                    filtExtra.Add(temp);
                }
            }
            else
            {
                _extraNode[i].item.GetComponent<Image>().color = Color.white;
                _extraNode[i].item.GetComponentInChildren<Text>().color = Color.black;
            }
        }
    }

    /// <summary>
    /// 创建游物体
    /// </summary>
    /// <param name="title"> 标题 </param>
    /// <returns></returns>
    private GameObject tempFilterGame(string title)
    {
        // Adds a title text and an empty content row under filtParent and returns the row, so each
        // group's buttons end up below its title.
        GameObject temp1 = Instantiate(filtTitleText);
        temp1.GetComponent<Text>().text = title;
        temp1.transform.SetParent(filtParent);
        temp1.transform.localEulerAngles = Vector3.zero;
        temp1.transform.localScale = Vector3.one;

        GameObject temp = Instantiate(filterContentPanel);
        temp.transform.SetParent(filtParent);
        temp.transform.localEulerAngles = Vector3.zero;
        temp.transform.localScale = Vector3.one;

        return temp;
    }
    /// <summary>
    /// 筛选搜索
    /// </summary>
    private void FilterSearch()
    {
        // Applies the panel's choices. DestroyExitPrefab clears the old pages, "全部" values become
        // empty, and page 1 loads with the new values. tempMenuCtor then records this menu so its
        // choices are kept on the next visit.
        DestroyExitPrefab();
        filtBrand = filtBrand.Equals("全部") ? "" : filtBrand;
        filtMaterail = filtMaterail.Equals("全部") ? "" : filtMaterail;
        filtStyle = filtStyle.Equals("全部") ? "" : filtStyle;
        if (filtExtra.Count > 0)
        {
            filtExtra = filtExtra[0].Values[0].Equals("全部") ? null : filtExtra;
        }
        filterPanel.SetActive(false);
        // Off first if still sliding out, so its opening slide runs again.
        if (!showItem.GetComponent<PanelMoveXEvent>().IsOpen)
            showItem.SetActive(false);
        showItem.SetActive(true);
        pagePanel.SetActive(true);

        curDisplayPage = 1;
        // The material, style and extra button lists are emptied here, while _BrandNode is not.
        _materialNode.Clear();
        _styleNode.Clear();
        _extraNode.Clear();
        if (tempMenuCtor == null || tempMenuCtor != currentLeftMenu)
        {
            tempMenuCtor = currentLeftMenu;
        }
    }
    /// <summary>
    /// 清空筛选条件
    /// </summary>
    private void ClearFilter()
    {
        // Unlike ResetFilter, this keeps tempMenuCtor and leaves the button colours alone.
        filtBrand = "";
        filtMaterail = "";
        filtStyle = "";
        filtExtra.Clear();
    }
    #endregion

    #region 接口
    /// <summary>
    /// Current filter choices, where an empty string means not set. They may hold "全部" until
    /// FilterSearch or a page build turns it into an empty string.
    /// </summary>
    private string filtBrand = "";
    private string filtMaterail = "";
    private string filtStyle = "";

    /// <summary>
    /// Holds at most one ExtraValue, added by ClickExtraData.
    /// </summary>
    private List<ExtraValue> filtExtra = new List<ExtraValue>();
    /// <summary>
    /// 设置参数
    /// </summary>
    /// <param name="searchId">菜单ID</param>
    /// <param name="key"></param>
    /// <returns></returns>
    private GetProductsRequestData GetData(int? searchId, string key, int pageIndex)
    {
        // A plain menu listing without favourites or filters.
        return GetData(searchId, key, pageIndex, false);
    }
    /// <summary>
    /// 请求数据
    /// </summary>
    /// <param name="serachId"></param>
    /// <param name="key"></param>
    /// <param name="isFavriout">是否收藏</param>
    /// <returns></returns>
    private GetProductsRequestData GetData(int? serachId, string key, int pageIndex, bool isFavriout)
    {//收藏=true 否则不填
        // The same request with no filter values and a null extra list.
        return GetData(serachId, key, pageIndex, isFavriout, "", "", "", null);
    }
    private GetCustomerMiniProductsRequestData GetMiniData(int CategoryBID, int CategoryCID, int pageIndex)
    {
        // CategoryBID and CategoryCID come from the level-two and level-three selections, with 0
        // when unset. Ten items per page matches the ten slots created for each page.
        return new GetCustomerMiniProductsRequestData()
        {
            CustomerID = ZFTools.GetCustomerID(),
            CategoryBID = CategoryBID,
            CategoryCID = CategoryCID,
            PageIndex = pageIndex,
            PageSize = 10
        };
    }
    /// <summary>
    /// 获取参数(token后面部分)
    /// </summary>
    /// <param name="searchId">物品菜单id</param>
    /// <param name="key">搜索关键字</param>
    /// <param name="isFavriout">是否收藏</param>
    /// <param name="brand">品牌</param>
    /// <param name="material">材质</param>
    /// <param name="style">风格</param>
    /// <param name="value">额外值</param>
    /// <returns></returns>
    private GetProductsRequestData GetData(int? searchId, string key, int pageIndex, bool isFavriout, string brand, string material, string style, List<ExtraValue> value)
    {
        // Every product request uses page size 10 to match the slots and sort type 2. Order is
        // descending except in quality-check mode. A null ClientMenuID means no menu restriction.
        return new GetProductsRequestData()
        {
            CustomerID = ZFTools.GetCustomerID(),
            IsProductPortal = false,
            PurposeType = 0,
            SearchKey = key,
            BrandName = brand,
            Meterial = material,
            Style = style,
            ProdutExtraValues = value,

            PageIndex = pageIndex,
            PageSize = 10,//数据库中加载
            OrderByType = 2,
            isShowIn3D = true,
            IsOlnyCustomerFavorite = isFavriout,
            IsOnlyPendingProductModelTest = false,
            ClientMenuID = searchId,
            IsDescending = !isClickModelTest,
        };
    }
    private void Destroy()
    {
        // Clears the current menu and both caches. PageCount is set before the page so that page 1
        // is in range.
        currentLeftMenu = null;
        PageCount = 1;
        curDisplayPage = 1;
        loadData.Clear();
        loadCompletePages.Clear();
    }
    #endregion

    private void RecorMsg(int count)
    {
        // A count of zero or less shows "目前暂无数据". Any positive count clears the text, which is why
        // callers pass 1 to clear it.
        if (count <= 0)
        {
            RecordText.text = "目前暂无数据";
        }
        else
        {
            RecordText.text = "";
        }

    }

    public void CloseActivityPanel()
    {
        // Closes the open level-one item by replaying its click, which toggles it shut. The tester
        // button goes through OnClickModelTest and other items through clickedMenuLevel1.
        // HidePanel then clears everything else.
        if (curLeftMenuLevel1 != null)
        {
            if (curLeftMenuLevel1.gameObject.name == "tester")
            {
                OnClickModelTest(curLeftMenuLevel1.gameObject);
            }
            else
            {
                clickedMenuLevel1(curLeftMenuLevel1.gameObject);
            }
        }
        HidePanel();
    }

    private void HidePanel()
    {
        // Destroys every slot and cached page, hides every product-side panel and sub-panel, and
        // clears the empty-result text.
        DestroyExitPrefab();
        twoOrThreePanel.SetActive(false);
        threePanel.SetActive(false);
        pagePanel.SetActive(false);
        showItem.SetActive(false);
        filterPanel.SetActive(false);
        CloseAllSinglePanel();
        RecordText.text = "";
    }
    /// <summary>
    /// windows菜单消失调用关闭所有Panel调用  Close();
    /// </summary>
    public override void Close()
    {
        // Stops downloads and releases the load lock before the open menu is closed.
        base.Close();
        StopAllCoroutines();
        beginLoad = false;
        CloseActivityPanel();
    }

    private void OnDestroy()
    {
        // Releases the load lock and stops this object's coroutines as it is destroyed.
        beginLoad = false;
        StopAllCoroutines();
    }

    /// <summary>
    /// Set by SearchCallback when a search returns products, and used for the empty-result text.
    /// </summary>
    private bool haveResult = false;
    /// <summary>
    /// Both paths in personGetProducts set this to 0. A non-zero value would make ProductCallBack
    /// call personExecutionLogEnd.
    /// </summary>
    private int ExecutionLogID = 0;
    [HideInInspector]
    public bool isFavrioutZuhe = false;
    private bool isClickPersonal = false;
    private bool isClickFavriout = false;
    private bool isClickModelTest = false;
    /// <summary>
    /// Set when a page request is sent and cleared by each callback, DestroyExitPrefab, Close and
    /// OnDestroy. While it is true, PageIndexChange still builds requests but sends none.
    /// </summary>
    private bool beginLoad = false;

    /// <summary>
    /// Shown by personGetProducts when no slots exist yet, and hidden by the product and search
    /// callbacks.
    /// </summary>
    public GameObject proLoadingImageGObj;
    /// <summary>
    /// Pairs a filter button with the value it sends. It is also used for the brand group.
    /// </summary>
    [Serializable]
    private class MaterialButtonNode
    {
        public GameObject item;
        public string value;
    }
    [Serializable]
    public class StyleButtonNode
    {
        public GameObject item;
        public Text text;
        public string value;
    }
    [Serializable]
    public class ExtraButtonNode
    {
        public GameObject item;
        public Text text;
        public string value;
        /// <summary>
        /// The ConfID of the extra filter entry this button stands for.
        /// </summary>
        public int id;
    }
    public InputField searchInput; // 搜索输入框
    public Button searchBtn;//搜索按钮
    public Button scanBtn;//扫码搜索
    /// <summary>
    /// The scan panel, opened by ScanImgCallback and closed when a level-one item is clicked.
    /// </summary>
    public ScanImagePanel ScanImagePanel;//扫一扫面板
    LeftSingleBase[] singleBase;

    public Button proBtn;
    public Button combinBtn;
    public GameObject favrioutGamePanel;
    public Transform favrioutParent;
    public GameObject filtTitleText;
    public GameObject filterContentPanel;
    /// <summary>
    /// Prefab used both for filter buttons and for the chips that show active filter values.
    /// </summary>
    public GameObject filtButton;
    /// <summary>
    /// Container for the filter group titles and rows. FilterView empties it before each request.
    /// </summary>
    public Transform filtParent;

    int logoCount = 0;
}
