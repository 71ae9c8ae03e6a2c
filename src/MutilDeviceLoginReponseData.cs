using UnityEngine;

/// <summary>
/// Login response wrapper; Result holds the account and company profile.
/// </summary>
public class MutilDeviceLoginReponseData : defaultAddData {
    public MutilDeviceLoginReponseResultData Result { get; set; }

}

/// <summary>
/// Profile returned after login; the nullable fields below may be absent in the response.
/// </summary>
public class MutilDeviceLoginReponseResultData {
    public int ID { get; set; } //客户ID，客户代表一个独立帐号
    public string Username { get; set; } // 用户名
    public string AddressDetail { get; set; } // 详细地址
    public string ImageUrl { get; set; } // 头像URL 可以根据FileSytem的URL生成客户端MD5的映射
    /// <summary>
    /// Nullable, so null means no role was returned; check for null before comparing it with a role
    /// value.
    /// </summary>
    public int? IdentityType { get; set; } // 角色：0=系统管理员, 1=公司管理员, 2=业务员
    public string NickName { get; set; } // 昵称/标题
    public string PhoneNumber { get; set; } // 手机号码
    public string LicenseCode { get; set; } // 远征车载所需 許可證 Code
    public string LicenseExpireDate { get; set; }
    public int CompanyID { get; set; } // 所在公司编码 结合(FileSystem 接口设计)IClientFileSystem的定位
    public string CompanyName { get; set; } // 公司名称
    public int CompanyType { get; set; } // 公司类型
    public string CompanyIntroduction { get; set; } // 公司介绍
    public string CompanyLogo { get; set; } // 公司Logo
    public string CompanyIpadLogoUrl { get; set; } // 公司PadLogo(1163首页LOGO,介绍视频图片)
    public bool IsCompanyIntroductionEnabled { get; set; } // 是否开通公司介绍(1163狙击镜)
    public string CompanyIntroductioinTitle { get; set; } // 公司介绍Title(1163狙击镜)
    public bool IsEnableMinSalePriceDiscount { get; set; } // 是否是使用全公司统一折扣(是否开启价格设置)
    /// <summary>
    /// Company-wide discount; only meaningful when IsEnableMinSalePriceDiscount is true, and it may
    /// be null.
    /// </summary>
    public double? MinSalePriceDiscount { get; set; } // 企业统一折扣
    public string PartnerCode { get; set; } // 代理商客服编号
    public string DistributorCompanyName { get; set; } // 代理商公司名称
    public bool IsProductModelQCTester { get; set; } // 是否模型质检人员
    /// <summary>
    /// Kept as a string rather than a date; parse it before comparing, or use
    /// IsYZAppMemberShipExpired.
    /// </summary>
    public string YZAppMemberShipExpiredOn { get; set; } // 余之智能辅助有限权限角色到期时间
    public bool IsYZAppMemberShipExpired { get; set; } // 是否余之智能辅助角色到期
    public int CustomerCurrentRangeType { get; set; } // 当前企业最高支持方案类型
    public bool DisplayLogoOnBrochure { get; set; } // 是否在折页中展示Logo
    public bool DisplayLogoOnDesign { get; set; } // 是否在设计方案中展示Logo
    public bool DisplayLogoOnQuotation { get; set; } // 是否在报价单中展示Logo
    /// <summary>
    /// Starts lowercase, unlike its neighbours; keep the name as it is so it still matches the
    /// response field.
    /// </summary>
    public bool dontDisplayProductPrice { get; set; } // 隐藏所有产品价格
    /// <summary>
    /// May be null when nothing is returned; guard before iterating.
    /// </summary>
    public int[] CustomerSupportRangeTypes { get; set; } // 企业服务支持的方案类型
    /// <summary>
    /// Flag for the register gift pack; it is set through
    /// SetIsReadRegisterCylelixGiftPackRequestData.
    /// </summary>
    public bool IsReadRegisterCylelixGiftPack { get; set; }// 是否已经读取了注册送播优豆活动
    public CustomerRegisterFromSourceType RegisterfromSource { get; set; }
    /// <summary>
    /// Enum nested in the class; an unset value reads as App_PC because that member is 0.
    /// </summary>
    public enum CustomerRegisterFromSourceType { App_PC = 0, Web = 1, OnePurchase = 2 };
}
