// Stand-in for the Unity player: starts a scene, runs frames in real time and reads typed lines between frames.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using UnityEngine;

public static class GamePlayer
{
    /// <summary>
    /// Every frame advances by this same time step, whereas a real Unity player's frame time varies
    /// from frame to frame.
    /// </summary>
    public const float FrameTime = 1f / 30f;

    public static void Start(string scene)
    {
        PlayerLoop.SceneLoader = Scenes.Load;
        DateServer.Start();
        // the endless level is on the map a player buys in the shop: no start opens it before the save holds the purchase
        if (scene == "Scene2" && DataCache.CurrentPlayerInfo.MapLocked)
        {
            Console.WriteLine("the endless map is not bought: starting the shop");
            scene = Global.ShopSceneName;
        }
        PlayerLoop.LoadSceneNow(scene);
    }

    // Runs frames for the given time; in real time when realTime, else as fast as it can with the same frame clock.
    public static void RunFor(float seconds, bool realTime)
    {
        Stopwatch watch = Stopwatch.StartNew();
        for (float t = 0; t < seconds; t += FrameTime)
        {
            PlayerLoop.RunFrame(FrameTime);
            if (realTime)
            {
                int ahead = (int)((t + FrameTime) * 1000 - watch.ElapsedMilliseconds);
                if (ahead > 0)
                {
                    Thread.Sleep(ahead);
                }
            }
        }
    }

    // One typed line. Returns false when the player should stop.
    public static bool Execute(string line, bool realTime)
    {
        List<string> words = Split(line);
        if (words.Count == 0)
        {
            return true;
        }
        switch (words[0])
        {
            case "quit":
                return false;
            case "wait":
                RunFor(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture), realTime);
                return true;
            case "key":
                KeyCode key;
                if (!Enum.TryParse(words[1], true, out key))
                {
                    Console.WriteLine("no key " + words[1]);
                    return true;
                }
                if (words.Count > 2)
                {
                    Input.SimulateKey(key, words[2] == "down");
                }
                else
                {
                    Input.SimulateKey(key, true);
                    PlayerLoop.RunFrame(FrameTime);
                    Input.SimulateKey(key, false);
                }
                return true;
            case "mouse":
                Vector2 pos = new Vector2(float.Parse(words[1]), float.Parse(words[2]));
                if (words.Count > 3)
                {
                    Input.SimulateMouse(pos, 0, words[3] == "down");
                }
                else
                {
                    Input.SimulateMouse(pos, 0, null);
                }
                return true;
            case "pause":
                PlayerLoop.SendMessageToAll("OnApplicationPause", true);
                return true;
            case "resume":
                PlayerLoop.SendMessageToAll("OnApplicationPause", false);
                PlayerLoop.SendMessageToAll("OnApplicationFocus", true);
                return true;
            case "type":
                GameObject field = GameObject.Find(words[1]);
                if (field == null || field.GetComponent<UITextField>() == null)
                {
                    Console.WriteLine("no text field " + words[1]);
                    return true;
                }
                field.GetComponent<UITextField>().TypeText(words.Count > 2 ? words[2] : "");
                return true;
        }
        Press(words[0], words.GetRange(1, words.Count - 1));
        return true;
    }

    static void Press(string method, List<string> args)
    {
        if (UIManager.instance.IsInputLocked)
        {
            Console.WriteLine("input locked: " + method + " refused");
            return;
        }
        // a press passes the parameters of a shown button that calls the method
        List<GameObject> shown = Scenes.ShownButtons(method);
        if (shown == null)
        {
            Console.WriteLine("no button calls " + method + ": refused");
            return;
        }
        if (!shown.Exists(b => args.TrueForAll(a => a == b.GetComponent<UIButton>().ButtonStrParam || a == b.GetComponent<UIButton>().ButtonParam.ToString())))
        {
            Console.WriteLine("button hidden: " + (method + " " + string.Join(" ", args)).Trim() + " refused");
            return;
        }
        foreach (MonoBehaviour script in Scenes.Scripts)
        {
            if (!script)
            {
                continue;
            }
            foreach (MethodInfo m in script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (m.Name != method || m.GetParameters().Length != args.Count)
                {
                    continue;
                }
                object[] values = new object[args.Count];
                for (int i = 0; i < args.Count && values != null; ++i)
                {
                    int n;
                    if (m.GetParameters()[i].ParameterType == typeof(string))
                    {
                        values[i] = args[i];
                    }
                    else if (m.GetParameters()[i].ParameterType == typeof(int) && int.TryParse(args[i], out n))
                    {
                        values[i] = n;
                    }
                    else
                    {
                        values = null;
                    }
                }
                if (values == null)
                {
                    continue;
                }
                try
                {
                    m.Invoke(m.IsStatic ? null : script, values);
                }
                catch (TargetInvocationException e)
                {
                    UnityEngine.Debug.LogError(e.InnerException.ToString());
                }
                return;
            }
        }
        Console.WriteLine("no scene script has " + method + "(" + args.Count + " arguments)");
    }

    static List<string> Split(string line)
    {
        List<string> words = new List<string>();
        string word = null;
        bool quoted = false;
        foreach (char c in line.Trim())
        {
            if (c == '"')
            {
                quoted = !quoted;
                word = word ?? "";
            }
            else if (c == ' ' && !quoted)
            {
                if (word != null)
                {
                    words.Add(word);
                }
                word = null;
            }
            else
            {
                word += c;
            }
        }
        if (word != null)
        {
            words.Add(word);
        }
        return words;
    }
}
