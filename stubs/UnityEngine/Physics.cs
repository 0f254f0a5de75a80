// Stand-in for the Unity engine (UnityEngine): Physics queries against axis-aligned BoxColliders, Ray, RaycastHit, LayerMask
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Ray
    {
        private Vector3 m_Origin;
        private Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            m_Origin = origin;
            m_Direction = direction.normalized;
        }

        public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
        public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }

        public Vector3 GetPoint(float distance)
        {
            return m_Origin + m_Direction * distance;
        }
    }

    public struct RaycastHit
    {
        internal Vector3 m_Point;
        internal Vector3 m_Normal;
        internal float m_Distance;
        internal Collider m_Collider;

        public Vector3 point { get { return m_Point; } set { m_Point = value; } }
        public Vector3 normal { get { return m_Normal; } set { m_Normal = value; } }
        public float distance { get { return m_Distance; } set { m_Distance = value; } }
        public Collider collider { get { return m_Collider; } }
        public Transform transform { get { return (object)m_Collider == null ? null : m_Collider.transform; } }
    }

    public struct LayerMask
    {
        private static readonly List<string> s_names = new List<string>
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "", "", ""
        };

        private int m_Mask;

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

        public static implicit operator LayerMask(int intVal)
        {
            LayerMask mask;
            mask.m_Mask = intVal;
            return mask;
        }

        // fixed built-in layers; any other name gets the next free user layer (8 and up) on first use
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
            {
                return -1;
            }
            lock (s_names)
            {
                int index = s_names.IndexOf(layerName);
                if (index < 0 && s_names.Count < 32)
                {
                    s_names.Add(layerName);
                    index = s_names.Count - 1;
                }
                return index;
            }
        }

        public static string LayerToName(int layer)
        {
            lock (s_names)
            {
                return layer >= 0 && layer < s_names.Count ? s_names[layer] : "";
            }
        }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            return Raycast(ray, out hitInfo, distance, DefaultRaycastLayers);
        }

        // nearest hit
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider collider in Colliders(layerMask))
            {
                RaycastHit hit;
                if (collider.Raycast(ray, out hit, distance) && (!found || hit.distance < hitInfo.distance))
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return OverlapSphere(position, radius, AllLayers);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            List<Collider> result = new List<Collider>();
            foreach (Collider collider in Colliders(layerMask))
            {
                Vector3 min, max;
                collider.GetBox(out min, out max);
                Vector3 closest = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
                if ((closest - position).sqrMagnitude <= radius * radius)
                {
                    result.Add(collider);
                }
            }
            return result.ToArray();
        }

        private static IEnumerable<Collider> Colliders(int layerMask)
        {
            foreach (GameObject go in PlayerLoop.SceneObjects())
            {
                if (!go.m_active || (layerMask & (1 << go.layer)) == 0)
                {
                    continue;
                }
                foreach (Component c in go.m_components.ToArray())
                {
                    Collider collider = c as Collider;
                    if ((object)collider != null && collider.enabled && collider.HasBox)
                    {
                        yield return collider;
                    }
                }
            }
        }
    }

    public class Collider : Component
    {
        private bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set { m_enabled = value; }
        }

        public bool isTrigger { get; set; }

        internal virtual bool HasBox
        {
            get { return false; }
        }

        internal virtual void GetBox(out Vector3 min, out Vector3 max)
        {
            min = max = transform.position;
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            if (!HasBox)
            {
                return false;
            }
            Vector3 min, max;
            GetBox(out min, out max);
            float near = 0f;
            float far = distance;
            int axisHit = -1;
            for (int axis = 0; axis < 3; axis++)
            {
                float o = ray.origin[axis];
                float d = ray.direction[axis];
                if (Math.Abs(d) < 1E-12f)
                {
                    if (o < min[axis] || o > max[axis])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (min[axis] - o) / d;
                float t2 = (max[axis] - o) / d;
                if (t1 > t2)
                {
                    float swap = t1;
                    t1 = t2;
                    t2 = swap;
                }
                if (t1 > near)
                {
                    near = t1;
                    axisHit = axis;
                }
                far = Math.Min(far, t2);
                if (near > far)
                {
                    return false;
                }
            }
            Vector3 normal = Vector3.zero;
            if (axisHit >= 0)
            {
                normal[axisHit] = ray.direction[axisHit] > 0f ? -1f : 1f;
            }
            hitInfo.m_Point = ray.GetPoint(near);
            hitInfo.m_Normal = normal;
            hitInfo.m_Distance = near;
            hitInfo.m_Collider = this;
            return true;
        }
    }

    // axis-aligned box: transform.position + center, size scaled by the lossy scale (rotation ignored)
    public class BoxCollider : Collider
    {
        private Vector3 m_center = Vector3.zero;
        private Vector3 m_size = Vector3.one;

        public Vector3 center
        {
            get { return m_center; }
            set { m_center = value; }
        }

        public Vector3 size
        {
            get { return m_size; }
            set { m_size = value; }
        }

        internal override bool HasBox
        {
            get { return true; }
        }

        internal override void GetBox(out Vector3 min, out Vector3 max)
        {
            Vector3 scale = transform.lossyScale;
            Vector3 middle = transform.position + Vector3.Scale(m_center, scale);
            Vector3 half = Vector3.Scale(m_size, scale) * 0.5f;
            half = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
            min = middle - half;
            max = middle + half;
        }
    }
}
