/*
 * Edits a selected 3D product sized by height and width, with its data read as JSON from JsonValue
 * through CType. Open fills the fields, favourite icon and mirror index, and registers the panel
 * as a popup. The buttons send JSON change requests to fnModifyProduce3D. Pressing mirror sends a
 * mirror request right away and also moves the local EnumIndex. The sure button sends the mirror
 * value derived from EnumIndex along with the sizes. CombineMethod names each request as method
 * plus the exterion suffix, except the sure request, which gets its own fixed name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;

public class HouseChickScuplature3DPanel : UIBase
{
    public Button closeBtn;
    public Button sureBtn;
    public InputField widthInput;
    public InputField heightIput;
    public Toggle orderToggle;
    public Toggle AssortTog;
    public AssortPanelCtl assortPanelCtl;
    public GameObject AssortNewTip;
    public Button fullWallBtn;
    public Button delBtn;
    public Button favrioutBtn;
    public Button editMatBtn;
    public Button mirrorBtn;
    public Sprite unFavrioutSprite;
    public Sprite favrioutSprite;
    /// <summary>
    /// Mirror position, reduced with % 4 when it is mapped to MirrorEnum.
    /// </summary>
    public int EnumIndex { get; private set; }
    public Text ID;
    private Image favSprtie;
    /// <summary>
    /// Caches the favourite button's child "Image" on first use and returns null while the button
    /// is unassigned.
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
    private bool favrioutSate;
    const string exterion = "_3DZaoxingQiang";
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

            // The field changes at once; the icon swaps only when the service callback reports
            // true.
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
    #region 初始化方法
    public override void Init()
    {
        IsPopup = true;
        closeBtn.onClick.AddListener(() => {
            Close();
        });
        sureBtn.onClick.AddListener(()=> {
            // Height is checked before width, and the first failure stops the save.
            if (!ZFTools.JudgeInput(heightIput ,10, 1000000000, "高")) { return; }
            if (!ZFTools.JudgeInput(widthInput, 10, 9999999, "宽")) { return; }
            ChangeType changeType = CType;
            changeType.paramsAry.height = double.Parse(heightIput.text);
            changeType.paramsAry.width = double.Parse(widthInput.text);
            // The mirror value sent is derived from EnumIndex the same way the mirror button
            // derives it; for example, index 6 maps to MirrorEnum value 2 with its first character
            // dropped.
            string name = ((MirrorEnum)(EnumIndex % 4)).ToString();
            string childName = name.Substring(1, name.Length - 1);
            changeType.paramsAry.MirrorValue = childName;
            CombineMethod("sure", changeType);
            Close();
        });

        // These ranges match the save checks, so a value flagged here would also stop the save.
        heightIput.onEndEdit.AddListener((a) => {
            ZFTools.JudgeInput(heightIput, 10, 1000000000, "高");
        });
        widthInput.onEndEdit.AddListener((a) => {
            ZFTools.JudgeInput(widthInput, 10, 9999999, "宽");
        });
        fullWallBtn.onClick.AddListener(()=> {
            // The full request carries the whole product JSON unchanged.
            CombineMethod("full", CType);
        });
        delBtn.onClick.AddListener(()=> {
            // The delete request is sent before the panel closes.
            CombineMethod("delete", CType);
            Close();
        });
        favrioutBtn.onClick.AddListener(() => {
            FavrioutState = !FavrioutState;
        });
        editMatBtn.onClick.AddListener(()=> {
            CUserInterface.userInterface.fnEditMiniModelMaterial();
            Close();
        });
        mirrorBtn.onClick.AddListener(()=> {
            // Moves two steps per press, so only the left-right flip (x) is toggled; a front-back
            // flip (z) would turn the sculpture into its wall. The wall decoration panel does the same.
            EnumIndex += 2;
            string name = ((MirrorEnum)(EnumIndex % 4)).ToString();
            string childName = name.Substring(1, name.Length - 1);
            Mirror(childName);
        });
        assortPanelCtl.Init();
    }
    void Mirror(string value) {
        // A fresh ChangeType carries only the mirror value.
        ChangeType changeType = new ChangeType();
        changeType.paramsAry.MirrorValue = value;
        CombineMethod("mirror", changeType);
    }
    public override void Open(string str)
    {
        base.Open(str);
        Initialized();
        orderToggle.isOn = true;
        editMatBtn.gameObject.SetActive(CType.paramsAry.isMiniVersion);
        // The product ID must parse as an int, because int.Parse throws on non-numeric text.
        assortPanelCtl.ProductID = int.Parse(CType.paramsAry.productID);
        AssortNewTip.SetActive(false);

        List<int> PrpductIDs = new List<int>();
        PrpductIDs.Add(int.Parse(CType.paramsAry.productID));
        List<ServiceResponseProductData> Result = PCDatabase.pcDatabase.GetProduct(PrpductIDs);
        if (Result != null && Result.Count >= 1 && DrawRoomScript.drawRoomScript.CustomerExtraCompanyIDs.Contains(Result[0].ProductCompanyID))
        {
            AssortNewTip.SetActive(true);
        }

    }
    #endregion

    #region 数据赋值
    private void Initialized()
    {
        // Registers the panel in UIBaseManger's popup list on each open.
        UIBaseManger.AddPop(this);
        // Status 0 means favourite and 1 means not; 2 leaves everything unchanged. The field is
        // written directly, so no request goes out.
        ZFTools.GetProductFavrioutState(CType.paramsAry.productID,(n)=> {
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
        // Without a stored mirror value, EnumIndex starts again from the default MirrorEnum value.
        if (!string.IsNullOrEmpty(CType.paramsAry.MirrorValue)) {
            EnumIndex = (int)System.Enum.Parse(typeof(MirrorEnum), "a" + CType.paramsAry.MirrorValue);
        } else {
            EnumIndex = 0;
        }
        // Sizes are shown rounded to whole numbers.
        heightIput.text = CType.paramsAry.height.ToString("F0");
        widthInput.text = CType.paramsAry.width.ToString("F0");
        ID.text = CType.paramsAry.productID;
    }
    void CombineMethod(string method,ChangeType ctype)
    {
        // The sure request gets the fixed name "sure_3DZaoxingqiang", which uses a lower-case q,
        // unlike exterion. Every other method is joined with exterion, e.g.
        // "delete_3DZaoxingQiang".
        if (method.Equals("sure"))
        {
            ctype.methodType = "sure_3DZaoxingqiang";
        }
        else
        {
            ctype.methodType = string.Format("{0}{1}", method, exterion);
        }
        string changeStr = JsonConvert.SerializeObject(ctype);
        CUserInterface.userInterface.fnModifyProduce3D(changeStr);
    }
    ChangeType CType
    {
        // Deserializes JsonValue on every read, giving each caller its own object.
        get { return JsonConvert.DeserializeObject<ChangeType>(JsonValue);}
    }
    #endregion

    public override void Close()
    {
        // The assort panel is closed before the base close runs.
        assortPanelCtl.Close();
        base.Close();
    }
}
