using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the game as the player joins it: a fresh save, the scene loaded by the player's scene table,
// frames on the player's frame clock, typed lines as the player reads them, the printed log and texts.
public static class Game
{
    static readonly StringWriter s_output = new StringWriter();

    static Game()
    {
        // Each process gets its own temp data folder, so save files of parallel test processes do
        // not collide. It is set in the static constructor, before any game code can read it.
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "GameTests" + Environment.ProcessId));
        // Everything the game prints is captured; Output, Text and Button read from it.
        Console.SetOut(s_output);
    }

    public static void Start(string scene)
    {
        // All shared state is reset before GamePlayer.Start, so the first frame of the scene sees
        // a fresh save, an unpaid store and an unknown date.
        PlayerLoop.Reset();
        PlayerPrefs.DeleteAll();
        DataCache.CurrentPlayerInfo = new PlayerInfo();
        GooglePlay.AnswerPaid = false;
        Global.ServerDateTime = "0";
        Global.DailyBonusIndex = -1;
        // Text and Button take the last match, so output from an earlier test must not be left
        // behind.
        s_output.GetStringBuilder().Clear();
        GamePlayer.Start(scene);
    }

    // Opens the shop and runs it until its intro has unlocked the input.
    public static UIShop OpenShop()
    {
        Start("Shop");
        Run(3);
        Assert.False(UIManager.instance.IsInputLocked);
        return UIShop.Active;
    }

    // From the shop's start to the endless map, whose unlock offer is bought through the shop's own purchase path, the
    // store answering paid for this call only; it ends on the map select with the endless map, and what it showed is
    // left out of the output that the test reads next.
    public static void BuyMap()
    {
        Type("NextGroup", "wait 1", "NextGroup", "wait 1", "NextMapSelect", "NextGroup");
        GooglePlay.AnswerPaid = true;
        Type("BuyUnlockMap", "HideBuyResult");
        // This restores the default so that later purchases in the test fail unless set otherwise.
        GooglePlay.AnswerPaid = false;
        Assert.False(Save.MapLocked);
        s_output.GetStringBuilder().Clear();
    }

    public static void Run(float seconds)
    {
        GamePlayer.RunFor(seconds, false);
    }

    // Typed lines, one frame after each.
    public static void Type(params string[] lines)
    {
        foreach (string line in lines)
        {
            GamePlayer.Execute(line, false);
            // The frame after each line lets its effect be shown before the next line.
            Run(GamePlayer.FrameTime);
        }
    }

    public static string Output
    {
        get { return s_output.ToString(); }
    }

    // The last text shown by an object whose path ends with pathEnd, or null.
    public static string Text(string pathEnd)
    {
        return Shown("text ", pathEnd);
    }

    // The last parameter shown by a button whose path ends with pathEnd, or null.
    public static string Button(string pathEnd)
    {
        return Shown("button ", pathEnd);
    }

    static string Shown(string prefix, string pathEnd)
    {
        // A line reads "<prefix><path>: <value>". The path is everything before the first ": " and
        // is matched by suffix; the last match is the latest shown.
        string line = Output.Split('\n').Select(l => l.TrimEnd('\r'))
            .LastOrDefault(l => l.StartsWith(prefix) && l.Substring(0, l.IndexOf(": ") < 0 ? l.Length : l.IndexOf(": ")).EndsWith(pathEnd));
        return line == null ? null : line.Substring(line.IndexOf(": ") + 2);
    }

    public static PlayerInfo Save
    {
        get { return DataCache.CurrentPlayerInfo; }
    }
}
