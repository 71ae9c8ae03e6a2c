/*
 * While a wave-border line is being drawn, the close button asks for confirmation that unfinished
 * work will be deleted. On confirmation it cancels the hand drawing, reopens the left menu and top
 * panel, and closes itself.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class ClickShowBoDaXianPanel : UIBase
{
    public Button closeBtn;
    public override void Init()
    {
        closeBtn.onClick.AddListener(()=>{
            //出现提示框
            UIBaseManger.GetWindow<DrawMessageTipsPanel>().Open("返回之后您未完成的波打线就会删除",CallBack);
        });
    }
    void CallBack(bool state) {
        if (state) {
            CSencesController.Instance.fnCancelHandBoDaXian();
            UIBaseManger.GetWindow<LeftMenuManger>().Open("");
            UIBaseManger.GetWindow<TopOpratePanel>().Open("");
            Close();
        }
    }
}
