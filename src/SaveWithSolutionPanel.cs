/*
 * Shows a dialog for saving a design solution, with a name field and thumbnails of the solution's
 * images, from which the user picks one main image. Open fills a reusable pool of thumbnail items
 * from Result, starts one download coroutine per thumbnail and records the current main image GUID
 * in recorGUID. Clicking a thumbnail moves the selection mask and updates recorGUID. Saving
 * downloads the solution JSON, writes it to a local file, applies the chosen name and main photo,
 * then hands it to PCController. Close stops the downloads, resets the thumbnails and clears
 * Result, so Result must be assigned again before each Open.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Newtonsoft.Json;

public class SaveWithSolutionPanel :UIView {
    public Button CloseBtn;
    public Button SaveBtn;
    public InputField NameField;

    public Transform content;
    public GameObject imagePrefab;
    public PictureLibraryPage PageCtr;
    public Sprite PicLoad;

    /// <summary>
    /// Thumbnail items that are reused across openings; the list grows to the largest image count
    /// seen and never shrinks.
    /// </summary>
    private List<MainImageNode> _imagePool;

    public GetHouseLayoutSolutionDetailReponseData Result { get; set; }
    public override void Init() {
        CloseBtn.onClick.AddListener(()=> {
            // Clearing both flags and switching scenes happens only when one flag was set and
            // saveStatus is 0; in every case the dialog then closes.
            if (PCController.isDesignBtnClick||PCController.isNewBuildBtnClick)
            {
                if (PCController.saveStatus == 0)
                {
                    PCController.isNewBuildBtnClick = false;
                    PCController.isDesignBtnClick = false;
                    SceneSwitchEventHandler.CallSwitchScenes(0);
                }
            }
            Close();
        });
        SaveBtn.onClick.AddListener(SaveClickHandle);
        // Pre-creates four hidden thumbnail items so that small results need no instantiation when
        // opened.
        CreateImage(4);
    }

    public override void Open() {
        base.Open();
        // With no stored name, a default made of a fixed prefix and the current time, e.g.
        // 2403051430, is used.
        if (string.IsNullOrEmpty(Result.Name))
        {
            NameField.text = "效果图"+ System.DateTime.Now.ToString("yyMMddHHmm");
        }
        else
        {
            NameField.text = Result.Name;
        }
        // CreateImage hides every pool item first, so only the first Images.Count items become
        // visible below; if imagePrefab is null the whole list is skipped.
        if (CreateImage(Result.Images.Count))
        {
            for (int i = 0; i < Result.Images.Count; i++)
            {
                _imagePool[i].item.SetActive(true);

                // Type values outside 0 to 5 leave the label with whatever text it had from an
                // earlier opening.
                switch (Result.Images[i].Type)
                {
                    case 0:
                        _imagePool[i].TypeText.text = "快照图";
                        break;
                    case 1:
                        _imagePool[i].TypeText.text = "预览图";
                        break;
                    case 2:
                        _imagePool[i].TypeText.text = "高清图";
                        break;
                    case 3:
                        _imagePool[i].TypeText.text = "全景图";
                        break;
                    case 4:
                        _imagePool[i].TypeText.text = "4K图";
                        break;
                    case 5:
                        _imagePool[i].TypeText.text = "全屋漫游";
                        break;
                }

                // The flagged image gets the mask and seeds recorGUID; if several are flagged, the
                // last one wins recorGUID while each keeps its mask.
                if (Result.Images[i].IsMainImage)
                {
                    recorGUID = Result.Images[i].GUID;
                    _imagePool[i].mask.SetActive(true);
                }
                else
                {
                    _imagePool[i].mask.SetActive(false);
                }
                _imagePool[i].guid = Result.Images[i].GUID;
                // Each download is kept in Coroutines so that Close can stop it before it writes
                // into a reused Image.
                Coroutines.Add(SaveWithSolutionPanelLoadSprite(Result.Images[i].SmallImageURL, _imagePool[i].image));
                StartCoroutine(Coroutines[Coroutines.Count-1]);
                // The handler finds the pool entry through the item's name, which CreateImage set
                // to its index.
                EventTriggerListener.Get(_imagePool[i].item).onClick = ClickCallBack;

            }
            if (PageCtr != null && PageCtr.gameObject != null && PageCtr.enabled)
            {
                PageCtr.ChangePage(1);
            }
        }

    }




    /// <summary>
    /// Parses the clicked item's name back into its pool index, then shows the mask only on items
    /// whose guid matches; names that are not numbers are ignored.
    /// </summary>
    private void ClickCallBack(GameObject go) {
        int Index;
        if (int.TryParse(go.name, out Index))
        {
            recorGUID = _imagePool[Index].guid;
            foreach (MainImageNode item in _imagePool)
            {
                if (item.guid== recorGUID)
                {
                    item.mask.SetActive(true);
                }
                else
                {
                    item.mask.SetActive(false);
                }
            }

        }
    }

    private bool CreateImage(int count)
    {
        if (imagePrefab==null)
        {
            return false;
        }
        if (_imagePool==null)
        {
            _imagePool = new List<MainImageNode>();
        }
        // Starting at the current count creates only the missing items, e.g. a pool of 4 and a
        // count of 6 adds items 5 and 6, named "4" and "5".
        for (int i = _imagePool.Count;i<count;i++)
        {
            GameObject go = Instantiate(imagePrefab);
            go.name = i.ToString();
            go.transform.SetParent(content);
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.one;

            MainImageNode imageNode = new MainImageNode();
            imageNode.item = go;
            imageNode.image = go.transform.Find("image").GetComponent<Image>();
            imageNode.mask = go.transform.Find("select").transform.gameObject;
            imageNode.TypeText= go.transform.Find("Type").GetChild(0).GetComponent<Text>();

            _imagePool.Add(imageNode);

        }
        // Every item is hidden, including those beyond count, and the caller shows the ones it
        // needs.
        for (int i = 0; i < _imagePool.Count; i++)
        {
            _imagePool[i].item.SetActive(false);
        }
        return true;
    }

    /// <summary>
    /// Fits the texture into a box about 290 by 210, keeping its aspect ratio: 1000x500 gives
    /// (290,145) and 500x1000 gives (105,210); a failed download leaves the placeholder sprite.
    /// </summary>
    IEnumerator SaveWithSolutionPanelLoadSprite(string url,Image image)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            Texture2D tex = www.texture;
            Sprite sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height),new Vector2(0.5f,0.5f));
            image.sprite=sprite;
            Vector2 v2 = new Vector2(290, 210);
            if (tex.width>tex.height)
            {
                v2 = new Vector2(290, ((int)(290f / tex.width * tex.height)));
            }
            else
            {
                v2 = new Vector2(((int)(210f / tex.height * tex.width)),210);
            }
            image.rectTransform.sizeDelta = v2;
        }
    }

    #region 点击保存按钮逻辑 

    private void SaveClickHandle()
    {
        StartCoroutine(saveHouse());
    }
    /// <summary>
    /// Runs the whole save as a coroutine; the loading panel it opens is closed here only on
    /// failure.
    /// </summary>
    IEnumerator saveHouse()
    {
        LoadingPanel.loadingPanel.openLoading();
        WWW www = new WWW(Result.JsonUrl);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            string url = www.text;
            HouseLayoutSolutionDto house = JsonConvert.DeserializeObject<HouseLayoutSolutionDto>(url);

            string household = ShareMethods.ReturnChoosePath(house.gUID + ".txt", "0");
            // On Windows the file path is taken from the panorama path helper instead.
            if (Application.platform == RuntimePlatform.WindowsEditor|| Application.platform == RuntimePlatform.WindowsPlayer)
            {
                household = ShareMethods.ReturnPanoramaChoosePath(house.gUID + ".txt", "0");
            }
            ShareMethods.CreateU3dLogFile(household, url, 0);
            List<string> houseurls = new List<string>();
            houseurls.Add(household);
            house.name = NameField.text;
            // When no thumbnail was marked or picked, the isMainPhoto flags from the downloaded
            // JSON are kept unchanged.
            if (!string.IsNullOrEmpty(recorGUID))
            {
                for (int i = 0; i < house.solutionTextures.Count; i++)
                {
                    if (house.solutionTextures[i].gUID== recorGUID)
                    {
                        house.solutionTextures[i].isMainPhoto = true;
                    }
                    else
                    {
                        house.solutionTextures[i].isMainPhoto = false;
                    }
                }
            }
            ClientsResponseData data = new ClientsResponseData();
            data.GUID = Result.SolutionUserGUID;
            data.ID = 1;
            PCController.pcController.saveHouseLayoutSolution(house, data, houseurls);
        }
        else
        {
            // On a failed download the loading panel opened above closes and the dialog closes
            // after the alert.
            LoadingPanel.loadingPanel.closeLoading();
            ZFTools.AlertTips("数据获取失败,请重试");
            Close();
        }
    }

    #endregion
    #region 关闭
    public override void Close() {
        // Stops all thumbnail downloads before the pool images are reset, so a late download
        // cannot overwrite the placeholder.
        foreach (IEnumerator item in Coroutines)
        {
            StopCoroutine(item);
        }
        Coroutines.Clear();
        ClearPoolImage();
        recorGUID = string.Empty;
        Result = null;
        GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
    }

    public List<IEnumerator> Coroutines = new List<IEnumerator>();

    /// <summary>
    /// Only swaps sprites back to the placeholder; items stay active until the next CreateImage
    /// hides them.
    /// </summary>
    public void ClearPoolImage()
    {
        foreach (MainImageNode item in _imagePool)
        {
            item.image.sprite = PicLoad;
        }
    }
    #endregion
    /// <summary>
    /// GUID of the selected main image; empty means no selection, and Close resets it.
    /// </summary>
    string recorGUID = string.Empty;
    
    public class MainImageNode
    {
        public GameObject item;
        public string guid;
        public Image image;
        public GameObject mask;
        public Text TypeText;
    }
}
