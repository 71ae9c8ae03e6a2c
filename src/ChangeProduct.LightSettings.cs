/*
 * Applies editor changes to scene data and scene objects. It deletes a BoDaXian group and its
 * objects, re-lays out the chairs around a main product at a new angle, and updates the sun and
 * light records of the clicked room. Most light methods share one pattern: they look up the room
 * by ShareMethods.currentClickRoomGUID and find the LightDto whose name matches
 * ShareMethods.curClickLight. They then copy fields from the incoming dto and, where needed, push
 * the new values onto that light's transform. These methods rely on that shared selection already
 * being set when they are called. The margin-line and input methods work off the same selection.
 * Vertical light positions come from marginFloor divided by ShareMethods.exceptNum and then by
 * ShareMethods.furnitureScale.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;


public partial class ChangeProduct : MonoBehaviour
{

   

    /// <summary>
    /// Flags the group's record as deleted and destroys its 3D and 2D objects. The group is taken
    /// from _3dObj when one is given, otherwise from DrawRoomScript's current product. If neither
    /// exists, only the drag and line reset at the end runs. The undo entry is written only in the
    /// _3dObj branch and only when isUndoRedo is false, so replaying an undo step does not record
    /// itself again.
    /// </summary>
    public void modifyDeleteBoDaXian(Params paramsAry, GameObject _3dObj, bool isUndoRedo = false)
    {


        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("modifyDeleteBoDaXian start");

      
        if (_3dObj != null)
        {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("modifyDeleteBoDaXian 1");
            FurnitureInfo3D zcTongJianGUIDS = _3dObj.GetComponent<FurnitureInfo3D>();

            if (zcTongJianGUIDS != null && zcTongJianGUIDS.boDaXianDto != null)
            {
                // The flag is set on the record found by GUID in the program data. When no record
                // is found, the objects below are still destroyed.
                BoDaXianDto boDaXianDto = ShareMethods.GetBoDaXianDtoByGUID(zcTongJianGUIDS.boDaXianDto.GUID);
                if (boDaXianDto != null)
                {
                    boDaXianDto.DeleteStatus = 1;
                    if (!isUndoRedo)
                    {
                        // The undo entry carries the dto held by the component, so an undo can
                        // restore the group from it.
                        CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeBoDaXian, null, zcTongJianGUIDS.boDaXianDto, "", null, "");
                    }
                }

                // Null slots in the returned list are skipped. Unity's Destroy takes effect at the
                // end of the frame, so the objects still exist for the rest of this call.
                List<GameObject> listGameObj = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(zcTongJianGUIDS.boDaXianDto);
                for (int i = 0; i < listGameObj.Count; i++)
                {
                    if (listGameObj[i] != null)
                    {
                        Destroy(listGameObj[i]);
                    }
                }

                List<GameObject> listGameObj2d = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs2D(zcTongJianGUIDS.boDaXianDto);
                for (int i = 0; i < listGameObj2d.Count; i++)
                {
                    if (listGameObj2d[i] != null)
                    {
                        Destroy(listGameObj2d[i]);
                    }
                }
            }
        }
        else if (DrawRoomScript.drawRoomScript.currentChooseProduct != null)
        {
            // Same removal, driven by the current selection. This branch never inserts an undo
            // entry, whatever isUndoRedo says. It destroys the 2D objects before the 3D ones, the
            // reverse of the branch above, but both sets end up removed.
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("modifyDeleteBoDaXian 2");



            FurnitureInfo3D zcTongJianGUIDS = DrawRoomScript.drawRoomScript.currentChooseProduct.GetComponent<FurnitureInfo3D>();

            if (zcTongJianGUIDS != null && zcTongJianGUIDS.boDaXianDto != null)
            {
                BoDaXianDto boDaXianDto = ShareMethods.GetBoDaXianDtoByGUID(zcTongJianGUIDS.boDaXianDto.GUID);
                if (boDaXianDto != null)
                {
                    boDaXianDto.DeleteStatus = 1;
                }


                List<GameObject> listGameObj2d = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs2D(zcTongJianGUIDS.boDaXianDto);
                for (int i = 0; i < listGameObj2d.Count; i++)
                {
                    if (listGameObj2d[i] != null)
                    {
                        Destroy(listGameObj2d[i]);
                    }
                }

                List<GameObject> listGameObj = DownloadAndCreateAssect.downloadAndCreateAssect.getBoDaXianGroupObjs(zcTongJianGUIDS.boDaXianDto);
                for (int i = 0; i < listGameObj.Count; i++)
                {
                    if (listGameObj[i] != null)
                    {
                        Destroy(listGameObj[i]);
                    }
                }
            }
        }

        // Runs after either branch, or when there was nothing to delete, so no drag or wall-size
        // line keeps working on the removed group.
        CHouse3D_Drag.current.isDrag = false;
        DrawWallSizeInfo.current.isBoDaXianDrawLine = false;
        DrawWallSizeInfo.current.currentXNT = null;

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("modifyDeleteBoDaXian end");

    }


    /// <summary>
    /// Re-lays out the chairs of a surround arrangement at a new angle. It then rebuilds the
    /// enclosing group's coordinate and realSize strings and moves the group node to match. It
    /// stops silently if the product has no scene object, or if it is not found in both an
    /// around-record and an active group. The undo entry is written before anything is changed.
    /// </summary>
    public void ChangeSurroundDeskChairRadian(string mainProGUID, float angle, bool insertUndoRedo = true)
    {


        GameObject oringinalProductGObj = ShareMethods.GetProductGObj(mainProGUID);

        ShareMethods.shareMethods.AddLogStrMessage("ChangeSurroundDeskChairRadian");



        if (oringinalProductGObj != null)
        {
            // This record's gUID, not mainProGUID itself, is what the two searches below match
            // against. The record is assumed to exist.
            RoomProductDto originalRoomProductDto = ShareMethods.GetProductDataByGUID(mainProGUID);

            HouseProAround houseProAroundDto = null;
            HouseGroupProduct houseGroupProduct = null;

            if (ShareMethods.currentProgramData.proAroundList != null && ShareMethods.currentProgramData.proAroundList.Count > 0)
            {
                foreach (HouseProAround proAround in ShareMethods.currentProgramData.proAroundList)
                {
                    if (proAround.DeleteStatus != 1)
                    {
                        // SubProGUIDs is a comma-joined string, so Contains here is a string test.
                        // The first non-deleted record that passes wins.
                        if (proAround.SubProGUIDs.Contains(originalRoomProductDto.gUID))
                        {
                            houseProAroundDto = proAround;
                            break;
                        }
                    }
                }
            }

            if (ShareMethods.currentProgramData.groupProductList != null && ShareMethods.currentProgramData.groupProductList.Count > 0)
            {
                foreach (HouseGroupProduct houseGroupProduct1 in ShareMethods.currentProgramData.groupProductList)
                {
                    // The first group that is not deleted and whose Products array holds the GUID
                    // is used. Later matches are ignored.
                    if (houseGroupProduct1 != null && houseGroupProduct1.DeleteStatus != 1 && houseGroupProduct1.Products != null &&
                         houseGroupProduct1.Products.Length > 0 && houseGroupProduct1.Products.Contains(originalRoomProductDto.gUID))
                    {
                        houseGroupProduct = houseGroupProduct1;
                        break;
                    }
                }
            }

            // Nothing changes unless the product belongs to both an around-record and an active
            // group.
            if (houseProAroundDto != null && houseGroupProduct != null)
            {

                if (insertUndoRedo)
                {
                    List<HouseGroupProduct> houseGroupProductEdit = new List<HouseGroupProduct>();
                    // The undo record holds the group as it is found before the change.
                    houseGroupProductEdit.Add(houseGroupProduct);

                    CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeAroundChair, null, houseGroupProductEdit, null, null, houseProAroundDto);
                }

                ShareMethods.shareMethods.AddLogStrMessage("ChangeSurroundDeskChairRadian 围绕角度");
                //更新围绕数据
                List<RoomProductDto> mSubroomProductList = new List<RoomProductDto>();
                List<string> subGUIDSPlit = new List<string>();
                // Both lists are filled in the order the GUIDs appear. For "a,b,c" they each get
                // three entries, and entry 0 of each refers to "a".
                foreach (string mGUID in houseProAroundDto.SubProGUIDs.Split(new char[] { ',' }))
                {
                    RoomProductDto roomProductSelect1 = ShareMethods.GetProductDataByGUID(mGUID);
                    mSubroomProductList.Add(roomProductSelect1);
                    subGUIDSPlit.Add(mGUID);
                }
                // The main product's rectangle, the angle and the chair list go to the 2D layout.
                // The angle is cast to int, so 37.8 becomes 37. The first chair acts as the sample
                // product. Both spacings are divided by furnitureScale before being passed, and
                // AroundType is converted to an int code.
                CHouse2D.cHouse2D.changeAroundyiziRotationwith(houseProAroundDto.MainProX, houseProAroundDto.MainProY, houseProAroundDto.MainProLength,
                    houseProAroundDto.MainProWidth, (int)angle, mSubroomProductList[0],
            (float)houseProAroundDto.AroundProSpace / ShareMethods.furnitureScale, (float)houseProAroundDto.MainProSpace / ShareMethods.furnitureScale,
            Convert.ToInt32(houseProAroundDto.AroundType), mSubroomProductList);
                // The stored radian keeps the un-truncated float, while the layout above used the
                // integer part.
                houseProAroundDto.AroundRadian = angle;


                Vector2 mPositionLeftDownPoint;
                Vector2 mPositionRightUpPoint;
                Vector2 mPosition2;
                // Bounds are taken over the chairs' GUIDs only. mPosition2 becomes the group's
                // anchor, and the other two points give its extent.
                GroupController.Instance.getMinAndMaxPointInGroup(null, subGUIDSPlit, out mPositionLeftDownPoint, out mPositionRightUpPoint, out mPosition2);

                // The anchor is converted into houseAnchor's local space with z forced to 0. The
                // coordinate is then stored as "x_y_0".
                Vector3 mPositionLeftDown3 = GlobalObject.houseAnchor.transform.InverseTransformPoint(new Vector3(mPosition2.x, mPosition2.y, 0));
                houseGroupProduct.coordinate = mPositionLeftDown3.x.ToString() + "_" + mPositionLeftDown3.y.ToString() + "_" + "0";

                // The first variable holds the converted left-down point and the second the
                // right-up point. Because the sizes are absolute differences, the order does not
                // matter. Local points (1,2) and (4,6) give realSize "3_4_0".
                Vector3 mPositionRightUpPoint3 = GlobalObject.houseAnchor.transform.InverseTransformPoint(mPositionLeftDownPoint);
                Vector3 mPosition3 = GlobalObject.houseAnchor.transform.InverseTransformPoint(mPositionRightUpPoint);
                float nFurnitureLength = Mathf.Abs(mPositionRightUpPoint3.x - mPosition3.x);
                float nFurnitureWidth = Mathf.Abs(mPositionRightUpPoint3.y - mPosition3.y);
                houseGroupProduct.realSize = nFurnitureLength.ToString() + "_" + nFurnitureWidth.ToString() + "_" + "0";




                GameObject group3d = GroupController.Instance.getGroupNodeObjIn2D(houseGroupProduct.GUID);

                List<GameObject> movedChairs = new List<GameObject>();
                foreach (RoomProductDto roomProductDto in mSubroomProductList)
                {
                    // Each chair is detached to houseAnchor before the group moves. Setting
                    // Transform.parent keeps world position, so the chairs stay where the layout
                    // put them. Without this step they would travel with the group.
                    GameObject go = ShareMethods.GetProductGObj(roomProductDto.gUID);
                    go.transform.parent = GlobalObject.houseAnchor.transform;
                    movedChairs.Add(go);
                }

                // The MainProCenterPoint child is detached the same way so the group's move does
                // not shift it. If that child is missing, Find returns null and the .gameObject
                // access throws.
                GameObject furnitureCenterPoint = group3d.transform.Find("MainProCenterPoint").gameObject;
                furnitureCenterPoint.transform.parent = GlobalObject.houseAnchor.transform;

                // Only x and y of the group node change. Its z offset is kept.
                group3d.transform.localPosition = new Vector3(mPositionLeftDown3.x, mPositionLeftDown3.y, group3d.transform.localPosition.z);
                furnitureCenterPoint.transform.parent = group3d.transform;

                foreach (GameObject go in movedChairs)
                {
                    // Reattaching also keeps world position. Local scale is then reset to 1, so
                    // any scale a chair had is dropped.
                    go.transform.parent = group3d.transform;

                    go.transform.localScale = new Vector3(1, 1, 1);
                }




                ShareMethods.shareMethods.AddLogStrMessage("ChangeSurroundDeskChairRadian 围绕组合设置角度");


            }
        }

    }

    /// <summary>
    /// Copies four sun settings into the clicked room's sunDto. It raises curClickLight, here the
    /// sun's marker, to the height derived from marginFloor. It then switches the sun icon between
    /// its open and closed texture and color. The room and its sunDto must exist, since neither is
    /// null-checked.
    /// </summary>
    public void saveChangeSun(SunDto changeSunDto)
    {

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("saveChangeSun start");



        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        roomDto.sunDto.isOpen = changeSunDto.isOpen;
        roomDto.sunDto.status = changeSunDto.status;
        roomDto.sunDto.waiJing = changeSunDto.waiJing;
        roomDto.sunDto.marginFloor = changeSunDto.marginFloor;


        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("saveChangeSun 1");



        // Only the local y is recomputed: marginFloor divided by exceptNum, then by
        // furnitureScale. x and z are kept from the current position.
        Vector3 lightPosition = new Vector3(ShareMethods.curClickLight.transform.localPosition.x, ((float)roomDto.sunDto.marginFloor) / ShareMethods.exceptNum / ShareMethods.furnitureScale, ShareMethods.curClickLight.transform.localPosition.z);
        ShareMethods.curClickLight.transform.localPosition = lightPosition;
        if (roomDto.sunDto.isOpen)
        {
            // Renderer.material returns a per-renderer material instance, so only this sun icon's
            // look changes.
            GlobalObject.taiYang.transform.GetChild(0).GetComponent<Renderer>().material.mainTexture = ShareMethods.shareMethods.sunOpenImage;
            GlobalObject.taiYang.transform.GetChild(0).GetComponent<Renderer>().material.color = ShareMethods.sunOpenColor;
        }
        else
        {
            GlobalObject.taiYang.transform.GetChild(0).GetComponent<Renderer>().material.mainTexture = ShareMethods.shareMethods.sunCloseImage;
            GlobalObject.taiYang.transform.GetChild(0).GetComponent<Renderer>().material.color = ShareMethods.sunCloseColor;
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("saveChangeSun end");
    }


    /// <summary>
    /// Applies a full settings change to the selected light. With isUseAll, the new brightness is
    /// also copied to every other light of the same lightType in the room. On devices other than
    /// iPad, Windows and MacOS, a change in size or marginFloor clears the tap selection once the
    /// new values are stored.
    /// </summary>
    public void saveChangeLight(ChangeLightDto changeLightDto)
    {

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("saveChangeLight start");



        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        if (ShareMethods.curClickLight != null)
        {
            LightDto addLightDto = ShareMethods.getLightByName(roomDto, ShareMethods.curClickLight.name);
            if (addLightDto != null)
            {
                if (changeLightDto.isUseAll)
                {
                    foreach (LightDto addLightDto1 in roomDto.addLightList)
                    {
                        if (addLightDto1 != null)
                        {
                            if (addLightDto1.GUID != addLightDto.GUID)
                            {
                                if (addLightDto1.lightType == addLightDto.lightType)
                                {
                                    addLightDto1.brightness = changeLightDto.brightness;
                                }
                            }
                        }
                    }
                }



                bool isDeleteCurrentSelectLight = false;
                if (ShareMethods.curDeviceType != MyDeviceType.iPad &&
                   ShareMethods.curDeviceType != MyDeviceType.Windows &&
                    ShareMethods.curDeviceType != MyDeviceType.MacOS)
                {
                    // This comparison must run before the fields are overwritten below. Afterwards
                    // both sides would always be equal and the selection would never be cleared.
                    if (addLightDto.size != changeLightDto.size || addLightDto.marginFloor != changeLightDto.marginFloor)
                    {
                        isDeleteCurrentSelectLight = true;
                    }

                }

                addLightDto.brightness = changeLightDto.brightness;
                addLightDto.size = changeLightDto.size;
                addLightDto.marginFloor = changeLightDto.marginFloor;
                addLightDto.color = changeLightDto.color;


                Vector3 lightPosition = new Vector3(ShareMethods.curClickLight.transform.localPosition.x, ((float)addLightDto.marginFloor) / ShareMethods.exceptNum / ShareMethods.furnitureScale, ShareMethods.curClickLight.transform.localPosition.z);
                ShareMethods.curClickLight.transform.localPosition = lightPosition;

                // The 3D arrow is moved onto the light's new local position so it follows the
                // height change.
                GlobalObject.threeDJianTou.transform.localPosition = ShareMethods.curClickLight.transform.localPosition;

                // For these four type codes, child 0 is scaled from size, read in thousandths. A
                // size of "600_1200" gives (0.6, 1, 1.2). A single value such as "500" gives a
                // uniform (0.5, 0.5, 0.5).
                if (addLightDto.lightType == "201" || addLightDto.lightType == "202" || addLightDto.lightType == "203" || addLightDto.lightType == "204")
                {
                    GameObject tQ = ShareMethods.curClickLight.transform.GetChild(0).gameObject;
                    string[] parameters = addLightDto.size.Split(new char[] { '_' });
                    float mCePinWidth = float.Parse(parameters[0]) / 1000;
                    float mCePinLength = parameters.Length > 1 ? float.Parse(parameters[1]) / 1000 : mCePinWidth;

                    if (tQ != null)
                    {
                        tQ.transform.localScale = parameters.Length > 1 ? new Vector3(mCePinWidth, 1, mCePinLength) : new Vector3(mCePinWidth, mCePinWidth, mCePinWidth);
                    }


                }


                if (isDeleteCurrentSelectLight)
                {
                    // The selection is cleared only after the record and transform are updated, so
                    // the new values are already stored.
                    CHouse3D.cHouse3D.clearTapOneSelectLight();
                }


            }

            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("saveChangeLight end");
        }

    }

    /// <summary>
    /// Copies on/off, color, both temperatures and brightness to every light of the selected
    /// light's type, skipping lights with HideInEdit set. The selected light is included because no
    /// GUID is excluded. In HomeMode the whole program's light list is walked; otherwise only the
    /// clicked room's list is. The confirmation toast appears whenever a light is clicked, even if
    /// its record is not found.
    /// </summary>
    public void lightUseSame(ChangeLightDto changeLightDto)
    {

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("saveChangeLight start");


        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        if (ShareMethods.curClickLight != null)
        {
            LightDto addLightDto = ShareMethods.getLightByName(roomDto, ShareMethods.curClickLight.name);
            if (addLightDto != null)
            {
                if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
                {


                    foreach (LightDto item in ShareMethods.currentProgramData.addLightList)
                    {
                        if (item != null)
                        {
                            if (!item.HideInEdit)
                            {
                                if (item.lightType == addLightDto.lightType)
                                {
                                    item.isOff = changeLightDto.isOff;
                                    item.color = changeLightDto.color;
                                    item.userTemperature = changeLightDto.userTemperature;
                                    item.brightness = changeLightDto.brightness;
                                    item.temperature = changeLightDto.temperature;
                                }
                            }
                        }
                    }



                }
                else
                {

                    // Only this branch checks roomDto for null. The getLightByName call above has
                    // already received it either way.
                    if (roomDto != null)
                    {
                        foreach (LightDto item in roomDto.addLightList)
                        {
                            if (item != null)
                            {
                                if (!item.HideInEdit)
                                {

                                    if (item.lightType == addLightDto.lightType)
                                    {
                                        item.isOff = changeLightDto.isOff;
                                        item.color = changeLightDto.color;
                                        item.userTemperature = changeLightDto.userTemperature;
                                        item.brightness = changeLightDto.brightness;
                                        item.temperature = changeLightDto.temperature;
                                    }
                                }
                            }
                        }
                    }
                }
            }


            // A toast goes to the iOS side with 1 as its second argument.
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("成功应用到同款", 1);


            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("saveChangeLight end");
        }
    }


    /// <summary>
    /// Copies on/off, color, both temperatures and brightness onto the selected light's record
    /// only. No transform or material is touched here.
    /// </summary>
    public void lightColorOrLight(ChangeLightDto changeLightDto)
    {


        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("saveChangeLight start");


        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        if (ShareMethods.curClickLight != null)
        {
            LightDto addLightDto = ShareMethods.getLightByName(roomDto, ShareMethods.curClickLight.name);
            if (addLightDto != null)
            {

                addLightDto.isOff = changeLightDto.isOff;
                addLightDto.color = changeLightDto.color;
                addLightDto.userTemperature = changeLightDto.userTemperature;
                addLightDto.brightness = changeLightDto.brightness;
                addLightDto.temperature = changeLightDto.temperature;


            }

            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("saveChangeLight end");
        }
    }

    /// <summary>
    /// Stores the three angles and applies them to child 0 of the light. angleX maps to the x axis,
    /// angle to y and angleZ to z, so angleX 90 with angle 45 gives Euler (90, 45, 0).
    /// </summary>
    public void lightRotate(ChangeLightDto changeLightDto)
    {


        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("saveChangeLight start");

        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        if (ShareMethods.curClickLight != null)
        {
            LightDto addLightDto = ShareMethods.getLightByName(roomDto, ShareMethods.curClickLight.name);
            if (addLightDto != null)
            {
                addLightDto.angle = changeLightDto.angle;
                addLightDto.angleX = changeLightDto.angleX;
                addLightDto.angleZ = changeLightDto.angleZ;
                ShareMethods.curClickLight.transform.GetChild(0).localRotation = Quaternion.Euler(new Vector3((float)addLightDto.angleX, (float)addLightDto.angle, (float)addLightDto.angleZ));
            }


            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("saveChangeLight end");


        }
    }


    /// <summary>
    /// Stores the new size and, for the four type codes, rescales child 0 in thousandths. Type
    /// "203" always scales uniformly from the first value. The other three codes read a second
    /// value, so their size must have two '_'-separated parts: "400_800" gives (0.4, 1, 0.8).
    /// </summary>
    public void lightSize(ChangeLightDto changeLightDto)
    {

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("saveChangeLight start");



        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        if (ShareMethods.curClickLight != null)
        {
            LightDto addLightDto = ShareMethods.getLightByName(roomDto, ShareMethods.curClickLight.name);
            if (addLightDto != null)
            {
                addLightDto.size = changeLightDto.size;
                if (addLightDto.lightType == "201" || addLightDto.lightType == "202" || addLightDto.lightType == "203" || addLightDto.lightType == "204")
                {
                    GameObject tQ = ShareMethods.curClickLight.transform.GetChild(0).gameObject;
                    string[] parameters = addLightDto.size.Split(new char[] { '_' });
       
                    float mCePinWidth = float.Parse(parameters[0]) / 1000;
                    if (tQ != null)
                    {
                        if (addLightDto.lightType == "203")
                        {
                            tQ.transform.localScale = new Vector3(mCePinWidth, mCePinWidth, mCePinWidth);
                        }
                        else
                        {
                            float mCePinLength = float.Parse(parameters[1]) / 1000;
                            tQ.transform.localScale = new Vector3(mCePinWidth, 1, mCePinLength);
                        }
                    }


                }

            }

            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("saveChangeLight end");
        }
    }


    /// <summary>
    /// Stores marginFloor and moves the light to the matching height, keeping its x and z. If a
    /// drag arrow exists, it is repositioned so it stays on the light.
    /// </summary>
    public void lightMarginFloor(ChangeLightDto changeLightDto)
    {

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("saveChangeLight start");


        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        if (ShareMethods.curClickLight != null)
        {
            LightDto addLightDto = ShareMethods.getLightByName(roomDto, ShareMethods.curClickLight.name);
            if (addLightDto != null)
            {
                addLightDto.marginFloor = changeLightDto.marginFloor;
                Vector3 lightPosition = new Vector3(ShareMethods.curClickLight.transform.localPosition.x, ((float)addLightDto.marginFloor) / ShareMethods.exceptNum / ShareMethods.furnitureScale, ShareMethods.curClickLight.transform.localPosition.z);
                ShareMethods.curClickLight.transform.localPosition = lightPosition;

                if (ShareMethods.shareMethods.my3DDragArrow != null)
                {
                    ShareMethods.shareMethods.my3DDragArrow.setArrowPosition();
                }
            }

            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("saveChangeLight end");

        }
    }

    /// <summary>
    /// Restores the selected light's record by calling its loadDefJsonStr. No transform is updated
    /// here.
    /// </summary>
    public void lightReset()
    {


        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("lightReset start");

        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        if (ShareMethods.curClickLight != null)
        {
            LightDto addLightDto = ShareMethods.getLightByName(roomDto, ShareMethods.curClickLight.name);
            if (addLightDto != null)
            {
                addLightDto.loadDefJsonStr();
            }


            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("lightReset end");
        }

    }


    public void DisplayCur2DObjectMarginLine(int type)
    {
    }


    /// <summary>
    /// Shows the 3D margin line for the selected light or, failing that, for CHouse3D's chosen
    /// product. A light takes precedence over a product. type 1 maps to "left", 2 to "up" and 3 to
    /// "ding", and any other value falls back to "left". Products whose proSort is one of the
    /// fourteen listed IDs get no line.
    /// </summary>
    public void DisplayCur3DObjectMarginLine(int type)
    {
        if (ShareMethods.curClickLight == null && CHouse3D.cHouse3D.currentChooseProduct == null)
        {
            return;
        }

        if (ShareMethods.curClickLight != null)
        {
            string mtype = "left";
            switch (type)
            {
                case 1:
                    mtype = "left";
                    break;
                case 2:
                    mtype = "up";
                    break;
                case 3:
                    mtype = "ding";
                    break;
            }

            // For a light, child 0 is measured and the flag passed is true. For a product, false
            // is passed.
            refreshCur3DObjectMarginLine(ShareMethods.curClickLight.transform.GetChild(0).gameObject, mtype, true);
        }
        else if (CHouse3D.cHouse3D.currentChooseProduct != null)
        {
            // The product here is CHouse3D's choice, not DrawRoomScript's. Its info component sits
            // on a "Furniture_XNT" node found under child 0.
            GameObject fNode = ShareMethods.GetSubGameObjectBySubName(CHouse3D.cHouse3D.currentChooseProduct.transform.GetChild(0).gameObject, "Furniture_XNT");
            if (fNode != null && fNode.GetComponent<FurnitureInfo3D>() != null)
            {
                FurnitureInfo3D mFurnitureInfo3D = fNode.GetComponent<FurnitureInfo3D>();
                if (mFurnitureInfo3D.dtoParms.proSort != ProduceSortList.default3DWallParentID &&
                    mFurnitureInfo3D.dtoParms.proSort != ProduceSortList.defaultGuaHuaID &&
                    mFurnitureInfo3D.dtoParms.proSort != ProduceSortList.defaultChuangLianID &&
                    mFurnitureInfo3D.dtoParms.proSort != ProduceSortList.defaultMenID &&
                    mFurnitureInfo3D.dtoParms.proSort != ProduceSortList.defaultChuangID &&
                    mFurnitureInfo3D.dtoParms.proSort != ProduceSortList.defaultLuoDiChuangID &&
                    mFurnitureInfo3D.dtoParms.proSort != ProduceSortList.defaultWallHole &&
                    mFurnitureInfo3D.dtoParms.proSort != ProduceSortList.defaultWallDengID &&
                    mFurnitureInfo3D.dtoParms.proSort != ProduceSortList.defaultSolriRel &&
                    mFurnitureInfo3D.dtoParms.proSort != ProduceSortList.defaultZhengQiang &&
                    mFurnitureInfo3D.dtoParms.proSort != ProduceSortList.defaultZaoXinQiang &&
                    mFurnitureInfo3D.dtoParms.proSort != ProduceSortList.defultYangTai &&
                    mFurnitureInfo3D.dtoParms.proSort != ProduceSortList.defaultShiGaoXian &&
                    mFurnitureInfo3D.dtoParms.proSort != ProduceSortList.defaultGuiZaoNiChanPin

                    )
                {
                    string mtype = "left";
                    switch (type)
                    {
                        case 1:
                            mtype = "left";
                            break;
                        case 2:
                            mtype = "up";
                            break;
                        case 3:
                            mtype = "ding";
                            break;
                    }

                    refreshCur3DObjectMarginLine(fNode, mtype, false);
                }





            }
        }

    }

    /// <summary>
    /// Meant to be run with StartCoroutine. After 0.3 s it re-enables touch gestures and turns
    /// camera orbit off.
    /// </summary>
    IEnumerator WaitRotate()
    {
        yield return new WaitForSeconds(0.3f);
        SetCameraAndControl(false);
    }

    /// <summary>
    /// Switches the input mode. true turns TBOrbit on and disables every tap, drag, long-press and
    /// finger-down recognizer on the "CHouse3D" object, plus the camera's drag and pinch
    /// recognizers. false reverses all of this, so orbit and gestures are never on together.
    /// GameObject.Find only sees active objects, so "CHouse3D" must be active or the loops throw.
    /// </summary>
    public void SetCameraAndControl(bool isTrue)
    {
        GlobalObject.camera3D.GetComponent<TBOrbit>().enabled = isTrue; //false是禁用相机视角

        GameObject cHouse3D = GameObject.Find("CHouse3D");
        foreach (TapRecognizer oTapRecognizer in cHouse3D.GetComponents<TapRecognizer>())
        {
            oTapRecognizer.enabled = !isTrue;//禁用里面的每个脚本
        }
        foreach (DragRecognizer itemDragRecognizer in cHouse3D.GetComponents<DragRecognizer>())
        {
            itemDragRecognizer.enabled = !isTrue;//禁用里面的每个脚本
        }
        foreach (LongPressRecognizer item in cHouse3D.GetComponents<LongPressRecognizer>())
        {
            item.enabled = !isTrue;//禁用里面的每个脚本
        }
        foreach (FingerDownDetector item in cHouse3D.GetComponents<FingerDownDetector>())
        {
            item.enabled = !isTrue;//禁用里面的每个脚本
        }


        foreach (DragRecognizer itemDragRecognizer in GlobalObject.camera3D.GetComponents<DragRecognizer>())
        {
            itemDragRecognizer.enabled = !isTrue;//禁用里面的每个脚本
        }


        foreach (PinchRecognizer itemDragRecognizer in GlobalObject.camera3D.GetComponents<PinchRecognizer>())
        {
            itemDragRecognizer.enabled = !isTrue;//禁用里面的每个脚本
        }
    }


    public void Close3DMarginLine()
    {

        // Hiding the line is skipped when it was never created.
        if (GlobalObject.weiTiao3DLine != null)
        {
            GlobalObject.weiTiao3DLine.SetActive(false);
        }

    }

    public void Close2DMarginLine()
    {
        // Expects GlobalObject.weiTiao2DLine to be assigned, since it is used without a check.
        GlobalObject.weiTiao2DLine.SetActive(false);
    }

    /// <summary>
    /// Meant to be run with StartCoroutine. It waits 0.2 s and then has CHouse3D refresh its walls
    /// with true.
    /// </summary>
    IEnumerator displayMarginRefulshWall()
    {
        yield return new WaitForSeconds(0.2f);


        //刷新墙
        CHouse3D.cHouse3D.RefulshWall(true);

    }

}
