using UnityEngine;

/// <summary>
/// 本地JSON读取存储类
/// </summary>
public class RoleData
{
    // id
    public int id { get; set; }
    // 可包含经验最小值
    public int ExpMin { get; set; }
    // 可包含经验最大值
    public int ExpMax { get; set; }
    // 绘制尺寸
    public float Size { get; set; }
    // 在其周围的生物可以吃到的经验
    public int EatenExp { get; set; }
    // 移动速度
    public int MoveSpeed { get; set; }
    // 物体质量
    public float Mass { get; set; }
    // 镜头尺寸
    public int CameraSize { get; set; }
    // 反弹力
    public int Bounciness { get; set; }
}
