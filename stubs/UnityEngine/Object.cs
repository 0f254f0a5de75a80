// Stand-in for the Unity engine (UnityEngine): Object (lifetime, Unity null semantics, Instantiate, Destroy, Find)
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        private static int s_nextInstanceId;

        internal string m_name = "";
        internal bool m_destroyed;
        private int m_instanceId = ++s_nextInstanceId;

        public virtual string name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        internal Object CloneShallow()
        {
            Object copy = (Object)MemberwiseClone();
            copy.m_instanceId = ++s_nextInstanceId;
            copy.m_destroyed = false;
            return copy;
        }

        public static implicit operator bool(Object exists)
        {
            return (object)exists != null && !exists.m_destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = (object)x == null;
            bool yNull = (object)y == null;
            if (xNull && yNull)
            {
                return true;
            }
            if (yNull)
            {
                return x.m_destroyed;
            }
            if (xNull)
            {
                return y.m_destroyed;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object))
            {
                return false;
            }
            return this == (Object)other;
        }

        public override int GetHashCode()
        {
            return m_instanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static Object Instantiate(Object original)
        {
            return Cloner.Instantiate(original, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Cloner.Instantiate(original, position, rotation);
        }

        public static void Destroy(Object obj)
        {
            if (obj)
            {
                PlayerLoop.ScheduleDestroy(obj);
            }
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] found = FindObjects(type, true);
            return found.Length > 0 ? found[0] : null;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return FindObjects(type, false);
        }

        private static Object[] FindObjects(Type type, bool firstOnly)
        {
            List<Object> result = new List<Object>();
            foreach (GameObject go in PlayerLoop.SceneObjects())
            {
                if (!go.m_active)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    result.Add(go);
                }
                foreach (Component c in go.m_components)
                {
                    if (type.IsInstanceOfType(c) && !c.m_destroyed)
                    {
                        result.Add(c);
                    }
                }
                if (firstOnly && result.Count > 0)
                {
                    break;
                }
            }
            return result.ToArray();
        }
    }
}
