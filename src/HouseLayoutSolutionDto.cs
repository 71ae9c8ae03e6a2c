/*
 * Holds a house layout design solution as a data object: walls, points and rooms, products,
 * textures, lights, saved camera views and lighting presets, plus the smaller data classes they
 * contain. The solution also carries behaviour. A factory fills defaults for a new sketch, three
 * lookups turn the wall, point and room lists into GUID-keyed dictionaries that skip deleted
 * entries, and a group of methods manages saved render views and the user's lighting presets.
 * Presets and the live scene share state through sunDto, addLightList and
 * curSelectCustomerLightModeGUID: adding or updating a preset copies the live lights into it,
 * loading copies them back, and deleting the selected preset loads the first remaining one. Views
 * are captured from the live 3D camera, its orbit target and the render image panel, so capturing
 * needs the 3D scene to exist.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// 设计方案
/// </summary>
public class HouseLayoutSolutionDto
{
    public List<string> houseLayoutProIDs = new List<string>();

    /// <summary>
    /// Every list field here starts as an empty list, so a freshly built solution can be iterated
    /// straight away; the methods below still check the lists they use for null before reading
    /// them.
    /// </summary>
    public HouseLayoutSolutionDiagramDto houseLayoutSolutionDiagramDto = new HouseLayoutSolutionDiagramDto();
    public List<RoomPointDto> PointList = new List<RoomPointDto>();
    public List<RoomWallDto> WallList = new List<RoomWallDto>();
    public List<RoomProductDto> RoomProductDtoList = new List<RoomProductDto>();
    public List<RoomDto> RoomList = new List<RoomDto>();
    public List<D3ProductScreenshotRelationshipDto> solutionTextures = new List<D3ProductScreenshotRelationshipDto>();
    public List<HouseUsedCustomImage> HouseUsedCustomImage = new List<HouseUsedCustomImage>();
    public List<ProductDtos> ProductsList = new List<ProductDtos>();
    public List<HouseGroupProduct> groupProductList = new List<HouseGroupProduct>();
    public List<HouseProAround> proAroundList = new List<HouseProAround>();

    public List<string> addedDefLightProGUID = new List<string>();
    public List<RoomProductSubTexture> roomProSubTexs = new List<RoomProductSubTexture>();

    // 标尺的绘制  自己添加了一个变量
    public List<BiaoChi> BiaoChiDtoList = new List<BiaoChi>();

    // 是否显示户型补墙面积的页面的弹出提示框的判断
    public int displayedWallSelectAlert = 0;
    // 把上面设置的信息保存在这里
    public Dictionary<string, int> displayWallLengthDic { get; set; }

    // 窗洞类型
    public int DisplayType = 0;
    public DetailedList DetailedList = new DetailedList();
    public List<BiaoChi> preceptBiaoChiDto = new List<BiaoChi>();
    public int IsShowSaveSucMsg { get; set; }
    public int CurUsePort { get; set; }
    public int RoomType { get; set; }
    // 0是现代风格 1是法式风格
    public int RoomStyle { get; set; }

    /// <summary>
    /// 基础服务类型 这个是用在盖亚那边的
    /// </summary>
    public string GaiaHouseSolutionDataString { get; set; }

    /// <summary>
    /// 如果服务类型是8888就会是2 即3.0的版本
    /// </summary>
    public int ProviderVersion { get; set; }

    /// <summary>
    /// 服务版本类型
    /// 8888是公司
    /// </summary>
    public int basicsProviderType { get; set; }

    public int ProviderType{ get; set; }
    public string CrashGUID { get; set; }

    /// <summary>
    /// id and gUID are the only identity values createHouseLayoutSolution sets; originalID,
    /// originalGUID, houseID and the rest keep their defaults of 0 or null on a new solution.
    /// </summary>
    public int id { get; set; }
    public string Introduction { get; set; }
    public string originalGUID { get; set; }
    public int originalID { get; set; }
    public string gUID { get; set; }
    /// <summary>
    /// New solutions from createHouseLayoutSolution start with a Scale of 10.
    /// </summary>
    public double Scale { get; set; }
    public string name { get; set; }
    public int houseID { get; set; }
    public string HouseOwnerRequestID { get; set; }

    public int solutionLayoutTypeCode { get; set; }
    public int decorationStyleCode { get; set; }

    public double amount { get; set; }
    public int defaultLightID { get; set; }
    public SourcesLoadStatus statusLoad { get; set; }
    public double HouseLayoutSolutionArea { get; set; }
    public string HouseLayoutSolutionAddress { get; set; }
    public string MainImageFullName { get; set; }
    public string MainSmallImageFullName { get; set; }
    public int D3UserID { get; set; }
    public int wifiUpload { get; set; }
    public double lightvalue { get; set; }
    public string CreateOn { get; set; }
    public string updateOn { get; set; }
    public string Description { get; set; }
    public int statusAuthority { get; set; }
    public double HouseAllArea { get; set; }
    public int SaveStatus { get; set; }
    /// <summary>
    /// A new solution gets 2.8 here, or 3.4 when the user's company range matches the exact value
    /// tested in createHouseLayoutSolution.
    /// </summary>
    public double houseHeight { get; set; }
    public int IsYeZhuGuide { get; set; }
    public string ClientGUID { get; set; }

    public HouseSolutionArea houseSolutionArea { get; set; }

    public ReturnTextureChangeColorsData texturechangecolors { get; set; }

    public AIRoomData houseAIRoomData { get; set; }

    public string ScanningJsonUrl { get; set; }

    public string ScanningToHouseLayoutJsonUrl { get; set; }

    /// <summary>
    /// 当ScanningToHouseLayoutJsonUrl 为空保存 返回ScanningID 服务器保存生成ScanningToHouseLayoutJsonUrl 并返回
    /// </summary>
    public string ScanningID { get; set; }

    /// <summary>
    /// 这个选择的绘制方方式 枚举在MobilePart的MobileRoomManager里面
    /// </summary>
    public int mobileSelectDrawType { get; set; }

    /// <summary>
    /// The live sun settings of the scene. Unlike the list fields it has no initializer and may be
    /// null, which is why the preset methods test it before cloning; loadCustomerLightMode replaces
    /// it with a clone of the preset's sun.
    /// </summary>
    public SunDto sunDto { get; set; } 


    /// <summary>
    /// 白天黑夜数据
    /// </summary>
    public int HDRID { get; set; }
    /// <summary>
    /// 是否已经编辑过了
    /// </summary>
    public bool isHDR { get; set; }
    public double HDRBrightness { get; set; }
    /// <summary>
    /// 判断户型亮度模式设置的状态
    /// 为CurTimeState 赋值用
    /// </summary>
    public bool isSetHomeModelDefLight{ get; set; }
    /// <summary>
    /// 存储用户自定义灯光组模式下所选的GUID.
    ///  打好补丁以后就是是否为用户自定义灯光组模式
    /// </summary>
    public string curSelectCustomerLightModeGUID { get; set; }

    public string dxfDataJsonString { get; set; }
/// <summary>
    /// 渲染图上传的列表
    /// </summary>
    public List<RenderCameraDto> homeModeCameraList = new List<RenderCameraDto>();
    /// <summary>
    /// 灯光预设组的列表
    /// </summary>
    public List<CustomerLightModeDto> homeModeCustomerLightModeList=new List<CustomerLightModeDto>();

    /// <summary>
    /// 当前方案的灯光列表
    /// </summary>
    public List<LightDto> addLightList = new List<LightDto>();

    

    /// <summary>
    /// 新建 "空间草图设计" 的方法
    /// </summary>
    /// <param name="_id"></param>
    /// <param name="_guid"></param>
    /// <returns></returns>
    public static HouseLayoutSolutionDto createHouseLayoutSolution(int _id, string _guid)
    {
        // Only the members assigned below differ from the field defaults; every collection comes
        // from the field initializers.
        HouseLayoutSolutionDto self = new HouseLayoutSolutionDto();
        self.id = _id;
        self.gUID = _guid;
        self.Scale = 10;
        self.amount = 0;
        self.HouseLayoutSolutionArea = 0;
        self.lightvalue = 0;
        self.houseHeight = 2.8f;
        // The empty check comes before an exact string match, so a null, empty or any other
        // company range keeps the 2.8 height.
        if (!string.IsNullOrEmpty(DrawRoomScript.drawRoomScript.UserCompanyRange) && DrawRoomScript.drawRoomScript.UserCompanyRange == "办公")
        {
            self.houseHeight = 3.4f;
        }
        // The time is stored as text in the yyyy-MM-dd HH:mm:ss pattern, and updateOn gets the
        // same string so creation and update times start equal.
        self.CreateOn = ShareMethods.GetCurTime("yyyy-MM-dd HH:mm:ss");
        self.updateOn = self.CreateOn;
         
        return self;
    }

    /// <summary>
    /// 把字典存储的墙的GUID和墙结合起来 用于查找
    /// </summary>
    /// <returns></returns>
    public Dictionary<string, RoomWallDto> getWallDic()
    {
        // A new dictionary is built on each call, so adding to or removing from it leaves WallList
        // alone, but its values are the same RoomWallDto objects as in the list. Null items and
        // walls with DeleteStatus 1 are skipped, and the first wall per gUID wins. Example: [A
        // deleted, gUID x], [B, gUID x], [C, gUID x] maps x to B. A wall with a null gUID makes
        // ContainsKey throw ArgumentNullException.
        Dictionary<string, RoomWallDto> _tmpDic = new Dictionary<string, RoomWallDto>();
        if (this != null && this.WallList != null)
        {
            foreach (RoomWallDto item in this.WallList)
            {
                if (item != null && item.DeleteStatus != 1 && !_tmpDic.ContainsKey(item.gUID))
                {
                    _tmpDic.Add(item.gUID, item);
                }
            }
        }
        return _tmpDic;
    }


    /// <summary>
    /// 返回字典 保存当前的PointGUID RoomPointDto
    /// </summary>
    /// <returns></returns>
    public Dictionary<string, RoomPointDto> getPointDic()
    {
        // Same rules as getWallDic applied to PointList: null items and points with DeleteStatus 1
        // are left out, and the first point per gUID is kept.
        Dictionary<string, RoomPointDto> _tmpDic = new Dictionary<string, RoomPointDto>();
        if (this != null && this.PointList != null)
        {
            foreach (RoomPointDto item in this.PointList)
            {
                if (item != null && item.DeleteStatus != 1 && !_tmpDic.ContainsKey(item.gUID))
                {
                    _tmpDic.Add(item.gUID, item);
                }
            }
        }
        return _tmpDic;
    }

    /// <summary>
    /// 返回字典 好像是保存当前的RoomDto GUID
    /// </summary>
    /// <returns></returns>
    public Dictionary<string, RoomDto> getRoomDic()
    {
        // Same rules applied to RoomList; callers get a lookup from room gUID to the live RoomDto
        // objects, not copies.
        Dictionary<string, RoomDto> _tmpDic = new Dictionary<string, RoomDto>();
        if (this != null && this.RoomList != null)
        {
            foreach (RoomDto item in this.RoomList)
            {
                if (item != null && item.DeleteStatus != 1 && !_tmpDic.ContainsKey(item.gUID))
                {
                    _tmpDic.Add(item.gUID, item);
                }
            }
        }
        return _tmpDic;
    }

    /// <summary>
    /// 视角相关 上传渲染图的一系列方法
    /// </summary>
    /// <returns></returns>
    public RenderCameraDto addHomeModelRenderCameraDto()
    {
        // Recreating a null list lets every view method run even when homeModeCameraList has been
        // set to null.
        if (homeModeCameraList == null)
        {
           homeModeCameraList = new List<RenderCameraDto>();
        }

        // Null entries are removed first, walking backwards so RemoveAt does not shift indices
        // that are still to be visited. This keeps nulls out of the limit count and out of the
        // duplicate comparison below, which reads item fields without a null check.
        for (int i = homeModeCameraList.Count - 1; i >= 0; i--)
        {
            if (homeModeCameraList[i] == null)
            {
                homeModeCameraList.RemoveAt(i);
            }
        }
        // At most 10 views are kept, or 4 when curCompanyIsSolriTia() is true. Reaching the limit
        // shows a toast and returns null without adding anything.
        int maxCameraNum = 10;

        if (ShareMethods.shareMethods.curCompanyIsSolriTia())
        {
            maxCameraNum = 4;
        }
        if (homeModeCameraList.Count >= maxCameraNum)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("已经超过保存的视角限制了，请删除一些多余的视角", 0);
            return null;
        }

        bool canAdd = true;

        // The view combines the orbit target's local position, the 3D camera's transform and
        // Camera settings, and the TBOrbit controller's ideal distance, yaw and pitch. The
        // resolution is read from the RenderImagePanel window, so that window must be obtainable
        // here.
        var dto = new RenderCameraDto();
        dto.GUID = Guid.NewGuid().ToString();
        dto.targetLocalPositionX = GlobalObject.camera3DTarget.transform.localPosition.x;
        dto.targetLocalPositionY = GlobalObject.camera3DTarget.transform.localPosition.y;
        dto.targetLocalPositionZ = GlobalObject.camera3DTarget.transform.localPosition.z;

        dto.localPositionX = CHouse3D.cHouse3D._3DCamera.transform.localPosition.x;
        dto.localPositionY = CHouse3D.cHouse3D._3DCamera.transform.localPosition.y;
        dto.localPositionZ = CHouse3D.cHouse3D._3DCamera.transform.localPosition.z;
        // Rotation is saved as localRotation Euler angles, which Unity reports in degrees.
        dto.rotateX = CHouse3D.cHouse3D._3DCamera.transform.localRotation.eulerAngles.x;
        dto.rotateY = CHouse3D.cHouse3D._3DCamera.transform.localRotation.eulerAngles.y;
        dto.rotateZ = CHouse3D.cHouse3D._3DCamera.transform.localRotation.eulerAngles.z;
        dto.fieldOfView = CHouse3D.cHouse3D._3DCamera.GetComponent<Camera>().fieldOfView;
        // clippingPlanes receives only the near clip plane distance; the far plane is not saved.
        dto.clippingPlanes = CHouse3D.cHouse3D._3DCamera.GetComponent<Camera>().nearClipPlane;

        dto.idealDistance = CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealDistance;
        dto.idealYaw = CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealYaw;
        dto.idealPitch = CHouse3D.cHouse3D._3DCamera.GetComponent<TBOrbit>().idealPitch;
        dto.imageResolutionID = UIBaseManger.GetWindow<RenderImagePanel>().imageResolutionID; 

        if (this.homeModeCameraList != null)
        {
            foreach (var item in this.homeModeCameraList)
            {
                // A view counts as a duplicate when its field of view differs by less than 0.01
                // and each local position and rotation component differs by less than 0.001.
                // Target position, orbit values and resolution are not compared. Example: an
                // existing view at x = 1.2000 and a new one at x = 1.2005 with all else equal is a
                // duplicate, while x = 1.2020 is not. Values are cast to float before subtracting.
                if (Mathf.Abs((float) dto.fieldOfView - (float) item.fieldOfView)  < 0.01f &&
                    Mathf.Abs((float) dto.fieldOfView - (float) item.fieldOfView) < 0.01f &&
                    Mathf.Abs((float) dto.localPositionX - (float) item.localPositionX) < 0.001f &&
                    Mathf.Abs((float) dto.localPositionY - (float) item.localPositionY) < 0.001f &&
                    Mathf.Abs((float) dto.localPositionZ - (float) item.localPositionZ) < 0.001f &&
                    Mathf.Abs((float) dto.rotateX - (float) item.rotateX) < 0.001f &&
                    Mathf.Abs((float) dto.rotateY - (float) item.rotateY) < 0.001f &&
                    Mathf.Abs((float) dto.rotateZ - (float) item.rotateZ) < 0.001f)
                {
                    canAdd = false;
                    break;
                }
            }
        }

        // On success the same object is both stored and returned, so later edits by the caller
        // change the stored view.
        if (canAdd)
        {
            this.homeModeCameraList.Add(dto);
            return dto;
        }
        else
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("视角已经存在,请勿重复添加",0);
            return null;
        }
    }


     

    /// <summary>
    /// Returns the first non-null view whose GUID equals guid, or null when none matches. The
    /// returned object is the stored instance, not a copy.
    /// </summary>
    public RenderCameraDto loadHomeModelRenderCamera(string guid)
    {
        if (homeModeCameraList == null)
        {
            homeModeCameraList = new List<RenderCameraDto>();
        }

        RenderCameraDto curRenderCameraDto = null;
        foreach (var item in homeModeCameraList)
        {
            if (item != null)
            {
                if (item.GUID == guid)
                {
                    curRenderCameraDto = item;
                    break;
                }
            }
        }

        return curRenderCameraDto;
    }

    /// <summary>
    /// Removes only the first view with a matching GUID. The break right after Remove is required,
    /// because moving a foreach on to the next item of a List that was just modified throws
    /// InvalidOperationException.
    /// </summary>
    public void deleteHomeModelRenderCamera(string guid)
    {

        if (homeModeCameraList == null)
        {
            homeModeCameraList = new List<RenderCameraDto>();
        }

        foreach (var item in homeModeCameraList)
        {
            if (item != null)
            {
                if (item.GUID == guid)
                {
                    homeModeCameraList.Remove(item);
                
                    break;
                }
            }
        }

        // Only on iPad is the scene controller told about the change, with the argument "2"; other
        // device types get no callback from this method.
        if (ShareMethods.curDeviceType == MyDeviceType.iPad)
        {
            CSencesController.Instance.fnGetRenderCameraListToU3D("2");
        }
      
    }

    /// <summary>
    /// 添加灯光预设组
    /// </summary>
    /// <param name="name"></param>
    public void addCustomerLightMode(RenderLightPackage renderLightPackage,string name)
    {
        if (homeModeCustomerLightModeList == null)
        {
            homeModeCustomerLightModeList = new List<CustomerLightModeDto>();
        }


        // Presets have a fixed limit of ten, separate from the view limit; once it is reached a
        // toast is shown and nothing is added or selected.
        if (homeModeCustomerLightModeList.Count >= 10)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("已经超过保存的灯光模板限制了，请删除一些多余的灯光模板限",0);
            return;
        }
            

        var dto = new CustomerLightModeDto();
        dto.GUID = Guid.NewGuid().ToString();
        dto.addLightList = new List<LightDto>();
        dto.sunDto = new SunDto();
        dto.renderLightPackage = renderLightPackage;

        dto.name = name;

        // With RenderLightPackage.Empty the preset keeps its new empty light list and a default
        // SunDto. Any other package snapshots the live sun and lights. These light clones keep
        // their source GUIDs, unlike copyCustomerLightMode, which gives copies new ones.
        if (renderLightPackage != RenderLightPackage.Empty)
        {
            if (this.sunDto != null)
            {
                dto.sunDto = this.sunDto.Clone();
            }

            if (this.addLightList != null && this.addLightList.Count > 0)
            {
                foreach (var item in this.addLightList)
                {
                    if(item != null)
                    {
                        var ageing = item.Clone();
                        dto.addLightList.Add(ageing);
                    }
                }
            }
        }

        // Inserting at index 0 puts the newest preset first, which is also the preset
        // deleteCustomerLightMode falls back to.
        this.homeModeCustomerLightModeList.Insert(0,dto);

        // The new preset becomes the selected one, so a following updateCustomerLightMode call
        // writes into it unless another preset is loaded first.
        curSelectCustomerLightModeGUID = dto.GUID;
    }


    /// <summary>
    /// 更新灯光预设组
    /// </summary>
    public void updateCustomerLightMode(string name)
    {
        if (homeModeCustomerLightModeList == null)
        {
            homeModeCustomerLightModeList = new List<CustomerLightModeDto>();
        }

        // The preset to update is the one named by curSelectCustomerLightModeGUID, not a
        // parameter. If that GUID is null or matches no preset, nothing changes.
        foreach (var item in this.homeModeCustomerLightModeList)
        {
            if(item != null)
            {
                if(item.GUID == curSelectCustomerLightModeGUID)
                {
                    // The preset's lights and sun are replaced as a whole rather than merged, and
                    // its renderLightPackage keeps its old value. A null live sunDto leaves the
                    // preset with a default SunDto.
                    item.addLightList = new List<LightDto>();
                    item.sunDto = new SunDto();
                    item.name = name;
                    if (this.sunDto != null)
                    {
                        item.sunDto = this.sunDto.Clone();
                    }

                    if (this.addLightList != null && this.addLightList.Count > 0)
                    {
                        foreach (var ageingLight in this.addLightList)
                        {
                            if (ageingLight != null)
                            {
                                var ageing = ageingLight.Clone();
                                item.addLightList.Add(ageing);
                            }
                        }
                    }
                    
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 加载灯光预设组
    /// </summary>
    /// <param name="guid"></param>
    public void loadCustomerLightMode(string guid)
    {
        if (homeModeCustomerLightModeList == null)
        {
            homeModeCustomerLightModeList = new List<CustomerLightModeDto>();
        }

        foreach (var item in this.homeModeCustomerLightModeList)
        {
            if (item != null)
            {
                // Loading is the reverse of updateCustomerLightMode. The scene's render light
                // package, the live light list and the sun are replaced by clones of the preset's
                // data, and the preset becomes selected. Because clones are made, later property
                // edits on the live lights do not change the preset until updateCustomerLightMode
                // runs. An unknown guid changes nothing, including the scene's package.
                if (item.GUID == guid)
                {
                    CHouse3D.cHouse3D.curSelectRenderLightPackage = item.renderLightPackage;
                    this.addLightList = new List<LightDto>();
                    this.sunDto = new SunDto();

                    this.curSelectCustomerLightModeGUID = item.GUID;

                    if (item.sunDto != null)
                    {
                        this.sunDto = item.sunDto.Clone();
                    }

                    if (item.addLightList != null && item.addLightList.Count > 0)
                    {
                        foreach (var lightItem in item.addLightList)
                        {
                            if(lightItem != null)
                            {
                                 var ageing = lightItem.Clone();
                                this.addLightList.Add(ageing);
                            }
                           
                        }
                    }

                    break;
                }
            }
        }
    }


    /// <summary>
    /// 复制灯光预设组
    /// </summary>
    /// <param name="guid"></param>
    /// <param name="selected"></param>
    public void copyCustomerLightMode(string guid,bool selected)
    {
        if (homeModeCustomerLightModeList == null)
        {
            homeModeCustomerLightModeList = new List<CustomerLightModeDto>();
        }

        // Uses the same ten-preset limit as addCustomerLightMode.
        if (homeModeCustomerLightModeList.Count >= 10)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("已经超过保存的灯光模板限制了，请删除一些多余的灯光模板限", 0);
            return;
        }

        // The copy starts empty. If guid matches no preset, an empty preset with an empty name and
        // RenderLightPackage.Empty is still inserted below.
        var dto = new CustomerLightModeDto();
        dto.GUID = Guid.NewGuid().ToString();
        dto.addLightList = new List<LightDto>();
        dto.sunDto = new SunDto();
        dto.name = "";
        dto.renderLightPackage = RenderLightPackage.Empty;

        foreach (var item in this.homeModeCustomerLightModeList)
        {
            if (item != null)
            {
                if (item.GUID == guid)
                {
                    // The source name gets a fixed suffix appended, so a preset named A yields A
                    // followed by that suffix.
                    dto.name = item.name + "副本";

                    dto.renderLightPackage = item.renderLightPackage;
                    if (item.sunDto != null)
                    {
                        dto.sunDto = item.sunDto.Clone();
                        // Unlike addCustomerLightMode, the copied sun and each copied light get
                        // fresh GUIDs, so the duplicate shares no sun or light GUID with its
                        // source.
                        dto.sunDto.GUID = Guid.NewGuid().ToString();
                    }

                    if (item.addLightList != null && item.addLightList.Count > 0)
                    {
                        foreach (var lightItem in item.addLightList)
                        {
                            if (lightItem != null)
                            {
                                var ageing = lightItem.Clone();
                                ageing.GUID = Guid.NewGuid().ToString();
                                dto.addLightList.Add(ageing);
                            }
                        }
                    }

                    break;
                }
            }
        }
        Debug.Log(dto.GUID);
        this.homeModeCustomerLightModeList.Insert(0,dto);
        Debug.Log("this.homeModeCustomerLightModeList ="+this.homeModeCustomerLightModeList.Count);
        // The copy is selected only when selected is true; otherwise the current selection stays
        // as it was.
        if(selected)
        {
            curSelectCustomerLightModeGUID = dto.GUID;
        }

        // Every device type except Windows gets the preset-list change callback;
        // deleteCustomerLightMode uses the same rule.
        if (ShareMethods.curDeviceType != MyDeviceType.Windows)
        {
            CSencesController.Instance.fnChangeDataEndReturnCustomLightPackagesToU3D();
        }
        
    }


    /// <summary>
    /// 删除灯光预设组
    /// </summary>
    /// <param name="guid"></param>
    public void deleteCustomerLightMode(string guid)
    {

        if (homeModeCustomerLightModeList == null)
        {
            homeModeCustomerLightModeList = new List<CustomerLightModeDto>();
        }

        bool isDelCurCustomerLightMode = false;

        foreach (var item in this.homeModeCustomerLightModeList)
        {
            if (item != null)
            {
                if(item.GUID == guid)
                {
                    // Whether the deleted preset was the selected one is recorded before Remove,
                    // because the result is needed after the loop ends.
                    if(item.GUID == curSelectCustomerLightModeGUID)
                    {
                         isDelCurCustomerLightMode = true;
                    }
                    this.homeModeCustomerLightModeList.Remove(item);
                    
                    break;
                }
            }
        }

        // When the selected preset is deleted, the first remaining preset is loaded, which also
        // replaces the live lights and sun. If the list is now empty nothing is loaded, and the
        // live lighting and curSelectCustomerLightModeGUID keep their values.
        if(isDelCurCustomerLightMode)
        {
            if(this.homeModeCustomerLightModeList.Count > 0)
            {
                 loadCustomerLightMode(this.homeModeCustomerLightModeList[0].GUID);
            }
        }

        if (ShareMethods.curDeviceType != MyDeviceType.Windows)
        {
            CSencesController.Instance.fnChangeDataEndReturnCustomLightPackagesToU3D();
        }
    }

    /// <summary>
    /// 根据灯光预设组GUID 查找当前的灯光预设组
    /// </summary>
    /// <param name="guid"></param>
    public CustomerLightModeDto GetCustomerLightMode(string guid)
    {
        // Returns the stored preset itself, not a clone, or null when there is no match. Apart
        // from creating a missing list, it changes no state, unlike loadCustomerLightMode.
        if (homeModeCustomerLightModeList == null)
        {
            homeModeCustomerLightModeList = new List<CustomerLightModeDto>();
        }

        foreach (var item in this.homeModeCustomerLightModeList)
        {
            if (item != null)
            {
                if (item.GUID == guid)
                {
                    return item;
                }
            }
        }

        return null;
    }
}

/// <summary>
/// Snapshot of a saved render view, filled by addHomeModelRenderCameraDto from the live camera, the
/// orbit target and the TBOrbit controller. Every value is stored as a double, although Unity
/// supplies floats.
/// </summary>
public class RenderCameraDto
{

    /// <summary>
    /// Set from Guid.NewGuid when the view is captured; loadHomeModelRenderCamera and
    /// deleteHomeModelRenderCamera find views by this value.
    /// </summary>
    public string GUID { get; set; }
    /// <summary>
    /// 预览相机的LocalPosition.x
    /// </summary>
    public double localPositionX { get; set; }
    /// <summary>
    /// 预览相机的LocalPosition.y
    /// </summary>
    public double localPositionY { get; set; }
    /// <summary>
    /// 预览相机的LocalPosition.z
    /// </summary>
    public double localPositionZ { get; set; }
    /// <summary>
    /// 预览相机的Rotate.x
    /// </summary>
    public double rotateX { get; set; }
    /// <summary>
    /// 预览相机的Rotate.y
    /// </summary>
    public double rotateY { get; set; }
    /// <summary>
    /// 预览相机的Rotate.z
    /// </summary>
    public double rotateZ { get; set; }
    /// <summary>
    /// 预览相机的FOV
    /// </summary>
    public double fieldOfView { get; set; }
    /// <summary>
    /// 预览相机的视椎体近剪裁平面
    /// </summary>
    public double clippingPlanes { get; set; }
    /// <summary>
    /// 预览相机的目标点离相机的距离
    /// </summary>
    public double idealDistance { get; set; }
    /// <summary>
    /// 预览相机的目标点与相机连线的垂直方向的偏移x
    /// </summary>
    public double idealYaw { get; set; }
    /// <summary>
    /// 预览相机的目标点与相机连线的垂直方向的偏移y
    /// </summary>
    public double idealPitch { get; set; }


    /// <summary>
    /// 标签上传多个渲染组图合成的字符串
    /// </summary>
    public string listImage { get; set; }
    

    /// <summary>
    /// 相机观察点localPosition.x;
    /// </summary>
    public double targetLocalPositionX { get; set; }
    /// <summary>
    /// 相机观察点localPosition.y;
    /// </summary>
    public double targetLocalPositionY { get; set; }
    /// <summary>
    /// 相机观察点localPosition.z;
    /// </summary>
    public double targetLocalPositionZ { get; set; }
     
    /// <summary>
    /// 渲染图分辨率(从SolutionUploadScreenShotRelationship表中的ImageResolutionID字段)
    /// </summary>
    public int imageResolutionID { get; set; }
}


/// <summary>
/// 更新渲染图和分享图服务器地址
/// </summary>
public class UpdateRenderCameraMainImageDto
{
    /// <summary>
    /// 对应视角GUID
    /// </summary>
    public string GUID { get; set; }
    /// <summary>
    /// RenderImage:渲染图,MainImage分享图
    /// </summary>
    public string type { get; set; }
    /// <summary>
    /// 上传成功返回的服务器地址
    /// </summary>
    public string url { get; set; }
}



public class MyTextureDto
{
    /// <summary>
    /// Every string except AroundCornerURL gets a non-null value, so a new texture has empty rather
    /// than null text. TexSize and TexOffset hold two numbers joined by an underscore: new textures
    /// start at 699_699 and 0_0 with an angle of 0.
    /// </summary>
    public MyTextureDto()
    {
        GUID = "";
        TexColor = "";
        ParentGUID = "";
        ProductID = "";
        ProductTexURL = "";
        TexSize = "699_699";
        TexOffset = "0_0";
        TexAngle = 0;
    }
    /// <summary>
    /// Every member is a string or a number, so the memberwise copy shares nothing mutable with its
    /// source.
    /// </summary>
    public MyTextureDto Clone()
    {
        return (MyTextureDto)this.MemberwiseClone();
    }
    public string GUID { get; set; }
    public string TexColor { get; set; }
    public string ParentGUID { get; set; }

    /// <summary>
    /// 当前显示的贴图的主产品ID
    /// </summary>
    public string ProductID { get; set; }
    public string ProductTexURL { get; set; }
    /// <summary>
    /// 关联的主产品上弯边条贴图的URL
    /// </summary>
    public string AroundCornerURL { get; set; }
    public int AroundCornerResourceSize { get; set; }
    public string TexSize { get; set; }
    public string TexOffset { get; set; }
    public double TexAngle { get; set; }
}

public class HouseUsedCustomImage
{
    /// <summary>
    /// Copies the record memberwise and then clones MyTex as well, so changing the copy's texture
    /// placement leaves the source's MyTex untouched. A null MyTex stays null.
    /// </summary>
    public HouseUsedCustomImage Clone()
    {
        HouseUsedCustomImage copy = (HouseUsedCustomImage)this.MemberwiseClone();
        if (copy.MyTex != null)
        {
            copy.MyTex = copy.MyTex.Clone();
        }
        return copy;
    }
    public string HouseLayoutGUID { get; set; }
    public string id { get; set; }
    public string gUID { get; set; }
    public string ImageGUID { get; set; }
    public string WallGUID { get; set; }
    public string WallMeshName { get; set; }
    public string BelongCategory { get; set; }
    public double Width { get; set; }
    public double Height { get; set; }
    public CustomImageType ShowType { get; set; }
    public int State { get; set; }
    public string coordinate { get; set; }
    /// <summary>
    /// 当前UV展开的旋转角度
    /// </summary>
    public double UVRotate { get; set; }
    
    /// <summary>
    /// 对应的MyTex 数据  渲染使用
    /// </summary>
    public MyTextureDto MyTex { get; set; }
}

/// <summary>
/// 产品其他细节 灯光相关
/// 排除列表  光照参考列表
/// </summary>
public class LightDto
{
    /// <summary>
    /// Unlike most members, excludeList is a public field with an initializer, so a new light
    /// always has a list; loadDefJsonStr does not restore it.
    /// </summary>
    public List<string> excludeList = new List<string>();

    public string targetPointion;

    /// <summary>
    /// MemberwiseClone copies references as they are, so the clone and its source hold the same
    /// excludeList instance. Every other member is a string, number or bool, so changing one on the
    /// clone does not affect the source.
    /// </summary>
    public LightDto Clone()
    {
        return (LightDto)this.MemberwiseClone();
    }

    public string GUID { get; set; }
    public string lightType { get; set; }
    public string size { get; set; }
    public string coordinate { get; set; }

    public double marginFloor { get; set; }
    public double brightness { get; set; }
    public double lightDistribution { get; set; }
    public string color { get; set; }
    public double angle { get; set; }
    public double angleX { get; set; }
    public double angleZ { get; set; }
    public string productGUID { get; set; }
    /// <summary>
    /// 点光源强度类型(璀璨、普通)
    /// </summary>
    public string intensityType { get; set; }
    /// <summary>
    /// 点光源color是否为自定义色温
    /// </summary>
    public bool userTemperature { get; set; }
    /// <summary>
    /// 自定义色温温度值
    /// </summary>
    public int temperature { get; set; }

    /// <summary>
    /// 该光源是否为关闭状态
    /// </summary>
    public bool isOff { get; set; }


    /// <summary>
    /// 提示光源的Json
    /// </summary>
    public string defaultValueJsonStr { get; set; }

    /// <summary>
    /// 把当前光源的默认数据 保存到defaultValueJsonStr 保存Json字符串
    /// </summary>
    public void saveDefJsonStr()
    {
        // Serializes the whole light, including GUID, type and the current defaultValueJsonStr,
        // into the snapshot that loadDefJsonStr reads back.
        defaultValueJsonStr = JsonConvert.SerializeObject(this);
    }

    /// <summary>
    /// 加载defaultValueJsonStr 的数据设置给灯光
    /// </summary>
    public void loadDefJsonStr()
    {
        // A null or empty snapshot leaves the light unchanged.
        if (!string.IsNullOrEmpty(defaultValueJsonStr))
        {
            LightDto _tmp = JsonConvert.DeserializeObject<LightDto>(defaultValueJsonStr);
            // Only some values come back: size, marginFloor, brightness, color, the three angles,
            // userTemperature, temperature and isOff. GUID, lightType, coordinate,
            // lightDistribution, productGUID, intensityType, excludeList and the bool flags keep
            // their current values.
            this.size = _tmp.size;
            this.marginFloor = _tmp.marginFloor;
            this.brightness = _tmp.brightness;
            this.color = _tmp.color;
            this.angle = _tmp.angle;
            this.angleX = _tmp.angleX;
            this.angleZ = _tmp.angleZ;
            this.userTemperature = _tmp.userTemperature;
            this.temperature = _tmp.temperature;
            this.isOff = _tmp.isOff;
        }
    }

    /// <summary>
    /// 开启涂层物质对其影响
    /// </summary>
    public bool openAffectReflections { get; set; }
    /// <summary>
    /// 开启关闭光滑物质对其影响
    /// </summary>
    public bool closeAffectSpecualr { get; set; }
    /// <summary>
    /// 是否设置了光源范围
    /// </summary>
    public bool SetLightDistribution { get; set; }
    /// <summary>
    /// 是否是通过开窗检测的自动窗户区域光
    /// </summary>
    public bool isWindowsLight { get; set; }

    public bool isSkyLight { get; set; }

    public bool HideInEdit { get; set; }
    
}

/// <summary>
/// Carries the same texture placement fields as MyTextureDto but has no constructor defaults and no
/// Clone, so strings that are never set stay null.
/// </summary>
public class ProductFloorDto
{
    public string id { get; set; }
    public string ProductID { get; set; }
    public string ProductTexURL { get; set; }
    public string TexSize { get; set; }
    public string TexOffset { get; set; }
    public double TexAngle { get; set; }
}

/// <summary>
/// 产品列表的基础信息
/// </summary>
public class ProductDtos
{
    /// <summary>
    /// 缩略图
    /// </summary>
    public string imagepath { get; set; }

    /// <summary>
    /// 产品id
    /// </summary>
    public int productID { get; set; }
    /// <summary>
    /// 产品单价
    /// </summary>
    public double price { get; set; }
    /// <summary>
    /// 产品价格id
    /// </summary>
    public string productPriceID { get; set; }
    /// <summary>
    /// 产品数量
    /// </summary>
    public int count { get; set; }
    /// <summary>
    /// 产品总价
    /// </summary>
    public double amount { get; set; }
    
    /// <summary>
    /// 买一添一活动 - 是否显示后面这个产品的价格
    /// </summary>
    public bool IfShowPrice { get; set; }

    /// <summary>
    /// 产品名称
    /// </summary>
    public string name { get; set; }

    /// <summary>
    /// 优惠券活动关联信息 - 划线价
    /// </summary>
    public double CrossedPrice { get; set; }

    // <summary>
    // 户型方案中的产品的面积
    // </summary>

    public double area { get; set; }

    /// <summary>
    /// -2 代表墙面刷漆价格
    /// </summary>
    public string wallpaintRGB { get; set; }

    /// <summary>
    /// 是否是套内赠品 套内活动 0不是 1是
    /// </summary>
    public int isWucai { get; set; }


    /// <summary>
    /// 平方米面积
    /// </summary>
    public double AreaSizeSquareMeters { get; set; }

    /// <summary>
    /// 方案户型的GUID
    /// </summary>
    public string RoomGUID { get; set; }
}

/// <summary>
/// Location record for a solution, matched to it by SolutionGUID; every field, HouseType included,
/// is text.
/// </summary>
public class HouseSolutionArea
{
    public string SolutionGUID { get; set; }
    public string Province { get; set; }
    public string City { get; set; }
    public string County { get; set; }
    public string CommunityName { get; set; }

    /// <summary>
    /// HouseType声明为 string 型
    /// </summary>
    public string HouseType { get; set; }
}

public class HouseProAround
{
    /// <summary>
    /// All members are strings and numbers, so the memberwise copy is independent of its source.
    /// </summary>
    public HouseProAround Clone()
    {
        return (HouseProAround)this.MemberwiseClone();
    }
    public string GUID { get; set; }
    public string MainProductGUID { get; set; }
    public string MainProductID { get; set; }
    public string AroundType { get; set; }
    public int AroundProNum { get; set; }
    public string AroundProID { get; set; }
    public double AroundProSpace { get; set; }
    public double MainProSpace { get; set; }

    public double AroundRadian { get; set; }
    /// <summary>
    /// 记录所有的包围产品的GUID 用符号 "|" 分割开来
    /// </summary>
    public string SubProGUIDs { get; set; }
    public int DeleteStatus { get; set; }

    public double MainProX { get; set; }
    public double MainProY { get; set; }
    public int MainProLength { get; set; }
    public int MainProWidth { get; set; }

}

/// <summary>
/// Texture colour-change data forms a three-level tree: one solution holds rooms, and each room
/// holds image entries. The list fields start empty, so a solution or room with no children still
/// gives a list that can be iterated.
/// </summary>
public class ReturnTextureChangeColorsData
{
    public string solutionGUID {  get; set; }

    public List<ReturnTextureChangeColorsRoomData> rooms = new List<ReturnTextureChangeColorsRoomData>();
}

public class ReturnTextureChangeColorsRoomData
{
    public string roomGUID { get; set; }

    public List<ReturnTextureChangeColorsImageData> images = new List<ReturnTextureChangeColorsImageData>();
}

public class ReturnTextureChangeColorsImageData
{
    /// <summary>
    /// Each image entry links a texture ID and an image GUID and URL to the object named by
    /// targetGUID.
    /// </summary>
    public string guid { get; set; }
    public int textureID { get; set; }
    public string imageguid {  get; set; }
    public string targetGUID { get; set; }
    public string imageurl { get; set; }
}
