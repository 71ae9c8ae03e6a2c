/*
 * Lets the user pick a chair product from a paged, filterable server list and place a number of
 * them around a desk-like product, along either its length or its width. SetSize must run before
 * Open, because Open parses the stored size string and StyleBrandCallBack reads the stored
 * product's category; Dto must also be set before any spacing is calculated. The filter dropdowns,
 * the search button and the pager all lead into LoadProducts, whose callbacks fill a reusable pool
 * of list tiles and start one image download per tile. Clicking a tile sets selectID; the count
 * and spacing fields then recompute each other through CaculateSpaceAndCount. The create button
 * sends the layout to the scene as a HouseProAround JSON string.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class PutTheChairPanel : UIBase
{
    /// <summary>
    /// Tiles are created once and reused across pages. Each tile's GameObject name is its pool
    /// index, and ClickBack parses that name to find the tile.
    /// </summary>
    private List<ChairNode> _chairNodePool;
    /// <summary>
    /// Number of products on the current page. ClickBack only scans this many tiles, so hidden
    /// tiles beyond it cannot be selected.
    /// </summary>
    private int count;
    public PageManager pageController;

    /// <summary>
    /// ID of the chosen chair product, with 0 meaning none. The count and spacing inputs and the
    /// create button refuse to act while it is 0.
    /// </summary>
    private int selectID;
    private double length;
    private double width;
    /// <summary>
    /// Records which input the user focused last: 1 for chair count, 2 for chair spacing, and 0
    /// after Close. The orientation toggles use it to decide which value to keep and which to
    /// recompute.
    /// </summary>
    private int recordToggle;

    public GameObject chairPrefab;
    public Transform chairParent;

    /// <summary>
    /// Size string in "length_width" form. SetSize stores it and Open splits it on '_'.
    /// </summary>
    private string m_size;

    [SerializeField] private Dropdown categoryList;
    [SerializeField] private Dropdown styleList;
    [SerializeField] private Dropdown materialList;
    [SerializeField] private Dropdown seriesList;

    [SerializeField] private Button cancleBtn;
    [SerializeField] private Button searchBtn;
    [SerializeField] private Button createBtn;

    [SerializeField] private Toggle verticalToggle;
    [SerializeField] private Toggle horizonToggle;

    [SerializeField] private InputField searchInput;
    [SerializeField] private InputField chairNumInput;
    [SerializeField] private InputField chairSpaceInput;
    [SerializeField] private InputField deskSpaceInput;

    private string material = string.Empty;
    private string style = string.Empty;
    private string series = string.Empty;

    /// <summary>
    /// Category IDs loaded in Open. The category dropdown's index is used directly as an index into
    /// this list.
    /// </summary>
    private List<int> productExtra;
    /// <summary>
    /// Category filter that is actually sent in requests. It holds at most one ID, the one picked
    /// in the category dropdown.
    /// </summary>
    private List<int> curProductExtra = new List<int>();

    /// <summary>
    /// Sprite-download coroutines that are still running. Refreash and Close use this list to stop
    /// them before the tiles they write into are reused.
    /// </summary>
    public List<IEnumerator> Coroutines = new List<IEnumerator>();

    /// <summary>
    /// Footprint of the desk being surrounded. CaculateSpaceAndCount reads MainProLength and
    /// MainProWidth from it.
    /// </summary>
    public AroundData Dto { get; set; }
    /// <summary>
    /// Holds only the products of the current page, and FindProduct searches only this list.
    /// </summary>
    private List<ServiceResponseProductData> Items { get; set; }

    private RoomProductDto RProduct { get; set; }

    private int m_chairCount = 0;

    /// <summary>
    /// Setting the count writes the matching spacing into chairSpaceInput and then stores the
    /// count. Values above 30 are cut to 30 and written back to the field. Zero or negative values
    /// raise an alert but are still stored; with no positive count, CaculateSpaceAndCount leaves
    /// the spacing field unchanged.
    /// </summary>
    public int m_ChairCount
    {
        get { return m_chairCount; }
        set
        {
            if (value <= 0)
            {
                PCController.pcController.showAlertMessage("当前椅子数为0", 3);
            }
            else if (value > 30)
            {
                value = 30;
                chairNumInput.text = value.ToString();
                PCController.pcController.showAlertMessage("家具数量超过限制个数", 3);
            }

            CaculateSpaceAndCount(value, -1);
            m_chairCount = value;
        }
    }

    private double m_chairSpace = 0;

    /// <summary>
    /// Setting the spacing recomputes the chair count into chairNumInput. A spacing of 0 fails the
    /// space &gt; 0 test in CaculateSpaceAndCount, so the count field is then not updated.
    /// </summary>
    private double m_ChairSpace
    {
        get { return m_chairSpace; }
        set
        {
            CaculateSpaceAndCount(-1, value);
            m_chairSpace = value;
        }
    }

    private int pageIndex = 1;

    /// <summary>
    /// The value is clamped to 1..PageCount. The upper clamp runs second, so it wins when PageCount
    /// is below 1, for example 0 after a search that finds no records.
    /// </summary>
    public int PageIndex
    {
        get { return pageIndex; }
        set
        {
            if (value <= 1)
            {
                value = 1;
            }

            if (value >= PageCount)
            {
                value = PageCount;
            }

            pageIndex = value;
        }
    }

    private int pageCount = 1;

    /// <summary>
    /// Once the user is past page 1, the value is frozen, so page callbacks cannot change the
    /// pager's range in the middle of browsing.
    /// </summary>
    public int PageCount
    {
        get { return pageCount; }
        set
        {
            //已经非第一页时不再赋值
            if (PageIndex > 1)
            {
                return;
            }

            pageCount = value;
        }
    }

    public Text recordText;

    //存储下拉选框的选项
    private List<string> styleContent = new List<string>() {"全部", "现代"};
    private List<string> materialContent = new List<string>() {"全部", "实木", "皮艺"};
    private List<string> seriesContent = new List<string>() {"全部"};
    private List<string> categoryContent = new List<string>() {"全部"};


    /// <summary>
    /// Filter value sent in requests. It is the dropdown caption, or an empty string while the
    /// catch-all first option is shown. StyleContent and SeriesContent follow the same rule.
    /// </summary>
    public string MaterialContent
    {
        get
        {
            if (!materialList.captionText.text.Equals("全部"))
            {
                return materialList.captionText.text;
            }

            return "";
        }
    }

    public string StyleContent
    {
        get
        {
            if (!styleList.captionText.text.Equals("全部"))
            {
                return styleList.captionText.text;
            }

            return "";
        }
    }

    public string SeriesContent
    {
        get
        {
            if (!seriesList.captionText.text.Equals("全部"))
            {
                return seriesList.captionText.text;
            }

            return "";
        }
    }

    /// <summary>
    /// Uses the same rule as the other filters, but compares against its own placeholder caption
    /// text.
    /// </summary>
    public string CategoryContent
    {
        get
        {
            if (!categoryList.captionText.text.Equals("所有分类"))
            {
                return categoryList.captionText.text;
            }

            return "";
        }
    }

    /// <summary>
    /// Wires every control once and pre-creates 15 hidden tiles, which matches the request page
    /// size of 15. The style, material and series dropdowns start with the built-in lists;
    /// StyleBrandCallBack may later replace them for a category.
    /// </summary>
    public override void Init()
    {
        styleList.ClearOptions();
        styleList.AddOptions(styleContent);
        materialList.ClearOptions();
        materialList.AddOptions(materialContent);
        seriesList.ClearOptions();
        seriesList.AddOptions(seriesContent);
        styleList.onValueChanged.AddListener(delegate(int n)
        {
            LoadProducts();
        });
        materialList.onValueChanged.AddListener(delegate(int n)
        {
            LoadProducts();
        });
        seriesList.onValueChanged.AddListener(delegate(int n)
        {
            LoadProducts();
        });
        // Picking a category clears the search text, narrows curProductExtra to the matching ID
        // and then reloads. The bounds check keeps an index past productExtra from throwing; in
        // that case the previous filter stays.
        categoryList.onValueChanged.AddListener(delegate(int n)
        {
            if (categoryList.value < productExtra.Count)
            {
                searchInput.text = "";
                curProductExtra.Clear();
                if (productExtra.Count > 0)
                {
                    curProductExtra.Add(productExtra[categoryList.value]);
                }
            }

            LoadProducts();
        });
        cancleBtn.onClick.AddListener(() =>
        {
            selectID = 0;
            Close();
        });

        searchBtn.onClick.AddListener(() => { LoadProducts(); });

        // Focusing the count or spacing field records which one the user is driving. If no chair
        // is selected yet, it clears that field and shows an alert instead.
        EventTriggerListener.Get(chairNumInput.gameObject).onSelect = OnSelectNum;
        EventTriggerListener.Get(chairSpaceInput.gameObject).onSelect = OnSelectSpace;
        // Runs only when editing ends. Negative numbers clear the field with an alert, non-numbers
        // just clear it, and any other value goes through m_ChairCount, which clamps it and
        // recomputes the spacing.
        chairNumInput.onEndEdit.AddListener(delegate(string n)
        {
            int val;
            if (int.TryParse(n, out val))
            {
                if (val < 0)
                {
                    chairNumInput.text = "";
                    PCController.pcController.showAlertMessage("请输入一个大于0的数", 3);
                    return;
                }
                else
                    m_ChairCount = val;
            }
            else
                chairNumInput.text = "";
        });
        // Follows the same rules as the count field, but the value goes through m_ChairSpace,
        // which recomputes the chair count.
        chairSpaceInput.onEndEdit.AddListener(delegate(string n)
        {
            double val;
            if (double.TryParse(n, out val))
            {
                if (val < 0)
                {
                    chairSpaceInput.text = string.Empty;
                    PCController.pcController.showAlertMessage("请输入一个大于0的数", 3);
                    return;
                }
                else
                {
                    m_ChairSpace = val;
                    chairSpaceInput.interactable = true;
                }
            }
            else
                chairSpaceInput.text = string.Empty;
        });
       
        // Runs on every keystroke. It clamps the desk-to-chair gap to 0..1000 and rewrites the
        // text: "1500" becomes "1000" with an alert, "-5" becomes "0", and unparsable text is
        // cleared.
        deskSpaceInput.onValueChanged.AddListener(delegate(string n)
        {
            double val;
            if (double.TryParse(n, out val))
            {
                if (val > 1000)
                {
                    val = 1000;
                    PCController.pcController.showAlertMessage("桌椅间距超过1000", 3);
                }

                if (val <= 0)
                    val = 0;
                deskSpaceInput.text = string.Format("{0}", val);
            }
            else
                deskSpaceInput.text = "";
        });

        createBtn.onClick.AddListener(() =>
        {
            if (selectID == 0)
            {
                PCController.pcController.showAlertMessage("请选择需要环绕的商品", 3);
                return;
            }

            if (deskSpaceInput.text.Equals(""))
            {
                deskSpaceInput.text = 0.ToString();
            }
            
            if (String.IsNullOrEmpty(chairNumInput.text))
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae("没有输入椅子数量", 1.5f);
                return;
            }
            
            // If the chair's model list is already in the scene cache, the layout is built at
            // once. Otherwise the loading indicator is shown, details are fetched, and
            // ProductDetailCallBack stores them and builds the layout.
            Products pro = CSencesController.Instance.fnGetProducts(selectID.ToString());
            if (pro.ModelList != null && pro.ModelList.Count > 0)
            {
                createAroundProduct();
            }
            else
            {
                CUserInterface.fnSetLoading("1");
                List<string> products = new List<string>();
                products.Add(selectID.ToString());
                PCController.pcController.GetProductDetailController(products, ProductDetailCallBack);
            }
        });
        // Switching orientation changes which desk side the chairs follow. The value entered last
        // (count when recordToggle is 1, spacing when it is 2) is kept and the other is
        // recomputed; with 0, nothing changes. The horizontal toggle below does the same.
        verticalToggle.onValueChanged.AddListener(delegate(bool n)
        {
            if (n)
            {
                switch (recordToggle)
                {
                    case 1:
                        CaculateSpaceAndCount(m_ChairCount, -1);
                        break;
                    case 2:
                        CaculateSpaceAndCount(-1, m_ChairSpace);
                        break;
                }
            }
        });
        horizonToggle.onValueChanged.AddListener(delegate(bool n)
        {
            if (n)
            {
                switch (recordToggle)
                {
                    case 1:
                        CaculateSpaceAndCount(m_ChairCount, -1);
                        break;
                    case 2:
                        CaculateSpaceAndCount(-1, m_ChairSpace);
                        break;
                }
            }
        });
        // Pre-builds 15 hidden tiles so the first page can fill without instantiating anything.
        CreatePool(15);
    }

    private void ProductDetailCallBack(bool state, GetProductDetailsResponseData data)
    {
        // Stays true unless the details arrived, were inserted into the local database and the
        // layout was built. A failed insert and a server error therefore both end in the generic
        // retry alert and a diagnosis upload; a server error also shows its own message first.
        bool isTipError = true;
        CUserInterface.fnSetLoading("0");
        if (state && data.IsOperationSuccess)
        {
            bool isOk = PCDatabase.pcDatabase.insertProductByServiceResponseDatas(data.Result.Products, false);
            if (isOk)
            {
                createAroundProduct();
                isTipError = false;
            }
        }
        else
        {
            PCController.pcController.showAlertMessage(data.ErrorMessage, 3);
            var g = new PCExampleClass();
            g.UploadAppDiagnosisForError("PutTheChairPanel - ProductDetailCallBack ErrorMessage: 后台返回错误 " +
                                         data.ErrorMessage);
        }

        if (isTipError)
        {
            string erro = "椅子数据获取失败,请重新尝试.";
            PCController.pcController.showAlertMessage(erro, 3);
            var g = new PCExampleClass();
            g.UploadAppDiagnosisForError("PutTheChairPanel - ProductDetailCallBack ErrorMessage: " + erro);
        }
    }

    /// <summary>
    /// Reads the desk gap and chair count in order and stops with an alert at the first one that
    /// does not parse. The fit check runs before the spacing field is read because, for a positive
    /// count, CaculateSpaceAndCount rewrites chairSpaceInput, so the spacing sent is the recomputed
    /// one.
    /// </summary>
    private void createAroundProduct()
    {
        HouseProAround hpa = new HouseProAround();
        double DeskSp = 0;
        if (!String.IsNullOrEmpty(deskSpaceInput.text) && double.TryParse(deskSpaceInput.text, out DeskSp))
        {
            hpa.MainProSpace = DeskSp;
        }
        else
        {
            PCController.pcController.showAlertMessage("桌椅间距输入错误.请重新输入.", 3);
            return;
        }

        int proNum = 0;
        if (!string.IsNullOrEmpty(chairNumInput.text) && int.TryParse(chairNumInput.text, out proNum))
        {
            hpa.AroundProNum = proNum;
        }
        else
        {
            PCController.pcController.showAlertMessage("椅子数量输入错误.请重新输入", 3);
            return;
        }

        if (!CaculateSpaceAndCount(proNum, DeskSp))
        {
            return;
        }

        double ChairSp = 0;
        if (!String.IsNullOrEmpty(chairSpaceInput.text) && double.TryParse(chairSpaceInput.text, out ChairSp))
        {
            hpa.AroundProSpace = ChairSp;
        }
        else
        {
            PCController.pcController.showAlertMessage("椅子间距输入错误.请重新输入", 3);
            return;
        }

        hpa.AroundProID = selectID.ToString();
        hpa.AroundType = verticalToggle.isOn ? $"{1},{2}" : $"{3},{4}";

        // Sends the layout to the scene as serialized HouseProAround JSON, then closes the panel.
        string result = JsonConvert.SerializeObject(hpa);
        CUserInterface.userInterface.fnCreateAround(result);
        CUserInterface.userInterface.fnOpenCloseSingleClickIosUI("1");
        Close();
    }

    /// <summary>
    /// Page 1 is treated as a new search: the loading text shows, every tile is hidden, and
    /// GetChairBack rebuilds the pager. Other pages are answered by PageCallBack, which keeps the
    /// pager's range.
    /// </summary>
    private void LoadProducts(int index)
    {
        if (index == 1)
        {
            recordText.gameObject.SetActive(true);
            recordText.text = "加载数据中,请稍后.";
            if (_chairNodePool != null)
            {
                for (int i = 0; i < _chairNodePool.Count; i++)
                {
                    _chairNodePool[i].item.SetActive(false);
                }
            }

            PCController.pcController.personGetProducts(GetData(index, MaterialContent, StyleContent, SeriesContent,
                curProductExtra, searchInput.text), GetChairBack);
        }
        else
            PCController.pcController.personGetProducts(GetData(index, MaterialContent, StyleContent, SeriesContent,
                    curProductExtra, searchInput.text),
                PageCallBack);
    }

    //分页请求方法
    private void LoadProducts()
    {
        // After these two lines PageIndex is always 1. On a later page the PageCount reset is
        // ignored, but that count is then at least 2, so index 1 survives the clamp.
        PageCount = 1;
        PageIndex = 1;
        LoadProducts(PageIndex);
    }

    /// <summary>
    /// Each opening rebuilds the category list from local data, resets the filters and the pager,
    /// and requests page 1 of the first category with no search text. m_size must already hold
    /// "length_width" from SetSize, otherwise the Split and Parse below throw.
    /// </summary>
    public override void Open(string str = "")
    {
        base.Open(str);
        productExtra = PCDatabase.pcDatabase.GetPutChairData("环绕椅");
        categoryList.ClearOptions();
        categoryContent.Clear();
        List<string> nameList = PCDatabase.pcDatabase.GetChairCategory(productExtra);
        if (nameList.Count > 0)
        {
            categoryContent.AddRange(nameList);
        }
        categoryList.AddOptions(categoryContent);
        // Setting value on a dropdown that shows a different option raises its onValueChanged,
        // which also triggers a reload through LoadProducts.
        categoryList.value = 0;
        styleList.value = 0;
        materialList.value = 0;
        seriesList.value = 0;
        recordText.gameObject.SetActive(false);
        PageIndex = 1;
        curProductExtra.Clear();
        if (productExtra.Count > 0)
        {
            curProductExtra.Add(productExtra[0]);
        }

        PCController.pcController.personGetProducts(GetData(1, "", "", "", curProductExtra), GetChairBack);
        string[] strs = m_size.Split('_');

        length = double.Parse(strs[0]);
        width = double.Parse(strs[1]);
        chairNumInput.text =
            chairSpaceInput.text =
                deskSpaceInput.text = string.Empty;
        // Category metadata arrives later in StyleBrandCallBack and may replace the options of the
        // three filter dropdowns.
        PCController.pcController.personCategoryMeta(0, null, StyleBrandCallBack);
    }

    /// <summary>
    /// For styles, materials and brands, the first entry whose CategoryID equals the stored
    /// product's category supplies the options. One empty name is removed, the catch-all option is
    /// prepended, and the list replaces the dropdown's options, modifying the response's own list.
    /// A dropdown with no matching entry keeps its options; a failed request restores the built-in
    /// defaults.
    /// </summary>
    private void StyleBrandCallBack(bool isSuceess, CategoryMetaReponseData data)
    {
        if (data.IsOperationSuccess == true)
        {
            //style
            for (int i = 0; i < data.Result.Styles.Count; i++)
            {
                if (data.Result.Styles[i].CategoryID == RProduct.categoryID)
                {
                    styleList.ClearOptions();
                    if (data.Result.Styles[i].Names.Contains(""))
                    {
                        int val = data.Result.Styles[i].Names.FindIndex((n) => { return n.Equals(""); });
                        data.Result.Styles[i].Names.RemoveAt(val);
                    }

                    data.Result.Styles[i].Names.Insert(0, "全部");
                    styleList.AddOptions(data.Result.Styles[i].Names);
                    break;
                }
            }

            //Material
            for (int i = 0; i < data.Result.Materials.Count; i++)
            {
                if (data.Result.Materials[i].CategoryID == RProduct.categoryID)
                {
                    materialList.ClearOptions();
                    if (data.Result.Materials[i].Names.Contains(""))
                    {
                        int val = data.Result.Materials[i].Names.FindIndex((n) => { return n.Equals(""); });
                        data.Result.Materials[i].Names.RemoveAt(val);
                    }

                    data.Result.Materials[i].Names.Insert(0, "全部");
                    materialList.AddOptions(data.Result.Materials[i].Names);
                    break;
                }
            }

            //Brands
            for (int i = 0; i < data.Result.BrandNames.Count; i++)
            {
                if (data.Result.BrandNames[i].CategoryID == RProduct.categoryID)
                {
                    seriesList.ClearOptions();
                    if (data.Result.BrandNames[i].Names.Contains(""))
                    {
                        int val = data.Result.BrandNames[i].Names.FindIndex((n) => { return n.Equals(""); });
                        data.Result.BrandNames[i].Names.RemoveAt(val);
                    }

                    data.Result.BrandNames[i].Names.Insert(0, "全部");
                    seriesList.AddOptions(data.Result.BrandNames[i].Names);
                    break;
                }
            }
        }
        else
        {
            materialList.ClearOptions();
            materialList.AddOptions(materialContent);

            styleList.ClearOptions();
            styleList.AddOptions(styleContent);

            seriesList.ClearOptions();
            seriesList.AddOptions(seriesContent);
        }
    }

    //获取类系对应的下拉框信息
    public List<string> GetBrands<T>(int categoryID, List<BrandNamesData> data, Dropdown downList)
    {
        // Single throws when no entry, or more than one entry, has the category ID. It returns the
        // matching entry's Names list itself.
        return data.Single(t => t.CategoryID == categoryID).Names;
    }


    //当点击的时候赋值
    public void SetSize(RoomProductDto dct)
    {
        RProduct = dct;
        m_size = dct.realSize;
    }

    /// <summary>
    /// Closing resets the selection, focus mode and search text, stops the coroutines, and hides
    /// every tile and its highlight. The tiles stay in the pool for the next opening.
    /// </summary>
    public override void Close()
    {
        searchInput.text = "";

        transform.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
        pageController.gameObject.SetActive(false);
        selectID = 0;
        StopAllCoroutines();
        recordText.gameObject.SetActive(false);
        recordToggle = 0;
        foreach (var item in _chairNodePool)
        {
            item.item.SetActive(false);
            item.button.onClick.RemoveAllListeners();
            item.maskGame.SetActive(false);
        }

        foreach (var item in Coroutines)
        {
            StopCoroutine(item);
        }

        Coroutines.Clear();
    }

    /// <summary>
    /// Handles the response to a page-1 request; the guard drops responses that arrive after the
    /// panel was hidden or destroyed. The page count is the record count divided by 15, rounded up,
    /// so 31 records give 3 pages. Tiles refresh only if the products were also stored locally, and
    /// the rebuilt pager calls LoadProducts with the page that was clicked.
    /// </summary>
    private void GetChairBack(bool state, GetProductDetailsResponseData data)
    {
        if (this != null && gameObject != null &&gameObject.activeSelf)
        {
            if (data.IsOperationSuccess)
            {
                PageCount = Mathf.CeilToInt(data.Result.RecordCount/15f);
                if (PCDatabase.pcDatabase.insertProductByServiceResponseDatas(data.Result.Products, false))
                {
                    count = data.Result.Products.Count;
                    Items = data.Result.Products;
                    Refreash(data.Result.Products);
                }

                pageController.gameObject.SetActive(true);
                pageController.ResetPageControllerState();
                pageController.RefreshPageState(PageCount, (n) => { LoadProducts(n); });
                recordText.gameObject.SetActive((data.Result.Products.Count <= 0));
            }
            else
            {
                recordText.gameObject.SetActive(true);
                pageController.gameObject.SetActive(false);
            }

            // Set after visibility is decided, so whenever the text is shown it reads as "no
            // records" and replaces the loading message.
            recordText.text = "暂无记录";
        }
    }

    /// <summary>
    /// Works like GetChairBack for later pages, but keeps the pager's range and only updates its
    /// state, even if the panel is no longer active.
    /// </summary>
    private void PageCallBack(bool state, GetProductDetailsResponseData data)
    {
        if (this != null && gameObject != null &&gameObject.activeSelf)
        {
            if (data.IsOperationSuccess)
            {
                PageCount = Mathf.CeilToInt(data.Result.RecordCount/15f);
                if (PCDatabase.pcDatabase.insertProductByServiceResponseDatas(data.Result.Products, false))
                {
                    count = data.Result.Products.Count;
                    Items = data.Result.Products;
                    Refreash(data.Result.Products);
                }

                recordText.gameObject.SetActive((data.Result.Products.Count <= 0));
            }
            else
            {
                recordText.gameObject.SetActive(true);
            }

            recordText.text = "暂无记录";
        }
        pageController.SetPageControllerState();
    }

    private void Refreash(List<ServiceResponseProductData> Products)
    {
        // Earlier downloads are stopped before tiles are reused, so a late image cannot land on a
        // tile that now shows another product.
        foreach (var item in Coroutines)
        {
            StopCoroutine(item);
        }

        Coroutines.Clear();
        // CreatePool grows the pool to at least Products.Count and hides every tile, so tiles past
        // this page stay hidden. Without a prefab it returns false and nothing is shown.
        if (CreatePool(Products.Count))
        {
            for (int i = 0; i < Products.Count; i++)
            {
                _chairNodePool[i].item.SetActive(true);
                _chairNodePool[i].image.sprite = null;
                _chairNodePool[i].wait.SetActive(true);
                _chairNodePool[i].text.text = Products[i].Name;
                _chairNodePool[i].ID = Products[i].ID;
                // Stops filling tiles if the panel became inactive, so no coroutine starts on an
                // inactive object.
                if (this == null || gameObject == null || enabled == false || !gameObject.activeSelf)
                {
                    break;
                }
                Coroutines.Add(PutTheChairPanelLoadSprite(Products[i].SmallImageURL, i));
                StartCoroutine(Coroutines[Coroutines.Count - 1]);
                EventTriggerListener.Get(_chairNodePool[i].button.gameObject).onClick = ClickBack;
            }
        }
    }

    /// <summary>
    /// The click comes from the tile's Mask child, so its parent is the tile root, whose name is
    /// its pool index. If the name does not parse, nothing is selected. Otherwise the matching
    /// tile's product becomes selectID and only that tile's highlight stays on.
    /// </summary>
    private void ClickBack(GameObject go)
    {
        if (go != null)
        {
            go = go.transform.parent.gameObject;
        }
        else
        {
            return;
        }

        int result = 0;
        if (int.TryParse(go.name, out result))
        {
            for (int i = 0; i < count; i++)
            {
                if (result == i)
                {
                    selectID = _chairNodePool[i].ID;
                    _chairNodePool[i].maskGame.SetActive(true);
                }
                else
                {
                    _chairNodePool[i].maskGame.SetActive(false);
                }
            }
        }
    }

    private void OnSelectNum(GameObject go)
    {
        if (selectID == 0)
        {
            PCController.pcController.showAlertMessage("请选择需要环绕的商品", 3);
            chairNumInput.text = "";
            return;
        }

        recordToggle = 1;
    }

    private void OnSelectSpace(GameObject go)
    {
        if (selectID == 0)
        {
            PCController.pcController.showAlertMessage("请选择需要环绕的商品", 3);
            chairSpaceInput.text = "";
            return;
        }

        recordToggle = 2;
    }

    private class ChariBounds
    {
        public double width { set; get; }
        public double lenth { set; get; }
    }

    //计算当前比较.以及空间的值
    private bool CaculateSpaceAndCount(int nums, double space)
    {
        // If the selected chair is not on the current page, the method alerts, clears both fields
        // and returns false.
        ServiceResponseProductData _icinfo = FindProduct(selectID);
        Products data = CSencesController.Instance.fnGetProducts(selectID.ToString());
        ChariBounds chairBounds = new ChariBounds();
        if (_icinfo != null)
        {
            //如果有大模型显示.就使用大模型
            if (data.ModelList != null && data.ModelList.Count > 0 && data.ModelList[0] != null)
            {
                chairBounds.lenth = data.ModelList[0].ProductLength;
                chairBounds.width = data.ModelList[0].ProductWeight;
            }
            else
            {
                chairBounds.lenth = data.ModelLength;
                chairBounds.width = data.ModelWidth;
            }
        }
        else
        {
            PCController.pcController.showAlertMessage("请选择椅子", 3);
            chairNumInput.text = "";
            chairSpaceInput.text = "";
            return false;
        }

        double Space = 0;
        // An empty desk gap counts as 0.
        double deskspace = double.Parse(string.IsNullOrEmpty(deskSpaceInput.text) ? 0.ToString() : deskSpaceInput.text);

        double AroundDiameter = Dto.MainProLength;
        double AroundWidth = Dto.MainProWidth;

        //椅子占地大小
        double CircleSpace = chairBounds.lenth;
        double CircleWeight = chairBounds.width;

        double Height, AircleR;

        double resultSpace = 0;
        if (verticalToggle.isOn)
        {
            // Example, vertical layout, D=160, W=80, gap 0, chair 40×40: radius 100, angle
            // 2·asin(0.8)=1.855, chair radius 80, arc 148.4, resultSpace 108.4. The asin argument
            // is 2DW/(D²+W²), which never exceeds 1 for positive sizes.
            Height = (AroundDiameter * AroundDiameter + AroundWidth * AroundWidth) / (AroundWidth * 4);
            AircleR = Height + deskspace - CircleWeight / 2;
            resultSpace = 2 * Math.Asin(0.5 * AroundDiameter / Height) * (AircleR);
            resultSpace = resultSpace - CircleSpace;
        }
        else
        {
            Height = (AroundDiameter * AroundDiameter + AroundWidth * AroundWidth) / (AroundDiameter * 4);
            AircleR = Height + deskspace - CircleWeight / 2;
            resultSpace = 2 * Math.Asin(0.5 * AroundWidth / Height) * (AircleR);
            resultSpace = resultSpace - CircleSpace;
        }

        // From a count, the gap between chairs is resultSpace/(nums-1) minus one chair length, and
        // one chair gives a gap of 0. In the example, 3 chairs give 14.2, shown as "14"; 4 chairs
        // give -3.9, which alerts and returns false.
        if (nums > 0)
        {
            //产品的数量
            if (nums > 0)
            {
                Space = (nums == 1) ? 0 : (resultSpace / (nums - 1) - CircleSpace);
                chairSpaceInput.text = string.Format("{0:F0}", Space);
            }

            if (Space < 0)
            {
                PCController.pcController.showAlertMessage("输入的椅子数量大于桌子的" + (verticalToggle.isOn ? "长度" : "宽度"), 3f);
                return false;
            }
        }

        // From a gap, the count is round(resultSpace/(gap+chair length))+1. A gap of 14 in the
        // example gives round(2.007)+1 = 3. Both branches run when both arguments are positive.
        if (space > 0)
        {
            int val = (int) Mathf.Round((float) (resultSpace / (space + CircleSpace))) + 1;

            chairNumInput.text = string.Format("{0:F0}", val);
        }

        return true;
    }

    //寻找产品方法
    private ServiceResponseProductData FindProduct(int id)
    {
        if (Items != null)
        {
            return Items.Find((ServiceResponseProductData item) => { return item.ID == id; });
        }

        return null;
    }

    /// <summary>
    /// On success, turns the downloaded texture into a centered sprite on tile i and hides its
    /// waiting marker. On error the marker stays visible.
    /// </summary>
    IEnumerator PutTheChairPanelLoadSprite(string url, int i)
    {
        var www = new WWW(url);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            Texture2D texture2D = www.texture;
            Sprite sp = Sprite.Create(texture2D,
                new Rect(0, 0, texture2D.width, texture2D.height), new Vector2(0.5f, 0.5f));
            _chairNodePool[i].image.sprite = sp;
            _chairNodePool[i].wait.SetActive(false);
        }
    }


    /// <summary>
    /// Grows the pool to count tiles, naming each by its index under chairParent, then hides every
    /// tile; the pool never shrinks. The prefab must have the children "bottom/Text", "Mask",
    /// "Mask/MaskGame" and "Image", or GetComponent on the null Find result throws.
    /// </summary>
    private bool CreatePool(int count)
    {
        if (chairPrefab == null)
        {
            return false;
        }

        if (_chairNodePool == null)
        {
            _chairNodePool = new List<ChairNode>();
        }

        for (int i = _chairNodePool.Count; i < count; i++)
        {
            GameObject prefab = GameObject.Instantiate(chairPrefab);
            prefab.name = i.ToString();
            prefab.transform.SetParent(chairParent);
            // SetParent keeps the world transform by default, so local rotation and scale are
            // reset afterwards.
            prefab.transform.localEulerAngles = Vector3.zero;
            prefab.transform.localScale = Vector3.one;
            ChairNode node = new ChairNode();
            node.item = prefab;
            node.text = prefab.transform.Find("bottom/Text").GetComponent<Text>();
            node.button = prefab.transform.Find("Mask").GetComponent<Button>();
            node.image = prefab.GetComponent<Image>();
            node.maskGame = prefab.transform.Find("Mask/MaskGame").gameObject;
            node.wait = prefab.transform.Find("Image").gameObject;
            _chairNodePool.Add(node);
        }

        for (int i = 0; i < _chairNodePool.Count; i++)
        {
            _chairNodePool[i].item.SetActive(false);
        }

        return true;
    }

    /// <summary>
    /// One pooled tile: root object, sprite target, name label, click button, product ID, selection
    /// highlight and waiting marker.
    /// </summary>
    public class ChairNode
    {
        public GameObject item;
        public Image image;
        public Text text;
        public Button button;
        public int ID;
        public GameObject maskGame;
        public GameObject wait;
    }

    //获取请求体
    private GetProductsRequestData GetData(int pageIndex, string material, string style, string seriname,
        List<int> temp, string key = "")
    {
        GetProductsRequestData requestData = new GetProductsRequestData()
        {
            CustomerID = ZFTools.GetCustomerID(),
            IsProductPortal = false,
            PurposeType = 0,
            SearchKey = key,
            Meterial = material,
            BrandName = seriname,
            Style = style,
            PageIndex = pageIndex,
            ProductCategoryCIDs = temp,
            PageSize = 15,
            OrderByType = 2,
            isShowIn3D = true,
            IsDescending = true,
            IsOlnyCustomerFavorite = false,
            IsOnlyPendingProductModelTest = false,
        };
        return requestData;
    }
}
