/*
 * Holds three groups of response shapes. The first is the category configuration: a list of ID,
 * mark and category-text entries plus an action result made of a result string and a message. The
 * second is a logoff response with no members of its own beyond defaultData. The third is an
 * auto-login response whose Result gathers the account's identity, company, license,
 * rendering-fee, discount and range-type fields in one flat object.
 */
using System.Collections.Generic;
using UnityEngine;

    public class CategoryConfigResponseData
    {
        /// <summary>
        /// CategoryIDText keeps the category reference as text, so any numeric IDs inside it must
        /// be parsed by the reader.
        /// </summary>
        public List<CategoryConfigResponseDataCategoryConfig> CategoryConfig { get; set; }
        public CategoryConfigResponseDataActionResult ActionResult { get; set; }  //Action处理结果
    }

    public class CategoryConfigResponseDataActionResult
    {
        /// <summary>
        /// Success or failure
        /// </summary>
        public string Result { get; set; }
        /// <summary>
        /// 成功或失败的说明
        /// </summary>
        public string Message { get; set; }
}
   
    public class CategoryConfigResponseDataCategoryConfig  
    {
        public int ID { get; set; }
        public string Mark { get; set; }
        public string CategoryIDText { get; set; }
    }

/// <summary>
/// 退出登陆
/// </summary>
public class DeviceLogoffResponseData : defaultData
{
   
}

/// <summary>
/// 自动登陆
/// </summary>
public class DeviceAutoLoginResponseData : defaultData
{
    /// <summary>
    /// Result is a reference property, so it stays null when the payload omits it. Check it before
    /// reading LicenseStatus or any account field.
    /// </summary>
    public DeviceAutoLoginResponseResultData Result { get; set; } 
}
public class DeviceAutoLoginResponseResultData
{
    public int LicenseStatus { get; set; }//许可证状态  1表示正常 2表示SSO登录失败 3表示许可证过期
    public bool IsProductModelQCTester { get; set; }
    public int ID { get; set; }
    public string Username { get; set; }
    public string MobilePhoneNumber { get; set; }
    public string EmailAddress { get; set; }
    public int CustomerType { get; set; }
    public string AddressDetail { get; set; }
    public string ImageUrl { get; set; }
    public string NickName { get; set; }
	/*
	 * 企业id，如果为空，说明不属于任何企业或机构
	 */
    public int CompanyID { get; set; }
    /*
	 * 个人用户没有企业，只有品牌
	 * 企业名称
	 */
    public string CompanyName { get; set; }

    /// <summary>
    /// CompanyType is a bare int here. CompanyName, just above, is the one the existing comment
    /// ties to personal users having only a brand.
    /// </summary>
    public int CompanyType { get; set; }
    public string CompanyIntroduction { get; set; }
    public string CompanyLogo { get; set; }
    public string CompanyIpadLogoUrl { get; set; }
    public string LicenseCode { get; set; }
    /// <summary>
    /// ExpireDate is kept as a raw string. The same holds for the free rendering fee start and end
    /// dates below, so any date comparison needs parsing first.
    /// </summary>
    public string ExpireDate { get; set; }
    public bool IsCompanyIntroductionEnabled { get; set; }
    public string CompanyIntroductioinTitle { get; set; }
    public bool IsIPadStatisticsNeeded { get; set; }
    public string UnReadingReminderUrls { get; set; }
    public bool CanMigratingToCALVOVIK { get; set; }

    public int ReminderUnReadCount{ get; set; }
    public bool HasSetFreeRenderingFee { get; set; }
    public string FreeRenderingFeeStartDate { get; set; }
    public string FreeRenderingFeeEndDate { get; set; }
    public bool IsEnableMinSalePriceDiscount { get; set; }
    /// <summary>
    /// The discount value arrives as text. Its on/off state is the separate bool
    /// IsEnableMinSalePriceDiscount, and the two are not linked here.
    /// </summary>
    public string MinSalePriceDiscount { get; set; }
    public string PartnerCode { get; set; }
    //4320新增
    public string DistributorCompanyName { get; set; }
    public int CompanyRangeType { get; set; }
    public bool IsAllowPublishMiniMaterial { get; set; }
    /// <summary>
    /// isCurrentLogin is an int, not a bool, so the reader compares numbers rather than testing a
    /// flag.
    /// </summary>
    public int isCurrentLogin { get; set; }


    /// <summary>
    /// The current range type is a single int, while the supported range types come as an array.
    /// That array is null when the payload omits it, and this class does not check that the current
    /// value is in it.
    /// </summary>
    public int CustomerCurrentRangeType { get; set; }
    public int[] CustomerSupportRangeTypes { get; set; } //支持的ui场景
}
