// Stand-in for the Unity engine (UnityEngine): PlayerPrefs kept in the file <persistentDataPath>/PlayerPrefs.txt
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // key -> type letter (i, s) + value
        private static Dictionary<string, string> s_values;
        private static string s_file;

        private static Dictionary<string, string> Values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
                if (s_values == null || file != s_file)
                {
                    s_file = file;
                    s_values = new Dictionary<string, string>();
                    if (File.Exists(file))
                    {
                        foreach (string line in File.ReadAllLines(file))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0)
                            {
                                s_values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                            }
                        }
                    }
                }
                return s_values;
            }
        }

        public static void SetInt(string key, int value)
        {
            Set(key, "i" + value.ToString(CultureInfo.InvariantCulture));
        }

        public static void SetString(string key, string value)
        {
            Set(key, "s" + value);
        }

        public static int GetInt(string key, int defaultValue)
        {
            string v = Get(key, 'i');
            return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            return Get(key, 's') ?? defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            Dictionary<string, string> values = Values;
            Directory.CreateDirectory(Path.GetDirectoryName(s_file));
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, string> pair in values)
            {
                text.Append(Escape(pair.Key)).Append('\t').Append(Escape(pair.Value)).Append('\n');
            }
            string temp = s_file + "." + System.Environment.ProcessId + ".tmp";
            File.WriteAllText(temp, text.ToString());
            File.Move(temp, s_file, true);
        }

        private static void Set(string key, string typedValue)
        {
            Values[key] = typedValue;
            // Every SetInt and SetString call rewrites the whole file at once in this stub, and
            // DeleteAll does too. Unity keeps changes in memory until Save is called or the
            // application quits.
            Save();
        }

        private static string Get(string key, char type)
        {
            string v;
            return Values.TryGetValue(key, out v) && v.Length > 0 && v[0] == type ? v.Substring(1) : null;
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        }

        private static string Unescape(string s)
        {
            StringBuilder b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    i++;
                    b.Append(s[i] == 't' ? '\t' : s[i] == 'n' ? '\n' : s[i] == 'r' ? '\r' : s[i]);
                }
                else
                {
                    b.Append(s[i]);
                }
            }
            return b.ToString();
        }
    }
}
