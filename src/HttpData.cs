/*
 * Defines the request and response shapes a client exchanges with a remote service as JSON,
 * covering location lookup, community and solution searches, product and material listings,
 * favorite groups, layout scanning, uploads, panoramas, CAD export, chair arrays, sale prices and
 * client log upload. Requests are filled in by the caller and serialized. Responses that derive
 * from defaultData or defaultAddData wrap their payload in a Result property, or in ActionResult
 * and related properties for favorite-group calls. Several responses pair a RecordCount with a
 * list. Almost every member is a plain auto-property; ChairArrayMessage.Clone and
 * SendLogToServerRequest.CreateRequest are the only methods, and they share no state.
 */
using System;
using System.Collections.Generic;
/// <summary>
/// Result is a reference-typed payload, so it stays null until it is filled; code that reads
/// DownLoadUrl or InsertPage must check it first.
/// </summary>
public class GetCustomerOrderTemplatePPTResultData : defaultData
{
    public TemplatePPTData Result { get; set; }
}

public class TemplatePPTData
{
    public string DownLoadUrl { get; set; }
    /// <summary>
    /// A non-nullable int, so if the response leaves it out it stays 0 and cannot be told apart
    /// from an explicit 0.
    /// </summary>
    public int InsertPage { get; set; }
}
/// <summary>
/// Does not derive from defaultData or defaultAddData. Its own code and data members carry the
/// status and the payload, and like IPData it uses lowercase member names.
/// </summary>
public class ReponseResultIPData
{
    public int code { get; set; }
    public IPData data { get; set; }
}
/// <summary>
/// Every member is a string, the *_id ones included, so identifiers arrive as text and must be
/// parsed before numeric use; a key that is absent leaves its member null.
/// </summary>
public class IPData
{
    public string ip { get; set; }
    public string country { get; set; }
    public string area { get; set; }
    public string region { get; set; }
    public string city { get; set; }
    public string county { get; set; }
    public string isp { get; set; }
    public string country_id { get; set; }
    public string area_id { get; set; }
    public string region_id { get; set; }
    public string city_id { get; set; }
    public string county_id { get; set; }
    public string isp_id { get; set; }

}
/// <summary>
/// Shares CustomerID, DeviceType, OSType, Version and InternalVersion with
/// GetSELVELORSolutionJsonsRequestData and ReturnMemerInfoData. The three classes are separate
/// types, so filling one from another means copying each member.
/// </summary>
public class GetSELVELORCommunityNamesRequestData
{
    public string ProvienceName { get; set; }
    public string CityName { get; set; }
    public string QueryCommunityName { get; set; }
    public int CustomerID { get; set; }
    public int DeviceType { get; set; } //概算客户端类型
    public int OSType { get; set; } //IOS或Android系统
    public string Version { get; set; } //分享版本号
    public int InternalVersion { get; set; } //内部版本号
}

/// <summary>
/// Result holds one CommunityReponseData per entry, and each entry carries its own province and
/// city, so an entry still says where it belongs once it is separated from the request.
/// </summary>
public class GetCommunityReponseResultData : defaultAddData
{
    public List<CommunityReponseData> Result { get; set; }
}
public class CommunityReponseData
{
    public string ProvienceName { get; set; }
    public string CityName { get; set; }
    public string CommunityName { get; set; }
}

/// <summary>
/// Keeps the community request's identity and location fields, swaps QueryCommunityName for
/// CommunityName and adds a paging pair.
/// </summary>
public class GetSELVELORSolutionJsonsRequestData
{
    public string ProvienceName { get; set; }
    public string CityName { get; set; }
    public string CommunityName { get; set; }
    public int CustomerID { get; set; }
    public int DeviceType { get; set; } //概算客户端类型
    public int OSType { get; set; } //IOS或Android系统
    public string Version { get; set; } //分享版本号
    public int InternalVersion { get; set; } //内部版本号
    /// <summary>
    /// Paging pair answered by RecordCount in SolutionJsonsReponseData; with RecordCount 45 and
    /// PageSize 20 there are ceil(45 / 20) = 3 pages.
    /// </summary>
    public int PageIndex { get; set; }
    public int PageSize { get; set; }
}

public class SolutionJsonsReponseResultData : defaultAddData
{
    public SolutionJsonsReponseData Result { get; set; }
}
/// <summary>
/// Pairs RecordCount with a list of items; the same count-plus-list shape recurs in
/// ProductSummariesReponseResultData and MaterialsResultData.
/// </summary>
public class SolutionJsonsReponseData
{
    public int RecordCount { get; set; }
    public List<SolutionJsonsData> SolutionJsons { get; set; }
}
public class SolutionJsonsData
{
    public string SolutionImageUrl { get; set; }
    public string SolutionJsonUrl { get; set; }
    public string ScanedJsonUrl { get; set; }
    public string SolutionSmallImageUrl { get; set; }
    public int ID { get; set; }
    public string ProvienceName { get; set; }
    public string CityName { get; set; }
    public string CommunityName { get; set; }
    public string HouseTypeDescription { get; set; }
    /// <summary>
    /// Nullable, so a solution with no floor area is null rather than 0; check HasValue before
    /// arithmetic, since reading .Value on null throws InvalidOperationException.
    /// </summary>
    public double? FloorAreaSquareMeter { get; set; }
}
/// <summary>
/// Carries an API URL, the client identity fields and the IsCallApiUploadLog flag; it has no base
/// class, so it is not one of the service response envelopes.
/// </summary>
public class ReturnMemerInfoData
{
    public string APIUrl { get; set; }
    public int CustomerID { get; set; }
    public int DeviceType { get; set; } //概算客户端类型
    public int OSType { get; set; } //IOS或Android系统
    public string Version { get; set; } //分享版本号
    public int InternalVersion { get; set; } //内部版本号
    public bool IsCallApiUploadLog { get; set; }
}

/// <summary>
/// Reports success and error text in its own members instead of a base envelope. Its
/// MobileLocationData property has the same name as its type, which C# allows; member access
/// through that name resolves to the property.
/// </summary>
public class ReturnMobileLocationData
{
    public bool IsOperationSuccess { get; set; }
    public string ErrorMessage { get; set; }
    public MobileLocationData MobileLocationData { get; set; }
}

public class MobileLocationData
{
    public string ProvienceName { get; set; }
    public string CityName { get; set; }
    public string CountryName { get; set; }
}

public class ProductSummariesReponseData : defaultData
{
    public ProductSummariesReponseResultData Result { get; set; }
}

public class ProductSummariesReponseResultData
{
    public int RecordCount { get; set; }
    public List<ProductSummariesData> Products { get; set; }
}

public class ProductSummariesData
{
    public int DraftID { get; set; }
    public int ID { get; set; }

    public int CategoryID { get; set; }

    public bool CanUseIn3D { get; set; }

    public int CustomerID { get; set; }

    public string Name { get; set; }

    public string Title { get; set; }

    public string BrandName { get; set; }

    public int BrandID { get; set; }

    public string SeriesName { get; set; }
    public int SeriesID { get; set; }

    public string Style { get; set; }

    public string Meterial { get; set; }

    public string MiddleImageURL { get; set; }
    //产品厂家Id
    public int ProductCompanyID { get; set; }

    //产品更新时间
    public string UpdatedOn { get; set; }
    //是否是材质板（true 是材质板）
    public bool IsMaterial { get; set; }

    /// <summary>
    /// Nullable like the two price fields that follow it, so a product without an area carries null
    /// instead of 0.
    /// </summary>
    public double? AreaSizeSquareMeters { get; set; }
    //产品厂家是否开启公共报价开关
    public bool ProductCompanyIsPublicSelling { get; set; }
    //是否展示说明按钮
    public bool CanSell { get; set; }
    //悬浮提示的内容
    public string CanSellTootips { get; set; }
    //产品原价
    public double? DefaultFinallyPrice { get; set; }
    //产品划线价
    public double? DefaultCrossedPrice { get; set; }

    /// <summary>
    /// Nullable, so a product with no default price entry carries null rather than 0, independently
    /// of whether the nullable price values are present.
    /// </summary>
    public int? DefaultPriceID { get; set; }

    /// <summary>
    /// A date carried as text, like UpdatedOn, so comparing or sorting by date needs parsing first;
    /// sorting the raw strings works only if their format sorts lexically.
    /// </summary>
    public string PublishDate { get; set; }
    /// 说明按钮打开详情链接
    public string ProductDetailURL { get; set; }

}
public class RequestMaterailCategoryData
{
    /// <summary>
    /// A nullable long, while other product IDs here are int, so it can be left null and values
    /// beyond the int range still fit.
    /// </summary>
    public long? ProductID { get; set; }//产品ID
    public int CustomerID { get; set; } //客户端登录ID
    public int ClientOSType { get; set; } //客户端系统类型，ipad(0), iphone(1), android(2), android-phone(3)
    public int DeviceType { get; set; } //概算客户端类型
    //true==展示全部，false==不展示全部
    public bool DisplayAll { get; set; }
    public string LanguageCode { get; set; }   // zh-CN："中文", en-US："英文", ru-RU："俄语"
    //一级分类ID
    public int MaterialCategoryID { get; set; }
}
public class MaterialCategoryReponseResultData : defaultAddData
{
    public List<MaterialCategoriesData> Result { get; set; }
}

//请求
public class RequestMaterailsData
{
    public int CustomerID { get; set; } //客户端登录ID

    public int ClientOSType { get; set; } //客户端系统类型，ipad(0), iphone(1), android(2), android-phone(3)

    public int Type { get; set; } //材质类型，0代表查询材质，1代表查询材质包

    public string SearchChar { get; set; } //搜索关键字，SearchChar有内容时，代表搜索材质或材质包中包含关键字的

    public int DeviceType { get; set; } //概算客户端类型

    public int CategoryID { get; set; } //材质分类ID=-1查询所有材质，如果材质分类ID有具体数值则查询具体分类的材质

    public int PageIndex { get; set; }

    public int PageSize { get; set; }
}
//回复
public class MaterialsReponseResultData : defaultAddData
{
    public MaterialsResultData Result { get; set; }
}
//回复result
public class MaterialsResultData
{
    public int RecordCount { get; set; }
    public List<MaterialLibraryData> Materials { get; set; }
}
/// <summary>
/// All members are plain ints, so any member left unset is sent as 0.
/// </summary>
public class RequestGetGroupCategoriesData
{
    public int CustomerID { get; set; }
    public int CompanyID { get; set; }
    public int BusinessRangeType { get; set; }
    public int ClientOSType { get; set; }
    public int DeviceType { get; set; }
}
public class GetGroupCategoriesReponseResultData : defaultData
{
    public List<GetGroupCategoriesResultData> Result { get; set; }
}

/// <summary>
/// Tree node: ParentID names the parent by ID and SubGroups nests child nodes of the same type, so
/// the tree can be arbitrarily deep.
/// </summary>
public class GetGroupCategoriesResultData
{
    public int ID { get; set; }
    public int ParentID { get; set; }
    public string GroupCategoryName { get; set; }
    public int Sort { get; set; }
    /// <summary>
    /// A public field rather than an auto-property, unlike the other data members here. Because it
    /// nests the same type, a walk over the categories must recurse or keep a stack, and a null or
    /// empty SubGroups marks a leaf.
    /// </summary>
    public List<GetGroupCategoriesResultData> SubGroups;
}

//收藏组合的请求接口
public class RequestFavoriteGroupsData
{
    /// <summary>
    /// Groups and their products travel as two flat lists rather than as nested objects. A product
    /// refers to its group through the GroupGUID string, and groups relate to each other through
    /// ParentGUID and Level.
    /// </summary>
    public int CustomerID { get; set; }
    public List<RequestGroupsData> groupList { get; set; }
    public List<RequestGroupsProductsData> groupProList { get; set; }
}

public class RequestGroupsData
{
    public int ID { get; set; }
    public string GUID { get; set; }
    public string GroupRelaionGUID { get; set; }
    public string ParentGUID { get; set; }
    public int Level { get; set; }
    public string key { get; set; }
    public double angel { get; set; }
    /// <summary>
    /// coordinate, realSize and FlipStatus are strings, so their inner format is set by whatever
    /// writes and parses them; this class does no validation.
    /// </summary>
    public string coordinate { get; set; }
    public string FlipStatus { get; set; }
    public string realSize { get; set; }
    public string ImageKey { get; set; }
}

public class RequestGroupsProductsData
{
    public int ID { get; set; }
    public string GUID { get; set; }
    public string GroupGUID { get; set; }//组合的GUID
    public int productID { get; set; }
    public int categoryID { get; set; }
    public int productCompanyID { get; set; }
    public int productPriceID { get; set; }//产品型号
    public double price { get; set; }
    public string originalSize { get; set; }
    public string realSize { get; set; }
    public string coordinate { get; set; }
    public string FlipStatus { get; set; }
    public bool isPendant { get; set; }//吊灯;
    public double lightRange { get; set; }//灯光范围
    public double lightness { get; set; }//灯光亮度
    public bool isMaterial { get; set; }//材质
    public double angle { get; set; }
    public double marginFloor { get; set; }
    public bool productOverdue { get; set; }//过期产品
    public int productRootID { get; set; }//产品根ID(自定义材质)
    public string ProductDtoTextureURL { get; set; }
    public int ModelID { get; set; }//用来区分是自定义贴图还是模型贴图，已定制化信息回传客户端用来显示
    public int MakeupID { get; set; }//自定义材质时的材质ID对应自定义材质详情
    public int PriceOptionDetailID { get; set; }//报价分组明细ID
    public string PriceOptionalDetailGUID { get; set; }//报价分组明细GUID
    /// <summary>
    /// An int, while the other is* flags in this class are bools, so it is tested by comparing with
    /// a number.
    /// </summary>
    public int isUserCreate { get; set; }
    public int RelationProductID { get; set; }
}

public class FavoriteGroupsReponseResultData : defaultAddData
{
    /// <summary>
    /// Declares no Result property. Its payload is split between ActionResult, which holds Result
    /// and Message strings, and GroupRelation, which holds the GUIDs and image URL of the saved
    /// relation.
    /// </summary>
    public FavrioutAllGroupsActionResult ActionResult { get; set; }
    public FavoriteGroupsResultData GroupRelation { get; set; }
}
//收藏组合回复resut
public class FavoriteGroupsResultData
{
    public string GUID { get; set; }
    public string GroupGUID { get; set; }
    public string RelationGUID { get; set; }
    public string RelationImageUrl { get; set; }
}

public class RemoveFavoriteReponseResulteData : defaultAddData
{
    public FavrioutAllGroupsActionResult ActionResult { get; set; }
}
//收藏组合回复
public class GetFavoriteGroupsReponseResultData : defaultAddData
{
    /// <summary>
    /// The list and ActionResult are independent properties, so either may be null in a given
    /// response and each is checked before use.
    /// </summary>
    public List<FavoriteGroupsData> FavoriteGroupRelation { get; set; }
    public FavrioutAllGroupsActionResult ActionResult { get; set; }
}
//组合列表result
public class FavrioutAllGroupsActionResult
{
    /// <summary>
    /// The status arrives as a string, so it is compared as text rather than tested as a bool.
    /// </summary>
    public string Result { get; set; }
    public string Message { get; set; }
}
//组合列表
public class FavoriteGroupsData
{
    public int ID { get; set; }
    public string GUID { get; set; }
    public string ImageURL { get; set; }
    public int LoginCustomID { get; set; }
    /// <summary>
    /// isDownloaded and allProIsDownloaded are ints rather than bools, so their meaning rests on
    /// the numeric values the service sends.
    /// </summary>
    public int isDownloaded { get; set; }
    public int allProIsDownloaded { get; set; }
    public string GroupName { get; set; }
}

public class HouseLayoutSolutionRoomFavrioutRequestData
{
    ///<summary>
    ///顾问的请求数据
    ///</summary>
    public int CustomerID { get; set; }
    public string SolutionGUID { get; set; }
}
public class GetCompanyMiniLogosRequestData
{
    public int CustomerID { get; set; }
    public int ClientOSType { get; set; }
}
public class CompanyMiniLogosReponseResultData : defaultAddData
{
    public List<MiniLogosData> Result { get; set; }
}
public class MiniLogosData
{
    public int CompanyID { get; set; }
    public string LogoUrl { get; set; }
}

public class FavrioutGroupsDetailsRequestData
{
    public int CustomerID { get; set; }
    public string RelationGUID { get; set; }
    public int ClientOSType { get; set; }
}

public class FavrioutGroupsDetailReponseData : defaultAddData
{
    public FavrioutGroupsDetailReponseResultData Result { get; set; }
}
/// <summary>
/// Returns groups and group products as RequestGroupsData and RequestGroupsProductsData, the same
/// types that RequestFavoriteGroupsData sends, so sent and returned groups share one shape.
/// </summary>
public class FavrioutGroupsDetailReponseResultData
{
    public List<RequestGroupsData> FavoriteGroups { get; set; }
    public List<FavoriteGroupRelationData> FavoriteGroupRelations { get; set; }
    public List<RequestGroupsProductsData> FavoriteGroupProducts { get; set; }
    public List<ServiceResponseProductData> CoreProducts { get; set; }
}
/// <summary>
/// Has the same member names and types as FavoriteGroupsData, but it is a distinct class, so an
/// instance of one cannot be assigned to the other without copying members.
/// </summary>
public class FavoriteGroupRelationData
{
    public int ID { get; set; }
    public string GUID { get; set; }
    public string ImageURL { get; set; }
    public int LoginCustomID { get; set; }
    public int isDownloaded { get; set; }
    public int allProIsDownloaded { get; set; }
    public string GroupName { get; set; }
}
public class ScanCoreHouseLayoutDiagramReqeustData
{
    public int CustomerID { get; set; }
    public string TmpFileLocalPath { get; set; }             //客户端临时目录下FBX设计文件路径
    public int ScanType { get; set; }//扫描类型：DXF(0), Fbx(1), GLTF(2), Origin(3)
    public int ClientOSType { get; set; }            //客户端系统类型，ipad(0), iphone(1), android(2), android-phone(3)
    /// <summary>
    /// Being a double, an unset Scale is 0.0 rather than the default of 1 named in its comment, so
    /// it must be assigned explicitly to get unit scaling.
    /// </summary>
    public double Scale { get; set; }                //CAD缩放因子，默认1
    public int DeviceType { get; set; }          //概算客户端类型
}
public class ScanCoreHouseLayoutDiagramReponseData : defaultAddData
{
    public ScanCoreHouseLayoutDiagramReponseResultData Result { get; set; }
}
public class ScanCoreHouseLayoutDiagramReponseResultData
{
    public string Json { get; set; }            //解析出来的Json字符串
    /// <summary>
    /// Uses the same numbering as ScanType in the request, so the two can be compared to see which
    /// scan type was actually applied.
    /// </summary>
    public int AppliedScanType { get; set; }//扫链类型：DXF(0), Fbx(1), GLTF(2), Origin(3)
                               /// 2022/11/11 增加当扫描引擎为Aspose的时候，能够返回其解析该Json的封面图
    public string ImageUrl { get; set; }
}

public class UploadFilesReponseData : defaultAddData
{
    /// <summary>
    /// Holds one UploadFilesResultData per uploaded file. ClientFileName sits beside the server
    /// path and URL, so results can be matched to local files by name rather than by list position.
    /// </summary>
    public List<UploadFilesResultData> Result { get; set; }
}
public class UploadFilesResultData
{
    public string ClientFileName { get; set; }
    public string ServerPathInfo { get; set; }
    public string FileUrl { get; set; }//返回的文件地址
}
public class IdentifyLayoutDwgToDxfReponseData : defaultAddData
{
    public IdentifyLayoutDwgToDxfResultData Result { get; set; }
}
public class IdentifyLayoutDwgToDxfResultData
{
    public string dxfFileURL { get; set; }
}
public class UpdateCustomeIdentityTypeRequetData
{
    ///<summary>
    ///设计师/客户身份类型请求实体
    ///</summary>
    public int CustomerID { get; set; }
    /// <summary>
    /// Nullable, so the request can carry no identity type at all; a plain int would send 0
    /// instead.
    /// </summary>
    public int? IdentityType { get; set; }
}

public class UpdateIdentityAddress
{
    ///<summary>
    ///设计师/客户身份类型请求实体
    ///</summary>
    public int CustomerID { get; set; }
    public string CustomerAddressDetail { get; set; }
}
public class UpdateIdentityName
{
    ///<summary>
    ///修改客户姓名
    ///</summary>
    public int CustomerID { get; set; }
    public string CustomerBasicInfoName { get; set; }
}
public class RenderHousePanoramaRequestData
{
    public int CustomerID { get; set; }
    public string SolutionGUID { get; set; }
    public string RoomGUID { get; set; }
    public string ImageGUID { get; set; }
    public string ImageURL { get; set; }
    public int ClientOSType { get; set; }
}
public class RenderHousePanoramaReponseData : defaultAddData
{
    public string Result { get; set; }
}
///--------拿到生成全景图上传响应的全景漫游链接----标记
public class GenerateKrPanoNavUrlRequestData
{
    ///<summary>
    ///生成全景图上传链接的请求实体类
    ///</summary>
    public string PanoNavStyle { get; set; }
    public string PanoNavName { get; set; }
    public int CustomerID { get; set; }
    public string SolutionGUID { get; set; }
    /// <summary>
    /// Each PanoImagesList entry pairs a small image URL and a room type name with a CloudRenderID,
    /// and entries are serialized in list order.
    /// </summary>
    public List<PanoImagesList> PanoImages { get; set; }
    public string FrontCoverImageUrl { get; set; }
    /// <summary>
    /// A plain int, so leaving it unset sends 0.
    /// </summary>
    public int BackGroundMusicID { get; set; }
}
public class PanoImagesList
{
    public string SmallImageUrl { get; set; }
    public string RoomTypeName { get; set; }
    public int CloudRenderID { get; set; }
}
public class GenerateKrPanoNavUrlResultData : defaultData
{
    public string Result { get; set; }
}
/// <summary>
/// Its two bool flags share names with WallAllethicMap and FurnitureDimensionMap in
/// CAD_ExporttData.
/// </summary>
public class CAD_RequestData
{
    public bool WallAllethicMap { get; set; }
    public bool FurnitureDimensionMap { get; set; }
    public string Format { get; set; }
    public string Email { get; set; }
}

///<summary>
///漫游CAD接口传值类
///</summary>

// 发出的数据(使用Json传递到服务器)
public class ExportCADRequestData
{
    public int CustomerID { get; set; } 
    public string SolutionGUID { get; set; }            
    public string EmailAddress { get; set; }            //导出文件是否要发送到邮箱  
    public int ClientOSType { get; set; }            //客户端系统类型，ipad(0), iphone(1), android(2), android-phone(3)
    public int DeviceType { get; set; }          //概算客户端类型
    public string Format { get; set; }   //导出文件格式(Dwg,Dxf)
    /// <summary>
    /// The solution travels as a JSON string inside the JSON body, so serializing this request
    /// escapes its quotes again, and the receiver must parse it a second time to get objects.
    /// </summary>
    public string SolutionJsonContent { get; set; }  //json数据
}
public class ExportCADResponseData : defaultData
{
    public int Result { get; set; }
}
public class ExportCADUnityCallStatus
{
    public bool status { get; set; } //true表示成功，false表示错误
    public string ErrorMessage { get; set; } //错误信息描述，当status == false的时候才有效
}
//导出CAD传参数类
public class CAD_ExporttData
{
    /// <summary>
    /// An int, unlike the double Scale on ScanCoreHouseLayoutDiagramReqeustData, so only
    /// whole-number ratios fit here.
    /// </summary>
    public int Scale { get; set; }//导出比例参数
    public double infoPointX { get; set; }
    public double infoPointY { get; set; }
    public double houseMaxLength { get; set; }//房子最大边框长度
    public double houseMaxWidth { get; set; }//房子最大边框宽度
    public bool WallAllethicMap { get; set; }//墙体轴线
    public bool FurnitureDimensionMap { get; set; }//家具标注
    public List<CAD_LineData> WallLineList { get; set; }//墙体集合
    /// <summary>
    /// Groups dimension lines under string keys. A Dictionary allows each key once, so more lines
    /// for an existing key are appended to that key's list; calling Add again with the same key
    /// throws ArgumentException.
    /// </summary>
    public Dictionary<string,List<CAD_LineData>> CommentsLineList { get; set; }//标注集合
    public List<CAD_LineData> CommentsLineInRoomList { get; set; }//房间内的标注集合
    public List<CAD_DoorWinHole> DoorWinHoleList { get; set; }//门窗洞集合
    public List<CAD_Product> ProductsList { get; set; }//产品集合
    public List<CAD_RoomInfo> RoominfoList { get; set; }//房间信息
}
//线
public class CAD_LineData
{
    /// <summary>
    /// The center is stored beside the endpoints rather than derived from them, so whoever fills it
    /// keeps the three consistent; for example, start (0, 0) and end (4, 2) give center (2, 1).
    /// </summary>
    public double StartPointX { get; set; }//线头坐标
    public double StartPointY { get; set; }
    public double EndPointX { get; set; }//线尾坐标
    public double EndPointY { get; set; }
    public double CenterPointX { get; set; }//线的中心坐标
    public double CenterPointY { get; set; }
}
//门窗洞
public class CAD_DoorWinHole
{
    public double PointX { get; set; }//插入点坐标
    public double PointY { get; set; }
    public double StartPointX { get; set; }//起始点坐标
    public double StartPointY { get; set; }
    public double EndPointX { get; set; }//线尾坐标
    public double EndPointY { get; set; }
    public double Length { get; set; }//长度
    public double Width { get; set; }//深度
    public double Height { get; set; }//高度
    public double FloorHeight { get; set; }//地面高
    public double CeilHeight { get; set; }//天花高
    public double MirrorX { get; set; }//x轴镜像
    public double MirrorZ { get; set; }//z轴镜像
    public double Angle { get; set; }//旋转角度
    public CAD_DoorWinHoleType Type { get; set; }//门窗洞类型
    public bool isOutWall { get; set; }//是否是外墙洞
}
//产品
public class CAD_Product
{
    public double PointX { get; set; }//插入点坐标
    public double PointY { get; set; }
    /// <summary>
    /// Line1 and Line2 each store begin, end and center coordinates, and as with CAD_LineData the
    /// center is kept in step by whoever fills them.
    /// </summary>
    public double Line1BeginX { get; set; }//柜子结构线线头坐标
    public double Line1BeginY { get; set; }
    public double Line1EndX { get; set; }//柜子结构线线尾坐标
    public double Line1EndY { get; set; }
    public double Line1CenterX { get; set; }//柜子结构线中点坐标
    public double Line1CenterY { get; set; }
    public double Line2BeginX { get; set; }//墙体生成线线头坐标
    public double Line2BeginY { get; set; }
    public double Line2EndX { get; set; }//墙体生成线线尾坐标
    public double Line2EndY { get; set; }
    public double Line2CenterX { get; set; }//墙体生成线中点坐标
    public double Line2CenterY { get; set; }

    public double Length { get; set; }//产品长度
    public double Width { get; set; }//产品宽度
    public double Height { get; set; }//产品高度

    public double defLength { get; set; }//默认长度
    public double defWidth { get; set; }//默认宽度

    public double MirrorX { get; set; }//X轴镜向
    public double MirrorZ { get; set; }//Z轴镜向
    public double Angle { get; set; }//旋转角度
    /// <summary>
    /// A string, while product IDs elsewhere here are int or long?, so moving an ID between these
    /// classes needs formatting or parsing, and parsing fails on non-numeric text.
    /// </summary>
    public string ProductID { get; set; }//产品ID
    public string textureID { get; set; }//材质ID
    public bool isMiniPro { get; set; }//特殊组件标识
    public bool isPillars { get; set; }//柱子标识
    public int categoryID { get; set; }//产品品类
    public bool isShiPin { get; set; }//视频标识
}
//房间
public class CAD_RoomInfo
{
    public double PointX { get; set; }//X坐标
    public double PointY { get; set; }//Y坐标
    public double Area { get; set; }//面积
    public string Name { get; set; }//房间名称
    /// <summary>
    /// An int next to a double Area, so a perimeter computed as a double must be converted; an
    /// explicit (int) cast truncates toward zero, turning 12.9 into 12.
    /// </summary>
    public int Circumference { get; set; }//周长
}
#region 获取CAD图片数据类
//发出的数据(使用JSon传送到服务器)
public class GetCADImageRequestData
{
    public int CustomerID { get; set; }                          //客户端登录ID
    public List<int> ExportDWGIDs { get; set; }                  //需要查询的语音识别DWG导出日志ID集合
    public int ClientOSType { get; set; }                        //客户端系统类型，ipad(0), iphone(1), android(2), android-phone(3)
    public int DeviceType { get; set; }                          //概算客户端类型
}

//服务器回复数据
public class GetCADImageResponseData : defaultData
{
    public List<GetCADImageResponseResult> Result { get; set; }
}
public class GetCADImageResponseResult
{
    public int ID { get; set; }                                  //DWG导出日志ID
    public int status { get; set; }                              //状态：1启动中，2启动失败，3转换速度60%，4转换速度89%，5转换速度98%，6转换结束
    public string ExportImageUrl { get; set; }                   //DWG转换成的大图URL
    public string ExportSmallImageUrl { get; set; }              //DWG转换成的小图URL
    public string CreatedOn { get; set; }                        //DWG创建时间
    public string ErrorMessage { get; set; }                     //转图错误日志
    public string EmailSentErrorMessage { get; set; }            //邮件发送错误日志
}
#endregion
#region 获取DWG，DXF，PDF的下载地址
public class GetURLsForDwgGeneratedRequestData
{
    public int CustomerID { get; set; }                          //客户端登录ID
    /// <summary>
    /// DwgID appears in the request and in each result, so a result can be matched to the DWG
    /// export it describes.
    /// </summary>
    public int DwgID { get; set; }                               //DWG导出日志ID
    public int ClientOSType { get; set; }                        //客户端系统类型，ipad(0), iphone(1), android(2), android-phone(3)
    public int DeviceType { get; set; }                          //概算客户端类型
}
public class GetURLsForDwgGeneratedResponseData : defaultData
{
    public List<GetURLsForDwgGeneratedResultData> Result { get; set; }
}
public class GetURLsForDwgGeneratedResultData
{
    public int CustomerID { get; set; }
    public int DwgID { get; set; }
    public string SmallImageDownloadURL { get; set; }            //小图下载地址(如果不存在则返回""空字符串)
    public string ImageDownloadURL { get; set; }                 //大图下载地址(如果不存在则返回""空字符串)
    public string DwgDownloadURL { get; set; }                   //dwg下载地址(如果不存在则返回""空字符串)
    public string PDFDownloadURL { get; set; }                   //pdf下载地址(如果不存在则返回""空字符串)
}
#endregion
#region 椅子阵列
/// <summary>
/// Holds min and max pairs for the arc and circle settings next to a ChairArrayMessage in msg,
/// whose ArcNum, ArcSpace, ArcRadian, CirNum, CirSpace and CirDiam carry matching names; this class
/// itself does not keep values inside the ranges.
/// </summary>
public class ChairArrayRangeMessage
{
    ///<summary>
    ///椅子阵列-组圆圈事务范围数据集
    ///</summary>
    public bool SetCircle { get; set; }
    
    public int ArcNumMin { get; set; }                                               //弧度-数量最小值
    public int ArcNumMax { get; set; }                                               //弧度-数量最大值
    public int ArcSpaceMin { get; set; }                                               //弧度-间距最小值
    public int ArcSpaceMax { get; set; }                                               //弧度-间距最大值
    public int ArcRadianMin { get; set; }                                               //弧度-弧度最小值
    public int ArcRadianMax { get; set; }                                               //弧度-弧度最大值

    public int CircleNumMin { get; set; }                                               //直径-数量最小值
    public int CircleNumMax { get; set; }                                               //直径-数量最大值
    public int CircleSpaceMin { get; set; }                                               //直径-间距最小值
    public int CircleSpaceMax { get; set; }                                               //直径-间距最大值
    public int CircleDiamMin { get; set; }                                               //直径-直径最小值
    public int CircleDiamMax { get; set; }                                               //直径-直径最大值
    /// <summary>
    /// A reference to one message, so copying a ChairArrayRangeMessage by assignment shares the
    /// same msg object; msg.Clone() gives an independent copy.
    /// </summary>
    public ChairArrayMessage msg { get; set; }
}
/// <summary>
/// Chair array settings for one node, identified by ChairArrayNodeGUID. Clone returns a copy whose
/// later changes do not reach the original.
/// </summary>
public class ChairArrayMessage
{
    ///<summary>
    ///椅子阵列-组圆圈事务数据集
    ///</summary>
    public ChairArrayMessage Clone()
    {
        // MemberwiseClone copies each member as is. Every member here is a string, bool or int,
        // and strings are immutable, so setting properties on the clone never changes the
        // original.
        return (ChairArrayMessage)this.MemberwiseClone();
    }
    public string ChairArrayNodeGUID { get; set; }                                               //节点guid
    public bool IsGroup { get; set; }                                                            //是否组

    public string coordinate { get; set; }                                                       //arrayGo①坐标

    public string Rotation { get; set; }                                                            //arrayGo①角度

    public string Direction { get; set; }                                                       //中心点①坐标

    public string FlipStatus { get; set; }                                                            //翻转的时候，才用。旋转的时候为null

    public bool IsArc { get; set; }                                                                   //当前的select椅子①是否在弧度上                                                // 单上弧并编辑项已交互

    public int ArcNum { get; set; }                                                                   //弧度-数量                                                // 单上弧并编辑项已交互，放开为最大值
    public int ArcSpace { get; set; }                                                                //弧度-间距                                                // 单上弧并编辑项已交互
    public int ArcRadian { get; set; }                                                                //弧度-弧度①数值                                                // 单上弧并编辑项已交互

    public bool OpenCirDiam { get; set; }                                                            //组成圆圈按钮-①                                                // 组圆打钩并编辑项已交互

    /// <summary>
    /// Left unset it is 0, which matches neither of the two codes, 1 or 2.
    /// </summary>
    public int ChangeCirType { get; set; }                                                           //编辑框类型类型：直径圈=1；弧度=2                                            // 1代表编辑文本框类型类型：直径圈；2.弧度

    public int CirNum { get; set; }                                                                    //直径-数量                                                                                          // 组圆圈并编辑项已交互，放开为最大值
    public int CirSpace { get; set; }                                                                 //直径-间距                                                // 组圆圈并编辑项已交互
    public int CirDiam { get; set; }                                                                  //直径-直径                                                // 组圆圈并编辑项已交互
}
#endregion
#region 获取产品列表
public class GetProductSalePriceDetailsRequestData
{
    ///<summary>
    ///获取套装产品报价列表
    ///</summary>
    public int CustomerID { get; set; }
    /// <summary>
    /// One entry per price ID to look up, and each result row carries its PriceID back, so rows can
    /// be matched to the requested IDs.
    /// </summary>
    public List<int> ProductPriceIDs { get; set; }
    public int ClientOSType { get; set; }
}

public class GetProductSalePriceDetailsResponseData : defaultData
{
    public List<GetProductSalePriceDetailsResultData> Result { get; set; }
}
public class GetProductSalePriceDetailsResultData
{
    public string ProductName { get; set; }
    public string Unit { get; set; }
    public string MaterialDescription { get; set; }
    public int PriceID { get; set; }
    public int ProductID { get; set; }
    /// <summary>
    /// A non-nullable double, unlike DefaultFinallyPrice on ProductSummariesData, so a price that
    /// is absent reads as 0.
    /// </summary>
    public double FinallyPrice { get; set; }
    public int StockCount { get; set; }
    public bool CanSellStockCount { get; set; }
    public string CanSellTootip { get; set; }
    public bool CanModifyPrice { get; set; }
}
#endregion
#region 客户端日志上传

public class IsLogEnabledRequest
{
    public int CustomerID { get; set; } //客户端登录ID
    public int ClientType { get; set; }
}

public class IsLogEnabledResultData:defaultData
{
    /// <summary>
    /// A plain bool, so a response without it reads as false.
    /// </summary>
    public bool Result { get; set; }
}

public class SendLogToServerRequest
{
    public int CustomerID { get; set; } //客户端登录ID
    public int ClientType { get; set; } //客户端系统类型，ipad(0), iphone(1), android(2), android-phone(3)
    public string MethodName { get; set; }
    /// <summary>
    /// The seven DateTime members, from CallerStartTime to CallerEndTime, hold the times of one
    /// call. CreateRequest sets all of them at creation so none is left at DateTime.MinValue.
    /// </summary>
    public DateTime CallerStartTime { get; set; }
    public DateTime StartTime { get; set; }
    public DateTime CheckOne { get; set; }
    public DateTime CheckTwo { get; set; }
    public DateTime CheckThree { get; set; }
    public DateTime EndTime { get; set; }
    public DateTime CallerEndTime { get; set; }
    public string Parameters { get; set; }
    public string DeviceInfo { get; set; }
    public string VersionInfo { get; set; }
    /// <summary>
    /// Marked internal static, so only code in the same assembly can call it. It sets MethodName
    /// from name and leaves the IDs at 0 and the remaining strings null.
    /// </summary>
    static internal SendLogToServerRequest CreateRequest(string name)
    {
        // DateTime.Now is read once per property in initializer order, so the seven values can
        // differ by small amounts rather than being one identical instant.
        return new SendLogToServerRequest()
        {
            MethodName = name,
            CallerStartTime = DateTime.Now,
            StartTime = DateTime.Now,
            CheckOne = DateTime.Now,
            CheckTwo = DateTime.Now,
            CheckThree = DateTime.Now,
            EndTime = DateTime.Now,
            CallerEndTime = DateTime.Now,
        };
    }
}
/// <summary>
/// A plain bool, as in IsLogEnabledResultData, so a response without it reads as false.
/// </summary>
public class SendLogToServerResultData : defaultData
{
    public bool Result { get; set; }
}

#endregion
