using System;

/// <summary>
/// The start: loads CorpLogo (or the tool scene named as the argument), steps frames and reads commands from standard input
/// (frames N, click PATH, type PATH TEXT, screen, quit).
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        var host = new GameHost(Console.Out);
        host.Start(args.Length > 0 ? args[0] : "CorpLogo");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!host.Command(line)) break;
        }
        host.Quit();
        return 0;
    }
}
