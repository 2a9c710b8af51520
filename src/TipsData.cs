using LitJson;
using UnityEngine;

/// <summary>
/// 本地JSON读取存储类  HintData.josn   金币砖石 钥匙 气泡图
/// </summary>
public class TipsData
{
    //ID
    public int id { get; set; }

    //0  金币砖石      1 复活    2气泡传送  3气泡加速
    public int Type { get; set; }

    //数量  1 2.9 9.9 49  99 499
    public int Num { get; set; }

    //描述
    public string Desc { get; set; }
}
