/*
 * Edits a chair arrangement as either an arc or a circle. Each slider is mirrored in an input box,
 * and every change is pushed to CUserInterface as JSON so the arrangement updates live. Open
 * passes the incoming string to CUserInterface to ask for ranges, and GetChairArrayRangeBack
 * applies the ranges it receives, plus any saved settings, to the controls. CommitData serialises
 * the current control state for fnSetChairArray, SureBtn sends the same state to fnSureChairArray,
 * and the overridden Close calls fnCancelChairArray. Circle diameter mode swaps the number and
 * spacing slider maxima between two stored pairs.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

//椅子设置面板
public class ChairArrayPanel : UIBase
{
    public Button CloseBtn;
    public Button SureBtn;

    public Toggle ArcToggle, CircleToggle;
    public Transform ArcTrans, CircleTrans;

    //弧形
    public Slider ArcNumSlider;  //椅子数量
    public InputField ArcNumInput;
    public Slider ArcSpaceSlider; //间隔
    public InputField ArcSpaceInput;
    public Slider ArcRadianSlider;  //弧度
    public InputField ArcRadianInput;
    /// <summary>
    /// Orientation sent with every message; the direction toggles set it to "up", "down", "left" or
    /// "right".
    /// </summary>
    public string Direction = "right";

    public Toggle UpTog, DownTog, LeftTog, RightTog;   //方位

    //圆形
    public Toggle CircleDiamSelectTog;
    public InputField CircleDiamInput;   //直径
    public Slider CircleNumSlider;     //椅子数量
    public InputField CircleNumInput;
    public Slider CircleSpaceSlider;  //间隔
    public InputField CircleSpaceInput;

    /// <summary>
    /// Bounds for the typed diameter, both taken from the range message.
    /// </summary>
    public int CirOriginMinDiam;     //补偿前最小值
    public int CirOriginMaxDiam;     //补偿前最大值

    /// <summary>
    /// Circle slider maxima used while diameter mode is off; CirDiamMaxNum and CirDiamMaxSpace are
    /// the pair used while it is on.
    /// </summary>
    public int CirOriginMaxNum;   //补偿前最大值
    public int CirOriginMaxSpace; //补偿前间隔最大值

    public int CirDiamMaxNum;  //补偿后最大值
    public int CirDiamMaxSpace; //补偿后间隔最大值

    public string jsonstr;
    public override void Init()
    {
        CloseBtn.onClick.AddListener(() =>
        {
            Close();
        });

        SureBtn.onClick.AddListener(() =>
       {
           // Confirm builds the same message as CommitData but without ChangeCirType. Diameter
           // text that doesn't parse is sent as 0.
           ChairArrayMessage msg = new ChairArrayMessage();
           msg.IsArc = ArcToggle.isOn;
           msg.ArcNum = (int)ArcNumSlider.value;
           msg.ArcSpace = (int)ArcSpaceSlider.value;
           msg.ArcRadian = (int)ArcRadianSlider.value;
           msg.CirNum = (int)CircleNumSlider.value;
           msg.CirSpace = (int)CircleSpaceSlider.value;
           int diam = 0;
           int.TryParse(CircleDiamInput.text, out diam);
           msg.CirDiam = diam;
           msg.OpenCirDiam = CircleDiamSelectTog.isOn;
           msg.Direction = Direction;
           string s = JsonConvert.SerializeObject(msg);
           CUserInterface.userInterface.fnSureChairArray(s);
           // base.Close is called directly, so the override's fnCancelChairArray call is skipped
           // when the arrangement is confirmed.
           base.Close();
       });

        ArcToggle.onValueChanged.AddListener((a) =>
        {
            // Mode and direction toggles commit only when turned on; turning one off sends
            // nothing.
            if (ArcToggle.isOn)
            {
                CommitData();
            }
        });
        CircleToggle.onValueChanged.AddListener((a) =>
       {
           if (CircleToggle.isOn)
           {
               CommitData();
           }
       });

        // 方位
        UpTog.onValueChanged.AddListener((a) =>
        {
            if (UpTog.isOn)
            {
                Direction = "up";
                CommitData();
            }
        });
        DownTog.onValueChanged.AddListener((a) =>
       {
           if (DownTog.isOn)
           {
               Direction = "down";
               CommitData();
           }
       });
        LeftTog.onValueChanged.AddListener((a) =>
        {
            if (LeftTog.isOn)
            {
                Direction = "left";
                CommitData();
            }
        });
        RightTog.onValueChanged.AddListener((a) =>
        {
            if (RightTog.isOn)
            {
                Direction = "right";
                CommitData();
            }
        });

        //弧形参数
        ArcNumSlider.onValueChanged.AddListener((a) =>
        {
            // Each slider writes its value into its input and commits. Each input's end of edit
            // goes through editEnd, which sets the slider and so triggers this listener.
            ArcNumInput.text = ArcNumSlider.value.ToString();
            CommitData();
        });
        ArcNumInput.onEndEdit.AddListener((a) =>
        {
            editEnd(ArcNumInput, ArcNumSlider);
        });

        ArcSpaceSlider.onValueChanged.AddListener((a) =>
        {
            ArcSpaceInput.text = ArcSpaceSlider.value.ToString();
            CommitData();
        });
        ArcSpaceInput.onEndEdit.AddListener((a) =>
       {
           editEnd(ArcSpaceInput, ArcSpaceSlider);
       });

        ArcRadianSlider.onValueChanged.AddListener((a) =>
        {
            ArcRadianInput.text = ArcRadianSlider.value.ToString();
            CommitData();
        });
        ArcRadianInput.onEndEdit.AddListener((a) =>
        {
            editEnd(ArcRadianInput, ArcRadianSlider);
        });

        //圆形参数
        CircleDiamSelectTog.onValueChanged.AddListener((a) =>
        {
            // Diameter mode shows the diameter input and switches the number and spacing maxima to
            // the diameter-mode pair. Turning it off restores the original pair.
            if (CircleDiamSelectTog.isOn)
            {
                CircleDiamInput.gameObject.SetActive(true);
                CircleNumSlider.maxValue = CirDiamMaxNum;
                CircleSpaceSlider.maxValue = CirDiamMaxSpace;
            }
            else
            {
                CircleDiamInput.gameObject.SetActive(false);
                CircleNumSlider.maxValue = CirOriginMaxNum;
                CircleSpaceSlider.maxValue = CirOriginMaxSpace;
            }
        });
        CircleDiamInput.onEndEdit.AddListener((a) =>
        {
            int diam = 0;
            // Text that doesn't parse becomes 0 and is clamped like any other value. With bounds
            // 100–500, "50" or "abc" becomes 100 and "600" becomes 500, each with a tip. The
            // clamped value is then written back and committed with ChangeCirType 0.
            int.TryParse(CircleDiamInput.text, out diam);
            if (diam < CirOriginMinDiam)
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(string.Format("请输入{0}-{1}范围内的数字", CirOriginMinDiam, CirOriginMaxDiam), 2.5f);
                diam = CirOriginMinDiam;
            }
            if (diam > CirOriginMaxDiam)
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(string.Format("请输入{0}-{1}范围内的数字", CirOriginMinDiam, CirOriginMaxDiam), 2.5f);
                diam = CirOriginMaxDiam;
            }
            CircleDiamInput.text = diam.ToString();
            CommitData(0);
        });

        CircleNumSlider.onValueChanged.AddListener((a) =>
        {
            CircleNumInput.text = CircleNumSlider.value.ToString();
            // Number changes are committed with ChangeCirType 1, while spacing changes use the
            // default of 2.
            CommitData(1);
        });
        CircleNumInput.onEndEdit.AddListener((a) =>
        {
            editEnd(CircleNumInput, CircleNumSlider);
        });

        CircleSpaceSlider.onValueChanged.AddListener((a) =>
        {
            CircleSpaceInput.text = CircleSpaceSlider.value.ToString();
            CommitData();
        });
        CircleSpaceInput.onEndEdit.AddListener((a) =>
        {
            editEnd(CircleSpaceInput, CircleSpaceSlider);
        });
    }

    /*
     * 输入框编辑结束
     */
    private void editEnd(InputField field, Slider slider)
    {
        // Checks a typed value against its slider's range and moves the slider, whose listener
        // then updates the text and commits.
        if (field == null || slider == null)
        {
            return;
        }
        // An empty input is refilled from the slider, and nothing is committed.
        if (string.IsNullOrEmpty(field.text))
        {
            field.text = slider.value.ToString();
            return;
        }
        int tempN = 0;
        // A value that doesn't parse counts as 0. With range 2–20, "25" sets the slider to 20 and
        // "x" sets it to 2, both with a tip, while "8" sets it to 8.
        int.TryParse(field.text, out tempN);
        if (tempN > slider.maxValue)
        {
            UIBaseManger.GetWindow<AlertFailTipPanel>().ShowTipsMessgae(string.Format("请输入{0}-{1}范围内的数字", slider.minValue, slider.maxValue), 4f);
            slider.value = slider.maxValue;
        }
        else if (tempN < slider.minValue)
        {
            UIBaseManger.GetWindow<AlertFailTipPanel>().ShowTipsMessgae(string.Format("请输入{0}-{1}范围内的数字", slider.minValue, slider.maxValue), 4f);
            slider.value = slider.minValue;
        }
        else
        {
            slider.value = tempN;
        }
    }

    //打开输入面板，取d数据
    public override void Open(string str = "")
    {
        // The incoming string is kept in jsonstr and passed on to fnGetChairArrayRange.
        base.Open(str);
        jsonstr = str;
        this.IsPopup = true;
        CUserInterface.userInterface.fnGetChairArrayRange(jsonstr);
    }

    //取数据回调
    public void GetChairArrayRangeBack(string json)
    {
        //数据解析
        ChairArrayRangeMessage msg = JsonConvert.DeserializeObject<ChairArrayRangeMessage>(json);
        // When SetCircle is false, every slider range and both diameter bounds are replaced from
        // the message; when it is true, only the diameter-mode maxima can change.
        if (!msg.SetCircle)
        { //弧形
            ArcNumSlider.minValue = msg.ArcNumMin;
            ArcNumSlider.maxValue = msg.ArcNumMax;

            ArcSpaceSlider.minValue = msg.ArcSpaceMin;
            ArcSpaceSlider.maxValue = msg.ArcSpaceMax;

            ArcRadianSlider.minValue = msg.ArcRadianMin;
            ArcRadianSlider.maxValue = msg.ArcRadianMax;

            CircleNumSlider.minValue = msg.CircleNumMin;
            CircleNumSlider.maxValue = msg.CircleNumMax;

            CircleSpaceSlider.minValue = msg.CircleSpaceMin;
            CircleSpaceSlider.maxValue = msg.CircleSpaceMax;


            CirOriginMinDiam = msg.CircleDiamMin;
            CirOriginMaxDiam = msg.CircleDiamMax;

            // These become the maxima restored when diameter mode is turned off.
            CirOriginMaxNum = msg.CircleNumMax;
            CirOriginMaxSpace = msg.CircleSpaceMax;

            if (msg.msg != null)
            {
                // Setting each toggle and slider fires its listener, so restoring saved values
                // also sends a commit for each control whose value changes.
                CircleDiamSelectTog.isOn = msg.msg.OpenCirDiam;

                CircleNumSlider.value = msg.msg.CirNum;
                CircleNumInput.text = msg.msg.CirNum.ToString();
                CircleSpaceSlider.value = msg.msg.CirSpace;
                CircleSpaceInput.text = msg.msg.CirSpace.ToString();
                CircleDiamInput.text = msg.msg.CirDiam.ToString();

                ArcNumSlider.value = msg.msg.ArcNum;
                ArcNumInput.text = msg.msg.ArcNum.ToString();
                ArcSpaceSlider.value = msg.msg.ArcSpace;
                ArcSpaceInput.text = msg.msg.ArcSpace.ToString();
                ArcRadianSlider.value = msg.msg.ArcRadian;
                ArcRadianInput.text = msg.msg.ArcRadian.ToString();

                // Any direction other than "up", "down" or "left", null included, selects right.
                switch (msg.msg.Direction)
                {
                    case "up":
                        UpTog.isOn = true;
                        break;
                    case "down":
                        DownTog.isOn = true;
                        break;
                    case "left":
                        LeftTog.isOn = true;
                        break;
                    default:
                        RightTog.isOn = true;
                        break;
                }

                if (msg.msg.IsArc)
                {
                    ArcToggle.isOn = true;
                }
                else
                {
                    CircleToggle.isOn = true;
                }

                // The final commit reuses the received message object, overwriting the fields
                // CommitData sets and marking ChangeCirType as 2.
                CommitData(2, msg.msg);
            }
            else
            {
                // With no saved settings, only the direction is reset to right.
                RightTog.isOn = true;
            }
        }
        else
        { //圆形
            if (msg.msg != null)
            {
                switch (msg.msg.Direction)
                {
                    case "up":
                        UpTog.isOn = true;
                        break;
                    case "down":
                        DownTog.isOn = true;
                        break;
                    case "left":
                        LeftTog.isOn = true;
                        break;
                    default:
                        RightTog.isOn = true;
                        break;
                }
                // With diameter mode off, the range message's circle maxima are stored as the
                // diameter-mode pair, ready for when the user turns that mode on.
                if (!msg.msg.OpenCirDiam)
                {
                    CircleDiamInput.text = msg.msg.CirDiam.ToString();
                    CirDiamMaxNum = msg.CircleNumMax;
                    CirDiamMaxSpace = msg.CircleSpaceMax;
                }
                else
                {
                    // Listeners are removed so that restoring the number and spacing sliders sends
                    // no commits. Afterwards they are added again with the same behaviour as in
                    // Init.
                    CircleNumSlider.onValueChanged.RemoveAllListeners();
                    CircleSpaceSlider.onValueChanged.RemoveAllListeners();
                    //滑动改变类型为0表示滑动直径
                    if (msg.msg.ChangeCirType == 0)
                    {
                        CirDiamMaxNum = msg.CircleNumMax;
                        CirDiamMaxSpace = msg.CircleSpaceMax;
                        CircleNumSlider.maxValue = CirDiamMaxNum;
                        CircleSpaceSlider.maxValue = CirDiamMaxSpace;
                    }
                    CircleNumSlider.value = msg.msg.CirNum;
                    // A negative saved spacing is set and shown as 0.
                    CircleSpaceSlider.value = msg.msg.CirSpace > 0 ? msg.msg.CirSpace : 0;
                    CircleNumInput.text = msg.msg.CirNum.ToString();
                    CircleSpaceInput.text = msg.msg.CirSpace > 0 ? msg.msg.CirSpace.ToString() : "0";

                    CircleNumSlider.onValueChanged.AddListener((a) =>
                    {
                        CircleNumInput.text = CircleNumSlider.value.ToString();
                        CommitData(1);
                    });
                    CircleSpaceSlider.onValueChanged.AddListener((a) =>
                    {
                        CircleSpaceInput.text = CircleSpaceSlider.value.ToString();
                        CommitData();
                    });
                    //展开指定直径，滑动改变类型为0表示滑动直径
                    if (msg.msg.ChangeCirType == 0)
                    {
                        // A single commit sends the refreshed number and spacing values, because
                        // the listeners were off while they were set.
                        CommitData(1);
                    }
                }
            }
            else
            {
                RightTog.isOn = true;
            }
        }
    }

    //提交数据
    public void CommitData(int ChangeCirType = 2,ChairArrayMessage msg = null)
    {
        // Without a given message a new one is made. Every field then comes from the controls,
        // except ChangeCirType, which records what caused the change: 0 for diameter edits, 1 for
        // the number slider, 2 by default.
        if(msg == null)
        {
            msg = new ChairArrayMessage();
        }
        msg.IsArc = ArcToggle.isOn;
        msg.Direction = Direction;

        msg.ArcNum = (int)ArcNumSlider.value;
        msg.ArcSpace = (int)ArcSpaceSlider.value;
        msg.ArcRadian = (int)ArcRadianSlider.value;

        msg.CirNum = (int)CircleNumSlider.value;
        msg.CirSpace = (int)CircleSpaceSlider.value;
        int CircleDiam = 0;
        // Empty or unparsable diameter text is sent as 0.
        int.TryParse(CircleDiamInput.text, out CircleDiam);
        msg.CirDiam = CircleDiam;
        msg.OpenCirDiam = CircleDiamSelectTog.isOn;
        msg.ChangeCirType = ChangeCirType;
        string s = JsonConvert.SerializeObject(msg);
        //修改椅子摆放
        CUserInterface.userInterface.fnSetChairArray(s);
    }

    //关闭面板
    public override void Close()
    {
        base.Close();
        //关闭椅子摆放
        CUserInterface.userInterface.fnCancelChairArray();
    }
}
