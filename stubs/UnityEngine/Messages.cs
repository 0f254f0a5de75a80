// Stand-in for the Unity engine (UnityEngine): script messages by name (any visibility) and component types by name
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<(Type, string, Type), MethodInfo> s_cache = new Dictionary<(Type, string, Type), MethodInfo>();

        // a method of that name with no parameter (value null) or one parameter taking value
        internal static MethodInfo FindMethod(Type type, string name, object value)
        {
            (Type, string, Type) key = (type, name, value == null ? null : value.GetType());
            MethodInfo found;
            if (s_cache.TryGetValue(key, out found))
            {
                return found;
            }
            MethodInfo none = null;
            MethodInfo one = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition)
                    {
                        continue;
                    }
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0 && none == null)
                    {
                        none = m;
                    }
                    else if (ps.Length == 1 && one == null && (value == null ? true : ps[0].ParameterType.IsInstanceOfType(value)))
                    {
                        one = m;
                    }
                }
            }
            found = value != null ? (one ?? none) : (none ?? one);
            s_cache[key] = found;
            return found;
        }

        internal static MethodInfo FindLifecycle(Type type, string name)
        {
            MethodInfo m = FindMethod(type, name, null);
            return m != null && m.GetParameters().Length == 0 ? m : null;
        }

        internal static object Invoke(object target, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        internal static object Call(MonoBehaviour script, MethodInfo method, object value)
        {
            ParameterInfo[] ps = method.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                Type pt = ps[0].ParameterType;
                args = new object[] { value ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
            }
            return Invoke(script, method, args);
        }

        // lifecycle message with no parameter; returns what the method returned (Start may be a coroutine)
        internal static object CallLifecycle(MonoBehaviour script, string name)
        {
            MethodInfo m = FindLifecycle(script.GetType(), name);
            return m == null ? null : Invoke(script, m, null);
        }
    }

    internal static class TypeFinder
    {
        private static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();
        private static bool s_loadedReferences;

        internal static Type FindComponentType(string name)
        {
            Type found;
            if (s_types.TryGetValue(name, out found))
            {
                return found;
            }
            found = Search(name);
            if (found == null && !s_loadedReferences)
            {
                s_loadedReferences = true;
                LoadReferences();
                found = Search(name);
            }
            if (found != null)
            {
                s_types[name] = found;
            }
            return found;
        }

        private static Type Search(string name)
        {
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm.IsDynamic || !UsesEngine(asm))
                {
                    continue;
                }
                Type[] types;
                try
                {
                    types = asm.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type t in types)
                {
                    if (t != null && (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t))
                    {
                        return t;
                    }
                }
            }
            return null;
        }

        private static bool UsesEngine(Assembly asm)
        {
            if (asm == typeof(Component).Assembly)
            {
                return true;
            }
            foreach (AssemblyName reference in asm.GetReferencedAssemblies())
            {
                if (reference.Name == "UnityEngine")
                {
                    return true;
                }
            }
            return false;
        }

        private static void LoadReferences()
        {
            HashSet<string> loaded = new HashSet<string>();
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                loaded.Add(asm.GetName().Name);
            }
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm.IsDynamic)
                {
                    continue;
                }
                foreach (AssemblyName reference in asm.GetReferencedAssemblies())
                {
                    if (loaded.Add(reference.Name) && !reference.Name.StartsWith("System") && !reference.Name.StartsWith("Microsoft"))
                    {
                        try
                        {
                            Assembly.Load(reference);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }
    }
}
