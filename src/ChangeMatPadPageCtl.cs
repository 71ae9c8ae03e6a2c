/*
 * Shows a paged, scrolling list of material items that can be applied to the selected part of a
 * mini model. SetPageState resets the list and stores the query, then sets PageIndex to 1; the
 * PageIndex setter starts every load. Online, the server response comes back through
 * MaterialsCallBack. Offline on iPad, pages are read from a local store instead. CreateMaterials
 * builds one item per record and fills its thumbnail from disk, or queues the thumbnail, which
 * ChangeMatPanellLoadImage then downloads one at a time. ScrollRefresh fetches further pages while
 * scrolling, Update tracks when scrolling has stopped, and CloseResetPageCtl stops every loader
 * and empties the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class ChangeMatPadPageCtl : MonoBehaviour
{
    public GameObject ChangeMatPrefab;
    public Transform ParentTrans;
    public Transform ContentTrans;
    public ScrollRect scroll;
    public Image dragImage;

    [HideInInspector]
    public int PageCount;
    [HideInInspector]
    public int categoryID;
    [HideInInspector]
    public int PageNum;
    [HideInInspector]
    public int Type;
    [HideInInspector]
    public string SearchChar;

    /// <summary>
    /// Thumbnails still to download, each with keys "url", "image" (the item's Image) and "name"
    /// (the material ID, reused as the cache folder key). The queue is shared by every running
    /// loader coroutine.
    /// </summary>
    List<Dictionary<string,object>> waitLoading = new List<Dictionary<string, object>>();
    /// <summary>
    /// Each loader coroutine started by CreateMaterials is kept here so that CloseResetPageCtl can
    /// stop it.
    /// </summary>
    public List<IEnumerator> loadingCoroutine = new List<IEnumerator>();
    private int pageindex = 1;
    public int PageIndex
    {
        get { return pageindex;}
        // Setting the page, even to the same value, loads it at once, so categoryID, PageNum, Type
        // and SearchChar must already hold the query.
        set
        {
            pageindex = value;
            LoadMaterails();
        }
    }

    #region  控制滚动条滚动判断是否为显示区域最底部
    /// <summary>
    /// Seconds the content has stayed still, compared with SliderAllTime to decide that scrolling
    /// has ended.
    /// </summary>
    public float SliderCurTime = 0;
    public float SliderAllTime = 0.5f;
    public bool isUpadateScroll = false;
    /// <summary>
    /// Content y position seen on the previous frame.
    /// </summary>
    private float LatSliderValue;
    //控制刷新请求列表
    public bool isClear = false;

    public void ScrollRefresh()
    {
        isUpadateScroll = true;

        // A new page loads once the content has moved past 880 units per page already loaded. On
        // page 1, any y above 0 asks for page 2; on page 2, y must pass 880. Nothing loads past
        // PageCount. New items are added below the existing ones, not swapped in.
        if (ContentTrans.localPosition.y > 880 * (pageindex - 1) && pageindex < PageCount)
        {
            isClear = false;
            PageIndex++;
        }
    }

    private void Update()
    {
        if (isUpadateScroll)
        {
            // Exact float comparison, so any movement at all restarts the timer. After 0.5 s with
            // no movement the flag drops, and item clicks are accepted again.
            if (LatSliderValue.Equals(ContentTrans.localPosition.y))
            {
                SliderCurTime += Time.deltaTime;
                if (SliderCurTime >= SliderAllTime)
                {
                    SliderCurTime = 0;
                    isUpadateScroll = false;
                }
            }
            else
            {
                SliderCurTime = 0;
                LatSliderValue = ContentTrans.localPosition.y;
            }
        }
    }
    #endregion

    /// <summary>
    /// Called each time the list is opened for a new category or search.
    /// </summary>
    public void SetPageState(int id, int pageNum, int type, string searchchar)
    {
        DestroyTransPrefab();
        // Off first if still sliding out, so its opening slide runs again.
        if (GetComponent<PanelMoveXEvent>() != null && !GetComponent<PanelMoveXEvent>().IsOpen)
            gameObject.SetActive(false);
        gameObject.SetActive(true);
        categoryID = id;
        PageNum = pageNum;
        Type = type;
        SearchChar = searchchar;
        // PageCount is 1 until a response gives the real count, so ScrollRefresh cannot ask for a
        // second page before the first has arrived.
        PageCount = 1;
        isClear = true;
        // Set last, because the setter starts the load with the fields above.
        PageIndex = 1;
    }

    /// <summary>
    /// Offline on a device other than an iPad, nothing is loaded and the list stays empty.
    /// </summary>
    void LoadMaterails()
    {
        if (ZFTools.IsConnectInternet())
            MobileController.Instance.personGetMaterials(categoryID, PageIndex, PageNum, Type, SearchChar, this.MaterialsCallBack);
        else if(ShareMethods.curDeviceType == MyDeviceType.iPad)
        {
            List<MaterialLibraryData> jsonData = CSencesController.Instance.getMaterialLibraryData(categoryID, PageIndex, PageNum, Type,SearchChar);
            CreateMaterials(jsonData);
        }
    }

    public void DestroyTransPrefab()
    {
        if (ParentTrans.childCount >= 1)
        {
            // Children are removed from the last index down, since each DestroyImmediate shortens
            // childCount at once. Immediate destruction keeps old items from sitting beside the
            // new ones created in the same frame.
            for (int i = ParentTrans.childCount - 1; i >= 0; i--)
            {
                GameObject.DestroyImmediate(ParentTrans.GetChild(i).gameObject);
            }
        }
        Resources.UnloadUnusedAssets();//卸载内存资源
        GC.Collect();
    }

    /// <summary>
    /// A response is used only while the mini-model material edit flag is set. A failed request or
    /// an empty page shows a toast and leaves PageCount unchanged.
    /// </summary>
    void MaterialsCallBack(bool state, MaterialsReponseResultData data)
    {
        //必须添加，不然协程会在销毁后继续执行
        if (this == null || gameObject == null || gameObject.activeSelf == false)
            return;
        #region  编辑迷你模型替换材质
        if (data != null && EditSculptureFurredCeiling.Instance != null && EditSculptureFurredCeiling.Instance.isEditMiniModelMaterial)
        {
            if (state)//请求成功
            {
                if (data.IsOperationSuccess)
                {
                    if (data.Result.Materials != null && data.Result.Materials.Count > 0)
                    {
                        // Rounds up to whole pages. For example, 45 records at 20 per page gives
                        // 2.25, which becomes 3 pages.
                        PageCount = Mathf.CeilToInt((float)data.Result.RecordCount / PageNum);

                        CreateMaterials(data.Result.Materials);
                    }
                    else
                        CSencesController.Instance.fnNewAlertCommonToast3DToIOS("暂无材质", 0);
                }
                else
                    CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data.ErrorMessage,0);
            }
            else
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data.ErrorMessage,0);
        }
        #endregion
    }

    void CreateMaterials(List<MaterialLibraryData> jsonData)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CreateMaterials 111", false);
        //必须添加，不然协程会在销毁后继续执行
        if (this == null || gameObject == null || gameObject.activeSelf == false)
            return;
        // An empty page adds nothing and starts no loader.
        if (jsonData.Count <= 0)
            return;

        #region  Ipad缓存
        List<MaterialLibraryData> mlData = null;
        // On iPad, fresh server data is first written to the local store, then the same page is
        // read back so each item's DownloadStatus can be checked by ID.
        if(ShareMethods.curDeviceType == MyDeviceType.iPad)
        {
            isClear = false;
            if(ZFTools.IsConnectInternet())
                CSencesController.Instance.insertMaterialLibraryData(jsonData, categoryID, Type, isClear);

            mlData = CSencesController.Instance.getMaterialLibraryData(categoryID, PageIndex, PageNum, Type, SearchChar);
        }
        #endregion

        ShareMethods.shareMethods.AddLogStrMessage("CreateMaterials 222", false);
        foreach (MaterialLibraryData matData in jsonData)
        {
            if (matData == null) continue;

            GameObject cmpPre = Instantiate(ChangeMatPrefab, ParentTrans);
            if (cmpPre == null) continue;

            ChangeMatPadItem matitem = cmpPre.transform.GetComponent<ChangeMatPadItem>();
            if (matitem == null) continue;

            ShareMethods.shareMethods.AddLogStrMessage("CreateMaterials for 111", false);
            matitem.DragImage = dragImage;
            matitem.ScrollRect = scroll;
            matitem.NameText.text = matData.Name;
            matitem.ID = matData.ID;

            #region  如果已经下载
            if (ShareMethods.curDeviceType == MyDeviceType.iPad)
            {
                if (mlData != null && mlData.Count > 0)
                {
                    MaterialLibraryData mld = mlData.Find(r => r.ID == matitem.ID);
                    if (mld != null && mld.DownloadStatus == 1)
                    {
                        matitem.DownLoadedObj.SetActive(true);
                    }
                }
            }
            #endregion

            //材质点击替换
            matitem.ClickBtn.onClick.AddListener(delegate ()
            {
                // While the list is still scrolling, a tap is taken as part of the scroll and
                // ignored, unless the drag image is showing.
                if (isUpadateScroll && !dragImage.gameObject.activeSelf) return;

                if (HouseUIManger.Instance.MiniMatNodePanel.CurSelectMat != null && matData != null)
                {
                    ShareMethods.shareMethods.miniModelChangMaterial.changeMiniModelMaterial(matData, HouseUIManger.Instance.MiniMatNodePanel.CurSelectMat);

                    //刷新材质
                    if (matitem != null)
                    {
                        if (matitem.Image != null && matitem.Image.sprite != null && matitem.Image.sprite.texture != null)
                        {
                            HouseUIManger.Instance.MiniMatNodePanel.ChangeMatRefresh(matData, matitem.Image.sprite.texture);
                        }

                        if (ZFTools.IsConnectInternet())
                        {
                            // Once the material has been applied, it is also recorded on the
                            // server. The value 7 and the ID are passed unchanged, and only a
                            // failure produces a toast.
                            MobileController.Instance.personAddFavorite(ZFTools.GetCustomerID(), 7, matitem.ID, (n, data) =>
                            {
                                if (!n || !data.IsOperationSuccess)
                                {
                                    CSencesController.Instance.fnNewAlertCommonToast3DToIOS(string.Format("添加到已使用失败，请检查网络状况") + data.ErrorMessage,0);
                                }
                            });
                        }
                    }
                }
                else
                {
                    CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请先选择替换部分，或将材质拖拽至替换位置",0);
                }
            });

            Dictionary<string, object> dic = new Dictionary<string, object>();
            dic["url"] = matData.DisplayImageUrl;
            dic["image"] = matitem.Image;
            // The ID is stored as the cache key so the download is saved to the same materialsPath
            // that this method checks first next time.
            dic["name"] = matData.ID;

            #region  本地加载
            bool isSuccess = false;
            string filename = System.IO.Path.GetFileName(matData.DisplayImageUrl);
            string curMatPath = ShareMethods.materialsPath(matData.ID.ToString(), filename);
            // DisplaySprite runs twice here, so the file is read and a texture built twice
            // whenever a cached thumbnail exists.
            if (curMatPath != null && DisplaySprite(curMatPath) != null)
            {
                if (matitem.Image != null)
                {
                    matitem.Image.sprite = DisplaySprite(curMatPath);
                    matitem.Image.GetComponent<RectTransform>().sizeDelta = new Vector2(126, 126);
                }
                isSuccess = true;
            }
            #endregion

            //下载缺失图片
            if (!isSuccess && ZFTools.IsConnectInternet())
            {
                // Only queued when online. Offline, an uncached item keeps the prefab's default
                // image.
                waitLoading.Add(dic);
            }

            string uri = ZFTools.GetLogoPath(matData.CompanyID.ToString());
            ShareMethods.shareMethods.AddLogStrMessage("CreateMaterials for 222", false);
            if (matitem.LogoImage != null && matitem.LogoImage.gameObject != null)
            {
                if (!string.IsNullOrEmpty(uri) && ZFTools.isExit(uri))
                {
                    matitem.LogoImage.gameObject.SetActive(true);
                    matitem.LogoImage.sprite = ZFTools.DisplaySprite(uri);

                    if (matitem.LogoImage.sprite != null && matitem.LogoImage.sprite.texture != null)
                    {
                        int width = matitem.LogoImage.sprite.texture.width;
                        int height = matitem.LogoImage.sprite.texture.height;
                        // Scales the logo to fit a 55-wide, 15-high box while keeping its aspect
                        // ratio. A 200x100 logo would be 27.5 high at width 55, which is too tall,
                        // so it becomes 30x15. A 300x50 logo gives 9.17 at width 55, which fits,
                        // so it becomes 55x9.17.
                        float h = 55;
                        float w = 15;
                        if (matitem.LogoImage.GetComponent<RectTransform>() != null)
                        {
                            if ((h / width * height) > w)
                            {
                                matitem.LogoImage.GetComponent<RectTransform>().sizeDelta = new Vector2(w / height * width, w);
                            }
                            else
                            {
                                matitem.LogoImage.GetComponent<RectTransform>().sizeDelta = new Vector2(h, h / width * height);
                            }
                        }
                    }
                }
                else
                    matitem.LogoImage.gameObject.SetActive(false);
            }
            ShareMethods.shareMethods.AddLogStrMessage("CreateMaterials for 333", false);
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateMaterials 333", false);
        //异步加载
        if (gameObject != null && gameObject.activeSelf && transform.GetComponent<PanelMoveXEvent>() != null && transform.GetComponent<PanelMoveXEvent>().IsOpen)
        {
            // A loader starts for each built page only while this panel's slide is open. A loader
            // that is already running also drains items queued by later pages.
            IEnumerator ie = ChangeMatPanellLoadImage();
            StartCoroutine(ie);
            loadingCoroutine.Add(ie);
        }
        ShareMethods.shareMethods.AddLogStrMessage("CreateMaterials 444", false);
    }

    IEnumerator ChangeMatPanellLoadImage()
    {
        // This check looks at the parent's slide state. If it fails, the loader waits one frame
        // and ends, and the queue is kept for a later loader.
        if (this == null || gameObject == null || gameObject.activeSelf == false || enabled == false || (transform.parent.GetComponent<PanelMoveXEvent>() != null && transform.parent.GetComponent<PanelMoveXEvent>().IsOpen == false))
        {
            yield return null;
            yield break;
        }

        // Downloads run one after another in queue order, and each waits for the request to finish
        // before the next begins.
        while (waitLoading.Count > 0)
        {
            Dictionary<string, object> dic = waitLoading[0];
            {
                string url = dic["url"].ToString();
                Image image = dic["image"] as Image;
                string name = dic["name"].ToString();

                WWW www = new WWW(url);
                yield return www;

                if (www.isDone && string.IsNullOrEmpty(www.error) && image != null)
                {
                    string filename = System.IO.Path.GetFileName(url);
                    // The bytes are saved before the sprite is assigned, so the next
                    // CreateMaterials finds the file on disk. A failed download is dropped from
                    // the queue without a retry.
                    ShareMethods.CreateAssetsFile(ShareMethods.materialsPath(name, filename), www.bytes, www.bytes.Length);
                    Texture2D tex = www.texture;
                    Sprite sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                    image.sprite = sprite;
                    image.GetComponent<RectTransform>().sizeDelta = new Vector2(126, 126);
                }
                // The item itself is removed, not the head: during the yield CloseResetPageCtl may
                // have cleared the queue, or a loader started for a later page may have removed it.
                if (waitLoading.Count > 0)
                    waitLoading.Remove(dic);
            }
            // Releases unused textures after each download.
            Resources.UnloadUnusedAssets();
        }
    }

    /// <summary>
    /// The queue is cleared before the coroutines are stopped, so any loader that is still running
    /// sees an empty queue. Items are destroyed last.
    /// </summary>
    public void CloseResetPageCtl()
    {
        isClear = false;
        waitLoading.Clear();
        foreach (IEnumerator ie in loadingCoroutine)
        {
            if (ie != null)
                StopCoroutine(ie);
        }
        loadingCoroutine.Clear();

        DestroyTransPrefab();
    }

    /// <summary>
    /// Returns null when the file is missing. Otherwise the sprite covers the whole texture with a
    /// centred pivot.
    /// </summary>
    private Sprite DisplaySprite(string url)
    {
        Sprite _sprite = null;
        Texture2D _texture = ReadTexture(url);
        if (_texture != null)
        {
            _sprite = Sprite.Create(_texture, new Rect(0, 0, _texture.width, _texture.height), new Vector2(0.5f, 0.5f));
        }
        else
        {
            return null;
        }
        return _sprite;
    }

    /// <summary>
    /// Reads the whole file into memory and decodes it. The 2x2 texture is only a starting size,
    /// since LoadImage resizes it to the image's own size.
    /// </summary>
    private Texture2D ReadTexture(string url)
    {
        if (!System.IO.File.Exists(url))
        {
            return null;
        }

        System.IO.FileStream _fileStream = new System.IO.FileStream(url, System.IO.FileMode.Open);
        _fileStream.Seek(0, System.IO.SeekOrigin.Begin);
        byte[] _byteData = new byte[_fileStream.Length];
        _fileStream.Read(_byteData, 0, _byteData.Length);
        //关闭流
        _fileStream.Close();
        _fileStream.Dispose();
        Texture2D _texture2D = new Texture2D(2, 2);
        _texture2D.LoadImage(_byteData);
        _texture2D.Apply();

        return _texture2D;
    }
}
