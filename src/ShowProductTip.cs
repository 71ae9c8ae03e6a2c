/*
 * Drives the hover overlay of one product card and its favourite and quality-check buttons.
 * Pointer enter shows the tip and the enabled buttons and hides the multi-material badge and the
 * logo. Pointer exit reverses this. Button clicks open confirmation panels, and their results go
 * to PCController with a record ID read from the card's hierarchy. Server callbacks show a message
 * for 2.5 seconds and, on success, refresh the model-test list in LeftMenuManger.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class ShowProductTip : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{

    public GameObject Tip;
    public Button Fav;
    public Button testPassBtn;//质检通过
    public Button testNotPassBtn;//质检否决
    public GameObject MutMat;
    public GameObject Logo;
    /// <summary>
    /// Latches true the first time MutMat is found active on hover and is never reset. Exit uses it
    /// to tell whether the badge should reappear.
    /// </summary>
    bool isMulit = false;
    public bool showTestBtn;
    public bool ShowFavBtn = true;
    public Sprite favrioutSprite;
    public Sprite unFavrioutSprite;
    [HideInInspector]
    public int ID;

    bool favrioutSate = false;
    public void OnPointerEnter(PointerEventData eventData)
    {
        Tip.SetActive(true);
        if (ShowFavBtn)
        {
            Fav.gameObject.SetActive(true);
        }
        if (showTestBtn)
        {
            testPassBtn.gameObject.SetActive(true);
            testNotPassBtn.gameObject.SetActive(true);
        }
        if (isMulit)
        {
            MutMat.SetActive(false);
        }
        else if (MutMat.activeSelf)
        {
            isMulit = true;
            MutMat.SetActive(false);
        }
        // The logo is hidden only when its "logo" child actually holds a texture. A card with no
        // logo image keeps the empty object as it is.
        if (Logo.transform.Find("logo").GetComponent<RawImage>().texture != null) Logo.SetActive(false);
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        // The coroutine is started on this component, not on Tip, so it keeps running after Tip is
        // deactivated on the next line.
        StartCoroutine(Tip.GetComponent<MouseEnterOrExit>().waitClose());
        Tip.SetActive(false);
        // All three buttons are hidden whatever ShowFavBtn and showTestBtn say, which is harmless
        // for buttons that were never shown.
        Fav.gameObject.SetActive(false);
        testPassBtn.gameObject.SetActive(false);
        testNotPassBtn.gameObject.SetActive(false);
        if (isMulit)
        {
            MutMat.SetActive(true);
        }
        if (Logo != null && Logo.transform.Find("logo") != null && Logo.transform.Find("logo").GetComponent<RawImage>() != null && Logo.transform.Find("logo").GetComponent<RawImage>().texture != null) Logo.SetActive(true);
    }
    // Use this for initialization
    public void Start()
    {
        Fav.onClick.AddListener(() => {
            FavrioutState = !FavrioutState;
        });
        testPassBtn.onClick.AddListener(() => {
            testPass();
        });
        testNotPassBtn.onClick.AddListener(() => {
            testNotPass();
        });
    }

    void testPass()
    {
        GlobalAlterPanel.Instance.Open("确定完成检测？", "取消", "确定", "", (n) =>
        {
            if (n)
            {
                // The record ID is the name of the first child under "recordID", parsed as an
                // integer. A non-numeric name makes int.Parse throw.
                if (transform.Find("recordID") != null && transform.Find("recordID").GetChild(0) != null)
                {
                    PCController.pcController.personProductModelQCTestSuccess(int.Parse(transform.Find("recordID").GetChild(0).name), ProductModelQCTestSuccessCallback);
                }
            }
        });
    }
    void testNotPass()
    {
        NotPassCommitPanel.Instance.Open((n, str) =>
        {
            if (n)
            {
                if (transform.Find("recordID") != null && transform.Find("recordID").GetChild(0) != null)
                {
                    PCController.pcController.personProductModelQCTestFailed(int.Parse(transform.Find("recordID").GetChild(0).name), str, ProductModelQCTestFailedCallback);
                }
            }
        });
    }
    void ProductModelQCTestSuccessCallback(bool IsSuccess, ProductModelQCTestSuccessResponseData data)
    {
        // Success needs both the request and the operation to succeed. Otherwise ErrorMessage is
        // written to the diagnosis log.
        if (IsSuccess && data.IsOperationSuccess)
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("质检通过成功！", 2.5f);
            UIBaseManger.GetWindow<LeftMenuManger>().RefreshModelTest();
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("质检通过失败，请重新尝试！", 2.5f);
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("质检通过失败 : " + data.ErrorMessage, false);
        }
    }
    void ProductModelQCTestFailedCallback(bool IsSuccess, ProductModelQCTestFailedResponseData data)
    {
        if (IsSuccess && data.IsOperationSuccess)
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("质检否决成功！", 2.5f);
            UIBaseManger.GetWindow<LeftMenuManger>().RefreshModelTest();
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("提交失败，请重新尝试！", 2.5f);
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("质检否决失败 : " + data.ErrorMessage, false);
        }
    }
    public bool FavrioutState
    {
        private set
        {
            // An unchanged value sends no request, so a repeated click with the same state costs
            // nothing.
            if (value == favrioutSate) return;
            ZFTools.SetFavrioutState(ID, value, (isSuccess) => {
                if (isSuccess)
                {
                    Fav.transform.GetComponent<Image>().sprite = value ? favrioutSprite : unFavrioutSprite;
                }
            }, 1);
            // The state flips right away, while the sprite changes only in the callback once the
            // request reports success.
            favrioutSate = value;
        }
        get { return favrioutSate; }
    }

    /// <summary>
    /// Sets the sprite and stored state directly without calling ZFTools, so it sends no request.
    /// </summary>
    public void SetFavSprite(bool isFav)
    {
        Fav.transform.GetComponent<Image>().sprite = isFav ? favrioutSprite : unFavrioutSprite;
        favrioutSate = isFav;

    }

}
