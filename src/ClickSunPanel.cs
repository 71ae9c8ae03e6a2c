/*
 * Edits sun-light settings from SunDto JSON. Open sets the on/off slider, the brightness and
 * outdoor-view toggles and the floor height from the data. Toggle events record the chosen level
 * by parsing the checked toggle's name. The sure button validates the height and sends a clone of
 * the data with the on state, brightness level, height and outdoor index through fnChangeSun.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class ClickSunPanel : UIBase {
    public Button sureBtn;
    public Slider sunStateSlider;
    public Button sunStateBtn;
    public ToggleGroup lightGroup;
    public InputField disInput;
    public ToggleGroup outDoorGroup;
    private Toggle[] lightToggle;
    private Toggle[] outDoorToggle;

    private int lightIndex;
    private int outDoorIndex;
    private bool sunState;
    public bool SunState {
        get { return sunState; }
        set {
            sunState = value;
            // The slider mirrors the boolean: 1 when on, 0 when off.
            sunStateSlider.value = value?1:0;
        }
    }

    public override void Init() {
        sureBtn.onClick.AddListener(() => {
            // The floor height must pass a range check of 10 to 1000000000 before it is parsed.
            if (!ZFTools.JudgeInput(disInput, 10, 1000000000, "离地高"))
                return; 
            SunDto sd = this.SType.Clone();
            sd.isOpen = this.SunState;
            sd.status = this.lightIndex;
            sd.marginFloor =double.Parse(disInput.text);
            sd.waiJing = outDoorIndex;
            string val = JsonConvert.SerializeObject(sd);
            CUserInterface.userInterface.fnChangeSun(val);
            Close();
        });
        sunStateBtn.onClick.AddListener(() => {
            SunState = !SunState;
        });
        // Toggles are found by child path, including inactive ones, and their order gives the
        // positions SetState checks.
        lightToggle = transform.Find("center/brightToggle").GetComponentsInChildren<Toggle>(true);
        foreach (Toggle item in lightToggle) {
            item.onValueChanged.AddListener(LightToggleEvent);
        }
        outDoorToggle = transform.Find("center/OutDoorGroup").GetComponentsInChildren<Toggle>(true);
        foreach (Toggle item in outDoorToggle) {
            item.onValueChanged.AddListener(OutDoorToggleEvent);
        }
    }
    void LightToggleEvent(bool state) {
        // The level is the integer in the checked toggle's name, so every toggle in the group must
        // be named with a number.
        foreach (Toggle tog in lightGroup.ActiveToggles()) {
            if (tog.isOn) {
                lightIndex = int.Parse(tog.name);
            }
        }
    }
    void OutDoorToggleEvent(bool state) {
        foreach (Toggle tog in outDoorGroup.ActiveToggles()) {
            if (tog.isOn) {
                outDoorIndex = int.Parse(tog.name);
            }
        }
    }
    public override void Open(string str) {
        base.Open(str);
        IsPopup = true;
        UIBaseManger.AddPop(this);
        SetState();
    }
    void SetState() {
        this.SunState = SType.isOpen;
        for (int i = 0; i < lightToggle.Length; i++) {
            // status is 1-based: status 2 checks lightToggle[1]. A status of 0 or out of range
            // leaves every toggle off and lightIndex unchanged.
            if (SType.status - 1 == i) {
                lightToggle[i].isOn = true;
                this.lightIndex = SType.status;
            }
            else {
                lightToggle[i].isOn = false;
            }
        }
        disInput.text = string.Format("{0:F0}", SType.marginFloor);
        for (int i = 0; i < outDoorToggle.Length; i++) {
            // waiJing uses the same 1-based mapping onto outDoorToggle.
            if (SType.waiJing - 1 == i) {
                outDoorToggle[i].isOn = true;
                this.outDoorIndex = SType.waiJing;
            }
            else {
                outDoorToggle[i].isOn = false;
            }
        }
    }

    public SunDto SType { get { return JsonConvert.DeserializeObject<SunDto>(JsonValue); } }
}
