/*
 * While the camera controller's isEnter flag is set, dragging moves this UI marker to the mouse
 * and re-places the 3D orbit target. The marker's position in the render image is scaled to a
 * 1920-wide screen point for the 2D camera. That point is converted to world space, then into the
 * house anchor's local space divided by a shared factor. The result sets the target's x and z,
 * keeping its height.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RenderCamera2dAncDrag : MonoBehaviour,IBeginDragHandler,IDragHandler,IEndDragHandler
{
    public RectTransform rect;
    public RenderImagePanel panel;
    public RenderCamera2DCtl CameraCtrl;

    public void OnBeginDrag(PointerEventData eventData)
    {
       
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (CameraCtrl.isEnter)
        {
            rect.position = Input.mousePosition;
            CalV2ToV3();
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
       
    }


    public void CalV2ToV3()
    {
        // Adding half the image size moves the origin from the image centre to its lower-left
        // corner, e.g. anchored (0,0) in a 960x540 image gives (480,270).
        Vector2 NAncpos = (rect.anchoredPosition + CameraCtrl.imageTrans.sizeDelta / 2f);
        // Both axes are divided by the width so the aspect ratio is kept, e.g. (480,270)/960*1920
        // gives (960,540).
        NAncpos = NAncpos / CameraCtrl.imageTrans.sizeDelta.x * 1920f;
        Vector3 NWorldPos = UIBaseManger.GetWindow<RenderImagePanel>().Show2DCamera.ScreenToWorldPoint(NAncpos);
        Vector3 NV3 = GlobalObject.houseAnchor.transform.InverseTransformPoint(NWorldPos) / ShareMethods.exceptNum;
        Transform NTargetTran = GlobalObject.camera3D.transform.GetComponent<TBOrbit>().target;
        // The anchor's local y becomes world z, and the target's current height is kept.
        NTargetTran.position = new Vector3(NV3.x, NTargetTran.position.y, NV3.y);
    }
}
