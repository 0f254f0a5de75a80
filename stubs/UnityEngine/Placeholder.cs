// Stand-in for the Unity engine (UnityEngine): placeholders for what the repo cannot hold (prefabs, scene objects, art)
using System;
using System.Reflection;

namespace UnityEngine
{
    public static class Placeholder
    {
        // blank GameObject marked as placeholder (active, in the scene)
        public static GameObject Create(string name)
        {
            GameObject go = new GameObject(name);
            go.m_placeholder = true;
            return go;
        }

        // each null public instance field of a UnityEngine.Object type gets a placeholder (arrays and fields marked
        // [HideInInspector], which a scene does not set, are left alone);
        // scene objects get a placeholder parent named after the script's scene ("<object>Scene"), one each, as they sit in
        // a scene's hierarchy under groups of their own (the shop hides m_TapNameText's parent without hiding the rest)
        public static void FillNullFields(Object script)
        {
            Component owner = script as Component;
            foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Type type = field.FieldType;
                if (!typeof(Object).IsAssignableFrom(type) || field.IsInitOnly || field.GetValue(script) != null
                    || field.IsDefined(typeof(HideInInspector), false))
                {
                    continue;
                }
                Object value = null;
                if (type == typeof(GameObject))
                {
                    value = Create(field.Name);
                }
                else if (type == typeof(Transform))
                {
                    value = Create(field.Name).transform;
                }
                else if (typeof(Component).IsAssignableFrom(type))
                {
                    if (CanAdd(type))
                    {
                        value = Create(field.Name).AddComponent(type);
                    }
                }
                else if (!type.IsAbstract && type.GetConstructor(Type.EmptyTypes) != null)
                {
                    value = (Object)Activator.CreateInstance(type);
                    value.name = field.Name;
                }
                if ((object)value != null)
                {
                    Transform t = value is GameObject ? ((GameObject)value).transform : value is Component ? ((Component)value).transform : null;
                    if ((object)t != null && (object)owner != null)
                    {
                        t.parent = Create(owner.gameObject.name + "Scene").transform;
                    }
                    field.SetValue(script, value);
                }
            }
        }

        internal static bool CanAdd(Type type)
        {
            return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface && type != typeof(Transform) && !type.ContainsGenericParameters;
        }

        internal static Transform CreateChild(Transform parent, string name)
        {
            GameObject parentObject = parent.gameObject;
            GameObject go = new GameObject(name, parentObject.m_inScene);
            go.m_placeholder = true;
            go.m_isAsset = parentObject.m_isAsset;
            go.layer = parentObject.layer;
            Transform t = go.m_transform;
            t.m_parent = parent;
            parent.m_children.Add(t);
            return t;
        }
    }
}
