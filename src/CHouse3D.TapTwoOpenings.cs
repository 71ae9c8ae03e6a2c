/*
 * Handles double taps on doors, windows and wall holes in the 3D house view, and resizes skirting
 * lines (tijiaoxian) and top lines (dingxian). Each tap handler finds the opening's record by the
 * tapped furniture's GUID and lets ShowMatSameAs flag mini-version records. It then packs size,
 * margin, flip, room height and permission flags into a ChangeType, serialises it to JSON, hands
 * it to CSencesController for the HTML side, and stores the hit object on
 * DrawWallSizeInfo.current. ChangeTiJiaoXianAndDingXianHeight acts on the object already held in
 * curTiJiaoXianAndDingXian and clears it on the normal exit path. It records undo steps, updates
 * stored heights, rescales and shifts the line meshes and their pads, and copies the new height to
 * other wall sides facing the same room.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;
using Random = System.Random;

public partial class CHouse3D : MonoBehaviour
{
    #region "UpDate To Show"
    /// <summary>
    /// Builds the door menu payload for a double-tapped door and sends it to the HTML side. It does
    /// nothing beyond the log line and the ShowMatSameAs call when no door record matches the GUID.
    /// </summary>
    private void myTapTwoAction_Door(FurnitureInfo3D productData, GameObject hitGObj)
    {
        ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin Furniture 双击门");

        // The lookup runs before the null check, so ShowMatSameAs below may receive a null door
        // and then changes nothing.
        RoomWallDoorDto doorDto = ShareMethods.searchDoorFromData(productData.myProGUID, false);
        // This must run before ShowMatSameAs is copied into paramsAry, so the payload carries the
        // flag this call may have just set.
        ShowMatSameAs(null, doorDto, null, null);
        if (doorDto != null)
        {
            currentChooseProduct = productData.furniture;
            ChangeType changeType = new ChangeType();
            // Only local and Android builds send a menu position; on other device types
            // MenuLocation keeps whatever ChangeType gives it by default.
            if (ShareMethods.curDeviceType == MyDeviceType.Local
                || ShareMethods.curDeviceType == MyDeviceType.Android)
            {
                changeType.MenuLocation = new ShowMenuControllerPointDto();
                Debug.Log("myTapTwoAction_Door Input.mousePosition = " + Input.mousePosition.ToString());
                // Position is normalised to 0..1 and Y is flipped to a top-left origin. For
                // example, a tap at (480, 270) on a 1920x1080 screen gives X 0.25 and Y (1080 -
                // 270) / 1080 = 0.75.
                changeType.MenuLocation.X = Input.mousePosition.x / Screen.width;
                changeType.MenuLocation.Y = (Screen.height - Input.mousePosition.y) / Screen.height;
            }
           
            // Doors and windows share this method type and the same controller entry point; holes
            // use their own.
            changeType.methodType = "ClickWindow";
            // realSize is read as width_length_height, so it needs at least three
            // underscore-separated parts. "900_240_2100" gives width 900, length 240 and height
            // 2100, while fewer parts throw here, outside any try.
            string[] size = doorDto.realSize.Split('_');

            changeType.paramsAry.length = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(size[1]);
            changeType.paramsAry.width = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(size[0]);
            changeType.paramsAry.height = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(size[2]);
            // The stored floor margin is multiplied by 10 before sending, so 90 is sent as 900.
            changeType.paramsAry.margin = doorDto.marginFloor * 10;
            changeType.paramsAry.productID = doorDto.doorProductID;
            changeType.paramsAry.MirrorValue = doorDto.FlipStatus;//水平翻转控制

            changeType.paramsAry.LightValue = ShareMethods.currentProgramData.lightvalue;//凹凸值
            changeType.paramsAry.isMiniVersion = doorDto.isMiniVersion;
            changeType.paramsAry.ShowMatSameAs = doorDto.ShowMatSameAs;
            double roomHeight = 0; 
             // Room height comes from the first room on the door's wall that is not null and has
             // DeleteStatus other than 1. It stays 0 when the wall has no such room or the list is
             // null or empty.
             List<RoomDto> roomList = ShareMethods.GetWallInRoom(doorDto.wallGUID);
            if (roomList != null && roomList.Count > 0) {
                foreach (RoomDto room in roomList) {
                    if (room != null && room.DeleteStatus != 1) {
                        roomHeight = ShareMethods.returnRoomHeight(room) * ShareMethods.exceptNum * ShareMethods.furnitureScale; ;  //房间的高度
                        break;
                    }
                }
            }
            changeType.paramsAry.RoomHeight = roomHeight;
            // With provider type 2, CanChange is false and ShowReplaceBtn is never touched, so it
            // keeps its default.
            if (ShareMethods.currentProgramData.basicsProviderType == 2) //交付的卧室不能更换
            {
                changeType.paramsAry.CanChange = false;
            }
            else
            {
                changeType.paramsAry.CanChange = true;
                try
                {
                    // The replace button is shown only for a non-default door whose product ID
                    // parses to a nonzero integer. An ID such as "abc" makes int.Parse throw, and
                    // the empty catch leaves the flag at its default.
                    if (!doorDto.isGaiaDefault && !string.IsNullOrEmpty(doorDto.doorProductID) && int.Parse(doorDto.doorProductID) != 0)
                    {
                        changeType.paramsAry.ShowReplaceBtn = true;
                    }
                }
                catch (System.Exception) { }
            }

            // Deletability is asked with the door category ID; the window and hole handlers pass
            // their own category IDs.
            changeType.paramsAry.canDelete = ShareMethods.shareMethods.getTapProCanDelete(ProduceSortList.defaultMenID);
            string data = JsonConvert.SerializeObject(changeType);
            CSencesController.Instance.fnUserChickWindowEvent3D(data);           //向html平台传数据
            // Both fields get the tapped object only after the payload is sent, and only when a
            // record was found.
            DrawWallSizeInfo.current.currentObj = hitGObj;
            DrawWallSizeInfo.current.currentXNT = hitGObj;
        }
    }
    /// <summary>
    /// Mirrors the door handler for windows: same payload fields and same ClickWindow method type.
    /// It differs in the record lookup, the category ID used for canDelete and the log text.
    /// </summary>
    private void myTapTwoAction_Win(FurnitureInfo3D productData, GameObject hitGObj)
    {
        ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin Furniture Window 双击窗户");
       
        RoomWallWindowDto winDto = ShareMethods.searchWindowFromData(productData.myProGUID, false);
        ShowMatSameAs(null, null, null, winDto);
        if (winDto != null)
        {
            currentChooseProduct = productData.furniture;
            ChangeType changeType = new ChangeType();
            if (ShareMethods.curDeviceType == MyDeviceType.Local
                || ShareMethods.curDeviceType == MyDeviceType.Android)
            {
                changeType.MenuLocation = new ShowMenuControllerPointDto();
                Debug.Log("myTapTwoAction_Win Input.mousePosition = " + Input.mousePosition.ToString());
                changeType.MenuLocation.X = Input.mousePosition.x / Screen.width;
                changeType.MenuLocation.Y = (Screen.height - Input.mousePosition.y) / Screen.height;
            }
            changeType.methodType = "ClickWindow";
            // Same width_length_height layout as doors; a realSize with fewer than three parts
            // throws here.
            string[] size = winDto.realSize.Split('_');

            changeType.paramsAry.length = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(size[1]);
            changeType.paramsAry.width = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(size[0]);
            changeType.paramsAry.height = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(size[2]);
            changeType.paramsAry.margin = winDto.marginFloor * 10;
            changeType.paramsAry.productID = winDto.doorProductID;
            changeType.paramsAry.MirrorValue = winDto.FlipStatus;//水平翻转控制

            changeType.paramsAry.LightValue = ShareMethods.currentProgramData.lightvalue;//凹凸值
            changeType.paramsAry.isMiniVersion = winDto.isMiniVersion;
            changeType.paramsAry.ShowMatSameAs = winDto.ShowMatSameAs;
            double roomHeight = 0;
            // Takes the first non-deleted room on the window's wall, scaled by exceptNum and
            // furnitureScale; it stays 0 if there is none.
            List<RoomDto> roomList = ShareMethods.GetWallInRoom(winDto.wallGUID);
            if (roomList != null && roomList.Count > 0) {
                foreach (RoomDto room in roomList) {
                    if (room != null && room.DeleteStatus != 1) {
                        roomHeight = ShareMethods.returnRoomHeight(room) * ShareMethods.exceptNum * ShareMethods.furnitureScale; ;  //房间的高度
                        break;
                    }
                }
            }
            changeType.paramsAry.RoomHeight = roomHeight;
            if (ShareMethods.currentProgramData.basicsProviderType == 2) //交付的卧室不能更换
            {
                changeType.paramsAry.CanChange = false;
            }
            else
            {
                changeType.paramsAry.CanChange = true;
                try
                {
                    // A window whose doorProductID is empty, zero, non-numeric or marked
                    // isGaiaDefault gets no replace button.
                    if (!winDto.isGaiaDefault && !string.IsNullOrEmpty(winDto.doorProductID) && int.Parse(winDto.doorProductID) != 0)
                    {
                        changeType.paramsAry.ShowReplaceBtn = true;
                    }
                }
                catch (System.Exception) { }
            }
            // Deletability is checked against the window category ID rather than the door one.
            changeType.paramsAry.canDelete = ShareMethods.shareMethods.getTapProCanDelete(ProduceSortList.defaultChuangID);
            string data = JsonConvert.SerializeObject(changeType);
            CSencesController.Instance.fnUserChickWindowEvent3D(data);//向html平台传数据
            DrawWallSizeInfo.current.currentObj = hitGObj;
            DrawWallSizeInfo.current.currentXNT = hitGObj;
        }
    }
    /// <summary>
    /// Handles a double-tapped wall hole. The flow is the same as for doors and windows, but the
    /// method type is ClickHoule, no LightValue is sent, and the payload goes through the separate
    /// hole controller call.
    /// </summary>
    private void myTapTwoAction_Hole(FurnitureInfo3D productData, GameObject hitGObj)
    {
        ShareMethods.shareMethods.AddLogStrMessage("chouse 3d myTapTwoAction begin Furniture other");
        RoomWallHoleDto holeDto = ShareMethods.searchHoleFromData(productData.myProGUID, false);
        // The hole is passed as the third argument, which ShowMatSameAs checks only after product
        // and door are null.
        ShowMatSameAs(null, null, holeDto, null);
        if (holeDto != null)
        {
            currentChooseProduct = productData.furniture;
            ChangeType changeType = new ChangeType();
            if (ShareMethods.curDeviceType == MyDeviceType.Local
                || ShareMethods.curDeviceType == MyDeviceType.Android)
            {
                changeType.MenuLocation = new ShowMenuControllerPointDto();
                Debug.Log("myTapTwoAction_Hole Input.mousePosition = " + Input.mousePosition.ToString());
                changeType.MenuLocation.X = Input.mousePosition.x / Screen.width;
                changeType.MenuLocation.Y = (Screen.height - Input.mousePosition.y) / Screen.height;
            }
            // This method type string is what the receiving side keys on for holes, so it is kept
            // exactly as written.
            changeType.methodType = "ClickHoule";
            string[] size = holeDto.realSize.Split('_');

            changeType.paramsAry.length = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(size[1]);
            changeType.paramsAry.width = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(size[0]);
            changeType.paramsAry.height = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(size[2]);
            changeType.paramsAry.margin = holeDto.marginFloor * 10;
            changeType.paramsAry.productID = holeDto.doorProductID;
            changeType.paramsAry.MirrorValue = holeDto.FlipStatus;//水平翻转控制

            // Unlike the door and window payloads, LightValue is never set here, so it keeps the
            // ChangeType default.
            changeType.paramsAry.isMiniVersion = holeDto.isMiniVersion;
            changeType.paramsAry.ShowMatSameAs = holeDto.ShowMatSameAs;
            double roomHeight = 0;
            List<RoomDto> roomList = ShareMethods.GetWallInRoom(holeDto.wallGUID);
            if (roomList != null && roomList.Count > 0) {
                foreach (RoomDto room in roomList) {
                    if (room != null && room.DeleteStatus != 1) {
                        // Same rule as the other openings: the first room on the wall that is not
                        // deleted supplies the height.
                        roomHeight = ShareMethods.returnRoomHeight(room) * ShareMethods.exceptNum * ShareMethods.furnitureScale; ;  //房间的高度
                        break;
                    }
                }
            }
            changeType.paramsAry.RoomHeight = roomHeight;
            if (ShareMethods.currentProgramData.basicsProviderType == 2) //交付的卧室不能更换
            {
                changeType.paramsAry.CanChange = false;
            }
            else
            {
                changeType.paramsAry.CanChange = true;
                try
                {
                    // The same replace-button test applies: the hole must not be isGaiaDefault and
                    // its product ID must parse to a nonzero integer.
                    if (!holeDto.isGaiaDefault && !string.IsNullOrEmpty(holeDto.doorProductID) && int.Parse(holeDto.doorProductID) != 0)
                    {
                        changeType.paramsAry.ShowReplaceBtn = true;
                    }
                }
                catch (System.Exception) { }
            }

            changeType.paramsAry.canDelete = ShareMethods.shareMethods.getTapProCanDelete(ProduceSortList.defaultWallHole);
            string data = JsonConvert.SerializeObject(changeType);
            // Holes go through fnUserChickEventHole3D, not the window event used by doors and
            // windows.
            CSencesController.Instance.fnUserChickEventHole3D(data);  //向html平台传数据
            DrawWallSizeInfo.current.currentObj = hitGObj;
            DrawWallSizeInfo.current.currentXNT = hitGObj;
        }
    }

    /// <summary>
    /// 改变互为镜像后的显示提示
    /// </summary>
    /// <param name="product"></param>
    /// <param name="doorDto"></param>
    /// <param name="holeDto"></param>
    /// <param name="winDto"></param>
    public void ShowMatSameAs(RoomProductDto product, RoomWallDoorDto doorDto = null, RoomWallHoleDto holeDto = null, RoomWallWindowDto winDto = null) {
        // Nothing is flagged unless the currently clicked room GUID resolves to a room record.
        // Callers then see ShowMatSameAs unchanged.
        if (ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID) == null) {
            return;
        }
        // The else-if chain sets the flag on at most one argument, the first non-null one with
        // isMiniVersion, checked in the order product, door, hole, window. The flag is only ever
        // set to true here, never cleared.
        if (product != null && product.isMiniVersion) {
            product.ShowMatSameAs = true;
        } else if (doorDto != null && doorDto.isMiniVersion) {
            doorDto.ShowMatSameAs = true;
        } else if (holeDto != null && holeDto.isMiniVersion) {
            holeDto.ShowMatSameAs = true;
        } else if (winDto != null && winDto.isMiniVersion) {
            winDto.ShowMatSameAs = true;
        }
        
    }
    #endregion

    /// <summary>
    /// Changes the height of the skirting or top line held in curTiJiaoXianAndDingXian, either on a
    /// column product or on a wall side. For walls, the new height also spreads to every other wall
    /// side bordering the same room. Does nothing when no line is selected.
    /// </summary>
    public void ChangeTiJiaoXianAndDingXianHeight(int height, bool IsRecord)
    {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeTiJiaoXianAndDingXianHeight start ");
        if (curTiJiaoXianAndDingXian != null)
        {
            // The object name is read as guid_side_type, for example "w1_a_tijiaoxian". It needs
            // at least three parts, and the same GUID is tried both as a wall and as a product.
            string guid = curTiJiaoXianAndDingXian.name.Split('_')[0];
            string posaorb = curTiJiaoXianAndDingXian.name.Split('_')[1];
            string typeStr = curTiJiaoXianAndDingXian.name.Split('_')[2];
            RoomWallDto room = ShareMethods.GetWallDataByGUID(guid);
            RoomProductDto roomPro = ShareMethods.GetProductDataByGUID(guid);
            // This undo entry is recorded before any height changes, so it captures the old
            // values. The wall branch below may add a second, per-side entry.
            if (IsRecord) {
                // The type part is tested first, with a full-name substring match as fallback. A
                // skirting match wins over a top-line match.
                if (typeStr.ToLower() == "tijiaoxian" || curTiJiaoXianAndDingXian.name.ToLower().Contains("tijiaoxian")) {
                    CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeTiJiaoXian, room, roomPro);
                } else if (typeStr.ToLower() == "dingxian" || curTiJiaoXianAndDingXian.name.ToLower().Contains("dingxian")) {
                    CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeDingXian, room, roomPro);
                }
            }
            // No wall with this GUID means the line belongs to a product. Only its column heights
            // are updated, then the lines are rebuilt on the product's first child.
            if (room == null) {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeTiJiaoXianAndDingXianHeight 1 ");
                if (roomPro != null) {
                    if (curTiJiaoXianAndDingXian.name.ToLower().Contains("tijiaoxian")) {
                        roomPro.zhuZiTiJiaoXianHeight = height;
                    } else if (curTiJiaoXianAndDingXian.name.ToLower().Contains("dingxian")) {
                        roomPro.zhuZiDingXianHeight = height;
                    }
                    GameObject productObj = ShareMethods.GetProduct3DGObj(guid);
                    if (productObj != null) {
                        // This path rebuilds from the DTO instead of scaling meshes, and uses
                        // child 0 of the product object. A product object with no children would
                        // throw here.
                        DownloadAndCreateAssect.downloadAndCreateAssect.CreateTiJiaoXianAndDingXianByRoomProDto(roomPro, productObj.transform.GetChild(0).gameObject);
                    }
                }
            } else {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeTiJiaoXianAndDingXianHeight 2 ");
                GameObject wallObj = ShareMethods.getWallObjectByGUID(guid);
                GameObject wallObjPosAorB = ShareMethods.GetSubGameObjectBySubName(wallObj, "wallmesh_" + posaorb);
                // Returning here skips the reset of curTiJiaoXianAndDingXian at the end, and the
                // undo entry above has already been recorded.
                if (wallObj == null || wallObjPosAorB == null) {
                    return;
                }
                float offsetY = 0;
                // Y scale is the new height divided by exceptNum, and the same scale is applied to
                // the main line, its pads and the lines on the room's other walls.
                float scaley = (height / ShareMethods.exceptNum);
                if (typeStr.ToLower() == "tijiaoxian") {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeTiJiaoXianAndDingXianHeight 3 ");
                    if (posaorb.ToLower() == "a") {
                        if (IsRecord)
                        {
                            CHous3D_UndoAndRedo.Instance.InsertOperation(UndoOrRedoType.ChangeMeshATiJiaoXianHeight, room, null, null, null, null, null, null, null);
                        }
                        // offsetY must be computed from the old stored height before it is
                        // overwritten. For example, going from 100 to 120 gives (120 - 100) /
                        // exceptNum.
                        offsetY = (height - room.WallMeshATiJiaoXianHeight) / ShareMethods.exceptNum;
                        room.WallMeshATiJiaoXianHeight = height;
                    } else {
                        if (IsRecord)
                        {
                            CHous3D_UndoAndRedo.Instance.InsertOperation(UndoOrRedoType.ChangeMeshBTiJiaoXianHeight, room, null, null, null, null, null, null, null);
                        }
                        offsetY = (height - room.WallMeshBTiJiaoXianHeight) / ShareMethods.exceptNum;
                        room.WallMeshBTiJiaoXianHeight = height;
                    }
                    // The skirting line moves up by half the height change. If its mesh scales
                    // about its centre, this keeps the bottom edge in place while it grows.
                    curTiJiaoXianAndDingXian.transform.position += curTiJiaoXianAndDingXian.transform.TransformDirection(Vector3.up * (offsetY / 2));
                    // Pads are found by the line's name plus "_panding" under the skirting parent,
                    // and each gets the same scale and shift as the line.
                    GameObject[] pad = ShareMethods.GetSubGameObjectsBySubName(GlobalObject.tijiaoxianParent, curTiJiaoXianAndDingXian.name + "_panding").ToArray();
                    foreach (GameObject objpad in pad) {
                        if (objpad != null) {
                            objpad.transform.localScale = new Vector3(objpad.transform.localScale.x, scaley, objpad.transform.localScale.z);
                            objpad.transform.position += objpad.transform.TransformDirection(Vector3.up * (offsetY / 2));
                        }

                    }
                } else if (typeStr.ToLower() == "dingxian") {
                    ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeTiJiaoXianAndDingXianHeight 4 ");
                    if (posaorb.ToLower() == "a") {
                        if (IsRecord)
                        {
                            CHous3D_UndoAndRedo.Instance.InsertOperation(UndoOrRedoType.ChangeMeshADingXianHeight, room, null, null, null, null, null, null, null);
                        }
                        // Same old-height-first order as for skirting, here for the top line on
                        // side A or B.
                        offsetY = (height - room.WallMeshADingXianHeight) / ShareMethods.exceptNum;
                        room.WallMeshADingXianHeight = height;
                    } else {
                        if (IsRecord)
                        {
                            CHous3D_UndoAndRedo.Instance.InsertOperation(UndoOrRedoType.ChangeMeshBDingXianHeight, room, null, null, null, null, null, null, null);
                        }
                        offsetY = (height - room.WallMeshBDingXianHeight) / ShareMethods.exceptNum;
                        room.WallMeshBDingXianHeight = height;
                    }
                    // Top lines move down by half the change. If the mesh scales about its centre,
                    // this keeps the top edge fixed while the line grows downward.
                    curTiJiaoXianAndDingXian.transform.position += curTiJiaoXianAndDingXian.transform.TransformDirection(Vector3.down * (offsetY / 2));
                    GameObject[] pad = ShareMethods.GetSubGameObjectsBySubName(GlobalObject.dingxianParent, curTiJiaoXianAndDingXian.name + "_panding").ToArray();
                    foreach (GameObject objpad in pad) {
                        if (objpad != null) {
                            objpad.transform.localScale = new Vector3(objpad.transform.localScale.x, scaley, objpad.transform.localScale.z);
                            objpad.transform.position += objpad.transform.TransformDirection(Vector3.down * (offsetY / 2));
                        }

                    }
                }
                // The main line is scaled after it has been shifted, and only on the wall path;
                // the product path rebuilds instead.
                curTiJiaoXianAndDingXian.transform.localScale = new Vector3(curTiJiaoXianAndDingXian.transform.localScale.x, scaley, curTiJiaoXianAndDingXian.transform.localScale.z);
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeTiJiaoXianAndDingXianHeight 5 ");


                // The room on the edited wall side is found from the wall record and the side
                // mesh. Its height field is updated next and is also the key for spreading the
                // change.
                RoomDto roomDto = ShareMethods.GetWallMeshInRoom(room, wallObjPosAorB);

                // A side with no room returns early, so the change is not spread and the selection
                // is not cleared.
                if (roomDto == null) return;
                if (typeStr.ToLower() == "tijiaoxian") {
                    roomDto.tiJiaoXianHeight = height;
                } else if (typeStr.ToLower() == "dingxian") {
                    roomDto.dingXianheight = height;
                }
                #region "同一个房间的踢脚线全部更改高度"
                // Every other wall whose A or B side faces the same room gets the same scale. Each
                // reuses offsetY from the edited side's old height, so all of them move by the
                // same amount whatever their own stored height was.
                List<RoomWallDto> roomWallList = ShareMethods.currentProgramData.WallList;
                foreach (RoomWallDto wall in roomWallList) {
                    string wallguid = wall.gUID;
                    // The edited wall is skipped by a case-insensitive GUID match, since it was
                    // already handled above.
                    if (wallguid.ToLower() != guid.ToLower()) {
                        //A面
                        if (typeStr.ToLower() == "tijiaoxian") {
                            // An empty room GUID on a side never matches, so sides not assigned to
                            // any room are left alone.
                            if (!string.IsNullOrEmpty(wall.WallmeshARoomGuid) && wall.WallmeshARoomGuid == roomDto.gUID) {
                                GameObject singleTjx = ShareMethods.GetSubGameObjectBySubName(GlobalObject.tijiaoxianParent, wallguid + "_a_" + typeStr);
                                if (singleTjx != null) {
                                    singleTjx.transform.localScale = new Vector3(singleTjx.transform.localScale.x, scaley, singleTjx.transform.localScale.z);
                                    // The wall's stored height is updated only when its line
                                    // object exists. A wall with no line object keeps its old
                                    // value, although its pads are still adjusted.
                                    wall.WallMeshATiJiaoXianHeight = height;
                                    singleTjx.transform.position += singleTjx.transform.TransformDirection(Vector3.up * (offsetY / 2));
                                }
                                GameObject[] singleTjxpad = ShareMethods.GetSubGameObjectsBySubName(GlobalObject.tijiaoxianParent, wallguid + "_a_" + typeStr + "_panding").ToArray();
                                foreach (GameObject objpad in singleTjxpad) {
                                    if (objpad != null) {
                                        objpad.transform.localScale = new Vector3(objpad.transform.localScale.x, scaley, objpad.transform.localScale.z);
                                        objpad.transform.position += objpad.transform.TransformDirection(Vector3.up * (offsetY / 2));
                                    }

                                }
                            }
                            //B面
                            if (!string.IsNullOrEmpty(wall.WallmeshBRoomGuid) && wall.WallmeshBRoomGuid == roomDto.gUID) {
                                GameObject singleTjx = ShareMethods.GetSubGameObjectBySubName(GlobalObject.tijiaoxianParent, wallguid + "_b_" + typeStr);
                                if (singleTjx != null) {
                                    singleTjx.transform.localScale = new Vector3(singleTjx.transform.localScale.x, scaley, singleTjx.transform.localScale.z);
                                    wall.WallMeshBTiJiaoXianHeight = height;
                                    singleTjx.transform.position += singleTjx.transform.TransformDirection(Vector3.up * (offsetY / 2));
                                }
                                GameObject[] singleTjxpad = ShareMethods.GetSubGameObjectsBySubName(GlobalObject.tijiaoxianParent, wallguid + "_b_" + typeStr + "_panding").ToArray();
                                foreach (GameObject objpad in singleTjxpad) {
                                    if (objpad != null) {
                                        objpad.transform.localScale = new Vector3(objpad.transform.localScale.x, scaley, objpad.transform.localScale.z);
                                        objpad.transform.position += objpad.transform.TransformDirection(Vector3.up * (offsetY / 2));
                                    }

                                }
                            }
                        } else if (typeStr.ToLower() == "dingxian") {
                            // Same spreading for top lines: each matching side is found under the
                            // top-line parent by guid_side_type.
                            if (!string.IsNullOrEmpty(wall.WallmeshARoomGuid) && wall.WallmeshARoomGuid == roomDto.gUID) {
                                GameObject singleTjx = ShareMethods.GetSubGameObjectBySubName(GlobalObject.dingxianParent, wallguid + "_a_" + typeStr);
                                if (singleTjx != null) {
                                    singleTjx.transform.localScale = new Vector3(singleTjx.transform.localScale.x, scaley, singleTjx.transform.localScale.z);
                                    wall.WallMeshADingXianHeight = height;
                                    singleTjx.transform.position += singleTjx.transform.TransformDirection(Vector3.down * (offsetY / 2));
                                }
                                // The pads for this top line are looked up under the skirting
                                // parent.
                                GameObject[] singleTjxpad = ShareMethods.GetSubGameObjectsBySubName(GlobalObject.tijiaoxianParent, wallguid + "_a_" + typeStr + "_panding").ToArray();
                                foreach (GameObject objpad in singleTjxpad) {
                                    if (objpad != null) {
                                        objpad.transform.localScale = new Vector3(objpad.transform.localScale.x, scaley, objpad.transform.localScale.z);
                                        objpad.transform.position += objpad.transform.TransformDirection(Vector3.down * (offsetY / 2));
                                    }

                                }
                            }
                            //B面
                            if (!string.IsNullOrEmpty(wall.WallmeshBRoomGuid) && wall.WallmeshBRoomGuid == roomDto.gUID) {
                                GameObject singleTjx = ShareMethods.GetSubGameObjectBySubName(GlobalObject.dingxianParent, wallguid + "_b_" + typeStr);
                                // This uses Unity's object truth test, which is false for both
                                // null and destroyed objects.
                                if (singleTjx) {
                                    singleTjx.transform.localScale = new Vector3(singleTjx.transform.localScale.x, scaley, singleTjx.transform.localScale.z);
                                    wall.WallMeshBDingXianHeight = height;
                                    singleTjx.transform.position += singleTjx.transform.TransformDirection(Vector3.down * (offsetY / 2));
                                }
                                // B-side top-line pads are also looked up under the skirting
                                // parent, like the A side.
                                GameObject[] singleTjxpad = ShareMethods.GetSubGameObjectsBySubName(GlobalObject.tijiaoxianParent, wallguid + "_b_" + typeStr + "_panding").ToArray();
                                foreach (GameObject objpad in singleTjxpad) {
                                    if (objpad != null) {
                                        objpad.transform.localScale = new Vector3(objpad.transform.localScale.x, scaley, objpad.transform.localScale.z);
                                        objpad.transform.position += objpad.transform.TransformDirection(Vector3.down * (offsetY / 2));
                                    }

                                }
                            }
                        }
                    }
                }
                #endregion
            }
            // Clearing the selection means each call consumes it; the caller must set
            // curTiJiaoXianAndDingXian again before the next change.
            curTiJiaoXianAndDingXian = null;
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ChangeTiJiaoXianAndDingXianHeight end ");
    }
}
