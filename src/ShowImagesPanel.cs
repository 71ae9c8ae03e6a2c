/*
 * Shows the product photos held by CreateProductPanel as a column of thumbnails next to one large
 * preview. OpenPhotoDetail builds one toggle per photo inside a ToggleGroup. Turning a toggle on
 * is the one path that updates PageIndex, the preview sprite and size, and PhotoTexture, so the
 * arrow buttons, delete and the first selection all work by switching a toggle on. Delete and
 * set-main pass the current index to CreateProductPanel. Close destroys the thumbnails and asks
 * that panel to refresh its photo indexes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
public class ShowImagesPanel : UIView
{
    public Button CloseBtn;

    public Button BiggerBtn;

    public Button DeleteBtn;

    public Button SetMainBtn;

    public Button LeftBtn;

    public Button RightBtn;

    public Image Image;

    [HideInInspector]
    public Texture2D PhotoTexture;

    public Transform ContTrans;

    public GameObject RightImagePrefab;
    /// <summary>
    /// One thumbnail entry. Entries sit in rightPhotoNodes in the same order as
    /// CreateProductPanel.Photos, which is why PageIndex can be passed straight to DeletePhoto and
    /// SetMainPhoto.
    /// </summary>
    class rightPhotoNode
    {
        public GameObject obj;
        public Toggle SelectToggle;
        public Image image;
    }

    private rightPhotoNode curClickPhoto;

    private int pageIndex = 0;
    public int PageIndex
    {
        get { return pageIndex; }
        // Sets the arrow buttons from the position and clamps only at the top. With 3 nodes,
        // setting 5 stores 2, disables Right and enables Left. With 0 or 1 nodes, index 0 disables
        // both arrows.
        set
        {
            pageIndex = value;
            if (PageIndex == 0)
            {
                LeftBtn.interactable = false;
                if (rightPhotoNodes.Count <= 1)
                {
                    RightBtn.interactable = false;
                }
                else
                {
                    RightBtn.interactable = true;
                }
            }
            else if (PageIndex >= rightPhotoNodes.Count - 1)
            {
                pageIndex = rightPhotoNodes.Count - 1;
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

    List<rightPhotoNode> rightPhotoNodes = new List<rightPhotoNode>();

    /// <summary>
    /// Bounding boxes in which thumbnails (RightSize) and the preview (LeftSize) are fitted while
    /// keeping the texture's aspect ratio.
    /// </summary>
    Vector2 RightSize = new Vector2(280, 210.92f);
    Vector2 LeftSize = new Vector2(1100, 825);

    public override void Init()
    {
        CloseBtn.onClick.AddListener(() =>
        {
            Close();
        });
        BiggerBtn.onClick.AddListener(() =>
        {
            if (PhotoTexture != null)
            {
                ChangePhotoBigShowPanel.Instance.ShowImage(PhotoTexture);
            }
            else
            {
                if(rightPhotoNodes.Count==0)
                {
                    AlertGlobalTipPanel.Instance.ShowTipsMessgae("无可放大图片", 2.5f);
                }
            }
        });
        LeftBtn.onClick.AddListener(() =>
        {
            rightPhotoNodes[PageIndex - 1].SelectToggle.isOn = true;
            // The toggle listener runs synchronously when isOn changes, so PageIndex already holds
            // the new index here. The list is scrolled 218 units per item.
            ContTrans.localPosition = new Vector3(0, PageIndex * 218, 0);
        });
        RightBtn.onClick.AddListener(() =>
        {
            rightPhotoNodes[PageIndex + 1].SelectToggle.isOn = true;
            ContTrans.localPosition = new Vector3(0, PageIndex * 218, 0);
        });
        DeleteBtn.onClick.AddListener(() =>
        {
            // The selected node is removed first. pageIndex is then clamped directly, and a
            // surviving node is switched on to refresh the preview. For example, deleting index 2
            // of 3 leaves 2 nodes, so the clamp gives 1.
            Destroy(curClickPhoto.obj);
            rightPhotoNodes.RemoveAt(PageIndex);

            UIManger.Instance.OpenPanel<CreateProductPanel>().DeletePhoto(PageIndex);
            if (rightPhotoNodes.Count > 0)
            {
                if (pageIndex >= rightPhotoNodes.Count)
                {
                    pageIndex = rightPhotoNodes.Count - 1;
                }
                rightPhotoNodes[PageIndex].SelectToggle.isOn = true;
            }
            else
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae("产品图已清空", 2.5f);
                Close();
            }
        });
        SetMainBtn.onClick.AddListener(() =>
        {
            UIManger.Instance.OpenPanel<CreateProductPanel>().SetMainPhoto(PageIndex);
        });
    }

    public void OpenPhotoDetail(int index)
    {

        Open();
        // Each call appends to rightPhotoNodes, which relies on Close having cleared it and
        // destroyed the old thumbnails.
        foreach (CreateProductPanel.Photo item in UIManger.Instance.OpenPanel<CreateProductPanel>().Photos)
        {
            GameObject CurObj = Instantiate<GameObject>(RightImagePrefab, ContTrans);
            rightPhotoNode CurPhotoNode = new rightPhotoNode();
            CurPhotoNode.obj = CurObj;

            CurPhotoNode.SelectToggle = CurObj.GetComponent<Toggle>();
            CurPhotoNode.image = CurObj.transform.Find("Image").GetComponent<Image>();
            CurPhotoNode.image.sprite = Sprite.Create(item.texture, new Rect(0, 0, item.texture.width, item.texture.height), new Vector2(0.5f, 0.5f));
            // A landscape 1000x500 texture gets width 280 and height 500*280/1000 = 140. Portrait
            // or square textures are fitted to height 210.92 instead.
            if (item.texture.width > item.texture.height)
            {
                CurPhotoNode.image.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(RightSize.x, item.texture.height * RightSize.x / item.texture.width);
            }
            else
            {
                CurPhotoNode.image.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(item.texture.width * RightSize.y / item.texture.height, RightSize.y);
            }
            CurPhotoNode.SelectToggle.group = ContTrans.GetComponent<ToggleGroup>();
            // Fires on both on and off. Only the on case acts, and IndexOf is looked up at that
            // moment so the index stays right after earlier deletions.
            CurPhotoNode.SelectToggle.onValueChanged.AddListener((a) =>
            {
                if (CurPhotoNode.SelectToggle.isOn)
                {
                    PageIndex = rightPhotoNodes.IndexOf(CurPhotoNode);
                    curClickPhoto = CurPhotoNode;
                    PhotoTexture = item.texture;
                    Image.sprite = CurPhotoNode.image.sprite;
                    if (item.texture.width > item.texture.height)
                    {
                        Image.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(LeftSize.x, item.texture.height * LeftSize.x / item.texture.width);
                    }
                    else
                    {
                        Image.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(item.texture.width * LeftSize.y / item.texture.height, LeftSize.y);
                    }
                }
            });

            rightPhotoNodes.Add(CurPhotoNode);
        }
        // Triggers the listener above to show the requested photo; index must fall within the
        // photos just built.
        rightPhotoNodes[index].SelectToggle.isOn = true;
    }

    public override void Close()
    {
        PhotoTexture = null;
        Image.sprite = null;
        // Iterates from the last child down while destroying each thumbnail.
        for (int i = ContTrans.childCount - 1; i >= 0; i--)
        {
            Destroy(ContTrans.GetChild(i).gameObject);
        }
        rightPhotoNodes.Clear();
        // Runs with an empty list, so the setter disables both arrow buttons.
        PageIndex = 0;
        UIManger.Instance.OpenPanel<CreateProductPanel>().RefreshPhotoIndex();
        base.Close();
    }
}
