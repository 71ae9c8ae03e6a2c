/*
 * Lets the user crop a scanned image. Open fits the texture into a 450 by 450 frame, sizes the
 * selection box to the whole image and puts four corner handles on it, recording each handle's
 * start as its outer limit. Dragging a handle resizes the box through CalDragVec, which moves that
 * handle and the two neighbours sharing its x and y. Dragging the box shifts all four handles if
 * none would pass its limit. ConfirmBtn copies the pixels under the box into a new texture, writes
 * it as a PNG and passes it to the ScanImagePanel; Open must run before any drag or save, since it
 * fills corners and sizedelta.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScanImageHandlePanel : MonoBehaviour
{
    public Button CancelBtn;
    public Button ConfirmBtn;

    public RawImage scanImage;
    /// <summary>
    /// Expected to hold four handles in the order GetWorldCorners uses (bottom-left, top-left,
    /// top-right, bottom-right), since Open places handle i on corner i.
    /// </summary>
    public EventTrigger[] dragHandles;
    public RectTransform selectionBox;
    public EventTrigger selectTrigger;

    public Transform BlackBG;

    public ScanImagePanel scanImagepanel;

    /// <summary>
    /// Displayed image size set by Open; SaveSnap uses it to find how far the image is inset inside
    /// the frame.
    /// </summary>
    private Vector2 sizedelta;


    public void Start()
    {
        CancelBtn.onClick.AddListener(() =>
        {
            Close();
        });

        ConfirmBtn.onClick.AddListener(() =>
        {
            SaveSnap();
        });

        foreach (var trigger in dragHandles)
        {
            EventTrigger.Entry dragEntry = new EventTrigger.Entry();
            dragEntry.eventID = EventTriggerType.Drag;

            // The lambda captures this iteration's trigger, so each handle passes its own
            // GameObject to OnHandleDrag.
            dragEntry.callback.AddListener((data) => { OnHandleDrag((PointerEventData)data, trigger.gameObject); });
            trigger.triggers.Add(dragEntry);
        }

        EventTrigger.Entry dragEntry1 = new EventTrigger.Entry();
        dragEntry1.eventID = EventTriggerType.Drag;
        dragEntry1.callback.AddListener((data) => { OnImageHandleDrag((PointerEventData)data, selectTrigger.gameObject); });
        selectTrigger.triggers.Add(dragEntry1);
    }

    private void SaveSnap()
    {
        
        Texture2D pic = (Texture2D)scanImage.texture;
        // Inset of the centred image inside the frame, e.g. a 450 by 300 image gives (0, 75).
        Vector2 BoardPos = (maxVec - sizedelta)/2;
        // Handle 0 is the bottom-left corner, so subtracting the inset gives an offset from the
        // image's bottom-left; with that inset, a handle at (20, 95) reads from (20, 20).
        Vector2 pos = dragHandles[0].GetComponent<RectTransform>().anchoredPosition - BoardPos;
        
        // Box size is truncated to whole numbers and used directly as the crop size in pixels.
        int width = (int)selectionBox.sizeDelta.x;
        int heigtht = (int)selectionBox.sizeDelta.y;

        Texture2D snap = new Texture2D(width, heigtht);
        // Texture rows count from the bottom, matching the bottom-left origin taken from handle 0.
        Color[] data = pic.GetPixels((int)pos.x,(int)pos.y, width, heigtht);
        snap.SetPixels(data);
        snap.Apply();
        // The file name is fixed, so each confirmed crop overwrites the previous one.
        string path = ZFTools.GetWindowsSaveFilePath() + "ScanImg.png";
        var bytes = snap.EncodeToPNG();
        if (bytes != null)
        {
            ZFTools.FileWrite(path, bytes);
            scanImagepanel.Open(path, snap, true);
            this.Close();

        }
        else
        {
            ZFTools.AlertTips("截取失败，请重试", 1f);
        }
    }
    

    public void OnImageHandleDrag(PointerEventData eventData, GameObject handle)
    {
        // Every handle is tested before anything moves; one failure rejects the whole step, so the
        // box stops at an edge instead of being squeezed.
        bool CheckDragVec = true;
        foreach (var item in dragHandles)
        {

            Vector2 UpAnchor =
                (item.transform.GetComponent<RectTransform>().anchoredPosition + eventData.delta);

            // Handle 0 may not go left of or below its start; the branches below mirror this for
            // the other corners.
            if (item == dragHandles[0])
            {
                if (UpAnchor.x < corners[0].x || UpAnchor.y < corners[0].y)
                {
                    CheckDragVec = false;
                    break;
                }
            }
            else if (item == dragHandles[1])
            {
                if (UpAnchor.x < corners[1].x || UpAnchor.y > corners[1].y)
                {
                    CheckDragVec = false;
                    break;
                }

            }
            else if (item == dragHandles[2])
            {
                if (UpAnchor.x > corners[2].x || UpAnchor.y > corners[2].y)
                {
                    CheckDragVec = false;
                    break;
                }
  
            }
            else if (item == dragHandles[3])
            {
                if (UpAnchor.x > corners[3].x || UpAnchor.y < corners[3].y)
                {
                    CheckDragVec = false;
                    break;
                }
            }
        }

        if (CheckDragVec)
        {
            selectionBox.anchoredPosition += eventData.delta;
            foreach (var item in dragHandles)
            {
                item.transform.GetComponent<RectTransform>().anchoredPosition +=
                    eventData.delta;
            }
            // Puts BlackBG back at the image's world position after the move so it stays aligned
            // with the image.
            BlackBG.transform.position = scanImage.transform.position;
        }
    }

    public void OnHandleDrag(PointerEventData eventData, GameObject handle)
    {
        RectTransform rectTransform = handle.transform.GetComponent<RectTransform>();
        Vector3 globalMousePos;
        RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTransform, eventData.position, eventData.enterEventCamera, out globalMousePos);
        float dis_x = 0;
        float dis_y = 0;
        // Each case passes the handle sharing the dragged one's x (rectA), the one sharing its y
        // (rectB), and flags that are true where its limit is a minimum and false where it is a
        // maximum.
        if (handle == dragHandles[0].gameObject)
        {
            CalDragVec(rectTransform,
            dragHandles[1].transform.GetComponent<RectTransform>(),
            dragHandles[3].transform.GetComponent<RectTransform>(),
            eventData.delta, true, true, 0);
        }
        else if (handle == dragHandles[1].gameObject)
        {
            CalDragVec(rectTransform,
            dragHandles[0].transform.GetComponent<RectTransform>(),
            dragHandles[2].transform.GetComponent<RectTransform>(),
            eventData.delta, true, false, 1);
        }
        else if (handle == dragHandles[2].gameObject)
        {
            CalDragVec(rectTransform,
            dragHandles[3].transform.GetComponent<RectTransform>(),
            dragHandles[1].transform.GetComponent<RectTransform>(),
            eventData.delta, false, false, 2);
        }
        else if (handle == dragHandles[3].gameObject)
        {
            CalDragVec(rectTransform,
            dragHandles[2].transform.GetComponent<RectTransform>(),
            dragHandles[0].transform.GetComponent<RectTransform>(),
            eventData.delta, false, true, 3);

        }

        Vector2 vec;
        // The diagonals 0-2 and 1-3 cross at the box's centre, which becomes its new position.
        DrawRoomScript.drawRoomScript.shareMathD.GetIntersection
            (dragHandles[0].GetComponent<RectTransform>().anchoredPosition,
            dragHandles[2].GetComponent<RectTransform>().anchoredPosition, 
            dragHandles[1].GetComponent<RectTransform>().anchoredPosition, 
            dragHandles[3].GetComponent<RectTransform>().anchoredPosition, out vec);

        selectionBox.anchoredPosition = vec;

        // Width is the bottom edge from handle 0 to 3 and height the left edge from 0 to 1,
        // measured in local space.
        dis_x = Vector2.Distance(dragHandles[0].transform.localPosition,
                dragHandles[3].transform.localPosition);
        dis_y = Vector2.Distance(dragHandles[0].transform.localPosition,
                dragHandles[1].transform.localPosition);

        selectionBox.sizeDelta = new Vector2(dis_x, dis_y);
        BlackBG.transform.position = scanImage.transform.position;
    }
        

    /// <summary>
    /// After Open, corner i is handle i's starting anchored position, the limit that handle may not
    /// move outward past.
    /// </summary>
    private Vector3[] corners = new Vector3[4];
    private void CalDragVec(RectTransform rectTransform, RectTransform rectA,RectTransform rectB,
        Vector2 delta,bool _xvalue,bool _yvalue,int i)
    {
        // Kept so any rejected step falls back to the unmoved position.
        Vector2 currentAnchor = rectTransform.anchoredPosition;

        Vector2 UpAnchor =
        (rectTransform.anchoredPosition + delta);

        if (_xvalue)
        {
            // A limit failure on either axis reverts both axes, so a diagonal drag that overshoots
            // one side does not slide along the other.
            if (UpAnchor.x < corners[i].x)
            {
                UpAnchor = currentAnchor;
            }
        }
        else
        {
            if (UpAnchor.x > corners[i].x)
            {
                UpAnchor = currentAnchor;
            }
        }

        if (_yvalue)
        {
            if (UpAnchor.y < corners[i].y)
            {
                UpAnchor = currentAnchor;
            }
        }
        else
        {
            if (UpAnchor.y > corners[i].y)
            {
                UpAnchor = currentAnchor;
            }
        }

        // anchorA shares this handle's x and keeps its own y; anchorB shares this handle's y and
        // keeps its own x, so the four handles stay a rectangle.
        Vector2 anchorA = new Vector2(UpAnchor.x,
            rectA.anchoredPosition.y);
        Vector2 anchorB = new Vector2(rectB.anchoredPosition.x,
                        UpAnchor.y);

        // If the new edge would be longer than the 450-unit frame, the whole move is rejected and
        // the neighbours are rebuilt from the unchanged position, so the box cannot grow past the
        // frame on either side.
        if (Mathf.Abs(Vector2.Distance(anchorA, UpAnchor))>maxVec.y)
        {
            UpAnchor = currentAnchor;
            anchorA = new Vector2(UpAnchor.x,
            rectA.anchoredPosition.y);
            anchorB = new Vector2(rectB.anchoredPosition.x,
                            UpAnchor.y);
        }
        if (Mathf.Abs(Vector2.Distance(anchorB, UpAnchor))>maxVec.x)
        {
            UpAnchor = currentAnchor;
            anchorA = new Vector2(UpAnchor.x,
            rectA.anchoredPosition.y);
            anchorB = new Vector2(rectB.anchoredPosition.x,
                            UpAnchor.y);
        }
        rectTransform.anchoredPosition = UpAnchor;
        rectA.anchoredPosition = anchorA;
        rectB.anchoredPosition = anchorB;

    }

    /// <summary>
    /// Size of the square frame the image is fitted into, and the largest width and height
    /// CalDragVec lets the box reach.
    /// </summary>
    Vector2 maxVec = new Vector2(450,450);

    /// <summary>
    /// 根据图片设置Board大小
    /// </summary>
    public void Open(Texture texture)
    {
        RectTransform scanImage_RectTransform = scanImage.GetComponent<RectTransform>();
        // Scales the longer side to 450 and the other in proportion, e.g. a 900 by 600 texture
        // shows as 450 by 300.
        if (texture.width > texture.height)
        {
          scanImage_RectTransform.sizeDelta = new Vector2(
            maxVec.x, texture.height * (maxVec.x / texture.width));
        }
        else
        {
            scanImage_RectTransform.sizeDelta =
            new Vector2(texture.width * (maxVec.y / texture.height)
            , maxVec.y);
        }
        sizedelta = scanImage_RectTransform.sizeDelta;
        selectionBox.sizeDelta = sizedelta;
        selectionBox.anchoredPosition = Vector2.zero;
        BlackBG.transform.localPosition = Vector2.zero;
        // GetWorldCorners fills the array bottom-left, top-left, top-right, bottom-right, which
        // fixes the order dragHandles must follow.
        selectionBox.GetWorldCorners(corners);
        for (int i = 0; i < corners.Length; i++)
        {
            dragHandles[i].transform.position = corners[i];
            // The world corner is replaced with the handle's anchored position so the limits share
            // the space the drag code compares in.
            corners[i] = dragHandles[i].GetComponent<RectTransform>().anchoredPosition;
        }

        scanImage.texture = texture;
        // Turned off first while it may still be sliding out, so the opening slide runs again.
        if (!GetComponent<PanelMoveXEvent>().IsOpen)
            this.gameObject.SetActive(false);
        this.gameObject.SetActive(true);
    }

    public void Close()
    {
        // Hides the panel with its closing slide before releasing unreferenced assets.
        GetComponent<PanelMoveXEvent>().CloseWithAnmi();
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }


}
