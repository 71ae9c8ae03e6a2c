/*
 * Builds four dropdown lists of toggle items (colour, material, brand, series) from category
 * metadata fetched through PCController. Whenever a choice or one of the two toggles changes, it
 * pushes the current selection to the ShowSingleProduct panel. Assigning MetaDataItem rebuilds
 * every list, and picking a brand fills and reveals the series list for that brand. A "全部" item
 * clears its own criterion back to null. Init must run first because it wires the expand buttons
 * and the two toggles. IsFiltered records that the user picked a specific item, and RefreshData
 * uses it to decide whether cached data may rebuild the lists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// 筛选功能界面
/// </summary>
public class SingleProductFilter : UIView
{
    /// <summary>
    /// 控制筛选功能按钮间隔布局
    /// </summary>
    public RectTransform FilterBtnPartent;

    /// <summary>
    /// 当前筛选数据项
    /// </summary>
    CategoryMetaReponseResultData metaDataItem;
    /// <summary>
    /// The private setter both stores the value and rebuilds all lists through UpdateMetaItem; a
    /// null value is still stored, but the lists are left as they were and only a tip is shown.
    /// </summary>
    public CategoryMetaReponseResultData MetaDataItem { get => metaDataItem; private set { metaDataItem = value; UpdateMetaItem(value); } }

    /// <summary>
    /// 当前显示范围类型
    /// </summary>
    private int CurShowRangeType = -1;

    /// <summary>
    /// 色系筛选显示图片
    /// </summary>
    public Image colorImage;

    /// <summary>
    /// 色系图标 
    /// </summary>
    public Sprite ColorSprite;

    /// <summary>
    /// 其他色系图标
    /// </summary>
    public Sprite otherColorSprite;

    /// <summary>
    /// 产品色系展开按钮
    /// </summary>
    public Button ColorBtn;

    /// <summary>
    /// 产品材质展开按钮
    /// </summary>
    public Button MatBtn;

    /// <summary>
    /// 产品品牌展开按钮
    /// </summary>
    public Button BrandBtn;

    /// <summary>
    /// 产品系列展开按钮
    /// </summary>
    public Button SeriesBtn;

    /// <summary>
    /// 产品色系
    /// </summary>
    string color;

    /// <summary>
    /// 产品品牌
    /// </summary>
    string brand;

    /// <summary>
    /// 产品材质
    /// </summary>
    string material;

    /// <summary>
    /// 产品系列
    /// </summary>
    string series;

    /// <summary>
    /// 产品色系所有筛选项
    /// </summary>
    public Dictionary<string, SingleProductFilterItem> ColorfilterItems = new Dictionary<string, SingleProductFilterItem>();

    /// <summary>
    /// 产品材质所有筛选项
    /// </summary>
    public Dictionary<string, SingleProductFilterItem> MatfilterItems = new Dictionary<string, SingleProductFilterItem>();

    /// <summary>
    /// 产品品牌所有筛选项
    /// </summary>
    public Dictionary<string, SingleProductFilterItem> BrandfilterItems = new Dictionary<string, SingleProductFilterItem>();

    /// <summary>
    /// 产品系列所有筛选项
    /// </summary>
    public Dictionary<string, SingleProductFilterItem> SeriesfilterItems = new Dictionary<string, SingleProductFilterItem>();


    /// <summary>
    /// 仅自己创建按钮
    /// </summary>
    public Toggle IsOnlyCustomerCreateTog;
    /// <summary>
    /// 仅3D展示
    /// </summary>
    public Toggle IsShowIn3DTog;

    /// <summary>
    /// 展开筛选项背景面板
    /// </summary>
    public GameObject pop;

    /// <summary>
    /// 展开色系按钮背景面板
    /// </summary>
    public GameObject ColorPop;

    /// <summary>
    /// 展开材质按钮背景面板
    /// </summary>
    public GameObject MatPop;

    /// <summary>
    /// 展开品牌按钮背景面板
    /// </summary>
    public GameObject BrandPop;

    /// <summary>
    /// 展开系列按钮背景面板
    /// </summary>
    public GameObject SeriesPop;

    /// <summary>
    /// 产品色系所有筛选项存放容器
    /// </summary>
    public Transform ColorContent;

    /// <summary>
    /// 产品材质所有筛选项存放容器
    /// </summary>
    public Transform MatContent;

    /// <summary>
    /// 产品品牌所有筛选项存放容器
    /// </summary>
    public Transform BrandContent;

    /// <summary>
    /// 产品系列所有筛选项存放容器
    /// </summary>
    public Transform SeriesContent;

    /// <summary>
    /// 色系预制体
    /// </summary>
    public GameObject ColorPrefab;

    /// <summary>
    /// 材质、品牌、系列预制体
    /// </summary>
    public GameObject FilterPrefab;

    /// <summary>
    /// 品牌分隔线预制体
    /// </summary>
    public GameObject BrandLine;

    /// <summary>
    /// 标记当前筛选项是否是用户选择过筛选选项
    /// </summary>
    public bool IsFiltered = false;

    /// <summary>
    /// 搜索后设置为未筛选
    /// </summary>
    public void setIsFiltered()
    {
        // Once cleared, the next RefreshData with an unchanged range type rebuilds the lists from
        // cached data, which resets every list back to fresh items.
        IsFiltered = false;
    }

    /// <summary>
    /// Each expand button toggles its own popup by its current active state, and either toggle
    /// republishes the whole filter at once.
    /// </summary>
    public override void Init()
    {
        ColorBtn.onClick.AddListener(() =>
        {
            ShowHidePop(ColorPop, !ColorPop.activeSelf, ColorBtn.transform);
        });

        MatBtn.onClick.AddListener(() =>
        {
            ShowHidePop(MatPop, !MatPop.activeSelf, MatBtn.transform);
        });

        BrandBtn.onClick.AddListener(() =>
        {
            ShowHidePop(BrandPop, !BrandPop.activeSelf, BrandBtn.transform);
        });

        SeriesBtn.onClick.AddListener(() =>
        {
            ShowHidePop(SeriesPop, !SeriesPop.activeSelf, SeriesBtn.transform);
        });

        IsOnlyCustomerCreateTog.onValueChanged.AddListener((a) =>
        {
            SetFilterData();
        });

        IsShowIn3DTog.onValueChanged.AddListener((a) =>
        {
            SetFilterData();
        });
    }

    /// <summary>
    /// 显示展开项背景面板
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="Show"></param>
    /// <param name="trans"></param>
    public void ShowHidePop(GameObject obj, bool Show, Transform trans)
    {
        // The shared backdrop is shown or hidden together with the specific popup.
        pop.SetActive(Show);
        // The popup is moved to the pressing button's position before it is shown, so it opens at
        // that button.
        obj.transform.position = trans.position;
        obj.SetActive(Show);
        // With no criterion chosen and both toggles off, IsFiltered drops back to false, so a
        // later RefreshData may rebuild the lists from cache again.
        if (color == null&& material == null&& brand == null&& series == null&&!IsOnlyCustomerCreateTog.isOn&&!IsShowIn3DTog.isOn)
            IsFiltered = false;
    }

    /// <summary>
    /// 单个产品界面加载筛选功能界面复用功能代码
    /// </summary>
    public override void Open()
    {
        base.Open();
        // Reuses the last range type, so reopening either rebuilds from cached data or fetches,
        // following the rules in RefreshData.
        RefreshData(CurShowRangeType);
    }

    /// <summary>
    /// 创建品牌、系列成功后筛选项重新获取
    /// </summary>
    public void createCustomerBrandOrSeriesEndRefreshData()
    {
        // Uses MetaCallBackWithAdd, which only replaces MetaDataItem and skips the
        // CreateProductPanel callback made by MetaCallBack.
        PCController.pcController.personCategoryMeta(1, null, MetaCallBackWithAdd);
    }

    /// <summary>
    /// 刷新获取筛选项数据
    /// </summary>
    /// <param name="curShowRangeType"></param>
    public void RefreshData(int curShowRangeType, bool IsChangeLicneces = false)
    {
        // Fetches when nothing is cached, when the type changes or when forced. Example: stored
        // type 2 with cached data, RefreshData(2) rebuilds from cache, while RefreshData(3) stores
        // 3 and fetches. The request uses the same arguments whatever the type.
        if (MetaDataItem == null || curShowRangeType != CurShowRangeType || IsChangeLicneces == true)
        {
            CurShowRangeType = curShowRangeType;
            PCController.pcController.personCategoryMeta(1, null, MetaCallBack);
        }
        else
        {
            // A rebuild destroys and recreates every item, so it is skipped while the user has a
            // selection to keep the chosen toggles on screen.
            if(!IsFiltered)
                UpdateMetaItem(MetaDataItem);
        }
    }

    /// <summary>
    /// 获取色系、材质、品牌、系列元数据
    /// </summary>
    /// <param name="data"></param>
    private void MetaCallBack(bool state, CategoryMetaReponseData data)
    {
        // The Unity equality check makes a destroyed panel ignore a late reply, and the reply is
        // only applied while ZFTools.IsCurrentScene(0) holds.
        if (this != null && ZFTools.IsCurrentScene(0))
        {
            if (state && data.IsOperationSuccess)
            {
                // This assignment rebuilds the lists before the same result is passed on to
                // CreateProductPanel.
                MetaDataItem = data.Result;
                UIManger.Instance.OpenPanel<CreateProductPanel>().FilterCallBack(data.Result);
            }
            else
            {
                // Any failure, whether transport or server-side, shows the ErrorMessage carried by
                // the response.
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage);
            }
        }
    }

    /// <summary>
    /// 创建品牌、系列成功后筛选项数据更新
    /// </summary>
    /// <param name="data"></param>
    private void MetaCallBackWithAdd(bool state, CategoryMetaReponseData data)
    {
        if (this != null && ZFTools.IsCurrentScene(0))
        {
            if (state && data.IsOperationSuccess)
            {
                MetaDataItem = data.Result;
            }
            else
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage);
            }
        }
    }

    /// <summary>
    /// 获取品牌并处理
    /// </summary>
    /// <returns></returns>
    public List<localBrandData> getLocalBrandsByServiceData(CategoryMetaReponseResultData data)
    {
        // Public brands, meaning those whose CustomerID differs from the current customer, are
        // collected first and de-duplicated by name. They are sorted by CompanySequence, and then
        // the customer's own brands are inserted at the front. A name found in both groups is kept
        // only as public.
        List<localBrandData> localBrand = new List<localBrandData>();
        int customerID = ZFTools.GetCustomerID();
        List<string> loadBrandNames = new List<string>();
        foreach (var item in data.BrandNames)
        {
            if (item.CustomerID != customerID)
            {
                foreach (var item1 in item.Names)
                {
                    if (!string.IsNullOrEmpty(item1) && !loadBrandNames.Contains(item1))
                    {
                        localBrandData brandData = new localBrandData();
                        brandData.brandName = item1;
                        brandData.CustomerID = item.CustomerID;
                        // Takes the first BrandSequences entry with a matching name; with no match
                        // both sequence values stay 0.
                        foreach (var item2 in data.BrandSequences)
                        {
                            if (item2.Name == item1)
                            {
                                brandData.CompanySequence = item2.CompanySequence;
                                brandData.Sequence = item2.Sequence;
                                break;
                            }
                        }
                        localBrand.Add(brandData);
                        loadBrandNames.Add(item1);
                    }
                }
            }
        }
        // OrderByDescending is a stable sort, so public brands with equal CompanySequence keep
        // their input order.
        localBrand = localBrand.OrderByDescending(p => p.CompanySequence).ToList();
        //只保证一级排序（公共品牌），二级（自建品牌）排序后插入
        foreach (var item in data.BrandNames)
        {
            if (item.CustomerID == customerID)
            {
                foreach (var item1 in item.Names)
                {
                    if (!string.IsNullOrEmpty(item1) && !loadBrandNames.Contains(item1))
                    {
                        localBrandData brandData = new localBrandData();
                        brandData.brandName = item1;
                        brandData.CustomerID = item.CustomerID;
                        foreach (var item2 in data.BrandSequences)
                        {
                            if (item2.Name == item1)
                            {
                                brandData.CompanySequence = item2.CompanySequence;
                                brandData.Sequence = item2.Sequence;
                                break;
                            }
                        }
                        // Inserting each at index 0 reverses the customer's own brands. Example:
                        // public A(5) and B(9) sort to B, A; own X then Y give X, B, A and then Y,
                        // X, B, A.
                        localBrand.Insert(0, brandData);
                        loadBrandNames.Add(item1);
                    }
                }
            }
        }
        return localBrand;
    }

    /// <summary>
    /// 更新色系、材质、品牌、系列信息
    /// </summary>
    /// <param name="data"></param>
    private void UpdateMetaItem(CategoryMetaReponseResultData data)
    {
        // On null the existing items and dictionaries are left untouched.
        if (data == null)
        {
            ZFTools.AlertTips("当前网络不佳，获取产品分类失败",1f);
            return;
        }
        ColorfilterItems.Clear();
        MatfilterItems.Clear();
        BrandfilterItems.Clear();
        SeriesfilterItems.Clear();

        List<Transform> titleParents = new List<Transform>
        {
            ColorContent,
            MatContent,
            BrandContent,
            SeriesContent
        };
        //每次加载则移除旧的信息，替换新的信息
        DestroyParentChild(titleParents);

        //创建色系默认项
        GameObject colorItem = Instantiate(ColorPrefab, ColorContent);
        colorItem.name = "全部";
        var AllcolorFilter = colorItem.transform.GetComponent<SingleProductFilterItem>();
        // The label must be set before ColorHEX, because the item's ColorHEX setter chooses the
        // swatch from the label, and "全部" makes it use grey instead of parsing the empty hex.
        AllcolorFilter.tex.text = "全部";
        AllcolorFilter.tog.group = ColorContent.GetComponent<ToggleGroup>();
        AllcolorFilter.ColorHEX = "";
        AllcolorFilter.tog.onValueChanged.AddListener((a) =>
        {
            // Inside a ToggleGroup, the item being switched off also raises this event with false,
            // and that call is ignored. Choosing "全部" does not set IsFiltered.
            if (AllcolorFilter.tog.isOn)
            {
                color = null;
                colorImage.sprite = ColorSprite;
                colorImage.color = Color.white;

                //更改筛选框样式
                SetBtnBlockAndText(ColorBtn, "色系", true);
                SetFilterData();

                ShowHidePop(ColorPop, false, ColorBtn.transform);
            }
        });
        ColorfilterItems.Add("全部", AllcolorFilter);

        //创建色系筛选项
        foreach (var item in data.CompanyColors)
        {
            // Colours are keyed by ID string, so a repeated ID is skipped even when its name
            // differs.
            if (!ColorfilterItems.ContainsKey(item.ID.ToString()))
            {
                GameObject createItem = Instantiate(ColorPrefab, ColorContent);
                createItem.name = item.ColorName;
                var colorFilter = createItem.transform.GetComponent<SingleProductFilterItem>();
                colorFilter.tex.text = item.ColorName;
                colorFilter.tog.group = ColorContent.GetComponent<ToggleGroup>();
                colorFilter.ColorHEX = item.ColorHEX;
                colorFilter.tog.onValueChanged.AddListener((a) =>
                {
                    if (colorFilter.tog.isOn)
                    {
                        IsFiltered = true;
                        //判断图像显示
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
                        // The criterion holds the colour's display name, not its ID.
                        color = colorFilter.tex.text;
                        //更改筛选框样式
                        SetBtnBlockAndText(ColorBtn, color, false);
                        SetFilterData();

                        // Every selection closes its popup and backdrop straight away.
                        ShowHidePop(ColorPop, false, ColorBtn.transform);
                    }
                });
                ColorfilterItems.Add(item.ID.ToString(), colorFilter);
            }
        }

        //创建材质默认项
        GameObject CreateItem = Instantiate(FilterPrefab, MatContent);
        CreateItem.name = "全部";
        var AllMatFilter = CreateItem.transform.GetComponent<SingleProductFilterItem>();
        AllMatFilter.tex.text = "全部";
        AllMatFilter.tog.group = MatContent.GetComponent<ToggleGroup>();
        AllMatFilter.tog.onValueChanged.AddListener((a) =>
        {
            if (AllMatFilter.tog.isOn)
            {
                material = null;
                //更改筛选框样式
                SetBtnBlockAndText(MatBtn, "材质", true);
                SetFilterData();

                ShowHidePop(MatPop, false, MatBtn.transform);
            }
        });
        MatfilterItems.Add("全部", AllMatFilter);
        //创建材质筛选项
        foreach (var item in data.Materials)
        {
            // Names from every material group are flattened into one list, and empty or repeated
            // names are skipped.
            foreach (var item1 in item.Names)
            {
                if (!string.IsNullOrEmpty(item1) && !MatfilterItems.ContainsKey(item1))
                {
                    GameObject createItem = Instantiate(FilterPrefab, MatContent);
                    createItem.name = item1;
                    var MatFilter = createItem.transform.GetComponent<SingleProductFilterItem>();
                    MatFilter.tex.text = item1;
                    MatFilter.tog.group = MatContent.GetComponent<ToggleGroup>();
                    MatFilter.tog.onValueChanged.AddListener((a) =>
                    {
                        if (MatFilter.tog.isOn)
                        {
                            IsFiltered = true;
                            material = MatFilter.tex.text;
                            //更改筛选框样式
                            SetBtnBlockAndText(MatBtn, material, false);
                            SetFilterData();

                            ShowHidePop(MatPop, false, MatBtn.transform);
                        }
                    });
                    MatfilterItems.Add(item1, MatFilter);
                }
            }
        }

        GameObject CreateItem1 = Instantiate(FilterPrefab, BrandContent);
        CreateItem1.name = "全部";
        var AllBrandFilter = CreateItem1.transform.GetComponent<SingleProductFilterItem>();
        AllBrandFilter.tex.text = "全部";
        AllBrandFilter.tog.group = BrandContent.GetComponent<ToggleGroup>();
        AllBrandFilter.tog.onValueChanged.AddListener((a) =>
        {
            if (AllBrandFilter.tog.isOn)
            {
                brand = null;
                //隐藏系列按钮
                SeriesBtn.gameObject.SetActive(false);
                //强制布局
                LayoutRebuilder.ForceRebuildLayoutImmediate(FilterBtnPartent);

                series = null;
                // Passing null only empties the series list and its dictionary.
                UpdateSeries(null);
                //更改筛选框样式
                SetBtnBlockAndText(BrandBtn, "品牌", true);
                SetBtnBlockAndText(SeriesBtn, "系列", true);
                SetFilterData();

                ShowHidePop(BrandPop, false, BrandBtn.transform);
            }
        });
        BrandfilterItems.Add("全部", AllBrandFilter);

        int customerID = ZFTools.GetCustomerID();
        // Own brands come first in localBrands, so the separator goes in front of the first public
        // brand, and only when something besides "全部" is already present. Example: "全部", X, Y,
        // then B gives childCount 3 > 1, so a line is placed before B; with no own brands,
        // childCount is 1 and no line is added.
        bool IsFirtLoad = false;
        //创建品牌筛选项
        var localBrands = getLocalBrandsByServiceData(data);
        foreach (var item in localBrands)
        {
            string showBrandsStr = item.brandName;
            // Duplicates are checked on the raw name, while own brands are displayed with the
            // "我的-" prefix.
            if (!string.IsNullOrEmpty(showBrandsStr) && !BrandfilterItems.ContainsKey(showBrandsStr))
            {
                if (item.CustomerID != customerID && !IsFirtLoad)
                {
                    if(BrandContent.childCount > 1)
                        Instantiate(BrandLine, BrandContent);
                    IsFirtLoad = true;
                }
                GameObject createItem = Instantiate(FilterPrefab, BrandContent);
                createItem.name = showBrandsStr;
                var BrandFilter = createItem.transform.GetComponent<SingleProductFilterItem>();
                if (item.CustomerID != customerID)
                    BrandFilter.tex.text = showBrandsStr;
                else
                {
                    BrandFilter.tex.text = "我的-" + showBrandsStr;
                }
                BrandFilter.tog.group = BrandContent.GetComponent<ToggleGroup>();
                BrandFilter.tog.onValueChanged.AddListener((a) =>
                {
                    if (BrandFilter.tog.isOn)
                    {
                        IsFiltered = true;

                        // Stripping the display prefix recovers the raw brand name used for
                        // filtering and for the series lookup.
                        brand = BrandFilter.tex.text.Replace("我的-","");
                        //显示系列按钮
                        SeriesBtn.gameObject.SetActive(true);
                        //强制布局
                        LayoutRebuilder.ForceRebuildLayoutImmediate(FilterBtnPartent);

                        // Must follow the brand assignment above, because UpdateSeries matches
                        // entries against the brand field.
                        UpdateSeries(MetaDataItem);

                        //更改筛选框样式
                        SetBtnBlockAndText(BrandBtn, brand, false);
                        // Changing the brand always discards any previously chosen series.
                        series = null;
                        SetBtnBlockAndText(SeriesBtn, "系列", true);
                        SetFilterData();

                        ShowHidePop(BrandPop, false, BrandBtn.transform);
                    }
                });
                BrandfilterItems.Add(showBrandsStr, BrandFilter);
            }
        }
    }

    /// <summary>
    /// 创建系列筛选项
    /// </summary>
    /// <param name="data"></param>
    private void UpdateSeries(CategoryMetaReponseResultData data)
    {
        List<Transform> titleParents = new List<Transform>
        {
            SeriesContent
        };
        // Old series items are removed before the null check, so a null call still leaves an empty
        // list.
        DestroyParentChild(titleParents);
        SeriesfilterItems.Clear();
        if (data == null)
        {
            return;
        }
        GameObject CreateItem = Instantiate(FilterPrefab, SeriesContent);
        CreateItem.name = "全部";
        var AllSeriesFilter = CreateItem.transform.GetComponent<SingleProductFilterItem>();
        AllSeriesFilter.tex.text = "全部";
        AllSeriesFilter.tog.group = SeriesContent.GetComponent<ToggleGroup>();
        AllSeriesFilter.tog.onValueChanged.AddListener((a) =>
        {
            if (AllSeriesFilter.tog.isOn)
            {
                series = null;
                //更改筛选框样式
                SetBtnBlockAndText(SeriesBtn, "系列", true);
                SetFilterData();

                ShowHidePop(SeriesPop, false, SeriesBtn.transform);
            }
        });
        SeriesfilterItems.Add("全部", AllSeriesFilter);
        bool IsNoSeries = true;
        foreach (var item in data.BrandSeries)
        {
            foreach (var item1 in item.Brands)
            {
                // Gathers series from every brand entry whose Name equals the current brand across
                // all BrandSeries groups, skipping repeated series names.
                if (item1.Name == brand)
                {
                    foreach (var item2 in item1.Series)
                    {
                        if (!SeriesfilterItems.ContainsKey(item2.Name))
                        {
                            IsNoSeries = false;
                            GameObject createItem = Instantiate(FilterPrefab, SeriesContent);
                            createItem.name = item2.Name;
                            var SeriesFilter = createItem.transform.GetComponent<SingleProductFilterItem>();
                            SeriesFilter.tex.text = item2.Name;
                            SeriesFilter.tog.group = SeriesContent.GetComponent<ToggleGroup>();
                            SeriesFilter.tog.onValueChanged.AddListener((a) =>
                            {
                                {
                                    IsFiltered = true;

                                    series = SeriesFilter.tex.text;

                                    //更改筛选框样式
                                    SetBtnBlockAndText(SeriesBtn, series, false);
                                    SetFilterData();

                                    ShowHidePop(SeriesPop, false, SeriesBtn.transform);
                                }
                            });
                            SeriesfilterItems.Add(item2.Name, SeriesFilter);
                        }
                    }
                }
            }
        }

        // Runs after the brand handler has shown the button, so a brand with no series ends with
        // the series button hidden.
        if(IsNoSeries)
        {
            SeriesBtn.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 设置当前选中筛选项（色系、品牌、材质、系列、仅自己创建、仅3D展示）
    /// </summary>
    private void SetFilterData()
    {
        // Sends all six criteria together, and a null string is a criterion currently set to "全部".
        UIManger.Instance.OpenPanel<ShowSingleProduct>().ShowFilterData(color, material, brand, series,IsOnlyCustomerCreateTog.isOn,IsShowIn3DTog.isOn);
    }

    /// <summary>
    /// 根据筛选项更改按钮内容和颜色
    /// </summary>
    /// <param name="setBtn"></param>
    /// <param name="showText"></param>
    /// <param name="IsAll"></param>
    private void SetBtnBlockAndText(Button setBtn,string showText,bool IsAll)
    {
        Color grayColor = new Color(0.36862746f, 0.36862746f, 0.36862746f);
        Color greenColor = new Color(0.22745098f, 0.47843137f, 0.17254902f);
        // An empty text leaves the button's label and colours unchanged.
        if (!string.IsNullOrEmpty(showText))
        {
            Text btnText = setBtn.transform.GetComponentInChildren<Text>();
            if (btnText != null)
            {
                btnText.text = showText;
            }

            // The block starts from the button's current colours, so fields not set here keep
            // their existing values.
            ColorBlock cb = setBtn.colors;
            // "全部" states use grey as the normal colour and a chosen value uses
            // ZFTools.BrandGreen; the highlighted and pressed colours are the same in both cases.
            if (IsAll)
            {
                cb.normalColor = grayColor;
            }
            else
            {
                cb.normalColor = ZFTools.BrandGreen;
            }
            cb.highlightedColor = greenColor;
            cb.pressedColor = ZFTools.BrandGreen;
            cb.colorMultiplier = 1;
            setBtn.colors = cb;
        }
    }

    /// <summary>
    /// 销毁子对象
    /// </summary>
    /// <param name="titleParents"></param>
    private void DestroyParentChild(List<Transform> titleParents)
    {
        foreach (var item in titleParents)
        {
            if (item.childCount > 0)
            {
                // Children are walked from the last index down because DestroyImmediate detaches
                // each child at once, which would shift the indices of any later children.
                for (int i = item.childCount - 1; i >= 0; i--)
                {
                    DestroyImmediate(item.GetChild(i).gameObject);
                }
            }
        }
    }
}

/// <summary>
/// 本地品牌信息
/// </summary>
public class localBrandData
{
    /// <summary>
    /// 品牌名
    /// </summary>
    public string brandName { get; set; }
    /// <summary>
    /// 品牌排序
    /// </summary>
    public int Sequence { get; set; }
    /// <summary>
    /// 品牌公司排序
    /// </summary>
    public double CompanySequence { get; set; }
    /// <summary>
    /// 品牌用户ID
    /// </summary>
    public int CustomerID { get; set; }
}
