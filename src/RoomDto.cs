/*
 * Holds one room's saved state and the methods that edit its collections in place: outline point
 * and wall references, ceiling and floor textures, lighting, saved render viewpoints and saved
 * lighting presets. getRoomPointV2s turns the ordered point GUIDs into plan coordinates, using a
 * caller dictionary or the shared point lookup. The viewpoint methods snapshot the live 3D camera,
 * orbit target and orbit component. They keep normal and panorama views in two lists, each with
 * its own limit. The preset methods move lights and sun between the room's working set and
 * customerLightModeList by cloning, and track the active preset in curSelectCustomerLightModeGUID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RoomDto
{
    public string id { get; set; }
    public string gUID { get; set; }

    public string name { get; set; }

    // 户型类型编码 1.入户花园 2.卧室 3.客厅 4.餐厅 5.厨房 6.卫生间 7.阳台 8.书房 9.玄关 不能为空
    public string romeTypeCode { get; set; }

    //背景属性
    // 顶线高度
    public int RoomHeight { get; set; }

    // 房间面积
    public string roomSize { get; set; }

    // 天花贴图ID
    public string ceilingTextureID { get; set; }

    // 天花贴图地址
    public string ceilingTextureDownloadURL { get; set; }

    // 天花贴图颜色
    public string ceilingTextureColor { get; set; }

    // 地面贴图ID
    public string floorTextureID { get; set; }

    // 地面贴图地址
    public string floorTextureDownloadURL { get; set; }

    // 地面贴图颜色
    public string floorTextureColor { get; set; }

    // 地面贴图物料面积
    public double floorMaterialArea { get; set; }

    // 天花贴图物料面积
    public double ceilingMaterialArea { get; set; }

    /// <summary>
    /// Vertex GUIDs in outline order; getRoomPointV2s returns coordinates in this same order.
    /// </summary>
    public List<string> PointGUIDList = new List<string>();

    public List<string> WallGUIDList = new List<string>();

    public List<string> RoomProductDtoGUIDList = new List<string>();

    public MyTextureDto CeilingTex = new MyTextureDto();

    public MyTextureDto FloorTex = new MyTextureDto();

    public List<BoDaXianDto> BoDaXianList = new List<BoDaXianDto>();

    public List<CeilingPartitionDto> CeilingPartitionList = new List<CeilingPartitionDto>();

    public string floorCategoryID { get; set; } //地板样式

    public int roomStyleID { get; set; } = 0; //区域风格ID 没有为0

    public double amount { get; set; } = 0;//区域运费

    // 删除状态 0正常1删除
    public int DeleteStatus { get; set; }

    /// <summary>
    /// 碰撞高度
    /// </summary>
    public int tiJiaoXianHeight { get; set; }
    public int dingXianheight { get; set; }

    public bool isOpenedSetLight { get; set; } = false;

    /// <summary>
    /// The room's working light set. Presets keep clones of it, and loading a preset swaps in fresh
    /// clones, so editing this list never alters a stored preset.
    /// </summary>
    public List<LightDto> addLightList = new List<LightDto>();

    /// <summary>
    /// Working sun settings; may be null, which the preset methods check before cloning.
    /// </summary>
    public SunDto sunDto { get; set; }
    public List<GroupDto> Groups = new List<GroupDto>();

    public int HDRID { get; set; } = 0;

    public bool isHDR { get; set; } = false;

    public double HDRBrightness { get; set; } = 0;
    public double ExposureControlValue = 1;

    public string RoomGroupProductJson { get; set; }
    public string Products { get; set; }

    /// <summary>
    /// Saved normal viewpoints. addRenderCameraDto limits and de-duplicates this list apart from
    /// panoCameraList, and every viewpoint method recreates either list if it is null.
    /// </summary>
    public List<RenderCameraDto> cameraList = new List<RenderCameraDto>();
    public List<RenderCameraDto> panoCameraList = new List<RenderCameraDto>();
    /// <summary>
    /// Saved lighting presets, newest first because add and copy insert at index 0; both refuse to
    /// add once the list holds 10.
    /// </summary>
    public List<CustomerLightModeDto> customerLightModeList = new List<CustomerLightModeDto>();
    public string AIRoomID { get; set; } = null;
    public string curSelectCustomerLightModeGUID { get; set; } = null;//记录选中的，一般是修改了其他数据真正应用后更新为正在使用的灯光模式

    /// <summary>
    /// Swaps this instance's ceiling and floor textures, and each BoDaXianList and addLightList
    /// entry, for its Clone() result. It then returns MemberwiseClone, whose copy refers to those
    /// same new objects and to the same list instances as this one.
    /// </summary>
    public RoomDto Clone() {
        this.CeilingTex = this.CeilingTex.Clone();
        this.FloorTex = this.FloorTex.Clone();
        for (int i = 0; i < this.BoDaXianList.Count; i++) {
            this.BoDaXianList[i] = this.BoDaXianList[i].Clone();
        }
        for (int i = 0; i < this.addLightList.Count; i++) {
            this.addLightList[i] = this.addLightList[i].Clone();
        }
        return (RoomDto)this.MemberwiseClone();
    }

    /// <summary>
    /// Builds the outline as one Vector2 per point GUID whose data is found and not marked deleted
    /// (DeleteStatus 1). An entry in pDic takes precedence over ShareMethods.GetPointDataByGUID,
    /// and double coordinates are narrowed to float. Example: PointGUIDList [a, b, c] with b
    /// deleted gives two vectors, for a then c; an empty PointGUIDList gives an empty list, never
    /// null.
    /// </summary>
    public List<Vector2> getRoomPointV2s(Dictionary<string, RoomPointDto> pDic = null) {
        //获得顶点坐标list  这个方法非常频繁的调用，永远不要在这个方法里直接或间接的调用任何对象池
        List<Vector2> roomVec2s = new List<Vector2>();
        foreach (string guid in this.PointGUIDList) {
            RoomPointDto tempPointDto = null;
            if (pDic != null && pDic.ContainsKey(guid))
            {
                tempPointDto = pDic[guid];
            }
            else {
                tempPointDto = ShareMethods.GetPointDataByGUID(guid);
            }
            if (tempPointDto != null && tempPointDto.DeleteStatus != 1) {
                Vector2 temp = new Vector2((float)tempPointDto.x, (float)tempPointDto.y);
                roomVec2s.Add(temp);
            }
        }
        return roomVec2s;
    }

    /// <summary>
    /// Snapshots the current 3D view into a new RenderCameraDto with a fresh GUID and appends it to
    /// the list chosen by isPano. Returns the new entry, or null after a toast when that list is
    /// full or an equal view is already stored.
    /// </summary>
    public RenderCameraDto addRenderCameraDto(bool isPano) {
        if (cameraList == null) {
            cameraList = new List<RenderCameraDto>();
        }
        if (panoCameraList == null) {
            panoCameraList = new List<RenderCameraDto>();
        }

        // Null entries are purged first so the limit below counts only real viewpoints and the
        // duplicate scans can read every entry's fields.
        for (int i = cameraList.Count - 1; i >= 0; i--) {
            if (cameraList[i] == null) {
                cameraList.RemoveAt(i);
            }
        }

        for (int i = panoCameraList.Count - 1; i >= 0; i--) {
            if (panoCameraList[i] == null) {
                panoCameraList.RemoveAt(i);
            }
        }

        // Normal and panorama views each get their own cap: 10 each, or 4 each when
        // curCompanyIsSolriTia is true.
        int maxCount = 10;
        if (ShareMethods.shareMethods.curCompanyIsSolriTia()) {
            maxCount = 4;
        }
        // Example: with maxCount 10, ten normal views and three panorama views, a normal add is
        // refused here while a panorama add continues.
        if (cameraList.Count >= maxCount && !isPano) {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("已经超过保存的视角限制了，请删除一些多余的视角");
            return null;//最多10个
        }
        if (panoCameraList.Count >= maxCount && isPano) {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("已经超过保存的视角限制了，请删除一些多余的视角");
            return null;//最多10个
        }
        bool canActive = true;

        RenderCameraDto item = new RenderCameraDto();
        item.GUID = Guid.NewGuid().ToString();
        // The view is kept as the local positions of the orbit target and camera, plus the camera
        // Euler angles, field of view and near clip plane. It also stores the TBOrbit ideal
        // distance, yaw and pitch, and the resolution chosen in RenderImagePanel.
        item.targetLocalPositionX = GlobalObject.camera3DTarget.transform.localPosition.x;
        item.targetLocalPositionY = GlobalObject.camera3DTarget.transform.localPosition.y;
        item.targetLocalPositionZ = GlobalObject.camera3DTarget.transform.localPosition.z;
        item.localPositionX = CHouse3D.cHouse3D._3DCamera.transform.localPosition.x;
        item.localPositionY = CHouse3D.cHouse3D._3DCamera.transform.localPosition.y;
        item.localPositionZ = CHouse3D.cHouse3D._3DCamera.transform.localPosition.z;
        item.rotateX = CHouse3D.cHouse3D._3DCamera.transform.localRotation.eulerAngles.x;
        item.rotateY = CHouse3D.cHouse3D._3DCamera.transform.localRotation.eulerAngles.y;
        item.rotateZ = CHouse3D.cHouse3D._3DCamera.transform.localRotation.eulerAngles.z;
        item.fieldOfView = CHouse3D.cHouse3D._3DCamera.GetComponent<Camera>().fieldOfView;
        item.clippingPlanes = CHouse3D.cHouse3D._3DCamera.GetComponent<Camera>().nearClipPlane;
        item.idealDistance = CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealDistance;
        item.idealYaw = CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealYaw;
        item.idealPitch = CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealPitch;
        item.imageResolutionID = UIBaseManger.GetWindow<RenderImagePanel>().imageResolutionID;

        if (ShareMethods.curDeviceType == MyDeviceType.iPad) {
            item.imageResolutionID = 10; //平板上暂时没有设置界面，强制改为2k4:3
        }

        // Two views count as equal when field of view differs by under 0.01 and each camera local
        // position and rotation component differs by under 0.001. Target position and orbit values
        // are not compared. Example: views differing only in idealDistance are treated as
        // duplicates.
        if (isPano) {
            foreach (var temp in panoCameraList) {
                if (Mathf.Abs((float)item.fieldOfView - (float)temp.fieldOfView) < 0.01f
                    && Mathf.Abs((float)item.fieldOfView - (float)temp.fieldOfView) < 0.01f
                    && Mathf.Abs((float)item.localPositionX - (float)temp.localPositionX) < 0.001f
                    && Mathf.Abs((float)item.localPositionY - (float)temp.localPositionY) < 0.001f
                    && Mathf.Abs((float)item.localPositionZ - (float)temp.localPositionZ) < 0.001f
                    && Mathf.Abs((float)item.rotateX - (float)temp.rotateX) < 0.001f
                    && Mathf.Abs((float)item.rotateY - (float)temp.rotateY) < 0.001f
                    && Mathf.Abs((float)item.rotateZ - (float)temp.rotateZ) < 0.001f
                    ) {
                    canActive = false;
                    break;
                }
            }
        }
        else {
            foreach (var temp in cameraList) {
                if (Mathf.Abs((float)item.fieldOfView - (float)temp.fieldOfView) < 0.01f
                    && Mathf.Abs((float)item.fieldOfView - (float)temp.fieldOfView) < 0.01f
                    && Mathf.Abs((float)item.localPositionX - (float)temp.localPositionX) < 0.001f
                    && Mathf.Abs((float)item.localPositionY - (float)temp.localPositionY) < 0.001f
                    && Mathf.Abs((float)item.localPositionZ - (float)temp.localPositionZ) < 0.001f
                    && Mathf.Abs((float)item.rotateX - (float)temp.rotateX) < 0.001f
                    && Mathf.Abs((float)item.rotateY - (float)temp.rotateY) < 0.001f
                    && Mathf.Abs((float)item.rotateZ - (float)temp.rotateZ) < 0.001f
                    ) {
                    canActive = false;
                    break;
                }
            }
        }
        if (canActive) {
            if (!isPano) {
                cameraList.Add(item);
            }
            else {
                panoCameraList.Add(item);
            }
            return item;
        }
        else {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("视角已经存在,请勿重复添加");
            return null;
        }
    }

    //根据guid找到 具体的位置信息
    public RenderCameraDto loadRenderCamera(string guid, bool isPano) {
        // Returns the first non-null entry with the given GUID from the list picked by isPano, or
        // null; a panorama GUID asked for with isPano false is not found.
        if (cameraList == null) {
            cameraList = new List<RenderCameraDto>();
        }
        if (panoCameraList == null) {
            panoCameraList = new List<RenderCameraDto>();
        }
        RenderCameraDto resData = null;
        if (!isPano) {
            foreach (var temp in cameraList) {
                if (temp != null && temp.GUID == guid) {
                    resData = temp;
                    break;
                }
            }
        }
        else {
            foreach (var temp in panoCameraList) {
                if (temp != null && temp.GUID == guid) {
                    resData = temp;
                    break;
                }
            }
        }

        return resData;
    }

    //删除对应guid的视角
    public void deleteRenderCamera(string guid, bool isPano) {
        if (cameraList == null) {
            cameraList = new List<RenderCameraDto>();
        }
        if (panoCameraList == null) {
            panoCameraList = new List<RenderCameraDto>();
        }
        // Removes only the first match; the break right after Remove leaves the foreach before the
        // changed list is enumerated again. An unknown GUID changes nothing, though the iPad call
        // below still runs.
        if (!isPano) {
            foreach (var temp in cameraList) {
                if (temp != null && temp.GUID == guid) {
                    cameraList.Remove(temp);
                    break;
                }
            }
            // The argument "0" here and "1" in the panorama branch follow isPano.
            if (ShareMethods.curDeviceType == MyDeviceType.iPad) {
                CSencesController.Instance.fnGetRenderCameraListToU3D("0");//重新得到列表
            }
        }
        else {
            foreach (var temp in panoCameraList) {
                if (temp != null && temp.GUID == guid) {
                    panoCameraList.Remove(temp);
                    break;
                }
            }
            if (ShareMethods.curDeviceType == MyDeviceType.iPad) {
                CSencesController.Instance.fnGetRenderCameraListToU3D("1");//重新得到列表
            }
        }
    }

    /// <summary>
    /// Saves the room's current lighting as a new preset with a fresh GUID, puts it first in
    /// customerLightModeList and makes it the selected preset.
    /// </summary>
    public void  addCustomerLightMode(RenderLightPackage renderLightPackage,string name) {
        if (customerLightModeList == null) {
            customerLightModeList = new List<CustomerLightModeDto>();
        }

        // The limit is checked before anything is built, so at 10 presets the call only shows a
        // toast and leaves the selection unchanged.
        if (customerLightModeList.Count >= 10) {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("已经超过保存的灯光模板限制了，请删除一些多余的灯光模板限");
            return;//最多10个
        }
        CustomerLightModeDto cDto = new CustomerLightModeDto();
        cDto.GUID = Guid.NewGuid().ToString();
        cDto.addLightList = new List<LightDto>();
        cDto.sunDto = new SunDto();
        cDto.renderLightPackage = renderLightPackage;
        cDto.name = name;
        // For Mould_mode the preset keeps an empty light list and a new default SunDto. Every
        // other package stores clones of the sun and of each non-null light, and those clones keep
        // their GUIDs.
        if (renderLightPackage != RenderLightPackage.Mould_mode) {
            if (sunDto != null) {
                cDto.sunDto = this.sunDto.Clone();
            }
            if (addLightList != null && addLightList.Count > 0) {
                foreach (var temp in addLightList) {
                    if (temp != null) {
                        LightDto item= temp.Clone();
                        cDto.addLightList.Add(item);
                    }
                }
            }
        }
       
        customerLightModeList.Insert(0, cDto);
        curSelectCustomerLightModeGUID = cDto.GUID;
    }

    /// <summary>
    /// Overwrites the light list, sun and name of the preset whose GUID equals
    /// curSelectCustomerLightModeGUID with clones of the room's current values. renderLightPackage
    /// is left as it was, and with no selection or no match nothing changes.
    /// </summary>
    public void updateCustomerLightMode(string name) {
        if (customerLightModeList == null) {
            customerLightModeList = new List<CustomerLightModeDto>();
        }
        foreach (var temp in customerLightModeList) {
            if (temp != null && temp.GUID == curSelectCustomerLightModeGUID) {
                // Fresh containers are assigned before copying so the preset drops lights that
                // were removed from the room since it was saved.
                temp.addLightList = new List<LightDto>();
                temp.sunDto = new SunDto();
                temp.name = name;
                if (sunDto != null) {
                    temp.sunDto = this.sunDto.Clone();
                }
                if (addLightList != null && addLightList.Count > 0) {
                    foreach (var smallTmep in addLightList) {
                        if (smallTmep != null) {
                            LightDto item = smallTmep.Clone();
                            temp.addLightList.Add(item);
                        }
                    }
                }
               
                break;
            }
        }
    }

    /// <summary>
    /// Makes the preset with the given GUID current. It sets CHouse3D's selected render light
    /// package, selects the GUID and replaces the room's sun and lights with clones of the
    /// preset's, so later edits do not reach the stored preset. An unknown GUID leaves everything
    /// as it was.
    /// </summary>
    public void loadCustomerLightMode(string guid) {
        if (customerLightModeList == null) {
            customerLightModeList = new List<CustomerLightModeDto>();
        }
        foreach (var temp in customerLightModeList) {
            if (temp != null && temp.GUID == guid) {
                CHouse3D.cHouse3D.curSelectRenderLightPackage = temp.renderLightPackage;
                addLightList = new List<LightDto>();
                // A preset with a null sun leaves the room with a new default SunDto rather than
                // null.
                sunDto = new SunDto();
                this.curSelectCustomerLightModeGUID = temp.GUID;
                if (temp.sunDto != null) {
                    sunDto = temp.sunDto.Clone();
                }
                if (temp.addLightList != null && temp.addLightList.Count > 0) {
                    foreach (var smallTmep in temp.addLightList) {
                        if (smallTmep != null) {
                            LightDto item = smallTmep.Clone();
                            addLightList.Add(item);
                        }
                    }
                }
                break;
            }
        }
    }

    /// <summary>
    /// Duplicates the preset with the given GUID as a new entry at index 0, with a suffix appended
    /// to the source name, and selects it only when selected is true. On any device but Windows,
    /// fnChangeDataEndReturnCustomLightPackagesToU3D is called afterwards.
    /// </summary>
    public void copyCustomerLightMode(string guid,bool selected = false) {
        if (customerLightModeList == null) {
            customerLightModeList = new List<CustomerLightModeDto>();
        }

        if (customerLightModeList.Count >= 10) {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("已经超过保存的灯光模板限制了，请删除一些多余的灯光模板限");
            return;//最多10个
        }
        CustomerLightModeDto cDto = new CustomerLightModeDto();
        cDto.GUID = Guid.NewGuid().ToString();
        cDto.addLightList = new List<LightDto>();
        cDto.sunDto = new SunDto();
        cDto.name = "";
        // These defaults stay when no preset matches guid, so a missing source still inserts an
        // unnamed Empty preset.
        cDto.renderLightPackage = RenderLightPackage.Empty;
        foreach (var item in customerLightModeList) {
            if (item != null && item.GUID == guid) {
                cDto.name = item.name + "副本";
                cDto.renderLightPackage = item.renderLightPackage;
                if (item.sunDto != null) {
                    cDto.sunDto = item.sunDto.Clone();
                    // Copied sun and lights get new GUIDs, unlike in addCustomerLightMode, so the
                    // duplicate shares no light identity with its source.
                    cDto.sunDto.GUID = Guid.NewGuid().ToString();
                }
                if (item.addLightList != null && item.addLightList.Count > 0) {
                    foreach (var smallTmep in item.addLightList) {
                        if (smallTmep != null) {
                            LightDto smallItem = smallTmep.Clone();
                            smallItem.GUID = Guid.NewGuid().ToString();
                            cDto.addLightList.Add(smallItem);
                        }
                    }
                }
                break;
            }
        }
        customerLightModeList.Insert(0, cDto);
        if (selected) {
            curSelectCustomerLightModeGUID = cDto.GUID;
        }
        if (ShareMethods.curDeviceType != MyDeviceType.Windows) {
            CSencesController.Instance.fnChangeDataEndReturnCustomLightPackagesToU3D();
        }
    }

    /// <summary>
    /// Removes the first preset with the given GUID. If it was the selected one and others remain,
    /// the first remaining preset, which is the newest, is loaded into the room; when none remain
    /// nothing is loaded.
    /// </summary>
    public void deleteCustomerLightMode(string guid) {
        if (customerLightModeList == null) {
            customerLightModeList = new List<CustomerLightModeDto>();
        }
        bool isDelSelectItem = false;//是否为删除了当前使用的灯光模式
        foreach (var temp in customerLightModeList) {
            if (temp != null && temp.GUID == guid) {
                if (temp.GUID == this.curSelectCustomerLightModeGUID) {
                    isDelSelectItem = true;
                }
                customerLightModeList.Remove(temp);
                break;
            }
        }
        if (isDelSelectItem && customerLightModeList.Count > 0)
        {
            this.loadCustomerLightMode(customerLightModeList[0].GUID);
        }
        if (ShareMethods.curDeviceType != MyDeviceType.Windows) {
            CSencesController.Instance.fnChangeDataEndReturnCustomLightPackagesToU3D();
        }
    }

    /// <summary>
    /// Returns the first non-null preset with the given GUID, or null; a null list is replaced with
    /// an empty one first.
    /// </summary>
    public CustomerLightModeDto GetCustomerLightMode(string guid) {
        if (customerLightModeList == null) {
            customerLightModeList = new List<CustomerLightModeDto>();
        }
        foreach (var item in customerLightModeList) {
            if (item != null && item.GUID == guid) {
                return item;
            }
        }
        return null;
    }
}

/// <summary>
/// A stored lighting preset: the render package, a name, and independent copies of a room's lights
/// and sun taken when it was saved, updated or duplicated.
/// </summary>
public class CustomerLightModeDto {
    public string GUID { get; set; }
    public List<LightDto> addLightList = new List<LightDto>();
    public RenderLightPackage renderLightPackage;
    public SunDto sunDto { get; set; }

    public string name { get; set; }
}
