/*
 * Shows one saved layout solution. Initialize takes the server detail response, fills the name,
 * product count, trial notice and favourite state, and queues every image with a non-empty URL.
 * CallbackOpen then starts the downloads and fills a reusable pool of product rows. Images land in
 * insetsTextureList, keyed by URL, and the PageIndex setter draws the current page. Buttons wired
 * once in Init run permission checks first. Close and CloseWithActive empty the caches and reset
 * paging, which the next Initialize relies on because it only appends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using ZXing;
using ZXing.QrCode;

public class ViewSolutionsDetailsPanel : UIView
{
    public Button closeBtn;

    public Button favrioutnBtn;

    public Button enterBtn;

    public Button saveAsBtn;

    public RawImage solutionImage;

    public Button ShowPanoBtn;
    public Text ShowPannoText;

    /// <summary>
    /// 方案图片列表
    /// </summary>
    public List<BuildingImages> imagesList = new List<BuildingImages>();

    public Button leftBtn;

    public Button rightBtn;

    public GameObject furPrefab;

    public Transform parent;

    public GameObject mask;

    /// <summary>
    /// Id passed to Initialize; forwarded to OpenExistingDesign and ChangePhotoPanel.
    /// </summary>
    private int solutionID;

    private string jsonValue;

    private List<ProductNode> _nodeList;

    private bool editorState;

    public Sprite favrioutSprite;
    public Sprite unFavrioutSprite;

    private Image favrioutImage;
    private GetHouseLayoutSolutionDetailReponseData Result { get; set; }

    public Text NameText;
    public Text ProductNum;

    public UnityEngine.UI.Button EditBtn;
    public UnityEngine.UI.Button solutionImageBtn;
    public UnityEngine.UI.Button BiggerBtn;
    public UnityEngine.UI.Button DeleteBtn;

    public GameObject TimeRemaingTip;
    public Text TimeRemaingText;

    /// <summary>
    /// Lazily finds the child named "Image" under the favourite button and caches it.
    /// </summary>
    public Image FavrioutImage
    {
        get
        {
            if (favrioutImage == null)
            {
                favrioutImage = favrioutnBtn.transform.Find("Image").GetComponent<Image>();
            }

            return favrioutImage;
        }
    }

    private int pageIndex;

    /// <summary>
    /// Number of queued images; set from imagesList.Count in Initialize and reset to 0 in
    /// CloseWithActive.
    /// </summary>
    public int PageCount;
    /// <summary>
    /// Mirrors the server's favourite flag; Initialize writes it directly so no request is sent.
    /// </summary>
    private bool favrioutSate = false;
    private int timeRemaing = 10;// 体验期剩余天数
    /// <summary>
    /// Thumbnail URLs handed to the downloader, kept so CloseWithActive can ask it to drop them.
    /// </summary>
    private List<string> loadedSmallImage = new List<string>();

    public Texture2D defalutTex;
    Vector2 maxVec = new Vector2(983f, 740.48f);     // 当方案图横向长时压缩宽度的最大值

    [HideInInspector]
    public int PageIndex
    {
        get { return pageIndex; }
        // Clamps the page, updates the arrows and redraws from the cache. GetSmallTextrue runs it
        // again when a download arrives, so it must cope with entries that are still null.
        private set
        {
            // Cleared first, so a page whose image is not cached yet shows nothing instead of the
            // previous page.
            solutionImage.texture = null;
            if (value >= PageCount)
            { value = PageCount; }
            if (value <= 0)
            { value = 0; }

            // Example: with PageCount 3 and value 2, the left arrow shows and the right one hides;
            // with value 0 only the right arrow shows.
            ButtonState(value > 0, value + 1 < PageCount);
            pageIndex = value;

            TempIndex = value;
            if (imagesList.Count > 0)
            {
                // Draws only when the page's full or small URL has a cache entry. Initialize
                // creates a null entry for each queued image.
                if (imagesList.Count > value
                    && (insetsTextureList.ContainsKey(imagesList[value].ImageURL)
                        || insetsTextureList.ContainsKey(imagesList[value].SmallImageURL)))
                {
                    // Types 3 and 5 are drawn from the small image and get the panorama button.
                    // Every other type is drawn from the full image with the enlarge button.
                    if (imagesList[value].Type == 3 || imagesList[value].Type == 5)
                    {
                        if (!string.IsNullOrEmpty(imagesList[value].SmallImageURL)
                            && insetsTextureList[imagesList[value].SmallImageURL] == null)
                        {
                            // The mask stays up while the cache entry is still null, meaning the
                            // download has not arrived.
                            mask.SetActive(true);
                        }
                        else
                        {
                            mask.SetActive(false);
                        }

                        if (!string.IsNullOrEmpty(imagesList[value].SmallImageURL))
                        {
                            solutionImage.texture = insetsTextureList[imagesList[value].SmallImageURL];

                            // Old listeners are removed before a new one is added, so the button
                            // never carries handlers from earlier pages.
                            ShowPanoBtn.onClick.RemoveAllListeners();
                            ShowPanoBtn.gameObject.SetActive(false);
                            ShowPannoText.text = "";

                            BiggerBtn.gameObject.SetActive(true);
                        }

                        if (imagesList[value].Type == 3)
                        {
                            ShowPanoBtn.gameObject.SetActive(true);
                            ShowPannoText.text = "浏览360°全景图";

                            BiggerBtn.gameObject.SetActive(false);

                            // The lambda captures this setter's value, so the handler opens the
                            // page it was created for.
                            ShowPanoBtn.onClick.AddListener(() => { OpenPano(imagesList[value].ImageURL, imagesList[value].GUID); });
                        }
                        else if (imagesList[value].Type == 5)
                        {
                            ShowPanoBtn.gameObject.SetActive(true);
                            ShowPannoText.text = "浏览360°全屋漫游";

                            BiggerBtn.gameObject.SetActive(false);

                            ShowPanoBtn.onClick.AddListener(() => { OpenPano(imagesList[value].ImageURL, imagesList[value].GUID); });
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(imagesList[value].ImageURL) && insetsTextureList[imagesList[value].ImageURL] == null)
                        {
                            mask.SetActive(true);
                        }
                        else
                        {
                            mask.SetActive(false);
                        }

                        if (!string.IsNullOrEmpty(imagesList[value].ImageURL))
                        {
                            solutionImage.texture = insetsTextureList[imagesList[value].ImageURL];

                            ShowPanoBtn.onClick.RemoveAllListeners();
                            ShowPanoBtn.gameObject.SetActive(false);
                            ShowPannoText.text = "";

                            BiggerBtn.gameObject.SetActive(true);
                        }
                    }

                    var SolutionRect = solutionImage.transform.GetComponent<RectTransform>();

                    // Fits the image into maxVec while keeping its aspect ratio. Example: a
                    // 2000x1000 texture gets 983 by 491.5; an 800x1200 one gets about 493.65 by
                    // 740.48.
                    if (solutionImage.texture != null)
                    {
                        if (solutionImage.texture.width > solutionImage.texture.height)
                        {
                            SolutionRect.sizeDelta = new Vector2(maxVec.x, solutionImage.texture.height * (maxVec.x / solutionImage.texture.width));
                        }
                        else
                        {
                            SolutionRect.sizeDelta = new Vector2(solutionImage.texture.width * (maxVec.y / solutionImage.texture.height), maxVec.y);
                        }
                    }
                }
            }
            else
            {
                mask.SetActive(false);
            }
        }
    }

    /// <summary>
    /// A URL not ending in .png or .jpg is treated as a ready link and opened at once. An image URL
    /// is first sent to personRenderHousePanorama, and the link it returns is shown as a QR code
    /// and opened in the browser.
    /// </summary>
    private void OpenPano(string imageUrl, string imageGuid)
    {
        if (!imageUrl.ToLower().EndsWith(".png") && !imageUrl.ToLower().EndsWith(".jpg"))
        {
            if (Result != null)
            {
                // The QR code is shown before the browser attempt, so the user still has it if
                // opening fails.
                QrCodeManger.Instance.InitializeQC(imageUrl, Result.Name);
            }
            else
            {
                QrCodeManger.Instance.InitializeQC(imageUrl, "");
            }
            OpenWithBrowser(imageUrl);
            return;
        }

        var bodyData = new RenderHousePanoramaRequestData
        {
            RoomGUID = "",
            SolutionGUID = "",
            ImageGUID = imageGuid,
            ImageURL = imageUrl,
        };
        // The loading panel is closed in the callback, whatever the outcome.
        ZFTools.OpenLoadingPanel("正在生成链接,请稍候...");

        if (bodyData == null)
        {
            ZFTools.CloseLoadingPanel();
        }
        else
        {
            PCController.pcController.personRenderHousePanorama(bodyData, (isSuccess, data) =>
                {
                    ZFTools.CloseLoadingPanel();
                    if (isSuccess && data.IsOperationSuccess)
                    {
                        if (Result != null)
                        {
                            QrCodeManger.Instance.InitializeQC(data.Result, Result.Name);
                        }
                        else
                        {
                            QrCodeManger.Instance.InitializeQC(data.Result, "");
                        }
                        OpenWithBrowser(data.Result);
                    }
                    else
                    {
                        ZFTools.AlertTips("生成失败" + data.ErrorMessage);
                    }
                }
            );
        }
    }


    /// <summary>
    /// Only absolute http or https URIs reach Process.Start. Anything else, or an exception while
    /// starting the process, ends in an alert asking the user to scan the QR code instead.
    /// </summary>
    private void OpenWithBrowser(string url)
    {
        Uri uri;
        if (!Uri.TryCreate(url, UriKind.Absolute, out uri)
            || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
        {
            ZFTools.AlertTips("浏览器打开全景图失败，请扫描二维码查看");
            return;
        }

        try
        {
            System.Diagnostics.Process.Start(uri.AbsoluteUri);
        }
        catch (Exception e)
        {
            ZFTools.AlertTips("浏览器打开全景图失败，请扫描二维码查看");
        }
    }

    public bool FavrioutState
    {
        get { return favrioutSate; }
        private set
        {
            // Setting the same value returns early, so no request is sent.
            if (value == favrioutSate)
            {
                return;
            }
            // favrioutSate changes right away. The icon and label change only when the server call
            // reports success.
            ZFTools.RoomSolutionState(value, Result.GUID, n =>
            {
                if (n)
                {
                    FavrioutImage.sprite = value ? favrioutSprite : unFavrioutSprite;
                    favrioutnBtn.GetComponentInChildren<Text>().text = value ? "已收藏" : "收藏";
                }
            });
            favrioutSate = value;
        }
    }

    /// <summary>
    /// Wires every button once. Initialize and Close change only visibility and data, so these
    /// listeners are never removed.
    /// </summary>
    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            // OpenPanel returns the CustomDetailsPanel; when its object is active, its Open is
            // called again before this panel closes.
            if (UIManger.Instance.OpenPanel<CustomDetailsPanel>().gameObject.activeSelf)
            {
                UIManger.Instance.OpenPanel<CustomDetailsPanel>().Open();
            }
            Close();
        });

        enterBtn.onClick.AddListener(() =>
        {
            if (NoPermission)
            {
                NoPermissionPanel.Instance.Open(1);
                return;
            }
            To3DScenceClick(0);
        });

        saveAsBtn.onClick.AddListener(() =>
        {
            // Non-VIP users may save a copy only while below a solution count: 10 for the YeZhu
            // identity, 3 for others. Example: a non-VIP, non-YeZhu user with 3 solutions gets the
            // no-permission panel in mode 0.
            if (!ZFTools.IsVip)
            {
                if (ZFTools.PersonIdentity == CustomerIdentity.YeZhu)
                {
                    if (ZFTools.getSolutionNum() >= 10)
                    {
                        NoPermissionPanel.Instance.Open(0);
                    }
                    else
                    {
                        To3DScenceClick(1);
                    }
                }
                else
                {
                    if (ZFTools.getSolutionNum() >= 3)
                    {
                        NoPermissionPanel.Instance.Open(0);
                    }
                    else
                    {
                        To3DScenceClick(1);
                    }
                }
            }
            else
            {
                To3DScenceClick(1);
            }
        });

        favrioutnBtn.onClick.AddListener(() =>
        {
            // Toggling through the property is what sends the favourite request.
            FavrioutState = !FavrioutState;
        });

        leftBtn.onClick.AddListener(() =>
        {
            // ButtonState in the PageIndex setter hides the arrow at each end, so these steps stay
            // within the pages.
            PageIndex--;
        });

        rightBtn.onClick.AddListener(() =>
        {
            PageIndex++;
        });

        EditBtn.onClick.AddListener(UpEvn);

        solutionImageBtn.onClick.AddListener(ShowImaBig);
        BiggerBtn.onClick.AddListener(ShowImaBig);
        DeleteBtn.onClick.AddListener(DeleteImg);
        editorState = false;

        // Pre-builds three product rows; CallbackOpen grows the pool when a solution has more
        // products.
        CreatePool(3);
        mask.SetActive(false);
    }

    /// <summary>
    /// Set by Initialize when a customer's trial has run out. Enter, edit and delete then show the
    /// no-permission panel in mode 1.
    /// </summary>
    private bool NoPermission = false;

    /// <summary>
    /// 删除方案的回调函数
    /// </summary>
    /// <param name="state"></param>
    /// <param name="data"></param>
    private void DeleteCallBack(bool state, DeleteHouseLayoutSolutionReponseResultData data)
    {
        // The reply can arrive after the panel was destroyed or hidden. Unity's == null also
        // catches destroyed objects, and in those cases nothing is updated.
        if (this == null || this.gameObject == null || !this.gameObject.activeSelf)
        {
            return;
        }
        if (state && data.IsOperationSuccess)
        {
            try
            {
                // Clicking the details panel's solution button reloads its list. Any exception
                // there is swallowed so the rest of the success path still runs.
                if (UIManger.Instance.OpenPanel<CustomDetailsPanel>().gameObject.activeSelf)
                {
                    UIManger.Instance.OpenPanel<CustomDetailsPanel>().solutionBtn.onClick.Invoke();
                }
            }
            catch (Exception e)
            {

            }

            UIManger.Instance.OpenPanel<PersonHomePanel>().personSolutionGameObject.transform.GetComponent<PersonSoluionPanel>().RefreshCurrentPage();
            ZFTools.AlertTips("删除成功");
            Close();
        }
        else
        {
            // On failure the error is shown to the user and also uploaded as a diagnosis.
            PCController.pcController.showAlertMessage(data.ErrorMessage);
            PCExampleClass ScriptName = new PCExampleClass();
            ScriptName.UploadAppDiagnosisForError("ViewSolutionsDetailsPanel - DeleteCallBack ErrorMessage: " + data.ErrorMessage);
        }
    }

    /// <summary>
    /// Returns without changes on a null result. imagesList and insetsTextureList are appended to,
    /// not cleared, so the previous solution must have been closed through CloseWithActive first.
    /// </summary>
    public void Initialize(GetHouseLayoutSolutionDetailReponseData result, int id, bool IsCustomer)
    {
        if (result == null)
        { return; }

        NoPermission = false;

        // The backing field is set directly, so FavrioutState's setter sends no request.
        favrioutSate = result.IsCustomerFavourite;

        Result = result;
        FavrioutImage.sprite = result.IsCustomerFavourite ? favrioutSprite : unFavrioutSprite;
        // The button is still hidden from the last close here, so its label is looked up among inactive objects too.
        favrioutnBtn.GetComponentInChildren<Text>(true).text = result.IsCustomerFavourite ? "已收藏" : "收藏";

        NameText.text = result.Name;
        ProductNum.text = "共" + result.Products.Count.ToString() + "件";

        // The trial notice shows only in customer views, for users who are neither VIP nor YeZhu.
        // A TimeRemaining of 0 or less sets NoPermission.
        if (IsCustomer)
        {
            if (!ZFTools.IsVip && ZFTools.PersonIdentity != CustomerIdentity.YeZhu)
            {
                TimeRemaingTip.SetActive(true);
                timeRemaing = result.TimeRemaining;
                if (timeRemaing > 0)
                {
                    TimeRemaingText.text = $"体验剩余{timeRemaing}天，到期后将无法操作该方案，请尽快升级→";
                }
                else
                {
                    NoPermission = true;
                    TimeRemaingText.text = "体验已过期，请升级会员获取操作权限→";
                }
            }
            else
            {
                TimeRemaingTip.SetActive(false);
            }
        }
        else
        {
            TimeRemaingTip.SetActive(false);
        }

        if (Result.Images.Count > 0)
        {
            // Saving the image relation locally is best effort; errors are ignored.
            try
            {
                //存储套图截图
                PCDatabase.pcDatabase.insertD3ProductScreenshotRelationshipDto(Result.Images, Result.GUID);
            } catch (Exception e) { }
            foreach (var item in Result.Images)
            {
                // Each non-empty cache key gets a null placeholder. GetSmallTextrue only fills keys
                // that already exist and are still null, so an image that is already stored is never
                // replaced.
                if (!string.IsNullOrEmpty(item.ImageURL))
                {
                    imagesList.Add(item);
                    if (!string.IsNullOrEmpty(item.SmallImageURL) && !insetsTextureList.ContainsKey(item.SmallImageURL))
                    {
                        insetsTextureList.Add(item.SmallImageURL, null);
                    }
                    if(!insetsTextureList.ContainsKey(item.ImageURL))
                    {
                        insetsTextureList.Add(item.ImageURL, null);
                    }
                }
            }
            // Images with an empty ImageURL are skipped, so PageCount can be smaller than
            // Result.Images.Count.
            PageCount = imagesList.Count;
        }

        PCDatabase.pcDatabase.InsertLocation(result.SolutionArea);

        // Draws the first page from the still-empty cache, so the mask shows until its download
        // arrives.
        PageIndex = 0;

        solutionID = id;

        bool authority;

        // Any positive Authority hides edit, delete and save-as; favourite and enter stay visible.
        authority = result.Authority > 0;

        EditBtn.gameObject.SetActive(!authority);
        DeleteBtn.gameObject.SetActive(!authority);
        saveAsBtn.gameObject.SetActive(!authority);

        favrioutnBtn.gameObject.SetActive(true);
        enterBtn.gameObject.SetActive(true);

        BiggerBtn.gameObject.SetActive(true);
        ShowPanoBtn.gameObject.SetActive(false);

        // Close hid these buttons, which is why they are shown again above before downloads start.
        CallbackOpen();
    }

    /// <summary>
    /// 下载方案图片
    /// </summary>
    /// <param name="str"></param>
    private IEnumerator GetSmallTextrue(string str)
    {
        // Downloads one image by URL into the cache. A failed download leaves its entry null, so
        // the mask stays up for that page.
        WWW WWWtexture = new WWW(str);
        yield return WWWtexture;

        if (string.IsNullOrEmpty(WWWtexture.error) && WWWtexture.isDone)
        {
            // LoadImage replaces the 1x1 texture's size and format with those of the decoded
            // image.
            Texture2D tex = new Texture2D(1, 1, TextureFormat.PVRTC_RGB4, false);
            tex.LoadImage(WWWtexture.bytes);
            tex.Apply();
            Texture2D tex_ = ZFTools.SetTextureUseMipMap(tex);
            // Only an existing null entry is filled. After CloseWithActive clears the cache, or if
            // the entry is already filled, the texture is not stored.
            if (insetsTextureList.ContainsKey(str) && insetsTextureList[str] == null)
            {
                insetsTextureList[str] = tex_;
            }

            // If the current page's full or small image is now cached, reassigning PageIndex
            // redraws it. Downloads for other pages wait in the cache until that page is shown.
            if ((insetsTextureList.ContainsKey(imagesList[PageIndex].ImageURL)
                    && insetsTextureList[imagesList[PageIndex].ImageURL] != null
                    && TempIndex == PageIndex)
                ||
                (!string.IsNullOrEmpty(imagesList[PageIndex].SmallImageURL)
                    && insetsTextureList.ContainsKey(imagesList[PageIndex].SmallImageURL)
                    && insetsTextureList[imagesList[PageIndex].SmallImageURL] != null
                    && TempIndex == PageIndex))
            {
                PageIndex = TempIndex;
            }
        }
    }

    public override void Open()
    {
        base.Open();
    }

    public void CallbackOpen()
    {
        ZFTools.CloseLoadingPanel();
        if (imagesList.Count > 0 && imagesList != null)
        {
            for (int i = 0; i < imagesList.Count; i++)
            {
                // Types 3 and 5 fetch the small image and others the full image, matching the key
                // the PageIndex setter reads for each type.
                if (imagesList[i].Type == 3 || imagesList[i].Type == 5)
                {
                    // StartCoroutine cannot run on an inactive object, so downloads start only
                    // while the panel is active.
                    if (!string.IsNullOrEmpty(imagesList[i].SmallImageURL) && this.gameObject.activeSelf)
                    {
                        StartCoroutine(GetSmallTextrue(imagesList[i].SmallImageURL));
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(imagesList[i].ImageURL) && this.gameObject.activeSelf)
                    {
                        StartCoroutine(GetSmallTextrue(imagesList[i].ImageURL));
                    }
                }
            }
        }

        // CreatePool returns false only when furPrefab is missing, and then no product rows are
        // filled.
        if (CreatePool(Result.Products.Count))
        {
            if (Result.Products.Count > 0)
            {
                for (int n = 0; n < Result.Products.Count; n++)
                {
                    // Clearing the sprite keeps a reused row from showing the previous product's
                    // thumbnail until the new one loads.
                    _nodeList[n].image.sprite = null;
                    _nodeList[n].item.SetActive(true);
                    _nodeList[n].topText.text = string.Format("{0}/{1}", Result.Products[n].ProductID, Result.Products[n].Product.Name);
                    // These ProductCompanyID values get the fixed label instead of a brand; a
                    // product with neither gets an empty line.
                    if (Result.Products[n].Product.ProductCompanyID == 21740 || Result.Products[n].Product.ProductCompanyID == 21746 || Result.Products[n].Product.ProductCompanyID == 21811 || Result.Products[n].Product.ProductCompanyID == 1000)
                    {
                        _nodeList[n].infoText.text = "素材";
                    }
                    else if (!string.IsNullOrEmpty(Result.Products[n].Product.BrandName))
                    {
                        _nodeList[n].infoText.text = string.Format("品牌:" + Result.Products[n].Product.BrandName);
                    }
                    else
                    {
                        _nodeList[n].infoText.text = null;
                    }

                    if (this.gameObject.activeSelf)
                    {
                        // Each URL is recorded once, so CloseWithActive can ask the downloader to
                        // clear it.
                        if (!loadedSmallImage.Contains(Result.Products[n].Product.SmallImageURL))
                        {
                            loadedSmallImage.Add(Result.Products[n].Product.SmallImageURL);
                        }
                        UnityDownloadTexture.unityDownloadTexture.DownloadTextureByURL(Result.Products[n].Product.SmallImageURL, _nodeList[n].image.gameObject, (url, isError, texture, gameObject) =>
                        {
                            // The row may be gone by the time the texture arrives, so the target's
                            // Image is checked first. If the mipmap copy comes back null, the raw
                            // texture is used.
                            if (texture != null && !isError && gameObject != null && gameObject.GetComponent<Image>() != null)
                            {
                                var tex = ZFTools.SetTextureUseMipMap(texture);
                                if (tex != null)
                                {
                                    var sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                                    gameObject.GetComponent<Image>().sprite = sprite;
                                }
                                else
                                {
                                    gameObject.GetComponent<Image>().sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                                }
                            }
                        });
                    }
                }
            }
        }

    }

    /// <summary>
    /// 点击进入全屋
    /// </summary>
    /// <param name="stateID"></param>
    private void To3DScenceClick(int stateID)
    {
        // When the solution belongs to a client other than the selected one, that client is
        // requested and then selected in GetLayoutClientCallBack. OpenExistingDesign runs right
        // after, without waiting for that reply. stateID is 0 from the enter button and 1 from
        // save-as.
        if (Result != null && Result.SummaryItem != null && Result.SummaryItem.ClientID != null)
        {
            ClientsResponseData jo = ZFTools.GetCurSelectClientDataJsonStr();
            if (jo == null || jo.GUID != Result.SummaryItem.ClientGUID)
            {
                PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), "", GetLayoutClientCallBack, 1, 1, Result.SummaryItem.ClientGUID);
            }
        }
        if (Result != null)
        {
            PCController.pcController.OpenExistingDesign(Result, this.solutionID, stateID);
        }
        else
        {
            ClientsResponseData clientData = ZFTools.GetCurSelectClientDataJsonStr();
            string errLog = "";
            if (clientData != null)
            {
                errLog = $"No Result value, client.ID: {clientData.ID}";
            }
            else
            {
                errLog = $"No Result value, no client value";
            }
            // With no Result, only a diagnosis naming the selected client's ID, if there is one,
            // is uploaded.
            string log = "获取方案信息失败 Result 为空";
            PCExampleClass ScriptName = new PCExampleClass();
            log += "To3DScenceClick: ";
            log += $" stateID: {stateID} errLog: {errLog}";
            ScriptName.UploadAppDiagnosisForError(log);
        }
    }

    private void GetLayoutClientCallBack(bool isSuccess, GetCustomerClientsData data)
    {
        // Selects the client only when the search returns exactly one item.
        if (isSuccess && data.IsOperationSuccess && data.Result != null && data.Result.Items.Count == 1)
        {
            ZFTools.SetCurSelectClientDataJsonStr(data.Result.Items[0]);
        }
    }

    /// <summary>
    /// 单套图查看图片然后保存产品
    /// </summary>
    private void SingleImageClick()
    {
        // Returns when the current page's ImageURL is empty or has no cache entry. The cached
        // texture may still be null and is passed on as it is.
        if (imagesList == null || imagesList[pageIndex] == null || string.IsNullOrEmpty(imagesList[pageIndex].ImageURL) || !insetsTextureList.ContainsKey(imagesList[pageIndex].ImageURL))
        {
            return;
        }
        var singImageURL = imagesList[pageIndex].ImageURL;
        var RoomGUID = imagesList[pageIndex].RoomGUID;
        var guid = imagesList[pageIndex].GUID;
        var cloudId = imagesList[pageIndex].CloudRenderID.Value;
        var solutionGuid = Result.SummaryItem.SolutionGUID;
        var type = imagesList[pageIndex].Type;
        Texture2D tempTex = null;
        if (insetsTextureList[imagesList[pageIndex].ImageURL] != null)
        {
            tempTex = insetsTextureList[imagesList[pageIndex].ImageURL];
        }

        // Types 0 or below, 3 and 5 open LoadSolutionImagePanel; other types go to
        // ChangePhotoPanel with the cloud render id.
        if (imagesList[pageIndex].Type <= 0 || imagesList[pageIndex].Type == 3 || imagesList[pageIndex].Type == 5)
        {
            var loadSolutionImagePanel = UIManger.Instance.OpenPanel<LoadSolutionImagePanel>();
            loadSolutionImagePanel.Open();
            loadSolutionImagePanel.ViewFullImage(singImageURL, RoomGUID, solutionGuid, guid, type, tempTex);
        }
        else
        {
            ChangePhotoPanel.Instance.SetTexture(singImageURL, guid, cloudId, solutionGuid, solutionID);
        }
    }

    private void ButtonState(bool left, bool right)
    {
        leftBtn.gameObject.SetActive(left);
        rightBtn.gameObject.SetActive(right);
    }

    /// <summary>
    /// Handles to one product row, taken from furPrefab's TitleText, BrandText and Image children.
    /// </summary>
    public class ProductNode
    {
        public GameObject item;
        public Image image;
        public Text topText;
        public Text infoText;
    }

    /// <summary>
    /// Image cache keyed by URL, where null means queued but not yet downloaded. Initialize and
    /// GetSmallTextrue fill it, the PageIndex setter, ShowImaBig and SingleImageClick read it, and
    /// CloseWithActive empties it.
    /// </summary>
    private Dictionary<string, Texture2D> insetsTextureList = new Dictionary<string, Texture2D>();

    public override void Close()
    {
        // An active panel closes with the PanelMoveXEvent animation; an inactive one uses the base
        // Close.
        if (this.gameObject.activeSelf)
        {
            this.transform.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
        }
        else
        {
            base.Close();
        }

        EditBtn.gameObject.SetActive(false);
        DeleteBtn.gameObject.SetActive(false);
        saveAsBtn.gameObject.SetActive(false);
        enterBtn.gameObject.SetActive(false);
        favrioutnBtn.gameObject.SetActive(false);

        BiggerBtn.gameObject.SetActive(false);
        // Resources are released even when the panel was already inactive.
        CloseWithActive();
    }

    /// <summary>
    /// Empties the image cache, asks the downloader to drop every recorded thumbnail, unloads
    /// unused assets and resets paging, so the next Initialize starts empty.
    /// </summary>
    public void CloseWithActive()
    {
        if (insetsTextureList.Count > 0 && insetsTextureList != null)
        {
            insetsTextureList.Clear();
        }

        if (loadedSmallImage.Count > 0)
        {
            foreach (var item in loadedSmallImage)
            {
                UnityDownloadTexture.unityDownloadTexture.clearTextureByURL(item);
            }

            loadedSmallImage.Clear();
        }

        Resources.UnloadUnusedAssets();

        pageIndex = 0;
        // Pending downloads are stopped, so none writes into the cleared cache or reads the
        // emptied imagesList.
        StopAllCoroutines();
        TempIndex = 0;
        PageCount = 0;
        imagesList.Clear();

        if (_nodeList != null)
        {
            foreach (var item in _nodeList)
            {
                item.item.SetActive(false);
            }
        }

        TimeRemaingTip.SetActive(false);

        solutionImage.texture = null;
    }

    /// <summary>
    /// 创建Pool
    /// </summary>
    /// <param name="count"></param>
    private bool CreatePool(int count)
    {
        // Grows the pool to at least count rows and never shrinks it, then hides every row so only
        // rows filled by CallbackOpen reappear. Example: with 3 rows and count 5, rows 3 and 4 are
        // built.
        if (furPrefab == null)
            return false;
        if (_nodeList == null)
            _nodeList = new List<ProductNode>();

        for (int n = _nodeList.Count; n < count; n++)
        {
            var item = Instantiate<GameObject>(furPrefab);
            item.name = n.ToString();
            item.transform.SetParent(parent);
            item.transform.localEulerAngles = Vector3.zero;
            item.transform.localScale = Vector3.one;

            ProductNode proNode = new ProductNode();
            proNode.item = item;
            proNode.topText = item.transform.Find("TitleText").GetComponent<Text>();
            proNode.infoText = item.transform.Find("BrandText").GetComponent<Text>();
            proNode.image = item.transform.Find("Image").GetComponent<Image>();
            _nodeList.Add(proNode);
        }

        for (int n = 0; n < _nodeList.Count; n++)
        {
            _nodeList[n].item.SetActive(false);
        }

        return true;
    }

    /// <summary>
    /// Copy of the last page set through PageIndex; GetSmallTextrue compares it with PageIndex
    /// before redrawing.
    /// </summary>
    private int TempIndex;

    /// <summary>
    /// Hands the current Result to SaveWithSolutionPanel before opening it.
    /// </summary>
    private void UpEvn()
    {
        if (NoPermission)
        {
            NoPermissionPanel.Instance.Open(1);
            return;
        }
        UIManger.Instance.OpenPanel<SaveWithSolutionPanel>().Result = Result;
        UIManger.Instance.OpenPanel<SaveWithSolutionPanel>().Open();
    }

    private void DeleteImg()
    {
        if (NoPermission)
        {
            NoPermissionPanel.Instance.Open(1);
            return;
        }
        // The delete request is sent only after the user confirms the dialog.
        GlobalAlterPanel.Instance.Open("是否删除当前样板间?", "取消", "确定", "", n =>
        {
            if (n)
            {
                PCController.pcController.personDeleteHouseLayoutSolution(ZFTools.GetCustomerID(), Result.GUID, DeleteCallBack);
            }
        });
    }

    private void ShowImaBig()
    {
        // Reads only the full-image cache entry. While that entry is still null, a downloading tip
        // is shown instead.
        if (pageIndex <= imagesList.Count - 1)
        {
            if (insetsTextureList[imagesList[pageIndex].ImageURL] != null)
            {
                ChangePhotoBigShowPanel.Instance.ShowImage(insetsTextureList[imagesList[pageIndex].ImageURL]);
            }
            else
            {
                ZFTools.AlertTips("图片下载中...");
            }
        }
    }

}
