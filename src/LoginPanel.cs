/*
 * Phone-and-code login. The code button checks the number, starts a 60-second cooldown and
 * requests a code, which is filled in automatically for test accounts. Login sends the phone and
 * code; on success it stores the customer ID and user JSON, sets the range type, then asks for the
 * log-enabled setting. That callback rebuilds the user from the stored JSON, starts the category
 * loads, closes this panel and routes to identity selection or the personal home. Close and
 * transport failures reset inputs and the cooldown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoginPanel : UIView
{
    Button closeBtn;
    InputField phoneInput;
    InputField checkInput;
    Button veriCodeBtn;
    Button loginBtn;

    string oldText = "获取验证码";
    Text veriCodeTxt;

    public Text versionText;

    bool coolState;

    public override void Init()
    {
        versionText.text = "安居  " + ZFTools.Verison;
        closeBtn = transform.Find("Top/CloseBtn").GetComponent<Button>();
        closeBtn.onClick.AddListener(() =>
        {
            Close();
            UIManger.Instance.OpenPanel<HomePanel>().Open();
        });

        phoneInput = transform.Find("Center/PhoneInput").GetComponent<InputField>();
        phoneInput.onEndEdit.AddListener(OnCheckPhoneNumber);

        checkInput =transform.Find("Center/Check/CheckInput").GetComponent<InputField>();
        veriCodeBtn = transform.Find("Center/Check/VeriCodeBtn").GetComponent<Button>();
        veriCodeTxt = veriCodeBtn.GetComponentInChildren<Text>();
        veriCodeBtn.onClick.AddListener(() => {

            if (!Validateion)
            {
                return;
            }

            // The cooldown starts before the request is sent, so the button stays disabled for 60
            // seconds even if sending fails.
            StartCoroutine(CoolDown(60, veriCodeTxt));
            veriCodeBtn.interactable = false;
            PCController.pcController.personDeviceSendVerifyCode(phoneInput.text, SendCodeType.YZAPP_DesignerLogin, AppIDType.YZAapp, VerifyNewCallBack);
        });


        loginBtn = transform.Find("Center/LoginBtn").GetComponent<Button>();
        loginBtn.onClick.AddListener(() => {
            PCController.pcController.personMultiDeviceAutoLogin(0, phoneInput.text, checkInput.text, AppIDType.YZAapp, null, LoginNewCallBack);
        });
    }

    /// <summary>
    /// 最新程序 设备多平台登陆 回调
    /// </summary>
    void VerifyNewCallBack(bool state, DeviceSendPhoneVerifyCodeReposneData data)
    {
        if (state && data.IsOperationSuccess)
        {
            if (data.Result.IsFake)
            {
                checkInput.text = data.Result.VerificationCode;
                AlertGlobalTipPanel.Instance.ShowTipsMessgae("测试账号,验证码自动输入", 2.5f);
            }
        }
        else
        {
            // The error path reads data.ErrorMessage, so the caller must pass data even when state
            // is false.
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 2.5f);
        }
    }

    /// <summary>
    /// 废弃方法 个人版登陆时发送验证码
    /// </summary>
    [System.Obsolete("废弃的个人版发送验证码回调")]
    void VerifyCallBack(bool state, PersonVerifyCodeResponseData data)
    {
        if (state && data.IsOperationSuccess)
        {


        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 2.5f);
        }
    }

    void myCallAPIGetIsLogEnabledCallback()
    {
        // Reads back the JSON stored in LoginNewCallBack, so this must run after a successful
        // login.
        MutilDeviceLoginReponseResultData mcgData = Newtonsoft.Json.JsonConvert.DeserializeObject<MutilDeviceLoginReponseResultData>(ZFTools.GetLoginD3UserDataJsonStr());

        UIManger.Instance.OpenPanel<PersonHomePanel>().ReceivePersonInfo(mcgData);

        PCController.pcController.personProductCategoryABCs(mcgData.ID, 0, "", CategorySuccessCallBack);
        PCController.pcController.GetClientMenuData();
        PCController.pcController.personGetCategory(getCategoryConfigCallback);
        // Close also clears the phone, code and cooldown through ResetInfo.
        Close();

        // Users without an identity type get the identity panel in login state 1 and gift-pack
        // mode 0; others have their identity stored, get mode 2, and go to the personal home.
        if (mcgData.IdentityType == null)
        {
            UIManger.Instance.OpenPanel<CustomerIdentityPanel>().SetLogingState(1);
            UIManger.Instance.OpenPanel<CustomerIdentityPanel>().Open();
            UIManger.Instance.openCylelixGiftPack(!mcgData.IsReadRegisterCylelixGiftPack, mcgData.RegisterfromSource, 0);
        }
        else
        {
            UIManger.Instance.openCylelixGiftPack(!mcgData.IsReadRegisterCylelixGiftPack, mcgData.RegisterfromSource, 2);
            ZFTools.SetCutomerIdentity(mcgData.IdentityType.Value);

            UIManger.Instance.OpenPanel<PersonHomePanel>().Open();
        }
    }

    /// <summary>
    /// 最新程序 设备多平台登陆程序 回调
    /// </summary>
    void LoginNewCallBack(bool isSuccess, MutilDeviceLoginReponseData resultData)
    {
        if (isSuccess)
        {
            if (resultData.IsOperationSuccess)
            {
                ZFTools.SetCusotmerID(resultData.Result.ID);
                ZFTools.SetLoginD3UserDataJsonStr(Newtonsoft.Json.JsonConvert.SerializeObject(resultData.Result));
                PCController.SetCurrentRangeType(resultData.Result);
                PCController.pcController.callAPIGetIsLogEnabled(myCallAPIGetIsLogEnabledCallback);
            }
            else
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(resultData.ErrorMessage, 2.5f);
            }
        }
        else
        {
            // Only a transport failure resets the inputs; a server-side rejection keeps them so
            // the user can correct and retry.
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(resultData.ErrorMessage, 2.5f);
            ResetInfo();
        }
    }

    private void getCategoryConfigCallback(bool isSuceess, CategoryConfigResponseData data)
    {
        if (data.ActionResult.Result == "Success")
            PCDatabase.pcDatabase.insertCategoryProperties(data.CategoryConfig);
    }

    /// <summary>
    /// 个人版获取品类数据回调
    /// </summary>
    void CategorySuccessCallBack(bool state, ProductCategoryABCsReposneData data)
    {
        if (data.IsOperationSuccess)
        {
            // An empty category list is not written to the database.
            if (data.Result.Count > 0)
            {
                PCDatabase.pcDatabase.insertProductCategoryByResponseDatas(data.Result);
            }
        }
        else
        {
            PCController.pcController.showAlertMessage(data.ErrorMessage, 3);

            PCExampleClass defaultExample = new PCExampleClass();
            // Reports the failure with a label naming this panel and callback.
            defaultExample.UploadAppDiagnosisForError("LoginPanel - CategorySuccessCallBack ErrorMessage: " + data.ErrorMessage);
        }
    }

    /// <summary>
    /// Shows "60S" and then one less each second; once the count reaches zero after the last wait,
    /// the original label and the button are restored.
    /// </summary>
    IEnumerator CoolDown(int timer, Text text)
    {
        while (timer > 0)
        {
            text.text = string.Format("{0}S", timer.ToString());
            yield return new WaitForSeconds(1);
            if (--timer <= 0)
            {
                text.text = oldText;
                veriCodeBtn.interactable = true;
            }
        }
    }

    bool Validateion
    {
        get
        {
            // Text shorter than 2 characters is rejected before the ZFTools phone check.
            if (phoneInput.text.Length < 2)
            {
                return false;
            }

            return ZFTools.ValidateionPhone(phoneInput.text);
        }
    }

    private void OnCheckPhoneNumber(string value)
    {
        if (!Validateion)
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("亲输入正确的手机号", 1.5f);
        }
    }

    public override void Close()
    {
        base.Close();
        ResetInfo();
    }

    void ResetInfo()
    {
        phoneInput.text = "";
        checkInput.text = "";
        veriCodeTxt.text = oldText;
        // Stops a running cooldown, which would otherwise keep overwriting the label just
        // restored.
        StopAllCoroutines();
        veriCodeBtn.interactable = true;
    }

    public void OnPionterDownEvent()
    {

    }
}
