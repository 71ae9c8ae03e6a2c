/*
 * Shows a set of rendered room images as a column of selectable thumbnails beside one large view,
 * and lets the user enlarge, share, download, delete, beautify or re-render the selected image at
 * a higher resolution. Open builds one toggle node per eligible image, and turning a toggle on
 * sets the shared selection state (page index, URL, render ID, room GUID, type) that the button
 * handlers read at click time. The upgrade path runs OpenUpGrap, then CreateUpGrapPrefabs (after
 * fetching render config if needed), then ConfirmUpGrap. Its callback registers a render task and
 * starts periodic status polling through OnUpdate and StatusCallBack. Close reports collected
 * deletions through DeleteCallBack and resets the state.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ClickPhotoPanel : MonoBehaviour
{
    /// <summary>
    /// Image IDs deleted while the panel is open, either by the delete button or by replacing a
    /// lower-resolution render after an upgrade; Close hands them to DeleteCallBack and then clears
    /// the list.
    /// </summary>
    private List<string> deleGUID = new List<string>();
    /// <summary>
    /// Invoked by Close with the deleted IDs and 1, and also passed to ChangePhotoPanel along with
    /// the image being beautified.
    /// </summary>
    public Action<List<string>, int> DeleteCallBack;
    /// <summary>
    /// Full list given to Open, including images that got no thumbnail; each node's Renderindex
    /// indexes this list, not clickPhotoRightNodes.
    /// </summary>
    private List<RoomImage> _renderImage = new List<RoomImage>();
    /// <summary>
    /// One entry per visible thumbnail, in creation order; PageIndex is a position in this list.
    /// </summary>
    private List<ClickPhotoRightNode> clickPhotoRightNodes = new List<ClickPhotoRightNode>();

    private static ClickPhotoPanel instance;
    public static ClickPhotoPanel Instance
    {
        get
        {
            // Created on first access by instantiating the panel prefab under the PCCanvas object;
            // when no PCCanvas exists null is returned and nothing is cached, so a later access
            // tries again.
            if (instance == null && GameObject.Find("PCCanvas") != null)
            {
                instance = Instantiate(Resources.Load<GameObject>("PC/3D/ClickPhotoPanel"), GameObject.Find("PCCanvas").transform).GetComponent<ClickPhotoPanel>();
            }
            return instance;
        }
    }
    public Button CloseBtn;
    public Button BiggerBtn;
    public Button ShareBtn;
    public Button DownloadBtn;

    public Button DeleteBtn;
    public Button ChangePhotoBtn;
    public Button UpgraBtn;

    public Text CurPropText;
    public GameObject UpGraphPanel;
    public Transform UpGrapContent;
    public GameObject UpGraphPrefab;
    public Button UpCancelBtn;
    public Button UpConfirmBtn;


    public Button LeftBtn;
    public Button RightBtn;

    private int pageIndex;
    public int PageIndex
    {
        get
        {
            return pageIndex;
        }
        set
        {
            pageIndex = value;
            if(PageIndex == 0)
            {
                LeftBtn.interactable = false;
                if (clickPhotoRightNodes.Count >1)
                {
                    RightBtn.interactable = true;
                }
                else
                {
                    RightBtn.interactable = false;
                }
            }
            else if(PageIndex >= clickPhotoRightNodes.Count-1)
            {
                pageIndex = clickPhotoRightNodes.Count - 1;
                RightBtn.interactable = false;
                LeftBtn.interactable = true;
            }
            else
            {
                LeftBtn.interactable = true;
                RightBtn.interactable = true;
            }
        }
    }

    [HideInInspector]
    public List<int> renderTaskIDs = new List<int>();

    public Sprite DefaultImage;

    private int maxTaskNum = 2;
    private float timerCount = 600f;

    [HideInInspector]
    public string NowRoomGuid = "";
    [HideInInspector]
    public int type;
    [HideInInspector]
    public int NowCloudRenderId;
    [HideInInspector]
    public int NowResolutionId;
    [HideInInspector]
    public int NowImageType;
    [HideInInspector]
    public int NowCoin;

    [HideInInspector]
    public Texture2D PhotoTexture;

    /// <summary>
    /// Holds the thumbnail nodes and their ToggleGroup; the column is scrolled by setting this
    /// transform's local y.
    /// </summary>
    public Transform ContTrans;
    public GameObject RightImagePrefab;

    /// <summary>
    /// Node currently selected; it is null between Open and the first selection, which sends delete
    /// to its "already deleted" tip.
    /// </summary>
    ClickPhotoRightNode curClickPhoto;

    /// <summary>
    /// GUID of the photo-list entry for the most recently submitted upgrade, or the one restored
    /// from renderIDAndGUIDDic when a task fails or finishes; renderAlert deletes that entry when a
    /// render fails.
    /// </summary>
    public string tempGUID { get; set; }
    /// <summary>
    /// Maps each render task ID to the GUID created for it, so a finishing status finds its own
    /// entry even when several tasks overlap.
    /// </summary>
    public Dictionary<int, string> renderIDAndGUIDDic = new Dictionary<int, string>();

    /// <summary>
    /// Full-size URL of the selected image, used by share and download; set by selecting a
    /// thumbnail or by updateMyURL, cleared by Close.
    /// </summary>
    private string url;
    public void updateMyURL(string _newURL)
    {
        url = _newURL;
    }

    /// <summary>
    /// One instance reused and overwritten for every progress report.
    /// </summary>
    private SetRenderProgressData setRenderData = new SetRenderProgressData();

    public Image Image;
    /// <summary>
    /// Pixel size of the last texture loaded into the main Image, used for the current-resolution
    /// text and aspect detection; it stays zero until a main image has loaded.
    /// </summary>
    [HideInInspector]
    public Vector2 ImageScale;

    /// <summary>
    /// Every image load started is kept here so Close can stop them all; Coroutine is the current
    /// main-image load, stopped when another thumbnail is selected.
    /// </summary>
    public List<IEnumerator> Coroutines = new List<IEnumerator>();
    public IEnumerator Coroutine;

    /// <summary>
    /// Valid upgrade resolutions per cloud render, filled by CanUpGrapCallBack; CanUpTypeList holds
    /// the resolution IDs allowed for the selected render.
    /// </summary>
    public List<GetValidResolutionForRenderID> UpGrapList = new List<GetValidResolutionForRenderID>();
    private List<int> CanUpTypeList = new List<int>();

    public Sprite RenderHDImage;
    public Sprite Render4KImage;
    /// <summary>
    /// Wires every button once; handlers read the current selection fields when clicked instead of
    /// capturing them here.
    /// </summary>
    public void Awake()
    {
        this.CloseBtn.onClick.AddListener(() => 
        {
            // Reopens the picture library with an empty argument before this panel slides out.
            UIBaseManger.GetWindow<PictureLibraryPanel>().Open("");
            Close();
        });
        this.BiggerBtn.onClick.AddListener(() =>
        {
            // Enlarges only an already decoded main texture; with thumbnails present but the
            // texture still loading, a click does nothing.
            if (PhotoTexture != null)
            {
                ChangePhotoBigShowPanel.Instance.ShowImage(PhotoTexture);
            }
            else
            {
                if (clickPhotoRightNodes.Count == 0)
                {
                    AlertGlobalTipPanel.Instance.ShowTipsMessgae("无可放大图片", 2.5f);
                }
            }
        });
        this.ShareBtn.onClick.AddListener(() =>
        {
            // An empty URL shows a "nothing to share" tip when there are no thumbnails, otherwise
            // an address error tip.
            if (!string.IsNullOrEmpty(url))
            {
                QrCodeManger.Instance.InitializeQC(url, "");
            }
            else
            {
                if (clickPhotoRightNodes.Count == 0)
                {
                    AlertGlobalTipPanel.Instance.ShowTipsMessgae("无可分享图片", 2.5f);
                }
                else
                {
                    AlertGlobalTipPanel.Instance.ShowTipsMessgae("地址有误,请重试", 2.5f);
                }
            }
        });
        this.DownloadBtn.onClick.AddListener(() =>
        {
            // Saving runs only in the Windows editor and player; other platforms get an
            // "unavailable" alert. Both texture and URL must be present, and saveFile then
            // downloads the URL again into the chosen path.
            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
            {
                if (PhotoTexture != null && !string.IsNullOrEmpty(url))
                {
                    SelectPicturePanel.Instance.SaveProject(url, SaveProjectCallback);
                }
                else
                {
                    if (clickPhotoRightNodes.Count == 0)
                    {
                        AlertGlobalTipPanel.Instance.ShowTipsMessgae("无可下载图片", 2.5f);
                    }
                }
            }
            else
            {
                PCController.pcController.showAlertMessage("该功能暂时不能使用", 3.0f);
            }
        });
        this.DeleteBtn.onClick.AddListener(() =>
        {
            if (clickPhotoRightNodes.Count == 0)
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae("无可删除图片", 2.5f);
            }
            else
            {
                // Deletion proceeds only when the dialog callback reports true.
                GlobalAlterPanel.Instance.Open("确认删除渲染图？", "取消", "确定", "", (n) =>
                {
                    if (n == true)
                    {
                        // The image ID comes from _renderImage at Renderindex while the node is
                        // removed at PageIndex; both point to the same image because each node
                        // keeps its position in the full list. Example: a full list of types [3,
                        // 2, 4] gives the type 2 node Renderindex 1 at page 0.
                        if (curClickPhoto != null && _renderImage.Count > Renderindex)
                        {
                            CUserInterface.userInterface.fnDeleteSolutionTexture(_renderImage[Renderindex].imageID);

                            deleGUID.Add(_renderImage[Renderindex].imageID);
                            clickPhotoRightNodes.RemoveAt(PageIndex);
                            Destroy(curClickPhoto.gameObject);

                            // pageIndex is clamped through the field, bypassing the setter;
                            // turning the toggle on then runs its listener, which sets PageIndex
                            // properly. Example: deleting page 2 of 3 leaves 2 nodes, clamps to 1
                            // and selects the new last node; deleting page 0 selects the node that
                            // moved into slot 0.
                            if (clickPhotoRightNodes.Count > 0)
                            {
                                if (pageIndex >= clickPhotoRightNodes.Count)
                                {
                                    pageIndex = clickPhotoRightNodes.Count - 1;
                                }
                                clickPhotoRightNodes[PageIndex].SelectToggle.isOn = true;
                            }
                            else
                            {
                                // After the last image is removed, Close also reports the deleted
                                // IDs through DeleteCallBack.
                                AlertGlobalTipPanel.Instance.ShowTipsMessgae("渲染图已清空", 2.5f);
                                Close();
                            }
                        }
                        else
                        {
                            AlertGlobalTipPanel.Instance.ShowTipsMessgae("渲染图已被删除,请刷新后重试", 2.5f);
                        }
                    }
                });
            }
        });
        this.ChangePhotoBtn.onClick.AddListener(() =>
        {
            if (clickPhotoRightNodes.Count == 0)
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae("无可美化图片", 2.5f);
            }
            else
            {
                // The selected image is passed only while PageIndex is within the node list.
                if(PageIndex < clickPhotoRightNodes.Count)
                {
                    ChangePhotoPanel.Instance.SetTexture(clickPhotoRightNodes[PageIndex].roomImage, DeleteCallBack);
                }
                else
                {
                    AlertGlobalTipPanel.Instance.ShowTipsMessgae("找不到美化图片,请重试", 2.5f);
                }
            }
        });
        this.UpgraBtn.onClick.AddListener(() =>
        {
            // Upgrades open only while fewer than two render tasks are tracked; otherwise a "still
            // rendering" alert is shown.
            if(renderTaskIDs.Count < 2)
            {
                OpenUpGrap();
            }
            else
            {
                PCController.pcController.showAlertMessage("尚有图片正在渲染中，请完成后再操作...", 3.0f);
            }
        });
        this.UpCancelBtn.onClick.AddListener(() =>
        {
            CloseUpGrap();
        });
        this.UpConfirmBtn.onClick.AddListener(() =>
        {
            ConfirmUpGrap();
        });
        this.LeftBtn.onClick.AddListener(()=>
        {
            // Turning the neighbour on runs its toggle listener at once, which updates PageIndex
            // before the next line scrolls by 218 per index; moving to page 3 sets y to 654. The
            // setter disables this button at page 0, so the index never goes below zero.
            clickPhotoRightNodes[PageIndex - 1].SelectToggle.isOn = true;
            ContTrans.localPosition = new Vector3(0f, 218 * PageIndex);
        });
        this.RightBtn.onClick.AddListener(() =>
        {
            // Mirror of the left arrow; the setter disables Right on the last page, so PageIndex +
            // 1 stays in range.
            clickPhotoRightNodes[PageIndex + 1].SelectToggle.isOn = true;
            ContTrans.localPosition = new Vector3(0f, 218 * PageIndex);
        });
    }

    private void SaveProjectCallback(string url, string savePath)
    {
        // Called by SaveProject with the chosen path; the download runs as a coroutine on this
        // panel.
        StartCoroutine(saveFile(url, savePath));
    }

    /// <summary>
    /// Downloads url and writes all of its bytes to savePath; on any WWW error nothing is written
    /// and a "download failed" tip is shown.
    /// </summary>
    IEnumerator saveFile(string url, string savePath)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            byte[] projPictureBytes = www.bytes;
            ShareMethods.CreateAssetsFile(savePath, projPictureBytes, projPictureBytes.Length);
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("图片下载完成", 1.0f);
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("图片下载失败", 1.0f);
        }
    }

    /// <summary>
    /// Position of the selected image in _renderImage, copied from the node when its toggle turns
    /// on.
    /// </summary>
    int Renderindex = 0;

    /// <summary>
    /// Builds thumbnails for the given images and selects the one whose imageID equals guid. An
    /// empty list or empty guid returns before anything is shown.
    /// </summary>
    public void Open(List<RoomImage> renderImage, string guid)
    {
        if (renderImage.Count == 0 || string.IsNullOrEmpty(guid))
        {
            return;
        }
        // Off first if still sliding out, so its opening slide runs again.
        if (!GetComponent<PanelMoveXEvent>().IsOpen)
            gameObject.SetActive(false);
        gameObject.SetActive(true);
        _renderImage = renderImage;
        curClickPhoto = null;

        // indextemp counts every entry, skipped ones included, so each node's Renderindex is its
        // position in the full list.
        int indextemp = 0;
        List<int> ids = new List<int>();
        foreach (var roomimage in _renderImage)
        {
            // Images without a thumbnail URL, or of type 0, 3 or 5, get no node.
            if (string.IsNullOrEmpty(roomimage.SmallImageUrl))
            {
                indextemp++;
                continue;
            }
            if (roomimage.Type == 3 || roomimage.Type == 5 || roomimage.Type == 0)
            {
                indextemp++;
                continue;
            }
            // ids holds the cloud render IDs of shown images only; after the loop they are sent in
            // one request asking which upgrades each allows.
            ids.Add(roomimage.CloudRenderID);
            var rightNodeObj = Instantiate(RightImagePrefab, ContTrans);
            var RenderTogNode = rightNodeObj.GetComponent<ClickPhotoRightNode>();
            RenderTogNode.roomImage = roomimage;
            RenderTogNode.Renderindex = indextemp;
            RenderTogNode.imageID = roomimage.imageID;
            RenderTogNode.RoomGuid = roomimage.RoomGUID;
            // Types 1, 2 and 4 get a label; any other type keeps the prefab's text.
            switch (roomimage.Type)
            {
                case 1:
                    RenderTogNode.TypeText.text = "预览图";
                    break;
                case 2:
                    RenderTogNode.TypeText.text = "高清图";
                    break;
                case 4:
                    RenderTogNode.TypeText.text = "4K图";
                    break;
            }
            // All nodes share the container's ToggleGroup, so turning one on turns the previous
            // one off; the listener acts only on the on transition.
            RenderTogNode.SelectToggle.group = ContTrans.GetComponent<ToggleGroup>();
            RenderTogNode.SelectToggle.onValueChanged.AddListener((a) =>
            {
                if (RenderTogNode.SelectToggle.isOn)
                {
                    // For this customer identity the upgrade button is hidden when the image has a
                    // room GUID and shown when it has none; other identities leave the button as
                    // it is.
                    if (ZFTools.PersonIdentity == CustomerIdentity.YeZhu)
                    {
                        if (RenderTogNode.RoomGuid != null)
                        {
                            UpgraBtn.gameObject.SetActive(false);
                        }
                        else
                        {
                            UpgraBtn.gameObject.SetActive(true);
                        }
                    }
                    Renderindex = RenderTogNode.Renderindex;
                    // PageIndex is taken from the node's list position at click time, so it stays
                    // correct after earlier nodes are deleted.
                    PageIndex = clickPhotoRightNodes.IndexOf(RenderTogNode);
                    url = roomimage.imagepath;
                    type = roomimage.Type;
                    NowCloudRenderId = roomimage.CloudRenderID;
                    NowRoomGuid = roomimage.RoomGUID;
                    curClickPhoto = RenderTogNode;
                    // Shows the default sprite at 1100x825 while the full image loads, and stops
                    // the previous main load so a slower earlier download does not replace the new
                    // selection.
                    Image.sprite = DefaultImage;
                    Image.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(1100, 825);
                    if (Coroutine != null)
                    {
                        StopCoroutine(Coroutine);
                    }
                    Coroutines.Add(ClickPhotoPanelLoadSprite(roomimage.imagepath, Image, new Vector2(1100, 825), true));
                    StartCoroutine(Coroutines[Coroutines.Count - 1]);
                    Coroutine = Coroutines[Coroutines.Count - 1];
                }
            });
            // The node joins the list after its listener is attached; IndexOf in the listener
            // finds it because selection only happens after this point.
            clickPhotoRightNodes.Add(RenderTogNode);
            indextemp++;
            // Each thumbnail load is fitted inside 280x211.
            Coroutines.Add(ClickPhotoPanelLoadSprite(roomimage.SmallImageUrl, RenderTogNode.image, new Vector2(280, 211), false));
            StartCoroutine(Coroutines[Coroutines.Count - 1]);
        }
        // Upgrade options and coin balance are requested separately; OpenUpGrap and ConfirmUpGrap
        // use whatever has arrived by then.
        PCController.pcController.personGetValidResolutionForRenderID(ZFTools.GetCustomerID(), ids, CanUpGrapCallBack);
        PCController.pcController.personGetRenderCoin(ZFTools.GetCustomerID(), RenderCountCallBack);
        // Only the first node matching guid is selected; if none matches, nothing is selected and
        // curClickPhoto stays null.
        foreach (var item in clickPhotoRightNodes)
        {
            if(guid == item.imageID)
            {
                item.SelectToggle.isOn = true;
                // Scrolls using the PageIndex that the toggle listener set on the line above.
                ContTrans.localPosition = new Vector3(0f, 218 * PageIndex);
                break;
            }
        }
        // Forces layout now so the new nodes are positioned within this frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(ContTrans.GetComponent<RectTransform>());
    }
    /// <summary>
    /// Only shows the panel again with whatever content it already holds.
    /// </summary>
    public void Open()
    {
        // Off first if still sliding out, so its opening slide runs again.
        if (!GetComponent<PanelMoveXEvent>().IsOpen)
            gameObject.SetActive(false);
        gameObject.SetActive(true);
    }
    /// <summary>
    /// Replaces the URLs of the current node's image and reloads both the thumbnail and the main
    /// view; nothing happens unless both URLs are non-null.
    /// </summary>
    public void RefreshImage(string smallimageurl, string imageurl)
    {
        if (smallimageurl != null && imageurl != null)
        {
            clickPhotoRightNodes[PageIndex].roomImage.imagepath = imageurl;
            clickPhotoRightNodes[PageIndex].roomImage.SmallImageUrl = smallimageurl;
            Coroutines.Add(ClickPhotoPanelLoadSprite(smallimageurl, clickPhotoRightNodes[PageIndex].image, new Vector2(280, 211), false));
            StartCoroutine(Coroutines[Coroutines.Count - 1]);
            Coroutines.Add(ClickPhotoPanelLoadSprite(imageurl, Image, new Vector2(1100, 825), true));
            StartCoroutine(Coroutines[Coroutines.Count - 1]);
        }
    }
    /// <summary>
    /// Downloads str, decodes it and sizes the target to fit inside maxSize while keeping the
    /// aspect ratio; main loads also record PhotoTexture, and loads into the main Image record
    /// ImageScale.
    /// </summary>
    IEnumerator ClickPhotoPanelLoadSprite(string str, Image image, Vector2 maxSize, bool IsMainImage)
    {
        if (!string.IsNullOrEmpty(str))
        {
            WWW www = new WWW(str);
            yield return www;
            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                // A 1x1 texture that LoadImage resizes to the decoded image.
                Texture2D texture = new Texture2D(1, 1, TextureFormat.RGBA32, false);
                texture.LoadImage(www.bytes);
                texture.Apply();
                if (IsMainImage)
                {
                    PhotoTexture = texture;
                }
                Sprite mSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                if (image != null)
                {
                    var rectTransform = (RectTransform)image.transform;
                    // Landscape fills the width: 1920x1080 into 1100x825 gives 1100x618.75.
                    // Otherwise the height is filled: 1080x1920 into 280x211 gives 118.6875x211.
                    // Square images take the second branch.
                    if (texture.width > texture.height)
                    {
                        rectTransform.sizeDelta = new Vector2(maxSize.x, texture.height * maxSize.x / texture.width);
                    }
                    else
                    {
                        rectTransform.sizeDelta = new Vector2(texture.width * maxSize.y / texture.height, maxSize.y);
                    }

                    if (string.IsNullOrEmpty(str))
                    {
                        image.sprite = null;
                    }
                    else
                    {
                        image.sprite = mSprite;
                    }
                    // Only loads into the main Image update ImageScale, so thumbnail loads never
                    // change it.
                    if (image == Image)
                    {
                        ImageScale = new Vector2(texture.width, texture.height);
                    }
                }
            }
            else
            {
                // A failed download clears the target sprite.
                image.sprite = null;
            }
        }
        else
        {
            // An empty URL clears the sprite, then yields once.
            image.sprite = null;
            yield return 0;
        }
    }
    /// <summary>
    /// On success replaces UpGrapList; on failure alerts and uploads a diagnostic that appends a
    /// context tag and any server error to the user message.
    /// </summary>
    public void CanUpGrapCallBack(bool isSuceess, GetValidResolutionForRenderIDReponseData data)
    {
        if (data.IsOperationSuccess)
        {
            UpGrapList = data.Result;
        }
        else
        {
            string errorMessage = "获取升级分辨率信息失败,请重试";
            PCController.pcController.showAlertMessage(errorMessage, 3.0f);
            PCExampleClass pcexampleclass = new PCExampleClass();
            errorMessage += "ClickPhotoPanel CanUpGrapCallBack: ";
            if (!string.IsNullOrEmpty(data.ErrorMessage))
            {
                errorMessage += "" + " data.ErrorMessage: " + data.ErrorMessage;
            }
            pcexampleclass.UploadAppDiagnosisForError(errorMessage);
        }
    }
    /// <summary>
    /// Stores the render coin balance checked by ConfirmUpGrap; a failed request keeps the previous
    /// value.
    /// </summary>
    void RenderCountCallBack(bool state, GetRenderCoinReponseData data)
    {
        if (data.IsOperationSuccess)
        {
            Coincount = data.Result;
        }
    }

    /// <summary>
    /// Starts at 0, so until the balance arrives only options costing 0 pass the coin check.
    /// </summary>
    double Coincount = 0;
    /// <summary>
    /// Looks up the selected render in UpGrapList. An entry with resolutions and no -1 opens the
    /// upgrade panel; options are built at once if RenderImagePanel already holds render config, or
    /// after fetching it while a loading indicator shows.
    /// </summary>
    public void OpenUpGrap()
    {
        foreach (var item in UpGrapList)
        {
            if (item.ID == NowCloudRenderId)
            {
                if (item.ResolutionValid.Count > 0)
                {
                    // A -1 anywhere in the list ends the search without opening the panel, the
                    // same as finding no entry.
                    if (item.ResolutionValid.Contains(-1))
                    {
                        break;
                    }
                    else
                    {
                        CanUpTypeList = item.ResolutionValid;
                        if (UIBaseManger.GetWindow<RenderImagePanel>() != null)
                        {
                            if (UIBaseManger.GetWindow<RenderImagePanel>().renderImageScale == null)
                            {
                                CUserInterface.fnSetLoading("1");
                                PCController.pcController.personGetRenderConfig(ZFTools.GetCustomerID(), RenderConfigCallBack);
                            }
                            else
                            {
                                CreateUpGrapPrefabs();
                            }
                        }

                        string typeMessage = null;
                        switch (type)
                        {
                            case 1:
                                typeMessage = "预览图";
                                break;
                            case 2:
                                typeMessage = "高清图";
                                break;
                            case 3:
                                typeMessage = "全景图";
                                break;
                            case 4:
                                typeMessage = "4K图";
                                break;
                        }
                        // The current-resolution label uses the selected type's name and
                        // ImageScale from the last main-image load.
                        CurPropText.text = string.Format(" 当前分辨率 {0} ({1}*{2})", typeMessage, ImageScale.x, ImageScale.y);

                        UpGraphPanel.SetActive(true);
                        break;
                    }
                }
            }
        }
        // The panel still being closed means no usable entry was found: types below 4 get an
        // "upgrading, please wait" alert, type 4 and above an "already highest resolution" alert.
        // After a successful upgrade the render's entry is gone from UpGrapList, so it lands here.
        if (UpGraphPanel.activeSelf == false)
        {
            if (type < 4)
            {
                PCController.pcController.showAlertMessage("正在升级分辨率，请耐心等待", 3.0f);
            }
            else
            {
                PCController.pcController.showAlertMessage("当前渲染图已为最高分辨率", 3.0f);
            }
        }
    }

    /// <summary>
    /// On success caches the config on RenderImagePanel so later opens skip the fetch, then builds
    /// options; on failure clears loading, reports, and closes the upgrade panel.
    /// </summary>
    void RenderConfigCallBack(bool state, GetRenderConfigReponseData data)
    {
        if (data.IsOperationSuccess)
        {
            UIBaseManger.GetWindow<RenderImagePanel>().renderImageScale = data.Result.ImageScale;
            UIBaseManger.GetWindow<RenderImagePanel>().renderOutsideImage = data.Result.OutsideImage;
            CreateUpGrapPrefabs();
            CUserInterface.fnSetLoading("0");
        }
        else
        {
            CUserInterface.fnSetLoading("0");
            string errorMessage = "获取渲染配置信息失败,请重试";
            PCController.pcController.showAlertMessage(errorMessage, 3.0f);
            PCExampleClass pcexampleclass = new PCExampleClass();
            errorMessage += "ClickPhotoPanel RenderConfigCallBack: ";
            if (!string.IsNullOrEmpty(data.ErrorMessage))
            {
                errorMessage += string.Format(" state: {0} data.ErrorMessage: ", state) + data.ErrorMessage;
            }
            pcexampleclass.UploadAppDiagnosisForError(errorMessage);
            CloseUpGrap();
        }
    }

    /// <summary>
    /// Picks the config group matching the current image's aspect ratio, then adds one option per
    /// resolution allowed for this render.
    /// </summary>
    public void CreateUpGrapPrefabs()
    {
        // Zero means no main image has loaded yet, so no aspect ratio can be derived.
        if (ImageScale == Vector2.zero)
        {
            string errorMessage = "图片未正常加载,请重试";
            PCController.pcController.showAlertMessage(errorMessage, 3.0f);
            PCExampleClass pcexampleclass = new PCExampleClass();
            errorMessage += "ClickPhotoPanel CreateUpGrapPrefabs: ";
            pcexampleclass.UploadAppDiagnosisForError(errorMessage);
            CloseUpGrap();
            return;
        }
        int TypeIndex = 0;
        // Uses exact float comparisons. 1920x1080: 120 == 120 gives 1. 1024x768 fails the 16:9 and
        // 9:16 tests, then 256 == 256 gives 3. Sizes matching none leave 0, so only a config group
        // of type 0 could match.
        if (ImageScale.x / 16 == ImageScale.y / 9)
        {
            TypeIndex = 1;
        }
        else if (ImageScale.x / 9 == ImageScale.y / 16)
        {
            TypeIndex = 2;
        }
        else if (ImageScale.x / 4 == ImageScale.y / 3)
        {
            TypeIndex = 3;
        }
        else if (ImageScale.x / 3 == ImageScale.y / 4)
        {
            TypeIndex = 4;
        }
        else if (ImageScale.x == ImageScale.y)
        {
            TypeIndex = 5;
        }
        foreach (var item in UIBaseManger.GetWindow<RenderImagePanel>().renderImageScale)
        {
            if (item.Type == TypeIndex)
            {
                // Adds options whose ID is in CanUpTypeList; for this customer identity only those
                // with ImageType 2 or lower are shown.
                foreach (var node in item.Resolution)
                {
                    if (CanUpTypeList.Contains(node.ID))
                    {
                        if (ZFTools.PersonIdentity != CustomerIdentity.YeZhu || node.ImageType <= 2)
                        {
                            var upGraphObj = Instantiate(UpGraphPrefab, UpGrapContent);
                            var UpGrapNode = upGraphObj.GetComponent<UpGrapPrefabNode>();
                            string typeMessage = null;
                            // Types 2 and 4 also swap the option icon; others keep the prefab
                            // sprite.
                            switch (node.ImageType)
                            {
                                case 1:
                                    typeMessage = "预览图";
                                    break;
                                case 2:
                                    typeMessage = "高清图";
                                    UpGrapNode.image.sprite = RenderHDImage;
                                    break;
                                case 3:
                                    typeMessage = "全景图";
                                    break;
                                case 4:
                                    typeMessage = "4K图";
                                    UpGrapNode.image.sprite = Render4KImage;
                                    break;
                            }
                            UpGrapNode.PropText.text = string.Format("{0} ({1}*{2})", typeMessage, node.Width, node.Height);
                            UpGrapNode.CoinText.text = string.Format("{0}渲染币", node.Coin);
                            UpGrapNode.toggle.group = UpGrapContent.GetComponent<ToggleGroup>();
                            // Selecting an option stores its resolution ID, image type and coin
                            // cost, truncating the cost to int.
                            UpGrapNode.toggle.onValueChanged.AddListener((a) =>
                            {
                                if (UpGrapNode.toggle.isOn)
                                {
                                    NowResolutionId = node.ID;
                                    NowImageType = node.ImageType;
                                    NowCoin = (int)node.Coin;
                                }
                            });
                        }
                    }
                }
                // Turning the first option on runs its listener, so the Now* choice is set without
                // a click; this relies on CloseUpGrap having already removed old options.
                if (UpGrapContent.childCount > 0)
                {
                    UpGrapContent.GetChild(0).GetComponent<Toggle>().isOn = true;
                }
                // Only the first config group with the matching type is used.
                break;
            }
        }
    }

    /// <summary>
    /// Does nothing when there are no options. Confirm stays disabled until the callback fails,
    /// coins are short, a status request fails, or the upgrade panel closes.
    /// </summary>
    public void ConfirmUpGrap()
    {
        if (UpGrapContent.childCount == 0)
        {
            return;
        }
        UpConfirmBtn.interactable = false;
        // A cost of 30 against a balance of 25 alerts, re-enables confirm and closes the panel; 25
        // against 25 submits.
        if (NowCoin <= Coincount)
        {
            PCController.pcController.IsRenderSave = true;
            ZFTools.OpenLoadingPanel("正在提交渲染任务,请稍候!", true);
            PCController.pcController.personRenderWithNewResolution(ZFTools.GetCustomerID(), NowCloudRenderId, NowResolutionId, RenderWithNewResolutionCallBack);
        }
        else
        {
            PCController.pcController.showAlertMessage("您的渲染币不足，请充值后重试", 3.0f);
            UpConfirmBtn.interactable = true;
            CloseUpGrap();
        }
    }

    /// <summary>
    /// On success closes the panel, drops the render from UpGrapList, tracks the task, registers a
    /// photo-list entry under a new GUID and starts polling.
    /// </summary>
    void RenderWithNewResolutionCallBack(bool isState, RenderWithNewResolutionReponseData data)
    {
        ZFTools.CloseLoadingPanel();
        if (data.IsOperationSuccess)
        {
            CloseUpGrap();
            foreach (var item in UpGrapList)
            {
                if (item.ID == NowCloudRenderId)
                {
                    // Removing inside foreach is followed at once by break, so the enumerator is
                    // not advanced after the change.
                    UpGrapList.Remove(item);
                    break;
                }
            }
            PCController.pcController.showAlertMessage(" 开始渲染，请在图片库查看渲染进度", 3.0f);
            int renderID = data.Result.RenderTaskID;
            renderTaskIDs.Add(renderID);
            if (UIBaseManger.GetWindow<RenderImagePanel>() != null)
            {
                UIBaseManger.GetWindow<RenderImagePanel>().renderTaskIDs.Add(renderID);
                UIBaseManger.GetWindow<RenderImagePanel>().openRenderRedShow();
            }

            // The new GUID becomes tempGUID and is mapped to the task ID; an existing mapping for
            // the same ID is kept.
            var guid = Guid.NewGuid();
            tempGUID = guid.ToString();
            if (renderIDAndGUIDDic != null)
            {
                if (!renderIDAndGUIDDic.ContainsKey(renderID))
                {
                    renderIDAndGUIDDic.Add(renderID, guid.ToString());
                }
            }
            // Links the task to the room and the chosen image type, sent as JSON.
            AddScreenshotRelationship Relationship = new AddScreenshotRelationship();
            Relationship.CloudRenderID = renderID;
            Relationship.RoomGUID = NowRoomGuid;
            Relationship.gUID = guid.ToString();
            Relationship.Type = NowImageType;
            var str = JsonConvert.SerializeObject(Relationship);
            CUserInterface.userInterface.fnAddCloudRenderToPhotoList(str);


            starGetRenderingStatus(renderID, 0);
        }
        else
        {
            string errorMessage = "升级失败,请重试";
            PCController.pcController.showAlertMessage(errorMessage, 3.0f);
            PCExampleClass pcexampleclass = new PCExampleClass();
            errorMessage += "ClickPhotoPanel RenderWithNewResolutionCallBack: ";
            if (!string.IsNullOrEmpty(data.ErrorMessage))
            {
                errorMessage += string.Format(" state: {0} data.ErrorMessage: ", isState) + data.ErrorMessage;
            }
            pcexampleclass.UploadAppDiagnosisForError(errorMessage);

            // On failure confirm is re-enabled and the panel stays open for a retry.
            UpConfirmBtn.interactable = true;
        }
    }
    /// <summary>
    /// Time summed by OnUpdate between status polls.
    /// </summary>
    private float _elpise;
    /// <summary>
    /// Hooks OnUpdate into RoomStyleAndType only while its IsRender is false.
    /// </summary>
    public void starGetRenderingStatus(int renderID, int progress)
    {
        if (!RoomStyleAndType.Instance.IsRender)
        {
            RoomStyleAndType.Instance.AddOnUpdate(OnUpdate);
        }
    }
    /// <summary>
    /// Adds each call's timer value; once the sum exceeds 5, the status of all tracked tasks is
    /// requested in one call and the sum restarts at 0.
    /// </summary>
    private void OnUpdate(float timer)
    {
        _elpise += timer;
        if (_elpise > 5)
        {
            PCController.pcController.personRenderStatus(ZFTools.GetCustomerID(), renderTaskIDs, StatusCallBack);
            _elpise = 0;
        }
    }
    /// <summary>
    /// Status 4 is handled as failure and 3 as finished; any other status only reports progress.
    /// </summary>
    void StatusCallBack(bool state, GetRenderProejctStatusReponseResultData data)
    {
        if (data.IsOperationSuccess)
        {
            foreach (var item in data.Result)
            {
                // The ID leaves both task lists before renderAlert, because renderAlert stops
                // polling once this list is empty; tempGUID is restored from the map first so
                // renderAlert deletes this task's own entry.
                if (item.Status == 4)
                {
                    renderTaskIDs.Remove(item.ID);
                    // RenderImagePanel's list is only touched when non-empty, and its completion
                    // animation plays only while that panel is active.
                    if (UIBaseManger.GetWindow<RenderImagePanel>() != null && UIBaseManger.GetWindow<RenderImagePanel>().renderTaskIDs != null && UIBaseManger.GetWindow<RenderImagePanel>().renderTaskIDs.Count > 0)
                    {
                        UIBaseManger.GetWindow<RenderImagePanel>().renderTaskIDs.Remove(item.ID);
                        if (UIBaseManger.GetWindow<RenderImagePanel>().gameObject != null)
                        {
                            if (UIBaseManger.GetWindow<RenderImagePanel>().gameObject.activeSelf)
                            {
                                UIBaseManger.GetWindow<RenderImagePanel>().RenderSuccess = true;
                                UIBaseManger.GetWindow<RenderImagePanel>().RenderCompeleteAnimi();
                            }
                        }
                    }
                    if (renderIDAndGUIDDic != null)
                    {
                        if (renderIDAndGUIDDic.ContainsKey(item.ID))
                        {
                            tempGUID = renderIDAndGUIDDic[item.ID];
                            renderIDAndGUIDDic.Remove(item.ID);
                        }
                    }
                    string renderAlertMessage = "渲染失败,请重新尝试.";
                    renderAlert(renderAlertMessage, false);
                    Instance.renderTaskIDs.Remove(item.ID);
                    if (item.ErrorMessage != null)
                    {
                        // The diagnostic appends the server error and task ID to the user message.
                        renderAlertMessage += "Error Message: " + item.ErrorMessage + " Render _data ID " + item.ID;
                    }
                    PCExampleClass pcexampleclass = new PCExampleClass();
                    pcexampleclass.UploadAppDiagnosisForError(renderAlertMessage);
                }
                else
                {
                    // Every status other than 4, finished included, is forwarded as progress
                    // first.
                    ReturnProgressData(item);
                    if (item.Status == 3)
                    {
                        renderTaskIDs.Remove(item.ID);
                        if (UIBaseManger.GetWindow<RenderImagePanel>() != null && UIBaseManger.GetWindow<RenderImagePanel>().renderTaskIDs != null && UIBaseManger.GetWindow<RenderImagePanel>().renderTaskIDs.Count > 0)
                        {
                            UIBaseManger.GetWindow<RenderImagePanel>().renderTaskIDs.Remove(item.ID);
                            if (UIBaseManger.GetWindow<RenderImagePanel>().gameObject != null)
                            {
                                if (UIBaseManger.GetWindow<RenderImagePanel>().gameObject.activeSelf)
                                {
                                    UIBaseManger.GetWindow<RenderImagePanel>().RenderSuccess = true;
                                    UIBaseManger.GetWindow<RenderImagePanel>().RenderCompeleteAnimi();
                                }
                            }
                        }
                        if (renderIDAndGUIDDic != null)
                        {
                            if (renderIDAndGUIDDic.ContainsKey(item.ID))
                            {
                                tempGUID = renderIDAndGUIDDic[item.ID];
                                renderIDAndGUIDDic.Remove(item.ID);
                            }
                        }
                        renderAlert("渲染完成", true);
                        // A nonzero UpdateResolutionRenderID names the render this one replaces;
                        // its images are deleted and recorded in deleGUID so Close reports them.
                        if (item.UpdateResolutionRenderID != 0)
                        {
                            foreach (var node in _renderImage)
                            {
                                if (node.CloudRenderID == item.UpdateResolutionRenderID)
                                {
                                    CUserInterface.userInterface.fnDeleteSolutionTexture(node.imageID);
                                    deleGUID.Add(node.imageID);
                                }
                            }
                        }
                    }
                }
            }
        }
        else
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("获取渲染状态错误 : " + data.ErrorMessage, false);
            string errorMessage = "获取渲染状态错误";
            PCExampleClass pcexampleclass = new PCExampleClass();
            errorMessage += "StatusCallBack: ";
            if (!string.IsNullOrEmpty(data.ErrorMessage))
            {
                errorMessage += string.Format(" state: {0} data.ErrorMessage: ", state) + data.ErrorMessage;
            }
            pcexampleclass.UploadAppDiagnosisForError(errorMessage);

            // A failed status request re-enables confirm; polling continues on the next interval.
            UpConfirmBtn.interactable = true;
        }
    }

    /// <summary>
    /// On failure removes the photo entry for tempGUID, tells an active picture library to drop it,
    /// and clears tempGUID. The message is always shown, and polling is unhooked once no tasks
    /// remain.
    /// </summary>
    void renderAlert(string alertMessage, bool succeeded)
    {
        if (succeeded == false)
        {
            CUserInterface.userInterface.fnDeleteSolutionTexture(tempGUID);
            if(!string.IsNullOrEmpty(tempGUID))
            {
                List<string> strs = new List<string>();
                strs.Add(tempGUID);
                if (UIBaseManger.GetWindow<PictureLibraryPanel>().isActiveAndEnabled)
                {
                    UIBaseManger.GetWindow<PictureLibraryPanel>().DeleteCallBack(strs, 1);
                }
                tempGUID = string.Empty;
            }
        }
        PCController.pcController.showAlertMessage(alertMessage, 3.0f);
        if (renderTaskIDs.Count == 0)
        {
            RoomStyleAndType.Instance.RemoveUpdate(OnUpdate);
        }
    }

    /// <summary>
    /// Sends the task ID, progress and output URLs as JSON, forcing progress to 100 for status 3;
    /// also updates the picture library while it is active.
    /// </summary>
    private void ReturnProgressData(GetRenderProejctStatusReponseData data)
    {
        setRenderData.RenderID = data.ID;
        if (data.Status == 3)
        {
            setRenderData.RenderProgress = 100;
        }
        else
        {
            setRenderData.RenderProgress = data.Progress;
        }

        setRenderData.ImageURL = data.ExportImageUrl;
        setRenderData.SmallImageURL = data.ExportSmallImageUrl;

        var str = JsonConvert.SerializeObject(setRenderData);
        CUserInterface.userInterface.fnChangeCloudRenderProgress(str);
        if (UIBaseManger.GetWindow<PictureLibraryPanel>() != null && UIBaseManger.GetWindow<PictureLibraryPanel>().gameObject.activeSelf)
        {
            UIBaseManger.GetWindow<PictureLibraryPanel>().setCurRenderProgress("", data.Status, setRenderData);
        }
    }

    /// <summary>
    /// Re-enables confirm, detaches option listeners and destroys the options with
    /// DestroyImmediate, so childCount is 0 at once and a CreateUpGrapPrefabs in the same frame
    /// selects its own first option.
    /// </summary>
    public void CloseUpGrap()
    {
        UpConfirmBtn.interactable = true;
        for (int i = UpGrapContent.childCount -1 ;i >= 0 ; i--)
        {
            if (UpGrapContent.GetChild(i).GetComponent<UpGrapPrefabNode>() != null && UpGrapContent.GetChild(i).GetComponent<UpGrapPrefabNode>().toggle != null )
            {
                UpGrapContent.GetChild(i).GetComponent<UpGrapPrefabNode>().toggle.onValueChanged.RemoveAllListeners();
            }
        }

        for (int i = UpGrapContent.childCount -1; i >= 0; i--)
        {
            DestroyImmediate(UpGrapContent.GetChild(i).gameObject);
        }

        UpGraphPanel.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
    }

    /// <summary>
    /// Reports deletions before clearing deleGUID, then empties nodes and selection so the next
    /// Open starts fresh.
    /// </summary>
    public void Close()
    {
        if (DeleteCallBack != null)
            DeleteCallBack(deleGUID, 1);

        url = null;
        Image.sprite = null;
        PhotoTexture = null;
        for (int i = ContTrans.childCount - 1; i >= 0; i--)
        {
            Destroy(ContTrans.GetChild(i).gameObject);
        }
        clickPhotoRightNodes.Clear();
        deleGUID.Clear();
        UpGrapList.Clear();
        // With no nodes this disables both arrows, but the lines below make them interactable
        // again.
        PageIndex = 0;

        NowResolutionId = 0;
        NowCloudRenderId = 0;
        NowRoomGuid = "";
        NowImageType = 0;
        NowCoin = 0;

        // Stops every image load started since the last Close, finished ones included, then clears
        // the list.
        foreach (var item in Coroutines)
        {
            StopCoroutine(item);
        }
        Coroutines.Clear();
        UpConfirmBtn.interactable = true;
        LeftBtn.interactable = true;
        RightBtn.interactable = true;
        transform.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
    }
}
