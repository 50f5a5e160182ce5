using System;
using System.IO;
using UnityEngine;

/// <summary>
/// A fresh engine and a fresh save for each test; the game's frames run through the engine stand-in's loop.
/// </summary>
public static class EngineLoop
{
    public static string NewSave()
    {
        string path = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"), "prefs.txt");
        Environment.SetEnvironmentVariable("GAME_PREFS_PATH", path);
        PlayerPrefs.Reload();
        Engine.Reset();
        return path;
    }

    /// <summary>A new start on the same save: every object is gone and the saved values are read again.</summary>
    public static void Restart()
    {
        PlayerPrefs.Save();
        PlayerPrefs.Reload();
        Engine.Reset();
    }

    public static void Run(float seconds)
    {
        int frames = Mathf.CeilToInt(seconds / Engine.FrameTime - 0.001f);
        for (int i = 0; i < frames; i++)
        {
            Engine.Step();
        }
    }
}
