/*
 * Zooms a preview image with the mouse wheel while the pointer is over this element, in 10% steps
 * between the base size StandScale and four times its width. The image and its container are
 * resized together, and Dragtrans's local position is scaled by the same factor. The sun marker is
 * rescaled from the content height. ResetImage seeds imageScale, so it must run before zooming.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Render camera2d control.
/// </summary>
public class RenderCamera2DCtl : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public RectTransform imageTrans;
    public RectTransform ContentTrans;

    public RenderImagePanel renderImage;

    [HideInInspector]
    public Vector2 StandScale = new Vector2(242.0f, 136.0f);

    [HideInInspector]
    public Vector2 littleScale = new Vector2(240.0f, 136.0f);

    Vector2 CenterScale = new Vector2(1400.0f, 787.5f);

    [HideInInspector]
    public Vector2 imageScale;

    public Transform Dragtrans;

    public Transform SunTrans;
    public Transform Sun;

    [HideInInspector]
    public bool isEnter;

    public void Update()
    {
        if (isEnter)
        {
            if (Input.GetAxis("Mouse ScrollWheel") < 0)
            {
                SmallerImage();
            }
            if (Input.GetAxis("Mouse ScrollWheel") > 0)
            {
                BiggerImage();
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        isEnter = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isEnter = false;
    }

    public void BiggerImage()
    {
        // The limit is checked before growing, so the width can overshoot: from 242, fourteen
        // steps reach about 919 and a fifteenth gives about 1011.
        if (imageTrans.sizeDelta.x<StandScale.x*4)
        {
            imageScale = imageScale + imageScale*0.1f;
            imageTrans.sizeDelta = imageScale;
            ContentTrans.sizeDelta = imageTrans.sizeDelta;
            Dragtrans.transform.localPosition = Dragtrans.transform.localPosition +
                                                Dragtrans.transform.localPosition*0.1f;
            RefreshSunTrans();
        }
    }

    /// <summary>
    /// Undoes one BiggerImage step per call, but only while the width is above StandScale.
    /// </summary>
    public void SmallerImage()
    {
        if (imageTrans.sizeDelta.x > StandScale.x)
        {
            imageScale = imageScale / 1.1f;
            imageTrans.sizeDelta = imageScale;
            ContentTrans.sizeDelta = imageTrans.sizeDelta;
            Dragtrans.transform.localPosition = Dragtrans.transform.localPosition / 1.1f;
            RefreshSunTrans();
        }
    }

    public void RefreshSunTrans()
    {
        // The scale follows the content height, for example 0.9×787.5/190 ≈ 3.73 at the centered
        // size and about 0.64 at a height of 136.
        float r = 0.9f*ContentTrans.sizeDelta.y/190.0f;
        SunTrans.localScale = new Vector3(r, r, 1);
    }

    public void ResetImage(bool IsCenter)
    {
        StandScale = IsCenter ? CenterScale : littleScale;
        imageScale = StandScale;
        imageTrans.sizeDelta = imageScale;
        ContentTrans.sizeDelta = imageTrans.sizeDelta;
        renderImage.CalV3ToV2();
        RefreshSunTrans();
    }
}
