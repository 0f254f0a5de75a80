// Stand-in for the Unity engine (UnityEngine): Time (driven by PlayerLoop.RunFrame), Screen (960 x 640), Debug (stdout)
using System;

namespace UnityEngine
{
    public static class Time
    {
        private static double s_time;
        private static float s_deltaTime;
        private static int s_frameCount;

        public static float time { get { return (float)s_time; } }
        public static float deltaTime { get { return s_deltaTime; } }
        public static int frameCount { get { return s_frameCount; } }

        /// <summary>
        /// The frame's delta is used exactly as passed in, with no Time.timeScale or
        /// maximumDeltaTime applied as Unity does.
        /// </summary>
        internal static void Advance(float deltaTime)
        {
            s_frameCount++;
            s_deltaTime = deltaTime;
            s_time += s_deltaTime;
        }

        internal static void Reset()
        {
            s_time = 0.0;
            s_deltaTime = 0f;
            s_frameCount = 0;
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
            Write(message, "");
        }

        public static void LogWarning(object message)
        {
            Write(message, "Warning: ");
        }

        public static void LogError(object message)
        {
            Write(message, "Error: ");
        }

        public static void LogException(Exception exception)
        {
            Write(exception, "Error: ");
        }

        private static void Write(object message, string prefix)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.Out.WriteLine(prefix + text);
            Console.Out.Flush();
        }
    }
}
