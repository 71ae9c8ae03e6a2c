/*
 * Response for customer lookup. It extends defaultData with a Result list of customer profiles.
 * Each profile bundles personal details, an address split into names and nullable IDs, company and
 * personal-brand data, license and membership expiry fields, and a list of extra licenses held
 * under other companies or brands.
 */
using UnityEngine;
using System.Collections.Generic;

public class GetCustomerInfoReponseData : defaultData
{
    /// <summary>
    /// Result is a list even though the request carries one CustomerID. A reader must cope with the
    /// list being empty or null before taking the first entry.
    /// </summary>
    public List<GetCustomerInfoData> Result { get; set; }
}

public class GetCustomerInfoData
{
    public int CustomerID { get; set; }//用户ID
    public string Firstname { get; set; }//真实姓名
    public string Surname { get; set; }//姓
    public string Username { get; set; }//用户名
    public string MobilePhoneNumber { get; set; }//电话号码
    public string EmailAddress { get; set; }//electric mail
    public bool IsVerified { get; set; }//是否已经审核通过
    public int Gender { get; set; }//性别，0，男， 1.女，
    /// <summary>
    /// Birth is a raw string rather than a date type.
    /// </summary>
    public string Birth { get; set; }//出生日期
    public bool AllowNewsEmail { get; set; }//订阅方案
    public bool AllowSMSOffer { get; set; }//允许接收促销短信
    public bool IsEmailAddressVerified { get; set; }//邮箱是否经过验证
    public bool IsMobilePhoneVerified { get; set; }//电话是否已验证
    public int Type { get; set; }

    public string ImageUrl { get; set; }//头像
    public string GraduateSchool { get; set; }//毕业学校
    public string AcademicDegree { get; set; }//最高学位

    public string WorkUnit { get; set; }//工作单位
    public string WorkPosition { get; set; }//职位
    public string Qualifications { get; set; }//资格证书

    public string GoodAtProject { get; set; }//擅长项目
    public string Description { get; set; }//个人情况
    public string DesignExpertise { get; set; }//设计专长
     
    public string DecorationPrices { get; set; }//装饰标准
    public string Provience { get; set; }
    /// <summary>
    /// The province, city, area and town IDs are nullable ints. A missing ID stays null instead of
    /// becoming 0, while the matching name strings carry the display text.
    /// </summary>
    public int? ProvienceID { get; set; }

    public string City { get; set; }
    public int? CityID { get; set; }//城市ID

    public string Area { get; set; }
    public int? AreaID{ get; set; }//区域ID

    public string Town { get; set; }
    public int? TownID{ get; set; }//街道ID

    public string AddressDetail { get; set; }

    public string NickName { get; set; }
    public string QQ { get; set; }

    public string PlatformType { get; set; }//发布平台
    public string weixin { get; set; }
    public string Sign { get; set; }

    /// <summary>
    /// CompanyID is int? here but plain int in the auto-login result. Here a customer with no
    /// company can be null rather than 0.
    /// </summary>
    public int? CompanyID { get; set; }//企业机构ID
    public string CompanyName { get; set; }//企业机构名称
    public int CompanyType { get; set; }//企业机构类型
    public string PersonalCompanyLogoUrl { get; set; }//个人企业Logo
    public string PersonalCompanyName { get; set; }//个人企业名称

    public string YZAppInvitationCode { get; set; }
    public string LicenseCode { get; set; }//许可证code
    /// <summary>
    /// Expiry and purchase times are strings. IsMemberShipExpired is sent separately and is not
    /// derived from MemberShipExpiredOn by this class.
    /// </summary>
    public string MemberShipExpiredOn { get; set; }//会员有效期
    public string LatestBuyingMemberLicenseTime { get; set; }//最近一次购买会员许可证时间
    public bool IsAllowPublishMiniMaterial { get; set; }//是否允许发布优选材料 4320新增
    public bool IsMemberShipExpired { get; set; }
    public int CompanyType2 { get; set; }
    public int CompanyRangeType { get; set; }

    public string DistributorCompanyName { get; set; }
    public string PartnerCode { get; set; }
    //一住会员需要重写的
    public bool IsYZAppMemberShipExpired { get; set; }//会员有效期
    public string YZAppMemberShipExpiredOn { get; set; }//会员有效期
    public int[] CustomerSupportRangeTypes { get; set; }//支持的ui场景

    /// <summary>
    /// Each entry is a CustomerExtraLicenseData. The list is null when the payload has none.
    /// </summary>
    public List<CustomerExtraLicenseData> CustomerExtraLicenseList { get; set; }//额外的license
}

/// <summary>
/// One extra license the customer holds. It gives the company or brand's name and ID, the license
/// code, and a small logo path.
/// </summary>
public class CustomerExtraLicenseData
{
    public string CompanyName     //公司或品牌名称
    {
        get;set;
    }
    public int CompanyID        //公司或品牌ID
    {
        get; set;
    }

    public string LicenseCode          //licence_code   许可证号
    {
        get; set;
    } 

    /// <summary>
    /// This is a path string for the small logo, unlike the full URLs used for the other images in
    /// this response.
    /// </summary>
    public string CompanyMiniLogoPath { get; set; }
}
