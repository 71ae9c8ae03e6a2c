// Stands in for NGUI's UICamera: once a frame it casts a ray from the mouse through each enabled UICamera's camera
// (in the order they were enabled) and keeps the first hit as lastHit. The left button's press, drag and release
// go to the pressed GameObject as NGUI's messages OnPress(bool), OnSelect(bool), OnDrag(Vector2 delta) and OnClick.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    // Pixels the mouse moves before a press becomes a drag.
    const float DragThreshold = 4f;

    static readonly List<UICamera> list = new List<UICamera>();
    static float lastFrame = -1f;
    static GameObject pressed;
    static GameObject selected;
    static Vector2 pressPosition;
    static bool dragging;

    public static RaycastHit lastHit;

    public static Camera currentCamera;

    public static MouseOrTouch currentTouch = new MouseOrTouch();

    // The mouse as NGUI tracks it: where it is and how far it moved this frame.
    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 delta;
    }

    // The camera of the first enabled UICamera.
    public static Camera mainCamera
    {
        get { return list.Count > 0 ? list[0].GetComponent<Camera>() : null; }
    }

    void OnEnable()
    {
        list.Add(this);
    }

    void OnDisable()
    {
        list.Remove(this);
    }

    void Update()
    {
        if (lastFrame == Time.time)
        {
            return;
        }
        lastFrame = Time.time;
        Vector2 pos = Input.mousePosition;
        currentTouch.delta = pos - currentTouch.pos;
        currentTouch.pos = pos;
        GameObject hovered = Raycast(pos);

        if (Input.GetMouseButtonDown(0))
        {
            pressed = hovered;
            pressPosition = pos;
            dragging = false;
            Notify(pressed, "OnPress", true);
            if (selected != pressed)
            {
                Notify(selected, "OnSelect", false);
                selected = pressed;
                Notify(selected, "OnSelect", true);
            }
        }
        else if (Input.GetMouseButton(0) && pressed != null && currentTouch.delta != Vector2.zero)
        {
            dragging |= Vector2.Distance(pos, pressPosition) > DragThreshold;
            if (dragging)
            {
                Notify(pressed, "OnDrag", currentTouch.delta);
            }
        }
        if (Input.GetMouseButtonUp(0) && pressed != null)
        {
            GameObject released = pressed;
            pressed = null;
            Notify(released, "OnPress", false);
            if (!dragging && hovered == released)
            {
                Notify(released, "OnClick", null);
            }
        }
    }

    static GameObject Raycast(Vector2 pos)
    {
        foreach (UICamera uiCamera in list)
        {
            Camera cam = uiCamera.GetComponent<Camera>();
            RaycastHit hit;
            if (cam != null && cam.isActiveAndEnabled && Physics.Raycast(cam.ScreenPointToRay(pos), out hit))
            {
                lastHit = hit;
                currentCamera = cam;
                return hit.collider.gameObject;
            }
        }
        lastHit = new RaycastHit();
        currentCamera = mainCamera;
        return null;
    }

    static void Notify(GameObject go, string message, object arg)
    {
        if (go != null)
        {
            go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
        }
    }
}
