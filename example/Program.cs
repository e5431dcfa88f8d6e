// Starts the game as Unity would: loads the first scene (Logo, or the one --scene names) and reads
// the player's commands from standard input until it ends.
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        string prefs = null, scene = "Logo";
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--prefs") prefs = args[i + 1];
            else if (args[i] == "--scene") scene = args[i + 1];
        }
        var host = new Host(Console.Out, prefs, scene);
        host.Run(Console.In);
    }
}
