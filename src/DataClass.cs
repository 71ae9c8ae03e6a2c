/*
 * Declares plain data holders, almost all made only of auto-properties, for products, scans,
 * lights, menus and solutions. Product data nests downward: Products keeps ProductModels in
 * ModelList, each model keeps ProductModelTextures and ProductMaterial lists, and each texture
 * keeps ProductModelSubGroups in TextureList. Solutions nest the same way: Panorama holds
 * Solution, which holds Room, which holds SolutionImage. Most collection members are created with
 * their instance, but the list fields of the scanning and LIDAR classes start null.
 * SaveDataBaseDto converts itself to and from JSON with Json.NET, and two classes offer shallow
 * Clone copies.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
/// <summary>
/// Carries a single ForUITypeEnum value.
/// </summary>
public class ForUITypeDto
{
    public ForUITypeEnum ForUIType { set; get; }
}
/// <summary>
/// ProductID here is an int, while Products.ID is a string, so matching the two needs a conversion.
/// </summary>
public class ProductJingXiaoShang
{
    public int ProductID { set; get; }
    public int ID { set; get; }
    public string Contacts { set; get; }
    public string address { set; get; }
    public string cityid { set; get; }
    public string BusinessHours { set; get; }
    public string ContactNumber { set; get; }
    public string DealerName { set; get; }
}
/// <summary>
/// ID is a string while ProductCompanyID and CategoryID are ints. ModelList is a public field
/// rather than a property.
/// </summary>
public class Products
{
    public int downloadStatus { set; get; }
    public int DefaultPriceID { set; get; }
    public double DefaultFinallyPrice { set; get; }
    public string ID { set; get; }
    public int ProductCompanyID { set; get; }
    public int CategoryID { set; get; }
    public string categoryName { set; get; }
    public string Name { set; get; }
    public ProduceSortList proSort { set; get; }
    public string Unit { set; get; }
    public bool IsMaterial { set; get; }
    public string FloorTexturedownloadURL { set; get; }
    public int FloorTextureResourceSize { set; get; }
    public string AroundCornerURL { set; get; }
    public int AroundCornerResourceSize { set; get; }
    public string ImageURL { set; get; }
    public string SmallImageURL { set; get; }
    public string ButtonImageUrl { set; get; }
    public double DefaultCrossedPrice { set; get; }
    public int CanUseIn3D { set; get; }
    public bool CanSell { set; get; }
    public double AreaSizeSquareMeters { set; get; }
    public bool isMiniVersion { set; get; }
    public bool RenderCanPassLight { set; get; }
    /// <summary>
    /// Starts empty, so models can be added without a null check until something assigns null.
    /// </summary>
    public List<ProductModels> ModelList = new List<ProductModels>();

    public string DefaultSpecification { set; get; }
    public int ModelLength { set; get; }
    public int ModelWidth { set; get; }
    public int ModelHeight { set; get; }
    public string BrandName { set; get; }
}

/// <summary>
/// ProductID is a string here, unlike the int ProductMaterial.ProductID. Length, Weight and Height
/// are kept beside ProductLength, ProductWeight and ProductHeight as separate values with nothing
/// linking them.
/// </summary>
public class ProductModels
{
    public string ID { set; get; }
    public string ProductID { set; get; }
    public string U3DFileUrl { set; get; }
    public int U3DFileResourceSize { set; get; }
    public string PlanformUrl { set; get; }
    public double Length { set; get; }
    public double Weight { set; get; }
    public double Height { set; get; }
    public double ProductLength { set; get; }
    public double ProductWeight { set; get; }
    public double ProductHeight { set; get; }

    /// <summary>
    /// Both child lists start empty with each model.
    /// </summary>
    public List<ProductModelTextures> ModelMakeUPList = new List<ProductModelTextures>();
    public List<ProductMaterial> ModelMaterialList = new List<ProductMaterial>();
}
/// <summary>
/// All IDs are ints. ModelTextureID is nullable, so a material can have no texture ID; check
/// HasValue before reading Value. Colour, HSV and UV settings are kept as plain strings.
/// </summary>
public class ProductMaterial
{
    public int ID { set; get; }
    public int ProductID { set; get; }
    public int ModelID { set; get; }
    public string Name { set; get; }
    public int? ModelTextureID { set; get; }
    public string RGBAColor { set; get; }
    public string HSVString { set; get; }
    public string TextureUVString { set; get; }
}
/// <summary>
/// Each resource URL is paired with an int size property. Every ID here, including ProductID and
/// ModelID, is a string.
/// </summary>
public class ProductModelTextures
{
    public string ID { set; get; }
    public string ProductID { set; get; }            // Product ID
    public string ModelID { set; get; }                // Model ID
    public double Width { set; get; }                   // 宽
    public double Height { set; get; }               // 高
    public string ImageU3DUrl { set; get; }             // 正面贴组的下载用工程
    public string smallImageU3DUrl { set; get; }        //iPad用工程
    public int ImageU3DFileResourceSize { set; get; } // 正面贴图的下载用工程的大小
    public int smallImageU3DUrlResourceSize { set; get; }// iPad的工程的大小
    public string AroundCornerU3DUrl { set; get; }      // TextureType排列用工程
    public int AroundCornerU3DFileResourceSize { set; get; }
    public string NormalU3DUrl { set; get; }             //  法线贴图
    public int NormalU3DFileSizeByte { set; get; }
    public string ImageTextureUrl { set; get; }             // 正面贴图的下载图片地址 
    public int ImageTextureFileSizeByte { set; get; }       // 正面贴图的下载图片大小
    public string SmallImageTextureUrl { set; get; }        // 正面贴图的iPad下载图片地址
    public int SmallImageTextureFileSizeByte { set; get; }  // 正面贴图的iPad下载图片大小
    public string WrapperUrl { set; get; }                  // 插图下载地址
    public int WrapperFileSizeByte { set; get; }            // 插图下载大小
    public string SmallWrapperUrl { set; get; }             // 插图Mini版下载地址
    public int SmallWrapperFileSizeByte { set; get; }       // 插图Mini版下载大小
    public List<ProductModelSubGroups> TextureList = new List<ProductModelSubGroups>();  // Model对应的正面贴图,只取Sequence字段小于１０的数据
    public int materialID { set; get; } //客户的材质选择id
}
/// <summary>
/// Links an int TextureID to a changed-texture URL, with the solution, room and target identified
/// by GUID strings.
/// </summary>
public class TextureChangeColorData
{
    public string guid { set; get; }
    public string SolutionGUID { set; get; }
    public string RoomGUID { set; get; }
    public int TextureID { set; get; }
    public string TextureChangedUrl { set; get; }
    public string TargetGUID { set; get; }

}
/// <summary>
/// 产品材质表
/// </summary>
public class ProductModelSubGroups
{
    public string ID { set; get; }
    public string ProductID { set; get; }
    public string ModelID { set; get; }
    public string Code { set; get; }
    /// <summary>
    /// ShaderUrl travels with its own int size, like the URL and size pairs in
    /// ProductModelTextures.
    /// </summary>
    public string ShaderUrl { set; get; }
    public int ShaderFileResourceSize { set; get; }
}
/// <summary>
/// ID and GUID are separate strings, and the default size is kept as two doubles.
/// </summary>
public class UserCustomImage
{
    public string ID { set; get; }
    public string GUID { set; get; }
    public string DownloadUrl { set; get; }
    public int State { set; get; }//0表示未使用  1表示使用
    public double DefaultWidth { set; get; }
    public double DefaultHeight { set; get; }
}
/// <summary>
/// myPostion is a Vector3 struct property, so its x, y or z cannot be set in place; assign a whole
/// new Vector3.
/// </summary>
public class CanYiPostionAndAngel
{
    public double myAngel { set; get; }
    public Vector3 myPostion { set; get; }
}
/// <summary>
/// Holds three full file names, one input JSON file and two output files: paths only, not file
/// contents.
/// </summary>
public class ExportUnityDataDto
{
    public string InputJsonFileFullName { set; get; }
    public string OutputSolutionImageFileFullName { set; get; }
    public string OutputSolutinJsonFileFullName { set; get; }
}


/// <summary>
/// IsSuccess comes with two error strings that stay null unless set.
/// </summary>
public class ScanImageResult
{
    public bool IsSuccess { get; set; }
    public string ErrorMessage { get; set; }

    public string ErrorTrace { get; set; }
}

/// <summary>
/// Both lists are public fields with no initializer, so they are null until assigned or filled by
/// deserialization.
/// </summary>
public class ScanningDto
{
    public List<ScanningPointDto> PointList;
    public List<ScanningWallDto> WallList;
}
public class ScanningPointDto
{
    public string gUID { set; get; }
    public double x { set; get; }
    public double y { set; get; }
    /// <summary>
    /// 删除状态:0 普通展示状态,1 删除状态
    /// </summary>
    public int deleteStatus { set; get; }
}
/// <summary>
/// A wall holds two GUID strings, not point objects.
/// </summary>
public class ScanningWallDto
{
    public string BeginPointGUID { set; get; }
    public string EndPointGUID { set; get; }
}
/// <summary>
/// Mixes int and bool flags: IsFromC is an int, while isOpenDiagnosis, IsRestore and
/// isOpenSolutionLibrary are bools. The solution data and the design info are kept as strings.
/// </summary>
public class PlayU3DData
{
    public int houseLayoutSolutionID { set; get; }
    public string houseLayoutSolutionData { set; get; }
    public int ProviderVersion { set; get; }
    public string RoomGUID { set; get; }
    public int IsFromC { set; get; }
    public int RoomStyle { set; get; }
    public int RoomType { set; get; }
    public bool isOpenDiagnosis { set; get; }
    public string diagnosisFolderName { set; get; }
    public string UserCompanyRange { set; get; }
    public bool IsRestore { set; get; }
    public string HouseLayoutSolutionName { set; get; }
    public string ClientGUID { set; get; } //客户GUID
    public string DesignInfoDataJson { set; get; }

    public bool isOpenSolutionLibrary { set; get; }
    public string iPadFacsimileImageFilePath { set; get; }
}

/// <summary>
/// Similar to ScanningDto but adds a float roomHeight and uses its own point and wall types; both
/// lists are public fields that start null.
/// </summary>
public class LIDARDto
{
    public float roomHeight;
    public List<LIDARPointDto> PointList;
    public List<LIDARWalltDto> WallList;
}
public class LIDARPointDto
{
    public string gUID { set; get; }
    public double x { set; get; }    //鼠标上一步点击点的记录x距离
    public double y { set; get; }
}
/// <summary>
/// Unlike ScanningWallDto, each wall here has its own gUID.
/// </summary>
public class LIDARWalltDto
{
    public string gUID { set; get; }
    public string BeginPointGUID { set; get; }  //这两个值为可空
    public string EndPointGUID { set; get; }
}
/// <summary>
/// Adds float scale fields and a third list, DoorWindowList, which reuses ScanningWallDtoV2. All
/// three lists start null.
/// </summary>
public class ScanningDtoV2
{
    public float defaultRulerperPixel;
    public float rulerperPixel;
    public List<ScanningPointDtoV2> PointList;
    public List<ScanningWallDtoV2> WallList;
    public List<ScanningWallDtoV2> DoorWindowList;
}
public class ScanningPointDtoV2
{
    public string gUID { set; get; }
    public double x { set; get; }
    public double y { set; get; }
    /// <summary>
    /// 删除状态:0 普通展示状态,1 删除状态
    /// </summary>
    public int deleteStatus { set; get; }
}
/// <summary>
/// Besides the two end-point GUIDs, a wall can carry a Type string, a CornerPointGUID and four more
/// strings, P3 to P6, all null unless set.
/// </summary>
public class ScanningWallDtoV2
{
    public string BeginPointGUID { set; get; }
    public string EndPointGUID { set; get; }
    public string Type { set; get; }
    public string CornerPointGUID { set; get; }  //3弧形墙用
    public string P3 { set; get; }
    public string P4 { set; get; }
    public string P5 { set; get; }
    public string P6 { set; get; }
}
/// <summary>
/// Has no parameterless constructor, so Json.NET deserializes by calling this constructor and
/// matching JSON keys DisplayType and IsShowSaveSucMsg to its parameters by name; AutoClickSave is
/// then set through its setter. Example: {"DisplayType":1,"IsShowSaveSucMsg":0,"AutoClickSave":1}
/// comes back with all three values, and a missing key gives 0.
/// </summary>
public class SaveDataBaseDto
{
    public SaveDataBaseDto(int DisplayType, int IsShowSaveSucMsg)
    {
        this.DisplayType = DisplayType;
        this.IsShowSaveSucMsg = IsShowSaveSucMsg;
    }
    /// <summary>
    /// Writes every public property, AutoClickSave included.
    /// </summary>
    public string toJsonStr()
    {
        return Newtonsoft.Json.JsonConvert.SerializeObject(this);
    }
    public static SaveDataBaseDto toObject(string json)
    {
        return Newtonsoft.Json.JsonConvert.DeserializeObject<SaveDataBaseDto>(json);
    }
    public int DisplayType { get; set; }
    public int IsShowSaveSucMsg { set; get; }

    /// <summary>
    /// 是否设置当前户型为自动点击保存
    /// </summary>
    public int AutoClickSave { set; get; }
}
/// <summary>
/// Clone uses MemberwiseClone, a shallow copy; since every member is a string or an int, setting a
/// property on the copy leaves the original unchanged.
/// </summary>
public class WeiTiaoOrXuanZhuanLightDto
{
    public WeiTiaoOrXuanZhuanLightDto Clone()
    {
        return (WeiTiaoOrXuanZhuanLightDto)MemberwiseClone();
    }
    public string GUID { get; set; }
    public int type { get; set; }
    public int num { get; set; }
    public string zhouXiang { get; set; }
    public string action { get; set; }
}
/// <summary>
/// Light settings kept as separate properties; pos and color are plain strings, brightness an int
/// and angle a double.
/// </summary>
public class AddLightDto
{
    public string LightType
    {
        get;
        set;
    }
    public string pos
    {
        get;
        set;
    }
    public int brightness
    {
        get;
        set;
    }
    public string color
    {
        get;
        set;
    }
    public double angle
    {
        get;
        set;
    }
    public string intensityType
    {
        get;
        set;
    }
}
/// <summary>
/// clickLight is a public field, not a property, beside three double room size properties.
/// </summary>
public class DoubleTapLightDto
{
    public LightDto clickLight;
    public double roomHeight
    {
        get;
        set;
    }
    public double roomLength
    {
        get;
        set;
    }
    public double roomWidth
    {
        get;
        set;
    }
}
/// <summary>
/// Each setting is its own auto-property, so one left unset keeps its default (null, 0 or false)
/// and cannot be told apart from one set to that default.
/// </summary>
public class ChangeLightDto
{
    public string ChangeType
    {
        get;
        set;
    }
    public string size
    {
        get;
        set;
    }
    public double marginFloor
    {
        get;
        set;
    }
    public double brightness
    {
        get;
        set;
    }
    public string color
    {
        get;
        set;
    }
    public double angle
    {
        get;
        set;
    }
    public bool isUseAll
    {
        get;
        set;
    }
    public bool userTemperature
    {
        get;
        set;
    }
    public int temperature
    {
        get;
        set;
    }
    public bool isOff
    {
        get;
        set;
    }
    public double angleX
    {
        get;
        set;
    }
    public double angleZ
    {
        get;
        set;
    }
}

/// <summary>
/// isGroup is an int while isFavoriteGroup is a string. MenuLocation reuses
/// ShowMenuControllerPointDto for a menu position.
/// </summary>
public class DoubleClickProduct
{
    public int isGroup
    {
        get;
        set;
    }
    public string isFavoriteGroup
    {
        get;
        set;
    }
    public string FavoriteGroupGUID
    {
        get;
        set;
    }
    public ChairArrayMessage ChairArraymsg
    {
        get;
        set;
    }
    public int Type
    {
        get;
        set;
    }
    public double AroundRadian
    {
        get;
        set;
    }
    public RoomProductDto RoomProduct
    {
        get;
        set;
    }
    public string FlipStatus
    {
        get;
        set;
    }
    public int canDelete
    {
        get;
        set;
    }
    public string HouseLayoutSolutionGuid
    {
        get;
        set;
    }
    public double roomHeight
    {
        get;
        set;
    }
    public double GroupMarginFloor
    {
        set;
        get;
    }
    public ShowMenuControllerPointDto MenuLocation
    {
        get;
        set;
    }
}
/// <summary>
/// proData holds a reference to a Products object, so edits made through it show in every place
/// holding that same object.
/// </summary>
public class DoubleClickRoomProData
{
    public string RoomProGUID
    {
        get;
        set;
    }
    public Products proData
    {
        get;
        set;
    }
}
/// <summary>
/// Files are referenced by path and URL strings; ProductIDs is one string, not a list.
/// </summary>
public class MyDBAIRoomData
{
    public string GUID { set; get; }
    public int StyleID { set; get; }
    public int RoomType { set; get; }
    public string JsonFilePath { set; get; }
    public string ImageFilePath { set; get; }
    public string SmallImageFilePath { set; get; }
    public string ProductIDs { set; get; }
    public string AIHouseJsonURL { set; get; }
}
/// <summary>
/// All three values are strings here, while MyDBAIRoomData and returnUnuserdProducts keep StyleID
/// as an int.
/// </summary>
public class OntapRoomJson
{
    public string AIRoomID { set; get; }
    public string StyleID { set; get; }
    public string RoomType { set; get; }
}
/// <summary>
/// NoLoad and Load start as empty string lists with each instance.
/// </summary>
public class returnUnuserdProducts
{
    public string HouseGUID { set; get; }
    public string AIRoomID { set; get; }
    public int StyleID { set; get; }
    public string RoomType { set; get; }
    public string downLoadUrl { get; set; }
    public string SmallImageUrl { get; set; }
    public List<string> NoLoad = new List<string>();
    public List<string> Load = new List<string>();
}
/// <summary>
/// Loaded and not-loaded products and groups are each held as a single string, not as lists.
/// </summary>
public class QuickCopyShowRoomDto
{
    public string OldRoomGUID { set; get; }
    public string RoomGUID { set; get; }
    public string LoadedProduct { set; get; }
    public string NoLoadedProduct { set; get; }
    public string LoadedGroup { set; get; }
    public string NoLoadedGroup { set; get; }
}
/// <summary>
/// Every list and both MyTextureDto values are created with the instance, so a new RoomGroupDto has
/// no null member, and CeilingTex and FloorTex are separate objects.
/// </summary>
public class RoomGroupDto
{
    public List<HouseGroupProduct> groupList = new List<HouseGroupProduct>();
    public List<RoomProductDto> groupProList = new List<RoomProductDto>();
    public List<RoomGroupBoDaXianDto> RoomGroupBoDaXianDtoList = new List<RoomGroupBoDaXianDto>();
    public MyTextureDto CeilingTex = new MyTextureDto();
    public MyTextureDto FloorTex = new MyTextureDto();
    public List<RoomGroupWallDto> RoomGroupWallDtoList = new List<RoomGroupWallDto>();
    public List<RoomGroupYaoXianDto> RoomGroupYaoXianDtoList = new List<RoomGroupYaoXianDto>();
    public List<RoomGroupTiJiaoXianDto> RoomGroupTiJiaoXianDtoList = new List<RoomGroupTiJiaoXianDto>();
    public List<RoomGroupDingXianDto> RoomGroupDingXianDtoList = new List<RoomGroupDingXianDto>();

    public List<RoomGroupProductDto> RoomGroupProductDtoList = new List<RoomGroupProductDto>();
}
/// <summary>
/// boDaXian and its point list are both created with the instance.
/// </summary>
public class RoomGroupBoDaXianDto
{
    public BoDaXianDto boDaXian = new BoDaXianDto();
    public List<RoomGroupBoDaXianPointDto> RoomGroupBoDaXianPointDtoList = new List<RoomGroupBoDaXianPointDto>();
}
public class RoomGroupBoDaXianPointDto
{
    public double x { set; get; }
    public double y { set; get; }
    public string GUID { set; get; }
}

/// <summary>
/// Same x, y and GUID shape as RoomGroupBoDaXianPointDto, but a separate type.
/// </summary>
public class RoomGroupProductDto
{
    public double x { set; get; }
    public double y { set; get; }
    public string GUID { set; get; }
}
public class RoomGroupWallDto
{
    /// <summary>
    /// 1 当前是默认墙壁
    /// 0 当前是自定义墙壁
    /// </summary>
    public int DefaultWall { set; get; }
    /// <summary>
    /// wallTex is created with each wall entry.
    /// </summary>
    public MyTextureDto wallTex = new MyTextureDto();
}
public class RoomGroupYaoXianDto
{
    /// <summary>
    /// 1 当前是默认腰线
    /// 0 当前是自定义腰线
    /// </summary>
    public int DefaultYaoXian { set; get; }
    /// <summary>
    /// yaoXianDto is created with each entry.
    /// </summary>
    public YaoXianDto yaoXianDto = new YaoXianDto();
}
public class RoomGroupTiJiaoXianDto
{
    /// <summary>
    /// 1 当前是默认踢脚线
    /// 0 当前是自定义踢脚线
    /// </summary>
    public int DefaultTiJiaoXian { set; get; }
    /// <summary>
    /// Kept as an ID string and an int height rather than as a nested object like the wall and
    /// yaoXianDto entries.
    /// </summary>
    public string WallMeshTiJiaoXianID { set; get; }
    public int WallMeshTiJiaoXianHeight { set; get; }
}
public class RoomGroupDingXianDto
{
    /// <summary>
    /// 1 当前是默认顶腰线
    /// 0 当前是自定义顶腰线
    /// </summary>
    public int DefaultDingXian { set; get; }
    public string WallMeshDingXianID { set; get; }
    public int WallMeshDingXianHeight { set; get; }
}
/// <summary>
/// A rectangle given as float X, Y, Width and Height, plus a methodType string.
/// </summary>
public class PopViewRectDto
{
    public float Width { get; set; }

    public float Height { get; set; }

    public float Y { get; set; }

    public float X { get; set; }

    public string methodType { get; set; }
}
/// <summary>
/// suggestionPoint is a Vector2 property, so its components cannot be set one by one; assign a
/// whole new Vector2. closePoint and curPoint are public fields holding RoomPointDto references.
/// </summary>
public class ClosePathDto
{
    public Vector2 suggestionPoint { set; get; }
    public bool haveSuggestion { set; get; }
    public RoomPointDto closePoint;
    public RoomPointDto curPoint;

    public string wall1GUID { set; get; }
    public string wall2GUID { set; get; }
    public string closeBtnGUID { set; get; }
    public int curNum { set; get; }
}
/// <summary>
/// 旧墙壁坐标点,用来保存
/// </summary>
public class OldWallPointDto
{
    public string wallGUID { set; get; }
    public string startGUID { set; get; }
    public string endGUID { set; get; }
    /// <summary>
    /// Starts empty. Items are Vector2 structs, so a value read from the list is a copy and must be
    /// written back by index to change the list.
    /// </summary>
    public List<Vector2> v2 = new List<Vector2>();
}
/// <summary>
/// miniModel材质数据
/// </summary>
public class MiniModelMaterialData
{
    /// <summary>
    /// 材质名称
    /// </summary>
    public string materialName { set; get; }

    /// <summary>
    /// 漫反射贴图
    /// </summary>
    public Texture DiffuseTexture { set; get; }

    /// <summary>
    /// RGB颜色
    /// </summary>
    public Color RGBColor { set; get; }

    /// <summary>
    /// 材质ID
    /// </summary>
    public int MaterialID { set; get; }

    /// <summary>
    /// 改变材质名称
    /// </summary>
    public string materialChangeName { set; get; }

    /// <summary>
    /// A second Texture reference beside DiffuseTexture; assigning it from another instance shares
    /// the same Unity Texture object rather than copying it.
    /// </summary>
    public Texture MaterialTexture { set; get; }

    /// <summary>
    /// 是否是用户自定义材质
    /// </summary>
    public bool IsCusFav { get; set; }
}

/// <summary>
/// Clone is a MemberwiseClone; all five members are ints, so the copy shares nothing with the
/// original.
/// </summary>
public class RelationProduct
{
    public RelationProduct Clone()
    {
        return (RelationProduct)MemberwiseClone();
    }

    /// <summary>
    /// Sets all five IDs to 0, the same value an int property has by default.
    /// </summary>
    public RelationProduct()
    {
        ProductID = 0;
        RelationProductID = 0;
        ModelID = 0;
        TextureMakeUpID = 0;
        PriceID = 0;
    }
    public int ProductID { get; set; }
    public int RelationProductID { get; set; }
    public int ModelID { get; set; }
    public int TextureMakeUpID { get; set; }
    public int PriceID { get; set; }
}
/// <summary>
/// 设置渲染进度数据
/// </summary>
public class SetRenderProgressData
{
    /// <summary>
    /// 渲染ID
    /// </summary>
    public int RenderID { get; set; }
    /// <summary>
    /// 渲染进度
    /// </summary>
    public int RenderProgress { get; set; }
    /// <summary>
    /// 大图
    /// </summary>
    public string ImageURL { get; set; }

    /// <summary>
    /// 小图
    /// </summary>
    public string SmallImageURL { get; set; }
}
/// <summary>
/// 显示菜单控制器数据
/// </summary>
public class ShowMenuControllerDto
{
    /// <summary>
    /// 菜单类型
    /// </summary>
    public ActionTopViewType MenuType { get; set; }

    /// <summary>
    /// 显示菜单位置
    /// 用来定位布光菜单位置
    /// </summary>
    public ShowMenuControllerPointDto MenuLocation { get; set; }
    /// <summary>
    /// 菜单显示消息
    /// 菜单消息格式 1,2,3|1,2,3
    /// ,代表名称显示名称分割开,|代表按钮分割开
    /// </summary>
    public string MenuMsg { get; set; }
}
/// <summary>
/// X and Y are floats, unlike the double x and y of the scanning and room group point classes.
/// </summary>
public class ShowMenuControllerPointDto
{
    /// <summary>
    /// 当前布光菜单
    /// X
    /// </summary>
    public float X { get; set; }
    /// <summary>
    /// 当前布光菜单
    /// Y
    /// </summary>
    public float Y { get; set; }
}
/// <summary>
/// Carries the same MenuType enum as ShowMenuControllerDto plus the ActionTopButtonType of the
/// clicked item.
/// </summary>
public class ShowMenuControllerCallbackDto
{
    /// <summary>
    /// 菜单类型
    /// 点击菜单类型确定消息接收
    /// 不同的交互
    /// </summary>
    public ActionTopViewType MenuType { get; set; }

    /// <summary>
    /// 菜单回调信息
    /// 主要传入菜单点击对应一些实际操作,如果是删除住移动,则直接传入Guid或者
    /// 某个handle会用到的属性信息
    /// </summary>
    public string MenuMsg { get; set; }

    /// <summary>
    /// 菜单点击动作类型
    /// </summary>
    public ActionTopButtonType MenuItemClickActionType { get; set; }
}

//经典方案数据
public class Panorama
{
    public int CustomerID { set; get; }

    /// <summary>
    /// Starts empty; each Solution holds Rooms and each Room holds Images, giving a three-level
    /// tree under one CustomerID.
    /// </summary>
    public List<Solution> Solutions = new List<Solution>();
}

public class Solution
{
    /// <summary>
    /// Sets every string property to an empty string so a new Solution has no null text;
    /// DecorationStyle stays 0 and Rooms starts empty.
    /// </summary>
    public Solution()
    {
        this.GUID = "";
        this.Name = "";
        this.MainImageUrl = "";
        this.MainSmallImageUrl = "";
        this.Description = "";
    }

    /// <summary>
    /// GUID
    /// </summary>
    public string GUID { set; get; }

    /// <summary>
    /// 装修风格类型
    /// </summary>
    public int DecorationStyle { set; get; }

    /// <summary>
    /// 方案名称
    /// </summary>
    public string Name { set; get; }

    /// <summary>
    /// 图片URL
    /// </summary>
    public string MainImageUrl { set; get; }

    /// <summary>
    /// 小图
    /// </summary>
    public string MainSmallImageUrl { set; get; }

    /// <summary>
    /// 方案介绍
    /// </summary>
    public string Description { set; get; }

    public List<Room> Rooms = new List<Room>();
}

public class Room
{
    /// <summary>
    /// Only GUID and Name are set to empty strings; RoomType and RoomTypeDescription stay 0.
    /// </summary>
    public Room()
    {
        this.GUID = "";
        this.Name = "";
    }

    /// <summary>
    /// GUID
    /// </summary>
    public string GUID { set; get; }

    /// <summary>
    /// 户型类型
    /// </summary>
    public int RoomType { set; get; }

    /// <summary>
    /// 户型类型说明
    /// </summary>
    public int RoomTypeDescription { set; get; }

    /// <summary>
    /// 户型名称
    /// </summary>
    public string Name { set; get; }

    public List<SolutionImage> Images = new List<SolutionImage>();
}

/// <summary>
/// An image of a room in a solution (named apart from UnityEngine.UI.Image, which the UI files use).
/// </summary>
public class SolutionImage
{
    /// <summary>
    /// All three strings start empty, so a new image has no null URL unless one is assigned later.
    /// </summary>
    public SolutionImage()
    {
        this.GUID = "";
        this.SmallImageUrl = "";
        this.ImageUrl = "";
    }

    /// <summary>
    /// GUID
    /// </summary>
    public string GUID { set; get; }

    /// <summary>
    /// 小图jpg UEL
    /// </summary>
    public string SmallImageUrl { set; get; }

    /// <summary>
    /// 大图lasBundle
    /// </summary>
    public string ImageUrl { set; get; }
}
