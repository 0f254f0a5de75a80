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

        public Vector3 origin { get { return m_Origin; } }
        public Vector3 direction { get { return m_Direction; } }

        public Vector3 GetPoint(float distance)
        {
            return m_Origin + m_Direction * distance;
        }
    }

    public struct RaycastHit
    {
        internal Vector3 m_Point;
        internal float m_Distance;

        public Vector3 point { get { return m_Point; } }
        public float distance { get { return m_Distance; } }
    }

    public struct LayerMask
    {
        private static readonly List<string> s_names = new List<string>
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "", "", ""
        };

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
                // Unity returns -1 for any layer name not set up in the project, while here only a
                // null or empty name, or a name arriving once all 32 slots are taken, gives -1.
                if (index < 0 && s_names.Count < 32)
                {
                    s_names.Add(layerName);
                    index = s_names.Count - 1;
                }
                return index;
            }
        }
    }

    public static class Physics
    {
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
                    // Only colliders with a box are yielded, so Physics queries here find
                    // BoxColliders alone, where Unity would also find sphere, capsule and mesh
                    // colliders.
                    if ((object)collider != null && collider.HasBox)
                    {
                        yield return collider;
                    }
                }
            }
        }
    }

    public class Collider : Component
    {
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
            // A Collider that is not a BoxCollider never reports a hit here, while Unity tests the
            // collider's actual shape.
            if (!HasBox)
            {
                return false;
            }
            Vector3 min, max;
            GetBox(out min, out max);
            // Because near starts at 0, a ray whose origin lies inside the box hits it at distance
            // 0, unlike Unity, where a raycast does not detect a collider that contains its
            // origin.
            float near = 0f;
            float far = distance;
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
                }
                far = Math.Min(far, t2);
                if (near > far)
                {
                    return false;
                }
            }
            hitInfo.m_Point = ray.GetPoint(near);
            hitInfo.m_Distance = near;
            return true;
        }
    }

    // axis-aligned box around transform.position, size scaled by the lossy scale (rotation ignored)
    public class BoxCollider : Collider
    {
        private Vector3 m_size = Vector3.one;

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
            Vector3 middle = transform.position;
            Vector3 half = Vector3.Scale(m_size, scale) * 0.5f;
            half = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
            min = middle - half;
            max = middle + half;
        }
    }
}
