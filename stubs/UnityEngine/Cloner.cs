// Stand-in for the Unity engine (UnityEngine): Instantiate (copy of a GameObject tree, references into the tree remapped)
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const BindingFlags FieldFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly MethodInfo s_memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject sourceRoot = original as GameObject;
            if ((object)sourceRoot == null && original is Component)
            {
                sourceRoot = ((Component)original).m_gameObject;
            }
            if ((object)sourceRoot == null)
            {
                Object copy = original.CloneShallow();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceComparer.Instance);
            List<GameObject> created = new List<GameObject>();
            GameObject root = CopyTree(sourceRoot, map, created);
            root.m_name = sourceRoot.m_name + "(Clone)";
            // A copy of an asset is always set active, unlike Unity, where the clone keeps the
            // active flag of the object it copies.
            if (sourceRoot.m_isAsset)
            {
                root.m_active = true;
            }
            root.m_transform.m_localPosition = position.HasValue ? position.Value : sourceRoot.m_transform.position;
            root.m_transform.m_localRotation = rotation.HasValue ? rotation.Value : sourceRoot.m_transform.rotation;

            Dictionary<object, object> copies = new Dictionary<object, object>(ReferenceComparer.Instance);
            foreach (GameObject go in created)
            {
                foreach (Component c in go.m_components)
                {
                    RemapFields(c, c.GetType(), map, copies);
                    c.OnCloned();
                }
            }
            foreach (GameObject go in created)
            {
                PlayerLoop.RegisterObject(go);
                foreach (Component c in go.m_components)
                {
                    PlayerLoop.RegisterComponent(c);
                }
            }
            foreach (GameObject go in created)
            {
                if (go.m_active && !go.m_destroyed)
                {
                    PlayerLoop.ActivateObject(go);
                }
            }
            return original is Component ? map[original] : root;
        }

        private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map, List<GameObject> created)
        {
            GameObject go = new GameObject(source.m_name, false);
            created.Add(go);
            map[source] = go;
            go.m_active = source.m_active;
            go.m_placeholder = source.m_placeholder;
            go.layer = source.layer;
            go.tag = source.tag;
            Transform t = go.m_transform;
            Transform st = source.m_transform;
            map[st] = t;
            t.m_localPosition = st.m_localPosition;
            t.m_localRotation = st.m_localRotation;
            t.m_localScale = st.m_localScale;
            foreach (Component c in source.m_components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component copy = (Component)c.CloneShallow();
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in st.m_children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map, created);
                childCopy.m_transform.m_parent = t;
                t.m_children.Add(childCopy.m_transform);
            }
            return go;
        }

        // the fields of the game's own classes (engine classes copy their state in OnCloned)
        private static void RemapFields(object target, Type type, Dictionary<Object, Object> map, Dictionary<object, object> copies)
        {
            // Fields without serialization, private ones included, are walked too, and their
            // arrays, lists and [Serializable] objects are copied; Unity's Instantiate copies only
            // serialized fields and leaves the rest at their initial values.
            for (Type t = type; t != null && t != typeof(object) && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(FieldFlags))
                {
                    if (field.IsInitOnly || field.IsLiteral)
                    {
                        continue;
                    }
                    object value = field.GetValue(target);
                    object copy = CopyValue(value, map, copies);
                    if (!ReferenceEquals(copy, value))
                    {
                        field.SetValue(target, copy);
                    }
                }
            }
        }

        // arrays, lists and [Serializable] classes are copied as Unity serialization does; engine objects of the tree remapped
        internal static object CopyValue(object value, Dictionary<Object, Object> map, Dictionary<object, object> copies)
        {
            // Delegates are returned unchanged, whereas Unity does not serialize them, so a
            // clone's delegate fields start empty there.
            if (value == null || value is string || value is Delegate || value.GetType().IsValueType)
            {
                return value;
            }
            Object obj = value as Object;
            if ((object)obj != null)
            {
                Object mapped;
                return map != null && map.TryGetValue(obj, out mapped) ? mapped : value;
            }
            object done;
            if (copies.TryGetValue(value, out done))
            {
                return done;
            }
            Type type = value.GetType();
            if (type.IsArray)
            {
                Array source = (Array)value;
                Array array = (Array)source.Clone();
                copies[value] = array;
                if (!type.GetElementType().IsValueType && array.Rank == 1)
                {
                    for (int i = 0; i < array.Length; i++)
                    {
                        array.SetValue(CopyValue(source.GetValue(i), map, copies), i);
                    }
                }
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                copies[value] = list;
                foreach (object item in (IList)value)
                {
                    list.Add(CopyValue(item, map, copies));
                }
                return list;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(object).Assembly && !type.FullName.StartsWith("System."))
            {
                object copy = s_memberwiseClone.Invoke(value, null);
                copies[value] = copy;
                RemapFields(copy, type, map, copies);
                return copy;
            }
            return value;
        }

        private sealed class ReferenceComparer : IEqualityComparer<object>, IEqualityComparer<Object>
        {
            public static readonly ReferenceComparer Instance = new ReferenceComparer();

            bool IEqualityComparer<object>.Equals(object x, object y) { return ReferenceEquals(x, y); }
            int IEqualityComparer<object>.GetHashCode(object obj) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj); }
            bool IEqualityComparer<Object>.Equals(Object x, Object y) { return ReferenceEquals(x, y); }
            int IEqualityComparer<Object>.GetHashCode(Object obj) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj); }
        }
    }
}
