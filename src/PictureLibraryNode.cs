/*
 * Backs one thumbnail cell in a picture library. A click on the main button passes the cell's
 * GameObject to CallBack. The select button flips State and reports the new value through
 * SelectCallBack. State swaps maskImage between DefualtSprite and selectSprite. Hovering shows the
 * enlarged tip only when the cell is neither loading nor showing its select button.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PictureLibraryNode : MonoBehaviour ,IPointerEnterHandler, IPointerExitHandler
{
    public Action<GameObject> CallBack;
    public Action<GameObject,bool> SelectCallBack;
    public int index;
    public int type;
    public string guid;
    public int cloudRenderID;
    public string roomgGUid;
    public string soltionGuid;//解决方案GUID
    public GameObject LoadText;
    public GameObject LoadingImage;//加载中
    public Image loadingServeImage;//加载失败
    public Sprite DefualtLoadSprite;

    public GameObject ShowBigTip;
    public Image ImageShow;
    public Image maskImage;
    public Button button;

    public Button selectBtn;
    public Sprite DefualtSprite;
    public Sprite selectSprite;



    public string imagePath;
    public bool isMainImage;

    public Text ShowType;
    bool state;
    /// <summary>
    /// The setter is private and returns early on an unchanged value, so the sprite is swapped only
    /// on a real change.
    /// </summary>
    public bool State
    {
        get
        {
            return state;
        }
        private set
        {
            if (state == value)
                return;
            state = value;
            if (value)
            {
                this.maskImage.sprite = selectSprite;
            }
            else
            {
                this.maskImage.sprite = DefualtSprite;
            }
        }
    }
    /// <summary>
    /// For non-main images this both shows or hides the select button and clears the selection, so
    /// toggling selection mode always resets the choice; main images never show the button.
    /// </summary>
    public void SelectImageState(bool isVisible)
    {
        if (!isMainImage)
        {
            selectBtn.gameObject.SetActive(isVisible);
            State = false;
        }
        else
        {
            selectBtn.gameObject.SetActive(false);

        }
    }
    // Use this for initialization
    void Start()
    {
        this.button.onClick.AddListener(new UnityEngine.Events.UnityAction(() =>
        {
            if (CallBack != null)
                CallBack.Invoke(this.gameObject);
        }));
        this.selectBtn.onClick.AddListener(new UnityEngine.Events.UnityAction(() =>
        {
            State = !State;
            if (SelectCallBack != null )
            {
                SelectCallBack(this.gameObject, State);
            }
        }));
        // Cells start outside selection mode, with the select button hidden.
        SelectImageState(false);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // The enlargement tip is suppressed while loading or while in selection mode.
        if (!LoadingImage.activeSelf&&!selectBtn.gameObject.activeSelf)
            ShowBigTip.SetActive(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        ShowBigTip.SetActive(false);
        
    }
}
