// Stand-in for the Unity engine (UnityEngine): GameObject (own active flag as in Unity 3.x, components, Find)
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_active = true;
        internal bool m_inScene;
        internal bool m_isAsset;
        internal bool m_placeholder;
        private int m_layer;
        private string m_tag = "Untagged";

        public GameObject(string name)
            : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            m_name = name;
            m_transform = new Transform();
            Attach(m_transform);
            if (inScene)
            {
                PlayerLoop.RegisterObject(this);
            }
        }

        internal void Attach(Component component)
        {
            component.m_gameObject = this;
            m_components.Add(component);
        }

        public Transform transform
        {
            get { return m_transform; }
        }

        public bool active
        {
            get { return m_active; }
            set
            {
                if (m_active == value)
                {
                    return;
                }
                m_active = value;
                if (m_inScene && !m_destroyed)
                {
                    if (value)
                    {
                        PlayerLoop.ActivateObject(this);
                    }
                    else
                    {
                        PlayerLoop.DeactivateObject(this);
                    }
                }
            }
        }

        public void SetActiveRecursively(bool state)
        {
            active = state;
            foreach (Transform child in m_transform.m_children.ToArray())
            {
                child.gameObject.SetActiveRecursively(state);
            }
        }

        public int layer
        {
            get { return m_layer; }
            // Any value is stored here, while Unity only accepts layers from 0 to 31 and reports
            // an error for others.
            set { m_layer = value; }
        }

        public string tag
        {
            get { return m_tag; }
            // Any string is stored here, while Unity throws when the tag has not been defined in
            // the project.
            set { m_tag = value; }
        }

        public Animation animation { get { return GetComponent<Animation>(); } }

        public Component AddComponent(Type componentType)
        {
            Component component = (Component)Activator.CreateInstance(componentType, true);
            Attach(component);
            if (m_inScene)
            {
                PlayerLoop.RegisterComponent(component);
                if (m_active && component is MonoBehaviour)
                {
                    PlayerLoop.Activate((MonoBehaviour)component);
                }
            }
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(string className)
        {
            Type type = TypeFinder.FindComponentType(className);
            if (type == null)
            {
                Debug.LogError("AddComponent: the class '" + className + "' could not be found.");
                return null;
            }
            return AddComponent(type);
        }

        internal Component GetStrictComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public Component GetComponent(Type type)
        {
            Component found = GetStrictComponent(type);
            // Unlike Unity, where GetComponent never creates anything, a placeholder object here
            // gets a new component of the requested type when it has none.
            if (found == null && m_placeholder && Placeholder.CanAdd(type))
            {
                found = AddComponent(type);
            }
            return found;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<Component> result = new List<Component>();
            CollectInChildren(typeof(T), result);
            return Cast<T>(result.ToArray());
        }

        private void CollectInChildren(Type type, List<Component> result)
        {
            if (m_active)
            {
                foreach (Component c in m_components)
                {
                    if (type.IsInstanceOfType(c))
                    {
                        result.Add(c);
                    }
                }
            }
            foreach (Transform child in m_transform.m_children)
            {
                child.gameObject.CollectInChildren(type, result);
            }
        }

        internal static T[] Cast<T>(Component[] components)
        {
            T[] result = new T[components.Length];
            for (int i = 0; i < components.Length; i++)
            {
                result[i] = (T)(object)components[i];
            }
            return result;
        }

        public static GameObject Find(string name)
        {
            string path = name.TrimStart('/');
            int slash = path.IndexOf('/');
            string first = slash < 0 ? path : path.Substring(0, slash);
            foreach (GameObject go in PlayerLoop.SceneObjects())
            {
                if (slash < 0)
                {
                    if (go.m_active && go.m_name == first)
                    {
                        return go;
                    }
                }
                else if (go.m_transform.m_parent == null && go.m_name == first)
                {
                    // only existing objects (no placeholder children made): several roots may share the first name
                    Transform t = go.m_transform;
                    foreach (string part in path.Substring(slash + 1).Split('/'))
                    {
                        t = t == null ? null : t.m_children.Find(c => c.gameObject.m_name == part);
                    }
                    if (t != null && t.gameObject.m_active)
                    {
                        return t.gameObject;
                    }
                }
            }
            return null;
        }
    }
}
