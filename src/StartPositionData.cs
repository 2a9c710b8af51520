/*
 * Holds one level's start settings read from JSON and turns its comma-separated x,y,z strings into
 * Vector3 values on first request, caching each result in a private field. Vector3.zero marks a
 * cache as empty, so a value that parses to the origin, or lies within Unity's equality tolerance
 * of it, is parsed again on every call. Numbers are read with the invariant culture, so a dot is
 * the decimal separator whatever the device locale. The speed-up string is split but kept as raw
 * strings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// 本地JSON读取存储类  StartPositionData.josn   
/// </summary>
public class StartPositionData
{
    //关卡ID
    public int id { get; set; }

    //主角生成位置
    public string RolePosition { get; set; }

    //生成AI范围
    public float AIRadius { get; set; }

    //摄像机初始位置
    public string CameraPosition { get; set; }

    //摄像机初始旋转
    public string CameraRotation { get; set; }

    //加速带初始赋值  x=90 大概是传送方向
    public string SpeedUpPosition { get; set; }

    //灯光初始旋转
    public string LightRotation { get; set; }

    //小地图摄像机拉伸      未使用;依然使用CameraRotation + Vector3(0,0,35f)    roundTime/2 秒内抵达该位置
    public string CameraEndPosition { get; set; }

    private Vector3 cameraPosition = Vector3.zero;
    /// <summary>
    /// 获取初始化摄像机位置
    /// </summary>
    /// <returns></returns>
    public Vector3 GetCameraPosition()
    {
        // E.g. "1.5,10,-3" gives (1.5, 10, -3); fewer than three parts throws, and any parts after
        // the third are ignored.
        if (cameraPosition == Vector3.zero)
        {
            string[] arr = CameraPosition.Split(',');
            float x = float.Parse(arr[0], CultureInfo.InvariantCulture);
            float y = float.Parse(arr[1], CultureInfo.InvariantCulture);
            float z = float.Parse(arr[2], CultureInfo.InvariantCulture);
            cameraPosition = new Vector3(x, y, z);
        }
        return cameraPosition;
    }

    /// <summary>
    /// 获取初始化摄像机角度
    /// </summary>
    /// <returns></returns>
    private Vector3 cameraRotation =Vector3.zero;
    public Vector3 GetCameraRotation()
    {
        if (cameraRotation == Vector3.zero)
        {
            string[] arr = CameraRotation.Split(',');
            float x = float.Parse(arr[0], CultureInfo.InvariantCulture);
            float y = float.Parse(arr[1], CultureInfo.InvariantCulture);
            float z = float.Parse(arr[2], CultureInfo.InvariantCulture);
            cameraRotation = new Vector3(x, y, z);
        }
        return cameraRotation;
    }

    /// <summary>
    /// 获取生成主角位置
    /// </summary>
    /// <returns></returns>
    private Vector3 playerPos = Vector3.zero;
    /// <summary>
    /// Same parsing and caching as the camera position, read from RolePosition.
    /// </summary>
    public Vector3 GetPlayerPosition()
    {
        if (playerPos == Vector3.zero)
        {
            string[] arr = RolePosition.Split(',');
            float x = float.Parse(arr[0], CultureInfo.InvariantCulture);
            float y = float.Parse(arr[1], CultureInfo.InvariantCulture);
            float z = float.Parse(arr[2], CultureInfo.InvariantCulture);
            playerPos = new Vector3(x, y, z);
        }
        return playerPos;
    }

    /// <summary>
    /// 获取灯光初始化角度
    /// </summary>
    /// <returns></returns>
    private Vector3 lightRotation = Vector3.zero;
    /// <summary>
    /// Same parsing and caching, read from LightRotation.
    /// </summary>
    public Vector3 GetLightRotation()
    {
        if (lightRotation == Vector3.zero)
        {
            string[] arr = LightRotation.Split(',');
            float x = float.Parse(arr[0], CultureInfo.InvariantCulture);
            float y = float.Parse(arr[1], CultureInfo.InvariantCulture);
            float z = float.Parse(arr[2], CultureInfo.InvariantCulture);
            lightRotation = new Vector3(x, y, z);
        }
        return lightRotation;
    }

    /// <summary>
    /// 获取镜头动画拉伸位置         未使用;依然使用CameraRotation + Vector3(0,0,35f)    roundTime/2 秒内抵达该位置
    /// </summary>
    /// <returns></returns>
    private Vector3 cameraEndPosition = Vector3.zero;
    /// <summary>
    /// Same parsing and caching, read from CameraEndPosition.
    /// </summary>
    public Vector3 GetCameraMoveEndPos()
    {
        if (cameraEndPosition == Vector3.zero)
        {
            string[] arr = CameraEndPosition.Split(',');
            float x = float.Parse(arr[0], CultureInfo.InvariantCulture);
            float y = float.Parse(arr[1], CultureInfo.InvariantCulture);
            float z = float.Parse(arr[2], CultureInfo.InvariantCulture);
            cameraEndPosition = new Vector3(x, y, z);
        }
        return cameraEndPosition;
    }

    /// <summary>
    /// 获取加速带初始化数据
    /// </summary>
    /// <returns></returns>
    private List<string> SpeedUpList = new List<string>();
    /// <summary>
    /// Returns the cached list itself, so changes made by callers persist; e.g. "90,0,0" gives
    /// ["90","0","0"], and an empty string yields one empty element, which still counts as filled.
    /// </summary>
    public List<string> GetSpeedUpList()
    {
        if (SpeedUpList.Count == 0)
        {
            string[] arr = SpeedUpPosition.Split(',');
            SpeedUpList = arr.ToList();
        }
        return SpeedUpList;
    }
}
