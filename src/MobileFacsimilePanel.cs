/*
 * Drives the scale-setting panel. Open starts the tip animation and localizes the texts. Bigger
 * and Smaller step the 2D display scale within platform limits, and Confirm hands off to the
 * top-button panel to finish the scale. Open sets IsMobileFas and Close clears it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MobileFacsimilePanel : MobileUIBase {
    public Button Bigger, Smaller, HelpBtn,ConfirmBtn;

    public Text titleText;

    [HideInInspector] public bool IsMobileFas;

    public override  void Open()
    {
        base.Open();
        IsMobileFas       = true;
        MobileUIManager.GetWindow<MobileTipPanel>().FascimileTip.GetComponent<Animator>().enabled = true;
        titleText.text = MultilingualController.getMultilingualByKey("比例尺设置");
        ConfirmBtn.GetComponentInChildren<Text>().text = MultilingualController.getMultilingualByKey("确定比例尺");

        // For English the confirm label gets a smaller font and the help button is hidden; other
        // languages leave both as they are.
        if (CSencesController.curLanguageStr.ToLower() == "en") {
            ConfirmBtn.GetComponentInChildren<Text>().fontSize = 20;
            HelpBtn.gameObject.SetActive(false);
        }
    }

    public override  void Init() {
        Bigger.onClick.AddListener (() => {
            // The cap test looks 0.2 ahead but the step is 0.08. With a max of 1.1, a current 1.0
            // jumps straight to 1.1 because 1.2 is over the limit, while 0.8 goes to 0.88.
            DrawRoomScript.drawRoomScript.SlidersetCur2DDisplayScalebegin (DrawRoomScript.drawRoomScript.curScaleSize + 0.2f > PlatformDefaultValue.maxScaleSize ? PlatformDefaultValue.maxScaleSize : DrawRoomScript.drawRoomScript.curScaleSize + 0.08f);
        });
        Smaller.onClick.AddListener (() => {
            // This mirrors Bigger. With a min of 0.5, a current 0.6 snaps to 0.5 because 0.4 is
            // under the limit, while 1.0 goes to 0.92.
            DrawRoomScript.drawRoomScript.SlidersetCur2DDisplayScalebegin (DrawRoomScript.drawRoomScript.curScaleSize - 0.2f < PlatformDefaultValue.minScaleSize ? PlatformDefaultValue.minScaleSize : DrawRoomScript.drawRoomScript.curScaleSize - 0.08f);
        });

        HelpBtn.onClick.AddListener (() => {
            CSencesController.Instance.fnMobileShowHelpView(ForUITypeEnum.LinMoAdjustDiTuInterface);
        });

        ConfirmBtn.onClick.AddListener(() => {
            // The button hides itself at once, so a second tap cannot start the finishing
            // coroutine again.
            ConfirmBtn.gameObject.SetActive(false);
            if (ShareMethods.curDeviceType == MyDeviceType.iOS || ShareMethods.curDeviceType == MyDeviceType.Android)
                CUserInterface.fnSetLoading("1");//结算完比例尺后，如果2D中有物体，先出loading遮罩住屏幕
            StartCoroutine(MobileUIManager.GetWindow<MobileTopBtnPanel>().AccomplishFasmile());//结算比例尺,将其他的绘制物体舞台化

        });
    }

    public override void Close()
    {
        base.Close();
        IsMobileFas = false;
    }
}
