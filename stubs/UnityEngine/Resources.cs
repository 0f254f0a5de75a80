// Stand-in for the Unity engine (UnityEngine): Resources over the asset list files Assets/Resources/AssetList*.txt and text assets
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly string m_text;

        public TextAsset()
            : this("")
        {
        }

        internal TextAsset(string text)
        {
            m_text = text;
        }

        public string text
        {
            get { return m_text; }
        }

        public override string ToString()
        {
            return m_text;
        }
    }

    public static class Resources
    {
        private static Dictionary<string, List<string>> s_list;
        private static List<string> s_paths;
        private static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        private static string Folder
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Assets", "Resources"); }
        }

        public static Object Load(string path)
        {
            Object cached;
            if (s_cache.TryGetValue(path, out cached))
            {
                return cached;
            }
            ReadList();
            Object result = null;
            List<string> entries;
            if (s_list.TryGetValue(path, out entries))
            {
                result = BuildPrefab(path, entries);
            }
            else
            {
                // Only .txt files become text assets in this stub. Unity also loads text assets
                // from other extensions such as .json, .csv, .xml and .bytes.
                string file = Path.Combine(Folder, path + ".txt");
                if (File.Exists(file))
                {
                    result = new TextAsset(File.ReadAllText(file));
                    result.name = Path.GetFileName(path);
                    s_cache[path] = result;
                }
            }
            return result;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object obj = Load(path);
            if (obj is GameObject && typeof(Component).IsAssignableFrom(systemTypeInstance))
            {
                return ((GameObject)obj).GetComponent(systemTypeInstance);
            }
            return systemTypeInstance.IsInstanceOfType(obj) ? obj : null;
        }

        // everything listed directly inside the folder (and its text assets)
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            ReadList();
            string folder = path.Trim('/');
            List<Object> result = new List<Object>();
            List<string> names = new List<string>();
            foreach (string listed in s_paths)
            {
                if (string.Equals(ParentOf(listed), folder, StringComparison.OrdinalIgnoreCase))
                {
                    names.Add(listed);
                }
            }
            string directory = Path.Combine(Folder, folder);
            if (Directory.Exists(directory))
            {
                string[] files = Directory.GetFiles(directory, "*.txt");
                Array.Sort(files, StringComparer.Ordinal);
                foreach (string file in files)
                {
                    string asset = (folder.Length == 0 ? "" : folder + "/") + Path.GetFileNameWithoutExtension(file);
                    if (!names.Contains(asset))
                    {
                        names.Add(asset);
                    }
                }
            }
            foreach (string name in names)
            {
                Object obj = Load(name, systemTypeInstance);
                if ((object)obj != null)
                {
                    result.Add(obj);
                }
            }
            return result.ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is unloaded here, and the cache keeps every asset it has loaded. Unity frees
            // assets that are no longer referenced.
            return new AsyncOperation();
        }

        internal static void ClearCache()
        {
            s_cache.Clear();
            s_list = null;
            s_paths = null;
        }

        private static string ParentOf(string path)
        {
            int slash = path.LastIndexOf('/');
            return slash < 0 ? "" : path.Substring(0, slash);
        }

        private static void ReadList()
        {
            if (s_list != null)
            {
                return;
            }
            s_list = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
            s_paths = new List<string>();
            if (!Directory.Exists(Folder))
            {
                return;
            }
            string[] files = Directory.GetFiles(Folder, "AssetList*.txt");
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                int number = 0;
                foreach (string raw in File.ReadAllLines(file))
                {
                    number++;
                    string line = raw.TrimEnd('\r');
                    if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
                    {
                        continue;
                    }
                    string[] parts = line.Split('\t');
                    string path = parts[0].Trim();
                    List<string> entries;
                    if (!s_list.TryGetValue(path, out entries))
                    {
                        entries = new List<string>();
                        s_list[path] = entries;
                        s_paths.Add(path);
                    }
                    for (int i = 1; i < parts.Length; i++)
                    {
                        if (parts[i].Trim().Length > 0)
                        {
                            entries.Add(parts[i].Trim() + "\t" + Path.GetFileName(file) + ":" + number);
                        }
                    }
                }
            }
        }

        // the prefab: an inactive placeholder outside the scene carrying the listed components and values
        private static GameObject BuildPrefab(string path, List<string> entries)
        {
            GameObject prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1), false);
            prefab.m_isAsset = true;
            prefab.m_placeholder = true;
            prefab.m_active = false;
            s_cache[path] = prefab;
            foreach (string entry in entries)
            {
                string[] split = entry.Split('\t');
                string spec = split[0];
                string where = split[1];
                int equals = spec.IndexOf('=');
                string key = equals < 0 ? spec : spec.Substring(0, equals);
                string value = equals < 0 ? null : spec.Substring(equals + 1);
                GameObject target = prefab;
                int colon = key.IndexOf(':');
                if (colon >= 0)
                {
                    target = prefab.m_transform.Find(key.Substring(0, colon)).gameObject;
                    key = key.Substring(colon + 1);
                }
                int dot = key.IndexOf('.');
                string typeName = dot < 0 ? key : key.Substring(0, dot);
                Type type = TypeFinder.FindComponentType(typeName);
                if (type == null)
                {
                    Debug.LogError(where + ": unknown component type '" + typeName + "' for asset " + path);
                    continue;
                }
                Component component = target.GetComponent(type);
                if (dot < 0 || component == null)
                {
                    continue;
                }
                string fieldName = key.Substring(dot + 1);
                try
                {
                    SetMember(component, fieldName, value ?? "");
                }
                catch (Exception e)
                {
                    Debug.LogError(where + ": cannot set " + key + " of asset " + path + ": " + e.Message);
                }
            }
            return prefab;
        }

        private static void SetMember(Component component, string name, string value)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type t = component.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, flags | BindingFlags.DeclaredOnly);
                if (field != null)
                {
                    field.SetValue(component, Parse(field.FieldType, value));
                    return;
                }
                PropertyInfo property = t.GetProperty(name, flags | BindingFlags.DeclaredOnly);
                if (property != null && property.CanWrite)
                {
                    property.SetValue(component, Parse(property.PropertyType, value));
                    return;
                }
            }
            throw new MissingFieldException(component.GetType().Name, name);
        }

        private static object Parse(Type type, string value)
        {
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                string[] items = value.Length == 0 ? new string[0] : value.Split(',');
                Array array = Array.CreateInstance(element, items.Length);
                for (int i = 0; i < items.Length; i++)
                {
                    array.SetValue(Parse(element, items[i].Trim()), i);
                }
                return array;
            }
            if (type == typeof(string))
            {
                return value;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, value.Trim());
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                if (value.Trim().Length == 0)
                {
                    return null;
                }
                GameObject go = Load(value.Trim()) as GameObject;
                if ((object)go == null)
                {
                    throw new FileNotFoundException("no listed asset '" + value.Trim() + "'");
                }
                return type == typeof(GameObject) ? (object)go : go.GetComponent(type);
            }
            if (type == typeof(bool))
            {
                return bool.Parse(value.Trim());
            }
            return Convert.ChangeType(value.Trim(), type, CultureInfo.InvariantCulture);
        }
    }
}
