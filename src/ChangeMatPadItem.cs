using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Material list entry: a one-finger drag outside the UI carries a copy of its image to the scene,
/// and any other drag scrolls the list.
/// </summary>
public class ChangeMatPadItem : MonoBehaviour ,IBeginDragHandler,IEventSystemHandler, IDragHandler, IEndDragHandler{
    public Button ClickBtn;
    public Image Image;
    public Image LogoImage;
    public Text NameText;
    [HideInInspector]
    public int ID;

    public Image DragImage;
    public GameObject DownLoadedObj;
    public ScrollRect ScrollRect;

    public void OnBeginDrag(PointerEventData eventData)
    {
        // Forwarded so the surrounding list still scrolls when the drag starts on an item.
        ScrollRect.OnBeginDrag (eventData);
    }

    public void OnDrag(PointerEventData eventData){
        if (DragImage != null && Image.sprite != null) {
            if (Input.touchCount == 1) {
                if (Input.GetTouch (0).phase == TouchPhase.Moved) {
                    PointerEventData p = new PointerEventData (EventSystem.current);// When using this parameter to propagate pointer events, make sure that pressPosition and position have the same value if you don't want your handlers to have different position values from the one you pass as parameter.
                    p.pressPosition = Input.GetTouch (0).position;
                    p.position = Input.GetTouch (0).position;
                    List<RaycastResult> results = new List<RaycastResult> ();
                    // The raycast only tests whether the finger is over any UI element; while it
                    // is, the drag stays a list scroll.
                    EventSystem.current.RaycastAll (eventData, results);
                    if (results.Count <= 0) {
                        if (!DragImage.gameObject.activeSelf) {
                            // Camera orbiting is switched off while the material image follows the
                            // finger so the drag does not turn the view.
                            GlobalObject.camera3D.gameObject.GetComponent<TBOrbit> ().isrotate = false;
                            DragImage.sprite = Image.sprite;
                            DragImage.gameObject.SetActive (true);
                        }
                        DragImage.transform.position = Input.GetTouch (0).position;
                    } else {
                        DragImage.gameObject.SetActive (false);
                        ScrollRect.OnDrag (eventData);
                    }
                } else {
                    DragImage.gameObject.SetActive (false);
                    ScrollRect.OnDrag (eventData);
                }
            } else {
                DragImage.gameObject.SetActive (false);
                ScrollRect.OnDrag (eventData);
            }
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        ScrollRect.OnEndDrag (eventData);
        // On touch devices orbiting is always switched back on at drag end, even if no image was
        // shown.
        if (ShareMethods.curDeviceType == MyDeviceType.IOS || ShareMethods.curDeviceType == MyDeviceType.Android) {
            GlobalObject.camera3D.gameObject.GetComponent<TBOrbit> ().isrotate = true;
        }
        if (DragImage != null && DragImage.gameObject.activeSelf) {
            GlobalObject.camera3D.gameObject.GetComponent<TBOrbit> ().isrotate = true;
            if (Input.touchCount == 1) {
                if (Input.GetTouch (0).phase == TouchPhase.Ended) {
                    PointerEventData p = new PointerEventData (EventSystem.current);// When using this parameter to propagate pointer events, make sure that pressPosition and position have the same value if you don't want your handlers to have different position values from the one you pass as parameter.
                    p.pressPosition = Input.GetTouch (0).position;
                    p.position = Input.GetTouch (0).position;
                    List<RaycastResult> results = new List<RaycastResult> ();
                    EventSystem.current.RaycastAll (eventData, results);
                    // Dropping outside all UI picks whatever is under the finger in the scene and
                    // then behaves like a click on this item, applying its material.
                    if (results.Count <= 0) {
                        EditSculptureFurredCeiling.Instance.onTapFurniture ();
                        if (ClickBtn != null && ClickBtn.onClick != null) {
                            ClickBtn.onClick.Invoke ();
                        }
                    }
                }
            }
            DragImage.gameObject.SetActive (false);
        }
    }
}
