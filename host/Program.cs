using System;

/// <summary>
/// The start: runs the Loading scene into the Game scene and takes one command a line on standard input.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        GameHost host = new GameHost(Console.Out);
        host.Start();
        string line;
        while (!host.Quit && (line = Console.ReadLine()) != null)
        {
            host.Execute(line);
        }
        host.End();
        return 0;
    }
}
