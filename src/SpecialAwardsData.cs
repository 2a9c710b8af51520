using UnityEngine;

/// <summary>
/// 本地JSON读取存储类
/// </summary>
public class SpecialAwardsData
{
    // id
    public int id { get; set; }

    // 开启关卡
    public int OpenCondition { get; set; }

    // 时间
    public int Time { get; set; }

    // 奖励ID
    public int AwardsID { get; set; }
}
