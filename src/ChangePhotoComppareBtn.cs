/*
 * Holding this button shows the panel's original PhotoTexture in place of the current photo.
 * Releasing it puts back the texture that was shown when the button was pressed.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
/// <summary>
/// 前后对比按钮
/// </summary>
public class ChangePhotoComppareBtn : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    private bool isPointDown;//检测鼠标是否按下
    private float lastInvokeTime;//重复性执行的事件检测
    private float interval = 0.1f;//重复执行检测的时间节点

    Texture oldTexture;
    Texture newTexture;

    private void Update()
    {
        // While the button is held, the original is reapplied every 0.1 seconds, which overrides
        // any other change to the photo during the hold.
        if (isPointDown)
        {
            if ((Time.time - lastInvokeTime > interval))
            {
                lastInvokeTime = Time.time;
                ChangePhotoPanel.Instance.Photo.texture = oldTexture;
            }
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isPointDown = true;
        lastInvokeTime = Time.time ;
        oldTexture = ChangePhotoPanel.Instance.PhotoTexture;
        newTexture = ChangePhotoPanel.Instance.Photo.texture;
        ChangePhotoPanel.Instance.Photo.texture = oldTexture;
    }


    public void OnPointerUp(PointerEventData eventData)
    {
        // Restores the texture captured at press time, so changes made while held are discarded.
        ChangePhotoPanel.Instance.Photo.texture = newTexture;
        isPointDown = false;
    }
}
