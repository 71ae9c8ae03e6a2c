/*
 * Edits a wall-mounted product whose data arrives as a RoomProductDto in JsonValue. Open fills the
 * size fields from the underscore-separated realSize, restores the mirror index from FlipStatus,
 * copies a local floor margin and loads the favourite state. Change requests start from an empty
 * ChangeType instead of the product JSON, so each request carries only the values set on it. The
 * up and down nudges also move the local margin, which the sure button later sends scaled by ten.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;

public class HouseChickWallDecorMessagePanel : UIBase
{
    public Button closeBtn;
    public Text text;
    public Button sureBtn;
    public Button upBtn;
    public Button downBtn;
    public Button leftBtn;
    public Button rightBtn;
    public InputField lengthInput;   
    public InputField widthInput;  
    public InputField thickInput;   
    public Toggle MoveTog;
    public AssortPanelCtl assortPanelCtl;
    public GameObject AssortNewTip;
    public Button delBtn;
    public Button mirrorBtn;
    public Button editMatBtn;
    public Button favroiteBtn;
    public Button ApplySameBtn;
    public Sprite unFavrioutSprite;
    public Sprite favrioutSprite;
    public int EnumIndex { get; private set; }
    const string exterion = "_3DWallShi";
    /// <summary>
    /// Local floor margin: copied from the product in Open, moved by 5 per up or down nudge, and
    /// sent multiplied by 10 on save.
    /// </summary>
    double marginFloor;
    public bool FavrioutState
    {
        get
        {
            return favrioutSate;
        }
        private set
        {
            if (value == favrioutSate)
            {
                return;
            }

            // The field changes at once; the icon swaps only when the service callback reports
            // true.
            ZFTools.SetFavrioutState(int.Parse(DCPType.productID), value, (n) =>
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
    private bool favrioutSate;
    private Image favSprtie;
    public Image ChangeFavrioutSprite
    {
        get
        {
            if (favroiteBtn == null)
            {
                return null;
            }
            if (favSprtie == null)
            {
                favSprtie = favroiteBtn.transform.Find("Image").GetComponent<Image>();
            }
            return favSprtie;
        }
    }
    #region
    public override void Init()
    {
        closeBtn.onClick.AddListener(() => {
            Close();
        });
        sureBtn.onClick.AddListener(() => {
            // Checked in the order length, width, thickness; the first failure stops the save.
            if (!ZFTools.JudgeInput(lengthInput, 10,100000000,"长")) { return; }
            if (!ZFTools.JudgeInput(widthInput,10,9999999,"宽")) { return; }
            if (!ZFTools.JudgeInput(thickInput,10,9999999,"厚")) { return; }
            // Starts from an empty ChangeType, so only the sizes, the margin and the mirror value
            // are sent.
            ChangeType changeType = new ChangeType();
            // lengthInput's value goes out as height, widthInput's as length, and thickInput's as
            // width.
            changeType.paramsAry.height = double.Parse(lengthInput.text);
            changeType.paramsAry.length = double.Parse(widthInput.text);
            changeType.paramsAry.width = double.Parse(thickInput.text);
            // Example: a marginFloor of 20, after two up presses, becomes 30 and is sent as 300.
            changeType.paramsAry.margin = marginFloor * 10;
            // The mirror value comes from the product's stored FlipStatus, not from EnumIndex.
            changeType.paramsAry.MirrorValue = DCPType.FlipStatus;
            CombineMethod("sure", changeType);
            Close();
        });
        lengthInput.onEndEdit.AddListener((a)=> {
            ZFTools.JudgeInput(lengthInput, 10, 100000000,"长");
        });
        widthInput.onEndEdit.AddListener((a) => {
            ZFTools.JudgeInput(widthInput, 10,9999999,"宽");
        });
        thickInput.onEndEdit.AddListener((a) => {
            ZFTools.JudgeInput(thickInput, 10,9999999,"厚");
        });
        upBtn.onClick.AddListener(()=> { FineTurning("up"); });
        downBtn.onClick.AddListener(()=> { FineTurning("down"); });
        leftBtn.onClick.AddListener(()=> { FineTurning("left"); });
        rightBtn.onClick.AddListener(()=> { FineTurning("right"); });
        delBtn.onClick.AddListener(()=> {
            // The delete request sends no product data, only the method name.
            CombineMethod("delete", new ChangeType());
            Close();
        });
        mirrorBtn.onClick.AddListener(()=> {
            // Because each press adds two, the index keeps its parity, so from 0 the mapped value
            // alternates between MirrorEnum values 0 and 2.
            EnumIndex += 2;
            string name = ((MirrorEnum)(EnumIndex % 4)).ToString();
            string childName = name.Substring(1, name.Length - 1);
            Mirror(childName);
        });
        editMatBtn.onClick.AddListener(()=> {
            CUserInterface.userInterface.fnEditMiniModelMaterial();
            Close();
        });
        favroiteBtn.onClick.AddListener(() => {
            FavrioutState = !FavrioutState;
        });
        // Init is skipped when no assort panel is assigned.
        if (assortPanelCtl != null)
        {
            assortPanelCtl.Init();
        }

        ApplySameBtn.onClick.AddListener(() => {
            CUserInterface.userInterface.fnSetMatSameAs();
        });
    }
    void FineTurning(string dir)
    {
        ChangeType changeType = new ChangeType();
        changeType.paramsAry.changeType = dir;
        // Only up and down change marginFloor; left and right just send the nudge.
        if (dir == "down")
        {
            marginFloor -= 5;
        }
        else if (dir == "up")
        {
            marginFloor += 5;
        }
        // This goes out as "finetuning_3DWallShi", because every method except sure is joined with
        // exterion.
        CombineMethod("finetuning", changeType);
    }
    void Mirror(string value)
    {
        ChangeType changeType = new ChangeType();
        changeType.paramsAry.MirrorValue = value;
        CombineMethod("mirror", changeType);
    }
    void CombineMethod(string method, ChangeType ctype)
    {
        if (method.Equals("sure"))
        {
            // The sure request is named "sure_3DProductSucai".
            ctype.methodType = method + "_3DProductSucai";
        }
        else
        {
            ctype.methodType = string.Format("{0}{1}",
            method, exterion);
        }
        string changeStr = JsonConvert.SerializeObject(ctype);
        CUserInterface.userInterface.fnModifyProduce3D(changeStr);
    }
    #endregion
    Coroutine returnDetial;
    #region 
    public override void Open(string str)
    {
        base.Open(str);
        Initialized();
        // Status 0 means favourite and 1 means not; 2 leaves everything unchanged. The field is
        // written directly, so no request goes out. The returned coroutine is kept in
        // returnDetial.
        returnDetial = ZFTools.GetProductFavrioutState(DCPType.productID, (n) => {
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
        // Reset from the product on each open, which drops nudges made while the panel was last
        // open.
        marginFloor = DCPType.marginFloor;
        editMatBtn.gameObject.SetActive(DCPType.isMiniVersion);
        // The apply-same button shows only when the product allows it.
        ApplySameBtn.gameObject.SetActive(DCPType.ShowMatSameAs);
        assortPanelCtl.ProductID = int.Parse(DCPType.productID);
        MoveTog.isOn = true;
        AssortNewTip.SetActive(false);

        List<int> PrpductIDs = new List<int>();
        PrpductIDs.Add(int.Parse(DCPType.productID));
        // The assort tip shows only when the product record is found and its company is in the
        // customer's extra company list.
        List<ServiceResponseProductData> Result = PCDatabase.pcDatabase.GetProduct(PrpductIDs);
        if (Result != null && Result.Count >= 1 && DrawRoomScript.drawRoomScript.CustomerExtraCompanyIDs.Contains(Result[0].ProductCompanyID))
        {
            AssortNewTip.SetActive(true);
        }

    }
    #endregion
    #region 初始化编码
    private void Initialized()
    {
        // Marks the panel as a popup and registers it with UIBaseManger on each open.
        IsPopup = true;
        UIBaseManger.AddPop(this);
		text.text = DCPType.productID;
        // realSize must have at least three '_'-separated parts; for example, "1200_30_600" puts
        // 1200 in width, 30 in thickness and 600 in length.
        string[] value = DCPType.realSize.Split('_');
        widthInput.text = value[0];
        thickInput.text = value[1];
        lengthInput.text = value[2];
        // FlipStatus must name a MirrorEnum member once "a" is prefixed, or Enum.Parse throws.
        EnumIndex = (int)System.Enum.Parse(typeof(MirrorEnum), "a"+ DCPType.FlipStatus);
    }
    private RoomProductDto DCPType
    {
        // Deserializes JsonValue on every read, giving each caller its own object.
        get { return JsonConvert.DeserializeObject<RoomProductDto>(JsonValue); }
    }
    #endregion

    public override void Close()
    {
        // The assort panel is closed before the base close runs.
        assortPanelCtl.Close();
        base.Close();
    }
}
