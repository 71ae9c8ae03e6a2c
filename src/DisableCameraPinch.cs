/*
 * While the pointer is over this UI element, pinch zoom on the 3D camera is off and the shared
 * IsScrollProduct flag is set; leaving restores both and closes BigShow.
 */
using UnityEngine;
using UnityEngine.EventSystems;



/// <summary>
/// 当鼠标滑过UI界面上的子目录菜单时禁用摄像机放大功能。
/// </summary>
public class DisableCameraPinch : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public GameObject BigShow;
    public void OnPointerEnter(PointerEventData eventData)
    {
        ShareMethods.shareMethods.IsScrollProduct = true;
        // Only an existing, active camera is touched, since reading gameObject on a missing camera
        // would throw.
        if (GlobalObject.camera3D != null && GlobalObject.camera3D.gameObject.activeSelf)
        {
            GlobalObject.camera3D.GetComponent<PinchRecognizer>().enabled = false;
        }
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        ShareMethods.shareMethods.IsScrollProduct = false;
        if (GlobalObject.camera3D != null && GlobalObject.camera3D.gameObject.activeSelf)
        {
            GlobalObject.camera3D.GetComponent<PinchRecognizer>().enabled = true;
        }
        // Exit clears EnterIn before hiding BigShow; enter never reopens it.
        if (BigShow != null && BigShow.activeSelf)
        {
            BigShow.GetComponent<BigShowEnterOrExit>().EnterIn = false;
            BigShow.SetActive(false);
        }
    }
}
