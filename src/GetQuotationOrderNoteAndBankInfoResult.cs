/*
 * Note strings and bank entries; the save request sends the same two lists.
 */
using System.Collections.Generic;

public class GetQuotationOrderNoteAndBankInfoResult
{
    public List<string> Notes { get; set; }


    public List<OrderNoteAndBankInfoBanks> Banks { get; set; }
}
