/*
 * Shows one product's details in a panel and adds a chosen price variant to a per-client shopping
 * cart that is stored as a JSON text file. InitItemData stores the product ID and Open requests
 * the product. DetailsCallBack then assigns ItemData, whose setter picks a default price and fills
 * the view through UpdateItemData. That view is either an embedded browser or a native layout with
 * images, attribute labels and pooled price rows. The confirm-order button builds one button per
 * price option detail, and clicking a button resolves the matching price through the PriceDetails
 * links, storing it in mchoosedPrice and GetPriceID. Confirming the popup either asks for a
 * customer or builds a DetailsInfo entry, merges it into the client's saved cart and writes the
 * file back under the client's GUID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using Newtonsoft.Json;
using ZenFulcrum.EmbeddedBrowser;
using DilitechUnityShare;

public class SingleDetailItem : UIView
{

    public Button closeBtn;
    public Text productID;
    public Text productName;
    /// <summary>
    /// Brand of the loaded product, filled by UpdateItemData and passed on to the 3D and contact
    /// panels.
    /// </summary>
    public string BrandName;
    public Button orderBtn;
    public Text OrderText;
    /// <summary>
    /// Badge with the total quantity of all cart entries; it is empty when the cart is empty (see
    /// SetOrderNumebrTxt).
    /// </summary>
    public Text orderNumberText;

    public Transform contentImageParent;
    /// <summary>
    /// Template cloned once per product image; Init hides it and each clone is activated.
    /// </summary>
    public GameObject contentImagePrefab;
    public Button leftBtn;
    public Button rightBtn;

    public Browser browser;
    public GameObject browserPanel;
    public GameObject detailsPanel;

    public Text countText;
    public Text priceText;
    public GameObject mask;
    public Button sureOrderBtn;

    public Sprite favrioutSprite;
    public Sprite unFavrioutSprite;
    public Button AddFavBtn;
    public Button CallFacBtn;
    public Button DeleteBtn;
    public Button EditBtn;
    public Button plusBtn;
    public Button minusBtn;
    public Text goodsNumberTxt;
    public Text priceIDTxt;
    public Text priceStockCountTxt;
    public Text priceFinallyPriceTxt;
    public Text priceCrossedPriceTxt;
    public Button sureGoodsBtn;
    public Button closeGoodsBtn;
    /// <summary>
    /// Popup for choosing a price variant and quantity; sureOrderBtn opens it and it is hidden
    /// again when the item is added to the cart.
    /// </summary>
    public GameObject showPriceGame;
    public Button Has3D;
    public RawImage LogoImage;

    public GameObject titlePrefab;
    public GameObject contentPrefab;
    public GameObject contentTitlePrefab;
    public GameObject setContentPrefab;
    public Transform priceParent;
    /// <summary>
    /// Last client deserialized by the GUID getter; overwritten on every read of GUID.
    /// </summary>
    private ClientsResponseData selectClientData;
    /// <summary>
    /// Price currently selected in the option popup. It is set to the first price when ItemData is
    /// assigned and replaced by OptionButtonCallBack; CanChoosed, isChoosed and changeChoosePrice
    /// all read it.
    /// </summary>
    private ServiceResponseProductPriceData mchoosedPrice;
    private int GoodsCount
    {
        get
        {
            // The quantity is read back from goodsNumberTxt rather than from addNumber; text that
            // does not parse, or parses to a negative number, gives 0.
            int goodsCount = 0;
            int.TryParse(goodsNumberTxt.text, out goodsCount);
            if (goodsCount <= 0)
                goodsCount = 0;
            return goodsCount;
        }
    }

    /// <summary>
    /// Handles of the online detail requests that AddClientSingleData starts for merged child
    /// products.
    /// </summary>
    private List<Coroutine> returnDetial = new List<Coroutine>();
    private List<ServiceResponseProductImageData> productImags = null;
    private List<ServiceResponseProductImageData> ProductImages
    {
        get
        {
            return productImags;
        }
        set
        {
            // Every assignment first clears the displayed images. Children are destroyed from the
            // last one down to index 1, so the first child under contentImageParent is kept. Only
            // a non-empty list spawns new images; null or empty just leaves the area cleared.
            for (int i = contentImageParent.childCount - 1; i >= 1; i--)
            {
                DestroyImmediate(contentImageParent.GetChild(i).gameObject);
            }
            productImags = value;
            if (value == null)
                return;
            if (value.Count == 0)
                return;
            UpdateImags(value);
        }
    }

    private string productIDS;
    private string desciption;//产品的介绍
    private string isContailsHtml;//判断是否是html;  
    public string IsContailsHtml
    {
        get
        {
            return isContailsHtml;
        }
        private set
        {
            isContailsHtml = value;
            // An empty or null string shows the native details panel and loads the product images
            // from ItemData, so ItemData must already be assigned. Any other string hides that
            // panel and is handed to the browser as its Url.
            bool noHtml = string.IsNullOrEmpty(value);
            browserPanel.SetActive(!noHtml);
            detailsPanel.SetActive(noHtml);
            if (!noHtml)
            {
                browser.Url = value;
            }
            else
            {
                ProductImages = ItemData.ProductImages;
            }
        }
    }

    private ServiceResponseProductData itemData;
    public ServiceResponseProductData ItemData
    {
        get
        {
            return itemData;
        }
        private set
        {
            // Null is ignored, so this setter never clears the product; Close clears the backing
            // field directly. itemData is stored before UpdateItemData runs because UpdateItemData
            // and IsContailsHtml read ItemData. The first price becomes the default selection.
            if (value != null)
            {
                itemData = value;
                if (value.Prices.Count > 0)
                {
                    mchoosedPrice = value.Prices[0];
                }
                UpdateItemData(value);
            }
        }
    }

    /// <summary>
    /// Backing value of CanAddNumber; once set it is never below 1.
    /// </summary>
    private int addNumber = 0;
    /// <summary>
    /// Runs after a customer is picked. It shows the name on ShowSingleProduct, stores the client
    /// as JSON, loads that client's saved cart and refreshes the badge. The item itself is not
    /// added here, so the user has to confirm again.
    /// </summary>
    public void SelecCallBack(ClientsResponseData data)
    {
        UIManger.Instance.OpenPanel<ShowSingleProduct>().customNameTxt.text = data.Name;
        ZFTools.SetSingleItemClientJsonStr(JsonConvert.SerializeObject(data));
        SetDetailInfo();
        SetOrderNumebrTxt();
    }
    public int CanAddNumber
    {
        get
        {
            return addNumber;
        }
        private set
        {
            // The stored value is clamped to at least 1. The visible quantity only changes when
            // the new value lies between 1 and the selected price's stock, or is at least 1 when
            // no price resolves. Example with stock 3: at 3, plus stores 4 but goodsNumberTxt
            // keeps "3". At 1, minus stores 1 and the text stays "1". GoodsCount reads the text,
            // so the cart gets the shown number.
            addNumber = value <= 1 ? 1 : value;
            if (ReturnProductPrice != null)
            {
                int stockCount = ReturnProductPrice.StockCount;
                if (value >= 1 && value <= stockCount)
                {
                    goodsNumberTxt.text = value + "";
                }
            }
            else
            {
                if (value >= 1)
                {
                    goodsNumberTxt.text = value + "";
                }
            }
        }
    }
    /// <summary>
    /// Fills the popup header from the price resolved by GetPriceID; if none resolves, the previous
    /// texts stay. The bracketed ID is the product ID, not the price ID. Prices appear only when
    /// FinallyPrice is positive and PCController.CurrentRangeType is non-zero; otherwise both price
    /// texts are blanked.
    /// </summary>
    private void UpdateDetailInfoPanle()
    {
        ServiceResponseProductPriceData price = ReturnProductPrice;
        if (price != null)
        {
            priceIDTxt.text = string.Format("[{0}]", ItemData.ID);
            priceStockCountTxt.text = string.Format("库存:{0}", price.StockCount);
            if (price.FinallyPrice > 0 && PCController.CurrentRangeType != 0)
            {
                priceFinallyPriceTxt.text = string.Format("价格：￥<color=red>{0:F2}</color>", price.FinallyPrice);
                priceCrossedPriceTxt.text = string.Format("￥{0:F2}", price.CrossedPrice);
            }
            else
            {
                priceFinallyPriceTxt.text = "";
                priceCrossedPriceTxt.text = "";
            }
        }
    }

    /// <summary>
    /// Wires the button and browser handlers and prepares the empty cart list, the hidden panels
    /// and a pool of ten price rows. DetailInfo is created here so that DetailCount and
    /// SetDetailInfo have a list before any file is read.
    /// </summary>
    public override void Init()
    {
        showPriceGame.SetActive(false);
        DetailInfo = new List<DetailsInfo>();
        orderNumberText.text = "";
        minusBtn.onClick.AddListener(() =>
        {
            // The setter clamps at 1 and checks stock, so decrementing from 1 leaves the quantity
            // at 1.
            CanAddNumber--;
        });
        plusBtn.onClick.AddListener(() =>
        {
            CanAddNumber++;
        });
        closeGoodsBtn.onClick.AddListener(() =>
        {
            showPriceGame.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
        });

        sureGoodsBtn.onClick.AddListener(() =>
        {
            // Without a stored client, a customer has to be picked first; for the
            // CustomerIdentity.YeZhu identity no picker opens, so the click does nothing. With a
            // client stored, the popup closes and the item goes to the cart.
            if (string.IsNullOrEmpty(ZFTools.GetSingleItemClientJsonStr()))
            {
                if (ZFTools.PersonIdentity != CustomerIdentity.YeZhu)
                    UIManger.Instance.OpenPanel<SingleSelectCustomerPanel>().OpenPanel(SelecCallBack);
            }
            else
            {
                showPriceGame.SetActive(false);
                AddClientSingleData();
            }
        });

        // Shows the loading panel while the embedded browser is loading raw content and hides it
        // when loading stops.
        browser.onNavStateChange += () =>
        {
            if (browser.IsLoadingRaw)
            {
                ZFTools.OpenLoadingPanel("正在加载，请稍候...", true);
            }
            else
            {
                ZFTools.CloseLoadingPanel();
            }
        };
        detailsPanel.SetActive(false);
        browserPanel.SetActive(false);
        sureOrderBtn.onClick.AddListener(() =>
        {
            // Each opening resets the quantity to 1 and shows the popup.
            CanAddNumber = 1;
            showPriceGame.SetActive(true);
            // GetPriceID is -1 after Open and 0 after closeBtn. While it holds an ID above 1, the
            // option buttons built earlier and their selection are kept, and the header is not
            // refreshed.
            if (GetPriceID > 1)
                return;
            if (ItemData == null)
                return;
            if (ItemData.Prices.Count > 0)
            {
                // Old option objects are destroyed before rebuilding, so titles and grids are not
                // duplicated.
                for (int i = priceParent.childCount - 1; i >= 0; i--)
                {
                    DestroyImmediate(priceParent.GetChild(i).gameObject);
                }
                UpdatePriceOptions();
                // Prices[0] is read after UpdatePriceRange may have sorted Prices by FinallyPrice,
                // so with a non-zero range type and two or more prices this is the cheapest one.
                // The first option button is then passed to OptionButtonCallBack as if clicked;
                // with no option buttons, the first price's ID is used directly.
                mchoosedPrice = ItemData.Prices[0];
                if (selectButtonList.Count > 0)
                    OptionButtonCallBack(selectButtonList[0].gameObject);
                else
                    GetPriceID = mchoosedPrice.ID;
            }
            UpdateDetailInfoPanle();
        });
        closeBtn.onClick.AddListener(() =>
        {
            // Resetting GetPriceID to 0 makes the next confirm-order click rebuild the option
            // buttons.
            GetPriceID = 0;
            DestroyPriceOptions();
            Close();
        });
        orderBtn.onClick.AddListener(() =>
        {
            // Opens the quotation panel when a client is stored; otherwise a customer is asked for
            // first.
            if (string.IsNullOrEmpty(ZFTools.GetSingleItemClientJsonStr()))
            {
                UIManger.Instance.OpenPanel<SingleSelectCustomerPanel>().OpenPanel(SelecCallBack);
            }
            else
            {
                QuotationOrderPanel.Instance.Open();
            }
        });
        AddFavBtn.onClick.AddListener(() =>
        {
            // Toggles through the FavrioutState setter, which calls the favourite service.
            FavrioutState = !FavrioutState;
        });
        EditBtn.onClick.AddListener(() =>
        {
            UIManger.Instance.OpenPanel<CreateProductPanel>().EditProductOpen(ItemData);
        });
        DeleteBtn.onClick.AddListener(() =>
        {
            int productid = 0;
            // The product ID comes from the displayed text. A value of 0, from empty or unparsable
            // text, skips the confirmation. On confirm, the deletion runs for the current customer
            // and DeleteCustomerProductCallback handles the reply.
            int.TryParse(productID.text, out productid);
            if (productid != 0)
            {
                GlobalAlterPanel.Instance.Open("是否删除自建产品?", "取消", "确定", "", (bool n) =>
                {
                    if (n)
                    {
                        ZFTools.OpenLoadingPanel("正在删除", true);
                        PCController.pcController.DeleteCustomerProduct(ZFTools.GetCustomerID(), productid,
                            DeleteCustomerProductCallback
                        );
                    }
                });
            }
        });
        Has3D.onClick.AddListener(() =>
        {
            // Opens the 3D view with the displayed product name, BrandName and the product ID
            // parsed from productID.
            UIManger.Instance.OpenPanel<ProductShow3DPanel>().OpenShow3D(productName.text, BrandName, int.Parse(productID.text));
        });

        CallFacBtn.onClick.AddListener(() =>
        {
            int id = 0;
            // An unparsable ID is passed on as 0.
            int.TryParse(productID.text, out id);
            ProductContactPanel.Instance.OpenPanel(BrandName, productName.text, id);
        });
        // Hides the image template and pre-creates ten price rows under mBottomParent.
        contentImagePrefab.SetActive(false);
        CreatePool(10);
    }

    public void DeleteCustomerProductCallback(bool isSuccess, defaultData resultData)
    {
        // The loading panel closes in both outcomes. Success needs both the transport flag and
        // resultData.IsOperationSuccess; after that the list panel refreshes and this panel
        // closes.
        ZFTools.CloseLoadingPanel();
        if (isSuccess && resultData.IsOperationSuccess)
        {
            ZFTools.AlertTips("删除成功", 1.0f);
            UIManger.Instance.OpenPanel<ShowSingleProduct>().DeleteCusRefresh();
            Close();
        }
        else
        {
            ZFTools.AlertTips("删除失败", 1.0f);
        }
    }

    private void DestroyPriceOptions()
    {
        for (int i = priceParent.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(priceParent.GetChild(i).gameObject);
        }
    }
    /// <summary>
    /// Adds the chosen price variant to the current client's cart. If every price detail of
    /// mchoosedPrice points to an option detail with the same positive ChildProductID, that child
    /// product is fetched and added through ProductCallBack instead of this product. Otherwise a
    /// DetailsInfo is built from ItemData and the resolved price. The saved cart is then reloaded,
    /// the entry merged by isExit or appended, and the file and badge updated.
    /// </summary>
    private void AddClientSingleData()
    {

        bool  isComong = false;
        int commonProductID = 0;
        Dictionary<int, int>  mDictory =new Dictionary<int, int>();
        // Price details of the selected price; an empty list when no price is selected.
        List<ServiceResponseProductPriceDetailData> priceDetails= PriceDetailsByPrice(mchoosedPrice);
        //获取价格点里规格的PriceOptoinDetailTitle
        string  priceOptoinDetailTitle=null;
        for (int i = 0; i < ItemData.PriceOptions.Count; i++)
        {
            // Both loops stop at their first match, so only the first such option and its first
            // linked detail count. priceOptoinDetailTitle stays null when there is none.
            if (itemData.PriceOptions[i].Title == "规格")
            {
                for (int j = 0; j < priceDetails.Count; j++)
                {
                    if (priceDetails[j].PriceOptionID == itemData.PriceOptions[i].ID)
                    {
                        priceOptoinDetailTitle = priceDetails[j].PriceOptoinDetailTitle;
                        break;
                    }
                }
                break;
            }
        }
        //判断是否合并
        for (int i = 0; i < ItemData.PriceOptionDetails.Count; i++)
        {
            for (int j = 0; j < priceDetails.Count; j++)
            {
                if (priceDetails[j].PriceOptionDetailID == ItemData.PriceOptionDetails[i].ID)
                {
                    // Counts, per positive ChildProductID, how many of the selected price's
                    // details point to an option detail carrying that ID. Example: details
                    // pointing to A and B, both with ChildProductID 77, give {77: 2}; if B carried
                    // 88 instead, the result is {77: 1, 88: 1}.
                    if (ItemData.PriceOptionDetails[i].ChildProductID.HasValue)
                    {
                        if (ItemData.PriceOptionDetails[i].ChildProductID.Value > 0)
                        {
                            if (mDictory.ContainsKey(ItemData.PriceOptionDetails[i].ChildProductID.Value))
                            {
                                int count = mDictory[ItemData.PriceOptionDetails[i].ChildProductID.Value];
                                count++;
                                mDictory.Remove(ItemData.PriceOptionDetails[i].ChildProductID.Value);
                                mDictory.Add(ItemData.PriceOptionDetails[i].ChildProductID.Value, count);
                            }
                            else
                            {
                                mDictory.Add(ItemData.PriceOptionDetails[i].ChildProductID.Value, 1);
                            }
                        }
                    }
                }
            }
        }

        //判断是否满足合并条件
        foreach (int key in mDictory.Keys)
        {
            // A child product is chosen only when its count equals the number of price details,
            // e.g. {77: 2} with two details. With an empty detail list the dictionary stays empty
            // and nothing merges. The first matching key in enumeration order is used.
            if (mDictory[key] == priceDetails.Count)
            {
                isComong = true;
                commonProductID = key;
                break;
            }
        }
        //执行操作
        if (isComong)
        {
            List<string> ids=new List<string>();
            ids.Add(commonProductID.ToString());
            // The request runs asynchronously. The entry is added later by ProductCallBack, which
            // reads the quantity and price as they are at that time.
            returnDetial.Add(PCController.pcController.GetProductDetailOnlineController(ids, ProductCallBack));
        }
        else
        {
            DetailsInfo info = new DetailsInfo();
            info.ID = ItemData.ID.ToString();
            info.Name = ItemData.Name;
            if (!string.IsNullOrEmpty(priceOptoinDetailTitle))
            {
                info.GuiGe = priceOptoinDetailTitle;//规格
            }
            else
            {
                // Without a 规格 detail, the product's default specification is used.
                info.GuiGe = ItemData.DefaultSpecification;
            }
            info.imageurl = ItemData.MiddleImageURL;
            info.CompanyID = ItemData.ProductCompanyID;
            info.CompanyName = ItemData.BrandName;
            info.unit = ItemData.Unit;
            info.count = GoodsCount;
            // Price, modified price, material description and price ID come from the price
            // resolved by GetPriceID; without one they are 0 or empty.
            info.price = ReturnProductPrice != null ? ReturnProductPrice.FinallyPrice : 0;
            info.modifyPrice = ReturnProductPrice != null ? ReturnProductPrice.FinallyPrice : 0;
            info.Description = ReturnProductPrice != null ? ReturnProductPrice.MaterialDescription : "";
            info.PriceID = ReturnProductPrice != null ? GetPriceID.ToString() : "";
            info.RoomGUID = "";
            // A specification-bound option detail of the selected price overrides GuiGe with its
            // own title.
            if (ReturnProductPriceOptionDetail != null && ReturnProductPriceOptionDetail.BindType == ProductPriceOptionDetailDtoBindType.ProductPriceOptionDetailDtoSpecification)
            {
                info.GuiGe = ReturnProductPriceOptionDetail.Title;
            }
            // Reloads the client's saved cart before merging, so the entries from the file are
            // kept and the new entry is added to them.
            SetDetailInfo();


            if (!isExit(info))
            {
                DetailInfo.Add(info);
            }

            SaveToLocal();

            SetOrderNumebrTxt();
        }
        // In the merge branch this tip appears right after the request is issued, before
        // ProductCallBack runs.
        ZFTools.AlertTips("成功加入购物车", 1.0f);
    }

    /// <summary>
    /// Builds a cart entry from the fetched child product, combined with the parent's selected
    /// price, quantity and specification detail, then merges and saves it the same way as the
    /// non-merge branch. A failed request or an empty result adds nothing and shows no message.
    /// </summary>
    private void ProductCallBack(bool isSuceess, GetProductDetailsResponseData data)
    {
        if (isSuceess && data.Result.Products.Count > 0)
        {
            ServiceResponseProductData item = data.Result.Products[0];
            DetailsInfo info = new DetailsInfo();
            info.ID = item.ID.ToString();
            info.CompanyID = item.ProductCompanyID;
            info.CompanyName = item.BrandName;
            info.Name = item.Name;
            info.GuiGe = item.DefaultSpecification;
            info.imageurl = item.MiddleImageURL;
            info.unit = item.Unit;
            info.count = GoodsCount;
            info.price = ReturnProductPrice != null ? ReturnProductPrice.FinallyPrice : 0;
            info.modifyPrice = ReturnProductPrice != null ? ReturnProductPrice.FinallyPrice : 0;
            info.Description = ReturnProductPrice != null ? ReturnProductPrice.MaterialDescription : "";
            info.PriceID = ReturnProductPrice != null ? GetPriceID.ToString() : "";
            info.RoomGUID = "";
            if (ReturnProductPriceOptionDetail != null && ReturnProductPriceOptionDetail.BindType == ProductPriceOptionDetailDtoBindType.ProductPriceOptionDetailDtoSpecification)
            {
                info.GuiGe = ReturnProductPriceOptionDetail.Title;
            }
            SetDetailInfo();
            if (!isExit(info))
            {
                DetailInfo.Add(info);
            }

            SaveToLocal();
            SetOrderNumebrTxt();
        }

    }

    private void SetOrderNumebrTxt()
    {
        // The badge shows the total quantity, or nothing at zero. The order button is enabled only
        // with a positive total, and its label turns grey (140/255 per channel) when disabled. The
        // same badge and button state are copied to the ShowSingleProduct panel obtained through
        // UIManger.Instance.OpenPanel.
        orderNumberText.text = DetailCount <= 0 ? "" : DetailCount.ToString();
        orderBtn.interactable = DetailCount > 0;
        OrderText.color = orderBtn.interactable ? Color.black : new Color(140 / 255f, 140 / 255f, 140 / 255f, 255);
        if (UIManger.Instance.OpenPanel<ShowSingleProduct>() != null)
        {
            UIManger.Instance.OpenPanel<ShowSingleProduct>().orderNumberText.text = DetailCount <= 0 ? "" : DetailCount.ToString();
            UIManger.Instance.OpenPanel<ShowSingleProduct>().orderBtn.interactable = DetailCount > 0;
        }

    }
    /// <summary>
    /// Merges rather than only tests. An entry with the same PriceID and ID is replaced by info
    /// with the two quantities summed, and true is returned so the caller does not append. Example:
    /// a saved entry with ID "12", PriceID "5" and count 2, plus a new count of 3, gives one entry
    /// with the new data and count 5. Entries with a different PriceID stay separate.
    /// </summary>
    private bool isExit(DetailsInfo info)
    {
        bool isIn = false;
        if (DetailInfo.Count <= 0)
        {
            isIn = false;
        }
        else
        {
            for (int i = 0; i < DetailInfo.Count; i++)
            {
                if (DetailInfo[i].PriceID == info.PriceID && DetailInfo[i].ID == info.ID)
                {
                    int count = DetailInfo[i].count + info.count;
                    DetailInfo[i] = info;
                    DetailInfo[i].count = count;
                    isIn = true;
                    break;
                }
            }
        }
        return isIn;
    }


    public void InitItemData(string productIDs)
    {
        // Only stores the ID; nothing loads until Open runs while ItemData is null.
        this.productIDS = productIDs;
    }
    public override void Open()
    {
        // Sets GetPriceID to -1, so no price resolves and the next confirm-order click rebuilds
        // the option buttons, and hides all price rows. The product is requested only when
        // ItemData is null, which holds after Close has cleared it.
        base.Open();
        GetPriceID = -1;
        for (int i = 0; i < listNode.Count; i++)
        {
            listNode[i].gameObject.SetActive(false);
        }
        // The order button state is derived from the badge text through ZFTools.ChangeInputTxt.
        orderBtn.interactable = !ZFTools.ChangeInputTxt(orderNumberText.text);
        OrderText.color = orderBtn.interactable ? Color.black : new Color(140 / 255f, 140 / 255f, 140 / 255f, 255);
        if (ItemData == null)
        {
            List<string> ids = new List<string>();
            ids.Add(this.productIDS);
            PCController.pcController.GetProductDetailController(ids, DetailsCallBack);
        }
    }

    /// <summary>
    /// Requests the product again even when ItemData is already set; the reply replaces ItemData
    /// and redraws the panel.
    /// </summary>
    public void Reload()
    {
        List<string> ids = new List<string>();
        ids.Add(this.productIDS);
        PCController.pcController.GetProductDetailController(ids, DetailsCallBack);
    }

    private void DetailsCallBack(bool state, GetProductDetailsResponseData data)
    {
        // Only the first returned product is used. A successful reply with no products shows a tip
        // with the requested ID; a failed reply shows the server's error message for three
        // seconds.
        if (state && data.IsOperationSuccess)
        {
            if (data.Result.Products.Count > 0)
            {
                ItemData = data.Result.Products[0];
            }
            else
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(productIDS + " 产品信息获取失败", 3f);
            }
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 3f);
        }
    }
    private void UpdateItemData(ServiceResponseProductData data)
    {
        // Nothing happens unless ZFTools.IsCurrentScene(0) is true. Otherwise the method fills the
        // header and shows edit and delete only when the product's CustomerID equals the current
        // customer. It then chooses the browser or native view, sets the favourite icon without a
        // service call and sizes the brand logo. For the native view it also fills the attribute
        // labels and one pooled row per price. The price range is updated last, which may reorder
        // data.Prices.
        if (ZFTools.IsCurrentScene(0))
        {
            bool isFromCustom = data.CustomerID == ZFTools.GetCustomerID();
            DeleteBtn.gameObject.SetActive(isFromCustom);
            EditBtn.gameObject.SetActive(isFromCustom);
            productID.text = data.ID.ToString();
            productName.text = data.Title;
            BrandName = data.BrandName;
            IsContailsHtml = data.ProductHtml;
            SetFavSprite(data.IsCustomerFavorite);
            Has3D.transform.gameObject.SetActive(data.CanUseIn3D);

            bool isSelfProduct = data.CustomerID == ZFTools.GetCustomerID();
            if (data.ProductCompanyID != 0 || isSelfProduct)
            {
                // Own products look up their logo under the fixed key "-999"; other products use
                // the product's company ID.
                string logFilePath = "-999";
                if (!isSelfProduct)
                {
                    logFilePath = data.ProductCompanyID.ToString();
                }
                // The logo shows only when PCController.DisplayLogoOnBrochure is on and a file
                // exists at the logo path; in the other cases it is hidden.
                if (PCController.DisplayLogoOnBrochure)
                {
                    string path = ZFTools.GetLogoPath(logFilePath);

                    if (!string.IsNullOrEmpty(path) && ZFTools.isExit(path))
                    {
                        LogoImage.gameObject.SetActive(true);

                        Texture logo = ZFTools.ReadTexture(path);
                        if (logo != null)
                        {
                            LogoImage.GetComponent<RawImage>().texture = logo;


                            logo.filterMode = FilterMode.Trilinear;
                            int w = logo.width;
                            int h = logo.height;
                            // Logos fit a 200-unit box, or a 100-unit box when nearly square
                            // (short side over long side above 0.8), keeping their aspect ratio.
                            // Examples: 400x100 gives 200x50, 500x450 gives 100x90, 100x400 gives
                            // 50x200, and any square gives 100x100.
                            float value = 200;
                            if (w == h)
                            {
                                value = 100;
                                if (LogoImage.GetComponent<RectTransform>() != null)
                                    LogoImage.GetComponent<RectTransform>().sizeDelta = new Vector2(value, value);
                            }
                            else if (w > h)
                            {
                                if ((float)h / w > 0.8f)
                                {
                                    value = 100;
                                }
                                if (LogoImage.GetComponent<RectTransform>() != null)
                                    LogoImage.GetComponent<RectTransform>().sizeDelta = new Vector2(value, value / w * h);
                            }
                            else
                            {
                                if ((float)w / h > 0.8f)
                                {
                                    value = 100;
                                }
                                if (LogoImage.GetComponent<RectTransform>() != null)
                                    LogoImage.GetComponent<RectTransform>().sizeDelta = new Vector2(value / h * w, value);

                            }
                        }
                    }
                    else
                    {
                        LogoImage.gameObject.SetActive(false);
                    }
                }
                else
                {
                    LogoImage.gameObject.SetActive(false);
                }
            }
            else
            {

                LogoImage.gameObject.SetActive(false);
            }

            // The attribute labels and price rows are filled only for the native view; with HTML,
            // only the price range text is updated.
            if (string.IsNullOrEmpty(IsContailsHtml))
            {
                ShowInfo = data;
                (mBottomParent.parent).transform.localPosition = Vector3.one;

                // CreatePool grows the pool to the number of prices and hides every row. Rows are
                // then shown and filled in order, so extra rows left from a longer earlier list
                // stay hidden.
                if (CreatePool(data.Prices.Count))
                {

                    for (int i = 0; i < data.Prices.Count; i++)
                    {
                        if (this.listNode[i] != null)
                        {
                            if (listNode[i].gameObject != null)
                            {
                                listNode[i].gameObject.SetActive(true);
                                listNode[i].SetPriceDetail(data.Prices[i], data.Unit, data.DefaultSpecification);
                            }
                        }
                    }
                }
            }
            // Runs for both views and sorts data.Prices, which is ItemData.Prices, in place.
            UpdatePriceRange(data.Prices);

        }
    }

    public void SetFavSprite(bool isFav)
    {
        // Sets the icon and the local favourite flag directly, without calling the service, so
        // later toggles compare against the state delivered with the product.
        AddFavBtn.transform.GetComponent<Image>().sprite = isFav ? favrioutSprite : unFavrioutSprite;
        this.favrioutSate = isFav;
    }

    private bool favrioutSate = false;
    public bool FavrioutState
    {
        get
        {
            return favrioutSate;
        }
        private set
        {
            // Unchanged values do nothing. A nonzero product ID triggers ZFTools.SetFavrioutState,
            // and the icon changes only when its callback reports success. The flag itself flips
            // at once, even when no request is made or the request fails.
            if (value == this.favrioutSate)
                return;
            int productID = 0;
            int.TryParse(this.productID.text, out productID);
            if (productID != 0)
            {

                ZFTools.SetFavrioutState(productID, value, (n) =>
                {
                    if (n)
                    {
                        AddFavBtn.transform.GetComponent<Image>().sprite = value ? favrioutSprite : unFavrioutSprite;
                    }
                }, 1);
            }
            this.favrioutSate = value;
        }
    }

    public GameObject priceCellPrefab;
    public Text mTitleTxt;
    public Text mSubTitleTxt;
    public Text mBrandTxt;
    public Text mCategoryTxt;
    public Text mSeriesTxt;
    public Text mStyleTxt;
    public Text mMatCategroyTxt;

    public Transform mBottomParent;
    /// <summary>
    /// Pool of price rows, reused across products; it grows but never shrinks.
    /// </summary>
    List<PriceDetailNode> listNode = null;
    bool CreatePool(int count)
    {
        // Returns false only when priceCellPrefab is missing. Otherwise it makes sure at least
        // count rows exist, each with a PriceDetailNode, and hides all of them, including rows
        // already shown. A count of zero, or one below the pool size, only hides rows.
        if (priceCellPrefab == null)
            return false;
        if (listNode == null)
            listNode = new List<PriceDetailNode>();
        for (int i = listNode.Count; i < count; i++)
        {
            GameObject nodeObj = GameObject.Instantiate(priceCellPrefab);
            nodeObj.transform.SetParent(mBottomParent, true);
            nodeObj.transform.localScale = Vector3.one;
            PriceDetailNode node = nodeObj.GetComponent<PriceDetailNode>();
            if (node == null) node = nodeObj.AddComponent<PriceDetailNode>();
            listNode.Add(node);
        }

        for (int i = 0; i < listNode.Count; i++)
        {
            listNode[i].gameObject.SetActive(false);
        }
        return true;
    }

    ServiceResponseProductData ShowInfo
    {
        set
        {
            // Write-only property that fills the attribute labels and sets their visibility by
            // PCController.CurrentRangeType. Type 1 can show all seven labels, type 0 only
            // category, brand, series and material, and any other type hides them all. A label is
            // also hidden when its value is empty. The category name comes from PCDatabase by
            // CategoryID and is empty when not found.
            int type = PCController.CurrentRangeType;
            mTitleTxt.text = string.Format("标题：{0}", value.Title);
            mTitleTxt.gameObject.SetActive(type == 1 && !string.IsNullOrEmpty(value.Title.Trim()));

            mSubTitleTxt.text = string.Format("副标题：{0}", value.Name);
            mSubTitleTxt.gameObject.SetActive(type == 1 && !string.IsNullOrEmpty(value.Name));

            string cat = string.Empty;
            if (PCDatabase.pcDatabase.GetProductCatogory(value.CategoryID) != null)
            {
                cat = PCDatabase.pcDatabase.GetProductCatogory(value.CategoryID).Value;
            }
            mCategoryTxt.text = string.Format("类别：{0}", cat);
            mCategoryTxt.gameObject.SetActive((type == 0 || type == 1) && !string.IsNullOrEmpty(cat));

            mBrandTxt.text = string.Format("品牌：{0}", value.BrandName);
            mBrandTxt.gameObject.SetActive((type == 0 || type == 1) && !string.IsNullOrEmpty(value.BrandName));

            mSeriesTxt.text = string.Format("系列：{0}", value.SeriesName);
            mSeriesTxt.gameObject.SetActive((type == 0 || type == 1) && !string.IsNullOrEmpty(value.SeriesName));

            mStyleTxt.text = string.Format("风格：{0}", value.Style);
            mStyleTxt.gameObject.SetActive(type == 1 && !string.IsNullOrEmpty(value.Style));

            mMatCategroyTxt.text = string.Format("材质：{0}", value.Meterial);
            mMatCategroyTxt.gameObject.SetActive((type == 0 || type == 1) && !string.IsNullOrEmpty(value.Meterial));
        }
    }

    void UpdatePriceRange(List<ServiceResponseProductPriceData> dataPrices)
    {
        // A range type of 0, or an empty price list, leaves priceText untouched. Two or more
        // prices are sorted ascending by FinallyPrice, in place, and shown as lowest～highest:
        // prices 120, 80 and 99 give "￥80～￥120". A single price is shown only when above 0;
        // otherwise the previous text stays.
        if (PCController.CurrentRangeType == 0)
        {
            return;
        }


        if (dataPrices.Count <= 0)
            return;

        if (dataPrices.Count >= 2)
        {
            dataPrices.Sort((a, b) =>
            {
                return a.FinallyPrice.CompareTo(b.FinallyPrice);
            });
            priceText.text = string.Format("￥{0}～￥{1}", dataPrices[0].FinallyPrice, dataPrices[dataPrices.Count - 1].FinallyPrice);
        }
        else
        {
            if (dataPrices[0].FinallyPrice > 0)
                priceText.text = string.Format("￥{0}", dataPrices[0].FinallyPrice);
        }
    }
    void UpdateImags(List<ServiceResponseProductImageData> images)
    {
        // Adds one clone of the template per image under contentImageParent, in list order, and
        // starts a download into the clone's child named "RawImage". Entries with an empty URL
        // keep an empty slot.
        for (int i = 0; i < images.Count; i++)
        {
            GameObject imageTemp = GameObject.Instantiate(contentImagePrefab);
            imageTemp.transform.SetParent(contentImageParent, true);
            imageTemp.SetActive(true);
            imageTemp.transform.localScale = Vector3.one;

            if (!string.IsNullOrEmpty(images[i].ImageUrl))
            {

                StartCoroutine(LoadTexture(images[i].ImageUrl, imageTemp.transform.Find("RawImage").GetComponent<RawImage>()));
            }
        }

    }

    IEnumerator LoadTexture(string url, RawImage image)
    {
        // Downloads an image and sizes its RawImage so the width is at most 1000 and the height at
        // most 700. An error, or an incomplete or empty download, leaves the slot unchanged. Close
        // stops pending downloads through StopAllCoroutines.
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error) && www.isDone && www.bytes.Length != 0)
        {
            // LoadImage resizes this texture to the decoded image and may change its format.
            Texture2D texture2d = new Texture2D(1, 1, TextureFormat.PVRTC_RGB4, false);
            texture2d.LoadImage(www.bytes);
            texture2d.Apply();
            Texture2D tex = ZFTools.SetTextureUseMipMap(texture2d);
            Vector2 defaultSize = new Vector2(tex.width, tex.height);//宽度不能大于1000高度小于等于700
            // Landscape images first try a width of 1000: 2000x1000 gives 1000x500. If that height
            // would reach 700, height 700 is used instead: 1200x1000 gives 840x700. Square and
            // portrait images get height 700: 600x900 gives 466x700, and 500x500 is enlarged to
            // 700x700.
            if (tex.width > tex.height)
            {
                if ((int)(1000f / tex.width * tex.height) < 700)
                {
                    defaultSize = new Vector2(1000, (int)(1000f / tex.width * tex.height));
                }
                else
                {
                    defaultSize = new Vector2((int)(700f / tex.height * tex.width), 700);
                }

            }
            else
            {
                defaultSize = new Vector2((int)(700f / tex.height * tex.width), 700);
            }
            // The assignment is skipped if the image or its rect is gone, and a null reference is
            // only logged, not thrown.
            try
            {
                if (image != null)
                {
                    if (image.rectTransform != null)
                    {
                        image.rectTransform.sizeDelta = defaultSize;
                        image.texture = tex;
                    }
                }
            }
            catch (System.NullReferenceException e)
            {
                Debug.Log("ex : " + e.Message);
            }

        }
    }
    //价格选项容器
    private List<PriceOptionButtonNode> selectButtonList = new List<PriceOptionButtonNode>();

    /// <summary>
    /// Builds the option popup from ItemData. Each price option gets a title text and a grid, and
    /// the grid gets one button per distinct option detail of that option, in PriceOptionDetails
    /// order. Only selectButtonList is cleared here, so the caller must destroy the old children
    /// first. Each button's selection and interactable state are taken from mchoosedPrice at build
    /// time.
    /// </summary>
    void UpdatePriceOptions()
    {
        if (selectButtonList.Count > 0)
        {
            selectButtonList.Clear();
        }
        for (int i = 0; i < ItemData.PriceOptions.Count; i++)
        {
            ServiceResponseProductPriceOptionData priceOption = ItemData.PriceOptions[i];
            GameObject priceOptionTemp = Instantiate(titlePrefab);
            priceOptionTemp.name = priceOption.Title;
            priceOptionTemp.transform.localEulerAngles = Vector3.zero;
            priceOptionTemp.transform.localScale = Vector3.one;
            priceOptionTemp.GetComponent<Text>().text = priceOption.Title;
            priceOptionTemp.transform.SetParent(priceParent);

            GameObject setContent = Instantiate(setContentPrefab);
            // DisplayType 0 options use small text cells (120x36 with spacing); any other type
            // uses 90x80 cells for image buttons.
            if (priceOption.DisplayType == 0)
            {
                setContent.GetComponent<GridLayoutGroup>().spacing = new Vector2(5f, 8f);
                setContent.GetComponent<GridLayoutGroup>().cellSize = new Vector2(120f, 36f);
            }
            else
            {
                setContent.GetComponent<GridLayoutGroup>().cellSize = new Vector2(90f, 80f);
            }
            setContent.name = priceOption.Title + "Panel";
            setContent.transform.localEulerAngles = Vector3.zero;
            setContent.transform.localScale = Vector3.one;
            setContent.transform.SetParent(priceParent);
            List<int> priceOptionIDList = new List<int>();
            for (int j = 0; j < ItemData.PriceOptionDetails.Count; j++)
            {
                ServiceResponseProductPriceOptionDetailData priceOptionDetail = ItemData.PriceOptionDetails[j];
                // priceOptionIDList holds the option detail IDs already placed for this option, so
                // a duplicated detail yields only one button.
                if (priceOption.ID == priceOptionDetail.PriceOptionID && !priceOptionIDList.Contains(priceOptionDetail.ID))
                {
                    priceOptionIDList.Add(priceOptionDetail.ID);
                    GameObject priceOptionDetailTemp = null;
                    if (priceOptionDetail.DisplayType == 0)
                    {
                        priceOptionDetailTemp = Instantiate(contentTitlePrefab);
                    }
                    else
                    {
                        priceOptionDetailTemp = Instantiate(contentPrefab);
                    }

                    if (priceOptionDetail.DisplayType == 0)//文本
                        priceOptionDetailTemp.transform.GetComponentInChildren<Text>().fontSize = 17;
                    else//图片
                        priceOptionDetailTemp.transform.GetComponentInChildren<Text>().fontSize = 12;
                    priceOptionDetailTemp.transform.GetComponentInChildren<Text>().color = Color.black;
                    priceOptionDetailTemp.name = priceOptionDetail.Title;
                    priceOptionDetailTemp.transform.localEulerAngles = Vector3.zero;
                    priceOptionDetailTemp.transform.localScale = Vector3.one;
                    priceOptionDetailTemp.transform.SetParent(setContent.transform);
                    PriceOptionButtonNode buttonNode = priceOptionDetailTemp.GetComponent<PriceOptionButtonNode>();
                    if (buttonNode == null)
                        buttonNode = priceOptionDetailTemp.AddComponent<PriceOptionButtonNode>();
                    buttonNode.priceOptionDetailData = priceOptionDetail;
                    buttonNode.GetComponent<Button>().interactable = CanChoosed(buttonNode.priceOptionDetailData);
                    buttonNode.SelectState = isChoosed(buttonNode.priceOptionDetailData);

                    if (priceOptionDetail.DisplayType == 0)//文本
                    {
                        buttonNode.ContextTitle = priceOptionDetail.Title;
                    }
                    else//图片
                    {
                        buttonNode.ContextTitle = priceOptionDetail.Title;
                        buttonNode.ContextImageURL = priceOptionDetail.TitleImageURL;

                        // Image details load their picture asynchronously into the button's
                        // ContentImage.
                        StartCoroutine(LoadSprite(priceOptionDetail.TitleImageURL, buttonNode.ContentImage));
                    }
                    selectButtonList.Add(buttonNode);
                    // Removing before adding keeps a single subscription even when the same node
                    // is registered again.
                    buttonNode.CallBack -= OptionButtonCallBack;
                    buttonNode.CallBack += OptionButtonCallBack;

                }
            }
            priceOptionIDList.Clear();
            priceOptionIDList = null;
        }
    }

    void OptionButtonCallBack(GameObject go)
    {
        // Resolves the price for the clicked detail through changeChoosePrice. When a price is
        // found, it becomes mchoosedPrice and GetPriceID, and every button's selection is
        // recomputed against it. The header refresh runs even when no price is found.
        if (go != null)
        {
            PriceOptionButtonNode buttonNode = go.GetComponent<PriceOptionButtonNode>();
            if (buttonNode != null)
            {
                ServiceResponseProductPriceData tempPrice = changeChoosePrice(buttonNode.priceOptionDetailData);
                if (tempPrice != null)
                {
                    mchoosedPrice = tempPrice;
                    GetPriceID = mchoosedPrice.ID;
                    for (int i = 0; i < selectButtonList.Count; i++)
                    {
                        selectButtonList[i].SelectState = isChoosed(selectButtonList[i].priceOptionDetailData);
                        selectButtonList[i].transform.GetComponent<Button>().interactable = CanChoosed(buttonNode.priceOptionDetailData);
                    }
                }
            }
            UpdateDetailInfoPanle();
        }
    }

    IEnumerator LoadSprite(string url, Image image)
    {
        // An empty URL clears the sprite, and a failed download leaves the sprite as it was. The
        // sprite spans the whole texture with a centred pivot.
        if (string.IsNullOrEmpty(url))
        {
            image.sprite = null;
            yield return 0;
        }
        else
        {
            WWW www = new WWW(url);
            yield return www;
            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                Texture2D texture = www.texture;
                Sprite sp = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                image.sprite = sp;
            }
        }

    }



    /// <summary>
    /// ID of the resolved price: -1 after Open, 0 after closeBtn, otherwise the price chosen in the
    /// popup. A negative value resolves nothing.
    /// </summary>
    private int GetPriceID
    {
        get;
        set;
    }
    private ServiceResponseProductPriceData ReturnProductPrice
    {
        get
        {
            // Looks up the price with ID GetPriceID in ItemData.Prices. The result is null when
            // GetPriceID is negative or no price has that ID, e.g. 0 after closing unless a price
            // carries ID 0.
            ServiceResponseProductPriceData productPrice = null;
            if (GetPriceID < 0)
                return productPrice;
            foreach (ServiceResponseProductPriceData tPrice in ItemData.Prices)
            {
                if (tPrice.ID == GetPriceID)
                {
                    productPrice = tPrice;
                    break;
                }
            }
            return productPrice;
        }
    }
    private ServiceResponseProductPriceOptionDetailData ReturnProductPriceOptionDetail
    {
        get
        {
            // Follows the first price detail of the selected price to the option detail it
            // references. Only that first detail is considered, even for prices built from several
            // options. The result is null without ItemData, with a negative GetPriceID, or when
            // nothing matches.
            ServiceResponseProductPriceOptionDetailData productPriceOptionDetail = null;
            if (ItemData == null || GetPriceID < 0) return productPriceOptionDetail;
            foreach (ServiceResponseProductPriceDetailData tPriceDetail in ItemData.PriceDetails)
            {
                if (tPriceDetail.PriceID == GetPriceID)
                {
                    foreach (ServiceResponseProductPriceOptionDetailData tPriceOptionDetail in ItemData.PriceOptionDetails)
                    {
                        if (tPriceOptionDetail.ID == tPriceDetail.PriceOptionDetailID)
                        {
                            productPriceOptionDetail = tPriceOptionDetail;
                            break;
                        }
                    }
                    break;
                }
            }
            return productPriceOptionDetail;
        }
    }
    /// <summary>
    /// 查询按钮是否可选
    /// </summary>
    /// <param name="BtnPriceOptionDetail"></param>
    /// <returns></returns>
    private bool CanChoosed(ServiceResponseProductPriceOptionDetailData BtnPriceOptionDetail)
    {
        // The result depends only on mchoosedPrice: it is true when the option details of that
        // price all occur together in some price of ItemData.
        List<int> ids = PriceOptiondetailIDsByPrice(mchoosedPrice);
        List<ServiceResponseProductPriceOptionDetailData> priceOptionDetails = PriceOptiondetailsByPriceOptiondetailIDs(ids);
        return PriceOptionDetailsIsInOnePriceGroup(priceOptionDetails);
    }
    /// <summary>
    /// 按钮是否被选择
    /// </summary>
    /// <param name="BtnPriceOptionDetail"></param>
    /// <returns></returns>
    private bool isChoosed(ServiceResponseProductPriceOptionDetailData BtnPriceOptionDetail)
    {
        // True when the detail's ID is one of the option detail IDs referenced by the selected
        // price's details; false when no price is selected.
        bool isSelected = false;
        List<int> ids = PriceOptiondetailIDsByPrice(mchoosedPrice);
        for (int i = 0; i < ids.Count; i++)
        {
            if (BtnPriceOptionDetail.ID == ids[i])
            {
                isSelected = true;
                break;
            }
        }
        return isSelected;
    }
    /// <summary>
    /// 判断某一组解决方案是否存在
    /// </summary>
    /// <param name="tPriceOptionDetails">产品组成（集合）</param>
    /// <returns></returns>
    private bool PriceOptionDetailsIsInOnePriceGroup(List<ServiceResponseProductPriceOptionDetailData> tPriceOptionDetails)
    {
        // Checks whether some price's detail set contains every given option detail; this is a
        // subset test, so {Red, S} is found in a price built from {Red, S, Wood}. An empty list
        // gives true when at least one price exists; with no prices the result is false.
        bool canBeChoosed = false;
        for (int i = 0; i < ItemData.Prices.Count; i++)
        {
            List<ServiceResponseProductPriceDetailData> priceDetails = PriceDetailsByPrice(ItemData.Prices[i]);
            List<int> priceDetailIDs = new List<int>();
            for (int j = 0; j < priceDetails.Count; j++)
            {
                priceDetailIDs.Add(priceDetails[j].PriceOptionDetailID);
            }
            //判断两个集合是否一致
            bool contains = true;
            for (int j = 0; j < tPriceOptionDetails.Count; j++)
            {
                if (!priceDetailIDs.Contains(tPriceOptionDetails[j].ID))
                {
                    contains = false;
                    break;
                }
            }

            canBeChoosed = contains;
            if (canBeChoosed)
                break;
        }
        return canBeChoosed;
    }
    /// <summary>
    /// 根据价格点返回价格组成集合
    /// </summary>
    /// <param name="tPrice"></param>
    /// <returns></returns>
    private List<ServiceResponseProductPriceDetailData> PriceDetailsByPrice(ServiceResponseProductPriceData tPrice)
    {
        // Filters ItemData.PriceDetails by PriceID, keeping their order. A null price, a missing
        // ItemData or missing details give an empty list, never null.
        List<ServiceResponseProductPriceDetailData> productPriceDetails = new List<ServiceResponseProductPriceDetailData>();
        if (tPrice == null || ItemData == null || ItemData.PriceDetails == null || ItemData.PriceDetails.Count == 0)
            return productPriceDetails;
        for (int i = 0; i < ItemData.PriceDetails.Count; i++)
        {
            if (tPrice.ID == ItemData.PriceDetails[i].PriceID)
            {
                productPriceDetails.Add(ItemData.PriceDetails[i]);
            }
        }
        return productPriceDetails;
    }
    /// <summary>
    /// 根据价格ID返回价格组成下ID结合
    /// </summary>
    /// <param name="tPrice"></param>
    /// <returns></returns>
    private List<int> PriceOptiondetailIDsByPrice(ServiceResponseProductPriceData tPrice)
    {
        // Same filter as PriceDetailsByPrice but returns only the option detail IDs; a null price
        // gives an empty list.
        List<int> productPriceOptiondetailIDs = new List<int>();
        for (int i = 0; i < ItemData.PriceDetails.Count; i++)
        {
            if (tPrice != null && ItemData.PriceDetails[i] != null && tPrice.ID == ItemData.PriceDetails[i].PriceID)
            {
                productPriceOptiondetailIDs.Add(ItemData.PriceDetails[i].PriceOptionDetailID);
            }
        }
        return productPriceOptiondetailIDs;
    }
    /// <summary>
    /// 根据价格组成ID集合返回价格组成集合
    /// </summary>
    /// <param name="PriceOptiondetailIDs"></param>
    /// <returns></returns>
    private List<ServiceResponseProductPriceOptionDetailData> PriceOptiondetailsByPriceOptiondetailIDs(List<int> PriceOptiondetailIDs)
    {
        // Maps IDs to option detail objects in PriceOptionDetails order, not in input order.
        // tempIDs keeps only the first object for each ID, and IDs with no matching detail are
        // dropped.
        List<ServiceResponseProductPriceOptionDetailData> productPriceOptiondetailIDs = new List<ServiceResponseProductPriceOptionDetailData>();
        List<int> tempIDs = new List<int>();

        for (int i = 0; i < ItemData.PriceOptionDetails.Count; i++)
        {
            if (!tempIDs.Contains(ItemData.PriceOptionDetails[i].ID))
            {
                for (int j = 0; j < PriceOptiondetailIDs.Count; j++)
                {
                    if (PriceOptiondetailIDs[j] == ItemData.PriceOptionDetails[i].ID)
                    {
                        tempIDs.Add(ItemData.PriceOptionDetails[i].ID);
                        productPriceOptiondetailIDs.Add(ItemData.PriceOptionDetails[i]);
                    }
                }
            }
        }

        return productPriceOptiondetailIDs;
    }

    /// <summary>
    /// 根据价格点返回价格组成ID集合
    /// </summary>
    /// <param name="tPrice"></param>
    /// <returns></returns>
    private List<ServiceResponseProductPriceOptionDetailData> ProductPriceOptionDetailsByPrice(ServiceResponseProductPriceData tPrice)
    {
        // Option details of a price, found through its price details; empty when the price or
        // ItemData has none.
        List<ServiceResponseProductPriceDetailData> priceDetails = PriceDetailsByPrice(tPrice);
        List<int> priceOptionDetailIDs = new List<int>();
        for (int i = 0; i < priceDetails.Count; i++)
        {
            priceOptionDetailIDs.Add(priceDetails[i].PriceOptionDetailID);
        }
        return PriceOptiondetailsByPriceOptiondetailIDs(priceOptionDetailIDs);
    }
    /// <summary>
    /// 根据价格组成ID结合 寻找  相对应的价格
    /// </summary>
    /// <param name="PriceOptionDetails"></param>
    /// <param name="btnCanChoosedOptionDetail"></param>
    /// <returns></returns>
    private ServiceResponseProductPriceData PriceByProductPriceOptionDetails(List<ServiceResponseProductPriceOptionDetailData> PriceOptionDetails, ServiceResponseProductPriceOptionDetailData btnCanChoosedOptionDetail)
    {
        // Needs exactly one detail per price option, otherwise it returns null. It returns the
        // first price whose details contain all the given ones. Without such a price, it returns
        // the last price in the list whose details include the clicked detail, or null. Example:
        // after swapping Red for Blue in {Red, S}, a price {Blue, S} wins; if only {Blue, M} and
        // {Blue, L} exist, the later one in the list is returned.
        ServiceResponseProductPriceData priceTarget = null;
        ServiceResponseProductPriceData tempPrice2 = null;
        //这个是价格，某一组解决方案和其价格
        ServiceResponseProductPriceData tempPrice1 = null;
        if (PriceOptionDetails.Count != ItemData.PriceOptions.Count)
            return priceTarget;
        for (int i = 0; i < ItemData.Prices.Count; i++)
        {
            tempPrice1 = ItemData.Prices[i];
            //PriceID 价格ID
            List<ServiceResponseProductPriceDetailData> priceDetails = PriceDetailsByPrice(tempPrice1);
            //Detailids 产品组成ID集合
            List<int> detailids = new List<int>();
            for (int j = 0; j < priceDetails.Count; j++)
            {
                ServiceResponseProductPriceDetailData priceDetail = priceDetails[j];
                detailids.Add(priceDetails[j].PriceOptionDetailID);//DetailID  产品组成ID
                if (priceDetail.PriceOptionDetailID == btnCanChoosedOptionDetail.ID)
                {
                    tempPrice2 = tempPrice1;
                }
            }
            bool contains = true;
            for (int j = 0; j < PriceOptionDetails.Count; j++)
            {
                if (!detailids.Contains(PriceOptionDetails[j].ID))
                {
                    contains = false;
                    break;
                }
            }
            if (contains)
            {
                priceTarget = tempPrice1;
                break;
            }
            else
            {
                priceTarget = tempPrice2;
            }
        }
        return priceTarget;
    }
    /// <summary>
    /// 改变选择的价格
    /// </summary>
    /// <param name="btnCanChoosedPriceOptionDetail"></param>
    /// <returns></returns>
    private ServiceResponseProductPriceData changeChoosePrice(ServiceResponseProductPriceOptionDetailData btnCanChoosedPriceOptionDetail)
    {
        // Takes the option details of the current price, swaps in the clicked detail for its
        // option group, then searches for a price with the new combination. Example: current {Red,
        // S} and a click on Blue of the colour option search for {Blue, S}.
        List<ServiceResponseProductPriceOptionDetailData> priceOptionDetails = ProductPriceOptionDetailsByPrice(mchoosedPrice);
        for (int j = 0; j < priceOptionDetails.Count; j++)
        {
            if (btnCanChoosedPriceOptionDetail.PriceOptionID == priceOptionDetails[j].PriceOptionID)
            {
                priceOptionDetails[j] = btnCanChoosedPriceOptionDetail;
            }
        }
        ServiceResponseProductPriceData price = PriceByProductPriceOptionDetails(priceOptionDetails, btnCanChoosedPriceOptionDetail);
        // When no price is found, e.g. because the current price lacks one of the options, the
        // first price detail referencing the clicked detail decides the price. If none references
        // it, null is returned.
        if (price == null)
        {
            if (ItemData != null && itemData.PriceDetails != null && ItemData.PriceDetails.Count > 0 && ItemData.Prices != null && ItemData.Prices.Count > 0)
            {
                for (int i = 0; i < ItemData.PriceDetails.Count; i++)
                {
                    if (btnCanChoosedPriceOptionDetail.ID == itemData.PriceDetails[i].PriceOptionDetailID)
                    {
                        for (int j = 0; j < ItemData.Prices.Count; j++)
                        {
                            if (ItemData.Prices[j].ID == itemData.PriceDetails[i].PriceID)
                            {
                                price = itemData.Prices[j];
                                break;
                            }
                        }
                        break;
                    }
                }
            }
        }
        return price;
    }
    /// <summary>
    /// Cart entries of the current client; the whole list is replaced when the saved file is read.
    /// </summary>
    public List<DetailsInfo> DetailInfo
    {
        get
        {
            return detailInfo;
        }
        set
        {
            detailInfo = value;
        }
    }
    private List<DetailsInfo> detailInfo;
    public int DetailCount
    {
        get
        {
            // Sum of the quantities of all entries, e.g. counts 2 and 3 give 5; 0 when the list is
            // null or empty.
            int totalCount = 0;
            if (DetailInfo != null)
            {
                foreach (var item in DetailInfo)
                {
                    totalCount += item.count;
                }
            }
            return totalCount;
        }
    }


    public void ResetProductInfo()
    {
        // Reloads the cart from the client's file and refreshes the badges. Without a saved file
        // the current list is kept, whereas SetDetailInfo clears it.
        if (!string.IsNullOrEmpty(ExitSingleItem))
        {
            WriteData data = JsonConvert.DeserializeObject<WriteData>(ExitSingleItem);
            this.DetailInfo = data.info;
            SetOrderNumebrTxt();//重置产品
        }
    }
    private string GUID
    {
        get
        {
            // Deserializes the stored client JSON on every read and returns its GUID, or an empty
            // string when no client results. The GUID names the client's cart file.
            selectClientData = JsonConvert.DeserializeObject<ClientsResponseData>(ZFTools.GetSingleItemClientJsonStr());
            if (selectClientData != null)
            {
                return selectClientData.GUID;
            }
            return "";
        }
    }
    public string AssembleData
    {
        get
        {
            // Builds the JSON for the cart file. An existing file keeps its other fields and only
            // receives the current entries. A new file takes the first entry's image URL and a new
            // random GUID, so DetailInfo must hold at least one entry.
            WriteData data = null;
            if (!string.IsNullOrEmpty(ExitSingleItem))
            {
                data = JsonConvert.DeserializeObject<WriteData>(ExitSingleItem);
                data.info = DetailInfo;
            }
            else
            {
                data = new WriteData();
                data.info = DetailInfo;
                data.ImageUrl = DetailInfo[0].imageurl;
                data.GUID = System.Guid.NewGuid().ToString();
            }
            return JsonConvert.SerializeObject(data);
        }

    }
    private void SaveToLocal()
    {
        // Writes the cart to GeneralPath/<client GUID>.txt and creates the directory when needed.
        // Both branches write the same data through ZFTools.FileWrite; constructing the FileInfo
        // does not create a file.
        string str_Path = ZFTools.GeneralPath +"/"+ GUID + ".txt";
        if (!Directory.Exists(ZFTools.GeneralPath))
        {
            Directory.CreateDirectory(ZFTools.GeneralPath);
        }
        if (File.Exists(str_Path))
        {
            byte[] da = Encoding.UTF8.GetBytes(AssembleData);
            ZFTools.FileWrite(str_Path, da);
            return;
        }
        else
        {
            new FileInfo(str_Path);
            byte[] da1 = Encoding.UTF8.GetBytes(AssembleData);
            ZFTools.FileWrite(str_Path, da1);
        }
    }

    public string TxtPath
    {
        get
        {
            // Empty when no client is stored; otherwise the same path that SaveToLocal writes.
            if (string.IsNullOrEmpty(GUID))
                return string.Empty;
            return ZFTools.GeneralPath + "/" + GUID + ".txt";
        }
    }
    public string ExitSingleItem
    {
        get
        {
            // Text of the client's cart file, or empty when no client is stored or the file does
            // not exist. Callers treat an empty result as no saved cart.
            if (string.IsNullOrEmpty(GUID))
                return string.Empty;
            if (File.Exists(TxtPath))
            {
                return File.ReadAllText(TxtPath, Encoding.UTF8);
            }
            else
            {
                return string.Empty;
            }
        }
    }
    void SetDetailInfo()
    {
        // Replaces DetailInfo with the saved entries, or clears it in place when nothing is saved,
        // so the cart follows the current client's file.
        if (!string.IsNullOrEmpty(ExitSingleItem))
        {
            WriteData data = JsonConvert.DeserializeObject<WriteData>(ExitSingleItem);
            this.DetailInfo = data.info;
        }
        else
        {
            this.DetailInfo.Clear();
        }
    }
    private string ReadSaveData()
    {

        // Returns the cart file's text or an empty string; when no client is stored, TxtPath is
        // empty and File.Exists returns false.
        if (File.Exists(TxtPath))
        {
            return File.ReadAllText(TxtPath, Encoding.UTF8);
        }
        else
        {
            return string.Empty;
        }
    }
    public override void Close()
    {
        // Plays the slide-out animation, stops running downloads and clears itemData, so the next
        // Open fetches the product again. Setting ProductImages to null destroys the image clones;
        // the first child stays.
        GetComponent<PanelMoveXEvent>().CloseWithAnmi();
        StopAllCoroutines();
        itemData = null;
        if (ProductImages != null && ProductImages.Count > 0)
        {
            ProductImages = null;

        }
    }
}
