/*
 * Edits a height value for a selected item from a popup and tracks its favorite state. The panel
 * is opened with text in the form "id_value". The id is shown, used for favorite lookups and
 * updates, and the value fills the input. Confirm and delete both call
 * CUserInterface.fnChangeTiJiaoXianAndDingXian and close the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class HouseClickTiJiaoXian3DPanel : UIBase {
    public Button closeBtn;

    public Text text;

    public Button sureBtn;

    public InputField heightInput;
    public Button delBtn;
    public Button favroiteBtn;

    /// <summary>
    /// Product ID read from the first part of the open text. It is kept from an earlier open if the
    /// new part parses to 0.
    /// </summary>
    private int id;

    public Sprite unFavrioutSprite;

    public Sprite favrioutSprite;

    private Image favSprtie;

    public Image ChangeFavrioutSprite
    {
        get
        {
            if (favroiteBtn==null)
            {
                return null;
            }
            if (favSprtie==null)
            {
                favSprtie = favroiteBtn.transform.Find("Image").GetComponent<Image>();
            }
            return favSprtie;
        }
    }

    private bool favrioutSate;

    public bool FavrioutState
    {
        get { return favrioutSate; }

        // Assigning the current value does nothing. The icon changes only when the service
        // callback reports success, but the flag is set at once.
        private set
        {
            if (value == favrioutSate)
            {
                return;
            }

            ZFTools.SetFavrioutState(id, value, (state) => {
            if (state)
            {
                if (ChangeFavrioutSprite!=null)
                ChangeFavrioutSprite.sprite = value ? favrioutSprite : unFavrioutSprite;
            }
        },1);
            favrioutSate = value;
        }
    }

    public override void Init()
    {
        closeBtn.onClick.AddListener(()=> { Close(); });
        delBtn.onClick.AddListener(()=>
        {
            CombineMethod("Delete");
            Close();
        });

        sureBtn.onClick.AddListener(() =>
        {
            // The value must lie between 30 and 300 before it is sent.
            if (!ZFTools.JudgeInput (heightInput,30,300,"宽"))
            {
                return;
            }
            // The entered number itself is passed as the argument, while deleting passes "Delete".
            CombineMethod(heightInput.text);
            Close();
        });

        heightInput.onEndEdit.AddListener((a) =>
        {
            ZFTools.JudgeInput(heightInput, 30, 300, "宽");
        });

        favroiteBtn.onClick.AddListener(() =>
        {
            FavrioutState = !FavrioutState;
        });
    }

    public override void Open(string str)
    {
        base.Open(str);
        Initialized();
        // The favorite lookup runs after Initialized so that it uses the id just parsed.
        ZFTools.GetProductFavrioutState(id.ToString(), ProductCallBack);
    }

    void Initialized()
    {
        this.IsPopup = true;
        UIBaseManger.AddPop(this);

        string[] dict = JsonValue.Split('_');
        // With fewer than two parts, the fields and id keep their previous values.
        if (dict.Length >= 2)
        {
            text.text = dict[0];
            int result = 0;
            int.TryParse(dict[0], out result);
            if (result != 0)
            {
                id = result;
            }
            heightInput.text = dict[1];

        }


    }
    void ProductCallBack( int state)
    {
        bool favroite = false;
        // Code 0 means favorite and 1 means not favorite. Code 2 returns without changing
        // anything.
        switch (state) {
            case 0: favroite = true; break;
            case 1: favroite = false; break;
            case 2: return;
        }
        if (ChangeFavrioutSprite!=null)
        {
            ChangeFavrioutSprite.sprite = favroite ? favrioutSprite : unFavrioutSprite;
        }
        favrioutSate = favroite;
    }

    void CombineMethod(string method)
    {
        CUserInterface.userInterface.fnChangeTiJiaoXianAndDingXian(method);
    }
}
