/*
 * Shows a paged list of layout solutions in one of two scopes, picked by two toggles, and opens a
 * solution's details when an item is clicked. Turning a toggle on calls ShowStore, which resets
 * the shared request to page one and sends it. GetSolutionLayoutCallBack then rebuilds the pager
 * and the item nodes and starts one coroutine per thumbnail, which loads and fits the image. The
 * pager's page callback reuses the same request object with a new page index. Close turns both
 * toggles off and resets paging, and Open turns the store toggle on again when a reload is needed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;

public class SolutionStorePanel : UIView
{
    public Transform TogParent;
    public Toggle storeTog;
    public Toggle FacTog;
    public Text storeTogText;
    public Text FacTogText;
    public Image storeTogBG;
    public Image FacTogBG;
    public Button selectCustomBtn;
    public Button addCustomBtn;
    public Text customNameTxt;
    public Transform SolutionsParent;
    public GameObject SolutionPrefab;
    public Text recordTxt;
    public PageManager pageController;
    /// <summary>
    /// Page index of the last request; the value 1 tells the list callback to rebuild the pager
    /// rather than only refresh it.
    /// </summary>
    private int Index = 0;
    /// <summary>
    /// Number of pages in the last result, computed with the same page size of 15 that ShowStore
    /// sends.
    /// </summary>
    private int pageCount = 0;
    /// <summary>
    /// SolutionID of the last clicked item, set when the click sends the detail request and read by
    /// GetSolutionLayoutDetialCallBack.
    /// </summary>
    private int id = 0;
    /// <summary>
    /// Range type the list was last loaded for; starting at -1 makes the first Open always reload.
    /// </summary>
    private int CurShowRangeType = -1;
    private List<Coroutine> _coroutines = new List<Coroutine>();//记录加载图片的协程


    /// <summary>
    /// One request object shared by ShowStore and the pager callback, so a page change keeps the
    /// scope and filters of the last ShowStore call.
    /// </summary>
    GetHouseLayoutSolutionsRequestData requestData = new GetHouseLayoutSolutionsRequestData();

    ClientsResponseData clientData
    {
        get;
        set;
    }

    /// <summary>
    /// Deserializes the stored login JSON again on every read, returning null when nothing is
    /// stored.
    /// </summary>
    public MutilDeviceLoginReponseResultData D3UserData
    {
        get
        {
            string loginD3UserJson = ZFTools.GetLoginD3UserDataJsonStr();
            if (string.IsNullOrEmpty(loginD3UserJson))
            {
                return null;
            }
            else
            {
                return JsonConvert.DeserializeObject<MutilDeviceLoginReponseResultData>(loginD3UserJson);
            }
        }
    }

    public override void Init()
    {
        base.Init();
        // Computed once here and captured by both toggle listeners, so a later change of login
        // does not change the scopes they request.
        bool isStandCompany = false;
        if (D3UserData != null)
        {
            isStandCompany = D3UserData.CompanyID == 1000;
        }

        // On: requests authority type 2, or types 1 and 2 when the user's CompanyID is 1000, and
        // paints the tab active. Off: restores the grey text and white background.
        storeTog.onValueChanged.AddListener((a) =>
        {
            if (storeTog.isOn)
            {
                int[] temp = new int[] { 2 };
                if (isStandCompany)
                {
                    temp = new int[] { 1, 2 };
                }
                ShowStore(temp);
                storeTogText.color = Color.white;
                storeTogBG.color = ZFTools.BrandGreen;
            }
            else
            {
                storeTogText.color = new Color(0.3372549f, 0.3372549f, 0.3372549f);
                storeTogBG.color = Color.white;
            }
        });
        // Same as the store toggle, but the single scope requested is type 1.
        FacTog.onValueChanged.AddListener((a) =>
        {
            if (FacTog.isOn)
            {
                int[] temp = new int[] { 1 };
                if (isStandCompany)
                {
                    temp = new int[] { 1, 2 };
                }
                ShowStore(temp);
                FacTogText.color = Color.white;
                FacTogBG.color = ZFTools.BrandGreen;
            }
            else
            {
                FacTogText.color = new Color(0.3372549f, 0.3372549f, 0.3372549f);
                FacTogBG.color = Color.white;
            }
        });
    }

    /// <summary>
    /// 客户搜索回调
    /// </summary>
    /// <param name="data"></param>
    void SelecCallBack(ClientsResponseData data)
    {
        // Shows the chosen client's name and stores that client, stamped with the current customer
        // ID, as the current selection.
        customNameTxt.text = data.Name;
        saveCurClientDataJson(data);
    }

    public override void Open()
    {
        base.Open();
        if (D3UserData != null)
        {
            FacTogText.text = D3UserData.CompanyName;
        }
        int customId = (int)ZFTools.PersonIdentity;
        // The list reloads when the range type changed since the last open or no toggle is on. Setting isOn
        // false then true makes onValueChanged fire even if the toggle was already on.
        if (PCController.CurrentRangeType != CurShowRangeType || (!storeTog.isOn && !FacTog.isOn))
        {
            CurShowRangeType = PCController.CurrentRangeType;
            storeTog.isOn = false;
            storeTog.isOn = true;
        }
    }
    /// <summary>
    /// 刷新当前
    /// </summary>
    public void RefreshCurCustomer()
    {
        // Reloads the stored client and searches by its name; the label only changes if the search
        // returns a client with the same ID.
        clientData = ZFTools.GetCurSelectClientDataJsonStr();
        if (clientData != null && !string.IsNullOrEmpty(clientData.Name))
        {
            PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(),clientData.Name, SearchCallBack, 8, 1, "");
        }
    }
    /// <summary>
    /// 客户搜索回调
    /// </summary>
    /// <param name="state"></param>
    /// <param name="data"></param>
    void SearchCallBack(bool state, GetCustomerClientsData data)
    {
        // A destroyed Unity object compares equal to null, so this drops replies that arrive after
        // the panel is gone.
        if (this == null)
        {
            return;
        }
        if (data.IsOperationSuccess && ZFTools.IsCurrentScene(0) && data.Result.Items.Count > 0)
        {
            foreach (ClientsResponseData clientModel in data.Result.Items)
            {
                if (clientModel.ID == clientData.ID)
                {
                    customNameTxt.text = clientData.Name;
                    return;
                }
            }
        }
    }


    void saveCurClientDataJson(ClientsResponseData data)
    {
        clientData = data;
        clientData.CustomerID = ZFTools.GetCustomerID();
        ZFTools.SetCurSelectClientDataJsonStr(clientData);
    }

    public void ShowStore(int[] type)
    {
        // Every field is set again here, so a new scope always starts from page 1 whatever page
        // the pager left in the shared request.
        requestData.IsListCustomerAllSolutions = false;
        requestData.IsOlnyCustomerFavorite = false;
        requestData.IsOrderByDescending = true;
        requestData.SolutionName = "";

        requestData.LoginCustomerID = ZFTools.GetCustomerID();
        requestData.SolutionAuthorityTypes = type;
        requestData.Status = new int[] { 3 };
        requestData.OrderBy = 8;
        requestData.PageSize = 15;
        requestData.PageIndex = 1;
        Index = 1;
        PCController.pcController.personGetHouseLayoutSolutions(requestData, "STORE", GetSolutionLayoutCallBack);
    }

    void GetSolutionLayoutCallBack(bool state, GetHouseLayoutSolutionResponseResultData data)
    {
        // Drops replies once the panel is destroyed or hidden, since a hidden panel cannot start
        // the thumbnail coroutines.
        if (this == null || this.gameObject == null || !this.gameObject.activeSelf)
        {
            return;
        }
        if (data.IsOperationSuccess)
        {
            if (data.Result == null)
            {
                recordTxt.text = "没有加载到数据";
                return;
            }
            recordTxt.text = data.Result.RecordCount > 0 ? "" : "没有加载到数据";
            // Example: 31 records give 31 / 15 = 2.07, rounded up to 3 pages.
            pageCount = Mathf.CeilToInt((float)data.Result.RecordCount / 15);
            if (Index == 1)
            {
                pageController.ResetPageControllerState();
                // The page callback moves the shared request to the clicked page, stops thumbnail
                // loads still running for the old page, and sends the request again with this same
                // method as the reply handler.
                pageController.RefreshPageState(pageCount, (index) =>
                {
                    requestData.PageIndex = index;
                    Index = index;
                    foreach (var coroutine in _coroutines)
                    {
                        StopCoroutine(coroutine);
                    }
                    _coroutines.Clear();
                    PCController.pcController.personGetHouseLayoutSolutions(requestData, "STORE", GetSolutionLayoutCallBack);
                });
            }
            else
            {
                pageController.SetPageControllerState();
            }

            // Walks backwards because DestroyImmediate removes the child from the list at once;
            // inactive children are kept.
            for (int i = SolutionsParent.childCount - 1; i >= 0; i--)
            {
                if (SolutionsParent.transform.GetChild(i) != null && SolutionsParent.transform.GetChild(i).gameObject.activeSelf)
                {
                    DestroyImmediate(SolutionsParent.transform.GetChild(i).gameObject);
                }
            }
            StopAllCoroutines();
            foreach (GetHouseLayoutMutiData Solution in data.Result.Solutions)
            {
                // The click handler below captures this iteration's Solution, so each node opens
                // its own solution.
                SolutionStoreItemNode _solutionNode = Instantiate(SolutionPrefab, SolutionsParent).transform.GetComponent<SolutionStoreItemNode>();
                _solutionNode.name.text = Solution.SolutionName;
                if (!string.IsNullOrEmpty(Solution.SmallImageFullName))
                {
                    if (this.gameObject.activeSelf)
                    {
                        _coroutines.Add(StartCoroutine(SolutionStorePanelLoadTexture(Solution.SmallImageFullName, (RawImage)_solutionNode.image, _solutionNode.LoadingObj)));
                    }
                }
                _solutionNode.DePrice.text = "";
                _solutionNode.Price.text = "";

                // Null or zero amounts leave the text empty; for example 1299.5 shows as "¥
                // 1299.5".
                if (Solution.FurnitureAmount != null)
                {
                    double amount = (double)Solution.FurnitureAmount;
                    if (amount != 0)
                    {
                        _solutionNode.DePrice.text = "¥ " + ((double)Solution.FurnitureAmount).ToString();
                    }
                }
                if (Solution.CorssedFurnitureAmount != null)
                {
                    double amount = (double)Solution.CorssedFurnitureAmount;
                    if (amount != 0)
                    {
                        _solutionNode.Price.text = "¥ " + ((double)Solution.CorssedFurnitureAmount).ToString();
                    }
                }
                _solutionNode.Price.gameObject.SetActive(true);
                _solutionNode.clickBtn.onClick.AddListener(
               () =>
               {
                   // The details panel is shown at once, and GetSolutionLayoutDetialCallBack fills
                   // it when the detail reply arrives.
                   UIManger.Instance.OpenPanel<ViewSolutionsDetailsPanel>().Open();

                   PCController.pcController.personGetHouseLayoutSolutionDetails(ZFTools.GetCustomerID(), Solution.SolutionGUID, GetSolutionLayoutDetialCallBack);
                   this.id = Solution.SolutionID;
               }
               );
            }
        }
    }

    void GetSolutionLayoutDetialCallBack(bool state, GetHouseLayoutSolutionDetailReponseResultData data)
    {
        // Only fills the panel while scene 0 is current; the loading panel is closed on every
        // path.
        if (ZFTools.IsCurrentScene(0))
        {
            if (data.IsOperationSuccess)
            {
                if (data.Result == null)
                {
                    AlertGlobalTipPanel.Instance.ShowTipsMessgae("没有正确加载到样板间", 2.0f);
                    ZFTools.CloseLoadingPanel();
                    return;
                }
                UIManger.Instance.OpenPanel<ViewSolutionsDetailsPanel>().Initialize(data.Result, id, false);
            }
            else
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 3.0f);
            }
        }
        ZFTools.CloseLoadingPanel();
    }

    /// <summary>
    /// 设置图片使用mipmap
    /// </summary>
    IEnumerator SolutionStorePanelLoadTexture(string url, RawImage rawImage, GameObject LoadingObj)
    {
        //加载图片
        WWW www = new WWW(url);
        yield return www;
        if (this == null || this.gameObject == null || !this.gameObject.activeSelf || ZFTools.IsCurrentScene(1))
        {
            yield return null;
        }
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            Texture2D texture = ZFTools.SetTextureUseMipMap(www.texture);
            rawImage.texture = texture;
            // Scales the image to cover a 315 by 195 box while keeping its aspect ratio.
            Vector2 maxSize = new Vector2(315, 195);
            Vector2 result = maxSize;
            if (texture.width > texture.height)
            {
                // Example, 640 by 480: width 640 × 195 / 480 = 260 is under 315, so the next step
                // gives 315 by 195 × 315 / 260 = 236.25.
                result = new Vector2(texture.width * maxSize.y / texture.height, maxSize.y);
                if (result.x < maxSize.x)
                {
                    result = new Vector2(maxSize.x, result.y * maxSize.x / result.x);
                }
            }
            else
            {
                // Example, 300 by 300: 315 by 315, which already covers the 195 height, so it is
                // kept.
                result = new Vector2(maxSize.x, maxSize.x * texture.height / texture.width);
                if (result.y < maxSize.y)
                {
                    result = new Vector2(result.x * maxSize.y / result.y, maxSize.y);
                }
            }
            rawImage.GetComponent<RectTransform>().sizeDelta = result;
            if (LoadingObj != null)
            {
                LoadingObj.SetActive(false);
            }

        }
        // Runs after every thumbnail, whether or not it loaded.
        Resources.UnloadUnusedAssets();
    }
    public override void Close()
    {
        base.Close();
        // Turning the toggles off runs their listeners, which restore the inactive colours; with
        // both off, the next Open reloads the list.
        FacTog.isOn = false;
        storeTog.isOn = false;
        StopAllCoroutines();
        Index = 0;
        pageCount = 0;
    }
}
