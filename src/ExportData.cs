/*
 * Data holders for a quotation export. ExportData carries seller and client contacts, totals, the
 * deposit percentage, notes and bank rows, and groups product rows in a dictionary keyed by
 * string. TempNode is one product row with its logo and product textures, and its numbers kept as
 * text.
 */
using System.Collections.Generic;
using UnityEngine;
 
public class ExportData
{
    /// <summary>
    /// Each key maps to its own list of product rows, and several rows can share a key.
    /// </summary>
    public Dictionary<string, List<TempNode>> dicProducts = new Dictionary<string, List<TempNode>>();
    public string companyName;
    public string userName;
    public string userPhone;
    public string clientName;
    public string clientContanctName;
    public string clientPhone;
    public string totalCount;
    public string remindCount;
    public string disCount;
    public string dis;
    public int DepositPercent;   //定金比例
    public List<string> Notes;   //备注信息
    public List<OrderNoteAndBankInfoBanks> Banks;  //银行信息
}

public class TempNode
{
    public string ID;
    public int CompanyID;
    public string CompanyName;
    public string Name;
    public string Size;
    public Texture2D LogoTexture;
    public Texture2D texture;
    public string Unit;
    public string Number;
    public string Price;
    public string modifyPrice;
    public string Count;
    public string Description;
}
