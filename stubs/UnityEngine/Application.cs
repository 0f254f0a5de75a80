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
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public static class Application
    {
        internal static string s_loadedLevelName = "";

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static string persistentDataPath
        {
            get
            {
                // The GAME_DATA_DIR environment variable comes first; Unity's Linux player has no
                // such override and uses a folder under the user's config directory.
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

        public static void LoadLevel(string name)
        {
            PlayerLoop.RequestLoad(name);
        }

        public static void Quit()
        {
            PlayerLoop.SendMessageToAll("OnApplicationQuit", null);
            PlayerLoop.QuitRequested = true;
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
