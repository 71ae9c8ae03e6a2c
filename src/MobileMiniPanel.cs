/*
 * Runs the mobile panel for changing the materials on the sub-parts of a selected mini model. Open
 * reads the chosen product's company and sale flag, fills a pooled left list with the model's
 * sub-materials and selects the first one. It then opens the category list, which is fetched
 * through MobileController; picking a category loads a paged list of library materials whose
 * thumbnails come from a disk cache or a download queue. Clicking a library material applies it to
 * the selected sub-material, and the size, offset and rotation sliders send coded strings through
 * FineTurning. The selected index, MiniModeMatData, miniMaterialLibrayData, items, waitLoading,
 * Index and status are shared by these paths.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MobileMiniPanel : MonoBehaviour
{
    /// <summary>
    /// Resource path that Instance hands to PanelManger.LoadPanel when it builds the panel.
    /// </summary>
    private const string Path = "MobileMiniPanel";
    private static MobileMiniPanel instance;
    public int CompanyID;

    /// <summary>
    /// productID, CompanyID and CanSell are filled by ProductData from the product currently chosen
    /// in the scene.
    /// </summary>
    public long? productID;
    private bool CanSell;
    /// <summary>
    /// True only when login data exists, its CompanyID equals this panel's CompanyID, and CanSell
    /// is set. For example, user company 5, product company 5 and CanSell true give true; a
    /// different company or CanSell false gives false. Open uses this to choose the list title.
    /// </summary>
    public bool LoadProductOrMaterails
    {
        get
        {
            bool loadProduct = false;
            if (D3UserData == null)
            {
                return loadProduct;
            }
            if (D3UserData.CompanyID.Equals(CompanyID) && CanSell)
            {
                loadProduct = true;
            }
            return loadProduct;
        }
    }
    /// <summary>
    /// Deserializes the stored login JSON on every read, so each access builds a new object; a null
    /// or empty stored string gives null.
    /// </summary>
    public MutilDeviceLoginReponseResultData D3UserData
    {
        get
        {
            string loginData = ZFTools.GetLoginD3UserDataJsonStr();
            if (string.IsNullOrEmpty(loginData))
            {
                return null;
            }
            return JsonConvert.DeserializeObject<MutilDeviceLoginReponseResultData>(loginData);
        }
    }
    public Text listTitleText;
    public Button categroyBtn;
    public RawImage showCategroy;
    public Button showCategroyBtn;
    public Button completeBtn;
    public Button resetBtn;
    public Button quitBtn;
    public Text leftSelectTitle;
    public GameObject categroyGame;
    public GameObject MaterialGame;
    public RawImage showCategroyImage;
    public GameObject line;

    /// <summary>
    /// Loads the panel on first access, takes its MobileMiniPanel component and calls Initalize
    /// once before caching it; later reads return the cached component.
    /// </summary>
    public static MobileMiniPanel Instance
    {
        get
        {
            if (instance == null)
            {
                instance = PanelManger.LoadPanel(Path).GetComponent<MobileMiniPanel>();
                instance.Initalize();
            }
            return instance;
        }
    }

    #region Label
    public Text lengthTitleLabel;
    public Text widthTitleLabel;
    public Text HorizonTitleLabel;
    public Text VerticelTitleLabel;
    public Text RotateTitleLabel;
    public Text lockTitleLabel;
    #endregion
    #region Slider Param
    // Lenth Slider
    public Slider lengthSlider;
    public Slider widthSllider;
    public Slider HorizonSlider;
    public Slider VerticelSlider;
    public Slider RotateSlider;
    public Toggle lockToggle;
    public Text lengthText;
    public Text widthText;
    public Text horizonText;
    public Text VerticeText;
    public Text RotationText;
    public GameObject MatTIp;
    /// <summary>
    /// defaultLength and defaultWidth are the material's default size and width and height its
    /// current size, all written by RetrunMaterialWidthAndHeight; the size sliders hold current
    /// divided by default.
    /// </summary>
    private int defaultLength;
    private int defaultWidth;
    private int width = 0;
    private int height = 0;
    #endregion
    #region Mat Params
    /// <summary>
    /// 材质列表面板
    /// </summary>
    public Transform matTransParent;
    /// <summary>
    /// 材质Prefab
    /// </summary>
    public GameObject matPrefab;
    /// <summary>
    /// 内容列表
    /// </summary>
    private List<MiniNode> miniNode;
    #endregion
    #region Category
    public GameObject categoryBtnPrefab;
    public Transform categoryParent;
    private List<CategoryBtnNode> categoryNode;
    #endregion
    #region UI Tab Panels
    public GameObject sizePanel;
    public GameObject trimPanel;
    public GameObject rotatePanel;
    public GameObject materialPanel;
    public GameObject leftPanel;
    public GameObject categoryPanel;
    public GameObject materialListPanel;
    #endregion

    /// <summary>
    /// Looks up the scene product by the chosen object's name, then asks CSencesController for
    /// product info keyed by integer id and reads the entry for that id. If no product data is
    /// found or the dictionary is empty, productID, CompanyID and CanSell keep their earlier
    /// values. int.Parse and long.Parse throw on ids that are not numeric.
    /// </summary>
    public void ProductData()
    {
        var categoryBtnIcon = CHouse3D.cHouse3D.currentChooseProduct;
        var productData = ShareMethods.GetProductDataByGUID(categoryBtnIcon.name);
        if (productData != null)
        {
            Dictionary<int, Products> productInfoAll;
            CSencesController.Instance.GetProductInfoByProducts(productData.productID, out productInfoAll);
            if (productInfoAll.Count > 0)
            {
                Products product = null;
                // The dictionary is expected to contain the parsed productID as a key.
                product = productInfoAll[int.Parse(productData.productID)];
                productID = long.Parse(product.ID);
                CompanyID = product.ProductCompanyID;
                CanSell = product.CanSell;
            }
        }
    }
    /// <summary>
    /// scroll and dragImage are handed to each library material item; rect is the library list
    /// whose scrolling drives paging in Offset; leftScrollRect is the sub-material list scrolled by
    /// clickModelMeshSelectMat.
    /// </summary>
    public ScrollRect scroll;
    public Image dragImage;
    public ScrollRect leftScrollRect;
    public ScrollRect rect;

    /// <summary>
    /// Page number for the material request; reset to 1 on a category pick or refresh and raised by
    /// one each time Offset asks for the next page.
    /// </summary>
    private int Index = 1;
    private int categoryID;
    /// <summary>
    /// Paging gate: Offset only requests a page while this is None. LoadMaterails sets
    /// BeginLoading, LoadSolutionImage moves it through Loading and Finished and back to None when
    /// its queue drains, and MaterialsCallBack sets None on an empty or failed reply.
    /// </summary>
    private LoadStatus status;
    private MiniModelMaterialData MiniModeMatData;
    private MaterialLibraryData miniMaterialLibrayData;
    private bool enterWidthSlider;
    private bool enterLengthSlider;
    private bool isLoadCategory;
    public GameObject materialPrefab;
    public Transform materialParent;
    public Transform UILocate;
    /// <summary>
    /// Thumbnail downloads still to do, each holding url, image, name and optionally dragImage;
    /// CreateMaterials fills it and LoadSolutionImage consumes it from the head.
    /// </summary>
    private List<Dictionary<string, object>> waitLoading = new List<Dictionary<string, object>>();

    /// <summary>
    /// Hides the templates, prebuilds ten left entries, localizes the button labels and wires every
    /// listener. AddListener adds to what is already there, so another call would register each
    /// handler a second time.
    /// </summary>
    public void Initalize()
    {
        matPrefab.SetActive(false);
        CreatePool(10);
        categoryBtnPrefab.SetActive(false);
        completeBtn.GetComponentInChildren<Text>().text = MultilingualController.getMultilingualByKey("完成");
        resetBtn.GetComponentInChildren<Text>().text = MultilingualController.getMultilingualByKey("恢复默认");
        leftSelectTitle.text = MultilingualController.getMultilingualByKey("选择部位");
        rect.onValueChanged.AddListener(Offset);
        lengthSlider.onValueChanged.AddListener((value) =>
        {
            // The slider value is a fraction of defaultLength; the label truncates it to a
            // percent, so 0.756 shows 75%.
            float length = lengthSlider.value * defaultLength;
            lengthText.text = (((int)(lengthSlider.value * 100)).ToString() + "%").ToString();
            // With the lock on, the width slider is set to the same value, which runs the width
            // listener; that listener writes the same value back, and a slider does not raise its
            // event for an unchanged value, so the pair stops there.
            if (lockToggle.isOn)
            {
                widthSllider.value = lengthSlider.value;
            }
            // Values are sent only after the pointer has entered this slider, so assignments made
            // in CaculateTextureWidthAndHeight, which clears the flag, do not push a size.
            if (enterLengthSlider)
            {
                // Size code with width first, both with no decimals: defaultWidth 600 at 0.5 and
                // defaultLength 800 at 0.75 give "0_300_600".
                string dir = string.Format("0_{0:F0}_{1:F0}", widthSllider.value * defaultWidth, length);
                FineTurning(dir);
            }
        });
        widthSllider.onValueChanged.AddListener((value) =>
        {
            float widthValue = widthSllider.value * defaultWidth;
            widthText.text = (((int)(widthSllider.value * 100)).ToString() + "%").ToString();
            if (lockToggle.isOn)
            {
                lengthSlider.value = widthSllider.value;
            }
            if (enterWidthSlider)
            {
                string dir = string.Format("0_{0:F0}_{1:F0}", widthValue, lengthSlider.value * defaultLength);
                FineTurning(dir);
            }
        });
        HorizonSlider.onValueChanged.AddListener((value) =>
        {
            // Both offsets go out together with two decimals on every change, so 0.25 and 0.5 give
            // "1_0.25_0.50"; assignments made in CaclateTextreVerticeAndHorizon also send.
            string horizon = Convert.ToDouble(HorizonSlider.value).ToString("f2");
            string vertical = Convert.ToDouble(VerticelSlider.value).ToString("f2");
            horizonText.text = (((int)(HorizonSlider.value * 100)).ToString() + "%").ToString();
            FineTurning("1_" + horizon + "_" + vertical);
        });
        VerticelSlider.onValueChanged.AddListener((value) =>
        {
            string horizon = Convert.ToDouble(HorizonSlider.value).ToString("f2");
            string vertical = Convert.ToDouble(VerticelSlider.value).ToString("f2");
            VerticeText.text = (((int)(VerticelSlider.value * 100)).ToString() + "%").ToString();
            FineTurning("1_" + horizon + "_" + vertical);
        });
        RotateSlider.onValueChanged.AddListener((value) =>
        {
            // Maps 0 to 1 onto 0 to 360 degrees and keeps the result in textureAngle; 0.25 becomes
            // 90 and is sent as "2_90".
            textureAngle = RotateSlider.value * 360f;
            RotationText.text = (((int)(RotateSlider.value * 360)).ToString() + "°").ToString();
            RotationHandle((float)textureAngle);
        });
        // The enter handlers set flags that the exit handlers leave unchanged, so a flag stays
        // true until CaculateTextureWidthAndHeight clears it.
        EventTriggerListener.Get(widthSllider.gameObject).onEnter += EnterWidthSlider;
        EventTriggerListener.Get(widthSllider.gameObject).onExit += ExitWidthSlider;
        EventTriggerListener.Get(lengthSlider.gameObject).onEnter += EnterlengthSlider;
        EventTriggerListener.Get(lengthSlider.gameObject).onExit += ExitlengthSlider;
        completeBtn.onClick.AddListener(() =>
        {
            EndMiniMaterialsChange();
        });
        categroyBtn.onClick.AddListener(() =>
        {
            // ShowMenu runs first, and then the setter either opens the category list or returns
            // to the material list.
            ShowMenu();
            CategroyBtnState = !CategroyBtnState;
        });
        showCategroyBtn.onClick.AddListener(() =>
        {
            ClickRefreshCategroyBtn();
        });
        resetBtn.onClick.AddListener(() =>
        {
            // Restores the defaults, rebuilds the left list from the current product's materials,
            // which selects the first entry, and hides the reset button until a material is picked
            // again.
            ShareMethods.shareMethods.miniModelChangMaterial.restoreDefault();
            List<MiniModelMaterialData> data = ShareMethods.shareMethods.miniModelChangMaterial.openMiniModelChangeMat(CHouse3D.cHouse3D.currentChooseProduct);
            CreateMat(data);
            SetSelectState = false;
        });
        quitBtn.onClick.AddListener(() =>
        {
            // When there are unsaved changes, a confirmation dialog opens and CallBack finishes
            // the close; otherwise the complete button's handler runs directly.
            if (ShareMethods.shareMethods.miniModelChangMaterial.getMiniModelIsModified())
            {
                GlobalAlterPanel.Instance.Open(MultilingualController.getMultilingualByKey("是否保存修改"), MultilingualController.getMultilingualByKey("取消"), MultilingualController.getMultilingualByKey("确定"), "", CallBack);
                GlobalAlterPanel.Instance.gameObject.GetComponent<CanvasScaler>().scaleFactor = 1.5f;
                return;
            }
            completeBtn.onClick.Invoke();
        });
    }

    #region 4
    /// <summary>
    /// This action and the two below require the selected sub-material to have been changed;
    /// otherwise they show a toast and reopen the menu. Each shows one tool panel, hides the other
    /// two and loads that panel's slider from the material.
    /// </summary>
    public void RotateAct()
    {
        if (!IsChangeMaterail)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请先替换材质，在进行操作", 0);
            ShowMenu();
            return;
        }
        rotatePanel.SetActive(true);
        trimPanel.SetActive(false);
        sizePanel.SetActive(false);
        CaulateTextureRotation();
        ShowMenu();
    }

    /// <summary>
    /// Stays -1 until RetrunMaterialWidthAndHeight writes it through its out parameter; the rotate
    /// slider also overwrites it.
    /// </summary>
    private double textureAngle = -1;//加载 材质信息时赋值
    public void TrimAct()
    {
        if (!IsChangeMaterail)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请先替换材质，在进行操作", 0);
            ShowMenu();
            return;
        }
        trimPanel.SetActive(true);
        sizePanel.SetActive(false);
        rotatePanel.SetActive(false);
        CaclateTextreVerticeAndHorizon();
        ShowMenu();
    }
    public void SizeAct()
    {
        if (!IsChangeMaterail)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请先替换材质，在进行操作", 0);
            ShowMenu();
            return;
        }
        sizePanel.SetActive(true);
        trimPanel.SetActive(false);
        rotatePanel.SetActive(false);
        CaculateTextureWidthAndHeight();
        ShowMenu();
    }
    #endregion

    private void EnterWidthSlider(GameObject g0)
    {
        enterWidthSlider = true;
    }
    private void ExitWidthSlider(GameObject g0)
    {
    }

    private void EnterlengthSlider(GameObject g0)
    {
        enterLengthSlider = true;
    }
    private void ExitlengthSlider(GameObject g0)
    {

    }
    /// <summary>
    /// Passes the dialog answer to closeMiniModelChangeMat and then runs the same finish path as
    /// the complete button.
    /// </summary>
    private void CallBack(bool state)
    {
        ShareMethods.shareMethods.miniModelChangMaterial.closeMiniModelChangeMat(state);
        completeBtn.onClick.Invoke();
    }
    /// <summary>
    /// Called on every scroll of rect; a y of 0 or less is the bottom of the list. Requiring None
    /// means only one page request is in flight at a time.
    /// </summary>
    private void Offset(Vector2 offset)
    {
        if (offset.y <= 0 && status == LoadStatus.None)
        {
            Index++;
            status = LoadStatus.Waiting;
            isClear = false;
            LoadMaterails();
        }
    }

    private void GetCategory()
    {
        // Asks for the categories of productID; the reply is handled by MaterialCategorysCallBack.
        MobileController.Instance.personGetMaterialCategories(productID, -1, MaterialCategorysCallBack, false);
    }
    private void MaterialCategorysCallBack(bool state, MaterialCategoryReponseResultData data, string userinfo)
    {
        if (state && data.IsOperationSuccess)
        {
            // Marks categories as loaded so that opening the category list again does not fetch
            // them a second time.
            isLoadCategory = true;
            CreateCaterogyBtnList(data.Result);
        }
        else
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data.ErrorMessage, 0);
        }
    }
    private void CategroysCallBack(bool state, MaterialCategoryReponseResultData data)
    {
        if (state && data.IsOperationSuccess)
        {
            if (data.Result.Count > 0)
            {
                RawImage image = null;
                for (int i = 0; i < data.Result.Count; i++)
                {
                    StartCoroutine(LoadCategoryList(data.Result[i].ImageUrl, image));
                }
            }
        }
        else
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data.ErrorMessage, 0);
        }
    }
    /// <summary>
    /// Downloads one image and puts its texture on the given RawImage; on an error the image is
    /// left unchanged.
    /// </summary>
    private IEnumerator LoadCategoryList(string url, RawImage image)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            Texture2D texture = www.texture;
            image.texture = texture;
        }
    }
    RawImage categoryImage;
    /// <summary>
    /// Caches the RawImage of showCategroy on first read.
    /// </summary>
    public RawImage CategroyImage
    {
        get
        {
            if (categoryImage == null)
            {
                categoryImage = showCategroy.GetComponent<RawImage>();
            }
            return categoryImage;
        }
    }
    Text categoryTxt;
    /// <summary>
    /// Caches the first Text under showCategroy on first read.
    /// </summary>
    public Text CategroyTxt
    {
        get
        {
            if (categoryTxt == null)
            {
                categoryTxt = showCategroy.GetComponentInChildren<Text>();
            }
            return categoryTxt;
        }
    }
    /// <summary>
    /// Write-only flag that shows or hides the reset button.
    /// </summary>
    private bool SetSelectState
    {
        set
        {
            resetBtn.gameObject.SetActive(value);
        }
    }

    private bool categoryBtnState = false;
    /// <summary>
    /// True shows the category list, hides the material list, fetches categories if none are loaded
    /// yet and destroys the loaded material items; false shows the material list again. Both values
    /// hide the selected-category header and line, and ClcikCategroyBtn turns them back on after
    /// toggling.
    /// </summary>
    private bool CategroyBtnState
    {
        get { return categoryBtnState; }
        set
        {
            if (value && !isLoadCategory)
            {
                GetCategory();
            }
            categroyGame.SetActive(value);
            MaterialGame.SetActive(!value);
            showCategroy.gameObject.SetActive(false);
            line.gameObject.SetActive(false);
            if (value)
            {
                DestroyExistPrefab();
            }
            categoryBtnState = value;
        }
    }

    private bool IsChangeMaterail
    {
        get
        {
            // Reads MiniModeMatData, so a sub-material has to be selected through MatClick first.
            return ShareMethods.shareMethods.miniModelChangMaterial.IsChanged(MiniModeMatData.materialName);
        }
    }
    /// <summary>
    /// Sizes the button pool to the reply and names each active button by its index, which
    /// ClcikCategroyBtn parses back to find the category. Titles use LanguageValue when the
    /// language is "en" and Name otherwise.
    /// </summary>
    private void CreateCaterogyBtnList(List<MaterialCategoriesData> data)
    {
        if (CreateCategroyBtnPool(data.Count))
        {
            for (int i = 0; i < data.Count; i++)
            {
                categoryNode[i].item.SetActive(true);
                categoryNode[i].item.name = i.ToString();

                categoryNode[i].categoryId = data[i].ID;
                if (!string.IsNullOrEmpty(data[i].ImageUrl))
                {
                    StartCoroutine(LoadCategoryList(data[i].ImageUrl, categoryNode[i].image));
                }
                if (CSencesController.curLanguageStr.ToLower() == "en")
                {
                    categoryNode[i].titleText.text = data[i].LanguageValue;
                }
                else
                {
                    categoryNode[i].titleText.text = data[i].Name;
                }
            }
        }
    }
    public int tempCategoryID = -1;

    private void MaterialsCallBack(bool state, MaterialsReponseResultData data)
    {
        // Replies that arrive after the panel is destroyed or hidden, or outside mini-model
        // material editing, are dropped and status is left as it was.
        if (this == null || gameObject == null || !gameObject.activeSelf)
        {
            return;
        }
        if (EditSculptureFurredCeiling.Instance != null && EditSculptureFurredCeiling.Instance.isEditMiniModelMaterial)
        {
            if (state && data.IsOperationSuccess)
            {
                // With materials, status stays BeginLoading until LoadSolutionImage resets it; an
                // empty page sets None right away.
                if (data.Result.Materials.Count > 0)
                {
                    CreateMaterials(data.Result.Materials);
                }
                else
                {
                    status = LoadStatus.None;
                }
            }
            else
            {
                status = LoadStatus.None;
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data.ErrorMessage, 0);
            }
        }
    }
    /// <summary>
    /// Requests page Index with 15 items for categoryID. With no connection no request is made and
    /// status stays BeginLoading, so Offset does not start another page.
    /// </summary>
    private void LoadMaterails()
    {
        status = LoadStatus.BeginLoading;
        if (ZFTools.IsConnectInternet())
        {
            MobileController.Instance.personGetMaterials(categoryID, Index, 15, 0, "", MaterialsCallBack);
        }
    }
    /// <summary>
    /// Builds one list item per material, named by material ID; that name is both the key
    /// GetSolutionData searches for and part of the thumbnail cache path. Items with a cached
    /// thumbnail get it at once, and the rest go into waitLoading. Each node is appended to items,
    /// so pages accumulate.
    /// </summary>
    private void CreateMaterials(List<MaterialLibraryData> jsonData)
    {
        if (jsonData.Count <= 0)
        {
            return;
        }

        for (int i = 0; i < jsonData.Count; i++)
        {
            GameObject go = GameObject.Instantiate(materialPrefab, materialParent) as GameObject;
            go.name = jsonData[i].ID.ToString();

            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.SetActive(true);

            var matItem = go.transform.GetComponent<ChangeMatPadItem>();
            if (matItem != null)
            {
                matItem.DragImage = dragImage;
                matItem.ScrollRect = scroll;
                // The drag item gets the shared drag image, the scroll view and the material ID.
                matItem.ID = jsonData[i].ID;
            }
            MaterialsNode categoryNode = new MaterialsNode();
            categoryNode.item = go;
            categoryNode.libraryData = jsonData[i];
            categoryNode.image = go.transform.Find("contentImage").GetComponent<Image>();
            categoryNode.imageCover = go.transform.Find("CoverImage").GetComponent<Image>();
            categoryNode.imageCover.gameObject.SetActive(false);
            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic["url"] = categoryNode.libraryData.DisplayImageUrl;
            dic["image"] = categoryNode.image;
            if (matItem != null)
            {
                dic["dragImage"] = matItem.Image;
            }

            dic["name"] = categoryNode.item.name;
            bool loadBool = false;
            // The cache file name is the last segment of the image URL, so a URL ending in
            // thumb.png is stored as thumb.png under the item's ID.
            var pathStr = System.IO.Path.GetFileName(jsonData[i].DisplayImageUrl);
            if (ZFTools.DisplaySprite(ShareMethods.materialsPath(go.name, pathStr)) != null)
            {
                var sprite = ZFTools.DisplaySprite(ShareMethods.materialsPath(go.name, pathStr));
                go.transform.Find("contentImage").GetComponent<Image>().sprite = sprite;
                loadBool = true;
                if (matItem != null && matItem.Image != null)
                {
                    matItem.Image.sprite = sprite;
                }
            }
            if (!loadBool)
            {
                waitLoading.Add(dic);
            }
            go.GetComponent<Button>().onClick.AddListener(() =>
            {
                ClickMaterialBg(go);
            });
            items.Add(categoryNode);
        }
        // Downloads for every queued thumbnail run in one coroutine, started only when a
        // connection is present.
        if (ZFTools.IsConnectInternet())
        {
            StartCoroutine(LoadSolutionImage());
        }
    }

    private IEnumerator LoadSolutionImage()
    {
        // Items are taken from the head of waitLoading one at a time, and the head is removed after
        // each attempt. A failed request or a destroyed image drops that entry without a retry.
        while (waitLoading.Count > 0)
        {
            status = LoadStatus.Loading;
            Dictionary<string, object> dic = waitLoading[0];
            string url = dic["url"].ToString();
            Image image = dic["image"] as Image;
            string name = dic["name"].ToString();
            WWW www = new WWW(url);
            yield return www;
            if (www.isDone && string.IsNullOrEmpty(www.error) && image != null)
            {
                var tmp = System.IO.Path.GetFileName(url);
                // Writes the downloaded bytes to the cache path that CreateMaterials checks, so
                // the next load of this item skips the download.
                ShareMethods.CreateAssetsFile(ShareMethods.materialsPath(name, tmp), www.bytes, www.bytes.Length);
                Texture2D texture = www.texture;

                // The sprite covers the whole texture with its pivot at the center; the drag image
                // gets the same sprite below.
                var temSprite = UnityEngine.Sprite.Create(texture, new Rect(0.0f, 0.0f, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                image.sprite = temSprite;
                if (waitLoading.Count > 0)
                {
                    waitLoading.RemoveAt(0);
                }
                if (dic.ContainsKey("dragImage"))
                {
                    var drag = dic["dragImage"] as Image;
                    drag.sprite = temSprite;
                }
            }
            else if (waitLoading.Count > 0)
            {
                waitLoading.RemoveAt(0);
            }
            // Unloads unused assets after every item, successful or not.
            Resources.UnloadUnusedAssets();
            status = LoadStatus.Finished;
        }
        // The loop leaves only with an empty queue, so status returns to None and the next scroll
        // to the bottom can request another page.
        if (waitLoading.Count == 0)
        {
            status = LoadStatus.None;
        }
    }
    /// <summary>
    /// Finds the node by its name, shows the cover only on that node, applies its library data to
    /// the selected sub-material, and then copies the thumbnail onto the selected left entry and
    /// reopens the menu.
    /// </summary>
    private void ClickMaterialBg(GameObject go)
    {
        //点击后将escapeNode数值传出
        SetSelectState = true;
        MaterialsNode escapeNode = GetSolutionData(go.name);
        foreach (var item in items)
        {
            if (item.item.name.Equals(go.name))
            {
                item.imageCover.gameObject.SetActive(true);
            }
            else
            {
                item.imageCover.gameObject.SetActive(false);
            }
        }
        miniMaterialLibrayData = escapeNode.libraryData;
        ShareMethods.shareMethods.miniModelChangMaterial.changeMiniModelMaterial(miniMaterialLibrayData, MiniModeMatData);

        // The left entry takes the same texture as the clicked item's thumbnail.
        miniNode[leftMatIndex].image.texture = go.transform.Find("contentImage").GetComponent<Image>().mainTexture;
        //进行第一次换材质操作，失去默认材质贴图
        miniNode[leftMatIndex].Imagecolor = Color.white;
        ShowMenu();
    }
    /// <summary>
    /// Nodes for every library material loaded for the current category; cleared on category
    /// change, refresh and close.
    /// </summary>
    List<MaterialsNode> items = new List<MaterialsNode>();
    /// <summary>
    /// Returns the first node whose item name matches, or null when none does.
    /// </summary>
    private MaterialsNode GetSolutionData(string id)
    {
        MaterialsNode data = null;
        if (items.Count > 0)
        {
            foreach (MaterialsNode item in items)
            {
                if (item.item.name.Equals(id))
                {
                    data = item;
                    break;
                }
            }
        }
        return data;
    }

    private bool isClear = false;
    /// <summary>
    /// Turns the button name back into an index, resets paging to page 1 and stores the category.
    /// It also toggles the list back to materials and shows the chosen category's image and title
    /// in the header. Coroutines are stopped before the queue is cleared and the items destroyed,
    /// so no pending download writes into a destroyed image.
    /// </summary>
    private void ClcikCategroyBtn(GameObject go)
    {
        var index = int.Parse(go.name);
        isClear = true;
        Index = 1;
        categoryID = categoryNode[index].categoryId;
        tempCategoryID = categoryID;
        CategroyBtnState = !CategroyBtnState;
        showCategroy.gameObject.SetActive(true);
        CategroyImage.texture = categoryNode[index].image.texture;
        CategroyTxt.text = categoryNode[index].titleText.text;
        if (MatTIp.activeSelf)
        {
            MatTIp.SetActive(false);
        }
        line.SetActive(true);
        StopAllCoroutines();
        if (items.Count > 0)
        {
            items.Clear();
        }
        DestroyExistPrefab();
        if (waitLoading.Count > 0)
        {
            waitLoading.Clear();
        }
        LoadMaterails();
        ShowMenu();
    }
    /// <summary>
    /// Reloads the current category from page 1, with the same stop, clear and destroy steps as a
    /// category pick but keeping categoryID.
    /// </summary>
    private void ClickRefreshCategroyBtn()
    {
        Index = 1;
        StopAllCoroutines();
        if (items.Count > 0)
        {
            items.Clear();
        }
        DestroyExistPrefab();
        if (waitLoading.Count > 0)
        {
            waitLoading.Clear();
        }
        LoadMaterails();
    }
    /// <summary>
    /// 旋转
    /// </summary>
    /// <param name="angle"></param>
    private void RotationHandle(float angle)
    {
        // Uses default float formatting, so 90.5 becomes "2_90.5".
        string dir = string.Format("2_{0}", (angle));
        FineTurning(dir);
    }


    /// <summary>
    /// 纤细调节
    /// </summary>
    /// <param name="dir"></param>
    void FineTurning(string dir)
    {
        ShareMethods.shareMethods.miniModelChangMaterial.SetMatSizeAndAngleByMatName(MiniModeMatData.materialName, dir, miniMaterialLibrayData);
    }

    /// <summary>
    /// Reads product info to pick the title, resets the flags and hides every sub-panel. It then
    /// activates the panel, builds and selects the left list, and opens the category list; the
    /// label texts are set last.
    /// </summary>
    public void Open(List<MiniModelMaterialData> data)
    {
        ProductData();
        if (LoadProductOrMaterails)
        {
            listTitleText.text = MultilingualController.getMultilingualByKey("工厂材质");
        }
        else
        {
            listTitleText.text = MultilingualController.getMultilingualByKey("材质列表");
        }
        CUserInterface.fnSetLoading("0");
        enterLengthSlider = false;
        enterLengthSlider = false;
        isLoadCategory = false;
        categroyGame.SetActive(false);
        MaterialGame.SetActive(false);
        materialPrefab.SetActive(false);
        showCategroy.gameObject.SetActive(false);
        trimPanel.SetActive(false);
        sizePanel.SetActive(false);
        rotatePanel.SetActive(false);
        line.SetActive(false);
        lengthText.text = (((int)(lengthSlider.value * 100)).ToString() + "%").ToString();
        widthText.text = (((int)(widthSllider.value * 100)).ToString() + "%").ToString();
        horizonText.text = (((int)(HorizonSlider.value * 100)).ToString() + "%").ToString();
        VerticeText.text = (((int)(VerticelSlider.value * 100)).ToString() + "%").ToString();
        RotationText.text = (((int)(RotateSlider.value * 360)).ToString() + "°").ToString();
        // The tip is shown only for non-English languages while the stored status is 1, and that
        // status is then set to 0.
        if (!(CSencesController.curLanguageStr.ToLower() == "en") && ZFTools.getMobileMatStringStatus() == 1)
        {
            MatTIp.SetActive(true);
            ZFTools.setMobileMatStringStatus(0);
        }
        status = LoadStatus.None;
        if (ShareMethods.iPhoneX)
        {
            leftPanel.transform.localPosition = new Vector3(0f, 0, 0);
        }
        // Activation comes before CreateMat and the category fetch, because MaterialsCallBack
        // ignores an inactive panel and coroutines cannot start on one.
        gameObject.SetActive(true);
        lockToggle.isOn = true;
        CreateMat(data);
        // The state is forced to false so that the button's toggle below turns it true, which
        // opens the category list and fetches categories because isLoadCategory was just cleared.
        CategroyBtnState = false;
        categroyBtn.onClick.Invoke();
        lengthTitleLabel.text = MultilingualController.getMultilingualByKey("横向缩放");
        widthTitleLabel.text = MultilingualController.getMultilingualByKey("纵向缩放");
        lockTitleLabel.text = MultilingualController.getMultilingualByKey("等比例");
        RotateTitleLabel.text = MultilingualController.getMultilingualByKey("角度");
        HorizonTitleLabel.text = MultilingualController.getMultilingualByKey("横向移动");
        VerticelTitleLabel.text = MultilingualController.getMultilingualByKey("纵向移动");
    }
    /// <summary>
    /// Grows the pool to the data size, fills the first data.Count entries named by their index and
    /// selects entry 0. Null or empty data changes nothing.
    /// </summary>
    private void CreateMat(List<MiniModelMaterialData> data)
    {
        if (data != null && data.Count > 0)
        {
            if (CreatePool(data.Count))
            {
                for (int i = 0; i < data.Count; i++)
                {
                    miniNode[i].item.SetActive(true);
                    miniNode[i].item.name = i.ToString();

                    miniNode[i].image.texture = data[i].DiffuseTexture;
                    miniNode[i].Imagecolor = data[i].RGBColor;
                    miniNode[i].MiniData = data[i];

                }
            }
            MatClick(miniNode[0].item);
        }
    }
    /// <summary>
    /// Index of the selected left entry, parsed from its name in MatClick.
    /// </summary>
    private int leftMatIndex = 0;
    /// <summary>
    /// Selects the left entry whose material name matches and scrolls it into view. With 10
    /// entries, index 2 gives 8/10 = 0.8; index 7 leaves 3 remaining and scrolls to the bottom (0).
    /// With three entries or fewer, the list goes to the top.
    /// </summary>
    public void clickModelMeshSelectMat(string matName)
    {
        if (miniNode != null && miniNode.Count > 0)
        {
            int index = 0;
            GameObject go = null;
            for (int i = 0; i < miniNode.Count; i++)
            {
                if (miniNode[i].MiniData.materialName == matName)
                {
                    go = miniNode[i].item;
                    index = i;
                    break;
                }
            }
            if (go != null)
            {
                MatClick(go);
                if (miniNode.Count > 3)
                {

                    if (miniNode.Count - index <= 3)
                    {
                        leftScrollRect.verticalNormalizedPosition = 0;
                    }
                    else
                    {
                        float y = ((float)(miniNode.Count - index) / (float)miniNode.Count);
                        if (y > 1)
                        {
                            y = 1;
                        }
                        else if (y < 0)
                        {
                            y = 0;
                        }
                        leftScrollRect.verticalNormalizedPosition = y;
                    }
                }
                else
                {
                    leftScrollRect.verticalNormalizedPosition = 1;
                }

            }

        }
    }
    /// <summary>
    /// The name holds the entry's index, set in CreateMat. Selection lives in each entry's
    /// background image, and the chosen sub-material becomes MiniModeMatData for every later apply
    /// and slider code.
    /// </summary>
    private void MatClick(GameObject go)
    {
        leftMatIndex = int.Parse(go.name);

        for (int i = 0; i < miniNode.Count; i++)
        {
            if (i == leftMatIndex)
            {

                miniNode[i].State = true;
            }
            else
            {
                miniNode[i].State = false;
            }
        }
        materialPanel.SetActive(true);
        trimPanel.SetActive(false);
        sizePanel.SetActive(false);
        rotatePanel.SetActive(false);
        MiniModeMatData = miniNode[leftMatIndex].MiniData;
        ShowMenu();
        // The returned texture offset is kept for the offset sliders in
        // CaclateTextreVerticeAndHorizon.
        _OffsetV2 = ShareMethods.shareMethods.miniModelChangMaterial.selectMiniModelSubMaterial(miniNode[leftMatIndex].MiniData);

    }
    /// <summary>
    /// 调起minModel菜单
    /// </summary>
    public void ShowMenu()
    {
        if (miniNode != null)
        {
            foreach (var item in miniNode)
            {
                //点击小地图的菜单
                if (item != null)
                {
                    ///将对应的快捷菜单打开
                    if (item.State)
                    {
                        ShowMenuControllerDto showData = new ShowMenuControllerDto()
                        {
                            MenuType = ActionTopViewType.MiniModelClickType,
                            MenuMsg = "",
                            MenuLocation = new ShowMenuControllerPointDto()
                        };
                        var p = UILocate.position;
                        // Unity screen y grows upward, so Y is flipped to measure from the top. On
                        // a 1000 by 2000 screen, a point at (250, 1500) gives X 0.25 and Y 0.25.
                        showData.MenuLocation.X = (p.x) / Screen.width;
                        showData.MenuLocation.Y = (Screen.height - p.y) / Screen.height;

                        string jsonStr = JsonConvert.SerializeObject(showData);
                        CSencesController.Instance.fnShowMenuController(jsonStr);
                        return;
                    }
                }
            }
        }
    }
    private Vector2 _OffsetV2;
    /// <summary>
    /// Uses the fractional part of the absolute offset, so -1.3 gives about 0.3. Assigning the
    /// values runs the listeners, which send the offset code.
    /// </summary>
    private void CaclateTextreVerticeAndHorizon()
    {
        if (VerticelSlider != null)
        {
            VerticelSlider.value = Mathf.Abs(_OffsetV2.y) % 1;
        }
        if (HorizonSlider != null)
        {
            HorizonSlider.value = Mathf.Abs(_OffsetV2.x) % 1;
        }
    }
    /// <summary>
    /// Both enter flags are cleared first so that the assignments below do not send a size code. A
    /// zero current or default size falls back to 0.3; otherwise width 300 over default 600 gives
    /// 0.5.
    /// </summary>
    private void CaculateTextureWidthAndHeight()
    {
        ShareMethods.shareMethods.miniModelChangMaterial.RetrunMaterialWidthAndHeight(MiniModeMatData.materialName, out width, out height, out textureAngle, out defaultWidth, out defaultLength);
        enterLengthSlider = false;
        enterWidthSlider = false;
        if (width == 0 || defaultWidth == 0)
        {
            widthSllider.value = 0.3f;
        }
        else
        {
            widthSllider.value = (float)width / defaultWidth;
        }
        if (height == 0 || defaultLength == 0)
        {
            lengthSlider.value = 0.3f;
        }
        else
        {
            lengthSlider.value = (float)height / defaultLength;
        }
    }

    /// <summary>
    /// Turns the stored angle into a slider fraction, 90 into 0.25. The assignment runs the rotate
    /// listener, which sends the matching rotation code.
    /// </summary>
    private void CaulateTextureRotation()
    {
        if (MiniModeMatData != null)
        {
            ShareMethods.shareMethods.miniModelChangMaterial.RetrunMaterialWidthAndHeight(MiniModeMatData.materialName, out width, out height, out textureAngle, out defaultWidth, out defaultLength);
            RotateSlider.value = (float)textureAngle / 360.0f;
        }
    }
    /// <summary>
    /// Grows the pool to at least count entries and never shrinks it, then hides every entry and
    /// clears its selection so callers can reactivate what they need. Returns false only when there
    /// is no template.
    /// </summary>
    private bool CreatePool(int count)
    {
        if (matPrefab == null)
        {
            return false;
        }
        if (miniNode == null)
        {
            miniNode = new List<MiniNode>();
        }
        for (int i = miniNode.Count; i < count; i++)
        {
            GameObject go = Instantiate(matPrefab) as GameObject;
            // Keeps the world position when reparenting, then resets the local scale to one.
            go.transform.SetParent(matTransParent, true);
            go.transform.localScale = Vector3.one;
            MiniNode categoryNode = new MiniNode();
            categoryNode.item = go;
            categoryNode.bgImage = go.transform.Find("bg").GetComponent<Image>();

            categoryNode.image = go.transform.Find("contentImage").GetComponentInChildren<RawImage>();

            go.GetComponent<Button>().onClick.AddListener(() =>
            {
                MatClick(go);
            });
            miniNode.Add(categoryNode);
        }
        for (int i = 0; i < miniNode.Count; i++)
        {
            miniNode[i].item.SetActive(false);
            miniNode[i].State = false;
        }
        return true;
    }
    /// <summary>
    /// Same growth rule as CreatePool for category buttons; each button's click handler passes its
    /// own GameObject, whose name is set to an index later.
    /// </summary>
    private bool CreateCategroyBtnPool(int count)
    {
        if (categoryBtnPrefab == null)
        {
            return false;
        }
        if (categoryNode == null)
        {
            categoryNode = new List<CategoryBtnNode>();
        }
        for (int i = categoryNode.Count; i < count; i++)
        {
            GameObject go = Instantiate(categoryBtnPrefab) as GameObject;
            go.transform.SetParent(categoryParent, true);
            go.transform.localScale = Vector3.one;
            go.GetComponent<Button>().onClick.AddListener(() =>
            {
                ClcikCategroyBtn(go);
            });
            // The local categoryNode hides the list field of the same name, which is why the add
            // goes through this.categoryNode.
            CategoryBtnNode categoryNode = new CategoryBtnNode();
            categoryNode.item = go;
            categoryNode.image = go.GetComponentInChildren<RawImage>();
            categoryNode.titleText = go.GetComponentInChildren<Text>();
            this.categoryNode.Add(categoryNode);
        }
        for (int i = 0; i < categoryNode.Count; i++)
        {
            categoryNode[i].item.SetActive(false);
        }
        return true;
    }
    /// <summary>
    /// Unlocks the ratio, hides the panel, stops downloads, clears the material lists and destroys
    /// the loaded material items.
    /// </summary>
    public void Close()
    {
        lockToggle.isOn = false;
        gameObject.SetActive(false);
        if (MatTIp.activeSelf)
        {
            MatTIp.SetActive(false);
        }
        StopAllCoroutines();
        if (items.Count > 0)
        {
            items.Clear();
        }
        if (waitLoading.Count > 0)
        {
            waitLoading.Clear();
        }
        DestroyExistPrefab();
    }
    /// <summary>
    /// Walks from the last child down to index 1, so the child at index 0 is kept; going backward
    /// keeps the remaining indices valid while DestroyImmediate removes children at once.
    /// </summary>
    private void DestroyExistPrefab()
    {
        if (materialParent.childCount > 0)
        {
            for (int i = materialParent.childCount - 1; i >= 1; i--)
            {
                DestroyImmediate(materialParent.GetChild(i).gameObject);
            }
        }

    }
    /// <summary>
    /// Saves the current edit, resets the lighting and notifies CUserInterface, then closes the
    /// panel.
    /// </summary>
    private void EndMiniMaterialsChange()
    {
        EditSculptureFurredCeiling.Instance.saveCurClickEdit();
        ShareMethods.shareMethods.miniModelChangMaterial.ResetLightState();
        CUserInterface.fnMiniModelMaterialComplete();
        Close();
    }

    /// <summary>
    /// Acts on the first selected entry only. An open tool panel is closed and the menu shown
    /// again; otherwise the material panel is hidden, the lighting reset and every selection
    /// cleared. With nothing selected, nothing happens.
    /// </summary>
    public void unSelect()
    {
        foreach (var item in miniNode)
        {
            if (item.State)
            {
                if (trimPanel.activeSelf || sizePanel.activeSelf || rotatePanel.activeSelf)
                {
                    ShowMenu();
                    trimPanel.SetActive(false);
                    sizePanel.SetActive(false);
                    rotatePanel.SetActive(false);
                    return;
                }
                else
                {
                    materialPanel.SetActive(false);
                    ShareMethods.shareMethods.miniModelChangMaterial.ResetLightState();
                    foreach (var itemInside in miniNode)
                    {
                        itemInside.State = false;
                    }
                    return;
                }

            }
        }

    }


    #region 参数
    /// <summary>
    /// Entry in the sub-material list; selection is not stored separately but read from and written
    /// to the background image's enabled flag.
    /// </summary>
    class MiniNode
    {
        /// <summary>
        /// 选项物体
        /// </summary>
        public GameObject item;
        /// <summary>
        /// 图片
        /// </summary>
        public RawImage image;
        public MiniModelMaterialData MiniData;
        /// <summary>
        /// Write-only tint for the thumbnail image.
        /// </summary>
        public Color Imagecolor
        {
            set { image.color = value; }
        }
        public Image bgImage;
        /// <summary>
        /// 图片背景状态
        /// </summary>
        public bool State
        {
            get
            {
                return bgImage.enabled;
            }
            set
            {
                if (value)
                {
                    bgImage.enabled = true;
                }
                else
                {
                    bgImage.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Pooled category button with the category id stored for ClcikCategroyBtn.
    /// </summary>
    class CategoryBtnNode
    {
        /// <summary>
        /// 选项物体
        /// </summary>
        public GameObject item;
        /// <summary>
        /// 图片
        /// </summary>
        public RawImage image;
        public int categoryId;
        public Text titleText;
    }
    /// <summary>
    /// Loaded library material item with its cover image used to mark the current pick.
    /// </summary>
    class MaterialsNode
    {
        /// <summary>
        /// 选项物体
        /// </summary>
        public GameObject item;
        public Image imageCover;
        public MaterialLibraryData libraryData;
        /// <summary>
        /// 图片
        /// </summary>
        public Image image;

    }
    #endregion
}
