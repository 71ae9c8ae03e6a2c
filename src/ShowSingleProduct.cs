/*
 * Shows a paged grid of product summaries that can be searched by keyword, narrowed by category or
 * filter fields, and opened into detail or 3D panels. Every search path builds a request with
 * SetRequestData and sends it through GetProductSummariesFun. SetRequestData also copies in the
 * stored filter fields and category ID. SummariesCallBack then sets up the pager and assigns
 * ResultProducts, whose setter redraws the grid through UpdataSingleItem. Grid items come from a
 * reusable pool built by CreatePool, and each item's object name is its pool index, which
 * ClickItemData parses to find the product. A loading mask stays up until the response arrives,
 * and FixedUpdate shows periodic waiting messages while it is visible.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Dt.UI;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Application = UnityEngine.Application;

/// <summary>
/// UI panel derived from UIView; Init wires the listeners, and Open decides whether a reload is
/// needed.
/// </summary>
public class ShowSingleProduct : UIView
{
    public Text goodsText;
    public Button closeGoodsBtn;
    public Button categoryBtn;
    public GameObject categoryGame;
    public GameObject goodsGame;

    public InputField mKeyInput;
    public Button searchBtn;
    public Button ScanBtn;

    public Button selectCustomBtn;
    public Button addCustomBtn;
    public Text customNameTxt;
    public Button orderBtn;
    public Text orderNumberText;
    public Button CreateProductBtn;

    //产品容器
    public Transform productSummariesParent;
    public GameObject productSummariesPrefab;
    public PageManager pageController;

    /// <summary>
    /// Page index of the latest request, set by GetProductSummariesFun; SummariesCallBack rebuilds
    /// the pager only when it is 1, and Close sets it to 0.
    /// </summary>
    private int Index;
    /// <summary>
    /// Number of pages, computed in SummariesCallBack from the record count at 24 per page.
    /// </summary>
    private int pageCount;

    public Text showResult;

    /// <summary>
    /// Pool of grid items; it grows but never shrinks, and items beyond the current result count
    /// are kept hidden.
    /// </summary>
    private List<ProductSummariesNode> summariesNode;
    /// <summary>
    /// Selected category; a negative value means no category and shows the category view, and
    /// SetRequestData sends it only when greater than 0.
    /// </summary>
    private int clientMenuID;
    private string clientMenuTxt;
    private const string defaultInputStr = "请输入搜索的商品的名称或者ID";

    /// <summary>
    /// Last request built by ShowFilterData; cleared when the goods view is closed.
    /// </summary>
    private GetProductsRequestData RequestData;

    /// <summary>
    /// 产品容器
    /// </summary>
    public class ProductSummariesNode
    {
        public GameObject item;
        public Button _3dShow;
        public Text idText;
        public int id; //真实产品ID；

        public string BrandName;//品牌//

        public Text finnalPriceText;
        public Text crossPriceText;
        public RawImage contentImage;
        public RawImage LogoImage;
    }

    private bool dontDisplayProductPrice;
    /// <summary>
    /// Starts at -1 so the first Open always differs from PCController.CurrentRangeType and loads
    /// products.
    /// </summary>
    private int CurShowRangeType = -1;
    [HideInInspector] public bool ChangedLogo; //品牌logo是否有更改
    private bool DisplayLogoOnBrochure = true;//是否显示品牌logo
    [HideInInspector] public bool ChangedLicences; //权限是否更改

    /// <summary>
    /// Handles of cover-image coroutines, stopped and cleared when the user picks another page.
    /// </summary>
    List<UnityEngine.Coroutine> _coroutines = new List<UnityEngine.Coroutine>();

    private List<ProductSummariesData> _resultProducts;

    /// <summary>
    /// Assigning this property also redraws the grid through UpdataSingleItem, which reads the
    /// list's Count.
    /// </summary>
    private List<ProductSummariesData> ResultProducts
    {
        set
        {
            _resultProducts = value;
            UpdataSingleItem(value);
        }
        get { return _resultProducts; }
    }

    private ClientsResponseData clientData { set; get; }

    /// <summary>
    /// Builds a log request with every timestamp set to now and returns it as JSON; the string is
    /// sent with the product request and reused as a fallback in SummariesCallBack.
    /// </summary>
    private string getSendLogStr()
    {
        SendLogToServerRequest curSendLog = new SendLogToServerRequest(); //IOS给log日志发消息
        curSendLog.MethodName = "GetProductSummaries";
        curSendLog.CallerStartTime = DateTime.Now;
        curSendLog.StartTime = DateTime.Now;
        curSendLog.CheckOne = DateTime.Now;
        curSendLog.CheckTwo = DateTime.Now;
        curSendLog.CheckThree = DateTime.Now;
        curSendLog.EndTime = DateTime.Now;

        string parStr = JsonConvert.SerializeObject(curSendLog);
        return parStr;
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init()
    {
        base.Init();
        // Pre-creates 24 hidden items, matching the page size of 24 used by SetRequestData.
        CreatePool(24);
        clientMenuID = -1;
        orderNumberText.text = "";
        goodsGame.SetActive(false);
        //关闭商品分类
        closeGoodsBtn.onClick.AddListener(() =>
        {
            // Closing the goods view clears the category and the stored request, so
            // SetCategoryState shows the category view and reloads with the current search text;
            // the filter panel is refreshed with the current range type.
            clientMenuID = -1;
            RequestData = null;
            SetCategoryState();
           UIManger.Instance.OpenPanel<SingleProductFilter>().RefreshData(CurShowRangeType,false);
        });
        //打开商品分类
        categoryBtn.onClick.AddListener(
            () => { UIManger.Instance.OpenPanel<CategorySelectPanel>().Open(InitCategoryIDS); });
        showResult.text = "";

        //点击选择客户
        selectCustomBtn.onClick.AddListener(() =>
        {
            UIManger.Instance.OpenPanel<SingleSelectCustomerPanel>().OpenPanel(SelecCallBack);
        });
        //点击创建客户
        addCustomBtn.onClick.AddListener(() =>
        {
            UIManger.Instance.OpenPanel<CreateCustomPanel>().Open(SelecCallBack, true);
        });

        //询价单
        orderBtn.onClick.AddListener(() =>
        {
            if (String.IsNullOrEmpty(ZFTools.GetSingleItemClientJsonStr()))
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae("请在产品详情中选择客户在打开", 2.5f);
                return;
            }
            QuotationOrderPanel.Instance.Open();
        });

        //新建产品
        CreateProductBtn.onClick.AddListener(() =>
        {
            UIManger.Instance.OpenPanel<CreateProductPanel>().Open();
        });


        EventTriggerListener.Get(mKeyInput.gameObject).onSelect = OnSelectKey;
        // Ending an edit always searches page 1, even with empty text, which lists products
        // without a keyword; the placeholder is restored when the field is left empty.
        mKeyInput.onEndEdit.AddListener((string n) =>
        {
            if (string.IsNullOrEmpty(n))
            {
                mKeyInput.placeholder.GetComponent<Text>().text = defaultInputStr;
            }
            GetProductSummariesFun(SetRequestData(n, 1));
        });

        searchBtn.onClick.AddListener(() =>
        {
            // Unlike ending an edit, the search button does nothing for an empty field.
            if (string.IsNullOrEmpty(mKeyInput.text))
            {
                return;
            }


            GetProductSummariesFun(SetRequestData(mKeyInput.text, 1));
        });

        ScanBtn.onClick.AddListener(() =>
        {
            SelectPicturePanel.Instance.OpenDiaogBack(
                delegate(Texture2D texture, string path, bool succeeded) { ScanImgCallback(texture, path, succeeded); }
            );
        });
    }

    /// <summary>
    /// Only a successful pick opens the scan panel with the image path and texture.
    /// </summary>
    private void ScanImgCallback(Texture2D texture, string path, bool succeeded)
    {
        if (succeeded)
        {
            UIManger.Instance.OpenPanel<SingleProductScanImagePanel>().Open(path, texture, false);
        }
    }

    /// <summary>
    /// Runs when a customer is picked or created: passes the customer to the detail panel, shows
    /// its name and caches it.
    /// </summary>
    private void SelecCallBack(ClientsResponseData data)
    {
        UIManger.Instance.OpenPanel<SingleDetailItem>().SelecCallBack(data);
        customNameTxt.text = data.Name;
        saveCurClientDataJson(data);
     
    }

    private void saveCurClientDataJson(ClientsResponseData data)
    {
        clientData = data;
        // The customer object is changed in place: its CustomerID is replaced with
        // ZFTools.GetCustomerID() before it is stored and cached.
        clientData.CustomerID = ZFTools.GetCustomerID();
        ZFTools.SetCurSelectClientDataJsonStr(clientData); //缓存
    }
    /// <summary>
    /// 点击搜索框析构默认搜索文字
    /// </summary>
    /// <param name="go"></param>
    private void OnSelectKey(GameObject go)
    {
        mKeyInput.placeholder.GetComponent<Text>().text = "";
    }

    /// <summary>
    /// 设置分类和详情状态
    /// </summary>
    private void SetCategoryState()
    {
        // A negative clientMenuID selects the category view, which reloads page 1 with the current
        // search text; otherwise the goods view shows the category title and loads page 1 with no
        // keyword.
        bool state = clientMenuID < 0;
        categoryGame.SetActive(state);
        goodsGame.SetActive(!state);
        MaskBG.SetActive(true);
        tipImage.gameObject.SetActive(true);
        if (!state)
        {
            goodsText.text = clientMenuTxt;
            GetProductSummariesFun(
                SetRequestData(null, 1));
        }
        else
        {
            string ss = "";
            if (!string.IsNullOrEmpty(mKeyInput.text))
            {
                ss = mKeyInput.text;
            }

            GetProductSummariesFun(
                SetRequestData(ss, 1));
        }
    }

    /// <summary>
    /// 刷新数据
    /// </summary>
    /// <param name="itemData"></param>
    private void UpdataSingleItem(List<ProductSummariesData> itemData)
    {
        // Stopping coroutines first keeps late image downloads for the previous page from writing
        // into reused items.
        this.StopAllCoroutines();

        // Clears covers so reused items don't show an old image while their new one loads.
        ResetContentImage();
        // CreatePool grows the pool to the result count and hides every item; only the first
        // itemData.Count items are shown again below, and nothing is shown if the prefab is
        // missing.
        if (CreatePool(itemData.Count))
        {
            for (int i = 0; i < itemData.Count; i++)
            {
                summariesNode[i].item.SetActive(true);
                EventTriggerListener.Get(summariesNode[i].item).onClick = ClickItemData;
                summariesNode[i].id = itemData[i].ID;
                summariesNode[i].BrandName = itemData[i].BrandName;


                // A title that is empty or a single space falls back to the numeric ID as the
                // caption.
                if (String.IsNullOrEmpty(itemData[i].Title) || itemData[i].Title==" ")
                {
                    summariesNode[i].idText.text = itemData[i].ID.ToString();
                }
                else
                {
                    summariesNode[i].idText.text = itemData[i].Title.Trim();
                }


                // Prices show only when hiding is off, the final price is nonzero and the range
                // type is not 0; the final price has no decimals and the crossed price keeps two,
                // so 99.6 and 120 show as ￥100 and ￥120.00.
                if (!dontDisplayProductPrice &&
                    itemData[i].DefaultFinallyPrice != 0 &&
                    PCController.CurrentRangeType != 0)
                {
                    summariesNode[i].finnalPriceText.transform.parent.gameObject.SetActive(true);
                    summariesNode[i].finnalPriceText.text = String.Format("￥{0:F0}", itemData[i].DefaultFinallyPrice);
                    summariesNode[i].crossPriceText.text = string.Format("￥{0:F2}", itemData[i].DefaultCrossedPrice);
                }
                else
                {
                    summariesNode[i].finnalPriceText.transform.parent.gameObject.SetActive(false);
                }

                //可3D Or 带边DXF
                summariesNode[i]._3dShow.gameObject.SetActive(itemData[i].CanUseIn3D);
                Transform tempbrand = summariesNode[i].LogoImage.transform;
                // An item whose CustomerID equals the current customer ID counts as created by
                // this customer and uses the logo key "-999" instead of a company ID; an item with
                // company ID 0 that is not customer-created gets no logo.
                bool isCustomCreate = itemData[i].CustomerID == ZFTools.GetCustomerID();
                //没有权限显示ID为0
                if (DisplayLogoOnBrochure && (itemData[i].ProductCompanyID != 0 || isCustomCreate))
                {
                    var company = isCustomCreate ? "-999" : itemData[i].ProductCompanyID.ToString();
                    string dest = ZFTools.GetLogoPath(company);
                    // The logo shows only if a path is returned and that file exists.
                    if (!string.IsNullOrEmpty(dest) && ZFTools.isExit(dest))
                    {
                        tempbrand.gameObject.SetActive(true);
                        Texture texture = ZFTools.ReadTexture(dest);
                        if (texture != null)
                        {
                            tempbrand.GetComponent<RawImage>().texture = texture;
                            texture.filterMode = FilterMode.Trilinear;
                            var width = texture.width;
                            var height = texture.height;
                            // The longer side is fitted to 74, or to 42 when the image is square
                            // or the short-to-long ratio is above 0.8: 200x100 gives 74x37, 100x90
                            // gives 42x37.8, and 64x64 gives 42x42.
                            var basicWidth = 74f;
                            if (width == height)
                            {
                                basicWidth = 42;
                                tempbrand.GetComponent<RectTransform>().sizeDelta = new Vector2(basicWidth, basicWidth);
                            }
                            else if (width > height)
                            {
                                if (((float) height / width) > 0.8f)
                                {
                                    basicWidth = 42;
                                }

                                tempbrand.GetComponent<RectTransform>().sizeDelta =
                                    new Vector2(basicWidth, (float) basicWidth / width * height);
                            }
                            else
                            {
                                if (((float) width / height) > 0.8f)
                                {
                                    basicWidth = 42;
                                }

                                tempbrand.GetComponent<RectTransform>().sizeDelta =
                                    new Vector2((float) basicWidth / height * width, basicWidth);
                            }
                        }
                    }
                    else
                    {
                        tempbrand.gameObject.SetActive(false);
                    }
                }
                else
                {
                    tempbrand.gameObject.SetActive(false);
                }

                // Covers download only while this object is active, because Unity cannot start a
                // coroutine on an inactive object; each handle is kept so a page change can stop
                // it.
                if (!String.IsNullOrEmpty(itemData[i].MiddleImageURL) && this.gameObject.activeSelf)
                {
                    _coroutines.Add(this.StartCoroutine(LoadTexture(itemData[i].MiddleImageURL,
                        summariesNode[i].contentImage)));
                }
            }
        }
    }

    private void ResetContentImage()
    {
        for (int i = 0; i < summariesNode.Count; i++)
        {
            summariesNode[i].contentImage.texture = null;
        }
    }

    /// <summary>
    /// Item names are their pool indexes, so parsing the name gives the position in ResultProducts;
    /// the product ID is then passed to the detail panel as a string.
    /// </summary>
    private void ClickItemData(GameObject go)
    {
        int index = 0;
        if (int.TryParse(go.name, out index))
        {
            string id = ResultProducts[index].ID.ToString();
            SingleDetailItem scrProduct = UIManger.Instance.OpenPanel<SingleDetailItem>();
            scrProduct.InitItemData(id);
            scrProduct.Open();
        }
    }

    /// <summary>
    /// Downloads an image, gives it mipmaps through ZFTools and fits it into a 194 box, truncating
    /// the short side: 400x200 gives 194x97, 200x300 gives 129x194, and a square gives 194x194. A
    /// failed download leaves the cleared texture; unused assets are unloaded either way.
    /// </summary>
    private IEnumerator LoadTexture(string url, RawImage rawImage)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            // The 1x1 size is only a start; LoadImage resizes the texture to the decoded image.
            Texture2D texture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
            texture.LoadImage(www.bytes);
            texture.Apply();

            //进行Mipmap等级设置
            Texture2D mipmapTexture = ZFTools.SetTextureUseMipMap(texture);
            rawImage.texture = mipmapTexture;
            Vector2 imageSize = new Vector2(194, 194);
            if (mipmapTexture.width > mipmapTexture.height)
            {
                imageSize = new Vector2(194, (float) (int) (194 / (float) mipmapTexture.width * mipmapTexture.height));
            }
            else
            {
                imageSize = new Vector2((float) (int) (194 / (float) mipmapTexture.height * mipmapTexture.width), 194);
            }

            rawImage.rectTransform.sizeDelta = imageSize;
        }

        www = null;
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// 打开分类界面回调
    /// </summary>
    /// <param name="Ids"></param>
    /// <param name="text"></param>
    public void InitCategoryIDS(int Ids, string text)
    {
        // Category panel callback: stores the chosen ID and title and switches to the goods view
        // through SetCategoryState.
        clientMenuID = Ids;
        clientMenuTxt = text;
        SetCategoryState();
    }

    /// <summary>
    /// 重写打开界面回调
    /// </summary>
    public override void Open()
    {
        base.Open();
        // The order button is enabled only when ZFTools.ChangeInputTxt returns false for the order
        // number text.
        orderBtn.interactable = !ZFTools.ChangeInputTxt(orderNumberText.text);
        CreateProductBtn.gameObject.SetActive(true);
        // Reloads page 1 only if the logo or price settings, the range type, or the logo and
        // licence flags changed, or if no result has arrived yet. Otherwise the previous page
        // stays. The local copies are synced so the next Open compares against them.
        if (DisplayLogoOnBrochure != PCController.DisplayLogoOnBrochure
            || dontDisplayProductPrice != PCController.dontDisplayProductPrice
            || PCController.CurrentRangeType != CurShowRangeType
            || ResultProducts == null
            || ChangedLogo||ChangedLicences)
        {
            ChangedLogo = false;
            var tempComponents = UIManger.Instance.OpenPanel<SingleProductFilter>();
            DisplayLogoOnBrochure = PCController.DisplayLogoOnBrochure;
            dontDisplayProductPrice = PCController.dontDisplayProductPrice;
            // ChangedLicences is passed to the filter refresh before it is reset.
            tempComponents.RefreshData(PCController.CurrentRangeType,ChangedLicences);
            ChangedLicences = false;
            CurShowRangeType = PCController.CurrentRangeType;
            GetProductSummariesFun(
                SetRequestData(null, 1));
        }

        // Users with the YeZhu identity get no customer selection or creation controls.
        bool isYezhu = ZFTools.PersonIdentity == CustomerIdentity.YeZhu;
        selectCustomBtn.gameObject.SetActive(!isYezhu);
        addCustomBtn.gameObject.SetActive(!isYezhu);
        customNameTxt.gameObject.SetActive(!isYezhu);
        UIManger.Instance.OpenPanel<SingleProductFilter> ().Open ();
    }

    //删除创建的商品之后重新刷新
    public void DeleteCusRefresh()
    {
        // Reloads page 1 with the current search text, keeping the stored filters and category.
        string tempS = "";
        if (!string.IsNullOrEmpty(mKeyInput.text))
        {
            tempS = mKeyInput.text;
        }

        GetProductSummariesFun(SetRequestData(tempS, 1));
    }

    /// <summary>
    /// 刷新当前选择的客户
    /// </summary>
    public void RefreshCurCustomer()
    {
        // Reloads the cached customer and searches the first 8 matches for its name;
        // SearchCallBack reselects it only if a match has the same ID.
        clientData = ZFTools.GetCurSelectClientDataJsonStr();
        if (clientData != null && !String.IsNullOrEmpty(clientData.Name))
        {
            PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), clientData.Name,
                SearchCallBack
                , pageSize: 8, pageIndex: 1, clientGUID: ""); //搜索当前的客户
        }
    }

    private void SearchCallBack(bool state, GetCustomerClientsData data)
    {
        // Unity's overloaded equality makes this true once the component is destroyed, so late
        // callbacks stop here.
        if (this == null) return;
        if (data.IsOperationSuccess && ZFTools.IsCurrentScene((int) UIIndex.MainIndex) && data.Result.Items.Count > 0)
        {
            foreach (var singleData in data.Result.Items)
            {
                if (singleData.ID == clientData.ID)
                {
                    customNameTxt.text = clientData.Name;
                    SelecCallBack(singleData);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 调取获取商品列表
    /// </summary>
    /// <param name="data"></param>
    public void GetProductSummariesFun(GetProductsRequestData data)
    {
        // Stores the page index so SummariesCallBack can tell a fresh search (page 1) from a page
        // change.
        Index = data.PageIndex;
     
        MaskBG.SetActive(true);
        tipImage.gameObject.SetActive(true);
        
        PCController.pcController.personGetProductSummaries(data, SummariesCallBack, getSendLogStr());
    }
    
    
    private void SendLogToServerSuccessCallback(string callBackStr, string userInfoStr = "")
    {
    }

    private void SendLogToServerFailCallback(string callBackStr, string userInfoStr = "")
    {
    }
    private void SummariesCallBack(bool state, ProductSummariesReponseData data)
    {
        if (this == null) return;
        // When logging is on, the log sent is the one parsed from the response's userInfoStr if
        // present, or a fresh one marked with a different Parameters text; either way the caller
        // end time is stamped now.
        if (UnityToService.unityToService != null && UnityToService.callAPISendLog) //IOS给log日志发消息
        {
            SendLogToServerRequest curSendLog; //IOS给log日志发消息
            if (!string.IsNullOrEmpty(data.userInfoStr))
            {
                 curSendLog = JsonConvert.DeserializeObject<SendLogToServerRequest>(data.userInfoStr);
                 curSendLog.Parameters = "SummariesCallBack end";
            }
            else
            {
                 curSendLog = JsonConvert.DeserializeObject<SendLogToServerRequest>(getSendLogStr());
                 curSendLog.Parameters = "string.IsNullOrEmpty(data.userInfoStr)";
            }

            curSendLog.CallerEndTime = DateTime.Now;
            UnityToService.unityToService.SendLogToServer(curSendLog, SendLogToServerSuccessCallback,
                SendLogToServerFailCallback);
        }

        // Any exception while applying the response is uploaded as a diagnosis message, with the
        // response's userInfoStr appended when the response exists.
        try
        {
            // Responses are ignored unless the main scene is current.
            if (ZFTools.IsCurrentScene((int) UIIndex.MainIndex))
            {
                if (tipImage != null && tipImage.gameObject != null && MaskBG != null)
                {
                    MaskBG.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
                    tipImage.gameObject.SetActive(false);
                }

                // On failure the server's error message is shown and the grid keeps its previous
                // products.
                if (!state || !data.IsOperationSuccess)
                {
                    AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 2.5f);
                }
                else
                {
                    if (this != null && this.gameObject != null && this.gameObject.activeSelf)
                    {
                        // Pages round up at 24 per page: 50 records give 3 pages, 0 records give
                        // 0.
                        pageCount = Mathf.CeilToInt((float) data.Result.RecordCount / 24f);

                        //一旦点击搜索重设置page列表。
                        if (Index == 1)
                        {
                            // Page 1 resets the pager and registers the page-change handler, which
                            // stops pending cover downloads and requests page n with the current
                            // search text; other pages only update the pager state.
                            pageController.ResetPageControllerState();
                            //refresh pageControl 
                            pageController.RefreshPageState(pageCount, n =>
                            {
                                foreach (var coroutine in _coroutines)
                                {
                                    this.StopCoroutine(coroutine);
                                }
                                _coroutines.Clear();
                                string ss = "";
                                if (!string.IsNullOrEmpty(mKeyInput.text))
                                {
                                    ss = mKeyInput.text;
                                }

                                GetProductSummariesFun(
                                    SetRequestData(ss, n));
                            });
                        }
                        else
                        {
                            pageController.SetPageControllerState();
                        }

                        // TipsMessage is read before ResultProducts is replaced, so it reflects
                        // the previous response: the first text when no list had arrived yet, the
                        // second otherwise.
                        showResult.text = pageCount == 0 ? TipsMessage : "";
                        ResultProducts = data.Result.Products;
                    }
                }
            }
        }
        catch (Exception e)
        {
            string errors = ("单品界面SummariesCallBack报错 : " + e.Message);
            if (data != null)
            {
                errors += " userinfo : " + data.userInfoStr;
            }
            PCExampleClass util = new PCExampleClass();
            util.UploadAppDiagnosisForError(errors);
        }


    }

    private string TipsMessage
    {
        get
        {
            string showStr;
            if (ResultProducts == null)
            {
                showStr = "此账户无产品";
            }
            else
            {
                showStr = "当前类别没有产品";
            }

            return showStr;
        }
    }

    /// <summary>
    /// 创建Item
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    private bool CreatePool(int count)
    {
        // Returns false without creating anything when the prefab is missing, which makes
        // UpdataSingleItem show nothing.
        if (productSummariesPrefab == null)
        {
            return false;
        }

        if (summariesNode == null)
        {
            summariesNode = new List<ProductSummariesNode>();
        }

        // Adds items only from the current pool size up to count, so repeated calls never
        // duplicate; each new item is named with its index for ClickItemData.
        for (int i = summariesNode.Count; i < count; i++)
        {
            GameObject item = UnityEngine.Object.Instantiate(productSummariesPrefab);
            item.name = i.ToString();
            item.transform.SetParent(productSummariesParent, true);
            item.transform.localEulerAngles = Vector3.zero;
            item.transform.localScale = Vector3.one;

            ProductSummariesNode node = new ProductSummariesNode();
            node.item = item;
            node.idText = item.transform.Find("idText").GetComponent<Text>();
            node.finnalPriceText = item.transform.Find("Bottom/finnalPriceText").GetComponent<Text>();
            node.crossPriceText = item.transform.Find("Bottom/crossPriceText").GetComponent<Text>();
            node.contentImage = item.transform.Find("MaskImage/contentImage").GetComponent<RawImage>();
            node._3dShow = item.transform.Find("3D").gameObject.GetComponent<Button>();
            // The 3D button reads the node's caption, brand and ID at click time, so it follows
            // whatever product the item currently shows.
            node._3dShow.onClick.AddListener((() =>
            {
                UIManger.Instance.OpenPanel<ProductShow3DPanel>().OpenShow3D(node.idText.text, node.BrandName, node.id);
            }));
            node.LogoImage = item.transform.Find("brand").GetComponent<RawImage>();
            summariesNode.Add(node);
        }

        // Hides every pooled item, including those about to be reused.
        for (int i = 0; i < summariesNode.Count; i++)
        {
            summariesNode[i].item.SetActive(false);
        }

        return true;
    }

    private void OnDestroy()
    {
        this.StopAllCoroutines();
    }
    
    /// <summary>
    /// Filter values set by ShowFilterData and copied into every request by SetRequestData, so they
    /// stay in force for searches, page changes and category changes until the next ShowFilterData
    /// call.
    /// </summary>
    private string Color;
    private string Brand;
    private string Material;
    private string Series;
    private bool IsOnlyCustomerCreate;
    private bool IsShowIn3D;
    /// <summary>
    /// 分类过滤
    /// </summary>
    /// <param name="color"></param>
    /// <param name="material"></param>
    /// <param name="brand"></param>
    /// <param name="series"></param>
    public void ShowFilterData(string color, string material, string brand, string series, bool isOnlyCustomerCreate, bool isShowIn3D)
    {
        // A filter change always starts again at page 1 with the current search text.
        Index = 1;
        Color = color;
        Brand = brand;
        Material = material;
        Series = series;
        IsOnlyCustomerCreate = isOnlyCustomerCreate;
        IsShowIn3D = isShowIn3D;
        string ss = "";
        if (!string.IsNullOrEmpty(mKeyInput.text))
        {
            ss = mKeyInput.text;
        }

        RequestData = SetRequestData(ss, 1);

        GetProductSummariesFun(RequestData);
    }

    /// <summary>
    /// 设置数据参数
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    private GetProductsRequestData SetRequestData(string key, int pageIndex)
    {
        // Builds page pageIndex of 24 results, descending, with order type 2; isShowIn3D is set
        // false here and later replaced with the stored filter value.
        var data = new GetProductsRequestData();
        data.CustomerID = ZFTools.GetCustomerID();
        data.IsProductPortal = true;
        data.OrderByType = 2;
        data.PurposeType = 1;
        data.SearchKey = key;
        data.ColorName = Color;
        data.Meterial = Material;
        data.SeriesName = Series;
        data.BrandName = Brand;
        data.PageIndex = pageIndex;
        data.PageSize = 24;
        data.isShowIn3D = false;
        data.IsOnlyPendingProductModelTest = false;
        // A category ID of 0 or less leaves ClientMenuID at its default.
        if (clientMenuID > 0)
            data.ClientMenuID = clientMenuID;
        data.IsDescending = true;

        data.IsOnlyCustomerCreate = IsOnlyCustomerCreate;
        data.isShowIn3D = IsShowIn3D;
        return data;
    }

    //关闭界面  需要清空当前页数

    public override void Close()
    {
        base.Close();
        StopAllCoroutines();
        // Clears the page index and page count; cover coroutines stop with the panel.
        Index = 0;
        pageCount = 0;
    }
    public GameObject MaskBG;
    public Image tipImage;
    private float passedTime = 0f;
    /// <summary>
    /// While the loading indicator is visible, a message shows every 10 seconds of accumulated
    /// time. The first five are waiting messages, and from the sixth (about 60 seconds) a
    /// network-quality message is shown instead. Hiding the indicator resets the count, but
    /// passedTime keeps its partial value.
    /// </summary>
    private void FixedUpdate()
    {
        
        if (tipImage.gameObject.activeSelf)
        {
            // Inside FixedUpdate, Unity returns the fixed time step for Time.deltaTime, so this
            // adds up elapsed time.
            passedTime += Time.deltaTime;
            if (passedTime > 10f)
            {
                alertCount+=1;
                passedTime = 0;
                if (AlertGlobalTipPanel.Instance != null)
                {
                    if (alertCount >= 6)
                    {
                        AlertGlobalTipPanel.Instance.ShowTipsMessgae("当前您的网络连接质量不佳,请检测网络状况...", 2.5f);
                    }
                    else
                    {
                        AlertGlobalTipPanel.Instance.ShowTipsMessgae("资源加载中,请耐心等待...", 2.5f);
                    }
                }
            }
        }
        else
        {
            if (alertCount > 0)
            {
                alertCount = 0;
            }
        }
    }

    /// <summary>
    /// Number of 10-second alerts in the current loading period, reset once the indicator hides.
    /// </summary>
    public int alertCount =0;
}
