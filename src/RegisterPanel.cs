/*
 * Phone registration screen. Init finds child controls by path and wires them: the code button
 * checks the number, starts a 60-second countdown and requests a verification code, and the
 * register button sends phone, code and invite code behind a loading panel. A successful
 * registration chains into auto login, which stores the customer ID and the login JSON. That is
 * followed by a log-enabled check, whose callback reads that JSON back, requests category data and
 * switches to the person home panel. Close and a failed registration clear the inputs and the
 * countdown.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class RegisterPanel : UIView
{
    private InputField phoneInput, checkInput, inviteInput;
    private Button veriCodeBtn, registerBtn, closeBtn;
    private Text veriCodeTxt, versionText;
    private static string centerPoint = "CenterPoint/";
    private static string checkPoint = centerPoint + "CheckImage/";
    private float allTimer = 60;
    private float timer;
    private string oldText = "获取验证码";
    bool coolState;
    public override void Init()
    {
        versionText = transform.Find("VersionText").GetComponent<Text>();
        versionText.text = "喜云  " + ZFTools.Verison;
        phoneInput = transform.Find(centerPoint + "PhoneInput").GetComponent<InputField>();
        // Invalid input only changes the placeholder text. The typed text stays in the field, so
        // the hint shows only once the field is emptied.
        phoneInput.onEndEdit.AddListener((string n) => { CheckNumber(n); });

        checkInput = transform.Find(checkPoint + "CheckInput").GetComponent<InputField>();

        veriCodeBtn = transform.Find(checkPoint + "VeriCodeBtn").GetComponent<Button>();
        veriCodeTxt = veriCodeBtn.GetComponentInChildren<Text>();
        veriCodeBtn.onClick.AddListener(() =>
        {
            if (!Validateion)
            {
                ShowMeesgage("请输入正确的手机号", 3);
                return;
            }
            // The button stays disabled until CoolDown reaches zero or ResetInfo runs.
            StartCoroutine(CoolDown(60, veriCodeTxt));
            veriCodeBtn.interactable = false;
            PCController.pcController.personDeviceSendVerifyCode(phoneInput.text, SendCodeType.YZAPP_PlayerRegister, AppIDType.YZAapp, CallBackNewVeriCode);
        });
        inviteInput = transform.Find(centerPoint + "InviteInput").GetComponent<InputField>();
        registerBtn = transform.Find("Bottom/RegisterBtn").GetComponent<Button>();
        closeBtn = transform.Find("Top/CloseBtn").GetComponent<Button>();
        closeBtn.onClick.AddListener(()=> {
            Close();
            UIManger.Instance.OpenPanel<HomePanel>().Open();
        });
        registerBtn.onClick.AddListener(() =>
        {
            PCController.pcController.personDeviceRegister(AppIDType.YZAapp, phoneInput.text, checkInput.text, inviteInput.text, LoginNewCallBack);
            // The loading panel stays open until LoginNewCallBack closes it on failure, or until
            // it is reopened as a login message on success.
            ZFTools.OpenLoadingPanel("注册中", true);
        });
    }
    //新注册回调
    void LoginNewCallBack(bool state,defaultAddData data)
    {
        // Both the call state and the server flag must be true. On success the loading panel stays
        // up until myNewDeviceAutoLoginCallback closes it.
        if (data.IsOperationSuccess&&state)
        {
            PCController.pcController.personNewDeviceAutoLogin(myNewDeviceAutoLoginCallback);
            ShowMeesgage("注册成功", 1.5f);
            ZFTools.OpenLoadingPanel("登录中", true);
            return;
        }
        ShowMeesgage(data.ErrorMessage + "注册失败", 3);
        ZFTools.CloseLoadingPanel();
        // Clears all inputs and stops the countdown, so the user has to request a new code.
        ResetInfo();
    }

    void myCallAPIGetIsLogEnabledCallback()
    {
        //获取登陆数据
        MutilDeviceLoginReponseResultData data = JsonConvert.DeserializeObject<MutilDeviceLoginReponseResultData>(ZFTools.GetLoginD3UserDataJsonStr());
        // The JSON read above is the one stored by myNewDeviceAutoLoginCallback, so this callback
        // has to run after it. The two category requests write into PCDatabase from their own
        // callbacks, separately from the panel switch below.
        PCController.pcController.personGetCategory(getCategoryConfigCallback);
        PCController.pcController.personProductCategoryABCs(data.ID, 0, "", CategorySuccessCallBack);
        PCController.pcController.GetClientMenuData();
        Close();
        UIManger.Instance.OpenPanel<PersonHomePanel>().ReceivePersonInfo(data);
        // A null IdentityType opens CustomerIdentityPanel in login state 1 and passes 0 as the
        // gift pack's last argument; otherwise 2 is passed. The first argument is true while the
        // gift pack has not been read.
        if (data.IdentityType == null)
        {
            UIManger.Instance.OpenPanel<CustomerIdentityPanel>().SetLogingState(1);
            UIManger.Instance.OpenPanel<CustomerIdentityPanel>().Open();
            UIManger.Instance.openCylelixGiftPack(!data.IsReadRegisterCylelixGiftPack, data.RegisterfromSource, 0);
        }
        else
        {
            UIManger.Instance.openCylelixGiftPack(!data.IsReadRegisterCylelixGiftPack, data.RegisterfromSource, 2);
        }
    }

    void myNewDeviceAutoLoginCallback(bool isSuccess, MutilDeviceLoginReponseData data)
    {
        // Closed before branching, so the loading panel closes on both outcomes.
        ZFTools.CloseLoadingPanel();
        if (data.IsOperationSuccess)
        {
            // Stored first because myCallAPIGetIsLogEnabledCallback reads the customer data back
            // from ZFTools.
            ZFTools.SetCusotmerID(data.Result.ID);
            ZFTools.SetLoginD3UserDataJsonStr(JsonConvert.SerializeObject(data.Result));
            PCController.SetCurrentRangeType(data.Result);
            PCController.pcController.callAPIGetIsLogEnabled(myCallAPIGetIsLogEnabledCallback);
        }
        else
        {
            ShowMeesgage(data.ErrorMessage + "登录失败", 3);
            Close();
            //直接打开登录页
            UIManger.Instance.OpenPanel<SignInPanel>().Open();
        }
    }
    void getCategoryConfigCallback(bool isSuceess, CategoryConfigResponseData data)
    {
        // Only the exact string "Success" stores the config; any other result is silently dropped.
        if (data.ActionResult.Result == "Success")
        {
            PCDatabase.pcDatabase.insertCategoryProperties(data.CategoryConfig);
        }
    }

    void CategorySuccessCallBack(bool state, ProductCategoryABCsReposneData data)
    {
        if (data.IsOperationSuccess)
        {
            // An empty result list skips the insert.
            if ((data.Result.Count) > 0)
            {
                PCDatabase.pcDatabase.insertProductCategoryByResponseDatas(data.Result);
            }
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 2.5f);
        }
    }
    void CallBackNewVeriCode(bool state, DeviceSendPhoneVerifyCodeReposneData data)
    {
        // A failed call and a server refusal both show the server's error message and stop here.
        if (!state || !data.IsOperationSuccess)
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 2.5f);
            return;
        }
        // For test accounts the response carries the code, which is filled into the check field
        // automatically.
        if (data.Result.IsFake)
        {
            checkInput.text = data.Result.VerificationCode;
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("测试账号,验证码自动输入", 2.5f);
        }
    }
    [Obsolete("废弃的个人版发送验证码回调")]
    void CallBackVeriCode(bool state, PersonVerifyCodeResponseData data)
    {
        if (!state || !data.IsOperationSuccess)
        {
            ShowMeesgage(data.ErrorMessage);
        }
    }
    public override void Close()
    {
        base.Close();
        // base.Close runs first, then the form is reset so that reopening starts empty with the
        // code button enabled.
        ResetInfo();
    }
    //清空页面信息
    void ResetInfo()
    {
        phoneInput.text = "";
        checkInput.text = "";
        inviteInput.text = "";
        // Stopping the coroutines ends any running CoolDown, so the button and label must be
        // restored here, because its own restore step will no longer run.
        StopAllCoroutines();
        veriCodeBtn.interactable = true;
        allTimer = 60;
        timer = 0;
        veriCodeTxt.text = oldText;
    }
    void ShowMeesgage(string msg, float timer = 3)
    {
        // The timer argument is not read; every tip is shown for 2.5 seconds.
        AlertGlobalTipPanel.Instance.ShowTipsMessgae(msg, 2.5f);
    }
    /// <summary>
    /// 验证码冷却时间
    /// </summary>
    /// <param name="timer">倒计时总时间</param>
    /// <param name="text">挂载文本</param>
    /// <returns></returns>
    private IEnumerator CoolDown(int timer, Text text)
    {
        // Trace with timer 60: the label shows 60S, one second passes, timer becomes 59, and so on
        // down to 1S. After the 60th wait timer reaches 0, and the label returns to oldText and
        // the button is re-enabled.
        while (timer > 0)
        {
            text.text = string.Format("{0}S", (timer).ToString());
            yield return new WaitForSeconds(1);
            timer -= 1;
            coolState = true;
            if (timer <= 0)
            {
                coolState = false;
                text.text = oldText;
                veriCodeBtn.interactable = true;
            }
        }
    }

    bool Validateion
    {
        get
        {
            // Text shorter than two characters is rejected before the ZFTools phone check runs.
            if (phoneInput.text.Length < 2)
            {
                return false;
            }
            else
            {
                return ZFTools.ValidateionPhone(phoneInput.text);
            }
        }
    }
    void CheckNumber(string msg)
    {
        // Same rule as Validateion, applied to the text just edited. Valid input leaves the
        // placeholder as it is, so an earlier warning stays in it.
        if (msg.Length < 2 || string.IsNullOrEmpty(msg) || !ZFTools.ValidateionPhone(msg))
        {
            phoneInput.placeholder.GetComponent<Text>().text = "手机号码格式不对";
        }
    }
}
