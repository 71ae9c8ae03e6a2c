using UnityEngine;

/// <summary>
/// Values are spaced apart, 1 then multiples of ten up to 60, with Other at 100, so a new identity
/// can slot between them without renumbering the existing ones.
/// </summary>
public enum CustomerIdentity
{

    None = 0,

    //
    // 摘要:
    //     工长
    GongZhagn = 1,
    //
    // 摘要:
    //     业主
    YeZhu = 10,
    //
    // 摘要:
    //     写字楼职员
    Office = 20,
    //
    // 摘要:
    //     家居用户
    Home = 30,
    //
    // 摘要:
    //     设计师
    Designer = 40,
    //
    // 摘要:
    //     企业
    Factory = 50,
    //
    // 摘要:
    //     经销商
    Dealer = 60,
    //
    // 摘要:
    //     其他
    Other = 100,
}
