/*
 * Base classes for panels. LeftSingleBase only toggles its object. UIBase hides the wall size
 * labels on Open and restarts the panel's slide or appear animation; on Close it restores the
 * labels and plays the closing animation. Popup panels close themselves on a left click outside
 * any UI.
 */
using UnityEngine;
using UnityEngine.EventSystems;
///ui界面基类
///UI界面脚本继承该脚本
///重写了unity的子方法
public class LeftSingleBase : MonoBehaviour
{
    public virtual void Init()
    {

    }

    public virtual void Open()
    {
        gameObject.SetActive(true);
    }
    public virtual void Close()
    {
        gameObject.SetActive(false);
    }
}
public class UIBase : MonoBehaviour
{
    //是否是弹出面板
    public bool IsPopup { get; set; }
    /// <summary>
    /// Holds the argument of the last Open call.
    /// </summary>
    public string JsonValue { get; set; }

    protected virtual void Start()
    {
    }
    public virtual void Init()
    {
    }

    public virtual void Open(string str)
    {
        DrawLineTo2D.current.showWallSize = false;
        DrawWallSizeInfo.showWallSize = false;
        // If the animation component reports closed, the object is turned off first so that
        // activating it again runs the opening animation; IsOpen is then marked true.
        if (gameObject.GetComponent<PanelMoveXEvent>() != null)
        {
            if (!gameObject.GetComponent<PanelMoveXEvent>().IsOpen)
            {
                gameObject.SetActive(false);
            }
            gameObject.GetComponent<PanelMoveXEvent>().IsOpen = true;
        }
        else if (gameObject.GetComponent<UiappearAnmiEvent>() != null)
        {
            if (!gameObject.GetComponent<UiappearAnmiEvent>().IsOpen)
            {
                gameObject.SetActive(false);
            }
            gameObject.GetComponent<UiappearAnmiEvent>().IsOpen = true;
        }
        gameObject.SetActive(true);
        JsonValue = str;
    }
    public virtual void Close()
    {
        DrawLineTo2D.current.showWallSize = true;
        DrawWallSizeInfo.showWallSize = true;
        if (ShareMethods.is3D)
        {
            CUserInterface.userInterface.fnCancelDragEnabled_True(); //清空鼠标拖拽状态
            CUserInterface.userInterface.fnCloseBianJuLine();
        }
        // Closing prefers the slide animation, then the appear animation, and deactivates the
        // object directly only when neither component is present.
        if (gameObject.GetComponent<PanelMoveXEvent>() != null)
        {
            gameObject.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
        }
        else if (gameObject.GetComponent<UiappearAnmiEvent>() != null)
        {
            gameObject.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
        }
        else
        {
            gameObject.SetActive(false);
        }
        ZFTools.CleanCursStatus();
    }

    public virtual void Update()
    {
        if (IsPopup)
        {
            if (Input.GetMouseButtonDown(0) && gameObject.activeSelf)
            {
                if (!EventSystem.current.IsPointerOverGameObject())
                {
                    // Closes only when the current resolution is not taller than it is wide.
                    int sc_ = Screen.currentResolution.width;
                    if (Screen.currentResolution.height <= sc_)
                        Close();
                }
            }
        }
    }

}
