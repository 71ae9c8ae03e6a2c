/*
 * Handles taps and the start of drags in the 2D accurate-drawing scene. Both entry points read the
 * collider that UICamera.lastHit reports and branch on its tag. Results go into shared state:
 * AccurateDrawCreateGObj.current (curTapObj, cur2DDragObj, curTapMarkingLineData, _2DDragTag and
 * the current attachment, mark or comment) and DrawRoomScript (ontapGObj, isDragFurniture). Some
 * taps also send JSON to the native side through CSencesController or _SendJsonToIOS. A drag only
 * counts once a tap has stored curTapObj, because the drag start must hit an object with that same
 * name, so tap handling has to run before drag handling.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Newtonsoft.Json;
using Ionic.Zip;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

/// <summary>
///  社区apk-2D场景 精准绘制
/// </summary>
public partial class AccurateDrawShareMathods : MonoBehaviour {

    /// <summary>
    /// TapAction
    /// </summary>
    public void accurateDrawOnTapAction()
    {
        // Runs only when UICamera hit a collider; with no hit the previous selection and state
        // stay untouched. The else-if chain is checked in order, so a collider is handled by the
        // first tag it matches.
        if (UICamera.lastHit.collider != null)
        {
            // Door, window, yakou and L-window attachments share one path. All four record the
            // tapped attachment as the current one and draw the triangle markers for it.
            if (UICamera.lastHit.collider.CompareTag("2DDefaultDoorTag") || UICamera.lastHit.collider.CompareTag("2DDefaultWinTag")|| UICamera.lastHit.collider.CompareTag("2DDefaultYaKouTag") || UICamera.lastHit.collider.CompareTag("2DDefaultWinLTag"))
            {
                ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnTapAction door win yakou");

                // Clears the previous room selection before the new object is stored, so two
                // selections are never shown at once.
                clearRoomSelectedStatus(null);
                ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnTapAction door win yakou 11");

                // An L-window collider sits on a child object. Its parent is therefore taken as
                // the tapped object, and the parent must carry DoubleFaceAttachmentData. For the
                // other three tags that component must be on the collider's own object.
                if (UICamera.lastHit.collider.CompareTag("2DDefaultWinLTag")) {
                    DrawRoomScript.drawRoomScript.ontapGObj = UICamera.lastHit.collider.gameObject.transform.parent.gameObject;
                    AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.gameObject.transform.parent.gameObject;
                    AccurateDrawCreateGObj.current.curDoubleFaceAttachment = AccurateDrawCreateGObj.current.curTapObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
                }
                else {
                    DrawRoomScript.drawRoomScript.ontapGObj = UICamera.lastHit.collider.gameObject;
                    AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.gameObject;
                    AccurateDrawCreateGObj.current.curDoubleFaceAttachment = AccurateDrawCreateGObj.current.curTapObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
                }
                // Draws the triangle markers from the attachment just read. The same call is
                // repeated further down for door and yakou taps.
                AccurateDrawCreateGObj.current.createSanJiaoPrefab(AccurateDrawCreateGObj.current.curDoubleFaceAttachment);
                ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnTapAction door win yakou 22");

                // Drag-line tracking always receives the collider's own object, even for an
                // L-window, where the stored tap object is the parent.
                DrawLineTo2D.current.setCurDrawLine2DObj(UICamera.lastHit.collider.gameObject, DrawLineTo2D.current.lastTapPos);

                if (UICamera.lastHit.collider != null) {
                    // For the entrance door, the BeginPoint under its leftpoint child is hidden
                    // and the triangles are redrawn with a null attachment after the earlier call.
                    if (UICamera.lastHit.collider.name == "EntranceDoor") {
                        GameObject Obj = ShareMethods.GetSubGameObjectBySubName(AccurateDrawRoom.current.entranceDoor, "leftpoint");
                        if (Obj != null) {
                            GameObject Obj2 = ShareMethods.GetSubGameObjectBySubName(Obj, "BeginPoint");
                            if (Obj2 != null) {
                                Obj2.SetActive(false);
                                AccurateDrawCreateGObj.current.createSanJiaoPrefab(null);
                            }
                        }
                    }
                }

                ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnTapAction door win yakou 33");

                // Runs only for door taps while the drawing engine holds at least one double-face
                // attachment.
                if (UICamera.lastHit.collider.CompareTag("2DDefaultDoorTag") && AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetDoubleFaceAttachments() != null && AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetDoubleFaceAttachments().Count > 0) {
                    bool isNextDoor = false;
                    int topIndex = 0;
                    // topIndex counts door-type attachments seen so far, and the GUID test only
                    // applies while it is 0. isNextDoor therefore becomes true only when the
                    // tapped door is the first door in the list. Example: with doors A, B in that
                    // order, tapping A sets it; tapping B leaves it false because topIndex is
                    // already 1.
                    foreach (GaiaDrawingEnginee.Attachment.DoubleFaceAttachment doubleFaceAttachment in AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetDoubleFaceAttachments()) {
                        if (doubleFaceAttachment!=null && doubleFaceAttachment.Type == GaiaDrawingEnginee.Attachment.AttachmentType.Door) {
                            if (topIndex == 0 && AccurateDrawCreateGObj.current.curDoubleFaceAttachment != null && doubleFaceAttachment.GUID == AccurateDrawCreateGObj.current.curDoubleFaceAttachment.GUID) {
                                isNextDoor = true;
                                break;
                            }
                            topIndex = topIndex + 1;
                        }
                    }
                    ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnTapAction door win yakou 44");
                    AccurateDrawCreateGObj.current.createSanJiaoPrefab(AccurateDrawCreateGObj.current.curDoubleFaceAttachment);
                    // The tapped door must have a "leftpoint" child, since Find is dereferenced
                    // directly. Its BeginPoint is hidden while the door is selected.
                    GameObject pointObj = ShareMethods.GetSubGameObjectBySubName(UICamera.lastHit.collider.transform.Find("leftpoint").gameObject, "BeginPoint");
                    if (pointObj != null) {
                        pointObj.SetActive(false);
                    }
                    // For any door other than the first, a pending second-door return is fired.
                    // The flag is cleared before the call, so it fires once per time it is set.
                    if (!isNextDoor) {
                        if (returnJingZHunDrawSecondDoor) {
                            returnJingZHunDrawSecondDoor = false;
                            CSencesController.Instance.fnReturnJingZhunDrawSecondDoor();
                        }
                    }
                }
                ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnTapAction door win yakou 55");
                // Yakou taps redraw the triangles and hide the yakou's BeginPoint the same way as
                // doors.
                if (UICamera.lastHit.collider.CompareTag("2DDefaultYaKouTag") && AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetDoubleFaceAttachments().Count > 0) {
                    AccurateDrawCreateGObj.current.createSanJiaoPrefab(AccurateDrawCreateGObj.current.curDoubleFaceAttachment);
                    GameObject pointObj = ShareMethods.GetSubGameObjectBySubName(UICamera.lastHit.collider.transform.Find("leftpoint").gameObject, "BeginPoint");
                    if (pointObj != null) {
                        pointObj.SetActive(false);
                    }
                }
            }
            else if (UICamera.lastHit.collider.CompareTag("Wall")) {
                ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnTapAction Wall");
                clearRoomSelectedStatus(null);
                DrawRoomScript.drawRoomScript.ontapGObj = UICamera.lastHit.collider.gameObject;

                // changeType is filled in step by step and is sent only if every early-return
                // check below passes.
                ChangeType changeType = new ChangeType();

                // The wall collider's name is used as the wall GUID for the lookup. If no wall
                // matches, only the selection change above takes effect.
                GaiaDrawingEnginee.GaiaWall wall = GetGaiaWallByWallGUID(UICamera.lastHit.collider.name);
                if (wall != null) {
                    List<GaiaDrawingEnginee.Attachment.DoubleFaceAttachment> listDoubleFaceAttachment = wall.GetDoubleFaceAttachments();
                    // Walls that hold double-face attachments or an L-window attachment return
                    // here. ontapGObj has already been set and the selection cleared, but nothing
                    // is tinted or sent.
                    if (listDoubleFaceAttachment!=null && listDoubleFaceAttachment.Count > 0) {
                        return;
                    }

                    if (wall.GetLWinBDoubleFaceAttachments() != null) {
                        return;
                    }

                    // A wall that carries a wall-column or flue mark is treated as a column and is
                    // not editable from here.
                    bool isWallColumn = false;
                    List<GaiaDrawingEnginee.Attachment.WallMark> listWallMarks = wall.GetRoomWallMarks();
                    if (listWallMarks.Count > 0) {
                        foreach (GaiaDrawingEnginee.Attachment.WallMark m in listWallMarks) {
                            if (m.WallMarkType == GaiaDrawingEnginee.Attachment.WallMarkType.WallColumn || m.WallMarkType == GaiaDrawingEnginee.Attachment.WallMarkType.Flue) {
                                isWallColumn = true;
                                break;
                            }
                        }
                    }

                    // A width-relation GUID longer than five characters also marks the wall as a
                    // column. Shorter values, including empty, count as unset.
                    if (wall.widthRelationWallColumnGUID != null && wall.widthRelationWallColumnGUID.Length > 5) {
                        isWallColumn = true;
                    }

                    if (isWallColumn) {
                        return;
                    }

                    GameObject wallGObj = get2DWallGObjByName(UICamera.lastHit.collider.name);
                    if (wallGObj != null) {
                        UILabel lbl_2D = wallGObj.GetComponentInChildren<UILabel>();
                        // Arc walls are tinted through their Renderer material, and straight walls
                        // through their UITexture.
                        if (wall.isArcWall) {
                            wallGObj.transform.GetComponent<Renderer>().material.color = Color.green;
                        }
                        else {
                            wallGObj.transform.GetComponent<UITexture>().color = Color.green;
                        }
                        // The click message always reports a fixed thickness of 50.
                        changeType.methodType = "ClickWall";
                        changeType.paramsAry.Thickness = 50;

                        // While selected, the wall texture is narrowed to a height of 8. Its label
                        // is scaled to twice numScale and moved to y = -5.
                        GameObject spriteBObj = wallGObj.transform.Find("Sprite_B").gameObject;
                        if (spriteBObj != null) {
                            UILabel spriteB_lb = spriteBObj.GetComponentInChildren<UILabel>();
                            wallGObj.GetComponent<UITexture>().GetComponent<UIWidget>().height = 8;
                            if (lbl_2D != null) {
                                lbl_2D.transform.localScale = new Vector3(DrawRoomScript.drawRoomScript.numScale * 2, DrawRoomScript.drawRoomScript.numScale * 2, DrawRoomScript.drawRoomScript.numScale * 2);
                                lbl_2D.transform.localPosition = new Vector3(lbl_2D.transform.localPosition.x, -5, 0);
                            }
                        }

                        // A wall whose length was set by the user reports displayDistance.
                        // Otherwise the real distance is multiplied by 10 and rounded up, for
                        // example 3.21 becomes 32.1 and is sent as 33.
                        if (wall.isSetted) {
                            changeType.paramsAry.length = wall.displayDistance;
                        }
                        else {
                            changeType.paramsAry.length = Mathf.CeilToInt(wall.GetWallRealDistance() * 10);
                        }


                        // The absolute angle, truncated to an int, picks the changeType code.
                        // Angles below 45, between 135 and 225, or above 315 give "0", for example
                        // 170. Every other angle gives "1", including exactly 45, 135, 225 and
                        // 315, and for example 90.
                        int wallAngle = Mathf.Abs((int)ShareMethods.GetWallAngle(null, UICamera.lastHit.collider.name));
                        if (wallAngle < 45 || ((wallAngle < 225 && wallAngle > 135) || wallAngle > 315)) {
                            changeType.paramsAry.changeType = "0";
                        }
                        else {
                            changeType.paramsAry.changeType = "1";
                        }
                        // Arc walls send their arc data instead of changeType. Straight walls send
                        // changeType only when no distance measurement is running.
                        if (wall.isArcWall) {
                            DrawCastingBase.drawCastingBase.ArcWallDataToIos(wall);
                        }
                        else {
                            if (!ShareMethods.shareMethods.isMeasuringDistance) {
                                DrawRoomScript.drawRoomScript._SendJsonToIOS(changeType);
                            }
                        }
                    }
                }

            }
            else if (UICamera.lastHit.collider.CompareTag("2DFloorMarkTag"))//2D-地面标记
            {
                // Floor marks are selected, and their FloorMarkData must be present. The walls
                // related to the mark are then displayed.
                ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnTapAction 2DFloorMarkTag");
                clearRoomSelectedStatus(null);
                DrawRoomScript.drawRoomScript.ontapGObj = UICamera.lastHit.collider.gameObject;
                DrawLineTo2D.current.setCurDrawLine2DObj(UICamera.lastHit.collider.gameObject, DrawLineTo2D.current.lastTapPos);

                AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.gameObject;
                AccurateDrawCreateGObj.current.curfloorMark = UICamera.lastHit.collider.gameObject.GetComponent<FloorMarkData>().myRoomFloorMark;
                AccurateDrawCreateGObj.current.displayCurFloorMarkRelatedWall();
            }
            else if (UICamera.lastHit.collider.CompareTag("BeiZhuAnchorTag") || UICamera.lastHit.collider.CompareTag("BeiZhuLabelTag"))//2D-备注-点击
            {
                // Comment anchors and labels only update the selection and the drag-line target;
                // no AccurateDrawCreateGObj field is set here.
                ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnTapAction BeiZhuAnchorTag");
                clearRoomSelectedStatus(null);
                DrawRoomScript.drawRoomScript.ontapGObj = UICamera.lastHit.collider.gameObject;
                DrawLineTo2D.current.setCurDrawLine2DObj(UICamera.lastHit.collider.gameObject, DrawLineTo2D.current.lastTapPos);

            }
            else if (UICamera.lastHit.collider.CompareTag("MarkingLine"))//2D-标距-点击
            {
                // Distance marking lines do not clear the room selection, so the object that owns
                // the lines stays selected. The previous marking-line data is dropped first.
                ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnTapAction MarkingLine");
                AccurateDrawCreateGObj.current.curTapMarkingLineData = null;
                TapMarkLineData tmld = new TapMarkLineData();
                // The tapped line's current length is its widget width.
                tmld.curLength = UICamera.lastHit.collider.GetComponent<UITexture>().GetComponent<UIWidget>().width;
                int maxLength = 0;

                // Lines are paired 1 with 2 and 3 with 4, and maxLength is the sum of the pair's
                // widths. Example: tapped width 120 and partner width 80 give maxLength 200. A
                // name outside the four leaves type unset and maxLength 0.
                if (UICamera.lastHit.collider.name == "MarkingLine1")
                {
                    LineGreen = UICamera.lastHit.collider.gameObject;
                    tmld.type = 1;
                    if (AccurateDrawCreateGObj.current.MarkingLine2.GetComponent<UITexture>() != null)
                    {
                        maxLength = AccurateDrawCreateGObj.current.MarkingLine2.GetComponent<UITexture>().GetComponent<UIWidget>().width + tmld.curLength;
                    }
                    else
                    {
                        maxLength = tmld.curLength;
                    }
                }
                else if (UICamera.lastHit.collider.name == "MarkingLine2")
                {
                    LineGreen = UICamera.lastHit.collider.gameObject;
                    tmld.type = 2;
                    if (AccurateDrawCreateGObj.current.MarkingLine1.GetComponent<UITexture>() != null)
                    {
                        maxLength = AccurateDrawCreateGObj.current.MarkingLine1.GetComponent<UITexture>().GetComponent<UIWidget>().width + tmld.curLength;
                    }
                    else
                    {
                        maxLength = tmld.curLength;
                    }
                }
                else if (UICamera.lastHit.collider.name == "MarkingLine3")
                {
                    LineGreen = UICamera.lastHit.collider.gameObject;
                    tmld.type = 3;
                    if (AccurateDrawCreateGObj.current.MarkingLine4.GetComponent<UITexture>() != null)
                    {
                        maxLength = AccurateDrawCreateGObj.current.MarkingLine4.GetComponent<UITexture>().GetComponent<UIWidget>().width + tmld.curLength;
                    }
                    else
                    {
                        maxLength = tmld.curLength;
                    }
                }
                else if (UICamera.lastHit.collider.name == "MarkingLine4")
                {
                    LineGreen = UICamera.lastHit.collider.gameObject;
                    tmld.type = 4;
                    if (AccurateDrawCreateGObj.current.MarkingLine3.GetComponent<UITexture>() != null)
                    {
                        maxLength = AccurateDrawCreateGObj.current.MarkingLine3.GetComponent<UITexture>().GetComponent<UIWidget>().width + tmld.curLength;
                    }
                    else
                    {
                        maxLength = tmld.curLength;
                    }
                }
                // LineGreen is called after the LineGreen field has been set. It still runs when
                // the name matched no case, so the field keeps its previous object.
                AccurateDrawCreateGObj.current.LineGreen();

                // This branch does not reassign ontapGObj, so markGUID names the object selected
                // by an earlier tap.
                tmld.markGUID = DrawRoomScript.drawRoomScript.ontapGObj.name;
                tmld.changedLength = tmld.curLength;
                // curTapType 1 marks a distance-line edit; door marking lines below use 6.
                tmld.curTapType = 1;
                AccurateDrawCreateGObj.current.curTapMarkingLineData = tmld;
                TapMarkLineToiOSData data = new TapMarkLineToiOSData();
                // Lengths are scaled to furniture units and truncated to int. For example, 120 at
                // a scale of 2.5 sends MarginNum 300, and the slider range runs from 0 to the
                // scaled pair sum.
                data.MarginNum = (int)(tmld.curLength * ShareMethods.furnitureScale);
                data.MaxNum = (int)(maxLength * ShareMethods.furnitureScale);
                data.MinNum = 0;
                string jsonStr = JsonConvert.SerializeObject(data);
                CSencesController.Instance.fnTapMarginLine(jsonStr);
            }
            else if (UICamera.lastHit.collider.CompareTag("2DBeginPoint"))
            {
                // The tapped point starts drawing a room. Its grandparent is the door or
                // attachment that owns it: the entrance door uses its own entry, and any other
                // object is passed on as an attachment.
                ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnTapAction 2DBeginPoint");
                clearRoomSelectedStatus(null);
                //点击出现的绿色圆点
                BeginPoint = UICamera.lastHit.collider.gameObject;
                GameObject go = BeginPoint.transform.parent.parent.gameObject;
                if (go.name == "EntranceDoor") {
                    AccurateDrawRoom.current.beginDrawRoomByEntranceDoor();
                }
                else {
                    AccurateDrawRoom.current.beginDrawRoomByDoubleFaceAttachment(go);
                }
            }
            else if (UICamera.lastHit.collider.CompareTag("DoubleFaceAttachmentMarkingLineTag"))//2D-门-距离标移动滑条-点击
            {
                // Door distance lines follow the marking-line path but read UISprite widths and
                // pair DoorMarkingLine1 with DoorMarkingLine2. LineGreen runs only when one of the
                // two names matches.
                ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnTapAction DoubleFaceAttachmentMarkingLineTag");
                AccurateDrawCreateGObj.current.curTapMarkingLineData = null;
                TapMarkLineData tmld = new TapMarkLineData();
                tmld.curLength = UICamera.lastHit.collider.GetComponent<UISprite>().GetComponent<UIWidget>().width;
                int maxLength = 0;
                if (UICamera.lastHit.collider.name == "DoorMarkingLine1")
                {
                    ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnTapAction DoubleFaceAttachmentMarkingLineTag 11");
                    tmld.type = 1;
                    if (AccurateDrawCreateGObj.current.DoorMarkingLine2.GetComponent<UISprite>() != null)
                    {
                        maxLength = AccurateDrawCreateGObj.current.DoorMarkingLine2.GetComponent<UISprite>().GetComponent<UIWidget>().width + tmld.curLength;
                    }
                    else
                    {
                        maxLength = tmld.curLength;
                    }
                    LineGreen = UICamera.lastHit.collider.gameObject;
                    AccurateDrawCreateGObj.current.LineGreen();
                }
                else if (UICamera.lastHit.collider.name == "DoorMarkingLine2")
                {
                    ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnTapAction DoubleFaceAttachmentMarkingLineTag 22");
                    tmld.type = 2;
                   
                    if (AccurateDrawCreateGObj.current.DoorMarkingLine1.GetComponent<UISprite>() != null)
                    {
                        maxLength = AccurateDrawCreateGObj.current.DoorMarkingLine1.GetComponent<UISprite>().GetComponent<UIWidget>().width + tmld.curLength;
                    }
                    else
                    {
                        maxLength = tmld.curLength;
                    }
                    LineGreen = UICamera.lastHit.collider.gameObject;
                    AccurateDrawCreateGObj.current.LineGreen();
                }
                // markGUID is taken from the tapped door when one is stored, and is left unset
                // otherwise.
                if (AccurateDrawCreateGObj.current.curTapObj!=null) {
                    tmld.markGUID = AccurateDrawCreateGObj.current.curTapObj.name;
                }
                tmld.changedLength = tmld.curLength;
                tmld.curTapType = 6;
                AccurateDrawCreateGObj.current.curTapMarkingLineData = tmld;
                TapMarkLineToiOSData data = new TapMarkLineToiOSData();
                data.MarginNum = (int)(tmld.curLength * ShareMethods.furnitureScale);
                data.MaxNum = (int)(maxLength * ShareMethods.furnitureScale);
                data.MinNum = 0;
                string jsonStr = JsonConvert.SerializeObject(data);
                CSencesController.Instance.fnTapMarginLine(jsonStr);
            }
            else if (UICamera.lastHit.collider.CompareTag("2DWallMark"))//2D-他物-点击
            {
                // Wall marks are selected and must carry WallMarkData. Their distance lines are
                // displayed except for wall columns and flues.
                ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnTapAction 2DWallMark");
                clearRoomSelectedStatus(null);
                DrawRoomScript.drawRoomScript.ontapGObj = UICamera.lastHit.collider.gameObject;
                DrawLineTo2D.current.setCurDrawLine2DObj(UICamera.lastHit.collider.gameObject, DrawLineTo2D.current.lastTapPos);

                AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.gameObject;
                AccurateDrawCreateGObj.current.curWallMark = UICamera.lastHit.collider.gameObject.transform.GetComponent<WallMarkData>().myWallMark;
                if (AccurateDrawCreateGObj.current.curWallMark.WallMarkType != GaiaDrawingEnginee.Attachment.WallMarkType.WallColumn && AccurateDrawCreateGObj.current.curWallMark.WallMarkType != GaiaDrawingEnginee.Attachment.WallMarkType.Flue) {
                    AccurateDrawCreateGObj.current.display2DWallMarkLine(true);
                }
            }
            else if (UICamera.lastHit.collider.CompareTag("MoveAccurate")) {
                // Move arrows become both the tapped and the drag object. The room selection is
                // not cleared, so the object being moved stays selected.
                AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.transform.gameObject;
                AccurateDrawCreateGObj.current.cur2DDragObj = AccurateDrawCreateGObj.current.curTapObj;
            }
            else {
                // A tap on any other collider drops the current mark data and clears the room
                // selection.
                ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnTapAction else");
                AccurateDrawCreateGObj.current.clearCurMarkData();
                clearRoomSelectedStatus(null);
            }

        }
    }

    /// <summary>
    /// 准确绘制-开始拖拽
    /// </summary>
    public void accurateDrawOnDragBegin(DragGesture gesture)
    {
        // Drag start: a move arrow under the pointer is stored as both tap and drag object, so
        // arrow drags work without a prior tap.
        if (UICamera.lastHit.collider != null && UICamera.lastHit.collider.gameObject.CompareTag("MoveAccurate")) {
            AccurateDrawCreateGObj.current.cur2DDragObj = UICamera.lastHit.collider.gameObject;
            AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.gameObject;
        }
        // Other objects only drag when the hit collider has the same name as the last tapped
        // object. Walls are excluded, so a selected wall is never dragged from here.
        if (UICamera.lastHit.collider != null && AccurateDrawCreateGObj.current.curTapObj != null) {
            if (UICamera.lastHit.collider.name == AccurateDrawCreateGObj.current.curTapObj.name && !UICamera.lastHit.collider.CompareTag("Wall")) {
                AccurateDrawCreateGObj.current.cur2DDragObj = AccurateDrawCreateGObj.current.curTapObj;
                // _2DDragTag records what is being dragged: 1 for doors, windows and yakou (set in
                // the helper below), 2 for floor marks, 3 for comments. isDragFurniture is raised
                // for each of these.
                if (AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("2DDefaultDoorTag") || AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("2DDefaultWinTag") || AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("2DDefaultYaKouTag") || AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("2DDefaultWinLTag")) {
                    ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragBegin door");
                    curDragBeginDoubleFaceAttachment();
                }
                else if (AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("2DFloorMarkTag")) {
                    //地面标记
                    ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragBegin floormark");
                    DrawRoomScript.drawRoomScript.isDragFurniture = true;
                    AccurateDrawCreateGObj.current._2DDragTag = 2;
                }
                else if (AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("BeiZhuAnchorTag") || AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("BeiZhuLabelTag")) {
                    ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragBegin beizhu");
                    DrawRoomScript.drawRoomScript.isDragFurniture = true;
                    AccurateDrawCreateGObj.current._2DDragTag = 3;
                    // A comment drag also looks up its partner object by GUID plus suffix:
                    // dragging the anchor finds the input, and dragging the label finds the
                    // anchor, so both can move together.
                    curDragCommentData = AccurateDrawCreateGObj.current.cur2DDragObj.GetComponent<CommentData>().myComment;
                    if (AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("BeiZhuAnchorTag")) {
                        beiZhuOther = GameObject.Find(curDragCommentData.GUID + "_2DInput");
                    }
                    else if (AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("BeiZhuLabelTag")) {
                        beiZhuOther = GameObject.Find(curDragCommentData.GUID + "_2DAnchor");
                    }
                }
            }

            // After the branches above, an arrow drag starts arrow movement. This applies both to
            // arrows hit directly and to arrows stored by an earlier tap.
            if (UICamera.lastHit.collider != null && AccurateDrawCreateGObj.current.curTapObj != null && AccurateDrawCreateGObj.current.cur2DDragObj != null && AccurateDrawCreateGObj.current.cur2DDragObj.CompareTag("MoveAccurate")) {
                ShareMethods.shareMethods.AddLogStrMessage("accurateDrawOnDragBegin MoveAccurate");
                curDragBeginArrow();
            }
        }
    }

    /// <summary>
    /// Prepares a drag for a double-face attachment by hiding both triangle markers and computing
    /// the range the attachment's centre may slide along its wall. The result is stored in
    /// dragDoubleFaceMinV3 and dragDoubleFaceMaxV3.
    /// </summary>
    private void curDragBeginDoubleFaceAttachment() {
        ShareMethods.shareMethods.AddLogStrMessage("curDragBeginDoubleFaceAttachment begin");
        AccurateDrawCreateGObj.current.RightSanJiaoPrefab.SetActive(false);
        AccurateDrawCreateGObj.current.LeftSanJiaoPrefab.SetActive(false);
        // The entrance door starts a drag only while canMoveDoor is false. Otherwise neither
        // isDragFurniture nor _2DDragTag is set.
        if (AccurateDrawCreateGObj.current.cur2DDragObj.name == "EntranceDoor") {
            ShareMethods.shareMethods.AddLogStrMessage("curDragBeginDoubleFaceAttachment 11");
            if (!AccurateDrawRoom.current.canMoveDoor) {
                DrawRoomScript.drawRoomScript.isDragFurniture = true;
                AccurateDrawCreateGObj.current._2DDragTag = 1;
            }
        }
        else if (AccurateDrawCreateGObj.current.cur2DDragObj.GetComponent<DoubleFaceAttachmentData>() != null) {
            ShareMethods.shareMethods.AddLogStrMessage("curDragBeginDoubleFaceAttachment 22");
            GaiaDrawingEnginee.GaiaWall faceWall = null;
            GaiaDrawingEnginee.GaiaWall backWall = null;
            GaiaDrawingEnginee.Attachment.DoubleFaceAttachment dft = AccurateDrawCreateGObj.current.cur2DDragObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
            // A GUID longer than five characters counts as attached. The face wall, the back wall
            // or both are used, depending on which GUIDs qualify.
            if (dft.AttachedWallFaceGUID != null && dft.AttachedWallFaceGUID.Length > 5 && dft.AttachedWallBackGUID != null && dft.AttachedWallBackGUID.Length > 5) {
                backWall = dft.backWall;
                faceWall = dft.faceWall;
            }
            else if (dft.AttachedWallBackGUID != null && dft.AttachedWallBackGUID.Length > 5) {
                backWall = dft.backWall;
            }
            else if (dft.AttachedWallFaceGUID != null && dft.AttachedWallFaceGUID.Length > 5) {
                faceWall = dft.faceWall;
            }
            ShareMethods.shareMethods.AddLogStrMessage("curDragBeginDoubleFaceAttachment 33");
            // On the face wall the minimum comes from the ending point and the maximum from the
            // starting point. When the neighbouring wall is in line, the range extends to that
            // neighbour's far end.
            if (faceWall!=null) {
                GaiaDrawingEnginee.GaiaWall wallFace = faceWall;
                GaiaDrawingEnginee.GaiaWall wallFace_last = wallFace.GetLastWall();
                GaiaDrawingEnginee.GaiaWall wallFace_next = wallFace.GetNextWall();
                ShareMethods.shareMethods.AddLogStrMessage("curDragBeginDoubleFaceAttachment 33 aa");
                if (wallFace!=null && wallFace.nextWallIsInLine()) {
                    if (wallFace_next != null && wallFace_next.EndingPoint != null) {
                        dragDoubleFaceMinV3 = wallFace_next.EndingPoint.ToVector3();
                    }
                }
                else if (wallFace!=null && wallFace.EndingPoint!=null) {
                    dragDoubleFaceMinV3 = wallFace.EndingPoint.ToVector3();
                }
                ShareMethods.shareMethods.AddLogStrMessage("curDragBeginDoubleFaceAttachment 33 bb");
                if (wallFace!=null && wallFace.lastWallIsInLine()) {
                    if (wallFace_last != null && wallFace_last.StartingPoint != null) {
                        dragDoubleFaceMaxV3 = wallFace_last.StartingPoint.ToVector3();
                    }
                }
                else if (wallFace != null && wallFace.StartingPoint != null) {
                    dragDoubleFaceMaxV3 = wallFace.StartingPoint.ToVector3();
                }
                ShareMethods.shareMethods.AddLogStrMessage("curDragBeginDoubleFaceAttachment 33 cc");
                // Each end is pulled toward the other by half the attachment length, so the whole
                // attachment stays on the wall. Example: ends at x 0 and 3000 with length 900
                // become 450 and 2550.
                dragDoubleFaceMinV3 = Vector3.MoveTowards(dragDoubleFaceMinV3, dragDoubleFaceMaxV3, (float)(dft.Specification.Length / 2));
                dragDoubleFaceMaxV3 = Vector3.MoveTowards(dragDoubleFaceMaxV3, dragDoubleFaceMinV3, (float)(dft.Specification.Length / 2));
                // The vectors are rebuilt with the source z copied into y and z, keeping x.
                dragDoubleFaceMinV3 = new Vector3(dragDoubleFaceMinV3.x, dragDoubleFaceMinV3.z, dragDoubleFaceMinV3.z);
                dragDoubleFaceMaxV3 = new Vector3(dragDoubleFaceMaxV3.x, dragDoubleFaceMaxV3.z, dragDoubleFaceMaxV3.z);
                setCurDragFaceWallRelationWall(faceWall);
            }
            ShareMethods.shareMethods.AddLogStrMessage("curDragBeginDoubleFaceAttachment 44");
            // The back wall runs in the opposite direction, so its minimum uses the starting
            // point. When both walls exist, this block runs last and its range replaces the
            // face-wall range.
            if (backWall!=null) {
                GaiaDrawingEnginee.GaiaWall wallBack = backWall;
                GaiaDrawingEnginee.GaiaWall wallBack_last = wallBack.GetLastWall();
                GaiaDrawingEnginee.GaiaWall wallBack_next = wallBack.GetNextWall();
                if (wallBack.lastWallIsInLine()) {
                    dragDoubleFaceMinV3 = wallBack_last.StartingPoint.ToVector3();
                }
                else {
                    dragDoubleFaceMinV3 = wallBack.StartingPoint.ToVector3();
                }
                if (wallBack.nextWallIsInLine()) {
                    dragDoubleFaceMaxV3 = wallBack_next.EndingPoint.ToVector3();
                }
                else {
                    dragDoubleFaceMaxV3 = wallBack.EndingPoint.ToVector3();
                }
                dragDoubleFaceMinV3 = Vector3.MoveTowards(dragDoubleFaceMinV3, dragDoubleFaceMaxV3, (float)(dft.Specification.Length / 2));
                dragDoubleFaceMaxV3 = Vector3.MoveTowards(dragDoubleFaceMaxV3, dragDoubleFaceMinV3, (float)(dft.Specification.Length / 2));
                dragDoubleFaceMinV3 = new Vector3(dragDoubleFaceMinV3.x, dragDoubleFaceMinV3.z, dragDoubleFaceMinV3.z);
                dragDoubleFaceMaxV3 = new Vector3(dragDoubleFaceMaxV3.x, dragDoubleFaceMaxV3.z, dragDoubleFaceMaxV3.z);
                setCurDragBackWallRelationWall(backWall);
            }

            // Any attachment with DoubleFaceAttachmentData reaches this point, and is marked as a
            // furniture drag of type 1.
            DrawRoomScript.drawRoomScript.isDragFurniture = true;
            AccurateDrawCreateGObj.current._2DDragTag = 1;
        }
    }
}
