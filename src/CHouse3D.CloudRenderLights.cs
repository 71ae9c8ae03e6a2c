/*
 * Runs the 3D view's cloud-render mode and its light-setup mode, plus a few lookup helpers for
 * products, windows and wall area. SetCurCloudRenderStatus switches camera clipping, ceiling
 * shaders and colliders, and wall-top colliders between normal editing and the close-up render
 * view. OpenOrCloseCloudLight(true) enters light setup, builds light data and scene objects
 * through SetLightGObj, and stores a JSON snapshot of the lights and sun in originalRoomLightData.
 * quitAddLight restores that snapshot and then calls closeSetLight, so it relies on an earlier
 * open to have filled it. resetAddLight throws the preset data away and rebuilds it. The shared
 * flags isSetCloudLight and isSetQuanJingCamera, along with the app mode, decide which steps run.
 */
using Ionic.Zip;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ZXing;
using static DrawRoomScript;
using Application = UnityEngine.Application;
using Color = UnityEngine.Color;
using FileInfo = System.IO.FileInfo;
using Image = UnityEngine.UI.Image;
using Math = System.Math;
using Object = UnityEngine.Object;
using Quaternion = UnityEngine.Quaternion;
using Random = UnityEngine.Random;
using Text = UnityEngine.UI.Text;
using Transform = UnityEngine.Transform;
using UnityEngine.Rendering;
using static ShareMethods;
using UnityEngine.Rendering.PostProcessing;

public partial class CHouse3D:MonoBehaviour {


    /// <summary>
    /// Returns the diagonal of the mesh bounds on the XZ plane, multiplied by the height of the
    /// clicked room. This is a wall-face area under the assumption that the mesh is a straight wall
    /// whose footprint runs along its bounds diagonal.
    /// </summary>
    private double ReturnMeshArea(GameObject meshObj) {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ReturnMeshArea start  ");
        RoomDto cRoom = GetRoomDtoDataByGUID(currentClickRoomGUID);

        // The bounds are in the mesh's local space, and Y is set to zero on both corners so that
        // only the horizontal extent counts. For example, min (0,_,0) and max (3,_,4) give a
        // length of 5.
        Mesh mesh = meshObj.GetComponent<MeshFilter>().mesh;
        Vector3 min = new Vector3(mesh.bounds.min.x, 0, mesh.bounds.min.z);
        Vector3 max = new Vector3(mesh.bounds.max.x, 0, mesh.bounds.max.z);
        float length = Vector3.Distance(min, max);
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ReturnMeshArea end  ");
        // Worked example: a length of 5 with a room height of 2.8 returns 14. The room is looked
        // up by currentClickRoomGUID, not by the mesh, so the result depends on which room is
        // selected.
        return length * returnRoomHeight(cRoom);
    }

    //根据product名称获取ProductDtos数据
    private ProductDtos GetProductsData(List<ProductDtos> products, string productID, bool isWallPiant) {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetProductsData start  ");
        ProductDtos data = null;
        // The loop has no break, so when several items match, the last one wins. An empty list or
        // no match returns null.
        foreach (ProductDtos item in products) {
            // Wall paint items are matched by their wallpaintRGB string, and all other items by
            // their productID. In both cases the same productID argument is the comparison value.
            if (isWallPiant == false) {
                if (item.productID.ToString() == productID) {
                    data = item;
                }
            } else {
                if (item.wallpaintRGB == productID) {
                    data = item;
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("GetProductsData end  ");
        return data;
    }

    /// <summary>
    /// Returns false as soon as a matching item is found and true otherwise, so an empty list gives
    /// true. Callers read true as "not yet in the list".
    /// </summary>
    private bool ProductsListContainsIsHave(List<ProductDtos> products, string productID, string priceID, bool isWallPiant) {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("ProductsListContainsIsHave start");
        bool isHave = true;
        foreach (ProductDtos item in products) {
            if (isWallPiant == false) {
                // A price ID is compared only when it is longer than one character, so a
                // one-character priceID is treated like no price ID. In that case the match is on
                // productID alone.
                if (!string.IsNullOrEmpty(priceID) && priceID.Length > 1) {
                    if (item != null && item.productPriceID.ToString() == priceID && item.productID.ToString() == productID) {
                        isHave = false;
                        break;
                    }
                } else {
                    if (item != null && item.productID.ToString() == productID) {
                        isHave = false;
                        break;
                    }
                }
            } else {
                if (item != null && item.wallpaintRGB == productID) {
                    isHave = false;
                    break;
                }
            }
        }
        // Null items are skipped rather than counted as a match.
        return isHave;
    }
    /// <summary>
    /// 检查当前房间中是否有窗户
    /// </summary>
    /// <returns>是否有窗户</returns>
    private bool checkCurRoomhasWin() {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("checkCurRoomhasWin start");
        bool hasWin = false;
        RoomDto curRoom = null;
        // Finds the room to inspect: it is the first room whose gUID is a substring of
        // currentClickRoomGUID. When currentClickRoomGUID is empty, it is the first room that is
        // not marked deleted.
        foreach (RoomDto roomDto in currentProgramData.RoomList) {
            if (roomDto != null) {
                // A deleted room is still accepted if its gUID is part of the clicked GUID. With
                // an empty click GUID, the check "".Contains(gUID) is false for any non-empty
                // gUID, so deleted rooms are skipped.
                if (roomDto.DeleteStatus == 1 && !currentClickRoomGUID.Contains(roomDto.gUID)) {
                    continue;
                }
                // With a non-empty click GUID, every room not contained in it is skipped. The
                // selection therefore uses substring matching, not equality.
                if (currentClickRoomGUID != "" && !currentClickRoomGUID.Contains(roomDto.gUID)) {
                    continue;
                }
                curRoom = roomDto;
                break;
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("checkCurRoomhasWin 1");
        // The window scan runs only when a room was found and both that room's wall GUID list and
        // the program's wall list are non-empty. Otherwise the method returns false.
        if (curRoom != null && curRoom.WallGUIDList != null && curRoom.WallGUIDList.Count > 0 && currentProgramData.WallList != null && currentProgramData.WallList.Count > 0) {
            //房间内的所有墙
            foreach (RoomWallDto wallDto in currentProgramData.WallList) {
                // A wall counts only if it is not deleted, has a window list and belongs to the
                // room. A single non-deleted window on any such wall is enough.
                if (wallDto != null && wallDto.DeleteStatus != 1 && wallDto.WallWindowList != null && curRoom.WallGUIDList.Contains(wallDto.gUID)) {
                    foreach (RoomWallWindowDto roomWallWindowDto in wallDto.WallWindowList) {
                        if (roomWallWindowDto != null && roomWallWindowDto.DeleteStatus != 1) {
                            hasWin = true;
                            // This break leaves only the window loop. The outer wall loop keeps
                            // running, but hasWin can no longer go back to false.
                            break;
                        }
                    }
                }
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("checkCurRoomhasWin end");
        return hasWin;
    }

    /// <summary>
    /// 设置3D云渲染状态
    /// </summary>
    /// <param name="state">0=关闭，1=打开</param>
    public void SetCurCloudRenderStatus(string state) {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCurCloudRenderStatus start");
        GetRoomDtoDataByGUID(currentClickRoomGUID);
        TBOrbit tBOrbit = GlobalObject.camera3D.GetComponent<TBOrbit>();
        // Only "1" and "0" change anything. Any other string just looks up the room and logs.
        if (state == "1") {
            CheckCabinetCollider.closeCabinet();
            DrawWallSizeInfo.current.OnTapChooseEnd();
            // A near clip plane of 0.01 lets the camera sit almost inside the room without
            // clipping nearby geometry. State "0" sets it back to 0.3.
            GlobalObject.camera3D.nearClipPlane = 0.01f;
            if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.Edit) {
                tBOrbit.idealDistance = 0.05f;
            }

            // Only Edit mode locks the 3D view, sets cloudRenderStatus and swaps materials. In
            // other modes, state "1" only closes cabinets, ends tap choosing and changes the clip
            // plane.
            if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.Edit) {
                CSencesController.Instance.IsLock3D = true;
                cloudRenderStatus = true;
                isShowHideWallSwitch = false;
                RefulshWall(false);
                setCeilMeshCollider(true);

                // Active ceilings get the cutout unlit shader plus a BoxCollider, added only if
                // none exists so that repeated calls do not stack colliders. State "0" and
                // OpenOrCloseCloudLight undo both.
                foreach (var item in all3DCeilingParent) {
                    if (item!=null) {
                        if (item.activeSelf) {
                            item.GetComponent<Renderer>().material.shader = Shader.Find("Transparent/Cutout/Soft Edge Unlit");
                            if (item.GetComponent<BoxCollider>()==null) {
                                item.AddComponent<BoxCollider>();
                            }
                        }
                    }
                }
                // Wall-top meshes get colliders turned on here and turned off again in the "0"
                // branch. The gui-zao-ni products are also switched to the cutout shader.
                changeAllWallTopMeshCollider(true);
                changeGuiZaoNiMat(true);
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCurCloudRenderStatus 1");
        } else if (state == "0") {
            //不管有门没门都把这个相机关闭掉
            if (GlobalObject.CameraSafe!=null&&GlobalObject.CameraSafe.transform.GetComponent<RectTransform>()!=null) {
                // The RectTransform check means this camera object is only hidden when it sits in
                // a UI hierarchy.
                GlobalObject.CameraSafe.SetActive(false);
            }

            // Restores a 60 degree field of view on the 3D camera whenever render mode is left, in
            // every app mode.
            _3DCamera.GetComponent<Camera>().fieldOfView = 60;
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCurCloudRenderStatus 3");
            cloudRenderStatus = false;
            _3DCamera.GetComponent<Camera>().nearClipPlane = 0.3f;
            if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.Edit) {
                isShowHideWallSwitch = true;
                CSencesController.Instance.IsLock3D = false;
                RefulshWall(false);
                // Only the orbit target's height is reset, to 1.4; its X and Z stay where they
                // were.
                _3DTarget.transform.localPosition = new Vector3(_3DTarget.transform.localPosition.x,1.4f, _3DTarget.transform.localPosition.z);
                foreach (var item in all3DCeilingParent) {
                    if (item != null) {
                        if (item.activeSelf) {
                            item.GetComponent<Renderer>().material.shader = Shader.Find("Diffuse");
                            if (item.GetComponent<BoxCollider>() != null) {
                                // DestroyImmediate removes the collider at once, so a GetComponent
                                // check later in the same frame already sees none.
                                // OpenOrCloseCloudLight uses the deferred Destroy instead.
                                DestroyImmediate(item.GetComponent<BoxCollider>());
                            }
                        }
                    }
                }
                changeAllWallTopMeshCollider(false);
                changeGuiZaoNiMat(false);
            }
            // Cabinets are reopened in every mode, matching closeCabinet at the start of the "1"
            // branch.
            CheckCabinetCollider.openCabinet();
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetCurCloudRenderStatus end");
    }

    /// <summary>
    /// Walks the walls last handled by RefulshWall and finds each wall's "WallMesh__Top" child.
    /// Walls or tops that cannot be found are skipped.
    /// </summary>
    private void changeAllWallTopMeshCollider(bool isOpen) {
        if (refulshWallCurrentAllWall != null && refulshWallCurrentAllWall.Count>0) {
            foreach (var wallDto in refulshWallCurrentAllWall) {
                var wallObj = getWallObjectByGUID(wallDto.gUID);
                if (wallObj != null) {
                    GameObject topMeshObj = GetSubGameObjectBySubName(wallObj, "WallMesh__Top");
                    if (topMeshObj != null) {
                        MeshCollider topMeshCollider = topMeshObj.GetComponent<MeshCollider>();
                        // Opening adds a MeshCollider when one is missing. Closing only disables
                        // it and never removes it, so a later open simply re-enables the same
                        // component.
                        if (isOpen) {
                            if (topMeshCollider==null) {
                                topMeshCollider = topMeshObj.AddComponent<MeshCollider>();
                            }
                            topMeshCollider.enabled = true;
                        } else {
                            if (topMeshCollider != null) {
                                topMeshCollider.enabled = false;
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 改变材质的双面问题
    /// </summary>
    private void changeGuiZaoNiMat(bool isDoubleSided) {
        // Only touches products that are not deleted, belong to the clicked room by exact GUID
        // equality and have category ID 22260. Their sort must also be defaultGuiZaoNiChanPin.
        foreach (var productDto in currentProgramData.RoomProductDtoList) {
            if (productDto != null&&productDto.DeleteStatus!=1&&productDto.RoomDtoGuid==ShareMethods.currentClickRoomGUID && productDto.categoryID== 22260) {
                GameObject obj = ShareMethods.GetProduct3DGObj(productDto.gUID);
                if (obj != null) {
                    FurnitureInfo3D furnitureInfo3D = obj.GetComponentInChildren<FurnitureInfo3D>();
                    if (furnitureInfo3D!=null&&furnitureInfo3D.myProSort== ProduceSortList.defaultGuiZaoNiChanPin) {
                        // The renderer is looked up by the name "Furniture01" under the product
                        // object's first child.
                        GameObject subObj = ShareMethods.GetSubGameObjectBySubName(obj.transform.GetChild(0).gameObject, "Furniture01");
                        if (subObj!=null) {
                            if (isDoubleSided) {
                                // true swaps to the cutout unlit shader that is also used for
                                // ceilings in render mode; false swaps back to the bumped diffuse
                                // shader.
                                subObj.GetComponent<Renderer>().material.shader = Shader.Find("Transparent/Cutout/Soft Edge Unlit");
                            } else {
                                subObj.GetComponent<Renderer>().material.shader = Shader.Find("Legacy Shaders/Bumped Diffuse");
                            }
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// 房间灯光设置，重置
    /// </summary>
    public void resetAddLight() {
        // Drops the current preset lights so that the next SetLightGObj call reapplies the
        // selected preset. It then rebuilds light data, plus scene objects if light setup is open.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("resetAddLight start");
        clearTapOneSelectLight();
        GlobalObject.threeDJianTou.SetActive(false);
        RoomDto cRoom = ShareMethods.GetRoomDtoDataByGUID(currentClickRoomGUID);

        CloseLightRemoveGObj();
        // In HomeMode, the lights live on the program. Clearing isSetHomeModelDefLight makes
        // SetLightGObj merge every room's preset lights again.
        if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode) {
            currentProgramData.sunDto = null;
            currentProgramData.addLightList = new List<LightDto>();
            currentProgramData.isSetHomeModelDefLight = false;
        } else if (cRoom!=null&& DrawRoomScript.drawRoomScript.AppCurrentMode != AppMode.HomeMode) {
            // Clearing isOpenedSetLight is what lets SetLightGObj pass its one-time preset check
            // for this room again.
            cRoom.isOpenedSetLight = false;
            cRoom.sunDto = null;
            cRoom.addLightList = new List<LightDto>();
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("resetAddLight 1");
            // Removes from addedDefLightProGUID every product GUID that belongs to this room.
            // Remove drops only the first equal entry, so one copy is removed per product in the
            // room.
            foreach (var item in cRoom.RoomProductDtoGUIDList) {
                if (currentProgramData.addedDefLightProGUID.Contains(item)) {
                    currentProgramData.addedDefLightProGUID.Remove(item);
                }
            }
            // Walks backwards so that removing entries does not shift unvisited indexes. An entry
            // is dropped when its lower-cased text contains the room's gUID as given.
            for (int i = currentProgramData.addedDefLightProGUID.Count - 1; i >= 0; i--) {
                string proGuid = currentProgramData.addedDefLightProGUID[i];
                if (proGuid.ToLower().Contains(cRoom.gUID)) {
                    currentProgramData.addedDefLightProGUID.Remove(proGuid);
                }
            }
        }
        // When light setup is open, it is reopened, which rebuilds the data and creates light
        // objects. Otherwise only the data is rebuilt and no objects are made.
        if (isSetCloudLight) {
            OpenOrCloseCloudLight(true);
        } else {
            SetLightGObj(cRoom, false);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("resetAddLight end");
    }

    /// <summary>
    /// 取消灯光设置
    /// </summary>
    public void quitAddLight() {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("quitAddLight start");
        clearTapOneSelectLight();
        GlobalObject.threeDJianTou.SetActive(false);
        // A null roomGUID means the snapshot was taken in HomeMode from the program-level lists.
        // Otherwise the snapshot is written back to the room with that GUID.
        if (originalRoomLightData.roomGUID == null) {
            try {
                currentProgramData.addLightList = JsonConvert.DeserializeObject<List<LightDto>>(originalRoomLightData.originalRoomLightJson);
                currentProgramData.sunDto = JsonConvert.DeserializeObject<SunDto>(originalRoomLightData.originalRoomSunJson);
            } catch (Exception) {
            }
        } else {
            try {
                foreach (RoomDto roomDto in currentProgramData.RoomList) {
                    // Only a non-deleted room with the stored GUID is restored. If none matches,
                    // the lights stay as they are. Deserialization errors are swallowed in both
                    // branches.
                    if (roomDto != null && roomDto.DeleteStatus != 1 && roomDto.gUID == originalRoomLightData.roomGUID) {
                        roomDto.addLightList = JsonConvert.DeserializeObject<List<LightDto>>(originalRoomLightData.originalRoomLightJson);
                        roomDto.sunDto = JsonConvert.DeserializeObject<SunDto>(originalRoomLightData.originalRoomSunJson);
                        break;
                    }
                }
            } catch (Exception) {
            }
        }
        // closeSetLight always runs, so the scene leaves light setup even when the restore failed.
        closeSetLight();
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("quitAddLight end");
    }
    /// <summary>
    /// 开启或关闭云灯光
    /// </summary>
    /// <param name="isOpen"></param>
    public void OpenOrCloseCloudLight(bool isOpen) {
        // Opening enters light setup for the clicked room or, in HomeMode with no room, for the
        // whole program. Closing defers to closeSetLight.
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OpenOrCloseCloudLight start");
        clearTapOneSelectLight();
        if (GlobalObject.threeDJianTou != null) {
            GlobalObject.threeDJianTou.SetActive(false);
        }
        if (isOpen) {
            // The panorama camera is hidden while lights are being set. closeSetLight shows it
            // again when isSetQuanJingCamera is still set.
            if (isSetQuanJingCamera) {
                if (GlobalObject.quanJingXiangJi != null)
                    GlobalObject.quanJingXiangJi.SetActive(false);
            }
            if (!isSetQuanJingCamera) {
                isShowHideWallSwitch = true;
                RefulshWall(false);
                // This reads isSetCloudLight before the assignment below, so ceiling mesh
                // colliders are turned on only when setup was already open. For example,
                // resetAddLight calls here with the flag still true.
                if (isSetCloudLight) {
                    setCeilMeshCollider(true);
                }
                GlobalObject.camera3D.nearClipPlane = 0.01f;
                foreach (var item in all3DCeilingParent) {
                    if (item != null) {
                        if (item.activeSelf) {
                            if (item.GetComponent<Renderer>() != null && item.GetComponent<Renderer>().material != null) {
                                item.GetComponent<Renderer>().material.shader = Shader.Find("Diffuse");
                            }
                            if (item.GetComponent<BoxCollider>() != null) {
                                // Setup mode is the reverse of closeSetLight: ceilings get the
                                // Diffuse shader and lose their BoxCollider. Destroy removes the
                                // component only at the end of the frame.
                                Destroy(item.GetComponent<BoxCollider>());
                            }
                        }
                    }
                }
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OpenOrCloseCloudLight isOpen true");
            // Set before SetLightGObj runs, so code reached from there already sees setup as open.
            isSetCloudLight = true;
            RoomDto cRoom = ShareMethods.GetRoomDtoDataByGUID(currentClickRoomGUID);
            //打开灯光
            if (GlobalObject.lightRange != null) {
                GlobalObject.lightRange.SetActive(true);
            }
            if (GlobalObject.lightsParent!=null) {
                GlobalObject.lightsParent.SetActive(true);
            }
            // A clicked room is checked before the mode, so even in HomeMode a selected room gets
            // per-room lights and a per-room snapshot. If there is no room outside HomeMode, the
            // previous snapshot is left untouched.
            if (cRoom != null) {
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OpenOrCloseCloudLight cRoom!=null");
                SetLightGObj(cRoom, true);
                try {
                    // Lights and sun are stored as JSON so that quitAddLight can rebuild fresh
                    // objects, independent of later edits to the live lists. A serialization
                    // failure keeps the older JSON.
                    originalRoomLightData.originalRoomLightJson = JsonConvert.SerializeObject(cRoom.addLightList);
                    originalRoomLightData.originalRoomSunJson = JsonConvert.SerializeObject(cRoom.sunDto);
                } catch (Exception) {
                }
                originalRoomLightData.roomGUID = cRoom.gUID;
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OpenOrCloseCloudLight originalRoomLightData end");
            } else if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode) {
                SetLightGObj(null, true);
                try {
                    originalRoomLightData.originalRoomLightJson = JsonConvert.SerializeObject(currentProgramData.addLightList);
                    originalRoomLightData.originalRoomSunJson = JsonConvert.SerializeObject(currentProgramData.sunDto);
                } catch (Exception) {
                }
                originalRoomLightData.roomGUID = null;
            }
            // For the SolriTia company, ceiling objects are hidden during setup and shown again on
            // close.
            if (ShareMethods.shareMethods.curCompanyIsSolriTia()) {
                showCeilingObject(false);
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OpenOrCloseCloudLight end");
        } else {
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OpenOrCloseCloudLight isOpen false");
            // The matching showCeilingObject(true, true) runs here for SolriTia. closeSetLight
            // also calls it outside HomeMode, so that company can get it twice.
            closeSetLight();
            if (ShareMethods.shareMethods.curCompanyIsSolriTia()) {
                showCeilingObject(true, true);
            }
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("OpenOrCloseCloudLight end");
    }
    /// <summary>
    /// 关闭设置灯光
    /// </summary>
    private void closeSetLight() {
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("closeSetLight start");
        //关闭灯光
        if (!isSetQuanJingCamera&&AppMode.HomeMode!=DrawRoomScript.drawRoomScript.AppCurrentMode) {
            // Outside panorama and HomeMode, this puts back the wall switch state and the cutout
            // ceilings with colliders, which OpenOrCloseCloudLight removed.
            isShowHideWallSwitch = false;
            RefulshWall(false);
            foreach (var item in all3DCeilingParent) {
                if (item != null) {
                    if (item.activeSelf) {
                        item.GetComponent<Renderer>().material.shader = Shader.Find("Transparent/Cutout/Soft Edge Unlit");
                        if (item.GetComponent<BoxCollider>()==null) {
                            item.AddComponent<BoxCollider>();
                        }
                    }
                }
            }
        }

        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("closeSetLight 1");
        // The sun and light-range objects are always deactivated, unlike the open path, which
        // checks lightRange for null first.
        GlobalObject.taiYang.SetActive(false);
        GlobalObject.lightRange.SetActive(false);
        if (AppMode.HomeMode != DrawRoomScript.drawRoomScript.AppCurrentMode) {
            showCeilingObject(true, true);
        }
        // Cleared before the light objects are removed; callers such as resetAddLight read this
        // flag to decide whether to reopen setup.
        isSetCloudLight = false;
        CloseLightRemoveGObj();
        if (isSetQuanJingCamera) {
            GlobalObject.quanJingXiangJi.SetActive(true);
        }
        ShareMethods.shareMethods.AddDiagnosisLogStrMessage("closeSetLight end");
    }

    /// <summary>
    /// 设置光灯信息
    /// </summary>
    /// <param name="isCreateGObj">是否需要创建3D物体</param>
    public void SetLightGObj(RoomDto roomDto, bool isCreateGObj) {
        //设置当前的光灯
        ShareMethods.shareMethods.AddLogStrMessage("SetLightGObj 11");
        // Edit mode with a room applies presets to that room only. HomeMode merges presets from
        // every top-level room into program-level lists. Any other mode with a room does nothing
        // but log.
        if (roomDto != null && DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.Edit) {
            ShareMethods.shareMethods.AddLogStrMessage("SetLightGObj 555");
            if (roomDto.addLightList == null) {
                roomDto.addLightList = new List<LightDto>();
            }
            if (currentProgramData.addedDefLightProGUID == null) {
                currentProgramData.addedDefLightProGUID = new List<string>();
            }
            ShareMethods.shareMethods.AddLogStrMessage("SetLightGObj 666");
            //获取所有坐标数据
            List<Vector2> lightPointList = new List<Vector2>();
            foreach (string pointID in roomDto.PointGUIDList) {
                RoomPointDto pointDto = GetPointDataByGUID(pointID);
                if (pointDto != null) {
                    // Raw point coordinates are divided by exceptNum to get scene units; points
                    // whose data is missing are skipped.
                    Vector2 lightPoint = new Vector2((float)pointDto.x / exceptNum, (float)pointDto.y / exceptNum);
                    lightPointList.Add(lightPoint);
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("SetLightGObj 777");
            // A preset is applied once per room, which keeps user edits on later calls. A room
            // other than the clicked one is always reset, as is any room whose flag resetAddLight
            // cleared. The flag is set first.
            if (roomDto != GetRoomDtoDataByGUID(currentClickRoomGUID) || roomDto.isOpenedSetLight == false) {

                roomDto.isOpenedSetLight = true;
                // The office branch is the same as the generic branch below, except that it
                // ignores the SolriTia check. Empty keeps the room's existing lights, and unknown
                // packages fall back to Plywood.
                if (!string.IsNullOrEmpty(DrawRoomScript.drawRoomScript.UserCompanyRange) && DrawRoomScript.drawRoomScript.UserCompanyRange == "办公") {
                    switch (curSelectRenderLightPackage) {
                        case RenderLightPackage.Empty:
                            break;
                        case RenderLightPackage.DefOffice:
                            RenderLight.setDefaultByOffice(roomDto);
                            break;
                        case RenderLightPackage.Paint:
                            RenderLight.setDefaultByPlywoodOrPaint(roomDto, RenderLightPackage.Paint);
                            break;
                        case RenderLightPackage.Plywood:
                            RenderLight.setDefaultByPlywoodOrPaint(roomDto, RenderLightPackage.Plywood);
                            break;
                        case RenderLightPackage.Normal:
                            RenderLight.setDefaultByPlywoodOrPaint(roomDto, RenderLightPackage.Normal);
                            break;
                        case RenderLightPackage.Balance:
                            RenderLight.setDefaultByPlywoodOrPaint(roomDto, RenderLightPackage.Balance);
                            break;
                        case RenderLightPackage.Real:
                            RenderLight.setDefaultByPlywoodOrPaint(roomDto, RenderLightPackage.Real);
                            break;
                        case RenderLightPackage.CVRenderNormal:
                            RenderLight.setDefaultByCV(roomDto, RenderLightPackage.CVRenderNormal);
                            break;
                        case RenderLightPackage.CVRenderNormalGamma22:
                            RenderLight.setDefaultByCV(roomDto, RenderLightPackage.CVRenderNormalGamma22);
                            break;
                        default:
                            RenderLight.setDefaultByPlywoodOrPaint(roomDto, RenderLightPackage.Plywood);
                            break;
                    }
                } else {
                    // This company has its own two presets. Any value that is neither Empty nor
                    // SolriTia2 falls back to the first one.
                    if (ShareMethods.shareMethods.curCompanyIsSolriTia()) {
                        switch (curSelectRenderLightPackage) {
                            case RenderLightPackage.Empty:
                                break;
                            case RenderLightPackage.SolriTia:
                                RenderLight.setSolritia1ByHome(roomDto);
                                break;
                            case RenderLightPackage.SolriTia2:
                                RenderLight.setSolritia2ByHome(roomDto);
                                break;
                            default:
                                RenderLight.setSolritia1ByHome(roomDto);
                                break;
                        }
                    } else {
                        // Generic company: the same mapping as the office branch, with Plywood for
                        // packages it does not list, including the two SolriTia ones.
                        switch (curSelectRenderLightPackage) {
                            case RenderLightPackage.Empty:
                                break;
                            case RenderLightPackage.DefOffice:
                                RenderLight.setDefaultByOffice(roomDto);
                                break;
                            case RenderLightPackage.Paint:
                                RenderLight.setDefaultByPlywoodOrPaint(roomDto, RenderLightPackage.Paint);
                                break;
                            case RenderLightPackage.Plywood:
                                RenderLight.setDefaultByPlywoodOrPaint(roomDto, RenderLightPackage.Plywood);
                                break;
                            case RenderLightPackage.Normal:
                                RenderLight.setDefaultByPlywoodOrPaint(roomDto, RenderLightPackage.Normal);
                                break;
                            case RenderLightPackage.Balance:
                                RenderLight.setDefaultByPlywoodOrPaint(roomDto, RenderLightPackage.Balance);
                                break;
                            case RenderLightPackage.Real:
                                RenderLight.setDefaultByPlywoodOrPaint(roomDto, RenderLightPackage.Real);
                                break;
                            case RenderLightPackage.CVRenderNormal:
                                RenderLight.setDefaultByCV(roomDto, RenderLightPackage.CVRenderNormal);
                                break;
                            case RenderLightPackage.CVRenderNormalGamma22:
                                RenderLight.setDefaultByCV(roomDto, RenderLightPackage.CVRenderNormalGamma22);
                                break;
                            default:
                                RenderLight.setDefaultByPlywoodOrPaint(roomDto, RenderLightPackage.Plywood);
                                break;
                        }
                    }
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("SetLightGObj 888");
            // Only lights not flagged HideInEdit get scene objects, but every light stays in the
            // data. The sun object is created after the lights.
            if (isCreateGObj) {
                foreach (LightDto lightDto in roomDto.addLightList) {
                    if (lightDto != null && !lightDto.HideInEdit) {
                        DownloadAndCreateAssect.downloadAndCreateAssect.CreateLightByLightDto(null, lightDto);
                    }
                }
                ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetLightGObj 7");
                SetRoomSunGObj(roomDto);
            }
            ShareMethods.shareMethods.AddDiagnosisLogStrMessage("SetLightGObj end");
        } else if (DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode) {
            if (currentProgramData.addLightList == null) {
                currentProgramData.addLightList = new List<LightDto>();
            }
            // The merge runs only once until resetAddLight clears the flag. Later calls just
            // create objects from the stored list.
            if (currentProgramData.isSetHomeModelDefLight == false) {
                currentProgramData.addLightList.Clear();
                currentProgramData.isSetHomeModelDefLight = true;
                ShareMethods.shareMethods.AddLogStrMessage("SetLightGObj 222");
                bool isFirst = true;
                //把所有房间的灯光合到一起
                foreach (RoomDto cRoom in currentProgramData.RoomList) {
                    // Nested rooms are skipped, so only top-level rooms add lights and none are
                    // counted twice.
                    if (cRoom != null && cRoom.DeleteStatus != 1 && DrawHouseImage.current.GetHigherLevelNestedRoom(cRoom)==null) {
                        // A JSON round trip makes a deep copy, so the preset functions fill the
                        // copy and never change the real room's lights or sun.
                        RoomDto copyRoom = JsonConvert.DeserializeObject<RoomDto>(JsonConvert.SerializeObject(cRoom));
                        switch (curSelectRenderLightPackage) {
                            case RenderLightPackage.DefOffice:
                                RenderLight.setDefaultByOffice(copyRoom);
                                break;
                            case RenderLightPackage.Paint:
                                RenderLight.setDefaultByPlywoodOrPaint(copyRoom, RenderLightPackage.Paint);
                                break;
                            case RenderLightPackage.Plywood:
                                RenderLight.setDefaultByPlywoodOrPaint(copyRoom, RenderLightPackage.Plywood);
                                break;
                            case RenderLightPackage.Normal:
                                RenderLight.setDefaultByPlywoodOrPaint(copyRoom, RenderLightPackage.Normal);
                                break;
                            case RenderLightPackage.SolriTia:
                                RenderLight.setSolritia1ByHome(copyRoom);
                                break;
                            case RenderLightPackage.SolriTia2:
                                RenderLight.setSolritia2ByHome(copyRoom);
                                break;
                            case RenderLightPackage.Balance:
                                RenderLight.setDefaultByPlywoodOrPaint(copyRoom, RenderLightPackage.Balance);
                                break;
                            case RenderLightPackage.Real:
                                RenderLight.setDefaultByPlywoodOrPaint(copyRoom, RenderLightPackage.Real);
                                break;
                            case RenderLightPackage.CVRenderNormal:
                                RenderLight.setDefaultByCV(copyRoom, RenderLightPackage.CVRenderNormal);
                                break;
                            case RenderLightPackage.CVRenderNormalGamma22:
                                RenderLight.setDefaultByCV(copyRoom, RenderLightPackage.CVRenderNormalGamma22);
                                break;
                            case RenderLightPackage.Empty:
                                break;
                            default:
                                RenderLight.setDefaultByPlywoodOrPaint(copyRoom, RenderLightPackage.Plywood);
                                break;
                        }
                        // The program sun comes only from the first qualifying room's copy. If
                        // that preset left no sun, later rooms are not used as a fallback.
                        if (isFirst) {
                            isFirst = false;
                            if (copyRoom.sunDto != null) {
                                currentProgramData.sunDto = copyRoom.sunDto.Clone();
                            }
                        }
                        // Each light is cloned into the program list, so it does not share objects
                        // with the discarded copy.
                        if (copyRoom.addLightList != null) {
                            foreach (var item in copyRoom.addLightList) {
                                if (item != null) {
                                    currentProgramData.addLightList.Add(item.Clone());
                                }
                            }
                        }
                        // The copy's list is cleared only when the preset left it non-null, as in
                        // the loop above.
                        copyRoom.addLightList?.Clear();
                        copyRoom = null;
                    }
                }
                ShareMethods.shareMethods.AddLogStrMessage("SetLightGObj 333");
                //确定阳光的坐标位置
                {
                    float maxLength = 0;
                    // GetRoomCenter with null returns the center of the whole plan in raw units,
                    // and its extent through maxLength. The light range is placed there, just
                    // below floor level.
                    Vector2 centerPoint = ShareMethods.GetRoomCenter(null, out maxLength);
                    if (GlobalObject.lightRange != null && GlobalObject.lightRange.transform != null) {
                        GlobalObject.lightRange.transform.localPosition = new Vector3(centerPoint.x / ShareMethods.exceptNum, -0.01f, centerPoint.y / ShareMethods.exceptNum);
                    }
                    // Rounds the extent in scene units up to the next multiple of 15, always
                    // strictly above. For example, 22.4 gives ((int)1 + 1) × 15 = 30, and exactly
                    // 30 gives (2 + 1) × 15 = 45.
                    float maxNum = ((int)(maxLength / ShareMethods.exceptNum / 15) + 1) * 15;
                    if (currentProgramData != null && currentProgramData.sunDto != null) {
                        // The sun is stored as an "x_y" string in raw units, shifted along X by
                        // maxNum scene units back times exceptNum. With a center X of c it becomes
                        // c + 30 × exceptNum when maxNum is 30.
                        currentProgramData.sunDto.coordinate = (centerPoint.x + maxNum * ShareMethods.exceptNum).ToString() + "_" + centerPoint.y.ToString();
                    }

                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("SetLightGObj 444");
            // Objects come from the merged program list and the sun from the program sunDto, since
            // null is passed instead of a room.
            if (isCreateGObj) {
                foreach (LightDto lightDto in currentProgramData.addLightList) {
                    if (lightDto != null && !lightDto.HideInEdit) {
                        DownloadAndCreateAssect.downloadAndCreateAssect.CreateLightByLightDto(null, lightDto);
                    }
                }
                SetRoomSunGObj(null);
            }
        }
        ShareMethods.shareMethods.AddLogStrMessage("SetLightGObj 999");
    }
}
