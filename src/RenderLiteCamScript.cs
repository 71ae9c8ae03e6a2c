/*
 * Resizes a preview panel by dragging. The size grows as the pointer moves left or down from where
 * the drag began, and it is kept between 242×136 and 640×360. The right-hand panels lose the
 * height the preview gains. The camera view is then set to the smallest 16:9 rectangle that covers
 * the new size.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RenderLiteCamScript : MonoBehaviour ,IBeginDragHandler,IDragHandler,IEndDragHandler
{
    //注意area rec传值
    public RectTransform panelRectTransform;
    public RenderCamera2DCtl renderCamera2DCtl;
    public RectTransform CameraViewRec;
    public RectTransform RightPanelTrans, LightRightPanelTrans;
    private Vector2 originalLocalPointerPosition;
    private Vector2 originalSizeDelta;
    private Vector2 originalRightSizeDelta;
    Vector2 minSize = new Vector2(242f, 136f);
    Vector2 maxSize = new Vector2(640, 360);


    public void OnBeginDrag(PointerEventData eventData)
    {
        CUserInterface.userInterface.fnCancelDragEnabled_False();
        originalSizeDelta = panelRectTransform.sizeDelta;
        // Captures the starting size, pointer point and right panel size; OnDrag measures
        // everything against these, not against the previous frame.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(panelRectTransform, eventData.position, eventData.pressEventCamera, out originalLocalPointerPosition);
        originalRightSizeDelta = RightPanelTrans.sizeDelta;
    }

    public void OnDrag(PointerEventData data)
    {
        if (panelRectTransform == null || RightPanelTrans == null)
        {
            return;
        }

        Vector2 localPointerPosition;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(panelRectTransform, data.position, data.pressEventCamera, out localPointerPosition);
        Vector3 offsetToOriginal = localPointerPosition - originalLocalPointerPosition;
        Vector2 m_sizeDeltaCache = originalSizeDelta + new Vector2(-offsetToOriginal.x, -offsetToOriginal.y);

        if (m_sizeDeltaCache.y < minSize.y)
        {
            m_sizeDeltaCache.y = minSize.y;
        }
        else
        {
            if (m_sizeDeltaCache.y > maxSize.y)
            {
                m_sizeDeltaCache.y = maxSize.y;
            }
        }

        if (m_sizeDeltaCache.x < minSize.x)
        {
            m_sizeDeltaCache.x = minSize.x;
        }
        else
        {
            if (m_sizeDeltaCache.x > maxSize.x)
            {
                m_sizeDeltaCache.x = maxSize.x;
            }
        }

        panelRectTransform.sizeDelta = m_sizeDeltaCache;
        // The right panels keep their original width and shrink in height by what the preview
        // gained, so a preview 50 taller makes them 50 shorter.
        float rate = originalRightSizeDelta.y - (panelRectTransform.sizeDelta.y - originalSizeDelta.y);
        RightPanelTrans.sizeDelta = new Vector2(originalRightSizeDelta.x, rate);
        LightRightPanelTrans.sizeDelta = new Vector2(originalRightSizeDelta.x, rate);

        Vector2 finalV2 = new Vector2();
        // For example, 300×136 gives 1920·136/1080 ≈ 241.8, which is not above 300, so the view
        // becomes 300×168.75.
        if (1920 * m_sizeDeltaCache.y / 1080 > m_sizeDeltaCache.x)
        {
            finalV2 = new Vector2(1920 * m_sizeDeltaCache.y / 1080, m_sizeDeltaCache.y);
        }
        else
        {
            finalV2 = new Vector2(m_sizeDeltaCache.x, 1080 * m_sizeDeltaCache.x / 1920);
        }

        // The 2D camera scales are updated, and reset at drag end, only while SwitchCamera is off;
        // CameraViewRec is resized either way.
        if (!UIBaseManger.GetWindow<RenderImagePanel>().SwitchCamera)
        {
            renderCamera2DCtl.StandScale = finalV2;
            renderCamera2DCtl.littleScale = finalV2;
        }
        CameraViewRec.sizeDelta = finalV2;
    }

    public void OnEndDrag(PointerEventData data)
    {
        CUserInterface.userInterface.fnCancelDragEnabled_True();
        if (!UIBaseManger.GetWindow<RenderImagePanel>().SwitchCamera)
        {
            renderCamera2DCtl.ResetImage(false);
        }
    }
}
