/*
 * Shows the choice of how to start a design: design directly, trace a floor-plan image, or pick
 * from the house-type library. Init wires the button handlers. OpenWithRoomType then sets
 * visibility, translated labels and locks before opening. While ZFTools.getFirstDesignStatus()
 * returns 1, the library and tracing buttons are disabled, and mask buttons over them show a popup
 * that explains the lock.
 */
using UnityEngine;
using UnityEngine.UI;


public class MobileDrawWay : MobileUIBase
{
    public Button closeBtn;
    public Button houseTypeBtn;
    public Button desingBtn;
    public Button FacsimileBtn;
    public Button houseTypeBtnMask;
    public Button FacsimileBtnMask;
    public Text titleLabel; //选择设计方式

    public override void Open()
    {
        base.Open();
    }
    /// <summary>
    /// 判断是否显示户型库按钮
    /// </summary>
    /// <param name="RoomType"></param>
    public void OpenWithRoomType(bool RoomType,  int isOpenNewTag)
    {
        houseTypeBtn.gameObject.SetActive(RoomType);
        if(CSencesController.curLanguageStr == "en")
        {
            houseTypeBtn.gameObject.SetActive(false);
            titleLabel.text = MultilingualController.getMultilingualByKey("选择设计方式");
            desingBtn.GetComponentInChildren<Text>().text = MultilingualController.getMultilingualByKey("直接设计");
            FacsimileBtn.GetComponentInChildren<Text>().text = MultilingualController.getMultilingualByKey("临摹户型");
            if(CSencesController.curLanguageStr.ToLower() == "en"){
                FacsimileBtn.GetComponentInChildren<Text>().fontSize = 11;
                desingBtn.GetComponentInChildren<Text>().fontSize = 11;
            }
        }
        CSencesController.Instance.fnReturnFasmileView();
        // isFree is true only when the first-design status equals 1. The library button and its
        // mask are updated only while that button is active, so a hidden library button keeps
        // whatever state it had before.
        bool isFree = ZFTools.getFirstDesignStatus() == 1;
        if (houseTypeBtn.gameObject.activeSelf)
        {
            houseTypeBtn.interactable = !isFree;
            houseTypeBtnMask.gameObject.SetActive(isFree);
        }
        FacsimileBtn.interactable = !isFree;
        FacsimileBtnMask.gameObject.SetActive(isFree);
        base.Open();
    }

    public override void Init()
    {
        // Direct design opens MobileSelectHouseType and closes this window.
        desingBtn.onClick.AddListener(delegate
        {
            //友盟 户型绘制方式 选择直接绘制
            //发送设计方式类型 “DesignType_Design”
            ShareMethods.callUMEventByData("DesignType_Design");
            MobileUIManager.GetWindow<MobileSelectHouseType>().Open();
            Close();
        });

        closeBtn.onClick.AddListener(delegate
        {
            CUserInterface.fnBackToIosView();
            Close();
        });

        //增加户型库按钮
        houseTypeBtn.onClick.AddListener(HouseTypeCallBack);

        //有点击临摹按钮弹出的框
        FacsimileBtn.onClick.AddListener(delegate
        {
            //友盟 户型绘制方式 选择临摹户型图绘制
            //发送设计方式类型 “DesignType_Facsimile”
            ShareMethods.callUMEventByData("DesignType_Facsimile");
            // Tracing only reports the event and asks for the image picker; this window stays
            // open.
            CUserInterface.fnShowImagePicker();
        });

        //新手图片选择界面增加遮罩 用于新手期限制操作
        houseTypeBtnMask.onClick.AddListener(delegate
        {
            CSencesController.Instance.fnShowPopAlertToMobile("", MultilingualController.getMultilingualByKey(" 先试试【直接设计】，成功设计一个房间后即可解锁更多功能喔！"), "", MultilingualController.getMultilingualByKey("我知道了"), PopAlertType.LockDrayWay); 
        });

        FacsimileBtnMask.onClick.AddListener(delegate
        {
            CSencesController.Instance.fnShowPopAlertToMobile("", MultilingualController.getMultilingualByKey(" 先试试【直接设计】，成功设计一个房间后即可解锁更多功能喔！"), "", MultilingualController.getMultilingualByKey("我知道了"), PopAlertType.LockDrayWay);
        });

    }

    private void HouseTypeCallBack()
    {
        //友盟 户型绘制方式  户型库
        //发送设计方式类型 “DesignType_HouseLibrary”
        ShareMethods.callUMEventByData("DesignType_HouseLibrary");
        // Online, this opens MobileSearchTypePanel and invokes its localBtn click as if it were
        // tapped, then closes this window. Offline, it only shows a toast and this window stays
        // open.
        if(ZFTools.IsConnectInternet())
        {
            MobileUIManager.GetWindow<MobileSearchTypePanel>().Open();
            MobileUIManager.GetWindow<MobileSearchTypePanel>().localBtn.onClick.Invoke();
            Close();
        }
        else
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请检查网络", 0);
    }

    public override void Close()
    {
        base.Close();
    }
}
