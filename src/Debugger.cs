/*
 * Gates console logging on one static flag, which starts false, so nothing prints until isDebug is
 * set.
 */
using UnityEngine;

/// <summary>
/// 日志输出，经由 UnityEngine.Debug；只在 isDebug 打开时输出
/// </summary>
public static class Debugger
{
    public static bool isDebug;

    public static void Log(string message)
    {
        if (isDebug) Debug.Log(message);
    }

    public static void LogError(string message)
    {
        if (isDebug) Debug.LogError(message);
    }
}
