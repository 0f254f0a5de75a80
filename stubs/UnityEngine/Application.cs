// Stand-in for the Unity engine (UnityEngine): Application (desktop Linux player), RuntimePlatform, SystemInfo
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        OSXWebPlayer = 3,
        OSXDashboardPlayer = 4,
        WindowsWebPlayer = 5,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        PS3 = 9,
        XBOX360 = 10,
        Android = 11,
        NaCl = 12,
        LinuxPlayer = 13,
        FlashPlayer = 15
    }

    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static string s_loadedLevelName = "";
        internal static LogCallback s_logCallback;

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static string persistentDataPath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                {
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "CryingSnowShop");
                }
                return dir;
            }
        }

        public static string loadedLevelName
        {
            get { return s_loadedLevelName; }
        }

        public static int targetFrameRate { get; set; }

        public static void LoadLevel(string name)
        {
            PlayerLoop.RequestLoad(name);
        }

        // no build settings here: the index is passed to the scene loader as its name
        public static void LoadLevel(int index)
        {
            PlayerLoop.RequestLoad(index.ToString());
        }

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            return PlayerLoop.RequestLoad(levelName);
        }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            return PlayerLoop.RequestLoad(index.ToString());
        }

        public static void Quit()
        {
            PlayerLoop.SendMessageToAll("OnApplicationQuit", null);
            PlayerLoop.QuitRequested = true;
        }

        public static void RegisterLogCallback(LogCallback handler)
        {
            s_logCallback = handler;
        }
    }

    public static class SystemInfo
    {
        private static string s_id;

        // stable per machine and user
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (s_id == null)
                {
                    byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                    s_id = Convert.ToHexString(hash).ToLowerInvariant();
                }
                return s_id;
            }
        }
    }
}
