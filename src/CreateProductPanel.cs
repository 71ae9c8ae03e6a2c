/*
 * Drives a form panel that creates a new customer product or edits an existing one. The form
 * covers photos, category, subcategory, brand, series, material, color, code, size and price.
 * FilterCallBack builds the color, material and brand popups from server metadata, and
 * UpdateSeries rebuilds the series popup whenever a brand is chosen. Each popup toggle writes its
 * choice into the panel's fields, and CreateProduct validates those fields and sends them with the
 * photo paths through PCController. Brands and series can also be added or deleted from their
 * popups, which sets changeBrandSeries so that Close refreshes ShowSingleProduct. EditProductOpen
 * selects items by key from the popup dictionaries, so FilterCallBack must run before it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using RequestDataObject;
public class CreateProductPanel : UIView
{
    /// <summary>
    /// Popup items are keyed by color ID as a string, and by material, brand and series name.
    /// EditProductOpen uses the keys to select saved values, and Close uses them to switch every
    /// toggle off.
    /// </summary>
    public Dictionary<string, SingleProductFilterItem> ColorItems = new Dictionary<string, SingleProductFilterItem>();
    public Dictionary<string, SingleProductFilterItem> MatItems = new Dictionary<string, SingleProductFilterItem>();
    public Dictionary<string, SingleProductFilterItem> BrandItems = new Dictionary<string, SingleProductFilterItem>();
    public Dictionary<string, SingleProductFilterItem> SeriesItems = new Dictionary<string, SingleProductFilterItem>();
    public Button CancelBtn;
    public Button SaveBtn;
    public RectTransform MainContent;
    public RectTransform ProductDetailsContent;
    public Button AddPhotoBtn;
    public Transform PhotoContent;
    public GameObject photoPrefab;
    /// <summary>
    /// Bounding box for photo thumbnails. A picture is scaled so that its longer side fills the
    /// matching side of this box and its aspect ratio is kept.
    /// </summary>
    private Vector2 maxVec = new Vector2(156.31f,115.49f);
    /// <summary>
    /// Pairs a thumbnail GameObject with its texture, a main-photo flag and the path or URL that is
    /// uploaded or shown again.
    /// </summary>
    public class Photo
    {
        public GameObject Item;
        public Texture2D texture;
        public bool IsMain;
        public string url;
    }
    /// <summary>
    /// The list order is the order in which images are sent by CreateProduct and the index used by
    /// ShowImagesPanel.
    /// </summary>
    public List<Photo> Photos = new List<Photo>();

    public Button CatBtn;
    public Button abcCatBtn;
    public Button BrandBtn;
    public Button MatBtn;
    public Button SeriesBtn;
    public Button ColorBtn;

    public Text CatText;
    public Text abcCatText;
    public Text BrandText;
    public Text MatText;
    public Text SeriesText;
    public Text ColorText;

    public GameObject pop;
    public GameObject abcCategoryPop;
    public GameObject ColorPop;
    public GameObject MatPop;
    public GameObject BrandPop;
    public GameObject SeriesPop;
    public Transform abcCatPopContent;
    public Transform ColorPopContent;
    public Transform MatPopContent;
    public Transform BrandPopContent;
    public Transform SeriesPopContent;

    public Toggle BrandAddTog;
    public Toggle BrandEditTog;
    public Toggle SeriesAddTog;
    public Toggle SeriesEditTog;

    public InputField BrandAddInput;
    public InputField SeriesAddInput;
    public Button BrandAddSureBtn;
    public Button SeriesAddSureBtn;

    public GameObject SelectPrefab;
    public GameObject ColorSelectPrefab;
    public Image colorImage;

    public Sprite ColorSprite;
    public Sprite otherColorSprite;

    public InputField NameInput;
    public InputField productCodeInput;
    public InputField priceInput;
    public InputField LengthInput;
    public InputField WidthInput;
    public InputField HeightInput;
    public InputField matDetailInput;

    /// <summary>
    /// Zero means create mode and any other value means edit mode. It changes the loading text, the
    /// success text and whether the detail panel is reloaded after saving.
    /// </summary>
    public int productID = 0;
    public int DefaultPriceID = 0;
    /// <summary>
    /// catID is only checked during validation. The request sends abcID as the category.
    /// </summary>
    public int catID;
    public int abcID;
    public string brand;
    /// <summary>
    /// Set only when a series toggle is chosen, because the brand ID is read from the brand entry
    /// that owns that series. Choosing a brand alone resets it to 0.
    /// </summary>
    public int brandID;
    public string series;
    public int seriesID;
    public string material;
    public string color;
    public int colorID;
    /// <summary>
    /// Set after any brand or series is created or deleted. Close reads it to refresh
    /// ShowSingleProduct once, then clears it.
    /// </summary>
    bool changeBrandSeries=false;
    public override void Init()
    {
        // 关闭面板
        CancelBtn.onClick.AddListener(delegate ()
        {
            Close();
        });
        //增加照片
        AddPhotoBtn.onClick.AddListener(delegate ()
        {
            // PhotoContent holds one extra child besides the photo items, which RefreshPhotoIndex
            // also assumes by placing the main photo at sibling index 1. So 11 children means 10
            // photos, the upper limit.
            if (PhotoContent.childCount == 11)
            {
                ZFTools.AlertTips("您上传的图片已达10张上限", 1);
                return;
            }
            // The picker reports back through AddPictureBack, which creates the thumbnail and the
            // Photo entry.
            SelectPicturePanel.Instance.OpenDiaogBack(AddPictureBack);
        });
        // 选择产品类型
        CatBtn.onClick.AddListener((delegate ()
        {
            // The category panel returns the chosen ID and name to SelectCategoryAction, which
            // then loads the subcategories.
            UIManger.Instance.OpenPanel<CategorySelectPanel>().Open(SelectCategoryAction);
        }));
        //选择小分类
        abcCatBtn.onClick.AddListener(()
            =>
        {
            // Each popup button toggles its own popup. ShowHidePop also moves the popup onto the
            // button and shows or hides the shared backdrop.
            ShowHidePop(abcCategoryPop, !abcCategoryPop.activeSelf,
                abcCatBtn.transform);
        });
        //选择色系
        ColorBtn.onClick.AddListener((delegate ()
        {
            ShowHidePop(ColorPop, !ColorPop.activeSelf, ColorBtn.transform);
        }));
        //选择材质
        MatBtn.onClick.AddListener((delegate ()
        {
            ShowHidePop(MatPop, !MatPop.activeSelf, MatBtn.transform);
        }));
        // 下拉选择品牌
        BrandBtn.onClick.AddListener((delegate ()
        {
            ShowHidePop(BrandPop, !BrandPop.activeSelf, BrandBtn.transform);
        }));
        // 点击打开系列
        SeriesBtn.onClick.AddListener((delegate ()
        {
            ShowHidePop(SeriesPop, !SeriesPop.activeSelf, SeriesBtn.transform);
        }));
        // 品牌添加按钮
        BrandAddTog.onValueChanged.AddListener((a) =>
        {
            // Add mode and edit mode cannot be on together. Switching edit off here fires the edit
            // toggle's own listener, which restores the item toggles and hides the delete buttons.
            if (BrandAddTog.isOn && BrandEditTog.isOn)
            {
                BrandEditTog.isOn = false;
            }

            // The add-input row is shown or hidden, the layout is rebuilt so the new height is
            // known, and the content is reset to its top position so the row is visible.
            BrandAddInput.transform.parent.gameObject.SetActive(BrandAddTog.isOn);
            LayoutRebuilder.ForceRebuildLayoutImmediate(BrandPopContent.transform.parent.GetComponent<RectTransform>());
            BrandPopContent.transform.parent.GetComponent<RectTransform>().localPosition = Vector3.zero;
        });
        //系列添加按钮
        SeriesAddTog.onValueChanged.AddListener((a) =>
        {
            if (SeriesAddTog.isOn && SeriesEditTog.isOn)
            {
                SeriesEditTog.isOn = false;
            }
            SeriesAddInput.transform.parent.gameObject.SetActive(SeriesAddTog.isOn);
            LayoutRebuilder.ForceRebuildLayoutImmediate(SeriesPopContent.transform.parent.GetComponent<RectTransform>());
            SeriesPopContent.transform.parent.GetComponent<RectTransform>().localPosition = Vector3.zero;
        });
        //品牌编辑按钮
        BrandEditTog.onValueChanged.AddListener((a) =>
        {
            if (BrandEditTog.isOn && BrandAddTog.isOn)
            {
                BrandAddTog.isOn = false;
            }
            // While editing, brand items cannot be selected, and delete buttons appear only on
            // items that are not selected. The brand in use therefore cannot be deleted from here.
            BrandEditTog.GetComponentInChildren<Text>().text = BrandEditTog.isOn ? "完成" : "编辑";
            foreach (var v in BrandItems)
            {
                v.Value.tog.interactable = !BrandEditTog.isOn;
                if (!v.Value.tog.isOn)
                {
                    v.Value.deleteBtn.gameObject.SetActive(BrandEditTog.isOn);
                }
            }
        });
        //编辑按钮系列
        SeriesEditTog.onValueChanged.AddListener((a) =>
        {
            if (SeriesEditTog.isOn && SeriesAddTog.isOn)
            {
                SeriesAddTog.isOn = false;
            }

            SeriesEditTog.GetComponentInChildren<Text>().text = SeriesEditTog.isOn ? "完成" : "编辑";
            // Same rules as the brand editor: series items are locked while editing, and the
            // selected series gets no delete button.
            foreach (var v in SeriesItems)
            {
                v.Value.tog.interactable = !SeriesEditTog.isOn;
                if (!v.Value.tog.isOn)
                {
                    v.Value.deleteBtn.gameObject.SetActive(SeriesEditTog.isOn);
                }
            }
        });


        BrandAddSureBtn.onClick.AddListener(()
          =>
           {
               // An exact, case-sensitive match with an existing brand selects that brand and
               // closes add mode instead of creating a duplicate on the server.
               if (!string.IsNullOrEmpty(BrandAddInput.text))
               {
                   bool found = false;
                   foreach (var v in BrandItems)
                   {
                       if (BrandAddInput.text == v.Value.tex.text)
                       {
                           found = true;
                           v.Value.tog.isOn = true;
                           BrandAddTog.isOn = false;
                           break;
                       }

                   }

                   if (!found)
                   {
                       ZFTools.OpenLoadingPanel("正在创建", true);
                       // An empty series name asks the server to create only the brand.
                       // CreateBrandCallback handles the reply.
                       PCController.pcController.personCreateBrandSeries(ZFTools.GetCustomerID(), BrandAddInput.text,
                           "", CreateBrandCallback);
                   }

               }
               else
               {
                   ZFTools.AlertTips("请正确输入品牌名称", 1f);
               }


           });
        SeriesAddSureBtn.onClick.AddListener(()
            =>
          {
              if (!string.IsNullOrEmpty(SeriesAddInput.text))
              {
                  bool found = false;
                  // A series name that already exists under the current brand is selected instead
                  // of being created again.
                  foreach (var v in SeriesItems)
                  {
                      if (SeriesAddInput.text == v.Value.tex.text)
                      {
                          found = true;
                          v.Value.tog.isOn = true;
                          SeriesAddTog.isOn = false;
                          break;
                      }
                  }

                  if (!found)
                  {
                      ZFTools.OpenLoadingPanel("正在创建", true);
                      // The new series is created under the currently selected brand name.
                      // CreateSeriesCallback rebuilds the list and selects it.
                      PCController.pcController.personCreateBrandSeries(ZFTools.GetCustomerID(), brand,
                          SeriesAddInput.text, CreateSeriesCallback);
                  }

              }
              else
              {
                  ZFTools.AlertTips("请正确输入系列名称", 1f);

              }


          });



        SaveBtn.onClick.AddListener(() =>
        {
            CreateProduct();

        });
    }
    /// <summary>
    /// Checks run in a fixed order, and the first failure shows a tip and stops. Only when every
    /// check passes is the loading panel opened and the request sent.
    /// </summary>
    public void CreateProduct()
    {
        if (Photos.Count == 0)
        {
            ZFTools.AlertTips("请上传产品图片", 1);
            return;
        }

        if (string.IsNullOrEmpty(NameInput.text))
        {
            ZFTools.AlertTips("请输入产品名称", 1f);

            return;
        }

        // In edit mode EditProductOpen disables CatBtn and sets abcID directly, so the top-level
        // category check is skipped there.
        if (CatBtn.interactable && catID == 0)
        {
            ZFTools.AlertTips("请选择产品分类", 1f);
            return;
        }
        if (abcID == 0)
        {
            ZFTools.AlertTips("请选择产品子分类", 1f);
            return;
        }
        if (brandID == 0)
        {
            ZFTools.AlertTips("请选择产品品牌", 1f);
            return;
        }

        // seriesID and brandID are both set only by selecting a series. A chosen brand without a
        // series fails the brand check first.
        if (seriesID == 0)
        {
            ZFTools.AlertTips("请选择产品系列", 1f);
            return;
        }

        // material stays null until a material toggle is chosen. Close resets it to null.
        if (material == null)
        {
            ZFTools.AlertTips("请选择产品材质", 1f);
            return;
        }

        if (colorID == 0)
        {
            ZFTools.AlertTips("请选择产品色系", 1f);
            return;
        }

        if (string.IsNullOrEmpty(productCodeInput.text))
        {
            ZFTools.AlertTips("请输入产品编码", 1f);

            return;
        }


        if (productID == 0)
        {
            ZFTools.OpenLoadingPanel("正在创建产品", true);
        }
        else
        {
            ZFTools.OpenLoadingPanel("正在修改产品", true);
        }

        // ImgPath and images are filled in the same loop, so their entries correspond by position.
        List<string> ImgPath = new List<string>();
        CreateOrEditCustomerProductRequestData requestData = new CreateOrEditCustomerProductRequestData();

        List<CreateOrEditCustomerProductImageRequestData> images = new List<CreateOrEditCustomerProductImageRequestData>();
        foreach (var v in Photos)
        {

            ImgPath.Add(v.url);
            CreateOrEditCustomerProductImageRequestData image1 = new CreateOrEditCustomerProductImageRequestData();

            // Only the last path segment is sent as the image name. For example, a path ending in
            // "/photos/a.png" gives "a.png".
            FileInfo file = new FileInfo(v.url);
            image1.ImageName = file.Name;

            image1.isMain = v.IsMain;
            images.Add(image1);
        }

        requestData.Images = images;

        requestData.CustomerID = ZFTools.GetCustomerID();
        requestData.ProductID = productID;
        requestData.ProductName = NameInput.text; //产品名称
        requestData.CategoryCID = abcID;//产品分类
        requestData.BrandID = brandID;//品牌
        requestData.SerieID = seriesID;  //系列
        requestData.MaterialName = material; //材质
        requestData.ColorID = colorID;    //色系
        requestData.ColorDescription = color;// "产品颜色",  其他的时候传这个属性
        requestData.ProductCode = productCodeInput.text;//  "商品标准编码",
        string length = LengthInput.text;
        string width = WidthInput.text;
        string height = HeightInput.text;
        // An empty or exactly "0" dimension becomes "1" before the three values are joined. For
        // example, length "", width "0" and height "30" give "1*1*30", while "0.0" passes through
        // unchanged.
        if (string.IsNullOrEmpty(length) || length == "0")
        {
            length = "1";
        }
        if (string.IsNullOrEmpty(width) || width == "0")
        {
            width = "1";
        }
        if (string.IsNullOrEmpty(height) || height == "0")
        {
            height = "1";
        }
        requestData.Size = string.Format("{0}*{1}*{2}", length,
            width, height);   //  "规格尺寸",

        decimal priceDecimal = 0;

        // If parsing fails, for example on "abc" or an empty field, TryParse leaves the price at 0
        // and the request still goes out.
        decimal.TryParse(priceInput.text, out priceDecimal);
        requestData.Price = priceDecimal;     //销售价格
        requestData.DefaultPriceID = DefaultPriceID;  //默认价格的ID
        requestData.MeterialDescription = matDetailInput.text;// "面料材质明细",   其他的时候传
        PCController.pcController.CreateOrEditCustomerProduct(requestData, ImgPath, CreateProductCallback);
    }
    public void CreateProductCallback(bool isSuccess, defaultData resultData)
    {
        // The loading panel opened by CreateProduct is closed before any branch, so it never stays
        // up after a reply.
        ZFTools.CloseLoadingPanel();

        // Success needs both a transport success and the server's operation flag. Either failure
        // keeps the panel open with its data so the user can retry.
        if (isSuccess && resultData.IsOperationSuccess)
        {
            if (productID == 0)
            {
                ZFTools.AlertTips("已成功创建产品", 1f);
            }
            else
            {
                ZFTools.AlertTips("已成功修改产品", 1f);
                // In edit mode the open detail view is reloaded. In both modes the product list is
                // refreshed, and then Close resets the whole form.
                UIManger.Instance.OpenPanel<SingleDetailItem>().Reload();
            }
            UIManger.Instance.OpenPanel<ShowSingleProduct>().DeleteCusRefresh();
            Close();
        }
        else
        {
            if (productID == 0)
            {
                ZFTools.AlertTips("创建失败，请重试." + resultData.ErrorMessage, 1f);
            }
            else
            {
                ZFTools.AlertTips("修改失败，请重试." + resultData.ErrorMessage, 1f);
            }
        }
    }
    // 创建品牌回调
    public void CreateBrandCallback(bool isSuceess, CategoryMetaReponseData data)
    {
        ZFTools.CloseLoadingPanel();
        // A null Result is treated as a failure even if the call itself succeeded.
        if (isSuceess && data.Result != null)
        {
            // The filter panel refreshes its copy of brands and series, then the add row is hidden
            // before the popup is rebuilt.
            UIManger.Instance.OpenPanel<SingleProductFilter>().createCustomerBrandOrSeriesEndRefreshData();
            BrandAddTog.isOn = false;
            // The new name is read from the input before the input is cleared on the next line.
            // UpdateBrands uses it to switch the new brand's toggle on, which runs the
            // brand-selection logic.
            UpdateBrands(data.Result, BrandAddInput.text);
            BrandAddInput.text = "";
            ZFTools.AlertTips("创建成功", 1f);
            changeBrandSeries = true;
        }
        else
        {
            ZFTools.AlertTips("创建失败，请重试", 1f);
        }
    }
    // 创建系列回调
    public void CreateSeriesCallback(bool isSuceess, CategoryMetaReponseData data)
    {
        ZFTools.CloseLoadingPanel();
        if (isSuceess && data.Result != null)
        {
            UIManger.Instance.OpenPanel<SingleProductFilter>().createCustomerBrandOrSeriesEndRefreshData();
            SeriesAddTog.isOn = false;
            // Passing the typed name makes UpdateSeries switch on the new series. Its listener
            // then sets brandID and seriesID and closes the popup.
            UpdateSeries(data.Result, SeriesAddInput.text);
            SeriesAddInput.text = "";
            ZFTools.AlertTips("创建成功", 1f);
            changeBrandSeries = true;
        }
        else
        {
            ZFTools.AlertTips("创建失败，请重试", 1f);
        }
    }
    // 增加一张照片
    void AddPictureBack(Texture2D texture, string ImagePath, bool succeeded)
    {
        if (succeeded)
        {
            GameObject itemPhoto = Instantiate(photoPrefab, PhotoContent);
            RawImage img = itemPhoto.transform.GetChild(0).GetComponentInChildren<RawImage>();
            if (img != null)
            {
                img.texture = texture;
                // Landscape pictures fill the box width. For example, 400x200 gives 156.31 x
                // 78.155. Square and portrait pictures fill the height: 300x600 gives 57.745 x
                // 115.49.
                if (texture.width > texture.height)
                {
                    img.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(maxVec.x, texture.height * maxVec.x / (float)texture.width);

                }
                else
                {
                    img.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(texture.width * maxVec.y / (float)texture.height, maxVec.y);
                }
            }

            Photo photo = new Photo();
            photo.Item = itemPhoto;
            photo.texture = texture;
            photo.url = ImagePath;
            if (Photos.Count == 0)
            {
                photo.IsMain = true;
            }
            Photos.Add(photo);

            // The index is looked up when the thumbnail is clicked, so it stays correct after
            // other photos are deleted or reordered.
            itemPhoto.GetComponent<Button>().onClick.AddListener(() =>
            {
                UIManger.Instance.OpenPanel<ShowImagesPanel>().OpenPhotoDetail(Photos.IndexOf(photo));
            });
        }
    }
    //删除一张指定的照片
    public void DeletePhoto(int index)
    {
        // The index must be valid for Photos. If the deleted photo was the main one, no other
        // photo is made main here.
        DestroyImmediate(Photos[index].Item);
        Photos.RemoveAt(index);
    }
    //设置一张照片为主图
    public void SetMainPhoto(int index)
    {
        AlertGlobalTipPanel.Instance.ShowTipsMessgae("主图设置成功", 2.5f);
        // Exactly the photo at index becomes main and all others are cleared. An index outside the
        // list leaves no main photo.
        for (int i = 0; i < Photos.Count; i++)
        {
            if (i == index)
            {
                Photos[i].IsMain = true;
            }
            else
            {
                Photos[i].IsMain = false;
            }
        }
    }
    //调整主图位置
    public void RefreshPhotoIndex()
    {
        // Moves the first main photo found to the front of Photos and to sibling index 1, after
        // the one extra child. For example, with [A,B,C] and C main: Insert(0,C) gives [C,A,B,C],
        // and RemoveAt(3) gives [C,A,B]. Nothing moves if the main photo is already first.
        for (int i = 0; i < Photos.Count; i++)
        {
            if (Photos[i].IsMain)
            {
                if (i > 0)
                {
                    Photos[i].Item.transform.SetSiblingIndex(1);
                    Photos.Insert(0, Photos[i]);
                    Photos.RemoveAt(i + 1);
                    return;
                }
            }
        }
    }
    //选择产品类型回调
    public void SelectCategoryAction(int ID, string name)
    {
        // The label combines the current range-type text and the chosen category name.
        CatText.text = PCController.getCurrentRangeTypeString() + "-" + name;

        catID = ID;
        // The old subcategory belongs to the previous category, so it is cleared until the new
        // subcategory list arrives and selects its first entry.
        abcID = 0;
        abcCatText.text = "";
        PCController.pcController.personGetMenuRelationalProperty(ZFTools.GetCustomerID(), ID, abcCategoryCallBack);
        LayoutRebuilder.ForceRebuildLayoutImmediate(CatBtn.transform.GetComponent<RectTransform>());
    }

    public void abcCategoryCallBack(bool isSuceess, GetMenuRelationalPropertyReponseData data)
    {
        // An empty or failed reply leaves the old items and the hidden row untouched, and abcID
        // stays 0, so validation asks for a subcategory.
        if (isSuceess && data.IsOperationSuccess && data.Result.Count > 0)
        {
            List<Transform> DestroyTransforms = new List<Transform>();
            DestroyTransforms.Add(abcCatPopContent);
            DestroyParentChild(DestroyTransforms);
            bool first = true;
            foreach (var v in data.Result)
            {
                GameObject obj = Instantiate(SelectPrefab, abcCatPopContent);
                SingleProductFilterItem item = obj.transform.GetComponent<SingleProductFilterItem>();
                // Path separators are shown as dashes. For example, "A>>B" is shown as "A-B".
                item.tex.text = v.PathDescription.Replace(">>", "-");
                item.abcID = v.ID;
                item.tog.group = abcCatPopContent.GetComponent<ToggleGroup>();
                // The listener is attached before the first item is switched on. Auto-selecting
                // the first item therefore sets abcID and the label immediately.
                item.tog.onValueChanged.AddListener((a) =>
                {
                    if (item.tog.isOn)
                    {
                        abcID = item.abcID;
                        abcCatText.text = item.tex.text;
                        LayoutRebuilder.ForceRebuildLayoutImmediate(abcCatBtn.GetComponent<RectTransform>());
                        ShowHidePop(abcCategoryPop, false, abcCatBtn.transform);
                    }
                });
                if (first)
                {
                    item.tog.isOn = true;
                    first = false;
                }
            }
            // The subcategory row is revealed, then the layouts are rebuilt from the inner
            // containers out to MainContent so each size change reaches its parent.
            abcCatBtn.transform.parent.gameObject.SetActive(true);
            LayoutRebuilder.ForceRebuildLayoutImmediate(abcCatBtn.transform.parent.parent.GetComponent<RectTransform>());
            LayoutRebuilder.ForceRebuildLayoutImmediate(CatBtn.transform.parent.parent.GetComponent<RectTransform>());
            LayoutRebuilder.ForceRebuildLayoutImmediate(ProductDetailsContent);
            LayoutRebuilder.ForceRebuildLayoutImmediate(MainContent);

        }


    }

    // 刷新筛选界面的色系、材质和品牌
    public void FilterCallBack(CategoryMetaReponseResultData data)
    {
        // Clears the color, material and series dictionaries and destroys the popup children.
        // BrandItems is cleared inside UpdateBrands, which rebuilds the brand popup at the end.
        if (data == null)
            return;

        ColorItems.Clear();
        MatItems.Clear();
        SeriesItems.Clear();

        List<Transform> DestroyTransforms = new List<Transform>();
        DestroyTransforms.Add(ColorPopContent);
        DestroyTransforms.Add(MatPopContent);
        DestroyTransforms.Add(BrandPopContent);
        DestroyTransforms.Add(SeriesPopContent);
        DestroyParentChild(DestroyTransforms);

        foreach (var v in data.CompanyColors)
        {
            // Colors are deduplicated by ID, so a repeated ID keeps only its first name and HEX
            // value.
            if (!ColorItems.ContainsKey(v.ID.ToString()))
            {
                GameObject obj = Instantiate(ColorSelectPrefab, ColorPopContent);
                obj.name=v.ColorName;
                SingleProductFilterItem colorFilter = obj.transform.GetComponent<SingleProductFilterItem>();
                colorFilter.tex.text = v.ColorName;
                colorFilter.tog.group = ColorPopContent.GetComponent<ToggleGroup>();
                colorFilter.ColorHEX = v.ColorHEX;
                colorFilter.tog.onValueChanged.AddListener((a) =>
                {
                    if (colorFilter.tog.isOn)
                    {
                        // The "其他" entry shows the other-color sprite untinted. "白色" and "全部" get
                        // a light gray tint of 0.8 instead of their HEX value, and every other
                        // color is tinted from its HEX string.
                        if (colorFilter.tex.text == "其他")
                        {
                            colorImage.sprite = otherColorSprite;
                            colorImage.color = Color.white;
                        }
                        else
                        {
                            colorImage.sprite = ColorSprite;
                            if (colorFilter.tex.text == "白色" || colorFilter.tex.text == "全部")
                            {
                                colorImage.color = new Color(0.8f, 0.8f, 0.8f);
                            }
                            else
                            {
                                colorImage.color = ZFTools.HexToColor(colorFilter.ColorHEX);
                            }

                        }
                        // The display name is kept as well as the ID, because CreateProduct sends
                        // it as the color description.
                        color = colorFilter.tex.text;
                        colorID = v.ID;
                        ColorText.text = color;
                        ShowHidePop(ColorPop, false, ColorBtn.transform);
                    }
                });
                ColorItems.Add(v.ID.ToString(), colorFilter);
            }
        }

        foreach (var v in data.Materials)
        {
            foreach (var v1 in v.Names)
            {
                // Material names from every group are flattened into one popup. Empty names are
                // skipped and duplicate names are added once.
                if (!string.IsNullOrEmpty(v1) && !MatItems.ContainsKey(v1))
                {
                    GameObject obj = Instantiate(SelectPrefab, MatPopContent);
                    obj.name = v1;
                    SingleProductFilterItem MatFilter = obj.transform.GetComponent<SingleProductFilterItem>();
                    MatFilter.tex.text = v1;
                    MatFilter.tog.group = MatPopContent.GetComponent<ToggleGroup>();
                    MatFilter.tog.onValueChanged.AddListener((a) =>
                    {
                        if (MatFilter.tog.isOn)
                        {
                            material = MatFilter.tex.text;
                            MatText.text = material;
                            ShowHidePop(MatPop, false, MatBtn.transform);
                        }
                    });
                    MatItems.Add(v1, MatFilter);
                }
            }
        }


        UpdateBrands(data);




    }

    /// <summary>
    /// Shows only the brands whose CustomerID matches the current customer, deduplicated by name.
    /// It restores the toggle for the brand already held in brand, applies edit mode to new items,
    /// and switches on createbrand if it is given.
    /// </summary>
    private void UpdateBrands(CategoryMetaReponseResultData data, string createbrand = null)
    {
        BrandItems.Clear();
        List<Transform> DestroyTransforms = new List<Transform>();
        DestroyTransforms.Add(BrandPopContent);
        DestroyParentChild(DestroyTransforms);
        int customerID = ZFTools.GetCustomerID();
        foreach (var item in data.BrandNames)
        {
            if (item.CustomerID == customerID)
            {
                foreach (string value in item.Names)
                {
                    if (!string.IsNullOrEmpty(value) && !BrandItems.ContainsKey(value))
                    {
                        //Add brand Items

                        GameObject obj = Instantiate(SelectPrefab, BrandPopContent);
                        obj.name = value;
                        SingleProductFilterItem BrandFilter = obj.transform.GetComponent<SingleProductFilterItem>();
                        BrandFilter.tex.text = value;
                        BrandFilter.tog.group = BrandPopContent.GetComponent<ToggleGroup>();

                        // The toggle is switched on before its listener is attached. Restoring the
                        // current brand during a rebuild therefore does not reset the series
                        // selection.
                        if (brand == value)
                        {
                            BrandFilter.tog.isOn = true;
                        }
                        if (BrandEditTog.isOn)
                        {
                            BrandFilter.tog.interactable = false;
                            if (!BrandFilter.tog.isOn)
                            {
                                BrandFilter.deleteBtn.gameObject.SetActive(true);
                            }
                        }
                        BrandFilter.tog.onValueChanged.AddListener((a) =>
                        {
                            if (BrandFilter.tog.isOn)
                            {
                                // Choosing a brand enables the series button and rebuilds the
                                // series list for it. It clears series and both IDs, because
                                // brandID is only known once a series is picked.
                                SeriesBtn.interactable = true;
                                brand = BrandFilter.tex.text;
                                BrandText.text = brand;
                                UpdateSeries(data);
                                series = null;
                                brandID = 0;
                                seriesID = 0;
                                SeriesText.text = "请选择系列";
                                LayoutRebuilder.ForceRebuildLayoutImmediate(SeriesBtn.transform.GetComponent<RectTransform>());

                                ShowHidePop(BrandPop, false, BrandBtn.transform);

                            }
                            else
                            {
                                // Switching the brand off returns the form to a no-brand state:
                                // the series button is disabled, the series list is emptied and
                                // both labels show their prompts.
                                SeriesBtn.interactable = false;
                                brand = null;
                                series = null;
                                brandID = 0;
                                seriesID = 0;
                                UpdateSeries(null);
                                BrandText.text = "请选择品牌";
                                SeriesText.text = "请选择系列";
                                LayoutRebuilder.ForceRebuildLayoutImmediate(SeriesBtn.transform.GetComponent<RectTransform>());
                                LayoutRebuilder.ForceRebuildLayoutImmediate(BrandBtn.transform.GetComponent<RectTransform>());
                            }
                        });
                        BrandFilter.deleteBtn.onClick.AddListener(delegate ()
                        {

                            // Collects the ID and name of every series under this brand across all
                            // BrandSeries groups. These are passed to DeleteSeriesProductPanel
                            // when the brand still has series.
                            Hashtable seriesIDs = new Hashtable();

                            foreach (var v in data.BrandSeries)
                            {
                                foreach (var v1 in v.Brands)
                                {
                                    if (v1.Name == value)
                                    {
                                        foreach (var v2 in v1.Series)
                                        {
                                            seriesIDs.Add(v2.ID, v2.Name);
                                        }
                                    }
                                }

                            }
                            if (seriesIDs.Count > 0)
                            {
                                // A brand with series is not deleted directly. Confirming opens
                                // DeleteSeriesProductPanel, whose completion callback empties this
                                // brand's local series lists so a later delete goes through the
                                // direct path.
                                GlobalAlterPanel.Instance.Open("该品牌下设有系列，请先清空该品牌下所有的系列和产品，再删除该品牌", "取消", "前往删除", "删除品牌", (n) =>
                                {
                                    if (n)
                                    {
                                        UIManger.Instance.OpenPanel<DeleteSeriesProductPanel>().
    ShowProducts(value, seriesIDs, () =>
    {
        foreach (var v in data.BrandSeries)
        {
            foreach (var v1 in v.Brands)
            {
                if (v1.Name == value)
                {
                    v1.Series.Clear();
                }
            }
        }
        changeBrandSeries = true;
    }, null);


                                    }
                                });
                            }
                            else
                            {
                                // A series ID of 0 with a brand name deletes the brand itself. On
                                // success the name is removed from the local data and the popup is
                                // rebuilt from it.
                                PCController.pcController.personDeleteCustomerBrandSeries(ZFTools.GetCustomerID(), value, 0,
                                    (isSucess, result) =>
                                    {
                                        if (isSucess && result.IsOperationSuccess)
                                        {
                                            item.Names.Remove(value);
                                            UpdateBrands(data);
                                            ZFTools.AlertTips("删除成功！", 1f);
                                            changeBrandSeries = true;

                                        }
                                        else
                                        {
                                            ZFTools.AlertTips("删除失败，请重新尝试", 1f);
                                        }
                                    });

                            }

                        });
                        BrandItems.Add(value, BrandFilter);

                        if (!string.IsNullOrEmpty(createbrand) && createbrand == value)
                        {
                            BrandFilter.tog.isOn = true;
                        }
                    }

                }

            }

        }

        LayoutRebuilder.ForceRebuildLayoutImmediate(BrandPopContent.transform.parent.GetComponent<RectTransform>());
    }


    private void UpdateSeries(CategoryMetaReponseResultData data, string createSeries = null)
    {
        // The list is always emptied first. A null argument therefore just clears the popup, as
        // when a brand is deselected or the panel closes.
        SeriesItems.Clear();
        List<Transform> DestroyTransforms = new List<Transform>();
        DestroyTransforms.Add(SeriesPopContent);
        DestroyParentChild(DestroyTransforms);
        if (data == null)
            return;

        foreach (var v in data.BrandSeries)
        {
            foreach (var brands in v.Brands)
            {
                // Only series under the brand currently held in brand are listed, deduplicated by
                // series name.
                if (brands.Name == brand)
                {
                    foreach (var value in brands.Series)
                    {
                        if (!SeriesItems.ContainsKey(value.Name))
                        {
                            GameObject obj = Instantiate(SelectPrefab, SeriesPopContent);
                            obj.name = value.Name;
                            SingleProductFilterItem SeriesFilter = obj.transform.GetComponent<SingleProductFilterItem>();
                            SeriesFilter.tex.text = value.Name;
                            SeriesFilter.tog.group = SeriesPopContent.GetComponent<ToggleGroup>();

                            // Restoring the held series happens before the listener is attached,
                            // so it does not change brandID or seriesID.
                            if (series == value.Name)
                            {
                                SeriesFilter.tog.isOn = true;
                            }
                            if (SeriesEditTog.isOn)
                            {
                                SeriesFilter.tog.interactable = false;
                                if (!SeriesFilter.tog.isOn)
                                {
                                    SeriesFilter.deleteBtn.gameObject.SetActive(true);
                                }
                            }
                            SeriesFilter.tog.onValueChanged.AddListener((a) =>
                            {
                                if (SeriesFilter.tog.isOn)
                                {
                                    // brandID comes from the brand entry that owns this series,
                                    // and it is set here together with seriesID.
                                    brandID = brands.ID;
                                    seriesID = value.ID;
                                    series = SeriesFilter.tex.text;
                                    SeriesText.text = series;
                                    ShowHidePop(SeriesPop, false, SeriesBtn.transform);
                                }
                                else
                                {
                                    seriesID = 0;
                                    series = null;
                                    SeriesText.text = "请选择系列";
                                    LayoutRebuilder.ForceRebuildLayoutImmediate(SeriesBtn.transform.GetComponent<RectTransform>());
                                }
                            });
                            SeriesFilter.deleteBtn.onClick.AddListener(delegate ()
                            {
                                // The series' products are looked up first. A series that still
                                // has products goes through DeleteSeriesProductPanel instead of
                                // being deleted.
                                List<int> seriesIDs = new List<int>();
                                seriesIDs.Add(value.ID);
                                PCController.pcController.personGetAllCustomerProduceBySeriesIDs
                                (ZFTools.GetCustomerID(), seriesIDs, (isSucess, result) =>
                                {
                                    if (isSucess && result.IsOperationSuccess)
                                    {
                                        if (result.Result != null && result.Result.Products != null && result.Result.Products.Count > 0)
                                        {
                                            GlobalAlterPanel.Instance.Open("该系列下设有产品，请先清空该系列的所有产品，再删除该系列", "取消", "前往删除", "删除系列", (n) =>
                                                 {
                                                     if (n)
                                                     {
                                                         Hashtable aa = new Hashtable();
                                                         aa.Add(value.ID, value.Name);
                                                         UIManger.Instance.OpenPanel<DeleteSeriesProductPanel>().
     ShowProducts(value.Name, aa, () =>
     {

         changeBrandSeries = true;
     }, result);

                                                     }
                                                 });


                                        }
                                        else
                                        {
                                            // A null brand name with the series ID deletes only
                                            // that series.
                                            PCController.pcController.personDeleteCustomerBrandSeries(ZFTools.GetCustomerID(), null, value.ID,
                                                (isSucess1, result1) =>
                                                {
                                                    if (isSucess1 && result1.IsOperationSuccess)
                                                    {
                                                        // The series is removed from the shared local data
                                                        // before rebuilding, so the popup and any later
                                                        // rebuild both leave it out.
                                                        brands.Series.Remove(value);
                                                        UpdateSeries(data);
                                                        ZFTools.AlertTips("删除成功！", 1f);
                                                        changeBrandSeries = true;

                                                    }
                                                    else
                                                    {
                                                        ZFTools.AlertTips("删除失败，请重新尝试", 1f);
                                                    }
                                                });

                                        }

                                    }
                                    else
                                    {
                                        ZFTools.AlertTips("系列信息获取失败，请重新尝试", 1f);
                                    }

                                });



                            });
                            SeriesItems.Add(value.Name, SeriesFilter);
                            if (!string.IsNullOrEmpty(createSeries) && createSeries == value.Name)
                            {
                                SeriesFilter.tog.isOn = true;
                            }
                        }
                    }

                }
            }

        }

        LayoutRebuilder.ForceRebuildLayoutImmediate(SeriesPopContent.transform.parent.GetComponent<RectTransform>());
    }
    public override void Open()
    {

        base.Open();

    }

    public void EditProductOpen(ServiceResponseProductData data)
    {
        // Opens the panel and fills it from a saved product. It relies on FilterCallBack having
        // filled the item dictionaries, because selections are made by key lookup.
        base.Open();


        foreach (var v in data.ProductImages)
        {
            GameObject itemPhoto = Instantiate(photoPrefab, PhotoContent);
            RawImage img = itemPhoto.transform.GetChild(0).GetComponentInChildren<RawImage>();
            // A Photo is only built when the prefab has a RawImage, and LoadTexture adds it to
            // Photos only after its download succeeds. Photos therefore follows download
            // completion order, not ProductImages order.
            if (img != null)
            {
                Photo photo = new Photo();
                photo.Item = itemPhoto;
                photo.IsMain = v.IDisMainPhoto;

                if (!string.IsNullOrEmpty(v.ImageUrl))
                {
                    StartCoroutine(LoadTexture(v.ImageUrl, img, photo));


                }

            }


        }



        productID = data.ID;
        DefaultPriceID = data.DefaultPriceID;

        // The saved category is the subcategory ID. CatBtn is disabled so validation skips the
        // top-level category check.
        abcID = data.CategoryID;
        CatText.text = PCDatabase.pcDatabase.fnGetCategoryCNameWithID(abcID);
        LayoutRebuilder.ForceRebuildLayoutImmediate(CatBtn.transform.GetComponent<RectTransform>());
        CatBtn.interactable = false;

        if (BrandItems.ContainsKey(data.BrandName))
        {
            // Switching off and then on makes the listener fire even if the toggle was already on.
            // That rebuilds the series list for this brand before the series lookup below.
            BrandItems[data.BrandName].tog.isOn = false;
            BrandItems[data.BrandName].tog.isOn = true;
        }
        if (SeriesItems.ContainsKey(data.SeriesName))
        {
            // Selecting the saved series through its listener sets brandID and seriesID.
            SeriesItems[data.SeriesName].tog.isOn = true;
        }

        if (MatItems.ContainsKey(data.Meterial))
        {
            MatItems[data.Meterial].tog.isOn = true;
        }
        // colorID is set directly, so it keeps the saved value even when no matching color item
        // exists.
        colorID = data.ColorID;
        if (ColorItems.ContainsKey(data.ColorID.ToString()))
        {
            ColorItems[data.ColorID.ToString()].tog.isOn = true;
        }
        NameInput.text = data.Name;
        productCodeInput.text = data.DefaultProductCode;
        // The size is expected as "L*W*H". For example, "10*20*30" fills all three inputs, while
        // any other number of parts leaves them unchanged.
        var Details = data.DefaultSpecification.Split('*');
        if (Details.Length == 3)
        {
            LengthInput.text = Details[0];
            WidthInput.text = Details[1];
            HeightInput.text = Details[2];
        }
        priceInput.text = data.DefaultFinallyPrice.ToString();
        matDetailInput.text = data.MeterialDescription;


    }
    /// <summary>
    /// All popups share one backdrop. The popup is moved to the button's world position so it opens
    /// beside the button, and the button's layout is rebuilt first so that position is current.
    /// </summary>
    public void ShowHidePop(GameObject obj, bool Show, Transform trans)
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(trans.GetComponent<RectTransform>());
        pop.SetActive(Show);
        obj.transform.position = trans.position;
        obj.SetActive(Show);

    }
    /// <summary>
    /// 销毁父对象下的全部子对象
    /// </summary>
    private void DestroyParentChild(List<Transform> titleParents)
    {
        foreach (var v in titleParents)
        {
            if (v.childCount > 0)
            {
                // Children are destroyed from last to first, because DestroyImmediate removes a
                // child at once and shifts the indices of the children after it.
                for (var i = v.childCount - 1; i >= 0; i--)
                {
                    DestroyImmediate(v.GetChild(i).gameObject);
                }
            }
        }
    }

    IEnumerator LoadTexture(string url, RawImage img, Photo photo)
    {
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error) && www.isDone && www.bytes.Length != 0)
        {
            // LoadImage resizes the texture to the decoded image, so the initial 1x1 size is only
            // a placeholder.
            Texture2D texture = new Texture2D(1, 1, TextureFormat.PVRTC_RGB4, false);
            texture.LoadImage(www.bytes);
            texture.Apply();
            if (img != null)
            {
                img.texture = texture;
                // Uses the same fit as AddPictureBack, so downloaded and picked photos get
                // matching thumbnail sizes.
                if (texture.width > texture.height)
                {
                    img.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(maxVec.x, texture.height * maxVec.x / (float)texture.width);

                }
                else
                {
                    img.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(texture.width * maxVec.y / (float)texture.height, maxVec.y);
                }
            }
            if (photo != null)
            {
                photo.texture = texture;
                photo.url = url;
                // The click handler is attached and the Photo is appended only here. An image that
                // fails to download never enters Photos.
                photo.Item.GetComponent<Button>().onClick.AddListener(() =>
                {
                    UIManger.Instance.OpenPanel<ShowImagesPanel>().OpenPhotoDetail(Photos.IndexOf(photo));
                });
                Photos.Add(photo);
            }

        }
    }

    public override void Close()
    {
        // Thumbnails are destroyed before the list is cleared, because Close is also the reset
        // between uses of the panel.
        for (int i = Photos.Count - 1; i >= 0; i--)
        {
            DestroyImmediate(Photos[i].Item);
        }
        Photos.Clear();
        DefaultPriceID = 0;
        // Resetting productID returns the panel to create mode for its next use.
        productID = 0;
        catID = 0;
        abcID = 0;

        brand = null;
        series = null;
        material = null;
        color = null;
        colorID = 0;
        foreach (var v in MatItems)
        {
            v.Value.tog.isOn = false;
        }

        foreach (var v in ColorItems)
        {
            v.Value.tog.isOn = false;
        }
        foreach (var v in SeriesItems)
        {
            v.Value.tog.isOn = false;
        }
        // Switching brand toggles off runs their listeners. These clear brand, series and both
        // IDs, and empty the series popup.
        foreach (var v in BrandItems)
        {
            v.Value.tog.isOn = false;
        }
        CatText.text = "请选择商品类别";
        abcCatText.text = "";
        BrandText.text = "请选择品牌";

        SeriesText.text = "请选择系列";
        MatText.text = "请选择材质";
        ColorText.text = "请选择色系";

        LayoutRebuilder.ForceRebuildLayoutImmediate(CatBtn.transform.GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(BrandBtn.transform.GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(SeriesBtn.transform.GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(ColorBtn.transform.GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(MatBtn.transform.GetComponent<RectTransform>());
        // Brand or series changes made during this session refresh the product view once, and the
        // flag is cleared so later closes do not repeat it.
        if (changeBrandSeries)
        {
            UIManger.Instance.OpenPanel<ShowSingleProduct>().ChangedLogo = true;
            UIManger.Instance.OpenPanel<ShowSingleProduct>().Open();
            UIManger.Instance.OpenPanel<ShowSingleProduct>().RefreshCurCustomer();
            changeBrandSeries = false;
        }
        colorImage.sprite = ColorSprite;
        colorImage.color = Color.white;
        CatBtn.interactable = true;
        BrandAddTog.isOn = false;
        SeriesAddTog.isOn = false;
        // The series button stays disabled until a brand is chosen again.
        SeriesBtn.interactable = false;
        BrandAddInput.text = null;
        SeriesAddInput.text = null;
        NameInput.text = null;
        productCodeInput.text = null;
        priceInput.text = null;
        LengthInput.text = null;
        WidthInput.text = null;
        HeightInput.text = null;
        matDetailInput.text = null;
        // The subcategory row stays hidden until a category is chosen and its subcategories load.
        abcCatBtn.transform.parent.gameObject.SetActive(false);
        // The closing animation is left to the UiappearAnmiEvent component on this object.
        GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
    }
}
