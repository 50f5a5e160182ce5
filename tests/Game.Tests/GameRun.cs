using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;

/// <summary>
/// One start of the game as a user starts it: the host's own code in a fresh load context (a new
/// process, as far as the game's statics go), on a save of its own, driven by the host's commands.
/// </summary>
public sealed class GameRun : IDisposable
{
    private static readonly string[] Own = { "Host", "Game", "Stubs" };
    private readonly StringWriter _out = new StringWriter();
    private readonly object _host;
    private readonly MethodInfo _execute, _end;
    private int _read;
    public readonly string SavePath;

    private class Context : AssemblyLoadContext
    {
        public Context() : base(true) { }

        protected override Assembly Load(AssemblyName name)
        {
            return Array.IndexOf(Own, name.Name) >= 0 ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
        }
    }

    /// <summary>A new save, or the save of an earlier run to continue it.</summary>
    public GameRun(string savePath = null)
    {
        SavePath = savePath ?? NewSave();
        Environment.SetEnvironmentVariable("GAME_PREFS_PATH", SavePath);
        Assembly host = new Context().LoadFromAssemblyName(new AssemblyName("Host"));
        Type type = host.GetType("GameHost");
        _host = Activator.CreateInstance(type, (TextWriter)_out);
        _execute = type.GetMethod("Execute");
        _end = type.GetMethod("End");
        type.GetMethod("Start").Invoke(_host, null);
    }

    public static string NewSave(params string[] values)
    {
        string path = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"), "prefs.txt");
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllLines(path, values);
        return path;
    }

    /// <summary>A save of a player who has been here before and finished the tutorial.</summary>
    public static string ReturningPlayer(params string[] values)
    {
        string[] common = { "Key_MergePlane_FirstEnterGame\ti1", "Key_MergePlane_GuideStatue\ts5", "Key_MergePlane_StageGuide\ts1,1,1,1,1,1,1",
            "Key_OffLineEarning\ts" + DateTime.Now.ToString() };
        return NewSave(common.Concat(values).ToArray());
    }

    /// <summary>Starts the game and lets it load to the main window; with a seed the run repeats itself (GAME_RANDOM_SEED).</summary>
    public static GameRun Booted(string savePath = null, int? seed = null)
    {
        Environment.SetEnvironmentVariable("GAME_RANDOM_SEED", seed == null ? null : seed.ToString());
        GameRun run = new GameRun(savePath);
        Environment.SetEnvironmentVariable("GAME_RANDOM_SEED", null);
        run.Do("wait 6");
        return run;
    }

    /// <summary>Runs command lines and returns what the game printed meanwhile.</summary>
    public string Do(params string[] lines)
    {
        foreach (string line in lines) _execute.Invoke(_host, new object[] { line });
        string all = _out.ToString();
        string added = all.Substring(_read);
        _read = all.Length;
        return added;
    }

    /// <summary>A saved value as the save file holds it ("i5", "s1;0;0;0;"), or null.</summary>
    public string Saved(string key)
    {
        foreach (string line in File.ReadAllLines(SavePath))
            if (line.StartsWith(key + "\t")) return line.Substring(key.Length + 1);
        return null;
    }

    public void Dispose()
    {
        _end.Invoke(_host, null);
    }
}
