/*
 * Shows a set of series with their product images and lets the user delete all of them.
 * ShowProducts takes a table mapping series IDs to names. With no product data it fetches products
 * for every series and treats the view as a brand (isSeries false); otherwise it uses the given
 * data as a single-series view. getProuctsCallback builds one header per series and one image per
 * matching product, and LoadTexture fills each image asynchronously. Close destroys the rows and
 * every texture and sprite recorded in loadedAssets; a successful clear-all calls the stored
 * callback before closing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using LantaviaUnityShare;
/// <summary>
/// 产品面板
/// </summary>

public class DeleteSeriesProductPanel : UIView
{
    public Button cancelBtn;
    public Button ClearAllBtn;

    public Text TitleText;
    public GameObject SeriesPrefab;
    public GameObject ProductPrefab;
    public Transform Content;

    /// <summary>
    /// Keys must be boxed ints, because every loop over Keys casts them to int. Values are shown as
    /// series titles through ToString.
    /// </summary>
    private Hashtable Series = new Hashtable();
    /// <summary>
    /// Bounding box that product images are scaled into while keeping their aspect ratio.
    /// </summary>
    private Vector2 maxVec = new Vector2(200, 150); // 产品图片的规范大小
    /// <summary>
    /// Holds the textures and sprites created in LoadTexture. Close destroys them because they are
    /// not released along with the rows that show them.
    /// </summary>
    private List<UnityEngine.Object> loadedAssets = new List<UnityEngine.Object>();
    private bool isSeries;

    private ClearfinishCallback clearfinishCallback;

    public delegate void ClearfinishCallback();
    public override void Init()
    {
        base.Init();
        cancelBtn.onClick.AddListener(delegate { Close(); });
        ClearAllBtn.onClick.AddListener(delegate {
            string content = isSeries ? "清空后将无法恢复，您确定要清空该系列下的所有产品？" : "清空后将无法恢复，您确定要清空该品牌下的所有系列和产品？";
            // Deletion runs when the dialog reports true. The request sends every series ID shown,
            // passing true for the brand view and false for the series view.
            GlobalAlterPanel.Instance.Open(content, "取消", "确定", "全部清空", delegate(bool isCancel) {
                if (isCancel) 
                {
                    List<int> seriestIDs = new List<int>();
                    foreach (int ID in Series.Keys) {
                        seriestIDs.Add(ID);
                    }
                    ZFTools.OpenLoadingPanel("正在删除,请稍候...", true);
                    PCController.pcController.personDeleteCustomerSeriesAndProduct(ZFTools.GetCustomerID(), seriestIDs, !isSeries, ClearProductCallback);
                }
            });
        });
    }

    /// <summary>
    /// A failed delete leaves the panel open with its content, so the user can retry.
    /// </summary>
    public void ClearProductCallback (bool isSuceess,defaultData data)
    {
        ZFTools.CloseLoadingPanel();
        if (isSuceess && data.IsOperationSuccess)
        {
            ZFTools.AlertTips("删除成功!", 1f);
            if (clearfinishCallback != null) 
            {
                clearfinishCallback();
            }
            Close();
        }
        else {
            ZFTools.AlertTips("删除失败，请重试", 1f);
        }
    }

    /// <summary>
    /// show products
    /// </summary>
    /// <param name="series">series ID to series name</param>
    public void ShowProducts(string Name, Hashtable series, ClearfinishCallback callback, ProductSummariesReponseData data = null)
    {
        base.Open();
        ZFTools.OpenLoadingPanel("正在加载,请稍候...", true);
        clearfinishCallback = callback;
        TitleText.text = Name;
        // Stores the caller's Hashtable itself, not a copy, so the Clear in Close also empties the
        // caller's table.
        Series = series;

        if (data == null)
        {
            isSeries = false;
            List<int> seriestIDs = new List<int>();
            foreach (int ID in Series.Keys)
            {
                seriestIDs.Add(ID);
            }
            PCController.pcController.personGetAllCustomerProduceBySeriesIDs(ZFTools.GetCustomerID(), seriestIDs, getProuctsCallback);
        }
        else {
            isSeries = true;
            // The series view skips the request and builds rows directly from the given data,
            // still through the same callback.
            getProuctsCallback(true, data);
        }
    }

    void getProuctsCallback(bool isSuceess ,ProductSummariesReponseData data) 
    {
        ZFTools.CloseLoadingPanel();
        if (isSuceess && data.IsOperationSuccess && data.Result != null)
        {
            // For each series the whole product list is scanned and products with a matching
            // SeriesID are kept. A product whose series is not in the table is never shown.
            foreach (int seriesID in Series.Keys)
            {
                GameObject series = GameObject.Instantiate(SeriesPrefab, Content);
                Text title =  series.GetComponentInChildren<Text>();
                if (title != null)
                {
                    title.text = Series[seriesID].ToString();
                }

                // When there are no products at all, the series headers still appear, with empty
                // grids.
                if (data.Result.Products.Count > 0)
                {
                    Transform imgContent = series.GetComponentInChildren<GridLayoutGroup>().transform;
                    if (imgContent != null) 
                    {
                        foreach(ProductSummariesData item in data.Result.Products)
                        {
                            if (item.SeriesID == seriesID)
                            {
                                GameObject produceObj = GameObject.Instantiate(ProductPrefab, imgContent);
                                Image produceImg = produceObj.GetComponentInChildren<Image>();
                                StartCoroutine(LoadTexture(item.MiddleImageURL, produceImg));
                            }
                        }
                    }
                  
                }
            }
        }
        else {
            ZFTools.AlertTips("产品信息获取失败，请重试", 1f);
        }
    }

    /// <summary>
    /// load image
    /// </summary>
    /// <param name="url"></param>
    /// <param name="img"></param>
    /// <returns></returns>
    IEnumerator LoadTexture(string url, Image img)
    {
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            if (www.isDone)
            {
                if (www.bytes.Length > 0)
                {
                    // The 1x1 size is only a placeholder; LoadImage resizes the texture to match
                    // the decoded image.
                    Texture2D t2d = new Texture2D(1, 1, TextureFormat.RGBA32, false);
                    loadedAssets.Add(t2d);
                    t2d.LoadImage(www.bytes);
                    t2d.Apply();
                    // Close may have destroyed the image while the download ran. Unity's null
                    // comparison then skips it.
                    if (img != null)
                    {
                        img.sprite = Sprite.Create(t2d, new Rect(0, 0, t2d.width, t2d.height), new Vector2(0.5f, 0.5f));
                        loadedAssets.Add(img.sprite);
                        // Wide images take the full 200 width: 400x100 becomes 200x50. Other
                        // images take the full 150 height: 100x300 becomes 50x150, and a square
                        // 300x300 becomes 150x150.
                        if (t2d.width > t2d.height)
                        {
                            img.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(maxVec.x, (t2d.height * maxVec.x) / t2d.width);
                        }
                        else
                        {
                            img.transform.GetComponent<RectTransform>().sizeDelta = new Vector2((t2d.width * maxVec.y) / t2d.height, maxVec.y);
                        }
                    }

                }
            }
        }
    }

    public override void Close()
    {
        Series.Clear();
        clearfinishCallback = null;
        isSeries = false;
        if (Content.childCount> 0) 
        {
            // The loop runs from the last child down, so removing children does not shift indexes
            // still to be visited. DestroyImmediate empties Content at once, so a following
            // ShowProducts starts clean.
            for (int i = Content.childCount - 1; i >= 0; i--) 
            {
                DestroyImmediate(Content.GetChild(i).gameObject);
            }
        }
        for (int i = loadedAssets.Count - 1; i >= 0; i--)
        {
            if (loadedAssets[i] != null)
            {
                Destroy(loadedAssets[i]);
            }
        }
        loadedAssets.Clear();

        base.Close();
    }
}
