using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Networking;
using LitJson;
using Newtonsoft.Json;
#if UNITY_EDITOR
#endif
using GaiaDrawingEnginee.Attachment;

public partial class CHouse3D : MonoBehaviour
{
    #region Tap One Action
    //点击选择
    private void OnTap(TapGesture gesture)
    {
        t2 = Time.realtimeSinceStartup;
        if (t2 - t1 < 0.25 && Vector2.Distance(LastTapgesture, gesture.Position) < ShareMethods.tapPointDistanceNum)
        {
            LastTapgesture = gesture.Position;
            t1 = t2;
            return;
        }
        LastTapgesture = gesture.Position;
        t1 = t2;

        if (quanJingObj.activeSelf)
        {
            return;
        }
        if (ShareMethods.shareMethods.isAddProductGroup)//合组动作
        {
            if (PanelManger.IsClickOnUGUI)
            {
                return;
            }
            DrawLineTo2D.current.onTapAddProductToGroup3D(gesture.Position);
            return;
        }
        if (DrawWallSizeInfo.current.LoadingBOX != null && DrawWallSizeInfo.current.LoadingBOX.GetComponent<BoxCollider>() != null && DrawWallSizeInfo.current.LoadingBOX.transform.GetChild(0).name == "Cube")
        {
            DrawWallSizeInfo.current.LoadingBOX = null;

        }

        if (EditSculptureFurredCeiling.Instance.isEditMiniModelMaterial)
        {
            if (PanelManger.IsClickOnUGUI)
            {
                if (ShareMethods.curDeviceType == MyDeviceType.Android || ShareMethods.curDeviceType == MyDeviceType.Unknow)
                {
                    MobileMiniPanel.Instance.ShowMenu();
                }
                return;
            }
            if (ShareMethods.curDeviceType == MyDeviceType.iPad)
            {
                if (HouseUIManger.Instance != null && HouseUIManger.Instance.MiniMatNodePanel != null && HouseUIManger.Instance.MiniMatNodePanel.gameObject.activeSelf)
                {
                    HouseUIManger.Instance.MiniMatNodePanel.Close();
                }

            }
            else if (ShareMethods.curDeviceType == MyDeviceType.Windows)
            {
                UIBaseManger.GetWindow<ChangeMatNodePanel>().Close();
            }
            else
            {
                if (MobileMiniPanel.Instance != null && MobileMiniPanel.Instance.gameObject.activeSelf)
                {
                    MobileMiniPanel.Instance.unSelect();
                }
            }
        }
        else
        {
            if (PanelManger.IsClickOnUGUI)
            {
                return;
            }
        }
        ChangeProduct.Instance.Close3DMarginLine();

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap start ");
        //漫游移动中不能选中
        if (WallCenterLineDrawScript.current.isProhibitGesture())
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 2 ");
        //操作复原器门审查打开时不能选中
        if (ShareMethods.shareMethods.isPauseUnity)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 3 ");
        if (curIsLongPress)
        {
            curIsLongPress = false;
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 4 ");
            return;
        }

        if (isSetCloudLight)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 5 ");
            onTapLight();
            if (ShareMethods.curDeviceType != MyDeviceType.iPad && ShareMethods.curDeviceType != MyDeviceType.MacOS && ShareMethods.curDeviceType != MyDeviceType.Windows)
            {
                myTapTwoLightAction();
            }
        }
        else if (cloudRenderStatus)
        {
            if (ShareMethods.curDeviceType != MyDeviceType.iPad && ShareMethods.curDeviceType != MyDeviceType.MacOS && ShareMethods.curDeviceType != MyDeviceType.Windows)
            {
                CSencesController.Instance.fnTwoClickCloseIOSUI("3");
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse 3d OnTap begin");
        if (CSencesController.Instance.IsLock3D)
        {

            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 6 ");
            if (!cloudRenderStatus && !isSetQuanJingCamera)
            {
                CSencesController.Instance.fnTwoClickCloseIOSUI("3");
            }


            if (ShareMethods.curDeviceType == MyDeviceType.Android || ShareMethods.curDeviceType == MyDeviceType.Unknow)
            {
                if (isSetQuanJingCamera && GlobalObject.quanJingXiangJi != null && GlobalObject.quanJingXiangJi.activeSelf)
                {
                    CSencesController.Instance.fnTwoClickCloseIOSUI("3");
                }
            }
            return;
        }
        if (!cloudRenderStatus || !curIsLongPress)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 7 ");
            if (!isBeginDrawBoDaXian && !DrawCeilingPartition.current.isDrawCeilingState && !FastLoadShowRoom.current.isFastLoad && !EditSculptureFurredCeiling.Instance.isEditMiniModelMaterial)
            {
                if (AccurateDrawShareMathods.current.showEditDoorWinHole3D || AccurateDrawShareMathods.current.showEditWallMark3D)
                {
                    CSencesController.Instance.fnTwoClickCloseIOSUI("2");
                }
                else
                {
                    CSencesController.Instance.fnTwoClickCloseIOSUI("3");
                }
            }
        }

        if (DrawCeilingPartition.current.isDrawCeilingState)
        {
            DrawCeilingPartition.current.currentChooseCeilingObj = null;
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 8 ");
            CSencesController.Instance.fnCloseCeilingDrawView();
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 9 ");
        if (DrawWallSizeInfo.current.currentXNT != null && DrawWallSizeInfo.current.currentXNT.GetComponent<BoxCollider>() != null && DrawWallSizeInfo.current.currentXNT.transform.CompareTag("Furniture"))
        {
            DrawWallSizeInfo.current.currentXNT.GetComponent<BoxCollider>().enabled = false;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 10 ");
        if (EditSculptureFurredCeiling.Instance.GetCurIsEditView())
        {
            EditSculptureFurredCeiling.Instance.onTapFurniture();
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 11 ");
        if (ShareMethods.currentProgramData.ProviderType == 2)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 12 ");
            AccurateDrawShareMathods.current.OnTap3D(gesture.Position);
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse 3d OnTap end");
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 13 ");
        GameObject hitGObj = null;
        Vector3 HitPointVec3 = Vector3.zero;
        OnTap3DSelectGameObject.Get3DHitGameObject(Input.mousePosition, out hitGObj, out HitPointVec3);//通过新方法获取

        if (hitGObj != null)
        {
            //点击模型
            if (hitGObj.layer != 15)
            {

                if (hitGObj.CompareTag("Furniture"))
                {

                    bool isDrawFurniture = true;
                    FurnitureInfo3D newFurniture3DInfo = hitGObj.GetComponent<FurnitureInfo3D>();
                    if (newFurniture3DInfo != null)
                    {
                        RoomFloorMark floorMarkDto = AccurateDrawShareMathods.current.GetRoomFloorMarkByGUID(newFurniture3DInfo.myProGUID);

                        Beam tempBeamDto = AccurateDrawShareMathods.current.GetBeamDataByGUID(newFurniture3DInfo.myProGUID);
                        if (floorMarkDto != null)
                        {
                            //正式房间线；
                            isDrawFurniture = false;
                        }
                        else if (tempBeamDto != null)
                        {
                            //光梁不能选中
                            isDrawFurniture = false;

                        }
                    }
                    if (isDrawFurniture)
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse 3d OnTap begin Furniture");

                        DrawWallSizeInfo.current.onTapChooseBegin(1, gesture.Position, hitGObj);
                    }
                }
                else if (hitGObj.CompareTag("CeilingPartition") || hitGObj.CompareTag("CeilingPartitionFloor"))
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnTap 14 ");
                    DrawWallSizeInfo.current.OnTapChooseCeilingPartition(1, hitGObj, true);
                }
                else if (hitGObj.CompareTag("boDaXian"))
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse 3d OnTap begin bodaxian");
                    DrawWallSizeInfo.current.OnTapChooseBoDaXian(1, hitGObj);
                }
                else if (ShareMethods.currentProgramData.basicsProviderType == 1 && ShareMethods.currentProgramData.ProviderType == 1 && (hitGObj.CompareTag("3DDefaultYaKouTag") || hitGObj.CompareTag("3DDefaultWinTag") || hitGObj.CompareTag("3DDefaultDoorTag")))
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse 3d OnTap begin Furniture");
                    DrawWallSizeInfo.current.onTapChooseBegin(1, gesture.Position, hitGObj);
                }
                else if (hitGObj.transform.childCount >= 1 && hitGObj.transform.GetChild(0).name == "Cube")
                {

                    DownloadAndCreateAssect.downloadAndCreateAssect.currentChooseBox = hitGObj.name;
                    CSencesController.Instance.fnDeleteLoadingBoxMessage();
                    DrawWallSizeInfo.current.LoadingBOX = hitGObj;
                }
                else if (hitGObj.transform.CompareTag("3DDragArrow"))
                {
                }
                else if (hitGObj.transform.CompareTag("Wall") || hitGObj.transform.CompareTag("yaoxianfenqu"))
                {
                    RoomWallDto rwd = ShareMethods.GetWallDataByGUID(hitGObj.transform.parent.name);
                    if (hitGObj.transform.CompareTag("yaoxianfenqu") && hitGObj.GetComponent<FurnitureInfo3D>() != null && hitGObj.GetComponent<FurnitureInfo3D>().yaoXianDto != null)
                    {//查询当前腰线分区归属于那个墙上；
                        YaoXianDto tempYaoXianDto = ShareMethods.shareMethods.getYaoXianDtoByGUID(hitGObj.GetComponent<FurnitureInfo3D>().yaoXianDto.GUID);
                        if (tempYaoXianDto != null)
                        {
                            rwd = ShareMethods.GetWallDataByGUID(tempYaoXianDto.WallGUID);
                        }
                    }


                    RaycastHit[] targets = Physics.RaycastAll(ShareMethods.DiliScreenPointToRay(Input.mousePosition, GlobalObject.camera3D), 10000f);
                    foreach (RaycastHit target in targets)
                    {
                        if (target.collider != null)
                        {
                            if (target.collider.CompareTag("Furniture"))
                            {
                                bool isWall = false;
                                FurnitureInfo3D tempChouse = target.transform.GetComponent<FurnitureInfo3D>();
                                if (tempChouse != null)
                                {
                                    if (tempChouse.myType > 0)
                                    {
                                        if (tempChouse.GetMyDoorDto() != null && rwd != null && tempChouse.GetMyDoorDto().wallGUID == rwd.gUID)
                                        {
                                            isWall = true;
                                        }
                                        else if (tempChouse.GetMyWinDto() != null && rwd != null && tempChouse.GetMyWinDto().wallGUID == rwd.gUID)
                                        {
                                            isWall = true;
                                        }
                                        else if (tempChouse.GetMyHoleDto() != null && rwd != null && tempChouse.GetMyHoleDto().wallGUID == rwd.gUID)
                                        {
                                            isWall = true;
                                        }
                                    }

                                }
                                if (isWall)
                                {
                                    BoxCollider bc = target.transform.gameObject.GetComponent<BoxCollider>();
                                    if (bc != null && rwd != null)
                                    {
                                        Vector3 tempvec = bc.size;
                                        float y = bc.size.y;
                                        if (y < ((float)rwd.thickness * 2) / ShareMethods.exceptNum + 0.02f)
                                        {
                                            y = y + ((float)rwd.thickness * 2) / ShareMethods.exceptNum + 0.02f;
                                        }
                                        bc.size = new Vector3(tempvec.x, y, tempvec.z);
                                    }
                                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse 3d OnTap begin Furniture");
                                    DrawWallSizeInfo.current.onTapChooseBegin(1, gesture.Position, target.transform.gameObject);
                                    break;
                                }
                            }
                        }
                    }
                }
                else
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse 3d OnTap begin other");
                    DrawWallSizeInfo.current.OnTapChooseEnd();
                }
                if (isBeginDrawBoDaXian)
                {
                    if (hitGObj.CompareTag("Floor"))
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse 3d OnTap begin isBeginDrawBoDaXian Floor");
                        CSencesController.Instance.fnHandBoDaXianComplete("0");
                        ShareMethods.currentClickRoomGUID = hitGObj.name;

                        CreateBoDaXianDto(HitPointVec3 * ShareMethods.exceptNum, true);

                    }
                    else if (hitGObj.CompareTag("boDaXian") || hitGObj.CompareTag("boDaXianFenQu"))
                    {
                        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse 3d OnTap begin isBeginDrawBoDaXian bodaxian");
                        CSencesController.Instance.fnHandBoDaXianComplete("0");
                        ShareMethods.currentClickRoomGUID = ShareMethods.shareMethods.getBoDaXianInRoomByBoDaXianGUID(hitGObj.GetComponent<FurnitureInfo3D>().boDaXianDto.GUID);

                        CreateBoDaXianDto(HitPointVec3 * ShareMethods.exceptNum, true);
                    }
                }
            }
            if (ShareMethods.curDeviceType == MyDeviceType.Android || ShareMethods.curDeviceType == MyDeviceType.Unknow)
            {
                if (currentChooseProduct != null && currentChooseProduct == hitGObj)
                {
                    DrawWallSizeInfo.current.OnTapChooseEnd();
                    currentChooseProduct = null;
                }
                else if (currentChooseProduct != null && hitGObj.transform.parent != null && currentChooseProduct == hitGObj.transform.parent.gameObject)
                {
                    DrawWallSizeInfo.current.OnTapChooseEnd();
                    currentChooseProduct = null;
                }
                else if (currentChooseProduct != null && hitGObj.transform.parent != null && hitGObj.transform.parent.parent != null && currentChooseProduct == hitGObj.transform.parent.parent.gameObject)
                {
                    DrawWallSizeInfo.current.OnTapChooseEnd();
                    currentChooseProduct = null;
                }
                else
                {
                    mobilePhoneTapAction(gesture, hitGObj);
                }
            }
            else if (ShareMethods.curDeviceType == MyDeviceType.Windows && hitGObj.GetComponent<FurnitureInfo3D>() != null && hitGObj.GetComponent<FurnitureInfo3D>().furniture != null)
            {
                currentChooseProduct = hitGObj.GetComponent<FurnitureInfo3D>().furniture;
            }
        }
        else
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse 3d OnTap begin OnTapChooseEnd");
            DrawWallSizeInfo.current.OnTapChooseEnd();
            currentChooseProduct = null;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse 3d OnTap end");
    }

    private void mobilePhoneTapAction(TapGesture gesture, GameObject hitGObj)
    {
        onDoubleTapAndLongPressActive(gesture.Position, false, hitGObj);
    }

    #endregion

    private void OnLongPress(LongPressGesture gesture)
    {
    }

    private void OnDoubleTap(TapGesture gesture)
    {
        if (PanelManger.IsClickOnUGUI)
        {
            return;
        }

        if (ShareMethods.curDeviceType != MyDeviceType.iPad && ShareMethods.curDeviceType != MyDeviceType.MacOS && ShareMethods.curDeviceType != MyDeviceType.Windows)
        {
            return;
        }
        onDoubleTapAndLongPressActive(gesture.Position, false);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap end ");
    }

    //双击长按操作
    private void onDoubleTapAndLongPressActive(Vector2 gesturePosition, bool isLongPress, GameObject mobileOnTapGObj = null)
    {
        if (ShareMethods.curIsYeZhuGuide == 1)
        {
            return;
        }

        if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode || quanJingObj.activeSelf)
        {
            if (ShareMethods.curDeviceType == MyDeviceType.Windows && DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode && isSetCloudLight)
            {
                myTapTwoLightAction();
            }
            return;
        }
        if (ShareMethods.shareMethods.isAddProductGroup)//合组动作
        {
            return;
        }

        if (ShareMethods.shareMethods.my3DDragArrow != null && ShareMethods.shareMethods.my3DDragArrow.isOpen && ShareMethods.shareMethods.my3DDragArrow.isOverArrow && isLongPress)
        {
            return;
        }

        if (PanelManger.IsClickOnUGUI)
        {
            return;
        }
        if (AppMode.HomeMode == DrawRoomScript.drawRoomScript.AppCurrentMode)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 1 ");
        if (AccurateDrawShareMathods.current.showEditWallMark3D)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 2 ");
        //漫游移动中不能选中
        if (WallCenterLineDrawScript.current.isProhibitGesture())
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 4 ");
        if (FastLoadShowRoom.current.isFastLoad)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 5 ");
        if (ShareMethods.shareMethods.isPauseUnity)
        {
            return;
        }



        if (isSetCloudLight)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 6 ");
            myTapTwoLightAction();
        }

        if (CSencesController.Instance.IsLock3D || CSencesController.Instance.IsLock2Dand3D)
        {
            return;
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("chouse 3d OnDoubleTap");
        if (EditSculptureFurredCeiling.Instance.GetCurIsEditView())
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 7 ");
            EditSculptureFurredCeiling.Instance.onDoubleTapAndLongpressFurniture();
            return;
        }
        DrawWallSizeInfo.current.onTapChooseBegin(2, gesturePosition, null);


        if (!isSetCloudLight && !isSetQuanJingCamera)
        {

            if (ShareMethods.currentProgramData.ProviderType == 2)
            {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 8 ");
                AccurateDrawShareMathods.current.OnDoubleTap3D(gesturePosition);
                return;
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OnDoubleTap 9 ");
            myTapTwoAction(mobileOnTapGObj);
        }
    }

    private void myTapTwoLightAction()
    {
        if (PanelManger.IsClickOnUGUI)
        {
            return;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("myTapTwoLightAction start ");
        RaycastHit[] targets = Physics.RaycastAll(ShareMethods.DiliScreenPointToRay(Input.mousePosition, GlobalObject.camera3D), 10000f);
        String str = null;
        bool isClickSun = false;
        bool isClickLight = false;
        foreach (RaycastHit target in targets)
        {
            if (target.collider != null && target.collider.CompareTag("MyLightTag"))
            {
                RoomDto tempRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                if (target.collider.name == "taiyang")
                {
                    if (ShareMethods.curDeviceType == MyDeviceType.Windows)
                    {
                        break;
                    }

                    // In home mode the shared sun is used, as no room is clicked there.
                    SunDto tempSunDto = ShareMethods.getSunDtoByRoom(ShareMethods.currentClickRoomGUID);
                    if (tempSunDto == null)
                    {
                        break;
                    }
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("myTapTwoLightAction 1 ");
                    ShareMethods.curClickLight = target.collider.transform.parent.gameObject;
                    if (tempSunDto.waiJing == 0)
                    {
                        if (!string.IsNullOrEmpty(DrawRoomScript.drawRoomScript.UserCompanyRange) && DrawRoomScript.drawRoomScript.UserCompanyRange == "办公")
                        {
                            tempSunDto.waiJing = 5;
                        }
                        else
                        {
                            tempSunDto.waiJing = 1;
                        }
                    }
                    str = JsonConvert.SerializeObject(tempSunDto);
                    isClickSun = true;
                    break;
                }
                else
                {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("myTapTwoLightAction 2 ");

                    GlobalObject.threeDJianTou.SetActive(false);
                    GlobalObject.threeDJianTou.transform.localPosition = target.collider.transform.parent.transform.localPosition;
                    DoubleTapLightDto curClickLightDto = new DoubleTapLightDto();
                    ShareMethods.curClickLight = target.collider.transform.parent.gameObject;
                    curClickLightDto.clickLight = ShareMethods.getLightByName(tempRoomDto, target.transform.parent.name);
                    curClickLightDto.roomHeight = ShareMethods.returnRoomHeight(tempRoomDto) * ShareMethods.exceptNum * ShareMethods.furnitureScale;
                    float roomLength = 0f;
                    float roomWidth = 0f;
                    float widthMin = 0f;
                    float lengthMin = 0f;
                    float widthMax = 0;
                    float lengthMax = 0;
                    bool isFirstPoint = true;
                    if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
                    {
                        foreach (RoomPointDto rpd in ShareMethods.currentProgramData.PointList)
                        {
                            if (rpd != null && rpd.DeleteStatus != 1)
                            {
                                if (isFirstPoint)
                                {
                                    isFirstPoint = false;
                                    lengthMin = (float)rpd.x;
                                    widthMin = (float)rpd.y;
                                    widthMax = (float)rpd.x;
                                    lengthMax = (float)rpd.y;
                                }
                                if (lengthMin > rpd.x)
                                {
                                    lengthMin = (float)rpd.x;
                                }
                                if (widthMin > rpd.y)
                                {
                                    widthMin = (float)rpd.y;
                                }

                                if (widthMax < rpd.x)
                                {
                                    widthMax = (float)rpd.x;
                                }
                                if (lengthMax < rpd.y)
                                {
                                    lengthMax = (float)rpd.y;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (tempRoomDto != null)
                        {
                            foreach (String pgoint in tempRoomDto.PointGUIDList)
                            {
                                RoomPointDto rpd = ShareMethods.GetPointDataByGUID(pgoint);
                                if (isFirstPoint)
                                {
                                    isFirstPoint = false;
                                    lengthMin = (float)rpd.x;
                                    widthMin = (float)rpd.y;
                                    widthMax = (float)rpd.x;
                                    lengthMax = (float)rpd.y;
                                }
                                if (lengthMin > rpd.x)
                                {
                                    lengthMin = (float)rpd.x;
                                }
                                if (widthMin > rpd.y)
                                {
                                    widthMin = (float)rpd.y;
                                }

                                if (widthMax < rpd.x)
                                {
                                    widthMax = (float)rpd.x;
                                }
                                if (lengthMax < rpd.y)
                                {
                                    lengthMax = (float)rpd.y;
                                }
                            }
                        }
                    }
                    roomLength = Mathf.Abs(widthMax - lengthMin) * ShareMethods.furnitureScale;
                    roomWidth = Mathf.Abs(lengthMax - widthMin) * ShareMethods.furnitureScale;
                    curClickLightDto.roomLength = roomLength;
                    curClickLightDto.roomWidth = roomWidth;
                    str = JsonConvert.SerializeObject(curClickLightDto);
                    isClickLight = true;
                    break;
                }

            }
        }
        if (isClickSun)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("myTapTwoLightAction 4 ");
            CSencesController.Instance.fnClickSun(str);
        }
        else if(isClickLight)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("myTapTwoLightAction 4 ");
            CSencesController.Instance.fnClickLight(str);
        }
        else
        {
            if (ShareMethods.curDeviceType != MyDeviceType.iPad && ShareMethods.curDeviceType != MyDeviceType.MacOS && ShareMethods.curDeviceType != MyDeviceType.Windows)
            {
                clearTapOneSelectLight();
                CSencesController.Instance.fnTwoClickCloseIOSUI("3");
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("myTapTwoLightAction end ");
    }
}
