/*
 * Saves quotation notes and bank accounts for a customer, in the same list shapes that
 * GetQuotationOrderNoteAndBankInfoResult returns.
 */
using System.Collections.Generic;

public class SaveQuotationOrderNoteAndBankInfoRequestData : defaultRequestData
{
    public int CustomerID { get; set; }


    /// <summary>
    /// true:更新公司的资料；false:只更新出单的资料
    /// </summary>
    public bool UpdateCompany { get; set; }


    public List<string> Notes { get; set; }


    public List<OrderNoteAndBankInfoBanks> Banks { get; set; }
}
