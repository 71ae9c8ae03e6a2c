using UnityEngine;
using System.Collections.Generic;

public class GetCoinCostHistoryReponseResultData : defaultData
{
    public CoinCostHistoryReponseData Result { get; set; }
}

/// <summary>
/// SummaryAmounts is filled only when IsNeedSummaryAmounts was 1.
/// </summary>
public class CoinCostHistoryReponseData
{
    public CoinRecordItems ChangeItems { get; set; }
    public CoinSumamary SummaryAmounts { get; set; }
}

public class CoinRecordItems
{
    /// <summary>
    /// 个人金币消费记录总数
    /// </summary>
    public int RecordCount { get; set; }
    /// <summary>
    /// 记录集合
    /// </summary>
    public List<CoinRecordData> Items { get; set; }
}

/// <summary>
/// One ledger entry; AfterBalance should equal BeforeBalance plus ChangeAmount, e.g. 50 plus -12
/// gives 38.
/// </summary>
public class CoinRecordData
{
    /// <summary>
    /// 充值消费日期
    /// </summary>
    public string CreatedOn { get; set; }
    /// <summary>
    /// 交易类型
    /// </summary>
    public int ChangeType { get; set; }
    /// <summary>
    /// 备注
    /// </summary>
    public string Note { get; set; }
    /// <summary>
    /// 备注2
    /// </summary>
    public string Reference { get; set; }
    /// <summary>
    /// 交易前的值
    /// </summary>
    public double BeforeBalance { get; set; }
    /// <summary>
    /// 交易变化的值
    /// </summary>
    public double ChangeAmount { get; set; }
    /// <summary>
    /// 交易后的值
    /// </summary>
    public double AfterBalance { get; set; }
}

public class CoinSumamary
{
    /// <summary>
    /// 当前账户金币
    /// </summary>
    public double CurrentBalance { get; set; }

    /// <summary>
    /// 累积收到的金币
    /// </summary>
    public double TotalBuyAmount { get; set; }

    /// <summary>
    /// 累积使用的金币(其中包括：兑换商品、设计执行等直接消耗金币的操作)
    /// </summary>
    public double TotalUsedAmount { get; set; }

    /// <summary>
    /// 累积生产的金币(其中包括：设计执行、高清渲染、场景材料照片级渲染输出(场景材料照片级渲染输出不消耗)等操作生产的金币)
    /// </summary>
    public double TotalMakingAmount { get; set; }
}
