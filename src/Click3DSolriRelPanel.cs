/*
 * Popup for a placed 3D product: Open reads a RoomProductDto from JsonValue through DCPType, fills
 * the size, floor-distance and id fields, seeds the mirror cycle from FlipStatus and fetches the
 * favourite state. Edits are built as new ChangeType objects and named with a suffix: "_3DProduct"
 * by default and "_3DProductSucai" on confirm. They are then sent as JSON to
 * CUserInterface.userInterface.fnModifyProduce3D. Rotation comes from a child DragRotationProduct
 * event and nudges from four direction buttons. Toggles switch between the rotation, fine-tuning
 * and order panels, and the put-chair button hands the product to PutTheChairPanel.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class Click3DSolriRelPanel : UIBase
{
    public Button closeBtn;
    public Text text;
    public Button sureBtn, copyBtn, favroiteBtn, delBtn, mirrorBtn, putChiarBtn, editMatBtn;
    public DragRotationProduct dragRotation;
    public Button upBtn, downBtn, leftBtn, rightBtn;
    public Toggle rotationTog, orderTog, fineTog;
    public InputField lengthInput, widthInput, heightIput, disLandInput;
    public GameObject finePanel, rotatePanel,orderPanel, titlePrefab, contentPrefab, contentTitlePrefab, setContentPrefab;
    public Transform priceParent;

    public Sprite unFavrioutSprite, favrioutSprite;

    private bool favrioutSate;
    private Image favSprtie;

    public int EnumIndex { get; private set; }

    public Image ChangeFavrioutSprite
    {
        get
        {
            // Looks up the child named "Image" on the favourite button and caches it; returns null
            // when there is no button.
            if (favroiteBtn == null) return null;
            if (favSprtie == null)
            {
                favSprtie = favroiteBtn.transform.Find("Image").GetComponent<Image>();
            }
            return favSprtie;
        }
    }

    public bool FavrioutState
    {
        get { return favrioutSate; }
        private set
        {
            if (value == favrioutSate) return;
            else
            {
                // productID must parse as an int; int.Parse throws otherwise, before favrioutSate
                // changes. The field changes at once, but the icon changes only when the callback
                // reports success.
                ZFTools.SetFavrioutState(int.Parse(DCPType.productID), value, (success) =>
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

    PriceOptionButtonNode selectButtonNode = null;

    public List<ServiceResponseProductModelData> mModels = null;

    public List<ServiceResponseProductPriceData> mPrices = null;

    public List<ServiceResponseProductPriceDetailData> mPriceDetails = null;

    public List<ServiceResponseProductPriceOptionData> mPriceOptions = null;

    public List<ServiceResponseProductPriceOptionDetailData> mPriceOptionDetails = null;

    public ServiceResponseProductPriceData mchoosedPrice = null;

    List<PriceOptionButtonNode> selectButtonList = new List<PriceOptionButtonNode>();

    private void AddFaviroutCallBack(bool state, defaultData data)
    {
        var success = data.IsOperationSuccess;
    }

    private void DelFaviroutCallBack(bool state, DelFavoriteResponeData data)
    {
        data.ActionResult.Result.Equals("Success");
    }

    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
        sureBtn.onClick.AddListener(() =>
        {
            // || returns at the first failing field. Height's upper bound is 999999999/100 =
            // 9999999 by integer division, and the floor distance is capped by
            // ZFTools.RoomHeight().
            if (
                !ZFTools.JudgeInput(lengthInput, 0, 100000000, "长") ||
                 !ZFTools.JudgeInput(heightIput, 0, 999999999/100, "高") ||
                 !ZFTools.JudgeInput(widthInput, 0, 100000000, "宽")||
                 !ZFTools.JudgeInput(disLandInput, 0, ZFTools.RoomHeight(), "离地高")
                )
            {
                return;
            }

            var type = new ChangeType();

            // Unlike the other actions, confirm includes the stored FlipStatus and uses the
            // "_3DProductSucai" suffix, which gives "sure_3DProductSucai".
            type.paramsAry.MirrorValue = this.DCPType.FlipStatus;
            type.paramsAry.length = double.Parse(lengthInput.text);
            type.paramsAry.height = double.Parse(heightIput.text);
            type.paramsAry.width = double.Parse(widthInput.text);
            type.paramsAry.margin = double.Parse(disLandInput.text);
            CombineMethod("sure", type, "_3DProductSucai");
            Close();
        });
        upBtn.onClick.AddListener(() =>
        {
            FineTurning("up");
        });
        downBtn.onClick.AddListener(() =>
        {
            FineTurning("down");
        });
        leftBtn.onClick.AddListener(() =>
        {
            FineTurning("left");
        });
        rightBtn.onClick.AddListener(() =>
        {
            FineTurning("right");
        });
        // Replaces any inspector reference with the first DragRotationProduct under this panel;
        // each angle it reports is sent through RotationHandle.
        dragRotation = transform.GetComponentInChildren<DragRotationProduct>();
        if (dragRotation != null)
        {
            dragRotation.RotationAngleHandle += RotationHandle;
        }
        delBtn.onClick.AddListener(() =>
        {
            CombineMethod("delete", new ChangeType(), "_3DProduct");
            Close();
        });
        copyBtn.onClick.AddListener(() =>
        {
            CombineMethod("copy", new ChangeType(), "_3DProduct");
        });
        mirrorBtn.onClick.AddListener(() =>
        {
            // EnumIndex starts from the parsed FlipStatus in Initialized, so the first click moves
            // to the next of the four MirrorEnum values. The name's first character is dropped
            // before sending.
            EnumIndex++;
            var str = ((MirrorEnum)(EnumIndex % 4)).ToString();
            var t = str.Substring(1, str.Length - 1);
            Mirror(t);
        });
        putChiarBtn.onClick.AddListener(() =>
        {
            // The chair panel receives the product data before this panel closes; the around-data
            // request then goes out with its label, and only after that does the chair panel open.
            UIBaseManger.GetWindow<PutTheChairPanel>().SetSize(DCPType);
            Close();
            CUserInterface.userInterface.fnGetCurrentAroundData("开始摆椅子");
            UIBaseManger.GetWindow<PutTheChairPanel>().Open("");
        });
        favroiteBtn.onClick.AddListener(() =>
        {
            FavrioutState = !FavrioutState;
            return;
        });
        // Starting state before any toggle fires: the rotation panel is visible and the fine panel
        // is hidden.
        rotatePanel.SetActive(true);
        finePanel.SetActive(false);
        editMatBtn.onClick.AddListener(() =>
        {
            CUserInterface.userInterface.fnEditMiniModelMaterial();
            this.Close();
        });

        rotationTog.onValueChanged.AddListener((n) =>
        {
            if (n)
            {
                rotatePanel.SetActive(true);
                finePanel.SetActive(false);
                orderPanel.SetActive(false);
                // Forcing isOn keeps the toggle in step when Open runs this listener through
                // Invoke rather than through a click.
                rotationTog.isOn = true;
            }
        });
        // Only the rotation and fine panels are switched here; orderPanel keeps whatever state it
        // had.
        fineTog.onValueChanged.AddListener((n) =>
        {
            if (n)
            {
                rotatePanel.SetActive(false);
                finePanel.SetActive(true);
            }
        });
        orderTog.onValueChanged.AddListener((n) =>
        {
            ChangeColor(n);
        });
    }

    private void ChangeColor(bool state)
    {

    }

    void FineTurning(string dir)
    {
        var data = new ChangeType();
        data.paramsAry.changeType = dir;
        CombineMethod("finetuning", data);
    }
    void Mirror(string value)
    {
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

        // Code 0 marks a favourite and 1 marks none; 2 returns, leaving the icon and field as they
        // were; other codes fall through as not a favourite.
        ZFTools.GetProductFavrioutState(DCPType.productID, (favState) =>
        {
            bool b = false;
            switch (favState)
            {
                case 0:
                    b = true;
                    break;
                case 1:
                    b = false;
                    break;
                case 2:
                    return;
            }
            if (ChangeFavrioutSprite != null)
            {
                ChangeFavrioutSprite.sprite = b ? favrioutSprite : unFavrioutSprite;
            }
            favrioutSate = b;
        });
        // Calls the listener directly, so each opening starts on the rotation panel even when the
        // toggle is already on and would raise no change event.
        rotationTog.onValueChanged.Invoke(true);
    }
    #endregion

    void Initialized()
    {
        IsPopup = true;

        UIBaseManger.AddPop(this);
        text.text = DCPType.productID;

        string catID = DCPType.categoryID.ToString();
        // The put-chair button is shown only when the category id, as a string, is in
        // DrawRoomScript's aroundTableCategorys.
        if (!string.IsNullOrEmpty(catID) && DrawRoomScript.drawRoomScript != null &&
            DrawRoomScript.drawRoomScript.aroundTableCategorys != null &&
            DrawRoomScript.drawRoomScript.aroundTableCategorys.Contains(catID))
        {
            putChiarBtn.gameObject.SetActive(true);
        }
        else
        {
            putChiarBtn.gameObject.SetActive(false);
        }

        // While the chair button is hidden, the material button takes its position and size.
        if (!putChiarBtn.gameObject.activeSelf)
        {
            editMatBtn.transform.localPosition = putChiarBtn.transform.localPosition;
            editMatBtn.transform.GetComponent<RectTransform>().sizeDelta = putChiarBtn.transform.GetComponent<RectTransform>().sizeDelta;
        }
        editMatBtn.gameObject.SetActive(DCPType.isMiniVersion);


        // realSize holds length, width and height joined by '_', e.g. "1200_600_750"; with fewer
        // than three parts the indexing throws.
        string[] minyoriginalsS = DCPType.realSize.Split('_');
        lengthInput.text = minyoriginalsS[0];
        widthInput.text = minyoriginalsS[1];
        heightIput.text = minyoriginalsS[2];
        // marginFloor is shown multiplied by ten with no decimals, e.g. 7.5 becomes "75".
        disLandInput.text = string.Format("{0:F0}", DCPType.marginFloor * 10);
        // The enum members are named with a leading "a" plus the flip value, and Enum.Parse throws
        // if none matches. Seeding EnumIndex here makes the mirror cycle continue from the stored
        // state.
        EnumIndex = (int)Enum.Parse(typeof(MirrorEnum), "a" + DCPType.FlipStatus);
    }

    void RotationHandle(float angle)
    {
        var data = new ChangeType();
        data.paramsAry.angle = angle;
        CombineMethod("rotation", data);
    }

    void CombineMethod(string method, ChangeType ctype, string exterions = "_3DProduct")
    {
        // E.g. "copy" with the default suffix becomes "copy_3DProduct".
        ctype.methodType = String.Format("{0}{1}", method, exterions);
        var data = JsonConvert.SerializeObject(ctype);
        CUserInterface.userInterface.fnModifyProduce3D(data);
    }

    RoomProductDto DCPType
    {
        // Deserialized anew on each access, so every DCPType read in Initialized parses JsonValue
        // again.
        get { return JsonConvert.DeserializeObject<RoomProductDto>(JsonValue); }
    }
}
