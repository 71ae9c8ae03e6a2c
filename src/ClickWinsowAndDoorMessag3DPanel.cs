/*
 * Shows a popup for editing a 3D door or window from ChangeType JSON. Open fills the size,
 * thickness and floor-height inputs and loads the favorite state. The sure button validates each
 * input and, when the thickness changed on a non-"3" type, asks for confirmation before SureAgain
 * sends the new values. Every operation is suffixed with "_3DDoorAndWindow" and sent through
 * fnModifyDoorAndWindow3D.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
public class ClickWinsowAndDoorMessag3DPanel : UIBase
{
    public Button closeBtn;
    public Button sureBtn;
    public Text IDText;
    public InputField widthInput;
    public InputField heightIput;
    public InputField disLandInput;
    public InputField thickInput;
    public Button delBtn;
    public Button mirrorBtn;
    public Button copyBtn;
    public Button editMatBtn;
    public Button favroiteBtn;
    public Button ApplySameBtn;
    public Sprite unFavrioutSprite;
    public Sprite favrioutSprite;
    private const string exterion = "_3DDoorAndWindow";
    public int EnumIndex { get; private set; }//镜像值
    /// <summary>
    /// Thickness text as shown at open, used to detect whether the user changed it.
    /// </summary>
    private string ThickValue;

    private bool favrioutSate;
    private Image favSprtie;
    public bool FavrioutState {
        get { return favrioutSate; }
        private set {
            // No-op when the state is unchanged or productID is not an integer. Otherwise the
            // field is set at once and the icon changes only when the request reports success.
            if (value == favrioutSate) return;
            int pid = 0;
            if (!int.TryParse(CType.paramsAry.productID, out pid)) return;
            ZFTools.SetFavrioutState(pid, value, (bool n) => {
                if (n) {
                    if (ChangeFavrioutSprite != null)
                        ChangeFavrioutSprite.sprite = value ? favrioutSprite : unFavrioutSprite;
                }
                else return;
            },1);
            favrioutSate = value;
        }
    }

    private Coroutine returnDetial;
    public Image ChangeFavrioutSprite {
        get {
            if(favroiteBtn == null) return null;
            if (favSprtie == null) {
                favSprtie = favroiteBtn.transform.Find("Image").GetComponent<Image>();
            }
            return favSprtie;
        }
    }
    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
        sureBtn.onClick.AddListener(() =>
        {

            ChangeType ct = this.CType;
            // TempValue fetches and splits again on each access. Both parses throw if these parts
            // are not numeric.
            double w = double.Parse(TempValue[1]);
            double l = double.Parse(TempValue[0]);
            // Only the sure button limits floor height to RoomHeight. The end-edit check below
            // allows up to 9999999.
            if (!ZFTools.JudgeInput(disLandInput, 0, CType.paramsAry.RoomHeight,"离地高"))
                return;
            if (!ZFTools.JudgeInput(heightIput, 10,100000000, "高"))
                return;
            if (!ZFTools.JudgeInput(widthInput, 10, 100000000, "宽"))
                return;
            if (!ZFTools.JudgeInput(thickInput, 20, 2000, "厚"))
                return;

            // When the type code is not "3" and the thickness changed, Tip is shown for
            // confirmation first. Otherwise the values are committed directly.
            if (!TempValue[2].Equals("3")) {
                
                    if (!ThickValue.Equals(thickInput.text))
                    {
                        GlobalAlterPanel.Instance.Open(Tip, "取消", "确定", "", (bool n) =>
                        {
                            if (n)
                            {
                                SureAgain(ct);
                            }
                        });
                    }
                    else
                    {
                        SureAgain(ct);
                    }
                   
              
            }
            else {
                SureAgain(ct);
            }

        });
        widthInput.onEndEdit.AddListener((string a) => {
            ZFTools.JudgeInput(widthInput,10, 100000000, "宽"); ;
        });
        heightIput.onEndEdit.AddListener((string a) => {
            ZFTools.JudgeInput(heightIput,10,100000000, "高"); ;
        });
        thickInput.onEndEdit.AddListener((string a) => {
            ZFTools.JudgeInput(thickInput,20, 2000, "厚"); ;
        });
        disLandInput.onEndEdit.AddListener((string a) => {
            ZFTools.JudgeInput(disLandInput,0,9999999, "离地高"); ;
        });
        delBtn.onClick.AddListener(() => {
            // Delete and copy send the whole current data, but mirror sends a new ChangeType
            // carrying only MirrorValue.
            CombineMethod("delete", CType);
            Close();
        });
        mirrorBtn.onClick.AddListener(() => {
            EnumIndex++;
            string val = ((MirrorEnum)(EnumIndex % 4)).ToString();
            string value = val.Substring(1, val.Length - 1);
            Mirror(value);
        });
        copyBtn.onClick.AddListener(() => {
            CombineMethod("copy",CType);
        });
        editMatBtn.onClick.AddListener(() => {
            CUserInterface.userInterface.fnEditMiniModelMaterial();
            Close();
        });
        favroiteBtn.onClick.AddListener(() => {
            FavrioutState = !FavrioutState;
        });
        ApplySameBtn.onClick.AddListener(() => {
            CUserInterface.userInterface.fnSetMatSameAs();
        });
    }
    /// <summary>
    /// Fields that fail to parse keep the values deserialized from CType. Thickness travels in
    /// length.
    /// </summary>
    void SureAgain(ChangeType ct) {
        double height, width, length;
        double mTemp = 0;
        if (double.TryParse(heightIput.text, out height)) {
            ct.paramsAry.height = height;
        }
        if (double.TryParse(widthInput.text, out width)) {
            ct.paramsAry.width = width;
        }
        if (double.TryParse(thickInput.text, out length)) {
            ct.paramsAry.length = length;
        }
        if (double.TryParse(disLandInput.text, out mTemp)) {
            ct.paramsAry.margin = mTemp;
        }
        CombineMethod("sure", ct);
        Close();
    }
    public override void Open(string str)
    {
        base.Open(str);
        Initialized();
        if (!string.IsNullOrEmpty(CType.paramsAry.productID))
        {
            // Copy is hidden when productID is "0" or empty.
            copyBtn.gameObject.SetActive(CType.paramsAry.productID != "0");
            returnDetial = ZFTools.GetProductFavrioutState(CType.paramsAry.productID,(int n)=>{
                bool state = false;
                // Status 0 means favorited and 1 means not. Status 2 returns without touching the
                // icon or state, and other values count as not favorited.
                switch (n) {
                    case 0:
                        state = true;
                        break;
                    case 1:
                        state = false;
                        break;
                    case 2:
                        return;
                }
                if(ChangeFavrioutSprite!=null)
                    ChangeFavrioutSprite.sprite = state ? favrioutSprite : unFavrioutSprite;
                // Sets the backing field directly so no new favorite request is sent.
                favrioutSate = state;
            });
        }
        else
        {
            copyBtn.gameObject.SetActive(false);
            favrioutSate = false;
        }
        editMatBtn.gameObject.SetActive(CType.paramsAry.isMiniVersion);
        ApplySameBtn.gameObject.SetActive(CType.paramsAry.ShowMatSameAs);
    }
    void Initialized()
    {
        IsPopup = true;
        UIBaseManger.AddPop(this);
        IDText.text = CType.paramsAry.productID;
        heightIput.text = CType.paramsAry.height.ToString("F0");
        widthInput.text = CType.paramsAry.width.ToString("F0");
        disLandInput.text = CType.paramsAry.margin.ToString("F0");
        thickInput.text = CType.paramsAry.length.ToString("F0");
        ThickValue = thickInput.text;
        // MirrorValue must match a MirrorEnum name once prefixed with "a", or Enum.Parse throws.
        EnumIndex = (int)Enum.Parse(typeof(MirrorEnum), "a" + CType.paramsAry.MirrorValue);
    }

    void Mirror(string value) {
        ChangeType ctype = new ChangeType();
        ctype.paramsAry.MirrorValue = value;
        CombineMethod("mirror", ctype);
    }
    void CombineMethod(string method, ChangeType ctype) {
        ctype.methodType = string.Format("{0}{1}", method, exterion);
        string jsonValue = Newtonsoft.Json.JsonConvert.SerializeObject(ctype);
        CUserInterface.userInterface.fnModifyDoorAndWindow3D(jsonValue);
    }
    ChangeType CType{ get { return Newtonsoft.Json.JsonConvert.DeserializeObject<ChangeType>(JsonValue); } }
    /// <summary>
    /// Asks the interface each time and splits the reply on '_'. Part 0 and part 1 are parsed as
    /// numbers, and part 2 is a type code.
    /// </summary>
    public string[] TempValue { get { return CUserInterface.userInterface.fnGetWallLengthAndRoomHeight("1").Split('_'); } }
    string Tip { get { 
            // Type code "1" shows the door wording. Any other code shows the window wording.
            if (!TempValue[2].Equals("1"))
            {
                return "若您选择的窗户有把手，厚度指窗户和把手的整体厚度";
            }
            else {
                return "厚度指门和把手的整体厚度";
            }
        } }
}
