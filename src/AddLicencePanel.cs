/*
 * Lets a customer either bind a licence code to their account or, lacking one, send factory and
 * seller contact details as feedback. Two mode toggles decide which input area is shown. Listeners
 * on those toggles and on every input field keep the commit button enabled only while the shown
 * mode's required fields are filled. The commit click checks the same fields again and calls the
 * matching PCController request, and the two callbacks report the outcome and close the panel on
 * success. Open selects licence mode, and Close clears all four fields so the next opening starts
 * empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class AddLicencePanel : UIView
{
    public Button closeBtn;
    public Button CommitBtn;
    public Toggle HasTog;
    public Toggle NoTog;
    public InputField LicenceInputField;   //授权码输入框
    public GameObject NoTogPar;
    public InputField FacNameInputField;   //工厂名称输入框
    public InputField NameInputField;       //卖家名称输入框 
    public InputField PhoneNumberInputField;  //卖家电话输入框

    public override void Init()
    {
        base.Init();
        closeBtn.onClick.AddListener(() => 
        {
            Close();
        });

        CommitBtn.onClick.AddListener(() =>
        {
            // In licence mode the code is sent with the current customer ID, and
            // AddLicenceCallBack handles the reply.
            if (HasTog.isOn)         //如果有授权码来添加
            {
                if(!string.IsNullOrEmpty(LicenceInputField.text))
                {
                    PCController.pcController.personCustomerAddCompanyLicenseCode(LicenceInputField.text, ZFTools.GetCustomerID(), AddLicenceCallBack);
                }
                else
                {
                    ZFTools.AlertTips("请输入要绑定的授权码",2f);
                }
            }
            else if(NoTog.isOn)     //如果没有授权码绑定，则发送反馈
            {
                if(!string.IsNullOrEmpty(FacNameInputField.text) && !string.IsNullOrEmpty(NameInputField.text) && !string.IsNullOrEmpty(PhoneNumberInputField.text))
                {
                    // The three fields are joined with '#', so factory "A", seller "B" and phone
                    // "123" become "A#B#123" before upload.
                    string content =FacNameInputField.text + "#" + NameInputField.text + "#" + PhoneNumberInputField.text;
                    PCController.pcController.personUploadFeedBack(content, 202, FeedbackCallback);
                }
                else
                {
                    ZFTools.AlertTips("请输入联系信息", 2f);
                }
            }
        });

        // Each toggle listener acts only when its toggle turns on. Switching mode swaps the
        // visible inputs and recomputes the button state from the newly shown fields.
        HasTog.onValueChanged.AddListener((a) => 
        {
            if(HasTog.isOn)
            {
                LicenceInputField.gameObject.SetActive(true);
                NoTogPar.SetActive(false);
                CommitBtn.interactable = !string.IsNullOrEmpty(LicenceInputField.text);
            }
        });

        NoTog.onValueChanged.AddListener((a) => 
        {
            if (NoTog.isOn)
            {
                LicenceInputField.gameObject.SetActive(false);
                NoTogPar.SetActive(true);
                CommitBtn.interactable = (!string.IsNullOrEmpty(FacNameInputField.text) && !string.IsNullOrEmpty(NameInputField.text) && !string.IsNullOrEmpty(PhoneNumberInputField.text));
            }
        });

        // Field listeners change the button only while their own mode is active, so a field of the
        // inactive mode never decides the button state.
        LicenceInputField.onValueChanged.AddListener((a) =>
        {
            if(HasTog.isOn)
            {
                CommitBtn.interactable = !string.IsNullOrEmpty(LicenceInputField.text);
            }
        });

        FacNameInputField.onValueChanged.AddListener((a) => 
        {
            if(NoTog.isOn)
            {
                CommitBtn.interactable = !string.IsNullOrEmpty(FacNameInputField.text) && !string.IsNullOrEmpty(NameInputField.text) && !string.IsNullOrEmpty(PhoneNumberInputField.text);
            }
        });

        NameInputField.onValueChanged.AddListener((a) =>
        {
            if (NoTog.isOn)
            {
                CommitBtn.interactable = !string.IsNullOrEmpty(FacNameInputField.text) && !string.IsNullOrEmpty(NameInputField.text) && !string.IsNullOrEmpty(PhoneNumberInputField.text);
            }
        });

        PhoneNumberInputField.onValueChanged.AddListener((a) =>
        {
            if (NoTog.isOn)
            {
                CommitBtn.interactable = !string.IsNullOrEmpty(FacNameInputField.text) && !string.IsNullOrEmpty(NameInputField.text) && !string.IsNullOrEmpty(PhoneNumberInputField.text);
            }
        });
    }

    /// <summary>
    /// Success needs a successful request, non-null data and IsOperationSuccess. Then the customer
    /// info panel is opened, ShowSingleProduct is flagged through ChangedLicences, and this panel
    /// closes. Any failure shows the server's ErrorMessage when one is present, else a plain
    /// failure tip.
    /// </summary>
    public void AddLicenceCallBack(bool isSuccess, defaultData data)
    {
        if (isSuccess && data != null)
        {
            if (data.IsOperationSuccess)
            {
                ZFTools.AlertTips("授权码添加成功!", 2f);
                UIManger.Instance.OpenPanel<CustomerDataInfoPanel>().Open();
                UIManger.Instance.OpenPanel<ShowSingleProduct>().ChangedLicences = true;
                Close();
            }
            else
            {
                if (!string.IsNullOrEmpty(data.ErrorMessage))
                {
                    ZFTools.AlertTips("绑定失败: " + data.ErrorMessage, 2f);
                }
                else
                {
                    ZFTools.AlertTips("绑定失败", 1f);
                }
            }
        }
        else
        {
            if(data != null && !string.IsNullOrEmpty(data.ErrorMessage))
            {
                ZFTools.AlertTips("绑定失败: " + data.ErrorMessage, 2f);
            }
            else
            {
                ZFTools.AlertTips("绑定失败", 2f);
            }
        }
    }

    //上传反馈回调
    private void FeedbackCallback(bool isSuceess, UploadFeedBackResponsetData data)
    {
        if (isSuceess)
        {
            // Only an ActionResult.Result of exactly "Success" counts. Null data, a null
            // ActionResult or any other result string shows the retry tip and leaves the panel
            // open.
            if (data != null && data.ActionResult != null && data.ActionResult.Result == "Success")
            {
                ZFTools.AlertTips("提交成功", 2f);
                Close();
            }
            else
            {
                ZFTools.AlertTips("提交失败,请重试", 2f);
            }
        }
        else
        {
            ZFTools.AlertTips("提交失败,请重试", 2f);
        }
    }


    public override void Open()
    {
        base.Open();
        // Licence mode is selected on every opening, and the button starts disabled until a field
        // listener enables it.
        HasTog.isOn = true;
        CommitBtn.interactable = false;
    }

    public override void Close()
    {
        // Clearing the fields fires their onValueChanged listeners, which recompute the button
        // state for whichever mode is active.
        GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
        LicenceInputField.text = "";
        FacNameInputField.text = "";
        NameInputField.text = "";
        PhoneNumberInputField.text = "";
    }
}
