/*
 * Lets the user tick rendered images, grouped by solution and room, and turns the ticked images
 * plus the visible product groups into per-solution records for a PPT builder. Open either asks
 * the host for the current effect library or requests details for each distinct solution GUID;
 * each result builds a titled section of image grids through CreateImages and CreateRoomImages.
 * RoomsPPT keeps one RoomPPT per solution with its tile pool, and ParentContentNode maps each grid
 * to its solution and room so CheckDragContent and NodeDragEnd can move tiles between grids.
 * Export reads the toggles at call time, and Close stops thumbnail loads, clears both lists and
 * destroys the generated UI.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LantaviaUnityShare;
using System;
using System.Collections;
using Newtonsoft.Json;
using System.Linq;

public class SelectPPTphotoPanel : MonoBehaviour
{
    #region
    /// <summary>
    /// Set only by the string overload of CreateImages from deserialized JSON, and reset to null in
    /// Close.
    /// </summary>
    public RoomImageLibrary ImageLibrary { get; set; }
    public Button BackBtn;
    public Button ExportBtn;
    public Transform PhotoContent;
    public ScrollRect ScrollRect;
    public GameObject ImageNameTitletextObj;
    public GameObject ImageNametextObj;
    public GameObject imageContentPrefab;
    public GameObject imagePrefab;
    /// <summary>
    /// One entry per image grid, in creation order. Drag handling searches it to find the grid
    /// under the pointer and its solution and room. Cleared in Close.
    /// </summary>
    public List<RoomNode> ParentContentNode = new List<RoomNode>();
    [HideInInspector]
    public List<QuotationProductNode> ProductNode;
    /// <summary>
    /// Links a grid Transform to the solution and room its tiles belong to. RoomGuid is copied from
    /// the first image of the group, so the solution-level grid carries that image's empty or null
    /// room GUID.
    /// </summary>
    public class RoomNode
    {
        public Transform content;
        public string SolutionGuid;
        public string RoomGuid;
        public string RoomName;
    }
    /// <summary>
    /// One selectable thumbnail tile. Export sends ImageURL and RoomGUID only when the toggle is
    /// on.
    /// </summary>
    public class MainImageNode
    {
        public GameObject item;
        public string ImageURL;
        public string RoomGUID;
        public Image image;
        public Toggle toggle;
        public Text TypeText;
    }
    /// <summary>
    /// Per-solution state. _imagePool accumulates the tiles of every grid of that solution in
    /// creation order, and NodeDragEnd may move tiles between pools.
    /// </summary>
    public class RoomPPT
    {
        public string SolutionGuid;
        public string SolutionName;
        public List<MainImageNode> _imagePool = new List<MainImageNode>();
    }
    /// <summary>
    /// A RoomPPT is appended by each CreateImages call that has images. When several solution
    /// requests are in flight, the order follows the order in which the callbacks arrive.
    /// </summary>
    private List<RoomPPT> RoomsPPT = new List<RoomPPT>();
    #endregion

    private void Awake()
    {
        BackBtn.onClick.AddListener(() =>
        {
            Close();
        });
        ExportBtn.onClick.AddListener(() =>
        {
            CheckPPTtemplate();
        });
    }
    /// <summary>
    /// Every thumbnail load is stored before it starts, so Close can stop pending loads through the
    /// same IEnumerator instances.
    /// </summary>
    public List<IEnumerator> Coroutines = new List<IEnumerator>();

    /// <summary>
    /// In furniture-list mode, Open shows the panel, asks the host for the effect library and
    /// returns without any solution requests. Otherwise it collects distinct non-empty solution
    /// GUIDs. For example, nodes with A, A, empty and B lead to requests for A and B only. When
    /// there are none, it exports at once with no template.
    /// </summary>
    public void Open(List<QuotationProductNode> productNode)
    {
        ProductNode = productNode;
        if (QuotationOrderPanel.Instance.openType == QuotationOrderPanel.OpenType.FurnitureList)
        {
            //加载当前效果库图片
            gameObject.SetActive(true);
            UnityToPC.unityToPC.OpenEffectPictureLibraryType = 2;//当前效果库图片
            CUserInterface.userInterface.fnEffectPictureLibrary("PhotoList");
            return;
        }

        List<string> SolutionGuids = new List<string>();

        foreach (var node in ProductNode)
        {
            if (!string.IsNullOrEmpty(node.solutionGUID) && !SolutionGuids.Contains(node.solutionGUID))
            {
                SolutionGuids.Add(node.solutionGUID);
            }
        }
        if (SolutionGuids.Count > 0)
        {
            foreach (var guid in SolutionGuids)
            {
                if (!string.IsNullOrEmpty(guid))
                {
                    // Each request completes independently through SolutionDetailsCallback. The
                    // panel only becomes visible once a callback delivers images.
                    PCController.pcController.personGetHouseLayoutSolutionDetails(ZFTools.GetCustomerID(), guid, SolutionDetailsCallback);
                }
            }
        }
        else
        {
            CheckPPTtemplate();
        }
    }
    /// <summary>
    /// Ignores the state flag and acts only when the operation succeeded and returned at least one
    /// image. A solution without images therefore adds no RoomPPT.
    /// </summary>
    private void SolutionDetailsCallback(bool state, GetHouseLayoutSolutionDetailReponseResultData data)
    {
        if (data.IsOperationSuccess && data.Result != null && data.Result.Images.Count > 0)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            CreateImages(data.Result.Images, data.Result.Name, data.Result.GUID, data.Result.Rooms);
        }
    }
    #region  检查模板
    /// <summary>
    /// Exports straight away without a template and with insert index 0.
    /// </summary>
    public void CheckPPTtemplate()
    {
        Export(null, 0);
    }
    /// <summary>
    /// Falls back to a template-less export when the request failed, the URL is empty or the URL is
    /// not a .ppt file. Otherwise it uses a cached copy named after the last URL segment, for
    /// example ".../tpl/a.ppt" becomes persistentDataPath + "/App/a.ppt". If that file is missing,
    /// it asks the user. Declining exports without a template; accepting downloads the file and
    /// then exports with the downloaded path.
    /// </summary>
    public void TemplatePPTCallback(bool state, GetCustomerOrderTemplatePPTResultData data)
    {
        if (!state || !data.IsOperationSuccess || string.IsNullOrEmpty(data.Result.DownLoadUrl))
        {
            Export(null, 0);
            return;
        }
        // EndsWith is case-sensitive here, so URLs ending in ".PPT" or ".pptx" take the
        // template-less path.
        if (!data.Result.DownLoadUrl.EndsWith(".ppt"))
        {
            Export(null, 0);
            return;
        }
        int insertIndex = data.Result.InsertPage;
        //获取本地是否存在模板
        string[] urlParts = data.Result.DownLoadUrl.Split('/');
        string FilePath = Application.persistentDataPath + "/App/" + urlParts[urlParts.Length - 1];
        if (System.IO.File.Exists(FilePath))
        {
            Export(FilePath, insertIndex);
            return;
        }
        // Closes the loading panel so the dialog can be used. Export opens it again.
        ZFTools.CloseLoadingPanel();
        GlobalAlterPanel.Instance.Open("有PPT模板可用,是否下载?", "暂不下载", "开始下载", "", (n) =>
        {
            if (!n)
            {
                Export(null, 0);
                return;
            }
            DownloadCanvas.Instance.StartDownload(data.Result.DownLoadUrl, FilePath, (path) =>
            {
                Export(path, insertIndex);
            });
        });
    }
    #endregion

    #region 生成PPT

    /// <summary>
    /// 按确认顺序生成PPT
    /// </summary>
    /// <param name="TempletePath">模板路径</param>
    /// <param name="insertIndex">插入位置下标 -1插放在最后,0插放在第一页, Int大于Pages数按Page处理(-1)  小于按Int处理（0）</param>
    public void Export(string TempletePath,int insertIndex = 0)
    {
        // The loading panel is opened before the data is gathered. Only the empty-data branch
        // below closes it here.
        ZFTools.OpenLoadingPanel("正在生成PPT方案,请稍候...", false);
        //实际联系单开房间生成PPT
        List<ExportPPTData> exportPPTDatas = new List<ExportPPTData>();
        // Builds one record per solution from the ticked tiles, in pool order, and from the
        // visible product groups that share the solution GUID.
        foreach (var roomppt in RoomsPPT)
        {
            ExportPPTData exportPPTData = new ExportPPTData();
            exportPPTData.SolutionName = roomppt.SolutionName;
            List<pptImage> images = new List<pptImage>();
            if (roomppt._imagePool != null && roomppt._imagePool.Count > 0)
            {
                foreach (var item in roomppt._imagePool)
                {
                    // Selection is read from the toggle at export time. Every tile starts
                    // unticked, and tiles hidden for types 3 and 5 cannot be clicked.
                    if (item.toggle != null && item.toggle.isOn)
                    {
                        pptImage pptImage = new pptImage();
                        pptImage.ImageUrl = item.ImageURL;
                        pptImage.RoomGuid = item.RoomGUID;
                        images.Add(pptImage);
                    }
                }
            }
            // ImageUrls is set even when empty, so a solution with nothing ticked still yields a
            // record carrying only its products.
            exportPPTData.ImageUrls = images;

            // Groups are sorted by product count, descending. For example, counts 3, 7, 5 become
            // 7, 5, 3. OrderByDescending is stable, so ties keep their ProductNode order.
            List<pptProduct> dicProducts = new List<pptProduct>();
            if (ProductNode != null && ProductNode.Count > 0)
            {
                for (int i = 0; i < ProductNode.Count; i++)
                {
                    if (ProductNode[i].item != null && ProductNode[i].item.activeSelf && roomppt.SolutionGuid == ProductNode[i].solutionGUID)
                    {
                        pptProduct prod = new pptProduct();
                        prod.RoomName = ProductNode[i].title.text;
                        prod.RoomGuid = ProductNode[i].RoomGuid;
                        prod.products = ProductNode[i].TempData;
                        dicProducts.Add(prod);
                    }
                }
            }
            //按单品数量降序排序
            dicProducts = dicProducts.OrderByDescending(p => p.products.Count()).ToList();
            exportPPTData.dicProducts = dicProducts;
            exportPPTDatas.Add(exportPPTData);
        }


        //方案公共单品
        ExportPPTData commPPtData=new ExportPPTData();
        // Product groups with no solution GUID, non-empty TempData and an active item form one
        // extra record. It has no name and no images and is added last, only if at least one group
        // qualifies.
        List<pptProduct> dicProductsComm = new List<pptProduct>();
        if (ProductNode != null && ProductNode.Count > 0)
        {
            for (int i = 0; i < ProductNode.Count; i++)
            {
                if (ProductNode[i].TempData != null && ProductNode[i].TempData.Count > 0 && ProductNode[i].item != null && ProductNode[i].item.activeSelf&&string .IsNullOrEmpty(ProductNode[i].solutionGUID))
                {
                    pptProduct prod = new pptProduct();
                    prod.RoomName = ProductNode[i].title.text;
                    prod.RoomGuid = ProductNode[i].RoomGuid;
                    prod.products = ProductNode[i].TempData;
                    dicProductsComm.Add(prod);
                }
            }
            if (dicProductsComm.Count > 0)
            {
                //按单品数量降序排序
                dicProductsComm = dicProductsComm.OrderByDescending(p => p.products.Count()).ToList();
                commPPtData.dicProducts = dicProductsComm;
                exportPPTDatas.Add(commPPtData);
            }
        }
        // Reached when there are no solutions and no common groups: shows a tip and undoes the
        // loading panel.
        if(exportPPTDatas.Count == 0)
        {
            ZFTools.AlertTips("您的样板间暂无可生成数据", 1.0f);
            ZFTools.CloseLoadingPanel();
            return;
        }
        // Hands the records, the template path (null when there is none) and the insert index to
        // the PPT builder.
        ExportPPTv2.Instance.CreatePPT(exportPPTDatas, TempletePath, insertIndex);

    }
    #endregion

    /// <summary>
    /// Hides the panel, drops the library and solution state and stops every recorded thumbnail
    /// coroutine. It then destroys the generated children, iterating backwards because each
    /// DestroyImmediate shrinks childCount at once. PhotoContent is therefore empty when Close
    /// returns.
    /// </summary>
    public void Close()
    {
        gameObject.SetActive(false);
        ImageLibrary = null;
        RoomsPPT.Clear();
        foreach (var item in Coroutines)
        {
            StopCoroutine(item);
        }

        ParentContentNode.Clear();
        for (int i = PhotoContent.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(PhotoContent.GetChild(i).gameObject);
        }
    }
    /// <summary>
    /// 生成图片库(草图界面)
    /// </summary>
    /// <param name="str"></param>
    public void CreateImages(string str)
    {
        // Builds one RoomPPT for the current program. Images with no room GUID go first under the
        // solution title at font size 24. Then, in RoomList order, each room's matching images go
        // under its name at font size 20, with a fixed placeholder label when the name is empty.
        // Images whose non-empty room GUID matches no room are not shown.
        ImageLibrary = JsonConvert.DeserializeObject<RoomImageLibrary>(str);
        if (ImageLibrary != null && ImageLibrary.RoomImages.Count > 0)
        {
            RoomPPT roomppt = new RoomPPT();
            roomppt.SolutionGuid = ShareMethods.currentProgramData.gUID;
            roomppt.SolutionName = ShareMethods.currentProgramData.name;
            List<RoomImage> TempRoomImages = new List<RoomImage>();
            foreach (var item in ImageLibrary.RoomImages)
            {
                if (string.IsNullOrEmpty(item.RoomGUID))
                {
                    TempRoomImages.Add(item);
                }

            }
            // A title is created even when no image lacks a room GUID; only the grid is skipped in
            // that case.
            CreateRoomImages(TempRoomImages, ref roomppt, roomppt.SolutionName,24,true);

            foreach (var Room in ShareMethods.currentProgramData.RoomList)
            {
                List<RoomImage> roomImages = new List<RoomImage>();
                foreach (var item in ImageLibrary.RoomImages)
                {
                    if (item.RoomGUID == Room.gUID)
                    {
                        roomImages.Add(item);
                    }
                }
                if (roomImages.Count > 0)
                {
                    string name = string.IsNullOrEmpty(Room.name) ? "未命名" : Room.name;
                    CreateRoomImages(roomImages, ref roomppt, name, 20);
                }
            }
            // An extra ImageNametextObj with its height forced to 200 and no text is appended
            // after all grids, leaving empty space at the end of the list.
            var lastobj = Instantiate(ImageNametextObj, PhotoContent);
            var lastRTF = lastobj.transform.GetComponent<RectTransform>();
            if (lastRTF != null)
            {
                lastRTF.sizeDelta = new Vector2(lastRTF.sizeDelta.x, 200);
            }

            RoomsPPT.Add(roomppt);
        }

    }

    /// <summary>
    /// 生成图片库(效果图界面)
    /// </summary>
    public void CreateImages(List<BuildingImages> images, string SolutionName, string SolutionGuid, List<BuildingdRooms> rooms)
    {
        // Same layout as the JSON overload, fed from solution details. The solution GUID and name
        // come from the arguments, rooms are matched by GUID, and the trailing space is 220 high.
        if (images != null && images.Count > 0)
        {
            RoomPPT roomppt = new RoomPPT();
            roomppt.SolutionGuid = SolutionGuid;
            roomppt.SolutionName = SolutionName;
            List<BuildingImages> TempRoomImages = new List<BuildingImages>();
            foreach (var item in images)
            {
                if (string.IsNullOrEmpty(item.RoomGUID))
                {
                    TempRoomImages.Add(item);
                }

            }
            CreateRoomImages(TempRoomImages, ref roomppt, SolutionName,24,true);

            foreach (var Room in rooms)
            {
                List<BuildingImages> roomImages = new List<BuildingImages>();
                foreach (var item in images)
                {
                    if (item.RoomGUID == Room.GUID)
                    {
                        roomImages.Add(item);
                    }
                }
                if (roomImages.Count > 0)
                {
                    string name = string.IsNullOrEmpty(Room.Name) ? "未命名" : Room.Name;
                    CreateRoomImages(roomImages, ref roomppt, name, 20);
                }
            }
            var lastobj = Instantiate(ImageNametextObj, PhotoContent);
            var lastRTF = lastobj.transform.GetComponent<RectTransform>();
            if (lastRTF != null)
            {
                lastRTF.sizeDelta = new Vector2(lastRTF.sizeDelta.x, 220);
            }
            RoomsPPT.Add(roomppt);
        }
    }
    /// <summary>
    /// Always adds a header text, with a suffix for the solution-level group. It adds a grid and
    /// tiles only when images exist. New tiles are appended after index, the prior pool size, so i
    /// - index maps back to roomImages. For example, a pool of 4 plus 3 images fills tiles 4 to 6
    /// from images 0 to 2.
    /// </summary>
    private void CreateRoomImages(List<BuildingImages> roomImages, ref RoomPPT roomppt, string name,int size = 22,bool IsSolution=false)
    {
        if (IsSolution)
        {
            var GoText = Instantiate(ImageNameTitletextObj, PhotoContent);
            if (GoText.transform.GetComponent<Text>() != null)
            {
                GoText.transform.GetComponent<Text>().text = name + "的图片库";
                GoText.transform.GetComponent<Text>().fontSize = size;
            }
        }
        else
        {
            var GoText = Instantiate(ImageNametextObj, PhotoContent);
            if (GoText.transform.GetComponent<Text>() != null)
            {
                GoText.transform.GetComponent<Text>().text = name;
                GoText.transform.GetComponent<Text>().fontSize = size;
            }
        }


        if (roomImages.Count > 0)
        {
            var curprefab = Instantiate(imageContentPrefab, PhotoContent);
            curprefab.name = name;
            RoomNode node = new RoomNode();
            node.content = curprefab.transform;
            // Every image in a room group shares one room GUID, so the first one stands for the
            // grid.
            node.RoomGuid = roomImages[0].RoomGUID;
            node.SolutionGuid = roomppt.SolutionGuid;
            ParentContentNode.Add(node);
            int index = roomppt._imagePool.Count;
            // CreateImage returns false when the tile prefab or content is missing. The grid then
            // stays empty and no tiles are configured.
            if (CreateImage(roomImages.Count, curprefab.transform, ref roomppt._imagePool))
            {
                for (int i = index; i < roomppt._imagePool.Count; i++)
                {
                    //显示类型
                    switch (roomImages[i - index].Type)
                    {
                        // Types 0, 1, 2 and 4 get a label, types 3 and 5 hide the tile, and any
                        // other value keeps the prefab's label.
                        case 0:
                            roomppt._imagePool[i].TypeText.text = "快照图";
                            break;
                        case 1:
                            roomppt._imagePool[i].TypeText.text = "预览图";
                            break;
                        case 2:
                            roomppt._imagePool[i].TypeText.text = "高清图";
                            break;
                        case 3:
                            roomppt._imagePool[i].item.SetActive(false);
                            break;
                        case 4:
                            roomppt._imagePool[i].TypeText.text = "4K图";
                            break;
                        case 5:
                            roomppt._imagePool[i].item.SetActive(false);
                            break;
                        default:
                            break;
                    }
                    roomppt._imagePool[i].toggle.isOn = false;
                    // The export uses the full image URL, while the tile shows the small-image URL
                    // loaded below.
                    roomppt._imagePool[i].ImageURL = roomImages[i - index].ImageURL;
                    roomppt._imagePool[i].RoomGUID = roomImages[i - index].RoomGUID;
                    // The coroutine is stored before it starts so Close can stop that same
                    // enumerator.
                    Coroutines.Add(SelectPPTphotoPanelLoadSprite(roomImages[i - index].SmallImageURL, roomppt._imagePool[i].image));
                    StartCoroutine(Coroutines[Coroutines.Count - 1]);
                    // Tiles with a DragInScrollItem get this panel's ScrollRect.
                    if (roomppt._imagePool[i].item.GetComponent<DragInScrollItem>() != null)
                    {
                        roomppt._imagePool[i].item.GetComponent<DragInScrollItem>().ScrollRect = ScrollRect;
                    }

                }


            }
        }
    }
    /// <summary>
    /// 生成图片库(效果图界面(传房间))
    /// </summary>
    private void CreateRoomImages(List<RoomImage> roomImages, ref RoomPPT roomppt, string name,int size=22,bool IsSolution=false)
    {
        // Same steps as the BuildingImages overload, but the export URL comes from imagepath and
        // the thumbnail from SmallImageUrl.
        if (IsSolution)
        {
            var GoText = Instantiate(ImageNameTitletextObj, PhotoContent);
            if (GoText.transform.GetComponent<Text>() != null)
            {
                GoText.transform.GetComponent<Text>().text = name + "的图片库";
                GoText.transform.GetComponent<Text>().fontSize = size;
            }
        }
        else
        {
            var GoText = Instantiate(ImageNametextObj, PhotoContent);
            if (GoText.transform.GetComponent<Text>() != null)
            {
                GoText.transform.GetComponent<Text>().text = name;
                GoText.transform.GetComponent<Text>().fontSize = size;
            }
        }

        if (roomImages.Count > 0)
        {
            var curprefab = Instantiate(imageContentPrefab, PhotoContent);
            curprefab.name = name;
            RoomNode node = new RoomNode();
            node.content = curprefab.transform;
            node.RoomGuid = roomImages[0].RoomGUID;
            node.SolutionGuid = roomppt.SolutionGuid;
            ParentContentNode.Add(node);
            int index = roomppt._imagePool.Count;
            if (CreateImage(roomImages.Count, curprefab.transform, ref roomppt._imagePool))
            {
                for (int i = index; i < roomppt._imagePool.Count; i++)
                {
                    //显示类型
                    switch (roomImages[i - index].Type)
                    {
                        case 0:
                            roomppt._imagePool[i].TypeText.text = "快照图";
                            break;
                        case 1:
                            roomppt._imagePool[i].TypeText.text = "预览图";
                            break;
                        case 2:
                            roomppt._imagePool[i].TypeText.text = "高清图";
                            break;
                        case 3:
                            roomppt._imagePool[i].item.SetActive(false);
                            break;
                        case 4:
                            roomppt._imagePool[i].TypeText.text = "4K图";
                            break;
                        case 5:
                            roomppt._imagePool[i].item.SetActive(false);
                            break;
                        default:
                            break;
                    }
                    roomppt._imagePool[i].toggle.isOn = false;
                    roomppt._imagePool[i].ImageURL = roomImages[i - index].imagepath;
                    roomppt._imagePool[i].RoomGUID = roomImages[i - index].RoomGUID;
                    Coroutines.Add(SelectPPTphotoPanelLoadSprite(roomImages[i - index].SmallImageUrl, roomppt._imagePool[i].image));
                    StartCoroutine(Coroutines[Coroutines.Count - 1]);
                    if (roomppt._imagePool[i].item.GetComponent<DragInScrollItem>() != null)
                    {
                        roomppt._imagePool[i].item.GetComponent<DragInScrollItem>().ScrollRect = ScrollRect;
                    }

                }


            }
        }
    }

    /// <summary>
    /// Instantiates count tiles under Content, resets their local rotation and scale, names them by
    /// local index and caches their components. Each tile prefab needs a child "Type" whose first
    /// child has a Text; without one, Find returns null and the chained call throws.
    /// </summary>
    private bool CreateImage(int count, Transform Content, ref List<MainImageNode> _imagePool)
    {
        if (imagePrefab == null || Content == null)
        {
            return false;
        }

        for (var i = 0; i < count; i++)
        {
            var go = Instantiate(imagePrefab, Content);
            go.name = i + "";
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.one;
            MainImageNode node = new MainImageNode();
            node.item = go;
            node.image = go.GetComponent<Image>();
            node.toggle = go.GetComponent<Toggle>();
            node.TypeText = go.transform.Find("Type").GetChild(0).GetComponent<Text>();
            _imagePool.Add(node);
        }
        return true;
    }

    private IEnumerator SelectPPTphotoPanelLoadSprite(string url, Image image)
    {
        if (!string.IsNullOrEmpty(url) && image != null)
        {
            WWW www = new WWW(url);
            yield return www;
            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                Texture2D texture = www.texture;
                Sprite _importSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                image.sprite = _importSprite;
            }
        }
    }

    /// <summary>
    /// Returns the first grid whose vertical band holds the pointer. The band runs from the grid's
    /// world y down by its sizeDelta.y, with both ends excluded, and x is not checked. For example,
    /// a grid at y 800 with height 300 matches 500 &lt; y &lt; 800.
    /// </summary>
    public Transform CheckDragContent(Vector3 mousePos)
    {

        foreach (var item in ParentContentNode)
        {
            float height = item.content.GetComponent<RectTransform>().sizeDelta.y;
            if (mousePos.y > item.content.position.y - height && mousePos.y < item.content.position.y)
            {
                return item.content;
            }
        }
        return null;
    }

    /// <summary>
    /// Finds the solution and room of the target grid. If the solution GUID is non-empty, it
    /// reparents the tile and sets the tile's RoomGUID to the grid's room. When the solutions
    /// differ, it moves the node to the end of the target solution's pool. Otherwise the tile goes
    /// back under OldContent. Finally, every grid's layout is rebuilt.
    /// </summary>
    public void NodeDragEnd(Transform NewContent, Transform OldContent, Transform Node)
    {
        string SolutionGuid = null;
        string RoomGuid = null;
        foreach (var item in ParentContentNode)
        {
            if (item.content == NewContent)
            {
                SolutionGuid = item.SolutionGuid;
                RoomGuid = item.RoomGuid;
                break;
            }
        }
        if (!string.IsNullOrEmpty(SolutionGuid))
        {
            Node.SetParent(NewContent);
            MainImageNode newnode = null;
            bool Finded = false;
            bool IsRemove = false;
            for (int i = 0; i < RoomsPPT.Count; i++)
            {
                for (int j = 0; j < RoomsPPT[i]._imagePool.Count; j++)
                {
                    if (RoomsPPT[i]._imagePool[j].item.transform == Node)
                    {
                        // Updated even within the same solution, so Export reports the room the
                        // tile was dropped into.
                        RoomsPPT[i]._imagePool[j].RoomGUID = RoomGuid;
                        if (SolutionGuid != RoomsPPT[i].SolutionGuid)
                        {
                            newnode = RoomsPPT[i]._imagePool[j];
                            RoomsPPT[i]._imagePool.RemoveAt(j);
                            IsRemove = true;
                        }
                        Finded = true;
                        break;
                    }
                }
                if (Finded)
                {
                    break;
                }
            }
            if (IsRemove && newnode != null)
            {
                // The moved node joins the first RoomsPPT with the target solution GUID. It is
                // appended, so it is exported after that pool's existing tiles.
                for (int k = 0; k < RoomsPPT.Count; k++)
                {

                    if (SolutionGuid == RoomsPPT[k].SolutionGuid)
                    {
                        RoomsPPT[k]._imagePool.Add(newnode);
                        break;
                    }
                }

            }

        }
        else
        {
            Node.SetParent(OldContent);
        }
        foreach (var item in ParentContentNode)
        {
            // Unity's bool conversion also rejects destroyed grids, so they are skipped.
            if (item.content && item.content != null)
            {
                if (item.content.GetComponent<RectTransform>() != null)
                {
                    LayoutRebuilder.ForceRebuildLayoutImmediate(item.content.GetComponent<RectTransform>());
                }
            }
        }
    }
}
