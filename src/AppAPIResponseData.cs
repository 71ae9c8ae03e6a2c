/*
 * Plain data shapes for the requests the app sends to its account, solution, client and menu
 * endpoints and for the replies it gets back; none of the classes contain logic. Response wrappers
 * derive from defaultData, so they carry the success flag, error text and trace, and most of them
 * add a Result property holding the payload. Requests are mostly flat objects keyed by device
 * type, device ID and app ID. The solution save request is the exception: it nests rooms, images,
 * products and AI rooms in lists.
 */
using System.Collections.Generic;

//基类
public class defaultData
{
    //0 失败  1成功
    public bool IsOperationSuccess { get; set; }
    //错误信息
    public string ErrorMessage { get; set; }
    //解释
    public string Trace { get; set; }

    /// <summary>
    /// Every response type that derives from this class carries this value next to the status
    /// fields. It is a plain string, not a typed object.
    /// </summary>
    public string userInfoStr { get; set; }

}

/// <summary>
/// 注册，登录返回的json数据格式
/// </summary>
public class defaultAddData : defaultData
{
    /// <summary>
    /// Adds an error code on top of defaultData's fields. In this file only the SMS
    /// verification-code reply derives from it; the other replies use defaultData directly.
    /// </summary>
    public string ErrorCode { get; set; }
}


/// <summary>
/// Client descriptors held as two plain ints; no enum is attached to either value here.
/// </summary>
public class defaultRequestData
{
    public int ClientOSType { get; set; }
    public int DeviceType { get; set; }
}



/// <summary>
/// Upload list result: a list of image records plus an ActionResult object of the category-config
/// type.
/// </summary>
public class GetCustomerUploadData
{
    public List<GetCustomerUploadImageData> UserImages { get; set; }

    public CategoryConfigResponseDataActionResult ActionResult { get; set; }
}

/// <summary>
/// One uploaded image. Width and height are doubles, CreateOn is kept as text rather than a
/// DateTime, and CategoryID is a string even though ID is an int.
/// </summary>
public class GetCustomerUploadImageData
{
    public int ID { get; set; }

    public string GUID { get; set; }

    public string DownloadUrl { get; set; }

    public double DefaultWidth { get; set; }

    public double DefaultHeight { get; set; }

    public string CreateOn { get; set; }

    public string CategoryID { get; set; }

    public string Style { get; set; }

    public string DownloadUrlThumb { get; set; }

    public string Name { get; set; }
}





/// <summary>
/// Shares DeviceID, DeviceType and AppID with DeviceAutoLoginRequestData; the phone number and
/// verification code are what this request adds.
/// </summary>
public class PersonalLoginRequestData
{
    //注册的手机号
    public string PhoneNumber { get; set; }
    //验证码
    public string VerifyCode { get; set; }
    //这个参数设备用得着，用来第二次的自动登录
    public string DeviceID { get; set; }

    //设备类型
    public int DeviceType { get; set; }
    //生产ID
    public int AppID { get; set; }
}

/// <summary>
/// Login here and registration (PersonalRegisterResponseData) both return the same
/// DeviceAutoLoginResponseResultData payload.
/// </summary>
public class PersonalLoginResponseData : defaultData
{
    public DeviceAutoLoginResponseResultData Result { get; set; }
}
/// <summary>
/// Registration request. Unlike the login request, it carries CompanyID and an invitation code
/// instead of AppID.
/// </summary>
public class PersonalRegisterRequestData
{
    //注册的手机号
    public string PhoneNumber { get; set; }
    //验证码
    public string VerifyCode { get; set; }
    //邀请码
    public string InventationCode { get; set; }
    //这个参数设备用得着，用来第二次的自动登录
    public string DeviceID { get; set; }
    //设备类型
    public int DeviceType { get; set; }
    //公司编号
    public int CompanyID { get; set; }
}

/// <summary>
/// Auto-login sends no phone number or code: the device is identified only by DeviceType, DeviceID
/// and AppID.
/// </summary>
public class DeviceAutoLoginRequestData
{
    //设备类型
    public int DeviceType { get; set; }
    //设备id
    public string DeviceID { get; set; }
    //生产id
    public int AppID { get; set; }
}



/// <summary>
/// Root of the solution save request. OSType and DeviceType are nullable properties, so they can be
/// left unset. The rest are public fields, which default to 0, null or false when not assigned.
/// </summary>
public class SaveHouseSolutionRequestData
{
    //额外操作设备类型
    public int? OSType { get; set; }

    //设备类型
    public int? DeviceType { get; set; }

    //提供者类型
    public int ProviderType;
    //描述信息
    public string Description;
    //渲染范围类型
    public int SolutionRangeType;
    public string Name;
    /// 标识一个解决方案，修改或者分享使用。
    public int SolutionLayoutType;
    public int DecorationStyle;
    public string GUID;

    //1.0家装客户端CAD文件
    public string CADJsonFileKey;
    public int CutomerID;
    //解决方案权限类型
    public int Authority;
    //解决方案介绍
    public string Introduction;
    /// <summary>
    /// Each room carries its own product groups, images, texture replacements and product lines.
    /// The Images list below belongs to the solution as a whole and is separate from each room's
    /// Images.
    /// </summary>
    public List<SaveRoomRequestRoomsData> Rooms;
    public string JsonFileKey;
    public List<SaveRoomRequesImagesData> Images;

    //人工智能出图
    public List<SaveRoomRequestAIRoomsData> AIRooms;

    //解决方案和客户关系的标志符号
    public string SolutionUserGUID;
    //意向状态/枚举
    public int IntentStatus;

    //承载商的版本号
    public int ProviderVersion;
    //解决方案上传类型
    public int SolutionUploadType;

    //保存客户关系使用的
    public ClientsResponseData SolutionUser;
}
//解决方案图片
public class SaveRoomRequesImagesData
{
    //图片类型
    public int CloudRenderID { get; set; }
    //渲染进度
    public int CloudRenderProgress;
    //GUID标志
    public string GUID;
    //FileKey
    public string ImageFileKey;
    //图片Url
    public string ImageUrl;
    //是否主图
    public bool IsMainImage;
    //FileKey
    public string SmallImageFileKey;
    //图片Url
    public string SmallImageUrl;
    //Type
    public int Type;
}


/// <summary>
/// One room inside a save request; it reuses SaveRoomRequesImagesData for its pictures, like the
/// solution level does.
/// </summary>
public class SaveRoomRequestRoomsData
{
    //风格类型
    public int StyleID;

    //房间类型
    public int RoomType;


    public List<SaveRoomRequestProductGroupsData> ProductGroups;
    //产品图片
    public List<SaveRoomRequesImagesData> Images;
    //替换的纹理
    public List<SaveRoomRequesTextrueResultData> UploadTextureColorsReplacementResults;

    //产品集合
    public List<SaveRoomRequestProductsData> Products;

    public string Name;
    public string GUID;

    public string JsonFileKey;

    //将产品集合的主键合拼成字符串形式，用‘，’分割
    public string ProductIDs { get; set; }
}
//产品组合
public class SaveRoomRequestProductGroupsData
{
    public string GUID;
    public string GroupImageFileKey;

    //分组json文件key
    public string GroupJsonFileKey;
}

/// <summary>
/// One product line in a room. PriceID is nullable, so a line can be sent without it, while
/// ProductID and Count default to 0 if unset.
/// </summary>
public class SaveRoomRequestProductsData
{
    public int Count;

    public string GUID;
    public int? PriceID;
    public int ProductID;
}


/// <summary>
/// Texture replacement for the targets named in TargetGUIDs; that field is a single string, not a
/// list.
/// </summary>
public class SaveRoomRequesTextrueResultData
{
    public string GUID;
    public string TargetGUIDs;
    public int TextureID;
}


/// <summary>
/// AI-generated room image. Unlike SaveRoomRequestRoomsData, its Products is a plain list of ints
/// rather than product line objects.
/// </summary>
public class SaveRoomRequestAIRoomsData
{
    public string GUID;
    public int StyleID;
    public int RoomType;
    public List<int> Products;
    //原图
    public string ImageFileKey;
    //缩略图
    public string SmallImageFileKey;
}

/// <summary>
/// Save reply. Result returns the solution ID, key-to-URL pairs for uploaded files, and the
/// solution-user record with its ID and GUID.
/// </summary>
public class SaveRoomSolutionResponseData : defaultData
{
    public SaveRoomSolutionResponseResultData Result { get; set; }
}
public class SaveRoomSolutionResponseResultData
{
    public List<SaveRoomSolutionFileUrlsData> UploadedFileUrls { get; set; }
    public SaveRoomSolutionUserData SolutionUser { get; set; }
    public int SolutionID { get; set; }
}
public class SaveRoomSolutionFileUrlsData
{

    public string Key { get; set; }

    public string Url { get; set; }
}

public class SaveRoomSolutionUserData
{
    public int SolutionUserID { get; set; }

    public string GUID { get; set; }
}

public class PersonalRegisterResponseData : defaultData
{
    public DeviceAutoLoginResponseResultData Result { get; set; }
}

/// <summary>
/// One page of clients. RecordCount is a separate number from Items, so it need not equal
/// Items.Count.
/// </summary>
public class GetCustomerClientsResponseData
{
    public int RecordCount { get; set; }
    public List<ClientsResponseData> Items { get; set; }
}
public class GetCustomerClientsData : defaultData
{

    public GetCustomerClientsResponseData Result { get; set; }
}
/// <summary>
/// One client record, used both in client lists and as SaveHouseSolutionRequestData.SolutionUser.
/// HouseAreaSquareMeter is nullable, and the reminder and created/updated times are kept as
/// strings.
/// </summary>
public class ClientsResponseData
{
    public int ID { get; set; }
    public string Name { get; set; }
    public string GUID { get; set; }
    public string Category { get; set; }
    public string HouseName { get; set; }
    public string HouseAddress { get; set; }
    public string HouseType { get; set; }
    public int? HouseAreaSquareMeter { get; set; }
    public string WeiXin { get; set; }
    public string PhoneNumber { get; set; }
    public string ReminderTime { get; set; }
    public string ReminderContent { get; set; }
    public string CreatedOn { get; set; }
    public string UpdatedOn { get; set; }
    public string Country { get; set; }
    public string Provience { get; set; }
    public string City { get; set; }
    public string ContactName { get; set; }
    public string PartnerCode { get; set; }

    public int CustomerID { get; set; }
}
/// <summary>
/// 客户请求
/// </summary>
public class ClientsRequestData
{
    /// <summary>
    /// CustomerID selects whose clients are listed, PageSize and PageIndex choose the page, and
    /// ClientGUID narrows the request to one client record.
    /// </summary>
    public int CustomerID { get; set; }
    public string Key { get; set; }
    public int PageSize { get; set; }
    public int PageIndex { get; set; }
    public int ClientOSType { get; set; }

    public string ClientGUID { get; set; }
}


/// <summary>
/// Filter options for a menu. Result is a public field here, while most other replies expose it as
/// a property.
/// </summary>
public class GetFilterDataResponseData : defaultData
{
    public ClientMeunFilterData Result;
}


public class GetClientMeunMateResponseData : defaultData
{
    public List<ClientMeunData> Result;
}

/// <summary>
/// Menu node. SubMenus and SubCategorys hold children of the same type, so menus form a tree of any
/// depth, with Level and Sequence carried on each node.
/// </summary>
public class ClientMeunData
{
    public int ID { get; set; }
    public string Title { get; set; }
    public int TitleDisplayType { get; set; }
    public string TitleImageUrl { get; set; }
    public string TitleSelectedImageUrl { get; set; }
    public bool IsForZXQ { get; set; }
    //是否显示厂家过滤，true显示，false不显示
    public bool IsShowFactoryFilter { get; set; }
   
    /// <summary>
    /// 分类范围，1：城市（默认）；2：全国
    /// </summary>
    public int Scope { get; set; }

    /// <summary>
    /// 1：返回子菜单菜单（默认），2：返回子分类
    /// </summary>
    public int Type { get; set; }
    public int ProcessType { get; set; }
    public int Level { get; set; }
    public int Sequence { get; set; }
    public List<ClientMeunData> SubMenus { get; set; }
    public List<ClientMeunData> SubCategorys { get; set; }


}
public class ClientMeunFilterData
{
    /// <summary>
    /// 菜单下面所有产品的品牌
    /// </summary>
    public List<string> BrandNames;
    /// <summary>
    /// 材质过滤
    /// </summary>
    public List<string> Materials;
    /// <summary>
    /// 档次标签，这里当做功能来使用
    /// </summary>
    public List<string> ProductTags;
    /// <summary>
    /// 菜单下面的款式
    /// </summary>
    public List<string> Styles;
    /// <summary>
    /// 品牌排序
    /// </summary>
    public List<ClientMeunFilterBrandSequencesData> BrandSequences;
    /// <summary>
    /// 价格范围
    /// </summary>
    public List<ClientMeunFilterPriceRangesData> PriceRanges;
    /// <summary>
    /// 产品扩展属性值,类型枚举无提供
    /// </summary>
    public List<ClientMeunFilterProductExtraData> ProductExtraData;

    /// <summary>
    /// 可过滤的品牌及系列
    /// </summary>
    public List<ClientMeunFilterBrandAndSeriesData> BrandSeries;

}


public class ClientMeunFilterBrandSequencesData
{
    public string Name { get; set; }
    public int Sequence { get; set; }
}

/// <summary>
/// Either price bound may be null. Description is display text supplied with the range.
/// </summary>
public class ClientMeunFilterPriceRangesData
{
    public string Description { get; set; }
    public double? FromPrice { get; set; }
    public double? ToPrice { get; set; }
}

public class ClientMeunFilterProductExtraData
{
    public int ConfID { get; set; }
    public string ConfDescription { get; set; }
    public string Value { get; set; }
}
/// <summary>
/// Brand with its series nested in Series; both brand and series carry their own Sequence for
/// ordering.
/// </summary>
public class ClientMeunFilterBrandAndSeriesData
{
    public int ID { get; set; }
    public string Name { get; set; }
    public int Sequence { get; set; }
    public List<ClientMeunFilterSeriesData> Series { get; set; }
}
public class ClientMeunFilterSeriesData
{
    public int ID { get; set; }
    public string Name { get; set; }
    public int Sequence { get; set; }
}

public class PersonVerifyCodeRequestData
{
    //手机号
    public string MobilePhoneNumber { get; set; }
    //生产ID
    public int AppID { get; set; }
}

/// <summary>
/// Verification-code payload; the SMS send reply reuses it as its Result.
/// </summary>
public class PersonVerifyCodeResponseResultData
{
    //是否是虚拟的验证码
    public bool IsFake { get; set; }
    //验证码
    public string VerificationCode { get; set; }
}

public class PersonVerifyCodeResponseData : defaultData
{
    public PersonVerifyCodeResponseResultData Result { get; set; }
}

/// <summary>
/// Device registration. It has the same fields as PersonalRegisterRequestData, except that AppID
/// takes the place of CompanyID.
/// </summary>
public class DeviceRegisterRequestData
{
    //生产ID
    public int AppID { get; set; }
    //手机号码
    public string PhoneNumber { get; set; }
    //验证码
    public string VerifyCode { get; set; }
    //邀请码
    public string InventationCode { get; set; }
    //设备ID
    public string DeviceID { get; set; }
    //设备类型
    public int DeviceType { get; set; }
}


/// <summary>
/// 个人短信验证码请求
/// </summary>
public class DeviceSendPhoneVerifyCodeRequestData
{
    //要发送的手机号
    public string PhoneNumber { get; set; }
    //业务类型识别码(例如：套餐到期提醒)
    public string BusinessCaseCode { get; set; }
    //生产 ID
    public int AppID { get; set; }
    //类型
    public int DeviceType { get; set; }
    //客户端操作系统
    public int ClientOSType { get; set; }
    //设备ID
    public string DeviceID { get; set; }
    //IP地址
    public string IPAddress { get; set; }
}
/// <summary>
/// Derives from defaultAddData, so besides the common status fields this reply also carries
/// ErrorCode.
/// </summary>
public class DeviceSendPhoneVerifyCodeReposneData : defaultAddData
{
    public PersonVerifyCodeResponseResultData Result { get; set; }
}
//装修apk退出登录请求
public class DeviceLogoffReqestData
{
    /// <summary>
    /// Logoff identifies the device with the same three fields as the auto-login request.
    /// </summary>
    public int DeviceType { get; set; }
    public string DeviceID { get; set; }
    public int AppID { get; set; }
}
