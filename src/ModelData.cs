using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 本地JSON读取存储类  ModelData.json
/// </summary>
public class ModelData
{
    private List<int> GradeIdList = new List<int>();
    private List<int> SkinIdList = new List<int>();
    /// <summary>
    /// 模型ID
    /// </summary>
    public int id { get; set; }
    /// <summary>
    /// 模型名称
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// 对应的 Resoucers下 Prefab/Model的目录
    /// </summary>
    public string Resouce { get; set; }

    /// <summary>
    /// 等级id  根据不同等级绘制不同的资源和字体颜色
    /// </summary>
    public string GradeID { get; set; }

    /// <summary>
    /// 如果当前模型拥有皮肤，则皮肤以此为名称起始， _1 _2
    /// </summary>
    public string TextureName { get; set; }

    /// <summary>
    /// 当前模型所拥有的经验
    /// </summary>
    public int Exp { get; set; }
    /// <summary>
    /// 皮肤ID
    /// </summary>
    public string SkinId { get; set; }

    /// <summary>
    /// 获取对应的等级组
    /// </summary>
    /// <returns></returns>
    public List<int> GetGradeIdList()
    {
        // Parsed on first call and cached, so "1,2,3" gives [1,2,3]. The returned list is the
        // cache, so caller edits stick for later calls.
        if (GradeIdList.Count == 0)
        {
            string[] arrId = GradeID.Split(',');
            for (int i = 0; i < arrId.Length; i++)
            {
                GradeIdList.Add(int.Parse(arrId[i]));
            }
        }
        return GradeIdList; 
    }

    /// <summary>
    /// 获取皮肤ID
    /// </summary>
    /// <returns></returns>
    public List<int> GetSkinIdList(){
        // Same lazy parse for SkinId. An empty entry throws FormatException, and a null SkinId
        // throws on Split.
        if (SkinIdList.Count == 0)
        {
            string[] arrId = SkinId.Split(',');
            for (int i = 0; i < arrId.Length; i++)
            {
                SkinIdList.Add(int.Parse(arrId[i]));
            }
        }
        return SkinIdList; 
    }
}
