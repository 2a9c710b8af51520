/*
 * Constants shared across the game: node names on characters, prefab and audio resource paths,
 * round and kill timers, ModelData id ranges, feature switches, the AI and skin type enums, and
 * two helpers for hex colors and world-to-screen positions.
 */
using System;
using UnityEngine;

/// <summary>
/// 常量数据
/// </summary>
public class ConstData
{
    //UI画布名称
    public const string UICanvas = "Canvas";
    //角色身上的节点
    public const string EatArea = "EatArea";
    public const string HeadPath = "HeadPath";
    public const string ModelSkin = "Character/Character_mesh";
    public const string TailEffect = "FX_move";
    public const string MouthEffect = "FX_eat";
    public const string LabelSign = "LabelSign";
    //商店格子预制体
    public const string SkinPrefab = "Prefab/UI_SkinItem";
    public const string TailPrefab = "Prefab/UI_TailItem";
    //音频目录
    public const string MusicPath = "Music/";
    public const string SoundPath = "Sound/";
    //一局游戏时间（秒）
    public const int GameTotalTime = 120;
    //连杀计时（秒）
    public const int KillTime = 3;
    //ModelData ID
    public const int EatID = 100;
    public const int RoleStartID = 1;
    public const int RoleEndID = 100;
    public const int TailEffectStartID = 101;
    public const int EatEffectStartID = 201;
    //开关
    public const bool IsUseSDK = true;
    /// <summary>
    /// With this off, D logs only when MyDebug.isShow is set at runtime.
    /// </summary>
    public const bool IsDebug = false;
    public const bool IsDrawAppearance = false;

    /// <summary>
    /// AI类型  BotAIData.Type
    /// </summary>
    public enum AIType
    {
        Murder = 1,
        Explore = 2,
        Achievement = 3,
        Social = 4,
    }

    /// <summary>
    /// 皮肤类型  SkinData.Type
    /// </summary>
    public enum SkinType
    {
        ModelSkin = 1,
        Tail = 2,
        Mouth = 3,
    }

    /// <summary>
    /// "RRGGBB" 或 "RRGGBBAA" 转颜色
    /// </summary>
    public static Color HexToColor(string hex)
    {
        // Each two-character pair is parsed as base 16 and divided by 255: "FF8000" gives (1,
        // 0.502, 0, 1). Alpha is 1 below 8 characters, a leading '#' is not accepted, and fewer
        // than 6 characters throws.
        float r = Convert.ToInt32(hex.Substring(0, 2), 16) / 255f;
        float g = Convert.ToInt32(hex.Substring(2, 2), 16) / 255f;
        float b = Convert.ToInt32(hex.Substring(4, 2), 16) / 255f;
        float a = hex.Length >= 8 ? Convert.ToInt32(hex.Substring(6, 2), 16) / 255f : 1f;
        return new Color(r, g, b, a);
    }

    /// <summary>
    /// 世界坐标转UI坐标：根画布居中于屏幕，UI世界坐标即屏幕像素
    /// </summary>
    public static Vector3 WorldToUIPoint(Canvas canvas, Transform target)
    {
        // Uses Camera.main, not the canvas. Setting z to 0 drops the depth, so a point behind the
        // camera still yields a screen position.
        Vector3 pos = Camera.main.WorldToScreenPoint(target.position);
        pos.z = 0;
        return pos;
    }
}
