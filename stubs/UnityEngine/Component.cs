// Stand-in for the Unity engine (UnityEngine): Component and Behaviour
using System;

namespace UnityEngine
{
    public partial class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject
        {
            get { return m_gameObject; }
        }

        /// <summary>
        /// Unlike Unity, where each component has a GameObject, a component here may have none;
        /// transform then gives null and name uses its own m_name.
        /// </summary>
        public Transform transform
        {
            get { return (object)m_gameObject == null ? null : m_gameObject.m_transform; }
        }

        public override string name
        {
            get { return (object)m_gameObject == null ? m_name : m_gameObject.name; }
            set
            {
                if ((object)m_gameObject == null)
                {
                    m_name = value;
                }
                else
                {
                    m_gameObject.name = value;
                }
            }
        }

        public Animation animation { get { return m_gameObject.animation; } }

        public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }

        // engine-side state copied by Instantiate (user fields are copied by Cloner)
        internal virtual void OnCloned()
        {
        }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value)
                {
                    return;
                }
                m_enabled = value;
                MonoBehaviour script = this as MonoBehaviour;
                if ((object)script != null)
                {
                    if (value)
                    {
                        PlayerLoop.Activate(script);
                    }
                    else
                    {
                        PlayerLoop.Disable(script);
                    }
                }
            }
        }
    }
}
