// Stand-in for the Unity engine (UnityEngine): GameObject (own active flag as in Unity 3.x, components, messages, Find)
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1
    }

    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal Transform m_transform;
        internal bool m_active = true;
        internal bool m_inScene;
        internal bool m_isAsset;
        internal bool m_placeholder;
        internal bool m_dontDestroyOnLoad;
        private int m_layer;
        private string m_tag = "Untagged";

        public GameObject()
            : this("New Game Object")
        {
        }

        public GameObject(string name)
            : this(name, true)
        {
        }

        public GameObject(string name, params Type[] components)
            : this(name, true)
        {
            foreach (Type type in components)
            {
                AddComponent(type);
            }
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

        public GameObject gameObject
        {
            get { return this; }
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

        public bool activeSelf
        {
            get { return m_active; }
        }

        public bool activeInHierarchy
        {
            get { return m_active && (m_transform.m_parent == null || m_transform.m_parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            active = value;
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
            set { m_layer = value; }
        }

        public string tag
        {
            get { return m_tag; }
            set { m_tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return m_tag == tag;
        }

        public Animation animation { get { return GetComponent<Animation>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type needed in new Type[] { require.m_Type0, require.m_Type1, require.m_Type2 })
                {
                    if (needed != null && GetStrictComponent(needed) == null)
                    {
                        AddComponent(needed);
                    }
                }
            }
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

        public Component GetComponent(string type)
        {
            foreach (Component c in m_components)
            {
                if (c.GetType().Name == type || c.GetType().FullName == type)
                {
                    return c;
                }
            }
            if (m_placeholder)
            {
                Type t = TypeFinder.FindComponentType(type);
                if (t != null && Placeholder.CanAdd(t))
                {
                    return AddComponent(t);
                }
            }
            return null;
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> result = new List<Component>();
            foreach (Component c in m_components)
            {
                if (type.IsInstanceOfType(c))
                {
                    result.Add(c);
                }
            }
            return result.ToArray();
        }

        public T[] GetComponents<T>()
        {
            return Cast<T>(GetComponents(typeof(T)));
        }

        public Component GetComponentInChildren(Type type)
        {
            Component[] found = GetComponentsInChildren(type, false);
            return found.Length > 0 ? found[0] : null;
        }

        public T GetComponentInChildren<T>()
        {
            return (T)(object)GetComponentInChildren(typeof(T));
        }

        public Component[] GetComponentsInChildren(Type type)
        {
            return GetComponentsInChildren(type, false);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> result = new List<Component>();
            CollectInChildren(type, includeInactive, result);
            return result.ToArray();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive));
        }

        private void CollectInChildren(Type type, bool includeInactive, List<Component> result)
        {
            if (includeInactive || m_active)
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
                child.gameObject.CollectInChildren(type, includeInactive, result);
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

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Messages.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void BroadcastMessage(string methodName)
        {
            BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, object parameter)
        {
            BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            BroadcastMessage(methodName, null, options);
        }

        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
        {
            if (!Broadcast(methodName, parameter) && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
            }
        }

        private bool Broadcast(string methodName, object parameter)
        {
            bool received = Messages.Send(this, methodName, parameter);
            foreach (Transform child in m_transform.m_children.ToArray())
            {
                received |= child.gameObject.Broadcast(methodName, parameter);
            }
            return received;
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

        public static GameObject FindWithTag(string tag)
        {
            return FindGameObjectWithTag(tag);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] found = FindGameObjectsWithTag(tag);
            return found.Length > 0 ? found[0] : null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> result = new List<GameObject>();
            foreach (GameObject go in PlayerLoop.SceneObjects())
            {
                if (go.m_active && go.m_tag == tag)
                {
                    result.Add(go);
                }
            }
            return result.ToArray();
        }
    }
}
