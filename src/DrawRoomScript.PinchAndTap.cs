/*
 * Handles pinch zoom and tap input for the 2D drawing canvas. A pinch changes curScaleSize step by
 * step within the platform minimum and maximum and shows the new value on the scale slider panel.
 * It then checks the canvas against the background bounds in isOutBGBorder and, if the canvas is
 * inside them, calls setCurHouseAnParentScale. That method scales houseAnParent and scales labels,
 * points and closing buttons by the reciprocal, so they keep a steady on-screen size. A tap passes
 * through OnTap, a chain of early returns for blocking states, and is then handled as drawing a
 * room, drawing a rectangular room or selecting. On desktop, a tap made during a drag is replayed
 * after the frame by waitDragEnd, which sets isWaitDragEnd so the replay gets past the double-tap
 * filter.
 */
using DORBERIX;
using DilitechUnityShare;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Windows.Forms;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using Debug = UnityEngine.Debug;
using UnityEngine.UI;

public partial class DrawRoomScript : MonoBehaviour
{
    /// <summary>
    ///Deal with extreme zooming in Pinch operation.
    /// </summary>
    /// <param name="gesture"></param>
    private void MyOnPinchMove(PinchGesture gesture)
    {

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyOnPinchMove start ");
        // Pinching is ignored while a product group is being assembled. On phones it is also
        // ignored while the tip panel's slider tip is shown. The panel lookup can return null, so
        // it is checked before SliderDrawTip is read.
        if (ShareMethods.shareMethods.isAddProductGroup)
        {
            return;
        }
        else
        {
            if (ShareMethods.curDeviceType == MyDeviceType.Android || ShareMethods.curDeviceType == MyDeviceType.iPhone)
            {
                if (MobileUIManager.GetWindow<MobileTipPanel>() != null)
                {
                    if (MobileUIManager.GetWindow<MobileTipPanel>().SliderDrawTip.activeSelf)
                    {
                        return;
                    }
                }
            }
        }
        // The step is one eighth of the current scale, so each pinch event changes the scale by
        // 12.5% of its present value. For example, 0.8 gives a step of 0.1, which zooms in to 0.9
        // or out to 0.7. Steps shrink as the view zooms out.
        scaleChangeNum = curScaleSize / 8f;
        // Is zoom in gesture?
        if (gesture.Delta > 0)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyOnPinchMove 1 ");
            // Zooming in never goes past maxScaleSize. If one more step would reach or pass it,
            // the scale is set exactly to the maximum.
            if (curScaleSize + scaleChangeNum >= PlatformDefaultValue.maxScaleSize)
            {
                curScaleSize = PlatformDefaultValue.maxScaleSize;
            }
            else
            {
                curScaleSize = curScaleSize + scaleChangeNum;
            }
        }
        else
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyOnPinchMove 2 ");
            // Zooming out is clamped the same way at minScaleSize. Reaching the minimum exactly
            // also snaps to it.
            if (curScaleSize - scaleChangeNum <= PlatformDefaultValue.minScaleSize)
            {
                curScaleSize = PlatformDefaultValue.minScaleSize;
            }
            else
            {
                curScaleSize = curScaleSize - scaleChangeNum;
            }
        }



        // Keeps the scale slider panel in step with the pinch by passing the new value together
        // with both limits.
        UIBaseManger.GetWindow<SetCameraScalePanel>().SetInitValue(curScaleSize, PlatformDefaultValue.minScaleSize, PlatformDefaultValue.maxScaleSize);

        // The field keeps this one-tenth value after the method returns. Within this method it is
        // not read again.
        scaleChangeNum = curScaleSize / 10f;
        // With isMove false, the bound check only reports and does not move the canvas. If the
        // canvas lies outside, curScaleSize and the slider already hold the new value, but
        // houseAnParent keeps its previous localScale until setCurHouseAnParentScale is next
        // called.
        if (!isOutBGBorder(curScaleSize, false))
        {
            return;
        }
        setCurHouseAnParentScale();

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyOnPinchMove end ");
    }

    /// <summary>
    /// Need to do much, zoom wall, point, label and etc see the codes.
    /// </summary>
    public void setCurHouseAnParentScale()
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setCurHouseAnParentScale start ");
        // Applies the same scale on all three axes.
        houseAnParent.localScale = new Vector3(curScaleSize, curScaleSize, curScaleSize);
        // The background anchor copies both the position and the scale of the house parent, so the
        // background stays lined up with the drawing.
        BGanchor.transform.position = houseAnParent.position;
        BGanchor.transform.localScale = houseAnParent.localScale;
        // The reciprocal cancels the parent scale for child labels. At a house scale of 2,
        // iniScale is 0.5, so a label under the parent keeps unit size on screen.
        float iniScale = 1f / houseAnParent.localScale.x;
        // The reciprocal is also kept in the numScale field, so it outlasts this call.
        numScale = iniScale;
        for (int i = 0; i < GlobalObject.lines.transform.childCount; i++)
        {
            // wall labels, room labels, door/window labels
            GameObject childGObj = GlobalObject.lines.transform.GetChild(i).gameObject;
            // Children named as choose-state markers are left untouched, and so are inactive
            // children.
            if (childGObj.name == "wall_choosestate")
            {
                continue;
            }
            if (!childGObj.activeSelf)
            {
                continue;
            }
            if (childGObj.name == "ChooesWallState")
            {
                continue;
            }
            // The wall selection alert gets a negative y scale, so it is shown mirrored vertically
            // at the counter-scaled size.
            if (childGObj.name == "WallSelectAlertGObj(Clone)")
            {
                childGObj.transform.localScale = new Vector3(iniScale, -iniScale, iniScale);
                continue;
            }
            // Every other active child is expected to have a Sprite_B child that holds a UILabel.
            UILabel lab = childGObj.transform.Find("Sprite_B").GetComponentInChildren<UILabel>();
            // Only the size changes; the sign of the y scale is kept. A label at y -0.5 with a new
            // iniScale of 0.25 becomes (0.25, -0.25, 0.25), so a flipped label stays flipped.
            if (lab.transform.localScale.y < 0)
            {
                lab.transform.localScale = new Vector3(iniScale, -iniScale, iniScale);
            }
            else
            {
                lab.transform.localScale = new Vector3(iniScale, iniScale, iniScale);
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setCurHouseAnParentScale 1 ");
        // A second pass reaches wall labels through the room data. Null rooms and rooms with
        // DeleteStatus 1 are skipped, as are wall GUIDs that resolve to no data or no GameObject.
        // Here the y scale is always set positive.
        List<RoomDto> curRoomList = ShareMethods.currentProgramData.RoomList;
        foreach (RoomDto tempDto in curRoomList)
        {
            if (tempDto == null || tempDto.DeleteStatus == 1)
            {
                continue;
            }
            List<string> wallGUIDList = tempDto.WallGUIDList;
            foreach (string wallGUID in wallGUIDList)
            {
                RoomWallDto tempWall = ShareMethods.GetWallDataByGUID(wallGUID);
                if (tempWall == null)
                {
                    continue;
                }
                GameObject wallGObj = ShareMethods.GetWallGObj(tempWall);
                if (wallGObj != null)
                {
                    GameObject labelGO = wallGObj.transform.Find("Sprite_B").gameObject;
                    labelGO.GetComponentInChildren<UILabel>().transform.localScale = new Vector3(iniScale, iniScale, iniScale);
                }
            }
        }

        // Passing null for both arguments makes set2DPointScale rescale every Point or
        // DragingPoint child under GlobalObject.points.
        set2DPointScale(null, null);

        setBiHeBtnScale();

        // After the labels, wall geometry, door walls and the wall-within display are refreshed
        // for the new scale by their own controllers.
        DrawLineTo2D.current.refreshWallSize(Vector2.zero, true);
        DrawLineTo2D.current.refreshDoorWallSize();
        WallWithinController.current.setWallWithinDisplayScale(curScaleSize, null);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("setCurHouseAnParentScale end ");
        // The CAD parent receives curScaleSize itself, not the reciprocal. This happens after the
        // end log entry.
        CADParentGObj.changeSize(curScaleSize);

    }


    /// <summary>
    /// Scales only the children of ClosingButton2DParent tagged ClosingBtn by the reciprocal of the
    /// house parent's x scale. Other children keep their scale.
    /// </summary>
    public void setBiHeBtnScale()
    {
        float iniScale = 1f / houseAnParent.localScale.x;
        for (int i = 0; i < CustomDrawCreateObj.instance.ClosingButton2DParent.transform.childCount; i++)
        {
            GameObject childGObj = CustomDrawCreateObj.instance.ClosingButton2DParent.transform.GetChild(i).gameObject;
            if (childGObj.CompareTag("ClosingBtn"))
            {
                childGObj.transform.localScale = new Vector3(iniScale, iniScale, iniScale);
            }
        }

    }
    /// <summary>
    /// Scales 2D point markers by the reciprocal of the house scale. A non-null pointGobj is always
    /// scaled. A non-null gObjs limits the list pass to those objects and skips null entries. When
    /// gObjs is null, every child of GlobalObject.points tagged Point or DragingPoint is scaled
    /// instead.
    /// </summary>
    public void set2DPointScale(List<GameObject> gObjs, GameObject pointGobj)
    {
        float iniScale = 1f / houseAnParent.localScale.x;

        if (GlobalObject.pointChooseState.activeSelf)
        {
            // The point choose-state marker is rescaled only while it is active and iniScale is at
            // least 0.3, which means a house scale of about 3.33 or less. At scale 4, iniScale is
            // 0.25 and the marker keeps its last scale.
            if (iniScale >= 0.3f)
            {
                GlobalObject.pointChooseState.transform.localScale = new Vector3(iniScale, iniScale, iniScale);
            }
        }

        if (pointGobj != null)
        {
            pointGobj.transform.localScale = new Vector3(iniScale, iniScale, iniScale);
        }
        if (gObjs != null)
        {

            for (int i = 0; i < gObjs.Count; i++)
            {
                GameObject gObj = gObjs[i];
                if (gObj != null)
                {
                    gObj.transform.localScale = new Vector3(iniScale, iniScale, iniScale);
                }
            }
        }
        else
        {
            for (int i = 0; i < GlobalObject.points.transform.childCount; i++)
            {
                GameObject childGObj = GlobalObject.points.transform.GetChild(i).gameObject;
                if (childGObj != null)
                {
                    if (childGObj.CompareTag("Point") || childGObj.CompareTag("DragingPoint"))
                    {
                        childGObj.transform.localScale = new Vector3(iniScale, iniScale, iniScale);
                    }

                }

            }
        }
    }



    /// <summary>
    /// Check whether it is out of canvas bound or not
    /// </summary>
    /// <param name="cScaleSize"></param>
    /// <param name="isMove">Only canvas move need this parameter</param>
    /// <returns></returns>
    public bool isOutBGBorder(float cScaleSize, bool isMove = false)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("isOutBGBorder start ");

        // The bounds grow linearly with how far cScaleSize lies above the minimum. At the minimum,
        // x must stay within -6000 to 6500. At the minimum plus 0.1, RightX is 11013.5 and LeftX
        // is -10500. UpY works as the lower y limit and DownY as the upper one.
        float RightX = (cScaleSize - PlatformDefaultValue.minScaleSize) * 45135f + 6500f;
        float LeftX = (cScaleSize - PlatformDefaultValue.minScaleSize) * -45000f + -6000f;
        float UpY = (cScaleSize - PlatformDefaultValue.minScaleSize) * -45000f + -6000f;
        float DownY = (cScaleSize - PlatformDefaultValue.minScaleSize) * 45135f + 6500f;

        // The limits are checked in the order right, left, down, up, and the first one crossed
        // returns false, so at most one axis is corrected per call. An x equal to LeftX counts as
        // inside; a value equal to any of the other three limits counts as outside.
        if (houseParent.transform.localPosition.x >= RightX)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("isOutBGBorder 1 ");
            // When isMove is set, the position is pulled 100 units back inside the crossed limit,
            // and the other axis and z are kept. The pinch path passes false, so it only gets the
            // result.
            if (isMove)
            {
                houseParent.transform.localPosition = new Vector3(RightX - 100f, houseParent.transform.localPosition.y, houseParent.transform.localPosition.z);
            }
            return false;
        }
        if (houseParent.transform.localPosition.x < LeftX)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("isOutBGBorder 2 ");
            if (isMove)
            {
                houseParent.transform.localPosition = new Vector3(LeftX + 100f, houseParent.transform.localPosition.y, houseParent.transform.localPosition.z);
            }
            return false;
        }
        if (houseParent.transform.localPosition.y >= DownY)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("isOutBGBorder 3 ");
            if (isMove)
            {
                houseParent.transform.localPosition = new Vector3(houseParent.transform.localPosition.x, DownY - 100f, houseParent.transform.localPosition.z);
            }
            return false;
        }
        if (houseParent.transform.localPosition.y <= UpY)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("isOutBGBorder 4 ");
            if (isMove)
            {
                houseParent.transform.localPosition = new Vector3(houseParent.transform.localPosition.x, UpY + 100f, houseParent.transform.localPosition.z);
            }
            return false;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("isOutBGBorder end ");
        // True means houseParent lies within all four limits for this scale. The pinch path
        // applies the new scale only in that case.
        return true;
    }


    /// <summary>
    /// Returns the chosen point's BoxCollider to the default pointBoxSize footprint with a depth of
    /// 15. It also moves the point choose-state marker out to x 100000, far off the canvas. Nothing
    /// happens when there is no chosen point or it has no BoxCollider. currentChoosePoint itself is
    /// left set.
    /// </summary>
    public void clearCurChosePoint()
    {
        if (currentChoosePoint != null)
        {
            BoxCollider cBox = currentChoosePoint.GetComponent<BoxCollider>();
            if (cBox != null)
            {
                cBox.size = new Vector3(PlatformDefaultValue.pointBoxSize, PlatformDefaultValue.pointBoxSize, 15f);
                GlobalObject.pointChooseState.transform.localPosition = new Vector3(100000f, 0f, 0f);
            }
        }
    }

    

    /// <summary>
    /// Deselects the current wall. It restores the wall's colours and its BOX collider, hides the
    /// wall choose-state marker and finally clears currentChooseWall. It returns at once if no wall
    /// is chosen.
    /// </summary>
    public void clearCurChooseWall()
    {
        ShareMethods.shareMethods.AddLogStrMessage("clearCurChooseWall start ");
        if (currentChooseWall == null)
        {
            return;
        }
        // Walls related to the selection are cleared first, before any colours change.
        WallCenterLineDrawScript.current.clearRealtionAthenaWalls();
        // Colours depend on two settings. Under ProviderVersion 2, the material gets
        // defaulttWallColor_2D and the UITexture gets facsimileWallColor in facsimile state or
        // defaultWallColor otherwise. Under any other version, only the material is set, to
        // defaultWallColor, and the UITexture is left as it is.
        if (facsimileState)
        {
            ShareMethods.shareMethods.AddLogStrMessage("clearCurChooseWall 1 ");
            if (ShareMethods.currentProgramData.ProviderVersion == 2)
            {
                if ((currentChooseWall != null) && (currentChooseWall.GetComponent<UITexture>() != null))
                {
                    currentChooseWall.GetComponent<UITexture>().color = facsimileWallColor;
                }
                if ((currentChooseWall != null) && (currentChooseWall.GetComponent<Renderer>() != null) &&
                   (currentChooseWall.GetComponent<Renderer>().material != null))
                {
                    currentChooseWall.GetComponent<Renderer>().material.color = defaulttWallColor_2D;
                }
            }
            else
            {
                if ((currentChooseWall != null) && (currentChooseWall.GetComponent<Renderer>() != null) &&
                   (currentChooseWall.GetComponent<Renderer>().material != null))
                {
                    currentChooseWall.GetComponent<Renderer>().material.color = defaultWallColor;
                }
            }
        }
        else
        {
            if (ShareMethods.currentProgramData.ProviderVersion == 2)
            {
                ShareMethods.shareMethods.AddLogStrMessage("clearCurChooseWall 2 ");
                if ((currentChooseWall != null) && (currentChooseWall.GetComponent<UITexture>() != null))
                {
                    currentChooseWall.GetComponent<UITexture>().color = defaultWallColor;
                }
                if ((currentChooseWall != null) && (currentChooseWall.GetComponent<Renderer>() != null) &&
                   (currentChooseWall.GetComponent<Renderer>().material != null))
                {
                    currentChooseWall.GetComponent<Renderer>().material.color = defaulttWallColor_2D;
                }
            }
            else
            {
                if ((currentChooseWall != null) && (currentChooseWall.GetComponent<Renderer>() != null) &&
                   (currentChooseWall.GetComponent<Renderer>().material != null))
                {
                    currentChooseWall.GetComponent<Renderer>().material.color = defaultWallColor;
                }
            }
        }


        // The BOX child is tagged back to Wall and its collider is resized. The wall GameObject's
        // name is used as the GUID for the data lookup. The collider keeps its x size and z
        // becomes 0.
        GameObject itemBOX = ShareMethods.GetSubGameObjectBySubName(currentChooseWall, "BOX");
        if ((itemBOX != null) && (itemBOX.GetComponent<BoxCollider>() != null))
        {
            itemBOX.tag = "Wall";
            ShareMethods.shareMethods.AddLogStrMessage("clearCurChooseWall 3 ");
            BoxCollider itemCollider = itemBOX.GetComponent<BoxCollider>();
            if (itemCollider != null)
            {
                RoomWallDto tempWall = ShareMethods.GetWallDataByGUID(currentChooseWall.name);
                if (tempWall != null)
                {

                    // The collider's y size becomes twice the wall thickness, so a thickness of 12
                    // gives 24.
                    itemCollider.size = new Vector3(itemCollider.size.x, (float)tempWall.thickness * 2f, 0f);
                }
                else
                {
                    // Without wall data, the collider height falls back to wallLabelHeight.
                    itemCollider.size = new Vector3(itemCollider.size.x, PlatformDefaultValue.wallLabelHeight, 0f);
                }
            }
            // The wall marker is moved off canvas only when a BOX child with a collider was found.
            if (GlobalObject.wallChooseState != null)
            {
                GlobalObject.wallChooseState.transform.localPosition = new Vector3(100000f, 0f, 0f);
            }
        }
        // The reference is cleared in every case that gets past the first null check, even when no
        // BOX child exists.
        currentChooseWall = null;
        ShareMethods.shareMethods.AddLogStrMessage("clearCurChooseWall end ");
    }


    IEnumerator waitDragEnd(TapGesture gesture)
    {
        // Waits until the current frame has finished rendering, so drag and canvas-move flags set
        // in that frame are settled before the tap is judged.
        yield return new WaitForEndOfFrame();

        // The original OnTap call already stored this tap's time and position before it deferred.
        // Without this flag, the replay would fall inside the 0.25 s same-spot window and be
        // dropped as a repeat tap.
        isWaitDragEnd = true;

        // The tap is replayed only if the drag or canvas move has ended by now. Otherwise it is
        // discarded.
        if(!isMoveCanvas && !isBeginDrag)
        {
            OnTap(gesture);
        }

        // Reset right after the synchronous replay, so later taps are filtered normally again.
        isWaitDragEnd = false;
    }

    private void OnTap(TapGesture gesture)
    {

        // Taps are ignored while the single-model view is displayed.
        if (myMobelSingleModelUIScript != null && myMobelSingleModelUIScript.displayMyView)
        {
            return;
        }
        // Unscaled real time is used, so the double-tap window does not depend on Time.timeScale.
        tapTime = Time.realtimeSinceStartup;
        if (!isWaitDragEnd)
        {
            // A tap within 0.25 s and within tapPointDistanceNum of the last one is dropped, but
            // it still updates the stored time and position. Same-spot taps at 0.0, 0.2 and 0.4 s
            // therefore yield only the first, because each gap is 0.2 s.
            if (tapTime - lastTapTime < 0.25f && Vector2.Distance(LastTapgesture, gesture.Position) < ShareMethods.tapPointDistanceNum)
            {
                LastTapgesture = gesture.Position;
                lastTapTime = tapTime;
                return;
            }
        }
        LastTapgesture = gesture.Position;
        lastTapTime = tapTime;
        // On iPad, taps are ignored while the DrawWay state is on.
        if (ShareMethods.curDeviceType == MyDeviceType.iPad)
        {
            if (HouseUIManger.Instance.DrawWay.State)
            {
                return;
            }
        }
        // Taps are also ignored while cHouse3D.quanJingObj is active, during mouse-wheel
        // scrolling, and when the click landed on UGUI.
        if (cHouse3D.quanJingObj.activeSelf)
        {
            return;
        }
        if (isMouseScrollWhell)
        {
            return;
        }
        if (PanelManger.IsClickOnUGUI)
        {
            return;
        }

        // Any tap that gets this far clears the LoadingBox2D reference.
        if (DrawLineTo2D.current.LoadingBox2D != null)
        {
            DrawLineTo2D.current.LoadingBox2D = null;
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap start ");
        // Further blocking states: forced wall-length entry, fast loading, a paused Unity and the
        // start of facsimile scanning.
        if (AccurateDrawShareMathods.current.isForceSetwalllength)
        {
            return;
        }
        ShareMethods.shareMethods.AddLogStrMessage("OnTap isDrawRoom 1111");

        if (FastLoadShowRoom.current.isFastLoad)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 1 ");
        if (ShareMethods.shareMethods.isPauseUnity || isBeginFacsimileScanning)
        {
            return;
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 2 ");
        // A long press consumes the next tap: the flag is reset and that tap does nothing else.
        if (curIsLongPress)
        {
            curIsLongPress = false;
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 3 ");
        // In group-adding mode, the tap position goes only to onTapAddProductToGroup.
        if (ShareMethods.shareMethods.isAddProductGroup)
        {
            DrawLineTo2D.current.onTapAddProductToGroup(gesture.Position);
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 4 ");
        // A tap with two or more fingers during a pinch is ignored, and so is any tap in 3D mode.
        if ((isPinch && gesture.Fingers.Count >= 2) || ShareMethods.is3D)
        {
            return;
        }

        // On Windows and MacOS a tap during a drag or canvas move is retried after the frame ends;
        // the current call stops here and leaves the tap to that retry.
        if(isMoveCanvas || isBeginDrag) // apple need this
        {
            // On all other devices the tap goes on at once, even during a drag.
            if(ShareMethods.curDeviceType == MyDeviceType.Windows || ShareMethods.curDeviceType == MyDeviceType.MacOS)
            {
                StartCoroutine(waitDragEnd(gesture));
                return;
            }
        }

        // A tap right after a margin line was selected only clears that selection flag.
        if (FurnitureMarginLine.Instance.isSelectMargineLine)
        {
            FurnitureMarginLine.Instance.isSelectMargineLine = false;
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 5 ");
        // The close-UI call with "2" runs only outside facsimile start, group adding and
        // cloud-light setup. It also needs an iPad or desktop device, or a mode other than room
        // drawing.
        if (!facsimileStart && !ShareMethods.shareMethods.isAddProductGroup && !CHouse3D.cHouse3D.isSetCloudLight)
        {

            if (ShareMethods.curDeviceType == MyDeviceType.iPad ||
                ShareMethods.curDeviceType == MyDeviceType.Windows ||
                ShareMethods.curDeviceType == MyDeviceType.MacOS ||
                 !isDrawRoom)
            {
                if (UICamera.lastHit.collider != null)
                {
                    // The close-UI call is skipped for these hits: a non-LinePrefab collider under
                    // a MargineLine grandparent, a LinePrefab outside one, on phones a Point- or
                    // Wall-tagged collider, and on phones a Floor while the 2D/3D lock is on.
                    // Tag.Contains also matches DragingPoint. The collider's transform is expected
                    // to have a parent.
                    if (!((UICamera.lastHit.collider.transform.parent.parent != null &&
                        UICamera.lastHit.collider.transform.parent.parent.name.Equals("MargineLine") &&
                        !UICamera.lastHit.collider.CompareTag("LinePrefab")) ||
                        (UICamera.lastHit.collider.CompareTag("LinePrefab") &&
                        !(UICamera.lastHit.collider.transform.parent.parent != null && UICamera.lastHit.collider.transform.parent.parent.name.Equals("MargineLine"))) ||
                        ((UICamera.lastHit.collider.transform.tag.Contains("Point") ||
                        UICamera.lastHit.collider.transform.tag.Contains("Wall")) && (ShareMethods.curDeviceType

                       == MyDeviceType.Android || ShareMethods.curDeviceType == MyDeviceType.iPhone)) || (CSencesController.Instance.IsLock2Dand3D &&
                       UICamera.lastHit.collider.CompareTag("Floor") && (ShareMethods.curDeviceType

                       == MyDeviceType.Android || ShareMethods.curDeviceType == MyDeviceType.iPhone))))
                    {
                        CSencesController.Instance.fnTwoClickCloseIOSUI("2");
                    }
                }
                else
                {
                    // A tap that hit no collider always gets the close-UI call here.
                    CSencesController.Instance.fnTwoClickCloseIOSUI("2");
                }
            }
        }



        ShareMethods.shareMethods.AddLogStrMessage("OnTap isDrawRoom 2222");

        // During cloud-light setup, a tap only clears ontapGObj and nothing else happens.
        if (CHouse3D.cHouse3D.isSetCloudLight)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 6 ");
            ontapGObj = null;

        }
        else
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 7 ");
            // ontapGObj is kept when the hit is a MarkingLine, ChangeWallLabel, 2DWallLock or
            // something under MargineLine. It is also kept on phones while drawing a room that
            // already has a DrawRoom.lastPoint. Otherwise it is cleared.
            if (!(UICamera.lastHit.collider != null &&
                            (UICamera.lastHit.collider.CompareTag("MarkingLine") ||
                            UICamera.lastHit.collider.CompareTag("ChangeWallLabel") || UICamera.lastHit.collider.CompareTag("2DWallLock") ||
                             (UICamera.lastHit.collider.transform.parent.parent != null &&
                            UICamera.lastHit.collider.transform.parent.parent.name.Equals("MargineLine")))))
            {
                if (!isDrawRoom || !(ShareMethods.curDeviceType == MyDeviceType.iPhone || ShareMethods.curDeviceType == MyDeviceType.Android) ||
                DORBERIX.DrawRoom.lastPoint == null)
                {
                    ontapGObj = null;
                }
            }

            // The chosen wall is deselected unless the tap hit its ChangeWallLabel or 2DWallLock,
            // which act on that wall.
            if (currentChooseWall != null)
            {
                if (!(UICamera.lastHit.collider != null &&
                            (UICamera.lastHit.collider.CompareTag("ChangeWallLabel") || UICamera.lastHit.collider.CompareTag("2DWallLock"))))
                {
                    ShareMethods.shareMethods.AddLogStrMessage("OnTap isDrawRoom currentChooseWall != null");
                    clearCurChooseWall();
                }
            }
            // From here a tap is handled in one of three modes: free room drawing, rectangle room
            // drawing, or selection.
            if (isDrawRoom)
            {
                // No points are placed while an undo or redo is in progress.
                if (!CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.isBeginUndoOrRedo)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("OnTap isDrawRoom");
                    // ProviderVersion 2 hands all point placement to the accurate-drawing handler.
                    if (ShareMethods.currentProgramData.ProviderVersion == 2)
                    {
                        AccurateDrawShareMathods.current.OnTapDrawRoomPoint(gesture);
                    }
                    else
                    {
                        if (MobileGuid.IsMobileGuid)
                        {
                            // In guide mode, only a hit on a StepPoint or ClosingBtn advances the
                            // guide. The point is then placed at MobileGuid.SimlatePoint instead
                            // of at the tap.
                            if (UICamera.lastHit.collider != null && (UICamera.lastHit.collider.name.Contains("StepPoint") || UICamera.lastHit.collider.CompareTag("ClosingBtn")))
                            {
                                MobileGuid.mobileguid.nextStep();
                                WallCenterLineDrawScript.current.OnTapDrawRoomPoint(MobileGuid.SimlatePoint, false, false, false);
                            }
                        }
                        else
                        {
                            if (ShareMethods.curDeviceType == MyDeviceType.Windows)
                            {
                                // On Windows, the point goes where followMouseGObj is, projected
                                // to screen space, not at the raw gesture position.
                                WallCenterLineDrawScript.current.OnTapDrawRoomPoint(UICamera.mainCamera.WorldToScreenPoint(followMouseGObj.transform.position), false, false, false);
                            }
                            else if (ShareMethods.curDeviceType == MyDeviceType.iPad)
                            {
                                WallCenterLineDrawScript.current.OnTapDrawRoomPoint(gesture.Position, false, false, false);
                            }
                            else
                            {
                                // A tap on nothing is treated like a tap on anything other than a
                                // dragging point.
                                if (UICamera.lastHit.collider != null && UICamera.lastHit.collider.CompareTag("DragingPoint"))
                                {
                                    // This branch handles Android, iPhone and MacOS. On MacOS a
                                    // DragingPoint hit does nothing. On phones, OnTapPoint runs
                                    // only when that point's AthenaPoint allows
                                    // canDeleteCenterPoint.
                                    if (ShareMethods.curDeviceType == MyDeviceType.Android || ShareMethods.curDeviceType == MyDeviceType.iPhone)
                                    {
                                        AthenaPoint tempAthenaPoint = AthenaPoint.getAthenaPointByGUID(UICamera.lastHit.collider.gameObject.name);
                                        if (tempAthenaPoint != null)
                                        {
                                            if (tempAthenaPoint.canDeleteCenterPoint())
                                            {
                                                WallCenterLineDrawScript.current.clearRealtionAthenaWalls();
                                                WallCenterLineDrawScript.current.OnTapPoint(UICamera.lastHit.collider.gameObject, null);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    WallCenterLineDrawScript.current.OnTapIsClosing();
                                }
                                // A ChangeWallLabel hit also runs the wall-or-point handling after
                                // the closing check.
                                if (UICamera.lastHit.collider != null)
                                {
                                    if (UICamera.lastHit.collider.tag == "ChangeWallLabel")
                                    {
                                        WallCenterLineDrawScript.current.OnTapWallOrPoint();
                                    }
                                }
                            }
                        }
                    }

                    // The drawing help message is not refreshed while the mobile guide runs.
                    if (!MobileGuid.IsMobileGuid)
                    {
                        setDrawWallHelpMessage();
                    }
                }
            }
            else if (isDrawRectRoom)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 8 ");
                if (WallCenterLineDrawScript.current.isProhibitGesture())
                {
                    return;
                }
                ShareMethods.shareMethods.AddLogStrMessage("OnTap isDrawRectRoom");

                // A tap ends the rectangle room only when it is not a left mouse click and the
                // platform is not iOS. The help message is refreshed either way.
                if (!isMouseLeftBtnClick && !ShareMethods.CheckPlatformIsiOS())
                {
                    EndRectDrawRoom();
                }
                setDrawWallHelpMessage();
            }
            else
            {
                // Selection mode: any chosen point is reset first.
                if (currentChoosePoint != null)
                {
                    clearCurChosePoint();
                    ShareMethods.shareMethods.AddLogStrMessage("OnTap currentChoosePoint != null");
                }

                // The hit is a room floor when the collider name contains _myFloor. On phones it
                // is handled only when the top button panel is missing or has no open type.
                if (UICamera.lastHit.collider != null && UICamera.lastHit.collider.name.Contains("_myFloor"))
                {
                    if ((!(ShareMethods.curDeviceType == MyDeviceType.iPhone || ShareMethods.curDeviceType == MyDeviceType.Android)) || ((MobileUIManager.GetWindow<MobileTopBtnPanel>() == null) || (MobileUIManager.GetWindow<MobileTopBtnPanel>().CurrentOpenType == OpenType.None)))
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("OnTap Contains(_myFloor)");
                        DrawLineTo2D.current.clearCurDrawLine2DProduct();
                        // ProviderVersion 1 uses the wall-centre-line floor handler. Other
                        // versions mark the room as selected and keep the floor as the current 2D
                        // product object.
                        if (ShareMethods.currentProgramData.ProviderVersion == 1)
                        {
                            WallCenterLineDrawScript.current.OnTapRoomFloor(UICamera.lastHit.collider.name);
                        }
                        else
                        {
                            AccurateDrawShareMathods.current.setRoomSelectedStatus(UICamera.lastHit.collider.name);
                            DrawLineTo2D.current.currentDrawLine2DProductObj = UICamera.lastHit.collider.gameObject;
                        }
                        if (ShareMethods.curDeviceType != MyDeviceType.iPad && ShareMethods.curDeviceType != MyDeviceType.MacOS && ShareMethods.curDeviceType != MyDeviceType.Windows)
                        {
                            mobilePhoneTapAction(gesture);
                        }
                    }
                }
                else
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 11 ");
                    // This branch tests ProviderType, not ProviderVersion. Type 2 sends the tap to
                    // the accurate-drawing handler.
                    if (ShareMethods.currentProgramData.ProviderType == 2)
                    {
                        AccurateDrawShareMathods.current.accurateDrawOnTapAction();
                    }
                    else
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 12 ");
                        if (WallCenterLineDrawScript.current.isProhibitGesture())
                        {
                            return;
                        }
                        // Any hit except littleMapTexture deselects the room and clears the
                        // clicked room GUID. It then retargets the 3D camera on all points with
                        // 2800. A tap that hits nothing skips this step.
                        if (UICamera.lastHit.collider != null && !UICamera.lastHit.collider.name.Contains("littleMapTexture"))
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("OnTap ! UICamera.lastHit.collider.name.Contains(littleMapTexture)");
                            UnselectedRoom();
                            currentChooseFloor = null;
                            ShareMethods.currentClickRoomGUID = "";
                            cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList, 2800);

                            RoomDto liveRoom = null;
                            // Counts live rooms, stopping at two. Exactly one sends that room's
                            // type, style and AI id. Otherwise "-1" values are sent. With three
                            // rooms of which one is deleted, the count reaches 2, the loop breaks
                            // and "-1" is reported.
                            int roomCun = 0;
                            foreach (RoomDto roomT in ShareMethods.currentProgramData.RoomList)
                            {
                                if (roomT == null)
                                {
                                    continue;
                                }
                                if (roomT.DeleteStatus == 1)
                                {
                                    continue;
                                }
                                liveRoom = roomT;
                                roomCun++;
                                if (roomCun > 1)
                                {
                                    break;
                                }
                            }
                            if (roomCun == 1 && liveRoom != null)
                            {
                                string json = JsonConvert.SerializeObject(new OntapRoomJson() { RoomType = liveRoom.romeTypeCode, StyleID = liveRoom.roomStyleID + "", AIRoomID = liveRoom.AIRoomID });
                                CSencesController.Instance.returnRoomStyleAndTypeID3DTOIOS(json);
                            }
                            else
                            {
                                string json = JsonConvert.SerializeObject(new OntapRoomJson() { RoomType = "-1", StyleID = -1 + "", AIRoomID = null });
                                CSencesController.Instance.returnRoomStyleAndTypeID3DTOIOS(json);
                            }
                            ShareMethods.shareMethods.AddLogStrMessage("OnTap ! UICamera.lastHit.collider.name.Contains(littleMapTexture) end");
                        }

                        // While 2D and 3D are locked, door, window, furniture and wall handling
                        // are skipped.
                        if (CSencesController.Instance.IsLock2Dand3D)
                        {
                            return;
                        }
                        WallCenterLineDrawScript.current.OnTapDoorWinOrFurniture(gesture.Position);

                        // Wall and point taps are handled only when lockWallAndPoint is off and
                        // basicsProviderType is 1.
                        if (!lockWallAndPoint && ShareMethods.currentProgramData.basicsProviderType == 1)
                        {
                            WallCenterLineDrawScript.current.OnTapWallOrPoint();
                        }
                    }
                    // On phones, the non-floor path also runs the shared phone tap action unless
                    // the top panel is in DrawWall mode. The returns above can skip this.
                    if (ShareMethods.curDeviceType != MyDeviceType.iPad && ShareMethods.curDeviceType != MyDeviceType.Windows && ShareMethods.curDeviceType != MyDeviceType.MacOS)
                    {
                        if ((MobileUIManager.GetWindow<MobileTopBtnPanel>() == null) || (MobileUIManager.GetWindow<MobileTopBtnPanel>().getOpenType() != OpenType.DrawWall))
                        {
                            mobilePhoneTapAction(gesture);
                        }
                    }
                }

                // Pending rectangle-room points are finalised on any selection-mode tap, including
                // floor taps, unless gestures are prohibited.
                if (drawRoomFourPointList.Count > 0)
                {
                    if (WallCenterLineDrawScript.current.isProhibitGesture())
                    {
                        return;
                    }
                    ShareMethods.shareMethods.AddLogStrMessage("OnTap EndRectRoom");
                    DrawHouseImage.current.EndRectRoom();
                }
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("OnTap end");
    }
    private void mobilePhoneTapAction(TapGesture gesture)
    {
        // Phone taps reuse the double-tap and long-press handler at the tap position, with false
        // as its flag.
        onDoubleTapAndLongPressActive(gesture.Position, false);
    }

}
