/*
 * Runs a popup for editing one placed 3D room product. It sends size, mirror, nudge, rotation,
 * copy, delete and model or material changes as JSON commands through CombineMethod to
 * CUserInterface.userInterface. Open reads the product from JsonValue into the inputs, and DCPType
 * re-reads that JSON on every access, swapping in curProductID. Switching on the order toggle asks
 * the server for the product's parent, then for the parent's details, and builds option buttons
 * under priceParent. Each button click rechooses curChoosedPrice through allPriceRelationship,
 * sends the matching change, and then refreshes every button's grey and selected state.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System;
using Newtonsoft.Json;
public class HouseChick3DEventPanel : UIBase
{
    public Button closeBtn;
    public Text text;
    public Button sureBtn;
    public DragRotationProduct dragRotation;
    public Button copyBtn;
    public Button favroiteBtn;
    public Button delBtn;
    public Button mirrorBtn;
    public Button putChiarBtn;
    public Button editMatBtn;
    public Button ApplySameBtn;
    public Button ChairArrayBtn;

    public Button upBtn,
        downBtn,
        leftBtn,
        rightBtn;

    public Toggle rotationTog, orderTog, fineTog;
    public AssortPanelCtl assortPanelCtl; //新的配件界面
    public GameObject AssortNewTip;

    public InputField lengthInput, widthInput, heightIput, disLandInput;
    public GameObject finePanel, rotatePanel, orderPanel;

    public Transform parent;
    public GameObject titlePrefab, contentPrefab, contentTitlePrefab, setContentPrefab;

    /// <summary>
    /// These lists are filled by ProductCallBack from the first product in the detail response, and
    /// they are read by initPriceView, toU3dEngine and the lookup helpers below.
    /// </summary>
    public List<ServiceResponseProductModelData> mModels;
    public List<ServiceResponseProductPriceData> mPrices;
    public List<ServiceResponseProductPriceDetailData> mPriceDetails;
    public List<ServiceResponseProductPriceOptionData> mPriceOptions;
    public List<ServiceResponseProductPriceOptionDetailData> mPriceOptionDetails;

    public Transform priceParent = null;

    /// <summary>
    /// Maps each price ID to the distinct option detail IDs its price details reference. It is
    /// rebuilt by initPriceView, and a price that has no details gets no key.
    /// </summary>
    private Dictionary<int, List<int>> allPriceRelationship = new Dictionary<int, List<int>>();
    /// <summary>
    /// Every option button built by initPriceView, kept so OptionButtonCallBack can refresh all of
    /// them after a click.
    /// </summary>
    private List<PriceOptionButtonNode> allButtonList = new List<PriceOptionButtonNode>();
    /// <summary>
    /// Holds the enumerators of the started sprite downloads so Close can stop each of them and
    /// clear the list.
    /// </summary>
    public List<IEnumerator> Coroutines = new List<IEnumerator>();
    private Vector3 showimageVec = new Vector3(-330, -97, 0);

    public ServiceResponseProductPriceData curChoosedPrice;
    public Sprite unFavrioutSprite, favrioutSprite;
    public Toggle lockTogle;
    private PriceOptionButtonNode selectButtonNode;
    /// <summary>
    /// Holds whichever request started last: the favourite-state request from Open or the detail
    /// request from the parent callback. Stopping it cancels that one.
    /// </summary>
    private Coroutine returnDetial;
    private Coroutine returnGetProductParent;

    /// <summary>
    /// Set from JsonValue in Initialized and replaced with the chosen child product ID in
    /// toU3dEngine. DCPType copies it into RoomProduct.productID, so later reads use the
    /// replacement.
    /// </summary>
    private string curProductID { get; set; }
    /// <summary>
    /// Mirror step counter. Only EnumIndex % 4 is used, so it cycles through four MirrorEnum
    /// members. Initialized parses FlipStatus with an "a" prefix, and the Substring(1) calls strip
    /// that prefix again before sending.
    /// </summary>
    public int EnumIndex { get; private set; }
    private Image favSprtie;
    /// <summary>
    /// Finds the child named "Image" under the favourite button on first use and caches it. It
    /// returns null when no button is assigned.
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
    private bool favrioutSate;
    public bool FavrioutState
    {
        get { return favrioutSate; }
        // An unchanged value does nothing. The backing field takes the new value at once, while
        // the sprite changes only when the server callback reports success.
        private set
        {
            if (value == favrioutSate) return;
            ZFTools.SetFavrioutState(int.Parse(DCPType.RoomProduct.productID), value, n =>
            {
                if (n)
                {
                    if (ChangeFavrioutSprite != null)
                        ChangeFavrioutSprite.sprite = value ? favrioutSprite : unFavrioutSprite;
                }
            });
            favrioutSate = value;
        }
    }

    /// <summary>
    /// Wires every button, toggle and input listener, and shows the rotation sub-panel as the
    /// starting state.
    /// </summary>
    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            Close();
        });
        sureBtn.onClick.AddListener(() =>
        {
            // Sending needs every check to pass, and the && stops at the first failure. Length
            // must be 10 to 100000000, width 10 to 9999999, and disLand 0 to 1000000000. Height
            // must be at least 10, or at least 0 for category 3180. The height check is skipped
            // while product, cached by the last DCPType read, is null.
            if (ZFTools.JudgeInput(lengthInput, 10, 100000000, "长") && ZFTools.JudgeInput(widthInput, 10, 9999999, "宽")
           && (product == null || (product.categoryID != 3180 ? ZFTools.JudgeInput(heightIput, 10, 100000000, "高") : ZFTools.JudgeInput(heightIput, 0, 100000000, "高"))) && ZFTools.JudgeInput(disLandInput, 0, 1000000000, "离地高"))
            {
                var pt1 = new ChangeType();
                // The mirror value goes with the size so the saved state keeps the current flip.
                var str = ((MirrorEnum)(EnumIndex % 4)).ToString();
                var s = str.Substring(1, str.Length - 1);
                pt1.paramsAry.MirrorValue = s;
                pt1.paramsAry.length = double.Parse(lengthInput.text);
                pt1.paramsAry.height = double.Parse(heightIput.text);
                pt1.paramsAry.width = double.Parse(widthInput.text);
                pt1.paramsAry.margin = double.Parse(disLandInput.text);
                // A negative margin is sent as 0.
                if (pt1.paramsAry.margin < 0) pt1.paramsAry.margin = 0;
                // Overrides the default suffix, so the method type becomes "sure_3DProductSucai".
                CombineMethod("sure", pt1, "_3DProductSucai");
                Close();
            }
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
        // The component found among the children replaces any inspector value, and each drag angle
        // goes to RotationHandle.
        dragRotation = transform.GetComponentInChildren<DragRotationProduct>();
        if (dragRotation != null)
        {
            dragRotation.RotationAngleHandle += RotationHandle;
        }

        delBtn.onClick.AddListener(() =>
        {
            CombineMethod("delete", new ChangeType());
            Close();
        });
        copyBtn.onClick.AddListener(() =>
        {
            CombineMethod("copy", new ChangeType());
        });
        mirrorBtn.onClick.AddListener(() =>
        {
            // Advances one mirror step and sends it at once. For example, an EnumIndex of 3
            // becomes 4, and 4 % 4 wraps back to the first member.
            EnumIndex++;
            var str = ((MirrorEnum)(EnumIndex % 4)).ToString();
            var s = str.Substring(1, str.Length - 1);
            Mirror(s);
        });

        putChiarBtn.onClick.AddListener(() =>
        {
            // The chair panel is sized from the current product before this panel closes, and it
            // is opened after the around-data request.
            UIBaseManger.GetWindow<PutTheChairPanel>().SetSize(DCPType.RoomProduct);
            Close();
            CUserInterface.userInterface.fnGetCurrentAroundData("开始摆椅子");
            UIBaseManger.GetWindow<PutTheChairPanel>().Open(); ;
        });
        editMatBtn.onClick.AddListener(() =>
        {

            CUserInterface.userInterface.fnEditMiniModelMaterial();
            Close();
        });
        ApplySameBtn.onClick.AddListener(() =>
        {
            CUserInterface.userInterface.fnSetMatSameAs();
        });
        ChairArrayBtn.onClick.AddListener(() =>
        {
            UIBaseManger.GetWindow<ChairArrayPanel>().Open();
            Close();
        });

        // Switching the lock on stores the current proportions. For example, 2000, 1000 and 500
        // give percentlw 2, percenthw 0.5 and percentlh 4.
        lockTogle.onValueChanged.AddListener((n) =>
        {
            if (n && !string.IsNullOrEmpty(lengthInput.text) && !string.IsNullOrEmpty(heightIput.text) && !string.IsNullOrEmpty(widthInput.text))
            {
                percentlw = float.Parse(lengthInput.text) / float.Parse(widthInput.text);
                percenthw = float.Parse(heightIput.text) / float.Parse(widthInput.text);
                percentlh = float.Parse(lengthInput.text) / float.Parse(heightIput.text);
            }
        });
        // With the lock on, an edited length rescales the other two fields. Using the ratios
        // above, 3000 gives width 1500 and height 750. The isFocused checks keep those
        // programmatic text changes from firing the other fields' rescaling in turn.
        lengthInput.onValueChanged.AddListener((a) =>
        {
            if (lockTogle.isOn && lengthInput.isFocused && !string.IsNullOrEmpty(lengthInput.text))
            {
                widthInput.text = (float.Parse(lengthInput.text) / percentlw).ToString("F0");
                heightIput.text = (float.Parse(lengthInput.text) / percentlh).ToString("F0");
            }
        });
        widthInput.onValueChanged.AddListener((a) =>
        {
            if (lockTogle.isOn && widthInput.isFocused && !string.IsNullOrEmpty(widthInput.text))
            {
                lengthInput.text = (float.Parse(widthInput.text) * percentlw).ToString("F0");
                heightIput.text = (float.Parse(widthInput.text) * percenthw).ToString("F0");
            }
        });
        heightIput.onValueChanged.AddListener((a) =>
        {
            if (lockTogle.isOn && heightIput.isFocused && !string.IsNullOrEmpty(heightIput.text))
            {
                widthInput.text = (float.Parse(heightIput.text) / percenthw).ToString("F0");
                lengthInput.text = (float.Parse(heightIput.text) * percentlh).ToString("F0");
            }
        });
        // End-of-edit checks give feedback as the user types. Their upper bound is 9999999, while
        // the send button uses the bounds noted above.
        lengthInput.onEndEdit.AddListener((a) => ZFTools.JudgeInput(lengthInput, 10, 9999999, "长"));
        widthInput.onEndEdit.AddListener((a) => ZFTools.JudgeInput(widthInput, 10, 9999999, "宽"));
        heightIput.onEndEdit.AddListener((a) =>
        {

            // Here a null product takes the else branch, which allows a height of 0.
            if (product != null && product.categoryID != 3180)
                ZFTools.JudgeInput(heightIput, 10, 9999999, "高");
            else
                ZFTools.JudgeInput(heightIput, 0, 9999999, "高");
        });
        disLandInput.onEndEdit.AddListener((a) => ZFTools.JudgeInput(disLandInput, 0, 9999999, "离地高"));
        favroiteBtn.onClick.AddListener(() => FavrioutState = !FavrioutState);

        rotatePanel.SetActive(true);
        finePanel.SetActive(false);
        orderPanel.SetActive(false);
        rotationTog.onValueChanged.AddListener((n) =>
        {
            if (n)
            {

                rotatePanel.SetActive(true);
                finePanel.SetActive(false);
                orderPanel.SetActive(false);
                // Open calls Invoke(true) without touching the toggle, so this line brings the
                // toggle into line with the panel just shown.
                rotationTog.isOn = true;

            }
        });

        // Switching the order toggle on rebuilds the price option view from the server.
        orderTog.onValueChanged.AddListener((n) =>
        {
            if (n)
            {
                ChangeColor(true);
            }
        });
        // Only swaps the rotation and fine panels; orderPanel is left as it is.
        fineTog.onValueChanged.AddListener((n) =>
        {
            if (n)
            {

                rotatePanel.SetActive(false);
                finePanel.SetActive(true);

            }
        });
        if (assortPanelCtl != null)
        {
            assortPanelCtl.Init();
        }
    }
    /// <summary>
    /// Clears the old option views and cancels both pending requests, so a late response cannot
    /// fill the list twice. It then asks for the parent of the current product ID, which is
    /// curProductID through DCPType.
    /// </summary>
    private void ChangeColor(bool state)
    {
        if (state)
        {
            DestroyChild();
            if (returnDetial != null) StopCoroutine(returnDetial);
            if (returnGetProductParent != null) StopCoroutine(returnGetProductParent);
            returnGetProductParent = PCController.pcController.GetProductParentController(long.Parse(DCPType.RoomProduct.productID), myPersonGetProductParentCallback);
        }
    }

    void myPersonGetProductParentCallback(bool isSuceess, GetProductParentResponseData data)
    {
        if (isSuceess)
        {
            if (data.IsOperationSuccess)
            {
                // The Unity null check on this catches a destroyed panel. A hidden panel also
                // drops the response.
                if (this == null || gameObject == null || !gameObject.activeSelf) return;

                List<string> IDs = new List<string>();
                // The detail request takes a list of IDs, here just the parent's.
                IDs.Add(data.Result.ParentProductID + "");

                if (returnDetial != null) StopCoroutine(returnDetial);
                returnDetial = PCController.pcController.GetProductDetailOnlineController(IDs, ProductCallBack);
            }
        }
    }

    /// <summary>
    /// Sends one nudge in the given direction as "finetuning_3DProduct".
    /// </summary>
    private void FineTurning(string dir)
    {
        ChangeType pt1 = new ChangeType();
        pt1.paramsAry.changeType = dir;
        CombineMethod("finetuning", pt1);
    }
    private void Mirror(string value)
    {
        ChangeType pt1 = new ChangeType();
        pt1.paramsAry.MirrorValue = value;
        CombineMethod("mirror", pt1);
    }
    /// <summary>
    /// Resets the lock, loads the product into the inputs, then queries the favourite state. A
    /// result of 0 means favourite and 1 means not. A result of 2 leaves everything unchanged, and
    /// any other value falls through as not favourite.
    /// </summary>
    public override void Open(string str = "")
    {
        base.Open(str);
        lockTogle.isOn = false;
        Initialized();
        returnDetial = ZFTools.GetProductFavrioutState(DCPType.RoomProduct.productID, n =>
        {
            bool state = false;
            switch (n)
            {
                case 0: state = true; break;
                case 1: state = false; break;
                case 2: return;
            }
            if (ChangeFavrioutSprite != null)
                ChangeFavrioutSprite.sprite = state ? favrioutSprite : unFavrioutSprite;
            favrioutSate = state;
        });

        // Starts on the rotation sub-panel each time the panel opens.
        rotationTog.onValueChanged.Invoke(true);
        var categoryID = DCPType.RoomProduct.categoryID.ToString();
        // The put-chair button appears only for categories listed in aroundTableCategorys.
        if (!string.IsNullOrEmpty(categoryID) && DrawRoomScript.drawRoomScript != null && DrawRoomScript.drawRoomScript.aroundTableCategorys != null && DrawRoomScript.drawRoomScript.aroundTableCategorys.Contains(categoryID))
        {
            putChiarBtn.gameObject.SetActive(true);
        }
        else
        {
            putChiarBtn.gameObject.SetActive(false);
        }
        // When the put-chair button is hidden, the material button takes over its position and
        // size.
        if (!putChiarBtn.gameObject.activeSelf)
        {
            editMatBtn.transform.localPosition = putChiarBtn.transform.localPosition;
            editMatBtn.transform.GetComponent<RectTransform>().sizeDelta = putChiarBtn.transform.GetComponent<RectTransform>().sizeDelta;
        }
        editMatBtn.gameObject.SetActive(DCPType.RoomProduct.isMiniVersion);
        ApplySameBtn.gameObject.SetActive(DCPType.RoomProduct.ShowMatSameAs);
        // The tip shows only when the product, looked up locally by ID, belongs to a company in
        // CustomerExtraCompanyIDs.
        assortPanelCtl.ProductID = int.Parse(DCPType.RoomProduct.productID);
        AssortNewTip.SetActive(false);
        List<int> a = new List<int>();
        a.Add(int.Parse(DCPType.RoomProduct.productID));
        List<ServiceResponseProductData> r = PCDatabase.pcDatabase.GetProduct(a);
        if (r != null && r.Count >= 1 && DrawRoomScript.drawRoomScript.CustomerExtraCompanyIDs.Contains(r[0].ProductCompanyID))
        {
            AssortNewTip.SetActive(true);
        }
    }


    /// <summary>
    /// Needs success, a live and active panel, and at least one product. It stops every coroutine
    /// running on this panel before storing the products. The view is built only when PCDatabase
    /// accepts the insert, and only from the first product's lists.
    /// </summary>
    private void ProductCallBack(bool state, GetProductDetailsResponseData data)
    {
        if (state && data != null && data.IsOperationSuccess)
        {

            if (this == null || gameObject == null || !gameObject.activeSelf) return;

            if (data.Result != null && data.Result.Products != null && data.Result.Products.Count > 0)
            {
                StopAllCoroutines();
                if (PCDatabase.pcDatabase.insertProductByServiceResponseDatas(data.Result.Products))
                {
                    if (data.Result.Products.Count > 0)
                    {
                        var pro = data.Result.Products[0];
                        if (pro != null)
                        {
                            mModels = pro.Models;
                            mPrices = pro.Prices;
                            mPriceDetails = pro.PriceDetails;
                            mPriceOptions = pro.PriceOptions;
                            mPriceOptionDetails = pro.PriceOptionDetails;

                            initPriceView(mPriceOptions, mPriceOptionDetails, mPrices, mPriceDetails, curChoosedPrice);
                        }
                    }
                }
            }
        }
        else
        {
            // data can be null on this branch.
            string errorMessage = data != null ? data.ErrorMessage : string.Empty;
            PCController.pcController.showAlertMessage(errorMessage, 3.0f);
            PCExampleClass example1 = new PCExampleClass();
            example1.UploadAppDiagnosisForError("HouseChick3DEventPanel - ProductCallBack ErrorMessage: " + errorMessage);
        }
    }

    /// <summary>
    /// Builds the change from the product's current flip, angle, size and floor margin, then takes
    /// one of three paths. A detail with a child product swaps the model, a specification detail
    /// resizes the product, and any other detail changes the material.
    /// </summary>
    private void toU3dEngine(ServiceResponseProductPriceOptionDetailData ProducProductPriceOptionDetailtPrice)
    {
        ChangeType pt1 = new ChangeType();
        pt1.paramsAry.MirrorValue = DCPType.RoomProduct.FlipStatus;
        pt1.paramsAry.angle = DCPType.RoomProduct.angle;
        // realSize is expected as "L_W_H". Any other shape leaves the size fields unset, and
        // TryParse leaves 0 for a part it cannot read.
        var Parts = DCPType.RoomProduct.realSize.Split('_');
        if (Parts.Length == 3)
        {
            double length = 0, width = 0, height = 0;
            double.TryParse(Parts[0], out length);
            double.TryParse(Parts[1], out width);
            double.TryParse(Parts[2], out height);
            pt1.paramsAry.length = length;
            pt1.paramsAry.width = width;
            pt1.paramsAry.height = height;
        }

        pt1.paramsAry.margin = DCPType.RoomProduct.marginFloor;

        // The clicked detail only picks this path. The child product sent comes from
        // curChoosedPrice, which OptionButtonCallBack has just updated: the first of its price
        // details whose option detail has a child product.
        if (ProducProductPriceOptionDetailtPrice.ChildProductID.HasValue && ProducProductPriceOptionDetailtPrice.ChildProductID > 0)
        {
            int curChildProductID = ProducProductPriceOptionDetailtPrice.ChildProductID.Value;
            int curPriceId = 0;

            List<ServiceResponseProductPriceDetailData> curSelectPriceDetails = new List<ServiceResponseProductPriceDetailData>(mPriceDetails.Where(d => d.PriceID == curChoosedPrice.ID));
            var haveOptionID = false;
            foreach (var priceD in curSelectPriceDetails)
            {
                List<ServiceResponseProductPriceOptionDetailData> optionDetails = new List<ServiceResponseProductPriceOptionDetailData>(mPriceOptionDetails.Where(d => d.ID == priceD.PriceOptionDetailID));
                if (optionDetails.Count == 1 && optionDetails[0].ChildProductID.HasValue)
                {
                    curChildProductID = optionDetails[0].ChildProductID.Value;
                    curPriceId = priceD.PriceID;
                    haveOptionID = true;
                    break;
                }
            }
            // Fallback that starts from the first price detail's option detail, so the chosen
            // price must have at least one price detail here. For each such option detail it takes
            // the price ID of the first price detail sharing its child product ID, with a missing
            // ID compared as 0.
            if (!haveOptionID)
            {
                foreach (var optionDetail in new List<ServiceResponseProductPriceOptionDetailData>(mPriceOptionDetails.Where(d => d.ID == curSelectPriceDetails[0].PriceOptionDetailID)))
                {
                    foreach (var priceD in curSelectPriceDetails)
                    {
                        if (new List<ServiceResponseProductPriceOptionDetailData>(mPriceOptionDetails.Where(d => d.ID == priceD.PriceOptionDetailID && d.ChildProductID.GetValueOrDefault() == optionDetail.ChildProductID.GetValueOrDefault())).Count == 0)
                            continue;
                        curPriceId = priceD.PriceID;
                        break;
                    }
                    if (optionDetail.ChildProductID.HasValue)
                    {

                        curChildProductID = optionDetail.ChildProductID.Value;
                        haveOptionID = true;
                    }
                    else
                    {
                        haveOptionID = false;
                    }
                }
            }
            pt1.paramsAry.ChildProductID = curChildProductID;
            pt1.paramsAry.roomProductGUID = DCPType.RoomProduct.gUID;
            pt1.paramsAry.PriceID = curPriceId;

            // Later DCPType reads and the next initPriceView match against this child product ID.
            curProductID = pt1.paramsAry.ChildProductID + "";

            CombineMethod("ChangeModel", pt1);
        }
        else if (ProducProductPriceOptionDetailtPrice.BindType == ProductPriceOptionDetailDtoBindType.ProductPriceOptionDetailDtoSpecification)
        {
            // The detail title carries the size as "L*W*H". For example, "1200*600*750" gives
            // length 1200, width 600 and height 750. It is sent through the size-modify call
            // rather than CombineMethod, so no methodType is set.
            var ss = ProducProductPriceOptionDetailtPrice.Title.Split('*');
            if (ss.Length == 3)
            {
                pt1.paramsAry.length = double.Parse(ss[0]);
                pt1.paramsAry.width = double.Parse(ss[1]);
                pt1.paramsAry.height = double.Parse(ss[2]);
                var json = JsonConvert.SerializeObject(pt1);
                CUserInterface.userInterface.fnClickToModifyTheProductSize(json);
            }
            else
            {
                // Any other title shape raises an alert and uploads a diagnostic with the product
                // ID.
                var content = "数据异常";
                PCController.pcController.showAlertMessage(content, 3.0f);
                PCExampleClass example1 = new PCExampleClass();
                content += "HouseChick3DEventPanel toU3dEngine: " + string.Format(" ProducProductPriceOptionDetailtPrice.ProductID: {0} ",
                 ProducProductPriceOptionDetailtPrice.ProductID);
                example1.UploadAppDiagnosisForError(content);
            }
        }
        else
        {
            // Skipped for ProductNoChange details or when no price is chosen. MakeupID becomes the
            // first positive TextureID among the chosen price's option details. Because tt is
            // reset each pass, the test is TextureID > 0, so IDs of null, 0 and 57 yield 57.
            if (ProducProductPriceOptionDetailtPrice.BindType != ProductPriceOptionDetailDtoBindType.ProductNoChange && curChoosedPrice != null)
            {
                var PriceID = curChoosedPrice.ID;
                int MakeupID = 0;
                int tt;
                for (int i = 0; i < ProductPriceOptionDetailsByPrice(curChoosedPrice).Count; i++)
                {
                    tt = 0;
                    if (ProductPriceOptionDetailsByPrice(curChoosedPrice)[i].TextureID > tt && ProductPriceOptionDetailsByPrice(curChoosedPrice)[i].TextureID.HasValue)
                    {
                        tt = ProductPriceOptionDetailsByPrice(curChoosedPrice)[i].TextureID.Value;
                        MakeupID = tt;
                    }
                    if (MakeupID > 0)
                    {
                        break;
                    }
                }

                // The break leaves only the texture loop, so when several models hold MakeupID the
                // last model scanned gives ModelID. ModelID stays 0 when none match.
                var ModelID = 0;
                if (mModels != null)
                {
                    for (int i = 0; i < mModels.Count; i++)
                    {
                        ServiceResponseProductModelData mModel = mModels[i];
                        for (int j = 0; j < mModel.Textures.Count; j++)
                        {
                            if (MakeupID == mModel.Textures[j].ID)
                            {

                                ModelID = mModel.Textures[j].ModelID;
                                break;
                            }
                        }
                    }
                    // The change is sent only when models were loaded.
                    pt1.paramsAry.ModelID = ModelID;
                    pt1.paramsAry.MakeupID = MakeupID;
                    pt1.paramsAry.PriceID = PriceID;
                    CombineMethod("ChangeModel", pt1);
                }
            }
        }
    }


    /// <summary>
    /// Rebuilds the price relationship and the chosen price from mPrices and mPriceDetails, then
    /// builds the option buttons from the lists passed in. For example, price details (7→11),
    /// (7→12) and (7→11) give entry 7 → [11, 12].
    /// </summary>
    private void initPriceView(List<ServiceResponseProductPriceOptionData> PriceOptions, List<ServiceResponseProductPriceOptionDetailData> PriceOptionDetails, List<ServiceResponseProductPriceData> Prices, List<ServiceResponseProductPriceDetailData> PriceDetails, ServiceResponseProductPriceData choosedPrice)
    {
        if (allButtonList == null) allButtonList = new List<PriceOptionButtonNode>();
        if (allButtonList.Count > 0) allButtonList.Clear();
        if (allPriceRelationship == null) allPriceRelationship = new Dictionary<int, List<int>>();
        if (allPriceRelationship.Count > 0) allPriceRelationship.Clear();


        for (int i = 0; i < mPrices.Count; i++)
        {
            ServiceResponseProductPriceData itemPrice = mPrices[i];
            List<int> curPriceOptionDetails = new List<int>();
            foreach (var priceDetail in mPriceDetails)
            {
                if (priceDetail.PriceID == itemPrice.ID && !curPriceOptionDetails.Contains(priceDetail.PriceOptionDetailID))
                {
                    curPriceOptionDetails.Add(priceDetail.PriceOptionDetailID);
                }
            }
            if (curPriceOptionDetails.Count > 0)
            {
                allPriceRelationship.Add(itemPrice.ID, curPriceOptionDetails);
            }
        }

        // The chosen price is the first price whose details include every option detail pointing
        // at curProductID as child product. It falls back to the first price. With no prices,
        // curChoosedPrice is left as it was.
        if (mPrices.Count > 0)
        {
            List<ServiceResponseProductPriceOptionDetailData> choosedPriceOptionDetails = new List<ServiceResponseProductPriceOptionDetailData>();
            List<int> choosedPriceOptionDetalIDrs = new List<int>();
            foreach (var priceOptionDetail in mPriceOptionDetails)
            {
                if (priceOptionDetail.ChildProductID.HasValue)
                {
                    if (priceOptionDetail.ChildProductID.Value.ToString() == curProductID)
                    {
                        choosedPriceOptionDetalIDrs.Add(priceOptionDetail.ID);
                        choosedPriceOptionDetails.Add(priceOptionDetail);
                    }
                }
            }
            if (choosedPriceOptionDetails.Count > 0)
            {
                bool haveRelity = true;
                foreach (var priceID in allPriceRelationship.Keys)
                {
                    haveRelity = true;
                    List<int> tList = allPriceRelationship[priceID];
                    foreach (var priceOptionDetail in choosedPriceOptionDetails)
                    {
                        if (!tList.Contains(priceOptionDetail.ID))
                        {
                            haveRelity = false;
                            break;
                        }
                    }
                    if (haveRelity)
                    {
                        curChoosedPrice = getPriceByID(priceID);
                        break;
                    }
                }
                // haveRelity ends false only when no price matched. If the relationship is empty,
                // the loop never runs and curChoosedPrice stays unchanged.
                if (!haveRelity) { curChoosedPrice = mPrices[0]; }
            }
            else
            {
                curChoosedPrice = mPrices[0];
            }
        }

        for (int i = 0; i < PriceOptions.Count; i++)
        {
            ServiceResponseProductPriceOptionData itemPriceOption = PriceOptions[i];
            int chooseLeastCount = 0;
            for (int j = 0; j < PriceOptionDetails.Count; j++)
            {
                ServiceResponseProductPriceOptionDetailData itemPriceOptionDetail = PriceOptionDetails[j];
                // This counts the selectable details of the option; the block below needs more
                // than one.
                if (itemPriceOption.ID == itemPriceOptionDetail.PriceOptionID && itemPriceOptionDetail.DisplayType == 1)
                {
                    chooseLeastCount++;
                }
            }

            // Each shown option gets a title object and a grid panel with 50×80 cells. Details are
            // added once per ID.
            if (chooseLeastCount > 1)
            {
                var item = GameObject.Instantiate(titlePrefab);
                item.transform.SetParent(priceParent);
                item.name = itemPriceOption.Title;
                item.GetComponent<Text>().text = itemPriceOption.Title;
                item.transform.localEulerAngles = Vector3.zero;
                item.transform.localScale = Vector3.one;


                var itemPanel = GameObject.Instantiate(setContentPrefab);
                itemPanel.GetComponent<GridLayoutGroup>().cellSize = new Vector2(50, 80);
                itemPanel.name = itemPriceOption.Title + "Panel";
                itemPanel.transform.SetParent(priceParent);
                itemPanel.transform.localEulerAngles = Vector3.zero;
                itemPanel.transform.localScale = Vector3.one;
                List<int> passDetailIDList = new List<int>();
                for (int j = 0; j < PriceOptionDetails.Count; j++)
                {
                    ServiceResponseProductPriceOptionDetailData itemPriceOptionDetail = PriceOptionDetails[j];
                    if (itemPriceOption.ID == itemPriceOptionDetail.PriceOptionID && !passDetailIDList.Contains(itemPriceOptionDetail.ID))
                    {
                        passDetailIDList.Add(itemPriceOptionDetail.ID);
                        GameObject obj = null;
                        // DisplayType 0 uses the text-only prefab, and any other value uses the
                        // content prefab with an image.
                        if (itemPriceOptionDetail.DisplayType == 0)
                        {
                            obj = GameObject.Instantiate(contentTitlePrefab);
                        }
                        else
                        {
                            obj = GameObject.Instantiate(contentPrefab);
                        }
                        obj.name = itemPriceOptionDetail.Title;
                        obj.transform.SetParent(itemPanel.transform);
                        obj.transform.localEulerAngles = Vector3.zero;
                        obj.transform.localScale = Vector3.one;
                        PriceOptionButtonNode optionButton = obj.GetComponent<PriceOptionButtonNode>();
                        if (optionButton == null)
                        {
                            optionButton = obj.AddComponent<PriceOptionButtonNode>();
                        }
                        optionButton.priceOptionDetailData = itemPriceOptionDetail;
                        // A detail that no price includes is greyed. A detail is selected when the
                        // current price includes it.
                        if (!CanChoosed(optionButton.priceOptionDetailData))
                        {
                            optionButton.GetComponentInChildren<Text>().color = Color.gray;
                        }
                        optionButton.SelectState = isChoosed(optionButton.priceOptionDetailData);

                        if (itemPriceOptionDetail.DisplayType == 0)
                        {
                            optionButton.ContextTitle = itemPriceOptionDetail.Title;
                        }
                        else
                        {
                            optionButton.ContextTitle = itemPriceOptionDetail.Title;
                            if (!string.IsNullOrEmpty(itemPriceOptionDetail.TitleImageURL))
                            {

                                // Each download is tracked in Coroutines so Close can stop it.
                                Coroutines.Add(LoadSprite(itemPriceOptionDetail.TitleImageURL, optionButton.ContentImage));
                                StartCoroutine(Coroutines[Coroutines.Count - 1]);
                            }
                        }
                        allButtonList.Add(optionButton);
                        // Removing the handler before adding it keeps a button from holding the
                        // handler twice.
                        optionButton.CallBack -= OptionButtonCallBack;
                        optionButton.CallBack += OptionButtonCallBack;
                    }
                }
            }
        }
    }
    /// <summary>
    /// The price is rechosen before the engine change, because toU3dEngine reads curChoosedPrice.
    /// Every button's selection and colour is then recomputed against the new price: grey when no
    /// price includes it, dark grey otherwise.
    /// </summary>
    void OptionButtonCallBack(GameObject go)
    {
        PriceOptionButtonNode tNode = go.GetComponent<PriceOptionButtonNode>();
        if (tNode != null)
        {
            setCurChoosedPriceByPriceOptionDetailData(tNode.priceOptionDetailData);
            toU3dEngine(tNode.priceOptionDetailData);
            for (int i = 0; i < allButtonList.Count; i++)
            {
                if (allButtonList[i] != null && allButtonList[i].priceOptionDetailData != null)
                {
                    allButtonList[i].SelectState = isChoosed(allButtonList[i].priceOptionDetailData);
                    if (allButtonList[i].GetComponentInChildren<Text>() != null)
                    {
                        if (!CanChoosed(allButtonList[i].priceOptionDetailData))
                        {
                            allButtonList[i].GetComponentInChildren<Text>().color = Color.gray;
                        }
                        else
                        {
                            allButtonList[i].GetComponentInChildren<Text>().color = new Color(0.19607843137254902f, 0.19607843137254902f, 0.19607843137254902f, 1);
                        }
                        bool xxx = isChoosed(allButtonList[i].priceOptionDetailData);
                        allButtonList[i].SelectState = xxx;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Does nothing unless some price includes the clicked detail, a price is chosen, and that
    /// price has a relationship entry. It also does nothing when the current price already includes
    /// the clicked detail.
    /// </summary>
    private void setCurChoosedPriceByPriceOptionDetailData(ServiceResponseProductPriceOptionDetailData priceOptionDetailData)
    {
        if (CanChoosed(priceOptionDetailData) && priceOptionDetailData != null
            && curChoosedPrice != null && allPriceRelationship != null
            && allPriceRelationship.ContainsKey(curChoosedPrice.ID))
        {
            List<int> priceOptionIDs = allPriceRelationship[curChoosedPrice.ID];

            if (!priceOptionIDs.Contains(priceOptionDetailData.ID))
            {
                List<ServiceResponseProductPriceOptionDetailData> currPriceOptionDetails = new List<ServiceResponseProductPriceOptionDetailData>();


                // Keeps the current price's choices from every other option and adds the clicked
                // detail, so only the clicked option changes. For example, current {red 11, size S
                // 21} plus clicked size L 22 gives {11, 22}.
                List<int> currPriceOptionDetailIDrs = new List<int>();
                foreach (var priceOptionDetail in mPriceOptionDetails)
                {
                    if (priceOptionIDs.Contains(priceOptionDetail.ID) && !currPriceOptionDetailIDrs.Contains(priceOptionDetail.ID) && priceOptionDetail.PriceOptionID != priceOptionDetailData.PriceOptionID)
                    {
                        currPriceOptionDetailIDrs.Add(priceOptionDetail.ID);
                        currPriceOptionDetails.Add(priceOptionDetail);
                    }
                }

                currPriceOptionDetails.Add(priceOptionDetailData);

                if (currPriceOptionDetails.Count > 0)
                {
                    bool haveRelity = true;
                    foreach (var priceID in allPriceRelationship.Keys)
                    {
                        haveRelity = true;
                        priceOptionIDs = allPriceRelationship[priceID];
                        foreach (var priceOptionDetail in currPriceOptionDetails)
                        {
                            if (!priceOptionIDs.Contains(priceOptionDetail.ID))
                            {
                                haveRelity = false;
                                break;
                            }
                        }
                        if (haveRelity)
                        {
                            curChoosedPrice = getPriceByID(priceID);
                            break;
                        }
                    }
                    // If no price holds the whole combination, the first price containing the
                    // clicked detail is chosen, and the other choices may change.
                    if (!haveRelity)
                    {
                        foreach (var priceID in allPriceRelationship.Keys)
                        {
                            priceOptionIDs = allPriceRelationship[priceID];
                            if (priceOptionIDs.Contains(priceOptionDetailData.ID))
                            {
                                curChoosedPrice = getPriceByID(priceID);
                                return;
                            }
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Linear search by ID, returning null when no price matches.
    /// </summary>
    private ServiceResponseProductPriceData getPriceByID(int id)
    {
        ServiceResponseProductPriceData priceData = null;
        foreach (var priceOption in mPrices)
        {
            if (priceOption.ID == id)
            {
                priceData = priceOption;
                break;
            }
        }
        return priceData;
    }
    /// <summary>
    /// True when any price includes the detail. It scans every price without stopping early.
    /// </summary>
    private bool CanChoosed(ServiceResponseProductPriceOptionDetailData BtnPriceOptionDetail)
    {
        bool isChoosed = false;
        foreach (var priceID in allPriceRelationship.Keys)
        {
            if (allPriceRelationship[priceID].Contains(BtnPriceOptionDetail.ID))
            {
                isChoosed = true;
            }
        }

        return isChoosed;
    }
    /// <summary>
    /// True only when the chosen price's relationship entry lists the detail ID.
    /// </summary>
    private bool isChoosed(ServiceResponseProductPriceOptionDetailData BtnPriceOptionDetail)
    {
        bool isChoosed = false;
        List<int> curPriceOptions = new List<int>();
        if (curChoosedPrice != null && allPriceRelationship != null && allPriceRelationship.ContainsKey(curChoosedPrice.ID))
        {
            curPriceOptions = allPriceRelationship[curChoosedPrice.ID];
            for (int i = 0; i < curPriceOptions.Count; i++)
            {
                if (BtnPriceOptionDetail.ID == curPriceOptions[i])
                {
                    isChoosed = true;
                    break;
                }
            }
        }

        return isChoosed;
    }
    /// <summary>
    /// Returns every price detail row of the given price, in list order.
    /// </summary>
    private List<ServiceResponseProductPriceDetailData> PriceDetailsByPrice(ServiceResponseProductPriceData tPrice)
    {
        List<ServiceResponseProductPriceDetailData> itemPriceDetails = new List<ServiceResponseProductPriceDetailData>();
        for (int i = 0; i < mPriceDetails.Count; i++)
        {
            if (tPrice.ID == mPriceDetails[i].PriceID)
            {
                itemPriceDetails.Add(mPriceDetails[i]);
            }
        }
        return itemPriceDetails;
    }
    /// <summary>
    /// Returns the matching option details in mPriceOptionDetails order, each object at most once.
    /// </summary>
    private List<ServiceResponseProductPriceOptionDetailData> PriceOptiondetailsByPriceOptiondetailIDs(List<int> PriceOptiondetailIDs)
    {
        List<ServiceResponseProductPriceOptionDetailData> itemPriceOptionDetails = new List<ServiceResponseProductPriceOptionDetailData>();
        for (int i = 0; i < mPriceOptionDetails.Count; i++)
        {
            for (int j = 0; j < PriceOptiondetailIDs.Count; j++)
            {
                if (PriceOptiondetailIDs[j] == mPriceOptionDetails[i].ID && !itemPriceOptionDetails.Contains(mPriceOptionDetails[i]))
                {
                    itemPriceOptionDetails.Add(mPriceOptionDetails[i]);
                }
            }
        }
        return itemPriceOptionDetails;
    }
    /// <summary>
    /// 根据价格表获取对应价格表里边的优惠详情
    /// </summary>
    /// <returns></returns>
    private List<ServiceResponseProductPriceOptionDetailData> ProductPriceOptionDetailsByPrice(ServiceResponseProductPriceData tPrice)
    {
        List<ServiceResponseProductPriceDetailData> itemPriceDetails = PriceDetailsByPrice(tPrice);//通过price，从价格详情表pricedetail里面查询，多个
        List<int> PriceOptiondetailIDs = new List<int>();
        for (int i = 0; i < itemPriceDetails.Count; i++)
        {
            PriceOptiondetailIDs.Add(itemPriceDetails[i].PriceOptionDetailID);
        }
        return PriceOptiondetailsByPriceOptiondetailIDs(PriceOptiondetailIDs);//根据pricedetail的信息，去查询更加详细的参数表里边的信息
    }
    /// <summary>
    /// Registers the panel as a popup and reads curProductID from JsonValue, falling back to
    /// parsing it as a bare RoomProductDto. It then fills the inputs. realSize must split into
    /// three "_" parts.
    /// </summary>
    private void Initialized()
    {

        IsPopup = true;
        UIBaseManger.AddPop(this);
        DoubleClickProduct json = JsonConvert.DeserializeObject<DoubleClickProduct>(JsonValue);
        if (json.RoomProduct == null)
        {
            var roomDto = JsonConvert.DeserializeObject<RoomProductDto>(JsonValue);
            json.RoomProduct = roomDto;
        }
        if (json.RoomProduct != null)
        {
            curProductID = json.RoomProduct.productID;
        }
        text.text = DCPType.RoomProduct.productID;
        var Parts = DCPType.RoomProduct.realSize.Split('_');
        lengthInput.text = Parts[0];
        widthInput.text = Parts[1];
        heightIput.text = Parts[2];
        // marginFloor is shown times ten with no decimals, so 7.5 shows as "75".
        disLandInput.text = string.Format("{0:F0}", DCPType.RoomProduct.marginFloor * 10);
        // Restores the mirror step from the stored flip, so the next mirror click continues from
        // it.
        EnumIndex = (int)Enum.Parse(typeof(MirrorEnum), "a" + DCPType.RoomProduct.FlipStatus);
        // Ratios are computed on open so the size lock works even before its toggle is switched.
        percentlw = float.Parse(lengthInput.text) / float.Parse(widthInput.text);
        percenthw = float.Parse(heightIput.text) / float.Parse(widthInput.text);
        percentlh = float.Parse(lengthInput.text) / float.Parse(heightIput.text);
    }
    private void RotationHandle(float angle)
    {
        ChangeType pt1 = new ChangeType();
        pt1.paramsAry.angle = angle;
        CombineMethod("rotation", pt1);
    }
    /// <summary>
    /// The method type joins the action and the suffix. For example, "rotation" becomes
    /// "rotation_3DProduct".
    /// </summary>
    private void CombineMethod(string method, ChangeType ctype, string exterions = "_3DProduct")
    {
        ctype.methodType = string.Format("{0}{1}", method, exterions);
        string json = JsonConvert.SerializeObject(ctype);
        CUserInterface.userInterface.fnModifyProduce3D(json);
    }
    /// <summary>
    /// Cached by every DCPType read and used by the height checks.
    /// </summary>
    private RoomProductDto product;
    private const string exterion = "_3DProduct";
    /// <summary>
    /// Length/width, height/width and length/height ratios used by the size lock.
    /// </summary>
    private float percentlw, percenthw, percentlh;
    /// <summary>
    /// 反序列化
    /// </summary>
    /// <returns></returns>
    public DoubleClickProduct DCPType
    {
        get
        {
            // Parses JsonValue again on every access, so each DCPType use rebuilds the object. It
            // then overwrites productID with curProductID.
            DoubleClickProduct json = JsonConvert.DeserializeObject<DoubleClickProduct>(JsonValue);
            if (json.RoomProduct == null)
            {
                var roomDto = JsonConvert.DeserializeObject<RoomProductDto>(JsonValue);
                json.RoomProduct = roomDto;
            }
            if (json.RoomProduct != null)
            {
                json.RoomProduct.productID = curProductID;
            }
            product = json.RoomProduct;
            return json;
        }
    }

    /// <summary>
    /// Destroys the children from last to first with DestroyImmediate, so they are gone before new
    /// option objects are added.
    /// </summary>
    private void DestroyChild()
    {
        StopCoroutine("LoadSprite");
        if (priceParent.childCount > 0)
        {
            for (int i = priceParent.childCount - 1; i >= 0; i--)
            {
                DestroyImmediate(priceParent.GetChild(i).gameObject);
            }
        }
    }
    /// <summary>
    /// Downloads the image. The sprite is set only when there is no error and both the texture and
    /// the target still exist. The sprite covers the whole texture with a centred pivot.
    /// </summary>
    IEnumerator LoadSprite(string url, Image image)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            Texture2D texture = www.texture;
            if (texture != null && image != null)
            {
                Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                image.sprite = sprite;
            }
        }
    }

    /// <summary>
    /// Stops the tracked downloads and both pending requests, and closes the accessory panel before
    /// the base close.
    /// </summary>
    public override void Close()
    {
        foreach (var itemCoroutine in Coroutines)
        {
            StopCoroutine(itemCoroutine);
        }
        Coroutines.Clear();
        if (returnDetial != null) StopCoroutine(returnDetial);
        if (returnGetProductParent != null) StopCoroutine(returnGetProductParent);
        assortPanelCtl.Close();
        base.Close();
    }
}
