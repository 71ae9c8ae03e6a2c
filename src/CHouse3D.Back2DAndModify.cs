/*
 * Switches the house editor from 3D mode back to 2D by resetting shared static state, cameras,
 * gesture recognizers and undo history in one fixed sequence. It also takes JSON commands from the
 * UI, deserializes them into ChangeType and dispatches on methodType to door, window, hole,
 * product, light and ceiling editing helpers. Nearly all of these helpers act on the currently
 * selected object, currentChooseProduct. Each frame, Update handles keyboard nudging while
 * ShareMethods.is3D is true and, while cloudRenderStatus is set, decides whether the cloud-render
 * button should be enabled. That decision chains reloadCloudRenderCameraStatus into
 * checkRenderCameraInsideTheProduct, which fills three shared lists with raycast results and
 * clears them again before returning.
 */
using UnityEngine;
using System;
using UnityEngine.Networking;
using UnityEngine.Rendering.PostProcessing;
using Newtonsoft.Json;
using System.Linq;

/// <summary>
/// 3D场景入口
/// </summary>
public partial class CHouse3D : MonoBehaviour
{
    /// <summary>
    /// 从3D返回2D模式
    /// </summary>
    public void Back2D(bool isClearCurClickRoom, bool clear3DUndoRedo = true)
    {
        CheckCabinetCollider.closeCabinet(true);
         
        // Any wall-size tap selection still in progress is ended first, so no half-finished 2D
        // choose state survives the switch.
        if (DrawWallSizeInfo.current != null)
        {
            DrawWallSizeInfo.current.OnTapChooseEnd();
        }
        if (ShareMethods.shareMethods != null && ShareMethods.shareMethods.my3DDragArrow != null)
        {
            // Hides the 3D drag arrow so it does not stay on screen over the 2D view.
            ShareMethods.shareMethods.my3DDragArrow.openOrCloseDragArrow(false);
        }



        //更新3d 商品数量和总数
        ShareMethods.my3DProductAmount = 0;
        // The 3D product counters are zeroed here; they are only meaningful while the 3D scene is
        // open.
        ShareMethods.my3DProductTheCurrentLoad = 0;


        // The UI is told that undo and redo are both unavailable, as a JSON string. This happens
        // even when clear3DUndoRedo is false and the 3D history itself is kept.
        string jsonvalue = JsonConvert.SerializeObject(new UndoRedoDisplayStatusData { canUndo = false, canRedo = false });
        CSencesController.Instance.fnUndoOrRedoDisplayStatus(jsonvalue);

        if (DrawWallSizeInfo.current != null && DrawWallSizeInfo.current.currentXNT != null)
        {
            // Drops the current XNT reference, but only when one is set.
            DrawWallSizeInfo.current.setCurrentXNTNull();
        }
        //清空当前的 标记数据
        if (AccurateDrawCreateGObj.current != null)
        {
            // Pending mark data is cleared first, then the floor mark wall display is refreshed so
            // it reflects the cleared state.
            AccurateDrawCreateGObj.current.clearCurMarkData();
            AccurateDrawCreateGObj.current.my3DfloorMarkWallDisplay();
        }

        //当前点击的房间
        if (isClearCurClickRoom)
        {

            // When isClearCurClickRoom is true, the 2D room selection is removed and the shared
            // room GUID is reset to an empty string. Otherwise the GUID chosen in 3D is kept and
            // used to recolour that room in 2D.
            if (DrawRoomScript.drawRoomScript != null)
            {
                DrawRoomScript.drawRoomScript.UnselectedRoom();
                DrawRoomScript.drawRoomScript.currentChooseFloor = null;
            }

            ShareMethods.currentClickRoomGUID = "";

        }
        else
        {
            //3d到 2d  回来 去搜索3D数据中 对应的数据  更新 2d中的房间颜色
            RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);

            if (ShareMethods.shareMethods != null)
            {
                // roomDto is looked up by the GUID still held from 3D mode, so the 2D room shown
                // matches the room last clicked in 3D.
                ShareMethods.shareMethods.setRender2DRoom(roomDto, false);
            }

        }


        //如果是绘制多段线 还原 默认颜色
        if (DrawLineTo2D.current != null)
        {
            // Restores the polyline group/delete-button flag so 2D polylines go back to their
            // default behaviour.
            DrawLineTo2D.current.isGroupAndShowDeleteBtn = true;
        }

        // The 3D scripts are closed before the 2D scripts are opened. Both calls touch shared mode
        // state, so this order is kept.
        ShareMethods.close3DScript();

        CHouse2D_API.open2DScript();
        if (GlobalObject.camera2D != null)
        {
            // In Unity, a null targetTexture makes the 2D camera render straight to the screen
            // instead of to a render texture.
            GlobalObject.camera2D.targetTexture = null;
            if (GlobalObject.camera2D.GetComponent<Camera>() != null)
            {
                GlobalObject.camera2D.GetComponent<Camera>().enabled = true;
            }
        }


        if (GlobalObject.cameraRoam != null)
        {

            // The roaming camera is deactivated so only the 2D camera renders after the switch.
            GlobalObject.cameraRoam.SetActive(false);
        }



        // Clearing is3D stops the keyboard nudging in Update. It also makes
        // checkRenderCameraInsideTheProduct return early and re-enable the cloud-render button.
        ShareMethods.is3D = false;

        if (GlobalObject.mapPanelObj2D != null)
        {
            GlobalObject.mapPanelObj2D.SetActive(true);
        }

        //清除墙壁 线条
        if (DrawRoomScript.drawRoomScript != null)
        {
            // Wall marking lines are rebuilt for 2D, and beginLoad is reset so a later load can
            // start again.
            DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();

            DrawRoomScript.drawRoomScript.beginLoad = false;

        }

        //拖拽 的状况都去掉
        CancelDragEnabled_True();
        // The 3D undo/redo list is destroyed only when clear3DUndoRedo is true, which is the
        // default. Callers pass false to keep the 3D history across the switch.
        if (CHous3D_UndoAndRedo.Instance != null & clear3DUndoRedo) CHous3D_UndoAndRedo.Instance.fnDestroyListAll();
        if (ShareMethods.shareMethods != null)
        {
            // Orbit input on the 3D camera is disabled, and its rotate flag is cleared below, so
            // no 3D camera motion happens while in 2D.
            ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(false);//禁用 用户操作
        }
        if (GlobalObject.camera3D != null && GlobalObject.camera3D.gameObject != null && GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>() != null)
        {

            GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().isrotate = false;
        }

        if (CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo != null)
        {
            // The 2D undo/redo history is also emptied, so 2D editing starts with a fresh history
            // after leaving 3D.
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.ClearUndoAndRedo(); //清空list
        }

        //其他 恢复
        if (GlobalObject.houseAnchor != null)
        {
            // The 2D gesture recognizers on the house anchor are re-enabled. Drag, tap and
            // long-press use GetComponents and re-enable every instance, while pinch uses
            // GetComponent and re-enables only the first one.
            DragRecognizer[] dragRecognizers = GlobalObject.houseAnchor.GetComponents<DragRecognizer>();
            foreach (DragRecognizer dragRec in dragRecognizers)
            {
                if (dragRec != null)
                {
                    dragRec.enabled = true;
                }
            }
            TapRecognizer[] tapRecognizers = GlobalObject.houseAnchor.GetComponents<TapRecognizer>();
            foreach (TapRecognizer tapRec in tapRecognizers)
            {
                if (tapRec != null)
                {
                    tapRec.enabled = true;
                }
            }
            LongPressRecognizer[] longPressRecognizers = GlobalObject.houseAnchor.GetComponents<LongPressRecognizer>();
            foreach (LongPressRecognizer longPressRec in longPressRecognizers)
            {
                if (longPressRec != null)
                {
                    longPressRec.enabled = true;
                }
            }
            if (GlobalObject.houseAnchor.GetComponent<PinchRecognizer>() != null)
            {
                GlobalObject.houseAnchor.GetComponent<PinchRecognizer>().enabled = true;
            }
        }

        // This looks the 3D root up by name on every call; if no object named "CHouse3D" exists,
        // the whole block is skipped. Its recognizers are turned off, mirroring the 2D ones turned
        // on just above.
        GameObject gobj = GameObject.Find("CHouse3D");


        if (gobj != null)
        {
            TapRecognizer[] tapRecognizers = gobj.GetComponents<TapRecognizer>();
            foreach (TapRecognizer tapRec in tapRecognizers)
            {
                if (tapRec != null)
                {
                    tapRec.enabled = false;
                }
            }
            DragRecognizer[] dragRecognizers = gobj.GetComponents<DragRecognizer>();
            foreach (DragRecognizer dragRec in dragRecognizers)
            {
                if (dragRec != null)
                {
                    dragRec.enabled = false;
                }
            }
            LongPressRecognizer[] longPressRecognizers = gobj.GetComponents<LongPressRecognizer>();
            foreach (LongPressRecognizer longPressRec in longPressRecognizers)
            {
                if (longPressRec != null)
                {
                    longPressRec.enabled = false;
                }
            }

            PinchRecognizer[] pinchRecognizers = gobj.GetComponents<PinchRecognizer>();
            foreach (PinchRecognizer pinchRec in pinchRecognizers)
            {
                if (pinchRec != null)
                {
                    pinchRec.enabled = false;
                }
            }

            FingerDownDetector[] fingerDownDetectors = gobj.GetComponents<FingerDownDetector>();

            foreach (FingerDownDetector fingerDownDe in fingerDownDetectors)
            {
                fingerDownDe.enabled = false;
            }
        }

        //判断已经关闭3d 清空 已经使用的素材数据
        if (ShareMethods.shareMethods != null && ShareMethods.shareMethods._3DUsedPro != null)
        {
            // Usage counts of the 3D materials are reset to zero for every entry, but the entries
            // themselves stay in the dictionary.
            foreach (UsedProDto usedpr in ShareMethods.shareMethods._3DUsedPro.Values)
            {
                if (usedpr != null)
                {
                    usedpr.usedNum = 0;
                }
            }
        }



        if (GlobalObject.camera3D != null && GlobalObject.camera3D.gameObject != null)
        {
            // The 3D camera object is deactivated only after its orbit input and rotation are
            // turned off above.
            GlobalObject.camera3D.gameObject.SetActive(false);
        }

        // Group-button and one-click texture-swap button visibility are recomputed last, once
        // every mode flag reflects 2D.
        ShareMethods.CheckZuHeBtnShowOrHidden(); //判断成组按钮是否需要关闭显示

        ShareMethods.shareMethods.SetBatchChangeTexturesBtnStatus();//设置一键换肤按钮是否显示


    }
    /// <summary>
    /// 修改3D门窗及墙洞
    /// </summary>
    public void Modification3DHouseWinDoor(string jsonvalue, string name, bool isUndoRedo = false)
    {
        // An empty or null name returns immediately. In that case nothing is logged, no undo entry
        // is recorded and no change is applied.
        if (string.IsNullOrEmpty(name))
            return;
        ShareMethods.shareMethods.AddLogStrMessage("Modification3DHouseWinDoor  start + json =" +
                                        jsonvalue);

        // methodType selects the switch branch below, and paramsAry carries the values for that
        // branch.
        ChangeType changeType = JsonConvert.DeserializeObject<ChangeType>(jsonvalue);

        // The name is looked up among doors, windows and wall holes. Any of the three results may
        // be null, and all three are handed to the undo recorder.
        RoomWallDoorDto roomWallDoorDto = ShareMethods.searchDoorFromData(name); //门从数据中搜索
        RoomWallWindowDto roomWallWindowDto = ShareMethods.searchWindowFromData(name); //窗户从数据中搜索
        RoomWallHoleDto roomWallHoleDto = ShareMethods.searchHoleFromData(name); //墙洞从数据中搜索   
        // The undo snapshot is inserted before the change is applied, so it holds the state before
        // the edit. It is skipped while replaying undo/redo (isUndoRedo true) and for copy
        // commands. An unrecognised methodType still gets an undo entry, because this check runs
        // before the switch.
        if (!isUndoRedo && changeType.methodType != "copy_3DDoorAndWindow") CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeDoorWinHole, null, roomWallDoorDto, roomWallWindowDto, roomWallHoleDto, jsonvalue);

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Modification3DHouseWinDoor json=" + jsonvalue);
        switch (changeType.methodType)
        {
            // Copy works from the selected object's name rather than the name parameter, and does
            // nothing when nothing is selected.
            case "copy_3DDoorAndWindow":
                //门窗位置调整
                //按照点击位置生成新数据
                if (currentChooseProduct != null) cChangeDoorWin.copy_DoorAndWindow(currentChooseProduct.name);

                break;

            case "mirror_3DDoorAndWindow":
                //门窗镜像
                //修改当前窗户和门的镜像属性
                cChangeDoorWin.mirror_DoorAndWindow(changeType.paramsAry.MirrorValue, name, false);
                break;
            case "delete_3DWallHole":
            // Deleting a wall hole and deleting a door or window use the same routine, with the
            // same name and the true flag.
            case "delete_3DDoorAndWindow":
                //删除当前门窗
                //修改当前窗户和门的删除属性
                cChangeDoorWin.delete_DoorAndWindow(name, true);
                break;

            case "sure_3DDoorAndWindow":
                //门窗尺寸修改
                cChangeDoorWin.sure_doorAndWindow(changeType.paramsAry, name);
                break;
            case "sure_3DWallHole":
                // Wall-hole sizing reuses the door/window sizing routine with identical arguments.
                cChangeDoorWin.sure_doorAndWindow(changeType.paramsAry, name);
                break;
            case "ChangeLightValue":
                //修改光照属性
                ChangeNvironmentLight((float)changeType.paramsAry.LightValue);
                break;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Modification3DHouseWinDoor  end ");
    }
   
    /// <summary>
    /// Applies a product, ceiling, wall-decoration or light edit to currentChooseProduct, chosen by
    /// methodType. Unlike Modification3DHouseWinDoor, this method records no undo entry itself, and
    /// an unknown methodType falls through to the default case and does nothing.
    /// </summary>
    public void Modification3DHouseParams(string jsonvalue)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Modification3DHouseParams  start + json =" +
                                        jsonvalue);

        ChangeType changeType = new ChangeType();
        changeType = JsonConvert.DeserializeObject<ChangeType>(jsonvalue);



        switch (changeType.methodType)
        {
            case "rotation_3DProduct":
                //商品旋转
                ChangeProduct.Instance.fnRotateProduct(currentChooseProduct, changeType.paramsAry.angle, true, true);
                break;
            case "finetuning_3DProduct":
                //微调商品
                ChangeProduct.Instance.FurnitureFineTuning(changeType.paramsAry.changeType, currentChooseProduct);
                break;

            case "delete_3DWallShi":
            case "delete_3DZaoxingding":
            // All six delete commands share this branch, and the selected object's tag decides
            // what gets removed. boDaXianFenQu and yaoxianfenqu go to their line-removal routines.
            // Wall, Floor and SGXFloor lose only their texture. Anything else, including a null
            // selection, goes to DeleteFurniture. For example, deleting while a Wall-tagged object
            // is selected strips its wallpaper and leaves the wall in place.
            case "delete_3DProduct":
            case "delete_3DZaoxingQiang":
            case "delete_3DLight_DJ":
            case "delete_3DLight_JY":

                if (currentChooseProduct != null && currentChooseProduct.CompareTag("boDaXianFenQu"))
                {
                    ChangeProduct.Instance.modifyDeleteBoDaXian(changeType.paramsAry, currentChooseProduct, false);
                }
                else if (currentChooseProduct != null && currentChooseProduct.CompareTag("yaoxianfenqu"))
                {
                    ChangeProduct.Instance.ModifyDeleteYaoXian(changeType.paramsAry, currentChooseProduct);
                }
                else if (currentChooseProduct != null && currentChooseProduct.CompareTag("Wall"))
                {

                    ChangeProduct.Instance.DeleteWallPaperTexture(currentChooseProduct);
                }
                else if (currentChooseProduct != null && currentChooseProduct.CompareTag("Floor"))
                {

                    ChangeProduct.Instance.DeleteFloorTexture(currentChooseProduct);
                }
                else if (currentChooseProduct != null && currentChooseProduct.CompareTag("SGXFloor"))
                {

                    ChangeProduct.Instance.DeleteSGXFenQuTexture(currentChooseProduct);
                }
                else
                {
                    ChangeProduct.Instance.DeleteFurniture(currentChooseProduct);
                }

                break;

            case "copy_3DProduct":
                //商品复制
                StartCoroutine(ChangeProduct.Instance.FurnitureCopyTo(currentChooseProduct));
                break;
            case "mirror_3DProduct":
                //商品镜像
                ChangeProduct.Instance.FurnitureMirrorImage(changeType.paramsAry.MirrorValue, currentChooseProduct, true, true);
                break;

            case "sure_3DZaoxingding":
            // The sure and Full commands for the furred ceiling share one call with the same
            // flags; the difference, if any, is carried by paramsAry.
            case "Full_3DZaoxingding":
                //造型顶 宽度高度调整
                ChangeProduct.Instance.ModificationFurredCeilingWidthAndLength(changeType.paramsAry, currentChooseProduct, true, false);
                break;
            case "Angle_3DZaoxingding":
                //角度修改
                ChangeProduct.Instance.ModificationFurredCeilingAngle(changeType.paramsAry, currentChooseProduct);

                break;
            case "finetuning_3DZaoXingDing":
                ChangeProduct.Instance.ThreeDZaoXingDingFineTuning(changeType.paramsAry.changeType, currentChooseProduct);
                break;

            case "mirror_3DWallShi":
            case "mirror_3DZaoxingQiang":
            case "mirror_3DZaoxingding":
                // Mirroring wall decorations, sculpted walls and furred ceilings reuses the
                // furniture mirror routine.
                ChangeProduct.Instance.FurnitureMirrorImage(changeType.paramsAry.MirrorValue, currentChooseProduct, true, true);
                break;
            case "finetuning_3DWallShi":
                // While the sculpture/ceiling edit view is open, the whole ChangeType goes to the
                // edit view's material mover. Otherwise the direction string is treated as an
                // ordinary furniture fine-tune.
                if (EditSculptureFurredCeiling.Instance.GetCurIsEditView())
                {
                    EditSculptureFurredCeiling.Instance.moveGuiZaoNiSuCai(changeType);
                }
                else
                {
                    ChangeProduct.Instance.FurnitureFineTuning(changeType.paramsAry.changeType, currentChooseProduct);
                }
                break;
            case "change_RangeLight_JY":


                //紧邻光范围改变
                ChangeProduct.Instance.ChangeShadowLightRange((float)changeType.paramsAry.rangeValue, currentChooseProduct);
                break;

            case "change_IintensityLight_JY":
                //紧邻光亮度改变
                ChangeProduct.Instance.ChangeShadowLightBright((float)(changeType.paramsAry.intensityValue), currentChooseProduct);

                break;

            case "change_RangeLight_DJ":
                //点击射灯范围改变
                ChangeProduct.Instance.ChangeCeilingLightRange((float)changeType.paramsAry.rangeValue, currentChooseProduct);
                break;

            case "change_IintensityLight_DJ":
                //点击射灯亮度改变
                ChangeProduct.Instance.ChangeCeilingLightBright((float)(changeType.paramsAry.intensityValue), currentChooseProduct);
                break;
            case "sure_ChangeLightScale":
                //灯光尺寸修改
                ChangeProduct.Instance.ChangeCeilingLightScale(changeType.paramsAry, currentChooseProduct);
                break;
            case "finetuning_Light":
                // 灯光微调
                ChangeProduct.Instance.ChangCeilingLightFineTuning(changeType.paramsAry.changeType, currentChooseProduct);
                break;
            case "LengLight_DJ":
            case "NuanLight_DJ":
            case "ZiranLight_DJ":
                //吸顶灯类型切换
                ChangeProduct.Instance.ChangeCeilingLightType(changeType.methodType, currentChooseProduct);
                break;
            case "LengLight_JY":
            case "NuanLight_JY":
            case "ZiranLight_JY":
                // The same pattern for shadow lights: the Leng, Nuan or Ziran _JY label is
                // forwarded as the light type.
                ChangeProduct.Instance.ChangeShadowLightType(changeType.methodType, currentChooseProduct);
                break;
            case "sure_3DZaoxingqiang":
                //造型墙大小改变
                ChangeProduct.Instance.ModificationSculptureWidthAndLength(changeType.paramsAry, currentChooseProduct);
                break;
            case "sure_3DProductSucai":
                ChangeProduct.Instance.ModificationSucaiScale(changeType.paramsAry, currentChooseProduct);
                break;
            case "sure_3DGroup":
                ChangeProduct.Instance.Modification3DGroup(changeType.paramsAry, currentChooseProduct);
                break;
            case "modifyYaoXian":
                //修改腰线
                ChangeProduct.Instance.ModifyYaoXian(changeType.paramsAry, currentChooseProduct);
                break;
            case "deleteBoDaXian":
                //删除波打线
                ChangeProduct.Instance.modifyDeleteBoDaXian(changeType.paramsAry, currentChooseProduct, false);
                break;
            case "deleteYaoXian":
                ChangeProduct.Instance.ModifyDeleteYaoXian(changeType.paramsAry, currentChooseProduct);
                //删除腰线
                break;
            case "sure_GuiZaoNi":
                //铺贴微调
                if (EditSculptureFurredCeiling.Instance.GetCurIsEditView())
                {
                    // In the edit view the size change is made on the edit view's material;
                    // otherwise the scale is applied to the selected product.
                    EditSculptureFurredCeiling.Instance.changeGuiZaoNiSuCaiSize(changeType);
                }
                else
                {
                    ChangeProduct.Instance.ModificationGuiZaoNiScale(changeType.paramsAry, currentChooseProduct);
                }
                break;
            case "ChangeModel_3DProduct":
                //贵造腻换款
                if (EditSculptureFurredCeiling.Instance.GetCurIsEditView())
                {
                    EditSculptureFurredCeiling.Instance.changeGuiZaoNiPrice(changeType);
                }
                else
                {
                    // A positive ChildProductID means a replacement by child product. If
                    // roomProductGUID is given, currentChooseProduct is first overwritten with the
                    // object found for that GUID, so the selection field changes as a side effect.
                    // With no positive child ID, ModelID and MakeupID are converted to strings and
                    // a coroutine swaps the model and makeup.
                    if (changeType.paramsAry.ChildProductID > 0)
                    {
                        if (!string.IsNullOrEmpty(changeType.paramsAry.roomProductGUID))
                        {
                            currentChooseProduct = ShareMethods.GetProduct3DGObj(changeType.paramsAry.roomProductGUID);
                        }
                        ChangeProduct.Instance.replaceProduct(changeType.paramsAry.ChildProductID, currentChooseProduct, changeType.paramsAry.PriceID);
                    }
                    else
                        StartCoroutine(ChangeProduct.Instance.ChangeProductModelAndMakeUp(changeType.paramsAry.ModelID.ToString(), changeType.paramsAry.MakeupID.ToString(),
                                    changeType.paramsAry.PriceID, currentChooseProduct));
                }
                break;
            case "rotation_GuiZaoNi":
                // This rotation takes only the angle and no target object, unlike the other
                // branches.
                ChangeProduct.Instance.RotateGuiZaoNi(changeType.paramsAry.angle);
                break;

            case "full_3DZaoXingQiang":
            // Both spellings of the command map to the same fill routine.
            case "full_3DZaoxingQiang":
                ChangeProduct.Instance.chongMan3DZaoXingQiang(currentChooseProduct);
                break;
            default:
                //未知类型
                break;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("Modification3DHouseParams  end ");
    }
    /// <summary>
    /// 镜像图片转换透明过渡动画
    /// </summary>
    public void ModificationCustomImageTransitionData(string jsonvalue)
    {
        // The JSON is deserialized and its paramsAry is applied to the selected product through
        // ModificationCustomImageData, with the true flag.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationCustomImageTransitionData  start ");

        ChangeType changeType = new ChangeType();
        changeType = JsonConvert.DeserializeObject<ChangeType>(jsonvalue);

        //镜像图片修改拖动文字文件
        ModificationCustomImageData(changeType.paramsAry, currentChooseProduct, true);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ModificationCustomImageTransitionData  end ");
    }


    // Update is called once per frame
    void Update()
    {


        // While cloudRenderStatus is true, the camera-position check runs every frame, including
        // all of its diagnostic log calls and raycasts.
        if (cloudRenderStatus)
        {
            //3D模式下才进行布局  云渲染状态才更新 和位置必须在墙内
            reloadCloudRenderCameraStatus();

        }

        //键盘微调
        if (ShareMethods.is3D == true)
        {
            // Keyboard nudging is read only in 3D mode.
            CheckMoveFurniture();
        }

         
        // Walls are refreshed whenever the orbit component reports that the camera position moved.
        // This assumes _3DCamera carries a TBOrbit component.
        if (_3DCamera.activeSelf && _3DCamera.GetComponent<TBOrbit>().PosMoved == true)
        {
            RefulshWall(true);
        }
    }

    /// <summary>
    /// 更新模式下的  位置更新   仅限off 产品
    /// </summary>
    void CheckMoveFurniture()
    {
        //向上
        if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W))
        {
            //向上移动
            FineTurning("up");
        }
        //向下
        else if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S))
        {
            //向下移动
            FineTurning("down");
        }
        //向左
        else if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A))
        {
            //向左移动
            FineTurning("left");
        }
        //向右
        else if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D))
        {
            //向右移动
            FineTurning("right");
        }
    }
    /// <summary>
    /// Nudges one target by one step in the direction dir. First choice is the selected product,
    /// when it is also the wall-size tool's current object and has product data; it is sent as a
    /// finetuning_3DProduct JSON command through CUserInterface. Second is a CeilingPartitionFloor
    /// object, sent to the partition fine-tune. Third is a selected cloud light, moved directly.
    /// Since the arrow/WASD reader is an else-if chain using GetKeyDown, at most one step is taken
    /// per frame for each key press.
    /// </summary>
    void FineTurning(string dir)
    {
        ChangeType changeType = new ChangeType();
        // The direction goes into paramsAry.changeType, the same field the finetuning_3DProduct
        // branch of Modification3DHouseParams reads.
        changeType.paramsAry.changeType = dir;

        if (currentChooseProduct != null && DrawWallSizeInfo.current.currentObj != null && currentChooseProduct == DrawWallSizeInfo.current.currentObj)
        {

            // The product GUID is the name part before the first underscore. For example, a name
            // of "abc_2" gives the GUID "abc". Only products found in the product data are nudged.
            if (ShareMethods.GetProductDataByGUID(currentChooseProduct.name.Split('_')[0]) != null)
            {
                changeType.methodType = "finetuning_3DProduct";
                string jsonvalue = JsonConvert.SerializeObject(changeType);
                CUserInterface.userInterface.fnModifyProduce3D(jsonvalue);
            }
        }
        else if (DrawWallSizeInfo.current.currentObj != null && DrawWallSizeInfo.current.currentObj.tag.Contains("CeilingPartitionFloor"))
        {

            // The partition tool's current ceiling object is set before the fine-tune call,
            // because that call only receives the direction.
            DrawCeilingPartition.current.currentChooseCeilingObj = DrawWallSizeInfo.current.currentObj;
            CUserInterface.userInterface.fnFineTuningDrawCeilingPartition(dir);
        }

        else if (curTapOneSelectLight != null && curTapOnSelectLightDto != null && isSetCloudLight)
        {
            // Lights move 0.05 local units per key press, in the parent's horizontal plane: up and
            // down change z, left and right change x, and y is never touched. For example, local
            // (1, 2, 3) pressed up becomes (1, 2, 3.05).
            float fixdNum = 0.05f;


            Vector3 curLocalPos = curTapOneSelectLight.transform.localPosition;
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("FurnitureFineTuning 4");
            if (dir.Equals("up"))
            {
                curTapOneSelectLight.transform.localPosition = new Vector3(curLocalPos.x, curLocalPos.y, curLocalPos.z + fixdNum);
            }
            else if (dir.Equals("down"))
            {
                curTapOneSelectLight.transform.localPosition = new Vector3(curLocalPos.x, curLocalPos.y, curLocalPos.z - fixdNum);
            }
            else if (dir.Equals("left"))
            {
                curTapOneSelectLight.transform.localPosition = new Vector3(curLocalPos.x - fixdNum, curLocalPos.y, curLocalPos.z);
            }
            else if (dir.Equals("right"))
            {
                curTapOneSelectLight.transform.localPosition = new Vector3(curLocalPos.x + fixdNum, curLocalPos.y, curLocalPos.z);
            }


            if (ShareMethods.shareMethods.my3DDragArrow != null)
            {
                // The arrow is repositioned to follow the light, then the light's data is
                // refreshed from its new transform, so the stored data matches what is shown.
                ShareMethods.shareMethods.my3DDragArrow.setArrowPosition();
            }

            CHouse3D_Drag.current.moveEndReflushLightData(curTapOnSelectLightDto, curTapOneSelectLight.transform);
        }

    }

    /// <summary>
    /// 重新加载  云渲染状态
    /// </summary>
    void reloadCloudRenderCameraStatus()
    {
        // When isSetCloudLight is true the button is simply enabled. Otherwise the camera counts
        // as out of the room if it is above the room height, or if no downward ray hits an object
        // whose name contains both "_3DFloor" and the current room GUID.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("reloadCloudRenderCameraStatus  start ");

        //特值的直接显示可以云渲染
        if (isSetCloudLight)
        {
            CSencesController.Instance.fnSetCloudRenderBtnStatus(true, false);

        }
        else
        {
            RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);

            //要求与当前 房间内 初步判断
            bool isOut = false;

            // Example: with a room height of 2.8 and a camera local y of 3.0, the camera is out
            // and the forward-wall test below runs.
            if (_3DCamera.transform.localPosition.y > ShareMethods.returnRoomHeight(roomDto))
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("reloadCloudRenderCameraStatus  1 ");
                isOut = true;
            }
            else
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("reloadCloudRenderCameraStatus  2 ");
                // Both ray origins in this method use the camera's localPosition, while the camera
                // distances further down use its world position.
                var hitsCollider = Physics.RaycastAll(_3DCamera.transform.localPosition, Vector3.down, 10000f); //设置相交的线

                if (hitsCollider.Length > 0)
                {
                    bool isHit = false;

                    foreach (RaycastHit hit in hitsCollider)
                    {
                        //判断是否相交
                        if (hit.transform.name.Contains("_3DFloor") &&
                            hit.transform.name.Contains(ShareMethods.currentClickRoomGUID))
                        {
                            isHit = true;
                            break;
                        }
                    }
                    if (!isHit)
                    {
                        isOut = true;
                    }
                }
                else
                {
                    isOut = true;
                }
            }
            if (isOut)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("reloadCloudRenderCameraStatus  3 ");

                // RaycastAll without a maxDistance casts an unbounded ray, so the factor of 50
                // changes only the length of direction, not how far the ray reaches.
                Vector3 direction = _3DCamera.transform.TransformDirection(Vector3.forward) * 50f;

                var hits = Physics.RaycastAll(_3DCamera.transform.localPosition, direction); //设置相交的线
                if (hits.Length > 0)
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("reloadCloudRenderCameraStatus  4 ");


                    Camera temCamera = _3DCamera.GetComponent<Camera>();

                    // Despite its name, maxDis ends up holding the nearest qualifying hit
                    // distance, seeded by the first hit through isFistHit. Qualifying hits are
                    // Wall or Celling objects, and Furniture whose great-grandparent is tagged
                    // WallParent. If nothing qualifies, maxDis stays 0 and the product check runs.
                    float maxDis = 0;

                    bool isFistHit = true;
                    foreach (RaycastHit hit in hits)
                    {
                        //判断是否相交 墙壁
                        if (hit.transform.CompareTag("Wall") || hit.transform.CompareTag("Celling"))
                        {

                            if (isFistHit)
                            {
                                isFistHit = false;

                                maxDis = Vector3.Distance(hit.point, _3DCamera.transform.position);
                            }
                            else
                            {
                                if (Vector3.Distance(hit.point, _3DCamera.transform.position) < maxDis)
                                {
                                    maxDis = Vector3.Distance(hit.point, _3DCamera.transform.position);
                                }
                            }
                        }
                        else
                        {
                            if (hit.transform.CompareTag("Furniture") && hit.transform.parent != null
                    && hit.transform.parent.parent != null && hit.transform.parent.parent.parent != null
                    && hit.transform.parent.parent.parent.CompareTag("WallParent"))
                            {
                                //标签冲突  需要  2层 null 检查  家具

                                if (isFistHit)
                                {
                                    isFistHit = false;

                                    maxDis = Vector3.Distance(hit.point, _3DCamera.transform.position);
                                }
                                else
                                {
                                    if (Vector3.Distance(hit.point, _3DCamera.transform.position) < maxDis)
                                    {
                                        maxDis = Vector3.Distance(hit.point, _3DCamera.transform.position);
                                    }
                                }

                            }

                        }
                    }

                    // Example: with a near clip plane of 0.3 and the nearest wall 2.0 away, the
                    // button status is set to (false, false). A wall closer than the near plane
                    // instead hands the decision to the product check.
                    if (maxDis > temCamera.nearClipPlane)
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("reloadCloudRenderCameraStatus  5 ");


                        CSencesController.Instance.fnSetCloudRenderBtnStatus(false, false);
                    }
                    else
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("reloadCloudRenderCameraStatus  6 ");

                        checkRenderCameraInsideTheProduct();



                    }
                }
            }
            else
            {

                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("reloadCloudRenderCameraStatus  7 ");

                // When the camera is inside the room, the decision is left entirely to the product
                // check.
                checkRenderCameraInsideTheProduct();
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("reloadCloudRenderCameraStatus  end ");
    }

    /// <summary>
    /// 相机镜头内是否存在产品  摄像机四周加两层准星追踪 
    /// </summary>
    public void checkRenderCameraInsideTheProduct()
    {
        // Outside 3D mode, or with cloud rendering off, the button is set to (true, false) and the
        // method returns before any of the shared lists are filled.
        if (ShareMethods.is3D == false || cloudRenderStatus == false)
        {
            CSencesController.Instance.fnSetCloudRenderBtnStatus(true, false);
            return;
        }

        var roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);

        //检测射线从摄像机出发向前
        Vector3 clipPos = _3DCamera.transform.position;
        Vector3 direction = _3DCamera.transform.TransformDirection(Vector3.forward) * 50f;

        // MoveTowards shifts clipPos by at most nearClipPlane toward the point given by direction,
        // so the casts start roughly at the near plane.
        clipPos = Vector3.MoveTowards(clipPos, direction, _3DCamera.GetComponent<Camera>().nearClipPlane);//向前移动近裁剪面距离

        // Forward hits within 200 units that are Furniture with a grandparent add that grandparent
        // to cameraHit3DGObjs.
        var hits = Physics.RaycastAll(clipPos, direction, 200f); //设置相交的线

        #region 检测摄像机前

        if (hits.Length > 0)
        {
            foreach (RaycastHit hit in hits)
            {
                if (hit.transform.parent != null && hit.transform.parent.parent != null && hit.transform.CompareTag("Furniture"))
                {
                    //标签冲突  需要  2层 null 检查  家具
                    cameraHit3DGObjs.Add(hit.transform.parent.parent.gameObject);
                }
            }
        }

        // A second ray is cast downward from one unit above the room height over clipPos. For
        // example, with a height of 2.8 and clipPos.y 1.5 it starts at y 5.3. Furniture
        // grandparents not already seen in front of the camera go into hit3DGObj, and Wall objects
        // named WallMesh__Top go into wallTopGObj.
        var hitsCollider = Physics.RaycastAll(new Vector3(clipPos.x, clipPos.y + ShareMethods.returnRoomHeight(roomDto) + 1f, clipPos.z), Vector3.down, 200f); //设置相交的线


        if (hitsCollider.Length > 0)
        {
            foreach (RaycastHit hit in hitsCollider)
            {
                if (hit.transform.parent != null && hit.transform.parent.parent != null && hit.transform.CompareTag("Furniture"))  //标签冲突  需要  2层 null 检查  家具
                {
                    if (!cameraHit3DGObjs.Contains(hit.transform.parent.parent.gameObject)) //重复判断屏幕碰撞
                    {
                        hit3DGObj.Add(hit.transform.parent.parent.gameObject);
                    }
                }
                else if (hit.transform.parent != null && hit.transform.CompareTag("Wall") && hit.transform.name == "WallMesh__Top") //墙 顶
                {
                    wallTopGObj.Add(hit.transform.gameObject);
                }
            }
        }
        #endregion

        // Any hit on a wall top decides the result on its own, as (false, false), and no mesh
        // tests are run.
        if (wallTopGObj.Count > 0)
        {
            //标签为墙顶 有碰撞
            CSencesController.Instance.fnSetCloudRenderBtnStatus(false, false);
        }
        else
        {
            bool isHit = false;

            foreach (GameObject proObj in hit3DGObj)
            {

                MeshFilter[] childMeshFilters = proObj.GetComponentsInChildren<MeshFilter>();

                bool is_Intersection = false;
                // Each candidate's child meshes are tested for a segment intersection from clipPos
                // along direction. The first intersecting product stops the loop and the status
                // becomes (false, true); if none intersects, it becomes (true, false).
                CHouse2D.cHouse2D.FindSegmentIntersectionFurnitureGObj(childMeshFilters, clipPos, direction, out is_Intersection, false);
                if (is_Intersection)
                {
                    isHit = true;
                    break;
                }

            }

            if (isHit)
            {
                CSencesController.Instance.fnSetCloudRenderBtnStatus(false, true);
            }
            else
            {
                CSencesController.Instance.fnSetCloudRenderBtnStatus(true, false);
            }
        }

        // All three lists are shared fields and are cleared here, so the next frame's call starts
        // with them empty.
        cameraHit3DGObjs.Clear();
        hit3DGObj.Clear();
        wallTopGObj.Clear();
    }


    void MyDragBegin(int fingerIndex, Vector2 fingerPos)
    {

        // The cursor drag status is set before any logging, for every finger index.
        DrawRoomScript.drawRoomScript.SetCursDragStatus(true);

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragBegin  start ");

        if (fingerIndex == 2)
        {
            // Only finger index 2 records mouseLastPoint, which maps the screen position onto the
            // x-z plane divided by ShareMethods.exceptNum. If exceptNum were 100, a finger
            // position of (200, 100) would give (2, 0, 1).
            mouseLastPoint = new Vector3(fingerPos.x, 0, fingerPos.y) / ShareMethods.exceptNum;
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragBegin  end ");
    }


}
