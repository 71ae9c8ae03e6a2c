using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// This goes on items inside a scroll list, so dragging an item scrolls the list instead of the
/// drag stopping at the item.
/// </summary>
public class DragInScrollItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{

    public ScrollRect ScrollRect;


    /// <summary>
    /// S onBeginDrag: 拖拽开始时,将事件转交给所属的ScrollRect
    /// </summary>
    /// <param name="eventData">PointerEventData是Unity自己的数据类,其中封装了与触发事件相关的信息:
    ///                         记录了触发鼠标相关事件的状态和所有信息的数据结构</param>
    public void OnBeginDrag(PointerEventData eventData)
    {
        // With no ScrollRect assigned, the drag is ignored and the list does not move.
        if (ScrollRect != null)
        {
            ScrollRect.OnBeginDrag(eventData);
        }
    }

    /// <summary>
    /// S OnDrag: 拖拽过程中,将事件转交给所属的ScrollRect
    /// </summary>
    /// <param name="eventData"></param>
    public void OnDrag(PointerEventData eventData)
    {
        if (ScrollRect != null)
        {
            ScrollRect.OnDrag(eventData);
        }
    }

    /// <summary>
    /// S OnEndDrag: 拖拽结束时,将事件转交给所属的ScrollRect
    /// </summary>
    /// <param name="eventData"></param>
    public void OnEndDrag(PointerEventData eventData)
    {
        if (ScrollRect != null)
        {
            ScrollRect.OnEndDrag(eventData);
        }
    }
}
