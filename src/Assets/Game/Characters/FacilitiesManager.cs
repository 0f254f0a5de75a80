/*
 * Start registers this object as Active and, once per instance, loads every GameObject under
 * Resources/Facilities. Each prefab that has a FacilitiesBase goes into the array slot of its
 * m_type. GetFacilitiesPerfab returns null before Start, for a type out of range, or for a type
 * with no prefab.
 */
using UnityEngine;

// Shop-scene object that holds the turret prefabs, indexed by FacilitiesType.
public class FacilitiesManager : MonoBehaviour
{
    public enum FacilitiesType
    {
        HARVEST,
        MACHINE_GUN,
        ROCKET,
        LASER,
        MAX_TYPE
    }

    public static FacilitiesManager Active;

    private GameObject[] m_facilitiesPerfabs;

    public void Start()
    {
        Active = this;
        if (m_facilitiesPerfabs != null)
        {
            return;
        }
        m_facilitiesPerfabs = new GameObject[(int)FacilitiesType.MAX_TYPE];
        foreach (Object obj in Resources.LoadAll("Facilities", typeof(GameObject)))
        {
            GameObject perfab = (GameObject)obj;
            FacilitiesBase facilities = perfab.GetComponent<FacilitiesBase>();
            if (facilities)
            {
                // A second prefab of the same type replaces the first.
                m_facilitiesPerfabs[(int)facilities.m_type] = perfab;
            }
        }
    }

    public GameObject GetFacilitiesPerfab(int type)
    {
        if (m_facilitiesPerfabs == null || type < 0 || type >= m_facilitiesPerfabs.Length)
        {
            return null;
        }
        return m_facilitiesPerfabs[type];
    }
}
