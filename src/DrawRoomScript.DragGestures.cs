/*
 * Handles one- and two-finger drag gestures on the 2D floor plan, box-selects products into a
 * group, and deletes or undoes drawn walls and points. OnDrag and OnDoubleDrag receive gesture
 * phases and pass them to MyDragBegin, MyDragMove and MyDragEnd with finger index 1 or 2. When 2D
 * and 3D are not locked, OnDrag also passes them to the accurate-draw or wall-center-line drawing
 * script, chosen by ProviderType. Shared flags tie these paths together: curDragType decides
 * whether the UI or the scene owns a drag, isDoubleDrag blocks single-finger handling while two
 * fingers pan, isMoveCanvas and _underInertia switch between direct panning and inertia, and
 * IsDragDot marks a mobile point drag that endDragDot finishes. DeleteWall marks a wall's data
 * deleted, hides its objects, drops end points that belong only to that wall and redraws the
 * neighbouring walls.
 */
using LantaviaUnityShare;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using DORBERIX;
using static UnityEngine.GraphicsBuffer;
using UnityEngine.UI;
using static UnityEngine.UI.GridLayoutGroup;

public partial class DrawRoomScript : MonoBehaviour
{
    /// <summary>
    ///  用起始点和终点设置分组
    /// </summary>
    /// <param name="firstPoint"></param>
    /// <param name="secondPoint"></param>
    public void getAddGroupRectProducts(Vector2 firstPoint, Vector2 secondPoint)
    {

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getAddGroupRectProducts start");

        // The corners are listed in perimeter order so they form a closed rectangle: firstPoint
        // (0,0) and secondPoint (4,2) give (0,0), (0,2), (4,2), (4,0).
        List<Vector2> myDotPoints = new List<Vector2>();
        myDotPoints.Add(firstPoint);
        myDotPoints.Add(new Vector2(firstPoint.x, secondPoint.y));
        myDotPoints.Add(secondPoint);
        myDotPoints.Add(new Vector2(secondPoint.x, firstPoint.y));

        // Collects the objects of live products in the rectangle; null entries, deleted ones
        // (DeleteStatus 1) and categories created only in 3D are skipped.
        List<GameObject> inRect = new List<GameObject>();
        if (ShareMethods.currentProgramData.RoomProductDtoList != null && ShareMethods.currentProgramData.RoomProductDtoList.Count > 0)
        {
            foreach (var item in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (item != null && item.DeleteStatus != 1)
                {
                    if (!ShareMethods.shareMethods.isOnlyCreateIn3D(item.categoryID))
                    {
                        GameObject productGObj = ShareMethods.GetProductGObj(item.gUID);
                        // isInPolygonOuterByVecs is negated, so a product is picked when its
                        // transform position is not outside the rectangle; products without a
                        // GameObject are ignored.
                        if (productGObj != null && !ShareMethods.isInPolygonOuterByVecs(myDotPoints, productGObj.transform.position))
                        {
                            inRect.Add(productGObj);
                        }
                    }
                }
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getAddGroupRectProducts 1");

        if (inRect.Count > 0)
        {
            // Each picked object is expanded into currentGroupObjs; objects already present are
            // skipped, so a repeated box selection adds nothing twice.
            for (int i = 0; i < inRect.Count; i++)
            {
                GameObject cprod = inRect[i];
                if (ShareMethods.shareMethods.currentGroupObjs.Contains(cprod))
                    continue;

                HouseGroupProduct currentGroupProduct = null;
                HouseGroupProduct gourp = null;

                // The object's name is passed as the product GUID. The first out value is non-null
                // when the product belongs to a group, and the second receives the group whose
                // sub-products are listed below.
                GroupController.Instance.GetProductInGroupAndLevel1Group(cprod.name, out currentGroupProduct, out gourp);

                if (currentGroupProduct != null)
                {
                    //获取选中的分组产品下的所有子产品

                    List<string> guidList = GroupController.Instance.GetGroupAllSubProduct(gourp);

                    // Every sub-product of that group joins the selection, so picking one member
                    // selects the whole group; a GUID with no product data is skipped entirely,
                    // including its on-products and bedding.
                    for (int j = 0; j < guidList.Count; j++)
                    {
                        GameObject tempsubProductObj = ShareMethods.GetProductGObj(guidList[j]);
                        RoomProductDto tempsubProduct = ShareMethods.GetProductDataByGUID(guidList[j]);

                        if (tempsubProduct != null)
                        {
                            if (tempsubProductObj != null && !ShareMethods.shareMethods.currentGroupObjs.Contains(tempsubProductObj))
                                ShareMethods.shareMethods.currentGroupObjs.Add(tempsubProductObj);

                            // Products listed in OnProductGUIDList follow the product into the
                            // group, but only when their object is active.
                            if (tempsubProduct.OnProductGUIDList != null)
                            {
                                for (int k = 0; k < tempsubProduct.OnProductGUIDList.Count; k++)
                                {
                                    GameObject tempOnObj = ShareMethods.GetProductGObj(tempsubProduct.OnProductGUIDList[k]);
                                    if (tempOnObj != null && tempOnObj.activeSelf && !ShareMethods.shareMethods.currentGroupObjs.Contains(tempOnObj))
                                        ShareMethods.shareMethods.currentGroupObjs.Add(tempOnObj);
                                }
                            }

                            // A bedding GUID is used only when it is non-null, non-empty and
                            // longer than five characters; other values add no bedding object.
                            if (tempsubProduct.BeddingGUID != null && tempsubProduct.BeddingGUID != "" && tempsubProduct.BeddingGUID.Length > 5)
                            {
                                GameObject tempBeddingObj = ShareMethods.GetProductGObj(tempsubProduct.BeddingGUID);

                                if (tempBeddingObj != null && !ShareMethods.shareMethods.currentGroupObjs.Contains(tempBeddingObj))
                                    ShareMethods.shareMethods.currentGroupObjs.Add(tempBeddingObj);
                            }
                        }


                    }
                }
                else
                {
                    // An ungrouped product is added alone, then gets the same on-product and
                    // bedding expansion; the Contains check at the top of the loop already rules
                    // out a duplicate here.
                    ShareMethods.shareMethods.currentGroupObjs.Add(cprod);
                    var productData = ShareMethods.GetProductDataByGUID(cprod.name);

                    if (productData.OnProductGUIDList != null)
                    {
                        for (int k = 0; k < productData.OnProductGUIDList.Count; k++)
                        {
                            GameObject tempOnObj = ShareMethods.GetProductGObj(productData.OnProductGUIDList[k]);
                            if (tempOnObj != null && tempOnObj.activeSelf && !ShareMethods.shareMethods.currentGroupObjs.Contains(tempOnObj))
                                ShareMethods.shareMethods.currentGroupObjs.Add(tempOnObj);
                        }
                    }

                    if (productData.BeddingGUID != null && productData.BeddingGUID != "" && productData.BeddingGUID.Length > 5)
                    {
                        GameObject tempBeddingObj = ShareMethods.GetProductGObj(productData.BeddingGUID);

                        if (tempBeddingObj != null && !ShareMethods.shareMethods.currentGroupObjs.Contains(tempBeddingObj))
                            ShareMethods.shareMethods.currentGroupObjs.Add(tempBeddingObj);
                    }
                }
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("getAddGroupRectProducts end");
    }

    #region 手势监听事件－－ Line by line Drag Gesture
    //**********************************************************************************************************
    //**  手势监听事件－－ Line by line Drag Gesture
    //** GestureManager.OnDrag
    //**********************************************************************************************************
    private void OnDrag(DragGesture gesture)
    {
        // Drags are ignored while the single-model view is displayed, during mouse-wheel
        // scrolling, or when no finger is down.
        if (myMobelSingleModelUIScript != null && myMobelSingleModelUIScript.displayMyView)
            return;

        if (isMouseScrollWhell)
            return;

        if (!isFingerDown)
            return;

        // curDragType records who owns the drag: 0 none, 1 started over UI, 2 scene. A drag that
        // starts over a UI element is marked 1 and swallowed until its Ended phase resets it to 0;
        // once the scene owns it (2), passing over UI no longer interrupts it.
        if (EventSystem.current.IsPointerOverGameObject() && curDragType != 2)
        {
            if (gesture.Phase == ContinuousGesturePhase.Ended)
            {
                curDragType = 0;
            }
            else
            {
                curDragType = 1;
            }
            return;
        }
        else
        {
            // The pointer has left the UI, but the drag began there, so it stays ignored until it
            // ends.
            if (curDragType == 1)
            {
                if (gesture.Phase == ContinuousGesturePhase.Ended)
                {
                    curDragType = 0;
                }

                return;
            }
        }

        curDragType = 2;

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag start");
        // Help mode, a paused Unity state, or door/window hole editing in 3D without wall-mark
        // editing stop processing here.
        if (AccurateDrawRoom.current.isHelp)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag 1");
            return;
        }

        if (ShareMethods.shareMethods.isPauseUnity || ((AccurateDrawShareMathods.current.showEditDoorWinHole3D && !AccurateDrawShareMathods.current.showEditWallMark3D)))
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag 2");

        // With 2D and 3D locked, only the generic MyDragMove and MyDragEnd path runs, with no
        // drawing-script callbacks and no MyDragBegin; all three phases are skipped while a
        // two-finger drag is active.
        if (CSencesController.Instance.IsLock2Dand3D)
        {
            if (gesture.Phase == ContinuousGesturePhase.Began && !isDoubleDrag)
            {
                SetCursDragStatus(true);
            }
            else if (gesture.Phase == ContinuousGesturePhase.Updated && !isDoubleDrag)
            {
               MyDragMove(1, gesture.Position, gesture.DeltaMove); 
            }
            else if (gesture.Phase == ContinuousGesturePhase.Ended && !isDoubleDrag)
            {
                // Both selection markers are hidden by moving them far away (10000 and 100000
                // units) instead of deactivating them.
                GlobalObject.point_choosestate.transform.localPosition = new Vector3(10000, 10000, 10000);
                GlobalObject.pointChooseState.transform.localPosition = new Vector3(100000, 0, 0);
                isBeginDrag = false;
                MyDragEnd(1, gesture.Position);
                if (magnifierObj.activeSelf)
                {
                    magnifierObj.SetActive(false);
                }
            }
            // Ended resets ownership even when isDoubleDrag suppressed the handling above.
            if (gesture.Phase == ContinuousGesturePhase.Ended)
            {
                curDragType = 0;
            }
            return;
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag 3");
        // Outside the locked mode, the drag is dropped when user control is off, during an
        // isLinmoDrag drag, or while the camera location is being dragged.
        if (IsUserCntrol == false)
            return;

        if (isLinmoDrag)
            return;

        if (isDragCameraLocation)
            return;

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag 4");
        // Began clears the margin-line selection. ProviderType 2 then starts both the canvas drag
        // and the accurate-draw drag, while any other provider only starts the wall-center-line
        // drag, so MyDragBegin is not called for it.
        if (gesture.Phase == ContinuousGesturePhase.Began && !isDoubleDrag)
        {
            SetCursDragStatus(true);

            FurnitureMarginLine.Instance.unSelected();
			
			ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag 5");
            if (ShareMethods.currentProgramData.ProviderType == 2)
            {
                MyDragBegin(1, gesture.Position);
                AccurateDrawShareMathods.current.accurateDrawOnDragBegin(gesture);
            }
            else 
            {
                WallCenterLineDrawScript.current.wallCenterOnDragBegin(gesture);
            }
           
        }
        else if (gesture.Phase == ContinuousGesturePhase.Updated && !isDoubleDrag)
        {
            // Updates with two or more touches are left to OnDoubleDrag.
            if (Input.touchCount <= 1)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag 6");

                if (ShareMethods.currentProgramData.ProviderType == 2)
                {
                    MyDragMove(1, gesture.Position, gesture.DeltaMove);
                    AccurateDrawShareMathods.current.accurateDrawOnDragUpdate(gesture);
                }
                else
                {
                    // Exceptions from the wall-center-line update are caught and only their
                    // message is logged, so they do not propagate out of OnDrag.
                    try
                    {
                        WallCenterLineDrawScript.current.wallCenterOnDragUpdate(gesture);
                    }
                    catch (Exception e)
                    {
                        string errorMessage = "Error" + e.Message;
                        ShareMethods.shareMethods.AddLogStrMessage("OnDrag errorMessage = " + errorMessage);
                    }                   
                    
                }
            }
        }
        else if (gesture.Phase == ContinuousGesturePhase.Ended && !isDoubleDrag)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag 7");
            // Ended mirrors Began: ProviderType 2 ends the canvas drag and the accurate-draw drag,
            // and other providers end only the wall-center-line drag.
            if (ShareMethods.currentProgramData.ProviderType == 2)
            {
                MyDragEnd(1, gesture.Position);
                AccurateDrawShareMathods.current.accurateDrawOnDragEnd(gesture);
            }
            else
            {
                WallCenterLineDrawScript.current.wallCenterOnDragEnd(gesture);
            }

        }

        if (gesture.Phase == ContinuousGesturePhase.Ended)
        {
            curDragType = 0;
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag end");
    }
    #endregion

    #region 手势监听事件－－ 两指移动手势
    //**********************************************************************************************************
    //**  监听事件－－ 两指移动手势
    //** GestureManager.OnDoubleDrag
    //**********************************************************************************************************
    private void OnDoubleDrag(DragGesture gesture)
    {
        // The 0.05 s gate applies to every phase, so a two-finger contact shorter than that never
        // reaches MyDragBegin or MyDragEnd.
        if (gesture.ElapsedTime < 0.05f)//防止与单指手势冲突
            return;

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleDrag start");

        if (FastLoadShowRoom.current.isFastLoad)
            return;

        // Began only ends any line drag in DrawLineTo2D. MyDragBegin(2) waits for the first
        // Updated phase, which also sets isDoubleDrag so OnDrag stops handling single-finger
        // phases.
        if (gesture.Phase == ContinuousGesturePhase.Began)
        {
            SetCursDragStatus(true);
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleDrag 1");
            DrawLineTo2D.current.OnDragMoveEnd();
        }
        else if (gesture.Phase == ContinuousGesturePhase.Updated)
        {
            if (isDoubleDrag == true)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleDrag 2");
                MyDragMove(2, gesture.Position, gesture.DeltaMove);
            }
            else
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleDrag 3");
                isDoubleDrag = true;
                MyDragBegin(2, gesture.Position);
            }
        }
        else if (gesture.Phase == ContinuousGesturePhase.Ended)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleDrag 4");
            // MyDragEnd(2) runs before isDoubleDrag is cleared, so single-finger handling resumes
            // only after the two-finger drag has closed.
            MyDragEnd(2, gesture.Position);
            isDoubleDrag = false;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleDrag end");
    }

    /// <summary>
    /// Decides whether the touched point is a middle vertex on a straight run of wall. It must join
    /// exactly two walls, have exactly two neighbour points and be collinear with them: neighbours
    /// (0,0) and (10,0) with the point at (5,0) qualify. Only then are the two walls, the flag and
    /// the point's object stored; otherwise the cleared state remains. UICamera.lastHit.collider
    /// must be non-null, and its name is used as the point GUID.
    /// </summary>
    private void mobileCheckDotInLine()
    {
        dragDotInLineDtos.Clear();
        dragDotInLine = false;
        dragDotGObj = null;
        AthenaPoint p = AthenaPoint.getAthenaPointByGUID(UICamera.lastHit.collider.name);
        if (p != null)
        {
            if (p.getRelationWalls(false).Count == 2)
            {
                List<AthenaPoint> neighbourPoints = p.getRelationPoints();
                if (neighbourPoints.Count == 2)
                {
                    if (shareMathD.ThreePointInLine(neighbourPoints[0].toVector2(), p.toVector2(), neighbourPoints[1].toVector2()))//在一条线上
                    {
                        dragDotInLineDtos = p.getRelationWalls(false);
                        dragDotInLine = true;
                        dragDotGObj = ShareMethods.GetPointGObj(p);
                    }
                }

            }
        }
    }

    public void MyDragBegin(int fingerIndex, Vector2 fingerPos)
    {
        if (isDrawRoom)
        {
            if (ShareMethods.curDeviceType == MyDeviceType.Android || ShareMethods.curDeviceType == MyDeviceType.Unknown)
            {
                // This reads the collider from UICamera.lastHit after checking it for null.
                if (UICamera.lastHit.collider != null && UICamera.lastHit.collider.CompareTag("DragingPoint"))
                {
                    MobileUIManager.GetWindow<MobileTipPanel>().SliderDrawTip.SetActive(false);
                    // Checks whether the grabbed point sits on a straight wall line before the
                    // drag starts moving it.
                    mobileCheckDotInLine();
                    if (MobileUIManager.GetWindow<MobileTipPanel>() != null && (MobileUIManager.GetWindow<MobileTipPanel>().SliderDrawTip.activeSelf))
                    {
                        MobileUIManager.GetWindow<MobileTipPanel>().SliderDrawTip.SetActive(false);
                    }
                    // From here the drag counts as a point drag; IsDragDot routes later moves to
                    // the edge listener and the end to endDragDot.
                    IsDragDot = true;
                    MobileUIManager.GetWindow<MobileTopBtnPanel>().SetUIenable(false);
                    DrawHouseImage.current.showDrawTip = true;
                    if (drawRoomScript.isDrawRoom && drawRoomScript.gaOrigenPoint != null)
                    {
                        DrawHouseImage.current.setPointSelectedStatus(drawRoomScript.gaOrigenPoint, false);
                    }
                    if (MobileUIManager.GetWindow<MobileTipPanel>() != null)
                    {
                        MobileUIManager.GetWindow<MobileTopBtnPanel>().SimAnc.SetActive(true);
                        MobileUIManager.GetWindow<MobileTopBtnPanel>().BigShowCtl(true);
                    }
                    drawRoomScript.magnifierObj.transform.parent = GlobalObject.houseAnchor.transform;
                    // The mouse position is converted to world space with the 2D camera and then
                    // into houseAnchor local space, so the magnifier, parented to the anchor, sits
                    // under the finger; oldPosition stores the same anchor-space start.
                    Vector3 mouseP = ShareMethods.DiliScreenToWorldPoint(Input.mousePosition, GlobalObject.camera2D);

                    var pos = GlobalObject.houseAnchor.transform.InverseTransformPoint(mouseP);
                    Vector2 posV = new Vector2(pos.x, pos.y);   
                    drawRoomScript.magnifierObj.transform.localPosition = new Vector3(posV.x, posV.y, -200);
                    drawRoomScript.magnifierObj.transform.localScale = new Vector3(1, 1, 1);
                    drawRoomScript.magnifierObj.SetActive(true);

                    DragPoingOrWall.current.SetMagnifyCamera();
                    DragPoingOrWall.current.oldPosition = pos;
                    // The create-object panel is hidden and an open number-input panel is closed
                    // for the point drag; endDragDot shows the create panel again.
                    CustomDrawCreateObj.instance.gameObject.SetActive(false);
                    if (InputNumberPanel.Instance.gameObject.activeSelf)
                        InputNumberPanel.Instance.Close(false);
                }
            }
           
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragBegin strat");
        // On iPad, the side UI is closed only when none of these is active: facsimile, fast load,
        // room drawing, group adding, cloud-light setting or forced wall length.
        if (ShareMethods.curDeviceType == MyDeviceType.iPad && !facsimileStart && !FastLoadShowRoom.current.isFastLoad && !isDrawRoom && !(ShareMethods.shareMethods.isAddProductGroup) && !CHouse3D.cHouse3D.isSetCloudLight && !(AccurateDrawShareMathods.current.isForceSetwalllength))//开启移动时候关闭左侧栏
        {
            CSencesController.Instance.fnTwoClickCloseIOSUI("2");
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragBegin 1");
        if (fingerIndex == 2)//两指移动地图 ，两指移动时候  最后缩放时候不会有回弹
        {
            // Two-finger drags record the start point and switch straight to direct canvas
            // movement, cancelling inertia.
            mouseLastPoint = new Vector3(fingerPos.x, fingerPos.y, 0);
            isMoveCanvas = true;
            _underInertia = false;
        }
        
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragBegin end");
    }


    public void MyDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta)
    {
        // During a mobile point drag, the edge-drag listener in DrawHouseImage runs on every move
        // before any other check.
        if (IsDragDot)
        {
            if (ShareMethods.curDeviceType == MyDeviceType.Android || ShareMethods.curDeviceType == MyDeviceType.Unknown)
            {
                DrawHouseImage.current.ListenDragAtEdgeEvent();
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragMove strat");

        bool isForceSetwalllength = AccurateDrawShareMathods.current.isForceSetwalllength;
        // A one-finger move that arrives while isPinch is still set ends the pinch. The pinch and
        // canvas-move flags are cleared and inertia is re-enabled, and processing continues
        // because isPinch is now false.
        if (isPinch && fingerIndex == 1)
        {
            isPinch = false;
            isMoveCanvas = false;
            _underInertia = true;
        }

        // No panning or drawing happens while a pinch is active, a product or a wall/point is
        // being moved, or the 3D view is shown.
        if (isPinch || ShareMethods.isMoveProduct || ShareMethods.is3D || ShareMethods.isDragWallandPoint)
            return;

        if (fingerIndex == 2)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragMove 1");
            // Two-finger panning needs the touched collider to be a background, a floor or a
            // boDaXianFenQu-tagged object, and isOutBGBorder must allow it at the current scale.
            if (UICamera.lastHit.collider != null && !IsDragDot && (UICamera.lastHit.collider.name.Contains("BG") || UICamera.lastHit.collider.name.Contains("_myFloor") || UICamera.lastHit.collider.CompareTag("boDaXianFenQu")) && isOutBGBorder(houseParent.transform.localScale.x))//UI不存的时候都不能拖动
            {
                // houseParent and BGanchor get the same position so the plan and background move
                // together, and _velocity keeps the last step. This path uses the raw screen
                // delta.
                Vector3 chuLocation = houseParent.transform.localPosition;
                Vector3 move = new Vector3(delta.x, delta.y, 0);
                Vector3 localpos = houseParent.transform.localPosition + move;
                houseParent.transform.localPosition = localpos;
                BGanchor.transform.localPosition = localpos;
                _velocity = localpos - chuLocation;
                isMoveCanvas = true;
                _underInertia = false;
            }
        }
        else if (fingerIndex == 1)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragMove 2");
            // Point-following and rect-room updates run only before the canvas starts moving; once
            // a one-finger pan sets isMoveCanvas, they are skipped until MyDragEnd clears it.
            if (!isMoveCanvas)
            {
                if (isDrawRoom && (!CSencesController.Instance.IsLock2Dand3D))
                {
                    // followMouseGObj tracks the finger in world space, and
                    // CheckPointOverlapAndHorizontalAndVertical then evaluates that position.
                    followMouseGObj.transform.position = ShareMethods.DiliScreenToWorldPoint(Input.mousePosition, GlobalObject.camera2D);
                    CheckPointOverlapAndHorizontalAndVertical();
                }
                else if (isDrawRectRoom && (!CSencesController.Instance.IsLock2Dand3D))
                {
                    DrawHouseImage.current.UpDateRectRoom();
                }
            }
        }
        // One-finger panning applies when no rect room is being drawn and neither furniture nor a
        // point is being dragged; a floor hit while cloud light is being set blocks it.
        if (!isDrawRectRoom && !isDragFurniture && fingerIndex == 1 && !IsDragDot)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragMove 3");
            if (UICamera.lastHit.collider != null && ((UICamera.lastHit.collider.name.Contains("_myFloor") && CHouse3D.cHouse3D.isSetCloudLight) == false) && isOutBGBorder(houseParent.transform.localScale.x))//UI不存的时候都不能拖动
            {
                
                Vector3 chuLocation = houseParent.transform.localPosition;
                // Unlike the two-finger path, the delta is divided by ScreenWidthScale: a delta of
                // (20,10) with a scale of 2 moves the plan by (10,5).
                Vector3 move = new Vector3(delta.x, delta.y, 0) / CHouse2D.cHouse2D.ScreenWidthScale;
                Vector3 localpos = houseParent.transform.localPosition + move;
                houseParent.transform.localPosition = localpos;
                BGanchor.transform.localPosition = localpos;
                _velocity = localpos - chuLocation;
                if (ShareMethods.curDeviceType == MyDeviceType.Android || ShareMethods.curDeviceType == MyDeviceType.Unknown)
                {
                    if (isDrawRoom && MobileUIManager.GetWindow<MobileTipPanel>() != null && (MobileUIManager.GetWindow<MobileTipPanel>().SliderDrawTip.activeSelf) && drawRoomScript.gaOrigenPoint != null)
                    {
                        Vector3 originScreenPos = GlobalObject.camera2D.WorldToScreenPoint(drawRoomScript.gaOrigenPoint.transform.position);
                        // Keeps the mobile slider tip 103 pixels above the origin point's screen
                        // position while the plan moves under it.
                        MobileUIManager.GetWindow<MobileTipPanel>().SliderDrawTip.transform.position = new Vector3(originScreenPos.x, originScreenPos.y + 103, 0);
                    }
                                      
                }
                mouseLastPoint = new Vector3(fingerPos.x, fingerPos.y, 0);
                isMoveCanvas = true;
                _underInertia = false;
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragMove end");
    }

    public void MyDragEnd(int fingerIndex, Vector2 fingerPos)
    {
        // Cursor drag status is cleared first, and endDragDot commits a mobile point drag before
        // the pinch check can return.
        SetCursDragStatus(false);
        if (IsDragDot)
        {
            if (ShareMethods.curDeviceType == MyDeviceType.Android || ShareMethods.curDeviceType == MyDeviceType.Unknown)
            {
                endDragDot();
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragEnd start");
        // Ending a pinch only hands the canvas over to inertia; product selection and the
        // create-release event are skipped.
        if (isPinch)
        {
            isMoveCanvas = false;
            _underInertia = true;
            return;
        }

        if (isMovePointOrWall)//隐藏辅助线
        {
            RemoveFollowMouseGObjAndLine();
        }

        // After a pan, or a multi-touch release on unknown devices, the product stored in
        // dragendChooseProduct becomes the current selection, and draw lines and wall sizes are
        // refreshed at its screen position.
        if (isMoveCanvas || (ShareMethods.curDeviceType == MyDeviceType.Unknown && Input.touchCount > 1))
        {
            if (dragendChooseProduct != null)
            {
                RoomProductDto draggedProductDto = ShareMethods.GetProductDataByGUID(dragendChooseProduct.name);

                // Selection is skipped when no product data is found or a product group is being
                // built, but dragendChooseProduct is still cleared below.
                if (draggedProductDto != null && (!ShareMethods.shareMethods.isAddProductGroup))
                {
                    DrawLineTo2D.current.currentDrawLine2DProductObj = dragendChooseProduct;

                    drawRoomScript.ontapGObj = dragendChooseProduct;

                    Vector3 productScreenPos = UICamera.mainCamera.WorldToScreenPoint(dragendChooseProduct.transform.position);
                    DrawLineTo2D.current.setCurDrawLine2DObj(dragendChooseProduct, fingerPos, true);

                    if (ShareMethods.shareMethods.isMeasuringDistance)
                    {
                        DrawLineTo2D.current.measuringDistance();
                    }

                    DrawLineTo2D.current.refreshWallSize(productScreenPos);
                    // ontapGObj is read back from DrawLineTo2D after the refresh, so
                    // currentChooseProduct follows whichever object that refresh left current.
                    drawRoomScript.ontapGObj = DrawLineTo2D.current.currentDrawLine2DProductObj;
                    drawRoomScript.currentChooseProduct = drawRoomScript.ontapGObj;

                    // Only devices other than iPad, Windows and macOS run doubleTapFurniture, and
                    // never while the top panel is in DrawWall mode.
                    if (ShareMethods.curDeviceType != MyDeviceType.iPad && ShareMethods.curDeviceType != MyDeviceType.Windows && ShareMethods.curDeviceType != MyDeviceType.MacOS)
                    {
                        if (MobileUIManager.GetWindow<MobileTopBtnPanel>() == null || MobileUIManager.GetWindow<MobileTopBtnPanel>().getOpenType() != OpenType.DrawWall)//在画墙的时候不会有
                            doubleTapFurniture(currentChooseProduct);
                    }
                }

                drawRoomScript.dragendChooseProduct = null;
            }
        }


        // Every end that is not a pinch stops direct canvas movement and re-enables inertia.
        isMoveCanvas = false;
        _underInertia = true;

        // A pending create reports the release as the product id plus the finger position, with y
        // flipped to a top origin: Screen.height 1080 and y 200 give 880. On iOS the method
        // returns first, so no event is sent and isCreate stays set.
        if (isCreate)
        {
            if (ShareMethods.CheckPlatformIsiOS())
                return;

            CSencesController.Instance.fnUserReleaseEvent2D(this._2DTestProID + "_" + fingerPos.x.ToString() + "_" + (Screen.height - fingerPos.y).ToString());

            isCreate = false;
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragEnd end");
    }

    /// <summary>
    /// Commits a mobile point drag, and does nothing unless IsDragDot is set and the last drawn
    /// point still has a GameObject. It also reverses several UI changes made in MyDragBegin: the
    /// top buttons are re-enabled, tips, magnifier, SimAnc and alert objects are hidden, and the
    /// create panel is shown again.
    /// </summary>
    public void endDragDot()
    {
        if (IsDragDot && DrawRoom.lastPoint != null && ShareMethods.GetPointGObj(DrawRoom.lastPoint) != null)
        {
            WallCenterLineDrawScript.current.clearRealtionAthenaWalls();
            if (DrawRoom.lastPoint != null)
            {
                GameObject lastPointGObj = ShareMethods.GetPointGObj(DrawRoom.lastPoint);
                if (lastPointGObj != null)
                {
                    // With its tag set to Point, the object no longer matches MyDragBegin's
                    // DragingPoint check.
                    lastPointGObj.tag = "Point";
                }
            }
            // The current position of followMouseGObj is passed to OnTapDrawRoomPoint as the
            // dropped location, before the follow object and its line are removed at the end.
            WallCenterLineDrawScript.current.OnTapDrawRoomPoint(followMouseGObj.transform.localPosition, true, true, true);
            IsDragDot = false;
            MobileUIManager.GetWindow<MobileTopBtnPanel>().SetUIenable(true);
            DrawHouseImage.current.showDrawTip = false;
            DrawHouseImage.current.ShowDrawTipByPoint(false, Vector2.zero);
            drawRoomScript.magnifierObj.SetActive(false);
            MobileUIManager.GetWindow<MobileTopBtnPanel>().BigShowCtl(false);
            if (DrawHouseImage.current.DrawRoomAlertLine != null)
            {
                Destroy(DrawHouseImage.current.DrawRoomAlertLine);
            }
            DrawHouseImage.current.DrawRoomAlertPointMouse.SetActive(false);
            MobileUIManager.GetWindow<MobileTopBtnPanel>().SimAnc.SetActive(false);
            CustomDrawCreateObj.instance.gameObject.SetActive(true);
            RemoveFollowMouseGObjAndLine();
        }
    }
    #endregion


    /// <summary>
    /// 删除比例尺绘制的最后一面墙体
    /// </summary>
    public void DeleteBiLiChiWall()
    {
        ShareMethods.shareMethods.AddLogStrMessage("DeleteBiLiChiWall  start");
        // Takes the last entry of WallList, so the list must not be empty. DeleteWall runs without
        // an undo record and with a redraw, and then both last-point references are cleared.
        GameObject lastWallGObj = ShareMethods.GetWallGObj(ShareMethods.currentProgramData.WallList[ShareMethods.currentProgramData.WallList.Count - 1]);
        DeleteWall(lastWallGObj, false, true);
        _lastPoint = null;
        ShareMethods.shareMethods.AddLogStrMessage("DeleteBiLiChiWall  end");
        DORBERIX.DrawRoom.ClearLastPoint();
    }

    /// <summary>
    /// 撤回墙体
    /// </summary>
    public void undoDrawPoint(RoomPointDto cPoint)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("undoDrawPoint start");
        // A non-null point becomes the last drawn point again; null clears it both here and in
        // DORBERIX.DrawRoom.
        if (cPoint != null)
        {
            _lastPoint = cPoint;
        }
        else
        {
            _lastPoint = null;
            DORBERIX.DrawRoom.ClearLastPoint();
        }

        // Any suggested closing points for the current close paths are cleared.
        if (DrawHouseImage.current.ClosePaths != null)
            CustomDrawCreateObj.instance.clearSuggestionClosingPoints(DrawHouseImage.current.ClosePaths);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("undoDrawPoint end");
    }

    /// <summary>
    /// 删除墙面
    /// </summary>
    /// <param name="deleteWall">要删除的墙面</param>
    /// <param name="isInsertUndoAndRedo">是否插入到回退恢复数据库</param>
    /// <param name="reloadAllWall">是否刷新绘制墙面</param>
    public void DeleteWall(GameObject deleteWall, bool isInsertUndoAndRedo, bool reloadAllWall)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteWall start");
        // A null object returns at once. An object whose name matches no wall data still ends room
        // drawing, clears the wall selection and, when reloadAllWall is set, reloads with an empty
        // list.
        if (deleteWall == null)
            return;

        WallCenterLineDrawScript.current.clearRealtionAthenaWalls();
        List<RoomWallDto> reloadWallDtos = new List<RoomWallDto>();

        ShareMethods.shareMethods.AddLogStrMessage("DeleteWall 删除墙面 start deleteWall.name= " + deleteWall.name);

        isDrawRoom = false;
        if (gaOrigenPoint != null)
            gaOrigenPoint = null;

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteWall 1");
        // The wall's GameObject name is the wall GUID.
        RoomWallDto cwall = ShareMethods.GetWallDataByGUID(deleteWall.name);
        if (cwall != null)
        {
            // reloadWallDtos starts with the deleted wall and then gains every non-deleted wall
            // that shares its begin or end point, without duplicates; ReloadAllWall redraws this
            // list.
            reloadWallDtos.Add(cwall);


            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteWall 2");
            // 回退恢复数据库新插入数据
            if (isInsertUndoAndRedo)
            {
                // The layout JSON is captured before any change below, so the undo record holds
                // the state with the wall still present.
                string AthenaJsonStr = DrawHouseV2SenseController.Instance.AthenaJsonStr;

                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.drawHouseV2InsertUndoAndRedo(UndoOrRedoType.DeleteWall, null, null, AthenaJsonStr);
            }

            RoomPointDto beginp = null, endp = null;
            ShareMethods.GetWallBeginAndEndPoint(cwall, out beginp, out endp);
            if (beginp != null)
            {
                List<RoomWallDto> beginwall = ShareMethods.GetPointAllRelationWalls(beginp);
                foreach (RoomWallDto cwall2 in beginwall)
                {
                    if (cwall2 != null && cwall2.DeleteStatus != 1)
                        if (!reloadWallDtos.Contains(cwall2))
                            reloadWallDtos.Add(cwall2);
                }
            }

            if (endp != null)
            {
                List<RoomWallDto> endwall = ShareMethods.GetPointAllRelationWalls(endp);
                foreach (RoomWallDto cwall2 in endwall)
                {
                    if (cwall2 != null && cwall2.DeleteStatus != 1)
                        if (!reloadWallDtos.Contains(cwall2))
                            reloadWallDtos.Add(cwall2);
                }
            }


            List<RoomPointDto> currentObtainBegin = null, currentObtainEnd = null;
            // For each end, GetDragPointObtainOtherPoint lists related points. When that list has
            // exactly one entry, the point is treated as belonging only to this wall: it is
            // hidden, flagged deleted and removed from the layout points.
            ShareMethods.GetDragPointObtainOtherPoint(beginp, out currentObtainBegin);
            ShareMethods.GetDragPointObtainOtherPoint(endp, out currentObtainEnd);

            if(currentObtainBegin.Count == 1)
            {
                GameObject ps = ShareMethods.GetPointGObj(beginp);
                if (ps != null)
                    ps.SetActive(false);

                beginp.DeleteStatus = 1;
                // Only the begin-point branch also clears the last drawn point.
                _lastPoint = null;
                DORBERIX.DrawRoom.ClearLastPoint();
                AthenaPoint cp = AthenaPoint.getAthenaPointByGUID(beginp.gUID);
                if (cp != null)
                {
                    DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points.Remove(cp);
                }


            }
            
            if (currentObtainEnd.Count == 1)
            {
                GameObject ps = ShareMethods.GetPointGObj(endp);
                if (ps != null)
                    ps.SetActive(false);

                endp.DeleteStatus = 1;

                AthenaPoint cp = AthenaPoint.getAthenaPointByGUID(endp.gUID);
                if (cp != null)
                {
                    DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Points.Remove(cp);
                }
            }

            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteWall 3");
            GameObject cw = ShareMethods.GetWallGObj(cwall);
            if (cw != null)
            {
                // The wall object gets the default wall color back and is deactivated, not
                // destroyed.
                if (cw.GetComponent<Renderer>() != null && cw.GetComponent<Renderer>().material != null)
                    cw.GetComponent<Renderer>().material.color = drawRoomScript.defaultWallColor;

                cw.SetActive(false);
            }
            // The DTO is only flagged with DeleteStatus 1 and stays in the program's wall data;
            // the matching AthenaWall is removed from the layout's wall collection.
            cwall.DeleteStatus = 1;
            //墙体从集合中移除
            AthenaWall athenaWall = AthenaWall.GetAthenaWallByGUID(cwall.gUID);

            DrawHouseV2SenseController.Instance.athenaHouseLayoutSolution.Walls.Remove(athenaWall);
            ShareMethods.shareMethods.AddLogStrMessage("DeleteWall 删除墙面 隐藏完");

            // Objects attached to the wall are removed using the wall's data.
            deleteOnTheWallObj(cwall);

            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteWall 6");

            // The wall selection marker is hidden by moving it far away.
            GlobalObject.wallChooseState.transform.localPosition = new Vector3(100000, 0, 0);
        }

        ShareMethods.shareMethods.AddLogStrMessage("DeleteWall end");
        // The wall selection is cleared even when no wall data was found.
        currentChooseWall = null;

        if (reloadAllWall)
        {
            DrawHouseImage.current.ReloadAllWall(true, true, reloadWallDtos);
        }

        ShareMethods.shareMethods.AddLogStrMessage("DeleteWall end 222222");
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("DeleteWall end");

        // The draw-wall help message is refreshed last, after the optional redraw.
        setDrawWallHelpMessage();
    }
}
