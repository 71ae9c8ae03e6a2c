/*
 * Drives an alignment mode from a panel: each direction button sends its alignment type to the
 * scene controller as the enum's integer in string form and records that an alignment was made.
 * Completing commits through fnSetAlignOK and cancelling reverts through fnOpenOrCloseSetAlign.
 * Closing asks first only when an alignment was made. Opening closes other panels and the camera
 * scale panel and clears the flag. Closing reopens the manager's main view before hiding.
 */
using UnityEngine;
using UnityEngine.UI;

public class AlignPanel : UIBase {
    public Button completBtn; 
    public Button closeBtn;
    public Button CancelBtn;

    public Button UpBtn;
    public Button DownBtn;
    public Button LeftBtn;
    public Button RightBtn;
    public Button HorizonAlignBtn;
    public Button VerticleAlignBtn;
    /// <summary>
    /// Set by SetAlign and cleared on Open; it decides whether the close button prompts before
    /// leaving.
    /// </summary>
    bool setAlign = false;
    public override void Init()
    {
        UpBtn.onClick.AddListener(()=> { SetAlign(SetAlignType.up) ; });
        DownBtn.onClick.AddListener(() => { SetAlign(SetAlignType.down); });
        LeftBtn.onClick.AddListener(() => { SetAlign(SetAlignType.left); });
        RightBtn.onClick.AddListener(() => { SetAlign(SetAlignType.right); });
        HorizonAlignBtn.onClick.AddListener(() => { SetAlign(SetAlignType.horizon); });
        VerticleAlignBtn.onClick.AddListener(() => { SetAlign(SetAlignType.verticle); });
        completBtn.onClick.AddListener(() => {
            CSencesController.Instance.fnSetAlignOK();
            Close();
        });
        closeBtn.onClick.AddListener(() => {

            if (setAlign)
            {
                // A true result from the dialog commits the alignment and false reverts it; both
                // paths then close the panel.
                GlobalAlterPanel.Instance.Open("是否保存对齐?", "取消", "确定", "",(bool n)=> {

                    if (n)
                        CSencesController.Instance.fnSetAlignOK();
                    else
                        CSencesController.Instance.fnOpenOrCloseSetAlign("1");
                    Close();
                });
            }
            else
            {
                CSencesController.Instance.fnOpenOrCloseSetAlign("1");
                Close();
            }

            
        });
        CancelBtn.onClick.AddListener(() => {
            CSencesController.Instance.fnOpenOrCloseSetAlign("1");
            Close();

        });
    }
    public void SetAlign(SetAlignType setAlignTyle)
    {
        setAlign = true;
        CSencesController.Instance.fnSetAlign(((int)setAlignTyle).ToString());
    }

    public override void Open(string str)
    {
        UIBaseManger.CloseOpenPane();
        UIBaseManger.GetWindow<SetCameraScalePanel>().Close();
        base.Open(str);
        
        setAlign = false;
    }
    public override void Close()
    {
        UIBaseManger.Instance.Open();
        base.Close();
    }
}
