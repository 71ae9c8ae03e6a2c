/*
 * Lets code react to pointer clicks, enters and exits and to selection changes on a UI object
 * through delegates that receive only that object. Unity's event system calls the handler
 * interfaces this component implements, and each handler forwards to the matching field. Get
 * attaches the component when it is first needed.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Hands a UI object's pointer and selection events to plain delegates that receive the object.
/// </summary>
public class EventTriggerListener : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;
    public VoidDelegate onEnter;
    public VoidDelegate onExit;
    public VoidDelegate onSelect;
    public VoidDelegate onDeselect;

    /// <summary>
    /// The object's listener, added on first use.
    /// </summary>
    public static EventTriggerListener Get(GameObject go)
    {
        // Looks up the component before adding one, so repeated calls return the same listener.
        // Assigning a field with = therefore replaces any handler set earlier.
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null)
        {
            listener = go.AddComponent<EventTriggerListener>();
        }
        return listener;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // An unset delegate makes the event a no-op. The handler passes gameObject rather than
        // eventData, so pointer details such as position never reach it.
        if (onClick != null) onClick(gameObject);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (onEnter != null) onEnter(gameObject);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (onExit != null) onExit(gameObject);
    }

    public void OnSelect(BaseEventData eventData)
    {
        if (onSelect != null) onSelect(gameObject);
    }

    public void OnDeselect(BaseEventData eventData)
    {
        if (onDeselect != null) onDeselect(gameObject);
    }
}
