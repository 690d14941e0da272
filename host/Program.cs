// The start: plays Unity's part. Registers the scenes and prefabs, loads Login, runs frames in real time,
// takes the player's typed commands from standard input and prints the screen on `show`.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        string server = "127.0.0.1:6688", prefs = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        for (int i = 0; i < args.Length; i += 2)
        {
            if (i + 1 < args.Length && args[i] == "--server") server = args[i + 1];
            else if (i + 1 < args.Length && args[i] == "--prefs") prefs = args[i + 1];
            else return Usage();
        }
        int colon = server.LastIndexOf(':');
        if (colon < 1 || !int.TryParse(server.Substring(colon + 1), out int port)) return Usage();
        Game.Start(server.Substring(0, colon), port, prefs);

        var lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Add(line);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        var commands = new Commands(Console.Out);
        var clock = Stopwatch.StartNew();
        double last = 0;
        while (!Engine.QuitRequested && !commands.Quit)
        {
            double now = clock.Elapsed.TotalSeconds;
            commands.Frame((float)Math.Min(now - last, 0.1));
            last = now;
            // One command a frame at most, as a player's inputs are: the frame between lets the scripts react.
            if (!commands.Busy && !commands.Quit && !Engine.QuitRequested)
            {
                if (lines.TryTake(out var line)) commands.Run(line);
                else if (lines.IsCompleted) commands.Quit = true;
            }
            Thread.Sleep(15);
        }
        return 0;
    }

    static int Usage()
    {
        Console.Error.WriteLine("usage: host [--server host:port] [--prefs file]");
        return 2;
    }
}
