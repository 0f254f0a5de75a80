// Stand-in for the Unity player: `dotnet run --project stubs/Player -- [scene]` (default Shop).
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        BlockingCollection<string> lines = new BlockingCollection<string>();
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lines.Add(line);
            }
            lines.CompleteAdding();
        });
        reader.IsBackground = true;
        reader.Start();

        GamePlayer.Start(args.Length > 0 ? args[0] : "Shop");
        while (!PlayerLoop.QuitRequested)
        {
            GamePlayer.RunFor(GamePlayer.FrameTime, true);
            string line;
            if (lines.TryTake(out line))
            {
                Console.WriteLine("> " + line);
                if (!GamePlayer.Execute(line, true))
                {
                    break;
                }
            }
            else if (lines.IsCompleted)
            {
                break;
            }
        }
        Console.Out.Flush();
        Environment.Exit(0);
    }
}
