/*
 * Provides a popup for editing a selected 3D light product. It fills size, margin and product
 * fields from the JSON in JsonValue. Each action (resize, nudge, rotate, delete) is sent to
 * CUserInterface.fnModifyProduce3D as serialized ChangeType JSON, with methodType set to the
 * action name plus a suffix. CType deserializes JsonValue on every read, so each handler edits a
 * fresh copy, and changes reach the host only through CombineMethod. Init wires the controls once;
 * Open resets the lock, refills inputs and ratios through Initialized, and selects the rotation
 * tab. While the lock toggle is on, length, width and height stay in proportion through three
 * stored ratios.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ClickCeilLightPanel : UIBase
{
    public Button closeBtn;
    public Text text;
    public Button sureBtn;

    public DragRotationProduct dragRotation;  //旋转滚动条

    public Button delBtn;   //删除按钮
    public Button editMatBtn;//编辑材质按钮
    public Button upBtn; //微调按钮   上
    public Button downBtn;//微调按钮 下
    public Button leftBtn;//微调按钮 左
    public Button rightBtn;//微调按钮 右

    public Toggle rotationTog;
    public Toggle orderTog;
    public Toggle fineTog;
    public Toggle assortTog;

    public AssortPanelCtl assortPanelCtl;

    public GameObject AssortNewTip;  //新品搭配提醒

    public Toggle lockToggle;
    /// <summary>
    /// Length divided by width, set in Initialized and when the lock turns on; for example, 1200 by
    /// 600 gives 2.
    /// </summary>
    private float percentlw;
    /// <summary>
    /// Height divided by width; for example, height 300 and width 600 give 0.5.
    /// </summary>
    private float percenthw;
    /// <summary>
    /// Length divided by height; for example, 1200 and 300 give 4.
    /// </summary>
    private float percentlh;
    public InputField lengthInput;
    public InputField widthInput;
    public InputField heightIput;
    public InputField disLandInput;

    public GameObject finePanel;
    public GameObject rotatePanel;
    public GameObject orderPanel;
    public GameObject ButtonPar;

    public int EnumIndex { get; private set; }

    public override void Init()
    {
        closeBtn.onClick.AddListener((() =>
        {
            Close();
        }));

        sureBtn.onClick.AddListener((() =>
        {
            // This is a fresh copy from JsonValue, so the edits below go out only in the JSON
            // built by CombineMethod.
            ChangeType ct = CType;

            // Each check must pass before any double.Parse below runs, so a false result ends the
            // click with nothing sent and the panel still open.
            if (!ZFTools.JudgeInput(lengthInput, 10, 9999999, "长")) return;
            if (!ZFTools.JudgeInput(heightIput, 10, 9999999, "高")) return;
            if (!ZFTools.JudgeInput(widthInput, 10, 999999, "宽")) return;
            if (!ZFTools.JudgeInput(disLandInput, 0, "离地高")) return;

            //点击照明高度和物品尺寸,发送的JSON

            ct.paramsAry.length = double.Parse(lengthInput.text);
            ct.paramsAry.height = double.Parse(heightIput.text);
            ct.paramsAry.width = double.Parse(widthInput.text);
            ct.paramsAry.margin = double.Parse(disLandInput.text);

            // This call passes its own suffix instead of the default, so the host receives
            // methodType "sure_ChangeLightScale".
            CombineMethod("sure", ct, "_ChangeLightScale");
            Close();
        }));

        upBtn.onClick.AddListener((() =>
        {
            FineTurning("up");
        }));

        downBtn.onClick.AddListener((() =>
        {
            FineTurning("down");
        }));

        leftBtn.onClick.AddListener((() =>
        {
            FineTurning("left");
        }));

        rightBtn.onClick.AddListener((() =>
        {
            FineTurning("right");
        }));

        // The child rotation slider found here replaces any assigned value, and each angle it
        // reports is sent through RotationHandle.
        dragRotation = transform.GetComponentInChildren<DragRotationProduct>();
        if (dragRotation != null)
            dragRotation.RotationAngleHandle += RotationHandle;

        delBtn.onClick.AddListener((() =>
        {
            // Delete sends an otherwise empty ChangeType, so methodType "delete_3DProduct" is the
            // only data that matters.
            CombineMethod("delete", new ChangeType());
            Close();
        }));

        editMatBtn.onClick.AddListener(delegate ()
        {
            CUserInterface.userInterface.fnEditMiniModelMaterial();
            Close();
        });
        //input
        lengthInput.onEndEdit.AddListener((a) =>
        {
            if (ZFTools.JudgeInput(lengthInput, 10, 9999999, "长"))
            {
                if (lockToggle.isOn)//锁定
                {
                    // While locked, width comes from length divided by percentlw and height from
                    // length divided by percentlh, each rounded and written with no decimals; for
                    // example, length 2400 with ratios 2 and 4 gives width 1200 and height 600.
                    var width = (float)(double.Parse(lengthInput.text) / percentlw); //除以 宽长比
                    widthInput.text = string.Format("{0:F0}", Mathf.Round(width));
                    var height = (float)(double.Parse(lengthInput.text) / percentlh);//除以 高长比
                    heightIput.text = string.Format("{0:F0}", Mathf.Round(height)); ;
                }
            }

        });

        widthInput.onEndEdit.AddListener((a) =>
        {
            if (ZFTools.JudgeInput(widthInput, 10, 9999999, "宽"))
            {
                if (lockToggle.isOn)//锁定
                {
                    // While locked, length is width times percentlw and height is width times
                    // percenthw; for example, width 500 with ratios 2 and 0.5 gives length 1000
                    // and height 250.
                    var length = (float)(double.Parse(widthInput.text) * percentlw); //乘以 宽长比
                    lengthInput.text = string.Format("{0:F0}", Mathf.Round(length));
                    var height = (float)(double.Parse(widthInput.text) * percenthw);//乘以 宽高比
                    heightIput.text = string.Format("{0:F0}", Mathf.Round(height)); ;
                }
            }

        });

        heightIput.onEndEdit.AddListener((a) =>
        {
            if (ZFTools.JudgeInput(heightIput, 10, 9999999, "高"))
            {
                if (lockToggle.isOn)//锁定
                {
                    // While locked, length is height times percentlh and width is height divided
                    // by percenthw; for example, height 300 with percentlh 4 and percenthw 0.5
                    // gives length 1200 and width 600.
                    var length = (float)(double.Parse(heightIput.text) * percentlh); //乘以 高长比
                    lengthInput.text = string.Format("{0:F0}", Mathf.Round(length));
                    var width = (float)(double.Parse(heightIput.text) / percenthw);//除以 高宽比
                    widthInput.text = string.Format("{0:F0}", Mathf.Round(width)); ;
                }
            }
        });

        // The margin is only validated; it never drives the other fields.
        disLandInput.onEndEdit.AddListener((a) =>
        {
            ZFTools.JudgeInput(disLandInput, 0, "离地高");
        });

        // The panel starts with only the order panel shown.
        rotatePanel.SetActive(false);
        finePanel.SetActive(false);
        orderPanel.SetActive(true);

        lockToggle.onValueChanged.AddListener(delegate (bool n)
        {
            if (n)
            {
                // Ratios are recomputed from the text on screen when the lock turns on, so the
                // proportions kept are the ones shown at that moment. If any box is empty, the
                // previous ratios stay.
                if (!string.IsNullOrEmpty(lengthInput.text) && !string.IsNullOrEmpty(heightIput.text) && !string.IsNullOrEmpty(widthInput.text))
                {
                    percentlw = float.Parse(lengthInput.text) / float.Parse(widthInput.text);
                    percenthw = float.Parse(heightIput.text) / float.Parse(widthInput.text);
                    percentlh = float.Parse(lengthInput.text) / float.Parse(heightIput.text);
                }

            }
        });

        // Each tab handler acts only when its toggle turns on and then shows exactly one of the
        // three sub-panels.
        orderTog.onValueChanged.AddListener((n) =>
        {
            if (n)
            {
                rotatePanel.SetActive(false);
                finePanel.SetActive(false);
                orderPanel.SetActive(true);
                ButtonPar.SetActive(true);
                orderTog.isOn = true;
            }
        });

        rotationTog.onValueChanged.AddListener((n) =>
        {
            if (n)
            {
                rotatePanel.SetActive(true);
                finePanel.SetActive(false);
                orderPanel.SetActive(false);
                ButtonPar.SetActive(true);
            }
        });

        fineTog.onValueChanged.AddListener(delegate (bool n)
        {
            if (n)
            {
                orderPanel.SetActive(false);
                rotatePanel.SetActive(false);
                finePanel.SetActive(true);
                ButtonPar.SetActive(true);
            }
        });

        assortTog.onValueChanged.AddListener(delegate (bool n)
        {
            if (n)
            {
                orderPanel.SetActive(false);
                rotatePanel.SetActive(false);
                finePanel.SetActive(false);
                // Unlike the other tabs, the assort tab also hides ButtonPar, leaving all three
                // sub-panels and the button bar hidden.
                ButtonPar.SetActive(false);
            }
        });

        if (assortPanelCtl != null)
        {
            assortPanelCtl.Init();
        }

    }

    /// <summary>
    /// Sends the direction word ("up", "down", "left" or "right") in changeType on a copy of the
    /// current data, as methodType "finetuning_3DProduct".
    /// </summary>
    void FineTurning(string dir)
    {
        ChangeType ct = CType;
        ct.paramsAry.changeType = dir;

        //切换成点击构件的方法为点击照明的方法
        //不能通用，产品的微调方法和点击构件的方法不通用

        CombineMethod("finetuning", ct, exterion);
    }

    void Mirror(string value)
    {
        ChangeType ct = CType;
        ct.paramsAry.MirrorValue = value;
        CombineMethod("mirror", ct, exterion);
    }

    /// <summary>
    /// Each opening starts unlocked, so the ratios come from the loaded sizes in Initialized.
    /// Setting rotationTog shows the rotation panel through its handler only if the toggle was off.
    /// </summary>
    public override void Open(string str)
    {
        base.Open(str);
        lockToggle.isOn = false;
        Initialized();
        rotationTog.isOn = true;

        //根据是否是极简模式显示模型材质按钮
        editMatBtn.gameObject.SetActive(CType.paramsAry.isMiniVersion);


        // productID must be integer text; it feeds both the assort controller and the product
        // lookup below.
        assortPanelCtl.ProductID = int.Parse(CType.paramsAry.productID);
        AssortNewTip.SetActive(false);

        List<int> ids = new List<int>() { int.Parse(CType.paramsAry.productID) };
        var pc = PCDatabase.pcDatabase.GetProduct(ids);

        // The new-assortment tip appears only when the lookup returns a product whose company id
        // is in CustomerExtraCompanyIDs; otherwise it stays hidden.
        if (pc != null && pc.Count >= 1 && DrawRoomScript.drawRoomScript.CustomerExtraCompanyIDs.Contains(pc[0].ProductCompanyID))
        {
            AssortNewTip.SetActive(true);
        }

    }

    /// <summary>
    /// Registers the panel as a popup and writes the sizes with no decimals. It derives the ratios
    /// from the unrounded loaded values; for example, 1200, 600 and 300 give percentlw 2, percenthw
    /// 0.5 and percentlh 4.
    /// </summary>
    void Initialized()
    {
        IsPopup = true;
        UIBaseManger.AddPop(this);
        text.text = CType.paramsAry.productID;
        lengthInput.text = CType.paramsAry.length.ToString("F0");
        widthInput.text = CType.paramsAry.width.ToString("F0");
        heightIput.text = CType.paramsAry.height.ToString("F0");
        disLandInput.text = string.Format("{0:F0}", CType.paramsAry.margin);

        percentlw = (float)CType.paramsAry.length / (float)CType.paramsAry.width;
        percenthw = (float)CType.paramsAry.height / (float)CType.paramsAry.width;
        percentlh = (float)CType.paramsAry.length / (float)CType.paramsAry.height;
    }

    /// <summary>
    /// Builds a new ChangeType carrying only the angle, not a copy of the current product data.
    /// </summary>
    void RotationHandle(float angle)
    {
        ChangeType ct = new ChangeType();
        ct.paramsAry.angle = angle;
        CombineMethod("rotation", ct, exterion);
    }

    const string exterion = "_3DProduct";

    /// <summary>
    /// Sets methodType to method plus suffix, serializes the whole ChangeType and passes the JSON
    /// to fnModifyProduce3D. The parameter's default equals the class constant it shadows.
    /// </summary>
    void CombineMethod(string method, ChangeType ctype, string exterion = "_3DProduct")
    {
        ctype.methodType = method + exterion;
        string jsonValue = JsonConvert.SerializeObject(ctype);
        CUserInterface.userInterface.fnModifyProduce3D(jsonValue);
    }


    /// <summary>
    /// Deserializes again on each access, so a change made to one returned object is never seen by
    /// a later read.
    /// </summary>
    public ChangeType CType
    {
        get
        {
            return JsonConvert.DeserializeObject<ChangeType>(JsonValue);
        }
    }
    /// <summary>
    /// The assort controller is closed before the panel itself.
    /// </summary>
    public override void Close()
    {
        assortPanelCtl.Close();

        base.Close();

    }
}
