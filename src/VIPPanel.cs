/*
 * A Unity panel that lets a signed-in user buy or renew a membership by scanning a payment QR
 * code. Opening it slides the panel up, fills in user details from the stored login JSON and
 * requests three fee options; each option is bound to a toggle that sets the selected period type.
 * Buying requests a QR image for that period, and then an Updater callback polls a query URL about
 * once a second. A status of 1 from the first URL switches polling to a second, manual query URL,
 * and a status of 1 from that URL records the new expiry and closes the QR view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class VipPanel : MonoBehaviour
{
    private System.Action CloseCallBack;
    /// <summary>
    /// Created lazily by the Instance getter from a Resources prefab and kept across scene loads.
    /// </summary>
    private static VipPanel instance;
    public GameObject VipUI;
    public GameObject QcBg;
    public GameObject QcGame;
    public Transform PanelParent;
    public Image QcImage;
    public RawImage HeadImage;
    public Text TopText;
    public Text DownText;
    public Text CustmerID;
    public Text PhoneNumber;
    public Text TipText;
    public Text BuyBtnText;

    public Button CloseBtn;
    public Button BuyBtn;
    public Button QcCloseBtn;
    public Button RefreshBtn;
    public Toggle DayBtn;
    public Toggle YearBtn;
    public Toggle MonthBtn;
    public Text date1, money1, render1;
    public Text date2, money2, render2;
    public Text date3, money3, render3;
    /// <summary>
    /// Holds the selected fee period type; -1 means nothing is selected, which blocks the buy
    /// button. Close resets it to -1.
    /// </summary>
    int OnClick = -1;

    QCReponseData qcReponseData;

    public static VipPanel Instance
    {
        get
        {
            if (instance == null)
            {
                UnityEngine.Object obj = Instantiate(Resources.Load("PC/3D/VIPPanel"));
                instance = ((GameObject)obj).GetComponent<VipPanel>();
                DontDestroyOnLoad(instance);
            }
            return instance;
        }
    }

    /// <summary>
    /// Set by QCCallBack and read by both pollers and by RefreshStatus to get the query URLs.
    /// </summary>
    MemberShipGetQCUrlReponseData QCResult { get; set; }

    string VipText
    {
        set
        {
            if (String.IsNullOrEmpty(value)) return;
            // Keeps the first ten characters of the expiry string, so a value shorter than ten
            // characters throws. Null or empty input returns early and leaves both texts
            // unchanged.
            TipText.text = ZFTools.IsVip ? value.Substring(0, 10) + "到期 购买后有效期自动顺延" : "购买成功后立即生效";
            BuyBtnText.text = ZFTools.IsVip ? "立即续费" : "立即开通";
        }
    }

    /// <summary>
    /// Records which query URL was polled last, so RefreshStatus can tell whether the first or the
    /// second stage answered.
    /// </summary>
    string tempUrl = string.Empty;
    string ImageUrl = string.Empty;
    /// <summary>
    /// Deserializes the stored JSON again on every read and returns null when nothing is stored.
    /// </summary>
    public MutilDeviceLoginReponseResultData D3UserData
    {
        get
        {
            String d3userdataHttp = ZFTools.GetLoginD3UserDataJsonStr();
            if (String.IsNullOrEmpty(d3userdataHttp)) return null;
            return JsonConvert.DeserializeObject<MutilDeviceLoginReponseResultData>(d3userdataHttp);
        }
    }

    void UpdateInfo()
    {
        if (!String.IsNullOrEmpty(D3UserData.NickName))
        {
            CustmerID.text = D3UserData.NickName;
        }
        else
        {
            CustmerID.text = "星河-" + D3UserData.ID;
        }
        
        // Keeps characters 0–2 and 8–10 of the phone number, so "12345678901" becomes
        // "(123*****901登录)". A number shorter than eleven characters throws here.
        PhoneNumber.text = "(" + D3UserData.PhoneNumber.ToString().Substring(0, 3) + "*****" + D3UserData.PhoneNumber.ToString().Substring(8, 3) + "登录)";
        String VipTime = ZFTools.GetLicenseExpireDate();
        // Only an expiry string longer than three characters updates the tip and button texts.
        if (VipTime.Length > 3)
        {
            VipText = VipTime;
        }
        if (D3UserData.ImageUrl != null)
        {
            StartCoroutine(GetTexture(D3UserData.ImageUrl, HeadImage));
        }
    }

    /// <summary>
    /// Every polling coroutine is stored here so that close, refresh and a new QR result can stop
    /// them all together.
    /// </summary>
    public List<IEnumerator> Coroutines = new List<IEnumerator>();
    public void Awake()
    {
        BuyBtn.onClick.AddListener(() =>
        {
            // Nothing happens until a fee option has set OnClick.
            if (OnClick == -1) return;
            QcBg.SetActive(true);
            QcGame.SetActive(true);
            PCController.pcController.personMemberShipQCUrl(ZFTools.GetCustomerID(), D3UserData.LicenseCode, OnClick, QCCallBack);
        });

        RefreshBtn.onClick.AddListener(() =>
        {
            StopAndRemoveFun();
            // Stops current polling, then requests a fresh QR code for the same period; QCCallBack
            // restarts polling.
            PCController.pcController.personMemberShipQCUrl(ZFTools.GetCustomerID(), D3UserData.LicenseCode, OnClick, QCCallBack);
        });

        CloseBtn.onClick.AddListener(() =>
        {
            if (CloseCallBack != null)
            {
                CloseCallBack();
            }
            StopAndRemoveFun();
            // Slides the panel down by 1080 units, then resets its position and hides it, so the
            // next Open starts from a known state.
            PanelParent.transform.DOLocalMoveY(-1080f, 0.3f).SetEase(Ease.OutCubic).OnComplete(() =>
             {
                 PanelParent.transform.localPosition = new Vector3(0, 0, 0);
                 VipUI.SetActive(false);
             });
            OnClick = -1;
        });

        QcCloseBtn.onClick.AddListener(() =>
        {
            StopAndRemoveFun();
            QcBg.SetActive(false);
            QcGame.SetActive(false);
        });
    }

    private void StopAndRemoveFun()
    {
        for (int i = 0; i < Coroutines.Count; i++)
        {
            StopCoroutine(Coroutines[i]);
        }
        Coroutines.Clear();
        Updater.Instance.RemoveFun(UpdateStatus);
        Updater.Instance.RemoveFun(UpdateSecondStatus);
    }

    public void Open(System.Action callback)
    {
        CloseCallBack = callback;
        VipUI.SetActive(true);
        PanelParent.transform.localPosition = new Vector3(0, -1080, 0);
        PanelParent.transform.DOLocalMoveY(0f, 0.3f).SetEase(Ease.OutExpo);
        UpdateInfo();
        // The buy button stays disabled until GetFeeConfsCallBack has loaded the fee options.
        BuyBtn.enabled = false;
        PCController.pcController.personGetFeeConfs(ZFTools.GetCustomerID(), GetFeeConfsCallBack);
    }

    private void GetFeeConfsCallBack(bool state, GetUpgradeFeeConfsReponseResultData data)
    {
        // Ignores a reply that arrives after the panel was destroyed or hidden.
        if (this == null || gameObject == null || !gameObject.activeSelf) return;
        
        var Result = data.Result;
        // Expects exactly three entries, which map in order to the day, month and year toggles.
        if (data.IsOperationSuccess && Result.Count == 3)
        {
            date1.text = Result[0].Title;
            money1.text = Result[0].FeeAmount.ToString();
            render1.text = "赠送" + Result[0].FreeRenderAmount.ToString()+"个渲染币";
            // The listener captures Result and writes that entry's PeriodType whenever its toggle
            // turns on.
            this.DayBtn.onValueChanged.AddListener(a =>
            {
                if (DayBtn.isOn)
                {
                    OnClick = Result[0].PeriodType;
                }
            });
            // Selects the first option as the default; OnClick is also set directly in case the
            // toggle was already on and raised no event.
            DayBtn.isOn = true;
            OnClick = Result[0].PeriodType;

            date2.text = Result[1].Title;
            money2.text = Result[1].FeeAmount.ToString();
            render2.text = "赠送" + Result[1].FreeRenderAmount.ToString() + "个渲染币";
            this.MonthBtn.onValueChanged.AddListener(a =>
            {
                if (MonthBtn.isOn)
                {
                    OnClick = Result[1].PeriodType;
                }
            });

            date3.text = Result[2].Title;
            money3.text = Result[2].FeeAmount.ToString();
            render3.text = "赠送" + Result[2].FreeRenderAmount.ToString() + "个渲染币";
            this.YearBtn.onValueChanged.AddListener(a =>
            {
                if (YearBtn.isOn)
                {
                    OnClick = Result[2].PeriodType;
                }
            });

            BuyBtn.enabled = true;
        }
        else
        {
            ZFTools.AlertTips("会员价格获取失败，请重新尝试。count = " + Result.Count.ToString() +" error = "+data.ErrorMessage, 2);
        }
    }

    private void QCCallBack(bool state, MemberShipGetQCUrlReponseResultData data)
    {
        // Stops polling left over from an earlier QR code before a new one starts.
        for (int i = 0; i < Coroutines.Count; i++)
        {
            StopCoroutine(Coroutines[i]);
        }
        Coroutines.Clear();
        if (data.IsOperationSuccess)
        {
            QCResult = data.Result;
            QcGame.SetActive(true);          
            StartCoroutine(Load(data.Result.QCUrl, QcImage));
            // Starts stage one: UpdateStatus polls ProcessQueryUrl about once a second.
            Updater.Instance.AddFun(UpdateStatus);
        }
        else
        {
            ZFTools.AlertTips(data.ErrorMessage,2);
        }
    }   

    IEnumerator Load(string url, Image image)
    {
        yield return StartCoroutine(RoomStyleAndType.Instance.LoasSprite(url, image));
    }

    IEnumerator GetTexture(string url, RawImage image)
    {
        //开启加载图层

        Transform load = image.transform.Find("loadingMask");
        // Shows the loading mask while the head image downloads; on an error it stays visible and
        // the texture is left unchanged.
        if (load != null && !load.gameObject.activeSelf)
            load.gameObject.SetActive(true);

        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error) && www.isDone)
        {
            //关闭图层显示
            Transform load1 = image.transform.Find("loadingMask");
            if (load1 != null && load1.gameObject.activeSelf)
                load1.gameObject.SetActive(false);
            image.texture = www.texture;
        }
    }

    /// <summary>
    /// Shared by both pollers. It is reset on each tick, after each successful response and when
    /// polling switches stage.
    /// </summary>
    float _elpise = 0;
    void UpdateStatus(float timer)
    {
        _elpise += timer;
        // Uses a strict "> 1". With frames of 0.4 s, the total goes 0.4, 0.8, 1.2, so the poll
        // fires on the third frame and the total returns to 0.
        if (_elpise > 1)
        {
            _elpise = 0;
            this.tempUrl = QCResult.ProcessQueryUrl;
            Coroutines.Add(LoadUrl(QCResult.ProcessQueryUrl));
            StartCoroutine(Coroutines[Coroutines.Count - 1]);
        }
    }    
    
    void UpdateSecondStatus(float timer)
    {
        _elpise += timer;
        if (_elpise > 1)
        {
            _elpise = 0;
            this.tempUrl = QCResult.ProcessManualQueryUrl;
            Coroutines.Add(LoadUrl(QCResult.ProcessManualQueryUrl));
            StartCoroutine(Coroutines[Coroutines.Count - 1]);
        }
    }

    IEnumerator LoadUrl(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error) && www.isDone)
        {
            // Restarting the count after a successful response makes the next poll wait about
            // another full second.
            _elpise = 0;
            RefreshStatus(JsonConvert.DeserializeObject<QCReponseResultData>(www.text));
        }
    }

    void RefreshStatus(QCReponseResultData data)
    {
        if (data.IsSuccess)
        {
            if (data.JsonResult == null)
            {
                return;
            }
            qcReponseData = data.JsonResult;      
            // Status 0 only shows a scan notice; 1 advances the stage; 5 reports a request error;
            // other values are ignored.
            switch (data.JsonResult.Status)
            {
                case 0:
                    AlertGlobalTipPanel.Instance.ShowTipsMessgae("扫码完成", 2.5f);
                    break;
                case 1:
                    // Status 1 from the first URL switches polling to the manual query URL; status
                    // 1 from that URL completes the payment.
                    if (this.tempUrl.Equals(QCResult.ProcessQueryUrl))
                    {
                        Updater.Instance.RemoveFun(UpdateStatus);
                        _elpise = 0;
                        Updater.Instance.AddFun(UpdateSecondStatus);
                    }
                    else
                    {
                        _elpise = 0;
                        Updater.Instance.RemoveFun(UpdateSecondStatus);
                        string msg = string.Format("付款完成,会员到期时间:{0}", data.JsonResult.TransResult.MemberShipExpriedOn);
                        AlertGlobalTipPanel.Instance.ShowTipsMessgae(msg, 2);
                        qcReponseData = null;
                        tempUrl = String.Empty;
                        // Stores the new expiry, updates the tip text, then invokes the QR close
                        // button to stop polling and hide the QR view.
                        ZFTools.SetYZAppMemberShipState(data.JsonResult.TransResult.MemberShipExpriedOn, false);
                        this.VipText = data.JsonResult.TransResult.MemberShipExpriedOn;
                        QcCloseBtn.onClick.Invoke();
                    }
                    break;
                case 5:
                    AlertGlobalTipPanel.Instance.ShowTipsMessgae("请求有错误", 2.5f);
                    break;
                default:
                    break;
            }
        }
    }
}
