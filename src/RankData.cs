using UnityEngine;

/// <summary>
/// 本地JSON读取存储类  RankData.json
/// </summary>
public class RankData
{
    //备注用
    public int id { get; set; }

    //分数
    public int RankScore { get; set; }

    //经验系数
    public float RankExpPara { get; set; }

    //吃掉的人数系数
    public float RankKillPara { get; set; }

    /********** 字体样式  **********/
    //颜色
    public string WordColor { get; set; }

    //大小
    public int WordSize { get; set; }
}
