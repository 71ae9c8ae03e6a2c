/*
 * Form panel that creates a new client from a name, a category and a phone number. Confirming
 * checks that the name is not empty, disables the button and builds a ClientData with a fresh
 * GUID. It also keeps a ClientsResponseData copy of that data, then sends the request through
 * PCController. The reply handler runs only if the panel is still active in the person scene. On
 * success it clears the form and either refreshes the home panel's client list or passes the copy,
 * now holding the server ID, to the callback stored by Open.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CreateCustomPanel : UIView
{
    public Button closeBtn;
    public Button ConfirmBtn;
    public Dropdown CustomerTypeList;
    public InputField NameInput;
    public InputField PhoneInput;

    private System.Action<ClientsResponseData> CallBack;
    /// <summary>
    /// Static, so it is shared by every instance; Close resets it to false.
    /// </summary>
    public static bool fromSingleItem = false;
    /// <summary>
    /// Built before the request is sent so a successful reply only has to add the server-assigned
    /// ID.
    /// </summary>
    private ClientsResponseData returnData;
    public void Open(Action<ClientsResponseData> callback, bool fromItem)
    {
        base.Open();
        fromSingleItem = fromItem;
        CallBack = callback;
    }
    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            // When opened from a single item, closing returns to the caller without reopening the
            // home panel.
            if (!fromSingleItem)
            {
                UIManger.Instance.OpenPanel<PersonHomePanel>().Open();
            }
            Close();
        });
        ConfirmBtn.onClick.AddListener(ClickCallBack);
    }
    void ClickCallBack()
    {
        if (string.IsNullOrEmpty(NameInput.text))
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("客户称谓不能为空", 2.5f);
            return;
        }


        // Blocks duplicate submits while the request is pending; every branch of CreateCallBack
        // that still has a live panel and button enables it again.
        ConfirmBtn.interactable = false;
        ClientData mClientData = new ClientData();
        mClientData.GUID = System.Guid.NewGuid().ToString().ToLower().Trim();

        mClientData.Name = NameInput.text;
        // The category is stored as the dropdown's visible caption text, not its index.
        mClientData.Category = CustomerTypeList.captionText.text;
        mClientData.PhoneNumber = PhoneInput.text;

        returnData = SetData(mClientData);

        PCController.pcController.personCreateCustomer(ZFTools.GetCustomerID(), mClientData, new PCController.perosnalCreateCustomerCallback(CreateCallBack)); ;
    }
    ClientsResponseData SetData(ClientData clien)
    {
        ClientsResponseData dataSource = new ClientsResponseData()
        {
            CustomerID = ZFTools.GetCustomerID(),
            GUID = clien.GUID,
            Name = clien.Name,
            PhoneNumber = clien.PhoneNumber,
            Category = clien.Category
        };
        return dataSource;
    }
    private void CreateCallBack(bool state, CreateCustomResponseData data)
    {
        // The request is asynchronous, so the panel may be destroyed, hidden or in another scene
        // by the time it returns; the reply is then ignored, but the confirm button is enabled again.
        if (this != null && this.gameObject != null && this.gameObject.activeSelf && ZFTools.IsCurrentScene(SceneManager.Scene_Person))
        {
            if (data.IsOperationSuccess)
            {
                NameInput.text = null;
                PhoneInput.text = null;
                CustomerTypeList.value = 0;
                ZFTools.AlertTips("创建成功,正在刷新客户列表...", 1);
                if (!fromSingleItem)
                {
                    UIManger.Instance.OpenPanel<PersonHomePanel>().customMgrBtn.onClick.Invoke();
                }
                else
                {
                    if (CallBack != null)
                    {
                        // The server's Result becomes the client ID handed back to the caller.
                        returnData.ID = data.Result;
                        CallBack(returnData);
                    }

                }
                // Refreshes the sibling selection panel, if it is showing, so the new client
                // appears there.
                if (transform.parent.transform.Find("MyCustomPanel").gameObject.activeSelf)
                {
                    transform.parent.transform.Find("MyCustomPanel").gameObject.GetComponent<SingleSelectCustomerPanel>().Initialize();
                }
                this.Close();
            }
            else
            {
                ZFTools.AlertTips(data.ErrorMessage, 1);
            }
            ConfirmBtn.interactable = true;
        }
        else if (this != null && ConfirmBtn != null)
        {
            ConfirmBtn.interactable = true;
        }

    }
    public override void Close()
    {
        // Besides the closing animation, it resets the form, the flag and the callback so the next
        // Open starts clean.
        transform.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();

        NameInput.text = null;
        PhoneInput.text = null;
        CustomerTypeList.value = 0;
        fromSingleItem = false;
        CallBack = null;
    }
}
