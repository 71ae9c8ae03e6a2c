/// <summary>
/// 报价单银行信息
/// </summary>
public class OrderNoteAndBankInfoBanks
{
    /// <summary>
    /// 银行户口名称
    /// </summary>
    public string CustomerName { get; set; }


    /// <summary>
    /// 银行账户号码
    /// </summary>
    public string BankAccountNumber { get; set; }


    /// <summary>
    /// 银行名
    /// </summary>
    public string BankName { get; set; }


    /// <summary>
    /// 银行支行名
    /// </summary>
    public string BankBranchName { get; set; }


    /// <summary>
    /// 银行备注
    /// </summary>
    public string BankNote { get; set; }
}
