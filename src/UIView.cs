using UnityEngine;
/// <summary>
/// UI面板基类
/// </summary>
public class UIView : MonoBehaviour
{

    protected virtual void Awake()
    {
    }
    protected virtual void Start()
    {
    }
    public virtual void Open()
    {
        // A sliding panel not marked open (closed, or still sliding out) is turned off first, so
        // SetActive(true) runs its opening slide again.
        if (this.gameObject != null && GetComponent<PanelMoveXEvent>() != null && !GetComponent<PanelMoveXEvent>().IsOpen)
            this.gameObject.SetActive(false);
        if (this.gameObject != null)
            this.gameObject.SetActive(true);
    }

    public virtual void Init()
    {
    }
    /// <summary>
    /// Unity's == treats a destroyed view as null, so closing during teardown is skipped; a close
    /// also resets the cursor state.
    /// </summary>
    public virtual void Close()
    {
        if (this != null && this.gameObject != null)
        {
            this.gameObject.SetActive(false);
            ZFTools.CleanCursStatus();
        }
    }
}
