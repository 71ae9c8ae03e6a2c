/*
 * Handles phone-and-code login. The code button checks the phone number, starts a 60-second
 * countdown and requests a code; login sends the phone, code and invite text. A successful login
 * stores the customer ID and user JSON, then makes a log-setting request whose callback reads that
 * JSON back, loads categories and menus, and opens the home panel. It also opens the identity
 * chooser when no identity is set. Failures reset all fields and the countdown.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UltimateLoginPanel : UIView
{
    public InputField phoneInput;
    public InputField checkInput;
    public InputField inviteInput;
    public Button veriCodeBtn;
    public Button loginBtn;
    public Text veriCodeTxt;
    public Text versionText;

    /// <summary>
    /// Set true while CoolDown is ticking and false when it finishes.
    /// </summary>
    private bool coolState;
    public override void Init()
    {
        phoneInput.onEndEdit.AddListener(OnCheckPhoneNumber);
        veriCodeBtn.onClick.AddListener(delegate ()
        {
            // A failed validation returns before the countdown starts, so the button stays usable.
            if (!Validateion) return;
            StartCoroutine(CoolDown(60, veriCodeTxt));
            veriCodeBtn.interactable = false;
            // 新的发送验证码处理方法
            PCController.pcController.personDeviceSendVerifyCode(phoneInput.text, SendCodeType.CALVOVIK_SendPhoneCode, AppIDType.CALVOVIK, new PCController.personDeviceSendVerifyCallback(VerifyNewCallBack));
        });
        loginBtn.onClick.AddListener(delegate ()
        {
            // 新的登录方法
            PCController.pcController.personMultiDeviceAutoLogin(1, phoneInput.text, checkInput.text, AppIDType.CALVOVIK, inviteInput.text, new PCController.personMultiDeviceAutoLoginCallback(LoginNewCallBack));
        });
        versionText.text = "喜云工厂版  " + ZFTools.Verison;
    }
    public override void Open()
    {
        base.Open();
    }
    /// <summary>
    /// Depends on LoginNewCallBack having saved the user JSON first. The category and
    /// category-config results are stored in PCDatabase through the callbacks below.
    /// </summary>
    void myCallAPIGetIsLogEnabledCallback()
    {

        MutilDeviceLoginReponseResultData customerInfo = JsonConvert.DeserializeObject<MutilDeviceLoginReponseResultData>(ZFTools.GetLoginD3UserDataJsonStr());

        PCController.pcController.personProductCategoryABCs(customerInfo.ID, 0, "", new PCController.personProductCategoryABCsCallback(CategorySuccessCallBack));
        PCController.pcController.personGetCategory(new PCController.personGetCategoryConfigCallback(getCategoryConfigCallback));
        PCController.pcController.GetClientMenuData();
        Close();
        // With no identity set, the identity chooser opens, and the home panel below still opens
        // as well.
        if (!customerInfo.IdentityType.HasValue)
        {
            //切换身份
            UIManger.Instance.OpenPanel<UltimateIdentityPanel>().Open();
        }
        UIManger.Instance.OpenPanel<PersonHomePanel>().ReceivePersonInfo(customerInfo);
        //首页打开
        UIManger.Instance.OpenPanel<PersonHomePanel>().Open();
    }


    private void LoginNewCallBack(bool isSuccess, MutilDeviceLoginReponseData resultData)
    {
        // Any failure clears phone, code and invite and stops the countdown through ResetInfo.
        if (!isSuccess || !resultData.IsOperationSuccess)
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(resultData.ErrorMessage, 2.5f);
            ResetInfo();
            return;
        }

        // These must run before callAPIGetIsLogEnabled, because its callback reads the stored
        // JSON.
        ZFTools.SetCusotmerID(resultData.Result.ID);
        ZFTools.SetLoginD3UserDataJsonStr(JsonConvert.SerializeObject(resultData.Result));
        PCController.SetCurrentRangeType(resultData.Result);
        PCController.pcController.callAPIGetIsLogEnabled(new PCController.callAPIGetIsLogEnabledCallback(myCallAPIGetIsLogEnabledCallback));
    }

    private void getCategoryConfigCallback(bool isSuceess, CategoryConfigResponseData data)
    {
        if (data.ActionResult != null && data.ActionResult.Result == "Success")
        {
            PCDatabase.pcDatabase.insertCategoryProperties(data.CategoryConfig);
        }
    }

    private void CategorySuccessCallBack(bool state, ProductCategoryABCsReposneData data)
    {
        if (data.IsOperationSuccess && data.Result.Count > 0)
        {
            PCDatabase.pcDatabase.insertProductCategoryByResponseDatas(data.Result);
        }
    }
    /// <summary>
    /// 新的发送验证码方法
    /// </summary>
    /// <param name="state"></param>
    /// <param name="data"></param>
    private void VerifyNewCallBack(bool state, DeviceSendPhoneVerifyCodeReposneData data)
    {
        if (!state || !data.IsOperationSuccess)
        {
            ZFTools.AlertTips(data.ErrorMessage, 1);
            return;
        }
        // For accounts the server marks IsFake, the returned code is filled in directly.
        if (data.Result.IsFake)
        {
            checkInput.text = data.Result.VerificationCode;
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("测试账号,验证码自动输入", 2.5f);
        }
    }
    /// <summary>
    /// 废弃的旗舰版发送验证码回调
    /// </summary>
    /// <param name="state"></param>
    /// <param name="data"></param>
    [Obsolete("废弃的旗舰版发送验证码回调")]
    private void VerifyCallBack(bool state, SendPhoneReponseResultData data)
    {
        if (!state || !data.IsOperationSuccess)
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 2.5f);
        }
        return;
    }

    private void OnCheckPhoneNumber(string value)
    {
        if (!Validateion)
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("手机号码格式不对，请重新输入", 2.5f);
        }
    }
    /// <summary>
    /// True only when the phone text has at least two characters and ZFTools.ValidateionPhone
    /// accepts it.
    /// </summary>
    private bool Validateion
    {
        get
        {
            if (phoneInput.text.Length < 2) return false;
            return ZFTools.ValidateionPhone(phoneInput.text);
        }
    }
    /// <summary>
    /// Default label, restored when the countdown ends or is reset.
    /// </summary>
    string oldText = "获取验证码";
    /// <summary>
    /// Shows the seconds left, counting down by one each second: with 60 it shows 60S through 1S,
    /// then restores the original label and re-enables the button. Stopping coroutines ends it
    /// early, which is why ResetInfo restores the label and button itself.
    /// </summary>
    private IEnumerator CoolDown(int timer, Text text)
    {
        while (timer > 0)
        {
            text.text = string.Format("{0}S", timer.ToString());
            yield return new WaitForSeconds(1);
            timer--;
            coolState = true;
            if (timer <= 0)
            {
                coolState = false;
                text.text = oldText;
                veriCodeBtn.interactable = true;
            }
        }
    }
    public override void Close()
    {
        base.Close();
        ResetInfo();
    }
    private void ResetInfo()
    {
        phoneInput.text = "";
        checkInput.text = "";
        inviteInput.text = "";
        base.StopAllCoroutines();
        veriCodeBtn.interactable = true;
        veriCodeTxt.text = oldText;
    }
}
