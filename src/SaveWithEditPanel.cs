/*
 * Lets the user name a saved layout solution and pick its main picture before saving it. Open
 * deserializes the solution JSON and fills a pool of prefab thumbnails, one per texture. It starts
 * one coroutine per thumbnail to download its small image. Clicking a thumbnail records its GUID
 * in recorGUID and moves the selection mask. SaveClickHandle writes the name and main-photo flags
 * into both the DTO and ShareMethods.currentProgramData, then calls saveHouseLayoutSolution with
 * the client data chosen in Open. Close stops the downloads, resets thumbnails to the placeholder
 * sprite and clears the selection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class SaveWithEditPanel : UIBase
{
    public Button CloseBtn;
    public Button SaveBtn;
    public InputField NameField;
    public Transform content;
    public GameObject imagePrefab;
    public PictureLibraryPage PageCtr;
    public Sprite PicLoad;
    /// <summary>
    /// Thumbnail nodes whose list index equals the prefab's object name and the texture index in
    /// dto.solutionTextures; ClickCallBack relies on that match.
    /// </summary>
    private List<MainImageNode> _imagePool;
    /// <summary>
    /// Enumerators of the download coroutines started in Open, kept so Close can stop exactly
    /// those.
    /// </summary>
    public List<IEnumerator> Coroutines = new List<IEnumerator>();
    private ClientsResponseData clientData { get; set; }
    private HouseLayoutSolutionDto dto { get; set; }

    public override void Init()
    {
        CloseBtn.onClick.AddListener(() =>
        {
            // The scene switch to scene 0 happens only when the panel was reached through the
            // design or new-build button and saveStatus is still 0; in every case the panel closes
            // afterwards.
            if(PCController.isDesignBtnClick || PCController.isNewBuildBtnClick)
            {
                if (PCController.saveStatus == 0)
                {
                    PCController.isNewBuildBtnClick = false;
                    PCController.isDesignBtnClick = false;
                    SceneSwitchEventHandler.CallSwitchScenes(0, false);
                }
            }
            Close();
        });

        SaveBtn.onClick.AddListener(SaveClickHandle);
        // Builds four hidden thumbnails up front so the pool exists before the first Open.
        CreateImage(4);

    }

    public override void Open(string str)
    {
        base.Open(str);

        if (UIBaseManger.GetWindow<RightBottomPanel>().menu2dPanel.activeSelf)
        {
            UIBaseManger.GetWindow<RightBottomPanel>().menu2dPanel.
                GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
        }

        // str must be HouseLayoutSolutionDto JSON; the result is kept for SaveClickHandle.
        dto = Newtonsoft.Json.JsonConvert.DeserializeObject<HouseLayoutSolutionDto>(str);

        if (string.IsNullOrEmpty(dto.name))
        {
            // Without a stored name, the default is a fixed prefix followed by the current time as
            // ten yyMMddHHmm digits.
            NameField.text = "效果图" + DateTime.Now.ToString("yyMMddHHmm");
        }
        else
            NameField.text = dto.name;
        // CreateImage grows the pool to the texture count and hides every node; it returns false
        // only when imagePrefab is missing, and then nothing is listed.
        if (CreateImage(dto.solutionTextures.Count))
        {
            for (int i = 0; i < dto.solutionTextures.Count; i++)
            {
                // A thumbnail is shown only when its cloud render reached 100 or its Type is 0;
                // hidden ones still receive a guid, a download and a click handler below.
                if (dto.solutionTextures[i].CloudRenderProgress == 100 || dto.solutionTextures[i].Type == 0)
                {
                    _imagePool[i].item.SetActive(true);

                    // Type values outside 0 to 5 leave the label text as it was.
                    switch (dto.solutionTextures[i].Type)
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
                        default:
                            break;
                    }

                    // The main photo gets the mask and becomes the initial selection, so saving
                    // without a click keeps it as main.
                    if (dto.solutionTextures[i].isMainPhoto)
                    {
                        _imagePool[i].mask.SetActive(true);
                        recorGUID = dto.solutionTextures[i].gUID;
                    }
                    else
                    {
                        _imagePool[i].mask.SetActive(false);
                    }
                }

                _imagePool[i].guid = dto.solutionTextures[i].gUID;
                // The enumerator is stored before it is started so Close can stop that same
                // instance.
                Coroutines.Add(SaveWithEditPanelLoadSprite(dto.solutionTextures[i].SmallImageUrl, _imagePool[i].image));
                StartCoroutine(Coroutines[Coroutines.Count - 1]);
                // Assigning onClick replaces the handler, so reopening the panel does not stack
                // callbacks.
                EventTriggerListener.Get(_imagePool[i].item).onClick = ClickCallBack;
            }
        }


        // Returns the picture library to its first page only when that controller exists and is
        // enabled.
        if (PageCtr != null && PageCtr.gameObject != null && PageCtr.enabled)
        {
            PageCtr.ChangePage(1);
        }
        // When no client is selected, a new client record with a fresh GUID is used for the save.
        clientData = ZFTools.GetCurSelectClientDataJsonStr();
        if (clientData == null)
        {
            clientData = new ClientsResponseData();
            clientData.GUID = System.Guid.NewGuid().ToString();
        }      
       
    }

    void ClickCallBack(GameObject go)
    {
        int index;
        
        // The object name holds the pool index set in CreateImage; a non-numeric name is ignored.
        if (int.TryParse(go.name, out index))
        {
            recorGUID = _imagePool[index].guid;

            foreach (var item in _imagePool)
            {
                // Matching by guid rather than index puts the mask on every node sharing that
                // guid.
                if (item.guid == recorGUID)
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

    /// <summary>
    /// 生成对象池
    /// </summary>
    /// <param name="count">对象池大小</param>
    /// <returns></returns>
    private bool CreateImage(int count)
    {
        if (imagePrefab == null)
        {
            return false;
        }

        if (_imagePool == null)
        {
            _imagePool = new List<MainImageNode>();
        }

        // Only nodes from the current size up to count are created and the pool never shrinks;
        // with four nodes and count 6, nodes 4 and 5 are added.
        for (int i = _imagePool.Count; i < count; i++)
        {

            var item = UnityEngine.Object.Instantiate(imagePrefab);
            item.name = i.ToString();
            item.transform.SetParent(content);
            item.transform.localEulerAngles = Vector3.zero;
            item.transform.localScale = Vector3.one;
            // The prefab needs children named image, select and Type, with the type text as Type's
            // first child.
            Image itemImage = item.transform.Find("image").GetComponent<Image>();
            GameObject mask = item.transform.Find("select").transform.gameObject;
            Text type = item.transform.Find("Type").GetChild(0).GetComponent<Text>();
            MainImageNode node = new MainImageNode();
            node.item = item;
            node.image = itemImage;
            node.mask = mask;
            node.TypeText = type;
            _imagePool.Add(node);
        }

        // Old and new nodes are all hidden here; Open enables the ones it fills.
        for (int i = 0; i < _imagePool.Count; i++)
        {
            _imagePool[i].item.SetActive(false);
        }

        return true;
    }
    IEnumerator SaveWithEditPanelLoadSprite(string url, Image image)
    {
        // With an empty url or no target image the coroutine ends at once and the placeholder
        // sprite stays.
        if(!string.IsNullOrEmpty(url)&&image!=null)
        {
            var www = new WWW(url);
            yield return www;
            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                Texture2D tex = www.texture;
                Sprite sp = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                image.sprite = sp;
                Vector2 imageSize = new Vector2(290, 210);
                // The longer side is fitted: 800x600 becomes 290 wide and 217 high after
                // truncation, while 600x800 becomes 157 wide and 210 high.
                if (tex.width > tex.height)
                {
                    imageSize = new Vector2(290, (int)(290 / (float)tex.width * tex.height));
                }
                else
                {
                    imageSize = new Vector2((int)(210 / (float)tex.height * tex.width), 210);
                }
                image.GetComponent<RectTransform>().sizeDelta = imageSize;
                
            }
        }
    }
    void SaveClickHandle()
    {
        PCController.isDesignBtnClick = false;
        dto.name = NameField.text;
        // Main-photo flags are rewritten only when a picture is selected; otherwise they stay as
        // loaded.
        if(!string.IsNullOrEmpty(recorGUID))
        {
            for (int i = 0; i < dto.solutionTextures.Count; i++)
            {
                if(dto.solutionTextures[i].gUID==recorGUID)
                {
                    dto.solutionTextures[i].isMainPhoto = true;
                    // The same index is used on currentProgramData, so its texture list must be in
                    // the same order and at least as long as the DTO's.
                    ShareMethods.currentProgramData.solutionTextures[i].isMainPhoto = true;
                }
                else
                {
                    dto.solutionTextures[i].isMainPhoto = false;
                    ShareMethods.currentProgramData.solutionTextures[i].isMainPhoto = false;
                }
            }
        }
        LoadingPanel.loadingPanel.openLoading();
        // The name is mirrored into the shared program data and PCController.effectName before the
        // save request is sent.
        ShareMethods.currentProgramData.name = dto.name;
        PCController.effectName = dto.name;
        PCController.pcController.saveHouseLayoutSolution(dto, clientData, null);
    }

    public override void Close()
    {
        // Downloads are stopped before ClearPoolImage, so a finishing download cannot overwrite
        // the placeholder afterwards.
        foreach (var item in Coroutines)
        {
            StopCoroutine(item);
        }
        Coroutines.Clear();
        // Closes with the animation while visible, or through base.Close when already inactive.
        if (gameObject.activeSelf)
        {
            GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
        }
        else
            base.Close();
        ClearPoolImage();
        // The next Open then starts with no selection unless one of its textures is marked as
        // main.
        recorGUID = string.Empty;
    }

    /// <summary>
    /// 关闭面板时，将预览图的sprite置为默认图片
    /// </summary>
    public void ClearPoolImage()
    {
        foreach (var item in _imagePool)
        {
            item.image.sprite = PicLoad;
        }
    }

    string recorGUID = string.Empty;
     
    #region 对象池结构体定义
    /// <summary>
    /// Caches one thumbnail's parts so the Find lookups run only once, at creation.
    /// </summary>
    public class MainImageNode
    {
        public GameObject item;
        public string guid;
        public Image image;
        public GameObject mask;
        public Text TypeText;
    }
    #endregion

}
