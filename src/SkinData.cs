using System;
using UnityEngine;

/// <summary>
/// 本地JSON读取存储类
/// </summary>
public class SkinData
{
    // id
    public int id { get; set; }

    //皮肤类型  0填充 1胶带
    public int Type { get; set; }

    //解锁类型 0金币礼券购买解锁 1普通关卡 2英雄关卡 3BOSS关卡 4秒杀赠送
    public int UnlockType { get; set; }

    //生命数量
    public int Num { get; set; }


    // 皮肤名字
    public string Name { get; set; }

    // 皮肤描述
    public string Desc { get; set; }

    // 皮肤资源
    public string Resource { get; set; }

    // 皮肤图片
    public string ImageResource { get; set; }

    // 人物放大最小系数
    public float MinScale{ get; set; }

    // 人物放大最大系数
    public float MaxScale { get; set; }

    // 皮肤文字颜色
    public string NameColor { get; set; }
}
