/*
 * Shows paged house-layout search results, six records per request, in a scrolling grid with
 * lazily loaded thumbnails. Open resets the page and asks PCController for data. ResultCallBack
 * sets Count, which switches between the result and no-result views, and passes the records to
 * Init, which builds one row per record and queues its thumbnail. LoadSolutionImage drains that
 * queue from an in-memory texture cache, a local file cache or the network. Scroll events request
 * the next page at the bottom and, once scrolling stops, offsetEnd reloads visible thumbnails and
 * drops off-screen ones. Choosing a row or the design button serializes the search as JSON for
 * CSencesController, then Close tears everything down.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class HouseSearchResultPanel : MonoBehaviour
{
    /// <summary>
    /// Gates paging: Offset asks for a new page only while this is None. A load cycle moves it
    /// through Waiting/BeginLoading, Loading and Finished, and it returns to None when the image
    /// queue empties or a request fails.
    /// </summary>
    private LoadStatus status;

    /// <summary>
    /// Pending thumbnail loads. Each entry holds "url", "image" and "loadingImage" keys and is
    /// consumed from index 0 by LoadSolutionImage.
    /// </summary>
    List<Dictionary<string, object>> waitLoading = new List<Dictionary<string, object>>();
    private List<HouseJsonNode> items = new List<HouseJsonNode>();
    /// <summary>
    /// Page number sent with a page size of 6. It starts at 1 and is incremented by Offset.
    /// </summary>
    int Index = 1;
    private string locationPos;
    private string communityPos;


    public Button closeBtn;
    public GameObject noResult;
    public GameObject haveResult;
    public Button noResultBtn;
    public Text resultText;
    public Scrollbar slider;
    public ScrollRect rect;
    public GameObject prefab;
    public Transform parent;
    public Button ToDesignBtn;
    public GameObject DetailPanel;
    public Button DetailClose;
    public Text TitleText;
    public Image DetailTypeImage;
    public Button EnterTypeDesign;
    public GameObject LoadingImage;
    RectTransform gridRect;

    bool searchResultState;
    public bool SearchResultState { private set { searchResultState = value; haveResult.SetActive(value); noResult.SetActive(!value); } get { return searchResultState; } }

    int count = 0;
    /// <summary>
    /// Setting Count drives SearchResultState and the summary text. For example, 3 shows haveResult
    /// with the number in orange, and 0 shows noResult with it in green.
    /// </summary>
    public int Count { private set { count = value; SearchResultState = value > 0; string state = SearchResultState ? "orange" : "green"; resultText.text = string.Format("为您找到<color={0}>{1}</color>张符合要求的户型图", state, value); } get { return count; } }


    public bool State { get { return gameObject.activeSelf; } }

    /// <summary>
    /// Thumbnail textures keyed by URL. Entries are removed for rows outside the visible window,
    /// and the whole cache is cleared on Close.
    /// </summary>
    private Dictionary<string, Texture2D> downloadedTexture = new Dictionary<string, Texture2D>();
    public void Open()
    {
        gameObject.SetActive(true);
        Index = 1;
        resultText.text = string.Format("正在为您搜索数据,请耐心等待...");
        // With a location set, the result view is shown before the response arrives; Count later
        // decides which view stays.
        if (!string.IsNullOrEmpty(locationPos)) { haveResult.SetActive(true); noResult.SetActive(false); }
        LoadSolutionJson();
    }

    /// <summary>
    /// Scroll-stop detection: Offset sets beginOffset and increments fixNum, and FixedUpdate
    /// compares fixNum with the value it saw on its previous step.
    /// </summary>
    private bool beginOffset = false;
    private int fixNum = 0;
    private int lastFixNum = 0;

    public void FixedUpdate()
    {
        if (beginOffset)
        {
            // No scroll event arrived between two fixed steps, so scrolling is treated as stopped:
            // the counters reset and offsetEnd runs once.
            if (fixNum == lastFixNum)
            {
                beginOffset = false;
                fixNum = 0;
                lastFixNum = 0;
                offsetEnd();
            }
            else
            {
                lastFixNum = fixNum;
            }
        }
    }

    public void Initialize()
    {
        parent.Find("Image").gameObject.SetActive(false);
        Index = 1;
        gridRect = parent.GetComponent<RectTransform>();
        // Clearing first keeps a repeated Initialize from registering Offset more than once.
        rect.onValueChanged.RemoveAllListeners();
        rect.onValueChanged.AddListener(Offset);
        rect.scrollSensitivity = 40;
        rect.inertia = true;
        rect.decelerationRate = .01f;
        gameObject.SetActive(false);
        closeBtn.onClick.AddListener(() => { Close(); HouseUIManger.Instance.HouseTypeSearch.Open(); });
        // The no-result button starts design with an empty URL and ID, which ResultHouseJson
        // serializes as blanks.
        noResultBtn.onClick.AddListener(() => { string houseJson = ResultHouseJson("", ""); CSencesController.Instance.uiSelectDesignHouseLayoutInfo(houseJson); Close(); });
        // Count 0 starts the panel in the no-result state with its summary text.
        Count = 0;
    }

    private void offsetEnd()
    {
        // Rows count as visible when the absolute value of their y lies in [content y, content y +
        // 1000). For example, with content at 300, rows at |y| from 300 up to below 1300 are
        // queued, and the rest lose their sprite and cache entry.
        float min = rect.content.transform.localPosition.y;
        float max = rect.content.transform.localPosition.y + 1000;
        foreach (HouseJsonNode node in items)
        {
            if (Mathf.Abs(node.item.transform.localPosition.y) >= min && Mathf.Abs(node.item.transform.localPosition.y) < max)
            {
                // Rows that already show a sprite are queued too; they take the cache path when
                // their URL is still in downloadedTexture.
                if (node.image.sprite == null) { node.loadingImage.gameObject.SetActive(true); }
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic["url"] = node.imageUrl;
                dic["image"] = node.image;
                dic["loadingImage"] = node.loadingImage;
                waitLoading.Add(dic);
            }
            else
            {
                node.image.sprite = null;
                if (downloadedTexture.ContainsKey(node.imageUrl))
                {
                    downloadedTexture[node.imageUrl] = null;
                    downloadedTexture.Remove(node.imageUrl);
                }
            }
        }
        // Passing true stops LoadSolutionImage from calling offsetEnd again when its queue
        // empties.
        StartCoroutine(LoadSolutionImage(true));
    }

    private void Offset(Vector2 offset)
    {
        beginOffset = true;
        fixNum++;
        // A vertical normalized position of 0 is the bottom of a ScrollRect. A page is requested
        // only when no load is running, and Waiting blocks further pages until the response is
        // handled.
        if (offset.y <= 0 && status == LoadStatus.None)
        {
            Index++;
            status = LoadStatus.Waiting;
            LoadSolutionJson();
        }
    }

    private void Init(List<SolutionJsonsData> jsonData)
    {
        // this == null catches a destroyed component; rows are not built for a panel that is gone
        // or hidden.
        if (this == null || gameObject == null || !gameObject.activeSelf) { return; }
        if (jsonData.Count <= 0) { return; }
        status = LoadStatus.Loading;
        for (int i = 0; i < jsonData.Count; i++)
        {
            // Each row is named with its record ID, which GetSolutionData later matches to find
            // the row's node.
            GameObject go = GameObject.Instantiate(prefab, parent);
            go.name = jsonData[i].ID.ToString();

            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.SetActive(true);
            HouseJsonNode node = new HouseJsonNode();
            node.item = go;

            Text houseType = go.transform.Find("houseType").GetComponent<Text>();
            Text location = go.transform.Find("houseLocation").GetComponent<Text>();
            string DetailTitle = String.Format("{0} {1} {2}㎡", jsonData[i].CommunityName, jsonData[i].HouseTypeDescription, jsonData[i].FloorAreaSquareMeter);
            houseType.text = String.Format("{0}㎡  {1}", jsonData[i].FloorAreaSquareMeter, jsonData[i].HouseTypeDescription);
            location.text = String.Format("{0}  {1}", jsonData[i].CityName, jsonData[i].CommunityName);

            node.imageUrl = jsonData[i].SolutionSmallImageUrl;
            node.image = go.transform.Find("contentImage").GetComponent<Image>();
            node.loadingImage = go.transform.Find("LoadingImage").GetComponent<Image>();
            node.loadingImage.gameObject.SetActive(true);

            node.scanJsonUrl = jsonData[i].ScanedJsonUrl;
            node.scanJsonId = jsonData[i].ID.ToString();
            node.solutionJsonUrl = jsonData[i].SolutionJsonUrl;

            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic["url"] = node.imageUrl;
            dic["image"] = node.image;
            dic["loadingImage"] = node.loadingImage;
            // DetailTitle and BiggerSolutionImageUrl are per-iteration locals, so each row's click
            // closure keeps its own values.
            string BiggerSolutionImageUrl = jsonData[i].SolutionImageUrl;
            waitLoading.Add(dic);

            // Each pass puts back the same listener; clearing first leaves exactly one on
            // ToDesignBtn.
            ToDesignBtn.onClick.RemoveAllListeners();
            ToDesignBtn.onClick.AddListener(() =>
            {
                string houseJson = ResultHouseJson("", "");
                CSencesController.Instance.uiSelectDesignHouseLayoutInfo(houseJson);
                Close();
            });

            go.transform.Find("bg").gameObject.SetActive(false);
            go.GetComponent<Button>().onClick.AddListener(delegate
            {
                DetailPanel.SetActive(true);
                LoadingImage.SetActive(true);
                StartCoroutine(LoadBiggerSolutionImage(BiggerSolutionImageUrl));
                TitleText.text = DetailTitle;
                DetailClose.onClick.AddListener(() => { LoadingImage.SetActive(false); if (DetailTypeImage.sprite != null) { Destroy(DetailTypeImage.sprite); BiggerSolutionImagetexture = null; } DetailPanel.SetActive(false); EnterTypeDesign.onClick.RemoveAllListeners(); });
                // Entering design frees the large preview sprite, hides the detail panel and,
                // through ClickBg, opens design with this row's solution URL and ID after one
                // second.
                EnterTypeDesign.onClick.AddListener(() => {
                    LoadingImage.SetActive(false); if (DetailTypeImage.sprite != null) { Destroy(DetailTypeImage.sprite); BiggerSolutionImagetexture = null; }
                    CUserInterface.fnSetLoading("1");
                    DetailPanel.SetActive(false); EnterTypeDesign.onClick.RemoveAllListeners(); ClickBg(go);
                });
            });

            items.Add(node);
        }
        // Started without isDragEndCall, so after the queue drains, offsetEnd re-evaluates which
        // rows are visible.
        StartCoroutine(LoadSolutionImage());
    }
    Texture2D BiggerSolutionImagetexture;
    private void LoadSolutionJson()
    {
        status = LoadStatus.BeginLoading;
        // Requests page Index with six records; ResultCallBack receives the reply.
        PCController.pcController.personalSolutionJson(locationPos, communityPos, Index, 6, ResultCallBack);
    }
    private IEnumerator LoadBiggerSolutionImage(string BiggerSolutionImageUrl)
    {
        WWW www = new WWW(BiggerSolutionImageUrl);
        yield return www;
        // On failure a toast is shown; the loading indicator is hidden in both cases.
        if (www.texture != null)
        {
            Texture2D downloaded = new Texture2D(1, 1, TextureFormat.ARGB32, false);
            downloaded.LoadImage(www.bytes);
            downloaded.Apply();
            BiggerSolutionImagetexture = downloaded;
            Sprite sprite = Sprite.Create(BiggerSolutionImagetexture, new UnityEngine.Rect(0, 0, BiggerSolutionImagetexture.width, BiggerSolutionImagetexture.height), new Vector2(0.5f, 0.5f));
            DetailTypeImage.sprite = sprite;
        }
        else
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("详情图加载失败!", 0);
        }
        LoadingImage.SetActive(false);
    }
    private IEnumerator LoadSolutionImage(bool isDragEndCall = false)
    {
        // The queue is handled one entry at a time from its head. An entry is removed after its
        // image is set, its image is gone or its download reports an error.
        while (waitLoading.Count > 0)
        {
            status = LoadStatus.Loading;
            Dictionary<string, object> dic = waitLoading[0];
            string url = dic["url"].ToString();
            Image image = dic["image"] as Image;
            Image loadingImage = dic["loadingImage"] as Image;
            // Cache hit: a new sprite is built from the stored texture without any I/O.
            if (downloadedTexture.ContainsKey(url))
            {
                Texture2D texture = downloadedTexture[url];
                Sprite sprite = Sprite.Create(texture, new UnityEngine.Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                image.sprite = sprite;
                loadingImage.gameObject.SetActive(false);
                if (waitLoading.Count > 0)
                    waitLoading.RemoveAt(0);
            }
            else
            {
                string localURL = ShareMethods.ReturnAIRoomHouseJsonChoosePath(url);
                FileInfo searchFile = new FileInfo(localURL.Replace("file://", ""));
                WWW www;
                if (searchFile.Exists)
                {
                    www = new WWW(localURL);
                }
                else
                {
                    www = new WWW(url);
                }
                yield return www;
                if (www.isDone && string.IsNullOrEmpty(www.error))
                {
                    // Only bytes fetched from the network are written to the local cache.
                    if (!searchFile.Exists)
                    {
                        ShareMethods.CreateAssetsFile(localURL.Replace("file://", ""), www.bytes, www.bytes.Length);
                    }
                    // If the row's image was destroyed while downloading, the entry is dropped
                    // without creating a texture.
                    if (image != null)
                    {
                        Texture2D downloaded = new Texture2D(1, 1, TextureFormat.ARGB32, false);
                        downloaded.LoadImage(www.bytes);
                        downloaded.Apply();
                        if (!downloadedTexture.ContainsKey(url))
                        {
                            downloadedTexture.Add(url, downloaded);
                        }
                        Sprite sprite = Sprite.Create(downloaded, new UnityEngine.Rect(0, 0, downloaded.width, downloaded.height), new Vector2(0.5f, 0.5f));
                        image.sprite = sprite;
                        loadingImage.gameObject.SetActive(false);
                        if (waitLoading.Count > 0)
                            waitLoading.RemoveAt(0);
                    }
                    else if (waitLoading.Count > 0)
                        waitLoading.RemoveAt(0);


                }
                else if (!string.IsNullOrEmpty(www.error))
                {
                    loadingImage.gameObject.SetActive(false);
                    if (waitLoading.Count > 0)
                        waitLoading.RemoveAt(0);
                }
                www.Dispose();
                // Unused assets are unloaded after every disk or network load.
                Resources.UnloadUnusedAssets();
            }
            status = LoadStatus.Finished;
        }


        // An empty queue sets status back to None, which lets Offset request the next page again.
        if (waitLoading.Count == 0)
        {
            status = LoadStatus.None;
            if (!isDragEndCall) { offsetEnd(); }
        }
    }

    private void ClickBg(GameObject go)
    {
        go.transform.Find("bg").gameObject.SetActive(true);
        // The row's "bg" highlight shows for one second before DoSh hands the selection on.
        StartCoroutine(DelayDo(go.name));
    }

    private IEnumerator DelayDo(string name)
    {
        yield return new WaitForSeconds(1f);
        DoSh(name);
    }
    private void DoSh(string name)
    {
        // Finds the row by its object name, which Init set to the record ID.
        HouseJsonNode node = GetSolutionData(name);
        string houseJson = ResultHouseJson(node.solutionJsonUrl, node.scanJsonId);
        CSencesController.Instance.uiSelectDesignHouseLayoutInfo(houseJson);
        Close();
    }

    private string ResultHouseJson(string url = "", string id = "")
    {
        // Location is taken from the search panel and the community from this panel. A design
        // started without a row leaves the URL and ID empty.
        string json = JsonConvert.SerializeObject(new DesignHouseLayoutInfoData()
        {
            Location = HouseUIManger.Instance.HouseTypeSearch.LocationValue,
            CommunityName = communityPos,
            ProvideVersion = 1,
            mobileSelectDrawType = -1,
            ScanningJsonUrl = url,
            ScanningID = id
        });
        return json;
    }

    private HouseJsonNode GetSolutionData(string id)
    {
        // Returns the first row whose name equals id, or null when none matches or the list is
        // empty.
        HouseJsonNode result = null;
        if (items.Count > 0)
        {
            foreach (var node in items)
            {
                if (node.item.name.Equals(id))
                {
                    result = node;
                    break;
                }
            }
        }
        return result;
    }

    private void ResultCallBack(bool state, SolutionJsonsReponseResultData data)
    {
        // Drops replies that arrive after the panel was destroyed, hidden or disabled.
        if (this == null || gameObject == null || !gameObject.activeSelf || !enabled) { return; }

        if (data.IsOperationSuccess)
        {
            //解析数据
            Count = data.Result.RecordCount;
            // With no records, the Count setter has already shown the no-result view, and the
            // method returns before the design button is toggled.
            if (Count <= 0) { return; }

            Init(data.Result.SolutionJsons);
        }
        else
        {
            // A failed request resets status so scrolling can ask again, and it refreshes the
            // visible thumbnails.
            status = LoadStatus.None;
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data.ErrorMessage, 0);
            offsetEnd();
        }

        // Shows the design button's container once the last page is reached. For example, Count 14
        // gives ceil(14/6) = 3 pages, so it appears when Index is 3.
        if (Index >= Mathf.CeilToInt(Count / 6f))
        {
            ToDesignBtn.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            ToDesignBtn.transform.parent.gameObject.SetActive(false);
        }
    }

    public void Init(string localPos, string commuityPos)
    {
        // Stores the search filters that LoadSolutionJson sends; Close clears them, so this must
        // run again before the next Open.
        locationPos = localPos;
        communityPos = commuityPos;
    }

    private void Close()
    {
        downloadedTexture.Clear();
        // Coroutines stop before rows are destroyed and the queue is cleared, so no pending load
        // touches a destroyed image.
        StopAllCoroutines();
        DestroyExistPrefab();
        if (waitLoading.Count > 0) { waitLoading.Clear(); };
        if (items.Count > 0) { items.Clear(); };
        locationPos = "";
        communityPos = "";
        Resources.UnloadUnusedAssets();
        gameObject.SetActive(false);
        ToDesignBtn.transform.parent.gameObject.SetActive(false);
    }

    private void DestroyExistPrefab()
    {
        // Destroys every child except index 0, back to front. DestroyImmediate lowers childCount
        // at once.
        if (parent.childCount > 1)
        {
            for (int i = parent.childCount - 1; i >= 1; i--)
            {
                DestroyImmediate(parent.GetChild(i).gameObject);
            }
        }
    }

    /// <summary>
    /// Per-row record linking the row object to its thumbnail target, loading indicator and the
    /// URLs and ID used when design starts.
    /// </summary>
    private class HouseJsonNode
    {
        public GameObject item;
        public string imageUrl;
        public string scanJsonUrl;
        public string scanJsonId;
        public string solutionJsonUrl;
        public Image image;
        public Image loadingImage;
    }
}
