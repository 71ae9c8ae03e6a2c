/*
 * Lazily created popup that offers the registration gift pack. Open stores a close callback and
 * fills the gift texts from the static giftType. Claiming requests the pack and, on success,
 * starts the new-device auto login. Closing marks the pack as read and runs the stored callback.
 * Both buttons destroy the whole parent canvas.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Newtonsoft.Json;


public class RegisterGiftPanel : MonoBehaviour
{
    private Action CloseCallBack;
    //当前面板的实例
    private static RegisterGiftPanel instance;
    public Button GetButton, CloseButton;
    public Text VIPText, RenderText;
    /// <summary>
    /// Must be set before Open, because SetGiftType reads it there; OnePurchase selects the 1-day
    /// gift and any other value selects the 3-day gift.
    /// </summary>
    public static MutilDeviceLoginReponseResultData.CustomerRegisterFromSourceType giftType;
    public static RegisterGiftPanel Instance
    {
        get
        {
            if (instance == null)
            {
                // Loads the canvas prefab and takes the panel from the canvas's first child. Once
                // the buttons destroy that canvas, Unity's null check treats instance as null, so
                // the next access builds a new one.
                instance = Instantiate(Resources.Load<GameObject>("PC/3D/RegisterGiftCanvas")).transform.GetChild(0).GetComponent<RegisterGiftPanel>();
                DontDestroyOnLoad(instance);
            }
            return instance;
        }
    }
    public void Awake()
    {
        GetButton.onClick.AddListener(() =>
        {
            PCController.pcController.personGetRegisterCylelixGiftPack(ZFTools.GetCustomerID(), personGetRegisterCylelixGiftPackCallBack);
            // The canvas is destroyed without waiting for the claim response, which is handled by
            // the callback below.
            Destroy(this.gameObject.transform.parent.gameObject);
        });
        CloseButton.onClick.AddListener(() =>
        {
            PCController.pcController.personSetIsReadRegisterCylelixGiftPack(ZFTools.GetCustomerID(), personSetIsReadRegisterCylelixGiftPackCallBack);
            // The close callback runs only on this path, not when the gift is claimed.
            if (CloseCallBack != null)
            {
                CloseCallBack();
            }
            Destroy(this.gameObject.transform.parent.gameObject);
        });
    }

    /// <summary>
    /// 打开
    /// </summary>
    public void Open(Action callback)
    {
        this.CloseCallBack = callback;
        SetGiftType();
    }
    //设置层级
    public void setLevel(int sortingOrder)
    {
        // Unity's overloaded comparison makes this a no-op after the canvas has been destroyed,
        // instead of throwing.
        if (this != null)
        {
            this.transform.parent.GetComponent<Canvas>().sortingOrder = sortingOrder;
        }
    }
    private void personGetRegisterCylelixGiftPackCallBack(bool isSuccess, GetRegisterCylelixGiftPackResultData data)
    {
        // Only the server flag decides the outcome, and isSuccess is not checked. On success the
        // new-device auto login runs again through UIManger's callback.
        if (data.IsOperationSuccess)
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("领取成功 !", 2.5f);
            PCController.pcController.personNewDeviceAutoLogin(UIManger.Instance.myNewDeviceAutoLoginCallback);
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae("领取失败 !  ErrorMessage:" + data.ErrorMessage, 2.5f);
        }
    }
    private void personSetIsReadRegisterCylelixGiftPackCallBack(bool isSuccess, SetIsReadRegisterCylelixGiftPackResultData data)
    {
    }
    public void SetGiftType()
    {
        if(giftType == MutilDeviceLoginReponseResultData.CustomerRegisterFromSourceType.OnePurchase)
        {
            VIPText.text = "1日会员";
            RenderText.text = "10渲染币";
        }
        else
        {
            VIPText.text = "3日会员";
            RenderText.text = "30渲染币";
        }
    }
}
