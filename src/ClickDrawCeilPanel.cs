/*
 * Provides a toolbar for drawing ceiling partitions. The toggle sends "true" or "false" to begin
 * or end drawing. Complete finishes and restores the main panels. Close first sends an exit
 * request and then either finishes at once or, when UnityToPC.IsShowTips is true, asks through
 * DrawMessageTipsPanel before deleting and finishing.
 */
using UnityEngine.UI;
using UnityEngine;

public class ClickDrawCeilPanel : UIBase
{
    public Button closeBtn;
    public Toggle drawToggle;
    public Button completeBtn;

    bool drawState;
    /// <summary>
    /// isOn is set before the field, so a change from code fires the toggle handler. That handler
    /// re-enters this setter once, without looping because Unity skips the event when isOn is
    /// unchanged, and then sends the begin or end request.
    /// </summary>
    public bool DrawState
    {
        get { return drawState; }
        set
        {
            if (drawState == value) return;
            drawToggle.isOn = value;
            drawState = value;
           
        }
    }


    public override void Init()
    {
        closeBtn.onClick.AddListener((() => {


            // The exit request is always sent, before either branch runs.
            CUserInterface.userInterface.fnExitCeilingDrawRequest();

            //如果返回过来之后还得绘图UnityToPC.unityToPC.IsShowTips=false;清空画线变成true点击界面上按钮false
            if (!UnityToPC.unityToPC.IsShowTips)
            {
                CUserInterface.userInterface.fnExitCeilingPartitionDelete();
                CUserInterface.userInterface.fnCompleteDrawCeilingPartition();
                BackToPanel();

            }
            else
            {
                UIBaseManger.GetWindow<DrawMessageTipsPanel>().Open("返回之后您本次画的吊顶区域就会删除", CallBack);
            }

        }));

        drawToggle.onValueChanged.AddListener((n => {
            DrawState = n;
            // The bool becomes the lowercase text "true" or "false".
            CUserInterface.userInterface.fnBeginOrEndDrawCeilingPartition(n.ToString().ToLower());
        }));

        completeBtn.onClick.AddListener((() => {
            CUserInterface.userInterface.fnCompleteDrawCeilingPartition();
            BackToPanel();
        }));

    }

    /// <summary>
    /// Only a confirmed answer deletes, completes and returns; cancelling leaves drawing open.
    /// </summary>
    void CallBack(bool state)
    {
        if (state)
        {
            CUserInterface.userInterface.fnExitCeilingPartitionDelete();
            CUserInterface.userInterface.fnCompleteDrawCeilingPartition();
            BackToPanel();
        }
    }

    /// <summary>
    /// Reopens the left menu, top and bottom-right panels, closes any popups and then closes this
    /// toolbar.
    /// </summary>
    void BackToPanel()
    {
        UIBaseManger.GetWindow<LeftMenuManger>().Open("");
        UIBaseManger.GetWindow<TopOpratePanel>().Open("");
        UIBaseManger.GetWindow<RightBottomPanel>().Open("");
        UIBaseManger.ClosePopPanel();
        Close();

    }
}
