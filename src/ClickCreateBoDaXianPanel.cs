/*
 * Provides a dialog for creating a BoDaXian, either automatically or by drawing it by hand. Cancel
 * and confirm only close the dialog. Auto opens enterPanel, whose confirm sends "100_" plus a wall
 * distance to CSencesController. Hand drawing is allowed only in 3D, where it hides this dialog
 * and the top and left menus and opens ClickShowBoDaXianPanel.
 */
using UnityEngine.UI;
using UnityEngine;

public class ClickCreateBoDaXianPanel : UIBase
{
    #region
    public Button cancleBtn;
    public Button sureBtn;

    public Button autoBtn;
    public Button handBtn;

    //自动生成波打线下的
    public Button enterCancleBtn;
    public Button enterSureBtn;
    public InputField disInput;

    public GameObject enterPanel;
    #endregion
    public override void Init()
    {
        cancleBtn.onClick.AddListener(delegate ()
        {
            Close();
        });

        sureBtn.onClick.AddListener(delegate ()
        {
            Close();
        });

        autoBtn.onClick.AddListener(delegate ()
        {
            enterPanel.SetActive(true);
        });

        handBtn.onClick.AddListener(delegate ()
        {

            //先进入3D再生成波打线
            if (ShareMethods.is3D)
            {
                // This runs only in 3D: hand drawing starts before the menus are swapped for the
                // display panel.
                CSencesController.Instance.CreateBoDaXianByStrToU3D("Hand");
                Close();
                UIBaseManger.GetWindow<TopOpratePanel>().Close();
                UIBaseManger.GetWindow<LeftMenuManger>().Close();
                UIBaseManger.GetWindow<ClickShowBoDaXianPanel>().Open("");
            }
            else
            {
                // Outside 3D only a toast appears, and the dialog stays open.
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请先进入3D,再进行手动绘制波打线", 0);
            }
        });

        enterCancleBtn.onClick.AddListener(delegate ()
        {
            //点击离墙距离框中的取消按钮应用在2D、3D下都是关闭离墙界面
            enterPanel.SetActive(false);
        });

        enterSureBtn.onClick.AddListener(delegate ()
        {
            // The distance must pass validation with a lower bound of 0. A value at or below 0 is
            // then sent as "100_0", and any other value is sent as typed; for example, 150 gives
            // "100_150".
            if (!ZFTools.JudgeInput(disInput, 0, "离墙距离")) return;
            // 离墙距离作为字符串前端发送100_离墙距离，离墙距离可以为空或者0

            CSencesController.Instance.AutoCreateBoDaXianToU3D(double.Parse(disInput.text) <= 0 ? "100" + "_" + 0 : "100" + "_" + disInput.text);
            Close();
        });

        enterPanel.SetActive(false);
    }

    public override void Open(string str)
    {
        base.Open(str);
        // Each opening starts at the mode choice with the distance sub-panel hidden.
        enterPanel.SetActive(false);
    }

}
