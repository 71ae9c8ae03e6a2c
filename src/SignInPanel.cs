/*
 * Drives a phone-number sign-in form. Init wires field listeners so the send-code button unlocks
 * only at 11 characters, and the login button only when a code is also present. Sending a code
 * first passes through GetPermissionPanel's check, then starts a 60-second CoolDown that shows the
 * remaining seconds on the button. A successful login stores the user ID and the user data JSON.
 * Once the log-enabled call returns, myCallAPIGetIsLogEnabledCallback reads that JSON back to open
 * the identity or home panels. Close and ResetInfo stop the countdown and clear every field.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class SignInPanel : UIView
{
    public Text LogInTitle;
    public InputField PhoneNumberField;
    public InputField TestField;
    public InputField LicensField;
    public Button TestBtn;
    /// <summary>
    /// The button label doubles as state: while it equals GetTestStr no countdown is running, and
    /// any other text means CoolDown is counting.
    /// </summary>
    private string GetTestStr = "获取验证码";
    public Text TestBtnText;
    public Button LogInBtn;

    public Button AgreenmentBtn;
    /// <summary>
    /// Null until the first code request succeeds; CoolDown compares the field against it to notice
    /// an edited number.
    /// </summary>
    private string LastGetPhoneNumber;
    public override void Init()
    {
        PhoneNumberField.onValueChanged.AddListener(a =>
        {
            CheckCanLogIn();
            // Counts characters, not digits, so any 11-character text qualifies.
            if (PhoneNumberField.text.Length == 11)
            {//判断获取验证码
                // During a countdown the label differs, so the button stays locked and only code
                // entry is re-enabled.
                if (TestBtnText.text == GetTestStr)
                {//判断当前倒计时
                    TestBtn.interactable = true;
                }
                else
                {
                    TestField.interactable = true;
                }
            }
            else
            {
                // Any other length locks both controls, even mid-countdown; deleting one character
                // blocks code entry.
                TestBtn.interactable = false;
                TestField.interactable = false;
            }
        });
        TestField.onValueChanged.AddListener(a =>
        {
            CheckCanLogIn();
        });
        LicensField.onValueChanged.AddListener(a =>
        {
            CheckCanLogIn();
        });
        TestBtn.onClick.AddListener(delegate ()
        {

            UIManger.Instance.OpenPanel<GetPermissionPanel>().CheckOpen(
            (bool n) =>
            {
                // The code is requested only when the permission panel reports true.
                if (n)
                {
                    // Recorded before CoolDown starts so its first check already has a number to
                    // compare against.
                    LastGetPhoneNumber = PhoneNumberField.text;
                    TestBtn.interactable = false;
                    TestField.interactable = true;
                    StartCoroutine(CoolDown(60));
                    PCController.pcController.personDeviceSendVerifyCode(PhoneNumberField.text, SendCodeType.YZAPP_DesignerLogin, AppIDType.YZAapp, VerifyNewCallBack);
                }
            });
        });
        AgreenmentBtn.onClick.AddListener(delegate ()
        {
            try
            {
                System.Diagnostics.Process.Start("https://www.homedesign.example/app/XYagreement.htm");
            }
            catch (System.Exception)
            {
                ZFTools.AlertTips("浏览器打开失败,请前往官网查看", 1f);
               
            }
            
        });
        LogInBtn.onClick.AddListener(delegate ()
        {
            PCController.pcController.PersonDeviceLoginAndRegister(PhoneNumberField.text, TestField.text, LoginNewCallBack);
        });

    }

    void VerifyNewCallBack(bool state, DeviceSendPhoneVerifyCodeReposneData data)
    {
        // Covers both a failed call and a server-side rejection; the countdown already started
        // keeps running.
        if (!state || !data.IsOperationSuccess)
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 2.5f);
            return;
        }
        if (data.Result.IsFake)
        {
            // Setting the text fires TestField's listener, so CheckCanLogIn runs and can enable
            // login without typing.
            TestField.text = data.Result.VerificationCode;
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("测试账号,验证码自动输入", 2.5f);
        }


    }

    void myCallAPIGetIsLogEnabledCallback()
    {
        // Acts only when scene 0 is current; otherwise the stored login data is left unused and
        // the panel stays open.
        if (ZFTools.IsCurrentScene(0))
        {

            // Reads the JSON that LoginNewCallBack stored, so this must run after that store.
            MutilDeviceLoginReponseResultData tempD3Data = Newtonsoft.Json.JsonConvert.DeserializeObject<MutilDeviceLoginReponseResultData>(ZFTools.GetLoginD3UserDataJsonStr());
     
            UIManger.Instance.OpenPanel<PersonHomePanel>().ReceivePersonInfo(tempD3Data);
            PCController.pcController.personProductCategoryABCs(tempD3Data.ID, 0, "", CategorySuccessCallBack);

            PCController.pcController.GetClientMenuData();
            PCController.pcController.personGetCategory(getCategoryConfigCallback);
            // Close resets all inputs and stops CoolDown via ResetInfo.
            Close();

            // With no identity type, the identity panel opens with state 1 and the gift pack gets
            // 0; otherwise it gets 2, the identity is saved and the home panel opens.
            if (!tempD3Data.IdentityType.HasValue)
            {
                UIManger.Instance.OpenPanel<CustomerIdentityPanel>().SetLogingState(1);
                UIManger.Instance.OpenPanel<CustomerIdentityPanel>().Open();
                UIManger.Instance.openCylelixGiftPack(!tempD3Data.IsReadRegisterCylelixGiftPack,tempD3Data.RegisterfromSource, 0);
            }
            else
            {
                UIManger.Instance.openCylelixGiftPack(!tempD3Data.IsReadRegisterCylelixGiftPack, tempD3Data.RegisterfromSource, 2);
                ZFTools.SetCutomerIdentity(tempD3Data.IdentityType);

                UIManger.Instance.OpenPanel<PersonHomePanel>().Open();
            }
        }
    }

    void LoginNewCallBack(bool isSuccess, MutilDeviceLoginReponseData resultData)
    {
        if (isSuccess)
        {

            if (resultData.IsOperationSuccess)
            {
                ZFTools.SetCusotmerID(resultData.Result.ID);
                ZFTools.SetLoginD3UserDataJsonStr(Newtonsoft.Json.JsonConvert.SerializeObject(resultData.Result));
                // The customer info request is not awaited; it runs alongside the log-enabled
                // request.
                PCController.pcController.personGetCustomerInfo(ZFTools.GetCustomerID(), CustomerInfoCallBack);
                ZFTools.IsProductModerTester = resultData.Result.IsProductModelQCTester;
                PCController.SetCurrentRangeType(resultData.Result);
                PCController.pcController.callAPIGetIsLogEnabled(myCallAPIGetIsLogEnabledCallback);

            }
            else
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(resultData.ErrorMessage, 2.5f);
                LoginFailResetInfo();
            }
        }
        else
        {
            // Only this specific server message keeps the code field open through
            // LoginFailedReset; every other failure uses LoginFailResetInfo instead.
            if (resultData.ErrorMessage == "未找到验证码")
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae("验证码输入有误请重新输入", 2.5f);
                LoginFailedReset();
            }
            else
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(resultData.ErrorMessage, 2.5f);
                LoginFailResetInfo();
            }
        }
    }
    void CustomerInfoCallBack(bool state, GetCustomerInfoReponseData data)
    {
        if (data.IsOperationSuccess && data.Result != null)
        {
            ZFTools.SetCustomerInfoDataJsonStr(Newtonsoft.Json.JsonConvert.SerializeObject(data));
        }
    }

    void getCategoryConfigCallback(bool isSuceess, CategoryConfigResponseData data)
    {
        if (data != null && data.ActionResult != null && data.ActionResult.Result == "Success")
        {
            PCDatabase.pcDatabase.insertCategoryProperties(data.CategoryConfig);
        }
    }

    void CategorySuccessCallBack(bool state, ProductCategoryABCsReposneData data)
    {
        if (data.IsOperationSuccess)
        {
            // An empty category list is skipped rather than inserted.
            if (data.Result.Count > 0)
            {
                PCDatabase.pcDatabase.insertProductCategoryByResponseDatas(data.Result);
            }
        }
        else
        {
            PCController.pcController.showAlertMessage(data.ErrorMessage, 3f);
            PCExampleClass temp = new PCExampleClass();
            temp.UploadAppDiagnosisForError("SingInPanel - CategorySuccessCallBack ErrorMessage: " + data.ErrorMessage);
        }
    }
    public void CheckCanLogIn()
    {
        // Both conditions are checked on every edit of any of the three fields.
        if (PhoneNumberField.text.Length == 11 && !string.IsNullOrEmpty(TestField.text))
        {
            LogInBtn.interactable = true;
        }
        else
        {
            LogInBtn.interactable = false;
        }
    }
    /// <summary>
    /// For timer 60 the label reads (60S), then each second decrements it; at 0 the label and
    /// button are restored.
    /// </summary>
    IEnumerator CoolDown(int timer)
    {
        while (timer > 0)
        {
            TestBtnText.text = string.Format("({0}S)", timer.ToString());
            yield return new WaitForSeconds(1f);
            timer--;
            // The edit check runs after each one-second wait, so a changed number is noticed
            // within a second; it resets the label, clears the code and ends the loop by zeroing
            // timer.
            if (LastGetPhoneNumber != null && PhoneNumberField.text.Length == 11 && PhoneNumberField.text != LastGetPhoneNumber)
            {
                TestBtnText.text = GetTestStr;
                TestBtn.interactable = true;
                TestField.text = null;
                timer = 0;
            }
            else
         if (timer <= 0)
            {
                TestBtnText.text = GetTestStr;
                TestBtn.interactable = true;

            }
        }

    }
    public override void Close()
    {
        base.Close();
        ResetInfo();
    }
    /// <summary>
    /// 再次发送验证码 按钮状态设置
    /// </summary>
    public void LoginFailedReset()
    {
        if (TestField != null)
        {
            TestField.text = null;
            TestField.interactable = true;
        }
        if (LogInBtn != null)
        {
            LogInBtn.interactable = false;
        }
    }
    /// <summary>
    /// 重置输入框
    /// </summary>
    public void ResetInfo()
    {
        // Stopping coroutines first keeps a running CoolDown from later overwriting the label
        // restored below.
        StopAllCoroutines();
        PhoneNumberField.text = null;
        TestField.text = null;
        LicensField.text = null;
        TestBtnText.text = GetTestStr;
        TestBtn.interactable = false;
        TestField.interactable = false;
        LogInBtn.interactable = false;
    }
    /// <summary>
    /// 如果登陆失败后重置
    /// </summary>
    public void LoginFailResetInfo()
    {
        // The countdown is not stopped here, so a running CoolDown rewrites the seconds label on
        // its next tick.
        TestField.text = null;

        TestBtnText.text = GetTestStr;
    }
}
