/*
 * Drives a personal home screen in Unity. It wires buttons and toggles to other panels and
 * switches between the home, product and solution views, and between the client, basic-data and
 * solution sub-views, using DOTween slide-and-scale animations. Open sets up the screen by user
 * identity and loads the profile name and avatar. It then either pages the client list into pooled
 * rows of eight or, for the YeZhu identity, loads or creates that user's own client record. A
 * range switch sends the new range to the server, then reloads data through three requests whose
 * callbacks share completion flags. Preference toggles mirror static PCController flags and write
 * changes back to the server, reverting on failure; version checks, cache clearing, logoff and
 * pop-up reminders are handled here too.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;
using Newtonsoft.Json;

public class PersonHomePanel : UIView
{
    /// <summary>
    /// Raised from OnCallBack with the client row the user clicked, before that client is stored as
    /// the current selection.
    /// </summary>
    public System.Action<ClientsResponseData> SetCusotmerDataDetailHandel;

    public Button selfDataBtn;

    public Button AddLicenceBtn;

    public Transform ButtonTrans;

    public RectTransform BGtransform;
    /// <summary>
    /// 客户管理
    /// </summary>
    public Button customMgrBtn;
    /// <summary>
    /// 基础数据
    /// </summary>
    public Button basicBtn;

    public Button solutionBtn;
    /// <summary>
    /// 用户头像姓名
    /// </summary>
    public Text selfText;
    public RawImage selfImage;
    /// <summary>
    /// VIP图片显示，根据VIP情况
    /// </summary>
    public GameObject vipImage;
    private Texture2D defaultTexture;

    /// <summary>
    /// Holds only the left-column buttons that were active at the last RefreshButtons call, in
    /// child order. SetLeftBtnState uses the position in this list to place the highlight, so it
    /// must be refreshed whenever a button is shown or hidden.
    /// </summary>
    private List<Button> ActiveButtons = new List<Button>();

    public Toggle SolutionStoreBtn;

    public Toggle singleItemBtn;

    public Toggle selfBtn;

    public Toggle designBtn;

    public Button createBtn;

    public Button searchBtn;

    public InputField searchInput;
    // The search text of the last client list request; page requests repeat it.
    private string clientSearchText = "";


    public Button activityBtn;

    public Button renderBtn;
    /// <summary>
    /// 编辑报价单备注
    /// </summary>
    public Button editRemarkBtn;

    public Button abortBtn;

    public Button versionBtn;

    public Button ClearCacheBtn;

    public Button quitBtn;

    public GameObject civeAndOfficeGame;
    /// <summary>
    /// 版本更换按钮（需要自定义动画）
    /// </summary>
    public Button VersionChangeBtn;
    /// <summary>
    /// 版本更换按钮（原生）
    /// </summary>
    public Button VersionChangeBtn2;
    /// <summary>
    /// 文字，字体变化
    /// </summary>
    public Text CiveText;
    public Text OfficeText;
    /// <summary>
    /// 客户偏好选择开关
    /// </summary>
    public Toggle PhotoBrandTog;
    public Toggle DesignBrandTog;
    public Toggle ShopBrandTog;
    public Toggle NoPriceTog;
    /// <summary>
    /// 客户管理界面
    /// </summary>
    public GameObject clientInfoGameObject;
    /// <summary>
    /// 基础数据界面
    /// </summary>
    public GameObject basicGameObject;
    /// <summary>
    /// 方案界面
    /// </summary>
    public GameObject personSolutionGameObject;

    /// <summary>
    /// Green as 0-1 floats from 80/165/81 out of 255; the left-button code below uses
    /// ZFTools.BrandGreen instead.
    /// </summary>
    private Color selectColor = new Color(80f / 255f, 165f / 255f, 81f / 255f);
    private Color defaultColor = new Color(1f, 1f, 1f, 1f);

    public GameObject HomePanel;

    public GameObject ProductPanel;

    public GameObject SolutionPanel;

    public Transform ButtonBG;

    /// <summary>
    /// Range type requested by the last switch click; stays -1 until one is made, and is only
    /// committed to PCController.CurrentRangeType when the server confirms it.
    /// </summary>
    private int rangeTypeIndex = -1;

    #region 数据总览

    /// <summary>
    /// Fixed set of reusable list rows, one per client shown on a page; Refresh fills them by
    /// position instead of instantiating new rows.
    /// </summary>
    private List<ButtonNode> _buttonPool;
    /// <summary>
    /// Total client record count reported by the last successful list response; zero hides every
    /// row and, after a load, shows the no-record text.
    /// </summary>
    private int dataCount;
    public PageManager pageController;
    private int pageCount { get; set; }
    /// <summary>
    /// One-based page number of the reminder request in progress; it advances after each page and
    /// Close resets it to 1.
    /// </summary>
    private int _index = 1;

    private DeviceAutoLoginResponseResultData LoginData;
    private MutilDeviceLoginReponseResultData NewLoginData;
    private GetCustomerInfoData infoData;

    // 数据总览
    public GameObject customItemPrefab;
    public Transform viewParent;
    private List<ClientsResponseData> Items { get; set; }

    List<RemindersData> remindersItem = new List<RemindersData>();

    /// <summary>
    /// Total reminder count reported by the server, used to work out how many pages of ten to
    /// request.
    /// </summary>
    private int count;
    /// <summary>
    /// 无记录文字
    /// </summary>
    public Text txtNoRecords;
    #endregion

    /// <summary>
    /// 已选择的客户数量
    /// </summary>
    private int customerNum = 0;
    /// <summary>
    /// Binds one pooled row's texts and button. The click listener captures the row's fixed index,
    /// so a row always reports its own position, whichever client it currently shows.
    /// </summary>
    public class ButtonNode
    {
        public GameObject item;
        public Button button;
        public Text import, name, phone, timer;
        public int index;
        /// <summary>
        /// Multicast delegate; Refresh removes and re-adds OnCallBack so that each row holds
        /// exactly one subscription however often the list is redrawn.
        /// </summary>
        public System.Action<int> CallBack;
        public ButtonNode(GameObject item, Button button, Text import, Text name, Text phone, Text timer, int index)
        {
            this.item = item;
            this.button = button;
            this.import = import;
            this.name = name;
            this.phone = phone;
            this.timer = timer;
            this.index = index;
            this.button.onClick.AddListener(() =>
            {
                if (CallBack != null)
                    CallBack(index);
            });
        }
    }
    /// <summary>
    /// 新版本下载地址
    /// </summary>
    private string newVersionDownloadURL;

    /// <summary>
    /// Three completion flags for the requests sent after a successful range switch.
    /// RangeTypeCallBack clears them, each callback sets its own, and whichever finishes last
    /// closes the loading panel.
    /// </summary>
    private bool CategorySuccessCallBackSucess;
    private bool getCategoryConfigCallbackSuccess;
    private bool MenuCallBackSucess;

    /// <summary>
    /// Registers every listener once, records the avatar's default texture and builds the row pool.
    /// It must run before Open, which invokes these listeners.
    /// </summary>
    public override void Init()
    {
        selfDataBtn.onClick.AddListener(() =>
        {
            UIManger.Instance.OpenPanel<CustomerDataInfoPanel>().Open();
        });
        // customMgrBtn gets a second listener below. Invoking it therefore runs this sub-view
        // animation first and then reloads page 1 of the unfiltered list.
        customMgrBtn.onClick.AddListener(ClickCustomerBtn);
        basicBtn.onClick.AddListener(ClickBasicInfoBtn);
        solutionBtn.onClick.AddListener(ClickSolutionBtn);
        // 数据总览相关
        createBtn.onClick.AddListener(() =>
        {
            UIManger.Instance.OpenPanel<CreateCustomPanel>().Open();
        });
        // The search button and the end of editing both store the query and request page 1 with
        // eight rows per page, so later page requests repeat the same filter.
        searchBtn.onClick.AddListener(() =>
        {
            clientSearchText = searchInput.text;
            PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), searchInput.text, SearchCallBack, 8, 1);
        });
        searchInput.onEndEdit.AddListener((n) =>
        {
            clientSearchText = searchInput.text;
            PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), searchInput.text, SearchCallBack, 8, 1);
        });
        // Clearing clientSearchText here keeps paging on the full list after the client manager is
        // reopened.
        customMgrBtn.onClick.AddListener(() =>
        {
            clientSearchText = "";
            PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), "", SearchCallBack, 8, 1);
        });

        // Only VIP users reach the licence panel; others get the no-permission panel with code 2.
        AddLicenceBtn.onClick.AddListener(() =>
        {
            if (ZFTools.IsVip)
            {
                UIManger.Instance.OpenPanel<AddLicencePanel>().Open();
            }
            else
            {
                NoPermissionPanel.Instance.Open(2);
            }
        });

        // Toggle handlers act only when turned on, so the turning-off call that comes with another
        // toggle's change does nothing. Each one opens its view and slides the other two away,
        // with the sign of closeX choosing the side.
        SolutionStoreBtn.onValueChanged.AddListener((bool a) =>
        {
            if (SolutionStoreBtn.isOn)
            {
                UIManger.Instance.OpenPanel<SolutionStorePanel>().Open();

                HomeAnimiOpen(SolutionPanel);
                HomeAnimClose(this.HomePanel, 1700);
                HomeAnimClose(ProductPanel, 1700);

            }
        });

        singleItemBtn.onValueChanged.AddListener((bool a) =>
        {
            if (singleItemBtn.isOn)
            {
                UIManger.Instance.OpenPanel<ShowSingleProduct>().Open();
                UIManger.Instance.OpenPanel<ShowSingleProduct>().RefreshCurCustomer();

                HomeAnimiOpen(ProductPanel);
                HomeAnimClose(this.HomePanel, 1700);
                HomeAnimClose(SolutionPanel, -1700);
            }
        });
        // Also reached by setting selfBtn.isOn in code, as the design limit checks and
        // clickSelfBtn do, which brings the home view back.
        selfBtn.onValueChanged.AddListener((bool a) =>
        {
            if (selfBtn.isOn)
            {
                HomeAnimiOpen(this.HomePanel);
                HomeAnimClose(ProductPanel, -1700);
                HomeAnimClose(SolutionPanel, -1700);
            }
        });
        // Starting a new design is limited for non-VIP users by solution count: YeZhu users may
        // have up to 9 and others up to 2. At the limit the toggle falls back to selfBtn and the
        // no-permission panel opens with code 0.
        designBtn.onValueChanged.AddListener((bool a) =>
        {
            if (designBtn.isOn)
            {
                if (!ZFTools.IsVip)
                {
                    if (ZFTools.PersonIdentity == CustomerIdentity.YeZhu)
                    {
                        if (ZFTools.getSolutionNum() >= 10)
                        {
                            selfBtn.isOn = true;
                            NoPermissionPanel.Instance.Open(0);
                        }
                        else
                        {
                            PCController.pcController.BeginNewDesign();
                        }

                    }
                    else
                    {
                        if (ZFTools.getSolutionNum() >= 3)
                        {
                            selfBtn.isOn = true;
                            NoPermissionPanel.Instance.Open(0);
                        }
                        else
                        {
                            PCController.pcController.BeginNewDesign();
                        }
                    }
                }
                else
                {
                    PCController.pcController.BeginNewDesign();
                }
            }
        });
        // Puts the running app version into the version button label.
        versionBtn.GetComponentInChildren<Text>().text = "版本更新 (" + Application.version + ")";

        activityBtn.onClick.AddListener(() =>
        {
            UIManger.Instance.OpenPanel<ActivityPanel>().Open();
        });

        renderBtn.onClick.AddListener(() =>
        {
            UIManger.Instance.OpenPanel<RenderMangerPanel>().Open();
        });

        editRemarkBtn.onClick.AddListener(() =>
        {
            UIManger.Instance.OpenPanel<EditQuotationRemarkPanel>().Open();
        });

        abortBtn.onClick.AddListener(() =>
        {
            UIManger.Instance.OpenPanel<AbortUsPanel>().Open();
        });

        ClearCacheBtn.onClick.AddListener(() =>
        {
            GlobalAlterPanel.Instance.Open("确定要清除缓存文件吗?", "取消", "确定", "", ClearCacheAlertMessageCallback);
        });

        quitBtn.onClick.AddListener(() =>
        {
            GlobalAlterPanel.Instance.Open("确定要退出吗?", "取消", "确定", "", alertMessageCallback);
        });
        //版本更换按钮（自定义）
        VersionChangeBtn.onClick.AddListener(() =>
        {
            VersionChangeClick(CiveText.color.a);
        });
        //版本更换按钮（原生）
        VersionChangeBtn2.onClick.AddListener(() =>
        {
            VersionChangeClick(CiveText.color.a);
        });
        // Sends the version check; myCheckVersionCallback handles every outcome.
        versionBtn.onClick.AddListener(() =>
        {
            PCController.pcController.checkVersion(myCheckVersionCallback);
        });

        // Keeps the texture the avatar image starts with, so RefreshSelfInfo can restore it when a
        // profile has no image URL.
        defaultTexture = selfImage.mainTexture as Texture2D;
        // Eight rows, matching the page size of 8 used by every client list request.
        CreateButtonPool(8);
    }
    /// <summary>
    /// Runs the basic-data button's listener, which switches the sub-view exactly as a user click
    /// would.
    /// </summary>
    public void ClickBaic()
    {
        basicBtn.onClick.Invoke();
    }
    /// <summary>
    /// 根据主界面的范围设置进入的对应范围模式
    /// </summary>
    public void SetCivleOrOffice(int tempValue)
    {
        // Passes an int straight into the alpha-based switch: 1 requests range 0 and any other
        // value requests range 1.
        StopCoroutine(Waitfor());
        VersionChangeClick(tempValue);
    }
    /// <summary>
    /// 版本更改点击
    /// </summary>
    /// <param name="value"></param>
    private void VersionChangeClick(float value)
    {
         // Both switch buttons stay disabled until RangeTypeCallBack runs, which stops a second
         // request from being sent while one is pending. Any alpha other than exactly 1, including
         // a value halfway through a color fade, requests range 1.
         VersionChangeBtn.interactable = false;
         VersionChangeBtn2.interactable = false;
        // The caller passes the alpha of CiveText: alpha 1 means the first range is shown fully
        // lit, so the request asks for range 1; any other alpha asks for range 0. Example: alpha
        // 0.5 gives rangeType 1, alpha 1 gives rangeType 0.
        int rangeType = value == 1 ? 0 : 1;
        // Kept so the callback can commit the requested range only after the server accepts it.
        rangeTypeIndex = rangeType;
        PCController.pcController.personUpdateRangeType(rangeType, RangeTypeCallBack);
    }
    /// <summary>
    /// 偏好点击（执行切换）
    /// </summary>
    private void CustomerPreferenceClick()
    {
        // Sends all four toggle states at once as 1 for on and 0 for off, so a change to one
        // toggle resends the others unchanged.
        PCController.pcController.personUpdateCustomerPreference(Convert.ToInt32(PhotoBrandTog.isOn), Convert.ToInt32(DesignBrandTog.isOn), Convert.ToInt32(ShopBrandTog.isOn), Convert.ToInt32(NoPriceTog.isOn), UpdateCustomerPreferenceCallBack);
    }
    /// <summary>
    /// 判断版本转换（方案没有版本转换）
    /// </summary>
    /// <returns></returns>
    IEnumerator Waitfor()
    {
        // Waits three frames before reading PCController.IsCanRange, giving other code those
        // frames to set it after Open starts this coroutine.
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        // YeZhu users never get the range switch; Open already hides it for them.
        if (ZFTools.PersonIdentity != CustomerIdentity.YeZhu)
        {
            SwitchRangeType(PCController.IsCanRange);
        }
    }
    /// <summary>
    /// 是否是业主，是否可以改变偏好
    /// </summary>
    /// <param name="state"></param>
    private void SwitchRangeType(bool state)
    {
        // Shows or hides the whole switch; when it is hidden, the toggles and animation are left
        // as they are.
        civeAndOfficeGame.SetActive(state);
        if (!state)
        {
            return;
        }
        // Passing false syncs the toggles from the cached PCController flags instead of asking the
        // server.
        VersionChangeState(false);
    }
    /// <summary>
    /// 版本转换
    /// </summary>
    /// <param name="iscallback"></param>
    private void VersionChangeState(bool iscallback)
    {

        // Returns if the panel has been destroyed or hidden, if the switch button is gone, or if
        // scene 1 is current, so late callbacks and coroutines do not touch the UI.
        if (this == null || this.gameObject == null || !this.gameObject.activeSelf || VersionChangeBtn.gameObject == null || ZFTools.IsCurrentScene(1))
        {
            return;
        }
        // Preference toggles exist only in range 0; their parent rows are hidden in range 1.
        bool isactive = PCController.CurrentRangeType == 0;
        PhotoBrandTog.transform.parent.gameObject.SetActive(isactive);
        DesignBrandTog.transform.parent.gameObject.SetActive(isactive);
        ShopBrandTog.transform.parent.gameObject.SetActive(isactive);
        NoPriceTog.transform.parent.gameObject.SetActive(isactive);
        // When iscallback is true, the server is asked for preferences and
        // GetCustomerPreferenceCallBack applies them; otherwise the cached flags are applied at
        // once.
        if (isactive)
        {
            if (iscallback)
            {
                PCController.pcController.personGetCustomerPreference(GetCustomerPreferenceCallBack);
            }
            else
            {
                SetCustomerPreference();
            }
        }
        // Moves the switch knob to x 35 for range 0 or -35 for range 1, then fades the two labels.
        // The new CiveText alpha, 0.5 in range 0 and 1 in range 1, is what the next click reads,
        // so each click asks for the other range.
        if (isactive)
        {
            VersionChangeBtn.gameObject.transform.DOLocalMove(new Vector3(35, -2, 0), 0.5f).SetEase(Ease.InOutFlash).OnComplete(() =>
            {
                CiveText.DOColor(new Color(0.5f, 0.5f, 0.5f, 0.5f), 1f);
                OfficeText.DOColor(Color.white, 1f);
            });
        }
        else
        {
            VersionChangeBtn.gameObject.transform.DOLocalMove(new Vector3(-35, -2, 0), 0.5f).SetEase(Ease.InOutFlash).OnComplete(() =>
            {
                CiveText.DOColor(Color.white, 1f);
                OfficeText.DOColor(new Color(0.5f, 0.5f, 0.5f, 0.5f), 1f);
            });
        }
    }



    /// <summary>
    /// 设置偏好按钮的回调显示
    /// </summary>
    private void SetCustomerPreference()
    {
        // Listeners are removed before isOn is set, because changing isOn raises onValueChanged
        // and would otherwise send an update to the server for values that came from it.
        PhotoBrandTog.onValueChanged.RemoveAllListeners();
        DesignBrandTog.onValueChanged.RemoveAllListeners();
        ShopBrandTog.onValueChanged.RemoveAllListeners();
        NoPriceTog.onValueChanged.RemoveAllListeners();
        PhotoBrandTog.isOn = PCController.DisplayLogoOnBrochure;
        DesignBrandTog.isOn = PCController.DisplayLogoOnDesign;
        ShopBrandTog.isOn = PCController.DisplayLogoOnQuotation;
        NoPriceTog.isOn = PCController.dontDisplayProductPrice;
        // Listeners are added back only after the values are set, so from here on only user
        // changes reach CustomerPreferenceClick.
        PhotoBrandTog.onValueChanged.AddListener((bool a) =>
        {
            CustomerPreferenceClick();
        });
        DesignBrandTog.onValueChanged.AddListener((bool a) =>
        {
            CustomerPreferenceClick();
        });
        ShopBrandTog.onValueChanged.AddListener((bool a) =>
        {
            CustomerPreferenceClick();
        });
        NoPriceTog.onValueChanged.AddListener((bool a) =>
        {
            CustomerPreferenceClick();
        });
    }
    /// <summary>
    /// 切换范围许可点击回调
    /// </summary>
    /// <param name="state"></param>
    /// <param name="data"></param>
    private void RangeTypeCallBack(bool state, defaultData data)
    {
        // Re-enables the switch buttons whatever the outcome.
        VersionChangeBtn.interactable = true;
        VersionChangeBtn2.interactable = true;

        // On failure the stored range is left unchanged and VersionChangeState(true) redraws the
        // switch from it, moving the knob back to the current range.
        if (!state || !data.IsOperationSuccess)
        {
            if (ZFTools.PersonIdentity != CustomerIdentity.YeZhu)
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(string.Format("切换失败--{0}", data.ErrorMessage), 2.5f);
            }
            VersionChangeState(true);
            return;
        }

        // Flags are cleared before any request is sent, so none of the three callbacks can see
        // stale true values.
        CategorySuccessCallBackSucess = false;
        getCategoryConfigCallbackSuccess = false;
        MenuCallBackSucess = false;

        // These three requests run independently; each callback saves its own data or shows its
        // error and then checks all three flags.
        PCController.pcController.personGetCategory(getCategoryConfigCallback);
        PCController.pcController.personProductCategoryABCs(ZFTools.GetCustomerID(), 0, "", CategorySuccessCallBack);
        PCController.pcController.personGetClientMenuMataData(ZFTools.GetCustomerID(), MenuCallBack);

        // The new range is committed only after the server accepted it; VersionChangeState then
        // reads it to place the knob and show or hide the preferences.
        PCController.CurrentRangeType = rangeTypeIndex;
        VersionChangeState(true);
    }
    /// <summary>
    /// 偏好开关点击回调
    /// </summary>
    /// <param name="state"></param>
    /// <param name="data"></param>
    private void UpdateCustomerPreferenceCallBack(bool state, defaultData data)
    {
        // On success the static flags take the toggle values the user just set; on failure the
        // toggles are reset from the unchanged flags.
        if (state && data.IsOperationSuccess)
        {
            PCController.DisplayLogoOnBrochure = PhotoBrandTog.isOn;
            PCController.DisplayLogoOnDesign = DesignBrandTog.isOn;
            PCController.DisplayLogoOnQuotation = ShopBrandTog.isOn;
            PCController.dontDisplayProductPrice = NoPriceTog.isOn;
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("切换失败，请重试", 2.5f);
            SetCustomerPreference();
        }
    }
    /// <summary>
    /// 初始查询客户偏好回调
    /// </summary>
    /// <param name="state"></param>
    /// <param name="data"></param>
    private void GetCustomerPreferenceCallBack(bool state, GetCustomerPreferenceResponseData data)
    {
        // The loading panel closes first, whatever the result. On failure the cached flags are
        // kept and still applied to the toggles.
        ZFTools.CloseLoadingPanel();
        if (state && data.IsOperationSuccess)
        {
            PCController.DisplayLogoOnBrochure = data.Result.DisplayLogoOnBrochure;
            PCController.DisplayLogoOnDesign = data.Result.DisplayLogoOnDesign;
            PCController.DisplayLogoOnQuotation = data.Result.DisplayLogoOnQuotation;
            PCController.dontDisplayProductPrice = data.Result.dontDisplayProductPrice;
            SetCustomerPreference();
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("切换失败，请重试", 2.5f);
            SetCustomerPreference();
        }
    }
    /// <summary>
    /// 范围转换之后分类和户型回调
    /// </summary>
    /// <param name="state"></param>
    /// <param name="data"></param>
    private void CategorySuccessCallBack(bool state, ProductCategoryABCsReposneData data)
    {
        // An empty category list leaves the database as it is; an error shows the server message
        // but still counts as finished.
        if (data.IsOperationSuccess)
        {
            if (data.Result.Count > 0)
            {
                //save categories to database
                PCDatabase.pcDatabase.insertProductCategoryByResponseDatas(data.Result);
            }
        }
        else//获取失败提醒
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 2.5f);
        }
        CategorySuccessCallBackSucess = true;
        // Every one of the three callbacks runs this same check. Example: if the menu and category
        // config answer first, only the category callback here sees all three flags set and closes
        // the panel.
        if (CategorySuccessCallBackSucess && getCategoryConfigCallbackSuccess && MenuCallBackSucess)
        {
            ZFTools.CloseLoadingPanel();
        }
    }
    /// <summary>
    /// 范围转换之后范围返回回调
    /// </summary>
    /// <param name="isSuceess"></param>
    /// <param name="data"></param>
    private void getCategoryConfigCallback(bool isSuceess, CategoryConfigResponseData data)
    {
        // Success is judged from the ActionResult.Result string, not from the isSuceess argument.
        if (data.ActionResult.Result == "Success")
        {
            PCDatabase.pcDatabase.insertCategoryProperties(data.CategoryConfig);
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ActionResult.Message, 2.5f);
        }
        getCategoryConfigCallbackSuccess = true;
        if (CategorySuccessCallBackSucess && getCategoryConfigCallbackSuccess && MenuCallBackSucess)
        {
            ZFTools.CloseLoadingPanel();
        }
    }
    /// <summary>
    /// 范围转换之基础原数据回调
    /// </summary>
    /// <param name="state"></param>
    /// <param name="data"></param>
    private void MenuCallBack(bool state, GetClientMeunMateResponseData data)
    {
        if (data.IsOperationSuccess)
        {
            // The whole response is serialized to JSON and stored through ZFTools for later use.
            ZFTools.SaveLeftMenuTxt(JsonConvert.SerializeObject(data));
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("切换成功,基础数据获得成功", 1f);
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 2.5f);
        }
        MenuCallBackSucess = true;
        if (CategorySuccessCallBackSucess && getCategoryConfigCallbackSuccess && MenuCallBackSucess)
        {
            ZFTools.CloseLoadingPanel();
        }
    }
    /// <summary>
    /// 更新回调
    /// </summary>
    /// <param name="isSuceess"></param>
    /// <param name="data"></param>
    private void myCheckVersionCallback(bool isSuceess, CheckVersionReposneData data)
    {

        // Checks the transport result, then the operation result, then whether a newer version was
        // found. Each failing level shows its own tip, and only a found version opens the update
        // panel.
        if (isSuceess)
        {
            if (data.IsOperationSuccess)
            {
                // The download URL is kept in a field and also passed to the update panel along
                // with the forced-upgrade flag.
                if (data.Result.HasFound)
                {
                    //save url for when download
                    newVersionDownloadURL = data.Result.LatestAppVersionInfo.DownloadUrl;
                    if (UIManger.Instance.OpenPanel<UpdatePanel>() != null)
                        UIManger.Instance.OpenPanel<UpdatePanel>().OpenCheckVersion(
                            "有新版本(" + data.Result.LatestAppVersionInfo.Version + ") 是否更新？" + "\n\n" + " 更新内容：" + "\n" +
                            data.Result.LatestAppVersionInfo.Introduction, newVersionDownloadURL, data.Result.LatestAppVersionInfo.IsFocedUpgrade);
                    else
                    {
                        AlertGlobalTipPanel.Instance.ShowTipsMessgae("获取版本信息失败", 2.5f);
                    }
                }
                else
                {
                    AlertGlobalTipPanel.Instance.ShowTipsMessgae("当前已是最新版本", 2.5f);
                }
            }
            else
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae("获取版本信息失败 : " + data.ErrorMessage, 2.5f);
            }
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("获取版本信息失败 : " + data.ErrorMessage, 2.5f);
        }
    }

    private void checkVersionAlertMessageCallback(bool isTrue)
    {
        if (isTrue)
        { //download
            UIManger.Instance.OpenPanel<UpdatePanel>().ChecKDownload();
        }
    }
    /// <summary>
    /// 执行清理
    /// </summary>
    /// <param name="isTrue"></param>
    private void ClearCacheAlertMessageCallback(bool isTrue)
    {
        if (isTrue)
        {
            // Only the furniture cache under persistentDataPath is removed, recursively; any other
            // stored data stays.
            string path = Application.persistentDataPath + "/APP/Furnitures";
            // A delete error is only logged; in both branches the loading panel opened here is
            // closed again at the end.
            ZFTools.OpenLoadingPanel("正在清理,请稍候...", true);
            if (System.IO.Directory.Exists(path))
            {
                try
                {
                    System.IO.Directory.Delete(path, true);
                }
                catch (Exception e)
                {
                    Debug.Log("e = " + e.Message);
                }
            }
            else
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae("暂无缓存", 1f);
            }
            ZFTools.CloseLoadingPanel();
        }
    }

    private void alertMessageCallback(bool isTrue)
    {
        // Logoff happens only after the user confirms the alert; cancelling does nothing.
        if (isTrue)
        {
            //deviceLogoff
            PCController.pcController.PersonNewDeviceLogoff(AppIDType.YZAapp, NewDeviceLogoffCallback);
        }
    }

    private void NewDeviceLogoffCallback(bool isSuceess, defaultAddData data)
    {
        // Clears the selected client before closing this panel and showing sign-in. On failure the
        // user stays here and sees the server error.
        if (isSuceess && data.IsOperationSuccess)
        {
            ZFTools.DeleteCurSelectClientData();
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("退出成功", 1f);
            Close();
            UIManger.Instance.OpenPanel<SignInPanel>().Open();
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 2.5f);
        }
    }

    /// <summary>
    /// 旧的退出回调
    /// </summary>
    /// <param name="isSuceess"></param>
    /// <param name="data"></param>
    [Obsolete("废弃的退出回调", true)]
    private void deviceLogoffCallback(bool isSuceess, DeviceLogoffResponseData data)
    {
        // Marked obsolete with error set to true, so any code that refers to this method fails to
        // compile.
        if (isSuceess && data.IsOperationSuccess)
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("退出成功", 1f);
            Close();
            UIManger.Instance.OpenPanel<SignInPanel>().Open();
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 2.5f);
        }
    }

    /// <summary>
    /// 客户管理按钮点击
    /// </summary>
    private void ClickCustomerBtn()
    {
        // Highlights the button, then slides the client sub-view in and the other two out.
        // AnimClose only moves them off-screen and leaves them active.
        SetLeftBtnState(customMgrBtn);
        AnimiOpen(clientInfoGameObject);
        AnimClose(basicGameObject);
        AnimClose(personSolutionGameObject);
    }
    /// <summary>
    /// 点击基础信息按钮
    /// </summary>
    private void ClickBasicInfoBtn()
    {
        SetLeftBtnState(basicBtn);
        // Switching to basic data clears the no-record text and the search input.
        SetNoRecordMsg(false);
        AnimiOpen(basicGameObject);
        AnimClose(clientInfoGameObject);
        AnimClose(personSolutionGameObject);
    }
    /// <summary>
    /// 点击方案
    /// </summary>
    private void ClickSolutionBtn()
    {
        SetLeftBtnState(solutionBtn);
        AnimiOpen(personSolutionGameObject);
        AnimClose(basicGameObject);
        AnimClose(clientInfoGameObject);
    }


    /// <summary>
    /// 设置左侧按钮状态
    /// </summary>
    /// <param name="ClickBtn"></param>
    private void SetLeftBtnState(Button ClickBtn)
    {
        // index starts at 1, so the highlight for the button in position n moves to y = n * -94.
        // Example: the second active button sends ButtonBG to -188.
        int index = 1;
        foreach (var item in ActiveButtons)
        {
            if (item == ClickBtn)
            {
                if (item.GetComponentInChildren<Text>() != null)
                    item.GetComponentInChildren<Text>().color = new Color32(255, 255, 255, 255);

                if (item.transform.Find("Image") != null && item.transform.Find("Image").GetComponent<Image>() != null)
                    item.transform.Find("Image").GetComponent<Image>().color = new Color32(255, 255, 255, 255);

                var toY = index * -94;
                ButtonBG.DOLocalMoveY(toY, 0.15f).SetEase(Ease.Linear);
            }
            else
            {
                // Every non-clicked active button is tinted with the brand green, both its text
                // and its child named Image.
                if (item.GetComponentInChildren<Text>() != null)
                    item.GetComponentInChildren<Text>().color = ZFTools.BrandGreen;

                if (item.transform.Find("Image") != null && item.transform.Find("Image").GetComponent<Image>() != null)
                    item.transform.Find("Image").GetComponent<Image>().color = ZFTools.BrandGreen;
            }
            index++;
        }
    }

    /// <summary>
    /// 移出并缩小关闭
    /// </summary>
    /// <param name="obj"></param>
    private void AnimClose(GameObject obj)
    {
        // Inactive objects are left untouched; active ones slide to x 1500 and shrink to 0.7 scale
        // over half a second.
        if (obj.activeSelf)
        {
            obj.transform.DOLocalMoveX(1500, 0.5f).SetEase(Ease.OutQuint);
            obj.transform.DOScale(new Vector3(0.7f, 0.7f, 0.7f), 0.5f).SetEase(Ease.OutQuint);
        }
    }
    /// <summary>
    /// 移入并放大打开
    /// </summary>
    /// <param name="obj"></param>
    private void AnimiOpen(GameObject obj)
    {
        // The object is activated before the tween so the animation is visible; it returns to x 10
        // and full scale.
        if (!obj.activeSelf)
        {
            obj.SetActive(true);
        }
        obj.transform.DOLocalMoveX(10, 0.5f).SetEase(Ease.OutQuint);
        obj.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutQuint);
    }

    //  动画
    private void HomeAnimClose(GameObject obj, float closeX = 1700)
    {
        // Same slide-out as AnimClose, but to closeX and to half scale; callers pass 1700 or -1700
        // to choose the side.
        if (obj.activeSelf)
        {
            obj.transform.DOLocalMoveX(closeX, 0.5f).SetEase(Ease.OutQuint);
            obj.transform.DOScale(new Vector3(0.5f, 0.5f, 0.5f), 0.5f).SetEase(Ease.OutQuint);
        }
    }
    /// <summary>
    /// Home-level views settle at x 0, unlike the sub-views, which settle at x 10.
    /// </summary>
    private void HomeAnimiOpen(GameObject obj)
    {
        if (!obj.activeSelf)
        {
            obj.SetActive(true);
        }
        obj.transform.DOLocalMoveX(0, 0.5f).SetEase(Ease.OutQuint);
        obj.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutQuint);
    }


    /// <summary>
    /// Obsolete without the error flag, so callers compile with a warning; the stored value is not
    /// read by Open.
    /// </summary>
    [Obsolete("旧的接口登录的数据传回的登录人信息")]
    public void ReceivePersonInfo(DeviceAutoLoginResponseResultData data)
    {
        LoginData = data;
    }
    /// <summary>
    /// Stored login data is the first source Open uses for the profile name and avatar; Close
    /// clears it.
    /// </summary>
    public void ReceivePersonInfo(MutilDeviceLoginReponseResultData data)
    {
        NewLoginData = data;
    }

    /// <summary>
    /// Second name source for Open and the only one OpenWithRefreshData reads; Close clears it.
    /// </summary>
    public void ReceiveInfoData(GetCustomerInfoData data)
    {
        infoData = data;
    }
    /// <summary>
    /// 创建按钮池
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    private bool CreateButtonPool(int count)
    {
        // Returns false and builds nothing without a prefab. The loop starts at the current pool
        // size, so a repeated call adds only the missing rows.
        if (this.customItemPrefab == null) return false;
        if (this._buttonPool == null) this._buttonPool = new List<ButtonNode>();
        for (int i = this._buttonPool.Count; i < count; i++)
        {
            // Rows are named 1, 2, 3 and so on by position.
            GameObject _item = GameObject.Instantiate(this.customItemPrefab);
            _item.name = (i + 1).ToString();
            Transform _transform = _item.transform;
            // Parenting keeps world position, so rotation and scale are reset afterwards to match
            // the parent.
            _transform.SetParent(this.viewParent, true);
            _transform.localEulerAngles = Vector3.zero;
            _transform.localScale = Vector3.one;
            // The import field is bound to the Category child and the name field to the
            // CustomerName child, matching how Refresh fills them.
            Text im = _transform.Find("CustomerName").GetComponent<Text>();
            Text na = _transform.Find("Category").GetComponent<Text>();
            Text ph = _transform.Find("Number").GetComponent<Text>();
            Text ti = _transform.Find("UpdateTime").GetComponent<Text>();
            Button bu = _transform.GetComponent<Button>();
            ButtonNode bn = new ButtonNode(_item, bu, na, im, ph, ti, i);
            this._buttonPool.Add(bn);
        }
        // Every row, old or new, starts hidden until Refresh shows the ones that have data.
        for (int i = 0; i < this._buttonPool.Count; i++)
        {
            this._buttonPool[i].item.SetActive(false);
        }
        return true;
    }
    /// <summary>
    /// Handles page 1 of a new list. It sets the total and page count, resets the page controller,
    /// and gives it a callback for later page numbers.
    /// </summary>
    private void SearchCallBack(bool state, GetCustomerClientsData data)
    {
        // A destroyed panel compares equal to null through Unity's overloaded equality, so a reply
        // arriving after destruction is dropped.
        if (this == null)
        {
            return;
        }
        // Replies are ignored unless scene 0 is current. On failure dataCount keeps its previous
        // value, which then decides whether the no-record text shows.
        if (data.IsOperationSuccess && ZFTools.IsCurrentScene(0))
        {
            dataCount = data.Result.RecordCount;
            Items = data.Result.Items;
            // Pages of eight, rounded up. Example: 17 records give ceil(2.125) = 3 pages, and 0
            // records give 0 pages.
            pageCount = Mathf.CeilToInt(dataCount / 8f);
            Refresh();
            pageController.ResetPageControllerState();
            pageController.RefreshPageState(pageCount, (n) =>
            {
                // Page requests use the search text of the list shown, so moving to another page
                // keeps the search results filtered.
                PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), clientSearchText, PageCallBack, 8, n);
            });
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 2.5f);
        }
        SetNoRecordMsg(true);
    }

    /// <summary>
    /// Handles later pages. It keeps the page count computed by SearchCallBack and only redraws
    /// rows and restores the controller state.
    /// </summary>
    private void PageCallBack(bool state, GetCustomerClientsData data)
    {
        if (data.IsOperationSuccess && ZFTools.IsCurrentScene(0))
        {
            dataCount = data.Result.RecordCount;
            Items = data.Result.Items;
            Refresh();
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 2.5f);
        }
        // Runs on failure as well, so the page controller is restored whatever the reply.
        pageController.SetPageControllerState();
        SetNoRecordMsg(true);
    }
    /// <summary>
    /// 设置无记录提示文字
    /// </summary>
    /// <param name="NotFirstLoad">是否显示记录提示</param>
    private void SetNoRecordMsg(bool NotFirstLoad)
    {
        // With NotFirstLoad true, the no-record text shows only when dataCount is 0. With false,
        // the text and the search input are both cleared.
        if (txtNoRecords.text != null)
        {
            if (dataCount == 0 && NotFirstLoad && txtNoRecords != null)
            {
                txtNoRecords.text = "目前尚无记录！";
            }
            else
            {
                txtNoRecords.text = "";
            }
            if (!NotFirstLoad)
            {
                searchInput.text = "";
            }
        }
    }

    /// <summary>
    /// Runs the full setup: VIP badge, buttons, first-open reminders, home view, profile name and
    /// image, solution list, and then the identity-specific sub-view and data load.
    /// </summary>
    public override void Open()
    {
        base.Open();

        vipImage.SetActive(ZFTools.IsVip);
        ZFTools.HideAlert();
        #region 数据总览 处理
        // Built before identity decides whether customMgrBtn is shown; both identity branches call
        // this again afterwards.
        RefreshButtons();

        // Reminder pop-ups are gathered only on the first open and only while
        // PCController.ActivityState is false.
        if (UIManger.Instance.isFirstOpen)
        {
            // 刚创建
            UpdateIsPopup(1);
        }


        HomeAnimiOpen(this.HomePanel);
        HomeAnimClose(ProductPanel, -1700);
        HomeAnimClose(SolutionPanel, -1700);


        StartCoroutine(Waitfor());
        // Name sources in order: new login data, customer info, then the stored login JSON, used
        // only when both are null. Without a nickname, a fixed prefix plus the numeric ID is
        // shown.
        if (NewLoginData != null)
        {
            if (!string.IsNullOrEmpty(NewLoginData.NickName))
                RefreshSelfInfo(NewLoginData.NickName, NewLoginData.ImageUrl);
            else
                RefreshSelfInfo("daldalio-" + NewLoginData.ID.ToString(), NewLoginData.ImageUrl);
        }
        else if (infoData != null)
        {
            if (!string.IsNullOrEmpty(infoData.NickName))
                RefreshSelfInfo(infoData.NickName, infoData.ImageUrl);
            else
                RefreshSelfInfo("daldalio-" + infoData.CustomerID.ToString(), infoData.ImageUrl);
        }
        if (!string.IsNullOrEmpty(ZFTools.GetLoginD3UserDataJsonStr()))
        {
            if (NewLoginData == null && infoData == null)
            {
                MutilDeviceLoginReponseResultData d3 = JsonConvert.DeserializeObject<MutilDeviceLoginReponseResultData>(ZFTools.GetLoginD3UserDataJsonStr());
                if (!string.IsNullOrEmpty(d3.NickName))
                    RefreshSelfInfo(d3.NickName, d3.ImageUrl);
                else
                    RefreshSelfInfo("daldalio-" + d3.ID.ToString(), d3.ImageUrl);
            }
        }


        // 获取数据刷新界面
        personSolutionGameObject.transform.GetComponent<PersonSoluionPanel>().IsFirstLoad = true;

        // Marks the solution sub-panel as a first load, then asks it for page 1 with an empty
        // filter.
        personSolutionGameObject.transform.GetComponent<PersonSoluionPanel>().GetHouseSolution("", 1);


        // Hidden by default; only the non-YeZhu branch shows it again.
        AddLicenceBtn.gameObject.SetActive(false);
        #endregion
        // YeZhu users lose the client manager, the range switch and the preferences. They land on
        // the solution sub-view, and their own client record is fetched or created.
        if (ZFTools.PersonIdentity == CustomerIdentity.YeZhu)
        {
            customMgrBtn.gameObject.SetActive(false);
            // Rebuilt after hiding customMgrBtn, so the highlight positions count only the buttons
            // still visible.
            RefreshButtons();
            solutionBtn.onClick.Invoke();
            PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), "", GetCusotmerData, 8, 1);
            civeAndOfficeGame.SetActive(false);
            PhotoBrandTog.transform.parent.gameObject.SetActive(false);
            DesignBrandTog.transform.parent.gameObject.SetActive(false);
            ShopBrandTog.transform.parent.gameObject.SetActive(false);
            NoPriceTog.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            AddLicenceBtn.gameObject.SetActive(true);
            customMgrBtn.gameObject.SetActive(true);
            civeAndOfficeGame.SetActive(true);
            PhotoBrandTog.transform.parent.gameObject.SetActive(true);
            DesignBrandTog.transform.parent.gameObject.SetActive(true);
            ShopBrandTog.transform.parent.gameObject.SetActive(true);
            NoPriceTog.transform.parent.gameObject.SetActive(true);
            RefreshButtons();
            // Invoking the client button both shows the client sub-view and loads page 1 of the
            // full client list.
            customMgrBtn.onClick.Invoke();
        }
    }

    /// <summary>
    /// 刷新按钮列表以判断
    /// </summary>
    void RefreshButtons()
    {
        // Collects the active children of ButtonTrans that have a Button, in child order. The
        // background is then sized at 94 per button, so 3 active buttons give a height of 282.
        ActiveButtons.Clear();
        for (int i = 0; i < ButtonTrans.childCount; i++)
        {
            if (ButtonTrans.GetChild(i) != null && ButtonTrans.GetChild(i).gameObject.activeSelf && ButtonTrans.GetChild(i).GetComponent<Button>() != null)
            {
                ActiveButtons.Add(ButtonTrans.GetChild(i).GetComponent<Button>());
            }
        }

        BGtransform.sizeDelta = new Vector2(367, 94 * ActiveButtons.Count);
    }

    /// <summary>
    /// Reopens through the base Open only and refreshes the VIP badge and the name from infoData.
    /// Lists, sub-views and identity setup are left as they were.
    /// </summary>
    public void OpenWithRefreshData()
    {
        base.Open();

        vipImage.SetActive(ZFTools.IsVip);
        ZFTools.HideAlert();
        if (infoData != null)
        {
            if (!string.IsNullOrEmpty(infoData.NickName))
                RefreshSelfInfo(infoData.NickName, infoData.ImageUrl);
            else
                RefreshSelfInfo("daldalio-" + infoData.CustomerID.ToString(), infoData.ImageUrl);
        }
    }

    /// <summary>
    /// Setting isOn raises the toggle's listener, which brings the home view back.
    /// </summary>
    public void clickSelfBtn()
    {
        selfBtn.isOn = true;
    }

    /// <summary>
    /// Takes the first client of the user's list as the current client, stamped with the user's own
    /// customer ID and saved both as the selection and as the single-item client.
    /// </summary>
    private void GetCusotmerData(bool state, GetCustomerClientsData data)
    {
        bool isNewUser = true;
        // A failed request is treated like an empty list, so it also leads to creating a client.
        if (state && data.IsOperationSuccess && data.Result.Items.Count >= 1)
        {
            data.Result.Items[0].CustomerID = ZFTools.GetCustomerID();
            ZFTools.SetCurSelectClientDataJsonStr(data.Result.Items[0]);
            ZFTools.SetSingleItemClientJsonStr(JsonConvert.SerializeObject(data.Result.Items[0]));
            isNewUser = false;
        }

        if (isNewUser)
        {
            // Creates a client named 业主 in category 普通用户 with the current time. On success it
            // requests the list again, which then finds that record and stores it; a failed
            // creation stops here.
            PCController.pcController.personCreateCustomer(ZFTools.GetCustomerID(), new ClientData()
            {
                GUID = Guid.NewGuid().ToString(),
                CreatedOn = ZFTools.GetNowTime(),
                ReminderTime = ZFTools.GetNowTime(),
                Name = "业主",
                Category = "普通用户"
            }, (isSuccess, tempData) =>
            {
                if (isSuccess && tempData.IsOperationSuccess)
                {
                    PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), "", GetCusotmerData, 8, 1);
                }
            });
        }
    }




    #region 活动


    private void UpdateIsPopup(int index)
    {
        // Each call fetches one page of up to ten pop-up reminders; index is the page number.
        if (!PCController.ActivityState)
        {
            GetReminderRequestData data = new GetReminderRequestData();
            data.CustomerID = ZFTools.GetCustomerID();
            data.IsOnlyPopup = true;
            data.IsAllArchivedIDsRequired = true;
            data.PageSize = 10;
            PCController.pcController.personGetReminder(data, index, UpdateActivityCallBack);
        }

    }

    /// <summary>
    /// Chains page requests until every page is read, appending each reminder and its Url and Title
    /// to the three lists in order. After the last page it sets ActivityState and shows the panel.
    /// </summary>
    private void UpdateActivityCallBack(bool state, GetReminderReponseResultData data)
    {
        if (data.IsOperationSuccess)
        {
            count = data.Result.RecordCount;

            // Pages of ten, rounded up. With 23 reminders there are 3 pages, so requests continue
            // while _index is 1, 2 or 3.
            int Pagecount = Mathf.CeilToInt(count / 10f);
            if (_index <= Pagecount)
            {
                // i runs over global positions on the current page. Example: on page 2 with 4
                // reminders, i is 10 to 13, and |10 - i| maps this to list positions 0 to 3; on
                // page 1, i is already the list position.
                for (int i = (_index - 1) * 10; i < (_index - 1) * 10 + data.Result.Reminders.Count; i++)
                {
                    if (i >= 10)
                    {
                        remindersItem.Add(data.Result.Reminders[Math.Abs(10 * (_index - 1) - i)]);
                        popTextureList.Add(data.Result.Reminders[Math.Abs(10 * (_index - 1) - i)].Url);
                        popStr.Add(data.Result.Reminders[Math.Abs(10 * (_index - 1) - i)].Title);
                    }
                    else
                    {
                        remindersItem.Add(data.Result.Reminders[i]);
                        popTextureList.Add(data.Result.Reminders[i].Url);
                        popStr.Add(data.Result.Reminders[i].Title);
                    }
                }

                // The next page is requested only after this page's reply is handled.
                _index++;
                UpdateIsPopup(_index);
            }
            else
            {
                // Set once all pages are read, including when there are none, so later opens do
                // not fetch again.
                PCController.ActivityState = true;

                // The activity panel opens only when at least one reminder exists and scene 0 is
                // still current.
                if (count > 0 && ZFTools.IsCurrentScene(0))
                {
                    ShowActivityPanel activityPanel = UIManger.Instance.OpenPanel<ShowActivityPanel>();
                    activityPanel.InitTexture(popTextureList, popStr);
                    activityPanel.Open();
                }
            }
        }
    }

    /// <summary>
    /// Image URLs and titles kept in the same order, so entry n of each list belongs to the same
    /// reminder.
    /// </summary>
    List<string> popTextureList = new List<string>();
    List<string> popStr = new List<string>();
    #endregion

    void RefreshSelfInfo(string name,string url)
    {
        selfText.text = name;
        // The coroutine can only start on an active object, so an inactive panel or an empty URL
        // shows the default texture instead.
        if (!string.IsNullOrEmpty(url) && this.gameObject.activeSelf)
        {
            StartCoroutine(GetHead(url));
        }
        else
        {
            selfImage.texture = defaultTexture;
        }
    }

    IEnumerator GetHead(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        // On a download error the avatar keeps whatever texture it had before.
        if (string.IsNullOrEmpty(www.error) && www.isDone)
        {
            selfImage.texture = www.texture;
        }
    }

    /// <summary>
    /// 刷新时的更新UI列表显示
    /// </summary>
    private void Refresh()
    {
        // Row n shows item n of the current page, so a page can hold at most as many items as the
        // pool has rows. Example: 5 items fill rows 0 to 4, and rows 5 to 7 are hidden.
        if (this.Items != null && this.Items.Count > 0 && dataCount > 0)
        {
            for (int i = 0; i < this.Items.Count; i++)
            {
                // Stops part-way if the scene changes during the redraw.
                if (!ZFTools.IsCurrentScene(0))
                {
                    return;
                }
                _buttonPool[i].import.text = Items[i].Category;
                _buttonPool[i].name.text = Items[i].Name;

                // Records without a phone number show 未记录.
                if (string.IsNullOrEmpty(Items[i].PhoneNumber))
                    _buttonPool[i].phone.text = "未记录";
                else
                    _buttonPool[i].phone.text = Items[i].PhoneNumber;

                _buttonPool[i].timer.text = Items[i].CreatedOn;
                _buttonPool[i].CallBack -= OnCallBack; _buttonPool[i].CallBack += OnCallBack;
                _buttonPool[i].item.SetActive(true);
            }
            for (int i = this.Items.Count; i < this._buttonPool.Count; i++)
            {
                this._buttonPool[i].item.SetActive(false);
            }
        }
        // A total of zero hides every row, even if the item list is not empty.
        if (dataCount == 0)
        {
            for (int i = 0; i < this._buttonPool.Count; i++)
            {
                this._buttonPool[i].item.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 客户选择按钮的回调
    /// </summary>
    /// <param name="index"></param>
    private void OnCallBack(int index)
    {
        // The row index must fall inside the current page's items; a click from another scene is
        // ignored.
        if (ZFTools.IsCurrentScene(0) && Items.Count > index)
        {
            if (SetCusotmerDataDetailHandel != null)
            {
                //客户关系业务员的关系标记
                SetCusotmerDataDetailHandel(Items[index]);
            }
            //保存当前的客户数据
            //如果有才方案传过来的低版本才有的 但是需要打开的高版本需要GUID的字段的 先通过下面这一步解决
            Items[index].CustomerID = ZFTools.GetCustomerID();
            // Saves the clicked client as the current selection, stamped with the current customer
            // ID, before the detail panel opens and reads it.
            ZFTools.SetCurSelectClientDataJsonStr(Items[index]);
            //打开客户数据总览界面
            UIManger.Instance.OpenPanel<CustomDetailsPanel>().Open();
        }
    }

    /// <summary>
    /// Clears the profile sources so the next Open rereads them, stops every coroutine the panel
    /// started (including avatar downloads and the range wait), and restarts reminder paging at
    /// page 1.
    /// </summary>
    public override void Close()
    {
        base.Close();
        infoData = null;
        LoginData = null;
        NewLoginData = null;
        StopAllCoroutines();
        _index = 1;
        // Passing false clears both the no-record text and the search input.
        SetNoRecordMsg(false);
        // Hides all three sub-views, so the next Open starts from its own default sub-view.
        clientInfoGameObject.SetActive(false);
        basicGameObject.SetActive(false);
        personSolutionGameObject.SetActive(false);
    }
}
