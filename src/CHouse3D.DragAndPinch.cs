/*
 * Routes touch and mouse gestures in the 3D house view. A pinch zooms the orthographic camera. A
 * two-finger drag pans the camera. A one-finger drag goes, depending on the active mode, to the
 * light, panoramic camera, 3D mark or object and wall-size drag handlers. A tap picks a light. The
 * handlers share flags (isBeginOndrag, isDoubleDrag, isPinch) and recorded points (fingerDownV2,
 * mouseLastPoint), so each drag's Ended phase must reset isBeginOndrag to true, or the next drag
 * never runs its Begin step.
 */
using UnityEngine;
using System.Collections;
public partial class CHouse3D : MonoBehaviour
{

	/// <summary>
	/// Pans the camera by the finger's movement since the last call, so mouseLastPoint must already
	/// hold the previous point when it runs; on a two-finger drag OnDrag calls MyDragBegin before
	/// the first MyDragMove. It does nothing while the 3D drag arrow is open and the pointer is
	/// over it.
	/// </summary>
	void MyDragMove(int fingerIndex,Vector2 fingerPos,Vector2 delta){
		if(ShareMethods.shareMethods.my3DDragArrow!=null&&ShareMethods.shareMethods.my3DDragArrow.isOpen&&ShareMethods.shareMethods.my3DDragArrow.isOverArrow){
			return;
		}
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragMove  start ",false);
		// Screen x maps to world x and screen y to world z, with y left at 0, so the camera height
		// never changes. With exceptNum as k, a previous point of (100,0,50)/k and a finger at
		// (110,60) give a step of (10,0,10)/k.
		Vector3 nowptLastPosition=new Vector3( fingerPos.x , 0, fingerPos.y )/ ShareMethods.exceptNum- mouseLastPoint;
		// The step is subtracted, so the camera moves against the finger and the scene appears to
		// follow it.
		_3DCamera.transform.localPosition-=nowptLastPosition;
		RefulshWall(true);
		// Storing the current point after the move makes each call apply only its own increment;
		// without it the pan would add up.
		mouseLastPoint=new Vector3( fingerPos.x , 0, fingerPos.y )/ ShareMethods.exceptNum;
		ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragMove  end ",false);
	}
	
    /// <summary>
    /// Tracks the pinch phases: Started sets isPinch, which makes OnDrag ignore drags, Updated
    /// zooms and Ended clears the flag and finishes the room scale.
    /// </summary>
    void OnPinch(PinchGesture gesture)
    {
		if(PanelManger.IsClickOnUGUI)
		{
			// isPinch is cleared here too, so a pinch that ends over the UI does not leave
			// one-finger drags blocked.
			isPinch=false;
			return;
		}
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragMove  start ",false);
		if(AccurateDrawShareMathods.current.showEditWallMark3D){
			return;
		}
       
		if (FastLoadShowRoom.current.isFastLoad)
			return;
        if (gesture.Phase == ContinuousGesturePhase.Started)//开始
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragMove  1 ",false);
			// This value is only a starting point: MyOnPinchMove reloads curScaleSize from
			// TBOrbit.IdealDistance on every update.
			curScaleSize = _3DCamera.GetComponent<Camera>().orthographicSize;
			isPinch = true;
		}
        else if (gesture.Phase == ContinuousGesturePhase.Updated)//更新
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragMove  2 ",false);
            MyOnPinchMove(gesture);
		}
        else if (gesture.Phase == ContinuousGesturePhase.Ended)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragMove  3 ",false);
			isPinch = false;

			// On phones, when a mini model material is being edited, the mobile mini menu is shown
			// again once the pinch ends.
			CSencesController.Instance.fnfinishScaleRoom();
			
			if (EditSculptureFurredCeiling.Instance.isEditMiniModelMaterial)
			{
				if (ShareMethods.curDeviceType == MyDeviceType.Android ||
					ShareMethods.curDeviceType == MyDeviceType.iPhone)
				{
					MobileMiniPanel.Instance.ShowMenu();
				}
			}
		}
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyDragMove  end ",false);
	}

	/// <summary>
	/// Turns one pinch update into a new orthographic size. The step is Gap/1000. Fingers closing
	/// (Delta &lt; 0) add the step and fingers spreading subtract it, with the result clamped to
	/// the min and max scale sizes.
	/// </summary>
	void MyOnPinchMove(PinchGesture gesture)
	{
        // For example, a Gap of 300 gives a step of 0.3, so an IdealDistance of 5 with a negative
        // Delta becomes 5.3, unless camera3DmaxScaleSize is lower.
        float bianliang =gesture.Gap/1000f;
        curScaleSize = GlobalObject.camera3D.gameObject.GetComponent<TBOrbit>().IdealDistance;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyOnPinchMove  start ",false);
		if(gesture.Delta<0)
		{
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyOnPinchMove  1 ",false);
			if (curScaleSize + bianliang >= camera3DmaxScaleSize) {
				curScaleSize = camera3DmaxScaleSize;
			} else {
				curScaleSize += bianliang;
			}
		}
		else
		{
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyOnPinchMove  2 ",false);
            if (curScaleSize - bianliang <= camera3DminScaleSize) {
				curScaleSize = camera3DminScaleSize;
			} else {
				curScaleSize -= bianliang;
			}
		}
		
		// The camera size has a floor of 1 even when camera3DminScaleSize is below 1; curScaleSize
		// itself keeps the unfloored value.
		_3DCamera.GetComponent<Camera>().orthographicSize = curScaleSize>1?curScaleSize:1;
        // The panel gets 20 minus the size, together with 1 and 20, so zooming in raises the
        // value: a size of 5.3 sends 14.7.
        UIBaseManger.GetWindow<SetCameraScalePanel>().SetInitValue(20 - curScaleSize, 1, 20);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("MyOnPinchMove  end ",false);
    }

    /// <summary>
    /// Records where the press started; OnDrag uses this point, not the current position, when it
    /// begins a one-finger drag.
    /// </summary>
    void OnFingerDown(FingerDownEvent gesture){
		fingerDownV2=gesture.Position;
	}

    /// <summary>
    /// The checks run in a fixed order of priority: UI clicks, home mode, wall-mark editing, door
    /// and window hole editing, then pause or pinch. Only after these does the drag reach the
    /// two-finger pan or the one-finger mode handlers.
    /// </summary>
    void OnDrag(DragGesture gesture) {
        if (PanelManger.IsClickOnUGUI) {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag  start ", false);

        // In home mode the walls are refreshed on every drag, and a cloud light can be dragged
        // only on Windows; no other drag handling runs.
        if (AppMode.HomeMode == DrawRoomScript.drawRoomScript.AppCurrentMode) {
            RefulshWall(true);
            if (isSetCloudLight && ShareMethods.curDeviceType == MyDeviceType.Windows) {
                homeModelDragLight(gesture);
            }
            return;
        } else if (AccurateDrawShareMathods.current.showEditWallMark3D) {
            return;
        } else if (AccurateDrawShareMathods.current.showEditDoorWinHole3D) {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag  1 ", false);
            return;
        } else if (ShareMethods.shareMethods.isPauseUnity || isPinch) {
            RefulshWall(true);
            return;
        } else {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag  2 ", false);
            if (gesture.Phase == ContinuousGesturePhase.Updated) {

                //作用:判断是否双指
                if (!DrawCeilingPartition.current.isBeginDrawCeiling) {
                    // A drag counts as two-finger if one is already running, if both mouse buttons
                    // are held or if there are exactly two touches. Its first update calls
                    // MyDragBegin and later updates call MyDragMove. This check is skipped while a
                    // ceiling is being drawn.
                    if ((isDoubleDrag || (Input.GetMouseButton(0) && Input.GetMouseButton(1)) || Input.touches.Length == 2) ) {
                        if (isDoubleDrag) {
                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleDrag  2 ", false);
                            MyDragMove(2, gesture.Position, gesture.DeltaMove);
                        } else {
                            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleDrag  3 ", false);
                            isDoubleDrag = true;
                            MyDragBegin(2, gesture.Position);

                        }
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag  end ", false);
                        return;
                    }

                }

                // On the first one-finger update the chosen mode begins at the press point from
                // OnFingerDown; isBeginOndrag stays false until Ended, so later updates go to the
                // update handlers.
                if (isBeginOndrag) {
                    isBeginOndrag = false;

                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag  3 ", false);

                    
                    if (isSetCloudLight) {

                        CHouse3D_Drag.current.OnDragMyLightBegin(1, fingerDownV2);

                    }else if (isSetQuanJingCamera)
                    {
                        CHouse3D_Drag.current.OnDragQuanJingCameraBegin(1, fingerDownV2);
                    }
                    else if (ShareMethods.currentProgramData.ProviderType == 2) {
                        AccurateDrawShareMathods.current.OnDrag3DMarkBegin(fingerDownV2);
                    } else {

                        GameObject objTarget = null; Vector3 vectorTarget=Vector3.zero;
                        // The object under the press point becomes the drag target for the object
                        // and wall-size handlers; objTarget stays null if the call finds nothing.
                        OnTap3DSelectGameObject.Get3DHitGameObject(fingerDownV2, out objTarget,out vectorTarget, true); 
                        
                        CHouse3D_Drag.current.OnDragMoveBegin(1, fingerDownV2, objTarget);
                        DrawWallSizeInfo.current.OnDragMoveBegin(1, fingerDownV2, objTarget);

                        // A ceiling is started only with fewer than two touches, so a second
                        // finger landing does not start one.
                        if (DrawCeilingPartition.current.isBeginDrawCeiling&&Input.touches.Length<2) {
                            DrawCeilingPartition.current.CreateCeilingBegin();
                        }
                    }
                } else {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag  4 ", false);
                    if (isSetCloudLight) {
                        RefulshWall(true);
                        CHouse3D_Drag.current.onDragMyLightUpdate(1, gesture.Position, gesture.DeltaMove);
                        
                    }else if (isSetQuanJingCamera)
                    {
                        RefulshWall(true);
                        CHouse3D_Drag.current.onDragQuanJingCameraUpdate(1, gesture.Position, gesture.DeltaMove);
                    }
                    else if (ShareMethods.currentProgramData.ProviderType == 2) {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag  5 ", false);
                        AccurateDrawShareMathods.current.My3DDragSetDoorWinDisplayStatus();
                        AccurateDrawShareMathods.current.onDrag3DMarkUpadte(gesture.Position);
                    } else if (DrawCeilingPartition.current.isDrawCeilingState) {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag  6 ", false);

                        CHouse3D_Drag.current.OnDragMoveUpDate(1, gesture.Position, gesture.DeltaMove);
                        DrawWallSizeInfo.current.OnDragMoveUpDate(1, gesture.Position, gesture.DeltaMove);

                        if (DrawCeilingPartition.current.isBeginDrawCeiling && Input.touches.Length < 2) {


                            DrawCeilingPartition.current.CreateCeilingUpDate();


                        }
                    } else {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag  7 ", false);
                        RefulshWall(true);
                        CHouse3D_Drag.current.OnDragMoveUpDate(1, gesture.Position, gesture.DeltaMove);
                        DrawWallSizeInfo.current.OnDragMoveUpDate(1, gesture.Position, gesture.DeltaMove);

                    }
                }

            } else if (gesture.Phase == ContinuousGesturePhase.Ended) {

                DrawRoomScript.drawRoomScript.SetCursDragStatus(false);
                // A two-finger drag ends by resetting its flags only; none of the mode End
                // handlers run, because no mode Begin was called.
                if (isDoubleDrag) {
                    isDoubleDrag = false;
                    isBeginOndrag = true;
                    if (EditSculptureFurredCeiling.Instance.isEditMiniModelMaterial)
                    {
                        if (ShareMethods.curDeviceType == MyDeviceType.Android ||
                            ShareMethods.curDeviceType == MyDeviceType.iPhone)
                        {
                            MobileMiniPanel.Instance.ShowMenu();
                        } 
                    }
                } else {

                    isBeginOndrag = true;
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag  8 ", false);
                    if (isSetCloudLight) {
                        CHouse3D_Drag.current.onDragMyLightEnd(1, gesture.Position);
                    }else if (isSetQuanJingCamera)
                    {
                        CHouse3D_Drag.current.onDragQuanJingCameraEnd(1, gesture.Position);
                    }
                    else if (ShareMethods.currentProgramData.ProviderType == 2) {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag  9 ", false);
                        AccurateDrawShareMathods.current.onDrag3DMarkEnd(gesture.Position);
                    } else {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag  10 ", false);
                        CHouse3D_Drag.current.OnDragMoveEnd();
                        DrawWallSizeInfo.current.OnDragMoveEnd();

                        if (DrawCeilingPartition.current.isBeginDrawCeiling) {
                            DrawCeilingPartition.current.CreateCeilingEnd();
                        }

                        // Walls are refreshed once at the end and again 0.2 seconds later by
                        // dragEndRefulshWall, giving the end handlers time to settle.
                        RefulshWall(false);
                        StartCoroutine(dragEndRefulshWall());
                    }
                    if (EditSculptureFurredCeiling.Instance.isEditMiniModelMaterial)
                    {
                        if (ShareMethods.curDeviceType == MyDeviceType.Android ||
                            ShareMethods.curDeviceType == MyDeviceType.iPhone)
                        {   
                            MobileMiniPanel.Instance.ShowMenu();
                        }
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag  end ", false);
	}

    /// <summary>
    /// Follows the same begin, update and end pattern as OnDrag for a cloud light in home mode. It
    /// begins at the current gesture position instead of fingerDownV2, and resets isBeginOndrag on
    /// Ended.
    /// </summary>
    void homeModelDragLight(DragGesture gesture) {
        if (gesture.Phase == ContinuousGesturePhase.Updated) {
            if (isBeginOndrag) {
                isBeginOndrag = false;

                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDrag  3 ", false);
                CHouse3D_Drag.current.OnDragMyLightBegin(1, gesture.Position);
            } else {
                CHouse3D_Drag.current.onDragMyLightUpdate(1, gesture.Position, gesture.DeltaMove);
            }
        } else if (gesture.Phase == ContinuousGesturePhase.Ended) {
            isBeginOndrag = true;
            CHouse3D_Drag.current.onDragMyLightEnd(1, gesture.Position);
        }
    }
	/// <summary>
	/// Waits 0.2 seconds of scaled game time before the second wall refresh, so a zero time scale
	/// delays it.
	/// </summary>
	IEnumerator dragEndRefulshWall()
	{
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("dragEndRefulshWall ",false);   
		yield return new WaitForSeconds(0.2f);
		RefulshWall(false);
	}


	
	/// <summary>
	/// Drops the current light selection: it hides the 3D arrow object, clears the selected light
	/// and its data object, and notifies the wall-size display.
	/// </summary>
	public void clearTapOneSelectLight()
	{
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("clearTapOneSelectLight ",false);
		GlobalObject.threeDJianTou.SetActive(false);
		curTapOneSelectLight=null;
		curTapOnSelectLightDto=null;
		DrawWallSizeInfo.current.OnTapChooseLightEnd();
	}

    /// <summary>
    /// Casts a ray up to 10000 units through the mouse position and selects the first MyLightTag
    /// hit in the returned array. A collider named "taiyang" counts only on an iPad. If nothing
    /// matches, the selection is cleared.
    /// </summary>
    void onTapLight() {
        if (PanelManger.IsClickOnUGUI){
            return;
        }

        bool isClean = true;
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("onTapLight start ",false);
        RaycastHit[] cols = Physics.RaycastAll(ShareMethods.EvnorenScreenPointToRay(Input.mousePosition, GlobalObject.camera3D), 10000);
        foreach (RaycastHit hit in cols) {
            // The two branches do the same work and differ only in which colliders they accept;
            // break stops at the first match.
            if (hit.transform.CompareTag("MyLightTag")&&hit.collider.name!="taiyang"){
                curTapOneSelectLight = hit.transform.parent.gameObject;
                // The arrow object is moved to the light only if it is already visible; it is not
                // shown here.
                if (GlobalObject.threeDJianTou.activeSelf) {
                    GlobalObject.threeDJianTou.transform.localPosition = curTapOneSelectLight.transform.localPosition;
                }
                DrawWallSizeInfo.current.OnTapChooseLight();
                if (ShareMethods.shareMethods.my3DDragArrow != null) {

                    // The light's data is found by its GameObject name inside the room of
                    // currentClickRoomGUID and handed to the drag arrow, which opens on the
                    // selected light.
                    LightDto my3DLigDto = ShareMethods.getLightByName(ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID), curTapOneSelectLight.name);

                    ShareMethods.shareMethods.my3DDragArrow.openOrCloseDragArrow(true, curTapOneSelectLight, null, my3DLigDto, null);
                    curTapOnSelectLightDto = my3DLigDto;
                }
                isClean = false;
                break;
            }else if (hit.transform.CompareTag("MyLightTag") && hit.collider.name == "taiyang" && ShareMethods.curDeviceType==MyDeviceType.iPad) {
                curTapOneSelectLight = hit.transform.parent.gameObject;
                if (GlobalObject.threeDJianTou.activeSelf) {
                    GlobalObject.threeDJianTou.transform.localPosition = curTapOneSelectLight.transform.localPosition;
                }
                DrawWallSizeInfo.current.OnTapChooseLight();
                if (ShareMethods.shareMethods.my3DDragArrow != null) {

                    LightDto my3DLigDto = ShareMethods.getLightByName(ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID), curTapOneSelectLight.name);

                    ShareMethods.shareMethods.my3DDragArrow.openOrCloseDragArrow(true, curTapOneSelectLight, null, my3DLigDto, null);
                    curTapOnSelectLightDto = my3DLigDto;
                }
                isClean = false;
                break;
            }
        }
        if (isClean) {
            clearTapOneSelectLight();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("onTapLight end ",false);
    }

}
