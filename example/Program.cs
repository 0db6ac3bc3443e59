using System;
using UnityEngine;

/// <summary>
/// The start: builds the scene, runs the loading frames, then takes one command a line.
/// dotnet run --project example [-- --prefs FILE] [--level N] [--seed N]
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string prefs = "example.prefs";
        int level = 0, seed = Environment.TickCount;
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--prefs") prefs = args[++i];
            else if (args[i] == "--level") level = int.Parse(args[++i]);
            else if (args[i] == "--seed") seed = int.Parse(args[++i]);
        }
        Commands.PrefsFile = prefs;
        Scene.Build(prefs, level, seed);
        Engine.RunFrames(15);
        Console.WriteLine("ready; commands: " + Commands.Help);
        Commands.Show();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!Commands.Run(line)) break;
        }
        return 0;
    }
}
