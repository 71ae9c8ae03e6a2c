/*
 * Form for creating a customer. Open plays a short drop-in animation and re-enables the confirm
 * button. Confirm checks that a name is entered, builds a ClientData with a new GUID and sends it
 * through personCreateCustomer. The callback clears the form and returns to SelectCutomerPanel on
 * success, or shows the error. Close clears the inputs and plays the closing animation when the
 * panel is active.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class CreateDesignCustomerPanel : UIBase
{
    public Button closeBtn;
    public Button ConfirmBtn;
    public Dropdown CustomerTypeList;
    public InputField NameInput;
    public InputField PhoneInput;

    public override void Open(string str)
    {
        base.Open(str);
        // The panel starts flat (Y scale 0) and 200 units up, then over 0.1 s moves down to Y 0
        // and scales back to full height.
        this.transform.localScale = new Vector3(1, 0, 1);
        this.transform.localPosition = new Vector3(0, 200, 0);
        this.transform.DOLocalMoveY(0, 0.1f).SetEase(Ease.OutQuad);
        this.transform.DOScaleY(1, 0.1f);
        // The background image is set fully transparent on each opening.
        transform.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        ConfirmBtn.interactable = true;
    }

    public override void Init()
    {
        closeBtn.onClick.AddListener(delegate
        {
            UIBaseManger.GetWindow<SelectCutomerPanel>().Open("");
            Close();
        });
        ConfirmBtn.onClick.AddListener(ClickCallBack);
    }

    void ClickCallBack()
    {
        // Only the name is required; the phone number may be left empty.
        if (string.IsNullOrEmpty(NameInput.text))
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("客户称谓不能为空",2.5f);
            return;
        }
        // The confirm button stays disabled until the response arrives or the panel opens again, so a double click cannot
        // create the client twice.
        ConfirmBtn.interactable = false;
        ClientData data = new ClientData();
        // New lowercase GUID for each confirmed click.
        data.GUID = System.Guid.NewGuid().ToString().ToLower().Trim();
        data.Name = NameInput.text;
        // The category stored is the dropdown's visible caption text, not its index.
        data.Category = CustomerTypeList.captionText.text;
        data.PhoneNumber = PhoneInput.text;
        PCController.pcController.personCreateCustomer(ZFTools.GetCustomerID(), data, CreateCallBack);
    }

    /// <summary>
    /// Builds a ClientsResponseData with only the GUID, name and phone number set.
    /// </summary>
    ClientsResponseData SetData(string guid,string name,string phoneNumber)
    {
        return new ClientsResponseData()
        {
            GUID = guid,
            Name = name,
            PhoneNumber = phoneNumber
        };
    }

    void CreateCallBack(bool state, CreateCustomResponseData data)
    {
        // The response can arrive after the panel was closed or the scene changed; then it is
        // ignored, and the button stays disabled until the next Open.
        if (this != null && this.gameObject!=null && this.gameObject.activeSelf
            &&ZFTools.IsCurrentScene(1))
        {
            if (data.IsOperationSuccess)
            {
                NameInput.text = null;
                PhoneInput.text = null;
                CustomerTypeList.value = 0;
                ZFTools.AlertTips("创建成功", 1);
                // On success the form is cleared and the customer list reopens before this panel
                // closes.
                UIBaseManger.GetWindow<SelectCutomerPanel>().Open("");
                Close();
            }
            else
            {
                ZFTools.AlertTips(data.ErrorMessage, 1);
            }
            ConfirmBtn.interactable = true;
        }
    }

    /// <summary>
    /// The fields are null-checked because Close can run while the panel is being torn down.
    /// </summary>
    public override void Close()
    {
        if (NameInput!=null)
        {
            NameInput.text = null;
        }
        if (PhoneInput != null)
        {
            PhoneInput.text = null;
        }
        if (CustomerTypeList != null)
        {
            CustomerTypeList.value = 0;
        }
        // While the panel is active, closing is left to the UiappearAnmiEvent animation;
        // base.Close runs directly only when the panel is already inactive.
        if (this.gameObject!=null && this.gameObject.activeSelf)
        {
            if (transform!=null)
            {
                transform.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
            }
        }
        else
        {
            base.Close();
        }
        
        
    }
}
