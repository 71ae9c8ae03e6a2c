/*
 * Lets a slide image be dragged between containers of the PPT image panel. On drag start the image
 * is lifted into the panel's own transform so it can move freely. While dragging, it follows the
 * mouse, the panel reports the container under the pointer, and the photo list scrolls near the
 * screen edges. On release the panel moves the image into that container, or the image returns to
 * its old parent. OldParent is updated after each successful drop, so the next drag starts from
 * there.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class QuoDragPPTEventListener : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public Transform PPTtrans;
    public Transform OldParent;
    public Transform NewParent;

    public void Awake()
    {
        OldParent = PPTtrans.parent;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        PPTtrans.SetParent(QuotationOrderPanel.Instance.pptImagePanel.transform);
        // The old container's layout is rebuilt at once, so its remaining images close the gap in
        // the same frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(OldParent.GetComponent<RectTransform>());
    }


    public  void OnDrag(PointerEventData eventData)
    {
        PPTtrans.position = new Vector3(Input.mousePosition.x+127,Input.mousePosition.y+87);
        NewParent = QuotationOrderPanel.Instance.pptImagePanel.CheckDragContent(Input.mousePosition);
        RectTransform photo = QuotationOrderPanel.Instance.pptImagePanel.PhotoContent.GetComponent<RectTransform>();
        if (photo!=null)
        {
            Vector3 tempPos = photo.localPosition;
            // The scroll zones are the top 30% and the bottom 20% of the screen. With a height of
            // 1000, a pointer above y 700 lowers the content's local y by 15 on each drag event,
            // and a pointer below y 200 raises it by 15.
            if (Input.mousePosition.y > Screen.height * 0.7)
            {
                photo.localPosition = new Vector3(0, tempPos.y - 15, 0);
            }
            else if (Input.mousePosition.y < Screen.height * 0.2)
            {
                photo.localPosition = new Vector3(0, tempPos.y + 15, 0);
            }
        }
       
    }

    
    public  void OnEndDrag(PointerEventData eventData)
    {
        // A null NewParent means the last drag event found no container under the pointer.
        if (NewParent != null)
        {
            QuotationOrderPanel.Instance.pptImagePanel.NodeDragEnd(NewParent, OldParent,PPTtrans);
            OldParent = NewParent;
        }
        else
        {
            PPTtrans.SetParent(OldParent);
            LayoutRebuilder.ForceRebuildLayoutImmediate(OldParent.GetComponent<RectTransform>());
        }
    }
    
}
