/*
 * Drives a panel for changing the materials of the currently chosen mini model, with four main
 * toggles: material categories, favourites, mine and search. Each toggle shows its own sliding
 * panel and hands paging to its own ChangeMatPadPageCtl. Category browsing has two levels.
 * Top-level and sub-level lists come either from a local store (on the iPad device type when
 * offline) or from MobileController requests, and lists fetched online on iPad are written back to
 * that store. Initialize must wire the listeners once, and Open must run ProductData before
 * category requests so that productID is current. Cancel, Complete and Close all end by resetting
 * every toggle, page, search field and category list.
 */
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine.Events;
using System;

/// <summary>
/// 替换材质面板
/// </summary>
public class ChangeMatPadPanel : MonoBehaviour
{
    /// <summary>
    /// Grey given to a main toggle's label when that toggle turns off (see SwitchMainTog).
    /// </summary>
    private Color TextBlack = new Color(0.5137255f, 0.5137255f, 0.5137255f);
    private Color CateBlack = new Color(0.5921569f, 0.5921569f, 0.5921569f);

    /// <summary>
    /// Reads and deserializes the stored login JSON again on every access, and returns null when no
    /// login string is stored, so callers must check for null.
    /// </summary>
    public MutilDeviceLoginReponseResultData D3UserData
    {
        get
        {
            string Userinfo = ZFTools.GetLoginD3UserDataJsonStr();
            if (string.IsNullOrEmpty(Userinfo))
            {
                return null;
            }
            MutilDeviceLoginReponseResultData userdata = JsonConvert.DeserializeObject<MutilDeviceLoginReponseResultData>(Userinfo);
            return userdata;
        }
    }
    /// <summary>
    /// True only when a user is logged in, that user's CompanyID equals the one ProductData copied
    /// from the product, and the product's CanSell flag is set. Before ProductData succeeds,
    /// CanSell is still false, so this stays false.
    /// </summary>
    public bool LoadProductOrMaterails
    {
        get
        {
            bool Istrue = false;
            if (D3UserData == null)
            {
                return Istrue;
            }
            if (D3UserData.CompanyID == CompanyID && CanSell == true)
            {
                Istrue = true;
            }

            return Istrue;
        }
    }

    #region main
    public Button CancelBtn;
    public Toggle MatsTog;
    public Image MatsTogImage;
    public Text MatTogText;
    public Toggle FavTog;
    public Image FavTogImage;
    public Text FavText;
    public Toggle MineTog;
    public Image MineTogImage;
    public Text MineText;
    public Toggle SearchTog;
    public Image SearchTogImage;
    public Text SearchText;
    #endregion
    #region MatCate
    public GameObject MatsCatePanel;
    public GameObject MatCateSubPanel;
    public ChangeMatPadPageCtl MatsCtl;

    public GameObject MatsPanel;
    public Button MatsCancelBtn;
    public Text MatsTitleText;
    #endregion

    #region MatsParent
    public Transform MatCateContentTrans;
    public Transform MatCateSubContentTrans;
    public Transform MatsContentTrans;
    public GameObject CatePrefabs;
    #endregion

    #region FavParent
    public GameObject FavPanel;
    public Transform FavContentTrans;
    public ChangeMatPadPageCtl FavCtl;
    #endregion

    #region MinParent
    public GameObject MinePanel;
    public Transform MineContentTrans;
    public ChangeMatPadPageCtl MineCtl;
    #endregion

    #region SearchParent
    public GameObject SearchPanel;
    public Transform SearchContentTrans;
    public  InputField SearchInput;
    public Button SearchCloseBtn;
    public ChangeMatPadPageCtl SearchCtl;
    public string SearchString;
    #endregion



    public Button completeBtn;
    public Button ResetBtn;



    /// <summary>
    /// Stays null until ProductData finds the chosen product, and is passed as it stands to every
    /// category request.
    /// </summary>
    [HideInInspector]
    public long? productID;
    [HideInInspector]
    public int CompanyID;

    /// <summary>
    /// Filled by ProductData together with CompanyID and read only by LoadProductOrMaterails.
    /// </summary>
    private bool CanSell;
    /// <summary>
    /// ID of the last top-level category switched on; used as the fallback when a clicked
    /// subcategory has ID 0, and reset to 0 by Close.
    /// </summary>
    private int CurMateCateID;

    /// <summary>
    /// Must run once before the panel is used, because each call adds another copy of every
    /// listener and each click would then run its handler repeatedly.
    /// </summary>
    public void Initialize()
    {
        CancelBtn.onClick.AddListener(() =>
        {
            // When the mini model has unsaved changes, the alert's result n is passed to
            // closeMiniModelChangeMat before the change session ends; with no changes the session
            // ends at once.
            if (ShareMethods.shareMethods.miniModelChangMaterial.getMiniModelIsModified())
            {
                GlobalAlterPanel.Instance.Open("是否保存修改", "取消", "确定", "", (n) =>
                {
                    ShareMethods.shareMethods.miniModelChangMaterial.closeMiniModelChangeMat(n);
                    EndMiniMaterialsChange();
                });
            }
            else
            {
                EndMiniMaterialsChange();
            }
        });

        #region MainBtn 材料，收藏，我的，搜索
        // Turning this on closes any open material list and reopens the top-level category panel,
        // then fetches categories again; turning it off resets paging and slides out all three
        // material panels.
        MatsTog.onValueChanged.AddListener((n) =>
        {
            SwitchMainTog(MatsTogImage, MatTogText, n);
            if (n)
            {
                MatsPanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                // Off first if still sliding out, so its opening slide runs again.
                if (!MatsCatePanel.GetComponent<PanelMoveXEvent>().IsOpen)
                    MatsCatePanel.SetActive(false);
                MatsCatePanel.SetActive(true);
                Debug.Log(" MatsTog.onValueChanged");
                GetCategory();
            }
            else
            {
                MatsCtl.CloseResetPageCtl();
                MatsPanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                MatsCatePanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                MatCateSubPanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
            }
        });

        // Goes back from a material list to the category panels. Both levels reappear with the
        // buttons they last held, because nothing is rebuilt here.
        MatsCancelBtn.onClick.AddListener(() =>
        {
            MatsCtl.CloseResetPageCtl();
            MatsPanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
            // Each off first if still sliding out, so its opening slide runs again.
            if (!MatsCatePanel.GetComponent<PanelMoveXEvent>().IsOpen)
                MatsCatePanel.SetActive(false);
            MatsCatePanel.SetActive(true);
            if (!MatCateSubPanel.GetComponent<PanelMoveXEvent>().IsOpen)
                MatCateSubPanel.SetActive(false);
            MatCateSubPanel.SetActive(true);
        });

        // When offline, only a toast is shown: neither the toggle colours nor the favourites page
        // change.
        FavTog.onValueChanged.AddListener((n) =>
        {
            if (ZFTools.IsConnectInternet())
            {
                SwitchMainTog(FavTogImage, FavText, n);
                if (n)
                {
                    // Same call shape as the MineCtl and search calls, differing only in the third
                    // argument (6 here, 7 for mine, 0 for search and categories) and in the search
                    // text.
                    FavCtl.SetPageState(0, 20, 6, "");
                }
                else
                {
                    FavCtl.CloseResetPageCtl();
                    FavPanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                }
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请联网使用该功能", 0);
            }
        });

        MineTog.onValueChanged.AddListener((n) =>
        {
            if (ZFTools.IsConnectInternet())
            {
                SwitchMainTog(MineTogImage, MineText, n);
                if (n)
                {
                    MineCtl.SetPageState(0, 20, 7, "");
                }
                else
                {
                    MineCtl.CloseResetPageCtl();
                    MinePanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                }
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请联网使用该功能", 0);
            }
        });

        SearchTog.onValueChanged.AddListener((n) =>
        {
            if (ZFTools.IsConnectInternet())
            {
                SwitchMainTog(SearchTogImage, SearchText, n);
                if (n)
                {
                    // Off first if still sliding out, so its opening slide runs again.
                    if (!SearchPanel.GetComponent<PanelMoveXEvent>().IsOpen)
                        SearchPanel.SetActive(false);
                    SearchPanel.SetActive(true);
                }
                else
                {
                    // Clearing SearchString as well as the input lets a later search for the same
                    // text pass the comparison in onEndEdit and load again.
                    SearchString = null;
                    SearchInput.text = null;
                    SearchCtl.CloseResetPageCtl();
                    SearchCloseBtn.gameObject.SetActive(false);
                    SearchPanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                }
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请联网使用该功能", 0);
            }
        });

        //输入处理
        SearchInput.onEndEdit.AddListener((a) =>
        {
            // Non-empty text that differs from the last search starts a new search from the first
            // page. Confirming the same text again, for example "oak" twice, does nothing. Empty
            // text clears the results and hides the close button.
            if (!string.IsNullOrEmpty(SearchInput.text))
            {
                if (SearchString != SearchInput.text)
                {
                    SearchString = SearchInput.text;
                    SearchCtl.SetPageState(0, 20, 0, SearchInput.text);
                    SearchCloseBtn.gameObject.SetActive(true);
                }
            }
            else
            {
                SearchString = null;
                SearchCtl.CloseResetPageCtl();
                SearchCloseBtn.gameObject.SetActive(false);
            }
        });
        //关闭搜索输入条
        SearchCloseBtn.onClick.AddListener(() =>
        {
            SearchString = null;
            SearchInput.text = null;
            SearchCtl.CloseResetPageCtl();
            SearchCloseBtn.gameObject.SetActive(false);
        });
        #endregion

        // Unlike CancelBtn, this ends the session without asking about unsaved changes.
        completeBtn.onClick.AddListener(() =>
        {
            EndMiniMaterialsChange();
        });

        // After restoring defaults, the change-material data is opened again on the current
        // product and handed to MiniMatNodePanel so that its node list shows the restored
        // materials.
        ResetBtn.onClick.AddListener(() =>
        {
            ShareMethods.shareMethods.miniModelChangMaterial.restoreDefault();
            HouseUIManger.Instance.MiniMatNodePanel.MiniMaterialData =
                ShareMethods.shareMethods.miniModelChangMaterial.openMiniModelChangeMat(CHouse3D.cHouse3D.currentChooseProduct);
        });
    }
    /// <summary>
    /// On gives a white image and white text; off gives a BrandGreen image and TextBlack text.
    /// </summary>
    private void SwitchMainTog(Image image, Text text, bool n)
    {
        image.color = n ? Color.white : ShareMethods.shareMethods.BrandGreen;
        text.color = n ? Color.white : TextBlack;
    }

    /// <summary>
    /// 修改材质时的产品数据
    /// </summary>
    public void ProductData()
    {
        // Each missing link in the chain (scene, chosen product, room data, product info) leaves
        // productID, CompanyID and CanSell at the values from any earlier Open.
        if (CHouse3D.cHouse3D != null)
        {
            //获取时的产品数据
            if (CHouse3D.cHouse3D.currentChooseProduct != null)
            {
                RoomProductDto data = ShareMethods.GetProductDataByGUID(CHouse3D.cHouse3D.currentChooseProduct.name);//对应的产品数据
                if (data != null)
                {
                    Dictionary<int, Products> productIDtoProduct;
                    // Fills a dictionary keyed by integer product ID; the entry is then picked by
                    // parsing data.productID.
                    CSencesController.Instance.GetProductInfoByProducts(data.productID, out productIDtoProduct);
                    if (productIDtoProduct.Count > 0 && !string.IsNullOrEmpty(data.productID))
                    {
                        Products _ProductSolution = productIDtoProduct[int.Parse(data.productID)];
                        // The product's string ID is parsed to long for the nullable productID
                        // used in category requests.
                        this.productID = long.Parse(_ProductSolution.ID);
                        CompanyID = _ProductSolution.ProductCompanyID;
                        CanSell = _ProductSolution.CanSell;
                    }
                }
            }
        }
    }

    public void Open()
    {
        // Runs before the panel is activated so that any category request made after opening
        // carries this product's ID.
        ProductData();
        gameObject.SetActive(true);
    }

    public void unSelect() { }

    #region MatCate
    private void GetCategory()
    {
        // Offline on the iPad device type, top-level categories come from the local store under
        // parent 0; in every other case they are requested online with parent -1.
        if(ShareMethods.curDeviceType == MyDeviceType.iPad&& !ZFTools.IsConnectInternet())
        {
            List<MaterialCategoriesData> data = CSencesController.Instance.getMaterialCategoriesData(0);
            if (data != null&& data.Count>0)
            {
                CreateCaterogyBtnList(data);
            }
            else
            {
                Transform AttachTrans = MatCateContentTrans;
                DestroyTransPrefab(AttachTrans);
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("未找到离线数据", 0);
            }
        }
        else
        {
            MobileController.Instance.personGetMaterialCategories(productID, -1, MaterialCategorysCallBack, true);
        }                                                       
    }

    /// <summary>
    /// A failed request clears the top-level list and shows the error message returned with the
    /// data.
    /// </summary>
    private void MaterialCategorysCallBack(bool state, MaterialCategoryReponseResultData data, string userinfo)
    {        
        if (state && data.IsOperationSuccess)
        {
            CreateCaterogyBtnList(data.Result);
        }
        else
        {
            Transform AttachTrans = MatCateContentTrans;
            DestroyTransPrefab(AttachTrans);
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data.ErrorMessage, 0);
        }

    }

    /// <summary>
    /// userinfo is parsed as the parent category ID, so it must be an integer string. A parsed 0
    /// would send the buttons to the top-level list instead of the sub list.
    /// </summary>
    private void MaterialSbuCategorysCallBack(bool state, MaterialCategoryReponseResultData data, string userinfo)
    {        
        if (state && data.IsOperationSuccess)
        {
            CreateCaterogyBtnList(data.Result, int.Parse(userinfo));
        }
        else
        {
            Transform AttachTrans = MatCateSubContentTrans;
            DestroyTransPrefab(AttachTrans);
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data.ErrorMessage, 0);
        }
    }

    ///<summary>
    /// 生成目录按钮列表
    /// </summary>
    /// <param name="cateroys"></param>
    /// <param name="parentID"></param>
    private void CreateCaterogyBtnList(List<MaterialCategoriesData> cateroys, int parentID = 0)
    {
        // Every list fetched online on iPad is stored under its parentID, which is what the
        // offline branches read back later.
        if (ZFTools.IsConnectInternet() && ShareMethods.curDeviceType == MyDeviceType.iPad)
        {
            CSencesController.Instance.insertMaterialCategoriesData(cateroys, parentID);
        }
        // parentID 0 selects the top-level list and any other value selects the sub list. Old
        // buttons are destroyed first so the lists don't stack up.
        Transform AttachTrans = MatCateContentTrans;
        if (parentID != 0)
        {
            AttachTrans = MatCateSubContentTrans;
        }
        DestroyTransPrefab(AttachTrans);
        foreach (var _cate in cateroys)
        {
            GameObject _prefabGO = Instantiate(CatePrefabs, AttachTrans);
            Toggle cateToggle = _prefabGO.GetComponent<Toggle>();
            // All buttons in one list share the container's ToggleGroup, so only one category
            // stays selected at a time.
            cateToggle.group = AttachTrans.GetComponent<ToggleGroup>();
            Text GOText = _prefabGO.GetComponentInChildren<Text>();

            // With the English language setting, LanguageValue is shown; otherwise Name is shown.
            if (CSencesController.curLanguageStr.ToLower() == "en")
            {
                GOText.text = _cate.LanguageValue;
            }
            else
            {
                GOText.text = _cate.Name;
            }

            #region 监听、点击事件
            if (parentID != 0)
            {
                // A subcategory toggle works as a one-shot button. It turns itself back off (the
                // repeated off event does nothing here), slides both category panels away, sets
                // the title and loads the material list.
                cateToggle.onValueChanged.AddListener((a) =>
                {
                    if (cateToggle.isOn == true)
                    {
                        cateToggle.isOn = false;
                        MatsCatePanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                        MatCateSubPanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                        if (CSencesController.curLanguageStr.ToLower() == "en")
                        {
                            MatsTitleText.text = _cate.LanguageValue;
                        }
                        else
                        {
                            MatsTitleText.text = _cate.Name;
                        }

                        // A subcategory with ID 0 loads its parent's materials instead. For
                        // example, after top category 12 is clicked, a subcategory with ID 0 loads
                        // page state for 12.
                        if (_cate.ID != 0)
                        {
                            MatsCtl.SetPageState(_cate.ID, 20, 0, "");
                        }
                        else
                        {
                            MatsCtl.SetPageState(CurMateCateID, 20, 0, "");
                        }
                    }
                });
            }
            else
            {
                cateToggle.onValueChanged.AddListener((a) =>
                {
                    if (cateToggle.isOn == true)
                    {
                        // Recorded before the subcategories load so the ID-0 fallback above uses
                        // this parent.
                        CurMateCateID = _cate.ID;
                        // Off first if still sliding out, so its opening slide runs again.
                        if (!MatCateSubPanel.GetComponent<PanelMoveXEvent>().IsOpen)
                            MatCateSubPanel.SetActive(false);
                        MatCateSubPanel.SetActive(true);
                        if (ShareMethods.curDeviceType == MyDeviceType.iPad && !ZFTools.IsConnectInternet())
                        {
                            List<MaterialCategoriesData> data = CSencesController.Instance.getMaterialCategoriesData(_cate.ID);
                            if (data != null && data.Count > 0)
                            {
                                CreateCaterogyBtnList(data, _cate.ID);
                            }
                            else
                            {
                                Transform SubAttachTrans = MatCateSubContentTrans;
                                DestroyTransPrefab(SubAttachTrans);
                                // Offline with no stored subcategories, the sub panel is hidden at
                                // once rather than left empty.
                                MatCateSubPanel.SetActive(false);
                                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("未找到离线数据", 0);
                            }
                        }
                        else
                        {
                            MobileController.Instance.personGetMaterialCategories(productID, _cate.ID, MaterialSbuCategorysCallBack, true);
                        }
                    }
                    else
                    {
                        // The sub panel slides out only when no toggle in the top-level group
                        // remains on.
                        if (!cateToggle.group.AnyTogglesOn())
                        {
                            MatCateSubPanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                        }
                    }
                });
            }
            #endregion
        }
    }
    #endregion


    /// <summary>
    /// The current edit is saved before the light state is reset and completion is reported, and
    /// Close runs last because it clears the panel's UI state.
    /// </summary>
    private void EndMiniMaterialsChange()
    {
        //完成按钮添加保存当前选中产品及其子物体
        EditSculptureFurredCeiling.Instance.saveCurClickEdit();

        ShareMethods.shareMethods.miniModelChangMaterial.ResetLightState();
        CUserInterface.fnMiniModelMaterialComplete();
        Close();
    }

    /// <summary>
    /// 关闭自身
    /// </summary>
    public void Close()
    {
        #region Tog

        // Setting a toggle off fires its off handler only when its value actually changes; the
        // favourites, mine and search handlers skip their off branch while offline, and the
        // explicit resets below cover that case.
        MatsTog.isOn = false;
        FavTog.isOn = false;
        MineTog.isOn = false;
        SearchTog.isOn = false;
        #endregion
        MatsCtl.CloseResetPageCtl();
        FavCtl.CloseResetPageCtl();
        MineCtl.CloseResetPageCtl();
        SearchCtl.CloseResetPageCtl();
        SearchInput.text = null;
        SearchString = null;
        SearchCloseBtn.gameObject.SetActive(false);
        // The category buttons are destroyed after deactivation, so the next open rebuilds them
        // from a fresh request or the local store.
        this.gameObject.SetActive(false);
        DestroyTransPrefab(MatCateContentTrans);
        DestroyTransPrefab(MatCateSubContentTrans);
        CurMateCateID = 0;
        // Unused assets are unloaded and a full garbage collection is forced on every close.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        // MiniMatNodePanel is closed only when the UI manager and the panel exist and the panel is
        // active.
        if (HouseUIManger.Instance!=null&& HouseUIManger.Instance.MiniMatNodePanel != null
            && HouseUIManger.Instance.MiniMatNodePanel.gameObject.activeSelf)
            HouseUIManger.Instance.MiniMatNodePanel.Close();
    }

    public void DestroyTransPrefab(Transform trans)
    {
        // Children are destroyed from the last index to the first, because DestroyImmediate
        // removes each child at once and shifts the indices of the ones after it.
        if(trans.childCount>=1)for (int i = trans.childCount - 1; i >= 0; i--)
            {
                DestroyImmediate(trans.GetChild(i).gameObject);
            }
         
    }
}
