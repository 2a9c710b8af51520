using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 本地JSON读取存储类  MapData.json
/// </summary>
public class MapData
{
    private List<int> PosList = new List<int>();

    //ID
    public int id { get; set; }

    //地图名称 对应不同的Prefab资源目录   Resources/Map/Factory 和  Resources/Map/Factory2
    public string ConfigName { get; set; }

    //该地图存在的位置ID
    public string PosId { get; set; }

    //复活半径
    public int RebornRadius { get; set; }

    //复活位置
    public string RebornPosition { get; set; }

    /// <summary>
    /// 获取出生位置
    /// </summary>
    /// <returns></returns>
    public List<int> GetPosList()
    {
        // Parsed once and cached, so "3,7" gives [3,7]. A non-integer entry throws
        // FormatException. Callers get the cached list itself, so any changes they make persist.
        if (PosList.Count == 0)
        {
            string[] arrId = PosId.Split(',');
            for (int i = 0; i < arrId.Length; i++)
            {
                PosList.Add(int.Parse(arrId[i]));
            }
        }
        return PosList;
    }
}
