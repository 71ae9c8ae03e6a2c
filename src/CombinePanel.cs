/*
 * Confirm-or-discard bar for adding a group. Complete calls fnAddGroupOK and leaves the bar open;
 * discard calls fnOpenOrCloseAddGroup and closes it. Close always calls
 * UIBaseManger.Instance.Open() before the base close.
 */
using UnityEngine;
using UnityEngine.UI;

public class CombinePanel : UIBase
{
    public Button completBtn;
    public Button desBtn;
    public override void Init()
    {
        completBtn.onClick.AddListener(delegate ()
        {
            CSencesController.Instance.fnAddGroupOK("");
        });
        desBtn.onClick.AddListener(delegate ()
        {
            CSencesController.Instance.fnOpenOrCloseAddGroup("1");
            Close();
        });
    }

    public override void Open(string str)
    {
        // Any open pane and the camera scale panel are closed before this bar is shown.
        UIBaseManger.CloseOpenPane();
        UIBaseManger.GetWindow<SetCameraScalePanel>().Close();
        base.Open(str);
    }

    public override void Close()
    {
        UIBaseManger.Instance.Open();
        base.Close();
    }
}
