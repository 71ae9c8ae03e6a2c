/*
 * Drives a product menu panel that asks the server for products. Init builds a pool of five menu
 * buttons from a Resources prefab. LoadProduct reads the shared filter fields (filterMaterail,
 * filterStyle, filterExtra) and the current level-1 menu, builds a GetProductsRequestData through
 * the RequestData overloads, and sends it through PCController with LoadProductBack as the
 * callback, then shows a loading panel. LoadScene deletes the temporary file at PCController's
 * pcTemporaryPath and closes that loading panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Ionic.Zip;

public class MenuListManger : UIBase
{
    private class MaterialButtonNode
    {
        public GameObject item;
        public string value;
    }
    private class StyleButtonNode
    {
        public GameObject item;
        public Text text;
        public string value;
    }
    private class FirstMenuNode
    {
        public GameObject item;
        public Image image;
        public Image maskImage;
        public Text text;

    }
    private class MenuNode
    {
        public GameObject item;
        public Text text;
    }
    public class ExtraButtonNode
    {
        public GameObject item;
        public Text text;
        public string value;
        public int id;
    }
    public GameObject twoMenuPanel, threeMenuPanel, displayPanel;
    public Transform previousParent, twoMenuParent, threeMenuParent, productParent;
    List<ClientMeunData> myClientMenuData { get; set; }
    LeftMenuCtor curLeftMenuLevel1;
    LeftMenuCtor curLeftMenuLevel2;
    LeftMenuCtor currentLeftMenu;
    LeftMenuCtor tempMenuCtor;
    public GameObject filterPanel;
    public Button filterSureBtn, filterResetBtn;
    public Text filterTitleText;
    public GameObject pageNumPanel;
    public GameObject jumpMenuPanel;
    public Button sureJumpBtn;
    public InputField sureJumpInput;
    public Button nextBtn, previousBtn;
    public Text pageNumText;
    public GameObject searchPanel;
    public Button searchBtn;
    public InputField searchInput;
    /// <summary>
    /// Current filter choices read by LoadProduct; empty strings and an empty list take the
    /// unfiltered branch.
    /// </summary>
    string filterMaterail = string.Empty;
    string filterStyle = string.Empty;
    List<ExtraValue> filterExtra = new List<ExtraValue>();
    List<MaterialButtonNode> materialNodeList = new List<MaterialButtonNode>();
    List<StyleButtonNode> styleNodeList = new List<StyleButtonNode>();
    List<ExtraButtonNode> extraNodeList = new List<ExtraButtonNode>();
    /// <summary>
    /// Paths are relative to a Resources folder and are loaded through LoadPrefab.
    /// </summary>
    const string previouseMenuMixPrefab = "Prefabs/previouseMenuMix";
    const string previousMenuTextPrefab = "Prefabs/PreviouseMenuText";
    const string subMenuPrefab = "Prefabs/subMenu";
    const string threeMenuPrefab = "Prefabs/ThreeMenuNode";
    const string filterContentPanelPrefab = "Prefabs/filterContent";
    const string filterContentPrefab = "Prefabs/FilterContentText";
    const string displayPrefab = "Prefabs/MenuDisplayUI";
    public Button backBtn;
    public Text reocrText;
    /// <summary>
    /// Each pooled button is named by its index, "0" to count-1, and starts with its mask and Text
    /// children hidden.
    /// </summary>
    private void CrateButtonPool(int count)
    {
        for (int i = 0; i < count; i++)
        {
            var p = Instantiate(LoadPrefab(previouseMenuMixPrefab));
            // SetParent keeps the world transform by default, so local rotation and scale are
            // reset afterwards to match the parent.
            p.transform.SetParent(this.previousParent);
            p.transform.localEulerAngles = Vector3.zero;
            p.transform.localScale = Vector3.one;
            p.name = i.ToString();
            // The prefab must have children named mask and Text, or Find returns null and this
            // line throws.
            p.transform.Find("mask").gameObject.SetActive(false);
            p.transform.Find("Text").gameObject.SetActive(false);
            p.SetActive(true);
        }
    }
    public override void Open(string str)
    {
        base.Open(str);
    }
    public override void Init()
    {
        base.Init();
        CrateButtonPool(5);


        searchInput.onEndEdit.AddListener(delegate
        {
        });


    }

    private void backBtnAction()
    {
        PCController.backExitDesign = true;
        CUserInterface.userInterface.fnClickHomepageLeave3D();
    }
    public void LoadScene()
    {
        FileInfo finfo = new FileInfo(PCController.pcController.pcTemporaryPath);
        if (finfo.Exists)
        {
            finfo.Delete();
        }
        ZFTools.CloseLoadingPanel();
    }
    public override void Close()
    {
        base.Close();
    }
    /// <summary>
    /// 请求数据
    /// </summary>
    void LoadProduct( int productID,int pageIndex)
    {
		// The filtered branch runs when a material or style is set, or when filterExtra holds at
		// least one entry.
		if (!filterMaterail.Equals ("") || !filterStyle.Equals ("") || (filterExtra != null && filterExtra.Count > 0)) {
            // The "全部" (all) choice is turned into an empty string and written back into the
            // field, so it stays cleared for later calls.
            filterMaterail = filterMaterail.Equals("全部") ? "" : filterMaterail;
            filterStyle = filterStyle.Equals("全部") ? "" : filterStyle;
            if (filterExtra != null && filterExtra.Count > 0)
            {
                // Only the first value of the first extra entry is checked; if it is "全部", the
                // whole list becomes null and any later entries are dropped too.
                filterExtra = filterExtra[0].Values[0].Equals("全部") ? null : filterExtra;
            }
            // Passes the caller's productID and pageIndex with an empty search key and without the
            // favourites-only restriction.
            GetProductsRequestData tempData = RequestData(productID, "", pageIndex,false, filterMaterail, filterStyle, filterExtra);
            PCController.pcController.personGetProducts (tempData, LoadProductBack);
		} else {
            // With no filter, the request uses curLeftMenuLevel1's ID and page 1 instead of the
            // arguments, so curLeftMenuLevel1 must already be set.
            PCController.pcController.personGetProducts(RequestData(curLeftMenuLevel1.data.ID, "", 1), LoadProductBack);
        }
        ZFTools.OpenLoadingPanel("正在加载，请稍候...", true);


    }
    void LoadProductBack(bool state, GetProductDetailsResponseData data)
    {
       
    }
    public void CloseActivityPanel()
    {
    }
    void OnDestroy()
    {
        this.StopAllCoroutines();
    }

    GetProductsRequestData RequestData(int? searchId, string key, int pageIndex)
    {
        return RequestData(searchId, key, pageIndex, false);
    }
    GetProductsRequestData RequestData(int? serachId, string key, int pageIndex, bool isFavriout)
    {
        return RequestData(serachId, key, pageIndex, isFavriout, "", "", null);
    }
    /// <summary>
    /// Every request asks for 10 items per page, descending order, OrderByType 2 and only products
    /// shown in 3D; searchId becomes ClientMenuID.
    /// </summary>
    GetProductsRequestData RequestData(int? searchId, string key, int pageIndex, bool isFavriout, string material, string style, List<ExtraValue> value)
    {
        return new GetProductsRequestData()
        {
            CustomerID = ZFTools.GetCustomerID(),
            IsProductPortal = false,
            PurposeType = 0,
            SearchKey = key,
            Meterial = material,
            Style = style,
            ProdutExtraValues = value,
            PageIndex = pageIndex,
            PageSize = 10,
            OrderByType = 2,
            isShowIn3D = true,
            IsOlnyCustomerFavorite = isFavriout,
           
            IsOnlyPendingProductModelTest = false,
            ClientMenuID = searchId,
            IsDescending = true,
        };
    }
    /// <summary>
    /// Returns the prefab asset, not an instance; callers Instantiate it.
    /// </summary>
    GameObject LoadPrefab(string path)
    {
        return Resources.Load<GameObject>(path);
    }
}
