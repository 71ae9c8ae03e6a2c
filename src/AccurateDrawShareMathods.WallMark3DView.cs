/*
 * Prepares and opens the 3D edit view for one wall mark or floor mark, and resolves double taps on
 * 2D plan objects into edit actions. showEditWallMark3DView runs as a coroutine over several
 * frames. It hides other rooms, then deletes every generated 3D mark object and rebuilds only the
 * one being edited. It then lays the dimension lines and labels around that object and switches
 * the cameras and gesture recognizers from the 2D plan to the 3D scene. OnDoubleTap2D reads
 * UICamera.lastHit and sorts the hit by collider tag. It records the tapped object in
 * AccurateDrawCreateGObj.current and DrawRoomScript, then hands the matching model object to an
 * AccurateDrawRoom.current double-tap handler.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GaiaDrawingEnginee;
using GaiaDrawingEnginee.Attachment;
using Newtonsoft.Json;

public partial class AccurateDrawShareMathods : MonoBehaviour {

    #region 方法

    //显示3D编辑墙面标记方法
    public IEnumerator showEditWallMark3DView(GaiaRoom gaiaRoom,WallMark wallmark,RoomFloorMark floorMark)
    {
        ShareMethods.shareMethods.AddLogStrMessage("showEditWallMark3DView begin");
        
        // Both flags start true. When the scene is already in 3D mode, the door/window/hole flag
        // is cleared and only the wall-mark flag stays set.
        this.showEditDoorWinHole3D = true;
        this.showEditWallMark3D = true;

        if (ShareMethods.is3D)
        {
            this.showEditDoorWinHole3D = false;
        }
        
        EditView.SetActive(true);
        GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = true;
        GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;
        AccurateDrawCreateGObj.current.my3DfloorMarkWallDisplay();

        // Clears the objects of every room other than this one, looking the room up through its
        // GUID, so that only the edited room stays in view.
        if (gaiaRoom != null)
        {
            var roomDto = ShareMethods.GetRoomDtoDataByGUID(gaiaRoom.GUID);

            DrawRoomScript.drawRoomScript.ClearOtherRoomObj(roomDto);
        }
        ShareMethods.shareMethods.AddLogStrMessage("showEditWallMark3DView 222");
        yield return new WaitForEndOfFrame();

        // Every generated 3D wall mark and floor mark is destroyed by its name (GUID + suffix).
        // Only the one being edited is rebuilt below. DestroyImmediate removes the objects at once
        // rather than at the end of the frame, so the GameObject.Find calls further down cannot
        // return an old copy with the same name.
        foreach (WallMark item in AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetWallMarks())
        {
            UnityEngine.Object.DestroyImmediate(GameObject.Find(item.GUID + "_3DWallMark"));
        }
        yield return new WaitForEndOfFrame();

        foreach (RoomFloorMark item in AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetRoomFloorMarks())
        {
            UnityEngine.Object.DestroyImmediate(GameObject.Find(item.GUID + "_3DFloorMark"));
        }
        ShareMethods.shareMethods.AddLogStrMessage("showEditWallMark3DView 333");
        yield return new WaitForEndOfFrame();

        // Aims the 3D camera using the current program's point list. This happens before the mark
        // is rebuilt, so the target is reset again at the mark itself further down.
        DrawRoomScript.drawRoomScript.cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList, 2800f);

        if (wallmark != null)
        {
            // Flues and wall columns get the floor-level helper objects, and beams get the
            // ceiling-level ones. Any other wall mark type gets neither and goes straight to
            // create3DWallMark.
            if (wallmark.WallMarkType == WallMarkType.Flue || wallmark.WallMarkType == WallMarkType.WallColumn)
            {
                AccurateDrawCreateGObj.current.cereateOnDoubleTapWallMarkGO3DFloor(gaiaRoom);
            }
            else if (wallmark.WallMarkType == WallMarkType.WallBeam)
            {
                AccurateDrawCreateGObj.current.cereateOnDoubleTapWallMarkGO3DCeil(gaiaRoom);
            }
            
            ShareMethods.shareMethods.AddLogStrMessage("showEditWallMark3DView 444");
            //添加3d管道管道，矩形，圆形
            AccurateDrawCreateGObj.current.create3DWallMark(wallmark);
            //获取管道GameObject
            GameObject wallMark3DGobj = GameObject.Find(wallmark.GUID + "_3DWallMark");
            // If the rebuilt object cannot be found by name, no dimension lines are placed. The
            // camera and input switch-over below still runs.
            if (wallMark3DGobj != null)
            {
                //把3D中点移动到额外干干，改变3D中点位置，让管道在中心比较明显，可以自己根据每个物体确认显示角度，最合适的位置
                CHouse3D.cHouse3D._3DTarget.transform.localPosition = new Vector3(wallMark3DGobj.transform.localPosition.x - 2f, 1.4f, wallMark3DGobj.transform.localPosition.z);

                //获取管道所在局部坐标系的位置
                Vector3 wwePos = EditDoorWinHoleParent.transform.InverseTransformPoint(wallMark3DGobj.transform.localPosition);

                #region 获取3D中管道角度，经过换算后进行粗略编辑面创建
                // Beams get a width line along their length and a margin line that stands
                // vertically from the beam down. All other marks get a length line and a width
                // line at right angles.
                if (wallmark.WallMarkType == WallMarkType.WallBeam) //梁
                {
                    //绘制梁
                    ShareMethods.shareMethods.AddLogStrMessage("showEditWallMark3DView 555");

                    //根据墙面标记杆转换墙面标记父类，进行粗略改变3D中墙和顶面
                    AccurateDrawCreateGObj.current.displayCur3DWallMarkRelatedWall(wallMark3DGobj);

                    EditViewWidthLine.transform.localPosition = wwePos;
                    EditViewKuanTxT.transform.localPosition = wwePos;
                    // The line's x scale is the mark's Length divided by 20. For example, a Length
                    // of 3000 gives an x scale of 150. The y and z scales are fixed at 2 and 0.2.
                    EditViewWidthLine.transform.localScale = new Vector3(wallmark.Specification.Length / (float)20, 2, 0.2f);
                    float yy = wallMark3DGobj.transform.localEulerAngles.y;//水平
                    // yy is the mark's yaw. The line is turned to yy - 180 so that it runs
                    // parallel to the mark.
                    EditViewWidthLine.transform.localRotation = Quaternion.Euler(new Vector3(0, yy - 180f, 0));
                    EditViewWidthLine.transform.parent = wallMark3DGobj.transform;
                    EditViewWidthLine.transform.Translate(Vector3.up * 0.04f);
                    EditViewWidthLine.transform.Translate(Vector3.forward * 0.02f);
                    EditViewWidthLine.transform.parent = EditDoorWinHoleParent.transform;
                    EditViewKuanTxT.transform.localPosition = new Vector3(EditViewWidthLine.transform.localPosition.x, EditViewWidthLine.transform.localPosition.y, EditViewWidthLine.transform.localPosition.z);
                    // The width label is turned to yy - 270, a quarter turn away from its line.
                    EditViewKuanTxT.transform.localRotation = Quaternion.Euler(new Vector3(0, yy - 270f, 0));

                    EditViewMarginLine.transform.localPosition = wwePos;

                    //获取梁对应的房间对象
                    RoomDto roomDtoFly = ShareMethods.GetRoomDtoDataByGUID(wallmark.Wall.Room.GUID);
                    // The margin line's length is the room height times 100 minus the beam's
                    // Height, divided by 20. For example, a room height of 28 and a beam Height of
                    // 400 give (2800 - 400) / 20 = 120. wallmark.Wall.Room must be set so that
                    // this room can be looked up.
                    EditViewMarginLine.transform.localScale = new Vector3((ShareMethods.returnRoomHeight(roomDtoFly) * 100f - wallmark.Specification.Height) / (float)20, 2, 0.2f);
                    // The line moves down twice: first by half the beam Height, then by half of
                    // the remaining room height, each divided by ShareMethods.exceptNum. The total
                    // drop is therefore half of (room height × 100) / exceptNum. Both moves come
                    // before the rotation below, so they follow the line's earlier orientation.
                    EditViewMarginLine.transform.Translate(Vector3.down * (wallmark.Specification.Height / ShareMethods.exceptNum) / 2);
                    EditViewMarginLine.transform.Translate(Vector3.down * ((ShareMethods.returnRoomHeight(roomDtoFly) * 100f - wallmark.Specification.Height) / ShareMethods.exceptNum) / 2);
                    // A 90° turn about z makes the scaled x axis of the margin line stand
                    // vertical.
                    EditViewMarginLine.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90f));
                    EditViewMarginTxT.transform.localPosition = new Vector3(EditViewMarginLine.transform.localPosition.x, EditViewMarginLine.transform.localPosition.y, EditViewMarginLine.transform.localPosition.z);
                }
                else
                {
                    //绘制管道
                    ShareMethods.shareMethods.AddLogStrMessage("showEditWallMark3DView 666");

                    EditViewLengthLine.transform.localPosition = wwePos;
                    EditViewLengthTxT.transform.localPosition = wwePos;
                    // Same placement as the beam's width line: x scale Length / 20, turned to yy -
                    // 180, nudged 0.04 up and 0.02 forward, then given back to
                    // EditDoorWinHoleParent.
                    EditViewLengthLine.transform.localScale = new Vector3(wallmark.Specification.Length / (float)20, 2, 0.2f);
                    float yy = wallMark3DGobj.transform.localEulerAngles.y;//水平
                    EditViewLengthLine.transform.localRotation = Quaternion.Euler(new Vector3(0, yy - 180f, 0));
                    EditViewLengthLine.transform.parent = wallMark3DGobj.transform;
                    EditViewLengthLine.transform.Translate(Vector3.up * 0.04f);
                    EditViewLengthLine.transform.Translate(Vector3.forward * 0.02f);
                    EditViewLengthLine.transform.parent = EditDoorWinHoleParent.transform;
                    EditViewLengthTxT.transform.localPosition = new Vector3(EditViewLengthLine.transform.localPosition.x, EditViewLengthLine.transform.localPosition.y, EditViewLengthLine.transform.localPosition.z);
                    EditViewLengthTxT.transform.localRotation = Quaternion.Euler(new Vector3(0, yy - 180f, 0));


                    EditViewWidthLine.transform.localPosition = wwePos;
                    EditViewKuanTxT.transform.localPosition = wwePos;
                    // The width line is scaled by Width / 20 and first turned to yy - 90. While
                    // parented to the mark, it moves forward half the Length and right half the
                    // Width, each divided by ShareMethods.exceptNum, which carries it out to the
                    // side of the mark.
                    EditViewWidthLine.transform.localScale = new Vector3(wallmark.Specification.Width / (float)20, 2, 0.2f);
                    EditViewWidthLine.transform.localRotation = Quaternion.Euler(new Vector3(0, yy - 90f, 0));
                    EditViewWidthLine.transform.parent = wallMark3DGobj.transform;
                    EditViewWidthLine.transform.Translate(Vector3.forward * (wallmark.Specification.Length / ShareMethods.exceptNum) / 2);
                    EditViewWidthLine.transform.Translate(Vector3.right * (wallmark.Specification.Width / ShareMethods.exceptNum) / 2);
                    EditViewWidthLine.transform.Translate(Vector3.up * 0.04f);
                    EditViewWidthLine.transform.Translate(Vector3.forward * 0.02f);
                    EditViewWidthLine.transform.parent = EditDoorWinHoleParent.transform;
                    // After it is put back under EditDoorWinHoleParent, the width line is turned
                    // again to yy + 90, which is 180° from the angle used while it was being
                    // moved. Its label gets the same final angle.
                    EditViewWidthLine.transform.localRotation = Quaternion.Euler(new Vector3(0, yy + 90f, 0));
                    EditViewKuanTxT.transform.localPosition = new Vector3(EditViewWidthLine.transform.localPosition.x, EditViewWidthLine.transform.localPosition.y, EditViewWidthLine.transform.localPosition.z);
                    EditViewKuanTxT.transform.localRotation = Quaternion.Euler(new Vector3(0, yy + 90f, 0));                   
                }               
                #endregion
            }
        }
        // Floor marks use no yaw from the 3D object. All three dimension lines are placed along
        // the axes of EditDoorWinHoleParent from the same start point wwePos.
        if (floorMark != null)
        {
            //绘制地面标记
            ShareMethods.shareMethods.AddLogStrMessage("showEditWallMark3DView 777");

            AccurateDrawCreateGObj.current.cereateOnDoubleTapWallMarkGO3DFloor(gaiaRoom);

            //添加地面标记
            AccurateDrawCreateGObj.current.createFloorMark3DGobjByGaiaRoom(floorMark);
            //获取地面标记GameObject
            GameObject wallMark3DGobj = GameObject.Find(floorMark.GUID + "_3DFloorMark");
            //一样。改变3DTarget点位置，让地面标记明显点使用
            CHouse3D.cHouse3D._3DTarget.transform.localPosition = new Vector3(wallMark3DGobj.transform.localPosition.x - 2f, 1.4f, wallMark3DGobj.transform.localPosition.z);

            //添加地面标记相关的墙，方便辨认,这个只是显示墙面，实际上可以不调用
            AccurateDrawCreateGObj.current.disolayCur3DFloorMarkRelatedFloor(wallMark3DGobj);
            //获取局部坐标位置，把相应尺寸添加到我们粗略编辑底板
            Vector3 wwePos = EditDoorWinHoleParent.transform.InverseTransformPoint(wallMark3DGobj.transform.localPosition);
            EditViewLengthLine.transform.localPosition = wwePos;
            EditViewLengthTxT.transform.localPosition = wwePos;
            // The length line is scaled by Length / 20. It moves forward by half the Width /
            // exceptNum plus 0.02, and up by 0.04, and its label is placed on it.
            EditViewLengthLine.transform.localScale = new Vector3(floorMark.Specification.Length / (float)20, 2, 0.2f);
            EditViewLengthLine.transform.Translate(Vector3.forward * (floorMark.Specification.Width / ShareMethods.exceptNum) / 2);
            EditViewLengthLine.transform.Translate(Vector3.forward * 0.02f);
            EditViewLengthLine.transform.Translate(Vector3.up * 0.04f);
            EditViewLengthTxT.transform.localPosition = new Vector3(EditViewLengthLine.transform.localPosition.x, EditViewLengthLine.transform.localPosition.y, EditViewLengthLine.transform.localPosition.z);


            EditViewWidthLine.transform.localPosition = wwePos;
            EditViewKuanTxT.transform.localPosition = wwePos;
            EditViewWidthLine.transform.localScale = new Vector3(floorMark.Specification.Width / (float)20, 2, 0.2f);
            // The width line is scaled by Width / 20 and moved right by half the Length /
            // exceptNum while still unrotated. It is then turned 90° about y, so the later 0.04 up
            // and 0.02 forward moves follow the turned axes.
            EditViewWidthLine.transform.Translate(Vector3.right * (floorMark.Specification.Length / ShareMethods.exceptNum) / 2);
            EditViewWidthLine.transform.localRotation = Quaternion.Euler(new Vector3(0, 90f, 0));
            EditViewWidthLine.transform.Translate(Vector3.up * 0.04f);
            EditViewWidthLine.transform.Translate(Vector3.forward * 0.02f);
            EditViewKuanTxT.transform.localPosition = new Vector3(EditViewWidthLine.transform.localPosition.x, EditViewWidthLine.transform.localPosition.y, EditViewWidthLine.transform.localPosition.z);
            EditViewKuanTxT.transform.localRotation = Quaternion.Euler(new Vector3(0, 0f, 0));

            EditViewHeightLine.transform.localPosition = wwePos;
            // The height line is scaled by Height / 20 and raised by half the Height / exceptNum.
            // It is moved forward by half the Width / exceptNum plus 0.02, then turned 90° about z
            // so that it stands vertical.
            EditViewHeightLine.transform.localScale = new Vector3(floorMark.Specification.Height / (float)20, 2, 0.2f);
            EditViewHeightLine.transform.Translate(Vector3.up * (floorMark.Specification.Height / ShareMethods.exceptNum) / 2);
            EditViewHeightLine.transform.Translate(Vector3.forward * (floorMark.Specification.Width / ShareMethods.exceptNum) / 2);
            EditViewHeightLine.transform.Translate(Vector3.forward * 0.02f);
            EditViewHeightLine.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90f));
            EditViewHeightTxT.transform.localPosition = new Vector3(EditViewHeightLine.transform.localPosition.x, EditViewHeightLine.transform.localPosition.y, EditViewHeightLine.transform.localPosition.z);
        }

        ShareMethods.shareMethods.AddLogStrMessage("showEditWallMark3DView 888");
        // Switches from 2D to 3D. The 2D camera renders into newRenderTexture2D and is disabled.
        // The 3D camera's targetTexture is cleared, so it draws to the screen. is3D is set, so the
        // next call to this method clears the door/window/hole flag at the top.
        GlobalObject.camera3D.gameObject.SetActive(true);
        CHouse2D_API.close2DScript();
        ShareMethods.open3DScript();
        ShareMethods.is3D = true;
        GlobalObject.camera2D.targetTexture = GlobalObject.newRenderTexture2D;
        GlobalObject.camera2D.GetComponent<Camera>().enabled = false;
        GlobalObject.cameraRoam.SetActive(true);
        GlobalObject.camera3D.targetTexture = null;//渲染目标一个是屏幕，但是如果摄像机targetTexture设置了渲染目标则目标会显示在目标纹理上
        
        ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(true);
        CHouse3D.cHouse3D._3DCamera.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
        GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = true;//可以转动
        CHouse3D.cHouse3D.CancelDragEnabled_True();

        // Waits one frame after enabling the orbit, then sets the ideal distance to 7, yaw to -137
        // and pitch to 0 on the 3D camera's TBOrbit.
        yield return new WaitForEndOfFrame();
        CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealDistance = 7.0f;
        CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealYaw = -137f;
        CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealPitch = 0f;
        ShareMethods.shareMethods.AddLogStrMessage("showEditWallMark3DView 999");

        // Input is moved to the 3D scene. Drag, tap and long-press recognizers on the
        // DrawRoomScript object are disabled, and the 3D house object's recognizers are enabled
        // further down.
        DragRecognizer[] dragRecoginaer = DrawRoomScript.drawRoomScript.gameObject.GetComponents<DragRecognizer>();
        foreach (DragRecognizer item in dragRecoginaer)
        {
            item.enabled = false;
        }
        TapRecognizer[] TapRecognizer = DrawRoomScript.drawRoomScript.gameObject.GetComponents<TapRecognizer>();
        foreach (TapRecognizer item in TapRecognizer)
        {
            item.enabled = false;
        }
        LongPressRecognizer[] LongPressRecognizer = DrawRoomScript.drawRoomScript.gameObject.GetComponents<LongPressRecognizer>();
        foreach (LongPressRecognizer item in LongPressRecognizer)
        {
            item.enabled = false;
        }
        PinchRecognizer[] PinchRecognizer = DrawRoomScript.drawRoomScript.gameObject.GetComponents<PinchRecognizer>();
        // Only the first PinchRecognizer on the DrawRoomScript object is disabled, so that object
        // must carry at least one PinchRecognizer.
        PinchRecognizer[0].enabled = false; ;

        GameObject cHosueObj3D = CHouse3D.cHouse3D.gameObject;

        // Tap, drag, long-press, pinch and finger-down components on the CHouse3D object are all
        // switched on, so gestures from now on reach the 3D view.
        TapRecognizer[] TapRecognizer3D = cHosueObj3D.GetComponents<TapRecognizer>();
        foreach (TapRecognizer item in TapRecognizer3D)
        {
            item.enabled = true;
        }
        DragRecognizer[] DragRecognizer = cHosueObj3D.GetComponents<DragRecognizer>();
        foreach (DragRecognizer item in DragRecognizer)
        {
            item.enabled = true;
        }
        LongPressRecognizer[] LongPressRecognizer3D = cHosueObj3D.GetComponents<LongPressRecognizer>();
        foreach (LongPressRecognizer item in LongPressRecognizer3D)
        {
            item.enabled = true;
        }
        PinchRecognizer[] PinchRecognizer3D = cHosueObj3D.GetComponents<PinchRecognizer>();
        foreach (PinchRecognizer item in PinchRecognizer3D)
        {
            item.enabled = true;
        }
        FingerDownDetector[] FingerDownDetector = cHosueObj3D.GetComponents<FingerDownDetector>();
        foreach (FingerDownDetector item in FingerDownDetector)
        {
            item.enabled = true;
        }
        ShareMethods.shareMethods.AddLogStrMessage("showEditWallMark3DView end");
    }    

    
    /// <summary>
    /// Handles a double tap on the 2D plan using UICamera.lastHit. Nothing happens when the last
    /// hit has no collider or its tag matches none of the cases. Tags are tested in order, and only
    /// the first match runs.
    /// </summary>
    public void OnDoubleTap2D()
    {
        if (UICamera.lastHit.collider != null)
        {
            if (UICamera.lastHit.collider.CompareTag("2DDefaultDoorTag"))
            {
                // The entrance door is recognised by its collider name, not by a component, and is
                // sent to its own handler. Other door-tagged objects are handled only if they
                // carry DoubleFaceAttachmentData.
                if (UICamera.lastHit.collider.name == "EntranceDoor")
                {
                    AccurateDrawRoom.current.doubleTapEntranceDoor();
                }
                else if (UICamera.lastHit.collider.gameObject.GetComponent<DoubleFaceAttachmentData>() != null)
                {
                    // Clears the room selection, then records the tapped object in DrawRoomScript,
                    // DrawLineTo2D (with its last tap position) and AccurateDrawCreateGObj before
                    // opening the attachment editor. The door, window, yakou and corner-window
                    // branches all repeat this sequence.
                    clearRoomSelectedStatus();
                    DrawRoomScript.drawRoomScript.ontapGObj = UICamera.lastHit.collider.gameObject;
                    DrawLineTo2D.current.setCurDrawLine2DObj(UICamera.lastHit.collider.gameObject, DrawLineTo2D.current.lastTapPos);
                    AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.gameObject;
                    AccurateDrawCreateGObj.current.curDoubleFaceAttachment = AccurateDrawCreateGObj.current.curTapObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;

                    DoubleFaceAttachment doubleFace = UICamera.lastHit.collider.gameObject.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
                    AccurateDrawRoom.current.doubleTapDefaultDoubleFaceAttachment(doubleFace);
                }
                // clearSanJiao runs for every door-tagged hit, even when no attachment data was
                // found. The window branch below does not call it.
                clearSanJiao();
            }
            else if (UICamera.lastHit.collider.CompareTag("2DDefaultWinTag"))
            {
                if (UICamera.lastHit.collider.gameObject.GetComponent<DoubleFaceAttachmentData>() != null)
                {
                    clearRoomSelectedStatus();
                    DrawRoomScript.drawRoomScript.ontapGObj = UICamera.lastHit.collider.gameObject;
                    DrawLineTo2D.current.setCurDrawLine2DObj(UICamera.lastHit.collider.gameObject, DrawLineTo2D.current.lastTapPos);
                    AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.gameObject;
                    AccurateDrawCreateGObj.current.curDoubleFaceAttachment = AccurateDrawCreateGObj.current.curTapObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;

                    DoubleFaceAttachment doubleFace = UICamera.lastHit.collider.gameObject.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
                    AccurateDrawRoom.current.doubleTapDefaultDoubleFaceAttachment(doubleFace);                    
                }
            }
            else if (UICamera.lastHit.collider.CompareTag("2DDefaultYaKouTag"))
            {
                if (UICamera.lastHit.collider.gameObject.GetComponent<DoubleFaceAttachmentData>() != null)
                {
                    clearRoomSelectedStatus();
                    DrawRoomScript.drawRoomScript.ontapGObj = UICamera.lastHit.collider.gameObject;
                    DrawLineTo2D.current.setCurDrawLine2DObj(UICamera.lastHit.collider.gameObject, DrawLineTo2D.current.lastTapPos);
                    AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.gameObject;
                    AccurateDrawCreateGObj.current.curDoubleFaceAttachment = AccurateDrawCreateGObj.current.curTapObj.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;

                    DoubleFaceAttachment doubleFace = UICamera.lastHit.collider.gameObject.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
                    AccurateDrawRoom.current.doubleTapDefaultDoubleFaceAttachment(doubleFace);                    
                }
                clearSanJiao();
            }
            else if (UICamera.lastHit.collider.CompareTag("2DFloorMarkTag"))
            {
                // Floor marks store their RoomFloorMark as curfloorMark and show the walls related
                // to it before the floor-mark handler is called.
                if (UICamera.lastHit.collider.gameObject.GetComponent<FloorMarkData>() != null)
                {
                    clearRoomSelectedStatus();
                    DrawRoomScript.drawRoomScript.ontapGObj = UICamera.lastHit.collider.gameObject;
                    DrawLineTo2D.current.setCurDrawLine2DObj(UICamera.lastHit.collider.gameObject, DrawLineTo2D.current.lastTapPos);
                    AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.gameObject;
                    AccurateDrawCreateGObj.current.curfloorMark = UICamera.lastHit.collider.gameObject.GetComponent<FloorMarkData>().myRoomFloorMark;
                    AccurateDrawCreateGObj.current.displayCurFloorMarkRelatedWall();

                    RoomFloorMark floorMark = UICamera.lastHit.collider.gameObject.GetComponent<FloorMarkData>().myRoomFloorMark;
                    AccurateDrawRoom.current.doubleTapFloorMark(floorMark);                   
                }
            }
            else if (UICamera.lastHit.collider.CompareTag("Floor"))
            {
                //通过cube的name信息获取房间GaiaRoom对象，cube的name是collider.gameObject.name  = gaiaRoom.GUID + "_" + gaiaRoom.GUID + "FloorMesh";
                GaiaRoom gaiaRoom = current.GetGaiaRoomByRoomGUID(UICamera.lastHit.collider.name.Split('_')[0]);
                ChangeType ct = new ChangeType();
                if (gaiaRoom!=null)
                {
                    this.doubleClickRoom = gaiaRoom;
                    // RoomType and RoomStyle are converted to integers. They are sent with
                    // RoomHeight as a JSON string through CSencesController.Instance.
                    ct.paramsAry.romeTypeCode = Convert.ToInt32(gaiaRoom.RoomType);
                    ct.paramsAry.roomStyleID = Convert.ToInt32(gaiaRoom.RoomStyle);
                    ct.paramsAry.RoomHeight = gaiaRoom.RoomHeight;
                    string str = Newtonsoft.Json.JsonConvert.SerializeObject(ct);
                    CSencesController.Instance.fnreturnJingZhunClickRoomByValueto(str);
                }
            }
            else if (UICamera.lastHit.collider.CompareTag("2DWallMark"))
            {
                // Wall marks skip clearRoomSelectedStatus, unlike the other branches. The 2D
                // wall-mark line is drawn for every type except wall columns and flues.
                if (UICamera.lastHit.collider.gameObject.GetComponent<WallMarkData>() != null)
                {
                    DrawRoomScript.drawRoomScript.ontapGObj = UICamera.lastHit.collider.gameObject;
                    DrawLineTo2D.current.setCurDrawLine2DObj(UICamera.lastHit.collider.gameObject, DrawLineTo2D.current.lastTapPos);
                    AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.gameObject;
                    AccurateDrawCreateGObj.current.curWallMark = UICamera.lastHit.collider.gameObject.GetComponent<WallMarkData>().myWallMark;
                    //暂时以下这几种 不显示地面2d线
                    if (AccurateDrawCreateGObj.current.curWallMark.WallMarkType != WallMarkType.WallColumn &&
                        AccurateDrawCreateGObj.current.curWallMark.WallMarkType != WallMarkType.Flue)
                         AccurateDrawCreateGObj.current.display2DWallMarkLine();

                    if (AccurateDrawCreateGObj.current.curWallMark != null)
                    {
                        AccurateDrawRoom.current.doubleTapWallMark(AccurateDrawCreateGObj.current.curWallMark);                        
                    }
                }
            }
            else//非标窗
            {
                //2DDefaultWinLTag 非标窗标记 角落的标记
                if (UICamera.lastHit.collider.CompareTag("2DDefaultWinLTag"))
                {
                    if (UICamera.lastHit.collider.gameObject.GetComponent<DoubleFaceAttachmentData>() != null)
                    {
                        clearRoomSelectedStatus();
                        DrawRoomScript.drawRoomScript.ontapGObj = UICamera.lastHit.collider.gameObject;
                        DrawLineTo2D.current.setCurDrawLine2DObj(UICamera.lastHit.collider.gameObject, DrawLineTo2D.current.lastTapPos);
                        AccurateDrawCreateGObj.current.curTapObj = UICamera.lastHit.collider.gameObject;
                        AccurateDrawCreateGObj.current.curDoubleFaceAttachment = AccurateDrawCreateGObj.current.curTapObj.transform.parent.gameObject.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;

                        DoubleFaceAttachment doubleFace = UICamera.lastHit.collider.gameObject.transform.parent.gameObject.GetComponent<DoubleFaceAttachmentData>().myDoubleFaceAttachment;
                        AccurateDrawRoom.current.doubleTapDefaultDoubleFaceAttachment(doubleFace);   
                    }
                }
            }
        }

    }

    #endregion
}
