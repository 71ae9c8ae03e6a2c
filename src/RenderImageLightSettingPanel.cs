/*
 * Drives the panel for editing a custom light template while rendering images. Open picks the
 * light mode being edited: the program-wide one in bird view, otherwise the clicked room's. It
 * then builds the draggable light entries and loads the sun settings into the left-side controls.
 * Clicking a placed light goes through OpenLightSetting, which copies that light into cldto and
 * fills the right panel. Each control edit writes into cldto, and ChangeLightWithType sends it as
 * JSON tagged with a change type. Sun values live in the room's SunDto, are scaled by SunMaxValue,
 * and CloseState restores camera and panel state.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class RenderImageLightSettingPanel : UIBase
{
    public Button CloseBtn;
    public Button AccomplishBtn;

    public Button UndoBtn;
    public Button RedoBtn;
    public Button ResetBtn;

    public Button EditBtn;
    public InputField NameField;
    public Text NameText;
    /// <summary>
    /// True shows the read-only name text and hides the input field; false shows the field so the
    /// name can be edited. EditBtn flips it.
    /// </summary>
    public bool SetNameField
    {
        get
        {
            return setNameField;
        }
        set
        {
            setNameField = value;
            NameText.gameObject.SetActive(value);
            NameField.gameObject.SetActive(!value);
        }
    }

    /// <summary>
    /// True shows the area-light and spot-light lists and hides every object in SunObjs; false
    /// shows the sun controls instead.
    /// </summary>
    public bool SetLeftTrans
    {
        get
        {
            return setLeftTrans;
        }
        set
        {
            MianguangLightTrans.gameObject.SetActive(value);
            SpotLightTrans.gameObject.SetActive(value);
            foreach (GameObject item in SunObjs)
            {
                item.SetActive(!value);
            }
        }
    }

    #region 阳光
    public GameObject SwitchSunLightObj;
    public Toggle LightOptionTog;
    public Toggle SunOptionTog;
    public Transform MianguangLightTrans;
    public Transform SpotLightTrans;
    public GameObject LightPrefab;
    public List<GameObject> SunObjs;

    public Toggle SunApplyTog;
    public Slider SunColorTemSlider;
    public Button RiseBtn;
    public Button MorningBtn;
    public Button AfterBtn;
    public InputField SunColorTemField;
    public Slider SunLightnessSlider;
    public InputField SunLightnessField;
    public Toggle AutoSunTog;
    public Toggle CustomerSunTog;
    public Button SunLocateDragBG;
    public Button SunLocateDragBtn;
    public Button SunAngleDragBtn;
    public Button SunAngleDragBG;
    #endregion

    #region 灯光
    public GameObject RightPanel;
    public Text LightNameText;
    public Button ResetLightBtn;

    public Toggle LightSwitch;

    public Toggle ColorTempSwitch;
    public Transform ColorTempSwitchDot;
    private bool setLightCorlorOrTem = false;

    public GameObject LightColorTempTrans;
    public GameObject LightColorTempObj;
    public Slider LightColorTemSlider;
    public Button LightRiseBtn;
    public Button LightMorningBtn;
    public Button LightAfterBtn;
    public InputField LightColorTemField;
    public GameObject LightColorObj;
    public ToggleGroup DefColorGroup;
    public List<Toggle> DefColorTog;
    public Toggle MoreColorTog;
    public GameObject ColorSelectPanel;
    public RenderColorSelectPanel renderColorSelectPanel;
    /// <summary>
    /// True shows the colour-temperature controls, hides the colour swatches and closes the custom
    /// colour picker; false shows the swatches.
    /// </summary>
    public bool SetLightCorlorOrTem
    {
        get
        {
            return setLightCorlorOrTem;
        }
        set
        {
            LightColorTempTrans.SetActive(value);
            LightColorTempObj.SetActive(value);
            LightColorObj.SetActive(!value);
            if (value)
            {
                ColorSelectPanel.SetActive(false);
            }
        }
    }



    public Slider LightLightnessSlider;
    public InputField LightLightnessField;

    public Slider LengthSlider;
    public InputField LengthField;
    public Slider WidthSlider;
    public InputField WidthField;
    public Slider HeightSlider;
    public InputField HeightField;


    public Slider XSlider;
    public InputField XField;
    public Slider YSlider;
    public InputField YField;
    public Slider ZSlider;
    public InputField ZField;
    public Slider Raidiuslider;
    public InputField RaidiusField;

    public Button ApplySameLightBtn;
    public Button LightDeleteBtn;
    public Button LightCopybtn;
    public Transform Content;

    public List<GameObject> MianguangShowList;
    public List<GameObject> QiuguangShowList;
    public List<GameObject> ShedengShowList;

    /// <summary>
    /// Name and numeric type of each drag entry built by CreateDragLightsObj; SetRightPanel looks
    /// up the clicked light's type here to title the right panel.
    /// </summary>
    public List<LightName> LightNames = new List<LightName>();
    /// <summary>
    /// Light currently shown in the right panel; set by OpenLightSetting and cleared to null by
    /// CloseLightSetting.
    /// </summary>
    public LightDto clickLight = new LightDto();
    /// <summary>
    /// Light mode being edited, chosen in Open; Open aborts when none is found, and OpenSetStatus
    /// reads its name and render package.
    /// </summary>
    public CustomerLightModeDto _curentLightMode;
    public RenderImagePanel renderImagePanel;
    #endregion

    public class LightName
    {
        public string Name;
        public int Type;
    }

    /// <summary>
    /// Working copy of the clicked light's editable values. Each right-panel control writes one
    /// field here and ChangeLightWithType serialises the whole object, so SetChangeLightDto must
    /// refill it before the panel is populated.
    /// </summary>
    private ChangeLightDto cldto = new ChangeLightDto();
    private bool setNameField = true;
    private bool setLeftTrans = true;

    /// <summary>
    /// Sun brightness that corresponds to 100 on the brightness slider; OpenSetStatus sets it to
    /// 0.1 for the ray-tracing packages and 5 otherwise.
    /// </summary>
    private float SunMaxValue = 5;
    /// <summary>
    /// Registers the header and sun listeners, then the right-panel ones through InitSetRightPanel.
    /// </summary>
    public override void Init()
    {
        // Asks whether to save the light template. Confirming runs the Accomplish handler (save
        // sun values, submit, close); declining closes without saving. Both paths then rebuild the
        // light package.
        CloseBtn.onClick.AddListener(() => {

            try
            {
                GlobalAlterPanel.Instance.Open("是否保存灯光模板?", "取消", "确定", "", (b) =>
                {
                    if (b)
                    {
                        AccomplishBtn.onClick.Invoke();
                    }
                    else
                    {
                        CloseState();
                    }
                    renderImagePanel.CreateLighPackage(true);
                });
            }

            catch
            {

            }
        });

        // Sun values are written to the room's SunDto before the template is submitted under the
        // name in NameField, then the panel closes.
        AccomplishBtn.onClick.AddListener(() => {
            SaveSunValue();
            CUserInterface.userInterface.fnAccomplishCustomLightPackage(NameField.text);
            CloseState();
        });
        // After the engine resets the added lights, the sun controls are reloaded from the room's
        // SunDto.
        ResetBtn.onClick.AddListener(() => {
            CHouse3D.cHouse3D.resetAddLight();
            SetSunValue();
        });

        //是否修改灯光名称
        NameField.onEndEdit.AddListener((a) =>
        {
            // Leaving the field switches back to the read-only label and copies the typed name
            // into it; Accomplish submits NameField.text.
            NameField.gameObject.SetActive(false);
            NameText.gameObject.SetActive(true);
            NameText.text = NameField.text;
        });

        EditBtn.onClick.AddListener(() => {
            SetNameField = !SetNameField;
        });

        #region 阳光
        // The Light and Sun option toggles switch the left side between the light lists and the
        // sun controls; only the toggle turning on acts.
        LightOptionTog.onValueChanged.AddListener((a) =>
        {
            if (LightOptionTog.isOn)
            {
                SetLeftTrans = true;
            }
        });
        SunOptionTog.onValueChanged.AddListener((a) =>
        {
            if (SunOptionTog.isOn)
            {
                SetLeftTrans = false;
            }
        });

        SunApplyTog.onValueChanged.AddListener((a) =>
        {
            bool sunApplied = SunApplyTog.isOn;
        });

        // The slider holds hundreds of kelvin and the field shows kelvin: slider 35 displays 3500.
        SunColorTemSlider.onValueChanged.AddListener((a) =>
        {
            SunColorTemField.text = (SunColorTemSlider.value * 100).ToString();
        });

        // RiseBtn, MorningBtn and AfterBtn set the fixed slider values 20, 35 and 65, shown as
        // 2000, 3500 and 6500 through the slider listener.
        RiseBtn.onClick.AddListener(() =>
        {
            SunColorTemSlider.value = 20;
        });
        MorningBtn.onClick.AddListener(() =>
        {
            SunColorTemSlider.value = 35;
        });
        AfterBtn.onClick.AddListener(() =>
        {
            SunColorTemSlider.value = 65;
        });

        // Typed kelvin is divided by 100 with integer division and clamped to 20–65: 4270 becomes
        // 42 (shown back as 4200 if the slider value changes), 1500 becomes 20, and non-numeric
        // text parses as 0 and also ends at 20.
        SunColorTemField.onEndEdit.AddListener((a) =>
        {
            int tem = 0;
            int.TryParse(SunColorTemField.text, out tem);
            tem = tem / 100;
            SunColorTemSlider.value = tem < 20 ? 20 : (tem > 65 ? 65 : tem);
        });

        // Brightness is kept on the slider as a 0–100 percentage of SunMaxValue.
        SunLightnessSlider.onValueChanged.AddListener((a) =>
        {
            SunLightnessField.text = SunLightnessSlider.value.ToString();
        });

        // Typed values outside 0–100 are clamped, and unparsable text becomes 0.
        SunLightnessField.onEndEdit.AddListener((a) =>
        {
            float light = 0;
            float.TryParse(SunLightnessField.text, out light);

            SunLightnessSlider.value = light < 0 ? 0 : (light > 100 ? 100 : light);
        });

        // Automatic mode asks RenderLight to place the sun for the current room, then locks the
        // position and angle drag controls. The handles are moved to match the sun before their
        // controllers are disabled, so they show where the automatic sun was placed.
        AutoSunTog.onValueChanged.AddListener((a) =>
        {
            if (AutoSunTog.isOn)
            {
                RenderLight.UIAutoSetSun_PlywoodOrPaint(ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID));

                SunLocateDragBtn.interactable = false;
                SunAngleDragBtn.interactable = false;
                SunLocateDragBG.interactable = false;
                SunAngleDragBG.interactable = false;

                SunLocateDragBtn.transform.GetComponent<RenderAngleScalerController>().setHanderPositionBySun();
                SunAngleDragBtn.transform.GetComponent<RenderAngleScalerController>().setHanderPositionBySun();

                SunLocateDragBtn.transform.GetComponent<RenderAngleScalerController>().enabled = false;
                SunAngleDragBtn.transform.GetComponent<RenderAngleScalerController>().enabled = false;
            }
        });

        // Custom mode re-enables the drag buttons and their controllers so the sun can be placed
        // by hand.
        CustomerSunTog.onValueChanged.AddListener((a) =>
        {
            if (CustomerSunTog.isOn)
            {
                SunLocateDragBtn.interactable = true;
                SunAngleDragBtn.interactable = true;
                SunLocateDragBG.interactable = true;
                SunAngleDragBG.interactable = true;

                SunLocateDragBtn.transform.GetComponent<RenderAngleScalerController>().enabled = true;
                SunAngleDragBtn.transform.GetComponent<RenderAngleScalerController>().enabled = true;
            }
        });


        #endregion

        InitSetRightPanel();
    }

    public override void Open(string str)
    {
        // Hides the tip image panel if it is showing and turns off render-camera switching while
        // lights are edited.
        if (UIBaseManger.GetWindow<RenderTipImagePanel>().gameObject.activeSelf)
        {
            UIBaseManger.GetWindow<RenderTipImagePanel>().Close();
        }
        renderImagePanel.Camera3dTBorbit.isInRenderImage = false;
        renderImagePanel.SwitchCamera = false;
        renderImagePanel.SwitchBtn.gameObject.SetActive(false);
        // In bird view the camera may pitch down to -90, the sun switch and sun object are hidden,
        // and the mode comes from the program data. Otherwise the mode comes from the clicked room
        // and cloud rendering is paused. CloseState undoes both branches.
        if (renderImagePanel.JsonValue == "BirdView")
        {
            renderImagePanel.Camera3dTBorbit.minPitch = -90;
            SwitchSunLightObj.SetActive(false);
            GlobalObject.taiYang.SetActive(false);
            _curentLightMode = ShareMethods.currentProgramData.GetCustomerLightMode(ShareMethods.currentProgramData.curSelectCustomerLightModeGUID);
        }
        else
        {
            //需要在这里特殊处理在3d模式下的局部灯光数据
            CHouse3D.cHouse3D.cloudRenderStatus = false;
            RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            if (roomDto != null)
            {
                _curentLightMode = roomDto.GetCustomerLightMode(roomDto.curSelectCustomerLightModeGUID);
            }
        }

        // With no mode found, an error tip is shown and the panel is not opened, so OpenSetStatus
        // never runs on a null mode.
        if (_curentLightMode == null)
        {
            ZFTools.AlertTips("打开灯光失败,请重试", 1f);
            return;
        }
        base.Open(str);
        OpenSetStatus();
    }

    /// <summary>
    /// Resets the panel to the Light option, builds the drag entries and loads the sun values.
    /// SunMaxValue is chosen before SetSunValue because the brightness slider is scaled by it.
    /// </summary>
    public void OpenSetStatus()
    {
        NameField.text = _curentLightMode.name;
        NameText.text = NameField.text;

        LightOptionTog.isOn = true;
        SunOptionTog.isOn = false;
        SetLeftTrans = true;
        CreateDragLights();
        // Ray-tracing packages use a much smaller sun range: slider 100 maps to brightness 0.1
        // there and to 5 otherwise.
        switch (_curentLightMode.renderLightPackage)
        {
            case RenderLightPackage.RAY_TRACING:
            case RenderLightPackage.DIRECT_RAY_TRACING:
            case RenderLightPackage.RAY_PATH_TRACING:
                SunMaxValue = 0.1f;
                break;
            default:
                SunMaxValue = 5;
                break;
        }
        SetSunValue();

        // The sun gizmo is shown only outside bird view; CloseState hides it again.
        if (renderImagePanel.JsonValue != "BirdView")
        {
            renderImagePanel.CameraCtrl.SunTrans.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 创建面光灯.射灯的拖拽小条
    /// </summary>
    void CreateDragLights()
    {
        // Entries with ShowInLIst equal to 0 are left out of both lists.
        foreach (var item in RoomStyleAndType.Instance.MianGuagnList)
        {
            if (item.ShowInLIst == 0)
                continue;

            CreateDragLightsObj(item, MianguangLightTrans);
        }

        foreach (var item in RoomStyleAndType.Instance.SpotLightList)
        {
            if (item.ShowInLIst == 0)
                continue;

            CreateDragLightsObj(item, SpotLightTrans);
        }
    }

    /// <summary>
    /// Returns early when the parent already has a child with this name, so reopening the panel
    /// adds no duplicate entry or LightNames record for it. Otherwise it instantiates the prefab,
    /// fills its image, label and DragLight data, and records the name with its type parsed from
    /// LightType (0 if not numeric).
    /// </summary>
    public void CreateDragLightsObj(LightTypeData lightdata, Transform partent)
    {
        if (partent.Find(lightdata.Name) != null)
        {
            return;
        }
        GameObject item = Instantiate(LightPrefab, partent);
        item.name = lightdata.Name;
        RenderDragLightPrefabNode prefabNode = item.GetComponent<RenderDragLightPrefabNode>();
        DragLight dl = item.GetComponent<DragLight>();
        prefabNode.item = item;
        prefabNode.image.sprite = ZFTools.LoadSprite(lightdata.Name, "2D/NewLight");
        prefabNode.text.text = lightdata.Name;
        dl.lightData = lightdata;
        LightName ln = new LightName();
        ln.Name = lightdata.Name;
        int lightType = 0;
        int.TryParse(lightdata.LightType, out lightType);
        ln.Type = lightType;
        LightNames.Add(ln);
    }


    /// <summary>
    /// 设置阳光数据
    /// </summary>
    public void SetSunValue()
    {
        // Does nothing when the room has no SunDto. Setting the toggles and sliders here fires
        // their listeners when values change, which refreshes the text fields.
        SunDto sa = ShareMethods.getSunDtoByRoom(ShareMethods.currentClickRoomGUID);
        if (sa != null)
        {
            SunApplyTog.isOn = sa.isOpen;
            // kNum is stored in kelvin and the slider in hundreds: 3500 gives 35.
            SunColorTemSlider.value = sa.kNum / 100;
            // Stored brightness becomes a percentage of SunMaxValue: with SunMaxValue 5,
            // brightness 2.5 gives slider 50; with 0.1, brightness 0.05 also gives 50.
            SunLightnessSlider.value = (float)sa.SunBrightness / SunMaxValue * 100f;
            if (sa.isAutoSet)
            {
                AutoSunTog.isOn = true;
                CustomerSunTog.isOn = false;
            }
            else
            {
                AutoSunTog.isOn = false;
                CustomerSunTog.isOn = true;
            }
        }
    }

    /// <summary>
    /// 保存阳光数据
    /// </summary>
    public void SaveSunValue()
    {
        // Writes the sun controls back into the room's SunDto, reversing the conversions in
        // SetSunValue; nothing is saved when the room has no SunDto.
        SunDto sa = ShareMethods.getSunDtoByRoom(ShareMethods.currentClickRoomGUID);
        if (sa == null)
        {
            return;
        }
        sa.isOpen = SunApplyTog.isOn;
        // The cast applies to the slider value before the multiplication, so slider 35 gives kNum
        // 3500. The colour-temperature table is then searched for that exact kelvin to copy its
        // RGB; without a match the previous r, g and b stay.
        sa.kNum = (int)SunColorTemSlider.value * 100;
        foreach (var item in RoomStyleAndType.Instance.ColorTempList)
        {
            if (item.Knum == sa.kNum)
            {
                sa.r = item.R;
                sa.g = item.G;
                sa.b = item.B;
                break;
            }
        }
        // Slider 50 with SunMaxValue 5 stores brightness 2.5.
        sa.SunBrightness = SunLightnessSlider.value / 100f * SunMaxValue;
        sa.isAutoSet = AutoSunTog.isOn;
    }

    public void InitSetRightPanel()
    {
        // Sends a reset for the light, then rereads it by GUID and refills the panel.
        ResetLightBtn.onClick.AddListener(() => {
            ChangeLightWithType("Reset");
            OpenLightSetting(clickLight.GUID);
        });
        //灯光开关
        LightSwitch.onValueChanged.AddListener((a) => {
            // Switch on means the light is not off; each change is sent at once.
            cldto.isOff = !LightSwitch.isOn;
            ChangeLightWithType("ColorOrLight");
        });

        ColorTempSwitch.onValueChanged.AddListener((a) => {

            // Moves the switch dot to x 20 or -20 over 0.15 seconds and swaps between the
            // temperature and colour controls.
            cldto.userTemperature = ColorTempSwitch.isOn;

            float x = ColorTempSwitch.isOn ? 20 : -20;
            ColorTempSwitchDot.DOLocalMoveX(x, 0.15f).SetEase(Ease.Flash);
            SetLightCorlorOrTem = ColorTempSwitch.isOn;
            ChangeLightWithType("ColorOrLight");
        });

        LightColorTemSlider.onValueChanged.AddListener((a) =>
        {
            // The slider holds hundreds of kelvin: 55 sends temperature 5500 and shows 5500.
            cldto.temperature = (int)(LightColorTemSlider.value * 100);
            LightColorTemField.text = (LightColorTemSlider.value * 100).ToString();
            ChangeLightWithType("ColorOrLight");
        });

        // Same conversion as the sun field, but clamped to 20–150, which is 2000–15000 kelvin.
        LightColorTemField.onEndEdit.AddListener((a) =>
        {
            int tem = 0;
            int.TryParse(LightColorTemField.text, out tem);
            tem = tem / 100;
            LightColorTemSlider.value = tem < 20 ? 20 : (tem > 150 ? 150 : tem);

        });

        // Preset buttons set the slider values 20, 55 and 150.
        LightRiseBtn.onClick.AddListener(() => {
            LightColorTemSlider.value = 20;
        });
        LightMorningBtn.onClick.AddListener(() => {
            LightColorTemSlider.value = 55;
        });
        LightAfterBtn.onClick.AddListener(() => {
            LightColorTemSlider.value = 150;
        });
        // Each swatch listener captures its own toggle through the ColorTog local. Only the toggle
        // turning on sends a colour, encoded as 0–255 channels joined by underscores: pure red
        // becomes "255_0_0".
        foreach (var item in DefColorTog)
        {
            Toggle ColorTog = item;
            ColorTog.onValueChanged.AddListener((a) => {
                if (ColorTog.isOn)
                {
                    Color color = ColorTog.transform.GetComponent<Image>().color;
                    cldto.color = string.Format("{0}_{1}_{2}", color.r * 255, color.g * 255, color.b * 255);
                    ChangeLightWithType("ColorOrLight");
                }

            });
        }
        // Turning the More toggle on flips the picker's visibility and sends the toggle's current
        // colour; turning it off hides the picker.
        MoreColorTog.onValueChanged.AddListener((a) => {
            if (MoreColorTog.isOn)
            {
                ColorSelectPanel.SetActive(!ColorSelectPanel.activeSelf);
                Color color = MoreColorTog.transform.GetComponent<Image>().color;
                changeMoreColor(color);
            }
            else
            {
                ColorSelectPanel.SetActive(false);
            }
        });

        // The slider holds the raw brightness sent to the engine, while the field shows its
        // position in the range as a percentage: a range of 0–200 with value 50 shows 25.00.
        // Negative results show 0.
        LightLightnessSlider.onValueChanged.AddListener((a) => {

            cldto.brightness = LightLightnessSlider.value;
            double light = (LightLightnessSlider.value - LightLightnessSlider.minValue) / (LightLightnessSlider.maxValue - LightLightnessSlider.minValue) * 100;

            LightLightnessField.text = light >= 0 ? light.ToString("F") : "0";
            ChangeLightWithType("ColorOrLight");

        });
        // Typed percentages are clamped to 0.1–100 and applied through normalizedValue, which sets
        // the raw value and fires the slider listener. The field is then rewritten in fixed-point
        // form: 150 becomes 100.00 and the slider goes to its maximum.
        LightLightnessField.onEndEdit.AddListener((a) =>
        {
            double light = 0;
            double.TryParse(LightLightnessField.text, out light);
            if (light > 100)
            {
                light = 100;
            }
            else if (light < 0.1)
            {
                light = 0.1;
            }
            LightLightnessSlider.normalizedValue = (float)(light / 100f);
            LightLightnessField.text = light.ToString("F");

        });

        // Length and width together form size as "length_width": 1200 and 600 send "1200_600".
        LengthSlider.onValueChanged.AddListener((a) => {
            cldto.size = string.Format("{0}_{1}", LengthSlider.value, WidthSlider.value);
            LengthField.text = LengthSlider.value.ToString();
            ChangeLightWithType("Size");
        });
        // Typed length is clamped to 0–13000 on the slider. The field is then set to the parsed
        // integer itself, after the slider listener has written its value.
        LengthField.onEndEdit.AddListener((a) => {
            int len = 0;
            int.TryParse(LengthField.text, out len);
            LengthSlider.value = (len < 0 ? 0 : len > 13000 ? 13000 : len);
            LengthField.text = len.ToString();
        });

        WidthSlider.onValueChanged.AddListener((a) => {
            cldto.size = string.Format("{0}_{1}", LengthSlider.value, WidthSlider.value);
            WidthField.text = WidthSlider.value.ToString();
            ChangeLightWithType("Size");
        });
        WidthField.onEndEdit.AddListener((a) => {
            int width = 0;
            int.TryParse(WidthField.text, out width);
            WidthSlider.value = (width < 0 ? 0 : width > 13000 ? 13000 : width);
            WidthField.text = width.ToString();
        });

        // Height from the floor is sent as a MarginFloor change; SetRightPanel sets its maximum to
        // the room height.
        HeightSlider.onValueChanged.AddListener((a) => {
            cldto.marginFloor = HeightSlider.value;
            HeightField.text = HeightSlider.value.ToString();
            ChangeLightWithType("MarginFloor");
        });
        HeightField.onEndEdit.AddListener((a) => {
            int height = 0;
            int.TryParse(HeightField.text, out height);
            // Clamped between 0 and the slider's current maximum.
            HeightSlider.value = height < 0 ? 0 : (height > HeightSlider.maxValue ? HeightSlider.maxValue : height);
            HeightField.text = height.ToString();
        });

        // The X, Y and Z sliders map to angleX, angle and angleZ, each sent as a Rotate change;
        // typed values are clamped to -180–180.
        XSlider.onValueChanged.AddListener((a) => {
            cldto.angleX = XSlider.value;
            XField.text = XSlider.value.ToString();
            ChangeLightWithType("Rotate");
        });
        XField.onEndEdit.AddListener((a) => {
            int x = 0;
            int.TryParse(XField.text, out x);
            XSlider.value = x < -180 ? -180 : (x > 180 ? 180 : x);
            XField.text = x.ToString();
        });

        YSlider.onValueChanged.AddListener((a) => {
            cldto.angle = YSlider.value;
            YField.text = YSlider.value.ToString();
            ChangeLightWithType("Rotate");
        });
        YField.onEndEdit.AddListener((a) => {
            int y = 0;
            int.TryParse(YField.text, out y);
            YSlider.value = y < -180 ? -180 : (y > 180 ? 180 : y);
            YField.text = y.ToString();
        });

        ZSlider.onValueChanged.AddListener((a) => {
            cldto.angleZ = ZSlider.value;
            ZField.text = ZSlider.value.ToString();
            ChangeLightWithType("Rotate");
        });
        ZField.onEndEdit.AddListener((a) => {
            int z = 0;
            int.TryParse(ZField.text, out z);
            ZSlider.value = z < -180 ? -180 : (z > 180 ? 180 : z);
            ZField.text = z.ToString();
        });

        // Radius replaces size with a single number such as "300", so this kind of light's size
        // has no underscore. Typed values are clamped to 0–3000.
        Raidiuslider.onValueChanged.AddListener((a) => {
            cldto.size = string.Format("{0}", Raidiuslider.value);
            RaidiusField.text = Raidiuslider.value.ToString();
            ChangeLightWithType("Size");
        });
        RaidiusField.onEndEdit.AddListener((a) => {
            int radius = 0;
            int.TryParse(RaidiusField.text, out radius);
            Raidiuslider.value = (radius < 0 ? 0 : radius > 3000 ? 3000 : radius);
            RaidiusField.text = radius.ToString();
        });

        // Sends the delete for the current light and closes the right panel, clearing clickLight.
        LightDeleteBtn.onClick.AddListener(() => {
            ChangeLightWithType("Delete");
            CloseLightSetting();
        });
        LightCopybtn.onClick.AddListener(() => {
            ChangeLightWithType("Copy");
        });
        // When the panel title contains 面光, applying the settings to all lights of that kind asks
        // for confirmation first, because it changes every such light in the room; other kinds
        // apply at once.
        ApplySameLightBtn.onClick.AddListener(() =>
        {
            if (LightNameText.text.Contains("面光"))
            {
                GlobalAlterPanel.Instance.Open("此操作将会改变该房间所有面光的参数设置，是否应用至所有面光？", "取消", "确定", "", (b) =>
                {
                    if (b)
                    {
                        ChangeLightWithType("UseSame");
                    }
                });
            }
            else
            {
                ChangeLightWithType("UseSame");
            }
        });
    }

    /// <summary>
    /// SetRightPanel also hands this to renderColorSelectPanel as its save callback, so a custom
    /// colour goes through the same ColorOrLight change.
    /// </summary>
    public void changeMoreColor(Color color)
    {
        cldto.color = string.Format("{0}_{1}_{2}", color.r * 255, color.g * 255, color.b * 255);
        ChangeLightWithType("ColorOrLight");
    }

    /// <summary>
    /// Looks up the light in the clicked room; an unknown GUID leaves the panel unchanged. cldto is
    /// rebuilt from the light before SetRightPanel, because filling the controls can fire their
    /// listeners, each of which writes one field and sends the whole object. A stale cldto would
    /// push the previous light's values.
    /// </summary>
    public void OpenLightSetting(string lightGuid)
    {
        RoomDto rdto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        clickLight = ShareMethods.getLightByName(rdto, lightGuid);
        if (clickLight == null)
        {
            return;
        }
        SetChangeLightDto();
        RightPanel.SetActive(true);
        SetRightPanel();
        // Keeps the swatch group from ending with no toggle on.
        if (DefColorGroup != null)
            DefColorGroup.allowSwitchOff = false;
    }

    /// <summary>
    /// The title defaults to a generic label and is replaced by the name of the drag entry whose
    /// type matches. size is split on '_' and read by position, so type 201 expects "length_width"
    /// and type 203 expects a radius first.
    /// </summary>
    public void SetRightPanel()
    {
        int type = 0;
        int.TryParse(clickLight.lightType, out type);
        LightNameText.text = "灯光参数设置";
        foreach (var item in LightNames)
        {
            if (item.Type == type)
            {
                LightNameText.text = item.Name + "参数设置";
                break;
            }
        }
        LightSwitch.isOn = !clickLight.isOff;
        string[] size = clickLight.size.Split('_');
        // Type 201 shows MianguangShowList with size and rotation. Type 203 shows QiuguangShowList
        // with a radius, and both take their brightness range from MianGuagnList. Any other type
        // shows ShedengShowList with rotation and the SpotLightList range.
        switch (type)
        {
            case 201:
                SetRightPanelObj(MianguangShowList);
                SetLightSliderValue(RoomStyleAndType.Instance.MianGuagnList);
                float len = 0;
                float.TryParse(size[0], out len);
                LengthSlider.value = (int)len;
                LengthField.text = size[0];
                float width = 0;
                float.TryParse(size[1], out width);
                WidthSlider.value = (int)width;
                WidthField.text = size[1];
                SetLightRotate();
                break;
            case 203:
                SetRightPanelObj(QiuguangShowList);
                SetLightSliderValue(RoomStyleAndType.Instance.MianGuagnList);
                int radius = 0;
                int.TryParse(size[0], out radius);
                Raidiuslider.value = radius;
                break;
            default:
                SetRightPanelObj(ShedengShowList);
                SetLightSliderValue(RoomStyleAndType.Instance.SpotLightList);
                SetLightRotate();
                break;
        }

        //灯光色温
        ColorTempSwitch.isOn = clickLight.userTemperature;
        SetLightCorlorOrTem = clickLight.userTemperature;

        // Temperature is in kelvin and the slider in hundreds: 5500 gives 55.
        LightColorTemSlider.value = (clickLight.temperature / 100);
        LightColorTemField.text = clickLight.temperature.ToString();
        //灯光颜色
        string[] color = clickLight.color.Split('_');
        float r = 0;
        float g = 0;
        float b = 0;
        float.TryParse(color[0], out r);
        float.TryParse(color[1], out g);
        float.TryParse(color[2], out b);
        // The stored "r_g_b" string is parsed back to a 0–1 colour and compared exactly with each
        // swatch's Image colour; the first match turns that swatch on.
        Color newcolor = new Color(r / 255f, g / 255f, b / 255f, 1f);
        bool isDefalutColor = false;
        foreach (var item in DefColorTog)
        {
            if (item.transform.GetComponent<Image>().color == newcolor)
            {
                item.isOn = true;
                isDefalutColor = true;
                break;
            }
        }
        // With no matching swatch, the More toggle is turned on, the picker is hidden, and the
        // colour is shown on the toggle and in the picker.
        if (isDefalutColor == false)
        {
            MoreColorTog.isOn = true;
            ColorSelectPanel.SetActive(false);
            MoreColorTog.transform.GetComponent<Image>().color = newcolor;
            renderColorSelectPanel.EndEditRefreshColor(newcolor);

        }
        renderColorSelectPanel.renderImageLightSaveColor = changeMoreColor;

        // The maximum is set before the value, so the floor margin is clamped to the current room
        // height rather than an earlier one.
        HeightSlider.maxValue = (float)ZFTools.RoomHeight();
        HeightSlider.value = (float)clickLight.marginFloor;
        HeightField.text = clickLight.marginFloor.ToString();
    }

    /// <summary>
    /// Hides every child of Content, then shows only the given list, so the list decides which
    /// controls each light type gets.
    /// </summary>
    public void SetRightPanelObj(List<GameObject> objlist)
    {
        for (int i = 0; i < Content.childCount; i++)
        {
            Content.GetChild(i).gameObject.SetActive(false);
        }

        foreach (var item in objlist)
        {
            item.SetActive(true);
        }
    }

    /// <summary>
    /// Applies the brightness range of the entry whose LightType equals the clicked light's, then
    /// sets its brightness; with no match the slider is left unchanged. The range comes before the
    /// value because the slider clamps to it.
    /// </summary>
    public void SetLightSliderValue(List<LightTypeData> lightlist)
    {
        foreach (var item in lightlist)
        {
            if (clickLight.lightType == item.LightType)
            {
                float sliderlight = (float)clickLight.brightness;
                // Without a maximum, DefaultLight is the top, and the bottom is 100 when
                // DefaultLight exceeds 100, else 0: DefaultLight 800 gives 100–800, and 60 gives
                // 0–60. A minimum of 1 or less becomes 0.
                if (item.LightMaxValue == 0)
                {
                    LightLightnessSlider.maxValue = item.DefaultLight;
                    LightLightnessSlider.minValue = (float)(100 < item.DefaultLight ? 100 : 0);
                }
                else
                {
                    LightLightnessSlider.maxValue = item.LightMaxValue;
                    if (item.LightMinValue <= 1)
                    {
                        LightLightnessSlider.minValue = 0f;
                    }
                    else
                    {
                        LightLightnessSlider.minValue = item.LightMinValue;
                    }
                }
                LightLightnessSlider.value = sliderlight;

                break;
            }
        }
    }

    /// <summary>
    /// Setting these sliders sends Rotate changes when the values differ from the current ones.
    /// </summary>
    public void SetLightRotate()
    {
        XSlider.value = (float)clickLight.angleX;
        XField.text = clickLight.angleX.ToString();

        YSlider.value = (float)clickLight.angle;
        YField.text = clickLight.angle.ToString();

        ZSlider.value = (float)clickLight.angleZ;
        ZField.text = clickLight.angleZ.ToString();
    }


    /// <summary>
    /// Copies every editable value from clickLight into a fresh ChangeLightDto; ChangeType is left
    /// for ChangeLightWithType.
    /// </summary>
    public void SetChangeLightDto()
    {
        cldto = new ChangeLightDto();
        cldto.size = clickLight.size;
        cldto.marginFloor = clickLight.marginFloor;
        cldto.temperature = clickLight.temperature;
        cldto.brightness = clickLight.brightness;
        cldto.color = clickLight.color;
        cldto.angle = clickLight.angle;
        cldto.angleX = clickLight.angleX;
        cldto.angleZ = clickLight.angleZ;

        cldto.isOff = clickLight.isOff;
        cldto.userTemperature = clickLight.userTemperature;
    }

    /// <summary>
    /// Tags the working copy with the change kind used in this file (Reset, ColorOrLight, Size,
    /// MarginFloor, Rotate, Delete, Copy or UseSame), serialises it with Json.NET and passes the
    /// JSON to the interface call.
    /// </summary>
    void ChangeLightWithType(string type)
    {
        ChangeLightDto change = cldto;
        change.ChangeType = type;
        string jsonStr = JsonConvert.SerializeObject(change);
        CUserInterface.userInterface.fnChangeLight(jsonStr);
    }


    public void CloseLightSetting()
    {
        RightPanel.SetActive(false);
        clickLight = null;
    }

    /// <summary>
    /// Leaves light editing: closes the right panel, quits add-light mode, shows the render image
    /// panel and camera switch again, and reverses what Open set for the view.
    /// </summary>
    public void CloseState()
    {
        CloseLightSetting();
        CUserInterface.userInterface.fnQuitAddLight();
        UIBaseManger.GetWindow<RenderCreateLightPanel>().RenderImagePanelObj.SetActive(true);
        renderImagePanel.SwitchBtn.gameObject.SetActive(true);
        // Bird view restores the pitch floor to 0, lifts the camera if it was pitched below that,
        // then resets the walls. Otherwise cloud rendering resumes and the camera returns to
        // render-image mode with distance 0.
        if (renderImagePanel.JsonValue == "BirdView")
        {
            renderImagePanel.Camera3dTBorbit.minPitch = 0;
            SwitchSunLightObj.SetActive(true);
            if (renderImagePanel.Camera3dTBorbit.idealPitch < 0)
            {
                renderImagePanel.Camera3dTBorbit.idealPitch = 0;
            }
            renderImagePanel.BirdSetWall();
        }
        else
        {
            CHouse3D.cHouse3D.cloudRenderStatus = true;
            renderImagePanel.Camera3dTBorbit.idealDistance = 0;
            renderImagePanel.Camera3dTBorbit.isInRenderImage = true;
        }
        // Rebuilds the light package, hides the sun gizmo and restores the near clip plane from
        // the camera-cut slider before closing.
        renderImagePanel.CreateLighPackage(true);

        renderImagePanel.CameraCtrl.SunTrans.gameObject.SetActive(false);
        GlobalObject.camera3D.nearClipPlane = renderImagePanel.CameraCutDeepSlider.value;
        Close();
    }
}
