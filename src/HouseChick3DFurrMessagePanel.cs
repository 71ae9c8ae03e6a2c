/*
 * Shows and edits a selected 3D product whose data arrives as JSON in JsonValue. Open fills the
 * size fields, favourite icon, mirror index and assort tip from that JSON. The buttons then send
 * change requests to CUserInterface.userInterface.fnModifyProduce3D. Each request starts from a
 * fresh deserialization through CType, has its parameters and a methodType string set, and is
 * serialized back to JSON. Init has to run before Open, because Open fires the order toggle
 * listener that Init adds and uses the panels Init looks up. The favourite state is held in
 * favrioutSate and in the button's child Image: Open loads it, and FavrioutState toggles it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;

public class HouseChick3DFurrMessagePanel : UIBase
{
    public Button closeBtn;
    public Button sureBtn;
    public Toggle lockPercentTog;
    public InputField lengthInput;
    public InputField widthInput;
    public InputField thickInput;
    public InputField disLandBtn;
    public Button upBtn;
    public Button downBtn;
    public Button leftBtn;
    public Button rightBtn;
    public Button fullBtn;
    public Button favrioutBtn;
    public Button delBtn;
    public Button rotateBtn;
    public Button editMatBtn;
    public Button mirrorBtn;
    public Toggle orderToggle;
    public Toggle AssortTog;
    public AssortPanelCtl assortPanelCtl;
    public GameObject AssortNewTip;
    public GameObject BtnPar;
    GameObject orderPanel;
    GameObject movePanel;
    /// <summary>
    /// Length-to-width ratio taken in Open; while the ratio lock is on, it derives one size from
    /// the other.
    /// </summary>
    double percent;
    public Sprite unFavrioutSprite;
    public Sprite favrioutSprite;
	public Text ID;
    private Image favSprtie;
    private bool favrioutSate;
    /// <summary>
    /// Finds the favourite button's child named "Image" on first use and caches it, returning null
    /// while favrioutBtn is unassigned.
    /// </summary>
    public Image ChangeFavrioutSprite
    {
        get
        {
            if (favrioutBtn == null)
            {
                return null;
            }
            if (favSprtie == null)
            {
                favSprtie = favrioutBtn.transform.Find("Image").GetComponent<Image>();
            }
            return favSprtie;
        }
    }
    public bool FavrioutState
    {
        get
        {
            return favrioutSate;
        }
        private set
        {
            // Setting the value it already has sends no request.
            if (value == favrioutSate)
            {
                return;
            }

            // Asks the service to store the new state. The field changes at once, but the icon
            // swaps only when the callback reports true.
            ZFTools.SetFavrioutState(int.Parse(CType.paramsAry.productID), value, (n) =>
            {
                if (n)
                {
                    if (ChangeFavrioutSprite != null)
                    {
                        ChangeFavrioutSprite.sprite = value ? favrioutSprite : unFavrioutSprite;
                    }
                }
            }, 1);
            favrioutSate = value;
        }
    }
    public override void Init()
    {
        IsPopup = true;
        // Both sub-panels are looked up under "center" and must exist, since .gameObject is read
        // on each result.
        orderPanel = transform.Find("center/orderPanel").gameObject;
        movePanel = transform.Find("center/movePanel").gameObject;
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
        sureBtn.onClick.AddListener(() =>
        {
            // The fields are checked in order, and the first failing check stops the save, so
            // nothing is sent while any value is out of range.
            if (!ZFTools.JudgeInput(lengthInput, 10, 100000000, "长")) { return; }
            if (!ZFTools.JudgeInput(widthInput, 10, 9999999, "宽")) { return; }
            if (!ZFTools.JudgeInput(thickInput, 100, 100000000, "厚")) { return; }
            if (!ZFTools.JudgeInput(disLandBtn, 0, 999999, "离地高")) { return; }
            // CType returns a new object, so these assignments travel only in the JSON sent below
            // and are not written back into JsonValue.
            ChangeType changeType = CType;
            changeType.paramsAry.length = double.Parse(lengthInput.text);
            changeType.paramsAry.width = double.Parse(widthInput.text);
            changeType.paramsAry.height = double.Parse(thickInput.text);
            changeType.paramsAry.margin = double.Parse(disLandBtn.text);
            // The save names its request directly instead of going through CombineMethod.
            changeType.methodType = "sure_3DZaoxingding";
            string json = JsonConvert.SerializeObject(changeType);
            CUserInterface.userInterface.fnModifyProduce3D(json);
            Close();
        });
        lengthInput.onEndEdit.AddListener((a)=> {
            ZFTools.JudgeInput(lengthInput, 10, 9999999, "长");
        });
        widthInput.onEndEdit.AddListener((a) => {
            ZFTools.JudgeInput(widthInput, 10, 9999999, "宽");
        });
        thickInput.onEndEdit.AddListener((a) => {
            ZFTools.JudgeInput(thickInput, 100, 100000000, "厚");
        });
        disLandBtn.onEndEdit.AddListener((a) => {
            ZFTools.JudgeInput(disLandBtn, 0, 999999, "离地高");
        });
        upBtn.onClick.AddListener(() => { FineTurning("up"); });
        downBtn.onClick.AddListener(() => { FineTurning("down"); });
        leftBtn.onClick.AddListener(() => { FineTurning("left"); });
        rightBtn.onClick.AddListener(() => { FineTurning("right"); });
        // This is a second end-edit listener on lengthInput; with the ratio lock on, it rewrites
        // the width from the new length. Example: length 1200 and width 600 give percent 2, so
        // entering 1500 sets the width to "750", formatted with no decimals.
        lengthInput.onEndEdit.AddListener((a) => {
            if (ZFTools.JudgeInput(lengthInput, 10, 9999999, "长"))
            {
                if (lockPercentTog.isOn)
                {
                    widthInput.text = (double.Parse(lengthInput.text) / percent).ToString("F0");
                }
            }
        });
        // With the lock on, width 700 and percent 2 give a length of "1400".
        widthInput.onEndEdit.AddListener((a) => {
            if (ZFTools.JudgeInput(widthInput, 10, 9999999, "宽"))
            {
                if (lockPercentTog.isOn)
                {
                    // Parsed as a double so a decimal entry such as "80.5" is accepted, as the
                    // range check before it is.
                    lengthInput.text = (double.Parse(widthInput.text) * percent).ToString("F0");
                }
            }
            
        });
        fullBtn.onClick.AddListener(() =>
        {
            ChangeType changeType = CType;
            // isBeFullOf = 1 marks the request as a fill before it goes out under the method name
            // Full.
            changeType.paramsAry.isBeFullOf = 1;
            CombineMethod("Full", changeType);
        });
        delBtn.onClick.AddListener(() =>
        {
            // The delete request is sent before the panel closes.
            CombineMethod("delete", CType);
            Close();
        });
        editMatBtn.onClick.AddListener(() =>
        {
            CUserInterface.userInterface.fnEditMiniModelMaterial();
            Close();
        });
        rotateBtn.onClick.AddListener(() => { CombineMethod("Angle", CType); });
        favrioutBtn.onClick.AddListener(() =>
        {
            // Reading and negating the getter routes the change through the setter, which sends
            // the request.
            FavrioutState = !FavrioutState;
        });
        orderPanel.SetActive(true);
        movePanel.SetActive(false);
        // Only a true value acts: it shows the order panel, hides the move panel and keeps the
        // toggle on. Open calls this with true.
        orderToggle.onValueChanged.AddListener((n) =>
        {
            if (n)
            {
                orderPanel.SetActive(true);
                movePanel.SetActive(false);
                orderToggle.isOn = true;
            }
        });
        AssortTog.onValueChanged.AddListener((n) => {
            // While the assort toggle is on, the button group is hidden.
            BtnPar.SetActive(!n);
        });
        mirrorBtn.onClick.AddListener(() => {
            // EnumIndex moves one step per press. The index modulo 4 is cast to MirrorEnum, and
            // the first character of the member name is dropped, which reverses the "a" prefix
            // Open adds when parsing. Example: an index of 6 selects MirrorEnum value 2.
            EnumIndex++;
            string name = ((MirrorEnum)(EnumIndex % 4)).ToString();
            string childName = name.Substring(1, name.Length - 1);
            Mirror(childName);
        });
        assortPanelCtl.Init();
    }

    /// <summary>
    /// Current mirror position; it only grows and is reduced with % 4 wherever it is used.
    /// </summary>
    public int EnumIndex { get; private set; }
    void Mirror(string value) {
        // A fresh ChangeType carries only the mirror value, and because its changeType is empty,
        // CombineMethod gives it the exterion suffix.
        ChangeType changeType = new ChangeType();
        changeType.paramsAry.MirrorValue = value;
        CombineMethod("mirror", changeType);
    }
    public override void Open(string str)
    {
        base.Open(str);

        // The ratio lock starts off on every open.
        lockPercentTog.isOn = false;
        if (!string.IsNullOrEmpty(CType.paramsAry.MirrorValue))
        {
            // A stored mirror value restores the index by parsing "a" plus that value as a
            // MirrorEnum name; without one, the index keeps whatever it held before.
            EnumIndex = (int)System.Enum.Parse(typeof(MirrorEnum), "a" + CType.paramsAry.MirrorValue);
        }

        // Status 0 means favourite and 1 means not; 2 leaves the icon and field as they are, and
        // any other code falls through as not favourite. The field is written directly, so the
        // setter sends no request.
        ZFTools.GetProductFavrioutState(CType.paramsAry.productID, (n) =>
        {
            var state = false;
            switch (n)
            {
                case 0:
                    state = true;
                    break;
                case 1:
                    state = false;
                    break;
                case 2:
                    return;
            }
            if (ChangeFavrioutSprite != null)
            {
                ChangeFavrioutSprite.sprite = state ? favrioutSprite : unFavrioutSprite;
            }
            favrioutSate = state;
        });
		ID.text = CType.paramsAry.productID;
        lengthInput.text = CType.paramsAry.length.ToString("F0");
        widthInput.text = CType.paramsAry.width.ToString("F0");
        thickInput.text = CType.paramsAry.height.ToString("F0");
        disLandBtn.text = CType.paramsAry.margin.ToString("F0");
        // Recomputed from the stored sizes on each open; for example, 1200 by 600 gives 2.
        percent = CType.paramsAry.length / CType.paramsAry.width;
        // Runs the order toggle listener so every open starts on the order panel.
        orderToggle.onValueChanged.Invoke(true);
        // The material edit button appears only for mini-version products.
        editMatBtn.gameObject.SetActive(CType.paramsAry.isMiniVersion);
        assortPanelCtl.ProductID = int.Parse(CType.paramsAry.productID);
        AssortNewTip.SetActive(false);
        // The assort tip shows only when the product record is found and its company ID is in the
        // customer's extra company list.
        List<int> PrpductIDs = new List<int>();
        PrpductIDs.Add(int.Parse(CType.paramsAry.productID));
        List<ServiceResponseProductData> Result = PCDatabase.pcDatabase.GetProduct(PrpductIDs);
        if (Result != null && Result.Count >= 1 && DrawRoomScript.drawRoomScript.CustomerExtraCompanyIDs.Contains(Result[0].ProductCompanyID))
        {
            AssortNewTip.SetActive(true);
        }

    }

    void FineTurning(string dir)
    {
        ChangeType changeType = CType;
        changeType.paramsAry.changeType = dir;
        CombineMethod("finetuning", changeType);
    }
    /// <summary>
    /// Chooses the methodType suffix by whether paramsAry.changeType is empty. Empty gives method
    /// plus exterion, e.g. "Angle_3DZaoxingding"; a value set by FineTurning gives
    /// "finetuning_3DZaoXingDing".
    /// </summary>
    void CombineMethod(string method, ChangeType ctype)
    {
        if (string.IsNullOrEmpty(ctype.paramsAry.changeType))
        {
            ctype.methodType = string.Format("{0}{1}",
            method, exterion);
        }
        else
        {
            ctype.methodType = string.Format("{0}{1}", method, "_3DZaoXingDing");
        }
        string changeStr = JsonConvert.SerializeObject(ctype);
        CUserInterface.userInterface.fnModifyProduce3D(changeStr);
    }
    /// <summary>
    /// Deserializes JsonValue on every read, so each caller gets an independent object, and several
    /// reads in one method parse the JSON several times.
    /// </summary>
    ChangeType CType
    {
        get { return JsonConvert.DeserializeObject<ChangeType>(JsonValue); }
    }
    const string exterion = "_3DZaoxingding";
    public override void Close()
    {
        // The assort panel is closed before the base close runs.
        assortPanelCtl.Close();
        base.Close();
    }
}
