/*
 * Represents one material entry in a list. Hovering shows its tip area and favourite button and
 * hides the logo. The tip's own enter and exit events fill or clear a large preview through
 * setBigSHow. Dragging carries a copy of its image under the pointer. Dropping restores camera
 * orbit rotation, notifies the ceiling editor and then fires the click handler, so a drop applies
 * the item the way a click does. Toggling the favourite asks ZFTools to store the new state and
 * updates the icon only on success.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ChangeMatItem : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IBeginDragHandler
, IDragHandler, IEndDragHandler {
    public Button ClickBtn;
    public Image Image;
    public Image LogoImage;
    public Text NameText;
    [HideInInspector]
    public int ID;
    [HideInInspector]
    public string ImageUrl;
    public GameObject Tip;
    public Transform Anc;
    public Button Fav;
    public Sprite favrioutSprite;
    public Sprite unFavrioutSprite;
    /// <summary>
    /// Reading returns the shown state. Setting an equal value does nothing; a new value sends the
    /// request and changes SpriteSet only from the success callback, so a failed request leaves the
    /// icon unchanged.
    /// </summary>
    public bool FavrioutState
    {
        get { return spriteSet; }
        private set
        {
            if (value == spriteSet) return;
            ZFTools.SetFavrioutState(ID, value, (bool n) =>
            {
                if (n)
                {
                    SpriteSet = value;
                    if (!value)
                    {
                        bool delete = UIBaseManger.GetWindow<ChangeMatPanel>().FavPanel.activeSelf;
                        if (delete)
                        {
                            int index= UIBaseManger.GetWindow<ChangeMatPanel>().FavPageCrl.PageIndex;
                            // While the favourites page is open and an item is unfavourited, the
                            // page index is reassigned; if this item is the only child on its page
                            // the index moves back one, e.g. from 3 to 2.
                            if (transform.parent.childCount > 1)
                                UIBaseManger.GetWindow<ChangeMatPanel>().FavPageCrl.PageIndex = index;
                            else
                            {
                                UIBaseManger.GetWindow<ChangeMatPanel>().FavPageCrl.PageIndex = index-1;
                            }
                        }
                    }
                        
                }
            }, 6);
        }
    }
    /// <summary>
    /// Stores the state and swaps the favourite icon, but only while the object is active and the
    /// favourite button has an Image; otherwise the sprite stays as it was.
    /// </summary>
    public bool SpriteSet
    {
        get { return spriteSet; }
        set
        {
            spriteSet = value;

            if (this != null && gameObject != null && gameObject.activeSelf && Fav.transform != null && Fav.transform.GetComponent<Image>() != null)
            {
                Fav.transform.GetComponent<Image>().sprite = value ? favrioutSprite : unFavrioutSprite;
            }
        }
    }
    bool spriteSet = false;
    public void Start()
    {
        EventTriggerListener.Get(Tip).onEnter += (GameObject a) =>
        {
            if (setBigSHow != null)
                setBigSHow(ImageUrl, ID.ToString(), Image.sprite, LogoImage.sprite, NameText.text, "");
            BigShowObj.transform.position = Anc.position;
            BigShowObj.SetActive(true);
        };
        EventTriggerListener.Get(Tip).onExit += (GameObject a) =>
        {
            if (setBigSHow != null)
                setBigSHow("", "", null, null, "","");
            BigShowObj.SetActive(false);
        };
        Fav.onClick.AddListener(()=> { FavrioutState = !FavrioutState; });

    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        Tip.SetActive(true);
        Fav.gameObject.SetActive(true);
        if (LogoImage.sprite != null)
            LogoImage.gameObject.SetActive(false);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        Tip.SetActive(false);

        Fav.gameObject.SetActive(false);
        if (LogoImage.sprite != null)
            LogoImage.gameObject.SetActive(true);
    }
    public System.Action<string, string, Sprite, Sprite, string, string> setBigSHow;
    public GameObject BigShowObj;
    public Image DragImage;


    //拖拽模型
    public void OnBeginDrag(PointerEventData eventData)
    {
        // All drag handling is skipped when no DragImage is assigned, so such an item is never
        // applied by dropping.
        if (DragImage != null)
        {
            // Orbit rotation of the 3D camera stays off for the whole drag and is turned back on
            // in OnEndDrag.
            GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = false;
            DragImage.sprite = Image.sprite;
            DragImage.gameObject.SetActive(true);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (DragImage != null)
        {
            DragImage.transform.position = Input.mousePosition;
        }

    }

    //放下模型
    public void OnEndDrag(PointerEventData eventData)
    {
        if (DragImage != null)
        {
            GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;
            DragImage.gameObject.SetActive(false);
            EditSculptureFurredCeiling.Instance.onTapFurniture();
            ClickBtn.onClick.Invoke();
        }
    }
}
