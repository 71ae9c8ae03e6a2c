/*
 * Lets a UI handle be dragged to place a point in the 2D house view. Starting a drag hides the
 * hint popups, turns on the magnifier and re-parents it under the house anchor. Each drag step
 * moves the handle to the pointer and keeps the magnifier under it. Ending the drag hides the
 * magnifier and then goes one of two ways. If the first facsimile anchor is being set, it shows
 * the set-anchor button near the pointer; otherwise it hands the pointer position to wall drawing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MobileDragMouse : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public void OnBeginDrag(PointerEventData eventData)
    {
        // IsDragDot stays true for the whole drag and is cleared in OnEndDrag.
        DrawRoomScript.drawRoomScript.IsDragDot = true;
        MobileUIManager.GetWindow<MobileTipPanel>().DragDotTip.SetActive(false);
        MobileUIManager.GetWindow<MobileTipPanel>().FacDragDotTip.SetActive(false);
        if(MobileUIManager.GetWindow<MobileTipPanel>().DragDotPop.activeSelf)
        {
            MobileUIManager.GetWindow<MobileTipPanel>().DragDotPop.SetActive(false);
        }
        MobileUIManager.GetWindow<MobileTipPanel>().FasSetAnchorBtn.gameObject.SetActive(false);
        DrawRoomScript.drawRoomScript.magnifierObj.SetActive(true); // 显示放大器
        MobileUIManager.GetWindow<MobileTopBtnPanel>().SimAnc.SetActive(true);
        MobileUIManager.GetWindow<MobileTopBtnPanel>().BigShowCtl(true);
        // The magnifier is parented to the house anchor so that its position can be given in the
        // anchor's local space. That position is converted from the pointer through camera2D.
        DrawRoomScript.drawRoomScript.magnifierObj.transform.parent = GlobalObject.houseAnchor.transform; // 改变放大器父对象
        Vector3 world = ShareMethods.EvnorenScreenToWorldPoint(Input.mousePosition, GlobalObject.camera2D);
        Vector3 localPoint = GlobalObject.houseAnchor.transform.InverseTransformPoint(world);
        Vector2 point = new Vector2(localPoint.x, localPoint.y);
        // z is fixed at -200 in anchor space while x and y follow the pointer, and the scale is
        // reset to 1 each time a drag starts.
        DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition = new Vector3(point.x, point.y, -200); // 设置放大器本地坐标
        DrawRoomScript.drawRoomScript.magnifierObj.transform.localScale = new Vector3(1f, 1f, 1f); // 设置放大器大小
        DragPoingOrWall.current.SetMagnifyCamera(); // 显示放大镜内容
    }

    public void OnDrag(PointerEventData eventData)
    {
        // With two or more touches the step is ignored and the handle and magnifier stay put, so a
        // pinch does not move the point.
        if(Input.touchCount > 1)
        {
            return;
        }
        // The handle follows the raw screen position of the pointer, while the magnifier uses the
        // house anchor's local coordinates.
        transform.position = Input.mousePosition;
        DrawHouseImage.current.ListenDragAtEdgeEvent();
        Vector3 world = ShareMethods.EvnorenScreenToWorldPoint(Input.mousePosition, GlobalObject.camera2D);
        Vector3 localPoint = GlobalObject.houseAnchor.transform.InverseTransformPoint(world);
        Vector2 point = new Vector2(localPoint.x, localPoint.y);
        DrawRoomScript.drawRoomScript.magnifierObj.transform.localPosition = new Vector3(point.x,point.y,-200); // 设置放大器本地坐标
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        DrawRoomScript.drawRoomScript.IsDragDot = false;
        DrawRoomScript.drawRoomScript.magnifierObj.SetActive(false);
        MobileUIManager.GetWindow<MobileTopBtnPanel>().SimAnc.SetActive(false);
        MobileUIManager.GetWindow<MobileTopBtnPanel>().BigShowCtl(false);
        // IsFirstFasSet chooses between placing the facsimile anchor and going on to draw walls.
        if (MobileUIManager.GetWindow<MobileTipPanel>().IsFirstFasSet)
        {
            MobileUIManager.GetWindow<MobileTipPanel>().FasSetAnchorBtn.gameObject.SetActive(true);
            // The tip is shown while the stored count is below 3, and the count is raised each
            // time. Starting from 0, it appears on at most three drag ends, provided the stored
            // value reads back as written.
            if (ZFTools.getMobileFasSetAnchorTipStringStatus() < 3)
            {
                ZFTools.setMobileFasSetAnchorTipStringStatus(ZFTools.getMobileFasSetAnchorTipStringStatus() + 1);
                MobileUIManager.GetWindow<MobileTipPanel>().FasSetAnchorTip.SetActive(true);
            }

            // By default the button goes 100 px above the pointer. Within 150 px of the left or
            // right edge, it instead moves 130 px sideways toward the middle at pointer height.
            // For example, on a 1080 px wide screen with the pointer at (1000, 500), 1000 > 930
            // gives (870, 500).
            float posX = Input.mousePosition.x;
            float posY = Input.mousePosition.y + 100;
            if (Input.mousePosition.x > Screen.width - 150)
            {
                posX = Input.mousePosition.x - 130f;
                posY = Input.mousePosition.y;
            }
            else if (Input.mousePosition.x < 150)
            {
                posX = Input.mousePosition.x + 130f;
                posY = Input.mousePosition.y;
            }
            // Within 150 px of the top, the button goes 100 px below the pointer, overriding the
            // vertical choice above.
            if (Input.mousePosition.y > Screen.height - 150)
            {
                posY = Input.mousePosition.y - 100f;

            }
            else if (Input.mousePosition.y < 150)
            {
                // Near the bottom, the upward offset is applied again only when the pointer is
                // also within 100 px of a side. Between 100 and 150 px from a side, the button
                // keeps the pointer height set by the side rule.
                if (Input.mousePosition.x > Screen.width - 100 || Input.mousePosition.x < 100f)
                {
                    posY = Input.mousePosition.y + 100f;
                }
            }

            ShareMethods.callUMEventByData("DesignType_Facsimile_DragAnchor");
            MobileUIManager.GetWindow<MobileTipPanel>().FasSetAnchorBtn.transform.position = new Vector3(posX,posY,0);
          
        }
        else
        {
            MobileUIManager.GetWindow<MobileTipPanel>().SetMoveAnchor(false);
            CSencesController.Instance.fnStartDrawHouse(false);
            DrawHouseImage.current.DestoryTip();
            MobileUIManager.GetWindow<MobileTipPanel>().SliderDrawTip.SetActive(true);
            // The tip is activated first, then every ContentSizeFitter inside it is rebuilt at
            // once. This makes its size current before it is positioned in the same frame.
            ContentSizeFitter[] fitters= MobileUIManager.GetWindow<MobileTipPanel>().SliderDrawTip.GetComponentsInChildren<ContentSizeFitter>();
            for (int i = 0; i < fitters.Length; i++)
            {
                UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(fitters[i].transform.GetComponent<RectTransform>());
            }
            MobileUIManager.GetWindow<MobileTipPanel>().SliderDrawTip.transform.position = new Vector3(Input.mousePosition.x, Input.mousePosition.y+103,0);
            // The drag's end position is passed to the wall drawing script as a tap at the
            // pointer.
            WallCenterLineDrawScript.current.OnTapDrawRoomPoint(Input.mousePosition);
        }
    }
}
