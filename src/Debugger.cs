using UnityEngine;

/// <summary>
/// 日志输出，经由 UnityEngine.Debug
/// </summary>
public static class Debugger
{
    public static bool isDebug;

    public static void Log(string message)
    {
        Debug.Log(message);
    }

    public static void LogError(string message)
    {
        Debug.LogError(message);
    }
}
