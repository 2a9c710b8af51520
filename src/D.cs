/*
 * Forwards messages to Unity's log only when the constant ConstData.IsDebug or the runtime
 * MyDebug.isShow switch is on; otherwise they are dropped.
 */
using UnityEngine;

/// <summary>
/// 调试日志，只在调试模式下输出
/// </summary>
public class D
{
    public static void Log(string message)
    {
        if (ConstData.IsDebug || MyDebug.isShow)
        {
            Debug.Log(message);
        }
    }

    public static void LogError(string message)
    {
        if (ConstData.IsDebug || MyDebug.isShow)
        {
            Debug.LogError(message);
        }
    }
}
