// Stand-in for the Unity engine (UnityEngine): Time (driven by PlayerLoop.RunFrame), Screen (960 x 640), Debug (stdout)
using System;
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time
    {
        private static double s_time;
        private static float s_deltaTime;
        private static int s_frameCount;
        private static float s_timeScale = 1f;
        private static readonly Stopwatch s_clock = Stopwatch.StartNew();

        public static float time { get { return (float)s_time; } }
        public static float deltaTime { get { return s_deltaTime; } }
        public static int frameCount { get { return s_frameCount; } }
        public static float realtimeSinceStartup { get { return (float)s_clock.Elapsed.TotalSeconds; } }

        public static float timeScale
        {
            get { return s_timeScale; }
            set { s_timeScale = value; }
        }

        internal static void Advance(float deltaTime)
        {
            s_frameCount++;
            s_deltaTime = deltaTime * s_timeScale;
            s_time += s_deltaTime;
        }

        internal static void Reset()
        {
            s_time = 0.0;
            s_deltaTime = 0f;
            s_frameCount = 0;
            s_timeScale = 1f;
        }
    }

    public static class Screen
    {
        public static int width { get { return 960; } }
        public static int height { get { return 640; } }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Write(message, LogType.Log, "");
        }

        public static void Log(object message, Object context)
        {
            Write(message, LogType.Log, "");
        }

        public static void LogWarning(object message)
        {
            Write(message, LogType.Warning, "Warning: ");
        }

        public static void LogWarning(object message, Object context)
        {
            Write(message, LogType.Warning, "Warning: ");
        }

        public static void LogError(object message)
        {
            Write(message, LogType.Error, "Error: ");
        }

        public static void LogError(object message, Object context)
        {
            Write(message, LogType.Error, "Error: ");
        }

        public static void LogException(Exception exception)
        {
            Write(exception, LogType.Exception, "Error: ");
        }

        private static void Write(object message, LogType type, string prefix)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.Out.WriteLine(prefix + text);
            Console.Out.Flush();
            Application.LogCallback callback = Application.s_logCallback;
            if (callback != null)
            {
                Exception e = message as Exception;
                callback(e == null ? text : e.GetType().Name + ": " + e.Message, e == null ? "" : e.StackTrace ?? "", type);
            }
        }
    }
}
