/*
 * Drives a persistent loading overlay with one shared instance, loadingPanel. The openLoading
 * overloads show the overlay: the one with a cancel callback adds a confirmed cancel button, and
 * the message-only one may show cancel3dBtn, whose action depends on cancelType. ShowProgress
 * swaps the spinning tip image for a percentage slider. closeLoading fades out and resets the
 * controls once the tween ends. While mLodingPangelGameObject is active, FixedUpdate animates the
 * tip sprite and shows escalating wait messages every 10 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;

public class LoadingPanel : MonoBehaviour
{

    //loading遮罩层
    [HideInInspector]
    public static LoadingPanel loadingPanel;  //只有创建过loadingPanel后才可以使用
    public Text titleMsg;   //提示信息
    public Text cancelButtonText;
    public Button cancel3dBtn;
    public Slider slider;
    public Text LoadingProgress;
    public LoadingCancelType cancelType;
    public Image BG;
    public Text text2;
    public Text progressText;
    public Image image;
    Color gray = new Color(0.65f, 0.65f, 0.65f);
    private bool isOpen = false;
    public Button mCancelButton;
    public GameObject mLodingPangelGameObject;
    public float animSpeed = 10f;    // 动画速度
    // 图片数组,
    public Sprite[] sprite;
    public Image tipImage;
    /// <summary>
    /// Cached in Init and used as the modulus for the sprite animation, so sprite must not be empty
    /// or the index calculation divides by zero.
    /// </summary>
    private int spriteLength;                               // 动画的长度
    public float passedTime = 0;
    public int alertCount = 0;


    private void OnEnable()
    {
        CheckInit();
        // Each time the panel is enabled, the slider starts again from 0.
        slider.value = 0;
    }

    /// <summary>
    /// 打开时背景颜色淡入的动画
    /// </summary>
    public void AnimiOpen()
    {
        BG.material.color = Color.white;
        // The background goes white at once, then tweens to gray in 0.35 s while the CanvasGroup
        // fades in over 0.45 s.
        BG.material.DOColor(gray, 0.35f);
        transform.GetComponent<CanvasGroup>().DOFade(1, .45f);
    }
    void Awake()
    {
        CheckInit();
    }

    private void CheckInit()
    {
        if (loadingPanel == null)
        {
            loadingPanel = this;
            // Only the first instance runs Init, so the cancel3dBtn listener is registered once.
            Init();//初始化
        }
        else if (loadingPanel != this)
        {
            Destroy(gameObject);
        }
    }
    private void Init()
    {
        spriteLength = sprite.Length;
        slider.gameObject.SetActive(false);
        LoadingProgress.gameObject.SetActive(false);
        // Handles one click per arming: the action follows cancelType and then cancelType goes
        // back to none, so the button does nothing more until a caller sets it again.
        cancel3dBtn.onClick.AddListener(() =>
        {
            switch (cancelType)
            {
                case LoadingCancelType.ShowCancle:
                    CUserInterface.userInterface.fncancelReturn2DEmpty3DResource();
                    titleMsg.text = "正在取消,请稍候...";
                    break;
                case LoadingCancelType.AIRoomCancle:
                    CUserInterface.userInterface.fnCancelAiRoom();
                    break;
                case LoadingCancelType.BackTo2D:
                    // BackTo2D only asks for confirmation here; the exit itself happens in
                    // CallBack when the dialog returns true.
                    GlobalAlterPanel.Instance.Open("是否退回到我的界面", "取消", "确定", "",
                        CallBack);
                    break;
                case LoadingCancelType.krPano:
                    closeLoading();
                    UIBaseManger.GetWindow<PictureLibraryPanel>().CancelKrPano();
                    break;
                default:
                    break;
            }
            cancelType = LoadingCancelType.none;
        });
    }

    private void CallBack(bool state)
    {
        if (state)
        {
            // Confirming the exit sets these PCController flags before clearing the current
            // program data with "QuitUnity".
            PCController.saveStatus = 0;
            PCController.backExitDesign = true;

            CUserInterface.userInterface.fnClearCurrentProgramData("QuitUnity");
        }
    }

    void Start()
    {
        InitControlsStatus();
        DontDestroyOnLoad(gameObject);

    }
    void InitControlsStatus()
    {
        mLodingPangelGameObject.SetActive(false);
        mCancelButton.gameObject.SetActive(false);
        mCancelButton.onClick.RemoveAllListeners();
        cancel3dBtn.gameObject.SetActive(false);
    }

    //读取加载的提示语和取消的提示语
    public void openLoading(string loadingText, string cancelButtonText, string confirmCancelText, Func<CancelResult> cancelCallback = null)
    {
        titleMsg.text = loadingText;
        this.cancelButtonText.text = cancelButtonText;
        mCancelButton.interactable = true;

        mLodingPangelGameObject.SetActive(true);
        mCancelButton.gameObject.SetActive(true);

        slider.gameObject.SetActive(false);
        tipImage.gameObject.SetActive(true);
        isOpen = true;
        AnimiOpen();
        // Old listeners are removed first so a click runs only the handler from the latest call.
        mCancelButton.onClick.RemoveAllListeners();
        mCancelButton.onClick.AddListener(() =>
        {
            if (this.Confirm(confirmCancelText, "取消确认"))
            {
                this.cancelButtonText.text = cancelButtonText + "...";
                mCancelButton.interactable = false;
                if (cancelCallback == null)
                {
                    closeLoading();
                }
                else
                {
                    var result = cancelCallback();
                    // A refused cancel keeps the overlay open, turns the button back on, restores
                    // its label and shows the reason as a toast.
                    if (result.Result)
                    {
                        closeLoading();
                    }
                    else
                    {
                        mCancelButton.interactable = true;
                        this.cancelButtonText.text = cancelButtonText;
                        this.ShortToast(result.CanotCancellReason);
                    }

                }
            }
        });
    }


    public void openLoading()
    {
        Debug.Log("Open Loading 111111111111111");
        AnimiOpen();
        string loadingText = "正在保存,请稍候...";
        slider.gameObject.SetActive(false);
        tipImage.gameObject.SetActive(true);
        // Resolves to the (string, bool) overload, so the little tip text is shown.
        openLoading(loadingText);
    }

    /// <summary>
    /// 重载方法
    /// </summary>
    /// <param name="msg">loading提示语</param>
    /// <param name="showLittleTip">是否显示小提示</param>
    public void openLoading(string msg, bool showLittleTip = true)
    {
        Debug.Log(msg + " Open Loading 22222222222222");
        isOpen = true;
        AnimiOpen();
        mLodingPangelGameObject.SetActive(true);
        mCancelButton.gameObject.SetActive(false);
        slider.gameObject.SetActive(false);
        tipImage.gameObject.SetActive(true);
        // cancel3dBtn appears only in scene 1 and only after a caller has set cancelType to a
        // value other than none.
        if (ZFTools.IsCurrentScene(1) && cancelType != LoadingCancelType.none)
        {
            cancel3dBtn.gameObject.SetActive(true);
        }
        text2.gameObject.SetActive(showLittleTip);
        // For ShowCancle the fixed "entering 3d" text replaces msg.
        titleMsg.text = cancelType == LoadingCancelType.ShowCancle ? "正在进入3d..." : msg;
    }


    /// <summary>
    /// 参数是下载百分比（0-100）
    /// </summary>
    /// <param name="value"></param>
    public void ShowProgress(string value)
    {
        tipImage.gameObject.SetActive(false);
        slider.gameObject.SetActive(true);
        // value must be an integer string from 0 to 100, for example "45" sets the slider to 0.45
        // and the label to "45%"; a non-integer string throws when parsed.
        slider.value = int.Parse(value) / 100.0f;
        LoadingProgress.gameObject.SetActive(true);
        LoadingProgress.text = value + "%";
    }

    public void closeLoading()
    {
        isOpen = false;
        var tween = BG.material.DOColor(Color.white, .35f);
        transform.GetComponent<CanvasGroup>().DOFade(0, 0.25f);
        // If openLoading runs again before the fade ends, isOpen is true again, so the callback
        // fades back in instead of hiding the controls.
        tween.OnComplete(() =>
        {
            if (!isOpen)
            {
                BG.gameObject.SetActive(false);
                mCancelButton.gameObject.SetActive(false);
                mCancelButton.onClick.RemoveAllListeners();
                // cancelType is cleared here only when cancel3dBtn was showing.
                if (cancel3dBtn.gameObject.activeSelf)
                {
                    cancelType = LoadingCancelType.none;
                    cancel3dBtn.gameObject.SetActive(false);
                }

                slider.value = 0;
                passedTime = 0;
                slider.gameObject.SetActive(false);
                LoadingProgress.gameObject.SetActive(false);
                tipImage.gameObject.SetActive(false);
            }
            else
            {
                AnimiOpen();
            }
        });
    }

    private void FixedUpdate()
    {
        if (mLodingPangelGameObject.activeSelf)
        {
            // Time.deltaTime inside FixedUpdate gives the fixed step, so passedTime adds up wait
            // time in seconds.
            passedTime += Time.deltaTime;
            if (passedTime > 10)//10s未停止显示进度
            {
                alertCount++;
                passedTime = 0;
                if (AlertGlobalTipPanel.Instance != null && cancelType != LoadingCancelType.krPano)
                {
                    // Alerts 1 and 2 stay silent. Alerts 3 to 5 (after about 30 s) say resources
                    // are loading, and alert 6 onward (about 60 s) warn about the network. The
                    // krPano type never shows them.
                    if (alertCount >= 6)
                    {
                        AlertGlobalTipPanel.Instance.ShowTipsMessgae("当前您的网络连接质量不佳,请检测网络状况...", 2.5f);
                    }
                    else
                    if (alertCount >= 3)
                    {
                        AlertGlobalTipPanel.Instance.ShowTipsMessgae("资源加载中,请耐心等待...", 2.5f);
                    }
                }
            }

            // 计算当前索引
            var index = (int)(Time.time * animSpeed) % (spriteLength);
            tipImage.sprite = sprite[index];
        }
        else
        {
            if (alertCount > 0)
            {
                // The alert count starts over only after the panel object has been deactivated.
                alertCount = 0;
            }
        }
    }

    /// <summary>
    /// Returned by the cancel callback given to openLoading: Result false keeps loading open and
    /// CanotCancellReason is the message shown to the user.
    /// </summary>
    public class CancelResult
    {
        public bool Result { get; set; }

        public string CanotCancellReason { get; set; }
    }

}
