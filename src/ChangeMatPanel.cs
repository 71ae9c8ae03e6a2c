/*
 * Runs the material-change panel for the chosen model, with four tab toggles: materials,
 * favourites, mine and search. Open loads the product's ID, company and sale flag, then forces the
 * materials tab on. That tab asks for top-level categories, and the callback builds a toggle row.
 * Turning on a top category records its ID and requests its sub-categories into a second row.
 * Picking a sub-category slides both rows out and loads MatsPanel's page control. Close resets
 * every page control, deactivates the three material panels and destroys all instantiated list
 * items, so the next Open starts from an empty state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class ChangeMatPanel : UIBase
{
    public Button CancelBtn;
    //主面板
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

    /// <summary>
    /// Gray used by SwitchMainTog for an unselected tab label; the lighter CateBlack tints an
    /// unselected category label in MaterialCategorysCallBackold.
    /// </summary>
    private Color TextBlack = new Color(131f / 255, 131f / 255, 131f / 255);
    private Color CateBlack = new Color(151f / 255, 151f / 255, 151f / 255);
    //分类面板
    public GameObject MatsCatePanel;
    public GameObject MatCateSubPanel;
    public Transform MatCateContentTrans;
    public Transform MatCateSubContentTrans;
    public GameObject CatePrefabs;
    //商品面板
    public GameObject MatsPanel;
    public Text MatsTitleText;
    public Button MatsaCancelBtn;
    //搜索面板
    public InputField SearchInput;
    public Button SearchBtn;
    public GameObject SearchImage;
    public Button CloseBtn;
    public ScrollRect CateView;
    public Button CateLeftBtn;
    public Button CateRightBtn;
    //All
    public Transform MatsContentTrans;
    public ChangeMatPageCtl MatPageCtl;
    //收藏
    public GameObject FavPanel;
    public Transform FavContentTrans;
    public ChangeMatPageCtl FavPageCrl;
    //我的
    public GameObject MinePanel;
    public Transform MineContentTrans;
    public ChangeMatPageCtl MinePageCrl;
    //搜索
    public GameObject SearchPanel;
    public Transform SearchContentTrans;
    public ChangeMatPageCtl SearchPageCtl;

    public Button completeBtn;
    public Button ResetBtn;
    [HideInInspector]
    public long? productID;//产品ID
    [HideInInspector]
    public int CompanyID;//公司ID
    /// <summary>
    /// Set only by ProductData; together with CompanyID it decides LoadProductOrMaterails.
    /// </summary>
    bool CanSell;
    /// <summary>
    /// ID of the top-level category last turned on; a sub-category entry whose ID is 0 loads the
    /// page for this parent ID instead.
    /// </summary>
    int CurMateCateID;
    public override void Init()
    {
        // Both branches end through EndMiniMaterialsChange; when the mini model was modified, the
        // alert's answer is first handed to closeMiniModelChangeMat.
        CancelBtn.onClick.AddListener(delegate ()
        {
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


        MatsTog.onValueChanged.AddListener(delegate (bool n)
        {
            SwitchMainTog(MatsTogImage, MatTogText, n);
            // The guard stops a reselect from refetching categories while any of the three
            // material panels is still active; after Close deactivates them, the next Open
            // refetches.
            if (n && !MatsCatePanel.activeSelf && !MatCateSubPanel.activeSelf && !MatsPanel.activeSelf)
            {
                // The other tabs' page controllers are reset before the category row is shown, and
                // their panels slide out.
                FavPageCrl.CloseRestPageCtl();
                MinePageCrl.CloseRestPageCtl();
                SearchPageCtl.CloseRestPageCtl();

                MatsCatePanel.SetActive(true);
                FavPanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                MinePanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                SearchPanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                // The response goes to MaterialCategorysCallBack, which rebuilds the top-level row
                // under MatCateContentTrans.
                PCController.pcController.personGetMaterialCategories(productID, -1, MaterialCategorysCallBack);
            }
                
        });

        // Back from the product list: the list slides out and both category rows return with the
        // sub-category entries last loaded, which are not fetched again.
        MatsaCancelBtn.onClick.AddListener(delegate (){
            MatsPanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
            // Each off first if still sliding out, so its opening slide runs again.
            if (!MatsCatePanel.GetComponent<PanelMoveXEvent>().IsOpen)
                MatsCatePanel.SetActive(false);
            MatsCatePanel.SetActive(true);
            if (!MatCateSubPanel.GetComponent<PanelMoveXEvent>().IsOpen)
                MatCateSubPanel.SetActive(false);
            MatCateSubPanel.SetActive(true);
        });

        FavTog.onValueChanged.AddListener(delegate (bool n)
        {
            SwitchMainTog(FavTogImage, FavText, n);
            if (n)
            {
                MatPageCtl.CloseRestPageCtl();
                MinePageCrl.CloseRestPageCtl();
                SearchPageCtl.CloseRestPageCtl();

                MatsPanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                MatsCatePanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                MatCateSubPanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                SearchPanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                MinePanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                // Off first if still sliding out, so its opening slide runs again.
                if (!FavPanel.GetComponent<PanelMoveXEvent>().IsOpen)
                    FavPanel.SetActive(false);
                FavPanel.SetActive(true);
                // The list is reloaded each time this tab turns on, not kept from an earlier
                // visit; MineTog does the same with its own last argument.
                FavPageCrl.SetPageState(0, 10, 6);
            }

        });

        MineTog.onValueChanged.AddListener(delegate (bool n)
        {
            SwitchMainTog(MineTogImage, MineText, n);
            if (n)
            {
                MatPageCtl.CloseRestPageCtl();
                FavPageCrl.CloseRestPageCtl();
                SearchPageCtl.CloseRestPageCtl();

                MatsPanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                MatsCatePanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                MatCateSubPanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                FavPanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                SearchPanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                // Off first if still sliding out, so its opening slide runs again.
                if (!MinePanel.GetComponent<PanelMoveXEvent>().IsOpen)
                    MinePanel.SetActive(false);
                MinePanel.SetActive(true);
                MinePageCrl.SetPageState(0, 10, 7);
            }
        });

        SearchTog.onValueChanged.AddListener(delegate (bool n)
        {
            SwitchMainTog(SearchTogImage, SearchText, n);
            if (n)
            {
                MatPageCtl.CloseRestPageCtl();
                FavPageCrl.CloseRestPageCtl();
                MinePageCrl.CloseRestPageCtl();

                MatsPanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                MatsCatePanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                MatCateSubPanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                FavPanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                MinePanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                // Off first if still sliding out, so its opening slide runs again.
                if (!SearchPanel.GetComponent<PanelMoveXEvent>().IsOpen)
                    SearchPanel.SetActive(false);
                SearchPanel.SetActive(true);
                // The search tab loads nothing on its own; results appear only after SearchBtn is
                // pressed with non-empty text.
                SearchPageCtl.CloseRestPageCtl();
            }
        });

        SearchBtn.onClick.AddListener(delegate ()
        {
            // Empty input is ignored; otherwise the text is passed as an extra argument alongside
            // the same leading values a category-less page uses.
            if (!string.IsNullOrEmpty(SearchInput.text))
            {
                SearchPageCtl.SetPageState(0, 10, 0, SearchInput.text);
            }
        });

        SearchInput.onValueChanged.AddListener(delegate (string a)
        {
            // Only typing flips the icon and clear button; programmatic text changes from CloseBtn
            // and Close set those two objects themselves.
            if (SearchInput.isFocused)
            {
                if (!string.IsNullOrEmpty(SearchInput.text))
                {
                    SearchImage.SetActive(false);
                    CloseBtn.gameObject.SetActive(true);
                }
                else
                {
                    SearchImage.SetActive(true);
                    CloseBtn.gameObject.SetActive(false);
                }
            }
            
        });

        CloseBtn.onClick.AddListener(delegate ()
        {
            // The icons are set explicitly here because the value-change handler acts only while
            // the field has focus.
            SearchInput.text = null;
            SearchImage.SetActive(true);
            CloseBtn.gameObject.SetActive(false);
        });

        // Finishes without the save prompt that CancelBtn shows for a modified model.
        completeBtn.onClick.AddListener(delegate ()
        {
            EndMiniMaterialsChange();
        });

        ResetBtn.onClick.AddListener(delegate ()
        {
            // After restoring defaults, ChangeMatNodePanel's MiniMaterialData is refreshed from
            // the chosen product's current materials so it does not keep the pre-reset list.
            ShareMethods.shareMethods.miniModelChangMaterial.restoreDefault();
            UIBaseManger.GetWindow<ChangeMatNodePanel>().MiniMaterialData =
                ShareMethods.shareMethods.miniModelChangMaterial.ReturnNowMaterials
                (CHouse3D.cHouse3D.currentChooseProduct);
        });
    }

    void SwitchMainTog(Image image,Text text,bool n)
    {
        // Selected tab: white icon and white label; unselected: brand-green icon and gray label.
        image.color = n ? Color.white : ShareMethods.shareMethods.BrandGreen;
        text.color = n ? Color.white : TextBlack;
    }

    /// <summary>
    /// Fills productID, CompanyID and CanSell from the chosen model; if there is no model, no room
    /// data or no product info, they are left at their defaults.
    /// </summary>
    public void ProductData()
    {
        // Reset first so that values from an earlier opening do not survive when any lookup below
        // fails.
        productID = null;
        CompanyID = 0;
        CanSell = false;
        if (CHouse3D.cHouse3D.currentChooseProduct != null)
        {
            RoomProductDto dto = ShareMethods.GetProductDataByGUID(CHouse3D.cHouse3D.currentChooseProduct.name);
            if (dto != null)
            {
                Dictionary<int, Products> products;
                CSencesController.Instance.GetProductInfoByProducts(dto.productID, out products);
                if (products.Count > 0)
                {
                    // The entry is keyed by the dto's product ID parsed as int, and its ID is
                    // parsed again as long; for example "42" gives key 42 and productID 42.
                    Products product = products[int.Parse(dto.productID)];
                    productID = long.Parse(product.ID);
                    CompanyID = product.ProductCompanyID;
                    CanSell = product.CanSell;
                }
            }
        }
    }

    public override void Open(string data)
    {
        ProductData();
        UIBaseManger.GetWindow<SetCameraScalePanel>().Close();
        base.Open("");
        // Setting isOn raises onValueChanged only on a change, so the handler is invoked
        // explicitly in case MatsTog was still on from the last opening.
        MatsTog.isOn = true;
        MatsTog.onValueChanged.Invoke(true);
    }

    /// <summary>
    /// Builds the top-level row with toggles that load MatPageCtl directly, without a sub-category
    /// step, then turns the first entry on.
    /// </summary>
    void MaterialCategorysCallBackold(bool state, MaterialCategoryReponseResultData data)
    {
        if (state && data.IsOperationSuccess)
        {
            DestroyTransPrefab(MatCateContentTrans);
            foreach (var _cate in data.Result)
            {
                GameObject obj = Instantiate(CatePrefabs, MatCateContentTrans);
                Text _cateText = obj.GetComponentInChildren<Text>();
                if (CSencesController.curLanguageStr.ToLower() == "en")
                {
                    _cateText.text = _cate.LanguageValue;
                }
                else
                {
                    _cateText.text = _cate.Name;
                }
                obj.GetComponent<Toggle>().group = MatCateContentTrans.GetComponent<ToggleGroup>();
                obj.GetComponent<Toggle>().onValueChanged.AddListener(delegate (bool n)
                {
                    _cateText.color = n ? Color.white : CateBlack;
                    if (n)
                    {
                        MatPageCtl.SetPageState(_cate.ID, 10, 0);
                    }
                });
            }
            if (MatCateContentTrans.GetChild(0) != null
                && MatCateContentTrans.GetChild(0).GetComponent<Toggle>() != null)
            {
                MatCateContentTrans.GetChild(0).GetComponent<Toggle>().isOn = true;
            }
        }
        else
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data.ErrorMessage);
        }
    }

    /// <summary>
    /// On failure the response's ErrorMessage is shown as a toast and the current row is left as it
    /// is.
    /// </summary>
    void MaterialCategorysCallBack(bool state, MaterialCategoryReponseResultData data)
    {
        if (state && data.IsOperationSuccess)
        {
            CreateCaterogyBtnList(data.Result);
        }
        else
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data.ErrorMessage);
        }
    }

    void MaterialSubCategorysCallBack(bool state, MaterialCategoryReponseResultData data, string userinfo)
    {
        if (state && data.IsOperationSuccess)
        {
            CreateCaterogyBtnList(data.Result, true);
        }
        else
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data.ErrorMessage);
        }
    }

    /// <summary>
    /// Fills either the top-level or the sub-category row, chosen by isSub, after clearing it.
    /// Every new toggle joins that row's ToggleGroup.
    /// </summary>
    void CreateCaterogyBtnList(List<MaterialCategoriesData> cateroys,bool isSub = false)
    {
        // Only on an iPad with an internet connection is the received list also handed to
        // insertMaterialCategoriesData.
        if (ZFTools.IsConnectInternet() && ShareMethods.curDeviceType == MyDeviceType.iPad)
        {
            CSencesController.Instance.insertMaterialCategoriesData(cateroys);
        }
        Transform contentTrans = MatCateContentTrans;
        if (isSub)
        {
            contentTrans = MatCateSubContentTrans;
        }
        // DestroyImmediate removes old entries at once, so the row holds only the new toggles from
        // here on.
        DestroyTransPrefab(contentTrans);
        foreach (var _cate in cateroys)
        {
            GameObject obj = Instantiate(CatePrefabs, contentTrans);
            Toggle toggle = obj.GetComponent<Toggle>();
            toggle.group = contentTrans.GetComponent<ToggleGroup>();
            Text _cateText = obj.GetComponentInChildren<Text>();
            if (CSencesController.curLanguageStr.ToLower() == "en")
            {
                _cateText.text = _cate.LanguageValue;
            }
            else
            {
                _cateText.text = _cate.Name;
            }
            if (isSub)
            {
                toggle.onValueChanged.AddListener(delegate (bool n) {
                    // The toggle switches itself back off right away. That fires the handler again
                    // with isOn false, which does nothing, so the same entry can be clicked again
                    // after returning with MatsaCancelBtn.
                    if (toggle.isOn)
                    {
                        toggle.isOn = false;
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
                        // Off first if still sliding out, so its opening slide runs again.
                        if (!MatsPanel.GetComponent<PanelMoveXEvent>().IsOpen)
                            MatsPanel.SetActive(false);
                        MatsPanel.SetActive(true);
                        // An entry with ID 0 loads the parent category recorded in CurMateCateID.
                        if (_cate.ID != 0)
                        {
                            MatPageCtl.SetPageState(_cate.ID, 10, 0);
                        }
                        else
                        {
                            MatPageCtl.SetPageState(CurMateCateID, 10, 0);
                        }
                    }

                });
            }
            else
            {
                toggle.onValueChanged.AddListener(delegate (bool n)
                {
                    // Switching from category A to B does not slide the sub row out. By the time A
                    // reports off, B is already on in the group, so AnyTogglesOn is true.
                    if (toggle.isOn)
                    {
                        CurMateCateID = _cate.ID;
                        // Off first if still sliding out, so its opening slide runs again.
                        if (!MatCateSubPanel.GetComponent<PanelMoveXEvent>().IsOpen)
                            MatCateSubPanel.SetActive(false);
                        MatCateSubPanel.SetActive(true);
                        // The sub-category response goes to MaterialSubCategorysCallBack, which
                        // rebuilds the row under MatCateSubContentTrans.
                        MobileController.Instance.personGetMaterialCategories(productID, _cate.ID,
                            MaterialSubCategorysCallBack);
                    }
                    else
                    {
                        if (!toggle.group.AnyTogglesOn())
                        {
                            MatCateSubPanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                        }
                    }
                });
            }
        } 
    }

    /// <summary>
    /// Saves the current edit, resets lighting and reports completion before closing the panel;
    /// Cancel, Complete and the alert all come here.
    /// </summary>
    void EndMiniMaterialsChange()
    {
        EditSculptureFurredCeiling.Instance.saveCurClickEdit();
        ShareMethods.shareMethods.miniModelChangMaterial.ResetLightState();
        CUserInterface.fnMiniModelMaterialComplete();
        Close();
    }

    public override void Close()
    {
        base.Close();

        SearchInput.text = null;
        SearchImage.SetActive(true);

        MatPageCtl.CloseRestPageCtl();
        FavPageCrl.CloseRestPageCtl();
        MinePageCrl.CloseRestPageCtl();
        SearchPageCtl.CloseRestPageCtl();

        CloseBtn.gameObject.SetActive(false);
        // These three panels are deactivated outright, with no slide, which also lets MatsTog's
        // guard fetch categories again on the next Open.
        MatCateSubPanel.gameObject.SetActive(false);
        MatsCatePanel.gameObject.SetActive(false);
        MatsPanel.gameObject.SetActive(false);
        // The node panel is cleared and closed together with this one.
        UIBaseManger.GetWindow<ChangeMatNodePanel>().CleanState();
        UIBaseManger.GetWindow<ChangeMatNodePanel>().Close();
        DestroyExistPrefab();
        // Forces a garbage collection after the list items above have been destroyed.
        GC.Collect();
    }

    /// <summary>
    /// Children are removed from the last index down, so each GetChild(i) stays valid while
    /// DestroyImmediate detaches earlier siblings.
    /// </summary>
    public void DestroyTransPrefab(Transform trans)
    {
        if (trans.childCount >= 0)
        {
            for (int i = trans.childCount - 1; i >= 0; i--)
            {
                DestroyImmediate(trans.GetChild(i).gameObject);
            }
        }
    }

    /// <summary>
    /// Covers the category rows, the product list and every tab's content; Close calls it so
    /// nothing instantiated survives to the next Open.
    /// </summary>
    void DestroyExistPrefab()
    {
        List<Transform> tranList = new List<Transform>();
        tranList.Add(MatCateContentTrans);
        tranList.Add(MatCateSubContentTrans);
        tranList.Add(MatsContentTrans);
        tranList.Add(FavContentTrans);
        tranList.Add(MineContentTrans);
        tranList.Add(SearchContentTrans);
        foreach (var _trans in tranList)
        {
            DestroyTransPrefab(_trans);
        }
    }


    /// <summary>
    /// Parses the stored login JSON again on every read and returns null when nothing is stored, so
    /// callers get a fresh object each time.
    /// </summary>
    public MutilDeviceLoginReponseResultData D3UserData
    {
        get
        {
            string userDataJson = ZFTools.GetLoginD3UserDataJsonStr();
            if (string.IsNullOrEmpty(userDataJson))
            {
                return null;
            }
            return Newtonsoft.Json.JsonConvert.DeserializeObject<MutilDeviceLoginReponseResultData>(userDataJson);
        }
    }

    /// <summary>
    /// 是否为自己公司的产品
    /// </summary>
    public bool LoadProductOrMaterails
    {
        get
        {
            // True only when a user is logged in, the user's CompanyID equals the product's
            // CompanyID and the product can be sold; with no chosen product, CompanyID 0 and
            // CanSell false give false.
            bool reuslt = false;
            if (D3UserData == null)
            {
                return reuslt;
            }
            if (D3UserData.CompanyID == CompanyID && CanSell)
            {
                reuslt = true;
            }
            return reuslt;
        }
    }
}
