/*
 * Lists house-layout results in a paged grid. Open resets state, picks a page size from the screen
 * aspect ratio and requests page 1 with the location given to InitLoaclPos; ResultCallBack builds
 * one item per result and queues its thumbnail. LoadSolutionImage drains that queue one entry at a
 * time, reading a local file copy when present and caching textures by URL. Each scroll change
 * bumps a counter, and once FixedUpdate sees it stop changing, offsetEnd requeues thumbnails near
 * the viewport and frees those of other items. Reaching the bottom while status is None fetches
 * the next page, and choosing an item hands a serialized layout description to CSencesController.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;

public class MobileSearchReeultPanel : MobileUIBase
{
    /// <summary>
    /// Per-item record tying the instantiated grid item to its thumbnail, the URLs and id used on
    /// selection, and the event text; GetSolutionData finds it by the item's name.
    /// </summary>
    public class TempJsonData
    {
        public GameObject item;
        public string imageUrl;
        public string scanJsonUrl;
        public string scanJsonId;
        public string solutionJsonUrl;
        public string callUMStr;

        public Image image;
        public Image loadingImage;
    }

    public ScrollRect rect;
    public GridLayoutGroup gridGroup;
    public Transform parent;
    public Button closeBtn;
    public GameObject noResult;
    public GameObject haveResult;
    public Text resultText;
    public Button noResultBtn;
    public Button ToDesignBtn;

    public GameObject prefab;

    public RectTransform gridRect;
    public GameObject DetailPanel;
    public Button DetailClose;
    public Text TitleText;
    public Image DetailTypeImage;
    public Button EnterTypeDesign;


    private float scrollSensitivity = 4;

    private bool searchResultState = false;

    /// <summary>
    /// The setter toggles haveResult and noResult together, so exactly one of them is active.
    /// </summary>
    public bool SearchResultState
    {
        get
        {
            return searchResultState;
        }

        private set
        {
            searchResultState = value;
            haveResult.SetActive(value);
            noResult.SetActive(!value);
        }
    }

    private int count = 0;

    /// <summary>
    /// The setter rewrites resultText: the number is red when SearchResultState is already true and
    /// green otherwise.
    /// </summary>
    public int Count
    {
        get
        {
            return count;
        }

        private set
        {
            count = value;
            string colorStr = SearchResultState ? "red" : "green";
            resultText.text = string.Format("为您找到<color={0}>{1}</color>张符合要求的户型图", colorStr, value);
        }
    }

    /// <summary>
    /// Items requested per page; halved, it is also the grid's column count.
    /// </summary>
    private int pageSize = 6;

    /// <summary>
    /// Thumbnail request queue of dictionaries keyed "url", "image" and "loadingImage";
    /// LoadSolutionImage always takes entry 0.
    /// </summary>
    private List<Dictionary<string, object>> waitLoading = new List<Dictionary<string, object>>();

    private List<TempJsonData> items = new List<TempJsonData>();

    /// <summary>
    /// Textures by URL; offsetEnd removes the entries of items outside the viewport band.
    /// </summary>
    private Dictionary<string, Texture2D> downloadedTexture = new Dictionary<string, Texture2D>();

    /// <summary>
    /// Gates paging: Offset requests a page only while this is None. A request sets BeginLoading,
    /// the image loop sets Loading and then Finished, and None returns when the queue empties or a
    /// request fails.
    /// </summary>
    private LoadStatus status;

    private string localPos;
    private string communityPos;

    /// <summary>
    /// 1-based page number sent with each request.
    /// </summary>
    private int Index;

    public override void Open()
    {
        base.Open();
        Count = 0;
        prefab.SetActive(false);
        noResult.SetActive(false);
        resultText.text = string.Format("正在为您搜索数据,请耐心等待...");
        Index = 1;

        string deviceModel = SystemInfo.deviceModel;
        // For example, 2340x1080 gives 2.17, so 10 per page in 5 columns; 2160x1080 gives 2.0,
        // which also gets left padding 20; 1920x1080 gives 1.78, so 8 per page in 4 columns.
        float temSY = (float)Screen.width / (float)Screen.height;

        if (temSY >= 2)
        {
            if (temSY < 2.1)
                gridGroup.padding.left = 20;
            SetScrollViewShowCount(10);
        }
        else
        {
            SetScrollViewShowCount(8);
        }

        LoadSolutionJson();
    }

    private int fixNum = 0;
    private int lastFixNum = 0;
    private int fixUpdateNum = 0;
    private bool beginOffset = false;
    /// <summary>
    /// Scroll-stop detection: Offset increments fixNum on every scroll change, and a fixed step
    /// that finds it unchanged since the last step treats the scroll as ended.
    /// </summary>
    public void FixedUpdate()
    {
        if (beginOffset)
        {
            if (fixNum != lastFixNum)
            {
                lastFixNum = fixNum;
            }
            else
            {
                beginOffset = false;
                fixNum = 0;
                lastFixNum = 0;
                offsetEnd();
            }
        }
    }

    private void offsetEnd()
    {
        // An item is in view when its |y| lies in [content y, content y + 1000). With content at y
        // 600, an item at -900 gives 900 and is queued, while one at -200 gives 200, so its sprite
        // and cached texture are dropped.
        float temY = rect.content.transform.localPosition.y;
        float viewHeight = rect.content.transform.localPosition.y + 1000;
        foreach (TempJsonData temp in items)
        {
            if (Mathf.Abs(temp.item.transform.localPosition.y) >= temY && Mathf.Abs(temp.item.transform.localPosition.y) < viewHeight)
            {
                if (temp.image.sprite == null)
                {
                    temp.loadingImage.gameObject.SetActive(true);
                }

                // Visible items are queued again even when they already have a sprite; cached URLs
                // are then served from downloadedTexture without loading.
                Dictionary<string, object> urlData = new Dictionary<string, object>();
                urlData["url"] = temp.imageUrl;
                urlData["image"] = temp.image;
                urlData["loadingImage"] = temp.loadingImage;
                waitLoading.Add(urlData);
            }
            else
            {
                temp.image.sprite = null;
                if (downloadedTexture.ContainsKey(temp.imageUrl))
                {
                    downloadedTexture[temp.imageUrl] = null;
                    downloadedTexture.Remove(temp.imageUrl);
                }
            }
        }
        // Passing true stops the loader from calling offsetEnd again when the queue drains, which
        // would otherwise loop.
        StartCoroutine(LoadSolutionImage(true));
    }

    public override void Init()
    {
        // A decelerationRate of 0.01 makes inertial scrolling stop almost at once.
        rect.onValueChanged.AddListener(Offset);
        rect.scrollSensitivity = scrollSensitivity;
        rect.inertia = true;
        rect.decelerationRate = 0.01f;

        // Replaces any inspector value with the Button on noResult's "RawImage" child.
        noResultBtn = noResult.transform.Find("RawImage").GetComponent<Button>();
        noResult.gameObject.SetActive(false);
        ToDesignBtn.onClick.AddListener(delegate
        { 
            MobileUIManager.GetWindow<MobileSelectHouseType>().Open();
            Close();   
        });
        noResultBtn.onClick.AddListener(delegate
        {
            MobileUIManager.GetWindow<MobileSelectHouseType>().Open();
            Close();
        });
        closeBtn.onClick.AddListener(delegate
        {
            MobileUIManager.GetWindow<MobileSearchTypePanel>().Open();
            Close();
        });
    }

    private void SetScrollViewShowCount(int count)
    {
        pageSize = count;
        gridGroup.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
        // Columns are count / 2, giving two rows per page: 10 gives 5 and 8 gives 4.
        gridGroup.constraintCount = count / 2;
    }

    public void InitLoaclPos(string local, string commit)
    {
        localPos = local;
        communityPos = commit;
    }

    private void LoadSolutionJson()
    {
        status = LoadStatus.BeginLoading;
        MobileController.Instance.personalSolutionJson(localPos, communityPos, Index, pageSize, ResultCallBack);
    }

    private void ResultCallBack(bool state, SolutionJsonsReponseResultData data)
    {
        if (data.IsOperationSuccess)
        {
            Count = data.Result.RecordCount;
            SearchResultState = Count > 0;

            // Last-page check. With Count 25 and pageSize 8 there are 4 pages, so the design
            // button's parent shows only on page 4. With Count 0 the ceiling is 0, so it shows at
            // once.
            if (Index >= Mathf.CeilToInt((float)Count / pageSize))
            {
                ToDesignBtn.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                ToDesignBtn.transform.parent.gameObject.SetActive(false);
            }

            // With no results, no items or image loop are started, so status stays BeginLoading
            // and scrolling does not page.
            if (Count <= 0)
                return;
            InitData(data.Result.SolutionJsons);
        }
        else
        {
            // Resetting to None lets a later scroll retry, and offsetEnd requeues thumbnails for
            // the items already built.
            status = LoadStatus.None;
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data.ErrorMessage,0);
            offsetEnd();
        }
    }

    private void Offset(Vector2 offset)
    {
        beginOffset = true;
        fixNum++;
        // ScrollRect passes its normalized position here, and y at or below 0 means the bottom.
        // Index advances before the request is sent.
        if (offset.y <= 0 && status == LoadStatus.None)
        {
            Index++;
            status = LoadStatus.Waiting;
            LoadSolutionJson();
        }
    }

    private void InitData(List<SolutionJsonsData> jsonData)
    {
        // Unity's null comparison is true for a destroyed object, so a response that arrives after
        // the panel is gone or hidden builds nothing.
        if (this == null || this.gameObject == null || !this.gameObject.activeSelf)
        {
            return;
        }

        for (int i = 0; i < jsonData.Count; i++)
        {
            GameObject go = Instantiate(prefab, parent);
            // The ID as name is what GetSolutionData matches when the item is chosen.
            go.name = jsonData[i].ID.ToString();
            go.transform.SetParent(parent);
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.SetActive(true);


            TempJsonData data = new TempJsonData();
            data.item = go;


            Text text = go.transform.Find("houseLocation").GetComponent<Text>();

            // DetailTitle is captured for this item's click handler and shown in the detail panel.
            string DetailTitle = string.Format("{0} {1} {2}㎡", jsonData[i].CommunityName, jsonData[i].HouseTypeDescription, jsonData[i].FloorAreaSquareMeter);
            if (!string.IsNullOrEmpty(jsonData[i].HouseTypeDescription))
            { text.text += string.Format(jsonData[i].HouseTypeDescription + "  "); }
            text.text += string.Format("建筑面积约为{0}㎡", jsonData[i].FloorAreaSquareMeter);



            data.imageUrl = jsonData[i].SolutionSmallImageUrl;
            data.image = go.transform.Find("contentImage").GetComponent<Image>();
            data.loadingImage = go.transform.Find("LoadingImage").GetComponent<Image>();
            data.loadingImage.gameObject.SetActive(true);
            data.scanJsonUrl = jsonData[i].ScanedJsonUrl;
            data.scanJsonId = jsonData[i].ID.ToString();
            data.solutionJsonUrl = jsonData[i].SolutionJsonUrl;
            //友盟Param
            data.callUMStr = string.Format("{0} {1} {2} {3} {4}㎡", jsonData[i].ProvienceName, jsonData[i].CityName, jsonData[i].CommunityName, jsonData[i].HouseTypeDescription, jsonData[i].FloorAreaSquareMeter);

            Dictionary<string, object> urlData = new Dictionary<string, object>();
            urlData["url"] = data.imageUrl;
            urlData["image"] = data.image;
            urlData["loadingImage"] = data.loadingImage;
            waitLoading.Add(urlData);
            // The "Image" child is darkened here, and ClickBg turns it white when the item is
            // chosen.
            go.transform.Find("Image").GetComponent<Image>().color = Color.black;

            // The detail panel shows the item's current sprite, which is null if the thumbnail has
            // not loaded yet. Enter clears its listeners, then runs ClickBg for this item.
            go.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                DetailPanel.SetActive(true);
                DetailTypeImage.sprite = go.transform.Find("contentImage").GetComponent<Image>().sprite;
                TitleText.text = DetailTitle;
                DetailClose.onClick.AddListener(()=> { EnterTypeDesign.onClick.RemoveAllListeners();  DetailPanel.SetActive(false); });
                EnterTypeDesign.onClick.AddListener(()=> { EnterTypeDesign.onClick.RemoveAllListeners(); DetailPanel.SetActive(false); ClickBg(go); });

                GlobalAlterPanel.Instance.gameObject.GetComponent<CanvasScaler>().scaleFactor = 1.5f;
            });
            items.Add(data);
            
        }
        // Passing false makes the loader run offsetEnd once the queue empties, trimming textures
        // to the visible band.
        StartCoroutine(LoadSolutionImage(false));
    }


    private IEnumerator LoadSolutionImage(bool isDragEndCall)
    {
        while (waitLoading.Count > 0)
        {
            status = LoadStatus.Loading;

            Dictionary<string, object> data = waitLoading[0];

            string url = data["url"].ToString();
            Image image = data["image"] as Image;

            Image loadingImage = data["loadingImage"] as Image;

            // Cached path: the sprite is built from the stored texture with no loading.
            if (downloadedTexture.ContainsKey(url))
            {
                Texture2D text = downloadedTexture[url];
                Sprite temSprite = Sprite.Create(text, new Rect(0, 0, text.width, text.height), new Vector2(0.5f, 0.5f));
                image.sprite = temSprite;
                loadingImage.gameObject.SetActive(false);
                // An entry leaves the queue in the cached, success and error branches, also when
                // the download succeeds but the image is gone.
                if (waitLoading.Count > 0)
                {
                    waitLoading.RemoveAt(0);
                }
            }
            else
            {
                string localURL = ShareMethods.ReturnAIRoomHouseJsonChoosePath(url);
                FileInfo localFile = new FileInfo(localURL.Replace("file://", ""));
                WWW wwwBack = null;
                if (localFile.Exists)
                {
                    wwwBack = new WWW(localURL);
                }
                else
                {
                    wwwBack = new WWW(url);
                }
                yield return wwwBack;
                if (wwwBack.isDone && string.IsNullOrEmpty(wwwBack.error))
                {
                    // A successful remote download is written to the local path so that later
                    // loads read the file.
                    if (!localFile.Exists)
                    {
                        ShareMethods.CreateAssetsFile(localURL.Replace("file://", ""), wwwBack.bytes, wwwBack.bytes.Length);
                    }
                    // If the Image has been destroyed, the entry is dropped without caching the
                    // texture.
                    if (image != null)
                    {
                        Texture2D tex = wwwBack.texture;
                        if (!downloadedTexture.ContainsKey(url))
                        {
                            downloadedTexture.Add(url, tex);
                        }
                        Sprite temSprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                        image.sprite = temSprite;
                        loadingImage.gameObject.SetActive(false);
                        if (waitLoading.Count > 0)
                        {
                            waitLoading.RemoveAt(0);
                        }
                    }
                    else if (waitLoading.Count > 0)
                    {
                        waitLoading.RemoveAt(0);
                    }
                }
                else if (!string.IsNullOrEmpty(wwwBack.error))
                {
                    // On error, the spinner is hidden and the entry is dropped, leaving the image
                    // without a sprite.
                    loadingImage.gameObject.SetActive(false);
                    if (waitLoading.Count > 0)
                    {
                        waitLoading.RemoveAt(0);
                    }
                }
                wwwBack.Dispose();
                Resources.UnloadUnusedAssets();
            }
            // Finished marks one processed entry; status becomes None only when the queue is
            // empty.
            status = LoadStatus.Finished;
        }
        if (waitLoading.Count == 0)
        {
            status = LoadStatus.None;
            if (!isDragEndCall)
            {
                offsetEnd();
            }
        }
    }

    private void ClickBg(GameObject go)
    {
        go.transform.Find("Image").GetComponent<Image>().color = Color.white;
        // The white highlight stays for 0.5 seconds before DoSh acts on the item's name.
        StartCoroutine(DelayDo(go.transform.name));
    }

    private IEnumerator DelayDo(string name)
    {
        yield return new WaitForSeconds(0.5f);
        DoSh(name);
    }

    private void DoSh(string name)
    {
        TempJsonData data = GetSolutionData(name);
        // The item's solution JSON URL is passed as the scanning URL, together with its id. Both
        // this window and MobileDrawWay are closed afterwards.
        string result = ResultJson(data.solutionJsonUrl, data.scanJsonId);
        //友盟 户型选择
        ShareMethods.callUMEventByData("DesignType_HouseLibrary_SelectHouse", data.callUMStr);
        CSencesController.Instance.uiSelectDesignHouseLayoutInfo(result);
        MobileUIManager.GetWindow<MobileDrawWay>().Close();
        Close();
    }

    private TempJsonData GetSolutionData(string id)
    {
        // Linear search by item name; returns null when no item matches.
        TempJsonData data = null;
        if (items.Count > 0)
        {
            foreach (TempJsonData d in items)
            {
                if (d.item.name.Equals(id))
                {
                    data = d;
                    break;
                }
            }
        }
        return data;
    }

    public override void Close()
    {
        // Coroutines stop first so the loader does not touch items destroyed below.
        StopAllCoroutines();
        downloadedTexture.Clear();
        if (parent.childCount > 1)
        {
            // Children are destroyed from the last down to index 1, which keeps parent's first
            // child. DestroyImmediate lowers childCount at once, so the reverse loop stays in
            // range.
            for (int i = parent.childCount - 1; i >= 1; i--)
            {
                DestroyImmediate(parent.GetChild(i).gameObject);
            }
        }
        if (waitLoading.Count > 0)
        {
            waitLoading.Clear();
        }
        if (items.Count > 0)
        {
            items.Clear();
        }
        Resources.UnloadUnusedAssets();

        ToDesignBtn.transform.parent.gameObject.SetActive(false);
        base.Close();
    }

    private string ResultJson(string url = "", string id = "")
    {
        DesignHouseLayoutInfoData data = new DesignHouseLayoutInfoData();
        data.Location = MobileUIManager.GetWindow<MobileSearchTypePanel>().LocationValue;
        data.CommunityName = communityPos;
        data.ProvideVersion = 1;
        // The fields are filled from MobileSearchTypePanel's LocationValue, the community from
        // InitLoaclPos, fixed values 1 and -1, and the given url and id, then serialized with
        // Json.NET.
        data.mobileSelectDrawType = -1;
        data.ScanningJsonUrl = url;
        data.ScanningID = id;
        return JsonConvert.SerializeObject(data);
    }
}
