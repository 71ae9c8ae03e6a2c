/*
 * Offers five layout buttons: each one closes the panel and passes a layout index to
 * PanelManger.CombineInfo. A close button returns to MobileDrawWay. On open, English mode relabels
 * the buttons and the title from multilingual keys.
 */
using LantaviaUnityShare;
using UnityEngine;
using UnityEngine.UI;
public class MobileSelectHouseType : MobileUIBase
{
    public Button closeBtn;
    public Button btn1, btn2, btn3, btn4, btn5;
    public Button desingBtn;

    public Text titleText;
    public override void Open()
    {
        base.Open();
        // Other languages keep the labels already set on the buttons.
        if (CSencesController.curLanguageStr == "en")
        {
            btn1.GetComponentInChildren<Text>().text = MultilingualController.getMultilingualByKey("图形") + "1";
            btn2.GetComponentInChildren<Text>().text = MultilingualController.getMultilingualByKey("图形") + "2";
            btn3.GetComponentInChildren<Text>().text = MultilingualController.getMultilingualByKey("图形") + "3";
            btn4.GetComponentInChildren<Text>().text = MultilingualController.getMultilingualByKey("图形") + "4";
            btn5.GetComponentInChildren<Text>().text = MultilingualController.getMultilingualByKey("图形") + "5";
            titleText.text = MultilingualController.getMultilingualByKey("选择户型");
        }
       
        
    }
    public override void Init()
    {
        btn1.onClick.AddListener(delegate
        {
            HouseDesign(1);
        });
        btn2.onClick.AddListener(delegate
        {
            HouseDesign(2);
        });
        // The third and fourth buttons are crossed: btn3 sends index 4 and btn4 sends index 3.
        btn3.onClick.AddListener(delegate
        {
            HouseDesign(4);
        });
        btn4.onClick.AddListener(delegate
        {
            HouseDesign(3);
        });
        btn5.onClick.AddListener(delegate
        {
            HouseDesign(5);
        });
        closeBtn.onClick.AddListener(delegate
        {
            MobileUIManager.GetWindow<MobileDrawWay>().Open();
            Close();
        });
    }

    void HouseDesign(int index)
    {
        Close();
        // Only on iOS and Android is the choice logged as an analytics event and the top button
        // panel set up. Index 0 opens that panel in DrawWall mode, and any other index sets
        // Normal.
        if (ShareMethods.curDeviceType == MyDeviceType.IOS || ShareMethods.curDeviceType == MyDeviceType.Android)
        {
            ShareMethods.callUMEventByData("SelectDesignGraphics", index.ToString(), null, 0);
            if (index == 0)
            {
                MobileUIManager.GetWindow<MobileTopBtnPanel>().OpenWithType(OpenType.DrawWall);
            }
            else
            {
                MobileUIManager.GetWindow<MobileTopBtnPanel>().CurrentOpenType = OpenType.Normal;
            } ZFTools.setFirstDesignStatus(0);
        }
        // Runs on every device type, after the panel has closed.
        PanelManger.CombineInfo(1, null, index, null);
    }

    public override void Close()
    {
        base.Close();
    }
}
