/*
 * Runs an image search panel. Open shows a scaled preview of the picked image and uploads the
 * file, and the upload callback stores the server path and requests page 1. Each page of results
 * fills eight placeholder items named "page_slot" under ProductParent. Pages are requested one at
 * a time: beginLoad marks a request in flight, loadData maps each page number string to its
 * request, and loadCompletePages lists pages already filled. After each response the callback
 * calls loadOtherData to pick the next unfilled page, so the current page, its neighbours and any
 * queued pages are fetched in turn, while Close and the reset helpers clear this state and destroy
 * the generated items.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.UI;
public class ScanImagePanel : MonoBehaviour
{
    public Button CancelBtn;
    public RawImage scanSelectImage;
    public Button HandleBtn;
    public ScanImageHandlePanel Handlepanel;
    /// <summary>
    /// Scaled preview kept for the handle panel; it is set only when the image was not already a
    /// cut, so HandleBtn reopens the uncut picture.
    /// </summary>
    private Texture2D OriginTexture;
    private bool isCut;
    /// <summary>
    /// Becomes true when a response carries at least one product; it drives the no-data message in
    /// RecorMsg.
    /// </summary>
    private bool haveResult;
    public Text RecordText;
    public GameObject proLoadingImageGObj;
    public Transform ProductParent;
    public GameObject productPerfab;
    /// <summary>
    /// Scrolled vertically by 560 units per page in curDisplayPage; the children of its first child
    /// are destroyed on reset.
    /// </summary>
    public Transform parent;
    public Button nextBtn;
    public Button preBtn;
    public Text pageText;
    public GameObject pagePanel;
    public InputField gotoInput;

    /// <summary>
    /// Backing field; resetpage writes it directly, which skips the setter's scrolling, loading and
    /// cache clearing.
    /// </summary>
    private int displayPage;
    private int curDisplayPage
    {
        get { return displayPage; }
        set
        {
            // Shows the loading image while no placeholders exist yet, such as right after a
            // reset.
            if (ProductParent.transform.childCount == 0)
            {
                proLoadingImageGObj.SetActive(true);
            }
            // Valid page: remember it, reserve a loadData slot so loadOtherData can see it, and
            // scroll so page n sits at y = 560 * (n - 1), e.g. page 3 at 1120. Then refresh the
            // pager text and start loading.
            if (value > 0 && value <= PageCount)
            {
                displayPage = value;
                if (!loadData.ContainsKey(value.ToString()))
                {
                    loadData.Add(value.ToString(), null);
                }
                parent.localPosition = new Vector3(parent.localPosition.x, 560 * (displayPage - 1), parent.localPosition.z);
                SetPageIndex();
                PageIndexChange(displayPage);
            }
            else
            {
                // Out of range: a negative value becomes 0, while 0 or anything above PageCount
                // becomes PageCount. Both caches are cleared, so every page is requested again
                // later; DestroyExitPrefab relies on this branch by setting 0.
                if (value < 0)
                {
                    displayPage = 0;
                }
                else
                {
                    displayPage = PageCount;
                }
                loadData.Clear();
                loadCompletePages.Clear();
            }
            // Page 1 of several disables only previous, a middle page enables both, the last page
            // disables next, and a single page disables both. A page of 0 with PageCount above 0
            // matches no branch and leaves the buttons as they were.
            if (curDisplayPage == 1 && curDisplayPage < PageCount)
            {
                preBtn.interactable = false;
                nextBtn.interactable = true;
            }
            else if (curDisplayPage > 1 && curDisplayPage < PageCount)
            {
                preBtn.interactable = true;
                nextBtn.interactable = true;
            }
            else if (curDisplayPage == PageCount)
            {
                if (curDisplayPage <= 1)
                {
                    preBtn.interactable = false;
                    nextBtn.interactable = false;
                }
                else
                {
                    preBtn.interactable = true;
                    nextBtn.interactable = false;
                }
            }
        }
    }
    private int pageCount;
    public int PageCount
    {
        get { return pageCount; }
        private set
        {
            // Stores the raw count, but the label shows at least 1: a count of 0 stores 0,
            // displays "/1页" and disables both buttons.
            pageCount = value;
            if (value <= 1)
            {
                value = 1;
                preBtn.interactable = false;
                nextBtn.interactable = false;
            }
            else if (curDisplayPage == 1 && curDisplayPage < value)
            {
                preBtn.interactable = false;
                nextBtn.interactable = true;
            }
            else if (curDisplayPage > 1 && curDisplayPage < value)
            {
                preBtn.interactable = true;
                nextBtn.interactable = true;
            }
            else if (curDisplayPage == value)
            {
                preBtn.interactable = true;
                nextBtn.interactable = false;
            }
            pageText.text = string.Format("/{0}页", value).ToString();
            // Leaves the goto box alone while the user is typing in it.
            if (!gotoInput.isFocused)
            {
                gotoInput.text = curDisplayPage.ToString();
            }
        }
    }
    //跳转页码按钮
    private void JumpPageBtnState(bool left, bool right)
    {
        preBtn.interactable = left;
        nextBtn.interactable = right;
    }
    /// <summary>
    /// Refreshes the "/N页" label and the goto box. The this == null test uses Unity's overloaded
    /// equality, so the method also returns for a destroyed component; an inactive panel is skipped
    /// as well.
    /// </summary>
    private void SetPageIndex()
    {
        if (this == null || this.gameObject == null || !this.gameObject.activeSelf)
        {
            return;
        }
        pageText.text = string.Format("/{0}页", PageCount);
        if (gotoInput != null)
        {
            if (!gotoInput.isFocused)
            {
                gotoInput.text = curDisplayPage.ToString();
            }
        }
    }
    /// <summary>
    /// Ensures page index has placeholders and a request object. When callAPI is true it sends the
    /// request, or moves on through loadOtherData if the page is already filled. Page 1
    /// placeholders are made in Productcallback once its response returns.
    /// </summary>
    private void PageIndexChange(int index, bool callAPI = true)
    {
        if (index != 1)
        {
            createDefGObj(index);
        }
        object data = null;
        if (loadData.ContainsKey(index.ToString()))
        {
            data = loadData[index.ToString()];
        }
        // No request stored yet, either absent or reserved as null: build one for eight products
        // per page using the server path saved after upload. Remove before Add avoids the
        // duplicate-key exception of Dictionary.Add.
        if (data == null)
        {
            GetProductsByImageRequestData datas = new GetProductsByImageRequestData();
            datas.SearchImagePath = scanPath;
            datas.CustomerID = ZFTools.GetCustomerID();
            datas.IsProductPortal = false;
            datas.PurposeType = 0;
            datas.PageIndex = index;
            datas.PageSize = 8;
            datas.OrderByType = 2;
            datas.isShowIn3D = true;
            datas.IsOnlyPendingProductModelTest = false;
            datas.IsDescending = false;
            loadData.Remove(index.ToString());
            loadData.Add(index.ToString(), datas);
            data = loadData[index.ToString()];
        }
        if (callAPI)
        {
            // Only one request runs at a time. A call made while beginLoad is set sends nothing,
            // but the page stays in loadData for loadOtherData to reach after the running
            // response.
            if (!beginLoad && !loadCompletePages.Contains(index.ToString()))
            {
                beginLoad = true;
                PCController.pcController.personGetProductsByImage(data as GetProductsByImageRequestData, Productcallback);
            }
            else
            {
                if (!beginLoad && loadCompletePages.Contains(index.ToString()))
                {
                    loadOtherData(index.ToString());
                }
            }
        }
    }
    /// <summary>
    /// Chooses at most one page to fetch, in this order: the current page, the next page if its
    /// number is below PageCount, the previous page, then the first loadData key not yet filled.
    /// Each fetch ends in Productcallback, which calls back here, so the chain runs until every key
    /// is filled or a request fails. Example: on page 3 of 6 with page 3 filled, page 4 is
    /// requested next, then page 2.
    /// </summary>
    private void loadOtherData(string loadedPageNum)
    {
        if (loadData.Count > 0)
        {
            if (!loadCompletePages.Contains(curDisplayPage.ToString()))
            {
                PageIndexChange(curDisplayPage);
                return;
            }
            else
            {
                if (!loadCompletePages.Contains((curDisplayPage + 1).ToString()) && ((curDisplayPage + 1) < PageCount))
                {
                    PageIndexChange(curDisplayPage + 1);
                    return;
                }
                else if ((curDisplayPage - 1) > 0)
                {
                    if (!loadCompletePages.Contains((curDisplayPage - 1).ToString()))
                    {
                        PageIndexChange(curDisplayPage - 1);
                        return;
                    }
                }
            }
            // Fallback to the first unfilled key; break keeps it to one request, since
            // PageIndexChange sets beginLoad when it sends.
            foreach (string key in loadData.Keys)
            {
                if (!string.IsNullOrEmpty(key))
                {
                    if (!loadCompletePages.Contains(key))
                    {
                        PageIndexChange(int.Parse(key));
                        break;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Server path of the uploaded image, set in personUploadFilesCallback and copied into every
    /// page request.
    /// </summary>
    private string scanPath = "";
    //图片搜索
    private void Productcallback(bool isSuceess, GetProductDetailsResponseData data)
    {
        // Responses are ignored while that scene is current; nothing below runs, including the
        // reset of beginLoad.
        if (ZFTools.IsCurrentScene(SceneEnum.L基础场景))
        {
            return;
        }
        if (data != null && data.Result != null && data.Result.Products != null && data.Result.Products.Count > 0)
        {
            haveResult = true;
        }
        proLoadingImageGObj.SetActive(false);
        RecorMsg(haveResult == true ? 1 : 0);
        // The page number comes back in userInfoStr as "page_total", so "3_42" gives "3"; without
        // userInfoStr the page is "0".
        string pagenum = "0";
        if (!string.IsNullOrEmpty(data.userInfoStr))
        {
            string[] userInfos = data.userInfoStr.Split('_');
            if (userInfos.Length >= 2)
            {
                pagenum = userInfos[0];
                string productTotal = userInfos[1];
            }
            else
            {
                pagenum = userInfos[0];
            }
        }
        // Placeholders for page 1 (or 0) are created here rather than in PageIndexChange.
        if (int.Parse(pagenum) <= 1)
        {
            createDefGObj(int.Parse(pagenum));
        }
        if (isSuceess == true && data.IsOperationSuccess == true && data.Result.Products.Count >= 0)
        {
            if (!loadCompletePages.Contains(pagenum))
            {
                // A page is filled once, and only if a request is still registered for it; a
                // response for a page whose entry a reset removed changes nothing.
                if (loadData.ContainsKey(pagenum))
                {
                    if (loadData[pagenum] != null)
                    {
                        loadCompletePages.Add(pagenum);
                        pagePanel.SetActive(true);
                        // Eight products per page, rounded up: a RecordCount of 42 gives 42 / 8 =
                        // 5.25, so 6 pages.
                        PageCount = Mathf.CeilToInt(data.Result.RecordCount / (float)8);
                        //更新数据到本地
                        PCDatabase.pcDatabase.insertProductByServiceResponseDatas(data.Result.Products, false);
                        bool isshow = true;
                        isshow = PCController.DisplayLogoOnDesign;
                        // Fills this page's eight slots by name; slots past the returned product
                        // count are hidden, so 5 products hide slots 5 to 7.
                        for (int i = 0; i < 8; i++)
                        {
                            GameObject product = null;
                            if (ProductParent.Find(pagenum + "_" + i.ToString()) != null)
                            {
                                product = ProductParent.Find(pagenum + "_" + i.ToString()).gameObject;
                                if (i < data.Result.Products.Count)
                                {
                                    // These two children are renamed to the product ID and the
                                    // button image URL, so the names themselves hold those values.
                                    product.transform.Find("recordID").Find("ID").name = data.Result.Products[i].ID.ToString();
                                    product.transform.Find("recordID").Find("ButtonImageUrl").name = data.Result.Products[i].ButtonImageUrl;
                                    Image img = product.transform.Find("Image").GetComponent<Image>();
                                    if (data.Result.Products[i].ButtonImageUrl != null && this.gameObject.activeSelf)
                                    {
                                        DownLoadUIManger.Instance.DownLoadTexture(data.Result.Products[i].ButtonImageUrl, img, data.Result.Products[i].ID.ToString());
                                    }
                                    if (isshow)
                                    {
                                        // The company logo is shown only when logo display is on
                                        // and a logo file exists at the local path.
                                        string path = ZFTools.GetLogoPath(data.Result.Products[i].ProductCompanyID.ToString());
                                        if (!string.IsNullOrEmpty(path) && ZFTools.isExit(path))
                                        {
                                            Transform logoimg = product.transform.Find("logo").Find("logo");
                                            logoimg.gameObject.SetActive(true);
                                            Texture tx = ZFTools.ReadTexture(path);
                                            if (tx != null)
                                            {
                                                logoimg.GetComponent<RawImage>().texture = tx;
                                                tx.filterMode = FilterMode.Trilinear;
                                                int imgWidth = tx.width;
                                                int imgHeight = tx.height;
                                                float tagetWidth = 72;
                                                float tagetHeight = 20;
                                                // Fits the logo inside 72 by 20 while keeping its
                                                // aspect ratio. A 200 by 100 logo would be 36 high
                                                // at width 72, so it becomes 40 by 20; a 400 by 50
                                                // logo becomes 72 by 9.
                                                if ((tagetWidth / imgWidth) * imgHeight > tagetHeight)
                                                {
                                                    logoimg.GetComponent<RectTransform>().sizeDelta = new Vector2((tagetHeight / imgHeight) * imgWidth, tagetHeight);
                                                }
                                                else
                                                {
                                                    logoimg.GetComponent<RectTransform>().sizeDelta = new Vector2(tagetWidth, (tagetWidth / imgWidth) * imgHeight);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            product.transform.Find("logo").gameObject.SetActive(false);
                                        }
                                    }
                                    else
                                    {
                                        product.transform.Find("logo").gameObject.SetActive(false);
                                    }
                                    // The mutiMat marker is shown only for products flagged
                                    // IsMiniVersion.
                                    GameObject gOActiveBg = product.transform.Find("mutiMat").gameObject;
                                    gOActiveBg.SetActive(false);
                                    if (data.Result.Products[i].IsMiniVersion == true)
                                    {
                                        gOActiveBg.SetActive(true);
                                    }
                                    DragProductItem itemData = product.GetComponent<DragProductItem>();
                                    if (itemData == null)
                                    {
                                        itemData = product.AddComponent<DragProductItem>();
                                    }
                                    itemData.ID = data.Result.Products[i].ID;
                                    itemData.canShow = data.Result.Products[i].CanShow;
                                    itemData.guid = "";
                                    // Products that cannot be shown are greyed to 143/255 on each
                                    // colour channel.
                                    product.transform.Find("Image").GetComponent<Image>().color = (itemData.canShow) ? (new Color(255 / 255f, 255 / 255f, 255 / 255f, 255 / 255f)) : (new Color(143 / 255f, 143 / 255f, 143 / 255f, 1));
                                    product.transform.Find("Tip").GetComponent<MouseEnterOrExit>().ShowObject = BiggerShow;

                                    string texName = null;
                                    string price = null;
                                    // Tip defaults when size or material are missing; brand and
                                    // price stay null when the brand is empty or the price is not
                                    // above 0.
                                    string size = "尺寸: 无";
                                    string texture = "材质说明: 无"; //texture材质库说明


                                    if (!string.IsNullOrEmpty(data.Result.Products[i].BrandName))
                                    {
                                        texName = "品牌:" + data.Result.Products[i].BrandName;
                                    }
                                    if (data.Result.Products[i].DefaultFinallyPrice > 0)
                                    {
                                        price = "¥" + data.Result.Products[i].DefaultFinallyPrice.ToString();
                                    }
                                    // Size text is shown only when length, width and height are
                                    // all 0 or more.
                                    if (data.Result.Products[i].ModelLength >= 0 && data.Result.Products[i].ModelWidth >= 0 && data.Result.Products[i].ModelHeight >= 0)
                                    {
                                        size = string.Format("尺寸: {0}*{1}*{2}", data.Result.Products[i].ModelLength, data.Result.Products[i].ModelWidth, data.Result.Products[i].ModelHeight);
                                    }
                                    if (!string.IsNullOrEmpty(data.Result.Products[i].MeterialDescription)) //texture材质库说明
                                    {
                                        texture = "材质说明:" + data.Result.Products[i].MeterialDescription;
                                    }
                                    // The test button is turned on only for model testers, and
                                    // only on products whose ModelQCStatus is 0.
                                    if (ZFTools.IsProductModerTester && (data.Result.Products[i].ModelQCStatus == 0))
                                    {
                                        if (product.transform.GetComponent<ShowProductTip>() != null)
                                        {
                                            product.transform.GetComponent<ShowProductTip>().showTestBtn = true;
                                        }
                                    }
                                    product.transform.Find("Tip").GetComponent<MouseEnterOrExit>().imageUrl = data.Result.Products[i].ImageURL;
                                    product.transform.Find("Tip").GetComponent<MouseEnterOrExit>().SetObj(data.Result.Products[i].ID.ToString(), data.Result.Products[i].Name, texName, price, size, texture);
                                }
                                else
                                {
                                    product.SetActive(false);
                                }
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // Failed request: the page is not marked filled, so the loading chain stops here and
            // the page is requested again the next time it is shown.
            PCController.pcController.showAlertMessage(data.ErrorMessage, 3);
            PCExampleClass desginJumptoExample = new PCExampleClass();
            desginJumptoExample.UploadAppDiagnosisForError("ScanImagePanel - Productcallback ErrorMessage: " + data.ErrorMessage); //改为后台记录
        }
        SetPageIndex();
        // Cleared before loadOtherData so that the next PageIndexChange is allowed to send.
        beginLoad = false;
        if (loadCompletePages.Contains(pagenum))
        {
            loadOtherData(pagenum);
        }
    }

    private void RecorMsg(int count)
    {
        if (count <= 0)
        {
            RecordText.text = "目前暂无数据";
        }
        else
        {
            RecordText.text = "";
        }
    }
    public GameObject BiggerShow;

    /// <summary>
    /// Box size of the on-screen preview for the selected image.
    /// </summary>
    Vector2 maxVec = new Vector2(150, 150);
    /// <summary>
    /// Target length of the longer side when the picked texture is rescaled.
    /// </summary>
    private int maxNum = 450;
    /// <summary>
    /// Page numbers, as strings, whose results have already been applied to the slots.
    /// </summary>
    private List<string> loadCompletePages = new List<string>();
    /// <summary>
    /// Maps a page number string to its request; null means the slot is reserved but no request has
    /// been built yet.
    /// </summary>
    private Dictionary<string, object> loadData = new Dictionary<string, object>();
    /// <summary>
    /// True while a search request is in flight.
    /// </summary>
    private bool beginLoad = false;
    private string URL = "";
    /// <summary>
    /// 预先创建指定的个数
    /// </summary>
    private void createDefGObj(int pageNum, bool setActiveFalse = false)
    {
        // Creates the eight placeholders of a page, named like "2_0" to "2_7", and skips names
        // that already exist, so repeated calls add nothing.
        for (int i = 0; i < 8; i++)
        {
            if (ProductParent != null && ProductParent.gameObject != null && ShareMethods.GetSubGameObjectBySubName(ProductParent.gameObject, pageNum.ToString() + "_" + i.ToString()) == null)
            {
                GameObject ggg = GameObject.Instantiate(productPerfab, ProductParent);
                ggg.name = pageNum.ToString() + "_" + i.ToString();
                ggg.transform.localEulerAngles = Vector3.zero;
                ggg.transform.localScale = Vector3.one;
                if (setActiveFalse)
                {
                    ggg.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// 删除已经生成的product预制物
    /// </summary>
    private void DestroyExitPrefab()
    {
        // Clears all paging state and scrolls to the top before the items are removed.
        StopAllCoroutines();
        beginLoad = false;
        loadData.Clear();
        loadCompletePages.Clear();
        parent.localPosition = new Vector3(parent.localPosition.x, 0, parent.localPosition.z);
        // Setting 0 takes the out-of-range branch: the page becomes PageCount, which Open has just
        // set to 1, and the caches are cleared again.
        curDisplayPage = 0;
        if (ProductParent.childCount > 0)
        {
            for (int i = ProductParent.childCount - 1; i >= 0; i--)
            {
                // DestroyImmediate removes the items at once, so placeholders created right
                // afterwards under the same names are not mistaken for existing ones by
                // createDefGObj or Find.
                DestroyImmediate(ProductParent.GetChild(i).gameObject);
            }
        }
        // These children are removed with Destroy, which takes effect at the end of the frame.
        for (int i = parent.GetChild(0).childCount - 1; i >= 0; i--)
        {
            Destroy(parent.GetChild(0).GetChild(i).gameObject);
        }
    }
    /// <summary>
    /// Full reset used by Close: teardown, a page count of 1, and page 1 written to the backing
    /// field so no request is triggered.
    /// </summary>
    private void resetpage()
    {
        DestroyExitPrefab();
        PageCount = 1;
        loadData.Clear();
        loadCompletePages.Clear();
        displayPage = 1;
        SetPageIndex();
    }
    void Start()
    {
        CancelBtn.onClick.AddListener(() =>
        {
            Close();
        });
        HandleBtn.onClick.AddListener(() =>
        {
            if (OriginTexture != null)
            {
                Handlepanel.Open(OriginTexture);
            }
        });

        nextBtn.onClick.AddListener(() =>
        {
            // Goes through the setter, which scrolls to and loads the page; stepping past either
            // end falls into its out-of-range branch.
            curDisplayPage++;
        });
        preBtn.onClick.AddListener(() =>
        {
            curDisplayPage--;
        });
        gotoInput.onEndEdit.AddListener((string str) =>
        {
            // Unparseable text leaves page at 0, which fails the range check and shows the alert.
            int.TryParse(gotoInput.text, out int page);
            if (page >= 1 && page <= PageCount)
            {
                // Before jumping to a page that has no request, requests are registered without
                // sending for the pages on the way: from the current page up to the target, or
                // from 1 when going back. This creates their placeholders in page order and gives
                // loadOtherData those pages to fetch later.
                if (!loadData.ContainsKey(page.ToString()))
                {
                    if (curDisplayPage < page)
                    {
                        for (int i = curDisplayPage; i <= page; i++)
                        {
                            PageIndexChange(i, false);
                        }
                    }
                    else
                    {
                        for (int i = 1; i <= page; i++)
                        {
                            PageIndexChange(i, false);
                        }
                    }
                }
                curDisplayPage = page;
            }
            else
            {
                PCController.pcController.showAlertMessage("请输入正确页码", 3);
            }
        });
    }
    /// <summary>
    /// Shows the panel for a picked image file at url and starts the upload whose callback begins
    /// the search. With an empty url or a null texture, the reset and preview are skipped and the
    /// upload uses the stored URL; after Close that URL is empty, so the file check fails and the
    /// panel closes again.
    /// </summary>
    public void Open(string url, Texture2D texture, bool iscut = false)
    {
        RecordText.text = "";
        isCut = iscut;
        if (!string.IsNullOrEmpty(url) && texture != null)
        {
            this.URL = url;
            // PageCount is set before DestroyExitPrefab so that its curDisplayPage = 0 lands on
            // page 1.
            PageCount = 1;
            DestroyExitPrefab();
            // Off first if still sliding out, so its opening slide runs again.
            if (!GetComponent<PanelMoveXEvent>().IsOpen)
                this.gameObject.SetActive(false);
            this.gameObject.SetActive(true);
            RectTransform scanSelectImageTrans = scanSelectImage.GetComponent<RectTransform>();
            // Fits the preview into 150 by 150 and rescales the texture so its longer side is 450:
            // a 900 by 600 image gets a 150 by 100 box and a 450 by 300 texture.
            if (texture.width > texture.height)
            {
                scanSelectImageTrans.sizeDelta = new Vector2(maxVec.x, texture.height * (maxVec.x / texture.width));
                texture = ShareMethods.shareMethods.ScaleTexture(texture, this.maxNum, texture.height * this.maxNum / texture.width);
            }
            else
            {
                scanSelectImageTrans.sizeDelta = new Vector2(texture.width * (maxVec.y / texture.height), maxVec.y);
                texture = ShareMethods.shareMethods.ScaleTexture(texture, texture.width * this.maxNum / texture.height, this.maxNum);
            }
            if (!isCut)
            {
                OriginTexture = texture;
            }
            scanSelectImage.texture = texture;
        }
        string name = Path.GetFileName(URL);
        if (File.Exists(URL) && !string.IsNullOrEmpty(name))
        {
            PCController.pcController.personUploadFiles(URL, name, this.personUploadFilesCallback);
        }
        else
        {
            ZFTools.AlertTips("图片文件不存在，请重新选择图片", 1);
            this.Close();
        }
    }
    /// <summary>
    /// On success with at least one uploaded file, the server path becomes the search path and page
    /// 1 is requested. Otherwise a retry dialog re-uploads the same file with this same callback,
    /// and cancelling closes the panel.
    /// </summary>
    private void personUploadFilesCallback(bool n, UploadFilesReponseData tempData)
    {
        if (n == true && tempData.IsOperationSuccess == true)
        {
            if (tempData.Result.Count > 0)
            {
                if (isCut)
                {
                    // A cut image was saved as ScanImg.png in the save folder; it is deleted once
                    // uploaded.
                    ZFTools.DeleteAssetsFile(ZFTools.GetWindowsSaveFilePath() + "ScanImg.png");
                }
                GetProductsByImageRequestData searchImage = new GetProductsByImageRequestData();
                scanPath = tempData.Result[0].ServerPathInfo;
                searchImage.SearchImagePath = scanPath;
                searchImage.CustomerID = ZFTools.GetCustomerID();
                searchImage.IsProductPortal = false;
                searchImage.PurposeType = 0;
                searchImage.PageIndex = 1;
                searchImage.PageSize = 8;
                searchImage.OrderByType = 2;
                searchImage.isShowIn3D = true;
                searchImage.IsOnlyPendingProductModelTest = false;
                searchImage.IsDescending = false;
                // Page 1's request is registered before the setter runs, so the setter's
                // PageIndexChange(1) finds it and sends it.
                loadData.Remove("1");
                loadData.Add("1", searchImage);

                curDisplayPage = 1;
            }
            else
            {
                GlobalAlterPanel.Instance.Open("图片上传失败，是否重试？", "取消", "确定", "", (bool isFix) =>
                  {
                      if (isFix)
                      {
                          string name1 = Path.GetFileName(URL);
                          if (File.Exists(URL) && !string.IsNullOrEmpty(name1))
                          {
                              PCController.pcController.personUploadFiles(URL, name1, this.personUploadFilesCallback);
                          }
                          else
                          {
                              ZFTools.AlertTips("图片文件不存在，请重新选择图片", 1);
                              this.Close();
                          }
                      }
                      else
                      {
                          this.Close();
                      }
                  });
            }
        }
        else
        {
            GlobalAlterPanel.Instance.Open("图片上传失败，是否重试？", "取消", "确定", "", (bool isFix) =>
            {
                if (isFix)
                {
                    string name1 = Path.GetFileName(URL);
                    if (File.Exists(URL) && !string.IsNullOrEmpty(name1))
                    {
                        PCController.pcController.personUploadFiles(URL, name1, this.personUploadFilesCallback);
                    }
                    else
                    {
                        ZFTools.AlertTips("图片文件不存在，请重新选择图片", 1);
                        this.Close();
                    }
                }
                else
                {
                    this.Close();
                }
            });
        }
    }
    /// <summary>
    /// Resets paging and destroys the items, slides the panel out and drops the preview and crop
    /// state. It then closes the handle panel, unloads unused assets and forces a garbage
    /// collection so the dropped textures can be released.
    /// </summary>
    public void Close()
    {
        resetpage();
        RecordText.text = "";
        this.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
        scanSelectImage.texture = null;
        isCut = false;
        URL = "";
        Handlepanel.Close();
        Resources.UnloadUnusedAssets();
        System.GC.Collect();

    }

}
