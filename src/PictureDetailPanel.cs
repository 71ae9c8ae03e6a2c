/*
 * Pages through one of two image sets, rendered images or pictures, chosen by IsRenderOrPicture.
 * SetTextureNew receives the nodes, the URLs, the start page, the page count and a callback. Each
 * URL gets a null slot in the matching texture dictionary and a download coroutine that fills it.
 * The PageIndex setter draws the current page and shows mask while its slot is still null.
 * Deleting removes the page from the node list, URL list and dictionary and records its GUID, and
 * Close hands the recorded GUIDs to the callback with 1 for renders and 0 for pictures.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PictureDetailPanel : UIBase
{
    /// <summary>
    /// Receives the deleted GUIDs and the set flag when the panel closes.
    /// </summary>
    public Action<List<string> , int> DeleteCallBack;
    public Button closeBtn, delBtn, loadBtn, shareBtn;
    public RawImage raw;
    public Button leftBtn, rightBtn;
    public Text showCount;
    private List<string> deleGUID = new List<string>();
    /// <summary>
    /// Keyed by URL; a null value marks a download that has not finished.
    /// </summary>
    private Dictionary<string, Texture2D> picTextureDic = new Dictionary<string, Texture2D>();
    private Dictionary<string, Texture2D> renderTextureDic = new Dictionary<string, Texture2D>();
    private List<string> picList = new List<string>();
    private List<string> renderList = new List<string>();
    public bool IsRenderOrPicture { get; private set; }

    private List<PictureLibraryNode> _renderNode { get; set; }
    private List<PictureLibraryNode> _picNode { get; set; }

    private int count;
    private Texture2D tempTexture;

    private int pageIndex;
    public int PageIndex
    {
        get { return pageIndex; }
        set
        {
            raw.texture = null;
            tempTexture = null;
            // Values below 0 become 0, and values at or above count become count. With count 5,
            // page 0 hides the left arrow and page 4 hides the right arrow.
            if (value <= 0)
                value = 0;
            if (value >= count)
                value = count;

            leftBtn.gameObject.SetActive(value > 0);
            rightBtn.gameObject.SetActive(value + 1 < count);

            if (IsRenderOrPicture)
            {
                // If the list has no entry for the page, the image stays empty and mask keeps its
                // previous state.
                if (renderList.Count > value && renderTextureDic.ContainsKey(renderList[value]))
                {
                    if (renderTextureDic[renderList[value]] == null)
                    {
                        raw.texture = null;
                        mask.SetActive(true);
                    }
                    else
                    {
                        mask.SetActive(false);
                        raw.texture = renderTextureDic[renderList[value]];
                        tempTexture = renderTextureDic[renderList[value]];
                        // Height is fixed at 980 and width follows the aspect ratio, so a
                        // 1920x1080 texture gets about 1742 x 980.
                        raw.GetComponent<RectTransform>().sizeDelta =
                            new Vector2((float) tempTexture.width / tempTexture.height * 980, 980);
                    }
                }
            }
            else
            {
                if (picList.Count > value && picTextureDic.ContainsKey(picList[value]))
                {
                    if (picTextureDic[picList[value]] == null)
                    {
                        raw.texture = null;
                        mask.SetActive(true);
                    }
                    else
                    {
                        mask.SetActive(false);
                        raw.texture = picTextureDic[picList[value]];
                        tempTexture = picTextureDic[picList[value]];
                        raw.GetComponent<RectTransform>().sizeDelta =
                            new Vector2((float) tempTexture.width / tempTexture.height * 980, 980);
                    }
                }
            }
            showCount.text = string.Format("{0}/{1}页", value + 1, count);
            pageIndex = value;
            // TempIndex records the last page set, and the download coroutines compare it before
            // redrawing.
            TempIndex = pageIndex;
        }
    }

    private int TempIndex;
    public GameObject mask;

    public override void Init()
    {
        _renderNode = new List<PictureLibraryNode>();
        _picNode = new List<PictureLibraryNode>();
        mask.SetActive(false);
        closeBtn.onClick.AddListener(() => { Close(); });
        delBtn.onClick.AddListener(() =>
        {
            GlobalAlterPanel.Instance.Open("是否删除照片?", "取消", "确定", "", ClickBack);
        });

        loadBtn.onClick.AddListener(() =>
        {
            // Saving runs only in the Windows editor or player, and only once the page's texture
            // has loaded; on other platforms an alert is shown.
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
            {
                if (tempTexture != null)
                    SelectPicturePanel.Instance.SaveProject(tempTexture);
            }
            else
            {
                PCController.pcController.showAlertMessage("该功能暂时不能使用",3f);
            }
        });


        shareBtn.onClick.AddListener(() =>
        {
            string url="";
            if (IsRenderOrPicture)
            {
                if (renderList.Count > PageIndex)
                {
                    url = renderList[PageIndex];
                }
            }
            else
            {
                if (picList.Count > PageIndex)
                {
                    url = picList[PageIndex];
                }
            }

            // An empty URL, from a page past the list or from an empty entry, alerts the user and
            // uploads a diagnostic naming the panel.
            if (!string.IsNullOrEmpty(url))
            {
                QrCodeManger.Instance.InitializeQC(url);
            }
            else
            {
                string prompt = "链接地址有误,请刷新后尝试";
                PCController.pcController.showAlertMessage(prompt,3f);
                PCExampleClass pc = new PCExampleClass();
                prompt += "PictureDetailPanel - Init " ;
                prompt += " url is empty";
                pc.UploadAppDiagnosisForError(prompt);
            }

        });

        leftBtn.onClick.AddListener(() => { PageIndex--; });
        rightBtn.onClick.AddListener(() => { PageIndex++; });
    }

    public override void Close()
    {
        base.Close();
        tempTexture = null;
        // The callback gets the same list that is cleared right after, so it must use or copy the
        // GUIDs during the call.
        if (DeleteCallBack != null)
        {
            DeleteCallBack(deleGUID, IsRenderOrPicture ? 1 : 0);
        }
        deleGUID.Clear();
        DrawLineTo2D.current.showWallSize = false;
        DrawWallSizeInfo.showWallSize = false;
        // Stopping coroutines abandons any downloads still running.
        StopAllCoroutines();
        
    }

    private void ClickBack(bool state)
    {
        if (state)
        {
            if (IsRenderOrPicture)
            {
                // The node list, dictionary and URL list must share indexes. The node is removed
                // first; the URL list still holds its entry, so that entry is used to remove the
                // dictionary key before it is removed itself.
                CUserInterface.userInterface.fnDeleteSolutionTexture(_renderNode[PageIndex].guid);
                deleGUID.Add(_renderNode[PageIndex].guid);
                _renderNode.RemoveAt(PageIndex);
                if (renderTextureDic.ContainsKey(renderList[PageIndex]))
                {
                    renderTextureDic.Remove(renderList[PageIndex]);
                }
                renderList.RemoveAt(PageIndex);
            }
            else
            {
                CUserInterface.userInterface.fnDeleteSolutionTexture(_picNode[PageIndex].guid);
                deleGUID.Add(_picNode[PageIndex].guid);
                _picNode.RemoveAt(PageIndex);

                if (picTextureDic.ContainsKey(picList[PageIndex]))
                {
                    picTextureDic.Remove(picList[PageIndex]);
                }
                picList.RemoveAt(PageIndex);
            }
            // Steps back one page. Deleting page 2 of 3 leaves count 2 and page 1; deleting page 0
            // gives -1, which is clamped to 0 and now shows the former page 1.
            count--;
            PageIndex--;
        }
    }

    public void SetTextureNew(List<PictureLibraryNode> node,bool state, List<string> list, int index, int count, Action<List<string> , int> callback)
    {
        // Reopens with the JsonValue already held.
        base.Open(JsonValue);
        IsRenderOrPicture = state;
        if (state)
        {
            // The caller's lists are stored, not copied, so deletions also remove entries from
            // them.
            _renderNode = node;
            renderList = list;
            for (int i = 0; i < renderList.Count; i++)
            {
                // Textures already loaded for a URL are kept; only new URLs get a null slot.
                if (!renderTextureDic.ContainsKey(renderList[i]))
                {
                    renderTextureDic.Add(renderList[i],null);
                }
            }

            for (int i = 0; i < renderList.Count; i++)
            {
                // Each URL is downloaded again even if its texture is cached; the coroutine
                // discards the result when the slot is already filled.
                if(gameObject.activeSelf)
                    StartCoroutine(LoadRenderTexture(renderList[i]));
            }
        }
        else
        {
            picList = list;
           
            _picNode = node;
            for (int i = 0; i < picList.Count; i++)
            {
                if (!picTextureDic.ContainsKey(picList[i]))
                {
                    picTextureDic.Add(picList[i], null);
                }
            }
            for (int i = 0; i < picList.Count; i++)
            {
                if (gameObject.activeSelf)
                    StartCoroutine(LoadPictureTexture(picList[i]));
            }
        }
        // count is stored before PageIndex is set, so the clamp uses the new page count.
        this.count = count;
        PageIndex = index;
        DeleteCallBack = callback;
    }

    private IEnumerator LoadPictureTexture(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error) && www.isDone)
        {
            // LoadImage resizes the 1x1 texture to the size of the decoded image.
            Texture2D http = new Texture2D(1, 1, TextureFormat.ARGB32, false);
            http.LoadImage(www.bytes);
            http.Apply();
            // The texture is kept only if the slot still exists and is empty; otherwise it is
            // destroyed rather than left unused, for example after a page was deleted or a second
            // download finished.
            if (picTextureDic.ContainsKey(url) && picTextureDic[url] == null)
            {
                picTextureDic[url] = http;
            }
            else
            {
                Destroy(http);
            }
            // Setting PageIndex again redraws the current page whenever any picture download
            // finishes, even one for another page.
            if (picList.Count > PageIndex && picTextureDic.ContainsKey(picList[PageIndex]) && TempIndex== PageIndex)
            {
                PageIndex = TempIndex;
            }
        }

    }

    private IEnumerator LoadRenderTexture(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error) && www.isDone)
        {
            Texture2D http = new Texture2D(1, 1, TextureFormat.ARGB32, false);
            http.LoadImage(www.bytes);
            http.Apply();
            if (renderTextureDic.ContainsKey(url) && renderTextureDic[url] == null)
            {
                renderTextureDic[url] = http;
            }
            else
            {
                Destroy(http);
            }
            // Unlike the picture version, this redraws only once the current page's texture is
            // present.
            if (renderList.Count > PageIndex && renderTextureDic.ContainsKey(renderList[PageIndex]) && renderTextureDic[renderList[PageIndex]] != null && TempIndex==PageIndex)
            {
                PageIndex = TempIndex;
            }
        }
    }
}
