/*
 * Shows a chosen image as a search query, uploads it, asks the server for products that look like
 * it and lists them 24 per page in pooled tiles. Open scales and shows the image and starts the
 * upload. The upload callback sends the page 1 search, and Productcallback sets up the pager and
 * assigns ResultProducts, whose setter rebuilds the tiles and starts one download coroutine per
 * product image. Page clicks repeat the search with the stored server path and a new page index,
 * so scanPath must come from a successful upload first. Close resets the paging state, the cut
 * flag and the stored URL.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using UnityEngine.SceneManagement;
using System.IO;
using DilitechUnityShare.ZFBrowser;

public class SingleProductScanImagePanel : UIView
{
    public Button CancelBtn;
    public RawImage scanSelectImage;
    public Button HandleBtn;
    public SingleProductScanHandlePanel Handlepanel;
    private Texture2D OriginTexture;
    public GameObject MaskBG;
    public Image tipImage;
    public PageManager pageController;
    /// <summary>
    /// Display box for the preview; the image's longer side is set to 150 units.
    /// </summary>
    private Vector2 maxVec = new Vector2(150, 150);
    /// <summary>
    /// Pixel length the longer side of the kept texture is scaled to before it is shown and passed
    /// to the handle panel.
    /// </summary>
    private int maxNum = 450;

    /// <summary>
    /// Server path of the uploaded image, reused by every page request.
    /// </summary>
    string scanPath = "";
    /// <summary>
    /// Page index of the request in flight; 1 makes Productcallback reset the pager.
    /// </summary>
    int Index = 0;
    int pageCount = 0;
    public Text  showResult;
    /// <summary>
    /// Copied from PCController on each Open with an image, and read when tiles are built.
    /// </summary>
    bool DisplayLogoOnBrochure = true;
    bool dontDisplayProductPrice = false;
    /// <summary>
    /// True for a cut image, which does not replace OriginTexture and whose temporary ScanImg.png
    /// is deleted after upload.
    /// </summary>
    bool isCut = false;
    public override void Init()
    {
        base.Init();
        // Builds 24 hidden tiles up front, matching the page size.
        CreatePool(24);
        CancelBtn.onClick.AddListener(() =>
        {
            Close();
        });        
        HandleBtn.onClick.AddListener(() =>
        {
            // Does nothing until an Open call with isCut false has stored an image.
            if (OriginTexture != null)
            {
                Handlepanel.Open(OriginTexture);
            }
        });
    }

    /// <summary>
    /// Path of the local file to upload; kept across calls and cleared by Close.
    /// </summary>
    private string URL = "";

    public void Open(string url,Texture2D texture,bool iscut = false)
    {
        isCut = iscut;

        // Without both a url and a texture the preview stays unchanged, and the upload below uses
        // the URL already stored.
        if (!string.IsNullOrEmpty(url) && texture != null)
        {
            URL = url;

            // The page controller stays hidden until a response arrives, when Productcallback
            // shows it again.
            if (!this.gameObject.activeSelf)
            {
                pageController.gameObject.SetActive(false);
                this.gameObject.SetActive(true);
            }
            DisplayLogoOnBrochure = PCController.DisplayLogoOnBrochure;
            dontDisplayProductPrice = PCController.dontDisplayProductPrice;
            RectTransform t = scanSelectImage.GetComponent<RectTransform>();

            // Fits the longer side: a 900x600 texture gets a 150x100 box and is scaled to 450x300,
            // using integer math, so fractions are cut.
            if (texture.width > texture.height)
            {
                t.sizeDelta = new Vector2(maxVec.x, texture.height * (maxVec.x / texture.width));
                texture = ZFTools.ScaleTexture(texture, maxNum, texture.height * maxNum / texture.width,true);
            }
            else
            {
                t.sizeDelta = new Vector2(texture.width * (maxVec.y / texture.height), maxVec.y);
                texture = ZFTools.ScaleTexture(texture, texture.width * maxNum / texture.height, maxNum,true);
            }
            // A cut image is shown but leaves the earlier OriginTexture for the handle button.
            if (!isCut)
            {
                OriginTexture = texture;
            }
            scanSelectImage.texture = texture;
        }

        // Checks the stored URL, not the argument; an empty or missing file shows a not-found
        // alert and closes the panel.
        string name = Path.GetFileName(URL);

        if (File.Exists(URL) && !string.IsNullOrEmpty(name))
        {
            PCController.pcController.personUploadFiles(URL, name, personUploadFilesCallback);
        }
        else
        {
            ZFTools.AlertTips("图片文件不存在，请重新选择图片", 1f);
            Close();
            return;
        }
    }

    private void personUploadFilesCallback(bool n, UploadFilesReponseData tempData)
    {
        // Both the transport flag and the server's success flag must hold; a success with no
        // result entries is treated like a failure and offers a retry.
        if (n && tempData.IsOperationSuccess)
        {
            if (tempData.Result.Count > 0)
            {
                if (isCut)
                {
                    // The cut image is now on the server, so its local temporary file is removed.
                    ZFTools.DeleteAssetsFile(ZFTools.GetWindowsSaveFilePath() + "ScanImg.png");
                }
                GetProductsByImageRequestData data = new GetProductsByImageRequestData();
                // Only the first uploaded entry is used, and its server path is kept for later
                // page requests.
                scanPath = tempData.Result[0].ServerPathInfo;
                data.SearchImagePath = scanPath;
                data.CustomerID = ZFTools.GetCustomerID();
                data.IsProductPortal = false;
                data.PurposeType = 0;
                // Apart from PageIndex these settings match the pager's request below, so every
                // page comes from the same query.
                data.PageIndex = 1;
                data.PageSize = 24;
                data.OrderByType = 2;
                data.isShowIn3D = false;
                data.IsOnlyPendingProductModelTest = false;
                data.IsDescending = false;
                Index = 1;
                // Mask and tip stay up until Productcallback hides them.
                MaskBG.SetActive(true);
                tipImage.gameObject.SetActive(true);
                PCController.pcController.personGetProductsByImage(data, Productcallback);
            }
            else
            {
                // When the dialog's callback gets true, the same stored URL is uploaded again and
                // comes back to this method; otherwise the panel closes.
                GlobalAlterPanel.Instance.Open("图片上传失败，是否重试？", "取消", "确定", "", (bool b) =>
                {
                    if (b)
                    {
                        string name = Path.GetFileName(URL);

                        if (File.Exists(URL) && !string.IsNullOrEmpty(name))
                        {
                            PCController.pcController.personUploadFiles(URL, name, personUploadFilesCallback);
                        }
                        else
                        {
                            ZFTools.AlertTips("图片文件不存在，请重新选择图片", 1f);
                            Close();
                            return;
                        }
                    }
                    else
                    {
                        Close();
                    }
                });
            }
        }
        else
        {
            // Same retry dialog, here for a failed call or an unsuccessful response.
            GlobalAlterPanel.Instance.Open("图片上传失败，是否重试？", "取消", "确定", "", (bool b) =>
            {
                if (b)
                {
                    string name = Path.GetFileName(URL);

                    if (File.Exists(URL) && !string.IsNullOrEmpty(name))
                    {
                        PCController.pcController.personUploadFiles(URL, name, personUploadFilesCallback);
                    }
                    else
                    {
                        ZFTools.AlertTips("图片文件不存在，请重新选择图片", 1f);
                        Close();
                        return;
                    }
                }
                else
                {
                    Close();
                }
            });
        }
    }

    void Productcallback(bool state, GetProductDetailsResponseData data)
    {
        // Unity's overloaded equality makes this true once the panel is destroyed, so late
        // responses are dropped.
        if (this == null)
        {
            return;
        }

        // When logging is on, the call's end is logged; the request comes from data.userInfoStr,
        // or from a fresh default request when that string is empty or fails to parse, with the
        // reason in Parameters.
        if (UnityToService.unityToService != null && UnityToService.callAPISendLog)
        {
            SendLogToServerRequest sendRequest = null;

            if (!string.IsNullOrEmpty(data.userInfoStr))
            {
                string strDeserializeError = "";

                try
                {
                    sendRequest = JsonConvert.DeserializeObject<SendLogToServerRequest>(data.userInfoStr);
                }
                catch (Exception ex)
                {
                    strDeserializeError = " Exception: " + ex.Message;
                    if (!string.IsNullOrEmpty(data.userInfoStr))
                    {
                        strDeserializeError = strDeserializeError + " data.userInfoStr: " + data.userInfoStr;
                    }
                    sendRequest = JsonConvert.DeserializeObject<SendLogToServerRequest>(getSendLogStr());
                }

                sendRequest.Parameters = "SummariesCallBack end " + strDeserializeError;
            }
            else
            {
                sendRequest = JsonConvert.DeserializeObject<SendLogToServerRequest>(getSendLogStr());
                sendRequest.Parameters = "string.IsNullOrEmpty(data.userInfoStr)";
            }

            sendRequest.CallerEndTime = System.DateTime.Now;

            UnityToService.unityToService.SendLogToServer(sendRequest, SendLogToServerSuccessCallback, SendLogToServerFailCallback);
        }

        Scene currentScene = SceneManager.GetActiveScene();
        // All result handling, including hiding the mask and showing errors, happens only in the
        // Scene_Personal scene.
        if (currentScene.name == "Scene_Personal")
        {
            if (tipImage != null && tipImage.gameObject != null && MaskBG != null)
            {
                MaskBG.SetActive(false);
                tipImage.gameObject.SetActive(false);
                pageController.gameObject.SetActive(true);
            }
            if (state == true && data.IsOperationSuccess)
            {
                if (!ZFTools.IsCurrentScene(SceneExtends.Designer))
                {
                    // Results are dropped in the Designer scene or when the panel was hidden
                    // meanwhile.
                    if (this != null && this.gameObject != null && this.gameObject.activeSelf)
                    {
                        // 24 is the page size: 50 records give 3 pages and 0 records give 0.
                        pageCount = Mathf.CeilToInt(data.Result.RecordCount / 24f);

                        // Only a page 1 response resets the pager and registers the page handler;
                        // other pages just update its state.
                        if (Index == 1)
                        {
                            pageController.ResetPageControllerState();
                            pageController.RefreshPageState(pageCount, delegate (int n)
                            {
                                // Stops the image downloads still running for the shown page
                                // before asking for page n.
                                foreach (var v in _coroutines)
                                {
                                    StopCoroutine(v);
                                }
                                _coroutines.Clear();
                                GetProductsByImageRequestData data_ = new GetProductsByImageRequestData();
                                data_.SearchImagePath = scanPath;
                                data_.CustomerID = ZFTools.GetCustomerID();
                                data_.IsProductPortal = false;
                                data_.PurposeType = 0;
                                data_.PageIndex = n;
                                data_.PageSize = 24;
                                data_.OrderByType = 2;
                                data_.isShowIn3D = false;
                                data_.IsOnlyPendingProductModelTest = false;
                                data_.IsDescending = false;
                                Index = n;
                                MaskBG.SetActive(true);
                                tipImage.gameObject.SetActive(true);
                                PCController.pcController.personGetProductsByImage(data_, Productcallback);
                            });
                        }
                        else
                        {
                            pageController.SetPageControllerState();
                        }

                        // An empty result shows the not-found message; the tiles are still
                        // rebuilt, so all are hidden.
                        if (pageCount == 0)
                        {
                            showResult.text = "未找到相似商品";
                        }
                        else
                        {
                            showResult.text = "";
                        }

                        ResultProducts = data.Result.Products;
                    }
                }
            }
            else
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 2.5f);
            }
        }
    }


    public GameObject productSummariesPrefab;
    public Transform productSummariesParent;
    private List<ProductSummariesNode> summariesNode;

    private List<ServiceResponseProductData> resultProducts;
    /// <summary>
    /// Every assignment rebuilds the tile grid through UpdataSingleItem.
    /// </summary>
    private List<ServiceResponseProductData> ResultProducts
    {
        get { return this.resultProducts; }
        set
        {
            resultProducts = value;
            UpdataSingleItem(value);
        }
    }

    private void UpdataSingleItem(List<ServiceResponseProductData> itemData)
    {
        // Stops image loads of the previous results so they cannot write into reused tiles.
        StopAllCoroutines();
        ResetContentImage();
        // CreatePool grows the pool to the item count and hides every tile; without a prefab it
        // returns false and no tile is shown.
        if (CreatePool(itemData.Count))
        {
            for (int i = 0; i < itemData.Count; i++)
            {

                summariesNode[i].item.SetActive(true);
                // The tile's GameObject name is its pool index, which ClickItemData uses to find
                // the product.
                EventTriggerListener.Get(summariesNode[i].item).onClick = ClickItemData;
                summariesNode[i].id = itemData[i].ID;
                summariesNode[i].BrandName = itemData[i].BrandName;
                summariesNode[i].idText.text = itemData[i].Name;    
                // The price block is hidden when prices are off, the price is 0 or
                // PCController.CurrentRangeType is 0; otherwise the final price shows with no
                // decimals and the crossed price with two.
                if (dontDisplayProductPrice || itemData[i].DefaultFinallyPrice == 0 || PCController.CurrentRangeType == 0)
                {
                    summariesNode[i].finnalPriceText.transform.parent.gameObject.SetActive(false);
                }
                else
                {
                    summariesNode[i].finnalPriceText.transform.parent.gameObject.SetActive(true);
                    summariesNode[i].finnalPriceText.text = string.Format("￥{0:F0}", itemData[i].DefaultFinallyPrice);
                    summariesNode[i].crossPriceText.text = string.Format("￥{0:F2}", itemData[i].DefaultCrossedPrice);
                }

                summariesNode[i]._3dShow.gameObject.SetActive(itemData[i].CanUseIn3D);

                Transform brandTrans = summariesNode[i].LogoImage.transform;

                var isMyLogo = itemData[i].CustomerID == ZFTools.GetCustomerID();

                // A logo shows only when logos are on and the product has a company or belongs to
                // the current customer; own products look up the logo under id -999, others under
                // their company id.
                if (DisplayLogoOnBrochure && (itemData[i].ProductCompanyID != 0 | isMyLogo))
                {
                    var id = "-999";

                    if (!isMyLogo)
                    {
                        id = itemData[i].ProductCompanyID.ToString();
                    }

                    string localPath = ZFTools.GetLogoPath(id);

                    // The logo must already exist on disk; it is read locally, not downloaded
                    // here.
                    if (!string.IsNullOrEmpty(localPath) && ZFTools.isExit(localPath))
                    {
                        brandTrans.gameObject.SetActive(true);
                        Texture texTemp = ZFTools.ReadTexture(localPath);

                        if (texTemp != null)
                        {
                            brandTrans.GetComponent<RawImage>().texture = texTemp;
                            texTemp.filterMode = FilterMode.Trilinear;

                            int _width = texTemp.width;
                            int _height = texTemp.height;

                            // Longest logo side is 74, or 42 when near square: 200x100 gives
                            // 74x37, 100x90 (ratio 0.9) gives 42x37.8, and a square gives 42x42.
                            var sizeVector = 74f;

                            if (_width == _height)
                            {
                                sizeVector = 42;
                                brandTrans.GetComponent<RectTransform>().sizeDelta = new Vector2(sizeVector, sizeVector);
                            }
                            else if (_width > _height)
                            {
                                if (((float)_height / _width) > 0.8f)
                                {
                                    sizeVector = 42f;
                                }
                                brandTrans.GetComponent<RectTransform>().sizeDelta = new Vector2(sizeVector, (sizeVector / _width) * _height);
                            }
                            else
                            {
                                if (((float)_width / _height) > 0.8f)
                                {
                                    sizeVector = 42f;
                                }
                                brandTrans.GetComponent<RectTransform>().sizeDelta = new Vector2((sizeVector / _height) * _width, sizeVector);
                            }
                        }
                    }
                    else {
                        brandTrans.gameObject.SetActive(false);
                    }
                } else {
                    brandTrans.gameObject.SetActive(false);
                }


                // Each download is tracked in _coroutines so a page change can stop it.
                if (!string.IsNullOrEmpty(itemData[i].MiddleImageURL) && this.gameObject.activeSelf)
                {
                    _coroutines.Add(StartCoroutine(LoadTexture(itemData[i].MiddleImageURL, summariesNode[i].contentImage)));
                }
            }
        }
    }

    /// <summary>
    /// Handles of running image downloads, stopped and cleared by the pager callback.
    /// </summary>
    private List<Coroutine> _coroutines = new List<Coroutine>();

    /// <summary>
    /// Adds tiles until there are count of them, never removes any, then hides all; returns false
    /// only when no prefab is set.
    /// </summary>
    private bool CreatePool(int count)
    {
        if (productSummariesPrefab == null)
        {
            return false;
        }
        if (summariesNode == null)
        {
            summariesNode = new List<ProductSummariesNode>();
        }
        for (int i = summariesNode.Count; i < count; i++)
        {
            GameObject item = Instantiate(productSummariesPrefab);
            // Names the tile by its index; ClickItemData parses this name back.
            item.name = i.ToString();
            item.transform.SetParent(productSummariesParent, true);
            item.transform.localEulerAngles = Vector3.zero;
            item.transform.localScale = Vector3.one;
            ProductSummariesNode node = new ProductSummariesNode();
            node.item = item;
            // The prefab must have these child paths, or Find returns null and GetComponent
            // throws.
            node.idText = item.transform.Find("idText").GetComponent<Text>();
            node.finnalPriceText = item.transform.Find("Bottom/finnalPriceText").GetComponent<Text>();
            node.crossPriceText = item.transform.Find("Bottom/crossPriceText").GetComponent<Text>();
            node.contentImage = item.transform.Find("MaskImage/contentImage").GetComponent<RawImage>();
            node._3dShow = item.transform.Find("3D").gameObject.GetComponent<Button>();

            Transform brandTrans = item.transform.Find("brand");
            node.LogoImage = brandTrans.GetComponent<RawImage>();

            // Reads the node's fields at click time, so the button opens the 3D view for whatever
            // product the tile shows then.
            node._3dShow.onClick.AddListener(delegate(){
                ProductShow3DPanel tProductShow3DPanel = UIManger.Instance.OpenPanel<ProductShow3DPanel>();
                tProductShow3DPanel.OpenShow3D(node.idText.text, node.BrandName, node.id);
            });
            summariesNode.Add(node);
        }
        for (int i = 0; i < summariesNode.Count; i++)
        {
            summariesNode[i].item.SetActive(false);
        }
        return true;
    }

    /// <summary>
    /// Clears every tile's product image; new ones arrive later through LoadTexture.
    /// </summary>
    private void ResetContentImage()
    {
        for (int i = 0; i < summariesNode.Count; i++)
        {
            summariesNode[i].contentImage.texture = null;
        }
    }

    /// <summary>
    /// Cached references for one pooled product tile, plus the product id and brand name its 3D
    /// button passes on.
    /// </summary>
    public class ProductSummariesNode
    {
        public GameObject item;
        public Button _3dShow;
        public Text idText;
        public int id;
        public string BrandName;
        public Text finnalPriceText;
        public Text crossPriceText;
        public RawImage contentImage;
        public RawImage LogoImage;
    }


    /// <summary>
    /// 点击item回调
    /// </summary>
    /// <param name="go"></param>
    private void ClickItemData(GameObject go)
    {
        int i;
        // Tile names are pool indexes that line up with ResultProducts positions; a name that is
        // not a number is ignored.
        if (int.TryParse(go.name, out i))
        {
            string id = ResultProducts[i].ID.ToString();
            SingleDetailItem panel = UIManger.Instance.OpenPanel<SingleDetailItem>();
            panel.InitItemData(id);
            panel.Open();
        }
    }

    #region Texture
    /// <summary>
    /// Downloads a product image, scales it so its longer side is 194 pixels and sets the RawImage
    /// to that size; 388x291 becomes 194x145.
    /// </summary>
    private IEnumerator LoadTexture(string url, RawImage rawImage)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            // LoadImage replaces this 1x1 texture's size and format with those of the decoded
            // image.
            Texture2D tempTexture = new Texture2D(1, 1, TextureFormat.PVRTC_RGB4, false);
            tempTexture.LoadImage(www.bytes);
            tempTexture.Apply();
            if (tempTexture.width > tempTexture.height)
            {
                tempTexture = ZFTools.ScaleTexture(tempTexture, 194, (int)(194f / tempTexture.width * tempTexture.height),false);
            }
            else
            {
                tempTexture = ZFTools.ScaleTexture(tempTexture, (int)(194f / tempTexture.height * tempTexture.width), 194,false);
            }
            rawImage.texture = tempTexture;
            rawImage.SetNativeSize();
        }
        // Runs after both success and failure, freeing textures no longer referenced.
        Resources.UnloadUnusedAssets();
    }
    #endregion

    /// <summary>
    /// Builds a default log request for this method with every time set to now and returns it as
    /// JSON, which Productcallback deserializes into a fresh object.
    /// </summary>
    string getSendLogStr()
    {
        SendLogToServerRequest sendRequest = new SendLogToServerRequest();
        sendRequest.MethodName = "GetProductsByImageOnline";
        sendRequest.CallerStartTime = System.DateTime.Now;
        sendRequest.StartTime = System.DateTime.Now;
        sendRequest.CheckOne = System.DateTime.Now;
        sendRequest.CheckTwo = System.DateTime.Now;
        sendRequest.CheckThree = System.DateTime.Now;
        sendRequest.EndTime = System.DateTime.Now;

        return JsonConvert.SerializeObject(sendRequest);
    }


    /// <summary>
    /// The outcome of the log upload is not acted on.
    /// </summary>
    void SendLogToServerSuccessCallback(string callBackStr, string userInfoStr = "")
    {

    }


    void SendLogToServerFailCallback(string callBackStr, string userInfoStr = "")
    {

    }


    /// <summary>
    /// 关闭
    /// </summary>
    public override void Close()
    {
        // Plays the close animation through PanelMoveXEvent, which this object must carry.
        transform.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
        // Mask and tip are set visible again, so the next search starts behind the loading cover.
        MaskBG.SetActive(true);
        tipImage.gameObject.SetActive(true);
        this.StopAllCoroutines();
        // Resets paging, the cut flag and URL; with URL empty, a later Open without a url alerts
        // and closes.
        Index = 0;
        pageCount = 0;
        isCut = false;
        URL = "";
    }

}
