/*
 * Popup for a placed 3D door or window: Open fills the id and size fields from the JSON in
 * JsonValue and fetches the product's favourite state, and the buttons send edits back. Each edit
 * reads a fresh ChangeType from JsonValue, or builds a new one for mirroring. It then sets a
 * method name ending in exterion and passes the JSON to
 * CSencesController.Instance.fnUserModifyWinAndDoor3D. Favourite state lives in favrioutSate:
 * Open's callback sets it directly, while the toggle button goes through FavrioutState, which also
 * calls ZFTools.SetFavrioutState.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using ZXing;

public class Click3DHolePanel : UIBase
{
    public Button closeBtn;
    public Button sureBtn;
    public InputField widthInput, heightIput, thickInput;
    public Button favrioutBtn, DeleteBtn, editMatBtn, ApplySameBtn, mirrorBtn, copyBtn;
    public Text text;
    public Sprite unFavrioutSprite, favrioutSprite;

    /// <summary>
    /// Appended to every method name sent from this panel, e.g. "delete" becomes
    /// "delete_3DDoorAndWindow".
    /// </summary>
    const string exterion = "_3DDoorAndWindow";

    private bool favrioutSate;
    private Image favSprtie;

    /// <summary>
    /// Finds the child named "Image" on the favourite button once and caches it; returns null when
    /// no button is assigned.
    /// </summary>
    public Image ChangeFavrioutSprite
    {
        get
        {
            if (favrioutBtn == null) return null;
            if (favSprtie == null)
            {
                favSprtie = favrioutBtn.transform.Find("Image").GetComponent<Image>();
            }
            return favSprtie;
        }
    }

    public bool FavrioutState
    {
        get { return favrioutSate; }
        private set
        {
            // The field flips at once, before the request answers; the sprite changes only inside
            // the callback, and only when success is true.
            if (value == favrioutSate) return;
            else
            {
                // An empty or non-numeric productID sends no request.
                int productId;
                if (!int.TryParse(CType.paramsAry.productID, out productId)) return;
                ZFTools.SetFavrioutState(productId, value, (success) =>
                {
                    if (success)
                    {
                        if (ChangeFavrioutSprite != null)
                        {
                            ChangeFavrioutSprite.sprite = value ? favrioutSprite : unFavrioutSprite;
                        }
                    }
                });
                favrioutSate = value;
            }
        }
    }

    public int EnumIndex { get; private set; }

    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
        sureBtn.onClick.AddListener(() =>
        {
            // Because of &&, checking stops at the first failing field. Width's upper bound uses
            // integer division: 999999999/100 = 9999999.
            if (!(
                ZFTools.JudgeInput(heightIput, 10, 1000000000, "高") &&
                ZFTools.JudgeInput(widthInput,  10, 999999999/100, "宽")&&
                ZFTools.JudgeInput(thickInput, 20, 20000, "厚")
                ))
            {
                return;
            }
            var type = CType;
            type.paramsAry.height = double.Parse(heightIput.text);
            type.paramsAry.width = double.Parse(widthInput.text);
            // The thickness field is sent as length.
            type.paramsAry.length = double.Parse(thickInput.text);
            CombineMethod("sure", type);
            Close();
        });
        heightIput.onEndEdit.AddListener((str) =>
        {
            ZFTools.JudgeInput(heightIput, 10, 1000000000, "高");
        });
        widthInput.onEndEdit.AddListener((str) =>
        {
            ZFTools.JudgeInput(widthInput, 10, 999999999 / 100, "宽");
        });
        thickInput.onEndEdit.AddListener((str) =>
        {
            ZFTools.JudgeInput(thickInput, 20, 20000, "厚");
        });
        favrioutBtn.onClick.AddListener(() =>
        {
            // Goes through the setter, which makes the request and updates the field.
            FavrioutState = !FavrioutState;
            return;
        });
        DeleteBtn.onClick.AddListener(() =>
        {
            CombineMethod("delete", CType);
            Close();
        });
        editMatBtn.onClick.AddListener(() =>
        {
            CUserInterface.userInterface.fnEditMiniModelMaterial();
            this.Close();
        });
        ApplySameBtn.onClick.AddListener(() =>
        {
            CUserInterface.userInterface.fnSetMatSameAs();
        });
        mirrorBtn.onClick.AddListener(() =>
        {
            // EnumIndex only ever increments, and % 4 steps through the first four MirrorEnum
            // values in turn. The first character of the member name is dropped before sending.
            // Open doesn't reset EnumIndex, so the cycle carries over between openings.
            EnumIndex++;
            var mirrorName = ((MirrorEnum)(EnumIndex % 4)).ToString();
            var mirrorType = mirrorName.Substring(1, mirrorName.Length - 1);
            Mirror(mirrorType);
        });
        copyBtn.onClick.AddListener(() =>
        {
            CombineMethod("copy", CType);
        });
    }
    void Mirror(string value)
    {
        // Built new rather than from CType, so none of the selected object's stored fields go with
        // the request; only MirrorValue and methodType are set here.
        var data = new ChangeType();
        data.paramsAry.MirrorValue = value;
        CombineMethod("mirror", data);
    }

    #region  UI開關，UI打开和关闭处理数据
    /// <summary>
    /// UI打开时调用
    /// </summary>
    public override void Open(string str)
    {
        base.Open(str);
        Initialized();
        if (!string.IsNullOrEmpty(CType.paramsAry.productID))
        {
            // Copy is offered only for a non-empty productID other than "0".
            copyBtn.gameObject.SetActive(CType.paramsAry.productID != "0");
            ZFTools.GetProductFavrioutState(CType.paramsAry.productID, (favState) =>
            {
                bool isFavourite = false;
                // Code 0 marks a favourite and 1 marks none; 2 returns without touching the icon
                // or the field; any other code falls through as not a favourite.
                switch (favState)
                {
                    case 0:
                        isFavourite = true;
                        break;
                    case 1:
                        isFavourite = false;
                        break;
                    case 2:
                        return;
                }
                if (ChangeFavrioutSprite != null)
                {
                    ChangeFavrioutSprite.sprite = isFavourite ? favrioutSprite : unFavrioutSprite;
                }
                favrioutSate = isFavourite;
            });
        }
        else
        {
            copyBtn.gameObject.SetActive(false);
            // With no id, the favourite state is reset without a request and the icon is left as
            // it is.
            favrioutSate = false;
        }
        editMatBtn.gameObject.SetActive(CType.paramsAry.isMiniVersion);
        ApplySameBtn.gameObject.SetActive(CType.paramsAry.ShowMatSameAs);
    }
    #endregion

    void Initialized()
    {
        IsPopup = true;
        UIBaseManger.AddPop(this);
        text.text = CType.paramsAry.productID;
        // F0 shows whole numbers only, e.g. 899.6 becomes "900".
        heightIput.text = CType.paramsAry.height.ToString("F0");
        widthInput.text = CType.paramsAry.width.ToString("F0");
        thickInput.text = CType.paramsAry.length.ToString("F0");
    }

    void CombineMethod(string method, ChangeType ctype)
    {
        ctype.methodType = String.Format("{0}{1}", method, exterion);
        var data = JsonConvert.SerializeObject(ctype);
        CSencesController.Instance.fnUserModifyWinAndDoor3D(data);
    }

    ChangeType CType
    {
        get { return JsonConvert.DeserializeObject<ChangeType>(JsonValue); }
    }
}
