/*
 * Edits or deletes a YaoXian element of the 3D scene from a popup. Open reads the element from
 * JsonValue through CType, fills the inputs and asks for the product's favourite state. The
 * buttons check the input, write it into one ChangeType copy and send that copy as JSON with a
 * method name through CombineMethod. The favourite button flips FavrioutState, whose setter sends
 * the change and swaps the icon.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class HouseClickYaoXian3DPanel : UIBase
{
    public Button closeBtn;
    public Text text;
    public Button sureBtn;
    public InputField widthInput, disLandInput;
    public Toggle toggle;
    public Button delBtn, favroiteBtn;

    /// <summary>
    /// Finds the child named "Image" under the favourite button on first use and caches it; returns
    /// null while the button is unassigned.
    /// </summary>
    public Image ChangeFavrioutSprite
    {
        get
        {
            if (favroiteBtn == null)
                return null;
            if (favSprtie == null)
                favSprtie = favroiteBtn.transform.Find("Image").GetComponent<Image>();
            return favSprtie;
        }
    }

    int isFull;
    public Sprite unFavrioutSprite, favrioutSprite;
    private Image favSprtie;
    bool favrioutSate;

    public bool FavrioutState
    {
        get { return favrioutSate; }
        // Setting the value it already has sends nothing. The backing field is updated once the
        // request is issued, whatever the callback reports; only the icon change waits for a true
        // result. int.Parse throws if productID is not an integer string.
        private set
        {
            if (value == favrioutSate)
                return;
            ZFTools.SetFavrioutState(int.Parse(CType.paramsAry.productID), value,
                (n) =>
                {
                    if (n && ChangeFavrioutSprite != null)
                        ChangeFavrioutSprite.sprite = value ? favrioutSprite : unFavrioutSprite;
                    else
                        return;
                }, 1);
            favrioutSate = value;
        }
    }

    public override void Init()
    {
        closeBtn.onClick.AddListener(() => { Close(); });
        delBtn.onClick.AddListener(() =>
        {
            CombineMethod("deleteYaoXian", CType);
            Close();
        });

        sureBtn.onClick.AddListener(() =>
        {
            // RoomHeight is truncated, so a height of 280.9 gives an upper bound of 280 for the
            // distance from the floor.
            int height = (int) CType.paramsAry.RoomHeight;
            // Each failed check returns early, which leaves the panel open and sends nothing.
            if (!ZFTools.JudgeInput(widthInput, 20, 100, "腰线粗细"))
                return;

            if (!ZFTools.JudgeInput(disLandInput, 0, height, "离地高"))
                return;
            // CType parses JsonValue anew on every read, so all edits must go into this one local
            // copy before it is sent.
            var type = CType;
            type.paramsAry.width = double.Parse(widthInput.text);
            type.paramsAry.margin = double.Parse(disLandInput.text);
            type.paramsAry.isUseAllRoom = toggle.isOn ? 1 : 0;
            CombineMethod("modifyYaoXian", type);
            Close();
        });

        // End-of-edit checks only give feedback; their results are ignored here.
        widthInput.onEndEdit.AddListener(a => { ZFTools.JudgeInput(widthInput, 20, 100, "腰线粗细"); });
        disLandInput.onEndEdit.AddListener(a =>
        {
            int height = (int) CType.paramsAry.RoomHeight;
            ZFTools.JudgeInput(disLandInput, 0, height, "离地高");
        });

        favroiteBtn.onClick.AddListener(() => { 
            FavrioutState = !FavrioutState;
        });
    }

    public override void Open(string str)
    {
        base.Open(str);
        Initialized();

        ZFTools.GetProductFavrioutState(CType.paramsAry.productID,
            (n) =>
            {
                bool atate = false;
                // A result of 0 means favourited and 1 means not; 2 leaves both the icon and the
                // state untouched, and any other code counts as not favourited.
                switch (n)
                {
                    case 0:
                        atate = true;
                        break;
                    case 1:
                        atate = false;
                        break;
                    case 2:
                        return;
                }
                if(ChangeFavrioutSprite != null)
                    ChangeFavrioutSprite.sprite = atate ? favrioutSprite : unFavrioutSprite;
                // Writes the field directly so the setter does not send the loaded state back.
                favrioutSate = atate;
            });
    }


    void Initialized()
    {
        IsPopup = true;
        UIBaseManger.AddPop(this);
        text.text = CType.paramsAry.productID;
        // "F0" rounds to a whole number, so 35.6 shows as "36".
        widthInput.text = CType.paramsAry.width.ToString("F0");
        disLandInput.text = CType.paramsAry.margin.ToString("F0");
        toggle.isOn = CType.paramsAry.isUseAllRoom == 1;
    }

    private void CombineMethod(string method, ChangeType ctype)
    {
        // The method name is set before serializing so that it travels inside the JSON.
        ctype.methodType = method;
        string jsonstr = JsonConvert.SerializeObject(ctype);
        CUserInterface.userInterface.fnModifyProduce3D(jsonstr);
    }

    private ChangeType CType
    {
        get { return JsonConvert.DeserializeObject<ChangeType>(JsonValue); }
    }
}
