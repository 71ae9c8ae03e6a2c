/*
 * Declares plain data classes with no methods. They carry product usage, room lighting, door and
 * mark edits, prompts and alerts, print lists, logging, CAD import, material libraries, cloud
 * rendering and 2D undo/redo state. The cloud render types nest into one tree under
 * CloudRenderResult: walls, products, lights, the sun, trims and meshes. Each of these is built
 * from CloudRenderPointDto, CloudRenderRotateAngle and CloudRenderScale values. Many collections
 * are created in field initializers, so callers can append to them at once; reference members
 * without an initializer stay null until assigned. Several classes mix public fields and
 * auto-properties, and a field-only serializer such as Unity's JsonUtility would read the fields
 * but skip the properties.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//临时保存使用数量
public class UsedProDto
{
    public string productID { get; set; }
    public int usedNum { get; set; }
    /// <summary>
    /// fileURLs is a public field, not a property, and is created with the object, so a new
    /// instance holds an empty list rather than null. The two properties above start as null and 0.
    /// </summary>
    public List<String> fileURLs=new List<string>();
}
/// <summary>
/// All three members are strings and start null. The light and sun settings are kept as raw text
/// rather than structured objects, so any parsing happens wherever the values are read.
/// </summary>
public class OriginalRoomLight
{
    public string originalRoomLightJson { get; set; }
    public string originalRoomSunJson { get; set; }
    public string roomGUID { get; set; }
}

/// <summary>
/// Every size member is an int, so fractional measures cannot be stored here without converting
/// them first. MirrorX and MirrorZ start false on a new instance.
/// </summary>
public class ChangeGaiaDefaultDoorData{
    public int angle   { get; set; }
    public int length  { get; set; }
    public int width   { get; set; }
    public int length2 { get; set; }
    public int width2  { get; set; }
    public int height  { get; set; }
    public int margin  { get; set; }
    /// <summary>
    /// Leftdistance and Rightdistance keep this exact capitalization, and case-sensitive name
    /// matching will expect these spellings as written.
    /// </summary>
    public int Leftdistance  { get;  set; }
    public int Rightdistance  { get; set; }
    public int changedLength { get; set; }
    public bool MirrorX  { get; set; }
    public bool MirrorZ  { get; set; }
}

/// <summary>
/// Repeats the size members of the door data above and adds a name, the MarginNum, MaxNum and
/// MinNum trio, and flags. Nothing here keeps MinNum at or below MaxNum, so that ordering is only
/// as good as whatever fills the object.
/// </summary>
public class ChangeFloorMarkOrWallMarkData{
    public string name    { get; set; }
    public int angle   { get; set; }
    public int length  { get; set; }
    public int width   { get; set; }
    public int length2 { get; set; }
    public int width2  { get; set; }
    public int height  { get; set; }
    public int margin  { get; set; }
    public int bianju1   { get; set; }
    public int bianju2   { get; set; }
    public int MarginNum  { get; set; }
    public int MaxNum  { get; set; }
    public int MinNum  { get; set; }
    public int WallLength  { get;  set; }
    public bool MirrorX  { get; set; }
    public bool MirrorZ  { get; set; }
    /// <summary>
    /// isSure starts false, so an instance on which it is never set carries false.
    /// </summary>
    public bool isSure { get; set; }
    public int shendu  { get; set; }
    public int quxiang  { get; set; }
}

/// <summary>
/// Uses PascalCase names, unlike the lowercase members of ChangeFloorMarkOrWallMarkData. Under
/// case-sensitive name matching, the two classes do not map onto each other even where their
/// members look alike.
/// </summary>
public class AddMarkData{
    public int ID   { get; set; }
    public string Name { get; set; }
    public int Length  { get; set; }
    public int Width   { get; set; }
    public int Length2 { get; set; }
    public int Width2  { get;set; }
    public int Height  { get; set; }
    public int Margin  { get; set; }

    /// <summary>
    /// MarkType is a plain int with no enum behind it, so any integer is accepted; an unset
    /// instance carries 0.
    /// </summary>
    public int MarkType { get; set; }
}

/// <summary>
/// Holds two lengths, two integer type codes and one identifier. Every int starts at 0 and markGUID
/// starts null.
/// </summary>
public class TapMarkLineData{
    public int curLength { get; set; }
    public int changedLength { get; set; }
    public int type { get; set; }
    public string markGUID { get; set; }
    public int curTapType { get; set; }
}

/// <summary>
/// Uses exactly the same MarginNum, MaxNum and MinNum names and types as
/// ChangeFloorMarkOrWallMarkData, so the values can be copied member by member between the two.
/// </summary>
public class TapMarkLineToiOSData{
    public int MarginNum { get;  set; }
    public int MaxNum { get;  set; }
    public int MinNum { get;  set; }
}

/// <summary>
/// Pairs two identifier strings, both null unless set.
/// </summary>
public class TransformationHouseLayoutData{
    public string originalGUID { get;  set; }
    public string gaiaNewGUID { get;  set; }
}
/// <summary>
/// x and y are doubles while status is an int. arrowDirection is declared as System.String, which
/// is the same type as the string keyword used elsewhere.
/// </summary>
public class PromptData{
    public double x { get; set; }
    public double y { get; set; }
    public string message { get; set; }
    public String arrowDirection { get; set; }
    public int status { get; set; }
}
/// <summary>
/// alertType is an enum property, so a new instance holds that enum's zero value until it is set.
/// </summary>
public class PopAlertData{
    public string titleText { get; set; }
    public string message { get; set; }
    public string confirmText { get; set; }
    public string cancelText { get; set; }
    public PopAlertType alertType { get; set; }
}
/// <summary>
/// ProductList is a field created empty with the object, while the five identifier and URL
/// properties start null. Each entry repeats its own solution and room identifiers, so entries can
/// be grouped without referring back to this parent.
/// </summary>
public class returnPrintData
{
    public string soulutionGUID { get; set; }
    public string GUID { get; set; }
    public string ImageUrl { get; set; }
    public string SmallImageUrl { get; set; }
    public string DefaultRoomGuid { get; set; }
    public List<PrintDataproductlist> ProductList=new List<PrintDataproductlist>();
}
public class PrintDataproductlist
{
    /// <summary>
    /// IsDeleted starts false on a new entry.
    /// </summary>
    public bool IsDeleted { get; set; }
    public string ID { get; set; }
    public string Name { get; set; }
    public string GuiGe { get; set; }
    public string imageurl { get; set; }
    public string unit { get; set; }
    /// <summary>
    /// count and price are stored separately, and no member holds their product. A figure such as 3
    /// × 12.5 = 37.5 has to be worked out wherever it is needed.
    /// </summary>
    public int count { get; set; }
    public double price { get; set; }
    public string RoomGUID { get; set; }
    public string RoomName { get; set; }
    public string SolutionGuid { get; set; }
    public string PriceID { get; set; }
    public string MaterialDescription { get; set; }
    public int CompanyID { get; set; }
    public string CompanyName { get; set; }
}
//点击子纹理时，传给后端的对象
public class ClickSubTexture
{
    /// <summary>
    /// Two string identifiers, both null until assigned.
    /// </summary>
    public string gUID { get; set; }
    public string productID { get; set; }
}
//扩展属性对象
public class ExtraFiled
{
    /// <summary>
    /// Value is a string, so typed settings keyed by ConfID are held as text and must be converted
    /// on the way in and out.
    /// </summary>
    public int ConfID { get; set; }
    public string Value { get; set; }
}
//云渲染的子纹理
public class CloudRenderSubTexDto
{
    /// <summary>
    /// Identifies a sub-texture by its own gUID together with the owning roomProductGUID and
    /// productID. All three start null.
    /// </summary>
    public string gUID { get; set; }
    public string subName { get; set; }
    public string roomProductGUID { get; set; }
    public int myLayer { get; set; }
    public string productID { get; set; }
    public int categoryID { get; set; }
    /// <summary>
    /// originalSize and realSize are strings rather than numbers, so any arithmetic on them needs
    /// parsing first.
    /// </summary>
    public string originalSize { get; set; }
    public string realSize { get; set; }
    public string ModelID { get; set; }
    public string MakeupID { get; set; }
    /// <summary>
    /// The four tiling and offset values are doubles that start at 0, so an unset instance carries
    /// zero tiling on both axes.
    /// </summary>
    public double TexTilingX { get; set; }
    public double TexTilingY { get; set; }
    public double TexOffsetX { get; set; }
    public double TexOffsetY { get; set; }
    public string ChangeColorGUID { get; set; }
    /// <summary>
    /// 假缝标记
    /// </summary>
    public bool isPuMan { get; set; }
    //改造纹理填缝材料类型 0, 正常 1，镜)2 玻璃 3 自发光面板
    public int GuiZaoNiSuCaiType { get; set; }
}
//日志对象
public class LogInfoObject
{
    //调用函数文件名
    public string CallingFileName { get; set; }
    //调用函数名称
    public string CallingFuncName { get; set; }
    //调用函数操作系统
    public string CallingOS { get; set; }
    //调用时间
    public DateTime CallingTime { get; set; }
    //调用函数前json参数
    public string CallingJson { get; set; }
    ///调用时函数传的参数
    public string CallingParams { get; set; }
    //目标函数函数名
    public string TargetFunName { get; set; }
    //目标函数所在操作系统
    public string TargetOS { get; set; }
    // 目标函数返回的json
    public string OutputJson { get; set; }
    //目标函数返回的参数
    public string OutputParams { get; set; }
    /// <summary>
    /// 目标函数是否成功
    /// </summary>
    public bool IsSuccess { get; set; }
    /// <summary>
    /// 失败原因
    /// </summary>
    public string ErrorMessage { get; set; }
    /// <summary>
    /// 错误类型名称
    /// </summary>
    public string ErrorType { get; set; }
    /// <summary>
    /// 完成时间
    /// </summary>
    public DateTime CompletedTime { get; set; }
}
public class DistanceLineData
{
    /// <summary>
    /// Direction is an int, and the note beside it lists two values. No enum or check stops other
    /// integers from being stored.
    /// </summary>
    public int Direction { get; set; } //0x方向，1y方向
    public double Distance { get; set; }
    public string SelectGUID { get; set; }     //要调整尺寸的参考物guid
    public string wallGUID { get; set; }     //墙guid
    /// <summary>
    /// LineData is created empty with the object, so DistanceLine entries can be added without a
    /// null check.
    /// </summary>
    public List<DistanceLine> LineData = new List<DistanceLine>();
}
public class DistanceLine
{
    public string GUID { get; set; }
    public string ID { get; set; }
    public string SamllImageUrl { get; set; }
}
public class DesignHouseLayoutInfoData
{
    /// <summary>
    /// ProvideVersion is an int with two values named in its note, but nothing here limits it to
    /// those values.
    /// </summary>
    public int ProvideVersion { get; set; }//	0v3版本 1模型铺贴版本
    public string Location { get; set; }
    public string CommunityName { get; set; }
    //扫描JSON地址
    public string ScanningJsonUrl { get; set; }
    //扫描JSON转换后的地址
    public string ScanningToHouseLayoutJsonUrl { get; set; }
    //扫描ID
    public string ScanningID { get; set; }
    //移动端 选择墙 点击绘制开关 与 设计模式启用切换开关
    public int mobileSelectDrawType { get; set; }
}
/// <summary>
/// Every member is a public field rather than a property, so a field-based serializer reads and
/// writes all of them.
/// </summary>
public class DesingInfoData
{
    public int CompanyRangeType;//公司范围类型
    public int IsMobileGuide;//是否显示移动端引导页
    public int isOpenNewTag;//是否打开新的添加物标签Item方式
    public int isOpenDebugLog;//是否调式写日志
    /// <summary>
    /// IsCallApiUploadLog is a bool while its neighbouring switches are ints. A strictly typed
    /// reader therefore expects true or false here, but 0 or 1 for the others.
    /// </summary>
    public bool IsCallApiUploadLog;//是否调用api上传日志
    public int CustomerID; //客户ID（写入日志用）
    public string CurDevice; //当前设备类型
}
public class MaterialCategoriesData
{
    public int ID { get; set; } //媒体分类表
    public string Name { get; set; }
    public string ImageUrl { get; set; }
    public int CompanyID { get; set; }
    public int Sequence { get; set; }
    public string LanguageValue { get; set; }
}
/// <summary>
/// The diffuse size is held as int width and height, and DownloadStatus is a bare int code.
/// IsCustomerFavorite starts false.
/// </summary>
public class MaterialLibraryData
{
    public int ID { get; set; }
    public int CategoryID { get; set; }
    public string DiffuseUrl { get; set; }
    public string DisplayImageUrl { get; set; }
    public string DisplayBigImageUrl { get; set; }
    public string DisplayMiddleImageUrl { get; set; }
    public string RGBColor { get; set; }
    public int DiffuseWidth { get; set; }
    public int DiffuseHeight { get; set; }
    public string Name { get; set; }
    public bool IsCustomerFavorite { get; set; }
    public int CompanyID { get; set; }
    public int Sequence { get; set; }
    public int DownloadStatus { get; set; }
}


/// <summary>
/// Two public fields with explicit false initializers. These match the bool default, so a new
/// instance starts with both false either way.
/// </summary>
public class IsGoto3D
{
   public  bool IsHaveWall = false;
   public  bool IsFacimile = false;
}

public class ChoosePhotoImgPathDao
{
    public string ImageURLPath { get; set; }
}
public class UMEventMessageDto
{
    public string eventId { get; set; }
    public string label { get; set; }
    /// <summary>
    /// attributes is a dictionary property with no initializer, so it is null until assigned and
    /// must be created before entries can be added.
    /// </summary>
    public Dictionary<string, string> attributes { get; set; }
    public int counter { get; set; }
}
/// <summary>
/// A small tree: rooms each own their walls, and exterior walls and landmarks sit in separate
/// lists. None of the lists is created here, so every collection is null until the producer assigns
/// it.
/// </summary>
public class CADResult
{
    public string lispContext { get; set; }
    public string HouseName { get; set; }
    public List<CADRoom> Rooms { get; set; }
    public List<CADLandMark> LandMarks { get; set; }
    public List<CADWall> ExteriorWalls { get; set; }
}
public class CADRoom
{
    public string RoomName{ get; set; }
    public List<CADWall> Walls { get; set; }
}
/// <summary>
/// A wall is a segment from (interiorBeginX, interiorBeginY) to (interiorEndX, interiorEndY). Its
/// length is the distance between the two points; for example, (0,0) to (300,400) gives 500. No
/// member stores that length.
/// </summary>
public class CADWall
{
    public double interiorBeginX { get; set; }
    public double interiorBeginY { get; set; }
    public double interiorEndX { get; set; }
    public double interiorEndY { get; set; }
}
/// <summary>
/// The centre is held as doubles, but the size and RotationAngle are ints, so any fractional size
/// or angle is lost when this object is filled.
/// </summary>
public class CADLandMark
{
    public int CurrentType { get; set; }
    public double CentralX { get; set; }
    public double CentralY { get; set; }
    public int CurrentLen { get; set; }
    public int CurrentWidth { get; set; }
    public int RotationAngle { get; set; }
}
/// <summary>
/// The root of the cloud render tree. Its list fields start empty, its object references (camera,
/// sun, colour data, related rooms) start null, ExposureControlValue starts at 1, NoiseLimit starts
/// at -1, and every other number starts at 0. The class mixes auto-properties with public fields.
/// </summary>
public class CloudRenderResult
{
    public bool allCameraUserInputData{get;set;}
    public bool openExposureControl { get; set; }
    public int ExportImageType { get; set; }
    public int pixelWidth { get; set; }
    public int pixelHeight { get; set; }
    public string rpsFileName { get; set; }
    public int ExportImageResolutionID { get; set; }
    public bool allMatAddOverl { get; set; }
    public bool wallCeilFloorUseWhiteOverl { get; set; }
    /// <summary>
    /// osType is an enum property, so a new instance holds that enum's zero value until it is set.
    /// </summary>
    public MyDeviceType osType { get; set; }
    /// <summary>
    /// 用于云渲染上传渲染图片，临时地址
    /// </summary>
    public string LoadingImagePath { get; set; }
    /// <summary>
    /// selectLightPackage is a public field placed among properties, so a field-only serializer
    /// keeps it but drops the properties around it.
    /// </summary>
    public int selectLightPackage;//选择的打包类型
    /// <summary>
    /// 曝光
    /// </summary>
    public double ExposureControlValue = 1;
    /// <summary>
    /// 噪点
    /// </summary>
    public double NoiseLimit = -1;
    /// <summary>
    /// The identifiers are public fields that start null; ID starts at 0.
    /// </summary>
    public string GUID;
    public string RoomGUID;
    public int ID;
    public string SendMessage;
    /// <summary>
    /// Texture identifiers are long. FloorTextureWidth and FloorTextureHeight are int, while the
    /// ceiling texture sizes below are double, so only the floor sizes lose fractions.
    /// </summary>
    public long FloorTextureID;//地面纹理ID
    public long FloorTextureCustomizedImageID;
    public int FloorCustomImageDisplayType;
    public int FloorTextureWidth;//地面纹理的长度
    public int FloorTextureHeight;//地面纹理的宽度
    public double FloorTextureRotate;//地面纹理的角度
    public double FloorTextureXOffset;//纹理x的offset
    public double FloorTextureYOffset;//纹理y的offset
    public double FloorLength;//地面的长度，单位为厘米
    public double FloorHeight;//地面的宽度，单位为厘米
    public long CeilingTextureID;//天花纹理ID
    public long CeilingTextureCustomizedImageID;
    public int CeilingCustomizedImageDisplayType;
    public double CeilingTextureWidth;//天花纹理的长度
    public double CeilingTextureHeight;//天花纹理的宽度
    public double RoomHeight;//房间的高度，单位减为厘米
    public double CenterX;//中心点的x，单位为厘米
    public double CenterY;//中心点的y，单位为厘米
    public double Radius;//相机的移动半径，单位为厘米
    /// <summary>
    /// CameraCoordinate and CameraAngleRotate have no initializer and are null until assigned,
    /// unlike the list fields further down.
    /// </summary>
    public CloudRenderPointDto CameraCoordinate;//相机的坐标
    public CloudRenderRotateAngle CameraAngleRotate;//相机的旋转角度
    public double CameraClippingPlanes;//相机的裁剪平面的距离
    public double CameraFieldOfView;//相机的视角
    public long TiJiaoXianTextureID;//踢脚线的纹理ID
    public double TiJiaoXianHeight;//踢脚线的高度
    public long DingXianTextureID;//顶线的纹理ID
    public double DingXianHeight;//顶线的高度
    public CloudRenderSunDto Sun;//太阳光
    /// <summary>
    /// 关联的门窗洞,外面房间上传的信息
    /// </summary>
    public List<CloudRenderResult> holeRelationRoom;
    /// <summary>
    /// texturechangecolors starts null. So does holeRelationRoom just above, which nests further
    /// CloudRenderResult objects; code that walks the tree must expect null at both.
    /// </summary>
    public ReturnTextureChangeColorsData texturechangecolors;
    /// <summary>
    /// 是否是家景（主灯打开）模式
    /// </summary>
    public int isHomeMode;//是否是家居模式
    /// <summary>
    /// These list fields are all created with the object, so an unfilled payload carries empty
    /// lists rather than nulls.
    /// </summary>
    public List<CloudRenderTiJiaoXianAndDingXianDto> tiJiaoXianAndDingXianList = new List<CloudRenderTiJiaoXianAndDingXianDto>();//踢脚线顶线列表
    public List<CloudRenderPointDto> TiJiaoXianPoints = new List<CloudRenderPointDto>();//踢脚线的点集
    public List<CloudRenderPointDto> DingXianPoints = new List<CloudRenderPointDto>();//顶线的点集
    public List<CloudRenderPointDto> Points = new List<CloudRenderPointDto>();//地面的组成点
    public List<CloudRenderWallDto> Walls = new List<CloudRenderWallDto>();//墙的列表
    public List<CloudRenderProductDto> Products = new List<CloudRenderProductDto>();//产品列表
    public List<CloudRenderBoDaXianDto> BoDaXians = new List<CloudRenderBoDaXianDto>();//波打线列表
    public List<CloudRenderCustomImageDto> CustomizedImages = new List<CloudRenderCustomImageDto>();//自定义图片列表
    public List<CloudRenderLightDto> CustomizedLights =new List<CloudRenderLightDto>();//灯光列表
    public List<CloudRenderLiangOrZhuMianDto> liangOrZhuMians = new List<CloudRenderLiangOrZhuMianDto>();//梁与柱面
    public List<CloudRenderTiJiaoXianAndDingXianDto> zhuZiTiJiaoXianAndDingXians = new List<CloudRenderTiJiaoXianAndDingXianDto>();//柱面梁踢脚线
    public List<CloudRenderYaoXianDto> YaoXiansOnColumn = new List<CloudRenderYaoXianDto>();//柱子上的腰块
    public List<CloudRenderSubTexDto> subTexDtos = new List<CloudRenderSubTexDto>();//子纹理列表
    /// <summary>
    /// gamma starts at 0 and openGamma starts false.
    /// </summary>
    public double gamma;
    public bool openGamma;
    public List<CloudRenderWallBorderDto> wallBorders = new List<CloudRenderWallBorderDto>();//技能线边界线
    public List<CloudRenderFloorAndCeilMeshsDto> floorAndCeilMeshs = new List<CloudRenderFloorAndCeilMeshsDto>();//地面天花的mesh
}
/// <summary>
/// Each entry holds exactly three corner points, P1 to P3. None is created here, so all three are
/// null until set.
/// </summary>
public class CloudRenderFloorAndCeilMeshsDto
{
    public CloudRenderPointDto P1;
    public CloudRenderPointDto P2;
    public CloudRenderPointDto P3;
}
public class CloudRenderWallBorderDto
{
    /// <summary>
    /// points has no initializer and is null until assigned. isCreated is an int rather than a
    /// bool, so values other than 0 and 1 can be stored.
    /// </summary>
    public List<CloudRenderPointDto> points;
    public string wallGUID;
    public int isCreated;
}
/// <summary>
/// Serializable lets Unity's serializer process this class's public fields; every member of this
/// class is a field.
/// </summary>
[Serializable]
public class CloudRenderTiJiaoXianAndDingXianDto
{
    public long TiJiaoXianTextureID;//踢脚线的纹理ID
    public double TiJiaoXianHeight;//踢脚线的高度
    public long DingXianTextureID;//顶线的纹理ID
    public double DingXianHeight;//顶线的高度
    public List<CloudRenderPointDto> TiJiaoXianPoints = new List<CloudRenderPointDto>();//踢脚线的点集
    public List<CloudRenderPointDto> DingXianPoints = new List<CloudRenderPointDto>();//顶线的点集
    /// <summary>
    /// tiJiaoXianDingXianInner starts false, and its two point lists start empty.
    /// </summary>
    public bool tiJiaoXianDingXianInner;//踢脚线是否在内部
}
/// <summary>
/// Uses Unity's Vector2 for points, so it holds two-dimensional positions only, unlike the
/// three-component point type used by the render classes. The list is a property with no
/// initializer and starts null.
/// </summary>
public class FloorPandingsline
{
    public List<Vector2> points { get; set; }
    public bool tiJiaoXianDingXianInner { get; set; }
}
[Serializable]
public class CloudRenderLiangOrZhuMianDto
{
    /// <summary>
    /// points is created empty. The four size doubles and textureID start at 0.
    /// </summary>
    public List<CloudRenderPointDto> points = new List<CloudRenderPointDto>();
    //抽象柱面的长宽
    public double Width;
    public double Height;
    public double mianWidth;
    public double mianHigh;
    //纹理ID
    public long textureID;
}
/// <summary>
/// Pointion, targetPointion and RotateAngle are created with the object and hold 0,0,0 at first,
/// and excludeList starts empty, so these never begin null. The members declared with get and set
/// are properties and are skipped by a field-only serializer despite the Serializable attribute.
/// </summary>
[Serializable]
public class CloudRenderLightDto
{
    public CloudRenderPointDto Pointion =new CloudRenderPointDto();//灯光的坐标
    public CloudRenderPointDto targetPointion = new CloudRenderPointDto();//如果是聚光灯，而且是目标方向，那么代表目标方向的坐标
    public int LightType;//灯光类型
    public double Length;//灯光长度
    public double Width;//灯光宽度
    public double Brightness;//灯光亮度
    public double lightDistribution;//光照衰减参数
    public CloudRenderRotateAngle RotateAngle=new CloudRenderRotateAngle();//选择角度
    public string Color;//灯光颜色
    public string intensityType { get; set; }//亮度类型 勒克斯还是坎蒂拉
    public bool userTemperature { get; set; }//是否使用色温
    public int temperature { get; set; }//色温温度
    public bool openAffectReflections { get; set; }//影响反射
    public bool closeAffectSpecualr { get; set; }//高光
    public bool SetLightDistribution { get; set; }//使用衰减
    /// <summary>
    /// excludeList is a list of strings created empty. Its entries are never checked against any
    /// other member of this class.
    /// </summary>
    public List<string> excludeList = new List<string>();//排除列表
    public bool isWindowsLight { get; set; }//是否启用窗户灯光 以此来优化渲染速度
    public bool isSkyLight { get; set; }
}
/// <summary>
/// 抽象太阳光类
/// </summary>
[Serializable]
public class CloudRenderSunDto
{
    /// <summary>
    /// Position has no initializer and is null until assigned. IsOpen and IsAM start false.
    /// </summary>
    public bool IsOpen;//是否开启
    public bool IsAM;//是否选择上午，false为下午
    public CloudRenderPointDto Position;//太阳方向
    public int waiJing;//外景图id 
    /// <summary>
    /// HDRID and the following members are properties, so a field-only serializer keeps just
    /// IsOpen, IsAM, Position and waiJing.
    /// </summary>
    public int HDRID { get; set; }//HDR编号
    public bool IsHome { get; set; }//确认是否为家景
    public bool isHDR { get; set; }//是否是hdr模式
    public double SunBrightness { get; set; }//光源的亮度
    public double HDRBrightness { get; set; }//HDR的环境光强
    public bool isTargetDirectionalSun { get; set; }//是否是目标方向
    /// <summary>
    /// r, g and b are doubles with no range enforced, and kNum, SunType and SphereRadius start at
    /// 0.
    /// </summary>
    public double r { get; set; }
    public double g { get; set; }
    public double b { get; set; }
    public int kNum { get; set; }
    public int SunType { get; set; }
    public double SphereRadius { get; set; }
}
/// <summary>
/// Has the same three double fields as CloudRenderScale and CloudRenderPointDto, but each is a
/// distinct type, so converting one into another needs a member-by-member copy.
/// </summary>
[Serializable]
public class CloudRenderRotateAngle
{
    public double X;
    public double Y;
    public double Z;
}
/// <summary>
/// A newly created scale holds 0,0,0, not 1,1,1, so a freshly constructed instance scales to zero
/// unless its fields are set.
/// </summary>
[Serializable]
public class CloudRenderScale
{
    public double X;
    public double Y;
    public double Z;
}
/// <summary>
/// 坐标点类
/// </summary>
[Serializable]
public class CloudRenderPointDto
{
    /// <summary>
    /// A new point sits at 0,0,0. Because this is a class and not a struct, sharing one instance
    /// between owners means that changing it changes every owner.
    /// </summary>
    public double X;
    public double Y;
    public double Z;
}
/// <summary>
/// Holds the start and end coordinates, and also a separately stored WallLength. Nothing ties the
/// two together; for example, begin (0,0) and end (0,350) give a distance of 350 only if whoever
/// fills the object keeps them consistent.
/// </summary>
[Serializable]
public class CloudRenderWallDto
{
    public long WallTextureID;//墙的纹理ID
    public long WallCustomizedImageID;//墙上设置的图片ID
    public double Width;//宽度
    public double Height;//高度
    public double TextureUVRotate;//纹理的UV旋转角度
    public double TextureUVXOffset;//纹理UV的X的偏移
    public double TextureUVYOffset;//纹理UV的Y的偏移
    public double BeginX;//起点x
    public double BeginY;//起点y
    public double EndX;//终点x
    public double EndY;//终点y
    /// <summary>
    /// WallLength and WallHigh are plain stored values and are not derived from the coordinates
    /// above.
    /// </summary>
    public double WallLength;//墙的长度,单位厘米
    public double WallHigh;//墙的高度，单位厘米
    public double wallThickness { get; set; }//墙的厚度
    /// <summary>
    /// arcPointList has no initializer and is null until set, unlike the opening lists below.
    /// isArcWall starts false.
    /// </summary>
    public bool isArcWall;//是否是弧形墙
    public List<CloudRenderPointDto> arcPointList;//弧形墙的曲线点列表
    public List<CloudRenderYaoXianDto> YaoXians = new List<CloudRenderYaoXianDto>();//瑶线的列表
    public List<CloudRenderProductDto> Windows = new List<CloudRenderProductDto>();//窗户的列表
    public List<CloudRenderProductDto> Doors = new List<CloudRenderProductDto>();//门的列表
    public List<CloudRenderProductDto> Holes = new List<CloudRenderProductDto>();//门窗洞的列表
    public int WallCustomType;//墙类型
    public string wallGUID;
}
[Serializable]
public class CloudRenderYaoXianDto
{
    /// <summary>
    /// Keeps two texture identifiers and two point sets, one for the outer strip and one for its
    /// inner area. Both point lists start empty.
    /// </summary>
    public long SelfTextureID;//腰线自身的纹理ID
    public long InnerTextureID;//腰线的内部纹理ID
    public long WallCustomizedImageID;
    public double YaoXianLength;//腰线自身长度
    public double YaoXianWidth;//腰线自身宽度
    public double InnerLength;//腰线内部长度
    public double InnerWidth;//腰线内部宽度
    public double InnerHeight;//腰线内部高度
    public double InnerWallTextureLength;//腰线内部墙纹理的长度
    public double InnerWallTextureWidth;//腰线内部墙纹理的宽度
    public double InnerWallTextureUVRotate;//腰线内部墙纹理UV纹理的旋转角度
    public double InnerWallTextureUVX;//腰线内部墙纹理X坐标的偏移
    public double InnerWallTextureUVY;//腰线内部墙纹理Y坐标的偏移
    /// <summary>
    /// These lists are created with the object, so an unfilled instance carries empty point sets.
    /// </summary>
    public List<CloudRenderPointDto> points = new List<CloudRenderPointDto>();//腰线自身的点集
    public List<CloudRenderPointDto> InnerPoints = new List<CloudRenderPointDto>();//腰线内部的点集
    public int WallCustomType;
}
/// <summary>
/// 云渲染的波打线对象
/// </summary>
[Serializable]
public class CloudRenderBoDaXianDto
{
    /// <summary>
    /// Texture identifiers are long and the sizes are double. Lines, ZhuanJiaos and FloorPoints are
    /// created empty with the object.
    /// </summary>
    public long TextureID;//波打线纹理ID
    public long InnerProductTextureID;//波打线内部产品材质的ID
    public long InnerCustomizedImageID;//波打线内部自定义图片ID
    public double FloorLength;//拼接长度
    public double FloorWidth;//拼接的宽度
    public double FloorTextureLength;//拼接的长度
    public double FloorTextureWidth;//拼接的宽度
    public double FloorUVRotate;//uv纹理的旋转角度
    public double FloorUVX;//UV 纹理坐标的X偏移
    public double FloorUVY;//UV 纹理坐标的Y偏移
    public List<CloudRenderBoDaXianLineDto> Lines = new List<CloudRenderBoDaXianLineDto>();//线列表
    public List<CloudRenderBoDaXianZhuanJiaoDto> ZhuanJiaos = new List<CloudRenderBoDaXianZhuanJiaoDto>();//转角的列表
    public int ImageType;//图片的类型
    public List<CloudRenderPointDto> FloorPoints = new List<CloudRenderPointDto>();//内部的点集
}
[Serializable]
public class CloudRenderBoDaXianLineDto
{
    /// <summary>
    /// Points has no initializer and is null until assigned. The note asks for four points, but
    /// nothing here enforces that count.
    /// </summary>
    public List<CloudRenderPointDto> Points;//点集焊死4个
    public double Length;//长度
    public double Width;//宽度
}
[Serializable]
public class CloudRenderBoDaXianZhuanJiaoDto
{
    /// <summary>
    /// CenterPoint has no initializer and is null until set. ScaleX and ScaleY start at 0.
    /// </summary>
    public CloudRenderPointDto CenterPoint;//中心点坐标
    public double ScaleX;//X缩放倍数
    public double ScaleY;//Y缩放倍数
    public double Angle;//角度
}
/// <summary>
/// 云渲染的点击灯光的返回类型
/// </summary>
public class LampDto
{
    /// <summary>
    /// 灯光X坐标
    /// </summary>
    private double coordinateXField;
    /// <summary>
    /// 灯光Y坐标
    /// </summary>
    private double coordinateYField;
    /// <summary>
    ///  灯光Z
    /// </summary>
    private double coordinateZField;

    /// <summary>
    /// Each property reads and writes its private backing field directly, so they behave exactly
    /// like auto-properties.
    /// </summary>
    public double CoordinateX { get => coordinateXField; set => coordinateXField = value; }
    public double CoordinateY { get => coordinateYField; set => coordinateYField = value; }
    public double CoordinateZ { get => coordinateZField; set => coordinateZField = value; }
}
/// <summary>
/// Point, Scale and RotateAngle have no initializer and start null, while points is created empty.
/// </summary>
[Serializable]
public class CloudRenderCustomImageDto
{
    public double UVRotate;//图片的UV旋转角度
    public long CustomizedImageID;//图片的ID
    public double Length;//图片的长度
    public double Height;//图片的高度
    public int ShowType;//图片的显示类型
    public CloudRenderPointDto Point;//图片的坐标,左下角
    public List<CloudRenderPointDto> points = new List<CloudRenderPointDto>();//轮廓点集合
    public CloudRenderScale Scale;//缩放系数
    public CloudRenderRotateAngle RotateAngle;//旋转角度
}
[Serializable]
public class CloudRenderProductDto
{
    /// <summary>
    /// Every point, scale, angle and region reference in this class has no initializer and is null
    /// until assigned. The list fields near the end are created empty. isMiniVersion and the other
    /// bools start false.
    /// </summary>
    public bool isMiniVersion;
    public CloudRenderPointDto GuiZaoNiCenterPos;//改造模型的中心坐标偏移
    public CloudRenderPointDto GuiZaoNiSuCaiMovePos;//改造模型材质的中心坐标偏移
    public CloudRenderProductFloorDto ShiGaoXianRegion;//蚀庹线区域数据
    public long ProductID;//产品ID
    public double Length;//产品长度
    public double Width;//产品宽度
    public double Height;//产品高度
    public CloudRenderScale LWinIncludedAngleScale;
    public CloudRenderPointDto AddLWinCoordinate;
    public double LWinOtherWidth;
    public int LwinType; //l型窗类型
    public CloudRenderRotateAngle RotateAngle;//产品旋转角度
    public CloudRenderScale Scale;//产品缩放系数
    public CloudRenderScale standardModelScale;//标准尺寸模型缩放比
    public bool u3dIsStandardModel;//是否是标准模型
    public CloudRenderPointDto Coordinate;//产品坐标
    public CloudRenderPointDto WaiJingCoordinate;//外景图坐标
    public long TextureID;//材质ID
    /// <summary>
    /// isDefModel and hideDoorWinHoleModel are ints rather than bools, so values beyond 0 and 1 can
    /// be stored.
    /// </summary>
    public int isDefModel;
    public int defModelType;//变化模型的类型
    public bool relationHole;//关联门窗洞
    public long TiJiaoXianTextureID;//踢脚线的纹理ID
    public double TiJiaoXianHeight;//踢脚线的高度
    public long DingXianTextureID;//顶线的纹理ID
    public double DingXianHeight;//顶线的高度
    public string allSubNames;
    public string gUID;
    public string GuiZaoNiSuCaiColor;
    public int GuiZaoNiSuCaiType;
    public int GuiZaoNiSuCaiUVType;
    public double GuiZaoNiDefLength;
    public double GuiZaoNiDefWidth;
    public double GuiZaoNiDefHeight;
    public bool isBooleanDoorWin;
    public string GuiZaoNiInWallName;
    public int hideDoorWinHoleModel;
    public bool isCeilObj;
    /// <summary>
    /// These lists are all created with the object, so each can be appended to directly.
    /// </summary>
    public List<CloudRenderPointDto> solriRelPoints = new List<CloudRenderPointDto>();//拼花平铺面的点集
    public List<CloudRenderPointDto> TiJiaoXianPoints = new List<CloudRenderPointDto>();//踢脚线的点集
    public List<CloudRenderPointDto> DingXianPoints = new List<CloudRenderPointDto>();//顶线的点集
    public List<CloudRenderMiniModelChangeMat> miniModelChangeMat = new List<CloudRenderMiniModelChangeMat>();//传递一套改变材质信息的集合
    /// <summary>
    /// 门窗洞边界点集
    /// </summary>
    public List<CloudRenderPointDto> doorWinHoleBorder = new List<CloudRenderPointDto>();
}
/// <summary>
/// 用于改变微小模型中所有材质
/// </summary>
public class CloudRenderMiniModelChangeMat
{
    /// <summary>
    /// 材质名称
    /// </summary>
    public string subModelMatName { get; set; }
    //材质库ID
    public int matLibraryID { get; set; }
    //默认长宽
    public double defWidth;
    /// <summary>
    /// Mixes properties (subModelMatName, matLibraryID) with public fields and has no Serializable
    /// attribute. Every double starts at 0.
    /// </summary>
    public double defHeight;

    public double Width;//产品宽度
    public double Height;//产品高度
    public double TextureUVRotate;//纹理的UV旋转角度
    public double TextureUVXOffset;//纹理UV的X的偏移
    public double TextureUVYOffset;//纹理UV的Y的偏移
}
[Serializable]
public class CloudRenderProductFloorDto
{
    public long InnerProductTextureID;//水晶板内部材质的ID
    public double Length;//拼接长度
    public double Width;//拼接的宽度
    public double UVRotate;//uv纹理的旋转角度
    public double TextureUVX;//UV 纹理坐标的X偏移
    public double TextureUVY;//UV 纹理坐标的Y偏移
}
//正在执行撤销重做的类
public class My2DUndoAndRedoData {
    /// <summary>
    /// One undo or redo step. type selects the operation, and most other members are slots that the
    /// step may or may not fill. List fields start empty; reference properties and string fields
    /// start null.
    /// </summary>
    public UndoOrRedoType type { get; set; } //操作类型
    public RoomPointDto pointDto { get; set; }
    public List<RoomPointDto> addPoints=new List<RoomPointDto>();
    public List<RoomPointDto> delPoints=new List<RoomPointDto>();
    /// <summary>
    /// delPointGObjs and delWallGObjs hold Unity object references. Once such an object is
    /// destroyed, Unity's overloaded equality reports it as null even though the list still holds
    /// the entry.
    /// </summary>
    public List<GameObject> delPointGObjs=new List<GameObject>();
    public RoomPointDto currentPointDto { get; set; }
    public RoomWallDto currentWallDto { get; set; }
    public List<RoomWallDto> addWalls=new List<RoomWallDto>();
    public List<RoomWallDto> delWalls=new List<RoomWallDto>();
    public List<GameObject> delWallGObjs=new List<GameObject>();
    public RoomWallDto wallDto { get; set; }
    /// <summary>
    /// firstPoint and secondPoint are Vector3 structs, so they start as the zero vector and cannot
    /// be null.
    /// </summary>
    public Vector3 firstPoint;
    public Vector3 secondPoint;
    public RoomDto roomDto { get; set; }
    public string athenaJsonStr;
    public RoomProductDto productDto { get; set; }
    public string drawRoomLastPointGUID; //当前绘制房间起点guid
    public RoomWallDoorDto doorDto { get; set; }
    public RoomWallWindowDto winDto { get; set; }
    public RoomWallHoleDto holeDto { get; set; }
    public RoomProductDto beddingDto { get; set; }
    public RoomProductDto lastBeddingDto { get; set; }
    public HouseGroupProduct houseGroupPro { get; set; }
    public HouseProAround houseProAround { get; set; } //添加/删除/移动/旋转产品
    /// <summary>
    /// proDtoJsonList, groupDtosJson and proGUIDList are properties with no initializer and start
    /// null, unlike the list fields around them, which are created empty.
    /// </summary>
    public List<string> proDtoJsonList { get; set; } //若当前群组ID没变，则只存产品内容
    public List<string> groupDtosJson { get; set; }//群组数据不为空，整个群组包括内部产品Dto数据为null时存

    public List<string> proGUIDList { get; set; }
    public List<HouseGroupProduct> houseGroupProList=new List<HouseGroupProduct>();
    public ChairArrayMessage chairArrayMsg { get; set; }//椅子阵列产生的信息，用于重做椅子阵列操作
    public List<RoomProductDto> delProducts=new List<RoomProductDto>();
    public List<RoomProductDto> onCurrentProducts=new List<RoomProductDto>();
    public List<RoomDto> currentRooms=new List<RoomDto>();
    public List<BoDaXianDto> currentRoomBodaXian=new List<BoDaXianDto>();//当前房间波打线数据集合
}
