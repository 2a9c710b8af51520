/*
 * Holds one grade row read from JSON and lazily turns its parallel comma lists BotType and
 * BotTypeNum into a type-to-count table and a summed total.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 本地JSON读取存储类  GradeData.json
/// </summary>
public class GradeData
{
    private int AITotal = 0;
    private Dictionary<int, int> AITotalDic = new Dictionary<int, int>();

    //ID 等级
    public int id { get; set; }

    //经验最小值
    public int ValueMin { get; set; }

    //经验最大值
    public int ValueMax { get; set; }

    //名称
    public string Name { get; set; }

    //绘制名称   1，2
    public string Resource { get; set; }

    //绘制等级  Resources/AILevel/1   Resources/AILevel/2
    public int AILevel { get; set; }

    //地图ID  决定生成玩家的区域
    public int MapID { get; set; }

    //生成的玩家种类
    public string BotType { get; set; }

    //每个玩家对应的数量
    public string BotTypeNum { get; set; }

    //动画颜色
    public string ExpColor { get; set; }

    /// <summary>
    /// 获取AI生成表
    /// </summary>
    /// <returns></returns>
    public Dictionary<int, int> GetAITotalDic()
    {
        // Parsed only once; e.g. BotType "1,2" with BotTypeNum "3,5" gives {1:3, 2:5} and AITotal
        // 8. Repeated types, or fewer counts than types, make parsing throw.
        if (AITotalDic.Count == 0)
        {
            string[] arr = BotType.Split(',');
            string[] arrNum = BotTypeNum.Split(',');
            for (int i = 0; i < arr.Length; i++)
            {
                AITotalDic.Add(int.Parse(arr[i]), int.Parse(arrNum[i]));
                AITotal += int.Parse(arrNum[i]);
            }
        }
        return AITotalDic;
    }

    /// <summary>
    /// 获取AI总数
    /// </summary>
    /// <returns></returns>
    public int GetAITotal()
    {
        // A zero total triggers a parse, but parsing is skipped once the table is filled, so
        // counts that sum to zero simply return 0.
        if (AITotal == 0)
        {
            GetAITotalDic();
        }
        return AITotal;
    }
}
