/*
 * Hosts the slide puzzle. CheckOpen opens the panel, hands the completion callback to the control
 * and builds a fresh puzzle, and Refresh rebuilds the puzzle. Close clears the callback before
 * playing the close animation, so a later success does not reach an earlier caller.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetPermissionPanel : UIView
{

    public Button CancelBtn;
    public Button RefreshBtn;
    public GetPermissionCtl ctr;


    public override void Init()
    {
        CancelBtn.onClick.AddListener(() =>
        {
            Close();
        });
        RefreshBtn.onClick.AddListener(() =>
        {
            ctr.SetValue();
        });

    }

    public override void Open()
    {
        base.Open();

    }

    /// <summary>
    /// 检测是否
    /// </summary>
    public void CheckOpen(System.Action<bool> completeAction)
    {
        Open();
        ctr.CompleteAction = completeAction;
        ctr.SetValue();
    }

    public override void Close()
    {
        ctr.CompleteAction = null;
        GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
    }

}
