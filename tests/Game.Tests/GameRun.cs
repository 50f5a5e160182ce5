using System;
using System.IO;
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
        SavePath = savePath ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"), "prefs.txt");
        Environment.SetEnvironmentVariable("GAME_PREFS_PATH", SavePath);
        Assembly host = new Context().LoadFromAssemblyName(new AssemblyName("Host"));
        Type type = host.GetType("GameHost");
        _host = Activator.CreateInstance(type, (TextWriter)_out);
        _execute = type.GetMethod("Execute");
        _end = type.GetMethod("End");
        type.GetMethod("Start").Invoke(_host, null);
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
