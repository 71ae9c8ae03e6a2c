/*
 * Provides a popup for a selected 2D door or window. It loads width, height, thickness (kept in
 * length) and margin from JsonValue, validates edits, and sends actions to fnModifyProduce2D as
 * ChangeType JSON with methodType ending "_2DDoorAndWindow". It also shows and toggles the
 * product's favourite state and cycles mirror values through MirrorEnum. On confirm, when the
 * host's TempValue type field is not "3" and the thickness has changed, the user must accept a
 * dialog showing Tip before SureAgain sends.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
public class ClickDoorPanel : UIBase
{
    public Button closeBtn, sureBtn;
    public Text titleText;
    public Button favroiteBtn;
    public Sprite unFavrioutSprite, favrioutSprite;
    public InputField widthInput, heightIput, disLandInput, thickInput;

    public Button delBtn, mirrorBtn,copyBtn;

    public int EnumIndex { get; private set; }

    const string exterion = "_2DDoorAndWindow";
    /// <summary>
    /// Holds the thickness text as written in Open; confirm compares against it to detect a changed
    /// thickness.
    /// </summary>
    string ThickValue;

    bool favrioutSate;
    /// <summary>
    /// The setter ignores an unchanged value. With a numeric product id it asks ZFTools to store
    /// the new state and swaps the icon only when the callback reports success. The field itself
    /// takes the new value at once, whatever the callback reports; without a numeric id, only the
    /// field changes.
    /// </summary>
    public bool FavrioutState   //是否已收藏
    {
        get { return favrioutSate; }
        private set
        {
            if (value == favrioutSate) return;

            int id = 0;

            if (!string.IsNullOrEmpty(CType.paramsAry.productID) && int.TryParse(CType.paramsAry.productID, out id))//如果有产品id
            {
                ZFTools.SetFavrioutState(int.Parse(CType.paramsAry.productID), value, n =>
                {
                    if (n)
                    {
                        if (ChangeFavrioutSprite != null)
                        {
                            ChangeFavrioutSprite.sprite = value ? favrioutSprite : unFavrioutSprite;
                        }
                    }
                    else
                    {
                        return;
                    }

                }, 1);

            }
            favrioutSate = value;
        }


    }
    Image favSprtie;
    /// <summary>
    /// Finds the child "Image" under the favourite button once and caches it; the result is null
    /// when no button is assigned.
    /// </summary>
    public Image ChangeFavrioutSprite
    {
        get
        {
            if (favroiteBtn == null) return null;
            if (favSprtie == null)
            {
                favSprtie = favroiteBtn.transform.Find("Image").GetComponent<Image>();
            }
            return favSprtie;
        }
    }

    Coroutine returnDetial;

    void Mirror(string value)
    {
        ChangeType ct = CType;
        ct.paramsAry.MirrorValue = value;
        CombineMethod("mirror", ct);
    }

    public override void Init()
    {
        IsPopup = true;
        closeBtn.onClick.AddListener((() =>
        {
            titleText.text = null;
            Close();

        }));

        sureBtn.onClick.AddListener((() =>
        {
            ChangeType ct = CType;
            double height = CType.paramsAry.RoomHeight - CType.paramsAry.height;

            float min = float.Parse(TempValue[0]);
            float max = float.Parse(TempValue[1]);


            // A failed check keeps the panel open with nothing sent. The ranges are margin 0 to
            // 9999999, height and width 10 to 100000000, and thickness 20 to 2000.
            if (!ZFTools.JudgeInput(disLandInput, 0, 9999999, "离地高")) return;
            if (!ZFTools.JudgeInput(heightIput, 10, 100000000, "高")) return;
            if (!ZFTools.JudgeInput(widthInput, 10, 100000000, "宽")) return;
            if (!ZFTools.JudgeInput(thickInput, 20, 2000, "厚")) return;

            //窗没有把手也提示
            if(!TempValue[2].Equals("3"))            
            { 
                // For any type other than "3", a changed thickness needs confirmation with Tip,
                // and cancelling sends nothing. Type "3", or an unchanged thickness, sends
                // directly.
                if (!ThickValue.Equals(thickInput.text))
                {
                    GlobalAlterPanel.Instance.Open(Tip, "取消", "确定", "", delegate (bool n)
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
            else
            {
                SureAgain(ct);
            }
        }));

        widthInput.onEndEdit.AddListener((a) =>
        {
            ZFTools.JudgeInput(widthInput, 10, 100000000, "宽");
        });

        heightIput.onEndEdit.AddListener((a) =>
        {
            ZFTools.JudgeInput(heightIput, 10, 100000000, "高");
        });

        thickInput.onEndEdit.AddListener((a) =>
        {
            ZFTools.JudgeInput(thickInput, 20, 2000, "厚");
        });

        disLandInput.onEndEdit.AddListener((a) =>
        {
            ZFTools.JudgeInput(disLandInput, 0, 9999999, "离地高");
        });

        delBtn.onClick.AddListener(delegate ()
        {
            CombineMethod("delete", CType);
            Close();
        });

        mirrorBtn.onClick.AddListener(delegate ()
        {
            // EnumIndex modulo 4 picks the next MirrorEnum member. Its name minus the first
            // character is sent, matching Open, which adds "a" before parsing; for example, a
            // loaded index of 1 sends member 2 on the first click.
            EnumIndex++;
            string name = ((MirrorEnum)(EnumIndex % 4)).ToString();
            string value = name.Substring(1, name.Length - 1);
            Mirror(value);
        });

        copyBtn.onClick.AddListener(delegate ()
        {
            // Copy sends the current data unchanged as "copy_2DDoorAndWindow" and leaves the panel
            // open.
            CombineMethod("copy", CType);
        });

    

        favroiteBtn.onClick.AddListener(delegate ()
        {

            FavrioutState = !FavrioutState;
        });
    }

    /// <summary>
    /// Each field is copied only if its text parses, so unparsable text keeps the loaded value.
    /// Thickness is stored in length, then "sure" is sent and the panel closes.
    /// </summary>
    void SureAgain(ChangeType ct)
    {
        double height;
        double width;
        double thick;
        double disLand= 0;

        if (double.TryParse(heightIput.text, out height))
        {
            ct.paramsAry.height = height;
        }

        if (double.TryParse(widthInput.text, out width))
        {
            ct.paramsAry.width = width;
        }

        if (double.TryParse(thickInput.text, out thick))
        {
            ct.paramsAry.length = thick;
        }
        if (double.TryParse(disLandInput.text, out disLand))
        {
            ct.paramsAry.margin = disLand;
        }

        CombineMethod("sure", ct);

        Close();

    }

    /// <summary>
    /// The copy button shows only for a product id other than "0". In the favourite callback, 0
    /// means favourite and 1 means not favourite; 2 leaves both the icon and the state untouched.
    /// Without an id, the state is false, copy is hidden and the icon is not changed.
    /// </summary>
    public override void Open(string str)
    {
        base.Open(str);

        if (!string.IsNullOrEmpty(CType.paramsAry.productID))
        {
            copyBtn.gameObject.SetActive(CType.paramsAry.productID != "0");
            returnDetial = ZFTools.GetProductFavrioutState(CType.paramsAry.productID, n =>
            {
                bool favriout = false;
                switch (n)
                {
                    case 0:
                        favriout = true;
                        break;
                    case 1:
                        favriout = false;
                        break;
                    case 2:
                        return;  //无关内容
                }

                if (ChangeFavrioutSprite != null)
                {
                    ChangeFavrioutSprite.sprite = favriout ? favrioutSprite : unFavrioutSprite;
                }

                favrioutSate = favriout;

            });
        }
        else
        {
            favrioutSate = false;
            copyBtn.gameObject.SetActive(false);
        }

        titleText.text = CType.paramsAry.productID;
        UIBaseManger.AddPop(this);

        // MirrorValue is parsed with an "a" prefix, so a value that names no MirrorEnum member
        // throws here.
        EnumIndex = (int)System.Enum.Parse(typeof(MirrorEnum), "a" + (CType.paramsAry.MirrorValue));
        widthInput.text = CType.paramsAry.width.ToString("F0");
        heightIput.text = CType.paramsAry.height.ToString("F0");
        disLandInput.text = CType.paramsAry.margin.ToString("F0");
        thickInput.text = CType.paramsAry.length.ToString("F0");

        // The snapshot is taken after F0 formatting, so confirm compares against the rounded text,
        // not the raw value.
        ThickValue = thickInput.text;
    }


    void CombineMethod(string method, ChangeType ctype)
    {
        ctype.methodType = method + exterion;
        string jsonValue = JsonConvert.SerializeObject(ctype);
        CUserInterface.userInterface.fnModifyProduce2D(jsonValue);
    }
    ChangeType CType
    {
        get
        {
            return JsonConvert.DeserializeObject<ChangeType>(JsonValue);
        }


    }

    /// <summary>
    /// Calls the host with "1" on every access and splits on '_'. The fields are minimum, maximum,
    /// type and maximum, and confirm needs at least three of them.
    /// </summary>
    public string[] TempValue
    {
        get
        {
            return CUserInterface.userInterface.fnGetWallLengthAndRoomHeight("1").Split(new char[] { '_' });
        }
    }

    /// <summary>
    /// Type "1" gets the door-and-handle thickness hint; any other type gets the window hint.
    /// </summary>
    string Tip
    {
        get
        {
            //MinWallLength_MaxWallLength_type_MaxGet，此接口构件修改窗口的厚度，获取的上下限
            //  点击 构件atype为1，最大值为90-把手；构件atype为2,最大值为90；构件atype为3不需要，单独获取上下限

            if (TempValue[2].Equals("1"))
            {
                return "厚度指门和把手的整体厚度";

            }
            else
            {
                return "若您选择的窗户有把手，厚度指窗户和把手的整体厚度";
            }
        }
    }


}
