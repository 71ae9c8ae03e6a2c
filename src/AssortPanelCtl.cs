/*
 * Shows a paged list of products recommended for the product in ProductID. Init wires the toggle,
 * the previous and next buttons and the page field so that each sets PageIndex and then calls
 * GetAssort. GetAssort clears the list, locks navigation, looks up the product's series in the
 * local database and requests one page. RecommedCallBack recomputes the page count, re-enables the
 * controls and builds one ProductItem per returned product, with its image, logo, drag data,
 * permission look and hover tip. Close resets the page state and the list, and Init must run
 * before the controls respond.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AssortPanelCtl : MonoBehaviour
{
    public Toggle assortTog;
    public GameObject ProductItem;
    public GameObject NoAssort;
    public GameObject LoadImage;
    public GameObject BiggerShow;
    public Transform AssortTrans;

    public InputField jumpField;
    public Text PageCountText;

    public Button lastBtn;
    public Button nextBtn;

    public int ProductID = 0;

    private int pageIndex = 1;
    private int pageCount = 0;

    /// <summary>
    /// Local position given to the first child of every item's Tip object, placing the enlarged
    /// preview.
    /// </summary>
    Vector3 showimageVec = new Vector3(-330, -97, 0);
    public int PageIndex
    {
        get { return pageIndex; }
        // Clamps to the range 1..PageCount, upper bound first and then lower. With PageCount 4, a
        // value of 7 becomes 4 and 0 becomes 1. When PageCount is 0 both checks fire and the
        // result is 1.
        private set
        {
            if (value >= PageCount)
            {
                value = PageCount;
            }
            if (value <= 1)
            {
                value = 1;
            }
            pageIndex = value;
        }
    }
    public int PageCount
    {
        get { return pageCount; }
        // Sets the buttons before storing the count. At most one page disables both buttons, and
        // more than one page while on page 1 enables only next. Any other case leaves the buttons
        // as they are.
        private set
        {
            if (value <= 1)
            {
                ButtonState(false, false);
            }
            else if (value > 1 && PageIndex == 1)
            {
                ButtonState(false, true);
            }
            pageCount = value;
        }
    }

    private void ButtonState(bool left, bool right)
    {
        lastBtn.interactable = left;
        nextBtn.interactable = right;
    }

    public void Init()
    {
        assortTog.onValueChanged.AddListener(n =>
        {
            if (n)
            {
                // Turning the toggle on always restarts at page 1.
                PageIndex = 1;
                GetAssort();
            }
            else
            {
                BiggerShow.SetActive(false);
            }
        });

        lastBtn.onClick.AddListener(() =>
        {
            // The setter's clamp keeps page 1 at 1, so pressing previous there reloads the same
            // page.
            PageIndex--;
            GetAssort();
        });
        nextBtn.onClick.AddListener(() =>
        {
            PageIndex++;
            GetAssort();
        });

        jumpField.onEndEdit.AddListener(a =>
        {
            int pageNum;

            // A failed parse leaves pageNum at 0, which the next line maps to page 1. With
            // PageCount 5, an entry of 9 gives page 5 and -2 gives page 1.
            int.TryParse(jumpField.text, out pageNum);
            PageIndex = pageNum <= PageCount ? (pageNum >= 1 ? pageNum : 1) : PageCount;
            GetAssort();
        });
    }

    public void GetAssort()
    {
        DestroyAssort();
        // Navigation and the page field stay locked until RecommedCallBack re-enables them in
        // either of its branches.
        ButtonState(false,false);
        jumpField.enabled = false;
        LoadImage.SetActive(true);

        // Only a nonzero ProductID leads to a request.
        if (ProductID != 0)
        {
            List<int> pidlist = new List<int>();
            pidlist.Add(ProductID); //首先根据当前选择的ProductID查询出最原始相关信息(如seriesID)
            List<ServiceResponseProductData> thisPidData = PCDatabase.pcDatabase.GetProduct(pidlist);
            
            // The series stays 0 unless the lookup returns exactly one row.
            int seriesid = 0;
            if(thisPidData.Count == 1){
                seriesid = thisPidData[0].SeriesID;
            }
            
            PCController.pcController.GetRecommedProducts(
              ZFTools.GetCustomerID(),
              ProductID,
              seriesid,
              PageIndex,
              new PCController.persongetRecommedingCallback(RecommedCallBack)
              );
        }
    }

    public void DestroyAssort()
    {
        // Goes backwards because DestroyImmediate removes the child at once, which would shift the
        // indices of a forward loop.
        for (int i = AssortTrans.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(AssortTrans.GetChild(i).gameObject);
        }
    }

    private void RecommedCallBack(bool state,GetRecommedProductResulstData data)
    {
        // Drops the response if the component was destroyed, which Unity's overloaded null check
        // detects, or if the panel is inactive.
        if (this == null || gameObject == null || !gameObject.activeSelf)
        {
            return;
        }

        if (data.IsOperationSuccess && ZFTools.IsCurrentScene(1))
        {
            ShareMethods.shareMethods.AddLogStrMessage("RecommedCallBack 111 ProductID = " + ProductID.ToString(),false);
            LoadImage.SetActive(false);
            // Uses the page count from the previous response, since PageCount is only updated
            // below. Its setter may then override these button states.
            ButtonState(pageIndex > 1, pageIndex < PageCount);
            jumpField.enabled = true;
            NoAssort.SetActive(data.Result.RecordCount == 0);
            // Six records per page. For example, 8 records give 8 / 6 + 1 = 2 pages, and 0 records
            // give 1 page.
            PageCount = (data.Result.RecordCount / 6) + 1;
            PageCountText.text = string.Format("/{0}页", PageCount);
            jumpField.text = PageIndex.ToString();

            ShareMethods.shareMethods.AddLogStrMessage("RecommedCallBack 222" ,false);
            PCDatabase.pcDatabase.insertProductByServiceResponseDatas(data.Result.Products,false);
            ShareMethods.shareMethods.AddLogStrMessage("RecommedCallBack 333 data.Result.Products = " + data.Result.Products.Count.ToString() ,false);
            foreach (var item in data.Result.Products)
            {
                var obj = Instantiate(ProductItem, AssortTrans);
                // The product ID and image URL are stored as the names of child objects under
                // recordID.
                obj.transform.Find("recordID").Find("ID").name = item.ID.ToString();
                #region 对应ID赋予下载按钮标记
                obj.transform.Find("recordID").Find("ButtonImageUrl").name = item.ButtonImageUrl;
                #endregion
                var img = obj.transform.Find("Image").GetComponent<Image>();
                #region 获取图片
                if (item.ButtonImageUrl != null)
                {
                    DownLoadUIManger.Instance.DownLoadTexture(item.ButtonImageUrl, img, item.ID.ToString());
                }

                #endregion
                #region 加载厂商Logo

                string logoPath = ZFTools.GetLogoPath(item.ProductCompanyID.ToString());
                // The multi-material marker is shown only when the product is both viewable and a
                // mini version.
                GameObject mutiButton = obj.transform.Find("mutiMat").gameObject;
                mutiButton.SetActive(false);
                if (item.CanShow && item.IsMiniVersion)
                {
                    mutiButton.SetActive(true);
                }

                if (!string.IsNullOrEmpty(logoPath) && ZFTools.isExit(logoPath))
                {
                    var logo = obj.transform.Find("logo").Find("logo");
                    logo.gameObject.SetActive(true);
                    var logoTexture = ZFTools.ReadTexture(logoPath);
                    if (logoTexture != null)
                    {
                        logo.GetComponent<RawImage>().texture = logoTexture;
                        logoTexture.filterMode = FilterMode.Bilinear;
                        var _logoWidth = logoTexture.width;
                        var _logoheight = logoTexture.height;
                        float standarWidth =  72.0f;
                        float standarHeight = 20.0f;
                        // Fits the logo into a 72×20 box while keeping its aspect ratio. A 100×50
                        // logo scaled to width 72 would be 36 high, which is over 20, so it
                        // becomes 40×20. A 200×40 logo becomes 72×14.4.
                        if (((standarWidth / _logoWidth) * _logoheight) > standarHeight)
                        {
                            logo.GetComponent<RectTransform>().sizeDelta = new Vector2((standarHeight / _logoheight) * _logoWidth, standarHeight);
                        }
                        else
                        {
                            logo.GetComponent<RectTransform>().sizeDelta = new Vector2(standarWidth, (standarWidth / _logoWidth) * _logoheight);
                        }
                    }
                }
                else
                {
                    obj.transform.Find("logo").gameObject.SetActive(false);
                }
                #endregion
                #region 创建拖拽预设
                DragProductItem dragOBj = obj.GetComponent<DragProductItem>();
                if (dragOBj == null)
                {
                    dragOBj = obj.AddComponent<DragProductItem>();
                }
                dragOBj.ID = item.ID;
                dragOBj.canShow = item.CanShow;
                dragOBj.guid = "";
                #endregion

                // A product without permission is greyed out and gets the Vip marker. Its tip and
                // drag components are removed, and clicking it opens the permission panel.
                if (dragOBj.canShow == false)
                {
                    obj.transform.Find("Image").GetComponent<Image>().color = new Color(143 / 255f, 143 / 255f, 143 / 255f, 1f);
                    obj.transform.Find("Vip").gameObject.SetActive(true);
                    if (obj.GetComponent<ShowProductTip>() != null)
                        Destroy(obj.GetComponent<ShowProductTip>());
                    Destroy(obj.GetComponent<DragProductItem>());
                    obj.transform.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        NoPermissionPanel.Instance.OpenOnlyForm();
                    });
                }
              
                if (obj.GetComponent<ShowProductTip>() != null)
                {
                    obj.GetComponent<ShowProductTip>().SetFavSprite(item.IsCustomerFavorite);
                    obj.GetComponent<ShowProductTip>().ID = item.ID;
                }

                #region 商品详细信息生成
                obj.transform.Find("Tip").GetComponent<MouseEnterOrExit>().ShowObject = BiggerShow;
                obj.transform.Find("Tip").GetChild(0).localPosition = showimageVec;

                // Brand and price stay null when absent, while size and material fall back to a
                // "none" text.
                string brandStr = null;
                string priceStr = null;
                string sizeStr = "尺寸: 无";
                string marerialDesc = "材质说明: 无";

                if (!string.IsNullOrEmpty(item.BrandName))
                {
                    brandStr = ("品牌: " + item.BrandName);
                }
                if (item.DefaultFinallyPrice > 0)
                {
                    priceStr = "¥" + item.DefaultFinallyPrice.ToString();
                }
                // Size is shown only when all three dimensions are non-negative and not all zero.
                if (item.ModelLength >= 0 && item.ModelWidth >= 0 && item.ModelHeight >= 0)
                {
                    if (!(item.ModelLength == 0 && item.ModelWidth == 0 && item.ModelHeight == 0))
                    {
                      sizeStr = "尺寸: " + item.ModelLength + "*" + item.ModelWidth + "*" + item.ModelHeight; ;
                    }
                }
                if (!string.IsNullOrEmpty(item.MeterialDescription))
                {
                    marerialDesc = "材质说明:" + item.MeterialDescription;
                }
                // In tester mode, products with QC status 0 get the test button flag.
                if (ZFTools.IsProductModerTester && item.ModelQCStatus == 0 && obj.transform.GetComponent<ShowProductTip>() != null)
                {
                    obj.transform.GetComponent<ShowProductTip>().showTestBtn = true;
                }
                obj.transform.Find("Tip").GetComponent<MouseEnterOrExit>().imageUrl = item.ImageURL;
                obj.transform.Find("Tip").GetComponent<MouseEnterOrExit>().SetObj(item.ID.ToString(), item.Name,
                  brandStr, priceStr, sizeStr, marerialDesc);
                #endregion
            }

            ShareMethods.shareMethods.AddLogStrMessage("RecommedCallBack end" ,false);
        }
        else
        {
            // On failure or a different scene, only the loading state is undone and the list stays
            // empty.
            LoadImage.SetActive(false);
            ButtonState(pageIndex > 1, pageIndex < PageCount);
            jumpField.enabled = true;
        }
    }

    public void Close()
    {
        NoAssort.SetActive(false);
        BiggerShow.SetActive(false);

        ProductID = 0;
        // Writes the field directly, bypassing the clamp. Assigning PageCount 0 through its setter
        // disables both buttons.
        pageIndex = 1;
        PageCount = 0;
        DestroyAssort();
    }
}
