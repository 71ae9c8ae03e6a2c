/*
 * Edits a placed 2D product from a popup: size and floor-height fields with an optional ratio
 * lock, nudge, rotation and mirror controls, copy, delete and favorite buttons, and links to chair
 * placement. Open fills the fields from the product JSON. Online, it also requests prices and
 * stores them in the local database before loading the favorite state. Offline on iPad, it loads
 * the favorite state directly. Every edit becomes a ChangeType whose method name gets the
 * "_2DProduct" suffix and is sent as JSON to CUserInterface.fnModifyProduce2D. The rotate, move
 * and order sub-panels are switched by toggles, and only one of them is shown at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using System.Collections.Generic;
using System;
using System.Text;

public class HouseClickMessagePanel : UIBase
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
    public Button ChairArrayBtn;

    public Button upBtn;
    public Button downBtn;
    public Button leftBtn;
    public Button rightBtn;
    public Button minusNinetyBtn;
    public Button zeroBtn;
    public Button hEightdegressBtn;
    public Button nineDegressBtn;

    public Toggle rotaToggle;

    public Toggle moveToggle;

    public AssortPanelCtl assortPanelCtl;

    public GameObject AssortNewTip;


    public InputField lengthInput;
    public InputField widthInput;
    public InputField heightIput;
    public InputField disLandInput;

    public GameObject orderPanel;

    public GameObject finePanel;

    public GameObject rotatePanel;

    public Transform parent;

    public Sprite unFavrioutSprite;

    public Sprite favrioutSprite;

    private Image favSprtie;

    /// <summary>
    /// Looks up the child "Image" of the favorite button once and caches it, or returns null when
    /// there is no button.
    /// </summary>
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
                // ReSharper disable once PossibleNullReferenceException
                favSprtie = favroiteBtn.transform.Find("Image").GetComponent<Image>();
            }
            return favSprtie;
        }
    }
    private Vector3 showimageVec = new Vector3(-330, -97, 0f);

    public Toggle lockTogle;

    /// <summary>
    /// Ratios saved when the lock is switched on: length to width, height to width, and length to
    /// height.
    /// </summary>
    float percentlw = 0f;

    float percenthw = 0f;

    float percentlh = 0f;

    float percent = 0;

    private bool favrioutSate;

    private const string exterion = "_2DProduct";

    public bool FavrioutState
    {
        get { return favrioutSate; }

        // Assigning the current value does nothing. Otherwise the service call gets the product ID
        // and the new value. The icon changes only if the callback reports success, but the stored
        // flag is updated at once either way.
        private set {
            if (value == favrioutSate)
            {
                return;
            }
            ZFTools.SetFavrioutState(int.Parse(DCPType.RoomProduct.productID),value, (state) => {
                if (state)
                {
                    if (ChangeFavrioutSprite!=null)
                    ChangeFavrioutSprite.sprite = value ? favrioutSprite : unFavrioutSprite;
                } },1);
            favrioutSate = value;
        }
    }

    public int EnumIndex { get; private set; }

    public override void Init()
    {
        this.IsPopup = true;
        closeBtn.onClick.AddListener(()=> { Close(); });
        sureBtn.onClick.AddListener(() => {
            ChangeType ctype = new ChangeType();
            // The floor height only has a lower bound of 0. Confirming sends the current mirror
            // status with the new size.
            if (!ZFTools.JudgeInput(lengthInput, 10, 100000000, "长") || !ZFTools.JudgeInput(heightIput, 10, 100000000, "高") || !ZFTools.JudgeInput(widthInput, 10, 100000000, "宽") || !ZFTools.JudgeInput(disLandInput, 0, "离地高"))
            {
                return;
            }
            ctype.paramsAry.length = double.Parse(lengthInput.text);
            ctype.paramsAry.height = double.Parse(heightIput.text);
            ctype.paramsAry.width = double.Parse(widthInput.text);
            ctype.paramsAry.margin = double.Parse(disLandInput.text);
            if (ctype.paramsAry.margin<0)
            {
                ctype.paramsAry.margin = 0;
            }
            ctype.paramsAry.MirrorValue = DCPType.FlipStatus;
            CombineMethod("sure", ctype);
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

        dragRotation= GetComponentInChildren<DragRotationProduct>();
        if (dragRotation!=null)
        {
            dragRotation.RotationAngleHandle += RotationHandle;
        }
        delBtn.onClick.AddListener(()=> {
            CombineMethod("delete", new ChangeType());
            Close();
        });
        copyBtn.onClick.AddListener(() =>
        {
            CombineMethod("copy", new ChangeType());
        });
        mirrorBtn.onClick.AddListener(() =>
        {
            EnumIndex++;
            // Steps to the next of four mirror states, wrapping from 3 back to 0. The enum name
            // without its first character is the flip status, which matches how Initialized parses
            // "a" plus the status back into EnumIndex.
            MirrorEnum item = (MirrorEnum)(EnumIndex % 4);
            string value = item.ToString();
            string flipStatus = value.Substring(1, value.Length - 1);
            Mirror(flipStatus);
        });

        favroiteBtn.onClick.AddListener(() =>
        {
            FavrioutState = !FavrioutState;
        });

        lockTogle.onValueChanged.AddListener((n) =>
        {
            if (n)
            {
                // The ratios are taken only when all three size fields have text. If any is empty,
                // the ratios from the last lock stay in use.
                if(!string.IsNullOrEmpty(lengthInput.text)&& !string.IsNullOrEmpty(heightIput.text)&& !string.IsNullOrEmpty(widthInput.text))
                {
                    // For example, length 200, width 100 and height 50 give ratios of 2, 0.5 and
                    // 4.
                    percentlw = float.Parse(lengthInput.text) / float.Parse(widthInput.text);

                    percenthw = float.Parse(heightIput.text) / float.Parse(widthInput.text);

                    percentlh = float.Parse(lengthInput.text) / float.Parse(heightIput.text);
                }
                
            }
        });

        lengthInput.onValueChanged.AddListener((a) =>
        {
            // Only the focused field drives the others, so text written by code into the other
            // fields does not start another update. With the ratios above, typing length 300 sets
            // width 300/2 = 150 and height 300/4 = 75.
            if(lockTogle.isOn&&lengthInput.isFocused && !string.IsNullOrEmpty(lengthInput.text))
            {
                widthInput.text = (float.Parse(lengthInput.text) / percentlw).ToString("F0");
                heightIput.text = (float.Parse(lengthInput.text)/percentlh).ToString("F0");
            }
        });

        widthInput.onValueChanged.AddListener((a) =>
        {
            if (lockTogle.isOn && widthInput.isFocused && !string.IsNullOrEmpty(widthInput.text))
            {

                // Width times the length/width ratio gives length, and width times the
                // height/width ratio gives height.
                lengthInput.text = (float.Parse(widthInput.text)* percentlw).ToString("F0");
                heightIput.text = (float.Parse(widthInput.text)*percenthw).ToString("F0");
            }
        });

        heightIput.onValueChanged.AddListener((a) =>
        {
            if (lockTogle.isOn && heightIput.isFocused && !string.IsNullOrEmpty(heightIput.text))
            {
                // Height divided by the height/width ratio gives width, and height times the
                // length/height ratio gives length.
                widthInput.text =(float.Parse(heightIput.text)/ percenthw).ToString("F0");
                lengthInput.text = (float.Parse(heightIput.text)*percentlh).ToString("F0");
            }
        });


        // Leaving a field only checks its range and shows feedback; nothing is sent until confirm.
        lengthInput.onEndEdit.AddListener((a) =>
        {
            ZFTools.JudgeInput(lengthInput, 10, 9999999, "长");
        });

        widthInput.onEndEdit.AddListener((a) =>
        {
            ZFTools.JudgeInput(widthInput, 10, 9999999, "宽");
        });

        heightIput.onEndEdit.AddListener((a) =>
        {
            ZFTools.JudgeInput(heightIput, 10, 9999999, "高");
        });

        disLandInput.onEndEdit.AddListener((a) =>
        {
            ZFTools.JudgeInput(disLandInput, 0, "离地高");
        });

        putChiarBtn.onClick.AddListener(() =>
        {
            // The chair panel is given the product size before this panel closes and the
            // surrounding data is requested, and only then is the chair panel opened.
            UIBaseManger.GetWindow<PutTheChairPanel>().SetSize(DCPType.RoomProduct);
            Close();
            CUserInterface.userInterface.fnGetCurrentAroundData("开始摆椅子");
            UIBaseManger.GetWindow<PutTheChairPanel>().Open("");
        });

        ChairArrayBtn.onClick.AddListener(() =>
        {
            UIBaseManger.GetWindow<ChairArrayPanel>().Open("");
            Close();
        });

        rotaToggle.onValueChanged.AddListener((n) =>
        {
            if (n)
            {
                InitGameState();
                // Turning the toggle on shows the rotate sub-panel. The toggle is then set on
                // again, so it stays selected after InitGameState.
                rotaToggle.isOn = true;
            }
        });

        moveToggle.onValueChanged.AddListener((n) =>
        {
            if (n)
            {
                orderPanel.SetActive(false);
                rotatePanel.SetActive(false);
                finePanel.SetActive(true);
            }
        });

        // The fixed-angle buttons call the same handler as drag rotation, so the angle goes out
        // with the current size, margin and mirror status.
        minusNinetyBtn.onClick.AddListener(()=> { RotationHandle(270f); });
        zeroBtn.onClick.AddListener(()=> { RotationHandle(0); });
        hEightdegressBtn.onClick.AddListener(()=> { RotationHandle(180); });
        nineDegressBtn.onClick.AddListener(()=> { RotationHandle(90); });
        // The rotate sub-panel is shown by default after setup.
        InitGameState();
        if (assortPanelCtl!=null)
        {
            assortPanelCtl.Init();
        }
    }

    void InitGameState()
    {
        orderPanel.SetActive(false );
        rotatePanel.SetActive(true);
        finePanel.SetActive(false);
    }

    /// <summary>
    /// 微调家具的位置
    /// </summary>
    void FineTurning(string dir)
    {
        ChangeType ctype = new ChangeType();
        ctype.paramsAry.changeType = dir;
        // A nudge sends only its direction and the product's mirror status.
        ctype.paramsAry.MirrorValue = DCPType.RoomProduct.FlipStatus;
        CombineMethod("finetuning", ctype);
    }

    void Mirror(string value)
    {
        ChangeType ctype = new ChangeType();
        ctype.paramsAry.MirrorValue = value;
        CombineMethod("mirror", ctype);
    }

    public override void Open(string str)
    {
        base.Open(str);
        // The lock is cleared on each open, so ratios from the previous product are not applied to
        // the new fields.
        lockTogle.isOn = false;
        Initialized();
        // Offline on an iPad, prices are not requested. The favorite state is read directly, and
        // codes 1 and 2 both count as not favorite.
        if (ShareMethods.curDeviceType == MyDeviceType.iPad && !ZFTools.IsConnectInternet())
        {
            ZFTools.GetProductFavrioutState(DCPType.RoomProduct.productID,
                (n) => {
                    bool state = false;
                    switch (n) {
                        case 0: state = true; break;
                        case 1: state = false; break;
                        case 2: state = false; break;
                    }
                    if (ChangeFavrioutSprite != null)
                    {
                        ChangeFavrioutSprite.sprite = state ? favrioutSprite : unFavrioutSprite;
                    }
                    favrioutSate = state;
                });
            // Invoking the listener brings back the rotate sub-panel as the starting view.
            rotaToggle.onValueChanged.Invoke(true);
        }
        else
        {
            // Online, the panel's own argument is deserialized, and the price request is sent even
            // when the ID list is empty after the warning tip.
            DoubleClickProduct product = JsonConvert.DeserializeObject<DoubleClickProduct>(str);
            List<string> productIds = new List<string>();
            if (!string.IsNullOrEmpty(product.RoomProduct.productID))
            {
                productIds.Add(product.RoomProduct.productID);
            }
            else
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae("产品价格数据加载失败,请重新尝试", 2.5f);
            }
            UnityToService.unityToService.personGetProductPricesService(productIds, ZFTools.GetCustomerID(), GetProductPricesSuccessCallback, GetProductPricesFailCallback);
        }

        string categoryId = DCPType.RoomProduct.categoryID.ToString();
        // The put-chair button is shown only when the product's category is one of the drawing
        // script's around-table categories.
        if (!string.IsNullOrEmpty(categoryId) && DrawRoomScript.drawRoomScript != null && DrawRoomScript.drawRoomScript.aroundTableCategorys != null && DrawRoomScript.drawRoomScript.aroundTableCategorys.Contains(categoryId))
        {
            putChiarBtn.gameObject.SetActive(true);
        }
        else
        {
            putChiarBtn.gameObject.SetActive(false);
        }
        assortPanelCtl.ProductID = int.Parse(DCPType.RoomProduct.productID);
        ChangeAssortPlanelStates();
    }

    public void GetProductPricesSuccessCallback(string str, string userInfoStr = "")
    {
        // Only the first product in the response is used. Each of its four price lists is written
        // to the local database only if it has entries.
        GetProductDetailsResponseData response = JsonConvert.DeserializeObject<GetProductDetailsResponseData>(str);
        if (response.IsOperationSuccess)
        {
            int id = 0;
            if (response.Result.Products != null && response.Result.Products.Count > 0)
            {
                id = response.Result.Products[0].ID;

                int categoryId = response.Result.Products[0].CategoryID;

                List<ServiceResponseProductPriceData> productPriceDatas = response.Result.Products[0].Prices;

                List<ServiceResponseProductPriceDetailData> productDetailDatas = response.Result.Products[0].PriceDetails;

                List<ServiceResponseProductPriceOptionData> productOptionDatas = response.Result.Products[0].PriceOptions;

                List<ServiceResponseProductPriceOptionDetailData> productOptionDetailDatas = response.Result.Products[0].PriceOptionDetails;

                if (productPriceDatas != null && productPriceDatas.Count > 0)
                {
                    PCDatabase.pcDatabase.insertProductPricesByData(productPriceDatas, id, false);
                }

                if (productDetailDatas != null && productDetailDatas.Count > 0)
                {
                    PCDatabase.pcDatabase.insertProductPriceDetailsByData(productDetailDatas, id, false);
                }

                if (productOptionDatas != null && productOptionDatas.Count > 0)
                {
                    PCDatabase.pcDatabase.insertProductPriceOptionsByData(productOptionDatas, id, false);
                }

                if (productOptionDetailDatas != null && productOptionDetailDatas.Count > 0)
                {
                    PCDatabase.pcDatabase.insertProductPriceOptionDetailsByData(productOptionDetailDatas, id, false);
                }

                // Code 0 means favorite and 1 means not favorite. Code 2 returns without changing
                // the icon or the flag.
                ZFTools.GetProductFavrioutState(id.ToString(),
                    (n) => {
                    bool state=false;
                    switch (n) {
                        case 0: state = true; break;
                        case 1: state = false; break;
                        case 2:return; 
                    }
                        if (ChangeFavrioutSprite!=null)
                        {
                            ChangeFavrioutSprite.sprite = state ? favrioutSprite : unFavrioutSprite;
                        }
                        favrioutSate = state;
                    });

                // The rotate view is shown only after a successful response with at least one
                // product.
                rotaToggle.onValueChanged.Invoke(true);
            }
            else
            {
                // An empty product list or a failed operation shows an error toast and sends the
                // same error text, followed by the raw response, to the server log.
                StringBuilder strb = new StringBuilder();
                strb.Append("C4006: ");
                strb.Append("返回的产品数组为空");

                string error = strb.ToString();

                CSencesController.Instance.fnNewAlertCommonToast3DToIOS(error, 0);

                SendLogToServerRequest request = new SendLogToServerRequest();

                request.MethodName = "GetProductPricesSuccessCallback";

                request.StartTime = DateTime.Now;

                request.Parameters = error + str;

                UnityToService.unityToService.SendLogToServer(request, SendLogToServerSuccessCallback, SendLogToServerFailCallback);
            }
        }
        else
        {
            StringBuilder strb = new StringBuilder();
            strb.Append("C4005: ");
            strb.Append("产品价格API数据调取错误");

            string error = strb.ToString();

            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(error, 0);

            SendLogToServerRequest request = new SendLogToServerRequest();

            request.MethodName = "GetProductPricesSuccessCallback";

            request.StartTime = DateTime.Now;

            request.Parameters = error + str;

            UnityToService.unityToService.SendLogToServer(request, SendLogToServerSuccessCallback, SendLogToServerFailCallback);
        }
    }

    public void GetProductPricesFailCallback(string str, string userInfoStr = "")
    {

        // A failed price request only calls fnSetLoading with "0".
        CUserInterface.fnSetLoading("0");
    }

    void SendLogToServerSuccessCallback(string callBackStr, string userInfoStr = "")
    {

    }

    void SendLogToServerFailCallback(string callBackStr, string userInfoStr = "")
    {

    }

    void ProductCallBack(bool state, GetProductDetailsResponseData data)
    {
        if (state && data.IsOperationSuccess)
        {
            // Reads the favorite flag from the first product. An unsuccessful result only shows a
            // toast.
            favrioutSate = data.Result.Products[0].IsCustomerFavorite;
        }
        else
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("没有获取到当前家具的收藏状态", 0);
        }
    }

    private void ChangeAssortPlanelStates()
    {
        AssortNewTip.SetActive(false);

        int productid = int.Parse(DCPType.RoomProduct.productID);
        List<int> productids = new List<int>();
        productids.Add(productid);
        List<ServiceResponseProductData> products = PCDatabase.pcDatabase.GetProduct(productids);
        // The new-assortment tip is shown only if the product is in the local database and its
        // company ID is in the customer's extra company list.
        if (products != null && products.Count >= 1 && DrawRoomScript.drawRoomScript.CustomerExtraCompanyIDs.Contains(products[0].ProductCompanyID))
        {
            AssortNewTip.SetActive(true);
        }
    }

    public override void Close()
    {
        base.Close();
        // The assortment panel is closed along with this one, and the put-chair button is hidden
        // until Open decides again.
        assortPanelCtl.Close();
        putChiarBtn.gameObject.SetActive(false);
    }

    void Initialized()
    {
        UIBaseManger.AddPop(this);

        text.text = DCPType.RoomProduct.productID;
        // realSize holds length, width and height separated by underscores. Each part is also
        // parsed into a default that RotationHandle falls back on when its field is empty or
        // cannot be parsed.
        string[] productSize = DCPType.RoomProduct.realSize.Split('_');
        lengthInput.text = productSize[0];
        double.TryParse( lengthInput.text, out defL);
        widthInput.text = productSize[1];
        double.TryParse(widthInput.text, out defW);
        heightIput.text = productSize[2];
        double.TryParse(heightIput.text, out defH);
        // Builds the enum name by putting "a" in front of the flip status and keeps its numeric
        // value as the starting point for the mirror cycle.
        EnumIndex = (int)Enum.Parse(typeof(MirrorEnum), string.Format("a{0}",DCPType.RoomProduct.FlipStatus));
        // The floor margin is multiplied by 10 and shown with no decimals, so 12.34 appears as
        // "123".
        disLandInput.text = string.Format("{0:F0}", DCPType.RoomProduct.marginFloor *10);
        double.TryParse(disLandInput.text, out defM);
    }
    double defL,defW,defH,defM;

    /// <summary>
    /// Each of the four values comes from its field if that field parses, or else from the value
    /// loaded at open. Rotating therefore never sends an empty size while a field is being edited.
    /// </summary>
    void RotationHandle(float angle)
    {
        ChangeType ctype = new ChangeType();

        ctype.paramsAry.angle = angle;

        double temp=0;
        if (lengthInput != null && !string.IsNullOrEmpty(lengthInput.text)&&double.TryParse(lengthInput.text,out temp))
        {
            ctype.paramsAry.length =temp;
        }
        else
        {
            ctype.paramsAry.length = defL;
        }
        double temp1 = 0;
        double temp2 = 0;
        if (widthInput != null && !string.IsNullOrEmpty(widthInput.text) && double.TryParse(widthInput.text,out temp2))
        {
            ctype.paramsAry.width = temp2;
        }
        else
        {
            ctype.paramsAry.width = defW;
        }
        if (heightIput != null && !string.IsNullOrEmpty(heightIput.text) && double.TryParse(heightIput.text, out temp1))
        {
            ctype.paramsAry.height = temp1;
        }
        else
        {
            ctype.paramsAry.height = defH;
        }
        double temp3 = 0;

        if (disLandInput != null && !string.IsNullOrEmpty(disLandInput.text) && double.TryParse(disLandInput.text, out temp3))
        {
            ctype.paramsAry.margin = temp3;
        }
        else
        {
            ctype.paramsAry.margin = defM;
        }

        ctype.paramsAry.MirrorValue = DCPType.FlipStatus;
        CombineMethod("rotation", ctype);
    }

    void CombineMethod(string method, ChangeType ctype)
    {
        // Every action gets the same suffix, so "rotation" is sent as "rotation_2DProduct".
        ctype.methodType = string.Format("{0}{1}", method, exterion);
        string json = JsonConvert.SerializeObject(ctype);

        CUserInterface.userInterface.fnModifyProduce2D(json);
    }

    private DoubleClickProduct DCPType
    {
        // JsonValue is deserialized again on every read, so each access returns a new object and
        // changes made to it are not kept.
        get
        {
            return JsonConvert.DeserializeObject<DoubleClickProduct>(JsonValue);
        }
    }
}
