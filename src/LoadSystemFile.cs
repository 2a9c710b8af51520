/*
 * Lazy singleton that reads a table from Resources/Config/<name> as a JSON array with LitJson and
 * returns it as a dictionary keyed by the given id selector. Index counts loaded tables, which
 * GameCache resets and compares with maxIdx.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// 读取Resources/Config下的配置表
/// </summary>
public class LoadSystemFile
{
    private static LoadSystemFile Instance;

    /// <summary>
    /// 已读取的表数量
    /// </summary>
    public int Index;

    public static LoadSystemFile GetInstance()
    {
        if (Instance == null)
        {
            Instance = new LoadSystemFile();
        }
        return Instance;
    }

    /// <summary>
    /// 读取一张表（JSON数组），按id存入字典
    /// </summary>
    public Dictionary<int, T> Load<T>(string tableName, Func<T, int> getId)
    {
        Dictionary<int, T> dic = new Dictionary<int, T>();
        TextAsset text = Resources.Load("Config/" + tableName) as TextAsset;
        foreach (T item in JsonMapper.ToObject<List<T>>(text.text))
        {
            // Assigning through the indexer means a duplicate id overwrites the earlier row; a
            // missing asset leaves text null and throws.
            dic[getId(item)] = item;
        }
        Index++;
        return dic;
    }
}
