using System;

/// <summary>
/// The start: loads CorpLogo, steps frames and reads commands from standard input
/// (frames N, click PATH, type PATH TEXT, screen, quit).
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        var host = new GameHost(Console.Out);
        host.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!host.Command(line)) break;
        }
        host.Quit();
        return 0;
    }
}
